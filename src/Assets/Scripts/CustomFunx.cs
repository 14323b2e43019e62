/*
 * Gathers game-wide helpers: list extensions, random rolls, tuning formulas, rarity and
 * resource-tier scaling, enum-to-enum mappings, short English phrasing, and UI show, hide and bar
 * setup. The only shared state is a second random generator, created and seeded on the first
 * non-scum roll and reused after that. The other rolls in this file use Unity's Random, and hero
 * names come from RandGen. Resource math is layered: GetResourceTypeList defines the eight
 * six-tier families, GetResourceBasicType and GetResourceTier search them, and the cap, funding,
 * pool and mullet-equivalence formulas build on their results. Several lookups work on enum member
 * names, so renaming members changes what they return.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public static class CustomFunx
{
    /// <summary>
    /// Created on the first GetRandomNumberNonScum call and kept for the rest of the run; nothing
    /// here resets it, so its sequence carries on across all later calls.
    /// </summary>
    private static System.Random nonScumRandom;

    #region Lists

    /// <summary>
    /// Null and empty lists yield default(T), which for an enum is its zero value. The int overload
    /// of Random.Range excludes its upper bound, giving an index from 0 to Count - 1.
    /// </summary>
    public static T GetRandomItemInList<T>(this IList<T> list)
    {
        if (list == null || list.Count == 0) { return default(T); }
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Fisher-Yates shuffle in place from the back: each slot i swaps with a random slot from 0 to
    /// i, itself included. Lists of zero or one item are left as they are.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// Index 0 is already in front, and out-of-range indexes do nothing. Example: [a, b, c] with
    /// index 2 gives [c, a, b].
    /// </summary>
    public static void MoveItemAtIndexToFront<T>(this List<T> list, int index)
    {
        if (index <= 0 || index >= list.Count) { return; }
        T item = list[index];
        list.RemoveAt(index);
        list.Insert(0, item);
    }

    /// <summary>
    /// Merges by item id: the first drop with the same id absorbs the new quantity, and the list is
    /// returned at once. Otherwise a fresh Drop is built from the id and quantity instead of adding
    /// the passed object, so later edits to the argument do not reach the list. The list is changed
    /// in place, and the return value is that same list.
    /// </summary>
    public static List<Drop> AddDropToDropList(List<Drop> dropList, Drop drop)
    {
        foreach (Drop existing in dropList)
        {
            if (existing.itemID == drop.itemID)
            {
                existing.quantity += drop.quantity;
                return dropList;
            }
        }
        dropList.Add(new Drop(drop.itemID, 1, drop.quantity));
        return dropList;
    }

    /// <summary>
    /// Merges by resource type like the drop version, but an unmatched resource is added as the
    /// passed object itself, so later merges into this list also change the caller's object.
    /// </summary>
    public static List<Resource> AddToRewardsList(List<Resource> rewards, Resource resource)
    {
        foreach (Resource existing in rewards)
        {
            if (existing.type == resource.type)
            {
                existing.amount += resource.amount;
                return rewards;
            }
        }
        rewards.Add(resource);
        return rewards;
    }

    #endregion

    #region Random

    /// <summary>
    /// Scales one roll of Unity's float Random.Range(0, 1) onto the range: min 10, max 20 and a
    /// roll of 0.3 give 13.
    /// </summary>
    public static double GetRandomNumber(double min, double max)
    {
        return min + (max - min) * Random.Range(0f, 1f);
    }

    //a separate sequence from the main generator, seeded once from the game clock, so rolls made elsewhere do not change it
    public static double GetRandomNumberNonScum(GameManager GM, double min, double max)
    {
        // Seeds from the game time truncated to int, or 0 with no GameManager. This runs only
        // once, so game managers passed on later calls do not change the sequence.
        if (nonScumRandom == null)
        {
            nonScumRandom = new System.Random(GM == null ? 0 : (int)GM.player.gameTime);
        }
        return min + (max - min) * nonScumRandom.NextDouble();
    }

    //average of several rolls (more rolls = closer to the median); medianBoost pushes the median up by that percentage of the range
    public static double RandomWeightedTowardsMedian(double min, double max, int extraRolls = 0, float medianBoost = 0)
    {
        // At least two rolls are averaged, even with no extra rolls. Example 0 to 100 with rolls
        // 40 and 80: the average is 60, and a medianBoost of 10 adds 10 to give 70. A result past
        // either end is clamped back into the range.
        int rolls = 2 + extraRolls;
        double sum = 0;
        for (int i = 0; i < rolls; i++)
        {
            sum += GetRandomNumber(min, max);
        }
        double value = sum / rolls + (max - min) * medianBoost / 100d;
        if (value > max) { value = max; }
        if (value < min) { value = min; }
        return value;
    }

    //higher weight = results lean harder towards the low end of the range
    public static double WeightedRange(double min, double max, double weight)
    {
        // Raises a uniform roll to the power weight. Weight 1 is uniform, and weight 2 turns a 0.5
        // roll into 0.25, so 0 to 100 gives 25. Weights between 0 and 1 lean towards the high end
        // instead.
        return min + (max - min) * Math.Pow(Random.Range(0f, 1f), weight);
    }

    /// <summary>
    /// Takes the tier-0 member of each of the eight families and drops mullets, leaving seven
    /// candidates.
    /// </summary>
    public static ResourceType GetRandomBasicResourceType()
    {
        List<ResourceType> types = GetResourceTierList(0);
        types.Remove(ResourceType.mullets);
        return types.GetRandomItemInList();
    }

    /// <summary>
    /// The three random kinds draw from the lists below, with random drawing from all 24 entries of
    /// both lists. A concrete status is returned unchanged, so callers can pass either kind.
    /// </summary>
    public static StatusEffects GetRandomStatus(StatusEffects which)
    {
        switch (which)
        {
            case StatusEffects.randomPositive:
                return GetPositiveStatusList().GetRandomItemInList();
            case StatusEffects.randomNegative:
                return GetNegativeStatusList().GetRandomItemInList();
            case StatusEffects.random:
                List<StatusEffects> all = GetPositiveStatusList();
                all.AddRange(GetNegativeStatusList());
                return all.GetRandomItemInList();
            default:
                return which;
        }
    }

    /// <summary>
    /// Lists ten elements, so none is never returned. List.Remove drops one match and ignores
    /// absent values, so when the default and current elements are the same only one is removed,
    /// leaving nine.
    /// </summary>
    public static Element GetRandomNewElement(Element defaultElement, Element currentElement, bool different)
    {
        List<Element> elements = new List<Element> { Element.air, Element.awesome, Element.earth, Element.fire, Element.holy, Element.lightning, Element.pizza, Element.stupid, Element.@void, Element.water };
        if (different)
        {
            elements.Remove(defaultElement);
            elements.Remove(currentElement);
        }
        return elements.GetRandomItemInList();
    }

    /// <summary>
    /// Builds one pool from every category that is switched on. Resource modifiers are offered only
    /// for tier-0 types the player has gained at least once over all time. An empty pool, as with
    /// every flag off, gives none.
    /// </summary>
    public static GlobalModTypes GetRandomModifier(Player player, bool combat, bool stats, bool resources, bool xp = false, bool drops = false)
    {
        List<GlobalModTypes> possibles = new List<GlobalModTypes>();
        if (combat)
        {
            possibles.AddRange(new List<GlobalModTypes> { GlobalModTypes.damageAll, GlobalModTypes.defendAll, GlobalModTypes.damagePhysical, GlobalModTypes.defendPhysical,
                GlobalModTypes.damageMagical, GlobalModTypes.defendMagical, GlobalModTypes.damagePsionic, GlobalModTypes.defendPsionic, GlobalModTypes.damageCrit,
                GlobalModTypes.chanceCrit, GlobalModTypes.chanceDodge, GlobalModTypes.chanceSplash, GlobalModTypes.skillCooldown, GlobalModTypes.speedAttackExecution });
        }
        if (stats)
        {
            possibles.AddRange(GetStatModList());
        }
        if (resources)
        {
            foreach (ResourceType type in GetResourceTierList(0))
            {
                if (player.GetResource(type).GetGainedAllTime() > 0)
                {
                    possibles.Add(new Resource(type).ConvertToGlobalModType());
                }
            }
        }
        if (xp)
        {
            possibles.AddRange(new List<GlobalModTypes> { GlobalModTypes.xpHero, GlobalModTypes.xpClass, GlobalModTypes.xpSkill, GlobalModTypes.xpActivity, GlobalModTypes.xpFeature });
        }
        if (drops)
        {
            possibles.AddRange(new List<GlobalModTypes> { GlobalModTypes.dropChanceAll, GlobalModTypes.dropChanceEquip, GlobalModTypes.dropChanceMat, GlobalModTypes.dropChanceUsable });
        }
        if (possibles.Count == 0) { return GlobalModTypes.none; }
        return possibles.GetRandomItemInList();
    }

    /// <summary>
    /// Weapons get offence modifiers, the five armour slots get defence modifiers, and any other
    /// slot gets experience and item modifiers. The shared stat list is added to all three. Damage
    /// and block appear only once in that list and in no slot list, so removing them here means
    /// neither can be rolled.
    /// </summary>
    public static GlobalModTypes GetRandomEquipProperty(GameManager GM, EquipSlot slot)
    {
        List<GlobalModTypes> possibles = new List<GlobalModTypes>();
        switch (slot)
        {
            case EquipSlot.weapon:
                possibles.AddRange(new List<GlobalModTypes> { GlobalModTypes.damageAll, GlobalModTypes.damagePhysical, GlobalModTypes.damageMagical, GlobalModTypes.damagePsionic,
                    GlobalModTypes.chanceCrit, GlobalModTypes.chanceSplash, GlobalModTypes.chanceCanx, GlobalModTypes.inflictStatusChance,
                    GlobalModTypes.airDamage, GlobalModTypes.earthDamage, GlobalModTypes.fireDamage, GlobalModTypes.lightningDamage, GlobalModTypes.waterDamage });
                break;
            case EquipSlot.shield:
            case EquipSlot.head:
            case EquipSlot.chest:
            case EquipSlot.legs:
            case EquipSlot.feet:
                possibles.AddRange(new List<GlobalModTypes> { GlobalModTypes.defendAll, GlobalModTypes.defendPhysical, GlobalModTypes.defendMagical, GlobalModTypes.defendPsionic,
                    GlobalModTypes.chanceDodge, GlobalModTypes.chanceDeflect, GlobalModTypes.chanceCritRedux, GlobalModTypes.resistAllStatus, GlobalModTypes.maxHP });
                break;
            default:
                possibles.AddRange(new List<GlobalModTypes> { GlobalModTypes.xpHero, GlobalModTypes.xpActivity, GlobalModTypes.xpSkill, GlobalModTypes.xpClass, GlobalModTypes.itemEffectiveness });
                break;
        }
        possibles.AddRange(GetStatModList());
        possibles.Remove(GlobalModTypes.damage);
        possibles.Remove(GlobalModTypes.block);
        return possibles.GetRandomItemInList();
    }

    /// <summary>
    /// Starting heroes take the first drawn name without a check. Otherwise each clash draws a new
    /// name and rescans all current heroes. After 100 clashes, the last name drawn is returned
    /// without a further scan.
    /// </summary>
    public static string GenerateRandomHeroName(GameManager GM, bool initialHero)
    {
        string name = RandGen.GetRandomName();
        if (initialHero) { return name; }
        bool taken = true;
        for (int tries = 0; taken && tries < 100; tries++)
        {
            taken = false;
            foreach (Hero hero in GM.player.heroes)
            {
                if (hero.name == name)
                {
                    taken = true;
                    name = RandGen.GetRandomName();
                    break;
                }
            }
        }
        return name;
    }

    /// <summary>
    /// One more than the highest id among recruited and available heroes, so with no heroes the
    /// first id is 1. Ids below the current highest are not handed out again.
    /// </summary>
    public static int GetUniqueHeroID(Player player)
    {
        int highest = 0;
        foreach (Hero hero in player.heroes)
        {
            if (hero.id > highest) { highest = hero.id; }
        }
        foreach (Hero hero in player.availableHeroes)
        {
            if (hero.id > highest) { highest = hero.id; }
        }
        return highest + 1;
    }

    #endregion

    #region Formulas

    /// <summary>
    /// Example: 1 day and 2 hours gives 86400 + 7200 = 93600 seconds.
    /// </summary>
    public static float TimeInSeconds(int days, int hours, int minutes, int seconds)
    {
        return days * 86400f + hours * 3600f + minutes * 60f + seconds;
    }

    /// <summary>
    /// Above the cap, only the ratio to the cap is raised to the power, so the curve meets the
    /// straight line at the cap. Example: 400 with cap 100 and power 0.5 gives 100 * sqrt(4) = 200.
    /// </summary>
    public static double Softcap(double value, int cap, double power)
    {
        if (value <= cap) { return value; }
        return cap * Math.Pow(value / cap, power);
    }

    /// <summary>
    /// Returns progress through the current level, clamped to 0..1. Example: last 100, next 300 and
    /// exp 250 give 150 / 200 = 0.75. A next threshold at or below the last one reports a full bar
    /// instead of dividing by a zero or negative span.
    /// </summary>
    public static float PercentToNextLevel(double expLast, double expNext, double exp)
    {
        if (expNext <= expLast) { return 1f; }
        double percent = (exp - expLast) / (expNext - expLast);
        if (percent < 0) { percent = 0; }
        if (percent > 1) { percent = 1; }
        return (float)percent;
    }

    //mirrors a reduction (value below 1) the same way a boost is scaled: ((x - 1) * bonus) + 1
    public static double FlipValue(double value, double bonus)
    {
        // Zero and negative values come back unchanged, which keeps 1 / value from dividing by
        // zero. Example: 0.5 with bonus 2 gives 1 / ((2 - 1) * 2 + 1) = 1/3, and a value of 1
        // always stays 1.
        if (value <= 0) { return value; }
        return 1 / (((1 / value) - 1) * bonus + 1);
    }

    public static double CalcEquipPerLvlValue(double equipLevel, double perLevel)
    {
        return equipLevel * perLevel;
    }

    /// <summary>
    /// There is no penalty for zero or positive points. Each point below zero multiplies by 0.97,
    /// so -3 gives about 0.913.
    /// </summary>
    public static double CalcNegPointTalentNerf(int excessPoints)
    {
        if (excessPoints >= 0) { return 1; }
        return Math.Pow(0.97, -excessPoints);
    }

    /// <summary>
    /// Crafted amounts count in full up to 100, then grow with the square root: 400 crafted counts
    /// as 200.
    /// </summary>
    public static double CalcSoftCappedCraftedAmount(double crafted)
    {
        return Softcap(crafted, 100, 0.5);
    }

    /// <summary>
    /// Each streak day adds 10 percent. Example: 10 unique days, streak 5 and mult 1 give a streak
    /// factor of 1.5, so 1500 mullets and 150 ooze; both amounts round up.
    /// </summary>
    public static List<Resource> CalcDailyRewards(int uniqueDaysPlayed, int loginStreak, double mult)
    {
        double streakMult = 1 + 0.1 * loginStreak;
        List<Resource> rewards = new List<Resource>
        {
            new Resource(ResourceType.mullets, Math.Ceiling(100 * uniqueDaysPlayed * streakMult * mult)),
            new Resource(ResourceType.ooze, Math.Ceiling(10 * uniqueDaysPlayed * streakMult * mult))
        };
        return rewards;
    }

    /// <summary>
    /// 30 seconds per item level, divided by the speed bonus: level 4 with bonus 2 takes 60
    /// seconds.
    /// </summary>
    public static float CalcBrewingTime(double itemLevel, double brewSpeedBonus)
    {
        return (float)(30 * itemLevel / brewSpeedBonus);
    }

    /// <summary>
    /// 10 seconds per level over the speed bonus, doubled when concentrating: level 3 with bonus
    /// 1.5 takes 20 seconds, or 40 when concentrating.
    /// </summary>
    public static float CalcDistillingTime(double itemLevel, bool concentrating, double distillSpeedBonus)
    {
        double time = 10 * itemLevel / distillSpeedBonus;
        if (concentrating) { time *= 2; }
        return (float)time;
    }

    //concentrating turns 4 items into 1, diluting turns 1 into 2, both before the efficiency bonus
    public static double CalcDistillingConversionAmount(double amount, bool concentrating, double distillEffBonus)
    {
        // Example: 20 items with an efficiency of 1.2 give 20 / 4 * 1.2 = 6 when concentrating and
        // 20 * 2 * 1.2 = 48 when diluting.
        if (concentrating) { return amount / 4 * distillEffBonus; }
        return amount * 2 * distillEffBonus;
    }

    /// <summary>
    /// 25 percent plus 2.5 percent per completed overworld, reaching the 100 percent cap at 30.
    /// </summary>
    public static double GetBaseOfflinePercentage(int highestCompletedOverworld)
    {
        return Math.Min(1, 0.25 + 0.025 * highestCompletedOverworld);
    }

    /// <summary>
    /// Example: one hour offline (3600 s) after 10 overworlds (50 percent) with a 1.2 multiplier
    /// counts as 2160 seconds.
    /// </summary>
    public static float GetEffectiveDuration(float offlineTime, int highestCompletedOverworld, double offlineMult)
    {
        return (float)(offlineTime * GetBaseOfflinePercentage(highestCompletedOverworld) * offlineMult);
    }

    /// <summary>
    /// The dojo always counts in full. Idle heroes get half and any other activity a quarter, each
    /// scaled by the boost and capped at 1. Example with boost 3: idle gives min(1, 1.5) = 1, and
    /// other activities give 0.75.
    /// </summary>
    public static double GetDojoActivityMult(Activities activity, double globalActivityBoost)
    {
        switch (activity)
        {
            case Activities.dojo:
                return 1;
            case Activities.idle:
                return Math.Min(1, 0.5 * globalActivityBoost);
            default:
                return Math.Min(1, 0.25 * globalActivityBoost);
        }
    }

    /// <summary>
    /// Takes the fourth root of the luck ratio; the + 1 on both sides keeps zero luck from dividing
    /// by zero. Example: attacker 15 and defender 0 give 16 to the power 1/4 = 2, and equal luck
    /// gives 1.
    /// </summary>
    public static float GetLuckModifier(double attackerLuck, double defenderLuck)
    {
        return (float)Math.Pow((attackerLuck + 1) / (defenderLuck + 1), 0.25);
    }

    //chance-based extra equipment levels: each roll succeeds with 1 - 1/mod
    public static double GetEquipmentLevelPlusUps(double equipDropMod)
    {
        // A modifier of 1 or less would give a success chance of zero or below, so it returns 0 at
        // once. With modifier 2 each roll continues at 50 percent, about one extra level on
        // average; modifier 4 gives 75 percent and about three. The loop stops at 100 levels.
        if (equipDropMod <= 1) { return 0; }
        double levels = 0;
        while (levels < 100 && GetRandomNumber(0, 1) < 1 - 1 / equipDropMod)
        {
            levels++;
        }
        return levels;
    }

    /// <summary>
    /// Each tier within a family divides the base cap by 4, so a tier-index-2 resource such as
    /// wood3 gets baseCap / 16. Types outside the eight families count as tier 0 and keep the full
    /// cap.
    /// </summary>
    public static double DetermineResCap(ResourceType type, double baseCap)
    {
        return baseCap / Math.Pow(4, GetResourceTier(type));
    }

    /// <summary>
    /// 4 to the power of the tier index: mullets gives 1 and mullets4 gives 64.
    /// </summary>
    public static double DeterminePerMulletFundingValue(ResourceType mulletType)
    {
        return Math.Pow(4, GetResourceTier(mulletType));
    }

    /// <summary>
    /// Combines the tier index (a factor of 4 each) with the family's rank (a factor of 2 per rank
    /// above wood). Example ore3: index 2 gives 16 and ore's rank 3 gives 4, so 64, halved to 32
    /// for reserves. The mullet and wood families share a rank factor of 1.
    /// </summary>
    public static float DeterminePerResourcePoolValue(ResourceType type, bool reserves)
    {
        float value = Mathf.Pow(4, GetResourceTier(type)) * Mathf.Pow(2, Math.Max(0, GetBasicResourceTypeTier(GetResourceBasicType(type)) - 1));
        if (reserves) { value /= 2; }
        return value;
    }

    /// <summary>
    /// Uses the same weighting as the pool value without the reserve halving, and non-basic
    /// resources count one for one. Example: 10 gems2 give 10 * 4 for index 1 * 8 for gems' rank 4
    /// = 320.
    /// </summary>
    public static double GetMulletEquivalence(Resource resource)
    {
        if (resource.GetSuperType() != ResourceSuperType.basic) { return resource.amount; }
        return resource.amount * Math.Pow(4, GetResourceTier(resource.type)) * Math.Pow(2, Math.Max(0, GetBasicResourceTypeTier(GetResourceBasicType(resource.type)) - 1));
    }

    /// <summary>
    /// The build-efficiency multiplier applies only to basic-family resources; any other resource
    /// gets a neutral 1.
    /// </summary>
    public static double ResourceCostReductionByType(double buildEffMult, ResourceType type)
    {
        if (new Resource(type).GetSuperType() == ResourceSuperType.basic) { return buildEffMult; }
        return 1;
    }

    /// <summary>
    /// Duration doubles per chip tier from 60 seconds at chip1, so chip3 lasts 240. A non-chip type
    /// reads as tier 0 and gets 30.
    /// </summary>
    public static float GetChipDuration(ResourceType chip)
    {
        return 60f * Mathf.Pow(2, TierFromName(chip, "chip") - 1);
    }

    /// <summary>
    /// A flat 5 percent for any chip passed.
    /// </summary>
    public static float GetPerChipPenalty(ResourceType chip)
    {
        return 0.05f;
    }

    #endregion

    #region Rarity

    /// <summary>
    /// These three scale linearly with the rarity index. Legendary (5) gives 1.5 here, 3.5 for stat
    /// properties and 2.25 for quests; crappy (-1) drops below 1 with 0.9, 0.5 and 0.75.
    /// </summary>
    public static double GetEquipDamageBlockRarityAdjust(Rarity rarity)
    {
        return 1 + RarityIndex(rarity) * 0.1;
    }

    public static double GetEquipStatPropRarityMod(Rarity rarity)
    {
        return 1 + RarityIndex(rarity) * 0.5;
    }

    public static double GetQuestRarityMod(Rarity rarity)
    {
        return 1 + RarityIndex(rarity) * 0.25;
    }

    /// <summary>
    /// Halves per rarity step, so legendary weighs 0.03125 and crappy weighs 2.
    /// </summary>
    public static double GetRarityCostWeight(Rarity rarity)
    {
        return Math.Pow(0.5, RarityIndex(rarity));
    }

    /// <summary>
    /// Sprite paths are built from the enum name, so each rarity needs an icon and a glow_ icon
    /// with matching names.
    /// </summary>
    public static Sprite GetRaritySprite(Rarity rarity)
    {
        return Resources.Load<Sprite>("Icons/Rarity/" + rarity.ToString());
    }

    public static Sprite GetGlowImage(Rarity rarity)
    {
        return Resources.Load<Sprite>("Icons/Rarity/glow_" + rarity.ToString());
    }

    //crappy = -1, common = 0 ... awesome = 8
    private static int RarityIndex(Rarity rarity)
    {
        // Any rarity without a case here falls to the default and counts as 0.
        switch (rarity)
        {
            case Rarity.crappy: return -1;
            case Rarity.uncommon: return 1;
            case Rarity.rare: return 2;
            case Rarity.uber: return 3;
            case Rarity.epic: return 4;
            case Rarity.legendary: return 5;
            case Rarity.mythic: return 6;
            case Rarity.divine: return 7;
            case Rarity.awesome: return 8;
            default: return 0;
        }
    }

    #endregion

    #region Resources

    public static Sprite GetResourceSprite(ResourceType type)
    {
        return Resources.Load<Sprite>("Icons/Resources/" + type.ToString());
    }

    /// <summary>
    /// Searches the families in this fixed order and returns the first whose list holds the type; a
    /// type in none of the eight lists is other. New lists are built on every call.
    /// </summary>
    public static ResourceBasicType GetResourceBasicType(ResourceType type)
    {
        foreach (ResourceBasicType basicType in new List<ResourceBasicType> { ResourceBasicType.mullets, ResourceBasicType.wood, ResourceBasicType.ooze, ResourceBasicType.ore,
            ResourceBasicType.gems, ResourceBasicType.runestones, ResourceBasicType.blueprints, ResourceBasicType.turds })
        {
            if (GetResourceTypeList(basicType).Contains(type)) { return basicType; }
        }
        return ResourceBasicType.other;
    }

    /// <summary>
    /// Ranks the families from mullets at 0 to turds at 7; other also gets 0, the same as mullets.
    /// </summary>
    public static int GetBasicResourceTypeTier(ResourceBasicType basicType)
    {
        switch (basicType)
        {
            case ResourceBasicType.mullets: return 0;
            case ResourceBasicType.wood: return 1;
            case ResourceBasicType.ooze: return 2;
            case ResourceBasicType.ore: return 3;
            case ResourceBasicType.gems: return 4;
            case ResourceBasicType.runestones: return 5;
            case ResourceBasicType.blueprints: return 6;
            case ResourceBasicType.turds: return 7;
            default: return 0;
        }
    }

    /// <summary>
    /// Each family lists its six tiers in order, so a type's list position is the tier index
    /// GetResourceTier returns. Blueprints use the prints names. Other gets an empty list, which
    /// the lookups treat as no match.
    /// </summary>
    public static List<ResourceType> GetResourceTypeList(ResourceBasicType basicType)
    {
        switch (basicType)
        {
            case ResourceBasicType.mullets:
                return new List<ResourceType> { ResourceType.mullets, ResourceType.mullets2, ResourceType.mullets3, ResourceType.mullets4, ResourceType.mullets5, ResourceType.mullets6 };
            case ResourceBasicType.wood:
                return new List<ResourceType> { ResourceType.wood, ResourceType.wood2, ResourceType.wood3, ResourceType.wood4, ResourceType.wood5, ResourceType.wood6 };
            case ResourceBasicType.ooze:
                return new List<ResourceType> { ResourceType.ooze, ResourceType.ooze2, ResourceType.ooze3, ResourceType.ooze4, ResourceType.ooze5, ResourceType.ooze6 };
            case ResourceBasicType.ore:
                return new List<ResourceType> { ResourceType.ore, ResourceType.ore2, ResourceType.ore3, ResourceType.ore4, ResourceType.ore5, ResourceType.ore6 };
            case ResourceBasicType.gems:
                return new List<ResourceType> { ResourceType.gems, ResourceType.gems2, ResourceType.gems3, ResourceType.gems4, ResourceType.gems5, ResourceType.gems6 };
            case ResourceBasicType.runestones:
                return new List<ResourceType> { ResourceType.runestones, ResourceType.runestones2, ResourceType.runestones3, ResourceType.runestones4, ResourceType.runestones5, ResourceType.runestones6 };
            case ResourceBasicType.blueprints:
                return new List<ResourceType> { ResourceType.prints, ResourceType.prints2, ResourceType.prints3, ResourceType.prints4, ResourceType.prints5, ResourceType.prints6 };
            case ResourceBasicType.turds:
                return new List<ResourceType> { ResourceType.turds, ResourceType.turds2, ResourceType.turds3, ResourceType.turds4, ResourceType.turds5, ResourceType.turds6 };
            default:
                return new List<ResourceType>();
        }
    }

    /// <summary>
    /// Out-of-range tiers are clamped instead of failing: tier -1 gives the first type and tier 9
    /// the sixth. A family with no list, such as other, yields none.
    /// </summary>
    public static ResourceType GetResourceTypeTier(ResourceBasicType basicType, int tier)
    {
        List<ResourceType> types = GetResourceTypeList(basicType);
        if (types.Count == 0) { return ResourceType.none; }
        if (tier < 0) { tier = 0; }
        if (tier >= types.Count) { tier = types.Count - 1; }
        return types[tier];
    }

    //tier of a basic resource within its own type: wood = 0 ... wood6 = 5
    public static int GetResourceTier(ResourceType type)
    {
        // IndexOf gives -1 for a type outside every family list, and that becomes tier 0.
        int tier = GetResourceTypeList(GetResourceBasicType(type)).IndexOf(type);
        if (tier < 0) { return 0; }
        return tier;
    }

    /// <summary>
    /// Gives one entry per family in the fixed family order, eight in all, with the tier clamped as
    /// in GetResourceTypeTier. Tier 2 gives mullets3, wood3 and so on.
    /// </summary>
    public static List<ResourceType> GetResourceTierList(int tier)
    {
        List<ResourceType> types = new List<ResourceType>();
        foreach (ResourceBasicType basicType in new List<ResourceBasicType> { ResourceBasicType.mullets, ResourceBasicType.wood, ResourceBasicType.ooze, ResourceBasicType.ore,
            ResourceBasicType.gems, ResourceBasicType.runestones, ResourceBasicType.blueprints, ResourceBasicType.turds })
        {
            types.Add(GetResourceTypeTier(basicType, tier));
        }
        return types;
    }

    /// <summary>
    /// The type's own modifier comes first, then its family-wide one; types outside the eight
    /// families get only the first.
    /// </summary>
    public static List<GlobalModTypes> GetResourceGlobalMods(ResourceType type)
    {
        List<GlobalModTypes> mods = new List<GlobalModTypes> { new Resource(type).ConvertToGlobalModType() };
        switch (GetResourceBasicType(type))
        {
            case ResourceBasicType.mullets: mods.Add(GlobalModTypes.allMullets); break;
            case ResourceBasicType.wood: mods.Add(GlobalModTypes.allWood); break;
            case ResourceBasicType.ooze: mods.Add(GlobalModTypes.allOoze); break;
            case ResourceBasicType.ore: mods.Add(GlobalModTypes.allOre); break;
            case ResourceBasicType.gems: mods.Add(GlobalModTypes.allGems); break;
            case ResourceBasicType.runestones: mods.Add(GlobalModTypes.allRunestones); break;
            case ResourceBasicType.blueprints: mods.Add(GlobalModTypes.allPrints); break;
            case ResourceBasicType.turds: mods.Add(GlobalModTypes.allTurds); break;
        }
        return mods;
    }

    /// <summary>
    /// Reads the number after salvage in the name, so salvage7 gives 7 and non-salvage types give
    /// 0.
    /// </summary>
    public static int GetSalvageTier(ResourceType type)
    {
        return TierFromName(type, "salvage");
    }

    /// <summary>
    /// Clamps to 0..14, then adds 1 for the name: tier 0 resolves to salvage1, and tier 14 and
    /// above resolve to salvage15.
    /// </summary>
    public static ResourceType GetSalvageMatFromTier(int tier)
    {
        if (tier < 0) { tier = 0; }
        if (tier > 14) { tier = 14; }
        return (ResourceType)Enum.Parse(typeof(ResourceType), "salvage" + (tier + 1).ToString());
    }

    /// <summary>
    /// Like GetSalvageTier, these read the number after their family prefix and return 0 for other
    /// types.
    /// </summary>
    public static int GetAirshipResTier(ResourceType type)
    {
        return TierFromName(type, "airship");
    }

    public static int GetDiverResTier(ResourceType type)
    {
        return TierFromName(type, "diving");
    }

    public static int GetPlantResTier(ResourceType type)
    {
        return TierFromName(type, "garden");
    }

    //salvage12 -> 12, garden3 -> 3; 0 if the type is not of that family
    private static int TierFromName(ResourceType type, string family)
    {
        // The prefix match on the enum name is case-sensitive, and the rest must parse as an
        // integer; a bare family name or trailing letters give 0.
        string name = type.ToString();
        if (!name.StartsWith(family)) { return 0; }
        int tier;
        if (int.TryParse(name.Substring(family.Length), out tier)) { return tier; }
        return 0;
    }

    #endregion

    #region Global modifiers, stats and status

    /// <summary>
    /// Like the other icon loaders in this class, the path ends in the enum name, so an asset must
    /// exist under exactly that name.
    /// </summary>
    public static Sprite GetGlobalModIcon(this GlobalModTypes type)
    {
        return Resources.Load<Sprite>("Icons/Bonuses/" + type.ToString());
    }

    //"chanceDodge" -> "Chance Dodge"
    public static string GetGlobalModDescription(this GlobalModTypes type)
    {
        // Capitalises the first letter and starts a new word before each capital and before the
        // first digit of a run, so a number such as 12 stays together.
        string name = type.ToString();
        System.Text.StringBuilder description = new System.Text.StringBuilder();
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];
            if (i == 0) { description.Append(char.ToUpper(c)); }
            else if (char.IsUpper(c) || (char.IsDigit(c) && !char.IsDigit(name[i - 1]))) { description.Append(' ').Append(c); }
            else { description.Append(c); }
        }
        return description.ToString();
    }

    /// <summary>
    /// Both checks classify purely by name prefix, so renaming a member changes the answer.
    /// </summary>
    public static bool IsMiasma(GlobalModTypes type)
    {
        return type.ToString().StartsWith("spawn");
    }

    public static bool IsOverride(GlobalModTypes type)
    {
        return type.ToString().StartsWith("overr");
    }

    /// <summary>
    /// Stats.all maps to allstats; stats without a case give none.
    /// </summary>
    public static GlobalModTypes ConvertStatToGlobalMod(Stats stat)
    {
        switch (stat)
        {
            case Stats.maxHP: return GlobalModTypes.maxHP;
            case Stats.strength: return GlobalModTypes.strength;
            case Stats.toughness: return GlobalModTypes.toughness;
            case Stats.intelligence: return GlobalModTypes.intelligence;
            case Stats.spirit: return GlobalModTypes.spirit;
            case Stats.agility: return GlobalModTypes.agility;
            case Stats.aptitude: return GlobalModTypes.aptitude;
            case Stats.perception: return GlobalModTypes.perception;
            case Stats.luck: return GlobalModTypes.luck;
            case Stats.mulletude: return GlobalModTypes.mulletude;
            case Stats.damage: return GlobalModTypes.damage;
            case Stats.block: return GlobalModTypes.block;
            case Stats.all: return GlobalModTypes.allstats;
            default: return GlobalModTypes.none;
        }
    }

    /// <summary>
    /// Element.none and any element without a case give none.
    /// </summary>
    public static GlobalModTypes ConvertElementToGlobalModDamage(Element element)
    {
        switch (element)
        {
            case Element.air: return GlobalModTypes.airDamage;
            case Element.awesome: return GlobalModTypes.awesomeDamage;
            case Element.earth: return GlobalModTypes.earthDamage;
            case Element.fire: return GlobalModTypes.fireDamage;
            case Element.holy: return GlobalModTypes.holyDamage;
            case Element.lightning: return GlobalModTypes.lightningDamage;
            case Element.pizza: return GlobalModTypes.pizzaDamage;
            case Element.stupid: return GlobalModTypes.stupidDamage;
            case Element.@void: return GlobalModTypes.voidDamage;
            case Element.water: return GlobalModTypes.waterDamage;
            default: return GlobalModTypes.none;
        }
    }

    //there are no per-element resistance modifiers, so elemental damage is not reduced on the defending side
    public static GlobalModTypes ConvertElementToGlobalModDamageRedux(Element element)
    {
        return GlobalModTypes.none;
    }

    /// <summary>
    /// The explicit none check stops Element.none from matching the none modifier, since both sides
    /// would otherwise be GlobalModTypes.none.
    /// </summary>
    public static bool DoesPropertyMatchElement(Element element, GlobalModTypes prop)
    {
        return element != Element.none && ConvertElementToGlobalModDamage(element) == prop;
    }

    /// <summary>
    /// Gives one resistance per listed negative status; positive and unlisted effects give none.
    /// </summary>
    public static GlobalModTypes GetResistanceFromStatusEffect(StatusEffects effect)
    {
        switch (effect)
        {
            case StatusEffects.berzerk: return GlobalModTypes.resistBerzerk;
            case StatusEffects.bleed: return GlobalModTypes.resistBleed;
            case StatusEffects.blind: return GlobalModTypes.resistBlind;
            case StatusEffects.burn: return GlobalModTypes.resistBurn;
            case StatusEffects.confused: return GlobalModTypes.resistConfused;
            case StatusEffects.dazed: return GlobalModTypes.resistDazed;
            case StatusEffects.fear: return GlobalModTypes.resistFear;
            case StatusEffects.frozen: return GlobalModTypes.resistFrozen;
            case StatusEffects.inept: return GlobalModTypes.resistInept;
            case StatusEffects.jinxed: return GlobalModTypes.resistJinxed;
            case StatusEffects.poison: return GlobalModTypes.resistPoison;
            case StatusEffects.seal: return GlobalModTypes.resistSeal;
            case StatusEffects.sleep: return GlobalModTypes.resistSleep;
            case StatusEffects.slow: return GlobalModTypes.resistSlow;
            case StatusEffects.stoned: return GlobalModTypes.resistStoned;
            case StatusEffects.stupidified: return GlobalModTypes.resistStupidified;
            case StatusEffects.unbalanced: return GlobalModTypes.resistUnbalanced;
            default: return GlobalModTypes.none;
        }
    }

    /// <summary>
    /// lure and randomPositive count as positive although neither is in the positive list;
    /// randomNegative and random do not.
    /// </summary>
    public static bool IsStatusPositive(StatusEffects effect)
    {
        return effect == StatusEffects.lure || effect == StatusEffects.randomPositive || GetPositiveStatusList().Contains(effect);
    }

    /// <summary>
    /// Prefixes are tested from top to bottom and the first hit wins, so a new prefix that begins
    /// with another listed prefix's text must go above it. Names with no listed prefix give none.
    /// </summary>
    public static Feature GetRequiredFeatureUpdate(GlobalModTypes type)
    {
        string name = type.ToString();
        if (name.StartsWith("alch")) { return Feature.alchemy; }
        if (name.StartsWith("apoth")) { return Feature.apothecary; }
        if (name.StartsWith("art")) { return Feature.artifacts; }
        if (name.StartsWith("armorer")) { return Feature.armory; }
        if (name.StartsWith("bazaar")) { return Feature.bazaar; }
        if (name.StartsWith("blacksmith") || name.StartsWith("craft") || name.StartsWith("fusion") || name.StartsWith("reroll") || name.StartsWith("enhance")) { return Feature.blacksmith; }
        if (name.StartsWith("blessing")) { return Feature.blessings; }
        if (name.StartsWith("comp")) { return Feature.computing; }
        if (name.StartsWith("dive")) { return Feature.dungeonDiving; }
        if (name.StartsWith("dojo")) { return Feature.dojo; }
        if (name.StartsWith("exped")) { return Feature.expedition; }
        if (name.StartsWith("garden")) { return Feature.garden; }
        if (name.StartsWith("quest")) { return Feature.quests; }
        if (name.StartsWith("relic")) { return Feature.relics; }
        if (name.StartsWith("research")) { return Feature.research; }
        if (name.StartsWith("build") || name.StartsWith("worker") || name.StartsWith("foreman")) { return Feature.fortress; }
        if (name.StartsWith("study") || name.StartsWith("mastery") || name.StartsWith("library")) { return Feature.library; }
        return Feature.none;
    }

    /// <summary>
    /// Includes damage and block, which GetRandomEquipProperty removes again but GetRandomModifier
    /// keeps.
    /// </summary>
    private static List<GlobalModTypes> GetStatModList()
    {
        return new List<GlobalModTypes> { GlobalModTypes.maxHP, GlobalModTypes.strength, GlobalModTypes.toughness, GlobalModTypes.intelligence, GlobalModTypes.spirit,
            GlobalModTypes.agility, GlobalModTypes.aptitude, GlobalModTypes.perception, GlobalModTypes.luck, GlobalModTypes.mulletude, GlobalModTypes.damage, GlobalModTypes.block };
    }

    /// <summary>
    /// Pool for randomPositive rolls and the membership test in IsStatusPositive.
    /// </summary>
    private static List<StatusEffects> GetPositiveStatusList()
    {
        return new List<StatusEffects> { StatusEffects.awesomified, StatusEffects.barrier, StatusEffects.blessed, StatusEffects.haste, StatusEffects.inspired,
            StatusEffects.regen, StatusEffects.sharpsight, StatusEffects.thorns };
    }

    /// <summary>
    /// Pool for randomNegative rolls; random combines it with the positive pool.
    /// </summary>
    private static List<StatusEffects> GetNegativeStatusList()
    {
        return new List<StatusEffects> { StatusEffects.berzerk, StatusEffects.bleed, StatusEffects.blind, StatusEffects.burn, StatusEffects.confused, StatusEffects.dazed,
            StatusEffects.fear, StatusEffects.frozen, StatusEffects.inept, StatusEffects.jinxed, StatusEffects.poison, StatusEffects.seal, StatusEffects.sleep,
            StatusEffects.slow, StatusEffects.stoned, StatusEffects.stupidified };
    }

    #endregion

    #region Names and descriptions

    /// <summary>
    /// Returns only the word ending. Exactly 1 is singular, so 0 and fractions are plural, and ies
    /// takes precedence over es. With the stem enem, 1 gives enemy and 3 gives enemies.
    /// </summary>
    public static string PluralOrNot(double number, bool es = false, bool ies = false)
    {
        if (number == 1)
        {
            if (ies) { return "y"; }
            return "";
        }
        if (ies) { return "ies"; }
        if (es) { return "es"; }
        return "s";
    }

    /// <summary>
    /// As in the two helpers below, only exactly 1 is singular, so 0 and negative counts read as
    /// plural.
    /// </summary>
    public static string IsOrAre(int number)
    {
        return number == 1 ? "is" : "are";
    }

    public static string HasOrHave(int number)
    {
        return number == 1 ? "has" : "have";
    }

    public static string WasOrWere(int number)
    {
        return number == 1 ? "was" : "were";
    }

    public static string GetWorldName(int level)
    {
        return MapDB.GetWorldName(level);
    }

    /// <summary>
    /// Whole-group targets return fixed phrases without the count. The others join count, stem and
    /// ending, e.g. 1 ally or 3 wounded allies. Every unlisted target type reads as enemies.
    /// </summary>
    public static string BuildTargetString(int targets, TargetType targetType)
    {
        switch (targetType)
        {
            case TargetType.self:
                return "self";
            case TargetType.everyone:
                return "everyone";
            case TargetType.everyoneExceptSelf:
                return "everyone except self";
            case TargetType.allyPartyExceptSelf:
                return "all allies except self";
            case TargetType.ally:
                return targets.ToString() + " all" + PluralOrNot(targets, false, true);
            case TargetType.needsHealing:
                return targets.ToString() + " wounded all" + PluralOrNot(targets, false, true);
            case TargetType.needsRez:
                return targets.ToString() + " dead all" + PluralOrNot(targets, false, true);
            case TargetType.allyStatusCleanse:
                return targets.ToString() + " afflicted all" + PluralOrNot(targets, false, true);
            case TargetType.adversaryStatusCleanse:
                return targets.ToString() + " boosted enem" + PluralOrNot(targets, false, true);
            default:
                return targets.ToString() + " enem" + PluralOrNot(targets, false, true);
        }
    }

    /// <summary>
    /// Any slot without a case reads as not equippable.
    /// </summary>
    public static string GetEquipmentSlotDescription(EquipSlot slot)
    {
        switch (slot)
        {
            case EquipSlot.weapon: return "Weapon";
            case EquipSlot.shield: return "Shield";
            case EquipSlot.head: return "Head";
            case EquipSlot.chest: return "Chest";
            case EquipSlot.legs: return "Legs";
            case EquipSlot.feet: return "Feet";
            case EquipSlot.accessory: return "Accessory";
            default: return "Not Equippable";
        }
    }

    /// <summary>
    /// Enemy strength shows as a whole percentage and the other scaled modifiers as a multiplier
    /// with two decimals. Modifiers with no text fall back to the enum name.
    /// </summary>
    public static string GetMapModDesc(MapModifier modifier, double value)
    {
        switch (modifier)
        {
            case MapModifier.noBlock: return "Heroes cannot block";
            case MapModifier.noSkills: return "Skills cannot be used";
            case MapModifier.noItems: return "Items cannot be used";
            case MapModifier.strongerEnemies: return "Enemies are " + DisplayConversions.Percentage(value, 0) + " stronger";
            case MapModifier.strongerBosses: return "Bosses are " + DisplayConversions.Xmult(value, 2) + " stronger";
            case MapModifier.lowerHpRegen: return "HP regeneration is " + DisplayConversions.Xmult(value, 2);
            case MapModifier.fewerEvents: return "Events appear " + DisplayConversions.Xmult(value, 2) + " as often";
            case MapModifier.fewerRoamers: return "Roamers appear " + DisplayConversions.Xmult(value, 2) + " as often";
            case MapModifier.slowerSkillCooldown: return "Skill cooldowns are " + DisplayConversions.Xmult(value, 2) + " slower";
            case MapModifier.slowerRegAttackRecovery: return "Attack recovery is " + DisplayConversions.Xmult(value, 2) + " slower";
            case MapModifier.slowerSkillRecovery: return "Skill recovery is " + DisplayConversions.Xmult(value, 2) + " slower";
            case MapModifier.slowerSkillExecution: return "Skill execution is " + DisplayConversions.Xmult(value, 2) + " slower";
            case MapModifier.lowerDamage: return "Hero damage is " + DisplayConversions.Xmult(value, 2);
            case MapModifier.moreBosses: return "More bosses appear";
            case MapModifier.only4heroes: return "Only 4 heroes may adventure here";
            case MapModifier.only3heroes: return "Only 3 heroes may adventure here";
            default: return modifier.ToString();
        }
    }

    public static Sprite GetMapEventSprite(EventType eventType)
    {
        return Resources.Load<Sprite>("Icons/MapEvents/" + eventType.ToString());
    }

    public static Sprite GetDamageTypeIcon(DamageType damageType)
    {
        return Resources.Load<Sprite>("Icons/DamageTypes/" + damageType.ToString());
    }

    /// <summary>
    /// Purple uses Unity's medium purple, and unlisted colours give white.
    /// </summary>
    public static Color GetArtifactColor(ArtifactColor color)
    {
        switch (color)
        {
            case ArtifactColor.red: return Color.red;
            case ArtifactColor.blue: return Color.blue;
            case ArtifactColor.green: return Color.green;
            case ArtifactColor.yellow: return Color.yellow;
            case ArtifactColor.orange: return Color.orange;
            case ArtifactColor.purple: return Color.mediumPurple;
            case ArtifactColor.black: return Color.black;
            default: return Color.white;
        }
    }

    /// <summary>
    /// Features with no matching activity, such as armory or banker, map to idle.
    /// </summary>
    public static Activities GetActivityAssociatedWithFeature(Feature feature)
    {
        switch (feature)
        {
            case Feature.adventure: return Activities.adventure;
            case Feature.alchemy: return Activities.alchemy;
            case Feature.apothecary: return Activities.apothecary;
            case Feature.artifacts: return Activities.artifacts;
            case Feature.blessings: return Activities.blessing;
            case Feature.fortress: return Activities.build;
            case Feature.computing: return Activities.computing;
            case Feature.dojo: return Activities.dojo;
            case Feature.dungeonDiving: return Activities.dungeonDive;
            case Feature.blacksmith: return Activities.forge;
            case Feature.expedition: return Activities.expedition;
            case Feature.garden: return Activities.garden;
            case Feature.library: return Activities.study;
            case Feature.portalMaster: return Activities.portaling;
            case Feature.relics: return Activities.relics;
            case Feature.research: return Activities.research;
            case Feature.tavern: return Activities.tavern;
            case Feature.airships: return Activities.sail;
            default: return Activities.idle;
        }
    }

    /// <summary>
    /// Most names are the enum name capitalised, a few differ, and unlisted features show the raw
    /// enum name.
    /// </summary>
    public static string GetFeatureDisplayName(Feature feature)
    {
        switch (feature)
        {
            case Feature.adventure: return "Adventure";
            case Feature.airships: return "Airships";
            case Feature.alchemy: return "Alchemy";
            case Feature.apothecary: return "Apothecary";
            case Feature.armory: return "Armory";
            case Feature.artifacts: return "Artifacts";
            case Feature.banker: return "Banker";
            case Feature.bazaar: return "Bazaar";
            case Feature.blacksmith: return "Blacksmith";
            case Feature.blessings: return "Blessings";
            case Feature.computing: return "Computing";
            case Feature.dojo: return "DoughJough";
            case Feature.dungeonDiving: return "Divers Den";
            case Feature.expedition: return "Expeditions";
            case Feature.factions: return "Factions";
            case Feature.fortress: return "Fortress";
            case Feature.garden: return "Garden";
            case Feature.infinityPortals: return "Infinity Portals";
            case Feature.inventory: return "Inventory";
            case Feature.library: return "Library";
            case Feature.marketplace: return "Market";
            case Feature.mulleteria: return "Mulleteria";
            case Feature.particles: return "Awesome Particles";
            case Feature.portalMaster: return "Portal Master";
            case Feature.quests: return "Quests";
            case Feature.relics: return "Relics";
            case Feature.research: return "Research";
            case Feature.talents: return "Talents";
            case Feature.tavern: return "Tavern";
            case Feature.achievements: return "Achievements";
            default: return feature.ToString();
        }
    }

    public static Sprite GetFeatureIcon(Feature feature)
    {
        return Resources.Load<Sprite>("Icons/Features/" + feature.ToString());
    }

    #endregion

    #region UI

    //hidden objects stay active (shrunk to nothing), so their parts can still be found and set up
    public static void ShowObject(GameObject obj, float time = 0f, bool leanTween = false)
    {
        // Activates the object before scaling, so the tween or scale change acts on a live object.
        // The tween runs only when leanTween is set and time is positive; otherwise full size is
        // applied at once.
        obj.SetActive(true);
        if (leanTween && time > 0f)
        {
            LeanTween.scale(obj, new Vector3(1f, 1f, 1f), time).setEase(LeanTweenType.easeInOutSine);
        }
        else
        {
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Never deactivates; it only scales x and y to zero, with z kept at 1. As in ShowObject, a
    /// zero time or no tween flag applies the change at once.
    /// </summary>
    public static void HideObject(GameObject obj, float time = 0f, bool leanTween = false)
    {
        if (leanTween && time > 0f)
        {
            LeanTween.scale(obj, new Vector3(0f, 0f, 1f), time).setEase(LeanTweenType.easeInOutSine);
        }
        else
        {
            obj.transform.localScale = new Vector3(0f, 0f, 1f);
        }
    }

    public static void SetButtonColor(Button button, Color color)
    {
        button.image.color = color;
    }

    /// <summary>
    /// The bar always runs from 0 to 1 whatever the exp scale. Text is optional and is skipped when
    /// the bar has no TMP_Text child. Without showPercentage it shows progress within the level:
    /// last 100, next 300 and exp 250 show 150 and 200 in short number form.
    /// </summary>
    public static void SetExpBar(Slider bar, double expLast, double expNext, double exp, bool showText = false, bool showPercentage = false)
    {
        bar.maxValue = 1;
        bar.value = PercentToNextLevel(expLast, expNext, exp);
        if (!showText) { return; }
        TMP_Text text = bar.GetComponentInChildren<TMP_Text>();
        if (text == null) { return; }
        if (showPercentage)
        {
            text.text = DisplayConversions.Percentage(bar.value, 1);
        }
        else
        {
            text.text = DisplayConversions.Display_KMBT(exp - expLast) + " / " + DisplayConversions.Display_KMBT(expNext - expLast);
        }
    }

    #endregion
}
