/*
 * Drives the marketplace hub. It holds the eight store screens and their entry buttons, and tracks
 * which store is showing in openStore. It turns store-status flags from the managers on
 * GameManager into button badges, feature alerts and a menu alert. SetupOnStartup fetches the
 * player references, closes every store, labels each button by its feature's unlock state and runs
 * a first notification pass. Update repeats that pass every tickPeriod seconds. Buttons route
 * through the DirectTo methods, which call CloseAllStores and then OpenStore; CloseStore resets
 * openStore and redraws the hub through ActivateWindow whenever the marketplace tab is current.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MarketplaceMgr : MonoBehaviour
{
    /// <summary>
    /// Every other manager, the player data and the tab helpers are reached through GM, so it must
    /// be assigned before Awake runs, since Awake already calls GM.TabSwitcher.
    /// </summary>
    public GameManager GM;

    /// <summary>
    /// Reassigned in SetupOnStartup to the player's marketplace feature; Update reads its unlocked
    /// flag every frame to decide whether the notification timer runs at all.
    /// </summary>
    public GameFeature marketplaceFeature;

    /// <summary>
    /// Records which store is showing. Feature.adventure serves as "no store open", because no
    /// store case handles it. CloseStore sets it back to adventure, OpenStore sets it to the store
    /// just opened, and ActivateWindow and the DirectTo methods branch on it.
    /// </summary>
    public Feature openStore = Feature.adventure;

    //store screens
    [Header("Store Screens")]
    public CanvasGroup alchemyScreen;
    public CanvasGroup achievementsScreen;
    public CanvasGroup apothecaryScreen;
    public CanvasGroup bazaarScreen;
    public CanvasGroup questScreen;
    public CanvasGroup armoryScreen;
    public CanvasGroup mulleteriaScreen;
    public CanvasGroup bankerScreen;

    //links to store buttons
    [Header("Store Buttons")]
    public Button alchemistButton;
    /// <summary>
    /// Badge objects on the store buttons; CheckNotifications shows or hides each one by calling
    /// SetActive on its GameObject on every pass.
    /// </summary>
    public Transform emptyVatNotification;
    public Transform completeVatNotification;
    public Button armoryButton;
    public Button apothecaryButton;
    public Transform distillerCompleteNotification;
    public Transform distillerVacantNotification;
    public Transform brewCompleteNotification;
    public Transform brewIdleNotification;
    public Transform apothUpgNotification;
    public Button bazaarButton;
    public Transform bazUpgNotification;
    public Button questsButton;
    public Transform questNotification;
    public Button acheivementsButton;
    public Button bankerButton;

    //marketplace credits
    [Header("Marketplace Credits")]
    public Resource credits;

    /// <summary>
    /// Fetched in SetupOnStartup from the player's fortress by building number 51.
    /// </summary>
    public Building marketBuilding;
    /// <summary>
    /// Starts at 118 rather than 0 so the first check in Update fires a little over 2 seconds after
    /// counting begins (118 + 2 reaches 120, and the test is strictly greater), not a full period
    /// later.
    /// </summary>
    private float tickTime = 118f;
    /// <summary>
    /// Seconds between periodic notification checks; the check fires once tickTime is greater than
    /// this value.
    /// </summary>
    private readonly float tickPeriod = 120f;

    public void Awake()
    {
        //this only needs to run once on startup        
        //turn the screen back on long enough to get a Start call
        alchemyScreen.gameObject.SetActive(true);
        achievementsScreen.gameObject.SetActive(true);
        apothecaryScreen.gameObject.SetActive(true);
        bazaarScreen.gameObject.SetActive(true);
        questScreen.gameObject.SetActive(true);
        armoryScreen.gameObject.SetActive(true);
        mulleteriaScreen.gameObject.SetActive(true);
        bankerScreen.gameObject.SetActive(true);

        // After the SetActive calls above, TabSwitcher with false puts each screen back into its
        // closed state. The third argument, true, is passed only in this method; CloseStore calls
        // TabSwitcher without it.
        GM.TabSwitcher(alchemyScreen,false,true);
        GM.TabSwitcher(achievementsScreen, false, true);
        GM.TabSwitcher(apothecaryScreen,false,true);
        GM.TabSwitcher(bazaarScreen, false, true);
        GM.TabSwitcher(questScreen, false, true);
        GM.TabSwitcher(armoryScreen, false, true);
        GM.TabSwitcher(mulleteriaScreen, false, true);
        GM.TabSwitcher(bankerScreen, false, true);

    }

    //STARTUP/RESTART; general catchall for anything that may have changed
    public void SetupOnStartup()
    {
        // Refetched on every call, so after a restart these fields point at the current player's
        // objects rather than those of an earlier session.
        marketplaceFeature = GM.player.GetFeature(Feature.marketplace);

        credits = GM.player.GetResource(ResourceType.marketCredits);
        marketBuilding = GM.player.fortress.GetBuilding(51);
        // Closing every store here also resets openStore to adventure through CloseStore, so no
        // store page stays showing from before the setup.
        CloseAllStores();

        //setup button availabilities
        if (GM.player.GetFeature(Feature.alchemy).unlocked == false)
        {
            // A locked feature gets a disabled button with a placeholder label and an unlocked one
            // gets its store name; the same pattern repeats for each button below. There is no
            // mulleteria button in this list.
            alchemistButton.interactable = false;
            alchemistButton.GetComponentInChildren<TMP_Text>().text = "Empty Stall";
        }
        else
        {
            alchemistButton.interactable = true;
            alchemistButton.GetComponentInChildren<TMP_Text>().text = "Alchemistry";
        }

        if (GM.player.GetFeature(Feature.apothecary).unlocked == false)
        {
            apothecaryButton.interactable = false;
            apothecaryButton.GetComponentInChildren<TMP_Text>().text = "Empty Stall";
        }
        else
        {
            apothecaryButton.interactable = true;
            apothecaryButton.GetComponentInChildren<TMP_Text>().text = "Apothecary";
        }

        if (GM.player.GetFeature(Feature.bazaar).unlocked == false)
        {
            bazaarButton.interactable = false;
            bazaarButton.GetComponentInChildren<TMP_Text>().text = "Empty Stall";
        }
        else
        {
            bazaarButton.interactable = true;
            bazaarButton.GetComponentInChildren<TMP_Text>().text = "Bazaar";
        }

        if (GM.player.GetFeature(Feature.armory).unlocked == false)
        {
            armoryButton.interactable = false;
            armoryButton.GetComponentInChildren<TMP_Text>().text = "Empty Stall";
        }
        else
        {
            armoryButton.interactable = true;
            armoryButton.GetComponentInChildren<TMP_Text>().text = "Armory";
        }

        if (GM.player.GetFeature(Feature.quests).unlocked == false)
        {
            questsButton.interactable = false;
            questsButton.GetComponentInChildren<TMP_Text>().text = "Empty Stall";
           
        }
        else
        {
            questsButton.interactable = true;
            questsButton.GetComponentInChildren<TMP_Text>().text = "Quester's Fest";
        }

        if (GM.player.GetFeature(Feature.achievements).unlocked == false)
        {
            acheivementsButton.interactable = false;
            acheivementsButton.GetComponentInChildren<TMP_Text>().text = "Empty Stall";

        }
        else
        {
            acheivementsButton.interactable = true;
            acheivementsButton.GetComponentInChildren<TMP_Text>().text = "Cheese Mintery";
        }

        if (GM.player.GetFeature(Feature.banker).unlocked == false)
        {
            bankerButton.interactable = false;
            bankerButton.GetComponentInChildren<TMP_Text>().text = "Empty Stall";

        }
        else
        {
            bankerButton.interactable = true;
            bankerButton.GetComponentInChildren<TMP_Text>().text = "Mullet Changer";
        }

        GM.purchaseMgr.HideDragonMulletStore();
        // One immediate pass, so badges and alerts are correct right away instead of waiting up to
        // tickPeriod seconds for Update.
        CheckNotifications();
    }

    void Update()
    {
        // Nothing counts while the game is stopped or the marketplace is locked, so tickTime keeps
        // its value and resumes from it later.
        if (GM.gameIsRunning==false)
        {
            return;
        }

        if (marketplaceFeature.unlocked==false)
        {
            return;
        }

        //periodically check to see if any notifications need to be launched
        tickTime = tickTime + Time.deltaTime;
        if (tickTime >tickPeriod)
        {
            CheckNotifications();
            // Reset to 0 rather than reduced by tickPeriod, so any overshoot is dropped; for
            // example, at tickTime 120.03 the check runs and counting restarts from 0.
            tickTime = 0f;
        }
    }

    //active window; run this when the player clicks on the marketplace menu button or within the tab changer when this tab is active
    public void ActivateWindow()
    {
        // Rotation 8 is started here and also in CloseAllStores while the hub is current; opening
        // the alchemist ends it, and opening achievements switches it to rotation 0.
        GM.headerMgr.InitiateSpecialRotation(8);

        //fade in any music
        BGMcontroller.Instance.SwapMusic(AudioTrack.marketplace, GM.player.settings.audioVolume);

        

        //when this turns on, any immediate notification related tasks need to be updated
        Hint hintCheck = GM.player.GetHint(20);
        // The hint box shows only on the first visit; CompleteHint marks the hint so later visits
        // skip it.
        if (hintCheck.completed is false)
        {
            //fire off the hintbox
            GM.GenHintBox(ArrowDir.up, -114, 219, "This is the market where NPCs will set up shops.  First thing to notice is that there is a new resource, market credits.", "Look\nHere", 120);
            hintCheck.CompleteHint();
        }

        // Badges are refreshed on every visit to the hub instead of waiting for the next Update
        // tick.
        CheckNotifications();

        // Re-runs the activation of the store that was open, so its page is current again; a value
        // with no case here, including adventure, leaves only the hub refreshed.
        switch (openStore)
        {
            case (Feature.alchemy):
                {
                    GM.alchemyMgr.ActivatePage();
                    break;
                }
            case (Feature.achievements):
                {

                    GM.cheevMgr.ChangePage(0);
                    break;
                }
                case (Feature.apothecary):
                {
                    GM.apothecaryMgr.ActivateTab();
                    break;
                }
            case (Feature.armory):
                {
                    GM.armoryMgr.ActivateTab();
                    break;
                }
            case (Feature.bazaar):
                {
                    GM.bazaarMgr.ActivatePage();
                    break;
                }
            case (Feature.quests):
                {
                    GM.questMgr.ActivateTab();
                    break;
                }
            case (Feature.mulleteria):
                {
                    GM.purchaseMgr.ChangePage(0);
                    break;
                }
        }
    }

    //based on what stores are open and what the current status is, check if any need to have notifications turned on.
    //note: do not add in alerts for being out of raw materials, as that'll confuse the player
    //added exception: if the distiller gets upgraded to be able to process distillates, the player can only have ONE distiller.  DO NOT TRIGGER ALERT IF THE BUTTON IS DISABLED.
    public void CheckNotifications()
    {
        // Only anyNotify drives the menu alert at the end. A quest notification sets it directly,
        // while alchemyNotification and apoNotification feed it only when the matching player
        // setting is enabled.
        bool anyNotify = false;
        bool alchemyNotification = false;
        bool apoNotification = false;
        // Set only by the idle-distiller branch, so the completed-distiller branch below knows not
        // to clear alert slot 3, which both branches share.
        bool anyApoNotifications = false;

        //quests
        if (GM.questMgr.CheckForNotification())
        {
            questNotification.gameObject.SetActive(true);
            anyNotify = true;
        }
        else
        {
            questNotification.gameObject.SetActive(false);
        }

        //alchemy
        if (GM.alchemyMgr.idleVats>0)
        {
            // Alert slot 0 of the alchemy feature is rewritten with the current count on each
            // pass; for example, 3 idle vats gives a message containing 3 followed by the suffix
            // from PluralOrNot(3).
            GM.alchemyMgr.alchemyFeature.AddAlert(0, "You have " + GM.alchemyMgr.idleVats.ToString() + " idle alchemizer" + CustomFunx.PluralOrNot(GM.alchemyMgr.idleVats) + "!  Go convert some resources!");
            emptyVatNotification.gameObject.SetActive(true);
            alchemyNotification = true;
        }
        else
        {
            GM.alchemyMgr.alchemyFeature.ClearAlert(0);
            emptyVatNotification.gameObject.SetActive(false);
        }

        if (GM.alchemyMgr.completeVats>0)
        {
            GM.alchemyMgr.alchemyFeature.AddAlert(1, "You have " + GM.alchemyMgr.completeVats.ToString() + " alchemizer" + CustomFunx.PluralOrNot(GM.alchemyMgr.completeVats) + " that " + CustomFunx.HasOrHave(GM.alchemyMgr.completeVats) + " completed a conversion!  Go claim those resources!");
            completeVatNotification.gameObject.SetActive(true);
            alchemyNotification = true;
        }
        else
        {
            GM.alchemyMgr.alchemyFeature.ClearAlert(1);
            completeVatNotification.gameObject.SetActive(false);
        }

        //apothecary
        if (GM.apothecaryMgr.vacantDistilling && GM.apothecaryMgr.apothecaryFeature.level >= 1)
        {
            GM.apothecaryMgr.apothecaryFeature.AddAlert(3, "You have an idle distiller!");
            distillerVacantNotification.gameObject.SetActive(true);
            //setting it like that would hide it if the store completed something
            anyApoNotifications = true;
        }
        else
        {
            GM.apothecaryMgr.apothecaryFeature.ClearAlert(3);
            distillerVacantNotification.gameObject.SetActive(false);
        }

        // When a distiller has completed, its message overwrites any idle-distiller text in shared
        // slot 3. When none has completed and the idle branch did not fire, slot 3 is cleared and
        // the completion badge hidden. When the idle branch did fire, both are left alone so the
        // idle alert survives.
        if (GM.apothecaryMgr.completeDistilling)
        {
            GM.apothecaryMgr.apothecaryFeature.AddAlert(3, "You have a distiller that has completed distilling!");
            distillerCompleteNotification.gameObject.SetActive(true);
            apoNotification = true;
        }
        else if (anyApoNotifications is false)
        {
            GM.apothecaryMgr.apothecaryFeature.ClearAlert(3);
            distillerCompleteNotification.gameObject.SetActive(false);
        }

        // Upgrade points set a badge and slot 0 but never feed anyNotify, so on their own they do
        // not raise the menu alert.
        int numPoints = GM.player.apothecary.CalculateAvailableUpgradePoints(GM, GM.apothecaryMgr.apothecaryFeature);
        if (numPoints > 0)
        {
            GM.apothecaryMgr.apothecaryFeature.AddAlert(0, "You have " + numPoints.ToString() + " apothecary upgrade points to spend");
            apothUpgNotification.gameObject.SetActive(true);
        }
        else
        {
            GM.apothecaryMgr.apothecaryFeature.ClearAlert(0);
            apothUpgNotification.gameObject.SetActive(false);
        }

        // Idle brewers are reported only from apothecary level 3 upward, and like idle distillers
        // they do not set apoNotification.
        if (GM.apothecaryMgr.vacantBrewing && GM.apothecaryMgr.apothecaryFeature.level >= 3)
        {
            GM.apothecaryMgr.apothecaryFeature.AddAlert(1, "You have an idle brewer!");
            brewIdleNotification.gameObject.SetActive(true);
        }
        else
        {
            GM.apothecaryMgr.apothecaryFeature.ClearAlert(1);
            brewIdleNotification.gameObject.SetActive(false);
        }

        // A completed brew or a completed distill is what sets apoNotification, the only
        // apothecary input to the menu alert.
        if (GM.apothecaryMgr.completeBrewing)
        {
            GM.apothecaryMgr.apothecaryFeature.AddAlert(2, "You have a brewer that has completed brewing!");
            brewCompleteNotification.gameObject.SetActive(true);
            apoNotification = true;
        }
        else
        {
            GM.apothecaryMgr.apothecaryFeature.ClearAlert(2);
            brewCompleteNotification.gameObject.SetActive(false);
        }

        // Same pattern as the apothecary points, using slot 0 of the bazaar feature and its own
        // badge.
        int bazNumPoints = GM.player.bazaar.CalculateAvailableUpgradePoints(GM, GM.bazaarMgr.bazaarFeature);
        if (bazNumPoints > 0)
        {
            GM.bazaarMgr.bazaarFeature.AddAlert(0, "You have " + bazNumPoints.ToString() + " bazaar upgrade points to spend!");
            bazUpgNotification.gameObject.SetActive(true);
        }
        else
        {
            GM.bazaarMgr.bazaarFeature.ClearAlert(0);
            bazUpgNotification.gameObject.SetActive(false);
        }

        //alert settings
        if (GM.player.settings.IsEnabled(SettingType.alchemyAlert) && alchemyNotification)
        {
            // Alchemy items count toward the menu alert only when the alchemyAlert setting is on;
            // the badges and feature alerts above are set whatever the setting.
            anyNotify= true;
        }

        if (GM.player.settings.IsEnabled(SettingType.apothAlert) && apoNotification)
        {
            anyNotify= true;
        }

        if (anyNotify)
        {
            // A pass with any reported item calls SetAlert with 5f. A pass with none makes no
            // call, so this method does not clear an alert set earlier.
            GM.menuController.SetAlert(Feature.marketplace, 5f);
        }
    }

    //Going to streamline the code by having a single function that runs the other functions
    public void CloseAllStores(string except="")
    {
        //closeStores
        if (except!="alchemist")
        {
            // Each key here must match a case in CloseStore; the default empty string, or any key
            // not in this list, closes all eight stores. Every CloseStore call resets openStore to
            // adventure and, while the marketplace tab is current, runs ActivateWindow, so one
            // call here can run ActivateWindow up to eight times.
            CloseStore("alchemist");
        }
        if (except != "achievements")
        {
            CloseStore("achievements");
        }
        if (except != "apothecary")
        {
            CloseStore("apothecary");
        }
        if (except != "bazaar")
        {
            CloseStore("bazaar");
        }
        if (except != "quests")
        {
            CloseStore("quests");
        }
        if (except != "armory")
        {
            CloseStore("armory");
        }
        if (except != "mulleteria")
        {
            CloseStore("mulleteria");
        }
        if (except != "banker")
        {
            CloseStore("banker");
        }
        // Runs after the closes, so the header ends in the hub's rotation when the marketplace is
        // the current tab and stops rotating otherwise.
        if (GM.currentTab == GM.marketplaceGroup)
        {
            GM.headerMgr.InitiateSpecialRotation(8);
        }
        else
        {
            GM.headerMgr.EndSpecialRotation();
        }
    }

    public void CloseStore(string which)
    {
        // Hides the screen for one store key; an unknown key hides nothing, but the steps after
        // the switch still reset openStore and may refresh the hub.
        switch (which)
        {
            case ("alchemist"):
                {
                    GM.TabSwitcher(alchemyScreen, false);
                    break;
                }
            case ("achievements"):
                {
                    GM.TabSwitcher(achievementsScreen, false);
                    break;
                }
            case ("apothecary"):
                {
                    GM.TabSwitcher(apothecaryScreen, false);
                    break;
                }
            case ("armory"):
                {
                    GM.TabSwitcher(armoryScreen, false);
                    break;
                }
            case ("bazaar"):
                {
                    GM.TabSwitcher(bazaarScreen, false);
                    break;
                }
            case ("quests"):
                {
                    GM.TabSwitcher(questScreen, false);
                    // The quest upgrade panel and quest details are hidden along with the screen;
                    // no other store closes sub-panels here.
                    GM.questMgr.HideUpgradePanel();
                    GM.questMgr.HideQuestDetails();
                    break;
                }
            case ("mulleteria"):
                {
                    GM.TabSwitcher(mulleteriaScreen, false);

                    break;
                }
            case ("banker"):
                {
                    GM.TabSwitcher(bankerScreen, false);

                    break;
                }
        }

        // Set after the switch for every key, so ActivateWindow below finds no open store and
        // refreshes only the hub.
        openStore = Feature.adventure;
        //refresh back to the marketplace
        if (GM.currentTab == GM.marketplaceGroup)
        {
            ActivateWindow();
        }
    }
    
    public void DeactivateTab()
    {
        // Stops the wiggle on every brewer and distiller slot in the apothecary, whether or not
        // the apothecary was the open store.
        GM.headerMgr.EndSpecialRotation();
        foreach (BrewerSlot br in GM.apothecaryMgr.brewingSlots)
        {
            br.wiggle.StopWiggling();
        }
        foreach (DistillerSlot d in GM.apothecaryMgr.distillerSlots)
        {
            d.wiggle.StopWiggling();
        }
    }
    

    //methods for directing the player to a specific store, used mostly in buttons
    public void DirectToAlchemist()
    {
        // ChangeTabs comes first so the marketplace is current when CloseStore checks
        // GM.currentTab. CloseAllStores must run before OpenStore, because every CloseStore call
        // sets openStore back to adventure; in the reverse order openStore would end as adventure.
        GM.ChangeTabs(GM.marketplaceGroup);
        // When the alchemist is already open, the screens are left as they are.
        if (openStore != Feature.alchemy)
        {
            CloseAllStores("alchemist");
            OpenStore("alchemist");
        }
    }

    public void DirectToApothecary(string tab)
    {
        // The mode switch below runs even when the apothecary was already open, so a button can
        // change the mode in place; an unrecognized tab string keeps the current mode.
        GM.ChangeTabs(GM.marketplaceGroup);
        if (openStore != Feature.apothecary)
        {
            CloseAllStores("apothecary");
            OpenStore("apothecary");
        }
        //then head to the right mode
        switch (tab)
        {
            case ("upgrade"):
                {
                    GM.apothecaryMgr.EnterUpgradeMode();
                    break;
                }
            case ("brew"):
                {
                    GM.apothecaryMgr.EnterBrewMode();
                    break;
                }
            case ("distill"):
                {
                    GM.apothecaryMgr.EnterDistillMode();
                    break;
                }
            case ("store"):
                {
                    GM.apothecaryMgr.EnterPurchaseMode();
                    break;
                }
        }
    }

    public void DirectToArmory()
    {
        GM.ChangeTabs(GM.marketplaceGroup);
        if (openStore != Feature.armory)
        {
            CloseAllStores("armory");
            OpenStore("armory");
        }
    }

    public void DirectToBazaar(string tab)
    {
        // Same flow as DirectToApothecary, with the tab strings mapped to BazaarMode values; an
        // unrecognized string keeps the current mode.
        GM.ChangeTabs(GM.marketplaceGroup);
        if (openStore != Feature.bazaar)
        {
            CloseAllStores("bazaar");
            OpenStore("bazaar");
        }
        //then head to the right mode
        switch (tab)
        {
            case ("upgrade"):
                {
                    GM.bazaarMgr.ChangeMode(BazaarMode.upgrades);
                    break;
                }
            case ("store"):
                {
                    GM.bazaarMgr.ChangeMode(BazaarMode.purchase);
                    break;
                }
            case ("trade"):
                {
                    GM.bazaarMgr.ChangeMode(BazaarMode.trade);
                    break;
                }
        }
    }

    public void DirectToQuestery()
    {
        // Same flow as DirectToAlchemist, using the quests key.
        GM.ChangeTabs(GM.marketplaceGroup);
        if (openStore != Feature.quests)
        {
            CloseAllStores("quests");
            OpenStore("quests");
        }
    }

    public void OpenStore(string which)
    {
        // Each case shows the screen, readies that store's manager, may fire a one-time hint and
        // records the store in openStore; an unknown key changes nothing. The keys match those of
        // CloseStore and CloseAllStores.
        Hint hintCheck;
        switch (which)
        {
            case ("alchemist"):
                {
                    GM.TabSwitcher(alchemyScreen, true);
                    GM.alchemyMgr.SetupOnStartup();
                    // Ends the header rotation that the hub started while the alchemist page is
                    // showing.
                    GM.headerMgr.EndSpecialRotation();

                    //bit of a hint that might not need to exist, fires the first time the player opens the alchemist who has vats
                    hintCheck = GM.player.GetHint(21);
                    if (hintCheck.completed is false)
                    {
                        //fire off the hintbox
                        GM.GenHintBox(ArrowDir.none, 0, 0, "This is the Alchemist shop.  The Alchemist can convert resources to other resources for a mullet fee.","Look\nHere",124);
                        hintCheck.CompleteHint();
                    }

                    openStore = Feature.alchemy;
                    break;
                }
            case ("achievements"):
                {
                    GM.TabSwitcher(achievementsScreen, true);
                    // The achievements page switches the header to rotation 0 instead of ending
                    // it.
                    GM.headerMgr.InitiateSpecialRotation(0);
                    GM.cheevMgr.UpdateCheevePage();

                    hintCheck = GM.player.GetHint(45);
                    if (hintCheck.completed is false)
                    {
                        //fire off the hintbox
                        GM.GenHintBox(ArrowDir.none, 0, 0, "This is the Cheese Mintery, where you can see information about Cheese Mints (achievements)", "Look\nHere");
                        hintCheck.CompleteHint();
                    }

                    openStore = Feature.achievements;
                    break;
                }
            case ("apothecary"):
                {
                    GM.TabSwitcher(apothecaryScreen, true);

                    hintCheck = GM.player.GetHint(22);
                    if (hintCheck.completed is false)
                    {
                        //fire off the hintbox
                        GM.GenHintBox(ArrowDir.none, 0, 0, "This is the Apothecary!  The Apothecary is all about potions and other items.", "Look\nHere", 130);
                        hintCheck.CompleteHint();
                    }

                    // Alert slot 3 is cleared before ActivateTab when the apothecary reopens in
                    // purchase mode; the next CheckNotifications pass may set it again.
                    if (GM.apothecaryMgr.apothecaryMode == ApothecaryMode.purchase)
                    {
                        GM.apothecaryMgr.apothecaryFeature.ClearAlert(3);
                    }
                    openStore = Feature.apothecary;
                    GM.apothecaryMgr.ActivateTab();
                    break;
                }
            case ("armory"):
                {
                    GM.TabSwitcher(armoryScreen, true);
                    GM.armoryMgr.ActivateTab();

                    openStore = Feature.armory;
                    break;
                }
            case ("bazaar"):
                {
                    GM.TabSwitcher(bazaarScreen, true);
                    GM.bazaarMgr.ActivatePage();

                    hintCheck = GM.player.GetHint(44);
                    if (hintCheck.completed is false)
                    {
                        //fire off the hintbox
                        GM.GenHintBox(ArrowDir.none, 0, 0, "This is the Bizarre Bazaar!  The Bazaar is all about materials (monster drops).", "Look\nHere");
                        hintCheck.CompleteHint();
                    }

                    openStore = Feature.bazaar;

                    // Bazaar alert slot 2 is cleared only when the bazaar reopens in purchase
                    // mode.
                    if (GM.bazaarMgr.bazaarMode == BazaarMode.purchase)
                    {
                        GM.bazaarMgr.bazaarFeature.ClearAlert(2);
                    }
                    break;
                }
            case ("quests"):
                {
                    GM.TabSwitcher(questScreen, true);
                    GM.questMgr.ActivateTab();
                    // Opening the quest screen clears quest alert slot 1 after the tab is
                    // activated.
                    GM.questMgr.questFeature.ClearAlert(1);

                    openStore = Feature.quests;

                    hintCheck = GM.player.GetHint(101);
                    if (hintCheck.completed is false)
                    {
                        //fire off the hintbox
                        GM.GenHintBox(ArrowDir.none, 0, 0, "This is Quester's Fest!  Here you can view quests to complete and earn quest crests.", "Look\nHere",1231);
                        hintCheck.CompleteHint();
                    }
                    break;
                }
            case ("mulleteria"): //no arbitrary limits in the mullet store; if the player wants to waste the resource, so be it
                {
                    GM.TabSwitcher(mulleteriaScreen, true);
                    // Only the confirmation toggle is set up here; this case fires no hint and
                    // activates no manager tab.
                    GM.purchaseMgr.SetConfirmationToggle();
                    openStore = Feature.mulleteria;

                    break;
                }
            case ("banker"):
                {
                    GM.TabSwitcher(bankerScreen, true);
                    GM.bankerMgr.ActivateTab();
                    openStore = Feature.banker;
                    break;
                }
        }
    }

    /// <summary>
    /// The marketplace and achievements features are unlocked before SetupOnStartup runs last, so
    /// the button pass there already sees achievements as unlocked and labels its button;
    /// CheckButtonUnlocks also runs after both unlocks.
    /// </summary>
    public void UnlockMarket()
    {
        //upon unlocking the marketplace, other related game features should also unlock
        GM.player.GetFeature(Feature.marketplace).Unlock(GM, false);
        GM.headerMgr.SetupOnStartup();
        GM.player.quester.UnlockQuester(GM);
        GM.player.GetFeature(Feature.achievements).Unlock(GM, false);
        GM.menuController.CheckButtonUnlocks();
        GM.alchemyMgr.SetupOnStartup();
        GM.cheevMgr.SetupOnStartup();
        // Refetches this manager's fields, including marketplaceFeature, so Update starts its
        // notification timer now that the feature is unlocked.
        SetupOnStartup();

    }
}
