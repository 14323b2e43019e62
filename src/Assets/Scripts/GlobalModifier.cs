/*
 * Gathers the bonuses that apply to one global modifier and folds them into a flat total and a
 * multiplier. The sources are particle milestones, artifacts, research, blessings, dungeon diving,
 * library books, the garden, computing, relics and factions, plus a per-modifier table of
 * upgrades, achievements, purchases and infinity-portal rewards. BuildValue resets the entry list
 * and refills it through AddAddValue and AddMultValue, which drop entries that would change
 * nothing; each entry is tagged flat or mult and carries its Feature and a source label.
 * GetAddValue and GetMultValue can rebuild first, then have DetermineBonusValue sum the flat
 * entries or multiply the mult ones. GetMultValue also passes the product through SoftcapValue,
 * which slows growth above a per-modifier threshold. The entry list and both cached totals are
 * shared between these steps, so a Get call with update false reports whatever the most recent
 * build left behind.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// The Serializable attribute lets serializers that honour it, such as Unity's, store the public
/// fields. That includes the cached totals and the softcap flag as well as the modifier and its
/// entries.
/// </summary>
[System.Serializable]
public class GlobalModifier
{
    /// <summary>
    /// The modifier every source filter in BuildValue compares against, and the key SoftcapValue
    /// switches on to pick a curve. When it is GlobalModTypes.none, BuildValue returns at once and
    /// gathers nothing.
    /// </summary>
    public GlobalModTypes modifier;
    /// <summary>
    /// Holds the entries from the latest build, flat and mult mixed in one list;
    /// DetermineBonusValue separates them again by each entry's modType. Two sources giving the
    /// same number become two separate entries, and both count toward the total.
    /// </summary>
    public List<ModEntry> values = new List<ModEntry>();
    /// <summary>
    /// The sum of the flat entries, written by DetermineBonusValue. ResetValue returns it to 0,
    /// which is also the result when no flat entry survived the filters.
    /// </summary>
    public double calcAddValue;
    /// <summary>
    /// Starts at 1 so that a modifier that has never been built multiplies a stat by 1 and leaves
    /// it unchanged. After GetMultValue it holds the product of the mult entries, softcapped where
    /// the modifier has a curve.
    /// </summary>
    public double calcMultValue = 1;
    /// <summary>
    /// Set by SoftcapValue on every GetMultValue call. It is true only when that call bent the
    /// product down, so it describes the latest value and not any earlier one.
    /// </summary>
    public bool softcapped;

    /// <summary>
    /// The field initializers still run here, so the instance starts with an empty entry list, an
    /// additive total of 0 and a multiplier of 1. The modifier keeps its enum default until
    /// something assigns it.
    /// </summary>
    public GlobalModifier()
    {
    }

    /// <summary>
    /// Binds the instance to one modifier and starts a fresh entry list with a neutral multiplier
    /// of 1.0; the additive total keeps its default of 0. Nothing is gathered until BuildValue or a
    /// Get call with update true runs.
    /// </summary>
    public GlobalModifier(GlobalModTypes mod)
    {
        this.modifier = mod;
        this.values = new List<ModEntry>();
        calcMultValue = 1.0;
    }

    /// <summary>
    /// Records one multiplicative contribution. Exactly 1 is dropped because multiplying by 1
    /// changes nothing, which keeps the list limited to sources that actually move the value.
    /// Exactly 0 is dropped so that a zero from an inactive source cannot collapse the whole
    /// product to 0. Values below 1, such as 0.8 for a cost reduction, are kept, and the test is
    /// exact, so 1.0000001 would still be recorded.
    /// </summary>
    public void AddMultValue(double value, Feature feature, string deets)
    {
        if (value == 0 || value == 1)
            return;
        else
            values.Add(new ModEntry(ModType.mult, value, feature, deets));
    }

    /// <summary>
    /// Records one additive contribution. Only an exact 0 is dropped, since it cannot change a sum.
    /// Negative values pass and lower the total; for example, entries of 5 and -2 sum to 3.
    /// </summary>
    public void AddAddValue(double value, Feature feature, string deets)
    {
        if (value == 0)
            return;
        else
            values.Add(new ModEntry(ModType.flat, value, feature, deets));
    }

    /// <summary>
    /// Rebuilds the entry list for this modifier from the current game state. The type argument
    /// only filters the feature sections whose sources split into flat and mult kinds. Relics, the
    /// faction passive and the per-modifier switch add their entries whatever type is asked for,
    /// and DetermineBonusValue later ignores the kind it is not totalling. GetAddValue and
    /// GetMultValue call this when asked to update.
    /// </summary>
    public void BuildValue(GameManager GM, ModType type)
    {
        // Returns before ResetValue runs, so for the none modifier the entry list and cached
        // totals are left exactly as they were.
        if (modifier == GlobalModTypes.none)
        {
            return;
        }
        // Clears the previous build first. Without this, every rebuild would append another copy
        // of each source's entry and the product would compound on each call.
        ResetValue();
        // Convert.ToInt32 rounds to the nearest integer with ties going to the even number, rather
        // than truncating. An amount of 99.6 becomes 100 and meets a 100-particle milestone, while
        // 2.5 becomes 2. An amount beyond the int range throws OverflowException.
        int particles = System.Convert.ToInt32(GM.player.GetResource(ResourceType.particles).amount);
        // Every reached milestone for this modifier contributes, so milestones stack rather than
        // replace one another. With 250 particles and milestones at 100, 200 and 300, the first
        // two add entries and the third does not.
        foreach (ParticleMilestone milestone in GM.particleMilestones)
        {
            if (milestone.bonusType == modifier && milestone.particlesRequired <= particles)
            {
                // A milestone counts only when its own modType matches the kind being built, so a
                // mult milestone is skipped during a flat build and the reverse.
                if (milestone.modType == ModType.flat && type == ModType.flat)
                    AddAddValue(milestone.bonusValue, Feature.particles, milestone.particlesRequired + " particle bonus");
                else if (milestone.modType == ModType.mult && type == ModType.mult)
                    AddMultValue(milestone.bonusValue, Feature.particles, milestone.particlesRequired + " particle bonus");
            }
        }
        // Each feature section is gated on its feature being unlocked, so a locked feature adds
        // nothing even when the player already holds items for it.
        if (GM.player.GetFeature(Feature.artifacts).unlocked)
        {
            foreach (Artifact artifact in GM.player.artifactory.artifacts)
            {
                // The artifact's data supplies the bonus type, the mod kind and the label. The
                // amount itself comes from GetBonusValue, which receives the game manager and is
                // evaluated only in the branch that matches the build type.
                ArtifactData data = artifact.GetData();
                if (data.bonusType == modifier)
                {
                    if (type == ModType.flat && data.modType == ModType.flat)
                        AddAddValue(artifact.GetBonusValue(GM), Feature.artifacts, data.name);
                    else if (type == ModType.mult && data.modType == ModType.mult)
                        AddMultValue(artifact.GetBonusValue(GM), Feature.artifacts, data.name);
                }
            }
        }
        if (GM.player.GetFeature(Feature.research).unlocked)
        {
            foreach (Research project in GM.player.researchLab.projects)
            {
                // Projects at level 0 are skipped, so research counts only once it has at least
                // one level. The entry is labelled with the project's name.
                if (project.level >= 1 && project.GetData().bonusType == modifier)
                {
                    if (project.data.modType == ModType.mult && type == ModType.mult)
                        AddMultValue(project.GetBonus(GM), Feature.research, project.data.name);
                    else if (project.data.modType == ModType.flat && type == ModType.flat)
                        AddAddValue(project.GetBonus(GM), Feature.research, project.data.name);
                }
            }
        }
        // Blessings are folded into a single entry rather than one per blessing. The matching
        // bonus amounts are summed on top of 1.0 and counted, so that one labelled entry can
        // report how many blessings fed it.
        if (GM.player.GetFeature(Feature.blessings).unlocked)
        {
            double blessingMult = 1.0;
            int blessingCount = 0;
            foreach (Blessing activeBlessing in GM.player.blessings.activeBlessings)
            {
                if (activeBlessing.bonusType == modifier)
                {
                    // The amounts add rather than multiply. Blessings of 0.1 and 0.2 give 1.3, not
                    // 1.1 × 1.2 = 1.32.
                    blessingMult += activeBlessing.bonusAmount;
                    blessingCount++;
                }
            }
            // Skipped when no blessing matched, or when the matching amounts sum to zero or less,
            // so a blessing section that gains nothing leaves no entry.
            if (blessingMult > 1.0)
            {
                // Only the excess over 1 is scaled before 1 is added back. When the modifier is
                // blessingPower itself, the scale is the blessing manager's workerHeroTalentBonus;
                // otherwise it is the manager's blessingPowerBonus. For example, a sum of 1.3 with
                // a scale of 1.5 becomes 0.3 × 1.5 + 1 = 1.45.
                if (modifier == GlobalModTypes.blessingPower)
                    blessingMult = (blessingMult - 1.0) * GM.blessingMgr.workerHeroTalentBonus + 1.0;
                else
                    blessingMult = (blessingMult - 1.0) * GM.blessingMgr.blessingPowerBonus + 1.0;

                // The label joins the matched count with the word Blessing and whatever
                // CustomFunx.PluralOrNot returns for that count.
                AddMultValue(blessingMult, Feature.blessings, blessingCount + " Blessing" + CustomFunx.PluralOrNot(blessingCount, false));
            }
        }
        // This section has no bonusType filter of its own. The modifier is handed to the divers,
        // which return a mult or flat amount, and a neutral result of 1 or 0 is then dropped by
        // the Add helpers.
        if (GM.player.GetFeature(Feature.dungeonDiving).unlocked)
        {
            if (type == ModType.mult)
                AddMultValue(GM.player.dungeonDivers.CalculateMultBonus(modifier, GM), Feature.dungeonDiving, "Dungeon Diving Upgrades");
            else
                AddAddValue(GM.player.dungeonDivers.CalculateAddBonus(modifier), Feature.dungeonDiving, "Dungeon Diving Upgrades");
        }
        if (GM.player.GetFeature(Feature.library).unlocked)
        {
            foreach (Book book in GM.player.library.books)
            {
                // Books of the hero type are excluded here, whatever their bonus type, so only
                // non-hero books feed global modifiers.
                if (book.GetData().type != BookType.hero && book.data.bonusType == modifier)
                {
                    if (book.data.modType == ModType.mult && type == ModType.mult)
                        AddMultValue(book.DetermineBonus(GM), Feature.library, book.data.name);
                    else if (book.data.modType == ModType.flat && type == ModType.flat)
                        AddAddValue(book.DetermineBonus(GM), Feature.library, book.data.name);
                }
            }
        }
        // The garden uses separate calls for its multiplier and its flat value, so a garden
        // upgrade can feed either kind for the same modifier.
        if (GM.player.GetFeature(Feature.garden).unlocked)
        {
            if (type == ModType.mult)
                AddMultValue(GM.player.garden.GetUpgradeBonusValue(modifier), Feature.garden, "Garden Upgrades");
            else
                AddAddValue(GM.player.garden.GetUpgradeBonusFlatValue(modifier), Feature.garden, "Garden Upgrades");
        }
        // Like the diving and garden sections, computing is asked once per build with the
        // modifier. The requested kind picks which of its two calculations runs.
        if (GM.player.GetFeature(Feature.computing).unlocked)
        {
            if (type == ModType.mult)
                AddMultValue(GM.player.computing.CalculateMultBonus(modifier), Feature.computing, "Computing Upgrades");
            else
                AddAddValue(GM.player.computing.CalculateAddBonus(modifier), Feature.computing, "Computing Upgrades");
        }
        if (GM.player.GetFeature(Feature.relics).unlocked)
        {
            // One entry is added per occupied active slot, labelled with the relic's id. Empty
            // slots are skipped. The entry is always multiplicative, so it lands in the list even
            // during a flat build, where DetermineBonusValue then ignores it.
            foreach (RelicSlot activeSlot in GM.relicMgr.activeSlots)
            {
                if (activeSlot.relic != null)
                {
                    AddMultValue(activeSlot.relic.GetBonus(modifier, GM), Feature.relics, "Relic " + activeSlot.relic.id);
                }
            }
        }
        // The current faction's bonus counts only while a faction is selected, meaning the ID is
        // not 0, and only during a mult build.
        if (GM.player.currentFactionID != 0 && type == ModType.mult)
        {
            AddMultValue(GM.factionMgr.currentFaction.GetBonusValue(modifier, GM), Feature.factions, "Faction " + GM.factionMgr.currentFaction.GetData().factionName);
        }
        // The faction passive is added on every build, with no faction-ID or build-type check. Its
        // label takes the name from the current faction's data.
        AddMultValue(GM.factionMgr.GetPassiveBonus(modifier), Feature.factions, "Faction Passive " + GM.factionMgr.currentFaction.GetData().factionName);
        // Hard-coded extra sources, one case per modifier. Each case adds its entries directly,
        // mult or flat, without looking at the type argument, and the totals later pick the
        // matching kind. Modifiers that no case names fall out of the switch with nothing extra.
        switch (modifier)
        {
            case GlobalModTypes.strength:
            case GlobalModTypes.toughness:
            case GlobalModTypes.intelligence:
            case GlobalModTypes.spirit:
            case GlobalModTypes.agility:
            case GlobalModTypes.luck:
            case GlobalModTypes.aptitude:
            case GlobalModTypes.mulletude:
            case GlobalModTypes.perception:
            case GlobalModTypes.maxHP:
            case GlobalModTypes.damage:
            case GlobalModTypes.block:
            case GlobalModTypes.xpAirship:
            case GlobalModTypes.tavernBoost:
            case GlobalModTypes.chanceFullPierce:
            case GlobalModTypes.piercePercent:
            case GlobalModTypes.fleeTimerRedux:
            case GlobalModTypes.chanceFleeSuccess:
            case GlobalModTypes.speedHealing:
            case GlobalModTypes.targetingQuality:
            case GlobalModTypes.heroItemCooldown:
            case GlobalModTypes.itemItemCooldown:
            case GlobalModTypes.itemUseSpeed:
            case GlobalModTypes.itemRecoveryTime:
            case GlobalModTypes.mullets:
            case GlobalModTypes.mullets2:
            case GlobalModTypes.mullets5:
            case GlobalModTypes.combatMullets:
            case GlobalModTypes.combatOoze:
            case GlobalModTypes.startingDungeonTickets:
            case GlobalModTypes.exploreGainLocal:
            case GlobalModTypes.portralRoomRESERVED:
            case GlobalModTypes.RESERVEDForFutureUse:
            case GlobalModTypes.allFortressProduction:
            case GlobalModTypes.concurrentBuildMult:
            case GlobalModTypes.salvageTierBoost:
            case GlobalModTypes.enhanceQuality:
            case GlobalModTypes.enhanceCost:
            case GlobalModTypes.blacksmithUpgPoints:
            case GlobalModTypes.craftingQueues:
            case GlobalModTypes.alchAllSpeed:
            case GlobalModTypes.alchTransmuteExchange:
            case GlobalModTypes.alchTransmogrifyExchange:
            case GlobalModTypes.apothRestockSpeed:
            case GlobalModTypes.apothFutureReserved:
            case GlobalModTypes.armorerEquipQty:
            case GlobalModTypes.armorerSellValue:
            case GlobalModTypes.armorerStorageSpace:
            case GlobalModTypes.bazaarRestockSpeed:
            case GlobalModTypes.bazaarUpgradePoints:
            case GlobalModTypes.bazaarExchangeRate:
            case GlobalModTypes.bazaarDisposal:
            case GlobalModTypes.artOverchangeSpeed:
            case GlobalModTypes.artOffColorCharge:
            case GlobalModTypes.artSlotChargeCapacity:
            case GlobalModTypes.artDischargeEff:
            case GlobalModTypes.reservedArt2:
            case GlobalModTypes.reservedArt3:
            case GlobalModTypes.expedRewards:
            case GlobalModTypes.expedCost:
            case GlobalModTypes.expedRarity:
            case GlobalModTypes.expedUpgPoints:
            case GlobalModTypes.expedRejectTime:
            case GlobalModTypes.researchTeamUpgPoints:
            case GlobalModTypes.researchFundingEff:
            case GlobalModTypes.researchFundingCap:
            case GlobalModTypes.researchReserved1:
            case GlobalModTypes.researchReserved2:
            case GlobalModTypes.diveBoost:
            case GlobalModTypes.diveCombatPower:
            case GlobalModTypes.numDivers:
            case GlobalModTypes.diveNormalRewards:
            case GlobalModTypes.diveReservedFuture:
            case GlobalModTypes.diveTimeIncreasePerCompetion:
            case GlobalModTypes.diveHeroXP:
            case GlobalModTypes.diveFeatureXP:
            case GlobalModTypes.mastery0Speed:
            case GlobalModTypes.mastery1Speed:
            case GlobalModTypes.mastery2Speed:
            case GlobalModTypes.mastery3Speed:
            case GlobalModTypes.mastery4Speed:
            case GlobalModTypes.masterEffMult:
            case GlobalModTypes.masteryTimeMult:
            case GlobalModTypes.activityMult:
            case GlobalModTypes.libraryXpBoost:
            case GlobalModTypes.gardenBoost:
            case GlobalModTypes.dojoActivitySpeed:
            case GlobalModTypes.factionBoost:
            case GlobalModTypes.factionBenefits:
            case GlobalModTypes.factionDrawbacks:
            case GlobalModTypes.equipmentSlot:
            case GlobalModTypes.exploreBagSlot:
            case GlobalModTypes.consumableSlot:
            case GlobalModTypes.materialSlot:
            case GlobalModTypes.skillSlot:
            case GlobalModTypes.skillLoadoutSlot:
            case GlobalModTypes.blessingSlot:
            case GlobalModTypes.offeringSlot:
            case GlobalModTypes.rezDecrementSpeed:
            case GlobalModTypes.unlock:
            case GlobalModTypes.random:
            case GlobalModTypes.allInventorySlots:
            case GlobalModTypes.spawnAwesome:
            case GlobalModTypes.spawnBarrier:
            case GlobalModTypes.spawnBlessed:
            case GlobalModTypes.spawnHaste:
            case GlobalModTypes.spawnInspired:
            case GlobalModTypes.spawnRegen:
            case GlobalModTypes.spawnSharpsight:
            case GlobalModTypes.spawnThorns:
            case GlobalModTypes.spawnInept:
            case GlobalModTypes.spawnRandomNeg:
            case GlobalModTypes.spawnRandomPos:
            case GlobalModTypes.spawnRandom:
            case GlobalModTypes.overrideAttAir:
            case GlobalModTypes.overrideAttAwesome:
            case GlobalModTypes.overrideAttEarth:
            case GlobalModTypes.overrideAttFire:
            case GlobalModTypes.overrideAttHoly:
            case GlobalModTypes.overrideAttLightning:
            case GlobalModTypes.overrideAttPizza:
            case GlobalModTypes.overrideAttStupid:
            case GlobalModTypes.overrideAttVoid:
            case GlobalModTypes.overrrideAttWater:
            case GlobalModTypes.overrideAttNoElement:
            case GlobalModTypes.rezCountDecrease:
            case GlobalModTypes.compComponentPower:
            case GlobalModTypes.compGlobalHeatGen:
            case GlobalModTypes.compGlobalPowerGen:
            case GlobalModTypes.compGlobalPowerUse:
            case GlobalModTypes.compGlobalRam:
            case GlobalModTypes.compGlobalStorage:
            case GlobalModTypes.rezCountChanceIgnore:
            case GlobalModTypes.rezWithBuffChance:
            case GlobalModTypes.rezHalfTimerChance:
            case GlobalModTypes.instakill:
            case GlobalModTypes.offlineGains:
            case GlobalModTypes.equipXp:
            case GlobalModTypes.dojoTrainingEffect:
                // Every modifier listed above has no hard-coded source. Because the switch is the
                // last step of BuildValue, returning here has the same effect as break: the
                // entries already collected stay.
                return;
            case GlobalModTypes.hireHeroRefreshRate:
                // A single player upgrade with no Feature tag. If the upgrade yields exactly 1, no
                // entry is recorded.
                AddMultValue(GM.player.GetFeatureUpgradeValue(300), Feature.none, "Player Upgrade 300");
                break;
            // Two independent sources multiply. A fortress value of 1.2 and a player value of 1.1
            // give 1.32.
            case GlobalModTypes.heroRarity:
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1003), Feature.fortress, "Fortress Upgrade 1003");
                AddMultValue(GM.player.GetFeatureUpgradeValue(310), Feature.none, "Player Upgrade 310");
                break;
            case GlobalModTypes.heroHireCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(505);
                    // The tavern building's upgrade amount is inverted before it is recorded, so a
                    // larger building amount lowers the hire cost. An amount of 1.25 records 1 /
                    // 1.25 = 0.8.
                    AddMultValue(1.0 / GM.player.fortress.GetBuilding(55).GetUpgradeAmount(2), Feature.fortress, "Tavern Building Upgrade");
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1002), Feature.fortress, "Fortress Upgrade 1002");
                    AddMultValue(GM.player.GetFeatureUpgradeValue(301), Feature.none, "Player Upgrade 301");
                    // Achievement tiers 0 to 6 are walked in order, and each completed tier adds
                    // its own bonus, so the bonuses compound. The first tier not yet completed
                    // ends the whole build. With tiers 0, 1 and 2 done and tier 3 not, three
                    // entries are added even if a later tier is somehow marked complete.
                    for (int tier = 0; tier < 7; tier++)
                    {
                        if (!GM.player.IsAchievementComplete(group, tier))
                            return;
                        AddMultValue(group.GetTierBonus(tier), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.talentPoints:
                // The Training Hall amount is rounded to an int with Convert.ToInt32 before it is
                // added flat, so 2.5 becomes 2 and 3.5 becomes 4.
                AddAddValue(System.Convert.ToInt32(GM.player.fortress.GetBuilding(65).GetUpgradeAmount(3, true)), Feature.fortress, "Training Hall Building Upgrade");
                AddAddValue(GM.player.quester.GetQuestUpgrade(55).value, Feature.quests, "Quest Upgrade 55");
                // A flat reward of 25 once wave 30 of infinity map 4 is reached. A best of 29
                // gives nothing, because the test is an inclusive threshold at 30.
                if (GM.player.maps.GetMap(MapType.infinity, 4).highestWaveCompleted >= 30)
                {
                    AddAddValue(25.0, Feature.infinityPortals, "Infinity Portal 4 Reward");
                }
                // This mult entry sits among flat ones. GetAddValue leaves it out of the flat sum,
                // and it only shows in GetMultValue for the same modifier.
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1006), Feature.fortress, "Fortress Upgrade 1006");
                AddAddValue(GM.player.GetFeatureUpgradeValue(320), Feature.none, "Player Upgrade 320");
                break;
            case GlobalModTypes.startingHeroStats:
                {
                    // Follows the usual achievement pattern. The group is fetched by its ID, and
                    // each listed tier that is complete adds that tier's bonus as its own entry.
                    // Tiers not listed contribute nothing here, so with tiers 2 and 6 complete the
                    // two bonuses multiply, for example 1.1 × 1.2 = 1.32.
                    AchievementGroupData group = GM.GetAchievementData(3800);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.prestigePoints:
                {
                    AchievementGroupData group = GM.GetAchievementData(700);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    // The same group variable is repointed to a second achievement group. The tier
                    // checks after this line read group 710, not 700.
                    group = GM.GetAchievementData(710);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.trialDifficulty:
                {
                    // Uses the same group as prestigePoints, but records reciprocals, so
                    // completing a tier lowers difficulty. A tier bonus of 1.25 records 0.8, and
                    // tiers 6 and 8 at 1.25 each give 0.64.
                    AchievementGroupData group = GM.GetAchievementData(700);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(1.0 / group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(1.0 / group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(1.0 / group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.allstats:
                // Building 80's upgrades are split by index. Index 0 feeds allstats, 1 damageAll,
                // 2 defendAll, and index 3 is shared by the four critical and slip modifiers
                // below.
                AddMultValue(GM.player.fortress.GetBuilding(80).GetUpgradeAmount(0), Feature.fortress, "TrainingGrounds Bldg Upg ID: 0");
                break;
            case GlobalModTypes.damageAll:
                AddMultValue(GM.player.fortress.GetBuilding(80).GetUpgradeAmount(1), Feature.fortress, "TrainingGrounds Bldg Upg ID: 1");
                break;
            case GlobalModTypes.defendAll:
                AddMultValue(GM.player.fortress.GetBuilding(80).GetUpgradeAmount(2), Feature.fortress, "TrainingGrounds Bldg Upg ID: 2");
                break;
            case GlobalModTypes.criticalChance:
            case GlobalModTypes.criticalDamage:
            case GlobalModTypes.turdSlipChance:
            case GlobalModTypes.turdSlipMult:
                // Four modifiers share this one case, so the same building-80 index 3 value
                // multiplies critical chance, critical damage, slip chance and slip multiplier
                // alike.
                AddMultValue(GM.player.fortress.GetBuilding(80).GetUpgradeAmount(3), Feature.fortress, "TrainingGrounds Bldg Upg ID: 3");
                break;
            case GlobalModTypes.xpHero:
                // Two upgrades multiply, and the result is later softcapped above 10 in
                // SoftcapValue.
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1004), Feature.fortress, "Fortress Upgrade 1004");
                AddMultValue(GM.player.GetFeatureUpgradeValue(321), Feature.none, "Player Upgrade 321");
                break;
            case GlobalModTypes.xpActivity:
                {
                    // Up to seven entries stack here: two upgrades and five even achievement
                    // tiers. With upgrades of 1.1 and 1.2 and two tiers at 1.05, the product is
                    // 1.1 × 1.2 × 1.05 × 1.05 ≈ 1.455, below this modifier's softcap threshold of
                    // 3.
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1008), Feature.fortress, "Fortress Upgrade 1008");
                    AddMultValue(GM.player.GetFeatureUpgradeValue(324), Feature.none, "Player Upgrade 324");
                    AchievementGroupData group = GM.GetAchievementData(600);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.xpSkill:
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1007), Feature.fortress, "Fortress Upgrade 1007");
                AddMultValue(GM.player.GetFeatureUpgradeValue(323), Feature.none, "Player Upgrade 323");
                break;
            case GlobalModTypes.xpFaction:
                {
                    // One fortress upgrade plus tiers 3 and 7 of achievement group 450. This
                    // modifier is softcapped above 3.
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1009), Feature.fortress, "Fortress Upgrade 1009");
                    AchievementGroupData group = GM.GetAchievementData(450);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.xpClass:
                {
                    // Two upgrades plus tiers 2, 5 and 8 of group 530, all multiplied together
                    // before the softcap above 3.
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1005), Feature.fortress, "Fortress Upgrade 1005");
                    AddMultValue(GM.player.GetFeatureUpgradeValue(322), Feature.none, "Player Upgrade 322");
                    AchievementGroupData group = GM.GetAchievementData(530);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.xpFeature:
                // A single player upgrade. The feature XP multiplier is softcapped above 3 in
                // SoftcapValue.
                AddMultValue(GM.player.GetFeatureUpgradeValue(325), Feature.none, "Player Upgrade 325");
                break;
            case GlobalModTypes.chanceCombatSurprise:
                AddMultValue(GM.player.GetFeatureUpgradeValue(101), Feature.none, "Player Upgrade 101");
                break;
            case GlobalModTypes.chanceCombatAmbush:
                AddMultValue(GM.player.GetFeatureUpgradeValue(102), Feature.none, "Player Upgrade 102");
                break;
            case GlobalModTypes.chanceRareEnemy:
                // Portal upgrades are read from the maps object, not from the player or the
                // fortress, and are tagged with Feature.portalMaster.
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(300), Feature.portalMaster, "Portal Upgrade 300");
                break;
            case GlobalModTypes.speedRez:
                AddMultValue(GM.player.GetFeatureUpgradeValue(311), Feature.none, "Player Upgrade 311");
                break;
            case GlobalModTypes.maxInterventionPoints:
                {
                    // Intervention points are a flat count. The tier 3 bonus and the player
                    // upgrade are both added, so a tier bonus of 1 and an upgrade of 2 give 3
                    // extra points.
                    AchievementGroupData group = GM.GetAchievementData(70);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddAddValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    AddAddValue(GM.player.GetFeatureUpgradeValue(1010), Feature.none, "Player Upgrade 1010");
                    break;
                }
            case GlobalModTypes.interventionDuration:
                {
                    // The same achievement group 70 serves several intervention modifiers, each
                    // reading a different tier: 3 for max points, 5 for regen, 7 for cooldown and
                    // 9 for duration.
                    AchievementGroupData group = GM.GetAchievementData(70);
                    if (GM.player.IsAchievementComplete(group, 9))
                    {
                        AddMultValue(group.GetTierBonus(9), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.GetFeatureUpgradeValue(1012), Feature.none, "Player Upgrade 1012");
                    break;
                }
            case GlobalModTypes.interventionPointRegen:
                {
                    AchievementGroupData group = GM.GetAchievementData(70);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.GetFeatureUpgradeValue(1011), Feature.none, "Player Upgrade 1011");
                    break;
                }
            case GlobalModTypes.itemEffectiveness:
                {
                    // Only tier 3 of group 2100 counts. Until it is complete, this case adds
                    // nothing, and the item multiplier stays at 1 unless another section
                    // contributes.
                    AchievementGroupData group = GM.GetAchievementData(2100);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.itemDupeChance:
                {
                    AchievementGroupData group = GM.GetAchievementData(2200);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.itemStackSize:
                // Stack size grows by a flat amount from one player upgrade, so it is read through
                // GetAddValue, not GetMultValue.
                AddAddValue(GM.player.GetFeatureUpgradeValue(293), Feature.none, "Player Upgrade 293");
                break;
            case GlobalModTypes.equipmentRarity:
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(203), Feature.portalMaster, "Portal Upgrade 203");
                break;
            case GlobalModTypes.dropChanceAll:
                // Drop chances for all item kinds come from the blacksmithery building. The
                // per-kind chances below come from separate portal upgrades 200 to 202.
                AddMultValue(GM.player.fortress.GetBuilding(20).GetUpgradeAmount(4), Feature.fortress, "Blacksmithery Building Upgrade 5");
                break;
            case GlobalModTypes.dropChanceEquip:
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(202), Feature.portalMaster, "Portal Upgrade 202");
                break;
            case GlobalModTypes.dropChanceUsable:
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(201), Feature.portalMaster, "Portal Upgrade 201");
                break;
            case GlobalModTypes.dropChanceMat:
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(200), Feature.portalMaster, "Portal Upgrade 200");
                break;
            case GlobalModTypes.allMullets:
                {
                    // Group 999999 is shared by all the resource modifiers below, and each
                    // modifier reads its own tier. Tier 1 is for mullets here, and tiers 2 through
                    // 11 go to wood, ore, ooze, gems, runestones, prints, turds, blacksmith
                    // resources, dive special rewards and garden resources.
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 1))
                    {
                        AddMultValue(group.GetTierBonus(1), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(400), Feature.fortress, "Fortress Upgrade 400");
                    // TalentBonusRollUp gathers talent 3013 across the player's heroes into one
                    // multiplier, recorded as a single entry.
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3013, 0), Feature.talents, "Mulletation Master Talent");
                    break;
                }
            case GlobalModTypes.mullets3:
                {
                    AchievementGroupData group = GM.GetAchievementData(4099);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.mullets4:
                {
                    AchievementGroupData group = GM.GetAchievementData(4099);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.platMulletChance:
                AddMultValue(GM.player.GetFeatureUpgradeValue(100), Feature.none, "Player Upgrade 100");
                break;
            case GlobalModTypes.allOoze:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    // The infinity map is converted to its portal form to test a reward threshold.
                    // Reaching threshold 1 on portal 1 adds a fixed 1.05.
                    if (GM.player.maps.GetMap(MapType.infinity, 1).ConvertToInfinityPortal().IsThresholdMet(1))
                    {
                        AddMultValue(1.05, Feature.infinityPortals, "Infinity Portal 1 Reward");
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(406), Feature.fortress, "Fortress Upgrade 406");
                    break;
                }
            case GlobalModTypes.allWood:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(401), Feature.fortress, "Fortress Upgrade 401");
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3030, 0), Feature.talents, "Cutting Wood, Not Cheese");
                    // Here the map's best wave is compared directly rather than through a
                    // threshold index. Wave 20 on map 2 or later adds a fixed 1.05.
                    if (GM.player.maps.GetMap(MapType.infinity, 2).highestWaveCompleted >= 20)
                    {
                        AddMultValue(1.05, Feature.infinityPortals, "Infinity Portal 2 Reward");
                    }
                    break;
                }
            case GlobalModTypes.allOre:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    // Ore is like wood, with its own talent, map 3 at wave 20 and fortress upgrade
                    // 402. The entries multiply, so talent 1.1 and map 1.05 give 1.155.
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3040, 0), Feature.talents, "Mining Rocks, Not Kicking Them Taelnt");
                    if (GM.player.maps.GetMap(MapType.infinity, 3).highestWaveCompleted >= 20)
                    {
                        AddMultValue(1.05, Feature.infinityPortals, "Infinity Portal 3 Reward");
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(402), Feature.fortress, "Fortress Upgrade 402");
                    break;
                }
            case GlobalModTypes.allGems:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3050, 0), Feature.talents, "A Gem in the Rough Talent");
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(403), Feature.fortress, "Fortress Upgrade 403");
                    // Map 4's best wave feeds two rewards: 1.05 here at wave 20, and 25 flat
                    // talent points at wave 30.
                    if (GM.player.maps.GetMap(MapType.infinity, 4).highestWaveCompleted >= 20)
                    {
                        AddMultValue(1.05, Feature.infinityPortals, "Infinity Portal 4 Reward");
                    }
                    break;
                }
            case GlobalModTypes.allRunestones:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(404), Feature.fortress, "Fortress Upgrade 404");
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3060, 0), Feature.talents, "Follow the Trail Talent");
                    break;
                }
            case GlobalModTypes.allPrints:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    // allPrints and allMullets both read fortress upgrade 400, so one upgrade
                    // level raises both.
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(400), Feature.fortress, "Fortress Upgrade 400");
                    break;
                }
            case GlobalModTypes.prints:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    // prints and allPrints share achievement tier 7. If both modifiers apply to
                    // the same amount, that tier's bonus is counted in each.
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3070, 0), Feature.talents, "Printing Press Talent");
                    break;
                }
            case GlobalModTypes.allTurds:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(407), Feature.fortress, "Fortress Upgrade 407");
                    break;
                }
            case GlobalModTypes.allBlacksmithResources:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 9))
                    {
                        AddMultValue(group.GetTierBonus(9), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.adventureSpeed:
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(203), Feature.portalMaster, "Portal Upgrade 100");
                break;
            case GlobalModTypes.alchAllCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(4010);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.alchTransmogrifyCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(4050);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.alchTransmogrifySpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(4050);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.alchTransmuteCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(4050);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.alchTransmuteSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(4050);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.alchMaxVatCapacity:
                {
                    AchievementGroupData group = GM.GetAchievementData(4050);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.allGardenResources:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 11))
                    {
                        AddMultValue(group.GetTierBonus(11), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothBrewCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(5210);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothBrewSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(5150);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(5230);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothCreditBonus:
                {
                    AchievementGroupData group = GM.GetAchievementData(5135);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(5140);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothDistillEff:
                {
                    AchievementGroupData group = GM.GetAchievementData(5160);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothDistillSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(5140);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothStockQty:
                {
                    AchievementGroupData group = GM.GetAchievementData(5150);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothPurchDiscount:
                {
                    AchievementGroupData group = GM.GetAchievementData(5160);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothStorageCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(5190);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothStorgeSpace:
                {
                    AchievementGroupData group = GM.GetAchievementData(5190);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.apothUpgradePoints:
                {
                    AchievementGroupData group = GM.GetAchievementData(5210);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddAddValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.armorerCostRedux:
                {
                    AchievementGroupData group = GM.GetAchievementData(5130);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artifactPower:
                {
                    AchievementGroupData group = GM.GetAchievementData(6050);
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    // Artifact power stacks five possible sources. The last is a fixed 1.069 once
                    // feature upgrade 2000 has any level.
                    AddMultValue(GM.player.fortress.GetBuilding(25).GetUpgradeAmount(4), Feature.fortress, "Artifactory Building Upgrade ID: 4");
                    AddMultValue(GM.player.artifactory.GetFeatureUpgValue(1200), Feature.artifacts, "Artifact Feature Upgrade 1200");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(403).value, Feature.quests, "Quest Upgrade 403");
                    if (GM.player.artifactory.GetFeatureUpgrade(2000).level > 0)
                    {
                        AddMultValue(1.069, Feature.artifacts, "Artifacts AT Page");
                    }
                    break;
                }
            case GlobalModTypes.artChargeAll:
                {
                    AchievementGroupData group = GM.GetAchievementData(6050);
                    // A purchase counts once it has been bought at least once; the purchase count
                    // itself does not scale the 1.1.
                    if (GM.player.GetPurchase(151).purchased > 0)
                    {
                        AddMultValue(1.1, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    if (GM.player.IsAchievementComplete(group, 1))
                    {
                        AddMultValue(group.GetTierBonus(1), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.artifactory.GetFeatureUpgValue(1000), Feature.artifacts, "Feature Upg Node 1000");
                    AddMultValue(GM.player.fortress.GetBuilding(25).GetUpgradeAmount(0), Feature.fortress, "Artifactory Building Upgrade ID: 0");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(401).value, Feature.quests, "Quest Upgrade 401");
                    if (GM.player.maps.GetMap(MapType.infinity, 5).ConvertToInfinityPortal().IsThresholdMet(2))
                    {
                        AddMultValue(1.1, Feature.infinityPortals, "Inf Portal 5, Threshold 2");
                    }
                    // Feature upgrade 2000 doubles all charge when it has any level. Together with
                    // the 1.1 purchase, those two entries alone give 2.2.
                    if (GM.player.artifactory.GetFeatureUpgrade(2000).level > 0)
                    {
                        AddMultValue(2.0, Feature.artifacts, "Artifacts AT Page");
                    }
                    break;
                }
            case GlobalModTypes.artChargeBlack:
                {
                    // Each colour's charge modifier reads a different tier of group 6000: red 2,
                    // blue 3, green 4, yellow 5, orange 6, purple 7, white 8 and black 9.
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 9))
                    {
                        AddMultValue(group.GetTierBonus(9), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artChargeBlue:
                {
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artChargeGreen:
                {
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artChargeOrange:
                {
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artChargePurple:
                {
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artChargeRed:
                {
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artChargeWhite:
                {
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artChargeYellow:
                {
                    AchievementGroupData group = GM.GetAchievementData(6000);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.artifactUpgCost:
                {
                    // Costs are lowered by bonuses below 1. Two achievement groups, 6050 and 6060,
                    // each give tier 2, followed by two artifact feature upgrades, a building
                    // upgrade and a hero talent, all multiplied together.
                    AchievementGroupData group = GM.GetAchievementData(6050);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(6060);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.artifactory.GetFeatureUpgValue(204), Feature.artifacts, "Artifact Feature Upgrade 204");
                    AddMultValue(GM.player.artifactory.GetFeatureUpgValue(404), Feature.artifacts, "Artifact Feature Upgrade 404");
                    AddMultValue(GM.player.fortress.GetBuilding(25).GetUpgradeAmount(1), Feature.fortress, "Artifactory Building Upgrade ID: 1");
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 1055, 0), Feature.talents, "Combating Artiflation Talent");
                    break;
                }
            case GlobalModTypes.artUpgradePoints:
                // Upgrade points are a flat count. Threshold 4 on infinity portal 5 adds 3 points.
                if (GM.player.maps.GetMap(MapType.infinity, 5).ConvertToInfinityPortal().IsThresholdMet(4))
                {
                    AddAddValue(3.0, Feature.infinityPortals, "Inf Portal 5, Threshold 4");
                }
                break;
            case GlobalModTypes.artSlotChargeSpeed:
                AddMultValue(GM.player.quester.GetQuestUpgrade(402).value, Feature.quests, "Quest Upgrade 402");
                AddMultValue(GM.player.artifactory.GetFeatureUpgValue(203), Feature.artifacts, "Artifact Feature Upgrade 203");
                break;
            case GlobalModTypes.bazaarPurchDiscount:
                {
                    AchievementGroupData group = GM.GetAchievementData(5235);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.bazaarPurchQuality:
                {
                    AchievementGroupData group = GM.GetAchievementData(5240);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.bazaarPurchQuantity:
                {
                    AchievementGroupData group = GM.GetAchievementData(5240);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.bazaarPurchSelection:
                {
                    AchievementGroupData group = GM.GetAchievementData(5140);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddAddValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.bazaarTradeResetSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(5240);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.blacksmithAllCosts:
                {
                    AchievementGroupData group = GM.GetAchievementData(5400);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(5100);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(900), Feature.blacksmith, "Blacksmith Feature Upgrade 900");
                    // Like the tavern cost, the blacksmithery amount is inverted, so an amount of
                    // 2 halves costs by recording 0.5.
                    AddMultValue(1.0 / GM.blacksmithMgr.blacksmithBuilding.GetUpgradeAmount(3), Feature.fortress, "Blacksmithery Building Upgrade");
                    break;
                }
            case GlobalModTypes.blacksmithBoost:
                {
                    AchievementGroupData group = GM.GetAchievementData(5000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.blessingPower:
                {
                    AchievementGroupData group = GM.GetAchievementData(9050);
                    // The blessing power modifier also shapes the blessings section above. There,
                    // the blessingPower modifier's own blessings are scaled by the worker hero
                    // talent bonus instead of the blessing power bonus.
                    AddMultValue(GM.player.fortress.GetBuilding(40).GetUpgradeAmount(4), Feature.fortress, "Fortress Bldg 40, Upg 4");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(703).value, Feature.quests, "Quest Upgrade 703");
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.blessingCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(9050);
                    AddMultValue(GM.player.quester.GetQuestUpgrade(702).value, Feature.quests, "Quest Upgrade 702");
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.blessingDuration:
                {
                    // Duration reads two achievement groups: tier 11 of 9050, then tiers 2 and 6
                    // of 9000. The product is softcapped above 4.
                    AchievementGroupData group = GM.GetAchievementData(9050);
                    AddMultValue(GM.player.fortress.GetBuilding(40).GetUpgradeAmount(0), Feature.fortress, "Fortress Bldg 40, Upg 0");
                    if (GM.player.IsAchievementComplete(group, 11))
                    {
                        AddMultValue(group.GetTierBonus(11), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(9000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.GetPurchase(192).purchased > 0)
                    {
                        AddMultValue(1.1, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    AddMultValue(GM.player.quester.GetQuestUpgrade(701).value, Feature.quests, "Quest Upgrade 701");
                    break;
                }
            case GlobalModTypes.buildEfficiency:
                {
                    AchievementGroupData group = GM.GetAchievementData(3500);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(105), Feature.fortress, "Fortress Upgrade 105");
                    AddMultValue(GM.player.fortress.GetBuilding(3).GetUpgradeAmount(4), Feature.fortress, "Fortress Bldg 4, Upg 4");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(71).value, Feature.quests, "Quest Upgrade 71");
                    break;
                }
            case GlobalModTypes.buildingSpace:
                // The fortress upgrade is rounded to an int before being added. Each purchase of
                // item 132 adds 50, so two purchases add 100 building spaces.
                AddAddValue(System.Convert.ToInt32(GM.player.fortress.GetFeatureUpgradeValue(200)), Feature.fortress, "Fortress Feature Upgrade");
                AddAddValue(GM.player.GetPurchase(132).purchased * 50, Feature.mulleteria, "Dragon Mullet Purchase");
                AddAddValue(GM.player.quester.GetQuestUpgrade(73).value, Feature.quests, "Quest Upgrade 73");
                // Threshold 4 on infinity portal 2 adds a flat 50 spaces on top of the purchases
                // and upgrades.
                if (GM.player.maps.GetMap(MapType.infinity, 2).ConvertToInfinityPortal().IsThresholdMet(4))
                {
                    AddAddValue(50.0, Feature.infinityPortals, "Infinity Portal 2 Reward");
                }
                break;
            case GlobalModTypes.buildSpeed:
                {
                    // Build speed multiplies two achievement tiers, a building upgrade, a fortress
                    // upgrade, a quest upgrade and an optional 1.1 purchase.
                    AchievementGroupData group = GM.GetAchievementData(3000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetBuilding(2).GetUpgradeAmount(4), Feature.fortress, "Fortress Bldg 2, Upg 4");
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(205), Feature.fortress, "Fortress Upgrade 205");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(72).value, Feature.quests, "Quest Upgrade 72");
                    if (GM.player.GetPurchase(57).purchased > 0)
                    {
                        AddMultValue(1.1, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    break;
                }
            case GlobalModTypes.combatRewards:
                AddMultValue(GM.player.GetFeatureUpgradeValue(104), Feature.none, "Player Upgrade 104");
                break;
            case GlobalModTypes.compFoundrySpeed:
                {
                    // Foundry speed can take up to eight entries: the purchase, the building
                    // upgrade, five even achievement tiers and a quest upgrade.
                    if (GM.player.GetPurchase(300).purchased > 0)
                    {
                        AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    AddMultValue(GM.computingMgr.computingBuilding.GetUpgradeAmount(0), Feature.fortress, "Command Center Building Upgrade");
                    AchievementGroupData group = GM.GetAchievementData(11500);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.quester.GetQuestUpgrade(1050).value, Feature.quests, "Quest Upgrade 1050");
                    break;
                }
            case GlobalModTypes.compComponentCost:
                {
                    // Component cost mirrors foundry speed but uses group 11510, building index 1
                    // and quest upgrade 1055, without a purchase.
                    AddMultValue(GM.computingMgr.computingBuilding.GetUpgradeAmount(1), Feature.fortress, "Command Center Building Upgrade");
                    AchievementGroupData group = GM.GetAchievementData(11510);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.quester.GetQuestUpgrade(1055).value, Feature.quests, "Quest Upgrade 1055");
                    break;
                }
            case GlobalModTypes.compGlobalCompute:
                AddMultValue(GM.computingMgr.computingBuilding.GetUpgradeAmount(3), Feature.fortress, "Command Center Building Upgrade");
                if (GM.player.GetPurchase(302).purchased > 0)
                {
                    AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                }
                AddMultValue(GM.player.quester.GetQuestUpgrade(1065).value, Feature.quests, "Quest Upgrade 1065");
                break;
            case GlobalModTypes.compGlobalHeatCool:
                {
                    AchievementGroupData group = GM.GetAchievementData(11499);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.compHeatThreshold:
                // The heat threshold mixes kinds. The purchase and the building give multipliers,
                // while quest upgrade 1060 is added flat and appears only in GetAddValue.
                if (GM.player.GetPurchase(301).purchased > 0)
                {
                    AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                }
                AddMultValue(GM.computingMgr.computingBuilding.GetUpgradeAmount(2), Feature.fortress, "Command Center Building Upgrade");
                AddAddValue(GM.player.quester.GetQuestUpgrade(1060).value, Feature.quests, "Quest Upgrade 1060");
                break;
            case GlobalModTypes.compUpgradeCost:
                AddMultValue(GM.computingMgr.computingBuilding.GetUpgradeAmount(4), Feature.fortress, "Command Center Building Upgrade");
                break;
            case GlobalModTypes.craftCost:
                AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(903), Feature.blacksmith, "Blacksmith Feature Upgrade 903");
                break;
            case GlobalModTypes.craftRarity:
                {
                    AchievementGroupData group = GM.GetAchievementData(5400);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(800), Feature.blacksmith, "Blacksmith Feature Upgrade 800");
                    break;
                }
            case GlobalModTypes.craftingSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(5400);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(700), Feature.blacksmith, "Blacksmith Feature Upgrade 700");
                    // Threshold 3 on infinity portal 4 feeds both crafting speed and fusion speed
                    // with a fixed 1.1 each.
                    if (GM.player.maps.GetMap(MapType.infinity, 4).ConvertToInfinityPortal().IsThresholdMet(3))
                    {
                        AddMultValue(1.1, Feature.infinityPortals, "Inf Portal 4, Threshold 3");
                    }
                    break;
                }
            case GlobalModTypes.dailyRewards:
                AddMultValue(GM.player.GetFeatureUpgradeValue(291), Feature.none, "Player Upgrade 291");
                break;
            case GlobalModTypes.discoveryProgress:
                {
                    AchievementGroupData group = GM.GetAchievementData(5020);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(300), Feature.blacksmith, "Blacksmith Feature Upgrade 903");
                    break;
                }
            case GlobalModTypes.diveSpecialRewards:
                {
                    AchievementGroupData group = GM.GetAchievementData(999999);
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.diveSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(9550);
                    // Dive speed combines a purchase, a quest upgrade, tier 4 of group 9550 and
                    // tiers 2 and 6 of group 9500.
                    if (GM.player.GetPurchase(196).purchased > 0)
                    {
                        AddMultValue(1.1, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    AddMultValue(GM.player.quester.GetQuestUpgrade(750).value, Feature.quests, "Quest Upgrade 750");
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(9500);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.diveUpgPoints:
                {
                    AchievementGroupData group = GM.GetAchievementData(9550);
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.dojoRepairSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(12100);
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.dojoTrainSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(12000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(12100);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.dungeonCooldown:
                {
                    // Tiers 2, 4 and 7 of group 1060 each reduce the dungeon cooldown as separate
                    // multiplying entries.
                    AchievementGroupData group = GM.GetAchievementData(1060);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.dungeonEventFailRedux:
                {
                    // Tier 4 of group 1061 and tiers 2, 5 and 8 of group 1063, then portal upgrade
                    // 401. Portal upgrade 401 also feeds the dungeon ticket chance.
                    AchievementGroupData group = GM.GetAchievementData(1061);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(1063);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(401), Feature.portalMaster, "Portal Upgrade 401");
                    break;
                }
            case GlobalModTypes.dungeonEventSuccess:
                {
                    AchievementGroupData group = GM.GetAchievementData(1061);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(1062);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(400), Feature.portalMaster, "Portal Upgrade 400");
                    break;
                }
            case GlobalModTypes.dungeonTicketChance:
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(401), Feature.portalMaster, "Portal Upgrade 401");
                break;
            case GlobalModTypes.equipQuality:
                {
                    AchievementGroupData group = GM.GetAchievementData(2150);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(204), Feature.portalMaster, "Portal Upgrade 204");
                    break;
                }
            case GlobalModTypes.eventBoost:
                AddMultValue(GM.player.GetFeatureUpgradeValue(105), Feature.none, "Player Upgrade 105");
                break;
            case GlobalModTypes.expedMaxDistance:
                {
                    AchievementGroupData group = GM.GetAchievementData(7050);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    if (GM.player.GetPurchase(172).purchased > 0)
                    {
                        AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    break;
                }
            case GlobalModTypes.expedPrepTime:
                {
                    AchievementGroupData group = GM.GetAchievementData(7000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.expedSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(7050);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    if (GM.player.GetPurchase(172).purchased > 0)
                    {
                        AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    AddMultValue(GM.player.quester.GetQuestUpgrade(501).value, Feature.quests, "Quest Upgrade 501");
                    break;
                }
            case GlobalModTypes.expedSuccess:
                {
                    AchievementGroupData group = GM.GetAchievementData(7100);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 11))
                    {
                        AddMultValue(group.GetTierBonus(11), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.foremanLearnSpeed:
                {
                    AddMultValue(GM.player.fortress.GetBuilding(3).GetUpgradeAmount(4), Feature.fortress, "Fortress Bldg 3, Upg 4");
                    // Heroes whose current class ID is 4 and who are building each add their class
                    // passive's excess over 1 to a shared sum starting at 1.0. Passives of 1.1 and
                    // 1.2 give 1.3. With no such hero, the sum stays 1.0 and AddMultValue drops
                    // it.
                    double classBonus = 1.0;
                    int heroCount = 0;
                    foreach (Hero hero in GM.player.heroes)
                    {
                        if (hero.currentClassID == 4 && hero.activity == Activities.build)
                        {
                            classBonus += hero.currentClassData.GetPassiveBonus(1, hero.currentClass, hero) - 1.0;
                            heroCount++;
                        }
                    }
                    // The label joins the counted heroes, the word Hero and the result of
                    // CustomFunx.PluralOrNot for that count.
                    AddMultValue(classBonus, Feature.adventure, heroCount + "Hero" + CustomFunx.PluralOrNot(heroCount, true) + " Class 4 Passive 2");
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(300), Feature.fortress, "Fortress Upgrade 300");
                    break;
                }
            case GlobalModTypes.fortressUpgPoints:
                // Each fortress level gives one point, plus one more for every full five levels,
                // via Math.Floor. Level 12 gives 12 + 2 = 14 points, and level 4 gives 4.
                AddAddValue(GM.fortressMgr.fortressFeature.level + System.Convert.ToInt32(Math.Floor((double)GM.fortressMgr.fortressFeature.level / 5.0)), Feature.fortress, "Fortress Level");
                // Points bought with SumBoughtPoints are added on top of the level-based points as
                // a separate flat entry.
                AddAddValue(GM.player.fortress.SumBoughtPoints(), Feature.fortress, "Purchased Upgrade Points");
                if (GM.player.maps.GetMap(MapType.infinity, 2).ConvertToInfinityPortal().IsThresholdMet(5))
                {
                    AddAddValue(5.0, Feature.infinityPortals, "Infinity Portal 2 - Threshold 6");
                }
                break;
            case GlobalModTypes.freeRerollChance:
                {
                    AchievementGroupData group = GM.GetAchievementData(5100);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.fusionCost:
                {
                    AchievementGroupData group = GM.GetAchievementData(5300);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(1101), Feature.blacksmith, "Blacksmith Feature Upgrade 1101");
                    break;
                }
            case GlobalModTypes.fusionQuality:
                {
                    AchievementGroupData group = GM.GetAchievementData(5300);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(5500);
                    // Tiers 2, 4 and 6 of group 5500 each add 0.05 to a shared sum, which becomes
                    // a single entry. All three give 1.15 rather than 1.05³ ≈ 1.158, and none
                    // gives no entry.
                    double fusionBonus = 1.0;
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        fusionBonus += 0.05;
                    }
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        fusionBonus += 0.05;
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        fusionBonus += 0.05;
                    }
                    if (fusionBonus > 1.0)
                    {
                        AddMultValue(fusionBonus, Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(1200), Feature.blacksmith, "Blacksmith Feature Upgrade 1200");
                    break;
                }
            case GlobalModTypes.fusionRarity:
                AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(1102), Feature.blacksmith, "Blacksmith Feature Upgrade 1102");
                break;
            case GlobalModTypes.fusionSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(5300);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.maps.GetMap(MapType.infinity, 4).ConvertToInfinityPortal().IsThresholdMet(3))
                    {
                        AddMultValue(1.1, Feature.infinityPortals, "Inf Portal 4, Threshold 3");
                    }
                    // Fusion speed is softcapped only above 30, the highest threshold in
                    // SoftcapValue.
                    AddMultValue(GM.player.blacksmith.GetFeatureUpgValue(1100), Feature.blacksmith, "Blacksmith Feature Upgrade 1100");
                    break;
                }
            case GlobalModTypes.gardenEngineeringSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(11100);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.gardenGrowthCycleTime:
                {
                    AchievementGroupData group = GM.GetAchievementData(11000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.gardenHarvestAmount:
                {
                    // Harvest amount reads three achievement groups, 11050, 11060 and 11070, plus
                    // a quest upgrade. It is softcapped above 10.
                    AchievementGroupData group = GM.GetAchievementData(11050);
                    AddMultValue(GM.player.quester.GetQuestUpgrade(1001).value, Feature.quests, "Quest Upgrade 1001");
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(11060);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(11070);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.gardenPrepTime:
                {
                    AchievementGroupData group = GM.GetAchievementData(11060);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(11070);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.gardenReplantTime:
                {
                    AchievementGroupData group = GM.GetAchievementData(11100);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.gardenSoilSturdiness:
                {
                    AchievementGroupData group = GM.GetAchievementData(11050);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.infPortalEnemyGrowth:
                {
                    AchievementGroupData group = GM.GetAchievementData(1500);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(1510);
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    // Enemy growth in infinity portals takes tier 7 of group 1500 and tier 8 of
                    // group 1510, then a portal upgrade and portal room index 4.
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(600), Feature.portalMaster, "Portal Upgrade 600");
                    AddMultValue(GM.player.fortress.GetBuilding(15).GetUpgradeAmount(4), Feature.fortress, "Portal Room Building Upgrade 4");
                    break;
                }
            case GlobalModTypes.infPortalCooldown:
                {
                    AchievementGroupData group = GM.GetAchievementData(1500);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(2005), Feature.fortress, "Fortress Upgrade 2005");
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(601), Feature.portalMaster, "Portal Upgrade 601");
                    AddMultValue(GM.player.fortress.GetBuilding(15).GetUpgradeAmount(3), Feature.fortress, "Portal Room Building Upgrade 3");
                    break;
                }
            case GlobalModTypes.infPortalFewerEnemies:
                {
                    AchievementGroupData group = GM.GetAchievementData(1500);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }

                    break;
                }
            case GlobalModTypes.interventionCooldown:
                {
                    AchievementGroupData group = GM.GetAchievementData(70);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.GetFeatureUpgradeValue(1013), Feature.none, "Player Upgrade 1013");
                    break;
                }
            case GlobalModTypes.interventionPower:
                AddMultValue(GM.player.GetFeatureUpgradeValue(1014), Feature.none, "Player Upgrade 1014");
                break;
            case GlobalModTypes.mapCompletionRewards:
                AddMultValue(GM.player.fortress.GetBuilding(15).GetUpgradeAmount(1), Feature.fortress, "Portal Room Building Upgrade 1");
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(2003), Feature.fortress, "Fortress Upgrade 2003");
                AddMultValue(GM.player.maps.GetFeatureUpgradeValue(75), Feature.portalMaster, "Portal Upgrade 75");
                break;
            case GlobalModTypes.mapResupplyTime:
                AddMultValue(GM.player.GetFeatureUpgradeValue(103), Feature.none, "Player Upgrade 103");
                break;
            case GlobalModTypes.offlinePercentage:
                AddMultValue(GM.player.GetFeatureUpgradeValue(290), Feature.none, "Player Upgrade 290");
                break;
            case GlobalModTypes.portalKnowledge:
                {
                    AchievementGroupData group = GM.GetAchievementData(1070);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetBuilding(15).GetUpgradeAmount(0), Feature.fortress, "Portal Room Building Upgrade 0");
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(2001), Feature.fortress, "Fortress Upgrade 2001");
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(50), Feature.portalMaster, "Portal Upgrade 50");
                    // Threshold 3 on infinity portal 1 gives a fixed 1.025.
                    if (GM.player.maps.GetMap(MapType.infinity, 1).ConvertToInfinityPortal().IsThresholdMet(3))
                    {
                        AddMultValue(1.025, Feature.infinityPortals, "Infinity Portal 1 Reward");
                    }
                    break;
                }
            case GlobalModTypes.questExtraRewardsChance:
                {
                    AchievementGroupData group = GM.GetAchievementData(252);
                    if (GM.player.IsAchievementComplete(group, 11))
                    {
                        AddMultValue(group.GetTierBonus(11), Feature.achievements, group.groupName);
                    }
                    // Threshold 4 on infinity portal 3 multiplies the extra quest reward chance by
                    // 1.25.
                    if (GM.player.maps.GetMap(MapType.infinity, 3).ConvertToInfinityPortal().IsThresholdMet(4))
                    {
                        AddMultValue(1.25, Feature.infinityPortals, "Inf Portal 3, Threshold 4");
                    }
                    break;
                }
            case GlobalModTypes.questFlushRegenSpeed:
                {
                    AddMultValue(GM.player.quester.GetQuestUpgrade(20).value, Feature.quests, "Quest Upgrade 20");
                    AchievementGroupData group = GM.GetAchievementData(252);
                    if (GM.player.IsAchievementComplete(group, 9))
                    {
                        AddMultValue(group.GetTierBonus(9), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.questNewGenChance:
                {
                    AchievementGroupData group = GM.GetAchievementData(250);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(251);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(252);
                    if (GM.player.IsAchievementComplete(group, 10))
                    {
                        AddMultValue(group.GetTierBonus(10), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.questRarity:
                {
                    AchievementGroupData group = GM.GetAchievementData(250);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(251);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(252);
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.questRequirements:
                {
                    // Quest requirements read four groups in sequence, 250, 251, 252 and 4000,
                    // with the group variable repointed between them. Each completed listed tier
                    // adds its own multiplying entry.
                    AchievementGroupData group = GM.GetAchievementData(250);
                    AddMultValue(GM.player.quester.GetQuestUpgrade(7).value, Feature.quests, "Quest Upgrade 7");
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(251);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(252);
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddMultValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(4000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicActivateCooldown:
                {
                    AchievementGroupData group = GM.GetAchievementData(13100);
                    // Relic modifiers combine a reliquary feature upgrade, an index of building 50
                    // and an achievement tier. Index 0 of building 50 feeds both activation and
                    // equip cooldowns.
                    AddMultValue(GM.player.reliquary.GetFeatureUpgradeValue(200), Feature.relics, "Relic Feature Upgrade 200");
                    AddMultValue(GM.player.fortress.GetBuilding(50).GetUpgradeAmount(0), Feature.fortress, "Fortress Bldg 50, Upg 0");
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicTriggerTime:
                {
                    AchievementGroupData group = GM.GetAchievementData(13100);
                    AddMultValue(GM.player.reliquary.GetFeatureUpgradeValue(101), Feature.relics, "Relic Feature Upgrade 101");
                    AddMultValue(GM.player.fortress.GetBuilding(50).GetUpgradeAmount(2), Feature.fortress, "Fortress Bldg 50, Upg 2");
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicCharge:
                {
                    AchievementGroupData group = GM.GetAchievementData(13110);
                    AddMultValue(GM.player.reliquary.GetFeatureUpgradeValue(311), Feature.relics, "Relic Feature Upgrade 311");
                    AddMultValue(GM.player.fortress.GetBuilding(50).GetUpgradeAmount(3), Feature.fortress, "Fortress Bldg 50, Upg 3");
                    if (GM.player.GetPurchase(241).purchased > 0)
                    {
                        AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(13000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicDrawbackReduce:
                {
                    AchievementGroupData group = GM.GetAchievementData(13200);
                    AddMultValue(GM.player.reliquary.GetFeatureUpgradeValue(211), Feature.relics, "Relic Feature Upgrade 211");
                    if (GM.player.GetPurchase(242).purchased > 0)
                    {
                        AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicEquipCooldown:
                {
                    AchievementGroupData group = GM.GetAchievementData(13110);
                    AddMultValue(GM.player.reliquary.GetFeatureUpgradeValue(300), Feature.relics, "Relic Feature Upgrade 300");
                    AddMultValue(GM.player.fortress.GetBuilding(50).GetUpgradeAmount(0), Feature.fortress, "Fortress Bldg 50, Upg 0");
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicPower:
                {
                    AchievementGroupData group = GM.GetAchievementData(13200);
                    AddMultValue(GM.player.reliquary.GetFeatureUpgradeValue(313), Feature.relics, "Relic Feature Upgrade 313");
                    AddMultValue(GM.player.fortress.GetBuilding(50).GetUpgradeAmount(4), Feature.fortress, "Fortress Bldg 50, Upg 4");
                    if (GM.player.IsAchievementComplete(group, 8))
                    {
                        AddMultValue(group.GetTierBonus(8), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicProduction:
                {
                    AchievementGroupData group = GM.GetAchievementData(13210);
                    AddMultValue(GM.player.reliquary.GetFeatureUpgradeValue(213), Feature.relics, "Relic Feature Upgrade 213");
                    AddMultValue(GM.player.fortress.GetBuilding(50).GetUpgradeAmount(4), Feature.fortress, "Fortress Bldg 50, Upg 4");
                    if (GM.player.IsAchievementComplete(group, 9))
                    {
                        AddMultValue(group.GetTierBonus(9), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.relicUpgPoints:
                {
                    AchievementGroupData group = GM.GetAchievementData(13210);
                    // Upgrade points add up. Odd tiers 1, 3, 5 and 7 of group 13210 are summed, so
                    // tier bonuses of 1, 1, 2 and 2 give 6 points.
                    if (GM.player.IsAchievementComplete(group, 1))
                    {
                        AddAddValue(group.GetTierBonus(1), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 3))
                    {
                        AddAddValue(group.GetTierBonus(3), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddAddValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddAddValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.rerollQuality:
                {
                    AchievementGroupData group = GM.GetAchievementData(5100);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.researchEfficiency:
                {
                    AchievementGroupData group = GM.GetAchievementData(8050);
                    AddMultValue(GM.researchMgr.researchBuilding.GetUpgradeAmount(0), Feature.fortress, "Research Lab Building Upgrade 1");
                    AddMultValue(GM.player.TalentBonusRollUp(GM, GM.player.heroes, 7054, 0), Feature.talents, "Expermintal Slurry hero talent");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(602).value, Feature.quests, "Quest Upgrade 602");
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(8000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.GetPurchase(181).purchased > 0)
                    {
                        AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    break;
                }
            case GlobalModTypes.researchPoolCap:
                AddMultValue(GM.researchMgr.researchBuilding.GetUpgradeAmount(2), Feature.fortress, "Research Lab Building Upgrade 3");
                break;
            case GlobalModTypes.researchPower:
                AddMultValue(GM.researchMgr.researchBuilding.GetUpgradeAmount(4), Feature.fortress, "Research Lab Building Upgrade 5");
                break;
            case GlobalModTypes.researchReservesCap:
                {
                    // The bonus grows by 0.25 for each purchase. Three purchases give 1 + 3 × 0.25
                    // = 1.75, and none adds nothing.
                    Purchase purchase = GM.player.GetPurchase(182);
                    if (purchase.purchased > 0)
                    {
                        AddMultValue(1.0 + (double)purchase.purchased * 0.25, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    break;
                }
            case GlobalModTypes.researchSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(8050);
                    AddMultValue(GM.researchMgr.researchBuilding.GetUpgradeAmount(1), Feature.fortress, "Research Lab Building Upgrade 2");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(601).value, Feature.quests, "Quest Upgrade 601");
                    if (GM.player.IsAchievementComplete(group, 5))
                    {
                        AddMultValue(group.GetTierBonus(5), Feature.achievements, group.groupName);
                    }
                    group = GM.GetAchievementData(8000);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.GetPurchase(181).purchased > 0)
                    {
                        AddMultValue(1.05, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    break;
                }
            case GlobalModTypes.resourceCap:
                {
                    AddMultValue(GM.player.GetFeatureUpgradeValue(292), Feature.none, "Player Upgrade 292");
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(1021), Feature.fortress, "Fortress Upgrade 1021");
                    // Threshold 0 on infinity portal 2 raises the resource cap by a fixed 1.2.
                    if (GM.player.maps.GetMap(MapType.infinity, 2).ConvertToInfinityPortal().IsThresholdMet(0))
                    {
                        AddMultValue(1.2, Feature.infinityPortals, "Infinity Portal 2 Reward");
                    }
                    break;
                }
            case GlobalModTypes.rezEnemySlowdown:
                {
                    AchievementGroupData group = GM.GetAchievementData(60);
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 9))
                    {
                        AddMultValue(group.GetTierBonus(9), Feature.achievements, group.groupName);
                    }
                    break;
                }
            case GlobalModTypes.roamerBoost:
                AddMultValue(GM.player.GetFeatureUpgradeValue(106), Feature.none, "Player Upgrade 106");
                break;
            case GlobalModTypes.secretMapEnemyNerf:
                {
                    AchievementGroupData group = GM.GetAchievementData(1070);
                    if (GM.player.IsAchievementComplete(group, 7))
                    {
                        AddMultValue(group.GetTierBonus(7), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(20031), Feature.fortress, "Fortress Upgrade 20031");
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(500), Feature.portalMaster, "Portal Upgrade 500");
                    break;
                }
            case GlobalModTypes.secretMapTravelSpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(1070);
                    if (GM.player.IsAchievementComplete(group, 4))
                    {
                        AddMultValue(group.GetTierBonus(4), Feature.achievements, group.groupName);
                    }
                    // The building upgrade's effect amount is used directly, but only once the
                    // upgrade has a level above 0.
                    BuildingUpgrade building = GM.player.fortress.GetBuilding(15).GetBuildingUpgrade(2);
                    if (building.level > 0)
                    {
                        AddMultValue(building.effectAmount, Feature.fortress, "Portal Room Building Upgrade");
                    }
                    AddMultValue(GM.player.maps.GetFeatureUpgradeValue(110), Feature.portalMaster, "Portal Upgrade 110");
                    break;
                }
            case GlobalModTypes.studyEffect:
                // Study effect is fed only by index 4 of the library building reached through the
                // library manager.
                AddMultValue(GM.libraryMgr.libraryBldg.GetUpgradeAmount(4), Feature.fortress, "Libary Bldg Upg 4");
                break;
            case GlobalModTypes.studySpeed:
                {
                    AchievementGroupData group = GM.GetAchievementData(10000);
                    if (GM.player.IsAchievementComplete(group, 2))
                    {
                        AddMultValue(group.GetTierBonus(2), Feature.achievements, group.groupName);
                    }
                    if (GM.player.IsAchievementComplete(group, 6))
                    {
                        AddMultValue(group.GetTierBonus(6), Feature.achievements, group.groupName);
                    }
                    AddMultValue(GM.player.quester.GetQuestUpgrade(801).value, Feature.quests, "Quest Upgrade 801");
                    AddMultValue(GM.player.library.GetUpgradeValue(0), Feature.library, "Library Upgrade 0");
                    AddMultValue(GM.player.fortress.GetBuilding(45).GetUpgradeAmount(0), Feature.fortress, "Fortress Bldg 45, Upg 0");
                    if (GM.player.GetPurchase(200).purchased > 0)
                    {
                        AddMultValue(1.1, Feature.mulleteria, "Dragon Mullet Purchase");
                    }
                    break;
                }
            case GlobalModTypes.timeMulletMax:
                AddMultValue(GM.player.GetFeatureUpgradeValue(200), Feature.none, "Player Upgrade 200");
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(2006), Feature.fortress, "Fortress Upgrade 2006");
                break;
            case GlobalModTypes.timeMulletPerHour:
                AddMultValue(GM.player.GetFeatureUpgradeValue(201), Feature.none, "Player Upgrade 201");
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(2007), Feature.fortress, "Fortress Upgrade 2007");
                break;
            case GlobalModTypes.timeMulletPower:
                AddAddValue(GM.player.GetFeatureUpgradeValue(204), Feature.none, "Player Upgrade 204");
                break;
            case GlobalModTypes.timeMulletOnlineGain:
                AddAddValue(GM.player.GetFeatureUpgradeValue(202), Feature.none, "Player Upgrade 202");
                AddAddValue(GM.player.fortress.GetFeatureUpgradeValue(2008), Feature.fortress, "Fortress Upgrade 2008");
                break;
            case GlobalModTypes.workerGainTime:
                {
                    // The building's level compounds at 1% per level, so level 10 gives 1.01¹⁰ ≈
                    // 1.105, and level 0 gives 1, which is dropped.
                    int residentialLevel = GM.player.fortress.GetBuilding(500).BuildingLevel();
                    AddMultValue(Math.Pow(1.01, residentialLevel), Feature.fortress, "Residential District building levels");
                    AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(202), Feature.fortress, "Fortress Upgrade 202");
                    AddMultValue(GM.player.quester.GetQuestUpgrade(76).value, Feature.quests, "Quest Upgrade 76");
                    break;
                }
            case GlobalModTypes.workerEffectiveness:
                AddMultValue(GM.player.fortress.GetFeatureUpgradeValue(102), Feature.fortress, "Fortress Upgrade 102");
                break;
            case GlobalModTypes.workerMax:
                // The worker maximum is a flat count from a fortress upgrade and a quest upgrade.
                // Threshold 2 on infinity portal 2 adds 10 workers.
                AddAddValue(GM.player.fortress.GetFeatureUpgradeValue(2021), Feature.fortress, "Fortress Upgrade 2021");
                AddAddValue(GM.player.quester.GetQuestUpgrade(74).value, Feature.quests, "Quest Upgrade 74");
                if (GM.player.maps.GetMap(MapType.infinity, 2).ConvertToInfinityPortal().IsThresholdMet(2))
                    AddAddValue(10.0, Feature.infinityPortals, "Inf Portal 2, Threshold 2");
                break;
        }
    }

    /// <summary>
    /// Returns the flat total. With update true it rebuilds the flat kind first; with update false
    /// it sums whatever entries the last build left. After a mult build, that sum holds only the
    /// flat entries the switch added, because the feature sections skipped theirs. No softcap
    /// applies to the flat total.
    /// </summary>
    public double GetAddValue(bool update, GameManager GM)
    {
        if (update)
        {
            BuildValue(GM, ModType.flat);
        }
        DetermineBonusValue(IncreaseType.additive);
        return calcAddValue;
    }

    /// <summary>
    /// Returns the multiplier. It can rebuild first, then recomputes the product from the entries
    /// and softcaps it. Because the product is rebuilt from the list on every call, calling this
    /// repeatedly does not apply the softcap twice.
    /// </summary>
    public double GetMultValue(bool update, GameManager GM)
    {
        if (update)
        {
            BuildValue(GM, ModType.mult);
        }
        DetermineBonusValue(IncreaseType.multiplicative);
        // The softcap runs after the product is computed, so it bends the final combined value,
        // not any single source.
        SoftcapValue();
        return calcMultValue;
    }

    /// <summary>
    /// Empties the entries and restores the neutral totals, 0 and 1. The softcapped flag is left
    /// alone; SoftcapValue clears it on its next run.
    /// </summary>
    public void ResetValue()
    {
        values.Clear();
        calcAddValue = 0;
        calcMultValue = 1.0;
    }

    /// <summary>
    /// Recomputes one cached total from the entry list. The additive kind sums the flat entries,
    /// and the multiplicative kind multiplies the mult entries. Entries of the other kind are
    /// ignored. An IncreaseType matching neither branch leaves both totals unchanged.
    /// </summary>
    public void DetermineBonusValue(IncreaseType modType)
    {
        if (modType == IncreaseType.additive)
        {
            // The sum starts at 0, so an empty list or one with only mult entries gives a flat
            // total of 0.
            double total = 0.0;
            foreach (ModEntry value in values)
            {
                if (value.modType == ModType.flat)
                {
                    total += value.value;
                }
            }
            calcAddValue = total;
        }
        else if (modType == IncreaseType.multiplicative)
        {
            // The product starts at 1, so a list with no mult entries gives a multiplier of 1.
            double total = 1.0;
            foreach (ModEntry value in values)
            {
                // Zero entries are skipped so that they cannot collapse the product to 0. This
                // covers entries that reached the public list without passing through
                // AddMultValue's filter.
                if (value.value == 0)
                    continue;
                if (value.modType == ModType.mult)
                {
                    total *= value.value;
                }
            }
            calcMultValue = total;
        }
    }

    /// <summary>
    /// Slows growth above a per-modifier threshold T. Whatever exceeds T − 1 is raised to a power
    /// below 1 and T − 1 is added back. At T the result is still T, so the curve joins smoothly,
    /// and values at or below T, including reductions below 1, pass unchanged.
    /// </summary>
    public void SoftcapValue()
    {
        // The flag is cleared before the checks so that it reflects only this call's value.
        softcapped = false;
        double value;
        switch (modifier)
        {
            case GlobalModTypes.researchPower:
            case GlobalModTypes.dojoActivitySpeed:
            case GlobalModTypes.factionBoost:
            case GlobalModTypes.gardenGrowthCycleTime:
            case GlobalModTypes.relicPower:
            case GlobalModTypes.relicDrawbackReduce:
                // Threshold 2 with exponent 0.7. A product of 3.0 keeps 1.0 and turns the excess
                // of 2.0 into 2^0.7 ≈ 1.62, giving about 2.62.
                if (calcMultValue > 2.0)
                {
                    softcapped = true;
                    value = calcMultValue - 1.0;
                    value = Math.Pow(value, 0.7);
                    calcMultValue = 1.0 + value;
                }
                break;
            case GlobalModTypes.xpSkill:
            case GlobalModTypes.xpActivity:
            case GlobalModTypes.xpClass:
            case GlobalModTypes.researchEfficiency:
            case GlobalModTypes.blessingPower:
            case GlobalModTypes.xpFeature:
            case GlobalModTypes.xpFaction:
                // Threshold 3 with exponent 0.8. A product of 5.0 becomes 2 + 3^0.8 ≈ 2 + 2.41 =
                // 4.41.
                if (calcMultValue > 3.0)
                {
                    softcapped = true;
                    value = calcMultValue - 2.0;
                    value = Math.Pow(value, 0.8);
                    calcMultValue = 2.0 + value;
                }
                break;
            case GlobalModTypes.relicTriggerTime:
                // Uses the same threshold of 3 and the same 0.8 exponent as the group above. A
                // product of 4.0 becomes 2 + 2^0.8 ≈ 3.74.
                if (calcMultValue > 3.0)
                {
                    softcapped = true;
                    value = calcMultValue - 2.0;
                    value = Math.Pow(value, 0.8);
                    calcMultValue = 2.0 + value;
                }
                break;
            case GlobalModTypes.expedSpeed:
            case GlobalModTypes.researchSpeed:
            case GlobalModTypes.blessingCost:
            case GlobalModTypes.blessingDuration:
                // Threshold 4. A product of 6.0 becomes 3 + 3^0.8 ≈ 5.41. Blessing cost and
                // duration share this curve with expedition and research speed.
                if (calcMultValue > 4.0)
                {
                    softcapped = true;
                    value = calcMultValue - 3.0;
                    value = Math.Pow(value, 0.8);
                    calcMultValue = 3.0 + value;
                }
                break;
            case GlobalModTypes.xpHero:
            case GlobalModTypes.gardenHarvestAmount:
            case GlobalModTypes.gardenEngineeringSpeed:
            case GlobalModTypes.gardenPrepTime:
            case GlobalModTypes.gardenReplantTime:
            case GlobalModTypes.dojoTrainSpeed:
                // Threshold 10. A product of 13.0 becomes 9 + 4^0.8 ≈ 9 + 3.03 = 12.03.
                if (calcMultValue > 10.0)
                {
                    softcapped = true;
                    value = calcMultValue - 9.0;
                    value = Math.Pow(value, 0.8);
                    calcMultValue = 9.0 + value;
                }
                break;
            case GlobalModTypes.fusionSpeed:
                // Threshold 30. A product of 40.0 becomes 29 + 11^0.8 ≈ 29 + 6.81 = 35.81.
                if (calcMultValue > 30.0)
                {
                    softcapped = true;
                    value = calcMultValue - 29.0;
                    value = Math.Pow(value, 0.8);
                    calcMultValue = 29.0 + value;
                }
                break;
        }
    }
}
