/*
 * Rolls item stat modifiers and later raises them. EquipModData holds a stat's base floor, ceiling
 * and per-level increment. GetPossibleValue widens that range by craft count and blacksmith level,
 * narrows it on reroll, adds level scaling, then draws a weighted value. EquipMod keeps the rolled
 * amount and finds its EquipModData through ItemData, using rarity-scaled bounds to cap blacksmith
 * enhancement.
 */
using UnityEngine;

public class EquipModData
{
    public Stats stat;
    public ModType type;

    public double startFloor;
    public double startCeiling;

    public double perLevelInc;
    public float chance;

    public EquipModData (Stats stat, ModType type, double low, double high, double perLevel, float chance = 1f)
    {
        this.stat = stat;
        this.type = type;
        this.startFloor = low;
        this.startCeiling = high;
        this.perLevelInc = perLevel;
        this.chance = chance;
    }

    /// <summary>
    /// Scales the per-level increment by rarity, with damage and block using their own rarity
    /// adjustment. A positive override replaces that multiplier, and a statsBonus of zero counts as
    /// 1.
    /// </summary>
    public double GetPerLevelValue(GameManager GM, Rarity rarity, double timesCrafted = 0d, double statsBonus = 1d, double overrideRarityMod = 0d)
    {
        if (statsBonus == 0)
            statsBonus = 1d;
        double mod;
        if (overrideRarityMod > 0)
            mod = overrideRarityMod;
        else
        {
            if (stat == Stats.damage || stat == Stats.block)
                mod = CustomFunx.GetEquipDamageBlockRarityAdjust(rarity);
            else
                mod = CustomFunx.GetEquipStatPropRarityMod(rarity);
        }

        // statsBonus and the crafting factor apply only to crafted items. For example, 3 crafts at
        // blacksmith level 4 give a base of 5, and 5^0.075 is about 1.128.
        if (timesCrafted > 0)
            return this.perLevelInc * mod * statsBonus * System.Math.Pow(timesCrafted + (GM.blacksmithMgr.blacksmithFeature.level / 2d), 0.075);
        else
            return this.perLevelInc * mod;

    }

    public double GetPossibleValue(GameManager GM, ItemData data, Rarity rarity, double level, double timesCrafted = 0d, bool rerolled = false, 
        double statsBonus = 1d, double overrideRarityMod = 0d, bool low = false, bool high = false)
    {
        double newPer = GetPerLevelValue(GM, rarity, timesCrafted, statsBonus, overrideRarityMod);
        double newFloor = this.startFloor;
        double newCeil = this.startCeiling;

        if (timesCrafted > 0)
        {
            // To increaes stats, we multiply the floor and ceiling by the timesCrafted times the blacksmith level, with the multiplier increasing
            if (this.startFloor >= 0)
                newFloor *= System.Math.Pow(timesCrafted + (GM.blacksmithMgr.blacksmithFeature.level / 2d), 0.05);
            else
                newFloor /= System.Math.Pow(timesCrafted + (GM.blacksmithMgr.blacksmithFeature.level / 2d), 0.05);

            if (this.startCeiling >= 0)
                newCeil *= System.Math.Pow(timesCrafted + (GM.blacksmithMgr.blacksmithFeature.level / 2d), 0.1);
            else
                newCeil /= System.Math.Pow(timesCrafted + (GM.blacksmithMgr.blacksmithFeature.level / 2d), 0.1);
        }

        // These early returns give only the crafted bounds, with no reroll or level scaling.
        if (low)
            return newFloor;

        if (high)
            return newCeil;

        // Dividing the gap raises the floor toward the ceiling. Floor 2, ceiling 10 and a boost of
        // 2 give a floor of 6.
        if (rerolled)
        {
            double diff = newCeil - newFloor;
            if (diff > 0)
                diff /= GM.blacksmithMgr.rerollQualityBoost;
            newFloor = newCeil - diff;
        }

        // Levels past twice the item's level grow sub-linearly. At item level 10 and level 36, the
        // extra 16 becomes 16^0.825, about 9.85, for an effective level of about 29.85.
        if (level < 0)
            level = 0;
        else if (level > data.level * 2)
        {
            double extra = level - (data.level * 2);
            extra = System.Math.Pow(extra, 0.825);
            level = (data.level * 2) + extra;
        }

        // Both bounds shift by the same amount, so the range keeps its width.
        newFloor += newPer * level;
        newCeil += newPer * level;

        return CustomFunx.WeightedRange(newFloor, newCeil, 1.125);
    }




}

[System.Serializable]
public class EquipMod
{
    public Stats stat;
    public ModType type;
    // The generated amount - no need for random as that is calculated at the creation of the item base == it's generated only once (with some exceptions like reinforcement)


    public double amount;

    public EquipMod()
    {
    
    }

    /// <summary>
    /// Uses only the base ceiling and the general rarity mod, with no level, crafting or
    /// damage/block adjustment. It returns 0 when ItemData has no matching entry.
    /// </summary>
    public double GetMaxPossibleValue(Rarity rarity, ItemData data)
    {
        EquipModData em = data.GetEquipModData(this.stat, this.type);
        
        if(em == null)
            return 0;
        
        double mod = CustomFunx.GetEquipStatPropRarityMod(rarity);

        return mod * em.startCeiling;
    }

    public double GetMinPossibleValue(Rarity rarity, ItemData data)
    {
        EquipModData em = data.GetEquipModData(this.stat, this.type);

        if(em == null)
            return 0;
        
        double mod = CustomFunx.GetEquipStatPropRarityMod(rarity);

        return mod * em.startFloor;
    }


    public double BlacksmithEnhanceThis(ItemData data, Rarity rarity, double enhanceBoost)
    {
        double max = GetMaxPossibleValue(rarity, data);
        // Each enhance adds about a seventh of the bounds' width, times enhanceBoost, with ±5%
        // jitter.
        double diff = (max - GetMinPossibleValue(rarity, data)) / 7 * enhanceBoost * CustomFunx.GetRandomNumber(0.95d, 1.05d);
        // Once a gain would come within 0.05 of the cap, the amount snaps to max and the method
        // returns the change actually made. With bounds 0 to 14 and boost 1, a gain of about 2 on
        // 12.5 sets 14 and returns 1.5.
        if (diff + amount > max - 0.05)
        {
            double actualDiff = max - amount;
            this.amount = max;
            return actualDiff;
        }
        else
            this.amount += diff;

        return diff;
    }

}
