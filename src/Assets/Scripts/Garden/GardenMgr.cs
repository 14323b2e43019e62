/*
 * Runs the garden screen. It binds the player's saved garden plots to on-screen plot boxes,
 * advances them on a timer, and draws the panels for managing one plot, picking a plant, feeding
 * trolls and confirming actions. FixedUpdate only accumulates two game-speed-scaled timers while
 * the game runs and the garden is unlocked. Update spends them: a fast tick advances every plot
 * box and refreshes the open manage panel, and a slow tick turns crops grown into relic charge,
 * refreshes XP and bonuses, and raises alerts. Actions that change plots share a two-pass
 * confirmation: the first call stores a mode string and opens the confirmation panel, then
 * ConfirmAction sets confirmRecd and calls the method again, and the plot actions reset the flag
 * once they have acted. UpdateBonuses computes the shared multipliers the panels read, and
 * selectedPlot and selectedPlant hold the selection most actions work on.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GardenMgr : MonoBehaviour
{
    /// <summary>
    /// Central game manager used for player data, tab switching, hints, tooltips and other
    /// managers. Awake calls it straight away, so it must be assigned before the scene starts.
    /// </summary>
    public GameManager GM;
    /// <summary>
    /// Fast tick length in scaled seconds. Update multiplies it by GM.gameSpeed before comparing,
    /// matching the speed factor FixedUpdate adds to tickTime.
    /// </summary>
    private readonly float tickPeriod = 1f;
    private readonly float slowTickPeriod = 34.9f; // separating ticks by fraction of a second so events hopefully don't all update on the same frame
    /// <summary>
    /// Starting the slow timer at 27.3 makes the first slow tick come 7.6 scaled seconds after the
    /// garden starts running at gameSpeed 1, instead of a full 34.9.
    /// </summary>
    float slowTickTime = 27.3f;
    /// <summary>
    /// Scaled seconds since the last fast tick; passed whole to every plot box and then reset to
    /// zero.
    /// </summary>
    float tickTime;

    public Building gardenBuilding;
    public Party gardeningParty;

    /// <summary>
    /// Plot shown in the manage plot panel, null while that panel is hidden. The single-plot
    /// actions and the select plant panel read it without a null check, so they depend on the
    /// manage panel being open.
    /// </summary>
    public GardenPlot selectedPlot;
    /// <summary>
    /// Plant id picked in the select plant panel, from 1 up to 30, or 0 when nothing is picked.
    /// </summary>
    public int selectedPlant;
    /// <summary>
    /// Set from the growing plot in ShowManagePlotPanel. NonSerialized keeps Unity from saving it
    /// with the scene or showing it in the inspector.
    /// </summary>
    [System.NonSerialized]
    public PlantData selectedPlantData;

    [Header("Header plus main screen stuff")]
    public GameFeature gardenFeature;
    public Slider gardenXpBar;
    public TMP_Text gardenXpText;
    public TMP_Text gardenLevelText;
    public TMP_Text gardenerChatText;
    public TMP_Text workersText;
    public Transform quickPlantBox;
    public Image quickPlantImage;
    /// <summary>
    /// Data of the plant that the quick plant action will sow on all plots; refreshed by
    /// ChangeQuickPlant and read by the quick plant confirmation text.
    /// </summary>
    PlantData quickPlantData;

    [Header("Feature Overlay Panel")]
    public CanvasGroup featureOverlayPanel;
    /// <summary>
    /// Whether the feature overlay panel is open. ToggleFeatureOverlay flips it on each call, and
    /// AdjustWorkers uses it to decide whether to redraw the overlay.
    /// </summary>
    bool overlayOpen;
    public TMP_Text gardenHeroesText;
    public TMP_Text gardenHeroesBonusText;
    public TMP_Text gardenBonusesText;
    public TMP_Text gardenMetricsText;
    /// <summary>
    /// Each of these four lists holds every toggle that mirrors one saved garden setting, so the
    /// same option can sit in more than one panel; SetConfirmationToggle keeps a whole list in
    /// step.
    /// </summary>
    public List<Toggle> confirmActionToggle;
    public List<Toggle> confirmTrollToggle;
    public List<Toggle> hideUnfoundTrollToggle;
    public List<Toggle> hideMaxedTrollToggle;


    [Header("Next plant box")]
    public Image nextPlantIcon;
    public TMP_Text engineeringLabel;
    public TMP_Text nextPlantDuration;
    public Transform nextPlantTip;

    [Header("Resource Boxes")]
    public Transform plantBoxContainer;
    /// <summary>
    /// Collected from the container's children in Awake. SetupOnStartup indexes entries 0 to 29 as
    /// plant ids 1 to 30, so the children must be in plant order and number at least thirty.
    /// </summary>
    public ResourceBox[] plantBoxes;

    [Header("Garden Plot Boxes")]
    public Transform gardenPlotContainer;
    /// <summary>
    /// Replaced in SetupOnStartup, where it is cut down to one box per saved plot, in the same
    /// order as the player's plot list.
    /// </summary>
    public GardenPlotBox[] gardenPlotBoxes;

    [Header("Manage Plot Panel")]
    public bool managePlotPanelOpen;
    public CanvasGroup managePlotPanel;
    public TMP_Text plotNumberText;
    public Transform prevPlotButton;
    public Transform nextPlotButton;
    public Image currentActivityImage;
    public Button harvestButton;
    public Button replantButton;
    public Button changePlantButton;
    public Button bioEngineerButton;
    public TMP_Text currentHarvestQtyText;
    public TMP_Text currentHarvestPerHourText;
    public TMP_Text currentActivityText;
    public TMP_Text currentActivityDurationText;
    public TMP_Text growthCyclesText;
    /// <summary>
    /// These five parallel arrays form the per-plot upgrade rows. ShowManagePlotPanel fills indexes
    /// 0 to 4, and UpgradeGardenPlot spawns its effects on the upgradeButton entries.
    /// </summary>
    public TMP_Text[] upgradeLevelText;
    public TMP_Text[] upgradeCostText;
    public Image[] upgradeImage;
    public TMP_Text[] upgradeValueText;
    public Button[] upgradeButton;
    public TMP_Text statsText;
    public ImageAnimation manageAnimation;
    public Transform automationBox;
    public Toggle autoHarvestToggle;
    public Toggle advancePlantToggle;
    public TMP_InputField autoHarvestInput;
    public Transform soilQualityBox;
    public TMP_Text soilQualityText;

    [Header("Select Plant Panel")]
    public CanvasGroup selectPlantPanel;
    public Image selectedPlantImage;
    public Transform selectPlantsButtonContainer;
    public Button[] selectPlantsButtons;
    public TMP_Text selectedPlantNameText;
    public TMP_Text selectedPlantGrowthDurationText;
    public TMP_Text selectedPlantPrepText;
    public TMP_Text selectedPlantReplantText;
    public TMP_Text selectedPlantGrowthQtyText;
    public Button plantThisPlantButton;
    public Transform currentlyGrowingText;

    [Header("Upgrades Panel")]
    public CanvasGroup upgradesPanel;
    public Transform upgradeBoxContainer;
    /// <summary>
    /// Troll upgrade slots. ShowUpgradePanel fills or hides slots 0 to 11, and GenerateEffectPrefab
    /// borrows the effect prefab from slot 0.
    /// </summary>
    public GardenUpgradeSlot[] gardenUpgradeSlots;
    public TMP_Text upgradePageText;
    public Button prevUpgradePageButton;
    public Button nextUpgradePageButton;
    /// <summary>
    /// Zero-based index of the last page, not a page count; the page label adds one to both
    /// numbers.
    /// </summary>
    public int totalUpgradePages = 1;
    public int currentUpgradePage;
    bool upgradesOpen;
    /// <summary>
    /// Ids of the upgrades that pass the hide filters, in the order GardenUpgradeData lists them;
    /// ShowUpgradePanel pages through it.
    /// </summary>
    List<int> filteredIdList = new List<int>();

    [Header("Confirmation Panel")]
    public CanvasGroup confirmationPanel;
    public TMP_Text confirmationText;
    public Image confirmationImage;
    /// <summary>
    /// Slot whose troll ShowTrollConfirmation queued for feeding; ConfirmAction calls
    /// PurchaseUpgrade on it.
    /// </summary>
    GardenUpgradeSlot selectedUpgradeSlot;
    /// <summary>
    /// Set by ConfirmAction just before it re-enters an action method, so that method skips its own
    /// confirmation branch. Each plot action sets it back to false after it has acted.
    /// </summary>
    public bool confirmRecd;
    /// <summary>
    /// Which action ConfirmAction should run; written by the Show...Confirmation methods.
    /// </summary>
    string confirmMode;
    /// <summary>
    /// Crops grown since the last slow tick. Update turns the total into relic charge for the
    /// gardening party and resets it to zero.
    /// </summary>
    public double trackingCropsGrown;

    [Header("Saved Values")]
    public double indivEnginneringEffectMultiple = 1f;
    /// <summary>
    /// Combined bioengineering rate of all plots that are bioengineering. It is 0 when none are,
    /// which SetBioengineeringHeader shows as "Never".
    /// </summary>
    public double engineeringEffectMult = 1f;
    public double regrowRedutionMult = 1f;
    public double prepRedutionMult = 1f;
    public double gardenHarvestAmountMult = 1f;
    /// <summary>
    /// Divides each plant's minimum growth duration when the select plant panel shows the growth
    /// time.
    /// </summary>
    public double gardenGrowthCycleTime = 1;
    /// <summary>
    /// Worked out like gardenGrowthCycleTime, but with the party passive bonus's gain over 1 made
    /// five times larger.
    /// </summary>
    public double bootyPepperCycleTime = 1;

    private void Awake()
    {
        featureOverlayPanel.gameObject.SetActive(true);
        managePlotPanel.gameObject.SetActive(true);        
        upgradesPanel.gameObject.SetActive(true);
        selectPlantPanel.gameObject.SetActive(true);
        confirmationPanel.gameObject.SetActive(true);

        // All five panels start closed. Unlike the later open and close calls, these pass true as
        // the third argument.
        GM.TabSwitcher(featureOverlayPanel, false, true);
        GM.TabSwitcher(managePlotPanel, false, true);
        GM.TabSwitcher(upgradesPanel, false, true);
        GM.TabSwitcher(selectPlantPanel, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);

        // These calls pass no includeInactive flag, so they only collect components on objects
        // active in the hierarchy at this point. SetupOnStartup repeats the plot box lookup with
        // inactive ones included.
        plantBoxes = plantBoxContainer.GetComponentsInChildren<ResourceBox>();
        gardenPlotBoxes = gardenPlotContainer.GetComponentsInChildren<GardenPlotBox>();
        selectPlantsButtons = selectPlantsButtonContainer.GetComponentsInChildren<Button>();
        gardenUpgradeSlots = upgradeBoxContainer.GetComponentsInChildren<GardenUpgradeSlot>();

        
    }

    /// <summary>
    /// Runs once the player's data is available. It looks up the garden feature, building 48 and
    /// the garden party, binds each saved plot to a box, and sets up the thirty plant resource
    /// boxes and their tooltips. It then draws the header, quick plant, workers, XP, bonuses, next
    /// plant icon, the four setting toggle groups and the gardener chat.
    /// </summary>
    public void SetupOnStartup()
    {
        gardenFeature = GM.player.GetFeature(Feature.garden);
        gardenBuilding = GM.player.fortress.GetBuilding(48);
        gardeningParty = GM.heroMgr.GetParty(Activities.garden);

        // Includes inactive boxes, since boxes hidden by an earlier call would otherwise be
        // skipped. Each box index equals the plot's list position, and PreviousPlot indexes boxes
        // by plot id.
        gardenPlotBoxes = gardenPlotContainer.GetComponentsInChildren<GardenPlotBox>(true);
        int count = 0;
        foreach(GardenPlot p in GM.player.garden.gardenPlots)
        {
            // There must be at least as many boxes as saved plots.
            gardenPlotBoxes[count].LoadGardenPlot(p);
            count++;
        }
        // hide extra boxes if there are fewer garden plots than boxes
        for(; count<gardenPlotBoxes.Length; count++)
        {
            gardenPlotBoxes[count].gameObject.SetActive(false);
        }
        // only the boxes that show a plot play and take its actions
        System.Array.Resize(ref gardenPlotBoxes, GM.player.garden.gardenPlots.Count);

        // make sure the boxes are organized correctly and set the resources
        for (int a = 1; a <= 30; a++)
        {
            // Plant ids run from 1 to 30 and map to boxes 0 to 29.
            PlantData data = PlantData.GetPlantData(a);
            plantBoxes[a-1].AssignResource(GM.player.GetResource(data.type), .5f, false);
            // Renaming the box image gives each one a unique key, which the next line uses to
            // register a tooltip showing the plant's display name.
            plantBoxes[a - 1].GetComponentInChildren<Image>().name = data.type.ToString() + "ResBoxImage";
            GM.tooltipPopup.tooltips[plantBoxes[a - 1].GetComponentInChildren<Image>().name] = "<size=20>"+data.displayName+"</size>";
        }

        // Hides the boxes for plants above the highest unlocked one.
        UpdateHeaderResources();
        BuildFilteredUpgIdList();

        // setup quick plant
        ChangeQuickPlant(0);

        // With 0 no workers change, but the call refreshes the worker count text, the building
        // slot, and the bonuses or the open overlay.
        AdjustWorkers(0);
        UpdateGardenXpBar();
        UpdateBonuses();

        SetNextPlantImage();

        // Syncs the four toggle groups, numbered 1 to 4, with the saved values.
        for (int a = 1; a < 5; a++)
        {
            SetConfirmationToggle(a);
        }

        UpdateGardenChat("none");

    }


    /// <summary>
    /// Only accumulates time; the work happens in Update. Nothing builds up while the game is not
    /// running or the garden is locked, so both ticks pause then.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GM.gameIsRunning) return;
        if (!gardenFeature.unlocked) return;
        // Time is scaled by GM.gameSpeed: at gameSpeed 2, a fixed step of 0.02 s adds 0.04.
        float tickAddition = Time.fixedDeltaTime * GM.gameSpeed;
        tickTime += tickAddition;
        slowTickTime += tickAddition;
    }


    // Update is called once per frame
    void Update()
    {
        // Both sides carry GM.gameSpeed, so a fast tick comes about once per second of fixed-step
        // time at any speed, while the value handed to the boxes is sped up. At gameSpeed 3 the
        // tick fires once tickTime reaches 3, and each box is advanced by that 3 plus any
        // overshoot.
        if (tickTime >= tickPeriod*GM.gameSpeed)
        {
            foreach (GardenPlotBox box in gardenPlotBoxes)
            {
                box.UpdateBox(tickTime);
            }

            // The open manage panel is only refreshed while the garden tab is the current one.
            if (managePlotPanelOpen && GM.currentTab == GM.gardenGroup)
                UpdateManagePlotPanel();

            SetBioengineeringHeader();

            // Reset to zero rather than reduced by the period; any overshoot was already handed to
            // the boxes above.
            tickTime = 0;
        }

        // Slow tick: converts the crops grown since the last one into relic charge, then refreshes
        // XP, bonuses and alerts. Its threshold scales with game speed in the same way as the fast
        // tick's.
        if (slowTickTime >= slowTickPeriod*GM.gameSpeed)
        {
            // get relic charge if there are hereos assigned
            gardeningParty.GainRelicCharge(RelicChargeMode.plantsGrown, (float)trackingCropsGrown, GM);
            trackingCropsGrown = 0d;

            UpdateGardenXpBar();
            UpdateBonuses();
            slowTickTime = 0;

            CheckForAlerts();
        }
    }

    /// <summary>
    /// Runs when the garden tab is shown. It sets the music and header rotation 11, shows the quick
    /// plant box only after purchase 92, reopens panels that were left open, shows hint 70 once and
    /// starts the plot box animations.
    /// </summary>
    public void ActivateTab()
    {
        // set music
        BGMcontroller.Instance.SwapMusic(AudioTrack.garden, GM.player.settings.audioVolume);

        GM.headerMgr.InitiateSpecialRotation(11);

        if (GM.player.GetPurchase(92).purchased >= 1)
            quickPlantBox.gameObject.SetActive(true);
        else
            quickPlantBox.gameObject.SetActive(false);

        // selectedPlot is kept while the panel flag is set, so the panel is rebuilt on the same
        // plot.
        if (managePlotPanelOpen)
            ShowManagePlotPanel(selectedPlot);

        // Direction 0 keeps the current page and only redraws it.
        if (upgradesOpen)
            ChangeUpgradePage(0);

        Hint hint = GM.player.GetHint(70);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "Welcome to the Garden feature.  Here you will grow plants in pursuit of upgrades for the garden and your account.", "Look\nHere", 220);
            hint.CompleteHint();
        }

        foreach (GardenPlotBox box in gardenPlotBoxes)
        {
            box.StartAnimation();
        }

    }

    /// <summary>
    /// Passes the change to GM.AdjustWokers, then refreshes everything that depends on the worker
    /// count.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(gardenFeature, amount);

        // if overlay is open refresh it
        if(overlayOpen)
        {
            // Flipping the flag first makes ToggleFeatureOverlay take its opening branch, which
            // recalculates bonuses and redraws the overlay. Its own final flip leaves the flag
            // true again.
            overlayOpen = !overlayOpen;
            ToggleFeatureOverlay();
        }
        else
        {
            UpdateBonuses();
        }

        workersText.text = gardenFeature.assignedWorkers.ToString("n0");
        // The fortress slot for the garden building also shows workers, so it is refreshed too.
        GM.fortressMgr.GetBuildingSlot(gardenBuilding.id).UpdateWorkers();
    }

    /// <summary>
    /// Rebuilds the list of upgrade ids the troll panel pages through, and the index of its last
    /// page. It must run again after either hide setting changes.
    /// </summary>
    public void BuildFilteredUpgIdList()
    {
        filteredIdList.Clear();

        foreach(int id in GardenUpgradeData.GetUpgradeIdList())
        {
            GardenUpgrade upg = GM.player.garden.GetGardenUpgrade(id);
            // A null upgrade means the player has not found that troll yet.
            if (upg == null && GM.player.garden.hideUnfoundTrolls)
                continue;
            GardenUpgradeData data = GardenUpgradeData.GetGardenUpgradeData(id);
            // An upgrade counts as maxed once its level reaches the data's maxLevel.
            if (upg != null && upg.level >= data.maxLevel && GM.player.garden.hideMaxedTrolls)
                continue;

            filteredIdList.Add(id);
        }

        // The last page index is floor((count - 1) / slot count). For example, 25 ids with 12
        // slots gives floor(24 / 12) = 2, so pages 0 to 2, shown as "Page x of 3".
        totalUpgradePages = System.Convert.ToInt16(System.Math.Floor((float)(filteredIdList.Count - 1) / (float)gardenUpgradeSlots.Length));
    }

    public void CancelAction()
    {
        GM.TabSwitcher(confirmationPanel, false, false);
    }

    /// <summary>
    /// Moves the quick plant choice through unlocked plants 1 to highestUnlockedPlant, wrapping at
    /// both ends, then caches its data and icon. Direction 0 only reloads them.
    /// </summary>
    public void ChangeQuickPlant(int direction)
    {
        if (direction > 0)
        {
            // For example, with 5 plants unlocked, stepping forward from 5 goes back to 1.
            if (GM.player.garden.quickPlant < GM.player.garden.highestUnlockedPlant)
                GM.player.garden.quickPlant++;
            else
                GM.player.garden.quickPlant = 1;
        }
        else if (direction < 0)
        {
            // Stepping back from 1 (or from any value below it) goes to the highest unlocked
            // plant, 5 in the example above.
            if (GM.player.garden.quickPlant <= 1)
                GM.player.garden.quickPlant = GM.player.garden.highestUnlockedPlant;
            else
                GM.player.garden.quickPlant--;
        }

        quickPlantData = PlantData.GetPlantData(GM.player.garden.quickPlant);

        quickPlantImage.sprite = CustomFunx.GetResourceSprite(quickPlantData.type);

    }

    /// <summary>
    /// Called after a harvest. It calls ShowThis(1) on any plant box whose resource now holds some
    /// amount while its updateFrequency is zero or below.
    /// </summary>
    public void CheckForNewGardenResources()
    {
        foreach(ResourceBox box in plantBoxes)
        {
            // if one pops up, light it up to signal that something happened
            if (box.resource.amount > 0 && box.updateFrequency <= 0)
            {
                box.ShowThis(1);
                
            }
        }
    }

    /// <summary>
    /// Steps the page forward or back, wrapping between page 0 and totalUpgradePages, then writes
    /// the one-based label and redraws the slots.
    /// </summary>
    public void ChangeUpgradePage(int direction)
    {
                
        // direction determines forward or backwards
        if(direction > 0)
        {
            // For example, with totalUpgradePages 2, forward from page 2 goes to page 0, and back
            // from page 0 goes to page 2.
            if (currentUpgradePage < totalUpgradePages)
                currentUpgradePage++;
            else
                currentUpgradePage = 0;
        }
        else if(direction < 0)
        {
            if (currentUpgradePage > 0)
                currentUpgradePage--;
            else
                currentUpgradePage = totalUpgradePages;

        }

        upgradePageText.text = "Page " + (currentUpgradePage + 1).ToString() + " of " + (totalUpgradePages + 1).ToString();

        ShowUpgradePanel();
    }

    /// <summary>
    /// Called each slow tick. It counts idle plots and plots whose growth cycles pass their limit,
    /// and keeps the feature's alerts 0 and 1 in step with those counts. Only when the garden alert
    /// setting is on does it also raise the menu alert.
    /// </summary>
    public void CheckForAlerts()
    {
        int plotsDoingNothing = 0;
        int growingOverlimit = 0;
        foreach(GardenPlot p in GM.player.garden.gardenPlots)
        {
            if (p.currentActivity == GardenPlotFunction.none)
                plotsDoingNothing++;

            // The cycle limit is the plot's upgrade 1 value plus 3. With a value of 2, a plot at
            // 5.5 cycles counts and one at 5 does not.
            if (p.GetNumberOfCycles(GM) > (p.GetUpgradeValue(1) + 3))
                growingOverlimit++;
        }

        // Alerts are cleared once a count is back to zero, so they do not linger after the player
        // acts.
        if (plotsDoingNothing == 0)
            gardenFeature.ClearAlert(0);
        else
            gardenFeature.AddAlert(0, plotsDoingNothing.ToString() + " garden plot" + CustomFunx.PluralOrNot(plotsDoingNothing) + " " + CustomFunx.IsOrAre(plotsDoingNothing) + " laying fallow!");

        if (growingOverlimit == 0)
            gardenFeature.ClearAlert(1);
        else
            gardenFeature.AddAlert(1, growingOverlimit.ToString() + " garden plot" + CustomFunx.PluralOrNot(growingOverlimit) + " " + CustomFunx.IsOrAre(growingOverlimit) + " exceeded the peak growing cycle limit");

        // The feature alerts above are updated whatever this setting is; only the menu alert
        // depends on it.
        if (!GM.player.settings.IsEnabled(SettingType.gardenAlert))
            return;

        if (plotsDoingNothing > 0 || growingOverlimit > 0)
            GM.menuController.SetAlert(Feature.garden, 5f);
    }

    /// <summary>
    /// Runs the action queued in confirmMode. confirmRecd is set first so the called method skips
    /// its own confirmation step. An unknown mode runs nothing, and the panel is closed either way.
    /// </summary>
    public void ConfirmAction()
    {
        confirmRecd = true;
        switch (confirmMode)
        {
            case "troll":
                selectedUpgradeSlot.PurchaseUpgrade();
                break;

            case "quickEngineer":
                QuickEngineerAll();
                break;

            case "quickHarvest":
                QuickHarvestAll();
                break;

            case "quickPlant":
                QuickPlantAll();
                break;

            case "harvest":
                HarvestSelectedPlot();
                break;

            case "engineer":
                StartEngineering();
                break;

            case "replant":
                Replant();
                break;

            case "plantThisPlant":
                PlantThisPlant();
                break;
        }
        CancelAction();
    }

    /// <summary>
    /// Stops the plot box animations; skipRotation lets the caller keep the special header rotation
    /// running.
    /// </summary>
    public void DeactivateTab(bool skipRotation)
    {
        if(!skipRotation)
            GM.headerMgr.EndSpecialRotation();

        foreach (GardenPlotBox box in gardenPlotBoxes)
        {
            box.StopAnimation();
        }
    }

    /// <summary>
    /// Writes eight lines of stats for selectedPlot into one text: last harvested crop, consecutive
    /// harvests, total harvests, plants grown, number of plant types, biggest harvest, longest
    /// harvest and bioengineering time.
    /// </summary>
    public void DisplayPlotStats()
    {
        string currentCrop = "None";
        // When lastHarvested has no plant data, the lookup yields null and the crop stays "None".
        PlantData crop = PlantData.GetPlantData(selectedPlot.lastHarvested);

        if (crop != null)
        {
            // A one-unit Resource is made only to get the crop's display name.
            Resource held = new(crop.type, 1);
            currentCrop = held.DisplayName();
        }

        int consecutiveHarvestCount = selectedPlot.consecutiveHarvestCount;

        // total harvests ever (metrics)
        int harvestCount = System.Convert.ToInt32(selectedPlot.metrics.GetMetricValue(MetricType.totalHarvests));

        // Plants grown ever
        double plantsGrown = selectedPlot.GetTotalPlantsGrown();

        // total plants grown tally
        int plantTypes = selectedPlot.plantsGrown.Count;

        // biggest harvest (metrics)
        double biggestHarvestQty = selectedPlot.metrics.GetMetricValue(MetricType.largestHarvest);

        // longest harvest (metrics)
        double longestHarvest = selectedPlot.metrics.GetMetricValue(MetricType.longestHarvest);

        // bioengineering time (metrics)
        double bioengineeringTime = selectedPlot.metrics.GetMetricValue(MetricType.bioengineeringTime);


        // Counts use "n0", so they show group separators and no decimals. The two times are held
        // in seconds and go through FormatTime_D_H_M_S.
        statsText.text = currentCrop + "\n"
            + consecutiveHarvestCount.ToString("n0") + "\n"
            + harvestCount.ToString("n0") + "\n"
            + plantsGrown.ToString("n0") + "\n"            
            + plantTypes.ToString("n0") + "\n"
            + biggestHarvestQty.ToString("n0") + "\n"
            + DisplayConversions.FormatTime_D_H_M_S(System.Convert.ToSingle(longestHarvest), 2) + "\n"
            + DisplayConversions.FormatTime_D_H_M_S(System.Convert.ToSingle(bioengineeringTime), 2);

    }

    /// <summary>
    /// Spawns one copy of the resource effect prefab held by the first upgrade slot under parent
    /// and returns it; UpgradeGardenPlot uses it for its six fade effects.
    /// </summary>
    public GameObject GenerateEffectPrefab(Transform parent)
    {
        Vector3 pos = new Vector3(0, 0, 1f);

        GameObject effect = Instantiate(gardenUpgradeSlots[0].gardenResourcePrefab, pos, Quaternion.identity);
        // With worldPositionStays false, the (0, 0, 1) given above becomes the local position
        // under parent, so the effect sits on its parent.
        effect.transform.SetParent(parent, false);

        return effect;
    }

    /// <summary>
    /// Harvests selectedPlot when it is growing and has at least one plant ready, after the
    /// confirmation step if confirmations are on. It then redraws the panel, plot boxes, XP bar and
    /// resource boxes.
    /// </summary>
    public void HarvestSelectedPlot()
    {
        if (selectedPlot.currentActivity != GardenPlotFunction.grow)
            return;

        // no harvest
        if (selectedPlot.GetCurrentHarvestAmount(GM) <= 0)
            return;

        // update bonuses in case they changed (e.g. oil thing)
        UpdateBonuses();

        // First pass: open the confirmation panel and stop. ConfirmAction later sets confirmRecd
        // and calls back in.
        if (GM.player.garden.confirmGardenActions && !GM.gardenMgr.confirmRecd)
        {
            ShowActionConfirmation("harvest");
            return;
        }

        selectedPlot.Harvest(GM);
        ShowManagePlotPanel(selectedPlot);
        UpdateAllPlotActivities();
        UpdateGardenXpBar();
        CheckForNewGardenResources();

        // Cleared so the next action asks for confirmation again.
        confirmRecd = false;
    }

    /// <summary>
    /// Closes the manage panel and clears the selection. It shows hint 65 once, restores the
    /// default chat, pauses the panel animation and closes any plot box button panel still open.
    /// </summary>
    public void HideManagePlotPanel()
    {
        GM.TabSwitcher(managePlotPanel, false, false);
        managePlotPanelOpen = false;
        // Set to null here, so anything that reads selectedPlot must run while the panel is open.
        selectedPlot = null;

        Hint hint = GM.player.GetHint(65);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.up, 299f, -30f, "Do you want to see about upgrades?  Let's learn about trolls!", "Click\nHere", 0);
            hint.CompleteHint();
        }

        UpdateGardenChat("none");
        manageAnimation.Pause();

        foreach (GardenPlotBox box in GM.gardenMgr.gardenPlotBoxes)
        {
            if (box.isOpen)
            {
                box.HideButtonPanel();
            }
        }

    }

    /// <summary>
    /// Clears the chosen plant. The chat goes back to the manage text because the manage panel
    /// stays open underneath.
    /// </summary>
    public void HideSelectPlantPanel()
    {
        GM.TabSwitcher(selectPlantPanel, false, false);
        selectedPlant = 0;
        UpdateGardenChat("manage");
    }

    public void HideUpgradesPanel()
    {
        GM.TabSwitcher(upgradesPanel, false, false);
        UpdateGardenChat("none");
        // With the flag false, the next ShowUpgradePanel call opens the panel again.
        upgradesOpen = false;
    }

    /// <summary>
    /// Finds the box whose plot id is one more than the selected plot's; when none matches, it
    /// wraps to the first box.
    /// </summary>
    public void NextPlot()
    {
        foreach(GardenPlotBox box in gardenPlotBoxes)
        {
            if(box.gardenPlot.id == (selectedPlot.id+1))
            {
                ShowManagePlotPanel(box.gardenPlot);
                return;
            }
        }
        // if next not found, start at top
        ShowManagePlotPanel(gardenPlotBoxes[0].gardenPlot);
    }

    /// <summary>
    /// Plants selectedPlant on selectedPlot. Choosing the plant already growing just replants it.
    /// Any other choice harvests a growing crop, then puts the plot into transition toward the new
    /// plant. Afterwards the select panel closes and the manage panel and plot boxes are redrawn.
    /// </summary>
    public void PlantThisPlant()
    {
        // show confirmation window if set to confirm
        if (GM.player.garden.confirmGardenActions && !GM.gardenMgr.confirmRecd)
        {
            ShowActionConfirmation("plantThisPlant");
            return;
        }


        if(selectedPlot.currentlyGrowing == selectedPlant && selectedPlot.currentActivity == GardenPlotFunction.grow)
        {
            selectedPlot.Replant(GM);
        }
        else
        {
            if(selectedPlot.currentActivity == GardenPlotFunction.grow)
            {
                selectedPlot.Harvest(GM);
            }
            selectedPlot.currentlyGrowing = selectedPlant;
            selectedPlot.currentActivity = GardenPlotFunction.transition;
            // The duration is twice the plant's minimum growth duration, so 600 s gives 1200 s.
            // UpdateManagePlotPanel scales this stored value when it shows the time left.
            selectedPlot.duration = PlantData.GetPlantData(selectedPlant).minimumGrowthDuration / 0.5f; //keep the .5 in sync with ActionCalculator
        }

        // HideSelectPlantPanel resets selectedPlant to 0, so nothing after this point reads it.
        HideSelectPlantPanel();
        ShowManagePlotPanel(selectedPlot);
        UpdateAllPlotActivities();

        Hint hint = GM.player.GetHint(64);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.upRight, 513f, -98f, "Feel free to look around this panel a bit then click here to close this panel", "Click\nHere", 0);
            hint.CompleteHint();
        }

        confirmRecd = false;
    }

    /// <summary>
    /// Indexes boxes by plot id, so plot ids must equal their box positions. From plot 0 it wraps
    /// to the last plot.
    /// </summary>
    public void PreviousPlot()
    {
        if (selectedPlot.id > 0)
            ShowManagePlotPanel(gardenPlotBoxes[selectedPlot.id - 1].gardenPlot);
        else
            ShowManagePlotPanel(gardenPlotBoxes[GM.player.garden.gardenPlots.Count - 1].gardenPlot);

    }

    /// <summary>
    /// Harvests every growing plot, then switches every plot to bioengineering and redraws each
    /// box.
    /// </summary>
    public void QuickEngineerAll()
    {
        if(GM.player.garden.confirmGardenActions && !GM.gardenMgr.confirmRecd)
        {
            GM.gardenMgr.ShowQuickEngineerConfirmation();
            return;
        }

        foreach (GardenPlotBox box in gardenPlotBoxes)
        {
            if(box.gardenPlot.currentActivity == GardenPlotFunction.grow)
            {
                box.gardenPlot.Harvest(GM);
            }
            box.gardenPlot.StartEngineering();
            box.SetNewPlotActivity();
        }
        confirmRecd = false;
    }

    public void QuickHarvestAll()
    {
        if (GM.player.garden.confirmGardenActions && !GM.gardenMgr.confirmRecd)
        {
            GM.gardenMgr.ShowQuickHarvestConfirmation();
            return;
        }

        foreach (GardenPlotBox box in gardenPlotBoxes)
        {
            if (box.gardenPlot.currentActivity == GardenPlotFunction.grow)
            {
                // Only plots whose Harvest call returns true are set idle; the others keep their
                // current activity.
                if (box.gardenPlot.Harvest(GM))
                    box.gardenPlot.currentActivity = GardenPlotFunction.none;
            }
        }

        UpdateAllPlotActivities();
        UpdateGardenXpBar();
        confirmRecd = false;
    }

    /// <summary>
    /// Sows the quick plant on every plot, harvesting growing ones first.
    /// </summary>
    public void QuickPlantAll()
    {
        if (GM.player.garden.confirmGardenActions && !GM.gardenMgr.confirmRecd)
        {
            GM.gardenMgr.ShowQuickPlantAllConfirmation();
            return;
        }

        foreach (GardenPlotBox box in gardenPlotBoxes)
        {
            if (box.gardenPlot.currentActivity == GardenPlotFunction.grow)
            {
                if (box.gardenPlot.currentlyGrowing == selectedPlant)
                    selectedPlot.Replant(GM);
                else
                    box.gardenPlot.Harvest(GM);
            }
            // Every plot, including idle and bioengineering ones, ends in transition toward the
            // quick plant, with the same doubled duration as in PlantThisPlant.
            box.gardenPlot.currentlyGrowing = GM.player.garden.quickPlant;
            box.gardenPlot.currentActivity = GardenPlotFunction.transition;
            box.gardenPlot.duration = PlantData.GetPlantData(GM.player.garden.quickPlant).minimumGrowthDuration / 0.5f; //keep the .5 in sync with ActionCalculator
        }

        UpdateAllPlotActivities();
        confirmRecd = false;
    }

    /// <summary>
    /// Replants selectedPlot with the same crop after the confirmation step, then redraws.
    /// </summary>
    public void Replant()
    {
        if (GM.player.garden.confirmGardenActions && !GM.gardenMgr.confirmRecd)
        {
            ShowActionConfirmation("replant");
            return;
        }

        selectedPlot.Replant(GM);
        ShowManagePlotPanel(selectedPlot);

        UpdateAllPlotActivities();
        confirmRecd = false;
    }

    /// <summary>
    /// Fills the preview for plantID using selectedPlot's upgrades and the current multipliers, so
    /// the same plant can show different values on different plots.
    /// </summary>
    public void SelectThisPlantToGrow(int plantID)
    {
        selectedPlant = plantID;
        PlantData data = PlantData.GetPlantData(plantID);
        // The sprite is loaded from Resources under "Icons/Resources/" plus the plant type name.
        selectedPlantImage.sprite = Resources.Load<Sprite>("Icons/Resources/"+data.type.ToString());
        selectedPlantImage.color = Color.white;
        selectedPlantNameText.text = data.displayName;
        // Growth time is the minimum growth duration divided by gardenGrowthCycleTime: 600 s with
        // a multiplier of 1.5 shows 400 s.
        selectedPlantGrowthDurationText.text = DisplayConversions.FormatTime_D_H_M_S(data.minimumGrowthDuration / (float)gardenGrowthCycleTime, 2);
        // Replant and prep times come from PlantData helpers, each given the matching reduction
        // multiplier and the plot's upgrade 3 value.
        selectedPlantReplantText.text = DisplayConversions.FormatTime_D_H_M_S(PlantData.GetEffectiveReplantTime(plantID, regrowRedutionMult, selectedPlot.GetUpgradeValue(3)), 2);
        selectedPlantPrepText.text = DisplayConversions.FormatTime_D_H_M_S(PlantData.GetEffectivePrepTime(plantID, prepRedutionMult, selectedPlot.GetUpgradeValue(3)), 2);
        // The amount per cycle is the base amount times gardenHarvestAmountMult times the plot's
        // upgrade 0 value: 10 x 1.2 x 2 = 24.
        selectedPlantGrowthQtyText.text = (data.baseGrowthAmount * gardenHarvestAmountMult* selectedPlot.GetUpgradeValue(0)).ToString("n0");

        // if currently growing, disable the button
        if (selectedPlot.currentlyGrowing == selectedPlant && selectedPlot.currentActivity == GardenPlotFunction.grow)
        {
            // The button is disabled when this plant is already growing on the plot, since
            // PlantThisPlant would only replant it.
            currentlyGrowingText.gameObject.SetActive(true);
            plantThisPlantButton.interactable = false;
        }
        else
        {
            currentlyGrowingText.gameObject.SetActive(false);
            plantThisPlantButton.interactable = true;
        }

        Hint hint = GM.player.GetHint(63);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.left, -191f, -211f, "This shows you the minimum amount of time needed to harvest this plant.  After this time, the amount you can harvest will gradually increase.", "Look\nHere", 224);
            hint.CompleteHint();
        }
    }

    /// <summary>
    /// Called every fast tick. Before all 30 plants are unlocked, the header counts down to the
    /// next plant. After that, bioengineering yields bonuses, and the tooltip lists the three
    /// excess-level bonuses.
    /// </summary>
    public void SetBioengineeringHeader()
    {
        if (GM.player.garden.highestUnlockedPlant >= 30)
        {
            engineeringLabel.text = "Next Bonus Engineered in:";
            // Each bonus is shown as its multiplier minus 1, so a multiplier of 1.15 shows as 15%.
            GM.tooltipPopup.tooltips[nextPlantTip.name] = "<u><smallcaps>Current Bioengineering Bonuses:</smallcaps></u>\n\n"+
                "+" + DisplayConversions.Percentage(GM.player.garden.CalculateExcessEngLevelBonus(GM, GardenPlotFunction.grow)-1, 1) +" Harvest Amount Bonus\n\n"+
                DisplayConversions.Percentage(GM.player.garden.CalculateExcessEngLevelBonus(GM, GardenPlotFunction.transition)-1, 1) + " New Crop Transition Speed\n\n"+
                DisplayConversions.Percentage(GM.player.garden.CalculateExcessEngLevelBonus(GM, GardenPlotFunction.replant)-1, 1) + " Regrow Prep Speed";
        }
            
        else
        {
            engineeringLabel.text = "Next Plant Bioengineered in:";
            GM.tooltipPopup.tooltips[nextPlantTip.name] = "This time is based on the collective efforts of all plots that are currently bioengineering";
        }
            

        // Remaining effort is measured in hours at a rate of 1: 2 effort at engineeringEffectMult
        // 4 gives 2 x 3600 / 4 = 1800 s. With no plot bioengineering the rate is 0, so "Never" is
        // shown instead of dividing by it.
        if (GM.gardenMgr.engineeringEffectMult <= 0f)
            nextPlantDuration.text = "Never";
        else
            nextPlantDuration.text = DisplayConversions.FormatTime_D_H_M_S((float)GM.player.garden.engineeringEffortLeft * 3600 / (float)GM.gardenMgr.engineeringEffectMult, 2);

    }


    /// <summary>
    /// Opens the manage panel on plot and rebuilds it: navigation arrows, activity image and
    /// buttons for the plot's current activity, the five upgrade rows, stats, the live values from
    /// UpdateManagePlotPanel, automation controls and chat. The plot actions call it again after
    /// changing a plot's state, so the panel keeps matching.
    /// </summary>
    public void ShowManagePlotPanel(GardenPlot plot)
    {

        GM.TabSwitcher(managePlotPanel, true, false);
        managePlotPanelOpen = true;

        selectedPlot = plot;

        // With a single plot, the previous and next buttons would only return to the same plot, so
        // they are hidden.
        if (GM.player.garden.gardenPlots.Count == 1)
        {
            prevPlotButton.gameObject.SetActive(false);
            nextPlotButton.gameObject.SetActive(false);
        }
        else
        {
            prevPlotButton.gameObject.SetActive(true);
            nextPlotButton.gameObject.SetActive(true);
        }

        // Plot ids are zero-based; the label adds one.
        plotNumberText.text = "Plot # " + (plot.id + 1).ToString();

        switch (selectedPlot.currentActivity)
        {
            case GardenPlotFunction.engineer:
                // Before all 30 plants are unlocked, the image is the next plant blacked out as a
                // silhouette; after that it is the garden bonuses icon.
                if(GM.player.garden.highestUnlockedPlant < 30)
                {
                    currentActivityImage.sprite = Resources.Load<Sprite>("Icons/Resources/" + PlantData.GetPlantData(GM.player.garden.highestUnlockedPlant+1).type.ToString());
                    currentActivityImage.color = Color.black;
                }
                else
                {
                    currentActivityImage.sprite = Resources.Load<Sprite>("Icons/UI/Garden/gardenBonusesIcon");
                    currentActivityImage.color = Color.white;
                }
                
                currentActivityText.text = "Bioengineering";
                manageAnimation.ChangeAction("engineer");
                manageAnimation.spritePerFrame = 1;
                growthCyclesText.text = "";
                harvestButton.interactable = false;
                replantButton.interactable = false;
                bioEngineerButton.interactable = false;
                soilQualityBox.gameObject.SetActive(false);

                break;

            case GardenPlotFunction.grow:
                selectedPlantData = PlantData.GetPlantData(selectedPlot.currentlyGrowing);
                currentActivityImage.sprite = CustomFunx.GetResourceSprite(PlantData.GetPlantData(selectedPlot.currentlyGrowing).type);
                currentActivityImage.color = Color.white;
                currentActivityText.text = "Growing";
                growthCyclesText.text = selectedPlot.GetNumberOfCycles(GM).ToString("n2") + " growth cycles";
                manageAnimation.ChangeAction("grow");
                manageAnimation.spritePerFrame = 2;

                // Harvest and replant are only offered once the plot has at least one plant to
                // harvest.
                if (selectedPlot.GetCurrentHarvestAmount(GM) <= 0)
                {
                    harvestButton.interactable = false;
                    replantButton.interactable = false;

                }
                else
                {
                    harvestButton.interactable = true;
                    replantButton.interactable = true;
                }

                SetSoilQualityMetrics();

                break;

            case GardenPlotFunction.none:
                currentActivityImage.color = Color.clear;
                currentActivityText.text = "Idle";
                growthCyclesText.text = "";
                harvestButton.interactable = false;

                // An idle plot can replant only if it has grown a plant before (currentlyGrowing
                // above 0).
                if (selectedPlot.currentlyGrowing > 0)
                    replantButton.interactable = true;
                else
                    replantButton.interactable = false;

                bioEngineerButton.interactable = true;
                manageAnimation.ChangeAction("none");
                soilQualityBox.gameObject.SetActive(false);

                break;
            // Replant and transition both show the crop in grey with the prep animation, but the
            // soil quality box is shown only for replant.
            case GardenPlotFunction.replant:
                currentActivityImage.sprite = CustomFunx.GetResourceSprite(PlantData.GetPlantData(selectedPlot.currentlyGrowing).type);
                currentActivityImage.color = Color.gray;
                currentActivityText.text = "Replanting";
                growthCyclesText.text = "";
                harvestButton.interactable = false;
                replantButton.interactable = false;
                bioEngineerButton.interactable = true;
                manageAnimation.ChangeAction("prep");
                manageAnimation.spritePerFrame = 1;

                SetSoilQualityMetrics();

                break;

            case GardenPlotFunction.transition:
                currentActivityImage.sprite = CustomFunx.GetResourceSprite(PlantData.GetPlantData(selectedPlot.currentlyGrowing).type);
                currentActivityImage.color = Color.gray;
                currentActivityText.text = "Preparing Plot";
                growthCyclesText.text = "";
                harvestButton.interactable = false;
                replantButton.interactable = false;
                bioEngineerButton.interactable = true;
                manageAnimation.ChangeAction("prep");
                manageAnimation.spritePerFrame = 1;

                soilQualityBox.gameObject.SetActive(false);

                break;
        }

        // Resumes the animation that HideManagePlotPanel paused.
        manageAnimation.Unpause();

        // set the upgrades values
        for (int u = 0; u < 5; u++)
        {
            // Each plot has five upgrades; each row shows the upgrade's level and current value.
            upgradeLevelText[u].text = selectedPlot.upgrades[u].ToString("n0");
            upgradeValueText[u].text = selectedPlot.GetUpgradeDisplayValue(u);

            // An upgrade whose required resource tier is above the highest unlocked plant shows
            // its cost icon in black.
            if(selectedPlot.GetUpgradeResourceTierRequired(u) > GM.player.garden.highestUnlockedPlant)
            {
                upgradeImage[u].color = Color.black;
                upgradeButton[u].interactable = false;
            }
            else
            {
                upgradeImage[u].color = Color.white;
               
            }

            // The cost is a plant resource; whether the player can pay it sets the button state,
            // and its type and amount fill the cost display.
            Resource req = selectedPlot.GetUpgradeResourceRequired(u);
            if (GM.player.CanAffordResource(req))
            {
                upgradeButton[u].interactable = true;
            }
            else
                upgradeButton[u].interactable = false;


            upgradeImage[u].sprite = Resources.Load<Sprite>("Icons/Resources/" + req.type.ToString());
            upgradeCostText[u].text = req.amount.ToString("n0");
        }

        DisplayPlotStats();
        UpdateManagePlotPanel();

        Hint hint = GM.player.GetHint(61);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.down, 23f, -32f, "This is the manage plot panel.  These are upgrades that each plot has.  Use plants you've harvested to upgrade plots.", "Look\nHere", 227);
            hint.CompleteHint();
        }

        UpdateAutomationSettings();

        UpdateGardenChat("manage");
    }

    /// <summary>
    /// Records whichAction for ConfirmAction and opens the confirmation panel with an image and
    /// question for the four single-plot actions. Any other value leaves the previous image and
    /// text.
    /// </summary>
    public void ShowActionConfirmation(string whichAction)
    {
        confirmMode = whichAction;

        GM.TabSwitcher(confirmationPanel, true, false);

        switch (whichAction)
        {
            case "harvest":
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Garden/harvest");
                confirmationText.text = "Are you sure you want to harvest the plants on this plot?";
                break;
            case "replant":
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Garden/plant");
                confirmationText.text = "Are you sure you want to harvest the plants on this plot and replant the same one?";
                break;
            case "engineer":
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Garden/engineering");
                confirmationText.text = "Are you sure you want to harvest the plants (if any) on this plot and switch to bioengineering?";
                break;

            case "plantThisPlant":
                PlantData data = PlantData.GetPlantData(selectedPlant);
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/Resources/" + data.type.ToString());
                confirmationText.text = "Are you sure you want to harvest the plants (if any) on this plot and switch to " + data.displayName + "?";
                break;
        }
    }

    /// <summary>
    /// Queues the all-plots bioengineering action behind the confirmation panel.
    /// </summary>
    public void ShowQuickEngineerConfirmation()
    {
        confirmMode = "quickEngineer";

        GM.TabSwitcher(confirmationPanel, true, false);

        confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Garden/engineering");
        confirmationText.text = "Are you sure you want to change all plots to bioengineering?  This will also trigger a harvest on any plot with >0 harvestable plants";

    }

    /// <summary>
    /// Queues the all-plots harvest behind the confirmation panel.
    /// </summary>
    public void ShowQuickHarvestConfirmation()
    {
        confirmMode = "quickHarvest";

        GM.TabSwitcher(confirmationPanel, true, false);

        confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Garden/harvest");
        confirmationText.text = "Are you sure you want to trigger a harvest on all plots with >0 harvestable plants?";

    }

    public void ShowQuickPlantAllConfirmation()
    {
        confirmMode = "quickPlant";

        GM.TabSwitcher(confirmationPanel, true, false);

        // Uses quickPlantData, so ChangeQuickPlant must have run at least once; SetupOnStartup
        // makes that call.
        confirmationImage.sprite = CustomFunx.GetResourceSprite(quickPlantData.type);
        confirmationText.text = "Are you sure you want to plant " + quickPlantData.displayName + " on all plots?  This will also trigger a harvest on all plots with >0 harvestable plants?";
    }

    /// <summary>
    /// Remembers slot so ConfirmAction can feed its troll. The text shows the troll's name and the
    /// resource amount formatted by Display_KMBT.
    /// </summary>
    public void ShowTrollConfirmation(GardenUpgradeSlot slot, Resource res)
    {
        selectedUpgradeSlot = slot;
        confirmMode = "troll";
        GM.TabSwitcher(confirmationPanel, true, false);
        confirmationImage.sprite = Resources.Load<Sprite>("Icons/Garden/" + slot.gardenUpgrade.id.ToString());

        confirmationText.text = "Confirm feeding\n\n<smallcaps>" + slot.data.name + "</smallcaps>\n\n" + DisplayConversions.Display_KMBT(res.amount) + " " + res.DisplayName()+"?";

    }

    /// <summary>
    /// Copies one saved setting onto every toggle in its group: 1 is confirm actions, 2 is confirm
    /// troll feeding, 3 is hide unfound trolls and 4 is hide maxed trolls.
    /// </summary>
    public void SetConfirmationToggle(int whichToggle)
    {
        switch (whichToggle)
        {
            case 1:
                
                foreach (Toggle t in confirmActionToggle)
                {
                    // SetIsOnWithoutNotify does not fire onValueChanged, so syncing a toggle does
                    // not trigger any handler attached to it.
                    t.SetIsOnWithoutNotify(GM.player.garden.confirmGardenActions);
                }
                break;
            case 2:

                foreach (Toggle t in confirmTrollToggle)
                {
                    t.SetIsOnWithoutNotify(GM.player.garden.confirmTrollFeeding);
                }
                break;
            case 3:

                foreach (Toggle t in hideUnfoundTrollToggle)
                {
                    t.SetIsOnWithoutNotify(GM.player.garden.hideUnfoundTrolls);
                }
                break;
            case 4:

                foreach (Toggle t in hideMaxedTrollToggle)
                {
                    t.SetIsOnWithoutNotify(GM.player.garden.hideMaxedTrolls);
                }
                break;
        }
    }


    /// <summary>
    /// Shows the next plant to be bioengineered as a black silhouette, or the bonuses icon once all
    /// 30 plants are unlocked.
    /// </summary>
    public void SetNextPlantImage()
    {
        if (GM.player.garden.highestUnlockedPlant >= 30)
        {
            nextPlantIcon.sprite = Resources.Load<Sprite>("Icons/UI/Garden/gardenBonusesIcon");
            nextPlantIcon.color = Color.white;


        }
        else
        {
            nextPlantIcon.color = Color.black;
            PlantData data = PlantData.GetPlantData(GM.player.garden.highestUnlockedPlant + 1);
            nextPlantIcon.sprite = Resources.Load<Sprite>("Icons/Resources/" + data.type.ToString());
        }

      
    }

    public void SetSoilQualityMetrics()
    {
        soilQualityBox.gameObject.SetActive(true);

        // A plot with no consecutive harvests is at full quality; after that, the plot's harvest
        // nerf value is shown as a percentage.
        if(selectedPlot.consecutiveHarvestCount < 1)
        {
            soilQualityText.text = "100%";
        }
        else
        {
            soilQualityText.text = DisplayConversions.Percentage(selectedPlot.GetHarvestNerfValue(), 1);
        }
        
    }

    /// <summary>
    /// Opens the plant picker with an empty preview. The nth button stands for plant n, so buttons
    /// past highestUnlockedPlant are disabled, and the plant button stays off until
    /// SelectThisPlantToGrow runs. Hint 62 shows once.
    /// </summary>
    public void ShowSelectPlantPlanel()
    {
        GM.TabSwitcher(selectPlantPanel, true, false);
        currentlyGrowingText.gameObject.SetActive(false);

        // grey out plants that aren't available yet
        int count = 1;
        // Buttons come in child order from Awake, so that order must match the plant ids.
        foreach(Button but in selectPlantsButtons)
        {
            if(count > GM.player.garden.highestUnlockedPlant)
            {
                but.interactable = false;
            }
            else
            {
                but.interactable = true;
            }

            count++;
        }

        selectedPlantImage.color = Color.clear;
        selectedPlantNameText.text = "<no plant selected>";
        selectedPlantPrepText.text = "";
        selectedPlantGrowthDurationText.text = "";
        selectedPlantReplantText.text = "";
        selectedPlantGrowthQtyText.text = "";
        plantThisPlantButton.interactable = false;

        Hint hint = GM.player.GetHint(62);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.left, 12f, -7f, "Your only choice to grow right now is cobbed corn.  You'll gain access to more crops later through bioengineering.", "Click\nHere", 0);
            hint.CompleteHint();
        }

        UpdateGardenChat("select");
    }


    /// <summary>
    /// Draws the current page of filteredIdList into the twelve slots, opening the panel first if
    /// it is not already open.
    /// </summary>
    public void ShowUpgradePanel()
    {
        if (!upgradesOpen)
        {
            GM.TabSwitcher(upgradesPanel, true, false);
        }
        upgradesOpen = true;

        int upgradeBox = 0;

        // For example, on page 1 with 20 filtered ids, ids 12 to 19 fill slots 0 to 7, and slots 8
        // to 11 are hidden below.
        int startAt = currentUpgradePage * 12;
        int countMe = 0;

        foreach(int upgradeID in filteredIdList)
        {
            GardenUpgradeData data = GardenUpgradeData.GetGardenUpgradeData(upgradeID);
            GardenUpgrade upgrade = GM.player.garden.GetGardenUpgrade(upgradeID);

            // upgrade is null for a troll not yet found; LoadUpgrade receives it together with its
            // data.
            if (countMe >= startAt)
            {
                gardenUpgradeSlots[upgradeBox].gameObject.SetActive(true);
                gardenUpgradeSlots[upgradeBox].LoadUpgrade(upgrade, data);
                upgradeBox++;

                if (upgradeBox == 12)
                    break;
            }

            countMe++;

        }

        // clear the leftovers
        while (upgradeBox < 12)
        {
            gardenUpgradeSlots[upgradeBox].gameObject.SetActive(false);            

            upgradeBox++;
        }

        Hint hint = GM.player.GetHint(66);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0f, 0f, "The plants in your garden attract trolls.  Feed trolls the appropriate plant to increase the upgrade they provide you.  Simple!", "Click\nHere",0);
            hint.CompleteHint();
        }

        UpdateGardenChat("trolls");
    }

    /// <summary>
    /// Harvests a growing crop, switches selectedPlot to bioengineering and redraws, after the
    /// confirmation step.
    /// </summary>
    public void StartEngineering()
    {
        if (GM.player.garden.confirmGardenActions && !GM.gardenMgr.confirmRecd)
        {
            ShowActionConfirmation("engineer");
            return;
        }

        if (selectedPlot.currentActivity == GardenPlotFunction.grow)
            selectedPlot.Harvest(GM);

        selectedPlot.StartEngineering();
        UpdateAllPlotActivities();
        ShowManagePlotPanel(selectedPlot);
        confirmRecd = false;
    }

    /// <summary>
    /// The plot flips its own setting; the toggles are then re-synced from the plot.
    /// </summary>
    public void ToggleAdvancePlant()
    {
        selectedPlot.ToggleAdvancePlant();
        UpdateAutomationSettings();
    }

    public void ToggleAutoHarvest()
    {
        selectedPlot.ToggleAutoHarvest();
        UpdateAutomationSettings();
    }

    /// <summary>
    /// Flips the saved setting behind toggle group whichBox. The two hide filters also rebuild the
    /// filtered list and redraw the open troll page. Finally, every toggle in the group is set to
    /// the new value.
    /// </summary>
    public void ToggleConfirmationBox(int whichBox)
    {
        switch (whichBox)
        {
            case 1:
                GM.player.garden.confirmGardenActions = !GM.player.garden.confirmGardenActions;
                break;
            case 2:
                GM.player.garden.confirmTrollFeeding = !GM.player.garden.confirmTrollFeeding;
                break;
            case 3:
                GM.player.garden.hideUnfoundTrolls = !GM.player.garden.hideUnfoundTrolls;
                BuildFilteredUpgIdList();
                if(upgradesOpen) ChangeUpgradePage(0);
                break;
            case 4:
                GM.player.garden.hideMaxedTrolls = !GM.player.garden.hideMaxedTrolls;
                BuildFilteredUpgIdList();
                if (upgradesOpen) ChangeUpgradePage(0);
                break;
        }
        SetConfirmationToggle(whichBox);
    }

    /// <summary>
    /// Closes the overlay if it is open. Otherwise it opens it and fills in the hero count, party
    /// bonus, the five garden multipliers and account-wide garden metrics.
    /// </summary>
    public void ToggleFeatureOverlay()
    {
        if(overlayOpen)
            GM.TabSwitcher(featureOverlayPanel, false, false);
        else
        {
            GM.TabSwitcher(featureOverlayPanel, true, false);
            gardenHeroesText.text = gardeningParty.heroes.Count.ToString();
            gardenHeroesBonusText.text = DisplayConversions.Xmult(gardeningParty.CalculatePartyEffect(GM), 2);
            // Recalculated first so the multipliers shown are current.
            UpdateBonuses();
            gardenBonusesText.text =
                DisplayConversions.Xmult(gardenHarvestAmountMult, 2) + "\n" +
                DisplayConversions.Xmult(prepRedutionMult, 2) + "\n" +
                DisplayConversions.Xmult(regrowRedutionMult, 2) + "\n" +
                DisplayConversions.Xmult(indivEnginneringEffectMultiple, 2) + "\n" +
                DisplayConversions.Xmult(gardenGrowthCycleTime, 2);

            int harvestCount = GM.player.garden.GetTotalHarvests();
            double harvestQty = GM.player.garden.GetTotalHarvestQuantity();
            // The metric lines are: plants unlocked of 30, trolls found of all, harvest count,
            // total quantity, average per harvest, biggest harvest, longest harvest time and
            // excess engineering levels.
            gardenMetricsText.text =
                   GM.player.garden.highestUnlockedPlant.ToString()+" of "+ 30.ToString() + "\n"
                   + GM.player.garden.gardenUpgrades.Count.ToString()+" of "+GardenUpgradeData.GetUpgradeIdList().Count.ToString() + "\n"
                   + harvestCount.ToString() + "\n"
                   + DisplayConversions.Display_KMBT(harvestQty) + "\n"
                   + DisplayConversions.Display_KMBT(harvestQty / harvestCount) + "\n"
                   + DisplayConversions.Display_KMBT(GM.player.garden.GetBiggestHarvest()) + "\n"
                   + DisplayConversions.FormatTime_D_H_M_S((float)GM.player.garden.GetLongestHarvest(), 2) + "\n"                 
                   + GM.player.garden.excessEngineeringLevels.ToString();

        }


        // Flipped in both branches, so each call alternates between open and closed.
        overlayOpen = !overlayOpen;
        
    }

    public void UpdateAllPlotActivities()
    {
        foreach (GardenPlotBox box in gardenPlotBoxes)
        {
            box.SetNewPlotActivity();
        }
    }
    /// <summary>
    /// Reads the auto harvest threshold typed for selectedPlot, where an empty field counts as 0.
    /// The parsed value is stored and the field is rewritten in "n1" format, so 12.34 is stored as
    /// 12.34 but shown as 12.3.
    /// </summary>
    public void UpdateAutoHavestValue()
    {
        float value;
        if (autoHarvestInput.text == "")
            value = 0;
        else
            value = float.Parse(autoHarvestInput.text);

        selectedPlot.autoHarvestAmount = value;

        autoHarvestInput.SetTextWithoutNotify(value.ToString("n1"));
    }

   

    /// <summary>
    /// The automation box only appears after purchase 91. Its controls are filled without notify,
    /// so their change events are not fired.
    /// </summary>
    public void UpdateAutomationSettings()
    {
        if (GM.player.GetPurchase(91).purchased > 0)
        {
            automationBox.gameObject.SetActive(true);
            autoHarvestToggle.SetIsOnWithoutNotify(selectedPlot.autoHarvest);
            advancePlantToggle.SetIsOnWithoutNotify(selectedPlot.advancePlant);
            autoHarvestInput.SetTextWithoutNotify(selectedPlot.autoHarvestAmount.ToString("n1"));
        }
        else
        {
            automationBox.gameObject.SetActive(false);
        }
    }

   

    /// <summary>
    /// Recomputes every garden multiplier from garden level, workers, the gardening party, talent
    /// 3071, the garden building's upgrades, global mods and excess engineering levels. Prep and
    /// regrow times share building upgrade 3 and include the party bonus; harvest amount uses
    /// building upgrade 2 and no party bonus. It must run whenever any of these inputs change.
    /// </summary>
    public void UpdateBonuses()
    {
        // general garden level effect
        double levelEffect = (1d + (gardenFeature.level * 0.01));

        // heroes bonuses
        double gen_workerBonus = gardenFeature.GetWorkerBonus(0.015, GM) ;
        // The party effect and the general worker bonus combine additively: party 1.3 and worker
        // 1.1 give 1.3 + 1.1 - 1 = 1.4, not 1.43.
        double indivParty_workerBonus = gardeningParty.CalculatePartyEffect(GM);

        // the generic worker bonus is added then subtracted so it is then applied later when added in
        indivParty_workerBonus = indivParty_workerBonus + gen_workerBonus - 1d;

        // talent bonus (both party wide and account wide) (treat the 1 as this thing was an identity, NOT default)
        double gardeningTalentMulti = GM.player.TalentBonusRollUp(GM, gardeningParty.heroes, 3071, 1);
        // The party talent total and the account-wide one are summed with one 1 taken off, so
        // their bonuses add rather than multiply.
        gardeningTalentMulti = gardeningTalentMulti + GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3071, 0) - 1d;


        // engineering based on how many are engineering
        engineeringEffectMult = 0;
        // engineeringEffectMult starts at 0 and sums the upgrade 2 value of each bioengineering
        // plot.
        int engPlots = 0;
        foreach (GardenPlot plot in GM.player.garden.gardenPlots)
        {
            if (plot.currentActivity == GardenPlotFunction.engineer)
            {
                engineeringEffectMult = engineeringEffectMult + (1 * plot.GetUpgradeValue(2));
                engPlots++;
            }
        }

        // fortress upgrade
        double gardenFuildingBonus = gardenBuilding.GetUpgradeAmount(1);

        // generic to engineering
        double speedMulti = GM.GetGlobalModValue(GlobalModTypes.gardenEngineeringSpeed);

        // Raised to 1 only for the exponent, so with no plots the penalty below is 0.95^0 = 1, and
        // engineeringEffectMult stays 0.
        if (engPlots == 0)
            engPlots = 1;

        // Each extra bioengineering plot costs 5% of the total: three plots, each with an upgrade
        // 2 value of 1 and all other factors 1, give 3 x 0.95^2 = 2.7075.
        engineeringEffectMult = (engineeringEffectMult) * gardenFuildingBonus
            * indivParty_workerBonus * levelEffect * speedMulti * gardeningTalentMulti
            * System.Math.Pow(.95d, engPlots - 1);


        // This is the rate of a single plot, so with three plots it is 0.9025 before the other
        // factors.
        indivEnginneringEffectMultiple = gardenFuildingBonus * speedMulti * levelEffect * indivParty_workerBonus * gardeningTalentMulti
            * System.Math.Pow(.95d, engPlots - 1); // apply penalty to calc the faster time this plot gets from others bioengineering

        // replant reductions
        double localModValue = gardenBuilding.GetUpgradeAmount(3);
        // regen redution
        regrowRedutionMult = 
            GM.GetGlobalModValue(GlobalModTypes.gardenReplantTime) * localModValue * levelEffect 
            * indivParty_workerBonus * gardeningTalentMulti
            * GM.player.garden.CalculateExcessEngLevelBonus(GM, GardenPlotFunction.replant);
        // time redution
        prepRedutionMult = GM.GetGlobalModValue(GlobalModTypes.gardenPrepTime) * localModValue * levelEffect 
            * indivParty_workerBonus * gardeningTalentMulti
            * GM.player.garden.CalculateExcessEngLevelBonus(GM, GardenPlotFunction.transition);

        // harvest amount
        gardenHarvestAmountMult = GM.GetGlobalModValue(GlobalModTypes.gardenHarvestAmount) * levelEffect * gardeningTalentMulti
            * GM.player.garden.CalculateExcessEngLevelBonus(GM, GardenPlotFunction.grow) * gardenBuilding.GetUpgradeAmount(2);

        // growth cycle
        double oildMitigatorMult = gardeningParty.GetPassiveBonus(15, 1);
        // The party bonus enters only as its square root, so 1.44 becomes 1.2.
        gardenGrowthCycleTime = GM.GetGlobalModValue(GlobalModTypes.gardenGrowthCycleTime) * System.Math.Sqrt(indivParty_workerBonus)
            * oildMitigatorMult;

        // The passive bonus's gain over 1 is made five times larger, so 1.1 becomes 1.5.
        oildMitigatorMult = ((oildMitigatorMult -1) * 5) + 1;
        // Same as the growth cycle time, except that GetGlobalModValue is called with false.
        bootyPepperCycleTime = GM.GetGlobalModValue(GlobalModTypes.gardenGrowthCycleTime, false) * System.Math.Sqrt(indivParty_workerBonus)
            * oildMitigatorMult;
    }

    /// <summary>
    /// Sets the gardener text for "none", "manage", "trolls" or "select"; any other value leaves
    /// the current text.
    /// </summary>
    public void UpdateGardenChat(string whichMode)
    {
        switch (whichMode)
        {
            case "none":
                gardenerChatText.text = "Welcome to my garden!  Grow plants you've already unlocked here or bioengineer new ones to grow.\n\n" +
                    "Plants can be used to upgrade the garden plots below or to feed the trolls that have come to the garden to acquire boosts.\n\n" +
                    "Gaining garden levels (among other things)\nwill cause new trolls to appear";
                break;

            case "manage":
                gardenerChatText.text = "Each plot can either grow plants or bioengineer new plants.  You can harvest plants once they have been growing for 1 growth cycle.\n\n" +
                    "Replanting the same plant takes much less time, but will yield fewer plants after each replant\n\n" +
                    "Multiple plots can combine their efforts to\nbioengineer plants";
                break;
            case "trolls":
                gardenerChatText.text = "Feeding a troll will increase the amount of the bonus that the troll gives you.  Trolls that haven't been fed yet provide no bonus.\n\n" +
                    "New trolls will show up almost every time the garden gains a level up to a point.  There are several\nother ways trolls may find their way here, try\nto catch them all!";
                break;

            case "select":
                gardenerChatText.text = "Select a plant to see how long the growth cycle, initial preparation, and replant times are, as well as the base amount grown in 1 cycle.\n\n" +
                    "These values are based on the curent selected plot, so they could be different for another plot with different upgrades.";
                break;
        }
    }

    public void UpdateGardenXpBar()
    {
        gardenXpBar.value = gardenFeature.GetXpPercentage();
        gardenXpText.text = gardenFeature.GetXpString();
        gardenLevelText.text = gardenFeature.level.ToString("n0");
    }

    /// <summary>
    /// Shows the resource boxes of plants 1 up to highestUnlockedPlant and hides the rest.
    /// </summary>
    public void UpdateHeaderResources()
    {
        for (int a = 1; a <= 30; a++)
        {
            if (a > GM.player.garden.highestUnlockedPlant)
            {
                plantBoxes[a - 1].HideThis();
            }                
            else
            {
                plantBoxes[a-1].ShowThis(1);
            }
        }

        
    }

    /// <summary>
    /// Refreshes the live values of the manage panel. Update calls it every fast tick while the
    /// panel is open on the garden tab, and ShowManagePlotPanel calls it after each rebuild.
    /// </summary>
    public void UpdateManagePlotPanel()
    {
        switch (selectedPlot.currentActivity)
        {
            case GardenPlotFunction.engineer:
                currentHarvestQtyText.text = "";
                currentHarvestPerHourText.text = "";
                currentActivityDurationText.text = "";
                break;

            case GardenPlotFunction.grow:
                double harvestAmt = (double) selectedPlot.GetCurrentHarvestAmount(GM);
                // The rate per hour divides by the duration in hours: 50 plants after 7200 s shows
                // 25.0 / hr.
                double harvestAmtPerHour = harvestAmt / (selectedPlot.duration / 3600f);
                currentHarvestQtyText.text = harvestAmt.ToString("n0");
                currentHarvestPerHourText.text = "(" + harvestAmtPerHour.ToString("n1") + " / hr)";
                // Only enables the button, which may have been disabled when the panel was built
                // before any plant was ready.
                if (harvestAmt > 0)
                    harvestButton.interactable = true;

                currentActivityDurationText.text = DisplayConversions.FormatTime_D_H_M_S(selectedPlot.duration, 2);

                break;

            case GardenPlotFunction.none:

                currentActivityDurationText.text = "for " + DisplayConversions.FormatTime_D_H_M_S(selectedPlot.duration, 2);
                currentHarvestQtyText.text = "";
                currentHarvestPerHourText.text = "";
                break;
            case GardenPlotFunction.replant:
                // The stored duration is scaled for display: 1200 s with regrowRedutionMult 2 and
                // an upgrade 3 value of 0.8 shows 480 s left.
                currentActivityDurationText.text = DisplayConversions.FormatTime_D_H_M_S(selectedPlot.duration / (float)GM.gardenMgr.regrowRedutionMult * (float)selectedPlot.GetUpgradeValue(3), 2) + " left";
                currentHarvestQtyText.text = "";
                currentHarvestPerHourText.text = "";

                // Once the duration drops below zero, the panel is rebuilt so it shows the plot's
                // next activity.
                if (selectedPlot.duration < 0)
                    ShowManagePlotPanel(selectedPlot);

                break;

            case GardenPlotFunction.transition:
                // Same scaling as replant, but with prepRedutionMult.
                currentActivityDurationText.text = DisplayConversions.FormatTime_D_H_M_S(selectedPlot.duration / (float)GM.gardenMgr.prepRedutionMult * (float)selectedPlot.GetUpgradeValue(3), 2) + " left";
                currentHarvestQtyText.text = "";
                currentHarvestPerHourText.text = "";

                if (selectedPlot.duration < 0)
                    ShowManagePlotPanel(selectedPlot);

                break;
        }
    }

    /// <summary>
    /// Pays for and applies upgrade whichUpgrade (0 to 4) on selectedPlot when the player can
    /// afford it; otherwise nothing happens.
    /// </summary>
    public void UpgradeGardenPlot(int whichUpgrade)
    {
        Resource res = selectedPlot.GetUpgradeResourceRequired(whichUpgrade);

        if (GM.player.CanAffordResource(res))
        {
            GM.player.SpendResource(res.type, res.amount);
            selectedPlot.Upgrade(whichUpgrade);
            ShowManagePlotPanel(selectedPlot);
            // Upgrade 2 feeds engineeringEffectMult, so the bonuses are recomputed.
            if (whichUpgrade == 2)
                UpdateBonuses();
            Sprite sprite = CustomFunx.GetResourceSprite(res.type);
            // Six fade effects showing the spent resource's icon are spawned on the upgrade
            // button.
            for (int a = 0; a < 6; a++)
            {
                Fade effect = GenerateEffectPrefab(upgradeButton[whichUpgrade].transform).GetComponent<Fade>();
                effect.FadingImage.sprite = sprite;
                effect.fadingText.text = "";
                effect.SetUpFade();
            }
        }
    }

}
