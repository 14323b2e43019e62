/*
 * Holds a hero's single passive ability: its type, a numeric strength and how many prestige
 * upgrades it has received. GenerateNewPassive picks a random type allowed for the hero's rarity,
 * then rolls a value within that rarity's range. HeroPassiveData for the current type is cached
 * lazily, and RefreshData rebuilds it. The value is used as a trigger chance, shown in the tooltip
 * and raised by prestige, always capped at the rarity maximum.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class HeroPassive
{
    public HeroPassiveType passiveType;
    public double value;
    public int timesUpgraded = 0;
    [System.NonSerialized]
    public HeroPassiveData data;

    public HeroPassive()
    {

    }

    /// <summary>
    /// The passive fires only for its own type. The value is then compared against
    /// GetRandomNumber(0, 1), so it acts as a chance threshold.
    /// </summary>
    public bool CheckTrigger(HeroPassiveType type)
    {
        if (type != passiveType)
        {
            return false;
        }
        if (CustomFunx.GetRandomNumber(0, 1) < value)
        {
            return true;
        }
        return false;
    }

    public void GenerateNewPassive(Rarity rarity, GameManager GM)
    {
        // Figure out what types are possible
        List<HeroPassiveType> possibles = HeroPassiveData.GeneratePossiblePassivesList(rarity);

        // pick one
        int rando = Random.Range(0, possibles.Count);
        passiveType = possibles[rando];
        
        // figure out the value range
        var data = GetData();
        double lowestValue = data.GetLowestPossibleValue(rarity);
        double highestValue = data.GetHighestPossibleValue(rarity);

        // The value range depends on both the newly chosen type and the rarity.
        this.value = CustomFunx.GetRandomNumberNonScum(GM, lowestValue, highestValue);
    }

    public string GenerateTooltipDisplayString()
    {
        var data = GetData();
        string s = "<smallcaps><size=18><b>" + data.name + "</smallcaps></size></b>\n" + data.desc;
        
        string displayValue = data.upgradeDisplayType switch
        {
            UpgradeDisplayType.flat => value.ToString("n0"),
            UpgradeDisplayType.flatDecimal1 => value.ToString("n1"),
            UpgradeDisplayType.flatDecimal2 => value.ToString("n2"),
            UpgradeDisplayType.percent => (value * 100).ToString("n1") + "%",
            UpgradeDisplayType.xMultiplier => value.ToString("n2") + "x",
            _ => "Turds!"
        };

        // The description marks the value with "**". For example, in percent mode 0.125 becomes
        // "12.5%".
        return s.Replace("**", displayValue);
    }

    public HeroPassiveData GetData()
    {
        if (data != null)
        {
            return data;
        }
        data = HeroPassiveData.GetHeroPassiveData(passiveType);
        return data;
    }

    public HeroPassiveData RefreshData()
    {
        data = HeroPassiveData.GetHeroPassiveData(passiveType);
        return data;
    }

    public void UpgradeViaPrestige(int numTimes, Rarity rarity)
    {
        var data = GetData();
        // The upgrade count is tracked separately from value, so it is kept even when the cap
        // below clamps the value.
        timesUpgraded += numTimes; // tracks to upgrade it self later
        double increasePerLevel = data.GetPerLevelPassiveIncrease(rarity);
        Debug.Log("We're going to upgrade the passive " + numTimes + " times with a " + increasePerLevel + " per level increase - it starts at value: " + value);
        // Example: value 0.10, increase 0.02 and numTimes 3 give 0.16; a maximum of 0.15 then
        // clamps it to 0.15.
        value += increasePerLevel * numTimes;
        if (value > data.GetHighestPossibleValue(rarity))
        {
            value = data.GetHighestPossibleValue(rarity);
        }
        Debug.Log("And ends at value: " + value);
    }


}
