/*
 * Drives the dojo screen and its timed training. FixedUpdate adds time scaled by game speed to
 * tickTime. Once enough has built up, Update passes it to UpdateTrainers, which applies it to
 * every training item, and then resets the counter. SetupOnStartup links saved hero ids back to
 * heroes, recomputes the global rates, and fills the slot UI; it does nothing while the feature is
 * locked.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// the DoughJough: heroes train on training items, which wear out and get repaired
public class DojoMgr : MonoBehaviour
{
    /// <summary>
    /// Game-speed-scaled seconds since the last training tick.
    /// </summary>
    private float tickTime = 0f;
    public readonly float tickPeriod = 1f;

    public GameManager GM;
    public GameFeature dojoFeature;
    public Party dojoParty;

    public Transform dojoSlotContainer;
    private DojoSlot[] dojoSlots;

    public CanvasGroup assignHeroPanel;
    public Transform heroSlotContainer;
    private DojoHeroSlot[] heroSlots;

    public Slider dojoXpBar;
    public TMP_Text dojoXpText;
    public TMP_Text dojoLevelText;

    public TrainingItem selectedTrainingItem;

    public float globalTrainingRate = 1f;
    public float globalRepairRate = 1f;
    public float globalActivityBoost = 1f;
    public double globalTrainingEffect = 1;

    private Building dojoBuilding;

    public void Awake()
    {
        // Passing true finds slots that start inactive as well.
        dojoSlots = dojoSlotContainer.GetComponentsInChildren<DojoSlot>(true);
        heroSlots = heroSlotContainer.GetComponentsInChildren<DojoHeroSlot>(true);
    }

    public void SetupOnStartup()
    {
        dojoFeature = GM.player.GetFeature(Feature.dojo);
        if (!dojoFeature.unlocked)
            return;

        dojoParty = GM.heroMgr.GetParty(Activities.dojo);
        dojoBuilding = GM.player.fortress.GetBuilding(49);

        //link the saved hero ids back to the heroes
        foreach (TrainingItem item in GM.player.dojo.trainingItems)
        {
            if (item.assignedHeroId > 0)
            {
                // If a saved hero no longer exists, its assignment is cleared.
                item.assignedHero = GM.player.heroes.Find(hero => hero.id == item.assignedHeroId);
                if (item.assignedHero == null)
                    item.RemoveHero();
            }
        }

        UpdateBonuses();

        int i = 0;
        foreach (TrainingItem item in GM.player.dojo.trainingItems)
        {
            // Items beyond the number of slots get no slot, and any unused slots are hidden.
            if (i >= dojoSlots.Length)
                break;
            dojoSlots[i].LoadTrainingItem(item);
            i++;
        }
        for (; i < dojoSlots.Length; i++)
        {
            dojoSlots[i].HideSlot();
        }

        GM.TabSwitcher(assignHeroPanel, false, true);
        UpdateXpBar();
    }

    private void FixedUpdate()
    {
        if (!GM.gameIsRunning)
            return;

        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
    }

    public void Update()
    {
        // The threshold scales with game speed too. At gameSpeed 2, a tick still comes about once
        // per second, but it carries 2 seconds of training time.
        if (tickTime < tickPeriod * GM.gameSpeed)
            return;

        if (dojoFeature != null && dojoFeature.unlocked)
        {
            UpdateTrainers(tickTime);
            if (GM.currentTab == GM.dojoGroup)
                UpdateXpBar();
        }

        // Resets even while the feature is locked, so time does not pile up before unlocking.
        tickTime = 0f;
    }

    public void ActivateTab()
    {
        // Setup runs again each time the tab is opened.
        SetupOnStartup();
        BGMcontroller.Instance.SwapMusic(AudioTrack.dojo, GM.player.settings.audioVolume);
    }

    public void DeactivateTab()
    {
        CloseAssignHeroPanel();
    }

    public void CloseAssignHeroPanel()
    {
        GM.TabSwitcher(assignHeroPanel, false, false);
        selectedTrainingItem = null;
    }

    public void InitializeDojo()
    {
        // The feature is unlocked first, because SetupOnStartup returns early while it is locked.
        GM.player.GetFeature(Feature.dojo).Unlock(GM, false);
        GM.player.dojo.UnlockNextTrainingItem(GM, true);
        GM.menuController.CheckButtonUnlocks();
        SetupOnStartup();
    }

    public void ShowAssignHeroPanel(DojoSlot slot)
    {
        selectedTrainingItem = slot.trainingItem;
        GM.TabSwitcher(assignHeroPanel, true, false);

        int i = 0;
        foreach (Hero hero in GM.player.heroes)
        {
            if (i >= heroSlots.Length)
                break;
            heroSlots[i].LoadHero(hero);
            i++;
        }
        for (; i < heroSlots.Length; i++)
        {
            heroSlots[i].HideSlot();
        }
    }

    public void UpdateBonuses()
    {
        // Fetched lazily, so this also works when called before SetupOnStartup.
        if (dojoBuilding == null)
            dojoBuilding = GM.player.fortress.GetBuilding(49);
        if (dojoParty == null)
            dojoParty = GM.heroMgr.GetParty(Activities.dojo);

        // The party effect scales the training and repair rates, but not the training effect or
        // the activity boost.
        double partyEffect = dojoParty.CalculatePartyEffect(GM);

        globalTrainingRate = (float)(GM.GetGlobalModValue(GlobalModTypes.dojoTrainSpeed, true, ModType.mult) * dojoBuilding.GetUpgradeAmount(0) * partyEffect);
        globalTrainingEffect = GM.GetGlobalModValue(GlobalModTypes.dojoTrainingEffect, true, ModType.mult) * dojoBuilding.GetUpgradeAmount(2);
        globalRepairRate = (float)(GM.GetGlobalModValue(GlobalModTypes.dojoRepairSpeed, true, ModType.mult) * dojoBuilding.GetUpgradeAmount(3) * partyEffect);
        globalActivityBoost = (float)(GM.GetGlobalModValue(GlobalModTypes.dojoActivitySpeed, true, ModType.mult) * dojoBuilding.GetUpgradeAmount(4));
    }

    //returns the number of training levels gained by all heroes
    public int UpdateTrainers(float duration)
    {
        int levelsGained = 0;
        foreach (TrainingItem item in GM.player.dojo.trainingItems)
        {
            DojoSlot slot = null;
            // Items shown in a slot advance through that slot so its UI updates. Other items still
            // advance through the item itself with no slot.
            foreach (DojoSlot dojoSlot in dojoSlots)
            {
                if (dojoSlot.trainingItem == item)
                {
                    slot = dojoSlot;
                    break;
                }
            }

            if (slot != null)
                levelsGained += slot.ApplyTrainingTime(duration);
            else
                levelsGained += item.ApplyTrainingTime(duration, null, GM);
        }
        return levelsGained;
    }

    public void UpdateXpBar()
    {
        dojoLevelText.text = dojoFeature.level.ToString("n0");
        dojoXpBar.value = dojoFeature.GetXpPercentage();
        dojoXpText.text = dojoFeature.GetXpString();
    }
}
