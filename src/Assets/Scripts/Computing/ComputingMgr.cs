/*
 * Runs the computing feature's simulation and screens. FixedUpdate banks game-scaled time, and
 * Update spends it on each short tick: it turns mainframe compute into stored compute, advances
 * the foundries and refreshes the displays. A slower tick recomputes the global bonuses. The
 * mainframe is a 9 by 7 grid of cells. BuildMainframeValues spreads every installed component's
 * effects over a pattern of cells, sums the cells into the player's computing totals, and then
 * cuts compute for excess heat or power draw. A preview pass runs the same math on copied
 * components, so a planned install can be compared with the live layout. The UI handlers write to
 * the player's computing state and then reload whatever depends on it.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ComputingMgr : MonoBehaviour
{
    /// <summary>
    /// Measured in game-scaled time. Update compares it times gameSpeed against a total that
    /// already includes gameSpeed, so a short tick fires about every 0.99 real seconds at any speed
    /// and carries gameSpeed times as much simulated time.
    /// </summary>
    public readonly float tickPeriod = 0.99f;
    /// <summary>
    /// The long tick only recomputes the global bonuses. That is a heavier job, because
    /// UpdateBonuses rebuilds the whole mainframe.
    /// </summary>
    public readonly float longTickPeriod = 180;
    float tickTime = 0;
    /// <summary>
    /// Starts 5 short of the 180 threshold, so at game speed 1 the first bonus recalculation comes
    /// about 5 seconds after the feature starts ticking.
    /// </summary>
    float longTickTime = 175;

    public GameManager GM;
    public GameFeature computingFeature;
    /// <summary>
    /// This field, computingFeature, computingBuilding and compute are all looked up from player
    /// and manager state in SetupOnStartup. Most methods here read them, so that setup has to run
    /// first.
    /// </summary>
    public Party computingParty;
    public Building computingBuilding;
    public Resource compute;
    /// <summary>
    /// Tab codes used throughout are 0 for foundry, 1 for fabricator, 3 for mainframe and 4 for
    /// upgrades. ConfirmAction, ShowConfirmation and ActivateTab branch on this value, and it
    /// starts at 0.
    /// </summary>
    int currentTab;

    /// <summary>
    /// Indexed [x, y], with x from 0 to 8 and y from 0 to 6. SetupOnStartup fills it from each
    /// cell's own coordinates, not from the child order, and GetMainframeCell is the bounds-checked
    /// way to read it.
    /// </summary>
    private readonly MainframeCell[,] mainframeGrid = new MainframeCell[9, 7];
    /// <summary>
    /// Holds the cells picked while in swap mode. SelectSwapCell never adds more than two, and
    /// ConfirmSwap acts only when exactly two are present.
    /// </summary>
    List<MainframeCell> swapList = new List<MainframeCell>();
    /// <summary>
    /// The upgrade ids left after the category and hide filters in DeterminePageCounts.
    /// LoadUpgrades pages through this list in order.
    /// </summary>
    List<int> upgradeIdList = new List<int>();

    /// <summary>
    /// These three category filters go to ComputeUpgradeData.GetUpgradeList. ToggleShowUpgrade
    /// flips them, and SetUpgButtonColors shows each as green when on and red when off.
    /// </summary>
    bool showComputeUpg = true;
    bool showChipUpg = true;
    bool showCompUpg = true;

    [Header("Header")]
    [SerializeField] Slider computingXpBar;
    [SerializeField] TMP_Text computingXpText;
    [SerializeField] TMP_Text computingLevelText;
    [SerializeField] TMP_Text computingChatText;
    [SerializeField] TMP_Text workersText;
    [SerializeField] TMP_Text computeHeaderAmtText;

    [Header("Resources")]
    public Transform resourceBoxContainer;
    /// <summary>
    /// The box order matters, because UpdateChips and UpdateChipValues pass each box's position as
    /// the chip index to IsChipUnlocked and GetChipUnlockLevel.
    /// </summary>
    ResourceBox[] resourceBoxes;

    [Header("Foundry Tab")]
    [SerializeField] CanvasGroup foundryTab;
    [SerializeField] Transform foundrySlotContainer;
    [SerializeField] FoundrySlot[] foundrySlots;
    /// <summary>
    /// Set when computing levels up in GainComputingXP. The next short tick consumes it to re-check
    /// how many foundries the player should have.
    /// </summary>
    public bool updateFoundryFlag = false;

    [SerializeField] CanvasGroup foundryMetricsPanel;
    [SerializeField] Transform foundryMetricsContainer;
    /// <summary>
    /// One image per metrics row. ShowFoundryMetricsPanel expects at least five TMP_Text children
    /// under each image and writes to positions 0 to 4.
    /// </summary>
    Image[] foundryMetricsImages;
    [SerializeField] TMP_Text foundryMetricsTitleText;
    [SerializeField] TMP_Text foundryMetricsTotalText;
    /// <summary>
    /// The slot that SetFoundryProduction changes. CloseFoundryMetricsPanel clears it.
    /// </summary>
    FoundrySlot selectedFoundrySlot;

    [Header("Fabricator Tab")]
    public CanvasGroup fabricatorTab;
    [SerializeField] Toggle confirmComponentToggle;
    [SerializeField] Toggle showOnlyBestToggle;
    [SerializeField] Toggle hideLockedFabricatorToggle;
    public Transform powerContainer;
    ComponentBox[] powerCompBox;
    public Transform heatContainer;
    ComponentBox[] heatCompBox;
    public Transform cpuContainer;
    ComponentBox[] cpuCompBox;
    public Transform ramContainer;
    ComponentBox[] ramCompBox;
    public Transform storageContainer;
    ComponentBox[] storageCompBox;
    public Transform utilityContainer;
    ComponentBox[] utilityCompBox;

    //Virtual mainframe component details popup
    public int selectedComponent = 0;
    /// <summary>
    /// True only while ConfirmAction is calling FabricateComponent, which lets that call get past
    /// the confirmation prompt. lastBuyWasQuick records which fabricate path opened the prompt, so
    /// the confirmed retry repeats the same path.
    /// </summary>
    public bool confirmedComponentBuy = false;
    public bool lastBuyWasQuick = false;
    [Header("Component Details Panel")]
    [SerializeField] CanvasGroup compDetailsPanel;
    [SerializeField] Image compDetailsImage;
    [SerializeField] TMP_Text compDetailsName;
    [SerializeField] TMP_Text compDetailsType;
    [SerializeField] TMP_Text compDetailsDesc;
    [SerializeField] Transform deetsThisCellEffectsContainer;
    Image[] deetsThisCellEffectsImage;
    TMP_Text[] deetsThisCellEffectsText;
    [SerializeField] Transform deetsOtherCellEffectsContainer;
    Image[] deetsOtherCellEffectsImage;
    TMP_Text[] deetsOtherCellEffectsText;
    [SerializeField] TMP_Text compDetailsMetrics;
    [SerializeField] Image compDetailsArea;
    [SerializeField] Image compDetailsMiniImage;
    [SerializeField] CostBoxSimple[] compDetailsCostBoxes;
    [SerializeField] Button compDetailsFabricateBtn;
    /// <summary>
    /// Remembered so that a non-quick fabricate can reopen the details panel for the same box and
    /// show updated counts and affordability.
    /// </summary>
    ComponentBox selectedComponenetBox;

    [Header("Mainframe Tab")]
    public CanvasGroup mainframeTab;
    [SerializeField] Toggle hideLockedMainframeToggle;
    [SerializeField] Toggle hideMainframeTypeToggle;
    [SerializeField] TMP_Text computeAmountText;
    [SerializeField] Transform ramAlertImage;
    [SerializeField] TMP_Text computeRateText;
    [SerializeField] TMP_Text computeFullText;
    [SerializeField] TMP_Text discardText;
    [SerializeField] Button[] computeRateButtons;
    public AnimatedBar heatBar;
    public AnimatedBar powerBar;
    public AnimatedBar ramBar;
    public AnimatedBar storageBar;
    public Transform mainframeGridContainer;
    /// <summary>
    /// The flat list used for every pass over all cells: resets, effect application, calculation
    /// and summing. The grid above is used only for positional lookups.
    /// </summary>
    MainframeCell[] mainframeCells;
    /// <summary>
    /// EnterSwapMode sets this and CancelSwap clears it.
    /// </summary>
    public bool swapMode;
    [SerializeField] Transform swapBox;
    [SerializeField] Button swapButton;
    [SerializeField] Button cancelSwapButton;
    [SerializeField] Button confirmSwapButton;
    [SerializeField] TMP_Text swapInstructionText;

    //Cell details popup
    [Header("Cell Details Panel")]
    public CanvasGroup cellDetailsPanel;
    /// <summary>
    /// The cell that the details, install, remove and preview actions work on. CloseCellDetails
    /// sets it back to null.
    /// </summary>
    [SerializeField] MainframeCell selectedCell;
    [SerializeField] Image selCompImage;
    [SerializeField] TMP_Text selCompName;
    [SerializeField] TMP_Text selCompType;
    [SerializeField] TMP_Text selCompDesc;
    [SerializeField] Transform thisCellEffectsContainer;
    Image[] thisCellEffectsImage;
    TMP_Text[] thisCellEffectsText;
    [SerializeField] Transform otherCellEffectsContainer;
    Image[] otherCellEffectsImage;
    TMP_Text[] otherCellEffectsText;
    [SerializeField] TMP_Text AddCompButtonText;
    [SerializeField] Button removeCompButton;

    //Install component popup
    [Header("Install Component Panel")]
    public CanvasGroup installComponentPanel;
    [SerializeField] AdvancedButton[] selectTypeButtons;
    [SerializeField] Transform[] selCompBoxes;
    [SerializeField] Image[] selCompImages;
    [SerializeField] TMP_Text[] selCompOwned;
    [SerializeField] TMP_Text[] selCompInUse;
    [SerializeField] TMP_Text[] selCompAvail;
    [SerializeField] Transform[] selCompTip;
    [SerializeField] Button selCompRemoveBtn;
    /// <summary>
    /// Chosen in SelectComponentType. The indexes later passed to PreviewComponentLoad and
    /// QuickInstallComponent point into GetComponentListByType for this type, so the type has to be
    /// chosen first.
    /// </summary>
    ComponentType selectedCompType;

    //preview change panel
    [Header("Preview Change Panel")]
    public CanvasGroup previewChangePanel;
    /// <summary>
    /// The component id picked by PreviewComponentLoad or QuickInstallComponent. InstallComponent
    /// reads it.
    /// </summary>
    public int selectedInstallComponent =0;
    [SerializeField] Image oldPreviewImage;
    [SerializeField] Image newPreviewImage;
    [SerializeField] TMP_Text oldHeatText;
    [SerializeField] TMP_Text newHeatText;
    [SerializeField] TMP_Text oldPowerText;
    [SerializeField] TMP_Text newPowerText;
    [SerializeField] TMP_Text oldRamText;
    [SerializeField] TMP_Text newRamText;
    [SerializeField] TMP_Text oldStorageText;
    [SerializeField] TMP_Text newStorageText;
    [SerializeField] TMP_Text oldComputeText;
    [SerializeField] TMP_Text newComputeText;
    public Sprite mainframeEmpty;
    public Sprite mainframeFull;

    [Header("Upgrades Tab")]
    public CanvasGroup upgradesTab;
    public Transform upgradesContainer;
    ComputeUpgBox[] computeUpgBoxes;
    /// <summary>
    /// Page indexes start at 0. maxUpgPage holds the index of the last page, not the page count.
    /// </summary>
    int currentUpgPage;
    int maxUpgPage;
    [SerializeField] TMP_Text upgPageText;
    [SerializeField] Toggle confirmActionsToggle;
    [SerializeField] Toggle hideLockedToggle;
    [SerializeField] Toggle hideMaxedToggle;
    [SerializeField] Image computeUpgBtn;
    [SerializeField] Image chipUpgBtn;
    [SerializeField] Image componentUpgBtn;
    /// <summary>
    /// True only while ConfirmAction runs selectedUpgrade.Upgrade.
    /// </summary>
    public bool upgradeConfirmed;
    public ComputeUpgBox selectedUpgrade;

    //Feature Overlay
    [Header("Feature Overlay")]
    public CanvasGroup overlayWindow;
    /// <summary>
    /// While this is true, every short tick refreshes the overlay texts.
    /// </summary>
    bool overlayOpen;
    /// <summary>
    /// The bonus fields start at 1, which changes nothing when multiplied, until UpdateBonuses
    /// replaces them. Several act as divisors: the detail panels divide heat generation and power
    /// use by their bonuses, ShowConfirmation divides upgrade cost, and UpdateOverlay shows those
    /// and the component cost bonus inverted.
    /// </summary>
    public float foundrySpeedBonus = 1;
    public double componentCostBonus = 1;
    public double componentPowerBonus = 1;
    public float globalHeatCoolBonus = 1;
    public float globalHeatGenBonus = 1;
    public float globalPowerGenBonus = 1;
    public float globalPowerUseBonus = 1;
    public float globalRamBonus = 1;
    public float globalStorageBonus = 1;
    public double globalComputeBonus = 1;
    public float globalHeatThresholdMult = 1;
    public float upgCostBonus = 1;
    [SerializeField] TMP_Text computingHeroesText;
    [SerializeField] TMP_Text computingHeroEffectText;
    [SerializeField] TMP_Text computingBonusText;
    [SerializeField] TMP_Text computingMetricText;

    //Confirmation Prompt
    [Header("Confirmation Panel")]
    public CanvasGroup confirmationPanel;
    public Image confirmationImage;
    public TMP_Text confirmationText;

    [Header("Sprites")]
    public Sprite heatSprite;
    public Sprite powerSprite;
    public Sprite ramSprite;
    public Sprite storageSprite;
    public Sprite computeSprite;

    [Header("Cached Stuff")]
    public Sprite locked;
    /// <summary>
    /// Added to the base heat threshold before globalHeatThresholdMult is applied; see
    /// CalcHeatThreshold.
    /// </summary>
    public float globalHeatThresholdAdd;

    /// <summary>
    /// Awake gathers the UI element arrays. Each panel is switched on first so that Unity runs
    /// Awake on the objects inside it and so the child lookups below can see it, because
    /// GetComponentsInChildren without includeInactive skips inactive objects.
    /// </summary>
    void Awake()
    {
        //enable these tabs here so they actually Awake()
        fabricatorTab.gameObject.SetActive(true);
        mainframeTab.gameObject.SetActive(true);
        upgradesTab.gameObject.SetActive(true);
        overlayWindow.gameObject.SetActive(true);
        foundryMetricsPanel.gameObject.SetActive(true);
        compDetailsPanel.gameObject.SetActive(true);
        cellDetailsPanel.gameObject.SetActive(true);
        installComponentPanel.gameObject.SetActive(true);
        previewChangePanel.gameObject.SetActive(true);
        confirmationPanel.gameObject.SetActive(true);

        // Each panel is then passed to GM.TabSwitcher with false. The child lookups below still
        // depend on the panel objects being active at that point.
        GM.TabSwitcher(fabricatorTab, false, true);
        GM.TabSwitcher(mainframeTab, false, true);
        GM.TabSwitcher(upgradesTab, false, true);
        GM.TabSwitcher(overlayWindow, false, true);
        GM.TabSwitcher(foundryMetricsPanel, false, true);
        GM.TabSwitcher(compDetailsPanel, false, true);
        GM.TabSwitcher(cellDetailsPanel, false, true);
        GM.TabSwitcher(installComponentPanel, false, true);
        GM.TabSwitcher(previewChangePanel, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);

        resourceBoxes = resourceBoxContainer.GetComponentsInChildren<ResourceBox>();
        foundrySlots = foundrySlotContainer.GetComponentsInChildren<FoundrySlot>();
        foundryMetricsImages = foundryMetricsContainer.GetComponentsInChildren<Image>();

        powerCompBox = powerContainer.GetComponentsInChildren<ComponentBox>();
        heatCompBox = heatContainer.GetComponentsInChildren<ComponentBox>();
        cpuCompBox = cpuContainer.GetComponentsInChildren<ComponentBox>();
        ramCompBox = ramContainer.GetComponentsInChildren<ComponentBox>();
        storageCompBox = storageContainer.GetComponentsInChildren<ComponentBox>();
        utilityCompBox = utilityContainer.GetComponentsInChildren<ComponentBox>();
        deetsThisCellEffectsImage = deetsThisCellEffectsContainer.GetComponentsInChildren<Image>();
        deetsThisCellEffectsText = deetsThisCellEffectsContainer.GetComponentsInChildren<TMP_Text>();
        deetsOtherCellEffectsImage = deetsOtherCellEffectsContainer.GetComponentsInChildren<Image>();
        deetsOtherCellEffectsText = deetsOtherCellEffectsContainer.GetComponentsInChildren<TMP_Text>();

        // The order of the children here does not affect grid placement. Each cell carries its own
        // x_coord and y_coord.
        mainframeCells = mainframeGridContainer.GetComponentsInChildren<MainframeCell>();
        thisCellEffectsImage = thisCellEffectsContainer.GetComponentsInChildren<Image>();
        thisCellEffectsText = thisCellEffectsContainer.GetComponentsInChildren<TMP_Text>();
        otherCellEffectsImage = otherCellEffectsContainer.GetComponentsInChildren<Image>();
        otherCellEffectsText = otherCellEffectsContainer.GetComponentsInChildren<TMP_Text>();

        computeUpgBoxes = upgradesContainer.GetComponentsInChildren<ComputeUpgBox>();
    }

    /// <summary>
    /// FixedUpdate only adds up time. Nothing builds up while the game is not running or the
    /// feature is locked, so the ticks in Update stay frozen.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GM.gameIsRunning) { return; }
        if (!computingFeature.unlocked) { return; }

        //Tick the timer for when to refresh displays
        float duration = Time.fixedDeltaTime * GM.gameSpeed;
        tickTime += duration;
        longTickTime += duration;
    }

    /// <summary>
    /// Update acts once enough time has built up. The whole amount is passed as the duration, so
    /// production and foundry progress cover all the simulated time since the last tick.
    /// </summary>
    void Update()
    {
        //Refresh displays
        if (tickTime >= tickPeriod * GM.gameSpeed)
        {
            //Main update methods
            ProcessMainframeTime(tickTime);
            UpdateComputeDisplay();
            UpdateFoundries(tickTime);
            // The foundry count is re-checked here, on the next tick after a level-up, rather than
            // inside GainComputingXP.
            if (updateFoundryFlag)
            {
                UpdateFoundryAmount();
                updateFoundryFlag = false;
            }
            if (overlayOpen)
            {
                UpdateOverlay();
            }

            tickTime = 0;
        }

        // The long tick calls UpdateBonuses, which also rebuilds the live mainframe values through
        // BuildMainframeValues.
        if (longTickTime >= longTickPeriod * GM.gameSpeed)
        {
            UpdateBonuses();
            longTickTime = 0;
        }
    }

    /// <summary>
    /// Wires the manager to the player's saved computing state and brings every view into line with
    /// it. It runs on load and from UnlockComputing, and the order matters: foundries first, then
    /// the grid, then bonuses and the mainframe, then the displays.
    /// </summary>
    public void SetupOnStartup()
    {
        computingFeature = GM.player.GetFeature(Feature.computing);
        GM.player.computing.ConfirmFoundryAmount(computingFeature);
        computingParty = GM.heroMgr.GetParty(Activities.computing);
        computingBuilding = GM.player.fortress.GetBuilding(52);
        compute = GM.player.GetResource(ResourceType.compute);

        //Populate container with our current foundries
        LoadFoundrySlots();

        //setup mainframe
        foreach (MainframeCell cell in mainframeCells)
        {
            // The grid has to be filled before UpdateBonuses runs, because BuildMainframeValues
            // reaches GetMainframeCell through GetAffectedCells.
            mainframeGrid[cell.x_coord, cell.y_coord] = cell;
            cell.LoadComponent();
        }
        UpdateBonuses();    //edits mainframeCells and grid
        // LoadMainFrame rebuilds the values again after refreshing cell visibility and state, and
        // then updates the rate display and bars.
        LoadMainFrame();

        // An amount of 0 leaves the worker count as it is. The call still refreshes the worker
        // text and the building slot, and it reopens and refreshes the overlay if it is open.
        AdjustWorkers(0);
        // Reapplies the saved rate unit so the matching button is disabled.
        ChangeComputeDisplay(GM.player.computing.prodDisplay);

        //Initialize resource boxes
        foreach (ResourceBox box in resourceBoxes)
        {
            box.AssignResource(GM.player.GetResource(box.resource.type), 1500, true);
        }

        // The page count has to exist before ChangeUpgPage(0) reads maxUpgPage.
        DeterminePageCounts();
        ChangeUpgPage(0);
        SetUpgButtonColors();
        // -1 matches no case in ToggleSetting, so this call only syncs the checkboxes with the
        // saved settings and recomputes the upgrade pages.
        ToggleSetting(-1);

        // Puts the swap controls into their idle state: no cells picked and the confirm and cancel
        // buttons hidden.
        CancelSwap();
    }

    /// <summary>
    /// Called when the computing screen is shown. It starts the animated bars, refreshes the
    /// content of the current sub-tab, chips and XP, shows the first-visit hint once and switches
    /// the music.
    /// </summary>
    public void ActivateTab()
    {
        GM.headerMgr.InitiateSpecialRotation(12);

        // Only slots that hold a foundry get their bars started. The empty slots were hidden by
        // LoadFoundrySlots.
        foreach (FoundrySlot foundrySlot in foundrySlots)
        {
            if(foundrySlot.foundry != null)
            {
                foundrySlot.animatedBar.Activate();
                foundrySlot.UpdateBar();
            }
        }

        // Only the visible sub-tab is reloaded. The foundry tab, code 0, has nothing to load here
        // beyond the bars above.
        switch (currentTab)
        {
            case 1:
                UpdateComponentBoxes();
                break;

            case 3:
                LoadMainFrame();
                break;

            case 4:
                LoadUpgrades();
                break;
        }

        heatBar.Activate();
        powerBar.Activate();
        ramBar.Activate();
        storageBar.Activate();

        UpdateChips();
        UpdateChipValues();

        UpdateXpBar();

        // The swap controls appear only once purchase 258 has been bought at least once.
        if (GM.player.GetPurchase(258).purchased > 0)
        {
            swapBox.gameObject.SetActive(true);
        }
        else { swapBox.gameObject.SetActive(false); }

        Hint currentHint = GM.player.GetHint(5685);
        // CompleteHint marks the hint, so this welcome box appears on the first activation only.
        if (!currentHint.completed) {
            GM.GenHintBox(ArrowDir.none, 0, 0, "Welcome to the computing feature!  Let me show you around a bit!", "", 800);
            currentHint.CompleteHint();
        }

        //Switch BG music to the computing track
        BGMcontroller.Instance.SwapMusic(AudioTrack.computing, GM.player.settings.audioVolume);
    }

    /// <summary>
    /// Passes the worker change to GM and then updates whatever depends on the worker count.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(computingFeature, amount);

        // The flag is flipped before ToggleFeatureOverlay so that the toggle takes its opening
        // branch. The window stays open, and the call recomputes bonuses and refreshes the overlay
        // texts.
        if (overlayOpen)
        {
            overlayOpen = !overlayOpen;
            ToggleFeatureOverlay();
        }
        else if (amount != 0)
        {
            UpdateBonuses();
        }

        workersText.text = computingFeature.assignedWorkers.ToString("n0");

        GM.fortressMgr.GetBuildingSlot(computingBuilding.id).UpdateWorkers();
    }

    /// <summary>
    /// Multiplies the chosen compute total, preview or live, by the heat factor and the power
    /// factor. For example, a heat factor of 0.5 and a power factor of 0.8 leave 40% of the
    /// compute. It has to run after the totals are summed, since both factors read those totals.
    /// </summary>
    public void ApplyNerfs(bool preview)
    {
        if (preview)
        {
            GM.player.computing.previewCompute *= CalcHeatNerf(true);
            GM.player.computing.previewCompute *= CalcPowerNerf(true);
        }
        else
        {
            GM.player.computing.currentCompute *= CalcHeatNerf(false);
            GM.player.computing.currentCompute *= CalcPowerNerf(false);
        }
    }

    /// <summary>
    /// Recomputes the mainframe from scratch in four passes. It clears every cell's effects,
    /// applies each component's effects to its target cells, has each cell compute its own results,
    /// and then resets the player's totals and adds every cell's values into them before applying
    /// the nerfs. Preview mode does the same on previewComponent and the preview totals, leaving
    /// the live values untouched.
    /// </summary>
    public void BuildMainframeValues(bool preview)
    {
        //Reset all effects
        if (preview)
        {
            foreach (MainframeCell cell in mainframeCells)
            {
                cell.ResetPreview();
            }
        }
        else
        {
            foreach (MainframeCell cell in mainframeCells)
            {
                cell.ResetEffects();
            }
        }

        //Apply effects from each cell
        foreach (MainframeCell cell in mainframeCells)
        {
            if (cell.unlockLevel <= computingFeature.level)
            {
                // In preview mode a cell contributes only when previewComponent is set; in live
                // mode only when component is set. A cell above the current computing level
                // contributes nothing in either mode.
                if (!preview || cell.previewComponent != null)
                {
                    if (preview || cell.component != null)
                    {
                        List<ComponentEffect> myEffects = new List<ComponentEffect>();
                        if (preview) { myEffects = cell.previewComponent.GetData().effects; }
                        else { myEffects = cell.component.GetData().effects; }

                        foreach (ComponentEffect effect in myEffects)
                        {
                            // The targets come from GetAffectedCells, which leaves out positions
                            // off the grid. Every pattern except 600 also leaves out locked cells.
                            // Pattern 0 targets the source cell itself.
                            List<MainframeCell> affectedCells = GetAffectedCells(cell, effect.applicationPattern);
                            foreach (MainframeCell affectedCell in affectedCells)
                            {
                                affectedCell.ApplyComponentEffect(effect.effectType, effect.modType, effect.amount, effect.fromCompID, preview);
                            }
                        }
                    }
                }
            }
        }

        //Perform calculations
        foreach (MainframeCell cell in mainframeCells)
        {
            cell.CalculateAllEffects(preview);
        }

        // The totals are cleared before summing. Otherwise each rebuild would add on top of the
        // previous one.
        if (preview) { GM.player.computing.ResetPreviewValues(); }
        else { GM.player.computing.ResetCurrentValues(); }

        //Apply all values
        foreach (MainframeCell cell in mainframeCells)
        {
            GM.player.computing.ApplyCellValues(cell, preview);
        }

        //Apply any nerfs
        ApplyNerfs(preview);

        // Asks the achievement manager to re-check progress now that the mainframe totals have
        // changed.
        GM.cheevMgr.CheckCheevProgress(11550, 0);
    }

    /// <summary>
    /// Starts the preview layout as a copy of the live one. PreviewComponentLoad then overrides
    /// only the selected cell, so the preview differs from the live layout in that one cell.
    /// </summary>
    public void BuildPreviewMainframe()
    {
        foreach (MainframeCell cell in mainframeCells)
        {
            cell.previewComponent = cell.component;
        }
    }

    /// <summary>
    /// Returns the multiplier for compute under heat. It is 1 at or below the threshold and falls
    /// with the cube of the overshoot above it. For example, with a threshold of 5 and heat of 10,
    /// the ratio is 2 and the factor is 1/8 = 0.125.
    /// </summary>
    public float CalcHeatNerf(bool preview)
    {
        float myThreshold = CalcHeatThreshold();
        if(preview)
        {
            if(GM.player.computing.previewHeat <= myThreshold) { return 1; }
            return 1 / Mathf.Pow(GM.player.computing.previewHeat / myThreshold, 3);
        }
        if (GM.player.computing.currentHeat <= myThreshold) { return 1; }
        return 1/Mathf.Pow(GM.player.computing.currentHeat / myThreshold, 3);
    }

    /// <summary>
    /// The base of 3 plus the computing level, plus the flat bonus, all times the multiplier bonus.
    /// For example, level 4 with +1 flat and ×1.5 gives (3 + 4 + 1) × 1.5 = 12.
    /// </summary>
    public float CalcHeatThreshold()
    {
        return (3 + computingFeature.level + globalHeatThresholdAdd) * globalHeatThresholdMult;
    }

    /// <summary>
    /// Returns the multiplier for compute under a power shortfall. It is 1 while the power used
    /// does not exceed the power generated, and falls with the square of the ratio otherwise. For
    /// example, 30 used against 20 generated gives a ratio of 1.5 and a factor of 1/2.25, about
    /// 0.44.
    /// </summary>
    public float CalcPowerNerf(bool preview)
    {
        if (preview)
        {
            if (GM.player.computing.previewPowerUsed <= GM.player.computing.previewPowerGen) { return 1; }
            return 1 / Mathf.Pow(GM.player.computing.previewPowerUsed / GM.player.computing.previewPowerGen, 2);
        }
        if (GM.player.computing.currentPowerUsed <= GM.player.computing.currentPowerGen) { return 1; }
        return 1 / Mathf.Pow(GM.player.computing.currentPowerUsed / GM.player.computing.currentPowerGen,2);
    }

    public void CancelConfirmation()
    {
        GM.TabSwitcher(confirmationPanel, false, false);
    }

    /// <summary>
    /// Turns off the glow only on the cells that were picked, then resets the swap text and
    /// buttons. It runs after a confirm, on a same-component swap, on startup and from the cancel
    /// button.
    /// </summary>
    public void CancelSwap()
    {
        swapMode = false;
        foreach (MainframeCell cell in swapList)
        {
            cell.DisableGlow();
        }
        swapList.Clear();
        swapInstructionText.text = "";
        swapButton.GetComponentInChildren<TMP_Text>().text = "Enter Swap Mode";
        swapButton.interactable = true;
        cancelSwapButton.gameObject.SetActive(false);
        confirmSwapButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// which runs from 0 to 3 for per second, minute, hour and day, as UpdateComputeDisplay reads
    /// it. It also has to match the order of computeRateButtons, since the button at that position
    /// is disabled to mark the choice.
    /// </summary>
    public void ChangeComputeDisplay(int which)
    {
        GM.player.computing.prodDisplay = which;

        int cntr = 0;
        foreach (Button but in computeRateButtons)
        {
            if (cntr == which) { but.interactable = false; }
            else { but.interactable = true; }
            cntr++;
        }
        UpdateComputeDisplay();
    }

    /// <summary>
    /// direction is positive for next, negative for previous and 0 to stay. Moving past either end
    /// wraps around, and the page text is 1-based.
    /// </summary>
    public void ChangeUpgPage(int direction)
    {
        // With a maxUpgPage of 0 everything fits on one page, so the page label is hidden and
        // currentUpgPage is left unchanged.
        if (maxUpgPage <= 0) 
        {   
            LoadUpgrades();
            upgPageText.gameObject.SetActive(false);
            return; 
        }  //Dont need to do this if there is only one page of upgrades

        if (direction > 0)
        {
            if (currentUpgPage >= maxUpgPage) { currentUpgPage = 0; }
            else { currentUpgPage++; }
        }
        else if (direction < 0)
        {
            if (currentUpgPage <= 0) { currentUpgPage = maxUpgPage; }
            else { currentUpgPage--; }
        }
        else
        {
            // Staying on the same page still pulls the index back to the last page if a filter has
            // shrunk the list. For example, being on index 2 when only indexes 0 and 1 remain
            // moves to 1.
            if (currentUpgPage >= maxUpgPage) { currentUpgPage = maxUpgPage; }
        }
        upgPageText.gameObject.SetActive(true);
        upgPageText.text = "Page " + (currentUpgPage + 1).ToString() + " of " + (maxUpgPage + 1).ToString();
        LoadUpgrades();
    }

    /// <summary>
    /// Only compute held above storage capacity decays, and it never decays below capacity.
    /// Everything lost goes through compute.Discard, so it counts toward the discarded total.
    /// </summary>
    public void CheckComputeDecay(float duration)
    {
        if (compute.amount <= GM.player.computing.currentStorage) { return; }
        float decayRate = 0.00016666666f * duration;     //1% per minute

        // For example, with 1000 stored, a capacity of 900 and 1 second, the loss is about 0.167
        // and about 999.83 remains.
        double myLose = compute.amount * decayRate;

        // If the loss would go below capacity, only the excess is discarded. For example, 900.1
        // stored with a loss of 0.15 discards 0.1 and leaves exactly 900.
        if(compute.amount - myLose < GM.player.computing.currentStorage)
        {
            compute.Discard(compute.amount - GM.player.computing.currentStorage);
            compute.amount = GM.player.computing.currentStorage;
        }
        else
        {
            compute.amount -= myLose;
            compute.Discard(myLose);
        }
    }

    /// <summary>
    /// Clears the selected glow and the pattern highlight on every cell. HighlightCells with false
    /// does not use its cell argument, so a null selectedCell is fine here.
    /// </summary>
    public void CloseCellDetails()
    {
        if (selectedCell != null) { selectedCell.DisableGlow(); }
        HighlightCells(selectedCell, false);
        selectedCell = null;
        GM.TabSwitcher(cellDetailsPanel, false, false);
    }

    public void CloseCompDetailsPanel()
    {
        GM.TabSwitcher(compDetailsPanel, false, false);
        selectedComponent = 0;
    }

    public void CloseFoundryMetricsPanel()
    {
        GM.TabSwitcher(foundryMetricsPanel, false, false);
        selectedFoundrySlot = null;
    }

    public void ClosePreviewChangePanel()
    {
        GM.TabSwitcher(previewChangePanel, false, false);
    }

    public void CloseSelectComponentPanel()
    {
        GM.TabSwitcher(installComponentPanel, false, false);
    }

    /// <summary>
    /// Runs the action that ShowConfirmation described, chosen by the current tab. The flag is
    /// raised only around the call, so the repeated call gets past the confirmation check and later
    /// calls ask again.
    /// </summary>
    public void ConfirmAction()
    {
        switch (currentTab)
        {
            case 1:
                confirmedComponentBuy = true;
                FabricateComponent(lastBuyWasQuick);
                confirmedComponentBuy = false;
                break;

            case 4:
                upgradeConfirmed = true;
                selectedUpgrade.Upgrade();
                upgradeConfirmed = false;
                break;
        }

        CancelConfirmation();
    }

    /// <summary>
    /// Exchanges or moves the components of the two picked cells through the player's computing
    /// state, then leaves swap mode and reloads the mainframe from that state.
    /// </summary>
    public void ConfirmSwap()
    {
        if(swapList.Count != 2) { return; }  //shouldn't happen

        // The components are read from the player's loaded components by coordinates, not from the
        // cell objects.
        LoadedComponent comp1 = GM.player.computing.GetLoadedComponent(swapList[0].x_coord, swapList[0].y_coord);
        LoadedComponent comp2 = GM.player.computing.GetLoadedComponent(swapList[1].x_coord, swapList[1].y_coord);

        if(comp1 != null  && comp2 != null)
        {
            //both cells have a component
            if(comp1.id == comp2.id)
            {
                CancelSwap();

                GM.PopUpMessage("Swap components are the same - swap cancelled!");
                return;
            } 
            else
            {
                int id1 = comp1.id;
                int id2 = comp2.id;
                //swap them
                GM.player.computing.InstallComponent(id1, swapList[1].x_coord, swapList[1].y_coord);
                GM.player.computing.InstallComponent(id2, swapList[0].x_coord, swapList[0].y_coord);
            }
        } else if (comp1 == null)
        {
            //slot1 is empty, slot 2 has a component, move 2's component to 1 and empty 2
            GM.player.computing.InstallComponent(comp2.id, swapList[0].x_coord, swapList[0].y_coord);
            GM.player.computing.RemoveComponent(swapList[1].x_coord, swapList[1].y_coord);
        } else
        {
            //slot1 has a component, slot2 is empty, move 1's component to 2 and empty 1
            GM.player.computing.InstallComponent(comp1.id, swapList[1].x_coord, swapList[1].y_coord);
            GM.player.computing.RemoveComponent(swapList[0].x_coord, swapList[0].y_coord);
        }

        GM.PopUpMessage("Components swapped successfully!");
        CancelSwap();
        LoadMainFrame();
        LoadMainFrame();
    }

    /// <summary>
    /// skipRotation lets a caller stop the animated bars without ending the header rotation that
    /// ActivateTab started.
    /// </summary>
    public void DeactivateTab(bool skipRotation)
    {
        if (!skipRotation)
        {
            GM.headerMgr.EndSpecialRotation();
        }

        foreach (FoundrySlot foundrySlot in foundrySlots)
        {
            foundrySlot.animatedBar.Deactivate();
        }

        heatBar.Deactivate();
        powerBar.Deactivate();
        ramBar.Deactivate();
        storageBar.Deactivate();
    }

    /// <summary>
    /// Rebuilds upgradeIdList from the category filters and the hide-locked and hide-maxed
    /// settings, then sets maxUpgPage.
    /// </summary>
    public void DeterminePageCounts()
    {
        //get the maximum page count
        List<int> upgList = ComputeUpgradeData.GetUpgradeList(showComputeUpg, showChipUpg, showCompUpg);
        List<int> hitList = new();
        if (GM.player.computing.hideLockedUpg)
        {
            foreach (int upgID in upgList)
            {
                // Lock status comes from the static upgrade data compared with the computing
                // level. Maxed status comes from the player's own upgrade level.
                ComputeUpgradeData thisData = new(upgID);
                if (thisData.unlockLevel > computingFeature.level) { hitList.Add(upgID); }
            }
        }
        if (GM.player.computing.hideMaxedUpg)
        {
            foreach (int upgID in upgList)
            {
                ComputeUpgrade thisUpg = GM.player.computing.GetUpgrade(upgID);
                if (thisUpg.level >= thisUpg.GetData().maxLevel) { hitList.Add(upgID); }
            }
        }
        // An id that is both locked and maxed appears twice in hitList. The second Remove finds
        // nothing and does nothing.
        foreach (int i in hitList)
        {
            upgList.Remove(i);
        }
        upgradeIdList = upgList;
        // This is the last page index. For example, 25 ids with 12 boxes gives floor(2.08) = 2,
        // which shows as "Page x of 3".
        maxUpgPage = Convert.ToInt32(Math.Floor(((float)upgList.Count) / ((float)computeUpgBoxes.Length)));
    }

    /// <summary>
    /// Clears any earlier picks and shows the cancel button. The confirm button appears only after
    /// SelectSwapCell has two cells.
    /// </summary>
    public void EnterSwapMode()
    {
        swapMode = true;
        cancelSwapButton.gameObject.SetActive(true);
        swapList.Clear();
        swapButton.GetComponentInChildren<TMP_Text>().text = "Swap Mode Active";
        swapButton.interactable = false;
        swapInstructionText.text = "Select a cell you want to swap with another";
    }

    /// <summary>
    /// Buys one of selectedComponent. When the fabricator confirmation setting is on, the first
    /// call only opens the prompt, and ConfirmAction calls again with confirmedComponentBuy raised.
    /// </summary>
    public void FabricateComponent(bool quick)
    {
        lastBuyWasQuick = quick;
        if (GM.player.computing.confirmFabricator && !confirmedComponentBuy)
        {
            ShowConfirmation();
            return;
        }

        ComponentData thisComp = new ComponentData(selectedComponent);

        List<Resource> costs = thisComp.GetTrueCost(GM);
        // Every cost is checked before anything is spent, so a missing resource leaves the
        // player's resources untouched.
        foreach (Resource cost in costs)
        {
            if (!GM.player.CanAffordResource(cost))
            {
                GM.PopUpMessage("You cannot afford that component!");
                return;
            }
        }

        //Spend resources
        foreach (Resource cost in costs)
        {
            GM.player.SpendResource(cost.type, cost.amount);
        }

        GM.player.computing.GainComponent(selectedComponent);
        GM.player.quester.ApplyTypeIdProgress(QuestType.component, selectedComponent);
        GM.cheevMgr.CheckCheevProgress(11510, 0);

        GM.PopUpMessage("You fabricated a " + thisComp.name + "!");

        // The quick path skips reopening the details panel. Both paths refresh the fabricator
        // boxes and chip counts, since chips were spent.
        if(!quick) { ShowCompDetailsPanel(selectedComponent, selectedComponenetBox); }
        UpdateComponentBoxes();
        UpdateChipValues();
    }

    /// <summary>
    /// Adds compute after sanitizing the amount. NaN becomes 1, and the amount is clamped to the
    /// range 0 to 999,999,999, so negative input adds nothing. The storage bar is refreshed because
    /// the stored amount changed.
    /// </summary>
    public void GainCompute(double amount)
    {
        if (double.IsNaN(amount)) { amount = 1; }
        amount = Math.Clamp(amount, 0, 999999999);

        compute.Gain(amount, GM);

        GM.player.quester.ApplyResourceProgress(ResourceType.compute, amount);
        UpdateStorageBar();
    }

    /// <summary>
    /// Gives computing XP for one finished chip, and may also give a particle. Both the base XP and
    /// the particle chance double with each chip tier, and a type not listed gives 0 XP.
    /// </summary>
    public void GainComputingXP(ResourceType chipID)
    {
        double xpAmt =  0;
        float particleChance = 0.0005f;
        switch (chipID)
        {
            case ResourceType.chip1:
                xpAmt = 12.5d;
                break;
            case ResourceType.chip2:
                xpAmt = 25;
                particleChance *= 2;
                break;

            case ResourceType.chip3:
                xpAmt = 50;
                particleChance *= 4;
                break;

            case ResourceType.chip4:
                xpAmt = 100;
                particleChance *= 8;
                break;

            case ResourceType.chip5:
                xpAmt = 200;
                particleChance *= 16;
                break;

            case ResourceType.chip6:
                xpAmt = 400;
                particleChance *= 32;
                break;

            case ResourceType.chip7:
                xpAmt = 800;
                particleChance *= 64;
                break;

            case ResourceType.chip8:
                xpAmt = 1600;
                particleChance *= 128;
                break;
        }

        // chip8 rolls against 0.0005 × 128 = 0.064.
        if(CustomFunx.GetRandomNumber(0, 1) < particleChance)
        {
            GM.player.GainResource(new Resource(ResourceType.particles, 1),GM);
        }

        ComputeUpgrade lognUpg = GM.player.computing.GetUpgrade(970);
        double discarded = compute.GetDiscarded();
        // Upgrade 970 scales XP by its log bonus on the total compute discarded, but only once
        // that total is above 10.
        if (lognUpg.level > 0 && discarded > 10)
        {
            xpAmt *= lognUpg.GetLogBonus((float)discarded);
        }

        // Above level 5, XP shrinks by 3% per level, compounded. For example, at level 10 the
        // factor is 0.97^5, about 0.86.
        if (computingFeature.level > 5)
        {
            xpAmt *= Math.Pow(0.97, computingFeature.level - 5);
        }

        // When GainXP returns true, the chip locks, the foundry count (flagged for the next tick)
        // and each cell's state are refreshed.
        if (computingFeature.GainXP(xpAmt, GM, computingParty))
        {
            UpdateChips();
            updateFoundryFlag = true;
            foreach (MainframeCell cell in mainframeCells)
            {
                cell.SetState();
            }
        }
        // The XP bar is redrawn only while the computing screen is showing.
        if (GM.currentTab == GM.computingGroup) { UpdateXpBar(); }
    }

    /// <summary>
    /// Maps a pattern code to the cells an effect reaches from cell. Unknown codes give an empty
    /// list.
    /// </summary>
    public List<MainframeCell> GetAffectedCells(MainframeCell cell, int pattern)
    {
        List<MainframeCell> result = new List<MainframeCell>();
        MainframeCell thisCell;

        switch (pattern)
        {
            case 0: //self only
                result.Add(cell);
                return result;

            // Pattern 100 covers only the left and right neighbors in the same row.
            case 100: //adjacent
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }

                return result;

            // Pattern 120 covers the four diagonal neighbors.
            case 120:   //diagonals only
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                return result;

            // Patterns 140 and 200 cover every other cell in the column or in the row. The loop
            // bounds 7 and 9 match the grid size.
            case 140:   //column cells
                for (int i = 0; i < 7; i++)
                {
                    thisCell = GetMainframeCell(cell.x_coord, i);
                    if (thisCell != null && cell != thisCell) { result.Add(thisCell); }
                }
                return result;

            case 200:   //row cells
                for (int i = 0; i < 9; i++)
                {
                    thisCell = GetMainframeCell(i, cell.y_coord);
                    if (thisCell != null && cell != thisCell) { result.Add(thisCell); }
                }

                return result;

            // Pattern 300 covers the eight cells around the source.
            case 300:    //3x3 grid
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                return result;

            // Pattern 400 joins the row and column sets, which do not overlap because the source
            // cell itself is skipped.
            case 400:   //row cells and column cells
                for (int i = 0; i < 9; i++)
                {
                    thisCell = GetMainframeCell(i, cell.y_coord);
                    if (thisCell != null && cell != thisCell) { result.Add(thisCell); }
                }

                for (int i = 0; i < 7; i++)
                {
                    thisCell = GetMainframeCell(cell.x_coord, i);
                    if (thisCell != null && cell != thisCell) { result.Add(thisCell); }
                }

                return result;

            // Pattern 500 covers 16 cells: the eight surrounding cells plus the cells two steps
            // away along the row, the column and both diagonals.
            case 500:    //5x5 grid
                thisCell = GetMainframeCell(cell.x_coord - 2, cell.y_coord - 2);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 2, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 2, cell.y_coord + 2);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord - 1, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord, cell.y_coord - 2);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord, cell.y_coord + 2);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord - 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 1, cell.y_coord + 1);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 2, cell.y_coord - 2);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 2, cell.y_coord);
                if (thisCell != null) { result.Add(thisCell); }
                thisCell = GetMainframeCell(cell.x_coord + 2, cell.y_coord + 2);
                if (thisCell != null) { result.Add(thisCell); }
                return result;

            // Pattern 600 walks mainframeCells directly rather than going through
            // GetMainframeCell, so it includes cells above the current computing level.
            case 600:   //all cells
                foreach (MainframeCell mainframeCell in mainframeCells)
                {
                    if (mainframeCell != cell) { result.Add(mainframeCell); }
                }
                return result;

            default:
                return result;
        }
    }

    /// <summary>
    /// Returns the compute multiplier from upgrade 980. It is the log bonus on stored compute once
    /// that is above 10 and the upgrade is owned, and 1 otherwise.
    /// </summary>
    public double GetEffectiveComputeBonus()
    {
        double effCompute = 1;
        ComputeUpgrade lognUpg = GM.player.computing.GetUpgrade(980);

        if (compute.amount > 10 && lognUpg.level > 0)
        {
            effCompute *= lognUpg.GetLogBonus((float)compute.amount);
        }

        // Each call also pushes the factor into DetermineEffectiveCompute. ProcessMainframeTime
        // relies on this to keep effectiveCompute current before UpdateComputeDisplay reads it.
        GM.player.computing.DetermineEffectiveCompute((float)effCompute);
        return effCompute;
    }

    /// <summary>
    /// Returns null for positions outside the 9 by 7 grid and for cells above the current computing
    /// level. This keeps effects and highlights away from locked cells.
    /// </summary>
    public MainframeCell GetMainframeCell(int x, int y)
    {
        if (x < 0) { return null; }
        if (x >= 9) { return null; }
        if (y < 0) { return null; }
        if(y >= 7) { return null; }
        MainframeCell result = mainframeGrid[x, y];

        if(result.unlockLevel > computingFeature.level) { return null; }

        return result;
    }

    /// <summary>
    /// Calling it with turnOn false clears the glow on every cell and ignores the cell argument.
    /// With true, it lights the targets of the first effect that has a nonzero pattern; an empty
    /// cell, or one whose effects are all self-only, lights nothing.
    /// </summary>
    public void HighlightCells(MainframeCell cell, bool turnOn)
    {
        if (!turnOn)
        {
            foreach (MainframeCell myCell in mainframeCells)
            {
                myCell.DisableGlow();
            }
            return;
        }

        int myPat = 0;
        if (cell.component == null) { return; }

        foreach (ComponentEffect effect in cell.component.GetData().effects)
        {
            if (effect.applicationPattern > 0) { myPat = effect.applicationPattern; break; }
        }

        if (myPat == 0) { return; }

        List<MainframeCell> result = GetAffectedCells(cell, myPat);
        foreach (MainframeCell myCell in result)
        {
            myCell.EnableEffectedGlow();
        }
    }

    /// <summary>
    /// The cell object gets the new component at once, and the player's state records it by
    /// coordinates. LoadMainFrame then rebuilds values from that state before the panels close.
    /// </summary>
    public void InstallComponent()
    {
        selectedCell.component = new Component(selectedInstallComponent, 0);
        GM.player.computing.InstallComponent(selectedInstallComponent, selectedCell.x_coord, selectedCell.y_coord);

        LoadMainFrame();
        LoadMainFrame();

        CloseCellDetails();
        CloseSelectComponentPanel();
        ClosePreviewChangePanel();
    }

    /// <summary>
    /// Fills the slots in order with the player's foundries and hides every slot left over. The
    /// number of foundries must not exceed foundrySlots.Length.
    /// </summary>
    public void LoadFoundrySlots()
    {
        int i = 0;
        foreach (Foundry foundry in GM.player.computing.foundries)
        {
            foundrySlots[i].LoadFoundry(foundry);
            i++;
        }
        for (; i < foundrySlots.Length; i++)
        {
            foundrySlots[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes each cell's visibility, component and state, and then the mainframe totals, rate
    /// text and bars. Cells are hidden only when they are both locked and the hide-locked-mainframe
    /// setting is on.
    /// </summary>
    public void LoadMainFrame()
    {
        foreach (MainframeCell cell in mainframeCells)
        {
            if(cell.unlockLevel > computingFeature.level && GM.player.computing.hideLockedMainframe)
            {
                CustomFunx.HideObject(cell.gameObject);
            } else
            {
                CustomFunx.ShowObject(cell.gameObject);
            }
            cell.LoadComponent();
            cell.SetState();
        }

        BuildMainframeValues(false);

        // A 0.01-second step makes GetEffectiveComputeBonus refresh effectiveCompute for the new
        // layout before the rate text reads it. The step also adds that slice's production.
        ProcessMainframeTime(0.01f);
        UpdateComputeDisplay();
        UpdateMainframeBars();
    }

    /// <summary>
    /// Skips the ids on earlier pages, fills the boxes in order and hides any box left over. For
    /// example, page index 1 with 12 boxes starts at the thirteenth id.
    /// </summary>
    public void LoadUpgrades()
    {
        int firstbox = currentUpgPage * (computeUpgBoxes.Length);
        int currentbox = 0;
        int idCounter = 0;
        foreach (int upgID in upgradeIdList)
        {
            if (idCounter >= firstbox)
            {
                computeUpgBoxes[currentbox].LoadUpgrade(GM.player.computing.GetUpgrade(upgID));
                currentbox++;
            }
            if (currentbox >= computeUpgBoxes.Length) { break; }
            idCounter++;
        }
        while (currentbox < computeUpgBoxes.Length)
        {
            computeUpgBoxes[currentbox].gameObject.SetActive(false);
            currentbox++;
        }
    }

    /// <summary>
    /// Shows how the totals would change if the chosen component went into selectedCell. The "old"
    /// texts read the live totals and the "new" texts read the preview totals from
    /// BuildMainframeValues(true).
    /// </summary>
    public void PreviewComponentLoad(int which)
    {
        ShowPreviewChangePanel();
        Hint currentHint = GM.player.GetHint(5692);
        if (!currentHint.completed) {
            GM.GenHintBox(ArrowDir.right, 181, -140, "This window shows what will change if you install that component in that cell.  Note that the changes are estimates and actual results might be a bit different.", "Look\nHere");
            currentHint.CompleteHint();
        }
        // which is a position in the list for selectedCompType, the same order in which
        // SelectComponentType filled the boxes.
        List<int> compID = GM.player.computing.GetComponentListByType(selectedCompType);
        selectedInstallComponent = compID[which];
        ComponentData thisComp = new ComponentData(selectedInstallComponent);

        if(selectedCell.component == null) { oldPreviewImage.gameObject.SetActive(false); }
        else
        {
            oldPreviewImage.gameObject.SetActive(true);
            oldPreviewImage.sprite = selectedCell.component.GetData().GetImage();
        }

        // The preview copies the live layout, swaps in only the selected cell's candidate and then
        // computes. The live values are left unchanged.
        BuildPreviewMainframe();
        selectedCell.previewComponent = new Component(selectedInstallComponent, 0);
        BuildMainframeValues(true);

        newPreviewImage.sprite = thisComp.GetImage();

        oldHeatText.text = DisplayConversions.FormatComputeValue(GM.player.computing.currentHeat, ComponentType.heat);
        oldPowerText.text = DisplayConversions.FormatComputeValue(GM.player.computing.GetCurrentPower(false), ComponentType.power);
        oldRamText.text = DisplayConversions.FormatComputeValue(GM.player.computing.currentRam, ComponentType.ram);
        oldStorageText.text = DisplayConversions.FormatComputeValue(GM.player.computing.currentStorage, ComponentType.storage);
        oldComputeText.text = DisplayConversions.FormatComputeValue(GM.player.computing.currentCompute, ComponentType.production);

        newHeatText.text = DisplayConversions.FormatComputeValue(GM.player.computing.previewHeat, ComponentType.heat);
        newPowerText.text = DisplayConversions.FormatComputeValue(GM.player.computing.GetCurrentPower(true), ComponentType.power);
        newRamText.text = DisplayConversions.FormatComputeValue(GM.player.computing.previewRam, ComponentType.ram);
        newStorageText.text = DisplayConversions.FormatComputeValue(GM.player.computing.previewStorage, ComponentType.storage);
        newComputeText.text = DisplayConversions.FormatComputeValue(GM.player.computing.previewCompute, ComponentType.production);
    }

    /// <summary>
    /// Turns duration seconds of mainframe output into stored compute. Output above what RAM can
    /// handle in that time is discarded, and decay then trims anything stored above capacity.
    /// </summary>
    public void ProcessMainframeTime(float duration)
    {
        //calculate values
        double myCompute = duration * GM.player.computing.currentCompute * GetEffectiveComputeBonus();
        // For example, over 1 second with a compute of 50, a bonus of 1 and RAM of 30, 20 is
        // discarded and 30 is gained.
        float myRam = duration * GM.player.computing.currentRam;

        if(myCompute > myRam)
        {
            double discard = myCompute - myRam;
            myCompute = myRam;
            compute.Discard(discard);
        }

        if(myCompute > 0) { GainCompute(myCompute); }

        CheckComputeDecay(duration);
    }

    /// <summary>
    /// Installs the list entry at position which straight away, skipping the preview panel. The
    /// index rule is the same as in PreviewComponentLoad.
    /// </summary>
    public void QuickInstallComponent(int which)
    {
        List<int> compID = GM.player.computing.GetComponentListByType(selectedCompType);
        selectedInstallComponent = compID[which];
        InstallComponent();
    }

    /// <summary>
    /// Removes the selected cell's entry from the player's loaded components, clears the cell and
    /// then rebuilds. An empty cell gets a message and nothing changes.
    /// </summary>
    public void RemoveComponent()
    {
        LoadedComponent loaded = GM.player.computing.GetLoadedComponent(selectedCell.x_coord, selectedCell.y_coord);
        if(loaded == null) { GM.PopUpMessage("There is no component installed in that cell to remove!"); return; }
        GM.player.computing.loadedComponents.Remove(loaded);
        selectedCell.RemoveComponent();

        LoadMainFrame();
        CloseCellDetails();
        CloseSelectComponentPanel();
    }

    /// <summary>
    /// which runs from 0 to 5 for power, heat, production, ram, storage and utility. It should
    /// follow the order of selectTypeButtons, because the button at that position is greyed out.
    /// </summary>
    public void SelectComponentType(int which)
    {
        Hint currentHint = GM.player.GetHint(5691);
        if (!currentHint.completed) {
            GM.GenHintBox(ArrowDir.right, 184, -41, "This is a list of all unlocked components of that type.  You can left click one to see a comparison window, or right click it to instantly install it.", "Look\nHere");
            currentHint.CompleteHint();
        }

        switch (which)
        {
            case 0:
                selectedCompType = ComponentType.power;
                break;

            case 1:
                selectedCompType = ComponentType.heat;
                break;

            case 2:
                selectedCompType = ComponentType.production;
                break;

            case 3:
                selectedCompType = ComponentType.ram;
                break;

            case 4:
                selectedCompType = ComponentType.storage;
                break;

            case 5:
                selectedCompType = ComponentType.utility;
                break;
        }

        //Grey out button
        int cntr = 0;
        foreach (AdvancedButton but in selectTypeButtons)
        {
            if (cntr == which) { but.interactable = false; }
            else { but.interactable = true; }
            cntr++;
        }

        List<int> allComps = GM.player.computing.GetComponentListByType(selectedCompType);
        cntr = 0;
        // cntr also advances for locked components, so box positions keep matching positions in
        // the type list.
        foreach (int compID in allComps)
        {
            ComponentData thisComp = new ComponentData(compID);
            if (thisComp.unlockLevel <= computingFeature.level)
            {
                selCompBoxes[cntr].gameObject.SetActive(true);
                selCompImages[cntr].sprite = thisComp.GetImage();
                List<int> metrics = GM.player.computing.GetComponentMetrics(thisComp.id);
                // metrics[0] is the owned count and metrics[1] the in-use count. For example, 3
                // owned with 3 in use gives 0 available, shown in red with its image button
                // disabled.
                int avail = metrics[0] - metrics[1];
                string free = avail.ToString();
                if (avail > 0) { free = "<color=green>" + avail.ToString() + "</color>"; }
                else { free = "<color=red>" + avail.ToString() + "</color>"; }
                
                selCompOwned[cntr].text = metrics[0].ToString();
                selCompInUse[cntr].text = metrics[1].ToString();
                selCompAvail[cntr].text = free;
                // The tooltip is keyed by the name of the tip object in the same row.
                GM.tooltipPopup.tooltips[selCompTip[cntr].name] = thisComp.name + "\n\n" + thisComp.desc;

                if (avail > 0) { selCompImages[cntr].GetComponent<AdvancedButton>().interactable = true; }
                else { selCompImages[cntr].GetComponent<AdvancedButton>().interactable = false; }
            }
            else
            {
                selCompBoxes[cntr].gameObject.SetActive(false);
            }
            cntr++;
        }

        if (selectedCell.component == null) { removeCompButton.interactable = false; }
        else { removeCompButton.interactable = true; }
    }

    /// <summary>
    /// A third pick is ignored once two cells are held, and the text keeps asking for confirmation.
    /// </summary>
    public void SelectSwapCell(MainframeCell cell)
    {
        if(swapList.Count < 2)
        {
            swapList.Add(cell);
            cell.EnableSwapGlow();
        }
        
        if(swapList.Count == 1)
        {
            swapInstructionText.text = "Select cell to swap with selected cell";
        } else
        {
            swapInstructionText.text = "Confirm swapping selected cells?";
            confirmSwapButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// typeID is cast straight to ResourceType, so callers pass that enum's numeric value.
    /// </summary>
    public void SetAllFoundryProduction(int typeID)
    {
        ResourceType thisType = (ResourceType)typeID;
        foreach (FoundrySlot foundrySlot in foundrySlots)
        {
            foundrySlot.ChangeProduction(thisType);
        }
        GM.PopUpMessage("All foundries are now printing " + new Resource(thisType).DisplayName() + "!");
    }

    /// <summary>
    /// Shows one effect value in an image and label pair. The sprite is chosen by type, and a type
    /// not listed, such as utility, keeps the current sprite. xMult shows the value as a multiplier
    /// instead of a formatted amount.
    /// </summary>
    public void SetComponentValue(ComponentType type, Image img, TMP_Text text, float value, bool xMult = false)
    {
        img.gameObject.SetActive(true);
        switch (type)
        {
            case (ComponentType.heat):
                img.sprite = heatSprite;
                img.name = "CompHeat";
                break;
            case (ComponentType.power):
                img.sprite = powerSprite;
                img.name = "CompPower";
                break;
            case (ComponentType.ram):
                img.sprite = ramSprite;
                img.name = "CompRam";
                break;
            case (ComponentType.storage):
                img.sprite = storageSprite;
                img.name = "CompStorage";
                break;
            case (ComponentType.production):
            img.sprite = computeSprite;
            img.name = "CompCompute";
            break;
        }

        if (xMult) { text.text = DisplayConversions.Xmult(value); }
        else { text.text = DisplayConversions.FormatComputeValue(value, type); }
    }

    public void SetFoundryProduction(int typeID)
    {
        ResourceType thisType = (ResourceType)typeID;
        selectedFoundrySlot.ChangeProduction(thisType);
        GM.PopUpMessage("That foundry is now printing " + new Resource(thisType).DisplayName() + "!");
    }

    public void SetUpgButtonColors()
    {
        if (showChipUpg) { chipUpgBtn.color = Color.green; }
        else { chipUpgBtn.color = Color.red; }

        if (showComputeUpg) { computeUpgBtn.color = Color.green; }
        else { computeUpgBtn.color = Color.red; }

        if (showCompUpg) { componentUpgBtn.color = Color.green; }
        else { componentUpgBtn.color = Color.red; }
    }

    /// <summary>
    /// Selects cell, moves the glow and highlights to it and fills the details panel. Empty cells
    /// show a "None" state with removal disabled.
    /// </summary>
    public void ShowCellDetails(MainframeCell cell)
    {
        if(selectedCell != null) 
        { 
            selectedCell.DisableGlow();
            HighlightCells(selectedCell, false);
        }
        selectedCell = cell;
        selectedCell.EnableSelectedGlow();
        HighlightCells(selectedCell, true);

        GM.TabSwitcher(cellDetailsPanel, true, false);
        Hint currentHint = GM.player.GetHint(5689);
        if (!currentHint.completed) {
            GM.GenHintBox(ArrowDir.right, 184, -154, "This window shows what the component in the selcted cell does.  Click the install button at the bottom to install a component", "Look\nHere");
            currentHint.CompleteHint();
        }

        if (selectedCell.component == null)
        {
            selCompImage.gameObject.SetActive(false);
            selCompName.text = "None";
            selCompDesc.text = "";
            selCompType.text = "";
            selCompType.text = "";
            thisCellEffectsContainer.gameObject.SetActive(false);
            otherCellEffectsContainer.gameObject.SetActive(false);
            removeCompButton.interactable = false;
            AddCompButtonText.text = "Install";
            return;
        }

        selCompImage.gameObject.SetActive(true);
        selCompImage.sprite = selectedCell.component.GetData().GetImage();
        selCompName.text = selectedCell.component.GetData().name;
        selCompType.color = DisplayConversions.GetComponentColor(selectedCell.component.GetData().type);
        selCompType.text = DisplayConversions.FormatComponentName(selectedCell.component.GetData().type);
        selCompDesc.text = selectedCell.component.GetData().desc;

        thisCellEffectsContainer.gameObject.SetActive(true);
        otherCellEffectsContainer.gameObject.SetActive(true);
        int cntr = 0;
        // The cell's own computed results are listed in a fixed order: heat, net power, ram,
        // storage and compute. Only positive values, or for power a nonzero net, take a row, and
        // unused rows are hidden.
        if (selectedCell.calcHeat > 0) { SetComponentValue(ComponentType.heat, thisCellEffectsImage[cntr], thisCellEffectsText[cntr], selectedCell.calcHeat); cntr++; }
        if (selectedCell.calcPowerGen - selectedCell.calcPowerUsed != 0) { SetComponentValue(ComponentType.power, thisCellEffectsImage[cntr], thisCellEffectsText[cntr], (selectedCell.calcPowerGen - selectedCell.calcPowerUsed)); cntr++; }
        if (selectedCell.calcRam > 0) { SetComponentValue(ComponentType.ram, thisCellEffectsImage[cntr], thisCellEffectsText[cntr], (selectedCell.calcRam)); cntr++; }
        if (selectedCell.calcStorage > 0) { SetComponentValue(ComponentType.storage, thisCellEffectsImage[cntr], thisCellEffectsText[cntr], (selectedCell.calcStorage)); cntr++; }
        if (selectedCell.calcCompute > 0) { SetComponentValue(ComponentType.production, thisCellEffectsImage[cntr], thisCellEffectsText[cntr], (selectedCell.calcCompute)); cntr++; }
        while(cntr < thisCellEffectsImage.Length)
        {
            thisCellEffectsImage[cntr].gameObject.SetActive(false);
            cntr++;
        }

        cntr = 0;
        // Only effects that reach other cells are listed here. Flat heat and power amounts are
        // adjusted by the global bonuses. For example, +4 heat with a heat generation bonus of 2
        // shows as 2, and -4 cooling with a cooling bonus of 1.5 shows as -6.
        foreach (ComponentEffect effect in selectedCell.component.GetData().effects)
        {
            if (effect.applicationPattern != 0)
            {
                otherCellEffectsImage[cntr].gameObject.SetActive(true);
                float amt;
                bool xMult;
                switch (effect.effectType)
                {
                    case ComponentType.heat:
                        amt = effect.amount;
                        xMult = false;
                        if (effect.modType == ModType.mult) { xMult = true; }
                        else
                        {
                            if (effect.amount > 0) { amt = effect.amount / globalHeatGenBonus; }
                            else
                            {
                                amt = effect.amount * globalHeatCoolBonus;
                            }
                        }
                        SetComponentValue(ComponentType.heat, otherCellEffectsImage[cntr], otherCellEffectsText[cntr], amt, xMult);
                        break;

                    case ComponentType.power:
                        amt = effect.amount;
                        xMult = false;
                        if (effect.modType == ModType.mult) { xMult = true; }
                        else
                        {
                            if (effect.amount > 0) { amt = effect.amount * globalPowerGenBonus; }
                            else
                            {
                                amt = effect.amount / globalPowerUseBonus;
                            }
                        }
                        SetComponentValue(ComponentType.power, otherCellEffectsImage[cntr], otherCellEffectsText[cntr], amt, xMult);
                        break;

                    // Effects on ram, storage and compute are always shown as multipliers here,
                    // whatever their modType.
                    case ComponentType.ram:
                        SetComponentValue(ComponentType.ram, otherCellEffectsImage[cntr], otherCellEffectsText[cntr], effect.amount, true);
                        break;

                    case ComponentType.storage:
                        SetComponentValue(ComponentType.storage, otherCellEffectsImage[cntr], otherCellEffectsText[cntr], effect.amount, true);
                        break;

                    case ComponentType.production:
                        SetComponentValue(ComponentType.production, otherCellEffectsImage[cntr], otherCellEffectsText[cntr], effect.amount, true);
                        break;
                }
                cntr++;
            }
        }
        for (; cntr < otherCellEffectsImage.Length; cntr++)
        {
            otherCellEffectsImage[cntr].gameObject.SetActive(false);
        }

        removeCompButton.interactable = true;
        AddCompButtonText.text = "Replace";
    }

    /// <summary>
    /// Shows a fabricator component's data: its effects adjusted by the current bonuses, the counts
    /// of owned, in-use and available, its pattern image, its costs and whether it can be afforded.
    /// </summary>
    public void ShowCompDetailsPanel(int whichComp, ComponentBox box)
    {
        GM.TabSwitcher(compDetailsPanel, true, false);
        selectedComponent = whichComp;
        selectedComponenetBox = box;

        ComponentData thisComp = new ComponentData(selectedComponent);

        Hint currentHint = GM.player.GetHint(5687);
        if (!currentHint.completed) {
            GM.GenHintBox(ArrowDir.downLeft, -8, 109, "Here you can see what effect the component will have on the mainframe cell in which it is installed", "Look\nHere", 825);
            currentHint.CompleteHint();
        }

        compDetailsImage.sprite = thisComp.GetImage();
        compDetailsName.text = thisComp.name;
        compDetailsType.color = DisplayConversions.GetComponentColor(thisComp.type);
        compDetailsType.text = DisplayConversions.FormatComponentName(thisComp.type);
        compDetailsDesc.text = thisComp.desc;

        deetsOtherCellEffectsContainer.gameObject.SetActive(true);
        int cntr = 0;
        int cntr2 = 0;
        foreach (ComponentEffect effect in thisComp.effects)
        {
            bool xMult = false;
            float amt = effect.amount;
            // Multiplier effects are shown unchanged. Flat amounts are adjusted by their bonus;
            // for example, +5 production with a global bonus of 2 and an effective bonus of 1.5
            // shows 15.
            if (effect.modType == ModType.mult) { xMult = true; }
            else
            {
                switch (effect.effectType)
                {
                    case ComponentType.heat:
                        if (amt > 0) { amt /= globalHeatGenBonus; }
                        else { amt *= globalHeatCoolBonus; }
                        break;
                    case ComponentType.power:
                        if (amt > 0) { amt *= globalPowerGenBonus; }
                        else { amt /= globalPowerUseBonus; }
                        break;
                    case ComponentType.ram:
                        amt *= globalRamBonus;
                        break;
                    case ComponentType.storage:
                        amt *= globalStorageBonus;
                        break;
                    case ComponentType.production:
                        amt *= (float)globalComputeBonus * (float)GM.computingMgr.GetEffectiveComputeBonus();
                        break;
                }
            }

            // Pattern 0 effects fill the this-cell list, and all other effects fill the
            // other-cells list.
            if (effect.applicationPattern == 0)
            {
                SetComponentValue(effect.effectType, deetsThisCellEffectsImage[cntr], deetsThisCellEffectsText[cntr], amt, xMult);
                cntr++;
            }
            else
            {
                SetComponentValue(effect.effectType, deetsOtherCellEffectsImage[cntr2], deetsOtherCellEffectsText[cntr2], amt, xMult);
                cntr2++;
            }
        }
        for (; cntr < deetsThisCellEffectsImage.Length; cntr++)
        {
            deetsThisCellEffectsImage[cntr].gameObject.SetActive(false);
        }

        List<int> metrics = GM.player.computing.GetComponentMetrics(selectedComponent);
        // Three lines: owned, in use, and the difference as available.
        compDetailsMetrics.text = metrics[0].ToString() + "\n" + metrics[1].ToString() + "\n" + ((metrics[0] - metrics[1]).ToString());

        Sprite areaImage = thisComp.GetPatternImage();
        // A component without a pattern image affects no other cells, so the area image and the
        // other-cells list are hidden together.
        if (areaImage == null) { compDetailsArea.gameObject.SetActive(false); deetsOtherCellEffectsContainer.gameObject.SetActive(false); }
        else
        {
            while (cntr2 < deetsOtherCellEffectsImage.Length)
            {
                deetsOtherCellEffectsImage[cntr2].gameObject.SetActive(false);
                cntr2++;
            }
            compDetailsArea.gameObject.SetActive(true);
            compDetailsArea.sprite = areaImage;
            compDetailsMiniImage.sprite = thisComp.GetImage();
        }

        cntr = 0;
        bool canAfford = true;
        foreach (Resource cost in thisComp.GetTrueCost(GM))
        {
            // AddResourceCost reports false for any cost the player cannot pay, and one false
            // disables the fabricate button.
            if(!compDetailsCostBoxes[cntr].AddResourceCost(cost)) { canAfford = false; }
            cntr++;
        }
        while (cntr < compDetailsCostBoxes.Length)
        {
            compDetailsCostBoxes[cntr].gameObject.SetActive(false);
            cntr++;
        }

        if (canAfford) { compDetailsFabricateBtn.interactable = true; }
        else { compDetailsFabricateBtn.interactable = false; }
    }

    /// <summary>
    /// Opens the prompt with text for the current tab. Tab 1 describes buying selectedComponent,
    /// and tab 4 describes selectedUpgrade with its cost after the bonus.
    /// </summary>
    public void ShowConfirmation()
    {
        GM.TabSwitcher(confirmationPanel, true, false);
        switch (currentTab)
        {
            case 1:
                ComponentData thisComp = new ComponentData(selectedComponent);

                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/computing/components/" + selectedComponent.ToString());
                confirmationText.text = "Are you sure you want to buy a " + thisComp.name + "?  No refunds or exchanges!";
                break;

            case 4:
                confirmationImage.sprite = selectedUpgrade.upgImage.sprite;

                // For example, a raw cost of 1000 with an upgrade cost bonus of 1.25 shows as 800
                // compute.
                double computeCost = Math.Ceiling(selectedUpgrade.computeUpgrade.GetUpgCost() / upgCostBonus);

                confirmationText.text = "Are you sure you want to upgrade " + selectedUpgrade.computeUpgrade.GetData().name +
                    " for " + DisplayConversions.Display_KMBT(computeCost) + " compute?  No refunds or exchanges!";
                break;
        }
    }

    /// <summary>
    /// Shows the selected foundry's history per chip type, sorted by type. Each row's build time is
    /// the base duration divided by the speed bonus, then scaled up by the penalty for each chip
    /// already made.
    /// </summary>
    public void ShowFoundryMetricsPanel(FoundrySlot foundrySlot)
    {
        GM.TabSwitcher(foundryMetricsPanel, true, false);
        selectedFoundrySlot = foundrySlot;
        // The foundry's number is its 1-based position in the player's foundry list.
        int foundryNumber = 1;
        foreach (Foundry thisFoundry in GM.player.computing.foundries)
        {
            if (foundrySlot.foundry == thisFoundry) { break; }
            foundryNumber++;
        }
        foundryMetricsTitleText.text = "Foundry #" + foundryNumber.ToString();

        var sortedList = foundrySlot.foundry.chipProduction.OrderBy(typ => typ.type);
        int cntr = 0;
        int total = 0;
        foreach (ChipProduction thisType in sortedList)
        {
            foundryMetricsImages[cntr].gameObject.SetActive(true);
            foundryMetricsImages[cntr].sprite = CustomFunx.GetResourceSprite(thisType.type);
            foundryMetricsImages[cntr].GetComponentsInChildren<TMP_Text>()[0].text = DisplayConversions.FormatTime_D_H_M_S(CustomFunx.GetChipDuration(thisType.type));
            foundryMetricsImages[cntr].GetComponentsInChildren<TMP_Text>()[1].text = DisplayConversions.Display_KMBT(thisType.completed);
            foundryMetricsImages[cntr].GetComponentsInChildren<TMP_Text>()[2].text = DisplayConversions.Xmult(1 + (CustomFunx.GetPerChipPenalty(thisType.type) * thisType.completed));
            foundryMetricsImages[cntr].GetComponentsInChildren<TMP_Text>()[3].text = DisplayConversions.Xmult(foundrySpeedBonus);
            // For example, a base of 60 seconds, a speed bonus of 2, a penalty of 0.01 and 50 made
            // gives 30 × 1.5 = 45 seconds.
            foundryMetricsImages[cntr].GetComponentsInChildren<TMP_Text>()[4].text = DisplayConversions.FormatTime_D_H_M_S((CustomFunx.GetChipDuration(thisType.type) / foundrySpeedBonus) * (1 + (CustomFunx.GetPerChipPenalty(thisType.type) * thisType.completed)));
            total += thisType.completed;
            cntr++;
        }
        while (cntr < foundryMetricsImages.Length)
        {
            foundryMetricsImages[cntr].gameObject.SetActive(false);
            cntr++;
        }

        foundryMetricsTotalText.text = DisplayConversions.Display_KMBT(total);
    }

    public void ShowPreviewChangePanel()
    {
        GM.TabSwitcher(previewChangePanel, true, false);
    }

    /// <summary>
    /// Selects cell and opens the install panel without going through the details panel.
    /// </summary>
    public void ShowInstallComponentPanel(MainframeCell cell)
    {
        if (selectedCell != null) { selectedCell.DisableGlow(); }
        selectedCell = cell;
        selectedCell.EnableSelectedGlow();
        HighlightCells(selectedCell, true);
        ShowInstallComponentPanel();
    }

    /// <summary>
    /// Opens the install panel with every component box hidden and every type button enabled, until
    /// SelectComponentType picks a type.
    /// </summary>
    public void ShowInstallComponentPanel()
    {
        GM.TabSwitcher(installComponentPanel, true, false);
        //reset components
        foreach (Transform box in selCompBoxes)
        {
            box.gameObject.SetActive(false);
        }
        //reset buttons
        foreach (AdvancedButton but in selectTypeButtons)
        {
            but.interactable = true;
        }
        Hint currentHint = GM.player.GetHint(5690);
        if (!currentHint.completed) {
            GM.GenHintBox(ArrowDir.upRight, 230, -111, "First, you have to choose what type of component you want to install to this cell", "Click\nHere");
            currentHint.CompleteHint();
        }
    }

    /// <summary>
    /// Switches the sub-tab shown and loads the content that tab needs. Choosing the current tab
    /// again does nothing, and currentTab is updated only after both panels have switched.
    /// </summary>
    public void SwapTab(int tabID)
    {
        if (currentTab == tabID) { return; }

        CanvasGroup closingTab = null;
        switch (currentTab)
        {
            case 0:
                closingTab = foundryTab;
                break;

            case 1:
                closingTab = fabricatorTab;
                break;

            case 3:
                closingTab = mainframeTab;
                break;

            case 4:
                closingTab = upgradesTab;
                break;
        }

        CanvasGroup openingTab = null;
        switch (tabID)
        {
            case 0:

                openingTab = foundryTab;
                computingChatText.text = "Use these chip foundries to print chips.  You'll unlock new chips and " +
                    "foundries as you level up computing.  Use chips to fabricate components.";
                break;

            case 1:

                openingTab = fabricatorTab;
                UpdateComponentBoxes();
                computingChatText.text = "Use the chips you've printed to fabricate components.  Components will get " +
                    "installed in the mainframe where they'll actually do stuff.";
                Hint currentHint = GM.player.GetHint(5686);
                if (!currentHint.completed)
                {
                    GM.GenHintBox(ArrowDir.none, 0, 0,
                        "This is the Fabricator screen.  You'll create components for your mainframe here.  Let's check out what each type of component does.", "", 810);
                    currentHint.CompleteHint();
                }
                break;

            case 3:

                openingTab = mainframeTab;
                LoadMainFrame();
                computingChatText.text = "Install components into mainframe cells to make them do the things they can do.  Notice " +
                    "that some components affect surrounding cells!";
                Hint currentHint2 = GM.player.GetHint(5688);
                if (!currentHint2.completed)
                {
                    GM.GenHintBox(ArrowDir.none, 0, 0,
                        "This is the Mainframe screen.  Here you will install those components you've fabricated so you can start generating compute.", "", 830);
                    currentHint2.CompleteHint();
                }
                break;

            case 4:

                openingTab = upgradesTab;
                LoadUpgrades();
                computingChatText.text = "Use the compute you've gained on super cool upgrades for all sorts of things!";
                Hint currentHint3 = GM.player.GetHint(5693);
                if (!currentHint3.completed)
                {
                    GM.GenHintBox(ArrowDir.none, 0, 0,
                        "This is the upgrades screen.  Most levels will unlock new upgrades.  Check back often.");
                    currentHint3.CompleteHint();
                }
                break;
        }
        GM.TabSwitcher(openingTab, true, false);
        GM.TabSwitcher(closingTab, false, false);

        currentTab = tabID;
        
    }

    /// <summary>
    /// Opening refreshes the bonuses before filling the overlay, so it never shows values from
    /// before the last long tick.
    /// </summary>
    public void ToggleFeatureOverlay()
    {
        if (overlayOpen)
        {
            GM.TabSwitcher(overlayWindow, false, false);
        }
        else
        {
            GM.TabSwitcher(overlayWindow, true, false);
            UpdateBonuses();
            UpdateOverlay();
        }
        overlayOpen = !overlayOpen;
    }

    /// <summary>
    /// Flips one saved setting chosen by which. Any value then re-syncs every checkbox and
    /// recomputes the upgrade pages. Settings that change the mainframe or the fabricator reload
    /// those views immediately.
    /// </summary>
    public void ToggleSetting(int which)
    {
        switch (which)
        {
            case 0:
                GM.player.computing.confirmActions = !GM.player.computing.confirmActions;
                break;

            case 1:
                GM.player.computing.hideLockedUpg = !GM.player.computing.hideLockedUpg;
                break;

            case 2:
                GM.player.computing.hideMaxedUpg = !GM.player.computing.hideMaxedUpg;
                break;

            case 3:
                GM.player.computing.hideLockedMainframe = !GM.player.computing.hideLockedMainframe;
                LoadMainFrame();
                break;

            case 4:
                GM.player.computing.showOnlyBest = !GM.player.computing.showOnlyBest;
                UpdateComponentBoxes();
                break;

            case 5:
                GM.player.computing.hideLockedFabricator = !GM.player.computing.hideLockedFabricator;
                UpdateComponentBoxes();
                break;

            case 6:
                GM.player.computing.confirmFabricator = !GM.player.computing.confirmFabricator;
                break;

            case 7:
                GM.player.computing.hideMainframeType = !GM.player.computing.hideMainframeType;
                LoadMainFrame();
                break;
        }

        //Refresh checkmarks
        confirmActionsToggle.SetIsOnWithoutNotify(GM.player.computing.confirmActions);
        hideLockedToggle.SetIsOnWithoutNotify(GM.player.computing.hideLockedUpg);
        hideMaxedToggle.SetIsOnWithoutNotify(GM.player.computing.hideMaxedUpg);
        hideLockedMainframeToggle.SetIsOnWithoutNotify(GM.player.computing.hideLockedMainframe);
        showOnlyBestToggle.SetIsOnWithoutNotify(GM.player.computing.showOnlyBest);
        hideLockedFabricatorToggle.SetIsOnWithoutNotify(GM.player.computing.hideLockedFabricator);
        confirmComponentToggle.SetIsOnWithoutNotify(GM.player.computing.confirmFabricator);
        hideMainframeTypeToggle.SetIsOnWithoutNotify(GM.player.computing.hideMainframeType);

        // The pages are recomputed on every call, because the hide settings change which upgrades
        // are listed.
        DeterminePageCounts();
        ChangeUpgPage(currentUpgPage);
    }

    /// <summary>
    /// Flips one upgrade category filter, where 0 is compute, 1 is chip and 2 is component, then
    /// refreshes the list, the button colors and the current page.
    /// </summary>
    public void ToggleShowUpgrade(int which)
    {
        switch (which)
        {
            case 0:
                showComputeUpg = !showComputeUpg;
                break;

            case 1:
                showChipUpg = !showChipUpg;
                break;

            case 2:
                showCompUpg = !showCompUpg;
                break;
        }
        DeterminePageCounts();
        SetUpgButtonColors();
        ChangeUpgPage(currentUpgPage);
    }

    /// <summary>
    /// Reads every computing global modifier into the bonus fields and then rebuilds the live
    /// mainframe. Only foundry speed and global compute also include the party effect and the
    /// worker bonus. The heat threshold takes both the flat and the multiplier parts of one
    /// modifier.
    /// </summary>
    public void UpdateBonuses()
    {
        double partyBonus = computingParty.CalculatePartyEffect(GM);
        double xpBonus = computingFeature.GetWorkerBonus(0.01, GM);

        foundrySpeedBonus = (float)(GM.GetGlobalModValue(GlobalModTypes.compFoundrySpeed, true, ModType.mult) * partyBonus * xpBonus);
        componentCostBonus = GM.GetGlobalModValue(GlobalModTypes.compComponentCost, true, ModType.mult);
        componentPowerBonus = GM.GetGlobalModValue(GlobalModTypes.compComponentPower, true, ModType.mult);
        globalComputeBonus = GM.GetGlobalModValue(GlobalModTypes.compGlobalCompute, true, ModType.mult) * partyBonus * xpBonus;
        globalHeatGenBonus = (float)GM.GetGlobalModValue(GlobalModTypes.compGlobalHeatGen, true, ModType.mult);
        globalHeatCoolBonus = (float)GM.GetGlobalModValue(GlobalModTypes.compGlobalHeatCool, true, ModType.mult);
        globalPowerGenBonus = (float)GM.GetGlobalModValue(GlobalModTypes.compGlobalPowerGen, true, ModType.mult);
        globalPowerUseBonus = (float)GM.GetGlobalModValue(GlobalModTypes.compGlobalPowerUse, true, ModType.mult);
        globalRamBonus = (float)GM.GetGlobalModValue(GlobalModTypes.compGlobalRam, true, ModType.mult);
        globalStorageBonus = (float)GM.GetGlobalModValue(GlobalModTypes.compGlobalStorage, true, ModType.mult);
        globalHeatThresholdAdd = (float)GM.GetGlobalModValue(GlobalModTypes.compHeatThreshold, true, ModType.flat);
        globalHeatThresholdMult = (float)GM.GetGlobalModValue(GlobalModTypes.compHeatThreshold, true, ModType.mult);
        upgCostBonus = (float)GM.GetGlobalModValue(GlobalModTypes.compUpgradeCost, true, ModType.mult);

        BuildMainframeValues(false);
    }

    /// <summary>
    /// Fills the overlay from the current bonus fields. Bonuses used as divisors are shown as 1
    /// divided by their value, so larger numbers read as better for the player.
    /// </summary>
    public void UpdateOverlay()
    {
        computingHeroesText.text = computingParty.heroes.Count.ToString();
        computingHeroEffectText.text = DisplayConversions.Xmult(computingParty.CalculatePartyEffect(GM));
        computingBonusText.text = DisplayConversions.Xmult(foundrySpeedBonus) + "\n" + DisplayConversions.Xmult(1 / componentCostBonus) + 
            "\n" + DisplayConversions.Xmult(componentPowerBonus) + 
            "\n\n" + DisplayConversions.Xmult(globalHeatCoolBonus) + "\n" + DisplayConversions.Xmult(1/globalHeatGenBonus) + "\n" +
            globalHeatThresholdAdd.ToString("n1") + "\n"  + DisplayConversions.Xmult(globalHeatThresholdMult) + 
            "\n\n" + DisplayConversions.Xmult(globalPowerGenBonus) + "\n" + DisplayConversions.Xmult(1 / globalPowerUseBonus) + 
            "\n\n" + DisplayConversions.Xmult(globalRamBonus) + "\n" + DisplayConversions.Xmult(globalStorageBonus) + "\n" + DisplayConversions.Xmult(globalComputeBonus) +
                "\n" + DisplayConversions.Xmult(1/upgCostBonus) +
            "\n\n" + DisplayConversions.Xmult(computingFeature.GetXpBonus(GM, computingParty));
        // The fifth line is all-time gains minus the discarded total minus the amount currently
        // held.
        computingMetricText.text = GM.player.computing.SumChipsCreated(GM).ToString("n0") + "\n" +
            GM.player.computing.SumComponentsCreated().ToString("n0") +
            "\n\n" + DisplayConversions.Display_KMBT(compute.GetGainedAllTime()) +
            "\n" + DisplayConversions.Display_KMBT(compute.GetDiscarded()) +
            "\n" + DisplayConversions.Display_KMBT(compute.GetGainedAllTime() - compute.GetDiscarded() - compute.amount) +
            "\n" + DisplayConversions.Display_KMBT(compute.GetHighWaterMark()) +
            "\n\n" + CalcHeatThreshold().ToString("n1");
    }

    /// <summary>
    /// Shows each chip box as unlocked, or as locked with the level that unlocks it. The box's
    /// position is the chip index.
    /// </summary>
    public void UpdateChips()
    {
        int cntr = 0;
        foreach (ResourceBox box in resourceBoxes)
        {
            if (GM.player.computing.IsChipUnlocked(cntr, computingFeature)) { box.UpdateImage(); }
            else { box.ShowLocked(locked, GM.player.computing.GetChipUnlockLevel(cntr)); }
            cntr++;
        }
    }

    /// <summary>
    /// Only unlocked chips get their amounts redrawn.
    /// </summary>
    public void UpdateChipValues()
    {
        int cntr = 0;
        foreach (ResourceBox box in resourceBoxes)
        {
            if (GM.player.computing.IsChipUnlocked(cntr, computingFeature))
            {
                box.UpdateAmountDisplayed();
            }
            cntr++;
        }
    }

    /// <summary>
    /// Initializes every fabricator box in all six categories. With showOnlyBest on, each box whose
    /// unlock level has been reached hides the box before it. prevBox is carried from one category
    /// loop into the next.
    /// </summary>
    public void UpdateComponentBoxes()
    {
        ComponentBox prevBox = null;
        foreach (ComponentBox box in heatCompBox)
        {
            box.InitializeBox();
            if (prevBox != null && GM.player.computing.showOnlyBest)
            {
                if (box.data.unlockLevel <= computingFeature.level) { prevBox.gameObject.SetActive(false); }
                else
                {
                    box.InitializeBox();
                }
            }
            else
            {
                box.InitializeBox();
            }

            prevBox = box;
        }

        foreach (ComponentBox box in powerCompBox)
        {
            box.InitializeBox();
            if (prevBox != null && GM.player.computing.showOnlyBest)
            {
                if (box.data.unlockLevel <= computingFeature.level) { prevBox.gameObject.SetActive(false); }
                else
                {
                    box.InitializeBox();
                }
            }
            else
            {
                box.InitializeBox();
            }

            prevBox = box;
        }

        foreach (ComponentBox box in cpuCompBox)
        {
            box.InitializeBox();
            if (prevBox != null && GM.player.computing.showOnlyBest)
            {
                if (box.data.unlockLevel <= computingFeature.level) { prevBox.gameObject.SetActive(false); }
                else
                {
                    box.InitializeBox();
                }
            }
            else
            {
                box.InitializeBox();
            }

            prevBox = box;
        }

        foreach (ComponentBox box in ramCompBox)
        {
            box.InitializeBox();
            if (prevBox != null && GM.player.computing.showOnlyBest)
            {
                if (box.data.unlockLevel <= computingFeature.level) { prevBox.gameObject.SetActive(false); }
                else
                {
                    box.InitializeBox();
                }
            }
            else
            {
                box.InitializeBox();
            }

            prevBox = box;
        }

        foreach (ComponentBox box in storageCompBox)
        {
            box.InitializeBox();
            if (prevBox != null && GM.player.computing.showOnlyBest)
            {
                if (box.data.unlockLevel <= computingFeature.level) { prevBox.gameObject.SetActive(false); }
                else
                {
                    box.InitializeBox();
                }
            }
            else
            {
                box.InitializeBox();
            }

            prevBox = box;
        }

        foreach (ComponentBox box in utilityCompBox)
        {
            box.InitializeBox();
            if (prevBox != null && GM.player.computing.showOnlyBest)
            {
                if (box.data.unlockLevel <= computingFeature.level) { prevBox.gameObject.SetActive(false); }
                else
                {
                    box.InitializeBox();
                }
            }
            else
            {
                box.InitializeBox();
            }

            prevBox = box;
        }
    }

    /// <summary>
    /// Shows the stored amount, the rate capped by RAM, the time until storage is full and the rate
    /// being discarded, in the chosen time unit.
    /// </summary>
    public void UpdateComputeDisplay()
    {
        computeAmountText.text = DisplayConversions.Display_KMBT(compute.amount);
        computeHeaderAmtText.text = computeAmountText.text;
        float effectiveComp = GM.player.computing.effectiveCompute;

        if (effectiveComp > GM.player.computing.currentRam)
        {
            ramAlertImage.gameObject.SetActive(true);
            effectiveComp = GM.player.computing.currentRam;
        }
        else
        {
            ramAlertImage.gameObject.SetActive(false);
        }
        
        // With storage full, the shown rate drops to 0, so the whole effective rate counts as
        // discarded.
        if (compute.amount >= GM.player.computing.currentStorage)
        {
            effectiveComp = 0;
            computeFullText.color = Color.red;
            computeFullText.text = "Storage is full!";
        }
        else
        {
            // For example, 500 of free space at 5 per second reads as full in 100 seconds.
            float fullIn = (GM.player.computing.currentStorage - (float)compute.amount) / effectiveComp;
            computeFullText.color = Color.white;
            computeFullText.text = "Full in " + DisplayConversions.FormatTime_D_H_M_S(fullIn);
        }

        float discard = GM.player.computing.effectiveCompute - effectiveComp;
        string myHeader = " / Sec";

        // Mode 0 keeps per-second values. Modes 1 to 3 scale by 60, 3600 and 86400.
        switch (GM.player.computing.prodDisplay)
        {
            case 1:
                effectiveComp *= 60;
                discard *= 60;
                myHeader = " / Min";
                break;

            case 2:
                effectiveComp *= 3600;
                discard *= 3600;
                myHeader = " / Hr";
                break;

            case 3:
                effectiveComp *= 86400;
                discard *= 86400;
                myHeader = " / Day";
                break;
        }

        
        // A rate of zero or less replaces the "Full in" text as well. Small rates get more decimal
        // places, and rates of 10 or more use the K/M/B/T format.
        if (effectiveComp <= 0)
        {
            computeRateText.text = "No Gain";
            computeFullText.text = "";
        }
        else if (effectiveComp < 1)
        {
            computeRateText.text = "+" + effectiveComp.ToString("n2") + myHeader;
        }
        else if (effectiveComp < 10)
        {
            computeRateText.text = "+" + effectiveComp.ToString("n1") + myHeader;
        }
        else
        {
            computeRateText.text = "+" + DisplayConversions.Display_KMBT(effectiveComp) + myHeader;
        }

        if (discard <= 0) { discardText.text = ""; }
        else if (discard < 1) { discardText.text = "Discarding " + discard.ToString("n2") + myHeader; }
        else if (discard < 10) { discardText.text = "Discarding " + discard.ToString("n1") + myHeader; }
        else { discardText.text = "Discarding " + DisplayConversions.Display_KMBT(discard) + myHeader; }
    }

    /// <summary>
    /// Advances every foundry by duration and returns the total that ApplyProgress reports. The
    /// slot bars are redrawn only while the computing screen is showing.
    /// </summary>
    public int UpdateFoundries(float duration)
    {
        Mathf.Clamp(duration, 0, 1000000);
        int amount = 0;

        foreach (Foundry foundry in GM.player.computing.foundries)
        {
            amount += foundry.ApplyProgress(GM, duration);
        }
        if (GM.currentTab != GM.computingGroup) { return amount; }

        foreach (FoundrySlot foundrySlot in foundrySlots)
        {
            foundrySlot.UpdateBar();
        }
        return amount;
    }

    /// <summary>
    /// Brings the foundry list up to the count allowed for the current level, reloads the slots and
    /// then runs a tiny step so the bars pick up the new foundries.
    /// </summary>
    public void UpdateFoundryAmount()
    {
        GM.player.computing.ConfirmFoundryAmount(computingFeature);
        LoadFoundrySlots();

        UpdateFoundries(0.0001f);
    }

    /// <summary>
    /// Sets the heat and power bars, tooltips and feature alerts from the live totals, then updates
    /// RAM and storage. Heat above the threshold fills the bar and speeds it up, with an alert
    /// giving the percentage lost to the heat factor.
    /// </summary>
    public void UpdateMainframeBars()
    {
        float currentThresh = CalcHeatThreshold();
        //Update heat bar
        if (GM.player.computing.currentHeat <= 0)
        {
            heatBar.UpdateValue(0);
            GM.tooltipPopup.tooltips["HeatTipImage"] = "Generated Heat / Max Heat:\n\n0 / " + currentThresh.ToString("n1");
            computingFeature.ClearAlert(3);
        }
        else if (GM.player.computing.currentHeat > currentThresh)
        {
            heatBar.UpdateValue(1);
            heatBar.SpeedUp();
            float pun = 1 - CalcHeatNerf(false);
            GM.tooltipPopup.tooltips["HeatTipImage"] = "Current heat is " + GM.player.computing.currentHeat.ToString("n1") +
                " and has exceeded the threshold of " + currentThresh.ToString("n1") + "!\n\nCompute gain is reduced by " + 
                DisplayConversions.Percentage(pun, 1);
            computingFeature.AddAlert(3, "Mainframe heat is too high!  Compute gain is reduced by " + DisplayConversions.Percentage(pun,1));
        }
        else
        {
            heatBar.UpdateValue(GM.player.computing.currentHeat / currentThresh);
            heatBar.ResetSpeed();
            GM.tooltipPopup.tooltips["HeatTipImage"] = "Generated Heat / Max Heat:\n\n" +
                GM.player.computing.currentHeat.ToString("n1") + " / " + currentThresh.ToString("n1");
            computingFeature.ClearAlert(3);
        }

        //Update power bar
        float currentPower = GM.player.computing.GetCurrentPower(false);

        if (currentPower < 0)
        {
            float pun = 1 - CalcPowerNerf(false);
            powerBar.UpdateValue(1);
            GM.tooltipPopup.tooltips["PowerTipImage"] = "The mainframe needs " + Math.Abs(currentPower).ToString("n1") +
                " more power than is being generated!\n\nCompute gain is reduced by " + DisplayConversions.Percentage(pun, 1);
            computingFeature.AddAlert(2, "Mainframe power is too low!  Compute gain is reduced by " + DisplayConversions.Percentage(pun, 1));
        }
        else if (currentPower == 0)
        {
            powerBar.UpdateValue(1);
            GM.tooltipPopup.tooltips["PowerTipImage"] = "You are generating exactly as much power as you are consuming - " + GM.player.computing.currentPowerGen.ToString("n1") + " - power is perfectly balanced!";
            computingFeature.ClearAlert(2);
        }
        else
        {
            powerBar.UpdateValue(1 - (currentPower / GM.player.computing.currentPowerGen));
            GM.tooltipPopup.tooltips["PowerTipImage"] = "Consumed Power / Generated Power:\n\n" +
                DisplayConversions.Display_KMBT(GM.player.computing.currentPowerUsed) + " / " + DisplayConversions.Display_KMBT(GM.player.computing.currentPowerGen);
            computingFeature.ClearAlert(2);
        }

        UpdateRamBar();
        UpdateStorageBar();
    }

    /// <summary>
    /// Checks run in order: full storage first, then no RAM, then no compute, then a RAM shortfall,
    /// then normal use. Only the no-RAM and shortfall cases raise alert 0.
    /// </summary>
    public void UpdateRamBar()
    {
        //Ram
        if (compute.amount >= GM.player.computing.currentStorage && GM.player.computing.currentRam > 0)
        {
            computingFeature.ClearAlert(0);
            ramBar.UpdateValue(0);
            GM.tooltipPopup.tooltips["RamTipImage"] = "Storage is full - no compute is being produced so no RAM is being utilized";
        }
        else if (GM.player.computing.currentRam <= 0)
        {
            ramBar.UpdateValue(0);
            GM.tooltipPopup.tooltips["RamTipImage"] = "No RAM is installed.  No compute can be generated without RAM.";
            computingFeature.AddAlert(0, "No RAM is installed.  No compute can be generated without RAM.");
        }
        else if (GM.player.computing.currentCompute <= 0)
        {
            computingFeature.ClearAlert(0);
            ramBar.UpdateValue(0);
            GM.tooltipPopup.tooltips["RamTipImage"] = "No compute is being generated.  RAM is 100% available.";
        }
        else if (GM.player.computing.effectiveCompute > GM.player.computing.currentRam)
        {
            ramBar.UpdateValue(1);
            float difference = GM.player.computing.effectiveCompute - GM.player.computing.currentRam;
            GM.tooltipPopup.tooltips["RamTipImage"] = "Insufficient RAM.  You are losing " + difference.ToString("n1") + " compute per second.";
            computingFeature.AddAlert(0, "Insufficient RAM.  You are losing " + difference.ToString("n1") + " compute per second.");
        }
        else
        {
            computingFeature.ClearAlert(0);
            ramBar.UpdateValue(GM.player.computing.effectiveCompute / GM.player.computing.currentRam);
            string cc = GM.player.computing.effectiveCompute.ToString("n1");
            if(GM.player.computing.effectiveCompute >= 10)
            {
                cc = DisplayConversions.Display_KMBT(GM.player.computing.effectiveCompute);
            }
            string cp = GM.player.computing.currentRam.ToString("n1");
            if (GM.player.computing.currentRam >= 10)
            {
                cp = DisplayConversions.Display_KMBT(GM.player.computing.currentRam);
            }
            GM.tooltipPopup.tooltips["RamTipImage"] = "Compute Rate / RAM:\n\n" + cc + " / " + cp;
        }

    }

    /// <summary>
    /// Fills the storage bar with the stored fraction of capacity, and raises alert 1 while the
    /// stored amount is at or above capacity.
    /// </summary>
    public void UpdateStorageBar()
    {
        //storage
        if (GM.player.computing.currentStorage <= 0)
        {
            storageBar.UpdateValue(0);
        }
        else if (compute.amount <= 0)
        {
            storageBar.UpdateValue(1);
        }
        else
        {
            storageBar.UpdateValue((float)compute.amount / GM.player.computing.currentStorage);
        }
        if (compute.amount >= GM.player.computing.currentStorage)
        {
            computingFeature.AddAlert(1, "Mainframe storage is full!  No more compute can be stored!");
        }
        else
        {
            computingFeature.ClearAlert(1);
        }

        GM.tooltipPopup.tooltips["StorageTipImage"] = "Stored compute / Max storage:\n\n" + DisplayConversions.Display_KMBT(compute.amount) + " / " + DisplayConversions.Display_KMBT(GM.player.computing.currentStorage);
    }

    public void UpdateXpBar()
    {
        computingXpBar.value = computingFeature.GetXpPercentage();
        computingXpText.text = computingFeature.GetXpString();
        computingLevelText.text = computingFeature.level.ToString("n0");
    }

    /// <summary>
    /// Unlocks the feature and starts a fresh computing state with a single foundry, then runs the
    /// full setup. Setup has to come after the new state exists, since it reads the foundries and
    /// components from it. Ends by granting 20 of chip1.
    /// </summary>
    public void UnlockComputing()
    {
        GM.player.GetFeature(Feature.computing).Unlock(GM, false);
        GM.player.computing = new Computing();
        GM.player.computing.foundries.Add(new Foundry());

        SetupOnStartup();
        GM.menuController.CheckButtonUnlocks();
        GM.player.GainResource(ResourceType.chip1, 20, GM, false, false, false);
    }
}
