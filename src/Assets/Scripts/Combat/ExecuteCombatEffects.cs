/*
 * Resolves one combat effect coming from a skill, an item or a roamer against a list of
 * characters, and applies damage, buffs, statuses, delays, heals, resurrections, cooldown changes
 * or summoned helpers. ExececuteCombatEffect is the entry point: it settles the primary and splash
 * targets, builds a scaling factor (dmgBonus) from the effect's source, then branches on the
 * effect type. Damage-type effects call CalculateEffectDamage once per target, and that method
 * works out, displays and applies the damage. Skill effects first call CheckSkillDodge on each
 * opposing target. The two target lists are fields, so their state carries between calls until the
 * end-of-call reset.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class ExecuteCombatEffects : MonoBehaviour
{
    /// <summary>
    /// Every lookup goes through this manager (combat, exploreUI, player, adventureMgr, mystic and
    /// prestige managers), so it must be assigned before any method here runs.
    /// </summary>
    public GameManager GM;
    /// <summary>
    /// Primary targets of the effect being run. ExececuteCombatEffect builds it only when it is
    /// null, removes dodgers from it, may extend it, and nulls it at the end unless the effect
    /// carries its targets over.
    /// </summary>
    public List<Character> charTargetList = new List<Character>();
    /// <summary>
    /// Extra targets that take reduced damage, delay or status. It is filled only when a skill has
    /// exactly one primary target and its splash roll succeeds.
    /// </summary>
    public List<Character> splashTargetList = new List<Character>();

    /// <summary>
    /// Works out one hit from charSource on charTarget, applies it, and returns the amount.
    /// calculateOnly returns early only inside the skill branch, before the self-damage, element
    /// write and damage application, so the manual-counter path can learn the figure without
    /// hurting the hero.
    /// </summary>
    public double CalculateEffectDamage(Character charSource, Character charTarget, CombatEffect effect, double dmgBonus, ItemData itemData, SkillData skillData, bool calculateOnly = false)
    {
        double damage = 0;
        DamageSource dmgSource = DamageSource.regular;
        // 2 is the value that item and roamer damage keep. The skill branch replaces it with the
        // hit-strength roll, and the result flows into the damage modifier and into TakeDamage.
        int dmgType = 2;

        switch (effect.effectSource)
        {
            case EffectSource.skill:
                dmgSource = DamageSource.skill;
                // Rolled with the skill's damage type, so the same roll decides both the modifier
                // used in the damage formula and the hit kind passed on when damage is taken.
                dmgType = GM.combat.CheckForHitStrengthorMiss(charSource, charTarget, skillData.damageType, true);
                if (charSource.type == CombatantType.Hero)
                {
                    Hero hero = charSource.ConvertToHero();
                    // More than 6 targets counts as an area effect. A hero then multiplies
                    // dmgBonus by its AOE talent, its damageAOE rollup and its prestige upgrade,
                    // so 7 targets qualify and 6 do not.
                    if (effect.targets > 6) { dmgBonus *= hero.GetTalentBonus(GM, TalentConstants.eidAOEDamage) * charSource.GetCombatModRollup(GlobalModTypes.damageAOE, GM) * hero.GetPrestigeUpgrade(PrestigeUpgradeType.damageAOE).GetValue(); }
                    if (charTarget.type == CombatantType.Hero) { Debug.Log("Why is a hero attacking a hero????? Skill name is: " + skillData.skillName); }
                }
                else if (charSource.type == CombatantType.Enemy)
                {
                    // Enemy area attacks are divided by the target's defendAOE rollup. For
                    // example, a rollup of 1.25 turns a bonus of 2 into 1.6.
                    if (effect.targets > 6) { dmgBonus /= charTarget.GetCombatModRollup(GlobalModTypes.defendAOE, GM); }
                }

                Element tempe = skillData.element;
                // An overridden attack element replaces the skill's element for the modifier only.
                // The element shown later still comes from the skill.
                if (charSource.IsElementOverridden()) { tempe = charSource.GetAttackElement(); }
                // The product is bonus × roll × modifier × a uniform 0.95–1.05 jitter. For
                // example, a bonus of 1.5, a roll of 100 and a modifier of 1.2 give 180, which
                // lands between 171 and 189.
                damage = dmgBonus * GM.combat.CalculateDamageRoll(charSource, charTarget, skillData.damageType) * GM.combat.CalculateDamageModifier(charSource, charTarget, skillData.damageType, DamageSource.skill, tempe, dmgType, SkillType.technique) * CustomFunx.GetRandomNumber(0.95, 1.05);

                if (charTarget.type == CombatantType.Hero)
                {
                    Hero heroTarget = charTarget.ConvertToHero();
                    Talent counterTalent = heroTarget.GetTalent(TalentConstants.eidCounter);
                    // A hero target with a successful counter roll cuts the damage by the talent
                    // fraction. It then passes the skill's cooldown scaled by that fraction and
                    // negated to the attacker's equipped skill and to the hero's slot. For
                    // example, with a fraction of 0.3, 200 damage becomes 140 and a cooldown of 10
                    // is passed as -3.
                    if (counterTalent.TalentRollSuccess(heroTarget, 0))
                    {
                        double reductionB = heroTarget.GetTalentBonus(GM, TalentConstants.eidCounter, 1);
                        double reduction = damage * reductionB;
                        damage -= reduction;
                        charSource.GetEquippedSkill(skillData.id).Cooldown(skillData.cooldown * (float)reductionB * -1f, heroTarget);
                        heroTarget.GetBattleSlot(GM.exploreUI).CooldownSkill(skillData.cooldown * (float)reductionB * -1f);
                        heroTarget.GetBattleSlot(GM.exploreUI).TalentTrigger(counterTalent.id);
                    }
                }
                else if (charTarget.type == CombatantType.Enemy)
                {
                    Enemy enemyTarget = charTarget.ConvertToEnemy();

                    if (skillData.id == SkillConstants.techCraftyDamageFromHammer && enemyTarget.enemyData.family != EnemyFamily.Undead)
                    {
                        // Against anything that is not Undead, this skill's damage is multiplied
                        // by 1/baseEffect, so a baseEffect of 4 leaves a quarter.
                        damage *= 1 / effect.baseEffect;
                    }
                    // The oil can skill deals four times its damage to Mech-family enemies and
                    // normal damage to everything else.
                    if (skillData.id == SkillConstants.techOilCan && enemyTarget.enemyData.family == EnemyFamily.Mech) { damage *= 4; }
                }

                // Everything after this return happens only for real hits. That includes the
                // danger blade backlash and the write of the skill element onto the effect.
                if (calculateOnly) { return damage; } //Do this afterwards so that this can be used for getting numbers accruately for the counter talent

                if (skillData.id == SkillConstants.techDangerBlade) //You at incredible risk for more damage. 
                {
                    // The roll runs from 0 to 1 + target luck/1000 and backfires at 0.25 or below.
                    // At luck 0 that is a 25% chance; at luck 500 the range is 0–1.5, so the
                    // chance is about 16.7%.
                    if (CustomFunx.GetRandomNumber(0, 1 + (charTarget.GetEffectiveStat(Stats.luck, GM) / 1000)) <= 0.25)
                    {
                        double ddmg = damage * 0.05;
                        // Backlash is 5% of the damage, capped at a tenth of the user's max HP.
                        // For example, 4000 damage against a max HP of 1000 gives 200, which is
                        // capped to 100. The user also gains a burn.
                        if (ddmg > charSource.GetStat(Stats.maxHP).calculatedValue / 10) { ddmg = charSource.GetStat(Stats.maxHP).calculatedValue / 10; }
                        charSource.TakeDamage(ddmg, 2, DamageSource.skill, GM, charSource);
                        charSource.GetBattleSlot(GM.exploreUI).Damaged(ddmg, skillData.element);
                        charSource.ApplyStatusEffect(StatusEffects.burn, 1, 0.5f, 0, GM);
                    }
                }
                // Written onto the effect object itself, so the element stays set after this call
                // and is what the damage display below uses.
                effect.element = skillData.element;
                break;

            case EffectSource.item:
                dmgSource = DamageSource.item;

                // One random factor from 0.925 to 1.075 scales both candidate amounts, so they
                // move together.
                double randomLoss = CustomFunx.GetRandomNumber(0.925, 1.075);
                // percentageDamage is baseEffect2 plus a hundredth of the user's aptitude, times
                // the random factor and the bonus. For example, a baseEffect2 of 50 with aptitude
                // 200 gives 52 before the random factor and bonus.
                double percentageDamage = (effect.baseEffect2 + (charSource.GetEffectiveStat(Stats.aptitude, GM)) / 100) * randomLoss * dmgBonus;
                // flatDamage is baseEffect times the target's max HP. For example, 0.1 × 1000
                // gives 100 before the random factor and bonus.
                double flatDamage = effect.baseEffect * charTarget.GetStat(Stats.maxHP).calculatedValue * randomLoss * dmgBonus;

                // Minibosses, bosses and minions halve percentageDamage and cut flatDamage to 15%,
                // 10% and 20% respectively, and other enemy types are untouched. For a boss, 52
                // and 100 become 26 and 10.
                switch (charTarget.enemyType)
                {
                    case EnemyType.miniboss:
                        percentageDamage *= 0.5;
                        flatDamage *= 0.15;
                        break;
                    case EnemyType.boss:
                        percentageDamage *= 0.5;
                        flatDamage *= 0.1;
                        break;
                    case EnemyType.minion:
                        percentageDamage *= 0.5;
                        flatDamage *= 0.2;
                        break;
                }
                damage = flatDamage;
                // The larger of the two candidates is used, so in the boss example the damage is
                // 26.
                if (percentageDamage > flatDamage) { damage = percentageDamage; }
                // The item path converts the source to a hero for its metric, and then credits the
                // same amount to the player's totals as well.
                charSource.ConvertToHero().metrics.UpdateMetric(MetricType.itemDamage, damage);
                GM.player.metrics.UpdateMetric(MetricType.itemDamage, damage);
                break;

            case EffectSource.roamer:
                dmgSource = DamageSource.roamer;
                // Roamer damage is a plain physical roll times the bonus, with no modifier, jitter
                // or counter checks.
                damage = GM.combat.CalculateDamageRoll(charSource, charTarget, DamageType.physical) * dmgBonus;
                break;
        }

        //Inflict Damage
        if (effect.effectType != CombatEffectType.bomb) //bomb assigns damage via blast animation
        {
            // Bombs skip the number display and the DealtDamage credit here because the caller
            // plays Explode with the amount instead. TakeDamage below still runs for them.
            GM.exploreUI.DamageCharacter(charTarget, damage, 2, effect.element);
            if (charSource.type == CombatantType.Hero) { charSource.ConvertToHero().DealtDamage(GM, damage); }
        }

        charTarget.TakeDamage(damage, dmgType, dmgSource, GM, charSource);
        // A kill is credited only to hero sources, and only when the target's status reads dead
        // after this hit.
        if (charTarget.status == CombatStatus.dead)
        {
            if (charSource.type == CombatantType.Hero) { charSource.ConvertToHero().metrics.UpdateMetric(MetricType.kills, 1); }
        }

        // Reports the hit to the active battle, so an active event with a battle must exist
        // whenever damage is dealt.
        GM.adventureMgr.activeEvent.battle.BattleDamageInflicted(charTarget, damage);
        return damage;
    }
    /// <summary>
    /// Returns true when the character avoids the skill. A null character or null data counts as no
    /// dodge.
    /// </summary>
    public bool CheckSkillDodge(Character character, SkillData data)
    {
        if (character == null) { return false; }
        if (data == null) { return false; }

        // The base chance comes from the dodge combat chance for the skill's damage type.
        // Defending raises it by 10% and waiting by 25%, so a base of 0.2 becomes 0.22 or 0.25.
        float chanceToDodge = character.CalcCombatChance(GlobalModTypes.chanceDodge, GM, true, data.damageType);
        //Dodge Chance Equation
        if (character.status == CombatStatus.defending) { chanceToDodge *= 1.1f; }
        else if (character.status == CombatStatus.waiting) { chanceToDodge *= 1.25f; }

        // Sleep and unbalanced each contribute a multiplier taken from CheckStatusEffect with a
        // fallback argument of 1.
        chanceToDodge *= character.CheckStatusEffect(StatusEffects.sleep, 1);
        chanceToDodge *= character.CheckStatusEffect(StatusEffects.unbalanced, 1);

        if (character.type == CombatantType.Hero)
        {
            Hero hero = character.ConvertToHero();
            // Heroes scale the chance by their dodge talent, using bonus index 1 against spells
            // and index 0 against every other skill type. The result is then compared to a uniform
            // roll from 0 to 1.
            if (data.skillType == SkillType.spell) { chanceToDodge *= (float)hero.GetTalentBonus(GM, TalentConstants.eidDodge, 1); }
            else { chanceToDodge *= (float)hero.GetTalentBonus(GM, TalentConstants.eidDodge, 0); }
        }
        //Skill Dodge 
        if (CustomFunx.GetRandomNumber(0, 1) < chanceToDodge) { return true; }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Resolves one effect use in a fixed order: first the targets and splash, then dmgBonus by
    /// source, then the behaviour by effect type, and last the target-list reset.
    /// </summary>
    public void ExececuteCombatEffect(Character character, CombatEffect effect, ItemData itemData = null, SkillData skillData = null)
    {
        // Placeholders stand in for missing arguments so later member access does not hit null. A
        // skill id of 0 acts as "no skill" in every later check.
        if (character == null) { character = new Character(CombatantType.None); }
        Hero hero = character.ConvertToHero();
        // For non-hero users this blank Hero is what hero-only lookups (talents, passives, owned
        // tent or turret) run against.
        if (hero == null) { hero = new Hero(); }
        if (skillData == null) { skillData = new SkillData(0); }

        double dmgBonus = 1;
        // summonMod is changed only on the item path, where it lengthens buff durations.
        // Everywhere else it stays 1.
        double summonMod = 1;

        // Both this return and the later early returns leave the method before the end-of-call
        // reset, so the target list keeps its current contents.
        if (GM.combat.rewardsTimerLeft > 0) { return; } //if reward timer has started, don't execute combat effects

        // A list already present, such as one carried over from the previous effect, is used as it
        // stands instead of being rebuilt.
        if (charTargetList == null) { charTargetList = GM.combat.BuildTargetList(character, effect.effectTargetType, effect.targets); }
        if (skillData.id != 0)
        {
            // Splash only applies to single-target skills. No targets ends the call, and two or
            // more targets clear the splash list.
            int cnt = charTargetList.Count;
            switch (cnt)
            {
                case 0:
                    return;
                case 1:
                    if (skillData.splashChance <= 0)
                    {
                        splashTargetList.Clear();
                        break;
                    }
                    // The chance is the skill's splash chance times the square root of 1 plus the
                    // user's splashChance. For example, 0.3 with a user value of 0.44 gives 0.3 ×
                    // 1.2 = 0.36.
                    float chance = skillData.splashChance * Mathf.Sqrt(1 + character.splashChance);
                    if (CustomFunx.GetRandomNumber(0, 1) < chance)
                    {
                        // On a hit, the splash targets are gathered around the single primary
                        // target.
                        splashTargetList = GM.combat.GetSplashTargetList(charTargetList[0]);
                        break;
                    }
                    break;
                default:
                    splashTargetList.Clear();
                    break;
            }
        }
        else { splashTargetList.Clear(); }
        //Determines how CombatEffect scales based on where it comes from
        switch (effect.effectSource)
        {
            case EffectSource.skill:

                // Dodgers are collected first and removed afterwards because removing from
                // charTargetList inside its own foreach would throw. Only targets whose type
                // differs from the user's roll a dodge.
                List<Character> missedTargets = new List<Character>();
                foreach (Character target in charTargetList)
                {
                    if (character != null && target != null)
                    {
                        if (target.type != character.type) //Friendlies never miss
                        {
                            if (CheckSkillDodge(target, skillData)) { missedTargets.Add(target); }
                        }
                    }
                }
                foreach (Character c in missedTargets)
                {
                    c.GetBattleSlot(GM.exploreUI).Dodged();
                    charTargetList.Remove(c);
                }

                // If every target dodged, the effect does nothing further, and the skill branch's
                // bonus work is skipped.
                if (charTargetList.Count == 0) { return; }

                if (skillData.id == SkillConstants.techNuclearHolocaust)
                {
                    // The roll is uniform over 0 to 1 + sqrt(luck)/100. At luck 0 the chances are
                    // 0.5% for four extra heroes, 1.5% for three, 6% for two and 12% for one. At
                    // luck 10000 the range doubles, so each chance halves.
                    float chanceToGetMoreVictims = UnityEngine.Random.Range(0, 1 + (float)(System.Math.Sqrt(character.GetEffectiveStat(Stats.luck, GM)) / 100));

                    if (chanceToGetMoreVictims < 0.005f) { charTargetList = GM.combat.AddHeroesToTargetList(charTargetList, 4); }
                    else if (chanceToGetMoreVictims < 0.02f) { charTargetList = GM.combat.AddHeroesToTargetList(charTargetList, 3); }
                    else if (chanceToGetMoreVictims < 0.080f) { charTargetList = GM.combat.AddHeroesToTargetList(charTargetList, 2); }
                    else if (chanceToGetMoreVictims < 0.2f) { charTargetList = GM.combat.AddHeroesToTargetList(charTargetList, 1); }
                }

                GlobalModTypes modEle = CustomFunx.ConvertElementToGlobalModDamage(effect.element);

                // Element property, buff and global buff bonuses are combined additively around 1.
                // Values of 1.2 and 1.1 give 1.3, not 1.32.
                double magnitude = 1;
                magnitude += character.GetPropertyValue(modEle) - 1;
                magnitude += character.GetBuffValue(modEle) - 1;
                //User's skill damage mod
                dmgBonus *= character.GetCombatModRollup(GlobalModTypes.damageSkill, GM);

                if (character.type == CombatantType.Hero)
                {
                    // Hero skill damage multiplies in two talents, the mystic nerf, and a prestige
                    // bonus from stored skill levels. Convert.ToInt32 rounds that metric to the
                    // nearest integer, with halves going to even.
                    dmgBonus *= hero.GetTalentBonus(GM, TalentConstants.eidDamageSkillBonus) * hero.GetTalentBonus(GM, TalentConstants.eidDamageSkillEleBonus) * GM.mysticMgr.GetNerf(AdjusterType.skillXp) * GM.presitgeMgr.DeterminePointBonusFromLevels("skill", System.Convert.ToInt32(hero.metrics.GetMetricValue(MetricType.storedSkillLevels)));

                    if (character.pendingSkill != null) { dmgBonus *= character.pendingSkill.GetPowerMult(); }

                    // This passive is added rather than multiplied. Because it comes before the
                    // magnitude step, the magnitude still scales it: 1.5 + 0.2 with magnitude 1.3
                    // gives 2.21.
                    if (hero.passiveAbility.passiveType == HeroPassiveType.effectiveSkills) { dmgBonus += hero.passiveAbility.value; }

                    magnitude += GM.player.GetGlobalHeroBuffValue(modEle) - 1;
                }
                else if (character.type == CombatantType.Enemy)
                {
                    if (character.enemyType == EnemyType.boss || character.enemyType == EnemyType.miniboss)
                    {
                        // Against boss and miniboss users, the battle heroes' rolled-up talent
                        // divides the enemy's skill bonus.
                        double ss = GM.player.TalentBonusRollUp(GM, GM.adventureMgr.activeEvent.battle.battleHeroes, TalentConstants.eidReduceEnemySkillDamageModForStats, 0, 1);
                        dmgBonus /= ss;
                    }
                    magnitude += GM.player.GetGlobalEnemyBuffValue(modEle) - 1;
                }

                dmgBonus *= magnitude;
                break;

            case EffectSource.item:
                // Items replace dmgBonus with the itemEffectiveness rollup rather than scaling the
                // starting value of 1.
                dmgBonus = character.GetCombatModRollup(GlobalModTypes.itemEffectiveness, GM);
                summonMod = character.GetCombatModRollup(GlobalModTypes.itemDuration, GM);
                // Class id 4 multiplies in its first passive bonus.
                if (hero.currentClassID == 4)
                {
                    dmgBonus *= hero.currentClassData.GetPassiveBonus(0, hero.currentClass, hero); ;
                }
                dmgBonus *= GM.player.TalentBonusRollUp(GM, GM.adventureMgr.adventureParty.heroes, TalentConstants.eidItemBasicFlatMult, 0);
                // The utility stance adds 20% and the moreItemEffect passive adds its value. For
                // example, 1.5 × 1.2 × (1 + 0.1) gives 1.98.
                if (hero.currentBattleStance == (int)BattleStance.utility) { dmgBonus *= 1.2; }
                if (hero.passiveAbility.passiveType == HeroPassiveType.moreItemEffect) { dmgBonus *= (1 + hero.passiveAbility.value); }
                break;

            case EffectSource.roamer:
                // Roamer effects take the global roamerBoost value as their whole bonus.
                dmgBonus = GM.GetGlobalModValue(GlobalModTypes.roamerBoost);
                break;
        }
        
        switch (effect.effectType)
        {
            case CombatEffectType.buff:
                // A missing buff only logs the ids and applies nothing.
                if (effect.buff == null)
                {
                    Debug.Log("Buff was null");
                    if (skillData != null) { Debug.Log("Skill data: " + skillData.id.ToString()); }
                    if (itemData != null) { Debug.Log("Item data " + itemData.id.ToString()); }
                }
                else
                {
                    double bmod = effect.buff.modAmount;
                    // Only the part above 1 is scaled. For example, 1.2 with a bonus of 1.5
                    // becomes 1 + 0.2 × 1.5 = 1.3. Amounts of 1 or less go through FlipValue.
                    if (bmod > 1) { bmod = ((bmod - 1) * dmgBonus) + 1; }
                    else { bmod = CustomFunx.FlipValue(bmod, dmgBonus); }

                    // Items usable anywhere put the buff on the player as a whole rather than on
                    // characters, passing whether the effect targets allies.
                    if (effect.effectSource == EffectSource.item && itemData.itemUseScope == ItemUseScope.any)
                    {
                        Buff buffAdd = effect.buff.DuplicateBuff();
                        if (CustomFunx.IsMiasma(effect.buff.buff)) //MIASMA exception
                        {
                            // Miasma buffs stretch their battle count and keep their original
                            // modAmount. For example, 2 battles with a summonMod of 1.5 gives
                            // floor(3 × 1.5) = 4, and the timed duration scales by dmgBonus.
                            buffAdd.battlesRemaining = Convert.ToInt32(Math.Floor((buffAdd.battlesRemaining + 1) * summonMod)); //battle duration only, stacks on the same buff
                            buffAdd.buffDuration *= (float)dmgBonus;
                        }
                        else
                        {
                            // Other buffs take the bmod strength and a duration boost from
                            // summonMod.
                            buffAdd.BoostDuration((float)summonMod, 0); //lengthens any potential buff, stacks up
                            buffAdd.modAmount = bmod;
                        }
                        if (effect.effectTargetType == TargetType.ally) { GM.player.AddBuff(buffAdd, true, GM); }
                        else { GM.player.AddBuff(buffAdd, false, GM); }
                    }
                    else
                    {
                        // Each live target gets its own DuplicateBuff result with the boosted
                        // duration and bmod. buffcnt counts how many were placed.
                        int buffcnt = 0;
                        foreach (Character tar in charTargetList)
                        {
                            if (tar != null) { if (tar.status != CombatStatus.dead && tar.status != CombatStatus.fled)
                                {
                                    Buff addbuff = effect.buff.DuplicateBuff();
                                    addbuff.BoostDuration((float)summonMod);
                                    addbuff.modAmount = bmod;
                                    tar.AddBuff(addbuff, GM);
                                    buffcnt++;
                                }
                            }
                        }
                        if (character.type == CombatantType.Hero)
                        {
                            hero = character.ConvertToHero();
                            hero.metrics.UpdateMetric(MetricType.buffsGiven, buffcnt);
                            // The relic charge is one per cast, however many targets received the
                            // buff.
                            hero.GainRelicCharge(RelicChargeMode.buffsGiven, 1, GM);
                            GM.player.metrics.UpdateMetric(MetricType.buffsGiven, buffcnt);
                        }
                    }
                }
                break;

            case CombatEffectType.cleanseNegStatus:
                #region cleanse
                // Strength is baseEffect times the bonus. baseEffect2 is rounded to an int, with
                // halves going to even, so 2.5 becomes 2. The final false selects negative
                // statuses, and the positive case below passes true.
                float cleanLevel = (float)effect.baseEffect * (float)dmgBonus;
                foreach (Character target in charTargetList)
                {
                    if (target != null) { if (target.status != CombatStatus.dead && target.status != CombatStatus.fled) { target.CleanseStatus(GM, cleanLevel, System.Convert.ToInt32(effect.baseEffect2), false); } }
                }
                #endregion
                break;

            case CombatEffectType.cleansePosStatus:
                #region cleanse positive statuses
                float clean2Level = (float)effect.baseEffect * (float)dmgBonus;
                foreach (Character target in charTargetList)
                {
                    if (target != null) { if (target.status != CombatStatus.dead && target.status != CombatStatus.fled) { target.CleanseStatus(GM, clean2Level, System.Convert.ToInt32(effect.baseEffect2), true); } }
                }
                #endregion
                break;

            case CombatEffectType.bomb:
            case CombatEffectType.damage:
            case CombatEffectType.drain:
            case CombatEffectType.syphonRez:

                #region damage
                // Collects the damage from primary and splash hits so that drain and syphonRez can
                // scale from it.
                double totalDmg = 0;

                foreach (Character target in charTargetList)
                {
                    if (target != null) { if (target.status != CombatStatus.dead && target.status != CombatStatus.fled)
                        {
                            if (target.type == CombatantType.Enemy)
                            {
                                // && binds tighter than ||, so the target is skipped when a
                                // butt-kick skill meets an enemy without hasButt, or when a roamer
                                // effect meets a rare enemy.
                                if ((skillData.id == SkillConstants.techSpeedyButt || skillData.id == SkillConstants.techZestyButtKick || skillData.id == SkillConstants.techCleaner) && !target.ConvertToEnemy().enemyData.hasButt || target.ConvertToEnemy().enemyData.enemyType == EnemyType.rare && effect.effectSource == EffectSource.roamer ) { continue; }
                                if (character.type == CombatantType.Hero)
                                {
                                    Hero helper = character.ConvertToHero();
                                    if (helper.currentClass.id == PlayerClassConstants.classIDMidgetWrestler && target.ConvertToEnemy().enemyData.hasButt)
                                    {
                                        // The classIDMidgetWrestler class multiplies dmgBonus by
                                        // its first passive bonus against enemies with hasButt.
                                        dmgBonus *= helper.currentClassData.GetPassiveBonus(0, helper.currentClass, helper);
                                    }
                                }
                            }
                            // For bombs, the shared dmgBonus is multiplied by the effect's
                            // baseEffect before the damage call.
                            if (effect.effectType == CombatEffectType.bomb) { dmgBonus *= effect.baseEffect; }
                            if (character.type != CombatantType.Hero && target.type == CombatantType.Hero)
                            {
                                Hero targetHero = target.ConvertToHero();
                                Talent counterTalent = targetHero.GetTalent(TalentConstants.eidManualCounter);
                                // A non-hero attacking a hero with a successful manual counter
                                // turns the hit back on the attacker. calculateOnly keeps skill
                                // damage off the hero, and continue skips the normal hit for that
                                // target.
                                if (counterTalent.TalentRollSuccess(targetHero, 0))
                                {
                                    double damageReturned = CalculateEffectDamage(character, targetHero, effect, dmgBonus, itemData, skillData, true);
                                    character.TakeDamage(damageReturned, 2, DamageSource.skill, GM, character);
                                    character.GetBattleSlot(GM.exploreUI).Damaged(damageReturned, skillData.element);

                                    targetHero.GetBattleSlot(GM.exploreUI).TalentTrigger(counterTalent.id);
                                    continue;
                                }
                            }
                            double dmgOutput = CalculateEffectDamage(character, target, effect, dmgBonus, itemData, skillData);

                            // The blast animation is given the amount here because
                            // CalculateEffectDamage skipped the display for bombs.
                            if (effect.effectType == CombatEffectType.bomb) { target.GetBattleSlot(GM.exploreUI).Explode(dmgOutput); }

                            totalDmg += dmgOutput;
                        }
                    }
                }
                foreach (Character target in splashTargetList)
                {
                    //Splash damage is added to total damage output for potential drains
                    //Splash Mod is square-rooted so most of the multipliers stay equivalent but don't get huge.
                    float smod = skillData.splashPercent * (float)Math.Sqrt(character.GetCombatModRollup(GlobalModTypes.damageSplash, GM) * dmgBonus);
                    double dmgOutput = CalculateEffectDamage(character, target, effect, smod, itemData, skillData);

                    totalDmg += dmgOutput;
                }
                if (effect.effectType == CombatEffectType.drain && totalDmg > 0) 
                {
                    // Drain heals the user for a quarter of all damage dealt, splash included, so
                    // 400 damage heals 100.
                    GM.exploreUI.HealCharacter(character, totalDmg * 0.25);
                    character.RestoreHP(totalDmg * .25, GM);
                }
                else if (effect.effectType == CombatEffectType.syphonRez && totalDmg > 0)
                {
                    // syphonRez revives one dead enemy, if any exists, at level 1.5 and sets its
                    // max HP to half the damage dealt.
                    Enemy target = GM.combat.GetDeadEnemy();
                    if (target != null)
                    {
                        target.Ressurect(GM, 1.5f);
                        target.GetStat(Stats.maxHP).SetToValue(totalDmg * .5);
                    }
                }
                // Runs after every damage-type effect so that a battle ended by this hit is
                // noticed straight away.
                GM.combat.CheckForCombatEnd();
                break;
                #endregion

            case CombatEffectType.delay:
                #region delay
                foreach (Character target in charTargetList)
                {
                    if (target != null) { if (target.status != CombatStatus.dead && target.status != CombatStatus.fled)
                        {
                            //canx check
                            if (target.status != CombatStatus.recovery && target.CheckCancelAction(0.05f, 1, character.GetEffectiveStat(Stats.perception, GM), character.GetEffectiveStat(Stats.luck, GM), GM)) { target.GetBattleSlot(GM.exploreUI).Canx(); }
                            else
                            {
                                double mod = effect.baseEffect;
                                double affinity = target.GetElementalAffinity(effect.element).GetEffectiveValue();
                                // Delay is baseEffect divided by the target's elemental affinity,
                                // then scaled by the bonus. For example, 2 / 1.25 × 1.5 gives 2.4.
                                // DelayAction returns the amount actually used, and that is what
                                // gets displayed.
                                mod /= affinity;

                                mod = target.DelayAction(mod * dmgBonus, character.GetEffectiveStat(Stats.mulletude, GM), GM);
                                GM.exploreUI.DelayCharacter(target, (float)mod);
                            }
                        }
                    }
                }
                foreach (Character target in splashTargetList)
                {
                    if (target != null) { if (target.status != CombatStatus.dead && target.status != CombatStatus.fled)
                        {
                            // Splash delay skips the cancel check and affinity. It uses baseEffect
                            // × splashPercent × sqrt(bonus), so 2 × 0.5 × 1.5 gives 1.5.
                            double mod = effect.baseEffect * skillData.splashPercent * Math.Sqrt(dmgBonus);
                            mod = target.DelayAction(mod, character.GetEffectiveStat(Stats.mulletude, GM), GM);
                            GM.exploreUI.DelayCharacter(target, (float)mod);
                        }
                    }
                }
                break;
            #endregion delay

            case CombatEffectType.flee:
                #region enemy flee
                //Running from battle
                if (character.type == CombatantType.Enemy)
                {
                    // Only enemy users flee, and a flee effect on any other user does nothing.
                    character.GetBattleSlot(GM.exploreUI).Flee();
                }
                break;
            #endregion

            case CombatEffectType.heal:
                #region heal
                // Heal uses the larger of a flat amount (baseEffect2 × bonus) and a share of max
                // HP (baseEffect × maxHP × bonus). For example, with a max HP of 800, 0.1, 50 and
                // a bonus of 1.2, the candidates are 96 and 60, so 96 is used.
                double healLevel = effect.baseEffect2 * dmgBonus;
                foreach (Character target in charTargetList)
                {
                    if (target.status != CombatStatus.dead && target.status != CombatStatus.fled)
                    {
                        double percentHeal = effect.baseEffect * target.GetStat(Stats.maxHP).calculatedValue * dmgBonus;
                        double healAmount;
                        if (percentHeal > healLevel) { healAmount = percentHeal; } else { healAmount = healLevel; }
                        // RestoreHP returns the amount actually restored, and nothing is shown
                        // when it is 0.
                        healAmount = target.RestoreHP(healAmount, GM);
                        if (healAmount > 0) { GM.exploreUI.HealCharacter(target, healAmount); }
                    }
                }
                break;
            #endregion

            case CombatEffectType.inflictStatus:
                #region inflict status
                // One roll against baseEffect2 decides the whole cast, so a value of 0.6 applies
                // to all targets or to none, 60% of the time.
                if (CustomFunx.GetRandomNumber(0, 1) <= effect.baseEffect2) //inflict check
                {

                    int givenDebuffs = 0;
                    double mulletude = character.GetEffectiveStat(Stats.mulletude, GM);

                    if (effect.statusEffToApply != StatusEffects.none)
                    {
                        // Stacks start at baseEffect times the bonus and are then adjusted inside
                        // the loop for skill sources.
                        float stacks = (float)effect.baseEffect * (float)dmgBonus;
                        foreach (Character target in charTargetList)
                        {
                            if (target != null) { if (target.status != CombatStatus.dead && target.status != CombatStatus.fled)
                                {
                                    if (character.type == CombatantType.Hero) { givenDebuffs++; }
                                    // Non-enemies always qualify. Enemies are excluded for skill
                                    // id 152 without hasButt, for the cleaner skill with hasButt,
                                    // and for rare enemies hit by roamer effects.
                                    if (target.type != CombatantType.Enemy || ((skillData.id != 152 || target.ConvertToEnemy().enemyData.hasButt) && (skillData.id != SkillConstants.techCleaner || !target.ConvertToEnemy().enemyData.hasButt) && (target.ConvertToEnemy().enemyData.enemyType != EnemyType.rare || effect.effectSource != EffectSource.roamer)))
                                    {
                                        // Mulletude adjustment
                                        if (effect.effectSource == EffectSource.skill)
                                        {
                                            double affinity = 1;

                                            if (!CustomFunx.IsStatusPositive(effect.statusEffToApply))
                                            {
                                                if (character.type == CombatantType.Hero)
                                                {
                                                    // Hero users applying a negative status scale stacks
                                                    // by their talent. Against bosses and minibosses,
                                                    // mulletude is multiplied by the square of the
                                                    // heroes' rolled-up talent.
                                                    stacks *= (float)hero.GetTalentBonus(GM, TalentConstants.eidSkillInflictNegBonusAmt);
                                                    if (target.enemyType == EnemyType.boss || target.enemyType == EnemyType.miniboss)
                                                    {
                                                        mulletude *= Math.Pow(GM.player.TalentBonusRollUp(GM, GM.adventureMgr.activeEvent.battle.battleHeroes, TalentConstants.eidReduceBossStatusMulletudebyStats, 0), 2);
                                                    }
                                                }
                                                affinity = target.GetElementalAffinity(skillData.element).GetEffectiveValue();
                                                // Stacks are divided by the target's affinity to the
                                                // skill element, so an affinity of 2 halves them.
                                                stacks /= (float)affinity;
                                            }
                                            
                                            // This skill ignores all scaling and applies a random
                                            // 0.5 to 2 stacks.
                                            if (skillData.id == SkillConstants.techFree) { stacks = (float)CustomFunx.GetRandomNumber(.5, 2); }
                                        }
                                        target.ApplyStatusEffect(effect.statusEffToApply, 1, stacks, mulletude, GM);
                                    }
                                }
                            }
                        }

                        foreach (Character target in splashTargetList)
                        {
                            // Splash status lands with a chance of splashChance divided by
                            // affinity, so 0.3 against 1.5 gives 0.2. It uses stacks to the power
                            // 0.9, so 4 becomes about 3.48.
                            float canApply = skillData.splashChance / target.GetElementalAffinity(skillData.element).GetEffectiveValue();
                            if (CustomFunx.GetRandomNumber(0, 1) <= canApply)
                            {
                                target.ApplyStatusEffect(effect.statusEffToApply, 1, Mathf.Pow(stacks, .9f), mulletude, GM);
                                if (character.type == CombatantType.Hero) { givenDebuffs++; }
                            }
                        }
                        // The relic charge is one per cast, while the metrics add the full count
                        // of statuses given.
                        if (givenDebuffs > 0)
                        {
                            hero = character.ConvertToHero();
                            if (hero != null)
                            {
                                hero.metrics.UpdateMetric(MetricType.statusEffectsGiven, givenDebuffs);
                                hero.GainRelicCharge(RelicChargeMode.statusGiven, 1, GM);
                            }
                            GM.player.metrics.UpdateMetric(MetricType.statusEffectsGiven, givenDebuffs);
                        }
                    }
                }
                break;
            #endregion inflict status

            case CombatEffectType.instakill:
                #region instakill
                // The kill chance is baseEffect times sqrt(bonus), so 0.1 with a bonus of 2.25
                // gives 0.15.
                double iLevel = effect.baseEffect * Math.Sqrt(dmgBonus);
                foreach (Character target in charTargetList)
                {
                    // Only normal enemies can be instakilled, plus any non-enemy target. Skill id
                    // 150 further requires hasButt.
                    if (target.type != CombatantType.Enemy || (target.ConvertToEnemy().enemyType == EnemyType.normal && (skillData.id != 150 || target.ConvertToEnemy().enemyData.hasButt)))
                    {
                        if (CustomFunx.GetRandomNumber(0, 1) < iLevel)
                        {
                            target.Die(GM, character);
                            target.GetBattleSlot(GM.exploreUI).Dead();
                        }
                    }
                }
                break;
            #endregion

            case CombatEffectType.itemCooldown:
                #region item cooldown
                foreach (Character target in charTargetList)
                {
                    // Each target is converted to a hero, so this effect expects hero targets. The
                    // reduction is baseEffect times the bonus.
                    target.ConvertToHero().ReduceItemCooldownTimer(GM, (float)(effect.baseEffect * dmgBonus));
                    target.GetBattleSlot(GM.exploreUI).CooldownItem();
                }
                break;
            #endregion

            case CombatEffectType.itemUseFree:
                #region free item ue
                // The combat manager picks the item, and nothing happens when it returns null.
                Item itemToUse = GM.combat.GetItemToUse();
                if (itemToUse != null)
                {
                    GM.combat.useItem.UseItemInBattle(character, itemToUse.id, false, true);
                }
                break;
                #endregion

            case CombatEffectType.resurrect:
                #region resurrect
                foreach (Character target in charTargetList)
                {
                    // A target with deaths recorded has its count lowered by one before the
                    // revive.
                    if (target.deathCount > 0) { target.deathCount--; }
                    // A larger bonus shrinks the amount above 1. For example, a baseEffect of 1.5
                    // with a bonus of 4 gives 0.5 / 2 + 1 = 1.25.
                    double ressLevel = (effect.baseEffect - 1) / Math.Sqrt(dmgBonus) + 1;
                    target.Ressurect(GM, (float)ressLevel);
                    target.GetBattleSlot(GM.exploreUI).Rez();
                }
                break;
            #endregion

            case CombatEffectType.rezCount:
                #region lower rez count
                // Each living target has a chance of baseEffect × sqrt(bonus) to lose one recorded
                // death.
                double rcLevel = effect.baseEffect * Math.Sqrt(dmgBonus);
                foreach (Character target in charTargetList)
                {
                    if (target.status != CombatStatus.dead)
                    {
                        if (CustomFunx.GetRandomNumber(0, 1) < rcLevel)
                        {
                            target.ReduceDeathCount(1);
                            target.GetBattleSlot(GM.exploreUI).ReduceRezCount();
                        }
                    }
                }
                break;
            #endregion

            case CombatEffectType.rezTimer:
                #region lower rez timer
                // Every target has its revive timer cut by baseEffect × sqrt(bonus), whether or
                // not it is dead.
                double rtLevel = effect.baseEffect * Math.Sqrt(dmgBonus);
                foreach (Character target in charTargetList)
                {
                    target.ReduceRezTimer((float)rtLevel);
                    target.GetBattleSlot(GM.exploreUI).ReduceRezTimer();
                }
                break;
            #endregion

            case CombatEffectType.skillCooldown:
                #region skill cooldown
                float cdpMax = 0;
                // Items pass baseEffect2 as the max amount and every other source passes 0.
                // baseEffect is always the low amount, and dmgBonus plays no part here.
                float cdpLow = (float)effect.baseEffect;

                if (effect.effectSource == EffectSource.item) { cdpMax = (float)effect.baseEffect2; }
                else if (effect.effectSource == EffectSource.skill) { cdpMax = 0; }

                foreach (Character target in charTargetList)
                {
                    float cooldownMod = 0f;
                    if (target != null)
                    {
                        if (target.equippedSkills != null)
                        {
                            foreach (Skill skill in target.equippedSkills)
                            {
                                // The per-skill results are summed into the single value sent to
                                // the UI for that target.
                                cooldownMod += skill.CooldownFlatOrPercentage(cdpMax, cdpLow, target);
                            }
                            GM.exploreUI.CooldownCharacterSkills(target, cooldownMod);
                        }
                    }
                }
                break;
            #endregion

            case CombatEffectType.summonAnimal:
                #region spawn animal Buddy
                // The animal's bonus gains the duration talent. An animal the hero already owns is
                // boosted instead of spawning a second.
                dmgBonus *= hero.GetTalentBonus(GM, TalentConstants.eidAnimalDurMod, 0);
                Animal tempAni = character.ConvertToHero().GetOwnedAnimal(GM.player);

                if (tempAni != null) { tempAni.ConvertToAnimal().BoostAnimal(GM); }
                else
                {
                    // Every summon is created only while the player's helper count is below the
                    // combat maximum, and nothing happens at the cap.
                    if (GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers)
                    {
                        tempAni = new Animal(GM, character.ConvertToHero(), dmgBonus);
                        GM.player.combatHelpers.Add(tempAni);
                        GM.exploreUI.PopulateCombatHelpers();
                    }
                }
                break;

            #endregion

            case CombatEffectType.summonBanner:
                #region banner springs up from the ground
                Banner tempBanner = character.ConvertToHero().GetOwnedBanner(GM.player);

                // A banner the hero already owns only has its duration reset.
                if (tempBanner != null) { tempBanner.ResetDuration(); }
                else
                {
                    if (GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers)
                    {
                        tempBanner = new Banner(character.ConvertToHero(), GM, dmgBonus);
                        GM.player.combatHelpers.Add(tempBanner);
                        GM.exploreUI.PopulateCombatHelpers();
                    }
                }
                break;


            #endregion

            case CombatEffectType.summonLauncher:
                #region summon a rocket launcher
                Launcher tempLauncher = character.ConvertToHero().GetOwnedLauncher(GM.player);

                // A launcher the hero already owns is resupplied instead of being replaced.
                if (tempLauncher != null) { tempLauncher.Resupply(); }
                else
                {
                    if (GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers)
                    {
                        tempLauncher = new Launcher(GM, character.ConvertToHero(), dmgBonus);
                        GM.player.combatHelpers.Add(tempLauncher);
                        GM.exploreUI.PopulateCombatHelpers();

                    }
                }
                break;
            #endregion

            case CombatEffectType.summonMedical:
                #region medical tent
                MedicalTent tempTent = hero.GetOwnedTent(GM.player);

                if (tempTent != null) { tempTent.BoostTent(GM); }
                else
                {
                    if (GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers)
                    {
                        int level = 1;
                        // Tents from skills take the equipped tent skill's level, and tents from
                        // any other source use level 1.
                        if (skillData.id != 0) { level = character.GetEquippedSkill(SkillConstants.techMedicalTent).level; }
                        tempTent = new MedicalTent(GM, hero, effect.baseEffect * dmgBonus, level);
                        GM.player.combatHelpers.Add(tempTent);
                        GM.exploreUI.PopulateCombatHelpers();

                        double talentEnhancer = GM.player.TalentBonusRollUp(GM, GM.player.heroes, TalentConstants.eidTrinityBond, 0);
                        // The new tent is strengthened by the trinity bond talent rolled up over
                        // all of the player's heroes.
                        tempTent.TalentIncrease(talentEnhancer);
                    }
                }
                break;
            #endregion

            case CombatEffectType.summonTotem:
                #region totem
                Totem tempTotem = character.ConvertToHero().GetOwnedTotem(GM.player);

                if (tempTotem != null) { tempTotem.ResetDuration(); }
                else
                {
                    if (GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers)
                    {
                        tempTotem = new Totem(character.ConvertToHero(), GM, dmgBonus);
                        GM.player.combatHelpers.Add(tempTotem);
                        // A class passive proc adds a second totem when there is room. When there
                        // is none, the first totem's bonus is divided by 1.025, so 1.1 becomes
                        // about 1.073.
                        if (character.ConvertToHero().currentClassData.PassiveProc(0, character.ConvertToHero().currentClass))
                        {
                            if (GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers)
                            {
                                tempTotem = new Totem(character.ConvertToHero(), GM, dmgBonus);
                                GM.player.combatHelpers.Add(tempTotem);
                            }
                            else
                            {
                                tempTotem.bonusAmount /= 1.025;
                            }
                        }
                        GM.exploreUI.PopulateCombatHelpers();
                    }
                }
                break;
            #endregion

            case CombatEffectType.summonTurret:
                #region turret corral
                Turret tempTurret = hero.GetOwnedTurret(GM.player);

                // An owned turret is boosted rather than a second one being built.
                if (tempTurret != null)
                {
                    if (skillData.id != 0) { tempTurret.BoostTurret(GM); }
                    else if (skillData.id == SkillConstants.techDroneAttack) { tempTurret.BoostCrit(GM); }
                    else { tempTurret.BoostTurret(GM); }
                }
                else
                {
                    if (GM.player.combatHelpers.Count() < GM.combat.maxCombatHelpers)
                    {
                        // A new turret gets strength baseEffect × bonus and a crit value from the
                        // heroes' turret talent.
                        tempTurret = new Turret(GM, hero, (effect.baseEffect * dmgBonus), GM.player.TalentBonusRollUp(GM, GM.player.heroes, TalentConstants.eidTurretCritMod, 0));
                        GM.player.combatHelpers.Add(tempTurret);
                        GM.exploreUI.PopulateCombatHelpers();
                    }
                }
                break;
            #endregion

            case CombatEffectType.syphonCooldown:
                #region cooldown from class ability
                foreach (Character target in charTargetList)
                {
                    foreach (Skill skill in target.equippedSkills)
                    {
                        // Every equipped skill of each target is cooled by the negated baseEffect
                        // times the bonus.
                        skill.Cooldown(-1f * (float)effect.baseEffect * (float)dmgBonus, target);
                    }
                    GM.exploreUI.CooldownCharacterSkills(target, -1);
                }
                // The user's own skill is then cooled by 0.25 times the bonus.
                character.CooldownSkill(0.25f * (float)dmgBonus);
                GM.exploreUI.CooldownCharacterSkills(character, 1);
                break;
                #endregion
        }
        // A null list makes the next call rebuild targets from scratch. A carried-over list is
        // reused with its dodgers already removed and any heroes added here.
        if (!effect.carryOverTargets) { charTargetList = null; } //Also pretty hacky. Controls whether or not an effect should flow from one skill/item use to next turn.
    }
}
