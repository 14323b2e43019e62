/*
 * Runs the fortress building screen: it ticks construction and production on a timer, keeps the
 * selected building, upgrade and foreman for the manage-building panel, prices and starts or
 * queues builds, applies what finished builds unlock, and recomputes fortress-wide speed, cost and
 * gathering multipliers. FixedUpdate accumulates game-speed-scaled time, which Update spends in a
 * fast tick and a slow tick. ShowManageBuildingPanel and UpdateRightSideManageBuildingPanel set
 * the shared selection fields. The cost display, ConstructButtonPressed and
 * SpendResourcesAndItemsOnBuilding read them, so a building must be shown before its build is
 * confirmed. Awake caches UI children, and SetUpOnStartup prepares the loaded fortress.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class FortressMgr : MonoBehaviour
{
    //tick
    private float tickTime = 0f;
    /// <summary>
    /// Game-time seconds between fast ticks. Update scales the threshold by gameSpeed, and
    /// FixedUpdate scales accrued time by gameSpeed too. At speed 2 the threshold is 1.98 while
    /// time accrues twice as fast, so the tick still fires about every 0.99 real seconds and hands
    /// UpdateBuildings roughly 1.98 game seconds.
    /// </summary>
    public readonly float tickPeriod = 0.99f; // this may be updated by game speed later on

    /// <summary>
    /// Period of the slow tick, which refreshes space, crews, bonuses, max workers and upgrade
    /// points. Update scales it by gameSpeed in the same way as tickPeriod.
    /// </summary>
    public readonly float slowTickPeriod = 59f;
    /// <summary>
    /// Starts close to slowTickPeriod, so the first slow tick comes after only about 3.1 game
    /// seconds (59 − 55.9) instead of a full period.
    /// </summary>
    private float slowTickTime = 55.9f;

    /// <summary>
    /// Fortress feature record fetched in SetUpOnStartup. Its unlocked flag gates Update, and it
    /// receives XP, assigned workers and every alert raised in this class.
    /// </summary>
    public GameFeature fortressFeature;

    /// <summary>
    /// Hero parties for the build and gather activities. buildParty's party effect and talents feed
    /// build speed, and gatherParty's feed globalGatherBonus.
    /// </summary>
    public Party buildParty;
    public Party gatherParty;

    public Slider fortressXpBar;
    public TMP_Text fortressXpText;
    public Transform fortressAlertIcon;
    public TMP_Text fortressLevelText;

    public GameObject buildingSpaceBox;
    public TMP_Text buildingSpaceText;
    public TMP_Text fortressNameText;
    public GameObject buildingSpaceFade;
    /// <summary>
    /// Building space gained but not yet animated. ActivateTab shows a floating "+N" for it through
    /// GenerateEffectPrefab, which then sets it back to 0.
    /// </summary>
    public int pendingBuildingSpaceGainAmount = 0;


    [Header("Panels")]
    public CanvasGroup manageBuildingPanel;
    public GameObject upgradeResourcesPanel;
    public CanvasGroup foremenPanel;


    //managing building stuff
    private Building selectedBuilding;
    /// <summary>
    /// Static data for selectedBuilding, looked up by building id from the slot list when the panel
    /// opens.
    /// </summary>
    private BuildingData selectedBuildingData;

    [Header("Component Managers")]
    public GameManager GM;

    [Header("Confirmation Stuff")]
    public CanvasGroup confirmationPanel;
    public Image confirmationImage;
    public TextMeshProUGUI confirmationText;

    [Header("Feature Overlay Panel")]
    public bool overlayOpen = false;
    public CanvasGroup featureOverlayPanel;

    public TMP_Text buildingHeroesText;
    public TMP_Text buildingHeroesBonusText;
    public TMP_Text gatheringHeroesText;
    public TMP_Text gatheringHeroesBonusText;
    public Transform fortressBonusesBox;
    public Transform productionBonusesBox;
    private bool viewingFortBonuses = true;
    public TMP_Text swapButtonText;
    public TMP_Text fortressBonusText;

    public Transform mulletBox;
    /// <summary>
    /// Per-family tier images cached in Awake. ShowFeatureResourceBox treats index i as tier i of
    /// that family, so child order in the scene must follow tier order.
    /// </summary>
    private Image[] mulletImages;

    public Transform oozeBox;
    private Image[] oozeImages;

    public Transform woodBox;
    private Image[] woodImages;

    public Transform oreBox;
    private Image[] oreImages;

    public Transform gemsBox;
    private Image[] gemsImages;

    public Transform runestoneBox;
    private Image[] runestoneImages;


    public Transform printsBox;
    private Image[] printsImages;

    public Transform turdsBox;
    private Image[] turdsImages;


    [Header("Resource Caps Panel")]
    public Transform resourceCapPanel;

    public Transform mulletCapBox;
    /// <summary>
    /// Per-family cap texts cached in Awake. ShowResourceCapPanel writes entry i for the i-th type
    /// in the family's type list.
    /// </summary>
    private TMP_Text[] mulletCapText;

    public Transform oozeCapBox;
    private TMP_Text[] oozeCapText;

    public Transform woodCapBox;
    private TMP_Text[] woodCapText;

    public Transform oreCapBox;
    private TMP_Text[] oreCapText;

    public Transform gemsCapBox;
    private TMP_Text[] gemsCapText;

    public Transform runestoneCapBox;
    private TMP_Text[] runestoneCapText;

    public Transform printsCapBox;
    private TMP_Text[] printsCapText;

    public Transform turdsCapBox;
    private TMP_Text[] turdsCapText;





    public Toggle confirmUpgradesToggle;

    public Button gridResetButton;
    public TMP_Text gridResetTimeText;

    /// <summary>
    /// Cached count refreshed by UpdateUpgradePoints. Any positive value shows the fortress alert
    /// icon.
    /// </summary>
    public int availableUpgPoints = 0;
    public TMP_Text fortressUpgradesLabel;
    public TMP_Text curentUpgPointsText;
    public Transform upgradeNodeContainer;
    /// <summary>
    /// Grid nodes cached in Awake. CheckForUnlocks scans them for newly met requirements, and
    /// LoadUpgradeNodes reloads each one.
    /// </summary>
    private FeatureUpgradeNode[] featureUpgradeNodes;
    /// <summary>
    /// Node waiting for confirmation. ShowUpgradeConfirmationBox sets it, ConfirmAction applies it,
    /// and CancelAction clears it.
    /// </summary>
    private FeatureUpgradeNode selectedUpgNode;

    [Header("Buy Upgrade Point Stuff")]
    public Transform buyUpgradePointsPanel;
    public Transform upgradePointPurchaseContainer;
    /// <summary>
    /// Purchase buttons whose index i is passed to GetUpgradePointCost as the purchase option.
    /// </summary>
    public CostBoxSimple[] upgPointPurchaseButtons;

    [Header("Manage Building Panel")]
    public bool managePanelOpen = false;
    public Image buildingBackgroundImage;
    public TextMeshProUGUI buildingDetailsName;
    public TMP_Text buildingLevelText;
    public TextMeshProUGUI buildingDetailsDesc;
    public Button goToFeatureButton;
    public TextMeshProUGUI goToFeatureText;

    //on the top right
    public Transform BuildingWorkerInfoBox;
    public TextMeshProUGUI buildingWorkerText;
    public Transform statusMessageText;
    public TextMeshProUGUI maxLevelLabel;

    [Header("Manage Building - Left Details")]

    public Image[] upgradeEffectImage;
    public TextMeshProUGUI[] upgradeEffectText;
    public Transform producerIconBox;
    /// <summary>
    /// Resource icons cached in Awake. Index i shows resourceProduced[i] of the selected producer.
    /// </summary>
    private Image[] producerIcons;

    //right side

    [Header("Manage Building - Right Details")]
    public TMP_Text chooseUpgradeHeader;
    public GameObject upgradeButtonBox;
    public Transform[] upgradeItem;
    public Image[] upgradeImage;
    public Image[] upgradeFrame;
    public Image queuedBuildForemanImage;
    public TMP_Text[] upgradeLevelText;
    public TMP_Text upgradeNameText;
    public TMP_Text upgradeDescText;
    public GameObject constructionTextLabel;

    public Transform upgradeBoxContainer;
    /// <summary>
    /// Cost boxes cached in Awake. DisplayResourceCostBoxes fills them in order and hides the rest,
    /// so their count limits how many costs can be shown.
    /// </summary>
    public CostBoxSimple[] upgradeCostBoxes;
    public TMP_Text upgradeSpaceRequired;
    public TMP_Text timeToCompleteText;

    /// <summary>
    /// Foreman who will build or queue the selected upgrade. It is set to the first foreman at
    /// startup, swapped for an idle one when the panel opens, and cycled by ChangeSelectedForeman.
    /// </summary>
    private Foreman selectedForeman;
    public Image constrForemanImage;
    public Button upgradeButton;
    public TMP_Text upgradeButtonText;
    public Transform addlBuildTimeBox;

    //under construction
    [Header("Manage Building - Right Under Construction")]
    public GameObject underConstructionBox;

    public Image upgradeUnderConstrForemanImage;
    public Image upgradeUnderConstructionImage;
    public TMP_Text underConstructionName;
    public TMP_Text underConstructionDesc;
    public Slider underConstructionBar;
    public TMP_Text underConstructionBarText;
    public ImageAnimation underConstAnimation;

    public GameObject superchargeButton;
    public ImageAnimation superchargeAnimation;
    public Transform superchargeLabel;
    public TMP_Text superchargeCostText;

    public int currentSelectedUpgrade = -1; //index of the selected upgrade to view it's costs / contruct it.

    [Header("Manage Building - Bottom Production Management")]
    public Transform prodManagementPanel;
    public Transform resSlotContainer;
    /// <summary>
    /// ResProdSlot components found under resSlotContainer in Awake. Each one loads production for
    /// the selected building in UpdateProductionPanel.
    /// </summary>
    private ResProdSlot[] resProdSlots;
    public Image[] resDisplayImage;
    public TMP_Text[] resDisplayText;

    /// <summary>
    /// Selection shared by the manage-building methods: the slot, the chosen upgrade, its data and
    /// its next-level cost. ConstructButtonPressed and SpendResourcesAndItemsOnBuilding build and
    /// spend from these.
    /// </summary>
    BuildingSlot selectedBuildingSlot;
    BuildingUpgradeData selectedBuildingUpgradeData;
    BuildingUpgrade selectedBuildingUpgrade;
    UpgradeCost selectedUpgradeCost;

    [Header("Building Panels")]
    public CanvasGroup productionPanel;
    public CanvasGroup featurePanel;
    public CanvasGroup utilityPanel;

    /// <summary>
    /// Center page currently shown. It starts as productionPanel, so SwapBuildingPage knows which
    /// page to hide and which button to re-enable.
    /// </summary>
    private CanvasGroup currentPanel;
    public Button productionButton;
    public Button featureButton;
    public Button utilityButton;

    /// <summary>
    /// Slots assigned in the inspector. GetBuildingSlot and GetBuildingData search this list by
    /// buildingId, and every tick and refresh iterates it.
    /// </summary>
    public List<BuildingSlot> buildingSlots;

    /// <summary>
    /// Indexed by building id in UpdateBuildingHintBoxes, whose loop runs over ids 1 to 7.
    /// </summary>
    public Image[] buildingHintBox;
    public TextMeshProUGUI[] buildingHintBoxText;





    //timer stuff
    [Header("Resource Per Time Panel")]
    public Button perSecond;
    public Button perMinute;
    public Button perHour;
    public Button perDay;

    //foreman stuff
    [Header("Foreman Stuff")]
    public Transform foremanSlotBox;
    /// <summary>
    /// Foreman slot components cached in Awake and reloaded by UpdateForemanBox.
    /// </summary>
    public ForemanSlot[] foremanSlot;
    public Sprite[] foremenSprites;

    /// <summary>
    /// Number of buildings whose currentlyUpgrading is 0 or more, recounted by UpdateBuildEfforts.
    /// It is the exponent of the concurrent-build factor in GetConstructionSpeedBonus.
    /// </summary>
    public int currentBuildEfforts = 0;

    public Transform workerImage;
    public TextMeshProUGUI foremanWorkers;

    /// <summary>
    /// Max worker count shown for building 500. It is also the base value for that building's
    /// next-level preview.
    /// </summary>
    public int maxWorkers = 10;

    /// <summary>
    /// Max space minus space used, recomputed in UpdateBuildingSpace. It is compared with an
    /// upgrade's spaceUsed before building, and the idle-foreman alert needs more than 5.
    /// </summary>
    public double fortressSpaceAvailable = 100;
    /// <summary>
    /// Softcapped fortress gathering multiplier from UpdateBonuses. The overlay shows it in green
    /// once it exceeds 2.
    /// </summary>
    public double globalGatherBonus = 1;
    /// <summary>
    /// Starts at 0.5. UpdateBonuses sets it to 0.5 plus a worker nerf term.
    /// </summary>
    public double globalGatherConstructionNerf = .5;

    /// <summary>
    /// Build speed multipliers for new builds, renovations and upgrades, each softcapped at 5 in
    /// UpdateBonuses. The construction bar and GetConstructionSpeedBonus pick one by build kind.
    /// </summary>
    public double newBuildSpeedBonus = 1;
    public double renovateBuildSpeedBonus = 1;
    public double upgradeBuildSpeedBonus = 1;

    /// <summary>
    /// Cost divisors for new builds, renovations and upgrades, each softcapped at 3. Resource and
    /// item costs are divided by the chosen one times the foreman's reduceCost value.
    /// </summary>
    public double newBuildEffBonus = 1;
    public double renovateBuildEffBonus = 1;
    public double upgradeBuildEffBonus = 1;

    /// <summary>
    /// Worker effectiveness from global mods, softcapped with limit 2 and factor 0.69, and shown in
    /// the overlay.
    /// </summary>
    public double workerEffectiveness = 1;



    [Header("Cached Images")]
    public Sprite yes;
    public Sprite no;

    /// <summary>
    /// Caches child component arrays once. Unity's GetComponentsInChildren skips inactive children
    /// by default and returns components in hierarchy order. All the index-based code here (tier i,
    /// cost box i, cap text i) therefore depends on how the children are laid out and activated in
    /// the scene.
    /// </summary>
    public void Awake()
    {
        foremanSlot = foremanSlotBox.GetComponentsInChildren<ForemanSlot>();
        upgradeCostBoxes = upgradeBoxContainer.GetComponentsInChildren<CostBoxSimple>();
        resProdSlots = resSlotContainer.GetComponentsInChildren<ResProdSlot>();
        producerIcons = producerIconBox.GetComponentsInChildren<Image>();
        featureUpgradeNodes = upgradeNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>();
        upgPointPurchaseButtons = upgradePointPurchaseContainer.GetComponentsInChildren<CostBoxSimple>();

        // Matches the only panel that is passed true to TabSwitcher below. The first
        // SwapBuildingPage call therefore hides the right page and re-enables the right button.
        currentPanel = productionPanel;


        mulletImages = mulletBox.GetComponentsInChildren<Image>();
        oozeImages = oozeBox.GetComponentsInChildren<Image>();
        woodImages = woodBox.GetComponentsInChildren<Image>();
        oreImages = oreBox.GetComponentsInChildren<Image>();
        gemsImages = gemsBox.GetComponentsInChildren<Image>();
        runestoneImages = runestoneBox.GetComponentsInChildren<Image>();
        printsImages = printsBox.GetComponentsInChildren<Image>();
        turdsImages = turdsBox.GetComponentsInChildren<Image>();


        mulletCapText = mulletCapBox.GetComponentsInChildren<TMP_Text>();
        oozeCapText = oozeCapBox.GetComponentsInChildren<TMP_Text>();
        woodCapText = woodCapBox.GetComponentsInChildren<TMP_Text>();
        oreCapText = oreCapBox.GetComponentsInChildren<TMP_Text>();
        runestoneCapText = runestoneCapBox.GetComponentsInChildren<TMP_Text>();
        gemsCapText = gemsCapBox.GetComponentsInChildren<TMP_Text>();
        printsCapText = printsCapBox.GetComponentsInChildren<TMP_Text>();
        turdsCapText = turdsCapBox.GetComponentsInChildren<TMP_Text>();


        // The overlay starts on the fortress bonuses list, matching viewingFortBonuses starting
        // true.
        productionBonusesBox.gameObject.SetActive(false);

        // Every panel is activated first. TabSwitcher is then called on each one, with only the
        // production page passed true.
        foremenPanel.gameObject.SetActive(true);
        featureOverlayPanel.gameObject.SetActive(true);
        manageBuildingPanel.gameObject.SetActive(true);
        confirmationPanel.gameObject.SetActive(true);

        productionPanel.gameObject.SetActive(true);
        utilityPanel.gameObject.SetActive(true);
        featurePanel.gameObject.SetActive(true);


        //set fortress interface to unhidden
        GM.TabSwitcher(foremenPanel, false, true);
        GM.TabSwitcher(featureOverlayPanel, false, true);
        GM.TabSwitcher(manageBuildingPanel, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);

        GM.TabSwitcher(productionPanel, true, true);
        GM.TabSwitcher(utilityPanel, false, true);
        GM.TabSwitcher(featurePanel, false, true);
    }



    /// <summary>
    /// Prepares the fortress once player data is available, and does nothing while the fortress is
    /// locked. It fetches both parties, assigns foremen, clears builds that lost their foreman,
    /// initializes slots and counts active builds. It then refreshes buildings, crews, space,
    /// bonuses, workers, hints, the foreman box, rate buttons and grid nodes. Last it selects the
    /// first foreman, so the fortress list must hold at least one foreman.
    /// </summary>
    public void SetUpOnStartup()
    {
        fortressFeature = GM.player.GetFeature(Feature.fortress);
        if (!fortressFeature.unlocked)
            return;

        buildParty = GM.heroMgr.GetParty(Activities.build);
        gatherParty = GM.heroMgr.GetParty(Activities.gather);

        HideManageBuildingPanel();
        HideForemanPanel();

        GM.borkIndexText.text = "9c";
        GM.player.fortress.CalculateMaxWorkers(GM);

        GM.foremanMgr.AssignForemen();
        //cancel any foremen who were actively building, resetting their building ids and setting them to idle.

        foreach (Building building in GM.player.fortress.buildings)
        {
            // Runs after foreman assignment. A building still marked as upgrading but with no
            // build foreman is reset to -1, so the count below skips it.
            if (building.buildForeman == null)
            {
                building.currentlyUpgrading = -1;
            }
        }

        foreach (BuildingSlot slot in buildingSlots)
        {
            slot.InitializeBuilding();
        }

        // Counts the builds still active after the reset, walking the slots. UpdateBuildEfforts
        // does the same count over the fortress's building list.
        currentBuildEfforts = 0;
        //now grab the new foremen for active builds
        foreach (BuildingSlot slot in buildingSlots)
        {
            if (slot.building != null && slot.building.currentlyUpgrading >= 0)
                currentBuildEfforts += 1;
        }

        GM.borkIndexText.text = "9d";

        GM.player.fortress.UpdateBuildings(this);

        GM.borkIndexText.text = "9e";
        UpdateBuildCrews();

        GM.borkIndexText.text = "9f";
        UpdateBuildingSpace();

        GM.borkIndexText.text = "9g";
        fortressNameText.text = GM.player.fortress.fortressName;

        UpdateBonuses();
        GM.borkIndexText.text = "9j";
        UpdateWorkerText();

        UpdateBuildingHintBoxes();

        UpdateForemanBox(true);

        UpdateProductionDisplayColors();

        LoadUpgradeNodes();
        UpdateUpgradePoints();

        // Index 0 is read without a check. The portrait tooltip then names this foreman.
        selectedForeman = GM.player.fortress.foremen[0];

        GM.tooltipPopup.tooltips[constrForemanImage.name] = "Build this with " + selectedForeman.GetData().name + "\n\nClick this image to change which foreman to build this with";
    }

    /// <summary>
    /// Only accumulates time; Update does the work. Time is scaled by gameSpeed here, so at speed 3
    /// a 0.02 s fixed step adds 0.06 to both counters. Nothing accrues while the game is not
    /// running.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GM.gameIsRunning)
            return;

        float amountOfTime = Time.fixedDeltaTime * GM.gameSpeed;

        tickTime += amountOfTime;
        slowTickTime += amountOfTime;
    }

    /// <summary>
    /// Spends accumulated time in two tiers. The fast tier passes the whole accumulated tickTime,
    /// not tickPeriod, to every slot, so the overshoot is not lost. It then refreshes the visible
    /// UI and counts down the grid reset timer before zeroing tickTime. The slow tier refreshes
    /// values that are displayed or saved.
    /// </summary>
    public void Update()
    {
        // While the fortress is locked, tickTime is zeroed so no backlog builds up. slowTickTime
        // keeps accumulating in FixedUpdate.
        if (!fortressFeature.unlocked)
        {
            tickTime = 0f;
            return;
        }

        if (tickTime >= tickPeriod * GM.gameSpeed)
        {
            // The same amount is later taken off the grid reset timer, so that timer runs in game
            // time.
            UpdateBuildings(tickTime);

            //update general information for if the user is viewing it
            if (GM.currentTab == GM.fortressGroup)
            {
                UpdateXpBar();

                UpdateForemanBox(false);
            }
            if (overlayOpen)
            {
                UpdateGridTimer();
            }

            GM.player.fortress.upgradeGridResetTimer -= tickTime;


            //update construction/upgrade bar if panel is open
            if (managePanelOpen && selectedBuilding.buildTimeToGo > 0)
            {
                // selectedBuilding is null until a building has been shown. It is read only while
                // the panel is open, because the && in the condition short-circuits.
                UpdateConstructionBar();
            }
                
            tickTime = 0f;
        }

        if (slowTickTime >= slowTickPeriod * GM.gameSpeed)
        {
            //update stuff that needs to be kept consistent but doesn't have to be constant.. usually because it is displayed to the user or saved to file
            UpdateBuildingSpace();
            UpdateBuildCrews(); // add queued into to the production panels
            UpdateBonuses();
            GM.player.fortress.CalculateMaxWorkers(GM);
            UpdateUpgradePoints();

            slowTickTime = 0f;
        }

    }
    /// <summary>
    /// Called when the fortress tab opens. It refreshes the XP bar, foreman box, upgrade points and
    /// building space, plays the floating space gain if one is pending, and swaps the music to the
    /// fortress track.
    /// </summary>
    public void ActivateTab()
    {
        UpdateXpBar();

        //if this is a player's first time - set up some stuff
        if (!GM.player.GetPlotProgress(6).unlocked)
        {
            // First visit, while plot progress 6 is still locked: shows a foreman hint, unlocks
            // that plot, grants 80 wood without popups and unlocks the building slot with id 13.
            GM.GenHintBox(ArrowDir.upLeft, -430, 92, "This is your current foreman, you can click his picture to see more details and manage his training.", "", 19);
            GM.GeneratePlotBox(6, false, false, true);
            GM.player.GainResource(ResourceType.wood, 80, GM, false, false, false);
            GM.fortressMgr.GetBuildingSlot(13).UnlockBuilding();
        }

        UpdateForemanBox(false);

        UpdateUpgradePoints();

        if (pendingBuildingSpaceGainAmount > 0)
            GenerateEffectPrefab();
        UpdateBuildingSpace();

        if (availableUpgPoints > 0)
            fortressAlertIcon.gameObject.SetActive(true);
        else
            fortressAlertIcon.gameObject.SetActive(false);

        BGMcontroller.Instance.SwapMusic(AudioTrack.fortress, GM.player.settings.audioVolume);

    }

    /// <summary>
    /// Moves fortress-level workers by amount through GameManager. It then refreshes the worker
    /// text, recomputes bonuses and refreshes every slot's building speed.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(fortressFeature, amount);

        UpdateWorkerText();
        UpdateBonuses();

        //update all building speeds
        foreach (BuildingSlot slot in buildingSlots)
        {
            slot.UpdateBuildingSpeed();
        }
    }

    /// <summary>
    /// Returns the id of the first unlocked foreman whose queue holds a build for this building id,
    /// or -1 when none does. Locked foremen's queues are ignored. The panel uses the result to show
    /// the queuing foreman and to block a second queued build.
    /// </summary>
    public int AlreadyInQueue(int idToCheck)
    {
        foreach (Foreman foreman in GM.player.fortress.foremen)
        {
            if (foreman.unlocked)
            {
                foreach (QueuedBuild build in foreman.queuedBuilds)
                {
                    if (build.buildingID == idToCheck)
                        return foreman.id;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// which = 1 adds a worker only if the fortress has a free one. which = -1 removes one only if
    /// the building has any. Any other value changes nothing, but the slot, production panel,
    /// worker text and header are still refreshed.
    /// </summary>
    public void BuildingAdjustWorker(int which)
    {
        //which == 1 for positive, -1 for negative
        if (which == 1)
        {
            if (GM.player.fortress.GetAvailableWorkers(GM) > 0)
                selectedBuilding.ModiftWorkerAmount(1);
        }
        else if (which == -1)
        {
            if (selectedBuilding.workersAssigned > 0)
                selectedBuilding.ModiftWorkerAmount(-1);
        }

        //update the building slot that was updated
        selectedBuildingSlot.UpdateProductionValues();
        selectedBuildingSlot.UpdateWorkers();

        //update this building's details panel
        UpdateProductionPanel();
        buildingWorkerText.text = selectedBuilding.workersAssigned.ToString("n0");

        //update header
        GM.headerMgr.UpdateWorkerHeaderText();
    }

    /// <summary>
    /// Speed multiplier for one foreman's build, and exactly 1 when foreman is null. Otherwise it
    /// multiplies four terms: the mode's fortress speed bonus, a concurrent-build factor, the
    /// foreman's basic speed scaled by a worker bonus, and the build party effect.
    /// </summary>
    public double GetConstructionSpeedBonus(Foreman foreman, int whichMode, bool newConstr = false)
    {
        //whichMode = 0 - new building, 1 renovate, 2 upgrade.  Using ints to avoid *creating* parameters or having to define whether a new construction, or a repeat construction.
        //newConstruction determines how to do the math.. when updating the construction bar %, use false.  For actually starting a construction, use true

        if (foreman == null)
            return 1; //completely skip if there is no foreman
        // Active builds are recounted first because the count is the exponent used below.
        UpdateBuildEfforts();

        double concurrentBuildBonus = foreman.GetConcurrentBuildValue(GM);

        // The concurrent factor is the foreman's per-build value raised to the number of other
        // active builds. A new construction counts every active build, since it has not started
        // yet; an ongoing one excludes itself. With value 0.9 and 2 active builds, newConstr gives
        // 0.9² = 0.81 and otherwise 0.9¹ = 0.9. With no active builds the factor is 1.
        if (currentBuildEfforts == 0)
            concurrentBuildBonus = 1;
        else
        {
            if (newConstr)
                concurrentBuildBonus = (float)System.Math.Pow(concurrentBuildBonus, currentBuildEfforts);
            else
                concurrentBuildBonus = (float)System.Math.Pow(concurrentBuildBonus, currentBuildEfforts - 1);

        }


        //then do the calcs
        float foremanSpeedBonus = foreman.GetUpgradeValue(UpgradeEffect.foremanBasic) * (float)fortressFeature.GetWorkerBonus(.01 * foreman.GetUpgradeValue(UpgradeEffect.speedPerWorker), GM);
        // The foreman's basic speed was multiplied by GetWorkerBonus, which receives 1% per
        // speedPerWorker point (5 passes 0.05). The party effect is scaled by soloHeroPower only
        // when it is above 1.
        double heroPartyEffect = buildParty.CalculatePartyEffect(GM);
        if (heroPartyEffect > 1)
            heroPartyEffect *= foreman.GetUpgradeValue(UpgradeEffect.soloHeroPower);

        // Mode 0 uses the new-build bonus and mode 1 the renovation bonus. Any other value falls
        // to the upgrade bonus.
        switch (whichMode)
        {
            default:
                return upgradeBuildSpeedBonus * concurrentBuildBonus * foremanSpeedBonus * heroPartyEffect; // for inside fortress upgrades
            case 0:
                return newBuildSpeedBonus * concurrentBuildBonus * foremanSpeedBonus * heroPartyEffect; // for new builds
            case 1:
                return renovateBuildSpeedBonus * concurrentBuildBonus * foremanSpeedBonus * heroPartyEffect; //for renovations
                
        }
    }

    /// <summary>
    /// Hides the confirmation panel and drops the pending grid node.
    /// </summary>
    public void CancelAction()
    {
        GM.TabSwitcher(confirmationPanel, false, false);
        selectedUpgNode = null;
    }

    /// <summary>
    /// Counts unlocked foremen in Training mode; ConstructButtonPressed starts a build at once for
    /// such a foreman. The alert is raised with a singular or plural wording only when at least one
    /// exists and more than 5 space remains. Otherwise it is cleared.
    /// </summary>
    public void CheckAvailableForemanAlert()
    {
        int availableForemen = 0;
        foreach (Foreman foreman in GM.player.fortress.foremen)
        {
            if (foreman.unlocked)
            {
                if (foreman.foremanMode == ForemanMode.Training)
                    availableForemen++;
            }
        }

        if (availableForemen > 0 && fortressSpaceAvailable > 5)
        {
            string amongst = "foreman";
            if (availableForemen > 1)
                amongst = "foremen";
            fortressFeature.AddAlert((int)FortressAlerts.idleForemen, "You have " + availableForemen.ToString() + " " + amongst + " not building anything - but maybe you want them to focus on training!");
        }
        else
            fortressFeature.ClearAlert((int)FortressAlerts.idleForemen);
    }

    /// <summary>
    /// Cycles selectedForeman to the next unlocked foreman, wrapping from last to first. With three
    /// unlocked foremen and the third selected, i stops at 2, which equals maxValue, so the first
    /// is chosen. The portrait, tooltip and costs of the current upgrade are then redrawn, because
    /// reduceCost and queue room come from the foreman.
    /// </summary>
    public void ChangeSelectedForeman()
    {
        List<Foreman> unlockedForemen = new List<Foreman>();
        foreach (Foreman foreman in GM.player.fortress.foremen)
        {
            if (foreman.unlocked)
                unlockedForemen.Add(foreman);
        }

        int maxValue = unlockedForemen.Count - 1;
        int i = 0;
        foreach (Foreman foreman in unlockedForemen)
        {
            if (foreman == selectedForeman)
                break;
            i++;
        }

        if (i == maxValue)
            selectedForeman = unlockedForemen[0];
        else
            selectedForeman = unlockedForemen[i + 1];

        constrForemanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/" +
                                                "foreman" + selectedForeman.id);
        GM.tooltipPopup.tooltips[constrForemanImage.name] = "Build this with " + selectedForeman.GetData().name + "\n\nClick this image to change which foreman to build this with";
        UpdateUpgradeCosts(currentSelectedUpgrade);
    }

    /// <summary>
    /// Re-checks every locked grid node after an upgrade. unlockNodeRequired and
    /// unlockLevelsRequired are parallel lists, and a node unlocks only when each required node is
    /// at or above its matching level. The id then picks a follow-up refresh for upgrades whose
    /// effect is cached elsewhere. Other ids return after the node scan.
    /// </summary>
    public void CheckForUnlocks(int id)
    {
        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            if (!node.upgrade.unlocked)
            {
                node.SetTooltip();
                // i walks unlockLevelsRequired in step with the required ids. For example, ids
                // [101, 102] with levels [2, 1] need node 101 at level 2 or more and node 102 at
                // level 1 or more.
                int i = 0;
                bool canUnlock = true;
                foreach (int upgReqID in node.data.unlockNodeRequired)
                {
                    if (GM.player.fortress.GetFeatureUpgrade(upgReqID).level < node.data.unlockLevelsRequired[i])
                    {
                        canUnlock = false;

                    }
                    i++;
                }
                if (canUnlock)
                {
                    node.UnlockNode(Feature.fortress);
                }
            }
        }

        switch (id)
        {
            default:
                return;

            case 102: // building efficiency bonus
                UpdateBonuses();
                break;
            case 200: // expand building space
                UpdateBuildingSpace();
                break;
            case 202: // worker speed bonus
                // Recomputes the worker gain time on building 500.
                GM.player.fortress.GetBuilding(500).DetermineWorkerGainTime(GM, false);
                break;

            case 2004: // max infiniy portals
                // Only when this upgrade reaches its max level is infinity map 2 unlocked and
                // announced.
                if (GM.player.fortress.GetFeatureUpgrade(id).level >= FeatureUpgradeData.GetFeatureUpgradeData(Feature.fortress, id).maxLevel)
                {
                    GM.player.maps.GetMap(MapType.infinity, 2).Unlock(GM, false);
                    GM.PopUpBox("Infinity Portal Discovered!", "That upgrade unlocked another infinity portal!  " + RandGen.GetCongrats(), 3, Feature.fortress, "Maps/Types/infinity", null);
                }
                break;

            case 2021: //worker movement
                GM.player.fortress.CalculateMaxWorkers(GM);
                break;
                
            case 600: //inventory exploding optimizer
                GM.PopUpBox("??? Unlocked", "", 3, Feature.fortress, "Icons/UI/exclamation", null);
                break;
        }
    }

    /// <summary>
    /// Applies the node chosen in ShowUpgradeConfirmationBox, then closes the panel and clears the
    /// node.
    /// </summary>
    public void ConfirmAction()
    {
        selectedUpgNode.Upgrade();
        CancelAction();
    }


    /// <summary>
    /// Starts or queues the selected upgrade, returning early when the foreman is busy with no
    /// queue room. A Training foreman starts at once; a busy one queues the build. Either way
    /// resources, items and space are taken now, not when a queued build begins. Crews, bonuses,
    /// the foreman box and all slot speeds are then refreshed.
    /// </summary>
    public void ConstructButtonPressed()
    {
        if (selectedForeman.foremanMode != ForemanMode.Training && !selectedForeman.HasQueueAvailable(GM))
            return;

        // Tutorial hints 3 and 43 each fire once. Hint 43 needs the building with id 15.
        Hint hint = GM.player.GetHint(3);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.left, -485, 287, "While we wait for the tavern to be built, let's go adventuring in the first dungeon", "", 0);
            hint.CompleteHint();
        }

        hint = GM.player.GetHint(43);
        if (!hint.completed)
        {
            if (selectedBuilding.id == 15)
            {
                GM.GenHintBox(ArrowDir.left, -156, 100, "Before attempting the 2nd overworld, let's go hire a second hero.  Click here, then click 'Enter Tavern' and hire one of the 3 losers waiting there.", "", 0);
                hint.CompleteHint();
            }
        }

        if (selectedForeman.foremanMode == ForemanMode.Training)
        {

            // The foreman is marked as building this id, and the building gets the foreman, slot
            // and chosen upgrade.
            selectedForeman.StartBuilding(selectedBuilding.id);
            selectedBuilding.StartConstruction(selectedForeman, selectedBuildingSlot, selectedBuildingUpgradeData, selectedBuildingUpgrade);
            GetBuildingSlot(selectedBuilding.id).SetAsUnderConstruction();
        }
        else //queue build
        {
            selectedForeman.QueueBuild(GM, selectedBuilding.id, selectedBuildingUpgrade.upgradeID);
        }

        SpendResourcesAndItemsOnBuilding();
        UpdateBuildCrews();
        ConsumeBuildingSpace(selectedUpgradeCost.spaceUsed);
        HideManageBuildingPanel();
        UpdateBonuses();

        UpdateForemanBox(false);

        // Every slot speed is refreshed because the active-build count that
        // GetConstructionSpeedBonus reads has just changed.
        foreach (BuildingSlot slot in buildingSlots)
        {
            slot.UpdateBuildingSpeed();
        }
    }

    /// <summary>
    /// Adds amount to the saved space used and refreshes the display. The first time used space
    /// passes 50 while plot 32 is locked, a hint about clearing tunnels is shown and that plot is
    /// unlocked.
    /// </summary>
    public void ConsumeBuildingSpace(double amount)
    {
        GM.player.fortress.fortressSpaceUsed += amount;

        if (GM.player.fortress.fortressSpaceUsed > 50 && !GM.player.GetPlotProgress(32).unlocked)
        {
            GM.GenHintBox(ArrowDir.up, 255, 135, "This is your available building space - when it gets low, you need to clear tunnels using that button.  You must not already be in a map to do so.", "Look\nHere", 0);
            GM.GeneratePlotBox(32, false, false, true);
        }

        UpdateBuildingSpace();
    }

    /// <summary>
    /// Fills cost boxes in order, resources first and then items, and hides the boxes left over. It
    /// returns false if any filled box reports the cost unaffordable. The divisor depends on build
    /// kind (level 0 or below is new, upgrade id 5 is a renovation, otherwise an upgrade) and is
    /// multiplied by the foreman's reduceCost value. Costs beyond the box count are logged, not
    /// shown, and do not affect the result.
    /// </summary>
    public bool DisplayResourceCostBoxes(UpgradeCost upgradeCost, BuildingUpgrade upgrade)
    {
        //note - upgrade is used to determine whether it's a renovation, an upgrade, or a new building build to figure out which type of build bonus to use.
        int costBoxIterator = 0;
        bool canAffordCosts = true;

        double buildEffMult;

        if (selectedBuilding.level <= 0)
            buildEffMult = newBuildEffBonus;
        else
        {
            if (upgrade.upgradeID == 5)
                buildEffMult = renovateBuildEffBonus;
            else
                buildEffMult = upgradeBuildEffBonus;

        }

        buildEffMult *= selectedForeman.GetUpgradeValue(UpgradeEffect.reduceCost);

        foreach (ResourceCost resourceCost in upgradeCost.resourceCost)
        {
            if (costBoxIterator >= upgradeCostBoxes.Length)
            {
                Debug.Log("Too many costs for building: " + selectedBuilding.id);
                break;
            }

            CustomFunx.ShowObject(upgradeCostBoxes[costBoxIterator].gameObject, 0f, false);
            Resource toAdd = new Resource(resourceCost.type, resourceCost.amount);
            // Each resource cost is divided by a per-type reduction derived from the divisor and
            // then rounded up. With a reduction of 3, a cost of 100 gives 33.3, shown as 34.
            toAdd.amount /= CustomFunx.ResourceCostReductionByType(buildEffMult, resourceCost.type);
            toAdd.amount = System.Math.Ceiling(toAdd.amount);
            if (!upgradeCostBoxes[costBoxIterator].AddResourceCost(toAdd))
                canAffordCosts = false;

            costBoxIterator++;
        }
        foreach (Item itemCost in upgradeCost.itemCost)
        {
            if (costBoxIterator >= upgradeCostBoxes.Length)
            {
                Debug.Log("Too many costs for building: " + selectedBuilding.id);

                break;
            }

            CustomFunx.ShowObject(upgradeCostBoxes[costBoxIterator].gameObject, 0f, false);
            Item toAdd = new Item(itemCost.id, itemCost.quantity);
            // Item counts are rounded to the nearest whole number by Convert.ToInt32, which sends
            // halves to even, and never drop below 1. Six items with a divisor of 4 give 1.5,
            // shown as 2.
            toAdd.quantity = System.Convert.ToInt32(toAdd.quantity / buildEffMult);
            if (toAdd.quantity < 1)
                toAdd.quantity = 1;
            if (!upgradeCostBoxes[costBoxIterator].AddItemCost(toAdd))
                canAffordCosts = false;

            costBoxIterator++;
        }


        while (costBoxIterator < upgradeCostBoxes.Length)
        {
            CustomFunx.HideObject(upgradeCostBoxes[costBoxIterator].gameObject, 0f, false);
            costBoxIterator++;
        }

        return canAffordCosts;
    }

    /// <summary>
    /// Writes the selected upgrade's space need, in red when it exceeds fortressSpaceAvailable, and
    /// returns whether it fits. A need equal to the available space still fits.
    /// </summary>
    public bool DisplaySpaceBox()
    {
        string spaceText;
        bool buildingSpace = true;
        spaceText = DisplayConversions.ConvertNumberForDisplay(selectedUpgradeCost.spaceUsed);
        if (selectedUpgradeCost.spaceUsed > fortressSpaceAvailable)
        {
            buildingSpace = false;

            spaceText = "<color=red>" + spaceText + "</color>";
        }
        upgradeSpaceRequired.text = spaceText;

        return buildingSpace;
    }

    /// <summary>
    /// Completes a building's current build and applies its effects. currentlyUpgrading, the
    /// upgrade and the build foreman are captured before building.FinishConstruction runs, and all
    /// three are used afterwards for the level-up, XP, unlocks and popups. Last it reinitializes
    /// the slot, refreshes crews and hints, runs an achievement check, and redraws the panel if it
    /// shows this building.
    /// </summary>
    public void FinishConstruction(Building building)
    {
        // Re-enables the upgrade button when this building is the one on screen.
        if (selectedBuilding == building)
        {
            upgradeButton.interactable = true;
        }

        int whichUpgrade = building.currentlyUpgrading;
        BuildingData data = GetBuildingData(building.id);
        BuildingUpgrade upgrade = building.GetBuildingUpgrade(whichUpgrade);
        bool newBuilding = false;

        // Upgrade 5 covers both the first build and renovations. A first build (level 0 or below)
        // sets the building level, upgrade 5 and upgrade 0 to 1, then confirms all upgrade values
        // from data. A renovation sets to 1 the upgrade whose index equals the renovation's
        // current level, so renovation level 2 sets upgrade 2.
        if (upgrade.upgradeID == 5)
        {
            if (building.level <= 0) //this is a new build 
            {
                building.GetBuildingUpgrade(5).level = 1; //building level
                building.GetBuildingUpgrade(0).level = 1; //production slots
                building.level = 1;
                newBuilding = true;

                building.ConfirmAllBuildingUpgradeValues(data);
            }
            else //it is a renovation
                building.GetBuildingUpgrade(upgrade.level).level = 1;
        }

        Foreman foreman = building.buildForeman;
        building.FinishConstruction();

        if (GM.currentTab == GM.fortressGroup)
            UpdateForemanBox(false);

        // Builds other than a first build level up the chosen upgrade, which is upgrade 5 for
        // renovations. For a producer, finishing upgrade 1 adds a production entry at tier 0, and
        // the slot then recomputes production.
        if (!newBuilding)
        {
            building.GetBuildingUpgrade(upgrade.upgradeID).LevelUp(data.GetBuildingUpgradeData(upgrade.upgradeID));
            //update production if worker production slots get upgraded
            if (data.buildingType == BuildingType.Producer)
            {
                if (whichUpgrade == 1)
                {
                    building.currentlyProducing.Add(0);
                }
                GetBuildingSlot(building.id).UpdateProductionValues();
            }
                
        }




        // A new building gives 50 XP. Any other build gives (level + 1) × (upgrade id + 1) with
        // upgrade.level as read here, so level 3 of upgrade 2 gives 4 × 3 = 12.
        string specialEffect = "";
        if (newBuilding)
            fortressFeature.GainXP(50, GM, buildParty);
        else
            fortressFeature.GainXP((upgrade.level + 1) * (upgrade.upgradeID + 1), GM, buildParty);

        //if a new unlocked building 
        switch (building.id)
        {
            //id 0 doesn't need to be here - cooksonian kitchen unlocks itself

            case 1:
                // Buildings 1 to 4 unlock slot id + 1 when that slot is still locked (level below
                // 0) and this building's level reaches id + 1. Building 3 at level 4 therefore
                // unlocks building 4 and shows its plot box.
                BuildingSlot slot = GetBuildingSlot(2);
                if (slot.building.level < 0 && building.BuildingLevel() >= building.id + 1)
                {
                    slot.UnlockBuilding();
                    GM.GeneratePlotBox(16, false, false, true);
                }
                break;

            case 2:
                slot = GetBuildingSlot(3);
                if (slot.building.level < 0 && building.BuildingLevel() >= building.id + 1)
                {
                    slot.UnlockBuilding();
                    GM.GeneratePlotBox(11, false, false, true);
                }
                break;

            case 3:
                slot = GetBuildingSlot(4);
                if (slot.building.level < 0 && building.BuildingLevel() >= building.id + 1)
                {
                    slot.UnlockBuilding();
                    GM.GeneratePlotBox(14, false, false, true);
                }
                break;

            case 4:
                slot = GetBuildingSlot(5);
                if (slot.building.level < 0 && building.BuildingLevel() >= building.id + 1)
                {
                    slot.UnlockBuilding();
                    GM.GeneratePlotBox(50, false, false, true);
                }
                break;

            // Buildings 6 and 7 use the same level test against the next slot. Instead of
            // unlocking it, they unlock a research project.
            case 6:
                slot = GetBuildingSlot(7);
                if (slot.building.level < 0 && building.BuildingLevel() >= building.id + 1)
                {
                    GM.player.researchLab.UnlockResearch(122, GM, false);
                }
                break;

            case 7:
                slot = GetBuildingSlot(8);
                if (slot.building.level < 0 && building.BuildingLevel() >= building.id + 1)
                {
                    GM.player.researchLab.UnlockResearch(123, GM, false);
                }
                break;

            // The tavern's first build unlocks its feature and plot box. It also resets the
            // tavern's production time, refreshes the heroes for hire and reruns the hero manager
            // setup.
            case 13: // tavern
                if (newBuilding)
                {
                    GM.player.GetFeature(Feature.tavern).Unlock(GM, false);
                    GM.GeneratePlotBox(7, true, false, true);
                    GM.tavern.ResetNextProductionTime(false);
                    GM.tavern.RefreshHeroesToHire(false);
                    GM.heroMgr.SetUpOnStartup(); // to set up sparkling/slimy
                }
                break;

            // Every finished build on building 15 unlocks the portal master feature, not only the
            // first.
            case 15: // portal room
                GM.player.GetFeature(Feature.portalMaster).Unlock(GM, false);
                break;

            case 20: //blacksmith
                if (newBuilding)
                {
                    // The first blacksmith build creates a new Blacksmith object before unlocking
                    // the feature. Upgrade 1 unlocks two craft recipes at each level from 2 to 5.
                    GM.player.blacksmith = new Blacksmith();
                    GM.player.blacksmith.UnlockBlacksmithFeature(GM);
                }
                else //not new building
                {
                    if (upgrade.upgradeID == 1) //unlock shop
                    {
                        switch (upgrade.level)
                        {
                            case 2:
                                GM.player.blacksmith.UnlockCraftRecipe(8005, GM, false);
                                GM.player.blacksmith.UnlockCraftRecipe(8100, GM, false); // bronze bar
                                break;
                            case 3:
                                GM.player.blacksmith.UnlockCraftRecipe(8101, GM, false); // iron bar
                                GM.player.blacksmith.UnlockCraftRecipe(8102, GM, false); // aluminum;
                                break;
                            case 4:
                                GM.player.blacksmith.UnlockCraftRecipe(8103, GM, false); // steel bar
                                GM.player.blacksmith.UnlockCraftRecipe(8104, GM, false); // titanium bar;
                                break;
                            case 5:
                                GM.player.blacksmith.UnlockCraftRecipe(8106, GM, false); // dragonmetal bar
                                GM.player.blacksmith.UnlockCraftRecipe(8107, GM, false); // mystrilite bar;
                                break;
                            default:
                                break;

                        }
                        specialEffect = "You unlocked new craft recipes!  " + RandGen.GetExclamation();
                    }
                }
                break;

            // Artifactory upgrade 2 adds a charger and reruns the artifact manager setup. Upgrade
            // 3 unlocks the next artifact and shows a popup only when one was returned.
            case 25: //artifactory
                if (newBuilding)
                {
                    GM.player.artifactory.UnlockArtifactory(GM);
                }
                else //not a new building - if it is, no need to do the stuff below
                {
                    switch (upgrade.upgradeID)
                    {
                        case 2: //charger
                            GM.player.artifactory.UnlockNextCharger(GM);
                            GM.artifactMgr.SetupOnStartup();
                            specialEffect = "You unlocked a new artifact charger!  " + RandGen.GetExclamation();
                            break;
                        case 3: //storage artifact
                            Artifact discovered = GM.player.artifactory.UnlockNextArtifact(0);
                            if (discovered != null)
                            {
                                GM.PopUpBox("Artifact Discovered", "Through that Artifactory upgrade you found the " + discovered.GetData().name + "!  Go check it out in your artifact collection!", 3, Feature.fortress, "Icons/Artifacts/" + discovered.id, null);
                            }
                            break;
                    }
                }
                break;

            // The first expedition build replaces the expeditions object with a new one. Upgrade 0
            // re-confirms expedition values and upgrade 1 deploys one more team.
            case 30: //expedition
                if (newBuilding)
                {
                    GM.player.expeditions= new Expeditions();
                    GM.player.expeditions.UnlockExpeditionFeature(GM);
                }
                else //not a new building -- note Expeditions is still algood t pull from if it's a new building, but below handles what to do on upgrade
                {
                    switch (upgrade.upgradeID)
                    {
                        case 0:
                            GM.player.expeditions.ConfirmExpeditionValues(GM);
                            break;
                        case 1: //team
                            specialEffect = "You unlocked a new expedition team!  "  + RandGen.GetExclamation();
                            GM.expeditionMgr.DeployNewExpeditionTeam();
                            break;
                        default:
                            break;
                    }
                }
                break;

            case 35: //research lab
                if (newBuilding)
                {
                    GM.player.researchLab.UnlockResearchLab(GM);
                }
                else //not a new building
                {
                    // Research lab upgrade 3 unlocks research by cumulative level checks. Level 1
                    // unlocks one project, each higher level adds one more, and level 5 unlocks
                    // all five.
                    if (upgrade.upgradeID == 3)
                    {
                        if (upgrade.level >= 1)
                            GM.player.researchLab.UnlockResearch(24, GM, false); //beastiary storage
                        if (upgrade.level >= 2)
                            GM.player.researchLab.UnlockResearch(25, GM, false); // xp per kill
                        if (upgrade.level >= 3)
                            GM.player.researchLab.UnlockResearch(39, GM, false); // infinty fragment cap increase
                        if (upgrade.level >= 4)
                            GM.player.researchLab.UnlockResearch(41, GM, false); //outside resource usage
                        if (upgrade.level >= 5)
                            GM.player.researchLab.UnlockResearch(40, GM, false); //rolling overkill

                        specialEffect = "You unlocked a new research!  " + RandGen.GetExclamation();
                    }
                }
                break;

            // The first build unlocks blessings. Upgrade 2 gives rewards at levels 3, 5, 6, 7, 9
            // and 10, and other levels set no message. The blessing manager setup reruns after any
            // later blessings build.
            case 40: //blessings
                if (newBuilding)
                {
                    GM.player.blessings.UnlockBlessings(GM);
                }
                else
                {
                    if (upgrade.upgradeID == 1) //new slot
                    {
                        specialEffect = "You unlocked a new blessing slot!  " + RandGen.GetExclamation();
                    }
                    else if (upgrade.upgradeID == 2) //milestone
                    {
                        if (upgrade.level == 3)
                        {
                            GM.player.Unlock(Unlocks.autoBlessingRenew);
                            specialEffect = "You unlocked the ability to auto renew blessings!  " + RandGen.GetExclamation();
                        }
                        else if (upgrade.level == 5)
                        {
                            GM.player.GainResource(ResourceType.mullets6, 100, GM, false, false, false);
                            specialEffect = "The OMEGA Mullet gave you 100 Dragon Mullets for your devotion!  " + RandGen.GetExclamation();
                        }
                        else if (upgrade.level == 6)
                        {
                            specialEffect = "You now have another option for offerings!  " + RandGen.GetExclamation();
                        }
                        else if (upgrade.level == 7)
                        {
                            GM.player.blacksmith.UnlockCraftRecipe(8105, GM, false);
                            specialEffect = "You unlocked a new crafting recipe!  " + RandGen.GetExclamation();
                        }
                        else if (upgrade.level == 9)
                        {
                            Artifact artifact = GM.player.artifactory.UnlockNextArtifact(0);
                            specialEffect = "You unlocked the new artifact, " + artifact.GetData().name + "!  " + RandGen.GetExclamation();
                        }
                        else if (upgrade.level == 10)
                        {
                            GM.player.researchLab.UnlockResearch(34, GM, false);
                            specialEffect = "You unlocked a research project!  " + RandGen.GetExclamation();
                        }
                    }

                    GM.blessingMgr.SetUpOnStartUp();
                }
                break;

            // Library upgrade 1 unlocks two books each time it completes.
            case 45: //library
                if (newBuilding)
                {
                    GM.player.library.UnlockLibrary(GM);
                }
                else
                {
                    if (upgrade.upgradeID == 1) //expansion
                    {
                        GM.player.library.UnlockNextBook(GM, 0, false);
                        GM.player.library.UnlockNextBook(GM, 0, false);
                        specialEffect = "You unlocked 2 new books!  " + RandGen.GetExclamation();
                    }
                }
                break;

            // Garden, dojo and reliquary follow one pattern: the first build unlocks the feature,
            // and upgrade 1 adds one garden plot, training item or relic.
            case 48: //botanical garden
                if (newBuilding)
                {
                    GM.player.garden.UnlockGarden(GM);
                }
                else
                {
                    if (upgrade.upgradeID == 1) //expansion
                    {
                        GM.player.garden.UnlockNextPlot(GM);
                        specialEffect = "You unlocked a new garden plot!  " + RandGen.GetExclamation();
                    }
                }
                break;

            case 49: //dojo
                if (newBuilding)
                {
                    GM.dojoMgr.InitializeDojo();
                }
                else
                {
                    if (upgrade.upgradeID == 1)
                    {
                        GM.player.dojo.UnlockNextTrainingItem(GM, false);
                    }
                }
                break;

            case 50: //reliquary
                if (newBuilding)
                {
                    GM.relicMgr.UnlockReliquary();
                }
                else
                {
                    if (upgrade.upgradeID == 1)
                    {
                        GM.player.reliquary.UnlockRelic(0);
                    }
                }
                break;

            case 51: //marketplace
                if (newBuilding)
                {
                    GM.marketplaceMgr.UnlockMarket();
                }
                break;

            case 52: 
                if (newBuilding)
                {
                    GM.computingMgr.UnlockComputing();
                }
                break;
            
            // The office recomputes max heroes and repopulates hero slots on its first build and
            // on upgrade 0.
            case 55: //Office
                if (newBuilding || upgrade.upgradeID == 0)
                {
                    GM.heroMgr.CalculateMaxHeroes();
                    GM.heroMgr.RepopulateHeroSlots();
                }
                break;

            // Each inventory upgrade refreshes its matching capacity. Upgrade 0 sets stack sizes,
            // 1 resource caps, 2 equipment slots, 3 bag slots, and 4 consumable and material
            // slots. Stack tooltips refresh after any inventory build other than the first.
            case 60: //Inventory
                if (!newBuilding)
                {
                    switch (upgrade.upgradeID)
                    {
                        case 0: //stack size
                            GM.player.inv.CalculateMaxStackSizes(GM);
                            break;

                        case 1: //resource Caps
                            GM.UpdateResourceCaps();
                            break;

                        case 2: //equipment space
                            GM.player.inv.ConfirmItemSlots(GM, true, false, false, false);
                            break;

                        case 3: //bag space
                            GM.player.inv.ConfirmItemSlots(GM, false, false, true, false);
                            break;

                        case 4: //matts and cons space
                            GM.player.inv.ConfirmItemSlots(GM, false, true, false, true);
                            break;

                        default:
                            break;
                    }
                    GM.inventoryMgr.UpdateStackTooltips();
                }
                break;

            // The proving ground's first build unlocks the skill loadout research and sets up
            // skills. Upgrade 1 repopulates combat helpers.
            case 65: // proving Ground
                if (newBuilding)
                {
                    GM.player.researchLab.UnlockResearch(103, GM, false); //skill loadout
                    GM.skillMgr.SetupOnStartup();
                }
                else
                {
                    if (upgrade.upgradeID == 1)
                    {
                        GM.exploreUI.PopulateCombatHelpers();
                    }
                }
                break;


            // Building 67's first build sets up dungeon diving and unlocks that feature. Building
            // 71's first build unlocks prestige and sets it up.
            case 67:
                if (newBuilding)
                {
                    GM.dungeonDiverMgr.SetupOnStartup();
                    GM.player.GetFeature(Feature.dungeonDiving).Unlock(GM, false);
                }
                break;
                    
            case 71:
                if (newBuilding)
                {
                    GM.player.Unlock(Unlocks.prestige);
                    GM.presitgeMgr.SetupOnStartup();
                }
                break;

            // Building 500 recomputes max workers after any build other than the first.
            case 500: //Limit Break training
                if (!newBuilding)
                {
                    GM.player.fortress.CalculateMaxWorkers(GM);
                }
                break;
        }

        // The popup wording follows the build kind, and the upgrade popup shows the upgrade's
        // image instead of an icon path. The foreman captured before FinishConstruction supplies
        // the name.
        if (newBuilding)
            GM.PopUpBox("Construction Complete", foreman.GetData().name + " has finished initial construction on " + data.buildingName + "!", 2, Feature.fortress, "Icons/UI/Build", null);
        else
        {
            if (upgrade.upgradeID == 5)
            {
                GM.PopUpBox("Renovation Complete", foreman.GetData().name + " has finished the renovation on " + data.buildingName + "!  " + specialEffect, 2, Feature.fortress, "Icons/UI/Prestige", null);
            }
            else
            {
                BuildingUpgradeData dataLabel = data.GetBuildingUpgradeData(upgrade.upgradeID);
                GM.PopUpBox("Upgrade Complete", foreman.GetData().name + " has finished the upgrade on " + data.buildingName + "!  " + specialEffect, 2, Feature.fortress, "", dataLabel.upgradeImage);
            }
                
        }


        // Each completed build grants one particle.
        GM.player.GainResource(ResourceType.particles, 1, GM, false, false, false); //gain 1 particle from building a building

        // The slot is reinitialized at its new level. If the panel is open on this building, it is
        // shown again with the same slot.
        GetBuildingSlot(building.id).InitializeBuilding();
        UpdateBuildCrews();
        UpdateBuildingHintBoxes();
        GM.cheevMgr.CheckCheevProgress(3500, 0);

        if (managePanelOpen && selectedBuilding == building)
            ShowManageBuildingPanel(building, selectedBuildingSlot);
    }

    /// <summary>
    /// Spawns a fading, growing "+N" in the building space box for pendingBuildingSpaceGainAmount,
    /// then zeroes that amount so the effect plays once. The fade starts after a 1.5 s delay and
    /// lasts 2 s; growth runs at rate 0.5 and stops at 3.
    /// </summary>
    public void GenerateEffectPrefab()
    {
        //floating +time or +mullets above the stats box
        Vector3 spawnPos = new Vector3(-20f, 0f, 1f); //these appear to be the only values that work correctly
        GameObject effectNum = Instantiate(buildingSpaceFade, spawnPos, Quaternion.identity);
        effectNum.transform.SetParent(buildingSpaceBox.transform, false);
        Fade effectAnim = effectNum.GetComponent<Fade>();
        effectAnim.fadingText.text = "+" + pendingBuildingSpaceGainAmount.ToString();
        effectAnim.fading = true;
        effectAnim.fadingDelayLeft = 1.5f;
        effectAnim.timeToFade = 2f;

        effectAnim.grow = true;
        effectAnim.growShrinkRate = .5f;
        effectAnim.growStop = 3f;

        pendingBuildingSpaceGainAmount = 0;
    }

    /// <summary>
    /// Builds an upgrade's effect text: the current value and, when withUpgrade is set, a green
    /// "&gt;&gt;" with the next value. Some building and upgrade pairs return early with counts
    /// read from their feature, such as chargers, teams or plots, and show only the current value
    /// at max level. All other pairs fall through to formatting by the data's display type.
    /// </summary>
    public string GenerateUpgradeEffectText(bool withUpgrade, BuildingUpgrade upgrade, BuildingUpgradeData data)
    {
        //the arrow string
        double baseEffAmount = upgrade.effectAmount;
        double upgradeEffAmount;
        string arrow = " <color=green> >> ";
        string colorOff = "</color>";
        string effectText = "";

        switch (selectedBuilding.id)
        {
            default:
                break;

            case 13: //tavern
                switch (upgrade.upgradeID)
                {
                    case 1: //quality
                       // effectAmount holds a Rarity index. At 8 or below the preview shows the
                       // next rarity (3 shows 4); above 8 it shows MAX. This preview does not
                       // check maxLevel.
                       Rarity baseRarity = (Rarity)System.Convert.ToInt32(upgrade.effectAmount);

                        if (withUpgrade)
                        {
                            if ((int)baseRarity <= 8)
                            {
                                Rarity upRarity = (Rarity)System.Convert.ToInt32(upgrade.effectAmount + 1);
                                return baseRarity.ToString() + arrow + upRarity.ToString() + colorOff;
                            }

                            return baseRarity.ToString() + arrow + "MAX" + colorOff;
                        }

                        return baseRarity.ToString();

                    case 2: //Speed
                        // Compares the current refresh time with the one computed for the upgraded
                        // level (argument true).
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                            return DisplayConversions.FormatTime_D_H_M_S(GM.tavern.GetTavernRefreshTime(false), 2);
                        else
                            return DisplayConversions.FormatTime_D_H_M_S(GM.tavern.GetTavernRefreshTime(false), 2) + arrow + DisplayConversions.FormatTime_D_H_M_S(GM.tavern.GetTavernRefreshTime(true), 2) + colorOff;

                    default:
                        break;
                }
                break;

            case 25: //artifactory
                switch (upgrade.upgradeID)
                {
                    case 2: //charger
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.player.artifactory.chargers.Count.ToString("n0");
                        }
                        else
                        {
                            return GM.player.artifactory.chargers.Count.ToString() + arrow + (GM.player.artifactory.chargers.Count + 1).ToString() + colorOff;
                        }

                    case 3: //storage artifact
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.player.artifactory.artifacts.Count.ToString("n0");
                        }
                        else
                        {
                            return GM.player.artifactory.artifacts.Count.ToString() + arrow + (GM.player.artifactory.artifacts.Count + 1).ToString() + colorOff;
                        }

                    default:
                        break;
                }
                break;


            case 30: //expeditions
                switch (upgrade.upgradeID)
                {
                    case 0: //max zen level
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.player.expeditions.numAvailableExpeditions.ToString("n0");
                        }
                        else
                        {
                            return GM.player.expeditions.numAvailableExpeditions.ToString() + arrow + (GM.player.expeditions.numAvailableExpeditions + 1).ToString() + colorOff;
                        }

                    case 1: //max teams
                        int currentCount = GM.player.expeditions.expeditionTeams.Count;
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return currentCount.ToString("n0");
                        }
                        else
                        {
                            return currentCount.ToString() + arrow + (currentCount + 1).ToString() + colorOff;
                        }


                    default:
                        break;
                }
                break;

            case 40: //blessings
                switch (upgrade.upgradeID)
                {
                    case 1: //max slots
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.blessingMgr.blessingCurrentSlots.ToString("n0");
                        }
                        else
                        {
                            return GM.blessingMgr.blessingCurrentSlots.ToString() + arrow + (GM.blessingMgr.blessingCurrentSlots + 1).ToString() + colorOff;
                        }

                    default:
                        break;
                }
                break;

            case 48: //botanical garden
                switch (upgrade.upgradeID)
                {
                    case 1: //max zen level
                        int currentCount = GM.player.garden.gardenPlots.Count;
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return currentCount.ToString("n0");
                        }
                        else
                        {
                            return currentCount.ToString() + arrow + (currentCount + 1).ToString() + colorOff;
                        }

                    default:
                        break;
                }
                break;

            case 49: //dojo
                switch (upgrade.upgradeID)
                {
                    case 1: //max training slots: expand doujo
                        int itemCount = GM.player.dojo.trainingItems.Count;
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return itemCount.ToString("n0");
                        }
                        else
                        {
                            return itemCount.ToString() + arrow + (itemCount + 1).ToString() + colorOff;
                        }

                    default:
                        break;
                }
                break;

            case 50: //reliquary
                switch (upgrade.upgradeID)
                {
                    case 1: //max relic: expand reliquary
                        int relicCount = GM.player.reliquary.relics.Count;
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return relicCount.ToString("n0");
                        }
                        else
                        {
                            return relicCount.ToString() + arrow + (relicCount + 1).ToString() + colorOff;
                        }

                    default:
                        break;
                }
                break;

            case 55:
                switch (upgrade.upgradeID)
                {
                    case 0: //max heroes
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.heroMgr.maxHeroes.ToString("n0");
                        }
                        else
                        {
                            return GM.heroMgr.maxHeroes.ToString() + arrow + (GM.heroMgr.maxHeroes + 1).ToString() + colorOff;
                        }

                    default:
                        break;
                }
                break;

            case 60: //inventory
                switch (upgrade.upgradeID)
                {
                    case 0: //stack size
                        // The current value reads bag, consumable and material stack sizes. The
                        // preview derives all three from one number: consumables at 5× and
                        // materials at 10×, so a next size of 20 previews 20/100/200.
                        string baseStackSize = GM.inventoryMgr.maxBagStackSize.ToString() + "/" + GM.inventoryMgr.maxConsumeStackSize.ToString() + "/" + GM.inventoryMgr.maxMatStackSize.ToString();
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return baseStackSize;
                        }
                        else
                        {
                            int nextUpgStackSize = GM.player.inv.CalculateNextLevelStackSize(GM);
                            return baseStackSize + arrow + nextUpgStackSize.ToString() + "/" + (nextUpgStackSize * 5).ToString() + "/" + (nextUpgStackSize * 10).ToString() + colorOff;
                        }

                    case 1: //resource cap
                        // The current cap is GM.resourceCap. The preview multiplies the next
                        // level's effect by the resource cap global multiplier read with argument
                        // false.
                        double baseResCap = GM.GetGlobalModValue(GlobalModTypes.resourceCap, true, ModType.mult);

                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return DisplayConversions.Display_KMBT(GM.resourceCap);
                        }
                        else
                        {
                            return DisplayConversions.Display_KMBT(GM.resourceCap) + arrow + DisplayConversions.Display_KMBT(upgrade.GetNextLevelEffectAmout(data) * GM.GetGlobalModValue(GlobalModTypes.resourceCap, false, ModType.mult)) + colorOff;
                        }

                    case 2: //equipment space
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.inventoryMgr.invEquipSize.ToString("n0");
                        }
                        else
                        {
                            // Previews add 2 equipment slots, 1 bag slot, 1 consumable slot and 2
                            // material slots per level.
                            return GM.inventoryMgr.invEquipSize.ToString() + arrow + (GM.inventoryMgr.invEquipSize + 2).ToString() + colorOff;
                        }

                    case 3: //backpack space
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.inventoryMgr.invBagSize.ToString("n0");
                        }
                        else
                        {
                            return GM.inventoryMgr.invBagSize.ToString() + arrow + (GM.inventoryMgr.invBagSize + 1).ToString() + colorOff;
                        }

                    case 4: //bag space
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return GM.inventoryMgr.invConsumableSize.ToString() + " | " + GM.inventoryMgr.invMaterialSize.ToString();
                        }
                        else
                        {
                            return GM.inventoryMgr.invConsumableSize.ToString() + " | " + GM.inventoryMgr.invMaterialSize.ToString() + arrow + (GM.inventoryMgr.invConsumableSize + 1).ToString() + " | " + (GM.inventoryMgr.invMaterialSize + 2).ToString() + colorOff;
                        }

                    default:
                        break;
                }
                break;

            case 67: //dungeon descend
                switch (upgrade.upgradeID)
                {
                    case 0: //max divers
                        int currentDiversMax = GM.dungeonDiverMgr.maxDivers;
                        if (!withUpgrade || upgrade.level >= data.maxLevel)
                        {
                            return currentDiversMax.ToString("n0");
                        }
                        else
                        {
                            
                            return currentDiversMax.ToString() + arrow + (currentDiversMax + 1).ToString("n0") + colorOff;
                        }


                    default:
                        break;
                }
                break;
        }

        //if it makes it to here, it is a typical case
        switch (data.upgradeDisplayType)
        {
            // Fallback formatting by display type. percent subtracts 1 first, so 1.25 passes 0.25,
            // while percentChance passes the raw value and reduxPercent passes the inverse, so
            // 1.25 passes 0.8. Times up to 60 show seconds with one decimal; longer times use the
            // days-to-seconds format.
            case UpgradeDisplayType.unknown: //unknown
                effectText = "<shrug>";
                break;
            case UpgradeDisplayType.flat: //flat
                effectText = baseEffAmount.ToString("n0");
                break;
            case UpgradeDisplayType.flatDecimal1: //flat
                effectText = baseEffAmount.ToString("n1");
                break;
            case UpgradeDisplayType.flatDecimal2: //flat
                effectText = baseEffAmount.ToString("n2");
                break;
            case UpgradeDisplayType.percent: //percent
                effectText = DisplayConversions.Percentage(baseEffAmount - 1, 1);
                break;
            case UpgradeDisplayType.percentChance: //percent chance
                effectText = DisplayConversions.Percentage(baseEffAmount, 1);
                break;
            case UpgradeDisplayType.reduxPercent:
                effectText = DisplayConversions.Percentage(1 / baseEffAmount, 1);
                break;
            case UpgradeDisplayType.time: //time
                if (baseEffAmount <= 60)
                    effectText = baseEffAmount.ToString("F1") + "s";
                else
                    effectText = DisplayConversions.FormatTime_D_H_M_S((float)baseEffAmount, 2);
                break;
            // Multiplier precision drops as the value grows: exactly 1 shows "1x", 150 shows
            // "150x", 12.34 shows "12.3x" and 2.5 shows "2.50x".
            case UpgradeDisplayType.xMultiplier: //x multiple
                if (baseEffAmount == 1)
                    effectText = "1x";
                else if (baseEffAmount >= 100)
                    effectText = baseEffAmount.ToString("n0") + "x";
                else if (baseEffAmount >= 10)
                    effectText = baseEffAmount.ToString("n1") + "x";
                else
                    effectText = baseEffAmount.ToString("n2") + "x";
                break;
        }


        if (withUpgrade)
        {
            // The next-level amount follows the same rules. Display types not listed here use
            // FormatImprovementPercentage.
            upgradeEffAmount = upgrade.GetNextLevelEffectAmout(data);
            switch (data.upgradeDisplayType)
            {
                case UpgradeDisplayType.unknown: //unknown
                    effectText = effectText + arrow + "?????" + colorOff;
                    break;

                case UpgradeDisplayType.flat: //flat
                    effectText = effectText + arrow + upgradeEffAmount.ToString("n0") + colorOff;
                    break;

                case UpgradeDisplayType.flatDecimal1: //flat
                    effectText = effectText + arrow + upgradeEffAmount.ToString("n1") + colorOff;
                    break;

                case UpgradeDisplayType.flatDecimal2: //flat
                    effectText = effectText + arrow + upgradeEffAmount.ToString("n2") + colorOff;
                    break;

                case UpgradeDisplayType.percent: //percent
                    effectText = effectText + arrow + DisplayConversions.Percentage(upgradeEffAmount - 1, 1) + colorOff;
                    break;

                case UpgradeDisplayType.percentChance: //percent chance
                    effectText = effectText + arrow + DisplayConversions.Percentage(upgradeEffAmount, 1) + colorOff;
                    break;

                case UpgradeDisplayType.reduxPercent:
                    effectText = effectText + arrow + DisplayConversions.Percentage(1 / upgradeEffAmount, 1) + colorOff;
                    break;

                case UpgradeDisplayType.time: //time
                    if (upgradeEffAmount <= 60)
                        effectText = effectText + arrow + upgradeEffAmount.ToString("F1") + colorOff;
                    else
                        effectText = effectText + arrow + DisplayConversions.FormatTime_D_H_M_S((float)upgradeEffAmount, 2) + colorOff;
                    break;

                case UpgradeDisplayType.xMultiplier: //x multiple
                    string xEffstr;
                    if (upgradeEffAmount == 1)
                        xEffstr = "1x";
                    else if (upgradeEffAmount >= 100)
                        xEffstr = upgradeEffAmount.ToString("n0") + "x";
                    else if (upgradeEffAmount >= 10)
                        xEffstr = upgradeEffAmount.ToString("n1") + "x";
                    else
                        xEffstr = upgradeEffAmount.ToString("n2") + "x";

                    effectText = effectText + arrow + xEffstr + colorOff;

                    break;

                default:
                    effectText = effectText + arrow + DisplayConversions.FormatImprovementPercentage(upgradeEffAmount) + colorOff;
                    break;
            }
        }
        return effectText;
    }

    /// <summary>
    /// Returns the data of the slot whose buildingId matches. When no slot matches, Find returns
    /// null and reading .data throws a NullReferenceException.
    /// </summary>
    public BuildingData GetBuildingData(int id)
    {
        BuildingSlot slot = buildingSlots.Find(slotToBeFound => slotToBeFound.buildingId.Equals(id));
        return slot.data;
    }

    /// <summary>
    /// Returns the matching slot, or null when no slot has that id.
    /// </summary>
    public BuildingSlot GetBuildingSlot(int buildingID)
    {
        return buildingSlots.Find(slot => slot.buildingId.Equals(buildingID));
    }

    /// <summary>
    /// Counts buildings whose upgrade 5 exists and is at level 5.
    /// </summary>
    public int GetNumberOf5StarBuildings()
    {
        int i = 0;
        foreach (Building building in GM.player.fortress.buildings)
        {
            if (building.GetBuildingUpgrade(5) != null)
                if (building.GetBuildingUpgrade(5).level == 5)
                    i++;
        }

        return i;
    }

    /// <summary>
    /// Picks uniformly among buildings with an active build, or returns null when none is building.
    /// Random.Range with ints excludes its upper bound, so the index runs from 0 to count − 1.
    /// </summary>
    public Building GetRandomUpgradingBuilding()
    {
        List<Building> upgBuildings = new List<Building>();

        foreach (Building building in GM.player.fortress.buildings)
        {
            if (building.currentlyUpgrading >= 0)
                upgBuildings.Add(building);
        }

        int i = upgBuildings.Count;
        if (i > 0)
            return upgBuildings[UnityEngine.Random.Range(0, i)];
        else
            return null;
    }

    /// <summary>
    /// Adds the fortress feature's assigned workers to every building's assigned workers.
    /// </summary>
    public int GetTotalFortressWorkers()
    {
        int count = fortressFeature.assignedWorkers;

        foreach (Building building in GM.player.fortress.buildings)
        {
            count += building.workersAssigned;
        }

        return count;
    }

    /// <summary>
    /// Shows the go-to-feature button with a label for buildings that open another tab, and hides
    /// it for all others. GoToFeatureButtonPressed maps the same ids to tabs, so changes must be
    /// made in both.
    /// </summary>
    public void GoToFeatureButtonFormatting()
    {
        switch (selectedBuilding.id)
        {
            case 13: //tavern
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Enter Tavern";
                break;

            case 15: //portal room
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Visit Portal Room";
                break;

            case 20: //blacksmith
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Visit Blacksmith";
                break;

            case 25: //artifactory
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Check Artifacts";
                break;

            case 30: //expedition
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "View Expeditions";
                break;

            case 35: //Research Lab
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Enter Research Lab";
                break;

            case 40: //blessings
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Check Blessings";
                break;

            case 45: //library
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Visit Library";
                break;

            case 48: //botanical garden
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Visit Garden";
                break;

            case 49: //dojo
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Enter Doughjough";
                break;

            case 51: //Marketplace
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Meander to Market";
                break;

            case 52: //Computing
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Visit Help Desk";
                break;

            case 67: // dungeon division
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Descend into Den";
                break;

            case 71: //prestige
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Remulletate Heroes";
                break;

            case 75:
                goToFeatureButton.gameObject.SetActive(true);
                goToFeatureText.text = "Climb Mystic Tower";
                break;

            default:
                goToFeatureButton.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Switches to the tab linked to the selected building. Building 71 also opens the prestige
    /// section of hero details, and ids without a tab do nothing.
    /// </summary>
    public void GoToFeatureButtonPressed()
    {
        switch (selectedBuilding.id)
        {
            case 13: //tavern
                GM.ChangeTabs(GM.tavernGroup);
                break;
            case 15: //portal room
                GM.ChangeTabs(GM.portalRoomGroup);
                break;
            case 20: //blacksmith
                GM.ChangeTabs(GM.blacksmithGroup);
                break;
            case 25: //artifactory
                GM.ChangeTabs(GM.artifactsGroup);
                break;
            case 30: //expedtions
                GM.ChangeTabs(GM.expeditionGroup);
                break;
            case 35: //research lab
                GM.ChangeTabs(GM.researchGroup);
                break;
            case 40: //blessings
                GM.ChangeTabs(GM.blessingsGroup);
                break;
            case 45: //library
                GM.ChangeTabs(GM.libraryGroup);
                break;
            case 48: //Garden
                GM.ChangeTabs(GM.gardenGroup);
                break;
            case 49: //Dojo
                GM.ChangeTabs(GM.dojoGroup);
                break;

            case 51: //Marketplace
                GM.ChangeTabs(GM.marketplaceGroup);
                break;

            case 52: //Computing
                GM.ChangeTabs(GM.computingGroup);
                break;

            case 67: // dungeon divers
                GM.ChangeTabs(GM.dungeonDiveGroup);
                break;

            case 71: //prestige
                GM.ChangeTabs(GM.heroesGroup);
                GM.heroMgr.SwitchHeroDetailsPanel("prestige");
                break;

            case 75: //tower climb
                GM.ChangeTabs(GM.towerGroup);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Hides the foreman panel and marks foreman details as not showing.
    /// </summary>
    public void HideForemanPanel()
    {
        GM.TabSwitcher(foremenPanel, false, false);
        GM.foremanMgr.detailsShowing = false;
    }

    /// <summary>
    /// Closing also pauses the construction animation and resets currentSelectedUpgrade to -1.
    /// </summary>
    public void HideManageBuildingPanel()
    {
        managePanelOpen = false;
        GM.TabSwitcher(manageBuildingPanel, false, false);
        underConstAnimation.Pause();
        currentSelectedUpgrade = -1;
    }

    public void HideResourceCapPanel()
    {
        CustomFunx.HideObject(resourceCapPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    public void HideUpgradePointBuyPanel()
    {
        CustomFunx.HideObject(buyUpgradePointsPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        fortressUpgradesLabel.text = "Fortress Upgrades";
    }

    /// <summary>
    /// Calls LoadUpgrade on every cached grid node.
    /// </summary>
    public void LoadUpgradeNodes()
    {
        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            node.LoadUpgrade();
        }
    }

    /// <summary>
    /// Buys upgrade point option which: checks the cost, spends it, records the purchase, then
    /// refreshes prices and available points. When the cost is unaffordable, only a rejection popup
    /// appears.
    /// </summary>
    public void PurchaseUpgradePoint(int which)
    {
        Resource cost = GM.player.fortress.GetUpgradePointCost(which);

        if (GM.player.CanAffordResource(cost))
        {
            GM.player.SpendResource(cost.type, cost.amount);
            GM.player.fortress.BuyUpgradePoint(which);
            GM.PopUpBox("Upgrade Point Acquired", "You bought a fortress upgrade point!  " + RandGen.GetCongrats(), 1, Feature.fortress, "Icons/UI/exclamation", null);
            UpdateUpgradePointPurchases();
            UpdateUpgradePoints();
        }
        else
        {
            GM.PopUpBox("You Can't Afford That!", RandGen.GetRejection(), 3, Feature.fortress, "Icons/UI/exclamation", null);
        }
    }

    public void RandomFortressName()
    {
        GM.player.fortress.fortressName = RandGen.GetRandomFortressName();
        fortressNameText.text = GM.player.fortress.fortressName;
    }

    /// <summary>
    /// Resets the grid, then refreshes bonuses, space and the worker header, since UpdateBonuses
    /// reads grid values. overlayOpen is set false first, so ToggleFeatureOverlay takes its open
    /// branch: the overlay is shown with fresh values and ends marked open.
    /// </summary>
    public void ResetUpgradeGrid()
    {
        GM.player.fortress.ResetUpgrades();
        UpdateBonuses();
        UpdateBuildingSpace();
        GM.headerMgr.UpdateWorkerHeaderText();
        LoadUpgradeNodes();
        overlayOpen = false;
        ToggleFeatureOverlay();
        GM.PopUpMessage("Your Fortress upgrade grid has been reset!");
    }

    /// <summary>
    /// Sets every production entry of the selected building to one tier. The slot then recomputes
    /// production and the panel is redrawn.
    /// </summary>
    public void SetAllProduction(int tier)
    {

        for (int slotID = 0; slotID < selectedBuilding.currentlyProducing.Count; slotID++)
        {
            selectedBuilding.currentlyProducing[slotID] = tier;
        }

        GetBuildingSlot(selectedBuilding.id).UpdateProductionValues();
        UpdateProductionPanel();
    }

    /// <summary>
    /// Maps "second", "minute", "hour" or "day" to a display rate; any other string falls back to
    /// per second. The choice is saved on the fortress, the rate buttons are restyled, and each
    /// slot redraws its numbers.
    /// </summary>
    public void SetProductionDisplay(string setting)
    {
        TimePerSettings newSetting = TimePerSettings.perSecond;
        switch (setting)
        {
            case "second":
                newSetting = TimePerSettings.perSecond;
                break;
            case "minute":
                newSetting = TimePerSettings.perMinute;
                break;
            case "hour":
                newSetting = TimePerSettings.perHour;
                break;
            case "day":
                newSetting = TimePerSettings.perDay;
                break;
        }
        GM.player.fortress.SetTimePerSetting(newSetting);
        UpdateProductionDisplayColors();

        foreach (BuildingSlot slot in buildingSlots)
        {
            slot.UpdateProductionDisplayNumbers();
        }

    
    
    }

    /// <summary>
    /// The active rate's button is disabled and the other three are enabled.
    /// </summary>
    public void UpdateProductionDisplayColors()
    {
        if (GM.player.fortress.timerPerSetting == TimePerSettings.perSecond)
            perSecond.interactable = false;
        else
            perSecond.interactable = true;
        
        if (GM.player.fortress.timerPerSetting == TimePerSettings.perMinute)
            perMinute.interactable = false;
        else
            perMinute.interactable = true;
        
        if (GM.player.fortress.timerPerSetting == TimePerSettings.perHour)
            perHour.interactable = false;
        else
            perHour.interactable = true;
        
        if (GM.player.fortress.timerPerSetting == TimePerSettings.perDay)
            perDay.interactable = false;
        else
            perDay.interactable = true;
    }

    /// <summary>
    /// While a map is active this only shows a popup. Otherwise it switches to the explore tab,
    /// sets its window display and opens the tunnels list.
    /// </summary>
    public void ShowClearTunnelsWindow()
    {
        if (GM.adventureMgr.InMap())
        {
            GM.PopUpBox("Cannot Start a Tunnel", "You can't start clearing tunnels while already in a map.  Exit the current map then click the tunnels button at the bottom of the map selection window", 3, Feature.adventure, "Icons/UI/exclamation", null);
            return;
        }

        GM.ChangeTabs(GM.exploreGroup);
        GM.adventureMgr.SetWindowDisplay();
        GM.mapSelectionMgr.SwitchToTunnels();
    }

    /// <summary>
    /// For tiers 0 to 5 of a family, shows a box only for types ever gained, labelled with that
    /// type's first global mod multiplier. mullets5 and mullets6 are skipped in the loop, and the
    /// mullet family then has boxes 4 and 5 forced hidden. imageBoxes therefore needs at least six
    /// entries.
    /// </summary>
    public void ShowFeatureResourceBox(ResourceBasicType basicType, Image[] imageBoxes)
    {
        for (int i = 0; i < 6; i++)
        {
            ResourceType curType = CustomFunx.GetResourceTypeTier(basicType, i);
            if (curType != ResourceType.mullets5 && curType != ResourceType.mullets6)
            {
                if (GM.player.GetResource(curType).GetGainedAllTime() > 0)
                {
                    imageBoxes[i].gameObject.SetActive(true);
                    imageBoxes[i].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Xmult(GM.GetGlobalModValue(CustomFunx.GetResourceGlobalMods(curType)[0], true, ModType.mult), 2);
                }
                else
                    imageBoxes[i].gameObject.SetActive(false);
            }
        }
        if (basicType == ResourceBasicType.mullets)
        {
            imageBoxes[4].gameObject.SetActive(false);
            imageBoxes[5].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the details of foremanId, switching to the fortress tab first if needed, and clears
    /// the unread new-foreman alert. Hint 10 appears once.
    /// </summary>
    public void ShowFormanPanel(int foremanId)
    {
        Hint hint = GM.player.GetHint(10); // building foreman of your own
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -222, 141, "Here are this foreman's stats.  Hover over the info icon to learn more about what they mean.", "Look\nHere", 60);
            hint.CompleteHint();
        }

        if (GM.currentTab != GM.fortressGroup)
            GM.ChangeTabs(GM.fortressGroup);

        GM.TabSwitcher(foremenPanel, true, false);
        GM.foremanMgr.ShowForemanDetails(foremanId);
        GM.foremanMgr.detailsShowing = true;
        GM.fortressMgr.fortressFeature.ClearAlert((int)FortressAlerts.newForemanUnread);
    }

    //brings up upgrade box
    public void ShowManageBuildingPanel(Building building, BuildingSlot slot)
    {
        // Sets managePanelOpen, which Update checks before refreshing the construction bar. A busy
        // selected foreman is swapped for an idle one when available. After setting the selection
        // fields, the panel is drawn in one of two shapes: unbuilt shows question marks and the
        // first-build cost, built shows level, workers and upgrades. Both end by drawing the right
        // side with id 19, which matches no slot, so no cost section or preview arrows appear.
        managePanelOpen = true;

        Hint hint = GM.player.GetHint(2); // finish cooksonian kitchen
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.down, -350, 223, "Once it is built, this box will show you what a building does", "Look\nHere", 24);
            hint.CompleteHint();
        }

        GM.TabSwitcher(manageBuildingPanel, true, false);
        Sprite questionMark = Resources.Load<Sprite>("Icons/UI/questionMark");

        if (selectedForeman.foremanMode != ForemanMode.Training)
        {
            Foreman foreman = GM.foremanMgr.GetIdleForeman();
            if (foreman != null)
            {
                selectedForeman = foreman;

                constrForemanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/" +
                                                        "foreman" + selectedForeman.id);
                GM.tooltipPopup.tooltips[constrForemanImage.name] = "Build this with " + selectedForeman.GetData().name + "\n\nClick this image to change which foreman to build this with";
            }
        }

        //top of the window - section 1
        selectedBuildingSlot = slot;
        selectedBuilding = building;
        selectedBuildingData = GetBuildingData(building.id);

        buildingDetailsName.text = selectedBuildingData.buildingName;
        buildingDetailsDesc.text = selectedBuildingData.buildingDesc;

        buildingBackgroundImage.sprite = Resources.Load<Sprite>("Icons/buildings/" + building.id);

        // A queued build for this building shows the queuing foreman's portrait.
        int fID = AlreadyInQueue(selectedBuilding.id);
        if (fID >= 0)
        {
            queuedBuildForemanImage.gameObject.SetActive(true);
            queuedBuildForemanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/foreman" + fID);
        }
        else
            queuedBuildForemanImage.gameObject.SetActive(false);


        UpdateProductionPanel();

        //make construction bar visible if it is not built yet
        if (selectedBuilding.buildTimeToGo > 0)
            UpdateConstructionBar();

        // section 2

        //built
        if (selectedBuilding.level < 1)
        {
            buildingLevelText.text = "0";
            buildingBackgroundImage.color = new Color(0.15f, 0.15f, 0.15f, 1);
            goToFeatureButton.gameObject.SetActive(false);
            BuildingWorkerInfoBox.gameObject.SetActive(false);
            statusMessageText.gameObject.SetActive(false);


            // Up to five effect icons become question marks, one for each upgrade the building
            // defines. Any of the five beyond that count are hidden. Producers then turn slots 2
            // and 3 into the "Produceable resources" caption.
            for (int i = 0; i < selectedBuildingData.buildingUpgradeData.Count; i++)
            {
                if (i < 5)
                {
                    CustomFunx.ShowObject(upgradeEffectImage[i].gameObject, 0f, false);
                    upgradeEffectImage[i].color = Color.white;

                    upgradeEffectImage[i].sprite = questionMark;
                    upgradeEffectText[i].text = "???";
                    GM.tooltipPopup.tooltips[upgradeEffectImage[i].name] = "Construct the building to discover this";
                }
            }

            for (int i = selectedBuildingData.buildingUpgradeData.Count; i < 5; i++)
            {
                CustomFunx.HideObject(upgradeEffectImage[i].gameObject, 0f, false);
                upgradeEffectText[i].text = "";
                GM.tooltipPopup.tooltips[upgradeEffectImage[i].name] = "";
            }

            if (selectedBuildingData.buildingType == BuildingType.Producer)
            {
                upgradeEffectImage[2].color = Color.clear;
                upgradeEffectText[2].text = "Produceable resources";
                upgradeEffectImage[3].color = Color.clear;
                upgradeEffectText[3].text = "";
            }

            producerIconBox.gameObject.SetActive(false);

            upgradeButtonBox.SetActive(false);

            // When no build is running, the first construction is priced as upgrade 5 at level 1.
            // It becomes the selection that ConstructButtonPressed uses. Its time is divided by
            // the new-build speed bonus with newConstr true, as if it started now.
            if (selectedBuilding.currentlyUpgrading < 0) //show upgrade for initial construction but don't offer an upgrade choice
            {
                selectedUpgradeCost = selectedBuildingData.GetUpgradeCost(5, 1);
                selectedBuildingUpgrade = selectedBuilding.GetBuildingUpgrade(5);
                selectedBuildingUpgradeData = selectedBuildingData.GetBuildingUpgradeData(5);

                CustomFunx.ShowObject(upgradeResourcesPanel, 0f, false);
                constructionTextLabel.SetActive(true);
                //no button needed for building the first time, as it defaults to level 1
                UpdateConstructionButton();
                timeToCompleteText.gameObject.SetActive(true);

                timeToCompleteText.text = DisplayConversions.FormatTime_D_H_M_S(selectedUpgradeCost.timeToComplete / (float)GetConstructionSpeedBonus(selectedForeman, 0, true), 2);
                statusMessageText.gameObject.SetActive(false);
            }
        }
        else //building already built
        {
            buildingLevelText.text = selectedBuilding.BuildingLevel().ToString();
            buildingBackgroundImage.color = new Color(.7f, .7f, .7f, 1);

            GoToFeatureButtonFormatting();

            // Producers show the worker controls and a note about reduced output during
            // construction. Other buildings hide both.
            if (selectedBuildingData.buildingType == BuildingType.Producer)
            {
                statusMessageText.gameObject.SetActive(true);
                statusMessageText.GetComponent<TextMeshProUGUI>().text = "Note: This building will only produce at 50% while under construction";
                BuildingWorkerInfoBox.gameObject.SetActive(true);
                buildingWorkerText.text = building.workersAssigned.ToString("n0");

            }
            else
            {
                statusMessageText.gameObject.SetActive(false);
                BuildingWorkerInfoBox.gameObject.SetActive(false);
            }

                

            upgradeButtonBox.SetActive(true);
            constructionTextLabel.SetActive(false);
            timeToCompleteText.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);
            upgradeNameText.text = "";
            upgradeDescText.text = "";

            // Producers and other buildings make the same left-side call.
            if (selectedBuildingData.buildingType == BuildingType.Producer)
            {
                UpdateLeftSideManageBuildingPanel(false, 19);
            }
            else
            {
                UpdateLeftSideManageBuildingPanel(false, 19);
            }



            CustomFunx.HideObject(upgradeResourcesPanel, 0f, false);
        }
        // The right side is drawn last, and then the max level label is hidden.
        UpdateRightSideManageBuildingPanel(false, 19);

        CustomFunx.HideObject(maxLevelLabel.gameObject, 0f, false);
    }

    /// <summary>
    /// Refreshes caps first so GM.resourceCap is current, then writes each family's caps. Text i
    /// lines up with type i of the family list, so each cap box needs as many TMP_Text children as
    /// its family has types. A cap turns orange once the amount reaches it, and mullets5 and
    /// mullets6 show "N/A".
    /// </summary>
    public void ShowResourceCapPanel()
    {
        CustomFunx.ShowObject(resourceCapPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        GM.UpdateResourceCaps();

        List<ResourceType> mulletTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.mullets);
        int i = 0;
        foreach (ResourceType type in mulletTypes)
        {
            if (type == ResourceType.mullets5 || type == ResourceType.mullets6)
                mulletCapText[i].text = "N/A";
            else
            {
                Resource mullets = GM.player.GetResource(type);
                mulletCapText[i].text = DisplayConversions.Display_KMBT(mullets.GetCap(GM.resourceCap));
                if (mullets.amount >= mullets.cap)
                    mulletCapText[i].color = Color.orange;
                else
                    mulletCapText[i].color = Color.white;
            }
            i++;
        }

        i = 0;
        List<ResourceType> foundTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.wood);
        foreach (ResourceType type in foundTypes)
        {
            Resource found = GM.player.GetResource(type);
            woodCapText[i].text = DisplayConversions.Display_KMBT(found.GetCap(GM.resourceCap));
            if (found.amount >= found.cap)
                woodCapText[i].color = Color.orange;
            else
                woodCapText[i].color = Color.white;
            i++;
        }

        i = 0;
        foundTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.ore);
        foreach (ResourceType type in foundTypes)
        {
            Resource found = GM.player.GetResource(type);
            oreCapText[i].text = DisplayConversions.Display_KMBT(found.GetCap(GM.resourceCap));
            if (found.amount >= found.cap)
                oreCapText[i].color = Color.orange;
            else
                oreCapText[i].color = Color.white;
            i++;
        }

        i = 0;
        foundTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.ooze);
        foreach (ResourceType type in foundTypes)
        {
            Resource found = GM.player.GetResource(type);
            oozeCapText[i].text = DisplayConversions.Display_KMBT(found.GetCap(GM.resourceCap));
            if (found.amount >= found.cap)
                oozeCapText[i].color = Color.orange;
            else
                oozeCapText[i].color = Color.white;
            i++;
        }

        i = 0;
        foundTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.gems);
        foreach (ResourceType type in foundTypes)
        {
            Resource found = GM.player.GetResource(type);
            gemsCapText[i].text = DisplayConversions.Display_KMBT(found.GetCap(GM.resourceCap));
            if (found.amount >= found.cap)
                gemsCapText[i].color = Color.orange;
            else
                gemsCapText[i].color = Color.white;
            i++;
        }

        i = 0;
        foundTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.runestones);
        foreach (ResourceType type in foundTypes)
        {
            Resource found = GM.player.GetResource(type);
            runestoneCapText[i].text = DisplayConversions.Display_KMBT(found.GetCap(GM.resourceCap));
            if (found.amount >= found.cap)
                runestoneCapText[i].color = Color.orange;
            else
                runestoneCapText[i].color = Color.white;
            i++;
        }

        i = 0;
        foundTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.blueprints);
        foreach (ResourceType type in foundTypes)
        {
            Resource found = GM.player.GetResource(type);
            printsCapText[i].text = DisplayConversions.Display_KMBT(found.GetCap(GM.resourceCap));
            if (found.amount >= found.cap)
                printsCapText[i].color = Color.orange;
            else
                printsCapText[i].color = Color.white;
            i++;
        }

        i = 0;
        foundTypes = CustomFunx.GetResourceTypeList(ResourceBasicType.turds);
        foreach (ResourceType type in foundTypes)
        {
            Resource found = GM.player.GetResource(type);
            turdsCapText[i].text = DisplayConversions.Display_KMBT(found.GetCap(GM.resourceCap));
            if (found.amount >= found.cap)
                turdsCapText[i].color = Color.orange;
            else
                turdsCapText[i].color = Color.white;
            i++;
        }


    }

    /// <summary>
    /// Stores the node for ConfirmAction and shows its image, name and description in the
    /// confirmation panel.
    /// </summary>
    public void ShowUpgradeConfirmationBox(FeatureUpgradeNode node)
    {
        GM.TabSwitcher(confirmationPanel, true, false);
        selectedUpgNode = node;
        confirmationImage.sprite = node.upgradeImage.sprite;
        confirmationText.text = "Confirm upgrading\n\n<smallcaps>" + node.data.name + "</smallcaps>\n(" + node.data.desc + ")?";
    }

    /// <summary>
    /// Opens the purchase panel, retitles the label and prices each option.
    /// HideUpgradePointBuyPanel restores the title.
    /// </summary>
    public void ShowUpgradePointPurchasePanel()
    {
        CustomFunx.ShowObject(buyUpgradePointsPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        fortressUpgradesLabel.text = "Buy Upgrade Points";
        UpdateUpgradePointPurchases();
    }

    /// <summary>
    /// Takes the selected upgrade's costs with the same divisor rule as DisplayResourceCostBoxes:
    /// build kind times the foreman's reduceCost value. Particle costs are skipped.
    /// </summary>
    public void SpendResourcesAndItemsOnBuilding()
    {
        

        double buildEffMult;
        if (selectedBuilding.level <= 0)
            buildEffMult = newBuildEffBonus;
        else
        {
            if (selectedBuildingUpgrade.upgradeID == 5)
                buildEffMult = renovateBuildEffBonus;
            else
                buildEffMult = upgradeBuildEffBonus;

        }

        buildEffMult *= selectedForeman.GetUpgradeValue(UpgradeEffect.reduceCost);

        //spend resource costs
        foreach (ResourceCost badCost in selectedUpgradeCost.resourceCost)
        {
            if (badCost.type != ResourceType.particles) // this is applied in FinishConstruction
            {
                // Resources are not rounded, only held at a minimum of 1. A cost of 10 with a
                // reduction of 4 spends 2.5.
                double amountToSpend = badCost.amount / CustomFunx.ResourceCostReductionByType(buildEffMult, badCost.type);
                if (amountToSpend < 1)
                    amountToSpend = 1;
                GM.player.SpendResource(badCost.type, amountToSpend);
            }
        }
        //spend item costs
        foreach (Item badItem in selectedUpgradeCost.itemCost)
        {
            // Items round up and spend at least 1. Five items with a divisor of 2 give 2.5, which
            // spends 3.
            int itemToSpend = System.Convert.ToInt32(System.Math.Ceiling(badItem.quantity / buildEffMult));
            if (itemToSpend < 1)
                itemToSpend = 1;

            // An equipment cost removes one matching piece, found by id and rarity. Consumables
            // and materials are destroyed in the computed amount.
            if (badItem.GetData().type == ItemType.equipment)
            {
                Equipment equipmentCost = GM.inventoryMgr.GetEquipmentFromInventory(badItem.id, badItem.ConvertToEquipment().rarity);
                GM.player.inv.equipment.Remove(equipmentCost);
            }
            else if (badItem.GetData().type == ItemType.consumable)
                GM.inventoryMgr.DestroyConsumable(badItem.id, itemToSpend, Feature.fortress);
            else
                GM.inventoryMgr.DestroyMaterial(badItem.id, itemToSpend, Feature.fortress);

        }
    }

    /// <summary>
    /// Starts a foreman's next queued build and returns leftover progress. It returns 0 without
    /// starting anything if queued builds are locked or the queue is empty. Excess above 1 is
    /// applied to the new build, capped by the time the build needs. With 100 left at speed 2 the
    /// build needs 50: excess 30 is all applied and 0 returned, while excess 80 applies 50 and
    /// returns 30. The popup appears only when less than 1 remains.
    /// </summary>
    public float StartConstructionFromQueue(Foreman foreman, float excessProgress)
    {
        if (!GM.player.IsUnlocked(Unlocks.queuedBuilds))
            return 0f;

        if (foreman.queuedBuilds.Count == 0)
            return 0f;

        QueuedBuild build = foreman.StartBuildingFromQueue();
        BuildingSlot slot = GetBuildingSlot(build.buildingID);
        BuildingUpgrade upgrade = slot.building.GetBuildingUpgrade(build.upgradeID);
        BuildingUpgradeData data = slot.data.GetBuildingUpgradeData(build.upgradeID);

        foreman.StartBuilding(slot.building.id);
        slot.building.StartConstruction(foreman, slot, data, upgrade);
        slot.SetAsUnderConstruction();

        if (excessProgress > 1f)
        {
            float time = slot.building.buildTimeToGo / slot.UpdateBuildingSpeed();
            if (time > excessProgress) //this process can eat the whole pie, and the excess, so we don't need to worry about the modulus operator here
            {
                slot.MakeBuildingConstructionProgress(excessProgress);
                excessProgress = 0;
            }
            else
            {
                slot.MakeBuildingConstructionProgress(time);
                excessProgress -= time;
            }
        }
        if (excessProgress < 1f)
            GM.PopUpBox("Construction Commenced", foreman.GetData().name + " has started construction on " + slot.data.buildingName + " from their queue", 1, Feature.fortress, "Icons/UI/exclamation", null);

        UpdateBuildCrews();

        return excessProgress;
    }

    /// <summary>
    /// Does nothing if the supercharge cost is unaffordable. Otherwise it spends that many
    /// mullets6, supercharges the build, plays the animation and redraws the panel.
    /// </summary>
    public void SuperChargeConstruction()
    {
        double cost = selectedBuilding.CalculateSuperchargeCost();

        if (!GM.player.CanAffordResource(new Resource(ResourceType.mullets6, cost)))
        {
            return;
        }

        GM.player.SpendResource(ResourceType.mullets6, cost);
        selectedBuilding.SuperchargeConstruction();
        superchargeAnimation.gameObject.SetActive(true);
        superchargeAnimation.Restart();
        ShowManageBuildingPanel(selectedBuilding, selectedBuildingSlot);
    }

    /// <summary>
    /// The target's button is disabled before the same-page check, so choosing the current page
    /// leaves its button disabled. The old page is then hidden and its button re-enabled, and the
    /// new page is shown. Hint 222 appears once on the first visit to the utility page.
    /// </summary>
    public void SwapBuildingPage(string which)
    {
        //each of the swap panles in the center
        CanvasGroup toShow = null;
        switch (which)
        {
            case "production":
                toShow = productionPanel;
                productionButton.interactable = false;
                break;

            case "feature":
                toShow = featurePanel;
                featureButton.interactable = false;
                break;

            case "utility":
                toShow = utilityPanel;
                utilityButton.interactable = false;
                break;
        }

        if (currentPanel == toShow)
            return;

        //hide the old panel
        GM.TabSwitcher(currentPanel, false, false);

        //button fixes
        if (currentPanel == productionPanel)
            productionButton.interactable = true;
        else if (currentPanel == utilityPanel)
            utilityButton.interactable = true;
        else if (currentPanel == featurePanel)
            featureButton.interactable = true;

        //display the new panel
        GM.TabSwitcher(toShow, true, false);

        Hint hint = GM.player.GetHint(222);
        if (!hint.completed)
        {
            if (toShow == utilityPanel)
            {
                GM.GenHintBox(ArrowDir.left, -180, 160, "Now click the Tavern to bring up its manage building panel so you can start building it", "", 0);
                hint.CompleteHint();
            }
        }

        //update cached current panel
        currentPanel = toShow;
    }

    /// <summary>
    /// Flips the saved confirm-upgrades flag and syncs the toggle to it.
    /// </summary>
    public void ToggleConfirmUpgrades()
    {
        GM.player.fortress.confirmUpgrades = !GM.player.fortress.confirmUpgrades;
        UpdateToggles();
    }

    /// <summary>
    /// Opening refreshes party counts and effects, bonuses, overlay text, points, the grid timer
    /// and toggles. Closing also hides the purchase panel. overlayOpen flips last, after the branch
    /// that read it.
    /// </summary>
    public void ToggleFeatureOverlay()
    {
        if (overlayOpen)
        {
            GM.TabSwitcher(featureOverlayPanel, false, false); //close
            HideUpgradePointBuyPanel();
        }
        else //open
        {
            //any refreshes
            GM.TabSwitcher(featureOverlayPanel, true, false);
            buildingHeroesText.text = buildParty.heroes.Count.ToString();
            buildingHeroesBonusText.text = DisplayConversions.Xmult(buildParty.CalculatePartyEffect(GM), 2);
            gatheringHeroesText.text = gatherParty.heroes.Count.ToString();
            gatheringHeroesBonusText.text = DisplayConversions.Xmult(gatherParty.CalculatePartyEffect(GM), 2);
            UpdateBonuses();
            UpdateOverlayBonuses();
            UpdateUpgradePoints();
            UpdateGridTimer();
            UpdateToggles();
        }

        overlayOpen = !overlayOpen;
    }

    /// <summary>
    /// Swaps between the production and fortress bonus lists. The button text names the list that
    /// is not shown.
    /// </summary>
    public void ToggleOverlayBonuses()
    {
        if (viewingFortBonuses)
        {
            productionBonusesBox.gameObject.SetActive(true);
            fortressBonusesBox.gameObject.SetActive(false);
            swapButtonText.text = "View Fortress Bonuses";
        }
        else
        {
            productionBonusesBox.gameObject.SetActive(false);
            fortressBonusesBox.gameObject.SetActive(true);
            swapButtonText.text = "View Production Bonuses";
        }

        viewingFortBonuses = !viewingFortBonuses;
    }

    /// <summary>
    /// Counts buildings with level above 0.
    /// </summary>
    public int TotalBuildingBuilt()
    {
        int i = 0;

        foreach (Building building in GM.player.fortress.buildings)
        {
            if (building.level > 0)
                i++;
        }

        return i;
    }

    /// <summary>
    /// Recomputes production for each producer slot that has data.
    /// </summary>
    public void UpdateAllProduction()
    {
        foreach (BuildingSlot slot in buildingSlots)
        {
            if (slot.data != null)
            {
                if (slot.data.buildingType == BuildingType.Producer)
                {
                    slot.UpdateProductionValues();
                }
            }
        }
    }

    /// <summary>
    /// Recomputes every fortress-wide multiplier, refreshing space first and all production last.
    /// Cost bonuses multiply global build efficiency by each kind's grid value, softcapped at 3.
    /// Speed bonuses multiply global build speed and a talent bonus by each kind's grid value,
    /// softcapped at 5. Gathering combines the production mod, gadabout talents, party effect and
    /// talents, softcapped at 2, then scaled by a combat passive roll-up.
    /// </summary>
    public void UpdateBonuses()
    {
        UpdateBuildingSpace();

        workerEffectiveness = CustomFunx.Softcap(GM.GetGlobalModValue(GlobalModTypes.workerEffectiveness, true, ModType.mult), 2, .69);

        GM.foremanMgr.foremanTraingSpeedBonus = GM.GetGlobalModValue(GlobalModTypes.foremanLearnSpeed, true, ModType.mult);

        double buildSpeedMult = GM.GetGlobalModValue(GlobalModTypes.buildEfficiency, true, ModType.mult);

        double baseBonus = GM.player.fortress.GetFeatureUpgradeValue((int)FortressUpgradeType.costReductionIncrease);
        double renovateBonus = GM.player.fortress.GetFeatureUpgradeValue((int)FortressUpgradeType.costReductionRenovation);
        double newBuilderBonus = GM.player.fortress.GetFeatureUpgradeValue((int)FortressUpgradeType.costReductionBasic);

        newBuildEffBonus = CustomFunx.Softcap(buildSpeedMult * newBuilderBonus, 3, .75);
        renovateBuildEffBonus = CustomFunx.Softcap(buildSpeedMult * renovateBonus, 3, .75);
        upgradeBuildEffBonus = CustomFunx.Softcap(buildSpeedMult * baseBonus, 3, .75);

        double talentBonus = GM.player.TalentBonusRollUp(GM, buildParty.heroes, Talents.buildSpeed, 1, 1);
        // Build talent roll-ups add: the party roll-up plus the all-heroes roll-up minus 1, so 1.2
        // and 1.1 give 1.3.
        talentBonus += GM.player.TalentBonusRollUp(GM, GM.player.heroes, Talents.buildSpeed, 0, 1) - 1;

        baseBonus = GM.player.fortress.GetFeatureUpgradeValue((int)FortressUpgradeType.buildSpeedIncrease);
        renovateBonus = GM.player.fortress.GetFeatureUpgradeValue((int)FortressUpgradeType.buildSpeedRenovation);
        newBuilderBonus = GM.player.fortress.GetFeatureUpgradeValue((int)FortressUpgradeType.buildSpeedBasic);


        double talentedBuildSpeedMult = GM.GetGlobalModValue(GlobalModTypes.buildSpeed, true, ModType.mult) * talentBonus;

        newBuildSpeedBonus = CustomFunx.Softcap(talentedBuildSpeedMult * newBuilderBonus, 5, .75);
        upgradeBuildSpeedBonus = CustomFunx.Softcap(talentedBuildSpeedMult * baseBonus, 5, .75);
        renovateBuildSpeedBonus = CustomFunx.Softcap(talentedBuildSpeedMult * renovateBonus, 5, .75);

        double globalGatherMult;

        double gatheringTalentBonus = GM.player.TalentBonusRollUp(GM, gatherParty.heroes, Talents.gatherSpeed, 1, 1);
        // Gathering talent roll-ups multiply instead, so 1.2 and 1.1 give 1.32.
        gatheringTalentBonus *= GM.player.TalentBonusRollUp(GM, GM.player.heroes, Talents.gatherSpeed, 0, 1);

        // Gadabout: each hero with the gather party talent adds (talent bonus − 1) times its
        // gather activity levels. This runs once over the gather party and once over all heroes. A
        // bonus of 1.05 with 3 levels adds 0.15.
        double bonusWithTalent = 1f;

        //gadabout!
        foreach (Hero hero in gatherParty.heroes)
        {
            if (hero.GetTalent((int)Talents.gatherPartyBonus).level > 0)
            {
                int numberOfGatheringClasses = hero.GetTotalActivityLevels(Activities.gather);
                bonusWithTalent += ((hero.GetTalentBonus(GM, (int)Talents.gatherPartyBonus, 1) - 1) * numberOfGatheringClasses);
            }
        }
        foreach (Hero hero in GM.player.heroes)
        {
            if (hero.GetTalent((int)Talents.gatherPartyBonus).level > 0)
            {
                int numberOfGatheringClasses = hero.GetTotalActivityLevels(Activities.gather);
                bonusWithTalent += ((hero.GetTalentBonus(GM, (int)Talents.gatherPartyBonus, 0) - 1) * numberOfGatheringClasses);
            }

        }

        globalGatherMult = GM.GetGlobalModValue(GlobalModTypes.allFortressProduction, true, ModType.mult) * bonusWithTalent;

        globalGatherBonus = CustomFunx.Softcap((float)globalGatherMult * (float)gatherParty.CalculatePartyEffect(GM) * (float)gatheringTalentBonus, 2, .69)
            * GM.player.PassiveBonusRollUp(GM.player.heroes, (int)Activities.combat, 3);

        // Worker nerf starts at 1 minus the grid's excess over 1, then is divided by each
        // builder's passive (class id 1). A grid value of 1.2 gives 0.8, one builder passive of 2
        // gives 0.4, and the stored nerf becomes 0.5 + 0.4 = 0.9.
        double tWorkerNerf = 1f - (GM.player.fortress.GetFeatureUpgradeValue((int)FortressUpgradeType.gatherNerfDecrease) - 1f);
        foreach (Hero hero in GM.player.heroes)
        {
            if (hero.currentClassID == 1) //builder!
                tWorkerNerf /= hero.currentClassData.GetPassiveBonus(1, hero.currentClass, hero);
        }
        globalGatherConstructionNerf = .5f + tWorkerNerf;


        UpdateAllProduction();
    }

    /// <summary>
    /// Recounts active builds and refreshes the idle-foreman alert. Once queued builds are
    /// unlocked, each slot with a building is tagged: a queued entry comes first, then an active
    /// build, otherwise not under construction.
    /// </summary>
    public void UpdateBuildCrews()
    {
        UpdateBuildEfforts();
        CheckAvailableForemanAlert();

        //update building queues
        if (!GM.player.IsUnlocked(Unlocks.queuedBuilds))
            return;
        foreach (BuildingSlot slot in buildingSlots)
        {
            if (slot.building != null)
            {
                int fID = AlreadyInQueue(slot.buildingId);
                if (fID >= 0)
                    slot.SetAsQueued(fID);
                else if (slot.building.currentlyUpgrading >= 0)
                    slot.SetAsUnderConstruction();
                else
                    slot.SetAsNotUnderConstruction();
            }
        }
    }





    /// <summary>
    /// Counts buildings whose currentlyUpgrading is 0 or more.
    /// </summary>
    public void UpdateBuildEfforts()
    {
        currentBuildEfforts = 0;

        //do foreman builds
        foreach (Building building in GM.player.fortress.buildings)
        {
            if (building.currentlyUpgrading >= 0)
                currentBuildEfforts += 1;
        }
    }

    /// <summary>
    /// Hint box i follows building i for ids 1 to 7. The box shows only when that building exists
    /// with level 0 or above, giving id + 1 as the level to reach, the threshold FinishConstruction
    /// checks. Ids 5 to 7 say a project unlocks the next building; the rest say the building
    /// unlocks directly.
    /// </summary>
    public void UpdateBuildingHintBoxes()
    {
        //building ids are their array address + 1
        for (int i = 1; i < 8; i++)
        {
            Building building = GM.player.fortress.GetBuilding(i);
            if (building != null)
            {
                if (building.level >= 0)
                {
                    buildingHintBox[i].gameObject.SetActive(true);
                    int nextBuildingIndex = building.id + 1;
                    BuildingData nextData = GetBuildingData(building.id);
                    switch (i)
                    {
                        case 5:
                        case 6:
                        case 7:
                            buildingHintBoxText[i].text = "Reach level " + nextBuildingIndex + " on " + nextData.buildingName + " to unlock a project that will unlock this building";
                            break;
                        default:
                            buildingHintBoxText[i].text = "Reach level " + nextBuildingIndex + " on " + nextData.buildingName + " to unlock this building";

                            break;
                    }
                }
                else
                    buildingHintBox[i].gameObject.SetActive(false);
            }
            else
                buildingHintBox[i].gameObject.SetActive(false);


        }
    }

    /// <summary>
    /// Advances every slot by duration seconds of game time.
    /// </summary>
    public void UpdateBuildings(float duration)
    {


        foreach (BuildingSlot slot in buildingSlots)
        {
            slot.UpdateBuilding(duration);
        }



    }

    /// <summary>
    /// Available space is max minus used. Each warning needs both a ratio and an absolute limit:
    /// red under 1% and under 12, yellow under 5% and under 36. With max 1000, 8 left is red and 30
    /// is yellow; with max 500, 30 left is 6% and the alert clears.
    /// </summary>
    public void UpdateBuildingSpace()
    {
        double maxSpace = GM.player.fortress.CalculateMaxBuildingSpace(GM);
        fortressSpaceAvailable = maxSpace - GM.player.fortress.fortressSpaceUsed;

        buildingSpaceText.text = fortressSpaceAvailable.ToString("n0");

        if (fortressSpaceAvailable / maxSpace < .01 && fortressSpaceAvailable < 12)
        {
            buildingSpaceText.text = "<color=red>" + buildingSpaceText.text + "</color>";
            fortressFeature.AddAlert((int)FortressAlerts.lowSpace, "Your building space is critically low!");
        }
        else if (fortressSpaceAvailable / maxSpace < .05 && fortressSpaceAvailable < 36)
        {
            buildingSpaceText.text = "<color=yellow>" + buildingSpaceText.text + "</color>";
            fortressFeature.AddAlert((int)FortressAlerts.lowSpace, "Your building space is very low!");
        }
        else
            fortressFeature.ClearAlert((int)FortressAlerts.lowSpace);
    }

    /// <summary>
    /// Picks the speed bonus by build kind: level 0 or below is new, currentlyUpgrading 5 is a
    /// renovation, otherwise an upgrade. Time to go is divided by it, so 25 at 2× shows 12.5 s. The
    /// bar shows the done fraction, so 100 total with 25 to go gives 0.75.
    /// </summary>
    public void UpdateConstructionBar()
    {
        double buildSpeed;
        if (selectedBuilding.level <= 0)
            buildSpeed = newBuildSpeedBonus;
        else
        {
            if (selectedBuilding.currentlyUpgrading == 5)
                buildSpeed = renovateBuildSpeedBonus;
            else
                buildSpeed = upgradeBuildSpeedBonus;

        }

        underConstructionBarText.text = DisplayConversions.FormatTime_D_H_M_S(selectedBuilding.buildTimeToGo / (float)buildSpeed, 2);
        underConstructionBar.value = (selectedBuilding.buildTime - selectedBuilding.buildTimeToGo) / selectedBuilding.buildTime;
    }

    /// <summary>
    /// Redraws the cost boxes and space, then builds the button state. Each failing check adds a
    /// line to one error text: under construction, unaffordable, busy foreman with full queue, no
    /// space, already queued. A Training foreman with no errors gets "Build with". A busy foreman
    /// with room gets "Add to ... Queue" if the building is unqueued and costs and space fit.
    /// Otherwise the button is disabled with the error as its tooltip.
    /// </summary>
    public void UpdateConstructionButton()
    {

        bool canAffordCosts = DisplayResourceCostBoxes(selectedUpgradeCost, selectedBuildingUpgrade);
        bool hasBuildingSpace = DisplaySpaceBox();

        // For a build in progress, a first construction hides its costs, and the status reads
        // under construction.
        if (selectedBuilding.currentlyUpgrading >= 0)
        {
            if (selectedBuilding.level == 0)
            {
                CustomFunx.HideObject(upgradeResourcesPanel, 0f, false);
            }
            statusMessageText.gameObject.SetActive(true);
            statusMessageText.GetComponent<TextMeshProUGUI>().text = "Currently Under Construction";
            upgradeButtonBox.SetActive(false);

        }

        int errors = 0;
        int fID = AlreadyInQueue(selectedBuilding.id);
        string error = "";

        UpdateBuildCrews();

        if (selectedBuilding.currentlyUpgrading >= 0)
        {
            error = "This building is currently under construction!";
            errors++;

        }

        if (!canAffordCosts)
        {
            if (errors > 0)
                error = error + "\nAlso, you lack resources!";
            else
                error = "You lack resources!";
            errors++;
        }

        if (selectedForeman.foremanMode != ForemanMode.Training && !selectedForeman.HasQueueAvailable(GM))
        {
            if (errors > 0)
                error = error + "\nAlso, this foreman's docket is full!";
            else
                error = "This foreman's docket is full!";
            errors++;
        }

        if (!hasBuildingSpace)
        {
            if (errors > 0)
                error = error + "\nAlso, you lack space to build that!";
            else
                error = "You lack space to build that!";
            errors++;
        }

        if (fID >= 0)
        {
            if (errors > 0)
                error = error + "\nAlso, this building already has an upgrade in a queue!";
            else
                error = "This building already has an upgrade in a queue!";
            errors++;
        }

        // During a build the button is hidden, not just disabled.
        if (selectedBuilding.currentlyUpgrading >= 0)
        {
            upgradeButton.gameObject.SetActive(false);
        }

        else
        {
            upgradeButton.gameObject.SetActive(true);
        }

        if (errors == 0 && selectedForeman.foremanMode == ForemanMode.Training)
        {
            upgradeButton.interactable = true;
            upgradeButtonText.text = "Build with " + selectedForeman.GetData().name;
            GM.tooltipPopup.tooltips[upgradeButton.name] = "";

        }

        else if ((selectedForeman.foremanMode != ForemanMode.Training && fID < 0) && canAffordCosts && hasBuildingSpace && selectedForeman.HasQueueAvailable(GM))
        {
            upgradeButton.interactable = true;
            upgradeButtonText.text = "Add to " + selectedForeman.GetData().name + "'s Queue";
            GM.tooltipPopup.tooltips[upgradeButton.name] = "";
        }

        else
        {
            upgradeButtonText.text = "Can't Build!";
            upgradeButton.interactable = false;
            GM.tooltipPopup.tooltips[upgradeButton.name] = error;
        }
    }

    /// <summary>
    /// Every foreman slot is reloaded with a null argument, and fresh is passed through.
    /// </summary>
    public void UpdateForemanBox(bool fresh = false)
    {
        foreach (ForemanSlot slot in foremanSlot)
            slot.LoadForeman(null, fresh);
    }

    /// <summary>
    /// The reset button is enabled, showing "Now", only once the timer is at or below 0. Otherwise
    /// it is disabled and shows the remaining time.
    /// </summary>
    public void UpdateGridTimer()
    {
        if (GM.player.fortress.upgradeGridResetTimer <= 0)
        {
            gridResetTimeText.text = "Now";
            gridResetButton.interactable = true;
        }

        else
        {
            gridResetTimeText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.fortress.upgradeGridResetTimer, 2);
            gridResetButton.interactable = false;
        }
    }

    //updates the bonus details on the fortress overview menu, and the production bonuses overview menu.
    public void UpdateOverlayBonuses()
    {
        //note green highlights - this function is also used to show if the caps are being hit.  Anything else boosting more than these won't highlight
        bool softcap = false;
        // Values are appended one per line, in blank-line groups: speeds, costs, then worker
        // effectiveness with training time and foreman learn speed, then gathering and total
        // points. Green marks a value past its softcap threshold: 5 for speed, 3 for cost, 2 for
        // workers and gathering. The first green value triggers hint 9999 once.
        fortressBonusText.text = "\n";

        //the build speed mults on the panel
        if (newBuildSpeedBonus > 5)
        {
            softcap = true;

            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(newBuildSpeedBonus, 2) + "</color>\n";
        }
        else
            fortressBonusText.text += DisplayConversions.Xmult(newBuildSpeedBonus, 2) + "\n";

        if (renovateBuildSpeedBonus > 5)
        {
            softcap = true;

            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(renovateBuildSpeedBonus, 2) + "</color>\n";
        }
        else
            fortressBonusText.text += DisplayConversions.Xmult(renovateBuildSpeedBonus, 2) + "\n";

        if (upgradeBuildSpeedBonus > 5)
        {
            softcap = true;

            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(upgradeBuildSpeedBonus, 2) + "</color>\n\n";
        }
        else
            fortressBonusText.text += DisplayConversions.Xmult(upgradeBuildSpeedBonus, 2) + "\n\n";



        //the resource cost mults
        if (newBuildEffBonus > 3)
        {
            softcap = true;

            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(newBuildEffBonus, 2) + "</color>\n";
        }
        else
            fortressBonusText.text += DisplayConversions.Xmult(newBuildEffBonus, 2) + "\n";

        if (renovateBuildEffBonus > 3)
        {
            softcap = true;

            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(renovateBuildEffBonus, 2) + "</color>\n";
        }
        else
            fortressBonusText.text += DisplayConversions.Xmult(renovateBuildEffBonus, 2) + "\n";

        if (upgradeBuildEffBonus > 3)
        {
            softcap = true;
            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(upgradeBuildEffBonus, 2) + "</color>\n\n";
        }
        else
            fortressBonusText.text += DisplayConversions.Xmult(upgradeBuildEffBonus, 2) + "\n\n";


        if (workerEffectiveness > 2)
        {
            softcap = true;
            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(workerEffectiveness, 2) + "</color>\n";
        }
        else
            fortressBonusText.text += DisplayConversions.Xmult(workerEffectiveness, 2) + "\n";

        // Building 500's production time and foreman training speed are never highlighted.
        fortressBonusText.text += DisplayConversions.FormatTime_D_H_M_S(GM.player.fortress.GetBuilding(500).productionTime, 2) + "\n\n" + DisplayConversions.Xmult(GM.foremanMgr.foremanTraingSpeedBonus, 2) + "\n\n";

        if (globalGatherBonus > 2)
        {
            softcap = true;
            fortressBonusText.text += "<color=green>" + DisplayConversions.Xmult(globalGatherBonus, 2) + "</color>\n";
        }
        else
        {
            fortressBonusText.text += DisplayConversions.Xmult(globalGatherBonus, 2) + "\n";
        }


        fortressBonusText.text += GM.player.fortress.GetTotalUpgPoints(GM).ToString() + "";

        Hint hint = GM.player.GetHint(9999);
        if (!hint.completed & softcap)
        {
            GM.GenHintBox(ArrowDir.right, 173, 171, "Note the green value(s) - this means the bonus is soft capped.  Further increases will be a little less potent..", "Look\nHere", 0);
            hint.CompleteHint();
        }

        // Each resource family's box is refreshed with its tier multipliers.
        ShowFeatureResourceBox(ResourceBasicType.mullets, mulletImages);
        ShowFeatureResourceBox(ResourceBasicType.ooze, oozeImages);
        ShowFeatureResourceBox(ResourceBasicType.wood, woodImages);
        ShowFeatureResourceBox(ResourceBasicType.ore, oreImages);
        ShowFeatureResourceBox(ResourceBasicType.gems, gemsImages);
        ShowFeatureResourceBox(ResourceBasicType.runestones, runestoneImages);
        ShowFeatureResourceBox(ResourceBasicType.blueprints, printsImages);
        ShowFeatureResourceBox(ResourceBasicType.turds, turdsImages);
    }

    /// <summary>
    /// Hides production management for non-producers and unbuilt buildings. Otherwise every slot
    /// loads the building's production, one line per gainPerSecond entry is shown at the saved
    /// rate, and leftover lines are hidden.
    /// </summary>
    public void UpdateProductionPanel()
    {
        if (selectedBuildingData.buildingType != BuildingType.Producer || selectedBuilding.level < 1)
        {
            prodManagementPanel.gameObject.SetActive(false);
            return;
        }
        else
            prodManagementPanel.gameObject.SetActive(true);

        //update the 6 slots
        foreach (ResProdSlot resSlot in resProdSlots)
        {
            resSlot.LoadProduction(selectedBuilding, selectedBuildingData);
        }

        //update per 1 second panel

        int which = 0;
        foreach (Resource display in selectedBuilding.gainPerSecond)
        {
            resDisplayImage[which].gameObject.SetActive(true);
            resDisplayImage[which].sprite = CustomFunx.GetResourceSprite(display.type);
            resDisplayText[which].text = DisplayConversions.Production(display.amount, GM.player.fortress.timerPerSetting);
            which++;
        }
        for (int i = which; i < resDisplayImage.Length; i++)
        {
            resDisplayImage[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws the left effect icons and records upgradeID as currentSelectedUpgrade. Producers show
    /// production multiplier, slots, producible resources and upgrade 4. Building 500 shows max
    /// workers and gain time, and other buildings show up to five upgrades. Preview arrows depend
    /// on upgradeID, and most also need upgradeSelected.
    /// </summary>
    public void UpdateLeftSideManageBuildingPanel(bool upgradeSelected, int upgradeID)
    {
        currentSelectedUpgrade = upgradeID;
        Sprite questionMark = Resources.Load<Sprite>("Icons/UI/questionMark");

        string arrow = " <color=green> >> ";
        string colorOff = "</color>";

        if (selectedBuildingData.buildingType == BuildingType.Producer)
        {
            for (int i = 0; i < 5; i++)
            {
                CustomFunx.ShowObject(upgradeEffectImage[i].gameObject, 0f, false);
            }

            BuildingUpgrade wSlot = selectedBuilding.GetBuildingUpgrade(0);
            BuildingUpgrade efficiency = selectedBuilding.GetBuildingUpgrade(3);
            BuildingUpgradeData wSlotData = selectedBuildingData.GetBuildingUpgradeData(0);
            BuildingUpgradeData efficiencyData = selectedBuildingData.GetBuildingUpgradeData(3);

            upgradeEffectImage[0].sprite = wSlotData.upgradeEffectImage;
            GM.tooltipPopup.tooltips[upgradeEffectImage[0].name] = wSlotData.upgradeEffectDesc;
            // The production multiplier is upgrade 0's effect times the building's efficiency
            // amount. Selecting 0 previews the next upgrade 0 value, and selecting 3 previews the
            // next efficiency value.
            upgradeEffectText[0].text = DisplayConversions.Xmult(wSlot.effectAmount * selectedBuilding.GetUpgradeAmount((int)UpgradeEffect.efficiency, false), 2);

            if (upgradeSelected)
            {
                if (upgradeID == 0)
                {
                    if (wSlot.level < wSlotData.maxLevel)
                        upgradeEffectText[0].text += arrow + DisplayConversions.Xmult(wSlot.GetNextLevelEffectAmout(wSlotData) * selectedBuilding.GetUpgradeAmount((int)UpgradeEffect.efficiency, false), 2) + colorOff;
                }
                else if (upgradeID == 3)
                {
                    if (efficiency.level < efficiencyData.maxLevel)
                        upgradeEffectText[0].text += arrow + DisplayConversions.Xmult(wSlot.effectAmount * efficiency.GetNextLevelEffectAmout(efficiencyData), 2) + colorOff;
                }
            }

            BuildingUpgrade pSlot = selectedBuilding.GetBuildingUpgrade(1);
            BuildingUpgradeData pSlotData = selectedBuildingData.GetBuildingUpgradeData(1);

            upgradeEffectImage[1].sprite = pSlotData.upgradeEffectImage;
            GM.tooltipPopup.tooltips[upgradeEffectImage[1].name] = pSlotData.upgradeEffectDesc;
            // The production slot preview adds one to the current count, up to the max level.
            int slots = selectedBuilding.GetProductionSlots();
            if (upgradeID == 1)
            {
                if (pSlot.level < pSlotData.maxLevel)
                    upgradeEffectText[1].text = slots.ToString("n0") + arrow + (slots + 1).ToString() + colorOff;
                else
                    upgradeEffectText[1].text = slots.ToString("n0");
            }
            else
            {
                upgradeEffectText[1].text = slots.ToString("n0");
            }
            upgradeEffectImage[2].color = Color.clear;
            GM.tooltipPopup.tooltips[upgradeEffectImage[2].name] = "";
            upgradeEffectText[2].text = "Produceable resources";
            upgradeEffectImage[3].color = Color.clear;
            GM.tooltipPopup.tooltips[upgradeEffectImage[3].name] = "";
            upgradeEffectText[3].text = "";

            producerIconBox.gameObject.SetActive(true);
            BuildingUpgrade rSlot = selectedBuilding.GetBuildingUpgrade(2);

            // Icons 0 through effectAmount inclusive are shown, so an effect amount of 2 shows
            // three resources. resourceProduced needs at least that many entries.
            for (int i = 0; i <= rSlot.effectAmount; i++)
            {
                producerIcons[i].gameObject.SetActive(true);
                producerIcons[i].sprite = CustomFunx.GetResourceSprite(selectedBuildingData.resourceProduced[i]);
                producerIcons[i].name = selectedBuildingData.resourceProduced[i].ToString();
            }
            for (int i = (int)rSlot.effectAmount + 1; i < producerIcons.Length; i++)
            {
                producerIcons[i].gameObject.SetActive(false);
            }

            //Up dates the 5th image
            BuildingUpgrade probSlot = selectedBuilding.GetBuildingUpgrade(4);
            // Upgrade 4 stays a question mark until its level is above 0.
            if (probSlot.level <= 0)
            {
                upgradeEffectImage[4].sprite = questionMark;
                upgradeEffectText[4].text = "???";
                GM.tooltipPopup.tooltips[upgradeEffectImage[4].name] = "Renovate the building to discover this";
            }
            else
            {
                BuildingUpgradeData pSlotProbData = selectedBuildingData.GetBuildingUpgradeData(4);

                upgradeEffectImage[4].sprite = pSlotProbData.upgradeEffectImage;
                GM.tooltipPopup.tooltips[upgradeEffectImage[4].name] = pSlotProbData.upgradeEffectDesc;
                if (upgradeID == 4)
                {
                    upgradeEffectText[4].text = GenerateUpgradeEffectText(upgradeSelected, probSlot, pSlotProbData);
                }
                else
                {
                    upgradeEffectText[4].text = GenerateUpgradeEffectText(false, probSlot, pSlotProbData);
                }
            }
        }
        else //not a worker producer
        {
            upgradeEffectImage[2].color = Color.white;
            upgradeEffectImage[3].color = Color.white;
            producerIconBox.gameObject.SetActive(false);

            // Building 500: while renovation is below 5, selecting 4 means the renovation (5), as
            // on the right side. Renovation, no selection, or upgradeSelected false show current
            // values. Otherwise the preview adds the next cost's increaseAmount to max workers and
            // shows the upgraded gain time.
            if (selectedBuilding.id == 500) // training
            {
                if (selectedBuilding.level <= 0)
                {
                    upgradeEffectImage[0].sprite = questionMark;
                    upgradeEffectText[0].text = "???";
                    upgradeEffectImage[1].sprite = questionMark;
                    upgradeEffectText[1].text = "???";
                }
                else
                {
                    BuildingUpgrade repSlot = selectedBuilding.GetBuildingUpgrade(0);
                    BuildingUpgradeData repSlotData = selectedBuildingData.GetBuildingUpgradeData(0);

                    upgradeEffectImage[0].sprite = repSlotData.upgradeEffectImage;
                    GM.tooltipPopup.tooltips[upgradeEffectImage[0].name] = repSlotData.upgradeEffectDesc;
                    upgradeLevelText[0].text = "Lv " + repSlot.level + "/" + repSlotData.maxLevel;

                    //workerSlot
                    BuildingUpgrade speedSlot = selectedBuilding.GetBuildingUpgrade(1);
                    BuildingUpgradeData speedSlotData = selectedBuildingData.GetBuildingUpgradeData(1);

                    upgradeEffectImage[1].sprite = Resources.Load<Sprite>("Icons/UI/Timer");

                    GM.tooltipPopup.tooltips[upgradeEffectImage[1].name] = "Worker Generation Time";
                    upgradeLevelText[1].text = "Lv " + speedSlot.level + "/" + speedSlotData.maxLevel;


                    if (selectedBuilding.GetBuildingUpgrade(5).level < 5 && upgradeID == 4)
                        upgradeID = 5;

                    if (upgradeID == 5 || upgradeID == -1 || !upgradeSelected)
                    {
                        upgradeEffectText[0].text = GM.fortressMgr.maxWorkers.ToString("n0");
                        upgradeEffectText[1].text = DisplayConversions.FormatTime_D_H_M_S(selectedBuilding.DetermineWorkerGainTime(GM, false), 2);
                    }
                    else
                    {

                        BuildingUpgrade thisSlot = selectedBuilding.GetBuildingUpgrade(upgradeID);
                        BuildingUpgradeData thisSlotData = selectedBuildingData.GetBuildingUpgradeData(upgradeID);

                        if (thisSlot.level >= thisSlotData.maxLevel)
                        {
                            upgradeEffectText[0].text = maxWorkers.ToString("n0");
                            upgradeEffectText[1].text = DisplayConversions.FormatTime_D_H_M_S(selectedBuilding.DetermineWorkerGainTime(GM, false), 2);
                        }
                        else
                        {
                            upgradeEffectText[0].text = maxWorkers.ToString() + "<color=green> >> " + (maxWorkers + thisSlotData.GetUpgradeCost(thisSlot.level + 1).increaseAmount).ToString() + "</color>";
                            upgradeEffectText[1].text = DisplayConversions.FormatTime_D_H_M_S(selectedBuilding.DetermineWorkerGainTime(GM, false), 2) + "<color=green> >> " + DisplayConversions.FormatTime_D_H_M_S(selectedBuilding.DetermineWorkerGainTime(GM, true), 2) + "</color>";
                        }
                    }
                }

                // Slots 2 to 4 are hidden for building 500.
                for (int i = 2; i < 5; i++)
                {
                    CustomFunx.HideObject(upgradeEffectImage[i].gameObject, 0f, false);
                    upgradeEffectText[i].text = "";
                }

            }
            else
            {
                // An upgrade below level 0 shows a question mark, with a tooltip that says
                // construct if the building is unbuilt and renovate otherwise. A missing upgrade
                // hides its slot.
                for (int i = 0; i < 5; i++)
                {
                    BuildingUpgrade upgrade = selectedBuilding.GetBuildingUpgrade(i);
                    BuildingUpgradeData dataLabel = selectedBuildingData.GetBuildingUpgradeData(i);

                    if (upgrade != null)
                    {

                        CustomFunx.ShowObject(upgradeEffectImage[i].gameObject, 0f, false);

                        if (upgrade.level < 0)
                        {
                            upgradeEffectImage[i].sprite = questionMark;
                            upgradeEffectText[i].text = "???";
                            if (selectedBuilding.level <= 0)
                                GM.tooltipPopup.tooltips[upgradeEffectImage[i].name] = "Construct the building to discover this";
                            else
                                GM.tooltipPopup.tooltips[upgradeEffectImage[i].name] = "Renovate the building to discover this";
                        }
                        else
                        {
                            upgradeEffectImage[i].sprite = dataLabel.upgradeEffectImage;
                            GM.tooltipPopup.tooltips[upgradeEffectImage[i].name] = dataLabel.upgradeEffectDesc;
                            if (i == upgradeID)
                            {
                                upgradeEffectText[i].text = GenerateUpgradeEffectText(upgradeSelected, upgrade, dataLabel);
                            }
                            else
                                upgradeEffectText[i].text = GenerateUpgradeEffectText(false, upgrade, dataLabel);
                        }
                    }
                    else
                    {
                        CustomFunx.HideObject(upgradeEffectImage[i].gameObject, 0f, false);
                        upgradeEffectText[i].text = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// With a build running, only the under-construction box is drawn (foreman, upgrade info,
    /// supercharge state, bar) and the method returns. Otherwise, for upgradeID below 5, it selects
    /// that upgrade, its data and next-level cost, then shows either the max label or time and
    /// costs. Last it draws the five upgrade items and their frames.
    /// </summary>
    public void UpdateRightSideManageBuildingPanel(bool upgradeSelected, int upgradeID)
    {
        #region under construction
        // The extra build time box is hidden when nothing is selected or no builds are active.
        // Only the cost branch below shows it again.
        if (!upgradeSelected || currentBuildEfforts == 0)
            addlBuildTimeBox.gameObject.SetActive(false);

        if (selectedBuilding.currentlyUpgrading >= 0)
        {
            underConstructionBox.SetActive(true);
            upgradeUnderConstrForemanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/foreman" + selectedBuilding.buildForeman.id);
            // A first construction has no upgrade to describe, so the image and texts are cleared.
            if (selectedBuilding.level == 0)
            {
                upgradeUnderConstructionImage.color = Color.clear;
                underConstructionName.text = "";
                underConstructionDesc.text = "";
            }
            else
            {
                upgradeUnderConstructionImage.color = Color.white;
                BuildingUpgradeData data = selectedBuildingData.GetBuildingUpgradeData(selectedBuilding.currentlyUpgrading);
                upgradeUnderConstructionImage.sprite = data.upgradeImage;
                underConstructionName.text = data.upgradeName;
                underConstructionDesc.text = data.upgradeDesc;
            }

            if (selectedBuilding.buildSuperCharged)
            {
                superchargeLabel.gameObject.SetActive(true);
                superchargeButton.SetActive(false);
            }
            else
            {
                superchargeLabel.gameObject.SetActive(false);
                superchargeButton.SetActive(true);

                // The supercharge button stays visible until used and is disabled while
                // unaffordable.
                double cost = selectedBuilding.CalculateSuperchargeCost();
                superchargeCostText.text = DisplayConversions.ConvertNumberForDisplay(cost);

                if (!GM.player.CanAffordResource(new Resource(ResourceType.mullets6, cost)))
                {
                    superchargeButton.GetComponent<Button>().interactable = false;
                }
                else
                    superchargeButton.GetComponent<Button>().interactable = true;

            }


            underConstAnimation.Unpause();

            //if it's a brand new building the first level up happens after construction is done
            double buildSpeed;
            if (selectedBuilding.level <= 0)
                buildSpeed = newBuildSpeedBonus;
            else
            {
                if (selectedBuilding.currentlyUpgrading == 5)
                    buildSpeed = renovateBuildSpeedBonus;
                else
                    buildSpeed = upgradeBuildSpeedBonus;

            }

            underConstructionBarText.text = DisplayConversions.FormatTime_D_H_M_S(selectedBuilding.buildTimeToGo / (float)buildSpeed, 2);
            underConstructionBar.value = (selectedBuilding.buildTime - selectedBuilding.buildTimeToGo) / selectedBuilding.buildTime;

            return; // don't bother doing anything below
        }
        else underConstructionBox.SetActive(false);
        #endregion

        #region top and cost info
        //next upgrade info - skip if user is already viewing an upgrade
        if (upgradeID < 5)
        {
            //if the progress upgrade is 5 but building isn't maxed out, route it to the rates
            if (selectedBuilding.GetBuildingUpgrade(5).level < 5 && upgradeID == 4)
                upgradeID = 5;

            // This selection is what ConstructButtonPressed builds and spends on. The cost is for
            // level current + 1.
            selectedBuildingUpgrade = selectedBuilding.GetBuildingUpgrade(upgradeID);
            selectedBuildingUpgradeData = selectedBuildingData.GetBuildingUpgradeData(upgradeID);
            selectedUpgradeCost = selectedBuildingData.GetUpgradeCost(upgradeID, selectedBuildingUpgrade.level + 1);

            upgradeNameText.text = selectedBuildingUpgradeData.upgradeName;
            upgradeDescText.text = selectedBuildingUpgradeData.upgradeDesc;

            // An upgrade counts as maxed when a positive maxLevel is reached or its cost has no
            // time. maxLevel 0 means no cap, matching the level text below.
            if ((selectedBuildingUpgradeData.maxLevel > 0 && selectedBuildingUpgradeData.maxLevel <= selectedBuildingUpgrade.level) || selectedUpgradeCost.timeToComplete <= 0)
            {
                timeToCompleteText.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);
                //hide the costs panel
                CustomFunx.HideObject(upgradeResourcesPanel, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
                CustomFunx.ShowObject(maxLevelLabel.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
            }

            else
            {
                CustomFunx.ShowObject(upgradeResourcesPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
                CustomFunx.HideObject(maxLevelLabel.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));

                // Speed mode 2 (upgrade) is used unless currentlyUpgrading is 5.
                int speedType = 2;
                if (selectedBuilding.currentlyUpgrading == 5)
                    speedType = 1;

                timeToCompleteText.text = DisplayConversions.FormatTime_D_H_M_S(selectedUpgradeCost.timeToComplete / (float)GetConstructionSpeedBonus(selectedForeman, speedType, true), 2);
                addlBuildTimeBox.gameObject.SetActive(true);
                UpdateConstructionButton();
            }

        }
        #endregion

        #region upgrade item slots
        // Item 4 shows renovation (id 5), without level text, until renovation reaches 5, then
        // shows upgrade 4. Items below level 0 or missing are hidden. Frames reset to gray; with a
        // selection the matching item turns green, and selection 5 turns item 4 green.
        for (int i = 0; i < 5; i++)
        {
            bool showLevel = true;
            int id = i;
            if (i == 4 && selectedBuilding.GetBuildingUpgrade(5).level < 5)
            {
                id = 5;
                showLevel = false;
            }

            BuildingUpgrade upgrade = selectedBuilding.GetBuildingUpgrade(id);
            BuildingUpgradeData dataLabel = selectedBuildingData.GetBuildingUpgradeData(id);

            if (upgrade != null)
            {
                //update images
                if (upgrade.level < 0)
                {
                    upgradeItem[i].gameObject.SetActive(false);
                }
                else
                {
                    upgradeItem[i].gameObject.SetActive(true);
                    upgradeImage[i].sprite = dataLabel.upgradeImage;
                    upgradeItem[i].GetComponentInChildren<Button>().interactable = true;

                    if (showLevel)
                    {
                        if (dataLabel.maxLevel == 0)
                            upgradeLevelText[i].text = "Lv " + upgrade.level;
                        else
                            upgradeLevelText[i].text = "Lv " + upgrade.level + "/" + dataLabel.maxLevel;
                    }
                    else//hide the level text of the rush upgrade - it doesn't have levels because it's a one time use.
                        upgradeLevelText[i].text = "";
                }
                //update frames
                if (!upgradeSelected)
                {
                    //reset all highlights
                    upgradeFrame[i].color = Color.gray4;

                }
                else
                {
                    upgradeFrame[i].color = Color.gray4;

                    if (upgradeID == i)
                    {
                        upgradeFrame[i].color = Color.green;

                    }
                    else if (upgradeID == 5)
                    {
                        upgradeFrame[4].color = Color.green;
                    }

                }
            }
            else //panel isn't opened or someone transmitted a bad upgrade
            {
                upgradeItem[i].gameObject.SetActive(false);
            }
        }
        #endregion
    }

    /// <summary>
    /// SetIsOnWithoutNotify keeps syncing from raising the toggle's value-changed event.
    /// </summary>
    public void UpdateToggles()
    {
        confirmUpgradesToggle.SetIsOnWithoutNotify(GM.player.fortress.confirmUpgrades);
    }

    /// <summary>
    /// Ignored while the game is not running. Otherwise it selects upgradeID and shows the time
    /// text and button, then redraws the right and left sides with the upgrade selected. The right
    /// side may hide the time text and button again for a maxed upgrade.
    /// </summary>
    public void UpdateUpgradeCosts(int upgradeID)
    {
        if (!GM.gameIsRunning)
            return;

        currentSelectedUpgrade = upgradeID;
        timeToCompleteText.gameObject.SetActive(true);
        upgradeButton.gameObject.SetActive(true);

        UpdateRightSideManageBuildingPanel(true, currentSelectedUpgrade);
        UpdateLeftSideManageBuildingPanel(true, currentSelectedUpgrade);
    }

    /// <summary>
    /// Each button is priced from its own index, and a null cost hides the button.
    /// </summary>
    public void UpdateUpgradePointPurchases()
    {
        for (int i = 0; i < upgPointPurchaseButtons.Length; i++)
        {
            Resource cost = GM.player.fortress.GetUpgradePointCost(i);
            if (cost != null)
            {
                upgPointPurchaseButtons[i].AddResourceCost(cost);
            }
            else
            {
                upgPointPurchaseButtons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Any positive count shows the alert icon and raises the points alert. Zero hides the icon and
    /// clears the alert.
    /// </summary>
    public void UpdateUpgradePoints()
    {
        availableUpgPoints = GM.player.fortress.GetAvailableUpgPoints(GM);

        curentUpgPointsText.text = availableUpgPoints.ToString("n0");
        if (availableUpgPoints > 0)
        {
            fortressAlertIcon.gameObject.SetActive(true);
            fortressFeature.AddAlert((int)FortressAlerts.upgradePoints, "You have fortress upgrade points available to spend!");
        }
        else
        {
            fortressAlertIcon.gameObject.SetActive(false);
            fortressFeature.ClearAlert((int)FortressAlerts.upgradePoints);
        }
    }

    /// <summary>
    /// Shows the worker count and icon, and refreshes the header, only once workers are unlocked.
    /// Otherwise the icon is hidden.
    /// </summary>
    public void UpdateWorkerText()
    {
        if (GM.player.IsUnlocked(Unlocks.workers))
        {
            foremanWorkers.text = fortressFeature.assignedWorkers.ToString("n0");
            CustomFunx.ShowObject(workerImage.gameObject, 0f, false);

            GM.headerMgr.UpdateWorkerHeaderText();
        }
        else
            CustomFunx.HideObject(workerImage.gameObject, 0f, false);
    }

    /// <summary>
    /// Fills the level text, bar fraction and XP text from the fortress feature.
    /// </summary>
    public void UpdateXpBar()
    {
        fortressLevelText.text = fortressFeature.level.ToString("n0");
        fortressXpBar.value = fortressFeature.GetXpPercentage();
        fortressXpText.text = fortressFeature.GetXpString();
    }
}
