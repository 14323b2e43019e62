/*
 * Holds the saved state of one upgrade, namely its id, level, unlock flag and computed value, and
 * takes the FeatureUpgradeData it depends on as a parameter on each call instead of storing it.
 * Upgrade and ResetUpgrade change the level and then rebuild value through UpdateValue, while
 * GetFormattedBonus and PointsConsumed read that level and value.
 */
using System;
using UnityEngine;

[Serializable]
public class FeatureUpgrade
{
    public int id;
    public int level;
    public bool unlocked = false;
    public float value = 1.0f;

    public FeatureUpgrade() { }

    public FeatureUpgrade(FeatureUpgradeData data)
    {
        id = data.id;
        
        // An upgrade with no required unlock nodes starts unlocked.
        if(data.unlockNodeRequired.Count == 0) unlocked = true;
        else unlocked = false;

        // value starts at the identity for its mod type: 1 for mult, 0 for anything else.
        if(data.modType == ModType.mult)
        {
            value = 1.0f;
        }
        else
        {
            value = 0.0f;
        }
    }

    public string GetFormattedBonus(FeatureUpgradeData data)
    {
        if(data.maxLevel == 1) //Its a specialty upgrade
        {
            if(level == 0) return "Locked";
            return "Unlocked";
        }
        if(data.displayType == UpgradeDisplayType.percent)
        {
            if(data.modType == ModType.add)
            {
                return DisplayConversions.Percentage(value);
            }
            // A mult value of 1.21 passes 0.21 to Percentage.
            return DisplayConversions.Percentage(value - 1);
        }
        else
        {
            return data.displayType switch
            {
                UpgradeDisplayType.flat => value.ToString("n0"),
                UpgradeDisplayType.flatDecimal1 => value.ToString("n1"),
                UpgradeDisplayType.flatDecimal2 => value.ToString("n2"),
                UpgradeDisplayType.percentDecimal1 => DisplayConversions.Percentage(value - 1, 1),
                UpgradeDisplayType.xMultiplier =>DisplayConversions.Xmult(value, 2),
                UpgradeDisplayType.time => DisplayConversions.FormatTime_D_H_M_S((double)value,2),
                UpgradeDisplayType.reduxPercent => DisplayConversions.Percentage(1 / value, 1),
                _ => value.ToString(),
            };
        }
    }

    public int PointsConsumed(FeatureUpgradeData data)
    {
        int cost = 0;

        if(level == 0) return 0;
        
        for(int i = 0; i < level; i++)
        {

            switch(data.costIncreaseType)
            {
                case IncreaseType.additive:                    
                    cost += System.Convert.ToInt32(Math.Round(data.startCost + (level * data.perLvlCostIncrease)));
                    break;

                case IncreaseType.multiplicative:                    
                    // Example: startCost 10, factor 1.5, level 3 sums 10, 15 and Math.Round(22.5)
                    // = 22 under its default to-even rounding, for 47.
                    cost += System.Convert.ToInt32(Math.Round(data.startCost * Math.Pow(data.perLvlCostIncrease, (float)i)));
                    break;                
            }

        }

        return cost;
    }

    public void ResetUpgrade(FeatureUpgradeData data)
    {
        // Permanent upgrades keep their level and value across resets.
        if(data.permanent) return;

        level = 0;

        if(data.unlockNodeRequired.Count == 0) unlocked = true;
        else unlocked = false;
        
        UpdateValue(data);
    }

    /// <summary>
    /// Recomputes value from the identity on each call, so it never compounds across calls;
    /// additive with 0.1 per level, decay 0.5 and level 3 gives 0 + 0.1 + 0.05 + 0.025 = 0.175.
    /// </summary>
    public float UpdateValue(FeatureUpgradeData data)
    {
        if(data.modType == ModType.add) value = 0;
        else value = 1;

        float perLevel = data.valuePerLevel;

        for(int i = 0; i < level; i++)
        {            
            switch(data.bonusIncreaseType)
            {
                case IncreaseType.additive:                    
                    value = value + perLevel;
                    break;

                case IncreaseType.multiplicative:                    
                    value = value * perLevel;
                    break;

                case IncreaseType.exponential: 
                    value = Mathf.Pow(value, perLevel); 
                    break;
            }

            // A perLevelDecay of 1 keeps every level's step equal.
            perLevel *= data.perLevelDecay;
        }
        return value;
    }

    public void Unlock()
    {
        unlocked = true;
    }

    public void Upgrade(FeatureUpgradeData data)
    {
        // A maxLevel of 0 means the level has no cap.
        if(level >= data.maxLevel && data.maxLevel != 0)
        {
            return;
        }
        else
        {
            level++;
        }

        UpdateValue(data);
    }

}
