/*
 * Counts down one delayed combat effect at game speed, fires its combat effects when the timer
 * reaches zero, may queue a replicated copy, then fades the box out. LoadEffect must run first
 * because it supplies the GameManager that Update uses. The box is torn down whenever there is no
 * active adventure event or its reward window is open.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DelayedEffectBox : MonoBehaviour
{
    public GameManager GM;
    public Fade fade;
    
    public DelayedCombatEffect effect;
    public Setting advBoost;
    public Image effectImage;
    public TextMeshProUGUI timerText;

    public void Update()
    {        
        if (GM.adventureMgr.activeEvent == null)
        {
            Destroy();
        }
        else if (GM.adventureMgr.activeEvent.rewardWindowActive)
        {
            Destroy();
        }

        if (effect != null)
        {
            effect.timeLeft -= Time.deltaTime * GM.gameSpeed;
            timerText.text = effect.timeLeft.ToString("n1") + "s";
            // If ExecuteEffect returns early, the effect stays loaded with its timer at or below
            // zero, so it is retried every frame until combat allows it.
            if (effect.timeLeft <= 0)
            {
                ExecuteEffect();
            }
        }
    }
    public void ExecuteEffect()
    {
        if (!GM.combat.inCombat)
        {
            return;
        }
        if (GM.combat.rewardsTimerLeft > 0)
        {
            return;
        }
        if (effect.combatEffectList == null)
        {
            return;
        }

        foreach (CombatEffect combatEffect in effect.combatEffectList)
        {
            GM.combat.combatEffects.ExececuteCombatEffect(effect.characterSource, combatEffect, effect.itemData, effect.skillData);
        }
        // Clears the shared target list after all effects have run, so later effects do not reuse
        // these targets.
        GM.combat.combatEffects.charTargetList = null;
        
        bool replicate = false;
        
        float replicateChance;
        // Skill data takes precedence over item data; with neither, only remaining guaranteed
        // replications can repeat the effect.
        if (effect.skillData == null && effect.itemData == null)
        {
            replicateChance = 0;
        }
        else if (effect.skillData == null)
        {
            replicateChance = effect.itemData.replicateChance;
        }
        else
        {
            replicateChance = effect.skillData.replicateChance;
        }

        // Guaranteed replications are used first: with replicationsLeft at 2, the next two runs
        // repeat for sure, after which each repeat depends on the random roll against
        // replicateChance.
        if (effect.replicationsLeft > 0)
        {
            replicate = true;
        }
        else if (CustomFunx.GetRandomNumber(0, 1) < replicateChance)
        {
            replicate = true;
        }
        
        if (replicate)
        {
            effect.replicationsLeft--;

            // The timer is reset before the effect is passed on, so the new copy starts with the
            // full delay.
            effect.timeLeft = effect.startingTimeLeft;

            GM.combat.InstantiateDelayedEffect(effect);
        }

        timerText.text = "";
        effect = null;
        fade.fading = true;
        fade.fadingDelayLeft = 0;
        fade.timeToFade = 0.5f;
    }
    


    public void LoadEffect(DelayedCombatEffect effectToLoad, GameManager GM)
    {
        this.effectImage.sprite = effectToLoad.effectSprite;
        this.effect = effectToLoad;
        this.timerText.text = effect.timeLeft.ToString("n1") + "s";
        this.GM = GM;
        advBoost = GM.player.settings.GetSetting(SettingType.timeMulletsActive);
    }
    public void Destroy()
    {
        timerText.text = "";
        effect = null;
        fade.fading = true;
        fade.fadingDelayLeft = 0;
        // Nearly instant fade, unlike the half-second fade after an effect fires.
        fade.timeToFade = 0.001f;
    }
}
