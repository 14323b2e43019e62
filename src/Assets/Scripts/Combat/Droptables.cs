/*
 * A list of Drop entries with several ways to roll them: per enemy, for many kills at once, one
 * rare enemy, or a uniform or weighted pick. The per-enemy and mass rolls choose each entry's
 * chance modifier by item type through ChanceModFor. Results are new Drop objects, so rolling
 * never changes the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Droptables
{
    public List<Drop> drops = new List<Drop>();

    public void AddDrop(int itemID, double dropChance, int quantity = 1, bool unique = false)
    {
        drops.Add(new Drop(itemID, dropChance, quantity, unique));
    }

    public List<Drop> DetermineMassDrops(double matChanceMod, double equipChanceMod, double usableChanceMod, int kills)
    {
        List<Drop> results = new List<Drop>();
        foreach (Drop drop in drops)
        {
            int qty = drop.CheckForMassMatDrops(ChanceModFor(drop.itemID, matChanceMod, equipChanceMod, usableChanceMod), kills);
            // Entries with a count of zero are left out; the ones kept carry the count as quantity
            // and a chance of 0.
            if (qty > 0)
                results.Add(new Drop(drop.itemID, 0, qty));
        }
        return results;
    }

    /// <summary>
    /// Parameters come in usable, material, equipment order, unlike DetermineMassDrops.
    /// </summary>
    public List<Drop> DeterminePerEnemyDrops(double usableChanceMod, double matChanceMod, double equipChanceMod)
    {
        List<Drop> results = new List<Drop>();
        foreach (Drop drop in drops)
        {
            if (drop.CheckForDrop(ChanceModFor(drop.itemID, matChanceMod, equipChanceMod, usableChanceMod)))
                results.Add(new Drop(drop.itemID, 1, drop.quantity));
        }
        return results;
    }

    public Drop DetermineRandomRareEnemy(double chanceMod)
    {
        // Entries are tried in list order and the first success wins, so earlier entries come
        // first.
        foreach (Drop drop in drops)
        {
            if (drop.CheckForDrop(chanceMod))
                return new Drop(drop.itemID, 1, drop.quantity);
        }
        return null;
    }

    public int GetRandomDrop()
    {
        // An empty table gives 0.
        if (drops.Count == 0) return 0;
        return drops[UnityEngine.Random.Range(0, drops.Count)].itemID;
    }

    public int GetRandomWeightedDrop()
    {
        double total = 0;
        foreach (Drop drop in drops)
            total += drop.dropChance;
        // Weighted by dropChance: with chances 1 and 3, the second entry is picked about three
        // times in four.
        double roll = CustomFunx.GetRandomNumber(0d, total);
        foreach (Drop drop in drops)
        {
            roll -= drop.dropChance;
            if (roll <= 0)
                return drop.itemID;
        }
        // Covers rounding that could leave a tiny positive remainder after the last entry.
        return drops.Count > 0 ? drops[drops.Count - 1].itemID : 0;
    }

    public bool HasSpecificDrop(int itemID)
    {
        return drops.Exists(drop => drop.itemID == itemID);
    }

    double ChanceModFor(int itemID, double matChanceMod, double equipChanceMod, double usableChanceMod)
    {
        // Builds an ItemData only to read its type; weird items share the material modifier, and
        // all other types use the usable one.
        switch (new ItemData(itemID).type)
        {
            case ItemType.equipment: return equipChanceMod;
            case ItemType.material:
            case ItemType.weird: return matChanceMod;
            default: return usableChanceMod;
        }
    }
}
