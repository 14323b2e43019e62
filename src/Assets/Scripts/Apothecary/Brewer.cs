/*
 * Tracks one brewing job: Brew adds progress capped at totalToBrew, and ResetAfterColleciton
 * zeroes the job for the next one.
 */
using System;

[Serializable]
public class Brewer
{
    public bool unlocked;
    public int itemBrewing;
    public int totalToBrew;
    public double brewedQty;

    public Brewer() { }

    public Brewer(bool unlocked)
    {
        this.unlocked = unlocked;
    }

    public void Brew(double amount)
    {
        brewedQty += amount;
        // Clamp keeps progress at the target, e.g. total 10, brewed 9.5, Brew(2) leaves 10.
        if (brewedQty > totalToBrew)
        {
            brewedQty = totalToBrew;
        }
    }

    public void ResetAfterColleciton()
    {
        itemBrewing = 0;
        totalToBrew = 0;
        brewedQty = 0;
    }
}
