/*
 * Drives the bazaar screen. It switches between the start, purchase, trade, emblem, database,
 * upgrade and disposal subscreens, and it turns button presses into calls on the player's bazaar
 * data under GM.player.bazaar, on the inventory manager and on the bazaar feature's XP.
 * FixedUpdate only gathers game-speed-scaled time. Update spends that time: about once per second
 * it advances the bazaar's stock and trade timers and refreshes timer, XP and point text, and on a
 * longer period it rebuilds cached bonus multipliers and grants worker XP. Each Enter method sets
 * bazaarMode and redraws its screen, and shared handlers such as CancelButton, SelectItem and
 * ChangeQuantityButton branch on that mode, so it has to match the visible subscreen. Purchases,
 * trades, emblem swaps and disposals all feed GainBazaarXP, and callers recount upgrade points
 * when it returns true.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Xml.Serialization;
using System;
using System.Linq;

public class BazaarMgr : MonoBehaviour
{
    /// <summary>
    /// Central game manager. Every player, inventory and UI-switching call in this class goes
    /// through it.
    /// </summary>
    public GameManager GM;

    // general
    public BazaarMode bazaarMode = BazaarMode.none;
    /// <summary>
    /// Game-time seconds between the frequent ticks that Update runs. FixedUpdate adds scaled time
    /// to bazaarTickTime, and Update zeroes it after each tick.
    /// </summary>
    public readonly float bazaarTickPeriod = 1f;
    public float bazaarTickTime = 0.172f;

    /// <summary>
    /// Period of the slower bonus pass. Update compares the gathered bonusTickTime against this
    /// value times GM.gameSpeed, so at speed 2 the pass fires once 121.4 has gathered. The starting
    /// bonusTickTime of 53.6 makes the first pass come after 7.1 more at speed 1.
    /// </summary>
    public readonly float bonusTickPeriod = 60.7f;
    public float bonusTickTime = 53.6f;

    [Header("Bazaar XP Bar / Feature")]
    public GameFeature bazaarFeature;
    public Slider bazaarXpBar;
    public TMP_Text bazaarXpText;
    public TextMeshProUGUI bazaarLevelText;
    public Image bazaarLevelImage;
    /// <summary>
    /// Cached count of unspent upgrade points. UpdateUpgradePoints recomputes it, and Update writes
    /// it to both point labels on every tick.
    /// </summary>
    public int upgradePoints;
    public TextMeshProUGUI workerText;
    /// <summary>
    /// Fetched in SetupOnStartup. Its amount is the credit balance that the emblem buttons are
    /// checked against.
    /// </summary>
    public Resource marketplaceCredits;

    [Header("Cached Upgrades")] 
    public double bazaarQuantity = 1f;
    public double bazaarQuality = 1;
    public double bazaarSelection = 1;
    public double bazaarStoreRefresh = 1;
    public double bazaarTradeReset = 1;
    public double bazaarExchangeRate = 1;
    public double bazaarDisposal = 1;
    public double bazaarPurchaseDiscount = 1;
    /// <summary>
    /// Worker speed factor set in AdjustWorkers. It is 1 with no workers, otherwise 1 + workers ×
    /// 0.1 × fortress worker effectiveness. It is passed to DecrementTimers and divides the timer
    /// values shown on screen.
    /// </summary>
    public float workerEffect = 1f;

    [Header("Subscreens")]
    public CanvasGroup startSubscreen;
    public CanvasGroup purchaseSubscreen;
    public CanvasGroup tradeSubscreen;
    public CanvasGroup databaseSubscreen;
    public CanvasGroup upgradesSubscreen;
    public CanvasGroup emblemSubscreen;
    public CanvasGroup disposalSubscreen;

    [Header("Buttons")] 
    public Button purchaseButton;
    public Button tradeButton;
    public Button emblemButton;
    public Button databaseButton;
    public Button upgradesButton;
    public Button disposalButton;

    [Header("Global Text")] 
    public TextMeshProUGUI bazaarChatText;
    public TextMeshProUGUI upgradePointsText;
    public TextMeshProUGUI workerExpText;

    [Header("Purchase Screen")] 
    public Transform storeSellSlotContainer;
    /// <summary>
    /// Collected in Awake from the store grid's children. UpdateStoreStock fills the first 18 per
    /// page, while ChangePurchasePage counts pages from the array length.
    /// </summary>
    public StoreSellSlot[] storeSellSlots;

    /// <summary>
    /// The highlighted grid slot, and the separate detail slot that holds a copy of it made by
    /// CopySlot. The detail slot supplies the data, price and stock used for the purchase.
    /// </summary>
    public StoreSellSlot selectedPurchaseGridSlot;
    public StoreSellSlot selectedPurchaseItemSlot;
    public TMP_InputField purchaseItemAmountInput;
    public TextMeshProUGUI inventorySpaceLeftText;
    public TextMeshProUGUI storeRestockText;
    public Button purchaseItemButton;

    public Transform totalCostContainer;
    public Transform discountCostContainer;
    public CostBoxSimple totalCostResourceBox;
    public CostBoxSimple afterDiscCostResourceBox;

    public Transform nextPurchPageButton;
    public Transform prevPurchPageButton;
    public TMP_Text purchPageText;
    [NonSerialized]
    public int purchasePage;

    /// <summary>
    /// Outputs of CalculateInventorySpaceAvailable: units of the item already held, free material
    /// slots, and total units that still fit. SelectItem and ConvertEmblem refill them, so they
    /// always describe the last item checked.
    /// </summary>
    public int currentlyHeldAmount;
    public int currentEmptyInvSlots;
    public int howMuchRoomForNewItems;
    /// <summary>
    /// Price of the chosen quantity after any discount. UpdateTotalPurchaseCost sets it and
    /// PurchaseItem spends it.
    /// </summary>
    public double selectedItemTotalPurchaseCost;
    public int quantitySelectedForPurchase;

    [Header("Trade Screen")]
    public GameObject[] tradeSlot;
    public InventorySlot[] tradeGiveSlot;
    public InventorySlot[] tradeReceiveSlot;
    public Button[] makeTradeButton;
    public Button[] resetTradeButton;
    public Transform[] tradeSlotLockImage;
    public Transform[] exhaustedStockLabel;

    // all trade buttons
    public TextMeshProUGUI availableTradeResetsText;
    public TextMeshProUGUI nextTradeResetTimeText;
    public TextMeshProUGUI allTradeResetTimeLeftText;
    /// <summary>
    /// Shown only while the cheats setting is on; see ActivatePage.
    /// </summary>
    public Transform DEBUGresetTradesBtn;
    
    [Header("Emblem Screen")]
    public Transform[] exchangeBoxUp;
    public Transform[] exchangeBoxDown;

    public InventorySlot[] convertUpFromEmblem;
    public InventorySlot[] convertUpToEmblem;
    public TextMeshProUGUI[] convertUpCostText;
    public Button[] convertUpButton;
    public InventorySlot[] convertDownFromEmblem;
    public InventorySlot[] convertDownToEmblem;
    public TextMeshProUGUI[] convertDownCostText;
    public Button[] convertDownButton;

    [Header("Disposal Screen")]
    public Transform donateSlotContainer;
    /// <summary>
    /// Collected in Awake. DisplayInventoryForDisposal fills the first 18 per page.
    /// </summary>
    StoreSellSlot[] disposalInventorySlots;
    public StoreSellSlot selectedDisposalGridSlot;
    public StoreSellSlot selectedDisposalItemSlot;
    public TMP_InputField disposalItemAmountInput;
    public Image disposalValueEachImage;
    public Image disposalTotalCreditImage;
    public TextMeshProUGUI disposalTotalCreditText;
    public Button disposeItemButton;
    public Transform totalAwardedContainer;
    /// <summary>
    /// Quantity chosen for disposal. ChangeQuantityButton clamps it to the held stack and
    /// DisposeItemBtnPressed re-clamps it to what is owned.
    /// </summary>
    public int quantitySelectedForDisposal;
    public Transform oozeSelectionContainer;
    /// <summary>
    /// Toggle rows for the six ooze outputs, in the same order as the indices in
    /// ChangeOozeDisposalOutput: 0 is ooze and 5 is ooze6.
    /// </summary>
    public List<Transform> oozeSelectionOptions;
    /// <summary>
    /// Total ooze for the chosen quantity, computed by UpdateDisposalValueTotalAmount from the
    /// selected slot's per-unit value.
    /// </summary>
    public double selectedItemTotalDisposalOoze;

    public Transform nextDisplosalPageButton;
    public Transform prevDisposalPageButton;
    public TMP_Text disposalPageText;
    [NonSerialized]
    public int disposalPage;
    public int numberOfDisposalInventoryPages;

    [Header("Upgrade Screen")] 
    public CostBoxSimple[] upgPointCostBoxes;
    public TMP_Text bonusesText;
    public TextMeshProUGUI upgradePointsLabel;
    public TextMeshProUGUI[] upgradeBonusText;
    public TextMeshProUGUI[] upgradeCostText;
    public Button[] upgradeButtons;
    public Toggle confirmToggle;
    /// <summary>
    /// Remembers what a pending confirmation is for. "point" means buying upgrade point
    /// selectedUpgrade. Any other value, which BuyUpgrade sets to "upg", means buying upgrade
    /// selectedUpgrade. ConfirmPurchase reads both fields.
    /// </summary>
    string selectedUpgType;
    int selectedUpgrade;

    [Header("Confirmation Stuff")]
    public CanvasGroup confirmationPanel;
    public TextMeshProUGUI confirmationText;

    [Header("Database Screen")]
    public Transform databaseItemContainer;
    /// <summary>
    /// Collected in Awake. DisplayMaterialsDatabase writes 50 boxes per page, while
    /// ChangeDatabasePage counts pages from the array length.
    /// </summary>
    public InventorySlot[] databaseDisplayBoxes;
    public TMP_Text databasePageText;
    [NonSerialized]
    public int databasePage;
    /// <summary>
    /// Metrics of the entry last opened by ShowDbEntry. Both auto-dispose toggle methods read and
    /// write its autoSalvage value.
    /// </summary>
    ItemMetrics selectedItemMetrics;
    public Toggle autoDisposeToggle;
    public Toggle keep1StackToggle;

    [Header("Database Entry Screen")]
    public Transform itemEntryContainer;
    public Image itemImage;
    public TextMeshProUGUI itemNameText;
    public TextMeshProUGUI itemDescText;
    public TextMeshProUGUI amountInInventoryText;
    public TextMeshProUGUI[] gainedFromText;
    public TextMeshProUGUI[] consumedByText;
    /// <summary>
    /// One image per map category, in the order overworld, dungeon, secret, tunnel, infinity.
    /// ShowDbEntry stores each tooltip under the image's GameObject name.
    /// </summary>
    public Transform[] foundInMapImage;
    public Transform autoDisposalBox;
    public Sprite questionMark;

    /// <summary>
    /// Activates every subscreen first, because GetComponentsInChildren skips inactive objects by
    /// default and would otherwise miss slots. Visibility is then handed to GM.TabSwitcher so that
    /// only the start subscreen shows. The slot arrays collected at the end are what the paged
    /// grids index.
    /// </summary>
    void Awake()
    {
        discountCostContainer.gameObject.SetActive(false);
        purchaseSubscreen.gameObject.SetActive(true);
        startSubscreen.gameObject.SetActive(true);
        tradeSubscreen.gameObject.SetActive(true);
        databaseSubscreen.gameObject.SetActive(true);
        upgradesSubscreen.gameObject.SetActive(true);
        emblemSubscreen.gameObject.SetActive(true);
        disposalSubscreen.gameObject.SetActive(true);
        confirmationPanel.gameObject.SetActive(true);

        GM.TabSwitcher(purchaseSubscreen, false, true);
        GM.TabSwitcher(startSubscreen, true, true);
        GM.TabSwitcher(tradeSubscreen, false, true);
        GM.TabSwitcher(upgradesSubscreen, false, true);
        GM.TabSwitcher(emblemSubscreen, false, true);
        GM.TabSwitcher(disposalSubscreen, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);
        GM.TabSwitcher(databaseSubscreen, false, true);

        storeSellSlots = storeSellSlotContainer.GetComponentsInChildren<StoreSellSlot>();
        disposalInventorySlots = donateSlotContainer.GetComponentsInChildren<StoreSellSlot>();
        databaseDisplayBoxes = databaseItemContainer.GetComponentsInChildren<InventorySlot>();
    }

    /// <summary>
    /// Action of the debug button, which ActivatePage shows only while cheats are enabled.
    /// </summary>
    public void DEBUGresetAllTrades()
    {
        GM.player.bazaar.GenerateNewTrade(GM, 1, true, false);
    }

    /// <summary>
    /// Only gathers game time, scaled by GM.gameSpeed. Nothing advances while the game is not
    /// running or the bazaar feature is locked. Update does the work once the totals cross their
    /// periods.
    /// </summary>
    void FixedUpdate()
    {
        if (!GM.gameIsRunning) { return; }
        if (!bazaarFeature.unlocked) { return; }
        var fixedDelta = Time.fixedDeltaTime * GM.gameSpeed;
        bazaarTickTime += fixedDelta;
        bonusTickTime += fixedDelta;
    } // End of FixedUpdate

    /// <summary>
    /// Spends the time FixedUpdate gathered. The frequent tick passes the whole gathered time to
    /// DecrementTimers, so a late tick still advances the timers by the full amount, and it
    /// refreshes only the open subscreen's timer text. The bonus tick rebuilds the cached
    /// multipliers and grants worker XP for the elapsed time.
    /// </summary>
    void Update()
    {
        if (bazaarTickTime >= bazaarTickPeriod)
        {
            GM.player.bazaar.DecrementTimers(bazaarTickTime, GM, workerEffect);
            if (bazaarMode == BazaarMode.purchase)
            {
                // The remaining stock time is shown divided by workerEffect.
                storeRestockText.text = "Stock refreshes in " + DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.stockResetTimer / workerEffect);
            }
            else if (bazaarMode == BazaarMode.trade)
            {
                UpdateTradeTimers();
            }

            // only do this on the update loop, not onLoad:
            UpdateFeatureXpBar();

            upgradePointsText.text = DisplayConversions.ConvertNumberForDisplay(upgradePoints);
            upgradePointsLabel.text = upgradePointsText.text;
            // Reset to zero rather than reduced by the period, because the whole amount was
            // already passed to DecrementTimers.
            bazaarTickTime = 0f;
        }

        if (bonusTickTime >= bonusTickPeriod * GM.gameSpeed)
        {
            UpdateBonuses();
            // The elapsed bonusTickTime is the duration for worker XP. For example, 5 workers over
            // 60.7 earn 30 × 60.7 / 3600 ≈ 0.51 XP before level dampening.
            AwardWorkerExp(bonusTickTime);
            bonusTickTime = 0f;
        }
    } // End of Update

    /// <summary>
    /// Binds the feature and credit resource from the player data, recomputes points, bonuses and
    /// workerEffect, and restores the saved ooze choice. Each case sets the matching toggle and
    /// calls ChangeOozeDisposalOutput, which writes the same ooze type back and refreshes the ooze
    /// sprites and the disposal grid. AdjustWorkers(0) recomputes workerEffect and the worker text.
    /// </summary>
    public void SetupOnStartup()
    {
        bazaarFeature = GM.player.GetFeature(Feature.bazaar);
        marketplaceCredits = GM.player.GetResource(ResourceType.marketCredits);
        upgradePoints = GM.player.bazaar.CalculateAvailableUpgradePoints(GM, bazaarFeature);
        UpdateBonuses();
        AdjustWorkers(0);
        switch (GM.player.bazaar.selectedOozeType)
        {
            case ResourceType.ooze: 
                ChangeOozeDisposalOutput(0);
                oozeSelectionOptions[0].GetComponentInChildren<Toggle>().isOn = true;
                break;
            case ResourceType.ooze2:
                oozeSelectionOptions[1].GetComponentInChildren<Toggle>().isOn = true;
                ChangeOozeDisposalOutput(1);
                break;
            case ResourceType.ooze3:
                ChangeOozeDisposalOutput(2);
                oozeSelectionOptions[2].GetComponentInChildren<Toggle>().isOn = true;
                break;
            case ResourceType.ooze4:
                ChangeOozeDisposalOutput(3);
                oozeSelectionOptions[3].GetComponentInChildren<Toggle>().isOn = true;
                break;
            case ResourceType.ooze5:
                ChangeOozeDisposalOutput(4);
                oozeSelectionOptions[4].GetComponentInChildren<Toggle>().isOn = true;
                break;
            case ResourceType.ooze6:
                ChangeOozeDisposalOutput(5);
                oozeSelectionOptions[5].GetComponentInChildren<Toggle>().isOn = true;
                break;
        }

        UpdateConfirmationToggle();
    }

    /// <summary>
    /// Refresh run when the bazaar page opens. The debug reset button's visibility follows the
    /// cheats setting each time.
    /// </summary>
    public void ActivatePage()
    {
        UpdateFeatureXpBar();
        UpdateBonuses();
        UpdateUpgradePoints();
        if (bazaarMode == BazaarMode.dispose)
        { ShowAvailableOozes(); }
        if (GM.player.settings.GetSetting(SettingType.cheatsEnabled).value)
        {
            DEBUGresetTradesBtn.gameObject.SetActive(true);
        }
        else
        {
            DEBUGresetTradesBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Appends the map data unless an entry with the same mapLevel is already present, so a map
    /// reached through several drop sources is listed once. The list is changed in place and also
    /// returned; ShowDbEntry ignores the return value.
    /// </summary>
    public List<MapData> AddMapToList(MapData data, List<MapData> mapList)
    {
        foreach (var map in mapList)
        {
            if (map.mapLevel == data.mapLevel) { return mapList; }
        }

        mapList.Add(data);
        return mapList;
    }

    /// <summary>
    /// Changes the bazaar's assigned workers through GM, then recomputes workerEffect. With 5
    /// workers and effectiveness 1.0 it is 1 + 5 × 0.1 × 1 = 1.5; with none it is exactly 1.
    /// AwardWorkerExp(0) only refreshes the XP-rate text.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(bazaarFeature, amount);
        workerText.text = bazaarFeature.assignedWorkers.ToString("n0");
        if (bazaarFeature.assignedWorkers > 0)
        {
            workerEffect = 1f + bazaarFeature.assignedWorkers * 0.1f * (float)GM.fortressMgr.workerEffectiveness;
        }
        else
        {
            workerEffect = 1f;
        }
        AwardWorkerExp(0);
        GM.fortressMgr.GetBuildingSlot(51).UpdateWorkers();
    }

    /// <summary>
    /// Grants market credits only while bazaarMode is purchase. The achievement progress check runs
    /// in every mode.
    /// </summary>
    public void AwardCredits(double amount)
    {
        if (bazaarMode == BazaarMode.purchase)
        {
            GM.player.GainResource(ResourceType.marketCredits, amount, GM, false);
        }
        GM.cheevMgr.CheckCheevProgress(5140, 0);
    }

    /// <summary>
    /// The rate is 6 XP per worker per hour of gathered game time. The rate text is written first,
    /// so a call with zero or negative duration refreshes the text and returns before granting XP.
    /// </summary>
    public void AwardWorkerExp(float duration)
    {
        double amount = 6 * bazaarFeature.assignedWorkers;
        workerExpText.text = amount.ToString("n1");
        if (duration <= 0) { return; }
        // Scales the hourly rate to a duration in seconds: 2 workers (12 per hour) over 1800 earn
        // 6.
        double xp = (amount * duration) / 3600;

        if (GainBazaarXP(xp)) { UpdateUpgradePoints(); }
    }

    /// <summary>
    /// With confirmations on, it stores the choice and opens the confirmation panel, and
    /// ConfirmPurchase later calls BuyUpgradeConfirmed. With confirmations off, it buys at once.
    /// </summary>
    public void BuyUpgrade(int which)
    {
        if (GM.player.bazaar.confirmPurchases)
        {
            int cost = CalculateUpgradesUpgradePointCost(GM.player.bazaar.upgradeLevels[which]);
            selectedUpgrade = which;
            selectedUpgType = "upg";
            ShowConfirmation("Are you sure you want to spend " + cost + " upgrade point" + CustomFunx.PluralOrNot(cost) + " on that upgrade?");
        }
        else
        {
            BuyUpgradeConfirmed(which);
        }
    }

    /// <summary>
    /// Re-counts available points at the moment of purchase instead of trusting the cached
    /// upgradePoints, and does nothing when they fall short. On success it refreshes points,
    /// bonuses, the upgrade list and the overlay.
    /// </summary>
    public void BuyUpgradeConfirmed(int which)
    {
        int cost = CalculateUpgradesUpgradePointCost(GM.player.bazaar.upgradeLevels[which]);
        if (GM.player.bazaar.CalculateAvailableUpgradePoints(GM, bazaarFeature) >= cost)
        {
            GM.player.bazaar.UpgradeBazaar(which);
            // Upgrade 7 is the only one after which the player's item slots are re-checked.
            if (which == 7)
            {
                GM.player.inv.ConfirmItemSlots(GM);
            }
            UpdateUpgradePoints();
            UpdateBonuses();
            UpdateUpgradesBox();
            UpdateBonusOverlayText();
            upgradePointsText.text = DisplayConversions.ConvertNumberForDisplay(upgradePoints);
            upgradePointsLabel.text = upgradePointsText.text;
        }
    }

    /// <summary>
    /// Same confirm-or-buy flow as BuyUpgrade, for upgrade points priced in resources. tempRes
    /// exists only to supply the resource's display name for the prompt.
    /// </summary>
    public void BuyUpgradePoint(int which)
    {
        if (GM.player.bazaar.confirmPurchases)
        {
            double cost = CalculateUpgradePointCost(which);
            Resource tempRes = new Resource(GM.player.bazaar.GetUpgPointResTypeCost(which), cost);
            selectedUpgrade = which;
            selectedUpgType = "point";
            ShowConfirmation("Are you sure you want to spend " + DisplayConversions.Production(cost) + " " + tempRes.DisplayName() + " to gain 1 upgrade point?");
        }
        else
        {
            BuyUpgradePointConfirmed(which);
        }
    }

    /// <summary>
    /// Spends the resource only when it is affordable. Otherwise it shows a rejection box and
    /// returns before the point is recorded.
    /// </summary>
    public void BuyUpgradePointConfirmed(int which)
    {
        double cost = CalculateUpgradePointCost(which);
        ResourceType resTypeCost = GM.player.bazaar.GetUpgPointResTypeCost(which);
        Resource tempRes = new Resource(resTypeCost, cost);

        if (GM.player.CanAffordResource(new Resource(resTypeCost, cost)))
        {
            GM.player.SpendResource(resTypeCost, cost);
            GM.PopUpMessage("You bought an upgrade point for " + cost.ToString("n0") + " " + tempRes.DisplayName() + "!");
        }
        else
        {
            GM.PopUpBox("You Can't Afford That", RandGen.GetRejection(), 3, Feature.bazaar);
            return;
        }

        // Recorded after the spend, so the next CalculateUpgradePointCost sees the higher count.
        GM.player.bazaar.BuyUpgradePoint(which);
        UpdateUpgradePointPurchaseBox();
        UpdateUpgradePoints();
        UpdateUpgradesBox();

        // Puts the tick timer just under its period, so the next FixedUpdate step crosses it and
        // Update refreshes the point display promptly.
        bazaarTickTime = bazaarTickPeriod - 0.001f;
    }

    /// <summary>
    /// Works out how many more units of itemID fit in the material inventory: the free space in
    /// existing stacks of that item plus a full stack per empty slot. With stack size 100, 20 slots
    /// and 15 in use, stacks of 30 and 100 give 70 + 0, plus 5 × 100, so howMuchRoomForNewItems is
    /// 570 and currentlyHeldAmount is 130.
    /// </summary>
    public void CalculateInventorySpaceAvailable(int itemID)
    {
        var matList = GM.inventoryMgr.GetMaterialFromInventory(itemID);
        currentEmptyInvSlots = GM.inventoryMgr.invMaterialSize - GM.player.inv.materials.Count;

        // no same items and no spare slots
        if (matList.Count == 0 && currentEmptyInvSlots == 0)
        {
            howMuchRoomForNewItems = 0;
            currentlyHeldAmount = 0;
            return;
        }
        // no same items, but spare slots
        if (matList.Count == 0 && currentEmptyInvSlots > 0)
        {
            // Only empty slots count here: 3 empty slots at stack size 100 leave room for 300.
            howMuchRoomForNewItems = currentEmptyInvSlots * GM.inventoryMgr.maxMatStackSize;
            currentlyHeldAmount = 0;
            return;
        }

        // some same items

        int availableSlots = 0, currentHeldTotal = 0;
        foreach (Item oneMat in matList)
        {
            availableSlots += GM.inventoryMgr.maxMatStackSize - oneMat.quantity;
            currentHeldTotal += oneMat.quantity;
        }

        howMuchRoomForNewItems = availableSlots + (currentEmptyInvSlots * GM.inventoryMgr.maxMatStackSize);
        currentlyHeldAmount = currentHeldTotal;
    }

    /// <summary>
    /// Price of the next upgrade point of an option. It doubles with each point already bought,
    /// except option 0, which grows by 1.2. Option 0 after 3 purchases costs 1000 × 1.2³ = 1728,
    /// and option 6 after 4 purchases costs 5 × 2⁴ = 80.
    /// </summary>
    public double CalculateUpgradePointCost(int which)
    {
        // Pads the purchase-count list to seven entries, so indexing options 0 to 6 works even on
        // a shorter list.
        while (GM.player.bazaar.boughtUpgradePoints.Count < 7)
        {
            GM.player.bazaar.boughtUpgradePoints.Add(0);
        }

        int count = GM.player.bazaar.boughtUpgradePoints[which];
        double cost;
        switch (which)
        {
            case 0:
                cost = 1000 * Math.Pow(1.2, count);
                break;
            case 1:
                cost = 1000 * Math.Pow(2, count);
                break;
            case 2:
                cost = 500 * Math.Pow(2, count);
                break;
            case 3:
                cost = 250 * Math.Pow(2, count);
                break;
            case 4:
                cost = 125 * Math.Pow(2, count); // 125
                break;
            case 5:
                cost = 50 * Math.Pow(2, count);
                break;
            case 6:
                cost = 5 * Math.Pow(2, count);
                break;
            default:
                cost = 0;
                break;
        }

        return cost;
    }

    /// <summary>
    /// Points needed for the next level of an upgrade: 1 + floor(currentLevel / 10). Levels 0 to 9
    /// cost 1, levels 10 to 19 cost 2, and level 25 costs 3.
    /// </summary>
    public int CalculateUpgradesUpgradePointCost(int currentLevel)
    {
        return 1 + System.Convert.ToInt32(Math.Floor(currentLevel / 10f));
    }

    /// <summary>
    /// Clears the selection panel of the active mode. Purchase mode deselects the grid slot but
    /// keeps the reference in selectedPurchaseGridSlot, while dispose mode also sets its reference
    /// to null. Upgrades mode only closes the confirmation panel, which is how ConfirmPurchase
    /// closes it afterwards.
    /// </summary>
    public void CancelButton()
    {
        switch (bazaarMode)
        {
            case BazaarMode.purchase:
                selectedPurchaseItemSlot.gameObject.SetActive(false);
                purchaseItemAmountInput.gameObject.SetActive(false);
                inventorySpaceLeftText.text = "";
                totalCostContainer.gameObject.SetActive(false);
                if (selectedPurchaseGridSlot != null) { selectedPurchaseGridSlot.DeselectItem(); }
                break;
            case BazaarMode.dispose:
                selectedDisposalItemSlot.gameObject.SetActive(false);
                disposalItemAmountInput.gameObject.SetActive(false);
                totalAwardedContainer.gameObject.SetActive(false);
                disposeItemButton.interactable = false;
                if (selectedDisposalGridSlot != null) { selectedDisposalGridSlot.DeselectItem(); }
                selectedDisposalGridSlot = null;
                break;
            case BazaarMode.upgrades:
                GM.TabSwitcher(confirmationPanel, false);
                break;
        }
    }

    /// <summary>
    /// The hide step runs only on a real change, but the show step always runs, so pressing the
    /// current tab again re-enters it and redraws its data. Leaving none hides the start subscreen;
    /// there is no case for entering none.
    /// </summary>
    public void ChangeMode(BazaarMode newMode)
    {
        if (newMode != bazaarMode)
        {
            switch (bazaarMode)
            {
                case BazaarMode.database:
                    GM.TabSwitcher(databaseSubscreen, false);
                    databaseButton.image.color = Color.white;
                    break;
                case BazaarMode.emblem:
                    GM.TabSwitcher(emblemSubscreen, false);
                    emblemButton.image.color = Color.white;
                    break;
                case BazaarMode.purchase:
                    GM.TabSwitcher(purchaseSubscreen, false);
                    purchaseButton.image.color = Color.white;
                    break;
                case BazaarMode.trade:
                    GM.TabSwitcher(tradeSubscreen, false);
                    tradeButton.image.color = Color.white;
                    break;
                case BazaarMode.upgrades:
                    GM.TabSwitcher(upgradesSubscreen, false);
                    upgradesButton.image.color = Color.white;
                    break;
                case BazaarMode.dispose:
                    GM.TabSwitcher(disposalSubscreen, false);
                    disposalButton.image.color = Color.white;
                    break;
                case BazaarMode.none:
                    GM.TabSwitcher(startSubscreen, false);
                    break;
            }
        }

        switch (newMode)
        {
            case BazaarMode.database:
                GM.TabSwitcher(databaseSubscreen, true);
                databaseButton.image.color = Color.green;
                bazaarChatText.text = "I keep track of all the materials you've ever found and where you could find them again.  This is really good information here, trust me!";
                EnterDatabaseMode();
                break;
            case BazaarMode.emblem:
                GM.TabSwitcher(emblemSubscreen, true);
                bazaarChatText.text = "I can exchange emblems for either more or less rare varieties.  Use the upgrade tab to get access to more emblems and better rates.  You'll need these to upgrade the rarity of heroes and equipment!";
                EnterEmblemMode();
                emblemButton.image.color = Color.green;
                break;
            case BazaarMode.purchase:
                GM.TabSwitcher(purchaseSubscreen, true);
                bazaarChatText.text = "I often have a wide variety of nice materials to sell, peruse my wares and buy some stuff, would ya?";
                EnterPurchaseMode();
                purchaseButton.image.color = Color.green;
                bazaarFeature.ClearAlert(2);
                break;
            case BazaarMode.trade:
                GM.TabSwitcher(tradeSubscreen, true);
                bazaarChatText.text = "If buying isn't your thing, then let's make a trade!  I have some materials I need myself and I am willing to offer some cool things for them.";
                EnterTradeMode();
                tradeButton.image.color = Color.green;
                bazaarFeature.ClearAlert(1);
                break;
            case BazaarMode.upgrades:
                GM.TabSwitcher(upgradesSubscreen, true);
                bazaarChatText.text = "Help me get better by purchasing some upgrades!  It would be a great investment, I promise!";
                EnterUpgradeMode();
                upgradesButton.image.color = Color.green;
                break;
            case BazaarMode.dispose:
                GM.TabSwitcher(disposalSubscreen, true);
                bazaarChatText.text = "Got too many things clogging up your inventory?  No problem, I can smush your unwanted materials into some vile ooze.";
                disposalButton.image.color = Color.green;
                EnterDisposalMode();
                break;
        }

        // Set here again after the Enter methods. They set it themselves first, because
        // CancelButton, which some of them call, branches on the mode.
        bazaarMode = newMode;
    }

    /// <summary>
    /// Moves through database pages with wrap-around; direction 0 only redraws the current page.
    /// The last page index is floor((count − 1) / boxes). 120 materials in 50 boxes give floor(119
    /// / 50) = 2, so three pages. Exactly 100 materials give floor(99 / 50) = 1, which avoids an
    /// empty third page.
    /// </summary>
    public void ChangeDatabasePage(int direction)
    {
        int materialCount = ItemData.GetMaterialList(0, 99, Rarity.common, Rarity.awesome, true, true).Count-1;
        int totalPages = System.Convert.ToInt32(Math.Floor((float)materialCount / databaseDisplayBoxes.Length));

        if (direction > 0)
        {
            if (databasePage == totalPages) { databasePage = 0; }
            else { databasePage++; }
        }
        else if (direction < 0)
        {
            if (databasePage == 0) { databasePage = totalPages; }
            else { databasePage--; }
        }

        databasePageText.text = "Page " + (databasePage + 1).ToString() + " of " + (totalPages + 1).ToString();
        DisplayMaterialsDatabase();
    }

    /// <summary>
    /// The page count comes from inventory capacity, not from how many materials are held. Capacity
    /// 40 with 18 slots gives a last index of floor(40 / 18) = 2. When the result is 0, the arrows
    /// are hidden and the stored page index is not changed.
    /// </summary>
    public void ChangeDisposalPage(int direction)
    {
        int totalPages = System.Convert.ToInt32(Math.Floor((float)GM.inventoryMgr.invMaterialSize / disposalInventorySlots.Length));
        if (totalPages == 0)
        {
            prevDisposalPageButton.gameObject.SetActive(false);
            nextDisplosalPageButton.gameObject.SetActive(false);
            disposalPageText.text = "Page 1 of 1";
        }
        else
        {
            nextDisplosalPageButton.gameObject.SetActive(true);
            prevDisposalPageButton.gameObject.SetActive(true);
            if (direction > 0)
            {
                if (disposalPage == totalPages) { disposalPage = 0; }
                else { disposalPage++; }
            }
            else if (direction < 0)
            {
                if (disposalPage == 0) { disposalPage = totalPages; }
                else { disposalPage--; }
            }
            disposalPageText.text = "Page " + (disposalPage + 1).ToString() + " of " + (totalPages + 1).ToString();
        }
        DisplayInventoryForDisposal();
    }

    /// <summary>
    /// Maps a toggle index 0 to 5 onto the ooze resource to produce. Other values leave the choice
    /// unchanged but still refresh the sprites and the grid. The grid is reloaded because each
    /// slot's ooze value depends on the ooze type.
    /// </summary>
    public void ChangeOozeDisposalOutput(int which)
    {
        switch (which)
        {
            case 0:
                GM.player.bazaar.selectedOozeType = ResourceType.ooze;
                break;
            case 1:
                GM.player.bazaar.selectedOozeType = ResourceType.ooze2;
                break;
            case 2:
                GM.player.bazaar.selectedOozeType = ResourceType.ooze3;
                break;
            case 3:
                GM.player.bazaar.selectedOozeType = ResourceType.ooze4;
                break;
            case 4:
                GM.player.bazaar.selectedOozeType = ResourceType.ooze5;
                break;
            case 5:
                GM.player.bazaar.selectedOozeType = ResourceType.ooze6;
                break;
        }
        disposalValueEachImage.sprite = CustomFunx.GetResourceSprite(GM.player.bazaar.selectedOozeType);
        disposalTotalCreditImage.sprite = CustomFunx.GetResourceSprite(GM.player.bazaar.selectedOozeType);
        DisplayInventoryForDisposal();

        // Runs only while a disposal slot is highlighted; CancelButton sets this reference to
        // null.
        if (selectedDisposalGridSlot != null)
        {
            selectedDisposalGridSlot.SelectItem(true);
        }
    }

    /// <summary>
    /// The page count follows the store's item cap, with last index floor((cap − 1) / slots). A cap
    /// of 36 with 18 slots gives 1 (two full pages), and a cap of 37 gives 2. Paging wraps at both
    /// ends; direction 0 only redraws.
    /// </summary>
    public void ChangePurchasePage(int direction)
    {
        int storeSellCap = GM.player.bazaar.DetermineStoreSellItemCap(GM, bazaarFeature.level);
        int totalPages = System.Convert.ToInt32(Math.Floor((float)(storeSellCap-1) / storeSellSlots.Length));

        if (direction > 0)
        {
            if (purchasePage == totalPages) { purchasePage = 0; }
            else { purchasePage++; }
        }
        else if (direction < 0)
        {
            if (purchasePage == 0) { purchasePage = totalPages; }
            else { purchasePage--; }
        }

        purchPageText.text = "Page " + (purchasePage + 1).ToString() + " of " + (totalPages + 1).ToString();
        UpdateStoreStock();
    }

    /// <summary>
    /// Shared by the +1, ×10 and max buttons (codes 1, 10 and 99) and by ValidateAmountEntered,
    /// which passes 0 so that the typed value is only clamped. An empty field counts as 0. The text
    /// is parsed back from its n0 format, and Double.Parse accepts thousands separators by default.
    /// SetTextWithoutNotify rewrites the field without raising its change event.
    /// </summary>
    public void ChangeQuantityButton(int button)
    {
        int intQty;
        double val;
        switch (bazaarMode)
        {
            case BazaarMode.dispose:
                if (disposalItemAmountInput.text == "") { val = 0; }
                else { val = Double.Parse(disposalItemAmountInput.text); }
                intQty = System.Convert.ToInt32(val);

                if (button == 1) { intQty++; }
                else if (button == 10) { intQty *= 10; }
                else if (button == 99) { intQty = selectedDisposalItemSlot.itemQty; }

                // Disposal quantity is capped only by the held stack.
                if (intQty > selectedDisposalItemSlot.itemQty) { intQty = selectedDisposalItemSlot.itemQty; }

                disposalItemAmountInput.SetTextWithoutNotify(intQty.ToString("n0"));
                quantitySelectedForDisposal = intQty;
                UpdateDisposalValueTotalAmount();
                break;
            case BazaarMode.purchase:
                if (purchaseItemAmountInput.text == "") { val = 0; }
                else { val = Double.Parse(purchaseItemAmountInput.text); }
                intQty = System.Convert.ToInt32(val);

                if (button == 1) { intQty++; }
                else if (button == 10) { intQty *= 10; }
                else if (button == 99) 
                { 
                    // Max takes the smaller of the offered stock and the room in the inventory.
                    if (selectedPurchaseItemSlot.itemQty < howMuchRoomForNewItems)
                    {
                        intQty = selectedPurchaseItemSlot.itemQty;
                    }
                    else
                    {
                        intQty = howMuchRoomForNewItems;
                    }                    
                }

                // Clamped to room, then to stock, then to zero. For example, typed 7 with ×10
                // gives 70; with room 500 and stock 50 it ends at 50.
                if (intQty > howMuchRoomForNewItems) { intQty = howMuchRoomForNewItems; }
                if (intQty > selectedPurchaseItemSlot.itemQty) { intQty = selectedPurchaseItemSlot.itemQty; }
                if (intQty < 0) { intQty = 0; }

                purchaseItemAmountInput.SetTextWithoutNotify(intQty.ToString("n0"));
                quantitySelectedForPurchase = intQty;
                UpdateTotalPurchaseCost();
                break;
        }
    }

    /// <summary>
    /// Runs the action remembered by BuyUpgrade or BuyUpgradePoint. CancelButton then closes the
    /// confirmation panel, since this happens in upgrades mode.
    /// </summary>
    public void ConfirmPurchase()
    {
        if (selectedUpgType == "point")
        {
            BuyUpgradePointConfirmed(selectedUpgrade);
        }
        else
        {
            BuyUpgradeConfirmed(selectedUpgrade);
        }
        CancelButton();
    }

    /// <summary>
    /// Buttons 0 to 8 trade up and buttons 9 to 17 trade down. Up button w pays exchangeRate
    /// emblems of id 10000 + w for one of id 10001 + w. Down button w pays one of id 10000 + (w −
    /// 8) for exchangeRate of id 10000 + (w − 9). In both directions the rarity passed for the rate
    /// and the credit fee is the tier index of the emblem received; button 9, for example, returns
    /// id 10000 at tier 0.
    /// </summary>
    public void ConvertEmblem(int whichButton)
    {
        Item cost, receive;
        double resCost;
        if (whichButton >= 9)
        {
            int exchangeRate = GM.player.bazaar.GetEmblemExchangeRate((Rarity)whichButton-9, false);
            cost = new Item(9992 + whichButton, 1);
            receive = new Item(9991 + whichButton, exchangeRate);
            resCost = GetEmblemExchangeCost((Rarity)whichButton - 9, false);
        }
        else
        {
            int exchangeRate = GM.player.bazaar.GetEmblemExchangeRate((Rarity)whichButton+1, true);
            cost = new Item(10000 + whichButton, exchangeRate);
            receive = new Item(10001 + whichButton, 1);
            resCost = GetEmblemExchangeCost((Rarity)whichButton+1, true);
        }

        Resource rCost = new Resource(ResourceType.marketCredits, resCost);

        // Both the emblems and the credit fee must be affordable. Inventory room is checked only
        // after that.
        if (GM.player.CanAffordItem(cost, GM, 1d) && GM.player.CanAffordResource(rCost))
        {
            CalculateInventorySpaceAvailable(receive.id);
            if (howMuchRoomForNewItems <= 0)
            {
                GM.PopUpBox("It Don't Fit", "You don't have room in your inventory for that!", 3, Feature.bazaar);
                return;
            }

            // XP is the received emblem's rarity index squared times 10, for example 90 for index
            // 3, before the level dampening in GainBazaarXP.
            if (GainBazaarXP(Math.Pow((int)receive.GetData().rarity, 2) * 10))
            {
                UpdateUpgradePoints();
            }
            UpdateFeatureXpBar();
            // Spending and gaining happen only after the room check passes, so a rejected
            // conversion leaves balances untouched.
            GM.player.SpendResource(ResourceType.marketCredits, resCost);
            GM.inventoryMgr.Destroy(cost.id, cost.quantity, Feature.bazaar);
            GM.inventoryMgr.GainItem(receive, false, Feature.bazaar);
            GM.player.inv.GetItemMetrics(receive.id).UpdateMetric(MetricType.traded, 1);
            GM.player.inv.GetItemMetrics(cost.id).UpdateMetric(MetricType.spent, cost.quantity);
        }
        else
        {
            GM.PopUpBox("You Can't Afford That!", RandGen.GetRejection(), 2, Feature.bazaar);
        }
        // Redrawn in every case, so the button states follow the new balances.
        DisplayEmblemExchanges();
    }

    /// <summary>
    /// Ooze value of one unit of an item. It is a per-ooze base, times a rarity factor that doubles
    /// per tier from uncommon (common has no case and stays at ×1), times sqrt(level) and the
    /// bazaarDisposal bonus. With the first ooze, a rare level-16 item gives 1.5 × 3 × 4 = 18 at
    /// bonus 1.
    /// </summary>
    public double DetermineOozeDisposalAmount(ItemData data)
    {
        var ozeBase = 1.5; // primal
        switch (GM.player.bazaar.selectedOozeType)
        {
            case ResourceType.ooze2: ozeBase = 0.2; break;
            case ResourceType.ooze3: ozeBase = 0.03; break;
            case ResourceType.ooze4: ozeBase = 0.005; break;
            case ResourceType.ooze5: ozeBase = 0.0008; break;
            case ResourceType.ooze6: ozeBase = 0.0001; break;
        }

        // Ids 10000 to 10009 return the flat base, ignoring rarity, level and bazaarDisposal.
        if (data.id >= 10000 && data.id < 10010) // emblems
        {
            return (1f) * ozeBase;
        }

        switch (data.rarity)
        {
            case Rarity.crappy: ozeBase *= 0.75f; break;
            case Rarity.uncommon: ozeBase *= 1.5f; break;
            case Rarity.rare: ozeBase *= 3f; break;
            case Rarity.uber: ozeBase *= 6; break;
            case Rarity.epic: ozeBase *= 12; break;
            case Rarity.legendary: ozeBase *= 24; break;
            case Rarity.mythic: ozeBase *= 48; break;
            case Rarity.divine: ozeBase *= 96; break;
            case Rarity.awesome: ozeBase *= 192; break;
        }

        return Math.Sqrt(data.level) * bazaarDisposal * ozeBase;
    }

    /// <summary>
    /// The emblem upgrade (upgrade level index 5, called L here) decides how many rows show: ceil(L
    /// / 2) + 1 up rows and floor(L / 2) + 1 down rows. At L = 3 that is three up rows and two down
    /// rows, and each further level alternates between adding an up row and a down row. Rows are
    /// then filled tier by tier, up before down, stopping once a tier's row is not unlocked.
    /// </summary>
    public void DisplayEmblemExchanges()
    {
        int canTradeUp = System.Convert.ToInt16(Math.Ceiling(GM.player.bazaar.upgradeLevels[5] / 2f)) + 1;
        int canTradeDown = System.Convert.ToInt16(Math.Floor(GM.player.bazaar.upgradeLevels[5] / 2f)) + 1;
        // show only the up/down slots you can use with your upgrades
        for (int i = 0; i < 9; i++)
        {
            if (i < canTradeUp)
            {
                exchangeBoxUp[i].gameObject.SetActive(true);
            }
            else
            {
                exchangeBoxUp[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < 9; i++)
        {
            if (i < canTradeDown)
            {
                exchangeBoxDown[i].gameObject.SetActive(true);
            }
            else
            {
                exchangeBoxDown[i].gameObject.SetActive(false);
            }
        }

        // Row 0 is always filled. As in ConvertEmblem, each direction's rate and fee use the
        // rarity of the emblem received.
        int aEX = GM.player.bazaar.GetEmblemExchangeRate(Rarity.common, true);
        Item commonItem = new Item(10000, aEX);
        convertUpFromEmblem[0].AddItem(commonItem, false);
        Item emblem = new Item(10001, 1);
        convertUpToEmblem[0].AddItem(emblem, false);
        double cost = GetEmblemExchangeCost(Rarity.common, true);
        convertUpCostText[0].text = cost.ToString("n0");
        EnableEmblemButton(commonItem, convertUpFromEmblem[0], cost, marketplaceCredits.amount, convertUpButton[0]);

        int downEx = GM.player.bazaar.GetEmblemExchangeRate(Rarity.crappy, false);
        commonItem = new Item(10000, downEx);
        convertDownToEmblem[0].AddItem(commonItem, false);
        convertDownFromEmblem[0].AddItem(emblem, false);
        cost = GetEmblemExchangeCost(Rarity.crappy, false);
        convertDownCostText[0].text = cost.ToString("n0");
        EnableEmblemButton(emblem, convertDownFromEmblem[0], cost, marketplaceCredits.amount, convertDownButton[0]);

        Item next = new Item(10002, 1);

        // Tiers 1 to 8 repeat the same pattern, with item ids shifted up by one per tier.
        if (canTradeUp > 1)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.uncommon, true);
            emblem = new Item(10001, which);
            convertUpFromEmblem[1].AddItem(emblem, false);
            convertUpToEmblem[1].AddItem(next, false);
            cost = GetEmblemExchangeCost(Rarity.uncommon, true);
            convertUpCostText[1].text = cost.ToString("n0");
            EnableEmblemButton(emblem, convertUpFromEmblem[1], cost, marketplaceCredits.amount, convertUpButton[1]);
        }
        else { return; }

        if (canTradeDown > 1)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.common, false);
            emblem = new Item(10001, which);
            convertDownToEmblem[1].AddItem(emblem, false);
            convertDownFromEmblem[1].AddItem(next, false);
            cost = GetEmblemExchangeCost(Rarity.common, false);
            convertDownCostText[1].text = cost.ToString("n0");
            EnableEmblemButton(next, convertDownFromEmblem[1], cost, marketplaceCredits.amount, convertDownButton[1]);
        }
        else { return; }

        Item next2 = new Item(10003, 1);
        if (canTradeUp > 2)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.rare, true);
            next = new Item(10002, which);
            convertUpFromEmblem[2].AddItem(next, false);
            convertUpToEmblem[2].AddItem(next2, false);
            cost = GetEmblemExchangeCost(Rarity.rare, true);
            convertUpCostText[2].text = cost.ToString("n0"); ;
            EnableEmblemButton(next, convertUpFromEmblem[2], cost, marketplaceCredits.amount, convertUpButton[2]);
        }
        else { return; }

        if (canTradeDown > 2)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.uncommon, false);
            next = new Item(10002, which);
            convertDownToEmblem[2].AddItem(next, false);
            convertDownFromEmblem[2].AddItem(next2, false);
            cost = GetEmblemExchangeCost(Rarity.uncommon, false);
            convertDownCostText[2].text = cost.ToString("n0");
            EnableEmblemButton(next2, convertDownFromEmblem[2], cost, marketplaceCredits.amount, convertDownButton[2]);
        }
        else { return; }

        Item next3 = new Item(10004, 1);
        if (canTradeUp > 3)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.uber, true);
            next2 = new Item(10003, which);
            convertUpFromEmblem[3].AddItem(next2, false);
            convertUpToEmblem[3].AddItem(next3, false);
            cost = GetEmblemExchangeCost(Rarity.uber, true);
            convertUpCostText[3].text = cost.ToString("n0");
            EnableEmblemButton(next2, convertUpFromEmblem[3], cost, marketplaceCredits.amount, convertUpButton[3]);
        }
        else { return; }

        if (canTradeDown > 3)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.rare, false);
            next2 = new Item(10003, which);
            convertDownToEmblem[3].AddItem(next2, false);
            convertDownFromEmblem[3].AddItem(next3, false);
            cost = GetEmblemExchangeCost(Rarity.rare, false);
            convertDownCostText[3].text = cost.ToString("n0");
            EnableEmblemButton(next3, convertDownFromEmblem[3], cost, marketplaceCredits.amount, convertDownButton[3]);
        }
        else { return; }

        Item next4 = new Item(10005, 1);
        if (canTradeUp > 4)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.epic, true);
            next3 = new Item(10004, which);
            convertUpFromEmblem[4].AddItem(next3, false);
            convertUpToEmblem[4].AddItem(next4, false);
            cost = GetEmblemExchangeCost(Rarity.epic, true);
            convertUpCostText[4].text = cost.ToString("n0");
            EnableEmblemButton(next3, convertUpFromEmblem[4], cost, marketplaceCredits.amount, convertUpButton[4]);
        }
        else { return; }

        if (canTradeDown > 4)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.uber, false);
            next3 = new Item(10004, which);
            convertDownToEmblem[4].AddItem(next3, false);
            convertDownFromEmblem[4].AddItem(next4, false);
            cost = GetEmblemExchangeCost(Rarity.uber, false);
            convertDownCostText[4].text = cost.ToString("n0");
            EnableEmblemButton(next4, convertDownFromEmblem[4], cost, marketplaceCredits.amount, convertDownButton[4]);
        }
        else { return; }

        Item next5 = new Item(10006, 1);
        if (canTradeUp > 5)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.legendary, true);
            next4 = new Item(10005, which);
            convertUpFromEmblem[5].AddItem(next4, false);
            convertUpToEmblem[5].AddItem(next5, false);
            cost = GetEmblemExchangeCost(Rarity.legendary, true);
            convertUpCostText[5].text = cost.ToString("n0");
            EnableEmblemButton(next4, convertUpFromEmblem[5], cost, marketplaceCredits.amount, convertUpButton[5]);
        }
        else { return; }

        if (canTradeDown > 5)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.epic, false);
            next4 = new Item(10005, which);
            convertDownToEmblem[5].AddItem(next4, false);
            convertDownFromEmblem[5].AddItem(next5, false);
            cost = GetEmblemExchangeCost(Rarity.epic, false);
            convertDownCostText[5].text = cost.ToString("n0");
            EnableEmblemButton(next5, convertDownFromEmblem[5], cost, marketplaceCredits.amount, convertDownButton[5]);
        }
        else { return; }

        Item next6 = new Item(10007, 1);
        if (canTradeUp > 6)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.mythic, true);
            next5 = new Item(10006, which);
            convertUpFromEmblem[6].AddItem(next5, false);
            convertUpToEmblem[6].AddItem(next6, false);
            cost = GetEmblemExchangeCost(Rarity.mythic, true);
            convertUpCostText[6].text = cost.ToString("n0");
            EnableEmblemButton(next5, convertUpFromEmblem[6], cost, marketplaceCredits.amount, convertUpButton[6]);
        }
        else { return; }

        if (canTradeDown > 6)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.legendary, false);
            next5 = new Item(10006, which);
            convertDownToEmblem[6].AddItem(next5, false);
            convertDownFromEmblem[6].AddItem(next6, false);
            cost = GetEmblemExchangeCost(Rarity.legendary, false);
            convertDownCostText[6].text = cost.ToString("n0");
            EnableEmblemButton(next6, convertDownFromEmblem[6], cost, marketplaceCredits.amount, convertDownButton[6]);
        }

        Item next7 = new Item(10008, 1);
        if (canTradeUp > 7)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.divine, true);
            next6 = new Item(10007, which);
            convertUpFromEmblem[7].AddItem(next6, false);
            convertUpToEmblem[7].AddItem(next7, false);
            cost = GetEmblemExchangeCost(Rarity.divine, true);
            convertUpCostText[7].text = cost.ToString("n0");
            EnableEmblemButton(next6, convertUpFromEmblem[7], cost, marketplaceCredits.amount, convertUpButton[7]);
        }
        else { return; }

        if (canTradeDown > 7)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.mythic, false);
            next6 = new Item(10007, which);
            convertDownToEmblem[7].AddItem(next6, false);
            convertDownFromEmblem[7].AddItem(next7, false);
            cost = GetEmblemExchangeCost(Rarity.mythic, false);
            convertDownCostText[7].text = cost.ToString("n0");
            EnableEmblemButton(next7, convertDownFromEmblem[7], cost, marketplaceCredits.amount, convertDownButton[7]);
        }

        Item next8 = new Item(10009, 1);
        if (canTradeUp > 8)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.awesome, true);
            next7 = new Item(10008, which);
            convertUpFromEmblem[8].AddItem(next7, false);
            convertUpToEmblem[8].AddItem(next8, false);
            cost = GetEmblemExchangeCost(Rarity.awesome, true);
            convertUpCostText[8].text = cost.ToString("n0");
            EnableEmblemButton(next7, convertUpFromEmblem[8], cost, marketplaceCredits.amount, convertUpButton[8]);
        }
        else { return; }

        if (canTradeDown > 8)
        {
            int which = GM.player.bazaar.GetEmblemExchangeRate(Rarity.divine, false);
            next7 = new Item(10008, which);
            convertDownToEmblem[8].AddItem(next7, false);
            convertDownFromEmblem[8].AddItem(next8, false);
            cost = GetEmblemExchangeCost(Rarity.divine, false);
            convertDownCostText[8].text = cost.ToString("n0");
            EnableEmblemButton(next8, convertDownFromEmblem[8], cost, marketplaceCredits.amount, convertDownButton[8]);
        }
    }

    /// <summary>
    /// Shows 50 entries per page of the full material list, starting at index page × 50. Boxes past
    /// the end are cleared and hidden. Page 2 of 120 materials covers indices 100 to 149, so boxes
    /// 0 to 19 show and boxes 20 to 49 are hidden.
    /// </summary>
    public void DisplayMaterialsDatabase()
    {
        List<int> boxes = ItemData.GetMaterialList(0, 99, Rarity.common, Rarity.awesome, true, true);
        int materialCount = boxes.Count;
        int mapCount = databasePage * 50; // converts page to index count of database items

        for (int i = 0; i < 50; i++)
        {
            // Reactivated first because an earlier page may have hidden it.
            databaseDisplayBoxes[i].gameObject.SetActive(true);
            if (i < materialCount && mapCount < materialCount)
            {
                databaseDisplayBoxes[i].AddDatabaseMaterial(new(boxes[mapCount]));
            }
            else
            {
                databaseDisplayBoxes[i].ClearSlot();
            }

            if (mapCount >= materialCount)
            {
                databaseDisplayBoxes[i].gameObject.SetActive(false);
            }
            mapCount++;
        }
    }

    /// <summary>
    /// The emblem item check comes first, and only that check also marks the slot as unaffordable.
    /// A credit shortfall disables the button without marking the slot. credits is the balance the
    /// caller passes in.
    /// </summary>
    public void EnableEmblemButton(Item emblemCost, InventorySlot emblemSlot, double cost, double credits, Button button)
    {
        if (!GM.player.CanAffordItem(emblemCost, GM, 1d))
        {
            button.interactable = false;
            emblemSlot.CannotAfford();
            return;
        }

        if (cost > credits)
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }
    }

    /// <summary>
    /// Lists the held materials 18 per page, starting at index page × 18, each with its per-unit
    /// ooze value for the current ooze type. Slots past the held materials or past the inventory
    /// capacity are hidden.
    /// </summary>
    public void DisplayInventoryForDisposal()
    {
        int countUp = disposalPage * 18;
        int invCount = GM.player.inv.materials.Count;

        for (int i = 0; i < 18; i++)
        {
            // Reactivated first because an earlier page may have hidden it.
            disposalInventorySlots[i].gameObject.SetActive(true);
            if (i < invCount && countUp < invCount)
            {
                ItemData tempMatData = new ItemData(GM.player.inv.materials[countUp].id);
                double disposalValue = DetermineOozeDisposalAmount(tempMatData);
                disposalInventorySlots[i].LoadItem(tempMatData, GM.player.inv.materials[countUp].quantity, disposalValue, GM.player.bazaar.selectedOozeType);
            }
            else
            {
                disposalInventorySlots[i].gameObject.SetActive(false);
            }

            if (countUp >= GM.inventoryMgr.invMaterialSize)
            {
                disposalInventorySlots[i].gameObject.SetActive(false);
            }
            countUp++;
        }
    }

    /// <summary>
    /// The three loops share i. The first fills offered trades, the second marks unlocked slots
    /// with nothing on offer as exhausted, and the last shows the lock image on the remaining
    /// slots. With 4 unlocked slots and 3 offers, slots 0 to 2 show trades, slot 3 shows the
    /// exhausted label, and slots 4 and 5 are locked.
    /// </summary>
    public void DisplayTrades()
    {
        int i = 0;
        for (; i < GM.player.bazaar.tradeOptions.Count; i++)
        {
            // Stops at six slots or at the unlocked count, whichever comes first, even when more
            // trades are stored.
            if (i >= 6 || i >= GM.player.bazaar.CalcAvailableTrades(bazaarFeature)) { break; }

            tradeSlot[i].SetActive(true);
            CustomFunx.HideObject(tradeSlotLockImage[i].gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
            CustomFunx.HideObject(exhaustedStockLabel[i].gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
            tradeGiveSlot[i].AddItem(GM.player.bazaar.tradeOptions[i].itemGiven, true);
            tradeReceiveSlot[i].AddItem(GM.player.bazaar.tradeOptions[i].itemReceived, false);
            bool enough = GM.player.CanAffordItem(GM.player.bazaar.tradeOptions[i].itemGiven, GM, 1d);

            // what if you don't have room for the received item?
            int matCt = GM.inventoryMgr.GetItemCountFromInventory(GM.player.bazaar.tradeOptions[i].itemReceived.id, ItemType.material);
            // The trade is also treated as unaffordable when every material slot is used and none
            // of the received item is held, so there is no stack to add it to.
            if (GM.inventoryMgr.invMaterialSize <= GM.player.inv.materials.Count && matCt == 0)
            {
                enough = false;
            }

            if (!enough)
            {
                makeTradeButton[i].interactable = false;
                tradeGiveSlot[i].CannotAfford();
            }
            else
            {
                makeTradeButton[i].interactable = true;
            }

            // Reset buttons depend only on the shared reset count, not on the individual trade.
            if (GM.player.bazaar.tradeResets > 0)
            {
                resetTradeButton[i].interactable = true;
            }
            else
            {
                resetTradeButton[i].interactable = false;
            }
        }

        // unlocked slots without a trade on offer
        for (; i < GM.player.bazaar.CalcAvailableTrades(bazaarFeature) && i < 6; i++)
        {
            tradeSlot[i].SetActive(false);
            CustomFunx.HideObject(tradeSlotLockImage[i].gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
            CustomFunx.ShowObject(exhaustedStockLabel[i].gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
        }

        // locked slots
        for (; i < 6; i++)
        {
            tradeSlot[i].SetActive(false);
            CustomFunx.ShowObject(tradeSlotLockImage[i].gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
            CustomFunx.HideObject(exhaustedStockLabel[i].gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
        }
    }

    /// <summary>
    /// Turns qty units into ooze and XP. Ooze is the per-unit value times qty, and XP is qty ×
    /// level × 2, so 10 units of a level-5 item give 100. With auto set, ooze is halved, XP is
    /// quartered, and the inventory is left untouched here.
    /// </summary>
    public void DisposeItem(int id, int qty, bool auto = false)
    {
        // Metrics and quest progress are recorded for manual and auto disposals alike.
        GM.player.inv.GetItemMetrics(id).UpdateMetric(MetricType.disposed, qty);
        GM.player.quester.ApplyQuestProgress(QuestType.disposal, qty);
        double resGain = DetermineOozeDisposalAmount(new Item(id, qty).GetData()) * qty;
        double xpGain = qty * new Item(id, qty).GetData().level * 2;
        if (auto)
        {
            resGain *= 0.5;
            xpGain *= 0.25;
        }
        GM.player.GainResource(GM.player.bazaar.selectedOozeType, resGain, GM, false, true);
        if (!auto) { GM.inventoryMgr.DestroyMaterial(id, qty, Feature.bazaar); }
        if (GainBazaarXP(xpGain))
        {
            UpdateUpgradePoints();
        }
        UpdateFeatureXpBar();

        // Auto disposals leave the selection and grid alone and only refresh the ooze options.
        if (bazaarMode == BazaarMode.dispose)
        {
            if (!auto)
            {
                CancelButton();
                DisplayInventoryForDisposal();
            }
            ShowAvailableOozes();
        }
    }

    /// <summary>
    /// Re-reads the held count because the grid can be out of date. With none held it resets the
    /// panel; otherwise it clamps the chosen quantity to what is owned before disposing.
    /// </summary>
    public void DisposeItemBtnPressed()
    {
        var amount = GM.inventoryMgr.GetItemCountFromInventory(selectedDisposalItemSlot.data.id, ItemType.material);
        if (amount == 0)
        {
            quantitySelectedForDisposal = 0;
            GM.PopUpMessage("You don't own any of that item to dispose!");

            DisplayInventoryForDisposal();
            CancelButton();
            return;
        }
        if (amount < quantitySelectedForDisposal) 
        { 
            quantitySelectedForDisposal = amount; 
        } // disposes of as many as is owned

        DisposeItem(selectedDisposalItemSlot.data.id, quantitySelectedForDisposal);

        GM.PopUpMessage("You disposed of " + quantitySelectedForDisposal.ToString() + " " + selectedDisposalItemSlot.data.name + " for " + DisplayConversions.Production(selectedItemTotalDisposalOoze));
    }

    /// <summary>
    /// Hint 46 is shown once and then marked completed.
    /// </summary>
    public void EnterDatabaseMode()
    {
        bazaarMode = BazaarMode.database;
        ChangeDatabasePage(0);

        Hint hint = GM.player.GetHint(46);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "On the database screen, every material in the game has an entry, but you can only see info on items you've found.  Click one to see more details.", "Choose\nOne");
            hint.CompleteHint();
        }
    }

    /// <summary>
    /// Sets the mode before CancelButton so that the disposal branch runs and clears any previous
    /// selection.
    /// </summary>
    public void EnterDisposalMode()
    {
        bazaarMode = BazaarMode.dispose;
        ChangeDisposalPage(0);
        CancelButton();
        ShowAvailableOozes();
    }
    public void EnterEmblemMode()
    {
        bazaarMode = BazaarMode.emblem;
        DisplayEmblemExchanges();
    }

    /// <summary>
    /// The restock text is set once here; Update rewrites it each tick while this mode stays open.
    /// </summary>
    public void EnterPurchaseMode()
    {
        bazaarMode = BazaarMode.purchase;
        UpdateStoreStock();

        CancelButton();
        storeRestockText.text = "Stock refreshes in " + DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.stockResetTimer);
    }

    public void EnterTradeMode()
    {
        bazaarMode = BazaarMode.trade;
        DisplayTrades();
        UpdateTradeTimers();
    }

    public void EnterUpgradeMode()
    {
        bazaarMode = BazaarMode.upgrades;
        UpdateUpgradesBox();
        UpdateUpgradePointPurchaseBox();
        UpdateBonusOverlayText();
    }

    /// <summary>
    /// Above level 15 the XP is scaled by 0.95^level. At level 16 that factor is about 0.44, so 50
    /// XP becomes about 22. The feature's GainXP result is returned, and callers recount upgrade
    /// points when it is true.
    /// </summary>
    public bool GainBazaarXP(double amount)
    {
        if (bazaarFeature.level > 15)
        {
            amount *= Math.Pow(0.95, bazaarFeature.level);
        }

        return bazaarFeature.GainXP(amount, GM);
    }

    /// <summary>
    /// Credit fee for an exchange: ceil(500 / upgrade value 3 × 1.5^tier), with the 1.5^tier part
    /// doubled for trading down. Tier index 2 with upgrade value 1 costs ceil(500 × 2.25) = 1125 up
    /// and 2250 down. A higher upgrade value lowers the fee.
    /// </summary>
    public double GetEmblemExchangeCost(Rarity targetRarity, bool tradeUpwards)
    {
        double rarPow = Math.Pow(1.5, Convert.ToInt16(targetRarity));
        if (!tradeUpwards) { rarPow *= 2; } // penalty for downwards

        return (Math.Ceiling(500 / GM.player.bazaar.GetUpgradeValue(3) * rarPow));
    }

    public void HideDbEntry()
    {
        CustomFunx.HideObject(itemEntryContainer.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Only the given item's affordability is checked here; DisplayTrades disables the button when
    /// the received item has nowhere to go. On success it grants a flat 50 bazaar XP, passes the
    /// given quantity to AwardCredits, and generates a new trade for the same slot.
    /// </summary>
    public void MakeTrade(int whichTrade)
    {
        TradeOption trade = GM.player.bazaar.tradeOptions[whichTrade];
        if (GM.player.CanAffordItem(trade.itemGiven, GM, 1d))
        {
            GM.cheevMgr.CheckCheevProgress(5240, 1);
            GM.player.quester.ApplyQuestProgress(QuestType.trade, 1);
            GM.inventoryMgr.DestroyMaterial(trade.itemGiven.id, trade.itemGiven.quantity, Feature.bazaar);
            GM.inventoryMgr.GainItem(trade.itemReceived, false, Feature.bazaar);
            GM.player.inv.GetItemMetrics(trade.itemReceived.id).UpdateMetric(MetricType.traded, trade.itemReceived.quantity);
            GainBazaarXP(50);
            UpdateFeatureXpBar();
            AwardCredits(trade.itemGiven.quantity);
            GM.player.bazaar.GenerateNewTrade(GM, whichTrade, false, true);
            GM.PopUpMessage("Trade completed!");
        }
        else
        {
            GM.PopUpBox("You cannot afford that trade!", "Try a different one, failsauce!", 1, Feature.bazaar);
            return;
        }   
    }

    /// <summary>
    /// Maps a button's string argument to a mode. Unrecognised strings do nothing.
    /// </summary>
    public void NavButtonPress(string whichButton)
    {

        if (whichButton == "purchase")
        {
            ChangeMode(BazaarMode.purchase);
        }
        else if (whichButton == "disposal")
        {
            ChangeMode(BazaarMode.dispose);
        }
        else if (whichButton == "trade")
        {
            ChangeMode(BazaarMode.trade);
        }
        else if (whichButton == "emblems")
        {
            ChangeMode(BazaarMode.emblem);
        }
        else if (whichButton == "database")
        {
            ChangeMode(BazaarMode.database);
        }
        else if (whichButton == "upgrades")
        {
            ChangeMode(BazaarMode.upgrades);
        }
    }

    /// <summary>
    /// Recomputes the cost first. The true result of UpdateTotalPurchaseCost (affordable, room
    /// available, quantity above zero) gates the whole purchase. Credits are quantity × item level
    /// and XP is twice that, while the bought metric rises by 1 per purchase rather than per unit.
    /// </summary>
    public void PurchaseItem()
    {
        if (UpdateTotalPurchaseCost())
        {
            Item newItem = new Item(selectedPurchaseItemSlot.data.id, quantitySelectedForPurchase);
            GM.inventoryMgr.GainItem(newItem, false, Feature.bazaar);
            GM.player.inv.GetItemMetrics(newItem.id).UpdateMetric(MetricType.bought, 1);
            // Spends the discounted total stored by UpdateTotalPurchaseCost.
            GM.player.SpendResource(selectedPurchaseItemSlot.data.resourceCostType, selectedItemTotalPurchaseCost);
            AwardCredits(quantitySelectedForPurchase * selectedPurchaseItemSlot.data.level);

            if (GainBazaarXP(quantitySelectedForPurchase * selectedPurchaseItemSlot.data.level * 2))
            {
                UpdateUpgradePoints();
            }

            UpdateFeatureXpBar();

            // The stock entry is removed when its whole quantity is bought and reduced in place
            // otherwise.
            ItemStock itemBought = GM.player.bazaar.GetItemStock(newItem.id, selectedPurchaseItemSlot.itemQty);
            if (itemBought.quantity == quantitySelectedForPurchase)
            {
                GM.player.bazaar.itemStock.Remove(itemBought);
            }
            else
            {
                itemBought.quantity -= quantitySelectedForPurchase;
            }

            CancelButton();
            UpdateStoreStock();
            selectedPurchaseGridSlot.DeselectItem();
            GM.PopUpMessage("You bought " + quantitySelectedForPurchase.ToString() + " " + selectedPurchaseItemSlot.data.name + "!");

            GM.player.quester.ApplyQuestProgress(QuestType.marketplacePurchase, quantitySelectedForPurchase);
        }
    }

    /// <summary>
    /// Uses one shared trade reset to regenerate the trade in this slot. With no resets left, the
    /// press is ignored.
    /// </summary>
    public void ResetTrade(int which)
    {
        if (GM.player.bazaar.tradeResets > 0)
        {
            GM.player.bazaar.GenerateNewTrade(GM, which);
            GM.player.bazaar.tradeResets--;
            GM.PopUpMessage("Trade Reset!");
        }
    }

    /// <summary>
    /// Handles a click on a grid slot. The old highlight is cleared only when a different slot is
    /// chosen. Purchase mode copies the slot into the detail view, computes inventory room, and
    /// starts at quantity 1, or at 0 with the buy button disabled when nothing fits. Dispose mode
    /// starts at 1 unless keepQty keeps the amount already typed.
    /// </summary>
    public void SelectItem(StoreSellSlot slot, bool keepQty = false)
    {
        switch (bazaarMode)
        {
            case BazaarMode.purchase:
                if (selectedPurchaseGridSlot != null)
                {
                    if (selectedPurchaseGridSlot != slot)
                    {                      
                        selectedPurchaseGridSlot.DeselectItem();
                        selectedPurchaseGridSlot = slot; 
                    }
                }
                else
                {
                    selectedPurchaseGridSlot = slot;
                }

                selectedPurchaseItemSlot.gameObject.SetActive(true);
                purchaseItemAmountInput.gameObject.SetActive(true);
                totalCostContainer.gameObject.SetActive(true);

                selectedPurchaseItemSlot.CopySlot(slot);
                CalculateInventorySpaceAvailable(selectedPurchaseItemSlot.data.id);
                inventorySpaceLeftText.text = "Your inventory has:\n" + currentEmptyInvSlots.ToString() + " empty slots\n" + currentlyHeldAmount.ToString() + " of these\nSpace for " + DisplayConversions.Display_KMBT(howMuchRoomForNewItems) + " more";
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
            case BazaarMode.dispose:
                if (selectedDisposalGridSlot != null)
                {
                    if (selectedDisposalGridSlot != slot)
                    {
                        selectedDisposalGridSlot.DeselectItem();
                        selectedDisposalGridSlot = slot;
                    }
                }
                else
                {
                    selectedDisposalGridSlot = slot;
                }

                selectedDisposalItemSlot.gameObject.SetActive(true);
                disposalItemAmountInput.gameObject.SetActive(true);
                totalAwardedContainer.gameObject.SetActive(true);

                selectedDisposalItemSlot.CopySlot(slot);
                disposeItemButton.interactable = true;
                if (!keepQty)
                {
                    quantitySelectedForDisposal = 1;
                    disposalItemAmountInput.SetTextWithoutNotify("1");
                }
                UpdateDisposalValueTotalAmount();
                break;
        }
    }

    /// <summary>
    /// Ooze choices unlock with bazaar level. Below level 3 the whole selector is hidden; at 3 it
    /// appears with option 1, and options 2 to 5 unlock at levels 5, 8, 12 and 20. Option 0 is
    /// never toggled here.
    /// </summary>
    public void ShowAvailableOozes()
    {
        if (bazaarFeature.level < 3)
        {
            oozeSelectionContainer.gameObject.SetActive(false);
            return;
        }
        oozeSelectionContainer.gameObject.SetActive(true);

        if (bazaarFeature.level >= 3)
        {
            oozeSelectionOptions[1].gameObject.SetActive(true);
        }
        else
        {
            oozeSelectionOptions[1].gameObject.SetActive(false);
        }

        if (bazaarFeature.level >= 5)
        {
            oozeSelectionOptions[2].gameObject.SetActive(true);
        }
        else
        {
            oozeSelectionOptions[2].gameObject.SetActive(false);
        }

        if (bazaarFeature.level >= 8)
        {
            oozeSelectionOptions[3].gameObject.SetActive(true);
        }
        else
        {
            oozeSelectionOptions[3].gameObject.SetActive(false);
        }

        if (bazaarFeature.level >= 12)
        {
            oozeSelectionOptions[4].gameObject.SetActive(true);
        }
        else
        {
            oozeSelectionOptions[4].gameObject.SetActive(false);
        }

        if (bazaarFeature.level >= 20)
        {
            oozeSelectionOptions[5].gameObject.SetActive(true);
        }
        else
        {
            oozeSelectionOptions[5].gameObject.SetActive(false);
        }
    }

    public void ShowConfirmation(string confText)
    {
        GM.TabSwitcher(confirmationPanel, true);
        confirmationText.text = confText;
    }

    /// <summary>
    /// Fills the database entry popup. Name, image and description stay as question marks until at
    /// least one unit has ever been acquired, and the gained and consumed counts come from the
    /// item's metrics. The auto-dispose box appears only when a specific purchase is owned and the
    /// item's type is not weird.
    /// </summary>
    public void ShowDbEntry(ItemData data, ItemMetrics itemMetrics)
    {
        int matCount = itemMetrics.TotalAcquired(ItemType.material);
        selectedItemMetrics = itemMetrics;

        if (GM.player.GetPurchase(259).purchased > 0 && data.type != ItemType.weird)
        {
            autoDisposalBox.gameObject.SetActive(true);
            UpdateAutoDisposeToggle();
        }
        else
        {
            autoDisposalBox.gameObject.SetActive(false);
        }

        CustomFunx.ShowObject(itemEntryContainer.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        if (matCount > 0)
        {
            itemNameText.text = data.name;
        }
        else
        {
            itemNameText.text = "??????";
        }

        if (matCount > 0)
        {
            itemImage.sprite = data.image;
        }
        else
        {
            itemImage.sprite = questionMark;
        }

        if (matCount > 0)
        {
            itemDescText.text = data.desc;
        }
        else
        {
            itemDescText.text = "??????";
        }

        gainedFromText[0].text = matCount.ToString("n0");
        gainedFromText[1].text = itemMetrics.GetMetricValue(MetricType.gainCombat).ToString("n0");
        gainedFromText[2].text = itemMetrics.GetMetricValue(MetricType.bought).ToString("n0");
        gainedFromText[3].text = itemMetrics.GetMetricValue(MetricType.traded).ToString("n0");
        gainedFromText[4].text = itemMetrics.GetMetricValue(MetricType.gainOther).ToString("n0");

        consumedByText[0].text = itemMetrics.TotalConsumed(ItemType.material).ToString("n0");
        consumedByText[1].text = itemMetrics.GetMetricValue(MetricType.spent).ToString("n0");
        consumedByText[2].text = itemMetrics.GetMetricValue(MetricType.disposed).ToString("n0");

        if (matCount > 0)
        {
            Item matChecker = GM.inventoryMgr.GetSpecificItemFromInventory(data.id, data.type);
            if (matChecker == null)
            {
                amountInInventoryText.text = "0";
            }
            else
            {
                amountInInventoryText.text = matChecker.quantity.ToString("n0");
            }
        }
        else 
        {
            amountInInventoryText.text = "0";
        }

        // Each list collects unlocked maps of one category where the item can be obtained, from
        // three sources: the map's material drops, the drop tables of its regular enemies, and the
        // drop tables of its rare enemies, whose drop entries hold enemy ids. AddMapToList keeps
        // one entry per map level.
        List<MapData> dampenedImagesList = new List<MapData>();
        List<MapData> dungeonImagesList = new List<MapData>();
        List<MapData> secretImageList = new List<MapData>();
        List<MapData> tunnelImagesList = new List<MapData>();
        List<MapData> infinityImagesList = new List<MapData>();
        foreach (var map in GM.player.maps.overworlds)
        {
            if (!map.unlocked) { continue; }
            // GetData is called before map.data is read, and maps still without data are skipped.
            map.GetData();
            if (map.data == null) { continue; }
            foreach (var drop in map.GetMatDropTable().drops)
            {
                if (drop.itemID == data.id)
                {
                    AddMapToList(map.data, dampenedImagesList);
                }
            }
            foreach (var enemy in map.data.enemiesEncountered)
            {
                if (EnemyDB.GetEnemyData(enemy).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, dampenedImagesList);
                }
            }
            foreach (var drop in map.data.rareEnemies.drops)
            {
                if (EnemyDB.GetEnemyData(drop.itemID).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, dampenedImagesList);
                }
            }
        }
        foreach (var map in GM.player.maps.dungeons)
        {
            if (!map.unlocked) { continue; }
            map.GetData();
            if (map.data == null) { continue; }
            foreach (var drop in map.GetMatDropTable().drops)
            {
                if (drop.itemID == data.id)
                {
                    AddMapToList(map.data, dungeonImagesList);
                }
            }
            foreach (var enemy in map.data.enemiesEncountered)
            {
                if (EnemyDB.GetEnemyData(enemy).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, dungeonImagesList);
                }
            }
            foreach (var drop in map.data.rareEnemies.drops)
            {
                if (EnemyDB.GetEnemyData(drop.itemID).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, dungeonImagesList);
                }
            }
        }
        foreach (var map in GM.player.maps.secret)
        {
            if (!map.unlocked) { continue; }
            map.GetData();
            if (map.data == null) { continue; }
            foreach (var drop in map.GetMatDropTable().drops)
            {
                if (drop.itemID == data.id)
                {
                    AddMapToList(map.data, secretImageList);
                }
            }
            foreach (var enemy in map.data.enemiesEncountered)
            {
                if (EnemyDB.GetEnemyData(enemy).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, secretImageList);
                }
            }
            foreach (var drop in map.data.rareEnemies.drops)
            {
                if (EnemyDB.GetEnemyData(drop.itemID).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, secretImageList);
                }
            }
        }
        foreach (var map in GM.player.maps.tunnels)
        {
            if (!map.unlocked) { continue; }
            map.GetData();
            if (map.data == null) { continue; }
            foreach (var drop in map.GetMatDropTable().drops)
            {
                if (drop.itemID == data.id)
                {
                    AddMapToList(map.data, tunnelImagesList);
                }
            }
            foreach (var enemy in map.data.enemiesEncountered)
            {
                if (EnemyDB.GetEnemyData(enemy).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, tunnelImagesList);
                }
            }
            foreach (var drop in map.data.rareEnemies.drops)
            {
                if (EnemyDB.GetEnemyData(drop.itemID).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, tunnelImagesList);
                }
            }
        }
        foreach (var map in GM.player.maps.infinity)
        {
            if (!map.unlocked) { continue; }
            map.GetData();
            if (map.data == null) { continue; }
            foreach (var drop in map.GetMatDropTable().drops)
            {
                if (drop.itemID == data.id)
                {
                    AddMapToList(map.data, infinityImagesList);
                }
            }
            foreach (var enemy in map.data.enemiesEncountered)
            {
                if (EnemyDB.GetEnemyData(enemy).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, infinityImagesList);
                }
            }
            foreach (var drop in map.data.rareEnemies.drops)
            {
                if (EnemyDB.GetEnemyData(drop.itemID).dropTable.HasSpecificDrop(data.id))
                {
                    AddMapToList(map.data, infinityImagesList);
                }
            }
        }

        // Each tooltip starts with a header and adds a newline only before the second and later
        // entries. A header left unchanged means no matches, so it is replaced with a not-found
        // message. Tooltips are keyed by the category image's GameObject name.
        string findInText = "";

        findInText = "Found in these unlocked overworlds:\n";
        foreach (var map in dampenedImagesList)
        {
            if (findInText != "Found in these unlocked overworlds:\n") { findInText += "\n"; }
            findInText += map.mapLevel + " - " + map.mapName;
        }
        if (findInText == "Found in these unlocked overworlds:\n")
        {
            findInText = "Not found in any unlocked overworlds";
        }
        GM.tooltipPopup.tooltips[foundInMapImage[0].name] = findInText;

        findInText = "Found in these unlocked dungeons:\n";
        foreach (var map in dungeonImagesList)
        {
            if (findInText != "Found in these unlocked dungeons:\n") { findInText += "\n"; }
            findInText += map.mapLevel + " - " + map.mapName;
        }
        if (findInText == "Found in these unlocked dungeons:\n")
        {
            findInText = "Not found in any unlocked dungeons";
        }
        GM.tooltipPopup.tooltips[foundInMapImage[1].name] = findInText;

        findInText = "Found in these unlocked secret areas:\n";
        foreach (var map in secretImageList)
        {
            if (findInText != "Found in these unlocked secret areas:\n") { findInText += "\n"; }
            findInText += map.mapLevel + " - " + map.mapName;
        }
        if (findInText == "Found in these unlocked secret areas:\n")
        {
            findInText = "Not found in any unlocked secret areas";
        }
        GM.tooltipPopup.tooltips[foundInMapImage[2].name] = findInText;

        findInText = "Found in these unlocked tunnels:\n";
        foreach (var map in tunnelImagesList)
        {
            if (findInText != "Found in these unlocked tunnels:\n") { findInText += "\n"; }
            findInText += map.mapLevel + " - " + map.mapName;
        }
        if (findInText == "Found in these unlocked tunnels:\n")
        {
            findInText = "Not found in any unlocked tunnels";
        }
        GM.tooltipPopup.tooltips[foundInMapImage[3].name] = findInText;

        findInText = "Found in these unlocked infinity portals:\n";
        foreach (var map in infinityImagesList)
        {
            if (findInText != "Found in these unlocked infinity portals:\n") { findInText += "\n"; }
            findInText += map.mapLevel + " - " + map.mapName;
        }
        if (findInText == "Found in these unlocked infinity portals:\n")
        {
            findInText = "Not found in any unlocked infinity portals";
        }
        GM.tooltipPopup.tooltips[foundInMapImage[4].name] = findInText;
    }

    /// <summary>
    /// The autoSalvage metric holds 0 for off, 1 for on, and 2 for on with keep1StackToggle set.
    /// The keep-stack path flips between 1 and 2 and leaves 0 alone. The main path turns 1 or 2
    /// into 0 and turns 0 into 1.
    /// </summary>
    public void ToggleAutoDispose(bool keepStack)
    {
        int currSetting = Convert.ToInt32(selectedItemMetrics.GetMetricValue(MetricType.autoSalvage));
        if (keepStack)
        {
            if (currSetting == 1) { currSetting = 2; }
            else if (currSetting == 2) { currSetting = 1; }
        }
        else
        {
            if (currSetting == 1 || currSetting == 2) { currSetting = 0; }
            else if (currSetting == 0) { currSetting = 1; }
        }

        selectedItemMetrics.SetMetricValue(MetricType.autoSalvage, currSetting);
        UpdateAutoDisposeToggle();
    }

    /// <summary>
    /// Flips whether upgrade and upgrade-point buys ask for confirmation. The flag lives on the
    /// player's bazaar data, so it persists with that data.
    /// </summary>
    public void ToggleConfirmation()
    {
        GM.player.bazaar.confirmPurchases = !GM.player.bazaar.confirmPurchases;
        UpdateConfirmationToggle();
    }

    /// <summary>
    /// Mirrors the autoSalvage value onto both toggles without raising their change events. The
    /// keep-stack toggle is hidden while auto disposal is off.
    /// </summary>
    public void UpdateAutoDisposeToggle()
    {
        switch (Convert.ToInt32(selectedItemMetrics.GetMetricValue(MetricType.autoSalvage)))
        {
            case (0):
                autoDisposeToggle.SetIsOnWithoutNotify(false);
                keep1StackToggle.gameObject.SetActive(false);
                keep1StackToggle.SetIsOnWithoutNotify(false);
                break;
            case (1):
                autoDisposeToggle.SetIsOnWithoutNotify(true);
                keep1StackToggle.gameObject.SetActive(true);
                keep1StackToggle.SetIsOnWithoutNotify(false);
                break;
            case (2):
                autoDisposeToggle.SetIsOnWithoutNotify(true);
                keep1StackToggle.gameObject.SetActive(true);
                keep1StackToggle.SetIsOnWithoutNotify(true);
                break;
        }
    }

    /// <summary>
    /// Rebuilds each cached multiplier as a global modifier times the matching upgrade value
    /// (indices 0, 1, 2, 3, 4 and 6). The result is then multiplied by the hero talent bonus, or by
    /// a marketplace building upgrade for restock and trade-reset speed. The discount uses the
    /// global modifier alone.
    /// </summary>
    public void UpdateBonuses()
    {
        var talentBonus = GM.player.TalentBonusRollUp(GM, GM.player.heroes, 3051);
        bazaarQuantity = GM.GetGlobalModValue(GlobalModTypes.bazaarPurchQuantity, true, ModType.mult) * GM.player.bazaar.GetUpgradeValue(0) * talentBonus;
        bazaarQuality = GM.GetGlobalModValue(GlobalModTypes.bazaarPurchQuality, true, ModType.mult) * GM.player.bazaar.GetUpgradeValue(1) * talentBonus;
        bazaarStoreRefresh = GM.GetGlobalModValue(GlobalModTypes.bazaarRestockSpeed, true, ModType.mult) * GM.player.bazaar.GetUpgradeValue(2) * (float)GM.marketplaceMgr.marketBuilding.GetUpgradeAmount(4);
        bazaarExchangeRate = GM.GetGlobalModValue(GlobalModTypes.bazaarExchangeRate, true, ModType.mult) * GM.player.bazaar.GetUpgradeValue(3) * talentBonus;
        bazaarTradeReset = GM.GetGlobalModValue(GlobalModTypes.bazaarTradeResetSpeed, true, ModType.mult) * GM.player.bazaar.GetUpgradeValue(4) * (float)GM.marketplaceMgr.marketBuilding.GetUpgradeAmount(4);
        bazaarDisposal = GM.GetGlobalModValue(GlobalModTypes.bazaarDisposal, true, ModType.mult) * GM.player.bazaar.GetUpgradeValue(6) * talentBonus;
        bazaarPurchaseDiscount = GM.GetGlobalModValue(GlobalModTypes.bazaarPurchDiscount, true, ModType.mult);
    }

    /// <summary>
    /// One line per upgrade, in a fixed order. The emblem line turns the up-row count ceil(L / 2) +
    /// 1 from DisplayEmblemExchanges into a Rarity name, and the last line is the material
    /// inventory capacity.
    /// </summary>
    public void UpdateBonusOverlayText()
    {
        bonusesText.text = DisplayConversions.Xmult(bazaarQuantity) + "\n"
            + DisplayConversions.Xmult(bazaarQuality) + "\n"
            + GM.player.bazaar.DetermineStoreSellItemCap(GM, bazaarFeature.level).ToString("n0") + "\n"
            + DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.CalculateStockResetTime(GM)) + "\n"
            + DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.ResetAllTradeTimer(GM, true)) + "\n"
            + DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.ResetSingleTradeTimer(GM, true)) + "\n"
            + DisplayConversions.Xmult(bazaarExchangeRate) + "\n"
            + ((Rarity)(Convert.ToInt16(Math.Ceiling(GM.player.bazaar.upgradeLevels[5] / 2f)) + 1)).ToString() + "\n"
            + DisplayConversions.Xmult(bazaarDisposal) + "\n"
            + GM.inventoryMgr.invMaterialSize.ToString();
    }

    public void UpdateConfirmationToggle()
    {
        confirmToggle.SetIsOnWithoutNotify(GM.player.bazaar.confirmPurchases);
    }

    /// <summary>
    /// The total is the slot's per-unit value times the chosen quantity. Later oozes yield much
    /// smaller amounts per item, so they are shown with more decimals: KMBT formatting for the
    /// first ooze and four decimals for the sixth.
    /// </summary>
    public void UpdateDisposalValueTotalAmount()
    {
        selectedItemTotalDisposalOoze = selectedDisposalItemSlot.cost * quantitySelectedForDisposal;

        switch (GM.player.bazaar.selectedOozeType)
        {
            case ResourceType.ooze:
                disposalTotalCreditText.text = DisplayConversions.Display_KMBT(selectedItemTotalDisposalOoze);
                break;
            case ResourceType.ooze2:
            case ResourceType.ooze3:
                disposalTotalCreditText.text = selectedItemTotalDisposalOoze.ToString("n2");
                break;
            case ResourceType.ooze4:
            case ResourceType.ooze5:
                disposalTotalCreditText.text = selectedItemTotalDisposalOoze.ToString("n3");
                break;
            default:
                disposalTotalCreditText.text = selectedItemTotalDisposalOoze.ToString("n4");
                break;
        }
    }

    public void UpdateFeatureXpBar()
    {
        bazaarXpBar.value = bazaarFeature.GetXpPercentage();
        bazaarXpText.text = bazaarFeature.GetXpString();
        bazaarLevelText.text = bazaarFeature.level.ToString("n0");
    }

    /// <summary>
    /// Fills the 18 store slots of the current page from the stock list, with each price divided by
    /// bazaarPurchaseDiscount. Slots whose index reaches the item cap are hidden. With a cap of 30,
    /// page 1 covers indices 18 to 35, so slots 0 to 11 stay visible and the last six are hidden.
    /// </summary>
    public void UpdateStoreStock()
    {
        int storeSellCap = GM.player.bazaar.DetermineStoreSellItemCap(GM, bazaarFeature.level);
        int countUp = purchasePage * 18;

        for (int i = 0; i < 18; i++)
        {
            if (i < GM.player.bazaar.itemStock.Count && countUp < GM.player.bazaar.itemStock.Count)
            {
                ItemStock thisStock = GM.player.bazaar.itemStock[countUp];
                ItemData newData = new ItemData(thisStock.itemID);
                storeSellSlots[i].LoadItem(newData, thisStock.quantity, thisStock.cost / bazaarPurchaseDiscount, newData.resourceCostType);
            }
            else
            {
                storeSellSlots[i].ShowEmpty();
            }

            if (countUp >= storeSellCap)
            {
                storeSellSlots[i].gameObject.SetActive(false);
            }
            countUp++;

        }
    }

    /// <summary>
    /// Computes the full price, then, when the discount is above 1, the discounted price. The
    /// discounted price replaces both the stored total and the affordability result from the cost
    /// boxes. Zero room or a typed quantity of zero blocks buying whatever the price. The return
    /// value is what PurchaseItem relies on.
    /// </summary>
    public bool UpdateTotalPurchaseCost()
    {
        selectedItemTotalPurchaseCost = selectedPurchaseItemSlot.cost * quantitySelectedForPurchase;
        Resource totalCost = new Resource(selectedPurchaseItemSlot.data.resourceCostType,selectedItemTotalPurchaseCost);
        bool enough = totalCostResourceBox.AddResourceCost(totalCost);
        if (bazaarPurchaseDiscount > 1f)
        {
            discountCostContainer.gameObject.SetActive(true);
            selectedItemTotalPurchaseCost /= bazaarPurchaseDiscount;
            Resource discountedCost = new Resource(selectedPurchaseItemSlot.data.resourceCostType, selectedItemTotalPurchaseCost);
            enough = afterDiscCostResourceBox.AddResourceCost(discountedCost);
        }
        else 
        {
            discountCostContainer.gameObject.SetActive(false);
        }

        if (howMuchRoomForNewItems == 0) { enough = false; }
        else if (Double.Parse(purchaseItemAmountInput.text) == 0) { enough = false; }

        if (enough)
        { purchaseItemButton.interactable = true; }
        else { purchaseItemButton.interactable = false; }

        return enough;
    }

    /// <summary>
    /// Timers are shown divided by workerEffect, so 600 remaining with an effect of 1.5 displays as
    /// 400.
    /// </summary>
    public void UpdateTradeTimers()
    {
        availableTradeResetsText.text = GM.player.bazaar.tradeResets.ToString("n0");
        nextTradeResetTimeText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.tradeResetTimer / workerEffect);
        allTradeResetTimeLeftText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.tradeResetAllTimer / workerEffect);
    }

    /// <summary>
    /// Pads the upgrade levels to eight entries, then enables each button whose point cost fits the
    /// available points. Each label shows the current value and then the next value. Upgrades 5 and
    /// 7 have caps of 18 and 20; at the cap the button is disabled and the cost shows a dash,
    /// overriding the enable step above.
    /// </summary>
    public void UpdateUpgradesBox()
    {
        int availablePoints = GM.player.bazaar.CalculateAvailableUpgradePoints(GM, bazaarFeature);

        while (GM.player.bazaar.upgradeLevels.Count < 8)
        {
            GM.player.bazaar.upgradeLevels.Add(0);
        }

        for (int i = 0; i < 8; i++)
        {
            int cost = CalculateUpgradesUpgradePointCost(GM.player.bazaar.upgradeLevels[i]);
            upgradeCostText[i].text = cost.ToString("n0");
            if (cost > availablePoints)
            {
                upgradeButtons[i].interactable = false;
            }
            else
            {
                upgradeButtons[i].interactable = true;
            }
        }

        upgradeBonusText[0].text = DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(0)) + " -> " + DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(0, true));
        upgradeBonusText[1].text = DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(1)) + " -> " + DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(1, true));
        upgradeBonusText[2].text = DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.CalculateStockResetTime(GM)) + " -> " + DisplayConversions.FormatTime_D_H_M_S(GM.player.bazaar.CalculateStockResetTime(GM, true));
        upgradeBonusText[3].text = DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(3)) + " -> " + DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(3, true));
        upgradeBonusText[4].text = DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(4)) + " -> " + DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(4, true));

        var one = GM.player.bazaar.GetUpgradeValue(5);
        var two = GM.player.bazaar.GetUpgradeValue(5, true);

        if (one >= 18)
        {
            upgradeBonusText[5].text = "18 (MAX)";
            upgradeButtons[5].interactable = false;
            upgradeCostText[5].text = "-";
        }
        else
        {
            upgradeBonusText[5].text = one.ToString() + " -> " + two.ToString();
        }
        upgradeBonusText[6].text = DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(6)) + " -> " + DisplayConversions.Xmult(GM.player.bazaar.GetUpgradeValue(6, true));
        if (GM.player.bazaar.GetUpgradeValue(7) >= 20)
        {
            upgradeBonusText[7].text = "20 (MAX)";
            upgradeButtons[7].interactable = false;
            upgradeCostText[7].text = "-";
        }
        else
        {
            upgradeBonusText[7].text = "+" + GM.player.bazaar.GetUpgradeValue(7).ToString() + " -> +" + GM.player.bazaar.GetUpgradeValue(7, true).ToString();
        }
    }

    /// <summary>
    /// Each cost box shows the next price of one upgrade-point option. CalculateUpgradePointCost
    /// pads the purchase-count list as needed.
    /// </summary>
    public void UpdateUpgradePointPurchaseBox()
    {
        for (int i = 0; i < upgPointCostBoxes.Length; i++)
        {
            var cost = CalculateUpgradePointCost(i);
            var resType = GM.player.bazaar.GetUpgPointResTypeCost(i);

            upgPointCostBoxes[i].AddResourceCost(new Resource(resType, cost));
        }
    }

    /// <summary>
    /// Clears the feature's alert 0 once no points remain; nothing here raises that alert.
    /// </summary>
    public void UpdateUpgradePoints()
    {
        upgradePoints = GM.player.bazaar.CalculateAvailableUpgradePoints(GM, bazaarFeature);

        if (upgradePoints <= 0)
        {
            bazaarFeature.ClearAlert(0);
        }
    }

    /// <summary>
    /// Passes code 0, so ChangeQuantityButton only parses and clamps the typed value. Other modes
    /// ignore the call.
    /// </summary>
    public void ValidateAmountEntered()
    {
        switch (bazaarMode)
        {
            case (BazaarMode.dispose):
            case (BazaarMode.purchase):
                ChangeQuantityButton(0);
                break;
        }
    }
}
