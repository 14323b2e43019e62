/*
 * One entry of a drop table: an item id, a chance and a quantity, with a single roll and a
 * many-kills roll.
 */
using System;
using UnityEngine;

[Serializable]
public class Drop
{
    public int itemID;
    public double dropChance;
    public int quantity;
    public bool unique;

    public Drop() {}
    public Drop(int itemID, double dropChance, int quantity = 1, bool unique = false)
    {
        this.itemID = itemID;
        this.dropChance = dropChance;
        this.quantity = quantity;
        this.unique = unique;
    }

    public bool CheckForDrop(double chanceModifier)
    {
        return CustomFunx.GetRandomNumber(0d, 1d) < dropChance * chanceModifier;
    }

    public int CheckForMassMatDrops(double chanceModifier, int enemies)
    {
        // An expected 2.3 gives 2 drops plus a 30% chance of a third, and the total is multiplied
        // by quantity.
        double expected = dropChance * chanceModifier * enemies;
        int drops = Convert.ToInt32(Math.Floor(expected));
        if (CustomFunx.GetRandomNumber(0d, 1d) < expected - drops)
            drops++;
        return drops * quantity;
    }
}
