/*
 * Runs a four-tab, paged shop where the player spends resources, mainly Dragon Mullets, on
 * repeatable items and one-time purchases. Awake caches the PurchaseBox children of each tab
 * container. SwitchTab picks a panel, ChangePage moves that tab's own page index and sets up the
 * page navigation, and LoadPurchases fills the visible boxes for the current page. Purchase
 * requests go through ShowRepeatableConfirmationBox or ShowOneTimeConfirmationBox. These either
 * buy at once when the confirmation setting is off, or store the selection for
 * ConfirmPurchaseButtonPressed. ProcessDMpurchase and ProcessOneTimePurchase check the cost, apply
 * the purchase and its effects, spend the resource and reload the tab.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PurchaseManager : MonoBehaviour
{
	public GameManager GM;
	[Header("Panels")]
	public Transform useablesPanel;
	public Transform resetPanel;
	public Transform automationPanel;
	public Transform unlocksPanel;
	/// <summary>
	/// Index of the open tab: 0 usables, 1 resets, 2 automation, 3 unlocks. ChangePage and
	/// LoadPurchases switch on it, and any other value loads nothing.
	/// </summary>
	public int currentPanel;
	[Header("Buttons")]
	public Button usablesButton;
	public Button resetsButton;
	public Button automationButton;
	public Button unlocksButton;
	[Header("Confirmation Box")]
	public GameObject dragonMulletStoreConfirmationWindow;
	public Toggle DMstoreConfToggle;
	public TMP_Text confirmationPurchaseText;
	public TMP_Text confirmationCostText;
	public Image confirmationUpgImage;
	[Header("Selected Item Tracking")]
	public int selectedDMupgrade;
	/// <summary>
	/// Selection kept while the confirmation window is open and used when the player confirms.
	/// </summary>
	ItemData selectedItemPurchaseData;
	PurchaseData selectedPurchaseData;
	public Purchase selectedPurchase;
	public PurchaseBox selectedBox;
	[Header("Purchase Box Containers")]
	public GameObject usablesBoxContainer;
	/// <summary>
	/// The array length is the number of entries shown per page on this tab.
	/// </summary>
	PurchaseBox[] usableBoxes;
	/// <summary>
	/// Each tab keeps its own zero-based page index, so switching away and back returns to the same
	/// page.
	/// </summary>
	int useablesPage;
	public GameObject resetBoxContainer;
	PurchaseBox[] resetBoxes;
	int resetPage;
	public GameObject automationBoxContainer;
	PurchaseBox[] automationBoxes;
	int automationPage;
	public GameObject unlocksBoxContainer;
	PurchaseBox[] unlocksBoxes;
	int unlocksPage;
	public TMP_Text pageText;
	public Transform prevButton;
	public Transform nextButton;
    /// <summary>
    /// Caches each tab's boxes once, so every later page load reuses the same box objects.
    /// GetComponentsInChildren without arguments skips inactive children, so only boxes active at
    /// this point are counted.
    /// </summary>
    void Awake()
    {
        usableBoxes = usablesBoxContainer.GetComponentsInChildren<PurchaseBox>();
        resetBoxes = resetBoxContainer.GetComponentsInChildren<PurchaseBox>();
        automationBoxes = automationBoxContainer.GetComponentsInChildren<PurchaseBox>();
        unlocksBoxes = unlocksBoxContainer.GetComponentsInChildren<PurchaseBox>();
    }
    public void SetupOnStartup()
    {
    	SwitchTab(0);
    }
	/// <summary>
	/// A direction above zero moves forward, below zero moves back, and zero only refreshes the
	/// current page. Moves wrap around at both ends.
	/// </summary>
	public void ChangePage(int direction)
	{
		int maxPage = 0;
		switch (currentPanel)
		{
			case 0:
				// maxPage is the last zero-based page. For example, 13 ids and 6 boxes give
				// floor(12 / 6) = 2, so three pages are shown as "Page x of 3".
				maxPage = Mathf.FloorToInt((PurchaseData.purchaseConsumableIdList.Count - 1f) / usableBoxes.Length);
				if (direction > 0)
	    		{
	    			if (useablesPage == maxPage)
	    				useablesPage = 0;
	    			else
	    				useablesPage++;
	    		}
	    		else if (direction < 0)
	    		{
	    			if (useablesPage == 0)
	    				useablesPage = maxPage;
	    			else
	    				useablesPage--;
	    		}
	    		pageText.text = "Page " + (useablesPage + 1).ToString() + " of " + (maxPage + 1).ToString();
			break;
			case 1:
				maxPage = Mathf.FloorToInt((PurchaseData.resetsIdList.Count - 1f) / resetBoxes.Length);
				if (direction > 0)
	    		{
	    			if (resetPage == maxPage)
	    				resetPage = 0;
	    			else
	    				resetPage++;
	    		}
	    		else if (direction < 0)
	    		{
	    			if (resetPage == 0)
	    				resetPage = maxPage;
	    			else
	    				resetPage--;
	    		}
	    		pageText.text = "Page " + (resetPage + 1).ToString() + " of " + (maxPage + 1).ToString();
			break;
			case 2:
				maxPage = Mathf.FloorToInt((float)(PurchaseData.purchaseAutomationIdList.Count - 1) / (float)automationBoxes.Length);
				// Automation and unlocks change the page and its label only when there is more
				// than one page. With a single page the label keeps whatever it last showed.
				if (maxPage != 0)
				{
					if (direction > 0)
		    		{
		    			if (automationPage == maxPage)
		    				automationPage = 0;
		    			else
		    				automationPage++;
		    		}
		    		else if (direction < 0)
		    		{
		    			if (automationPage == 0)
		    				automationPage = maxPage;
		    			else
		    				automationPage--;
		    		}
		    		pageText.text = "Page " + (automationPage + 1).ToString() + " of " + (maxPage + 1).ToString();
				}
			break;
			case 3:
				maxPage = Mathf.FloorToInt((float)(PurchaseData.purchaseUnlocksIdList.Count - 1) / (float)unlocksBoxes.Length);
				if (maxPage != 0)
				{
					if (direction > 0)
		    		{
		    			if (unlocksPage == maxPage)
		    				unlocksPage = 0;
		    			else
		    				unlocksPage++;
		    		}
		    		else if (direction < 0)
		    		{
		    			if (unlocksPage == 0)
		    				unlocksPage = maxPage;
		    			else
		    				unlocksPage--;
		    		}
		    		pageText.text = "Page " + (unlocksPage + 1).ToString() + " of " + (maxPage + 1).ToString();
				}
			break;
		}
		// With a single page both navigation arrows are hidden.
		if (maxPage == 0)
		{
			nextButton.gameObject.SetActive(false);
			prevButton.gameObject.SetActive(false);
		}
		else
		{
			nextButton.gameObject.SetActive(true);
			prevButton.gameObject.SetActive(true);
		}
		// Reloads the boxes for the page that was just chosen.
		LoadPurchases();
	}
	public void ConfirmPurchaseButtonPressed()
	{
		// processes confirmation window
		if (selectedDMupgrade <= 40)
		{
			ProcessDMpurchase(selectedItemPurchaseData);
		}
		else
		{
			ProcessOneTimePurchase(selectedPurchase, selectedPurchaseData, selectedBox);
		}
	}
	/// <summary>
	/// Uses the same store key that ShowDragonMulletStore opens.
	/// </summary>
	public void HideDragonMulletStore()
	{
		GM.marketplaceMgr.CloseStore("mulleteria");
	}
	public void HideConfirmationBox()
	{
		CustomFunx.HideObject(dragonMulletStoreConfirmationWindow, .5f, GM.player.settings.IsEnabled(SettingType.leanTween));
	}
	/// <summary>
	/// Fills the current tab and disables that tab's button, so the active tab can't be picked
	/// again while the other three stay clickable.
	/// </summary>
	public void LoadPurchases()
	{
		switch(currentPanel)
		{
			case 0:
				LoadUseablesTab();
				usablesButton.interactable = false;
	    		resetsButton.interactable = true;
	    		automationButton.interactable = true;
	    		unlocksButton.interactable = true;
    		break;
    		case 1:
    			LoadResetsTab();
    			usablesButton.interactable = true;
    			resetsButton.interactable = false;
    			automationButton.interactable = true;
    			unlocksButton.interactable = true;
    		break;
    		case 2:
    			LoadAutomationTab();
    			usablesButton.interactable = true;
    			resetsButton.interactable = true;
    			automationButton.interactable = false;
    			unlocksButton.interactable = true;
    		break;
    		case 3:
    			LoadUnlocksTab();
	    		usablesButton.interactable = true;
    			resetsButton.interactable = true;
    			automationButton.interactable = true;
	    		unlocksButton.interactable = false;
    		break;
	    }
	}
	/// <summary>
	/// Walks the full id list, skips the entries on earlier pages, and fills boxes in order until
	/// they run out.
	/// </summary>
	public void LoadAutomationTab()
	{
		// 1. populate each Box
		int tallyID = 0;
		int resourceBoxID = 0;
		// Index of the first entry on this page. With 6 boxes, page index 1 skips entries 0–5 and
		// shows entries 6–11.
		int displayThis = automationPage * automationBoxes.Length;
		foreach (int id in PurchaseData.purchaseAutomationIdList)
		{
			// Stops once every box on the page holds an entry.
			if (resourceBoxID >= automationBoxes.Length)
				break;
			// The player's Purchase holds the bought state. The PurchaseData built from its id
			// supplies display text and cost.
			Purchase purchase = GM.player.GetPurchase(id);
			PurchaseData data = new PurchaseData(purchase.id);
			if (data == null)
				continue;
			if (tallyID >= displayThis)
			{
				automationBoxes[resourceBoxID].LoadPurchase(data, purchase);
	    		resourceBoxID += 1;
			}
			tallyID += 1;
		}
		// Leftover boxes on a short last page are hidden, so they don't keep entries from a
		// previous page.
		while (resourceBoxID < automationBoxes.Length)
		{
			automationBoxes[resourceBoxID].HideBox();
			resourceBoxID += 1;
		}
	}
	/// <summary>
	/// Same paging as LoadAutomationTab, but over the resets id list and boxes.
	/// </summary>
	public void LoadResetsTab()
	{
		// 1. populate each Box
		int tallyID = 0;
		int resourceBoxID = 0;
		int displayThis = resetPage * resetBoxes.Length;
		foreach (int id in PurchaseData.resetsIdList)
		{
			if (resourceBoxID >= resetBoxes.Length)
				break;
			Purchase purchase = GM.player.GetPurchase(id);
			PurchaseData data = new PurchaseData(purchase.id);
			if (data == null)
				continue;
			if (tallyID >= displayThis)
			{
				resetBoxes[resourceBoxID].LoadPurchase(data, purchase);
	    		resourceBoxID += 1;
			}
			tallyID += 1;
		}
		while (resourceBoxID < resetBoxes.Length)
		{
			resetBoxes[resourceBoxID].HideBox();
			resourceBoxID += 1;
		}
	}
	/// <summary>
	/// Same paging as LoadAutomationTab, but over the unlocks id list and boxes.
	/// </summary>
	public void LoadUnlocksTab()
	{
		// 1. populate each Box
		int tallyID = 0;
		int resourceBoxID = 0;
		int displayThis = unlocksPage * unlocksBoxes.Length;
		foreach (int id in PurchaseData.purchaseUnlocksIdList)
		{
			if (resourceBoxID >= unlocksBoxes.Length)
				break;
			Purchase purchase = GM.player.GetPurchase(id);
			PurchaseData data = new PurchaseData(purchase.id);
			if (data == null)
				continue;
			if (tallyID >= displayThis)
			{
				unlocksBoxes[resourceBoxID].LoadPurchase(data, purchase);
	    		resourceBoxID += 1;
			}
			tallyID += 1;
		}
		while (resourceBoxID < unlocksBoxes.Length)
		{
			unlocksBoxes[resourceBoxID].HideBox();
			resourceBoxID += 1;
		}
	}
	/// <summary>
	/// Same paging as the other tabs, but each id is wrapped in ItemData and loaded as a repeatable
	/// item.
	/// </summary>
	public void LoadUseablesTab()
	{
		// 1. populate each Box
		int tallyID = 0;
		int resourceBoxID = 0;
		int displayThis = useablesPage * usableBoxes.Length;
		foreach (int id in PurchaseData.purchaseConsumableIdList)
		{
			if (resourceBoxID >= usableBoxes.Length)
				break;
			if (tallyID >= displayThis)
			{
				usableBoxes[resourceBoxID].LoadItemPurchase(new ItemData(id));
	    		resourceBoxID += 1;
			}
			tallyID += 1;
		}
		while (resourceBoxID < usableBoxes.Length)
		{
			usableBoxes[resourceBoxID].HideBox();
			resourceBoxID += 1;
		}
	}
	/// <summary>
	/// Buys one unit of a repeatable item priced at its baseValue in mullets6.
	/// </summary>
	public void ProcessDMpurchase(ItemData data)
	{
		// process purchase
		if (!GM.player.CanAffordResource(new Resource(ResourceType.mullets6, data.baseValue)))
		{
			// Affordability is checked before anything changes, so a failed check leaves stock,
			// inventory and balance as they were.
			GM.PopUpBox("Not Enough Dragon Mullets", "You cannot afford that!  " + RandGen.GetInsult(), 3, Feature.none, "Icons/UI/nope");
			return;
		}
		// sell item
		GM.player.purchase.SellItem(data.id);
		// give item
		Item newItem = new Item(data.id, 1);
		// Grants exactly one unit of the item.
		GM.inventoryMgr.GainItem(newItem, false, Feature.marketplace, false);
		// spend Dragon Mullets
		GM.player.SpendResource(ResourceType.mullets6, data.baseValue);
		// hide confirmation and reload
		HideConfirmationBox();
		// Reloads the tab so the boxes reflect the sale.
		LoadPurchases();
	}
	/// <summary>
	/// Buys a one-time or counted purchase, runs the effect tied to its id, then spends the cost.
	/// </summary>
	public void ProcessOneTimePurchase(Purchase purchase, PurchaseData data, PurchaseBox box)
	{
		// The price depends on how many times this purchase was already bought, which is passed as
		// purchase.purchased.
		double cost = data.GetCost(purchase.purchased);
		Resource res = GM.player.GetResource(data.costType);
		// If the player has less of the cost resource than the price, this returns without a
		// message and without changing anything.
		if (cost > res.amount)
			return;
		// process purchase
		purchase.BuyThis();
		// give thing you're selling
		switch (purchase.id)
		{
			// Each case refreshes or unlocks the system this purchase id affects, after BuyThis
			// has already run.
			case 53:
				GM.adventureMgr.UpdateSettingsButtons();
				break;
			case 57:
				GM.fortressMgr.UpdateBonuses();
				break;
			case 82:
				GM.researchMgr.reservesBox.gameObject.SetActive(true);
				GM.researchMgr.purchaseReservesBox.gameObject.SetActive(false);
				break;
			case 100:
				GM.heroMgr.CalculateMaxHeroes();
				GM.heroMgr.RepopulateHeroSlots();
				break;
			case 105:
				GM.skillMgr.SetupOnStartup();
				break;
			case 110:
				GM.skillMgr.CalculateNumLoadoutSlots();
				break;
			case 115:
				GM.player.inv.ConfirmItemSlots(GM, true, false, false, false);
				break;
			case 116:
				GM.player.inv.ConfirmItemSlots(GM, false, true, false, false);
				break;
			case 117:
				GM.player.inv.ConfirmItemSlots(GM, false, false, false, true);
				break;
			case 118:
				GM.player.inv.ConfirmItemSlots(GM, false, false, true, false);
				break;
			case 130:
				GM.player.fortress.GetForeman(4).UnlockForeman(GM);
				GM.fortressMgr.UpdateForemanBox(true);
				break;
			case 132:
				GM.fortressMgr.UpdateBuildingSpace();
				break;
			case 140:
				GM.factionMgr.UnlockFaction(20);
				break;
			case 150:
				GM.artifactMgr.SetupOnStartup();
				break;
			case 151:
				GM.artifactMgr.UpdateBonuses();
				break;
			case 153:
				// Cases that find nothing to unlock or reset call UndoBuy and return before the
				// cost is spent, so the player keeps the resource.
				Artifact artifact = GM.player.artifactory.UnlockNextArtifact(0);
				if (artifact == null)
				{
					purchase.UndoBuy();
					GM.PopUpBox("No Artifact To Unlock", "There are no more artifacts to unlock!  Try again after the next update!", 3, Feature.artifacts, "Icons/UI/exclamation");
                    HideConfirmationBox();
					return;
				}
				GM.PopUpBox("Artifact Discovered", "A new artifact, " + artifact.GetData().name + ", has been discovered!", 3, Feature.artifacts, "", artifact.GetData().icon);
				break;
			case 156:
				GM.player.alchemist.UnlockNextVat(GM);
				GM.alchemyMgr.SetupOnStartup();
				break;
			case 157:
				GM.player.apothecary.UnlockNextDistiller(GM);
				break;
			case 158:
				GM.player.apothecary.UnlockNextBrewer(GM);
				break;
			case 160:
				GM.blacksmithMgr.SetUpOnStartup();
				break;
			case 161:
				GM.blacksmithMgr.SetUpOnStartup();
				break;
			case 170:
				GM.expeditionMgr.DeployNewExpeditionTeam();
				break;
			case 171:
				GM.player.expeditions.numAvailableExpeditions++;
				break;
			case 180:
				GM.player.researchLab.UnlockNextResearchTeam(GM);
				break;
			case 190:
				GM.blessingMgr.SetUpOnStartUp();
				break;
			case 191:
				GM.blessingMgr.SetUpOnStartUp();
				break;
			case 202:
				GM.player.library.UnlockNextBook(GM, 0, false);
				break;
			case 210:
				GM.player.garden.UnlockNextPlot(GM);
				GM.PopUpBox("Garden Plot Unlocked", "You've unlocked another garden plot!  " + RandGen.GetCongrats(), 3, Feature.garden, "Icons/UI/Garden/dirtplot");
				break;
			case 212:
				// A return of 0 means no troll was left. Otherwise the id also forms the pop-up
				// icon path.
				int newUnlockedGardenTrollID = GM.player.garden.UnlockNextUpgrade(GM);
				if (newUnlockedGardenTrollID == 0)
				{
					purchase.UndoBuy();
					GM.PopUpBox("No Trolls To Discover", "There are no more trolls to discover!  Try again after the next update!", 3, Feature.garden, "Icons/UI/exclamation");
                    HideConfirmationBox();
					return;
				}
				GM.PopUpBox("Troll Discovered", "A new troll has found its way to the garden - go feed it!", 3, Feature.garden, "Icons/Garden/" + newUnlockedGardenTrollID.ToString());
				break;
			case 220:
				GM.player.dojo.UnlockNextTrainingItem(GM, false);
				break;
			// These three ids share one handler by falling through.
			case 241:
			case 242:
			case 340:
				GM.relicMgr.UpdateBonuses();
				break;
			case 243:
				Relic relic = GM.player.reliquary.UnlockRelic(0);
				if (relic == null)
				{
					purchase.UndoBuy();
					GM.PopUpBox("No Relic To Unlock", "There are no more relics to unlock!  Try again after the next update!", 3, Feature.relics, "Icons/UI/exclamation");
                    HideConfirmationBox();
					return;
				}
				GM.PopUpBox("Relic Discovered", "You've discovered a new relic!  " + RandGen.GetCongrats(), 3, Feature.relics, "", relic.GetData().icon);
				break;
			case 1000:
				GM.player.maps.ResetAllDungeonCooldowns();
				GM.PopUpMessage("All dungeon cooldowns have been set to zero!");
				break;
			case 1001:
				GM.player.maps.ResetAllPortalCooldowns();
				GM.PopUpMessage("All infinity portal cooldowns have been set to zero!");
				break;
			case 1050:
				Metric tavernMetric = GM.tavern.tavernFeature.metrics.GetMetric(MetricType.count);
				// Values under 0.1 count as already zero, which allows for a counter stored as a
				// floating-point number.
				if (tavernMetric.value < .1)
				{
					purchase.UndoBuy();
					GM.PopUpMessage("The value is already zero - there is no need to buy this!");
					return;
				}
				tavernMetric.SetValue(0);
				GM.PopUpMessage("Tavern evict heroes counter reset!");
				break;
			case 1100:
				// isChangeable is scoped to the whole switch block, so case 1110 reuses it by
				// assignment instead of declaring it again.
				bool isChangeable = false;
				foreach (Hero hero in GM.player.heroes)
				{
					// The purchase is refused unless at least one hero still has a class timer
					// running.
					if (hero.classResetTimer > 0f)
					{
						isChangeable = true;
						break;
					}
				}
				if (!isChangeable)
				{
					purchase.UndoBuy();
					GM.PopUpMessage("All heroes can already change classes - there is no need to buy this!");
					return;
				}
				foreach (Hero hero in GM.player.heroes)
				{
					hero.classResetTimer = 0f;
				}
				GM.PopUpMessage("All heroes can now change classes!");
				break;
			case 1110:
				isChangeable = false;
				foreach (Hero hero in GM.player.heroes)
				{
					// The purchase is refused unless at least one hero still has a talent
					// countdown running.
					if (hero.talentResetCountdown > 0f)
					{
						isChangeable = true;
						break;
					}
				}
				if (!isChangeable)
				{
					purchase.UndoBuy();
					GM.PopUpMessage("All heroes can already reset their talents - there is no need to buy this!");
					return;
				}
				foreach (Hero hero in GM.player.heroes)
				{
					hero.talentResetCountdown = 0f;
				}
				GM.PopUpMessage("All heroes can now reset their talents!");
				break;
			case 1200:
				// The purchase is refused when the upgrade reset timer has already run out.
				if (GM.player.upgResetTimer <= 0f)
				{
					purchase.UndoBuy();
					GM.PopUpMessage("The timer is already zero - there is no need to buy this!");
					return;
				}
				GM.player.upgResetTimer = 0f;
				GM.PopUpMessage("You can now reset your player upgrades!");
				break;
		}
		// Reached only when no case returned early, so the completion message and the spending
		// below happen only for purchases that took effect.
		GM.PopUpBox("Purchase Complete", "You bought " + data.GetFormattedDesc(purchase) + " for " + cost.ToString() + " Dragon Mullets! " + RandGen.GetCongrats(), 1, Feature.none, "Icons/Buildings/dm_shop");
		// spend cost
		res.Spend(cost);
		// confirm purchase
		HideConfirmationBox();
		// Refreshes the box that was bought from, then rebuilds the whole tab.
		box.LoadPurchase(data, purchase);
		LoadPurchases();
	}
	/// <summary>
	/// SetIsOnWithoutNotify syncs the toggle to the saved setting without invoking its
	/// onValueChanged listeners.
	/// </summary>
	public void SetConfirmationToggle()
    {
    	DMstoreConfToggle.SetIsOnWithoutNotify(GM.player.settings.IsEnabled(SettingType.mulleteriaConfBox));
    }
    /// <summary>
    /// With the confirmation setting off, this buys immediately. Otherwise it stores the selection
    /// and fills the window, and the buy waits for ConfirmPurchaseButtonPressed.
    /// </summary>
    public void ShowOneTimeConfirmationBox(Purchase purchase, PurchaseData data, PurchaseBox box)
    {
    	// if no confirmation window is turned off, then process purchase automatically
		if (!GM.player.settings.IsEnabled(SettingType.mulleteriaConfBox))
		{
			ProcessOneTimePurchase(purchase, data, box);
			return;
		}
		selectedPurchaseData = data;
		selectedPurchase = purchase;
		selectedBox = box;
		// Storing the id here lets ConfirmPurchaseButtonPressed route by its threshold of 40.
		selectedDMupgrade = data.id;
		confirmationUpgImage.sprite = data.purchaseImage;
		CustomFunx.ShowObject(dragonMulletStoreConfirmationWindow, .5f, GM.player.settings.IsEnabled(SettingType.leanTween));
		confirmationPurchaseText.text = data.GetFormattedDesc(purchase);
		// "n0" formats with digit grouping and no decimals, so 12500 shows as 12,500 under a
		// culture that uses commas.
		confirmationCostText.text = data.GetCost(purchase.purchased).ToString("n0") + " " + new Resource(data.costType, 1).DisplayName() + "?";
    }
	/// <summary>
	/// Shows only the panel for tabNumber. Any other number still sets currentPanel but leaves
	/// every panel as it was.
	/// </summary>
	public void SwitchTab(int tabNumber)
	{
		currentPanel = tabNumber;
		switch(tabNumber)
		{
			case 0:
				useablesPanel.gameObject.SetActive(true);
				resetPanel.gameObject.SetActive(false);
				automationPanel.gameObject.SetActive(false);
				unlocksPanel.gameObject.SetActive(false);
    		break;
    		case 1:
				useablesPanel.gameObject.SetActive(false);
				resetPanel.gameObject.SetActive(true);
				automationPanel.gameObject.SetActive(false);
				unlocksPanel.gameObject.SetActive(false);
    		break;
    		case 2:
				useablesPanel.gameObject.SetActive(false);
				resetPanel.gameObject.SetActive(false);
				automationPanel.gameObject.SetActive(true);
				unlocksPanel.gameObject.SetActive(false);
    		break;
    		case 3:
				useablesPanel.gameObject.SetActive(false);
				resetPanel.gameObject.SetActive(false);
				automationPanel.gameObject.SetActive(false);
				unlocksPanel.gameObject.SetActive(true);
    		break;
	    }
	    // A direction of 0 keeps this tab's stored page and only rebuilds the navigation and
	    // boxes.
	    ChangePage(0);
	}
	/// <summary>
	/// Items that are out of stock are ignored. Otherwise the item either opens the confirmation
	/// window or is bought at once, depending on the setting.
	/// </summary>
	public void ShowRepeatableConfirmationBox(ItemData itemData)
	{
		// doesn't display to player if sold out
		if (!GM.player.purchase.InStock(itemData.id))
			return;
		// if no confirmation window is turned off, then process purchase automatically
		if (GM.player.settings.IsEnabled(SettingType.mulleteriaConfBox))
		{
			selectedItemPurchaseData = itemData;
			// A value of 0 routes ConfirmPurchaseButtonPressed to ProcessDMpurchase.
			selectedDMupgrade = 0;
			CustomFunx.ShowObject(dragonMulletStoreConfirmationWindow, .5f, GM.player.settings.IsEnabled(SettingType.leanTween));
			confirmationCostText.text = itemData.baseValue.ToString("n0") + " Dragon Mullets?";
			confirmationPurchaseText.text = itemData.name;
			confirmationUpgImage.sprite = itemData.image;
		}
		else
			ProcessDMpurchase(itemData);
	}
	/// <summary>
	/// Opens the store and syncs the toggle with the saved setting, so it shows the current state.
	/// </summary>
	public void ShowDragonMulletStore()
	{
		GM.marketplaceMgr.OpenStore("mulleteria");
		SetConfirmationToggle();
	}
	/// <summary>
	/// Flips the saved setting, then syncs the toggle from it.
	/// </summary>
	public void ToggleDMstoreConfirmationWindow()
    {
    	GM.player.settings.ToggleSetting(SettingType.mulleteriaConfBox);
    	SetConfirmationToggle();
    }
}
