/*
 * A summoned animal that fights for a hero for a limited time. Its level is rolled from the
 * summoner's class level, capped at 10. The level sets its name, attack sprite, damage rating,
 * attack interval and duration, and summonPower scales them. TimerTick counts the duration down,
 * and BoostAnimal refills it up to 10 times, each boost adding 10% damage.
 */
using System;
using UnityEngine;

[Serializable]
public class Animal : Character
{
    public int level = 1;
    public int timesBoosted;
    public float durationMax;
    public float durationRemaining;
    public double summonPower = 1;

    /// <summary>
    /// Not saved, so after a load GetOwner finds the hero again by id.
    /// </summary>
    [NonSerialized]
    public Hero owner = null;

    public Animal()
    {
    }

    public Animal(Hero summoner, GameManager GM) : this(GM, summoner, 1)
    {
    }

    public Animal(GameManager GM, Hero summoner, double summonPower)
    {
        id = summoner.id;
        type = CombatantType.Animal;
        owner = summoner;
        this.summonPower = summonPower * GM.adventureMgr.adventureParty.GetPassiveBonus(18, 2, null);
        // The int Range excludes its upper bound, so the level runs from 1 to the class level
        // inclusive, at most 10.
        level = UnityEngine.Random.Range(1, Math.Max(1, Math.Min(summoner.currentClass.level, 10)) + 1);
        name = GetAnimalName();
        damageType = DamageType.physical;
        attackElement = level >= 7 ? Element.earth : Element.none;
        // A level 5 animal at power 1 lasts (60 + 60) × 1 = 120 s.
        durationMax = (float)((60 + 12 * level) * this.summonPower);
        durationRemaining = durationMax;
        SetBattleTimer(GM);
    }

    public void BoostAnimal(GameManager GM)
    {
        if (timesBoosted >= 10)
        {
            return;
        }
        timesBoosted++;
        durationRemaining = durationMax;
        GetBattleHelperSlot(GM.exploreUI).UpdateBoost();
    }

    public string GetAnimalName()
    {
        switch (level)
        {
            case 1: return "Scrappy Squirrel";
            case 2: return "Rabid Rabbit";
            case 3: return "Feisty Ferret";
            case 4: return "Bitey Badger";
            case 5: return "Wily Wolf";
            case 6: return "Pouncing Panther";
            case 7: return "Grumpy Grizzly";
            case 8: return "Raging Rhino";
            case 9: return "Elder Elephant";
            default: return "Majestic Mammoth";
        }
    }

    public Sprite GetAttackSprite()
    {
        return Resources.Load<Sprite>("Icons/Summons/Animal/attack" + level.ToString());
    }

    public double GetDamageRating(GameManager GM)
    {
        return (0.2 + 0.05 * level) * summonPower * (1 + 0.1 * timesBoosted);
    }

    public Hero GetOwner(GameManager GM)
    {
        if (owner == null)
        {
            owner = GM.player.GetHero(id);
        }
        if (owner == null)
        {
            // Falls back to the first hero when the summoner is no longer in the roster.
            owner = GM.player.heroes[0];
        }
        return owner;
    }

    public void SetBattleTimer(GameManager GM)
    {
        // Each level past 1 cuts the attack interval by 3%: level 1 waits 6 s and level 10 about
        // 4.56 s, before the passive bonus divides it.
        battleTimer = 6f * Mathf.Pow(0.97f, level - 1) / (float)GM.adventureMgr.adventureParty.GetPassiveBonus(18, 2, null);
        curBattleTimer = battleTimer;
    }

    public void TimerTick(float duration)
    {
        durationRemaining -= duration;
    }
}
