/*
 * Builds the definition of one upgrade node on request and keeps no cache. GetFeatureUpgradeData
 * creates a blank instance and hands it to the setter for its feature. Each setter switches on the
 * id and calls one of the helpers Bonus, Reduction, Flat or Special to fill the name, effect kind,
 * value per level and max level. If no case matched, a one-level "Unknown Upgrade" is used
 * instead. For every feature except the portal master, prerequisites then come from where the id
 * sits among GetIdList's ids, grouped into rows of a hundred; portal master nodes set their own
 * prerequisites and costs in their setter.
 */
using System;
using System.Collections.Generic;

//the upgrade grids: player upgrades (Feature.none), blacksmith, fortress, artifacts, relics and the portal master
public class FeatureUpgradeData
{
    /// <summary>
    /// Only unique within one feature: 100 is Platinum Prospector for players but Apprentice Smith
    /// for the blacksmith, so lookups need both id and feature.
    /// </summary>
    public int id;
    public Feature feature;
    public string name;
    public string desc;
    /// <summary>
    /// These three defaults only last on instances made with the public constructor; every path
    /// through GetFeatureUpgradeData ends in a helper that sets all three.
    /// </summary>
    public GlobalModTypes upgradeType = GlobalModTypes.none;
    public ModType modType = ModType.mult;
    public UpgradeDisplayType displayType = UpgradeDisplayType.percent;
    /// <summary>
    /// The amount one level contributes before decay; GetNextLevelDecayValue combines it with
    /// perLevelDecay.
    /// </summary>
    public float valuePerLevel;
    public IncreaseType bonusIncreaseType = IncreaseType.additive;
    /// <summary>
    /// 1 means no decay, because 1 raised to any level is still 1; no setter shown here changes it.
    /// </summary>
    public float perLevelDecay = 1;
    /// <summary>
    /// Filled in by the helpers; it stays 0 only if no helper ran.
    /// </summary>
    public int maxLevel;
    /// <summary>
    /// Set to true only for blacksmith 2000 and artifact 2000, right after their helper call.
    /// </summary>
    public bool permanent;

    //cost per level: upgrade points for the grids, portal knowledge for the portal master
    public float startCost = 1;
    /// <summary>
    /// The grid features keep startCost 1, no increase and the additive type, because only
    /// SetPortalUpgrade changes these three fields.
    /// </summary>
    public double perLvlCostIncrease = 0;
    public IncreaseType costIncreaseType = IncreaseType.additive;

    /// <summary>
    /// A few setter cases set these gates after their helper call; the helpers never touch them, so
    /// that order is harmless.
    /// </summary>
    public Feature reqdFeature = Feature.none;
    public Unlocks reqdUnlock = Unlocks.none;
    /// <summary>
    /// Parallel to unlockLevelsRequired: RequireNode appends to both in step, so index i of one
    /// list pairs with index i of the other.
    /// </summary>
    public List<int> unlockNodeRequired = new List<int>();
    public List<int> unlockLevelsRequired = new List<int>();

    /// <summary>
    /// Leaves every field at its initializer; the static factory below is what gives an instance
    /// its content.
    /// </summary>
    public FeatureUpgradeData() { }

    /// <summary>
    /// Returns a new list on each call, so SetGridPrerequisites can sort it without changing what
    /// later calls get. Any feature without a case gets an empty list, which gives that feature no
    /// grid prerequisites.
    /// </summary>
    public static List<int> GetIdList(Feature feature)
    {
        switch (feature)
        {
            case Feature.none:
                // Ids 290 to 293 share row 2 with 200 to 204, and the 1010 to 1014 ids form row
                // 10.
                return new List<int> { 100, 101, 102, 103, 104, 105, 106, 200, 201, 202, 204, 290, 291, 292, 293, 300, 301, 310, 311, 320, 321, 322, 323, 324, 325, 1010, 1011, 1012, 1013, 1014 };
            case Feature.blacksmith:
                return new List<int> { 100, 101, 102, 200, 201, 202, 210, 211, 212, 300, 302, 400, 401, 402, 403, 404, 405, 500, 501, 600, 700, 701, 800, 802, 803, 900, 901, 902, 903, 950, 1000, 1001, 1002, 1100, 1101, 1102, 1200, 2000 };
            case Feature.fortress:
                // The first seven fortress entries are enum values cast to int, and the rows they
                // fall into follow from those numbers. The five-digit 20031 counts as row 20
                // because GetRow divides it by 10 first.
                return new List<int> { (int)FortressUpgradeType.costReductionIncrease, (int)FortressUpgradeType.costReductionRenovation, (int)FortressUpgradeType.costReductionBasic,
                    (int)FortressUpgradeType.buildSpeedIncrease, (int)FortressUpgradeType.buildSpeedRenovation, (int)FortressUpgradeType.buildSpeedBasic, (int)FortressUpgradeType.gatherNerfDecrease,
                    102, 105, 200, 202, 205, 300, 400, 401, 402, 403, 404, 406, 407, 500, 501, 502, 503, 504, 505, 506, 507, 600,
                    1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1021, 2001, 2003, 2004, 2005, 2006, 2007, 2008, 2021, 20031 };
            case Feature.artifacts:
                return new List<int> { 203, 204, 404, 1000, 1200, 2000 };
            case Feature.relics:
                return new List<int> { 100, 101, 111, 121, 200, 201, 203, 211, 213, 300, 303, 304, 311, 313 };
            case Feature.portalMaster:
                return new List<int> { 50, 75, 110, 200, 201, 202, 203, 204, 300, 400, 401, 500, 600, 601, 1000 };
            default:
                return new List<int>();
        }
    }

    /// <summary>
    /// The id and feature are stored before the setter runs, so the setter and SetGridPrerequisites
    /// can read them.
    /// </summary>
    public static FeatureUpgradeData GetFeatureUpgradeData(Feature feature, int id)
    {
        FeatureUpgradeData data = new FeatureUpgradeData();
        data.id = id;
        data.feature = feature;
        switch (feature)
        {
            case Feature.none:
                data.SetPlayerUpgrade(id);
                break;
            case Feature.blacksmith:
                data.SetBlacksmithUpgrade(id);
                break;
            case Feature.fortress:
                data.SetFortressUpgrade(id);
                break;
            case Feature.artifacts:
                data.SetArtifactUpgrade(id);
                break;
            case Feature.relics:
                data.SetRelicUpgrade(id);
                break;
            case Feature.portalMaster:
                data.SetPortalUpgrade(id);
                break;
        }
        // A null name means no setter case matched, either because of an unlisted id or because
        // the feature has no case above. Special then turns the node into a one-level unlock.
        if (data.name == null)
        {
            data.Special("Unknown Upgrade", "This upgrade does nothing");
        }
        // Portal master nodes are skipped here because SetPortalUpgrade adds their prerequisites
        // itself with RequireNode.
        if (feature != Feature.portalMaster)
        {
            data.SetGridPrerequisites(GetIdList(feature));
        }
        return data;
    }

    /// <returns>how much the next level adds, after the per level decay</returns>
    public double GetNextLevelDecayValue(int level)
    {
        // Level 0 gives valuePerLevel itself. With a decay of 0.9 and valuePerLevel 0.05, level 2
        // gives 0.05 × 0.81 = 0.0405. With the default decay of 1, every level gives the same
        // 0.05.
        return valuePerLevel * Math.Pow(perLevelDecay, level);
    }

    /// <summary>The grid is laid out in rows of a hundred ids: the first node of a row needs the first node of the row before it,
    /// every other node needs the first node of its own row (level 1 each)</summary>
    void SetGridPrerequisites(List<int> ids)
    {
        // Ids missing from the feature's list get no prerequisites at all, for example an id that
        // fell back to "Unknown Upgrade".
        if (!ids.Contains(id))
        {
            return;
        }
        // Sorting is required because Find returns the first match and the loop below depends on
        // ascending order to pick the first id of each row.
        ids.Sort();
        int row = GetRow(id);
        // Picks the smallest id in the same row. For player id 290, the row is 2 and the first id
        // in row 2 is 200, so 290 requires 200 at level 1 and the method returns.
        int rowHead = ids.Find(other => GetRow(other) == row);
        if (rowHead != id)
        {
            RequireNode(rowHead, 1);
            return;
        }
        // -1 works as "none found" because every listed id is zero or more.
        int previousRowHead = -1;
        int previousRow = -1;
        // In ascending order, each time a lower row begins, its first id is recorded. The final
        // value is therefore the first id of the highest row below this one. For player 1010, rows
        // 1, 2 and 3 come before it, so it ends up requiring 300.
        foreach (int other in ids)
        {
            if (GetRow(other) < row && GetRow(other) != previousRow)
            {
                previousRowHead = other;
                previousRow = GetRow(other);
            }
        }
        // The lowest row has nothing below it, so its first node (player 100, for example) has no
        // prerequisite.
        if (previousRowHead >= 0)
        {
            RequireNode(previousRowHead, 1);
        }
    }

    static int GetRow(int upgradeId)
    {
        // Five-digit ids are divided by 10 first. 20031 becomes 2003, which is row 20, the same
        // row as 2001, so 20031 requires 2001.
        if (upgradeId >= 10000)
        {
            upgradeId /= 10;
        }
        // Integer division drops the last two digits, so 1014 is row 10 and 404 is row 4.
        return upgradeId / 100;
    }

    void RequireNode(int nodeId, int level)
    {
        unlockNodeRequired.Add(nodeId);
        unlockLevelsRequired.Add(level);
    }

    #region -- Entry helpers----------------------------------------------------

    /// <summary>a multiplier that grows by perLevel each level</summary>
    void Bonus(string name, string desc, GlobalModTypes type, float perLevel, int maxLevel)
    {
        // Bonus sets every effect field, which lets Reduction and Flat call it first and then
        // override only what they change.
        this.name = name;
        this.desc = desc;
        upgradeType = type;
        // These lines reset the display and mod types on every helper call. A case that wants a
        // different displayType must assign it after the helper, as cases 208 and 210 do.
        modType = ModType.mult;
        displayType = UpgradeDisplayType.percent;
        valuePerLevel = perLevel;
        bonusIncreaseType = IncreaseType.additive;
        this.maxLevel = maxLevel;
    }

    /// <summary>a multiplier that is multiplied by perLevel (below 1) each level, for costs and enemy strength</summary>
    void Reduction(string name, string desc, GlobalModTypes type, float perLevel, int maxLevel)
    {
        // Calls Bonus first and then switches to multiplicative. With perLevel 0.95 and 5 levels,
        // as in Haggle Hires, compounding gives 0.95^5 ≈ 0.774.
        Bonus(name, desc, type, perLevel, maxLevel);
        bonusIncreaseType = IncreaseType.multiplicative;
    }

    /// <summary>a flat amount added per level</summary>
    void Flat(string name, string desc, GlobalModTypes type, float perLevel, int maxLevel)
    {
        Bonus(name, desc, type, perLevel, maxLevel);
        // These overrides must follow the Bonus call, because Bonus resets both to mult and
        // percent.
        modType = ModType.add;
        displayType = UpgradeDisplayType.flat;
    }

    /// <summary>a one-level upgrade that unlocks something</summary>
    void Special(string name, string desc)
    {
        // The fallback for unmatched ids also goes through here, so unknown nodes still get a
        // valid type, value and max level.
        Flat(name, desc, GlobalModTypes.unlock, 1, 1);
    }

    #endregion

    #region -- Player upgrades--------------------------------------------------

    void SetPlayerUpgrade(int upgradeId)
    {
        // Any id without a case leaves name null for the fallback in GetFeatureUpgradeData.
        switch (upgradeId)
        {
            case 100: Bonus("Platinum Prospector", "+10% chance of platinum mullet drops per level", GlobalModTypes.platMulletChance, 0.1f, 10); break;
            case 101: Bonus("Sneaky Scouts", "+5% chance to surprise enemies per level", GlobalModTypes.chanceCombatSurprise, 0.05f, 10); break;
            case 102: Bonus("Ambush Awareness", "+5% chance to ambush enemies per level", GlobalModTypes.chanceCombatAmbush, 0.05f, 10); break;
            case 103: Bonus("Quick Resupply", "+5% map resupply speed per level", GlobalModTypes.mapResupplyTime, 0.05f, 10); break;
            case 104: Bonus("Bigger Bounties", "+5% combat rewards per level", GlobalModTypes.combatRewards, 0.05f, 10); break;
            case 105: Bonus("Eventful Outings", "+5% event rewards per level", GlobalModTypes.eventBoost, 0.05f, 10); break;
            case 106: Bonus("Roamer Wrangler", "+5% roamer rewards per level", GlobalModTypes.roamerBoost, 0.05f, 10); break;
            case 200: Bonus("Time Mullet Hoard", "+10% time mullet capacity per level", GlobalModTypes.timeMulletMax, 0.1f, 10); break;
            case 201: Bonus("Time Mullet Harvest", "+10% offline time mullet gain per level", GlobalModTypes.timeMulletPerHour, 0.1f, 10); break;
            case 202: Flat("Time Mullet Trickle", "+300 time mullets per hour while playing, per level", GlobalModTypes.timeMulletOnlineGain, 300, 5); break;
            // Flat sets the flat display, which would hide the 0.1 step, so a one-decimal display
            // is set after it.
            case 204: Flat("Time Mullet Turbo", "+0.1 game speed while time mullets are active, per level", GlobalModTypes.timeMulletPower, 0.1f, 5); displayType = UpgradeDisplayType.flatDecimal1; break;
            case 290: Bonus("Offline Efficiency", "+5% offline progress per level", GlobalModTypes.offlinePercentage, 0.05f, 10); break;
            case 291: Bonus("Daily Devotion", "+10% daily rewards per level", GlobalModTypes.dailyRewards, 0.1f, 10); break;
            case 292: Bonus("Deeper Pockets", "+5% resource storage per level", GlobalModTypes.resourceCap, 0.05f, 10); break;
            case 293: Flat("Stack Stuffer", "+5 item stack size per level", GlobalModTypes.itemStackSize, 5, 4); break;
            case 300: Bonus("Busy Tavern", "+10% hero hiring refresh rate per level", GlobalModTypes.hireHeroRefreshRate, 0.1f, 5); break;
            case 301: Reduction("Haggle Hires", "-5% hero hiring cost per level", GlobalModTypes.heroHireCost, 0.95f, 5); break;
            case 310: Bonus("Better Recruits", "+5% hero rarity per level", GlobalModTypes.heroRarity, 0.05f, 5); break;
            case 311: Bonus("Swift Resurrection", "+5% resurrection speed per level", GlobalModTypes.speedRez, 0.05f, 10); break;
            // The unlock gate is set after the helper because the helpers do not reset reqdUnlock.
            case 320: Flat("Talented Bunch", "+1 talent point per level", GlobalModTypes.talentPoints, 1, 5); reqdUnlock = Unlocks.talents; break;
            case 321: Bonus("Hero Training", "+5% hero experience per level", GlobalModTypes.xpHero, 0.05f, 10); break;
            case 322: Bonus("Class Studies", "+5% class experience per level", GlobalModTypes.xpClass, 0.05f, 10); reqdUnlock = Unlocks.classes; break;
            case 323: Bonus("Skill Drills", "+5% skill experience per level", GlobalModTypes.xpSkill, 0.05f, 10); reqdUnlock = Unlocks.skills; break;
            case 324: Bonus("Hard Workers", "+5% activity experience per level", GlobalModTypes.xpActivity, 0.05f, 10); reqdUnlock = Unlocks.activities; break;
            // Gated on a feature rather than an unlock, so this node depends on the fortress being
            // available.
            case 325: Bonus("Feature Focus", "+5% feature experience per level", GlobalModTypes.xpFeature, 0.05f, 10); reqdFeature = Feature.fortress; break;
            case 1010: Flat("Deep Reserves", "+1 maximum intervention point per level", GlobalModTypes.maxInterventionPoints, 1, 5); reqdUnlock = Unlocks.interventions; break;
            case 1011: Bonus("Quick Recovery", "+5% intervention point regeneration per level", GlobalModTypes.interventionPointRegen, 0.05f, 10); reqdUnlock = Unlocks.interventions; break;
            case 1012: Bonus("Lasting Meddling", "+5% intervention duration per level", GlobalModTypes.interventionDuration, 0.05f, 10); reqdUnlock = Unlocks.interventions; break;
            case 1013: Bonus("Ready Again", "+5% intervention cooldown speed per level", GlobalModTypes.interventionCooldown, 0.05f, 10); reqdUnlock = Unlocks.interventions; break;
            case 1014: Bonus("Mighty Meddling", "+5% intervention power per level", GlobalModTypes.interventionPower, 0.05f, 10); reqdUnlock = Unlocks.interventions; break;
        }
    }

    #endregion

    #region -- Blacksmith upgrades----------------------------------------------

    void SetBlacksmithUpgrade(int upgradeId)
    {
        switch (upgradeId)
        {
            case 100: Bonus("Apprentice Smith", "+10% blacksmith experience per level", GlobalModTypes.xpFeature, 0.1f, 10); break;
            case 101: Bonus("Scrap Collector", "+5% salvage resources per level", GlobalModTypes.allBlacksmithResources, 0.05f, 10); break;
            case 102: Bonus("Finer Scrap", "+5% salvage material tier per level", GlobalModTypes.salvageTierBoost, 0.05f, 10); break;
            case 200: Special("Rerolling", "Unlocks rerolling equipment stats"); break;
            case 201: Bonus("Lucky Roller", "+5% free reroll chance per level", GlobalModTypes.freeRerollChance, 0.05f, 10); break;
            case 202: Bonus("Quality Rolls", "+5% reroll quality per level", GlobalModTypes.rerollQuality, 0.05f, 10); break;
            // Flat values are summed, but the display is switched back to percent after Flat. At
            // the maximum of 4 levels, 4 × 0.25 = 1.0, the 100% point the description mentions.
            case 210: Flat("Element Rerolls", "+25% chance that rerolls also change the element, per level; at 100% it can be switched on or off", GlobalModTypes.none, 0.25f, 4); displayType = UpgradeDisplayType.percent; break;
            case 211: Flat("Property Rerolls", "+25% chance that rerolls also change the properties, per level; at 100% it can be switched on or off", GlobalModTypes.none, 0.25f, 4); displayType = UpgradeDisplayType.percent; break;
            case 212: Flat("Rarity Rerolls", "+25% chance that rerolls also change the rarity, per level; at 100% it can be switched on or off", GlobalModTypes.none, 0.25f, 4); displayType = UpgradeDisplayType.percent; break;
            case 300: Bonus("Keen Eye", "+10% discovery progress per level", GlobalModTypes.discoveryProgress, 0.1f, 10); break;
            case 302: Special("Gear Racks", "Adds equipment slots to the inventory"); break;
            case 400: Special("Enhancing", "Unlocks enhancing equipment"); break;
            case 401: Bonus("Cheap Enhancements", "+5% enhancing cost reduction per level", GlobalModTypes.enhanceCost, 0.05f, 10); break;
            case 402: Bonus("Quality Enhancements", "+5% enhancing quality per level", GlobalModTypes.enhanceQuality, 0.05f, 10); break;
            case 403: Special("Element Smithing", "Allows enhancing the element of equipment and changing the element of weapons"); break;
            case 404: Special("Property Smithing", "Allows adding properties to equipment and removing them"); break;
            case 405: Special("Rarity Enhancing", "Allows raising the rarity of equipment"); break;
            case 500: Bonus("Smithy Workers", "+5% worker bonus at the blacksmith per level", GlobalModTypes.workerEffectiveness, 0.05f, 10); break;
            case 501: Bonus("Hero Smiths", "+5% hero party effect at the blacksmith per level", GlobalModTypes.heroSmithActyBoost, 0.05f, 10); break;
            case 600: Special("Crafting", "Unlocks crafting equipment"); break;
            case 700: Bonus("Fast Forging", "+5% crafting speed per level", GlobalModTypes.craftingSpeed, 0.05f, 10); break;
            case 701: Flat("Second Forge", "+1 crafting queue", GlobalModTypes.craftingQueues, 1, 1); break;
            case 800: Bonus("Rare Crafts", "+5% crafted equipment rarity per level", GlobalModTypes.craftRarity, 0.05f, 10); break;
            case 802: Special("Property Experimentation", "Adds a setting that decides whether crafted equipment leans to native or random properties"); break;
            case 803: Bonus("Crafted Properties", "+5% chance of property slots and properties on crafted equipment per level", GlobalModTypes.none, 0.05f, 10); break;
            case 900: Bonus("Frugal Smith", "+5% blacksmith cost reduction per level", GlobalModTypes.blacksmithAllCosts, 0.05f, 10); break;
            case 901: Flat("Third Forge", "+1 crafting queue", GlobalModTypes.craftingQueues, 1, 1); break;
            // A flat value of 1 per level over 2 levels; how each level maps to the refund share
            // is left to code that reads it.
            case 902: Flat("Refunds", "Cancelled crafts refund 90% of their cost at level 1 and everything at level 2", GlobalModTypes.none, 1, 2); break;
            case 903: Bonus("Cheap Crafting", "+5% crafting cost reduction per level", GlobalModTypes.craftCost, 0.05f, 10); break;
            case 950: Special("Forged Portal", "Discovers the fourth infinity portal"); break;
            case 1000: Special("Fusion", "Unlocks fusing equipment"); break;
            case 1001: Flat("Fourth Forge", "+1 crafting queue", GlobalModTypes.craftingQueues, 1, 1); break;
            case 1002: Bonus("Fused Properties", "+5% property strength on fused equipment per level", GlobalModTypes.fusionQuality, 0.05f, 10); break;
            case 1100: Bonus("Fast Fusion", "+5% fusion speed per level", GlobalModTypes.fusionSpeed, 0.05f, 10); break;
            case 1101: Bonus("Cheap Fusion", "+5% fusion cost reduction per level", GlobalModTypes.fusionCost, 0.05f, 10); break;
            case 1102: Bonus("Rare Fusion", "+5% fused equipment rarity per level", GlobalModTypes.fusionRarity, 0.05f, 10); break;
            case 1200: Bonus("Quality Fusion", "+5% fusion quality per level", GlobalModTypes.fusionQuality, 0.05f, 10); break;
            // A single level worth 0.25, kept through resets because permanent is set after the
            // helper.
            case 2000: Bonus("Blacksmith Statue", "+25% to all blacksmith bonuses", GlobalModTypes.blacksmithBoost, 0.25f, 1); permanent = true; break;
        }
    }

    #endregion

    #region -- Fortress upgrades------------------------------------------------

    void SetFortressUpgrade(int upgradeId)
    {
        switch (upgradeId)
        {
            // These cases use enum values as ids, and they must match the entries GetIdList lists
            // for the fortress for prerequisites to be set.
            case (int)FortressUpgradeType.costReductionIncrease: Bonus("Efficient Upgrades", "+5% building efficiency when upgrading per level", GlobalModTypes.buildEfficiency, 0.05f, 10); break;
            case (int)FortressUpgradeType.costReductionRenovation: Bonus("Efficient Renovations", "+5% building efficiency when renovating per level", GlobalModTypes.buildEfficiency, 0.05f, 10); break;
            case (int)FortressUpgradeType.costReductionBasic: Bonus("Efficient Construction", "+5% building efficiency for new buildings per level", GlobalModTypes.buildEfficiency, 0.05f, 10); break;
            case (int)FortressUpgradeType.buildSpeedIncrease: Bonus("Fast Upgrades", "+5% build speed when upgrading per level", GlobalModTypes.buildSpeed, 0.05f, 10); break;
            case (int)FortressUpgradeType.buildSpeedRenovation: Bonus("Fast Renovations", "+5% build speed when renovating per level", GlobalModTypes.buildSpeed, 0.05f, 10); break;
            case (int)FortressUpgradeType.buildSpeedBasic: Bonus("Fast Construction", "+5% build speed for new buildings per level", GlobalModTypes.buildSpeed, 0.05f, 10); break;
            // It is capped at 5 levels, unlike most fortress bonuses, which allow 10.
            case (int)FortressUpgradeType.gatherNerfDecrease: Bonus("Noise Dampening", "Gathering slows down 5% less while its building is under construction, per level", GlobalModTypes.allFortressProduction, 0.05f, 5); break;
            case 102: Bonus("Motivated Workers", "+5% worker effectiveness per level", GlobalModTypes.workerEffectiveness, 0.05f, 10); break;
            case 105: Bonus("Master Builders", "+5% building efficiency per level", GlobalModTypes.buildEfficiency, 0.05f, 10); break;
            case 200: Flat("Expansion", "+1 building space per level", GlobalModTypes.buildingSpace, 1, 10); break;
            case 202: Bonus("Recruitment Drive", "+10% worker gain speed per level", GlobalModTypes.workerGainTime, 0.1f, 10); break;
            case 205: Bonus("Scaffolding", "+5% build speed per level", GlobalModTypes.buildSpeed, 0.05f, 10); break;
            case 300: Bonus("Foreman School", "+10% foreman learning speed per level", GlobalModTypes.foremanLearnSpeed, 0.1f, 10); break;
            case 400: Bonus("Mullet Mint", "+5% golden mullets and prints per level", GlobalModTypes.allMullets, 0.05f, 10); break;
            case 401: Bonus("Lumber Yard", "+5% wood per level", GlobalModTypes.allWood, 0.05f, 10); break;
            case 402: Bonus("Ore Crusher", "+5% ore per level", GlobalModTypes.allOre, 0.05f, 10); break;
            case 403: Bonus("Gem Polisher", "+5% gems per level", GlobalModTypes.allGems, 0.05f, 10); break;
            case 404: Bonus("Rune Carver", "+5% runestones per level", GlobalModTypes.allRunestones, 0.05f, 10); break;
            case 406: Bonus("Ooze Vats", "+5% ooze per level", GlobalModTypes.allOoze, 0.05f, 10); break;
            case 407: Bonus("Turd Farm", "+5% turds per level", GlobalModTypes.allTurds, 0.05f, 10); break;
            case 500: Bonus("First Producer", "+5% production of a building's first resource per level", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 501: Bonus("Second Producer", "+5% production of a building's second resource per level", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 502: Bonus("Third Producer", "+5% production of a building's third resource per level", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 503: Bonus("Fourth Producer", "+5% production of a building's fourth resource per level", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 504: Bonus("Wild Gathering", "+5% production per level for buildings gathering four or more of one resource", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 505: Bonus("Fifth and Sixth Producers", "+5% production of a building's fifth and sixth resources per level", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 506: Bonus("Seventh and Eighth Producers", "+5% production of a building's seventh and eighth resources per level", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 507: Bonus("Ninth and Tenth Producers", "+5% production of a building's ninth and tenth resources per level", GlobalModTypes.allFortressProduction, 0.05f, 10); break;
            case 600: Special("Inventory Optimizer", "Unlocks the inventory optimizer"); break;
            case 1002: Reduction("Tavern Discounts", "-5% hero hiring cost per level", GlobalModTypes.heroHireCost, 0.95f, 5); break;
            case 1003: Bonus("Famous Fortress", "+5% hero rarity per level", GlobalModTypes.heroRarity, 0.05f, 5); break;
            case 1004: Bonus("Training Grounds", "+5% hero experience per level", GlobalModTypes.xpHero, 0.05f, 10); break;
            case 1005: Bonus("Class Rooms", "+5% class experience per level", GlobalModTypes.xpClass, 0.05f, 10); break;
            case 1006: Bonus("Talent Scouts", "+5% talent points per level", GlobalModTypes.talentPoints, 0.05f, 10); break;
            case 1007: Bonus("Sparring Ring", "+5% skill experience per level", GlobalModTypes.xpSkill, 0.05f, 10); break;
            case 1008: Bonus("Workshops", "+5% activity experience per level", GlobalModTypes.xpActivity, 0.05f, 10); break;
            case 1009: Bonus("Embassy", "+5% faction experience per level", GlobalModTypes.xpFaction, 0.05f, 10); reqdUnlock = Unlocks.factions; break;
            case 1021: Bonus("Warehouses", "+5% resource storage per level", GlobalModTypes.resourceCap, 0.05f, 10); break;
            case 2001: Bonus("Portal Library", "+5% portal knowledge per level", GlobalModTypes.portalKnowledge, 0.05f, 10); break;
            case 2003: Bonus("Trophy Room", "+5% map completion rewards per level", GlobalModTypes.mapCompletionRewards, 0.05f, 10); break;
            // Flat with no mod type and 3 levels, so the node only carries its level count.
            case 2004: Flat("Portal Anchors", "Reaching the maximum level discovers another infinity portal", GlobalModTypes.none, 1, 3); break;
            case 2005: Bonus("Portal Stabilizers", "+5% infinity portal cooldown speed per level", GlobalModTypes.infPortalCooldown, 0.05f, 10); break;
            case 2006: Bonus("Time Vault", "+10% time mullet capacity per level", GlobalModTypes.timeMulletMax, 0.1f, 10); break;
            case 2007: Bonus("Time Garden", "+10% offline time mullet gain per level", GlobalModTypes.timeMulletPerHour, 0.1f, 10); break;
            case 2008: Flat("Time Well", "+300 time mullets per hour while playing, per level", GlobalModTypes.timeMulletOnlineGain, 300, 5); break;
            case 2021: Flat("Barracks", "+1 maximum worker per level", GlobalModTypes.workerMax, 1, 5); break;
            // The only five-digit id. It uses the compounding Reduction, so 5 levels give about
            // 0.774 of normal enemy strength.
            case 20031: Reduction("Secret Maps Scouting", "-5% secret map enemy strength per level", GlobalModTypes.secretMapEnemyNerf, 0.95f, 5); break;
        }
    }

    #endregion

    #region -- Artifact upgrades------------------------------------------------

    void SetArtifactUpgrade(int upgradeId)
    {
        switch (upgradeId)
        {
            case 203: Bonus("Swift Slots", "+5% artifact slot charge speed per level", GlobalModTypes.artSlotChargeSpeed, 0.05f, 10); break;
            case 204: Bonus("Cheap Upgrades", "+5% artifact upgrade cost reduction per level", GlobalModTypes.artifactUpgCost, 0.05f, 10); break;
            case 404: Bonus("Cheaper Upgrades", "+5% artifact upgrade cost reduction per level", GlobalModTypes.artifactUpgCost, 0.05f, 10); break;
            case 1000: Bonus("Supercharger", "+5% charge speed of all artifacts per level", GlobalModTypes.artChargeAll, 0.05f, 10); break;
            case 1200: Bonus("Artifact Mastery", "+5% artifact power per level", GlobalModTypes.artifactPower, 0.05f, 10); break;
            // Special gives a one-level unlock, and permanent is set afterwards because Special
            // does not touch it.
            case 2000: Special("Artifact Statue", "Boosts artifact charging and power"); permanent = true; break;
        }
    }

    #endregion

    #region -- Relic upgrades---------------------------------------------------

    void SetRelicUpgrade(int upgradeId)
    {
        switch (upgradeId)
        {
            case 100: Bonus("Relic Scholar", "+10% relic feature experience per level", GlobalModTypes.xpFeature, 0.1f, 10); break;
            case 101: Bonus("Hair Trigger", "+5% relic trigger speed per level", GlobalModTypes.relicTriggerTime, 0.05f, 10); break;
            // These one-level Special nodes each count as a plain unlock.
            case 111: Special("Relic Hunt", "Discovers a relic"); break;
            case 121: Special("Relic Dig", "Discovers a relic"); break;
            case 200: Bonus("Quick Activation", "+5% relic activation cooldown speed per level", GlobalModTypes.relicActivateCooldown, 0.05f, 10); break;
            case 201: Bonus("Relic Keepers", "+10% worker bonus at the reliquary per level", GlobalModTypes.workerEffectiveness, 0.1f, 10); break;
            case 203: Special("Relic Search", "Discovers a relic"); break;
            case 211: Bonus("Dulled Drawbacks", "+5% relic drawback reduction per level", GlobalModTypes.relicDrawbackReduce, 0.05f, 10); break;
            case 213: Bonus("Productive Relics", "+5% relic production per level", GlobalModTypes.relicProduction, 0.05f, 10); break;
            case 300: Bonus("Quick Swaps", "+5% relic equip cooldown speed per level", GlobalModTypes.relicEquipCooldown, 0.05f, 10); break;
            case 303: Special("Relic Expedition", "Discovers a relic"); break;
            case 304: Special("Relic Society", "Unlocks a faction"); break;
            case 311: Bonus("Relic Charging", "+5% relic charge per level", GlobalModTypes.relicCharge, 0.05f, 10); break;
            case 313: Bonus("Relic Power", "+5% relic power per level", GlobalModTypes.relicPower, 0.05f, 10); break;
        }
    }

    #endregion

    #region -- Portal master upgrades-------------------------------------------

    void SetPortalUpgrade(int upgradeId)
    {
        switch (upgradeId)
        {
            case 50: Bonus("Portal Studies", "+5% portal knowledge per level", GlobalModTypes.portalKnowledge, 0.05f, 20); break;
            case 75: Bonus("Completionist", "+5% map completion rewards per level", GlobalModTypes.mapCompletionRewards, 0.05f, 20); break;
            // The portal master skips grid prerequisites, so these RequireNode calls are its only
            // ones. 110 and 500 need 50 at level 1.
            case 110: Bonus("Secret Shortcuts", "+5% secret map travel speed per level", GlobalModTypes.secretMapTravelSpeed, 0.05f, 20); RequireNode(50, 1); break;
            case 200: Bonus("Material Magnet", "+5% material drop chance per level", GlobalModTypes.dropChanceMat, 0.05f, 20); break;
            case 201: Bonus("Usable Magnet", "+5% usable item drop chance per level", GlobalModTypes.dropChanceUsable, 0.05f, 20); break;
            case 202: Bonus("Equipment Magnet", "+5% equipment drop chance per level", GlobalModTypes.dropChanceEquip, 0.05f, 20); break;
            case 203: Bonus("Portal Stride", "+5% adventure speed and equipment rarity per level", GlobalModTypes.adventureSpeed, 0.05f, 20); break;
            case 204: Bonus("Fine Gear", "+5% equipment quality per level", GlobalModTypes.equipQuality, 0.05f, 20); break;
            case 300: Bonus("Rare Sightings", "+5% rare enemy chance per level", GlobalModTypes.chanceRareEnemy, 0.05f, 20); break;
            case 400: Bonus("Dungeon Wits", "+5% dungeon event success per level", GlobalModTypes.dungeonEventSuccess, 0.05f, 20); break;
            case 401: Bonus("Dungeon Luck", "+5% dungeon event failure reduction and ticket chance per level", GlobalModTypes.dungeonEventFailRedux, 0.05f, 20); break;
            case 500: Reduction("Secret Weakness", "-5% secret map enemy strength per level", GlobalModTypes.secretMapEnemyNerf, 0.95f, 10); RequireNode(50, 1); break;
            // 600 and 601 both need node 1000, the one-level Infinity Portals unlock, at level 1.
            case 600: Bonus("Slow Growth", "+5% slower infinity portal enemy growth per level", GlobalModTypes.infPortalEnemyGrowth, 0.05f, 20); RequireNode(1000, 1); break;
            case 601: Bonus("Portal Recharge", "+5% infinity portal cooldown speed per level", GlobalModTypes.infPortalCooldown, 0.05f, 20); RequireNode(1000, 1); break;
            case 1000: Special("Infinity Portals", "Opens the first infinity portal"); break;
        }
        //portal upgrades are bought with portal knowledge
        startCost = maxLevel == 1 ? 1000 : 25;
        // Combined with the multiplicative type, 1.5 acts as a factor per level rather than an
        // added amount.
        perLvlCostIncrease = 1.5;
        costIncreaseType = IncreaseType.multiplicative;
    }

    #endregion
}
