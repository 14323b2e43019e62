/*
 * Pairs an item ID with a quantity and per-item cost, lazily caching its ItemData.
 */
using System;

[Serializable]
public class ItemStock
{
    public int itemID;
    public int quantity;
    public double cost; //per item
    [NonSerialized] private ItemData data;

    public ItemStock() { }

    public ItemStock(int itemID, int quantity, double cost)
    {
        this.itemID = itemID;
        this.quantity = quantity;
        this.cost = cost;
    }

    public ItemData GetData()
    {
        // Rebuilds the cache when it is missing or when itemID changed after it was built.
        if (data == null || data.id != itemID)
        {
            data = new ItemData(itemID);
        }
        return data;
    }
}
