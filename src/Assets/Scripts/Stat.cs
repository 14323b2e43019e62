/*
 * Holds one hero stat: a saved base value, the value computed from it, and amountLeft. For maxHP,
 * amountLeft is the current hp; for every other stat, CalcStat sets it to the computed value.
 * Equipment and property bonuses sit in unsaved fields. They build up through the Add and Apply
 * methods and take effect only when CalcStat runs. Calling ResetEquipmentStats, then the bonus
 * calls, then CalcStat keeps old bonuses from stacking up.
 */
using System;
using UnityEngine;

[Serializable]
public class Stat
{
    public Stats stat;
    public double baseValue;
    public double calculatedValue;
    public double amountLeft;

    /// <summary>
    /// These are not saved with the stat. They count only what has been added since construction or
    /// since the last ResetEquipmentStats.
    /// </summary>
    [NonSerialized]
    private double equipmentFlat;
    [NonSerialized]
    private double equipmentMult = 1;
    [NonSerialized]
    private double propertyMult = 1;

    public Stat()
    {
    }

    public Stat(Stats stat, double value)
    {
        this.stat = stat;
        baseValue = value;
        calculatedValue = value;
        amountLeft = value;
    }

    /// <summary>
    /// Also copies the unsaved bonus fields, so the copy computes the same value when CalcStat runs
    /// on it.
    /// </summary>
    public Stat(Stat other)
    {
        stat = other.stat;
        baseValue = other.baseValue;
        calculatedValue = other.calculatedValue;
        amountLeft = other.amountLeft;
        equipmentFlat = other.equipmentFlat;
        equipmentMult = other.equipmentMult;
        propertyMult = other.propertyMult;
    }

    public void AddEquipmentMult(double amount)
    {
        equipmentMult += amount;
    }

    public void AddEquipmentStats(double amount)
    {
        equipmentFlat += amount;
    }

    public void ApplyProperty(SpecialProperty property)
    {
        propertyMult += property.value;
    }

    // base + flat bonuses, then the class, talent, equipment and property multipliers
    public void CalcStat(Hero hero, double talentMult, double classMult, double postTalentMult, double flatBonus, double dojoBonus)
    {
        double prestige = 0;
        PrestigeUpgradeType prestigeType = GetPrestigeType();
        // Stats without their own prestige upgrade map to damage, and they get no prestige
        // addition here.
        if (prestigeType != PrestigeUpgradeType.damage)
        {
            prestige = hero.GetPrestigeUpgrade(prestigeType).GetValue(0);
        }

        double oldValue = calculatedValue;
        // Flat parts are added first, then all multipliers apply together. For example, base 10 +
        // prestige 2 + flat 3 + gear 5 gives 20, and class 1.5 × talent 1.2 × gear 1.1 turns that
        // into 39.6.
        double value = baseValue + prestige + flatBonus + dojoBonus + equipmentFlat;
        value *= classMult * talentMult * postTalentMult * equipmentMult * propertyMult;
        // The result is floored at 1, so heavy penalties never push a stat to zero or below.
        if (value < 1)
        {
            value = 1;
        }
        calculatedValue = value;

        if (stat == Stats.maxHP)
        {
            // On the first calculation (old value 0), or when current hp exceeds the new max, hp
            // is set to full.
            if (oldValue <= 0 || amountLeft > calculatedValue)
            {
                amountLeft = calculatedValue;
            }
            else if (amountLeft > 0)
            {
                // For example, 50 of 100 hp becomes 60 when max hp rises to 120. Hp at or below
                // zero is left unchanged.
                amountLeft = amountLeft / oldValue * calculatedValue; // keep the same share of hp when max hp changes
            }
        }
        else
        {
            amountLeft = calculatedValue;
        }
    }

    public float CurrentPercentage()
    {
        if (calculatedValue <= 0)
        {
            return 0;
        }
        // Clamped, so negative amountLeft shows as 0 and the result never exceeds 1.
        return Mathf.Clamp01((float)(amountLeft / calculatedValue));
    }

    public void GainBaseStats(double amount)
    {
        baseValue += amount;
    }

    public float GetAfterPrestigeBase(Hero hero, PrestigeUpgradeType type)
    {
        return (float)(baseValue + hero.GetPrestigeUpgrade(type).GetValue(0));
    }

    public PrestigeUpgradeType GetPrestigeType()
    {
        switch (stat)
        {
            case Stats.maxHP: return PrestigeUpgradeType.maxHP;
            case Stats.strength: return PrestigeUpgradeType.strength;
            case Stats.toughness: return PrestigeUpgradeType.toughness;
            case Stats.intelligence: return PrestigeUpgradeType.intelligence;
            case Stats.spirit: return PrestigeUpgradeType.spirit;
            case Stats.aptitude: return PrestigeUpgradeType.aptitude;
            case Stats.perception: return PrestigeUpgradeType.perception;
            case Stats.agility: return PrestigeUpgradeType.agility;
            case Stats.mulletude: return PrestigeUpgradeType.mulletude;
            case Stats.luck: return PrestigeUpgradeType.luck;
            default: return PrestigeUpgradeType.damage; // damage and block are added in the hero's damage calc
        }
    }

    public void ResetEquipmentStats()
    {
        equipmentFlat = 0;
        equipmentMult = 1;
        propertyMult = 1;
    }

    public double RestoreHP(double amount)
    {
        if (amount <= 0)
        {
            return 0;
        }
        // Only the missing amount is healed and returned: with max 100, current 80 and a heal of
        // 50, it restores and returns 20. Full or overfull hp returns 0.
        double missing = calculatedValue - amountLeft;
        if (missing <= 0)
        {
            return 0;
        }
        if (amount > missing)
        {
            amount = missing;
        }
        amountLeft += amount;
        return amount;
    }

    public void SetToMax()
    {
        amountLeft = calculatedValue;
    }

    public void SetToValue(double value)
    {
        // Only the upper bound is enforced; a negative value is kept.
        amountLeft = value;
        if (amountLeft > calculatedValue)
        {
            amountLeft = calculatedValue;
        }
    }

    public void TakeDamage(double damage)
    {
        // There is no floor, so amountLeft can drop below zero; CurrentPercentage reports that as
        // 0.
        amountLeft -= damage;
    }
}
