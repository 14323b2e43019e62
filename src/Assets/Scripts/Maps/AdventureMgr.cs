/*
 * Runs the adventure screen. It tracks the current map, advances exploration on timed ticks,
 * raises random events, roamers, fights and boss encounters, runs the resupply and party-wipe
 * countdowns, and keeps the explore panels, sliders, header and tooltips in step. FixedUpdate only
 * adds scaled time to several tick counters, and Update spends them at different rates. The fast
 * explore tick subtracts exploreProgressPerTick from curMap.waveEffortLeft and starts an event
 * whenever the remaining effort drops to a stored event position. SetUpOnStartup rebuilds curMap,
 * the party and the secret-map multipliers after a load. ExploreMapButtonClick, FleeButtonPressed,
 * DisplayInfinitySummary and WipeoutProcessing are the other places that replace or clear curMap,
 * activeEvent and the public multipliers that the rest of the class reads.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using System;

/// <summary>
/// Every method reaches the other managers and the player save through GM without checking it for
/// null, so GM has to be assigned before Awake runs.
/// </summary>
public class AdventureMgr : MonoBehaviour
{
    #region variables and lookups
    /// <summary>
    /// Grows in FixedUpdate by scaled fixed time. Update runs one explore tick once it reaches
    /// exploreTickPeriod times GM.gameSpeed, then sets it back to zero, so leftover time is dropped
    /// rather than carried into the next tick.
    /// </summary>
    float exploreTickTime; //explore tick in seconds
    /// <summary>
    /// At 0.05 s per explore tick there are 20 ticks per second, which is why SetMapInfoTooltip
    /// turns per-tick progress into seconds by multiplying by 20.
    /// </summary>
    [Header("Time variables")]
    readonly float exploreTickPeriod = 0.05f;
    readonly float slowTickPeriod = 1f; //updates UI that doesn't need more speed than this
    readonly float verySlowTickPeriod = 5f; //processes things that take a long time
    /// <summary>
    /// Period of the super slow tick, which recomputes exploreProgressPerTick on a map and runs the
    /// out-of-party class id 9 passive.
    /// </summary>
    readonly float superSlowTickPeriod = 15f;
    float slowTickTime;
    /// <summary>
    /// Scaled time since the last explore message was shown. Update shows the next queued message
    /// only once more than 2.1 of this has built up, then resets it.
    /// </summary>
    float timeSinceLastPopUp;
    float verySlowTickTime;
    float superSlowTickTime;
    /// <summary>
    /// Seconds of explore ticks left before the next random encounter roll. ResetNextEventTime
    /// redraws it between eventTimeMin and eventTimeMax after each roll, wave event or wave change.
    /// </summary>
    public float timeUntilNextEvent = 15f;
    readonly float eventTimeMin = 10f; //time in s
    readonly float eventTimeMax = 15f; //time in s
    /// <summary>
    /// Seconds of 1.5x explore speed still owed. CheckExploreBoost adds to it, and each explore
    /// tick drains it by that tick's time.
    /// </summary>
    float exploreBoostTime = 0;
    /// <summary>
    /// Fight type held by StartEvent during the short pre-combat delay. FixedUpdate hands it to
    /// GM.combat.StartCombat once waitingForCombatTime runs out.
    /// </summary>
    EventType waitingForCombatType = EventType.enemies;
    /// <summary>
    /// Enemy boost held alongside waitingForCombatType for the same delayed StartCombat call; 1
    /// means no boost.
    /// </summary>
    double waitingForEnemyBoost = 1;
    /// <summary>
    /// FleeButtonPressed sets maxFleeTimer and currentFleeTimer to the same value, (5 + map level)
    /// / fleeTimerRedux, when a flee is tried during a fight.
    /// </summary>
    public float maxFleeTimer;
    public float currentFleeTimer;
    /// <summary>
    /// Pre-combat delay left. While it is above zero the explore tick skips all map progress and
    /// the infinity countdown in Update stops.
    /// </summary>
    float waitingForCombatTime = 0;
    /// <summary>
    /// Counts down only on explore ticks with no resupply and no event. At zero a random roamer
    /// starts, and the timer is parked at 999 until SetRoamerTime draws a new one.
    /// </summary>
    float roamingEventTimer = 0; //how long before next roamer event

    // Secret map nerf variables
    public double secretEnemyStatBonus = 1;
    /// <summary>
    /// These multipliers default to 1 so they change nothing outside a secret map.
    /// SetSecretMapNerfVariables loads each from the map's modifier value or puts it back to 1.
    /// </summary>
    public double secretBossStrengthBonus = 1;
    public double secretDamageNerf = 1;
    public float secretMapHpRegenValue = 1;
    public double secretMapEventChanceNerf = 1;
    public float secretMapRoamerNerf = 1; 
    public float secretMapSlowerSkillCooldown = 1; 
    public float secretMapRegAttRecoveryNerf = 1; 
    public float secretMapSkillRecoveryNerf = 1; 
    public float secretMapSkillWindupNerf = 1;
    public float secretMapApCostNerf = 1; 
    public double trialPower = 1;

    [Header("Panels")]
    public CanvasGroup adventurePanel;
    public CanvasGroup dungeonPanel;
    public CanvasGroup travelPanel;
    public CanvasGroup combatPanel;
    public CanvasGroup enemiesCombatPanel;
    public CanvasGroup bossCombatPanel;
    public CanvasGroup resupplyPanel;
    public CanvasGroup eventPanel;
    public CanvasGroup infinityPortalPanel;
    public CanvasGroup infinitySummaryPanel;
    public CanvasGroup wipeoutPanel;

    /// <summary>
    /// Number of background art variants per terrain. SetExploreBackground draws 1 or 2 and appends
    /// it to the sprite path.
    /// </summary>
    readonly int maxNumberMapOptions = 2;

    [Header("Map variables")]
    public Map curMap; //current map we're in
    /// <summary>
    /// Both time metrics are live objects fetched from curMap.metrics. The explore tick adds
    /// elapsed time to them, so they must be fetched again whenever curMap changes, as startup and
    /// ExploreMapButtonClick do.
    /// </summary>
    Metric currentMapTimeSpent; //time spent on this map
    Metric allTimeMapTimeSpent; //time spent on this map - all time
    [System.NonSerialized] public Event activeEvent; //current random event

    [Header("Script Links")]
    public GameManager GM;

    [Header("Map Screen")]
    public Image mapInfoTooltip;

    public TMP_Text mapDurationText;

    public Transform combatDuration;
    public TMP_Text combatDurationText;

    public GameObject combatStartGrower;

    /// <summary>
    /// First-in first-out queue for the adventure panel. ExploreMessage appends to it,
    /// PopUpBoxInitiation shows and removes the head, and EndResupply empties it.
    /// </summary>
    [Header("Bottom Messages")]
    List<ExplorePopUpMessage> popupMessages = new List<ExplorePopUpMessage>();

    [Header("Text Stuff")]
    public TMP_Text mapHeader;
    public TMP_Text otherEventText;
    public TMP_Text rewardsTimerText;
    public TMP_Text exploreBoostText;

    [Header("Automation")]
    public Toggle autoClickRomaerToggle;
    public Toggle skipEventsToggle;

    [Header("Images")]
    public Image otherEventBgImage;
    public Image otherEventImage;
    public Image exploreBackground;
    public Image exploreBoostImage;

    // lower right buttons
    [Header("Lower Right Buttons")]
    public bool settingsWindowOpen = false;
    /// <summary>
    /// settingsWindowOpen, formationWindowOpen and interventionWindowOpen track which lower-right
    /// panel is open. Opening the settings or formation panel closes the other panels, so at most
    /// one is meant to be open.
    /// </summary>
    public bool formationWindowOpen = false;
    public bool interventionWindowOpen = false;

    public Button fleeButton;
    public Image fleeButtonImage;

    public Button portalRoomButton;

    public Button interveneButton;

    public Button combatSettingsButton;
    public Transform combatSettingsOpen;
    public Transform combatSettingsClosed;
    /// <summary>
    /// Seconds until the formation button unlocks again. ChangeFormation sets it to 3 and the slow
    /// tick subtracts its elapsed time.
    /// </summary>
    public float formationChangeTimeLeft;

    public Button formationButton;
    public Transform formationOpen;
    public Transform formationClosed;
    public Transform formationPanel;
    public Button[] formationButtons;

    public Transform activeInterventionBox;
    public GridLayoutGroup activeIntGridLayout;
    /// <summary>
    /// Icon slots for active interventions, filled in list order by UpdateActiveInterventions.
    /// UpdateActiveInterventionTips walks the list in the same order so that index i reaches the
    /// same icon.
    /// </summary>
    Image[] activeInterventionImg;
    public Button combatItemsButton;
    public TMP_Text combatItemsButtonText;
    public Button combatSkillsButton;
    public TMP_Text combatSkillsButtonText;
    public Button combatItemsDungyButton;
    public TMP_Text combatItemsDungyButtonText;
    public Button combatSkillsDungyButton;
    public TMP_Text combatSkillsDungyButtonText;
    public GameObject combatSettingsPanel;
    public Button combatPriorityButton;
    public TextMeshProUGUI combatPriorityButtonText;

    [Header("Game Objects")]
    public Slider eventProgressBar;
    public Button skipEventButton;
    public Roamer roamer;
    public GameObject exploreMessagePrefab;

    [Header("Global Mod Boxes")]
    public GameObject heroGlobalBuffPanel;
    public Transform heroGlobalBuffBoxHolder;
    public GameObject enemyGlobalBuffPanel;
    public Transform enemyGlobalBuffBoxHolder;
    public GameObject buffBoxPrefab;

    [Header("Resupply Screen")]
    public Roamer[] resupplyRoamer;
    /// <summary>
    /// Shows the fraction of resupply done, worked out each explore tick from the map's
    /// resupplyTimeLeft and resupplyTimerMax.
    /// </summary>
    public Slider resupplySlider;
    /// <summary>
    /// Full resupply length in seconds, set by SetResupplyTime from the map level, a global mod and
    /// a talent.
    /// </summary>
    public float resupplyTimerMax;
    /// <summary>
    /// Set by StartResupply and cleared by EndResupply. While it is set the explore tick counts
    /// down the map's resupplyTimeLeft instead of exploring, and SetWindowDisplay shows the
    /// resupply panel.
    /// </summary>
    public bool resupplyActive = false;

    /// <summary>
    /// Index of the progress slider in view, from 0 at the start of the wave to 4 at its end. -1
    /// means it has not been worked out yet. SetMapSliders(true) and ActivateScreen put it back to
    /// -1, and SetCurentExploreZone sets it again.
    /// </summary>
    int exploreZone = -1;
    [Header("New Explore Screen")]
    public Slider[] exploreProgressSlider;
    public Slider[] eventSlider;
    public Image[] eventImage;
    public Image exploreEndMonster;

    /// <summary>
    /// wipedOut blocks exploring and class passives while set. WipeoutProcessing clears it when the
    /// wipeout timer runs out.
    /// </summary>
    [Header("Party Wipe Screen")]
    public bool wipedOut = false;
    /// <summary>
    /// Price of the next BribeNinjas call in mullets5. It rises by 1 per bribe, and nothing in this
    /// class lowers it.
    /// </summary>
    public double nextWipeoutCost = 1;
    public TMP_Text wipeOutCostText;
    public Slider wipeoutSlider;
    public GameObject ghostNinja;
    public Image deadHero;
    /// <summary>
    /// Denominator for the wipeout slider. SetUpOnStartup copies the saved wipeout timer into it,
    /// so after a load the bar starts full and shrinks from the remaining time.
    /// </summary>
    public float wipeoutTimerMax = 600f;
    public TMP_Text wipeoutTimerText;
    public GameObject ghostNinjaSpawner;
    public TMP_Text defaultMapText;

    [Header("Infinity Map Screen")]
    public Slider enemySlider;
    public TMP_Text battlesCompletedText;
    public TMP_Text infinityStrengthText;
    public TMP_Text nextRewardThresholdText;
    public TMP_Text maxRewardThresholdText;
    public Image enemySliderImage;
    public Image rewardImage;
    public TMP_Text rewardText;

    [Header("Infinity Summary Screen")]
    public TMP_Text fledOrDiedText;
    public TMP_Text attemptNumberText;
    public TMP_Text prevHighWaveText;
    public TMP_Text curHighWaveText;
    public TMP_Text resource1stTimeRewardText;
    public Image resource1stTimeRewardImage;
    public TMP_Text resourceRepeatTimeRewardText;
    public Image resourceRepeatTimeRewardImage;
    public TMP_Text durationSurvivedText;
    public TMP_Text totalDurationText;
    public Image[] infinityThresholdImage;
    public TMP_Text[] infinityThresholdText;

    /// <summary>
    /// exploreProgressPerTick is the effort taken off waveEffortLeft on each explore tick, after
    /// every multiplier and cap. CalcExploreProgressPerTick rebuilds it.
    /// </summary>
    [Header("Random Other Stuff")]
    public float exploreProgressPerTick;
    public Party adventureParty;
    /// <summary>
    /// Cached adventure party size, refreshed at startup and on each slow tick. It picks the
    /// multiple-explorer factor in CalcExploreProgressPerTick.
    /// </summary>
    int numExplorers;

    public Sprite complete;
    public Sprite incomplete;
    public Sprite fleeBattle;
    public Sprite fleeMap;

    #endregion
    #region setup
    /// <summary>
    /// Every panel object is activated first and then passed to GM.TabSwitcher with false, so each
    /// panel exists in the scene but starts switched off.
    /// </summary>
    public void Awake()
    {
        adventurePanel.gameObject.SetActive(true);
        travelPanel.gameObject.SetActive(true);
        combatPanel.gameObject.SetActive(true);
        resupplyPanel.gameObject.SetActive(true);
        eventPanel.gameObject.SetActive(true);
        infinityPortalPanel.gameObject.SetActive(true);
        infinitySummaryPanel.gameObject.SetActive(true);
        wipeoutPanel.gameObject.SetActive(true);
        
        GM.TabSwitcher(adventurePanel, false, false);
        GM.TabSwitcher(travelPanel, false, false);
        GM.TabSwitcher(combatPanel, false, false);
        GM.TabSwitcher(resupplyPanel, false, false);
        GM.TabSwitcher(eventPanel, false, false);
        GM.TabSwitcher(infinityPortalPanel, false, false);
        GM.TabSwitcher(infinitySummaryPanel, false, false);
        GM.TabSwitcher(wipeoutPanel, false, false);

        // GetComponentsInChildren also returns an Image on activeInterventionBox itself if it has
        // one, and that Image would then take index 0 of the slot array.
        activeInterventionImg = activeInterventionBox.GetComponentsInChildren<Image>();
        activeIntGridLayout = activeInterventionBox.GetComponentInChildren<GridLayoutGroup>();
    }

    public void Start()
    {
        // The fight timer readout stays hidden until StartEvent shows it for a fight.
        combatDuration.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds adventure state from the player save: party, wipeout screen, current map, resupply,
    /// sliders, buttons, roamer timer, buff boxes and intervention icons. WipeoutProcessing runs it
    /// again when a wipeout ends, so everything here has to be safe to repeat.
    /// </summary>
    public void SetUpOnStartup()
    {
        adventureParty = GM.heroMgr.GetParty(Activities.adventure);
        numExplorers = adventureParty.GetPartySize();

        GM.exploreUI.PopulateHeroSlots();

        // A saved wipeout timer above zero resumes the wipeout screen, with the slider scaled to
        // the time that is left.
        if (GM.player.wipeoutTimer > 0)
        {
            wipedOut = true;
            wipeoutTimerMax = GM.player.wipeoutTimer;
            GM.TabSwitcher(wipeoutPanel, true, false);
        }

        // Trial, dungeon and tunnel runs, and any level-0 map, are not resumed after a load. The
        // party moves to the default overworld if one is set, and otherwise to no map.
        if (GM.player.maps.curMapType == MapType.trial || GM.player.maps.curMapType == MapType.dungeon || GM.player.maps.curMapType == MapType.tunnel || GM.player.maps.curMapLevel == 0)
        {
            if (GM.player.maps.defaultOverworld > 0)
            {
                GM.player.maps.curMapType = MapType.overworld;
                GM.player.maps.curMapLevel = GM.player.maps.defaultOverworld;
            }
            else
            {
                GM.player.maps.curMapType = MapType.none;
                curMap = null;
            }
        }

        if (GM.player.maps.curMapType == MapType.none)
        {
            GM.menuController.SetAlert(Feature.adventure, 10f);
            GM.overviewMgr.AddGeneralAlert(1, "You are not exploring a map!");
        }
        else
        {
            // The map has to be fetched and its data loaded before the time metrics and header can
            // read from it.
            curMap = GM.player.maps.GetMap(GM.player.maps.curMapType, GM.player.maps.curMapLevel);
            curMap.GetData();
            currentMapTimeSpent = curMap.metrics.GetMetric(MetricType.durationCurrent);
            allTimeMapTimeSpent = curMap.metrics.GetMetric(MetricType.durationTotal);

            SetMapHeader();

            if (curMap.mapType == MapType.infinity)
            {
                // Infinity maps skip resupply and the travel sliders; only the sprite of the next
                // enemy is set here.
                InfinityMap curMap2 = curMap.ConvertToInfinityPortal(); 
                curMap2.SetNextEnemySprite(GM);
            }
            else
            {
                // start resupply back up if we're refreshing
                switch (curMap.mapType)
                {
                    // A saved resupplyTimeLeft above zero means the map was mid-resupply.
                    // StartResupply(true) keeps the saved remaining time rather than restarting
                    // it.
                    case MapType.overworld:
                        Overworld curMap3 = curMap.ConvertToOverworld();
                        if (curMap3.resupplyTimeLeft > 0)
                        {
                            StartResupply(true);
                        }
                        break;
                    case MapType.secret:
                        SecretMap curMap4 = curMap.ConvertToHiddenMap();
                        if (curMap4.resupplyTimeLeft > 0)
                        {
                            StartResupply(true);
                        }
                        break;
                }

                // if we're not refreshing start a new fight
                if (resupplyActive == false)
                {
                    // The secret multipliers, event timer, background, event markers, sliders and
                    // end sprite are set up only when no resupply was resumed.
                    if (curMap.mapType == MapType.secret)
                    {
                        SetSecretMapNerfVariables();
                    }

                    ResetNextEventTime();
                    SetExploreBackground();
                    UpdateMapEvents();
                    SetMapSliders(true);
                    exploreProgressSlider[0].gameObject.SetActive(true);
                    SetMapEndSprite();
                }
            }

            GM.combat.SetPossibleCombatRoamers();

            if (GM.player.wipeoutTimer > 0)
            {
                GM.TabSwitcher(wipeoutPanel, true, false);
            }

            CalcExploreProgressPerTick();
            SetMapInfoTooltip();

            // On maps above level 1 the two tutorial hints are marked done. SetupExploreButtons
            // reads hint 120, so this is what shows the flee button there.
            if (curMap.mapLevel > 1)
            {
                GM.player.GetHint(120).CompleteHint(); // flee button is 1-1 only
                GM.player.GetHint(1).CompleteHint(); // combat settings 1-1 only
            }
        }
        // Buttons, panels, formation rows, settings labels, the roamer timer and DPS display are
        // refreshed even when there is no map.
        SetupExploreButtons();
        SetWindowDisplay();
        SetFormationPositions();
        UpdateSettingsButtons();
        SetRoamerTime();
        ShowDps(GM.player.settings.IsEnabled(SettingType.showDPS));
        
        // Each existing hero and enemy box has its buff's duration cut to 0.01 before new boxes
        // are built from GM.player.globalHeroBuffs and globalEnemyBuffs.
        foreach (Transform child in heroGlobalBuffBoxHolder)
        {
            if (child.TryGetComponent<BuffBox>(out BuffBox curBB))
            {
                if (curBB.buff != null)
                {
                    curBB.buff.buffDuration = 0.01f;
                }
            }
        }

        foreach (Transform child in enemyGlobalBuffBoxHolder)
        {
            if (child.TryGetComponent<BuffBox>(out BuffBox curBB))
            {
                if (curBB.buff != null)
                {
                    curBB.buff.buffDuration = 0.01f;
                }
            }
        }

        // Buffs whose source is combatHelper get no box, which matches the filter
        // CheckShowHideBuffBoxes uses when deciding whether a panel shows.
        foreach (Buff curBuff in GM.player.globalHeroBuffs)
        {
            if (curBuff.buffSource != EffectSource.combatHelper)
            {
                GenerateBuffBoxPrefab(CombatantType.Hero, curBuff);
            }
        }
        foreach (Buff curBuff in GM.player.globalEnemyBuffs)
        {
            if (curBuff.buffSource != EffectSource.combatHelper)
            {
                GenerateBuffBoxPrefab(CombatantType.Enemy, curBuff);
            }
        }
        CheckShowHideBuffBoxes();

        UpdateActiveInterventions();
    }
    #endregion
    #region methods
    #region ticks
    //special tick is in battle to detect lag for battle system
    public void  FixedUpdate()
    {
        // FixedUpdate only adds time. Each physics step adds Time.fixedDeltaTime times
        // GM.gameSpeed to every counter, so at gameSpeed 2 with a 0.02 s step each counter grows
        // by 0.04.
        if (!GM.gameIsRunning) { return; }

        float ticktime = Time.fixedDeltaTime * GM.gameSpeed;
        // The popup timer keeps running on every map type. The other counters below stop on
        // dungeons, tunnels and trials.
        timeSinceLastPopUp += ticktime;

        if (curMap != null)
        {
            // Dungeon, tunnel and trial maps return before the counters grow, so Update's explore,
            // slow, very slow and super slow ticks never fire on them, and the pre-combat delay is
            // not counted down here.
            if (curMap.mapType == MapType.dungeon || curMap.mapType == MapType.tunnel || curMap.mapType == MapType.trial)
            {
                return;
            }
        }

        exploreTickTime += ticktime;
        slowTickTime += ticktime;
        verySlowTickTime += ticktime;
        superSlowTickTime += ticktime;

        //this prevents combat from starting for a fraction of a second to produce a sort of fight animation thing without the hit lag problem
        if (waitingForCombatTime > 0)
        {
            // When the delay runs out, the stored type and boost start the fight, and the flee
            // button, its tooltip and the header are set for the fight.
            waitingForCombatTime -= ticktime;
            if (waitingForCombatTime <= 0)
            {
                GM.combat.StartCombat(waitingForCombatType, roamer, waitingForEnemyBoost);
                fleeButton.interactable = true;
                GM.tooltipPopup.tooltips["FallbackButton"] = "Bravely run away from this battle.  It will take time and not always succeed.";
                SetMapHeader();
            }
        }
    }

    /// <summary>
    /// Update spends the counters built by FixedUpdate, each gated on its period times
    /// GM.gameSpeed. Because the counters also grow with gameSpeed, each tick fires at about the
    /// same unscaled interval at any speed, while the time it carries into timers grows with the
    /// speed: at speed 2 an explore tick fires about every 0.05 s and carries about 0.1.
    /// </summary>
    public void Update()
    {
        if (!GM.gameIsRunning) { return; }

        if (curMap != null)
        {
            // Infinity waves count effort down by Time.deltaTime each frame, not by the explore
            // tick, and only outside fights and the pre-combat delay. The slider shows the
            // fraction still left, for example 3 of 10 reads 0.3.
            if (curMap.mapType == MapType.infinity)
            {
                if (!GM.combat.inCombat && waitingForCombatTime <= 0)
                {
                    curMap.waveEffortLeft -= Time.deltaTime;
                    enemySlider.value = curMap.waveEffortLeft / curMap.waveEffort;
                }
            }
        }

        // Queued explore messages are shown one at a time, oldest first, each after more than 2.1
        // of scaled time since the one before.
        if (popupMessages.Count > 0)
        {
            if (timeSinceLastPopUp > 2.1f)
            {
                PopUpBoxInitiation();
                timeSinceLastPopUp = 0f;
            }
        }

        // On a map, the super slow tick recomputes explore speed, because stats, buffs and mods
        // feeding it may have changed since the last calculation.
        if (superSlowTickTime > (superSlowTickPeriod * GM.gameSpeed))
        {
            if (InMap())
            {
                CalcExploreProgressPerTick();
            }


            // gi robot
            foreach (Hero h in GM.player.heroes)
            {
                // Only heroes outside the adventure party are checked here. Their proc makes a
                // normal attack on one random enemy of the running fight.
                if(h.activity != Activities.adventure)
                {
                    if (h.currentClass.id == 9)
                    {
                        if (GM.combat.inCombat)
                        {
                            if (h.currentClassData.PassiveProc(1, h.currentClass))
                            {
                                List<Character> targetT = GM.combat.AddRandomEnemyToTargetList(new List<Character>(), 1);
                                // The random target list may come back empty, so the attack is
                                // made only when it holds an entry.
                                if (targetT.Count > 0)
                                {
                                    Character target = targetT[0];
                                    target.GetBattleSlot(GM.exploreUI).PassiveTrigger(h.currentClassData, 1);
                                    GM.combat.AttackCharacter(h, target, false, 1d, true);
                                }
                            }
                        }
                    }
                }
            }
            superSlowTickTime = 0f;
        }

        // The very slow tick refreshes intervention tooltips and runs class passives, then checks
        // again whether the global buff panels should show.
        if (verySlowTickTime >= (verySlowTickPeriod * GM.gameSpeed))
        {
            UpdateActiveInterventionTips();
            verySlowTickTime = 0f;
            // Class passives are skipped entirely while the party is wiped out.
            if (wipedOut == false)
            {
                // paintfinger passive
                int type;
                foreach (Hero h in adventureParty.heroes)
                {
                    // Dead or sleeping party heroes cannot trigger their passive.
                    if (h.status != CombatStatus.dead && h.HasStatus(StatusEffects.sleep) == false)
                    {
                        type = h.currentClass.id;
                        // The class id 7 passive with index 0 restores 2% HP through
                        // RestoreHpPercent to the party hero with the lowest HP, and shows both
                        // the heal and the passive icon.
                        if (type == 7)
                        {
                            if (h.currentClassData.PassiveProc(0, h.currentClass))
                            {
                                Hero target = adventureParty.WhoHasLowestHP();
                                double healAmount = target.RestoreHpPercent(0.02);
                                target.GetBattleSlot(GM.exploreUI).Healed(healAmount);
                                h.GetBattleSlot(GM.exploreUI).PassiveTrigger(h.currentClassData, 0);
                            }
                        }

                        // insanity passive
                        else if (type == 10)
                        {
                            // This passive acts only during a fight, where it hits one random
                            // enemy with a 0.5 attack multiplier.
                            if (GM.combat.inCombat)
                            {
                                if (h.currentClassData.PassiveProc(0, h.currentClass))
                                {
                                    Character target = GM.combat.AddRandomEnemyToTargetList(new List<Character>(), 1)[0];
                                    GM.combat.AttackCharacter(h, target, false, 0.5, false);
                                    h.GetBattleSlot(GM.exploreUI).PassiveTrigger(h.currentClassData, 0);
                                }
                            }
                        }

                        // Bill passive
                        else if (type == 11)
                        {
                            // The class id 11 passive picks a random party hero. If that hero has
                            // a negative status effect, its stacks drop to 0.01, and the passive
                            // icon shows only when such a debuff was found.
                            if (h.currentClassData.PassiveProc(0, h.currentClass))
                            {
                                Hero target = adventureParty.RandomPartyHero(false, false);
                                StatusEffect debuff = target.GetNegativeStatusEffect();
                                if (debuff != null)
                                {
                                    debuff.stacks = 0.01f;
                                    h.GetBattleSlot(GM.exploreUI).PassiveTrigger(h.currentClassData, 0);
                                }
                            }
                        }
                    }
                }

                // class skills passives that trigger in non-adventure mode but only adventure heroes

                foreach (Hero h in GM.player.heroes)
                {
                    // Heroes outside the adventure party use passive index 1 of the same classes,
                    // always acting on the adventure party.
                    if (h.activity != Activities.adventure)
                    {
                        type = h.currentClass.id;
                        if (type == 7)
                        {
                            if (h.currentClassData.PassiveProc(1, h.currentClass))
                            {
                                Hero target = adventureParty.WhoHasLowestHP();
                                // Here the heal is 2% of the target's effective max HP, worked out
                                // and applied through RestoreHP, so a 500 max HP hero gains 10.
                                double healPow = target.GetEffectiveStat(Stats.maxHP, GM) * 0.02;
                                target.RestoreHP(healPow, GM);
                                target.GetBattleSlot(GM.exploreUI).Healed(healPow);
                                target.GetBattleSlot(GM.exploreUI).PassiveTrigger(h.currentClassData, 1);
                            }
                        }
                        else if (type == 11)
                        {
                            if (h.currentClassData.PassiveProc(1, h.currentClass))
                            {
                                Hero target = adventureParty.RandomPartyHero(false, false);
                                StatusEffect debuff = target.GetNegativeStatusEffect();
                                if (debuff != null)
                                {
                                    debuff.stacks = 0.01f;
                                    target.GetBattleSlot(GM.exploreUI).PassiveTrigger(h.currentClassData, 0);
                                }
                            }
                        }
                    }
                }
            }
            // Panel visibility is checked again every very slow tick, even during a wipeout,
            // because global buffs can appear or expire at any time.
            CheckShowHideBuffBoxes();
        }

        //this is for things that don't need frequent updating
        if (slowTickTime >= (slowTickPeriod * GM.gameSpeed))
        {
            // The formation cooldown counts down by the elapsed slow-tick time. At gameSpeed 1 the
            // 3 s set by ChangeFormation runs out on the third slow tick: 2, then 1, then 0, which
            // unlocks the button.
            if (formationChangeTimeLeft > 0)
            {
                formationChangeTimeLeft -= slowTickTime;
                if (formationChangeTimeLeft <= 0)
                {
                    formationButton.interactable = true;
                }
            }
            else
            {
                formationButton.interactable = true;
            }
            // The party size is refreshed here, so the multiple-explorer factor lags a party
            // change by up to one slow tick.
            numExplorers = adventureParty.GetPartySize();

            if (InMap())
            {
                mapDurationText.text = DisplayConversions.FormatTime_D_H_M_S((float)currentMapTimeSpent.value);
            }
            slowTickTime = 0f;
        }

        // The explore tick works through wipeout, resupply, exploring or the running event, then
        // time metrics. Every path that reaches the end sets exploreTickTime back to zero.
        if (exploreTickTime >= (exploreTickPeriod * GM.gameSpeed))
        {
            // With no map and no wipeout, the "not exploring" alert is raised only when the
            // adventure party has heroes; an empty party clears it.
            if (InMap() == false && wipedOut == false)
            {
                if (numExplorers > 0)
                {
                    GM.menuController.SetAlert(Feature.adventure, 10f);
                    GM.overviewMgr.AddGeneralAlert(1, "You are not exploring a map!");
                }
                else
                {
                    GM.overviewMgr.ClearGeneralAlert(1);
                }

                //set exploreTickTime back to 0 to make sure that when you resume visiting map quickly as you're exploring a new map and not in need of one leftover ticks don't slow that down
                exploreTickTime = 0f;
                return;
            }

            // While wiped out, WipeoutProcessing counts the timer down and returns false until it
            // runs out, which ends this tick. When it runs out it returns true, and the tick goes
            // on with whatever map was entered.
            if (wipedOut)
            {
                if (WipeoutProcessing(exploreTickTime) == false)
                {
                    return;
                }
            }

            // Map progress needs a map and no pending pre-combat delay.
            if (InMap() && waitingForCombatTime <= 0)
            {

                if (!GM.combat.inCombat)
                {
                    // Outside fights, launcher helpers count their battle timer down while it is
                    // positive and call UseItem whenever it is at or below zero. A launcher with
                    // no launches left is marked for removal.
                    Character toRemove = null;
                    foreach (Character curHelper in GM.player.combatHelpers)
                    {
                        if (curHelper != null)
                        {
                            if (curHelper.type == CombatantType.Launcher)
                            {
                                if (curHelper.curBattleTimer > 0)
                                {
                                    curHelper.curBattleTimer -= exploreTickTime;
                                }
                                if (curHelper.curBattleTimer <= 0)
                                {
                                    Launcher curLaunch = curHelper.ConvertToLauncher();
                                    curLaunch.UseItem(GM);
                                    // toRemove keeps only the last exhausted launcher found in
                                    // this pass, so at most one helper is removed per tick.
                                    if (curLaunch.launchesLeft <= 0)
                                    {
                                        toRemove = curHelper;
                                    }
                                }
                                CombatHelperSlot tempSlot = curHelper.GetBattleHelperSlot(GM.exploreUI);
                                if (tempSlot != null)
                                {
                                    tempSlot.UpdateDetails();
                                }
                            }
                        }
                    }
                    // Removal waits until after the loop because changing combatHelpers while
                    // foreach walks it would throw. The helper slots are then rebuilt.
                    if (toRemove != null)
                    {
                        toRemove.GetBattleSlot(GM.exploreUI).Dead();
                        GM.player.combatHelpers.Remove(toRemove);
                        GM.exploreUI.PopulateCombatHelpers();
                    }



                }

                // Infinity maps only check whether Update's effort countdown has finished. If so,
                // the current wave number picks the enemy type for StartEvent, and the rest of the
                // explore logic is skipped.
                if (curMap.mapType == MapType.infinity)
                {
                    if (!GM.combat.inCombat && waitingForCombatTime <= 0)
                    {
                        if (curMap.waveEffortLeft <= 0)
                        {
                            EventType nextEvent = curMap.data.DeterminePortalBattleEnemyType(curMap.currentWave);
                            StartEvent(nextEvent);
                        }
                    }
                    // The time metrics are updated here because the early return skips the shared
                    // update at the end of the tick.
                    currentMapTimeSpent.UpdateAmount(exploreTickTime);
                    allTimeMapTimeSpent.UpdateAmount(exploreTickTime);
                    exploreTickTime = 0f;
                    return;
                }

                // Takes the map's remaining resupply time. Map types other than overworld and
                // secret leave it at 0, which ends the resupply on this tick.
                float resupplyTimeLeftOrWipeout = 0; 
                if (resupplyActive)
                {
                    switch (curMap.mapType)
                    {
                        case MapType.overworld:
                            Overworld curMap2 = curMap.ConvertToOverworld();
                            curMap2.resupplyTimeLeft -= exploreTickTime;
                            resupplyTimeLeftOrWipeout = curMap2.resupplyTimeLeft;
                            break;
                        case MapType.secret:
                            SecretMap curMap3 = curMap.ConvertToHiddenMap();
                            curMap3.resupplyTimeLeft -= exploreTickTime;
                            resupplyTimeLeftOrWipeout = curMap3.resupplyTimeLeft;
                            break;
                    }
                        

                    // The slider shows the fraction done: with resupplyTimerMax 160 and 40 s left
                    // it reads 0.75.
                    resupplySlider.value = 1f - (resupplyTimeLeftOrWipeout / resupplyTimerMax);
                    if (resupplyTimeLeftOrWipeout <= 0)
                    {
                        EndResupply();
                    }
                }
                else if(activeEvent == null)
                {
                    // roamers every few seconds
                    roamingEventTimer -= exploreTickTime;
                    if (roamingEventTimer <= 0)
                    {
                        // Parking the timer at 999 stops a second roamer from starting.
                        // SetRoamerTime, called from CompleteEvent, SkipEvent and SetUpOnStartup,
                        // draws a fresh wait.
                        roamingEventTimer = 999f;
                        roamer.StartRoamer(RoamerType.random);
                    }

                    // reduce wave effort
                    float tempProgress = exploreProgressPerTick;
                    // An explore boost multiplies this tick's progress by 1.5. When the boost runs
                    // out, CheckExploreBoost(0) hides its icon and puts the walk animation back.
                    if (exploreBoostTime > 0)
                    {
                        tempProgress *= 1.50f;
                        exploreBoostTime -= exploreTickTime;
                        exploreBoostText.text = (exploreBoostTime).ToString("n0") + "s";
                        if (exploreBoostTime <= 0)
                        {
                            CheckExploreBoost(0f);
                        }
                    }
                    // Remaining effort counts down from waveEffort toward 0 by a fixed amount per
                    // tick, not by elapsed time, so the tick rate sets the speed.
                    curMap.waveEffortLeft -= tempProgress;

                    // The sliders are redrawn only while the explore tab is showing.
                    if (GM.currentTab == GM.exploreGroup)
                    {
                        SetMapSliders(false);
                    }

                    // if event time or wave defeat
                    if (curMap.waveEvents.Count > 0)
                    {
                        // Only the first stored event position is checked, so waveEvents is
                        // expected in falling effort order, with currentWaveEventTypes at matching
                        // indexes. When the event starts, both heads are removed together and the
                        // tick ends at once.
                        if (curMap.waveEffortLeft <= curMap.waveEvents[0])
                        {
                            StartEvent(curMap.currentWaveEventTypes[0]);
                            curMap.waveEvents.RemoveAt(0);
                            curMap.currentWaveEventTypes.RemoveAt(0);
                            ResetNextEventTime();
                            return;
                        }
                    }

                    // The encounter wait counts down only on ticks spent exploring with no event
                    // running.
                    timeUntilNextEvent -= exploreTickTime;

                    // CheckForPlot runs on every exploring tick and returns at once off overworld
                    // maps.
                    CheckForPlot();

                    //random encounter
                    if (timeUntilNextEvent <= 0)
                    {
                        if ((curMap.waveEffortLeft / curMap.waveEffort) > 0.01) // don't want the last bit of progress to be an event
                        {
                            if (activeEvent == null)
                            {
                                // The event chance is 0.05 times the party's loot passive, cut
                                // further on secret maps. A loot bonus of 1.2 gives 0.06, and a
                                // secret nerf of 0.5 then makes it 0.03. Any roll above the chance
                                // becomes a normal fight.
                                double randomNumber = CustomFunx.GetRandomNumber(0, 1);
                                double partyLoot = adventureParty.GetPassiveBonus(3, 0);
                                double chanceEvent = 0.05 * partyLoot;
                                if (curMap.mapType == MapType.secret)
                                {
                                    chanceEvent *= secretMapEventChanceNerf;
                                }

                                if (randomNumber <= chanceEvent)
                                {
                                    StartEvent(EventType.random);
                                }
                                else
                                {
                                    StartEvent(EventType.enemies);
                                }
                            }

                            // A new wait is drawn after each roll, whether or not an event
                            // started.
                            ResetNextEventTime();
                        }
                    }

                    //end of 'wave' processing if wave has no progress left - move onto next wave and spawn boss/miniboss
                    if (curMap.waveEffortLeft <= 0)
                    {
                        // At the end of a wave the map type decides whether a miniboss or boss has
                        // to be beaten before AdvanceWave moves on.
                        switch (curMap.mapType)
                        {
                            case MapType.overworld:
                                Overworld curMap2 = curMap.ConvertToOverworld();
                                if (curMap.currentWaveMinibossDead == false) //hasn't killed the miniboss
                                {
                                    // On overworld 1, waves 1 and 2 advance with no miniboss
                                    // fight.
                                    if (curMap.mapLevel == 1 && curMap.currentWave < 3)
                                    {
                                        curMap2.AdvanceWave(GM);
                                        ResetNextEventTime();
                                        SetExploreBackground();
                                        SetMapEndSprite();
                                        SetMapHeader();
                                    }
                                    else
                                    {
                                        // On every other wave the miniboss fight starts, and the
                                        // wave can only advance after currentWaveMinibossDead is
                                        // set.
                                        StartEvent(EventType.miniboss);
                                    }
                                }
                                else //has defeated miniboss
                                {
                                    // AdvanceWave returns true when the whole overworld is done.
                                    // Explore speed is recomputed because the caps depend on
                                    // curMap.waveEffort.
                                    bool wasOverworldComplete = curMap2.AdvanceWave(GM);
                                    CalcExploreProgressPerTick();
                                    if (wasOverworldComplete == false)
                                    {
                                        ResetNextEventTime();
                                        SetExploreBackground();
                                        SetMapEndSprite();
                                        SetMapHeader();
                                    }
                                    else
                                    {
                                        // Finishing an overworld gives each adventure party hero
                                        // one overworldsCompleted relic charge.
                                        foreach (Hero h in adventureParty.heroes)
                                        {
                                            h.GainRelicCharge(RelicChargeMode.overworldsCompleted, 1f, GM);
                                        }

                                        // With auto-run on, the map restarts through a resupply.
                                        // Otherwise a popup shows and the player is sent to map
                                        // selection.
                                        if (GM.player.settings.GetSetting(SettingType.autoRunOverworld).value)
                                        {
                                            StartResupply();
                                            GM.PopUpMessage("Completed exploring " + curMap.data.mapName + ". " + RandGen.GetRestartMap());
                                        }
                                        else
                                        {
                                            GM.PopUpBox("Overworld Complete", "Completed exploring " + curMap.data.mapName + ". " + RandGen.GetChilling(), 2, Feature.adventure, "Icons/UI/boots");
                                            GM.ChangeTabs(GM.mapGroup);
                                        }
                                    }

                                    // The header is refreshed only when still on a map and not
                                    // resupplying, because StartResupply writes its own header
                                    // text.
                                    if (InMap() && resupplyActive == false)
                                    {
                                        SetMapHeader();
                                    }
                                }
                                // Passing true recomputes the slider zone from scratch for the new
                                // or finished wave.
                                SetMapSliders(true);
                                break;
                            case MapType.secret:
                                // On secret maps the last wave's boss comes first. Then, when
                                // CheckForModifier finds moreBosses (a value of 0 or more), a
                                // living miniboss slot is fought as a boss; otherwise it is fought
                                // as a miniboss. AdvanceWave runs only after that.
                                if (curMap.currentWave == curMap.data.waves && curMap.bossDead == false)
                                {
									StartEvent(EventType.boss);
								}
                                else if (curMap.data.CheckForModifier(MapModifier.moreBosses) >= 0f && curMap.currentWaveMinibossDead == false)
								{
									StartEvent(EventType.boss);
								}
								else if (curMap.currentWaveMinibossDead == false)
                                {

                                    StartEvent(EventType.miniboss);
                                }
                                else
                                {
                                    SecretMap curMap3 = curMap.ConvertToHiddenMap();
                                    bool wasMapComplete = curMap3.AdvanceWave(GM);
                                    CalcExploreProgressPerTick();

                                    if (wasMapComplete == false)
                                    {
                                        ResetNextEventTime();
                                        SetExploreBackground();
                                        SetMapEndSprite();
                                        SetMapHeader();
                                    }
                                    else
                                    {
                                        // After a finished secret map, auto-run restarts it
                                        // through a resupply and recomputes the multipliers.
                                        // Otherwise the party goes to the default overworld if one
                                        // is set, or to map selection.
                                        if (GM.player.settings.GetSetting(SettingType.autoRunSecret).value)
                                        {
                                            StartResupply();
                                            SetSecretMapNerfVariables();
                                            GM.PopUpBox("Secret Area Complete", "Completed exploring " + curMap.data.mapName + ".  Your heroes are heading back in on the next difficulty.", 1, Feature.adventure, "Icons/UI/boots");
                                        }
                                        else if (GM.player.maps.defaultOverworld > 0)
                                        {
                                            GM.PopUpBox("Secret Area Complete", "Completed exploring " + curMap.data.mapName + ".  Now your heroes are heading towards the default world for more exploring", 2, Feature.adventure, "Icons/UI/boots");
                                            EnterDefaultMap();
                                            StartResupply();
                                        }
                                        else
                                        {
                                            GM.PopUpBox("Secret Area Complete", "Completed exploring " + curMap.data.mapName + ". " + RandGen.GetChilling(), 2, Feature.adventure, "Icons/UI/boots");
                                            GM.ChangeTabs(GM.mapGroup);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                else if(GM.combat.inCombat == false && wipedOut == false)
                {
                    // While an event is running and no fight or wipeout is on, its timer counts
                    // down by the tick time. When it reaches zero the event completes and the
                    // panels switch back.
                    activeEvent.DurationTowardsCompletion(exploreTickTime);
                    // The bar shows the fraction done: a 30 s event with 12 s left shows 0.6.
                    float timeSpent = (float)(1f - (activeEvent.eventDurationRemaining / activeEvent.totalEventDuration));
                    eventProgressBar.value = timeSpent;
                    if (activeEvent.eventDurationRemaining <= 0f)
                    {
                        otherEventText.text = "";
                        CompleteEvent();
                        SetWindowDisplay();
                    }
                }

                // Time goes to whichever map is current after the branches above, which may be a
                // default overworld that was just entered.
                if (curMap != null)
                {
                    currentMapTimeSpent.UpdateAmount(exploreTickTime);
                    allTimeMapTimeSpent.UpdateAmount(exploreTickTime);

                    // On level 1 maps the elapsed time also feeds achievement 100050.
                    if (curMap.mapLevel == 1)
                    {
                        GM.cheevMgr.CheckCheevProgress(100050, exploreTickTime);
                    }             
                }
            }

            //set exploreTickTime back to 0 to make sure that when you resume visiting map quickly as you're exploring a new map and not in need of one leftover ticks don't slow that down
            exploreTickTime = 0f;
        }
    }

    /// <summary>
    /// Refreshes the adventure screen: it forces the adventure music, shows the dungeon and
    /// map-selection toggles only once their purchase or completion gate is met, redraws hero
    /// images and panels, and works out the progress zone again from scratch.
    /// </summary>
    public void ActivateScreen()
    {
        PlayMusic(true);

        Hint tempHint = GM.player.GetHint(4);
        // Hint 4 shows only after hint 3 is done, and only once.
        if (!tempHint.completed && GM.player.GetHint(3).completed)
        {
            GM.GenHintBox(ArrowDir.left, -283f, 111f, "Once you discover an area's dungeon, the lock icon disappears and you can delve into that dungeon", "Click\nHere", 0);
            tempHint.CompleteHint();
        }

        // The auto-exit toggle shows only once purchase 254 has been bought, the auto-run
        // overworld toggle only once overworld 1 is complete, and the secret auto-run toggle only
        // after purchase 251.
        if (GM.player.GetPurchase(254).purchased > 0)
        {
            GM.dungeonMgr.autoExitToggle.gameObject.SetActive(true);
        }
        else
        {
            GM.dungeonMgr.autoExitToggle.gameObject.SetActive(false);
        }

        if (GM.player.maps.GetMap(MapType.overworld, 1).IsComplete())
        {
            GM.mapSelectionMgr.autoRunOverworldToggle.gameObject.SetActive(true);
        }
        else
        {
            GM.mapSelectionMgr.autoRunOverworldToggle.gameObject.SetActive(false);
        }

        if (GM.player.GetPurchase(251).purchased > 0)
        {
            GM.mapSelectionMgr.autoRunSecretMapsToggle.gameObject.SetActive(true);
        }
        else
        {
            GM.mapSelectionMgr.autoRunSecretMapsToggle.gameObject.SetActive(false);
        }

        foreach (BattleSlot curSlot in GM.exploreUI.heroBattleSlots)
        {
            curSlot.SetCharImage();
        }
        SetWindowDisplay();
        // exploreZone is cleared so that SetMapSliders works it out again and shows the right
        // slider.
        exploreZone = -1;
        SetMapSliders(false);
    }

    /// <summary>
    /// Each bribe halves the remaining wipeout time and costs nextWipeoutCost. The balance has to
    /// be strictly greater than the cost, so with a cost of 2 a balance of exactly 2 is refused.
    /// </summary>
    public void BribeNinjas()
    {
        if (GM.player.GetResource(ResourceType.mullets5).amount > nextWipeoutCost)
        {
            // wipeoutTimerMax is left unchanged, so the slider also drops to half.
            GM.player.wipeoutTimer /= 2f;
            GM.player.SpendResource(ResourceType.mullets5, nextWipeoutCost);
            nextWipeoutCost += 1;
            wipeOutCostText.text = nextWipeoutCost.ToString("n0");
        }
    }

    /// <summary>
    /// Works only on infinity maps. It cuts the remaining effort to 1, so Update's per-frame
    /// countdown ends the wait in about one second; values already at or below 1 are left alone.
    /// </summary>
    public void BringItOn()
    {
        if (curMap.mapType != MapType.infinity) { return; }
        if (curMap.waveEffortLeft > 1)
        {
            curMap.waveEffortLeft = 1;
        }
    }

    /// <summary>
    /// Gives one hero's explore share: the adventure level bonus with only its part above 1 scaled
    /// by the mystic activityXp nerf, times (aptitude + perception)^0.2, times the hero's speed
    /// rollup and adventure passive, divided by map level. A bonus of 1.4 with a 0.5 nerf becomes
    /// 1.2, stats summing to 32 add a factor of 2, and map level 4 quarters the result.
    /// </summary>
    public float CalcExploreProgress(Hero hero)
    {
        float exploreProgress = ((float)hero.GetActivityProgress(Activities.adventure).GetLevelBonusMult(0d, 0.025, 0.95) - 1f) * (float)GM.mysticMgr.GetNerf(AdjusterType.activityXp) + 1f;
        exploreProgress *= (float)Math.Pow(hero.GetEffectiveStat(Stats.aptitude, GM) + hero.GetEffectiveStat(Stats.perception, GM), 0.2);
        exploreProgress *= (float)hero.GetCombatModRollup(GlobalModTypes.heroAdvSpeedActyBoost, GM);
        if (hero.passiveAbility.passiveType == HeroPassiveType.adventureBoost)
        {
            exploreProgress *= 1 + (float)hero.passiveAbility.value;
        }
        exploreProgress /= curMap.mapLevel;
        return exploreProgress;
    }

    /// <summary>
    /// Adds up the shares of living heroes and multiplies by 0.75 for each dead hero, so two dead
    /// heroes give 0.5625. It then applies the global speed mods, the multiple-explorer factor, the
    /// talent bonus and the tower adjust, caps the result, stores it and rebuilds the tooltip to
    /// match.
    /// </summary>
    public void CalcExploreProgressPerTick()
    {
        float progress = 0f;
        float deadHeroDebuff = 1f;
        foreach (Hero h in adventureParty.heroes)
        {
            if (h.status != CombatStatus.dead)
            {
                progress += CalcExploreProgress(h);
            }
            else
            {
                deadHeroDebuff *= 0.75f;
            }
        }

        double soloAdvBoostModifier = GM.player.TalentBonusRollUp(GM, adventureParty.heroes, 5011, 1);
        soloAdvBoostModifier += GM.player.TalentBonusRollUp(GM, GM.player.heroes, 5011, 0) - 1; // allows for the boost to be applied globally with base 5011

        // numExplorers is the cached party size, so a change to the party shows up here only after
        // the next slow tick or startup.
        progress *= deadHeroDebuff * (float)GM.GetGlobalModValue(GlobalModTypes.adventureSpeed, true) * CalcMultipleExplorerNerf(numExplorers) * (float)soloAdvBoostModifier * GM.player.tower.advSpeedAdjust;
        if (curMap.mapType == MapType.secret)
        {
            progress *= (float)GM.GetGlobalModValue(GlobalModTypes.secretMapTravelSpeed, true);
        }

        progress = CalcSoftCapExplorerProgress(progress);
        exploreProgressPerTick = progress;

        SetMapInfoTooltip();
    }

    /// <summary>
    /// Maps party size to a progress factor: 2 gives 0.55, 3 gives 0.4, 4 gives 0.33, and every
    /// other count, including 1 and 5, gives 0.28. Four heroes therefore keep 4 × 0.33 = 1.32
    /// shares of progress against 2 × 0.55 = 1.1 for two.
    /// </summary>
    public float CalcMultipleExplorerNerf(int numExplorers)
    {
        switch (numExplorers)
        {
            case 2:
                return 0.55f;
            case 3:
                return 0.4f;
            case 4:
                return 0.33f;
            default:
                return 0.28f;
        }
    }

    /// <summary>
    /// Caps per-tick progress against the wave's total effort, so a wave takes at least waveEffort
    /// / (waveEffort / 2400) = 2400 ticks, which is 120 s at 20 ticks per second. Above the soft
    /// start the excess is quartered when under 1 and square-rooted when 1 or more; the result is
    /// then clamped to the hard cap.
    /// </summary>
    public float CalcSoftCapExplorerProgress(float progress)
    {
        float divisorA = 2400f; // where exploration speed is hard capped
        float divisorB = 4800f; // where exploration speed begins to be soft capped 24 s

        // initium boss window feature of intervention
        if (GM.player.interventions.IsActive(2))
        {
            // An intervention 2 bonus of 2 halves both divisors, which doubles both the soft start
            // and the hard cap.
            float initiumPower = GM.player.interventions.GetInterventionBonus(2, 0, GM);
            divisorA /= initiumPower;
            divisorB /= initiumPower;
        }

        // begin soft capping explore speed
        if (progress > curMap.waveEffort / divisorB)
        {
            // With waveEffort 4800 the soft start is 1 and the hard cap 2. Progress 1.5 becomes 1
            // + 0.5 / 4 = 1.125, while progress 3 becomes 1 + √2 ≈ 2.414 and is then clamped to 2.
            float overThreshold = progress - (curMap.waveEffort / divisorB);
            if (overThreshold < 1)
            {
                overThreshold /= 4f;
            }
            else
            {
                overThreshold = (float)Math.Pow(overThreshold, 0.5);
            }

            progress = (curMap.waveEffort / divisorB) + (overThreshold);
        }

        // hard cap after soft cap and return
        if (progress > curMap.waveEffort / divisorA)
        {
            // Clamping here overrides the soft cap, so once progress reaches the hard cap, extra
            // speed changes nothing.
            return curMap.waveEffort / divisorA;
        }
        else
        {
            return progress;
        }
    }

    /// <summary>
    /// Ends the resupply with a full map reset, the same as a finished resupply, then sends the
    /// player to map selection.
    /// </summary>
    public void CancelResupply()
    {
        EndResupply();
        GM.ChangeTabs(GM.mapGroup);
    }

    /// <summary>
    /// Stores the new formation, locks the formation button for 3 s (the slow tick counts this
    /// down), toggles the formation panel through SwapFormationPanel and tweens the hero rows to
    /// match.
    /// </summary>
    public void ChangeFormation(int which)
    {
        GM.player.currentFormation = which;
        formationChangeTimeLeft = 3;
        formationButton.interactable = false;
        SwapFormationPanel();
        SetFormationPositions();
    }

	//just hides buff boxes, doesn't delete them
	public void CheckShowHideBuffBoxes()
    {
        // Each panel shows only when at least one global buff from a source other than
        // combatHelper exists, the same filter SetUpOnStartup uses when making boxes.
        int count = 0;
        foreach (Buff curBuff in GM.player.globalHeroBuffs)
        {
            if (curBuff.buffSource != EffectSource.combatHelper)
            {
                count++;
            }
        }
        if (count == 0)
        {
            CustomFunx.HideObject(heroGlobalBuffPanel, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
        }
        else
        {
            CustomFunx.ShowObject(heroGlobalBuffPanel, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
        }

        count = 0;
        foreach (Buff curBuff in GM.player.globalEnemyBuffs)
        {
            if (curBuff.buffSource != EffectSource.combatHelper)
            {
                count++;
            }
        }
        if (count == 0)
        {
            CustomFunx.HideObject(enemyGlobalBuffPanel, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
        }
        else
        {
            CustomFunx.ShowObject(enemyGlobalBuffPanel, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
        }
    }

    /// <summary>
    /// Adds duration to the boost time; passing 0 only checks again. It refreshes the walk or run
    /// animation and shows the boost icon only while time remains. With no map it returns without
    /// touching the boost.
    /// </summary>
    public void CheckExploreBoost(float duration)
    {
        if (curMap == null)
        {
            return;
        }

        exploreBoostTime += duration;
        // SetAnimation indexes exploreProgressSlider by exploreZone, so exploreZone has to be 0 to
        // 4 here, as SetCurentExploreZone leaves it.
        SetAnimation();

        if (exploreBoostTime > 0f)
        {
            exploreBoostImage.gameObject.SetActive(true);
        }
        else
        {
            exploreBoostImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles key plot moments in 1-3 for move tip alert to 2-3
    /// </summary>
    public void CheckForPlot()
    {
        // Only overworld maps run tutorial steps. Each step fires once, guarded by its plot or
        // hint flag, when waveEffortLeft drops below its threshold. Remaining effort only falls
        // during a wave, so steps run from the highest threshold down.
        if (curMap.mapType != MapType.overworld) { return; }

        PlotProgress plotChk;
        switch (curMap.mapLevel)
        {
            #region 1-3
            case 1:
                switch (curMap.currentWave)
                {
                    case 1:
                        plotChk = GM.player.GetPlotProgress(17);
                        // The thresholds 32, 24, 16 and 8 spread wave 1's four steps out. A tick
                        // that skips past several thresholds fires them all in the same call.
                        if (curMap.waveEffortLeft < 32f && plotChk.unlocked == false)
                        {
                            GM.player.Unlock(Unlocks.mullets);
                            GM.headerMgr.SetupOnStartup();
                            GM.headerMgr.ShowTab(0);
                            GM.GenHintBox(ArrowDir.up, 155f, 192f, "Here are your various assortment of mullets, which is what passes as currency in this world.  You'll acquire more types of them over time.", "Look\nHere", 0);
                            GM.GeneratePlotBox(17, true, false, true);
                        }

                        plotChk = GM.player.GetPlotProgress(43);
                        if (curMap.waveEffortLeft < 24f && plotChk.unlocked == false)
                        {
                            GM.GenHintBox(ArrowDir.upRight, 523f, 285f, "Click this button to rotate through the different types of resources you have", "Click\nHere!", 0);
                            GM.player.Unlock(Unlocks.resources);
                            GM.GeneratePlotBox(43, true, false, true);
                            GM.SetupOnStartUp();
                        }

                        plotChk = GM.player.GetPlotProgress(130);
                        if (curMap.waveEffortLeft < 16f && plotChk.unlocked == false)
                        {
                            GM.player.GainResource(ResourceType.mulletsTime, 3600f, GM, false, false, false);
                            GM.GenHintBox(ArrowDir.upLeft, -369f, 263f, "See how many time mullets you have and turn them on and off here", "Look\nHere!", 0);
                            GM.GeneratePlotBox(130, true, false, true);
                            GM.headerMgr.SetupOnStartup();
                        }

                        // The hint at 8 effort left waits until the explore tab is open, because
                        // it is checked again on every tick until then.
                        if (curMap.waveEffortLeft < 8f)
                        {
                            if (GM.currentTab == GM.exploreGroup)
                            {
                                Hint tempHint90 = GM.player.GetHint(90);
                                if (!tempHint90.completed)
                                {
                                    tempHint90.CompleteHint();
                                    GM.GenHintBox(ArrowDir.left, -462f, -50f, "You can click anywhere along this strip to expand the menu.  Buttons will blink sometimes if that screen needs your attention", "Click\nHere!", 0);
                                }
                            }
                        }
                        break;
                    case 2:
                        Hint tempHint2 = GM.player.GetHint(11120);
                        if (curMap.waveEffortLeft < 32f && tempHint2.completed == false)
                        {
                            GM.GenHintBox(ArrowDir.upLeft, -498f, 255f, "Click here to see player upgrades - the ! means you have points to spend!", "Click\nHere!", 0);
                            tempHint2.CompleteHint();
                            GM.headerMgr.SetupOnStartup();
                        }

                        plotChk = GM.player.GetPlotProgress(29);
                        if (curMap.waveEffortLeft < 24f && plotChk.unlocked == false)
                        {
                            GM.heroMgr.CloseHeroDetails(true);
                            GM.GenHintBox(ArrowDir.left, -479f, 329f, "Go to the heroes screen to equip those Turdtorial Boxers", "", 0);
                            // Gives the fixed tutorial item with id 99999 and unlocks equipment so
                            // the heroes screen can equip it.
                            Equipment posItem = new Equipment(99999, GM, Feature.adventure, 1, 1, false, false, 1);
                            GM.inventoryMgr.GainItem(posItem, false, Feature.adventure);
                            GM.player.Unlock(Unlocks.equipment);
                            GM.GeneratePlotBox(29, true, false, false);
                        }

                        Hint tempHint3 = GM.player.GetHint(120);

                        // Marking hint 120 done here is what makes SetupExploreButtons show the
                        // flee button, which is then refreshed at once.
                        if (curMap.waveEffortLeft < 16 && !tempHint3.completed)
                        {
                            if (GM.currentTab == GM.exploreGroup)
                            {
                                GM.GenHintBox(ArrowDir.downRight, 503f, -47f, "Use this button to flee a map or a battle if things get too hairy!", "Look\nHere!", 2000);
                                tempHint3.CompleteHint();
                                SetupExploreButtons();
                            }
                        }

                        plotChk = GM.player.GetPlotProgress(37);
                        if (curMap.waveEffortLeft < 8f && plotChk.unlocked == false)
                        {
                            GM.GeneratePlotBox(37, true, false, true);
                        }
                        break;
                    case 3:
                        plotChk = GM.player.GetPlotProgress(35);
                        if (curMap.waveEffortLeft < 32f && plotChk.unlocked == false)
                        {
                            GM.player.Unlock(Unlocks.inventory);
                            GM.menuController.CheckButtonUnlocks();
                            GM.GenHintBox(ArrowDir.left, -479f, 243f, "Go see the item you just got by clicking this button to visit the Inventory tab", "", 0);
                            Item item = new Item(1000, 1);
                            GM.inventoryMgr.GainItem(item, false, Feature.adventure);
                            GM.GeneratePlotBox(35, true, false, false);
                            SetupExploreButtons();
                        }

                        Hint tempHint = GM.player.GetHint(1);

                        // Marking hint 1 done shows the combat settings hint, but the button
                        // itself is gated by the inventory unlock given just above.
                        if (curMap.waveEffortLeft < 24f && !tempHint.completed)
                        {
                            if (GM.currentTab == GM.exploreGroup)
                            {
                                tempHint.CompleteHint();
                                GM.GenHintBox(ArrowDir.downRight, 505f, -270f, "In combat settings, you can change combat targeting priority and toggle item and skill (when you can get them) use settings", "Look\nHere!", 0);
                                SetupExploreButtons();
                            }
                        }

                        plotChk = GM.player.GetPlotProgress(36);
                        if (curMap.waveEffortLeft < 16f && plotChk.unlocked == false)
                        {
                            GM.GeneratePlotBox(36, true, false, true);
                        }
                        
                        plotChk = GM.player.GetPlotProgress(5);
                        if (curMap.waveEffortLeft < 8f && plotChk.unlocked == false)
                        {
                            GM.GeneratePlotBox(5, true, false, true);
                        }
                       
                        break;
                }
                break;
            #endregion
            #region 2-3
            case 2:
                switch (curMap.currentWave)
                {
                    case 1:
                        Hint tempHint = GM.player.GetHint(37);

                        // Hint steps that point at the explore screen wait for the explore tab to
                        // be open before being marked done, so they are never used up off screen.
                        if (curMap.waveEffortLeft < 175f && !tempHint.completed)
                        {
                            if (GM.currentTab == GM.exploreGroup)
                            {
                                tempHint.CompleteHint();
                                GM.GenHintBox(ArrowDir.downLeft, 137f, -203f, "Hover over this icon to see information about your hero.  Click it to bring up the combat stance panel.  There is also a button in there to quickly view that hero's detail page.", "Look\nHere!", 0);
                            }
                        }

                        plotChk = GM.player.GetPlotProgress(42);
                        if (curMap.waveEffortLeft < 100f && plotChk.unlocked == false)
                        {
                            GM.GenHintBox(ArrowDir.upLeft, -187f, 238f, "These are your Awesome Particles.  Hover over the icon to see what bonuses they give.", "Look\nHere!", 0);
                            GM.GeneratePlotBox(42, true, false, true);
                            GM.player.Unlock(Unlocks.particles);
                            GM.SetupOnStartUp();
                        }
                        break;
                    case 2:
                        // Interventions unlock on wave 2 once remaining effort is under 125 while
                        // the explore tab is showing.
                        if (curMap.waveEffortLeft < 125f)
                        {
                            if (GM.currentTab == GM.exploreGroup)
                            {
                                plotChk = GM.player.GetPlotProgress(38);
                                if (curMap.waveEffortLeft < 500f && plotChk.unlocked == false)
                                {
                                    GM.GenHintBox(ArrowDir.downRight, 514f, -200f, "Interventions are now available here.  Don't waste them, you can only use 1 per day to start.", "Look\nHere!", 0);
                                    GM.GeneratePlotBox(38, true, false, true);
                                    GM.player.Unlock(Unlocks.interventions);
                                    SetupExploreButtons();
                                }
                            }
                        }
                        break;
                    case 3:
                        Hint tempHint3 = GM.player.GetHint(140);

                        if (curMap.waveEffortLeft < 200f && !tempHint3.completed)
                        {
                            if (GM.currentTab == GM.exploreGroup)
                            {
                                tempHint3.CompleteHint();
                                GM.player.Unlock(Unlocks.formations);
                                GM.GenHintBox(ArrowDir.downRight, 442f, -272f, "You can now change formations by clicking here.  Once the panel is open, hover over the ! icon to see how formations affect combat.", "", 0);
                                SetupExploreButtons();
                            }
                        }
                        break;
                }
                break;
            #endregion
            #region 3-3
            case 3:
                Building curFortBuilding;
                switch (curMap.currentWave)
                {
                    case 1:
                        plotChk = GM.player.GetPlotProgress(33);
                        if (curMap.waveEffortLeft < 300f && plotChk.unlocked == false)
                        {
                            GM.player.Unlock(Unlocks.talents);
                            GM.GeneratePlotBox(33, false, false, true);
                            // Unlocking talents also resets every hero's talents.
                            foreach (Hero curHero in GM.player.heroes)
                            {
                                curHero.ResetAllTalents(GM, false);
                            }
                        }
                        break;
                    case 2:
                        curFortBuilding = GM.player.fortress.GetBuilding(500);
                        // This step is guarded by fortress building 500 still being below level 0
                        // rather than by a plot flag. It grants 3 workers, unlocks that building's
                        // slot and refreshes the worker displays.
                        if (curMap.waveEffortLeft < 133f && curFortBuilding.level < 0)
                        {
                            GM.GenHintBox(ArrowDir.up, -365f, 242f, "This shows current, max, and idle workers.  Idle will be red if it is not zero - that means you have workers not working!", "Look\nHere!", 0);
                            GM.player.Unlock(Unlocks.workers);
                            GM.player.fortress.workers = 3;
                            GM.GeneratePlotBox(41, false, false, true);
                            GM.headerMgr.SetupOnStartup();
                            GM.headerMgr.UpdateWorkerHeaderText();
                            GM.fortressMgr.GetBuildingSlot(500).UnlockBuilding();
                            GM.fortressMgr.UpdateWorkerText();
                            GM.SetupOnStartUp();
                        }
                        break;             
                }
                break;
                #endregion
        }
    }

    /// <summary>
    /// Adventure party heroes lose every buff and status effect. Global buffs are not removed from
    /// their lists; their duration and remaining battles are set to zero.
    /// </summary>
    public void ClearAllStatusAndBuffs()
    {
        foreach (Hero h in adventureParty.heroes)
        {
            h.buffs.Clear();
            h.statusEffects.Clear();
        }

        // clear global buffs
        foreach (Buff curBuff in GM.player.globalHeroBuffs)
        {
            curBuff.buffDuration = 0f;
            curBuff.battlesRemaining = 0;
        }
        foreach (Buff curBuff in GM.player.globalEnemyBuffs)
        {
            curBuff.buffDuration = 0f;
            curBuff.battlesRemaining = 0;
        }
    }

    /// <summary>
    /// Hides the summary and shows the panels again for whatever state the map is now in.
    /// </summary>
    public void CloseInfinitySummary()
    {
        GM.TabSwitcher(infinitySummaryPanel, false, false);
        SetWindowDisplay();
    }

    /// <summary>
    /// Lets the event apply its outcome and returns its message, then clears activeEvent. Overworld
    /// and secret maps refresh the travel view; other maps refresh the dungeon movement buttons.
    /// activeEvent has to be set when this is called.
    /// </summary>
    public string CompleteEvent()
    {
        string message = activeEvent.CompleteEvent(GM);
        activeEvent = null;

        if (curMap.mapType == MapType.overworld || curMap.mapType == MapType.secret)
        {
            SetRoamerTime(); //pretty important for this to go first so roamer isn't removed
            SetMapHeader();
            UpdateMapEvents();
            SetAnimation();
        }
        else
        {
            GM.dungeonMgr.SetMovementButtons();
        }
        SetWindowDisplay();
        return message;
    }

    /// <summary>
    /// Maps party slot 0 to 4 to row 0 or 1 for formations 0 to 7. Formation 0 puts slots 0, 2 and
    /// 4 in row 0, formation 5 only slot 2, and formation 7 only slot 0. Any unknown formation puts
    /// every slot in row 0.
    /// </summary>
    public int DetermineFormationPosition(int position, int formation)
    {
        switch (formation)
        {
            case 0:
                switch (position)
                {
                    case 0:
                    case 2:
                    case 4:
                        return 0;
                    default:
                        return 1;
                }
            case 1:
                if (position == 1 || position == 3)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            case 2:
                switch (position)
                {
                    case 1:
                    case 2:
                    case 3:
                        return 0;
                    default:
                        return 1;
                }
            case 3:
                if (position == 0 || position == 4)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            case 4:
                switch (position)
                {
                    case 0:
                    case 1:
                    case 3:
                    case 4:
                        return 0;
                    default:
                        return 1;
                }
            case 5:
                if (position == 2)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            case 6:
                switch (position)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        return 0;
                    default:
                        return 1;
                }
            case 7:
                if (position == 0)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            default:
                return 0;
        }
    }

    /// <summary>
    /// Ends an infinity run: counts the attempt, pays rewards for battles won, marks reward
    /// thresholds, revives the party, clears the map and heads for the default overworld. flee only
    /// changes the message and whether death counts are cleared.
    /// </summary>
    public void DisplayInfinitySummary(bool flee)
    {
        GM.TabSwitcher(infinitySummaryPanel, true, false);
        if (flee)
        {
            fledOrDiedText.text = "You bravely ran away from that portal";
        }
        else
        {
            fledOrDiedText.text = "You valiantly died in that portal";
        }

        // Every run end, by fleeing or dying, grants one particle.
        GM.player.GainResource(ResourceType.particles, 1f, GM);

        Metric tempMetric = curMap.metrics.GetMetric(MetricType.completions);
        tempMetric.UpdateAmount(1);

        curMap.UpdateDurationMetrics();

        // currentWave is the battle under way, so one less is the number of battles won; dying in
        // battle 6 records 5.
        int curBattle = curMap.currentWave - 1;
        int prevHigh = curMap.highestWaveCompleted;
        curMap.ConvertToInfinityPortal().CheckUnlocks(GM, prevHigh, curBattle);

        // explore grows by the battles won before the milestone lookups below, so this run's
        // battles already count toward the reward multiplier.
        curMap.explore += curBattle;

        attemptNumberText.text = "Attempt Number: " + tempMetric.value.ToString();
        prevHighWaveText.text = "Previous High Battle:" + prevHigh.ToString();
        curHighWaveText.text = "Current Run Battle: " + curBattle.ToString();

        // Battles past the old record pay the first-time reward: a record of 5 and a run of 8 pay
        // for 3 battles.
        int newWaves = curBattle - prevHigh;
        resource1stTimeRewardImage.sprite = CustomFunx.GetResourceSprite(curMap.data.perNewBattleBonus.type);
        resourceRepeatTimeRewardImage.sprite = CustomFunx.GetResourceSprite(curMap.data.perRepeatBattleBonus.type);
        if (newWaves > 0)
        {
            double base1stTime = (curMap.data.perNewBattleBonus.amount * newWaves) * curMap.data.GetMilestoneValue(ExploreMilestoneType.perWaveRewards, curMap.explore);
            resource1stTimeRewardText.text = DisplayConversions.Display_KMBT(base1stTime);
            GM.player.GainResource(curMap.data.perNewBattleBonus.type, base1stTime, GM, false, true);
        }
        else
        {
            resource1stTimeRewardText.text = "0";
        }
        // Repeat rewards need more than one attempt, counted after this run's increment, and pay
        // for the smaller of curBattle and prevHigh. A record of 5 and a run of 8 pay 5, and a
        // record of 8 with a run of 5 also pay 5.
        if (tempMetric.value > 1)
        {
            int repeatPreviousWaves;
            if (curBattle > prevHigh)
            {
                repeatPreviousWaves = prevHigh;
            }
            else
            {
                repeatPreviousWaves = curBattle;
            }
            if (repeatPreviousWaves > 0)
            {
                double baseRepeat = (curMap.data.perRepeatBattleBonus.amount * repeatPreviousWaves) * curMap.data.GetMilestoneValue(ExploreMilestoneType.perWaveRewards, curMap.explore);
                resourceRepeatTimeRewardText.text = DisplayConversions.Display_KMBT(baseRepeat);
                GM.player.GainResource(curMap.data.perRepeatBattleBonus.type, baseRepeat, GM, false, true);
            }

        }
        else
        {
            resourceRepeatTimeRewardText.text = "0";
        }
        durationSurvivedText.text = "Duration Survived: " + DisplayConversions.FormatTime_D_H_M_S((float)currentMapTimeSpent.value);
        totalDurationText.text = "Total Duration: " + DisplayConversions.FormatTime_D_H_M_S((float)allTimeMapTimeSpent.value);
        // The record is raised only after the rewards, which need the old record to split new
        // battles from repeats.
        if (curBattle > prevHigh)
        {
            curMap.highestWaveCompleted = curBattle;
        }
        // A threshold row is hidden when the map has no threshold at that index. A threshold
        // reached before shows as complete, one first reached in this run shows as complete with a
        // NEW AWARD note, and any other shows as incomplete.
        for (int i = 0; i < infinityThresholdText.Length; i++)
        {
            if (i >= curMap.data.waveThresholds.Count)
            {
                infinityThresholdImage[i].gameObject.SetActive(false);
                infinityThresholdText[i].text = "";
            }
            else
            {
                infinityThresholdImage[i].gameObject.SetActive(true);
                infinityThresholdText[i].text = "Wave " + curMap.data.waveThresholds[i] + ": " + curMap.data.thresholdDescription[i];
                if (prevHigh >= curMap.data.waveThresholds[i])
                {
                    infinityThresholdImage[i].sprite = complete;
                }
                else
                {
                    if (curBattle >= curMap.data.waveThresholds[i])
                    {
                        infinityThresholdImage[i].sprite = complete;
                        infinityThresholdText[i].text += " -- NEW AWARD!";
                    }
                    else
                    {
                        infinityThresholdImage[i].sprite = incomplete;
                    }
                }
            }
        }

        // done with infinity stuff revive everyone and clear current map and go back to map selection
        foreach (Hero h in GM.heroMgr.GetParty(Activities.adventure).heroes)
        {
            if (h.status == CombatStatus.dead)
            {
                h.Ressurect(GM, 1.5f);
            }
            // Death counts are cleared only when the run ended in death, not when it was fled.
            if (flee == false)
            {
                h.deathCount = 0;
            }
        }

		GM.cheevMgr.CheckCheevProgress(1500, 0);
		GM.combat.inCombat = false;
        GM.adventureMgr.activeEvent = null;
		// The map is cleared before EnterDefaultMap, which may set a new curMap and map type
		// straight away.
		GM.player.maps.curMapType = MapType.none;
		curMap.ResetMapToInitialWave();
		curMap = null;
		activeEvent = null;
		GM.mapSelectionMgr.selectedMap = null;
		GM.mapSelectionMgr.SwitchToRegularMaps();
		roamer.StopRoamer();

		GM.combat.ClearCombatBuffs();
		// With a default overworld set, EnterDefaultMap makes it current and a resupply starts on
		// it; otherwise the party stays with no map.
		EnterDefaultMap();
		if (GM.player.maps.defaultOverworld > 0)
			StartResupply();
	}

    /// <summary>
    /// Stops the resupply minigame roamers, hides the panel, drops queued messages and queues the
    /// resume message. With flee set it stops there; otherwise the map restarts from its first wave
    /// with a new background, events, header, speed and tooltip. curMap has to be set.
    /// </summary>
    public void EndResupply(bool flee = false)
    {
        resupplyActive = false;
        foreach (Roamer curRoamer in resupplyRoamer)
        {
            curRoamer.StopRoamer();
        }
        GM.TabSwitcher(resupplyPanel, false, false);
        popupMessages.Clear();
        ExploreMessage("Resupply is complete (no thanks to your lame heroes), continuing exploration of " + curMap.data.mapName);
        if (flee)
        {
            return;
        }
        curMap.ResetMapToInitialWave();
        SetMapEndSprite();
        SetExploreBackground();
        ResetNextEventTime();
        SetMapHeader();
        UpdateMapEvents();
        CalcExploreProgressPerTick();
        SetMapInfoTooltip();
    }

    /// <summary>
    /// Selects the default overworld and enters it through the normal button path, so all of
    /// ExploreMapButtonClick's setup runs. It does nothing when no default is set.
    /// </summary>
    public void EnterDefaultMap()
    {
        if (GM.player.maps.defaultOverworld > 0)
        {
            GM.mapSelectionMgr.selectedMap = GM.player.maps.GetMap(MapType.overworld, GM.player.maps.defaultOverworld);
            GM.adventureMgr.ExploreMapButtonClick();
        }
    }

    /// <summary>
    /// Enters the map chosen in map selection. It refuses with a popup when nothing is chosen or
    /// the level is 0 or less. Otherwise it sets curMap, stores the choice in the save, switches to
    /// the explore tab and runs the setup for that map type.
    /// </summary>
    public void ExploreMapButtonClick()
    {
        if (GM.mapSelectionMgr.selectedMap == null)
        {
            GM.PopUpBox("You Can't Do That", RandGen.GetRejection() + " You need to pick an area first!", 3, Feature.adventure, "Icons/UI/exclamation");
            return;
        }
        else if (GM.mapSelectionMgr.selectedMap.mapLevel <= 0)
        {
            GM.PopUpBox("You Can't Do That", RandGen.GetRejection() + " You need to pick an area first!", 3, Feature.adventure, "Icons/UI/exclamation");
            return;
        }

        curMap = GM.mapSelectionMgr.selectedMap;


        // The map's data is loaded before its metrics and type-specific setup are read.
        curMap.GetData();

        currentMapTimeSpent = curMap.metrics.GetMetric(MetricType.durationCurrent);
        allTimeMapTimeSpent = curMap.metrics.GetMetric(MetricType.durationTotal);

        GM.player.maps.curMapLevel = curMap.mapLevel;
        GM.player.maps.curMapType = curMap.mapType;
        GM.ChangeTabs(GM.exploreGroup);
        mapDurationText.text = "";

		fleeButton.interactable = true;

        GM.combat.SetPossibleCombatRoamers();
        GM.exploreUI.UpdateAllHeroes();

        GM.overviewMgr.ClearGeneralAlert(1);
        GM.menuController.ClearAlert(Feature.adventure);

        // setup for map specific things
        switch (curMap.mapType)
        {
            // Dungeons and tunnels hand setup to dungeonMgr, and the navigation hint shows only on
            // the first visit.
            case MapType.dungeon:
            case MapType.tunnel:
                if (!GM.player.GetPlotProgress(4).unlocked)
                {
                    GM.GenHintBox(ArrowDir.down, -386f, -46f, "Use these buttons to navigate through the dungeon - you can also use WASD or arrow keys", "Look\nHere", 33);
                    GM.GeneratePlotBox(4, true, false, true);
                }
                GM.dungeonMgr.InitializeNewDungeon(curMap);
                break;
            case MapType.secret:
                SetSecretMapNerfVariables();
                curMap.ConvertToHiddenMap().SetNextWaveBossOrMiniboss();
                break;
            case MapType.infinity:
                InfinityMap curMap5 = curMap.ConvertToInfinityPortal();
                curMap5.EnterPortal(GM);
                break;
            case MapType.overworld:
                curMap.SetNextWaveBossOrMiniboss();
                break;
        }

        PlayMusic();

        // Only overworld and secret maps use the travel view. The wave is reset before its events
        // are generated, and the sliders, background and speed are worked out afterwards because
        // they read the new wave's effort.
        if (curMap.mapType == MapType.overworld || curMap.mapType == MapType.secret)
        {
            GM.TabSwitcher(adventurePanel, true, false);
            SetMapEndSprite();
            ResetNextEventTime();
            curMap.ResetMapToInitialWave();
            curMap.SetCurrentWaveEvents(GM);
            SetMapSliders(true);
            SetExploreBackground();
            CalcExploreProgressPerTick();
        }
        else
        {
            GM.TabSwitcher(adventurePanel, false, false);
        }

        SetWindowDisplay();
        SetMapInfoTooltip();

        currentMapTimeSpent = curMap.metrics.GetMetric(MetricType.durationCurrent);
        allTimeMapTimeSpent = curMap.metrics.GetMetric(MetricType.durationTotal);

        // exploreTickTime is cleared so that time built up before entering does not land on the
        // new map's first tick.
        exploreTickTime = 0f;
        SetMapHeader();
    }

    /// <summary>
    /// On infinity maps, leaving is allowed only outside a fight and goes through the summary. On
    /// other maps, leaving outside a fight abandons and resets the whole map, while during a fight
    /// it only starts a flee attempt.
    /// </summary>
    public void FleeButtonPressed(bool startTrial = false)
    {
        if (curMap.mapType == MapType.infinity)
        {
            if(GM.combat.inCombat == false)
            {
                DisplayInfinitySummary(true);
                GM.mapSelectionMgr.selectedMap = null;
                GM.player.maps.curMapType = MapType.none;
                PlayMusic();
            }
            else
            {
                GM.PopUpBox("You Can't Do That", "You can't flee combat while in an infinity portal, just die already.  " + RandGen.GetRejection(), 3, Feature.adventure, "Icons/UI/exclamation");
            }
        }
        else
        {
            if (GM.combat.inCombat == false)
            {
                // The switch expression gives an empty message for map types other than overworld
                // and secret.
                string funMessage = curMap.mapType switch
                {
                    MapType.overworld => "You'll have to start over on that area you dork!",
                    MapType.secret => "You've lost all progress on the secret area and have to start over.  Hooray for failure!",
                    _ => "",
                };
                curMap.ResetMapToInitialWave();
                roamer.StopRoamer();
                if (resupplyActive)
                {
                    EndResupply(true);
                }
                // startTrial suppresses the flee popup but still resets and leaves the map.
                if (startTrial == false)
                {
                    GM.PopUpBox("You Bravely Ran Away", RandGen.GetFleePhrase() + curMap.data.mapName + ".  " + funMessage, 3, Feature.adventure, "Icons/Battle/flee");
                }
                activeEvent = null;
                curMap = null;
                GM.player.maps.curMapType = MapType.none;

                GM.ChangeTabs(GM.mapGroup);
            }
            else
            {
                // The flee time is (5 + map level) / fleeTimerRedux, so level 3 with no reduction
                // takes 8 s and a redux of 2 cuts that to 4 s.
                currentFleeTimer = (5 + curMap.mapLevel) / (float)GM.GetGlobalModValue(GlobalModTypes.fleeTimerRedux, true);
                maxFleeTimer = currentFleeTimer;
                GM.combat.attemptingToFlee = true;
                GM.combat.runningAway.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Creates a buff box under the hero holder, or under the enemy holder for any other combatant
    /// type, sets it up for the buff, and checks panel visibility again.
    /// </summary>
    public void GenerateBuffBoxPrefab(CombatantType combatantType, Buff buff)
    {
        Transform parentTransform;
        if (combatantType == CombatantType.Hero)
        {
            parentTransform = heroGlobalBuffBoxHolder.transform;
        }
        else
        {
            parentTransform = enemyGlobalBuffBoxHolder.transform;
        }


        // Parenting with worldPositionStays false keeps the prefab's local layout inside the
        // holder rather than its world position.
        Vector3 temp = new Vector3(0f, 0f, 1f);
        GameObject instance = Instantiate(buffBoxPrefab, temp, Quaternion.identity);
        instance.transform.SetParent(parentTransform, false);
        instance.GetComponent<BuffBox>().SetUpBox(buff, GM);

        CheckShowHideBuffBoxes();
    }

    /// <summary>
    /// Multiplies the all-drop bonus from global mods, party equipment and, when incBuffs is set,
    /// buffs; then the bonus for the given type; then the tower adjust, which is skipped on
    /// infinity maps. All 1.2, equipment 1.5 and tower 0.8 give 1.44. Other item types return 1
    /// without the all-drop part.
    /// </summary>
    public double GetDropChanceBonus(ItemType type, bool updateAllDrop, bool updateSpecDrop, bool incBuffs = true)
    {
        double bonus = GM.GetGlobalModValue(GlobalModTypes.dropChanceAll, updateAllDrop) * adventureParty.RollUpEquipEffect(GlobalModTypes.dropChanceAll);
        if (incBuffs)
        {
            bonus *= adventureParty.RollUpBuffs(GlobalModTypes.dropChanceAll) * GM.player.GetGlobalHeroBuffValue(GlobalModTypes.dropChanceAll);
        }
        switch (type)
        {
            case ItemType.equipment:
                bonus *= GM.GetGlobalModValue(GlobalModTypes.dropChanceEquip, updateSpecDrop) * adventureParty.RollUpEquipEffect(GlobalModTypes.dropChanceEquip);
                if (incBuffs)
                {
                    bonus *= adventureParty.RollUpBuffs(GlobalModTypes.dropChanceEquip) * GM.player.GetGlobalHeroBuffValue(GlobalModTypes.dropChanceEquip);
                }
                // With no current map, the map selected in map selection decides whether the tower
                // adjust applies, so selectedMap has to be set then.
                if (GM.adventureMgr.curMap == null)
                {
                    if (GM.mapSelectionMgr.selectedMap.mapType != MapType.infinity)
                    {
                        bonus *= GM.player.tower.equipmentAdjust;
                    }
                }
                else
                {
                    if (GM.adventureMgr.curMap.GetData().mapType != MapType.infinity)
                    {
                        bonus *= GM.player.tower.equipmentAdjust;
                    }
                }
                break;
            case ItemType.item:
                bonus *= GM.player.TalentBonusRollUp(GM, GM.heroMgr.GetParty(Activities.adventure).heroes, 3032, 0) * GM.GetGlobalModValue(GlobalModTypes.dropChanceUsable, updateSpecDrop) * adventureParty.RollUpEquipEffect(GlobalModTypes.dropChanceUsable);
                if (incBuffs)
                {
                    bonus *= adventureParty.RollUpBuffs(GlobalModTypes.dropChanceUsable) * GM.player.GetGlobalHeroBuffValue(GlobalModTypes.dropChanceUsable);
                }
                if (GM.adventureMgr.curMap == null)
                {
                    if (GM.mapSelectionMgr.selectedMap.mapType != MapType.infinity)
                    {
                        bonus *= GM.player.tower.usableAdjust;
                    }
                }
                else
                {
                    if (GM.adventureMgr.curMap.GetData().mapType != MapType.infinity)
                    {
                        bonus *= GM.player.tower.usableAdjust;
                    }
                }
                break;
            case ItemType.material:
                bonus *= GM.GetGlobalModValue(GlobalModTypes.dropChanceMat, updateSpecDrop) * adventureParty.RollUpEquipEffect(GlobalModTypes.dropChanceMat);
                if (incBuffs)
                {
                    bonus *= adventureParty.RollUpBuffs(GlobalModTypes.dropChanceMat) * GM.player.GetGlobalHeroBuffValue(GlobalModTypes.dropChanceMat);
                }
                if (GM.adventureMgr.curMap == null)
                {
                    if (GM.mapSelectionMgr.selectedMap.mapType != MapType.infinity)
                    {
                        bonus *= GM.player.tower.materialsAdjust;
                    }
                }
                else
                {
                    if (GM.adventureMgr.curMap.GetData().mapType != MapType.infinity)
                    {
                        bonus *= GM.player.tower.materialsAdjust;
                    }
                }
                break;
            default:
                return 1;
        }
        return bonus;
    }

    /// <summary>
    /// Returns the largest highestWaveCompleted across all infinity maps, or 0 when there are none.
    /// </summary>
    public int GetFurthestInfinityWave()
    {
        int highestWave = 0;
        // Inside this loop the variable curMap hides the field of the same name.
        foreach (Map curMap in GM.player.maps.infinity)
        {
            if (curMap.highestWaveCompleted > highestWave)
            {
                highestWave = curMap.highestWaveCompleted;
            }
        }
        return highestWave;
    }

    /// <summary>
    /// Returns the largest completions metric among maps of one type. Only overworld, dungeon and
    /// secret are handled, and any other type gives 0.
    /// </summary>
    public int GetHighestMapCompletions(MapType mapType)
    {
        int highest = 0;
        int temp;
        switch (mapType)
        {
            case MapType.overworld:
                foreach (Overworld run in GM.player.maps.overworlds)
                {
                    temp = Convert.ToInt32(run.metrics.GetMetricValue(MetricType.completions));
                    if (temp > highest)
                    {
                        highest = temp;
                    }
                }
                return highest;
            case MapType.dungeon:
                foreach (Dungeon run in GM.player.maps.dungeons)
                {
                    temp = Convert.ToInt32(run.metrics.GetMetricValue(MetricType.completions));
                    if (temp > highest)
                    {
                        highest = temp;
                    }
                }
                return highest;
            case MapType.secret:
                foreach (SecretMap run in GM.player.maps.secret)
                {
                    temp = Convert.ToInt32(run.metrics.GetMetricValue(MetricType.completions));
                    if (temp > highest)
                    {
                        highest = temp;
                    }
                }
                return highest;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Only queues the message; nothing shows until Update finds enough time has passed since the
    /// last popup.
    /// </summary>
    public void ExploreMessage(string message, Sprite customImage = null, float delayUntilFade = 2f)
    {
        ExplorePopUpMessage newMessage = new ExplorePopUpMessage(message, customImage, delayUntilFade);
        popupMessages.Add(newMessage);
    }

    /// <summary>
    /// Shows the oldest queued message: it makes the prefab under the adventure panel, fills in
    /// text and image, starts its fade and removes the message from the queue. Update calls it only
    /// when the queue is not empty.
    /// </summary>
    public void PopUpBoxInitiation()
    {
        ExplorePopUpMessage nextMessage = popupMessages[0];
        Vector3 temp = new Vector3(0f, 0f, 1f);
        GameObject instance = Instantiate(exploreMessagePrefab, temp, Quaternion.identity);
        instance.transform.SetParent(adventurePanel.transform, false);
        Fade child = instance.GetComponent<Fade>();
        child.fadingText.text = nextMessage.message;
        child.FadingImage.sprite = nextMessage.customImage;
        child.timeToFade = 1f;
        child.StartFade(GM, true, FadeMode.exploreMessage, nextMessage.delayUntilFade, 1.5f);
        popupMessages.Remove(nextMessage);
    }
    #endregion movement stuff
    /// <summary>
    /// Gives the zone of a point on the wave from its remaining-effort fraction: under 0.31 is 4,
    /// under 0.345 is 3, under 0.655 is 2, under 0.69 is 1, and anything else is 0. A marker at 200
    /// of 1000 is in zone 4. The tests use strict less-than, so a fraction of exactly 0.31 gives 3
    /// here and 4 in SetCurentExploreZone.
    /// </summary>
    public int GetExploreZone(double eventLocation, double waveEffort)
    {
        if ((eventLocation / waveEffort) < 0.31)
        {
            return 4;
        }
        else if ((eventLocation / waveEffort) < 0.345)
        {
            return 3;
        }
        else if ((eventLocation / waveEffort) < 0.655)
        {
            return 2;
        }
        else if((eventLocation/waveEffort) < 0.69)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// The single test for being on a map of any type, dungeons and infinity included.
    /// </summary>
    public bool InMap()
    {
        return curMap != null;
    }

    public void PlayMusic(bool overrideMusic = false)
    {
        // A wipeout overrides everything, even off the explore tab.
        if(wipedOut)
        {
            BGMcontroller.Instance.SwapMusic(AudioTrack.wipeout, GM.player.settings.audioVolume);
            return;
        }
        // Off the explore tab the track changes only when overrideMusic is set, as ActivateScreen
        // does.
        if (GM.currentTab != GM.exploreGroup)
        {
            if (!overrideMusic)
            {
                return;
            }
        }
        if (InMap())
        {
            // Boss and miniboss events come before resupply, and both come before the track for
            // the map type. Off a map the track is left as it is.
            if (activeEvent != null)
            {
                if (activeEvent.eventType == EventType.boss || activeEvent.eventType == EventType.miniboss)
                {
                    BGMcontroller.Instance.SwapMusic(AudioTrack.boss, GM.player.settings.audioVolume);
                    return;
                }
            }
            if (resupplyActive)
            {
                BGMcontroller.Instance.SwapMusic(AudioTrack.resupply, GM.player.settings.audioVolume);
                return;
            }

            switch (curMap.mapType)
            {
                case MapType.overworld:
                    BGMcontroller.Instance.SwapMusic(AudioTrack.overworld, GM.player.settings.audioVolume);
                    break;
                case MapType.dungeon:
                    BGMcontroller.Instance.SwapMusic(AudioTrack.dungeon, GM.player.settings.audioVolume);
                    break;
                case MapType.tunnel:
                    BGMcontroller.Instance.SwapMusic(AudioTrack.tunnel, GM.player.settings.audioVolume);
                    break;
                case MapType.infinity:
                    BGMcontroller.Instance.SwapMusic(AudioTrack.infinity, GM.player.settings.audioVolume);
                    break;
                case MapType.secret:
                    BGMcontroller.Instance.SwapMusic(AudioTrack.secret, GM.player.settings.audioVolume);
                    break;
                case MapType.trial:
                    BGMcontroller.Instance.SwapMusic(AudioTrack.trial, GM.player.settings.audioVolume);
                    break;
            }
        }
    }

    /// <summary>
    /// Unity's float Random.Range can return both ends, so the wait is 10 to 15 s of explore ticks.
    /// </summary>
    public void ResetNextEventTime()
    {
        timeUntilNextEvent = UnityEngine.Random.Range(eventTimeMin, eventTimeMax);
    }

    /// <summary>
    /// Shows the run animation while a boost lasts and walk otherwise, on the slider for
    /// exploreZone, which has to be 0 to 4.
    /// </summary>
    public void SetAnimation()
    {
        if (exploreBoostTime > 0)
        {
            exploreProgressSlider[exploreZone].GetComponentInChildren<ImageAnimation>().ChangeAction("run");
        }
        else
        {
            exploreProgressSlider[exploreZone].GetComponentInChildren<ImageAnimation>().ChangeAction("walk");
        }
    }

    /// <summary>
    /// Picks the zone from the fraction of effort left, using less-or-equal: 0.5 left gives zone 2,
    /// and 0.3 gives zone 4. It activates that one slider of the five, hides the rest, then
    /// refreshes the animation and boost icon.
    /// </summary>
    public void SetCurentExploreZone()
    {
        float waveOdds = curMap.waveEffortLeft / curMap.waveEffort;
        if (waveOdds <= 0.31)
        {
            exploreZone = 4;
        }
        else if (waveOdds <= 0.345)
        {
            exploreZone = 3;
        }
        else if (waveOdds <= 0.655)
        {
            exploreZone = 2;
        }
        else if (waveOdds <= 0.69)
        {
            exploreZone = 1;
        }
        else
        {
            exploreZone = 0;
        }

        // The loop assumes exploreProgressSlider holds at least five sliders, one for each zone.
        for (int i = 0; i < 5; i++)
        {
            if (i == exploreZone)
            {
                exploreProgressSlider[i].gameObject.SetActive(true);
            }
            else
            {
                exploreProgressSlider[i].gameObject.SetActive(false);
            }
        }
        SetAnimation();
        CheckExploreBoost(0f);
    }

    /// <summary>
    /// Chooses background art for the current wave: the final wave uses an _end_ sprite and the
    /// others _start_. A random terrain draws one of ten types each time this runs.
    /// </summary>
    public void SetExploreBackground()
    {
        if(InMap())
        {
            bool isBoss = false;
            if(curMap.currentWave == curMap.data.waves)
            {
                isBoss = true; //final wave is always boss
            }

            // The int form of Random.Range leaves out its upper bound, so this gives 1 or 2.
            int mapOption = UnityEngine.Random.Range(1, maxNumberMapOptions + 1);
            MapTerrainType terrainType = curMap.data.terrainType;
            if(terrainType == MapTerrainType.random) //pick type at random if random is specified
            {
                terrainType = CustomFunx.GetRandomItemInList<MapTerrainType>(new List<MapTerrainType>() { 
                    MapTerrainType.city, MapTerrainType.desert, MapTerrainType.dirt, MapTerrainType.forest, MapTerrainType.grass,
                    MapTerrainType.lakes, MapTerrainType.lava, MapTerrainType.mountains, MapTerrainType.snow, MapTerrainType.swamp});
            }
            if (isBoss)
            {
                exploreBackground.sprite = Resources.Load<Sprite>("Maps/" + terrainType.ToString() + "_end_" + mapOption);
            }
            else
            {
                exploreBackground.sprite = Resources.Load<Sprite>("Maps/" + terrainType.ToString() + "_start_" + mapOption);
            }

            switch (curMap.mapType)
            {
                case MapType.overworld:
                    // Overworld 1 hides the end monster for its first two waves, which have no
                    // miniboss fight. Secret maps always show it, with a grey tint.
                    if(curMap.mapLevel == 1 && curMap.currentWave <= 2)
                    {
                        exploreEndMonster.gameObject.SetActive(false);
                    }
                    else
                    {
                        exploreEndMonster.gameObject.SetActive(true);
                    }
                    exploreBackground.color = Color.white;
                    break;
                case MapType.secret:
                    exploreBackground.color = Color.gray; // temp testing thing to distinguish secret turf
                    exploreEndMonster.gameObject.SetActive(true);
                    break;
            }

            // Event markers are redrawn with the background so they match the new wave.
            UpdateMapEvents();
        }
    }

    /// <summary>
    /// Loads the wave's boss or miniboss sprite from Resources by its id; Resources.Load returns
    /// null when no sprite has that name.
    /// </summary>
    public void SetMapEndSprite()
    {
        exploreEndMonster.sprite = Resources.Load<Sprite>("Enemies/" + curMap.currentWaveBossOrMinibossID);
    }

    /// <summary>
    /// Outside an event the header shows map type, level, wave and name: trials show only their tag
    /// and infinity maps only their name. During an event it shows the event name. On infinity maps
    /// the battle, strength and reward panel is filled in as well.
    /// </summary>
    public void SetMapHeader()
    {
        

        if (InMap() && activeEvent == null)
        {
            string mapTag = "";
            switch (curMap.mapType)
            {
                case MapType.dungeon:
                    mapTag = "Dungeon ";
                    break;
                case MapType.secret:
                    mapTag = "Secret Area ";
                    break;
                case MapType.overworld:
                    mapTag = "Overworld ";
                    break;
                case MapType.trial:
                    mapTag = "ALPHA MULLET Trial";
                    break;
                case MapType.tunnel:
                    mapTag = "Tunnel ";
                    break;
            }
            if (curMap.mapType == MapType.trial)
            {
                mapHeader.text = mapTag;
            }
            else if (curMap.mapType == MapType.infinity)
            {
                mapHeader.text = curMap.data.mapName;
            }
            else
            {
                mapHeader.text = mapTag + curMap.mapLevel.ToString() + "-" + curMap.currentWave + ": " + curMap.data.mapName;
            }
        }
        else
        {
            mapHeader.text = activeEvent.eventName;
        }
        if (InMap())
        {
            if (curMap.mapType == MapType.infinity)
            {
                InfinityMap curInfMap = curMap.ConvertToInfinityPortal();
                battlesCompletedText.text = (curMap.currentWave - 1).ToString();
                double strength = curInfMap.GetEnemyPowerBoost(GM);
                // Strength 150 shows with no decimals, 12.3 with one and 3.25 with two.
                int digits = 2;
                if (strength >= 100)
                {
                    digits = 0;
                }
                else if (strength >= 10)
                {
                    digits = 1;
                }
                infinityStrengthText.text = DisplayConversions.Xmult(strength, digits);
                int remainingRewardThreshold = curMap.data.GetNextThreshold(curMap.currentWave);
                // A next threshold of 0 is shown as N/A.
                if (remainingRewardThreshold == 0)
                {
                    nextRewardThresholdText.text = "N/A";
                }
                else
                {
                    nextRewardThresholdText.text = remainingRewardThreshold.ToString();
                }
                maxRewardThresholdText.text = curMap.data.GetMaxThreshold().ToString();
                double cumulativeBaseRewards = curMap.data.GetMilestoneValue(ExploreMilestoneType.perWaveRewards, curMap.explore);
                // A wave past the record shows the first-time reward and any other the repeat
                // reward, each scaled by the milestone value for explore.
                if (curMap.currentWave > curMap.highestWaveCompleted)
                {
                    rewardImage.sprite = CustomFunx.GetResourceSprite(curMap.data.perNewBattleBonus.type);
                    rewardText.text = DisplayConversions.Display_KMBT(curMap.data.perNewBattleBonus.amount * cumulativeBaseRewards);
                }
                else
                {
                    rewardImage.sprite = CustomFunx.GetResourceSprite(curMap.data.perRepeatBattleBonus.type);
                    rewardText.text = DisplayConversions.Display_KMBT(curMap.data.perRepeatBattleBonus.amount * cumulativeBaseRewards);
                }
            }
        }
    }

    /// <summary>
    /// Builds the map tooltip text: the run number, only the first default hero property, and for
    /// overworld and secret maps the time the wave takes at the current speed with a cap note.
    /// Secret maps add one line per modifier.
    /// </summary>
    public void SetMapInfoTooltip()
    {
        GM.adventureMgr.mapInfoTooltip.gameObject.SetActive(true);
        int completions = Convert.ToInt32(curMap.metrics.GetMetricValue(MetricType.completions)) + 1; // we want this completion number not the total
        string description = "This is run number " + completions.ToString() + "\n\n";
        // The break after the first entry means at most one default hero property is described.
        foreach (SpecialProperty sp in curMap.GetData().defaultHeroProperties)
        {
            description += "Heroes have a " + DisplayConversions.Percentage(sp.activationChance) + " chance to start combat afflicted with 1 stack of " + DisplayConversions.SpawnDisplay(sp.bonus) + "\n\n";
            break;
        }

        // 120.40 and 240.40 s match the 2400 and 4800 tick divisors of CalcSoftCapExplorerProgress
        // at 20 ticks per second, plus 0.4.
        float hardCapLength = 120.40f; // where exploration speed is hard capped
        float softCapStart = 240.40f; // where exploration speed begins to be soft capped 24 s

        // initium boss window feature of intervention
        if (GM.player.interventions.IsActive(2))
        {
            float initiumPower = GM.player.interventions.GetInterventionBonus(2, 0, GM);
            hardCapLength /= initiumPower;
            softCapStart /= initiumPower;
        }

        switch (curMap.mapType)
        {
            case MapType.overworld:
                // Time is waveEffort / (progress per tick × 20 ticks per second): 4800 effort at 1
                // per tick takes 240 s, which reads as soft capped.
                float lengthWave = curMap.waveEffort / (exploreProgressPerTick * 20f);
                description += "This wave will take " + DisplayConversions.FormatTime_D_H_M_S(lengthWave, 2) + " of adventuring to complete";

                if (lengthWave <= hardCapLength)
                {
                    description += "\nAdventure speed is hard capped";
                }
                else if (lengthWave <= softCapStart) //pretty high bar to get here
                {
                    description += "\nAdventure speed is soft capped";
                }

                break;
            case MapType.secret:
                lengthWave = curMap.waveEffort / (exploreProgressPerTick * 20f);
                description += "This wave will take " + DisplayConversions.FormatTime_D_H_M_S(lengthWave, 2) + " of adventuring to complete";

                if (lengthWave <= hardCapLength)
                {
                    description += "\nAdventure speed is hard capped";
                }
                else if (lengthWave <= softCapStart)
                {
                    description += "\nAdventure speed is soft capped"; //pretty high bar to get here
                }

                description += "\n\n";

                int iter = 0;
                // Modifier values are paired with modifiers by index, so modifierValue has to line
                // up with mapModifier.
                foreach (MapModifier curEffect in curMap.data.mapModifier)
                {
                    if (iter > 0)
                    {
                        description += "\n";
                    }
                    description += CustomFunx.GetMapModDesc(curEffect, curMap.data.modifierValue[iter]);
                    iter++;
                }
                break;
            case MapType.infinity:
                break;
            default:
                GM.adventureMgr.mapInfoTooltip.gameObject.SetActive(false);
                GM.tooltipPopup.tooltips[mapInfoTooltip.name] = "";
                break;
        }
        GM.tooltipPopup.tooltips[mapInfoTooltip.name] = description;
    }

    /// <summary>
    /// Passing fresh as true works out the zone from scratch. Each zone slider covers its slice of
    /// the wave from leftSide to rightSide effort, and its value is (leftSide − effort left) /
    /// (leftSide − rightSide).
    /// </summary>
    public void SetMapSliders(bool fresh)
    {
        if (curMap == null) { return; }

        if (fresh)
        {
            exploreZone = -1;
        }
        SetCurentExploreZone();

        float leftSide;
        float rightSide;
        float calc;

        // Zone 2 of a 1000 effort wave with 500 left gives (655 − 500) / (655 − 345) = 0.5.
        switch (exploreZone)
        {
            case 0:
                rightSide = curMap.waveEffort * 0.69f;
                leftSide = curMap.waveEffort;
                break;
            case 1:
                rightSide = curMap.waveEffort * 0.655f;
                leftSide = curMap.waveEffort * 0.69f;
                break;
            case 2:
                rightSide = curMap.waveEffort * 0.345f;
                leftSide = curMap.waveEffort * 0.655f;
                break;
            case 3:
                rightSide = curMap.waveEffort * 0.31f;
                leftSide = curMap.waveEffort * 0.345f;
                break;
            default:
                rightSide = 0f;
                leftSide = curMap.waveEffort * 0.31f;
                break;
        }
        calc = (leftSide - curMap.waveEffortLeft) / (leftSide - rightSide);
        // The result is NaN when the slice is empty, for example with waveEffort 0, so the slider
        // is set to 0 instead.
        if (float.IsNaN(calc))
        {
            calc = 0f;
        }
        exploreProgressSlider[exploreZone].value = calc;
    }

    /// <summary>
    /// The wait is 1.5 to 6 s divided by the fewer-roamers nerf; a nerf of 0.5 gives 3 to 12 s.
    /// </summary>
    public void SetRoamerTime()
    {
        roamingEventTimer = ((float)CustomFunx.GetRandomNumber(1.5, 6d)/secretMapRoamerNerf); //how long before next roamer event
    }

    /// <summary>
    /// Outside secret maps the listed multipliers go back to 1. On a secret map it recomputes enemy
    /// stat growth and sets each multiplier to its modifier's value when that is above 0, or to 1
    /// when it is 0 or less.
    /// </summary>
    public void SetSecretMapNerfVariables() //minus nerf factors
    {
        if (curMap.mapType != MapType.secret)
        {
            // Secret map nerf variables
            secretEnemyStatBonus = 1;
            secretMapHpRegenValue = 1;
            secretMapEventChanceNerf = 1;
            secretMapRoamerNerf = 1;
            secretMapSlowerSkillCooldown = 1;
            secretMapRegAttRecoveryNerf = 1;
            secretMapSkillRecoveryNerf = 1;
            secretMapSkillWindupNerf = 1;
            secretDamageNerf = 1;
        }
        else
        {
            SecretMap tempHm = curMap.ConvertToHiddenMap();
            tempHm.CalcEnemyStatIncr(GM);
            
            // distFromEnd holds each modifier's value in turn. Only values above 0 are used, so a
            // missing modifier leaves the multiplier at 1.
            double distFromEnd = curMap.data.CheckForModifier(MapModifier.strongerBosses);
            if (distFromEnd > 0)
            {
                secretBossStrengthBonus = (float)distFromEnd;
            }
            else
            {
                secretBossStrengthBonus = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.lowerHpRegen);
            if (distFromEnd > 0)
            {
                secretMapHpRegenValue = (float)distFromEnd;
            }
            else
            {
                secretMapHpRegenValue = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.fewerEvents);
            if (distFromEnd > 0)
            {
                secretMapEventChanceNerf = (float)distFromEnd;
            }
            else
            {
                secretMapEventChanceNerf = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.fewerRoamers);
            if (distFromEnd > 0)
            {
                secretMapRoamerNerf = (float)distFromEnd;
            }
            else
            {
                secretMapRoamerNerf = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.slowerSkillCooldown);
            if (distFromEnd > 0)
            {
                secretMapSlowerSkillCooldown = (float)distFromEnd;
            }
            else
            {
                secretMapSlowerSkillCooldown = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.slowerRegAttackRecovery);
            if (distFromEnd > 0)
            {
                secretMapRegAttRecoveryNerf = (float)distFromEnd;
            }
            else
            {
                secretMapRegAttRecoveryNerf = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.slowerSkillRecovery);
            if (distFromEnd > 0)
            {
                secretMapSkillRecoveryNerf = (float)distFromEnd;
            }
            else
            {
                secretMapSkillRecoveryNerf = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.slowerSkillExecution);
            if (distFromEnd > 0)
            {
                secretMapSkillWindupNerf = (float)distFromEnd;
            }
            else
            {
                secretMapSkillWindupNerf = 1;
            }

            distFromEnd = curMap.data.CheckForModifier(MapModifier.lowerDamage);
            if (distFromEnd > 0)
            {
                secretDamageNerf = distFromEnd;
            }
            else
            {
                secretDamageNerf = 1;
            }
        }
    }

    /// <summary>
    /// Shows or hides each lower-right button by its gate: flee by hint 120, skills by the skills
    /// unlock, combat settings by the inventory unlock, then interventions, formations, and the
    /// portal room by the portalMaster feature.
    /// </summary>
    public void SetupExploreButtons()
    {
        if (GM.player.GetHint(120).completed) //flee button is 1-1 only
        {
            CustomFunx.ShowObject(fleeButton.gameObject, 0f, false);
        }
        else
        {
            CustomFunx.HideObject(fleeButton.gameObject, 0f, false);
        }

        if (GM.player.IsUnlocked(Unlocks.skills))
        {
            combatSkillsButton.gameObject.SetActive(true);
            combatSkillsDungyButton.gameObject.SetActive(true);
        }
        else
        {
            combatSkillsButton.gameObject.SetActive(false);
            combatSkillsDungyButton.gameObject.SetActive(false);
        }

        if (GM.player.IsUnlocked(Unlocks.inventory)) //combat settings
        {
            CustomFunx.ShowObject(combatSettingsButton.gameObject, 0f, false);
        }
        else
        {
            CustomFunx.HideObject(combatSettingsButton.gameObject, 0f, false);
        }

        if (GM.player.IsUnlocked(Unlocks.interventions))
        {
            CustomFunx.ShowObject(interveneButton.gameObject, 0f, false);
        }
        else
        {
            CustomFunx.HideObject(interveneButton.gameObject, 0f, false);
        }

        if (GM.player.IsUnlocked(Unlocks.formations))
        {
            CustomFunx.ShowObject(formationButton.gameObject, 0f, false);
        }
        else
        {
            CustomFunx.HideObject(formationButton.gameObject, 0f, false);
        }

        if (GM.player.GetFeature(Feature.portalMaster).unlocked)
        {
            CustomFunx.ShowObject(portalRoomButton.gameObject, 0f, false);
        }
        else
        {
            CustomFunx.HideObject(portalRoomButton.gameObject, 0f, false);
        }
    }

    /// <summary>
    /// For each party slot it sets the hero's formation row, then tweens the row container to y 35
    /// for row 0 or -20 for row 1 over 2 s. heroBattleSlots needs at least as many slots as the
    /// party has heroes.
    /// </summary>
    public void SetFormationPositions()
    {
        for (int i = 0; i < adventureParty.heroes.Count; i++)
        {
            GM.exploreUI.heroBattleSlots[i].character.ConvertToHero().UpdateFormationRow(GM, DetermineFormationPosition(i, GM.player.currentFormation));
            int shift = -20;
            if(GM.exploreUI.heroBattleSlots[i].character.ConvertToHero().formationRow == 0)
            {
                shift = 35;
            }
            // The tween starts only when the container is not already at that height, so calling
            // this again with no change does nothing.
            if(shift != GM.exploreUI.heroBattleSlots[i].formationContainer.localPosition.y)
            {
                LeanTween.moveLocalY(GM.exploreUI.heroBattleSlots[i].formationContainer.gameObject, shift, 2f);
            }
        }
    }

    /// <summary>
    /// The resupply lasts (100 + 20 × map level) seconds divided by the resupply-time mod and
    /// talent 5042, so level 3 with both at 1 takes 160 s.
    /// </summary>
    public void SetResupplyTime()
    {
        resupplyTimerMax = (100 + curMap.mapLevel * 20) / (float)GM.GetGlobalModValue(GlobalModTypes.mapResupplyTime, true) / (float)GM.player.TalentBonusRollUp(GM, adventureParty.heroes, 5042, 0);
    }

    /// <summary>
    /// Chooses panels by priority: wipeout first, then resupply, then a fight, then a running
    /// event, then the view for the map type. With no map at all, the map selection tab opens.
    /// </summary>
    public void SetWindowDisplay()
    {
        if (wipedOut)
        {
            GM.TabSwitcher(adventurePanel, true, false);
            GM.TabSwitcher(wipeoutPanel, true, false);
        }
        else
        {
            GM.TabSwitcher(wipeoutPanel, false, false);
            if (resupplyActive)
            {
                GM.TabSwitcher(adventurePanel, true, false);
                GM.TabSwitcher(resupplyPanel, true, false);
            }
            else
            {
                GM.TabSwitcher(resupplyPanel, false, false);
                if (GM.combat.inCombat)
                {
                    GM.TabSwitcher(adventurePanel, true, false);
                    GM.TabSwitcher(combatPanel, true, false);
                    // During a fight, an enemies event shows the regular fight panel and any other
                    // type the boss panel, so activeEvent has to be set while inCombat is true.
                    if (activeEvent.eventType == EventType.enemies)
                    {
                        GM.TabSwitcher(enemiesCombatPanel, true, false);
                        GM.TabSwitcher(bossCombatPanel, false, false);
                    }
                    else
                    {
                        GM.TabSwitcher(enemiesCombatPanel, false, false);
                        GM.TabSwitcher(bossCombatPanel, true, false);
                    }
                    GM.TabSwitcher(eventPanel, false, false);
                }
                else
                {
                    GM.TabSwitcher(combatPanel, false, false);
                    if (InMap()) //not in combat
                    {
                        if (activeEvent != null)
                        {
                            GM.TabSwitcher(adventurePanel, true, false);
                            GM.TabSwitcher(eventPanel, true, false);
                        }
                        else
                        {
                            GM.TabSwitcher(eventPanel, false, false);
                            switch (curMap.mapType)
                            {
                                case MapType.overworld:
                                case MapType.secret:
                                    GM.TabSwitcher(adventurePanel, true, false);
                                    GM.TabSwitcher(travelPanel, true, false);
                                    GM.TabSwitcher(dungeonPanel, false, false);
                                    GM.TabSwitcher(infinityPortalPanel, false, false);
                                    break;
                                case MapType.dungeon:
                                case MapType.tunnel:
                                case MapType.trial:
                                    GM.TabSwitcher(adventurePanel, false, false);
                                    GM.TabSwitcher(dungeonPanel, true, false);
                                    GM.TabSwitcher(travelPanel, false, false);
                                    GM.TabSwitcher(infinityPortalPanel, false, false);
                                    break;
                                case MapType.infinity:
                                    GM.TabSwitcher(adventurePanel, true, false);
                                    GM.TabSwitcher(travelPanel, false, false);
                                    GM.TabSwitcher(dungeonPanel, false, false);
                                    GM.TabSwitcher(infinityPortalPanel, true, false);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        GM.ChangeTabs(GM.mapGroup);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passes the DPS display setting to every hero battle slot.
    /// </summary>
    public void ShowDps(bool show)
    {
        foreach (BattleSlot curSlot in GM.exploreUI.heroBattleSlots)
        {
            curSlot.ShowDps(show);
        }
    }

    // skip event logic
    public void SkipEvent()
    {
        // Like CompleteEvent, but it calls the event's skip path and returns nothing. Infinity
        // maps also take the map refresh branch here.
        activeEvent.SkipEvent(GM);
        activeEvent = null;
        if (curMap.mapType == MapType.overworld || curMap.mapType == MapType.secret || curMap.mapType == MapType.infinity)
        {
            SetRoamerTime(); //pretty important for this to go first so roamer isn't removed
            SetMapHeader();
            UpdateMapEvents();
        }
        else
        {
            GM.dungeonMgr.SetMovementButtons();
        }
        SetWindowDisplay();
    }

    /// <summary>
    /// Stops the roamer, then acts by event type. Fights in dungeons, tunnels and trials start at
    /// once and cannot be fled. On other maps the fight waits 1.15 / gameSpeed, counted down by
    /// FixedUpdate, while an animation plays and the walker idles. Other event types create an
    /// Event and queue its description.
    /// </summary>
    public void StartEvent(EventType eventType, double enemyBoost = 1d)
    {
        roamer.StopRoamer();
        switch (eventType)
        {
            case EventType.enemies:
            case EventType.boss:
            case EventType.miniboss:
                if (curMap.mapType == MapType.dungeon || curMap.mapType == MapType.tunnel || curMap.mapType == MapType.trial)
                {
                    GM.combat.StartCombat(eventType, roamer, enemyBoost);
                    GM.tooltipPopup.tooltips["FallbackButton"] = "Due to close quarters, cannot flee combat in dungeons, tunnels, or trials.";
                }
                else
                {
                    if (GM.currentTab == GM.exploreGroup) //animation tweener stuff, don't bother if we're not in exploration
                    {
                        combatStartGrower.GetComponent<Fade>().StartFade(GM, false, FadeMode.combatStartGrower, 1.2f / GM.gameSpeed, 2.2f / GM.gameSpeed);
                    }

                    // Explore progress and the infinity countdown stop while this delay is above
                    // zero.
                    waitingForCombatTime = 1.15f / GM.gameSpeed;
                    waitingForCombatType = eventType;
                    waitingForEnemyBoost = enemyBoost;
                    // exploreZone may still be -1 when a fight starts before any slider was drawn,
                    // so it is moved to 0 before indexing.
                    if (exploreZone < 0)
                    {
                        exploreZone = 0;
                    }
                    exploreProgressSlider[exploreZone].GetComponentInChildren<ImageAnimation>().ChangeAction("idle");
                }
                // The flee button stays locked until FixedUpdate actually starts the fight.
                fleeButton.interactable = false;
                fleeButtonImage.sprite = fleeBattle;
                combatDuration.gameObject.SetActive(true);
                combatDurationText.text = "0s";
                break;
            default:
                // With skip events on, overworld and secret events are skipped at once and the
                // method returns before the header and event panel are set.
                activeEvent = new Event(curMap.mapLevel, eventType, GM);
                ExploreMessage(activeEvent.eventDescription, CustomFunx.GetMapEventSprite(activeEvent.eventType));
                if (GM.player.settings.IsEnabled(SettingType.skipEvents))
                {
                    if (curMap.mapType == MapType.overworld || curMap.mapType == MapType.secret)
                    {
                        SkipEvent();
                        return;
                    }
                }
                break;
        }

        SetMapHeader();
        SetWindowDisplay();

        if (eventType == EventType.enemies || eventType == EventType.boss || eventType == EventType.miniboss)
        {

        }
        else
        {
            // Events other than fights show their bar text, background and optional image.
            otherEventText.text = activeEvent.progressBarText;
            otherEventBgImage.sprite = activeEvent.eventBG;
            if (activeEvent.eventImage == null)
            {
                otherEventImage.gameObject.SetActive(false);
            }
            else
            {
                otherEventImage.gameObject.SetActive(true);
                otherEventImage.sprite = activeEvent.eventImage;
            }
        }
    }

    /// <summary>
    /// Starts the resupply minigame: it stops the map roamer, shows the panel, starts every
    /// resupply roamer, picks music and sets resupplyTimerMax. A fresh start also resets the map's
    /// resupplyTimeLeft to that maximum; after a load the saved time is kept and the slider uses
    /// the new maximum.
    /// </summary>
    public void StartResupply(bool fromLoad = false)
    {

        roamer.StopRoamer();
        GM.TabSwitcher(resupplyPanel, true, false);
        foreach (Roamer curRoamer in resupplyRoamer)
        {
            curRoamer.StartRoamer(RoamerType.resupplyMinigame);
        }
        resupplyActive = true;
        // PlayMusic runs after resupplyActive is set, so it picks the resupply track.
        PlayMusic();
        SetResupplyTime();
        if (fromLoad == false)
        {
            switch (curMap.mapType)
            {
                case MapType.overworld:
                    Overworld curMap2 = curMap.ConvertToOverworld();
                    curMap2.resupplyTimeLeft = resupplyTimerMax;
                    break;
                case MapType.secret:
                    SecretMap curMap3 = curMap.ConvertToHiddenMap();
                    curMap3.resupplyTimeLeft = resupplyTimerMax;
                    break;
            }
        }
        mapHeader.text = "Resupplying for next run...";
    }

    /// <summary>
    /// Toggles the combat settings panel with a 0.5 s scale tween. Opening it closes the
    /// intervention and formation panels so they do not overlap.
    /// </summary>
    public void SwapCombatSettingsPanel()
    {
        if (settingsWindowOpen)
        {
            LeanTween.scale(combatSettingsPanel, new Vector3(0f, 0f, 0f), 0.5f);
            combatSettingsOpen.gameObject.SetActive(true);
            combatSettingsClosed.gameObject.SetActive(false);
            settingsWindowOpen = false;
        }
        else
        {
            LeanTween.scale(combatSettingsPanel, new Vector3(1f, 1f, 1f), 0.5f);
            combatSettingsOpen.gameObject.SetActive(false);
            combatSettingsClosed.gameObject.SetActive(true);
            settingsWindowOpen = true;

            if (GM.adventureMgr.interventionWindowOpen)
            {
                GM.combat.HideInterventionPanel();
            }
            if (GM.adventureMgr.formationWindowOpen)
            {
                GM.adventureMgr.SwapFormationPanel();
            }
        }
    }

    /// <summary>
    /// Toggles the formation panel the same way. Opening it closes the other panels and disables
    /// the button for the current formation, so it cannot be chosen again.
    /// </summary>
    public void SwapFormationPanel()
    {
        if (formationWindowOpen)
        {
            LeanTween.scale(formationPanel.gameObject, new Vector3(0f, 0f, 0f), 0.5f);
            formationOpen.gameObject.SetActive(true);
            formationClosed.gameObject.SetActive(false);
            formationWindowOpen = false;
        }
        else
        {
            LeanTween.scale(formationPanel.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
            formationOpen.gameObject.SetActive(false);
            formationClosed.gameObject.SetActive(true);
            formationWindowOpen = true;

            if (GM.adventureMgr.interventionWindowOpen)
            {
                GM.combat.HideInterventionPanel();
            }
            if (GM.adventureMgr.settingsWindowOpen)
            {
                GM.adventureMgr.SwapCombatSettingsPanel();
            }
            // formationButtons is indexed in the same order as formation numbers.
            int i = 0;
            foreach (Button curButton in formationButtons)
            {
                if (i == GM.player.currentFormation)
                {
                    curButton.interactable = false;
                }
                else
                {
                    curButton.interactable = true;
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Each setting advances one step. Skill and item use cycle 0, 1, 2, then back to 0. Priority
    /// cycles LowHP, Strong, Buffer, AOE, then LowHP, and any other value goes to LowHP. The labels
    /// are refreshed afterwards.
    /// </summary>
    public void ToggleAutoSetting(string whichSetting)
    {
        switch (whichSetting)
        {
            case "skills":
                if (GM.player.settings.combatSkillUse == 2)
                {
                    GM.player.settings.combatSkillUse = 0;
                }
                else
                {
                    GM.player.settings.combatSkillUse += 1;
                }
                break;
            case "items":
                if (GM.player.settings.combatItemUse == 2)
                {
                    GM.player.settings.combatItemUse = 0;
                }
                else
                {
                    GM.player.settings.combatItemUse += 1;
                }
                break;
            case "priority":
                if (GM.player.settings.combatPriority == CombatPriority.LowHP)
                {
                    GM.player.settings.combatPriority = CombatPriority.Strong;
                }
                else if (GM.player.settings.combatPriority == CombatPriority.Strong)
                {
                    GM.player.settings.combatPriority = CombatPriority.Buffer;
                }
                else if (GM.player.settings.combatPriority == CombatPriority.Buffer)
                {
                    GM.player.settings.combatPriority = CombatPriority.AOE;
                }
                else
                {
                    GM.player.settings.combatPriority = CombatPriority.LowHP;
                }
                break;
            case "clickRoamers":
                GM.player.settings.ToggleSetting(SettingType.autoClickRoamers);
                break;
            case "showDPS":
                GM.player.settings.ToggleSetting(SettingType.showDPS);
                ShowDps(GM.player.settings.IsEnabled(SettingType.showDPS));
                break;
            case "skipEvents":
                GM.player.settings.ToggleSetting(SettingType.skipEvents);
                break;
        }
        UpdateSettingsButtons();
    }

    /// <summary>
    /// Fills intervention icons in list order for each intervention with time left and hides the
    /// unused slots. Cells are 72 for one or two, 48 for three and 36 for four or more. With none
    /// active the layout is left as it is. There has to be a slot for every active intervention.
    /// </summary>
    public void UpdateActiveInterventions()
    {
        int i = 0;
        foreach(Intervention curInt in GM.player.interventions.interventions)
        {
            if(curInt.activeTimer > 0)
            {
                activeInterventionImg[i].gameObject.SetActive(true);
                activeInterventionImg[i].sprite = Resources.Load<Sprite>("Icons/Skills/Interventions/" + curInt.id);
                GM.tooltipPopup.tooltips[activeInterventionImg[i].name] = curInt.GetDescription(GM) + "\n\nTime Left: " + DisplayConversions.FormatTime_D_H_M_S(curInt.GetActiveTimeLeft(GM), 2);
                i++;
            }
        }

        int j = i;
        for(; i < activeInterventionImg.Length; i++) { activeInterventionImg[i].gameObject.SetActive(false); }

        if (j <= 0) { return; }
        if (j < 3)
        {
            activeIntGridLayout.cellSize = new Vector2(72f, 72f);
        }
        else if (j == 3)
        {
            activeIntGridLayout.cellSize = new Vector2(48f, 48f);
        }
        else
        {
            activeIntGridLayout.cellSize = new Vector2(36f, 36f);
        }
        // Forcing the rebuild applies the new cell size in this frame rather than at the next
        // layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(activeIntGridLayout.GetComponent<RectTransform>()); 
    }

    /// <summary>
    /// Refreshes only the tooltip text and time left, relying on the icons placed by
    /// UpdateActiveInterventions in the same order.
    /// </summary>
    public void UpdateActiveInterventionTips()
    {
        int i = 0;
        foreach (Intervention curInt in GM.player.interventions.interventions)
        {
            if (curInt.activeTimer > 0)
            {
                GM.tooltipPopup.tooltips[activeInterventionImg[i].name] = curInt.GetDescription(GM) + "\n\nTime Left: " + DisplayConversions.FormatTime_D_H_M_S(curInt.GetActiveTimeLeft(GM), 2);
                i++;
            }
        }
    }

    /// <summary>
    /// Places markers for events not yet reached, those whose position is below waveEffortLeft.
    /// Zone 2 events use sliders 2 and 3, zone 4 events use 4 and 5, and all other zones use 0 and
    /// 1. A third event in a segment overwrites the second slot, and unused slots are hidden at the
    /// end.
    /// </summary>
    public void UpdateMapEvents()
    {
        if (curMap == null) { return; }

        int eventNumAboveThreshold = 0;
        double posA = curMap.waveEffort * 0.31;
        int countB = 0;
        int countC = 0;
        int eventTick = 0;

        // A wave with no events list leaves every marker as it was.
        if (curMap.waveEvents == null) { return; }
        foreach (float curDuration in curMap.waveEvents)
        {
            double eventLocation = curDuration;
            if (curMap.waveEffortLeft > eventLocation)
            {
                int zone = GetExploreZone(eventLocation, curMap.waveEffort);
                if (zone == 2)
                {
                    double posC = curMap.waveEffort * 0.655;
                    double dist = posC - posA;
                    // Zone 2 runs from 655 to 345 of 1000, so dist − posC = 345 − 655 = −310, and
                    // an event at 500 sits at (500 − 655) / −310 = 0.5.
                    double calc = (curMap.waveEvents[eventTick] - posC) / (dist - posC);
                    int iter = 0;
                    if (eventNumAboveThreshold == 0)
                    {
                        iter = 2;
                    }
                    else
                    {
                        iter = 3;
                    }
                    eventNumAboveThreshold++;
                    eventSlider[iter].gameObject.SetActive(true);
                    eventSlider[iter].value = (float)calc;
                    eventImage[iter].sprite = CustomFunx.GetMapEventSprite(curMap.currentWaveEventTypes[eventTick]);
                }
                else if (zone == 4)
                {
                    double posD = curMap.waveEffort * 0.31;
                    double posBoss = 0f;
                    // An event at 155 of 1000 sits at (155 − 310) / (0 − 310) = 0.5 along the
                    // final segment.
                    double calc = (curMap.waveEvents[eventTick] - posD) / (posBoss - posD);
                    int iter = 0;
                    if (countC == 0)
                    {
                        iter = 4;
                    }
                    else
                    {
                        iter = 5;
                    }
                    countC++;
                    eventSlider[iter].gameObject.SetActive(true);
                    eventSlider[iter].value = (float)calc;
                    eventImage[iter].sprite = CustomFunx.GetMapEventSprite(curMap.currentWaveEventTypes[eventTick]);
                }
                else
                {
                    double posB = curMap.waveEffort;
                    double dist = posB - posA;
                    // Here dist − posB = 690 − 1000 = −310, so an event at 845 sits at (845 −
                    // 1000) / −310 = 0.5 along the first segment.
                    double calc = (curMap.waveEvents[eventTick] - posB) / (dist - posB);
                    int iter = 0;
                    if (countB == 0)
                    {
                        iter = 0;
                    }
                    else
                    {
                        iter = 1;
                    }
                    countB++;
                    eventSlider[iter].gameObject.SetActive(true);
                    eventSlider[iter].value = (float)calc;
                    eventImage[iter].sprite = CustomFunx.GetMapEventSprite(curMap.currentWaveEventTypes[eventTick]);
                }
            }
            eventTick++;
        }
        // Slots beyond the number of events found in each segment are hidden, so markers for
        // events already passed disappear.
        if (countB == 0)
        {
            eventSlider[0].gameObject.SetActive(false);
            eventSlider[1].gameObject.SetActive(false);
        }
        else if (countB == 1)
        {
            eventSlider[1].gameObject.SetActive(false);
        }
        if (eventNumAboveThreshold == 0)
        {
            eventSlider[2].gameObject.SetActive(false);
            eventSlider[3].gameObject.SetActive(false);
        }
        else if (eventNumAboveThreshold == 1)
        {
            eventSlider[3].gameObject.SetActive(false);
        }
        if (countC == 0)
        {
            eventSlider[4].gameObject.SetActive(false);
            eventSlider[5].gameObject.SetActive(false);
        }
        else if (countC == 1)
        {
            eventSlider[5].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Skill and item use show 0 as red No, 1 as yellow Boss Only and 2 as green Yes, on both the
    /// explore and dungeon buttons. Each priority has its own label and color.
    /// </summary>
    public void UpdateSettingsButtons()
    {
        switch (GM.player.settings.combatSkillUse)
        {
            case 0:
                CustomFunx.SetButtonColor(combatSkillsButton, Color.red);
                CustomFunx.SetButtonColor(combatSkillsDungyButton, Color.red);
                combatSkillsButtonText.text = "No";
                combatSkillsDungyButtonText.text = "No";
                break;
            case 1:
                CustomFunx.SetButtonColor(combatSkillsButton, Color.yellow);
                CustomFunx.SetButtonColor(combatSkillsDungyButton, Color.yellow);
                combatSkillsButtonText.text = "Boss Only";
                combatSkillsDungyButtonText.text = "Boss Only";
                break;
            case 2:
                CustomFunx.SetButtonColor(combatSkillsButton, Color.green);
                CustomFunx.SetButtonColor(combatSkillsDungyButton, Color.green);
                combatSkillsButtonText.text = "Yes";
                combatSkillsDungyButtonText.text = "Yes";
                break;
        }
        switch (GM.player.settings.combatItemUse)
        {
            case 0:
                CustomFunx.SetButtonColor(combatItemsButton, Color.red);
                CustomFunx.SetButtonColor(combatItemsDungyButton, Color.red);
                combatItemsButtonText.text = "No";
                combatItemsDungyButtonText.text = "No";
                break;
            case 1:
                CustomFunx.SetButtonColor(combatItemsButton, Color.yellow);
                CustomFunx.SetButtonColor(combatItemsDungyButton, Color.yellow);
                combatItemsButtonText.text = "Boss Only";
                combatItemsDungyButtonText.text = "Boss Only";
                break;
            case 2:
                CustomFunx.SetButtonColor(combatItemsButton, Color.green);
                CustomFunx.SetButtonColor(combatItemsDungyButton, Color.green);
                combatItemsButtonText.text = "Yes";
                combatItemsDungyButtonText.text = "Yes";
                break;
        }

        // targeting priority
        if (GM.player.settings.combatPriority == CombatPriority.LowHP)
        {
            combatPriorityButtonText.text = "Attack Priority:\nLowest HP";
            CustomFunx.SetButtonColor(combatPriorityButton, Color.red);
        }
        else if (GM.player.settings.combatPriority == CombatPriority.Strong)
        {
            combatPriorityButtonText.text = "Attack Priority:\nStrongest";
            CustomFunx.SetButtonColor(combatPriorityButton, Color.green);
        }
        else if (GM.player.settings.combatPriority == CombatPriority.Buffer)
        {
            combatPriorityButtonText.text = "Attack Priority:\nBuffer/\nDebuffer";
            CustomFunx.SetButtonColor(combatPriorityButton, Color.blue);
        }
        else
        {
            combatPriorityButtonText.text = "Attack Priority:\nAOE";
            CustomFunx.SetButtonColor(combatPriorityButton, Color.yellow);
        }

        // The automation toggles show only after purchases 52 and 53. SetIsOnWithoutNotify sets
        // their state without firing onValueChanged, so refreshing does not toggle the setting
        // again.
        if (GM.player.GetPurchase(52).purchased > 0)
        {
            skipEventsToggle.gameObject.SetActive(true);
            skipEventsToggle.SetIsOnWithoutNotify(GM.player.settings.IsEnabled(SettingType.skipEvents));
        }
        else
        {
            skipEventsToggle.gameObject.SetActive(false);
        }

        if (GM.player.GetPurchase(53).purchased > 0)
        {
            autoClickRomaerToggle.gameObject.SetActive(true);
            autoClickRomaerToggle.SetIsOnWithoutNotify(GM.player.settings.IsEnabled(SettingType.autoClickRoamers));
        }
        else
        {
            autoClickRomaerToggle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the help page that fits the state: maps with no map, combat during a fight, and
    /// adventure otherwise.
    /// </summary>
    public void WhichDerp()
    {
        if (GM.adventureMgr.InMap() == false)
        {
            GM.derpMgr.ShowDerp(GM.derpMgr.mapsPage);
        }
        else if (GM.combat.inCombat)
        {
            GM.derpMgr.ShowDerp(GM.derpMgr.combatPage);
        }
        else
        {
            GM.derpMgr.ShowDerp(GM.derpMgr.adventurePage);
        }
    }

    /// <summary>
    /// Runs on each explore tick during a wipeout. It counts the wipeout timer down by the tick
    /// time and updates the bar. When the timer runs out it returns true; otherwise it shows the
    /// time left and returns false.
    /// </summary>
    public bool WipeoutProcessing(float duration)
    {
        // Each tick has a 0.25 chance to spawn a ghost ninja under the spawner.
        if (CustomFunx.GetRandomNumber(0, 1) < 0.25)
        {
            Vector3 temp = new Vector3(0f, 0f, 1f);
            GameObject instance = Instantiate(ghostNinja, temp, Quaternion.identity);
            instance.GetComponent<GhostNinja>().GM = GM;
            instance.transform.SetParent(ghostNinjaSpawner.transform, false);
        }

        GM.player.wipeoutTimer -= duration;
        // The bar is remaining time over wipeoutTimerMax: 300 of 600 reads 0.5.
        wipeoutSlider.value = GM.player.wipeoutTimer / wipeoutTimerMax;
        if (GM.player.wipeoutTimer <= 0)
        {
            GM.TabSwitcher(wipeoutPanel, false, false);
            wipedOut = false;
            foreach (Hero curHero in GM.heroMgr.GetParty(Activities.adventure).heroes)
            {
                curHero.Ressurect(GM, 1.5f);
            }
            // When the wipeout ends, the party is revived and enters the default overworld with a
            // resupply, or is left with no map if none is set.
            if (GM.player.maps.defaultOverworld > 0)
            {
                EnterDefaultMap();
                StartResupply();
            }
            else
            {
                GM.player.maps.curMapType = MapType.none;
                GM.mapSelectionMgr.selectedMap = null;
                curMap = null;
            }

            // SetUpOnStartup rebuilds everything for the new state; it does not reopen the wipeout
            // panel because the timer is no longer above zero.
            SetUpOnStartup();
            return true;
        }
        else
        {
            wipeoutTimerText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.wipeoutTimer, 2);
            // Clearing exploreTickTime here, before Update returns, stops wipeout time from
            // building up into the next tick.
            exploreTickTime = 0f;
            return false;
        }
    }
    #endregion
}
