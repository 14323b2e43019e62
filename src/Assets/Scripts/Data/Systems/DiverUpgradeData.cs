/*
 * Defines dungeon-diver upgrades and the point cost of buying their levels. Each level costs
 * baseCost + level × costPerLevel. The multi-level helpers add up those per-level costs and stop
 * at maxLevel. GetIdList and GetDiverUpgradeData together form a catalog: each call builds a new
 * instance, and an unknown id returns null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DiverUpgradeData
{
    public int id;
    public string name;
    public string desc;
    public GlobalModTypes upgradeType = GlobalModTypes.none;
    public ModType modType = ModType.flat;
    public float valuePerLevel;
    public int maxLevel = 1;
    public int baseCost = 1;
    public int costPerLevel = 1;
    public bool permanent;
    public bool unlockByDefault = true;
    /// <summary>
    /// In the catalog each of these lists holds one entry. For example, 3024 needs node 3023 at
    /// level 1.
    /// </summary>
    public List<int> unlockNodeRequired = new List<int>();
    public List<int> unlockLevelsRequired = new List<int>();

    /// <summary>
    /// Adds up the costs from level to level + levels - 1, stopping at maxLevel. Example: baseCost
    /// 10, costPerLevel 5, level 2 and levels 3 give 20 + 25 + 30 = 75. It returns 0 when levels ≤
    /// 0 or level ≥ maxLevel.
    /// </summary>
    public int CalcCostForMultipleLevels(int level, int levels)
    {
        int cost = 0;
        for (int i = 0; i < levels && level + i < maxLevel; i++)
        {
            cost += CalculateUpgradeCost(level + i);
        }
        return cost;
    }

    /// <summary>
    /// The levels counted fit within points, so the result never exceeds points.
    /// </summary>
    public int CalculateCostForMaxAffordable(int level, int points)
    {
        return CalcCostForMultipleLevels(level, CalculateMaxAffordableLevels(level, points));
    }

    public int CalculateCostToMax(int level)
    {
        return CalcCostForMultipleLevels(level, CalculateLevelsToMax(level));
    }

    public int CalculateLevelsToMax(int level)
    {
        // Clamped so that a level above the maximum gives 0 rather than a negative count.
        return Math.Max(0, maxLevel - level);
    }

    /// <summary>
    /// Buys levels one at a time while points remain. Example: baseCost 10, costPerLevel 5, level 0
    /// and 30 points buy 10, then 15, and stop at 20 with 5 points left, giving 2 levels.
    /// </summary>
    public int CalculateMaxAffordableLevels(int level, int points)
    {
        int levels = 0;
        while (level + levels < maxLevel && CalculateUpgradeCost(level + levels) <= points)
        {
            points -= CalculateUpgradeCost(level + levels);
            levels++;
        }
        return levels;
    }

    /// <summary>
    /// Cost in upgrade points to go from this level to the next
    /// </summary>
    public int CalculateUpgradeCost(int level)
    {
        // Level 0 costs baseCost. Example for 50221: level 3 costs 10 + 3 × 5 = 25.
        return baseCost + level * costPerLevel;
    }

    public static List<int> GetIdList()
    {
        // Every id in this list has a matching case in GetDiverUpgradeData.
        return new List<int> { 1034, 1035, 1036, 1037, 1038, 1076, 1077, 1078, 1079, 2000, 2011, 2013, 2021, 2040, 3020, 3023, 3024, 3025, 5000, 7120, 7130, 50221 };
    }

    public static DiverUpgradeData GetDiverUpgradeData(int id)
    {
        switch (id)
        {
            case 1034:
            case 1035:
            case 1036:
            case 1037:
            case 1038:
                // id - 1033 numbers the digs 1 to 5 and sets baseCost from 10 to 50. maxLevel
                // keeps its default of 1.
                return new DiverUpgradeData { id = id, name = "Artifact Dig " + (id - 1033), desc = "Dig through the dungeon rubble for a lost artifact", baseCost = 10 * (id - 1033), permanent = true };
            case 1076:
            case 1077:
            case 1078:
            case 1079:
                // Same pattern: numbers 1 to 4 and baseCost 10 to 40.
                return new DiverUpgradeData { id = id, name = "Lost Library " + (id - 1075), desc = "Search the dungeon archives for a lost book", baseCost = 10 * (id - 1075), permanent = true };
            case 2000:
                return new DiverUpgradeData { id = id, name = "Deep Excavation", desc = "Divers clear out extra building space in the fortress", upgradeType = GlobalModTypes.buildingSpace, valuePerLevel = 5, maxLevel = 20 };
            case 2011:
                return new DiverUpgradeData { id = id, name = "Recruiting Divers", desc = "New workers show up at the fortress faster", upgradeType = GlobalModTypes.workerGainTime, modType = ModType.mult, valuePerLevel = 0.02f, maxLevel = 25 };
            case 2013:
                return new DiverUpgradeData { id = id, name = "Bunk Beds", desc = "Room for more workers at the fortress", upgradeType = GlobalModTypes.workerMax, valuePerLevel = 1, maxLevel = 20 };
            case 2021:
                return new DiverUpgradeData { id = id, name = "Bigger Sacks", desc = "Increases resource storage caps", upgradeType = GlobalModTypes.resourceCap, modType = ModType.mult, valuePerLevel = 0.02f, maxLevel = 25 };
            case 2040:
                return new DiverUpgradeData { id = id, name = "Extra Diving Gear", desc = "One more hero can dive at a time", upgradeType = GlobalModTypes.numDivers, valuePerLevel = 1, maxLevel = 1, baseCost = 25 };
            case 3020:
                return new DiverUpgradeData { id = id, name = "Dive Debriefs", desc = "Increases dungeon diving feature experience", upgradeType = GlobalModTypes.diveFeatureXP, modType = ModType.mult, valuePerLevel = 0.05f, maxLevel = 20 };
            case 3023:
                return new DiverUpgradeData { id = id, name = "Ancient Schematics", desc = "Unlocks a new research project", baseCost = 30, permanent = true };
            case 3024:
                return new DiverUpgradeData { id = id, name = "Forbidden Schematics", desc = "Unlocks another new research project", baseCost = 40, permanent = true, unlockByDefault = false, unlockNodeRequired = new List<int> { 3023 }, unlockLevelsRequired = new List<int> { 1 } };
            case 3025:
                return new DiverUpgradeData { id = id, name = "Diver Training Manual", desc = "Unlocks a new hero class", baseCost = 50, permanent = true };
            case 5000:
                // Forms a chain of extra-diver upgrades: 5000 requires 2040, and 7120 requires
                // 5000.
                return new DiverUpgradeData { id = id, name = "Diving Buddy System", desc = "One more hero can dive at a time", upgradeType = GlobalModTypes.numDivers, valuePerLevel = 1, maxLevel = 1, baseCost = 50, unlockByDefault = false, unlockNodeRequired = new List<int> { 2040 }, unlockLevelsRequired = new List<int> { 1 } };
            case 7120:
                return new DiverUpgradeData { id = id, name = "Dive Squadron", desc = "One more hero can dive at a time", upgradeType = GlobalModTypes.numDivers, valuePerLevel = 1, maxLevel = 1, baseCost = 100, unlockByDefault = false, unlockNodeRequired = new List<int> { 5000 }, unlockLevelsRequired = new List<int> { 1 } };
            case 7130:
                return new DiverUpgradeData { id = id, name = "Crest Hunting", desc = "Divers bring back quest crests", valuePerLevel = 5, maxLevel = 10, baseCost = 5 };
            case 50221:
                return new DiverUpgradeData { id = id, name = "Deep Class Studies", desc = "Raises the maximum class level by 1 per level", valuePerLevel = 1, maxLevel = 10, baseCost = 10, costPerLevel = 5 };
            default:
                // Callers must handle null for ids not listed here.
                return null;
        }
    }
}
