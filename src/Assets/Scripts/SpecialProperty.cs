/*
 * Describes one equipment bonus: a GlobalModTypes kind, a numeric value and an activation chance.
 * Values are rolled from low/high ranges built from the item data's level, the equipment's own
 * level and a square-rooted rarity modifier, and a preset value gets a range around itself instead
 * of the per-kind range. The blacksmith path reuses the same two range builders on a temporary
 * Equipment, at level 1 for the floor and at a given level for the ceiling, to bound each
 * enhancement step. The bonus must be set before any range or roll call, because every range
 * depends on it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpecialProperty
{
    // Bonus should always be a GlobalModifierType
    public GlobalModTypes bonus;
    /// <summary>
    /// Ranges below yield small fractions such as 0.03, which GenerateTipString shows as a percent;
    /// a value of 0 tells SetInitialPropertyValue that no preset exists.
    /// </summary>
    public double value;
    
    /// <summary>
    /// Only the four-argument constructor sets this and minRarity, and being non-serialized they
    /// are not kept when the object is serialized.
    /// </summary>
    [System.NonSerialized]
    public double minLevel;
    [System.NonSerialized]
    public Rarity minRarity;
    /// <summary>
    /// ActivateCheck multiplies this by a caller bonus, so 1 with a bonus of 1 always passes.
    /// </summary>
    public float activationChance = 1; // optional for whether the unlocking mechanism actually unlocks it sometimes

    /// <summary>
    /// Leaves bonus at the enum default and value at 0, so a later SetInitialPropertyValue rolls
    /// from the per-kind range.
    /// </summary>
    public SpecialProperty()
    {
    }

    public SpecialProperty(GlobalModTypes whichBonus, double value, float activationChance = 1)
    {
        this.bonus = whichBonus;
        this.value = value;
        this.activationChance = activationChance;
    }

    /// <summary>
    /// activationChance keeps its field initializer of 1 here.
    /// </summary>
    public SpecialProperty(GlobalModTypes whichBonus, double value, double minLevel, Rarity minRarity)
    {
        this.bonus = whichBonus;
        this.value = value;
        this.minLevel = minLevel;
        this.minRarity = minRarity;
    }

    /// <summary>
    /// Returns whether the property unlocks this time, comparing a CustomFunx.GetRandomNumber(0, 1)
    /// result with activationChance times bonusToChance.
    /// </summary>
    public bool ActivateCheck (float bonusToChance)
    {
        // A zero chance is treated as unset: it is rewritten to 1 and the check passes without
        // rolling.
        if (activationChance == 0)
        {
            activationChance = 1;
            return true;
        }

        // Example: chance 0.5 and bonus 1.2 give 0.6, so the check passes when the random number
        // is below 0.6; a product of 1 or more passes whenever that number stays below 1.
        float roll = activationChance * bonusToChance;
        if (CustomFunx.GetRandomNumber(0d, 1d) < roll)
            return true;

        return false;
    }

    /// <summary>
    /// Rolls the final value through CustomFunx.WeightedRange with weight 1.4, choosing the bounds
    /// by whether a preset value exists.
    /// </summary>
    public void SetInitialPropertyValue (Equipment equip)
    {
        if (this.value == 0)
        {
            // No preset, so the bounds come from the bonus kind's table in GetPropertyValueRange.
            var range = GetPropertyValueRange(equip);
            this.value = CustomFunx.WeightedRange(range[0], range[1], 1.4d);
        }
        else
        {
            // A preset such as 0.1 becomes the default for GetInitialPropertyRange, so the roll
            // starts at 0.09 and can rise with level and rarity.
            var range = GetInitialPropertyRange(value, equip);
            this.value = CustomFunx.WeightedRange(range[0], range[1], 1.4d);
        }
    }

    /// <summary>
    /// Picks a bonus kind for the equipment's slot, then rolls its value; the bonus is assigned
    /// first because the range switch reads it.
    /// </summary>
    public void GenerateRandomProperty (GameManager GM, Equipment equip)
    {
        this.bonus = CustomFunx.GetRandomEquipProperty(GM, equip.GetData().slot);
        var range = GetPropertyValueRange(equip);
        this.value = CustomFunx.WeightedRange(range[0], range[1], 1.4d);
    }

    /// <summary>
    /// Returns a two-element list [low, high] around a preset default.
    /// </summary>
    public List<double> GetInitialPropertyRange (double defaultValue, Equipment equip)
    {
        List<double> range = new List<double>();

        // The floor ignores level and rarity, so it is always 90% of the default.
        double low = defaultValue * 0.9d;
        // Example: default 0.1, data level 32, equipment level 1, rarity modifier 1 gives 0.1 ×
        // 32^0.1 × 1 × 1 ≈ 0.1414; a level of 0 makes the high bound 0.
        double high = defaultValue * System.Math.Pow(equip.GetData().level, 0.1) * System.Math.Pow(equip.level, 0.1) *
            System.Math.Sqrt(CustomFunx.GetEquipStatPropRarityMod(equip.rarity));

        range.Add(low);
        range.Add(high);
        return range;
    }

    /// <summary>
    /// Returns [low, high] for this.bonus; each bound is base + dataLevel × slope +
    /// CalcEquipPerLvlValue(equipment level, rate), all times the square root of the rarity
    /// modifier.
    /// </summary>
    public List<double> GetPropertyValueRange (Equipment equip)
    {
        List<double> range = new List<double>();

        // Square-rooting damps the rarity effect; a modifier of 4 scales both bounds by 2.
        double rarityMod = System.Math.Sqrt(CustomFunx.GetEquipStatPropRarityMod(equip.rarity));


        // In every group the high bound uses a larger base and exactly double both the data-level
        // slope and the per-level rate of the low bound.
        switch (this.bonus)
        {
            case GlobalModTypes.strength:
            case GlobalModTypes.toughness:
            case GlobalModTypes.intelligence:
            case GlobalModTypes.spirit:
            case GlobalModTypes.agility:
            case GlobalModTypes.luck:
            case GlobalModTypes.aptitude:
            case GlobalModTypes.mulletude:
            case GlobalModTypes.perception:
            case GlobalModTypes.maxHP:
            case GlobalModTypes.resistAllStatus:
                // Example for strength at data level 10 with rarity factor 1: low = 0.01 + 0.02 +
                // CalcEquipPerLvlValue(level, 0.0005), high = 0.02 + 0.04 +
                // CalcEquipPerLvlValue(level, 0.001).
                range.Add((0.01d + (equip.GetData().level * 0.002d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0005)) * rarityMod);
                range.Add((0.02d + (equip.GetData().level * 0.004d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.001)) * rarityMod);
                break;
            case GlobalModTypes.xpHero:
            case GlobalModTypes.xpActivity:
            case GlobalModTypes.xpSkill:
            case GlobalModTypes.xpClass:
            case GlobalModTypes.xpFeature:
            case GlobalModTypes.xpAirship:
                range.Add((0.02d + (equip.GetData().level * 0.0025d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.001)) * rarityMod);
                range.Add((0.04d + (equip.GetData().level * 0.005d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                break;
            case GlobalModTypes.inflictStatusChance:
            case GlobalModTypes.inflictBerzerk:
            case GlobalModTypes.inflictBleed:
            case GlobalModTypes.inflictBlind:
            case GlobalModTypes.inflictBurn:
            case GlobalModTypes.inflictJinxed:
            case GlobalModTypes.inflictPoison:
            case GlobalModTypes.inflictSeal:
            case GlobalModTypes.inflictSleep:
            case GlobalModTypes.inflictSlow:
            case GlobalModTypes.inflictStoned:
                // This inflict group has a wider spread than the others: its high base is three
                // times its low base.
                range.Add((0.02d + (equip.GetData().level * 0.0025d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.001)) * rarityMod);
                range.Add((0.06d + (equip.GetData().level * 0.005d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                break;
            case GlobalModTypes.inflictConfused:
            case GlobalModTypes.inflictDazed:
            case GlobalModTypes.inflictFear:
            case GlobalModTypes.inflictFrozen:
            case GlobalModTypes.inflictStupidified:
                // These inflicts start lower than the group above, at 0.01 against 0.02.
                range.Add((0.01d + (equip.GetData().level * 0.0025d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.001)) * rarityMod);
                range.Add((0.035d + (equip.GetData().level * 0.005d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                break;
            case GlobalModTypes.resistConfused:
            case GlobalModTypes.resistDazed:
            case GlobalModTypes.resistFear:
            case GlobalModTypes.resistFrozen:
            case GlobalModTypes.resistStupidified:
                // These status resists sit below the resists in the next group, which have a 0.1
                // low base.
                range.Add((0.05d + (equip.GetData().level * 0.003d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                range.Add((0.15d + (equip.GetData().level * 0.006d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.004)) * rarityMod);
                break;
            case GlobalModTypes.resistBerzerk:
            case GlobalModTypes.resistBleed:
            case GlobalModTypes.resistBlind:
            case GlobalModTypes.resistBurn:
            case GlobalModTypes.resistInept:
            case GlobalModTypes.resistJinxed:
            case GlobalModTypes.resistPoison:
            case GlobalModTypes.resistSeal:
            case GlobalModTypes.resistSleep:
            case GlobalModTypes.resistSlow:
            case GlobalModTypes.resistStoned:
            case GlobalModTypes.resistUnbalanced:
                range.Add((0.1d + (equip.GetData().level * 0.004d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0025)) * rarityMod);
                range.Add((0.25d + (equip.GetData().level * 0.008d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.005)) * rarityMod);
                break;
            case GlobalModTypes.chanceCrit:
            case GlobalModTypes.chanceDodge:
            case GlobalModTypes.chanceSplash:
            case GlobalModTypes.chanceDeflect:
            case GlobalModTypes.chanceCritRedux:
            case GlobalModTypes.chanceDodgeRedux:
            case GlobalModTypes.chanceDeflectRedux:
            case GlobalModTypes.chanceCanxRedux:
                range.Add((0.075d + (equip.GetData().level * 0.003d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                range.Add((0.15d + (equip.GetData().level * 0.006d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.004)) * rarityMod);
                break;
            case GlobalModTypes.chanceCanx:
            case GlobalModTypes.itemEffectiveness:
                range.Add((0.05d + (equip.GetData().level * 0.0025d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0015)) * rarityMod);
                range.Add((0.1d + (equip.GetData().level * 0.005d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.003)) * rarityMod);
                break;
            case GlobalModTypes.damageAll:
            case GlobalModTypes.defendAll:
            case GlobalModTypes.airDamage:
            case GlobalModTypes.awesomeDamage:
            case GlobalModTypes.earthDamage:
            case GlobalModTypes.fireDamage:
            case GlobalModTypes.holyDamage:
            case GlobalModTypes.lightningDamage:
            case GlobalModTypes.pizzaDamage:
            case GlobalModTypes.stupidDamage:
            case GlobalModTypes.voidDamage:
            case GlobalModTypes.waterDamage:
                range.Add((0.005d + (equip.GetData().level * 0.002d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0004)) * rarityMod);
                range.Add((0.01d + (equip.GetData().level * 0.004d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0008)) * rarityMod);
                break;
            case GlobalModTypes.damagePhysical:
            case GlobalModTypes.damageMagical:
            case GlobalModTypes.damagePsionic:
            case GlobalModTypes.defendPhysical:
            case GlobalModTypes.defendMagical:
            case GlobalModTypes.defendPsionic:
                range.Add((0.015d + (equip.GetData().level * 0.002d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0005)) * rarityMod);
                range.Add((0.03d + (equip.GetData().level * 0.004d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.001)) * rarityMod);
                break;
            case GlobalModTypes.damageRegular:
            case GlobalModTypes.damageCrit:
            case GlobalModTypes.damageSplash:
            case GlobalModTypes.damageAOE:
            case GlobalModTypes.damageBoss:
            case GlobalModTypes.defendRegular:
            case GlobalModTypes.defendCrit:
            case GlobalModTypes.defendSplash:
            case GlobalModTypes.defendAOE:
            case GlobalModTypes.defendBoss:
            case GlobalModTypes.damageSkill:
            case GlobalModTypes.defendSkill:
                range.Add((0.02d + (equip.GetData().level * 0.003d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                range.Add((0.04d + (equip.GetData().level * 0.006d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.004)) * rarityMod);
                break;
              case GlobalModTypes.speedAttackRecovery:
            case GlobalModTypes.speedSkill:
            case GlobalModTypes.skillCooldown:
            case GlobalModTypes.skillRecovery:
            case GlobalModTypes.heroItemCooldown:
            case GlobalModTypes.itemUseSpeed:
            case GlobalModTypes.itemRecoveryTime:
            case GlobalModTypes.dropChanceAll:
                range.Add((0.05d + (equip.GetData().level * 0.003d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                range.Add((0.10d + (equip.GetData().level * 0.006d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.004)) * rarityMod);
                break;
            case GlobalModTypes.speedHealing:
            case GlobalModTypes.speedRez:
            case GlobalModTypes.rezDecrementSpeed:
            case GlobalModTypes.rezCountChanceIgnore:
            case GlobalModTypes.rezWithBuffChance:
            case GlobalModTypes.rezHalfTimerChance:
                range.Add((0.075d + (equip.GetData().level * 0.003d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                range.Add((0.15d + (equip.GetData().level * 0.006d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.004)) * rarityMod);
                break;
            case GlobalModTypes.chanceBattleBoost:
            case GlobalModTypes.chanceCombatSurprise:
            case GlobalModTypes.chanceCombatAmbush:
            case GlobalModTypes.targetingQuality:
            case GlobalModTypes.dungeonEventSuccess:
            case GlobalModTypes.dungeonEventFailRedux:
                range.Add((0.1d + (equip.GetData().level * 0.003d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                range.Add((0.20d + (equip.GetData().level * 0.006d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.004)) * rarityMod);
                break;
            case GlobalModTypes.heroAdvSpeedActyBoost:
            case GlobalModTypes.heroTavernActyBoost:
            case GlobalModTypes.heroSmithActyBoost:
            case GlobalModTypes.heroAlchemyActyBoost:
            case GlobalModTypes.heroApothActyBoost:
            case GlobalModTypes.heroOozeCollectActyBoost:
                range.Add((0.08d + (equip.GetData().level * 0.004d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0025)) * rarityMod);
                range.Add((0.15d + (equip.GetData().level * 0.008d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.005)) * rarityMod);
                break;
            case GlobalModTypes.heroBuildActyBoost:
            case GlobalModTypes.heroArtifactActyBoost:
            case GlobalModTypes.heroExpedActyBoost:
            case GlobalModTypes.adventureSpeed:
                range.Add((0.06d + (equip.GetData().level * 0.003d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.002)) * rarityMod);
                range.Add((0.12d + (equip.GetData().level * 0.006d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.004)) * rarityMod);
                break;
            case GlobalModTypes.chanceFullPierce:
            case GlobalModTypes.piercePercent:
            case GlobalModTypes.heroGatherActyBoost:
            case GlobalModTypes.heroResearchActyBoost:
            case GlobalModTypes.heroRelicActyBoost:
            case GlobalModTypes.heroBlessingActyBoost:
            case GlobalModTypes.heroGardenActyBoost:
            case GlobalModTypes.heroComputeActyBoost:
            case GlobalModTypes.diveSpeed:
            case GlobalModTypes.studySpeed:
            case GlobalModTypes.dojoTrainSpeed:
                range.Add((0.05d + (equip.GetData().level * 0.0025d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0015)) * rarityMod);
                range.Add((0.10d + (equip.GetData().level * 0.005d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.003)) * rarityMod);
                break;
            case GlobalModTypes.combatMullets:
            case GlobalModTypes.combatOoze:
                range.Add((0.08d + (equip.GetData().level * 0.004d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0025)) * rarityMod);
                range.Add((0.15d + (equip.GetData().level * 0.008d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.005)) * rarityMod);
                break;
            case GlobalModTypes.combatRewards:
                range.Add((0.05d + (equip.GetData().level * 0.004d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.0025)) * rarityMod);
                range.Add((0.09d + (equip.GetData().level * 0.008d) + CustomFunx.CalcEquipPerLvlValue(equip.level, 0.005)) * rarityMod);
                break;
        }
        
        // Any kind not listed above, for example inflictInept, falls through with an empty list
        // and gets 0.01 to 0.05, with a log line naming the kind.
        if (range.Count == 0)
        {
            range.Add(0.01);
            range.Add(0.05);
            Debug.Log("Missing range for " + this.bonus.ToString());
        }

        return range;
    }

    /// <summary>
    /// Builds tooltip text: the value formatted as a percent, followed by the kind's description.
    /// </summary>
    public string GenerateTipString (bool softcapped = false)
    {
        string propTip = "";

        // Softcapped values are wrapped in Unity rich-text green tags; only the number is colored,
        // not the description.
        if (softcapped)
            propTip += "<color=green>";
        propTip += DisplayConversions.FormatBonusForDisplay(this.bonus, value, UpgradeDisplayType.percent, 1);
        if (softcapped)
            propTip += "</color>";

        propTip += " " + CustomFunx.GetGlobalModDescription(bonus);

        return propTip;
    }

    /// <summary>
    /// The parameter bonus shadows the field here: inside this method it is the double multiplier,
    /// while the helpers still read this.bonus. The method raises value by one step and returns the
    /// amount added.
    /// </summary>
    public double BlacksmithEnhanceProperty(ItemData data, Rarity itemRarity, double itemLevel, int times, double bonus)
    {

        

        // The ceiling is computed at the given item level and the floor at level 1, so the span
        // covers the full growth from a fresh item to the current level.
        double max = GetHighestPossibleValue(data, itemRarity, itemLevel);
        double min = GetLowestPossibleValue(data, itemRarity);
        // A normal step is a fifteenth of the span, scaled by a random factor from 0.95 to 1.04
        // and by sqrt(bonus); a bonus of 4 doubles it.
        double diff = (max - min) / 15d * CustomFunx.GetRandomNumber(0.95d, 1.04d) * System.Math.Sqrt(bonus);
        
        // Past the ceiling, enhancement continues with much smaller steps instead of stopping.
        if (this.value >= max)
        {
            // we use some hard coded value so we can get from 1 towards the max
            double whatToMakeMax = 130 + (times * 5);
            // The divisor grows with times: times 4 gives 150, so the step is about a tenth of a
            // normal one, and it shrinks further with each enhancement.
            diff = ((max - min) / whatToMakeMax) * CustomFunx.GetRandomNumber(0.95d, 1.04d) * System.Math.Sqrt(bonus);
        }
        else if (diff + value > max)
        {
            // An overshooting step is cut to land exactly on max; example: min 0.1, max 0.4, value
            // 0.39 gives a base step near 0.02, trimmed to 0.01.
            diff = max - value;
        }

        this.value += diff;

        return diff;
    }

    /// <summary>
    /// Builds a temporary level-1 Equipment from the item id and rarity and returns the low bound
    /// that a fresh roll could reach.
    /// </summary>
    public double GetLowestPossibleValue(ItemData itemData, Rarity itemRarity)
    {
        Equipment check = new Equipment(itemData.id, itemRarity);
        check.level = 1;
        SpecialProperty itemProp = itemData.HasProperty(this.bonus);
        // Mirrors SetInitialPropertyValue: with no preset, or a preset of 0, the per-kind table is
        // used.
        if (itemProp == null)
            return GetPropertyValueRange(check)[0];
        else
        {
            if(itemProp.value == 0)
                return GetPropertyValueRange(check)[0];

            // A nonzero preset on the item data gives 90% of that preset as the floor.
            SpecialProperty prop = new SpecialProperty(itemProp.bonus, itemProp.value, 1);
            return GetInitialPropertyRange(prop.value, check)[0];
        }
    }

    /// <summary>
    /// Same as GetLowestPossibleValue but at equipLevel and taking the high bound, so it grows with
    /// both the level and rarity.
    /// </summary>
    public double GetHighestPossibleValue(ItemData itemData, Rarity itemRarity, double equipLevel)
    {
        Equipment check = new Equipment(itemData.id, itemRarity);
        check.level = equipLevel;

        SpecialProperty itemProp = itemData.HasProperty(this.bonus);
        if (itemProp == null)
            return GetPropertyValueRange(check)[1];
        else
        {
            if (itemProp.value == 0)
                return GetPropertyValueRange(check)[1];

            SpecialProperty prop = new SpecialProperty(itemProp.bonus, itemProp.value, 1);
            return GetInitialPropertyRange(prop.value, check)[1];
        }
    }


    /// <summary>
    /// Maps an inflict bonus to the status it applies; inflictStatusChance maps to randomNegative.
    /// </summary>
    public StatusEffects GetInflictedStatusEffect()
    {
        StatusEffects stat;
        switch(bonus)
        {
            case GlobalModTypes.inflictBerzerk:
                stat = StatusEffects.berzerk;
                break;
            case GlobalModTypes.inflictBleed:
                stat = StatusEffects.bleed;
                break;
            case GlobalModTypes.inflictBlind:
                stat = StatusEffects.blind;
                break;
            case GlobalModTypes.inflictBurn:
                stat = StatusEffects.burn;
                break;
            case GlobalModTypes.inflictConfused:
                stat = StatusEffects.confused;
                break;
            case GlobalModTypes.inflictDazed:
                stat = StatusEffects.dazed;
                break;
            case GlobalModTypes.inflictFear:
                stat = StatusEffects.fear;
                break;
            case GlobalModTypes.inflictFrozen:
                stat = StatusEffects.frozen;
                break;
            case GlobalModTypes.inflictInept:
                stat = StatusEffects.inept;
                break;
            case GlobalModTypes.inflictJinxed:
                stat = StatusEffects.jinxed;
                break;
            case GlobalModTypes.inflictPoison:
                stat = StatusEffects.poison;
                break;
            case GlobalModTypes.inflictSeal:
                stat = StatusEffects.seal;
                break;
            case GlobalModTypes.inflictSleep:
                stat = StatusEffects.sleep;
                break;
            case GlobalModTypes.inflictSlow:
                stat = StatusEffects.slow;
                break;
            case GlobalModTypes.inflictStoned:
                stat = StatusEffects.stoned;
                break;
            case GlobalModTypes.inflictStupidified:
                stat = StatusEffects.stupidified;
                break;
            case GlobalModTypes.inflictStatusChance:
                stat = StatusEffects.randomNegative;
                break;
            // Any non-inflict kind, such as a resist or damage bonus, maps to none, which callers
            // can test for.
            default:
                stat = StatusEffects.none;
                break;
        }
        return stat;
    }
}
