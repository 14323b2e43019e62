using System.Collections.Generic;
using UnityEngine;

public class BuildingUpgradeData
{
    public int upgradeID = 0; // the unique id for the upgrade
    public int maxLevel = 0; // maximum level for upgrade.  must not be above the correct limit!

    public string upgradeName; // name of the upgrade
    public Sprite upgradeImage; // image of the upgrade
    public string upgradeDesc; // description for upgrade shown to player
    public Sprite upgradeEffectImage; // image that represents the effect of the upgrade (to the right of the cost of upgrade window)
    public string upgradeEffectDesc; // description of the upgrade effect for the player (seen to the right of the cost of upgrade window)

    public List<UpgradeCost> upgradeCosts = new List<UpgradeCost>(); // default list items for our upgrade costs

    public CalcUpgradeCost calcUpgradeCost = new CalcUpgradeCost();



    public double effectAmountBase = 0; // starting amount for the effect i.e 1.1 is the effect, where + type  = 1 + 0.1  where  x type is 1 * amount. eventually will be calculated always as 1 * amount but for now, random default addition of 1 is kept.
    public IncreaseType increaseType; // how does the effect impact the building. usually, add, but sometimes may be x.  two different calcuations
    public UpgradeDisplayType upgradeDisplayType; // how does the upgrade display, generic, or project?

    public BuildingUpgradeData(){}

    public void AddUpgradeCost(UpgradeCost cost)
    {
        upgradeCosts.Add(cost);
    }

    // returns the construction time of the building (taken from the first entry of upgrades if its there, or the initial price if not
    public float GetConstructionTime()
    {
        if(upgradeCosts.Count > 0)
            return upgradeCosts[0].timeToComplete;

        return calcUpgradeCost.buildTimeInitial;
    }

    // returns the upgrade cost, or generates one
    public UpgradeCost GetUpgradeCost(int level)
    {
        UpgradeCost cost = upgradeCosts.Find((UpgradeCost cost) => { return cost.level == level; });

        if(cost == null)
            cost = calcUpgradeCost.GenerateUpgradeCost(level);

        return cost;
    }
};
