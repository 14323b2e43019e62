/*
 * Holds the player's relic collection and the relic upgrade grid as serialized save state, and
 * answers questions about both. UnlockRelic adds relics and refuses duplicates. GetFeatureUpgrade
 * creates an upgrade on demand the first time it is looked up. Upgrade points are the points
 * earned from the relics feature level minus the levels already spent. ResetUpgrades resets every
 * stored upgrade and restarts the grid timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Reliquary
{
    public List<Relic> relics = new List<Relic>();
    public List<FeatureUpgrade> relicUpgrades = new List<FeatureUpgrade>();
    public float upgradeGridResetTimer = (float)604800;
    public bool confirmActions = true;
    public bool confirmUpgrades = true;

    public Reliquary() { }

    //number of pedestals a relic can be activated on
    public int ConfirmActiveSlots(GameManager GM)
    {
        // Integer division gives one extra slot per ten feature levels, capped at the relic
        // manager's pedestal count. For example, level 25 gives 1 + 2 = 3, which is cut to 2 if
        // only two pedestals exist.
        int slots = 1 + GM.player.GetFeature(Feature.relics).level / 10;
        if (slots > GM.relicMgr.activeSlots.Length) slots = GM.relicMgr.activeSlots.Length;
        return slots;
    }

    public List<Relic> GetActiveRelics(GameManager GM)
    {
        return relics.FindAll(relic => relic.active);
    }

    public int GetAvailableUpgPoints(GameManager GM, GameFeature relicFeature)
    {
        // Earned points are the feature level, plus one per five levels, plus a global flat bonus.
        // For example, level 12 with no bonus earns 12 + 2 = 14. Each upgrade's level is then
        // subtracted, and the result is not clamped at zero.
        int total = relicFeature.level + relicFeature.level / 5 + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.relicUpgPoints, true, ModType.flat));
        foreach (FeatureUpgrade upgrade in relicUpgrades)
        {
            total -= upgrade.level;
        }
        return total;
    }

    public FeatureUpgrade GetFeatureUpgrade(int id)
    {
        // A lookup that misses creates and stores the upgrade, so even a read can grow
        // relicUpgrades. GetFeatureUpgradeValue goes through here too.
        FeatureUpgrade localUpgrade = relicUpgrades.Find(upg => upg.id == id);

        //If player doesn't have this upgrade in the list, they haven't upgraded it at all.  Add it at level 0.
        if (localUpgrade == null)
        {
            localUpgrade = new FeatureUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.relics, id));
            relicUpgrades.Add(localUpgrade);
        }

        return localUpgrade;
    }

    public double GetFeatureUpgradeValue(int id)
    {
        return GetFeatureUpgrade(id).UpdateValue(FeatureUpgradeData.GetFeatureUpgradeData(Feature.relics, id));
    }

    public float GetHighestActivationTime()
    {
        // Max throws on an empty sequence, hence the Count checks in these three methods. Sum
        // needs no such check because it gives 0 on an empty list.
        return relics.Count == 0 ? 0 : relics.Max(relic => relic.totalActivatedTime);
    }

    public float GetHighestCurrentActivationTime()
    {
        return relics.Count == 0 ? 0 : relics.Max(relic => relic.currentActivatedTime);
    }

    public int GetHighestTriggerTotal()
    {
        return relics.Count == 0 ? 0 : relics.Max(relic => relic.triggers);
    }

    public Relic GetRelic(int id)
    {
        return relics.Find(relic => relic.id == id);
    }

    public int GetTotalRelicLevels()
    {
        return relics.Sum(relic => relic.level);
    }

    public void ResetUpgrades()
    {
        foreach (FeatureUpgrade upgrade in relicUpgrades)
        {
            upgrade.ResetUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.relics, upgrade.id));
        }
        // Set back to the same starting value as the field initializer.
        upgradeGridResetTimer = (float)604800;
    }

    public int TotalTriggers()
    {
        return relics.Sum(relic => relic.triggers);
    }

    //id 0 unlocks the next relic not yet found; returns null when there is none
    public Relic UnlockRelic(int id = 0)
    {
        // With no id, the first display-list id not yet owned is taken: owning 1 and 2 gives 3,
        // and null means every listed relic is owned. An explicit id is checked only against
        // ownership, not against the display list.
        if (id == 0)
        {
            foreach (int relicId in RelicDB.GetRelicDisplayList())
            {
                if (GetRelic(relicId) == null)
                {
                    id = relicId;
                    break;
                }
            }
            if (id == 0) return null;
        }
        else if (GetRelic(id) != null)
        {
            return null;
        }

        Relic relic = new Relic(id);
        relics.Add(relic);
        return relic;
    }
}
