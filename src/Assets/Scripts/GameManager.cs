/*
 * Runs the game loop and startup for the whole game. It owns the Player, sets up the feature
 * managers and turns time gathered in FixedUpdate into periodic ticks that Update handles. Start
 * either restores DataStorage.Save through SetUpLoadedGame or builds a fresh Player in
 * StartNewGame; both call SetupOnStartUp and the managers' own startup methods before play begins.
 * Each tick (buff decay, popup and time mullet upkeep, autosave, slow upkeep, server time and
 * cloud save checks) fires once its timer passes its period, and then that timer is reset.
 * gameEpochTime is fetched from a time server and advanced locally; it drives offline time, the
 * epoch day rollover with its daily rewards and quest resets, and save timestamps, while
 * ChangeTabs, PopUpBox and the plot, hint and confirmation panels are the UI entry points other
 * scripts call.
 */
using Unity.Services.Authentication;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine.Networking;
using System.Globalization;
using UnityEngine.SceneManagement;

/// <summary>
/// Other scripts get this instance as a parameter (many calls here pass this), which lets them
/// reach the Player, the managers and the global modifiers through one object.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Rebuilt from ParticleMilestone.GetMilestoneList by BuildParticleMilestoneList; NonSerialized
    /// keeps Unity from serializing it or showing it in the inspector, so each run starts from an
    /// empty list.
    /// </summary>
    [System.NonSerialized] public List<ParticleMilestone> particleMilestones = new List<ParticleMilestone>();
    /// <summary>
    /// Searched by groupId in GetAchievementData, which returns null when no group has that id.
    /// </summary>
    [System.NonSerialized] public List<AchievementGroupData> achievementData = new List<AchievementGroupData>();
    /// <summary>
    /// Queue of popups waiting to be shown: PopUpBox puts importance 3 and above at index 0 and
    /// appends the rest, and it skips any message whose text is already queued.
    /// </summary>
    [System.NonSerialized] public List<PopUpMessage> popupMessages = new List<PopUpMessage>();

    /// <summary>
    /// Autosave slot. It is switched between 1 and 2 before every autosave, so the two newest
    /// autosaves sit in separate files; SaveGame calls from quitting or returning to the menu reuse
    /// the current value.
    /// </summary>
    public int currentSaveSlot = 1;

    /// <summary>
    /// Cache holding one GlobalModifier per GlobalModTypes value. GetGlobalModValue adds an entry
    /// the first time a type is requested.
    /// </summary>
    [Header("Global Mods")]
    public List<GlobalModifier> globalMods = new List<GlobalModifier>();

    /// <summary>
    /// Set at the end of SetUpLoadedGame to the compHeatThreshold modifier.
    /// </summary>
    public GlobalModifier selectedGlobalMod;
    /// <summary>
    /// Set true only after SetUpLoadedGame or StartNewGame has finished.
    /// </summary>
    public bool gameHasBeenLoaded = false;
    /// <summary>
    /// Current time in Unix seconds. Each GetServerTime response replaces it, and FixedUpdate
    /// advances it by fixedDeltaTime between fetches, so it keeps moving when a request fails or is
    /// slow.
    /// </summary>
    public double gameEpochTime;
    /// <summary>
    /// Epoch day index last processed; UpdateEpochDay compares the clock against it and
    /// AdvanceEpochDay overwrites it.
    /// </summary>
    public int currentEpochDay;
    public TMP_Text versionText;
    
    public Player player;
    /// <summary>
    /// Multiplier on the game-time timers in FixedUpdate; Update scales several tick thresholds by
    /// the same factor.
    /// </summary>
    public float gameSpeed = 1f;
    /// <summary>
    /// Gates the game-time timers in FixedUpdate. It is false while the offline progress panel or a
    /// pausing plot box is open.
    /// </summary>
    public bool gameIsRunning = false;
    /// <summary>
    /// True while a panel from GeneratePlotBox, GenerateArtifactPlot or GenerateBookPlot is shown;
    /// ClosePlotBox clears it.
    /// </summary>
    public bool plotBoxOpen = false;

    /// <summary>
    /// savePeriod is the autosave interval in real seconds. saveTime grows by unscaled
    /// fixedDeltaTime, so game speed does not change how often autosaves happen.
    /// </summary>
    [Header("Time Variables")]
    private readonly float savePeriod = 30f;
    /// <summary>
    /// Seconds since the last autosave while running. SetUpLoadedGame presets it to 29.8, so the
    /// first autosave comes about 0.2 seconds after play resumes.
    /// </summary>
    private float saveTime;

    /// <summary>
    /// Buff decay period. tickTime grows by fixedDeltaTime × gameSpeed and is compared with
    /// tickPeriod × gameSpeed, so at speed 2 it grows twice as fast against a 0.66 threshold and
    /// the real interval stays near 0.33 seconds.
    /// </summary>
    private readonly float tickPeriod = .33f; //time for a game tick
    /// <summary>
    /// Real seconds since the last autosave, shown on the settings tab by UpdateSaveDetails; it
    /// grows even while the game is paused.
    /// </summary>
    private float timeSinceLastAutosave = 0f;
    private float tickTime;
    /// <summary>
    /// Starts at .11, so the first popup tick comes 0.89 game seconds after play begins.
    /// </summary>
    public float popUpTickTime = .11f;
    private readonly float popUpTickPeriod = 1f; 
    /// <summary>
    /// Period of the slow upkeep tick. slowTickTime starts at 29, so the first slow tick fires
    /// about 2.5 seconds into play at speed 1.
    /// </summary>
    private readonly float slowTickPeriod = 31.5f;
    private float slowTickTime = 29f;
    /// <summary>
    /// Interval for refreshing resource caps, faction experience, server time and player points.
    /// Its timer grows in FixedUpdate even while paused, and the threshold is scaled by gameSpeed.
    /// </summary>
    private readonly float checkServerTimeTickPeriod = 300f; 
    private float checkServerTimeTickTime;
    /// <summary>
    /// Real-second interval between cloud save checks. cloudSaveTickTime starts at 1489 and only
    /// grows while running, so the first check comes about 11 seconds into play.
    /// </summary>
    private readonly float cloudSaveTickPeriod = 1500f; 
    private float cloudSaveTickTime = 1489f;
    /// <summary>
    /// Real seconds this session has been open, shown on the settings tab.
    /// </summary>
    public float gameOpenTime = 0f;
    public double currentResources;

    //Resource Cap Var
    public double resourceCap = 10000;

    /// <summary>
    /// currentTab is the tab ChangeTabs last switched to. Update reads it to refresh the settings
    /// readouts, and ChangeTabs uses it to choose which manager to deactivate.
    /// </summary>
    [Header("Canvas Groups")]
    public CanvasGroup currentTab;
    public CanvasGroup overviewGroup;
    public CanvasGroup heroesGroup;
    public CanvasGroup inventoryGroup;
    public CanvasGroup fortressGroup;
    public CanvasGroup mapGroup;
    public CanvasGroup exploreGroup;
    public CanvasGroup expeditionGroup;
    public CanvasGroup blessingsGroup;
    public CanvasGroup researchGroup;
    public CanvasGroup derpPageGroup;
    public CanvasGroup settingsGroup;
    public CanvasGroup blacksmithGroup;
    public CanvasGroup artifactsGroup;
    public CanvasGroup libraryGroup;
    public CanvasGroup gardenGroup;
    public CanvasGroup dojoGroup;
    public CanvasGroup relicGroup;
    public CanvasGroup computingGroup;
    public CanvasGroup marketplaceGroup;
    public CanvasGroup factionGroup;
    public CanvasGroup tavernGroup;
    public CanvasGroup towerGroup;
    public CanvasGroup bestiaryGroup;
    public CanvasGroup portalRoomGroup;
    public CanvasGroup dungeonDiveGroup;
    public GameObject saveLoadInformationPanel;
    public TMP_Text saveLocationText;
    public GameObject debugPanel;

    [Header("Script Links")]
    public HeaderMgr headerMgr;
    public OverviewManager overviewMgr;
    public PageMgr pageMgr;
    public BestiaryManager bestiaryMgr;
    public HeroManager heroMgr;
    public SkillManager skillMgr;
    public AdventureMgr adventureMgr;
    public MapSelectionManager mapSelectionMgr;
    public ExploreUI exploreUI;
    public Combat combat;
    public FortressMgr fortressMgr;
    public PortalMaster portalMgr;
    public ForemanMgr foremanMgr;
    public ExpeditionManager expeditionMgr;
    public ResearchManager researchMgr;
    public BlessingManager blessingMgr;
    public BlacksmithMgr blacksmithMgr;
    public TooltipPopup tooltipPopup;
    public Tavern tavern;
    public OfflineProgress offlineProgress;
    public FactionManager factionMgr;
    public ArtifactMgr artifactMgr;
    public LibraryMgr libraryMgr;
    public PurchaseManager purchaseMgr;
    public DerpManager derpMgr;
    public SettingsMagr settingsMgr;
    public AlchemyManager alchemyMgr;
    public MarketplaceMgr marketplaceMgr;
    public AchievementManager cheevMgr;
    public ApothecaryManager apothecaryMgr;
    public BazaarMgr bazaarMgr;
    public QuestMgr questMgr;
    public ArmoryMgr armoryMgr;
    public BankerMgr bankerMgr;
    public GardenMgr gardenMgr;
    public PresitgeMgr presitgeMgr;
    public DungeonMgr dungeonMgr;
    public DungeonEventMgr dungeonEventMgr;
    public DungeonDiverMgr dungeonDiverMgr;
    public DojoMgr dojoMgr;
    public RelicMgr relicMgr;
    public MysticMgr mysticMgr;
    public ComputingMgr computingMgr;
    public CloudSave cloudSave;

    [Header("Plot Panel")]
    public GameObject plotPanelPrefab;

    [Header("Popup Stuff")]
    public PopupBox popupBox;
    public Transform hintParent;
    public GameObject hintBoxPrefab;
    /// <summary>
    /// Set true by GenHintBox after it spawns a hint.
    /// </summary>
    public bool hintBoxActive = false;

    public GameObject mainCanvas;
    public MenuButtonController menuController;
    public Inventory inventoryMgr;
    public InventoryUI inventoryUI;

    /// <summary>
    /// Shown by SetUpLoadedGame and InstantOfflineProgress. After a load, closing it through
    /// CloseOfflineProgress is what sets gameIsRunning true.
    /// </summary>
    [Header("Offline Progess Panel")]
    public CanvasGroup offlineProgressPanel;
    public TextMeshProUGUI offlineTimeText;
    public TextMeshProUGUI boostTimeText;
    /// <summary>
    /// Receives stage markers during SetUpLoadedGame, so when a startup step throws, the panel
    /// still shows the last marker written before it.
    /// </summary>
    public TextMeshProUGUI borkIndexText;
    public Button confirmProgressButton;

    [Header("FPS")]
    public TMP_Text fpsText;
    public TMP_Text gameOpenTimeText;
    /// <summary>
    /// Smoothed frame duration behind the FPS readout.
    /// </summary>
    private float deltaTime;

    [Header("Save/Load Panel")]
    public bool saveLoadPanelOpen;
    public TMP_Text cloudSaveInfoText;
    public Button downloadSaveButton;
    public TextMeshProUGUI timeSinceSavedText;
    public TextMeshProUGUI backupSaveInputLabel;
    public Fade savedMessage;
    /// <summary>
    /// Set by Quit; OnApplicationQuit saves only when it is true.
    /// </summary>
    private bool onPurposeQuit = false;
    public TMP_Text backupSaveInfoText;
    /// <summary>
    /// Refreshed when the settings tab opens and after SaveBackup; UpdateSaveDetails reads its
    /// saveEpochTime.
    /// </summary>
    private Save mostRecentBackupSave;

    [Header("Daily Bonus Panel")]
    public CanvasGroup dailyPlayBonusPanel;
    public TMP_Text dailyPlayText;
    public Transform dailyRewardBox;
    /// <summary>
    /// Gathered in Awake from dailyRewardBox children; AdvanceEpochDay fills them in order and
    /// hides the unused ones.
    /// </summary>
    public InventorySlot[] dailyRewardSlots;

    [Header("Patch Notes Panel")]
    public CanvasGroup patchNotesPanel;
    public TMP_Text patchTitleText;
    public TMP_Text patchDetailsText;
    public TMP_Text patchNotesText;
    
    [Header("Player Overlay")]
    public CanvasGroup overlayPanel;
    /// <summary>
    /// Tracks whether the player overlay is open. ToggleOverlay flips it, and while it is true
    /// Update refreshes the overlay timers once per popup tick.
    /// </summary>
    public bool overlayOpen = false;
    public TMP_Text gameTimerText;
    public TMP_Text offlineTimerText;
    public TMP_Text purchasedTimerText;
    public TMP_Text nextPointText;
    public TMP_Text offlinePercentText;

    [Header("Confirmation Stuff")]
    public Transform confirmationPanel;
    public Image confirmationImage;
    public TextMeshProUGUI confirmationText;
    /// <summary>
    /// Node waiting for confirmation between ShowUpgradeConfirmationBox and ConfirmAction or
    /// CancelAction.
    /// </summary>
    private FeatureUpgradeNode selectedUpgNode;

    [Header("Time Mullets")]
    public TMP_Text currentTimeMullets;
    public TMP_Text maxTimeMullets;
    public TMP_Text perHourOfflineTimeMullets;
    public TMP_Text perHourOnlineTimeMullets;
    public TMP_Text powerTimeMullets;
    /// <summary>
    /// Recomputed by GetTimeMulletCap as 14400 × the timeMulletMax multiplier.
    /// </summary>
    public float timeMulletsCap = 14400f;

    [Header("Intervention Points")]
    public Transform interventionBox;
    public TMP_Text currentIp;
    public TMP_Text currentIpMax;
    public TMP_Text ipGain;
    /// <summary>
    /// Total points from CalculatePlayerPoints; pointsUsed is what the player's upgrades consume,
    /// and the difference is shown as points available.
    /// </summary>
    public int pointsEarned = 0;
    public int pointsUsed = 0;
    public TMP_Text gameTimePointsText;
    public TMP_Text heroesPointsText;
    public TMP_Text worldsPointsText;
    public TMP_Text featuresPointsText;
    public TMP_Text particlesPointsText;
    public TMP_Text pagesPointsText;

    //upgrade grid
    public Transform upgNodeContainer;
    /// <summary>
    /// Every FeatureUpgradeNode under upgNodeContainer, gathered once in Awake. SetupOnStartUp,
    /// ResetPlayerUpgrades and ToggleOverlay reload them, and CheckForUnlocks scans them.
    /// </summary>
    FeatureUpgradeNode[] playerUpgNode;
    public TMP_Text upgPointsAvail;
    public TMP_Text resetAvailText;
    public Button resetGridButton;

    public Toggle confirmUpgradesToggle;

    /// <summary>
    /// Cached Resource and Setting references filled by SetupOnStartUp. Update, ParticleCheck and
    /// UpdateTimeMullets read them every frame or tick, so they must be set before a started or
    /// loaded game runs.
    /// </summary>
    [Header("Cached Stuff")]
    Resource particles;
    public Resource timeMullets;
    public Setting timeMulletsActive;
    Setting timeMulletDisplay;
    
    public Sprite empty;

    /// <summary>
    /// Runs before Start. It checks that the preload scene has run, starts the first server time
    /// fetch, gathers child components, and wakes every panel so that each panel's own Awake and
    /// Start run before play.
    /// </summary>
    public void Awake()
    {
        // When no object named __App is found, the _preload scene is loaded; the rest of Awake
        // still runs in this frame.
        if (GameObject.Find("__App") == null)
        {
            SceneManager.LoadScene("_preload");
        }

        // Start seeds gameEpochTime from DataStorage.TimeStamp before this request returns, and
        // the coroutine overwrites it when the response arrives.
        StartCoroutine(GetServerTime());

        dailyRewardSlots = dailyRewardBox.GetComponentsInChildren<InventorySlot>();
        playerUpgNode = upgNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>();

        //vv Activate them all so awake() and start() are triggered before play time starts vv
        expeditionGroup.gameObject.SetActive(true);
        heroesGroup.gameObject.SetActive(true);
        inventoryGroup.gameObject.SetActive(true);
        fortressGroup.gameObject.SetActive(true);
        mapGroup.gameObject.SetActive(true);
        exploreGroup.gameObject.SetActive(true);
        researchGroup.gameObject.SetActive(true);
        overviewGroup.gameObject.SetActive(true);
        settingsGroup.gameObject.SetActive(true);
        blacksmithGroup.gameObject.SetActive(true);
        blessingsGroup.gameObject.SetActive(true);
        dungeonDiveGroup.gameObject.SetActive(true);
        artifactsGroup.gameObject.SetActive(true);
        libraryGroup.gameObject.SetActive(true);
        marketplaceGroup.gameObject.SetActive(true);
        factionGroup.gameObject.SetActive(true);
        gardenGroup.gameObject.SetActive(true);
        dojoGroup.gameObject.SetActive(true);
        relicGroup.gameObject.SetActive(true);
        computingGroup.gameObject.SetActive(true);
        towerGroup.gameObject.SetActive(true);
        portalRoomGroup.gameObject.SetActive(true);
        bestiaryGroup.gameObject.SetActive(true);
        tavernGroup.gameObject.SetActive(true);
        derpPageGroup.gameObject.SetActive(true);
        overlayPanel.gameObject.SetActive(true);
        patchNotesPanel.gameObject.SetActive(true);
        offlineProgressPanel.gameObject.SetActive(true);
        dailyPlayBonusPanel.gameObject.SetActive(true);

        //^^ Activate them all so awake and start are triggered before play time starts ^^
        TabSwitcher(expeditionGroup, false,true);
        // Each panel is then hidden with instant set, so its fade lasts .01 seconds and it stops
        // taking input at once, even though it was just activated.
        TabSwitcher(artifactsGroup, false, true);
        TabSwitcher(researchGroup, false, true);
        TabSwitcher(blessingsGroup, false, true);
        TabSwitcher(dungeonDiveGroup, false, true);
        TabSwitcher(blacksmithGroup, false, true);
        TabSwitcher(mapGroup, false, true);
        TabSwitcher(exploreGroup, false, true);
        TabSwitcher(fortressGroup, false, true);
        TabSwitcher(inventoryGroup, false, true);
        TabSwitcher(heroesGroup, false, true);
        TabSwitcher(settingsGroup, false, true);
        TabSwitcher(libraryGroup, false, true);
        TabSwitcher(marketplaceGroup, false,true);
        TabSwitcher(factionGroup, false,true);
        TabSwitcher(gardenGroup, false,true);
        TabSwitcher(dojoGroup, false,true);
        TabSwitcher(relicGroup, false,true);
        TabSwitcher(computingGroup, false,true);
        TabSwitcher(factionGroup, false, true);
        TabSwitcher(towerGroup, false, true);
        TabSwitcher(portalRoomGroup, false, true);
        TabSwitcher(bestiaryGroup, false, true);
        TabSwitcher(tavernGroup, false, true);
        TabSwitcher(derpPageGroup, false, true);
        TabSwitcher(overlayPanel, false, true);
        TabSwitcher(patchNotesPanel, false, true);
        TabSwitcher(dailyPlayBonusPanel, false, true);
    }

    /// <summary>
    /// Caps rendering at 60 frames per second, requests the cloud file list when signed in, and
    /// then either loads DataStorage.Save or starts a new game.
    /// </summary>
    public void Start()
    {
        Application.targetFrameRate = 60;
        if(DataStorage.Authenticated)
        {
            cloudSave.GetPlayerFileList();
        }        
        versionText.text = "v" + Application.version;

        // Seeding from DataStorage lets offline time be computed before GetServerTime responds.
        gameEpochTime = DataStorage.TimeStamp;
        if (DataStorage.Save != null)
        {
            SetUpLoadedGame();            
        }
        else
        {
            StartNewGame();
        }
    }

    /// <summary>
    /// Shared by both start paths. It must run after player is assigned because it caches
    /// particles, timeMullets and the two time mullet settings, which Update uses; the milestone
    /// list is built after particles is cached.
    /// </summary>
    public void SetupOnStartUp()
    {
        particles = player.GetResource(ResourceType.particles);
        timeMullets = player.GetResource(ResourceType.mulletsTime);
        timeMulletsActive = player.settings.GetSetting(SettingType.timeMulletsActive);
        timeMulletDisplay = player.settings.GetSetting(SettingType.timeMulletDisplay);
        headerMgr.SetupOnStartup();
        BuildParticleMilestoneList();
        foreach (FeatureUpgradeNode node in playerUpgNode)
        {
            node.LoadUpgrade();
        }
        GetTimeMulletCap();
        CalculatePlayerPoints();
    }

    /// <summary>
    /// Only accumulates time, and Update compares each timer with its period. Epoch time, player
    /// game time, the server-check timer, autosave age and session time grow regardless of
    /// gameIsRunning; the rest grow only while running.
    /// </summary>
    public void FixedUpdate()
    {
        gameEpochTime += Time.fixedDeltaTime;
        player.AddGameTime(Time.fixedDeltaTime);
        checkServerTimeTickTime += Time.fixedDeltaTime;
        timeSinceLastAutosave += Time.fixedDeltaTime;
        gameOpenTime += Time.fixedDeltaTime;

        if (gameIsRunning)
        {
            // Timers for speed-dependent work grow by game seconds, while saveTime and
            // cloudSaveTickTime grow by real seconds.
            float gameTime = Time.fixedDeltaTime * gameSpeed;

            saveTime += Time.fixedDeltaTime;
            tickTime += gameTime;
            slowTickTime += gameTime;
            popUpTickTime += gameTime;
            cloudSaveTickTime += Time.fixedDeltaTime;
            // The upgrade grid reset cooldown counts down in game seconds, so it stops while the
            // game is paused.
            player.upgResetTimer -= gameTime;
        }
    }

    /// <summary>
    /// Checks each accumulated timer against its period and runs the matching work. Each timer is
    /// then zeroed, so any time past the period is dropped rather than carried into the next tick.
    /// </summary>
    public void Update()
    {
        // Exponential moving average with weight 0.1: from 0.0167 with a 0.0333 frame it becomes
        // about 0.0184, which reads as FPS 55 after rounding up.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float fps = 1.0f / deltaTime;
        fpsText.text = "FPS: " + Mathf.Ceil(fps).ToString();

        // Buffs lose the full game seconds in tickTime, which can be more than the period after a
        // long frame.
        if (tickTime >= tickPeriod * gameSpeed)
        {
            GlobalBuffDecrement(tickTime);
            tickTime = 0f;
        }

        //popup tick timer
        if (popUpTickTime >= popUpTickPeriod * gameSpeed)
        {
            // Interventions receive the game seconds since the last popup tick.
            player.interventions.TimePasses(popUpTickTime, this);
            if (timeMulletsActive.value)
            {
                // Active time mullets drain at two thirds of elapsed time, so a 1.0-second tick
                // spends about 0.67. Once under 0.5 are left, they are switched off through the
                // header.
                timeMullets.Spend(popUpTickTime / 1.5f);
                if (timeMullets.amount < 0.5)
                {
                    headerMgr.ToggleTimeMullets(false);
                }
            }
            UpdateTimeMullets();

            // Save ages and session time are only refreshed while the settings tab is shown.
            if (currentTab == settingsGroup)
            {
                UpdateSaveDetails();
                gameOpenTimeText.text = DisplayConversions.FormatTime_D_H_M_S(gameOpenTime,3);

            }

            if (overlayOpen)
            {
                gameTimerText.text = DisplayConversions.FormatTime_D_H_M_S((float)player.gameTime, 4) ;
                UpdateRestTimer();
            }

            popUpTickTime = 0;
        }

        // Autosave also needs the autoSave setting on and no active adventure event.
        if (saveTime >= savePeriod && adventureMgr.activeEvent == null && player.settings.IsEnabled(SettingType.autoSave)) //don't autosave in combat!
        {
            PopUpMessage("Game Saved");
            saveTime = 0f;
            // The slot is switched before writing, so the save in the other slot is not touched by
            // this write.
            if (currentSaveSlot == 1)
            {
                currentSaveSlot = 2;
            }
            else
            {
                currentSaveSlot = 1;
            }
            SaveGame(currentSaveSlot);
            timeSinceLastAutosave = 0f;
        }

        if (slowTickTime >= slowTickPeriod * gameSpeed)
        {
            // The flat timeMulletOnlineGain value is per hour. Dividing by 3600 and multiplying by
            // slowTickTime / gameSpeed gives real-second earnings: 36 per hour over a 31.5-second
            // tick at speed 1 gives 0.315.
            double mullets = GetGlobalModValue(GlobalModTypes.timeMulletOnlineGain, true, ModType.flat);
            
            if (mullets > 0)
            {
                mullets /= 3600;
                mullets *= slowTickTime / gameSpeed;
                timeMullets.Gain(mullets, this);
            }
            // Refreshes cached global bonuses and stat modifiers, then checks whether a new epoch
            // day has begun.
            player.UpdateFrequentlyAccessedGlobalBonuses(this);
            player.UpdateStatModifiers(this);
            player.WipeoutTimeTime(slowTickTime);
            UpdateEpochDay();
            slowTickTime = 0f;
        }

        // Faction experience receives this timer's elapsed seconds, and the server time is fetched
        // again to re-sync gameEpochTime.
        if (checkServerTimeTickTime >= checkServerTimeTickPeriod * gameSpeed)
        {
            UpdateResourceCaps();
            factionMgr.GainFactionExp(checkServerTimeTickTime);
            StartCoroutine(GetServerTime());
            checkServerTimeTickTime = 0f;
            cheevMgr.CheckCheevProgress(1, 0);
            CalculatePlayerPoints();
        }

        // Cloud saves are only considered after 100 seconds of total game time; before that the
        // timer is just reset.
        if (cloudSaveTickTime > cloudSaveTickPeriod)
        {
            if (player.gameTime < 100)
            {
                cloudSaveTickTime = 0f;

                return;
            }
            // Uploads when the cloud file changed more than 42000 seconds ago and no upload is
            // running; for example, a file changed 50000 seconds ago gives 42000 − 50000 = −8000,
            // so it saves. epochModified comes from cloudSave.
            if (DataStorage.Authenticated)
            {
                cloudSave.GetPlayerFileMetadata(player.username);
                double saveTime = 42000;
                double lastUpdateDiff = gameEpochTime - cloudSave.epochModified;
                double pauseThing = saveTime - lastUpdateDiff;
                if (pauseThing < 0 && !cloudSave.saveInProgress)
                {
                    cloudSave.SavePlayerFile();
                }
            }
            cloudSaveTickTime = 0f;
        }
    }

    /// <summary>
    /// Applies a worker button code to a feature. −99 clears all workers, −1 and 1 move one worker
    /// through RemoveWorker and AddWorker, and 99 adds every available worker; any other amount
    /// changes nothing but still refreshes the header.
    /// </summary>
    public void AdjustWokers(GameFeature featureToAdjust, int amount)
    {
        switch (amount)
        {
            
            case -99:
            featureToAdjust.assignedWorkers = 0; break;
            case -1:
            featureToAdjust.RemoveWorker(this); break;
            case 1:
                featureToAdjust.AddWorker(this); break;
            case 99:
                // Only a positive count of free workers is added, so the 99 case never lowers the
                // assignment.
                int availWorkers = player.fortress.GetAvailableWorkers(this);
                if (availWorkers > 0)
                {
                    featureToAdjust.assignedWorkers += availWorkers;
                }
                break;
            default:
            break;
        }      
        headerMgr.UpdateWorkerHeaderText();
    }

    /// <summary>
    /// Handles a new epoch day. It updates the login streak and days played, resets daily counters
    /// and shop stock, regenerates quests and expeditions when unlocked, and then grants and shows
    /// the daily reward.
    /// </summary>
    public void AdvanceEpochDay(int newDay)
    {
        // Holds the previous day index, so dayDiff below is the number of days that passed: going
        // from day 100 to day 103 gives 3.
        int dayDifference = currentEpochDay;

        // The streak only continues when the last login was exactly the day before; any longer gap
        // resets it to 1.
        if (player.lastLoginDay == newDay - 1)
        {
            player.loginStreak++;
        }
        else
        {
            player.loginStreak = 1;
        }

        player.uniqueDaysPlayed++;
        currentEpochDay = newDay;
        player.lastLoginDay = newDay;
        player.metrics.SetMetricValue(MetricType.partyWipesToday, 0);

        player.purchase.ResetStock();

        if (player.GetFeature(Feature.quests).unlocked)
        {
            int dayDiff = currentEpochDay - dayDifference;
            double rarity = GetGlobalModValue(GlobalModTypes.questRarity, true, ModType.mult);
            double reqs = GetGlobalModValue(GlobalModTypes.questRequirements, true, ModType.mult);
            player.quester.ResetDailyQuests(this);
            // Weekday and day of month are taken from gameEpochTime as UTC.
            DateTimeOffset timeStamp = DateTimeOffset.FromUnixTimeSeconds((long)gameEpochTime);
            DayOfWeek today = timeStamp.DayOfWeek;
            int dayOfWeek = (int)today;
            if (today == DayOfWeek.Sunday) // 0 is sunday
            {
                player.quester.ResetWeeklyQuests(this);
            }
            else
            {
                // A gap longer than today's weekday index means a Sunday was passed. On a
                // Wednesday (3), a 5-day gap resets weekly quests and a 2-day gap does not.
                if (dayDiff > dayOfWeek)
                {
                    player.quester.ResetWeeklyQuests(this);
                }
            }

            if (timeStamp.Day == 1)
            {
                player.quester.ResetMonthlyQuests(this);
            }
            else
            {
                // Likewise, a gap that reaches the day of month means a first of the month was
                // passed: on the 4th, a 4-day gap resets monthly quests.
                if(dayDiff >= timeStamp.Day)
                {
                    player.quester.ResetMonthlyQuests(this);
                }
            }

            player.quester.ApplyQuestProgress(QuestType.login, 1);
            questMgr.questFeature.AddAlert(1, "New quests have been generated since you visited Quester's Fest");
            questMgr.ActivateTab();
        }
        if (player.GetFeature(Feature.expedition).unlocked)
        {
            player.expeditions.ResetAvailExpeds(this);
        }

            //daily bonus
            TabSwitcher(dailyPlayBonusPanel, true, false);
            // CalcDailyRewards uses days played, the streak and the dailyRewards multiplier. Each
            // amount is replaced with what GainResource returns, so the slot shows what was
            // actually received.
            List<Resource> bonusResources = CustomFunx.CalcDailyRewards(player.uniqueDaysPlayed, player.loginStreak, GetGlobalModValue(GlobalModTypes.dailyRewards, true, ModType.mult));
            int boxNum = 0;
            foreach (Resource res in bonusResources)
            {
                res.amount = player.GainResource(res, this, true);
                dailyRewardSlots[boxNum].gameObject.SetActive(true);
                dailyRewardSlots[boxNum].AddResource(res);
                boxNum++;
            }
            // Slots left over from a larger earlier reward are hidden.
            for (; boxNum < dailyRewardSlots.Length; boxNum++)
            {
                dailyRewardSlots[boxNum].gameObject.SetActive(false);
            }

            dailyPlayText.text = "You've played on " + player.uniqueDaysPlayed + " different days\nYou're on a streak of " + player.loginStreak + " day" + CustomFunx.PluralOrNot(player.loginStreak, false) + " in a row";
    }

    /// <summary>
    /// Grants a fixed bundle of resources and announces it with an importance-3 popup, which skips
    /// the importance filters in PopUpBox.
    /// </summary>
    public void BigMullets()
    {
        player.GainResource(ResourceType.mullets, 100000, this);
        player.GainResource(ResourceType.mullets5, 1000, this);
        player.GainResource(ResourceType.mullets6, 100, this);
        player.GainResource(ResourceType.mulletsTime, 10000, this);
        player.GainResource(ResourceType.wood, 10000, this);
        player.GainResource(ResourceType.ore, 10000, this);
        player.GainResource(ResourceType.gems, 10000, this);        
        player.GainResource(ResourceType.runestones, 10000, this);
        player.GainResource(ResourceType.prints, 10000, this);
        player.GainResource(ResourceType.ooze, 5000, this);
        player.GainResource(ResourceType.particles, 100, this);
        player.GainResource(ResourceType.ooze6, 100, this);
        player.GainResource(ResourceType.wood6, 100, this);
        player.GainResource(ResourceType.ore6, 100, this);
        player.GainResource(ResourceType.gems6, 100, this);
        player.GainResource(ResourceType.runestones6, 100, this);
        player.GainResource(ResourceType.prints6, 100, this);
        PopUpBox("You Won the Lotturdry", "BIG MULLETS!  BIG PRIZES!  I LOVE IT!", 3, Feature.none);
    }

    /// <summary>
    /// Builds the achievement database; both start paths call it before the player data is used.
    /// </summary>
    public void BuildDatabasesOnStartUp()
    {
        cheevMgr.BuildCheeveDB();
    }

    /// <summary>
    /// Rebuilds the milestone list from the static milestone amounts, passing each one the current
    /// particle count rounded to int by Convert.ToInt32, then refreshes the particle tooltip.
    /// </summary>
    void BuildParticleMilestoneList()
    {
        particleMilestones.Clear();
        int particleAmt = Convert.ToInt32(particles.amount);
        foreach (int milestone in ParticleMilestone.GetMilestoneList())
        {
            particleMilestones.Add(new ParticleMilestone(milestone, particleAmt));
        }
        UpdateParticleTooltip();
    }

    /// <summary>
    /// Recomputes earned points from game time, heroes, completed maps, feature levels, particles
    /// and overview pages, and adds up points spent on upgrades. It then updates the overlay texts
    /// and the header notification.
    /// </summary>
    public void CalculatePlayerPoints()
    {
        pointsEarned = 0;

        //player game time
        int gameTimePointsAward = 0;
        // Game-time thresholds grow by one more day each time: 1, 3, 6, 10 days. With 4 days
        // played, passing 1 day gives a point and moves the threshold to 3 days, passing 3 days
        // gives a second point and moves it to 6, so the result is 2 points with the next at 6
        // days.
        float nextAward = 24 * 60 * 60;
        float daysAward = 1;
        bool countingPoints = true;

        while (countingPoints)
        {
            if (player.gameTime > nextAward)            {
                daysAward++;
                nextAward += 24 * 60 * 60 * daysAward;
                gameTimePointsAward++;
            }
            else
            {
                countingPoints = false;
            }
        }
        gameTimePointsText.text = DisplayConversions.Display_KMBT(gameTimePointsAward);
        pointsEarned += gameTimePointsAward;
        // Once the next threshold is a year or more away, only the time is shown.
        if (nextAward >= 365 * 24 * 60 * 60)
        {
            nextPointText.text = DisplayConversions.FormatTime_D_H_M_S(nextAward, 2);
        }
        else
        {
            nextPointText.text = "Next upgrade point at <smallcaps>" + DisplayConversions.FormatTime_D_H_M_S(nextAward, 1) + "</smallcaps>";
        }

        // Shows the base offline percentage for the highest completed overworld level times the
        // offlinePercentage multiplier.
        offlinePercentText.text = "Offline Gain Percentage: " + DisplayConversions.Percentage(CustomFunx.GetBaseOfflinePercentage(player.maps.GetHighestCompletedOverworldLevel()) * GetGlobalModValue(GlobalModTypes.offlinePercentage, true, ModType.mult), 1);

        //heroes
        heroesPointsText.text = player.heroes.Count.ToString();
        // Each hero is worth one point.
        pointsEarned += player.heroes.Count;

        //maps/worlds
        int worldsPointsAward = 0;
        foreach (Overworld map in player.maps.overworlds)
        {
            if (map.IsComplete())
            {
                worldsPointsAward++;
            }
        }
        foreach (Dungeon dungeon in player.maps.dungeons)
        {
            if (dungeon.IsComplete())
            {
                worldsPointsAward++;
            }
        }
        foreach (SecretMap secret in player.maps.secret)
        {
            if (secret.IsComplete())
            {
                worldsPointsAward++;
            }
        }
        foreach (Tunnel tunnel in player.maps.tunnels)
        {
            if (tunnel.IsComplete())
            {
                worldsPointsAward++;
            }
        }

        // An infinity map counts once its last wave threshold is met.
        foreach (InfinityMap imap in player.maps.infinity)
        {
            if (imap.IsThresholdMet(imap.GetData().waveThresholds.Count - 1))
            {
                worldsPointsAward += 1;
            }
        }


        worldsPointsText.text = worldsPointsAward.ToString();
        pointsEarned += worldsPointsAward;

        //features
        int featuresPointsAward = 0;
        // Each listed feature gives up to 4 points through GetFeaturePoints.
        featuresPointsAward += GetFeaturePoints(Feature.fortress);
        featuresPointsAward += GetFeaturePoints(Feature.alchemy);
        featuresPointsAward += GetFeaturePoints(Feature.apothecary);        
        featuresPointsAward += GetFeaturePoints(Feature.armory);
        featuresPointsAward += GetFeaturePoints(Feature.bazaar);
        featuresPointsAward += GetFeaturePoints(Feature.banker);
        featuresPointsAward += GetFeaturePoints(Feature.quests);
        featuresPointsAward += GetFeaturePoints(Feature.blacksmith);
        featuresPointsAward += GetFeaturePoints(Feature.artifacts);
        featuresPointsAward += GetFeaturePoints(Feature.expedition);
        featuresPointsAward += GetFeaturePoints(Feature.research);
        featuresPointsAward += GetFeaturePoints(Feature.blessings);
        featuresPointsAward += GetFeaturePoints(Feature.dungeonDiving);
        featuresPointsAward += GetFeaturePoints(Feature.library);
        featuresPointsAward += GetFeaturePoints(Feature.garden);
        featuresPointsAward += GetFeaturePoints(Feature.computing);
        featuresPointsAward += GetFeaturePoints(Feature.relics);
        featuresPointsAward += GetFeaturePoints(Feature.dojo);


        featuresPointsText.text = featuresPointsAward.ToString();
        pointsEarned += featuresPointsAward;

        //particles
        int particlesPointsAward = 0;
        // Particle thresholds follow the same pattern in hundreds: 100, 300, 600, 1000. With 700
        // particles the first three are passed for 3 points; the comparison is strict, so exactly
        // 100 gives none.
        double particleAmount = 100;
        daysAward = 1;
        countingPoints = true;

        while (countingPoints)
        {
            if (particles.amount > particleAmount)
            {
                daysAward++;
                particleAmount += 100 * daysAward;
                particlesPointsAward++;
            }
            else
            {
                countingPoints = false;
            }
        }
        pointsEarned += particlesPointsAward;
        particlesPointsText.text = particlesPointsAward.ToString();

        //overview pages
        pageMgr.UpdatePages();
        // Pages are refreshed first, and each current page gives 5 points.
        pointsEarned += (pageMgr.currentPages) * 5;
        pagesPointsText.text = ((pageMgr.currentPages) * 5).ToString();

        //point assessment of point usage
        pointsUsed = 0;
        // Points used are summed from each player upgrade against its FeatureUpgradeData.
        foreach (FeatureUpgrade upg in player.playerUpgrades)
        {
            pointsUsed += upg.PointsConsumed(FeatureUpgradeData.GetFeatureUpgradeData(Feature.none, upg.id));            
        }

        //if there's points available, add a little ! on the character face
        upgPointsAvail.text = (pointsEarned - pointsUsed).ToString();
        // The PlayerIcon tooltip is set together with the icon and emptied when the balance is
        // zero or below.
        if ((pointsEarned - pointsUsed) > 0)
        {
            headerMgr.notificationIcon.gameObject.SetActive(true);
            tooltipPopup.tooltips["PlayerIcon"] = "You have player upgrade points to spend!";
        }
        else
        {
            headerMgr.notificationIcon.gameObject.SetActive(false);
            tooltipPopup.tooltips["PlayerIcon"] = "";
        }
    }

    /// <summary>
    /// Hides the confirmation panel and drops the pending node; ConfirmAction also calls this after
    /// upgrading.
    /// </summary>
    public void CancelAction()
    {
        CustomFunx.HideObject(confirmationPanel.gameObject, 0.5f, player.settings.IsEnabled(SettingType.leanTween));
        selectedUpgNode = null;
    }

    /// <summary>
    /// Fades a CanvasGroup in or out. Input is turned on or off at once while alpha fades over .42
    /// seconds with leanTween on, or .01 seconds when it is off or instant is set; a null group is
    /// ignored.
    /// </summary>
    public void TabSwitcher(CanvasGroup canvas, bool TurnOn = false, bool instant = false)
    {
        if (canvas == null)
        {
            return;
        }
        float time = .01f;
        if (player.settings.IsEnabled(SettingType.leanTween) && !instant)
        {
            time = .42f;
        }
        if (TurnOn)
        {
            StartCoroutine(DoFade(canvas, 1, time));
            canvas.interactable = true;
            canvas.blocksRaycasts = true;
        }
        else
        {
            StartCoroutine(DoFade(canvas, 0, time));
            canvas.interactable = false;
            canvas.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Switches the visible tab. It hides the current tab, shows the new one, closes any derp panel
    /// and slides the menu in, lets the manager of the tab being left clean up, activates the new
    /// tab's manager, and records the new tab as currentTab.
    /// </summary>
    public void ChangeTabs(CanvasGroup newTab)
    {
        if (currentTab != null)
        {
            TabSwitcher(currentTab, false);
        }
        TabSwitcher(newTab, true);
        if (derpMgr.currentPage != null)
        {
            derpMgr.HideDerpPanel();
        }
        
        menuController.SlideInMenu();

        // Only the manager of the tab being left is deactivated. Blacksmith, dungeon diving,
        // garden and computing are also told, through TabHasSpecialResource, whether the new tab
        // is one of those four.
        if (newTab != marketplaceGroup && currentTab == marketplaceGroup)
        {
            marketplaceMgr.DeactivateTab();
        }
        else if (newTab != blacksmithGroup && currentTab == blacksmithGroup)
        {
            blacksmithMgr.DeactivateTab(TabHasSpecialResource(newTab));
        }
        else if (newTab != artifactsGroup && currentTab == artifactsGroup)
        {
            artifactMgr.DeactivateTab();
        }
        else if (newTab != expeditionGroup && currentTab == expeditionGroup)
        {
            expeditionMgr.DeactivateTab();
        }
        else if (newTab != researchGroup && currentTab == researchGroup)
        {
            researchMgr.DeactivateTab();
        }
        else if (newTab != dungeonDiveGroup && currentTab == dungeonDiveGroup)
        {
            dungeonDiverMgr.DeactivateTab(TabHasSpecialResource(newTab));
        }
        else if (newTab != gardenGroup && currentTab == gardenGroup)
        {
            gardenMgr.DeactivateTab(TabHasSpecialResource(newTab));
        }
        else if (newTab != dojoGroup && currentTab == dojoGroup)
        {
            dojoMgr.DeactivateTab();
        }
        else if (newTab != computingGroup && currentTab == computingGroup)
        {
            computingMgr.DeactivateTab(TabHasSpecialResource(newTab));
        }
        else if (newTab != tavernGroup && currentTab == tavernGroup)
        {
            tavern.DeactivateTab();
        }

        // Clicking fortress again while already on it closes the foreman panel and any open tavern
        // instead of activating it again.
        if (newTab == fortressGroup)
        {
            if (currentTab != fortressGroup)
            {
                fortressMgr.ActivateTab();
            }
            else
            {
                fortressMgr.HideForemanPanel();
                if (tavern.isOpen)
                {
                    tavern.DeactivateTab();
                }
            }
        }
        else if (newTab == marketplaceGroup)
        {
            // Clicking marketplace while on it closes all stores. After that, the open store
            // clears its alerts, and bazaar and apothecary clear different alert ids depending on
            // their mode.
            if (currentTab == marketplaceGroup)
            {
                marketplaceMgr.CloseAllStores("");
            }
            if (marketplaceMgr.openStore == Feature.quests)
            {
                questMgr.questFeature.ClearAlert(1);
            }
            else if (marketplaceMgr.openStore == Feature.bazaar)
            {
                if (bazaarMgr.bazaarMode == BazaarMode.trade)
                {
                    bazaarMgr.bazaarFeature.ClearAlert(1);
                }
                else if (bazaarMgr.bazaarMode == BazaarMode.purchase)
                {
                    bazaarMgr.bazaarFeature.ClearAlert(2);
                }
            }
            else if (marketplaceMgr.openStore == Feature.apothecary)
            {
                apothecaryMgr.apothecaryFeature.ClearAlert(4);
                if (apothecaryMgr.apothecaryMode == ApothecaryMode.purchase)
                {
                    apothecaryMgr.apothecaryFeature.ClearAlert(3);
                }
            }
            marketplaceMgr.ActivateWindow();
        }
        else if (newTab == factionGroup)
            {
                factionMgr.ActivateTab();
            }
            else if (newTab == tavernGroup)
            {
                tavern.ActivateTab();
            }
            else if (newTab == towerGroup)
            {
                mysticMgr.ActivateTab();
            }
            else if (newTab == bestiaryGroup)
            {
                bestiaryMgr.ActivateTab();
            }
            else if (newTab == portalRoomGroup)
            {
                portalMgr.ActivateTab();
            }
        else if (newTab == blacksmithGroup)
        {
            blacksmithMgr.ActivateTab();
        }
        else
        {
            // Clicking heroes while already on heroes closes hero details before the screen is
            // activated again.
            if (newTab == heroesGroup)
            {
                if (currentTab == heroesGroup)
                {
                    heroMgr.CloseHeroDetails(true);
                }
                heroMgr.ActivateScreen();
            }
            else if (newTab == overviewGroup)
                {
                    overviewMgr.ActivateTab();
                }
                else if (newTab == mapGroup && currentTab != mapGroup)
                {
                    // Map selection and explore only activate when arriving from another tab.
                    mapSelectionMgr.ActivateTab();
                }
                else if (newTab == exploreGroup && currentTab != exploreGroup)
                {
                    // Explore cannot be shown without a current map. currentTab is set to
                    // exploreGroup so the recursive call fades explore back out and opens map
                    // selection, and the return keeps currentTab from being overwritten with
                    // exploreGroup.
                    if (adventureMgr.InMap())
                    {
                        adventureMgr.ActivateScreen();
                    }
                    else
                    {
                        currentTab = exploreGroup;
                        ChangeTabs(mapGroup);
                        return;
                    }
                }
                else if (newTab == inventoryGroup)
                {
                    inventoryMgr.ActivateTab();
                }
                else if (newTab == artifactsGroup)
                {
                    artifactMgr.ActivateTab();
                }
                else if (newTab == expeditionGroup)
                {
                    expeditionMgr.ActivateTab();
                }
                else if (newTab == researchGroup)
                {
                    researchMgr.ActivateTab();
                }
                else if (newTab == dungeonDiveGroup)
                {
                    dungeonDiverMgr.ActivateTab();
                }
                else if (newTab == gardenGroup)
                {
                    gardenMgr.ActivateTab();
                }
                else if (newTab == libraryGroup)
                {
                    libraryMgr.ActivateTab();
                }
                else if (newTab == dojoGroup)
                {
                    dojoMgr.ActivateTab();
                }
                else if (newTab == blessingsGroup)
                {
                    blessingMgr.ActivateTab();
                }
                else if (newTab == relicGroup)
                {
                    relicMgr.ActivateTab();
                }
                else if (newTab == computingGroup)
                {
                    computingMgr.ActivateTab();
                }
                else if (newTab == settingsGroup)
                {
                    // Opening settings loads the newest backup save, which UpdateSaveDetails
                    // reads.
                    mostRecentBackupSave = SaveLoadController.GetMostRecentBackup(player.username);
                    settingsMgr.ActivateTab();
                }
            
        }
        currentTab = newTab;
    }

        /// <summary>
        /// Lerps alpha from its current value to endAlpha over duration seconds of scaled time, one
        /// step per frame. Mathf.Lerp clamps t at 1, so the last step lands exactly on endAlpha.
        /// </summary>
        public IEnumerator DoFade(CanvasGroup canvasGroup, float endAlpha, float duration)
    {
        float timer = 0;
        float startAlpha = canvasGroup.alpha;

        while (timer < duration)
        {
            timer += Time.deltaTime;

            canvasGroup.alpha = Mathf.Lerp(startAlpha, endAlpha, timer / duration);

            yield return null;
        }
    }

    /// <summary>
    /// Unlocks every locked grid node whose required nodes all reach their required levels;
    /// unlockNodeRequired and unlockLevelsRequired are read as parallel lists by position. An id of
    /// 293 also recalculates max stack sizes.
    /// </summary>
    public void CheckForUnlocks(int id)
    {
        foreach (FeatureUpgradeNode node in playerUpgNode)
        {
            if (!node.upgrade.unlocked)
            {
                // The tooltip of each locked node is refreshed before its requirements are
                // checked.
                node.SetTooltip();
                int needsLevel = 0;
                bool canUnlock = true;
                foreach (int nodeId in node.data.unlockNodeRequired)
                {
                    if (player.GetFeatureUpgrade(nodeId).level < node.data.unlockLevelsRequired[needsLevel])
                    {
                        canUnlock = false;
                    }
                    needsLevel++;
                }
                if (canUnlock)
                {
                    node.UnlockNode(Feature.none);
                }
            }
        }
        if(id == 293)
        {
            player.inv.CalculateMaxStackSizes(this);
        }
    }

    /// <summary>
    /// After a load, closing this panel is what starts the game, because SetUpLoadedGame leaves
    /// gameIsRunning false.
    /// </summary>
    public void CloseOfflineProgress()
    {
        TabSwitcher(offlineProgressPanel, false);
        gameIsRunning = true;
    }

    /// <summary>
    /// Hides the plot panel, schedules its destruction, and resumes the game, including a game
    /// paused by GeneratePlotBox.
    /// </summary>
    public void ClosePlotBox(PlotPanel plotBox)
    {
        CustomFunx.HideObject(plotBox.gameObject, 0.5f, player.settings.IsEnabled(SettingType.leanTween));
        plotBox.StartDestroyCountDown();

        gameIsRunning = true;
        plotBoxOpen = false;
    }

    /// <summary>
    /// ShowUpgradeConfirmationBox must have set selectedUpgNode before this runs.
    /// </summary>
    public void ConfirmAction()
    {
        
        selectedUpgNode.Upgrade();
        CancelAction();
    }

    /// <summary>
    /// Builds a Save that holds the live player object, the current epoch rounded to int by
    /// Convert.ToInt32, and the app version. highestSaveEpochTime is raised to this save's time
    /// when it is lower; SetUpLoadedGame uses it to treat offline time as none when the clock is
    /// behind it.
    /// </summary>
    public Save CreateSaveGame()
    {
        Save save = new Save()
        {
            player = player,
            saveEpochTime = Convert.ToInt32(gameEpochTime),
            versionNumber = Application.version
        };

        if(save.saveEpochTime > save.highestSaveEpochTime)
        {
            save.highestSaveEpochTime = save.saveEpochTime;
        }

        return save;
    }

    /// <summary>
    /// Debug helper that leaves 5 effort in the current wave and drops its pending events.
    /// </summary>
    public void DebugTeleportToEndOfWave()
    {
        adventureMgr.curMap.waveEffortLeft = 5f;
        adventureMgr.curMap.waveEvents.Clear();
    }

    /// <summary>
    /// Debug helper that creates one random equipment piece, with a level from GetRandomNumber
    /// between 1 and the highest completed overworld level, and adds it to the inventory.
    /// </summary>
    public void GainRandomEquipment()
    {
        Equipment equip = new Equipment(inventoryMgr.GetRandomEquipment(50, 50).id, this, Feature.none, CustomFunx.GetRandomNumber(1, player.maps.GetHighestCompletedOverworld().mapLevel), 0, false, false, 1f);

        inventoryMgr.GainItem(equip, false, Feature.apothecary);
    }

    /// <summary>
    /// Spawns a HintBox under hintParent at (x, y) with an arrow and text, or does nothing when the
    /// hints setting is off. An empty arrowMsg uses a default label, and a nextHint above 0 is
    /// chained to the box.
    /// </summary>
    public void GenHintBox(ArrowDir dir, float x, float y, string msg, string arrowMsg = "", int nextHint = 0)
    {
        if(!player.settings.GetSetting(SettingType.hints).value)
        {
            return;
        }

        //Activate Hint
        Vector3 vector3 = new Vector3(0f, 0f, 1f);
        GameObject arrowButtons = Instantiate(hintBoxPrefab, vector3, Quaternion.identity);
        arrowButtons.transform.SetParent(hintParent, false);
        HintBox plotBox = arrowButtons.GetComponent<HintBox>();
        if (arrowMsg == "")
        {
            plotBox.SetArrows(dir, "Click\nHere");
        }
        else
        {
            plotBox.SetArrows(dir, arrowMsg);
        }
        
        plotBox.PositionBox(x, y);
        plotBox.SetText(msg);
        plotBox.GM = this;
        if (nextHint > 0)
        {
            plotBox.SetupNextHint(nextHint);
        }
        hintBoxActive = true;
    }

    /// <summary>
    /// Shows an artifact story panel on mainCanvas and stops the roamer; unlike GeneratePlotBox it
    /// neither pauses the game nor grants a particle.
    /// </summary>
    public void GenerateArtifactPlot(ArtifactData artData, string quote)
    {
        plotBoxOpen = true;
        adventureMgr.roamer.StopRoamer();
        Vector3 vector3 = new Vector3(0f, 0f, 1f);
        GameObject plotBoxPrefab = Instantiate(plotPanelPrefab, vector3, Quaternion.identity);
        plotBoxPrefab.transform.SetParent(mainCanvas.transform, false);
        PlotPanel plotBox = plotBoxPrefab.GetComponent<PlotPanel>();
        plotBox.DisplayArtifactPlot(this,artData, quote);
        CustomFunx.ShowObject(plotBox.gameObject, 0.4f, player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Same as GenerateArtifactPlot, but for a book.
    /// </summary>
    public void GenerateBookPlot(BookData bookData, string quote)
    {
        plotBoxOpen = true;
        adventureMgr.roamer.StopRoamer();
        Vector3 vector3 = new Vector3(0f, 0f, 1f);
        GameObject plotBoxPrefab = Instantiate(plotPanelPrefab, vector3, Quaternion.identity);
        plotBoxPrefab.transform.SetParent(mainCanvas.transform, false);
        PlotPanel plotBox = plotBoxPrefab.GetComponent<PlotPanel>();
        plotBox.DisplayBookPlot(this, bookData, quote);
        CustomFunx.ShowObject(plotBox.gameObject, 0.4f, player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Shows story point plot on mainCanvas and stops the roamer. Unless review is set, it first
    /// marks the point complete, pauses the game when pause is set, and grants one particle when
    /// awardParticle is set; with review the point is only shown again.
    /// </summary>
    public void GeneratePlotBox(int plot, bool pause = true, bool review = false, bool awardParticle = true)
    {
        plotBoxOpen = true;
        adventureMgr.roamer.StopRoamer();
        if (!review)
        {
            player.GetPlotProgress(plot).CompletePlotPoint();
            if (pause)
            {
                gameIsRunning = false;
            }
            if (awardParticle)
            {
                player.GainResource(ResourceType.particles, 1, this);
            }
        }
        PlotPoint plotPoint = new PlotPoint(plot);

        Vector3 vector3 = new Vector3(0f, 0f, 1f);
        GameObject plotBoxPrefab = Instantiate(plotPanelPrefab, vector3, Quaternion.identity);
        plotBoxPrefab.transform.SetParent(mainCanvas.transform, false);
        PlotPanel plotBox = plotBoxPrefab.GetComponent<PlotPanel>();
        plotBox.DisplayPlot(plotPoint,this);
        float time = 0.4f;
        // Plot 0 appears with no fade-in.
        if(plot == 0)
        {
            time = 0.0f;
        }
        CustomFunx.ShowObject(plotBox.gameObject, time, player.settings.IsEnabled(SettingType.leanTween));

        
    }

    public AchievementGroupData GetAchievementData(int id)
    {
        return achievementData.Find(data => data.groupId == id);
    }

    /// <summary>
    /// Gives one point for an unlocked feature plus one each at levels 10, 25 and 50, so from 0 to
    /// 4; a level-30 feature gives 3.
    /// </summary>
    public int GetFeaturePoints(Feature featureToCheck)
    {
        int countedPoints = 0;
        GameFeature check = player.GetFeature(featureToCheck);
        if (check.unlocked)
        {
            countedPoints += 1;
            if (check.level >= 10)
            {
                countedPoints += 1;
            }
            if (check.level >= 25)
            {
                countedPoints += 1;
            }
            if (check.level >= 50)
            {
                countedPoints += 1;
            }
        }
        return countedPoints;
    }

    /// <summary>
    /// Fetches Unix time as text from the game's time host with an 8-second timeout and stores it
    /// in gameEpochTime. A body that does not parse as an invariant-culture double, or parses to
    /// less than 30, falls back to the local UTC clock.
    /// </summary>
    IEnumerator GetServerTime()
    {
        //host
        string url = "https://www.gametime.example/play/epochTime.php";

        UnityWebRequest webReq = UnityWebRequest.Get(url);

        webReq.timeout = 8;
        yield return webReq.SendWebRequest();

        // Invariant culture makes parsing of the dot decimal separator the same on every device
        // locale.
        if (double.TryParse(webReq.downloadHandler.text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
        {
            gameEpochTime = number;
        }
        else
        {           
            gameEpochTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        if (gameEpochTime < 30)
        {
            gameEpochTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Debug.Log("Try Parse returned 0 or some such, using local time: "+ gameEpochTime);
        }
    }

    /// <summary>
    /// Computes 14400 × the timeMulletMax multiplier (a multiplier of 1.5 gives 21600) and also
    /// stores it in timeMulletsCap.
    /// </summary>
    public float GetTimeMulletCap()
    {
        timeMulletsCap = 14400 * (float)GetGlobalModValue(GlobalModTypes.timeMulletMax, true, ModType.mult);
        return timeMulletsCap;
    }

    /// <summary>
    /// Time mullets per second of effective offline time: 0.1 × the timeMulletPerHour multiplier.
    /// ToggleOverlay multiplies it by 3600 for the hourly readout.
    /// </summary>
    public double GetTimeMulletRate()
    {
        return .1 * GetGlobalModValue(GlobalModTypes.timeMulletPerHour, true, ModType.mult);
    }

    /// <summary>
    /// Returns a global modifier's multiplier (ModType.mult) or additive value (any other ModType).
    /// The modifier is created and cached on the first request, so each type has a single entry in
    /// globalMods; update is passed on to the modifier.
    /// </summary>
    public double GetGlobalModValue(GlobalModTypes mod, bool update = true, ModType modType = ModType.mult)
    {
        GlobalModifier modifier = globalMods.Find(mods => mods.modifier == mod);
        if (modifier == null)
        {
            modifier = new GlobalModifier(mod);
            globalMods.Add(modifier);
        }
        if (modType == ModType.mult)
        {
            return modifier.GetMultValue(update, this);
        }
        else
        {
            return modifier.GetAddValue(update, this);
        }
    }

    /// <summary>
    /// Reduces global hero and enemy buff durations by duration seconds and removes expired ones.
    /// Outside combat on dungeon, tunnel or trial maps, time counts at 1/60, so a 0.33-second tick
    /// removes 0.0055.
    /// </summary>
    public void GlobalBuffDecrement(float duration)
    {
        if (!combat.inCombat)
        {
            if (adventureMgr.curMap != null)
            {
                if (adventureMgr.curMap.mapType == MapType.dungeon || adventureMgr.curMap.mapType == MapType.tunnel || adventureMgr.curMap.mapType == MapType.trial)
                {
                    duration /= 60;
                }
            }
        }
        
        Buff remove = null;
        foreach (Buff buff in player.globalHeroBuffs)
        {
            buff.DecrementTime(duration);
            // A buff has expired only when both its time and its remaining battles are at or below
            // 0.
            if (buff.buffDuration <= 0 && buff.battlesRemaining <= 0)
            {
                remove = buff;
            }
        }
        if (remove != null)
        {
            player.globalHeroBuffs.Remove(remove);
        }
        remove = null;
        foreach (Buff buff in player.globalEnemyBuffs)
        {
            buff.DecrementTime(duration);
            if (buff.buffDuration <= 0 && buff.battlesRemaining <= 0)
            {
                remove = buff;
            }
        }
        if (remove != null)
        {
            player.globalEnemyBuffs.Remove(remove);
        }
    }

    /// <summary>
    /// Halves the remaining build time of each building whose currentlyUpgrading is 0 or more, so
    /// 600 left becomes 300.
    /// </summary>
    public void HalveConstructionTimeLeft()
    {
        foreach (Building building in player.fortress.buildings)
        {
            if (building.currentlyUpgrading >= 0)
            {
                building.buildTimeToGo /= 2;
            }
        }
    }

    public void HideDailyRewardPanel()
    {
        TabSwitcher(dailyPlayBonusPanel, false);
    }

    public void HideDebugPanel()
    {
        CustomFunx.HideObject(debugPanel, 0.5f, player.settings.IsEnabled(SettingType.leanTween));
    }

    public void HidePatchNotes()
    {
        TabSwitcher(patchNotesPanel, false);
    }

    /// <summary>
    /// Hides the panel with no tween, then deactivates it and clears the open flag.
    /// </summary>
    public void HideSaveLoadInfoPanel()
    {
        CustomFunx.HideObject(saveLoadInformationPanel, 0, false);

        saveLoadInformationPanel.SetActive(false);
        saveLoadPanelOpen = false;
    }

    /// <summary>
    /// Shows the offline panel and runs offline progress for duration with the second flag set;
    /// gameIsRunning is not changed here.
    /// </summary>
    public void InstantOfflineProgress(float duration)
    {
        TabSwitcher(offlineProgressPanel, true);
        offlineProgress.CalculateOfflineProgress(duration, true);
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Announces and marks every milestone the current particle amount has reached that was not
    /// already reached. An intervention milestone also rechecks intervention unlocks and max IP.
    /// </summary>
    public void ParticleCheck()
    {
        foreach (ParticleMilestone milestone in particleMilestones)
        {
            if (milestone.particlesRequired <= particles.amount && !milestone.reached)
            {
                PopUpBox("Particle Milestone Reached", "You reached " + milestone.particlesRequired + " particles!  " + milestone.awardMsg,3,Feature.none,"Icons/Resources/particles");
                milestone.reached = true;
                if(milestone.bonusType == GlobalModTypes.intervention)
                {
                    player.interventions.CheckUnlocks(this);
                    player.interventions.UpdateMaxIP(this);
                }
            }
        }
        UpdateParticleTooltip();
    }

    /// <summary>
    /// Queues a popup after filtering. Importance 1 or lower needs lowPopups and 2 needs medPopups,
    /// while 3 and above always passes this check; then the source feature's popup setting must be
    /// on, and sources with no case here pass.
    /// </summary>
    public void PopUpBox(string title, string message, int importance, Feature source, string customImage = "Icons/UI/exclamation", Sprite customSprite = null)
    {
        //return if we're not showing this (allow some popups)
        if (importance <= 1 && !player.settings.IsEnabled(SettingType.lowPopups))
        {
            return;
        }
        if (importance == 2 && !player.settings.IsEnabled(SettingType.medPopups))
        {
            return;
        }
        switch (source)
        {
            case Feature.none:
                if (!player.settings.IsEnabled(SettingType.generalPopup)) { return; }
                break;
            case Feature.adventure:
                if (!player.settings.IsEnabled(SettingType.adventurePopup)) { return; }
                break;
            case Feature.inventory:
                if (!player.settings.IsEnabled(SettingType.inventoryPopup)) { return; }
                break;
            case Feature.tavern:
                if (!player.settings.IsEnabled(SettingType.tavernPopup)) { return; }
                break;
            case Feature.factions:
                if (!player.settings.IsEnabled(SettingType.factionPopup)) { return; }
                break;
            case Feature.fortress:
                if (!player.settings.IsEnabled(SettingType.fortressPopup)) { return; }
                break;
            case Feature.quests:
                if (!player.settings.IsEnabled(SettingType.questPopup)) { return; }
                break;
            case Feature.achievements:
                if (!player.settings.IsEnabled(SettingType.cheevPopup)) { return; }
                break;
            case Feature.armory:
                if (!player.settings.IsEnabled(SettingType.armoryPopup)) { return; }
                break;
            case Feature.alchemy:
                if (!player.settings.IsEnabled(SettingType.alchemyPopup)) { return; }
                break;
            case Feature.apothecary:
                if (!player.settings.IsEnabled(SettingType.apothecaryPopup)) { return; }
                break;
            case Feature.bazaar:
                if (!player.settings.IsEnabled(SettingType.bazaarPopup)) { return; }
                break;
            case Feature.blacksmith:
                if (!player.settings.IsEnabled(SettingType.blacksmithPopup)) { return; }
                break;
            case Feature.artifacts:
                if (!player.settings.IsEnabled(SettingType.artifactPopup)) { return; }
                break;
            case Feature.expedition:
                if (!player.settings.IsEnabled(SettingType.expedPopup)) { return; }
                break;
            case Feature.research:
                if (!player.settings.IsEnabled(SettingType.researchPopup)) { return; }
                break;
            case Feature.blessings:
                if (!player.settings.IsEnabled(SettingType.blessingPopup)) { return; }
                break;
            case Feature.dungeonDiving:
                if (!player.settings.IsEnabled(SettingType.divingPopup)) { return; }
                break;
            case Feature.library:
                if (!player.settings.IsEnabled(SettingType.libraryPopup)) { return; }
                break;
            case Feature.garden:
                if (!player.settings.IsEnabled(SettingType.gardenPopup)) { return; }
                break;
            case Feature.dojo:
                if (!player.settings.IsEnabled(SettingType.dojoPopup)) { return; }
                break;
            case Feature.relics:
                if (!player.settings.IsEnabled(SettingType.relicsPopup)) { return; }
                break;
            default:
                break;
        }

        //Check for dupes

        foreach (PopUpMessage popupmsg in popupMessages)
        {
            // Duplicates are matched on message text alone, and only against messages still
            // queued.
            if (message == popupmsg.message)
                {
                    return;
                }
        }
       
      
         PopUpMessage item = new PopUpMessage(title, message,importance, customImage, customSprite);
        // Importance 3 and above goes to the front and is shown at once; lower importance waits at
        // the back.
        if (importance >= 3)
        {
            popupMessages.Insert(0, item);
            popupBox.DisplayNextPopup(popupMessages[0]);
        }
        else
        {
            popupMessages.Add(item);
        }
        // The overview keeps the last 20 messages; adding a 21st drops the oldest.
        overviewMgr.savedPopUpList.Add(item.message);
        if(overviewMgr.savedPopUpList.Count > 20)
        {
            overviewMgr.savedPopUpList.Remove(overviewMgr.savedPopUpList[0]);
        }

        // When this is the only queued message, the box is opened; with more queued, only the
        // dismiss button is refreshed.
        if (popupMessages.Count == 1)
        {
            popupBox.ShowBox();
        }
        else
        {
            popupBox.UpdateDismissButton();
        }
    }

    /// <summary>
    /// Shows a short fading text: it sets the text, a fadingDelayLeft of 2 and full alpha, then
    /// starts the fade.
    /// </summary>
    public void PopUpMessage(string message)
    {
        savedMessage.fadingText.text = message;
        savedMessage.fadingDelayLeft = 2;
        Color colour = savedMessage.fadingText.color;
        colour.a = 1;
        savedMessage.fadingText.color = colour;
        savedMessage.fading = true;
    }

    /// <summary>
    /// Marks the quit as intended so OnApplicationQuit saves.
    /// </summary>
    public void Quit()
    {
        onPurposeQuit = true;
        Application.Quit();
    }

    /// <summary>
    /// Saves to the current slot only when quitting through Quit. When an adventure event is
    /// active, 10 is added to the wave's remaining effort before saving.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (!onPurposeQuit)
        {
            return;
        }
        if (adventureMgr.curMap != null && adventureMgr.activeEvent != null)
        {
            adventureMgr.curMap.waveEffortLeft += 10;
        }
        SaveGame(currentSaveSlot);
    }

    /// <summary>
    /// Marks every hint incomplete, then completes four specific hints again so those stay hidden.
    /// </summary>
    public void ResetHints()
    {
        foreach (Hint hint in player.hints)
        {
            hint.completed = false;
        }
        player.GetHint(1).CompleteHint();
        player.GetHint(120).CompleteHint();
        player.GetHint(140).CompleteHint();
        player.GetHint(11120).CompleteHint();
    }

    /// <summary>
    /// Resets every player upgrade and reloads the grid nodes, unless the reset cooldown is still
    /// running. The cooldown is set to 86400 game seconds, counted down in FixedUpdate.
    /// </summary>
    public void ResetPlayerUpgrades()
    {
        if(player.upgResetTimer > 0)
        {
            return;
        }
        foreach (FeatureUpgrade upg in player.playerUpgrades)
        {
            upg.ResetUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.none, upg.id));
        }

        foreach (FeatureUpgradeNode node in playerUpgNode)
        {
            node.LoadUpgrade();
        }
        player.upgResetTimer = 86400;

        // Clearing overlayOpen before ToggleOverlay makes it take its open branch, which refreshes
        // nodes and points and leaves overlayOpen true.
        overlayOpen = false;
        ToggleOverlay();
    }

    /// <summary>
    /// Saves, then clears DataStorage.Save so that a later Start does not restore it, and loads
    /// scene 0.
    /// </summary>
    public void ReturnToMainMenu()
    {
        SaveGame(currentSaveSlot);
        DataStorage.Save = null;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Writes a named backup into the player's backup folder using the sanitized label text, and
    /// keeps it as the most recent backup for the settings panel.
    /// </summary>
    public void SaveBackup()
    {
        string backupName = backupSaveInputLabel.text;

        //max 20 characters, only letters and numbers allowed
        backupName = SaveLoadController.MakeValidFileName(backupName, "_");

        Save saveGame = CreateSaveGame();
        ES3.Save<Save>("auto", saveGame, player.username + "/backup/" + backupName + ".sav");
        PopUpMessage("Backup save [" + backupName + "] created!");
        mostRecentBackupSave = saveGame;
    }

    /// <summary>
    /// Writes a fresh Save under key "auto" to a per-username file for the given slot.
    /// </summary>
    public void SaveGame(int slot)
    {
        Save saveGame = CreateSaveGame();
        ES3.Save<Save>("auto", saveGame, player.username + "/ATI_save_" + slot + ".sav");
    }

    /// <summary>
    /// Writes slot 1 under the persistent data path and then calls SaveLoadController.SyncFiles.
    /// </summary>
    public void SaveGameWebGL()
    {

        Save saveGame = CreateSaveGame();
        ES3.Save<Save>("auto", saveGame, Application.persistentDataPath + "/ATI/ATI_save_1.sav");
        SaveLoadController.SyncFiles();
    }

    /// <summary>
    /// Restores DataStorage.Save. It computes offline time, applies version fixes, sets up each
    /// unlocked manager, recalculates bonuses and caps, grants offline progress and time mullets,
    /// and finally waits paused on the offline panel.
    /// </summary>
    public void SetUpLoadedGame()
    {
        Save save = DataStorage.Save;
        gameIsRunning = true;
        if (save == null)
        {
            SaveLoadController.PlatformSafeMessage("Something is wrong with that save!");
            return;
        }

        player = null;
        player = save.player;

        double offlineTime;
        // Offline time is now minus save time, and a clock behind the highest save time counts as
        // none: a save at 1,000,000 loaded at 1,003,600 gives 3600.
        if (save.saveEpochTime > 0)
        {
            offlineTime = gameEpochTime - save.saveEpochTime;
            if (gameEpochTime < save.highestSaveEpochTime)
            {
                offlineTime = 0;
            }
        }
        else
        {
            offlineTime = 1;
        }

        // A gap under 1 becomes 1, and a gap over 100,000,000 becomes 5.
        if (offlineTime < 1)
        {
            offlineTime = 1;
        }
        if (offlineTime > 100000000)
        {
            offlineTime = 5;
        }
        player.gameTimer += (float)offlineTime;
        player.gameTime += (float)offlineTime;
        player.offlineTime += (float)offlineTime;
        TabSwitcher(offlineProgressPanel, true);

        // Starting from the saved last login day lets UpdateEpochDay detect a day change since the
        // last session.
        currentEpochDay = player.lastLoginDay;

        borkIndexText.text = "1";
        // Versions are split on dots and compared part by part as integers; newPatch is set when
        // any part of the save version is below the same part of the running version. Both strings
        // must be numeric, and the running version needs at least as many parts.
        string[] saveVersion = save.versionNumber.Split(".");
        string[] gameVersion = Application.version.Split(".");
        bool newPatch = false;
        BuildDatabasesOnStartUp();
        borkIndexText.text = "4";
        for (int i = 0; i < saveVersion.Length; i++)
        {
            if (Convert.ToInt32(saveVersion[i]) < Convert.ToInt32(gameVersion[i]))
            {
                newPatch = true;
                break;
            }
        }
        if (newPatch)
        {
            // The migrations run before the managers read player data.
            VersionUpdateFixes(saveVersion);
        }
        borkIndexText.text = "2";
        factionMgr.LoadFactionOnStartup();
        borkIndexText.text = "4a";
        player.CheckForNewThingsOnLoad(this);

        borkIndexText.text = "5";
        SetupOnStartUp();
        borkIndexText.text = "6";

        menuController.CheckButtonUnlocks();
        borkIndexText.text = "27a";
        settingsMgr.SetupOnStartup();
        overviewMgr.SetupOnStartup();
        borkIndexText.text = "6a";
        if (player.IsUnlocked(Unlocks.skills))
        {
            skillMgr.SetupOnStartup();
        }

        borkIndexText.text = "6b";
        // For a save made in a trial map, heroes are set up and RestoreAfterTrail runs before the
        // general hero setup below.
        if (player.maps.curMapType == MapType.trial)
        {
            heroMgr.SetUpOnStartup();
            presitgeMgr.RestoreAfterTrail();
            borkIndexText.text = "7a";
        }
        heroMgr.SetUpOnStartup();
        borkIndexText.text = "7";
        adventureMgr.SetUpOnStartup();
        borkIndexText.text = "8";
        combat.SetupOnStartup();
        borkIndexText.text = "9";
        // Without the fortress, its managers are skipped, but each building slot is still
        // initialized, as in StartNewGame.
        if(player.GetFeature(Feature.fortress).unlocked)
        {
            fortressMgr.SetUpOnStartup();
            borkIndexText.text = "10";
            foremanMgr.SetupOnStartup();
            borkIndexText.text = "12";
            tavern.SetUpOnStartup(false);
            borkIndexText.text = "13";
        }
        else
        {
            foreach (BuildingSlot slot in fortressMgr.buildingSlots)
            {
                slot.InitializeBuilding();
            }
        }
        mapSelectionMgr.SetupOnStartup();
        borkIndexText.text = "11";
        purchaseMgr.SetupOnStartup();
        borkIndexText.text = "13a";
        portalMgr.SetUpOnStartUp();
        borkIndexText.text = "13b";
        // Each of the following managers is set up only when its feature or unlock is open.
        if (player.GetFeature(Feature.dungeonDiving).unlocked)
        {
            dungeonDiverMgr.SetupOnStartup();
        }
        borkIndexText.text = "14";
        if (player.GetFeature(Feature.achievements).unlocked)
        {
            cheevMgr.SetupOnStartup();
        }
        borkIndexText.text = "15";
        if(player.GetFeature(Feature.blacksmith).unlocked)
        {
            blacksmithMgr.SetUpOnStartup();
        }
        borkIndexText.text = "16";
        if (player.GetFeature(Feature.marketplace).unlocked)
        {
            marketplaceMgr.SetupOnStartup();
        }
        borkIndexText.text = "17";
        if (player.GetFeature(Feature.alchemy).unlocked)
        {
            alchemyMgr.SetupOnStartup();
        }
        borkIndexText.text = "18";
        if (player.GetFeature(Feature.armory).unlocked)
        {
            armoryMgr.SetupOnStartup();
        }
        borkIndexText.text = "18a";
        if (player.GetFeature(Feature.apothecary).unlocked)
        {
            apothecaryMgr.SetupOnStartup();
        }
        borkIndexText.text = "19";

        if (player.GetFeature(Feature.bazaar).unlocked)
        {
            bazaarMgr.SetupOnStartup();
        }

        borkIndexText.text = "19a";
        if (player.GetFeature(Feature.quests).unlocked)
        {
            questMgr.SetupOnStartup();
        }

        borkIndexText.text = "20";
        if (player.GetFeature(Feature.banker).unlocked)
        {
            bankerMgr.SetupOnStartup();
        }

        borkIndexText.text = "20a";
        if (player.GetFeature(Feature.artifacts).unlocked)
        {
            artifactMgr.SetupOnStartup();
        }

        borkIndexText.text = "21";
        if (player.GetFeature(Feature.expedition).unlocked)
        {
            expeditionMgr.SetupOnStartup();
        }
        borkIndexText.text = "22";
        if (player.GetFeature(Feature.research).unlocked)
        {
            researchMgr.SetupOnStartup();
        }
        borkIndexText.text = "23";
        if (player.GetFeature(Feature.blessings).unlocked)
        {
            blessingMgr.SetUpOnStartUp();
        }

        borkIndexText.text = "24";
        if (player.GetFeature(Feature.library).unlocked)
        {
            libraryMgr.SetupOnStartup();
        }
        borkIndexText.text = "25";
        if (player.GetFeature(Feature.garden).unlocked)
        {
            gardenMgr.SetupOnStartup();
        }
        borkIndexText.text = "26";
        if (player.GetFeature(Feature.dojo).unlocked)
        {
            dojoMgr.SetupOnStartup();
        }

        borkIndexText.text = "27";
        if(player.IsUnlocked(Unlocks.prestige))
        {
            presitgeMgr.SetupOnStartup();
        }
        borkIndexText.text = "28";
        if (player.GetFeature(Feature.relics).unlocked)
        {
            relicMgr.SetupOnStartup();
        }

        borkIndexText.text = "29";
        if (player.GetFeature(Feature.computing).unlocked)
        {
            computingMgr.SetupOnStartup();
        }
        
        borkIndexText.text = "30";
        // Bonuses are recalculated only after every manager above has been set up.
        if (player.GetFeature(Feature.fortress).unlocked)
        {
            fortressMgr.UpdateBonuses();
        }

        if (player.GetFeature(Feature.artifacts).unlocked)
        {
            artifactMgr.UpdateBonuses();
        }

        if (player.GetFeature(Feature.blacksmith).unlocked)
        {
            blacksmithMgr.UpdateBonuses();
        }
        if (player.GetFeature(Feature.research).unlocked)
        {
            researchMgr.UpdateBonuses();
        }
        player.UpdateFrequentlyAccessedGlobalBonuses(this);

        double particleMulti = GetGlobalModValue(GlobalModTypes.xpActivity, true, ModType.mult);

        inventoryMgr.SetUpOnStartup();

        // Hero stats are recomputed after the bonuses, followed by the fortress worker and
        // building space limits.
        foreach (Hero hero in player.heroes)
        {
            hero.UpdateModifiedStats(this);
        }
        player.fortress.CalculateMaxWorkers(this);
        player.fortress.CalculateMaxBuildingSpace(this);

        player.settings.UpdateVolume(DataStorage.Volume);
        UpdateResourceCaps();

        float effectiveOfflineTime = 0;
        float mulletsPerHour = 0;

        // Effective offline time is the raw gap scaled by the highest completed overworld level
        // and the offlinePercentage multiplier. Time mullets earned are that times
        // GetTimeMulletRate, so 7200 effective seconds with a multiplier of 1 gives 720; with
        // SkipOfflineTime both stay 0.
        if (!DataStorage.SkipOfflineTime)
        {
            effectiveOfflineTime = CustomFunx.GetEffectiveDuration((float)offlineTime, player.maps.GetHighestCompletedOverworldLevel(), GetGlobalModValue(GlobalModTypes.offlinePercentage, true, ModType.mult));
            string fullTime = DisplayConversions.FormatTime_D_H_M_S((float)offlineTime, 2);
            string effTime = DisplayConversions.FormatTime_D_H_M_S(effectiveOfflineTime, 2);
            mulletsPerHour = (float)(effectiveOfflineTime * GetTimeMulletRate());
            string speedGain = DisplayConversions.FormatTime_D_H_M_S(mulletsPerHour, 2);
            offlineTimeText.text = "You were offline for " + fullTime + " -- awarded " + effTime + " offline progress";
        }
        else
        {
            offlineTimeText.text = "Offline time was skipped - no progress was made";
        }
        // The grant runs in both branches; skipped offline time grants 0.
        player.GainResource(ResourceType.mulletsTime, (double)mulletsPerHour, this, false, true);
        borkIndexText.text = "3";

        boostTimeText.text = "+" + DisplayConversions.Display_KMBT(mulletsPerHour);

        player.interventions.UpdateMaxIP(this);
        // Offline progress runs after max IP is updated and before intervention unlocks are
        // checked.
        offlineProgress.CalculateOfflineProgress(effectiveOfflineTime);
        player.interventions.CheckUnlocks(this);
        saveTime = 29.8f;
        // Opens the overview tab and processes any day rollover, which can show the daily reward
        // panel.
        ChangeTabs(overviewGroup);
        UpdateEpochDay();
        // Any difference in the version string shows the patch notes with the patch reward.
        if (save.versionNumber != Application.version)
        {
            ShowPatchNotes(true);
        }
        PopUpMessage("Game loaded successfully!");
        // The game stays paused until the offline panel is closed.
        gameIsRunning = false;
        gameHasBeenLoaded = true;
        // Calling GetGlobalModValue first makes sure the compHeatThreshold entry exists before it
        // is looked up.
        GetGlobalModValue(GlobalModTypes.compHeatThreshold, true, ModType.mult);
        selectedGlobalMod = globalMods.Find(mod => mod.modifier == GlobalModTypes.compHeatThreshold);
        // Rechecks a fixed set of achievements on every load.
        cheevMgr.CheckCheevProgress(3000, 0);
        cheevMgr.CheckCheevProgress(3800, 0);
        cheevMgr.CheckCheevProgress(4000, 0);
        cheevMgr.CheckCheevProgress(4010, 0);
        cheevMgr.CheckCheevProgress(5130, 0);
        cheevMgr.CheckCheevProgress(5135, 0);
        cheevMgr.CheckCheevProgress(5235, 0);

        cheevMgr.CheckCheevProgress(4099, 0);
        cheevMgr.CheckCheevProgress(5000, 0);
        cheevMgr.CheckCheevProgress(6000, 0);
        cheevMgr.CheckCheevProgress(7000, 0);
        cheevMgr.CheckCheevProgress(8000, 0);
        cheevMgr.CheckCheevProgress(9000, 0);
        cheevMgr.CheckCheevProgress(9500, 0);
        cheevMgr.CheckCheevProgress(10000, 0);
        cheevMgr.CheckCheevProgress(11000, 0);
        cheevMgr.CheckCheevProgress(11499, 0);
        cheevMgr.CheckCheevProgress(12000, 0);
        cheevMgr.CheckCheevProgress(13000, 0);
        


    }

    public void ShowDebugPanel()
    {
        CustomFunx.ShowObject(debugPanel, 0.5f, player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Fills and shows the patch notes panel. With award set, it grants 25 mullets6 and announces
    /// them with an importance-3 popup.
    /// </summary>
    public void ShowPatchNotes(bool award = false)
    {
        TabSwitcher(patchNotesPanel, true);

        patchDetailsText.text = "Version " + Application.version + " released 30 Sep 2026";
        patchTitleText.text = "Interventions are Reborn";
        patchNotesText.text = "Interventions are all new (well, except for one)!  There are now 14 instead of 8 and the last 13 are completely different than before.  Interventions, other than the first one, have a a lasting effect and all of them have a cooldown.";
        patchNotesText.text += "\n\nOver 200 new cheese mints have been added!";
        patchNotesText.text += "\n\nA few balance changes were made, all for the better this time, and a bunch of bugs were fixed.";
        patchNotesText.text += "\n\nSee the Discord for complete patch notes.";
        if (award)
        {
            Resource award2 = new Resource(ResourceType.mullets6, 25);
            player.GainResource(award2, this, true);
            PopUpBox("Patch Reward", "You get " + award2.amount + " " + award2.DisplayName() + " for updating to the new patch!",3,Feature.none, "", CustomFunx.GetResourceSprite(award2.type));
        }

    }

    /// <summary>
    /// Shows the save info panel with this player's save location and hides the download button.
    /// </summary>
    public void ShowSaveLoadInfoPanel()
    {
        saveLoadInformationPanel.SetActive(true);
        saveLoadPanelOpen = true;
        CustomFunx.ShowObject(saveLoadInformationPanel, 0.5f, player.settings.IsEnabled(SettingType.leanTween));
        saveLocationText.text = SaveLoadController.GetSaveDataLocation(player.username);
        downloadSaveButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the node and shows its image, name and description for confirmation; ConfirmAction
    /// applies the upgrade.
    /// </summary>
    public void ShowUpgradeConfirmationBox(FeatureUpgradeNode node)
    {
        CustomFunx.ShowObject(confirmationPanel.gameObject, 0.5f, player.settings.IsEnabled(SettingType.leanTween));
        selectedUpgNode = node;
        confirmationImage.sprite = node.upgradeImage.sprite;
        confirmationText.text = "Confirm upgrading\n\n<smallcaps>" + node.data.name + "</smallcaps>\n(" + node.data.desc + ")?";

    }

    /// <summary>
    /// Builds a new Player for DataStorage.Username with starting resources and the starter hero,
    /// sets up the shared and core managers, and opens map selection with the opening hint and
    /// plot.
    /// </summary>
    public void StartNewGame()
    {
        Hero player1Start = DataStorage.StarterHero;
        BuildDatabasesOnStartUp();
        // The day index is Unix seconds ÷ 86400, rounded down.
        currentEpochDay = Convert.ToInt32(Math.Floor(gameEpochTime / 86400));
        player = new Player(DataStorage.Username, this);
        gameIsRunning = true;

        player.lastLoginDay = currentEpochDay;
        player.loginStreak = 1;

   
        player.CheckForNewThingsOnLoad(this);
        player.GainResource(ResourceType.mullets6, 1, this, false, true);
        player.GainResource(ResourceType.mullets5, 1, this, false, true);
        player.GainResource(ResourceType.mullets, 10, this, false, true);
        player1Start.hireDateTime = Epoch.Current();
        // The starter hero takes id 1 and nextHeroID moves to 2, so the next hire gets a different
        // id.
        player1Start.id = 1;
        player1Start.activity = Activities.adventure;
        player.heroes.Add(player1Start);
        player.nextHeroID = 2;
        heroMgr.AddHeroToParty(player1Start);

        foreach(BuildingSlot slot in fortressMgr.buildingSlots)
        {
            slot.InitializeBuilding();
        }

        foreach(Hero hero in player.heroes)
        {
            hero.UpdateModifiedStats(this);
        }

        SetupOnStartUp();
        settingsMgr.SetupOnStartup();
        overviewMgr.SetupOnStartup();
        heroMgr.SetUpOnStartup();
        adventureMgr.SetUpOnStartup();
        combat.SetupOnStartup();
        mapSelectionMgr.SetupOnStartup();
        inventoryMgr.SetUpOnStartup();
        menuController.CheckButtonUnlocks();
        purchaseMgr.SetupOnStartup();
        portalMgr.SetUpOnStartUp();

        // currentTab is set to overview first, so ChangeTabs fades overview out and, arriving from
        // another tab, activates map selection.
        currentTab = overviewGroup;
        adventureMgr.curMap = null;
        ChangeTabs(mapGroup);
        GenHintBox(ArrowDir.none, 0f, 0f, "This is the map selection screen.  The first thing we have to do is start exploring a map", "", 9);
        // Plot 0 pauses the game and grants a particle, and ClosePlotBox resumes the game.
        GeneratePlotBox(0, true, false, true);

        gameHasBeenLoaded = true;
    }

    /// <summary>
    /// Reports whether newTab is blacksmith, dungeon diving, garden or computing; ChangeTabs passes
    /// the result to the DeactivateTab of the tab being left.
    /// </summary>
    public bool TabHasSpecialResource(CanvasGroup newTab)
    {
        if (newTab == blacksmithGroup)
        {
            return true;
        }
        else if (newTab == dungeonDiveGroup)
        {
            return true;
        }
        else if (newTab == gardenGroup)
        {
            return true;
        }
        else if (newTab == computingGroup)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With justUpdateDisplay the stored setting is left as it is and only the toggle is synced;
    /// SetIsOnWithoutNotify keeps the toggle's change event from firing.
    /// </summary>
    public void ToggleConfirmation(bool justUpdateDisplay)
    {
        Setting conf = player.settings.GetSetting(SettingType.playerUpgConf);
        if (!justUpdateDisplay)
        {
            conf.Toggle();
        }
        confirmUpgradesToggle.SetIsOnWithoutNotify(conf.value);
    }

    /// <summary>
    /// Closes the overlay, or opens it and refreshes its timers, grid nodes, points, time mullet
    /// stats, intervention points when unlocked, and the reset timer. The first opening also shows
    /// an introductory hint.
    /// </summary>
    public void ToggleOverlay()
    {
        if (overlayOpen)
        {
            TabSwitcher(overlayPanel, false);
        }
        else
        {
            TabSwitcher(overlayPanel, true);
            Hint hint = player.GetHint(67845);
            if (!hint.completed)
            {
                GenHintBox(ArrowDir.none, 0, 0, "This is the player upgrades screen.  You can see info on game time and time mullets, but most importantly, there are upgrades here.", "", 1900);
                hint.CompleteHint();
            }
            gameTimerText.text = DisplayConversions.FormatTime_D_H_M_S((float)player.gameTime, 4);
            offlineTimerText.text = DisplayConversions.FormatTime_D_H_M_S((float)player.offlineTime, 4);
            purchasedTimerText.text = DisplayConversions.FormatTime_D_H_M_S((float)player.boughtTime, 2);
            foreach (FeatureUpgradeNode node in playerUpgNode)
            {
                node.LoadUpgrade();
            }
            CalculatePlayerPoints();
            currentTimeMullets.text = DisplayConversions.FormatTimeMullets(timeMullets.amount);
            maxTimeMullets.text = DisplayConversions.FormatTimeMullets(GetTimeMulletCap());
            perHourOfflineTimeMullets.text = DisplayConversions.FormatTimeMullets(GetTimeMulletRate() * 3600);
            perHourOnlineTimeMullets.text = DisplayConversions.FormatTimeMullets(GetGlobalModValue(GlobalModTypes.timeMulletOnlineGain, true, ModType.flat));
            // Power shows as 1.5 plus the flat timeMulletPower value, so 0.25 gives 1.75.
            powerTimeMullets.text = DisplayConversions.Xmult(1.5 + GetGlobalModValue(GlobalModTypes.timeMulletPower, true, ModType.flat), 2);

            //intervention points
            if (player.IsUnlocked(Unlocks.interventions))
            {

                interventionBox.gameObject.SetActive(true);
                currentIp.text = player.interventions.currentIP.ToString("n1");
                currentIpMax.text = player.interventions.maxIP.ToString("n0");
                ipGain.text = DisplayConversions.FormatTime_D_H_M_S(player.interventions.GetTimePerIP(this), 2);
            }
            else
            {
                interventionBox.gameObject.SetActive(false);
            }
            UpdateRestTimer();
            ToggleConfirmation(true);

        }
        overlayOpen = !overlayOpen;
    }

    /// <summary>
    /// Shows time since the last autosave, cloud save age and countdown, and backup age. The
    /// countdown is 42000 minus the seconds since the cloud file changed, as in the upload rule in
    /// Update, so a change 2000 seconds ago shows 40000 to go.
    /// </summary>
    public void UpdateSaveDetails()
    {
        timeSinceSavedText.text = "Last save:\n" + DisplayConversions.FormatTime_D_H_M_S(timeSinceLastAutosave, 2) + " ago";
        if(DataStorage.Authenticated)
        {
            double lastUpdateDiff = gameEpochTime - cloudSave.epochModified;
            double saveTime = 42000;
            double pauseThing = saveTime - lastUpdateDiff;
            // An epochModified of 0 or less shows as fetching.
            if (cloudSave.epochModified <= 0)
            {
                cloudSaveInfoText.text = "Fetching save...";
            }
            else
            {
                cloudSaveInfoText.text = "Saved <smallcaps>" + DisplayConversions.FormatTime_D_H_M_S((float)lastUpdateDiff, 2) + "</smallcaps> ago";
                if (cloudSave.saveInProgress)
                {
                    cloudSaveInfoText.text += "\nSaving to cloud...";
                }
                else
                {
                    cloudSaveInfoText.text += "\nNext in <smallcaps>" + DisplayConversions.FormatTime_D_H_M_S((float)pauseThing, 2) + "</smallcaps>";
                }
            }
        }
        else
        {
            cloudSaveInfoText.text = "N/A - Not Logged In";
        }

        if(mostRecentBackupSave.saveEpochTime > 0)
        {
            double timeSinceSaved = gameEpochTime - mostRecentBackupSave.saveEpochTime;
            backupSaveInfoText.text = " Saved <smallcaps>" + DisplayConversions.FormatTime_D_H_M_S((float)timeSinceSaved, 1) + "</smallcaps> ago";
        }
        else
        {
            backupSaveInfoText.text = "Never";
        }
    }

    /// <summary>
    /// Subtracts 300 seconds before dividing, so a new day starts five minutes after midnight UTC;
    /// only an index higher than currentEpochDay advances the day.
    /// </summary>
    public void UpdateEpochDay()
    {
        int currentEpochDays = Convert.ToInt32(Math.Floor((gameEpochTime - 300) / 86400));
        if (currentEpochDays > currentEpochDay)
        {
            AdvanceEpochDay(currentEpochDays);
        }
    }

    /// <summary>
    /// Features without a case are ignored.
    /// </summary>
    public void UpdateFeatureBonuses(Feature feature)
    {
        //lots of things need their management functions updated when fortress building efficiency is changed, so we made this function to take care of all of them
        switch (feature)
        {
            case Feature.alchemy:
                alchemyMgr.UpdateBonuses();
                break;
            case Feature.apothecary:
                apothecaryMgr.UpdateBonuses();
                break;
            case Feature.artifacts:
                artifactMgr.UpdateBonuses();
                break;
            case Feature.bazaar:
                bazaarMgr.UpdateBonuses();
                break;
            case Feature.blacksmith:
                blacksmithMgr.UpdateBonuses();
                break;
            case Feature.blessings:
                blessingMgr.UpdateBonuses();
                break;
            case Feature.dojo:
                dojoMgr.UpdateBonuses();
                break;
            case Feature.dungeonDiving:
                dungeonDiverMgr.UpdateBonuses();
                break;
            case Feature.expedition:
                expeditionMgr.UpdateBonuses();
                break;
            case Feature.fortress:
                fortressMgr.UpdateBonuses();
                break;
            case Feature.garden:
                gardenMgr.UpdateBonuses();
                break;
            case Feature.library:
                libraryMgr.UpdateBonuses();
                break;
            case Feature.relics:
                relicMgr.UpdateBonuses();
                break;
            case Feature.research:
                researchMgr.UpdateBonuses();
                break;
            case Feature.computing:
                computingMgr.UpdateBonuses();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Lists the first milestone, in list order, whose requirement is above the current particle
    /// count; once every milestone is reached, that section stays empty.
    /// </summary>
    public void UpdateParticleTooltip()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("<size=20><b>Awesome Particles</b></size>\n");
        stringBuilder.Append("Tiny bits of awesome that you earn from doing awesome things.  Amassing them gives rewards.\n\n");
        stringBuilder.Append("The next reward you are working towards is:\n\n");
        foreach (ParticleMilestone milestone in particleMilestones)
        {
            if (Convert.ToInt32(particles.amount) < milestone.particlesRequired)
            {
                stringBuilder.Append("<b>");
                stringBuilder.Append(milestone.particlesRequired);
                stringBuilder.Append(": ");
                stringBuilder.Append(milestone.bonusDesc);
                stringBuilder.AppendLine("</b>");
                break;
            }
        }
        stringBuilder.Append("\nClick the particle icon to see all the bonuses you have earned.");
        tooltipPopup.tooltips["particles"] = stringBuilder.ToString();
    }

    /// <summary>
    /// Enables the grid reset button once the cooldown is 0 or below; otherwise it shows the time
    /// left and disables the button.
    /// </summary>
    public void UpdateRestTimer()
    {
        if (player.upgResetTimer <= 0)
        {
            resetAvailText.text = "Now";
            resetGridButton.interactable = true;
        }
        else
        {
            resetAvailText.text = DisplayConversions.FormatTime_D_H_M_S(player.upgResetTimer, 2);
            resetGridButton.interactable = false;
        }
    }

    /// <summary>
    /// Without the fortress, resourceCap is 20000 and the per-resource caps are left as they are.
    /// With it, the cap is a fortress building upgrade's effect times the resourceCap multiplier,
    /// and each resource's cap is derived from that through DetermineResCap.
    /// </summary>
    public void UpdateResourceCaps()
    {
        if (!(player.GetFeature(Feature.fortress).unlocked))
        {
            resourceCap = 20000;
        }
        else
        {
            resourceCap = player.fortress.GetBuilding(60).GetBuildingUpgrade(1).effectAmount * GetGlobalModValue(GlobalModTypes.resourceCap, true, ModType.mult);
            foreach (Resource resource in player.resources)
            {
                resource.cap = CustomFunx.DetermineResCap(resource.type, resourceCap);
            }
        }
    }

    /// <summary>
    /// Colours the header count green at or above the cap, red below 0.5 and white otherwise. Below
    /// 0.5 it reads Empty and the button is disabled; otherwise it shows time or a short number,
    /// depending on the display setting.
    /// </summary>
    public void UpdateTimeMullets()
    {
        if(timeMullets.amount >= GetTimeMulletCap())
        {
            headerMgr.timeMulletsText.color = Color.green;
        }
        else if (timeMullets.amount < .5)
        {
            headerMgr.timeMulletsText.color = Color.red;
        }
        else
        {
            headerMgr.timeMulletsText.color = Color.white;
        }

        if (timeMullets.amount < .5)
        {
            headerMgr.timeMulletsText.text = "Empty";
            headerMgr.timeMulletsButton.enabled = false;
        }
        else
        {
            headerMgr.timeMulletsButton.enabled = true;

            headerMgr.timeMulletsText.text = (timeMulletDisplay.value ? DisplayConversions.FormatTime_D_H_M_S((float)timeMullets.amount, 2) : DisplayConversions.Display_KMBT(timeMullets.amount));
        }
    }

    /// <summary>
    /// Migrates an older save in place. saveVersion[1] and [2] are read as major and minor, and
    /// each block runs for saves at or below its cutoff, so a 0.12.5 save runs every block; foreman
    /// 6 and intervention unlocks are checked on every update.
    /// </summary>
    public void VersionUpdateFixes(string[] saveVersion)
    {
        string[] gameVersion = Application.version.Split(".");
        int major = Int32.Parse(saveVersion[1]);
        int minor = Int32.Parse(saveVersion[2]);

        player.fortress.GetForeman(6).UnlockForeman(this);
        player.interventions.CheckUnlocks(this);

        // Gives each building under construction to an unlocked foreman in foreman order, then
        // moves the fortress build queue to the first foreman.
        if (major < 12 || (major == 12 && minor <= 11))//0.12.10 < 0.12.11
        {
            player.GetHint(11120).CompleteHint();
            List<Foreman> foremen = new List<Foreman>();
            foreach (Foreman foreman in player.fortress.foremen)
            {
                if (foreman.unlocked)
                {
                    foremen.Add(foreman);
                }
            }
            int ind = 0;
            foreach (Building building in player.fortress.buildings)
            {
                if (building.currentlyUpgrading >= 0)
                {
                    building.AssignForeman(foremen[ind]);
                    foremen[ind].buildingId = building.id;
                    foremen[ind].foremanMode = ForemanMode.Building;
                    ind++;
                }
            }
            player.fortress.foremen[0].queuedBuilds = new List<QueuedBuild>();
            player.fortress.foremen[0].queuedBuilds = player.fortress.queuedBuilds;
            player.fortress.queuedBuilds = new List<QueuedBuild>();
        }

        // Items of type weird move from materials into their own list; gathering them first avoids
        // changing materials while it is being enumerated, which a List foreach does not allow.
        if (major < 12 || (major == 12 && minor <= 8))
        {
            player.inv.weird = new List<Item>();
            List<Item> weirdStuff = new List<Item>();
            foreach (Item item in player.inv.materials)
            {
                if (item.GetData().type == ItemType.weird)
                {
                    weirdStuff.Add(item);
                }
            }
            foreach (Item item in weirdStuff)
            {
                player.inv.materials.Remove(item);
                player.inv.weird.Add(item);
            }
        }

        // Moves the old purchases list into a Purchases object and clears the old field.
        if (major < 12 || (major == 12 && minor <= 7))
        {
            player.purchase = new Purchases();
            player.purchase.purchases = new List<Purchase>();
            player.purchase.purchases = player.purchases;
            player.purchases = null;
        }

        // Introduces player upgrades and time mullets with hints, 3600 time mullets and plot 130,
        // then turns map completions into explore values and portal knowledge: overworld
        // completions count once, dungeon ones three times and secret ones twice, so 4 overworld
        // and 2 dungeon completions give 10.
        if (major < 12 || (major == 12 && minor <= 5))
        {

            Hint hint = player.GetHint(11120);
            GenHintBox(ArrowDir.upLeft, -498, 255, "Click here to see player upgrades - the ! means you have points to spend!", "Click\nHere!", 0);
            hint.CompleteHint();
            player.GainResource(ResourceType.mulletsTime, 3600, this);
            GenHintBox(ArrowDir.upLeft, -369, 263, "See how many time mullets you have and turn them on and off here", "Look\nHere!", 0);
            GeneratePlotBox(130, true);
            headerMgr.SetupOnStartup();

            double leagacyExplore = 0;
            foreach (Map map in player.maps.overworlds)
            {
                if (map.IsComplete())
                {
                    double explore = map.metrics.GetMetricValue(MetricType.completions);
                    map.explore = (float)explore;
                    leagacyExplore += explore;
                }
            }

            foreach (Map map in player.maps.dungeons)
            {
                if (map.IsComplete())
                {
                    double explore = map.metrics.GetMetricValue(MetricType.completions);
                    map.explore = (float)explore;
                    leagacyExplore += explore * 3;
                }
            }
            foreach (Map map in player.maps.secret)
            {
                if (map.IsComplete())
                {
                    double explore = map.metrics.GetMetricValue(MetricType.completions);
                    map.explore = (float)explore;
                    leagacyExplore += (explore * 2);
                }
            }
            player.GainResource(ResourceType.portalKnowledge, (double)leagacyExplore, this);


            //random mats//
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80200))
            {
                // Old material ids are rewritten to new ids in place, and a few are removed from
                // materials instead.
                item.id = 10205;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90200))
            {
                item.id = 10206;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80300))
            {
                item.id = 10305;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90300))
            {
                item.id = 10306;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99030))
            {
                item.id = 10307;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80400))
            {
                item.id = 10405;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90400))
            {
                item.id = 10406;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99040))
            {
                item.id = 10407;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80500))
            {
                item.id = 10505;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90500))
            {
                item.id = 10506;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99050))
            {
                item.id = 10507;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80600))
            {
                item.id = 10605;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90600))
            {
                item.id = 10606;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99060))
            {
                item.id = 10607;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80700))
            {
                item.id = 10705;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90700))
            {
                item.id = 10706;
            }

            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99070))
            {
                item.id = 10707;
            }


            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80800))
            {
                item.id = 10805;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90800))
            {
                item.id = 10806;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99080))
            {
                item.id = 10807;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(80900))
            {
                item.id = 10905;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(90900))
            {
                item.id = 10906;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99090))
            {
                item.id = 10907;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(81000))
            {
                item.id = 11005;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(91000))
            {
                item.id = 11006;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99100))
            {
                item.id = 11007;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(81100))
            {
                item.id = 11106;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(91100))
            {
                item.id = 11107;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99110))
            {
                player.inv.materials.Remove(item);
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(81200))
            {
                item.id = 11206;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(91200))
            {
                item.id = 11207;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99120))
            {
                player.inv.materials.Remove(item);
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(81300))
            {
                player.inv.materials.Remove(item);
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(91300))
            {
                item.id = 11306;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99130))
            {
                item.id = 11307;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(81400))
            {
                item.id = 11406;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(91400))
            {
                item.id = 11407;
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(99140))
            {
                player.inv.materials.Remove(item);
            }
            foreach (Item item in inventoryMgr.GetMaterialFromInventory(91500))
            {
                item.id = 11506;
            }


        }

        // Leftover advBoostTimeLeft is converted one for one into time mullets, limited to 86400
        // when it is over 86500, and then zeroed.
        if (major < 12 || (major == 12 && minor <= 6))
        {
            if(player.settings.advBoostTimeLeft > 86400+100)
            {
                player.settings.advBoostTimeLeft = 86400;
            }
            Resource convert = new Resource(ResourceType.mulletsTime, (double)player.settings.advBoostTimeLeft);
            player.GainResource(convert, this, true);
            player.settings.advBoostTimeLeft = 0;
        }

        if (major < 12 || (major == 12 && minor <= 5))
        {

            // Foreman training upgrades are capped at level 10 for id 3 and at 30 for the rest,
            // and their upgrade times are recomputed from foreman data.
            foreach (Foreman foreman in player.fortress.foremen)
            {
                ForemanData data = foreman.GetData();
                foreach (ForemanUpgrade foremanUpg in foreman.trainingUpgrades)
                {
                    if(foremanUpg.id == 3 && foremanUpg.level > 10)
                    {
                        foremanUpg.level = 10;
                    }
                    else
                    {
                        if (foremanUpg.level > 30)
                        {
                            foremanUpg.level = 30;
                        }
                    }
                    foremanUpg.DetermineUpgradeTime(data);
                }
            }
        }
    }
}
