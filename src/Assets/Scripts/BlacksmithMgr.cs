/*
 * Runs the blacksmith tab. It covers salvaging, rerolling, enhancing, crafting and fusing
 * equipment, browsing the item database, and the feature's upgrade-grid overlay. Awake caches
 * child UI components and switches the panels off through GM.TabSwitcher. SetUpOnStartup then
 * binds the player's blacksmith feature, party, building and forges, which the tick loop and most
 * methods need. FixedUpdate gathers game-speed-scaled time, and Update spends it in a one-second
 * forge tick and a slower bonus tick. Each action follows one path: an Enter*Mode call sets
 * blacksmithMode, a selection fills selectedEquip or selectedEquipData, a Calculate*Costs method
 * fills the shared cost lists through DiscountCost, and ConfirmAction dispatches to the action,
 * which spends those lists through ChargeForServices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Needs GM and the inspector references assigned before Awake, because Awake reads the slot
/// containers and panels directly.
/// </summary>
public class BlacksmithMgr : MonoBehaviour
{

    /// <summary>
    /// Scaled seconds gathered by FixedUpdate since the last fast tick. Update hands the whole
    /// amount to each forge and then sets it back to zero.
    /// </summary>
    private float tickTime;
    /// <summary>
    /// The fast tick fires when tickTime reaches tickPeriod times gameSpeed, and tickTime grows by
    /// fixedDeltaTime times gameSpeed. So at any positive speed it fires about once per real second
    /// while covering gameSpeed seconds of game time; at gameSpeed 2, each tick passes about 2
    /// seconds to the forges.
    /// </summary>
    private readonly float tickPeriod=1f;
    private float slowTickTime;
    /// <summary>
    /// Period for the slow tick, scaled by gameSpeed in the same way as tickPeriod. Bonuses and
    /// passive craft quality therefore refresh about every 49 real seconds of fixed updates.
    /// </summary>
    private readonly float slowTickPeriod=49f;

    /// <summary>
    /// Game manager reference. Almost every method reaches player data, other managers and
    /// TabSwitcher through it.
    /// </summary>
    public GameManager GM;
  
    public TMP_Text instructionBoxText;
    /// <summary>
    /// Party assigned to the forge activity, fetched in SetUpOnStartup. Its heroes feed XP gains,
    /// the hero speed factor in UpdateBonuses and the passive craft quality in
    /// UpdatePassiveCraftQuality.
    /// </summary>
    private Party blacksmithParty;
    public Building blacksmithBuilding;
    

    [Header("Header Stuff")]
    public GameFeature blacksmithFeature;
    public Transform blacksmithAlertIcon;
    public Slider blacksmithXpBar;
    public TMP_Text blacksmithXpText;
    public TMP_Text blacksmithLeveltext;
    public TMP_Text workerText;

    [Header("Resource Boxes")]
    public Transform resourceBoxGrid;
    /// <summary>
    /// Resource displays under resourceBoxGrid, cached in Awake. ActivateTab sets their update
    /// frequency to 1 and DeactivateTab sets it to 0. CheckForNewBlacksmithResources takes that 0
    /// to mean the tab is hidden.
    /// </summary>
    ResourceBox[] salvageResourceBoxes;

    /// <summary>
    /// Multipliers rebuilt by UpdateBonuses, where 1 means no effect. The cost bonuses are divisors
    /// in DiscountCost, so a larger value makes actions cheaper. fusionQualityBonus divides the
    /// outcome thresholds in CompleteFusion. salvageResBoost and costReduxBonus are softcapped at
    /// 5, craftSpeedBonus at 30 and fusionSpeedBonus at 20, each through CustomFunx.Softcap with
    /// exponent 0.75.
    /// </summary>
    [Header("Global Bonuses")]
    public double craftSpeedBonus = 1;
    public double costReduxBonus = 1;
    public double craftRarityBonus = 1;
    public double craftCostBonus = 1;
    public double salvageResBoost = 1;
    public double salvageTierBoost = 1;
    public double rerollQualityBoost = 1;
    public double enhanceCostBonus = 1;
    public double enhanceQualityBoost = 1;
    public double fusionSpeedBonus = 1;
    public double fusionQualityBonus = 1;
    public double fusionCostBonus = 1;
    public double fusionRarityBonus = 1;
    public double propertyCraftBoost = 1;
    public double propertyFusionBoost = 1;
    /// <summary>
    /// maxForgeQueues is refreshed only by UpdateForgeQueues, and CheckIfQueueAvailable compares
    /// the queue count against it, so a new queue limit takes effect once that refresh has run.
    /// currentFusionRarityBonus holds a working value only while CompleteFusion runs and is set
    /// back to 1 at its end.
    /// </summary>
    [Header("Cacluated Values")]
    public int maxForgeQueues;
    public double blacksmithXpBonusMult = 1;
    public float discoveryProgressBoost = 1f;
    public double currentFusionRarityBonus = 1;

    /// <summary>
    /// filteredItemList holds inventory equipment for the salvage, reroll, enhance and fusion
    /// views; the two private lists hold item definitions for crafting and the database.
    /// ChangeEquipPage rebuilds a list only when it is empty. SetFilter clears all three, so the
    /// next page change rebuilds them under the new slot filter.
    /// </summary>
    [Header("Items and Item Lists")]
    public List<Equipment> filteredItemList = new List<Equipment>();
    private List<ItemData> filteredItemListForDB = new List<ItemData>();
    private List<ItemData> filteredItemListForCrafting = new List<ItemData>();
    /// <summary>
    /// Equipment picked for the current action: one entry for reroll, salvage and enhance, two for
    /// fusion. SelectItem reuses the list with Clear, while ClearSelectedItems and
    /// PopulateMaxFuseEquipment assign a new list.
    /// </summary>
    public List<Equipment> selectedEquip = new List<Equipment>();
    /// <summary>
    /// Salvage results gathered across the rolls of one SalvageItem call: rewards merged by type,
    /// plus one type entry per roll for the fade effects. SalvageItem empties both at its end.
    /// </summary>
    private List<Resource> salvageRewards = new List<Resource>();
    private List<ResourceType> salvageTypeList = new List<ResourceType>();
    /// <summary>
    /// The pending price of the current action. Calculate*Costs fill these lists through
    /// AddResourceToCosts and AddMatToCosts. DisplayCosts shows them, CheckCosts tests them and
    /// ChargeForServices spends them. The crafting and fusion queues also receive them, and
    /// CancelQueue refunds from what a queue entry holds.
    /// </summary>
    private List<Resource> resourceCostList = new List<Resource>();
    private List<Item> itemCostList = new List<Item>();

    /// <summary>
    /// Instruction texts written with TextMeshPro rich text size tags. The Enter*Mode methods and
    /// ShowUpgradeCosts copy them into instructionBoxText.
    /// </summary>
    private readonly string salvageInstr = "<size=32>SALVAGE</size>\nTrash an item for resources.  The better the item, the more likely you'll get higher tier resources.\n\nSalvage an item enough times and the blacksmith will fully understand it, allowing you to see complete stats and possibly craft it.";
    private readonly string rerollInstr = "<size=32>REROLL</size>\nReroll an item as if you just got it.  Resulting stats could be higher or lower.  Better done on gear that rolled low in hopes to improve it.\n\nRerolling costs a little more each time you do it on the same item.";
    private readonly string enhanceInstr = "<size=32>ENHANCE</size>\nYou can enhance an item in a variety of ways.  The cost will go up with each enhancement of a particular type performed on a individual item.";
    private readonly string increaseRarityString = "<size=32>INCREASE RARITY</size>\nIncrease the equipment rarity by 1 tier, like from uncommon to rare, for example.  This is very expensive and you'll be unlikely to do it more than once per item.";
    private readonly string upgradeStatString = "<size=32>ENHANCE STAT</size>\nIncrease the value of a random existing stat up to the item's cap on that stat for that rarity.";
    private readonly string upgradePropertyString = "<size=32>ENHANCE PROPERTY</size>\nIncrease the value of a random existing property up to the item's cap on that property for that rarity.";
    private readonly string addPropertyString = "<size=32>ADD PROPERTY</size>\nAdd a new property if there is an empty slot for it.  The property will likely be a native one for that item but there is a small chance it could be any property.";
    private readonly string removePropertyString = "<size=32>REMOVE PROPERTY</size>\nRemove an existing property.  This will leave an empty slot that can be filled with something else.";
    private readonly string craftInstr = "<size=32>CRAFT</size>\ncraft new items from scratch.  You need to discover/unlock the recipe and have the required anvil level in addition to the materials to craft a particular piece of gear.  Equipment takes time to craft and upgrades can speed it up.  You can queue additional items to start when the previous ones are finished.";
    private readonly string databaseInstr = "<size=32>DATABASE</size>\nOnce you salvage a specific equipment piece enough times, the blacksmith will learn all about it.  You'll be able to see what the high and low rolls are for each rarity you have salvaged as well as what special properties are natively to it.";
    private readonly string fusionInstr = "<size=32>FUSION</size>\nFuse two pieces of equipment together for unpredictable results.  You might get worthless junk, or a weaker or stronger version of one of the source equipment, or maybe a whole different item which has a chance to be unique.";

    [Header("Panels")]
    public CanvasGroup buttonPanel;
    public CanvasGroup chooseEquipPanel;
    public CanvasGroup costPanel;
    public CanvasGroup databaseEntryPanel;
    public CanvasGroup enhancePanel;
    public CanvasGroup upgradeBuyPointsPanel;

    [Header("Confirmation Stuff")]
    public CanvasGroup confirmationPanel;
    public Image confirmationImage;
    public TMP_Text confirmationText;

    [Header("Option Buttons")]
    public Button rerollButton;
    public Transform rerollBtnMask;
    public Button enhanceButton;
    public Transform enhanceBtnMask;
    public Button craftButton;
    public Transform craftBtnMask;
    public Button fusionButton;
    public Transform fusionBtnMask;
    public CanvasGroup startBackButtonBox;
    public Button doItButton;
    public TMP_Text doItButtonText;

    [Header("Feature Overlay Stuff")]
    public CanvasGroup featureOverlayPanel;
    /// <summary>
    /// True while the upgrade overlay is shown. ToggleOverlay flips it at its end, so code that
    /// needs the overlay rebuilt sets it to false and then calls ToggleOverlay, which then takes
    /// its opening branch.
    /// </summary>
    private bool overlayOpen;
    public TMP_Text activityNumHeroesText;
    public TMP_Text activityHeroesEffectText;
    public TMP_Text blacksmithBonusesText;
    public TMP_Text upgradesBoxLabel;
    /// <summary>
    /// Unspent upgrade points, refreshed by UpdateBlacksmithUpgradePoints. ActivateTab shows the
    /// alert icon when this is above zero.
    /// </summary>
    public int availableUpgPoints;
    public TMP_Text curentUpgPointsText;
    [SerializeField]private Button resetPointsBtn;
    [SerializeField]private TMP_Text resetAvailText;
    public Slider blacksmithPropertySlider;
    [SerializeField]private TMP_Text randPropText;
    [SerializeField]private TMP_Text nativePropText;
    public Transform upgradeNodeContainer;
    /// <summary>
    /// Nodes found under upgradeNodeContainer in Awake. LoadUpgradeNodes and CheckForUnlocks walk
    /// all of them.
    /// </summary>
    private FeatureUpgradeNode[] featureUpgradeNodes;
    /// <summary>
    /// Node picked in ShowUpgradeConfirmationBox. ConfirmAction upgrades it when blacksmithMode is
    /// Upgrade.
    /// </summary>
    private FeatureUpgradeNode selectedUpgNode;

    [Header("Settings Stuff")]
    [SerializeField]private CanvasGroup advSalvageOptionsPanel;
    /// <summary>
    /// Several settings appear in more than one panel, so each has an array of toggles or boxes.
    /// SetConfirmationToggle writes the saved value into every copy.
    /// </summary>
    public Toggle[] confirmActionToggle;
    public Toggle confirmUpgradesToggle;
    public Transform[] autoRaritySalvageBox;
    public Image[] autoRaritySalvageImage;
    public Transform[] ignoreRaritySalvageCraftingBox;
    public Toggle[] ignoreRarityToggle;
    public Transform[] quickSalvageToggleBox;
    public Toggle[] quickSalvageToggle;
    public Transform[] maxPropToggleBox;
    public Toggle[] maxPropToggle;
    public Transform[] minLevelToggleBox;
    public TMP_Dropdown[] minLevelDropdown;
    public Transform[] saveQuestToggleBox;
    public Toggle[] saveQuestToggle;
    public Transform rerollToggleBox;
    public Toggle rerollElementToggle;
    public Toggle rerollPropToggle;
    public Toggle rerollRarityToggle;

    [Header("Selected Equip Stuff")]
    public CanvasGroup selectedEquipSlotContainer;
    /// <summary>
    /// The two selected-item slots. Only EnterFusionMode shows index 1, because the other modes use
    /// a single item.
    /// </summary>
    public InventorySlot[] selectedEquipSlot;
    public GameObject salvageAnimation;
    public GameObject rerollImage;

    [Header("Filter Buttons")]
    public Image filterWeapon;
    public Image filterShield;
    public Image filterChest;
    public Image filterHead;
    public Image filterLegs;
    public Image filterFeet;
    public Image filterAcc;

    /// <summary>
    /// Current view and action. Back, ConfirmAction, ProcConfirmationBox, DiscountCost,
    /// ChangeEquipPage, DisplayEquipment and SelectItem all branch on it, so it must be set before
    /// costs are calculated or equipment is listed.
    /// </summary>
    public BlacksmithMode blacksmithMode;
    public GameObject equipmentSlotsParent;
    InventorySlot[] equipmentSlots;
    /// <summary>
    /// Slot filter for the equipment lists; none shows every slot. SetFilter switches a slot on, or
    /// back to none when the same slot is clicked again.
    /// </summary>
    private EquipSlot currentFilter = EquipSlot.none;
    public TMP_Text equipPageText;
    /// <summary>
    /// Zero-based page into the current list. The Enter*Mode methods reset it to 0 unless they are
    /// called from Back.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Definition of the item being crafted or shown in the database, or of the selected equipment
    /// in the other modes. ResetWindowsToStartingPositions sets it to null, which Back reads as
    /// "nothing selected" in craft and database modes.
    /// </summary>
    private ItemData selectedEquipData;
    public Transform advSalvageButton;

    [Header("Salvage Stuff")]
    public GameObject salvageResourcePrefab;
    [SerializeField]private Transform salvageOptionsBox;

    [Header("Costs Stuff")]
    public Transform costBoxContainer;
    CostBoxSimple[] costBoxes;
    /// <summary>
    /// maxCrafting and maxFusing are set while the batch loops run, so StartCraftingItem and
    /// StartFusion skip their per-call UI reset. The batch method does that reset once at the end.
    /// </summary>
    private bool maxCrafting;
    private bool maxFusing;
    /// <summary>
    /// Stored so that ConfirmAction can rerun StartCraftingMax or StartFusionMax with the same
    /// queue choice after the confirmation box.
    /// </summary>
    private bool useQueues;
    /// <summary>
    /// True only while ConfirmAction dispatches. It tells the batch methods that the user already
    /// confirmed, so they run instead of opening the box again.
    /// </summary>
    private bool confirmed;

    /// <summary>
    /// upgradeMode is the chosen enhance function. none means the enhance panel is showing with no
    /// function picked, and Back uses this to decide how far to step back.
    /// </summary>
    [Header("Enhance Stuff")]
    public EquipUpgradeMode upgradeMode;
    public Button enhanceLevelButton;
    public Button enahncePropertyButton;
    public Button enhanceRarityButton;
    public Button enhanceElementButton;
    public Button changeElementButton;
    public Button addPropertyButton;
    public Button removePropertyButton;
    public Image increaseRarityTip;
    public Image upgradeStatTip;
    public Image upgradePropertyTip;
    public Image changeElementTip;
    public Image addPropertyTip;
    public Image removePropertyTip;
    [SerializeField]private Transform propertySelectBox;
    [SerializeField]private Toggle[] propertySelectToggle;
    [SerializeField]private Image[] propertySelectImage;
    [SerializeField]private TMP_Text[] propertySelectValue;
    [SerializeField]private TMP_Text[] propertySelectText;
    /// <summary>
    /// Index into selectedEquip[0].properties. It is set by the property toggles through
    /// SelectProperty and by ShowUpgradeCosts, and EnhanceItem uses it to enhance or remove a
    /// property.
    /// </summary>
    int selectedPropertyIndex;
    public TMP_Text enhanceFunctionText;
    public TMP_Text upgradeTimesText;
    public TMP_Text upgradeResultsText;

    [Header("Forge Stuff")]
    public CanvasGroup forgePanel;
    public Transform forgeSlotContainer;
    /// <summary>
    /// UI forge slots in hierarchy order. LoadForgeSlots binds the i-th player forge to the i-th
    /// slot.
    /// </summary>
    ForgeSlot[] forgeSlots;
    public TMP_Text maxQueueText;
    public Transform forgeQueueContainer;
    BlacksmithQueueSlot[] queueSlots;
    [SerializeField]private Transform craftMaxBox;
    [SerializeField]private Transform fuseMaxBox;

    /// <summary>
    /// selectedQueue is the queue entry opened in ShowQueueDetails; CancelQueue and
    /// MoveQueueToFront act on it.
    /// </summary>
    [Header("Queue Details Panel")]
    public BlacksmithQueue selectedQueue;
    public CanvasGroup queueDetailsPanel;
    public InventorySlot[] fuseSlots;
    public Transform craftSlot;
    public Image craftImage;
    public Transform queueDetailsCostContainer;
    InventorySlot[] costSlots;
    public Button moveFrontButton;
    public TMP_Text functionText;
    public TMP_Text queueDurationText;

    [Header("Database Stuff")]
    public Button crappyButton;
    public Button commonButton;
    public Button uncommonButton;
    public Button rareButton;
    public Button uberButton;
    public Button epicButton;
    public Button legendaryButton;
    public Button mythicButton;
    public Button divineButton;
    public Button awesomeButton;
    public Toggle autoSalvageToggle;
    public TMP_Text DBnameText;
    public TMP_Text DBdescText;
    public TMP_Text DBmaxSlotsText;
    public TMP_Text craftingInfoText;
    public TMP_Text weaponShieldText;
    public TMP_Text weaponShieldText2;
    /// <summary>
    /// Discovery metrics for the selected item id. DiscountCost reads it in craft and enhance
    /// modes, and the database view reads it for every reveal threshold.
    /// </summary>
    ItemMetrics selectedItemMetrics;
    public GameObject statBoxContainer;
    public GameObject statBoxPrefab;
    public GameObject propertyBoxContainer;
    public Image[] propertyImage;
    public Transform[] propertyMandIcon;
    public TMP_Text[] propertyDesc;
    public TMP_Text overflowPropText;
    public Sprite question;

    [Header("Buy Upgrade Point Stuff")]
    public Transform upgCostBoxContainer;
    CostBoxSimple[] upgPointCostBoxes;

    /// <summary>
    /// Chance that a reroll is free, computed in UpdateBonuses as 1 minus the reciprocal of a bonus
    /// product. RerollItem charges only when a random number exceeds it.
    /// </summary>
    public double freeRerollChance;


    /// <summary>
    /// Caches the component arrays first, then switches every panel's GameObject on and passes each
    /// CanvasGroup to GM.TabSwitcher with false. GetComponentsInChildren without includeInactive
    /// returns only components on active objects. The arrays therefore hold what is active when
    /// Awake runs. Their lengths set the page size, cost box count and queue slot count that later
    /// methods index into.
    /// </summary>
    public void Awake()
    {
        equipmentSlots = equipmentSlotsParent.GetComponentsInChildren<InventorySlot>();
        costBoxes = costBoxContainer.GetComponentsInChildren<CostBoxSimple>();
        forgeSlots = forgeSlotContainer.GetComponentsInChildren<ForgeSlot>();
        queueSlots = forgeQueueContainer.GetComponentsInChildren<BlacksmithQueueSlot>();
        salvageResourceBoxes = resourceBoxGrid.GetComponentsInChildren<ResourceBox>();
        featureUpgradeNodes = upgradeNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>();
        upgPointCostBoxes = upgCostBoxContainer.GetComponentsInChildren<CostBoxSimple>();
        costSlots = queueDetailsCostContainer.GetComponentsInChildren<InventorySlot>();

        // Each panel is activated here and then passed to GM.TabSwitcher with false below. The
        // panels start active in the hierarchy but switched off through the switcher.
        buttonPanel.gameObject.SetActive(true);
        chooseEquipPanel.gameObject.SetActive(true);
        costPanel.gameObject.SetActive(true);
        databaseEntryPanel.gameObject.SetActive(true);
        enhancePanel.gameObject.SetActive(true);
        upgradeBuyPointsPanel.gameObject.SetActive(true);
        queueDetailsPanel.gameObject.SetActive(true);
        doItButton.gameObject.SetActive(true);
        startBackButtonBox.gameObject.SetActive(true);
        forgePanel.gameObject.SetActive(true);
        advSalvageOptionsPanel.gameObject.SetActive(true);
        featureOverlayPanel.gameObject.SetActive(true);
        selectedEquipSlotContainer.gameObject.SetActive(true);

        GM.TabSwitcher(chooseEquipPanel, false, true);
        GM.TabSwitcher(costPanel, false, true);
        GM.TabSwitcher(databaseEntryPanel, false, true);
        GM.TabSwitcher(enhancePanel, false, true);
        GM.TabSwitcher(upgradeBuyPointsPanel, false, true);
        GM.TabSwitcher(queueDetailsPanel, false, true);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, true);
        GM.TabSwitcher(startBackButtonBox, false, true);
        GM.TabSwitcher(forgePanel, false, true);
        GM.TabSwitcher(advSalvageOptionsPanel, false, true);
        GM.TabSwitcher(featureOverlayPanel, false, true);
        GM.TabSwitcher(selectedEquipSlotContainer, false, true);
    }

    /// <summary>
    /// Runs once player data is loaded. It binds the blacksmith feature, forge party and building
    /// that FixedUpdate, UpdateBonuses and AdjustWorkers read, then rebinds each salvage resource
    /// box to the player's resource of the same type. ConfirmNumberOfForgeSlots runs before
    /// LoadForgeSlots so the slot UI is built from the adjusted forge list.
    /// </summary>
    public void SetUpOnStartup()
    {
        blacksmithFeature = GM.player.GetFeature(Feature.blacksmith);
        blacksmithParty = GM.heroMgr.GetParty(Activities.forge);
        blacksmithBuilding = GM.player.fortress.GetBuilding(BuildingType.Blacksmith);

        blacksmithMode= BlacksmithMode.None;
        ClearSelectedItems();

        //check salvage values for updates in case any items were in inventory
        foreach (ResourceBox thingy in salvageResourceBoxes)
            thingy.AssignResource(GM.player.GetResource(thingy.resource.type),
                0.5f, false);

        GM.player.blacksmith.ConfirmNumberOfForgeSlots(GM);
        LoadForgeSlots();
        UpdateFeatureXpBar();
        ResetWindowsToStartingPositions();
        ResetInstructionText();
        UpdateForgeQueues();
        CheckEmptyForge();
        LoadUpgradeNodes();
        SetMinLevelToggle();
        UpdateRerollToggles();
        // A zero change just refreshes the worker label, bonuses and building slot.
        AdjustWorkers(0);
        upgradeResultsText.text="";
    }
    /// <summary>
    /// Only gathers time, and only while the game runs and the feature is unlocked, so Update's
    /// ticks wait until then. Both counters grow by the same scaled step.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GM.gameIsRunning) return;
        if (!blacksmithFeature.unlocked) return;
        float dur = Time.fixedDeltaTime*GM.gameSpeed;
        slowTickTime += dur;
        tickTime += dur;
    }
    /// <summary>
    /// Spends the gathered time. A fast tick advances every forge by tickTime and refreshes forge
    /// timers only in the craft, fusion and main views where they are shown. It then counts down
    /// the upgrade grid reset timer and zeroes tickTime. A slow tick recomputes bonuses before
    /// UpdatePassiveCraftQuality, which reads craftSpeedBonus, then refreshes alerts and resource
    /// boxes and zeroes slowTickTime.
    /// </summary>
    void Update()
    {
        if (tickTime >= tickPeriod*GM.gameSpeed)
        {
            foreach (BlacksmithForge forge in GM.player.blacksmith.blacksmithForges)
                forge.MakeForgeProgress(tickTime, GM);
            if (blacksmithMode == BlacksmithMode.Craft || blacksmithMode == BlacksmithMode.Fusion 
                || blacksmithMode==BlacksmithMode.None)
                UpdateForgeTimers();

            // Counts down by the same scaled seconds as the forges. UpdateGridTimer enables the
            // reset button at 0 or below, and is only called here while the overlay is open.
            GM.player.blacksmith.upgradeGridResetTimer -= tickTime;
            if (overlayOpen) UpdateGridTimer();
            tickTime = 0;
        }
        if (slowTickTime >= slowTickPeriod*GM.gameSpeed)
        {
            UpdateBonuses();
            UpdatePassiveCraftQuality(slowTickTime);
            CheckEmptyForge();
            CheckForNewBlacksmithResources();
            slowTickTime = 0;
        }
    }
    /// <summary>
    /// Called when the tab is shown. Resource boxes get updateFrequency 1 (DeactivateTab sets 0),
    /// the header starts special rotation 9 and the selection is cleared. At most one hint shows
    /// per call: the level hint first, and the workers hint only on a later call once workers are
    /// unlocked.
    /// </summary>
    public void ActivateTab()
    {
        foreach (ResourceBox thingy in salvageResourceBoxes)
        {
            thingy.UpdateAmountDisplayed();
            thingy.updateFrequency = 1f;
        }
        GM.headerMgr.InitiateSpecialRotation(9);
        ClearSelectedItems();

        //hint
        Hint blackHint = GM.player.GetHint(9);
        if (!blackHint.completed)
        {
            GM.GenHintBox(ArrowDir.up, -213, 130, "This is your Blacksmithery level.  All actions here will give XP.  Gaining levels will award upgrade points and unlock new functions.", "Look\nHere", 50);
            blackHint.CompleteHint();
        }
        else
        {
            //hint 2
            Hint blackHint2 = GM.player.GetHint(1421);
            if (!blackHint2.completed && GM.player.IsUnlocked(Unlocks.workers))
            {
                GM.GenHintBox(ArrowDir.up, 562, 128, "Workers can now be assigned here, but they only speed up crafting and fusion, so don't put any here unless you are doing those things", "Look\nHere");
                blackHint2.CompleteHint();
            }
        }
        // initialSetup true only redraws the auto-rarity images from the saved value, without
        // cycling it.
        ClickAutoRaritySalvageButton(true);
        SetupButtons();
        ChangeEquipPage(0);
        UpdateBlacksmithUpgradePoints();
        if (availableUpgPoints > 0) blacksmithAlertIcon.gameObject.SetActive(true);
        else blacksmithAlertIcon.gameObject.SetActive(false);
        BGMcontroller.Instance.SwapMusic(AudioTrack.blacksmith, GM.player.settings.audioVolume);
    }

    /// <summary>
    /// Discounts an item quantity, rounds it up with 1 as the minimum, then merges it into
    /// itemCostList by id. For example, quantity 3 with an overall divisor of 2 gives 1.5, rounded
    /// up to 2. A new id stores the passed Item object itself, so callers pass fresh copies, as
    /// CalculateCraftingCosts does.
    /// </summary>
    public void AddMatToCosts(Item item)
    {
        double rawCost = DiscountCost(item.quantity);
        //round up, no zero amounts
        item.quantity = Convert.ToInt32(Math.Ceiling(rawCost));
        if (item.quantity <= 1) item.quantity = 1;

        // Merging keeps one entry per id, so DisplayCosts needs one cost box per distinct id
        // rather than one per call.
        bool alreadyIn = false;
        foreach (Item existing in itemCostList)
        {
            if (item.id == existing.id)
            {
                existing.quantity += item.quantity;
                alreadyIn = true;
            }
        }
        if (!alreadyIn)
            itemCostList.Add(item);
    }
    /// <summary>
    /// Discounts a resource amount and merges it into resourceCostList by type; a new type stores
    /// the passed object itself. CalculateEnhanceCosts and CalculateFusionCosts sometimes add to
    /// resourceCostList directly, which skips both the discount and the merge.
    /// </summary>
    public void AddResourceToCosts(Resource res)
    {
        res.amount = DiscountCost(res.amount);
        if (res.amount < 0.1) return;
        if (res.amount < 1) res.amount = 1;

        bool alreadyIn = false;
        foreach (Resource existing in resourceCostList)
        {
            if (res.type == existing.type)
            {
                existing.amount += res.amount;
                alreadyIn = true;
            }
        }
        if (!alreadyIn) resourceCostList.Add(res);
    }
    /// <summary>
    /// Adds one salvage roll. The amount is raised to at least 1, and the type is appended to
    /// salvageTypeList on every call, duplicates included, giving one fade effect per roll. The
    /// amount is merged into salvageRewards by type.
    /// </summary>
    public void AddSalvageReward(Resource resource)
    {
       
        bool alreadyIn = false;
        ResourceType saveType = resource.type;
        if (resource.amount < 1) resource.amount = 1;
        salvageTypeList.Add(saveType);

        foreach (Resource existing in salvageRewards)
        {
            if (existing.type == resource.type)
            {
                existing.amount += resource.amount;
                alreadyIn = true;
            }
        }
        if (!alreadyIn) salvageRewards.Add(resource);
    }
    /// <summary>
    /// Changes the assigned workers through GM, then refreshes the label, the bonuses (workers feed
    /// crafting and fusion speed), the overlay if it is open, and the fortress building slot.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(blacksmithFeature, amount);
        workerText.text = blacksmithFeature.assignedWorkers.ToString("n0");
        UpdateBonuses();
        if (overlayOpen) UpdateOverlayBonuses();
        GM.fortressMgr.GetBuildingSlot(blacksmithBuilding.id).UpdateWorkers();
    }
    /// <summary>
    /// Steps back one level in the current mode. With nothing selected it returns to the main
    /// buttons. Otherwise it drops the selection and reopens the mode's list with back true, which
    /// keeps the current page. Enhance has an extra level: with a function chosen it returns to the
    /// enhance panel and keeps the item. Every path switches the do-it button off.
    /// </summary>
    public void Back()
    {
        upgradeResultsText.text="";
        // RollAgain shares the Reroll branch because it is the reroll view after a roll has been
        // made.
        switch (blacksmithMode)
        {
            case BlacksmithMode.Craft:
                if (selectedEquipData == null) ResetWindowsToStartingPositions();                
                else
                { 
                    selectedEquipData = null;
                    ClearSelectedItems();
                    EnterCraftMode(true);
                    craftMaxBox.gameObject.SetActive(false);
                    GM.TabSwitcher(costPanel, false, false);
                }
                break;
            case BlacksmithMode.Database:
                if (selectedEquipData == null) ResetWindowsToStartingPositions();
                else
                {
                    selectedEquipData = null;
                    EnterDatabaseMode(true);
                    DestroyAllStatBoxes();
                    ClearSelectedItems();
                }
                break;
            case BlacksmithMode.RollAgain:
            case BlacksmithMode.Reroll:
                if (selectedEquip.Count == 0) ResetWindowsToStartingPositions();
                else
                {
                    ClearSelectedItems();
                    EnterRerollMode(true);
                    GM.TabSwitcher(costPanel, false, false);
                }
                break;
            case BlacksmithMode.Salvage:
                if (selectedEquip.Count == 0) ResetWindowsToStartingPositions();
                else
                {
                    EnterSalvageMode(true);
                    ClearSelectedItems();
                }
                break;
            case BlacksmithMode.Enhance:
                if (selectedEquip.Count == 0) ResetWindowsToStartingPositions();
                else if (upgradeMode == EquipUpgradeMode.none)
                {
                    ClearSelectedItems();
                    EnterEnhanceMode(true);
                }
                else
                {
                    // Keeps selectedEquip so the enhance panel reopens on the same item; only the
                    // function choice is undone.
                    upgradeMode = EquipUpgradeMode.none;
                    GM.TabSwitcher(chooseEquipPanel, false, false);
                    GM.TabSwitcher(costPanel, false, false);
                    GM.TabSwitcher(enhancePanel, true, false);
                }
                break;
            case BlacksmithMode.Fusion:
                if (selectedEquip.Count==0) ResetWindowsToStartingPositions();
                else
                {
                    EnterFusionMode(true);
                    ClearSelectedItems();
                    GM.TabSwitcher(costPanel, false, false);
                }
                break;
            default:
                ResetWindowsToStartingPositions();
                break;
        }
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
    }
    /// <summary>
    /// Lists item definitions for the crafting view. It takes each id from
    /// ItemData.GetEquipIdList(0, 9999, true) that matches the slot filter, is craftable, and has a
    /// crafting-unlocked metric of at least 1. A new ItemData is built for each id.
    /// </summary>
    private void BuildEquipListForCraftingDisplay()
    {
        filteredItemListForCrafting.Clear();

        foreach (int id in ItemData.GetEquipIdList(0, 9999, true))
        {
            ItemData temp = new ItemData(id);
            if (currentFilter == EquipSlot.none || currentFilter == temp.slot)
            {
                if (temp.craftable && GM.player.inv.GetItemMetrics(temp.id).GetMetricValue(MetricType.craftingUnlocked) >= 1)
                    filteredItemListForCrafting.Add(temp);
            }
        }
    }
    /// <summary>
    /// Lists every equipment definition that matches the slot filter, discovered or not. The
    /// database view decides how much of each entry to reveal.
    /// </summary>
    private void BuildEquipListForDbDisplay()
    {
        filteredItemListForDB.Clear();

        foreach (int id in ItemData.GetEquipIdList(0, 9999, true))
        {
            ItemData temp = new ItemData(id);
            if (temp.type == ItemType.equipment)
                if (currentFilter == EquipSlot.none || currentFilter == temp.slot)                
                    filteredItemListForDB.Add(temp);            
        }
    }
    /// <summary>
    /// Copies the player's inventory equipment that matches the slot filter, in inventory order.
    /// </summary>
    private void BuildEquipListForDisplay()
    {
        filteredItemList.Clear();

        foreach (Equipment temp in GM.player.inv.equipment)
        {
            if (currentFilter == EquipSlot.none || currentFilter == temp.GetData().slot)
            {
                filteredItemList.Add(temp);
            }
        }
    }
    /// <summary>
    /// Enables a database rarity button and lights its highlight only for the displayed rarity.
    /// Index 1 of GetComponentsInChildren&lt;Image&gt; is the second Image found, and the search
    /// counts the button's own object first, so the highlight must stay second in the hierarchy.
    /// </summary>
    public void ButtonTrue(Button button, Rarity rarity, Rarity checkRarity)
    {
        button.interactable = true;
        if (rarity == checkRarity) button.GetComponentsInChildren<Image>()[1].color = Color.white;
        else button.GetComponentsInChildren<Image>()[1].color = Color.clear;
    }
    /// <summary>
    /// Disables a rarity button the item has not been recorded at, and hides its highlight.
    /// </summary>
    public void ButtonFalse(Button button)
    {
        button.interactable = false;
        button.GetComponentsInChildren<Image>()[1].color = Color.clear;
    }   
    /// <summary>
    /// Handles the remove button of a selected slot. Reroll, enhance and craft allow only one
    /// selected item, so removing it is the same as Back. In fusion, removing the only item clears
    /// the selection; with two items, the chosen slot is emptied and its entry removed from
    /// selectedEquip. The do-it button is then hidden.
    /// </summary>
    public void CancelItemFromCraftFuse(int slot)
    {
        if (blacksmithMode == BlacksmithMode.Reroll ||
            blacksmithMode == BlacksmithMode.Enhance ||
            blacksmithMode == BlacksmithMode.Craft)
        {
            //remove the other slot
            Back();
            return;
        }

        if (selectedEquip.Count == 0) return;
        if (selectedEquipSlot[slot].item == null) return;

        if (selectedEquip.Count == 1 && slot==0)
        {
            ClearSelectedItems();
        }
        else if (selectedEquip.Count ==2)
        {
            if (slot == 1) selectedEquipSlot[0].AddItem(selectedEquipSlot[1].item, false);
            selectedEquipSlot[slot].ClearSlot();
            selectedEquip.Remove(selectedEquip[slot]);
        }
        CustomFunx.HideObject(doItButton.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }
    /// <summary>
    /// Spends the pending costs with no affordability check of its own, so callers run CheckCosts
    /// first. Consumables and other items go through separate inventory calls, both tagged with the
    /// blacksmith feature.
    /// </summary>
    void ChargeForServices()
    {
        foreach (Resource res in resourceCostList)
            GM.player.SpendResource(res.type, res.amount);
        foreach (Item item in itemCostList)
        {
            if (item.GetData().type == ItemType.consumable)
                GM.inventoryMgr.DestroyConsumable(item.id, item.quantity, Feature.blacksmith);
            else
                GM.inventoryMgr.DestroyMaterial(item.id, item.quantity, Feature.blacksmith);
        }
    }
    /// <summary>
    /// Decides whether newly gained equipment is kept. The checks run in this order: a full
    /// equipment inventory, the item's own auto-salvage setting, the minimum level, missing max
    /// properties, then the rarity limit. It returns the equipment to keep it, or null once it has
    /// been salvaged or dropped. offline only suppresses the messages.
    /// </summary>
    public Equipment CheckForAutoSalvage(Equipment equip, Feature fromWhatFeature, bool offline, ItemMetrics itemMetrics)
    {
        //funnel junk equipment gained into salvaging
        if (!GM.player.inv.HaveSpace(GM, ItemType.equipment, false, 1))
        {
            // Purchase 60 turns the full-inventory case into an auto-salvage. Without it the item
            // is dropped with only a popup. Null is returned either way.
            if(GM.player.GetPurchase(60).purchased>0)
            {
                // SalvageItem gets offlineGains true here whatever offline is. The salvage
                // therefore skips its on-screen effects, and it still clears the player's current
                // selection.
                GM.blacksmithMgr.SalvageItem(true, equip);
                if (!offline) GM.PopUpMessage("You had no room for " + equip.GetData().name + " so it was auto salvaged");
            }
            else if (!offline) GM.PopUpBox("Equipment Inventory Full", "You had no room for " + equip.GetData().name + " so you just dropped it!  You better make some space!", 2, Feature.inventory, "", equip.GetData().image);
            return null;
        }
        if (itemMetrics.GetMetricValue(MetricType.autoSalvage) > 0)
        {
            GM.blacksmithMgr.SalvageItem(true, equip);
            if (!offline) GM.PopUpMessage(equip.GetData().name + " was auto salvaged per your setting!");
            return null;
        }
        // The dropdown sets autoSalvageLevel in steps. A value of 20, for example, salvages any
        // item whose level is below 20.
        if (GM.player.blacksmith.autoSalvageLevel > equip.level)
        {
            GM.blacksmithMgr.SalvageItem(true, equip);
            if (!offline) GM.PopUpMessage(equip.GetData().name + " was auto salvaged due to its level!");
            return null;
        }
        if (GM.player.blacksmith.autoSalvageNonMaxProp && !equip.HasMaxProps())
        {
            GM.blacksmithMgr.SalvageItem(true, equip);
            if (!offline) GM.PopUpMessage(equip.GetData().name + " was auto salvaged because it had too few properties!");
            return null;
        }
        // rarityAutoSalvage -1 turns this check off, since the lowest rarity, crappy, is 0. At 1,
        // rarity values 0 and 1 are salvaged. ignoreAutoSalvageForCraftingToggle can exempt
        // crafted items.
        if (GM.player.blacksmith.rarityAutoSalvage >= (int)equip.rarity)
        {
            if (fromWhatFeature == Feature.blacksmith && GM.player.blacksmith.ignoreAutoSalvageForCraftingToggle)
                return equip;
            else
            {
                GM.blacksmithMgr.SalvageItem(true, equip);
                if (!offline) GM.PopUpMessage(equip.GetData().name + " was auto salvaged because it was " + equip.rarity.ToString());
                return null;
            }
        }
        return equip;
    }
    /// <summary>
    /// Stops the header rotation unless skipRotation is set, and sets resource box updates to 0,
    /// which CheckForNewBlacksmithResources treats as the tab being hidden.
    /// </summary>
    public void DeactivateTab(bool skipRotation)
    {
        if(!skipRotation)GM.headerMgr.EndSpecialRotation();
        foreach (ResourceBox thingy in salvageResourceBoxes)
             thingy.updateFrequency = 0;
    }

    /// <summary>
    /// Copies each recipe cost into a new Resource or Item before adding it, because the add
    /// methods discount and store the object they receive. Passing the ItemData's own entries would
    /// change the recipe. It does not clear the lists; SelectCraftItem gives it fresh ones.
    /// </summary>
    void CalculateCraftingCosts()
    {
        foreach (Resource res in selectedEquipData.craftingResourceCosts)
        {
            Resource temp = new Resource(res.type,res.amount);
            AddResourceToCosts(temp);
        }
        foreach (Item item in selectedEquipData.craftingItemCosts)
        {
            Item temp = new Item(item.id,item.quantity);
            AddMatToCosts(temp);
        }
    }
    /// <summary>
    /// The reroll price grows with the item's reroll count: each recipe resource costs (amount ×
    /// 0.1 × times rerolled)^0.75. With amount 100 and 4 rerolls that is 40^0.75, about 15.9. On
    /// the first reroll the formula gives 0, and DiscountCost raises it to 1. No items are charged.
    /// </summary>
    void CalculateRerollCosts()
    {
        itemCostList.Clear();
        resourceCostList.Clear();
        int timesRolled = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.rerolled));
        
        foreach (Resource res in selectedEquip[0].GetData().craftingResourceCosts)
        {
            Resource temp = new Resource(res.type)
            {
                amount = Math.Pow(res.amount * 0.1 * timesRolled, 0.75),
            };
            AddResourceToCosts(temp);
        }
    }
    /// <summary>
    /// Prices the chosen enhance function from the item's recipe, level, rarity and how often that
    /// function was used, through the cost helpers. Each case has its own formulas and entry
    /// limits. An upgradeMode with no case returns with both lists empty.
    /// </summary>
    void CalculateEnhanceCosts()
    {
        itemCostList.Clear();
        resourceCostList.Clear();
        int timesEnhanced;
        ResourceType resType;
        double resAmount;
        double multBy;
        switch (upgradeMode)
        {
            default:
                return;
            case EquipUpgradeMode.level:
                // Level-up price: one salvage material a tier above the item's tier, costing tier
                // × item level + times levelled. Then every recipe resource and item is scaled by
                // item level plus base level.
                timesEnhanced = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.levelUp));
                resType = CustomFunx.GetSalvageMatFromTier(selectedEquip[0].GetData().equipTier + 1);
                resAmount = (selectedEquip[0].GetData().equipTier * selectedEquip[0].level) + timesEnhanced;
                AddResourceToCosts(new Resource(resType, resAmount));
                // equipmentTotalScale adds the rolled level to the definition's level; item level
                // 10 on a level 4 base gives 14.
                double equipmentTotalScale = selectedEquip[0].level + selectedEquip[0].GetData().level;
                //tier up every 3 times
                int multRes = Convert.ToInt32(Math.Floor((timesEnhanced + 1) / (double)3));
                // multRes is floor((times + 1) / 3): 0 for the first two level-ups, 1 from the
                // third, 2 from the sixth. Each recipe resource costs (amount × 0.1 × scale)^(1 +
                // 0.08 × times). Salvage resources rise a tier and divide by 1.5 on every multRes
                // step. Others skip the first step and then divide by 8 per tier. With multRes 2,
                // a salvage resource rises two tiers at amount/2.25; any other rises one tier at
                // amount/8.
                foreach (Resource res in selectedEquip[0].GetData().craftingResourceCosts)
                {
                    Resource temp = new Resource(res.type, res.amount * 0.1 * (equipmentTotalScale));
                    temp.amount = Math.Pow(temp.amount, 1 + (0.08 * timesEnhanced));
                    //multiply as you go, larger multiplier for salvage mats
                    for (int i = 0; i < multRes; i++)
                    {
                        if (res.GetSuperType() == ResourceSuperType.salvage)
                        {
                            temp.IncreaseTier();
                            temp.amount /= 1.5;
                        }
                        else if (i >= 1)
                        {
                            temp.IncreaseTier();
                            temp.amount /= 8;
                        }                            
                    }
                    AddResourceToCosts(temp);
                }
                foreach (Item item in selectedEquip[0].GetData().craftingItemCosts)
                {
                    // Items cost ceil((quantity × 0.15 × scale)^(1 + 0.1 × times)). Quantity 4 at
                    // scale 10 with no previous level-ups gives 6 before the discount.
                    int itemAmount = Convert.ToInt32(Math.Ceiling(Math.Pow(item.quantity * 0.15 * equipmentTotalScale, 1 + 0.1 * timesEnhanced)));
                    Item temp = new Item(item.id, itemAmount);
                    AddMatToCosts(temp);
                }
                break;
            // Rarity price: recipe resources at (amount × 0.2 × (rarity + 1))^1.25, one resource
            // picked by base level band, each recipe item at (rarity + 1) × 4, and one emblem item
            // for the current rarity.
            case EquipUpgradeMode.rarity:
                foreach (Resource res in selectedEquip[0].GetData().craftingResourceCosts)
                {
                    // Checked before each add, so at most 6 recipe entries get in. Merges into an
                    // existing type do not grow the count.
                    if (resourceCostList.Count <= 5)
                    {
                        Resource temp = new Resource(res.type)
                        {
                            amount = Math.Pow(res.amount * 0.2 * ((int)selectedEquip[0].rarity + 1), 1.25),
                        };
                        AddResourceToCosts(temp);
                    }
                }
                //add rarity resource based on level and existing rarity
                if(selectedEquip[0].GetData().level<=2) resType= ResourceType.wood;
                else if (selectedEquip[0].GetData().level <= 4) resType = ResourceType.ore;
                else if (selectedEquip[0].GetData().level <= 6) resType = ResourceType.gems;
                else if (selectedEquip[0].GetData().level <=  8) resType = ResourceType.runestones;
                else resType = ResourceType.prints;

                // The band resource costs base level × (rarity + 2)^3. Base level 3 at rarity
                // value 2 gives ore at 3 × 64 = 192 before the discount.
                Resource res2 = new Resource(resType,selectedEquip[0].GetData().level *Math.Pow((int)selectedEquip[0].rarity+2, 3));
                AddResourceToCosts(res2);
                //add itmes scaling with rarity
                foreach (Item item in selectedEquip[0].GetData().craftingItemCosts)
                {
                    Item temp = new Item(item.id, (((int)selectedEquip[0].rarity + 1))*4);
                    AddMatToCosts(temp);
                }
                //add emblem
                AddMatToCosts(new Item(ItemData.GetEmblemId(selectedEquip[0].rarity)));
                break;
            // Add-property price scales with the current property count. Recipe resources cost
            // (amount × 0.4 × (count + 1))^1.2, a band resource by base level costs level × (count
            // + 2)^3, and each recipe item costs (count + 1) × 8. Base level 5 with 2 properties
            // gives gems at 5 × 64 = 320.
            case EquipUpgradeMode.addProperty:
                int propCount = selectedEquip[0].properties.Count;
                foreach (Resource res in selectedEquip[0].GetData().craftingResourceCosts)
                {
                    if (resourceCostList.Count <= 5)
                    {
                        Resource temp = new Resource(res.type)
                        {
                            amount = Math.Pow(res.amount * 0.4 * (propCount + 1), 1.2),
                        };
                        AddResourceToCosts(temp);
                    }
                }
                //add resource based on level and property count
                if(selectedEquip[0].GetData().level <=3) resType= ResourceType.ore;
                else if (selectedEquip[0].GetData().level <= 6) resType = ResourceType.gems;
                else if (selectedEquip[0].GetData().level <=  9) resType = ResourceType.runestones;
                else resType = ResourceType.prints;

                res2 = new Resource(resType,selectedEquip[0].GetData().level*Math.Pow(propCount + 2, 3));
                AddResourceToCosts(res2);
                //add items scaling with property count
                foreach (Item item in selectedEquip[0].GetData().craftingItemCosts)
                {
                    Item temp = new Item(item.id, (propCount+1)*8);
                    AddMatToCosts(temp);
                }
                break;
            // Enhance-property price. Like level-up, it starts with a salvage material one tier
            // above the item's tier at tier × level + times. Recipe resources cost (amount × 0.25
            // × (times + 1))^1.3 while at most 6 entries exist. A band resource costs level ×
            // (times + 1)^3, and each recipe item costs (times + 1) × 3.
            case EquipUpgradeMode.enhanceProperty:
                timesEnhanced = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.enhancedProp));
                resType = CustomFunx.GetSalvageMatFromTier(selectedEquip[0].GetData().equipTier + 1);

                resAmount = (selectedEquip[0].GetData().equipTier * selectedEquip[0].level) + timesEnhanced;
                AddResourceToCosts(new Resource(resType, resAmount));

                foreach (Resource res in selectedEquip[0].GetData().craftingResourceCosts)
                {
                    if (resourceCostList.Count <= 6)
                    {
                        Resource temp = new Resource(res.type)
                        {
                            amount = Math.Pow(res.amount * 0.25 * (timesEnhanced + 1), 1.3),
                        };
                        AddResourceToCosts(temp);
                    }
                }
                //add resource based on level and times enhanced
                if(selectedEquip[0].GetData().level <=3) resType= ResourceType.ore;
                else if (selectedEquip[0].GetData().level <= 6) resType = ResourceType.gems;
                else if (selectedEquip[0].GetData().level <=  9) resType = ResourceType.runestones;
                else resType = ResourceType.prints;

                res2 = new Resource(resType,selectedEquip[0].GetData().level*Math.Pow(timesEnhanced + 1, 3));
                AddResourceToCosts(res2);
                //add itmes scaling times enhanced
                foreach (Item item in selectedEquip[0].GetData().craftingItemCosts)
                {
                    Item temp = new Item(item.id, (timesEnhanced + 1) * 3);
                    AddMatToCosts(temp);
                }
                break;
            // Remove-property price depends only on base level. The turds entry is added straight
            // to resourceCostList, so its level × 10 is neither discounted nor raised to 1. From
            // base level 5, a turds6 cost equal to the level is added through the discount, plus
            // item 1001 at ceil(level × 5).
            case EquipUpgradeMode.removeProperty:
                Resource resTurds = new Resource(ResourceType.turds)
                {
                    amount = selectedEquip[0].GetData().level * 10,
                };
                resourceCostList.Add(resTurds);
                if (selectedEquip[0].GetData().level >= 5)
                {
                    resTurds = new Resource(ResourceType.turds6)
                    {
                        amount = selectedEquip[0].GetData().level,
                    };
                    AddResourceToCosts(resTurds);
                }
                //add items scaling with level
                int num = Convert.ToInt32(Math.Ceiling(selectedEquip[0].GetData().level * 5));
                Item enchantGuide = new Item(1001, num);
                AddMatToCosts(enchantGuide);
                break;
            // Enhance-element price: recipe resources as for enhance-property, then one ooze tier
            // by base level costing level × (times + 1)^3, divided by 1, 8, 64 or 512 for the
            // higher tiers. Level 7 with one earlier enhancement gives ooze3 at 7 × 8 / 64 =
            // 0.875, which DiscountCost raises to 1.
            case EquipUpgradeMode.enhanceElement:
                timesEnhanced = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.enhanceElement));
                foreach (Resource res in selectedEquip[0].GetData().craftingResourceCosts)
                {
                    if (resourceCostList.Count <= 6)
                    {
                        Resource temp = new Resource(res.type)
                        {
                            amount = Math.Pow(res.amount * 0.25 * (timesEnhanced + 1), 1.3),
                        };
                        AddResourceToCosts(temp);
                    }
                }

                multBy = 1;
                //make cost scale with level and # of times enhanced
                if (selectedEquip[0].GetData().level <= 3)
                    resType = ResourceType.ooze;
                else if (selectedEquip[0].GetData().level <= 6)
                {
                    resType = ResourceType.ooze2;
                    multBy = 8;
                }
                else if (selectedEquip[0].GetData().level <= 9)
                {
                    resType = ResourceType.ooze3;
                    multBy = 64;
                }
                else
                {
                    resType = ResourceType.ooze4;
                    multBy = 512;
                }
                res2 = new Resource(resType, selectedEquip[0].GetData().level*Math.Pow(timesEnhanced + 1, 3) / multBy);
                AddResourceToCosts(res2);
                break;
            // Change-element price has the same shape, with a limit of 8 entries and runestone
            // tiers divided by 1, 6, 36 or 216. Level 5 the first time gives runestones2 at 5 / 6,
            // which is raised to 1.
            case EquipUpgradeMode.changeElement:
                timesEnhanced = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.changeElement));
                foreach (Resource res in selectedEquip[0].GetData().craftingResourceCosts)
                {
                    if (resourceCostList.Count <= 8)
                    {
                        Resource temp = new Resource(res.type)
                        {
                            amount = Math.Pow(res.amount * 0.25 * (timesEnhanced + 1), 1.3),
                        };
                        AddResourceToCosts(temp);
                    }
                }

                multBy = 1;
                //make cost scale with level and # of times enhanced
                if (selectedEquip[0].GetData().level <= 3)
                    resType = ResourceType.runestones;
                else if (selectedEquip[0].GetData().level <= 6)
                {
                    resType = ResourceType.runestones2;
                    multBy = 6;
                }
                else if (selectedEquip[0].GetData().level <= 9)
                {
                    resType = ResourceType.runestones3;
                    multBy = 36;
                }
                else
                {
                    resType = ResourceType.runestones4;
                    multBy = 216;
                }
                res2 = new Resource(resType, selectedEquip[0].GetData().level*Math.Pow(timesEnhanced + 1, 3) / multBy);
                AddResourceToCosts(res2);
                break;
        }
    }
    /// <summary>
    /// Fusion price from both base levels. Mullets cost 50 × L1^1.75 × L2^1.75; two level 2 items
    /// give about 565. Above 10,000, 100,000 and 1,000,000 that base also adds mullets2, mullets3
    /// and mullets4 at /25, /500 and /10,000, appended without discount or merge. A salvage
    /// material of tier round((L1 × L2)^0.4) is added at L1 × L2; levels 5 and 4 give tier 3 at 20.
    /// </summary>
    void CalculateFusionCosts()
    {
        double level1 = 50 * Math.Pow(selectedEquip[0].GetData().level, 1.75) * Math.Pow(selectedEquip[1].GetData().level, 1.75);
        AddResourceToCosts(new Resource(ResourceType.mullets, level1));
        if(level1>10000) resourceCostList.Add(new Resource(ResourceType.mullets2, level1/25));
        if(level1>100000) resourceCostList.Add(new Resource(ResourceType.mullets3, level1/500));
        if(level1>1000000) resourceCostList.Add(new Resource(ResourceType.mullets4, level1/10000));

        ResourceType mat = CustomFunx.GetSalvageMatFromTier(Convert.ToInt32(Math.Pow(selectedEquip[0].GetData().level*selectedEquip[1].GetData().level,0.4)));
        AddResourceToCosts(new Resource(mat, selectedEquip[0].GetData().level * selectedEquip[1].GetData().level));
    }
    /// <summary>
    /// Sums each item's fusion time and scales the total by 0.69; 100 and 200 seconds give 207
    /// seconds. includeSpeedBonus is passed to each item's own calculation.
    /// </summary>
    public float CalculateFusionTime(Equipment equip1, Equipment equip2, bool includeSpeedBonus = false)
    {
        return (equip1.GetData().CalcFusionTime(GM, includeSpeedBonus) + equip2.GetData().CalcFusionTime(GM, includeSpeedBonus))*0.69f;
    }
    /// <summary>
    /// Hides the confirmation box with the tween setting and steps back one level.
    /// </summary>
    public void CancelAction()
    {
        CustomFunx.HideObject(confirmationPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        Back();
    }
    /// <summary>
    /// Cancels selectedQueue and refunds what was paid when it was queued: 80% normally, 90% at
    /// upgrade 902 level 1 and 100% from level 2. Resources are scaled in place, items are rounded
    /// down (7 at 80% gives 5), and fusion equipment comes back whole. The entry is then removed
    /// and the queue slots redrawn.
    /// </summary>
    public void CancelQueue()
    {
        float refundMod = 0.8f; //80% base
        if (GM.player.blacksmith.GetFeatureUpgrade(902).level == 1) refundMod = 0.9f; //90% if upgraded
        else if (GM.player.blacksmith.GetFeatureUpgrade(902).level >= 2) refundMod = 1f; //100% if upgraded
        foreach (Resource res in selectedQueue.resourcedPaid)
        {
            res.amount *= refundMod;
            GM.player.GainResource(res, GM, true);
        }
        foreach (Item item in selectedQueue.itemsPaid)
        {
            item.quantity = (int)Math.Floor(item.quantity * refundMod);
            GM.inventoryMgr.GainItem(item, false, Feature.none, false);
        }
        foreach (Equipment equip in selectedQueue.fusionEquipment)
        {
            GM.inventoryMgr.GainItem(equip, false, Feature.none, false);
        }
        HideBlackSmithQueuePanel();
        GM.player.blacksmith.blacksmithQueues.Remove(selectedQueue);
        UpdateForgeQueues();
        GM.PopUpBox("Queued Action Canceled", "That queued action was canceled and you were refunded "
            + DisplayConversions.Percentage(refundMod, 1) + " of the resources and items you paid to queue it", 2, Feature.blacksmith, "Icons/Bonuses/craftingQueue", null);
    }
    /// <summary>
    /// Moves the page by direction (positive next, negative previous, zero redraw) with
    /// wrap-around, then redraws. The last page index is floor((count − 1) / slots), so 25 entries
    /// on 10 slots gives index 2, three pages. Salvage counts the inventory's capacity instead of
    /// the filtered list, so its pages cover every inventory slot, empty ones included.
    /// </summary>
    public void ChangeEquipPage(int direction)
    {
        int totalPages = 0;

        switch (blacksmithMode)
        {
            //set up max pages
            case BlacksmithMode.Enhance:
            case BlacksmithMode.Fusion:
            case BlacksmithMode.Reroll:
            case BlacksmithMode.Salvage:
                if (filteredItemList.Count == 0) BuildEquipListForDisplay();
                if (blacksmithMode == BlacksmithMode.Salvage) totalPages = Convert.ToInt32(Math.Floor((GM.inventoryMgr.invEquipSize-1.0) / equipmentSlots.Length));
                else totalPages = Convert.ToInt32(Math.Floor((filteredItemList.Count - 1.0) / equipmentSlots.Length));
                break;
            case BlacksmithMode.Craft:
                if (filteredItemListForCrafting.Count == 0) BuildEquipListForCraftingDisplay();
                totalPages = Convert.ToInt32(Math.Floor((filteredItemListForCrafting.Count - 1.0) / equipmentSlots.Length));
                break;
            case BlacksmithMode.Database:
                if (filteredItemListForDB.Count == 0) BuildEquipListForDbDisplay();
                totalPages = Convert.ToInt32(Math.Floor((filteredItemListForDB.Count - 1.0) / equipmentSlots.Length));
                break;
        }        

        //change pages
        if (direction > 0)
        {
            if (currentPage == totalPages) currentPage = 0;
            else currentPage += 1;
        }
        else if (direction < 0)
        {
            if (currentPage == 0) currentPage = totalPages;
            else currentPage -= 1;
        }

        equipPageText.text = "Page " + (currentPage + 1).ToString() + " of " + (totalPages + 1).ToString();

        DisplayEquipment();
    }
    /// <summary>
    /// All-or-nothing affordability test over both cost lists. Items are checked with a count of 1.
    /// </summary>
    public bool CheckCosts()
    {
        foreach (Resource res in resourceCostList)
        {
            if (!GM.player.CanAffordResource(res)) return false;
        }
        foreach (Item item in itemCostList)
        {
            if (!GM.player.CanAffordItem(item, GM, 1)) return false;
        }
        return true;
    }
    /// <summary>
    /// Moves queued actions into idle forges, starting from the front, until the queue is empty or
    /// no forge is free. Costs were paid when the entry was queued, so loading charges nothing. An
    /// entry with an itemId is a craft; otherwise an entry with exactly two fusion items becomes a
    /// fusion.
    /// </summary>
    public void CheckBlacksmithQueue()
    {
        while (GM.player.blacksmith.blacksmithQueues.Count>0)
        {
            ForgeSlot loadSlot = CheckIfFreeForgeSlot();
            if (loadSlot == null) break;            
            if (GM.player.blacksmith.blacksmithQueues[0].itemId > 0)
            {
                ItemData itemData = new ItemData(GM.player.blacksmith.blacksmithQueues[0].itemId);
                loadSlot.blacksmithForge.LoadItemForCrafting(itemData);
                GM.PopUpBox("Crafting Commencing", "The blacksmith is loading up a " + itemData.name + " into the forge to be crafted!", 2, Feature.blacksmith, "", itemData.image);
                GM.player.blacksmith.blacksmithQueues.Remove(GM.player.blacksmith.blacksmithQueues[0]);

            }
            else if (GM.player.blacksmith.blacksmithQueues[0].fusionEquipment.Count == 2)
            {
                loadSlot.blacksmithForge.LoadQueueForFusion(GM, GM.player.blacksmith.blacksmithQueues[0]);
                GM.player.blacksmith.blacksmithQueues.Remove(GM.player.blacksmith.blacksmithQueues[0]);
            }
        }
        UpdateForgeQueues();
    }
    /// <summary>
    /// Keeps two feature alerts up to date: index 0 for an idle forge, once crafting is unlocked,
    /// and index 1 for unspent upgrade points. A forge counts as idle with no item id and no fusion
    /// items. The menu alert is raised only if the blacksmith alert setting is on and crafting is
    /// unlocked.
    /// </summary>
    public void CheckEmptyForge()
    {
        if(!blacksmithFeature.unlocked) return;

        bool newAlert = false;
        if (GM.player.blacksmith.GetAvailableUpgPoints(GM, blacksmithFeature) > 0) newAlert = true;
        bool idleForge = false;
        if (IsFunctionUnlocked(BlacksmithMode.Craft))
        {
            foreach (BlacksmithForge forge in GM.player.blacksmith.blacksmithForges)
            {
                if (forge.itemId == 0 && forge.fusionEquipment.Count==0)
                {
                    idleForge = true;
                }
            }
            if(idleForge)
                blacksmithFeature.AddAlert(0,"You have an idle blacksmith forge - go craft something!");
            else blacksmithFeature.ClearAlert(0);
        }
        if (newAlert)
            blacksmithFeature.AddAlert(1,"You have available blacksmith upgrade points to use!");
        else blacksmithFeature.ClearAlert(1);

        if (!GM.player.settings.IsEnabled(SettingType.blacksmithAlert) ) return;
        if (!IsFunctionUnlocked(BlacksmithMode.Craft)) return;

        if (newAlert) GM.menuController.SetAlert(Feature.blacksmith, 6);
        else if (idleForge) GM.menuController.SetAlert(Feature.blacksmith, 6);
    }
    /// <summary>
    /// Unlocks crafting of an equipment type once it is 100% discovered and has been salvaged at
    /// least once. Non-equipment, uncraftable, craft-only and already unlocked items return early.
    /// The unlock is recorded even before crafting itself is available. The popup only appears once
    /// upgrade 600, the crafting gate in IsFunctionUnlocked, has a level.
    /// </summary>
    public void CheckForCraftingUnlock(ItemData itemData, ItemMetrics itemMetrics)
    {
        if (itemData.type != ItemType.equipment) return;
        if (!itemData.craftable) return;
        if (ItemData.IsCraftOnly(itemData.id)) return;
        if (itemMetrics.GetMetricValue(MetricType.craftingUnlocked) >= 1) return;

        if (itemMetrics.GetMetricValue(MetricType.percentDiscovered) >= 100 
            && itemMetrics.GetMetricValue(MetricType.salvaged)>=1)
        {
            itemMetrics.UnlockCrafting();
            if(GM.player.blacksmith.GetFeatureUpgrade(600).level>0)
                GM.PopUpBox("Craft Recipe Unlocked", "The blacksmith has discovered enough about " + itemData.name + " to craft more of them!", 2, Feature.blacksmith, "Icons/Items/Equipment/" + itemData.id.ToString(), null);
        }
    }
    /// <summary>
    /// While the tab is hidden (updateFrequency 0 or less), reassigns with 1f each box whose
    /// resource amount is above zero.
    /// </summary>
    public void CheckForNewBlacksmithResources()
    {
        foreach (ResourceBox box in salvageResourceBoxes)
            if (box.resource.amount > 0 && box.updateFrequency <= 0)
                box.AssignResource(box.resource,1f,false);
    }
    /// <summary>
    /// Called after an upgrade, with its id. It first unlocks every locked node whose required
    /// nodes all reach their listed levels; unlockNodeRequired and unlockLevelsRequired are
    /// parallel lists walked with one index. It then runs the side effect for the upgraded id, and
    /// finally SetupButtons, which id 950 skips by returning early.
    /// </summary>
    public void CheckForUnlocks(int id)
    {
        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            if (!node.upgrade.unlocked)
            {
                node.SetTooltip();
                int i = 0;
                bool meetsRequirements = true;
                foreach (int upgId in node.data.unlockNodeRequired)
                {
                    if (GM.player.blacksmith.GetFeatureUpgrade(upgId).level
                        < node.data.unlockLevelsRequired[i])
                    {
                        meetsRequirements = false;
                    }
                    i++;
                }
                if (meetsRequirements)
                {
                    node.UnlockNode(Feature.blacksmith);
                }         
            }
        }

        switch (id)
        {
            case 200:
                GM.PopUpBox("Rerolling Unlocked", "You can now reroll the stats on equipment for a modest cost", 3, Feature.blacksmith, "Icons/UI/die", null);
                break;
            case 302:
                GM.player.inv.ConfirmItemSlots(GM, true, false, false, false);
                break;
            case 400:
                GM.PopUpBox("Enhancing Unlocked", "You can now enhance equipment for a moderate cost", 3, Feature.blacksmith, "Icons/UI/blacksmith/enhance", null);
                break;
            case 600:
                
                GM.PopUpBox("Crafting Unlocked", "You can now craft equipment!", 3, Feature.blacksmith, "Icons/Upgrades/20-2", null);
                break;
            case 701:
            case 901:
            case 1001:
                GM.PopUpBox("Crafting Queue Unlocked", "You can now queue one additional equipment for crafting", 3, Feature.blacksmith, "Icons/Bonuses/craftingQueues", null);
                UpdateForgeQueues();
                break;
            case 802:
                GM.PopUpBox("Property Experimentation Unlocked", "You now have an adjustable setting to determine if crafted equipment tends to have native or random properties more often", 3, Feature.blacksmith, "Icons/UI/exclamation", null);
                //refreshes it
                overlayOpen = false;
                // Setting overlayOpen to false first makes ToggleOverlay take its opening branch,
                // which rebuilds the overlay contents.
                ToggleOverlay();
                break;
            case 950:
                GM.player.maps.GetMap(MapType.infinity, 4).Unlock(GM);
                GM.PopUpBox("Infinity Portal Discovered!", "That upgrade unlocked another infinity portal!  " + RandGen.GetCongrats(), 3, Feature.blacksmith, "Maps/Types/infinity");
                return;
            case 1000:
                GM.PopUpBox("Fusion Unlocked", "You can now fuse equipment!", 3, Feature.blacksmith, "Icons/UI/blacksmith/fusion", null);
                break;
            case 2000:
                GM.pageMgr.ShowPageWindow(5);
                UpdateBonuses();
                //refreshes it
                overlayOpen = false;
                ToggleOverlay();
                break;
        }
        SetupButtons();
    }
    /// <summary>
    /// Returns the first forge slot that is active, bound to a forge and idle, in hierarchy order.
    /// Returns null when all are busy or hidden.
    /// </summary>
    public ForgeSlot CheckIfFreeForgeSlot()
    {
        foreach (ForgeSlot slot in forgeSlots)
            if (slot.isActiveAndEnabled && slot.blacksmithForge!=null &&
                slot.blacksmithForge.IsIdle()) return slot;
        //no available slots
        return null;
    }
    public bool CheckIfQueueAvailable()
    {
        if (GM.player.blacksmith.blacksmithQueues.Count < maxForgeQueues) return true;
        else return false;
    }
    /// <summary>
    /// Empties both selection slots and assigns a new list rather than clearing the old one. Any
    /// list already passed on, for example to AddBlacksmithFusionQueue, is left as it was.
    /// </summary>
    public void ClearSelectedItems()
    {
        selectedEquipSlot[0].ClearSlot();
        selectedEquipSlot[1].ClearSlot();
        selectedEquip = new List<Equipment>();
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
    }
    /// <summary>
    /// Cycles the auto-salvage rarity limit from -1 (off) up to the purchase 71 count minus 1, then
    /// back to -1. With 3 purchased it goes −1, 0, 1, 2, −1. The images show a not-found icon when
    /// off, otherwise the icon named after the rarity.
    /// </summary>
    public void ClickAutoRaritySalvageButton(bool initialSetup = false)
    {
        int maxLevel = GM.player.GetPurchase(71).purchased-1;
        if (!initialSetup)
        {
            if (GM.player.blacksmith.rarityAutoSalvage == maxLevel) GM.player.blacksmith.rarityAutoSalvage = -1;
            else GM.player.blacksmith.rarityAutoSalvage++;
        }
        if (GM.player.blacksmith.rarityAutoSalvage <= -1)
        {
            foreach (Image img in autoRaritySalvageImage)
                img.sprite = Resources.Load<Sprite>("Icons/UI/NotFound");
        }
        else
        {
            foreach (Image img in autoRaritySalvageImage)
                img.sprite = Resources.Load<Sprite>("Icons/Rarity/" + ((Rarity)GM.player.blacksmith.rarityAutoSalvage).ToString());
        }
    }
    /// <summary>
    /// Called when a forge finishes a craft. It builds the equipment from itemId with the forge's
    /// crafting bonus, grants XP from it, adds it to the inventory, then updates metrics, quest
    /// progress, one particle and the achievement check.
    /// </summary>
    public void CompleteCraftingItem(int itemId, float craftingBonus)
    {
        //gen the equipment without a level scaling
        Equipment equip = new Equipment(itemId, GM, Feature.blacksmith, 0, 0, true,false, craftingBonus);
        //gain xp
        GainBlacksmithXP(equip, BlacksmithMode.Craft);
        GM.inventoryMgr.GainItem(equip, false, Feature.blacksmith, false);
        GM.player.metrics.UpdateMetric(MetricType.equipmentCrafted, 1);
        GM.player.quester.ApplyQuestProgress(QuestType.craft, 1);
        GM.player.GainResource(ResourceType.particles, 1, GM, false);
        GM.cheevMgr.CheckCheevProgress(5400,0);
        GM.PopUpBox("Crafting Complete", "Crafting is complete on a " + DisplayConversions.FormatRarityString(equip.rarity,"") + " "+equip.GetData().name + "! " + RandGen.GetCongrats(), 2, Feature.blacksmith,"", equip.GetData().image);
        
    }
    /// <summary>
    /// Builds the fusion result from a forge's two items through a cascade of stages. Each stage is
    /// tried only if every earlier one produced nothing, and the result is then granted with XP,
    /// metrics and a popup. fusionQualityBonus divides every stage threshold, so a higher bonus
    /// shifts results toward later stages, down to the final guaranteed one.
    /// </summary>
    public void CompleteFusion(BlacksmithForge forge)
    {
        //high level allows level to go to 1, low level limits it
        double bsLevel = blacksmithFeature.level;
        // The floor of the random level is a third of the two item levels, capped at blacksmith
        // level minus 3 and raised to 0. Levels 30 and 30 at blacksmith 15 give 20, capped to 12,
        // so the result level is random between 12 and 15.
        double fuseLevel =(forge.fusionEquipment[0].level+forge.fusionEquipment[1].level)/3;
        if (fuseLevel > bsLevel-3)fuseLevel = bsLevel-3;
        if (fuseLevel < 0) fuseLevel = 0;
        double level = CustomFunx.GetRandomNumber(fuseLevel,bsLevel); 

        //rarity total determines how the final results works
        int rarityTotal = (int)forge.fusionEquipment[0].rarity + (int)forge.fusionEquipment[1].rarity;
        // rarityTotal is at least 1, and the rarity bonus is rarityTotal^0.3. Rarity values 4 and
        // 4 give 8^0.3, about 1.87; stage three narrows this, and the last stage uses it to pick
        // the item.
        if (rarityTotal < 1) rarityTotal = 1;
        
        //rarity bonus makes it easier to get higher rarities
        currentFusionRarityBonus = Math.Pow(rarityTotal,0.3);
        
        //generate item based on results
        bool failure = false;
        Equipment finalEquip = null;
        double resultRoll = CustomFunx.GetRandomNumber(0,1);
        // Item id 1 as either source forces the next stage's failure result, which is itself id 1.
        if (forge.fusionEquipment[0].id == 1 ||
            forge.fusionEquipment[1].id == 1)
        { resultRoll = 0.00001; }
        //33% chance to get Rusty Nail -be sure this is 1st
        if (resultRoll < 0.1 || resultRoll < 0.333/fusionQualityBonus)
        {
            // The failure chance is the larger of 10% and 33.3% / fusionQualityBonus: 33.3% at
            // bonus 1, 16.65% at bonus 2, and never below 10%.
            finalEquip = new Equipment(1, GM, Feature.blacksmith, level, 0, false, true);
            failure = true;
        }
        //chance to get the first combined item
        if (finalEquip == null)
        {
            // A copy of the first or second source, 25% each at bonus 1, with the constructor's
            // last flag false.
            resultRoll = CustomFunx.GetRandomNumber(0,1);
            if (resultRoll < 0.25/fusionQualityBonus)
            {
                finalEquip = new Equipment(forge.fusionEquipment[0].id, GM, Feature.blacksmith, level, 0, false, false);
            }
            else if (resultRoll < 0.50/fusionQualityBonus)
            {
                finalEquip = new Equipment(forge.fusionEquipment[1].id, GM, Feature.blacksmith, level, 0, false, false);
            }
        }
        //chance to get the first combine item but forced first property
        if (finalEquip == null)
        {
            // Before this stage the rarity bonus is redrawn between 1 and its current value, so
            // later stages get a bonus no larger than before. The same 25%/25% copy roll then
            // follows, with the last flag true.
            currentFusionRarityBonus = CustomFunx.GetRandomNumber(1,currentFusionRarityBonus);
            resultRoll = CustomFunx.GetRandomNumber(0,1);
            if (resultRoll < 0.25/fusionQualityBonus)
            {
                finalEquip = new Equipment(forge.fusionEquipment[0].id, GM, Feature.blacksmith, level, 0, false, true);
            }
            else if (resultRoll < 0.50/fusionQualityBonus)
            {
                finalEquip = new Equipment(forge.fusionEquipment[1].id, GM, Feature.blacksmith, level, 0, false, true);
            }
        }
        //chance to get a combined item
        if (finalEquip == null)
        {
            // At 50% (bonus 1) the result is a different item near the sources' base levels. Six
            // equal bands of a second roll pick within ±0.75 of the average level, anything from 1
            // up to average + 0.75, or the same two kinds of window around each source's level.
            resultRoll = CustomFunx.GetRandomNumber(0,1);
            if (resultRoll < 0.5/fusionQualityBonus)
            {
                int id;
                //get id of an item between the ends of the ranges
                double avgLev = (forge.fusionEquipment[0].GetData().level + forge.fusionEquipment[1].GetData().level) / 2;
                resultRoll = CustomFunx.GetRandomNumber(0,1);
                if (resultRoll < 0.16666)
                { id = CustomFunx.GetRandomItemInList(ItemData.GetEquipIdList(avgLev - 0.75, avgLev + 0.75, false)); }
                else if (resultRoll < 0.33333)
                { id = CustomFunx.GetRandomItemInList(ItemData.GetEquipIdList(1, avgLev + 0.75, false)); }
                else if (resultRoll < 0.50000)
                { id = CustomFunx.GetRandomItemInList(ItemData.GetEquipIdList(forge.fusionEquipment[0].GetData().level - 0.75, forge.fusionEquipment[0].GetData().level + 0.75, false)); }
                else if (resultRoll < 0.6666)
                { id = CustomFunx.GetRandomItemInList(ItemData.GetEquipIdList(1, forge.fusionEquipment[0].GetData().level + 0.75, false)); }
                else if (resultRoll < 0.8333)
                { id = CustomFunx.GetRandomItemInList(ItemData.GetEquipIdList(forge.fusionEquipment[1].GetData().level - 0.75, forge.fusionEquipment[1].GetData().level + 0.75, false)); }
                else
                { id = CustomFunx.GetRandomItemInList(ItemData.GetEquipIdList(1, forge.fusionEquipment[1].GetData().level + 0.75, false)); };

                finalEquip = new Equipment(id, GM, Feature.blacksmith, level, 0, false, true);
            }
        }
        //chance to get a unique "craft only" item
        if (finalEquip == null)
        {
            // A craft-only item: 25% with the last flag false and another 25% with it true, at
            // bonus 1.
            resultRoll = CustomFunx.GetRandomNumber(0,1);
            if (resultRoll < 0.25/fusionQualityBonus)
            {
                finalEquip = new Equipment(CustomFunx.GetRandomItemInList(ItemData.craftOnlyEquips), GM, Feature.blacksmith, level, 0, false, false);
            }
            else if (resultRoll < 0.50/fusionQualityBonus)
            {
                finalEquip = new Equipment(CustomFunx.GetRandomItemInList(ItemData.craftOnlyEquips), GM, Feature.blacksmith, level, 0, false, true);
            }                
        }
        //guaranteed regular fusion equip piece- always include forced properties
        if (finalEquip == null)
        {
           // Reached when every roll above missed. The id is chosen from the rarity bonus and
           // level, with the last flag false at 69% (bonus 1) and true otherwise.
           int id = ItemData.GetFusionEquipID(currentFusionRarityBonus,level);
            resultRoll = CustomFunx.GetRandomNumber(0,1);
             if (resultRoll < 0.69/fusionQualityBonus)
                 finalEquip = new Equipment(id, GM, Feature.blacksmith, level, 0, false, false);
             else finalEquip = new Equipment(id, GM, Feature.blacksmith, level, 0, false, true);
        }
        GM.inventoryMgr.GainItem(finalEquip, false, Feature.blacksmith,false);
        GainBlacksmithXP(finalEquip, BlacksmithMode.Fusion);
        GM.player.metrics.UpdateMetric(MetricType.equipmentFused, 1);
        GM.player.quester.ApplyQuestProgress(QuestType.fuse, 1);
        GM.player.GainResource(ResourceType.particles, 1, GM, false);
        GM.cheevMgr.CheckCheevProgress(5300,0);
        if (failure) GM.PopUpBox("Fusion Failure", "Fusion is complete!  The result was a " + DisplayConversions.FormatRarityString(finalEquip.rarity,"") + " " + finalEquip.GetData().name + "! " + RandGen.GetInsult(), 2, Feature.blacksmith, "", finalEquip.GetData().image);
        else GM.PopUpBox("Fusion Success", "Fusion is complete!  The result was a " + DisplayConversions.FormatRarityString(finalEquip.rarity,"") + " " + finalEquip.GetData().name + "! " + RandGen.GetCongrats(), 2, Feature.blacksmith, "", finalEquip.GetData().image);

        // Restores the neutral value so nothing outside a fusion sees the bonus.
        currentFusionRarityBonus = 1;
    }
    /// <summary>
    /// Runs the action for the current mode, either after the confirmation box or directly from
    /// ProcConfirmationBox. confirmed stays true during the call so StartCraftingMax and
    /// StartFusionMax run instead of asking again. The box is then closed.
    /// </summary>
    public void ConfirmAction()
    {
        confirmed = true;
        switch (blacksmithMode)
        {
            case BlacksmithMode.Craft:
                StartCraftingItem(true);
                break;
            case BlacksmithMode.CraftAll:
                StartCraftingMax(useQueues);
                break;
            case BlacksmithMode.Fusion:
                StartFusion(true);
                break;
            case BlacksmithMode.FuseAll:
                StartFusionMax(useQueues);
                break;
            case BlacksmithMode.Reroll:
                RerollItem();
                break;
            // After a reroll the mode is RollAgain. Confirming switches back to Reroll and
            // reselects the item, which recalculates the cost from the current reroll count, so
            // the next press performs the reroll.
            case BlacksmithMode.RollAgain:
                blacksmithMode = BlacksmithMode.Reroll;
                SelectItem(selectedEquip[0]);
                doItButtonText.text = "Reroll";
                break;
            case BlacksmithMode.Salvage:
                SalvageItem();
                break;
            case BlacksmithMode.Enhance:
                EnhanceItem();
                break;
            case BlacksmithMode.Upgrade:
                selectedUpgNode.Upgrade();
                break;
        }
        confirmed = false;
        GM.TabSwitcher(confirmationPanel, false, false);
    }
    /// <summary>
    /// Destroys every stat box under the container. GetComponentsInChildren&lt;Transform&gt;
    /// includes the container's own Transform, which is skipped so the container survives.
    /// </summary>
    public void DestroyAllStatBoxes()
    {
        foreach (Transform child in statBoxContainer.GetComponentsInChildren<Transform>())
        {
            if (child != statBoxContainer.transform)
                Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Picks the highest rarity this item has been recorded at, checking from awesome down, and
    /// falls back to crappy when none is recorded.
    /// </summary>
    public Rarity DetermineDefaultRarityDisplay(ItemMetrics entry)
    {
        if (entry.GetMetricValue(MetricType.awesome) >= 1) return Rarity.awesome;
        if (entry.GetMetricValue(MetricType.divine) >= 1) return Rarity.divine;
        if (entry.GetMetricValue(MetricType.mythic) >= 1) return Rarity.mythic;
        if (entry.GetMetricValue(MetricType.legendary) >= 1) return Rarity.legendary;
        if (entry.GetMetricValue(MetricType.epic) >= 1) return Rarity.epic;
        if (entry.GetMetricValue(MetricType.uber) >= 1) return Rarity.uber;
        if (entry.GetMetricValue(MetricType.rare) >= 1) return Rarity.rare;
        if (entry.GetMetricValue(MetricType.uncommon) >= 1) return Rarity.uncommon;
        if (entry.GetMetricValue(MetricType.common) >= 1) return Rarity.common;
        return Rarity.crappy;
    }
    /// <summary>
    /// Fills salvageRewards for one item. The roll count is (equipTier − 1) + (rarity − 2), at
    /// least 1; tier 3 at rarity value 4 gives 4 rolls. Rarity 0 items also get a bonus roll for
    /// the turds resources: 0.5% turds6, 0.5% turds5, 1% turds4, 2% turds3, 4% turds2, and
    /// otherwise turds at a random amount from 1 to the base level.
    /// </summary>
    public void DetermineSalvageRolls(Equipment thingToSalvage)
    {
        //one roll for the equip tier alone, plus 1 per rarity steps & bonus
        int num = thingToSalvage.GetData().equipTier - 1;
        num += (int)thingToSalvage.rarity - 2;
        if (num < 1) num = 1;
       
        //if its crappy, it rolls for its own "salvage materials"
        if ((int)thingToSalvage.rarity == 0)
        {
            double prob =CustomFunx.GetRandomNumber(0,1);
            if(prob<0.005) AddSalvageReward(new Resource(ResourceType.turds6,1));
            else if(prob<0.01) AddSalvageReward(new Resource(ResourceType.turds5,1));
            else if(prob<0.02) AddSalvageReward(new Resource(ResourceType.turds4,1));
            else if(prob<0.04) AddSalvageReward(new Resource(ResourceType.turds3,1));
            else if(prob<0.08) AddSalvageReward(new Resource(ResourceType.turds2,1));
            else
            {
                double amount = CustomFunx.GetRandomNumber(1, thingToSalvage.GetData().level);
                AddSalvageReward(new Resource(ResourceType.turds,amount));
            }
        }

        //initiate all the salvage rolls
        while (num > 0)
        {
            //roll for tier with some randomness and tier bonus improving odds
            int tier = thingToSalvage.GetData().equipTier; //this is direct tier
            //reroll increasing odds of tier up
            if (CustomFunx.GetRandomNumber(0,1) > Math.Pow(1 / salvageTierBoost, 0.2))
                tier += 3;
            //another reroll in case equipTier is 1 at first
            if (CustomFunx.GetRandomNumber(0,1) > Math.Pow(1 / salvageTierBoost, 0.5)) tier += 2;
            // Each roll starts at the item's tier and salvageTierBoost may raise it: +3 with
            // chance 1 − (1/boost)^0.2, +2 with 1 − (1/boost)^0.5, and +1 with 1 − 1/boost. At
            // boost 1 none apply; at boost 2 the chances are about 12.9%, 29.3% and 50%.
            if (CustomFunx.GetRandomNumber(0,1) > (1 / salvageTierBoost)) tier += 1;
            // Unity's integer Random.Range excludes its upper bound, so the +1 makes the tier
            // itself a possible result: tier 4 rolls 0 to 4.
            int roll = UnityEngine.Random.Range(0, tier + 1); //0 to tier, adjusting for tierBonus

            ResourceType type = CustomFunx.GetSalvageMatFromTier(roll);
            // Lower rolled tiers yield more. The upper bound is (tier − roll + 1)^(tier^0.3),
            // weighted by 1.4; tier 4 and roll 1 give a bound of 4^1.52, about 8.2.
            double amount = CustomFunx.WeightedRange(1, Math.Pow(tier - roll +1,Math.Pow(tier, 0.3)),1.4);
            // The salvage boost multiplies the amount. Rolls above the item's own tier, which only
            // the tier boosts can reach, keep a quarter of it.
            amount *= salvageResBoost;
            //cut unintended amounts multiple
            if (roll > thingToSalvage.GetData().equipTier) amount *= 0.25;
        
            if (amount < 1) amount =1;
            AddSalvageReward(new Resource(type,amount));
            num--;
        }
    }
    public void DirectToCraft()
    {
        GM.ChangeTabs(GM.blacksmithGroup);
        EnterCraftMode();
    }
    public void DirectToUpgrade()
    {
        GM.ChangeTabs(GM.blacksmithGroup);
        if(!overlayOpen) ToggleOverlay();
    }
    /// <summary>
    /// Divides a base cost by costReduxBonus, a discovery discount and a mode bonus, with 1 as the
    /// minimum. Craft and enhance read selectedItemMetrics; fusion reads both selected items; other
    /// modes, such as reroll, use only costReduxBonus. blacksmithMode and the selection must
    /// therefore be set before any cost is added.
    /// </summary>
    public double DiscountCost(double baseCost)
    {
        double discount = 1;
        double discountBy;
        double bonusMult = 1;
        switch(blacksmithMode)
        {
            case BlacksmithMode.Craft:
                // Crafting gets cheaper by 0.4% per softcapped crafted count and by up to 25% from
                // discovery. At 100% discovered and a softcapped count of 50, cost 100 becomes 100
                // / 1.25 / 1.2, about 66.7, with the other bonuses at 1.
                bonusMult = (1+CustomFunx.CalcSoftCappedCraftedAmount(selectedItemMetrics.GetMetricValue(MetricType.crafted))*0.004)* craftCostBonus;
                discountBy = selectedItemMetrics.GetMetricValue(MetricType.percentDiscovered);
                discount += (0.25 * discountBy/ 100);
                break;
            case BlacksmithMode.Enhance:
                bonusMult = enhanceCostBonus;
                discountBy = selectedItemMetrics.GetMetricValue(MetricType.percentDiscovered);
                discount += (0.25 * discountBy/ 100);
                break;
            // Each fused item contributes up to 12.5% by its own discovery, so two fully
            // discovered items give the same 1.25 divisor as one fully discovered craft.
            case BlacksmithMode.Fusion:
                bonusMult = fusionCostBonus;
                foreach (Equipment gear in selectedEquip)
                {
                    discountBy = gear.metrics.GetMetricValue(MetricType.percentDiscovered);
                    discount += (0.125 * discountBy/ 100);
                }
                break;
        }
        double newCost = baseCost / costReduxBonus / discount / bonusMult;
        if (newCost < 1) newCost = 1;
        return newCost;
    }
    /// <summary>
    /// Fills cost boxes in order, resources first and then items, and hides the rest. Returns false
    /// if any box reports its cost unaffordable. Needs at least as many cost boxes as cost entries.
    /// </summary>
    public bool DisplayCosts()
    {
        int totalIndex = 0;
        bool allFundsAvailable = true;

        foreach (Resource res in resourceCostList)
        {
            costBoxes[totalIndex].gameObject.SetActive(true);
            if (!costBoxes[totalIndex].AddResourceCost(res))
                allFundsAvailable = false;
            totalIndex++;
        }

        foreach (Item item in itemCostList)
        {
            costBoxes[totalIndex].gameObject.SetActive(true);
            if (!costBoxes[totalIndex].AddItemCost(item))
                allFundsAvailable = false;
            totalIndex++;
        }

        for (; totalIndex < costBoxes.Length; totalIndex++)
        {
            costBoxes[totalIndex].gameObject.SetActive(false);
        }

        return allFundsAvailable;
    }
    /// <summary>
    /// Fills the equipment slots for currentPage from the list that matches the mode. Inventory
    /// modes rebuild the filtered list and walk every slot. Craft and database modes fill slots up
    /// to the end of the page and hide the leftover ones.
    /// </summary>
    public void DisplayEquipment()
    {
        int startingPoint = currentPage * equipmentSlots.Length;
        int maxPoint = startingPoint + equipmentSlots.Length;
        int equipBox = 0;

        if (blacksmithMode == BlacksmithMode.Salvage || 
            blacksmithMode == BlacksmithMode.Reroll ||
            blacksmithMode ==BlacksmithMode.Enhance   ||
            blacksmithMode ==BlacksmithMode.Fusion)
        {
            BuildEquipListForDisplay();
            int maximum = filteredItemList.Count;

            for (int i = 0; i < equipmentSlots.Length; i++)
            {
                equipmentSlots[i].gameObject.SetActive(true);
                if (i < maximum && startingPoint < maximum)
                    equipmentSlots[i].AddItem(filteredItemList[startingPoint], false);
                else
                    equipmentSlots[i].ClearSlot();

                // Slots past the inventory capacity are hidden, so the last page shows only as
                // many slots as the inventory holds.
                if (startingPoint >= GM.inventoryMgr.invEquipSize)
                {
                    equipmentSlots[i].gameObject.SetActive(false);
                }

                startingPoint++;
            }
        }
        else if (blacksmithMode == BlacksmithMode.Craft)
        {
            BuildEquipListForCraftingDisplay();

            while (startingPoint < maxPoint && startingPoint < filteredItemListForCrafting.Count)
            {
                equipmentSlots[equipBox].item = null;
                equipmentSlots[equipBox].gameObject.SetActive(true);
                // Items whose crafting is not unlocked get a locked slot instead of a craft entry.
                if(GM.player.inv.GetItemMetrics(filteredItemListForCrafting[startingPoint].id).GetMetricValue(MetricType.craftingUnlocked)<1)                
                    equipmentSlots[equipBox].LockSlot();
                else equipmentSlots[equipBox].AddCraftingEquipment(filteredItemListForCrafting[startingPoint], false);
                
                startingPoint++;
                equipBox++;
            }
            //hide any remaining slots
            while (equipBox < equipmentSlots.Length)
            {
                equipmentSlots[equipBox].gameObject.SetActive(false);
                equipBox++;
            }
        }
        else if (blacksmithMode == BlacksmithMode.Database)
        {
            BuildEquipListForDbDisplay();

            while (startingPoint < maxPoint && startingPoint < filteredItemListForDB.Count)
            {
                equipmentSlots[equipBox].gameObject.SetActive(true);
                // Database slots hide the required-level badge.
                equipmentSlots[equipBox].requiredLevelBG.gameObject.SetActive(false);
                equipmentSlots[equipBox].AddDatabaseEquipment(filteredItemListForDB[startingPoint]);
                
                equipBox++;
                startingPoint++;
            }
            while (equipBox < equipmentSlots.Length)
            {
                equipmentSlots[equipBox].gameObject.SetActive(false);
                equipBox++;
            }
        }
    }
    /// <summary>
    /// Applies the chosen enhance function to selectedEquip[0], then charges. An unaffordable cost,
    /// or a property index beyond the item's properties, stops before anything changes or is
    /// charged. After any function the animation plays, costs are spent, a 25% chance gives one
    /// particle and quest progress is added. The view then returns to the enhance panel through
    /// SelectItem, discovery advances, and the cost lists are cleared.
    /// </summary>
    private void EnhanceItem()
    {
        if (!CheckCosts())
        {
            upgradeResultsText.text = "You can't afford that upgrade!";
            return;
        }
        switch (upgradeMode)
        {
            case EquipUpgradeMode.level:
                selectedEquip[0].LevelUp(GM, enhanceQualityBoost);
                upgradeResultsText.text = selectedEquip[0].GetData().name + " is now level " + Convert.ToInt32(selectedEquip[0].level);
                GainBlacksmithXP(selectedEquip[0], BlacksmithMode.Enhance, EquipUpgradeMode.level);
                break;
            case EquipUpgradeMode.enhanceProperty:
                if (selectedPropertyIndex >= selectedEquip[0].properties.Count)
                {
                    upgradeResultsText.text = "There was an error with the selected property!  The equipment was not upgraded and you were not charged";
                    Debug.Log("Tried to upgrade the " + selectedPropertyIndex + " index prop");
                    return;
                }
                double enhanceAmount;
                SpecialProperty prop = selectedEquip[0].properties[selectedPropertyIndex];
                enhanceAmount = prop.BlacksmithEnhanceProperty(selectedEquip[0].GetData(), selectedEquip[0].rarity,
                    selectedEquip[0].level, Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.enhancedProp)), enhanceQualityBoost);
                selectedEquip[0].metrics.UpdateMetric(MetricType.enhancedProp,1);

                upgradeResultsText.text = CustomFunx.GetGlobalModDescription(prop.bonus) + " was increased by " + DisplayConversions.Percentage(enhanceAmount, 2);
                GainBlacksmithXP(selectedEquip[0], BlacksmithMode.Enhance,EquipUpgradeMode.enhanceProperty);
                break;
            case EquipUpgradeMode.rarity:
                selectedEquip[0].UpgradeRarity(GM);
                GainBlacksmithXP(selectedEquip[0], BlacksmithMode.Enhance, EquipUpgradeMode.rarity);
                break;
            case EquipUpgradeMode.addProperty:
                selectedEquip[0].AddProperty(GM,false);
                GainBlacksmithXP(selectedEquip[0], BlacksmithMode.Enhance, EquipUpgradeMode.addProperty);
                break;
            case EquipUpgradeMode.removeProperty:
                selectedEquip[0].DeleteProperty(selectedPropertyIndex);
                GainBlacksmithXP(selectedEquip[0], BlacksmithMode.Enhance, EquipUpgradeMode.removeProperty);
                break;
            case EquipUpgradeMode.enhanceElement:
                // Picks a random element. If the item's affinity to it is negative, one more pick
                // is made, and the enhance applies to whichever element that second pick gives.
                Element newElement = CustomFunx.GetRandomNewElement(Element.none, Element.none, false);
                ElementalProperty tempEle = selectedEquip[0].GetElementalAffinity(newElement);
                if (tempEle.value < 0)
                {
                    newElement = CustomFunx.GetRandomNewElement(Element.none, Element.none, false);
                    tempEle = selectedEquip[0].GetElementalAffinity(newElement);
                }
                float ele =tempEle.Enhance((float)enhanceQualityBoost);

                upgradeResultsText.text = DisplayConversions.Percentage(ele,1) + " increase to " + newElement.ToString();
                selectedEquip[0].metrics.UpdateMetric(MetricType.enhanceElement, 1);
                break;
            case EquipUpgradeMode.changeElement:
                Element ele2 = CustomFunx.GetRandomNewElement(selectedEquip[0].GetData().defaultElement,selectedEquip[0].element, true);
                selectedEquip[0].element = ele2;
                upgradeResultsText.text = "This weapon's new damage element is " + ele2.ToString();
                selectedEquip[0].metrics.UpdateMetric(MetricType.changeElement, 1);
                break;
        }

        rerollImage.SetActive(true);
        rerollImage.GetComponent<ImageAnimation>().spritePerFrame = 1;
        rerollImage.GetComponent<ImageAnimation>().Restart();
        ChargeForServices();
        if (CustomFunx.GetRandomNumber(0,1) < 0.25)
        {
            GM.player.GainResource(ResourceType.particles, 1, GM, false);
        }
        GM.player.quester.ApplyQuestProgress(QuestType.enhance, 1);
        GM.TabSwitcher(costPanel, false, false);
        doItButton.interactable=false;
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
        GM.TabSwitcher(enhancePanel, true, false);
        // SelectItem rereads the item and recomputes which enhance buttons are usable, for example
        // disabling level-up once the item reaches the blacksmith's level.
        SelectItem(selectedEquip[0]);
        selectedItemMetrics.UpgradedItem(discoveryProgressBoost, selectedEquip[0].rarity);
        CheckForCraftingUnlock(selectedEquipData, selectedItemMetrics);
        // Cleared so the next function starts from empty lists.
        resourceCostList.Clear();
        itemCostList.Clear();
    }
    /// <summary>
    /// Opens the crafting list and forge panel. back true keeps currentPage, so returning from a
    /// selection shows the same page; only a fresh entry resets it to 0. Bonuses are refreshed
    /// first because DiscountCost reads them.
    /// </summary>
    public void EnterCraftMode(bool back = false)
    {
        UpdateBonuses();
        if (!back)currentPage = 0;
        blacksmithMode = BlacksmithMode.Craft;
        GM.TabSwitcher(buttonPanel, false, false);
        GM.TabSwitcher(chooseEquipPanel, true, false);
        GM.TabSwitcher(forgePanel, true, false);
        GM.TabSwitcher(selectedEquipSlotContainer, false, false);
        GM.TabSwitcher(startBackButtonBox, true, false);
        selectedEquipSlot[1].gameObject.SetActive(false);
        advSalvageButton.gameObject.SetActive(false);
        instructionBoxText.text = craftInstr;
        ChangeEquipPage(0);
        LoadForgeSlots();
        UpdateForgeQueues();
        
    }
    /// <summary>
    /// Opens the inventory list for salvage and shows the quick-salvage toggles and the advanced
    /// salvage button; the forge panel is hidden.
    /// </summary>
    public void EnterSalvageMode(bool back = false)
    {
        UpdateBonuses();
        if (!back) currentPage = 0;
        blacksmithMode = BlacksmithMode.Salvage;
        salvageOptionsBox.gameObject.SetActive(true);
        GM.TabSwitcher(buttonPanel, false, false);
        GM.TabSwitcher(chooseEquipPanel, true, false);
        GM.TabSwitcher(selectedEquipSlotContainer, true, false);
        GM.TabSwitcher(startBackButtonBox, true, false);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
        foreach (Transform box in quickSalvageToggleBox)
            CustomFunx.ShowObject(box.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        GM.TabSwitcher(forgePanel, false, false);
        selectedEquipSlot[1].gameObject.SetActive(false);
        advSalvageButton.gameObject.SetActive(true);
        instructionBoxText.text = salvageInstr;        
        ChangeEquipPage(0);
    }
    /// <summary>
    /// Opens the inventory list for rerolling and shows whichever forced-reroll toggles are
    /// unlocked.
    /// </summary>
    public void EnterRerollMode(bool back=false)
    {
        UpdateBonuses();
        if (!back) currentPage = 0;
        blacksmithMode = BlacksmithMode.Reroll;
        GM.TabSwitcher(buttonPanel, false, false);
        GM.TabSwitcher(chooseEquipPanel, true, false);
        GM.TabSwitcher(selectedEquipSlotContainer, true, false);
        GM.TabSwitcher(startBackButtonBox, true, false);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
        GM.TabSwitcher(forgePanel, false, false);
        selectedEquipSlot[1].gameObject.SetActive(false);
        advSalvageButton.gameObject.SetActive(false);
        ShowRerollToggleBox();
        instructionBoxText.text = rerollInstr;        
        ChangeEquipPage(0);
    }
    /// <summary>
    /// Opens the inventory list for enhancing; the enhance panel stays hidden until SelectItem
    /// picks an item.
    /// </summary>
    public void EnterEnhanceMode(bool back=false)
    {
        UpdateBonuses();
        if (!back) currentPage = 0;
        blacksmithMode = BlacksmithMode.Enhance;
        GM.TabSwitcher(buttonPanel, false, false);
        GM.TabSwitcher(chooseEquipPanel, true, false);
        GM.TabSwitcher(selectedEquipSlotContainer, true, false);
        GM.TabSwitcher(startBackButtonBox, true, false);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
        GM.TabSwitcher(enhancePanel, false, false);
        GM.TabSwitcher(forgePanel, false, false);
        selectedEquipSlot[1].gameObject.SetActive(false);
        advSalvageButton.gameObject.SetActive(false);
        instructionBoxText.text = enhanceInstr;        
        ChangeEquipPage(0);
    }
    /// <summary>
    /// Opens the full equipment definition list. Bonuses are not refreshed here, since nothing in
    /// this view is priced.
    /// </summary>
    public void EnterDatabaseMode(bool back=false)
    {
        if (!back) currentPage = 0;
        blacksmithMode = BlacksmithMode.Database;
        GM.TabSwitcher(buttonPanel, false, false);
        GM.TabSwitcher(databaseEntryPanel, false, false);
        GM.TabSwitcher(chooseEquipPanel, true, false);
        GM.TabSwitcher(selectedEquipSlotContainer, true, false);
        GM.TabSwitcher(startBackButtonBox, true, false);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
        GM.TabSwitcher(forgePanel, false, false);
        selectedEquipSlot[1].gameObject.SetActive(false);
        advSalvageButton.gameObject.SetActive(false);
        instructionBoxText.text = databaseInstr;        
        ChangeEquipPage(0);
    }
    /// <summary>
    /// Opens the inventory list with both selection slots for fusion. The fuse-all box appears only
    /// with purchase 257.
    /// </summary>
    public void EnterFusionMode(bool back=false)
    {
        UpdateBonuses();
        if (!back) currentPage = 0;
        blacksmithMode = BlacksmithMode.Fusion;
        GM.TabSwitcher(buttonPanel, false, false);
        GM.TabSwitcher(chooseEquipPanel, true, false);
        GM.TabSwitcher(selectedEquipSlotContainer, true, false);
        GM.TabSwitcher(startBackButtonBox, true, false);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
        GM.TabSwitcher(costPanel, false, false);
        GM.TabSwitcher(enhancePanel, false, false);
        GM.TabSwitcher(forgePanel, false, false);
        selectedEquipSlot[1].gameObject.SetActive(true);
        advSalvageButton.gameObject.SetActive(false);
        if (GM.player.GetPurchase(257).purchased > 0)
            fuseMaxBox.gameObject.SetActive(true);
        else fuseMaxBox.gameObject.SetActive(false);
        instructionBoxText.text = fusionInstr;
        ChangeEquipPage(0);
    }
    /// <summary>
    /// Grants XP by action, from the item's rolled level and base level. Crafting gives level^0.1 ×
    /// base^0.5 × 25, so level 10 on base 4 gives about 1.26 × 2 × 25 = 63. Salvage also scales
    /// with rarity, and enhance uses a factor per function. Functions with no case, such as the
    /// element ones, leave the amount at 0. The result is multiplied by blacksmithXpBonusMult and
    /// the XP bar redrawn.
    /// </summary>
    public void GainBlacksmithXP(Equipment equip, BlacksmithMode mode, EquipUpgradeMode enhanceMode=EquipUpgradeMode.none)
    {
        double num = 0;
        switch (mode)
        {
            case BlacksmithMode.Craft:
                 num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.5) * 25;
               break;
            case BlacksmithMode.Fusion:
                num = Math.Pow(equip.level, 0.11) * Math.Pow(equip.GetData().level, 0.5) * 25;
                break;
            case BlacksmithMode.Reroll:
                num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.4) * 5;
                break;
            case BlacksmithMode.Salvage:
                num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.7) * 5*CustomFunx.GetEquipStatPropRarityMod(equip.rarity);
                break;
            case BlacksmithMode.Enhance:
                switch (enhanceMode)
                {
                    case EquipUpgradeMode.level:
                        num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.5) * 10;
                        break;
                    case EquipUpgradeMode.rarity:
                        num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.5) * 50;
                        break;
                    case EquipUpgradeMode.enhanceProperty:
                        num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.4) * 10;
                        break;
                    case EquipUpgradeMode.addProperty:
                        num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.5) * 20;
                        break;
                    case EquipUpgradeMode.removeProperty:
                        num = Math.Pow(equip.level, 0.1) * Math.Pow(equip.GetData().level, 0.5) * 15;
                        break;
                }
                break;
        }
        blacksmithFeature.GainXP(num* blacksmithXpBonusMult, GM,blacksmithParty);
        UpdateFeatureXpBar();
    }
    /// <summary>
    /// Creates one salvage fade effect under the first selection slot. SetParent with
    /// worldPositionStays false keeps the local position at (0, 0, 1).
    /// </summary>
    public GameObject GenerateEffectPrefab()
    {
        Vector3 pos = new Vector3(0, 0, 1);
        GameObject box = Instantiate(salvageResourcePrefab, pos, Quaternion.identity);
        box.transform.SetParent(selectedEquipSlot[0].transform, false);
        return box;
    }
    /// <summary>
    /// Same pattern for database stat boxes, parented to statBoxContainer; DestroyAllStatBoxes
    /// removes them.
    /// </summary>
    public GameObject GenerateStatBoxPrefab()
    {
        Vector3 pos = new Vector3(0, 0, 1);
        GameObject box = Instantiate(statBoxPrefab, pos, Quaternion.identity);
        box.transform.SetParent(statBoxContainer.transform, false);
        return box;
    }
    /// <summary>
    /// Picks a random forge whose itemId is above 0, or returns null when there is none.
    /// </summary>
    public BlacksmithForge GetRandomInProgressCraft()
    {
        List<BlacksmithForge>forgeList=new List<BlacksmithForge>();
        foreach (BlacksmithForge forge in GM.player.blacksmith.blacksmithForges)
        {
            if (forge.itemId > 0) forgeList.Add(forge);
        }
        if (forgeList.Count == 0) return null;
        forgeList.Shuffle();
        return forgeList[0];
    }
    public void HideAdvSalvageOptions()
    {
        GM.TabSwitcher(advSalvageOptionsPanel, false, false);
    }
    public void HideBlackSmithQueuePanel()
    {
        GM.TabSwitcher(queueDetailsPanel, false, false);
    } 
    public void HideBuyPointsPanel()
    {
        GM.TabSwitcher(upgradeBuyPointsPanel, false, false);
        upgradesBoxLabel.text = "Blacksmithery Upgrades";
    }
    /// <summary>
    /// Reports whether a blacksmith function is available. Nothing is available while the feature
    /// is locked. Craft, reroll, enhance and fusion each need level 1 of their upgrade (600, 200,
    /// 400, 1000). Any other mode, such as salvage or database, is open once the feature is.
    /// </summary>
    public bool IsFunctionUnlocked(BlacksmithMode mode)
    {
        if (!blacksmithFeature.unlocked)  return false;

        switch (mode)
        {
            case BlacksmithMode.Craft:
                if (GM.player.blacksmith.GetFeatureUpgrade(600).level >= 1)  return true;
                else return false;                
            case BlacksmithMode.Reroll:
                if (GM.player.blacksmith.GetFeatureUpgrade(200).level >= 1) return true;
                else return false;
            case BlacksmithMode.Enhance:
                if (GM.player.blacksmith.GetFeatureUpgrade(400).level >= 1) return true;
                else return false;
            case BlacksmithMode.Fusion:
                if (GM.player.blacksmith.GetFeatureUpgrade(1000).level >= 1) return true;
                else return false;
        }
        return true;
    }
    /// <summary>
    /// Binds forges to slots in order, then hides and unbinds the leftover slots so
    /// CheckIfFreeForgeSlot skips them. Needs at least as many slots as forges.
    /// </summary>
    public void LoadForgeSlots()
    {
        int i = 0;
        foreach (BlacksmithForge forge in GM.player.blacksmith.blacksmithForges)
        {
            forgeSlots[i].LoadSlot(forge);
            i++;
        }
        while (i < forgeSlots.Count())
        {
            forgeSlots[i].gameObject.SetActive(false);
            forgeSlots[i].blacksmithForge = null;
            i++;
        }
    }
    public void LoadUpgradeNodes()
    {
        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            node.LoadUpgrade();
        }
    }
    /// <summary>
    /// Moves selectedQueue to the front when it is in the list but not first. Index 0 and −1 (no
    /// longer present, for example already loaded into a forge) both show the not-moved message.
    /// </summary>
    public void MoveQueueToFront()
    {
        int index = GM.player.blacksmith.blacksmithQueues.FindIndex(a => a == selectedQueue);
        if (index > 0)
        {
            GM.player.blacksmith.blacksmithQueues.MoveItemAtIndexToFront(index);
            HideBlackSmithQueuePanel();
            UpdateForgeQueues();
            GM.PopUpBox("Queue Moved to Front", "That queued blacksmith action was moved to the front of the list", 1, Feature.blacksmith, "Icons/Bonuses/craftingQueues", null);
        }
        else
        {
            GM.PopUpBox("Queue Not Moved", "That queued is either already 1st in the list or no longer in the list.  Perhaps a new action started while the window was open?", 3, Feature.blacksmith, "Icons/Bonuses/craftingQueues", null);
        }
    }
    /// <summary>
    /// Shows the confirmation box for the current mode. It runs the action straight away when the
    /// mode is RollAgain or when confirmations are off.
    /// </summary>
    public void ProcConfirmationBox()
    {
        if(blacksmithMode == BlacksmithMode.RollAgain)
        {
            ConfirmAction();
            return;
        }
        if (!GM.player.blacksmith.confirmActions)
        {
            ConfirmAction();
            return;
        }
        GM.TabSwitcher(confirmationPanel, true, false);
        switch (blacksmithMode)
        {
            case BlacksmithMode.Craft:
                confirmationImage.sprite = selectedEquipData.image;
                confirmationText.text = "You are about to craft a " + selectedEquipData.name + " - are ye sure?";
                break;
            case BlacksmithMode.CraftAll:
                confirmationImage.sprite = selectedEquipData.image;
                if(useQueues) confirmationText.text = "You are about to craft as many as you can (including queues) of " + selectedEquipData.name + " - are ye sure?";
                else confirmationText.text = "You are about to craft as many as you can of " + selectedEquipData.name + " - are ye sure?";
                break;
            case BlacksmithMode.Fusion:
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Blacksmith/fusion");
                confirmationText.text = "You are about to fuse your " + selectedEquip[0].GetData().name + " with your " + selectedEquip[1].GetData().name + " - are ye sure?";
                break;
            case BlacksmithMode.FuseAll:
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Blacksmith/fusion");
                if(useQueues) confirmationText.text = "<color=red>You are about to start as many fusions as you can (including queues) - This will use unlocked equipment in your inventory - are ye 100% sure?</color>";
                else confirmationText.text = "<color=red>You are about to start as many fusions as you can - This will use unlocked equipment in your inventory - are ye 100% sure?</color>";
                break;
            case BlacksmithMode.Reroll:
            case BlacksmithMode.RollAgain:
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/die");
                confirmationText.text = "You are about to reroll your " + selectedEquip[0].GetData().name + " - are ye sure?";
                break;
            case BlacksmithMode.Salvage:
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Blacksmith/salvage");
                confirmationText.text = "You are about to salvage your " + selectedEquip[0].GetData().name + " - are ye sure?";
                break;
            case BlacksmithMode.Enhance:
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/Blacksmith/enhance");
                confirmationText.text = "You are about to enhance your " + selectedEquip[0].GetData().name + " - are ye sure?";
                break;
        }
    }
    /// <summary>
    /// Buys upgrade point option which if its resource cost is affordable, then refreshes the
    /// purchase costs and the point count.
    /// </summary>
    public void PurchaseUpgradePoint(int which)
    {
        Resource cost = GM.player.blacksmith.GetUpgradePointCost(which);
        if (GM.player.CanAffordResource(cost))
        {
            GM.player.SpendResource(cost.type, cost.amount);
            GM.player.blacksmith.BuyUpgradePoint(which);
            GM.PopUpMessage("You bought a blacksmith upgrade point!");
            UpdateBlacksmithUpgradePointPurchases();
            UpdateBlacksmithUpgradePoints();
        }
        else GM.PopUpMessage("You Can't Afford That!" + RandGen.GetRejection());
    }
    /// <summary>
    /// Rerolls selectedEquip[0]. Unaffordable costs disable the button and stop. Otherwise the mode
    /// becomes RollAgain with an "Again?" button, and optional forced rerolls of elements,
    /// properties and rarity run. The attributes are then rerolled, and the cost is charged unless
    /// the free-reroll roll succeeds.
    /// </summary>
    public void RerollItem()
    {
        if (!CheckCosts())
        {
            doItButton.interactable = false;
            GM.PopUpMessage("You Can't Afford That!" + RandGen.GetRejection());
            
            return;
        }
        doItButton.interactable = true;
        CustomFunx.ShowObject(doItButton.gameObject, 0, false);
        doItButtonText.text = "Again?";
        blacksmithMode = BlacksmithMode.RollAgain;

        //forced element reroll
        float elePerc = GM.player.blacksmith.GetFeatureUpgValue(210);
        // Upgrade 210's value is the chance of a forced element reroll. Once it reaches 1, the
        // player's toggle decides fully, as 1 or 0. A value of 0.3 gives a 30% chance whatever the
        // toggle says. Upgrades 211 and 212 work the same way for properties and rarity.
        if (elePerc >= 1)
        {
            if (GM.player.blacksmith.rerollElements) elePerc = 1;
            else elePerc = 0;
        }
        if (CustomFunx.GetRandomNumber(0,1) < (elePerc))
        {
            selectedEquip[0].DetermineElementalProps();
        }

        //forced property reroll
        float propPerc = GM.player.blacksmith.GetFeatureUpgValue(211);
        if (propPerc >= 1)
        {
            if (GM.player.blacksmith.rerollProps) propPerc = 1;
            else propPerc = 0;
        }
        if (CustomFunx.GetRandomNumber(0,1) < propPerc)
        {
            selectedEquip[0].GenerateProperties(GM, false);
        }

        //forced rarity reroll
        float rarPerc = GM.player.blacksmith.GetFeatureUpgValue(212);
        if (rarPerc >= 1)
        {
            if (GM.player.blacksmith.rerollRarity) rarPerc = 1;
            else rarPerc = 0;
        }
        if (CustomFunx.GetRandomNumber(0,1) < rarPerc)
        {
            selectedEquip[0].DetermineRarity(GM, Feature.blacksmith, false, false, true);
        }

        selectedEquip[0].RerollAttributes(GM,true,0);
        selectedEquipSlot[0].LoadEquippedEquipment(selectedEquipSlot[0].item.ConvertToEquipment());
        rerollImage.SetActive(true);
        rerollImage.GetComponent<ImageAnimation>().spritePerFrame = 1;
        rerollImage.GetComponent<ImageAnimation>().Restart();

        // The cost boxes are hidden after the roll; ConfirmAction in RollAgain mode recomputes and
        // shows the next price.
        foreach (CostBoxSimple box in costBoxes)
            box.gameObject.SetActive(false);
        int reRoll = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.rerolled));
        upgradeTimesText.text = "This item has been rolled " + reRoll + " time" + CustomFunx.PluralOrNot(reRoll, false, false);

        // Charged only when the random number is above freeRerollChance; at 0.2, about one reroll
        // in five is free.
        if (CustomFunx.GetRandomNumber(0,1) > freeRerollChance)
        {
            ChargeForServices();
            upgradeResultsText.text = "";
        }
        else upgradeResultsText.text = "That reroll was on the house, no charge!";
        // Discovery advances whether or not the reroll was free, and the crafting unlock is
        // checked after it.
        selectedItemMetrics.RerolledItem(discoveryProgressBoost, 1, selectedEquip[0].rarity);
        CheckForCraftingUnlock(selectedEquipData, selectedItemMetrics);
        GainBlacksmithXP(selectedEquip[0], BlacksmithMode.Reroll);
        GM.cheevMgr.CheckCheevProgress(5100,0);
        GM.player.quester.ApplyQuestProgress(QuestType.reroll, 1);
    }
    public void ResetInstructionText()
    {
        instructionBoxText.text = "Welcome to the blacksmithery!  I can do a bunch of things for your equipment.  Upgrade my capabilities by clicking the anvil icon just above this box";
    }
    /// <summary>
    /// Resets the upgrade grid in player data, reloads the nodes, and reopens the overlay by
    /// clearing overlayOpen before ToggleOverlay.
    /// </summary>
    public void ResetUpgradeGrid()
    {
        GM.player.blacksmith.ResetUpgrades();
        LoadUpgradeNodes();
        overlayOpen = false;
        ToggleOverlay();
        GM.PopUpMessage("Your Blacksmithery upgrade grid has been reset!");
    }
    /// <summary>
    /// Returns to the main button panel; the forge panel is shown only once crafting is unlocked.
    /// Sets mode None and clears selectedEquipData, which Back reads as no selection.
    /// </summary>
    public void ResetWindowsToStartingPositions()
    {
        GM.TabSwitcher(buttonPanel, true, false);
        if (IsFunctionUnlocked(BlacksmithMode.Craft))
            GM.TabSwitcher(forgePanel, true, false);
        else GM.TabSwitcher(forgePanel, false, false);
        GM.TabSwitcher(chooseEquipPanel, false, false);
        GM.TabSwitcher(costPanel, false, false);
        GM.TabSwitcher(databaseEntryPanel, false, false);
        GM.TabSwitcher(enhancePanel, false, false);
        GM.TabSwitcher(selectedEquipSlotContainer, false, false);
        GM.TabSwitcher(startBackButtonBox, false, false);
        GM.TabSwitcher(upgradeBuyPointsPanel, false, false);
        salvageOptionsBox.gameObject.SetActive(false);
        rerollToggleBox.gameObject.SetActive(false);
        craftMaxBox.gameObject.SetActive(false);
        fuseMaxBox.gameObject.SetActive(false);

        blacksmithMode = BlacksmithMode.None;
        upgradeResultsText.text = "";
        selectedEquipData = null;
    }
    public void RollAgain()
    {
        SelectItem(selectedEquip[0]);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), false, false);
    }
    /// <summary>
    /// Salvages directToSalvage when one is given (auto-salvage, with no lock check), otherwise the
    /// selected item unless it is locked. The order is rolls, XP, discovery, crafting unlock and
    /// removal from the inventory; then the rewards are granted and listed. offlineGains true skips
    /// the on-screen effects.
    /// </summary>
    public void SalvageItem(bool offlineGains = false, Equipment directToSalvage=null)
    {
        Equipment thingToSalvage;
        if (directToSalvage != null) thingToSalvage = directToSalvage;
        else
        {
            if (selectedEquip[0]==null) return;

            if (selectedEquip[0].locked)
            {
                GM.PopUpMessage("You can't salvage locked equipment!");
                return;
            }
            thingToSalvage = selectedEquip[0];
        }

        // Discovery is recorded before the item is removed, and CheckForCraftingUnlock runs on the
        // updated metrics, so the salvage that reaches 100% unlocks crafting.
        DetermineSalvageRolls(thingToSalvage);
        GainBlacksmithXP(thingToSalvage, BlacksmithMode.Salvage);
        ItemMetrics itemData = GM.player.inv.GetItemMetrics(thingToSalvage.id);
        itemData.SalvagedItem(thingToSalvage.rarity,discoveryProgressBoost);
        CheckForCraftingUnlock(thingToSalvage.GetData(), itemData);
        
        GM.inventoryMgr.RemoveItem(thingToSalvage, false,false );
        if (GM.inventoryMgr.currentCompareEquip== thingToSalvage) GM.inventoryMgr.ClearCurrentCompareEquip();
       
        //consolidate multiple resouces of same type into 1 message, but print all of them for entire salvage operation
        string result = "You gained:";
        // Sorted by resource type so the message lists them in a stable order. Each amount shown
        // is what GainResource returns, displayed as at least 1.
        salvageRewards = salvageRewards.OrderBy(res => res.type).ToList();
        foreach (Resource res in salvageRewards)
        {
            double amount = GM.player.GainResource(res.type, res.amount, GM,false,true, false);
            if (amount < 1) amount = 1;
            result += "\n"+DisplayConversions.Display_KMBT(amount) + " " + res.DisplayName();
        }
        // One fade effect per rolled type, duplicates included. The boxes then refresh, the
        // animation plays, and salvage mode reopens with back true so the page is kept.
        if (!offlineGains)
        {
            upgradeResultsText.text = result;
            foreach (ResourceType type in salvageTypeList)
            {
                Fade temp = GenerateEffectPrefab().GetComponent<Fade>();
                temp.FadingImage.sprite = CustomFunx.GetResourceSprite(type);
                temp.fadingText.text = "";
                temp.SetUpFade();
            }
            foreach (ResourceBox box in salvageResourceBoxes)
            {
                box.UpdateAmountDisplayed();
            }
            salvageAnimation.SetActive(true);
            salvageAnimation.GetComponent<ImageAnimation>().spritePerFrame = 1;
            salvageAnimation.GetComponent<ImageAnimation>().Restart();
            selectedEquipSlot[0].ClearTip();
            EnterSalvageMode(true);
        }
        
        // Runs for direct salvages too, so any item the player had selected is deselected.
        ClearSelectedItems();
        CheckForNewBlacksmithResources();
        UpdateSalvageCheev(thingToSalvage.rarity);
        GM.cheevMgr.CheckCheevProgress(5020,0);
        // The reward lists must be emptied here, or the next salvage would include this one's
        // rewards.
        salvageRewards.Clear();
        salvageTypeList.Clear();
        GM.overviewMgr.ClearGeneralAlert(4);
        GM.player.quester.ApplyQuestProgress(QuestType.salvage, 1);
    }
    /// <summary>
    /// Selects an item definition to craft: shows it, builds fresh cost lists and prices them in
    /// craft mode. The button shows the craft time when affordable. Its label says whether the
    /// craft would start in a forge, go to a queue, or cannot start because forges and queues are
    /// full. The craft-max box needs purchase 255.
    /// </summary>
    public void SelectCraftItem(ItemData data)
    {
        selectedEquipData = data;
        selectedItemMetrics=GM.player.inv.GetItemMetrics(data.id);

        selectedEquipSlot[0].AddCraftingEquipment(data,true);
        GM.TabSwitcher(chooseEquipPanel, false, false);
        GM.TabSwitcher(costPanel, true, false);
        GM.TabSwitcher(selectedEquipSlotContainer, true, false);
        GM.TabSwitcher(forgePanel, false, false);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), true, false);
        doItButtonText.text = "Craft!";
        upgradeResultsText.text = "";
        upgradeTimesText.text = "";
        propertySelectBox.gameObject.SetActive(false);
        enhanceFunctionText.text = "";
        // New lists are assigned, so lists already handed to a queue by StartCraftingItem are not
        // emptied.
        resourceCostList = new List<Resource>();
        itemCostList = new List<Item>();
        CalculateCraftingCosts();
        
        if (DisplayCosts())
        {
            doItButton.interactable = true;
            upgradeTimesText.text = "This will take " + DisplayConversions.FormatTime_D_H_M_S(selectedEquipData.CalcCraftTime(GM, true), 3) + " to craft.";
        }
        else
        {
            doItButton.interactable = false;
            upgradeTimesText.text = "You lack the resources and/or materials to craft this!";
        }
        // The forge slot and queue checks here only set the label; StartCraftingItem repeats them
        // when the button is pressed.
        bool foundFreeSlot = false;
        if (CheckIfFreeForgeSlot() != null) foundFreeSlot = true;
        bool queueSlot = CheckIfQueueAvailable();

        if (GM.player.GetPurchase(255).purchased > 0)
            craftMaxBox.gameObject.SetActive(true);
        else craftMaxBox.gameObject.SetActive(false);

        if (foundFreeSlot) doItButtonText.text = "Craft Equipment";
        else if(queueSlot) doItButtonText.text = "Queue Crafting";
        else
        {
            doItButton.interactable = false;
            doItButtonText.text = "Forges/Queues Full";
        }
    }
    /// <summary>
    /// Records the chosen database item and its metrics. The per-item auto-salvage toggle appears
    /// only with purchase 70.
    /// </summary>
    public void SelectedDatabaseItem(ItemData data)
    {
        selectedEquipData = data;
        selectedItemMetrics = GM.player.inv.GetItemMetrics(selectedEquipData.id);
        selectedEquipSlot[0].AddDatabaseEquipment(data);

        if (GM.player.GetPurchase(70).purchased > 0)
        {
            autoSalvageToggle.gameObject.SetActive(true);
            SetConfirmationToggle();
        }
        else autoSalvageToggle.gameObject.SetActive(false);
    }
    /// <summary>
    /// Adds equipment to the fusion selection. Locked items are refused. The first pick fills slot
    /// 0, and the second fills slot 1 unless it is the same object; a third pick is ignored. With
    /// two items the costs are computed and shown.
    /// </summary>
    public void SelectFuseItem(Equipment equip)
    {
        if (equip.locked)
        {
            GM.PopUpMessage("You can't fuse locked equipment!");
            return;
        }
        switch (selectedEquip.Count)
        {
            case 0:
                selectedEquip.Add(equip);
                selectedEquipSlot[0].AddItem(equip, false);
                selectedEquipSlot[0].removeButton.gameObject.SetActive(true);
                propertySelectBox.gameObject.SetActive(false);
                enhanceFunctionText.text="";
              break;
            case 1:
                if (equip == selectedEquip[0]) return;
                selectedEquip.Add(equip);
                selectedEquipSlot[1].AddItem(equip, false);
                selectedEquipSlot[1].removeButton.gameObject.SetActive(true);
                GM.TabSwitcher(chooseEquipPanel, false, false);
                GM.TabSwitcher(costPanel, true, false);
                GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), true, false);
                // Both items are already in selectedEquip at this point, which matters because
                // DiscountCost reads each one's discovery in fusion mode.
                resourceCostList.Clear();
                itemCostList.Clear();
                CalculateFusionCosts();
                
                if (DisplayCosts())
                {
                    doItButton.interactable = true;
                    upgradeTimesText.text = "This will take " + DisplayConversions.FormatTime_D_H_M_S(CalculateFusionTime(selectedEquip[0], selectedEquip[1], true), 3) + " to fuse";
                }
                else
                {
                    doItButton.interactable = false;
                    upgradeTimesText.text = "You do not have the required resources and/or materials to fuse these!";
                }
                // The label follows the same forge, then queue, then full order as
                // SelectCraftItem.
                if (CheckIfFreeForgeSlot() != null) doItButtonText.text = "Fuse Equipment";
                else if(CheckIfQueueAvailable()) doItButtonText.text = "Queue Fusion";
                else
                {
                    doItButton.interactable = false;
                    doItButtonText.text = "Forges/Queues Full";
                }
              break;              
        }
        
    }
    /// <summary>
    /// Rebuilds the database view for one rarity. Each detail appears once percentDiscovered passes
    /// a threshold, and 100% or more is raised to a huge number so every threshold passes. If
    /// whichRarity fails to parse, rarity keeps the default value 0.
    /// </summary>
    public void SelectedDBRarity(string whichRarity)
    {
        DestroyAllStatBoxes();
        Rarity rarity;
        Enum.TryParse(whichRarity, out rarity);
        SetupRarityButtons(selectedItemMetrics, rarity);
        double discPerc = selectedItemMetrics.GetMetricValue(MetricType.percentDiscovered);
        double crafted = CustomFunx.CalcSoftCappedCraftedAmount(selectedItemMetrics.GetMetricValue(MetricType.crafted));

        // Reloaded from the id so the stat values come from a fresh definition.
        selectedEquipData = new ItemData(selectedEquipData.id);
        int i = 1;
        //generate at least 1 stat box per standard stat
        foreach (EquipModData stat in selectedEquipData.baseStats)
        {
            GameObject box = GenerateStatBoxPrefab();
            string lowDisplay = "???";
            string highDisplay = "???";
            string perLevelDisplay = "??? / Level";

            // For stat box i, counted from 1, the icon shows above 2i%, the low value above 4i%,
            // the high value above 6i% and the per-level value above 8i%. At 20% discovered, box 3
            // shows icon, low and high (thresholds 6, 12, 18) but not per level (24).
            if (discPerc >= 100) discPerc = 999999999;
            //each uses 2 types, so each box is 2 stats, th 1st, 3rd, 5th, etc
            if (discPerc > i * 2)
                box.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Stats/" + stat.stat);
            else box.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/UI/questionMark");
            //with more cms, it will show more of the stats
            if (discPerc > i * 4)
            {
                double lowValue = stat.GetPossibleValue(GM, selectedEquipData, rarity, 0, crafted, false, 1, 0);
                if (stat.type == ModType.mult)
                    lowDisplay = DisplayConversions.Percentage(lowValue);
                else if (lowValue < 100) lowDisplay = lowValue.ToString("n1");
                else lowDisplay = lowValue.ToString("n0");
            }
            if (discPerc > i * 6)
            {
                double highValue = stat.GetPossibleValue(GM, selectedEquipData, rarity, 0, crafted, false, 1, 0, false, true);
                if (stat.type == ModType.mult)
                    highDisplay = DisplayConversions.Percentage(highValue);
                else if (highValue < 100) highDisplay = highValue.ToString("n1");
                else highDisplay = highValue.ToString("n0");
            }
            if (discPerc > i * 8)
            {
                double pLValue = stat.GetPerLevelValue(GM, rarity, crafted);
                if (stat.type == ModType.mult)
                {
                    int round = 1;
                    if (pLValue < 0.1) round = 2;
                    perLevelDisplay = DisplayConversions.Percentage(pLValue,round) ;
                }
                else if (pLValue < 100) perLevelDisplay = pLValue.ToString("n1");
                else perLevelDisplay = pLValue.ToString("n0");
                if (pLValue > 0) perLevelDisplay = "+" + perLevelDisplay;
                perLevelDisplay += " / lvl";
            }

            box.GetComponentsInChildren<TextMeshProUGUI>()[0].text = lowDisplay + " - " + highDisplay;
            box.GetComponentsInChildren<TextMeshProUGUI>()[1].text = perLevelDisplay;
            i++;
        }
        //props
        i = 0;
        // Mandatory properties reveal their name above 30%, their low value above 50% and their
        // high value above 70%; optional ones below need 40%, 60% and 80%. Both loops stop at the
        // number of property rows.
        foreach (SpecialProperty prop in selectedEquipData.mandatoryProperties)
        {
            if (i >= propertyImage.Length) break;
            string propText = "??????????";
            string propLow = "???";
            string propHigh = "???";
            propertyImage[i].gameObject.SetActive(true);
            propertyMandIcon[i].gameObject.SetActive(true);
            if (discPerc > 30)
            {
                propText = CustomFunx.GetGlobalModDescription(prop.bonus);
                propertyImage[i].sprite = CustomFunx.GetGlobalModIcon(prop.bonus);
            }
            else
                propertyImage[i].sprite = question;
            if (discPerc > 50)
                propLow = DisplayConversions.FormatBonusForDisplay(prop.bonus, prop.GetLowestPossibleValue(selectedEquipData, rarity), UpgradeDisplayType.percent, 1);
            if (discPerc > 70)
                propHigh = DisplayConversions.FormatBonusForDisplay(prop.bonus, prop.GetHighestPossibleValue(selectedEquipData, rarity, blacksmithFeature.level), UpgradeDisplayType.percent, 1);
            propertyDesc[i].text = propLow + " - " + propHigh + " " + propText;
            i++;
        }
        foreach (SpecialProperty prop in selectedEquipData.optionalProperties)
        {
            //cap number of properties shown -next will show they aren't all listed    
            if (i >= propertyImage.Length) break;
            propertyImage[i].gameObject.SetActive(true);
            propertyMandIcon[i].gameObject.SetActive(false);
            string propText = "??????????";
            string propLow = "???";
            string propHigh = "???";
            if (discPerc > 40)
            {
                propText = CustomFunx.GetGlobalModDescription(prop.bonus);
                propertyImage[i].sprite = CustomFunx.GetGlobalModIcon(prop.bonus);
            }
            else
                propertyImage[i].sprite = question;

            if (discPerc > 60)
                propLow = DisplayConversions.FormatBonusForDisplay(prop.bonus, prop.GetLowestPossibleValue(selectedEquipData, rarity), UpgradeDisplayType.percent, 1);
            if (discPerc > 80)
                propHigh = DisplayConversions.FormatBonusForDisplay(prop.bonus, prop.GetHighestPossibleValue(selectedEquipData, rarity, blacksmithFeature.level), UpgradeDisplayType.percent, 1);
            propertyDesc[i].text = propLow + " - " + propHigh + " " + propText;
            i++;
        }
        // Unused rows are hidden; i continues from where the property loops stopped.
        while (i < propertyImage.Length)
            propertyImage[i++].gameObject.SetActive(false);
        // The slot range shows above 10% discovered.
        if (discPerc > 10)
            DBmaxSlotsText.text = selectedEquipData.guaranteedPropertySlots + " - " + selectedEquipData.GetMaxPossibleSlots();
        else DBmaxSlotsText.text = "? - ?";

        // The overflow label counts properties beyond six.
        if(selectedEquipData.mandatoryProperties.Count()+ selectedEquipData.optionalProperties.Count() >6)
        {
            overflowPropText.text = "+" + ((selectedEquipData.mandatoryProperties.Count() + selectedEquipData.optionalProperties.Count()) - 6).ToString() + " Not Listed";
        }
        else { overflowPropText.text = ""; }
    }
    /// <summary>
    /// Selects one inventory item and sets up the view for the mode. Reroll prices it and sets the
    /// button. Salvage only enables the button, and shows it unless quick salvage is on. Enhance
    /// opens the enhance panel and sets each function button and its tooltip.
    /// </summary>
    public void SelectItem(Equipment equip)
    {
        selectedEquip.Clear();
        selectedEquip.Add(equip);
        selectedEquipData = equip.GetData();
        selectedItemMetrics = GM.player.inv.GetItemMetrics(equip.id);

        selectedEquipSlot[0].LoadEquippedEquipment(selectedEquip[0]);
        upgradeTimesText.text = "";

        switch (blacksmithMode)
        {
            case BlacksmithMode.Reroll:
                CalculateRerollCosts();
                bool temp = DisplayCosts();
                ShowCostPanel();
                GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), true, false);
                if (temp==true)                
                {                    
                    int reRoll = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.rerolled));
                    upgradeTimesText.text = "This item has been rolled " + reRoll + " time" + CustomFunx.PluralOrNot(reRoll, false, false);
                    doItButton.interactable=true;
                }
                else
                {                    
                    upgradeTimesText.text = "You cannot afford to reroll this!";
                    doItButton.interactable=false;
                }
                doItButtonText.text = "Reroll";

                propertySelectBox.gameObject.SetActive(false);
                enhanceFunctionText.text = "";
                break;
            case BlacksmithMode.Salvage:
                if (!GM.player.blacksmith.quickSalvage)
                    GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), true, false);
                doItButton.interactable = true;
                doItButtonText.text = "Salvage";
                break;
            case BlacksmithMode.Enhance:
                GM.TabSwitcher(enhancePanel, true, false);
                GM.TabSwitcher(chooseEquipPanel, false, false);

                // Level-up is allowed only below the blacksmith's level.
                if (selectedEquip[0].level < blacksmithFeature.level)
                {
                    enhanceLevelButton.interactable = true;
                    GM.tooltipPopup.tooltips[upgradeStatTip.name] = "Will increase the level of the equipment, adjusting all stats accordingly -does not impact properties-";
                }
                else
                {
                    enhanceLevelButton.interactable = false;
                    GM.tooltipPopup.tooltips[upgradeStatTip.name] = "This item's level is already at or above the blacksmith's level - he cannot level this up any further";
                }

                if (selectedEquip[0].properties.Count > 0)
                {
                    GM.tooltipPopup.tooltips[upgradePropertyTip.name] = "Will increase the bonus that a special property provides";
                    enahncePropertyButton.interactable = true;
                }
                else
                {
                    enahncePropertyButton.interactable = false;
                    GM.tooltipPopup.tooltips[upgradePropertyTip.name] = "This item has no properties to upgrade";
                }

                // The element buttons need upgrade 403, rarity needs 405, and add/remove property
                // needs 404. The 404 check breaks out early, skipping the property slot checks.
                if (GM.player.blacksmith.GetFeatureUpgrade(403).level < 1)
                {
                    enhanceElementButton.gameObject.SetActive(false);
                    changeElementButton.gameObject.SetActive(false);
                }
                else
                {
                    enhanceElementButton.gameObject.SetActive(true);
                    changeElementButton.gameObject.SetActive(true);
                    if (selectedEquip[0].GetData().slot == EquipSlot.weapon)
                    {
                        changeElementButton.interactable = true;
                        GM.tooltipPopup.tooltips[changeElementTip.name] = "Change the elemental damage type this weapon deals";
                    }
                    else
                    {
                        changeElementButton.interactable = false;
                        GM.tooltipPopup.tooltips[changeElementTip.name] = "Only weapons can change elements";
                    }
                }
                
                if (GM.player.blacksmith.GetFeatureUpgrade(405).level < 1)
                {
                    enhanceRarityButton.gameObject.SetActive(false);
                }
                else
                {
                    enhanceRarityButton.gameObject.SetActive(true);
                    if (selectedEquip[0].rarity == Rarity.awesome)
                    {
                        enhanceRarityButton.interactable = false;
                        GM.tooltipPopup.tooltips[increaseRarityTip.name] = "This equipment is the highest rarity (Awesome) - it cannot be further enhanced";
                    }
                    else
                    {
                        enhanceRarityButton.interactable = true;
                        GM.tooltipPopup.tooltips[increaseRarityTip.name] = "Will increase the equipment's rarity tier by 1.  This will cause its stats to be adjusted accordingly.";
                    }
                }

                if (GM.player.blacksmith.GetFeatureUpgrade(404).level < 1)
                {
                    removePropertyButton.gameObject.SetActive(false);
                    addPropertyButton.gameObject.SetActive(false);
                    break;
                }

                removePropertyButton.gameObject.SetActive(true);
                addPropertyButton.gameObject.SetActive(true);

                // Adding needs a free property slot; removing needs a property the item allows to
                // be deleted.
                if (selectedEquip[0].properties.Count < selectedEquip[0].propertySlots)
                {
                    addPropertyButton.interactable = true;
                    GM.tooltipPopup.tooltips[addPropertyTip.name] = "Will add a special property to the equipment";
                }
                else
                {
                    addPropertyButton.interactable = false;
                    GM.tooltipPopup.tooltips[addPropertyTip.name] =  "This item does not have an empty slot to add a property to";
                }

                if (!selectedEquip[0].HasDeletableProperty())
                {
                    removePropertyButton.interactable = false;
                    GM.tooltipPopup.tooltips[removePropertyTip.name] =  "This item has no removable properties";
                    GM.tooltipPopup.tooltips[upgradePropertyTip.name] =  "This item has no upgradeable properties";
                }
                else
                {
                    removePropertyButton.interactable = true;
                    GM.tooltipPopup.tooltips[removePropertyTip.name] = "Will remove a special property from the equipment";
                }
                break;
        }
    }
    public void SelectProperty(int index)
    {
        selectedPropertyIndex = index;
    }
    /// <summary>
    /// Writes the saved settings into every toggle copy with SetIsOnWithoutNotify, so
    /// onValueChanged listeners do not fire while the toggles are synced. The per-item auto-salvage
    /// toggle needs selectedItemMetrics, so it is skipped when nothing is selected.
    /// </summary>
    public void SetConfirmationToggle()
    {
        confirmUpgradesToggle.SetIsOnWithoutNotify(GM.player.blacksmith.confirmUpgrades);
        foreach (Toggle tog in confirmActionToggle)
            tog.SetIsOnWithoutNotify(GM.player.blacksmith.confirmActions);
        foreach (Toggle tog in quickSalvageToggle)
            tog.SetIsOnWithoutNotify(GM.player.blacksmith.quickSalvage);
        foreach (Toggle tog in ignoreRarityToggle)
            tog.SetIsOnWithoutNotify(GM.player.blacksmith.ignoreAutoSalvageForCraftingToggle);
        foreach (Toggle tog in saveQuestToggle)
            tog.SetIsOnWithoutNotify(GM.player.blacksmith.saveQuest);
        foreach (Toggle tog in maxPropToggle)
            tog.SetIsOnWithoutNotify(GM.player.blacksmith.autoSalvageNonMaxProp);

        if (selectedItemMetrics == null) return;
        if (selectedItemMetrics.GetMetricValue(MetricType.autoSalvage) >= 1)
            autoSalvageToggle.SetIsOnWithoutNotify(true);
        else autoSalvageToggle.SetIsOnWithoutNotify(false);
    }
    /// <summary>
    /// Clicking a slot filter sets it, and clicking the active one returns to none. All three
    /// cached lists are cleared so they rebuild under the new filter, and the page returns to 0.
    /// </summary>
    public void SetFilter(string slot)
    {
        filteredItemList.Clear();
        filteredItemListForCrafting.Clear();
        filteredItemListForDB.Clear();

        if (slot == "weapon")
        {
            if (currentFilter == EquipSlot.weapon) currentFilter = EquipSlot.none;
            else currentFilter = EquipSlot.weapon;
            SetFilterButtonColors(filterWeapon);
        }
        else if (slot == "shield")
        {
            if (currentFilter == EquipSlot.shield) currentFilter = EquipSlot.none;
            else currentFilter = EquipSlot.shield;
            SetFilterButtonColors(filterShield);
        }
        else if (slot == "head")
        {
            if (currentFilter == EquipSlot.head) currentFilter = EquipSlot.none;
            else currentFilter = EquipSlot.head;
            SetFilterButtonColors(filterHead);
        }
        else if (slot == "chest")
        {
            if (currentFilter == EquipSlot.chest) currentFilter = EquipSlot.none;
            else currentFilter = EquipSlot.chest;
            SetFilterButtonColors(filterChest);
        }
        else if (slot == "legs")
        {
            if (currentFilter == EquipSlot.legs) currentFilter = EquipSlot.none;
            else currentFilter = EquipSlot.legs;
            SetFilterButtonColors(filterLegs);
        }
        else if (slot == "feet")
        {
            if (currentFilter == EquipSlot.feet) currentFilter = EquipSlot.none;
            else currentFilter = EquipSlot.feet;
            SetFilterButtonColors(filterFeet);
        }
        else if (slot == "accessory")
        {
            if (currentFilter == EquipSlot.accessory) currentFilter = EquipSlot.none;
            else currentFilter = EquipSlot.accessory;
            SetFilterButtonColors(filterAcc);
        }

        currentPage = 0;
        ChangeEquipPage(0);
    }
    /// <summary>
    /// Mirrors SetFilter. A green button was the active filter and turns white. Otherwise every
    /// button turns white and the clicked one turns green.
    /// </summary>
    public void SetFilterButtonColors(Image filterImage)
    {
        if (filterImage.color == Color.green) filterImage.color = Color.white;
        else
        {
            filterAcc.color = Color.white;
            filterChest.color = Color.white;
            filterFeet.color = Color.white;
            filterHead.color = Color.white;
            filterLegs.color = Color.white;
            filterShield.color = Color.white;
            filterWeapon.color = Color.white;
            filterImage.color = Color.green;
        }
    }
    /// <summary>
    /// Maps the saved auto-salvage level to a dropdown index: steps of 5 up to 80 (index 16), then
    /// 90 and 100. A level not in the list leaves index 0. Both dropdowns get the value, and the
    /// mapping must match UpdateMinLevelSalvage.
    /// </summary>
    private void SetMinLevelToggle()
    {
        int whichOption = 0;
        switch (GM.player.blacksmith.autoSalvageLevel)
        {
            case 0: whichOption = 0; break;
            case 5: whichOption = 1; break;
            case 10: whichOption = 2; break;
            case 15: whichOption = 3; break;
            case 20: whichOption = 4; break;
            case 25: whichOption = 5; break;
            case 30: whichOption = 6; break;
            case 35: whichOption = 7; break;
            case 40: whichOption = 8; break;
            case 45: whichOption = 9; break;
            case 50: whichOption = 10; break;
            case 55: whichOption = 11; break;
            case 60: whichOption = 12; break;
            case 65: whichOption = 13; break;
            case 70: whichOption = 14; break;
            case 75: whichOption = 15; break;
            case 80: whichOption = 16; break;
            case 90: whichOption = 17; break;
            case 100: whichOption = 18; break;
        }
        minLevelDropdown[0].SetValueWithoutNotify(whichOption);
        minLevelDropdown[1].SetValueWithoutNotify(whichOption);
    }
    /// <summary>
    /// Saves the slider value as the crafted property setting and redraws the native and random
    /// chances.
    /// </summary>
    public void SetPropertyExperimentationValue()
    {
        GM.player.blacksmith.craftedPropertySetting=blacksmithPropertySlider.value;     
        UpdatePropChances();
    }
    /// <summary>
    /// Enables each function button and hides its lock mask when IsFunctionUnlocked allows it, then
    /// syncs the setting toggles.
    /// </summary>
    public void SetupButtons()
    {
        if (IsFunctionUnlocked(BlacksmithMode.Reroll))
        {
            rerollButton.interactable = true;
            rerollBtnMask.gameObject.SetActive(false);
        }
        else
        {
            rerollButton.interactable = false;
            rerollBtnMask.gameObject.SetActive(true);
        }

        if (IsFunctionUnlocked(BlacksmithMode.Enhance))
        {
            enhanceButton.interactable = true;
            enhanceBtnMask.gameObject.SetActive(false);
        }
        else
        {
            enhanceButton.interactable = false;
            enhanceBtnMask.gameObject.SetActive(true);
        }

        if (IsFunctionUnlocked(BlacksmithMode.Craft))
        {
            craftButton.interactable = true;
            craftBtnMask.gameObject.SetActive(false);
        }
        else
        {
            craftButton.interactable = false;
            craftBtnMask.gameObject.SetActive(true);
        }

        if (IsFunctionUnlocked(BlacksmithMode.Fusion))
        {
            fusionButton.interactable = true;
            fusionBtnMask.gameObject.SetActive(false);
        }
        else
        {
            fusionButton.interactable = false;
            fusionBtnMask.gameObject.SetActive(true);
        }
        SetConfirmationToggle();
    }
    /// <summary>
    /// Sends a fade effect off diagonally, with the two components adding to 80. One roll chooses:
    /// up to 0.25 top-left, up to 0.5 top-right, below 0.75 bottom-right, and from 0.75
    /// bottom-left. A top start moves down 30 to 80, a bottom start moves up 20 to 80, and the
    /// sideways part is 80 minus that. A roll of 0.1 with floatDown 50 moves by (−30, −50).
    /// </summary>
    public void SetUpFade(Fade fade)
    {
        float part1;
        float part2;
        double direction = CustomFunx.GetRandomNumber(0,1);
        if (direction <= 0.5)
        {
            //from the top
            fade.floatDown = (float)CustomFunx.GetRandomNumber(30f, 80f);
            part2 = -1f*fade.floatDown;
            //left or right?
            if (direction <= 0.25)
            {
                fade.floatLeft = 80f-fade.floatDown;
                part1 =-1f*fade.floatLeft;
            }
            else
            {
                fade.floatRight = 80f-fade.floatDown;
                part1 = fade.floatRight;
            }
        }
        else
        {
            //from the bottom
            fade.floatUp = (float)CustomFunx.GetRandomNumber(20f, 80f);
            part2 = fade.floatUp;
            //left or right?
            if (direction >= 0.75)
            {
                fade.floatLeft = 80f - fade.floatUp;
                part1 = -1f * fade.floatLeft;
            }
            else
            {
                fade.floatRight = 80f - fade.floatUp;
                part1 = fade.floatRight;
            }
        }
        fade.ModifyObjectPosition(fade.gameObject, part1, part2);
    }   
    /// <summary>
    /// Each rarity button is enabled only if the item has been recorded at that rarity, and only
    /// the selected one is highlighted.
    /// </summary>
    public void SetupRarityButtons(ItemMetrics info, Rarity selectedRarity)
    {
        if (info.GetMetricValue(MetricType.crappy) >= 1)
            ButtonTrue(crappyButton, selectedRarity, Rarity.crappy);
        else ButtonFalse(crappyButton);
        if (info.GetMetricValue(MetricType.common) >= 1)
            ButtonTrue(commonButton, selectedRarity, Rarity.common);
        else ButtonFalse(commonButton);
        if (info.GetMetricValue(MetricType.uncommon) >= 1)
            ButtonTrue(uncommonButton, selectedRarity, Rarity.uncommon);
        else ButtonFalse(uncommonButton);
        if (info.GetMetricValue(MetricType.rare) >= 1)
            ButtonTrue(rareButton, selectedRarity, Rarity.rare);
        else ButtonFalse(rareButton);
        if (info.GetMetricValue(MetricType.uber) >= 1)
            ButtonTrue(uberButton, selectedRarity, Rarity.uber);
        else ButtonFalse(uberButton);
        if (info.GetMetricValue(MetricType.epic) >= 1)
            ButtonTrue(epicButton, selectedRarity, Rarity.epic);
        else ButtonFalse(epicButton);
        if (info.GetMetricValue(MetricType.legendary) >= 1)
            ButtonTrue(legendaryButton, selectedRarity, Rarity.legendary);
        else ButtonFalse(legendaryButton);
        if (info.GetMetricValue(MetricType.mythic) >= 1)
            ButtonTrue(mythicButton, selectedRarity, Rarity.mythic);
        else ButtonFalse(mythicButton);
        if (info.GetMetricValue(MetricType.divine) >= 1)
            ButtonTrue(divineButton, selectedRarity, Rarity.divine);
        else ButtonFalse(divineButton);
        if (info.GetMetricValue(MetricType.awesome) >= 1)
            ButtonTrue(awesomeButton, selectedRarity, Rarity.awesome);
        else ButtonFalse(awesomeButton);
    }
    /// <summary>
    /// Opens the advanced salvage panel with the toggles synced and the purchase-gated options
    /// shown.
    /// </summary>
    public void ShowAdvSalvageOptions()
    {
        GM.TabSwitcher(advSalvageOptionsPanel, true, false);
        SetConfirmationToggle();
        ShowHideToggle();
    }
    public void ShowBuyPointsPanel()
    {
        GM.TabSwitcher(upgradeBuyPointsPanel, true, false);
        UpdateBlacksmithUpgradePointPurchases();
        upgradesBoxLabel.text = "Buy Upgrade Points";
    }
    /// <summary>
    /// Opens the database entry for an item at the highest rarity seen. A temporary Equipment of
    /// that rarity is rerolled to supply the attack speed and the splash or deflect ranges. Weapons
    /// with 7 or more targets read as all enemies. SelectedDBRarity then fills in the stats.
    /// </summary>
    public void ShowItemDatabaseEntry(ItemData data)
    {
        selectedEquipData = data;
        selectedItemMetrics = GM.player.inv.GetItemMetrics(selectedEquipData.id);

        Rarity selectedRarity = DetermineDefaultRarityDisplay(selectedItemMetrics);
        SetupRarityButtons(selectedItemMetrics, selectedRarity);

        GM.TabSwitcher(databaseEntryPanel, true, false);
        GM.TabSwitcher(chooseEquipPanel, false, false);
        DBnameText.text = selectedEquipData.name;
        DBdescText.text = selectedEquipData.desc;

        if (!data.craftable) craftingInfoText.text = "Not craftable";
        else craftingInfoText.text = "Craftable\n" + "Required Level: " + data.blacksmithLevelReq +
        "\nTime to Craft: " + DisplayConversions.FormatTime_D_H_M_S(selectedEquipData.CalcCraftTime(GM,true), 2)+
        "\nTimes Crafted: " + selectedItemMetrics.GetMetricValue(MetricType.crafted).ToString("n1");

        Equipment temp = new Equipment(data.id, selectedRarity);
        temp.RerollAttributes(GM,false,0);
        switch (data.slot)
        {
            case EquipSlot.weapon:
                weaponShieldText.text = "Attacks: " + data.attacks + "\nAttack Speed: "
                    + temp.DetermineAttackSpeedAdjust(false, true).ToString("n2") + "s - " + temp.DetermineAttackSpeedAdjust(true, false).ToString("n2") + "s";
                weaponShieldText2.text = "Attack Targets: ";
                if (data.targets >= 7) weaponShieldText.text += "all enemies\n";
                else weaponShieldText.text += data.targets + " enem" + CustomFunx.PluralOrNot(data.targets, false, true) +"\n";             
                weaponShieldText.text += "Splash Damage Chance: "
                + DisplayConversions.Percentage(temp.DetermineSplashDeflectChance(true, false), 1) + " - "
                + DisplayConversions.Percentage(temp.DetermineSplashDeflectChance(false, true), 1);
                break;
            case EquipSlot.shield:
                weaponShieldText.text = "Deflect Damage Chance: "
                    + DisplayConversions.Percentage(temp.DetermineSplashDeflectChance(true, false), 1) + " - "
                    + DisplayConversions.Percentage(temp.DetermineSplashDeflectChance(false, true), 1);
                weaponShieldText2.text = "";
                break;
            default:
                weaponShieldText.text = "";
                weaponShieldText2.text = "";
                break;
        }
        SelectedDBRarity(selectedRarity.ToString());
    }
    public void ShowCostPanel()
    {
        GM.TabSwitcher(costPanel, true, false);
        GM.TabSwitcher(chooseEquipPanel, false, false);
    }
    /// <summary>
    /// Shows the purchase-gated settings: purchase 71 the rarity limit, 77 the quest toggle, and 78
    /// the minimum level and max-property toggles. The crafting exemption toggle appears when 71 or
    /// 78 is owned.
    /// </summary>
    public void ShowHideToggle()
    {
        Purchase autoRarity = GM.player.GetPurchase(71);    
        if (autoRarity.purchased > 0)
            foreach (Transform box in autoRaritySalvageBox)
                box.gameObject.SetActive(true);
        else
            foreach (Transform box in autoRaritySalvageBox)
                box.gameObject.SetActive(false);

        if (GM.player.GetPurchase(77).purchased > 0)
            foreach (Transform box in saveQuestToggleBox)
                box.gameObject.SetActive(true);
        else
            foreach (Transform box in saveQuestToggleBox)
                box.gameObject.SetActive(false);

        Purchase maxLevel = GM.player.GetPurchase(78);
        if (maxLevel.purchased > 0)
        {
            foreach (Transform box in minLevelToggleBox)
                box.gameObject.SetActive(true);
            foreach (Transform box in maxPropToggleBox)
                box.gameObject.SetActive(true);
        }
        else
        {
            foreach (Transform box in minLevelToggleBox)
                box.gameObject.SetActive(false);
            foreach (Transform box in maxPropToggleBox)
                box.gameObject.SetActive(false);
        }

        if (autoRarity.purchased > 0 || maxLevel.purchased > 0)
        {
            foreach (Transform box in ignoreRaritySalvageCraftingBox)
                box.gameObject.SetActive(true);
        }
        else
            foreach (Transform box in ignoreRaritySalvageCraftingBox)
                box.gameObject.SetActive(false);


    }
    /// <summary>
    /// Shows a queue entry: a craft when it has an itemId, otherwise its two fusion items, plus the
    /// time and the paid costs. Needs enough cost slots for the paid entries. Move-to-front is
    /// disabled for the first entry.
    /// </summary>
    public void ShowQueueDetails(BlacksmithQueue queue)
    {
        selectedQueue = queue;
        GM.TabSwitcher(queueDetailsPanel, true, false);
        if (queue.itemId > 0)
        {
            fuseSlots[0].gameObject.SetActive(false);
            fuseSlots[1].gameObject.SetActive(false);
            craftSlot.gameObject.SetActive(true);
            functionText.text = "Craft Scheduled";
            ItemData temp = new ItemData(queue.itemId);
            GM.tooltipPopup.tooltips[craftImage.name] = temp.name;
            craftImage.sprite = temp.image;
            queueDurationText.text = DisplayConversions.FormatTime_D_H_M_S(temp.CalcCraftTime(GM,true), 3);
        }
        else
        {
            fuseSlots[0].gameObject.SetActive(true);
            fuseSlots[1].gameObject.SetActive(true);
            craftSlot.gameObject.SetActive(false);
            functionText.text = "Fusion Scheduled";
            fuseSlots[0].AddItem(queue.fusionEquipment[0], false);
            fuseSlots[1].AddItem(queue.fusionEquipment[1], false);
            queueDurationText.text = DisplayConversions.FormatTime_D_H_M_S(CalculateFusionTime(queue.fusionEquipment[0], queue.fusionEquipment[1], true), 3);
        }

        int i = 0;
        foreach (Resource res in queue.resourcedPaid)
        {
            costSlots[i].AddResource(res);
            i++;
        }
        foreach (Item item in queue.itemsPaid)
        {
            costSlots[i].AddItem(item, false);
            i++;
        }
        for (; i < costSlots.Length; i++)
            costSlots[i].gameObject.SetActive(false);

        if (queue == GM.player.blacksmith.blacksmithQueues[0])
            moveFrontButton.interactable = false;
        else moveFrontButton.interactable = true;

    }
    /// <summary>
    /// Opens the confirmation box for an upgrade node. ConfirmAction upgrades the node when
    /// blacksmithMode is Upgrade, which ToggleOverlay sets on opening.
    /// </summary>
    public void ShowUpgradeConfirmationBox(FeatureUpgradeNode node)
    {
        GM.TabSwitcher(confirmationPanel, true, false);
        selectedUpgNode = node;
        confirmationImage.sprite = node.upgradeImage.sprite;
        confirmationText.text = "Confirm upgrading\n\n<smallcaps>" + node.data.name + "</smallcaps>\n(" + node.data.desc + ")?";
    }
    /// <summary>
    /// Shows the cost view for an enhance function. A value of 0 or more selects the function by
    /// its EquipUpgradeMode number. A negative value keeps the current function to refresh it, and
    /// for remove-property, −1 skips rebuilding the property list. The button is enabled only if
    /// the function can still improve the item and the cost is affordable.
    /// </summary>
    public void ShowUpgradeCosts(int whichEnhanceType)
    {
        GM.TabSwitcher(costPanel, true, false);
        GM.TabSwitcher(doItButton.GetComponent<CanvasGroup>(), true, false);
        doItButtonText.text = "Enhance";
        GM.TabSwitcher(enhancePanel, false, false);
        upgradeResultsText.text = "";

        bool hasPotential=true;
        if (whichEnhanceType >= 0) upgradeMode = (EquipUpgradeMode)whichEnhanceType;
        switch (upgradeMode)
        {
            case EquipUpgradeMode.level:
                propertySelectBox.gameObject.SetActive(false);
                enhanceFunctionText.text = "This will increase the equipment's level.  Higher level means higher stats.";

                int levelUp = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.levelUp));
                upgradeTimesText.text = "You have increased this item's level " + levelUp + " time" + CustomFunx.PluralOrNot(levelUp, false, false);
                instructionBoxText.text = upgradeStatString;
                break;
            case EquipUpgradeMode.rarity:
                propertySelectBox.gameObject.SetActive(false);
                enhanceFunctionText.text = "This will increase the equipment's rarity.  Higher rarity means higher stats.";
                upgradeTimesText.text = "";
                instructionBoxText.text = increaseRarityString;
                if(selectedEquip[0].rarity==Rarity.awesome) hasPotential=false;
                break;
            case EquipUpgradeMode.enhanceProperty:
                propertySelectBox.gameObject.SetActive(true);
                enhanceFunctionText.text = "Once a property hits its soft cap, shown with a <color=green>green</color> value, further increases will be very small";
                int propUp = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.enhancedProp));
                upgradeTimesText.text = "You have enhanced a property on this item " + propUp+ " time"+CustomFunx.PluralOrNot(propUp,false,false);
                instructionBoxText.text = upgradePropertyString;
                int i = 0;
                foreach (SpecialProperty prop in selectedEquip[0].properties)
                {
                    if (i == selectedPropertyIndex)
                        propertySelectToggle[i].SetIsOnWithoutNotify(true);
                    propertySelectToggle[i].gameObject.SetActive(true);
                    propertySelectImage[i].sprite = CustomFunx.GetGlobalModIcon(prop.bonus);
                    double softCap = prop.GetHighestPossibleValue(selectedEquip[0].GetData(), selectedEquip[0].rarity, selectedEquip[0].level);
                    // Green marks a property at or above its highest possible value for the item's
                    // rarity and level.
                    if (prop.value >= softCap)
                        propertySelectValue[i].color = Color.green;
                    else propertySelectValue[i].color = Color.white;
                    propertySelectValue[i].text = DisplayConversions.Percentage(prop.value,1);
                    propertySelectText[i].text = CustomFunx.GetGlobalModDescription(prop.bonus);
                    i++;
                }
                // If the remembered index lies beyond the listed properties, the selection returns
                // to the first.
                if (i < selectedPropertyIndex)
                {
                    selectedPropertyIndex=0;
                    propertySelectToggle[0].SetIsOnWithoutNotify(true);
                }
                while (i< propertySelectToggle.Count())
                {
                    propertySelectToggle[i].gameObject.SetActive(false);
                    i++;
                }
                break;
            case EquipUpgradeMode.addProperty:
                propertySelectBox.gameObject.SetActive(false);
                enhanceFunctionText.text = "The property added will most likely be a native one if available, but could be random";
                upgradeTimesText.text = "";
                instructionBoxText.text = addPropertyString;
                if (selectedEquip[0].properties.Count >= selectedEquip[0].propertySlots)
                    hasPotential = false;
                break;
            case EquipUpgradeMode.removeProperty:
                if (whichEnhanceType == -1) break;
                propertySelectBox.gameObject.SetActive(true);
                enhanceFunctionText.text = "Note: You cannot remove mandatory properties from equipment";
                upgradeTimesText.text = "";
                instructionBoxText.text = removePropertyString;
                int j = 0;
                int k = 0;
                foreach (SpecialProperty prop in selectedEquip[0].properties)
                {
                    // Mandatory properties are listed but cannot be selected.
                    // selectedPropertyIndex ends on the last removable property.
                    if (!selectedEquip[0].PropIsMandatory(prop.bonus))
                    {
                        propertySelectToggle[k].interactable = true;
                        propertySelectToggle[k].SetIsOnWithoutNotify(true);
                        selectedPropertyIndex = k;
                    }
                    else propertySelectToggle[k].interactable = false;
                    propertySelectToggle[k].gameObject.SetActive(true);
                    propertySelectImage[k].sprite = CustomFunx.GetGlobalModIcon(prop.bonus);
                    propertySelectValue[k].text = DisplayConversions.Percentage(prop.value, 1);
                    propertySelectText[k].text = CustomFunx.GetGlobalModDescription(prop.bonus);
                    j++;
                    k++;
                }
                while (k < propertySelectToggle.Count())
                {
                    propertySelectToggle[k].gameObject.SetActive(false);
                    k++;
                }
                // With no properties listed, the function has nothing to work on.
                if (j == 0) hasPotential = false;
                break;
            case EquipUpgradeMode.enhanceElement:
                propertySelectBox.gameObject.SetActive(false);
                int timesupgraded = Convert.ToInt32(selectedEquip[0].metrics.GetMetricValue(MetricType.enhanceElement));
                upgradeTimesText.text = "You have enhanced elemental affinity on this item " + timesupgraded + " time" + CustomFunx.PluralOrNot(timesupgraded, false, false);
                enhanceFunctionText.text = "This will increase a random elemental affinity of this equipment. The increase amount will decrease as the value gets higher.";
                break;
            case EquipUpgradeMode.changeElement:
                propertySelectBox.gameObject.SetActive(false);
                enhanceFunctionText.text = "This will change the elemental damage type of this weapon to a different type (which could also be no type)";
                break;
        }
        // Costs are calculated after the mode is set, since CalculateEnhanceCosts switches on
        // upgradeMode.
        CalculateEnhanceCosts();
        bool temp = DisplayCosts();
        if (hasPotential && temp)
        {
            doItButton.interactable = true;
        }
        else
        {
            doItButton.interactable = false;
            if (!hasPotential) upgradeTimesText.text = "This item has max stats for its rarity - it cannot be upgraded further!";
            else upgradeTimesText.text = "You cannot afford this upgrade!";
        }
    }
    /// <summary>
    /// Starts or queues one craft of selectedEquipData. If costs are unaffordable, or there is no
    /// free forge and no usable queue, it reselects the item to refresh the view and returns false.
    /// Otherwise it charges, loads a free forge or adds a queue entry with the paid lists, and
    /// resets the view unless a batch is running. Returning true lets StartCraftingMax loop.
    /// </summary>
    public bool StartCraftingItem(bool useQueue)
    {
        if (!CheckCosts())
        {
            SelectCraftItem(selectedEquipData);
            doItButton.interactable = false;
            upgradeResultsText.text = "You can't afford that!";
            return false;
        }

        ForgeSlot slot = CheckIfFreeForgeSlot();

        bool queueSlot = false;
        if (useQueue)
        {            
            queueSlot = CheckIfQueueAvailable();
        }

        if (slot== null && !queueSlot)
        {
            SelectCraftItem(selectedEquipData);
            return false;
        }

        // Charged before loading, so the forge path and the queue path are each paid once.
        ChargeForServices();

        //add slot to forge
        if (slot != null)
        {
            slot.blacksmithForge.LoadItemForCrafting(selectedEquipData);
            GM.PopUpMessage("Started forging a " + selectedEquipData.name + "!");
        }
        else
        {
            GM.player.blacksmith.AddBlacksmithCraftQueue(selectedEquipData.id, resourceCostList, itemCostList);
            GM.PopUpMessage(selectedEquipData.name + " was added to the forge queue!");
        }

        // During a batch the cost lists and selection stay intact for the next iteration.
        if (!maxCrafting)
        {
            StartOver();
            LoadForgeSlots();
            UpdateForgeQueues();
            CheckEmptyForge();
        }
        return true;
    }
    /// <summary>
    /// Crafts as many of selectedEquipData as costs and forges or queues allow. When confirmations
    /// are on and not yet given, it switches to CraftAll and opens the box, and ConfirmAction calls
    /// back with confirmed set. The loop ends at the first start that fails.
    /// </summary>
    public void StartCraftingMax(bool alsoQueues)
    {
        useQueues = alsoQueues;
        if (GM.player.blacksmith.confirmActions && !confirmed)
        {
            blacksmithMode = BlacksmithMode.CraftAll;
            ProcConfirmationBox();
            return;
        }

        int totalQueued = 0;
        maxCrafting = true;
        ItemData tempData = selectedEquipData;
        while (StartCraftingItem(alsoQueues))
        {
            totalQueued++;
            // selectedEquipData is restored before each next start in case a call changed it.
            selectedEquipData = tempData;
        }
        if (totalQueued == 0) GM.PopUpMessage("There were no available forges and/or queues to fill with this craft");
        else GM.PopUpMessage("Added " + totalQueued + " crafts to forges/queues");
        maxCrafting = false;
        StartOver();
        LoadForgeSlots();
        UpdateForgeQueues();
        CheckEmptyForge();
    }
    /// <summary>
    /// Starts or queues a fusion of the two selected items; needs exactly two items and affordable
    /// costs. Unlike crafting, it finds the forge or queue before charging, and returns false with
    /// nothing charged when neither is free. On success both items leave the inventory.
    /// </summary>
    public bool StartFusion(bool useQueue)
    {
        if (selectedEquip.Count != 2) return false;

        if (!CheckCosts())
        {
            upgradeResultsText.text = "You can't afford that!";
            return false;
        }
        ForgeSlot slot = CheckIfFreeForgeSlot();
        bool queueCheck = false;
        if (useQueue)
        {
            queueCheck = CheckIfQueueAvailable();
        }
        if (slot != null)
        {
            slot.blacksmithForge.LoadItemsForFusion(GM, selectedEquip[0], selectedEquip[1]);           
        }
        else if (queueCheck)
        {
            GM.player.blacksmith.AddBlacksmithFusionQueue(selectedEquip, resourceCostList, itemCostList);
        }
        else return false;

        ChargeForServices();
        GM.inventoryMgr.RemoveItem(selectedEquip[0], false,false);
        GM.inventoryMgr.RemoveItem(selectedEquip[1], false, false);
        if (!maxFusing)
        {
            StartOver();
            LoadForgeSlots();
            UpdateForgeQueues();
            CheckEmptyForge();
        }
        return true;
    }
    /// <summary>
    /// Fuses pairs of unlocked inventory equipment until no pair remains or a fusion cannot start.
    /// It first routes through ProcConfirmationBox, which shows a warning box when confirmations
    /// are on and otherwise calls ConfirmAction straight back with confirmed set.
    /// </summary>
    public void StartFusionMax(bool alsoQueues)
    {
        useQueues = alsoQueues;
        if (!confirmed)
        {
            blacksmithMode = BlacksmithMode.FuseAll;
            ProcConfirmationBox();
            return;
        }

        int totalQueued = 0;
        maxFusing = true;
        while (PopulateMaxFuseEquipment())
        {
            if (!StartFusion(alsoQueues)) break;
            totalQueued++;
        }
        maxFusing = false;
        if (totalQueued == 0) GM.PopUpMessage("There were no available forges and/or queues to fill with fusions");
        else GM.PopUpMessage("Added " + totalQueued + " fusions to forges/queues");
        maxFusing = false;
        StartOver();
        LoadForgeSlots();
        UpdateForgeQueues();
        CheckEmptyForge();
    }
    /// <summary>
    /// Fills selectedEquip with two unlocked items, passing the first to the second lookup. Returns
    /// false if either lookup finds nothing.
    /// </summary>
    public bool PopulateMaxFuseEquipment()
    {
        Equipment equip1= GM.player.inv.GetUnlockedEquipment(null);
        if (equip1 == null) return false;
        Equipment equip2= GM.player.inv.GetUnlockedEquipment(equip1);
        if (equip2 == null) return false;
        selectedEquip = new List<Equipment>() { equip1, equip2 };
        return true;
    }
    /// <summary>
    /// Each forced-reroll toggle appears only when its upgrade value reaches 1, the point where
    /// RerollItem lets the toggle decide. The box shows if any toggle does.
    /// </summary>
    public void ShowRerollToggleBox()
    {
        bool display = false;
        if (GM.player.blacksmith.GetFeatureUpgValue(210) >= 1)
        {
            rerollElementToggle.gameObject.SetActive(true);
            display = true;
        }
        else rerollElementToggle.gameObject.SetActive(false);

        if (GM.player.blacksmith.GetFeatureUpgValue(211) >= 1)
        {
            rerollPropToggle.gameObject.SetActive(true);
            display = true;
        }
        else rerollPropToggle.gameObject.SetActive(false);

        if (GM.player.blacksmith.GetFeatureUpgValue(212) >= 1)
        {
            rerollRarityToggle.gameObject.SetActive(true);
            display = true;
        }
        else rerollRarityToggle.gameObject.SetActive(false);

        rerollToggleBox.gameObject.SetActive(display);
    }
    /// <summary>
    /// Full reset to the main view: selection, windows, instructions and stat boxes.
    /// </summary>
    public void StartOver()
    {
        ClearSelectedItems();
        ResetWindowsToStartingPositions();
        ResetInstructionText();
        DestroyAllStatBoxes();
    }
    /// <summary>
    /// Flips one setting by number: 1 confirmations, 2 the selected item's auto-salvage metric (0
    /// or 1, needs selectedItemMetrics), 3 quick salvage, 4 crafting exemption, 5 upgrade
    /// confirmations, 6 quest saving, 7 non-max-property salvage. The toggles are resynced
    /// afterwards.
    /// </summary>
    public void ToggleConfirmationBox(int whichBox)
    {
        switch (whichBox)
        {
            case 1:
                GM.player.blacksmith.confirmActions = !GM.player.blacksmith.confirmActions;
                break;
            case 2:
                Metric thisMetric = selectedItemMetrics.GetMetric(MetricType.autoSalvage);
                if (thisMetric.value == 1) thisMetric.SetValue(0);
                else thisMetric.SetValue(1);
                break;
            case 3:
                GM.player.blacksmith.quickSalvage = !GM.player.blacksmith.quickSalvage;
                break;
            case 4:
                GM.player.blacksmith.ignoreAutoSalvageForCraftingToggle = !GM.player.blacksmith.ignoreAutoSalvageForCraftingToggle;
                break;
            case 5:
                GM.player.blacksmith.confirmUpgrades = !GM.player.blacksmith.confirmUpgrades;
                break;
            case 6:
                GM.player.blacksmith.saveQuest = !GM.player.blacksmith.saveQuest;
                break;
            case 7:
                GM.player.blacksmith.autoSalvageNonMaxProp = !GM.player.blacksmith.autoSalvageNonMaxProp;
                break;
        }
        SetConfirmationToggle();
    }
    /// <summary>
    /// Opens or closes the upgrade overlay. Closing returns to mode None and the main view. Opening
    /// sets mode Upgrade so ConfirmAction upgrades nodes, fills in the hero count and effect, and
    /// shows the property slider with upgrade 802. overlayOpen is flipped at the end.
    /// </summary>
    public void ToggleOverlay()
    {
        if (overlayOpen)
        {            
            GM.TabSwitcher(featureOverlayPanel, false, false);
            blacksmithMode = BlacksmithMode.None;
            StartOver();
        }
        else
        {            
            GM.TabSwitcher(featureOverlayPanel, true, false);
            blacksmithMode = BlacksmithMode.Upgrade;
            activityNumHeroesText.text = blacksmithParty.heroes.Count.ToString();
            // The hero effect shown is the party effect times upgrade 501's value.
            activityHeroesEffectText.text = DisplayConversions.Xmult(blacksmithParty.CalculatePartyEffect(GM) * GM.player.blacksmith.GetFeatureUpgValue(501), 2);
            ShowHideToggle();
            SetConfirmationToggle();
            //property experimentation slider
            if (GM.player.blacksmith.GetFeatureUpgrade(802).level >= 1)
            {
                blacksmithPropertySlider.gameObject.SetActive(true);
                blacksmithPropertySlider.SetValueWithoutNotify(GM.player.blacksmith.craftedPropertySetting);
                UpdatePropChances();
                
            }
            else blacksmithPropertySlider.gameObject.SetActive(false);

            UpdateBlacksmithUpgradePoints();
            UpdateOverlayBonuses();
            UpdateGridTimer();
        }
        overlayOpen = !overlayOpen;
    }
    /// <summary>
    /// Flips one forced-reroll preference (0 elements, 1 properties, 2 rarity) and resyncs the
    /// toggles.
    /// </summary>
    public void ToggleRerollOptions(int which)
    {
        switch (which)
        {
            case 0:
                GM.player.blacksmith.rerollElements = !GM.player.blacksmith.rerollElements;
                break;
            case 1:
                GM.player.blacksmith.rerollProps = !GM.player.blacksmith.rerollProps;
                break;
            case 2:
                GM.player.blacksmith.rerollRarity = !GM.player.blacksmith.rerollRarity;
                break;
        }
        UpdateRerollToggles();
    }
    /// <summary>
    /// Recomputes the multipliers from global modifiers, feature upgrade values, workers and
    /// heroes. globalMod (the global blacksmith boost × upgrade 2000) multiplies most of them; the
    /// crafting, enhancing and fusion cost bonuses are built without it. freeRerollChance is 1 −
    /// 1/(product), so a product of 1.25 gives 0.2. Craft speed and rarity also include a talent
    /// multiplier from the forge party and all heroes.
    /// </summary>
    public void UpdateBonuses()
    {
        //worker bonus 
        double workerMod = blacksmithFeature.GetWorkerBonus(0.01,GM) * GM.player.blacksmith.GetFeatureUpgValue(500);

        //hero bonus
        double heroMod = blacksmithParty.CalculatePartyEffect(GM);

        //statue
        double globalMod = GM.GetGlobalModValue(GlobalModTypes.blacksmithBoost, true, ModType.mult) * GM.player.blacksmith.GetFeatureUpgValue( 2000);

        //bonus exp mult
        blacksmithXpBonusMult = GM.player.blacksmith.GetFeatureUpgValue( 100);

        //bonus salvage res
        salvageResBoost = CustomFunx.Softcap(GM.GetGlobalModValue(GlobalModTypes.allBlacksmithResources, true, ModType.mult)
            * GM.player.blacksmith.GetFeatureUpgValue( 101)*globalMod,5, 0.75);

        //bonus salvage mat tier
        salvageTierBoost = GM.GetGlobalModValue(GlobalModTypes.salvageTierBoost, true, ModType.mult) * GM.player.blacksmith.GetFeatureUpgValue( 102) * globalMod;

        //bonus reroll quality
        rerollQualityBoost = GM.GetGlobalModValue(GlobalModTypes.rerollQuality, true, ModType.mult)
            * GM.player.blacksmith.GetFeatureUpgValue( 202) * globalMod;

        //free reroll
        freeRerollChance = 1 - (1 / (GM.GetGlobalModValue(GlobalModTypes.freeRerollChance, true, ModType.mult) * GM.player.blacksmith.GetFeatureUpgValue( 201) * globalMod));

        //bonus discovery
        discoveryProgressBoost = (float)GM.GetGlobalModValue(GlobalModTypes.discoveryProgress, true, ModType.mult) * (float)globalMod;

        //enhancing
        enhanceCostBonus = GM.GetGlobalModValue(GlobalModTypes.enhanceCost, true, ModType.mult) * GM.player.blacksmith.GetFeatureUpgValue( 401);
        enhanceQualityBoost = GM.GetGlobalModValue(GlobalModTypes.enhanceQuality, true, ModType.mult)
            * GM.player.blacksmith.GetFeatureUpgValue( 402) * globalMod;

        //craft speed + quality from heroes' talents
        double talentMod = GM.player.TalentBonusRollUp(GM, blacksmithParty.heroes, 3031, 0, 1);
        //from classic talents too
        talentMod *= GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3031, 1, 1);
        //softcaps at 30x speed boost
        craftSpeedBonus = CustomFunx.Softcap(GM.GetGlobalModValue(GlobalModTypes.craftingSpeed, true, ModType.mult)
            * workerMod * heroMod * talentMod*globalMod,30, 0.75);
        craftCostBonus = GM.GetGlobalModValue(GlobalModTypes.craftCost, true, ModType.mult);
        craftRarityBonus = blacksmithBuilding.GetUpgradeAmount( 2) *
            GM.GetGlobalModValue(GlobalModTypes.craftRarity, true, ModType.mult) * talentMod*globalMod;

        //fusing
        //workers + party effect - softcaps at 20x speed
        fusionSpeedBonus = CustomFunx.Softcap(GM.GetGlobalModValue(GlobalModTypes.fusionSpeed, true, ModType.mult) * workerMod * heroMod*globalMod,20, 0.75);
        fusionQualityBonus = GM.GetGlobalModValue(GlobalModTypes.fusionQuality, true, ModType.mult)*globalMod;
        fusionCostBonus = GM.GetGlobalModValue(GlobalModTypes.fusionCost, true, ModType.mult);
        fusionRarityBonus = GM.GetGlobalModValue(GlobalModTypes.fusionRarity, true, ModType.mult)*globalMod;

        //exp. gears
        propertyCraftBoost = GM.player.blacksmith.GetFeatureUpgValue( 803) * globalMod;
        propertyFusionBoost = GM.player.blacksmith.GetFeatureUpgValue( 1002) * globalMod;

        //reduced costs
        costReduxBonus = CustomFunx.Softcap(GM.GetGlobalModValue(GlobalModTypes.blacksmithAllCosts, true, ModType.mult) * globalMod,5, 0.75);
    }
    /// <summary>
    /// Reads the unspent point count, shows it and toggles the alert icon.
    /// </summary>
    public void UpdateBlacksmithUpgradePoints()
    {
        availableUpgPoints = GM.player.blacksmith.GetAvailableUpgPoints(GM, blacksmithFeature);
        curentUpgPointsText.text = availableUpgPoints.ToString("n0");
        if (availableUpgPoints > 0) blacksmithAlertIcon.gameObject.SetActive(true);
        else blacksmithAlertIcon.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the cost of each of the 15 purchasable points; needs at least 15 cost boxes.
    /// </summary>
    public void UpdateBlacksmithUpgradePointPurchases()
    {
        for (int i = 0; i < 15; i++)
        {
            Resource cost = GM.player.blacksmith.GetUpgradePointCost(i);
            upgPointCostBoxes[i].AddResourceCost(cost);
        }
    }
    public void UpdateFeatureXpBar()
    {
        blacksmithXpBar.value = blacksmithFeature.GetXpPercentage();
        blacksmithXpText.text = blacksmithFeature.GetXpString();
        blacksmithLeveltext.text = blacksmithFeature.level.ToString("n0");
    }
    public void UpdateForgeTimers()
    {
        foreach (ForgeSlot forgeSlot in forgeSlots)
            forgeSlot.UpdateDurationLeft();
    }
    /// <summary>
    /// Recomputes the queue limit and shows the count only when queues exist. It then binds queue
    /// entries to slots in order and hides the rest.
    /// </summary>
    public void UpdateForgeQueues()
    {
        maxForgeQueues = GM.player.blacksmith.CalculateMaxForgeQueues(GM);
        if (maxForgeQueues > 0)
            maxQueueText.text = "Queued Items: " + GM.player.blacksmith.blacksmithQueues.Count + " / " + maxForgeQueues;
        else maxQueueText.text = "";

        int i = 0;
        foreach (BlacksmithQueue queue in GM.player.blacksmith.blacksmithQueues)
        {
            queueSlots[i].LoadQueueSlot(queue);
            i++;
        }
        //clear extra slots
        while (i < queueSlots.Length)
        {
            queueSlots[i].gameObject.SetActive(false);
            i++;
        }
    }
    /// <summary>
    /// Shows "Now" and enables the reset button once the timer is 0 or below; otherwise shows the
    /// time left.
    /// </summary>
    public void UpdateGridTimer()
    {
        if (GM.player.blacksmith.upgradeGridResetTimer <= 0)
        {
            resetAvailText.text = "Now";
            resetPointsBtn.interactable = true;
        }
        else
        {
            resetAvailText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.blacksmith.upgradeGridResetTimer, 2);
            resetPointsBtn.interactable = false;
        }
    }
    /// <summary>
    /// Sets the auto-salvage level from dropdown which (0 or 1), using the inverse of
    /// SetMinLevelToggle's mapping, then syncs both dropdowns.
    /// </summary>
    public void UpdateMinLevelSalvage(int which)
    {
        switch (minLevelDropdown[which].value)
        {
            case 0: GM.player.blacksmith.autoSalvageLevel = 0; break;
            case 1: GM.player.blacksmith.autoSalvageLevel = 5; break;
            case 2: GM.player.blacksmith.autoSalvageLevel = 10; break;
            case 3: GM.player.blacksmith.autoSalvageLevel = 15; break;
            case 4: GM.player.blacksmith.autoSalvageLevel = 20; break;
            case 5: GM.player.blacksmith.autoSalvageLevel = 25; break;
            case 6: GM.player.blacksmith.autoSalvageLevel = 30; break;
            case 7: GM.player.blacksmith.autoSalvageLevel = 35; break;
            case 8: GM.player.blacksmith.autoSalvageLevel = 40; break;
            case 9: GM.player.blacksmith.autoSalvageLevel = 45; break;
            case 10: GM.player.blacksmith.autoSalvageLevel = 50; break;
            case 11: GM.player.blacksmith.autoSalvageLevel = 55; break;
            case 12: GM.player.blacksmith.autoSalvageLevel = 60; break;
            case 13: GM.player.blacksmith.autoSalvageLevel = 65; break;
            case 14: GM.player.blacksmith.autoSalvageLevel = 70; break;
            case 15: GM.player.blacksmith.autoSalvageLevel = 75; break;
            case 16: GM.player.blacksmith.autoSalvageLevel = 80; break;
            case 17: GM.player.blacksmith.autoSalvageLevel = 90; break;
            case 18: GM.player.blacksmith.autoSalvageLevel = 100; break;
        }
        SetMinLevelToggle();
    }
    /// <summary>
    /// Writes the bonus column, one value per row, in a fixed order that must match the labels.
    /// Cost bonuses show as reductions: enhance as 1/enhanceCostBonus, and all costs as 1 −
    /// 1/costReduxBonus, so 1.25 shows 20%. Some values turn green above a threshold, and the first
    /// green value brings up hint 9999 once.
    /// </summary>
    public void UpdateOverlayBonuses()
    {
        bool newHint=false;
        blacksmithBonusesText.text = "";
        if (salvageResBoost > 2)
        {
            newHint = true;
            blacksmithBonusesText.text += "<color=green>" + DisplayConversions.Xmult(salvageResBoost, 2) + "</color>\n";
        }
        else blacksmithBonusesText.text += DisplayConversions.Xmult(salvageResBoost, 2) + "\n";
        blacksmithBonusesText.text +=
            DisplayConversions.Xmult(salvageTierBoost, 2) + "\n" +
            DisplayConversions.Percentage(freeRerollChance, 1) + "\n" +
            DisplayConversions.Xmult(rerollQualityBoost, 2) + "\n" +
            DisplayConversions.Xmult(1 / enhanceCostBonus, 2) + "\n" +
            DisplayConversions.Xmult(enhanceQualityBoost, 2) + "\n";
        if (craftSpeedBonus > 30)
        {
            newHint = true;
            blacksmithBonusesText.text += "<color=green>" + DisplayConversions.Xmult(craftSpeedBonus, 2) + "</color>\n";
        }
        else blacksmithBonusesText.text += DisplayConversions.Xmult(craftSpeedBonus, 2) + "\n";

        blacksmithBonusesText.text += DisplayConversions.Xmult(craftRarityBonus, 2) + "\n";
        if (fusionSpeedBonus > 20)
        {
            newHint = true;
            blacksmithBonusesText.text += "<color=green>" + DisplayConversions.Xmult(fusionSpeedBonus, 2) + "</color>\n";
        }
        else blacksmithBonusesText.text += DisplayConversions.Xmult(fusionSpeedBonus, 2) + "\n";
        blacksmithBonusesText.text += DisplayConversions.Xmult(fusionQualityBonus, 2) + "\n" +
            DisplayConversions.Xmult(fusionRarityBonus, 2) + "\n";
        double percRedux = 1 - (1 / costReduxBonus);
        if (costReduxBonus > 5)
        {
            newHint = true;
            blacksmithBonusesText.text += "<color=green>" + DisplayConversions.Percentage(percRedux, 1) + "</color>\n";
        }
        else blacksmithBonusesText.text += DisplayConversions.Percentage(percRedux, 1) + "\n";

        Hint prevHint = GM.player.GetHint(9999);
        if (!prevHint.completed & newHint)
        {
            GM.GenHintBox(ArrowDir.right, 173, 171, "Note the green value(s) - this means the bonus is soft capped.  Further increases will be a little less potent..", "Look\nHere");
            prevHint.CompleteHint();
        }
    }
    /// <summary>
    /// Adds crafting quality to running crafts from class id 6 heroes in the forge party; passive
    /// is the sum of their passive bonus minus 1. Each forge with an item gets (1 + passive)^hours
    /// − 1 for the elapsed time, so 0.1 over 49 seconds adds about 0.0013.
    /// </summary>
    public void UpdatePassiveCraftQuality(float duration)
    {
        double passive = 0;
        foreach (Hero hero in blacksmithParty.heroes)
        {
            //artificer
            if (hero.currentClassID == 6)
            {
                passive += hero.currentClass.GetData().GetPassiveBonus(1,hero.currentClass,hero)-1;
            }
        }
        if (passive == 0) return;

        foreach (BlacksmithForge forge in GM.player.blacksmith.blacksmithForges)
        {
            if (forge.itemId != 0)
            {
                float maxDuration = duration; //max duration added is the tick time
                float timeLeft= forge.GetEffectiveTimeLeft(craftSpeedBonus); //time left on craft
                // Forges with 10 seconds or less left are skipped. A tick longer than the time
                // left counts as 90% of that time, so the credited time stays under what remains.
                if (timeLeft <= 10) continue;
                else if (maxDuration > timeLeft) maxDuration = (timeLeft * 0.9f); //cap at 90% if full tick would exceed time left

                float durationInHours = maxDuration / 3600f;
                float bonus = (Mathf.Pow((1f + (float)passive),(durationInHours)))-1;
                forge.AddCraftingBonus(bonus);                
            }                
        }
        
    }
    /// <summary>
    /// Shows the native and random property chances, which add up to 100%.
    /// </summary>
    public void UpdatePropChances()
    {
        float nativeChance=GM.player.blacksmith.GetNativePropChance();
        randPropText.text = DisplayConversions.Percentage(1-nativeChance);
        nativePropText.text = DisplayConversions.Percentage(nativeChance);
    }
    public void UpdateRerollToggles()
    {
        rerollElementToggle.SetIsOnWithoutNotify(GM.player.blacksmith.rerollElements);
        rerollPropToggle.SetIsOnWithoutNotify(GM.player.blacksmith.rerollProps);
        rerollRarityToggle.SetIsOnWithoutNotify(GM.player.blacksmith.rerollRarity);
    }
    /// <summary>
    /// Counts one salvage toward tier index rarity of achievement 5010, and stops once that tier is
    /// completed.
    /// </summary>
    public void UpdateSalvageCheev(Rarity rarity)
    {
        int i = (int)rarity;
        AchievementGroupData chData = GM.GetAchievementData(5010);
        Achievement playerCh = GM.player.GetAchievement(chData).GetCheevTier(i);
        if (playerCh.completed > 0) return;
        playerCh.AddToCompletionProgress(1);
        GM.cheevMgr.CheckCheevProgress(5010,0);        
    }
}
