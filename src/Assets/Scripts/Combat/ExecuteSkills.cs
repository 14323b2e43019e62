/*
 * Runs a combatant's pending skill: its effects fire at once, or are queued as DelayedCombatEffect
 * objects when they carry a delay. After that the skill may replicate, either through immediate
 * recursive calls, through queued delayed copies, or by a random chance roll. UseCombatSkill
 * shares one target list with the combat-effect executor through
 * GM.combat.combatEffects.charTargetList. It nulls that list between effects so the next effect
 * picks its own targets, and it finishes by resetting the caster's timer, cooldown, pending skill
 * and status.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Holds a batch of combat effects waiting for timeLeft to run down, plus who cast them, their
/// targets and the icon to show.
/// </summary>
[System.Serializable]
public class DelayedCombatEffect
{
    public Character characterSource;
    public float startingTimeLeft;
    public float timeLeft;
    public List<CombatEffect> combatEffectList = new();
    public List<Character> charTargetList = new();
    public Sprite effectSprite;
    /// <summary>
    /// Kept out of Unity serialization, so only the runtime instance knows which skill or item
    /// spawned this batch.
    /// </summary>
    [System.NonSerialized] public ItemData itemData;
    [System.NonSerialized] public SkillData skillData;
    public int replicationsLeft;
    
    /// <summary>
    /// When replication is true, effects marked replicationExempt are skipped, so a replicated cast
    /// carries only the non-exempt effects.
    /// </summary>
    public DelayedCombatEffect(Character source, SkillData skillData, bool replication)
    {
        characterSource = source;
        startingTimeLeft = skillData.replicationDelay;
        timeLeft = skillData.replicationDelay;



        foreach (CombatEffect b in skillData.skillEffects)
        {
            if (!replication || !b.replicationExempt)
            {
                // Each kept effect is rebuilt as a fresh CombatEffect field by field, so later
                // changes to this copy's own fields leave the skill's data unchanged.
                CombatEffect newEffect = new CombatEffect
                {
                    effectType = b.effectType,
                    effectTargetType = b.effectTargetType,
                    effectSource = b.effectSource,
                    baseEffect = b.baseEffect,
                    baseEffect2 = b.baseEffect2,
                    element = b.element,
                    targets = b.targets,
                    carryOverTargets = b.carryOverTargets,
                    statusEffToApply = b.statusEffToApply
                };
                if (b.buff != null)
                {
                    newEffect.AddBuff(b.buff);
                }

                combatEffectList.Add(newEffect);
            }
        }

        effectSprite = skillData.icon;

        this.skillData = skillData;
   
    }
    public DelayedCombatEffect(Character source, ItemData itemData, bool replication)
    {
        characterSource = source;
        startingTimeLeft = itemData.replicationDelay;
        timeLeft = itemData.replicationDelay;

        foreach (CombatEffect b in itemData.combatEffects)
        {
            if (!replication || !b.replicationExempt)
            {
                CombatEffect newEffect = new CombatEffect
                {
                    effectType = b.effectType,
                    effectTargetType = b.effectTargetType,
                    effectSource = b.effectSource,
                    baseEffect = b.baseEffect,
                    baseEffect2 = b.baseEffect2,
                    element = b.element,
                    targets = b.targets,
                    carryOverTargets = b.carryOverTargets,
                    statusEffToApply = b.statusEffToApply
                };
                if (b.buff != null)
                {
                    newEffect.AddBuff(b.buff);
                }

                combatEffectList.Add(newEffect);
            }
        }
        effectSprite = itemData.image;
        this.itemData = itemData;
    }
    /// <summary>
    /// Unlike the other constructors, this one stores the caller's list directly rather than
    /// building new CombatEffect objects.
    /// </summary>
    public DelayedCombatEffect(float delay, List<CombatEffect> effects, Character sourceChar, Sprite effectSprite)
    {
        characterSource = sourceChar;
        combatEffectList = effects;
        this.effectSprite = effectSprite;
        startingTimeLeft = delay;
        timeLeft = delay;
    }



}
public class ExecuteSkills : MonoBehaviour
{
    public GameManager GM;

    /// <summary>
    /// The first cast passes replication false; replicated casts re-enter with replication true and
    /// the skill to repeat, skipping cast bookkeeping, experience and talent effects.
    /// </summary>
    public void UseCombatSkill(Character character, bool replication = false, Skill replicatedSkill = null)
    {
        Skill pendingSkill = character.pendingSkill;
        if (replicatedSkill != null)
        {
            pendingSkill = replicatedSkill;
        }
        if (!replication)
        {
            // Reloads the replication budget on every original cast; delayed replications later
            // count it down.
            pendingSkill.replicationsLeft = pendingSkill.GetData().autoReplications;

            character.GetBattleSlot(GM.exploreUI).CastSkill(pendingSkill.GetData());
            // Clears any targets left over from a previous skill so the first effect chooses its
            // own.
            GM.combat.combatEffects.charTargetList = null;


            if (character.type == CombatantType.Hero)
            {
                pendingSkill.cast++;
                Hero heroCast = character.ConvertToHero();
                heroCast.GainRelicCharge(RelicChargeMode.skillUse, 1, GM);
                heroCast.metrics.UpdateMetric(MetricType.skillUsed, 1);
                GM.player.metrics.UpdateMetric(MetricType.skillUsed, 1);
                GM.adventureMgr.activeEvent.battle.skillsUsed++;
            }
        }

        //this sets the effectSource to skill in case the spell is cast by equipment
        foreach (CombatEffect e in pendingSkill.GetData().skillEffects)
        {
            // With no active event, no effects run at all, but the code after the loop still
            // resets the caster.
            if (GM.adventureMgr.activeEvent == null) break;
            if (!e.replicationExempt || !replication)
            {
                e.effectSource = EffectSource.skill;
                if (e.delay > 0) //delayed effect instantiation
                {
                    DelayedCombatEffect newDelayedEffect = new(character, pendingSkill.GetData(), replication);
                    GM.combat.InstantiateDelayedEffect(newDelayedEffect);
                }
                else
                {
                    GM.combat.combatEffects.ExececuteCombatEffect(character, e, null, pendingSkill.GetData());
                }

                // Unless the effect asks to pass its targets on, the next effect starts with an
                // empty list and picks its own targets.
                if (!e.carryOverTargets)
                {
                    GM.combat.combatEffects.charTargetList = null;
                }
            }
        }

        // Zero-delay replications all run now as nested calls. For example, autoReplications 2
        // means two extra passes over the non-exempt effects.
        if (pendingSkill.GetData().autoReplications > 0 && pendingSkill.GetData().replicationDelay == 0 && !replication)
        {
            for (int i = 0; i < pendingSkill.GetData().autoReplications; i++)
            {
                UseCombatSkill(character, true, pendingSkill);
            }
        }


        bool replicating = false;
        // Rolled on every call, replicated ones included, so each replication can itself chain
        // another by chance.
        double ran = CustomFunx.GetRandomNumber(0, 1);

        // A positive delay with budget left always queues one replication here, and the budget
        // decreases by one per cast. Otherwise only the replicateChance roll can trigger one.
        if (pendingSkill.replicationsLeft > 0 && pendingSkill.GetData().replicationDelay > 0)
        {
            replicating = true;

        }
        else if (ran < pendingSkill.GetData().replicateChance)
        {
            replicating = true;
        }

        if (replicating)
        {
            pendingSkill.replicationsLeft--;
            DelayedCombatEffect newDelayedEffect = new(character, pendingSkill.GetData(), true);
            GM.combat.InstantiateDelayedEffect(newDelayedEffect);
        }


        if (character.type == CombatantType.Hero)
        {
            if (pendingSkill.id == 18)
            {
                // Spending scales down by tier, with the limits inclusive. For example, 10 mullets
                // spends all 10, 500 spends 5, 50,000 spends 50, and 2,000,000 spends 200.
                double spentMullets;
                Resource mullets = GM.player.GetResource(ResourceType.mullets);
                if (mullets.amount <= 10)
                {
                    spentMullets = mullets.amount;
                }
                else if (mullets.amount <= 1000)
                {
                    spentMullets = mullets.amount * 0.01;
                }
                else if (mullets.amount <= 100000)
                {
                    spentMullets = mullets.amount * 0.001;
                }
                else
                {
                    spentMullets = mullets.amount * 0.0001;
                }
                GM.player.SpendResource(ResourceType.mullets, spentMullets);
            }

            if (!replication)
            {
                // GainExp returning true is treated as a level-up, which shows a popup and
                // recalculates talent points.
                if (pendingSkill.GainExp(GM, character.ConvertToHero(), 1))
                {
                    GM.PopUpBox("Skill Level Gained", character.name + "'s skill, " + pendingSkill.GetData().skillName + ", is now level " + pendingSkill.level + ".", PopUpBox.PopUpType.none, Feature.none, "", pendingSkill.GetData().icon);
                    character.ConvertToHero().CalcTalentPoints(GM);
                }

                if (character.ConvertToHero().GetTalent(8000).level > 0)
                {
                    ResearchTeam randomTeam = GM.researchMgr.GetRandomCurrentResearchTeam();
                    if (randomTeam != null)
                    {
                        // Advances one randomly picked active research team by the talent's bonus;
                        // nothing happens when no team is running.
                        randomTeam.AdvanceResearch((float)character.ConvertToHero().GetTalentBonus(GM, 8000, 0), false);
                    }
                }
            }
        }

        // Clears the shared target list so no targets leak into the next skill use.
        GM.combat.combatEffects.charTargetList = null;

        // The wait before the next turn is the base battle timer scaled by the skill's after-skill
        // factor. For example, a timer of 4 with a factor of 1.5 gives 6.
        character.curBattleTimer = character.battleTimer * pendingSkill.GetAfterSkillDelay(GM, character);
        pendingSkill.SetCooldown(GM, character, false);
        // Cleared last, after the cooldown is set, so the caster needs a new pending skill before
        // acting again.
        character.pendingSkill = null;
        character.status = CombatStatus.waitingForTurn;

    }
}
