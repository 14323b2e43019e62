/*
 * Runs the expedition feature: it advances every team's expedition on a timer, keeps a pool of
 * offered expeditions topped up, and drives the panels for picking, starting, abandoning and
 * claiming them. FixedUpdate only adds game-scaled time to two counters, and Update turns those
 * counters into a fast tick (about one second, advancing teams) and a slow tick (about forty-five
 * seconds, refilling offers, auto-claiming, passive success and bonus refresh). The selection
 * fields selectedTeam, selectedSlot and selectedExpedition are shared state set by the Show*
 * methods and read by the button handlers, so a panel must be opened before its buttons act.
 * SetupOnStartup must run before the timers or panels, since it binds teams to slots and caches
 * the party, feature and building upgrades that later code reads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExpeditionManager : MonoBehaviour
{
    public GameFeature expedFeature;
    public Party expedParty;
    public Building explorerGuildBuilding;
    public BuildingUpgrade expedSpeedUpgrade;
    public BuildingUpgrade expedDistanceUpgrade;
    public BuildingUpgrade expedUpgPointsUpgrade;
    public GameManager GM;
    /// <summary>
    /// Recent expedition result notes shown in the results tooltip; UpdateResultsTooltip trims it
    /// to the last six and ShowExpeditionRewards reads its last entry.
    /// </summary>
    public List<string> completedExpeditionNotes;

    /// <summary>
    /// UI slots, one per possible team; slot index a holds team a after SetupOnStartup, and slots
    /// past the team count are hidden with expedTeam set to null.
    /// </summary>
    public ExpeditionSlot[] expeditionSlots;

    readonly float tickPeriod = 1f;
    /// <summary>
    /// Accumulates game-scaled seconds from FixedUpdate; starting at 0.8 of a 1.0 period makes the
    /// first fast tick fire shortly after startup instead of a full period later.
    /// </summary>
    float tickTime = 0.8f;
    readonly float slowTickPeriod = 45f;
    /// <summary>
    /// Same idea as tickTime for the 45 second slow tick: starting at 44.1 means the first slow
    /// tick (offer refill, auto-claim, bonuses) comes about 0.9 scaled seconds after the feature
    /// starts ticking.
    /// </summary>
    public float slowTickTime = 44.1f;

    /// <summary>
    /// These multipliers are recomputed from global mods, talents and building upgrades in
    /// UpdateBonuses on startup and on every slow tick, so values set in the inspector are
    /// overwritten.
    /// </summary>
    [Header("Expedition Bonuses")]
    public double expedSpeedMult = 1d;
    public double expedCostMult = 1d;
    public double expedRewardMult = 1d;
    public double expedSuccessMult = 1d;
    public double expedDistanceMult = 1d;
    public double expedRarityMult = 1d;
    public double expedPrepTimeBonus = 1d;
    public float expedRejectTime = 1f;
    public double equipRarityBonus = 1d;

    [Header("Available Expeditions")]
    public CanvasGroup availableExPanel;
    /// <summary>
    /// True while the available expeditions panel is shown; set in ShowAvailableExpeditions and
    /// cleared in CloseAvailableExpeditions.
    /// </summary>
    public bool availableWindowOpen;
    public Transform availStandardBox;
    private ExpedSlotAvail[] availStdSlots;
    public Transform availRandomBox;
    private ExpedSlotAvail[] availRandSlots;
    public Button displayTimeBtn;
    public Button displayDistBtn;
    /// <summary>
    /// The expedition last opened in the details panel; StartExpedition and RejectExpedition act on
    /// it.
    /// </summary>
    private Expedition selectedExpedition;
    /// <summary>
    /// selectedTeam and selectedSlot are expected to refer to the same team;
    /// ShowAvailableExpeditions sets both, while AdvanceTeam sets the slot and lets
    /// ShowExpeditionTeamDetails set the team.
    /// </summary>
    public ExpeditionTeam selectedTeam;
    public ExpeditionSlot selectedSlot;
    public CanvasGroup confirmPanel;
    public Transform refreshExpedsButton;
    public Image expedResultsImage;

    [Header("Expedition Level Bar")]
    public Slider expedXPbar;
    public TMP_Text expedXpText;
    public TMP_Text expedLevelText;
    public Image xpBarImage;
    public TMP_Text rejectionsText;
    public Image rejectionsIcon;
    /// <summary>
    /// These three counters feed SetMenuAlertIcon: finishedExpeds and vacantExpeds are recounted on
    /// each fast tick, teamsWithPoints on each slow tick.
    /// </summary>
    private int teamsWithPoints = 0;
    private int finishedExpeds = 0;
    private int vacantExpeds = 0;
    /// <summary>
    /// Upgrade points granted to each team, computed in UpdateBonuses as feature level plus flat
    /// mods plus the building upgrade.
    /// </summary>
    public int expedTeamUpgPoints = 0;

    /// <summary>
    /// Distance added by code outside this class; each slow tick converts it into relic charge for
    /// the expedition party and resets it to zero.
    /// </summary>
    public double trackedDistance = 0d;


    [Header("Expedition Details")]
    public CanvasGroup exDetailsPanel;
    public Image exImage;
    public TMP_Text detailsText;
    public TMP_Text longDetailsText;
    public TMP_Text levelText;
    public Image exRarity;
    public Transform exDetailsCostBoxContainer;
    private CostBoxSimple[] exDetailsResCostBox;
    public TMP_Text timeLeftText;
    public TMP_Text distanceText;
    public Button beginExButton;
    public Button rejectExButton;
    public TMP_Text rejectExButtonLabel;
    public TMP_Text exSuccessChance;

    [Header("Available Rewards")]
    public CanvasGroup exRewardPanel;
    public Image rewardExImage;
    public TMP_Text rewardDetailsText;
    public TMP_Text rewardLongDetailsText;
    public TMP_Text rewardLevelText;
    public Image rewardExRarity;
    public Transform costBoxContainer;
    private InventorySlot[] exRewardsResCostBoxes;
    public Transform rewardsBoxContainer;
    private InventorySlot[] exRewardsResRewardsBoxes;
    public InventorySlot exBigRewardBox;
    public TMP_Text rewardDistanceText;
    public TMP_Text rewardDurationText;
    public TMP_Text rewardCompletedForText;
    public TMP_Text rewardCompletionDescText;
    public GameObject rewardFailureText;

    [Header("Expedition Team Panel")]
    public CanvasGroup exTeamPanel;
    public GameObject ExpedDetailsContainer; //contains the details of the current expedition, which we hide if the team is idle
    public TMP_Text ExTeamNameText;
    public Slider teamExpSlider;
    public TMP_Text teamLevelText;
    public TMP_Text teamXpText;
    public TMP_Text teamWorkersText;
    public TMP_Text[] teamUpgradeLevelText;
    public TMP_Text[] teamUpgradeValueText;
    public Button[] teamUpgradeButton;
    public TMP_Text teamUpgradePointsLeftText;
    public Button resetPointsButton;
    public Button resetResetButton;
    public Image teamCurExpedImage;
    public TMP_Text teamCurExpedLevelText;
    public Image teamCurExpedRarity;
    public TMP_Text teamCurExpedDesc;
    public TMP_Text teamCurExpedTimeLeft;
    public TMP_Text teamCurExpedSuccessChance;
    public GameObject beginExpedButton;
    public GameObject claimRewardsButton;
    public GameObject abandonExpedButton;
    public TMP_Text teamIdleText;

    [Header("Stats Panel On Team Panel")]
    public CanvasGroup statsPanel;
    public TMP_Text teamStatsText;

    [Header("Automation Stuff on Team Panel")]
    public Transform automationBox;
    public TMP_Text automationText;
    public Image autoClaimButton;
    public CanvasGroup automationPanel;
    public Image cheapestButton;
    public Image shortestButton;
    public Transform preferredTypeBox;
    private Image[] preferredTypes;

    [Header("Feature Overlay Panel")]
    public CanvasGroup featureOverlayPanel;
    public TMP_Text expedHeroesText;
    public TMP_Text expedHeroEffectText;
    public TMP_Text expedBonusesText;
    public Transform expedMetricsBox;
    public TMP_Text totalSuccessText;
    public TMP_Text totalfailureText;
    private ExpedTypeBox[] expedTypeBoxes;
    /// <summary>
    /// Toggle flag for the overlay; ShowFeatureOverlayPanel uses it to decide between opening and
    /// closing.
    /// </summary>
    private bool overlayOpen = false;
    /// <summary>
    /// Public so the type boxes can add to them during UpdateMetric; ShowFeatureOverlayPanel zeroes
    /// both before that pass and then displays the totals.
    /// </summary>
    public int successCount = 0;
    public int failCount = 0;
    public Sprite yes;
    public Sprite no;

    /// <summary>
    /// Each panel is switched on and then handed to TabSwitcher to be hidden, after which the child
    /// component arrays are cached once for the lifetime of this object.
    /// </summary>
    public void Awake()
    {
        exDetailsPanel.gameObject.SetActive(true);
        featureOverlayPanel.gameObject.SetActive(true);
        availableExPanel.gameObject.SetActive(true);
        exRewardPanel.gameObject.SetActive(true);
        exTeamPanel.gameObject.SetActive(true);
        statsPanel.gameObject.SetActive(true);
        confirmPanel.gameObject.SetActive(true);
        automationPanel.gameObject.SetActive(true);

        GM.TabSwitcher(exDetailsPanel, false, true);
        GM.TabSwitcher(featureOverlayPanel, false, true);
        GM.TabSwitcher(availableExPanel, false, true);
        GM.TabSwitcher(exRewardPanel, false, true);
        GM.TabSwitcher(exTeamPanel, false, true);
        GM.TabSwitcher(statsPanel, false, true);
        GM.TabSwitcher(confirmPanel, false, true);
        GM.TabSwitcher(automationPanel, false, true);

        // GetComponentsInChildren without includeInactive skips inactive objects, so each cached
        // array only holds the boxes whose objects are active at this point, and the index-based
        // code later relies on these arrays being long enough.
        exRewardsResRewardsBoxes = rewardsBoxContainer.GetComponentsInChildren<InventorySlot>();
        exRewardsResCostBoxes = costBoxContainer.GetComponentsInChildren<InventorySlot>();
        exDetailsResCostBox = exDetailsCostBoxContainer.GetComponentsInChildren<CostBoxSimple>();
        expedTypeBoxes = expedMetricsBox.GetComponentsInChildren<ExpedTypeBox>();
        preferredTypes = preferredTypeBox.GetComponentsInChildren<Image>();
        availStdSlots = availStandardBox.GetComponentsInChildren<ExpedSlotAvail>();
        availRandSlots = availRandomBox.GetComponentsInChildren<ExpedSlotAvail>();
    }
    /// <summary>
    /// Gives the results icon a default tooltip; UpdateResultsTooltip replaces it once a result
    /// note is added.
    /// </summary>
    public void Start()
    {
        GM.tooltipPopup.tooltips[expedResultsImage.name] = "No completed expeditions since the game was last opened.";
    }

    /// <summary>
    /// Doubles as the general refresh: besides first load, it is called after starting an
    /// expedition, closing the rewards panel and deploying a team, so it must stay safe to run
    /// repeatedly.
    /// </summary>
    public void SetupOnStartup()
    {
        // A save with no expedition data gets a fresh Expeditions object and the feature unlock
        // before ConfirmExpeditionValues checks the stored values.
        if (GM.player.expeditions == null)
        {
            GM.player.expeditions = new Expeditions();
            GM.player.expeditions.UnlockExpeditionFeature(GM);
        }
        GM.player.expeditions.ConfirmExpeditionValues(GM);

        // Caches the building and its three upgrades by id; UpdateBonuses reads their level and
        // effectAmount, so this must come before the UpdateBonuses call below.
        explorerGuildBuilding = GM.player.fortress.GetBuilding(30);
        expedSpeedUpgrade = explorerGuildBuilding.GetBuildingUpgrade(2);
        expedDistanceUpgrade = explorerGuildBuilding.GetBuildingUpgrade(3);
        expedUpgPointsUpgrade = explorerGuildBuilding.GetBuildingUpgrade(4);

        expedFeature = GM.player.GetFeature(Feature.expedition);
        expedParty = GM.heroMgr.GetParty(Activities.expedition);

        //init stuff
        UpdateFeatureXP();
        UpdateBonuses();
        SetMenuAlertIcon();

        // Teams are bound to slots in list order, so team i always lands in expeditionSlots[i];
        // the slot array must be at least as long as the team list (DeployNewExpeditionTeam caps
        // teams at ten).
        int a = 0;
        foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            //hotfix
            while (team.upgradeLevels.Count < 9)
            {
                // Pads older saves to nine upgrade levels, because ShowExpeditionTeamDetails reads
                // upgradeLevels[0] through [8] and would go out of range on a shorter list.
                team.upgradeLevels.Add(0);
            }
            //end hotfix

            expeditionSlots[a].LoadExpeditionTeam(team);
            expeditionSlots[a].gameObject.SetActive(true);
            a++;
        }
        // Any slot past the last team is cleared and hidden, which matters when this runs again as
        // a refresh and stale team references would otherwise linger.
        for (; a < expeditionSlots.Length; a++)
        {
            expeditionSlots[a].expedTeam = null;
            expeditionSlots[a].gameObject.SetActive(false);
        }

        foreach (ExpedTypeBox expedType in expedTypeBoxes)
        {
            expedType.LoadMetrics();
        }

        rejectionsText.text = GM.player.expeditions.expedRejections.ToString("n0");
    }
    /// <summary>
    /// Only accumulates time; the actual work happens in Update once the counters pass their
    /// periods, and nothing accumulates while the game is paused or the feature is locked.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GM.gameIsRunning) return; //if the game isnt runnign dont bother doing anything
        if (!expedFeature.unlocked) return; //no auto stuff before unlock

        // Scaled by gameSpeed so expedition progress follows game time; for example at speed 2
        // with a 0.02 s fixed step each call adds 0.04.
        float timeTick = Time.fixedDeltaTime * GM.gameSpeed;

        tickTime += timeTick;
        slowTickTime += timeTick;
    }

    /// <summary>
    /// The thresholds are scaled by gameSpeed just like the accumulators, so ticks fire at a steady
    /// real-time rate while passing more game time per tick; at speed 2 the fast tick fires when
    /// tickTime reaches 2, about once per real second, and hands 2 seconds of progress to each
    /// team.
    /// </summary>
    public void Update()
    {
        // The counters are recounted from zero each fast tick so SetMenuAlertIcon sees only the
        // current state, not a running total.
        if (tickTime >= (tickPeriod * GM.gameSpeed))
        {
            finishedExpeds = 0;
            vacantExpeds = 0;

            //active expeditions go forwards
            foreach (ExpeditionSlot expedSlot in expeditionSlots)
            {
                if (expedSlot.expedTeam != null)
                {
                    // A true return from AdvanceExpedition is counted as a vacant team; otherwise
                    // a team whose expedition has no distance left is counted as finished and
                    // waiting to be claimed.
                    if (expedSlot.expedTeam.AdvanceExpedition(tickTime, GM)) vacantExpeds++;
                    else if (expedSlot.expedTeam.expedition.distanceRemaining <= 0d) finishedExpeds++;

                    expedSlot.UpdateExpedition();
                }
                
            }
            // Reset only after every slot has been advanced with the same tickTime, so each team
            // receives the same elapsed time.
            tickTime = 0f;
        }
        // Slow tick: everything here runs at the coarse interval and receives the full accumulated
        // slowTickTime as its duration.
        if(slowTickTime >= (slowTickPeriod * GM.gameSpeed))
        {
            // Rejection recharge is counted down by the elapsed slow-tick time before offers are
            // refreshed.
            GM.player.expeditions.DecrementRejectionTimer(slowTickTime, GM);

            // Refilling the offers before the auto-claim loop means each automated team below
            // chooses from a full pool.
            GenerateAvailExpeds();
            teamsWithPoints = 0;
            foreach (ExpeditionSlot team in expeditionSlots)
            {
                if (team.expedTeam != null)
                {
                    if (team.CheckForUnusedPoints()) teamsWithPoints++;
                    if (team.expedTeam.expedition != null && team.expedTeam.expedition.distanceRemaining <= 0d && team.expedTeam.autoClaimDepart)
                    {
                        //this means that theres an expedition completed, next we determine if theres another 
                        //expedition we can run, and with what cost threshold, if an expedition is chosen, 
                        //update this teams expedition, update the menu, and charge the costs, and remove the 
                        //expedition from the list of available expeditions, and generate a new random one to replace it
                        //note that if no expedition is chosen, the current expedition will stay completed, 
                        //and the team will stay idle until the costs are reduced for other expeds, or until you 
                        //manually choose something
                        if (ClaimReplaceExpedition(team.expedTeam, team))
                        {
                            GM.PopUpMessage("Expedition Automation Success - An expedition was completed and a new one started automatically!");
                        }
                        else
                        {
                            GM.PopUpBox("Expedition Automation Failure", "An expedition was completed BUT a new one could not be started because it was too expensive!", 2, Feature.expedition,
                                "Icons/UI/NotFound", null);
                        }
                    }
                }
                
            }
            // Accumulated distance is passed as relic charge in one batch per slow tick, then
            // cleared so it is not counted twice.
            expedParty.GainRelicCharge(RelicChargeMode.expedDistance, (float)trackedDistance, GM);
            trackedDistance = 0;

            // Passes the elapsed slow-tick seconds so the passive success gain scales with time,
            // not with the number of ticks.
            UpdatePassiveSuccessChance(slowTickTime); //passsive progress is reduced here
            SetMenuAlertIcon();

            UpdateBonuses();

            GM.cheevMgr.CheckCheevProgress(7050, 0d);

            // Reset last so every step above sees the same elapsed duration.
            slowTickTime = 0f;
        }
    } //update

    

    //button
    public void AbandonExpedition()
    {
        // The expedition is dropped with no refund; its costs were already taken when it started
        // in ChargeCosts.
        selectedSlot.RemoveExpedition();
        GM.PopUpBox("Expedition Abandoned", "You abandoned that expedition like some kind of doofus!  You get nothing!", 2, Feature.expedition,
            "Icons/UI/exclamation", null);
        GM.TabSwitcher(confirmPanel, false, false);

    }
    /// <summary>
    /// Opens the confirmation through the slot instead of abandoning directly; the confirm button
    /// then reaches AbandonExpedition, which acts on selectedSlot.
    /// </summary>
    public void AbandonFromTeamPanel()
    {
        selectedSlot.ConfirmAbandon();
    }
    

    /// <summary>
    /// Runs whenever the expedition tab is shown: swaps music, shows the one-time hint, shows the
    /// refresh button only with cheats on, and restarts the wiggle animation on teams still
    /// travelling.
    /// </summary>
    public void ActivateTab() //this replaces the crappy hideuielements() in the feature menu script.  
    {
        BGMcontroller.Instance.SwapMusic(AudioTrack.expedition, GM.player.settings.audioVolume);
        Hint hint = GM.player.GetHint(14);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.up, -214, 136, "This is your Expedition level. gain XP by undertaking expeditions - levels unlock new expedition types and give upgrade points", "Look\nHere", 100);
            hint.CompleteHint(); 
        }

        // The refresh button calls RefreshAllExpeditions, so hiding it here is what keeps that
        // reroll unavailable without cheats.
        if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
        {
            refreshExpedsButton.gameObject.SetActive(true);
        }
        else
        {
            refreshExpedsButton.gameObject.SetActive(false);
        }

        //make sure that active, unfinished expeditions are wiggling.. if we replaced this with another tabactivate
        //it would be better, but this is ok to have persist
        foreach (ExpeditionSlot slot in expeditionSlots)
        {
            // Only expeditions with distance left wiggle; finished or idle teams are left still,
            // and DeactivateTab stops them all when leaving.
            if (slot.expedTeam != null && slot.expedTeam.expedition != null && slot.expedTeam.expedition.distanceRemaining > 0d) slot.StartWiggling(999f);
        }
    }

    //button
    public void AdjustWorkers(int amount)
    {
        // Workers are fixed once an expedition exists, so every change is refused while the team
        // has one.
        if (selectedTeam.expedition != null) return; //cannot adjust if theres an expedition already, lol

        // Free fortress workers; the +1 and max cases never assign more than this, while -99 and
        // -1 release workers back and never go below zero.
        int avail = GM.player.fortress.GetAvailableWorkers(GM);

        // The amount is a button code, not a count: -99 sets zero, -1 and 1 step by one, 99 adds
        // every free worker, and any other value changes nothing but still refreshes the panel.
        switch (amount)
        {
            case -99: //min
                selectedTeam.assignedWorkers = 0;
                break;
            case -1:
                if (selectedTeam.assignedWorkers > 0)
                {
                    selectedTeam.assignedWorkers--;
                }
                break;
            case 1:
                if (avail > 0)
                {
                    selectedTeam.assignedWorkers++;
                }
                break;
            case 99: //max
                // Adds the whole free pool at once; for example with 3 assigned and 5 free the
                // team ends with 8.
                selectedTeam.assignedWorkers += avail;
                break;
            default:
                break;
        }
        // Refreshes the team panel, the worker header and the guild building slot so all three
        // show the new counts.
        ShowExpeditionTeamDetails(selectedTeam); //refresh the screen

        GM.headerMgr.UpdateWorkerHeaderText();
        GM.fortressMgr.GetBuildingSlot(explorerGuildBuilding.id).UpdateWorkers();
    }

    //button
    public void AdvanceTeam(int direction)
    {
        // Moves the team panel to the next or previous team, wrapping at both ends; with one or no
        // team there is nothing to flip to.
        if (GM.player.expeditions.expeditionTeams.Count <= 1)
        {
            return; //you can't flip through teams if you dont have more than one
        }
        int newSlot;
        int currentSlot = selectedTeam.slot;

        // Any direction other than 1 is treated as backwards; with three teams, slot 2 forward
        // wraps to 0 and slot 0 back wraps to 2.
        if (direction == 1)
        {
            if (currentSlot == GM.player.expeditions.expeditionTeams.Count - 1)
            {
                newSlot = 0;
            }
            else
            {
                newSlot = currentSlot + 1;
            }
        }
        else
        {
            if (currentSlot == 0)
            {
                newSlot = GM.player.expeditions.expeditionTeams.Count - 1;
            }
            else
            {
                newSlot = currentSlot - 1;
            }
        }

        // Only the slot is set here; ShowExpeditionTeamDetails then sets selectedTeam from that
        // slot's team, keeping the pair in step.
        selectedSlot = expeditionSlots[newSlot];
        ShowExpeditionTeamDetails(selectedSlot.expedTeam);
    }

    //button
    public void CancelAbandon()
    {
        GM.TabSwitcher(confirmPanel, false, false);
    }

    /// <summary>
    /// Each cost is divided by the team's discount, spent, and written back into the expedition, so
    /// the expedition later holds what was actually paid; a cost of 1000 with a discount of 2
    /// spends 500 and stores 500.
    /// </summary>
    public void ChargeCosts(Expedition exped, ExpeditionTeam team)
    {
        //when the expedition is started, this is called to update the values of the resources cost
        double discount = team.GetCostDiscount(GM);

        foreach (Resource cost in exped.costToUndertake)
        {
            double payment = cost.amount / discount;
            GM.player.SpendResource(cost.type, payment);
            // Overwriting the amount is what lets ShowExpeditionRewards list the paid costs;
            // calling this twice on one expedition would divide and charge again.
            cost.amount = payment;
        }
    }

    /// <summary>
    /// Used by automation to refuse a pick when any single cost would take more than a quarter of
    /// the player's current stock of that resource.
    /// </summary>
    public bool CheckCostThreshold(Expedition expedToCheck)
    {
        //determines if the cost of the given expedition is too high for autostarting new expeditions
        foreach (Resource cost in expedToCheck.costToUndertake)
        {
            double playerResource = GM.player.GetResource(cost.type).amount;
            // For example 300 against a stock of 1000 is 0.3, so the pick fails; a zero stock with
            // a positive cost gives infinity and fails, while zero against zero gives NaN, which
            // compares false and passes.
            if (cost.amount / playerResource > 0.25d) //if theres any resource that is more than 25% of its supply, then it fails the test
        {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Automation path: the finished expedition is completed here (rewards granted), then a
    /// replacement is picked by the team's cheapest or shortest preference and started with the
    /// same steps as a manual start.
    /// </summary>
    public bool ClaimReplaceExpedition(ExpeditionTeam team, ExpeditionSlot slot)
    {
        //in the process of automation, if we claim an expedition and it lands on this screen, 
        //that means the rewards screen is overwritten, and so has to be remade after a claim like this
        if (!team.autoClaimDepart) return false; //return if the automation is off
        // Completion happens before any replacement is chosen, so on a false return the rewards
        // are already granted and team.expedition is left null, making the team idle.
        team.expedition.CompleteExpedition(GM, team);
        team.expedition = null;

        Expedition expedToChoose = null;
        // The cheapest path takes one candidate and only tests it against the threshold below; the
        // shortest path walks candidates in distance order and takes the first that passes.
        if (team.preferCheapest)
        {
            expedToChoose = GetCheapestExpedition(team.preferredType); //will always return a choice
        }
        else
        {
            // The list is in ascending base distance, so the first expedition passing the cost
            // threshold is the nearest affordable one of the preferred type, or of any type if
            // none of that type exist.
            List<Expedition> expedsSortByDistance = GetExpeditionsSortDistance(team.preferredType);
            foreach (Expedition exped in expedsSortByDistance)
            {
                if (CheckCostThreshold(exped))
                {
                    expedToChoose = exped;
                    break;
                }
            }
            
        }
        
        // Reached when the pool is empty, when no shortest-path candidate passed the threshold, or
        // when every cheapest-path cost index sits at or above the search ceiling.
        if (expedToChoose == null) return false; //actually this is handled below too

        if (CheckCostThreshold(expedToChoose)) //another threshold though - this is to disallow long, expensive, awful expeds of type all - 
        {
            //check cost threshold for none-preferred-types - this is backup, technically we literally cant run another expedition
            //if we dont have enough resources for the idea type
            expedToChoose.SetPrepTime(GM, team);
            // Sets prep time and commits the team-specific distance before the slot loads, so the
            // slot shows final values; LoadNewExpedition comes before ChargeCosts, matching the
            // manual start path.
            expedToChoose.DetermineActualDistance(team, true, GM);
            team.expedition = expedToChoose;
            slot.LoadNewExpedition();
            ChargeCosts(expedToChoose, team);
            // Taken out of the offer pool only after the costs are charged; the team keeps its own
            // reference, so removal from the list does not affect the running expedition.
            ReplaceAvailExped(expedToChoose);

            return true;
        }
        // Returned when the chosen expedition would cost more than a quarter of a resource's
        // stock; the caller then shows the too-expensive popup.
        return false;
    }

    //button
    public void ClaimRewardsFromTeamDetails()
    {
        // Finds the slot that holds the selected team by reference and completes through that
        // slot, so the slot's own display updates along with the team.
        foreach (ExpeditionSlot slot in expeditionSlots)
        {
            if (slot.expedTeam != null)
            {
                if (slot.expedTeam == selectedTeam)
                {
                    slot.CompleteExpedition();
                    break;
                }
            }
        }
        ShowExpeditionTeamDetails(selectedTeam);
        return;
    }

    //button a lot
    public void CloseAvailableExpeditions()
    {
        GM.TabSwitcher(availableExPanel, false, false);
        availableWindowOpen = false;
    }

    //button lots
    public void CloseExpeditionDetails()
    {
        GM.TabSwitcher(exDetailsPanel, false, false);
    }

    //button
    public void CloseExpeditionRewards()
    {
        // Runs the full setup as a refresh, so a team slot gained from the completed expedition
        // and the hero strip appear before the panel closes.
        SetupOnStartup(); //to handle adding a new expedition slot and updating the heor strip

        GM.TabSwitcher(exRewardPanel, false, false);
    }

    //buttons
    public void CloseExpedTeamDetails()
    {
        GM.TabSwitcher(exTeamPanel, false, false);
    }

    //from the topbar neutral button
    public void CloseFeatureOverlay()
    {
        overlayOpen = false;
        GM.TabSwitcher(featureOverlayPanel, false, false);
    }

    //button
    public void CloseTeamAutomationPanel()
    {
        GM.TabSwitcher(automationPanel, false, false);
    }

    //button
    public void CloseTeamStatsPanel()
    {
        GM.TabSwitcher(statsPanel, false, false);
    }

    /// <summary>
    /// Counterpart of ActivateTab: stops the wiggle on every slot, including empty ones, when
    /// leaving the tab.
    /// </summary>
    public void DeactivateTab()
    {
        foreach (ExpeditionSlot slot in expeditionSlots)
        {
            slot.StopWiggling();
        }
    }

    //button
    public ExpeditionTeam DeployNewExpeditionTeam()
    {
        // Hard cap of ten teams; a null return means no team was added.
        if (GM.player.expeditions.expeditionTeams.Count >= 10) //catch for current cap
        {
            return null; //this could be lethal if it can be called outside of main menu checks
        }
        // The new team's slot index is the current count, so it becomes the next entry and
        // SetupOnStartup binds it to the next free UI slot.
        ExpeditionTeam etNew = new ExpeditionTeam(GM.player.expeditions.expeditionTeams.Count);
        GM.player.expeditions.expeditionTeams.Add(etNew);
        SetupOnStartup();
        // Slot 0 is the first team, so it is added without the congratulation popup.
        if (etNew.slot > 0)
        {
            GM.PopUpBox("Expedition Team Gained", "Hey, wow, you have another expedition team now!  " + RandGen.GetCongrats(), 3, Feature.expedition, "Icons/Expedition/cart", null);
        }

        return etNew;
    }

    //expedOnly item crafting exped rewards - used elsewhere now
    public int GetExpedOnlyCraftReceipe()
    {
        // Shuffling first means the pick among still-locked recipes is random instead of always
        // the first in the list.
        List<int> expedOnlyList = ItemData.GetExpedOnlyList();
        expedOnlyList.Shuffle();

        foreach (int newCraftReceipe in expedOnlyList)
        {
            // A recipe counts as still locked while its craftingUnlocked metric is zero or less;
            // the first such one in shuffled order is returned.
            if (GM.player.inv.GetItemMetrics(newCraftReceipe).GetMetricValue(MetricType.craftingUnlocked) <= 0d)
            {
                return newCraftReceipe;
            }
        }
        // Zero is returned when every exped-only recipe is already unlocked, so callers must treat
        // 0 as no recipe.
        return 0;
    }

    /// <summary>
    /// Picks the lowest CalcCostIndex among offers of the given type, or any type for none; if no
    /// offer matches the type, the same search runs over the whole pool.
    /// </summary>
    public Expedition GetCheapestExpedition(ExpedType type)
    {
        Expedition expedToReturn = null;
        // Acts as the ceiling of the search: an offer whose cost index is at or above this number
        // is never picked, and with an empty pool the method returns null.
        double mostCheapIndex = 999999999999999d;
        foreach (Expedition expedOption in GM.player.expeditions.availableExpeditions)
        {
            // Strict less-than means ties keep the earlier offer in list order.
            if (type == ExpedType.none || type == expedOption.expedType)
            {
                double expedIndex = expedOption.CalcCostIndex();
                if (expedIndex < mostCheapIndex)
                {
                    expedToReturn = expedOption;
                    mostCheapIndex = expedIndex;
                }
            }
            
        }
        if (expedToReturn != null) return expedToReturn;

        // Fallback over every offer; mostCheapIndex is still the starting ceiling here because
        // nothing matched above.
        foreach (Expedition expedOption in GM.player.expeditions.availableExpeditions)
        {
            double expedIndex = expedOption.CalcCostIndex();
            if (expedIndex < mostCheapIndex)
            {
                expedToReturn = expedOption;
                mostCheapIndex = expedIndex;
            }
        }

        return expedToReturn;
    }

    /// <summary>
    /// The seven base types are always offered; each gated type is added only when IsTypeUnlocked
    /// passes, in a fixed order, so the list grows as the player progresses.
    /// </summary>
    public List<ExpedType> GetListOfAvailableExpedTypes()
    {
        //selects from the list of all expedition types with cases for those that are unlocked
        List<ExpedType> expedsToReturn = new List<ExpedType>()
        {
            ExpedType.mullets, //cheapest
            ExpedType.depot,
            ExpedType.portalKnowledge,
            ExpedType.sewer,
            ExpedType.joyride,
            ExpedType.mystery,
            ExpedType.platMullets
        };
        // Computing has an unlock rule in IsTypeUnlocked but is not added to this list.
        if (IsTypeUnlocked(ExpedType.lair)) expedsToReturn.Add(ExpedType.lair);
        if (IsTypeUnlocked(ExpedType.ritualSite)) expedsToReturn.Add(ExpedType.ritualSite);
        if (IsTypeUnlocked(ExpedType.ruins)) expedsToReturn.Add(ExpedType.ruins);
        if (IsTypeUnlocked(ExpedType.treasure)) expedsToReturn.Add(ExpedType.treasure);
        if(IsTypeUnlocked(ExpedType.artifact)) expedsToReturn.Add(ExpedType.artifact);
        if(IsTypeUnlocked(ExpedType.airshipParts)) expedsToReturn.Add(ExpedType.airshipParts);
        if (IsTypeUnlocked(ExpedType.well)) expedsToReturn.Add(ExpedType.well);
        if(IsTypeUnlocked(ExpedType.craftRecipe)) expedsToReturn.Add(ExpedType.craftRecipe);
        if(IsTypeUnlocked(ExpedType.research)) expedsToReturn.Add(ExpedType.research);
        if(IsTypeUnlocked(ExpedType.tomb)) expedsToReturn.Add(ExpedType.tomb);
        if(IsTypeUnlocked(ExpedType.trollTower)) expedsToReturn.Add(ExpedType.trollTower);
        if(IsTypeUnlocked(ExpedType.barn)) expedsToReturn.Add(ExpedType.barn);
        if(IsTypeUnlocked(ExpedType.crestQuest)) expedsToReturn.Add(ExpedType.crestQuest);
        return expedsToReturn;
    }

    /// <summary>
    /// Returns offers of the given type, or all offers for none, in ascending base distance; if
    /// nothing matches the type, all offers are returned in distance order instead.
    /// </summary>
    public List<Expedition> GetExpeditionsSortDistance(ExpedType type)
    {
        List<Expedition> expedsToReturn = new List<Expedition>();
        foreach (Expedition expedOption in GM.player.expeditions.availableExpeditions)
        {
            if (type == ExpedType.none || type == expedOption.expedType)
            {
                expedsToReturn.Add(expedOption);
            }
        }
        // Sorts on the base distance field, not on the team-specific calculatedDistance that
        // ToggleExpedSort uses.
        expedsToReturn = expedsToReturn.OrderBy(o => o.distance).ToList();
        if (expedsToReturn.Count > 0)
        {
            return expedsToReturn; //returns all matching expeds in dist order
        }
        else
        {
            // Only reached when the filtered list came back empty, so the fallback list starts
            // empty and holds every offer.
            foreach (Expedition expedOption in GM.player.expeditions.availableExpeditions)
            {
                expedsToReturn.Add(expedOption);
            }
        }
        expedsToReturn = expedsToReturn.OrderBy(o => o.distance).ToList();
        //if no expeds of the given type were found, then just order all of them
        return expedsToReturn;
    }

    /// <summary>
    /// Two passes: make sure each of the enum values 0 through 7 has at least one offer, then top
    /// the pool up with random-type offers until it reaches numAvailableExpeditions.
    /// </summary>
    public void GenerateAvailExpeds()
    {
        //check each type has at least one matching expedition
        for (int i = 0; i < 8; i++)
        {
            // The placeholder passed below is not in the pool, so ReplaceAvailExped removes
            // nothing and only adds: a new offer of that type for the seven standard types, or a
            // random one if the pool is below its cap for any other value.
            if (GM.player.expeditions.FindAvailExpedOfType((ExpedType)i) == null)
            {
                //at least one of that type does not exist, so generate it
                ReplaceAvailExped(new Expedition() {expedType = (ExpedType)i });
            }
        }

        // Standard-type additions above can push the pool past its cap; this loop only adds while
        // below it and never trims.
        while (GM.player.expeditions.availableExpeditions.Count < GM.player.expeditions.numAvailableExpeditions)
        {
            //fill the rest with random choices
            Expedition expedNew = new Expedition(ExpedType.random, expedFeature.level, GM);
            GM.player.expeditions.availableExpeditions.Add(expedNew);
        }
    }

    /// <summary>
    /// Samples up to five random teams and returns the first active expedition found; it can return
    /// null even when some team has one, and returns null at once with no teams.
    /// </summary>
    public Expedition GetRandomExpedition()
    {
        int totalTeams = GM.player.expeditions.expeditionTeams.Count;
        if (totalTeams == 0) return null;
        for (int i = 0; i < 5; i++) //just try up to five times
        {
            // Unity's integer Random.Range excludes the upper bound, so the index stays within 0
            // to totalTeams - 1.
            int randExpedIndex = Random.Range(0, totalTeams);
            if(GM.player.expeditions.expeditionTeams[randExpedIndex].expedition != null)
            {
                return GM.player.expeditions.expeditionTeams[randExpedIndex].expedition;
            }
        }

        return null;
    }

    /// <summary>
    /// Sums assigned workers over all teams, returning 0 when expedition data is not loaded yet so
    /// callers during startup get a safe count.
    /// </summary>
    public int GetTotalExpedWorkers()
    {
        int totalAssigned = 0;
        if (GM.player.expeditions == null) return 0;
        if (GM.player.expeditions.expeditionTeams == null) return 0;
        foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            totalAssigned += team.assignedWorkers;
        }
        return totalAssigned;
    }

    //used when queueing an expedition
    public ExpeditionTeam GetTeamThatHasExped(Expedition exped)
    {
        // Matches by reference, so only the exact expedition object a team holds is found; returns
        // null if no team holds it.
        foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            if (team.expedition == exped)
            {
                return team;
            }
        }
        return null;
    }

    /// <summary>
    /// Lifetime failure count summed over all current teams.
    /// </summary>
    public int GetTotalExpedFailures()
    {
        int failures = 0;
        foreach(ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            failures += team.failedExpeds;
        }
        return failures;
    }
    /// <summary>
    /// Lifetime success count summed over all current teams.
    /// </summary>
    public int GetTotalExpedSuccess()
    {
        int success = 0;
        foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            success += team.completedExpeds;
        }
        return success;
    }

    /// <summary>
    /// Lifetime distance summed over all current teams.
    /// </summary>
    public double GetTotalTravelDistance()
    {
        double totalDistance = 0d;
        foreach(ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            totalDistance += team.distanceTraveled;
        }
        return totalDistance;
    }

    /// <summary>
    /// Halves both remaining distance and remaining prep time for every team with an expedition;
    /// finished expeditions at zero stay at zero.
    /// </summary>
    public void HalveExpeditions()
    {
        foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            if (team.expedition != null)
            {
                team.expedition.distanceRemaining *= 0.5f;
                team.expedition.prepTimeLeft *= 0.5f;
            }
        }
    }

    /// <summary>
    /// Types with no case here fall to the default and count as unlocked, which covers the seven
    /// base types; each gated type checks one progress value elsewhere in the game.
    /// </summary>
    public bool IsTypeUnlocked(ExpedType type) //used to determine if expedition types should appear in the remove/replace menu
    {
        switch (type)
        {
            case ExpedType.airshipParts:
                if (GM.player.GetFeature(Feature.expedition).level >= 20)
                {
                    return true;
                }
                break;
            case ExpedType.artifact:
                if (System.Convert.ToInt32(GM.player.researchLab.GetResearchBonus(117, GM)) >= 1) //res 117 exped artifacts
                {
                    return true;
                }
                break;
            case ExpedType.barn:
                if (GM.player.GetFeature(Feature.garden).level >= 4)
                {
                    return true;
                }
                break;
            // Computing is gated here but is not offered through GetListOfAvailableExpedTypes, so
            // this case matters for UpdateTeamAutomation's buttons.
            case ExpedType.computing:
                if (GM.player.computing.GetUpgradeValue(9) >= 1d)
                {
                    return true;
                }
                break;
            case ExpedType.craftRecipe:
                Faction fac = GM.player.GetFaction(7);
                // A missing faction means the type stays locked instead of throwing on the level
                // check.
                if (fac == null) return false;
                if (fac.level >= 10)
                {
                    return true;
                }
                break;
            case ExpedType.crestQuest:
                if (GM.player.quester.GetQuestUpgrade(520).level > 0)
                {
                    return true;
                }
                break;
            case ExpedType.lair:
                if (GM.player.maps.GetMap(MapType.infinity, 6).ConvertToInfinityPortal().IsThresholdMet(2))
                {
                    return true;
                }
                break;
            case ExpedType.research:
                if (GM.player.artifactory.GetArtifactBonus(172, GM) >= 1d)
                {
                    return true;
                }
                break;
            case ExpedType.ritualSite:
                if (System.Convert.ToInt32(GM.player.researchLab.GetResearchBonus(101, GM)) >= 1) //res 101 is rituals
                {
                    return true;
                }
                break;
            case ExpedType.ruins:
                if (System.Convert.ToInt32(GM.player.researchLab.GetResearchBonus(102, GM)) >= 1) //res 102 is ruins
                {
                    return true;
                }
                break;
            case ExpedType.tomb:
                if (GM.player.GetFeature(Feature.library).level >= 5)
                {
                    return true;
                }
                break;
            case ExpedType.treasure:
                if (GM.player.GetFeature(Feature.expedition).level >= 6)
                {
                    return true;
                }
                break;
            case ExpedType.trollTower:
                if (GM.player.researchLab.GetResearchBonus(121, GM) >= 1d)
                {
                    return true;
                }
                break;
            case ExpedType.well:
                if (GM.player.GetFeature(Feature.blacksmith).level >= 6)
                {
                    return true;
                }
                break;
            // Any type without a listed rule, including none, is treated as unlocked.
            default:
                return true;
        }
        return false;
    }

    //button - only for cheaters lol
    public void RefreshAllExpeditions() //this is just for cheats testing, no point in keeping expeditions around
    {
        //choose new list of expeditions and reopen
        GM.player.expeditions.availableExpeditions.Clear();
        // Generating fills the pool up to the cap in one pass, so this loop normally runs once; it
        // then redraws the list for the selected team.
        while (GM.player.expeditions.availableExpeditions.Count < GM.player.expeditions.numAvailableExpeditions)
        {
            GenerateAvailExpeds();
        }

        ShowAvailableExpeditions(selectedTeam);
    }

    //button
    public void RejectExpedition()
    {
        // A rejection needs a charge; the counter is decremented only after the replacement
        // succeeds.
        if (GM.player.expeditions.expedRejections <= 0) return; //just in case or cheats, etc

        // Swapping the offer out first means the list reopened below already shows its
        // replacement.
        ReplaceAvailExped(selectedExpedition); //this removes it from the list, adds a new one, and refreshes the list screen
        CloseExpeditionDetails();

        ShowAvailableExpeditions(selectedTeam);

        // The count label is refreshed here as well, because SetupOnStartup is not run on this
        // path.
        GM.player.expeditions.expedRejections -= 1;
        rejectionsText.text = GM.player.expeditions.expedRejections.ToString("n0");
    }

    //removes the expedition from the available list, then either:
    // specific type: adds the specific type
    // random: adds a random type
    public void ReplaceAvailExped(Expedition expedToReplace)
    {
        // Removal is by reference and does nothing if the expedition is not in the pool, which
        // GenerateAvailExpeds and ShowAvailableExpeditions rely on when passing a fresh
        // placeholder.
        GM.player.expeditions.availableExpeditions.Remove(expedToReplace);
        Expedition expedNew;
        // Standard types are always replaced with a new offer of the same type, even above the
        // cap, so each standard slot keeps an offer; other types get a random replacement only
        // while the pool is below numAvailableExpeditions.
        switch (expedToReplace.expedType)
        {
            case ExpedType.mullets:
            case ExpedType.joyride:
            case ExpedType.mystery:
            case ExpedType.depot:
            case ExpedType.platMullets:
            case ExpedType.portalKnowledge:
            case ExpedType.sewer:
                //these ended up being lumped together - normal, specific expeditions
                expedNew = new Expedition(expedToReplace.expedType, expedFeature.level, GM);
                GM.player.expeditions.availableExpeditions.Add(expedNew);
                break;
            default: //basically this is just random type expeditions
                if (GM.player.expeditions.availableExpeditions.Count >= GM.player.expeditions.numAvailableExpeditions) break;
                expedNew = new Expedition(ExpedType.random, expedFeature.level, GM);
                GM.player.expeditions.availableExpeditions.Add(expedNew);
                break;
        };
    }

    //button
    public void ResetTeamResets()
    {
        // Clearing the reset counter costs a flat 25 of this resource; with less the button does
        // nothing.
        if (GM.player.GetResource(ResourceType.mullets6).amount < 25d) return;
        GM.player.SpendResource(ResourceType.mullets6, 25d);
        selectedTeam.numberOfPointResets = 0;
        ShowExpeditionTeamDetails(selectedTeam);
    }

    //button
    public void ResetTeamUpgrades()
    {
        // Only checks that the reset is affordable; what ResetUpgrades changes happens inside the
        // team, and this handler does not redraw the panel.
        if (GM.player.GetResource(ResourceType.mullets5).amount >= selectedTeam.CalcResetCost())
        {
            selectedTeam.ResetUpgrades(GM);
        }
    }

    //button
    public void SelectPreferredExpedType(int typeNum)
    {
        // The int from the button is cast straight to the enum, so each button's argument must
        // equal the enum value of its type, in line with UpdateTeamAutomation's button order.
        selectedTeam.preferredType = (ExpedType)typeNum;
        UpdateTeamAutomation();
    }

    //button
    public void SetAutomationForAllTeams()
    {
        // Copies the three automation settings from the selected team to every other team;
        // upgrades, workers and current expeditions are left alone.
        foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            if (team != selectedTeam)
            {
                team.autoClaimDepart = selectedTeam.autoClaimDepart;
                team.preferCheapest = selectedTeam.preferCheapest;
                team.preferredType = selectedTeam.preferredType;
            }
        }
        GM.PopUpBox("Expedition Automation Set", "You've set all your expedition teams to match the automation settings for this team!", 2, Feature.expedition,
                        "Icons/UI/exclamation", null);

        // Every occupied slot redraws its automation display so the copied settings show at once.
        foreach (ExpeditionSlot slot in expeditionSlots)
        {
            if (slot.expedTeam != null) slot.UpdateAutomation();
        }
    }



    /// <summary>
    /// Mirrors the three counters into feature alerts 0, 1 and 2, adding or clearing each one, then
    /// flashes the menu only when the player's expedition alert setting is on.
    /// </summary>
    public void SetMenuAlertIcon()
    {
        if (finishedExpeds > 0)
        {
            expedFeature.AddAlert(0, "An expedition team has completed their expedition!");
        }
        else
        {
            expedFeature.ClearAlert(0);
        }

        if (teamsWithPoints > 0)
        {
            expedFeature.AddAlert(1, "An expedition team has upgrade points to spend!");
        }
        else
        {
            expedFeature.ClearAlert(1);
        }

        if (vacantExpeds > 0)
        {
            expedFeature.AddAlert(2, "An expedition team is sitting around doing nothing!");
        }
        else
        {
            expedFeature.ClearAlert(2);
        }


        // Alerts above are kept up to date even with the setting off; only the menu flash is
        // skipped.
        if (!GM.player.settings.IsEnabled(SettingType.expedAlert)) return; //ignore the popups if the setting is off

        if (teamsWithPoints > 0 || finishedExpeds > 0 || vacantExpeds > 0)
        {
            GM.menuController.SetAlert(Feature.expedition, 5f);
        }
    }

    //button
    public void ShowTeamAutomationPanel()
    {
        // Opens the automation panel and immediately draws it from selectedTeam, so a team must
        // already be selected.
        GM.TabSwitcher(automationPanel, true, false);
        UpdateTeamAutomation();
    }

    /// <summary>
    /// Selects the given team and its slot, then fills the standard box with one offer for each
    /// type value 1 to 7 and the random box with every other offer in the current list order.
    /// </summary>
    public void ShowAvailableExpeditions(ExpeditionTeam team)
    {
        Hint hint = GM.player.GetHint(16);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "These boxes show an expedition's type, level, rarity, and expected duration - choose one of these to see more details", "Look\nHere", 0);
            hint.CompleteHint();
        }

        // Sets selectedTeam and selectedSlot together from the team's slot index, which the start
        // and reject buttons later rely on.
        availableWindowOpen = true;
        selectedTeam = team;

        selectedSlot = expeditionSlots[team.slot];

        GM.TabSwitcher(availableExPanel, true, false);

        // Passing 0 changes no setting; it only syncs the time and distance buttons to the stored
        // preference.
        ToggleTimeDistance(0); //use the current distance/time preference
        
        // Standard slot i-1 shows type i; a missing type gets a new offer created on the spot so
        // each of the seven slots always has an expedition to show.
        for(int i = 1; i < 8; i++)
        {
            Expedition expedOfType = GM.player.expeditions.FindAvailExpedOfType((ExpedType)i);
            if(expedOfType == null)
            {
                // The placeholder is not in the pool, so this only adds a new offer of that type,
                // which the lookup on the next line then finds.
                ReplaceAvailExped(new Expedition() { expedType = (ExpedType)i});
                expedOfType = GM.player.expeditions.FindAvailExpedOfType((ExpedType)i);
            }
            availStdSlots[i-1].LoadAvailableExpedition(expedOfType, GM, selectedTeam);
        }

        // Counts entries placed in the random box; the box must hold at least as many slots as
        // there are non-standard offers, since the index is not checked.
        int c = 0;
        foreach(Expedition expedOption in GM.player.expeditions.availableExpeditions)
        {
            switch (expedOption.expedType)
            {
                case ExpedType.mullets:
                case ExpedType.portalKnowledge:
                case ExpedType.joyride:
                case ExpedType.mystery:
                case ExpedType.depot:
                case ExpedType.platMullets:
                case ExpedType.sewer:
                    break;
                case ExpedType.none:
                default:
                    // Loading a slot may show it; slots left over after the last random offer are
                    // hidden by the loop below.
                    availRandSlots[c].LoadAvailableExpedition(expedOption, GM, selectedTeam);
                    c++;
                    break;
            }
        }
        // Hides random slots not used this time so entries left from a previous, longer list do
        // not remain visible.
        for(; c < availRandSlots.Length; c++)
        {
            availRandSlots[c].gameObject.SetActive(false);
        }
    }

    //from the button on the team detail screen
    public void ShowAvailableFromTeamPanel()
    {
        // Reuses selectedTeam from the team panel, then hides the team panel so the list appears
        // in its place.
        ShowAvailableExpeditions(selectedTeam);
        GM.TabSwitcher(exTeamPanel, false, false);
    }

    /// <summary>
    /// Fills the details panel for one offer as seen by the selected team: team-specific distance,
    /// time and success chance, discounted costs, and whether the begin and reject buttons are
    /// usable.
    /// </summary>
    public void ShowExpeditionDetails(Expedition curEx)
    {
        Hint hint = GM.player.GetHint(17);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "This panel shows more info, most importantly what the expedition costs - if you are ok with the cost, click the undertake expedition button!", "Look\nHere", 0);
            hint.CompleteHint();
        }

        //open details window
        selectedExpedition = curEx;
        // Speed is refreshed first because the time estimate below depends on the team's current
        // speed.
        selectedTeam.UpdateSpeed(GM);
        GM.TabSwitcher(exDetailsPanel, true, false);
        
        exImage.sprite = Resources.Load<Sprite>("Icons/Expedition/" + curEx.expedType.ToString());
        exRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + curEx.expedRarity.ToString());

        detailsText.text = curEx.GetTypeDesc();
        longDetailsText.text = curEx.GetTypeLongDesc();
        levelText.text = curEx.level.ToString();
        
            //this function both sets the actual distance determined, but it also returns that distance
            distanceText.text = curEx.DetermineActualDistance(selectedTeam, false, GM).ToString("n1") + " km";

            bool validDistance = true;
            // The distance is checked against the team's maximum; a red label and a disabled begin
            // button mark expeditions too far for this team.
            if (curEx.calculatedDistance > selectedTeam.GetMaxDistance(GM))
            {
                distanceText.color = Color.red;
                validDistance = false;
            }
            else
            {
                distanceText.color = Color.white;
            }
            
        
        // The final false argument to CalcTimeRemaining is also what the offer panel passes, while
        // the team panel passes true for a running expedition.
        timeLeftText.text = DisplayConversions.FormatTime_D_H_M_S(curEx.CalcTimeRemaining(GM, selectedTeam, false), 2);


        //don't start exped if you don't have the resources
        exSuccessChance.text = curEx.CalcSuccessChance(GM, selectedTeam).ToString("P1");

        // Tracks whether every discounted cost is affordable; any box reporting a shortfall
        // disables the begin button.
        bool enoughRes = true;
        int resettingBoxNum = 0;
        string messageToPass;

        foreach (Resource cost in curEx.costToUndertake)
        {
            // The discount is applied to a copy, so the offer's stored costs stay undiscounted
            // until ChargeCosts runs at start; the shown cost is floored at 1, so 0.4 displays as
            // 1.
            Resource discounted = new Resource(cost.type, cost.amount);
            discounted.amount /= selectedTeam.GetCostDiscount(GM);
            if(discounted.amount < 1d)
            {
                discounted.amount = 1d; //guarantee of something at least
            }
            if (!exDetailsResCostBox[resettingBoxNum].AddResourceCost(discounted))
            {
                enoughRes = false;
            }
            resettingBoxNum++;
        }
        // Twelve cost boxes are assumed: an expedition with more than twelve costs would run past
        // the cached array, and any unused boxes are hidden.
        for(; resettingBoxNum < 12; resettingBoxNum++) //use a for loop to reset the cost boxes that werent set
        {
            exDetailsResCostBox[resettingBoxNum].gameObject.SetActive(false);
        }

        messageToPass = "";

        // When the begin button is blocked its tooltip explains why, using the distance message,
        // the cost message, or both.
        if (!enoughRes || !validDistance)
        {
            //message overwriting - mesages below are result of both true
            int mistAlakeShake = 0;
            beginExButton.interactable = false;
            if (!validDistance)
            {
                messageToPass = "Your team cannot travel this far!  Turds!";
                mistAlakeShake++;
            }
            if (!enoughRes)
            {
                if (mistAlakeShake > 0)
                {
                    messageToPass += "\nAlso, y";
                }
                else
                {
                    messageToPass += "Y";
                }
                messageToPass += "ou cannot afford to fund this expedition!  Farts!";
                mistAlakeShake++;
            }
            else
            {
                messageToPass = "Your team cannot travel this far!";
            }
            // The tooltip is keyed by the button's object name, so each tooltip target needs a
            // distinct name.
            GM.tooltipPopup.tooltips[beginExButton.name] = messageToPass;
        }
        else
        {
            beginExButton.interactable = true;
            GM.tooltipPopup.tooltips[beginExButton.name] = "";
        }

        //rejections
        if (GM.player.expeditions.expedRejections <= 0)
        {
            // Rejection is only offered while charges remain; RejectExpedition also checks the
            // count itself.
            rejectExButton.interactable = false;
            rejectExButtonLabel.text = "Cannot\nReject";
            GM.tooltipPopup.tooltips[rejectExButton.name] = "You don't have any available rejections!";
        }
        else
        {
            rejectExButton.interactable = true;
            rejectExButtonLabel.text = "Reject\nExpedition";
            GM.tooltipPopup.tooltips[rejectExButton.name] = "";
        }
    }

    /// <summary>
    /// Fills the results panel for a finished expedition; rewardID selects a single large reward
    /// box for certain expedition types or special codes, otherwise item and resource rewards go
    /// into the small boxes, and the last stored note is shown, so completedExpeditionNotes must
    /// not be empty.
    /// </summary>
    public void ShowExpeditionRewards(Expedition expedition, int rewardID = 0)
    {
        //expedition rewards window

        GM.TabSwitcher(exRewardPanel, true, false);

        rewardExImage.sprite = Resources.Load<Sprite>("Icons/Expedition/" + expedition.expedType.ToString());
        rewardDetailsText.text = expedition.GetTypeDesc();
        rewardLongDetailsText.text = expedition.GetTypeLongDesc();
        rewardLevelText.text = expedition.level.ToString();
        rewardExRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + expedition.expedRarity.ToString());
        GM.tooltipPopup.tooltips[rewardExRarity.name] = "This expedition was " + expedition.expedRarity.ToString();
        rewardDurationText.text = DisplayConversions.FormatTime_D_H_M_S(expedition.timeUnderway, 2);
        rewardCompletedForText.text = DisplayConversions.FormatTime_D_H_M_S(expedition.timeComplete, 2);
        rewardDistanceText.text = expedition.distance.ToString("n1") + " km";

        //load in the cost resources (first row)
        int costBoxNum = 0;
        // Costs shown here are the ones stored at start, which ChargeCosts already reduced to the
        // amount actually paid.
        foreach (Resource cost in expedition.costToUndertake)
        {
            CustomFunx.ShowObject(exRewardsResCostBoxes[costBoxNum].gameObject);
            exRewardsResCostBoxes[costBoxNum].AddResource(cost);
            costBoxNum++;
        }
        // Twelve boxes per row are assumed for both costs and rewards; spare boxes are hidden so
        // stale entries from an earlier result do not show.
        for (; costBoxNum < 12; costBoxNum++) //turn off all unneeded boxes
        {
            CustomFunx.HideObject(exRewardsResCostBoxes[costBoxNum].gameObject);
        }

        //load in the reward resources

        int rewardBoxNum = 0;
        bool bigRewardBox = false;
        //check if bigRewardBox is needed.

        if (rewardID == -42) //cards!
        {
            // The negative codes are checked before the type-based cases, so they take the large
            // box for any expedition type.
            exBigRewardBox.gameObject.SetActive(true);
            exBigRewardBox.ShowAtPage(12); //at boxcard index - symbolic, maybe less hardcodey
            bigRewardBox = true;
        }
        else if (rewardID == -69)
        {
            exBigRewardBox.gameObject.SetActive(true);
            exBigRewardBox.ShowClass(19); //index of the coldhearted business class within the class database
            bigRewardBox = true;
        }
        else if (expedition.expedType == ExpedType.craftRecipe && rewardID > 1)
        {
            // For the typed rewards an id above 1 selects the large box; with 0 or 1 the small-box
            // branch below is used instead.
            exBigRewardBox.gameObject.SetActive(true);
            exBigRewardBox.AddCraftingEquipment(new ItemData(rewardID), false);
            bigRewardBox = true;
        }
        else if (expedition.expedType == ExpedType.artifact && rewardID > 1)
        {
            exBigRewardBox.gameObject.SetActive(true);
            exBigRewardBox.LoadArtifact(new ArtifactData(rewardID));
            bigRewardBox = true;
        }
        else if (expedition.expedType == ExpedType.tomb && rewardID > 1)
        {
            exBigRewardBox.gameObject.SetActive(true);
            exBigRewardBox.LoadBook(BookDB.GetBookData(rewardID));
            bigRewardBox = true;
        }
        else if (expedition.expedType == ExpedType.research && rewardID > 1)
        {
            exBigRewardBox.gameObject.SetActive(true);
            exBigRewardBox.LoadResearch(new ResearchData(rewardID));
            bigRewardBox = true;
        }
        else if (expedition.expedType == ExpedType.trollTower && rewardID > 1)
        {
            exBigRewardBox.gameObject.SetActive(true);
            exBigRewardBox.LoadTroll(rewardID);
            bigRewardBox = true;
        }
        else
        {
            exBigRewardBox.gameObject.SetActive(false);
            // Items fill the small boxes first, followed by the optional computing component and
            // then resources, all sharing one running index.
            foreach (Item reward in expedition.expeditionItemRewards)
            {
                // Items stop at the end of the box array, which the resource loop below does not
                // check.
                if (rewardBoxNum >= exRewardsResRewardsBoxes.Length) break;
                CustomFunx.ShowObject(exRewardsResRewardsBoxes[rewardBoxNum].gameObject);
                exRewardsResRewardsBoxes[rewardBoxNum].AddItem(reward);
                rewardBoxNum++;
            }
            // The computing component is drawn into box 0 with its own icon, tooltip and rare
            // glow, and the running index moves on by one.
            if (expedition.expedType == ExpedType.computing && rewardID > 1)
            {
                exRewardsResRewardsBoxes[0].icon.sprite = Resources.Load<Sprite>("Icons/UI/computing/components/" + rewardID.ToString());
                exRewardsResRewardsBoxes[0].quantityText.text = "";
                exRewardsResRewardsBoxes[0].ShowGlowSprite(Rarity.rare);
                exRewardsResRewardsBoxes[0].HideAllPropertySlots();
                Component c = new Component(rewardID, 0);
                GM.tooltipPopup.tooltips[exRewardsResRewardsBoxes[0].tooltipImage.name] = c.GetData().name + "\n\n" + c.GetData().desc;
                rewardBoxNum++;
            }
            // Resources continue from wherever items and the component left off.
            foreach (Resource reward in expedition.expeditionResourceRewards)
            {
                CustomFunx.ShowObject(exRewardsResRewardsBoxes[rewardBoxNum].gameObject);
                exRewardsResRewardsBoxes[rewardBoxNum].AddResource(reward);
                rewardBoxNum++;
            }
        }

        // With nothing placed in any box and no large reward, the failure text is shown instead.
        if(rewardBoxNum == 0 && !bigRewardBox)
        {
            rewardFailureText.SetActive(true);
        }else
        {
            rewardFailureText.SetActive(false);
        }

        // Runs from the final reward count, so every box after the last used one is hidden.
        for (; rewardBoxNum < 12; rewardBoxNum++)//turn off all unneeded boxes
        {
            CustomFunx.HideObject(exRewardsResRewardsBoxes[rewardBoxNum].gameObject);
        }

        //show previous completion message

        rewardCompletionDescText.text = completedExpeditionNotes[completedExpeditionNotes.Count - 1]; //to the latest one
    }

    /// <summary>
    /// Selects the team and redraws its whole panel: level and XP, reset buttons, workers,
    /// automation box, nine upgrade levels, derived stat values, and either its current expedition
    /// or the idle state.
    /// </summary>
    public void ShowExpeditionTeamDetails(ExpeditionTeam team) //the window for the team dets
    {
        Hint hint = GM.player.GetHint(18);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.upLeft, -420, -56, "This is the team's level and exp - levels give upgrade points that you can spend to make the team better", "Look\nHere", 102);
            hint.CompleteHint();
        }

        GM.TabSwitcher(exTeamPanel, true, false);
        selectedTeam = team;
        // Speed is recalculated first so the time remaining shown below uses the current value.
        selectedTeam.UpdateSpeed(GM); //force the speed so the time remaining is up to date

        ExTeamNameText.text = selectedTeam.ReturnTeamName();
        teamLevelText.text = selectedTeam.level.ToString();

        // The bar shows progress within the current level; for example exp 150, expLast 100 and
        // expNext 300 give 50/200, a value of 0.25.
        double minExp = selectedTeam.exp - selectedTeam.expLast;
        double maxExp = selectedTeam.expNext - selectedTeam.expLast;
        teamExpSlider.value = (float)(minExp / maxExp);
        teamXpText.text = DisplayConversions.Display_KMBT(minExp) + "/" + DisplayConversions.Display_KMBT(maxExp);

        //reset respec points button
        if(GM.player.GetResource(ResourceType.mullets5).amount >= selectedTeam.CalcResetCost())
        {
            // Enabled only when the player holds enough of this resource for the team's reset
            // cost, which also labels the button.
            resetPointsButton.interactable = true;
        }
        else
        {
            resetPointsButton.interactable = false;
        }
        resetPointsButton.GetComponentInChildren<TMP_Text>().text = selectedTeam.CalcResetCost().ToString("n0");

        //reset the reset button available resets
        if(selectedTeam.numberOfPointResets > 0)
        {
            // The reset-reset button appears only after the team has used at least one reset and
            // is usable only with at least 25 of the resource.
            resetResetButton.gameObject.SetActive(true);
            if(GM.player.GetResource(ResourceType.mullets6).amount >= 25d)
            {
                resetResetButton.interactable = true;
            }
            else
            {
                resetResetButton.interactable = false;
            }
        }else
        {
            resetResetButton.gameObject.SetActive(false);
        }

        teamWorkersText.text = selectedTeam.assignedWorkers.ToString("n0");

        //automation is a purchased item, so this code has to run after we've loaded the purchases
        if(GM.player.GetPurchase(79).purchased > 0)
        {
            // The automation box depends on a purchase, so it stays hidden until purchase 79 is
            // owned.
            automationBox.gameObject.SetActive(true);
            if (selectedTeam.autoClaimDepart)
            {
                automationText.text = "Automation <color=green>Enabled</color>";
            }
            else
            {
                automationText.text = "Automation <color=red>Disabled</color>";
            }
            
        }
        else
        {
            automationBox.gameObject.SetActive(false);
        }

        //upgrades
        int availPoints = selectedTeam.DetermineAvailablePoints(GM);


        // All nine upgrade buttons are enabled together whenever any point is free; per-upgrade
        // limits are left to the team's Upgrade call.
        for (int i = 0; i < 9; i++)
        {
            teamUpgradeLevelText[i].text = "Lv\n" + selectedTeam.upgradeLevels[i].ToString();
            if (availPoints <= 0)
            {
                teamUpgradeButton[i].interactable = false;
            }
            else
            {
                teamUpgradeButton[i].interactable = true;
            }
        }
        //these values are set by calling a calculate function, rather than using the bonus relevant bonus multis which also exist.. 
        //could do it either way
        teamUpgradeValueText[0].text = selectedTeam.GetMaxDistance(GM).ToString("n1") + " km";
        teamUpgradeValueText[1].text = selectedTeam.currentSpeed.ToString("n1") + " kmph";
        teamUpgradeValueText[2].text = selectedTeam.GetCostDiscount(GM).ToString("n2");
        teamUpgradeValueText[3].text = DisplayConversions.Xmult(selectedTeam.GetRewardsBonus(GM));
        teamUpgradeValueText[4].text = "+" + selectedTeam.GetLevelUpgBonus(GM).ToString("n1");
        teamUpgradeValueText[5].text = DisplayConversions.Xmult(selectedTeam.GetLevelIncRedux(GM));
        teamUpgradeValueText[6].text = DisplayConversions.Xmult(selectedTeam.GetXpBonus(GM));
        // teamUpgradeValueText needs at least eleven entries, since index 10 holds the prep time
        // and the others hold values from the team's calculation methods.
        teamUpgradeValueText[10].text = DisplayConversions.FormatTime_D_H_M_S(selectedTeam.GetPrepTime(GM), 2);
        teamUpgradeValueText[7].text = DisplayConversions.Xmult(selectedTeam.GetSuccessChanceUpgradeBonus(GM));
        teamUpgradeValueText[8].text = DisplayConversions.Xmult(selectedTeam.GetCostNerfFromSuccessUpgrade());
        teamUpgradeValueText[9].text = DisplayConversions.Xmult(selectedTeam.GetSpeedNerfFromSuccessUpgrade());

        // Recomputed rather than reusing availPoints, giving the same count shown as text.
        teamUpgradePointsLeftText.text = selectedTeam.DetermineAvailablePoints(GM).ToString("n0");

        //current expedition stats
        bool hasCurrentExped = false;
        // hasCurrentExped ends up true when the team has no expedition or one of type none, which
        // is the idle case; false means a real expedition is assigned.
        if(selectedTeam.expedition == null) //this is the actual current exped
        {
            hasCurrentExped = true;
        }
        else
        {
            if(selectedTeam.expedition.expedType == ExpedType.none)
            {
                hasCurrentExped = true;
            }
        }

        
        // A real expedition is shown with its details; otherwise the idle message and begin button
        // are shown.
        if (!hasCurrentExped)
        {
            teamIdleText.text = "";
            CustomFunx.ShowObject(ExpedDetailsContainer);
            // A finished expedition swaps the abandon button for the claim button, and the begin
            // button stays hidden while any expedition is assigned.
            if(selectedTeam.expedition.distanceRemaining <= 0d)
            {
                abandonExpedButton.SetActive(false);
                claimRewardsButton.SetActive(true);
            } else
            {
                abandonExpedButton.SetActive(true);
                claimRewardsButton.SetActive(false);
            }
            beginExpedButton.SetActive(false);

            teamCurExpedImage.sprite = Resources.Load<Sprite>("Icons/Expedition/" + selectedTeam.expedition.expedType.ToString());
            teamCurExpedRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + selectedTeam.expedition.expedRarity.ToString());
            teamCurExpedLevelText.text = selectedTeam.expedition.level.ToString("n0");
            teamCurExpedDesc.text = selectedTeam.expedition.GetTypeDesc();
            // Passes true here, while the offer panel passes false for the same time estimate.
            teamCurExpedTimeLeft.text = DisplayConversions.FormatTime_D_H_M_S(selectedTeam.expedition.CalcTimeRemaining(GM, selectedTeam, true), 2);
            teamCurExpedSuccessChance.text = (selectedTeam.expedition.CalcSuccessChance(GM, selectedTeam)).ToString("P1");
        }
        else
        {
            // Only the begin button remains, leading to the offer list through
            // ShowAvailableFromTeamPanel.
            teamIdleText.text = "This team is sitting around doing nothing!";
            CustomFunx.HideObject(ExpedDetailsContainer);
            abandonExpedButton.SetActive(false);
            beginExpedButton.SetActive(true);
            claimRewardsButton.SetActive(false);
        }
    }

    /// <summary>
    /// Acts as a toggle: a second call closes the overlay, otherwise it opens and fills hero count,
    /// party effect, per-type metrics, success and failure totals, and bonus text.
    /// </summary>
    public void ShowFeatureOverlayPanel()
    {
        if (overlayOpen)
        {
            CloseFeatureOverlay();
        }
        else
        {
            overlayOpen = true;
            GM.TabSwitcher(featureOverlayPanel, true, false);
            expedHeroesText.text = expedParty.heroes.Count.ToString();
            expedHeroEffectText.text = DisplayConversions.Xmult(expedParty.CalculatePartyEffect(GM));

            // Zeroed before the type boxes update, so the totals shown afterwards are whatever
            // their UpdateMetric calls leave in these public fields.
            successCount = 0;
            failCount = 0;
            foreach (ExpedTypeBox exped in expedTypeBoxes)
            {
                exped.UpdateMetric();
            }
            totalSuccessText.text = successCount.ToString();
            totalfailureText.text = failCount.ToString();

            UpdateOverlayBonusText();
        }
    }

    /// <summary>
    /// Shows the selected team's lifetime stats as six newline-separated values: total, successes,
    /// failures, distance, time underway and idle time.
    /// </summary>
    public void ShowTeamStatsPanel()
    {
        GM.TabSwitcher(statsPanel, true, false);
        // The total is derived as successes plus failures rather than stored.
        int totalExpeds = selectedTeam.completedExpeds + selectedTeam.failedExpeds;
        //the total is for multi line text - the : chars are interprtetd as a separator
        teamStatsText.text = totalExpeds + "\n" + selectedTeam.completedExpeds + "\n" + selectedTeam.failedExpeds + "\n" + selectedTeam.distanceTraveled.ToString("n1") + " km" + 
            "\n" + DisplayConversions.FormatTime_D_H_M_S(selectedTeam.timeUnderway, 3) + "\n" + DisplayConversions.FormatTime_D_H_M_S(selectedTeam.timeIdle, 2);
    }

    /// <summary>
    /// The parameterless overload is what the button reaches; C# prefers it over the
    /// optional-argument version for a call with no arguments, and it passes selectedExpedition
    /// through.
    /// </summary>
    public void StartExpedition()
    {
        //start the expedition from the exped team page button
        StartExpedition(selectedExpedition);
    }

    //button on individual expedition
    public void StartExpedition(Expedition expedToStart = null)
    {
        //tell current selected team to take this expedition and charge the resources

        if (expedToStart == null)
        {
            // A null argument starts selectedExpedition; otherwise the given expedition also
            // becomes selectedExpedition, since ChargeCosts and ReplaceAvailExped below read that
            // field.
            selectedTeam.expedition = selectedExpedition;
        }else
        {
            selectedTeam.expedition = selectedExpedition = expedToStart;
        }
        // The true argument commits the team-specific distance to the expedition; this path
        // commits distance before setting prep time, while ClaimReplaceExpedition sets prep time
        // first.
        selectedTeam.expedition.DetermineActualDistance(selectedTeam, true, GM); //final update of distance traveled, also update preptime
        selectedTeam.expedition.SetPrepTime(GM, selectedTeam);
        // selectedSlot must belong to selectedTeam here, as ShowAvailableExpeditions arranges, or
        // the wrong slot would load the expedition.
        selectedSlot.LoadNewExpedition();
        // Costs are taken only after the team holds the expedition; ReplaceAvailExped then drops
        // it from the offer pool and adds a replacement.
        ChargeCosts(selectedExpedition, selectedTeam);
        ReplaceAvailExped(selectedExpedition);
        CloseExpeditionDetails();
        CloseAvailableExpeditions();
        // Runs the full setup as a refresh so slots, alerts and bonuses reflect the new
        // expedition.
        SetupOnStartup();
    }

    //button
    public void ToggleCheapestShortest(int which)
    {
        // 0 selects cheapest, 1 selects shortest, and any other value changes nothing but still
        // redraws the automation panel.
        switch (which)
        {
            case 0:
                selectedTeam.preferCheapest = true;
                break;
            case 1:
                selectedTeam.preferCheapest = false;
                break;
        }
        UpdateTeamAutomation();
    }

    /// <summary>
    /// Reorders the shared offer list: 1 by ascending and 2 by descending team-specific distance, 3
    /// by type enum value; any other value only recalculates and redraws.
    /// </summary>
    public void ToggleExpedSort(int which)
    {

        //update all expeds with distances for this selected team
        foreach(Expedition exped in GM.player.expeditions.availableExpeditions)
        {
            // calculatedDistance depends on the team, so it is refreshed for selectedTeam first,
            // passing false so nothing is committed.
            exped.DetermineActualDistance(selectedTeam, false, GM);
        }

        // The standard slots look up offers by type, so the new order shows mainly in the random
        // box.
        switch (which)
        {
            case 1: //distance ascending
                GM.player.expeditions.availableExpeditions =
                    GM.player.expeditions.availableExpeditions.OrderBy(exped => exped.calculatedDistance).ToList();
                break;
            case 2: //distance dscending
                GM.player.expeditions.availableExpeditions =
                    GM.player.expeditions.availableExpeditions.OrderByDescending(exped => exped.calculatedDistance).ToList();
                break;
            case 3: //type
                GM.player.expeditions.availableExpeditions =
                    GM.player.expeditions.availableExpeditions.OrderBy(exped => exped.expedType).ToList();
                break;
        }
        // The redraw also resets both selectedTeam and selectedSlot to the team passed in.
        ShowAvailableExpeditions(selectedTeam); //reload list
    }
    //button
    public void ToggleTeamAutoClaim()
    {
        // Flips automation for the selected team only, then redraws both the automation panel and
        // the team panel so the enabled and disabled text updates.
        selectedTeam.autoClaimDepart = !selectedTeam.autoClaimDepart;
        UpdateTeamAutomation();
        ShowExpeditionTeamDetails(selectedTeam);
    }

    /// <summary>
    /// 1 switches the offer list to time, 2 to distance, both redrawing the list; any other value
    /// only syncs the buttons, which ShowAvailableExpeditions uses to avoid calling itself again.
    /// </summary>
    public void ToggleTimeDistance(int which)
    {
        switch (which)
        {
            case 1:
                GM.player.expeditions.showTimeSetting = true;
                ShowAvailableExpeditions(selectedTeam);
                break;
            case 2:
                GM.player.expeditions.showTimeSetting = false;
                ShowAvailableExpeditions(selectedTeam);
                break;
            default: //assume case 0
                break;
        }
        // The button for the active mode is disabled, so only the other mode can be picked.
        if (GM.player.expeditions.showTimeSetting)
        {
            displayTimeBtn.interactable = false;
            displayDistBtn.interactable = true;
        }
        else
        {
            displayTimeBtn.interactable = true;
            displayDistBtn.interactable = false;
        }
        
    }

    /// <summary>
    /// Writes nine newline-separated values in a fixed order that the overlay labels must match:
    /// speed, distance, cost, rewards, rarity, success, prep time, rejection time and upgrade
    /// points.
    /// </summary>
    public void UpdateOverlayBonusText()
    {
        // Cost and prep time are shown inverted, so a cost multiplier of 0.8 displays as 1.25x.
        expedBonusesText.text = DisplayConversions.Xmult(expedSpeedMult) + "\n" + DisplayConversions.Xmult(expedDistanceMult) + "\n" + DisplayConversions.Xmult(1 / expedCostMult)
            + "\n" + DisplayConversions.Xmult(expedRewardMult) + "\n" + DisplayConversions.Xmult(expedRarityMult) + "\n" + DisplayConversions.Xmult(expedSuccessMult) + "\n" +
            DisplayConversions.Xmult(1 / expedPrepTimeBonus) + "\n" + DisplayConversions.FormatTime_D_H_M_S(GM.player.expeditions.GetRejectionTime(GM), 2) + "\n"
            + expedTeamUpgPoints.ToString();
    }

    /// <summary>
    /// Updates the feature level, XP bar and XP text in the header.
    /// </summary>
    public void UpdateFeatureXP() //this replaces the one in the main script
    {
        expedLevelText.text = GM.expeditionMgr.expedFeature.level.ToString("n0");
        expedXPbar.value = expedFeature.GetXpPercentage();
        expedXpText.text = expedFeature.GetXpString();
    }

    /// <summary>
    /// Rebuilds every expedition multiplier from scratch each call: party effect, hero talents,
    /// building upgrades and global mods, so repeated calls do not compound.
    /// </summary>
    public void UpdateBonuses()
    {
        //when this is called, the times dont account for vacant time or progress that has already been made on expeds

        float expedTalentLevel = (float)expedParty.CalculatePartyEffect(GM);

        // Adds the roll-up over the expedition party to the one over all heroes; each roll-up
        // starts from a base of 1, so one base is removed, giving 1.2 and 1.1 a sum of 1.3 rather
        // than 2.3.
        double talentMultiplierFromHeroesAndUpg = GM.player.TalentBonusRollUp(GM, expedParty.heroes, 5053, 1, 1d);
        talentMultiplierFromHeroesAndUpg += GM.player.TalentBonusRollUp(GM, GM.player.heroes, 5053, 0, 1d) - 1d; //subracting one because we don't want '2'

        // Stays at a neutral 1 until the speed upgrade has at least one level.
        double queststaffDist = 1d;
        //queststaff is now upgrade 2
        if (expedSpeedUpgrade.level > 0)
        {
            queststaffDist = expedSpeedUpgrade.effectAmount;
        }

        // Speed is the product of party effect, talent multiplier, upgrade and global mod, so any
        // of them at zero zeroes the speed.
        expedSpeedMult = expedTalentLevel * talentMultiplierFromHeroesAndUpg * queststaffDist *
            GM.GetGlobalModValue(GlobalModTypes.expedSpeed, true);
        expedRewardMult = GM.GetGlobalModValue(GlobalModTypes.expedRewards, true);
        expedCostMult = GM.GetGlobalModValue(GlobalModTypes.expedCost, true);

        // Same pattern as above for the success talent, reusing the local variable.
        talentMultiplierFromHeroesAndUpg = GM.player.TalentBonusRollUp(GM, expedParty.heroes, 5054, 1, 1d);
        talentMultiplierFromHeroesAndUpg += GM.player.TalentBonusRollUp(GM, GM.player.heroes, 5054, 0, 1d) - 1d; //subracting one because we don't want '2'

        expedSuccessMult = GM.GetGlobalModValue(GlobalModTypes.expedSuccess, true) * talentMultiplierFromHeroesAndUpg;

        // The distance upgrade multiplies onto the global value only once it has a level.
        expedDistanceMult = GM.GetGlobalModValue(GlobalModTypes.expedMaxDistance, true); //univesral first                        
        if (expedDistanceUpgrade.level > 0)
        {
            expedDistanceMult *= expedDistanceUpgrade.effectAmount;
        }

        expedRarityMult = GM.GetGlobalModValue(GlobalModTypes.expedRarity, true);

        expedPrepTimeBonus = GM.GetGlobalModValue(GlobalModTypes.expedPrepTime, true);

        // Rejection recharge grows by one percent per feature level, for example about 1.105x at
        // level 10, scaled by party effect and the global mod.
        expedRejectTime =
            expedTalentLevel * Mathf.Pow(1.01f, expedFeature.level) * //this follows a constant rate like normal talents
            (float)GM.GetGlobalModValue(GlobalModTypes.expedRejectTime, true);

        // Points are feature level plus flat mods, with the upgrade's effect added once it has a
        // level, each converted to int.
        expedTeamUpgPoints = expedFeature.level + System.Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.expedUpgPoints, true, ModType.flat));
        if (GM.expeditionMgr.expedUpgPointsUpgrade.level > 0)
        {
            expedTeamUpgPoints += System.Convert.ToInt32(GM.expeditionMgr.expedUpgPointsUpgrade.effectAmount);
        }
    }

    //applies the passive bonus once every few seconds based on time passed (duration)
    public void UpdatePassiveSuccessChance(float duration)
    {
        // Passive success growth comes only from expedition-party heroes whose current class id is
        // 3; each contributes its passive bonus minus 1, and with none the method returns early.
        double expedToExpedPowerBonusMax = 0d;
        foreach (Hero hero in expedParty.heroes)
        {
            if (hero.currentClassID == 3)
            {
                expedToExpedPowerBonusMax += hero.currentClass.GetData().GetPassiveBonus(1, hero.currentClass, hero) - 1d;
            }
        }
        if (expedToExpedPowerBonusMax == 0d) //there wont be very many heroes with this, so there'll be a lot of early exits
        {
            return;
        }

        foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
        {
            // Only expeditions with more than 2 distance left are raised, so finished and nearly
            // finished ones keep their chance.
            if (team.expedition != null && team.expedition.distanceRemaining > 2) //! 2 was added because some 'completed' expeditions were still 
                //updating and reducing success chance further unintentionally
            {
                float timeDif = duration;
                float expedTimeLeft = team.expedition.CalcTimeRemaining(GM, team, true);
                //this is done because the success chance bonus tends to cap out as the end time for an expedition is reached - so if the time allotted
                //for this run doesnt have enough to determine the perfect proportion before the end of the expedition, it never caps out, and never gives a change
                if (timeDif > expedTimeLeft)
                {
                    // Elapsed time is capped at 90% of the time left, so a 45 s tick against an
                    // expedition with 10 s left counts as 9 s.
                    timeDif = expedTimeLeft * 0.9f;
                }

                // Growth is per hour: the compounded factor is (1 + bonus) raised to the hours
                // elapsed.
                float hoursPassed = timeDif / 3600f;
                // For example a bonus of 0.1 over 45 s (0.0125 h) gives 1.1^0.0125, about 1.00119.
                double successIncrease = System.Math.Pow(1d + expedToExpedPowerBonusMax, hoursPassed);
                
                // Above one half, the failure chance is divided instead of the success chance
                // multiplied, which keeps the result below 1; 0.8 with factor 1.00119 leaves
                // failure 0.19976 and success about 0.80024.
                if (team.expedition.baseSuccessChance > 0.5f)
                {
                    //will have problems around 1.0 value, so this compensates for that somewhat accurately
                    //get the current failure chance (1 - success chance)
                    //reduce it by division by this success increase value
                    //subtract it back from success - that can be how we calculate the total success chance to assign to the exped

                    float newFailureChance = 1f - (team.expedition.baseSuccessChance);
                    newFailureChance = newFailureChance / (float)successIncrease;
                    team.expedition.baseSuccessChance = 1f - newFailureChance;
                }
                else
                {
                    // At or below one half the chance is simply multiplied by the growth factor.
                    team.expedition.baseSuccessChance = team.expedition.baseSuccessChance * (float)successIncrease;
                }
            }
            
        }
    }

    /// <summary>
    /// Adds a result note, keeps only the six most recent, and rebuilds the results tooltip from
    /// all kept notes plus a closing line.
    /// </summary>
    public void UpdateResultsTooltip(string newResult)
    {
        GM.expeditionMgr.completedExpeditionNotes.Add(newResult);
        
        //trim list to only retain most recent 6
        if (completedExpeditionNotes.Count > 6)
        {
            // Drops the oldest note, so a seventh note pushes out the first.
            completedExpeditionNotes.Remove(completedExpeditionNotes[0]);
        }
        // Cleared before the loop because the notes are appended onto the existing tooltip text.
        GM.tooltipPopup.tooltips[GM.expeditionMgr.expedResultsImage.name] = "";
        //this is the part that displays the tooltip
        foreach (string note in completedExpeditionNotes)
        {
            GM.tooltipPopup.tooltips[expedResultsImage.name] += note + "\n\n";
        }

        // The closing line is appended after the notes, so it always appears last.
        GM.tooltipPopup.tooltips[expedResultsImage.name] += "This list is not saved, it will reset each time you open the game.";
    }

    /// <summary>
    /// Draws the automation panel for selectedTeam: one button per non-none type, shown only if
    /// unlocked, with the team's current preference disabled, plus the yes or no sprites for
    /// auto-claim and cheapest or shortest.
    /// </summary>
    public void UpdateTeamAutomation()
    {
        //set the tooltip of the any expedition type (zero)
        GM.tooltipPopup.tooltips[preferredTypes[0].name] = "No type preference - will choose overall cheapest or shortest based on selection above";
        // Button 0 is the any-type choice, so type buttons start at index 1.
        int buttonCounter = 1; //this is because there is the any type button at the start

        // The counter advances for every non-none type whether unlocked or not, so each button
        // keeps a fixed position in the enum's value order, matching the int cast in
        // SelectPreferredExpedType.
        foreach (ExpedType type in System.Enum.GetValues(typeof(ExpedType)))
        {
            if (type != ExpedType.none)
            {
                if (IsTypeUnlocked(type))
                {
                    preferredTypes[buttonCounter].gameObject.SetActive(true);
                    preferredTypes[buttonCounter].sprite =
                    Resources.Load<Sprite>("Icons/Expedition/" + type.ToString());

                    if (type == selectedTeam.preferredType)
                    {
                        preferredTypes[buttonCounter].GetComponent<Button>().interactable = false;
                    }
                    else {
                        preferredTypes[buttonCounter].GetComponent<Button>().interactable = true;
                    }
                    Expedition randExped = new Expedition() { expedType = type };

                    GM.tooltipPopup.tooltips[preferredTypes[buttonCounter].name] = randExped.GetTypeDesc() + "\nReward: " + randExped.GetRewardsDesc();
                }
                else //disable the sprites for types thats arent unlocked yet
                {
                    preferredTypes[buttonCounter].gameObject.SetActive(false);
                }
                // Advancing here, outside the unlock check, keeps later buttons aligned even when
                // earlier types are hidden.
                buttonCounter++;
            }
            
        }
        //then disable the rest of the images
        for (; buttonCounter < preferredTypes.Length; buttonCounter++)
        {
            // Any images past the last enum type are hidden.
            preferredTypes[buttonCounter].gameObject.SetActive(false);
        }

        if (selectedTeam.autoClaimDepart)
        {
            autoClaimButton.sprite = yes;
        }
        else
        {
            autoClaimButton.sprite = no;
        }

        if (selectedTeam.preferCheapest)
        {
            cheapestButton.sprite = yes;
            shortestButton.sprite = no;
        }
        else
        {
            cheapestButton.sprite = no;
            shortestButton.sprite = yes;
        }

        // Finally refreshes the selected slot's automation display so it matches the panel.
        selectedSlot.UpdateAutomation();
    }

    //button
    public void UpgradeTeam(int whichUpgrade)
    {
        // The team performs the upgrade; this handler only re-checks unused points on each
        // occupied slot and does not redraw the team panel.
        selectedTeam.Upgrade(whichUpgrade, GM);
        
        //update unspent point alert icon
        foreach (ExpeditionSlot slot in expeditionSlots)
        {
            // teamsWithPoints and the menu alert are only recounted on the next slow tick; this
            // call refreshes each slot's own indicator.
            if (slot.expedTeam != null)
            {
                slot.CheckForUnusedPoints();
            }
        }
    }

    
}
