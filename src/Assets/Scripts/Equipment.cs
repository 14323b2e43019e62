/*
 * Models one gear piece: level, xp, rarity, rolled stat attributes, special properties, elemental
 * affinities and an armorer sell offer. The generating constructor runs its rolls in order. Rarity
 * comes first because attributes, speed, splash and property values depend on it, and the sell
 * offer comes last because its value uses level, rarity and property count. Upgrades change the
 * existing attribute amounts in place instead of rerolling them, and CloneEquipment copies the
 * three lists so a clone can be changed on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[Serializable]
public class Equipment : Item
{
    public double level;
    public float xp;
    public Element element;
    public int propertySlots;
    public float attackSpeed;
    public float splashDeflectChance;
    public float triggerTimeLeft;
    public List<EquipMod> attributes = new List<EquipMod>();
    public List<SpecialProperty> properties = new List<SpecialProperty>();
    public List<ElementalProperty> elementMods = new List<ElementalProperty>();
    public Metrics metrics = new Metrics();
    public Resource sellOffer;
    /// <summary>
    /// Crafting bonus set by the generating constructor and read by DetermineRarity. It is not
    /// serialized.
    /// </summary>
    [NonSerialized] float rarityBoost = 1f;

    public Equipment() {}

    /// <summary>
    /// Takes the data's defaults without any random rolls.
    /// </summary>
    public Equipment(int id, Rarity rarity)
    {
        this.id = id;
        this.rarity = rarity;
        quantity = 1;
        level = 1;
        element = GetData().defaultElement;
        propertySlots = GetData().guaranteedPropertySlots;
        attackSpeed = GetData().attackSpeed;
        splashDeflectChance = GetData().splashOrDeflectChance;
    }

    public Equipment(int id, GameManager GM, Feature fromWhere, double level, int minRarity = 0, bool crafted = false, bool forceProperty = false, float craftingBonus = 1f)
    {
        this.id = id;
        quantity = 1;
        // The level is floored and kept at 1 or more: 0.4 becomes 1 and 7.9 becomes 7.
        this.level = Math.Max(1, Math.Floor(level));
        rarityBoost = craftingBonus;
        DetermineRarity(GM, fromWhere, crafted, false, false);
        // minRarity is applied after the roll, so it only ever raises the rolled rarity.
        if ((int)rarity < minRarity)
            rarity = (Rarity)minRarity;
        DetermineElementalProps();
        // Only crafted pieces pass their item's crafted count. Other pieces pass 0.
        int timesCrafted = crafted ? Convert.ToInt32(GM.player.inv.GetItemMetrics(id).GetMetricValue(MetricType.crafted)) : 0;
        RerollAttributes(GM, false, timesCrafted);
        GenerateProperties(GM, forceProperty);
        ResetTriggerTime();
        RollSellOffer(GM);
    }

    #region Generation
    public void DetermineRarity(GameManager GM, Feature fromWhere, bool crafted, bool fused, bool reroll)
    {
        double bonus = GM.GetGlobalModValue(GlobalModTypes.equipmentRarity, false, ModType.mult) * rarityBoost;
        // For blacksmith items, a crafted piece uses the craft bonus, a reroll uses the reroll
        // boost, and anything else uses both fusion bonuses.
        if (fromWhere == Feature.blacksmith)
        {
            if (crafted) bonus *= GM.blacksmithMgr.craftRarityBonus;
            else if (reroll) bonus *= GM.blacksmithMgr.rerollQualityBoost;
            else bonus *= GM.blacksmithMgr.fusionRarityBonus * GM.blacksmithMgr.currentFusionRarityBonus;
        }
        // Rarity climbs one step from crappy per successful roll until a roll fails or divine is
        // reached. Bonus 1 gives a 0.5 step chance, so half of all pieces stay crappy. Bonus 4
        // would give 1.0 but is capped at 0.9, so the climb always ends.
        double stepChance = Math.Min(0.9, 0.5 * Math.Sqrt(bonus));
        int newRarity = (int)Rarity.crappy;
        while (newRarity < (int)Rarity.divine && CustomFunx.GetRandomNumber(0d, 1d) < stepChance)
            newRarity++;
        rarity = (Rarity)newRarity;
    }

    public void DetermineElementalProps()
    {
        // Fresh copies are made, so changing this piece's affinities never alters the data's list.
        elementMods = new List<ElementalProperty>();
        foreach (ElementalProperty prop in GetData().elementalProperties)
            elementMods.Add(new ElementalProperty(prop.element, prop.value));
        element = GetData().defaultElement;
        // Only weapons can roll a random element instead of the default.
        if (GetData().slot == EquipSlot.weapon && CustomFunx.GetRandomNumber(0d, 1d) < GetData().chanceForRandomElement)
            element = CustomFunx.GetRandomNewElement(Element.none, Element.none, false);
    }

    public void RerollAttributes(GameManager GM, bool rerolled, int timesCrafted)
    {
        attributes = new List<EquipMod>();
        foreach (EquipModData mod in GetData().baseStats)
        {
            // A mod with a chance of 1 or more is always added. Otherwise it is skipped when the
            // roll exceeds its chance.
            if (mod.chance < 1 && CustomFunx.GetRandomNumber(0d, 1d) > mod.chance)
                continue;
            attributes.Add(new EquipMod
            {
                stat = mod.stat,
                type = mod.type,
                amount = mod.GetPossibleValue(GM, GetData(), rarity, level, timesCrafted, rerolled),
            });
        }
        // Attack speed and splash or deflect chance are rerolled together with the attributes.
        attackSpeed = DetermineAttackSpeedAdjust(false, false);
        splashDeflectChance = (float)DetermineSplashDeflectChance(false, false);
        if (rerolled)
            metrics.UpdateMetric(MetricType.rerolled, 1);
    }

    public void GenerateProperties(GameManager GM, bool forceProperty)
    {
        ItemData data = GetData();
        properties = new List<SpecialProperty>();
        propertySlots = data.guaranteedPropertySlots;
        foreach (double chance in data.optionalSlotChance)
        {
            // Each optional slot rolls on its own, with its chance scaled by the blacksmith's
            // property boost.
            if (CustomFunx.GetRandomNumber(0d, 1d) < chance * GM.blacksmithMgr.propertyCraftBoost)
                propertySlots++;
        }
        foreach (SpecialProperty mandatory in data.mandatoryProperties)
        {
            // forceProperty adds every mandatory property without checking it.
            if (forceProperty || mandatory.ActivateCheck(1f))
                AddCopyOf(mandatory);
        }
        if (forceProperty)
            propertySlots = Math.Max(propertySlots, 1);
        // Slots are raised to at least the property count, so mandatory properties always fit. Any
        // remaining slots are then filled.
        propertySlots = Math.Max(propertySlots, properties.Count);
        while (properties.Count < propertySlots)
            AddProperty(GM, true);
    }

    public float DetermineAttackSpeedAdjust(bool slowest, bool fastest)
    {
        float baseSpeed = GetData().attackSpeed;
        // The fast bound shrinks as rarity rises. A base of 2.0 at rarity 5 gives 2 × 0.85 / 1.1 ≈
        // 1.55 against a slow bound of 2.2, and the result is rolled between the two.
        float fast = baseSpeed * 0.85f / (1 + 0.02f * (int)rarity);
        float slow = baseSpeed * 1.1f;
        if (fastest) return fast;
        if (slowest) return slow;
        return (float)CustomFunx.GetRandomNumber(fast, slow);
    }

    public double DetermineSplashDeflectChance(bool lowest, bool highest)
    {
        double baseChance = GetData().splashOrDeflectChance;
        double low = baseChance * 0.75;
        // Only the upper bound grows with rarity. A base of 0.2 at rarity 2 gives a range of 0.15
        // to 0.275.
        double high = baseChance * 1.25 * (1 + 0.05 * (int)rarity);
        if (lowest) return low;
        if (highest) return high;
        return CustomFunx.GetRandomNumber(low, high);
    }

    // the armorer's offer for the piece, rolled as ArmoryMgr.SelectItemToSell rolls one for a piece without it
    void RollSellOffer(GameManager GM)
    {
        // types and mods share an index, with one more entry than odds, so the last entry covers
        // rolls above the final threshold.
        ResourceType[] types = { ResourceType.mullets, ResourceType.wood, ResourceType.ore, ResourceType.gems, ResourceType.runestones, ResourceType.prints, ResourceType.turds };
        GlobalModTypes[] mods = { GlobalModTypes.mullets, GlobalModTypes.wood, GlobalModTypes.ore, GlobalModTypes.gems, GlobalModTypes.runestones, GlobalModTypes.prints, GlobalModTypes.turds };
        double[] odds = { 0.5, 0.65, 0.75, 0.83, 0.9, 0.96 };
        double roll = CustomFunx.GetRandomNumber(0d, 1d);
        int i = 0;
        // The index is the first threshold the roll falls below. A roll of 0.7 passes 0.5 and 0.65
        // and stops at 0.75, giving index 2 (ore). A roll of 0.96 or more gives index 6.
        while (i < odds.Length && roll >= odds[i])
            i++;
        // The value is divided by 2^(i+4), so index 0 divides by 16 and index 6 by 1024, with at
        // least 1 offered.
        sellOffer = new Resource(types[i], Math.Max(1, GetValue() * GM.GetGlobalModValue(mods[i], false, ModType.mult) / Math.Pow(2, i + 4)));
    }
    #endregion

    #region Upgrades
    public void AddProperty(GameManager GM, bool fromItemList)
    {
        // Does nothing once every slot is filled.
        if (properties.Count >= propertySlots)
            return;
        if (fromItemList)
        {
            // The first optional property that is not already present and passes its boosted check
            // is added, and the method ends there.
            foreach (SpecialProperty optional in GetData().optionalProperties)
            {
                if (!HasProperty(optional.bonus) && optional.ActivateCheck((float)GM.blacksmithMgr.propertyCraftBoost))
                {
                    AddCopyOf(optional);
                    return;
                }
            }
        }
        SpecialProperty prop = new SpecialProperty();
        // Up to 10 rolls look for a bonus the piece lacks. If all 10 repeat, the last roll is
        // added anyway.
        for (int tries = 0; tries < 10; tries++)
        {
            prop.GenerateRandomProperty(GM, this);
            if (!HasProperty(prop.bonus))
                break;
        }
        properties.Add(prop);
    }

    public void DeleteProperty(int index)
    {
        // Out-of-range indexes and mandatory properties are left in place.
        if (index < 0 || index >= properties.Count || PropIsMandatory(properties[index].bonus))
            return;
        properties.RemoveAt(index);
    }

    public bool HasDeletableProperty()
    {
        return properties.Exists(prop => !PropIsMandatory(prop.bonus));
    }

    public bool HasMaxProps()
    {
        return properties.Count >= GetData().GetMaxPossibleSlots();
    }

    public bool PropIsMandatory(GlobalModTypes bonus)
    {
        return GetData().mandatoryProperties.Exists(prop => prop.bonus == bonus);
    }

    public ElementalProperty GetElementalAffinity(Element affinity)
    {
        ElementalProperty prop = elementMods.Find(mod => mod.element == affinity);
        // A missing affinity is created at 0 and stored, so this lookup can grow elementMods.
        if (prop == null)
        {
            prop = new ElementalProperty(affinity, 0f);
            elementMods.Add(prop);
        }
        return prop;
    }

    public void LevelUp(GameManager GM, double enhanceBoost)
    {
        level++;
        foreach (EquipMod mod in attributes)
        {
            EquipModData modData = GetData().GetEquipModData(mod.stat, mod.type);
            // Each attribute grows by its per-level value times enhanceBoost. Attributes with no
            // matching data stay unchanged.
            if (modData != null)
                mod.amount += modData.GetPerLevelValue(GM, rarity) * enhanceBoost;
        }
        metrics.UpdateMetric(MetricType.levelUp, 1);
    }

    public void GainXp(GameManager GM, float amount)
    {
        xp += amount;
        // The xp needed is 100 × level^1.5 × the item data's level: level 4 with data level 2
        // needs 1600. The cost is recomputed after every level, and leftover xp carries over.
        float needed = (float)(100 * Math.Pow(level, 1.5) * GetData().level);
        while (xp >= needed)
        {
            xp -= needed;
            LevelUp(GM, 1);
            needed = (float)(100 * Math.Pow(level, 1.5) * GetData().level);
        }
    }

    public void UpgradeRarity(GameManager GM)
    {
        // Rarity is never raised past awesome here, even though rolls can reach divine.
        if (rarity >= Rarity.awesome)
            return;
        Rarity oldRarity = rarity;
        rarity++;
        foreach (EquipMod mod in attributes)
        {
            // Amounts are rescaled by the new-to-old ratio of the rarity table. Damage and block
            // use their own table.
            if (mod.stat == Stats.damage || mod.stat == Stats.block)
                mod.amount *= CustomFunx.GetEquipDamageBlockRarityAdjust(rarity) / CustomFunx.GetEquipDamageBlockRarityAdjust(oldRarity);
            else
                mod.amount *= CustomFunx.GetEquipStatPropRarityMod(rarity) / CustomFunx.GetEquipStatPropRarityMod(oldRarity);
        }
    }

    public void ResetTriggerTime()
    {
        triggerTimeLeft = GetData().baseTriggerTime;
    }
    #endregion

    #region Info
    public Equipment CloneEquipment()
    {
        // MemberwiseClone is shallow, so the three lists are rebuilt below. Other reference fields
        // stay shared with the original.
        Equipment clone = (Equipment)MemberwiseClone();
        clone.attributes = attributes.Select(mod => new EquipMod { stat = mod.stat, type = mod.type, amount = mod.amount }).ToList();
        clone.properties = properties.Select(prop => new SpecialProperty(prop.bonus, prop.value, prop.activationChance)).ToList();
        clone.elementMods = elementMods.Select(prop => new ElementalProperty(prop.element, prop.value)).ToList();
        return clone;
    }

    public double GetValue()
    {
        // A base value of 10 at level 1 with rarity 0 and no properties is worth 10 × 2^1.1 ≈
        // 21.4. Each property adds 10% and each rarity step multiplies by 1.6.
        return GetData().baseValue * Math.Pow(level + 1, 1.1) * Math.Pow(1.6, (int)rarity) * (1 + 0.1 * properties.Count);
    }

    public string BuildTooltop(bool skipRarity, bool skipDesc, bool ForUpgRoll)
    {
        ItemData data = GetData();
        StringBuilder s = new StringBuilder();
        if (skipRarity) s.Append("<b>").Append(data.name).AppendLine("</b>");
        else s.Append("<b>").Append(DisplayConversions.FormatRarityString(rarity, data.name)).AppendLine("</b>");
        s.Append("<smallcaps>").Append(CustomFunx.GetEquipmentSlotDescription(data.slot)).Append(" - level ").Append(level.ToString("n0")).AppendLine("</smallcaps>");
        if (!skipDesc) s.Append("<size=14><i>").Append(data.desc).AppendLine("</i></size>");
        s.AppendLine();
        if (data.slot == EquipSlot.weapon)
        {
            s.Append(attackSpeed.ToString("n2")).AppendLine("s attack speed");
            s.Append(DisplayConversions.Percentage(splashDeflectChance, 1)).AppendLine(" splash damage chance");
            if (element != Element.none) s.Append(DisplayConversions.FormatElementString(element)).AppendLine(" damage");
        }
        else if (data.slot == EquipSlot.shield)
            s.Append(DisplayConversions.Percentage(splashDeflectChance, 1)).AppendLine(" deflect damage chance");
        foreach (EquipMod mod in attributes)
        {
            // Amounts under 100 show one decimal, larger ones none.
            s.Append("+").Append(mod.amount.ToString(mod.amount < 100 ? "n1" : "n0")).Append(" ").Append(DisplayConversions.StatDisplayText(mod.stat));
            if (ForUpgRoll) s.Append(" (max ").Append(mod.GetMaxPossibleValue(rarity, data).ToString("n1")).Append(")");
            s.AppendLine();
        }
        foreach (ElementalProperty prop in elementMods)
            s.Append(DisplayConversions.FormatResistanceValue(prop.GetActualValue(), true, false)).Append(" ").Append(DisplayConversions.FormatElementString(prop.element)).AppendLine(" affinity");
        if (propertySlots > 0)
        {
            s.AppendLine().AppendLine("<smallcaps>Special Properties</smallcaps>");
            foreach (SpecialProperty prop in properties)
                s.AppendLine(prop.GenerateTipString());
            // Slots without a property are listed as empty.
            for (int i = properties.Count; i < propertySlots; i++)
                s.AppendLine("<i>empty slot</i>");
        }
        return s.ToString();
    }
    #endregion

    bool HasProperty(GlobalModTypes bonus)
    {
        return properties.Exists(prop => prop.bonus == bonus);
    }

    void AddCopyOf(SpecialProperty source)
    {
        // The template from item data is copied, and the copy's value is then set for this piece.
        SpecialProperty prop = new SpecialProperty(source.bonus, source.value, source.activationChance);
        prop.SetInitialPropertyValue(this);
        properties.Add(prop);
    }
}
