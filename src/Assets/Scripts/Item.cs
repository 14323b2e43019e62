/*
 * Holds one serializable item instance: its id, rarity, quantity, cooldown and lock flag. Its
 * static details come from an ItemData built lazily from the id. Building a tooltip and using the
 * item both branch on that data's type: equipment goes through the Equipment class, and other
 * types go to ItemData tooltip generators or Inventory actions. ItemReward pairs an item with the
 * feature it came from.
 */
using System;
using System.Text;

[Serializable]
public class Item
{
    public int id;
    public Rarity rarity;
    public int quantity; //consumable items only
    public float useCooldown;
    public bool locked;
    [NonSerialized] public int replicationsLeft = 0;

    /// <summary>
    /// Built on the first GetData call and not serialized, so after loading it is rebuilt from id.
    /// Changing id afterwards keeps the old data cached.
    /// </summary>
    [NonSerialized] ItemData data;

    public Item() {}
    public Item(int id, int quantity = 1)
    {
        this.id = id;
        this.quantity = quantity;
    }
    public string BuildItemTooltop(GameManager GM, bool skipRarity = false, bool skipDesc = false, bool ForUpgRoll = false)
    {
        StringBuilder s = new StringBuilder();

        switch (GetData().type)
        {
            // When this instance is not an Equipment, a new Equipment is built from id and rarity
            // only.
            case ItemType.equipment: Equipment eq = ConvertToEquipment(); if (eq == null) { eq = new Equipment(this.id, this.rarity); } return eq.BuildTooltop(skipRarity, skipDesc, ForUpgRoll);
            case ItemType.item: s.Append(GetData().GenerateUsableTooltip(GM)); break;
            case ItemType.material:
            case ItemType.weird: s.Append(GetData().GenerateMaterialTooltip(GM)); break;
            case ItemType.special: s.Append(GetData().GenerateSpecialTooltip(GM)); break;
        }
        return s.ToString();
    }
    public Equipment ConvertToEquipment()
    {
        if(this is Equipment) return (Equipment)this;
        return null;
    }
    public void Cooldown(float duration)
    {
        // One call can still push the value below zero, e.g. 0.5 minus 1 gives -0.5.
        if (useCooldown <= 0) { return; }
        useCooldown -= duration;
    }
    public ItemData GetData()
    {
        if (data == null) data = new ItemData(id);
        return data;
    }
    public void SetCooldown(GameManager GM)
    {
        // The base cooldown is divided by the global multiplier, so 10 seconds with a modifier of
        // 2 gives 5.
        useCooldown = GetData().useCooldown / (float)GM.GetGlobalModValue(GlobalModTypes.itemItemCooldown, false, ModType.mult);
    }
    public void Use(Inventory inventory, GameManager GM)
    {
        switch (GetData().type)
        {
            // Equipping is blocked only on a trial map while the selected hero is adventuring.
            case ItemType.equipment: if (GM.adventureMgr.curMap != null && GM.adventureMgr.curMap.mapType == MapType.trial && inventory.selectedHero.activity == Activities.adventure) { GM.PopUpMessage("You can't equip anything during a trial!"); return; } inventory.ShowCurrentCompareEquip(ConvertToEquipment()); break;
            case ItemType.special: inventory.SelectSpecialItem(this); return;
            case ItemType.item: inventory.MoveItemToExploreBag(this); break;
            case ItemType.material: GM.PopUpBox("Game Borked","You somehow managed to use a material and that is not something you should be allowed to do.  Good job, you borked the game ya douche!", 3, Feature.inventory, "Icons/UI/exclamation"); break;
        }
    }
}

public class ItemReward
{
    public Item item;
    public Feature fromWhere;

    public ItemReward()
    {

    }
    public ItemReward(Item item, Feature fromWhatFeature)
    {
        this.item = item;
        fromWhere = fromWhatFeature;
    }
}
