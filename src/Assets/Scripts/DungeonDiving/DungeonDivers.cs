/*
 * Holds the hero dive instances and the bought diver upgrades, and works out upgrade point totals
 * and the diver cap, which it writes into GM.dungeonDiverMgr. Additive and multiplicative upgrade
 * bonuses are kept apart by the upgrade's mod type. Earned points come from four base sources plus
 * a global-mod share, and spent points are summed from the upgrades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DungeonDivers
{
    public List<DiveInstance> diveInstances = new List<DiveInstance>();
    public List<DiverUpgrade> diverUpgrades = new List<DiverUpgrade>();
    public int passivePoints;
    public int talentPoints;
    public float resetUpgradesTimer;
    public bool confirmUpgrades = true;

    public DungeonDivers()
    {
    }

    /// <summary>
    /// Sums every matching upgrade whose mod type is not mult, skipping upgrades without data. It
    /// returns 0 when none match.
    /// </summary>
    public double CalculateAddBonus(GlobalModTypes type)
    {
        double bonus = 0;
        foreach (DiverUpgrade upgrade in diverUpgrades)
        {
            if (upgrade.GetData() != null && upgrade.data.upgradeType == type && upgrade.data.modType != ModType.mult)
            {
                bonus += upgrade.GetValue();
            }
        }
        return bonus;
    }

    /// <summary>
    /// Starts at 1 and multiplies in only the mult-type upgrades, so no matches gives a neutral 1.
    /// </summary>
    public double CalculateMultBonus(GlobalModTypes type, GameManager GM)
    {
        double bonus = 1;
        foreach (DiverUpgrade upgrade in diverUpgrades)
        {
            if (upgrade.GetData() != null && upgrade.data.upgradeType == type && upgrade.data.modType == ModType.mult)
            {
                bonus *= upgrade.GetValue();
            }
        }
        return bonus;
    }

    /// <summary>
    /// Points come from the diving feature level, the divers' own bonus points, dive completions and the diver's den, boosted by global bonuses
    /// </summary>
    public void CalculateEarnedUpgradePoints(GameManager GM)
    {
        DungeonDiverMgr mgr = GM.dungeonDiverMgr;
        mgr.pointsFromFeature = GM.player.GetFeature(Feature.dungeonDiving).level;
        mgr.pointsFromHeroes = passivePoints + talentPoints;

        double completionPoints = 0;
        foreach (Dungeon dungeon in GM.player.maps.dungeons)
        {
            completionPoints += dungeon.metrics.GetMetricValue(MetricType.diveCompletions) * dungeon.GetData().pointsPerCompletion;
        }
        // Fractional points are summed over all dungeons before flooring, so two dungeons at 0.5
        // each still give 1 point.
        mgr.pointsFromCompletions = Convert.ToInt32(Math.Floor(completionPoints));
        // A negative building level counts as 0.
        mgr.pointsFromBuilding = Math.Max(0, mgr.GetDiverBuilding().level);

        int basePoints = mgr.pointsFromFeature + mgr.pointsFromHeroes + mgr.pointsFromCompletions + mgr.pointsFromBuilding;
        // The mult value minus 1 is only the extra share: 20 base points with a 1.25 mult give
        // floor(20 × 0.25) = 5, so 25 are earned.
        mgr.pointsFromGlobalMod = Convert.ToInt32(Math.Floor(basePoints * (GM.GetGlobalModValue(GlobalModTypes.diveUpgPoints, true, ModType.mult) - 1)));
        mgr.earnedUpgPoints = basePoints + mgr.pointsFromGlobalMod;
    }

    public void CalculateMaxDivers(GameManager GM)
    {
        // One diver is always allowed, plus the additive numDivers bonus converted to an int: a
        // bonus of 2 gives 3 divers.
        GM.dungeonDiverMgr.maxDivers = 1 + Convert.ToInt32(CalculateAddBonus(GlobalModTypes.numDivers));
    }

    public void CalculateSpentUpgradePoints(GameManager GM)
    {
        int spent = 0;
        foreach (DiverUpgrade upgrade in diverUpgrades)
        {
            spent += upgrade.DetermineSpentPoints();
        }
        GM.dungeonDiverMgr.usedUpgPoints = spent;
    }

    public DiverUpgrade GetDiverUpgrade(int id)
    {
        // Lookup creates and stores an upgrade on first use, so asking for an unknown id grows
        // diverUpgrades.
        DiverUpgrade upgrade = diverUpgrades.Find(upg => upg.id == id);
        if (upgrade == null)
        {
            upgrade = new DiverUpgrade(id);
            diverUpgrades.Add(upgrade);
        }
        return upgrade;
    }

    public DiveInstance GetHeroDiveInstance(Hero hero)
    {
        // Returns null when the hero has no dive.
        return diveInstances.Find(dive => dive.heroID == hero.id);
    }

    public DiveInstance GetRandomDive()
    {
        if (diveInstances.Count == 0)
        {
            return null;
        }
        return CustomFunx.GetRandomItemInList(diveInstances);
    }
}
