/*
 * Stores only a troll's id and level. Every bonus, cost and level cap is re-read from
 * GardenUpgradeData by id.
 */
using System;

// a troll at the garden: feed it plants to level up its bonus
[Serializable]
public class GardenUpgrade
{
    public int id;
    public int level;

    public GardenUpgrade() { }

    public GardenUpgrade(GardenUpgradeData data)
    {
        id = data.id;
        level = 0;
    }

    public double GetBonusValue()
    {
        GardenUpgradeData data = GardenUpgradeData.GetGardenUpgradeData(id);
        if (data.ModType == ModType.add)
            return data.valuePerLevel * level;
        return 1 + data.valuePerLevel * level;
    }

    public double GetNextLevelCost()
    {
        GardenUpgradeData data = GardenUpgradeData.GetGardenUpgradeData(id);
        // Cost grows geometrically. With base 25 and multiplier 1.25, level 2 costs about 39.06.
        return data.baseCost * Math.Pow(data.costMult, level);
    }

    public void LevelUp()
    {
        if (level < GardenUpgradeData.GetGardenUpgradeData(id).maxLevel)
            level++;
    }
}
