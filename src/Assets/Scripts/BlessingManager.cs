/*
 * Runs blessings, which are timed global bonuses bought from a row of offering slots. An offering
 * moves through ConfirmOferring, then ConfirmAction, then EnactBlessing. The blessing is paid for
 * and moved from the available list to the active list, and a fresh offering is made for that
 * slot. A tick of about one real second calls ProcessBlessings. It counts down active blessings,
 * auto-renews or removes expired ones, and replaces offerings when the shared reset timer runs
 * out. UpdateBonuses caches the slot counts and multipliers, and the slot checks and UI read them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BlessingManager : MonoBehaviour
{
    public GameManager GM;

    private readonly float tickPeriod = 1f;
    private float tickTime;

    [Header("Feature")]
    public GameFeature blessingFeature;
    public Party blessingParty;
    public int blessingAvailableSlots;
    public int blessingCurrentSlots;

    [Header("Bonuses")]
    public double blessingCostReduxBonus = 1;
    public float blessingDurationBonus = 1f;
    public double blessingPowerBonus = 1;
    public double workerHeroTalentBonus = 1;

    [Header("Slots")]
    public Transform offeringSlotContainer;
    private OfferingSlot[] offeringSlots;
    public Transform blessingSlotContainer;
    private BlessingSlot[] blessingSlots;
    public Blessing selectedBlessing;
    /// <summary>
    /// Set by ConfirmOferring and cleared by CancelAction; it links the confirmation box to the
    /// offering being bought.
    /// </summary>
    private Blessing pendingOffering;

    [Header("Panels")]
    public CanvasGroup offeringPanel;
    public CanvasGroup detailsPanel;
    public TMP_Text detailsNameText;
    public TMP_Text detailsEffectText;
    public TMP_Text detailsDurationText;
    public CanvasGroup confirmationPanel;
    public TMP_Text confirmationText;
    public TMP_Text offeringResetText;

    private void Awake()
    {
        offeringSlots = offeringSlotContainer.GetComponentsInChildren<OfferingSlot>();
        blessingSlots = blessingSlotContainer.GetComponentsInChildren<BlessingSlot>();
        for (int i = 0; i < offeringSlots.Length; i++)
        {
            // Each offering slot's index matches the slot number stored on its Blessing, which
            // GenerateNewAvailableBlessing and GetAvailableBlessing use.
            offeringSlots[i].slot = i;
        }
    }

    public void FixedUpdate()
    {
        if (!GM.gameIsRunning) return;
        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
    }

    private void Update()
    {
        if (blessingFeature == null || !blessingFeature.unlocked) return;

        // The threshold uses the same scaling as the accumulator, so a tick carries about
        // gameSpeed seconds per real second.
        if (tickTime >= tickPeriod * GM.gameSpeed)
        {
            // Blessing timers advance whatever tab is open; only the redraw depends on the tab.
            ProcessBlessings(tickTime, false);
            if (GM.currentTab == GM.blessingsGroup)
            {
                LoadBlessings();
                offeringResetText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.blessings.blessingResetTimer, 2);
            }
            tickTime = 0;
        }
    }

    public void ActivateTab()
    {
        UpdateBonuses();
        LoadOfferings();
        LoadBlessings();
        blessingFeature.ClearAlert(FeatureAlert.tab);
    }

    public void CancelAction()
    {
        pendingOffering = null;
        GM.TabSwitcher(confirmationPanel, false, false);
    }

    public void ConfirmAction()
    {
        if (pendingOffering != null)
        {
            EnactBlessing(pendingOffering);
        }
        // Clears the pending offering and closes the box whether or not the purchase succeeded.
        CancelAction();
    }

    public void ConfirmOferring(Blessing offering)
    {
        pendingOffering = offering;
        GM.TabSwitcher(confirmationPanel, true, false);
        confirmationText.text = "Make an offering to the OMEGA MULLET for " + offering.name + "?";
    }

    public void EnactBlessing(Blessing offering)
    {
        // The slot check comes before the charge, so nothing is spent when the slots are full.
        if (GM.player.blessings.activeBlessings.Count >= blessingCurrentSlots)
        {
            GM.PopUpMessage("All of your blessing slots are full!");
            return;
        }

        if (!offering.ChargeForThisBlessing(GM, blessingCostReduxBonus))
        {
            GM.PopUpMessage("You can't afford that offering!");
            return;
        }

        GM.player.blessings.availableBlessings.Remove(offering);
        // The blessing starts its full duration again, including when it is a renewed offering.
        offering.durationRemaining = offering.totalDuration;
        GM.player.blessings.activeBlessings.Add(offering);

        blessingFeature.metrics.UpdateMetric(MetricType.count, 1);
        GM.player.blessings.GetMetric(offering.bonusType).NewBlessing();
        // XP scales with duration: a blessing of 3600 gives 100.
        blessingFeature.GainXP(offering.totalDuration / 36, GM, blessingParty);

        // The bought offering's slot is refilled at once and does not wait for the reset timer.
        GenerateNewAvailableBlessing(offering.slot);
        GM.PopUpMessage("The OMEGA MULLET accepted your offering and blessed you with " + offering.name + "!");

        LoadOfferings();
        LoadBlessings();
    }

    //effective = the time given already includes the blessing duration bonus
    public string FormatBlessingTime(float time, bool effective)
    {
        if (!effective)
        {
            time *= blessingDurationBonus;
        }
        return DisplayConversions.FormatTime_D_H_M_S(time, 2);
    }

    public Blessing GenerateNewAvailableBlessing(int slot)
    {
        // Clears whatever is in the slot first, so each slot holds at most one offering.
        GM.player.blessings.availableBlessings.RemoveAll(blessing => blessing.slot == slot);
        Blessing newBlessing = new Blessing(slot, GM);
        GM.player.blessings.availableBlessings.Add(newBlessing);
        return newBlessing;
    }

    //tier 1 = hero stats, 2 = odd combat stats, 3 = other combat stats, 4 = basic production, 5 = big boosts
    public List<GlobalModTypes> GetBlessingOptionList(int tier, bool includeLowerTiers)
    {
        List<GlobalModTypes> options = new List<GlobalModTypes>();
        if (includeLowerTiers && tier > 1)
        {
            // Lower tiers come first, so tier 3 with lower tiers gives the 9 + 12 + 12 = 33
            // options of tiers 1 to 3.
            options.AddRange(GetBlessingOptionList(tier - 1, true));
        }

        switch (tier)
        {
            case 1:
                options.AddRange(new List<GlobalModTypes> { GlobalModTypes.strength, GlobalModTypes.toughness, GlobalModTypes.intelligence, GlobalModTypes.spirit, GlobalModTypes.agility, GlobalModTypes.luck, GlobalModTypes.aptitude, GlobalModTypes.mulletude, GlobalModTypes.perception });
                break;
            case 2:
                options.AddRange(new List<GlobalModTypes> { GlobalModTypes.chanceCrit, GlobalModTypes.chanceDodge, GlobalModTypes.chanceDeflect, GlobalModTypes.chanceSplash, GlobalModTypes.chanceCanx, GlobalModTypes.chanceBattleBoost, GlobalModTypes.damageCrit, GlobalModTypes.defendCrit, GlobalModTypes.speedAttackExecution, GlobalModTypes.speedAttackRecovery, GlobalModTypes.speedSkill, GlobalModTypes.skillCooldown });
                break;
            case 3:
                options.AddRange(new List<GlobalModTypes> { GlobalModTypes.damageAll, GlobalModTypes.defendAll, GlobalModTypes.damagePhysical, GlobalModTypes.defendPhysical, GlobalModTypes.damageMagical, GlobalModTypes.defendMagical, GlobalModTypes.damagePsionic, GlobalModTypes.defendPsionic, GlobalModTypes.damageBoss, GlobalModTypes.defendBoss, GlobalModTypes.speedHealing, GlobalModTypes.speedRez });
                break;
            case 4:
                options.AddRange(new List<GlobalModTypes> { GlobalModTypes.allMullets, GlobalModTypes.allOoze, GlobalModTypes.allWood, GlobalModTypes.allOre, GlobalModTypes.allGems, GlobalModTypes.allRunestones, GlobalModTypes.allPrints, GlobalModTypes.allTurds, GlobalModTypes.xpHero, GlobalModTypes.xpActivity, GlobalModTypes.adventureSpeed, GlobalModTypes.dropChanceAll });
                break;
            case 5:
                options.AddRange(new List<GlobalModTypes> { GlobalModTypes.xpSkill, GlobalModTypes.xpClass, GlobalModTypes.xpFeature, GlobalModTypes.combatMullets, GlobalModTypes.combatOoze, GlobalModTypes.allstats, GlobalModTypes.blessingPower, GlobalModTypes.allFortressProduction, GlobalModTypes.researchSpeed, GlobalModTypes.workerEffectiveness, GlobalModTypes.relicCharge, GlobalModTypes.equipmentRarity });
                break;
        }
        return options;
    }

    public void LoadBlessingDetails()
    {
        if (selectedBlessing == null) return;

        GM.TabSwitcher(detailsPanel, true, false);
        detailsNameText.text = selectedBlessing.name;
        detailsEffectText.text = DisplayConversions.FormatBonusForDisplay(selectedBlessing.bonusType, selectedBlessing.GetEffectiveBonusValue(GM), UpgradeDisplayType.percent, 1) + " " + CustomFunx.GetGlobalModDescription(selectedBlessing.bonusType);
        detailsDurationText.text = FormatBlessingTime(selectedBlessing.GetEffectiveTimeLeft(GM), true) + " left";
    }

    public void LoadBlessings()
    {
        List<Blessing> active = GM.player.blessings.activeBlessings;
        for (int i = 0; i < blessingSlots.Length; i++)
        {
            // Active blessings fill the first slots, then unlocked slots show empty, then the rest
            // show locked.
            if (i < active.Count)
            {
                blessingSlots[i].LoadBlessing(active[i]);
            }
            else if (i < blessingCurrentSlots)
            {
                blessingSlots[i].ShowEmptySlot();
            }
            else
            {
                blessingSlots[i].ShowLockedSlot();
            }
        }
    }

    public void LoadOfferings()
    {
        foreach (OfferingSlot slot in offeringSlots)
        {
            slot.LoadOffering();
        }
    }

    public void OpenOfferingPanel()
    {
        GM.TabSwitcher(offeringPanel, true, false);
        LoadOfferings();
    }

    //returns {blessings expired, blessings auto-renewed}
    public int[] ProcessBlessings(float duration, bool offline)
    {
        int[] result = new int[2];
        List<Blessing> expired = new List<Blessing>();

        // Expired blessings are collected and removed after the loop, because removing from the
        // list while iterating it would throw.
        foreach (Blessing blessing in GM.player.blessings.activeBlessings)
        {
            blessing.ExpirationTimerTick(duration, GM);
            if (blessing.durationRemaining <= 0)
            {
                // A blessing set to auto-renew stays active if the renewal succeeds; otherwise it
                // expires like any other.
                if (blessing.autoRenew && blessing.AttemptAutoRenew(GM))
                {
                    result[1]++;
                }
                else
                {
                    expired.Add(blessing);
                    result[0]++;
                }
            }
        }

        foreach (Blessing blessing in expired)
        {
            GM.player.blessings.activeBlessings.Remove(blessing);
        }

        //offerings that are not locked get replaced when the reset timer runs out
        GM.player.blessings.blessingResetTimer -= duration;
        // The timer resets once per call however far below zero it went, so a long offline period
        // refreshes the offerings only once.
        if (GM.player.blessings.blessingResetTimer <= 0)
        {
            GM.player.blessings.blessingResetTimer = 28800f;
            for (int i = 0; i < blessingAvailableSlots; i++)
            {
                Blessing offering = GM.player.blessings.GetAvailableBlessing(i);
                if (offering == null || !offering.autoRenew)
                {
                    GenerateNewAvailableBlessing(i);
                }
            }
            // Offline runs skip UI refreshes and the expiry pop-up, and only return the counts.
            if (!offline) LoadOfferings();
        }

        if (result[0] > 0 && !offline)
        {
            GM.PopUpBox("Blessing Expired", result[0].ToString() + " blessing" + CustomFunx.PluralOrNot(result[0]) + " ran out.", 2, Feature.blessings);
        }

        return result;
    }

    public void SetUpOnStartUp()
    {
        blessingFeature = GM.player.GetFeature(Feature.blessings);
        blessingParty = GM.heroMgr.GetParty(Activities.blessing);

        // Null lists from a save are replaced with empty ones, so the loops below and the tick
        // never meet null.
        if (GM.player.blessings.activeBlessings == null) GM.player.blessings.activeBlessings = new List<Blessing>();
        if (GM.player.blessings.availableBlessings == null) GM.player.blessings.availableBlessings = new List<Blessing>();
        //a blessing's name is not saved: a loaded one gets a new name
        foreach (List<Blessing> blessings in new[] { GM.player.blessings.activeBlessings, GM.player.blessings.availableBlessings })
        {
            foreach (Blessing blessing in blessings)
            {
                if (blessing.name == null) blessing.name = RandGen.GenerateBlessingName(blessing.bonusType);
            }
        }

        // Runs before LoadBlessings, because blessingCurrentSlots decides which slots show as
        // empty and which as locked.
        UpdateBonuses();

        GM.TabSwitcher(detailsPanel, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);

        LoadOfferings();
        LoadBlessings();
    }

    public void UpdateBonuses()
    {
        // Party effect times worker bonus feeds blessingPowerBonus, which is then scaled by the
        // global blessing power mod.
        workerHeroTalentBonus = blessingParty.CalculatePartyEffect(GM) * blessingFeature.GetWorkerBonus(0.02, GM);
        blessingPowerBonus = workerHeroTalentBonus * GM.GetGlobalModValue(GlobalModTypes.blessingPower, true, ModType.mult);
        blessingCostReduxBonus = GM.GetGlobalModValue(GlobalModTypes.blessingCost, true, ModType.mult);
        blessingDurationBonus = (float)GM.GetGlobalModValue(GlobalModTypes.blessingDuration, true, ModType.mult);
        // The offering count bounds the reset loop in ProcessBlessings; the blessing count is the
        // cap that EnactBlessing checks.
        blessingAvailableSlots = GM.player.blessings.CalculateOfferingSlots(GM);
        blessingCurrentSlots = GM.player.blessings.CalculateBlessingSlots(GM);
    }
}
