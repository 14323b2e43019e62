/*
 * Runs the Reliquary tab: it lets the player activate and deactivate relics on a limited number of
 * pedestals, shows a selected relic's details, and manages the feature's upgrade grid and
 * confirmation dialogs. FixedUpdate only accumulates time, and Update turns that time into
 * periodic work: relic cooldowns and triggers, the grid reset countdown, achievement checks and a
 * refresh of the cached bonus multipliers. Those multipliers are computed in UpdateBonuses and
 * read by the details and overlay panels. One confirmation panel serves two purposes: a non-null
 * selectedUpgNode routes confirmation to a grid upgrade, otherwise to relic activation.
 * SetupOnStartup (or UnlockReliquary) must run before the tab is used, since it loads the feature,
 * the party and the slot contents.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RelicMgr : MonoBehaviour
{
    public GameManager GM;
    
    /// <summary>
    /// Game-speed-scaled seconds gathered by FixedUpdate since the last relic tick.
    /// </summary>
    private float tickTime;
    private readonly float tickPeriod = 15f;
    /// <summary>
    /// Unscaled seconds since the last bonus refresh.
    /// </summary>
    private float bonusTickTime;
    private readonly float bonusTickPeriod = 60f;

    [Header("Header Stuff")]
    public GameFeature relicFeature;
    public Party relicParty;
    [SerializeField] private Toggle confirmActionToggle;
    public Slider relicXpBar;
    public TMP_Text relicXpText;
    public TMP_Text relicsLevelText;
    public TMP_Text workersText;
    public TMP_Text yodorkChat;

    [SerializeField] private Transform activeSlotContainer;
    /// <summary>
    /// Filled in Awake in hierarchy order, so index i here is the i-th pedestal on screen and the
    /// i-th active relic in DisplayActiveSlots.
    /// </summary>
    public RelicSlot[] activeSlots;
    [SerializeField] private Transform inactiveSlotContainer;
    private RelicSlot[] inactiveSlots;
    public Relic selectedRelic;
    /// <summary>
    /// Holds "Activate" or "Deactivate", which is inserted verbatim into the confirmation question.
    /// </summary>
    private string confirmMode = "";

    [Header("Details Panel")]
    [SerializeField] private CanvasGroup detailsPanel;
    [SerializeField] private TMP_Text relicNameText;
    [SerializeField] private TMP_Text relicDescext;
    [SerializeField] private TMP_Text relicLevelText;
    [SerializeField] private Image relicImage;
    [SerializeField] private Transform maxedRelicImage;
    [SerializeField] private TMP_Text activateCooldownText;
    [SerializeField] private TMP_Text equipCooldownText;
    [SerializeField] private TMP_Text chargeMethosText;
    [SerializeField] private Slider chargeSlider;
    [SerializeField] private TMP_Text chargeProgressText;
    [SerializeField] private TMP_Text activationCycleText;
    [SerializeField] private Image[] bonusImage;
    [SerializeField] private TMP_Text[] bonusText;
    [SerializeField] private Image[] productionImage;
    [SerializeField] private TMP_Text[] productionText;
    [SerializeField] private Image[] drawbackImage;
    [SerializeField] private TMP_Text[] drawbackText;
    [SerializeField] private Button activateButton;
    [SerializeField] private TMP_Text activateButtonText;
    private bool detailsOpen;

    [Header("Overlay Panel")]
    private bool overlayOpen;
    [SerializeField] private CanvasGroup overlayPanel;
    public TMP_Text relicsHeroesText;
    public TMP_Text relicsHeroesBonusText;
    public TMP_Text relicsBonusesText;
    /// <summary>
    /// All bonus multipliers start at 1, the neutral value for multiplication, until UpdateBonuses
    /// first overwrites them.
    /// </summary>
    public double relicPowerBonus = 1;
    public double relicChargeBonus = 1;
    public double relicProductionBonus = 1;
    public double relicTriggerCycleBonus = 1;
    public double relicUnequipCooldownBonus = 1;
    public double relicActivateCooldownBonus = 1;
    public double relicFeatureXpGain = 1;
    public double relicDrawbackReduction = 1;
    public int availableUpgPoints;
    public TMP_Text currentUpgPointsText;
    public Transform upgradeNodeContainer;
    private FeatureUpgradeNode[] featureUpgradeNodes;
    public FeatureUpgradeNode selectedUpgNode;
    [SerializeField] private Toggle confirmUpgradesToggle;
    public Button gridResetButton;
    public TMP_Text gridResetTimeText;

    [Header("Confirmation Stuff")]
    public CanvasGroup confirmationPanel;
    public Image confirmationImage;
    public TextMeshProUGUI confirmationText;
    private bool confirmationDone;

    private void Awake()
    {
        detailsPanel.gameObject.SetActive(true);
        overlayPanel.gameObject.SetActive(true);
        confirmationPanel.gameObject.SetActive(true);
        
        GM.TabSwitcher(detailsPanel, false, true);
        GM.TabSwitcher(overlayPanel, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);

        // GetComponentsInChildren returns components in hierarchy order, which fixes the index
        // order used by every slot loop in this class.
        activeSlots = activeSlotContainer.GetComponentsInChildren<RelicSlot>();
        inactiveSlots = inactiveSlotContainer.GetComponentsInChildren<RelicSlot>();
        featureUpgradeNodes = upgradeNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>();
    }

    public void FixedUpdate()
    {
        if (!GM.gameIsRunning) return;
        
        if (!relicFeature.unlocked) return;

        // Scaled by gameSpeed so that faster game speed advances relic time faster; accumulation
        // stops entirely while the game is paused or the feature is locked.
        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
        bonusTickTime += Time.fixedDeltaTime;
    }

    private void Update()
    {
        // The threshold scales with gameSpeed too, so a tick fires about every 15 real seconds at
        // any speed but carries more game time. At gameSpeed 2, tickTime grows by 2 per second and
        // fires past 30, passing about 30 seconds of game time to ProcessRelicTime.
        if (tickTime > tickPeriod * GM.gameSpeed)
        {
            // The whole accumulated amount, including any overshoot past the threshold, is
            // subtracted, and the same amount is then passed to ProcessRelicTime before the
            // accumulator is zeroed.
            GM.player.reliquary.upgradeGridResetTimer -= tickTime;
            
            if (overlayOpen) UpdateGridTimer();
            
            ProcessRelicTime(tickTime);
            tickTime = 0;
        }

        // Unscaled, so the bonus refresh runs about once a minute of real play regardless of game
        // speed.
        if (bonusTickTime > bonusTickPeriod)
        {
            GM.cheevMgr.CheckCheevProgress(13200, 0);
            GM.cheevMgr.CheckCheevProgress(13210, 0);
            
            UpdateBonuses();
            bonusTickTime = 0;
        }
    }

    public void SetupOnStartup()
    {
        relicFeature = GM.player.GetFeature(Feature.relics);
        // While the feature is locked nothing below runs, so relicParty and the slot displays stay
        // unloaded until UnlockReliquary calls this again.
        if (!relicFeature.unlocked) return;
        
        relicParty = GM.heroMgr.GetParty(Activities.relics);

        // Covers toggle ids 1 and 2 from SetConfirmationToggle, syncing both checkboxes with the
        // saved settings.
        for (int i = 1; i < 3; i++)
        {
            SetConfirmationToggle(i);
        }

        SetDefaultChat();
        
        LoadUpgradeNodes();
        HideDetailsPanel();
        DisplayActiveSlots();
        DisplayInactiveSlots();
        AdjustWorkers(0);
        UpdateXp();
    }

    public void ActivateRelic()
    {
        // First of two passes when confirmations are enabled: it only opens the dialog and
        // returns. ConfirmAction sets confirmationDone and calls this method again to perform the
        // action.
        if (!confirmationDone && GM.player.reliquary.confirmActions)
        {
            if (selectedRelic.active)
            {
                confirmMode = "Deactivate";
            }
            else
            {
                confirmMode = "Activate";
            }
            
            ShowActionConfirmationBox();
            return;
        }


        if (selectedRelic.active)
        {
            // The loop does not stop at the first match, so every pedestal holding the selected
            // relic is cleared.
            foreach (RelicSlot slot in activeSlots)
            {
                if (slot.relic != null && slot.relic == selectedRelic)
                {
                    slot.SetAsEmpty();
                    selectedRelic.Deactivate(GM);
                }
            }
        }
        else
        {
            // These checks are done in order: cooldown, then hero assignment, then pedestal
            // capacity. The first failing check shows its message and stops the activation.
            if (selectedRelic.activeCooldown > 0)
            {
                GM.PopUpMessage("Relic still on activate cooldown!  Cannot Activate!");
                return;
            }

            if (selectedRelic.assignedHero != null)
            {
                GM.PopUpMessage("Relic is equippped!  Cannot Activate!");
                return;
            }
            
            var confirmedActiveSlots = GM.player.reliquary.ConfirmActiveSlots(GM);
            // Counts occupied pedestals against the number currently unlocked. activeSlots may
            // contain more slot objects than that number, so the array length is not the limit.
            if (CurrentActive() >= confirmedActiveSlots)
            {
                GM.PopUpMessage("Relic Pedestals Are Full!  Cannot Activate!");
                return;
            }
            
            foreach (RelicSlot slot in activeSlots)
            {
                // Takes the first empty pedestal in hierarchy order.
                if (slot.relic == null)
                {
                    selectedRelic.active = true;
                    slot.LoadRelic(selectedRelic);
                    GM.PopUpMessage("Relic Activated!");
                    break;
                }
            }
        }

        // Resets the flag so the next action asks for confirmation again.
        confirmationDone = false;
        DisplayInactiveSlots();
        HideDetailsPanel();
    }
    
    public void ActivateTab()
    {
        DisplayActiveSlots();
        DisplayInactiveSlots();
        UpdateXp();

        Hint hint = GM.player.GetHint(68576);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0,
                "Welcome to the Reliquary!  Here you can see detailed information about your relics and activate/deactivate them.", "Look\nHere", 770);
            hint.CompleteHint();
        }

        BGMcontroller.Instance.SwapMusic(AudioTrack.relics, GM.player.settings.audioVolume);
    }

    public void AdjustWorkers(int amount)
    {
        // Goes through the shared GameManager worker adjustment; a zero amount, as used by
        // SetupOnStartup, only refreshes the displays below.
        GM.AdjustWokers(relicFeature, amount);
        
        workersText.text = relicFeature.assignedWorkers.ToString("n0");
        UpdateBonuses();
        GM.fortressMgr.GetBuildingSlot(50).UpdateWorkers();
        // Worker count feeds into UpdateBonuses, so an open details panel is redrawn to show the
        // new cooldown and cycle values.
        if (detailsOpen) ShowDetailsPanel(selectedRelic);
    }

    public void CancelAction()
    {
        GM.TabSwitcher(confirmationPanel, false, false);
        // Clearing the node stops a later relic confirmation from being sent to ConfirmUpgrade.
        selectedUpgNode = null;
    }

    public void CheckForUnlocks(int id)
    {
        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            // A locked node unlocks only if each prerequisite upgrade in unlockNodeRequired has
            // reached the level at the same index of unlockLevelsRequired; the two arrays are read
            // in parallel. A node with no prerequisites passes and unlocks.
            if (!node.upgrade.unlocked)
            {
                node.SetTooltip();
                
                int counter = 0;
                bool upgradeUnlocked = true;
                
                foreach (int unlockNodeRequired in node.data.unlockNodeRequired)
                {
                    FeatureUpgrade prereqNode = GM.player.reliquary.GetFeatureUpgrade(unlockNodeRequired);
                    if (prereqNode.level < node.data.unlockLevelsRequired[counter])
                    {
                        upgradeUnlocked = false;
                    }

                    counter++;
                }
                
                if (upgradeUnlocked)
                {
                    node.UnlockNode(Feature.relics);
                }
            }
        }
        
        switch (id)
        {
            case 111:
            case 121:
            case 203:
            case 303:
            {
                Relic newRelic = GM.player.reliquary.UnlockRelic(0);
                // A null result means no relic was unlocked, so no popup is shown and the switch
                // is left early.
                if (newRelic == null) return;

                var relicData = RelicDB.GetRelicData(newRelic.id);
                GM.PopUpBox("Relic Discovered", "The relic, " + relicData.name + ", has been discovered!", 2, Feature.relics, "", relicData.icon);
            }
                break;


            case 304:
            {
                GM.factionMgr.UnlockFaction(30);
            }
                break;
        }
    }

    public void ConfirmAction()
    {
        // A pending grid node takes priority; ShowUpgradeConfirmationBox sets it and CancelAction
        // or closing the overlay clears it.
        if (selectedUpgNode != null)
        {
            ConfirmUpgrade();
            return;
        }
        
        // Lets the second pass of ActivateRelic skip the dialog and perform the action.
        confirmationDone = true;
        ActivateRelic();
        GM.TabSwitcher(confirmationPanel, false, false);
    }

    public void ConfirmUpgrade()
    {
        selectedUpgNode.Upgrade();
        GM.TabSwitcher(confirmationPanel, false, false);
    }

    public int CurrentActive()
    {
        int result = 0;

        foreach (RelicSlot slot in activeSlots)
        {
            // A slot counts as occupied only if it holds a relic whose id is not 0.
            if (slot.relic != null && slot.relic.id != 0) result++;
        }

        return result;
    }

    public void DisplayActiveSlots()
    {
        var confirmedActiveSlots = GM.player.reliquary.ConfirmActiveSlots(GM);
        var activeRelics = GM.player.reliquary.GetActiveRelics(GM);

        // Slots past the unlocked count are hidden; visible slots are filled from the active relic
        // list in order, and the rest are shown empty. With 5 slots, 3 unlocked and 2 active
        // relics: slots 0 and 1 loaded, slot 2 empty, slots 3 and 4 hidden.
        for (int i = 0; i < activeSlots.Length; i++)
        {
            if (i < confirmedActiveSlots)
            {
                activeSlots[i].gameObject.SetActive(true);
                
                if (i < activeRelics.Count())
                {
                    activeSlots[i].LoadRelic(activeRelics[i]);
                }
                else
                {
                    activeSlots[i].SetAsEmpty();
                }
            }
            else
            {
                activeSlots[i].gameObject.SetActive(false);
            }
        }
    }

    public void DisplayInactiveSlots()
    {
        int counter = 0;

        // Packs inactive relics into consecutive slots starting at 0, so this assumes there are no
        // more inactive relics than inactive slots.
        foreach (Relic relic in GM.player.reliquary.relics)
        {
            if (!relic.active)
            {
                inactiveSlots[counter].gameObject.SetActive(true);
                inactiveSlots[counter].LoadRelic(relic);
                counter++;
            }
        }
        
        // Hides the leftover slots from the first unused index to the end.
        for (int i = counter; i < inactiveSlots.Length; i++)
        {
            inactiveSlots[i].gameObject.SetActive(false);
        }
    }
    
    public void GainRelicFeatureXP(int relicLevel)
    {
        // Growth per level is capped at 2.65, which 1.05^n first exceeds at level 20. Level 10
        // gives 10 × 1.629 × 15 ≈ 244 XP and level 20 gives 20 × 2.65 × 15 = 795 XP, both before
        // the relicFeatureXpGain multiplier.
        double repeatedValue = Math.Pow(1.05, relicLevel);
        if (repeatedValue > 2.65) repeatedValue = 2.65;
        double gainedXp = relicLevel * repeatedValue * 15d * relicFeatureXpGain;
        relicFeature.GainXP(gainedXp, GM, relicParty);
        
        UpdateXp();
    }

    public void LoadUpgradeNodes()
    {
        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            node.LoadUpgrade();
        }
    }

    public void HideDetailsPanel()
    {
        detailsOpen = false;
        
        GM.TabSwitcher(detailsPanel, false, false);
        SetDefaultChat();
    }

    public int ProcessRelicTime(float duration)
    {
        int result = 0;
        
        // Every owned relic's cooldowns advance, whether it is active or not.
        foreach (Relic relic in GM.player.reliquary.relics)
        {
            relic.Cooldown(duration, GM);
        }
        
        // Only relics on pedestals advance their trigger cycle; the return value is the sum of
        // what their TriggerTime calls report.
        foreach (RelicSlot slot in activeSlots)
        {
            if (slot.relic != null && slot.relic.id != 0)
            {
                result += slot.relic.TriggerTime(duration, GM);
            }
        }
        
        return result;
    }

    public void ResetUpgradeGrid()
    {
        GM.player.reliquary.ResetUpgrades();
        
        UpdateBonuses();
        LoadUpgradeNodes();
        
        // Forcing overlayOpen to false makes ToggleOverlay take its opening branch, which redraws
        // the points, bonuses and timer after the reset and leaves the overlay marked open.
        overlayOpen = false;
        ToggleOverlay();
        
        GM.PopUpMessage("Your Reliquary upgrade grid has been reset!");
    }

    public void SetConfirmationToggle(int whichToggle)
    {
        switch (whichToggle)
        {
            case 1:         //Confirm Relic Activation / Deactivation
                // SetIsOnWithoutNotify updates the checkbox without firing its onValueChanged
                // event, so syncing from saved settings does not toggle the setting back.
                confirmActionToggle.SetIsOnWithoutNotify(GM.player.reliquary.confirmActions);
                break;
            
            case 2:         //Confirm Grid Upgrade
                confirmUpgradesToggle.SetIsOnWithoutNotify(GM.player.reliquary.confirmUpgrades);
                break;
        }
    }

    public void SetDefaultChat()
    {
        yodorkChat.text = "To my Reliquary I welcome you!  My swamp it is not, but better than being skewered by skeletons it is.  Out check these awesome relics you must!";
    }

    public void ShowActionConfirmationBox()
    {
        GM.TabSwitcher(confirmationPanel, true, false);
        // Uses selectedRelic and confirmMode, which ActivateRelic sets before calling this.
        confirmationImage.sprite = selectedRelic.GetData().icon;
        confirmationText.text = "Are you sure you want to " + confirmMode + " " + selectedRelic.GetData().name + "?";
    }
    
    public void ShowDetailsPanel(Relic relic)
    {
        Hint hint = GM.player.GetHint(68577);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, 112, 108,
                "When you deactivate a relic, it goes on cooldown and the activate cooldown must reach zero before you can activate it again", "Look\nHere", 775);
            hint.CompleteHint();
        }

        detailsOpen = true;
        
        // Stored so that ActivateRelic and the worker refresh in AdjustWorkers act on the relic
        // shown here.
        selectedRelic = relic;
        GM.TabSwitcher(detailsPanel, true, false);

        relicImage.sprite = selectedRelic.GetData().icon;
        relicNameText.text = selectedRelic.GetData().name;
        relicDescext.text = selectedRelic.GetData().desc;

        //COOLDOWN TIMERS
        if (relic.activeCooldown <= 0)
        {
            activateCooldownText.text = "None";
        }
        else
        {
            activateCooldownText.text = DisplayConversions.FormatTime_D_H_M_S(relic.GetCurrentActivationCooldown(GM), 2);
        }

        if (relic.equipCooldown <= 0)
        {
            equipCooldownText.text = "None";
        }
        else
        {
            equipCooldownText.text = DisplayConversions.FormatTime_D_H_M_S(relic.GetCurrentEquipCooldown(GM), 2);
        }
        
        
        //LEVEL
        if (relic.level >= relic.GetData().maxLevel)
        {
            maxedRelicImage.gameObject.SetActive(true);
            relicLevelText.text = "";
        }
        else
        {
            maxedRelicImage.gameObject.SetActive(false);
            relicLevelText.text = relic.level.ToString();
        }
        
        //TRIGGER COUNT
        float raw = selectedRelic.GetData().activationTimeReqd / (float)relicTriggerCycleBonus;
        float current = selectedRelic.triggerTime / (float)relicTriggerCycleBonus;
        activationCycleText.text = (DisplayConversions.FormatTime_D_H_M_S(raw, 3) + " | " + DisplayConversions.FormatTime_D_H_M_S(current, 3) + " left");
        
        //CHARGE
        chargeMethosText.text = DisplayConversions.RelicChargeModeString(selectedRelic.GetData().chargeMode);
        // The required charge is set lazily the first time the panel shows a relic whose value is
        // still 0.
        if (relic.chargeRequired == 0) relic.SetChargeRequired();
        chargeProgressText.text = DisplayConversions.Display_KMBT(selectedRelic.charge) + " / " + DisplayConversions.Display_KMBT(selectedRelic.chargeRequired);
        if (relic.charge == 0)
        {
            chargeSlider.value = 0;
        }
        else
        {
            // Gives a fraction, for example 250 charge of 1000 required gives 0.25; zero charge
            // sets the slider to 0 directly.
            chargeSlider.value = (float)(relic.charge / relic.chargeRequired);
        }
        
        
        //BONUSES
        int count = 0;
        // The details panel has three fixed bonus rows; unused rows are hidden below. Each tooltip
        // is keyed by the image GameObject's name, so those names must differ from each other.
        foreach (var bonusType in relic.GetData().bonusType)
        {
            bonusImage[count].gameObject.SetActive(true);
            bonusImage[count].sprite = CustomFunx.GetGlobalModIcon(bonusType);
            GM.tooltipPopup.tooltips[bonusImage[count].name] = CustomFunx.GetGlobalModDescription(bonusType);
            bonusText[count].text = DisplayConversions.FormatBonusForDisplay(bonusType, relic.GetBonus(bonusType, GM), UpgradeDisplayType.xMultiplier, 2);
            count++;
        }
        for (; count < 3; count++)
        {
            bonusImage[count].gameObject.SetActive(false);
            bonusText[count].text = "";
        }
        
        //PRODUCTION
        count = 0;
        foreach (var productionType in relic.GetData().productionRes)
        {
            productionImage[count].gameObject.SetActive(true);
            productionImage[count].sprite = CustomFunx.GetResourceSprite(productionType);

            // A one-unit Resource is created only to get the resource's display name for the
            // tooltip.
            var res = new Resource(productionType, 1);
            GM.tooltipPopup.tooltips[productionImage[count].name] = res.DisplayName();
            productionText[count].text = DisplayConversions.Display_KMBT(relic.GetProduction(productionType, GM));
            count++;
        }
        for (; count < 3; count++)
        {
            productionImage[count].gameObject.SetActive(false);
            productionText[count].text = "";
        }
        
        //DRAWBACK
        count = 0;
        foreach (var effectType in relic.GetData().heroDrawback)
        {
            drawbackImage[count].gameObject.SetActive(true);
            drawbackImage[count].sprite = CustomFunx.GetGlobalModIcon(effectType);
            GM.tooltipPopup.tooltips[drawbackImage[count].name] = CustomFunx.GetGlobalModDescription(effectType);
            drawbackText[count].text = DisplayConversions.Xmult(relic.GetDrawback(effectType, GM), 2);
            count++;
        }
        for (; count < 3; count++)
        {
            drawbackImage[count].gameObject.SetActive(false);
            drawbackText[count].text = "";
        }
        
        //ACTIVATE STUFF
        if (selectedRelic.active)
        {
            yodorkChat.text = "Active this relic is.  Deactivate it you can, but know you must that activated again it cannot be until expired its cooldown timer is!";
            activateButtonText.text = "Deactivate";
            activateButton.interactable = true;
        }
        else
        {
            activateButtonText.text = "Activate";
            if (selectedRelic.activeCooldown > 0)
            {
                yodorkChat.text = "Inactive this relic is, but activate it you cannot until expired its activate cooldown is!";
                activateButton.interactable = false;
            }
            else if (GM.player.reliquary.ConfirmActiveSlots(GM) <= CurrentActive())
            {
                yodorkChat.text = "Inactive this relic is, but activate it you cannot because an available pedestal for it you have not";
                activateButton.interactable = false;
            }
            else if (relic.AssignedToHero())
            {
                yodorkChat.text = "Inactive this relic is, but activate it you cannot because equipped to a hero it is";
                activateButton.interactable = false;
            }
            else
            {
                yodorkChat.text = "Inactive this relic is, and activate it you can, but care you must take because if not certain you are, once deactivated it is, wait for the cooldown to activate again you must";
                activateButton.interactable = true;
            }
        }
    }
    
    public void ShowUpgradeConfirmationBox(FeatureUpgradeNode node)
    {
        GM.TabSwitcher(confirmationPanel, true, false);
        // Setting the node here is what makes ConfirmAction run ConfirmUpgrade instead of a relic
        // action.
        selectedUpgNode = node;

        confirmationImage.sprite = node.upgradeImage.sprite;
        confirmationText.text = "Confirm upgrading\n\n<smallcaps>" + node.data.name + "</smallcaps>\n(" + node.data.desc + ")?";
    }

    public void ToggleConfirmationBox(int whichBox)
    {
        switch (whichBox)
        {
            case 1:
                // The flag is flipped in saved data first, then the checkbox is synced without
                // notification so it does not flip the flag again.
                GM.player.reliquary.confirmActions = !GM.player.reliquary.confirmActions;
                break;
            
            case 2:
                GM.player.reliquary.confirmUpgrades = !GM.player.reliquary.confirmUpgrades;
                break;
        }
        
        SetConfirmationToggle(whichBox);
    }

    public void ToggleOverlay()
    {
        if (overlayOpen)
        {
            GM.TabSwitcher(overlayPanel, false, false);
            // Closing the overlay drops any pending grid selection.
            selectedUpgNode = null;
        }
        else
        {
            GM.TabSwitcher(overlayPanel, true, false);
            
            relicsHeroesText.text = relicParty.heroes.Count.ToString();
            relicsHeroesBonusText.text = DisplayConversions.Xmult(relicParty.CalculatePartyEffect(GM), 2);
            
            SetConfirmationToggle(2);
            UpdateRelicUpgradePoints();
            UpdateOverlayBonuses();
            UpdateGridTimer();
        }
        
        // The flag is flipped after either branch, so it tracks whether the panel was just opened.
        overlayOpen = !overlayOpen;
    }

    public void UpdateBonuses()
    {
        var partyEffect = relicParty.CalculatePartyEffect(GM);
        // Only the part of the worker bonus above 1 is scaled by grid upgrade 201. A worker bonus
        // of 1.2 with an upgrade value of 0.5 gives 1 + 0.2 × 0.5 = 1.1; an upgrade value of 0
        // gives 1.
        var workerBonus = 1 + ((relicFeature.GetWorkerBonus(.01, GM) - 1) * GM.player.reliquary.GetFeatureUpgradeValue(201));
        
        relicFeatureXpGain = GM.player.reliquary.GetFeatureUpgradeValue(100);
        // Party effect and worker bonus multiply into the two cooldown multipliers and the trigger
        // cycle multiplier only; the charge multiplier gets the party passive bonus instead.
        relicActivateCooldownBonus = GM.GetGlobalModValue(GlobalModTypes.relicActivateCooldown, true, ModType.mult) * partyEffect * workerBonus;
        relicUnequipCooldownBonus = GM.GetGlobalModValue(GlobalModTypes.relicEquipCooldown, true, ModType.mult) * partyEffect * workerBonus;
        relicTriggerCycleBonus = GM.GetGlobalModValue(GlobalModTypes.relicTriggerTime, true, ModType.mult) * partyEffect * workerBonus;
        relicDrawbackReduction = GM.GetGlobalModValue(GlobalModTypes.relicDrawbackReduce, true, ModType.mult);
        relicProductionBonus = GM.GetGlobalModValue(GlobalModTypes.relicProduction, true, ModType.mult);
        relicPowerBonus = GM.GetGlobalModValue(GlobalModTypes.relicPower, true, ModType.mult);
        relicChargeBonus = GM.GetGlobalModValue(GlobalModTypes.relicCharge, true, ModType.mult) * relicParty.GetPassiveBonus(18, 1, null);

        if (overlayOpen) UpdateOverlayBonuses();
    }

    public void UpdateGridTimer()
    {
        if (GM.player.reliquary.upgradeGridResetTimer <= 0)
        {
            gridResetTimeText.text = "Now";
            gridResetButton.interactable = true;
        }
        else
        {
            gridResetTimeText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.reliquary.upgradeGridResetTimer, 2);
            gridResetButton.interactable = false;
        }
    }

    public void UpdateOverlayBonuses()
    {
        // The line order has to match the labels on the overlay panel: power, charge, production,
        // trigger cycle, unequip and activate cooldowns, drawback, feature XP, then owned relics
        // against the total in the display list.
        relicsBonusesText.text = DisplayConversions.Xmult(relicPowerBonus, 2) + "\n" +
                                 DisplayConversions.Xmult(relicChargeBonus, 2) + "\n" +
                                 DisplayConversions.Xmult(relicProductionBonus, 2) + "\n" +
                                 DisplayConversions.Xmult(relicTriggerCycleBonus, 2) + "\n" +
                                 DisplayConversions.Xmult(relicUnequipCooldownBonus, 2) + "\n" +
                                 DisplayConversions.Xmult(relicActivateCooldownBonus, 2) + "\n" +
                                 DisplayConversions.Xmult(relicDrawbackReduction, 2) + "\n" +
                                 DisplayConversions.Xmult(relicFeatureXpGain, 2) + "\n\n" +
                                 GM.player.reliquary.relics.Count().ToString() + " of " + RelicDB.GetRelicDisplayList().Count().ToString();
    }

    public void UpdateRelicUpgradePoints()
    {
        availableUpgPoints = GM.player.reliquary.GetAvailableUpgPoints(GM, relicFeature);
        currentUpgPointsText.text = availableUpgPoints.ToString("n0");
    }

    public void UpdateXp()
    {
        relicXpBar.value = relicFeature.GetXpPercentage();
        relicXpText.text = relicFeature.GetXpString();
        relicsLevelText.text = relicFeature.level.ToString("n0");  
    }

    public void UnlockReliquary()
    {
        GM.player.GetFeature(Feature.relics).Unlock(GM, false);
        // Replaces any existing reliquary data with a fresh one before the initial relics are
        // unlocked into it.
        GM.player.reliquary = new Reliquary();
        foreach (var id in RelicDB.GetInitialUnlockedList())
        {
            GM.player.reliquary.UnlockRelic(id);
        }

        // Runs after the feature is unlocked, so SetupOnStartup gets past its locked check and
        // fills the tab.
        SetupOnStartup();
        
        GM.player.researchLab.UnlockResearch(65, GM, false);
        GM.player.researchLab.UnlockResearch(66, GM, false);
        GM.player.researchLab.UnlockResearch(67, GM, false);
        GM.player.researchLab.UnlockResearch(124, GM, false);
    }
}
