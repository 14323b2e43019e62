/*
 * Runs the hero roster: it keeps one party per activity, advances hero timers, raises hero alerts,
 * and drives the heroes screen with its hero list, NPC buttons and tabbed details view.
 * FixedUpdate only accumulates game-speed-scaled time while the game runs. Update turns that time
 * into short ticks for hero time passing, long ticks for countdowns, deaths, alerts and battle
 * helpers, and super-long ticks for activity experience. Awake caches the UI components;
 * SetUpOnStartup then rebuilds parties, ids, stats and slots from the loaded player data, so it
 * needs both the caches and the save in place. selectedHero and currentPanel are the shared state
 * of the details view: SwitchHeroDetailsPanel sets them, RefreshCurrentPanel and the Update
 * methods read them, and CloseHeroDetails clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System;
using System.Text;

/// <summary>
/// Most public fields are scene references set in the Inspector. Awake, SetUpOnStartup and the
/// Update methods dereference them without null checks, so every panel, text, slider and container
/// listed here must be assigned before the object wakes.
/// </summary>
public class HeroManager : MonoBehaviour
{
    /// <summary>
    /// Game-speed-scaled seconds since the last short tick. FixedUpdate adds fixedDeltaTime times
    /// GM.gameSpeed, and Update compares the total against tickPeriod times the same speed. The
    /// tick therefore fires about every 0.333 fixed-time seconds at any speed, while the amount
    /// handed to heroes grows with speed: at gameSpeed 3 roughly 1.0 has accumulated when the tick
    /// fires.
    /// </summary>
    public float tickTime;
    /// <summary>
    /// Accumulator for the long tick, filled and reset the same way as tickTime but compared
    /// against longTickPeriod. Its value is passed as the elapsed time to dungeon and portal
    /// cooldowns, hero countdowns and battle helper timers.
    /// </summary>
    public float longTickTime;
    /// <summary>
    /// Short tick length in seconds before scaling by game speed; readonly, so it can only be
    /// changed here.
    /// </summary>
    private readonly float tickPeriod = .333f;
    private readonly float longTickPeriod = 1f;
    /// <summary>
    /// Super-long tick length before scaling. The accumulated value at firing time, not this
    /// constant, is handed to activity experience and ooze collecting as elapsed time.
    /// </summary>
    private readonly float superLongTickPeriod = 60f;
    /// <summary>
    /// Starts at 55 against the 60-second period. At gameSpeed 1 the first super-long tick
    /// therefore comes about 5 seconds after the game starts running, and it credits the full 60 or
    /// so accumulated rather than just the 5 seconds that passed. Because the field is public, an
    /// Inspector value replaces this default.
    /// </summary>
    public float superLongTickTime = 55f;

    /// <summary>
    /// One Party per activity. Awake replaces the list with an empty one, and GetParty creates
    /// entries on first request. AddHeroToParty and SetHeroActivity keep each hero in the party
    /// matching hero.activity.
    /// </summary>
    public List<Party> parties;
    /// <summary>
    /// Number of hero slots the player may fill, rebuilt by CalculateMaxHeroes. It is not
    /// serialized, so it holds no saved value and stays 0 until that method runs.
    /// RepopulateHeroSlots uses it to decide how many empty slots to show.
    /// </summary>
    [NonSerialized] public int maxHeroes;

    /// <summary>
    /// Hero whose details view is open, or null after CloseHeroDetails. AdjustThreshold,
    /// ChangeAvatar, FireHero, SwitchHeroDetailsPanel and the debug methods dereference it without
    /// checking, so they need a hero selected.
    /// </summary>
    public Hero selectedHero;

    //Panel for maintaing the hero slots themselves
    public Transform heroPanel;
    /// <summary>
    /// Filled in Awake from heroPanel's children in hierarchy order. After RepopulateHeroSlots,
    /// slot i shows GM.player.heroes[i], which lets FindHeroManagerSlotIndex double as an index
    /// into the hero list.
    /// </summary>
    private HeroManagerSlot[] heroSlots;
    //End hero panel

    //Panel for hiring and firing
    public Transform NPCPanel;
    /// <summary>
    /// Buttons found under NPCPanel in hierarchy order. DisplayNPCs addresses them by fixed
    /// position, so the child order must match the sequence of unlock checks there, and there must
    /// be at least 31 buttons.
    /// </summary>
    private Button[] NPCslots;

    /// <summary>
    /// Shortcut buttons whose visibility ActivateScreen sets from building state each time the
    /// screen opens.
    /// </summary>
    public Transform GoToTavernButton;
    public Transform goToPortalRoomButton;
    public Transform goToTowerButton;

    //Party Wipes
    public TMP_Text partyWipesText;

    #region Panels and all their tabs

    #region General usefuls

    /// <summary>
    /// GM is the route to the player data and to the other managers used here. Awake already calls
    /// GM.TabSwitcher, so GM must be assigned in the scene.
    /// </summary>
    [Header("External Scripts")]
    public GameManager GM;
    public TalentManager talentManager;
    public ClassMgr classManager;

    /// <summary>
    /// Filled by CustomFunx.SetExpBar in UpdateHeroDetails from the current class's experience.
    /// </summary>
    public Slider classProgressBar;

    #endregion

    /// <summary>
    /// currentPanel is the tab shown inside heroDetails, or null when no tab is open.
    /// SwitchHeroDetailsPanel sets it, RefreshCurrentPanel and DirectDerp compare it by reference
    /// against the panel fields below, and CloseHeroDetails clears it.
    /// </summary>
    [Header("Hero Details Panels")]
    public CanvasGroup currentPanel;
    public CanvasGroup heroDetails;
    public CanvasGroup overviewPanel;
    public CanvasGroup activityPanel;
    public Button activityButton;
    public CanvasGroup equipmentPanel;
    public Button equipmentButton;
    public CanvasGroup classPanel;
    public Button classButton;
    public CanvasGroup skillsPanel;
    public Button skillsButton;
    public CanvasGroup talentsPanel;
    public Button talentsButton;
    public Button prestigeButton;
    public CanvasGroup prestigePanel;
    public CanvasGroup customizePanel;
    public Transform heroDebugPanel;

    #endregion

    #region Game Objects

    [Header("Game Objects")]
    public Image heroMenuButton;
    public Button fireButton;
    public TMP_Text heroNameText;
    public Image heroRarity;
    public Image heroImage;
    public Image heroActivity;
    public Image heroClass;
    public Image heroClassFrame;
    public Image detailsDeadImage;

    public TMP_Text classLevelText;
    public TMP_Text heroLevelText;
    public TMP_Text hiredText;

    public Slider heroExpBar;
    public TMP_Text heroExpBarText;

    public Slider heroHPBar;
    public TMP_Text hpBarText;
    public Slider classXPBar;

    #endregion

    #region Hero's Stats

    [Header("Hero Stats")]
    public Image[] heroStatImages;
    public TMP_Text heroBaseAttText;
    public TMP_Text heroAttText;
    public TMP_Text heroBaseDefText;
    public TMP_Text heroDefText;
    public TMP_Text heroBaseMdefText;
    public TMP_Text heroMdefText;
    public TMP_Text heroBaseIntelText;
    public TMP_Text heroIntelText;
    public TMP_Text heroBaseAgiText;
    public TMP_Text heroAgiText;
    public TMP_Text heroBasePerText;
    public TMP_Text heroPerText;
    public TMP_Text heroBaseLuckText;
    public TMP_Text heroLuckText;
    public TMP_Text heroBaseAptText;
    public TMP_Text heroAptText;
    public TMP_Text heroBaseMulText;
    public TMP_Text heroMulText;
    //Element Resistances
    public TMP_Text[] elementValues;
    //Status Resistances
    public TMP_Text[] statusValues;

    public Image newAvatar;

    #endregion

    #region Panel-specific stuff

    //Hero details panel stuff
    [Header("Hero Details Panel")]
    public TMP_InputField heroNameTextInput;
    public TMP_Text heroDetailsStatsText;
    public Image lockedImage;
    public Image classHeaderImage;
    public Image activityHeaderImage;

    public Slider activityXPBar;
    public TMP_Text activityLevelText;

    /// <summary>
    /// One image per class passive. UpdateHeroDetails writes curClassPassive[i] for the i-th
    /// passive of the current class, so this array needs at least as many entries as the class with
    /// the most passives.
    /// </summary>
    public Image[] curClassPassive;
    public Image curHeroPassive;

    public TMP_Text rezCountText;
    public TMP_Text rezTimeText;

    //Activity tab for hero details panel
    [Header("Activity Hero Details Tab")]
    public ActivityBox[] activityBoxes;
    /// <summary>
    /// Awake collects activityBoxes from this container's children, replacing any array set in the
    /// Inspector. UpdateActivityPanel can show at most that many unlocked activities.
    /// </summary>
    public Transform activityBoxContainer;
    /// <summary>
    /// Shows the per-activity limit that ordinary activities share, read from expedition's limit in
    /// UpdateActivityPanel.
    /// </summary>
    public TMP_Text heroesPerActivityText;

    #endregion

    #region Misc

    /// <summary>
    /// Sprites swapped into images: the lock icons serve both the hero lock toggle and class
    /// passives below their level requirement, and the question mark marks passives named "TBD".
    /// </summary>
    [Header("Cached Sprites")]
    public Sprite lockedIcon;
    public Sprite unlockedIcon;
    public Sprite questionMark;

    /// <summary>
    /// AdjustThreshold writes these slider values to one hero and AdjustAllThreshold writes them to
    /// every hero. UpdateThresholdDisplay loads a hero's values back without firing the sliders'
    /// listeners.
    /// </summary>
    [Header("Threshold Sliders")]
    public Slider HPThresholdSlider;
    public TMP_Text HPThresholdText;
    public Slider skillVsItemSlider;
    public TMP_Text skillItemText;

    /// <summary>
    /// Shows selectedHero.id on the customize tab; written by UpdateThresholdDisplay.
    /// </summary>
    public TMP_Text heroIdText;
    #endregion

    /// <summary>
    /// Caches the slot, activity box and NPC button components, and starts with no parties. Each
    /// panel is first switched on and then passed to GM.TabSwitcher as closed, so every tab begins
    /// from the same closed state whatever was left active in the scene. SetUpOnStartup and
    /// RepopulateHeroSlots depend on the caches made here.
    /// </summary>
    public void Awake()
    {
        //Hide things incase they weren't hidden before
        heroSlots = heroPanel.GetComponentsInChildren<HeroManagerSlot>();
        activityBoxes = activityBoxContainer.GetComponentsInChildren<ActivityBox>();
        NPCslots = NPCPanel.GetComponentsInChildren<Button>();
        parties = new List<Party>();

        heroDetails.gameObject.SetActive(true);
        overviewPanel.gameObject.SetActive(true);
        activityPanel.gameObject.SetActive(true);
        equipmentPanel.gameObject.SetActive(true);
        classPanel.gameObject.SetActive(true);
        skillsPanel.gameObject.SetActive(true);
        talentsPanel.gameObject.SetActive(true);
        prestigePanel.gameObject.SetActive(true);
        customizePanel.gameObject.SetActive(true);

        GM.TabSwitcher(heroDetails, false, false);
        GM.TabSwitcher(overviewPanel, false, false);
        GM.TabSwitcher(activityPanel, false, false);
        GM.TabSwitcher(equipmentPanel, false, false);
        GM.TabSwitcher(classPanel, false, false);
        GM.TabSwitcher(skillsPanel, false, false);
        GM.TabSwitcher(talentsPanel, false, false);
        GM.TabSwitcher(prestigePanel, false, false);
        GM.TabSwitcher(customizePanel, false, false);

        
    }

    /// <summary>
    /// Prepares loaded save data for play, and the order matters. maxHeroes is computed first
    /// because the final RepopulateHeroSlots uses it. Every hero's class is set before any hero
    /// joins a party or has skills, activities and talent points built. UpdateAllHeroStats runs
    /// once all employed heroes are set up. Heroes available for hire and the held hero only get
    /// class and stat updates.
    /// </summary>
    public void SetUpOnStartup()
    {
        CalculateMaxHeroes();
        //Check upgrades on hero (i.e., if they have heroes numbered
        //in the save game, then set the hero upgrades(particularly
        //max heroes) appropriately
        foreach (Hero hero in GM.player.heroes)
        {
            hero.SetClass(hero.currentClassID, GM);
        }


        foreach (Hero hero in GM.player.heroes)
        {
            //Give hero an id if they're saved from pre-id version
            if(hero.id < 1)
            {
                hero.id = GM.player.nextHeroID;
                GM.player.nextHeroID++;
            }

            hero.stanceData = StanceData.GetStanceData(hero.currentBattleStance);
            // If the party for the hero's activity is already at its limit, AddHeroToParty
            // silently skips the hero. The hero keeps its activity value but is not a member of
            // that party.
            AddHeroToParty(hero);
            hero.InitializeSkills();
            hero.BuildActivityList();
            hero.CalcTalentPoints(GM);
        }

        UpdateAllHeroStats();

        //Update the available heroes, and held hero
        foreach (Hero hero in GM.player.availableHeroes)
        {
            hero.SetClass(hero.currentClassID, GM);
            hero.UpdateModifiedStats(GM);
        }

        if (GM.player.heldHero != null)
        {
            //remove hero if null reference
            if (GM.player.heldHero.id == 0)
                GM.player.heldHero = null;
            else
            {
                GM.player.heldHero.SetClass(GM.player.heldHero.currentClassID, GM);
                GM.player.heldHero.UpdateModifiedStats(GM);
            }
        }

        // Only helpers that ConvertToLauncher turns into a launcher get their battle timer set; a
        // null result skips the helper.
        foreach(Character battleHelper in GM.player.combatHelpers)
        {
            Launcher launcher = battleHelper.ConvertToLauncher();
            if (launcher != null)
                launcher.SetBattleTimer(GM);
        }

        //Repopulate heroslots, and close the hero panel
        RepopulateHeroSlots();
        CloseHeroDetails(true);
    }


    /// <summary>
    /// Only accumulates time; the work happens in Update once an accumulator crosses its threshold.
    /// Nothing advances while GM.gameIsRunning is false, so paused time is never credited later.
    /// Using fixedDeltaTime ties accumulation to the fixed step rate instead of the frame rate.
    /// </summary>
    public void FixedUpdate()
    {
        if (GM.gameIsRunning == false)
            return;

        float tickInc = Time.fixedDeltaTime * GM.gameSpeed;

        tickTime += tickInc;
        longTickTime += tickInc;
        superLongTickTime += tickInc;
    }

    /// <summary>
    /// Checks the three accumulators in order on each frame. Each tick passes its accumulated
    /// scaled time to the work it drives and then resets the accumulator to 0, so any excess past
    /// the threshold is included in that tick rather than carried over.
    /// </summary>
    public void Update()
    {
        //TIMERS START HERE
        if (tickTime >= tickPeriod * GM.gameSpeed) // combat ticks are so fast they can happen every 30 frames, most everything else just needs a tick every half second or so
        {
            //If we're in a map and not in combat, the adventure tab has to handle ticktime for min-max spd
            bool inAdventure = false;
            // Heroes are skipped on the short tick only inside a dungeon, tunnel or trial map
            // while out of combat. A null curMap, any other map type, or active combat all fall
            // through to the normal per-hero update.
            if(GM.adventureMgr.InMap() && !GM.combat.inCombat)
            {
                if (GM.adventureMgr.curMap == null)
                    inAdventure = false;
                else
                {
                    MapType curType = GM.adventureMgr.curMap.mapType;
                    if (curType == MapType.dungeon || curType == MapType.tunnel || curType == MapType.trial)
                        inAdventure = true;
                }
            }

            if (!inAdventure)
            {
                foreach (Hero hero in GM.player.heroes)
                {
                    // Heroes' time runs ten times faster while no map is open and at 1 inside any
                    // map. Example: at gameSpeed 1 a tick of about 0.333 reaches TimePasses with
                    // speed 10 when no map is open, and with speed 1 on the overworld or in
                    // combat.
                    float speed = 1f;
                    if(!GM.adventureMgr.InMap())
                        speed = 10f;

                    hero.TimePasses(GM, tickTime, speed);
                }
            }
            // Reset even when heroes were skipped, so short-tick time spent out of combat in a
            // dungeon, tunnel or trial is not credited here later.
            tickTime = 0;
        }

        //Long tick timer: For things that can be checked 
        //every second or so, like inactivity timers
        if (longTickTime >= longTickPeriod * GM.gameSpeed) // 1 'long' tick is an eternity in CPU cycles
        {
            // Dungeon and portal cooldowns receive the whole accumulated long-tick time, about
            // gameSpeed seconds.
            GM.player.maps.CooldownDungeonsPortals(longTickTime);

            // The open tab is refreshed only while the heroes tab is current, so the details
            // view's timers stay up to date without redrawing hidden UI.
            if (GM.currentTab == GM.heroesGroup)
            {
                //If someone has a hero panel open reload so times appear, don't reload if time is 0
                if (selectedHero != null) //AND we're on the right page
                    RefreshCurrentPanel();
            }


            // Only update yourheroes panel if the hero tab is open
            if (GM.currentTab == GM.heroesGroup)
            {
                UpdateYourHeroesPanel();
            }

            #region IDLE WARNING CHECK
            //Check idle warnings now
            int deadHeroCount = 0;
            int idleHeroCount = 0;

            Character removeHelper = null;
            foreach (Hero hero in GM.player.heroes)
            {
                // Every hero's countdowns advance by the long-tick time, dead heroes included,
                // before idle and death state are checked.
                hero.AdjustCountdowns(longTickTime);

                if (hero.activity == Activities.idle)
                    idleHeroCount++;

                // Deaths are forgiven one at a time. When the reset clock has run out and the hero
                // has deaths counted, one death is removed and the clock restarts, so a hero with
                // 3 deaths needs three full clock periods to reach 0.
                if(hero.deathCount > 0 && hero.rezResetClock <= 0)
                {
                    hero.deathCount--;
                    hero.ResetRezClock(GM);
                }

                if (hero.status == CombatStatus.dead)
                {
                    deadHeroCount++;
                    if (hero.rezTimer <= 0)
                    {
                        // A dead hero whose rez timer has reached 0 is brought back with 1.5f
                        // passed to Ressurect. The hero was already counted as dead above, so this
                        // tick's alert still includes them.
                        hero.Ressurect(GM, 1.5f);

                        int survivingExplorers = 0;
                        foreach (Hero hero2 in GM.adventureMgr.adventureParty.heroes)
                        {
                            if (hero2.status != CombatStatus.dead)
                                survivingExplorers++;
                        }
                    }
                }
            }

            // The idle and dead alerts are rebuilt from the counts on every long tick. A count
            // above 0 calls AddGeneralAlert with text built from the number, and a count of 0
            // clears the alert.
            if (idleHeroCount > 0)
                GM.overviewMgr.AddGeneralAlert(
                    CustomEnums.GeneralAlerts.idleHeroes,
                    idleHeroCount + "  hero" + CustomFunx.PluralOrNot(idleHeroCount) + " " + CustomFunx.IsOrAre(idleHeroCount)
                    + " sitting around doing nothing!");
            else
                GM.overviewMgr.ClearGeneralAlert(CustomEnums.GeneralAlerts.idleHeroes);

            if (deadHeroCount > 0)
                GM.overviewMgr.AddGeneralAlert(
                    CustomEnums.GeneralAlerts.deadHeroes,
                    deadHeroCount + " hero" + CustomFunx.PluralOrNot(deadHeroCount) + " " + CustomFunx.IsOrAre(deadHeroCount) + " dead");
            else
                GM.overviewMgr.ClearGeneralAlert(CustomEnums.GeneralAlerts.deadHeroes);

            

            //Handle combat helpers, their timers
            removeHelper = null;
            // Each helper's duration shrinks by the long-tick time. Expired or unconvertible
            // helpers are only recorded in removeHelper, because removing from combatHelpers
            // inside the foreach would throw. removeHelper holds a single reference, so only the
            // last helper marked in a tick is removed; others marked in the same tick are seen
            // again and handled on later ticks.
            foreach (Character battleHelper in GM.player.combatHelpers)
            {
                switch (battleHelper.type)
                {
                    case CombatantType.Animal:
                        // A helper tagged as an animal that fails to convert is removed without
                        // touching any UI slot.
                        Animal animal = battleHelper.ConvertToAnimal();
                        if (animal == null)
                            removeHelper = battleHelper;
                        else
                        {
                            animal.TimerTick(longTickTime);
                            // Expired helpers have their slot shown as dead. Live ones get their
                            // slot details refreshed so the remaining duration updates.
                            if (animal.durationRemaining <= 0)
                            {
                                animal.GetBattleHelperSlot(GM.exploreUI).Dead();
                                removeHelper = animal;
                            }
                            else
                                animal.GetBattleHelperSlot(GM.exploreUI).UpdateDetails();
                        }
                        break;
                    case CombatantType.Banner:
                        Banner banner = battleHelper.ConvertToBanner();
                        if (banner == null)
                            removeHelper = battleHelper;
                        else
                        {
                            banner.DecrementTimer(longTickTime);
                            if (banner.durationRemaining <= 0)
                            {
                                banner.GetBattleHelperSlot(GM.exploreUI).Dead();
                                removeHelper = banner;
                            }
                            else
                            {
                                banner.GetBattleHelperSlot(GM.exploreUI).UpdateDetails();
                            }
                        }
                    break;
                    case CombatantType.Totem:
                        Totem totem = battleHelper.ConvertToTotem();
                        if (totem == null)
                            removeHelper = battleHelper;
                        else
                        {
                            totem.DecrementTimer(longTickTime);
                            if(totem.durationRemaining <= 0)
                            {
                                totem.GetBattleHelperSlot(GM.exploreUI);
                                // The totem's id is used to find the hero who dropped it, and that
                                // hero's class passive decides whether the totem explodes.
                                Hero totemDropper = GM.player.GetHero(totem.id);

                                // If the explode passive procs, the slot plays the explosion. Only
                                // during combat is a damage effect against adversaries then
                                // executed with the dropper as its source, along with a combat
                                // blackout named "totemExplode"; out of combat the explosion is
                                // visual only. Either way the totem is removed.
                                if (totemDropper.currentClassData.PassiveProc((int)classPassiveIndex.totemExplode, totemDropper.currentClass))
                                {
                                    totem.GetBattleHelperSlot(GM.exploreUI).Explode();
                                    if(GM.combat.inCombat)
                                    {
                                        CombatEffect exploder = new CombatEffect(CombatEffectType.damage, TargetType.adversary, 1, 7, 0, true);
                                        GM.combat.combatEffects.ExececuteCombatEffect(totemDropper, exploder, null, null);
                                        GM.combat.GenerateCombatBlackout("totemExplode");
                                    }
                                }
                                else
                                    totem.GetBattleHelperSlot(GM.exploreUI).Dead();

                                removeHelper = totem;
                            }
                            else
                            {
                                totem.GetBattleHelperSlot(GM.exploreUI).UpdateDetails();
                            }
                        }
                    break;
                    case CombatantType.MedicTent:
                        MedicalTent medicTent = battleHelper.ConvertToMedicalTent();
                        if (medicTent == null)
                            removeHelper = battleHelper;
                        else
                        {
                            medicTent.DecrementTimer(longTickTime);
                            if (medicTent.durationRemaining <= 0)
                            {
                                medicTent.GetBattleHelperSlot(GM.exploreUI).Dead();
                                removeHelper = medicTent;
                            }
                            else
                            {
                                medicTent.GetBattleHelperSlot(GM.exploreUI).UpdateDetails();
                            }
                        }
                    break;
                }
            }

            //Remove heros that have timed out
            if (removeHelper != null)
                GM.player.combatHelpers.Remove(removeHelper);

            //Reset the ticker
            longTickTime = 0;
            #endregion
        }

        // Fires about once per 60 fixed-time seconds at any game speed and carries about 60 times
        // gameSpeed seconds of elapsed time.
        if (superLongTickTime >= superLongTickPeriod * GM.gameSpeed)
        {
            #region SUPER_LONG_TICK_TIMER
            float xpMult = (float)GM.GetGlobalModValue(GlobalModTypes.xpActivity, true, ModType.mult);

            // Multiplier applied to every hero's activity experience. It starts at 1, and each
            // hero whose class id is 0 adds its second passive's bonus minus 1. Example: two such
            // heroes with bonuses 1.2 and 1.3 give 1 + 0.2 + 0.3 = 1.5, so a 60-second tick passes
            // 90 to GainActivityExp for every hero.
            double lifeDeathBonus = 1;

            //First get total xp mult
            foreach (Hero hero in GM.player.heroes)
            {
                //Handle death's life bonus here
                if (hero.currentClassID == 0)
                    lifeDeathBonus += hero.currentClassData.passives[1].GetBonusValue(hero.currentClass, hero, 1) - 1;
            }

            // Counts heroes with at least 100 unspent talent points. The restless alert is raised
            // only when talents are unlocked, and it is cleared otherwise.
            int restless = 0;
            foreach (Hero hero in GM.player.heroes)
            {
                //Waiting for Trial doesn't gain exp, since it resets trial on exp gain
                if (hero.activity != Activities.waitingForTrial)
                    hero.GainActivityExp(hero.activity, superLongTickTime * lifeDeathBonus, GM, false);

                //Handle ooze collecting separately
                if (hero.activity == Activities.oozeCollecting)
                    hero.GetActivityProgress(Activities.oozeCollecting).OozeCollecting(GM, hero, superLongTickTime);

                if (hero.talentPointsEarned - hero.talentPointsUsed >= 100)
                    restless++;
            }

            if(restless > 0 && GM.player.IsUnlocked(Unlocks.talents))
                        GM.overviewMgr.AddGeneralAlert(
                            CustomEnums.GeneralAlerts.restlessHero, 
                            restless.ToString() + " hero" + CustomFunx.PluralOrNot(restless) + " " + CustomFunx.HasOrHave(restless) + " over 100 unspent talent points!");
            else
                GM.overviewMgr.ClearGeneralAlert(CustomEnums.GeneralAlerts.restlessHero);

            //Reset the timer
            superLongTickTime = 0;
            #endregion
        }
    }

    /// <summary>
    /// Called when the heroes screen is shown. At most one of the two tutorial hints runs per call:
    /// hint 5 takes precedence once equipment is unlocked, and hint 110 is considered only if hint
    /// 5 didn't fire. Each shown hint first closes the details view instantly. The method then
    /// syncs the tavern, portal room and tower shortcuts, shows today's party wipes, and refreshes
    /// details, NPC buttons and slots that may have changed while the screen was hidden.
    /// </summary>
    public void ActivateScreen()
    {
        bool hasTutArrow = false;

        Hint hint = GM.player.GetHint(5);
        if (hint.completed == false && GM.player.IsUnlocked(Unlocks.equipment))
        {
            CloseHeroDetails(true);
            GM.GenHintBox(ArrowDir.upLeft, -427, 59, "Click your hero's picture to see their details panel");
            hint.CompleteHint();
            hasTutArrow = true;
        }

        if(!hasTutArrow)
        {
            PlotProgress plotTest = GM.player.GetPlotProgress(18); //Get workshop research unlock
            hint = GM.player.GetHint(110);
            if (plotTest.unlocked && !hint.completed)
            {
                CloseHeroDetails(true);
                GM.GenHintBox(ArrowDir.upLeft, -283, 32, "Click the hero whose activity you want to change - the one you just hired is doing nothing, so let's change that", "Click\nHere", 111);
                hint.CompleteHint();
            }
        }

        if (GM.player.fortress.GetBuilding((int)BuildingNames.tavern).level > 0)
            GoToTavernButton.gameObject.SetActive(true);
        else
            GoToTavernButton.gameObject.SetActive(false);

        if (GM.player.fortress.GetBuilding((int)BuildingNames.portalRoom).level > 0)
            goToPortalRoomButton.gameObject.SetActive(true);
        else
            goToPortalRoomButton.gameObject.SetActive(false);

        // The tower shortcut depends on the level of the tell towers' first upgrade, not on the
        // building's own level.
        if (GM.player.fortress.GetBuilding((int)BuildingNames.tellTowers).GetBuildingUpgrade(0).level > 0)
            goToTowerButton.gameObject.SetActive(true);
        else
            goToTowerButton.gameObject.SetActive(false);

        // "n0" formats with group separators and no decimals, so 1234 shows as "1,234" in an
        // English culture.
        partyWipesText.text = GM.player.metrics.GetMetricValue(MetricType.partyWipesToday).ToString("n0");

        //Update other things that might have changed while we were gone
        UpdateHeroDetails();
        DisplayNPCs();
        RepopulateHeroSlots();

        //Change music
        BGMcontroller.Instance.SwapMusic(AudioTrack.heroes, GM.player.settings.audioVolume);
    }

    //Figure out which party to add a hero to
    public void AddHeroToParty(Hero hero)
    {
        // GetParty creates the party if none exists yet. The capacity check uses
        // GetMaxHeroesPerActivity, so idle accepts up to 999, adventure 5, and other activities
        // the guild limit; a hero beyond the limit is left out without any message.
        Party thisParty = GetParty(hero.activity);

        //You can't add more heroes if you're at the maximum party size
        //But since resumption doesn't go through all the stuff
        //in SwitchParties, we need to check before.
        if (thisParty.GetPartySize() >= GetMaxHeroesPerActivity(hero.activity))
            return;
        else
            thisParty.AddPartyMember(hero, GM);
    }

    /// <summary>
    /// Writes the current slider value to every employed hero. Any argument other than "HP" is
    /// treated as the skill-versus-item slider. The label shows the value times 100 as a whole
    /// percentage, so 0.35 becomes "35%".
    /// </summary>
    public void AdjustAllThreshold(string which)
    {
        if(which == "HP")
        {
            HPThresholdText.text = (HPThresholdSlider.value * 100).ToString("n0") + "%";

            //Set all heroes
            foreach (Hero hero in GM.player.heroes)
            {
                hero.healThreshold = HPThresholdSlider.value;
            }
        }else
        {
            skillItemText.text = (skillVsItemSlider.value * 100).ToString("n0") + "%";

            //Set all heroes
            foreach (Hero hero in GM.player.heroes)
            {
                hero.skillVsItemSetting = skillVsItemSlider.value;
            }
        }

    }

    /// <summary>
    /// Single-hero version of AdjustAllThreshold, applied to selectedHero, which must not be null.
    /// </summary>
    public void AdjustThreshold(string which)
    {
        if(which == "HP")
        {
            selectedHero.healThreshold = HPThresholdSlider.value;
            HPThresholdText.text = (HPThresholdSlider.value * 100).ToString("n0") + "%";
        }else
        {
            selectedHero.skillVsItemSetting = skillVsItemSlider.value;
            skillItemText.text = (skillVsItemSlider.value * 100).ToString("n0") + "%";
        }

    }

    //External methods
    public void CalculateMaxHeroes()
    {
        // Base capacity is 3 until the guild is built, and after that it is the effect amount of
        // the guild's first upgrade. Quest, two research, computing and networth-purchase bonuses
        // are added on top; Convert.ToInt32 rounds fractional values to the nearest integer, ties
        // to even. Example: effect 5, quest level 1, research bonuses 1 and 0, computing 0 and one
        // purchase give 5 + 1 + 1 + 0 + 0 + 1 = 8. The result must not exceed the number of hero
        // slots, or RepopulateHeroSlots indexes past heroSlots.
        Building heroLockageBuilding = GM.player.fortress.GetBuilding((int)BuildingNames.guild);
        BuildingUpgrade heroLockageUpgrade = heroLockageBuilding.GetBuildingUpgrade(0);
        if (heroLockageBuilding.level < 1)
            maxHeroes = 3;
        else
            maxHeroes = Convert.ToInt32(heroLockageUpgrade.effectAmount);

        maxHeroes += GM.player.quester.GetQuestUpgrade((int)CustomEnums.QuestUpgrade.crazyLearner).level + Convert.ToInt32(GM.player.researchLab.GetResearchBonus((int)EventsLookup.Research.HeroSlot, GM)) + 
            Convert.ToInt32(GM.player.researchLab.GetResearchBonus((int)EventsLookup.Research.HeroSlot2, GM)) + 
            Convert.ToInt32(GM.player.computing.GetUpgradeValue((int)CustomEnums.ComputerTowerUpgrades.maxHeroesSoft)) + 
            GM.player.GetPurchase((int)CustomEnums.NetworthMilestones.extraHeroSlots).purchased;
    }

    /// <summary>
    /// Reads the preview image found by the object name "ChangeAvatarImage" and parses its sprite
    /// name as the avatar number. Preview sprites must therefore have integer names, like those
    /// loaded by GenerateRandomNewAvatar, or Int32.Parse throws. The details image, the hero list
    /// and, for adventuring heroes, the battle slot and mini avatars are then refreshed.
    /// </summary>
    public void ChangeAvatar()
    {
        GameObject tempAvatar = GameObject.Find("ChangeAvatarImage");
        Image newImg = tempAvatar.GetComponent<Image>();
        selectedHero.ChangeAvatar(Int32.Parse(newImg.sprite.name));

        GameObject.Find("Hero Detail Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatars/" + selectedHero.avatar.ToString());
        UpdateYourHeroesPanel();

        if (selectedHero.activity == Activities.adventure)
        {
            selectedHero.GetBattleSlot(GM.exploreUI).SetCharImage();
            GM.exploreUI.UpdateMiniHeroAvatars();
        }
    }

    /// <summary>
    /// Moves to the next hero for direction 1 and to the previous one for any other value, wrapping
    /// at both ends. Example with 4 heroes: forward from index 3 goes to 0, and back from index 0
    /// goes to 3. The class or talent grid position is saved before switching, and the open tab is
    /// then fully reloaded for the new hero.
    /// </summary>
    public void ChangeHeroDetails(int direction)
    {
        //Save class-view if the hero ID has changed and no one
        //should have to look for half an hour to see whether their
        //view is different because their sprite is in a different position
        if (currentPanel == classPanel)
            classManager.SaveGridPos();
        else if (currentPanel == talentsPanel)
            talentManager.SaveGridPos();


        // Returns 0 when selectedHero is in no slot, so stepping then starts from the first hero.
        int curHeroIndex = FindHeroManagerSlotIndex(selectedHero);
        if (direction == 1)
        {
            if (curHeroIndex < GM.player.heroes.Count - 1)
                selectedHero = heroSlots[curHeroIndex + 1].hero;
            else
                selectedHero = heroSlots[0].hero;
        }
        else
        {
            if (curHeroIndex > 0)
                selectedHero = heroSlots[curHeroIndex - 1].hero;
            else
                selectedHero = heroSlots[GM.player.heroes.Count - 1].hero;
        }

        //Update prestige panel if we're on that page, reload everything
        if (GM.player.IsUnlocked(Unlocks.prestige))
            GM.presitgeMgr.ChangeHero();

        RefreshCurrentPanel(true);
    }

    /// <summary>
    /// Rejects a blank name, or any name an employed hero already has, with a popup and no change.
    /// The comparison is exact and case-sensitive and includes selectedHero itself, so re-entering
    /// the hero's current name counts as a duplicate. On success, the text object found as "Hero
    /// Name" is updated directly.
    /// </summary>
    public void ChangeHeroName()
    {
        if (heroNameTextInput.text == "")
        {
            GM.PopUpBox("Blank Name Entered", 
                RandGen.GetRejection() + " You have to enter something, dingus!",
                3
                , Feature.none, "Icons/UI/exclamation");
            return;
        }
        else
        {
            //Make sure name isn't already taken
            bool duplicateName = false;
            foreach(Hero tstHero in GM.player.heroes)
            {
                if (tstHero.name == heroNameTextInput.text)
                    duplicateName = true;
            }

            if(duplicateName)
            {
                GM.PopUpBox("Duplicate Name Entered",
                    RandGen.GetRejection() + " You already have a hero with that name!",
                    3
                    , Feature.none, "Icons/UI/exclamation");
                return;
            }

            selectedHero.name = heroNameTextInput.text;
            GameObject.Find("Hero Name").GetComponent<TextMeshProUGUI>().text = selectedHero.name;
        }
    }

    /// <summary>
    /// Hides the open tab if there is one, then the details container, and clears selectedHero and
    /// currentPanel. The next SwitchHeroDetailsPanel then sees no old tab and reopens heroDetails.
    /// instant is passed to TabSwitcher for both panels.
    /// </summary>
    public void CloseHeroDetails(bool instant = false)
    {
        //We might not have activated a panel as we're supposed to, so don't close a nonexistant panel
        if (currentPanel != null)
            GM.TabSwitcher(currentPanel, false, instant);

        GM.TabSwitcher(heroDetails, false, instant);

        //Set nulls
        selectedHero = null;
        currentPanel = null;
    }

    /// <summary>
    /// Shows the GM.derpMgr page that matches currentPanel. Overview and skills both map to the
    /// stats page, while the customize tab or no open tab fall through to the basics page.
    /// </summary>
    public void DirectDerp()
    {
        if (currentPanel == overviewPanel)
            GM.derpMgr.ShowDerp(GM.derpMgr.heroStatsPage);
        else if (currentPanel == activityPanel)
            GM.derpMgr.ShowDerp(GM.derpMgr.heroActivityPage);
        else if (currentPanel == classPanel)
            GM.derpMgr.ShowDerp(GM.derpMgr.heroClassPage);
        else if (currentPanel == skillsPanel)
            GM.derpMgr.ShowDerp(GM.derpMgr.heroStatsPage);
        else if (currentPanel == talentsPanel)
            GM.derpMgr.ShowDerp(GM.derpMgr.talentsPage);
        else if (currentPanel == equipmentPanel)
            GM.derpMgr.ShowDerp(GM.derpMgr.equipmentPage);
        else if (currentPanel == prestigePanel)
            GM.derpMgr.ShowDerp(GM.derpMgr.prestigePage);
        else
            GM.derpMgr.ShowDerp(GM.derpMgr.heroBasicsPage);
    }

    /// <summary>
    /// Shows one NPC button per unlocked NPC and recounts GM.overviewMgr.NPCsUnlocked. While the
    /// fortress feature is locked, every button is hidden and the count keeps its old value.
    /// Otherwise the count restarts at 0 and 31 fixed checks run in order, each owning the button
    /// at its position, so buttons past the 31st are never changed. The achievement check runs
    /// after the count has been rebuilt.
    /// </summary>
    public void DisplayNPCs()
    {
        //Don't show NPCs until the fortress is unlocked
        if (!GM.player.GetFeature(Feature.fortress).unlocked)
        {
            //clear out NPCs because they've reset
            for (int j = 0; j < NPCslots.Length; j++)
            {
                NPCslots[j].gameObject.SetActive(false);
            }
            return;
        }

        GM.overviewMgr.NPCsUnlocked = 0;
        int buttonIdx = 0;
        //Hide the button if we haven't got that one

        if(GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.brokeSofter).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.voteSlot).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.fortress.GetBuilding((int)BuildingNames.embassy).level > 0)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.cardinal).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.dreadPirateCove).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.apothecary).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.bazaar).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.banker).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        // This button depends on completing a secret map, not on a plot or feature flag.
        if (GM.player.maps.GetMap(MapType.secret, 12).IsComplete())
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.stuckDweller).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.slugRemeddy).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.freeFall).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.scienceExperiment).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.dungeonDiving).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.library).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.garden).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.computing).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.relics).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetFeature(Feature.dojo).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.allAsOne).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);


        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.infinityMachineResearch).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.deepHacking).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        } 
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.crazedCreator).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.GetPlotProgress((int)CustomEnums.PlotUnlockList.conquerYendor).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        // Always true here, because the method returns early while the fortress feature is locked,
        // so this button is shown whenever the list is shown.
        if (GM.player.GetFeature(Feature.fortress).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        // The last six buttons follow the fortress foremen's own unlocked flags.
        if (GM.player.fortress.GetForeman((int)BuildingForepersons.weaponSmith).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.fortress.GetForeman((int)BuildingForepersons.clericIncineriter).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.fortress.GetForeman((int)BuildingForepersons.trashBunny).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.fortress.GetForeman((int)BuildingForepersons.explotioner).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.fortress.GetForeman((int)BuildingForepersons.corpseHandler).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        if (GM.player.fortress.GetForeman((int)BuildingForepersons.robotJanitor).unlocked)
        {
            NPCslots[buttonIdx].gameObject.SetActive(true);
            GM.overviewMgr.NPCsUnlocked += 1;
        }
        else
            NPCslots[buttonIdx].gameObject.SetActive(false);

        buttonIdx++;
        GM.cheevMgr.CheckCheevProgress(500, 0);
    }

    //Cycle the hero swapping order for fun and profit
    public int FindHeroManagerSlotIndex(Hero hero)
    {
        // Linear scan by reference over all slots. It returns the first slot whose hero is the
        // same object, or 0 when none matches, which looks the same as a match in the first slot.
        int count = 0;
        foreach (HeroManagerSlot slot in heroSlots)
        {
            if (slot.hero == hero)
                return count;
            else
                count++;
        }
        return 0;
    }

    /// <summary>
    /// Sends selectedHero back to the hiring pool. The hero leaves the party of its current
    /// activity, returns its current book and leaves any dojo training, and then the tavern list
    /// and slots are refreshed. CloseHeroDetails must come last because it nulls selectedHero,
    /// which every earlier step uses. UpdateHeroDetails enables the fire button only for an idle,
    /// unlocked hero while at least two are employed.
    /// </summary>
    public void FireHero()
    {
        //Add hero to unemployed
        GM.player.availableHeroes.Add(selectedHero);

        //Remove hero from being employed
        GM.player.heroes.Remove(selectedHero);
        // The party is found from the hero's current activity, which must match the party that
        // actually holds the hero.
        GetParty(selectedHero.activity).RemovePartyMember(selectedHero, GM);
        selectedHero.CheckInCurrentBook(GM);
        TrainingItem trainingItem = GM.player.dojo.GetHeroTrainingItem(selectedHero.id);
        if (trainingItem != null)
            trainingItem.RemoveHero();

        GM.PopUpBox("Hero Fired", "You fired " + selectedHero.name + "!  They've gone back into the available pool for hiring if you change your mind.", 3, Feature.none, "Icons/UI/exclamation");

        //Replace all tavern heroes
        GM.tavern.UpdateHeroesAvailableForHirePanel();

        RepopulateHeroSlots();
        CloseHeroDetails();
    }

    public void GenerateNewHeroID()
    {
        // Replaces selectedHero's id with the value from CustomFunx.GetUniqueHeroID.
        selectedHero.id = CustomFunx.GetUniqueHeroID(GM.player);
    }

    public void GenerateRandomNewAvatar()
    {
        // Puts a random avatar from "Avatars/1" to "Avatars/200" into the preview image;
        // Random.Range with int arguments excludes the upper bound 201. ChangeAvatar later reads
        // the number back from the sprite name.
        GameObject tempAvatar = GameObject.Find("ChangeAvatarImage");
        Image newImg = tempAvatar.GetComponent<Image>();
        newImg.sprite = Resources.Load<Sprite>("Avatars/" + UnityEngine.Random.Range(1, 201));
    }

    //Determine the maximum party size for an activity
    public int GetMaxHeroesPerActivity(Activities activity)
    {
        //Any number of heroes can idle
        if (activity == Activities.idle)
            return 999;
        else if (activity == Activities.adventure || activity == Activities.waitingForTrial)
            return 5;
        else if (activity == Activities.dungeonDive)
        {
            // Dungeon diving recomputes the diver limit on each call before reading it, so the
            // result follows the latest upgrades.
            GM.player.dungeonDivers.CalculateMaxDivers(GM);
            return GM.dungeonDiverMgr.maxDivers;
        }
        else
        {
            // Every other activity shares one limit from the guild's second upgrade (index 1),
            // while CalculateMaxHeroes uses the first upgrade. Without a guild building, or before
            // that upgrade has a level, the limit is 1. Example: with that upgrade above level 0
            // and an effect amount of 3, up to 3 heroes can research at once.
            Building guildBuilding = GM.player.fortress.GetBuilding((int)BuildingNames.guild);
            if (guildBuilding == null)
                return 1;

            BuildingUpgrade guildUpgrade = guildBuilding.GetBuildingUpgrade(1);
            if (guildUpgrade.level > 0)
                return Convert.ToInt32(guildUpgrade.effectAmount);

            //All activities are initialized with the max hero 
            //party size of 1, but that assumes current guild level
            return 1;
        }
    }


    //Find the correct party based on a supplied activity
    public Party GetParty(Activities activity)
    {
        // The lookup has a side effect: asking for an activity with no party yet adds an empty
        // one. parties therefore grows to one entry per activity ever requested, and callers never
        // get null.
        Party party = parties.Find(party => party.activity == activity);

        //Create a new party if one doesn't exist
        if (party == null)
        {
            party = new Party(activity);
            parties.Add(party);
        }
        return party;
    }

    public void LockUnlockHero()
    {
        // UpdateHeroDetails refreshes the lock icon and the fire button, which is disabled for
        // locked heroes.
        selectedHero.locked = !selectedHero.locked;
        UpdateHeroDetails();
    }

    public void RandomHeroName()
    {
        // Draws a name, then redraws whenever it matches the hero being checked while walking the
        // hero list. The walk doesn't restart after a redraw, so a new name is compared only with
        // the heroes after the one it clashed with. ChangeHeroName still rejects a duplicate when
        // the name is submitted. The result only fills the input field.
        string item = RandGen.GetRandomName();

        foreach (Hero hero in GM.player.heroes)
        {
            if (item == hero.name)
                item = RandGen.GetRandomName();
        }

        heroNameTextInput.text = item;
    }

    /**
     * Recreate the adventure party and set the positions on the adventureUI
     */
    public void RebuildExploreHeroOrder()
    {
        //Empty the explore party
        Party party = GetParty(Activities.adventure);
        // The adventure party is emptied and refilled in GM.player.heroes order, so member order
        // follows the hero list after a swap. Every hero's battle slot is cleared first, and
        // PopulateHeroSlots then assigns slots afresh. AddPartyMember is called directly, so the
        // 5-hero limit isn't checked again here.
        party.heroes.Clear();
        foreach (Hero hero in GM.player.heroes)
        {
            hero.SetBattleSlot(null);
            if (hero.activity == Activities.adventure)
                party.AddPartyMember(hero, GM);
        }
        GM.exploreUI.PopulateHeroSlots();
    }

    /// <summary>
    /// Re-reads data for whichever tab is open. freshLoad marks a newly opened tab or a change of
    /// hero: equipment then reloads the inventory for the hero, and the class, talents and prestige
    /// tabs redraw only then, so long-tick refreshes leave those views alone. Overview, activity
    /// and customize are refreshed on every call. With no tab open, only the hero list is updated.
    /// </summary>
    public void RefreshCurrentPanel(bool freshLoad = false)
    {
        UpdateHeroDetailsHeader();
        if(currentPanel == null)
        {
            UpdateYourHeroesPanel();
            return;
        }
        else if(currentPanel == overviewPanel)
        {
            UpdateHeroDetails();
        }
        else if (currentPanel == activityPanel)
        {
            UpdateActivityPanel();
        }
        else if (currentPanel == equipmentPanel)
        {
            // The equipment list is updated on every refresh; the full ShowInventory reload for
            // the hero happens only on freshLoad.
            GM.inventoryUI.UpdateUI(ItemType.equipment);
            //Full reload for switching heroes
            if(freshLoad)
                GM.inventoryMgr.ShowInventory(selectedHero);
        }
        else if (currentPanel == classPanel)
        {
            //Only reload if the panel is loaded from scratch - don't reload while in this panel!
            if(freshLoad)
                classManager.UpdateClassGrid();
        }
        else if (currentPanel == skillsPanel)
        {
            // ActivateTab runs on every refresh, while closing skill details and rebuilding the
            // skill list happen only on freshLoad.
            GM.skillMgr.ActivateTab();
            if (freshLoad)
            {
                GM.skillMgr.CloseSkillDetails();
                GM.skillMgr.UpdateSkillsPanel();
            }
        }
        else if (currentPanel == talentsPanel)
        {
            //No have to check full, talents leak into before and after-battle
            if (freshLoad)
            {
                // Talent points are recalculated before the grid is drawn, so the available count
                // is current for this hero.
                selectedHero.CalcTalentPoints(GM); // only needed in case past-battle don't arrive before this (such as they are offscreen)
                talentManager.DisplayTalentGrid(freshLoad);
                talentManager.UnselectTalent();
            }
        }
        else if (currentPanel == prestigePanel)
        {
            if (freshLoad)
            {
                GM.presitgeMgr.ShowHeroPrestigeInfo();
            }
        }
        else if (currentPanel == customizePanel)
        {
            // Customize only reloads the sliders and the id here. The avatar preview and metrics
            // are built when the tab is opened.
            UpdateThresholdDisplay();
        }
    }

    //Rebuild the slot's ID to match its order
    public void RepopulateHeroSlots()
    {
        //Increment 
        int i = 0;
        
        //Update the used-heroSlots
        foreach (Hero hero in GM.player.heroes)
        {
            // Three passes over heroSlots. Slot i loads the i-th employed hero, slots from the
            // hero count up to maxHeroes are shown empty, and the rest are hidden. Example: 3
            // heroes, maxHeroes 5 and 8 slots give slots 0-2 filled, 3-4 empty and 5-7 hidden. If
            // there are more heroes than maxHeroes, the empty pass runs zero times. Both the hero
            // count and maxHeroes must fit within heroSlots.
            heroSlots[i].gameObject.SetActive(true);
            heroSlots[i].LoadHero(hero);

            //Hide the swap arrow at the end of the list
            if (i == GM.player.heroes.Count - 1)
            {
                // The last filled slot has no hero below it, and SwapHeroesInList exchanges a hero
                // with the next one.
                heroSlots[i].DisableSwapButton();
            }
            i++;
        }

        //Update the empty slots
        for (; i < maxHeroes; i++)
        {
            heroSlots[i].gameObject.SetActive(true);
            heroSlots[i].ClearSlot();
        }

        //Update unused heroSlots
        for (; i < heroSlots.Length; i++)
        {
            heroSlots[i].gameObject.SetActive(false);
        }
    }

    //This is more or less a wrapper for the naming convention we use
    public bool SetHeroActivity(Hero hero, Activities activity, bool overrideLimit = false)
    {
        //Setup hint
        Hint hint = GM.player.GetHint(98);
        // Tutorial hint 98 is shown on the first call, whatever the outcome of the change.
        if (hint.completed == false)
        {
            GM.GenHintBox(ArrowDir.upLeft, -532, 108, "Now click this button to go adventuring in overworld 2");
            hint.CompleteHint();
        }

        //Cant change activity while in a dungeon/tunnel/enchantment
        if(GM.adventureMgr.InMap() && GM.adventureMgr.curMap.mapType != MapType.overworld && !overrideLimit)
        {
            // Inside any map other than the overworld, no hero may join or leave adventuring
            // unless overrideLimit is set. Moves between other activities are still allowed there.
            if(hero.activity == Activities.adventure || activity == Activities.adventure)
            {
                GM.PopUpBox("Cannot Change Activity", "Heroes cannot join or leave the adventure party when the party is in a dungeon, tunnel, secret area, trial, or infinity portal!", 3, Feature.none, "Icons/UI/exclamation");
                return false;
            }
        }

        //Reset party and activity variables
        Party curParty = GetParty(hero.activity);
        // The old activity is kept because hero.activity is overwritten below, and the bonus
        // updates need both the old and new activity.
        Activities curActivity = hero.activity;
        Party destinationParty = GetParty(activity);

        //You can't add more heroes if you're at the maximum party size
        //But since resumption doesn't go through all the stuff
        //in SwitchParties, we need to check before.
        if (!overrideLimit && destinationParty.GetPartySize() >= GetMaxHeroesPerActivity(activity))
        {
            // Rejected with a popup and false; the hero keeps its party and activity.
            // overrideLimit skips both this size check and the map rule above.
            GM.PopUpBox("Activity Full", "That activity has the maximum number of allowed heroes already, choose another activity for this hero!", 3, Feature.none, "Icons/UI/exclamation");
            return false;
        }

        //Update parties
        curParty.RemovePartyMember(hero, GM);
        // Party membership moves before hero.activity changes. Each manager below runs when its
        // activity is either the old or the new one, so leaving an activity updates it as well.
        destinationParty.AddPartyMember(hero, GM);

        //Update activity var
        hero.activity = activity;


        //Update old + new activity icons for Explore activity, adjust order
        if (activity == Activities.adventure || curActivity == Activities.adventure)
        {
            GM.exploreUI.PopulateHeroSlots();
            GM.adventureMgr.SetFormationPositions();
        }

        // Apothecary pay is processed with the fixed arguments 3600f and true whenever a hero
        // joins or leaves it.
        if(activity == Activities.apothecary || curActivity == Activities.apothecary)
            GM.apothecaryMgr.ProcessHeroWorkerCreditPay(3600f, true);

        if(activity == Activities.blessing || curActivity == Activities.blessing)
            GM.blessingMgr.UpdateBonuses();

        if (activity == Activities.artifacts || curActivity == Activities.artifacts)
            GM.artifactMgr.UpdateBonuses();

        if (activity == Activities.expedition || curActivity == Activities.expedition)
            GM.expeditionMgr.UpdateBonuses();

        if (activity == Activities.research || curActivity == Activities.research)
            GM.researchMgr.UpdateBonuses();

        if (activity == Activities.build || curActivity == Activities.build)
            GM.fortressMgr.UpdateBonuses();

        if (activity == Activities.gather || curActivity == Activities.gather)
            GM.fortressMgr.UpdateBonuses();

        if (activity == Activities.forge || curActivity == Activities.forge)
            GM.blacksmithMgr.UpdateBonuses();

        if (activity == Activities.garden || curActivity == Activities.garden)
            GM.gardenMgr.UpdateBonuses();

        if (activity == Activities.computing || curActivity == Activities.computing)
            GM.computingMgr.UpdateBonuses();

        if (activity == Activities.relics || curActivity == Activities.relics)
            GM.relicMgr.UpdateBonuses();

        // Joining or leaving liaise grants 0.1f faction experience each time.
        if (activity== Activities.liaise || curActivity == Activities.liaise)
            GM.factionMgr.GainFactionExp(.1f);

        // Joining dungeon diving creates a dive instance for the hero, and leaving removes the one
        // GetHeroDiveInstance finds. Both cases repopulate the diver view.
        if (activity == Activities.dungeonDive)
        {
            GM.player.dungeonDivers.diveInstances.Add(new DiveInstance(hero, GM,1));
            GM.dungeonDiverMgr.PopulateInstance();
        }

        if(curActivity == Activities.dungeonDive)
        {
            DiveInstance diveI = GM.player.dungeonDivers.GetHeroDiveInstance(hero);
            GM.player.dungeonDivers.diveInstances.Remove(diveI);
            GM.dungeonDiverMgr.PopulateInstance();
        }

        //Since we just switched, update whatever is showing on the hero panel
        if (hero == selectedHero)
        {
            // Panels are refreshed only for the selected hero, because they all display
            // selectedHero.
            UpdateHeroDetails();
            UpdateYourHeroesPanel();
            UpdateActivityPanel();
        }
        return true;
    }

    /// <summary>
    /// Exchanges the heroes at lowHero and lowHero + 1, so lowHero must be at most the count minus
    /// 2. Slots and the adventure party are then rebuilt, so both follow the new order. Example:
    /// heroes [A, B, C] with lowHero 1 become [A, C, B].
    /// </summary>
    public void SwapHeroesInList(int lowHero)
    {
        Hero storedHero = GM.player.heroes[lowHero];
        Hero higherHero = GM.player.heroes[lowHero+1];

        GM.player.heroes[lowHero] = higherHero;
        GM.player.heroes[lowHero + 1] = storedHero;

        RepopulateHeroSlots();
        RebuildExploreHeroOrder();
    }

    /// <summary>
    /// Opens the tab named by whichPanel for selectedHero, which must be set; "class" and
    /// "activity" are ignored while locked. The grid position of the tab being left is saved first.
    /// Each case sets currentPanel and may show one tutorial hint, and if none did, a fallback hint
    /// chain runs. An unknown name leaves currentPanel unchanged. heroDetails opens only when no
    /// tab was open, then the new tab opens, the old one closes if different, and the tab is fully
    /// refreshed.
    /// </summary>
    public void SwitchHeroDetailsPanel(string whichPanel)
    {
        if (whichPanel == "class" && !GM.player.IsUnlocked(Unlocks.classes)) return;
        if (whichPanel == "activity" && !GM.player.IsUnlocked(Unlocks.activities)) return;

        Hint hint;
        // Remembers the tab being left, so it can be closed after the new one opens.
        CanvasGroup oldPanel = currentPanel;
        bool hintShown = false;
        //Save class-view if the hero ID has changed and no one
        //should have to look for half an hour to see whether their
        //view is different because their sprite is in a different position
        if (currentPanel == classPanel)
            classManager.SaveGridPos();
        else if (currentPanel == talentsPanel)
            talentManager.SaveGridPos();

        switch (whichPanel)
        {
            case "overview":
                currentPanel = overviewPanel;
                hint = GM.player.GetHint(6);
                if (hint.completed == false)
                {
                    // Hint 6 waits until hint 5 is done. Once hint 6 is done, the settings hint 91
                    // is shown instead, a single time.
                    if(GM.player.GetHint(5).completed)
                    {
                        GM.GenHintBox(ArrowDir.up, -153, 139, "Here you can see tons of info about your hero - for now click the Equipment tab");
                        hint.CompleteHint();
                        hintShown = true;
                    }                    
                }
                else
                {
                    Hint settingsHint = GM.player.GetHint(91);
                    if(settingsHint.completed == false)
                    {
                        GM.GenHintBox(ArrowDir.upRight, 360, 173, "The settings tab is where you can change your hero's name and avatar, and a few per hero settings");
                        settingsHint.CompleteHint();
                    }
                }
                // Also reached through RefreshCurrentPanel at the end, so the overview is drawn
                // twice on opening.
                UpdateHeroDetails();
                break;            
            case "activity":
                currentPanel = activityPanel;

                hint = GM.player.GetHint(113);

                if (!hint.completed && GM.player.GetHint(112).completed)
                {
                    GM.GenHintBox(ArrowDir.up, -373, -80, "Here are currently available activities - click this icon to have this hero join your other one in adventuring");
                    hint.CompleteHint();
                    hintShown = true;
                }
                break;
            case "equipment":
                currentPanel = equipmentPanel;

                hint = GM.player.GetHint(7);
                if (hint.completed == false && GM.player.GetHint(6).completed)
                {
                    GM.GenHintBox(ArrowDir.right, -55, 76, "Now click the Boxers once to compare them to what you are currently wearing, and a second time to equip them");
                    hint.CompleteHint();
                    hintShown = true;
                }
                // The relic slot hint doesn't set hintShown. It can appear together with the
                // equipment hint, which requires hint 6, and it doesn't block the fallback chain.
                if (GM.player.GetFeature(Feature.relics).unlocked)
                {
                    Hint tutHint = GM.player.GetHint(68578);
                    if(tutHint.completed == false)
                    {
                        GM.GenHintBox(ArrowDir.downLeft, 0f, -92, "Now that relics are unlocked, you have a new slot for a relic.  Click it to bring up a list of relics to equip.", "Click\nHere");
                        tutHint.CompleteHint();
                    }
                }
                break;
            case "class":
                currentPanel = classPanel;
                break;
            case "skills":
                currentPanel = skillsPanel;

                hint = GM.player.GetHint(39);
                // The skill manager is set up each time this tab opens, before the hint check.
                GM.skillMgr.SetupOnStartup();

                if (hint.completed == false)
                {
                    GM.GenHintBox(ArrowDir.upLeft, -371, -14, "This is the default skill.  Each class has its own default skill that is automatically equipped at class level 2.  You can click on any skill to see more details about it.", "Look\nHere", 114);
                    hint.CompleteHint();
                    hintShown = true;
                }
                break;
            case "talents":
                currentPanel = talentsPanel;

                hint = GM.player.GetHint(223);
                if (hint.completed == false)
                {
                    GM.GenHintBox(ArrowDir.none, 0, 0, "This is the talent panel.  You get talent points from hero, class, and skill levels.  Spend them here to improve your heroes.  Click a talent to see what it costs and upgrade it.", "Look\nHere");
                    hint.CompleteHint();
                    hintShown = true;
                }
                break;
            case "prestige":
                currentPanel = prestigePanel;
                // The prestige manager's window is activated before the tab itself is opened
                // below.
                GM.presitgeMgr.ActivateWindow();
                break;
            case "customize":
                currentPanel = customizePanel;
                //Show debug panel or not
                if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
                    heroDebugPanel.gameObject.SetActive(true);
                else
                    heroDebugPanel.gameObject.SetActive(false);

                // Each opening of customize draws a new random preview avatar and rebuilds the
                // metrics text. It also shows how long ago the hero was hired, with heroAge
                // formatted by FormatTime_D_H_M_S.
                GenerateRandomNewAvatar();
                UpdateHeroMetrics();
                string age = DisplayConversions.FormatTime_D_H_M_S(selectedHero.heroAge, 2);
                hiredText.text = "Hired " + age + " ago";
                break;
            default:
                break;
        }

        // Fallback hints: hint 112 once hint 110 is done; otherwise, after 112 is done and skills
        // are unlocked, hint 38.
        if(!hintShown)
        {
            hint = GM.player.GetHint(112);
            if(hint.completed == false)
            {
                if (GM.player.GetHint(110).completed)
                {
                    GM.GenHintBox(ArrowDir.up, -316, 140, "Now click the activity button to see what activities are available for this hero", "Click\nHere");
                    hint.CompleteHint();
                }
            }
            else if(GM.player.IsUnlocked(Unlocks.skills))
            {
                hint = GM.player.GetHint(38);
                if(hint.completed == false)
                {
                    GM.GenHintBox(ArrowDir.up, 170, 141, "Now that you have access to skills, click the 'Skills' button to see your hero's skills", "Click\nHere");
                    hint.CompleteHint();
                }
            }
        }


        // The talents button flashes when more than 100 points are unspent, unless talents is the
        // tab being opened. The restless alert in Update uses 100 or more.
        if (currentPanel != talentsPanel && selectedHero.talentPointsEarned - selectedHero.talentPointsUsed > 100)
            talentsButton.GetComponent<MenuButton>().Alert(3f);

        // currentPanel is null here only when an unknown name arrived while no tab was open.
        if (currentPanel == null)
            return;
  
        //This is for the first run, when no panel is currently open
        if (oldPanel == null)
            GM.TabSwitcher(heroDetails, true);

        GM.TabSwitcher(currentPanel, true);

        //Make sure we're not deactivating what we just activated
        if (oldPanel != currentPanel)
            GM.TabSwitcher(oldPanel, false);

        //Perform function to refresh panel data
        RefreshCurrentPanel(true); // true- was false on skills panel, but we need it to initialize clicking skills
    }

    //External wrappers for others
    public void SwitchToPrestigeHeroesPanel()
    {
        // The heroes tab is activated before the prestige tab is opened in it, and the call goes
        // through GM.heroMgr.
        GM.ChangeTabs(GM.heroesGroup);
        GM.heroMgr.SwitchHeroDetailsPanel("prestige");
    }

    //Update Hero Activity Panel
    public void UpdateActivityPanel()
    {
        // Fills boxes in the order of the selected hero's activity progress, skipping locked
        // activities, and hides the rest. Example: 7 unlocked activities and 20 boxes give boxes
        // 0-6 loaded and 7-19 hidden. There must be at least as many boxes as unlocked activities.
        int pos = 0;

        foreach (Activity activity in GM.heroMgr.selectedHero.activityProgress)
        {
            if (activity.IsActivityUnlocked(GM))
            {
                activityBoxes[pos].gameObject.SetActive(true);
                activityBoxes[pos].LoadActivity(activity, GM);
                pos++;
            }
        }

        //Hide the activity if not completed
        for (; pos < activityBoxes.Length; pos++)
        {
            activityBoxes[pos].gameObject.SetActive(false);
        }

        //Alert the player as to which activity they're currently doing
        foreach (ActivityBox box in activityBoxes)
        {
            // Stops at the first box never loaded with an activity. Boxes hidden above but loaded
            // earlier still hold their old activity and are marked as well.
            if (box.activity == null) break;

            if (box.activity.activity == GM.heroMgr.selectedHero.activity)
            {
                box.ShowAsCurrentActivity();
            }
            else
            {
                box.SetAsNotCurrentActivity();
            }
        }

        // The tooltip mentions the dungeon diving limit only after that feature unlocks.
        if(GM.player.GetFeature(Feature.dungeonDiving).unlocked)
            GM.tooltipPopup.tooltips["MaxHeroesPerActivityTip"] = "With a few exceptions noted below, this is the maximum number of heroes that can be assigned to each activity.\n\nAdventuring is always limited to 5 heroes\nIdling has no limit\nDungeon Diving is currently limited to " + GM.dungeonDiverMgr.maxDivers;
        else
            GM.tooltipPopup.tooltips["MaxHeroesPerActivityTip"] = "With a few exceptions noted below, this is the maximum number of heroes that can be assigned to each activity.\n\nAdventuring is always limited to 5 heroes\nIdling has no limit";
        // Expedition falls into the shared guild-limit branch of GetMaxHeroesPerActivity, so its
        // limit stands for every ordinary activity.
        heroesPerActivityText.text = GetMaxHeroesPerActivity(Activities.expedition).ToString();
    }

    public void UpdateAllHeroStats()
    {
        // Player-wide modifiers are refreshed before each hero recomputes its modified stats.
        GM.player.UpdateStatModifiers(GM);

        foreach (Hero hero in GM.player.heroes)
        {
            hero.UpdateModifiedStats(GM);
        }
    }

    /// <summary>
    /// Redraws the overview tab for selectedHero: lock and fire button state, activity, idle and
    /// class passives, class progress, death state, HP and activity bars, base and final stats, and
    /// element and status resistances. It returns without changes when no hero is selected, the
    /// hero's level is 0, or no heroes are employed.
    /// </summary>
    public void UpdateHeroDetails()
    {
        //This sometimes we have to pass a 0 so we ignore it/else it wants to throw an error
        if (selectedHero == null || selectedHero.level == 0)
            return;

        if (GM.player.heroes.Count == 0)
            return;

        //Set toggle locked button
        if (GM.player.heroes.Count < 2 || selectedHero.activity != Activities.idle || selectedHero.locked)
        {
            // Firing needs at least two employed heroes and an idle, unlocked selected hero, so
            // the last hero can never be fired.
            fireButton.interactable = false;
        }
        else
        {
            fireButton.interactable = true;
        }

        if (selectedHero.locked)
        {
            lockedImage.sprite = lockedIcon;
        }
        else
        {
            lockedImage.sprite = unlockedIcon;

        }

        //Hero's Activity
        Sprite actSprite = Resources.Load<Sprite>("Icons/Activities/" + selectedHero.activity.ToString());
        string tooltip;
        // A hero waiting for a trial gets fixed tooltip text instead of its activity progress
        // tooltip.
        if (selectedHero.activity == Activities.waitingForTrial)
        {
            tooltip = "Waiting for Trail Completion";           
        }
        else
            tooltip = selectedHero.GetActivityProgress(selectedHero.activity).ShowTooltip(true);
        heroActivity.sprite = actSprite;
        // GM.tooltipPopup.tooltips is keyed by the UI object's name here and throughout this
        // class.
        GM.tooltipPopup.tooltips[heroActivity.name] = tooltip;

        //Hero gets IDLE passive
        curHeroPassive.sprite = Resources.Load<Sprite>("Icons/Passives/" + selectedHero.passiveAbility.passiveType.ToString());
        GM.tooltipPopup.tooltips[curHeroPassive.name] = selectedHero.passiveAbility.GenerateTooltipDisplayString();

        //Hero's Class
        heroClass.sprite = Resources.Load<Sprite>("Icons/Classes/" + selectedHero.currentClass.id);
        string text = "The hero's current class - Click to change\n\n";
        // Below the class level cap the tooltip shows experience to the next level; at the cap it
        // explains how to raise the cap.
        if (selectedHero.currentClass.level < classManager.GetMaxClassLevel())
        {
            text += "Class XP to next level: " + selectedHero.currentClass.ExpUntilNextLevel(selectedHero.heroRarity, GM).ToString("n0");
        }
        else
        {
            text += "This class has reached the class level cap.  Upgrade the Training Hall to increase the cap";
        }
        GM.tooltipPopup.tooltips[heroClass.name] = DisplayConversions.FormatStandardTooltip(selectedHero.currentClassData.className, text);

        //Hero gets CLASS passives
        int i = 0;

        // Passive i maps to curClassPassive[i] and to the icon
        // "Icons/Classes/Passives/<classId>_<i>". Unlocked passives named "TBD" show the question
        // mark, and passives above the current class level show the lock and their level
        // requirement.
        foreach (ClassPassive passive in selectedHero.currentClassData.passives)
        {
            if (selectedHero.currentClass.level >= passive.levelReq)
            {
                if (passive.name == "TBD")
                {
                    curClassPassive[i].sprite = questionMark;
                }
                else
                {
                    curClassPassive[i].sprite = Resources.Load<Sprite>("Icons/Classes/Passives/" + selectedHero.currentClassData.id + "_" + i);
                }

                GM.tooltipPopup.tooltips[curClassPassive[i].name] = passive.GetPassiveDesc(selectedHero.currentClass, selectedHero, 1);
            }
            else
            {
                curClassPassive[i].sprite = lockedIcon;
                GM.tooltipPopup.tooltips[curClassPassive[i].name] = "<smallcaps>Locked</smallcaps>\nUnlocks at class level " + passive.levelReq;
            }
            i++;
        }

        CustomFunx.SetExpBar(classProgressBar,
            selectedHero.currentClass.expLast,
            selectedHero.currentClass.expNext,
            selectedHero.currentClass.GetExp(selectedHero.heroRarity, GM));
        classLevelText.text = selectedHero.currentClass.level.ToString("n0");

        // Dead heroes can't open the activity or class pickers; both buttons stay disabled until
        // the hero is resurrected.
        if (selectedHero.status == CombatStatus.dead)
        {
            detailsDeadImage.enabled = true;
            heroActivity.GetComponent<Button>().interactable = false;
            heroClassFrame.GetComponent<Button>().interactable = false;
        }
        else
        {
            detailsDeadImage.enabled = false;
            heroActivity.GetComponent<Button>().interactable = true;
            heroClassFrame.GetComponent<Button>().interactable = true;
        }

        //Death Tooltips and clocks
        rezCountText.text = selectedHero.deathCount.ToString();
        // Shows the interval between death-count decrements, using the value returned by
        // ResetRezClock called with true.
        rezTimeText.text = "Decrements Every " + DisplayConversions.FormatTime_D_H_M_S(selectedHero.ResetRezClock(GM, true), 2);

        // The HP bar uses the stat's current percentage, and the text shows the amount left over
        // the calculated maximum.
        Stat healthStat = selectedHero.GetStat(Stats.maxHP);
        heroHPBar.value = healthStat.CurrentPercentage();
        hpBarText.text = healthStat.amountLeft.ToString("n0") + " / "
            + healthStat.calculatedValue.ToString("n0");

        float percentFinished;
        percentFinished = CustomFunx.PercentToNextLevel(
            selectedHero.currentClass.expLast,
            selectedHero.currentClass.expNext,
            selectedHero.currentClass.GetExp(selectedHero.heroRarity, GM));
        classXPBar.value = percentFinished;

        // If the current activity has no progress entry, the tab shows level 0 and an empty bar.
        Activity activity = selectedHero.GetActivityProgress(selectedHero.activity);
        if (activity == null)
        {
            activityXPBar.value = 0;
            activityLevelText.text = "0";
        }
        else
        {
            activityXPBar.value = CustomFunx.PercentToNextLevel(
                    activity.expLast,
                    activity.expNext,
                    activity.exp);
            activityLevelText.text = activity.level.ToString("n0");
        }

        #region Update Hero Stats

        Stat stat;
        
        // Each stat shows its base after prestige upgrades with one decimal ("n1") and its final
        // calculated value as a whole number ("n0"); a base of 12.34 shows as 12.3.
        stat = selectedHero.GetStat(Stats.strength);
        heroBaseAttText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.strength).ToString("n1");
        heroAttText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.toughness);
        float baseDef = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.toughness);
        heroBaseDefText.text = baseDef.ToString("n1");
        heroDefText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.spirit);
        heroBaseMdefText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.spirit).ToString("n1");
        heroMdefText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.intelligence);
        heroBaseIntelText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.intelligence).ToString("n1");
        heroIntelText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.agility);
        heroBaseAgiText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.agility).ToString("n1");
        heroAgiText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.perception);
        heroBasePerText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.perception).ToString("n1");
        heroPerText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.luck);
        heroBaseLuckText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.luck).ToString("n1");
        heroLuckText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.aptitude);
        heroBaseAptText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.aptitude).ToString("n1");
        heroAptText.text = stat.calculatedValue.ToString("n0");

        stat = selectedHero.GetStat(Stats.mulletude);
        heroBaseMulText.text = stat.GetAfterPrestigeBase(selectedHero, PrestigeUpgradeType.mulletude).ToString("n1");
        heroMulText.text = stat.calculatedValue.ToString("n0");

        // elementValues must hold ten entries in this order: air, awesome, earth, fire, holy,
        // lightning, pizza, stupid, void, water.
        elementValues[0].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.air).GetEffectiveValue());
        elementValues[1].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.awesome).GetEffectiveValue());
        elementValues[2].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.earth).GetEffectiveValue());
        elementValues[3].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.fire).GetEffectiveValue());
        elementValues[4].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.holy).GetEffectiveValue());
        elementValues[5].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.lightning).GetEffectiveValue());
        elementValues[6].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.pizza).GetEffectiveValue());
        elementValues[7].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.stupid).GetEffectiveValue());
        elementValues[8].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.@void).GetEffectiveValue());
        elementValues[9].text = DisplayConversions.FormatResistanceValue(selectedHero.GetElementalAffinity(Element.water).GetEffectiveValue());

        // statusValues needs 17 entries in the order below, each formatted by
        // DisplayConversions.Xmult with 2.
        statusValues[0].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.berzerk, GM), 2);
        statusValues[1].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.bleed, GM), 2);
        statusValues[2].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.blind, GM), 2);
        statusValues[3].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.burn, GM), 2);
        statusValues[4].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.confused, GM), 2);
        statusValues[5].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.dazed, GM), 2);        
        statusValues[6].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.fear, GM), 2);
        statusValues[7].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.frozen, GM), 2);
        statusValues[8].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.inept, GM), 2);
        statusValues[9].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.jinxed, GM), 2);
        statusValues[10].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.poison, GM), 2);
        statusValues[11].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.seal, GM), 2);
        statusValues[12].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.sleep, GM), 2);
        statusValues[13].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.slow, GM), 2);
        statusValues[14].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.stoned, GM), 2);
        statusValues[15].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.stupidified, GM), 2);
        statusValues[16].text = DisplayConversions.Xmult(selectedHero.CalcStatusResistance(StatusEffects.unbalanced, GM), 2);
        #endregion
    }

    /// <summary>
    /// Redraws the part of the details view shared by all tabs: tab button visibility, name,
    /// rarity, avatar, activity and class icons with tooltips, and hero level with the experience
    /// bar. Does nothing when no hero is selected.
    /// </summary>
    public void UpdateHeroDetailsHeader()
    {
        if (selectedHero == null) return;

        //TAB ACCESS
        if (GM.player.IsUnlocked(Unlocks.activities))
            CustomFunx.ShowObject(activityButton.gameObject, 0, false);
        else
            CustomFunx.HideObject(activityButton.gameObject, 0, false);

        if (GM.player.IsUnlocked(Unlocks.equipment))
            CustomFunx.ShowObject(equipmentButton.gameObject, 0, false);
        else
            CustomFunx.HideObject(equipmentButton.gameObject, 0, false);

        if (GM.player.IsUnlocked(Unlocks.classes))
            CustomFunx.ShowObject(classButton.gameObject, 0, false);
        else
            CustomFunx.HideObject(classButton.gameObject, 0, false);

        if (GM.player.IsUnlocked(Unlocks.skills))
            CustomFunx.ShowObject(skillsButton.gameObject, 0, false);
        else
            CustomFunx.HideObject(skillsButton.gameObject, 0, false);

        if (!GM.player.IsUnlocked(Unlocks.talents))
            CustomFunx.HideObject(talentsButton.gameObject, 0, false);
        else
            CustomFunx.ShowObject(talentsButton.gameObject, 0, false);

        if (!GM.player.IsUnlocked(Unlocks.prestige))
            CustomFunx.HideObject(prestigeButton.gameObject, 0, false);
        else
            CustomFunx.ShowObject(prestigeButton.gameObject, 0, false);

        //Rarity
        heroNameText.text = selectedHero.name;
        heroRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + selectedHero.heroRarity);
        GM.tooltipPopup.tooltips[heroRarity.name] = "This hero is " + selectedHero.heroRarity +
            ".  Higher rarity heroes gain more stats per level, but also level more slowly.  This can be increased via remulletation once you unlock it!";

        heroImage.sprite = Resources.Load<Sprite>("Avatars/" + selectedHero.avatar);

        string tooltip;
        if (selectedHero.activity == Activities.waitingForTrial)
            tooltip = "Waiting for trial";
        else
            tooltip = selectedHero.GetActivityProgress(selectedHero.activity).ShowTooltip(true);
        GM.tooltipPopup.tooltips[activityHeaderImage.name] = tooltip;
        activityHeaderImage.sprite =
            Resources.Load<Sprite>("Icons/Activities/" + selectedHero.activity.ToString());


        classHeaderImage.sprite =
            Resources.Load<Sprite>("Icons/Classes/" + selectedHero.currentClass.id);
        GM.tooltipPopup.tooltips[classHeaderImage.name] = "<b><smallcaps>" + selectedHero.currentClassData.className + "</smallcaps></b>\n(The hero's current class.)\nClick to change";

        //Update hero level and expbar
        heroLevelText.text = selectedHero.level.ToString();

        // The bar text shows progress within the current level, not total experience. Example:
        // expLast 100, expNext 300 and exp 250 give 150 of 200.
        double baseExp = selectedHero.expNext - selectedHero.expLast;
        double expDivide = selectedHero.exp - selectedHero.expLast;
        float percentFinished = CustomFunx.PercentToNextLevel(selectedHero.expLast, selectedHero.expNext, selectedHero.exp);
        heroExpBar.value = percentFinished;
        heroExpBarText.text = DisplayConversions.Display_KMBT(expDivide) + " / " 
            + DisplayConversions.Display_KMBT(baseExp);
    }

    public void UpdateHeroMetrics()
    {
        // Builds the multi-line metric list for the customize tab, one line per metric.
        StringBuilder sb = new StringBuilder();
        sb.Append(selectedHero.GetTotalClassLevels().ToString("n0")).AppendLine(" total class levels");
        sb.Append(selectedHero.GetTotalActivityLevels(Activities.waitingForTrial).ToString("n0")).AppendLine(" gained activity levels");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.kills).ToString("n0")).AppendLine(" enemies killed");
        sb.Append(DisplayConversions.Display_KMBT(selectedHero.metrics.GetMetricValue(MetricType.damageDealt))).AppendLine(" damage dealt");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.critsLanded).ToString("n0")).AppendLine(" critical hits landed");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.critsTaken).ToString("n0")).AppendLine(" critical hits received");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.skillUsed).ToString("n0")).AppendLine(" skills used");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.deaths).ToString("n0")).AppendLine(" deaths");
        sb.Append(DisplayConversions.Display_KMBT(selectedHero.metrics.GetMetricValue(MetricType.damageTaken))).AppendLine(" damage received");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.misses).ToString("n0")).AppendLine(" attacks missed");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.dodges).ToString("n0")).AppendLine(" attacks dodged");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.heroDeflects).ToString("n0")).AppendLine(" incoming attacks deflected");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.enemyDeflects).ToString("n0")).AppendLine(" outgoing attacks deflected");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.itemsUsed).ToString("n0")).AppendLine(" items used");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.statusEffectsGiven).ToString("n0")).AppendLine(" status effects applied");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.statusEffectsHad).ToString("n0")).AppendLine(" status effects received");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.buffsGiven).ToString("n0")).AppendLine(" buffs applied");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.buffsHad).ToString("n0")).AppendLine(" buffs received");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.heroCanxed).ToString("n0")).AppendLine(" actions canxed");
        sb.Append(selectedHero.metrics.GetMetricValue(MetricType.enemyCanxed).ToString("n0")).AppendLine(" enemy actions canxed");

        int timesPrestiged = Convert.ToInt32(selectedHero.metrics.GetMetricValue(MetricType.timesPrestiged));
        // Prestige lines appear only after at least one prestige. The total adds the four stored
        // level counts: 50 hero, 120 class, 300 activity and 30 skill levels give 500.
        if(timesPrestiged > 0)
        {
            sb.Append(timesPrestiged.ToString("n0")).AppendLine(" remulletations");
            sb.Append(selectedHero.metrics.GetMetricValue(MetricType.trialAttempts).ToString("n0")).AppendLine(" trials attempted");

            double storedHLevels = GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedLevels);
            double storedClassLevels = GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedClassLevels);
            double storedActLevels = GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedActivityLevels);
            double storedSkillLevels = GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedSkillLevels);
            double totalReset = storedHLevels + storedClassLevels + storedActLevels + storedSkillLevels;

            sb.Append(DisplayConversions.Display_KMBT(storedHLevels)).AppendLine(" hero levels reset");
            sb.Append(DisplayConversions.Display_KMBT(storedClassLevels)).AppendLine(" class levels reset");
            sb.Append(DisplayConversions.Display_KMBT(storedActLevels)).AppendLine(" activity levels reset");
            sb.Append(DisplayConversions.Display_KMBT(storedSkillLevels)).AppendLine(" skill levels reset");
            sb.Append(DisplayConversions.Display_KMBT(totalReset)).AppendLine(" total levels reset");

            sb.Append(DisplayConversions.Display_KMBT(selectedHero.metrics.GetMetricValue(MetricType.allTimePrestigePoints))).AppendLine(" prestige points earned");
        }




        heroDetailsStatsText.text = sb.ToString();
    }

    /// <summary>
    /// SetValueWithoutNotify loads the hero's values into the sliders without invoking their
    /// onValueChanged listeners, so opening the tab doesn't write values back to any hero. The
    /// labels then show each value times 100 as a percentage.
    /// </summary>
    public void UpdateThresholdDisplay()
    {
        HPThresholdSlider.SetValueWithoutNotify(selectedHero.healThreshold);
        skillVsItemSlider.SetValueWithoutNotify(selectedHero.skillVsItemSetting);
        HPThresholdText.text = (HPThresholdSlider.value * 100).ToString("n0") + "%";
        skillItemText.text = (skillVsItemSlider.value * 100).ToString("n0") + "%";
        heroIdText.text = "Hero ID: " + selectedHero.id;
    }

    public void UpdateYourHeroesPanel()
    {
        // Refreshes slots that hold a hero and clears the rest. heroId stays 1, so empty slots are
        // cleared whenever maxHeroes is at least 1. Unlike RepopulateHeroSlots, this doesn't
        // change which slots are visible or which hero each one holds.
        int heroId = 1;

        //Update the used-heroSlots
        foreach (HeroManagerSlot slot in heroSlots)
        {
            if (slot.hero != null)
                slot.UpdateHero();
            else if (heroId <= maxHeroes)
                slot.ClearSlot();

        }
    }


    #region awful jank - used to be in the hero details panel

    /* Test Methods */
    public void GainLevel()
    {
        // Debug: setting exp to expNext and then adding a tiny amount pushes the hero just over
        // the threshold, so it gains one level.
        selectedHero.exp = selectedHero.expNext;
        selectedHero.GainExp(.0001, GM, true);
    }

    public void GainClassLevel()
    {
        // Debug: GainDebugLevel with the hero's rarity, followed by a class experience gain of 1
        // with true.
        selectedHero.currentClass.GainDebugLevel(selectedHero.heroRarity);
        selectedHero.currentClass.GainClassExp(1, selectedHero, GM, true);
    }

    public void GainActivityLevel()
    {
        // Debug: the same approach for the hero's current activity, which must have a progress
        // entry.
        Activity target = selectedHero.GetActivityProgress(selectedHero.activity);
        target.exp = target.expNext;
        target.GainExp(1.00D, GM, selectedHero);
    }
    #endregion

}
