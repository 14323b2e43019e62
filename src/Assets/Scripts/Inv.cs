/*
 * Serializable store of the player's item lists and per-item metrics, together with the formulas
 * for stack sizes and slot counts. The stack and slot methods read the upgrade levels of building
 * 60 and flat global modifiers through the passed GameManager, and they write their results into
 * its inventory manager. CalculateMaxStackSizes and ConfirmItemSlots therefore have to run before
 * HaveSpace can check against current limits. A metric lookup creates its entry on first access,
 * and the count helpers add up one metric across all entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Inv
{
    public List<Equipment> equipment = new List<Equipment>();
    public List<Item> consumables = new List<Item>();
    public List<Item> materials = new List<Item>();
    public List<Item> weird = new List<Item>();
    public List<Item> advBag = new List<Item>();
    public List<ItemMetrics> itemMetrics = new List<ItemMetrics>();

    public Inv() {}

    #region Space
    public void CalculateMaxStackSizes(GameManager GM)
    {
        // Example: upgrade level 2 and a flat mod of 1 give a stack size of 8, so consumables hold
        // 40 per stack and materials 80.
        int stackSize = CalculateStackSize(GM, 0);
        GM.inventoryMgr.maxBagStackSize = stackSize;
        GM.inventoryMgr.maxConsumeStackSize = stackSize * 5;
        GM.inventoryMgr.maxMatStackSize = stackSize * 10;
    }

    public int CalculateNextLevelStackSize(GameManager GM)
    {
        // The same formula with one extra level, which previews the stack size after the next
        // upgrade.
        return CalculateStackSize(GM, 1);
    }

    public void ConfirmItemSlots(GameManager GM, bool equipmentSlots = true, bool materialSlots = true, bool bagSlots = true, bool consumableSlots = true)
    {
        // Example: upgrade level 3 with no flat mod gives 24 + 6 = 30 equipment slots; bag and
        // consumable slots add one per level of their upgrade instead of two.
        if (equipmentSlots)
            GM.inventoryMgr.invEquipSize = 24 + 2 * InventoryUpgradeLevel(GM, 2) + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.equipmentSlot, false, ModType.flat));
        if (materialSlots)
            GM.inventoryMgr.invMaterialSize = 20 + 2 * InventoryUpgradeLevel(GM, 4) + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.materialSlot, false, ModType.flat) + GM.player.bazaar.GetUpgradeValue(7));
        if (bagSlots)
            GM.inventoryMgr.invBagSize = 4 + InventoryUpgradeLevel(GM, 3) + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.exploreBagSlot, false, ModType.flat));
        if (consumableSlots)
            GM.inventoryMgr.invConsumableSize = 10 + InventoryUpgradeLevel(GM, 4) + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.consumableSlot, false, ModType.flat));
    }

    public bool HaveSpace(GameManager GM, ItemType type, bool bag, int slotsNeeded)
    {
        // A bag check ignores the item type, and weird items never run out of room.
        if (bag)
            return advBag.Count + slotsNeeded <= GM.inventoryMgr.invBagSize;
        switch (type)
        {
            case ItemType.equipment: return equipment.Count + slotsNeeded <= GM.inventoryMgr.invEquipSize;
            case ItemType.material: return materials.Count + slotsNeeded <= GM.inventoryMgr.invMaterialSize;
            case ItemType.weird: return true;
            default: return consumables.Count + slotsNeeded <= GM.inventoryMgr.invConsumableSize;
        }
    }

    int CalculateStackSize(GameManager GM, int extraLevels)
    {
        return 5 + InventoryUpgradeLevel(GM, 0) + extraLevels + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.itemStackSize, false, ModType.flat));
    }

    int InventoryUpgradeLevel(GameManager GM, int upgradeID)
    {
        // A missing building or upgrade counts as level 0, and negative levels are clamped to 0.
        BuildingUpgrade upgrade = GM.player.fortress.GetBuilding(60)?.GetBuildingUpgrade(upgradeID);
        return upgrade == null ? 0 : Math.Max(0, upgrade.level);
    }
    #endregion

    #region Metrics
    public ItemMetrics GetItemMetrics(int id)
    {
        // An id with no entry gets a new one stored here, so reading metrics can also grow the
        // list.
        ItemMetrics metrics = itemMetrics.Find(m => m.itemID == id);
        if (metrics == null)
        {
            metrics = new ItemMetrics(id);
            itemMetrics.Add(metrics);
        }
        return metrics;
    }

    public double GetBoughtItemCount(GameManager GM, ItemType type)
    {
        // Each entry's item type is found by building an ItemData from its id.
        return itemMetrics.Where(m => new ItemData(m.itemID).type == type).Sum(m => m.GetMetricValue(MetricType.bought));
    }

    public double GetBrewedItemCount(GameManager GM)
    {
        return itemMetrics.Sum(m => m.GetMetricValue(MetricType.brewed));
    }

    public double GetDistilledItemCount(GameManager GM, bool concentrated)
    {
        return itemMetrics.Sum(m => m.GetMetricValue(concentrated ? MetricType.concentrated : MetricType.diluted));
    }

    public int GetNumDiscovered(int percentRequired)
    {
        // Counts the items whose discovery percentage is at least percentRequired.
        return itemMetrics.Count(m => m.GetMetricValue(MetricType.percentDiscovered) >= percentRequired);
    }

    public int GetRerollTotalCount()
    {
        return Convert.ToInt32(itemMetrics.Sum(m => m.GetMetricValue(MetricType.rerolled)));
    }

    public int UniqueMaterialsCount(GameManager GM)
    {
        // Counts distinct ids, so an item split over several stacks counts once.
        return materials.Select(m => m.id).Distinct().Count();
    }
    #endregion

    public Equipment GetUnlockedEquipment(Equipment exclude)
    {
        // Returns the first unlocked piece that is not exclude, or null if there is none.
        return equipment.Find(equip => !equip.locked && equip != exclude);
    }
}
