/*
 * Applies an item's combat effects for a character in battle. A direct use, one that is not a
 * replication, updates the hero's battle slot and item-use metrics, then runs each effect at once
 * or as a delayed effect. Afterwards it spawns replications: repeats right away when
 * replicationDelay is zero, or otherwise one delayed replication. The shared target list on combat
 * effects is cleared between effects so targets don't leak across them, unless an effect asks to
 * carry them over.
 */
using UnityEngine;

public class UseItem : MonoBehaviour
{
    public GameManager GM;

    // uses an item in battle: runs its combat effects, and unless it's free, resets the user's turn and item cooldown
    public void UseItemInBattle(Character character, int itemID, bool replication, bool free = false)
    {
        // An id of zero or less means there is no item, so nothing happens.
        if (itemID <= 0)
        {
            return;
        }
        ItemData itemData = new ItemData(itemID);
        // hero is null for non-hero characters, such as a tent, and the reset at the end relies on
        // that.
        Hero hero = character.ConvertToHero();

        if (!replication)
        {
            if (character.type == CombatantType.Hero)
            {
                character.GetBattleSlot(GM.exploreUI).UseItem(itemData);
                hero.metrics.UpdateMetric(MetricType.itemsUsed, 1);
                GM.player.metrics.UpdateMetric(MetricType.itemsUsed, 1);
            }
            // Clears targets left by earlier actions before the first effect picks its own.
            GM.combat.combatEffects.charTargetList = null;
        }

        foreach (CombatEffect effect in itemData.combatEffects)
        {
            // Stops applying effects once there is no active event.
            if (GM.adventureMgr.activeEvent == null) break;
            // Replication-exempt effects run only on the original use.
            if (!effect.replicationExempt || !replication)
            {
                effect.effectSource = EffectSource.item;
                if (effect.delay > 0)
                {
                    DelayedCombatEffect newDelayedEffect = new DelayedCombatEffect(character, itemData, replication);
                    GM.combat.InstantiateDelayedEffect(newDelayedEffect);
                }
                else
                {
                    GM.combat.combatEffects.ExececuteCombatEffect(character, effect, itemData, null);
                }

                if (!effect.carryOverTargets)
                {
                    GM.combat.combatEffects.charTargetList = null;
                }
            }
        }

        if (!replication)
        {
            if (itemData.autoReplications > 0 && itemData.replicationDelay == 0)
            {
                for (int i = 0; i < itemData.autoReplications; i++)
                {
                    // These recursive calls are marked as replications, so they spawn no further
                    // replications and skip the turn reset.
                    UseItemInBattle(character, itemID, true, true);
                }
            }
            else if (itemData.autoReplications > 0 || CustomFunx.GetRandomNumber(0, 1) < itemData.replicateChance)
            {
                DelayedCombatEffect replicated = new DelayedCombatEffect(character, itemData, true);
                GM.combat.InstantiateDelayedEffect(replicated);
            }
        }

        GM.combat.combatEffects.charTargetList = null;

        // Only the original, non-free use by a hero resets its battle timer and item cooldown.
        if (!free && !replication && hero != null)
        {
            hero.ResetBattleTimer();
            hero.ResetItemCooldown(GM);
        }
    }
}
