/*
 * Builds the catalogue of hero passive traits and the arithmetic that scales each trait's value
 * range by rarity. GeneratePossiblePassivesList returns a weighted pool of passive types for a
 * rarity, with repeated entries acting as weights. GetHeroPassiveData turns any one type into a
 * new HeroPassiveData holding its display name, description text, base low and high values and
 * per-rarity growth, and every type the pool can contain has its own case there. On an instance,
 * GetHighestPossibleValue and GetLowestPossibleValue derive the rarity-scaled bounds. The span
 * between those bounds drives CalculatePercentageValue, GetEquivalentPercentageValue and
 * GetPerLevelPassiveIncrease. Nothing is shared between instances or calls; each object carries
 * only its own fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data for one passive. The fields are public and mutable, and every lookup builds a new
/// object, so editing a returned instance changes neither other instances nor later lookups of the
/// same type.
/// </summary>
public class HeroPassiveData
{
    /// <summary>
    /// Display name, not a unique key: 'Charged' is used by affinityLightning, attackLightning and
    /// inflictDazed, and 'Breezy', 'Righteous', 'Handy' and 'Proficient' each belong to two types,
    /// so a name cannot be mapped back to a single HeroPassiveType.
    /// </summary>
    public string name;
    /// <summary>
    /// Sentence text with a ** token at the spot where the amount reads in the sentence; this class
    /// stores the string exactly as given and never substitutes the token.
    /// </summary>
    public string desc;
    /// <summary>
    /// Display style. Among the lookup cases, percent is used by all but four: flat for
    /// moreTalentPoints and the default entry, and flatDecimal1 for the two on-hit cooldown
    /// reductions. No method in this class reads it.
    /// </summary>
    public UpgradeDisplayType upgradeDisplayType;
    /// <summary>
    /// Lower bound when the rarity's integer value is zero; GetLowestPossibleValue adds half of
    /// perRarityIncrease for each unit of rarity on top of it.
    /// </summary>
    public double valueLow;
    /// <summary>
    /// Upper bound when the rarity's integer value is zero; GetHighestPossibleValue adds the full
    /// perRarityIncrease for each unit of rarity, so the top pulls away from the bottom as rarity
    /// rises.
    /// </summary>
    public double valueHigh;
    /// <summary>
    /// Growth per unit of rarity. The high bound gets all of it and the low bound half, so the span
    /// (high minus low) widens by perRarityIncrease / 2 per step: a 0.01 step adds 0.005 to the
    /// span each time.
    /// </summary>
    public double perRarityIncrease;
    /// <summary>
    /// Number of decimals intended for display. It stays 2 unless the constructor gets another
    /// value, and among the lookup cases only moreTalentPoints passes 0.
    /// </summary>
    public int decimalPlacesToDisplay;

    /// <summary>
    /// Copies each argument into its field without checking it, so a low above the high or a
    /// negative per-rarity step is stored as given and flows into every bound and span calculation.
    /// Argument order is low, high, per-rarity step, display type, then the optional decimals,
    /// which the lookup cases rely on positionally.
    /// </summary>
    public HeroPassiveData(string name, string desc, double low, double high, double perRarity, UpgradeDisplayType upgradeDisplayType, int decimalsToDisplay = 2)
    {
        this.name = name;
        this.desc = desc;
        this.upgradeDisplayType = upgradeDisplayType;
        this.valueLow = low;
        this.valueHigh = high;
        this.perRarityIncrease = perRarity;
        this.decimalPlacesToDisplay = decimalsToDisplay;
    }

    /// <summary>
    /// Turns an amount into a fraction of the rarity's span by dividing it by (highest − lowest).
    /// The lowest bound is not subtracted, so 0 maps to 0, not the lowest bound. Example,
    /// adventureBoost (0.1, 0.15, 0.02) at rarity integer 2: highest 0.19, lowest 0.12, span 0.07,
    /// and a value of 0.035 gives 0.5. With a zero span, as in the default entry, double division
    /// gives NaN for a zero value and an infinity otherwise.
    /// </summary>
    public double CalculatePercentageValue(double value, Rarity rarity)
    {
        return value / (GetHighestPossibleValue(rarity) - GetLowestPossibleValue(rarity));
    }

    /// <summary>
    /// Builds a fresh weighted pool of passive types. Repetition is the weighting: a type added
    /// three times fills three slots, three times the share of a one-slot type. Every call starts
    /// from the same 91 base entries, and each rarity threshold the argument meets appends its own
    /// block. A rarity meeting all nine thresholds yields 261 entries. A new list is allocated per
    /// call, so a caller may remove or reorder entries without affecting later calls.
    /// </summary>
    public static List<HeroPassiveType> GeneratePossiblePassivesList(Rarity rarity)
    {
        // These nine types get a single slot each for every rarity, the lightest weight in the
        // base pool; growthLuck is the only stat growth here rather than in the triple loop below.
        List<HeroPassiveType> output = new List<HeroPassiveType>
        {
            // basic passives here: these should be the passives about as helpful as normal. i.e. level up normally
            HeroPassiveType.cheaperToHire,
            HeroPassiveType.growthLuck,

            // affinity chances: increases all affinity chances slightly
            HeroPassiveType.affinityPizza,
            HeroPassiveType.affinityAwesome,
            HeroPassiveType.affinityStupid,

            // Affliction resistance passives
            HeroPassiveType.resistBerzerk,
            HeroPassiveType.resistInept,

            // affliction infliction passives
            HeroPassiveType.inflictInept,
            HeroPassiveType.inflictBerzerk,
        };

        // Ten types, three passes: 30 entries, each with triple the weight of the single-slot
        // types above.
        for (int i = 0; i < 3; i++) // here intentionally adds these stat bonus HeroPassiveTypes 3 times as they are the default common passives
        {
            output.Add(HeroPassiveType.growthHP);
            output.Add(HeroPassiveType.growthDef);
            output.Add(HeroPassiveType.growthInt);
            output.Add(HeroPassiveType.growthApt);
            output.Add(HeroPassiveType.growthSpt);
            output.Add(HeroPassiveType.growthPer);

            output.Add(HeroPassiveType.moreXP);

            output.Add(HeroPassiveType.slimy);
            output.Add(HeroPassiveType.hairy);

            output.Add(HeroPassiveType.fasterItemCooldown);
        }

        // Twenty-six types, two passes: 52 entries. After this loop the pool holds 9 + 30 + 52 =
        // 91 entries regardless of rarity, so the returned list is never empty.
        for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
        {
            // growth passives here make the hero level up faster
            output.Add(HeroPassiveType.growthMul);

            // boost passives here cause the hero to make a certain activity more lucrative
            output.Add(HeroPassiveType.adventureBoost);
            output.Add(HeroPassiveType.portalBoost);

            // affinity passives generate affinities that they are not normally capable of. nice
            output.Add(HeroPassiveType.affinityAir);
            output.Add(HeroPassiveType.affinityEarth);
            output.Add(HeroPassiveType.affinityFire);
            output.Add(HeroPassiveType.affinityHoly);
            output.Add(HeroPassiveType.affinityLightning);
            output.Add(HeroPassiveType.affinityVoid);
            output.Add(HeroPassiveType.affinityWater);

            // moreStat passives improve the stat gains of the specific stat
            output.Add(HeroPassiveType.moreBlockStat);
            output.Add(HeroPassiveType.moreDamageStat);

            //Pierce percent
            output.Add(HeroPassiveType.piercePercent);

            // resist passives: increase the resistance to negative status effects
            output.Add(HeroPassiveType.resistBleed);
            output.Add(HeroPassiveType.resistBlind);
            output.Add(HeroPassiveType.resistBurn);
            output.Add(HeroPassiveType.resistConfused);
            output.Add(HeroPassiveType.resistDazed);
            output.Add(HeroPassiveType.resistFear);
            output.Add(HeroPassiveType.resistFrozen);
            output.Add(HeroPassiveType.resistJinxed);
            output.Add(HeroPassiveType.resistPoison);
            output.Add(HeroPassiveType.resistSeal);
            output.Add(HeroPassiveType.resistSleep);
            output.Add(HeroPassiveType.resistSluggish);
            output.Add(HeroPassiveType.resistStoned);
        }


        // Each threshold is a separate >= test on the enum, and the blocks only ever append, never
        // remove. This block adds 1 + 3×2 + 2×15 = 37 entries.
        if (rarity >= Rarity.common)
        {
            // tavernBoost gets a single slot, the lightest weight in this block.
            output.Add(HeroPassiveType.tavernBoost);

            // growthAtt and quester, three passes: 6 entries. growthAtt enters the pool only here,
            // unlike the other stat growths in the base loop.
            for (int i = 0; i < 3; i++) // here intentionally adds these stat bonus HeroPassiveTypes 3 times
            {
                output.Add(HeroPassiveType.growthAtt);
                output.Add(HeroPassiveType.quester);
            }

            // Fifteen types, two passes: 30 entries. resistStupidified is the only resistance
            // added by this block; its inflict counterpart arrives only at the legendary
            // threshold.
            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {

                // boosts more activities
                output.Add(HeroPassiveType.buildBoost);
                output.Add(HeroPassiveType.gatherBoost);

                output.Add(HeroPassiveType.moreActivityXP);

                // health passives: make this hero heal faster
                output.Add(HeroPassiveType.fasterHealing);

                output.Add(HeroPassiveType.reduceItemCooldownOnHit);
                output.Add(HeroPassiveType.reduceSkillCooldownOnHit);

                // + dungeon event boosting passives
                output.Add(HeroPassiveType.dungeonEventBoost);

                // chance passives: increase chance to ignore stuff
                output.Add(HeroPassiveType.pierceChance);

                output.Add(HeroPassiveType.resistStupidified);

                output.Add(HeroPassiveType.inflictBleed);
                output.Add(HeroPassiveType.inflictBlind);
                output.Add(HeroPassiveType.inflictBurn);
                output.Add(HeroPassiveType.inflictPoison);
                output.Add(HeroPassiveType.inflictJinxed);
                output.Add(HeroPassiveType.inflictSeal);
            }
        }

        // Adds 5 + 3×5 + 2×7 = 34 entries. These five attack types take one slot each; attackHoly,
        // attackVoid, attackAwesome, attackStupid and attackPizza come from later blocks.
        if (rarity >= Rarity.uncommon) // add HeroPassiveTypes that are used for affinity attacks
        {
            output.Add(HeroPassiveType.attackAir);
            output.Add(HeroPassiveType.attackEarth);
            output.Add(HeroPassiveType.attackFire);
            output.Add(HeroPassiveType.attackLightning);
            output.Add(HeroPassiveType.attackWater);

            // Five types, three passes: 15 entries, triple weight within this block.
            for (int i = 0; i < 3; i++) // here intentionally adds these stat bonus HeroPassiveTypes 3 times
            {
                output.Add(HeroPassiveType.growthAgi);
                output.Add(HeroPassiveType.oozeCollectBoost);

                output.Add(HeroPassiveType.moreTalentPoints);

                output.Add(HeroPassiveType.moreSkillXP);

                output.Add(HeroPassiveType.splashDamage);
            }

            // Seven types, two passes: 14 entries, double weight.
            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {
                output.Add(HeroPassiveType.craftBoost);
                output.Add(HeroPassiveType.artifactBoost);
                output.Add(HeroPassiveType.apothecaryBoost);
                output.Add(HeroPassiveType.alchemyBoost);

                output.Add(HeroPassiveType.moreCrits);

                output.Add(HeroPassiveType.expedBoost);

                output.Add(HeroPassiveType.inflictSleep);
            }
        }

        // Adds 2 attacks, 3 activity boosts and resistUnbalanced once, plus 2×5 and 3×5 from the
        // loops: 31 entries.
        if (rarity >= Rarity.rare) 
        {
            output.Add(HeroPassiveType.attackHoly);
            output.Add(HeroPassiveType.attackVoid);
            
            output.Add(HeroPassiveType.researchBoost);
            output.Add(HeroPassiveType.blessingBoost);
            output.Add(HeroPassiveType.divingBoost);

            output.Add(HeroPassiveType.resistUnbalanced);

            // Five types, two passes: 10 entries.
            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {
                // boosts more activities
                output.Add(HeroPassiveType.factionBoost);

                // cooldown reduction passives
                output.Add(HeroPassiveType.fasterSkillCooldown);
                
                // damage boosting passives
                output.Add(HeroPassiveType.physicalDamage);
                output.Add(HeroPassiveType.magicalDamage);

                output.Add(HeroPassiveType.inflictSluggish);
            }

            // Five types, three passes: 15 entries, the heaviest weights in this block.
            for (int i = 0; i < 3; i++) // here intentionally adds these HeroPassiveTypes 3 times
            {

                output.Add(HeroPassiveType.moreDodge);

                output.Add(HeroPassiveType.moreClassXP);

                output.Add(HeroPassiveType.moreGoodStatus);

                output.Add(HeroPassiveType.fasterItems);

                output.Add(HeroPassiveType.splashChance);
            }
        }

        // Adds attackAwesome, attackStupid and relicCharge once, six types twice and three types
        // three times: 24 entries.
        if (rarity >= Rarity.uber) // add HeroPassiveTypes that are used for affinity attacks
        {
            output.Add(HeroPassiveType.attackAwesome);
            output.Add(HeroPassiveType.attackStupid);

            output.Add(HeroPassiveType.relicCharge);

            // Six types, two passes: 12 entries.
            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {
                // boosts more activities
                output.Add(HeroPassiveType.studyBoost);
                output.Add(HeroPassiveType.dojoBoost);
                output.Add(HeroPassiveType.gardenBoost);
                output.Add(HeroPassiveType.relicBoost);

                output.Add(HeroPassiveType.leecher);

                output.Add(HeroPassiveType.inflictStoned);
            }

            // Three types, three passes: 9 entries.
            for (int i = 0; i < 3; i++) // here intentionally adds these HeroPassiveTypes 3 times
            {
                output.Add(HeroPassiveType.fasterRes);

                output.Add(HeroPassiveType.lessBadStatus);

                output.Add(HeroPassiveType.deflectChance);
            }
        }

        // Adds 1 + 2×3 + 3×2 = 13 entries; attackPizza is the only attack type here and the last
        // one the pool can gain.
        if (rarity >= Rarity.epic) // add HeroPassiveTypes that are used for affinity attacks
        {
            output.Add(HeroPassiveType.attackPizza);

            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {
                output.Add(HeroPassiveType.moreItemEffect);
                output.Add(HeroPassiveType.computeBoost);
                output.Add(HeroPassiveType.inflictFrozen);
            }

            // Runs three times like the other triple loops: the two damage reductions take 6
            // entries.
            for (int i = 0; i < 3; i++)
            {
                output.Add(HeroPassiveType.reduxRegDamage);
                output.Add(HeroPassiveType.reduxSkillDamage);
            }
        }

        // Adds 2 + 3×4 = 14 entries.
        if (rarity >= Rarity.legendary)
        {
            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {
                // The body adds a single type, so inflictStupidified takes 2 slots.
                output.Add(HeroPassiveType.inflictStupidified);
            }

            for (int i = 0; i < 3; i++) // here intentionally adds these HeroPassiveTypes 3 times
            {
                output.Add(HeroPassiveType.fasterSkillExecution);

                output.Add(HeroPassiveType.moreCritDamage);

                output.Add(HeroPassiveType.moreSkillDamage);

                output.Add(HeroPassiveType.canxChance);
            }
        }

        // Adds 3 + 2×3 = 9 entries.
        if (rarity >= Rarity.mythic)
        {
            for (int i = 0; i < 3; i++) // here intentionally adds these HeroPassiveTypes 3 times
            {
                output.Add(HeroPassiveType.moreRegDamage);
            }

            // Two passes: psionicDamage, inflictDazed and inflictFear take 6 entries.
            for (int i = 0; i < 2; i++)
            {
                output.Add(HeroPassiveType.psionicDamage);
                output.Add(HeroPassiveType.inflictDazed);
                output.Add(HeroPassiveType.inflictFear);
            }
        }

        // Adds 4 entries: effectiveSkills and inflictConfused twice each.
        if (rarity >= Rarity.divine)
        {
            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {
                output.Add(HeroPassiveType.effectiveSkills);
                output.Add(HeroPassiveType.inflictConfused);
            }
        }

        // Adds the last 4 entries. With every block passed the count is 91 + 37 + 34 + 31 + 24 +
        // 13 + 14 + 9 + 4 + 4 = 261.
        if (rarity >= Rarity.awesome)
        {
            for (int i = 0; i < 2; i++) // here intentionally adds these HeroPassiveTypes 2 times
            {
                output.Add(HeroPassiveType.growthAllStats);

                output.Add(HeroPassiveType.resistAllAffliction);
            }
        }

        // Returned in insertion order, base entries first, with no shuffling done here.
        return output;
    }

    /// <summary>
    /// Inverse of CalculatePercentageValue: multiplies a fraction by the rarity's span without
    /// adding the lowest bound. Example, adventureBoost at rarity integer 2: span 0.07, so 0.5
    /// gives 0.035. Passing 0.035 back into CalculatePercentageValue returns 0.5 whenever the span
    /// is non-zero.
    /// </summary>
    public double GetEquivalentPercentageValue(Rarity rarity, double percentage) // gives our desired value equivalent in percentage form
    {
        return (GetHighestPossibleValue(rarity) - GetLowestPossibleValue(rarity)) * percentage;
    }

    /// <summary>
    /// Maps a passive type to a newly built HeroPassiveData through one switch. Each type that
    /// GeneratePossiblePassivesList can add has its own case; any other value falls to the default
    /// entry. In every case the three numbers are low, high and per-rarity step, giving a range
    /// from low + r·step/2 up to high + r·step, where r is the rarity's integer value.
    /// </summary>
    public static HeroPassiveData GetHeroPassiveData(HeroPassiveType type)
    {
        // Assigned on every branch, the default included, so it is definitely assigned at the
        // return.
        HeroPassiveData output;

        switch (type)
        {
            // At rarity integer 3: highest 0.15 + 3×0.02 = 0.21, lowest 0.1 + 0.03 = 0.13, span
            // 0.08, per-level increase 0.004.
            case HeroPassiveType.adventureBoost:
                output = new HeroPassiveData(
                    "Adventurous",
                    "When set to the Adventuring activity, this hero increases map exploration speed by ** more than normal",
                    0.1,
                    0.15,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            // A base span of 0.07 that widens by 0.005 per rarity step; at integer 2 the range is
            // 0.09 to 0.17.
            case HeroPassiveType.alchemyBoost:
                output = new HeroPassiveData(
                    "Transformer",
                    "When set to the Alchemizing activity, this hero increases resource transformation speed by ** more than normal",
                    0.08,
                    0.15,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // One point wider at the top than alchemyBoost with the same step; at integer 2 the
            // range is 0.09 to 0.18, span 0.09.
            case HeroPassiveType.apothecaryBoost:
                output = new HeroPassiveData(
                    "Pharmacist",
                    "When set to the Potioneering activity, this hero increases marketplace credit gain by ** more than normal",
                    0.08,
                    0.16,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // At integer 2 the range is 0.07 to 0.14, span 0.07.
            case HeroPassiveType.artifactBoost:
                output = new HeroPassiveData(
                    "Artificionado",
                    "When set to the Artificing activity, this hero increases artifact charge speed by ** more than normal",
                    0.06,
                    0.12,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // All ten affinity cases share 0.02 to 0.04 with a 0.01 step. At integer 4 the range
            // is 0.04 to 0.08, span 0.04, per-level increase 0.002.
            case HeroPassiveType.affinityAir:
                output = new HeroPassiveData(
                    "Breezy",
                    "This hero's air affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityAwesome:
                output = new HeroPassiveData(
                    "Totally Rad",
                    "This hero's awesome affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityEarth:
                output = new HeroPassiveData(
                    "Grounded",
                    "This hero's earth affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityFire:
                output = new HeroPassiveData(
                    "Burning Up",
                    "This hero's fire affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityHoly:
                output = new HeroPassiveData(
                    "Faithful",
                    "This hero's holy affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityLightning:
                output = new HeroPassiveData(
                    "Charged",
                    "This hero's lightning affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityPizza:
                output = new HeroPassiveData(
                    "Lactose Tolerant",
                    "This hero's pizza affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityStupid:
                output = new HeroPassiveData(
                    "Oblivious",
                    "This hero's stupid affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityVoid:
                output = new HeroPassiveData(
                    "Gothic",
                    "This hero's void affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.affinityWater:
                output = new HeroPassiveData(
                    "Soggy",
                    "This hero's water affinity is increased by ** percent",
                    0.02,
                    0.04,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // All ten attack cases share 0.008 to 0.015 with a 0.002 step. At integer 2 the bounds
            // are 0.01 and 0.019, span 0.009.
            case HeroPassiveType.attackAir:
                output = new HeroPassiveData(
                    "Breezy",
                    "This hero's attacks are always air aligned and each attack lowers the target's air affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackAwesome:
                output = new HeroPassiveData(
                    "Ninja-esque",
                    "This hero's attacks are always awesome aligned and each attack lowers the target's awesome affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackEarth:
                output = new HeroPassiveData(
                    "Rocky",
                    "This hero's attacks are always earth aligned and each attack lowers the target's earth affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackFire:
                output = new HeroPassiveData(
                    "Feverish",
                    "This hero's attacks are always fire aligned and each attack lowers the target's fire affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackHoly:
                output = new HeroPassiveData(
                    "Righteous",
                    "This hero's attacks are always holy aligned and each attack lowers the target's holy affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackLightning:
                output = new HeroPassiveData(
                    "Charged",
                    "This hero's attacks are always lightning aligned and each attack lowers the target's lightning affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackPizza:
                output = new HeroPassiveData(
                    "Doughy",
                    "This hero's attacks are always pizza aligned and each attack lowers the target's pizza affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackStupid:
                output = new HeroPassiveData(
                    "Obnoxious",
                    "This hero's attacks are always stupid aligned and each attack lowers the target's stupid affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackVoid:
                output = new HeroPassiveData(
                    "Nihilist",
                    "This hero's attacks are always void aligned and each attack lowers the target's void affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.attackWater:
                output = new HeroPassiveData(
                    "Moist",
                    "This hero's attacks are always water aligned and each attack lowers the target's water affinity by ** percent",
                    0.008,
                    0.015,
                    0.002,
                    UpgradeDisplayType.percent);
                break;
            // At integer 4: 0.07 to 0.14, span 0.07, per-level increase 0.0035.
            case HeroPassiveType.blessingBoost:
                output = new HeroPassiveData(
                    "Consecrated",
                    "When set to the Blessing activity, this hero increases blessing potency by ** more than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Its 0.02 step is twice alchemyBoost's, so the span widens by 0.01 per rarity; at
            // integer 2 the range is 0.08 to 0.16.
            case HeroPassiveType.buildBoost:
                output = new HeroPassiveData(
                    "Constructicon",
                    "When set to the Building activity, this hero increases construction speed by ** more than normal",
                    0.06,
                    0.12,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            // Base span 0.1, so at rarity integer 0 the per-level increase is 0.005.
            case HeroPassiveType.canxChance:
                output = new HeroPassiveData(
                    "Canceler",
                    "This hero's attacks have a ** higher chance to cancel enemy actions than normal",
                    0.1,
                    0.2,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Its 0.05 step is the largest among the percent cases. At integer 2 the range is 0.3
            // to 0.55, span 0.25, per-level increase 0.0125.
            case HeroPassiveType.cheaperToHire:
                output = new HeroPassiveData(
                    "Desperate",
                    "This hero is really desperate for work, so hire cost is ** less than normal",
                    0.25,
                    0.45,
                    0.05,
                    UpgradeDisplayType.percent);
                break;
            // A half-point step widens the span by only 0.0025 per rarity; at integer 4 the range
            // is 0.05 to 0.11, span 0.06.
            case HeroPassiveType.computeBoost:
                output = new HeroPassiveData(
                    "Nerd",
                    "When set to the Computing activity, this hero increases foundry speed and compute output by ** more than normal",
                    0.04,
                    0.09,
                    0.005,
                    UpgradeDisplayType.percent);
                break;
            // At integer 2 the range is 0.1 to 0.2, span 0.1.
            case HeroPassiveType.craftBoost:
                output = new HeroPassiveData(
                    "Crafty",
                    "When set to the Blacksmithing activity, this hero increases equipment crafting speed by ** more than normal",
                    0.08,
                    0.16,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            // At integer 2 the range is 0.16 to 0.27, span 0.11.
            case HeroPassiveType.deflectChance:
                output = new HeroPassiveData(
                    "Deflector",
                    "This hero has a ** higher chance to deflect attacks than normal",
                    0.15,
                    0.25,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // At integer 2 the range is 0.05 to 0.11, span 0.06.
            case HeroPassiveType.divingBoost:
                output = new HeroPassiveData(
                    "Olympian",
                    "This hero's dungeon diving speed is ** faster than normal",
                    0.04,
                    0.09,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.dojoBoost:
                output = new HeroPassiveData(
                    "Breaded",
                    "This hero trains ** faster in the doughjough",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Base span 0.07 that grows by 0.005 per rarity step.
            case HeroPassiveType.dungeonEventBoost:
                output = new HeroPassiveData(
                    "Managerial",
                    "This hero has a ** better chance for positive dungeon event results than normal",
                    0.05,
                    0.12,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // At integer 4 the range is 0.05 to 0.1, span 0.05, per-level increase 0.0025.
            case HeroPassiveType.effectiveSkills:
                output = new HeroPassiveData(
                    "Powerful",
                    "This hero's skill are ** more effective than normal",
                    0.04,
                    0.08,
                    0.005,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.expedBoost:
                output = new HeroPassiveData(
                    "Intrepid",
                    "When set to the Expeditioning activity, this hero increases expedition speed by ** more than normal",
                    0.07,
                    0.14,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // With a 0.005 step, at integer 2 the range is 0.075 to 0.13, span 0.055.
            case HeroPassiveType.factionBoost:
                output = new HeroPassiveData(
                    "Diplomatic",
                    "When set to the Liaising activity, this hero increases faction XP gain by ** more than normal",
                    0.07,
                    0.12,
                    0.005,
                    UpgradeDisplayType.percent);
                break;
            // Base span 0.06, widening by 0.005 per rarity step.
            case HeroPassiveType.fasterHealing:
                output = new HeroPassiveData(
                    "Fast Scabber",
                    "This hero regenerates HP ** faster than normal",
                    0.08,
                    0.14,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.fasterItems:
                output = new HeroPassiveData(
                    "Dextrous",
                    "This hero uses items ** faster than normal",
                    0.08,
                    0.16,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.fasterRes:
                output = new HeroPassiveData(
                    "Better Undeader",
                    "When killed, this hero returns to life ** faster than normal",
                    0.08,
                    0.15,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Shares the name 'Handy' with moreItemEffect; base span 0.05.
            case HeroPassiveType.fasterItemCooldown:
                output = new HeroPassiveData(
                    "Handy",
                    "This hero's item cooldown is ** shorter than normal",
                    0.06,
                    0.11,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Base span 0.04, one point narrower than fasterItemCooldown with the same step.
            case HeroPassiveType.fasterSkillCooldown:
                output = new HeroPassiveData(
                    "Fleet",
                    "This hero's skills cooldown ** faster than normal",
                    0.06,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.fasterSkillExecution:
                output = new HeroPassiveData(
                    "Proficient",
                    "This hero's skills execute ** faster than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.gardenBoost:
                output = new HeroPassiveData(
                    "Horticulturist",
                    "When set to the Gardening activity, this hero increases the speed of all garden functions by ** more than normal",
                    0.06,
                    0.12,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.gatherBoost:
                output = new HeroPassiveData(
                    "Great Gleaner",
                    "When set to the Gathering activity, this hero increases building resource generation speed by ** more than normal",
                    0.08,
                    0.15,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // The single-stat growth cases use a 0.0075 step. At integer 4 growthAgi runs 0.095 to
            // 0.19, span 0.095, per-level increase 0.00475.
            case HeroPassiveType.growthAgi:
                output = new HeroPassiveData(
                    "Naturally Agile",
                    "This hero gains ** more agility than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            // Smallest growth entry: at integer 4 it spans 0.025 to 0.05.
            case HeroPassiveType.growthAllStats:
                output = new HeroPassiveData(
                    "All Around Awesome",
                    "This hero gains ** more of all stats than normal per level",
                    0.02,
                    0.04,
                    0.0025,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.growthApt:
                output = new HeroPassiveData(
                    "Naturally Apt",
                    "This hero gains ** more aptitude than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.growthAtt:
                output = new HeroPassiveData(
                    "Steadily Stronger",
                    "This hero gains ** more strength than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.growthDef:
                output = new HeroPassiveData(
                    "Thick Skinned",
                    "This hero gains ** more toughness than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.growthHP:
                output = new HeroPassiveData(
                    "Fortitude Dude",
                    "This hero gains ** more Max HP than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.growthInt:
                output = new HeroPassiveData(
                    "Brilliant",
                    "This hero gains ** more intelligence than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            // Luck and mulletude start at 0.1 to 0.2, above the 0.08 to 0.16 of the other
            // single-stat growths, with the same 0.0075 step.
            case HeroPassiveType.growthLuck:
                output = new HeroPassiveData(
                    "Better Lucky Than Good",
                    "This hero gains ** more luck than normal per level",
                    0.1,
                    0.2,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            // At integer 4: 0.115 to 0.23, span 0.115.
            case HeroPassiveType.growthMul:
                output = new HeroPassiveData(
                    "Hairismatic",
                    "This hero gains ** more mulletude than normal per level",
                    0.1,
                    0.2,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.growthPer:
                output = new HeroPassiveData(
                    "Eagle Eyed",
                    "This hero gains ** more perception than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.growthSpt:
                output = new HeroPassiveData(
                    "Righteous",
                    "This hero gains ** more spirit than normal per level",
                    0.08,
                    0.16,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            // Base span 0.1, against 0.15 for slimy.
            case HeroPassiveType.hairy:
                output = new HeroPassiveData(
                    "Hairy",
                    "While Adventuring, gain ** more mullets from combat than normal",
                    0.05,
                    0.15,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // The inflict cases use three profiles: 0.15–0.3 with 0.03 steps, 0.12–0.24 with
            // 0.025, and 0.1–0.2 with 0.02. For this one at integer 2: 0.18 to 0.36, span 0.18.
            case HeroPassiveType.inflictBerzerk:
                output = new HeroPassiveData(
                    "Aggrivating",
                    "This hero has a ** chance to inflict 1-2 stacks of 'berzerk' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictBleed:
                output = new HeroPassiveData(
                    "Slicer",
                    "This hero has a ** chance to inflict 1-2 stacks of 'bleed' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictBlind:
                output = new HeroPassiveData(
                    "Hideous",
                    "This hero has a ** chance to inflict  1-2 stacks of 'blind' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictBurn:
                output = new HeroPassiveData(
                    "Super Hot",
                    "This hero has a ** chance to inflict 1-2 stacks of 'burn' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            // The 0.1–0.2 profile covers the four inflict types added only by the legendary,
            // mythic and divine blocks: confused, dazed, fear and stupidified.
            case HeroPassiveType.inflictConfused:
                output = new HeroPassiveData(
                    "Mysterious",
                    "This hero has a ** chance to inflict 1-2 stacks of 'confused' when landing an attack",
                    0.1,
                    0.2,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictDazed:
                output = new HeroPassiveData(
                    "Charged",
                    "This hero has a ** chance to inflict 1-2 stacks of 'dazed' when landing an attack",
                    0.1,
                    0.2,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictFear:
                output = new HeroPassiveData(
                    "Nightmarish",
                    "This hero has a ** chance to inflict 1-2 stacks of 'fear' when landing an attack",
                    0.1,
                    0.2,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            // The 0.12–0.24 profile with a 0.025 step is shared by frozen, sleep and stoned.
            case HeroPassiveType.inflictFrozen:
                output = new HeroPassiveData(
                    "Chilly",
                    "This hero has a ** chance to inflict 1-2 stacks of 'frozen' when landing an attack",
                    0.12,
                    0.24,
                    0.025,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictInept:
                output = new HeroPassiveData(
                    "Clumsy",
                    "This hero has a ** chance to inflict 1-2 stacks of 'inept' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictJinxed:
                output = new HeroPassiveData(
                    "Cursed",
                    "This hero has a ** chance to inflict 1-2 stacks of 'jinx' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictPoison:
                output = new HeroPassiveData(
                    "Infectious",
                    "This hero has a ** chance to inflict 1-2 stacks of 'poison' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictSeal:
                output = new HeroPassiveData(
                    "Hypnotist",
                    "This hero has a ** chance to inflict 1-2 stacks of 'seal' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictSleep:
                output = new HeroPassiveData(
                    "Boring",
                    "This hero has a ** chance to inflict 1-2 stacks of 'sleep' when landing an attack",
                    0.12,
                    0.24,
                    0.025,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictSluggish:
                output = new HeroPassiveData(
                    "Sapper",
                    "This hero has a ** chance to inflict 1-2 stacks of 'sluggish' when landing an attack",
                    0.15,
                    0.3,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictStoned:
                output = new HeroPassiveData(
                    "Stoner",
                    "This hero has a ** chance to inflict 1-2 stacks of 'stoned' when landing an attack",
                    0.12,
                    0.24,
                    0.025,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.inflictStupidified:
                output = new HeroPassiveData(
                    "Dumb",
                    "This hero has a ** chance to inflict 1-2 stacks of 'stupidified' when landing an attack",
                    0.1,
                    0.2,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            // Apart from the default, the only case whose low value is zero. At integer 0 the
            // range is 0 to 0.01; at integer 2 it is 0.005 to 0.02, span 0.015, per-level increase
            // 0.00075.
            case HeroPassiveType.leecher:
                output = new HeroPassiveData(
                    "Leecher",
                    "This hero heals themselves for ** of normal attack damage dealt",
                    0.0,
                    0.01,
                    0.005,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.lessBadStatus:
                output = new HeroPassiveData(
                    "Hardy",
                    "Receives ** fewer affliction stacks",
                    0.06,
                    0.12,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.magicalDamage:
                output = new HeroPassiveData(
                    "Wizard",
                    "When dealing magical damage, this hero deals ** more damage than normal",
                    0.03,
                    0.06,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            // Same 0.05–0.1 profile with a 0.01 step as most of the 'more' cases and several
            // boosts. At integer 4: 0.07 to 0.14, span 0.07, per-level increase 0.0035.
            case HeroPassiveType.moreActivityXP:
                output = new HeroPassiveData(
                    "Hobbyist",
                    "Activty XP gain is increased by ** more than normal for this hero",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Highest low value among the more-stat cases, with a narrow 0.1 base span.
            case HeroPassiveType.moreBlockStat:
                output = new HeroPassiveData(
                    "Defender",
                    "This hero gains ** more block per hero level than normal",
                    0.2,
                    0.3,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreClassXP:
                output = new HeroPassiveData(
                    "Grinder",
                    "Class XP gain is increased by ** more than normal for this hero",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreCritDamage:
                output = new HeroPassiveData(
                    "Determined",
                    "This hero's critical hits do ** more damage than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreCrits:
                output = new HeroPassiveData(
                    "Hawkeyed",
                    "This hero has a ** better than normal chance for attacks to be critical hits",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Base span 0.1; at integer 2 the range is 0.11 to 0.22.
            case HeroPassiveType.moreDamageStat:
                output = new HeroPassiveData(
                    "Smasher",
                    "This hero gains ** more damage per hero level than normal",
                    0.1,
                    0.2,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreDodge:
                output = new HeroPassiveData(
                    "Slippery",
                    "This hero has a ** better than normal chance to dodge attacks",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreGoodStatus:
                output = new HeroPassiveData(
                    "Dignified",
                    "Receives ** more boost stacks",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreItemEffect:
                output = new HeroPassiveData(
                    "Handy",
                    "Items used by this hero are ** more effective",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreRegDamage:
                output = new HeroPassiveData(
                    "Breaker",
                    "This hero's attacks deal ** more damage than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreSkillDamage:
                output = new HeroPassiveData(
                    "Ravager",
                    "This hero's skills deal ** more damage than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.moreSkillXP:
                output = new HeroPassiveData(
                    "Deft",
                    "Skill XP gain is increased by ** more than normal for this hero",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // The only case with 0 decimals, counting whole talent points. At integer 2: lowest 5
            // + 2×5/2 = 10, highest 20 + 10 = 30, span 20, per-level increase exactly 1;
            // CalculatePercentageValue(10) there gives 0.5.
            case HeroPassiveType.moreTalentPoints:
                output = new HeroPassiveData(
                    "Talented",
                    "This hero has ** more talent points than normal",
                    5,
                    20,
                    5,
                    UpgradeDisplayType.flat,
                    0);
                break;
            case HeroPassiveType.moreXP:
                output = new HeroPassiveData(
                    "Adept",
                    "This hero gains ** more XP than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.oozeCollectBoost:
                output = new HeroPassiveData(
                    "Sludge Trudger",
                    "When set to the Ooze Collecting activity, ooze gain is increased by **",
                    0.05,
                    0.12,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Its 0.007 step differs from magicalDamage's 0.0075, so the two start equal and their
            // high bounds drift apart by 0.0005 per rarity step.
            case HeroPassiveType.physicalDamage:
                output = new HeroPassiveData(
                    "Puncher",
                    "When dealing physical damage, this hero deals ** more damage than normal",
                    0.03,
                    0.06,
                    0.007,
                    UpgradeDisplayType.percent);
                break;
            // At integer 2 the range is 0.045 to 0.08, span 0.035.
            case HeroPassiveType.pierceChance:
                output = new HeroPassiveData(
                    "Precise",
                    "When dealing damage, this hero has a ** chance to completely ignore the target's block value",
                    0.04,
                    0.07,
                    0.005,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.piercePercent:
                output = new HeroPassiveData(
                    "Penetrator",
                    "When dealing damage, this hero ignores ** percent of the target's block value",
                    0.05,
                    0.09,
                    0.005,
                    UpgradeDisplayType.percent);
                break;
            // At integer 4: 0.045 to 0.1, span 0.055.
            case HeroPassiveType.portalBoost:
                output = new HeroPassiveData(
                    "Portalist",
                    "When set to the Portaling activity, portal knowledge gain is increased by **",
                    0.03,
                    0.07,
                    0.0075,
                    UpgradeDisplayType.percent);
                break;
            // At integer 2 the range is 0.035 to 0.07.
            case HeroPassiveType.psionicDamage:
                output = new HeroPassiveData(
                    "Mentalist",
                    "When dealing psionic damage, this hero deals ** more damage than normal",
                    0.03,
                    0.06,
                    0.005,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.quester:
                output = new HeroPassiveData(
                    "Questy",
                    "Has a ** chance to give double progress towards hero-dependent quests",
                    0.06,
                    0.14,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Measured in seconds. No decimals argument is passed, so decimalPlacesToDisplay is
            // the default 2 alongside the flatDecimal1 type. At integer 2: 0.7 to 1.4 seconds,
            // span 0.7, per-level increase 0.035.
            case HeroPassiveType.reduceItemCooldownOnHit:
                output = new HeroPassiveData(
                    "Adroit",
                    "This hero reduces their item cooldown ** seconds each time they land an attack",
                    0.5,
                    1.0,
                    0.2,
                    UpgradeDisplayType.flatDecimal1);
                break;
            // Same numbers as the item version, so both on-hit reductions scale identically.
            case HeroPassiveType.reduceSkillCooldownOnHit:
                output = new HeroPassiveData(
                    "Proficient",
                    "This hero reduces a random skill cooldown ** seconds each time they land an attack",
                    0.5,
                    1.0,
                    0.2,
                    UpgradeDisplayType.flatDecimal1);
                break;
            // Both damage reductions share 0.04–0.08 with a 0.01 step; at integer 2: 0.05 to 0.1.
            case HeroPassiveType.reduxRegDamage:
                output = new HeroPassiveData(
                    "Resilient",
                    "This hero receives ** less damage from attacks than normal",
                    0.04,
                    0.08,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.reduxSkillDamage:
                output = new HeroPassiveData(
                    "Robust",
                    "This hero receives ** less damage than normal from skills",
                    0.04,
                    0.08,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.relicBoost:
                output = new HeroPassiveData(
                    "Curator",
                    "When set to the Relicking activity, this hero improves cycling and cooldown times by ** more than normal",
                    0.06,
                    0.12,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.relicCharge:
                output = new HeroPassiveData(
                    "Imbuer",
                    "This hero charges an equipped relic by ** more than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // At integer 2 the range is 0.04 to 0.09, span 0.05.
            case HeroPassiveType.researchBoost:
                output = new HeroPassiveData(
                    "Curious",
                    "When set to the Researching activity, this hero increases research speed by ** more than normal",
                    0.03,
                    0.07,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // At integer 4 the range is 0.07 to 0.19, span 0.12.
            case HeroPassiveType.resistAllAffliction:
                output = new HeroPassiveData(
                    "Immune",
                    "This hero has a ** increased resistance to all afflictions",
                    0.05,
                    0.15,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Every single-affliction resistance but resistUnbalanced uses 0.2–0.5 with a 0.03
            // step. At integer 2: 0.23 to 0.56, span 0.33, per-level increase 0.0165.
            case HeroPassiveType.resistBerzerk:
                output = new HeroPassiveData(
                    "Even Keeled",
                    "This hero has a ** increased resistance to being afflicted by 'berzerk'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistBleed:
                output = new HeroPassiveData(
                    "Impervious",
                    "This hero has a ** increased resistance to being afflicted by 'bleed'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistBlind:
                output = new HeroPassiveData(
                    "Always Seeing",
                    "This hero has a ** increased resistance to being afflicted by 'blind'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistBurn:
                output = new HeroPassiveData(
                    "Fireproof",
                    "This hero has a ** increased resistance to being afflicted by 'burn'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistConfused:
                output = new HeroPassiveData(
                    "Lucid",
                    "This hero has a ** increased resistance to being afflicted by 'confuse'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistDazed:
                output = new HeroPassiveData(
                    "Alert",
                    "This hero has a ** increased resistance to being afflicted by 'daze'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistFear:
                output = new HeroPassiveData(
                    "Fearless",
                    "This hero has a ** increased resistance to being afflicted by 'fear'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistFrozen:
                output = new HeroPassiveData(
                    "Hot Blooded",
                    "This hero has a ** increased resistance to being afflicted by 'frozen'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistInept:
                output = new HeroPassiveData(
                    "Competent",
                    "This hero has a ** increased resistance to being afflicted by 'inept'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistJinxed:
                output = new HeroPassiveData(
                    "Auspicious",
                    "This hero has a ** increased resistance to being afflicted by 'jinx'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistPoison:
                output = new HeroPassiveData(
                    "Salubrious",
                    "This hero has a ** increased resistance to being afflicted by 'poison'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistSeal:
                output = new HeroPassiveData(
                    "Garrulous",
                    "This hero has a ** increased resistance to being afflicted by 'seal'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistSleep:
                output = new HeroPassiveData(
                    "Roused",
                    "This hero has a ** increased resistance to being afflicted by 'sleep'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistSluggish:
                output = new HeroPassiveData(
                    "Anxious",
                    "This hero has a ** increased resistance to being afflicted by 'sluggish'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistStoned:
                output = new HeroPassiveData(
                    "Sober",
                    "This hero has a ** increased resistance to being afflicted by 'stoned'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.resistStupidified:
                output = new HeroPassiveData(
                    "Keen",
                    "This hero has a ** increased resistance to being afflicted by 'stupidify'",
                    0.2,
                    0.5,
                    0.03,
                    UpgradeDisplayType.percent);
                break;
            // Lower start and step than the other resistances: at integer 2, 0.12 to 0.44, span
            // 0.32.
            case HeroPassiveType.resistUnbalanced:
                output = new HeroPassiveData(
                    "Stable",
                    "This hero has a ** increased resistance to being afflicted by 'unbalanced'",
                    0.1,
                    0.4,
                    0.02,
                    UpgradeDisplayType.percent);
                break;
            // Base span 0.15, half again hairy's 0.1.
            case HeroPassiveType.slimy:
                output = new HeroPassiveData(
                    "Slimy",
                    "When Adventuring, gains ** more ooze from combat than normal",
                    0.05,
                    0.2,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.splashChance:
                output = new HeroPassiveData(
                    "Puddle Jumper",
                    "This hero's attacks have a ** higher chance to inflict splash damage than normal",
                    0.15,
                    0.25,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Large bounds with only a 0.01 step, so the span grows slowly: 0.25 at base, 0.26 at
            // integer 2.
            case HeroPassiveType.splashDamage:
                output = new HeroPassiveData(
                    "Rampager",
                    "This hero deals ** more splash damage than normal",
                    0.25,
                    0.5,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            case HeroPassiveType.studyBoost:
                output = new HeroPassiveData(
                    "Studious",
                    "This hero's study speed is ** faster than normal",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // Same 0.05–0.1 profile as the general 'more' cases.
            case HeroPassiveType.tavernBoost:
                output = new HeroPassiveData(
                    "Industrioius",
                    "When set to the Tavernkeeping activity, this hero increases the odds for higher rarity heroes ** faster",
                    0.05,
                    0.1,
                    0.01,
                    UpgradeDisplayType.percent);
                break;
            // No type that GeneratePossiblePassivesList adds reaches this branch. Its bounds are
            // zero, so highest, lowest and per-level values are 0 at every rarity, and
            // CalculatePercentageValue divides by a zero span.
            default:
                output = new HeroPassiveData(
                    "Turds",
                    "Turds",
                    0,
                    0,
                    0,
                    UpgradeDisplayType.flat,
                    2);
                break;
        }

        return output;
    }

    /// <summary>
    /// Upper bound: valueHigh plus the rarity's integer value times perRarityIncrease.
    /// Convert.ToInt16 reads the enum's underlying number, and a number outside the Int16 range
    /// throws OverflowException. Example, cheaperToHire at integer 3: 0.45 + 3×0.05 = 0.6.
    /// </summary>
    public double GetHighestPossibleValue(Rarity rarity)
    {
        return this.valueHigh + (Convert.ToInt16(rarity) * this.perRarityIncrease);
    }

    /// <summary>
    /// Lower bound, rising at half the upper bound's rate. The short-times-double product is
    /// already a double before the division by 2, so nothing truncates; cheaperToHire at integer 3
    /// gives 0.25 + 0.075 = 0.325.
    /// </summary>
    public double GetLowestPossibleValue(Rarity rarity)
    {
        return this.valueLow + (Convert.ToInt16(rarity) * this.perRarityIncrease / 2);  
    }

    /// <summary>
    /// One twentieth of the span, so twenty of these steps carry a value from the lowest bound
    /// exactly to the highest. Example, cheaperToHire at integer 3: (0.6 − 0.325) / 20 = 0.01375.
    /// </summary>
    public double GetPerLevelPassiveIncrease(Rarity rarity)
    {
        return (GetHighestPossibleValue(rarity) - GetLowestPossibleValue(rarity)) / 20;
    }
}
