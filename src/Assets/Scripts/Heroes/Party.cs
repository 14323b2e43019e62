/*
 * Groups the heroes assigned to one activity and combines their numbers. It works out the activity
 * boost from activity levels and matching passives, sums stats, rolls up buffs and equipment, and
 * picks random or needy heroes for combat. partyEffect is a cached value: AddPartyMember and
 * RemovePartyMember refresh it after each change to the list, so editing heroes directly leaves it
 * stale. The multiplier roll-ups add each hero's excess over 1 instead of multiplying, so bonuses
 * stack linearly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Party
{
    public Activities activity;
    public List<Hero> heroes = new List<Hero>();
    /// <summary>
    /// Cached result of CalculatePartyEffect; stays at 1 (no boost) until the first recalculation.
    /// </summary>
    public double partyEffect = 1;

    public Party(Activities activity)
    {
        this.activity = activity;
    }

    public void AddPartyMember(Hero hero, GameManager GM)
    {
        // A duplicate add leaves the list unchanged, but the effect is still recalculated.
        if (!heroes.Contains(hero))
        {
            heroes.Add(hero);
        }
        CalculatePartyEffect(GM);
    }

    public double AverageRegularExpLevel()
    {
        // An empty party reports level 1 instead of dividing by zero.
        if (heroes.Count == 0)
        {
            return 1;
        }
        double total = 0;
        foreach (Hero hero in heroes)
        {
            total += hero.level;
        }
        // Integer levels are averaged as a double, so levels 3 and 4 give 3.5.
        return total / heroes.Count;
    }

    // how much the heroes in this party boost their activity, from their activity levels and passives
    public double CalculatePartyEffect(GameManager GM)
    {
        double effect = 1;
        HeroPassiveType boostType = GetActivityPassive(activity);
        foreach (Hero hero in heroes)
        {
            double heroEffect = hero.GetActivityProgress(activity).GetLevelBonusMult();
            if (hero.passiveAbility.passiveType == boostType)
            {
                // A hero whose passive matches the activity's boost type scales its own bonus, so
                // 1.2 with a 0.25 passive becomes 1.5.
                heroEffect *= 1 + hero.passiveAbility.value;
            }
            // Heroes add their excess over 1: bonuses of 1.2 and 1.5 give 1 + 0.2 + 0.5 = 1.7, not
            // 1.2 × 1.5 = 1.8.
            effect += heroEffect - 1;
        }
        partyEffect = effect;
        return effect;
    }

    public double CalculatePartyXpBonus()
    {
        // Flat 5% per member: three heroes give 1.15 and an empty party gives 1.
        return 1 + 0.05 * heroes.Count;
    }

    public void GainRelicCharge(RelicChargeMode mode, float amount, GameManager GM)
    {
        foreach (Hero hero in heroes)
        {
            hero.GainRelicCharge(mode, amount, GM);
        }
    }

    /// <summary>
    /// Activities without a case fall back to effectiveSkills. CalculatePartyEffect then matches
    /// that against hero passives like any other type.
    /// </summary>
    public static HeroPassiveType GetActivityPassive(Activities activity)
    {
        switch (activity)
        {
            case Activities.adventure: return HeroPassiveType.adventureBoost;
            case Activities.alchemy: return HeroPassiveType.alchemyBoost;
            case Activities.apothecary: return HeroPassiveType.apothecaryBoost;
            case Activities.artifacts: return HeroPassiveType.artifactBoost;
            case Activities.blessing: return HeroPassiveType.blessingBoost;
            case Activities.build: return HeroPassiveType.buildBoost;
            case Activities.computing: return HeroPassiveType.computeBoost;
            case Activities.dojo: return HeroPassiveType.dojoBoost;
            case Activities.dungeonDive: return HeroPassiveType.divingBoost;
            case Activities.expedition: return HeroPassiveType.expedBoost;
            case Activities.forge: return HeroPassiveType.craftBoost;
            case Activities.garden: return HeroPassiveType.gardenBoost;
            case Activities.gather: return HeroPassiveType.gatherBoost;
            case Activities.liaise: return HeroPassiveType.factionBoost;
            case Activities.oozeCollecting: return HeroPassiveType.oozeCollectBoost;
            case Activities.portaling: return HeroPassiveType.portalBoost;
            case Activities.relics: return HeroPassiveType.relicBoost;
            case Activities.research: return HeroPassiveType.researchBoost;
            case Activities.study: return HeroPassiveType.studyBoost;
            case Activities.tavern: return HeroPassiveType.tavernBoost;
            default: return HeroPassiveType.effectiveSkills;
        }
    }

    public double GetCombinedStat(Stats stat, bool livingOnly = false)
    {
        double total = 0;
        foreach (Hero hero in heroes)
        {
            // With livingOnly set, dead heroes add nothing; otherwise every hero counts.
            if (livingOnly && hero.status == CombatStatus.dead)
            {
                continue;
            }
            total += hero.GetStat(stat).calculatedValue;
        }
        return total;
    }

    public int GetPartySize()
    {
        return heroes.Count;
    }

    // the best class passive bonus of that class among the party (or of the given hero only)
    public double GetPassiveBonus(int classID, int which = 0, Hero hero = null)
    {
        // best starts at 1 and is returned when no hero qualifies. found lets the first qualifying
        // bonus replace it even if that bonus is below 1.
        double best = 1;
        bool found = false;
        foreach (Hero h in heroes)
        {
            // A given hero narrows the search to that hero, and it only counts if it is in the
            // party.
            if (hero != null && h != hero)
            {
                continue;
            }
            if (h.currentClassID != classID || h.currentClass == null)
            {
                continue;
            }
            double bonus = h.currentClass.GetData().GetPassiveBonus(which, h.currentClass, h);
            if (!found || bonus > best)
            {
                best = bonus;
                found = true;
            }
        }
        return best;
    }

    public string RandomHeroName()
    {
        Hero hero = RandomPartyHero();
        if (hero == null)
        {
            return "Someone";
        }
        return hero.name;
    }

    public Hero RandomPartyHero(bool livingOnly = false, bool allowNone = false)
    {
        List<Hero> possible = heroes.Where(hero => !livingOnly || hero.status != CombatStatus.dead).ToList();
        if (possible.Count == 0)
        {
            // With no living candidate, allowNone yields null; otherwise it falls back to all
            // heroes, dead ones included. Null then only comes back for an empty party.
            if (allowNone || heroes.Count == 0)
            {
                return null;
            }
            possible = heroes;
        }
        return possible[Random.Range(0, possible.Count)];
    }

    public List<Hero> RandomPartyHeroes(int count, bool livingOnly)
    {
        List<Hero> possible = heroes.Where(hero => !livingOnly || hero.status != CombatStatus.dead).ToList();
        possible.Shuffle();
        // Take returns fewer than count heroes when fewer qualify, and an empty list for an empty
        // party.
        return possible.Take(count).ToList();
    }

    public void RemovePartyMember(Hero hero, GameManager GM)
    {
        // Removing a hero not in the party changes nothing but still recalculates.
        heroes.Remove(hero);
        CalculatePartyEffect(GM);
    }

    public double RollUpBuffs(GlobalModTypes type)
    {
        double total = 1;
        foreach (Hero hero in heroes)
        {
            // Additive like the party effect: buff values 1.1 and 1.3 give 1.4.
            total += hero.GetBuffValue(type) - 1;
        }
        return total;
    }

    public double RollUpEquipEffect(GlobalModTypes type)
    {
        double total = 1;
        foreach (Hero hero in heroes)
        {
            total += hero.GetPropertyValue(type) - 1;
        }
        return total;
    }

    public int TotalCombatLevels()
    {
        int total = 0;
        foreach (Hero hero in heroes)
        {
            total += hero.level;
        }
        return total;
    }

    public List<Hero> WhoHasBadStatus()
    {
        // Dead heroes are excluded even if they still carry a negative status.
        return heroes.Where(hero => hero.status != CombatStatus.dead && hero.GetNegativeStatusEffect() != null).ToList();
    }

    public Hero WhoHasLowestHP()
    {
        Hero lowest = null;
        foreach (Hero hero in heroes)
        {
            if (hero.status == CombatStatus.dead)
            {
                continue;
            }
            // Compares current HP as a share of max HP. The strict less-than keeps the earlier
            // hero on ties.
            if (lowest == null || hero.GetStat(Stats.maxHP).CurrentPercentage() < lowest.GetStat(Stats.maxHP).CurrentPercentage())
            {
                lowest = hero;
            }
        }
        // When every hero is dead, the first hero is returned; null only comes back for an empty
        // party.
        if (lowest == null && heroes.Count > 0)
        {
            lowest = heroes[0];
        }
        return lowest;
    }

    public List<Hero> WhoNeedsHealed()
    {
        return heroes.Where(hero => hero.NeedsHealed(false)).ToList();
    }
}
