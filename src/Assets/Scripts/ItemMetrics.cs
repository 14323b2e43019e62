/*
 * Keeps counters for one item id in a Metrics store and turns salvage, reroll and level-up events
 * on equipment into discovery progress. Each event method bumps its own counter and then calls
 * MakeDiscoveryProgress. That method adds points from DetermineDBprogress, caps percentDiscovered
 * at 100 and counts the rarity seen. It marks the item complete once discovery is full and all ten
 * rarities have been seen. TotalAcquired and TotalConsumed add up counters chosen by item type.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class ItemMetrics
{
    public int itemID;
    public Metrics metrics = new Metrics();

    public ItemMetrics(int id)
    {
        itemID = id;
        // Ids 25 to 30 and id 2 start with craftingUnlocked set to 1, and every other id starts
        // without it.
        if (id >= 25 && id <= 30)
        {
            UnlockCrafting();
        }

        if (id == 2)
        {
            UnlockCrafting();
        }
    }

    public ItemMetrics()
    {
    }

    #region GetSets
    public Metric GetMetric(MetricType type)
    {
        return metrics.GetMetric(type);
    }

    public double GetMetricValue(MetricType type)
    {
        return metrics.GetMetricValue(type);
    }

    public void SetMetricValue(MetricType type, double valueToSet)
    {
        metrics.SetMetricValue(type, valueToSet);
    }

    public double UpdateMetric(MetricType type, double amountChange)
    {
        return metrics.UpdateMetric(type, amountChange);
    }
    #endregion
    #region Helpers

    public void SalvagedItem(Rarity rarity, float blacksmithDiscUpgValue)
    {
        metrics.UpdateMetric(MetricType.salvaged, 1);
        MakeDiscoveryProgress(rarity, blacksmithDiscUpgValue);
    }

    public void RerolledItem(float blacksmithDiscUpgValue, int qty = 1, Rarity rarity = Rarity.crappy)
    {
        // The counter rises by qty, but discovery progress is applied once per call, not once per
        // item.
        metrics.UpdateMetric(MetricType.rerolled, qty);
        MakeDiscoveryProgress(rarity, blacksmithDiscUpgValue, "reroll");
    }

    public int TotalAcquired(ItemType type)
    {
        // Each counter is converted separately. Convert.ToInt32 rounds a double to the nearest
        // integer, with halves going to the even neighbour, so fractional counters can shift the
        // sum.
        int quantity = Convert.ToInt32(metrics.GetMetricValue(MetricType.bought)) +
                    Convert.ToInt32(metrics.GetMetricValue(MetricType.gainCombat)) +
                    Convert.ToInt32(metrics.GetMetricValue(MetricType.gainExped)) +
                    Convert.ToInt32(metrics.GetMetricValue(MetricType.gainRoamer)) +
                    Convert.ToInt32(metrics.GetMetricValue(MetricType.gainOther));
        // Item types other than these three get only the shared sources added above.
        switch (type)
        {
            case ItemType.equipment:
                quantity += Convert.ToInt32(metrics.GetMetricValue(MetricType.crafted));
                break;
            case ItemType.item:
                quantity += Convert.ToInt32(metrics.GetMetricValue(MetricType.brewed)) +
                            Convert.ToInt32(metrics.GetMetricValue(MetricType.concentrated)) +
                            Convert.ToInt32(metrics.GetMetricValue(MetricType.diluted));
                break;
            case ItemType.material:
                quantity += Convert.ToInt32(metrics.GetMetricValue(MetricType.traded));
                break;
        }

        return quantity;
    }

    public int TotalConsumed(ItemType type)
    {
        int quantity = Convert.ToInt32(metrics.GetMetricValue(MetricType.spent));
        // spent counts for every type, and each of the three types listed adds one more counter.
        switch (type)
        {
            case ItemType.equipment:
                quantity += Convert.ToInt32(metrics.GetMetricValue(MetricType.salvaged));
                break;
            case ItemType.item:
                quantity += Convert.ToInt32(metrics.GetMetricValue(MetricType.donated));
                break;
            case ItemType.material:
                 quantity += Convert.ToInt32(metrics.GetMetricValue(MetricType.disposed));
                 break;
        }

        return quantity;
    }

    public void UpgradedItem(float blacksmithDiscUpgValue, Rarity rarity)
    {
        metrics.UpdateMetric(MetricType.levelUp, 1);
        MakeDiscoveryProgress(rarity, blacksmithDiscUpgValue, "levelUp");
    }

    public void UnlockCrafting()
    {
        metrics.SetMetricValue(MetricType.craftingUnlocked, 1);
    }

    public void MakeDiscoveryProgress(Rarity rarity, float blacksmithDiscUpgValue, string function = "salvage")
    {
        // Non-equipment returns here, before the percentage or any rarity counter changes.
        ItemData data = new ItemData(itemID);
        if (data.type != ItemType.equipment)
        {
            return;
        }

        Metric ptDisc = metrics.GetMetric(MetricType.percentDiscovered);
        // Points are added only while the value is below 100, and the clamp below caps it, so 95
        // plus 10 becomes 100.
        if (ptDisc.value < 100)
        {
            ptDisc.UpdateAmount(DetermineDBprogress(rarity, function, blacksmithDiscUpgValue, data));
        }

        if (ptDisc.value >= 100)
        {
            ptDisc.SetValue(100);
        }

        // The rarity counter rises on every call, even after completion, because the complete
        // check comes later.
        switch (rarity)
        {
            case Rarity.crappy:
                metrics.UpdateMetric(MetricType.crappy, 1);
                break;
            case Rarity.common:
                metrics.UpdateMetric(MetricType.common, 1);
                break;
            case Rarity.uncommon:
                metrics.UpdateMetric(MetricType.uncommon, 1);
                break;
            case Rarity.rare:
                metrics.UpdateMetric(MetricType.rare, 1);
                break;
            case Rarity.uber:
                metrics.UpdateMetric(MetricType.uber, 1);
                break;
            case Rarity.epic:
                metrics.UpdateMetric(MetricType.epic, 1);
                break;
            case Rarity.legendary:
                metrics.UpdateMetric(MetricType.legendary, 1);
                break;
            case Rarity.mythic:
                metrics.UpdateMetric(MetricType.mythic, 1);
                break;
            case Rarity.divine:
                metrics.UpdateMetric(MetricType.divine, 1);
                break;
            case Rarity.awesome:
                metrics.UpdateMetric(MetricType.awesome, 1);
                break;

        }

        //check to see if it should be completed
        if (metrics.GetMetricValue(MetricType.complete) >= 1)
        {
            return;
        }

        // Completion needs full discovery plus at least one sighting of each of the ten rarities,
        // and any missing one returns early with complete left unset.
        if (ptDisc.value < 100)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.crappy) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.common) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.uncommon) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.rare) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.uber) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.epic) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.legendary) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.mythic) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.divine) < 1)
        {
            return;
        }

        if (metrics.GetMetricValue(MetricType.awesome) < 1)
        {
            return;
        }

        // Once set, later calls stop at the complete check above.
        metrics.SetMetricValue(MetricType.complete, 1);
    }

    public float DetermineDBprogress(Rarity rarity, string function, float blacksmithDiscUpgValue, ItemData data)
    {
        // Any function string other than levelUp or reroll, including the default salvage, keeps
        // the base of 10.
        float improvement = 10f;
        if (function == "levelUp")
        {
            improvement = 0.33f;
        }
        else if (function == "reroll")
        {
            improvement = 0.1667f;
        }

        // Ids above 8000 get four times the base, so a salvage starts from 40 instead of 10.
        if (itemID > 8000)
            improvement *= 4;
        // Higher item levels slow discovery. At level 10 the divisor is 10^1.2 ≈ 15.85, so a
        // salvage base of 10 becomes about 0.63. A rare multiplier of 1.5 with an upgrade value of
        // 1 then gives about 0.95 points.
        improvement /= Mathf.Pow((float) data.level, 1.2f);

        float result;
        // The multiplier grows with rarity from 0.5 to 6, and a rarity not listed here yields no
        // progress.
        switch (rarity)
        {
            case Rarity.crappy:
                result = 0.5f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.common:
                result = 1f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.uncommon:
                result = 1.2f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.rare:
                result = 1.5f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.uber:
                result = 2f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.epic:
                result = 2.5f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.legendary:
                result = 3f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.mythic:
                result = 4f * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.divine:
                result = 5 * improvement * blacksmithDiscUpgValue;
                break;
            case Rarity.awesome:
                result = 6 * improvement * blacksmithDiscUpgValue;
                break;
            default:
                result = 0f;
                break;
        }
        return result;
    }

    #endregion
}
