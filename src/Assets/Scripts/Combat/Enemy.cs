/*
 * A combat enemy built from its EnemyData and the map it appears on. The constructor takes one
 * base stat value from the map's base enemy stats, the difficulty boost, any stronger-enemies
 * modifier and a ±5% roll, then scales each stat by the data's multiplier. Damage and block scale
 * with the map and boost, and rewards scale with the map's event level. BoostDifficulty rescales
 * an existing enemy in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Enemy : Character
{
    public EnemyData enemyData;
    public double baseStatValue;
    public int expValue;
    public int mulletsValue;
    public bool aoe;
    public bool buffer;
    /// <summary>
    /// Left out of serialization, so it is false again after a load.
    /// </summary>
    [NonSerialized]
    public bool targeted;

    public Enemy()
    {
    }

    public Enemy(EnemyData data, MapData map, double difficultyBoost, EnemyType enemyType, GameManager GM)
    {
        enemyData = data;
        id = data.id;
        enemyID = data.id;
        name = data.name;
        type = CombatantType.Enemy;
        this.enemyType = enemyType;
        status = CombatStatus.waitingForTurn;

        double strengthMod = map.CheckForModifier(MapModifier.strongerEnemies);
        // A result of 0 or less means no modifier applies, so it falls back to 1.
        if (strengthMod <= 0)
        {
            strengthMod = 1;
        }
        baseStatValue = map.baseEnemyStats * difficultyBoost * strengthMod * CustomFunx.GetRandomNumber(0.95, 1.05);
        // Rare enemies get 50% more base stats on top of all other factors.
        if (enemyType == EnemyType.rare)
        {
            baseStatValue *= 1.5;
        }

        // Max HP is four times the base value before its multiplier: base 10 and maxHPmult 2 give
        // 80 HP.
        stats = new List<Stat>()
        {
            new Stat(Stats.maxHP, baseStatValue * 4 * data.maxHPmult),
            new Stat(Stats.strength, baseStatValue * data.atkMult),
            new Stat(Stats.toughness, baseStatValue * data.defMult),
            new Stat(Stats.intelligence, baseStatValue * data.intMult),
            new Stat(Stats.spirit, baseStatValue * data.sptMult),
            new Stat(Stats.agility, baseStatValue * data.agiMult),
            new Stat(Stats.perception, baseStatValue * data.perMult),
            new Stat(Stats.luck, baseStatValue * data.lukMult),
            new Stat(Stats.aptitude, baseStatValue * data.aptMult),
            new Stat(Stats.mulletude, baseStatValue * data.mulMult),
        };

        damage = map.baseDamage * data.damage * (float)difficultyBoost;
        block = map.baseBlock * data.block * (float)difficultyBoost;
        damageVariance = data.damageVariance;
        blockVariance = data.blockVariance;
        splashChance = data.splashChance;
        deflectChance = data.deflectChance;
        attacks = data.attacks;
        attacksLeft = data.attacks;
        attackTargets = data.attackTargets;
        attackDelay = data.attackSpeed;
        damageType = data.damageType;
        attackElement = data.attackElement;
        attackStat = data.damageStat;
        aoe = data.aoe;
        buffer = data.buffer;

        // The level is floored at 1: base exp 1, level 3 and boost 1.2 give ceil(3.6) = 4.
        double level = Math.Max(1, map.GetEventLevel());
        expValue = (int)Math.Ceiling(data.baseExpReward * level * difficultyBoost);
        mulletsValue = (int)Math.Ceiling(data.baseMulletsReward * level * difficultyBoost);

        propertyPool = new List<SpecialProperty>();
        propertyPool.AddRange(data.specialProperties);
        propertyPool.AddRange(map.defaultEnemyProperties);

        statusEffects = new List<StatusEffect>();
        foreach (StatusEffect effect in data.defaultStatusEffects)
        {
            statusEffects.Add(new StatusEffect(effect));
        }

        equippedSkills = new List<Skill>();
        foreach (int skillID in data.skillId)
        {
            equippedSkills.Add(new Skill(skillID));
        }

        CalcResistances(data);
    }

    // scales the whole enemy up (or down) by the given multiplier
    public void BoostDifficulty(double mult)
    {
        baseStatValue *= mult;
        foreach (Stat stat in stats)
        {
            // Current HP (amountLeft) scales too, so a damaged enemy keeps the same share of its
            // health.
            stat.baseValue *= mult;
            stat.calculatedValue *= mult;
            stat.amountLeft *= mult;
        }
        damage *= (float)mult;
        block *= (float)mult;
        // Rewards grow with the square root of the multiplier, so quadrupling the enemy only
        // doubles its exp and mullets.
        expValue = (int)Math.Ceiling(expValue * Math.Sqrt(mult));
        mulletsValue = (int)Math.Ceiling(mulletsValue * Math.Sqrt(mult));
    }
}
