/*
 * Checks an artifact's upgrade affordability against the player's holdings after ascension
 * discounts, matches colors, and looks up per-level upgrade costs.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ArtifactData
{
    public bool CanAffordUpgrade(GameManager GM, int toWhatLevel, int ascension)
    {
        // Levels above maxLevel are rejected before any cost lookup.
        if (toWhatLevel > maxLevel) return false;
        UpgradeCost cost = GetUpgradeCost(toWhatLevel);
        if (cost == null) return false;

        // Both cost lists are discounted by ascension first, so affordability is judged on reduced
        // amounts.
        List<Resource> discountedResCost = GM.artifactMgr.BuildDiscountedResCostList(cost.resourceCost, ascension);
        List<Item>     discountedCostMats = GM.artifactMgr.BuildDiscountedItemCostList(cost.itemCost, ascension);

        // One unaffordable resource or item fails the whole upgrade.
        foreach (Resource res in discountedResCost)
            if (!GM.player.CanAffordResource(res))
                return false;

        foreach (Item item in discountedCostMats)
            if (!GM.player.CanAffordItem(item, GM, 1d))
                return false;

        return true;
    }

    public bool DoesColorMatch(ArtifactColor checkColor)
    {
        // The all filter matches every artifact, whatever its colors.
        if (checkColor == ArtifactColor.all) return true;
        foreach (var color in colors)
            if (color == checkColor) return true;
        return false;
    }

    public UpgradeCost GetUpgradeCost(int levelToGet)
    {
        // A missing level yields a fresh UpgradeCost, not null; otherwise the first entry with
        // that level is returned.
        if (upgradeCosts.Find(cost => cost.level == levelToGet) == null)
            return new UpgradeCost();
        else
            return upgradeCosts.Find(cost => cost.level == levelToGet);
    }
}
