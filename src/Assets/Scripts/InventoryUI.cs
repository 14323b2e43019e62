using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    public GameManager GM;
    public InventorySlot[] equipmentSlots = new InventorySlot[0];
    public InventorySlot[] consumableSlots = new InventorySlot[0];
    public InventorySlot[] bagSlots = new InventorySlot[0];
    public InventorySlot[] materialSlots = new InventorySlot[0];
    public InventorySlot[] weirdSlots = new InventorySlot[0];
    public TMP_Text equipmentCountText;
    public TMP_Text consumableCountText;
    public TMP_Text bagCountText;
    public TMP_Text materialCountText;

    public void UpdateUI(ItemType type, bool bag = false)
    {
        Inv inv = GM.player.inv;
        switch (type)
        {
            case ItemType.equipment:
                FillSlots(equipmentSlots, new List<Item>(inv.equipment), GM.inventoryMgr.invEquipSize, equipmentCountText);
                break;
            case ItemType.material:
            case ItemType.special:
                FillSlots(materialSlots, inv.materials, GM.inventoryMgr.invMaterialSize, materialCountText);
                break;
            case ItemType.weird:
                FillSlots(weirdSlots, inv.weird, weirdSlots.Length, null);
                break;
            default:
                if (bag) FillSlots(bagSlots, inv.advBag, GM.inventoryMgr.invBagSize, bagCountText);
                else FillSlots(consumableSlots, inv.consumables, GM.inventoryMgr.invConsumableSize, consumableCountText);
                break;
        }
    }

    void FillSlots(InventorySlot[] slots, List<Item> items, int size, TMP_Text countText)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].gameObject.SetActive(i < size);
            if (i < items.Count) slots[i].AddItem(items[i]);
            else slots[i].ClearSlot();
        }
        if (countText != null)
            countText.text = items.Count + " / " + size;
    }
}
