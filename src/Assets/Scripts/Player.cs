/*
 * The player's whole save state: name, timers, login tracking, heroes, resources, progress records
 * and one save object per feature. Most getters look an entry up by id or type and add a fresh one
 * when it is absent, so they never return null; GetHero and GetFaction return null instead.
 * Loading relies on CheckForNewThingsOnLoad to create feature objects a save lacks and to add
 * newly defined achievements. Resource gains route through quest progress, storage-full messages
 * and the particle check. The buff roll-ups combine entries by summing each one's excess over 1,
 * and the Update methods ask GameManager to rebuild sets of global modifiers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Player
{
    #region -- Attributes------------------------------------------------------

    public string username;

    //timers
    public float gameTime;
    /// <summary>
    /// AddGameTime advances gameTimer together with gameTime.
    /// </summary>
    public float gameTimer;
    public float offlineTime;
    public float boughtTime;
    public float upgResetTimer;
    /// <summary>
    /// WipeoutTimeTime counts this down only while no map is open.
    /// </summary>
    public float wipeoutTimer;

    //daily login
    public int lastLoginDay;
    public int loginStreak;
    public int uniqueDaysPlayed;

    //heroes
    public List<Hero> heroes = new List<Hero>();
    public List<Hero> availableHeroes = new List<Hero>();
    public Hero heldHero;
    public int nextHeroID = 1;
    public int currentFormation;
    public List<Character> combatHelpers = new List<Character>();
    public List<Buff> globalHeroBuffs = new List<Buff>();
    public List<Buff> globalEnemyBuffs = new List<Buff>();
    public List<EnemyKillInfo> beastiary = new List<EnemyKillInfo>();

    //progress
    public List<Resource> resources = new List<Resource>();
    public List<GameFeature> features = new List<GameFeature>();
    public List<Unlocks> unlocks = new List<Unlocks>();
    public List<FeatureUpgrade> playerUpgrades = new List<FeatureUpgrade>();
    public List<AchievementGroup> achievements = new List<AchievementGroup>();
    public List<Hint> hints = new List<Hint>();
    public List<PlotProgress> plotProgress = new List<PlotProgress>();
    public List<Faction> factions = new List<Faction>();
    public int currentFactionID;
    public Metrics metrics = new Metrics();
    public Settings settings = new Settings();
    /// <summary>
    /// GetPurchase reads and adds to this object's list, so it must be non-null;
    /// CreateMissingSaveObjects ensures that.
    /// </summary>
    public Purchases purchase;
    public List<Purchase> purchases; //before 0.12.8 purchases were kept here; VersionUpdateFixes moves them into purchase

    //features
    public Tower tower;
    public Inv inv;
    public Armorer armorer;
    public Maps maps;
    public DungeonDivers dungeonDivers;
    public Fortress fortress;
    public Dojo dojo;
    public Library library;
    public Apothecary apothecary;
    public Artifactory artifactory;
    public Interventions interventions;
    public Alchemist alchemist;
    public Bazaar bazaar;
    public Blacksmith blacksmith;
    public Blessings blessings;
    public Computing computing;
    public Expeditions expeditions;
    public Garden garden;
    public Quester quester;
    public ResearchLab researchLab;
    public Reliquary reliquary;

    #endregion

    /// <summary>
    /// Leaves purchase and every feature object null until CreateMissingSaveObjects runs, which
    /// CheckForNewThingsOnLoad does.
    /// </summary>
    public Player() { }

    public Player(string username, GameManager GM)
    {
        this.username = username;
        // Creates every save object before GetFeature and the feature code use them.
        CreateMissingSaveObjects();
        GetFeature(Feature.adventure).unlocked = true; //exploring is open from the start
    }

    /// <summary>Creates each feature's save object that does not exist yet (all of them for a new player)</summary>
    void CreateMissingSaveObjects()
    {
        // metrics and settings have field initializers, but they are still checked in case they
        // have been set to null.
        if (metrics == null) metrics = new Metrics();
        if (settings == null) settings = new Settings();
        if (purchase == null) purchase = new Purchases();
        if (tower == null) tower = new Tower();
        if (inv == null) inv = new Inv();
        if (armorer == null) armorer = new Armorer();
        // The Maps constructor counts the available overworld levels by querying MapData.
        if (maps == null) maps = new Maps();
        if (dungeonDivers == null) dungeonDivers = new DungeonDivers();
        if (fortress == null) fortress = new Fortress();
        if (dojo == null) dojo = new Dojo();
        if (library == null) library = new Library();
        if (apothecary == null) apothecary = new Apothecary();
        if (artifactory == null) artifactory = new Artifactory();
        if (interventions == null) interventions = new Interventions();
        if (alchemist == null) alchemist = new Alchemist();
        if (bazaar == null) bazaar = new Bazaar();
        if (blacksmith == null) blacksmith = new Blacksmith();
        if (blessings == null) blessings = new Blessings();
        if (computing == null) computing = new Computing();
        if (expeditions == null) expeditions = new Expeditions();
        if (garden == null) garden = new Garden();
        if (quester == null) quester = new Quester();
        if (researchLab == null) researchLab = new ResearchLab();
        if (reliquary == null) reliquary = new Reliquary();
    }

    /// <summary>Run on a new game and on every load: adds what newer versions of the game brought (save objects, achievements)</summary>
    public void CheckForNewThingsOnLoad(GameManager GM)
    {
        // Must come first: the achievement step and interventions.CheckUnlocks use these objects,
        // and interventions would be null on a save that lacked it.
        CreateMissingSaveObjects();
        foreach (AchievementGroupData data in GM.achievementData)
        {
            // GetAchievement adds a group for data the save lacks; CheckForAddedCheevs then gets
            // the current data for that group.
            GetAchievement(data).CheckForAddedCheevs(data);
        }
        interventions.CheckUnlocks(GM);
    }

    #region -- Time------------------------------------------------------------

    public void AddGameTime(float duration)
    {
        gameTime += duration;
        gameTimer += duration;
    }

    public void WipeoutTimeTime(float duration)
    {
        //while a map is open the adventure loop counts the wipeout down; outside of maps it passes here
        if (wipeoutTimer > 0 && maps.curMapType == MapType.none)
        {
            // Clamped at zero; a timer of 3 with a duration of 10 ends at 0.
            wipeoutTimer = Mathf.Max(0, wipeoutTimer - duration);
        }
    }

    #endregion

    #region -- Resources-------------------------------------------------------

    public Resource GetResource(ResourceType type)
    {
        // Adds a new Resource of that type on the first request, so it never returns null.
        Resource resource = resources.Find(res => res.type == type);
        if (resource == null)
        {
            resource = new Resource(type);
            resources.Add(resource);
        }
        return resource;
    }

    /// <returns>the amount actually gained (less than asked when the storage is full)</returns>
    public double GainResource(ResourceType type, double amount, GameManager GM, bool ignoreCap = false, bool questProgress = true, bool showMessage = true)
    {
        Resource resource = GetResource(type);
        // Gain reports what it actually added, and everything below works from that figure.
        double gained = resource.Gain(amount, GM, ignoreCap);

        // Quests count only the amount actually gained.
        if (questProgress && gained > 0)
        {
            quester.ApplyResourceProgress(type, gained);
        }
        // Asking for 100 with room for 30 gains 30 and shows the message; a zero or negative
        // amount never triggers it.
        if (showMessage && amount > 0 && gained < amount)
        {
            GM.PopUpMessage(resource.DisplayName() + " storage is full!");
        }
        if (type == ResourceType.particles)
        {
            // ParticleCheck runs on every particle gain call, even when nothing was gained.
            GM.ParticleCheck();
        }
        return gained;
    }

    public double GainResource(Resource resource, GameManager GM, bool ignoreCap = false)
    {
        // Uses the defaults, so quest progress and the full-storage message both apply.
        return GainResource(resource.type, resource.amount, GM, ignoreCap);
    }

    /// <returns>the resource gained: a random basic resource, more of it for higher levels, boosts and luck</returns>
    public Resource GainRandomResource(GameManager GM, double level, double boost, double luck = 0)
    {
        ResourceType type = CustomFunx.GetRandomBasicResourceType();
        // At level 3 with luck 0.5, GetRandomNumber gets the bounds 3 and 13.5 (3 × 3 × 1.5), and
        // the result is then multiplied by boost.
        double amount = CustomFunx.GetRandomNumber(level, level * level * (1 + luck)) * boost;
        // The returned Resource holds the amount actually gained, not the rolled amount.
        return new Resource(type, GainResource(type, amount, GM));
    }

    public void SpendResource(ResourceType type, double amount)
    {
        GetResource(type).Spend(amount);
    }

    public bool CanAffordResource(Resource cost)
    {
        // An equal amount counts as affordable.
        return GetResource(cost.type).amount >= cost.amount;
    }

    public bool CanAffordItem(Item cost, GameManager GM, double quantity = 1)
    {
        // A cost of 2 items bought 3 times needs 6 in the inventory.
        return GM.inventoryMgr.GetItemCountFromInventory(cost.id, cost.GetData().type) >= cost.quantity * quantity;
    }

    /// <returns>the golden mullets lost when the party runs from a battle: a tenth of what is held</returns>
    public int CalculateMulletsDroppedWhileFleeing(GameManager GM)
    {
        // 1,234 mullets drop floor(123.4) = 123; Math.Min caps the value at int.MaxValue before
        // the cast, so a huge holding cannot overflow.
        return (int)Math.Min(int.MaxValue, Math.Floor(GetResource(ResourceType.mullets).amount * 0.1));
    }

    #endregion

    #region -- Features, unlocks and upgrades----------------------------------

    public GameFeature GetFeature(Feature type)
    {
        GameFeature feature = features.Find(f => f.type == type);
        if (feature == null)
        {
            feature = new GameFeature(type);
            features.Add(feature);
        }
        return feature;
    }

    public bool IsUnlocked(Unlocks unlock)
    {
        // Unlocks.none always counts as unlocked.
        return unlock == Unlocks.none || unlocks.Contains(unlock);
    }

    public void Unlock(Unlocks unlock)
    {
        // The check keeps each unlock in the list only once.
        if (!unlocks.Contains(unlock))
        {
            unlocks.Add(unlock);
        }
    }

    public FeatureUpgrade GetFeatureUpgrade(int id)
    {
        FeatureUpgrade upgrade = playerUpgrades.Find(upg => upg.id == id);

        //not in the list means never upgraded: add it at level 0
        if (upgrade == null)
        {
            // Player-level upgrades use the data for Feature.none, where Maps uses portalMaster.
            upgrade = new FeatureUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.none, id));
            playerUpgrades.Add(upgrade);
        }
        return upgrade;
    }

    public double GetFeatureUpgradeValue(int id)
    {
        return GetFeatureUpgrade(id).UpdateValue(FeatureUpgradeData.GetFeatureUpgradeData(Feature.none, id));
    }

    public Purchase GetPurchase(int id)
    {
        // Searches purchase.purchases, not the legacy purchases list.
        Purchase purch = purchase.purchases.Find(p => p.id == id);
        if (purch == null)
        {
            purch = new Purchase(id);
            purchase.purchases.Add(purch);
        }
        return purch;
    }

    public Hint GetHint(int id)
    {
        Hint hint = hints.Find(h => h.id == id);
        if (hint == null)
        {
            hint = new Hint(id);
            hints.Add(hint);
        }
        return hint;
    }

    public PlotProgress GetPlotProgress(int id)
    {
        PlotProgress plot = plotProgress.Find(p => p.id == id);
        if (plot == null)
        {
            plot = new PlotProgress(id);
            plotProgress.Add(plot);
        }
        return plot;
    }

    public AchievementGroup GetAchievement(AchievementGroupData data)
    {
        // Groups are matched on groupId.
        AchievementGroup group = achievements.Find(g => g.id == data.groupId);
        if (group == null)
        {
            group = new AchievementGroup(data);
            achievements.Add(group);
        }
        return group;
    }

    public bool IsAchievementComplete(AchievementGroupData data, int tier)
    {
        Achievement cheev = GetAchievement(data).GetCheevTier(tier);
        // A tier GetCheevTier cannot find counts as incomplete, and a tier is complete once
        // completed is above 0.
        return cheev != null && cheev.completed > 0;
    }

    /// <returns>the faction, or null if it has not been unlocked</returns>
    public Faction GetFaction(int id)
    {
        // Nothing is created here, so a faction that has not been unlocked stays null.
        return factions.Find(f => f.id == id);
    }

    #endregion

    #region -- Heroes and beastiary-------------------------------------------

    public Hero GetHero(int id)
    {
        // Also null when no hero has that id.
        return heroes.Find(h => h.id == id);
    }

    public EnemyKillInfo GetBeastiaryEntry(int enemyID, GameManager GM)
    {
        EnemyKillInfo entry = beastiary.Find(e => e.enemyID == enemyID);
        if (entry == null)
        {
            // A new entry takes its family from EnemyDB's data for that enemy.
            entry = new EnemyKillInfo(enemyID, EnemyDB.GetEnemyData(enemyID).family);
            beastiary.Add(entry);
        }
        return entry;
    }

    public double RollUpBestiaryMetric(MetricType type)
    {
        double total = 0;
        foreach (EnemyKillInfo entry in beastiary)
        {
            // Reading a metric also adds it to an entry that lacked it.
            total += entry.metrics.GetMetricValue(type);
        }
        return total;
    }

    /// <summary>Sums a talent's bonus over the heroes: startValue plus each hero's bonus above 1</summary>
    public double TalentBonusRollUp(GameManager GM, List<Hero> heroList, int talentID, int whichBonus = 0, double startValue = 1)
    {
        // Bonuses stack additively: starting at 1, heroes with 1.2 and 1.1 give 1.3, not 1.32.
        double bonus = startValue;
        foreach (Hero hero in heroList)
        {
            bonus += hero.GetTalentBonus(GM, talentID, whichBonus) - 1;
        }
        return bonus;
    }

    public double TalentBonusRollUp(GameManager GM, List<Hero> heroList, Talents talent, int whichBonus = 0, double startValue = 1)
    {
        return TalentBonusRollUp(GM, heroList, (int)talent, whichBonus, startValue);
    }

    /// <summary>Sums one class passive's bonus over the heroes of that class: 1 plus each hero's bonus above 1</summary>
    public double PassiveBonusRollUp(List<Hero> heroList, int classID, int whichPassive)
    {
        double bonus = 1;
        foreach (Hero hero in heroList)
        {
            if (hero.currentClassID == classID)
            {
                // Only heroes currently in that class contribute.
                bonus += hero.currentClassData.GetPassiveBonus(whichPassive, hero.currentClass, hero) - 1;
            }
        }
        return bonus;
    }

    #endregion

    #region -- Global buffs and modifiers-------------------------------------

    public void AddBuff(Buff newBuff, bool heroBuff = true, GameManager GM = null)
    {
        List<Buff> buffs = heroBuff ? globalHeroBuffs : globalEnemyBuffs;
        foreach (Buff buff in buffs)
        {
            // A buff stacks only onto one with the same type and source whose modAmount lies on
            // the same side of 1; a buff of exactly 1 never matches, so it is added as its own
            // entry.
            if (buff.buff == newBuff.buff && buff.buffSource == newBuff.buffSource
                && ((buff.modAmount > 1 && newBuff.modAmount > 1) || (buff.modAmount < 1 && newBuff.modAmount < 1)))
            {
                buff.StackBuff(newBuff);
                return;
            }
        }
        // Stores DuplicateBuff's result rather than the caller's object.
        buffs.Add(newBuff.DuplicateBuff());
    }

    public double GetGlobalHeroBuffValue(GlobalModTypes mod)
    {
        return RollUpBuffs(globalHeroBuffs, mod);
    }

    public double GetGlobalEnemyBuffValue(GlobalModTypes mod)
    {
        return RollUpBuffs(globalEnemyBuffs, mod);
    }

    static double RollUpBuffs(List<Buff> buffs, GlobalModTypes mod)
    {
        double value = 1;
        foreach (Buff buff in buffs)
        {
            if (buff.buff == mod)
            {
                // Same-type buffs of 1.2 and 0.9 give 1 + 0.2 − 0.1 = 1.1.
                value += buff.modAmount - 1;
            }
        }
        return value;
    }

    /// <summary>Rebuilds the global modifiers that are read without rebuilding (GetGlobalModValue(x, false)) outside of combat</summary>
    public void UpdateFrequentlyAccessedGlobalBonuses(GameManager GM)
    {
        GlobalModTypes[] multMods =
        {
            GlobalModTypes.xpHero, GlobalModTypes.xpFeature, GlobalModTypes.equipXp, GlobalModTypes.prestigePoints, GlobalModTypes.trialDifficulty,
            GlobalModTypes.resourceCap, GlobalModTypes.combatRewards, GlobalModTypes.rezEnemySlowdown, GlobalModTypes.questFlushRegenSpeed,
            GlobalModTypes.itemEffectiveness, GlobalModTypes.itemDuration, GlobalModTypes.itemUseSpeed, GlobalModTypes.itemItemCooldown,
            GlobalModTypes.itemConsumeChance, GlobalModTypes.heroItemCooldown, GlobalModTypes.gardenGrowthCycleTime, GlobalModTypes.apothStockQty,
            GlobalModTypes.alchAllSpeed, GlobalModTypes.alchAllCost, GlobalModTypes.alchTransmuteExchange, GlobalModTypes.alchTransmogrifyExchange,
            GlobalModTypes.mullets, GlobalModTypes.wood, GlobalModTypes.ore, GlobalModTypes.gems, GlobalModTypes.runestones, GlobalModTypes.prints, GlobalModTypes.turds
        };
        foreach (GlobalModTypes mod in multMods)
        {
            // The returned values are discarded, so these calls matter only for what
            // GetGlobalModValue does when passed true.
            GM.GetGlobalModValue(mod, true, ModType.mult);
        }
        // prestigePoints is rebuilt as a flat value too, in addition to the multiplier above.
        GM.GetGlobalModValue(GlobalModTypes.prestigePoints, true, ModType.flat);
    }

    public void UpdateStatModifiers(GameManager GM)
    {
        GlobalModTypes[] statMods =
        {
            GlobalModTypes.strength, GlobalModTypes.toughness, GlobalModTypes.intelligence, GlobalModTypes.spirit, GlobalModTypes.aptitude,
            GlobalModTypes.perception, GlobalModTypes.agility, GlobalModTypes.mulletude, GlobalModTypes.luck, GlobalModTypes.allstats,
            GlobalModTypes.maxHP, GlobalModTypes.startingHeroStats
        };
        foreach (GlobalModTypes mod in statMods)
        {
            GM.GetGlobalModValue(mod, true, ModType.mult);
        }
    }

    /// <summary>Rebuilds the combat modifiers (damage, defence, chances, speeds, status effects) before a battle</summary>
    public void UpdateCombatGlobalModifiers(GameManager GM)
    {
        // Picks modifiers by enum name: those starting with one of these prefixes or ending in
        // "Damage".
        string[] combatPrefixes = { "damage", "defend", "chance", "speed", "inflict", "resist", "ail" };
        foreach (GlobalModTypes mod in Enum.GetValues(typeof(GlobalModTypes)))
        {
            string name = mod.ToString();
            foreach (string prefix in combatPrefixes)
            {
                if (name.StartsWith(prefix) || name.EndsWith("Damage"))
                {
                    GM.GetGlobalModValue(mod, true, ModType.mult);
                    // The break rebuilds each modifier once even when several tests match.
                    break;
                }
            }
        }
    }

    public void UpdateResourceModifiers(ResourceBasicType basicType, GameManager GM)
    {
        // Rebuilds every global modifier of each resource type in that basic group.
        foreach (ResourceType type in CustomFunx.GetResourceTypeList(basicType))
        {
            foreach (GlobalModTypes mod in CustomFunx.GetResourceGlobalMods(type))
            {
                GM.GetGlobalModValue(mod, true, ModType.mult);
            }
        }
    }

    #endregion
}
