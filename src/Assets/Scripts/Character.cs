/*
 * Holds the shared battle state of any combatant, hero, enemy or summoned helper, and the rules
 * that change it. Buffs and status effects enter through AddBuff and ApplyStatusEffect, age
 * through BuffDurationDecrement, StatusEffectTick and ClearCombatBuffs, and are read back as
 * multipliers by the stat, chance and roll methods. Out of combat, CalcCombatChance and
 * CalcResistances precompute the chance and elemental fields that in-combat calls then scale.
 * Damage flows through TakeDamage into Die, which sets rezTimer; Ressurect later restores the
 * character. Turn timing runs through DecrementBattleTimer, and a positive actionDelay freezes the
 * gauge while an action plays out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Only fields without [NonSerialized] persist: id, type, name, status, deathCount, rezTimer,
/// stats, statusEffects, buffs and equippedSkills. Everything marked NonSerialized is runtime-only
/// and must be rebuilt before battle, for example by CalcCombatChance, CalcResistances and
/// SetDamageType.
/// </summary>
[System.Serializable]
public class Character // this is the character class for enemy and hero on the current battle, saved for use to generate on refresh
{
    public int id;
    public CombatantType type;
    public string name;
    
    /// <summary>
    /// Base damage before variance; DamageRoll spreads it by damageVariance in either direction.
    /// </summary>
    [NonSerialized]
    public float damage;
    /// <summary>
    /// Base block before variance; BlockRoll spreads it by blockVariance and scales it by damage
    /// type.
    /// </summary>
    [NonSerialized]
    public float block;
    /// <summary>
    /// Cached UI slot, filled by SetBattleSlot or by the first successful search in GetBattleSlot
    /// so later lookups skip the scan.
    /// </summary>
    [NonSerialized]
    private BattleSlot battleSlot;
    /// <summary>
    /// Cached helper slot, the counterpart of battleSlot used by GetBattleHelperSlot.
    /// </summary>
    [NonSerialized]
    private CombatHelperSlot combatHelperSlot;

    /// <summary>
    /// Gates most actions here. Dead or fled blocks buffs and healing, and casting or usingItem
    /// decides what CancelAction undoes.
    /// </summary>
    public CombatStatus status;

    //battle timer
    [NonSerialized]
    public float battleTimer;
    /// <summary>
    /// battleTimer is the full gauge length. ResetBattleTimer copies it, scaled, into
    /// curBattleTimer, which DecrementBattleTimer counts down and DelayAction pushes back up.
    /// </summary>
    [NonSerialized]
    public float curBattleTimer;

    /// <summary>
    /// While positive, DecrementBattleTimer drains this instead of curBattleTimer, so the turn
    /// gauge stays frozen during an attack, skill windup, defend or wait. actionDelayMax keeps the
    /// starting amount of that freeze.
    /// </summary>
    [NonSerialized]
    public float actionDelay;
    [NonSerialized]
    public float actionDelayMax;
    /// <summary>
    /// The skill being wound up. CancelAction puts it on cooldown and clears it, and
    /// ResetBattleTimer clears it after the action resolves.
    /// </summary>
    [NonSerialized]
    public Skill pendingSkill;
    /// <summary>
    /// Fallback attack element, returned by GetAttackElement only when no override buff is present.
    /// </summary>
    [NonSerialized]
    public Element attackElement;
    
    // Rez timer
    public int deathCount = 0;
    /// <summary>
    /// deathCount is serialized, so deaths carry across reloads. It multiplies rez time for heroes
    /// (deathCount * 60 / rest in combat) and for enemies (per-enemy rezTime in Die). rezTimer is
    /// set by Die and cleared or shortened by Ressurect and ReduceRezTimer.
    /// </summary>
    public float rezTimer;

    // enemy info
    [NonSerialized]
    public int enemyID;
    [NonSerialized]
    public EnemyType enemyType;
    /// <summary>
    /// Cached bestiary entry, resolved lazily by GetKillInfo.
    /// </summary>
    [NonSerialized]
    private EnemyKillInfo enemyKillInfo;

    // modifiable combat stats, re-gen on every battle random range
    [NonSerialized]
    public DamageType damageType = DamageType.physical;
    /// <summary>
    /// These defaults are overwritten for each chance type by the out-of-combat branch of
    /// CalcCombatChance. The in-combat branch reads them as its base before statuses, buffs and
    /// luck.
    /// </summary>
    [NonSerialized]
    public float damageVariance = 0.1f;
    [NonSerialized]
    public float blockVariance = 0.1f;
    [NonSerialized]
    public float attackDelay = 0.5f;
    [NonSerialized]
    public float splashChance = 0.01f;
    [NonSerialized]
    public float deflectChance = 0.01f;
    [NonSerialized]
    public float dodgeChance = 0.05f;
    [NonSerialized]
    public float critChance = 0.05f;
    [NonSerialized]
    public float canxChance = 0.10f;

    //battle stats
    public List<Stat> stats = new List<Stat>();
    /// <summary>
    /// Stats are looked up through GetStat; the maxHP stat also carries current HP in amountLeft.
    /// Status effects are matched by type, and each type is held once, with repeat applications
    /// only adding stacks.
    /// </summary>
    public List<StatusEffect> statusEffects = new List<StatusEffect>(); //status effects on hero or on enemy
    /// <summary>
    /// A modAmount of 1 is neutral. GetBuffValue and GetEffectiveStat add 1 - modAmount for each
    /// matching buff.
    /// </summary>
    public List<Buff> buffs = new List<Buff>(); //temporary buffs and debuffs with durations and source names

    /// <summary>
    /// Extra multiplier applied at every gauge reset; ResetBattleTimer uses it but does not set it
    /// back to 1.
    /// </summary>
    [NonSerialized]
    public float nextBattleTimerMod = 1;

    /// <summary>
    /// attacksLeft is refilled from attacks on every ResetBattleTimer.
    /// </summary>
    [NonSerialized]
    public int attacks = 1;
    [NonSerialized]
    public int attacksLeft = 1;
    /// <summary>
    /// Number of targets per attack; at 7 or more the in-combat splash chance is forced to 0.
    /// </summary>
    [NonSerialized]
    public int attackTargets = 1;
    /// <summary>
    /// Cleared on every ResetBattleTimer.
    /// </summary>
    [NonSerialized]
    public List<Character> savedAttackTarget = new List<Character>();

    // for skills during combat
    public List<Skill> equippedSkills = new List<Skill>();

    [NonSerialized]
    public Stats attackStat = Stats.strength;

    /// <summary>
    /// Bonuses summed by GetPropertyValue on top of a base of 1, so an empty pool yields a neutral
    /// multiplier.
    /// </summary>
    [NonSerialized]
    public List<SpecialProperty> propertyPool = new List<SpecialProperty>();

    /// <summary>
    /// Rebuilt from scratch by CalcResistances before battle; GetElementalAffinity appends neutral
    /// entries on demand.
    /// </summary>
    [NonSerialized]
    public List<ElementalProperty> calcResistences = new List<ElementalProperty>();

    public Character()
    {}

    public Character(CombatantType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Stores a copy of newBuff, so later changes to the caller's instance do not reach this
    /// character. Dead or fled characters receive nothing. Hero metrics and relic charge count
    /// every accepted call, even when the buff ends up stacking into an existing one.
    /// </summary>
    public void AddBuff(Buff newBuff, GameManager GM, bool showTrigger = true)
    {
        if(status == CombatStatus.dead || status == CombatStatus.fled) {
            return;
        }

        if(type == CombatantType.Hero)
        {
            Hero tempHero = ConvertToHero();
            tempHero.metrics.UpdateMetric(MetricType.buffsHad, 1);
            tempHero.GainRelicCharge(RelicChargeMode.buffsReceived, 1, GM);
            GM.player.metrics.UpdateMetric(MetricType.buffsHad, 1);
        }

        Buff buff = new Buff(newBuff.buff, newBuff.modAmount, newBuff.buffDuration, newBuff.battlesRemaining, newBuff.buffSource, newBuff.displayType);
        // The trigger effect plays before stacking is decided, so a buff that merges still shows
        // it; showTrigger false suppresses it.
        BattleSlot hs = GetBattleSlot(GM.exploreUI);
        if(hs != null && showTrigger) {hs.BuffTrigger(buff.buff);}
        // Only one element-override type may stand at a time. Any other override type already held
        // gets a vanishing duration so the decrement pass drops it once its battlesRemaining is
        // also spent. Overrides of the same type are left to the stacking check below.
        if(CustomFunx.IsOverride(newBuff.buff))
        {
            foreach(Buff buff2 in buffs)
            {
                if(CustomFunx.IsOverride(buff2.buff) && buff2.buff != newBuff.buff)
                {
                    buff2.buffDuration = 0.0001f;
                }
            }
        }

        bool skipAdding = false;
        // Stacks only into a buff with the same type, the same source and the same polarity (both
        // above 1 or both below 1). Example: an existing 1.2 and a new 1.3 from one source stack,
        // while a new 0.8 is added as a separate entry. A modAmount of exactly 1 never stacks.
        foreach(Buff buff2 in buffs)
        {
            if(buff2.buff == buff.buff && buff2.buffSource == buff.buffSource)
            {
                if((buff2.modAmount > 1 && buff.modAmount > 1)
                || (buff2.modAmount < 1 && buff.modAmount < 1)) // make sure we have the same polarity
                {
                    buff2.StackBuff(buff);
                    skipAdding = true;
                    break;
                }
            }
        }

        if(!skipAdding)
        {
            buffs.Add(buff);
        }

        if(buff.buff == GlobalModTypes.maxHP)
        {
            GetEffectiveStat(Stats.maxHP, GM); // need to graduate the maxhp over if done in combat
        }
    }

    /// <summary>
    /// Scales an elapsed-time tick by tempo statuses. Sleep stops the gauge outright. Each other
    /// listed status multiplies in, and an absent one contributes 1 through CheckStatusEffect.
    /// Example: with only haste present returning 1.5, a tick of 0.2 becomes 0.3.
    /// </summary>
    public float AdjustBattleTickForStatuses(float tick)
    {
        if(HasStatus(StatusEffects.sleep)) { return 0; }
        tick *= CheckStatusEffect(StatusEffects.unbalanced, 0);
        tick *= CheckStatusEffect(StatusEffects.stoned, 0);
        tick *= CheckStatusEffect(StatusEffects.frozen, 0);
        tick *= CheckStatusEffect(StatusEffects.haste, 0);
        tick *= CheckStatusEffect(StatusEffects.slow, 0);
        return tick;
    }

    /// <summary>
    /// Adds prop's value into the first matching calculated resistance. Elements with no entry in
    /// calcResistences are ignored, so CalcResistances must build the base list before equipment
    /// and class mods are applied.
    /// </summary>
    public void ApplyElementalMod(ElementalProperty prop) // for pre-battle creation
    {
        foreach(ElementalProperty resist in calcResistences)
        {
            if(resist.element == prop.element)
            {
                resist.AddToValue(prop.GetActualValue());
                return;
            }
        }
    }

    /// <summary>
    /// Rolls and applies a status effect. It rejects a dead target or non-positive stacks, decides
    /// positivity and rolls successChance. It then computes a strength mult and, for harmful
    /// effects, a duration factor from resistances and enemy tier, nullifying at 50 or more. Next
    /// come the UI trigger and metrics and the passive scaling of stacks. Finally it either adds
    /// stacks to an existing effect of that type or appends a new one. Only dead blocks it here,
    /// not fled.
    /// </summary>
    public void ApplyStatusEffect(StatusEffects status, double successChance, float stacks, double imposerMul, GameManager GM)
    {
        if(this.status == CombatStatus.dead) { return; }
        if(stacks <= 0) { return; }

        float mult;
        // Throwaway instance built only to read the resolved effect type and its positivity. The
        // stored effect is built later with real stacks, duration and mult.
        StatusEffect effect = new StatusEffect(status, 1, 1, 1);

        // The parameter named status shadows the field. From here on it holds the effect type the
        // StatusEffect stored, and every later comparison uses that value.
        status = effect.statusEffect;

        bool isPositive = effect.IsPositive();

        // Torpor talents
        if(type == CombatantType.Hero)
        {
            Hero hero = ConvertToHero();
            // A Torpor hero at class level 7 or higher treats berzerk as beneficial. That sends it
            // down the positive branch, which skips resistance and nullification.
            if(hero.currentClassID == (int)HeroClassName.Torpor && status == StatusEffects.berzerk && hero.currentClass.level >= 7)
            {
                isPositive = true;
            }

            // Intervention 5 lowers the success chance of harmful effects on heroes by dividing by
            // its bonus. Example: a 0.6 chance with a bonus of 1.5 becomes 0.4.
            if(GM.player.interventions.IsActive(5) && !isPositive)
            {
                successChance /= GM.player.interventions.GetInterventionBonus(5, 0, GM);
            }

        }

        // A roll above successChance means the effect misses, so higher chances land more often.
        if(CustomFunx.GetRandomNumber(0, 1) > successChance) // chance status pass through
        {
            return;
        }

        mult = 1;

        // Reads this character's own mulletude, which feeds both mult formulas below.
        double imposerMulletude = GetEffectiveStat(Stats.mulletude, GM);
        double duration = 1;

        if(status == StatusEffects.none)
        {
            // no status
            Debug.Log("Trace the none efffect");
        }

        if(type == CombatantType.Hero)
        {
            Hero hero = ConvertToHero();
            if(hero.currentClassID == (int)HeroClassName.Torpor && status == StatusEffects.berzerk && hero.currentClass.level >= 7)
            {
                isPositive = true;
            }
        }

        if(isPositive)
        {
            // Beneficial effects get a mult that shrinks slowly as mulletude grows, on a steeper
            // curve above 33. Example: mulletude 64 gives 1 / (1 + log2(32) * 0.075) = 1 / 1.375 ≈
            // 0.73, while mulletude 16 gives 1 / (1 + 4 * 0.01) ≈ 0.96.
            if(imposerMulletude > 33)
            {
                mult = (float)(1 / (1 + System.Math.Log(imposerMulletude - 32, 2) * 0.075f));
            }
            else
            {
                mult = (float)(1 / (1 + System.Math.Log(imposerMulletude, 2) * 0.01f));
            }
        } else
        {

            // Harmful effects compare the two mulletudes as mult = sqrt(this character's /
            // imposerMul). Example: 25 against 100 gives 0.5. An imposerMul of 0, as
            // RandomBattleStatusEffect passes, leaves mult at 1.
            if(imposerMul > 0)
            {
                mult = (float)System.Math.Sqrt(imposerMulletude / imposerMul);
            }

            // The duration factor comes from CalcStatusResistance and equals 1 when every modifier
            // is neutral.
            duration = CalcStatusResistance(effect.statusEffect, GM);

            // Tougher enemy tiers inflate the factor. For bosses and minibosses, only the part
            // above 1 is then divided by the talent 5062 roll-up of the battle's heroes. Example:
            // a boss with factor 2 reaches 8, and with a roll-up of 2 ends at 1 + 7 / 2 = 4.5.
            if(type == CombatantType.Enemy)
            {
                switch(enemyType)
                {
                    case EnemyType.boss:
                        duration *= 4;
                        duration = 1 + (duration - 1) / (float)GM.player.TalentBonusRollUp(GM,
                            GM.adventureMgr.activeEvent.battle.battleHeroes,
                            5062, 0, 1);
                        break;
                    case EnemyType.miniboss:
                        duration *= 2;
                        duration = 1 + (duration - 1) / (float)GM.player.TalentBonusRollUp(GM,
                            GM.adventureMgr.activeEvent.battle.battleHeroes,
                            5062, 0, 1);
                        break;
                    case EnemyType.minion:
                        duration *= 1.5;
                        break;
                    case EnemyType.rare:
                        duration *= 20;
                        break;
                }
            }

            // A factor of 50 or more rejects the effect entirely. A rare enemy reaches that from a
            // base factor of 2.5, since 2.5 * 20 = 50.
            if(duration >= 50) { return; } // nullified!
        }

        BattleSlot bSlot = GetBattleSlot(GM.exploreUI);
        bSlot.StatusTrigger(effect.statusEffect);

        switch(type)
        {
            case CombatantType.Hero:
                Hero hero = ConvertToHero();
                hero.metrics.UpdateMetric(MetricType.statusEffectsHad, 1);
                hero.GainRelicCharge(RelicChargeMode.statusReceived, 1, GM);
                GM.player.metrics.UpdateMetric(MetricType.statusEffectsHad, 1);
                // Torpor divides duration by its passive bonus 3 for every berzerk application,
                // regardless of class level.
                if(hero.currentClassID == (int)HeroClassName.Torpor && status == StatusEffects.berzerk)
                {
                    duration /= hero.currentClassData.GetPassiveBonus(3, hero.currentClass, hero);
                }
                // Positivity here is the effect's own, so the Torpor berzerk override above does
                // not count toward statusSelf progress or the moreGoodStatus passive.
                if(effect.IsPositive()) {
                    GM.player.quester.ApplyQuestProgress(QuestType.statusSelf, 1);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.moreGoodStatus)
                    {
                        // Passives scale stacks before the merge below, so they apply both to new
                        // effects and to stacks added to an existing one. Example: a value of 0.5
                        // turns 2 stacks into 3 for a good effect, or into about 1.33 for a bad
                        // one.
                        stacks *= 1 + (float)ConvertToHero().passiveAbility.value;
                    }
                }
                else {
                    if(hero.passiveAbility.passiveType == HeroPassiveType.lessBadStatus)
                    {
                        stacks /= 1 + (float)ConvertToHero().passiveAbility.value;
                    }
                }


                break;
            case CombatantType.Enemy: if(!effect.IsPositive()) {GM.player.quester.ApplyQuestProgress(QuestType.statusEnemies, 1);} break;
        }

        // An existing effect of the same type only gains stacks. The duration and mult computed
        // for this application are discarded.
        foreach(StatusEffect currEffect in statusEffects)
        {
            if(currEffect.statusEffect == effect.statusEffect)
            {
                currEffect.AddStack(stacks); // it has the effect already
                return;
            }
        }

        // else apply the new status
        effect = new StatusEffect(status, stacks, (float)duration, mult); // lets see how long we keep it
        // The new effect keeps the rolled stacks, the resistance factor as its duration and the
        // mulletude mult.
        statusEffects.Add(effect);

        // Only a fresh sleep reaches here, since a repeat application returned above. It cancels
        // the current action, which refunds a pending skill or item and resets the gauge, and then
        // redraws the gauge.
        if(effect.statusEffect == StatusEffects.sleep) {CancelAction(GM); bSlot.UpdateActionGuage(); } // wear them down
    }

    /// <summary>
    /// Ages every timed buff by duration, except miasma buffs, whose time stays put. A buff is
    /// dropped only once both its duration and its battlesRemaining are at or below 0, so
    /// multi-battle buffs outlive their timers. Removal happens in a second loop because changing a
    /// List during foreach throws.
    /// </summary>
    public void BuffDurationDecrement(float duration, GameManager GM)
    {
        List<Buff> buffsToRemove = new List<Buff>();
        foreach(Buff buff in buffs)
        {
            if(!CustomFunx.IsMiasma(buff.buff))
            {
                buff.DecrementTime(duration); // dont decrement miasma
            }

            if(buff.buffDuration <= 0 && buff.battlesRemaining <= 0)
            {
                buffsToRemove.Add(buff);
            }
        }

        foreach(Buff buff in buffsToRemove)
        {
            buffs.Remove(buff);

            if(buff.buff == GlobalModTypes.maxHP)
            {
                GetEffectiveStat(Stats.maxHP, GM);
            }
        }
    }

    /// <summary>
    /// Rolls block against incoming damage, and psionic damage is never blocked. Blessed alone
    /// gives the top of the range and jinxed alone the bottom; both or neither roll uniformly,
    /// scaled by the damage-type modifier. Example: block 40 with variance 0.1 rolls between 36 and
    /// 44. Each status check rolls its own chance.
    /// </summary>
    public float BlockRoll(DamageType damageType)
    {
        float typeMod = 1;

        if(damageType == DamageType.magical) {typeMod = 0.5f;} else if(damageType == DamageType.psionic) { return 0; }
        bool blessed = CheckStatusEffectTrigger(StatusEffects.blessed, 0);
        bool jinxed = CheckStatusEffectTrigger(StatusEffects.jinxed, 0);

        if(blessed && !jinxed) { return block * (1 + blockVariance); } // block goes higher if blessed
        if(!blessed && jinxed) { return block * (1 - blockVariance); }

        return UnityEngine.Random.Range(block * (1 - blockVariance), block * (1 + blockVariance)) * typeMod;
    }

    /// <summary>
    /// Returns a combat chance of the given type. With inCombat false it builds the chance from
    /// fixed bases, prestige, dojo, properties, global mods, talents, passives and library bonuses,
    /// then stores it in the matching field. With inCombat true it starts from that stored field
    /// and scales it by statuses, buffs, global buff values and luck without storing anything. The
    /// out-of-combat call must therefore run first, or the field defaults are used.
    /// </summary>
    public float CalcCombatChance(GlobalModTypes type, GameManager GM, bool inCombat, DamageType damType = DamageType.physical) // calculated during battle based on stats and buffs
    {
        // Turrets return 0 if the cast fails and report their crit field directly. Their other
        // chance types fall through to the general path.
        if(this.type == CombatantType.Turret)
        {
            if(this.ConvertToTurret() == null) { return 0; }
            if(type == GlobalModTypes.chanceCrit) { return critChance; }
        }

        Hero hero = ConvertToHero();
        if(inCombat)
        {
            float baseChance = 0;
            switch(type)
            {
                case GlobalModTypes.chanceDodge:
                    baseChance = dodgeChance;
                    // Magical attacks are almost undodgeable. A tiny nonzero value is returned
                    // instead of 0, which also skips every later multiplier. Psionic raises dodge
                    // by 25%, and slow scales it through mode 1.
                    if(damType == DamageType.magical) {return (float)1E-08;}
                    if(damType == DamageType.psionic) { baseChance *= 1.25f; }
                    baseChance *= CheckStatusEffect(StatusEffects.slow, 1);
                    if(this.type == CombatantType.Hero)
                    {
                        // Battle stance 4 multiplies dodge by 5, and a hero who is casting gets
                        // talent 7033's bonus.
                        if(hero.currentBattleStance == 4)
                        {
                            baseChance *= 5;
                        }
                        if(status == CombatStatus.casting)
                        {
                            baseChance *= (float)hero.GetTalentBonus(GM, 7033, 0);
                        }
                    }
                    break;
                case GlobalModTypes.chanceCrit:
                    baseChance = critChance;
                    baseChance *= CheckStatusEffect(StatusEffects.sharpsight, 0);
                    break;
                case GlobalModTypes.chanceDeflect:
                    baseChance = deflectChance;
                    if(damType == DamageType.magical) { return (float)1E-09; }
                    break;
                case GlobalModTypes.chanceSplash:
                    // At 7 or more attack targets, splash chance is 0.
                    if(attackTargets >= 7) { return 0; }
                    baseChance = splashChance;
                    break;
                case GlobalModTypes.chanceCanx:
                    baseChance = canxChance;
                    baseChance *= CheckStatusEffect(StatusEffects.sharpsight, 0);
                    break;
            }
            // These apply to every chance type. An absent status returns 1 and leaves the chance
            // unchanged.
            baseChance *= CheckStatusEffect(StatusEffects.inept, 0);
            baseChance *= CheckStatusEffect(StatusEffects.dazed, 2);
            baseChance *= (float)GetBuffValue(type);
            switch(this.type)
            {
                case CombatantType.Hero:
                    baseChance *= (float)GM.player.GetGlobalHeroBuffValue(type);
                    // Crit chance grows with attacks since the last crit: factor =
                    // attacksSinceLastCrit * (talent 5030 - 1) + 1. Example: 4 attacks with a
                    // talent value of 1.05 give 1.2.
                    if(type == GlobalModTypes.chanceCrit) { baseChance *= (ConvertToHero().attacksSinceLastCrit * ((float)ConvertToHero().GetTalentBonus(GM, 5030, 0) - 1)) + 1; }
                    break;
                case CombatantType.Enemy:
                    // Enemies also scale by the global enemy buff, their own properties and the
                    // current map's chance boost.
                    baseChance *= (float)GM.player.GetGlobalEnemyBuffValue(type) * (float)GetPropertyValue(type) * GM.adventureMgr.curMap.data.GetEnemyChanceBoost();
                    break;
            }

            // let's add in luck effects
            float luck = (float)GetEffectiveStat(Stats.luck, GM);
            // Luck adds a small logarithmic bonus: nothing at or below 10, otherwise (log10(luck)
            // - 1) * 0.05. Example: luck 100 adds 5% and luck 1000 adds 10%.
            if(luck <= 10) { luck = 0; }
            else { luck = (Mathf.Log10(luck) - 1) * 0.05f; }

            baseChance *= 1 + luck;

            return baseChance;
        }
        else // out of battle, pre-calculate these instead
        {

            // Dodge, crit and canx start from fixed bases, while deflect and splash start from
            // their current field value.
            float preChance = 0;

            switch(type)
            {
                case GlobalModTypes.chanceDodge:
                    preChance = 0.05f;
                    if(this.type == CombatantType.Hero)
                    {
                        preChance += (float)ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.chanceDodge).GetValue(0) + (float)hero.GetDojoProgress(410).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
                    }
                    break;
                case GlobalModTypes.chanceCrit:
                    preChance = 0.05f;
                    if(this.type == CombatantType.Hero)
                    {
                        preChance += (float)ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.chanceCrit).GetValue(0) + (float)hero.GetDojoProgress(400).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
                    }

                    // This reads the damageType field set by SetDamageType, not the damType
                    // parameter. Magical divides crit by 5 and psionic doubles it, and canx
                    // follows the same rule below.
                    if(damageType == DamageType.magical) { preChance /= 5; } else if(damageType == DamageType.psionic) { preChance *= 2; }

                    break;
                case GlobalModTypes.chanceDeflect:
                    preChance = deflectChance;
                    if(this.type == CombatantType.Hero)
                    {
                        preChance *= (float)ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.chanceDeflect).GetValue(0);
                    }
                    break;
                case GlobalModTypes.chanceSplash:
                    preChance = splashChance;
                    if(this.type == CombatantType.Hero)
                    {
                        preChance *= (float)ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.chanceSplash).GetValue(0);
                    }
                    break;
                case GlobalModTypes.chanceCanx:
                    preChance = 0.10f;
                    if(damageType == DamageType.magical) { preChance /= 5; } else if(damageType == DamageType.psionic) { preChance *= 2; }

                    if(this.type == CombatantType.Hero)
                    {
                        preChance += (float)ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.chanceCanx).GetValue(0);
                    }
                    break;
            }
            // Enemies stop after their property multiplier. The global mods, talents, passives and
            // library bonuses below apply to heroes only.
            preChance *= (float)GetPropertyValue(type); // cross multipliers, gambit mania and sharp eye for example
            if(this.type == CombatantType.Enemy) { return preChance; }
            preChance *= (float)GM.GetGlobalModValue(type, false); // only for heroes

            // Hero-only multipliers per chance type; the numbers passed are talent and book IDs.
            switch(type)
            {
                case GlobalModTypes.chanceCrit:
                    preChance *= (float)hero.GetTalentBonus(GM, 5020, 0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.moreCrits)
                    {
                        preChance *= 1 + (float)hero.passiveAbility.value;
                    }
                    preChance *= (float)GM.player.library.GetBookBonus(535, GM, hero);
                    break;
                case GlobalModTypes.chanceDodge:
                    preChance *= (float)hero.GetTalentBonus(GM, 5061, 0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.moreDodge)
                    {
                        preChance *= 1 + (float)hero.passiveAbility.value;
                    }
                    preChance *= (float)GM.player.library.GetBookBonus(536, GM, hero);
                    break;
                case GlobalModTypes.chanceDeflect:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.deflectChance)
                    {
                        preChance *= 1 + (float)hero.passiveAbility.value;
                    }
                    preChance *= (float)hero.GetTalentBonus(GM, 1043, 0);
                    break;
                case GlobalModTypes.chanceSplash:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.splashChance)
                    {
                        preChance *= 1 + (float)hero.passiveAbility.value;
                    }
                    preChance *= (float)hero.GetTalentBonus(GM, 1040, 0);
                    break;
                case GlobalModTypes.chanceCanx:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.canxChance)
                    {
                        preChance *= 1 + (float)hero.passiveAbility.value;
                    }
                    preChance *= (float)hero.GetTalentBonus(GM, 5022, 0);
                    break;
            }

            // Stores the result so the in-combat branch reads it as its base.
            switch(type)
            {

                case GlobalModTypes.chanceDodge: dodgeChance = preChance; break;
                case GlobalModTypes.chanceCrit: critChance = preChance; break;
                case GlobalModTypes.chanceDeflect: deflectChance = preChance; break;
                case GlobalModTypes.chanceSplash: splashChance = preChance; break;
                case GlobalModTypes.chanceCanx: canxChance = preChance; break;
            }
            return preChance;
        }
    }

    /// <summary>
    /// Rebuilds calcResistences. With enemy data, each listed resistance gets a random wobble of up
    /// to 0.02 either way and the method returns. For heroes it starts from the base resistances
    /// plus prestige, the Lunatic moon bonus and passive affinity. It then adds equipment and class
    /// element mods through ApplyElementalMod, which only touches elements already in the list.
    /// </summary>
    public void CalcResistances(EnemyData data = null) // precalc and apply modifiers before battle
    {
        calcResistences = new List<ElementalProperty>();

        if(data != null) //if we have an enemy type we need to use enemy type data
        {
            foreach(ElementalProperty resist in data.elementalProperties)
            {
                calcResistences.Add(new ElementalProperty(resist.element, resist.GetActualValue() + (float)CustomFunx.GetRandomNumber(-0.02, 0.02))); // 2% wobble
            }
            return;
        }

        // wipe elemental modifications for hero

        Hero hero = ConvertToHero();

        // Lunatic passive 2 adds its excess over 1 to air, earth, fire and water only. Example: a
        // bonus of 1.15 adds 0.15.
        float moonBonus = 0;
        if(hero.currentClassID == (int)HeroClassName.Lunatic)
        {
            moonBonus = (float)(hero.currentClassData.GetPassiveBonus(2, hero.currentClass, hero) - 1);
        }

        // Values are copied into new entries, so the additions below never change the hero's base
        // list.
        foreach(ElementalProperty resist in hero.baseResistences) // because resistances are additive
        {
            float power = resist.GetActualValue();

            switch(resist.element)
            {
                case Element.air: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.air).GetValue(0) + moonBonus;
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityAir)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.awesome: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.awesome).GetValue(0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityAwesome)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.earth: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.earth).GetValue(0) + moonBonus;
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityEarth)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.fire: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.fire).GetValue(0) + moonBonus;
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityFire)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.holy: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.holy).GetValue(0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityHoly)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.lightning: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.lightning).GetValue(0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityLightning)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.pizza: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.pizza).GetValue(0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityPizza)
                    {
                        power -= (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.stupid: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.stupid).GetValue(0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityStupid)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.@void: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.@void).GetValue(0);
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityVoid)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
                case Element.water: power += (float)hero.GetPrestigeUpgrade(PrestigeUpgradeType.water).GetValue(0) + moonBonus;
                    if(hero.passiveAbility.passiveType == HeroPassiveType.affinityWater)
                    {
                        power += (float)hero.passiveAbility.value;
                    }
                    break;
            }

            calcResistences.Add(new ElementalProperty(resist.element, power));
        }

        foreach(ElementalProperty resist2 in hero.equipElementMods)
        {
            ElementalProperty prop = new ElementalProperty(resist2.element, resist2.value);
            // Zealot adds the excess of passive 0 over 1 to positive holy equipment mods only.
            if(hero.currentClass.id == (int)HeroClassName.Zealot && resist2.element == Element.holy && resist2.value > 0)
            {
                double bonus2 = hero.currentClass.GetData().GetPassiveBonus(0, hero.currentClass, hero) - 1; //only works with defensive elemental affinities
                if(bonus2 > 0) {prop.value += (float)bonus2;}
            }
            ApplyElementalMod(prop);
        }

        // Class data is created on demand so its element mods can be read.
        if(hero.currentClassData == null) { hero.currentClassData = new ClassData(hero.currentClassID); }
        foreach(ElementalProperty mod in hero.currentClassData.elementMods)
        {
            ApplyElementalMod(mod);
        }
    }

    /// <summary>
    /// Time until resurrection. For heroes, rest combines the global speed, properties and library
    /// bonus 542, is divided by the prestige value and is raised by the fasterRes passive. Out of
    /// combat the result is 60 / rest. In combat, buffs join rest and the time becomes deathCount *
    /// 60 / rest, divided by the party passive and possibly halved. Example: 3 deaths at rest 1.5
    /// give 120. Other types get deathCount * 15.
    /// </summary>
    public float CalcRezTime(GameManager GM, bool combat)
    {
        if(type == CombatantType.Hero)
        {
            Hero hero = ConvertToHero();
            double rest = GM.GetGlobalModValue(GlobalModTypes.speedRez, true) * GetPropertyValue(GlobalModTypes.speedRez) * GM.player.library.GetBookBonus(542, GM, hero);
            rest /= ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.speedRez).GetValue(0);
            if(hero.passiveAbility.passiveType == HeroPassiveType.fasterRes)
            {
                rest *= 1 + hero.passiveAbility.value;
            }
            if(combat)
            {
                rest *= GetBuffValue(GlobalModTypes.speedRez) * GM.player.GetGlobalHeroBuffValue(GlobalModTypes.speedRez); // only inside combat
                float ret = hero.deathCount * 60 / (float)rest;
                ret /= (float)GM.adventureMgr.adventureParty.GetPassiveBonus(7, 2, null);
                // The chance to halve is 1 - 1 / rollup, so a neutral rollup of 1 gives 0 and a
                // rollup of 1.25 gives 0.2.
                double halfRoll = 1 - (1 / GetCombatModRollup(GlobalModTypes.rezHalfTimerChance, GM, false));
                if(CustomFunx.GetRandomNumber(0, 1) < halfRoll) { ret /= 2; Debug.Log("Half timer, yeah!"); }
                return ret;
            }
            return (60 / (float)rest);
        }
        return (deathCount * 15); // 15 seconds per death for enemies
    }

    /// <summary>
    /// Resistance factor for one status. It is the roll-up of the resistance mod mapped from the
    /// effect, times the hero passive for that affliction or the resist-all passive, times the
    /// resist-all-status roll-up. Unbalanced skips that last roll-up. ApplyStatusEffect uses the
    /// result as its base duration factor.
    /// </summary>
    public double CalcStatusResistance(StatusEffects effect, GameManager GM) // gets the combat roll up of a certain status and ajdusts with related statuses
    {
        GlobalModTypes turnType = CustomFunx.GetResistanceFromStatusEffect(effect);
        double baseMod = GetCombatModRollup(turnType, GM, false);
        double globalMod = GetCombatModRollup(GlobalModTypes.resistAllStatus, GM, false);
        if(type == CombatantType.Hero)
        {
            Hero hero = ConvertToHero();
            switch(effect) // passive affliction resistances
            {
                case StatusEffects.berzerk:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistBerzerk)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.bleed:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistBleed)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.blind:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistBlind)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.burn:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistBurn)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.confused:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistConfused)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.dazed:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistDazed)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.fear:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistFear)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.frozen:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistFrozen)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.inept:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistInept)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.jinxed:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistJinxed)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.poison:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistPoison)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.seal:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistSeal)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.sleep:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistSleep)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.slow:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistSluggish)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.stoned:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistStoned)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.stupidified:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistStupidified)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
                case StatusEffects.unbalanced:
                    if(hero.passiveAbility.passiveType == HeroPassiveType.resistUnbalanced)
                    {
                        baseMod *= 1 + hero.passiveAbility.value;
                    }
                    break;
            }
            if(hero.passiveAbility.passiveType == HeroPassiveType.resistAllAffliction)
            {
                baseMod *= 1 + hero.passiveAbility.value;
            }
        }

        if(effect == StatusEffects.unbalanced)
        {
            // no global mod
            return baseMod;
        }

        return (baseMod * globalMod);
    }

    /// <summary>
    /// Aborts the current action and restarts the gauge. A casting character's pending skill is put
    /// on cooldown and cleared, and an item user gets its item back with its item cooldown reset.
    /// Heroes and enemies each count the cancel in their metrics, and ResetBattleTimer then sets
    /// status back to waitingForTurn.
    /// </summary>
    public void CancelAction(GameManager GM)
    {
        // cancel what the character is casting (if anything) and send back the cooldown
        if(status == CombatStatus.casting)
        {
            pendingSkill.SetCooldown(GM, this, false);
            pendingSkill = null;
        }
        else if(status == CombatStatus.usingItem)
        {
            //if lost the item reclaim it
            Hero hero2 = ConvertToHero();
            hero2.ReclaimUnusedBattleItem(GM);
            hero2.ResetItemCooldown(GM, false);
        }

        if(type == CombatantType.Hero)
        {
            ConvertToHero().metrics.UpdateMetric(MetricType.heroCanxed, 1);
            GM.player.metrics.UpdateMetric(MetricType.heroCanxed, 1);
        }
        else
        {
            ConvertToEnemy().GetKillInfo(GM).metrics.UpdateMetric(MetricType.enemyCanxed, 1);
            GM.player.metrics.UpdateMetric(MetricType.enemyCanxed, 1);
        }
        ResetBattleTimer();
    }

    /// <summary>
    /// Pattern-matching cast that returns the subtype instance or null, so callers must check the
    /// result when the type is uncertain; the other casts below follow the same rule.
    /// </summary>
    public Hero ConvertToHero()
    {
        if(this is Hero hero) {return hero;}
        return null;
    }

    public Enemy ConvertToEnemy()
    {
        if(this is Enemy enemy) {return enemy;}
        return null;
    }

    /// <summary>
    /// Unlike the other casts, this never returns null. A non-animal gets a new, unlinked Animal
    /// with this name, level 1 and timers of 4, so changes to it do not reach this character.
    /// </summary>
    public Animal ConvertToAnimal()
    {
        if(this is Animal animal) {return animal;}
        return new Animal()
        {
            name = this.name,
            level = 1,
            battleTimer = 4,
            curBattleTimer = 4
        };
    }

    public Banner ConvertToBanner()
    {
        if(this is Banner banner) {return banner;}
        return null;
    }

    public Launcher ConvertToLauncher()
    {
        Launcher launch = this as Launcher;
        if(launch != null) { return launch; }
        return null;
    }

    public MedicalTent ConvertToMedicalTent()
    {
        if (this is MedicalTent tent) { return tent; }
        return null;
    }

    public Totem ConvertToTotem()
    {
        if(this is Totem totem) {return totem;}
        return null;
    }

    public Turret ConvertToTurret()
    {
        if(this is Turret turt) {return turt;}
        return null;
    }

    /// <summary>
    /// Rolls whether an attack cancels this character's action. The base chance is scaled by
    /// sqrt((attackerPer + attackerLuck) / (own luck + spirit)), and the cancel happens only if the
    /// roll also beats chance / concentrateBonus. Example: 100 against 200 gives ≈ 0.71, so 0.1
    /// becomes 0.071. With concentrateBonus 2, a roll below 0.035 cancels, and a hero rolling
    /// between the two counts a concentration success.
    /// </summary>
    public bool CheckCancelAction(double baseChance, double concentrateBonus, double attackerPer, double attackerLuck, GameManager GM)
    {
        // check if we can cancel the action we're currently doing
        double mod = Math.Sqrt((attackerPer + attackerLuck) / (GetEffectiveStat(Stats.luck, GM) + GetEffectiveStat(Stats.spirit, GM)));
        baseChance = baseChance * mod;
        double roll = CustomFunx.GetRandomNumber(0, 1);
        if(roll < baseChance)
        {
            if(roll < baseChance / concentrateBonus) // lower roll is better, up to 2 times as good (2x concentrate bonus)
            {
                CancelAction(GM);
                return true;
            } else if(type == CombatantType.Hero)
            {
                ConvertToHero().metrics.UpdateMetric(MetricType.concentrateSuccess, 1);
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the mode-th effect value of the first matching status, or 1 when it is absent, so
    /// callers can multiply by the result unconditionally.
    /// </summary>
    public float CheckStatusEffect(StatusEffects effect, int mode) // see if a combatant has an effect, if so, return the combat mult
    {
        foreach(StatusEffect currStatus in statusEffects)
        {
            if(currStatus.statusEffect == effect)
            {
                return currStatus.GetEffect(mode);
            }
        }
        return 1; // wasn't found but whatever we won't quibble
    }

    /// <summary>
    /// Treats the effect value as a probability and rolls once, and an absent effect never
    /// triggers. Each call rolls again, so two calls can disagree.
    /// </summary>
    public bool CheckStatusEffectTrigger(StatusEffects effect, int mode) // see if a priority is triggered, if so, return true, else false
    {
        foreach(StatusEffect currStatus in statusEffects)
        {
            if(currStatus.statusEffect == effect)
            {
                float chance = currStatus.GetEffect(mode);
                if(CustomFunx.GetRandomNumber(0, 1) < chance) {return true;}
                return false;
            }
        }
        return false; // wasn't found
    }

    /// <summary>
    /// Subtracts stacksToCleanse from up to maxStatusToCleanse effects whose positivity matches
    /// isPositive, in list order. Effects are not removed here; that is left to StatusEffectTick.
    /// The slot animation plays only when at least one effect was touched.
    /// </summary>
    public void CleanseStatus(GameManager GM, float stacksToCleanse, int maxStatusToCleanse, bool isPositive = false) // cleanses the most recent status effect
    {
        int cleanserCount = 0;
        foreach(StatusEffect currEffect in statusEffects)
        {
            if(currEffect.IsPositive() == isPositive)
            {
                if(cleanserCount >= maxStatusToCleanse) {break;}
                currEffect.stacks -= stacksToCleanse;
                cleanserCount++;
            }
        }

        if(cleanserCount > 0)
        {
            GetBattleSlot(GM.exploreUI).CleanseStatus();
        }
    }

    /// <summary>
    /// Counts down one battle on every buff. Removal needs both battlesRemaining and buffDuration
    /// at or below 0, so a timed buff still running is kept. Buffs are collected first and removed
    /// after the loop, which avoids modifying the list while enumerating it.
    /// </summary>
    public void ClearCombatBuffs() // called by game manager after a battle
    {
        List<Buff> buffsToClear = new List<Buff>();
        foreach(Buff buff in buffs)
        {
            buff.battlesRemaining -= 1;
            if(buff.battlesRemaining <= 0 && buff.buffDuration <= 0)
            {
                buffsToClear.Add(buff);
            }
        }

        foreach(Buff buff in buffsToClear)
        {
            buffs.Remove(buff);
        }
    }

    /// <summary>
    /// Leaves a token stack count rather than removing the effect, so removal stays with
    /// StatusEffectTick.
    /// </summary>
    public void ClearStatus(StatusEffects effect)
    {
        foreach(StatusEffect currEffect in statusEffects)
        {
            if(currEffect.statusEffect == effect)
            {
                currEffect.stacks = 0.0001f;
            }
        }
    }

    /// <summary>
    /// Cools every skill with a nonzero id by duration, scaled by seal's mode-0 value. A cooldown
    /// above 10000 is first cut to 120 so a locked skill can count down like the rest.
    /// </summary>
    public void CooldownAllSkills(float duration) // seal wears off finally
    {
        duration *= CheckStatusEffect(StatusEffects.seal, 0);
        // call combat cooldown roll on all skills
        foreach(Skill skill in equippedSkills)
        {
            if(skill.id != 0) {
                if(skill.coolDown > 10000f) {skill.coolDown = 120f;} // locked in on skill
                skill.Cooldown(duration, this);
            }
        }
    }

    /// <summary>
    /// Shortens cooldowns by percent if it is positive, otherwise by flat. allSkills covers every
    /// skill still cooling and randomSkill picks one of them at random; otherwise the single
    /// longest cooldown is targeted.
    /// </summary>
    public void CooldownSkill(float percent, float flat = 0, bool allSkills = false, bool randomSkill = false)
    {
        // cooldown a skill based on percent or flat value0
        Skill skill;
        if(allSkills) // do it all skillz
        {
            foreach(Skill skill2 in equippedSkills)
            {
                if(skill2.coolDown > 0)
                {
                    if(percent > 0) { skill2.CooldownPercentage(percent); }
                    else { skill2.Cooldown(flat, this); }
                }
            }
            return;
        }

        if(randomSkill) // pick one skill randomly
        {
            List<Skill> usefulSkills = new List<Skill>();
            foreach(Skill skill2 in equippedSkills)
            {
                if(skill2.coolDown > 0)
                {
                    usefulSkills.Add(skill2);
                }
            }
            if(usefulSkills.Count == 0) { return; } // nothing to cooldown
            if(percent > 0) { usefulSkills.GetRandomItemInList().CooldownPercentage(percent); }
            else { usefulSkills.GetRandomItemInList().Cooldown(flat, this); }
            return;
        }

        // The placeholder starts the search, so only a skill whose coolDown exceeds the
        // placeholder's default can be picked. If none does, the reduction lands on the
        // placeholder and no equipped skill changes.
        skill = new Skill();
        // else we want the highest cooldown skill
        foreach(Skill skill2 in equippedSkills)
        {
            if(skill2.coolDown > skill.coolDown)
            {
                skill = skill2;
            }
        }

        if(percent > 0) { skill.CooldownPercentage(percent); }
        else { skill.Cooldown(flat, this); }
    }

    /// <summary>
    /// Damage with variance: blessed alone gives the maximum, jinxed alone the minimum, and both or
    /// neither a uniform roll. Example: damage 100 with variance 0.1 rolls 90 to 110, or exactly
    /// 110 when only blessed triggers.
    /// </summary>
    public float DamageRoll()
    {
        bool blessed = CheckStatusEffectTrigger(StatusEffects.blessed, 0);
        bool jinxed = CheckStatusEffectTrigger(StatusEffects.jinxed, 0);

        if(blessed && !jinxed) { return damage * (1 + damageVariance); } // damage goes higher if blessed
        if(!blessed && jinxed) { return damage * (1 - damageVariance); }

        return UnityEngine.Random.Range(damage * (1 - damageVariance), damage * (1 + damageVariance));
    }

    /// <summary>
    /// Pushes this character's turn back. The amount scales by sqrt of attacker mulletude over this
    /// character's, so 100 against 25 doubles it. During a frozen action, half the amount extends
    /// actionDelay; otherwise the full amount goes onto curBattleTimer. The scaled amount is
    /// returned and also feeds delay quest progress when the target is an enemy.
    /// </summary>
    public double DelayAction(double amountToDelay, double attackerMulletude, GameManager GM)
    {
        if(attackerMulletude > 0)
        {
            amountToDelay *= Math.Sqrt(attackerMulletude / GetEffectiveStat(Stats.mulletude, GM));
        }
        if(actionDelay > 0)
        {
            actionDelay += (float)amountToDelay * 0.5f; // gets applied as a time freeze
        } else
        {
            curBattleTimer += (float)amountToDelay;
        }

        if(type == CombatantType.Enemy) {GM.player.quester.ApplyQuestProgress(QuestType.delay, amountToDelay);}
        return amountToDelay;
    }

    /// <summary>
    /// Marks the character dead and runs the death side effects. Statuses and buffs are wiped,
    /// deathCount rises and every Torpor hero in battle holding berzerk may gain a stack.
    /// Type-specific rez timers, UI, metrics and rewards follow.
    /// </summary>
    public void Die(GameManager GM, Character slayer)
    {
        // char dies and is turned off combat and rez timer is set
        status = CombatStatus.dead;
        statusEffects.Clear();
        buffs.Clear();
        deathCount++;
        Stat hp = GetStat(Stats.maxHP);
        // HP is forced to 0 only when still positive; a negative remainder from an overkill is
        // left in place for Overkilled.
        if(hp.amountLeft > 0) {hp.amountLeft = 0;}

        foreach(Character character in GM.adventureMgr.activeEvent.battle.battleCharacters)
        {
            if(character.type == CombatantType.Hero)
            {
                Hero hero = character.ConvertToHero();
                StatusEffect berzerk = hero.GetStatusEffect(StatusEffects.berzerk);
                if(hero.currentClassID == (int)HeroClassName.Torpor && berzerk != null && hero.currentClassData.PassiveProc(2, hero.currentClass))
                {
                    berzerk.AddStack(1);
                    hero.GetBattleSlot(GM.exploreUI).PassiveTrigger(hero.currentClassData, 2);
                }
            }
        }

        switch(type)
        {
            case CombatantType.Hero:

                Hero poorGuy = ConvertToHero();

                // Plot Check
                if(!GM.player.GetPlotProgress(28).unlocked){ GM.GeneratePlotBox(28); }

                // A successful rezCountChanceIgnore roll undoes the increment before rez time is
                // computed, so this death adds no time. The chance is 1 - 1 / rollup.
                double halfRoll = (1 - (1 / GetCombatModRollup(GlobalModTypes.rezCountChanceIgnore, GM, false)));
                if(CustomFunx.GetRandomNumber(0, 1) < halfRoll)
                {
                    deathCount--;
                }

                // Computed after the possible decrement, since CalcRezTime multiplies by
                // deathCount.
                rezTimer = CalcRezTime(GM, true);
                if(poorGuy.activity == Activities.adventure)
                {
                    GetBattleSlot(GM.exploreUI).Dead();
                }
                poorGuy.metrics.UpdateMetric(MetricType.deaths, 1);
                GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.deaths, 1);
                GM.player.metrics.UpdateMetric(MetricType.deaths, 1);
                // Past 250 total player deaths, with factions unlocked, faction 35 is unlocked.
                if(GM.player.metrics.GetMetricValue(MetricType.deaths) > 250 && GM.player.IsUnlocked(Unlocks.factions))
                {
                    GM.factionMgr.UnlockFaction(35);
                }

                //Guardian talents

                if(poorGuy.currentClassID == (int)HeroClassName.Guardian)
                {
                    // A Guardian with an active totem may rise at once through passive 3.
                    // Cooldowns and gauge are doubled by the cooldownMod of 2, and the totem is
                    // used up.
                    Totem guardianTotem = poorGuy.GetOwnedTotem(GM.player);
                    if(guardianTotem != null)
                    {
                        if(poorGuy.currentClassData.PassiveProc(3, poorGuy.currentClass))
                        {
                            poorGuy.Ressurect(GM, 2);
                            poorGuy.GetBattleSlot(GM.exploreUI).Rez();
                            guardianTotem.durationRemaining = 0;
                        }
                    }
                }

                break;
            case CombatantType.Enemy:
                // Enemy rez time scales per death and by the global and party modifiers. A data
                // rezTime of 0 leaves rezTimer unchanged.
                float rezSpeed = EnemyDB.GetEnemyData(enemyID).rezTime;

                if(rezSpeed > 0) // if 0, it doesn't rise from the dead
                {
                    rezTimer = deathCount * rezSpeed * (float)GM.GetGlobalModValue(GlobalModTypes.rezEnemySlowdown, false, ModType.mult) * (float)GM.adventureMgr.adventureParty.GetPassiveBonus(7, 3, null);
                }
                GetBattleSlot(GM.exploreUI).Dead();
                GM.player.quester.ApplyKillProgress(enemyID, 1);
                GM.player.quester.ApplyQuestProgress(QuestType.killAny, 1);
                GM.cheevMgr.CheckCheevProgress(51, hp.calculatedValue);
                // Kill credit goes only to a hero slayer. Kills by helpers, or with no slayer,
                // give no relic charge.
                if(slayer != null && slayer.type == CombatantType.Hero) // hero got the kill!
                {
                    Hero tHero = slayer.ConvertToHero();
                    tHero.GainRelicCharge(RelicChargeMode.kills, 1, GM);
                    tHero.metrics.UpdateMetric(MetricType.kills, 1);
                }
                break;
            // Other types only mark their helper slot dead, when one is found, and get no rez
            // timer.
            default: // return helpers will always stay dead
                CombatHelperSlot chs = GetBattleHelperSlot(GM.exploreUI);
                if(chs != null)
                {
                    chs.Dead();
                }
                break;
        }
    }
    /// <summary>
    /// The first element-override buff in list order wins; without one, the stored attackElement is
    /// used.
    /// </summary>
    public Element GetAttackElement()
    {
        foreach(Buff buff in buffs)
        {
            switch(buff.buff)
            {
                case GlobalModTypes.overrideAttAir: return Element.air;
                case GlobalModTypes.overrideAttAwesome: return Element.awesome;
                case GlobalModTypes.overrideAttEarth: return Element.earth;
                case GlobalModTypes.overrideAttFire: return Element.fire;
                case GlobalModTypes.overrideAttHoly: return Element.holy;
                case GlobalModTypes.overrideAttLightning: return Element.lightning;
                case GlobalModTypes.overrideAttNoElement: return Element.none;
                case GlobalModTypes.overrideAttPizza: return Element.pizza;
                case GlobalModTypes.overrideAttStupid: return Element.stupid;
                case GlobalModTypes.overrideAttVoid: return Element.@void;
                case GlobalModTypes.overrrideAttWater: return Element.water;
            }
        }
        
        return attackElement; //none to override
    }

    /// <summary>
    /// Finds the UI slot showing this character and caches it on a hit. Heroes search hero slots,
    /// standard enemies search enemy slots and other enemy tiers search boss slots. On a miss, the
    /// first slot of that list is returned uncached, so the scan repeats on the next call. Other
    /// combatant types always get the first hero slot.
    /// </summary>
    public BattleSlot GetBattleSlot(ExploreUI exploreUI)
    {
        if(battleSlot != null) { return battleSlot; }

        switch(type) // start with looking through heroes
        {
            case CombatantType.Hero:
                // hero battle slots
                foreach(BattleSlot slot in exploreUI.heroBattleSlots)
                {
                    if(slot.character == this)
                    {
                        slot.character.battleSlot = slot;
                        return slot;
                    }
                }
                return exploreUI.heroBattleSlots[0]; //didn't find it
            case CombatantType.Enemy:
                if(enemyType == EnemyType.standard)
                {
                    foreach(BattleSlot slot in exploreUI.enemyBattleSlots)
                    {
                        if(slot.character == this)
                        {
                            slot.character.battleSlot = slot;
                            return slot;
                        }
                    }
                    return exploreUI.enemyBattleSlots[0]; //didn't find it
                } else // check boss slots
                {
                    foreach(BattleSlot slot in exploreUI.bossBattleSlots)
                    {
                        if(slot.character == this)
                        {
                            slot.character.battleSlot = slot;
                            return slot;
                        }
                    }
                    return exploreUI.bossBattleSlots[0]; //didn't find it
                }
        }

        // else it's just the default, helpers may call this, just return the first slot for compatibility
        return exploreUI.heroBattleSlots[0];

    }

    /// <summary>
    /// Same caching pattern for helper slots, with the first helper slot as an uncached fallback.
    /// </summary>
    public CombatHelperSlot GetBattleHelperSlot(ExploreUI exploreUI)
    {
        if(combatHelperSlot != null) { return combatHelperSlot; }

        foreach(CombatHelperSlot slot in exploreUI.combatHelperSlots)
        {
            if(slot.GetCharacter() == this)
            {
                slot.GetCharacter().combatHelperSlot = slot;
                return slot;
            }
        }

        return exploreUI.combatHelperSlots[0]; //didn't find it, return a random battle slot that will never be used.
    }

    /// <summary>
    /// Multiplier from this character's buffs of one type, starting at 1 and adding 1 - modAmount
    /// per match. Example: buffs of 0.8 and 0.9 give 1 + 0.2 + 0.1 = 1.3, and a single 1.5 gives
    /// 0.5.
    /// </summary>
    public double GetBuffValue(GlobalModTypes mod)
    {
        double val = 1; // base value is 1
        foreach(Buff buff in buffs)
        {
            if(buff.buff == mod)
            {
                val += (1 - buff.modAmount);
            }
        }
        return val;
    }

    /// <summary>
    /// Combines properties, buffs and global modifiers into one multiplier. Multiplicative mode
    /// multiplies every factor, and additive mode adds their excesses over 1. Example: property 1.2
    /// and buff 1.1 give 1.32 multiplied or 1.3 added, before the hero global terms. Enemies add
    /// only the global enemy buff, and other types stop after their own terms.
    /// </summary>
    public double GetCombatModRollup(GlobalModTypes modifier, GameManager GM, bool additive = false)
    {
        double mod = 1;

        if(additive)
        {
            mod += GetPropertyValue(modifier) + GetBuffValue(modifier) - 2;
        }
        else
        {
            mod *= GetPropertyValue(modifier) * GetBuffValue(modifier);
        }

         switch(type)
        {
            case CombatantType.Hero:
                if(additive)
                {
                    mod += GM.GetGlobalModValue(modifier, false) + GM.player.GetGlobalHeroBuffValue(modifier) - 2;
                } else
                {
                    mod *= GM.GetGlobalModValue(modifier, false) * GM.player.GetGlobalHeroBuffValue(modifier);
                }

                break;
            case CombatantType.Enemy:
                if(additive)
                {
                    mod += GM.player.GetGlobalEnemyBuffValue(modifier) - 1;
                }
                else
                {
                    mod *= GM.player.GetGlobalEnemyBuffValue(modifier);
                }
                break;
        }
        return mod;
    }

    /// <summary>
    /// Effective stat = calculated stat * (1 + sum of 1 - modAmount over own and global buffs for
    /// this stat or allstats) * the stupidified and awesomified factors (except for maxHP) *
    /// intervention 3 for hero toughness and spirit. Launchers always report 0, and a none stat
    /// returns 1. Example: stat 50 with a 0.8 buff and stupidified returning 0.5 gives 50 * 1.2 *
    /// 0.5 = 30.
    /// </summary>
    public double GetEffectiveStat(Stats stat, GameManager GM)
    {
        double mod = 1;
        double mod2 = 1;
        double mod3 = 1;

        if(type == CombatantType.Launcher) {return 0;}

        GlobalModTypes modType = CustomFunx.ConvertStatToGlobalMod(stat);

        foreach(Buff buff in buffs)
        {
            if(buff.buff == modType || buff.buff == GlobalModTypes.allstats)
            {
                mod += (1 - buff.modAmount);
            }
        }

        // Global buffs come from the player: hero buffs for heroes, enemy buffs for enemies and
        // none for other types.
        List<Buff> globalBuffs = new List<Buff>();
        // let's get the global buffs
        if(type == CombatantType.Hero)
        {
            globalBuffs = GM.player.globalHeroBuffs;

            if(stat == Stats.toughness || stat == Stats.spirit)
            {
                if(GM.player.interventions.IsActive(3))
                {
                    mod3 *= GM.player.interventions.GetInterventionBonus(3, 0, GM);
                }
            }
        } else if(type == CombatantType.Enemy)
        {
            globalBuffs = GM.player.globalEnemyBuffs;
        }

        foreach(Buff buff in globalBuffs)
        {
            if(buff.buff == modType || buff.buff == GlobalModTypes.allstats)
            {
                mod += (1 - buff.modAmount); // add the excess amount for the mod
            }
        }

        // if we dont count for max hp, check these to modify how much we actually got
        if(stat != Stats.maxHP)
        {
            mod2 *= CheckStatusEffect(StatusEffects.stupidified, 0);
            mod2 *= CheckStatusEffect(StatusEffects.awesomified, 0);
        }

        if(stat == Stats.none)
        {
            Debug.Log("Why none stats?");
            return 1;
        }

        return (GetStat(stat).calculatedValue * mod * mod2 * mod3);
    }

    /// <summary>
    /// Returns the calculated affinity for an element. A missing one gets a neutral 1.0 entry that
    /// is stored, so later calls and ApplyElementalMod see it. Element none always gets a fresh,
    /// unstored 1.0.
    /// </summary>
    public ElementalProperty GetElementalAffinity(Element element)
    {
        if(element == Element.none) { return new ElementalProperty(element, 1); } // no elemental attacks return 1x always

        ElementalProperty eleProp = calcResistences.Find(resist => resist.element == element);
        if(eleProp == null)
        {
            eleProp = new ElementalProperty(element, 1);
            calcResistences.Add(eleProp);
        }

        return eleProp;
    }

    /// <summary>
    /// Full-pierce chance above a neutral 1. The property excess is scaled by the buff value and by
    /// 1 + the pierceChance passive. Example: property 1.3 with buff value 1.2 gives 0.36, and a
    /// passive of 0.5 makes it 0.54.
    /// </summary>
    public double GetPierceChance(GameManager GM)
    {
        double pierce = GetPropertyValue(GlobalModTypes.chanceFullPierce);
        pierce = (pierce-1) * GetBuffValue(GlobalModTypes.chanceFullPierce) + 1;
        if(type == CombatantType.Hero)
        {
            if(ConvertToHero().passiveAbility.passiveType == HeroPassiveType.pierceChance)
            {
                pierce = (pierce - 1) * (ConvertToHero().passiveAbility.value + 1) + 1;
            }
        }
        return pierce - 1; // regular attacks have 0 chance to "Pierce", whereas full pierce has 0 chance to block
    }

    /// <summary>
    /// Fraction of damage kept, returned as 1 - pierce with pierce clamped to 0..1. Example: an
    /// effective value of 1.4 returns 0.6, and 2.5 returns 0.
    /// </summary>
    public float GetPiercePercent(GameManager GM)
    {
        double pierce = GetPropertyValue(GlobalModTypes.piercePercent);
        pierce = (pierce - 1) * GetBuffValue(GlobalModTypes.piercePercent) + 1;
        if(type == CombatantType.Hero)
        {
            if(ConvertToHero().passiveAbility.passiveType == HeroPassiveType.piercePercent)
            {
                pierce = (pierce - 1) * (ConvertToHero().passiveAbility.value + 1) + 1;
            }
        }
        pierce -= 1;
        if(pierce > 1) {pierce = 1;}
        if(pierce < 0) {pierce = 0;}
        return (float)(1 - pierce); // subtract pierce percent from damage
    }

    /// <summary>
    /// Base 1 plus the sum of matching property values, so properties stack additively: 0.1 and 0.2
    /// give 1.3.
    /// </summary>
    public double GetPropertyValue(GlobalModTypes whatPropertyType)
    {
        double propVal = 1;
        foreach(SpecialProperty property in propertyPool)
        {
            if(property.bonus == whatPropertyType)
            {
                propVal += property.value;
            }
        }
        return propVal;
    }

    public Skill GetEquippedSkill(int skillId)
    {
        foreach(Skill skill in equippedSkills)
        {
            if(skill.id == skillId) {return skill;}
        }
        return null;
    }

    /// <summary>
    /// Returns this enemy's bestiary entry, looked up by data id, creating and registering one when
    /// it is missing, and caches it. An entry with enemyID 0 is discarded and the lookup repeated.
    /// </summary>
    public EnemyKillInfo GetKillInfo(GameManager GM)
    {
        if(enemyKillInfo == null)
        {
            Enemy enemy = ConvertToEnemy();
            EnemyKillInfo killInfo = GM.player.GetBeastiaryEntry(enemy.enemyData.id, GM);
            if(killInfo == null)
            {
                killInfo = new EnemyKillInfo(enemyID, enemy.enemyData.family);
                GM.player.beastiary.Add(killInfo);
            }
            enemyKillInfo = killInfo;
        }

        if(enemyKillInfo.enemyID == 0) // invalid entry, look it up again
        {
            enemyKillInfo = null;
            enemyKillInfo = GetKillInfo(GM);
        }

        return enemyKillInfo;
    }

    /// <summary>
    /// Technique skills use aptitude, spells use intelligence, and every other type uses the
    /// average of both.
    /// </summary>
    public double GetSkillStatValue(SkillType type, GameManager GM) // used to get the dmg and dmg2 values of the skill effect
    {
        if(type == SkillType.technique)
        {
            return (GetEffectiveStat(Stats.aptitude, GM));
        }
        if(type == SkillType.spell)
        {
            return (GetEffectiveStat(Stats.intelligence, GM));
        }
        return (GetEffectiveStat(Stats.aptitude, GM) * 0.5 + GetEffectiveStat(Stats.intelligence, GM) * 0.5);
    }

    /// <summary>
    /// Finds the stat entry. A missing stat yields a new Stat of value 1 that is not added to
    /// stats, so changes made to it are not kept.
    /// </summary>
    public Stat GetStat(Stats stat)
    {
        Stat usedStat = stats.Find(stats => stats.stat == stat);

        if(usedStat == null)
        {
            usedStat = new Stat(stat, 1);
        }

        return usedStat;
    }

    /// <summary>
    /// Returns the first harmful effect in list order, or null.
    /// </summary>
    public StatusEffect GetNegativeStatusEffect()
    {
        foreach(StatusEffect effect in statusEffects)
        {
            if(!effect.IsPositive())
            {
                return effect;
            }
        }

        return null;
    }

    public StatusEffect GetStatusEffect(StatusEffects effect)
    {
        return statusEffects.Find(status => status.statusEffect == effect);
    }

    /// <summary>
    /// Counts skills with a nonzero id, the same test used elsewhere in this class to skip empty
    /// skill entries.
    /// </summary>
    public int GetNumberOfEquippedSkills()
    {
        int num = 0;
        foreach(Skill skill in equippedSkills)
        {
            if(skill.id != 0) { num++; }
        }

        return num;
    }

    /// <summary>
    /// Picks the first ready skill in equipped order. Only the skill's first effect is checked: a
    /// summon skill is skipped while its summon is not possible, and continue moves on to the next
    /// skill. Returns null when nothing is usable.
    /// </summary>
    public Skill GetSkillToCast(GameManager GM)
    {
        // find a skill for the battle brain to cast (works for enemies too)
        foreach(Skill skill in equippedSkills)
        {
            if(skill.id != 0 && skill.coolDown <= 0)
            {
                switch(skill.GetData().skillEffects[0].effectType) // there's only 1 skill summon per skill
                {
                    case CombatEffectType.summonAnimal: if(!SummonPossible(GM, CombatantType.Animal)) { continue; } break;
                    case CombatEffectType.summonBanner: if(!SummonPossible(GM, CombatantType.Banner)) { continue; } break;
                    case CombatEffectType.summonMedical: if(!SummonPossible(GM, CombatantType.MedicTent)) { continue; } break;
                    case CombatEffectType.summonTotem: if(!SummonPossible(GM, CombatantType.Totem)) { continue; } break;
                    case CombatEffectType.summonTurret: if(!SummonPossible(GM, CombatantType.Turret)) { continue; } break;
                }

                return skill;
            }
        }
        // means there are no skills we can actually use.
        return null;
    }

    public bool HasStatus(StatusEffects effect)
    {
        foreach(StatusEffect status in statusEffects)
        {
            if(status.statusEffect == effect)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Regenerates HP and applies damage over time for one tick, and does nothing for the dead.
    /// Base regen = (maxHP + 2.5 * toughness)^0.62 / 225 per unit time; for example, 1000 and 100
    /// give 1250^0.62 / 225 ≈ 0.37. The healing, regen and poison multipliers then apply.
    /// </summary>
    public void HpRegenTick(float duration, GameManager GM)
    {
        if(status != CombatStatus.dead)
        {
            double baseHP = (System.Math.Pow(GetStat(Stats.maxHP).calculatedValue + (GetStat(Stats.toughness).calculatedValue * 2.5), 0.62) / 225) * duration;
            baseHP *= GetCombatModRollup(GlobalModTypes.speedHealing, GM, false) * CheckStatusEffect(StatusEffects.regen, 0) * CheckStatusEffect(StatusEffects.poison, 1);
            
            // Poison, burn and bleed each return 1 when absent, so subtracting 3 leaves only their
            // excess. That excess times duration is the fraction of max HP lost. Example: poison
            // at 1.02 alone over a duration of 0.5 costs 1% of max HP.
            float burnBleedPoison = (CheckStatusEffect(StatusEffects.poison, 0) + CheckStatusEffect(StatusEffects.burn, 0) + CheckStatusEffect(StatusEffects.bleed, 0) - 3) * duration;

            switch(type)
            {
                case CombatantType.Hero:
                    Hero hero = ConvertToHero();
                    
                    // Hero regen: stance 7 adds 30%, then talent 1033, prestige, intervention 3
                    // and the fasterHealing passive multiply in. Relic charge counts the result.
                    if(hero.currentBattleStance == 7) { baseHP *= 1.3; }

                    baseHP *= hero.GetTalentBonus(GM, 1033, 0); // apply the healing done talent

                    baseHP *= hero.GetPrestigeUpgrade(PrestigeUpgradeType.speedHealing).GetValue(0); // include prestige upgrades
                    
                    if(GM.player.interventions.IsActive(3))
                    {
                        baseHP *= GM.player.interventions.GetInterventionBonus(3, 0, GM);
                    }
                    if(hero.passiveAbility.passiveType == HeroPassiveType.fasterHealing)
                    {
                        baseHP *= 1+ hero.passiveAbility.value;
                    }
                    hero.GainRelicCharge(RelicChargeMode.hpRegenerated, (float)baseHP, GM); // stack regen

                    break;
                case CombatantType.Enemy:
                    // Enemy regen is cut to a third, and damage over time is divided by tier: boss
                    // 8, miniboss 4, minion 2, rare 50.
                    baseHP /= 3; //nerf the natural regen by 3x, they can still benefit from debuffs

                    // apply poison damage
                    if(burnBleedPoison > 0)
                    {
                        switch(enemyType)
                        {
                            case EnemyType.boss:
                                burnBleedPoison /= 8;
                                break;
                            case EnemyType.miniboss:
                                burnBleedPoison /= 4;
                                break;
                            case EnemyType.minion:
                                burnBleedPoison /= 2;
                                break;
                            case EnemyType.rare:
                                burnBleedPoison /= 50; // since burn affects this too
                                break;
                        }
                    }

                    break;
            }

            if(burnBleedPoison > 0)
            {
                // Damage over time goes through TakeDamage as a statusEffect source, which skips
                // barrier and the Protector halving and can kill.
                TakeDamage(GetStat(Stats.maxHP).calculatedValue * burnBleedPoison, 2, DamageSource.statusEffect, GM, null);
            }

            // Healing comes after damage, so a character killed by this tick is dead and RestoreHP
            // returns 0.
            if(baseHP > 0) { RestoreHP(baseHP, GM); }
        }
    }

    public bool IsElementOverridden()
    {
        foreach(Buff buff in buffs)
        {
            if(CustomFunx.IsOverride(buff.buff))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Heroes delegate to their own rule. Others need healing at 40% HP or less, unless dead.
    /// </summary>
    public bool NeedsHealed(bool tent)
    {
        if(this is Hero hero) { return hero.NeedsHealed(tent); }
        if(status == CombatStatus.dead) { return false; }
        return GetStat(Stats.maxHP).CurrentPercentage() <= 0.4f;
    }

    /// <summary>
    /// True when any skill has more than 6 of cooldown left.
    /// </summary>
    public bool NeedsSkillCooldown()
    {
        foreach(Skill skill in equippedSkills)
        {
            if(skill.coolDown > 6)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Decides whether the killing blow went far below zero, using a tolerance band that shrinks as
    /// max HP grows. Example: max HP 100 falls in the under-160 band, so an amountLeft below -60
    /// counts as overkill.
    /// </summary>
    public bool Overkilled()
    {
        Stat maxHp = GetStat(Stats.maxHP);

        if(maxHp.calculatedValue < 10 && maxHp.amountLeft < (maxHp.calculatedValue * -1)) { return true; }
        if(maxHp.calculatedValue < 20 && maxHp.amountLeft < (maxHp.calculatedValue * -0.9)) { return true; }
        if(maxHp.calculatedValue < 40 && maxHp.amountLeft < (maxHp.calculatedValue * -0.8)) { return true; }
        if(maxHp.calculatedValue < 80 && maxHp.amountLeft < (maxHp.calculatedValue * -0.7)) { return true; }
        if(maxHp.calculatedValue < 160 && maxHp.amountLeft < (maxHp.calculatedValue * -0.6)) { return true; }
        if(maxHp.calculatedValue < 320 && maxHp.amountLeft < (maxHp.calculatedValue * -0.5)) { return true; }
        if(maxHp.calculatedValue < 640 && maxHp.amountLeft < (maxHp.calculatedValue * -0.35)) { return true; }
        if(maxHp.calculatedValue > 640 && maxHp.amountLeft < (maxHp.calculatedValue * -0.25)) { return true; }

        return false;
    }

    /// <summary>
    /// Applies a random good or bad status with imposerMul 0, so the mulletude ratio is not used.
    /// The value returned is the random placeholder passed in, not the type that was applied.
    /// </summary>
    public StatusEffects RandomBattleStatusEffect(bool positive, double successChance, GameManager GM, float stacks = 1)
    {
        if(successChance <= 0) {return StatusEffects.none;}

        StatusEffects effect;
        if(positive)
        {
            effect = StatusEffects.randomPositive;
        }
        else
        {
            effect = StatusEffects.randomNegative;
        }
        ApplyStatusEffect(effect, successChance, stacks, 0, GM);
        GetBattleSlot(GM.exploreUI).StatusTrigger(effect);
        return effect;
    }

    /// <summary>
    /// Lowers deathCount by amount, never below 0.
    /// </summary>
    public void ReduceDeathCount(int amount = 1)
    {
        if(deathCount > 0)
        {
            deathCount -= amount;
        }

        if(deathCount < 0) { deathCount = 0; }
    }

    /// <summary>
    /// Multiplies a dead character's timer by percentage, so 0.5 halves it. A result of 0 or less
    /// is replaced by 0.01 instead of 0.
    /// </summary>
    public void ReduceRezTimer(float percentage)
    {
        if(status != CombatStatus.dead) { return; }
        rezTimer *= percentage;
        if(rezTimer <= 0) { rezTimer = 0.01f; }
    }
	
	/// <summary>
	/// Spends elapsed time on actionDelay while it is positive, which freezes the gauge. The whole
	/// duration goes there even if it overshoots, and curBattleTimer only moves on a later call.
	/// </summary>
	public void DecrementBattleTimer(float duration)
	{
        if(actionDelay > 0) // action is delayed so the bar is frozen
        {
            actionDelay -= duration;
        }
    	else
        {
			curBattleTimer -= duration;
        }
	}

    /// <summary>
    /// Starts a new wait: status returns to waitingForTurn, the pending skill is dropped, saved
    /// targets are cleared and attacks are refilled. The gauge becomes battleTimer *
    /// nextBattleTimerMod, times the stance multiplier for heroes. Example: timer 4, mod 1.5 and
    /// stance 0.8 give 4.8.
    /// </summary>
    public void ResetBattleTimer() // used after an attack or artes/spell
    {
        status = CombatStatus.waitingForTurn;
        pendingSkill = null;

        curBattleTimer = battleTimer;
        curBattleTimer *= nextBattleTimerMod;

        savedAttackTarget.Clear();
        attacksLeft = attacks;
        if(type == CombatantType.Hero) {
            curBattleTimer *= ConvertToHero().stanceData.actionGuageMult;

            ConvertToHero().queuedBattleItemID = 0; // clear pending item use for quick items
        }
    }

    /// <summary>
    /// Refills HP and restarts the gauge and every skill cooldown scaled by cooldownMod, 1.5 by
    /// default and 2 from the Guardian path in Die. The rezWithBuffChance roll uses the modifiers
    /// as they stand after the reset, and a hit creates a random buff of duration 30.
    /// </summary>
    public void Ressurect(GameManager GM, float cooldownMod = 1.5f) // restores hp, resets battle timer and cooldowns and sets to waitingForTurn
    {
        GetStat(Stats.maxHP).SetToMax();
        curBattleTimer = battleTimer * cooldownMod;
        foreach(Skill skill in equippedSkills)
        {
            skill.coolDown = skill.SetCooldown(GM, this) * cooldownMod;
        }
        status = CombatStatus.waitingForTurn;

        double halfRoll = (1 - (1 / GetCombatModRollup(GlobalModTypes.rezWithBuffChance, GM, false)));

        switch(type)
        {
            case CombatantType.Hero:
                if(ConvertToHero().activity == Activities.adventure)
                {
                    GetBattleSlot(GM.exploreUI).Rez();
                }

                // Heroes clear their rezTimer and refresh modified stats; enemies count the rez in
                // their bestiary metrics.
                rezTimer = 0;
                ConvertToHero().UpdateModifiedStats(GM);
                break;
            case CombatantType.Enemy:
                GetKillInfo(GM).metrics.UpdateMetric(MetricType.enemyRez, 1);
                GM.cheevMgr.CheckCheevProgress(60, 0);
                GetBattleSlot(GM.exploreUI).Rez();
                break;
        }

        if(CustomFunx.GetRandomNumber(0, 1) < halfRoll)
        {
            Buff randomBuff = new Buff();
            randomBuff.buffDuration = 30;
            randomBuff.buffSource = EffectSource.upgradeTrigger;
            randomBuff.RandomBuff(GM, true, 1);
        }

    }

    /// <summary>
    /// Adds HP through the maxHP stat and returns what it actually restored; dead or fled
    /// characters get 0. Relic charge uses the requested amount, while the metric uses the restored
    /// value.
    /// </summary>
    public double RestoreHP(double amount, GameManager GM)
    {
        if(status == CombatStatus.dead || status == CombatStatus.fled) { return 0; }
        double value = GetStat(Stats.maxHP).RestoreHP(amount); // restore hp to the stat

        if(type == CombatantType.Hero && value > 0)
        {
            Hero hero = ConvertToHero();
            hero.GainRelicCharge(RelicChargeMode.hpHealed, (float)amount, GM);
            hero.metrics.UpdateMetric(MetricType.hpRestored, value);
        }

        return value;
    }

    /// <summary>
    /// Restores a fraction of max HP, capped at the missing HP. Example: max 200 with 150 left and
    /// a percentage of 0.5 restores 50, not 100.
    /// </summary>
    public double RestoreHpPercent(double percentage)
    {
        if(status == CombatStatus.dead || status == CombatStatus.fled) { return 0; }

        Stat maxHp = GetStat(Stats.maxHP);

        double amount = maxHp.calculatedValue * percentage;

        if(amount > maxHp.calculatedValue - maxHp.amountLeft) { amount = maxHp.calculatedValue - maxHp.amountLeft; } // normalize the restore amount

        maxHp.RestoreHP(amount);
        
        if(type == CombatantType.Hero && amount > 0) {ConvertToHero().metrics.UpdateMetric(MetricType.hpRestored, amount);}

        return amount;
    }

    /// <summary>
    /// Puts every skill on its full cooldown scaled by multFactor, so 2 doubles it.
    /// </summary>
    public void ResetAllCooldowns(GameManager GM, float multFactor = 1) // resets all the skills to cooldown mode
    {
        foreach(Skill skill in equippedSkills)
        {
            skill.SetCooldown(GM, this);
            skill.coolDown = skill.coolDown * multFactor;
        }
    }

    /// <summary>
    /// Freezes the gauge for attackDelay while the attack plays out.
    /// </summary>
    public void SetAttacking() // when the char or enemy attacks, set this
    {
        status = CombatStatus.attacking;
        actionDelayMax = attackDelay;
        actionDelay = attackDelay;
    }

    public void SetBattleSlot(BattleSlot slot)
    {
        battleSlot = slot;
    }

    public void SetCombatHelperSlot(CombatHelperSlot slot)
    {
        combatHelperSlot = slot;
    }

    /// <summary>
    /// Heroes take their weapon's damage type, or physical without a weapon; enemies use their
    /// data, and every other type is physical. The result feeds the out-of-combat crit and canx
    /// precalculation.
    /// </summary>
    public void SetDamageType(GameManager GM)
    {
        switch(type)
        {
            case CombatantType.Hero:
                Equipment weapon = ConvertToHero().GetEquipped(EquipSlot.weapon);
                if(weapon != null)
                {
                    damageType = weapon.GetData().damageType;
                }
                else
                {
                    damageType = DamageType.physical;
                }
                break;
            case CombatantType.Enemy:
                damageType = ConvertToEnemy().enemyData.damageType;
                break;
            case CombatantType.Animal:
            case CombatantType.Turret:
                damageType = DamageType.physical;
                break;
            default:
                damageType = DamageType.physical;
                break;
        }
    }

    /// <summary>
    /// Resets first, then overwrites status with defending; in the reverse order the reset would
    /// leave waitingForTurn. The gauge stays frozen for a full battleTimer.
    /// </summary>
    public void SetDefending() // whem a hero is defending, set this
    {
        ResetBattleTimer();
        status = CombatStatus.defending;
        actionDelay = battleTimer; // slows down the action delay
        actionDelayMax = battleTimer;
    }

    /// <summary>
    /// Same as defending, but frozen for half a battleTimer.
    /// </summary>
    public void SetWaiting() // when space is pressed, like defend but half time
    {
        ResetBattleTimer();
        status = CombatStatus.waiting;
        actionDelay = battleTimer / 2;
        actionDelayMax = actionDelay;
    }

    /// <summary>
    /// Windup = battleTimer * the skill's windup / inspired factor, so inspired above 1 shortens
    /// it. Heroes then get the map's windup multiplier, and the fasterSkillExecution passive
    /// divides it further. Example: timer 4, windup 0.5 and inspired 1.25 give 1.6.
    /// </summary>
    public void SetSkillWindupDelay(Skill skill, GameManager GM) // when the char or enemy attacks, set this
    {
        actionDelayMax = battleTimer * skill.GetWindupDelay(GM, this) / CheckStatusEffect(StatusEffects.inspired, 0); // speed up battle guage instead
        if(type == CombatantType.Hero)
        {
            actionDelayMax *= GM.adventureMgr.secretMapSkillWindupNerf;
            if(ConvertToHero().passiveAbility.passiveType == HeroPassiveType.fasterSkillExecution)
            {
                actionDelayMax /= 1 + (float)ConvertToHero().passiveAbility.value;
            }
        }
        actionDelay = actionDelayMax;
    }

    /// <summary>
    /// Degenerates every status effect by tick, then removes the last effect in the list whose
    /// stacks reached 0 or below.
    /// </summary>
    public void StatusEffectTick(float tick)
    {
        StatusEffect toRemove = null;
        foreach(StatusEffect status in statusEffects)
        {
            status.DegenerateStack(tick);
            if(status.stacks <= 0)
            {
                toRemove = status;
            }
        }

        if(toRemove != null)
        {
            statusEffects.Remove(toRemove);
        }
    }

    /// <summary>
    /// Checks whether this hero may summon the given helper. An owned animal or turret may be
    /// boosted while it has been boosted fewer than 10 times, and a tent fewer than 5; at the cap
    /// the summon is refused. Owned banners and launchers always pass. If nothing of that type is
    /// owned, the answer depends on whether the player is under the combat helper limit.
    /// </summary>
    public bool SummonPossible(GameManager GM, CombatantType summonType)
    {
        switch(summonType)
        {
            case CombatantType.Animal:
                Animal animal = ConvertToHero().GetOwnedAnimal(GM.player);
                if(animal != null)
                {
                    if(animal.timesBoosted < 10)
                    {
                        return true;
                    }
                    return false;
                }
                break;
            case CombatantType.Banner:
                if(ConvertToHero().GetOwnedBanner(GM.player) != null) { return true; }
                break;
            case CombatantType.Launcher:
                if(ConvertToHero().GetOwnedLauncher(GM.player) != null) { return true; }
                break;
            case CombatantType.MedicTent:
                MedicalTent resTent = ConvertToHero().GetOwnedTent(GM.player);
                if(resTent != null)
                {
                    if(resTent.timesBoosted < 5)
                    {
                        return true;
                    }
                    return false;
                }
                break;
            case CombatantType.Turret:
                Turret turret = ConvertToHero().GetOwnedTurret(GM.player);
                if(turret != null)
                {
                    if(turret.timesBoosted < 10)
                    {
                        return true;
                    }
                    return false;
                }
                break;
        }
        if(GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers) { return true; }
        return false; // nothing was possible with the summon type we wanted
    }

    /// <summary>
    /// Only dead and fled count as out of combat.
    /// </summary>
    public bool StillInCombat()
    {
        switch(status)
        {
            case CombatStatus.dead:
            case CombatStatus.fled: return false;
            default: return true;
        }
    }

    /// <summary>
    /// Applies incoming damage in order. Amounts of 0 or less are ignored and attacks wear sleep
    /// down by one stack. Non-status damage consumes barrier, then come hero crit metrics,
    /// Protector halving and the Offshift talent. Hero damage metrics and the class 10 pet
    /// interception follow, then HP loss, death and enemy bookkeeping.
    /// </summary>
    public void TakeDamage(double damage, int crit, DamageSource damageSource, GameManager GM, Character damager = null)
    {
        if(damage <= 0) { return; }
        if(damageSource == DamageSource.attack)
        {
            StatusEffect sleep = GetStatusEffect(StatusEffects.sleep);
            if(sleep != null) // getting hit wears down sleep
            {
                sleep.ConsumeStack(1);
            }
        }

        if(damageSource != DamageSource.statusEffect)
        {
            // Barrier returns 1 when absent, so a value below 1 means it is present. Damage is
            // multiplied by it and one stack is used; for example, barrier 0.6 turns 50 into 30.
            float barrier = CheckStatusEffect(StatusEffects.barrier, 0);
            if(barrier < 1) // barrier consumed
            {
                damage *= barrier; // mitigate damage
                GetStatusEffect(StatusEffects.barrier).ConsumeStack(1); // consume 1 stack of barrier
                GetBattleSlot(GM.exploreUI).StatusTrigger(StatusEffects.barrier);
            }
        }


        Stat hp = GetStat(Stats.maxHP);
        if(type == CombatantType.Hero)
        {
            Hero hero = ConvertToHero();
            // Crit values of 3 or more count as crits for these metrics.
            if(crit >= 3) // if it was a crit of any kind
            {
                hero.GainRelicCharge(RelicChargeMode.critsReceived, 1, GM);
                hero.metrics.UpdateMetric(MetricType.critsTaken, 1);
                GM.player.metrics.UpdateMetric(MetricType.critsTaken, 1);
            }

            //Protector talents
            if(hero.currentClass.id == (int)HeroClassName.Protector && damageSource != DamageSource.statusEffect)
            {
                if(hero.currentClassData.PassiveProc(0, hero.currentClass)) // oath of duty, halfs dmg taken from attacks
                {
                    damage *= 0.5f;
                    hero.GetBattleSlot(GM.exploreUI).PassiveTrigger(hero.currentClassData, 0);
                }
            }

            // On a lethal hit, talent 7052 may negate it when no skill's cooldown exceeds what
            // SetCooldown returns with its third argument true. All cooldowns are then reset at
            // double length and no damage is taken.
            if(damage > hp.amountLeft)
            {
                // last hit
                // Check for offshift
                if(hero.GetTalent(7052).TalentRollSuccess(ConvertToHero(), 0))
                {
                    
                    bool gameoverman = true;
                    
                    foreach(Skill skill in hero.equippedSkills)
                    {
                        // check for cooldown on every skill
                        if(skill.coolDown > skill.SetCooldown(GM, hero, true))
                        {
                            gameoverman = false;
                        }
                    }

                    if(gameoverman)
                    {
                        GetBattleSlot(GM.exploreUI).TalentTrigger(114); // offshift game over man, gamove over
                        ResetAllCooldowns(GM, 2);
                        return; // done here.
                    }
                }
            }

            // Metrics record the damage before the pet check, so intercepted damage still counts
            // as taken.
            hero.metrics.UpdateMetric(MetricType.damageTaken, damage);
            hero.GainRelicCharge(RelicChargeMode.damageReceived, (float)damage, GM);
            GM.player.metrics.UpdateMetric(MetricType.damageTaken, damage);
            GM.adventureMgr.curMap?.metrics.UpdateMetric(MetricType.damageTaken, damage);

            // A class 10 hero with a pet of level 10 or less hands the lethal hit to the pet. The
            // pet's remaining duration absorbs it, and the pet dies if that duration is smaller.
            // Either way the hero takes no damage.
            if(damage > hp.amountLeft && hero.currentClass.id == 10) // the pet takes the killing blow
            {
                Animal pet = hero.GetOwnedAnimal(GM.player);
                if(pet != null && pet.level <= 10)
                {
                    if(pet.durationRemaining < damage)
                    {
                        pet.durationRemaining = 0;
                        pet.Die(GM, null);
                        GM.adventureMgr.ExploreMessage(pet.name + " stepped in front of the last attack meant for " + name + " and died!", null, 2);
                        return;
                    }
                    pet.durationRemaining -= (float)damage;
                    GM.adventureMgr.ExploreMessage(pet.name + " stepped in front of the last attack meant for " + name + " and took the damage instead!", null, 2);
                    return;
                }
            }
        }

        // Death is checked right after the HP update, so any hit that leaves 0 or less kills.
        hp.TakeDamage(damage);

        if(hp.amountLeft <= 0)
        {
            Die(GM, damager);
        }

        // Bestiary and relic updates run even after a lethal hit and use the damage left after
        // mitigation.
        if(type == CombatantType.Enemy)
        {
            if(damager != null && damager.type == CombatantType.Hero) {damager.ConvertToHero().GainRelicCharge(RelicChargeMode.damageDealt, (float)damage, GM);}
            GetKillInfo(GM).UpdateAfterHit(damage, this, crit);
        }
    }
}
