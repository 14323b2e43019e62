/*
 * Holds one distillation job: LoadDistiller sets the source and target items, Distill moves
 * quantity from source to target, and ResetAfterColleciton clears everything. The ItemData
 * references are not serialized, so LoadData rebuilds them from the saved IDs.
 */
using System;

[Serializable]
public class Distiller
{
    public bool unlocked;
    public int sourceItemID;
    public double sourceItemQty;
    public int targetItemID;
    public double targetItemQty;
    [NonSerialized] public ItemData sourceItemData;
    [NonSerialized] public ItemData targetItemData;

    public Distiller() { }

    public Distiller(bool unlocked)
    {
        this.unlocked = unlocked;
    }

    public void Distill(double sourceUsed, double targetMade)
    {
        sourceItemQty -= sourceUsed;
        // Snaps tiny leftovers from floating-point subtraction to zero, so 1 minus 0.9999995 reads
        // as empty.
        if (sourceItemQty < 0.000001)
        {
            sourceItemQty = 0;
        }
        targetItemQty += targetMade;
    }

    public void LoadData()
    {
        // An ID of 0 or less means no item and leaves the data null.
        sourceItemData = sourceItemID > 0 ? new ItemData(sourceItemID) : null;
        targetItemData = targetItemID > 0 ? new ItemData(targetItemID) : null;
    }

    public void LoadDistiller(int sourceID, int sourceQty, int targetID)
    {
        sourceItemID = sourceID;
        sourceItemQty = sourceQty;
        targetItemID = targetID;
        targetItemQty = 0;
        LoadData();
    }

    public void ResetAfterColleciton()
    {
        sourceItemID = 0;
        sourceItemQty = 0;
        targetItemID = 0;
        targetItemQty = 0;
        LoadData();
    }
}
