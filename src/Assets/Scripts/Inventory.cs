/*
 * Manages the item lists held in GM.player.inv: it gains, removes and looks up items, rolls random
 * drops, and runs the equipment and relic compare-and-equip panels. SetUpOnStartup fills the size
 * fields through Inv, and those fields then cap every stack and slot operation. Consumables,
 * materials, weird items and the adventure bag are lists of stacks kept by AddToStacks and
 * RemoveFromStacks, while each equipment piece takes one slot. Most changes end by asking
 * GM.inventoryUI to redraw the affected type. The selected hero and the item being compared are
 * shared state across the compare and relic methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public GameManager GM;

    public int invEquipSize;
    public int invBagSize;
    public int invConsumableSize;
    public int invMaterialSize;
    public int maxBagStackSize;
    public int maxConsumeStackSize;
    public int maxMatStackSize;

    /// <summary>
    /// Set by ShowInventory. While it is null, the equip, unequip and relic-confirm methods return
    /// early and the compare views skip the hero's current gear.
    /// </summary>
    [NonSerialized] public Hero selectedHero;
    [NonSerialized] public Equipment currentCompareEquip;
    [NonSerialized] public Relic currentCompareRelic;
    [NonSerialized] public bool confirmationDone;
    [NonSerialized] public string confirmationMode;
    public CanvasGroup comparePanel;
    public InventorySlot compareNewSlot;
    public InventorySlot compareEquippedSlot;
    public CanvasGroup relicComparePanel;
    public TMP_Text relicCompareText;
    public CanvasGroup relicConfirmPanel;
    public TMP_Text relicConfirmText;

    #region Setup
    public void SetUpOnStartup()
    {
        // Must run before any gain, because AddToStacks uses these fields as its stack and slot
        // caps.
        GM.player.inv.CalculateMaxStackSizes(GM);
        GM.player.inv.ConfirmItemSlots(GM);
        UpdateStackTooltips();
    }

    public void ActivateTab()
    {
        GM.inventoryUI.UpdateUI(ItemType.equipment);
        GM.inventoryUI.UpdateUI(ItemType.item);
        // The call with true is the form this class issues after changes to the adventure bag.
        GM.inventoryUI.UpdateUI(ItemType.item, true);
        GM.inventoryUI.UpdateUI(ItemType.material);
        GM.inventoryUI.UpdateUI(ItemType.weird);
    }

    public void ShowInventory(Hero hero)
    {
        selectedHero = hero;
        ActivateTab();
    }

    public void UpdateStackTooltips()
    {
        GM.inventoryUI.UpdateUI(ItemType.item);
        GM.inventoryUI.UpdateUI(ItemType.item, true);
        GM.inventoryUI.UpdateUI(ItemType.material);
    }
    #endregion

    #region Gain
    public void GainItem(Item item, bool returning, Feature fromWhere, bool offline = false)
    {
        ItemData data = item.GetData();
        ItemMetrics itemMetrics = GM.player.inv.GetItemMetrics(item.id);
        if (data.type == ItemType.equipment)
        {
            // Equipment skips stacking: each gain adds a single piece even if item.quantity is
            // larger, and a fresh piece is built from the id when the item does not convert.
            Equipment equip = item.ConvertToEquipment();
            if (equip == null)
                equip = new Equipment(item.id, GM, fromWhere, 1);
            // Returning items skip auto salvage and the gain metrics, so they are not counted as
            // new gains.
            if (!returning)
            {
                // Auto salvage may use up the piece, and a null result means nothing enters the
                // inventory.
                equip = GM.blacksmithMgr.CheckForAutoSalvage(equip, fromWhere, offline, itemMetrics);
                if (equip == null)
                    return;
                UpdateGainMetric(itemMetrics, fromWhere, 1);
            }
            GM.player.inv.equipment.Add(equip);
            if (!offline) GM.inventoryUI.UpdateUI(ItemType.equipment);
            return;
        }

        int qty = item.quantity;
        // Zero or negative quantities are dropped before any metric is touched.
        if (qty <= 0)
            return;
        if (!returning)
        {
            // Metrics record the full amount gained before auto disposal reduces what is kept.
            UpdateGainMetric(itemMetrics, fromWhere, qty);
            // Example: with setting 2, a max consumable stack of 25, 20 already held and 10
            // gained, 5 are kept and 5 are donated.
            qty = AutoDispose(item.id, data, qty, Convert.ToInt32(itemMetrics.GetMetricValue(MetricType.autoSalvage)));
            if (qty <= 0)
                return;
        }

        //auto deposit: a drop that the adventure bag already holds goes into the bag first
        if (!returning && fromWhere == Feature.adventure && GM.player.GetPurchase(50).purchased > 0 && GM.player.inv.advBag.Exists(stack => stack.id == item.id))
        {
            // Existing bag stacks are topped up and new bag stacks opened while bag slots remain;
            // only what the bag cannot take flows on to the main list below.
            qty = AddToStacks(GM.player.inv.advBag, item.id, qty, maxBagStackSize, invBagSize);
            if (!offline) GM.inventoryUI.UpdateUI(ItemType.item, true);
        }

        // Weird items have no practical slot cap, so their leftover is effectively 0.
        int leftover = AddToStacks(GetList(data.type), item.id, qty, MaxStackSize(data.type), MaxSlots(data.type));
        // Offline gains discard leftovers without a message.
        if (leftover > 0 && !offline)
            GM.PopUpMessage("You had no room for " + leftover + " " + data.name + " so " + CustomFunx.WasOrWere(leftover) + " left behind!");
        if (!offline) GM.inventoryUI.UpdateUI(data.type);
    }

    public void ConsumableDirectToBag(Item item)
    {
        // What the bag cannot hold goes into the consumables list, and anything beyond that is
        // dropped without a message.
        int leftover = AddToStacks(GM.player.inv.advBag, item.id, item.quantity, maxBagStackSize, invBagSize);
        if (leftover > 0)
            AddToStacks(GM.player.inv.consumables, item.id, leftover, maxConsumeStackSize, invConsumableSize);
        GM.inventoryUI.UpdateUI(ItemType.item, true);
        GM.inventoryUI.UpdateUI(ItemType.item);
    }

    public void MoveItemToExploreBag(Item item)
    {
        int leftover = AddToStacks(GM.player.inv.advBag, item.id, item.quantity, maxBagStackSize, invBagSize);
        // Example: with 12 items and room in the bag for 8, moved is 8, so the stack keeps 4 and
        // stays in the list.
        int moved = item.quantity - leftover;
        if (moved <= 0)
        {
            GM.PopUpMessage("Your adventure bag has no room for " + item.GetData().name + "!");
            return;
        }
        item.quantity -= moved;
        // Only an emptied stack is removed, and it is removed from consumables alone.
        if (item.quantity <= 0)
            GM.player.inv.consumables.Remove(item);
        GM.inventoryUI.UpdateUI(ItemType.item);
        GM.inventoryUI.UpdateUI(ItemType.item, true);
    }
    #endregion

    #region Remove
    public void Destroy(int id, int qty, Feature fromWhere)
    {
        ItemData data = new ItemData(id);
        // For equipment, one piece with the id is removed whatever qty is. Special and weird items
        // go through DestroyMaterial, which uses GetList to find their own list.
        switch (data.type)
        {
            case ItemType.equipment:
                Equipment equip = GM.player.inv.equipment.Find(e => e.id == id);
                if (equip != null) RemoveItem(equip);
                break;
            case ItemType.material:
            case ItemType.weird:
            case ItemType.special:
                DestroyMaterial(id, qty, fromWhere);
                break;
            default:
                DestroyConsumable(id, qty, fromWhere);
                break;
        }
    }

    public void DestroyConsumable(int id, int qty, Feature fromWhere = Feature.none)
    {
        // Removals from an adventure take from the bag first, and only the shortfall comes out of
        // the consumables list; other sources take from consumables directly.
        bool fromBag = fromWhere == Feature.adventure;
        if (fromBag)
            qty = RemoveFromStacks(GM.player.inv.advBag, id, qty);
        RemoveFromStacks(GM.player.inv.consumables, id, qty);
        //auto refill: an item used up in the bag is topped up from the inventory, except in dungeons and infinity portals
        Map map = GM.adventureMgr.curMap;
        if (fromBag && GM.player.GetPurchase(51).purchased > 0 && !GM.player.inv.advBag.Exists(stack => stack.id == id) && (map == null || (map.mapType != MapType.dungeon && map.mapType != MapType.infinity)))
        {
            // Example: with a bag stack max of 5, 12 in the inventory and a free bag slot, refill
            // is 5, AddToStacks returns 0, and 5 are taken from consumables. With no free bag
            // slot, AddToStacks returns 5 and nothing is taken.
            int refill = Math.Min(maxBagStackSize, GetItemCountFromInventory(id, ItemType.item));
            RemoveFromStacks(GM.player.inv.consumables, id, refill - AddToStacks(GM.player.inv.advBag, id, refill, maxBagStackSize, invBagSize));
            GM.inventoryUI.UpdateUI(ItemType.item);
        }
        GM.inventoryUI.UpdateUI(ItemType.item, fromBag);
    }

    public void DestroyMaterial(int id, int qty, Feature fromWhere)
    {
        ItemType type = new ItemData(id).type;
        RemoveFromStacks(GetList(type), id, qty);
        GM.inventoryUI.UpdateUI(type);
    }

    public void RemoveItem(Item item, bool updateUI = true, bool clearCompare = true)
    {
        Inv inv = GM.player.inv;
        Equipment equip = item.ConvertToEquipment();
        // Equipment is removed by reference. Other items are tried in consumables, materials,
        // weird and then the bag, stopping at the first list that held the item.
        if (equip != null) inv.equipment.Remove(equip);
        else if (!inv.consumables.Remove(item) && !inv.materials.Remove(item) && !inv.weird.Remove(item))
            inv.advBag.Remove(item);
        // Removing the piece under comparison also closes the compare panel, so a second click
        // cannot equip an item that has left the inventory.
        if (clearCompare && currentCompareEquip == item)
            ClearCurrentCompareEquip();
        if (updateUI)
            GM.inventoryUI.UpdateUI(item.GetData().type);
    }

    public void ReclaimUnusedBattleItems()
    {
        // Each hero reclaims its own unused battle item.
        foreach (Hero hero in GM.player.heroes)
            hero.ReclaimUnusedBattleItem(GM);
    }

    /// <summary>
    /// Only bag items have their use cooldown advanced here.
    /// </summary>
    public void CooldownItems(float duration)
    {
        foreach (Item item in GM.player.inv.advBag)
            item.Cooldown(duration);
    }
    #endregion

    #region Lookups
    public Item GetBagItem(CombatEffectType effectType, int minTargets, bool offCooldownOnly, bool inCombat = false)
    {
        List<Item> usable = new List<Item>();
        // Items are scanned from the lowest level up, so a specific effect type returns the
        // lowest-level match.
        foreach (Item item in GM.player.inv.advBag.OrderBy(i => i.GetData().level))
        {
            ItemData data = item.GetData();
            if (item.quantity <= 0 || data.combatEffects.Count == 0)
                continue;
            if (offCooldownOnly && item.useCooldown > 0)
                continue;
            // The random type gathers every eligible item and picks one at the end instead of
            // returning early. Resurrect items are always excluded, and combat-only items are
            // allowed only when inCombat is set.
            if (effectType == CombatEffectType.random)
            {
                if ((inCombat || !data.IsForCombatOnly()) && !data.IsResurrect())
                    usable.Add(item);
                continue;
            }
            // Only the first combat effect's target count is checked, and -1 counts as one target,
            // so it passes minTargets 1 but fails minTargets 2.
            int targets = data.combatEffects[0].targets;
            if (data.HasEffect(effectType) && (targets == -1 ? 1 : targets) >= minTargets)
                return item;
        }
        // A specific effect type never adds to usable, so reaching this point with one means no
        // match and null is returned.
        if (usable.Count == 0)
            return null;
        return usable[UnityEngine.Random.Range(0, usable.Count)];
    }

    /// <summary>
    /// Returns every stack with the id rather than a total; SumStacks gives the combined view.
    /// </summary>
    public List<Item> GetConsumableFromInventory(int id)
    {
        return GM.player.inv.consumables.FindAll(item => item.id == id);
    }

    public List<Item> GetMaterialFromInventory(int id)
    {
        return GM.player.inv.materials.FindAll(item => item.id == id);
    }

    public Item GetSpecificItemFromInventory(int id, ItemType type)
    {
        if (type == ItemType.equipment)
            return GM.player.inv.equipment.Find(e => e.id == id);
        // Stacked types return a new Item that totals all stacks instead of a stored stack, so
        // changing it does not change the inventory; equipment returns the stored piece.
        return SumStacks(GetList(type), id);
    }

    public Item GetSpecificItemFromBag(int id)
    {
        return SumStacks(GM.player.inv.advBag, id);
    }

    public int GetItemCountFromInventory(int id, ItemType type)
    {
        if (type == ItemType.equipment)
            return GM.player.inv.equipment.Count(e => e.id == id);
        return GetList(type).Where(item => item.id == id).Sum(item => item.quantity);
    }

    public Equipment GetEquipmentFromInventory(int id, Rarity minRarity)
    {
        // Locked pieces are never returned or counted by these two lookups.
        return GM.player.inv.equipment.Find(e => e.id == id && e.rarity >= minRarity && !e.locked);
    }

    public int GetEquipmentCountFromInventory(int id, Rarity minRarity)
    {
        return GM.player.inv.equipment.Count(e => e.id == id && e.rarity >= minRarity && !e.locked);
    }

    public int GetItemTypeCount(int type)
    {
        // The int is cast to ItemType, and for stacked types the result counts slots used, that is
        // stacks, not items.
        if ((ItemType)type == ItemType.equipment)
            return GM.player.inv.equipment.Count;
        return GetList((ItemType)type).Count;
    }
    #endregion

    #region Random
    public ItemData GetRandomConsumable(double levelHigh, double levelLow)
    {
        // Falls back to every usable item up to levelHigh when the level window is empty.
        List<int> ids = ItemData.GetUsableItemList(levelLow, levelHigh);
        if (ids.Count == 0)
            ids = ItemData.GetUsableItemList(0, levelHigh);
        return new ItemData(CustomFunx.GetRandomItemInList(ids));
    }

    public ItemData GetRandomCraftOnlyItemData()
    {
        return new ItemData(CustomFunx.GetRandomItemInList(ItemData.craftOnlyEquips));
    }

    public ItemData GetRandomEquipment(int levelHigh, int levelLow = 1)
    {
        // Math.Min keeps the lower bound from going above levelHigh.
        List<int> ids = ItemData.GetEquipIdList(Math.Min(levelLow, levelHigh), levelHigh);
        if (ids.Count == 0)
            ids = ItemData.GetEquipIdList(0, levelHigh);
        return new ItemData(CustomFunx.GetRandomItemInList(ids));
    }

    public ItemData GetRandomMaterial(double levelLow, double levelHigh, double rarityBoost)
    {
        // Tries the rolled rarity exactly, then widens to common through that rarity, and finally
        // falls back to item 10100.
        Rarity rarity = RollMaterialRarity(rarityBoost);
        List<int> ids = ItemData.GetMaterialList(levelLow, levelHigh, rarity, rarity, false);
        if (ids.Count == 0)
            ids = ItemData.GetMaterialList(levelLow, levelHigh, Rarity.common, rarity, false);
        if (ids.Count == 0)
            return new ItemData(10100);
        return new ItemData(CustomFunx.GetRandomItemInList(ids));
    }

    public List<int> GetRandomMaterialsToSell(int maxItemTypes, int numOfItemTypes, int minLevel, double quality)
    {
        int maxLevel = GM.player.bazaar.DetermineMaxItemLevel(GM.player.GetFeature(Feature.bazaar));
        // Example: quality 1.7 floors to 1, which allows rarities up to index 3; divine is the
        // cap.
        Rarity maxRarity = (Rarity)Math.Min((int)Rarity.divine, 2 + Convert.ToInt32(Math.Floor(quality)));
        List<int> pool = ItemData.GetMaterialList(minLevel, Math.Max(1, maxLevel), Rarity.common, maxRarity, false);
        List<int> picked = new List<int>();
        // Each pick is removed from the pool, so no id repeats, and the result can be shorter than
        // requested when the pool runs out.
        int count = Math.Min(maxItemTypes, numOfItemTypes);
        while (picked.Count < count && pool.Count > 0)
        {
            int id = CustomFunx.GetRandomItemInList(pool);
            pool.Remove(id);
            picked.Add(id);
        }
        return picked;
    }

    Rarity RollMaterialRarity(double rarityBoost)
    {
        // Each step up a rarity succeeds with chance stepChance. Example: boost 1 gives 0.3, boost
        // 4 gives 0.6, and boosts of 9 or more reach the 0.9 cap; negative boosts give 0 and
        // always common.
        double stepChance = Math.Min(0.9, 0.3 * Math.Sqrt(Math.Max(0, rarityBoost)));
        int rarity = (int)Rarity.common;
        while (rarity < (int)Rarity.divine && CustomFunx.GetRandomNumber(0d, 1d) < stepChance)
            rarity++;
        return (Rarity)rarity;
    }
    #endregion

    #region Compare and Equip
    //the first click on a piece of gear compares it with what the hero wears, the second click equips it
    public void ShowCurrentCompareEquip(Equipment equip)
    {
        if (currentCompareEquip == equip)
        {
            EquipCurrentCompare();
            return;
        }
        currentCompareEquip = equip;
        compareNewSlot.LoadEquippedEquipment(equip);
        // With no selected hero the equipped side of the comparison is cleared.
        Equipment equipped = selectedHero == null ? null : selectedHero.GetEquipped(equip.GetData().slot);
        if (equipped != null) compareEquippedSlot.LoadEquippedEquipment(equipped);
        else compareEquippedSlot.ClearSlot();
        GM.TabSwitcher(comparePanel, true);
    }

    public void EquipCurrentCompare()
    {
        if (selectedHero == null || currentCompareEquip == null)
            return;
        selectedHero.Equip(GM, currentCompareEquip);
        selectedHero.UpdateModifiedStats(GM);
        ClearCurrentCompareEquip();
        GM.inventoryUI.UpdateUI(ItemType.equipment);
    }

    public void UnequipSlot(int slot)
    {
        if (selectedHero == null)
            return;
        selectedHero.Unequip(GM, (EquipSlot)slot);
        selectedHero.UpdateModifiedStats(GM);
    }

    public void ClearCurrentCompareEquip()
    {
        currentCompareEquip = null;
        compareNewSlot.ClearSlot();
        compareEquippedSlot.ClearSlot();
        GM.TabSwitcher(comparePanel, false);
    }

    public List<Feature> CheckForFeatureBonusUpdate(Equipment equip, List<Feature> alreadyListed)
    {
        List<Feature> features = new List<Feature>();
        foreach (SpecialProperty prop in equip.properties)
        {
            Feature feature = CustomFunx.GetRequiredFeatureUpdate(prop.bonus);
            // Properties that need no update (Feature.none) are skipped, and each feature appears
            // at most once across this result and alreadyListed.
            if (feature != Feature.none && !alreadyListed.Contains(feature) && !features.Contains(feature))
                features.Add(feature);
        }
        return features;
    }

    public void SelectSpecialItem(Item item)
    {
        GM.PopUpBox(item.GetData().name, item.GetData().GenerateSpecialTooltip(GM), 1, Feature.inventory, "", item.GetData().image);
    }

    public void ShowCurrentCompareRelic(Relic relic)
    {
        currentCompareRelic = relic;
        string text = "<b>" + relic.GetData().name + "</b>\n" + relic.GetData().desc;
        // A relic id of 0 or less means the hero has no relic, so no equipped section is added.
        if (selectedHero != null && selectedHero.equippedRelicID > 0)
        {
            Relic equipped = GM.player.reliquary.GetRelic(selectedHero.equippedRelicID);
            text += "\n\n<smallcaps>Currently Equipped</smallcaps>\n<b>" + equipped.GetData().name + "</b>\n" + equipped.GetData().desc;
        }
        relicCompareText.text = text;
        // The mode is set to equip here, so confirming without going through
        // ShowEquipRelicConfirmationBox equips the relic shown.
        confirmationMode = "equip";
        GM.TabSwitcher(relicComparePanel, true);
    }

    public void ShowEquipRelicConfirmationBox(string mode)
    {
        confirmationMode = mode;
        // mode goes straight into the question. Only the value equip makes ConfirmRelicEquip
        // assign a new relic; any other value only unequips.
        relicConfirmText.text = "Are you sure you want to " + mode + " this relic?";
        GM.TabSwitcher(relicConfirmPanel, true);
    }

    public void ConfirmRelicEquip()
    {
        if (selectedHero == null)
            return;
        // The current relic is always released first, so equip swaps relics and any other mode
        // leaves the hero without one.
        if (selectedHero.equippedRelicID > 0)
        {
            Relic old = GM.player.reliquary.GetRelic(selectedHero.equippedRelicID);
            if (old != null) old.assignedHero = null;
            selectedHero.equippedRelicID = 0;
            selectedHero.equipRelic = null;
        }
        if (confirmationMode == "equip" && currentCompareRelic != null)
        {
            selectedHero.equippedRelicID = currentCompareRelic.id;
            selectedHero.equipRelic = currentCompareRelic;
            currentCompareRelic.assignedHero = selectedHero;
            currentCompareRelic.ResetEquipCooldown();
        }
        selectedHero.UpdateModifiedStats(GM);
        // Clearing the compared relic means a repeated confirm can only unequip.
        confirmationDone = false;
        currentCompareRelic = null;
        GM.TabSwitcher(relicConfirmPanel, false);
        GM.TabSwitcher(relicComparePanel, false);
    }
    #endregion

    #region Stacks
    /// <summary>
    /// special shares the materials list, and every unlisted type, equipment included, maps to
    /// consumables, which is why callers branch off equipment first.
    /// </summary>
    List<Item> GetList(ItemType type)
    {
        switch (type)
        {
            case ItemType.material:
            case ItemType.special: return GM.player.inv.materials;
            case ItemType.weird: return GM.player.inv.weird;
            default: return GM.player.inv.consumables;
        }
    }

    int MaxStackSize(ItemType type)
    {
        switch (type)
        {
            case ItemType.material:
            case ItemType.special:
            case ItemType.weird: return maxMatStackSize;
            default: return maxConsumeStackSize;
        }
    }

    int MaxSlots(ItemType type)
    {
        switch (type)
        {
            case ItemType.material:
            case ItemType.special: return invMaterialSize;
            // Weird items are never limited by slots.
            case ItemType.weird: return int.MaxValue;
            default: return invConsumableSize;
        }
    }

    // fills the existing stacks of the item first, then opens new stacks while slots remain; returns what did not fit
    int AddToStacks(List<Item> list, int id, int qty, int maxStack, int maxSlots)
    {
        // A max below 1 is raised to 1 so that the new-stack loop always moves qty down.
        maxStack = Math.Max(1, maxStack);
        foreach (Item stack in list)
        {
            if (qty <= 0) break;
            // Example: max 10, stacks of 7 and 10, qty 15 and 2 of 3 slots used: the 7 becomes 10
            // leaving 12, one new stack of 10 fills the third slot, and 2 is returned.
            if (stack.id != id || stack.quantity >= maxStack) continue;
            int add = Math.Min(qty, maxStack - stack.quantity);
            stack.quantity += add;
            qty -= add;
        }
        while (qty > 0 && list.Count < maxSlots)
        {
            int add = Math.Min(qty, maxStack);
            list.Add(new Item(id, add));
            qty -= add;
        }
        return qty;
    }

    // takes from the smallest stacks first and drops emptied stacks; returns what could not be taken
    int RemoveFromStacks(List<Item> list, int id, int qty)
    {
        // The matching stacks are copied with ToList because emptied stacks are removed from the
        // list during the loop.
        foreach (Item stack in list.Where(item => item.id == id).OrderBy(item => item.quantity).ToList())
        {
            if (qty <= 0) break;
            int take = Math.Min(qty, stack.quantity);
            stack.quantity -= take;
            qty -= take;
            if (stack.quantity <= 0)
                list.Remove(stack);
        }
        return qty;
    }

    Item SumStacks(List<Item> list, int id)
    {
        List<Item> stacks = list.FindAll(item => item.id == id);
        if (stacks.Count == 0)
            return null;
        // The total takes the longest use cooldown among its stacks.
        Item total = new Item(id, stacks.Sum(item => item.quantity));
        total.useCooldown = stacks.Max(item => item.useCooldown);
        return total;
    }

    void UpdateGainMetric(ItemMetrics itemMetrics, Feature fromWhere, int qty)
    {
        switch (fromWhere)
        {
            // Each source adds to its own metric. Armory and marketplace both count as bought, and
            // none, inventory, apothecary and bazaar record nothing.
            case Feature.adventure: itemMetrics.UpdateMetric(MetricType.gainCombat, qty); break;
            case Feature.expedition: itemMetrics.UpdateMetric(MetricType.gainExped, qty); break;
            case Feature.library: itemMetrics.UpdateMetric(MetricType.gainRoamer, qty); break;
            case Feature.blacksmith: itemMetrics.UpdateMetric(MetricType.crafted, qty); break;
            case Feature.armory:
            case Feature.marketplace: itemMetrics.UpdateMetric(MetricType.bought, qty); break;
            case Feature.none:
            case Feature.inventory:
            case Feature.apothecary:
            case Feature.bazaar: break;
            default: itemMetrics.UpdateMetric(MetricType.gainOther, qty); break;
        }
    }

    // auto disposal setting: 1 = dispose/donate everything gained, 2 = keep one full stack
    int AutoDispose(int id, ItemData data, int qty, int setting)
    {
        // A setting of zero or less and weird items leave the gained quantity untouched.
        if (setting <= 0 || data.type == ItemType.weird)
            return qty;
        int keep = 0;
        if (setting == 2)
            keep = Math.Max(0, Math.Min(qty, MaxStackSize(data.type) - GetItemCountFromInventory(id, data.type)));
        int toDispose = qty - keep;
        if (toDispose > 0)
        {
            // Materials are disposed of through the bazaar, and every other type is donated
            // through the apothecary; only the kept amount is returned to the caller.
            if (data.type == ItemType.material) GM.bazaarMgr.DisposeItem(id, toDispose, true);
            else GM.apothecaryMgr.DonateItem(id, toDispose, true);
        }
        return keep;
    }
    #endregion
}
