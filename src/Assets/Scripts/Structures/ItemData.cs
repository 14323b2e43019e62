/*
 * Turns a numeric item id into that item's fixed data: name, description, level, rarity, value,
 * icon and, where they apply, combat effects, equipment stats and crafting or brewing costs. The
 * constructor tests the id against five id groups in a fixed order: current materials, older
 * material ids, dragon-mullet shop consumables, usable items and equipment. It then fills the
 * fields with formulas keyed on the id's digits and on its level. Three static id sets are built
 * on the first construction by BuildIdSets. A level table is built on the first LookUpLevel call,
 * and both are then shared by every later instance. An id that matches no group keeps the defaults
 * set at the top of the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ItemData {

    // General props
    public readonly string name;
    /// <summary>
    /// Worked out per branch from level, rarity step or tier. For example, an emblem is 100 * 4^r
    /// and equipment is 20 * L^2.
    /// </summary>
    public readonly double baseValue;
    public readonly string desc;
    public readonly Sprite image;
    /// <summary>
    /// A double because equipment levels include 1.5 in the table that LookUpLevel builds.
    /// </summary>
    public readonly double level;
    // Equipment props
    public readonly int equipTier;
    public readonly EquipSlot slot;
    public readonly int guaranteedPropertySlots;
    /// <summary>
    /// Empty unless the id is equipment. Equipment below level 2 gets one entry, and all other
    /// equipment gets two.
    /// </summary>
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
    /// <summary>
    /// Holds the next id up only when that id is also a usable item, and 0 otherwise.
    /// </summary>
    public readonly int autoReplications;
    /// <summary>
    /// Holds the next id down only when that id is also a usable item, and 0 otherwise.
    /// </summary>
    public readonly int concentratesTo;
    public readonly int dilutesTo;
    /// <summary>
    /// Defaults to mullets. Only the shop-consumable branch changes it, to mullets6.
    /// </summary>
    public readonly ResourceType resourceCostType;
    // Crafting and brewing props
    public readonly List<int> brewIngredients;
    public readonly List<Resource> craftingResourceCosts;
    public readonly List<Item> craftingItemCosts;
    public readonly int blacksmithLevelReq;

    #region Database

    /// <summary>
    /// Emblems index this with their rarity step r, and materials index it with r + 1, so "Common"
    /// sits at index 1 for step 0.
    /// </summary>
    static readonly string[] rarityWords = { "Crappy", "Common", "Uncommon", "Rare", "Uber", "Epic", "Legendary", "Mythic", "Divine", "Awesome" };
    /// <summary>
    /// Indexed by material level 1 to 15. Index 0 is an empty entry so the level can be used as the
    /// index directly.
    /// </summary>
    static readonly string[] materialNames = { "", "Twig", "Pebble", "Bone", "Hide", "Copper Ore", "Feather", "Iron Ore", "Crystal", "Silver Ore", "Scale", "Gold Ore", "Ectoplasm", "Mithril Ore", "Dragon Tooth", "Stardust" };
    /// <summary>
    /// Usable items clamp their tier to the last entry, while shop consumables pick every other
    /// entry with t * 2 + 1.
    /// </summary>
    static readonly string[] tierPrefixes = { "Minor", "Lesser", "Plain", "Greater", "Superior", "Grand", "Supreme", "Heroic", "Legendary" };
    /// <summary>
    /// Null until the first LookUpLevel call fills it. After that every instance reads the same
    /// table.
    /// </summary>
    static Dictionary<int, double> levelTable;
    /// <summary>
    /// Shared by all instances. BuildIdSets fills this set, usableIds and equipmentIds on the first
    /// construction and returns early on later ones.
    /// </summary>
    static HashSet<int> materialIds;
    static HashSet<int> usableIds;
    static HashSet<int> equipmentIds;

    /// <summary>
    /// Picks the first id group that holds the id, in the order material, older material, shop
    /// consumable, usable, equipment. The order matters only if the groups overlap.
    /// </summary>
    public ItemData(int id)
    {
        // Every list is created before any branch runs, so branches can Add to them and an
        // unmatched id still exposes empty lists rather than nulls.
        brewIngredients = new List<int>();
        craftingResourceCosts = new List<Resource>();
        craftingItemCosts = new List<Item>();
        baseStats = new List<EquipModData>();
        mandatoryProperties = new List<SpecialProperty>();
        optionalProperties = new List<SpecialProperty>();
        elementalProperties = new List<ElementalProperty>();
        combatEffects = new List<CombatEffect>();
        optionalSlotChance = new double[0];
        itemUseScope = ItemUseScope.any;
        resourceCostType = ResourceType.mullets;
        name = "";
        desc = "";
        // Has to run before the Contains checks below, since those sets start out null.
        BuildIdSets();

        // Rounds the id down to its tens, so 1073 gives family 1070. Only the usable branch uses
        // it.
        int family = (id / 10) * 10;
        if (materialIds.Contains(id))
        {
            // materials: 10000 + level * 100 + rarity steps above common; 1000X = emblems; 1005X = weird finds; 9990X = awesome materials
            this.id = id;
            type = ItemType.material;
            // Emblems run from 10000 to 10009. For example, 10003 gives r = 3, the name "Rare
            // Emblem", level 4 and value 100 * 4^3 = 6400.
            if (id <= 10009)
            {
                int r = id - 10000;
                rarity = (Rarity)r;
                level = r + 1;
                name = rarityWords[r] + " Emblem";
                desc = "An emblem of " + rarityWords[r].ToLower() + " quality, used to improve and trade for gear of that rarity.";
                baseValue = 100 * Math.Pow(4, r);
            }
            else if (id <= 10051)
            {
                type = ItemType.weird;
                rarity = Rarity.rare;
                level = 1;
                name = id == 10050 ? "Weird Goo" : "Weird Gizmo";
                desc = "Nobody knows what this is for, but somebody out there surely wants it.";
                baseValue = 250;
            }
            else if (id >= 99900)
            {
                // The offset from 99900 picks the name and sets level and value. For example,
                // 99902 gives "Awesome Crystal", level 15 and value 5000 * 4^2 = 80000.
                string[] awesomeNames = { "Awesome Dust", "Awesome Shard", "Awesome Crystal", "Awesome Core" };
                rarity = Rarity.awesome;
                level = (id - 99899) * 5;
                name = awesomeNames[id - 99900];
                desc = "Pure, concentrated awesomeness.  Handle with sunglasses.";
                baseValue = 5000 * Math.Pow(4, id - 99900);
            }
            else
            {
                // The hundreds digits give the level and the last two digits give the rarity step.
                // For example, 10502 gives L = 5 and r = 2, so rarity 3, "Rare Copper Ore" and
                // value 4 * 25 * 9 = 900.
                int L = (id - 10000) / 100;
                int r = id % 100;
                rarity = (Rarity)(r + 1);
                level = L;
                name = rarityWords[r + 1] + " " + materialNames[L];
                desc = "A " + rarityWords[r + 1].ToLower() + " " + materialNames[L].ToLower() + " found in level " + L + " areas.";
                baseValue = 4 * L * L * Math.Pow(3, r);
            }
            image = Resources.Load<Sprite>("Icons/Items/Materials/" + id);
        }
        else if ((id >= 80200 && id <= 81400 && id % 100 == 0) || (id >= 90200 && id <= 91500 && id % 100 == 0) || (id >= 99030 && id <= 99140 && id % 10 == 0))
        {
            // older material ids still named by drop tables: same material as the id they were converted to
            int L;
            int r;
            // The older ids encode level in the tens, or in the hundreds for the two 80000 and
            // 90000 ranges, with a rarity step chosen by range. For example, 90500 gives L = 5 and
            // r = 6, which reads as "Mythic Copper Ore" worth 4 * 25 * 729 = 72900.
            if (id >= 99000) { L = (id - 99000) / 10; r = 7; }
            else if (id >= 90000) { L = (id - 90000) / 100; r = L > 10 ? 7 : 6; }
            else { L = (id - 80000) / 100; r = L > 10 ? 6 : 5; }
            // The item keeps the older id it was asked for. Only the icon below is looked up under
            // the converted id.
            this.id = id;
            type = ItemType.material;
            rarity = (Rarity)(r + 1);
            level = L;
            name = rarityWords[r + 1] + " " + materialNames[L];
            desc = "A " + rarityWords[r + 1].ToLower() + " " + materialNames[L].ToLower() + " found in level " + L + " areas.";
            baseValue = 4 * L * L * Math.Pow(3, r);
            // Builds the converted material id for the icon. For example, 90500 loads icon 10506.
            image = Resources.Load<Sprite>("Icons/Items/Materials/" + (10000 + L * 100 + r));
        }
        else if (PurchaseData.purchaseConsumableIdList.Contains(id))
        {
            // dragon mullet shop consumables: 1000000 + group * 100 + tier
            int g = (id - 1000000) / 100;
            int t = id % 100;
            string[] groupNames = { "Dragon Healing Draught", "Dragon Firebomb", "Dragon Cleansing Mist", "Dragon Phoenix Feather" };
            this.id = id;
            type = ItemType.item;
            rarity = (Rarity)(t + 3);
            level = 5 * (t + 1);
            name = tierPrefixes[t * 2 + 1] + " " + groupNames[g];
            desc = "A premium concoction sold only for dragon mullets.";
            baseValue = 5 * Math.Pow(2, t);
            resourceCostType = ResourceType.mullets6;
            // Only group 1, the firebomb, is aimed at adversaries. Every other group targets
            // allies.
            targetType = g == 1 ? TargetType.adversary : TargetType.ally;
            useSpeed = 0.25f;
            useCooldown = 30f;
            // Always 1 here, while usable items from the next branch use 0.85.
            consumeChance = 1f;
            // Each group adds exactly one combat effect. Its third argument grows with tier, and
            // where set, baseEffect2 grows with level. Group 3, or any higher group, falls to the
            // resurrect effect.
            switch (g)
            {
                case 0: combatEffects.Add(new CombatEffect(CombatEffectType.heal, TargetType.ally, 0.4 + 0.1 * t, 7) { baseEffect2 = 25 * Math.Pow(level, 1.6) }); break;
                case 1: combatEffects.Add(new CombatEffect(CombatEffectType.bomb, TargetType.adversary, 0.08 + 0.02 * t, 7, 2f) { baseEffect2 = 30 * Math.Pow(level, 1.7) }); break;
                case 2: combatEffects.Add(new CombatEffect(CombatEffectType.cleanseNegStatus, TargetType.ally, 4 + 2 * t, 7)); break;
                default: combatEffects.Add(new CombatEffect(CombatEffectType.resurrect, TargetType.ally, 1.5 + 0.25 * t, 1)); break;
            }
            image = Resources.Load<Sprite>("Icons/Items/Consumables/" + id);
        }
        else if (usableIds.Contains(id))
        {
            // usable items: families of ten, the last digit is the tier
            int t = id - family;
            this.id = id;
            type = ItemType.item;
            rarity = Rarity.common;
            // The level comes from the shared table, so the value is 30 * level^1.8. A usable id
            // absent from the table gets level 1.
            level = LookUpLevel(id);
            baseValue = 30 * Math.Pow(level, 1.8);
            useSpeed = 0.5f;
            useCooldown = 15f + 5f * t;
            consumeChance = 0.85f;
            // Allies are the default target. Each adversary-facing family below sets targetType
            // again in its own case.
            targetType = TargetType.ally;
            double lvlPow = Math.Pow(level, 1.6);
            string familyName;
            // Each family adds exactly one combat effect. Any family not listed, such as 1610,
            // falls to Frost Flask. Id 1534, which BuildIdSets adds on its own, lands in family
            // 1530 as Ooze Siphon at tier 4.
            switch (family)
            {
                case 1000: familyName = "Healing Draught"; combatEffects.Add(new CombatEffect(CombatEffectType.heal, TargetType.ally, 0.25, 1) { baseEffect2 = 15 * lvlPow }); break;
                case 1010: familyName = "Group Healing Draught"; combatEffects.Add(new CombatEffect(CombatEffectType.heal, TargetType.ally, 0.15, 7) { baseEffect2 = 10 * lvlPow }); break;
                case 1030: familyName = "Antidote"; combatEffects.Add(new CombatEffect(CombatEffectType.cleanseNegStatus, TargetType.ally, 2 + t, 1)); break;
                case 1050: familyName = "Purifying Mist"; combatEffects.Add(new CombatEffect(CombatEffectType.cleanseNegStatus, TargetType.ally, 1 + t * 0.5, 7)); break;
                case 1070: familyName = "Firebomb"; targetType = TargetType.adversary; combatEffects.Add(new CombatEffect(CombatEffectType.bomb, TargetType.adversary, 0.05, 1, 3f) { baseEffect2 = 20 * Math.Pow(level, 1.7) }); break;
                case 1090: familyName = "Throwing Knife"; targetType = TargetType.adversary; combatEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 0.03, 1) { baseEffect2 = 12 * Math.Pow(level, 1.7) }); break;
                case 1110: familyName = "Focus Tonic"; combatEffects.Add(new CombatEffect(CombatEffectType.skillCooldown, TargetType.ally, 0.1, 1) { baseEffect2 = 1 + t * 0.5 }); break;
                case 1130: familyName = "Smoke Bomb"; targetType = TargetType.adversary; combatEffects.Add(new CombatEffect(CombatEffectType.delay, TargetType.adversary, 0.5 + 0.1 * t, 7)); break;
                case 1150: familyName = "Poison Vial"; targetType = TargetType.adversary; combatEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 1, StatusEffects.poison, 1 + t * 0.5f, 0.75f)); break;
                case 1170: familyName = "Phoenix Feather"; combatEffects.Add(new CombatEffect(CombatEffectType.resurrect, TargetType.ally, 1.2 + 0.1 * t, 1)); break;
                // The brew families share BuffEffect, and the buff amount grows from 1.1 by 0.05
                // per tier. For example, tier 2 gives 1.2.
                case 1180: familyName = "Strength Brew"; combatEffects.Add(BuffEffect(GlobalModTypes.damageAll, 1.1 + 0.05 * t)); break;
                case 1190: familyName = "Ironskin Brew"; combatEffects.Add(BuffEffect(GlobalModTypes.defendAll, 1.1 + 0.05 * t)); break;
                case 1200: familyName = "Swiftness Brew"; combatEffects.Add(BuffEffect(GlobalModTypes.speedAttackRecovery, 1.1 + 0.05 * t)); break;
                case 1300: familyName = "Elixir of Life"; combatEffects.Add(new CombatEffect(CombatEffectType.heal, TargetType.ally, 0.5, 7) { baseEffect2 = 30 * lvlPow }); break;
                case 1400: familyName = "Sleeping Dust"; targetType = TargetType.adversary; combatEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 7, StatusEffects.sleep, 1 + t * 0.5f, 0.5f)); break;
                case 1420: familyName = "Flash Powder"; targetType = TargetType.adversary; combatEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 7, StatusEffects.blind, 1 + t * 0.5f, 0.6f)); break;
                case 1500: familyName = "Lucky Brew"; combatEffects.Add(BuffEffect(GlobalModTypes.dropChanceAll, 1.1 + 0.05 * t)); break;
                case 1510: familyName = "Scholar's Brew"; combatEffects.Add(BuffEffect(GlobalModTypes.xpHero, 1.1 + 0.05 * t)); break;
                case 1520: familyName = "Mullet Magnet"; combatEffects.Add(BuffEffect(GlobalModTypes.combatMullets, 1.1 + 0.05 * t)); break;
                case 1530: familyName = "Ooze Siphon"; combatEffects.Add(BuffEffect(GlobalModTypes.combatOoze, 1.1 + 0.05 * t)); break;
                case 1600: familyName = "Fire Flask"; targetType = TargetType.adversary; effectElement = Element.fire; combatEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 0.02, 7) { element = Element.fire, baseEffect2 = 8 * Math.Pow(level, 1.7) }); break;
                default: familyName = "Frost Flask"; targetType = TargetType.adversary; effectElement = Element.water; combatEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 1, StatusEffects.frozen, 1 + t * 0.5f, 0.5f)); break;
            }
            // Tiers 8 and 9 both get the last prefix, "Legendary", because of the clamp.
            name = tierPrefixes[Math.Min(t, tierPrefixes.Length - 1)] + " " + familyName;
            desc = "A level " + level + " " + familyName.ToLower() + " to carry in the adventure bag.";
            // Links are made only when the neighbouring id is itself a usable item. Otherwise both
            // fields stay 0.
            if (usableIds.Contains(id + 1)) concentratesTo = id + 1;
            if (usableIds.Contains(id - 1)) dilutesTo = id - 1;
            // Rounds the level and clamps it to 1..15 so it maps onto a real material level. For
            // example, level 20 gives 15, so the brew takes 11500 and 11501. Level 1 adds only the
            // common 10100.
            int matLevel = Math.Max(1, Math.Min(15, Convert.ToInt32(Math.Round(level))));
            brewIngredients.Add(10000 + matLevel * 100);
            if (matLevel > 1) brewIngredients.Add(10000 + matLevel * 100 + 1);
            image = Resources.Load<Sprite>("Icons/Items/Consumables/" + id);
        }
        else if (equipmentIds.Contains(id))
        {
            this.id = id;
            type = ItemType.equipment;
            rarity = Rarity.common;
            // Equipment levels come from the same table as usable items, and may be 1.5. An id
            // absent from the table gets level 1.
            level = LookUpLevel(id);
            string baseName;
            // Fills the name, slot, weapon type and craftable flag that the slot switch and cost
            // block below depend on.
            SetEquipmentKind(id, out baseName, out slot, out weaponType, out craftable);
            name = baseName;
            double L = level;
            // The scale factor for the main base stat. For example, L = 10 gives p ≈ 19.95, so a
            // melee weapon's damage range is roughly 60 to 100.
            double p = Math.Pow(L, 1.3);
            // One tier for every three levels, rounded up, with a minimum of 1. For example, L =
            // 1.5 gives 1 and L = 7 gives 3.
            equipTier = Math.Max(1, Convert.ToInt32(Math.Ceiling(L / 3)));
            baseValue = 20 * L * L;
            // Guarantees 0 property slots below level 2, 1 slot from level 2 to below 6, and 2
            // slots from level 6.
            guaranteedPropertySlots = L < 2 ? 0 : (L < 6 ? 1 : 2);
            optionalSlotChance = L < 2 ? new double[] { 0.25 } : new double[] { 0.35, 0.1 };
            // Grows with the square of the level. For example, L = 10 gives 6000.
            craftTimeRequired = 60f * (float)(L * L);
            // Twice the level, rounded, minus one, with a minimum of 1. For example, L = 1.5 gives
            // 2 and L = 7 gives 13.
            blacksmithLevelReq = Math.Max(1, Convert.ToInt32(Math.Round(L * 2)) - 1);
            // Physical unless the magic-weapon case below switches it.
            damageType = DamageType.physical;
            // Every slot case adds exactly two base stats and two optional properties. The first
            // optional property added matters, because the one-off block copies
            // optionalProperties[0].
            switch (slot)
            {
                case EquipSlot.weapon:
                    chanceForRandomElement = 0.05;
                    splashOrDeflectChance = 0.05f;
                    switch (weaponType)
                    {
                        case WeaponType.melee:
                            attackSpeed = 1f; attacks = 1; targets = 1; variance = 0.15f;
                            baseStats.Add(new EquipModData(Stats.damage, ModType.flat, 3 * p, 5 * p, 0.3 * L));
                            baseStats.Add(new EquipModData(Stats.strength, ModType.flat, L, 2 * L, 0.1 * L, 0.75f));
                            optionalProperties.Add(new SpecialProperty(GlobalModTypes.strength, 0, 0.5f));
                            optionalProperties.Add(new SpecialProperty(GlobalModTypes.damagePhysical, 0, 0.5f));
                            break;
                        case WeaponType.range:
                            // A name containing "Crossbow" attacks twice. This relies on the
                            // wording produced by SetEquipmentKind.
                            attackSpeed = 1.25f; attacks = baseName.Contains("Crossbow") ? 2 : 1; targets = 1; variance = 0.1f;
                            baseStats.Add(new EquipModData(Stats.damage, ModType.flat, 2.5 * p, 4.5 * p, 0.28 * L));
                            baseStats.Add(new EquipModData(Stats.agility, ModType.flat, L, 2 * L, 0.1 * L, 0.75f));
                            optionalProperties.Add(new SpecialProperty(GlobalModTypes.chanceCrit, 0, 0.5f));
                            optionalProperties.Add(new SpecialProperty(GlobalModTypes.damageCrit, 0, 0.5f));
                            break;
                        default:
                            // Magic weapons whose name contains "Staff" hit two targets. That
                            // covers the tier staffs as well as Runed, Cartographer's and Amalgam
                            // Staff.
                            attackSpeed = 1.5f; attacks = 1; targets = baseName.Contains("Staff") ? 2 : 1; variance = 0.25f;
                            damageType = DamageType.magical;
                            baseStats.Add(new EquipModData(Stats.damage, ModType.flat, 2 * p, 6 * p, 0.3 * L));
                            baseStats.Add(new EquipModData(Stats.intelligence, ModType.flat, L, 2 * L, 0.1 * L, 0.75f));
                            optionalProperties.Add(new SpecialProperty(GlobalModTypes.intelligence, 0, 0.5f));
                            optionalProperties.Add(new SpecialProperty(GlobalModTypes.damageMagical, 0, 0.5f));
                            break;
                    }
                    break;
                case EquipSlot.shield:
                    splashOrDeflectChance = 0.1f;
                    variance = 0.1f;
                    baseStats.Add(new EquipModData(Stats.block, ModType.flat, 2 * p, 4 * p, 0.25 * L));
                    baseStats.Add(new EquipModData(Stats.toughness, ModType.flat, L, 2 * L, 0.1 * L, 0.75f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.chanceDeflect, 0, 0.5f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.defendPhysical, 0, 0.5f));
                    break;
                case EquipSlot.head:
                    baseStats.Add(new EquipModData(Stats.maxHP, ModType.flat, 4 * p, 8 * p, 0.5 * L));
                    baseStats.Add(new EquipModData(Stats.perception, ModType.flat, L, 2 * L, 0.1 * L, 0.75f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.xpHero, 0, 0.5f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.resistAllStatus, 0, 0.5f));
                    break;
                case EquipSlot.chest:
                    baseStats.Add(new EquipModData(Stats.maxHP, ModType.flat, 8 * p, 16 * p, L));
                    baseStats.Add(new EquipModData(Stats.toughness, ModType.flat, L, 2 * L, 0.1 * L, 0.75f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.defendAll, 0, 0.5f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.maxHP, 0, 0.5f));
                    break;
                case EquipSlot.legs:
                    baseStats.Add(new EquipModData(Stats.maxHP, ModType.flat, 5 * p, 10 * p, 0.6 * L));
                    baseStats.Add(new EquipModData(Stats.agility, ModType.flat, L, 2 * L, 0.1 * L, 0.75f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.chanceDodge, 0, 0.5f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.adventureSpeed, 0, 0.5f));
                    break;
                case EquipSlot.feet:
                    baseStats.Add(new EquipModData(Stats.agility, ModType.flat, L, 2 * L, 0.1 * L));
                    baseStats.Add(new EquipModData(Stats.maxHP, ModType.flat, 2 * p, 4 * p, 0.3 * L, 0.75f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.speedSkill, 0, 0.5f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.heroAdvSpeedActyBoost, 0, 0.5f));
                    break;
                // Reached by the accessory slot, meaning rings, amulets and the named charms and
                // badges.
                default:
                    baseStats.Add(new EquipModData(Stats.luck, ModType.flat, L, 2 * L, 0.1 * L));
                    baseStats.Add(new EquipModData(Stats.mulletude, ModType.flat, L, 2 * L, 0.1 * L, 0.5f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.dropChanceAll, 0, 0.5f));
                    optionalProperties.Add(new SpecialProperty(GlobalModTypes.combatMullets, 0, 0.5f));
                    break;
            }
            // one-off pieces always carry their signature property
            if (id < 100 || (id >= 8000 && id < 99999))
            {
                // Ids from 9000 up are epic, 8000 to 8999 are uncommon, and ids under 100 are
                // rare. Ids 100 to 7999 are not in this block and stay common, and so does 99999.
                if (id >= 9000) rarity = Rarity.epic;
                else if (id >= 8000) rarity = Rarity.uncommon;
                else rarity = Rarity.rare;
                // Copies the bonus of the first optional property with 1f in place of the 0.5f the
                // optional entries carry.
                mandatoryProperties.Add(new SpecialProperty(optionalProperties[0].bonus, 0, 1f));
            }
            // Only id 9030 gets a trigger time and a burn effect on top of its fire element.
            if (id == 9030)
            {
                defaultElement = Element.fire;
                baseTriggerTime = 30f;
                elementalProperties.Add(new ElementalProperty(Element.fire, 0.1f));
                combatEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 1, StatusEffects.burn, 1f, 1f));
            }
            else if (id >= 250 && id <= 262)
            {
                defaultElement = Element.fire;
                elementalProperties.Add(new ElementalProperty(Element.fire, 0.05f));
            }
            // Writes the level as a double, so a level 1.5 item reads "A level 1.5 ...".
            desc = "A level " + L + " " + name.ToLower() + (craftable ? " that a blacksmith can craft." : " found out in the world.");
            // Resource costs are added in steps by level. For example, L = 6 costs about 4409
            // mullets (50 * 6^2.5), 180 wood, 108 ore and 72 gems.
            if (craftable)
            {
                craftingResourceCosts.Add(new Resource(ResourceType.mullets, 50 * Math.Pow(L, 2.5)));
                if (L <= 6) craftingResourceCosts.Add(new Resource(ResourceType.wood, 5 * L * L));
                if (L >= 3) craftingResourceCosts.Add(new Resource(ResourceType.ore, 3 * L * L));
                if (L >= 6) craftingResourceCosts.Add(new Resource(ResourceType.gems, 2 * L * L));
                if (L >= 9) craftingResourceCosts.Add(new Resource(ResourceType.runestones, L * L));
                if (L >= 12) craftingResourceCosts.Add(new Resource(ResourceType.prints, Math.Pow(L, 1.5)));
                // Floors the level, while brewing rounds it, so L = 1.5 uses level 1 materials.
                // For example, L = 7 needs 9 of 10700 and 3 of 10701, since 1 + 7 / 3 is integer
                // division.
                int matLevel = Math.Max(1, Math.Min(15, Convert.ToInt32(Math.Floor(L))));
                craftingItemCosts.Add(new Item(10000 + matLevel * 100, 2 + matLevel));
                if (matLevel > 1) craftingItemCosts.Add(new Item(10000 + matLevel * 100 + 1, 1 + matLevel / 3));
            }
            image = Resources.Load<Sprite>("Icons/Items/Equipment/" + id);
        }
    }

    /// <summary>
    /// Only materialIds is tested. All three sets are assigned together here, so a non-null
    /// materialIds means the other two are already filled.
    /// </summary>
    static void BuildIdSets()
    {
        if (materialIds != null) return;
        materialIds = new HashSet<int>(GetMaterialList(0, 99, Rarity.common, Rarity.awesome, true, true));
        // 1534 is added on its own because the range query does not return it. LookUpLevel gives
        // it a separate level for the same reason.
        usableIds = new HashSet<int>(GetUsableItemList(0, 999)) { 1534 };
        equipmentIds = new HashSet<int>(GetEquipIdList(0, 9999, true));
    }

    /// <summary>
    /// Wraps one Buff of the given bonus and amount in an ally-targeted buff effect. It is shared
    /// by every brew family.
    /// </summary>
    static CombatEffect BuffEffect(GlobalModTypes bonus, double amount)
    {
        CombatEffect effect = new CombatEffect(CombatEffectType.buff, TargetType.ally, 0, 7);
        effect.AddBuff(new Buff(bonus, amount, 0f, 3, EffectSource.item));
        return effect;
    }

    /// <summary>
    /// Builds the shared table on the first call, then answers from it. Any id not in the table
    /// gets level 1.
    /// </summary>
    static double LookUpLevel(int id)
    {
        if (levelTable == null)
        {
            levelTable = new Dictionary<int, double>();
            for (int L = 1; L <= 25; L++)
            {
                // Levels are scanned upward and an id keeps the first level it appears at. An id
                // listed at several levels therefore gets the lowest.
                foreach (int usable in GetUsableItemList(L, L))
                    if (!levelTable.ContainsKey(usable)) levelTable[usable] = L;
            }
            levelTable[1534] = 20;
            // The list includes 1.5, which is where fractional equipment levels come from. The
            // first level found wins here too.
            foreach (double L in new double[] { 1, 1.5, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 })
            {
                foreach (int equip in GetEquipIdList(L, L))
                    if (!levelTable.ContainsKey(equip)) levelTable[equip] = L;
            }
            // The two arrays run in parallel, 31 ids to 31 levels. These overwrite anything set
            // above, so 9030 always gets 11 and 99999 gets 1.
            int[] oneOffIds = { 8005, 8100, 8101, 8102, 8103, 8104, 8105, 8106, 8107, 8200, 8210, 8220, 8230, 8240, 8250, 8251, 8252, 8253, 8254, 8290, 8300, 8301, 8302, 9000, 9010, 9011, 9012, 9013, 9020, 9030, 99999 };
            double[] oneOffLevels = { 2, 2, 3, 3, 4, 4, 5, 6, 6, 3, 5, 7, 9, 11, 13, 13, 13, 13, 13, 14, 10, 12, 14, 5, 6, 8, 10, 12, 9, 11, 1 };
            for (int i = 0; i < oneOffIds.Length; i++)
                levelTable[oneOffIds[i]] = oneOffLevels[i];
        }
        double level;
        return levelTable.TryGetValue(id, out level) ? level : 1;
    }

    /// <summary>
    /// Gives an equipment id its name, slot, weapon type and craftable flag. Tier families are
    /// tried first, and then a fixed list of named pieces.
    /// </summary>
    static void SetEquipmentKind(int id, out string name, out EquipSlot slot, out WeaponType weaponType, out bool craftable)
    {
        weaponType = WeaponType.melee;
        // By default, ids from 8000 to 8999 are craftable. A tier-family match replaces this flag,
        // and in the named list only id 2 sets it.
        craftable = id >= 8000 && id < 9000;
        // tier families: base id, metal; the offset within the family is the kind of piece
        int[] familyBases = { 110, 130, 160, 190, 210, 230, 250 };
        // Each family size caps how many kinds it uses. Bronze stops at Axe, Iron and Steel stop
        // at Crossbow, and the rest reach Amulet.
        int[] familySizes = { 10, 11, 11, 13, 13, 13, 13 };
        string[] familyMetals = { "Bronze", "Iron", "Steel", "Silver", "Mithril", "Adamant", "Dragonbone" };
        string[] kinds = { "Sword", "Bow", "Staff", "Shield", "Helm", "Breastplate", "Greaves", "Boots", "Ring", "Axe", "Crossbow", "Wand", "Amulet" };
        EquipSlot[] kindSlots = { EquipSlot.weapon, EquipSlot.weapon, EquipSlot.weapon, EquipSlot.shield, EquipSlot.head, EquipSlot.chest, EquipSlot.legs, EquipSlot.feet, EquipSlot.accessory, EquipSlot.weapon, EquipSlot.weapon, EquipSlot.weapon, EquipSlot.accessory };
        WeaponType[] kindWeapons = { WeaponType.melee, WeaponType.range, WeaponType.magic, WeaponType.melee, WeaponType.melee, WeaponType.melee, WeaponType.melee, WeaponType.melee, WeaponType.melee, WeaponType.melee, WeaponType.range, WeaponType.magic, WeaponType.melee };
        for (int f = 0; f < familyBases.Length; f++)
        {
            // The first family whose range holds the id wins. For example, 163 is offset 3 in
            // Steel, which gives "Steel Shield", craftable. 199 is offset 9 in Silver, which gives
            // "Silver Axe", not craftable, since only offsets 0 to 8 are.
            int offset = id - familyBases[f];
            if (offset >= 0 && offset < familySizes[f])
            {
                name = familyMetals[f] + " " + kinds[offset];
                slot = kindSlots[offset];
                weaponType = kindWeapons[offset];
                craftable = offset <= 8;
                return;
            }
        }
        // The fallback for any id outside the tier families. Weapon type stays melee unless a case
        // sets it.
        switch (id)
        {
            case 1: name = "Rusty Nail"; slot = EquipSlot.weapon; break;
            case 2: name = "Crude Club"; slot = EquipSlot.weapon; craftable = true; break;
            case 4: name = "Lucky Rabbit Foot"; slot = EquipSlot.accessory; break;
            case 5: name = "Spiked Helmet"; slot = EquipSlot.head; break;
            case 6: name = "Chainmail Shirt"; slot = EquipSlot.chest; break;
            case 7: name = "Tower Shield"; slot = EquipSlot.shield; break;
            case 8: name = "Hunting Bow"; slot = EquipSlot.weapon; weaponType = WeaponType.range; break;
            case 9: name = "Wizard Hat"; slot = EquipSlot.head; break;
            case 10: name = "Runed Staff"; slot = EquipSlot.weapon; weaponType = WeaponType.magic; break;
            case 11: name = "Knight Greaves"; slot = EquipSlot.legs; break;
            case 12: name = "Winged Boots"; slot = EquipSlot.feet; break;
            case 13: name = "Champion Plate"; slot = EquipSlot.chest; break;
            case 14: name = "Hero Blade"; slot = EquipSlot.weapon; break;
            case 15: name = "Crown of Ages"; slot = EquipSlot.head; break;
            case 100: name = "Meet-and-Greet Badge"; slot = EquipSlot.accessory; break;
            case 101: name = "Wooden Sword"; slot = EquipSlot.weapon; break;
            case 102: name = "Slingshot"; slot = EquipSlot.weapon; weaponType = WeaponType.range; break;
            case 103: name = "Twig Wand"; slot = EquipSlot.weapon; weaponType = WeaponType.magic; break;
            case 104: name = "Pot Lid"; slot = EquipSlot.shield; break;
            case 105: name = "Cloth Cap"; slot = EquipSlot.head; break;
            case 120: name = "Padded Vest"; slot = EquipSlot.chest; break;
            case 121: name = "Sandals"; slot = EquipSlot.feet; break;
            case 8005: name = "Apprentice Hammer"; slot = EquipSlot.weapon; break;
            case 8100: name = "Bronze Bar"; slot = EquipSlot.weapon; break;
            case 8101: name = "Iron Bar"; slot = EquipSlot.weapon; break;
            case 8102: name = "Aluminum Bar"; slot = EquipSlot.weapon; break;
            case 8103: name = "Steel Bar"; slot = EquipSlot.weapon; break;
            case 8104: name = "Titanium Bar"; slot = EquipSlot.weapon; break;
            case 8105: name = "Cobalt Bar"; slot = EquipSlot.weapon; break;
            case 8106: name = "Dragonmetal Bar"; slot = EquipSlot.weapon; break;
            case 8107: name = "Mystrilite Bar"; slot = EquipSlot.weapon; break;
            case 8150: name = "Faction Banner Spear"; slot = EquipSlot.weapon; break;
            case 8160: name = "Guild Crest"; slot = EquipSlot.accessory; break;
            case 8200: name = "Explorer's Compass"; slot = EquipSlot.accessory; break;
            case 8210: name = "Trailblazer Boots"; slot = EquipSlot.feet; break;
            case 8220: name = "Nomad Cloak"; slot = EquipSlot.chest; break;
            case 8230: name = "Pathfinder Bow"; slot = EquipSlot.weapon; weaponType = WeaponType.range; break;
            case 8240: name = "Voyager Helm"; slot = EquipSlot.head; break;
            case 8250: name = "Relic Hunter Blade"; slot = EquipSlot.weapon; break;
            case 8251: name = "Relic Hunter Shield"; slot = EquipSlot.shield; break;
            case 8252: name = "Relic Hunter Hood"; slot = EquipSlot.head; break;
            case 8253: name = "Relic Hunter Leggings"; slot = EquipSlot.legs; break;
            case 8254: name = "Relic Hunter Charm"; slot = EquipSlot.accessory; break;
            case 8290: name = "Cartographer's Staff"; slot = EquipSlot.weapon; weaponType = WeaponType.magic; break;
            case 8300: name = "Overclocked Visor"; slot = EquipSlot.head; break;
            case 8301: name = "Quantum Plating"; slot = EquipSlot.chest; break;
            case 8302: name = "Servo Boots"; slot = EquipSlot.feet; break;
            case 9000: name = "Fused Oddity"; slot = EquipSlot.accessory; break;
            case 9010: name = "Amalgam Blade"; slot = EquipSlot.weapon; break;
            case 9011: name = "Amalgam Bow"; slot = EquipSlot.weapon; weaponType = WeaponType.range; break;
            case 9012: name = "Amalgam Staff"; slot = EquipSlot.weapon; weaponType = WeaponType.magic; break;
            case 9013: name = "Amalgam Shield"; slot = EquipSlot.shield; break;
            case 9020: name = "Patchwork Armor"; slot = EquipSlot.chest; break;
            case 9030: name = "Ember Ring"; slot = EquipSlot.accessory; break;
            // Any id not matched above, such as 99999, takes this name and the legs slot.
            default: name = "Turdtorial Boxers"; slot = EquipSlot.legs; break;
        }
    }
    #endregion
}
