/*
 * Holds a store's saved state: the goods for sale, the storage stacks, the brewers and distillers,
 * and the per-upgrade levels and bought points. Upgrade levels feed GetUpgradeValue, which scales
 * restock time, storage capacity, and stock quantity and quality. GameManager supplies the global
 * modifiers, and its apothecary manager supplies the feature level and the point costs.
 * DecrementRestockTime runs the restock cycle: once the timer reaches zero, RestockStore refills
 * itemStock and resets the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Apothecary
{
    public List<ItemStock> itemStock = new List<ItemStock>(); //what the store has for sale
    public List<ItemStock> storage = new List<ItemStock>();
    public List<Brewer> brewers = new List<Brewer>();
    public List<Distiller> distillers = new List<Distiller>();
    /// <summary>
    /// Nine levels, one per GetUpgradeValue case 0-8; index 4 also sets the storage stack size.
    /// </summary>
    public List<int> upgradeLevels = new List<int>();
    /// <summary>
    /// Seven entries, whose index maps to a paying resource through GetUpgPointResTypeCost.
    /// </summary>
    public List<int> boughtUpgradePoints = new List<int>();
    /// <summary>
    /// Counts down by each duration passed to DecrementRestockTime and is refilled by RestockStore.
    /// </summary>
    public float stockResetTimer;
    public bool confirmPurchases = true;

    public Apothecary()
    {
        for (int i = 0; i < 9; i++) { upgradeLevels.Add(0); }
        for (int i = 0; i < 7; i++) { boughtUpgradePoints.Add(0); }

        // UnlockNextBrewer and UnlockNextDistiller unlock these in list order.
        brewers.Add(new Brewer(true));
        brewers.Add(new Brewer(false));

        for (int i = 0; i < 4; i++) { distillers.Add(new Distiller(false)); }
    }

    public List<int> BuildStorageIdList()
    {
        // Each item ID appears once, in order of first appearance.
        return storage.Select(stock => stock.itemID).Distinct().ToList();
    }

    public void BuyUpgradePoint(int which)
    {
        boughtUpgradePoints[which]++;
    }

    public int CalculateAvailableUpgradePoints(GameManager GM, GameFeature apothecaryFeature)
    {
        // Earned points are the feature level plus the flat global bonus plus every bought point.
        int total = apothecaryFeature.level + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.apothUpgradePoints, true, ModType.flat));
        foreach (int bought in boughtUpgradePoints) { total += bought; }

        int spent = 0;
        foreach (int level in upgradeLevels)
        {
            // Each upgrade at level L costs the sum of the per-level costs for 0 through L-1, so
            // level 3 charges the costs for 0, 1 and 2.
            for (int i = 0; i < level; i++) { spent += GM.apothecaryMgr.CalculateUpgradesUpgradePointCost(i); }
        }
        return total - spent;
    }

    public float CalculateStockResetTime(GameManager GM, bool nextLevel)
    {
        double speed = GM.GetGlobalModValue(GlobalModTypes.apothRestockSpeed, true, ModType.mult) * GetUpgradeValue(2, nextLevel);
        // A base of 14400 is divided by the speed multiplier: with a global modifier of 1 and
        // level 2, the speed is 1.2, giving 12000.
        return (float)(14400 / speed);
    }

    public void DecrementRestockTime(float duration, GameManager GM)
    {
        stockResetTimer -= duration;
        // Overshoot below zero is discarded, because RestockStore sets the timer back to a full
        // period.
        if (stockResetTimer <= 0)
        {
            RestockStore(GM);
            GM.apothecaryMgr.UpdateStoreStock();
        }
    }

    public Distiller FindAvailableDistiller()
    {
        // A distiller is free when it is unlocked and both of its item IDs are 0. Returns null if
        // none qualifies.
        return distillers.Find(distiller => distiller.unlocked && distiller.sourceItemID == 0 && distiller.targetItemID == 0);
    }

    public ItemStock GetItemStock(int itemID, int quantity)
    {
        // An exact match on ID and quantity wins; otherwise the first stock with that ID is used.
        // Returns null if the ID is absent.
        ItemStock stock = itemStock.Find(s => s.itemID == itemID && s.quantity == quantity);
        if (stock == null) { stock = itemStock.Find(s => s.itemID == itemID); }
        return stock;
    }

    public int GetMaxStorageStacks(GameManager GM, bool nextLevel)
    {
        // At level 2 the base is 14 slots, and with a modifier of 1.5 the floor of 21 is 21.
        return Convert.ToInt32(Math.Floor(GetUpgradeValue(4, nextLevel) * GM.GetGlobalModValue(GlobalModTypes.apothStorgeSpace, true, ModType.mult)));
    }

    public int GetMaxStorageStackSize(GameManager GM, bool nextLevel)
    {
        // nextLevel previews the next upgrade; level 2 gives 150 per stack.
        int level = upgradeLevels[4] + (nextLevel ? 1 : 0);
        return 100 + 25 * level;
    }

    public int GetPurchaseSlotMax(GameManager GM)
    {
        // Integer division halves the feature level, so level 50 gives 37, which is capped to 36.
        int slots = 12 + GM.apothecaryMgr.apothecaryFeature.level / 2;
        if (slots > 36) { slots = 36; }
        return slots;
    }

    public List<ItemStock> GetStoredItemList(int itemID)
    {
        return storage.FindAll(stock => stock.itemID == itemID);
    }

    public int GetStoredQty(int itemID)
    {
        int total = 0;
        foreach (ItemStock stock in GetStoredItemList(itemID)) { total += stock.quantity; }
        return total;
    }

    public ResourceType GetUpgPointResTypeCost(int which)
    {
        switch (which)
        {
            case 0: return ResourceType.marketCredits;
            case 1: return ResourceType.mullets;
            case 2: return ResourceType.mullets2;
            case 3: return ResourceType.mullets3;
            case 4: return ResourceType.mullets4;
            case 5: return ResourceType.mullets5;
            // Any index outside 0-5 falls through to this last resource.
            default: return ResourceType.mullets6;
        }
    }

    public double GetUpgradeValue(int which, bool nextLevel)
    {
        // nextLevel adds one level, so the UI can show the value after buying the upgrade.
        int level = upgradeLevels[which] + (nextLevel ? 1 : 0);
        switch (which)
        {
            case 0: return 1 + 0.1 * level;             //stock quantity
            case 1: return 1 + 0.05 * level;            //stock quality
            case 2: return 1 + 0.1 * level;             //restock speed
            case 3: return 1 + 0.1 * level;             //credit bonus
            case 4: return 10 + 2 * level;              //storage slots
            // Each level compounds a 5% reduction, so level 2 gives 0.9025.
            case 5: return Math.Pow(0.95, level);       //storage cost
            case 6: return 1 + 0.1 * level;             //brew speed
            case 7: return 1 + 0.05 * level;            //distill efficiency
            case 8: return 1 + 0.1 * level;             //distill speed
            default: return 1;
        }
    }

    public int HowManyCanBeStored(int itemID, GameManager GM)
    {
        int maxStackSize = GetMaxStorageStackSize(GM, false);
        int room = 0;
        foreach (ItemStock stock in GetStoredItemList(itemID))
        {
            // With stacks of 80 and 100, a maximum of 100 and 2 free slots, room is 20 + 200 =
            // 220.
            if (stock.quantity < maxStackSize) { room += maxStackSize - stock.quantity; }
        }
        int freeStacks = GetMaxStorageStacks(GM, false) - storage.Count;
        // The guard keeps an over-full storage from subtracting room.
        if (freeStacks > 0) { room += freeStacks * maxStackSize; }
        return room;
    }

    public int HowManyInStorage()
    {
        int total = 0;
        foreach (ItemStock stock in storage) { total += stock.quantity; }
        return total;
    }

    public int HowManyUnlockedDistillers()
    {
        return distillers.Count(distiller => distiller.unlocked);
    }

    public void RemoveItemFromStorage(int itemID, int quantity)
    {
        List<ItemStock> stacks = GetStoredItemList(itemID);
        // Stacks are drained from the last to the first and emptied ones are removed from storage.
        // Asking for more than is stored just empties every stack.
        for (int i = stacks.Count - 1; i >= 0 && quantity > 0; i--)
        {
            int taken = Math.Min(stacks[i].quantity, quantity);
            stacks[i].quantity -= taken;
            quantity -= taken;
            if (stacks[i].quantity <= 0) { storage.Remove(stacks[i]); }
        }
    }

    public void RestockStore(GameManager GM)
    {
        itemStock.Clear();

        double stockQuality = GM.GetGlobalModValue(GlobalModTypes.apothStockQty, true, ModType.mult) * GetUpgradeValue(1, false);
        double stockQuantity = GM.GetGlobalModValue(GlobalModTypes.apothStockQty, false, ModType.mult) * GetUpgradeValue(0, false);
        // At feature level 10 with a quality of 1.1, items up to level 16.5 qualify.
        double maxLevel = (5 + GM.apothecaryMgr.apothecaryFeature.level) * stockQuality;
        List<int> ids = ItemData.GetUsableItemList(1, maxLevel);
        // With no eligible items, the store stays empty but the timer is still reset.
        if (ids.Count > 0)
        {
            int slots = GetPurchaseSlotMax(GM);
            for (int i = 0; i < slots; i++)
            {
                // Each slot draws independently, so the same item can fill several slots.
                ItemData data = new ItemData(ids.GetRandomItemInList());
                // A roll of 10 with a quantity multiplier of 1.25 gives 12.5, which rounds up to
                // 13.
                int qty = Convert.ToInt32(Math.Ceiling(CustomFunx.GetRandomNumber(5, 20) * stockQuantity));
                itemStock.Add(new ItemStock(data.id, qty, data.baseValue));
            }
        }

        stockResetTimer = CalculateStockResetTime(GM, false);
    }

    public void StoreItem(ItemStock stock, GameManager GM)
    {
        int maxStackSize = GetMaxStorageStackSize(GM, false);
        int toStore = stock.quantity;

        // Partial stacks of the same item are topped up before any new stack is opened.
        foreach (ItemStock stored in GetStoredItemList(stock.itemID))
        {
            if (toStore <= 0) { break; }
            int room = maxStackSize - stored.quantity;
            if (room <= 0) { continue; }
            int added = Math.Min(room, toStore);
            stored.quantity += added;
            toStore -= added;
        }

        int maxStacks = GetMaxStorageStacks(GM, false);
        // Whatever exceeds the stack count limit is not stored; HowManyCanBeStored computes this
        // same capacity beforehand.
        while (toStore > 0 && storage.Count < maxStacks)
        {
            int added = Math.Min(maxStackSize, toStore);
            storage.Add(new ItemStock(stock.itemID, added, stock.cost));
            toStore -= added;
        }
    }

    public void UnlockNextBrewer(GameManager GM)
    {
        // Does nothing once every brewer is unlocked.
        Brewer brewer = brewers.Find(b => !b.unlocked);
        if (brewer != null) { brewer.unlocked = true; }
    }

    public void UnlockNextDistiller(GameManager GM)
    {
        Distiller distiller = distillers.Find(d => !d.unlocked);
        if (distiller != null) { distiller.unlocked = true; }
    }

    public void UpgradeApothecary(int which)
    {
        // The raised level is charged on the next CalculateAvailableUpgradePoints call rather than
        // being deducted here.
        upgradeLevels[which]++;
    }
}
