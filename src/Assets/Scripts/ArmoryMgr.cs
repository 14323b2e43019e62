/*
 * Runs the armorer shop screen, which has three panels: buying from a rotating stock, selling
 * inventory equipment for a randomly rolled resource, and moving equipment into storage.
 * FixedUpdate accumulates game-speed-scaled time and Update turns it into stock-reset countdown
 * ticks on the player's armorer. ActivateTab must run when the tab opens: it sets page limits and
 * the sell and cost bonuses, then redraws every panel. Each Enter*Mode method hides the previous
 * panel before showing its own. The paging methods wrap around and then redraw their slot grids
 * from the player's equipment lists.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
	
public class ArmoryMgr : MonoBehaviour
{
    /// <summary>
    /// Multiplier applied to sell offer amounts when they are shown or paid out. It is refreshed
    /// from the global mods in ActivateTab.
    /// </summary>
    public double armorySellValueBonus = 1;
    /// <summary>
    /// Divisor on an item's value to get its purchase price, so 1 means full price. It is refreshed
    /// from the global mods in ActivateTab.
    /// </summary>
    public double armoryCostReduxBonus = 1;

    /// <summary>
    /// Length of one stock-timer tick, before scaling by game speed.
    /// </summary>
    public float tickPeriod = 1f;

    public GameManager GM;
    public GameFeature armoryFeature;
    public Transform DEBUGbutton;
    public ArmoryMode armoryMode;
    public Slider armoryFeatureSlider;
    public TMP_Text armoryXpText;
    public TMP_Text armoryLevelText;

    public TMP_Text armoryChat;
    public TMP_Text stockRefreshText;

    public Transform purchasePanel;
    public Transform storagePanel;
    public Transform sellPanel;

    [Header("Purchase Screen")]
    public Transform sellSlotBox;
    public StoreSellSlot[] armorySlots;
    public StoreSellSlot selectedSlot;
    public Button purchaseButton;
    public TMP_Text inventoryText;
    public CostBoxSimple purchaseCostBox;
    public int maxStockAmount;
    public Transform nextPageButton;
    public Transform prevPageButton;
    public TMP_Text pageText;
    /// <summary>
    /// Zero-based page of the purchase grid. Being NonSerialized, it always starts at 0 and is
    /// never set from the inspector.
    /// </summary>
    [NonSerialized] public int curSellPage;
    /// <summary>
    /// Highest zero-based purchase page, computed in ActivateTab from maxStockAmount.
    /// </summary>
    public int maxSellPage;

    [Header("Storage Screen")]
    public Transform storageBoxContainer;
    public InventorySlot[] storageDisplayBoxes;
    public Transform storageInfoTipImage;
    public Transform equipmentDisplayContainer;
    public InventorySlot[] equipmentDisplayBoxes;
    public Transform InventoryInfoTipImage;
    public TMP_Text storagePageText;
    public TMP_Text inventoryPageText;
    public Transform storagePagePrev;
    public Transform storagePageNext;
    public Transform inventoryPagePrev;
    public Transform inventoryPageNext;
    [NonSerialized] public int curStoragePage;
    [NonSerialized] public int curInvPage;

    [Header("Sell Screen")]
    public Transform equipmentSellContainer;
    public InventorySlot[] equipmentSellBoxes;
    public Transform sellPagePrev;
    public Transform sellPageNext;
    public TMP_Text sellPageText;
    public InventorySlot selectedSellBox;
    public Transform offerBox;
    public InventorySlot offerShownSellBox;
    public Image sellResourceImage;
    public TMP_Text sellResourceText;
    [SerializeField] private Button sellAllButton;
    [SerializeField] private Transform confirmPanel;
    [NonSerialized] public int curEquipSellPage;

    /// <summary>
    /// Game-speed-scaled time gathered in FixedUpdate since the last tick that Update consumed.
    /// </summary>
    public float tickTime;

    public void DEBUGrefreshStock()
    {
        GM.player.armorer.ResetStoreStock(GM);
    }

    void Awake()
    {
        // Slot arrays come from the children in hierarchy order, so that order decides which slot
        // shows which list index.
        armorySlots = sellSlotBox.GetComponentsInChildren<StoreSellSlot>();
        storageDisplayBoxes = storageBoxContainer.GetComponentsInChildren<InventorySlot>();
        equipmentDisplayBoxes = equipmentDisplayContainer.GetComponentsInChildren<InventorySlot>();
        equipmentSellBoxes = equipmentSellContainer.GetComponentsInChildren<InventorySlot>();

        // Duration 0 hides all three panels at once, so none is visible until an Enter*Mode call
        // shows it.
        CustomFunx.HideObject(purchasePanel.gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
        CustomFunx.HideObject(sellPanel.gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
        CustomFunx.HideObject(storagePanel.gameObject, 0, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    void FixedUpdate()
    {
        // Time only accumulates while the game runs and the armory is unlocked, so the stock timer
        // pauses otherwise.
        if (GM.gameIsRunning == false)
        {
            return;
        }

        if (armoryFeature.unlocked == false)
        {
            return;
        }

        // Scaling by gameSpeed makes the stock timer run faster at higher game speeds.
        float num = Time.fixedDeltaTime * GM.gameSpeed;

        tickTime += num;
    }

    void Update()
    {
        // The threshold is also scaled by gameSpeed, so a tick fires about once per tickPeriod of
        // unscaled fixed time. With gameSpeed 2 and tickPeriod 1, tickTime grows twice as fast and
        // must pass 2. The scaled total is then handed to the armorer as elapsed time.
        if (tickTime > (tickPeriod * GM.gameSpeed))
        {

            GM.player.armorer.DecrementStockResetTimer(GM, tickTime);
            // The countdown text is redrawn only while the marketplace tab is on screen, though
            // the timer itself always advances.
            if (GM.currentTab == GM.marketplaceGroup)
            {
                UpdateStockTime();
            }

            // Reset after each tick, so any overshoot past the threshold is dropped rather than
            // carried over.
            tickTime = 0f;
        }
    }

    public void SetupOnStartup()
    {
        // Must run before ActivateTab or FixedUpdate use armoryFeature.
        armoryFeature = GM.player.GetFeature(Feature.armory);
        purchaseButton.interactable = false;
        armoryChat.text = "Welcome to my shop.  I know it isn't much, but the more you buy from me, the more I\'ll be able acquire better equipment for you.";
        UpdateFeatureXpBar();
        // Talent bonus 1032 is summed over the heroes and passed to the armorer's stock-size
        // calculation.
        double mod = GM.player.TalentBonusRollUp(GM, GM.player.heroes, 1032);
        GM.player.armorer.GetMaxStockAmount(GM, mod);
    }

    public void ActivateTab()
    {
        // Highest purchase page index: with maxStockAmount 12 and 8 slots, floor(11/8) is 1,
        // giving two pages. When the stock fits on one page, the arrows are hidden.
        maxSellPage = Convert.ToInt32(Math.Floor((float)(maxStockAmount - 1) / (float)armorySlots.Length));
        if (maxSellPage == 0)
        {
            prevPageButton.gameObject.SetActive(false);
            nextPageButton.gameObject.SetActive(false);
        }
        else
        {
            prevPageButton.gameObject.SetActive(true);
            nextPageButton.gameObject.SetActive(true);
        }

        // The sell-all button only appears once purchase 256 has been bought at least once.
        if (GM.player.GetPurchase(256).purchased > 0)
        {
            sellAllButton.gameObject.SetActive(true);
        }
        else
        {
            sellAllButton.gameObject.SetActive(false);
        }

        // Bonuses are read before the pages are redrawn, so prices and offers shown below use
        // current values.
        armorySellValueBonus = GM.GetGlobalModValue(GlobalModTypes.armorerSellValue, true, ModType.mult);
        armoryCostReduxBonus = GM.GetGlobalModValue(GlobalModTypes.armorerCostRedux, true, ModType.mult);
        armoryFeature.ClearAlert(0);
        // Direction 0 keeps the current page and only redraws it.
        ChangePage(0);
        ChangeEquipmentPage(0);
        ChangeEquipmentSellPage(0);
        UpdateStockTime();
        UpdateFeatureXpBar();
        CancelItemToSell();
        if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
        {
            DEBUGbutton.gameObject.SetActive(true);
        }
        else
        {
            DEBUGbutton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the offer and clears the highlight on the chosen sell box, but leaves selectedSellBox
    /// set.
    /// </summary>
    public void CancelItemToSell()
    {
        offerBox.gameObject.SetActive(false);
        if (selectedSellBox != null)
        {
            selectedSellBox.DeselectItem();
        }
    }

    public void CancelSellAll()
    {
        CustomFunx.HideObject(confirmPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Pages the inventory grid on the storage screen and wraps at both ends. With invEquipSize 40
    /// and 20 boxes, maxPage is floor(39/20), which is 1, so there are two pages. With 41 it is 2,
    /// so there are three.
    /// </summary>
    public void ChangeEquipmentPage(int direction)
    {
        // The inner float cast makes the division fractional, so Math.Floor rounds it down.
        int maxPage = Convert.ToInt32(Math.Floor((float)((GM.inventoryMgr.invEquipSize - 1) / (float)equipmentDisplayBoxes.Length)));

        if (maxPage == 0)
        {
            inventoryPageNext.gameObject.SetActive(false);
            inventoryPagePrev.gameObject.SetActive(false);
            inventoryPageText.text = "Page 1 of 1";
        }
        else
        {
            inventoryPageNext.gameObject.SetActive(true);
            inventoryPagePrev.gameObject.SetActive(true);

            // A positive direction moves forward, wrapping from the last page to page 0. A
            // negative one moves back, wrapping from 0 to the last. Zero leaves the page
            // unchanged.
            if (direction > 0)
            {
                if (curInvPage == maxPage)
                {
                    curInvPage = 0;
                }
                else
                {
                    curInvPage += 1;
                }
            }
            else if (direction < 0)
            {
                if (curInvPage == 0)
                {
                    curInvPage = maxPage;
                }
                else
                {
                    curInvPage -= 1;
                }
            }

            inventoryPageText.text = "Page " + (curInvPage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }

        DisplayEquipmentForStorage();
    }

    /// <summary>
    /// Same wrap-around paging as ChangeEquipmentPage, applied to the sell grid. It also drops any
    /// pending sale, because the boxes are refilled with different items.
    /// </summary>
    public void ChangeEquipmentSellPage(int direction)
    {
        int maxPage = Convert.ToInt32(Math.Floor((float)((GM.inventoryMgr.invEquipSize - 1) / (float)equipmentSellBoxes.Length)));

        if (maxPage == 0)
        {
            sellPageNext.gameObject.SetActive(false);
            sellPagePrev.gameObject.SetActive(false);
            sellPageText.text = "Page 1 of 1";
        }
        else
        {
            sellPageNext.gameObject.SetActive(true);
            sellPagePrev.gameObject.SetActive(true);

            if (direction > 0)
            {
                if (curEquipSellPage == maxPage)
                {
                    curEquipSellPage = 0;
                }
                else
                {
                    curEquipSellPage += 1;
                }
            }
            else if (direction < 0)
            {
                if (curEquipSellPage == 0)
                {
                    curEquipSellPage = maxPage;
                }
                else
                {
                    curEquipSellPage -= 1;
                }
            }

            sellPageText.text = "Page " + (curEquipSellPage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }

        DisplayEquipmentForSelling();
        CancelItemToSell();
    }

    /// <summary>
    /// Pages the purchase grid using maxSellPage from ActivateTab, then reloads the stock and
    /// clears the selection. The buy button stays disabled until a slot is picked again.
    /// </summary>
    public void ChangePage(int direction)
    {
        if (direction > 0)
        {
            if (curSellPage == maxSellPage)
            {
                curSellPage = 0;
            }
            else
            {
                curSellPage += 1;
            }
        }
        else if (direction < 0)
        {
            if (curSellPage == 0)
            {
                curSellPage = maxSellPage;
            }
            else
            {
                curSellPage -= 1;
            }
        }

        pageText.text = "Page " + (curSellPage + 1).ToString() + " of " + (maxSellPage + 1).ToString();
        LoadEquipment();
        DeselectSlot();
        purchaseButton.interactable = false;
        // Free inventory slots are capacity minus the number of equipment items held.
        int num = GM.inventoryMgr.invEquipSize - GM.player.inv.equipment.Count;
        inventoryText.text = "Your inventory has " + num.ToString() + " empy slot" + CustomFunx.PluralOrNot(num);
    }

    public void ChangeStoragePage(int direction)
    {
        // Page count here comes from the armorer's storage slot count rather than from the
        // inventory size.
        int maxPage = Convert.ToInt32(Math.Floor((float)((float)(GM.player.armorer.DetermineStorageSlots(GM)) / (float)storageDisplayBoxes.Length)));

        if (maxPage == 0)
        {
            storagePageNext.gameObject.SetActive(false);
            storagePagePrev.gameObject.SetActive(false);
            storagePageText.text = "Page 1 of 1";
        }
        else
        {
            storagePageNext.gameObject.SetActive(true);
            storagePagePrev.gameObject.SetActive(true);

            if (direction > 0)
            {
                if (curStoragePage == maxPage)
                {
                    curStoragePage = 0;
                }
                else
                {
                    curStoragePage += 1;
                }
            }
            else if (direction < 0)
            {
                if (curStoragePage == 0)
                {
                    curStoragePage = maxPage;
                }
                else
                {
                    curStoragePage -= 1;
                }
            }

            storagePageText.text = "Page " + (curStoragePage + 1).ToString() + " of " + (maxPage + 1).ToString();
        }

        DisplayStorageForRetrieval();
    }

    /// <summary>
    /// Hides the panel of the current mode unless it is the panel being entered, so re-entering the
    /// same mode does not hide and re-show it. Callers must call this before changing armoryMode.
    /// </summary>
    public void CloseCurrentPanel(ArmoryMode ignore)
    {
        switch (armoryMode)
        {
            case ArmoryMode.purchase:

                if (ignore != ArmoryMode.purchase)
                {
                    CustomFunx.HideObject(purchasePanel.gameObject, 0.4f, GM.player.settings.IsEnabled(SettingType.leanTween));
                }
                break;

            case ArmoryMode.sell:

                if (ignore != ArmoryMode.sell)
                {
                    CustomFunx.HideObject(sellPanel.gameObject, 0.4f, GM.player.settings.IsEnabled(SettingType.leanTween));
                }
                break;

            case ArmoryMode.storage:

                if (ignore != ArmoryMode.storage)
                {
                    CustomFunx.HideObject(storagePanel.gameObject, 0.4f, GM.player.settings.IsEnabled(SettingType.leanTween));
                }
                break;
        }
    }

    /// <summary>
    /// Hides the price box and clears the highlight and the reference, so PurchaseItem needs a
    /// fresh SelectItem before it can run.
    /// </summary>
    public void DeselectSlot()
    {
        purchaseCostBox.gameObject.SetActive(false);
        if (selectedSlot != null)
        {
            selectedSlot.DeselectItem();
        }
        selectedSlot = null;
    }

    /// <summary>
    /// num is the inventory index shown in box i, starting at the page's first index. Boxes whose
    /// index has no item are cleared. Boxes whose index is at or beyond inventory capacity are
    /// hidden. With invEquipSize 30, 20 boxes and page 1, indices 20 to 39 are covered and the
    /// boxes for 30 to 39 are hidden.
    /// </summary>
    public void DisplayEquipmentForSelling()
    {
        int num = curEquipSellPage * equipmentSellBoxes.Length;

        for (int i = 0; i < equipmentSellBoxes.Length; i++)
        {
            equipmentSellBoxes[i].gameObject.SetActive(true);
            if (i < GM.player.inv.equipment.Count && num < GM.player.inv.equipment.Count)
            {
                equipmentSellBoxes[i].AddItem(GM.player.inv.equipment[num]);
            }
            else
            {
                equipmentSellBoxes[i].ClearSlot();
            }

            // Boxes are shown first and hidden afterwards, so boxes past capacity are still
            // cleared or filled before they disappear.
            if (num >= GM.inventoryMgr.invEquipSize)
            {
                equipmentSellBoxes[i].gameObject.SetActive(false);
            }

            num += 1;
        }
    }

    /// <summary>
    /// Same fill-clear-hide pass as DisplayEquipmentForSelling, applied to the storage screen's
    /// inventory grid and curInvPage.
    /// </summary>
    public void DisplayEquipmentForStorage()
    {
        int num = curInvPage * equipmentDisplayBoxes.Length;

        for (int i = 0; i < equipmentDisplayBoxes.Length; i++)
        {
            equipmentDisplayBoxes[i].gameObject.SetActive(true);
            if (i < GM.player.inv.equipment.Count && num < GM.player.inv.equipment.Count)
            {
                equipmentDisplayBoxes[i].AddItem(GM.player.inv.equipment[num]);
            }
            else
            {
                equipmentDisplayBoxes[i].ClearSlot();
            }

            if (num >= GM.inventoryMgr.invEquipSize)
            {
                equipmentDisplayBoxes[i].gameObject.SetActive(false);
            }

            num += 1;
        }
    }

    /// <summary>
    /// Walks 20 storage boxes starting at index curStoragePage * 20. It fills them from
    /// storedEquipment, clears the ones without an item, and hides any past the armorer's usable
    /// slot count.
    /// </summary>
    public void DisplayStorageForRetrieval()
    {
        int storageSlotsForUse = GM.player.armorer.DetermineStorageSlots(GM);
        int num = curStoragePage * 20;
        int num2 = GM.player.armorer.storedEquipment.Count;
        for (int i = 0; i < 20; i++)
        {
            storageDisplayBoxes[i].gameObject.SetActive(true);
            if (i < num2 && num < num2)
            {
                storageDisplayBoxes[i].AddItem(GM.player.armorer.storedEquipment[num]);
            }
            else
            {
                storageDisplayBoxes[i].ClearSlot();
            }

            if (num >= storageSlotsForUse)
            {
                storageDisplayBoxes[i].gameObject.SetActive(false);
            }

            num += 1;
        }
    }

    /// <summary>
    /// Each Enter*Mode closes the old panel, records the new mode, shows its panel, and swaps the
    /// shopkeeper's line.
    /// </summary>
    public void EnterPurchaseMode()
    {
        CloseCurrentPanel(ArmoryMode.purchase);
        armoryMode = ArmoryMode.purchase;
        CustomFunx.ShowObject(purchasePanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        armoryChat.text = "Check out my current wares.  My suppliers are really sketchy, so what I get is pretty random.  However, the more you buy from me, the more I'll be able acquire better equipment for you.";
    }

    public void EnterSellMode()
    {
        CloseCurrentPanel(ArmoryMode.sell);
        armoryMode = ArmoryMode.sell;
        CustomFunx.ShowObject(sellPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        ChangeEquipmentSellPage(0);
        armoryChat.text = "I can take some of your excess equipment off your hands, sure.  Show me what you're looking to offload and I'll make you an offer you definitely can refuse.";
    }

    public void EnterStorageMode()
    {
        CloseCurrentPanel(ArmoryMode.storage);
        armoryMode = ArmoryMode.storage;
        CustomFunx.ShowObject(storagePanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        ChangeStoragePage(0);
        ChangeEquipmentPage(0);
        armoryChat.text = "I can store some of your equipment - keep it safe and unsalvaged for you.  No charge, too, unlike some other douches around here.  Greedy jerkbags.";
    }

    /// <summary>
    /// XP is the square root of the item's value, so 900 gives 30. When buyFromArmoryMode is false
    /// it is divided by 3, so 900 gives 10. After that the bar is redrawn.
    /// </summary>
    public void GainFeatureXP(Equipment equipment, bool buyFromArmoryMode)
    {
        double num = Math.Sqrt(equipment.GetValue());
        if (!buyFromArmoryMode)
        {
            num /= 3f;
        }

        armoryFeature.GainXP(num, GM, null);
        UpdateFeatureXpBar();
    }

    /// <summary>
    /// Skips the first curSellPage * slot-count stock items and fills slots with the rest until the
    /// page is full. Remaining slots show as empty up to maxStockAmount, and any beyond that are
    /// hidden. With 8 slots, maxStockAmount 12, 10 items and page 1, items 8 and 9 fill slots 0 and
    /// 1, slots 2 and 3 show empty, and slots 4 to 7 are hidden.
    /// </summary>
    public void LoadEquipment()
    {
        int num = curSellPage * armorySlots.Length;
        int num2 = 0;
        DeselectSlot();

        int num3 = 0;
        foreach (Item item in GM.player.armorer.equipmentForSale)
        {
            if (num3 >= num && num2 < armorySlots.Length)
            {
                armorySlots[num2].LoadEquipment(item);
                armorySlots[num2].selectItemButton.interactable = true;
                num2 += 1;
            }

            num3++;
        }

        // maxStockAmount minus the page's first index is how many stock positions fall on this
        // page. The break keeps the loop inside the slot array.
        for (; num2 < maxStockAmount - curSellPage * armorySlots.Length; num2++)
        {
            if (num2 >= armorySlots.Length)
            {
                break;
            }
            armorySlots[num2].ShowEmpty();
        }

        for (int j = num2; j < armorySlots.Length; j++)
        {
            armorySlots[j].gameObject.SetActive(false);
        }
    }

    public void PurchaseItem()
    {
        // Price is value divided by the cost-reduction bonus: a value of 300 with a bonus of 1.5
        // costs 200 mullets.
        double num = selectedSlot.item.ConvertToEquipment().GetValue() / GM.armoryMgr.armoryCostReduxBonus;

        bool flag = GM.player.CanAffordResource(new Resource(ResourceType.mullets, num));

        // Buying needs both a free inventory slot and enough mullets. The non-short-circuit &
        // still evaluates both, but flag is already computed.
        if (((GM.inventoryMgr.invEquipSize - GM.player.inv.equipment.Count) > 0) & flag)
        {
            GM.PopUpMessage(selectedSlot.data.name + " Purchased!");
            GM.inventoryMgr.GainItem(selectedSlot.item, false, Feature.armory);
            // The item is added to the inventory before it is removed from the stock. The payment,
            // market credits equal to the item level, XP and quest progress all follow only on
            // success.
            GM.player.armorer.equipmentForSale.Remove(selectedSlot.item.ConvertToEquipment());


            GM.player.SpendResource(ResourceType.mullets, num);
            GM.player.GainResource(ResourceType.marketCredits, selectedSlot.item.ConvertToEquipment().level, GM, false, false, false);
            GainFeatureXP(selectedSlot.item.ConvertToEquipment(), true);
            GM.player.quester.ApplyQuestProgress(QuestType.marketplacePurchase, 1);
        }
        // Runs whether or not the purchase happened, refreshing the grid and free-slot text and
        // clearing the selection.
        ChangePage(0);
    }

    /// <summary>
    /// Clicking a new slot deselects the old one, while clicking the same slot keeps it. The price
    /// box, free-slot text and buy button are then refreshed.
    /// </summary>
    public void SelectItem(StoreSellSlot slot)
    {
        if (selectedSlot != null)
        {
            if (selectedSlot != slot)
            {
                selectedSlot.DeselectItem();
                selectedSlot = slot;
            }
        }
        else
        {
            selectedSlot = slot;
        }

        if (selectedSlot == null)
        {
            return;
        }

        Resource item = new Resource(ResourceType.mullets, selectedSlot.item.ConvertToEquipment().GetValue() / armoryCostReduxBonus);
        purchaseCostBox.gameObject.SetActive(true);
        bool flag = purchaseCostBox.AddResourceCost(item);
        int num = GM.inventoryMgr.invEquipSize - GM.player.inv.equipment.Count;
        inventoryText.text = "Your inventory has " + num.ToString() + " empy slot" + CustomFunx.PluralOrNot(num);

        // The buy button is enabled only when a free slot exists and AddResourceCost returned
        // true.
        if (num <= 0 || flag == false)
        {
            purchaseButton.interactable = false;
        }
        else
        {
            purchaseButton.interactable = true;
        }
    }

    /// <summary>
    /// Shows the offer for the clicked inventory item. An offer is rolled once and stored on the
    /// equipment, so clicking the same item again shows the same offer.
    /// </summary>
    public void SelectItemToSell(InventorySlot slot)
    {
        offerBox.gameObject.SetActive(true);

        if (selectedSellBox != null)
        {
            selectedSellBox.DeselectItem();
        }

        slot.SelectItem();

        selectedSellBox = slot;
        offerShownSellBox.AddItem(slot.item);

        Equipment equipment = slot.item.ConvertToEquipment();
        if (equipment.sellOffer == null)
        {
            // The roll picks the resource: mullets below 0.5, wood up to 0.65, ore up to 0.75,
            // gems up to 0.83, runestones up to 0.9, prints up to 0.96, and turds otherwise. Each
            // rarer tier halves the amount, with divisors from 16 to 1024. A value of 1600 with a
            // mullet mod of 1 offers 100 mullets.
            double randomNumber = CustomFunx.GetRandomNumber(0d, 1d);
            if (randomNumber < 0.5)
            {
                equipment.sellOffer = new Resource(ResourceType.mullets, (double)((equipment.GetValue() * GM.GetGlobalModValue(GlobalModTypes.mullets, false, ModType.mult)) / 16f));
            }
            else if (randomNumber < 0.65)
            {
                equipment.sellOffer = new Resource(ResourceType.wood, (double)((equipment.GetValue() * GM.GetGlobalModValue(GlobalModTypes.wood, false, ModType.mult)) / 32f));
            }
            else if (randomNumber < 0.75)
            {
                equipment.sellOffer = new Resource(ResourceType.ore, (double)((equipment.GetValue() * GM.GetGlobalModValue(GlobalModTypes.ore, false, ModType.mult)) / 64f));
            }
            else if (randomNumber < 0.83)
            {
                equipment.sellOffer = new Resource(ResourceType.gems, (double)((equipment.GetValue() * GM.GetGlobalModValue(GlobalModTypes.gems, false, ModType.mult)) / 128f));
            }
            else if (randomNumber < 0.9)
            {
                equipment.sellOffer = new Resource(ResourceType.runestones, (double)((equipment.GetValue() * GM.GetGlobalModValue(GlobalModTypes.runestones, false, ModType.mult)) / 256f));
            }
            else if (randomNumber < 0.96)
            {
                equipment.sellOffer = new Resource(ResourceType.prints, (double)((equipment.GetValue() * GM.GetGlobalModValue(GlobalModTypes.prints, false, ModType.mult)) / 512f));
            }
            else
            {
                equipment.sellOffer = new Resource(ResourceType.turds, (double)((equipment.GetValue() * GM.GetGlobalModValue(GlobalModTypes.turds, false, ModType.mult)) / 1024f));
            }

            // Small items are still offered at least 1 of the rolled resource.
            if (equipment.sellOffer.amount < 1)
            {
                equipment.sellOffer.amount = 1;
            }
        }
        sellResourceImage.sprite = CustomFunx.GetResourceSprite(equipment.sellOffer.type);
        // The shown amount includes armorySellValueBonus, while the stored offer does not, so the
        // bonus is applied again at payout.
        sellResourceText.text = DisplayConversions.Display_KMBT(equipment.sellOffer.amount * armorySellValueBonus);
        // Stores the equipment, with its cached offer, back on the slot.
        slot.item = equipment;
    }

    public void SellAll()
    {
        int num = 0;

        // Unlocked items are copied out first because removing from inv.equipment while looping
        // over it with foreach would throw.
        List<Equipment> unlockedEquipment = new List<Equipment>();
        foreach (Equipment item in GM.player.inv.equipment)
        {
            if (!item.locked)
            {
                unlockedEquipment.Add(item);
            }
        }

        foreach (Equipment equipment in unlockedEquipment)
        {
            GainFeatureXP(equipment, true);
            GM.player.GainResource(ResourceType.marketCredits, equipment.level, GM, false, false, false);
            // Each sale pays market credits equal to the item level, plus the stored offer times
            // the sell bonus.
            GM.player.GainResource(equipment.sellOffer.type, equipment.sellOffer.amount * armorySellValueBonus, GM, false, true, false);
            GM.player.inv.equipment.Remove(equipment);
            num++;
        }

        GM.PopUpBox("Sold " + num.ToString() + " equipment", "You sold " + num.ToString() + " pieces of equipment to the armorer", 2, Feature.armory, "Icons/UI/loot");
        ChangeEquipmentSellPage(0);
        GM.inventoryUI.UpdateUI(ItemType.equipment);
        CancelSellAll();
    }

    /// <summary>
    /// An empty box simply closes the offer. Locked items are refused with a message and stay in
    /// the inventory.
    /// </summary>
    public void SellItem()
    {
        if (selectedSellBox.item == null)
        {
            CancelItemToSell();
            return;
        }

        Equipment equipment = selectedSellBox.item.ConvertToEquipment();
        if (equipment.locked)
        {
            GM.PopUpMessage("Cannot sell locked equipment!");
            return;
        }

        GainFeatureXP(equipment, true);
        GM.player.GainResource(ResourceType.marketCredits, equipment.level, GM, false, false, false);
        GM.player.GainResource(equipment.sellOffer.type, equipment.sellOffer.amount * armorySellValueBonus, GM, false, true, false);
        // The item leaves the inventory list directly, and then both the sell grid and the
        // inventory UI are redrawn.
        GM.player.inv.equipment.Remove(equipment);
        ChangeEquipmentSellPage(0);
        GM.inventoryUI.UpdateUI(ItemType.equipment);
        GM.PopUpMessage("You sold " + equipment.GetData().name + " for " + DisplayConversions.Display_KMBT(equipment.sellOffer.amount) + " " + equipment.sellOffer.DisplayName() + "!");
    }

    public void ShowConfirmSellAll()
    {
        CustomFunx.ShowObject(confirmPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    public void UpdateFeatureXpBar()
    {
        armoryFeatureSlider.value = armoryFeature.GetXpPercentage();
        armoryXpText.text = armoryFeature.GetXpString();
        // "n0" shows the level with thousands separators and no decimals.
        armoryLevelText.text = armoryFeature.level.ToString("n0");
    }

    public void UpdateStockTime()
    {
        // Shows the armorer's countdown, which Update lowers each tick.
        stockRefreshText.text = "Store stock refreshes in " + DisplayConversions.FormatTime_D_H_M_S(GM.player.armorer.stockResetTimer, 2);
    }
}
