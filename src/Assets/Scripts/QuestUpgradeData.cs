/*
 * Catalogue of quest upgrade definitions. GetQuestUpgradeList gives the ids in a fixed order, and
 * GetQuestUpgradeData builds a fresh definition for one id. QuestUpgrade reads that definition for
 * its starting value, per-level gain, cost curve and level cap. Definitions are rebuilt on every
 * lookup, so nothing here holds state. A level stored in QuestUpgrade becomes a value only through
 * these numbers, and entries with a featureReq name the game feature they are tied to.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuestUpgradeData
{
    public int id;
    public string desc;
    public string icon;
    /// <summary>
    /// Highest level LevelUp allows. At this level LevelUp returns without change, so value tops
    /// out at baseValue + maxLevel × valuePerLevel.
    /// </summary>
    public int maxLevel;
    /// <summary>
    /// Value at level 0; the QuestUpgrade constructor copies it.
    /// </summary>
    public double baseValue;
    /// <summary>
    /// Added once per level, linearly: with base 1 and 0.05 per level, level 10 gives 1 + 10 × 0.05
    /// = 1.5.
    /// </summary>
    public double valuePerLevel;
    /// <summary>
    /// Cost of going from level 0 to 1; later levels cost baseCost × costMult^level, rounded half
    /// to even. With both defaults the costs are 5, 7.5 → 8, 11.25 → 11, and so on.
    /// </summary>
    public double baseCost = 5;
    /// <summary>
    /// Growth factor per level: 2 doubles the cost each step and 3 triples it.
    /// </summary>
    public double costMult = 1.5;
    /// <summary>
    /// Defaults to a multiplier display; entries whose value is a count or an added amount override
    /// this with flat.
    /// </summary>
    public UpgradeDisplayType displayType = UpgradeDisplayType.xMultiplier;
    public bool unlock; //Upgrade unlocks something rather than raising a value
    public Feature featureReq = Feature.none;
    public Unlocks unlockReq;

    /// <summary>
    /// Ids in display order. Each one needs a case in GetQuestUpgradeData, since an id with no case
    /// gets null there. One entry comes from the CustomEnums.QuestUpgrade enum and matches the case
    /// built from the same cast below.
    /// </summary>
    public static List<int> GetQuestUpgradeList()
    {
        return new List<int> { 1, 2, 3, 4, 5, 6, 7, 20, 45, 50, 55, (int)CustomEnums.QuestUpgrade.crazyLearner, 71, 72, 73, 74, 76, 300, 401, 402, 403, 501, 510, 520, 600, 601, 602, 700, 701, 702, 703, 750, 801, 1001, 1050, 1055, 1060, 1065 };
    }

    /// <summary>
    /// Returns a new instance on every call, so changes made to a returned object never reach later
    /// lookups.
    /// </summary>
    public static QuestUpgradeData GetQuestUpgradeData(int id)
    {
        switch (id)
        {
            // Daily quest count is 3 + level, reaching 7 at level 4, which equals the seven-quest
            // cap GenerateQuest enforces per tier. Cost is 10 × 1.5^level.
            case 1:
                return new QuestUpgradeData { id = id, desc = "Daily Quests Available", icon = "Icons/Quests/daily", maxLevel = 4, baseValue = 3, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, baseCost = 10 };
            // Weekly quest count is 2 + level, reaching 7 at level 5, again the per-tier cap.
            case 2:
                return new QuestUpgradeData { id = id, desc = "Weekly Quests Available", icon = "Icons/Quests/weekly", maxLevel = 5, baseValue = 2, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, baseCost = 15 };
            // Monthly quest count is 1 + level, reaching 6 at level 5. The extra monthly
            // Quester.PopulateQuests can add brings that to 7.
            case 3:
                return new QuestUpgradeData { id = id, desc = "Monthly Quests Available", icon = "Icons/Quests/monthly", maxLevel = 5, baseValue = 1, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, baseCost = 25 };
            // Quester passes this value through Convert.ToInt16 as the highest rarity for
            // Quest.DetermineRarity. It runs from 1 up to 8 at level 7, and the cost doubles each
            // level: 10, 20, 40, and so on.
            case 4:
                return new QuestUpgradeData { id = id, desc = "Highest Quest Rarity", icon = "Icons/Rarity/common", maxLevel = 7, baseValue = 1, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, baseCost = 10, costMult = 2 };
            // Value rises from 1 to 2 over 10 levels and is passed as the second argument of
            // DetermineRarity.
            case 5:
                return new QuestUpgradeData { id = id, desc = "Rare Quest Chance", icon = "Icons/Quests/rarity", maxLevel = 10, baseValue = 1, valuePerLevel = 0.1 };
            // Rounded and used as the reward of the pre-completed login quest added on daily
            // reset. It runs from 1 up to 3 at level 20.
            case 6:
                return new QuestUpgradeData { id = id, desc = "Quest Crest Rewards", icon = "Icons/Resources/QuestCrest", maxLevel = 20, baseValue = 1, valuePerLevel = 0.1 };
            // Grows only 0.02 per level, like 702 and 1055, reaching 1.2 at level 10.
            case 7:
                return new QuestUpgradeData { id = id, desc = "Easier Quest Requirements", icon = "Icons/Quests/requirements", maxLevel = 10, baseValue = 1, valuePerLevel = 0.02 };
            case 20:
                return new QuestUpgradeData { id = id, desc = "Quest Flush Recharge Speed", icon = "Icons/Quests/flush", maxLevel = 10, baseValue = 1, valuePerLevel = 0.1 };
            case 45:
                return new QuestUpgradeData { id = id, desc = "Maximum Class Level", icon = "Icons/UI/classes", maxLevel = 10, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, baseCost = 20 };
            // First of the unlock entries. Value counts slots gained, 0 to 2, and the cost triples
            // per level: 50, then 150.
            case 50:
                return new QuestUpgradeData { id = id, desc = "Extra Equipped Skill Slot", icon = "Icons/UI/skills", maxLevel = 2, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, unlock = true, baseCost = 50, costMult = 3 };
            case 55:
                return new QuestUpgradeData { id = id, desc = "Extra Talent Points", icon = "Icons/UI/talents", maxLevel = 10, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat };
            case (int)CustomEnums.QuestUpgrade.crazyLearner:
                return new QuestUpgradeData { id = id, desc = "Extra Hero Slot", icon = "Icons/UI/heroes", maxLevel = 3, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, unlock = true, baseCost = 40, costMult = 3 };
            case 71:
                return new QuestUpgradeData { id = id, desc = "Building Efficiency", icon = "Icons/UI/fortress", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.fortress };
            case 72:
                return new QuestUpgradeData { id = id, desc = "Building Speed", icon = "Icons/UI/fortress", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.fortress };
            // Flat +10 per level, from 0 up to 100.
            case 73:
                return new QuestUpgradeData { id = id, desc = "Extra Building Space", icon = "Icons/UI/fortress", maxLevel = 10, baseValue = 0, valuePerLevel = 10, displayType = UpgradeDisplayType.flat, featureReq = Feature.fortress };
            case 74:
                return new QuestUpgradeData { id = id, desc = "Maximum Workers", icon = "Icons/UI/workers", maxLevel = 10, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, featureReq = Feature.fortress };
            case 76:
                return new QuestUpgradeData { id = id, desc = "Worker Arrival Speed", icon = "Icons/UI/workers", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.fortress };
            // Single-level unlock: one purchase at a cost of 75 and it is maxed.
            case 300:
                return new QuestUpgradeData { id = id, desc = "Extra Blacksmith Queue", icon = "Icons/UI/blacksmith", maxLevel = 1, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, unlock = true, baseCost = 75, featureReq = Feature.blacksmith };
            case 401:
                return new QuestUpgradeData { id = id, desc = "Artifact Charge Speed", icon = "Icons/UI/artifacts", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.artifacts };
            case 402:
                return new QuestUpgradeData { id = id, desc = "Artifact Slot Charge Speed", icon = "Icons/UI/artifacts", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.artifacts };
            case 403:
                return new QuestUpgradeData { id = id, desc = "Artifact Power", icon = "Icons/UI/artifacts", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.artifacts };
            case 501:
                return new QuestUpgradeData { id = id, desc = "Expedition Speed", icon = "Icons/UI/expeditions", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.expedition };
            case 510:
                return new QuestUpgradeData { id = id, desc = "Extra Available Expeditions", icon = "Icons/UI/expeditions", maxLevel = 3, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, featureReq = Feature.expedition };
            case 520:
                return new QuestUpgradeData { id = id, desc = "Unlock Lair Expeditions", icon = "Icons/UI/expeditions", maxLevel = 1, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, unlock = true, baseCost = 50, featureReq = Feature.expedition };
            case 600:
                return new QuestUpgradeData { id = id, desc = "Extra Research Team", icon = "Icons/UI/research", maxLevel = 2, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, unlock = true, baseCost = 60, costMult = 3, featureReq = Feature.research };
            case 601:
                return new QuestUpgradeData { id = id, desc = "Research Speed", icon = "Icons/UI/research", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.research };
            case 602:
                return new QuestUpgradeData { id = id, desc = "Research Efficiency", icon = "Icons/UI/research", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.research };
            case 700:
                return new QuestUpgradeData { id = id, desc = "Extra Blessing Slot", icon = "Icons/UI/blessings", maxLevel = 2, baseValue = 0, valuePerLevel = 1, displayType = UpgradeDisplayType.flat, unlock = true, baseCost = 60, costMult = 3, featureReq = Feature.blessings };
            case 701:
                return new QuestUpgradeData { id = id, desc = "Blessing Duration", icon = "Icons/UI/blessings", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.blessings };
            case 702:
                return new QuestUpgradeData { id = id, desc = "Blessing Cost", icon = "Icons/UI/blessings", maxLevel = 10, baseValue = 1, valuePerLevel = 0.02, featureReq = Feature.blessings };
            case 703:
                return new QuestUpgradeData { id = id, desc = "Blessing Power", icon = "Icons/UI/blessings", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.blessings };
            case 750:
                return new QuestUpgradeData { id = id, desc = "Dive Speed", icon = "Icons/Activities/dungeonDive", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.dungeonDiving };
            case 801:
                return new QuestUpgradeData { id = id, desc = "Study Speed", icon = "Icons/UI/library", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.library };
            case 1001:
                return new QuestUpgradeData { id = id, desc = "Garden Harvest Amount", icon = "Icons/UI/garden", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.garden };
            case 1050:
                return new QuestUpgradeData { id = id, desc = "Foundry Speed", icon = "Icons/UI/computing", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.computing };
            case 1055:
                return new QuestUpgradeData { id = id, desc = "Component Cost", icon = "Icons/UI/computing", maxLevel = 10, baseValue = 1, valuePerLevel = 0.02, featureReq = Feature.computing };
            // Flat +5 per level, from 0 up to 50.
            case 1060:
                return new QuestUpgradeData { id = id, desc = "Heat Threshold", icon = "Icons/UI/computing", maxLevel = 10, baseValue = 0, valuePerLevel = 5, displayType = UpgradeDisplayType.flat, featureReq = Feature.computing };
            case 1065:
                return new QuestUpgradeData { id = id, desc = "Global Compute", icon = "Icons/UI/computing", maxLevel = 10, baseValue = 1, valuePerLevel = 0.05, featureReq = Feature.computing };
            // Unknown ids land here. QuestUpgrade's constructor reads fields of the result, so
            // callers such as Quester.GetQuestUpgrade need an id that has a case.
            default:
                return null;
        }
    }
}
