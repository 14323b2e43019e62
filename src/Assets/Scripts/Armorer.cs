/*
 * Keeps the armory shop's stock: a countdown timer triggers ResetStoreStock, which refills
 * equipmentForSale from the armory level and global mods and then reloads the armory manager's
 * slots. GetMaxStockAmount writes the item count into GM.armoryMgr, where ResetStoreStock reads
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Armorer
{
    public List<Equipment> equipmentForSale = new List<Equipment>();
    public List<Equipment> storedEquipment = new List<Equipment>();
    public float stockResetTimer = 14400f;

    public Armorer() {}

    public void DecrementStockResetTimer(GameManager GM, float duration)
    {
        stockResetTimer -= duration;
        if (stockResetTimer <= 0)
            ResetStoreStock(GM);
    }

    public int DetermineStorageSlots(GameManager GM)
    {
        return 10 + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.armorerStorageSpace, false, ModType.flat));
    }

    public void GetMaxStockAmount(GameManager GM, double mod)
    {
        int armoryLevel = GM.player.GetFeature(Feature.armory).level;
        // E.g. armory level 3, no global mod and mod 1 gives (6 + 3 + 0) × 1 = 9 items.
        GM.armoryMgr.maxStockAmount = Convert.ToInt32((6 + armoryLevel + GM.GetGlobalModValue(GlobalModTypes.armorerEquipQty, false, ModType.flat)) * mod);
    }

    public void ResetStoreStock(GameManager GM)
    {
        if (GM.armoryMgr.maxStockAmount <= 0)
            GetMaxStockAmount(GM, 1);
        int armoryLevel = Math.Max(1, GM.player.GetFeature(Feature.armory).level);
        // The level floor of 1 keeps the random ranges valid, and item level caps at 15, e.g.
        // armory level 4 allows item levels 1 to 5.
        double maxItemLevel = Math.Min(15, 1 + armoryLevel);
        equipmentForSale.Clear();
        for (int i = 0; i < GM.armoryMgr.maxStockAmount; i++)
        {
            int id = CustomFunx.GetRandomItemInList(ItemData.GetEquipIdList(1, maxItemLevel));
            equipmentForSale.Add(new Equipment(id, GM, Feature.armory, CustomFunx.GetRandomNumber(1, armoryLevel * 2)));
        }
        // Adds whole 14400 periods until the timer is positive, so one reset absorbs however far
        // it overran; a positive timer is left as is.
        while (stockResetTimer <= 0)
            stockResetTimer += 14400f;
        if (GM.armoryMgr.armorySlots != null && GM.armoryMgr.armorySlots.Length > 0)
            GM.armoryMgr.LoadEquipment();
    }
}
