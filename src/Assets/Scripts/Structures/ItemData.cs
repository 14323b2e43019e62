using UnityEngine;

public partial class ItemData {

    public readonly int id;
    public readonly ItemType type;
    // General props
    public readonly string name;
    public readonly double baseValue;
    public readonly string desc;
    public readonly Sprite image;
    public readonly double level;
    // Equipment props
    public readonly int equipTier;
    public readonly EquipSlot slot;
    public readonly int guaranteedPropertySlots;
    public readonly double[] optionalSlotChance;
    public readonly Element defaultElement;
    public readonly double chanceForRandomElement;
    public readonly float baseTriggerTime;
    public readonly WeaponType weaponType;
    public readonly bool craftable;
    public readonly float craftTimeRequired;
    // Resource props
    public readonly ItemUseScope itemUseScope;
    public readonly Element effectElement;
    public readonly TargetType targetType;
    public readonly float useSpeed;
    public readonly float useCooldown;
    public readonly float replicationDelay;
    public readonly float replicateChance;
    public readonly int autoReplications;
    public readonly int concentratesTo;
    public readonly int dilutesTo;
    public readonly ResourceType resourceCostType;
}
