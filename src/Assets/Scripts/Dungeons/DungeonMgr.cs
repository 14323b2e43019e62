/*
 * Runs the in-dungeon exploration screen for dungeon, tunnel and trial maps. It draws the current
 * floor of a run onto a fixed 15-by-15 grid of map cells, moves the party from room to room, and
 * reacts when each step ends. A step starts in Move, which updates the run's position and begins a
 * one-cell slide of the map. Update then drives MoveMap each frame until the slide ends; at that
 * point time passes for the heroes, the room's event, a random encounter or the stairs prompt
 * comes up, and CheckForDungeonCompletion tests the run's goals. Directions are bit codes shared
 * with room doors (1 north, 2 east, 4 south, 8 west). Per-run state lives in currentDungeon, which
 * InitializeNewDungeon creates and ExitDungeon nulls together with the adventure manager's current
 * map, and clearing that map stops the per-frame work.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class DungeonMgr : MonoBehaviour
{
    /// <summary>
    /// Seconds of fixed-step time that FixedUpdate gathers in dungeonTickTime before pushing the
    /// whole amount into the duration metrics.
    /// </summary>
    [Header("Time variables")]
    private readonly float dungeonTickPeriod = 1f;

    /// <summary>
    /// Accumulator for the tick above; FixedUpdate sets it back to zero after each push.
    /// </summary>
    public float dungeonTickTime;

    /// <summary>
    /// Seconds, scaled by game speed, until Update confirms the pending event choice by itself.
    /// Update only counts it down while auto-explore is off, and a value of zero or less means no
    /// countdown is running.
    /// </summary>
    public float autoContinueTimer = 0f;

    /// <summary>
    /// Cached result of CalculateEnemyChance. UpdateEnemyChance refreshes it, and TriggerEvent
    /// refreshes it again right before rolling for an encounter.
    /// </summary>
    private double enemyChance;

    /// <summary>
    /// Looked up per run by InitializeNewDungeon. When it is purchased, Update feeds MoveMap twice
    /// the elapsed time, so each step's slide finishes in half the time.
    /// </summary>
    public Purchase doubleSpeedPurch;

    public GameManager GM;

    /// <summary>
    /// Map definition holding the requirements and type; it stays set after ExitDungeon, unlike
    /// currentDungeon.
    /// </summary>
    public Map dungeon;
    /// <summary>
    /// Per-run state: position, floors, tickets and bonuses. It is null outside a run, and most
    /// methods here read it without checking.
    /// </summary>
    public NewDungeon currentDungeon;

    public DungeonRoom currentRoom;
    /// <summary>
    /// The room the party last left. AdvanceRoom and the automation avoid going back to it, and
    /// RetreatToPreviousRoom walks back into it.
    /// </summary>
    public DungeonRoom previousRoom;

    /// <summary>
    /// Cells of the scrolling map, indexed [x, y], with y growing northward because a north move
    /// adds one to y. Start fills this array and LayOutDungeonTiles redraws it for the current
    /// floor only.
    /// </summary>
    private readonly DungeonMapCell[,] mapGrid = new DungeonMapCell[15, 15];
    /// <summary>
    /// Same layout as mapGrid but for the big map window. It is redrawn by LayOutBigMapTiles and
    /// refreshed by UpdateBigMapTiles.
    /// </summary>
    private readonly DungeonMapCell[,] bigMapGrid = new DungeonMapCell[15, 15];

    public TextMeshProUGUI mapHeaderText;

    public Transform confirmationPanel;

    // Dungeon Map Box
    [Header("Dungeon Map Box")]
    public Button northButton;
    public Button eastButton;
    public Button southButton;
    public Button westButton;

    public ScrollRect mapScrollView;
    public RectTransform mapContent;
    public Transform scrollingMapGridContainer;
    public Image dungeonBackground;
    public Image bigDungeonBackground;

    /// <summary>
    /// The mapGrid cell under the party. Move steps it one slot in the move's direction, so it has
    /// to stay lined up with currentRoom through LayOutDungeonTiles or SetNewRoom.
    /// </summary>
    [NonSerialized] public DungeonMapCell currentCell;
    public DungeonAnimation heroAnimation;
    public Fade coverFade;
    public TextMeshProUGUI coordsText;

    public Transform bossLocationBox;
    public TextMeshProUGUI bossLocationText;

    public TextMeshProUGUI randomEncounterText;
    public TMP_Text randomChanceText;

    //big map window
    [Header("Big Map Window")]
    public Transform bigMapGridContainer;
    public Transform bigMapPanel;
    public TMP_Text bigMapCoordsText;
    public Transform bigMapBossLocationBox;
    public TMP_Text bigMaprandomEncounterText;
    public TMP_Text bigMapRandomChanceText;

    public Transform bigMapDetailsBox;
    public TMP_Text dimensionsDungeonText;
    public TMP_Text floorsDungeonText;
    public TMP_Text tilesDungeonText;
    public TMP_Text explorationDungeonText;
    public TMP_Text killsDungeonText;
    public TMP_Text bossKillDungeonText;

    public Image bigMapExploredCheckImage;
    public TMP_Text bigMapExploredText;
    public Image bigMapKillsCheckImage;
    public TMP_Text bigMapKillsText;
    public Image bigMapBossCheckImage;
    public TMP_Text bigMapBossDeadText;
    public Image bigMapCollectCheckImage;
    public TMP_Text bigMapCollectText;
    /// <summary>
    /// While true, Move refreshes the big map after every step so the window stays current.
    /// </summary>
    private bool bigMapOpen = false;

    // Event Box
    [Header("Event Box")]
    public DungeonEvent currentEvent;

    //these two are common to several different types of events, like dungeon start, currently don't have their own boxes
    public Transform heroImageBox;
    public Image heroImage;

    //the one actual image box for events
    public Image eventImage;

    //item labels and items
    public TextMeshProUGUI eventSlot1Label;
    public InventorySlot eventItemSlot1;
    public CostBoxSimple eventCostSlot;

    public TextMeshProUGUI eventSlot2Label;
    public InventorySlot eventItemSlot2;

    //common to nearly all events
    public TextMeshProUGUI eventDesc;
    public Image successImage;
    public Image failImage;
    public Image[] eventChoiceImage;
    public Image[] eventChoiceRiskImage;
    public TextMeshProUGUI[] eventChoiceText;
    public TextMeshProUGUI[] choiceStatModText;
    public Transform eventChoiceBox;
    public Button[] eventChoiceButton;
    public Slider eventProgressBar;

    public Button confirmButton;

    public TMP_Text autoContinueText;

    public Transform eventMetricsBox;
    public TMP_Text eventMetricsFlatText;
    public TMP_Text eventMetricsPercentText;

    // automate stuff
    private float automationTimeLeft = 2.5f;
    [Header("Automation Box")]
    [SerializeField]
    private Transform automationBox;
    [SerializeField]
    private Toggle autoExploreToggle;
    public Toggle autoExitToggle;
    [SerializeField]
    private Transform automationTimerBox;
    [SerializeField]
    private TMP_Text automationTimerText;

    // ticket box stuff
    [Header("Ticket Box Stuff")]
    public Transform spendTicektBox;
    public Button revealBossButton;
    public Button revealFloorButton;
    public Button randomEncountersButton;
    public Button enemyPowerButton;
    public TextMeshProUGUI enemyPowerText;
    public Button eventSuccessButton;
    public TextMeshProUGUI eventSuccessText;
    public Button eventFailButton;
    public TextMeshProUGUI eventFailText;
    public Button restButton;
    public Button explodeWallButton;
    public Button ticketChanceButton;
    public TextMeshProUGUI ticketChanceText;
    public Button teleportButton;

    /// <summary>
    /// While true, the automation countdown in Update stops counting, so auto-explore waits while
    /// tickets are being spent.
    /// </summary>
    private bool ticketBoxOpen = false;

    // info widget
    [Header("Dungeon Info Stuff")]
    public TextMeshProUGUI durationText;

    public Transform ticketBox;
    public Transform spendTicketsButton;

    public TextMeshProUGUI ticketsText;

    public Image exploredCheckImage;
    public TextMeshProUGUI exploredText;

    public Image killsCheckImage;
    public TextMeshProUGUI killsText;

    public Image bossCheckImage;
    public TextMeshProUGUI bossDeadText;

    public Image collectCheckImage;
    public TextMeshProUGUI collectText;

    // dungeon completion and retreat
    public Transform fleeDungeonButton;
    public TMP_Text fleeDungeonButtonText;

    public Transform exitCompleteDungeonButton;
    public TMP_Text exitCompleteDungeonButtonText;

    [Header("Execution Variables")]
    public const float cellWidth = 0.8f;
    /// <summary>
    /// What is left of the current step's slide, measured in cells. StartMapMove sets it to 1 and
    /// MoveMap moves the content cellWidth units per unit it uses up, so a full step shifts the map
    /// by exactly one cell width (0.8).
    /// </summary>
    public float mapMovingDurationLeft;
    /// <summary>
    /// Direction code of the step being animated; MoveMap reads it to choose which axis to shift.
    /// </summary>
    public int mapMovingDirection;

    //cached variables
    [Header("Cached Variables")]
    public Setting advBoostSetting;
    public Metric dungeonDuration;
    public Metric dungeonAllTimeDuration;

    /// <summary>
    /// Kills in this run only, reset by InitializeNewDungeon. It feeds the kill requirement, the
    /// kill display and the 0.999-per-kill falloff of the enemy chance.
    /// </summary>
    public int enemiesKilled;

    /// <summary>
    /// Check-mark sprites swapped onto the requirement images by UpdateDungeonMetricInfo and shown
    /// as the event image when a run completes.
    /// </summary>
    public Sprite complete;
    public Sprite incomplete;

    /// <summary>
    /// Set by ShowAfterCombatMessage so that the next Move clears the leftover reward display
    /// before the new room's text appears.
    /// </summary>
    public bool afterCombatMessageActive = false;

    /// <summary>
    /// Door codes that AdvanceRoom shuffles in place, so the shuffled order carries over from one
    /// call to the next.
    /// </summary>
    public List<int> randomizedDoors = new List<int> { 1, 2, 8, 4 };

    /// <summary>
    /// Picks what the auto-explore timer does when it fires next; InitializeNewDungeon resets it to
    /// waitingToMove.
    /// </summary>
    public DungeonAutomationStatus automationStatus = DungeonAutomationStatus.waitingToMove;
    /// <summary>
    /// Real seconds to wait after entering a run before the map is centered on the hero and the
    /// hero sprite is switched on.
    /// </summary>
    private float adjustMapTime;

    /// <summary>
    /// Real seconds left on a rest bought from the ticket box. While it is positive, Update ages
    /// the party heroes forty times faster.
    /// </summary>
    private float tentTimeLeft = 0;

    /// <summary>
    /// Space key state from the previous frame. Update uses it so that holding space confirms only
    /// once.
    /// </summary>
    private bool spaceHeld = false;

    [Header("Cheaty Stuff")]
    public Button teleportToBossButton;

    /// <summary>
    /// Binds the DungeonMapCell children of both grid containers to grid slots in child order. It
    /// fills x from 0 to 14 before moving to the next y, so 225 children fill each 15-by-15 grid
    /// exactly, and each cell also learns its own x and y.
    /// </summary>
    private void Start()
    {
        currentDungeon = null;
        var components = scrollingMapGridContainer.GetComponentsInChildren<DungeonMapCell>();
        var ix = 0;
        var iy = 0;
        foreach (var mapCell in components)
        {
            mapCell.y = iy;
            mapCell.x = ix;
            mapGrid[ix, iy] = mapCell;
            ++ix;
            if (ix == 15)
            {
                ix = 0;
                ++iy;
            }
        }

        var bigMapComponents = bigMapGridContainer.GetComponentsInChildren<DungeonMapCell>();
        ix = 0;
        iy = 0;
        foreach (var mapCell in bigMapComponents)
        {
            mapCell.y = iy;
            mapCell.x = ix;
            bigMapGrid[ix, iy] = mapCell;
            ++ix;
            if (ix == 15)
            {
                ix = 0;
                ++iy;
            }
        }

        // Resets the scroll view to its middle and puts the hero in its idle pose. The boss
        // location boxes stay hidden until a ticket purchase reveals the boss.
        CenterMapNormalized();

        heroAnimation.ChangeAction(0);

        bossLocationBox.gameObject.SetActive(false);
        bigMapBossLocationBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts unscaled play time for the duration metrics, in chunks of about one second. The whole
    /// accumulated amount, including the part past the period, is handed over before the reset, so
    /// no time is dropped.
    /// </summary>
    private void FixedUpdate()
    {
        // dungeon progress tick

        if (GM.adventureMgr.curMap == null)
            return;

        // Only dungeon-like maps are timed here; overworld, secret, infinity and empty map types
        // skip all dungeon processing.
        if (GM.adventureMgr.curMap.mapType == MapType.overworld ||
            GM.adventureMgr.curMap.mapType == MapType.secret ||
            GM.adventureMgr.curMap.mapType == MapType.infinity ||
            GM.adventureMgr.curMap.mapType == MapType.none)
            return;

        dungeonTickTime += Time.fixedDeltaTime;

        if (dungeonTickTime > dungeonTickPeriod)
        {
            UpdateDungeonMetricInfo(dungeonTickTime);
            dungeonTickTime = 0f;
        }
    }

    private void Update()
    {
        if (GM.adventureMgr.curMap == null)
            return;

        // Same map-type filter as FixedUpdate. Every block below assumes a run exists in
        // currentDungeon.
        if (GM.adventureMgr.curMap.mapType == MapType.overworld ||
            GM.adventureMgr.curMap.mapType == MapType.secret ||
            GM.adventureMgr.curMap.mapType == MapType.infinity ||
            GM.adventureMgr.curMap.mapType == MapType.none)
            return;

        //keyboard stuff
        if (GM.currentTab == GM.exploreGroup)
        {
            // Keys are polled every frame while held. Move disables all four direction buttons,
            // and they only come back when the slide ends, so holding a key walks one room per
            // step rather than one per frame. Moving by key while auto-explore is on switches
            // auto-explore off, which hands control back to the player. Only the first matching
            // key in the chain acts each frame.
            if ((Keyboard.current.wKey.isPressed || Keyboard.current.upArrowKey.isPressed) && northButton.interactable)
            {
                Move(1);
                if (currentDungeon.autoExplore)
                    ToggleAutomation(1);
            }
            else if ((Keyboard.current.dKey.isPressed || Keyboard.current.rightArrowKey.isPressed) && eastButton.interactable)
            {
                Move(2);
                if (currentDungeon.autoExplore)
                    ToggleAutomation(1);
            }
            else if ((Keyboard.current.sKey.isPressed || Keyboard.current.downArrowKey.isPressed) && southButton.interactable)
            {
                Move(4);
                if (currentDungeon.autoExplore)
                    ToggleAutomation(1);
            }
            else if ((Keyboard.current.aKey.isPressed || Keyboard.current.leftArrowKey.isPressed) && westButton.interactable)
            {
                Move(8);
                if (currentDungeon.autoExplore)
                    ToggleAutomation(1);
            }
            else if ((Keyboard.current.numpad1Key.isPressed || Keyboard.current.digit1Key.isPressed) &&
                     eventChoiceButton[0].interactable && eventChoiceButton[0].IsActive())
            {
                GM.dungeonEventMgr.MakeDungeonChoice(0);
            }
            else if ((Keyboard.current.numpad2Key.isPressed || Keyboard.current.digit2Key.isPressed) &&
                     eventChoiceButton[1].interactable && eventChoiceButton[1].IsActive())
            {
                GM.dungeonEventMgr.MakeDungeonChoice(1);
            }
            else if ((Keyboard.current.numpad3Key.isPressed || Keyboard.current.digit3Key.isPressed) &&
                     eventChoiceButton[2].interactable && eventChoiceButton[2].IsActive())
            {
                GM.dungeonEventMgr.MakeDungeonChoice(2);
            }
            else if (Keyboard.current.spaceKey.isPressed && !spaceHeld && confirmButton.interactable && confirmButton.IsActive())
            {
                GM.dungeonEventMgr.ExecuteEventChoice();
                if (currentDungeon.autoExplore)
                    ToggleAutomation(1);
            }
            // Recorded after the checks so that the next frame can tell a fresh press from a held
            // key.
            spaceHeld = Keyboard.current.spaceKey.isPressed;
        }

        // handle automation ticks
        if (currentDungeon.autoExplore && GM.adventureMgr.activeEvent == null && ticketBoxOpen == false)
        {
            // pause automation if spending tickets

            automationTimeLeft -= Time.deltaTime * GM.gameSpeed;
            // The automation countdown runs on game-speed-scaled time. It is paused while an
            // adventure-manager event is running or the ticket box is open.
            automationTimerText.text = automationTimeLeft.ToString("n1");

            if (automationTimeLeft <= 0)
            {
                // When the timer runs out, the next automated action depends on automationStatus:
                // move to a neighbor, pick a choice, or confirm a result.
                switch (automationStatus)
                {
                    case DungeonAutomationStatus.waitingToMove:
                        ChooseAutomationMoveDirection();
                        break;

                    case DungeonAutomationStatus.waitingForChoice:
                        ChooseAutomationEventChoice();
                        break;

                    case DungeonAutomationStatus.waitingForResult:
                        GM.dungeonEventMgr.ExecuteEventChoice();
                        break;
                }

                // Restarts the countdown, so automated actions happen at most once per 2.5 seconds
                // of scaled time.
                automationTimeLeft = 2.5f;
            }
        }

        if (mapMovingDurationLeft > 0)
        {
            // At game speed 1 a one-cell slide takes 1 second, or 0.5 seconds with the
            // double-speed purchase.
            if (doubleSpeedPurch.purchased > 0)
                MoveMap(Time.deltaTime * 2f * GM.gameSpeed);
            else
                MoveMap(Time.deltaTime * GM.gameSpeed);
            // Once the slide is used up, the map snaps to the exact centered position, which
            // removes drift left by the per-frame float steps.
            if (mapMovingDurationLeft <= 0)
                CenterMapOnHero();
        }

        if (tentTimeLeft > 0)
        {
            // Resting runs on real time, not game speed. Over the 4.5-second rest each party hero
            // receives 4.5 × 40 = 180 seconds of TimePasses.
            tentTimeLeft -= Time.deltaTime;
            foreach (Hero hero in GM.adventureMgr.adventureParty.heroes)
            {
                hero.TimePasses(GM, Time.deltaTime * 40f);
            }
            if (tentTimeLeft <= 0)
            {
                // When the rest ends, the hero returns to idle and the direction buttons that
                // PurchaseTicketItem disabled are enabled again.
                heroAnimation.ChangeAction(0);
                SetMovementButtons();
            }
            GM.exploreUI.UpdateMiniHeroes();
        }

        // event progress
        if (GM.adventureMgr.activeEvent != null && !GM.combat.inCombat)
        {
            // Adventure-manager events only progress outside combat. For example, 3 seconds
            // remaining out of 12 puts the bar at 1 − 3/12 = 0.75.
            GM.adventureMgr.activeEvent.DurationTowardsCompletion(Time.deltaTime);
            GM.adventureMgr.eventProgressBar.value = (float)(1f - (GM.adventureMgr.activeEvent.eventDurationRemaining /
                                                           GM.adventureMgr.activeEvent.totalEventDuration));
            if (GM.adventureMgr.activeEvent.eventDurationRemaining <= 0)
            {
                // When the event finishes, its result text comes from CompleteEvent and the screen
                // fades in from black over 1.5 seconds.
                eventImage.sprite = CustomFunx.GetMapEventSprite(GM.adventureMgr.activeEvent.eventType);
                eventDesc.text = GM.adventureMgr.CompleteEvent();
                GM.adventureMgr.SetWindowDisplay();

                coverFade.FadingImage.color = Color.black;
                coverFade.StartFade(GM, true, FadeMode.none, 0, 1.5f);
            }
        }

        if (adjustMapTime > 0)
        {
            // Counts down the delay set by InitializeNewDungeon; when it expires, the map is
            // centered and the hero sprite is shown once.
            adjustMapTime -= Time.deltaTime;

            if (adjustMapTime <= 0)
            {
                CenterMapOnHero();
                heroAnimation.gameObject.SetActive(true);
            }
        }

        if (autoContinueTimer > 0 && !currentDungeon.autoExplore)
        {
            // The countdown is scaled by game speed. The display rounds up, so 2.3 seconds left
            // shows as 3.
            autoContinueTimer -= Time.deltaTime * GM.gameSpeed;
            autoContinueText.text = "Automatic Continue in " + Math.Ceiling(autoContinueTimer).ToString("n0");

            if (autoContinueTimer <= 0)
            {
                GM.dungeonEventMgr.ExecuteEventChoice();
                return;
            }
        }
        else
        {
            // Also clears the text while auto-explore is on, because the countdown is ignored
            // then.
            autoContinueText.text = "";
        }
    }

    /// <summary>
    /// Recovery path for a stuck event. It stops the slide and any rest, zeroes the event timer,
    /// clears the event widgets and centers the map again.
    /// </summary>
    public void EscapeBrokenEvent()
    {
        mapMovingDurationLeft = 0;
        tentTimeLeft = 0;

        GM.dungeonEventMgr.eventDurationRemaining = 0;

        CenterMapOnHero();
        heroAnimation.ChangeAction(0);
        GM.dungeonEventMgr.HideChoiceButtons();
        ClearEventObjects("You find yourself in a room with no idea what just happened or how you got here.  <Shrug> " +
                          "oh well.");
        // currentEvent has to be null before SetMovementButtons runs; otherwise a non-none event
        // type makes it return early and the buttons stay disabled.
        currentEvent = null;
        GM.dungeonMgr.SetMovementButtons();
    }

    /// <summary>
    /// Moves through a random door that does not lead back to previousRoom. If every door leads
    /// back, for example in a dead end, nothing happens.
    /// </summary>
    public void AdvanceRoom()
    {
        randomizedDoors.Shuffle();
        foreach (var door in randomizedDoors)
        {
            if (currentRoom.HasDoor(door))
            {
                if (currentDungeon.GetRoom(door) != previousRoom)
                {
                    Move(door);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Chance of a random fight on arriving in a room without a pending event. The base depends on
    /// map type, is halved while the ticket bonus is active, and shrinks by 0.1% per kill this run.
    /// </summary>
    public double CalculateEnemyChance()
    {
        // A tunnel stops spawning random fights only once kills strictly exceed the requirement;
        // at exactly the required count it still rolls.
        if (dungeon.mapType == MapType.tunnel)
        {
            if (dungeon.data.killsRequired < enemiesKilled)
            {
                return 0;
            }
        }
        // Fallback for any map type not listed in the switch.
        double chance = 0.3;

        switch (dungeon.data.mapType)
        {
            case MapType.dungeon:
                chance = 0.26;
                break;

            case MapType.tunnel:
                chance = 0.31;
                break;

            case MapType.trial:
                chance = 0.33;
                break;
        }

        // While the encounter-reduction ticket bonus has steps left, the chance is halved.
        if (currentDungeon.randomBattleChaceReduxMovesLeft > 0)
        {
            chance *= 0.5;
        }

        // Example: a dungeon (0.26) with the bonus active and 100 kills gives 0.26 × 0.5 ×
        // 0.999^100 ≈ 0.13 × 0.905 ≈ 0.118.
        chance *= Math.Pow(0.999, enemiesKilled);

        return chance;
    }

    /// <summary>
    /// Puts the current room in view. It first resets the scroll view to its middle, which shows
    /// the dungeon's center cell, then shifts the content by whole cells. Because of the reset,
    /// repeated calls do not pile up offsets.
    /// </summary>
    public void CenterMapOnHero()
    {
        if (currentDungeon == null)
        {
            return;
        }

        CenterMapNormalized();

        // Example: with max_x 9, rootX is 4. If cur_x is 2, dx is 2 and the content moves right by
        // 1.6 units, which brings the room two cells left of center into the middle.
        int rootX = Convert.ToInt16(Math.Floor((double)currentDungeon.max_x / 2));
        short rootY = Convert.ToInt16(Math.Floor((double)currentDungeon.max_y / 2));
        int dx = rootX - currentDungeon.cur_x;
        int dy = rootY - currentDungeon.cur_y;

        var distance = cellWidth * dx;
        var pos = mapContent.position;
        pos.x += distance;

        distance = cellWidth * dy;
        pos.y += distance;

        mapContent.position = pos;
    }

    /// <summary>
    /// Direction −1 climbs toward floor 0 and +1 goes deeper, up to floors − 1; any other value, or
    /// a move past either end, changes nothing. The x and y position is kept, so a room has to
    /// exist at the same spot on the target floor.
    /// </summary>
    public void ChangeFloors(int direction)
    {
        if (direction == -1 && currentDungeon.cur_floor > 0)
        {
            currentDungeon.cur_floor--;
        }
        else if (direction == 1 && currentDungeon.cur_floor < currentDungeon.floors - 1)
        {
            currentDungeon.cur_floor++;
        }
        else
        {
            return;
        }

        // The grids show one floor at a time, so the new floor's room is visited and then every
        // tile is redrawn before the buttons and coordinates refresh.
        currentRoom = currentDungeon.GetRoom(currentDungeon.cur_x, currentDungeon.cur_y, currentDungeon.cur_floor);
        currentRoom.VisitRoom(currentDungeon, dungeon, GM);
        LayOutDungeonTiles();
        ShowStairsOption();
        SetMovementButtons();
        UpdateCoords();

        GM.dungeonMgr.coverFade.FadingImage.color = Color.black;
        coverFade.StartFade(GM, true, FadeMode.none, 0.25f, 3f);

        // A revealed boss gets its marker again when its floor is the one now on screen.
        if (currentDungeon.bossRevealed == true)
        {
            if (currentDungeon.bossRoom.floor == currentDungeon.cur_floor)
            {
                currentDungeon.bossRoom.dungeonMapCell.SetAsBoss();
            }
        }
    }

    /// <summary>
    /// Works in two phases. The first call on which every goal is met marks the run complete and
    /// shows a message. Leaving happens only on a later call, and only when exitWhenComplete is
    /// set, so an auto-exiting run leaves on the next step after completion.
    /// </summary>
    public void CheckForDungeonCompletion(EventType type)
    {
        if (currentDungeon.complete)
        {
            if (currentDungeon.exitWhenComplete)
            {
                switch (dungeon.mapType)
                {
                    case MapType.trial:
                        EndTrial();
                        break;

                    default:
                        ExitDungeon();
                        // ExitDungeon has already cleared the current map at this point, so the
                        // party is placed back on the default map. A resupply starts when the
                        // player has a default overworld.
                        GM.adventureMgr.EnterDefaultMap();
                        if (GM.player.maps.defaultOverworld > 0)
                            GM.adventureMgr.StartResupply(false);
                        break;
                }
            }
            return;
        }

        //check if we're done with this dungeon, if so, make sure it's completed
        if (dungeon.bossDead == false && dungeon.GetData().bossKillRequired)
        {
            return;
        }
        if (enemiesKilled < dungeon.GetData().killsRequired)
        {
            return;
        }
        if (currentDungeon.ticketsEarned < dungeon.data.collectionRequired)
        {
            return;
        }
        // Example: 60 of 120 cells visited is 0.5, which fails a 0.6 exploration requirement.
        if (((float)currentDungeon.cells_visited / (float)currentDungeon.total_cells) < dungeon.data.explorePrecentRequired)
        {
            return;
        }

        //if we got here, then we've completed the dungeon and are still inside it

        currentDungeon.complete = true;

        //show give up button
        string name = "";
        switch (dungeon.mapType)
        {
            case MapType.dungeon:
            case MapType.tunnel:
                name = "dungeon";
                exitCompleteDungeonButton.gameObject.SetActive(true);
                if (dungeon.mapType == MapType.dungeon)
                {
                    dungeon.ConvertToDungeon().CompleteMap(GM);
                }
                else
                {
                    name = "tunnel";
                    dungeon.ConvertToTunnel().CompleteMap(GM);
                    GM.fortressMgr.pendingBuildingSpaceGainAmount = dungeon.data.spaceAwarded;
                }

                // The wording follows what triggered the check. Boss events and enemy or miniboss
                // events have their own texts; anything else, including the random type that
                // MoveMap passes after each step, counts as reaching the exploration goal.
                if (type == EventType.boss)
                {
                    eventDesc.text = "The final boss of this " + name + " lays dead at your feet.  The " + name +
                        " is now complete.  You can continue to wander around or use the green button at the bottom of this" +
                        " panel to leave the " + name + ".";
                }
                else if (type == EventType.enemies || type == EventType.miniboss)
                {
                    eventDesc.text = "You've killed all the enemies in this " + name +
                        " and it is now complete.  You can continue to wander around or use the green button at the bottom of this" +
                        " panel to leave the " + name + ".";
                }
                else
                {
                    eventDesc.text = "You've reached the exploration threshold of this " + name +
                        " and it is now complete.  You can continue to wander around or use the green button at the bottom of this" +
                        " panel to leave the " + name + ".";
                }
                break;

            case MapType.trial:
                exitCompleteDungeonButton.gameObject.SetActive(false);
                confirmButton.gameObject.SetActive(true);
                // The trial always uses the first party hero. Its completion metric is set here,
                // and the confirm button is shown so the player can end the trial.
                Hero trialHero = GM.adventureMgr.adventureParty.heroes[0];
                trialHero.metrics.SetMetricValue(MetricType.trialComplete, 1);
                eventDesc.text = trialHero.name + " Completed the ALPHA MULLET'S trial!  They can now remulletate!  Click the " + "" +
                    "continue button to end the trial and leave this place.";
                // Plot box 62 is generated only while that plot entry is still locked.
                if (!GM.player.GetPlotProgress(62).unlocked)
                {
                    GM.GeneratePlotBox(62, false, false, true);
                }
                break;
        }
        // The flee button is hidden because the run now counts as complete, and the completion
        // sprite takes over the event image.
        fleeDungeonButton.gameObject.SetActive(false);
        eventImage.gameObject.SetActive(true);
        eventImage.sprite = complete;
    }

    /// <summary>
    /// Picks a choice for auto-explore. A choice the event marks as required wins outright;
    /// otherwise the choice with the lowest calculated fail chance is made.
    /// </summary>
    public void ChooseAutomationEventChoice()
    {
        //let's choose a choice to make
        //first check if any are required
        DungeonChoice requiredChoice = currentEvent.GetRequiredAutomationChoice();
        if (requiredChoice != null)
        {
            Debug.Log("Found required choice and making it");
            GM.dungeonEventMgr.MakeDungeonChoice(requiredChoice);
            return;
        }

        //if we haven't exited by this point, no required choices, let's pick the one with the highest chance to pass
        double chance = 1;
        DungeonChoice selectedChoice = currentEvent.choices[0];

        int count = 0;
        foreach (DungeonChoice choice in currentEvent.choices)
        {
            if (choice.calcFailChance < chance)
            {
                selectedChoice = choice;
                chance = choice.calcFailChance;
            }
            ++count;
        }

        GM.dungeonEventMgr.MakeDungeonChoice(selectedChoice);
    }

    /// <summary>
    /// Picks the next step for auto-explore. Stairs come first, then a living boss next door, then
    /// unvisited rooms, then unvisited blank cells, and finally visited rooms, avoiding the room
    /// just left and rooms whose event has already fired.
    /// </summary>
    public void ChooseAutomationMoveDirection()
    {
        List<int> possibleDirections = new List<int> { 1, 2, 4, 8 };
        //first check to see if we can take the stairs down, right here, right now
        if (dungeon.bossDead && currentDungeon.complete == false && currentDungeon.cur_floor > 0 && currentDungeon.ticketsEarned > dungeon.data.collectionRequired)
        {
            // The way up is taken only when UnvisitedRoomCount for this floor returns a value
            // below 0.075. When the outer condition holds but this test fails, the stairs are not
            // used in either direction.
            if (currentDungeon.UnvisitedRoomCount(currentDungeon.cur_floor, true) < 0.075)
            {
                // Stairs marked −1 lead toward floor 0, which matches ChangeFloors(−1).
                if (currentRoom.stairs == -1)
                {
                    ChangeFloors(-1);
                    return;
                }
                else
                {
                    // If the party is not standing on up-stairs, it steps into any adjacent room
                    // that has them, so they can be taken on a later tick.
                    foreach (int direction in possibleDirections)
                    {
                        if (currentRoom.HasDoor(direction))
                        {
                            DungeonRoom possibleRoom = currentDungeon.GetRoom(direction);
                            if (possibleRoom != null)
                            {
                                if (possibleRoom.stairs == -1)
                                {
                                    Move(direction);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // When the retreat condition does not hold, down-stairs are taken whenever the party
            // stands on them, so the automation pushes deeper before exploring the rest of a
            // floor.
            if (currentRoom.stairs == 1)
            {
                ChangeFloors(1);
                return;
            }
        }

        //step 1: lets make a group of the possible rooms
        List<DungeonRoom> unvisitedRooms = new List<DungeonRoom>();
        // Sorts the reachable neighbors into three groups: visited, unvisited real rooms, and
        // unvisited blank cells.
        List<DungeonRoom> unvisitedBlanks = new List<DungeonRoom>();
        List<DungeonRoom> visitedRooms = new List<DungeonRoom>();

        foreach (int direction in possibleDirections)
        {
            if (currentRoom.HasDoor(direction))
            {
                DungeonRoom possibleRoom = currentDungeon.GetRoom(direction);
                if (possibleRoom != null)
                {
                    // An adjacent boss room is entered at once while the boss is alive.
                    if (possibleRoom == currentDungeon.bossRoom)
                    {
                        if (!dungeon.bossDead)
                        {
                            Move(direction);
                            return;
                        }
                    }
                    if (possibleRoom.visited > 0)
                    {
                        visitedRooms.Add(possibleRoom);
                    }
                    else if (possibleRoom.IsARoom())
                    {
                        unvisitedRooms.Add(possibleRoom);
                    }
                    else
                    {
                        unvisitedBlanks.Add(possibleRoom);
                    }
                }
            }
        }

        // Unvisited rooms are preferred over unvisited blanks, and visited rooms are used only
        // when there is nothing new.
        List<DungeonRoom> selectedList = visitedRooms;
        if (unvisitedRooms.Count > 0)
        {
            selectedList = unvisitedRooms;
        }
        else if (unvisitedBlanks.Count > 0)
        {
            selectedList = unvisitedBlanks;
        }
        else if (selectedList.Count > 1)
        {
            //lets not go back to the same room we just visited unless it's the only choice
            foreach (DungeonRoom room in selectedList)
            {
                // Among visited rooms only, the room just left is dropped, as long as it is not
                // the only option.
                if (room == previousRoom)
                {
                    selectedList.Remove(room);
                    break;
                }
            }
        }

        //make sure we're not going back to a room triggers another event
        if (selectedList.Count > 1)
        {
            // At most one room whose event has already fired is dropped, and only when more than
            // one option remains. The break is required because removing from a list inside its
            // own foreach would make the enumerator throw.
            foreach (DungeonRoom room in selectedList)
            {
                if (room.IsARoom())
                {
                    if (room.eventTriggered > 0)
                    {
                        selectedList.Remove(room);
                        break;
                    }
                }
            }
        }

        // The chosen room is then mapped back to a direction by identity. No door check is
        // repeated here, because every candidate came through a door.
        DungeonRoom chosenRoom = CustomFunx.GetRandomItemInList(selectedList);

        foreach (int direction in possibleDirections)
        {
            DungeonRoom possibleRoom = currentDungeon.GetRoom(direction);
            if (possibleRoom != null)
            {
                if (chosenRoom == possibleRoom)
                {
                    Move(direction);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Hides every event widget (choices, progress bar, result images, item and cost slots, hero
    /// image) and leaves only the description text.
    /// </summary>
    public void ClearEventObjects(string message)
    {
        GM.dungeonEventMgr.HideChoiceButtons();
        eventImage.gameObject.SetActive(false);
        eventDesc.text = message;
        eventProgressBar.gameObject.SetActive(false);
        successImage.gameObject.SetActive(false);
        failImage.gameObject.SetActive(false);
        confirmButton.gameObject.SetActive(false);
        eventCostSlot.gameObject.SetActive(false);
        eventItemSlot1.gameObject.SetActive(false);
        eventItemSlot2.gameObject.SetActive(false);
        GM.dungeonMgr.heroImageBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the ticket box, enables movement again (ShowTicketBox had disabled it) and lets the
    /// automation timer resume.
    /// </summary>
    public void CloseTicketBox()
    {
        CustomFunx.HideObject(spendTicektBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        SetMovementButtons();
        ticketBoxOpen = false;
    }

    /// <summary>
    /// Only shows the confirmation panel. HideConfirmationPanel closes it, and ExitDungeon also
    /// hides it.
    /// </summary>
    public void ConfirmFlee()
    {
        CustomFunx.ShowObject(confirmationPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Blocks every direction. SetMovementButtons enables the ones with doors again.
    /// </summary>
    public void DisableMoveButtons()
    {
        northButton.interactable = false;
        eastButton.interactable = false;
        southButton.interactable = false;
        westButton.interactable = false;
    }

    /// <summary>
    /// Ends a trial for the first party hero. Clearing curMap stops the per-frame dungeon work in
    /// Update and FixedUpdate; currentDungeon is left as it is.
    /// </summary>
    public void EndTrial()
    {
        Hero trialHero = GM.adventureMgr.adventureParty.heroes[0];
        GM.heroMgr.selectedHero = trialHero;
        trialHero.metrics.SetMetricValue(MetricType.trialComplete, 1);
        GM.presitgeMgr.RestoreAfterTrail();
        GM.adventureMgr.curMap = null;
        GM.adventureMgr.SetWindowDisplay();
        GM.heroMgr.SwitchToPrestigeHeroesPanel();
    }

    /// <summary>
    /// Shows a summary popup chosen by completion state and map type, then tears down the run.
    /// Afterwards currentDungeon, the active event and the current map are all null, and the map
    /// tab is shown.
    /// </summary>
    public void ExitDungeon()
    {
        string popupTitle = "";
        string popupMsg = "";
        string popupIcon = "";
        if (currentDungeon.complete)
        {
            switch (dungeon.mapType)
            {
                case MapType.dungeon:
                    //if this is the first dungeon completion for overworld one, then generate the hint box reminding them to generate the portal room!!!
                    if (dungeon.mapLevel == 1 && Convert.ToInt32(dungeon.metrics.GetMetricValue(MetricType.completions)) == 1)
                    {
                        GM.GenHintBox(ArrowDir.down, 35, 92, "You can now access the next overworld by clicking here - but first, go build the Portal Room in the fortress screen!", "Look\nHere");
                    }
                    popupTitle = "Dungeon Complete";
                    popupMsg = "Having done all you needed to here, you leave the dungeon behind.  " + RandGen.GetCongrats();
                    popupIcon = "Maps/Types/dungeon";
                    // Only a completed dungeon adds its leftover tickets (earned minus spent) to
                    // the player's unused-ticket metric.
                    GM.player.metrics.UpdateMetric(MetricType.unusedTickets, currentDungeon.ticketsEarned - currentDungeon.ticketsSpent);
                    break;

                case MapType.tunnel:
                    popupTitle = "Tunnel Cleared";
                    popupMsg = "This tunnel has been fully explored and all enemies cleared out.  It is now safe for building in here.  " + RandGen.GetCongrats();
                    popupIcon = "Maps/Types/tunnel";
                    break;

                case MapType.trial:
                    // A completed trial goes through EndTrial, and its popup title, message and
                    // icon stay empty strings.
                    EndTrial();
                    break;
            }
        }
        else
        {
            // Fleeing a dungeon, tunnel or trial only changes the popup text; fleeing a trial also
            // restores the prestige state and opens the prestige heroes panel.
            if (dungeon.mapType == MapType.dungeon)
            {
                popupTitle = "Fled Dungeon";
                popupMsg = "You flee the dungeon without finishing it, so it will completely reset.  " + RandGen.GetInsult();
                popupIcon = "Maps/Types/dungeon";
            }
            else if (dungeon.mapType == MapType.tunnel)
            {
                popupTitle = "Fled Tunnel";
                popupMsg = "You flee the tunnel without wiping out all the enemies, so they'll just come back in full numbers." +
                    "  " + RandGen.GetInsult();
                popupIcon = "Maps/Types/tunnel";
            }
            else if (dungeon.mapType == MapType.trial)
            {
                popupTitle = "Fled Trial";
                popupMsg = "You fled the trial.  The ALPHA MULLET is disappointed, but it understands.  Try again later.  " + RandGen.GetInsult();
                popupIcon = "Maps/Types/trial";
                GM.presitgeMgr.RestoreAfterTrail();
                GM.heroMgr.SwitchToPrestigeHeroesPanel();
            }
        }

        // The popup is built before currentDungeon is cleared. Only currentDungeon is nulled; the
        // dungeon field is kept.
        GM.PopUpBox(popupTitle, RandGen.GetFleePhrase() + dungeon.GetData().mapName + ".  " + popupMsg, 3, Feature.adventure, popupIcon);
        currentDungeon = null;
        GM.adventureMgr.activeEvent = null;
        GM.adventureMgr.curMap = null;
        HideConfirmationPanel();
        GM.ChangeTabs(GM.mapGroup);
    }

    /// <summary>
    /// Adds to the run's earned tickets and to the player's ticket metric and quest progress. The
    /// on-screen count shows earned minus spent.
    /// </summary>
    public void GainTickets(int amount)
    {
        currentDungeon.ticketsEarned += amount;
        GM.player.metrics.UpdateMetric(MetricType.ticketsEarned, amount);
        GM.player.quester.ApplyQuestProgress(QuestType.dungeonTickets, amount);

        ticketsText.text = DisplayConversions.ConvertNumberForDisplay(currentDungeon.ticketsEarned - currentDungeon.ticketsSpent);
    }

    /// <summary>
    /// Ticket price of each purchase by index. Repeatable purchases get more expensive with their
    /// run counters. Example for map level 5 with two earlier rests: boss 9 + 5 = 14, floor 14 + 2
    /// = 16, rest 20 + 2 × 5 = 30. An unknown index costs 1.
    /// </summary>
    public int GetTicketCost(int whichPurchase)
    {
        switch (whichPurchase)
        {
            case 0:
                //reveal boss location
                return 9 + dungeon.mapLevel;

            case 1:
                //reveal floor
                return 14 + Convert.ToInt32(Math.Floor((double)dungeon.mapLevel / 2));

            case 2:
                //random encounter chance
                return 5;

            case 3:
                // enemy strength
                return 15 + (currentDungeon.enemyStrengthReductions * 2);

            case 4:
                // event success
                return 8 + (currentDungeon.eventSuccessIncreases * 2);

            case 5:
                // event fail
                return 8 + (currentDungeon.eventFailIncreases * 2);

            case 6:
                // rest
                return 20 + (currentDungeon.numberOfRests * 5);

            case 7:
                //explode wall
                return 4 + (currentDungeon.wallExplodes);

            case 8:
                // ticket chance
                return 2 + currentDungeon.ticketChanceIncreases;

            case 9:
                // teleport
                return 5 + currentDungeon.numTeleports;

            default:
                return 1;
        }
    }

    /// <summary>
    /// Hides the window and stops Move from refreshing the big map after each step.
    /// </summary>
    public void HideBigMapWindow()
    {
        CustomFunx.HideObject(bigMapPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        bigMapOpen = false;
    }

    /// <summary>
    /// Closes the flee confirmation panel; ExitDungeon calls this as well.
    /// </summary>
    public void HideConfirmationPanel()
    {
        CustomFunx.HideObject(confirmationPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    /// <summary>
    /// Starts a new run for the given map. It resets per-run state, fills the info and big-map
    /// detail texts, creates and initializes the NewDungeon, visits the starting room, draws the
    /// floor, grants the starting tickets and syncs the toggles. Later steps read the fields set by
    /// earlier ones, so the order matters.
    /// </summary>
    public void InitializeNewDungeon(Map dungeon)
    {
        MapData dungeonData = dungeon.GetData();
        advBoostSetting = GM.player.settings.GetSetting(SettingType.timeMulletsActive);
        currentEvent = null;
        automationStatus = DungeonAutomationStatus.waitingToMove;

        GM.dungeonMgr.coverFade.FadingImage.color = Color.black;
        GM.adventureMgr.exploreBoostImage.gameObject.SetActive(false);
        coverFade.StartFade(GM, true, FadeMode.none, 0.25f, 3f);

        dungeonBackground.color = dungeon.data.dungeonColor;
        bigDungeonBackground.color = dungeon.data.dungeonColor;
        // The field is set here. The helper calls further down (LayOutDungeonTiles,
        // CalculateEnemyChance, the metric updates) read this.dungeon rather than the parameter.
        this.dungeon = dungeon;
        enemiesKilled = 0;
        GM.dungeonEventMgr.SetupNewRun();
        doubleSpeedPurch = GM.player.GetPurchase(55);

        dimensionsDungeonText.text = "Max Dimensions:  " + dungeon.GetData().max_x.ToString() + " x " + dungeon.GetData().max_y.ToString();
        floorsDungeonText.text = "Floors:  " + dungeon.GetData().floors.ToString();
        // The tile range runs from width × height × floors × the minimum fill fraction up to the
        // full product. For example, 10 × 10 × 2 with 0.6 shows "120 - 200".
        tilesDungeonText.text = "Total Tiles:  " + (dungeon.GetData().max_x * dungeon.GetData().max_y * dungeon.GetData().floors * dungeon.GetData().minPercentageCellsPerFloor).ToString("n0")
            + " - " + (dungeon.GetData().max_x * dungeon.GetData().max_y * dungeon.GetData().floors).ToString("n0");
        explorationDungeonText.text = "Exploration Required:  " + DisplayConversions.Percentage(dungeon.GetData().explorePrecentRequired, 0);
        killsDungeonText.text = "Kills Required:  " + dungeon.GetData().killsRequired.ToString("n0");
        if (dungeon.GetData().bossKillRequired)
        {
            bossKillDungeonText.text = "Boss Kill Required:  Yes";
        }
        else
        {
            bossKillDungeonText.text = "Boss Kill Required:  No";
        }

        // Only dungeons get the ticket box. Tunnels and trials hide it, and trials also hide the
        // big-map details.
        switch (dungeon.mapType)
        {
            case MapType.dungeon:
                bigMapDetailsBox.gameObject.SetActive(true);
                mapHeaderText.text = "Dungeon " + dungeon.mapLevel + ": " + dungeon.data.mapName;
                fleeDungeonButtonText.text = "Flee\n\n" + "Dungeon";
                exitCompleteDungeonButtonText.text = "Exit\n" + "Completed\n" + "Dungeon";
                SetTicketBox(true);
                break;

            case MapType.tunnel:
                SetTicketBox(false);
                bigMapDetailsBox.gameObject.SetActive(true);
                mapHeaderText.text = "Tunnel " + dungeon.mapLevel + ": " + dungeon.data.mapName;
                fleeDungeonButtonText.text = "Flee\n\n" + "Tunnel";
                exitCompleteDungeonButtonText.text = "Exit\n" + "Completed\n" + "Tunnel";
                break;

            case MapType.trial:
                bigMapDetailsBox.gameObject.SetActive(false);
                SetTicketBox(false);
                // The trial number is the first hero's prestige count plus one.
                mapHeaderText.text = "ALPHA MULLET Trial " + (GM.adventureMgr.adventureParty.heroes[0].metrics.GetMetricValue(MetricType.timesPrestiged) + 1);
                fleeDungeonButtonText.text = "Flee\n\n" + "Trial";
                break;
        }
        // The current-run duration starts again at zero, while the all-time duration keeps adding
        // to its old value.
        dungeonDuration = dungeon.metrics.GetMetric(MetricType.durationCurrent);
        dungeonAllTimeDuration = dungeon.metrics.GetMetric(MetricType.durationTotal);
        dungeonDuration.SetValue(0);

        currentDungeon = new NewDungeon();

        if (dungeon.mapType == MapType.dungeon || dungeon.mapType == MapType.tunnel)
        {
            // Dungeons and tunnels use generated layouts; every other type uses the trial setup,
            // which also receives the map data and GM.
            currentDungeon.InitializeDungeon(dungeon);
        }
        else
        {
            currentDungeon.InitializeTrial(dungeon, dungeon.data, GM);
        }
        // The starting room is visited before currentRoom is read, so the run begins with that
        // room already counted as visited.
        currentDungeon.startingRoom[0].VisitRoom(currentDungeon, dungeon, GM);
        currentRoom = currentDungeon.GetCurrentRoom();

        // Drawing the floor also finds currentCell and links rooms to their cells, which Move and
        // the ticket purchases rely on later.
        LayOutDungeonTiles();

        bossDeadText.text = RandGen.GetBossTaunt();
        bigMapBossDeadText.text = RandGen.GetBossTaunt();

        SetMovementButtons();
        adjustMapTime = 0.7f;

        GM.exploreUI.UpdateMiniHeroes();

        // Starting tickets from global modifiers go through GainTickets, so they also count toward
        // ticket metrics, quests and the collection requirement.
        int tickets = Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.startingDungeonTickets, true, ModType.flat));
        GainTickets(tickets);

        ClearEventObjects("");
        UpdateEventMetrics();
        eventDesc.text = RandGen.GetRandomDungeonEntranceDesc(dungeon.data.mapName);
        eventImage.gameObject.SetActive(true);
        eventImage.sprite = Resources.Load<Sprite>("Maps/DungeonTiles/stairsUp");
        exitCompleteDungeonButton.gameObject.SetActive(false);
        fleeDungeonButton.gameObject.SetActive(true);

        bossLocationBox.gameObject.SetActive(false);
        bigMapBossLocationBox.gameObject.SetActive(false);

        UpdateCoords();

        UpdateRandomReductionBox();
        // A duration of zero only refreshes the requirement texts without adding any time.
        UpdateDungeonMetricInfo(0);
        UpdateEnemyChance();

        //change cost display of boss detection
        revealBossButton.GetComponentInChildren<TextMeshProUGUI>().text = GetTicketCost(0).ToString();

        if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
        {
            teleportToBossButton.gameObject.SetActive(true);
        }
        else
        {
            teleportToBossButton.gameObject.SetActive(false);
        }

        // Brings the toggles in line with the fresh run's automation flags.
        SetToggleDisplay();
    }

    /// <summary>
    /// Draws the current floor into mapGrid, centered. Example: max_x 9 gives first_x (15 − 9) / 2
    /// = 3 and last_x 12, so grid columns 3 to 11 show rooms 0 to 8. Cells outside the dungeon
    /// become border and empty spots become vacant.
    /// </summary>
    public void LayOutDungeonTiles()
    {
        int first_x = Convert.ToInt16((15 - currentDungeon.max_x) / 2);
        int last_x = first_x + currentDungeon.max_x;
        int first_y = Convert.ToInt16((15 - currentDungeon.max_y) / 2);
        int last_y = first_y + currentDungeon.max_y;

        for (int iy = 0; iy < 15; ++iy)
        {
            for (int ix = 0; ix < 15; ++ix)
            {
                if (iy >= last_y || iy < first_y)
                {
                    mapGrid[ix, iy].SetAsBorder();
                    continue;
                }
                if (ix < first_x || ix >= last_x)
                {
                    mapGrid[ix, iy].SetAsBorder();
                    continue;
                }

                // Converts a grid slot to room coordinates by removing the centering offset, on
                // the current floor.
                DungeonRoom cur = currentDungeon.room[ix - first_x, iy - first_y, currentDungeon.cur_floor];
                if (cur == null)
                {
                    mapGrid[ix, iy].SetAsVacant();

                    continue;
                }

                // currentCell is found only here, during the sweep, so a layout has to follow any
                // floor change before Move can step the cell.
                if (cur == currentRoom)
                {
                    currentCell = mapGrid[ix, iy];
                }

                mapGrid[ix, iy].AssignRoom(cur);
                // The room keeps a link to its on-screen cell. Only rooms on the floor just drawn
                // are linked again by this call.
                cur.dungeonMapCell = mapGrid[ix, iy];
                if (cur.stairs != 0)
                {
                    // Stairs show the entrance sprite. A final-boss room is marked as boss and
                    // gets its event data from the map data's boss pick on every layout.
                    mapGrid[ix, iy].SetEntraceSprite();
                }
                else if (cur.eventType == DungeonEventType.finalBoss)
                {
                    mapGrid[ix, iy].SetAsBoss();
                    cur.eventData = dungeon.data.GetRandomBossId();
                }
                mapGrid[ix, iy].UpdateDisplay(currentDungeon.bossRevealed);
            }
        }
    }

    /// <summary>
    /// Same sweep as LayOutDungeonTiles for the big map window. It additionally stars the party's
    /// room and leaves currentCell and the room-to-cell links alone.
    /// </summary>
    public void LayOutBigMapTiles()
    {
        int first_x = Convert.ToInt16((15 - currentDungeon.max_x) / 2);
        int last_x = first_x + currentDungeon.max_x;
        int first_y = Convert.ToInt16((15 - currentDungeon.max_y) / 2);
        int last_y = first_y + currentDungeon.max_y;

        for (int iy = 0; iy < 15; ++iy)
        {
            for (int ix = 0; ix < 15; ++ix)
            {
                if (iy >= last_y || iy < first_y)
                {
                    bigMapGrid[ix, iy].SetAsBorder();
                    continue;
                }
                if (ix < first_x || ix >= last_x)
                {
                    bigMapGrid[ix, iy].SetAsBorder();
                    continue;
                }

                DungeonRoom cur = currentDungeon.room[ix - first_x, iy - first_y, currentDungeon.cur_floor];
                if (cur == null)
                {
                    bigMapGrid[ix, iy].SetAsVacant();
                    continue;
                }

                bigMapGrid[ix, iy].AssignRoom(cur);
                if (cur.stairs != 0)
                {
                    bigMapGrid[ix, iy].SetEntraceSprite();
                }
                else if (cur.eventType == DungeonEventType.finalBoss)
                {
                    bigMapGrid[ix, iy].SetAsBoss();
                    cur.eventData = dungeon.data.GetRandomBossId();
                }
                bigMapGrid[ix, iy].UpdateDisplay(currentDungeon.bossRevealed);

                if (cur == currentRoom)
                {
                    // Star overlay drawn after UpdateDisplay, so the cell's normal display does
                    // not cover it.
                    bigMapGrid[ix, iy].overlayImage.color = Color.white;
                    bigMapGrid[ix, iy].overlayImage.sprite = Resources.Load<Sprite>("Icons/UI/Star");
                }
            }
        }
    }

    /// <summary>
    /// Steps one room through a door; a direction without a door does nothing. Position, visit and
    /// cell are updated right away, while the arrival effects (time passing, events, stairs,
    /// completion) wait until MoveMap finishes the slide.
    /// </summary>
    public void Move(int direction)
    {
        if (currentRoom.HasDoor(direction))
        {
            // Clears the previous room's text and image and locks movement for the length of the
            // slide.
            eventDesc.text = "";
            eventImage.gameObject.SetActive(false);
            DisableMoveButtons();
            previousRoom = currentRoom;
            currentRoom = currentDungeon.GetRoom(direction); //Avoid funkiness with if this is in the switch
            currentDungeon.cur_x = currentRoom.x;
            currentDungeon.cur_y = currentRoom.y;
            currentRoom.VisitRoom(currentDungeon, dungeon, GM);

            // A leftover after-combat reward display is cleared on the first move after it.
            if (afterCombatMessageActive == true)
            {
                afterCombatMessageActive = false;
                ClearEventObjects("");
            }

            // Steps currentCell one slot in mapGrid to match the room change; north is y + 1 and
            // south is y − 1. The hero sprite plays the matching walk action.
            switch (direction)
            {
                case 1: //move up
                    currentCell = mapGrid[currentCell.x, currentCell.y + 1];
                    heroAnimation.ChangeAction(1);
                    break;

                case 2: //move right
                    currentCell = mapGrid[currentCell.x + 1, currentCell.y];
                    heroAnimation.ChangeAction(2);
                    break;

                case 4: //move down
                    currentCell = mapGrid[currentCell.x, currentCell.y - 1];
                    heroAnimation.ChangeAction(4);
                    break;

                case 8:
                    currentCell = mapGrid[currentCell.x - 1, currentCell.y];
                    heroAnimation.ChangeAction(8);
                    break;
            }

            // The new cell and its four neighbors are redrawn, so anything that depends on
            // adjacency shows up.
            currentCell.UpdateDisplay(currentDungeon.bossRevealed);
            UpdateAdjacentCells();
            StartMapMove(direction);
            UpdateCoords();

            if (bigMapOpen)
            {
                UpdateBigMapTiles();
            }
        }
    }

    /// <summary>
    /// A move button press turns auto-explore off first when it is on, then moves.
    /// </summary>
    public void MoveButtonPressed(int direction)
    {
        if (currentDungeon.autoExplore)
        {
            ToggleAutomation(1);
        }

        Move(direction);
    }

    /// <summary>
    /// Works out the direction back from the coordinates. Anything that is not west, east or south
    /// falls through to north, so previousRoom is expected to be an adjacent room on the same
    /// floor.
    /// </summary>
    public void RetreatToPreviousRoom()
    {
        if (previousRoom.x == currentRoom.x - 1)
        {
            Move(8);
        }
        else if (previousRoom.x == currentRoom.x + 1)
        {
            Move(2);
        }
        else if (previousRoom.y == currentRoom.y - 1)
        {
            Move(4);
        }
        else
        {
            Move(1);
        }
    }

    /// <summary>
    /// Advances the step's slide by the given amount. Content moves opposite to the direction of
    /// travel, so the map slides under the hero. In the frame whose amount would overshoot, the
    /// amount is clamped and the arrival work runs.
    /// </summary>
    public void MoveMap(float duration)
    {
        if (duration > mapMovingDurationLeft)
        {
            duration = mapMovingDurationLeft;
            heroAnimation.ChangeAction(0);
            // Arrival: the heroes' timers advance, then the room either fires its event or
            // encounter roll, or shows the stairs prompt.
            TimeElapse();
            if (currentRoom.stairs == 0)
            {
                TriggerEvent();
            }
            else
            {
                ShowStairsOption();
            }

            //take a minute to reduce random battle chance up, if the item is active
            if (currentDungeon.randomBattleChaceReduxMovesLeft > 0)
            {
                // The encounter-reduction bonus is used up one step at a time, on arrival.
                currentDungeon.randomBattleChaceReduxMovesLeft--;
                UpdateRandomReductionBox();
            }

            SetMovementButtons();
            // Completion is checked after every step, which is also where an auto-exit of a
            // completed run happens.
            CheckForDungeonCompletion(EventType.random);
        }

        var distance = cellWidth * duration;
        var pos = mapContent.position;

        // Moving north (1) lowers the content, moving east (2) shifts it left, and so on.
        switch (mapMovingDirection)
        {
            case 1:
                pos.y -= distance;
                break;

            case 2:
                pos.x -= distance;
                break;

            case 4:
                pos.y += distance;
                break;

            case 8:
                pos.x += distance;
                break;
        }

        mapContent.position = pos;
        mapMovingDurationLeft -= duration;
    }

    /// <summary>
    /// Spends tickets on a run-only bonus by index; every paid case first checks the price with
    /// SpendTickets. Whatever happens, the box is refreshed at the end, except for resting, which
    /// closes it.
    /// </summary>
    public void PurchaseTicketItem(int which)
    {
        switch (which)
        {
            case 0:
                //reveal boss location
                if (SpendTickets(GetTicketCost(which)))
                {
                    currentDungeon.bossRevealed = true;
                    if (currentDungeon.bossRoom.floor == currentDungeon.cur_floor)
                    {
                        currentDungeon.bossRoom.dungeonMapCell.SetAsBoss();
                    }
                    // The boss marker only appears if the boss is on the floor on screen;
                    // ChangeFloors applies it again later for other floors.
                    UpdateBossCoords();
                }
                break;

            case 1:
                //reveal floor
                if (SpendTickets(GetTicketCost(which)))
                {
                    // Reveals the map and flashes white.
                    currentDungeon.RevealMap(-1);
                    coverFade.FadingImage.color = Color.white;
                    coverFade.StartFade(GM, true, FadeMode.none, 0f, 1.5f);
                }
                break;

            case 2:
                //random encounter
                if (SpendTickets(GetTicketCost(which)))
                {
                    // Adds 25 steps of halved encounter chance; buying again adds to the steps
                    // already left.
                    currentDungeon.randomBattleChaceReduxMovesLeft += 25;
                    UpdateRandomReductionBox();
                    UpdateEnemyChance();
                }
                break;

            case 3:
                if (SpendTickets(GetTicketCost(which)))
                {
                    // Enemy power, event success, event failure and ticket chance each raise a
                    // counter and show the new multiplier. The next price rises with that counter.
                    currentDungeon.enemyStrengthReductions++;
                    enemyPowerText.text = DisplayConversions.Xmult(
                        currentDungeon.CalcEnemyPower(), 2);
                }
                break;

            case 4:
                if (SpendTickets(GetTicketCost(which)))
                {
                    currentDungeon.eventSuccessIncreases++;
                    eventSuccessText.text = DisplayConversions.Xmult(
                        currentDungeon.CalcEventSuccessIncrease(), 2);
                }
                break;

            case 5:
                if (SpendTickets(GetTicketCost(which)))
                {
                    currentDungeon.eventFailIncreases++;
                    eventFailText.text = DisplayConversions.Xmult(
                        currentDungeon.CalcEventFailReduction(), 2);
                }
                break;

            case 6:
                //rest
                if (SpendTickets(GetTicketCost(which)))
                {
                    // Starts the rest that Update runs: tent pose, 4.5 seconds, movement locked
                    // and a slow fade from black.
                    heroAnimation.SetTentMode();
                    tentTimeLeft = 4.5f;
                    DisableMoveButtons();
                    coverFade.FadingImage.color = Color.black;
                    coverFade.StartFade(GM, true, FadeMode.none, 3f, 3f);
                    CloseTicketBox();
                    currentDungeon.numberOfRests++;
                    // Returns early to skip ShowTicketBox, because CloseTicketBox has just hidden
                    // the box.
                    return;
                }
                break;

            case 7:
                //explode wall
                List<int> explodeWallRequired = currentRoom.CanUseBomb(currentDungeon);

                if (explodeWallRequired.Count > 0)
                {
                    if (SpendTickets(GetTicketCost(which)))
                    {
                        coverFade.FadingImage.color = Color.red;
                        coverFade.StartFade(GM, true, FadeMode.none, 0.5f, 1.5f);

                        explodeWallRequired.Shuffle();

                        // One random candidate is opened from both sides by adding door bits: 1
                        // pairs with 4 and 2 pairs with 8. Example: blasting east adds 2 here and
                        // 8 to the east neighbor.
                        currentRoom.doors += explodeWallRequired[0];

                        DungeonRoom adjacentRoom = currentDungeon.GetRoom(explodeWallRequired[0]);
                        if (explodeWallRequired[0] == 1)
                        {
                            adjacentRoom.doors += 4;
                        }
                        else if (explodeWallRequired[0] == 2)
                        {
                            adjacentRoom.doors += 8;
                        }
                        else if (explodeWallRequired[0] == 4)
                        {
                            adjacentRoom.doors += 1;
                        }
                        else
                        {
                            adjacentRoom.doors += 2;
                        }

                        // Both linked cells redraw their sprites so the new passage is visible.
                        adjacentRoom.dungeonMapCell.SetDisplaySprite();
                        currentRoom.dungeonMapCell.SetDisplaySprite();

                        currentDungeon.wallExplodes++;
                    }
                }

                break;

            case 8:
                if (SpendTickets(GetTicketCost(which)))
                {
                    currentDungeon.ticketChanceIncreases++;
                    ticketChanceText.text = DisplayConversions.Xmult(
                        currentDungeon.CalcTicketChanceIncrease(), 2);
                }
                break;

            case 9:
                if (SpendTickets(GetTicketCost(which)))
                {
                    // The teleport counter, and with it the next price, goes up whether or not the
                    // teleport finds a new room.
                    currentDungeon.numTeleports++;

                    if (Teleport())
                    {
                        eventDesc.text = "You teleported to a new area in the dungeon... but that barf stain looks familiar";
                    }
                    else
                    {
                        eventDesc.text = "You somehow managed to teleport yourself a whole 4 inches away from where you were." +
                            "  A wonderful use of tickets, that.";
                    }
                }
                break;
        }

        // Updates prices and button availability after any purchase attempt.
        ShowTicketBox();
    }

    /// <summary>
    /// Enables each direction button whose door exists. During an event whose type is not none it
    /// changes nothing, so the buttons stay locked until currentEvent is cleared or reset to none.
    /// </summary>
    public void SetMovementButtons()
    {
        if (GM.dungeonMgr.currentEvent != null)
        {
            if (GM.dungeonMgr.currentEvent.dungeonEventType != DungeonEventType.none)
            {
                return;
            }
        }

        if (currentRoom.HasDoor(1) == true)
        {
            northButton.interactable = true;
        }
        else
        {
            northButton.interactable = false;
        }

        if (currentRoom.HasDoor(2) == true)
        {
            eastButton.interactable = true;
        }
        else
        {
            eastButton.interactable = false;
        }

        if (currentRoom.HasDoor(4) == true)
        {
            southButton.interactable = true;
        }
        else
        {
            southButton.interactable = false;
        }

        if (currentRoom.HasDoor(8) == true)
        {
            westButton.interactable = true;
        }
        else
        {
            westButton.interactable = false;
        }
    }

    /// <summary>
    /// Jumps straight to a room on any floor, with no slide and no arrival effects. currentCell
    /// comes from the room's link, so the room should be on the floor last drawn by
    /// LayOutDungeonTiles, or the floor should be redrawn afterwards.
    /// </summary>
    public void SetNewRoom(DungeonRoom room)
    {
        previousRoom = currentRoom;
        currentRoom = room;
        currentDungeon.cur_x = currentRoom.x;
        currentDungeon.cur_y = currentRoom.y;
        currentDungeon.cur_floor = currentRoom.floor;
        currentCell = currentRoom.dungeonMapCell;
        currentRoom.VisitRoom(currentDungeon, dungeon, GM);
        currentCell.UpdateDisplay(currentDungeon.bossRevealed);
        CenterMapOnHero();
        SetMovementButtons();
        UpdateCoords();
    }

    /// <summary>
    /// Shows or hides both the ticket counter and the button that opens the ticket box.
    /// </summary>
    public void SetTicketBox(bool active)
    {
        ticketBox.gameObject.SetActive(active);
        spendTicketsButton.gameObject.SetActive(active);
    }

    public void SetToggleDisplay()
    {
        // SetIsOnWithoutNotify updates the toggles without raising onValueChanged.
        autoExploreToggle.SetIsOnWithoutNotify(currentDungeon.autoExplore);
        autoExitToggle.SetIsOnWithoutNotify(currentDungeon.exitWhenComplete);

        if (currentDungeon.autoExplore)
        {
            automationTimerBox.gameObject.SetActive(true);

            // The auto-exit toggle needs both auto-explore and purchase 254. Turning auto-explore
            // off hides it.
            if (GM.player.GetPurchase(254).purchased > 0)
            {
                autoExitToggle.gameObject.SetActive(true);
            }
        }
        else
        {
            automationTimerBox.gameObject.SetActive(false);
            autoExitToggle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the chosen choice's after-combat text plus any resource or item reward. The flag makes
    /// the next Move clear this display.
    /// </summary>
    internal void ShowAfterCombatMessage()
    {
        afterCombatMessageActive = true;
        eventDesc.text = GM.dungeonEventMgr.selectedChoice.afterCombatMessageContent;

        if (currentEvent.resAward != null)
        {
            eventItemSlot1.gameObject.SetActive(true);
            eventItemSlot1.AddResource(currentEvent.resAward);
            eventSlot1Label.text = "You Gain";
        }
        else
        {
            eventItemSlot1.gameObject.SetActive(false);
        }
        if (currentEvent.itemAward != null)
        {
            eventItemSlot2.gameObject.SetActive(true);
            eventItemSlot2.AddItem(currentEvent.itemAward);
            eventSlot2Label.text = "You Gain";
        }
        else
        {
            eventItemSlot2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the big map and draws it fresh. Move refreshes it after each step while it stays open.
    /// </summary>
    public void ShowBigMapWindow()
    {
        bigMapOpen = true;
        CustomFunx.ShowObject(bigMapPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        LayOutBigMapTiles();
    }

    /// <summary>
    /// Shows the confirm button as a stairs prompt. Up-stairs (−1) on floor 0 are the way out of
    /// the run, up-stairs on other floors go back one floor, and any other stairs go deeper.
    /// </summary>
    public void ShowStairsOption()
    {
        confirmButton.gameObject.SetActive(true);
        if (currentRoom.stairs == -1)
        {
            if (currentRoom.floor == 0)
            {
                confirmButton.GetComponentInChildren<TextMeshProUGUI>().text = "Exit Dungeon";
                eventDesc.text = "Hey look, the stairs you used to enter this place.  Take them to escape this place, " +
                    "but note that it will totally reset and you'll have to start over.";
            }
            else
            {
                confirmButton.GetComponentInChildren<TextMeshProUGUI>().text = "Take Stairs";
                eventDesc.text = "These are the stairs you used to get to this floor, take them to go back to the " +
                    "previous floor, durrrrrr.";
            }
        }
        else
        {
            confirmButton.GetComponentInChildren<TextMeshProUGUI>().text = "Take Stairs";
            eventDesc.text = "These stairs will take you deeper into this lovely place.";
        }
    }

    /// <summary>
    /// Opens the ticket box and sets every option's price and availability from the tickets on hand
    /// (earned minus spent).
    /// </summary>
    public void ShowTicketBox()
    {
        // check if explanation of using tickets is needed
        Hint hint = GM.player.GetHint(95);
        // The explanation hint is shown once; completing it keeps it from coming back.
        if (hint.completed == false)
        {
            GM.GenHintBox(ArrowDir.right, -204, -17, "These options can help you complete a dungeon, but are only valid for the current run.  Use your tickets wisely.", "Look\nHere");
            hint.CompleteHint();
        }

        int ticketAmount = Convert.ToInt32(currentDungeon.ticketsEarned - currentDungeon.ticketsSpent);

        CustomFunx.ShowObject(spendTicektBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        ticketBoxOpen = true;
        // Movement stays locked and the automation paused until CloseTicketBox runs.
        DisableMoveButtons();

        revealFloorButton.GetComponentInChildren<TextMeshProUGUI>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(0));
        // Revealing the boss is a one-time purchase; after it the button reads Sold Out.
        if (currentDungeon.bossRevealed)
        {
            revealBossButton.interactable = false;
            revealBossButton.GetComponentInChildren<TMP_Text>().text = "Sold Out";
        }
        else if (ticketAmount < GetTicketCost(0))
        {
            revealBossButton.interactable = false;
        }
        else
        {
            revealBossButton.interactable = true;
        }

        revealFloorButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(1));
        if (ticketAmount < GetTicketCost(1))
        {
            revealFloorButton.interactable = false;
        }
        else
        {
            revealFloorButton.interactable = true;
        }

        randomEncountersButton.GetComponentInChildren<TextMeshProUGUI>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(2));
        if (ticketAmount < GetTicketCost(2))
        {
            randomEncountersButton.interactable = false;
        }
        else
        {
            randomEncountersButton.interactable = true;
        }

        enemyPowerButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(3));
        if (ticketAmount < GetTicketCost(3))
        {
            enemyPowerButton.interactable = false;
        }
        else
        {
            enemyPowerButton.interactable = true;
        }
        enemyPowerText.text = "Current:\n" + DisplayConversions.Xmult(currentDungeon.CalcEnemyPower(), 2);

        eventSuccessButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(4));
        if (ticketAmount < GetTicketCost(4))
        {
            eventSuccessButton.interactable = false;
        }
        else
        {
            eventSuccessButton.interactable = true;
        }
        eventSuccessText.text = "Current:\n" + DisplayConversions.Xmult(currentDungeon.CalcEventSuccessIncrease(), 2);

        eventFailButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(5));
        if (ticketAmount < GetTicketCost(5))
        {
            eventFailButton.interactable = false;
        }
        else
        {
            eventFailButton.interactable = true;
        }
        eventFailText.text = "Current:\n" + DisplayConversions.Xmult(currentDungeon.CalcEventFailReduction(), 2);

        restButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(6));
        if (ticketAmount < GetTicketCost(6))
        {
            restButton.interactable = false;
        }
        else
        {
            restButton.interactable = true;
        }

        explodeWallButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(7));
        // Exploding a wall also needs at least one wall in this room that can be blasted.
        if (ticketAmount < GetTicketCost(7) || currentRoom.CanUseBomb(currentDungeon).Count == 0)
        {
            explodeWallButton.interactable = false;
        }
        else
        {
            explodeWallButton.interactable = true;
        }

        ticketChanceButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(8));
        if (ticketAmount < GetTicketCost(8))
        {
            ticketChanceButton.interactable = false;
        }
        else
        {
            ticketChanceButton.interactable = true;
        }
        ticketChanceText.text = "Current:\n" + DisplayConversions.Xmult(currentDungeon.CalcTicketChanceIncrease(), 2);

        teleportButton.GetComponentInChildren<TMP_Text>().text = DisplayConversions.ConvertNumberForDisplay(GetTicketCost(9));
        if (ticketAmount < GetTicketCost(9))
        {
            teleportButton.interactable = false;
        }
        else
        {
            teleportButton.interactable = true;
        }
    }

    /// <summary>
    /// Deducts a price from the tickets on hand. A price of 0 only refreshes the count and
    /// succeeds. A price above earned minus spent fails and changes nothing.
    /// </summary>
    public bool SpendTickets(int amount)
    {
        if (amount == 0)
        {
            ticketsText.text = DisplayConversions.ConvertNumberForDisplay(currentDungeon.ticketsEarned - currentDungeon.ticketsSpent);
            return true;
        }
        else if (amount > currentDungeon.ticketsEarned - currentDungeon.ticketsSpent)
        {
            return false;
        }
        else
        {
            currentDungeon.ticketsSpent += amount;
            GM.player.metrics.UpdateMetric(MetricType.ticketsSpent, amount);
            ticketsText.text = DisplayConversions.ConvertNumberForDisplay(currentDungeon.ticketsEarned - currentDungeon.ticketsSpent);
            return true;
        }
    }

    /// <summary>
    /// One step's slide is one cell, and the confirm button (for example a stairs prompt) is hidden
    /// while the party moves.
    /// </summary>
    public void StartMapMove(int direction)
    {
        mapMovingDirection = direction;
        mapMovingDurationLeft = 1;
        confirmButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Jumps to the room's passage destination, which may be on another floor. A missing
    /// destination room cancels the jump.
    /// </summary>
    public void TakeShortcut()
    {
        DungeonRoom newRoom = currentDungeon.GetRoom(currentRoom.passageDest.x, currentRoom.passageDest.y, currentRoom.passageDest.floor);

        if (newRoom == null)
            return;

        SetNewRoom(newRoom);

        // The fade reuses whatever color was set on the fade image last.
        coverFade.StartFade(GM, true, FadeMode.none, 0.25f, 3f);
    }

    /// <summary>
    /// Moves the party to a random blank cell. With 25% chance the target floor moves by one:
    /// deeper with 40% chance when there is a deeper floor, otherwise up when the party is not on
    /// floor 0. Returns false when no target is found and the party stays put.
    /// </summary>
    public bool Teleport()
    {
        int floor = currentDungeon.cur_floor;

        bool giveBonus = true;
        if (CustomFunx.GetRandomNumber(0, 1) < 0.25)
        {
            giveBonus = false;
        }

        // Example: on floor 0 of a three-floor dungeon, a shifted teleport goes to floor 1 with
        // 40% chance and otherwise stays on floor 0.
        if (giveBonus == false && currentDungeon.floors > 1)
        {
            if (currentDungeon.cur_floor < currentDungeon.floors - 1 && CustomFunx.GetRandomNumber(0, 1) < 0.4)
            {
                floor++;
            }
            else if (currentDungeon.cur_floor > 0)
            {
                floor--;
            }
        }

        DungeonRoom teleportRoom = null;
        int failSafe = 0;
        // Up to 25 random picks are tried. A valid target has no stairs, is not a real room, and
        // is linked to a map cell.
        while (teleportRoom == null)
        {
            failSafe++;
            if (failSafe > 25)
            {
                // After 25 failed picks the current room is used as the fallback, which makes the
                // method return false.
                teleportRoom = currentRoom;
                break;
            }

            DungeonRoom desiredRoom = currentDungeon.GetRandomRoom(floor);

            if (desiredRoom != null)
            {
                if (desiredRoom.stairs == 0)
                {
                    if (desiredRoom.IsARoom() == false)
                    {
                        //no room and no stairs
                        if (desiredRoom.dungeonMapCell != null)
                        {
                            teleportRoom = desiredRoom;
                        }
                    }
                }
            }
        }

        // The destination's event is cleared, the fallback current room included.
        teleportRoom.eventType = DungeonEventType.none;

        coverFade.StartFade(GM, true, FadeMode.none, 0.25f, 3f);

        if (teleportRoom == currentRoom)
        {
            return false;
        }

        SetNewRoom(teleportRoom);

        // A possibly different floor is redrawn, but only after SetNewRoom has already taken the
        // cell from the room's link.
        if (giveBonus == false)
        {
            LayOutDungeonTiles();
        }

        return true;
    }

    /// <summary>
    /// Runs an ordinary random Teleport and then grants 10 tickets; nothing here aims at the boss
    /// room.
    /// </summary>
    public void TeleportToBoss()
    {
        Teleport();
        GainTickets(10);
    }

    /// <summary>
    /// Runs once per completed step and advances 2 seconds of regeneration, cooldowns, status
    /// effects, buffs, stance duration and revive timers for every hero the player owns, not just
    /// the party.
    /// </summary>
    public void TimeElapse()
    {
        foreach (Hero hero in GM.player.heroes)
        {
            hero.HpRegenTick(2f, GM);
            hero.CooldownAllSkills(2f);
            hero.UseItemCooldown(2f);
            hero.StatusEffectTick(2f);
            hero.BuffDurationDecrement(2f, GM);
            hero.GetStance(hero.currentBattleStance).AddDuration(2f);
            hero.rezTimer -= 2f;
        }

        foreach (Character character in GM.player.combatHelpers)
        {
            // Combat helpers tick their timers only for the four listed types.
            switch (character.type)
            {
                case CombatantType.Animal:
                    character.ConvertToAnimal().TimerTick(2f);
                    break;

                case CombatantType.Banner:
                    character.ConvertToBanner().DecrementTimer(2f);
                    break;

                case CombatantType.MedicTent:
                    character.ConvertToMedicalTent().DecrementTimer(2f);
                    break;

                case CombatantType.Totem:
                    character.ConvertToTotem().DecrementTimer(2f);
                    break;
            }
        }

        GM.inventoryMgr.CooldownItems(2f);

        GM.exploreUI.UpdateMiniHeroes();
    }

    /// <summary>
    /// Argument 1 flips auto-explore; any other value flips auto-exit. Turning auto-explore off
    /// also clears auto-exit, so flipping auto-exit while auto-explore is off ends up false.
    /// Turning auto-explore on restarts the 2.5-second countdown.
    /// </summary>
    public void ToggleAutomation(int which)
    {
        if (which == 1)
        {
            currentDungeon.autoExplore = !currentDungeon.autoExplore;
        }
        else
        {
            currentDungeon.exitWhenComplete = !currentDungeon.exitWhenComplete;
        }

        if (currentDungeon.autoExplore == false)
        {
            currentDungeon.exitWhenComplete = false;
        }
        else
        {
            automationTimeLeft = 2.5f;
        }
        SetToggleDisplay();
    }

    /// <summary>
    /// On arrival, a room whose event is still pending fires that event. Otherwise an enemy
    /// encounter is rolled, and the room's flavor text is shown when it misses. Returns true when
    /// an event was started.
    /// </summary>
    public bool TriggerEvent()
    {
        if (currentRoom.eventType == DungeonEventType.none || currentRoom.eventTriggered > 0)
        {
            UpdateEnemyChance();

            // Example: an enemy chance of 0.26 in a room visited 10 times gives 0.26 × 0.99^10 ≈
            // 0.235.
            double chance = enemyChance * Math.Pow(0.99, currentRoom.visited); //decreasing chance each time we visit


            if (CustomFunx.GetRandomNumber(0, 1) < chance)
            {
                GM.dungeonEventMgr.StartDungeonEvent(DungeonEventType.normalEnemies);
                return true;
            }
            else
            {
                eventDesc.text = RandGen.GetRandomDungeonDescription(currentRoom);

                GM.dungeonMgr.eventImage.gameObject.SetActive(false);
            }
        }
        else
        {
            GM.dungeonEventMgr.StartDungeonEvent(currentRoom.eventType);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Redraws the four neighbors of the current cell, skipping any that would fall outside the
    /// 15-by-15 grid.
    /// </summary>
    public void UpdateAdjacentCells()
    {
        if (currentCell.y < 14)
        {
            mapGrid[currentCell.x, currentCell.y + 1].UpdateDisplay(currentDungeon.bossRevealed);
        }

        if (currentCell.x < 14)
        {
            mapGrid[currentCell.x + 1, currentCell.y].UpdateDisplay(currentDungeon.bossRevealed);
        }

        if (currentCell.y > 0)
        {
            mapGrid[currentCell.x, currentCell.y - 1].UpdateDisplay(currentDungeon.bossRevealed);
        }

        if (currentCell.x > 0)
        {
            mapGrid[currentCell.x - 1, currentCell.y].UpdateDisplay(currentDungeon.bossRevealed);
        }
    }

    /// <summary>
    /// Redraws every big-map cell and stars the party's room again, without re-linking cells to
    /// rooms.
    /// </summary>
    public void UpdateBigMapTiles()
    {
        foreach (DungeonMapCell cell in bigMapGrid)
        {
            cell.UpdateDisplay(currentDungeon.bossRevealed);
            if (cell.room == currentRoom)
            {
                cell.overlayImage.color = Color.white;
                cell.overlayImage.sprite = Resources.Load<Sprite>("Icons/UI/Star");
            }
        }
    }

    /// <summary>
    /// Floors are stored from 0, so the display adds 1. Both boss boxes are shown or hidden
    /// together, but only the small box gets the text.
    /// </summary>
    public void UpdateBossCoords()
    {
        if (currentDungeon.bossRevealed)
        {
            bossLocationBox.gameObject.SetActive(true);
            bigMapBossLocationBox.gameObject.SetActive(true);
            bossLocationText.text = "[ " + currentDungeon.bossRoom.x + " , " + currentDungeon.bossRoom.y + " ] Floor " + (currentDungeon.bossRoom.floor + 1);
        }
        else
        {
            bossLocationBox.gameObject.SetActive(false);
            bigMapBossLocationBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the same 1-based floor text to both the small map and the big map.
    /// </summary>
    public void UpdateCoords()
    {
        coordsText.text = "[ " + currentRoom.x + " , " + currentRoom.y + " ] Floor " + (currentRoom.floor + 1);
        bigMapCoordsText.text = "[ " + currentRoom.x + " , " + currentRoom.y + " ] Floor " + (currentRoom.floor + 1);
    }

    /// <summary>
    /// Adds the given seconds to both duration metrics, then sets the text, color and check sprite
    /// of each requirement line on both the info panel and the big map. Without a run it does
    /// nothing.
    /// </summary>
    public void UpdateDungeonMetricInfo(float duration)
    {
        if (currentDungeon == null)
        {
            return;
        }

        dungeonDuration.UpdateAmount(duration);
        dungeonAllTimeDuration.UpdateAmount(duration);

        string durationString = DisplayConversions.FormatTime_D_H_M_S((float)dungeonDuration.value, 2);
        durationText.text = "Duration: " + durationString;
        GM.adventureMgr.mapDurationText.text = durationString;

        float tilesVisitedPercent = (float)currentDungeon.cells_visited / currentDungeon.total_cells;

        // The displayed exploration fraction is capped at 100% even when more cells than the total
        // have been visited.
        if (tilesVisitedPercent > 1)
        {
            tilesVisitedPercent = 1;
        }

        // Example: 137 total cells with a 0.6 requirement needs ceil(82.2) = 83 cells.
        int tilesRequired = Convert.ToInt32(Mathf.Ceil(currentDungeon.total_cells * dungeon.data.explorePrecentRequired));

        if (dungeon.data.explorePrecentRequired > 0)
        {
            exploredText.text = currentDungeon.cells_visited + " / " + tilesRequired + " Tiles Explored | " + DisplayConversions.Percentage(tilesVisitedPercent, 0);
            bigMapExploredText.text = currentDungeon.cells_visited + " / " + tilesRequired + " Tiles Explored | " + DisplayConversions.Percentage(tilesVisitedPercent, 0);
        }
        else
        {
            exploredText.text = currentDungeon.cells_visited + " / " + currentDungeon.total_cells + " Tiles Explored";
            bigMapExploredText.text = currentDungeon.cells_visited + " / " + currentDungeon.total_cells + " Tiles Explored";
        }
        // With no exploration requirement (0) this line always shows as done.
        if (tilesVisitedPercent >= dungeon.data.explorePrecentRequired)
        {
            exploredText.color = Color.green;
            exploredCheckImage.sprite = complete;
            bigMapExploredText.color = Color.green;
            bigMapExploredCheckImage.sprite = complete;
        }
        else
        {
            exploredText.color = Color.red;
            exploredCheckImage.sprite = incomplete;
            bigMapExploredText.color = Color.red;
            bigMapExploredCheckImage.sprite = incomplete;
        }

        //update kills
        float killsPercent = 0;
        // Without a kill requirement the percentage stays 0 and is not shown, and the line reads
        // as done because enemiesKilled ≥ 0.
        if (dungeon.data.killsRequired > 0)
        {
            killsPercent = (float)enemiesKilled / (float)dungeon.data.killsRequired;
        }

        if (killsPercent > 1)
        {
            killsPercent = 1;
        }

        killsCheckImage.gameObject.SetActive(true);
        killsText.text = enemiesKilled.ToString("n0") + " Enemeis Killed ";
        bigMapKillsText.text = enemiesKilled.ToString("n0") + " Enemeis Killed ";
        if (dungeon.data.killsRequired > 0)
        {
            killsText.text += " | " + DisplayConversions.Percentage(killsPercent, 0);
            bigMapKillsText.text += " | " + DisplayConversions.Percentage(killsPercent, 0);
        }
        if (enemiesKilled >= dungeon.data.killsRequired)
        {
            killsText.color = Color.green;
            killsCheckImage.sprite = complete;
            bigMapKillsText.color = Color.green;
            bigMapKillsCheckImage.sprite = complete;
        }
        else
        {
            killsText.color = Color.red;
            killsCheckImage.sprite = incomplete;
            bigMapKillsText.color = Color.red;
            bigMapKillsCheckImage.sprite = incomplete;
        }

        //update boss dead
        if (dungeon.bossDead == true)
        {
            bossDeadText.color = Color.green;
            bossDeadText.text = "Boss Defeated";
            bossCheckImage.sprite = complete;
            bigMapBossDeadText.color = Color.green;
            bigMapBossDeadText.text = "Boss Defeated";
            bigMapBossCheckImage.sprite = complete;
        }
        else
        {
            bossDeadText.color = Color.red;
            bossCheckImage.sprite = incomplete;
            bigMapBossDeadText.color = Color.red;
            bigMapBossCheckImage.sprite = incomplete;

            // While the boss lives, each call has a 5% chance to swap in new taunt text, which is
            // about once every 20 seconds with FixedUpdate's one-second ticks.
            if (CustomFunx.GetRandomNumber(0, 1) < 0.05)
            {
                bossDeadText.text = RandGen.GetBossTaunt();
                bigMapBossDeadText.text = RandGen.GetBossTaunt();
            }
        }

        // Ticket collection is tracked only for dungeons; other map types hide this line and
        // return here.
        if (dungeon.mapType != MapType.dungeon)
        {
            collectText.text = "";
            collectCheckImage.gameObject.SetActive(false);
            bigMapCollectText.text = "";
            bigMapCollectCheckImage.gameObject.SetActive(false);
            return;
        }

        collectCheckImage.gameObject.SetActive(true);
        bigMapCollectCheckImage.gameObject.SetActive(true);

        if (dungeon.data.collectionRequired > 0)
        {
            float collectionPercent = (float)currentDungeon.ticketsEarned / (float)dungeon.data.collectionRequired;

            if (collectionPercent > 1)
            {
                collectionPercent = 1;
            }

            collectText.text = DisplayConversions.ConvertNumberForDisplay(currentDungeon.ticketsEarned) + " Tickets Collected | " + DisplayConversions.Percentage(collectionPercent, 0);
            bigMapCollectText.text = DisplayConversions.ConvertNumberForDisplay(currentDungeon.ticketsEarned) + " Tickets Collected | " + DisplayConversions.Percentage(collectionPercent, 0);
        }
        else
        {
            collectText.text = DisplayConversions.ConvertNumberForDisplay(currentDungeon.ticketsEarned) + " Tickets Collected";
            bigMapCollectText.text = DisplayConversions.ConvertNumberForDisplay(currentDungeon.ticketsEarned) + " Tickets Collected";
        }

        // With a collection requirement of 0, this line always shows as done.
        if (currentDungeon.ticketsEarned >= dungeon.data.collectionRequired)
        {
            collectText.color = Color.green;
            collectCheckImage.sprite = complete;
            bigMapCollectText.color = Color.green;
            bigMapCollectCheckImage.sprite = complete;
        }
        else
        {
            collectText.color = Color.red;
            collectCheckImage.sprite = incomplete;
            bigMapCollectText.color = Color.red;
            bigMapCollectCheckImage.sprite = incomplete;
        }
    }

    /// <summary>
    /// Refreshes the cached chance and shows it as a whole percentage on both maps.
    /// </summary>
    public void UpdateEnemyChance()
    {
        enemyChance = CalculateEnemyChance();
        randomChanceText.text = DisplayConversions.Percentage(enemyChance, 0);
        bigMapRandomChanceText.text = DisplayConversions.Percentage(CalculateEnemyChance(), 0);
    }

    public void UpdateEventMetrics()
    {
        // Events that are neither successes nor failures count as neutral. Example: 10 events, 4
        // successes and 2 failures give 4 neutral, shown as 40%, 40% and 20%.
        int neutrals = currentDungeon.totalEvents - currentDungeon.eventSuccesses - currentDungeon.eventFailures;
        eventMetricsFlatText.text = currentDungeon.eventSuccesses.ToString() + "\n" + neutrals.ToString() + "\n" + currentDungeon.eventFailures + "\n" + currentDungeon.totalEvents;
        // With no events yet the percentage column stays empty, which avoids dividing by zero.
        if (currentDungeon.totalEvents <= 0)
        {
            eventMetricsPercentText.text = "";
        }
        else
        {
            eventMetricsPercentText.text = DisplayConversions.Percentage((float)currentDungeon.eventSuccesses / (float)currentDungeon.totalEvents, 0)
                + "\n" + DisplayConversions.Percentage((float)neutrals / (float)currentDungeon.totalEvents, 0)
                + "\n" + DisplayConversions.Percentage((float)currentDungeon.eventFailures / (float)currentDungeon.totalEvents, 0);
        }
    }

    public void UpdateRandomReductionBox()
    {
        // Shows how many steps of the encounter-reduction bonus are left; the text is empty when
        // none are.
        if (currentDungeon.randomBattleChaceReduxMovesLeft > 0)
        {
            randomEncounterText.text = "Fewer Enemy Encounters For " + currentDungeon.randomBattleChaceReduxMovesLeft + " Steps";
            bigMaprandomEncounterText.text = "Fewer Enemy Encounters For " + currentDungeon.randomBattleChaceReduxMovesLeft + " Steps";
        }
        else
        {
            randomEncounterText.text = "";
            bigMaprandomEncounterText.text = "";
        }
    }

    /// <summary>
    /// Puts the scroll view at its middle on both axes, which CenterMapOnHero uses as its base
    /// before adding its offset.
    /// </summary>
    public void CenterMapNormalized()
    {
        mapScrollView.horizontalNormalizedPosition = 0.5f;
        mapScrollView.verticalNormalizedPosition = 0.5f;
    }
}
