/*
 * Runs the apothecary feature's screens and timers as a MonoBehaviour. SetupOnStartup first caches
 * the credit resource, the feature and the party from GM. FixedUpdate then builds up three timers
 * that Update acts on: a one-second tick that advances distillers, brewers and the restock
 * countdown; a slower tick that recomputes bonuses and upgrade points; and a pay tick that grants
 * hero and worker credits and charges for storage. Player clicks move between subscreens through
 * SetScreen, and the single apothecaryMode field decides how shared handlers such as CancelButton,
 * ChangeQuantityButton, SelectItem and ValidateAmountEntered behave. Each subscreen keeps its own
 * page index and selected slots. The multipliers cached by UpdateBonuses feed the cost, credit,
 * duration and storage-charge formulas used across all screens, while persistent state stays in
 * GM.player.apothecary and the inventory managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Awake dereferences GM and every inspector-assigned panel, slot container and text field without
/// null checks, so all of them must be wired in the scene before the object wakes.
/// </summary>
public class ApothecaryManager : MonoBehaviour
{
    public GameManager GM;

    /// <summary>
    /// Current subscreen; none means the large button panel is showing. Every mode-dependent
    /// handler switches on this value, so change it through SetScreen so that button colours and
    /// visible panels stay in step with it.
    /// </summary>
    public ApothecaryMode apothecaryMode = ApothecaryMode.none;

    private float payTickTime;
    /// <summary>
    /// Periods are compared in game-speed-scaled time. FixedUpdate adds fixedDeltaTime × gameSpeed
    /// and Update tests against period × gameSpeed, so gameSpeed cancels out. Example: gameSpeed 2
    /// and fixedDeltaTime 0.02 add 0.04 per step, and the threshold of 2 is crossed after 50 steps,
    /// which is one second of fixed time.
    /// </summary>
    private readonly float payTickPeriod = 300.2f;
    private readonly float apothecaryTickPeriod = 1f;
    /// <summary>
    /// Starting values other than zero are carried into the first accumulation, so the first tick
    /// of this timer fires that much sooner than later ones.
    /// </summary>
    private float apothecaryTickTime = 0.172f;
    private readonly float bonusTickPeriod = 30.7f;
    private float bonusTickTime = 3.6f;

    [Header("Apothecary XP Bar / Feature")]

    public GameFeature apothecaryFeature;
    public Party apothecaryParty;
    public UnityEngine.UI.Slider apothecaryXpBar;
    public TMPro.TMP_Text apothecaryXpText;
    public TMPro.TMP_Text apothecaryLevelText;
    public TMPro.TMP_Text workerText;
    /// <summary>
    /// Cached count of spendable upgrade points, refreshed from GM.player.apothecary by
    /// UpdateUpgradePoints and written to both point labels on every one-second tick.
    /// </summary>
    private int upgradePoints;
    /// <summary>
    /// The player's market-credit Resource, fetched in SetupOnStartup. Affordability checks read
    /// its amount directly, and LoadDistiller spends from it.
    /// </summary>
    public Resource marketplaceCredits;
    public TMPro.TMP_Text storageCostPerHourText;
    public TMPro.TMP_Text incomeCostPerHourText;

    [Header("Subscreens")]

    public CanvasGroup purchaseSubscreen;
    public CanvasGroup donateSubscreen;
    public CanvasGroup storageSubscreen;
    public CanvasGroup brewSubscreen;
    public CanvasGroup distillSubscreen;
    public CanvasGroup databaseSubscreen;
    public CanvasGroup upgradesSubscreen;

    [Header("Buttons")]

    public CanvasGroup largeButtonPanel;
    public Transform smallButtonPanel;
    public UnityEngine.UI.Button purchaseButton;
    public UnityEngine.UI.Button storageButton;
    public UnityEngine.UI.Button donateButton;
    public UnityEngine.UI.Button brewButton;
    public UnityEngine.UI.Button brewButtonBig;
    public UnityEngine.UI.Button distillButton;
    public UnityEngine.UI.Button distillButtonBig;
    public UnityEngine.UI.Button databaseButton;
    public UnityEngine.UI.Button upgradesButton;

    [Header("Global Text")]

    public TMPro.TMP_Text apothecaryChatText;
    public TMPro.TMP_Text upgradePointsText;

    [Header("Purchase Screen")]

    public Transform storeSellSlotContainer;
    /// <summary>
    /// Filled in Awake from the container's children in hierarchy order. UpdateStoreStock fills
    /// these slots from index 0 upward, so hierarchy order is display order.
    /// </summary>
    private StoreSellSlot[] storeSellSlots;
    public StoreSellSlot selectedPurchaseGridSlot;
    public StoreSellSlot selectedPurchaseItemSlot;
    public TMPro.TMP_InputField purchaseItemAmountInput;
    public TMPro.TMP_Text inventorySpaceLeftText;
    public TMPro.TMP_Text storeRestockText;
    public UnityEngine.UI.Button purchaseItemButton;
    public CostBoxSimple purchCostBox;
    public CostBoxSimple afterDiscountCostBox;
    public Transform totalCostContainer;
    public Transform discountCostContainer;
    public Transform purchPrevPage;
    public Transform purchNextPage;
    public TMPro.TMP_Text purchPageText;
    private int purchasePage;
    public int currentlyHeldAmount; //for purchasing, the amount held in inventory
    /// <summary>
    /// Together with currentlyHeldAmount and howMuchRoomForNewItems, written by
    /// CalculateInventorySpaceAvailable and read afterwards by purchase, retrieval and collection
    /// code. Callers must run that method for the right item id before reading these values.
    /// </summary>
    public int currentEmptyInvSlots;
    public int howMuchRoomForNewItems;
    /// <summary>
    /// Rebuilt by UpdateTotalPurchaseCost with any discount already divided out. PurchaseItem
    /// spends exactly this amount and then sets the field to null.
    /// </summary>
    private Resource selectedItemTotalPurchaseCost;
    public int quantitySelectedForPurchase;
    public Transform debugRefreshPurchaseBtn;

    [Header("Storage Screen")]

    public Transform storageBoxContainer;
    public InventorySlot[] storageDisplayBoxes;
    public GameObject storageInfoTipImage;
    public Transform inventoryStorageDisplayContainer;
    public InventorySlot[] inventoryStorageDisplayBoxes;
    public InventorySlot selectedStorageItemSlot;
    public TMPro.TMP_Text storageInvRoomText;
    /// <summary>
    /// Grid slot last clicked on either storage grid. The same field serves both storing and
    /// retrieving; the button label decides which way TransferItemToOrFromStorage moves items.
    /// </summary>
    private InventorySlot selectedStorageGridSlot;
    public TMPro.TMP_InputField transferItemAmountInput;
    public UnityEngine.UI.Button storeRetrieveButton;
    /// <summary>
    /// Its text, "Store" or "Retrieve", doubles as the transfer direction flag read by
    /// ChangeQuantityButton and TransferItemToOrFromStorage, so changing the label wording changes
    /// behaviour.
    /// </summary>
    public TMPro.TMP_Text storeRetreiveButtonText;
    public TMPro.TMP_Text negCreditNote;
    public Item selectedItemToSendToStorage;

    public UnityEngine.UI.Button storeBulkButton; 

    public Transform storagePrevPage;
    public Transform storageNextPage;
    public TMPro.TMP_Text storagePageText;

    public Transform storageInvPrevPage;
    public Transform storageInvNextPage;
    public TMPro.TMP_Text storageInvPageText;
    private int storageInvPage;
    private int storagePage;

    public int quantitySelectedForStorageOrRetrieval;
    /// <summary>
    /// Room left in storage for the selected item id, re-queried from GM.player.apothecary before
    /// each store and used as the upper clamp while storing.
    /// </summary>
    public int howManyCanBeStored;

    [Header("Donate Screen")]

    public Transform donateSlotContainer;
    public StoreSellSlot[] donateInventorySlots;
    public StoreSellSlot selectedDonateGridSlot;
    public StoreSellSlot selectedDonateItemSlot;
    public TMPro.TMP_InputField donateItemAmountInput;
    public TMPro.TMP_Text donateTotalCreditText;
    public UnityEngine.UI.Button donateItemButton;
    public Transform totalCreditContainer;
    public int quantitySelectedForDonation;
    /// <summary>
    /// Total credit shown for the pending donation, computed as the selected slot's per-unit cost ×
    /// quantitySelectedForDonation.
    /// </summary>
    public double selectedItemTotalDonateCredit;
    public double selectedItemDonateCreditEach;
    public Transform donatePrevPage;
    public Transform donateNextPage;
    public TMPro.TMP_Text donatePageText;
    private int donationPage;
    public Item selectedItemToDonate;

    [Header("Distiller Screen")]

    public DistillerSlot[] distillerSlots;
    public UnityEngine.UI.Button openDistillerPanelButton;
    public Transform distillerInventoryContainer;
    public InventorySlot[] inventoryDistillerDisplayBoxes;
    public InventorySlot selectedDistillerItemSlot;
    private InventorySlot selectedDistillerGridSlot;
    public CanvasGroup loadDistillerPanel;
    public Transform dilutesToBox;
    public TMPro.TMP_Text distillsToLabelText;
    public InventorySlot distillsToSlot;
    public Transform totalCostBox;
    public TMPro.TMP_Text quantityAvailableForDistillingText;
    public TMPro.TMP_InputField distillerItemAmountInput;
    public CostBoxSimple distillCreditCostBox;
    public TMPro.TMP_Text distillingQuantityExpectedText;
    public TMPro.TMP_Text distillingDurationExpectedText;
    public TMPro.TMP_Text distillingAlertText;
    public TMPro.TMP_Text distillingAlertText2;
    public TMPro.TMP_Text distillingExchangeRateText;

    public UnityEngine.UI.Button concentrateButton;
    public UnityEngine.UI.Button diluteButton;
    public UnityEngine.UI.Button loadDistillerButton;
    public UnityEngine.UI.Button cancelDistillerLoadButton;
    /// <summary>
    /// Starts at 1 and is rewritten by every distill-mode pass of ChangeQuantityButton;
    /// LoadDistiller consumes exactly this many items.
    /// </summary>
    public int quantitySelectedForDistilling = 1;
    public Transform distillerPrevPage;
    public Transform distillerNextPage;
    public TMPro.TMP_Text distillerPageText;
    [NonSerialized] public int distillerPage;
    /// <summary>
    /// True means the distill panel converts to concentratesTo, false means dilutesTo.
    /// SetConcentrateOrDilute flips it, and nothing here resets it when the panel closes, so the
    /// last choice carries over to the next selection.
    /// </summary>
    public bool concentrating;
    /// <summary>
    /// Set by UpdateTotalDistillingCost. LoadDistiller reads its amount, so that method must have
    /// run for the current item and quantity first.
    /// </summary>
    private Resource selectedItemTotalDistillCost;

    [Header("Brewing Screen")]

    public BrewerSlot[] brewingSlots;
    public Transform brewingItemSelectionContainer; //item selection panel
    public InventorySlot[] brewingItemSelectionDisplayBoxes; //item selction panel
    public CanvasGroup selectBrewItemPanel;
    public CanvasGroup selectBrewItemInfoPanel;
    public TMPro.TMP_InputField brewItemAmountInput;
    public CostBoxSimple brewingCreditCostBox;
    /// <summary>
    /// Item chosen in the brew selection grid. StartBrewing, UpdateBrewCost and
    /// UpdateBrewIngredientAmounts all read it, so it must be set by ShowBrewItemInfoPanel before
    /// any of them run.
    /// </summary>
    private ItemData selectedBrewItemData;
    /// <summary>
    /// Brewer slot the open selection panel will load, taken by index in ShowBrewSelectItemPanel.
    /// </summary>
    private BrewerSlot selectedBrewerSlot;
    //item selection panel
    public TMPro.TMP_Text brewPageText;
    [NonSerialized] public int brewPage;
    //item info panel
    public UnityEngine.UI.Image brewInfoItemImage;
    public TMPro.TMP_Text brewInfoItemNameText;
    public TMPro.TMP_Text brewInfoItemDescText;
    public TMPro.TMP_Text brewInfoAmountInInventoryText;
    public TMPro.TMP_Text brewInfoAmountInAdventureBagText;
    public TMPro.TMP_Text brewInfoAmountInStorageText;
    public TMPro.TMP_Text prevBrewedText;
    public TMPro.TMP_Text brewInfoEffectText;
    public TMPro.TMP_Text brewInfoTargetTypeText;
    public TMPro.TMP_Text brewInfoTargetsText;
    public TMPro.TMP_Text brewInfoUseDelayText;
    public TMPro.TMP_Text brewInfoConsumeChanceText;
    public CostBoxSimple[] requiredBrewIngredients;
    public int quantitySelectedForBrewing = 1;
    public TMPro.TMP_Text timeRequiredToBrew;
    /// <summary>
    /// Upper bound on the brew quantity. ShowBrewItemInfoPanel resets it to 999999, and
    /// UpdateBrewIngredientAmounts lowers it to the smallest held ingredient stack, or to 0 when an
    /// ingredient is missing.
    /// </summary>
    public int maxBrewable = 999999;
    public UnityEngine.UI.Button startBrewingButton;

    [Header("Database Screen")]

    public Transform databaseItemContainer;
    private InventorySlot[] databaseDisplayBoxes;
    public TMPro.TMP_Text databasePageText;
    [NonSerialized] public int databasePage;
    /// <summary>
    /// Metrics of the database entry currently open. The auto-donate toggles read and write its
    /// autoSalvage value, so they depend on ShowDbEntry having run first.
    /// </summary>
    private ItemMetrics selectedItemMetrics;
    public UnityEngine.UI.Toggle autoDonateToggle;
    public UnityEngine.UI.Toggle keep1StackToggle;
    public CanvasGroup itemEntryContainer;
    public UnityEngine.UI.Image itemImage;
    public TMPro.TMP_Text itemNameText;
    public TMPro.TMP_Text itemDescText;
    public TMPro.TMP_Text amountInInventoryText;
    public TMPro.TMP_Text amountInAdventureBagText;
    public TMPro.TMP_Text amountInStorageText;
    public Transform autoDonateBox;
    public TMPro.TMP_Text effectText;
    public TMPro.TMP_Text targetTypeText;
    public TMPro.TMP_Text targetsText;
    public TMPro.TMP_Text useDelayText;
    public TMPro.TMP_Text cooldownText;
    public TMPro.TMP_Text consumeChanceText;
    public TMPro.TMP_Text combatGainedtext;
    public TMPro.TMP_Text purchaseGainedtext;
    public TMPro.TMP_Text concentrateGainedtext;
    public TMPro.TMP_Text diluteGainedtext;
    public TMPro.TMP_Text brewGainedtext;
    public TMPro.TMP_Text otherGainedtext;
    public TMPro.TMP_Text usedInCombatText;
    public TMPro.TMP_Text consumedUpgradesText;
    public TMPro.TMP_Text donatedConsumedText;
    public Transform brewContainer;
    private InventorySlot[] brewIngredientBoxes;
    public TMPro.TextMeshProUGUI brewTimeText;
    public UnityEngine.UI.Image foundInOverworld;
    public UnityEngine.UI.Image foundInDungeon;
    public UnityEngine.UI.Image foundInSecret;
    public UnityEngine.UI.Image foundInTunnel;
    public UnityEngine.UI.Image foundInInfinity;
    public Transform concentrateBox;
    public InventorySlot concentrateToSlot;
    public TMPro.TMP_Text concentrateTimeText;
    public Transform diluteBox;
    public InventorySlot diluteToSlot;
    public TMPro.TMP_Text diluteTimeText;

    [Header("Upgrade Screen")]

    public CostBoxSimple[] upgPointCostBoxes;
    public TMPro.TMP_Text upgradePointsLabel;
    public TMPro.TMP_Text[] upgradeBonusText;
    public TMPro.TMP_Text[] upgradeCostText;
    public UnityEngine.UI.Button[] upgradeButtons;
    public UnityEngine.UI.Toggle confirmToggle;
    public TMPro.TMP_Text bonusBoxText;
    /// <summary>
    /// Remember which purchase the confirmation panel is asking about. "point" sends
    /// ConfirmPurchase to BuyUpgradePointConfirmed; any other value sends it to
    /// BuyUpgradeConfirmed.
    /// </summary>
    string selectedUpgType;
    int selectedUpgrade;

    [Header("Cached Upgrades")]

    private double apothStockQuantity = 1f;
    private double apothStockQuality = 1f;
    public double apothecaryCreditBonus = 1f;
    [NonSerialized] public double apothecaryDistillSpeedBonus = 1;
    [NonSerialized] public double apothecaryDistillEffBonus = 1;
    [NonSerialized] public double apothecaryBrewSpeedBonus = 1;
    [NonSerialized] public double apothecaryBrewCostBonus = 1;
    private double apothecaryStorageCostBonus = 1f;
    /// <summary>
    /// Purchase prices are divided by this value. Values above 1 also reveal the before/after
    /// discount cost boxes in UpdateTotalPurchaseCost.
    /// </summary>
    public double apothecaryPurchaseDiscount = 1f;
    [NonSerialized] public float apothRestockStoreBonus = 1;
    private double heroApothBonus = 1;
    private double workerApothBonus = 1;

    [Header("Confirmation Stuff")]
    public CanvasGroup confirmationPanel;
    public TMPro.TMP_Text confirmationText;
    /// <summary>
    /// Recomputed on every one-second tick. The vacant flags mean at least one unlocked machine is
    /// empty; the complete flags mean at least one holds finished output waiting to be collected.
    /// </summary>
    public bool completeDistilling;
    public bool vacantDistilling;
    public bool completeBrewing;
    public bool vacantBrewing;
    public Sprite questionMark;

    /// <summary>
    /// Activates every panel before any slot array is cached, because GetComponentsInChildren
    /// without includeInactive skips inactive objects; caching while a panel was inactive would
    /// miss its slots.
    /// </summary>
    private void Awake()
    {
        //do this to ensure things are all loaded in
        purchaseSubscreen.gameObject.SetActive(true);
        donateSubscreen.gameObject.SetActive(true);
        storageSubscreen.gameObject.SetActive(true);
        brewSubscreen.gameObject.SetActive(true);
        distillSubscreen.gameObject.SetActive(true);
        databaseSubscreen.gameObject.SetActive(true);
        upgradesSubscreen.gameObject.SetActive(true);
        largeButtonPanel.gameObject.SetActive(true);
        confirmationPanel.gameObject.SetActive(true);

        // The overlay panels are shown briefly so their children can be found, then hidden again
        // through GM.TabSwitcher.
        GM.TabSwitcher(confirmationPanel, false);

        //purchase screen setup
        selectedPurchaseItemSlot.gameObject.SetActive(false);
        purchaseItemAmountInput.gameObject.SetActive(false);
        totalCostContainer.gameObject.SetActive(false);
        discountCostContainer.gameObject.SetActive(false);
        inventorySpaceLeftText.text = "";

        //donate screen
        selectedDonateItemSlot.gameObject.SetActive(false);
        donateItemAmountInput.gameObject.SetActive(false);
        totalCreditContainer.gameObject.SetActive(false);

        //storage screen
        selectedStorageItemSlot.gameObject.SetActive(false);
        transferItemAmountInput.gameObject.SetActive(false);
        storageInvRoomText.text = "";

        //setup item slots
        storeSellSlots = storeSellSlotContainer.GetComponentsInChildren<StoreSellSlot>();
        donateInventorySlots = donateSlotContainer.GetComponentsInChildren<StoreSellSlot>();
        storageDisplayBoxes = storageBoxContainer.GetComponentsInChildren<InventorySlot>();
        inventoryStorageDisplayBoxes = inventoryStorageDisplayContainer.GetComponentsInChildren<InventorySlot>();

        //distiller select item screen setup
        loadDistillerPanel.gameObject.SetActive(true);
        GM.TabSwitcher(loadDistillerPanel, false);
        inventoryDistillerDisplayBoxes = distillerInventoryContainer.GetComponentsInChildren<InventorySlot>();

        //brew screen setup
        selectBrewItemPanel.gameObject.SetActive(true);
        GM.TabSwitcher(selectBrewItemPanel, false);
        selectBrewItemInfoPanel.gameObject.SetActive(true);
        GM.TabSwitcher(selectBrewItemInfoPanel, false);
        brewingItemSelectionDisplayBoxes = brewingItemSelectionContainer.GetComponentsInChildren<InventorySlot>();

        itemEntryContainer.gameObject.SetActive(true);
        GM.TabSwitcher(itemEntryContainer, false);
        databaseDisplayBoxes = databaseItemContainer.GetComponentsInChildren<InventorySlot>();

        brewIngredientBoxes = brewContainer.GetComponentsInChildren<InventorySlot>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Puts the manager into its none-mode layout: all seven subscreens hidden and the large
        // button panel visible. SetScreen calls this again whenever it leaves or enters none mode.
        GM.TabSwitcher(purchaseSubscreen, false); //starts in off position
        GM.TabSwitcher(donateSubscreen, false);
        GM.TabSwitcher(storageSubscreen, false);
        GM.TabSwitcher(brewSubscreen, false);
        GM.TabSwitcher(distillSubscreen, false);
        GM.TabSwitcher(databaseSubscreen, false);
        GM.TabSwitcher(upgradesSubscreen, false);
        GM.TabSwitcher(largeButtonPanel, true);
    }

    /// <summary>
    /// Forces a restock through the player's apothecary data and redraws the store grid. On the
    /// purchase screen it also clears the selection, because the selected slot may now show a
    /// different item.
    /// </summary>
    public void DebugRestockStore()
    {
        GM.player.apothecary.RestockStore(GM);
        UpdateStoreStock();
        if (apothecaryMode == ApothecaryMode.purchase) { CancelButton(); }
    }

    /// <summary>
    /// Only builds up time here; all work happens in Update. Nothing builds up while the game is
    /// stopped or the feature is locked, so those periods are neither paid nor charged.
    /// </summary>
    public void FixedUpdate() //tick frame
    {
        if (!GM.gameIsRunning) { return; }
        if (!apothecaryFeature.unlocked) { return; }

        float frameTime = Time.fixedDeltaTime * GM.gameSpeed;
        apothecaryTickTime += frameTime;
        bonusTickTime += frameTime;
        payTickTime += frameTime;
    }

    private void Update() //update FRAME
    {
        if (!GM.gameIsRunning) { return; }
        if (!apothecaryFeature.unlocked) { return; }

        // One-second tick. It runs on every subscreen, and also while the apothecary tab is
        // hidden, as long as the feature is unlocked.
        if (apothecaryTickTime >= apothecaryTickPeriod * GM.gameSpeed) //update tick
        {
            // Receives the whole accumulated tick time, so the restock countdown keeps moving
            // regardless of which subscreen is showing.
            GM.player.apothecary.DecrementRestockTime(apothecaryTickTime, GM); //update restock timer...time gets subtracted each time even if on another screen
            upgradePointsText.text = DisplayConversions.ConvertNumberForDisplay(upgradePoints);
            upgradePointsLabel.text = upgradePointsText.text; //globalized a bit more than it should be, but the label lags behind the number a bit.
            if (apothecaryMode == ApothecaryMode.purchase)
            {
                storeRestockText.text = "Stock refreshes in " + DisplayConversions.FormatTime_D_H_M_S(GM.player.apothecary.stockResetTimer, 2);
            }
            UpdateFeatureXpBar();
            // Distillers and brewers are advanced by the fixed apothecaryTickPeriod. This runs
            // before the vacantDistilling check below, which depends on the flags it sets.
            DistillStuff(apothecaryTickPeriod); //this is storage so palette swaps, alerts, etc, will change in real time
            BrewStuff(apothecaryTickPeriod); //ditto

            // The load button is usable only while at least one unlocked distiller is empty, as
            // reported by DistillStuff just above.
            if (vacantDistilling)
            {
                openDistillerPanelButton.interactable = true;
            }
            else
            {
                openDistillerPanelButton.interactable = false;
            }
            // Resetting to 0 drops any time gathered beyond the threshold instead of carrying it
            // into the next tick.
            apothecaryTickTime = 0;
        }

        // Bonus tick: recomputes the cached multipliers and the upgrade point count from current
        // party, worker, talent and upgrade state.
        if (bonusTickTime >= bonusTickPeriod * GM.gameSpeed)
        {
            UpdateBonuses();
            UpdateUpgradePoints();
            bonusTickTime = 0;
        }

        // Pay tick: grants hero and worker income and spends the storage charge for the same
        // accumulated span. CalculateStorageCharge runs with checkingOnly false here, so it also
        // records storage quest progress.
        if (payTickTime >= payTickPeriod * GM.gameSpeed)
        {
            ProcessHeroWorkerCreditPay(payTickTime);
            GM.player.GetResource(ResourceType.marketCredits).Spend(CalculateStorageCharge(payTickTime, false));
            GM.cheevMgr.CheckCheevProgress(5150, 0);
            payTickTime = 0;
        }
    }

    /// <summary>
    /// Must have run before the game starts ticking, because FixedUpdate and Update read
    /// apothecaryFeature, and most handlers use marketplaceCredits and apothecaryParty cached here.
    /// </summary>
    public void SetupOnStartup() //called by GM
    {
        marketplaceCredits = GM.player.GetResource(ResourceType.marketCredits);
        apothecaryMode = ApothecaryMode.none;
        apothecaryFeature = GM.player.GetFeature(Feature.apothecary);
        apothecaryParty = GM.heroMgr.GetParty(Activities.apothecary);
        upgradePoints = GM.player.apothecary.CalculateAvailableUpgradePoints(GM, apothecaryFeature);
        UpdateWorkerText();
        UpdateFeatureXpBar();
        UpdateBonuses();
        CheckButtons();
        UpdateConfirmationToggle();

        //setup distillers
        if (GM.player.apothecary.HowManyUnlockedDistillers() == 0) { GM.player.apothecary.UnlockNextDistiller(GM); }
        int i = 0;
        // Distillers and slots are paired by index, so distillerSlots needs at least as many
        // entries as the player's distiller list; the brewer loop below has the same requirement.
        foreach (Distiller distiller in GM.player.apothecary.distillers)
        {
            distiller.LoadData();
            distillerSlots[i].LoadDistiller(distiller);
            i++;
        }

        //setup the brewers
        i = 0;
        foreach (Brewer brewer in GM.player.apothecary.brewers)
        {
            brewingSlots[i].LoadBrewer(brewer);
            i++;
        }

        // Called with justCheckDontGain true to fill the income-per-hour label for a one-hour span
        // without paying anything; the returned value and its string are discarded.
        ProcessHeroWorkerCreditPay(3600, true).ToString("n0"); //to display on UI initially
        UpdateStoragePerHourCost();
    }

    /// <summary>
    /// Refreshes whichever subscreen was open when the tab is shown again, by redrawing its current
    /// page. In purchase mode it only shows or hides the debug restock button according to the
    /// cheats setting. The tab alert is cleared every time.
    /// </summary>
    public void ActivateTab()
    {
        switch (apothecaryMode)
        {
            case ApothecaryMode.purchase:
                if (GM.player.settings.GetSetting(SettingType.cheatsEnabled).value) { debugRefreshPurchaseBtn.gameObject.SetActive(true); }
                else { debugRefreshPurchaseBtn.gameObject.SetActive(false); }
                break;

            case ApothecaryMode.brew:
                ChangeBrewPage(0);
                foreach (BrewerSlot brewerSlot in brewingSlots) { if (brewerSlot.brewing) { brewerSlot.wiggle.StartWiggling(9999); } }
                break;

            case ApothecaryMode.distill:
                ChangeDistillerPage(0);
                break;

            case ApothecaryMode.donate:
                ChangeDonatePage(0);
                break;

            case ApothecaryMode.storage:
                ChangeStorageInventoryPage(0);
                break;
        }
        apothecaryFeature.ClearAlert(FeatureAlert.tab);
    }

    /// <summary>
    /// Worker count feeds workerApothBonus and the per-hour pay, so both bonuses and the income
    /// label are recomputed after the change.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(apothecaryFeature, amount);
        workerText.text = apothecaryFeature.assignedWorkers.ToString("n0");
        UpdateBonuses();
        ProcessHeroWorkerCreditPay(3600, true).ToString("n0");
    }

    /// <summary>
    /// In donate mode the amount is credited unchanged; in every other mode it is scaled by
    /// apothecaryCreditBonus. Example: a purchase of 5 level-4 items passes 20, which becomes 30
    /// credits at a bonus of 1.5.
    /// </summary>
    public void AwardCredits(double amount)
    {
        if (apothecaryMode == ApothecaryMode.donate) { GM.player.GainResource(new Resource(ResourceType.marketCredits, amount), GM); }
        else { GM.player.GainResource(new Resource(ResourceType.marketCredits, amount * apothecaryCreditBonus), GM); }
        GM.cheevMgr.CheckCheevProgress(5140, 0);
    }

    /// <summary>
    /// Clears both flags, then advances each unlocked brewer by duration. A brewer counts as vacant
    /// when empty, or as complete when finished; locked brewers are skipped and cannot set either
    /// flag.
    /// </summary>
    public void BrewStuff(float duration)
    {
        completeBrewing = false; vacantBrewing = false;

        foreach (BrewerSlot brewerSlot in brewingSlots)
        {
            if (brewerSlot.brewer.unlocked)
            {
                brewerSlot.Brew(duration);
                if (brewerSlot.empty) { vacantBrewing = true; }
                else if (brewerSlot.complete) { completeBrewing = true; }
            }
        }
    }

    /// <summary>
    /// Moves every inventory stack whose id is in the storage id list into storage, one stack at a
    /// time. HowManyCanBeStored is asked again before each stack, so the limit reflects what was
    /// just stored. Example: room 30 and stacks of 20 and 25 store the whole 20, then 10 of the 25,
    /// for a total of 30.
    /// </summary>
    public void BulkStorage()
    {
        int total = 0;
        foreach (int id in GM.player.apothecary.BuildStorageIdList())
        {
            List<Item> allInBag = GM.inventoryMgr.GetConsumableFromInventory(id);
            if (allInBag.Count != 0)
            {
                foreach (Item itemStack in allInBag)
                {
                    if (itemStack.quantity != 0)
                    {
                        howManyCanBeStored = GM.player.apothecary.HowManyCanBeStored(id, GM);
                        // break leaves only this id's stack loop; the outer loop continues with
                        // the next id.
                        if (howManyCanBeStored <= 0) { break; }
                        // Strict comparison: when the room exactly equals the stack, the else
                        // branch stores all of it and stops this id, which is fine because no room
                        // is left.
                        if (howManyCanBeStored > itemStack.quantity) 
                        { 
                            total += itemStack.quantity;
                            ItemStock itemStock = new ItemStock(id, itemStack.quantity, 1);
                            GM.player.apothecary.StoreItem(itemStock, GM);
                            // Inventory units are removed only after the same number has been
                            // added to storage.
                            GM.inventoryMgr.DestroyConsumable(id, itemStack.quantity); 
                        }
                        else 
                        { 
                            ItemStock itemStock = new ItemStock(id, howManyCanBeStored, 1);
                            GM.player.apothecary.StoreItem(itemStock, GM);
                            GM.inventoryMgr.DestroyConsumable(id, howManyCanBeStored);
                            total += howManyCanBeStored; 
                            break; 
                        }
                    }
                }
            }
        }
        GM.cheevMgr.CheckCheevProgress(5190, 0);
        DisplayInventoryForStorage();
        DisplayStorageForRetrieval();
        UpdateStoragePerHourCost();
        // The popup text depends on whether anything at all was moved.
        if (total > 0) { GM.PopUpBox("Bulk Storage Successful", total.ToString() + " items were sent to storage!", 2, Feature.apothecary, "Icons/UI/apothecary/locker"); }
        else { GM.PopUpBox("Bulk Storage Pointless", "There were no matching items in your inventory or no space to store them!", 2, Feature.apothecary, "Icons/UI/apothecary/locker"); }
    }

    /// <summary>
    /// With confirmations on, it records the pending upgrade and opens the confirmation panel, and
    /// ConfirmPurchase completes the purchase later. With confirmations off it buys at once.
    /// </summary>
    public void BuyUpgrade(int which)
    {
        if (GM.player.apothecary.confirmPurchases)
        {
            int price = CalculateUpgradesUpgradePointCost(GM.player.apothecary.upgradeLevels[which]);
            selectedUpgrade = which;
            selectedUpgType = "upg";
            ShowConfirmation("Are you sure you want to spend " + price.ToString() + " upgrade point" + CustomFunx.PluralOrNot(price) + " on that upgrade?");
        }
        else BuyUpgradeConfirmed(which);
    }

    public void BuyUpgradeConfirmed(int which)
    {
        int price = CalculateUpgradesUpgradePointCost(GM.player.apothecary.upgradeLevels[which]);
        // Checks against a fresh CalculateAvailableUpgradePoints result rather than the cached
        // upgradePoints. When points fall short, nothing happens and no message is shown.
        if (GM.player.apothecary.CalculateAvailableUpgradePoints(GM, apothecaryFeature) >= price) //ensure we have enough
        {
            GM.player.apothecary.UpgradeApothecary(which);
            // Points are recounted before the labels below are written, so they show the
            // post-purchase balance. Bonuses and storage cost are recomputed because the upgrade
            // can change both.
            UpdateUpgradePoints();
            UpdateUpgradesBox();
            UpdateBonuses();
            UpdateStoragePerHourCost();
            upgradePointsText.text = DisplayConversions.ConvertNumberForDisplay(upgradePoints);
            upgradePointsLabel.text = upgradePointsText.text;
        }
    }

    /// <summary>
    /// Same confirmation flow as BuyUpgrade, but for buying a point with a resource. The message
    /// shows the current escalating price and the resource type chosen by GetUpgPointResTypeCost.
    /// </summary>
    public void BuyUpgradePoint(int which)
    {
        if (GM.player.apothecary.confirmPurchases)
        {
            double price = CalculateUpgradePointCost(which);
            Resource cost = new Resource(GM.player.apothecary.GetUpgPointResTypeCost(which), price);
            selectedUpgrade = which;
            selectedUpgType = "point";
            ShowConfirmation("Are you sure you want to spend " + DisplayConversions.Production(price, TimePerSettings.none) + " " + cost.DisplayName() + " to gain 1 upgrade point?");
        }
        else BuyUpgradePointConfirmed(which);
    }

    /// <summary>
    /// Spends the resource type returned by GetUpgPointResTypeCost(which) at the current price.
    /// When the player cannot afford it, the method returns before BuyUpgradePoint, so the purchase
    /// count and the next price stay unchanged.
    /// </summary>
    public void BuyUpgradePointConfirmed(int which)
    {
        double price = CalculateUpgradePointCost(which);
        ResourceType resType = GM.player.apothecary.GetUpgPointResTypeCost(which);
        Resource cost = new Resource(resType, price);
        if (GM.player.CanAffordResource(new Resource(resType, price))) //make sure we can afford it
        {
            GM.player.SpendResource(resType, price);
            GM.PopUpMessage("You bought an upgrade point for " + DisplayConversions.Production(price, TimePerSettings.none) + " " + cost.DisplayName() + "!");
        }
        else { GM.PopUpMessage("You Can't Afford That!"); return; }
        GM.player.apothecary.BuyUpgradePoint(which);
        UpdateUpgradePointPurchaseBox();
        UpdateUpgradePoints();
        UpdateUpgradesBox();
        // Puts the tick timer just under the period so the one-second tick, which rewrites the
        // point labels, fires within a few frames at game speed 1. At higher game speeds the
        // threshold scales up and the wait is longer.
        apothecaryTickTime = apothecaryTickPeriod - 0.001f; //set timer to almost 1s to indicate updates coming
    }

    /// <summary>
    /// Credits per brewed unit: baseValue^0.83 / 12, divided by the brew cost bonus. Example:
    /// baseValue 1000 gives about 309 / 12 ≈ 25.8 credits per unit at a bonus of 1.
    /// </summary>
    public double CalculateBrewCost(ItemData data)
    {
        return (Math.Pow(data.baseValue, 0.83) / 12) / apothecaryBrewCostBonus; //will cost a couple credits per usable to brew...but no XP
    }

    /// <summary>
    /// Credits per distilled unit: baseValue^0.82 / 12, multiplied by 1.42 when concentrating. No
    /// apothecary bonus is applied. Example: baseValue 1000 gives about 24.0 to dilute and 34.1 to
    /// concentrate.
    /// </summary>
    public double CalculateDistillCost(ItemData data, bool concentrate)
    {
        double creditCost = Math.Pow(data.baseValue, 0.82) / 12; //will cost a couple credits per usable to concentrate...but no XP
        if (concentrate) { creditCost *= 1.42; }
        return creditCost;
    }

    /// <summary>
    /// Works out how many more units of itemID the inventory can take: the free space left in
    /// existing stacks of that item plus every empty consumable slot at full stack size. Example:
    /// max stack 100, held stacks of 60 and 90, and 3 empty slots give room 40 + 10 + 300 = 350 and
    /// held 150.
    /// </summary>
    public void CalculateInventorySpaceAvailable(int itemID) //need to add the consumables held
    {
        List<Item> itemsInInv = GM.inventoryMgr.GetConsumableFromInventory(itemID);

        // Empty slots are the consumable capacity minus the number of stacks held, of any item.
        currentEmptyInvSlots = GM.inventoryMgr.invConsumableSize - GM.player.inv.consumables.Count;
        // Early exits cover holding none of the item: with no empty slots there is no room;
        // otherwise the room is the empty slots × max stack size.
        if (itemsInInv.Count == 0 && currentEmptyInvSlots == 0) { howMuchRoomForNewItems = 0; currentlyHeldAmount = 0; return; }
        if (itemsInInv.Count == 0 && currentEmptyInvSlots > 0) { howMuchRoomForNewItems = currentEmptyInvSlots * GM.inventoryMgr.maxConsumeStackSize; currentlyHeldAmount = 0; return; }

        int howMuchRoom = 0;
        int howMuchItem = 0;
        foreach (Item itemStack in itemsInInv)
        {
            howMuchRoom += GM.inventoryMgr.maxConsumeStackSize - itemStack.quantity;
            howMuchItem += itemStack.quantity;
        }
        howMuchRoomForNewItems = howMuchRoom + (currentEmptyInvSlots * GM.inventoryMgr.maxConsumeStackSize);
        currentlyHeldAmount = howMuchItem;
    }
    /// <summary>
    /// Charge = storage cost bonus × (duration / 86400) × HowManyInStorage(), so at a bonus of 1
    /// each counted unit costs 1 credit per day. Example: a count of 480 over a 3600 s preview
    /// gives 480 / 24 = 20.
    /// </summary>
    public double CalculateStorageCharge(float duration, bool checkingOnly = false)
    {
        int number = GM.player.apothecary.HowManyInStorage();
        double basePayRate = 1 * apothecaryStorageCostBonus;
        double daysFraction = duration / 86400;

        // Quest progress (count × seconds) is recorded only for real charges, not for label
        // previews.
        if (!checkingOnly) { GM.player.quester.ApplyQuestProgress(QuestType.storage, number * duration); }

        return basePayRate * daysFraction * number;
    }

    /// <summary>
    /// Price of the next upgrade point from source which: base × growth^bought, where bought counts
    /// earlier purchases from that same source. Example: source 1 after 3 buys costs 1000 × 2³ =
    /// 8000, while source 0 grows more slowly, 1000 × 1.2³ ≈ 1728. Unlisted sources cost 0.
    /// </summary>
    public double CalculateUpgradePointCost(int which)
    {
        int bought = GM.player.apothecary.boughtUpgradePoints[which];
        double cost;
        switch (which)
        {
            case 0:
                cost = 1000 * Math.Pow(1.2, bought);
                break;
            case 1:
                cost = 1000 * Math.Pow(2, bought);
                break;
            case 2:
                cost = 500 * Math.Pow(2, bought);
                break;
            case 3:
                cost = 250 * Math.Pow(2, bought);
                break;
            case 4:
                cost = 125 * Math.Pow(2, bought);
                break;
            case 5:
                cost = 50 * Math.Pow(2, bought);
                break;
            case 6:
                cost = 5 * Math.Pow(2, bought);
                break;
            default:
                cost = 0;
                break;
        }
        return (cost);
    }

    /// <summary>
    /// Points needed for the next level of an upgrade: 1, plus 1 for every full 10 levels already
    /// bought. Levels 0–9 cost 1, 10–19 cost 2, and level 25 costs 3.
    /// </summary>
    public int CalculateUpgradesUpgradePointCost(int currentLevel)
    {
        return (1 + Convert.ToInt32(Math.Floor(currentLevel / 10d)));
    }

    /// <summary>
    /// Clears only the selection UI of the current mode; page indexes and game data are untouched.
    /// In upgrades mode it closes the confirmation panel, which is how ConfirmPurchase closes it
    /// after buying.
    /// </summary>
    public void CancelButton()
    {
        switch (apothecaryMode)
        {
            case ApothecaryMode.purchase:
                selectedPurchaseItemSlot.gameObject.SetActive(false);
                purchaseItemAmountInput.gameObject.SetActive(false);                
                inventorySpaceLeftText.text = "";
                totalCostContainer.gameObject.SetActive(false);
                if (selectedPurchaseGridSlot != null) { selectedPurchaseGridSlot.DeselectItem(); }
                break;
            case ApothecaryMode.donate:
                if (selectedDonateGridSlot != null) { selectedDonateGridSlot.DeselectItem(); }
                selectedDonateItemSlot.gameObject.SetActive(false);
                donateItemAmountInput.gameObject.SetActive(false);
                totalCreditContainer.gameObject.SetActive(false);
                break;
            case ApothecaryMode.storage:
                selectedStorageItemSlot.gameObject.SetActive(false);
                transferItemAmountInput.gameObject.SetActive(false);
                if (selectedStorageGridSlot != null) { selectedStorageGridSlot.DeselectItem(); }
                storageInvRoomText.text = "";
                negCreditNote.text = "";
                break;
            case ApothecaryMode.upgrades:
                GM.TabSwitcher(confirmationPanel, false, false);
                break;
            case ApothecaryMode.none: break;
            default: break;
        }
    }

    /// <summary>
    /// direction &gt; 0 goes to the next page, &lt; 0 to the previous one, and 0 redraws the
    /// current page; both ends wrap. maxPage is the zero-based last page: 120 usable items over 50
    /// boxes gives floor(119 / 50) = 2, shown as "of 3".
    /// </summary>
    public void ChangeBrewPage(int direction)
    {
        int maxPage = Convert.ToInt32(Math.Floor((float)(ItemData.GetUsableItemList(0, 999).Count - 1) / brewingItemSelectionDisplayBoxes.Length));
        if (direction > 0)
        {
            if (brewPage == maxPage) { brewPage = 0; }
            else { brewPage += 1; }
        }
        else if (direction < 0)
        {
            if (brewPage == 0) { brewPage = maxPage; }
            else { brewPage -= 1; }
        }
        brewPageText.text = "Page " + (brewPage + 1).ToString() + " of " + (maxPage + 1).ToString();
        DisplayItemsForBrewing();
    }

    public void ChangeDatabasePage(int direction)
    {
        // Same wrapping scheme as ChangeBrewPage, with the page size taken from the number of
        // database boxes.
        int maxPage = Convert.ToInt32(Math.Floor((float)(ItemData.GetUsableItemList(0, 999).Count - 1) / databaseDisplayBoxes.Length));
        if (direction > 0)
        {
            if (databasePage == maxPage) { databasePage = 0; }
            else { databasePage += 1; }
        }
        else if (direction < 0)
        {
            if (databasePage == 0) { databasePage = maxPage; }
            else { databasePage -= 1; }
        }
        databasePageText.text = "Page " + (databasePage + 1).ToString() + " of " + (maxPage + 1).ToString();
        DisplayConsumableDatabase();
    }

    /// <summary>
    /// Pages cover the inventory's consumable capacity rather than the number of stacks held, so
    /// unused capacity still gets pages. Example: capacity 40 and 20 boxes give floor(39 / 20) = 1,
    /// two pages. With a single page both arrows are hidden and the index is left alone.
    /// </summary>
    public void ChangeDistillerPage(int direction)
    {
        int maxPage = Convert.ToInt32(Math.Floor((float)(GM.inventoryMgr.invConsumableSize - 1) / inventoryDistillerDisplayBoxes.Length));        
        if (maxPage == 0)
        {
            distillerNextPage.gameObject.SetActive(false);
            distillerPrevPage.gameObject.SetActive(false);
            distillerPageText.text = "Page 1 of 1";
        }
        else
        {
            distillerNextPage.gameObject.SetActive(true);
            distillerPrevPage.gameObject.SetActive(true);
            if (direction > 0)
            {
                if (distillerPage == maxPage) { distillerPage = 0; }
                else { distillerPage += 1; }
            }
            else if (direction < 0)
            {
                if (distillerPage == 0) { distillerPage = maxPage; }
                else { distillerPage -= 1; }
            }
            distillerPageText.text = "Page " + (distillerPage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }
        DisplayInventoryForDistillerLoad();
    }

    public void ChangeDonatePage(int direction)
    {
        // Same wrapping scheme, with the page count taken from invConsumableSize divided by the
        // number of donate slots.
        int maxPage = Convert.ToInt32(Math.Floor((float)(GM.inventoryMgr.invConsumableSize) / donateInventorySlots.Length));
        if (maxPage == 0)
        {
            donateNextPage.gameObject.SetActive(false);
            donatePrevPage.gameObject.SetActive(false);
            donatePageText.text = "Page 1 of 1";
        }
        else
        {
            donateNextPage.gameObject.SetActive(true);
            donatePrevPage.gameObject.SetActive(true);
            if (direction > 0)
            {
                if (donationPage == maxPage) { donationPage = 0; }
                else { donationPage += 1; }
            }
            else if (direction < 0)
            {
                if (donationPage == 0) { donationPage = maxPage; }
                else { donationPage -= 1; }
            }
            donatePageText.text = "Page " + (donationPage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }
        DisplayInventoryForDonation();
    }

    public void ChangePurchasePage(int direction)
    {
        // Page count comes from GetPurchaseSlotMax divided by slots per page. UpdateStoreStock
        // then redraws, which is why entering purchase mode calls this with 0.
        int maxPage = Convert.ToInt32(Math.Floor((float)(GM.player.apothecary.GetPurchaseSlotMax(GM)) / storeSellSlots.Length));
        if (maxPage == 0) //only one page
        {
            purchNextPage.gameObject.SetActive(false);
            purchPrevPage.gameObject.SetActive(false);
            purchPageText.text = "Page 1 of 1";
        }
        else
        {
            purchNextPage.gameObject.SetActive(true);
            purchPrevPage.gameObject.SetActive(true);
            if (direction > 0)
            {
                if (purchasePage == maxPage) { purchasePage = 0; }
                else { purchasePage += 1; }
            }
            else if (direction < 0)
            {
                if (purchasePage == 0) { purchasePage = maxPage; }
                else { purchasePage -= 1; }
            }
            purchPageText.text = "Page " + (purchasePage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }
        UpdateStoreStock();
    }

    /// <summary>
    /// Shared handler for the quantity buttons and the amount fields of every mode. It parses the
    /// current field (empty counts as 0), applies the button code, clamps to that mode's limits,
    /// writes the result back without firing change events, stores it in the mode's quantity field
    /// and refreshes dependent displays. Code -1 sets the amount to 1, and code 0 changes nothing
    /// and only re-clamps.
    /// </summary>
    public void ChangeQuantityButton(int button)  //-1 is dec, 0 is clear, 1 is inc, 10X11, 99 is max
    {
        double amount;
        int total;

        switch (apothecaryMode)
        {
            case ApothecaryMode.purchase:
                // Parsed as a double, then turned into an int by Convert.ToInt32, which rounds to
                // nearest with ties to even.
                if (purchaseItemAmountInput.text == "") { amount = 0; } else { amount = double.Parse(purchaseItemAmountInput.text); }
                total = Convert.ToInt32(amount);

                if (button == -1) { total = 1; }
                else if (button == 1) { total += 1; }
                else if (button == 10) { if (total == 0) { total = 10; } else { total *= 10; } }
                else if (button == 99)
                {
                    // Max picks the smaller of the store stock and the inventory room for this
                    // item.
                    if (selectedPurchaseItemSlot.itemQty < howMuchRoomForNewItems) { total = selectedPurchaseItemSlot.itemQty; }
                    else { total = howMuchRoomForNewItems; }
                }

                // Clamped first by inventory room and then by store stock, so the result is the
                // smaller limit. Example: room 350, stock 40 and typed 500 give 350, then 40.
                if (total > howMuchRoomForNewItems) { total = howMuchRoomForNewItems; }
                if (total > selectedPurchaseItemSlot.itemQty) { total = selectedPurchaseItemSlot.itemQty; }
                purchaseItemAmountInput.SetTextWithoutNotify(DisplayConversions.ConvertNumberForDisplay(total));
                quantitySelectedForPurchase = total;
                UpdateTotalPurchaseCost();
                break;

            case ApothecaryMode.donate:
                if (donateItemAmountInput.text == "") { amount = 0; } else { amount = double.Parse(donateItemAmountInput.text); }
                total = Convert.ToInt32(amount);

                if (button == -1) { total = 1; }
                else if (button == 1) { total += 1; }
                else if (button == 10) { if (total == 0) { total = 10; } else { total *= 10; } }
                else if (button == 99) { total = selectedDonateItemSlot.itemQty; }

                if (total > selectedDonateItemSlot.itemQty) { total = selectedDonateItemSlot.itemQty; }
                donateItemAmountInput.SetTextWithoutNotify(DisplayConversions.ConvertNumberForDisplay(total));
                quantitySelectedForDonation = total;
                UpdateDonationCreditTotalAmount();
                break;

            case ApothecaryMode.storage:
                if (transferItemAmountInput.text == "") { amount = 0; } else { amount = double.Parse(transferItemAmountInput.text); }
                total = Convert.ToInt32(amount);

                if (button == -1) { total = 1; }
                else if (button == 1) { total += 1; }
                else if (button == 10) { if (total == 0) { total = 10; } else { total *= 10; } }
                else if (button == 99)
                {
                    // The button label sets the direction: storing is limited by storage room,
                    // retrieving by inventory room.
                    if (storeRetreiveButtonText.text == "Store") { total = howManyCanBeStored; }
                    else { total = howMuchRoomForNewItems; }
                }

                if (storeRetreiveButtonText.text == "Store") { if (total > howManyCanBeStored) { total = howManyCanBeStored; } }
                else { if (total > howMuchRoomForNewItems) { total = howMuchRoomForNewItems; } }
                // Whichever direction applies, the amount also cannot exceed the selected stack's
                // own quantity.
                if (total > selectedStorageItemSlot.item.quantity) { total = selectedStorageItemSlot.item.quantity; }

                transferItemAmountInput.SetTextWithoutNotify(DisplayConversions.ConvertNumberForDisplay(total));
                quantitySelectedForStorageOrRetrieval = total;
                break;

            case ApothecaryMode.distill:
                if (distillerItemAmountInput.text == "") { amount = 0; } else { amount = double.Parse(distillerItemAmountInput.text); }
                total = Convert.ToInt32(amount);

                if (button == -1) { total = 1; }
                else if (button == 1) { total += 1; }
                else if (button == 10) { if (total == 0) { total = 10; } else { total *= 10; } }
                else if (button == 99) { total = selectedDistillerItemSlot.item.quantity; }

                if (total > selectedDistillerItemSlot.item.quantity) { total = selectedDistillerItemSlot.item.quantity; }
                distillerItemAmountInput.SetTextWithoutNotify(DisplayConversions.ConvertNumberForDisplay(total));
                quantitySelectedForDistilling = total;
                // Feasibility is decided first because the cost box and load button depend on it;
                // duration and output previews follow for the clamped quantity.
                bool poss = SetDilutesToBox();
                UpdateTotalDistillingCost(poss);
                UpdateExpectedDistillDuration();
                UpdateExpectedDistillOutput();
                break;

            case ApothecaryMode.brew:
                if (brewItemAmountInput.text == "") { amount = 0; } else { amount = double.Parse(brewItemAmountInput.text); }
                total = Convert.ToInt32(amount);

                if (button == -1) { total = 1; }
                else if (button == 1) { total += 1; }
                else if (button == 10) { if (total == 0) { total = 10; } else { total *= 10; } }
                else if (button == 99) { total = maxBrewable; }

                // The clamp uses maxBrewable as left by the previous UpdateBrewIngredientAmounts
                // call; that call runs next and may lower it for the new quantity.
                if (total > maxBrewable) { total = maxBrewable; }
                brewItemAmountInput.SetTextWithoutNotify(DisplayConversions.ConvertNumberForDisplay(total));
                quantitySelectedForBrewing = total;
                // Ingredient amounts are updated before the cost, because UpdateBrewCost reads the
                // maxBrewable value recomputed there.
                UpdateBrewIngredientAmounts();
                UpdateBrewCost();
                // Placed after UpdateBrewCost, so a zero quantity disables brewing even if the
                // cost box reported it as affordable.
                if (total == 0) { startBrewingButton.interactable = false; }
                break;

            case ApothecaryMode.database:
            case ApothecaryMode.none: break;
            default: break;
        }
    }

    public void ChangeStorageInventoryPage(int direction)
    {
        // Same wrapping scheme, with the page count from inventory capacity divided by the
        // storage-screen inventory box count.
        int maxPage = Convert.ToInt32(Math.Floor((float)(GM.inventoryMgr.invConsumableSize) / inventoryStorageDisplayBoxes.Length));

        if (maxPage == 0)
        {
            storageInvNextPage.gameObject.SetActive(false);
            storageInvPrevPage.gameObject.SetActive(false);
            storageInvPageText.text = "Page 1 of 1";
        }
        else
        {
            storageInvNextPage.gameObject.SetActive(true);
            storageInvPrevPage.gameObject.SetActive(true);
            if (direction > 0)
            {
                if (storageInvPage == maxPage) { storageInvPage = 0; }
                else { storageInvPage += 1; }
            }
            else if (direction < 0)
            {
                if (storageInvPage == 0) { storageInvPage = maxPage; }
                else { storageInvPage -= 1; }
            }
            storageInvPageText.text = "Page " + (storageInvPage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }
        // The selection is cleared before the redraw, because the previously selected slot may now
        // show a different item.
        CancelButton();
        DisplayInventoryForStorage();
    }

    public void ChangeStoragePage(int direction)
    {
        // Page count for stored stacks comes from the current value of upgrade 4, converted to an
        // int and divided by the boxes per page.
        int maxPage = Convert.ToInt32(Math.Floor((float)Convert.ToInt32(GM.player.apothecary.GetUpgradeValue(4, false)) / storageDisplayBoxes.Length));

        if (maxPage == 0)
        {
            storageNextPage.gameObject.SetActive(false);
            storagePrevPage.gameObject.SetActive(false);
            storagePageText.text = "Page 1 of 1";
        }
        else
        {
            storageNextPage.gameObject.SetActive(true);
            storagePrevPage.gameObject.SetActive(true);
            if (direction > 0)
            {
                if (storagePage == maxPage) { storagePage = 0; }
                else { storagePage += 1; }
            }
            else if (direction < 0)
            {
                if (storagePage == 0) { storagePage = maxPage; }
                else { storagePage -= 1; }
            }
            storagePageText.text = "Page " + (storagePage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }
        DisplayStorageForRetrieval();
    }

    public void CheckButtons()
    {
        // Distilling unlocks at feature level 1 and brewing at level 3. Below those levels the
        // buttons are disabled and their labels masked with question marks.
        if (apothecaryFeature.level < 1)
        {
            distillButton.interactable = false;
            distillButton.GetComponentInChildren<TMPro.TMP_Text>().text = "?????";
            distillButtonBig.interactable = false;
            distillButtonBig.GetComponentInChildren<TMPro.TMP_Text>().text = "?????";
        }
        else
        {
            distillButton.interactable = true;
            distillButton.GetComponentInChildren<TMPro.TMP_Text>().text = "Distill";
            distillButtonBig.interactable = true;
            distillButtonBig.GetComponentInChildren<TMPro.TMP_Text>().text = "Distill";
        }

        if (apothecaryFeature.level < 3)
        {
            brewButton.interactable = false;
            brewButton.GetComponentInChildren<TMPro.TMP_Text>().text = "?????";
            brewButtonBig.interactable = false;
            brewButtonBig.GetComponentInChildren<TMPro.TMP_Text>().text = "?????";
        }
        else
        {
            brewButton.interactable = true;
            brewButton.GetComponentInChildren<TMPro.TMP_Text>().text = "Brew";
            brewButtonBig.interactable = true;
            brewButtonBig.GetComponentInChildren<TMPro.TMP_Text>().text = "Brew";
        }
    }

    /// <summary>
    /// Moves a distiller's finished output to inventory when toWhere is "inventory", or to storage
    /// for any other value. The output quantity is floored to whole units. If nothing fits, it
    /// shows a message and returns with no XP. If only part fits, that part moves and the rest
    /// stays in the distiller.
    /// </summary>
    public void CollectItemFromDistiller(Distiller distiller, double targetItemLevel, string toWhere)
    {
        int qty = Convert.ToInt32(Math.Floor(distiller.targetItemQty));
        Item item = new Item(distiller.targetItemID, qty);
        bool stillRemains = false;

        if (toWhere == "inventory")
        {
            CalculateInventorySpaceAvailable(distiller.targetItemID);
            if (howMuchRoomForNewItems <= 0) { GM.PopUpMessage("It doesn't fit - inventory is full!"); return; } //inventory full
            // Partial move: only the room available is delivered, and the distiller's target
            // quantity is reduced by that much.
            if (howMuchRoomForNewItems < qty)
            {
                GM.PopUpMessage("You don't have room for all of those in your inventory, so only " + howMuchRoomForNewItems.ToString() + " were moved!");
                item.quantity = howMuchRoomForNewItems;
                qty = howMuchRoomForNewItems;
                Debug.Log("Sending this many to inventory: " + item.quantity);
                GM.inventoryMgr.GainItem(item, false, Feature.apothecary, false);
                distiller.targetItemQty -= howMuchRoomForNewItems;
                stillRemains = true;
            }
            else GM.inventoryMgr.GainItem(item, false, Feature.apothecary, false);
        }
        else //storage
        {
            howManyCanBeStored = GM.player.apothecary.HowManyCanBeStored(distiller.targetItemID, GM);

            if (howManyCanBeStored <= 0) { GM.PopUpMessage("It doesn't fit - storage is full!"); return; } //storage full
            if (howManyCanBeStored < qty)
            {
                GM.PopUpMessage("That stuff won't all fit in storage, so only " + howManyCanBeStored.ToString() + " were moved!");
                ItemStock add = new ItemStock(distiller.targetItemID, howManyCanBeStored, 1);
                GM.player.apothecary.StoreItem(add, GM);
                qty = howManyCanBeStored;
                distiller.targetItemQty -= howManyCanBeStored;
                stillRemains = true;
            }
            else 
            {
                ItemStock add = new ItemStock(distiller.targetItemID, qty, 1);
                GM.player.apothecary.StoreItem(add, GM);
            }
        }
        // Direction is taken from the ids: a target id higher than the source id is recorded as
        // concentration, anything else as dilution.
        if (distiller.targetItemID > distiller.sourceItemID)
        {
            GM.player.inv.GetItemMetrics(item.id).UpdateMetric(MetricType.concentrated, qty);
            GM.cheevMgr.CheckCheevProgress(5210, 0);
        }
        else
        {
            GM.player.inv.GetItemMetrics(item.id).UpdateMetric(MetricType.diluted, qty);
        }
        // The distiller is reset only once all of its output has been collected.
        if (!stillRemains) { distiller.ResetAfterColleciton(); } //may still be some left to distill, so deal with that if some left in 'to' slot
        // XP = moved quantity × target level × 2. Example: 7 units of a level-5 target give 70 XP.
        apothecaryFeature.GainXP(qty * targetItemLevel * 2, GM, apothecaryParty);
        GM.marketplaceMgr.CheckNotifications();
    }

    /// <summary>
    /// Moves finished brewed units to inventory or storage like CollectItemFromDistiller. Both
    /// brewedQty and totalToBrew are reduced by what was moved, so the brewer's remaining order
    /// shrinks to match.
    /// </summary>
    public void CollectItemFromBrewer(Brewer brewer, string toWhere)
    {
        int qty = Convert.ToInt32(Math.Floor(brewer.brewedQty));
        Item item = new Item(brewer.itemBrewing, qty);
        bool stillRemains = false;
        // Collecting before the order is finished leaves the brewer working on the rest.
        if (qty < brewer.totalToBrew) { stillRemains = true; }

        if (toWhere == "inventory")
        {
            CalculateInventorySpaceAvailable(brewer.itemBrewing);
            if (howMuchRoomForNewItems <= 0) { GM.PopUpMessage("It doesn't fit - inventory is full!"); return; } //inventory full
            if (howMuchRoomForNewItems < qty)
            {
                GM.PopUpMessage("It Don't Fit\", \"You don't have room for all of those in your inventory, so only " + howMuchRoomForNewItems.ToString() + " were moved!");
                item.quantity = howMuchRoomForNewItems;
                qty = howMuchRoomForNewItems;
                Debug.Log("Sending this many to inventory: " + item.quantity);
                GM.inventoryMgr.GainItem(item, false, Feature.apothecary, false);
                brewer.brewedQty -= howMuchRoomForNewItems;
                brewer.totalToBrew -= howMuchRoomForNewItems;
                stillRemains = true;
            }
            else 
            {
                GM.inventoryMgr.GainItem(item, false, Feature.apothecary, false);
                brewer.brewedQty -= item.quantity;
                brewer.totalToBrew -= item.quantity;
            }
        }
        else //storage
        {
            howManyCanBeStored = GM.player.apothecary.HowManyCanBeStored(brewer.itemBrewing, GM);
            if (howManyCanBeStored <= 0) { GM.PopUpMessage("It doesn't fit - storage is full!"); return; } //storage full
            if (howManyCanBeStored < qty)
            {
                GM.PopUpMessage("That stuff won't all fit in storage, so only " + howManyCanBeStored.ToString() + " were moved!");
                ItemStock add = new ItemStock(brewer.itemBrewing, howManyCanBeStored, 1);
                GM.player.apothecary.StoreItem(add, GM);
                qty = howManyCanBeStored;
                brewer.brewedQty -= howManyCanBeStored;
                brewer.totalToBrew -= howManyCanBeStored;
                stillRemains = true;
            }
            else 
            {
                ItemStock add = new ItemStock(brewer.itemBrewing, qty, 1);
                GM.player.apothecary.StoreItem(add, GM);
                brewer.brewedQty -= qty;
                brewer.totalToBrew -= qty;
            }
        }
        GM.player.inv.GetItemMetrics(item.GetData().id).UpdateMetric(MetricType.brewed, qty);
        // With units still left, Brew(0) lets the brewer update its state without advancing time.
        if (!stillRemains) {brewer.ResetAfterColleciton(); } //may still be some left to brew, so deal with that if some left in 'to' slot
        else {brewer.Brew(0);}
        GM.cheevMgr.CheckCheevProgress(5230, 0);
        // XP = moved quantity × item level × 10. Example: 12 units of a level-3 item give 360 XP.
        apothecaryFeature.GainXP(qty * item.GetData().level * 10, GM, apothecaryParty);
        GM.marketplaceMgr.CheckNotifications();
        GM.tooltipPopup.HideInfo();
    }

    public void ConfirmPurchase()
    {
        // Completes whichever purchase BuyUpgrade or BuyUpgradePoint recorded. In upgrades mode,
        // CancelButton then closes the confirmation panel.
        if (selectedUpgType == "point") BuyUpgradePointConfirmed(selectedUpgrade);
        else BuyUpgradeConfirmed(selectedUpgrade);
        CancelButton();
    }

    /// <summary>
    /// For every item id with more than one stack, it refills the stacks in list order up to the
    /// max stack size, leaving the remainder in the next stack and zero in the rest. Example: max
    /// 100 with stacks of 70, 50 and 30 gives 100, 50 and 0. Ids with several stacks get the same
    /// result again on later passes, so repeats do no harm.
    /// </summary>
    public void ConsolidateStorage()
    {
        int maxStackSize = GM.player.apothecary.GetMaxStorageStackSize(GM, false);        
        foreach (ItemStock ourItemstock in GM.player.apothecary.storage)
        {
            List<ItemStock> allOfType = GM.player.apothecary.GetStoredItemList(ourItemstock.itemID);
            if (allOfType.Count > 1)
            {
                int total = 0;
                foreach (ItemStock itemStock in allOfType) { total += itemStock.quantity; }
                foreach (ItemStock itemStock in allOfType)
                {
                    if (total > maxStackSize) { itemStock.quantity = maxStackSize; total -= maxStackSize; }
                    else { itemStock.quantity = total; total = 0; }
                }
            }
        }

        //now we have to clean out any items that are now 0 quantity
        List<ItemStock> itemStocksToRemove = new List<ItemStock>();
        // Empty stacks are gathered and then removed in a separate loop, because removing from a
        // List while foreach enumerates it throws InvalidOperationException.
        foreach (ItemStock itemStock in GM.player.apothecary.storage)
        {
            if (itemStock.quantity <= 0) { itemStocksToRemove.Add(itemStock); }
        }

        foreach (ItemStock itemStock in itemStocksToRemove) { GM.player.apothecary.storage.Remove(itemStock); }
    }

    /// <summary>
    /// Credits per donated unit: level^0.4 × 10 × apothecaryCreditBonus. Example: level 32 gives
    /// 32^0.4 = 4, so 40 credits at a bonus of 1.
    /// </summary>
    public double DetermineDonateCredit(ItemData data)
    {
        return (Math.Pow(data.level, 0.4) * 10) * apothecaryCreditBonus; //level 1 gets 10X bonus (100%), 10 - 396%, 50 - 643%, 100 - 889%
    }

    /// <summary>
    /// Fills 50 boxes per page from the usable item list, so the database grid needs at least 50
    /// slots. Boxes past the end of the list are cleared and hidden.
    /// </summary>
    public void DisplayConsumableDatabase()
    {
        List<int> includedIDs = ItemData.GetUsableItemList(0, 999);
        int i = 0;
        int placeInArray = databasePage * 50;
        for (; i < 50; i++)
        {
            databaseDisplayBoxes[i].gameObject.SetActive(true);
            if (i < includedIDs.Count && placeInArray < includedIDs.Count)
            {
                ItemData cons = new ItemData(includedIDs[placeInArray]);
                databaseDisplayBoxes[i].AddDatabaseConsumable(cons);
            }
            else
            {
                databaseDisplayBoxes[i].ClearSlot();
            }
            if (placeInArray >= includedIDs.Count)
            {
                databaseDisplayBoxes[i].gameObject.SetActive(false);
            }
            placeInArray++;
        }
    }

    /// <summary>
    /// Shows one page of held consumables. Slots beyond the held stacks are cleared but stay
    /// visible up to the inventory capacity, so empty capacity appears as blank slots; slots beyond
    /// capacity are hidden.
    /// </summary>
    public void DisplayInventoryForDistillerLoad()
    {
        int i = 0;
        int placeInArray = distillerPage * inventoryDistillerDisplayBoxes.Count();
        int howMany = GM.player.inv.consumables.Count;
        for (; i < inventoryDistillerDisplayBoxes.Count(); i++)
        {
            inventoryDistillerDisplayBoxes[i].gameObject.SetActive(true);
            if (i < howMany && placeInArray < howMany)
            {
                inventoryDistillerDisplayBoxes[i].AddItem(GM.player.inv.consumables[placeInArray]);
            }
            else
            {
                inventoryDistillerDisplayBoxes[i].ClearSlot();
            }

            if (placeInArray >= GM.inventoryMgr.invConsumableSize)
            {
                inventoryDistillerDisplayBoxes[i].gameObject.SetActive(false);
            }
            placeInArray++;
        }
    }

    /// <summary>
    /// Each loaded slot gets the per-unit donate credit as its price in market credits. Unlike the
    /// storage and distiller grids, slots without an item are hidden rather than shown empty.
    /// </summary>
    public void DisplayInventoryForDonation() //this probably doesn't work properly, but  don't want to 'fix' it since it's used in another system
    {
        int maxAmount = 18; //each page needs to fit into a 6 X 3 box
        int placeInArray = donationPage * 18;
        int howMany = GM.player.inv.consumables.Count;
        for (int i = 0; i < maxAmount; i++)
        {
            donateInventorySlots[i].gameObject.SetActive(true);

            if (i < howMany && placeInArray < howMany)
            {
                Item item = GM.player.inv.consumables[placeInArray];
                double costEach = DetermineDonateCredit(item.GetData());
                donateInventorySlots[i].LoadItem(item.GetData(), item.quantity, costEach, ResourceType.marketCredits);
            }
            else
            {
                donateInventorySlots[i].gameObject.SetActive(false);
            }

            if (placeInArray >= GM.inventoryMgr.invConsumableSize)
            {
                donateInventorySlots[i].gameObject.SetActive(false);
            }
            placeInArray++;
        }
    }

    /// <summary>
    /// Twenty slots per page. Slots past the held stacks are cleared, and slots past the inventory
    /// capacity are hidden.
    /// </summary>
    public void DisplayInventoryForStorage()
    {
        int maxAmount = 20; // 5X4
        int placeInArray = storageInvPage * 20;
        int howMany = GM.player.inv.consumables.Count;
        for (int i = 0; i < maxAmount; i++)
        {
            inventoryStorageDisplayBoxes[i].gameObject.SetActive(true);
            if (i < howMany && placeInArray < howMany)
            {
                inventoryStorageDisplayBoxes[i].AddItem(GM.player.inv.consumables[placeInArray]);
            }
            else
            {
                inventoryStorageDisplayBoxes[i].ClearSlot();
            }

            if (placeInArray >= GM.inventoryMgr.invConsumableSize)
            {
                inventoryStorageDisplayBoxes[i].gameObject.SetActive(false);
            }
            placeInArray++;
        }
    }

    /// <summary>
    /// ourCounter counts usable ids seen and ourLimiter counts boxes filled. It skips the first
    /// brewPage × 50 ids, then fills boxes only with items that have brew ingredients until the
    /// boxes run out; leftover boxes are hidden.
    /// </summary>
    public void DisplayItemsForBrewing()
    {
        List<int> includedIDs = ItemData.GetUsableItemList(0, 999);
        int placeholder = brewPage * 50;
        int ourCounter = 0;
        int ourLimiter = 0;
        foreach (int id in includedIDs)
        {
            if (ourCounter >= placeholder)
            {
                ItemData cons = new ItemData(id);
                if (cons.brewIngredients.Count > 0)
                {
                    brewingItemSelectionDisplayBoxes[ourLimiter].gameObject.SetActive(true);
                    brewingItemSelectionDisplayBoxes[ourLimiter].AddDatabaseConsumable(cons);
                    ourLimiter++;
                    if (ourLimiter >= brewingItemSelectionDisplayBoxes.Length) { break; }
                }
            }
            ourCounter++;
        }
        while (ourLimiter < brewingItemSelectionDisplayBoxes.Length)
        {
            brewingItemSelectionDisplayBoxes[ourLimiter].gameObject.SetActive(false);
            ourLimiter++;
        }
    }

    public void DisplayStorageForRetrieval()
    {
        int placeInArray = storagePage * storageDisplayBoxes.Length;
        int maxStacksPPage = GM.player.apothecary.GetMaxStorageStacks(GM, false);
        
        // Removes at most one stack with an id of 0 or less per call. break leaves the foreach
        // right after Remove, so the changed list is not enumerated again.
        foreach (ItemStock itemStock in GM.player.apothecary.storage)
        { if (itemStock.itemID <= 0) { GM.player.apothecary.storage.Remove(itemStock); break; } }

        int howMany = GM.player.apothecary.storage.Count;
        for (int i = 0; i < storageDisplayBoxes.Length; i++) //number of boxes on the store page
        {
            storageDisplayBoxes[i].gameObject.SetActive(true);
            if (i < howMany && placeInArray < howMany)
            {
                Item itemFromStorage = new Item(GM.player.apothecary.storage[placeInArray].itemID, GM.player.apothecary.storage[placeInArray].quantity);
                storageDisplayBoxes[i].AddItem(itemFromStorage);
            }
            else
            {
                storageDisplayBoxes[i].ClearSlot();
            }

            // Boxes at or past the storage stack limit are hidden, so the grid shows only the
            // slots the player owns.
            if (placeInArray >= maxStacksPPage)
            {
                storageDisplayBoxes[i].gameObject.SetActive(false);
            }

            placeInArray++;
        }
    }

    /// <summary>
    /// Clears both flags, then advances each unlocked distiller. A distiller with no source and no
    /// target counts as vacant; one whose source is used up but still holds output counts as
    /// complete.
    /// </summary>
    public void DistillStuff(float duration)
    {
        completeDistilling = false; vacantDistilling = false;

        foreach (DistillerSlot distillerSlot in distillerSlots)
        {
            if (distillerSlot.distiller.unlocked)
            {
                distillerSlot.Distill(duration);
                if (distillerSlot.distiller.sourceItemID == 0 && distillerSlot.distiller.targetItemID == 0) { vacantDistilling = true; }
                else if (distillerSlot.distiller.sourceItemQty == 0 && distillerSlot.distiller.targetItemQty > 0) { completeDistilling = true; }
            }
        }
    }

    /// <summary>
    /// Donates qty of an item id and returns the credits paid. XP is qty × level and credits are
    /// qty × DetermineDonateCredit. With auto true, inventory is not touched and the payout is
    /// halved while XP is quartered. Example: 10 units at level 32 give 320 XP and 400 credits, or
    /// 80 XP and 200 credits when auto.
    /// </summary>
    public double DonateItem(int id, int qty, bool auto = false)
    {
        GM.player.inv.GetItemMetrics(id).UpdateMetric(MetricType.donated, qty);
        GM.player.quester.ApplyQuestProgress(QuestType.donate, qty);
        if (!auto) { GM.inventoryMgr.DestroyConsumable(id, qty, Feature.apothecary); }

        double xp = qty * (double)new Item(id, qty).GetData().level;
        double credits = (DetermineDonateCredit(new Item(id, qty).GetData()) * qty);

        if (auto)
        {
            credits *= 0.5f;
            xp *= 0.25f;
        }

        // When GainXP reports true, the cached upgrade points are recounted.
        if (apothecaryFeature.GainXP(xp, GM, apothecaryParty))
        {
            UpdateUpgradePoints();
        }
        GM.player.GainResource(new Resource(ResourceType.marketCredits, credits), GM);
        GM.cheevMgr.CheckCheevProgress(5140, 0);
        return credits;
    }

    /// <summary>
    /// Donates a whole Item stack at full rates, then removes that exact object from the adventure
    /// bag or the consumable list and refreshes the matching inventory view.
    /// </summary>
    public void DonateItem(Item item, bool fromBag)
    {
        GM.player.inv.GetItemMetrics(item.id).UpdateMetric(MetricType.donated, item.quantity);
        GM.player.quester.ApplyQuestProgress(QuestType.donate, item.quantity);

        double xp = item.quantity * (double)item.GetData().level;
        double credits = (DetermineDonateCredit(item.GetData()) * item.quantity);
        if (apothecaryFeature.GainXP(xp, GM, apothecaryParty))
        {
            UpdateUpgradePoints();
        }
        GM.player.GainResource(new Resource(ResourceType.marketCredits, credits), GM);
        GM.cheevMgr.CheckCheevProgress(5140, 0);
        GM.PopUpMessage(item.quantity.ToString() + " " + item.GetData().name + " " + CustomFunx.WasOrWere(item.quantity) + " donated!");

        if (fromBag)
        {
            GM.player.inv.advBag.Remove(item);
            GM.inventoryUI.UpdateUI(ItemType.item, true);
        }
        else
        {
            GM.player.inv.consumables.Remove(item);
            GM.inventoryUI.UpdateUI(ItemType.item, false);
        }
    }

    /// <summary>
    /// A missing item resets the selection and redraws the grid. Otherwise the amount is clamped to
    /// what the slot holds before donating, and the message reports the clamped amount.
    /// </summary>
    public void DonateItemBtnPressed()
    {
        Item item = selectedDonateItemSlot.item;
        if (item == null)
        {
            quantitySelectedForDonation = 0;
            DisplayInventoryForDonation();
            selectedDonateGridSlot.DeselectItem();
            GM.PopUpMessage("You don't have any of those to donate!");
            return;
        }
        if (item.quantity < quantitySelectedForDonation) { quantitySelectedForDonation = item.quantity; }
        double credits = DonateItem(item.id, quantitySelectedForDonation);
        UpdateFeatureXpBar();
        CancelButton();
        DisplayInventoryForDonation();
        selectedDonateGridSlot.DeselectItem();
        GM.PopUpMessage("You donated " + quantitySelectedForDonation.ToString() + " " + item.GetData().name + " for " + DisplayConversions.Display_KMBT(credits) + " market credits!");
    }

    public void EnterPurchaseMode()
    {
        SetScreen(ApothecaryMode.purchase);
        storeRestockText.text = "Stock refreshes in " + DisplayConversions.FormatTime_D_H_M_S(GM.player.apothecary.stockResetTimer, 2);
        apothecaryChatText.text = "Buy some stuff, would you?  I'll give you some credits each time you do.  I get new stock regularly, so check back often.";

        // SetScreen runs first so that apothecaryMode is purchase when CancelButton clears
        // purchase-specific controls.
        ChangePurchasePage(0); //doubles as updatestorestock
        CancelButton();

        Hint hint;
        // Each hint box appears once; CompleteHint marks it so later visits skip it.
        hint = GM.player.GetHint(23);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -196, -49, "On the purchase screen you'll see items for sale here.  Click one to select it and choose how many to buy.", "Look\nHere", 132);
            hint.CompleteHint();
        }
        apothecaryFeature.ClearAlert(FeatureAlert.extra);
    }

    public void EnterStorageMode()
    {
        SetScreen(ApothecaryMode.storage);
        apothecaryChatText.text = "I can store some things for you and keep them safe, but it'll cost you credits per item each day.";

        ChangeStorageInventoryPage(0);
        ChangeStoragePage(0);
        CancelButton();
        GM.tooltipPopup.tooltips[storageInfoTipImage.name] = "<size=20>Storage Slots: " + GM.player.apothecary.GetMaxStorageStacks(GM, false).ToString() + "\n" + "Max Storage Stack: " + GM.player.apothecary.GetMaxStorageStackSize(GM, false).ToString() + "</size>";
        discountCostContainer.gameObject.SetActive(false);
        // The bulk-store button appears only after player purchase 74 has been bought at least
        // once.
        if (GM.player.GetPurchase(74).purchased > 0) { storeBulkButton.gameObject.SetActive(true); }
        else { storeBulkButton.gameObject.SetActive(false); }

        Hint hint;
        hint = GM.player.GetHint(24);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -65, 24, "On the storage screen you can select items from your inventory to store to keep them safe.  Click an item to select and choose how many to send to storage.", "Click\nHere", 133);
            hint.CompleteHint();
        }
    }

    public void EnterDonateMode()
    {
        SetScreen(ApothecaryMode.donate);
        apothecaryChatText.text = "Donate your unneeded consumables for the needy and for me to use in R&D.  I'll give you credits for each thing you donate.";

        ChangeDonatePage(0);
        CancelButton();
        discountCostContainer.gameObject.SetActive(false);

        Hint hint;
        hint = GM.player.GetHint(25);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -183, -44, "On the donate screen you can select items from your inventory to donate for apothecary credits.  Click an item to select and choose how many to donate.", "Look\nHere", 0);
            hint.CompleteHint();
        }
    }

    public void EnterBrewMode()
    {
        SetScreen(ApothecaryMode.brew);
        apothecaryChatText.text = "I can brew items for you, just tell me what you want.  It'll just cost you a few credits.";
        UpdateBrewers();
        discountCostContainer.gameObject.SetActive(false);
        // Brewers that are already running start their wiggle animation when the screen opens.
        foreach (BrewerSlot brewerSlot in brewingSlots) { if (brewerSlot.brewing) { brewerSlot.wiggle.StartWiggling(9999); } }

        Hint hint;
        hint = GM.player.GetHint(130);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.down, 41, 75, "On the brew screen you can load materials into a brewer to create consumables.  Click the button to load this one up", "Click\nHere", 0);
            hint.CompleteHint();
        }
    }

    public void EnterDistillMode()
    {
        SetScreen(ApothecaryMode.distill);
        apothecaryChatText.text = "I can concentrate weaker items into stronger ones, or dilute stronger ones into weaker ones if you like for just a handful of credits.";

        Hint hint;
        hint = GM.player.GetHint(26);
        discountCostContainer.gameObject.SetActive(false);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.left, -310, 82, "On the distill screen you can load consumables into a distiller to concentrate them into stronger ones or dilute them into weaker ones.  Click this button to load a distiller", "Click\nHere", 0);
            hint.CompleteHint();
        }

        foreach (DistillerSlot distillerSlot in distillerSlots) { if (distillerSlot.distilling) { distillerSlot.wiggle.StartWiggling(9999); } }
    }

    public void EnterDatabaseMode()
    {
        SetScreen(ApothecaryMode.database);
        apothecaryChatText.text = "I keep track of lots data about consumables for you.  Click one to see a ton of information about it.";
        ChangeDatabasePage(0);
        discountCostContainer.gameObject.SetActive(false);

        Hint hint;
        hint = GM.player.GetHint(29);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -460, -127, "On the database screen, every consumable in the game has an entry, but you can only see info on items you've found.  Click one to see more details.", "Pick\nOne", 0);
            hint.CompleteHint();
        }
    }

    public void EnterUpgradeMode()
    {
        SetScreen(ApothecaryMode.upgrades);
        apothecaryChatText.text = "Spend upgrade points here to improve the capabilities of my establishment.";
        UpdateUpgradePointPurchaseBox();
        UpdateUpgradesBox();
        UpdateBonusOverlayText();
        discountCostContainer.gameObject.SetActive(false);

        Hint hint;
        hint = GM.player.GetHint(30);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.up, 0, -171, "On the upgrade screen, you can buy additional upgrade points in this box.  Each upgrade point gets more expensive than the last, so don't click too fast!", "Look\nHere", 136);
            hint.CompleteHint();
        }
    }

    public void HideBrewItemInfoPanel()
    {
        GM.TabSwitcher(selectBrewItemInfoPanel, false, false);
    }

    public void HideBrewItemPanel()
    {
        GM.TabSwitcher(selectBrewItemPanel, false, false);
    }

    public void HideDbEntry()
    {
        GM.TabSwitcher(itemEntryContainer, false, false);
    }

    /// <summary>
    /// Deselects and forgets the grid selection so the next opening starts clean, then shows the
    /// open button again.
    /// </summary>
    public void HideDistillerPanel()
    {
        if (selectedDistillerGridSlot != null)
        {
            selectedDistillerGridSlot.DeselectItem();
            selectedDistillerGridSlot = null;
        }

        GM.TabSwitcher(loadDistillerPanel, false, false);
        openDistillerPanelButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// minReq = ceil(1 / output of one concentrated unit). Example: if one unit concentrates to
    /// 0.25, at least 4 must be loaded. Credits are checked and spent before the distiller is
    /// loaded.
    /// </summary>
    public void LoadDistiller() //this is for going back into the distiller source slot
    {
        int minReq = Convert.ToInt16(Math.Ceiling((double)1 / CustomFunx.CalcDistillingConversionAmount(1, true, apothecaryDistillEffBonus)));
        if (quantitySelectedForDistilling < minReq && concentrating)
        {
            GM.PopUpMessage("You have to load at least " + minReq.ToString() + " items to concentrate!");
            return;
        }

        if (marketplaceCredits.amount < selectedItemTotalDistillCost.amount) { GM.PopUpMessage("You don't have enough market credits for that!"); return; }
        marketplaceCredits.Spend(selectedItemTotalDistillCost.amount);

        Distiller distiller = GM.player.apothecary.FindAvailableDistiller();
        if (distiller == null) { return; }
        int dilCon;
        // The target id follows the chosen direction, taken from the selected item's data.
        if (concentrating) { dilCon = selectedDistillerGridSlot.item.GetData().concentratesTo; }
        else { dilCon = selectedDistillerGridSlot.item.GetData().dilutesTo; }
        distiller.LoadDistiller(selectedDistillerGridSlot.item.id, quantitySelectedForDistilling, dilCon);
        // The loaded units are removed from inventory once the distiller holds them.
        GM.inventoryMgr.DestroyConsumable(selectedDistillerGridSlot.item.id, quantitySelectedForDistilling, Feature.apothecary);
        HideDistillerPanel();

        UpdateDistillers();
        foreach (DistillerSlot distillerSlot in distillerSlots) { if (distillerSlot.distilling) { distillerSlot.wiggle.StartWiggling(999); } }
    }

    /// <summary>
    /// Hourly pay: 3 per assigned worker × worker effectiveness, plus 200 + 10 × apothecary
    /// activity level for each party hero, scaled by duration in hours and apothecaryCreditBonus.
    /// Example: 5 workers at effectiveness 1 and one level-10 hero earn 15 + 300 = 315 per hour, so
    /// a 300 s tick pays 26.25 at a bonus of 1. The paid amount is granted as both credits and
    /// feature XP.
    /// </summary>
    public double ProcessHeroWorkerCreditPay(float duration, bool justCheckDontGain = false)
    {
        float time = duration / 3600; //effects in seconds
        double credWorker = 3 * apothecaryFeature.assignedWorkers * GM.fortressMgr.workerEffectiveness;
        double credHero = 0;
        foreach (Hero hero in apothecaryParty.heroes)
        {
            double heroPayRate = 200 + (hero.GetActivityProgress(Activities.apothecary).level * 10);
            credHero = credHero + heroPayRate;
        }
        double credPay = (credWorker + credHero) * time * apothecaryCreditBonus;
        // Preview mode only writes the per-hour label and returns without paying anything or
        // granting XP.
        if (justCheckDontGain) { incomeCostPerHourText.text = credPay.ToString("n0"); return (credPay * apothecaryCreditBonus); }

        apothecaryFeature.GainXP(credPay, GM, apothecaryParty);
        GM.player.GainResource(ResourceType.marketCredits, credPay, GM);
        GM.cheevMgr.CheckCheevProgress(5140, 0);
        return 0;
    }

    public void PurchaseItem()
    {
        // UpdateTotalPurchaseCost is also the gate: it rebuilds the cost and returns false when
        // the player cannot afford it, has no inventory room, or has entered 0.
        if (UpdateTotalPurchaseCost())
        {
            Item item = new Item(selectedPurchaseItemSlot.data.id, quantitySelectedForPurchase);
            GM.inventoryMgr.GainItem(item, false, Feature.apothecary, false);
            GM.player.SpendResource(selectedItemTotalPurchaseCost.type, selectedItemTotalPurchaseCost.amount);
            // Credits and XP both equal quantity × item level; AwardCredits then scales the
            // credits by the credit bonus.
            AwardCredits(quantitySelectedForPurchase * selectedPurchaseItemSlot.data.level);
            if (apothecaryFeature.GainXP(quantitySelectedForPurchase * selectedPurchaseItemSlot.data.level, GM, apothecaryParty))
            {
                UpdateUpgradePoints();
            }
            UpdateFeatureXpBar();

            ItemStock itemStock = GM.player.apothecary.GetItemStock(item.id, selectedPurchaseItemSlot.itemQty);
            // A fully bought stock entry is removed from the store list; otherwise its quantity is
            // reduced.
            if (itemStock.quantity == quantitySelectedForPurchase) 
            { 
                GM.player.apothecary.itemStock.Remove(itemStock);
            }
            else 
            {
                itemStock.quantity -= quantitySelectedForPurchase;
            }
            // CancelButton only hides the detail slot, so the popup below can still read its data.
            CancelButton();
            UpdateStoreStock();
            selectedPurchaseGridSlot.DeselectItem();
            GM.PopUpMessage("You bought " + quantitySelectedForPurchase.ToString() + " " + selectedPurchaseItemSlot.data.name + " for " + DisplayConversions.ConvertNumberForDisplay(selectedItemTotalPurchaseCost.amount) + " mullets!");
            GM.player.inv.GetItemMetrics(item.id).UpdateMetric(MetricType.bought, item.quantity);
            GM.cheevMgr.CheckCheevProgress(5160, 0);
            GM.player.quester.ApplyQuestProgress(QuestType.marketplacePurchase, quantitySelectedForPurchase);
            selectedItemTotalPurchaseCost = null;
            discountCostContainer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles a click on a store or donate grid slot: moves the highlight to the new slot, copies
    /// it into the detail slot, sets the amount to 1 and recomputes the totals.
    /// </summary>
    public void SelectItem(StoreSellSlot slot)
    {
        switch (apothecaryMode)
        {
            case ApothecaryMode.donate:
                //deal with border on the buttons
                if (selectedDonateGridSlot != null)
                {
                    if (selectedDonateGridSlot != slot)
                    {
                        selectedDonateGridSlot.DeselectItem();
                        selectedDonateGridSlot = slot;
                    }
                }
                else selectedDonateGridSlot = slot;

                selectedDonateItemSlot.gameObject.SetActive(true);
                donateItemAmountInput.gameObject.SetActive(true);
                totalCreditContainer.gameObject.SetActive(true);
                selectedDonateItemSlot.CopySlot(slot);
                donateItemButton.interactable = true;
                quantitySelectedForDonation = 1;
                donateItemAmountInput.SetTextWithoutNotify("1");
                UpdateDonationCreditTotalAmount();
                break;

            case ApothecaryMode.purchase:
                //deal with border on the buttons
                if (selectedPurchaseGridSlot != null)
                {
                    if (selectedPurchaseGridSlot != slot)
                    {
                        selectedPurchaseGridSlot.DeselectItem();
                        selectedPurchaseGridSlot = slot;
                    }
                }
                else selectedPurchaseGridSlot = slot;

                selectedPurchaseItemSlot.gameObject.SetActive(true);
                purchaseItemAmountInput.gameObject.SetActive(true);
                totalCostContainer.gameObject.SetActive(true);
                selectedPurchaseItemSlot.CopySlot(slot);
                CalculateInventorySpaceAvailable(selectedPurchaseItemSlot.data.id);//this gets into the inventory +1 thing
                inventorySpaceLeftText.text = "Your inventory has:\n" + currentEmptyInvSlots.ToString() + " empty slots\n" + currentlyHeldAmount.ToString() + " of these\nSpace for " + howMuchRoomForNewItems.ToString() + " more";
                // With no room for this item the amount is forced to 0 and the buy button disabled
                // before the cost is recomputed.
                if (howMuchRoomForNewItems > 0)
                {
                    purchaseItemButton.interactable = true;
                    quantitySelectedForPurchase = 1;
                    purchaseItemAmountInput.SetTextWithoutNotify("1");
                }
                else
                {
                    purchaseItemAmountInput.SetTextWithoutNotify("0");
                    quantitySelectedForPurchase = 0;
                    purchaseItemButton.interactable = false;
                }
                UpdateTotalPurchaseCost();
                break;
        }
    }

    /// <summary>
    /// Shows the clicked stack in the detail slot and moves the highlight. The concentrate and
    /// dilute buttons mirror the current direction, with the active one non-interactable. Ending
    /// with ChangeQuantityButton(0) re-clamps the amount and refreshes feasibility, cost, duration
    /// and output.
    /// </summary>
    public void SelectItemToDistill(InventorySlot selectedSlot) //first selection of item to distill
    {
        selectedDistillerItemSlot.gameObject.SetActive(true);
        selectedDistillerItemSlot.AddItem(selectedSlot.item);

        if (selectedDistillerGridSlot != null) { selectedDistillerGridSlot.DeselectItem(); }
        selectedDistillerGridSlot = selectedSlot;
        selectedDistillerGridSlot.SelectItem();

        quantityAvailableForDistillingText.text = selectedDistillerItemSlot.item.quantity.ToString("n0");
        UpdateDistillingConversionRates();
        dilutesToBox.gameObject.SetActive(true);
        concentrateButton.gameObject.SetActive(true);
        diluteButton.gameObject.SetActive(true);
        if (concentrating)
        {
            concentrateButton.interactable = false;
            diluteButton.interactable = true;
        }
        else
        {
            concentrateButton.interactable = true;
            diluteButton.interactable = false;
        }

        distillerItemAmountInput.gameObject.SetActive(true);
        Hint hint = GM.player.GetHint(28);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.upRight, -194, -235, "Next, Make sure you select which function you want, concentrate to stronger items or dilute to weaker items", "Pick\nOne", 134);
            hint.CompleteHint();
        }

        ChangeQuantityButton(0);
    }

    /// <summary>
    /// Retrieval is enabled only with inventory room and positive market credits; otherwise
    /// negCreditNote explains the reason.
    /// </summary>
    public void SelectItemToRetrieveFromStorage(InventorySlot slot)
    {
        if (selectedStorageGridSlot != null) { selectedStorageGridSlot.DeselectItem(); }
        selectedStorageGridSlot = slot;

        selectedStorageItemSlot.gameObject.SetActive(true);
        transferItemAmountInput.gameObject.SetActive(true);
        selectedStorageItemSlot.CopySlot(slot);
        selectedItemToSendToStorage = slot.item;
        quantitySelectedForStorageOrRetrieval = 1;
        transferItemAmountInput.SetTextWithoutNotify("1");
        ValidateAmountEntered();
        CalculateInventorySpaceAvailable(slot.item.id);
        storageInvRoomText.text = "Inventory has room\nfor " + howMuchRoomForNewItems.ToString() + " of these";
        if (howMuchRoomForNewItems <= 0) { storeRetrieveButton.interactable = false; negCreditNote.text = "No space in inventory\ncannot retrieve!"; }
        else if (marketplaceCredits.amount <= 0) { storeRetrieveButton.interactable = false; negCreditNote.text = "Market credits are negative\ncannot retrieve"; }
        else { storeRetrieveButton.interactable = true; negCreditNote.text = ""; }
        storeRetreiveButtonText.text = "Retrieve";        
    }

    /// <summary>
    /// Empty slots are ignored. Storing is enabled only when storage has room for this id and
    /// market credits are above zero.
    /// </summary>
    public void SelectItemToSendToStorage(InventorySlot slot)
    {
        if (slot.item == null) { return; }
        if (selectedStorageGridSlot != null) { selectedStorageGridSlot.DeselectItem(); }
        selectedStorageGridSlot = slot;

        selectedStorageItemSlot.gameObject.SetActive(true);
        transferItemAmountInput.gameObject.SetActive(true);
        selectedStorageItemSlot.CopySlot(slot);
        selectedItemToSendToStorage = slot.item;
        quantitySelectedForStorageOrRetrieval = 1;
        transferItemAmountInput.SetTextWithoutNotify("1");
        ValidateAmountEntered();
        storeRetreiveButtonText.text = "Store";
        howManyCanBeStored = GM.player.apothecary.HowManyCanBeStored(slot.item.id, GM);
        storageInvRoomText.text = "Storage has room\nfor " + howManyCanBeStored.ToString() + " of these";
        if (howManyCanBeStored <= 0) storeRetrieveButton.interactable = false;
        else if (marketplaceCredits.amount <= 0) storeRetrieveButton.interactable = false;
        else { storeRetrieveButton.interactable = true; }
        GM.cheevMgr.CheckCheevProgress(5190, 0);
    }

    /// <summary>
    /// Flips the direction and recolours the buttons, with the active one white and disabled.
    /// Feasibility is then checked again and the cost, duration and output previews are rebuilt for
    /// the new direction.
    /// </summary>
    public void SetConcentrateOrDilute()
    {
        concentrating = !concentrating;
        if (concentrating)
        {
            concentrateButton.interactable = false;
            concentrateButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = Color.white;
            diluteButton.interactable = true;
            diluteButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = Color.gray;
        }
        else
        {
            concentrateButton.interactable = true;
            concentrateButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = Color.gray;
            diluteButton.interactable = false;
            diluteButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = Color.white;
        }
        UpdateTotalDistillingCost(true);
        bool poss = SetDilutesToBox();
        UpdateTotalDistillingCost(poss);
        UpdateExpectedDistillDuration();
        UpdateExpectedDistillOutput();
    }

    /// <summary>
    /// Fills the "distills to" preview and returns whether the selection can be processed in the
    /// chosen direction. Concentrating fails when concentratesTo is 0, when the target has never
    /// been acquired, or when fewer units are held than 4 divided by upgrade 7's value. Example: an
    /// upgrade value of 2 needs at least 2 units. Diluting fails only when dilutesTo is 0; a target
    /// never acquired is shown as unknown but still allowed.
    /// </summary>
    public bool SetDilutesToBox()
    {
        bool possible = true;
        distillingAlertText.gameObject.SetActive(false);
        distillingAlertText2.gameObject.SetActive(false);

        if (concentrating) //need to calculate total concentration potential for selected item and set 'dilutes' box to this item
        {
            ItemData iData = new ItemData(selectedDistillerItemSlot.item.GetData().concentratesTo);
            ItemMetrics invMet = GM.player.inv.GetItemMetrics(selectedDistillerItemSlot.item.GetData().concentratesTo);

            if (selectedDistillerItemSlot.item.GetData().concentratesTo == 0)
            {
                distillsToLabelText.text = "Usable cannot be concentrated";
                totalCostBox.gameObject.SetActive(false);
                possible = false;
            }
            else if (invMet.TotalAcquired(ItemType.item) <= 0)
            {
                distillsToLabelText.text = "Unknown Item";
                totalCostBox.gameObject.SetActive(false);
                distillsToSlot.AddUnknownBrewIngedient(iData);
                distillingAlertText2.gameObject.SetActive(true);
                possible = false;
            }
            else if (selectedDistillerItemSlot.item.quantity < (4 / GM.player.apothecary.GetUpgradeValue(7, false)))
            {
                distillsToLabelText.text = "";
                distillingAlertText.gameObject.SetActive(true);
                distillerItemAmountInput.SetTextWithoutNotify(selectedDistillerItemSlot.item.quantity.ToString());
                totalCostBox.gameObject.SetActive(false);
                possible = false;
            }
            else
            {
                distillsToLabelText.text = "Concentrates To:";
                distillsToSlot.AddDistillerItem(iData);
            }
        }
        else //diluting
        {
            // An empty amount field is re-clamped first so cost and output have a number to work
            // from.
            if (distillerItemAmountInput.text == "") { ChangeQuantityButton(0); } //reset the amounts and cost if they are empty, the loaded amount won't be available for diluting
            if (selectedDistillerItemSlot.item.GetData().dilutesTo == 0)
            {
                distillsToLabelText.text = "Usable cannot be diluted";
                totalCostBox.gameObject.SetActive(false);
                possible = false;
            }
            else
            {
                ItemData iData = new ItemData(selectedDistillerItemSlot.item.GetData().dilutesTo);
                ItemMetrics invMet = GM.player.inv.GetItemMetrics(selectedDistillerItemSlot.item.GetData().dilutesTo);

                distillsToLabelText.text = "Dilutes To:";
                if (invMet.TotalAcquired(ItemType.item) <= 0) { distillsToSlot.AddUnknownBrewIngedient(iData); }
                else { distillsToSlot.AddDistillerItem(iData); }
            }
        }

        // The target slot is visible only when the conversion is possible.
        distillsToSlot.gameObject.SetActive(possible);

        return possible;
    }

    /// <summary>
    /// First restores the old mode's button colour and hides its subscreen, then highlights the new
    /// button and shows its subscreen, and only then stores the new mode. The large button panel is
    /// visible only in none mode.
    /// </summary>
    public void SetScreen(ApothecaryMode newMode)
    {
        switch (apothecaryMode)
        {
            case ApothecaryMode.none:
                Start(); //not really turning off but want to turn on the MAIN subscreen
                break;
            case ApothecaryMode.brew:
                brewButton.image.color = Color.white;
                GM.TabSwitcher(brewSubscreen, false, false);
                break;
            case ApothecaryMode.database:
                databaseButton.image.color = Color.white;
                GM.TabSwitcher(databaseSubscreen, false, false);
                break;
            case ApothecaryMode.distill:
                distillButton.image.color = Color.white;
                GM.TabSwitcher(distillSubscreen, false, false);
                break;
            case ApothecaryMode.donate:
                donateButton.image.color = Color.white;
                GM.TabSwitcher(donateSubscreen, false, false);
                break;
            case ApothecaryMode.purchase:
                purchaseButton.image.color = Color.white;
                GM.TabSwitcher(purchaseSubscreen, false, false);
                break;
            case ApothecaryMode.storage:
                storageButton.image.color = Color.white;
                GM.TabSwitcher(storageSubscreen, false, false);
                break;
            case ApothecaryMode.upgrades:
                upgradesButton.image.color = Color.white;
                GM.TabSwitcher(upgradesSubscreen, false, false);
                break;
        }

        switch (newMode)
        {
            case ApothecaryMode.none:
                Start(); //not really turning off but want to turn on the MAIN subscreen
                break;
            case ApothecaryMode.brew:
                brewButton.image.color = Color.green;
                GM.TabSwitcher(brewSubscreen, true, false);
                break;
            case ApothecaryMode.database:
                databaseButton.image.color = Color.green;
                GM.TabSwitcher(databaseSubscreen, true, false);
                break;
            case ApothecaryMode.distill:
                distillButton.image.color = Color.green;
                GM.TabSwitcher(distillSubscreen, true, false);
                break;
            case ApothecaryMode.donate:
                donateButton.image.color = Color.green;
                GM.TabSwitcher(donateSubscreen, true, false);
                break;
            case ApothecaryMode.purchase:
                purchaseButton.image.color = Color.green;
                GM.TabSwitcher(purchaseSubscreen, true, false);
                break;
            case ApothecaryMode.storage:
                storageButton.image.color = Color.green;
                GM.TabSwitcher(storageSubscreen, true, false);
                break;
            case ApothecaryMode.upgrades:
                upgradesButton.image.color = Color.green;
                GM.TabSwitcher(upgradesSubscreen, true, false);
                break;
        }
        apothecaryMode = newMode;
        if (apothecaryMode == ApothecaryMode.none)
        {
            GM.TabSwitcher(largeButtonPanel, true, false);
        }
        else { GM.TabSwitcher(largeButtonPanel, false, false); }
    }

    public void ShowConfirmation(string confText)
    {
        GM.TabSwitcher(confirmationPanel, true, false);
        confirmationText.text = confText;
    }

    /// <summary>
    /// Fills the database detail panel. An item never acquired (total 0) gets placeholder text, a
    /// question-mark image and zero counts. Brew details need feature level 3 and distill details
    /// level 1, the same thresholds as CheckButtons.
    /// </summary>
    public void ShowDbEntry(ItemData data, ItemMetrics itemMetrics)
    {
        selectedItemMetrics = itemMetrics;
        int total = itemMetrics.TotalAcquired(ItemType.item);
        GM.TabSwitcher(itemEntryContainer, true, false);
        if (total > 0) { itemNameText.text = data.name; } else { itemNameText.text = "??????"; }
        if (total > 0) { itemImage.sprite = data.image; } else { itemImage.sprite = questionMark; }
        if (total > 0) { itemDescText.text = data.desc; } else { itemDescText.text = "??????"; }

        if (total > 0)
        {
            Item item = GM.inventoryMgr.GetSpecificItemFromInventory(data.id, data.type);
            if (item == null) { amountInInventoryText.text = "0"; }
            else amountInInventoryText.text = item.quantity.ToString("n0");
            Item bagItem = GM.inventoryMgr.GetSpecificItemFromBag(data.id);
            if (bagItem == null) { amountInAdventureBagText.text = "0"; }
            else amountInAdventureBagText.text = bagItem.quantity.ToString("n0");
            amountInStorageText.text = GM.player.apothecary.GetStoredQty(data.id).ToString("n0");

            // The auto-donate controls appear only for acquired items, and only after player
            // purchase 252 has been bought.
            if (GM.player.GetPurchase(252).purchased > 0) { autoDonateBox.gameObject.SetActive(true); UpdateAutoDonateToggle(); }
            else { autoDonateBox.gameObject.SetActive(false); }
        }
        else
        {
            autoDonateBox.gameObject.SetActive(false);
            amountInAdventureBagText.text = "0"; amountInInventoryText.text = "0"; amountInStorageText.text = "0";
        }

        if (total > 0) { effectText.text = data.GenerateEffectText(GM.GetGlobalModValue(GlobalModTypes.itemEffectiveness, false), GM.GetGlobalModValue(GlobalModTypes.itemDuration, false)); } else { effectText.text = "??????"; }
        if (total > 0)
        {
            switch (data.targetType)
            {
                case TargetType.adversary: targetTypeText.text = "Enemies"; break;
                case TargetType.ally: targetTypeText.text = "Allies"; break;
            }
        }
        else { targetTypeText.text = "Your mom"; }
        if (total > 0)
        {
            // Reads the first combat effect, so acquired consumables are expected to have at least
            // one.
            int targ = data.combatEffects[0].targets;
            switch (targ)
            {
                case -1: targetsText.text = "Random"; break;
                case 1: targetsText.text = "One"; break;
                case 7: targetsText.text = "All"; break;
            }
        }
        else { targetsText.text = "> -69"; }

        if (total > 0) { useDelayText.text = (data.useSpeed / GM.GetGlobalModValue(GlobalModTypes.itemUseSpeed)).ToString("n1") + " seconds"; } else { useDelayText.text = "Infinity"; }
        if (total > 0) { cooldownText.text = (data.useCooldown / GM.GetGlobalModValue(GlobalModTypes.itemItemCooldown)).ToString("n1") + " seconds"; } else { cooldownText.text = "Infinity+1"; }
        if (total > 0) { consumeChanceText.text = DisplayConversions.Percentage((data.consumeChance / GM.GetGlobalModValue(GlobalModTypes.itemConsumeChance)), 0); } else { consumeChanceText.text = "42,069%"; }

        if (apothecaryFeature.level < 3) { brewContainer.gameObject.SetActive(false); }
        else
        {
            brewContainer.gameObject.SetActive(true);
            int i = 0;
            foreach (int ingredient in data.brewIngredients)
            {
                brewIngredientBoxes[i].gameObject.SetActive(true);
                brewIngredientBoxes[i].AddKnownBrewIngedient(new ItemData(ingredient), false, 0);
                i++;
            }

            for (; i < brewIngredientBoxes.Length; i++) { brewIngredientBoxes[i].gameObject.SetActive(false); }
            if (data.brewIngredients.Count > 0) { brewTimeText.text = DisplayConversions.FormatTime_D_H_M_S(CustomFunx.CalcBrewingTime(data.level, apothecaryBrewSpeedBonus), 2); }
            else { brewTimeText.text = "Not brewable"; }
        }

        combatGainedtext.text = itemMetrics.GetMetricValue(MetricType.gainCombat).ToString("n0");
        purchaseGainedtext.text = itemMetrics.GetMetricValue(MetricType.bought).ToString("n0");
        concentrateGainedtext.text = itemMetrics.GetMetricValue(MetricType.concentrated).ToString("n0");
        diluteGainedtext.text = itemMetrics.GetMetricValue(MetricType.diluted).ToString("n0");
        brewGainedtext.text = itemMetrics.GetMetricValue(MetricType.brewed).ToString("n0");
        otherGainedtext.text = itemMetrics.GetMetricValue(MetricType.gainOther).ToString("n0");
        usedInCombatText.text = itemMetrics.GetMetricValue(MetricType.used).ToString("n0");
        consumedUpgradesText.text = itemMetrics.GetMetricValue(MetricType.spent).ToString("n0");
        donatedConsumedText.text = itemMetrics.GetMetricValue(MetricType.donated).ToString("n0");

        
        // Each map tooltip starts with a header; a newline goes in only once something follows it,
        // and a header left alone is replaced by a "not found" sentence.
        string str = "Found in these unlocked overworlds:\n";
        foreach (Map overworld in GM.player.maps.overworlds)
        {
            if (overworld.unlocked)
            {
                overworld.GetData();
                if (overworld.data != null)
                {
                    if (overworld.data.usableDrops.HasSpecificDrop(data.id))
                    {
                        if (str != "Found in these unlocked overworlds:\n") { str += "\n"; }
                        str += overworld.mapLevel.ToString() + " - " + overworld.data.mapName;
                    }
                }
            }
        }
        if (str == "Found in these unlocked overworlds:\n") { str = "Not found in any overworlds"; }
        GM.tooltipPopup.tooltips[foundInOverworld.name] = str;

        str = "Found in these unlocked dungeons:\n";
        foreach (Map dungeon in GM.player.maps.dungeons)
        {
            if (dungeon.unlocked)
            {
                dungeon.GetData();
                if (dungeon.data != null)
                {
                    if (dungeon.data.usableDrops.HasSpecificDrop(data.id))
                    {
                        if (str != "Found in these unlocked dungeons:\n") { str += "\n"; }
                        str += dungeon.mapLevel.ToString() + " - " + dungeon.data.mapName;
                    }
                }
            }
        }
        if (str == "Found in these unlocked dungeons:\n") { str = "Not found in any dungeons"; }
        GM.tooltipPopup.tooltips[foundInDungeon.name] = str;

        str = "Found in these unlocked secret areas:\n";
        foreach (Map dungeon in GM.player.maps.secret)
        {
            if (dungeon.unlocked)
            {
                dungeon.GetData();
                if (dungeon.data != null)
                {
                    if (dungeon.data.usableDrops.HasSpecificDrop(data.id))
                    {
                        if (str != "Found in these unlocked secret areas:\n") { str += "\n"; }
                        str += dungeon.mapLevel.ToString() + " - " + dungeon.data.mapName;
                    }
                }
            }
        }
        if (str == "Found in these unlocked secret areas:\n") { str = "Not found in any secret areas"; }
        GM.tooltipPopup.tooltips[foundInSecret.name] = str;

        str = "Found in these tunnels:\n";
        foreach (Map tunnel in GM.player.maps.tunnels)
        {
            if (tunnel.unlocked)
            {
                tunnel.GetData();
                if (tunnel.data != null)
                {
                    if (tunnel.data.usableDrops.HasSpecificDrop(data.id))
                    {
                        if (str != "Found in these tunnels:\n") { str += "\n"; }
                        str += tunnel.mapLevel.ToString() + " - " + tunnel.data.mapName;
                    }
                }
            }
        }
        if (str == "Found in these tunnels:\n") { str = "Not found in any tunnels"; }
        GM.tooltipPopup.tooltips[foundInTunnel.name] = str;

        str = "Found in these unlocked infinity portals:\n";
        foreach (Map infinity in GM.player.maps.infinity)
        {
            if (infinity.unlocked)
            {
                infinity.GetData();
                if (infinity.data != null)
                {
                    if (infinity.data.usableDrops.HasSpecificDrop(data.id))
                    {
                        if (str != "Found in these unlocked infinity portals:\n") { str += "\n"; }
                        str += infinity.mapLevel.ToString() + " - " + infinity.data.mapName;
                    }
                }
            }
        }
        if (str == "Found in these unlocked infinity portals:\n") { str = "Not found in any infinity portals"; }
        GM.tooltipPopup.tooltips[foundInInfinity.name] = str;

        if (apothecaryFeature.level < 1)
        {
            concentrateBox.gameObject.SetActive(false);
            diluteBox.gameObject.SetActive(false);
        }
        else
        {
            concentrateBox.gameObject.SetActive(true);
            diluteBox.gameObject.SetActive(true);

            // Concentrate and dilute targets the player has never acquired are shown as unknown
            // slots with masked times; items with no target show "Nothing".
            ItemData iData = null;
            ItemMetrics invMet = GM.player.inv.GetItemMetrics(data.concentratesTo);

            if (data.concentratesTo != 0) { iData = new ItemData(data.concentratesTo); }
            if (total <= 0) { concentrateTimeText.text = "??????"; concentrateToSlot.gameObject.SetActive(false); }
            else
            {
                if (data.concentratesTo == 0) { concentrateTimeText.text = "Nothing"; concentrateToSlot.gameObject.SetActive(false); }
                else
                {
                    if (invMet.TotalAcquired(ItemType.item) > 0)
                    {
                        concentrateTimeText.text = "in " + DisplayConversions.FormatTime_D_H_M_S(CustomFunx.CalcDistillingTime(data.level, true, apothecaryDistillSpeedBonus), 2);
                        concentrateToSlot.gameObject.SetActive(true);
                        concentrateToSlot.AddKnownBrewIngedient(iData, false, 0);
                    }
                    else
                    {
                        concentrateTimeText.text = "??????";
                        concentrateToSlot.gameObject.SetActive(true);
                        concentrateToSlot.AddUnknownBrewIngedient(iData);
                    }
                }
            }

            ItemData iDataDil = null;
            ItemMetrics invMetDil = GM.player.inv.GetItemMetrics(data.dilutesTo);
            if (data.dilutesTo != 0) { iDataDil = new ItemData(data.dilutesTo); }

            if (total <= 0) { diluteTimeText.text = "??????"; diluteToSlot.gameObject.SetActive(false); }
            else
            {
                if (data.dilutesTo == 0) { diluteTimeText.text = "Nothing"; diluteToSlot.gameObject.SetActive(false); }
                else
                {
                    if (invMetDil.TotalAcquired(ItemType.item) > 0)
                    {
                        diluteTimeText.text = "in " + DisplayConversions.FormatTime_D_H_M_S(CustomFunx.CalcDistillingTime(data.level, false, apothecaryDistillSpeedBonus), 2);
                        diluteToSlot.gameObject.SetActive(true);
                        diluteToSlot.AddKnownBrewIngedient(iDataDil, false, 0);
                    }
                    else
                    {
                        diluteTimeText.text = "??????";
                        diluteToSlot.gameObject.SetActive(true);
                        diluteToSlot.AddUnknownBrewIngedient(iDataDil);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the info panel for the chosen brewable. maxBrewable is reset before
    /// ChangeQuantityButton(0), so UpdateBrewIngredientAmounts lowers it from a fresh ceiling for
    /// this item. With the field set to "0", the brew button starts disabled.
    /// </summary>
    public void ShowBrewItemInfoPanel(InventorySlot slot)
    {
        selectedBrewItemData = slot.data;

        GM.TabSwitcher(selectBrewItemInfoPanel, true, false);

        Hint hint3 = GM.player.GetHint(132);
        if (!hint3.completed)
        {
            GM.GenHintBox(ArrowDir.down, 215, -6, "Enter how many you want to brew here - make sure you're cool with the costs and click brew to get brewing!", "Look\nHere", 0);
            hint3.CompleteHint();
        }

        double effBonus = GM.GetGlobalModValue(GlobalModTypes.itemEffectiveness, false);
        double durBonus = GM.GetGlobalModValue(GlobalModTypes.itemDuration, false);
        double consBonus = GM.GetGlobalModValue(GlobalModTypes.itemConsumeChance, false);

        //fill in the UI with appropirate values for the usable
        brewInfoItemNameText.text = selectedBrewItemData.name;
        brewInfoItemImage.sprite = selectedBrewItemData.image;
        brewInfoItemDescText.text = selectedBrewItemData.desc;

        Item itemIn = GM.inventoryMgr.GetSpecificItemFromInventory(selectedBrewItemData.id, selectedBrewItemData.type);
        if (itemIn == null) { brewInfoAmountInInventoryText.text = "0"; }
        else brewInfoAmountInInventoryText.text = itemIn.quantity.ToString("n0");
        Item bagItem = GM.inventoryMgr.GetSpecificItemFromBag(selectedBrewItemData.id);
        if (bagItem == null) { brewInfoAmountInAdventureBagText.text = "0"; }
        else brewInfoAmountInAdventureBagText.text = bagItem.quantity.ToString("n0");
        brewInfoAmountInStorageText.text = GM.player.apothecary.GetStoredQty(selectedBrewItemData.id).ToString("n0");

        brewInfoEffectText.text = selectedBrewItemData.GenerateEffectText(effBonus, durBonus);

        switch (selectedBrewItemData.targetType)
        {
            case TargetType.adversary: brewInfoTargetTypeText.text = "Enemies"; break;
            case TargetType.ally: brewInfoTargetTypeText.text = "Allies"; break;
        }

        int targ = selectedBrewItemData.combatEffects[0].targets;
        switch (targ)
        {
            case -1: brewInfoTargetsText.text = "Random"; break;
            case 1: brewInfoTargetsText.text = "One"; break;
            case 7: brewInfoTargetsText.text = "All"; break;
        }

        brewInfoUseDelayText.text = selectedBrewItemData.useSpeed.ToString() + " seconds";
        // Shown as a whole percentage after dividing by the global consume-chance modifier.
        brewInfoConsumeChanceText.text = (selectedBrewItemData.consumeChance * 100 / consBonus).ToString("n0") + "%";
        prevBrewedText.text = GM.player.inv.GetItemMetrics(selectedBrewItemData.id).GetMetricValue(MetricType.brewed).ToString("n0");

        maxBrewable = 999999;

        if (selectedBrewItemData.brewIngredients.Count > 0) { timeRequiredToBrew.text = DisplayConversions.FormatTime_D_H_M_S(CustomFunx.CalcBrewingTime(selectedBrewItemData.level, apothecaryBrewSpeedBonus), 2); }
        else { timeRequiredToBrew.text = "Not brewable"; }

        brewItemAmountInput.text = "0";
        ChangeQuantityButton(0);
    }

    /// <summary>
    /// Remembers the brewer slot by index so StartBrewing loads the right machine.
    /// </summary>
    public void ShowBrewSelectItemPanel(int whichBrewer)
    {
        GM.TabSwitcher(selectBrewItemPanel, true, false);
        //get the brewer that this panel will assign to
        selectedBrewerSlot = brewingSlots[whichBrewer];
        DisplayItemsForBrewing();
        Hint hint = GM.player.GetHint(131);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -459, -92, "You can only brew items you've previously found.  Click one to see what materials it requires.", "Choose\nOne", 0);
            hint.CompleteHint();
        }
    }

    /// <summary>
    /// Hides the detail controls until an item is picked; SelectItemToDistill reveals them.
    /// </summary>
    public void ShowDistillerPanel()
    {
        GM.TabSwitcher(loadDistillerPanel, true, false);
        openDistillerPanelButton.gameObject.SetActive(false);
        ChangeDistillerPage(0);

        concentrateButton.gameObject.SetActive(false);
        diluteButton.gameObject.SetActive(false);
        distillerItemAmountInput.gameObject.SetActive(false);
        dilutesToBox.gameObject.SetActive(false);
        selectedDistillerItemSlot.gameObject.SetActive(false);
        totalCostBox.gameObject.SetActive(false);
        distillingAlertText.gameObject.SetActive(false);
        distillingAlertText2.gameObject.SetActive(false);

        UpdateDistillingConversionRates();

        Hint hint = GM.player.GetHint(27);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -28, -7, "First, choose an item you'd either like to concentrate into something stronger or dilute into something weaker.", "Pick\nOne", 0);
            hint.CompleteHint();
        }
    }

    /// <summary>
    /// Replaces the storage list with a sorted copy. An unknown sortType leaves the order
    /// unchanged, and the page is redrawn either way.
    /// </summary>
    public void SortStorage(string sortType)
    {
        switch (sortType)
        {
            case "type":
                GM.player.apothecary.storage = GM.player.apothecary.storage.OrderBy(item => item.itemID).ToList();
                break;
            case "rarityL":
                GM.player.apothecary.storage = GM.player.apothecary.storage.OrderBy(item => item.GetData().rarity).ToList();
                break;
            case "rarityH":
                GM.player.apothecary.storage = GM.player.apothecary.storage.OrderByDescending(item => item.GetData().rarity).ToList();
                break;
        }

        ChangeStoragePage(0);
    }

    /// <summary>
    /// Each ingredient is needed at quantitySelectedForBrewing units, one per brewed item. All
    /// ingredients and credits are checked before anything is spent. On success it spends credits,
    /// destroys materials, starts the selected brewer and closes both panels.
    /// </summary>
    public void StartBrewing()
    {
        bool canAfford = true;
        List<Item> materialsRequired = new List<Item>();
        foreach (int ingred in selectedBrewItemData.brewIngredients)
        {
            Item itemStack = new Item(ingred, quantitySelectedForBrewing);
            if (!GM.player.CanAffordItem(itemStack, GM)) { canAfford = false; }
            else materialsRequired.Add(itemStack);
        }
        double creditCost = CalculateBrewCost(selectedBrewItemData) * quantitySelectedForBrewing;
        if (creditCost > marketplaceCredits.amount) { canAfford = false; }

        if (canAfford)
        {
            GM.player.SpendResource(marketplaceCredits.type, creditCost);
            foreach (Item ingred in materialsRequired)
            {
                GM.inventoryMgr.DestroyMaterial(ingred.id, ingred.quantity, Feature.apothecary);
            }
            selectedBrewerSlot.StartBrewing(selectedBrewItemData, quantitySelectedForBrewing);
            GM.PopUpMessage("You started brewing " + quantitySelectedForBrewing.ToString() + " " + selectedBrewItemData.name + "!");
            HideBrewItemInfoPanel();
            HideBrewItemPanel();
        }
        else { GM.PopUpMessage("You Can't Afford That!"); }
        UpdateBrewers();
    }

    /// <summary>
    /// autoSalvage holds 0 for off, 1 for on, and 2 for on with keep1StackToggle set. The
    /// keep-stack toggle swaps 1 and 2 and does nothing when off; the main toggle turns 1 or 2 off
    /// and 0 on.
    /// </summary>
    public void ToggleAutoDonate(bool keepStack)
    {
        int val = Convert.ToInt32(selectedItemMetrics.GetMetricValue(MetricType.autoSalvage));

        if (keepStack) //toggled the keep stack toggle
        {
            if (val == 1) { val = 2; }
            else if (val == 2) { val = 1; }
        }
        else
        {
            if (val == 1 || val == 2) { val = 0; }
            else if (val == 0) { val = 1; }
        }
        selectedItemMetrics.SetMetricValue(MetricType.autoSalvage, val);
        UpdateAutoDonateToggle();
    }

    public void ToggleConfirmation()
    {
        GM.player.apothecary.confirmPurchases = !GM.player.apothecary.confirmPurchases;
        UpdateConfirmationToggle();
    }

    /// <summary>
    /// Direction comes from the button label. The amount is clamped to the storage or inventory
    /// room before moving, and storage is consolidated and both grids redrawn afterwards.
    /// </summary>
    public void TransferItemToOrFromStorage()
    {
        if (selectedStorageItemSlot.item == null) { return; }
        if (selectedStorageItemSlot.item.id == 0) { return; }
        if (storeRetreiveButtonText.text == "Store") //check room in storage
        {
            howManyCanBeStored = GM.player.apothecary.HowManyCanBeStored(selectedStorageItemSlot.item.id, GM);
            if (howManyCanBeStored < quantitySelectedForStorageOrRetrieval) { quantitySelectedForStorageOrRetrieval = howManyCanBeStored; }
            // No storage room at all: nothing moves and no message is shown.
            if (howManyCanBeStored == 0) return;

            ItemStock itemStock = new ItemStock(selectedStorageGridSlot.item.id, quantitySelectedForStorageOrRetrieval, 1);
            GM.player.apothecary.StoreItem(itemStock, GM);
            GM.inventoryMgr.DestroyConsumable(selectedStorageItemSlot.item.id, quantitySelectedForStorageOrRetrieval);
        }
        else //check room in inventory
        {
            CalculateInventorySpaceAvailable(selectedStorageGridSlot.item.id);
            if (howMuchRoomForNewItems <= 0) { GM.PopUpMessage("It Doesn't Fit - inventory is full!"); return; }
            if (howMuchRoomForNewItems < quantitySelectedForStorageOrRetrieval) { quantitySelectedForStorageOrRetrieval = howMuchRoomForNewItems; }

            Item item = new Item(selectedStorageGridSlot.item.GetData().id, quantitySelectedForStorageOrRetrieval);
            GM.inventoryMgr.GainItem(item, false, Feature.inventory, false);
            GM.player.apothecary.RemoveItemFromStorage(item.id, item.quantity);
        }
        GM.cheevMgr.CheckCheevProgress(5190, 0);
        ConsolidateStorage();
        DisplayInventoryForStorage();
        DisplayStorageForRetrieval();
        UpdateStoragePerHourCost();
        CancelButton();
    }

    /// <summary>
    /// Stores a whole Item stack or nothing; a partial fit is refused with a message. The exact
    /// object is then removed from the bag or the consumable list, and the storage screen is
    /// redrawn only when it is open.
    /// </summary>
    public void TransferItemToStorage(Item item, bool fromBag)
    {
        if (GM.player.apothecary.HowManyCanBeStored(item.id, GM) < item.quantity) //check room in storage
        {
            GM.PopUpMessage("Storage cannot hold that stack - go to Apothecary to manage your storage!");
            return;
        }

        ItemStock itemStock = new ItemStock(item.id, item.quantity, 1);
        GM.player.apothecary.StoreItem(itemStock, GM);

        GM.PopUpMessage(item.quantity.ToString() + " " + item.GetData().name + " " + CustomFunx.WasOrWere(item.quantity) + " stored!");

        if (apothecaryMode == ApothecaryMode.storage) //if we're on this screen, update it
        {
            DisplayInventoryForStorage();
            DisplayStorageForRetrieval();
            UpdateStoragePerHourCost();
        }

        if (fromBag)
        {
            GM.player.inv.advBag.Remove(item);
            GM.inventoryUI.UpdateUI(ItemType.item, true);
        }
        else
        {
            GM.player.inv.consumables.Remove(item);
            GM.inventoryUI.UpdateUI(ItemType.item, false);
        }
    }

    public void UpdateAutoDonateToggle()
    {
        // SetIsOnWithoutNotify keeps the toggles from firing ToggleAutoDonate again while they are
        // synced.
        switch (Convert.ToInt32(selectedItemMetrics.GetMetricValue(MetricType.autoSalvage)))
        {
            case 0:
                autoDonateToggle.SetIsOnWithoutNotify(false);
                keep1StackToggle.gameObject.SetActive(false);
                keep1StackToggle.SetIsOnWithoutNotify(false); break;
            case 1:
                autoDonateToggle.SetIsOnWithoutNotify(true);
                keep1StackToggle.gameObject.SetActive(true);
                keep1StackToggle.SetIsOnWithoutNotify(false); break;
            case 2:
                autoDonateToggle.SetIsOnWithoutNotify(true);
                keep1StackToggle.gameObject.SetActive(true);
                keep1StackToggle.SetIsOnWithoutNotify(true); break;
        }
    }

    /// <summary>
    /// Rebuilds every cached multiplier from party, worker, talent, building-upgrade,
    /// global-modifier and apothecary-upgrade values, then refreshes the overlay.
    /// </summary>
    public void UpdateBonuses()
    {
        heroApothBonus = apothecaryParty.CalculatePartyEffect(GM);
        workerApothBonus = apothecaryFeature.GetWorkerBonus(0.02, GM);
        // Talent bonus = party rollup plus the whole roster's rollup minus 1. Example: 1.2 and 1.1
        // give 1.3.
        double talBon = GM.player.TalentBonusRollUp(GM, apothecaryParty.heroes, 3041, 1);
        talBon += (GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3041, 0) - 1);
        double upBon = GM.marketplaceMgr.marketBuilding.GetUpgradeAmount(4, false);
        apothecaryCreditBonus = GM.GetGlobalModValue(GlobalModTypes.apothCreditBonus) * talBon * GM.player.apothecary.GetUpgradeValue(3, false);
        apothecaryDistillSpeedBonus = apothecaryDistillSpeedBonus = upBon * talBon * heroApothBonus * workerApothBonus * GM.player.apothecary.GetUpgradeValue(8, false) * GM.GetGlobalModValue(GlobalModTypes.apothDistillSpeed);
        apothecaryDistillEffBonus = GM.player.apothecary.GetUpgradeValue(7, false) * GM.GetGlobalModValue(GlobalModTypes.apothDistillEff);
        apothecaryBrewSpeedBonus = upBon * heroApothBonus * talBon * workerApothBonus * GM.player.apothecary.GetUpgradeValue(6, false) * GM.GetGlobalModValue(GlobalModTypes.apothBrewSpeed);
        apothecaryBrewCostBonus = GM.GetGlobalModValue(GlobalModTypes.apothBrewCost);
        // The storage charge multiplies by this value, so a higher global modifier or hero bonus
        // makes storage cheaper. Example: global 1, hero 1.25 and upgrade value 1 give 0.8, which
        // is 20% less.
        apothecaryStorageCostBonus = 1 / GM.GetGlobalModValue(GlobalModTypes.apothStorageCost) / heroApothBonus * GM.player.apothecary.GetUpgradeValue(5, false);
        apothecaryPurchaseDiscount = GM.GetGlobalModValue(GlobalModTypes.apothPurchDiscount);
        apothRestockStoreBonus = (float)upBon * (float)GM.GetGlobalModValue(GlobalModTypes.apothRestockSpeed) * (float)GM.player.apothecary.GetUpgradeValue(2, false);
        apothStockQuality = GM.GetGlobalModValue(GlobalModTypes.apothStockQty) * GM.player.apothecary.GetUpgradeValue(1, false);
        apothStockQuantity = GM.GetGlobalModValue(GlobalModTypes.apothStockQty, false) * GM.player.apothecary.GetUpgradeValue(0, false);

        UpdateBonusOverlayText();
    }

    public void UpdateBonusOverlayText()
    {
        // One line per bonus in a fixed order that must match the overlay's labels; the purchase
        // discount is shown as its reciprocal.
        bonusBoxText.text = DisplayConversions.Xmult(heroApothBonus, 2) + "\n" + DisplayConversions.Xmult(workerApothBonus, 2) + "\n" + DisplayConversions.Xmult(apothStockQuantity, 2) + "\n" + DisplayConversions.Xmult(apothStockQuality, 2) + "\n" + DisplayConversions.Xmult(1 / apothecaryPurchaseDiscount, 2) + "\n" + DisplayConversions.FormatTime_D_H_M_S(GM.player.apothecary.CalculateStockResetTime(GM, false), 2) + "\n" + GM.player.apothecary.GetMaxStorageStacks(GM, false).ToString() + "\n" + GM.player.apothecary.GetMaxStorageStackSize(GM, false).ToString() + "\n" + DisplayConversions.Xmult(apothecaryStorageCostBonus, 2) + "\n" + DisplayConversions.Xmult(apothecaryCreditBonus, 2) + "\n" + DisplayConversions.Xmult(apothecaryDistillSpeedBonus, 2) + "\n" + DisplayConversions.Xmult(apothecaryDistillEffBonus, 2) + "\n" + DisplayConversions.Xmult(apothecaryBrewSpeedBonus, 2) + "\n" + DisplayConversions.Xmult(apothecaryBrewCostBonus, 2);
    }

    public void UpdateBrewers()
    {
        foreach (BrewerSlot brewerSlot in brewingSlots) { brewerSlot.SetupeBrewerSlot(); }
    }

    public void UpdateConfirmationToggle()
    {
        confirmToggle.SetIsOnWithoutNotify(GM.player.apothecary.confirmPurchases);
    }

    public void UpdateDistillers()
    {
        foreach (DistillerSlot distillerSlot in distillerSlots) { distillerSlot.UpdateDistillerSlot(); }
    }

    public void UpdateDonationCreditTotalAmount()
    {
        // The slot's per-unit donate credit × the chosen quantity.
        selectedItemTotalDonateCredit = selectedDonateItemSlot.cost * quantitySelectedForDonation;
        donateTotalCreditText.text = selectedItemTotalDonateCredit.ToString("n0");
    }

    public void UpdateExpectedDistillDuration()
    {
        // Duration per unit × quantity. Example: 30 s per unit for 10 units shows 5 minutes.
        float dur = CustomFunx.CalcDistillingTime(selectedDistillerItemSlot.item.GetData().level, concentrating, apothecaryDistillSpeedBonus) * quantitySelectedForDistilling;
        distillingDurationExpectedText.text = DisplayConversions.FormatTime_D_H_M_S(dur, 2);
    }

    public void UpdateExpectedDistillOutput()
    {
        // Expected output is floored, so fractional results are not shown.
        distillingQuantityExpectedText.text = Math.Floor(CustomFunx.CalcDistillingConversionAmount(quantitySelectedForDistilling, concentrating, apothecaryDistillEffBonus)).ToString("n0");
    }

    public void UpdateFeatureXpBar()
    {
        apothecaryXpBar.value = apothecaryFeature.GetXpPercentage();
        apothecaryXpText.text = apothecaryFeature.GetXpString();
        apothecaryLevelText.text = apothecaryFeature.level.ToString("n0");
    }

    public void UpdateStoragePerHourCost()
    {
        // Preview only: checkingOnly true prevents quest progress from being recorded.
        storageCostPerHourText.text = CalculateStorageCharge(3600, true).ToString("n0");
    }

    /// <summary>
    /// Fills store slots from the stock list, with 18 entries per page; prices are the stock cost
    /// divided by the purchase discount. Example: max 24 and page 1 with 21 stock entries: slots
    /// 0–2 get items, slots 3–5 (positions 21–23) show empty, and the rest are hidden.
    /// </summary>
    public void UpdateStoreStock()
    {
        int purchaseSlotMax = GM.player.apothecary.GetPurchaseSlotMax(GM);
        int firstOnPage = purchasePage * 18;
        int limit = 0;
        int placeholder = 0;
        foreach (ItemStock itemStock in GM.player.apothecary.itemStock)
        {
            if (limit >= storeSellSlots.Length) { break; }
            if (placeholder >= firstOnPage)
            {
                ItemData itemData = new ItemData(itemStock.itemID);
                storeSellSlots[limit].LoadItem(itemData, itemStock.quantity, itemStock.cost / apothecaryPurchaseDiscount, ResourceType.mullets);
                limit++;
            }
            placeholder++;
        }

        while (limit < storeSellSlots.Length)
        {
            if (firstOnPage + limit < purchaseSlotMax) { storeSellSlots[limit].ShowEmpty(); }
            else { storeSellSlots[limit].gameObject.SetActive(false); }
            limit++;
        }
    }

    /// <summary>
    /// The brew button is enabled only when the cost box reports the credits as affordable and at
    /// least one unit is brewable.
    /// </summary>
    public void UpdateBrewCost()
    {
        double itemCost = CalculateBrewCost(selectedBrewItemData);
        Resource cost = new Resource(ResourceType.marketCredits, itemCost * quantitySelectedForBrewing);
        bool possible = brewingCreditCostBox.AddResourceCost(cost);
        if (maxBrewable <= 0) { possible = false; }
        if (possible) { startBrewingButton.interactable = true; }
        else { startBrewingButton.interactable = false; }
    }

    /// <summary>
    /// Shows each ingredient at the chosen quantity and lowers maxBrewable to the smallest matching
    /// material stack, or to 0 when one is missing. This method can only lower it; the reset
    /// happens in ShowBrewItemInfoPanel.
    /// </summary>
    public void UpdateBrewIngredientAmounts()
    {
        int i = 0;

        foreach (int ingred in selectedBrewItemData.brewIngredients)
        {
            requiredBrewIngredients[i].gameObject.SetActive(true);
            Item item = new Item(ingred, quantitySelectedForBrewing);
            requiredBrewIngredients[i].AddItemCost(item);

            Item itemInInventory = GM.inventoryMgr.GetSpecificItemFromInventory(ingred, ItemType.material);
            if (itemInInventory == null) { maxBrewable = 0; }
            else if (itemInInventory.quantity < maxBrewable) { maxBrewable = itemInInventory.quantity; } //changes the potential max out
            i++;
        }

        for (; i < requiredBrewIngredients.Length; i++) { requiredBrewIngredients[i].gameObject.SetActive(false); }

        timeRequiredToBrew.text = DisplayConversions.FormatTime_D_H_M_S(CustomFunx.CalcBrewingTime(selectedBrewItemData.level, apothecaryBrewSpeedBonus) * quantitySelectedForBrewing, 2);
    }

    public void UpdateDistillingConversionRates()
    {
        // Concentration is shown as input per single output ("x -> 1"), dilution as output per
        // single input ("1 -> y").
        distillingExchangeRateText.text = (1 / CustomFunx.CalcDistillingConversionAmount(1, true, apothecaryDistillEffBonus)).ToString("n2") + " -> 1" + "\n1 -> " + CustomFunx.CalcDistillingConversionAmount(1, false, apothecaryDistillEffBonus).ToString("n2");
    }

    /// <summary>
    /// Rebuilds selectedItemTotalDistillCost as the per-unit cost × quantity. When the conversion
    /// is impossible, the cost box is hidden and the load button disabled.
    /// </summary>
    public void UpdateTotalDistillingCost(bool possible)
    {         
        double itemCost = CalculateDistillCost(selectedDistillerItemSlot.item.GetData(), concentrating);
        selectedItemTotalDistillCost = new Resource(ResourceType.marketCredits, itemCost * quantitySelectedForDistilling);
        bool afford = distillCreditCostBox.AddResourceCost(selectedItemTotalDistillCost);
        if (possible)
        {
            totalCostBox.gameObject.SetActive(true);
            if (afford) { loadDistillerButton.interactable = true; }
            else { loadDistillerButton.interactable = true; }
        }
        else { totalCostBox.gameObject.SetActive(false); loadDistillerButton.interactable = false; }
    }

    /// <summary>
    /// Base cost = the selected slot's price × quantity. With a discount above 1, the undiscounted
    /// cost goes in purchCostBox, the divided cost in afterDiscountCostBox, and affordability is
    /// judged on the divided cost. No inventory room or an entered 0 also blocks the purchase.
    /// </summary>
    public bool UpdateTotalPurchaseCost()
    {
        selectedItemTotalPurchaseCost = new Resource(ResourceType.mullets, selectedPurchaseItemSlot.cost * quantitySelectedForPurchase);
        bool afford;
        if (apothecaryPurchaseDiscount > 1)
        {
            discountCostContainer.gameObject.SetActive(true);
            purchCostBox.AddResourceCost(new Resource(selectedItemTotalPurchaseCost.type, selectedItemTotalPurchaseCost.amount));
            selectedItemTotalPurchaseCost.amount /= apothecaryPurchaseDiscount;
            afford = afterDiscountCostBox.AddResourceCost(selectedItemTotalPurchaseCost);
        }
        else
        {
            discountCostContainer.gameObject.SetActive(false);
            afford = purchCostBox.AddResourceCost(selectedItemTotalPurchaseCost);
        }

        if (howMuchRoomForNewItems == 0) { afford = false; }
        else if (Double.Parse(purchaseItemAmountInput.text) == 0) { afford = false; }

        if (afford) { purchaseItemButton.interactable = true; }
        else { purchaseItemButton.interactable = false; }

        return afford;
    }

    public void UpdateUpgradePoints()
    {
        upgradePoints = GM.player.apothecary.CalculateAvailableUpgradePoints(GM, apothecaryFeature);
        // The upgrade alert is cleared once no points are left to spend.
        if (upgradePoints <= 0) apothecaryFeature.ClearAlert(FeatureAlert.upgrade);
    }

    public void UpdateUpgradePointPurchaseBox()
    {
        // Shows the current price and resource type of each upgrade point source.
        for (int i = 0; i < upgPointCostBoxes.Length; i++)
        {
            double cost = CalculateUpgradePointCost(i);
            ResourceType resType = GM.player.apothecary.GetUpgPointResTypeCost(i);
            upgPointCostBoxes[i].AddResourceCost(new Resource(resType, cost));
        }
    }

    public void UpdateUpgradesBox()
    {
        int avail = GM.player.apothecary.CalculateAvailableUpgradePoints(GM, apothecaryFeature);

        // Nine upgrades; each cost box shows the points needed for the next level, and a button is
        // disabled when that cost exceeds the available points.
        for (int i = 0; i < 9; i++)
        {
            int cost = CalculateUpgradesUpgradePointCost(GM.player.apothecary.upgradeLevels[i]);
            string str = cost.ToString("n0");

            upgradeCostText[i].text = str;
            if (cost > avail) upgradeButtons[i].interactable = false;
            else upgradeButtons[i].interactable = true;
        }

        upgradeBonusText[0].text = DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(0, false), 2) + " -> " + DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(0, true), 2);
        upgradeBonusText[1].text = DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(1, false), 2) + " -> " + DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(1, true), 2);
        // Upgrade 2 is shown as the stock reset time before and after, and upgrade 4 below as
        // storage slots | max stack size before and after.
        upgradeBonusText[2].text = DisplayConversions.FormatTime_D_H_M_S(GM.player.apothecary.CalculateStockResetTime(GM, false), 2) + " -> " + DisplayConversions.FormatTime_D_H_M_S(GM.player.apothecary.CalculateStockResetTime(GM, true), 2);
        upgradeBonusText[3].text = DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(3, false), 2) + " -> " + DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(3, true), 2);
        
        double storageSlotsMaxBefore = GM.player.apothecary.GetMaxStorageStacks(GM, false);
        double storageSlotsMaxAfter = GM.player.apothecary.GetMaxStorageStacks(GM, true);
        int storageSizeMaxBefore = GM.player.apothecary.GetMaxStorageStackSize(GM, false);
        int storageSizeMaxAfter = GM.player.apothecary.GetMaxStorageStackSize(GM, true);
        upgradeBonusText[4].text = storageSlotsMaxBefore.ToString() + " | " + storageSizeMaxBefore.ToString() + " -> " + storageSlotsMaxAfter.ToString() + " | " + storageSizeMaxAfter.ToString();

        upgradeBonusText[5].text = DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(5, false), 2) + " -> " + DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(5, true), 2);
        upgradeBonusText[6].text = DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(6, false), 2) + " -> " + DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(6, true), 2);
        upgradeBonusText[7].text = DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(7, false), 2) + " -> " + DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(7, true), 2);
        upgradeBonusText[8].text = DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(8, false), 2) + " -> " + DisplayConversions.Xmult(GM.player.apothecary.GetUpgradeValue(8, true), 2);

        UpdateStoragePerHourCost();
    }

    public void UpdateWorkerText()
    {
        workerText.text = apothecaryFeature.assignedWorkers.ToString("n0");
    }

    /// <summary>
    /// Every mode except upgrades re-clamps the typed amount through ChangeQuantityButton(0); in
    /// upgrades mode the switch falls to default and nothing happens.
    /// </summary>
    public void ValidateAmountEntered()
    {
        switch (apothecaryMode)
        {
            case ApothecaryMode.brew:
            case ApothecaryMode.database:
            case ApothecaryMode.distill:
            case ApothecaryMode.donate:
            case ApothecaryMode.none:
            case ApothecaryMode.purchase:
            case ApothecaryMode.storage:
                ChangeQuantityButton(0);
                break;
            default: break;
        }
    }
}
