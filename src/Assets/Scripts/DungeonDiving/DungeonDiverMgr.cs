/*
 * Runs the dungeon diving tab. FixedUpdate adds up time scaled by game speed, and Update uses that
 * time to advance every diver slot's dive instance and count down the upgrade reset timer.
 * SetupOnStartup resolves the feature, building, party and saved instances from GM.player and
 * fills the UI. ActivateTab refreshes it each time the tab is shown. UpdateBonuses copies global
 * modifiers into the dive* multiplier fields and pushes the new speed into every loaded instance,
 * so it runs before any display that reads those fields. Panels open and close through
 * GM.TabSwitcher, and upgrade points are recalculated through player.dungeonDivers before being
 * shown here.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DungeonDiverMgr : MonoBehaviour
{
    //Game Control
    private float tickTime;
    /// <summary>
    /// Update fires a tick when tickTime exceeds tickPeriod times game speed. At gameSpeed 2 the
    /// threshold is 2, but tickTime grows by fixedDeltaTime*2 per step, so a tick still comes about
    /// once a real second and carries about 2 seconds of game time.
    /// </summary>
    public readonly float tickPeriod = 1f;
    public GameManager GM;

    //The feature as a whole
    public GameFeature diverFeature;
    private Building diverBuilding;

    //The dungeon diver squad
    public Party divingParty;
    public DiveInstance selectedInstance;

    public Transform DebugButton;

    //XP bar
    public Slider diverXpBar;
    public TMP_Text diverXpText;
    public TextMeshProUGUI diverLevelText;
    public TMP_Text workerText;
    public TMP_Text numDiversText;

    //the dive instances - an array of diver slots, which each have a dive instance in them
    public Transform diverSlotGrid;
    /// <summary>
    /// Filled once in Awake from the slot grid's children. PopulateInstance maps the player's dive
    /// instances onto these slots by index.
    /// </summary>
    private DiverSlot[] diverSlots;

    //The resource boxes holding current points
    public Transform resourceBoxContainer;
    /// <summary>
    /// Filled in Awake. SetupOnStartup rebinds each box to the player's live resource of the type
    /// the box was configured with.
    /// </summary>
    private ResourceBox[] resourceBoxes;

    //Selected Hero
    public Hero selectedDiver;

    [Header("Feature Overlay Panel")]
    public bool overlayOpen = false;
    public CanvasGroup featureOverlay;
    public TMP_Text divingHeroes;
    public TMP_Text divingBonuses;
    public TMP_Text overlayPointsText;
    public TMP_Text overlayPointsEarned;
    public TMP_Text overlayPointsSpent;
    public TMP_Text overlayPointsLeft;
    public TMP_Text overlayResetTimeText;
    public Button overlayResetPointsButton;
    public Transform dungyMetricBox;
    /// <summary>
    /// SetupOnStartup loads these boxes in order with dungeons 1, 2, 3… up to the highest available
    /// dungeon.
    /// </summary>
    private DiveMetricBox[] dungyMetricBoxes;

    [Header("Select Dungeon Panel")]
    public CanvasGroup selectDungeonPanel;
    /// <summary>
    /// Set by DisplaySelectedDungeon and read by ChangeDiveDungeon and QueueNextDungeon. It stays
    /// null until a dungeon has been chosen.
    /// </summary>
    private MapData selectedDungeonData;
    public Image heroImage;
    public TMP_Text activityLevelText;
    public TMP_Text combatRatingText;
    public TMP_Text heroDiveSpeedText;
    public TMP_Text globalDiveSpeedText;
    public TMP_Text totalDiveSpeedText;
    public TMP_Text xpPerDiveText;
    public TMP_Text divesToNextLevelText;
    public Image selectedDungeonImage;
    public TMP_Text dungeonDurationText;
    public TMP_Text dungeonCompletionsText;
    public TMP_Text dungeonEnemyStrengthText;
    public TMP_Text pointsPerCompletionText;
    public TMP_Text pointsPerHourText;
    public Transform standardRewardsBox;
    private InventorySlot[] standardRewardsBoxes;
    public Transform uniqueRewardsBox;
    private InventorySlot[] uniqueRewardsBoxes;
    public Button diveButton;
    public Button queueButton;
    public Transform dungeonContainer;
    /// <summary>
    /// DisplayAvailableDungeons treats index i as dungeon level i+1, so the children have to be
    /// ordered by dungeon.
    /// </summary>
    private Image[] dungeonButtons;


    [Header("Diving Upgrades Panel")]
    public CanvasGroup divingUpgradesPanel;
    public Transform scrollingContent;
    public Transform upgradeNodeContainer;
    private DiverUpgradeNode[] diverUpgradeNodes;

    [Header("Calculated Numbers")]
    public int maxDivers;
    /// <summary>
    /// These point sources are only read in this class: the overlay lists them in this order and
    /// the upgrade tooltip repeats them.
    /// </summary>
    public int pointsFromFeature;
    public int pointsFromHeroes;
    public int pointsFromCompletions;
    public int pointsFromBuilding;
    public int pointsFromGlobalMod;

    public TMP_Text upgradePointAvailableText;
    public Toggle confirmUpgradesToggle;
    public Transform upgradeTipImage;
    public TMP_Text upgradePerClickText;
    /// <summary>
    /// ToggleUpgradePerClick cycles this value 5 → 10 → 100, and 100 means "as many as affordable".
    /// Because the field is not serialized, it starts at 5 on every run.
    /// </summary>
    [System.NonSerialized] public int upgradePerClick = 5;
    /// <summary>
    /// When false, ConfirmUpgrade tries up to upgradePerClick upgrades instead of one.
    /// </summary>
    public bool singleClick = true;

    public int earnedUpgPoints;
    public int usedUpgPoints;
    /// <summary>
    /// Always set in UpdatePointsAvailable as earnedUpgPoints minus usedUpgPoints.
    /// </summary>
    public int availableUpgPoints;


    /// <summary>
    /// Lets ActivateTab reopen and refresh the upgrade panel if it was left open when the tab was
    /// left.
    /// </summary>
    [System.NonSerialized] public bool upgPanelOpen = false;

    [Header("Upgrade Confirmation Panel")]
    public CanvasGroup upgConfirmationPanel;
    /// <summary>
    /// Set by ShowConfirmationBox and upgraded by ConfirmUpgrade, so the box has to be shown before
    /// confirming.
    /// </summary>
    public DiverUpgradeNode selectedUpgNode;
    public Image confirmationImage;
    public TMP_Text confirmationText;

    //Global Dungeon Diving modifiers
    public float diveSpeedBonus = 1f;
    /// <summary>
    /// These multipliers start at 1, which changes nothing, until UpdateBonuses overwrites them
    /// from the global modifiers.
    /// </summary>
    public double diveNormalRewardBonus = 1;
    public double diveSpecialRewardBonus = 1;
    public double diveCombatPowerBoost = 1;
    /// <summary>
    /// The overlay shows 0.06 divided by this value. For example, 1.2 gives 0.05.
    /// </summary>
    public float divePerCompIncBonus = 1f;
    public double diveHeroXpBonus = 1;
    /// <summary>
    /// Affect both the main dungeon diver xp bar, and the activity xp bar of the divers themselves
    /// </summary>
    public double diveFeatureXpBonus = 1;

    /// <summary>
    /// Caches the child component arrays, then turns each panel on so that components under it run
    /// their own Awake before TabSwitcher hides the panel again.
    /// </summary>
    private void Awake()
    {
        dungyMetricBoxes = dungyMetricBox.GetComponentsInChildren<DiveMetricBox>();
        resourceBoxes = resourceBoxContainer.GetComponentsInChildren<ResourceBox>();
        standardRewardsBoxes = standardRewardsBox.GetComponentsInChildren<InventorySlot>();
        uniqueRewardsBoxes = uniqueRewardsBox.GetComponentsInChildren<InventorySlot>();
        dungeonButtons = dungeonContainer.GetComponentsInChildren<Image>();
        diverSlots = diverSlotGrid.GetComponentsInChildren<DiverSlot>();
        diverUpgradeNodes = upgradeNodeContainer.GetComponentsInChildren<DiverUpgradeNode>();

        //need this for the awake to work
        divingUpgradesPanel.gameObject.SetActive(true);
        featureOverlay.gameObject.SetActive(true);
        selectDungeonPanel.gameObject.SetActive(true);
        upgConfirmationPanel.gameObject.SetActive(true);

        GM.TabSwitcher(divingUpgradesPanel, false, true);
        GM.TabSwitcher(featureOverlay, false, true);
        GM.TabSwitcher(selectDungeonPanel, false, true);
        GM.TabSwitcher(upgConfirmationPanel, false, true);
    }

    /// <summary>
    /// Only gathers time, and only while the game is running and the feature is unlocked. The
    /// advancing itself happens in Update, at most once per frame.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GM.gameIsRunning) return;

        //don't change the diving state if the feature isn't unlocked
        if (!diverFeature.unlocked) return;

        // Scaling by game speed lets faster speeds push dives forward proportionally.
        float adjustedRate = Time.fixedDeltaTime * GM.gameSpeed;
        tickTime += adjustedRate;
    }

    private void Update()
    {
        if (tickTime > tickPeriod * GM.gameSpeed)
        {
            // The reset cooldown drops by the same game time as the dives. It can go below zero,
            // and UpdateOverlayTimer treats any value at or below zero as ready.
            GM.player.dungeonDivers.resetUpgradesTimer -= tickTime;
            AdvanceAllInstances(tickTime); //can pass in deltatime and it will push all diving activities forward by that amount
            if (overlayOpen) UpdateOverlayTimer();
            // All the accumulated time was just handed to the instances, so zeroing it drops
            // nothing.
            tickTime = 0f;
        }
    }

    /// <summary>
    /// Sets every instance's remaining duration to 1 so it finishes on the next tick. ActivateTab
    /// shows the button for this only when cheats are enabled.
    /// </summary>
    public void DEBUGsetDivesToFinish()
    {
        foreach (DiveInstance instance in GM.player.dungeonDivers.diveInstances) 
        {
            instance.durationLeft = 1;
        }
    }

    /// <summary>
    /// The order matters. The feature, building and party are resolved first because UpdateBonuses
    /// reads diverFeature and AdjustWorkers reads diverBuilding. PopulateInstancesOnStartup relinks
    /// heroes and dungeon data before PopulateInstance loads the slots.
    /// </summary>
    public void SetupOnStartup()
    {

        diverFeature = GM.player.GetFeature(Feature.dungeonDiving);
        // The return value is ignored; the call is made to cache diverBuilding.
        GetDiverBuilding();
        divingParty = GM.heroMgr.GetParty(Activities.dungeonDive);
        PopulateInstancesOnStartup();
        UpdateSettings();
        GM.player.dungeonDivers.CalculateMaxDivers(GM); //this should ensure that diver capacity gets changed as divers are assigned after leaving the feature
        PopulateInstance();
        UpdateFeatureXP();
        UpdateBonuses();
        UpdatePointsAvailable();
        LoadNodes();
        UpdateUpgradeTip();
        // Passing 0 only refreshes the worker text and building slot; it skips the bonus
        // recalculation.
        AdjustWorkers(0);

        //resources
        foreach (ResourceBox box in resourceBoxes)
        {
            box.AssignResource(GM.player.GetResource(box.resource.type),0.5f);
            box.updateFrequency = 1500;
        }

        // Dungeon levels start at 1. With 4 boxes and highestMapAvailable 2, boxes 0 and 1 load
        // dungeons 1 and 2, and boxes 2 and 3 are left untouched.
        int level = 1;
        //setup the 4 individual dungeon diving metric boxes
        for (int i = 0; i < dungyMetricBoxes.Length; i++)
        {
            if (level > GM.player.maps.highestMapAvailable) break; //if we have gotten through the available dungeons, stop without causing an index error

            Map temp = GM.player.maps.GetMap(MapType.dungeon, level);
            dungyMetricBoxes[i].LoadDungeon(temp, GM);
            level++;
        }

        // Moves the upgrade tree's scroll content back to world x and y 0 while keeping its z.
        Vector3 backToTop = scrollingContent.position;
        backToTop.x = 0;
        backToTop.y = 0;
        scrollingContent.position = backToTop;
    }

    /// <summary>
    /// Recalculates diver capacity, resources and bonuses, because workers, heroes or resources may
    /// have changed while another tab was open.
    /// </summary>
    public void ActivateTab()
    {
        BGMcontroller.Instance.SwapMusic(AudioTrack.dungeonDiving, GM.player.settings.audioVolume);
        GM.headerMgr.InitiateSpecialRotation(10);
        GM.player.dungeonDivers.CalculateMaxDivers(GM); //this should ensure that diver capacity gets changed as divers are assigned after leaving the feature
        UpdateAllResources();
        UpdateBonuses();
        CheckForNewDiveResources();
        if (upgPanelOpen) ShowDivingUpgradesPanel();

        //if the queue button is unlocked, make the queue button visible
        if (GM.player.GetPurchase(87).purchased > 0)
        {
            // The queue button is visible only when purchase 87 has been bought at least once;
            // otherwise it is hidden.
            queueButton.gameObject.SetActive(true);
        }
        else
        {
            queueButton.gameObject.SetActive(false);
        }

        //hint
        if (GM.heroMgr.GetParty(Activities.dungeonDive).heroes.Count == 0) 
        {
            // Hint 700 is for a player with no diving heroes and hint 701 for one who has some.
            // Each marks itself completed, so it shows only once.
            Hint welcome = GM.player.GetHint(700);
            if (!welcome.completed)
            {
                GM.GenHintBox(ArrowDir.none, 0, 0, "Welcome to the Dungeon Divers feature.  You have no diving heroes.  Go set a hero to the diving activity and then come back.");
                welcome.CompleteHint();
            }
            
        }
        else
        {
            Hint welcome = GM.player.GetHint(701);
            if (!welcome.completed)
            {
                GM.GenHintBox(ArrowDir.none, 0, 0, "Welcome to the Dungeon Divers feature.  Here heroes sneak through dungeons you've previously completed for rewards and upgrade points.", "", 702);
                welcome.CompleteHint();
            }
            
        }
        // The debug finish button follows the cheats setting on every activation.
        if (GM.player.settings.GetSetting(SettingType.cheatsEnabled).value) DebugButton.gameObject.SetActive(true);
        else DebugButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Advances the progress of all of the instances and returns the number of completions
    /// </summary>
    /// <param name="duration"></param>
    /// <param name="offline">Flags if the duration was from offline play - different dive results screen</param>
    /// <returns></returns>
    public int AdvanceAllInstances(float duration, bool offline = false)
    {
        // Slots with no instance are skipped. For example, slots returning 0, 2 and 1 completions
        // give 3, and the XP bar is redrawn once after the loop rather than once per slot.
        bool gainedFeatureXp = false;
        int totalCompletions = 0;
        foreach (DiverSlot diverSlot in diverSlots) 
        {
            if (diverSlot.diveInstance != null) 
            {
                int instanceCompletions = diverSlot.AdvanceProgress(duration, offline);
                if (instanceCompletions > 0)
                {
                    //if there were any completions we need to update the dungeon diver feature xp
                    gainedFeatureXp = true;
                }
                totalCompletions += instanceCompletions;
            }
        }
        if (gainedFeatureXp) UpdateFeatureXP();
        return totalCompletions;
    }

    /// <summary>
    /// Passes amount to GM.AdjustWokers and then shows the feature's assigned worker count. Workers
    /// feed dive speed through GetWorkerBonus, so a nonzero change recalculates the bonuses and, if
    /// the overlay is open, its bonus text.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        GM.AdjustWokers(diverFeature, amount);
        workerText.text = diverFeature.assignedWorkers.ToString("n0");

        if (amount != 0)
        {
            UpdateBonuses();
            if (overlayOpen) UpdateOverlayBonuses();
        }

        // Needs diverBuilding to have been resolved by GetDiverBuilding first.
        GM.fortressMgr.GetBuildingSlot(diverBuilding.id).UpdateWorkers();
    }

    /// <summary>
    /// Closes the confirmation panel without buying anything.
    /// </summary>
    public void CancelUpgrade()
    {
        GM.TabSwitcher(GM.dungeonDiverMgr.upgConfirmationPanel, false, false);
    }

    /// <summary>
    /// Needs selectedDungeonData from DisplaySelectedDungeon. The duration is recomputed only when
    /// the dungeon actually changes, and the slots are then reloaded to show the new dungeon.
    /// </summary>
    public void ChangeDiveDungeon()
    {   //update the dive instance
        if (selectedInstance.dungeonID != selectedDungeonData.mapLevel) 
        {
            selectedInstance.dungeonData = selectedDungeonData;
            selectedInstance.dungeonID = selectedDungeonData.mapLevel;
            selectedInstance.SetDuration(GM);
        }

        HideDungeonSelectionPanel();

        PopulateInstance();
    }

    /// <summary>
    /// Reveals a box once its resource amount becomes positive and its updateFrequency is zero or
    /// less.
    /// </summary>
    public void CheckForNewDiveResources()
    {
        //check the diving resource boxes to see if they should be showing up after gaining a dive resource for the first time
        foreach(ResourceBox box in resourceBoxes)
        {
            if(box.resource.amount > 0 && box.updateFrequency <= 0)
            {
                box.ShowThis(1f);
            }
        }
    }

    /// <summary>
    /// unlockNodeRequired and unlockLevelsRequired are read in parallel by index, and a node
    /// unlocks only when every required node has reached its level. For example, requirements [3,5]
    /// with levels [2,1], where node 3 is at 2 and node 5 is at 0, leave the node locked. An empty
    /// requirement list unlocks the node at once.
    /// </summary>
    public void CheckForUnlocks()
    {
        foreach (DiverUpgradeNode node in diverUpgradeNodes)
        {
            if (!node.upgrade.unlocked)
            {
                //go through the list of required nodes.  If one isn't unlocked yet, move on
                int i = 0;
                bool showNode = true;
                foreach(int nodeID in node.data.unlockNodeRequired)
                {
                    if (GM.player.dungeonDivers.GetDiverUpgrade(nodeID).level < node.data.unlockLevelsRequired[i])
                    {
                        showNode = false;
                    }

                    i++;
                }

                //if we made it through the gauntlet, show the node
                if (showNode)
                {
                    node.UnlockNode();
                }
            }
        }
    }

    /// <summary>
    /// Each pass calls the node's Upgrade, and a false result stops the loop. In "Max" mode (100)
    /// that means up to 100 attempts that end as soon as points run out or the node is maxed.
    /// </summary>
    public void ConfirmUpgrade()
    {
        //purchase one if this is single/unchecked
        int howManyTimes = 1;

        //if its in multi mode, update with the appropriate number of upgrades
        if (!singleClick) howManyTimes = GM.dungeonDiverMgr.upgradePerClick;

        //do the upgrading
        for (int i = 0; i < howManyTimes; i++)
        {
            //if there was insufficient upgrade points or you're at max, stop the buying loop
            if (!selectedUpgNode.Upgrade()) break;
        }


        // The panel closes whether or not any upgrade succeeded.
        GM.TabSwitcher(GM.dungeonDiverMgr.upgConfirmationPanel, false, false);
    }

    /// <summary>
    /// The header's special rotation is ended unless the caller asks to skip it.
    /// </summary>
    public void DeactivateTab(bool skipRotation)
    {
        if (!skipRotation) GM.headerMgr.EndSpecialRotation();
    }

    /// <summary>
    /// Walks button indexes 0 to highestMapAvailable-1 as dungeons 1 to highestMapAvailable. Locked
    /// maps are hidden, unfinished ones are shown but not clickable, and every button past the
    /// range is hidden. For example, highestMapAvailable 3 with 6 buttons sets up buttons 0–2 and
    /// hides 3–5.
    /// </summary>
    public void DisplayAvailableDungeons()
    {
        int level = 0;
        for (; level <= (GM.player.maps.highestMapAvailable-1); level++)
        {

            Map map = GM.player.maps.GetMap(MapType.dungeon, (level + 1));
            if (map.unlocked) 
            {
                map.GetData();
                if (map.mapLevel == selectedInstance.dungeonID)
                {
                    // The first text child marks the dungeon being dived now and the second marks
                    // the queued one. Both are cleared otherwise, so stale labels don't stay.
                    dungeonButtons[level].GetComponentsInChildren<TMP_Text>()[0].text = "Currently\nDiving";
                    dungeonButtons[level].GetComponentsInChildren<TMP_Text>()[1].text = "";
                }
                else if (map.mapLevel == selectedInstance.queuedNext)
                {
                    dungeonButtons[level].GetComponentsInChildren<TMP_Text>()[0].text = "";
                    dungeonButtons[level].GetComponentsInChildren<TMP_Text>()[1].text = "Queued\nNext";
                }
                else
                {
                    dungeonButtons[level].GetComponentsInChildren<TMP_Text>()[0].text = "";
                    dungeonButtons[level].GetComponentsInChildren<TMP_Text>()[1].text = "";
                }
                dungeonButtons[level].gameObject.SetActive(true);
                if (map.IsComplete())
                {
                    dungeonButtons[level].GetComponent<Button>().interactable = true;
                    // Tooltips are keyed by the button's GameObject name, so each button needs a
                    // unique name.
                    GM.tooltipPopup.tooltips[dungeonButtons[level].name] = "Dungeon " + map.mapLevel + " - " + map.data.mapName + "\n\nDungeon has been completed and is available for diving";
                }
                else 
                {
                    dungeonButtons[level].GetComponent<Button>().interactable = false;
                    GM.tooltipPopup.tooltips[dungeonButtons[level].name] = "Dungeon " + map.mapLevel + " - " + map.data.mapName + "\n\nDungeon has not been completed - diving is unavailable";
                } 
            }
            else dungeonButtons[level].gameObject.SetActive(false);

        }
        //set the rest to non-visible
        for (; level < dungeonButtons.Length; level++)
        {
            dungeonButtons[level].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clicking the dungeon that is already shown returns early and leaves the panel as it is.
    /// </summary>
    public void DisplaySelectedDungeon(int dungeonID)
    {
        if (selectedDungeonData != null)
        {
            if (selectedDungeonData.mapLevel == dungeonID) return; //no need to reload the same data if the player clicks the dungeon again
        }

        selectedDungeonImage.gameObject.SetActive(true);
        // Loads the sprite from Resources at "Maps/Nodes/dungeon" followed by the id.
        selectedDungeonImage.sprite = Resources.Load<Sprite>("Maps/Nodes/dungeon" + dungeonID);

        Map map = GM.player.maps.GetMap(MapType.dungeon, dungeonID);

        selectedDungeonData = map.GetData();

        //create a mock up dungeon instance for calculations
        DiveInstance diveInstance = new DiveInstance(selectedInstance.hero, GM, dungeonID);

        // A throwaway DiveInstance for the selected hero supplies the effective duration, so the
        // figures match what a real dive would use.
        dungeonDurationText.text = DisplayConversions.FormatTime_D_H_M_S(diveInstance.durationEffective, 2);
        dungeonEnemyStrengthText.text = selectedDungeonData.baseEnemyStats.ToString("n0");
        dungeonCompletionsText.text = map.metrics.GetMetricValue(MetricType.diveCompletions).ToString("n0");
        pointsPerCompletionText.text = selectedDungeonData.pointsPerCompletion.ToString("n0");
        // Gives points per hour. For example, 30 points over 1800 s gives 30 / 0.5 = 60, which
        // shows as "60" with no decimals. Values up to 1 show two decimals, values under 10 show
        // one, and values of 100 or more use K/M/B/T.
        float pph = selectedDungeonData.pointsPerCompletion / (diveInstance.durationEffective / 3600f);
        if (pph <= 1) pointsPerHourText.text = pph.ToString("n2");
        else if (pph < 10) pointsPerHourText.text = pph.ToString("n1");
        else if (pph < 100) pointsPerHourText.text = pph.ToString("n0");
        else pointsPerHourText.text = DisplayConversions.Display_KMBT(pph);

        //don't let the player requeue the same dungeon
        if (selectedInstance.dungeonID == dungeonID)
        {
            // Diving into or queuing the dungeon that is already active is blocked.
            diveButton.interactable = false;
            queueButton.interactable = false;
        }
        else
        {
            diveButton.interactable = true;
            queueButton.interactable = true;
        }


        // The value GainActivityExp returns for the mock duration, with these flags, is shown as
        // XP per dive.
        double xpPerDive = selectedInstance.hero.GainActivityExp(Activities.dungeonDive, diveInstance.durationEffective, GM, false, true);
        // Computes needed XP divided by XP per dive divided by 1.05, rounded up. For example, 1000
        // needed at 100 per dive gives 10 / 1.05 ≈ 9.52, shown as 10.
        int divesToNextLevel = Mathf.CeilToInt((float)selectedInstance.hero.GetActivityProgress(Activities.dungeonDive).GetExpForNextLevel() / (float)xpPerDive / 1.05f);
        xpPerDiveText.text = DisplayConversions.Display_KMBT(xpPerDive);
        divesToNextLevelText.text = DisplayConversions.ConvertNumberForDisplay(divesToNextLevel);

        // Each reward is copied into a new Resource so that scaling by the bonus leaves the
        // dungeon's own reward list unchanged. Any boxes past the reward count are hidden.
        int resCounter = 0;
        foreach (Resource resource in selectedDungeonData.uniqueDiveRewards)
        {
            Resource thisResource = new Resource(resource.type, resource.amount);
            thisResource.amount *= diveSpecialRewardBonus;
            uniqueRewardsBoxes[resCounter].gameObject.SetActive(true);
            uniqueRewardsBoxes[resCounter].AddResource(thisResource);
            resCounter++;
        }
        for (; resCounter < uniqueRewardsBoxes.Length; resCounter++)
        {
            uniqueRewardsBoxes[resCounter].gameObject.SetActive(false);
        }

        resCounter = 0;
        foreach (Resource resource in selectedDungeonData.completionRewards)
        {
            Resource thisResource = new Resource(resource.type, resource.amount);
            thisResource.amount *= diveNormalRewardBonus;
            standardRewardsBoxes[resCounter].gameObject.SetActive(true);
            standardRewardsBoxes[resCounter].AddResource(thisResource);
            resCounter++;
        }
        for (; resCounter < standardRewardsBoxes.Length; resCounter++)
        {
            standardRewardsBoxes[resCounter].gameObject.SetActive(false);
        }

        Hint showDungeon = GM.player.GetHint(704);
        if (!showDungeon.completed)
        {
            // Hint 704 points at the detail area and shows only once.
            GM.GenHintBox(ArrowDir.left, -111, -118, "Here is diving information for that dungeon.  Dungeons take 5% longer each time they are completed.", "Look\nHere");
            showDungeon.CompleteHint();
        }
    }

    /// <summary>
    /// Applies the global feature XP multiplier first. Above level 5, XP is also scaled by 0.97
    /// raised to the whole level, so at level 10 an amount of 100 becomes about 73.7. The factor
    /// jumps straight from 1 to about 0.83 at level 6.
    /// </summary>
    public void GainFeatureXP(double amount)
    {
        //apply global modifiers
        amount *= diveFeatureXpBonus;

        //past level 5, the xp gained shrinks as the feature levels up
        if (diverFeature.level > 5) amount *= System.Math.Pow(0.97, diverFeature.level);

        diverFeature.GainXP(amount, GM);
        this.UpdateFeatureXP();
    }

    /// <summary>
    /// Fetches and caches building 67 lazily, and fetches it again when the cached building has id
    /// 0.
    /// </summary>
    public Building GetDiverBuilding()
    {
        if (diverBuilding == null) diverBuilding = GM.player.fortress.GetBuilding(67);
        else if (diverBuilding.id == 0) diverBuilding = GM.player.fortress.GetBuilding(67);
        return diverBuilding;
    }

    /// <summary>
    /// Adds up the diveCompletions metric over every dungeon map, converting each value to int.
    /// </summary>
    public int GetTotalNumberOfDives()
    {
        int totalCompletions = 0;
        foreach (Map map in GM.player.maps.dungeons)
        {
            totalCompletions += System.Convert.ToInt32(map.metrics.GetMetricValue(MetricType.diveCompletions));
        }
        return totalCompletions;
    }

    public void HideDungeonSelectionPanel()
    {
        GM.TabSwitcher(selectDungeonPanel, false, false);
    }

    /// <summary>
    /// Clears upgPanelOpen so that ActivateTab won't reopen the panel.
    /// </summary>
    public void HideUpgradePanel()
    {
        GM.TabSwitcher(divingUpgradesPanel, false, false);
        upgPanelOpen = false;
    }

    public void LoadNodes()
    {
        foreach (DiverUpgradeNode node in diverUpgradeNodes)
        {
            node.LoadUpgrade();
        }
    }

    /// <summary>
    /// Called on activate of the feature - goes through and sets up or hides the diving slots
    /// </summary>
    public void PopulateInstance()
    {
        // Instance i goes into slot i and the remaining slots are hidden. The counter text then
        // reads, for example, "2 / 5".
        int counter = 0;
        foreach (DiveInstance instance in GM.player.dungeonDivers.diveInstances)
        {
            diverSlots[counter].LoadInstance(instance);
            counter++;
        }

        //hide the rest of the slots
        for (; counter < diverSlots.Length; counter++)
        {
            diverSlots[counter].HideSlot();
        }

        numDiversText.text = GM.player.dungeonDivers.diveInstances.Count.ToString() + " / " + maxDivers;
    }

    /// <summary>
    /// Saved instances keep only ids, so this relinks each hero by heroID and rebuilds the dungeon
    /// data from dungeonID. Instances with dungeonID 0 are skipped.
    /// </summary>
    public void PopulateInstancesOnStartup()
    {
        foreach (DiveInstance instance in GM.player.dungeonDivers.diveInstances)
        {
            if (instance.dungeonID != 0) //if its a placedholder instance, it doesn't require this data
            {
                instance.hero = GM.player.GetHero(instance.heroID);
                instance.dungeonData = new MapData(instance.dungeonID, MapType.dungeon);
            }
        }
    }

    /// <summary>
    /// Queues the selected dungeon only when it differs from the current one, then refreshes the
    /// buttons and resets the selection panel's details.
    /// </summary>
    public void QueueNextDungeon()
    {
        if (selectedInstance.dungeonID != selectedDungeonData.mapLevel)
        {
            selectedInstance.queuedNext = selectedDungeonData.mapLevel;
        }
        DisplayAvailableDungeons();
        ShowDungeonSelectionPanel(selectedInstance.hero);
    }

    /// <summary>
    /// Works out the count and cost shown. Single mode is 1 level at node.cost. Mode 100 is as many
    /// levels as availableUpgPoints can buy. Otherwise it is the smaller of upgradePerClick and the
    /// levels left to max, so with 3 levels left and 10 per click the count is 3.
    /// </summary>
    public void ShowConfirmationBox(DiverUpgradeNode node, bool single)
    {
        //turn on the panel
        GM.TabSwitcher(GM.dungeonDiverMgr.upgConfirmationPanel, true, false);
        //set up the node display 
        selectedUpgNode = node;
        confirmationImage.sprite = node.upgradeImage.sprite;
        int cost;
        int number=1;
        if (single)
        {
            number = 1;
            cost = node.cost;
        }
        else if (upgradePerClick == 100)
        {
            //then we want to purchase max levels
            cost = node.data.CalculateCostForMaxAffordable(node.upgrade.level, availableUpgPoints);
            number = node.data.CalculateMaxAffordableLevels(node.upgrade.level, availableUpgPoints);
        }
        else
        {
            if (node.data.CalculateLevelsToMax(node.upgrade.level) < upgradePerClick)
            {  //if its less to buy up to max level then I'll buy that amount
                number = node.data.CalculateLevelsToMax(node.upgrade.level);
            }
            else
            {
                number = upgradePerClick;
            }
            cost = node.data.CalcCostForMultipleLevels(node.upgrade.level, number);
        }
        // The smallcaps tags are TextMeshPro rich text around the upgrade name.
        confirmationText.text = "Confirm upgrading\n\n<smallcaps>" + node.data.name + "</smallcaps>\n" + node.data.desc + "\n\n" + number + " times for " + cost + " upgrade points?";
    }

    /// <summary>
    /// Recalculates points and the tooltip before each node refreshes its status, so the nodes see
    /// the current available points.
    /// </summary>
    public void ShowDivingUpgradesPanel()
    {
        GM.TabSwitcher(divingUpgradesPanel, true, false);
        upgPanelOpen = true;

        UpdatePointsAvailable();
        UpdateUpgradeTip();

        foreach (DiverUpgradeNode node in diverUpgradeNodes)
        {
            node.UpdateStatus();
        }

        Hint upgradeNode = GM.player.GetHint(702);
        if (!upgradeNode.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "This is the upgrade panel where you can spend your dungeon diving upgrade points.", "", 710);
            upgradeNode.CompleteHint();
        }
    }

    /// <summary>
    /// Fills the hero's stats and resets every dungeon detail to "--", with dive and queue disabled
    /// until DisplaySelectedDungeon runs. Total speed is the hero bonus times the global bonus, so
    /// 1.5 × 2 gives 3.
    /// </summary>
    public void ShowDungeonSelectionPanel(Hero hero)
    {
        GM.TabSwitcher(selectDungeonPanel, true, false);
        //update, incase it needed to be done for some reason - (gaining divex when the screen is closed - opening worker panel etc)
        UpdateBonuses();

        heroImage.sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar);
        activityLevelText.text = hero.GetActivityProgress(Activities.dungeonDive).level.ToString("n0");
        combatRatingText.text = hero.GetCombatRating(GM, true).ToString("n0");
        selectedDungeonImage.gameObject.SetActive(false);
        dungeonDurationText.text = "--";
        float heroSpeedBonus = hero.GetDiveSpeedBonus(GM);
        heroDiveSpeedText.text = DisplayConversions.Xmult(heroSpeedBonus,2);
        globalDiveSpeedText.text = DisplayConversions.Xmult(diveSpeedBonus,2);
        totalDiveSpeedText.text = DisplayConversions.Xmult(heroSpeedBonus * diveSpeedBonus, 1);
        xpPerDiveText.text = "--";
        pointsPerCompletionText.text = "--";
        pointsPerHourText.text = "--";
        dungeonCompletionsText.text = "--";
        divesToNextLevelText.text = "--";
        dungeonEnemyStrengthText.text = "--";
        diveButton.interactable = false;
        queueButton.interactable = false;
        foreach (InventorySlot box in standardRewardsBoxes)
        {
            box.gameObject.SetActive(false);
        }
        foreach (InventorySlot box in uniqueRewardsBoxes)
        {
            box.gameObject.SetActive(false);
        }

        DisplayAvailableDungeons();

        Hint selectPopup = GM.player.GetHint(703);
        if (!selectPopup.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "This is the dungeon selection panel.  Choose a dungeon to see more about it");
            selectPopup.CompleteHint();
        }
    }

    /// <summary>
    /// Flips the saved setting, then syncs the toggle with SetIsOnWithoutNotify so that its
    /// onValueChanged event isn't raised again.
    /// </summary>
    public void ToggleConfirmUpgrades()
    {
        GM.player.dungeonDivers.confirmUpgrades = !GM.player.dungeonDivers.confirmUpgrades;
        UpdateSettings();
    }

    /// <summary>
    /// Opening the overlay refreshes bonuses and points before writing the text, because either may
    /// have changed on other screens. The flag flips after the branch, so each branch tests the old
    /// state.
    /// </summary>
    public void ToggleOverlay()
    {
        if (overlayOpen)
        {
            GM.TabSwitcher(featureOverlay, false, false);
        }
        else
        {
            GM.TabSwitcher(featureOverlay, true, false);

            //update any numbers that could possibly change in other screens
            UpdateBonuses();
            UpdatePointsAvailable(); //since this will recalc upgrade points, we don't need to do it separately

            divingHeroes.text = divingParty.heroes.Count.ToString();
            // Starts with a newline and then writes one value per line in a fixed order, matching
            // labels laid out beside it.
            overlayPointsText.text = "\n" + pointsFromFeature.ToString("n0") + "\n" + pointsFromHeroes.ToString("n0") + "\n" + pointsFromCompletions.ToString("n0") + "\n" + pointsFromBuilding.ToString("n0") + "\n" + pointsFromGlobalMod.ToString("n0");
            overlayPointsEarned.text = earnedUpgPoints.ToString("n0");
            overlayPointsSpent.text = usedUpgPoints.ToString("n0");
            overlayPointsLeft.text = availableUpgPoints.ToString("n0");
            UpdateOverlayTimer();
            UpdateOverlayBonuses();

            //metric boxes
            for (int i = 0; i < dungyMetricBoxes.Length; i++)
            {
                //the metric boxes will hide themselves above the highest available dungeon
                dungyMetricBoxes[i].UpdateMetric();
            }
        }
        overlayOpen = !overlayOpen;
    }

    /// <summary>
    /// Any value other than 5, 10 or 100 is left unchanged, though the label is still rewritten.
    /// </summary>
    public void ToggleUpgradePerClick()
    {
        switch (upgradePerClick)
        {
            case 5:
                upgradePerClick = 10;
                break;
            case 10:
                upgradePerClick = 100;
                break;
            case 100:
                upgradePerClick = 5;
                break;
        }

        if (upgradePerClick == 100) upgradePerClickText.text = "Max";
        else upgradePerClickText.text = upgradePerClick + "x";
    }

    public void UpdateAffordability()
    {
        foreach (DiverUpgradeNode node in diverUpgradeNodes)
        {
            node.UpdateStatus();
            
        }
    }

    /// <summary>
    /// Can be used in a generic call if we want to update all the res boxes, rather than select ones we know we are changing/adding to
    /// </summary>
    public void UpdateAllResources()
    {
        foreach (ResourceBox box in resourceBoxes)
        {
            box.UpdateAmountDisplayed();
        }
    }

    /// <summary>
    /// Dive speed is the worker bonus times the global diveSpeed modifier, passed through
    /// CustomFunx.Softcap with 50 and 0.8. The other multipliers are copied straight from their
    /// global modifiers.
    /// </summary>
    public void UpdateBonuses()
    {
        //soften it by level
        float diveSpeedMod = (float)diverFeature.GetWorkerBonus(0.01, GM);

        GM.GetGlobalModValue(GlobalModTypes.diveBoost);

        //phase 1 - apply the diving upgrade - which has been modified by softcap before applying to globalMod
        diveSpeedBonus = (float)CustomFunx.Softcap((float)GM.GetGlobalModValue(GlobalModTypes.diveSpeed) * diveSpeedMod, 50, 0.8);

        diveNormalRewardBonus = GM.GetGlobalModValue(GlobalModTypes.diveNormalRewards);
        diveSpecialRewardBonus = GM.GetGlobalModValue(GlobalModTypes.diveSpecialRewards);
        diveCombatPowerBoost = GM.GetGlobalModValue(GlobalModTypes.diveCombatPower);
        divePerCompIncBonus = (float)GM.GetGlobalModValue(GlobalModTypes.diveTimeIncreasePerCompetion);
        diveHeroXpBonus = GM.GetGlobalModValue(GlobalModTypes.diveHeroXP);
        diveFeatureXpBonus = GM.GetGlobalModValue(GlobalModTypes.diveFeatureXP);

        //phase II - update the changes on all existing instances
        foreach (var divePrefab in diverSlots)
        {
            if (divePrefab.diveInstance != null)
            {
                divePrefab.diveInstance.SetEffectiveSpeed(GM);
            }
        }
    }

    public void UpdateFeatureXP()
    {
        diverLevelText.text = diverFeature.level.ToString("n0");
        diverXpBar.value = diverFeature.GetXpPercentage();
        diverXpText.text = diverFeature.GetXpString();
    }

    public void UpdateOverlayBonuses()
    {
        //"Divers / Mult / Mult / Mult / Token Boost\n/ Mult / 1 token in / Mult / Mult"
        divingBonuses.text = maxDivers.ToString() + "\n";
        // Speeds above 50, the same value passed to the softcap, are shown in green.
        if (diveSpeedBonus > 50) divingBonuses.text += "<color=green>" + DisplayConversions.Xmult(diveSpeedBonus,2) + "</color>\n";
        else divingBonuses.text += DisplayConversions.Xmult(diveSpeedBonus,2) + "\n";
        divingBonuses.text += DisplayConversions.Xmult(diveSpecialRewardBonus,2) + "\n" + 
            DisplayConversions.Xmult(diveNormalRewardBonus,2) + "\n" + 
            DisplayConversions.Xmult(diveCombatPowerBoost,2) + "\n" 
            + DisplayConversions.Display_KMBT(pointsFromGlobalMod) + "\n" +
            DisplayConversions.Percentage((0.06f / (divePerCompIncBonus)),2) + "\n" +
            DisplayConversions.Xmult(diveHeroXpBonus,2) + "\n" + DisplayConversions.Xmult(diveFeatureXpBonus,2) + "\n";
    }

    /// <summary>
    /// A timer at or below zero enables the reset button; otherwise the button is disabled and the
    /// remaining time is shown.
    /// </summary>
    public void UpdateOverlayTimer()
    {
        if (GM.player.dungeonDivers.resetUpgradesTimer <= 0)
        {
            overlayResetPointsButton.interactable = true;
            overlayResetTimeText.text = "Now!";
        }
        else
        {
            overlayResetPointsButton.interactable = false;
            overlayResetTimeText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.dungeonDivers.resetUpgradesTimer,2);
        }
    }

    /// <summary>
    /// Called whenever you want to refresh the number of upgrade points the player has.
    /// Does output to the UI, but points are calculate in dungeon mgr by calling functions there.
    /// </summary>
    public void UpdatePointsAvailable()
    {
        GM.player.dungeonDivers.CalculateEarnedUpgradePoints(GM);
        GM.player.dungeonDivers.CalculateSpentUpgradePoints(GM);
        availableUpgPoints = earnedUpgPoints - usedUpgPoints;

        //Send the newly calculated append this to the main screen.
        upgradePointAvailableText.text = availableUpgPoints.ToString("n0");

        //add an alert for having lots of points
        if(availableUpgPoints >= 100)
        {
            diverFeature.AddAlert(0, "You have " + DisplayConversions.Display_KMBT(availableUpgPoints) + " dive tokens to spend (but maybe you're saving up for something big)!");
        }
        else
        {
            diverFeature.ClearAlert(0);
        }
    }

    /// <summary>
    /// Shows the saved confirm-upgrades choice on the toggle without firing its callback.
    /// </summary>
    public void UpdateSettings()
    {
        confirmUpgradesToggle.SetIsOnWithoutNotify(GM.player.dungeonDivers.confirmUpgrades);
    }

    /// <summary>
    /// Builds the tooltip from the current field values, so it runs after the points have been
    /// recalculated.
    /// </summary>
    public void UpdateUpgradeTip()
    {
        GM.tooltipPopup.tooltips[upgradeTipImage.name] = "Points earned from:\n" +
            "Feature Levels: " + pointsFromFeature + "\nHero Activity Levels: " + pointsFromHeroes + "\nDive Completions: " + pointsFromCompletions + "\n" +
            "Diver's Den Building: " + pointsFromBuilding + "\nBonus Points: " + pointsFromGlobalMod + "\n\nPoints Spent: " + usedUpgPoints;
    }


}
