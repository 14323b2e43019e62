/*
 * Runs the research screen as a Unity component. It advances team projects on a fast tick and does
 * slower upkeep (funding drain, alerts, bonuses, relic charge) on a second timer, building each
 * research panel from the player's research lab. FixedUpdate only accumulates the timers, and
 * Update acts on them. The panels share selection state: ShowTeamDetailsPanel,
 * ShowResearchDetailsPanel and the Select methods set selectedTeam, selectedResearch and the
 * chosen resource types, and the Load, Upgrade and Start methods later read them, so a panel must
 * be opened before its buttons do anything meaningful. Loading actions can detour through a
 * confirmation panel, which calls the same Load method back with the confirmed flag set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Expects GM and every serialized UI reference to be assigned in the inspector; Awake dereferences
/// the panel and box references without null checks.
/// </summary>
public class ResearchManager : MonoBehaviour
{
    public GameManager GM;
    /// <summary>
    /// Fast tick length; it is also the number of seconds of progress UpdateCurrentResearch grants
    /// each team per tick.
    /// </summary>
    const float tickPeriod = 1f;
    /// <summary>
    /// Compared against slowTickTime, which gains unscaled fixed time, so this period does not
    /// change with gameSpeed.
    /// </summary>
    const float slowTickPeriod = 29.9f;
    /// <summary>
    /// Starting at 24.3 makes the first slow tick fire after about 5.6 seconds of fixed time (29.9
    /// - 24.3) rather than after a full period.
    /// </summary>
    float slowTickTime = 24.3f; //Staggers this with the drain and matrix ticks
    /// <summary>
    /// Gains fixed time multiplied by gameSpeed and is reset to 0 after each fast tick.
    /// </summary>
    float tickTime;
    /// <summary>
    /// Cached slurry drain of the team shown in the team panel; ShowTeamDetailsPanel sets it and
    /// UpdateTeamDetailsSlurryPools divides the pool by it to estimate how long the pool lasts.
    /// </summary>
    float drainPerSec = 0.1f;
    public float researchSpeedBonus = 1;  //Typically boosts effort generation, but could have other "speed" effects
    public float researchEffBonus = 1;    //Reduces slurry consumption rate...done via flat in GetDrainPerSecond
    public double researchPowerBonus = 1; //This speeds slurry gain - done via flat in AdvanceResearch in ResearchTeam
    public float researchPoolCapBonus = 1; //This expands slurry reservoir capacity per team
    public double researchFundingCapBonus = 1; //Multiplies the amount of research funding that can be added.  Affects GetFundingCap in ResearchLaboratory
    public double researchFundingEffBonus = 1; //Decreases funding cost of teams.  Affects the funding drain in GetFundingCost in ResearchTeam
    public float researchReservesCapBonus = 1; //Increases reserves cap.  Affects CalculateReservesCap in ResearchLaboratory
    public Party researchParty;
    /// <summary>
    /// Set when the project details panel opens; StartThisResearch hands this project to
    /// selectedTeam.
    /// </summary>
    Research selectedResearch;
    /// <summary>
    /// Target of every team-panel action (workers, funding tier, upgrades, slurry loading, reset).
    /// ShowTeamDetailsPanel sets it, so those actions assume the team panel has been opened at
    /// least once.
    /// </summary>
    public ResearchTeam selectedTeam;

    [Header("Preloaded Building Stuff")]
    public Building researchBuilding;

    [Header("Header")]
    public GameFeature researchFeature;
    public Slider researchXpBar;
    public TMP_Text researchXpText;
    public TextMeshProUGUI researchLevelText;
    public Image ResearchLevelImage;
    public TMP_Text fundingAmountText;
    public TMP_Text fundingPerTimeText;
    public TMP_Text fundingLastText;

    [Header("Feature Overlay Panel")]
    public CanvasGroup featureOverlayPanel;
    /// <summary>
    /// Doubles as the toggle state for ShowFeatureOverlayPanel: while true, the next call closes
    /// the overlay instead of opening it.
    /// </summary>
    public bool overlayOpen;
    public TMP_Text assignedHeroesText;
    public TMP_Text heroesEffectText;
    public TMP_Text overlayBonusesText;
    [Header("Overlay Funding Box")]
    public TMP_Text fundingCapText;
    public ResourceType selectedFundingMullet;
    /// <summary>
    /// A count of mullets, not of funds; LoadFunding multiplies it by the per-mullet funding value.
    /// </summary>
    double enteredFundingAmount;
    public TMP_Text mulletValueEach;
    public TMP_Text mulletValueTotal;
    public TMP_InputField loadMulletAmountInput;
    public TMP_Text solventText;
    public Transform[] mulletFundingBtns;
    public Transform[] mulletFundingBtnsHighlight;
    public Toggle slurryToggle;
    public Toggle fundingToggle;
    public Toggle reservesToggle;
    public Toggle load1Toggle;
    public Toggle loadMaxToggle;
    [Header("Overlay Reserves Box")]
    public Transform purchaseReservesBox;
    public Transform reservesBox;
    public TMP_Text reservesText;
    public ResourceBasicType selectedReservesBasicType;
    public ResourceType selectedReservesResType;
    public TMP_Text resValueEachReservesText;
    public TMP_Text resValueTotalReservesText;
    public Transform chooseResReservesBox;
    public Transform[] chooseReserveTypeBtns;
    public Transform[] chooseReserveTypeBtnsHighlight;
    public Transform[] chooseReserveBtns;
    public Transform[] chooseReserveBtnsHighlight;
    public Transform inputAmountReservesBox;
    public TMP_InputField loadResourceAmountReservesInput;
    /// <summary>
    /// Count of source resources to turn into reserves, kept within the free reserves space and the
    /// player's stock by ChangeAmountToLoadReservesButton.
    /// </summary>
    double resAmountToLoadReservesEntered;
    [SerializeField] Button loadMaxAllTeamsButton;
    [SerializeField] Image loadMaxResImage;
    [SerializeField] TMP_Text loadMaxResAmountText;

    [Header("Research Details Panel")]
    public bool showDetailsOpen;
    public CanvasGroup detailsPanel;
    public TextMeshProUGUI detailsName;
    public TextMeshProUGUI detailsDesc;
    public Image detailsResearchImage;
    public TextMeshProUGUI detailsEffectDesc;
    public TextMeshProUGUI detailsLevelText;
    public GameObject detailsSlotBox;
    public TextMeshProUGUI detailsSlotText;
    public GameObject detailsBonusBox;
    public TextMeshProUGUI detailsBonusText;
    public GameObject addOrMultBox;
    public Image addOrMultImage;
    public TextMeshProUGUI addOrMultText;
    public Button startStopButton; //This is stop if already in a slot, start if not
    public TextMeshProUGUI detailsButtonText;
    public Slider detailsProgressBar;
    public TextMeshProUGUI detailsProgressBarText;
    public Sprite addSprite;
    public Sprite multSprite;
    public Transform teamReservesBox;
    public TMP_Text teamReservesText;

    [Header("Team Details General")]
    public CanvasGroup teamPanel;
    public TextMeshProUGUI teamNameText;
    public TextMeshProUGUI teamLevelText;
    public TextMeshProUGUI teamExpBarText;
    public Slider teamExpSlider;
    public TextMeshProUGUI teamWorkersText;
    bool teamDetailsOpen;
    public TMP_Text fundingLevelText;
    public TMP_Text teamFundingDrainText;

    [Header("Team Details Panel Upgrades")]
    public Image teamUpgrade4Image;
    public Image teamUpgrade5Image;
    public List<TextMeshProUGUI> teamUpgLvlText;
    public List<TextMeshProUGUI> teamUpgValueText;
    public List<Button> teamUpgButton;
    public List<TextMeshProUGUI> teamUpgCost;
    public Image teamUpgResTypeImage;
    public Image teamUpgResTierImage;
    public TextMeshProUGUI availablePointsText;
    public Button resetUpgradesBtn;
    public TextMeshProUGUI resetUpgBtnText;

    [Header("Team Details Resource Pool")]
    public Slider resPoolSlider;
    public TMP_Text resPoolAmountText;
    public TMP_Text resPoolPerTimeText;
    public TMP_Text resPoolDurationText;

    [Header("Team Details Resource Load Panel")]
    public ResourceBasicType selectedBasicType;
    public ResourceType selectedResType;
    public TMP_Text resValueEachText;
    public TMP_Text resValueTotalText;
    public Transform chooseResBox;
    public Transform[] chooseResTypeBtns;
    public Transform[] chooseResTypeBtnsHighlight;
    public Transform[] chooseResBtns;
    public Transform[] chooseResBtnsHighlight;
    public Transform inputAmountBox;
    public TMP_InputField loadResourceAmountInput;
    /// <summary>
    /// Count of source resources to turn into slurry for selectedTeam, clamped by
    /// ChangeAmountToLoadButton.
    /// </summary>
    double resAmountToLoadEntered;

    [Header("Automation Items")]
    public Transform autoReloadBox;
    public List<Button> reloadToggles;

    [Header("Team Details Panel Current Research")]
    public Image teamCurrentResearchImage;
    public TextMeshProUGUI teamCurrentResearchNameText;
    public TextMeshProUGUI changeResearchBtnText;
    public TextMeshProUGUI durationRemainingText;

    [Header("Available Research Panel")]
    public CanvasGroup availableResearchPanel;
    public Transform availableResearchBox;
    public TMP_Text availableResPageText;
    public Transform availResNextButton;
    public Transform availResPrevButton;
    /// <summary>
    /// Zero-based page index into the available projects list; ChangeAvailableResPage wraps it at
    /// both ends.
    /// </summary>
    int curPageAvailResearch;
    /// <summary>
    /// Counted in SetupOnStartup with the same filter UpdateAvailableResearches uses (unslotted and
    /// below max level), so the page count agrees with what gets listed.
    /// </summary>
    public int numAvailableResearches;

    [Header("Maxed Research Panel")]
    public CanvasGroup maxedResearchPanel;
    public Transform maxedResearchBox;
    public TMP_Text maxedResPageText;
    public Transform maxedResNextButton;
    public Transform maxedResPrevButton;
    public Transform noMaxedProjects;
    /// <summary>
    /// Zero-based page index into the maxed projects list.
    /// </summary>
    int curPageMaxResearch;
    /// <summary>
    /// Recounted by ChangeMaxResPage on every call, so it stays current after projects reach max
    /// level.
    /// </summary>
    public int numMaxResearches;

    [Header("Confirmation Stuff")]
    public CanvasGroup confirmationPanel;
    public Image confirmationImage;
    public TextMeshProUGUI confirmationText;
    /// <summary>
    /// One of "funding", "loadMax", "reserves" or "slurry"; it picks both the confirmation text and
    /// which Load method ConfirmAction calls back.
    /// </summary>
    string confirmMode;
    /// <summary>
    /// True only while ConfirmAction runs, which lets the Load methods skip their own confirmation
    /// gate.
    /// </summary>
    bool confirmed;

    /// <summary>
    /// Indexed by team slot: team i is shown in currentResearchSlots[i], and several methods index
    /// it with selectedTeam.slot.
    /// </summary>
    public ResearchSlot[] currentResearchSlots;
    ResearchSlot[] availableResearchSlots;
    ResearchSlot[] maxResearchSlots;
    /// <summary>
    /// Flat extra upgrade points for teams taken from global mods; UpdateBonuses recomputes it.
    /// </summary>
    public int resTeamPointsMod;
    /// <summary>
    /// Slurry consumed since the last slow tick; the slow tick turns it into relic charge for the
    /// research party and then resets it.
    /// </summary>
    public float trackedSlurryAmount;
    /// <summary>
    /// While true, each fast tick asks the lab to recheck its number of teams.
    /// </summary>
    public bool pendingTeamUnlock;

    public void Awake()
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so only the
        // slots active when Awake runs are cached, and their count sets the page size of both
        // project lists.
        availableResearchSlots = availableResearchBox.GetComponentsInChildren<ResearchSlot>();
        maxResearchSlots = maxedResearchBox.GetComponentsInChildren<ResearchSlot>();
        //The order of these doesn't seem to matter - all were active, all were inactive, all were different....so it's an Awake thing
        CloseDetailsPanel();
        CloseTeamDetailsPanel();
        CloseAvailableResearchPanel();
        CloseMaxResearchPanel();
        //So none of the panels would show anything on the UI, even though they showed 'active' in the hierarchy
        availableResearchPanel.gameObject.SetActive(true);
        detailsPanel.gameObject.SetActive(true);
        featureOverlayPanel.gameObject.SetActive(true);
        maxedResearchPanel.gameObject.SetActive(true);
        teamPanel.gameObject.SetActive(true);
        confirmationPanel.gameObject.SetActive(true);
        //Panels were getting stuck open after opening/closing.
        GM.TabSwitcher(availableResearchPanel, false, true);
        GM.TabSwitcher(detailsPanel, false, true);
        GM.TabSwitcher(featureOverlayPanel, false, true);
        GM.TabSwitcher(maxedResearchPanel, false, true);
        GM.TabSwitcher(teamPanel, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);
    }
    /// <summary>
    /// Rebuilds the research screen from the saved lab. It loads each team into the slot matching
    /// its position, hides surplus slots, refreshes bonuses, XP, alerts and funding, and recounts
    /// available projects. While the feature is locked it returns before touching anything else.
    /// StartThisResearch calls it again to refresh all slots after a project changes hands.
    /// </summary>
    public void SetupOnStartup()
    {
        researchFeature = GM.player.GetFeature(Feature.research);
        if (!researchFeature.unlocked) return;
        researchParty = GM.heroMgr.GetParty(Activities.research);
        researchBuilding = GM.player.fortress.GetBuilding(35);
        GM.player.researchLab.UpdateResearch(GM);
        GM.player.researchLab.CalculateFundingCap(GM);
        int p = 0;
        // Team position p is also the slot index, so this assumes the lab holds no more teams than
        // there are entries in currentResearchSlots.
        foreach (ResearchTeam r in GM.player.researchLab.researchTeams)
        {
            if (r.upgradeLevels.Count == 6) r.upgradeLevels.Add(0);    //Save fix
            currentResearchSlots[p].LoadResearchTeam(r);
            p++;
        }
        // Slots past the last team are hidden; p continues from where the team loop stopped.
        for (; p < currentResearchSlots.Length; p++)
        {
            currentResearchSlots[p].gameObject.SetActive(false);
        }
        // Every slot runs its start-up setup, including the ones just hidden.
        foreach (ResearchSlot m in currentResearchSlots)
        {
            m.SetUpOnStart();   
        }
        UpdateBonuses();
        UpdateFeatureXP();
        // Choosing the first mullet tier also presets the funding amount box and its highlight.
        SelectFundingMullet(0);
        CheckForResearchAlerts();
        UpdateOverallFundingDrain();
        GM.player.researchLab.CalculateReservesCap(GM);
        numAvailableResearches = 0;
        foreach (Research x in GM.player.researchLab.projects)
        {
            ResearchData y = new ResearchData(x.id);
            // Counts projects held by no team (slot -1) that are still below their max level.
            if (y != null && x.slot == -1 && x.level < y.maxLevel) numAvailableResearches++;
        }
    }
    /// <summary>
    /// Only accumulates time; the work happens in Update. Nothing accumulates while the game is
    /// stopped or research is locked, so neither block in Update fires and Update never reaches the
    /// party or slots before SetupOnStartup has filled them.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GM.gameIsRunning) return;
        if (!researchFeature.unlocked) return;
        // The timer and its threshold in Update both scale with gameSpeed, so a fast tick fires
        // after about one second of fixed time at any speed; at gameSpeed 2 the timer gains 2 per
        // second and fires at 2.
        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
        slowTickTime += Time.fixedDeltaTime;
    }
    public void Update()
    {
        // Fast tick: advances teams that hold a project by tickPeriod seconds, then refreshes the
        // funding header and, when they are showing, the open team's pool and the XP bar.
        if (tickTime >= tickPeriod * GM.gameSpeed)
        {
            UpdateCurrentResearch(tickPeriod);
            if (pendingTeamUnlock) GM.player.researchLab.ConFirmNumberOfResearchTeams(GM);    //Used to grant a 4th team and unlock "reserves" if player gets all 3 research achieves
            fundingAmountText.text = DisplayConversions.Display_KMBT(GM.player.researchLab.funding);
            if (teamDetailsOpen) UpdateTeamDetailsSlurryPools();
            if (GM.currentTab == GM.researchGroup) UpdateFeatureXP(); //This is necessary for the XP numbers to update every second due to research generation
            tickTime = 0;
        }
        // Slow tick, roughly every 29.9 seconds of fixed time: recomputes the funding drain,
        // alerts and bonuses, checks achievement progress and converts the tracked slurry into
        // relic charge.
        if (slowTickTime >= slowTickPeriod)
        {
            UpdateOverallFundingDrain();
            CheckForResearchAlerts();
            UpdateBonuses();   //Need to update the feature xp details box, which includes the effectiveness, so updating bonuses is necessary
            UpdateFeatureXP(); //Since aura effects change, we need to update feature XP
            slowTickTime = 0;
            GM.cheevMgr.CheckCheevProgress(8050, 0);
            researchParty.GainRelicCharge(RelicChargeMode.slurryConsumed, trackedSlurryAmount, GM);
            // Reset after crediting so that each unit of consumed slurry is counted once.
            trackedSlurryAmount = 0;
        }
    }
    /// <summary>
    /// Called when the research tab becomes current. It switches the music, shows the first-visit
    /// hint once, and sets each slot's wiggle so only teams with a project and positive effort per
    /// second animate.
    /// </summary>
    public void ActivateTab()
    {
        BGMcontroller.Instance.SwapMusic(AudioTrack.research, GM.player.settings.audioVolume);
        Hint thisHint = GM.player.GetHint(511);
        if (!thisHint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "Welcome to the Research feature.  Here you will consume resources to pursue research projects and gain redonkulous upgrades.", "Look\nHere", 180);
            thisHint.CompleteHint();
        }
        // The bare else clauses pair with the nearest if: the first stops wiggling when the team
        // has no research, the second when the slot has no team.
        foreach (ResearchSlot slot in currentResearchSlots)
            if (slot.GetTeam() != null)
                if (slot.GetTeam().research != null)
                {
                    if (slot.GetTeam().effortPerSec > 0) slot.wiggle.StartWiggling(1e8f);
                    else slot.wiggle.StopWiggling();
                }
                else slot.wiggle.StopWiggling();
            else slot.wiggle.StopWiggling();
        // Restores the header rotation if the overlay was left open, since DeactivateTab ends it.
        if (overlayOpen) GM.headerMgr.InitiateSpecialRotation(0);
    }
    /// <summary>
    /// Button codes: 1 adds one worker if any are free, 99 adds all free workers, -1 removes one if
    /// any are assigned, -99 removes all; any other code changes nothing but still refreshes.
    /// Example: with 5 free and 3 assigned, code 99 leaves 8 assigned. The slot, header, building
    /// slot and team panel are then refreshed so every worker count agrees.
    /// </summary>
    public void AdjustWorkers(int amount)
    {
        int available = GM.player.fortress.GetAvailableWorkers(GM);    //Reduce this for altAmount
        //+1 or +99
        switch (amount)
        {
            case 1:
                if (available > 0)
                    selectedTeam.assignedWorkers += 1;
                break;
            case 99:
                selectedTeam.assignedWorkers += available;
                break;
            case -1:
                if (selectedTeam.assignedWorkers > 0)
                    selectedTeam.assignedWorkers -= 1;
                break;
            case -99:
                selectedTeam.assignedWorkers = 0;
                break;
        }
        teamWorkersText.text = selectedTeam.assignedWorkers.ToString("n0");
        currentResearchSlots[selectedTeam.slot].UpdateWorkerAmount();
        GM.headerMgr.UpdateWorkerHeaderText();
        GM.fortressMgr.GetBuildingSlot(researchBuilding.id).UpdateWorkers();
        ShowTeamDetailsPanel(selectedTeam);
    }
    /// <summary>
    /// Moves the team panel to the next or previous team with wrap-around; any direction other than
    /// 1 goes backward. With 3 teams, advancing from slot 2 gives slot 0, and going back from slot
    /// 0 gives slot 2. Does nothing with one team or none.
    /// </summary>
    public void AdvanceTeam(int direction)
    {
        if (GM.player.researchLab.researchTeams.Count <= 1) return;
        int currentTeam = selectedTeam.slot;
        int nextTeam;
        if (direction == 1) //Advance
        {
            if (currentTeam == GM.player.researchLab.researchTeams.Count - 1)
                nextTeam = 0;
            else
                nextTeam = currentTeam + 1;
        }
        else
        {
            if (currentTeam == 0)
                nextTeam = GM.player.researchLab.researchTeams.Count - 1;
            else
                nextTeam = currentTeam - 1;
        }
        ShowTeamDetailsPanel(currentResearchSlots[nextTeam].GetTeam());
    }
    public void CancelConfirmationBox()
    {
        GM.TabSwitcher(confirmationPanel, false);
    }
    /// <summary>
    /// Clearing overlayOpen first makes ShowFeatureOverlayPanel take its open branch, so the
    /// overlay is rebuilt with its reserves boxes reset instead of being closed.
    /// </summary>
    public void CancelReservesLoading()
    {
        overlayOpen = false;
        ShowFeatureOverlayPanel();
    }
    /// <summary>
    /// Reopening the team panel hides the resource choice and amount boxes and resets the input to
    /// 1, which abandons the load in progress.
    /// </summary>
    public void CancelResourceLoading()
    {
        ShowTeamDetailsPanel(selectedTeam);
    }
    /// <summary>
    /// Adjusts how many resources to load into the selected team's pool. Codes: -1 sets 1, 1 adds
    /// one, 10 multiplies by ten, 99 jumps to the most the pool can take; the result is then
    /// clamped to pool space and to the player's stock. Example: 500 free slurry at 2 per resource
    /// caps the amount at 250; holding only 100 caps it at 100, shown as 200 slurry.
    /// </summary>
    public void ChangeAmountToLoadButton(int button)
    {
        // An empty box counts as 0. Other text goes through double.Parse, which accepts the
        // thousands separators written back by ToString("n0") but throws on non-numeric text.
        if (loadResourceAmountInput.text == "")
            resAmountToLoadEntered = 0;
        else
            resAmountToLoadEntered = double.Parse(loadResourceAmountInput.text);
        double max = GM.player.GetResource(selectedResType).amount;
        // Free pool space converted from slurry into resource units.
        float maxResPool = selectedTeam.DetermineResPoolSpace() / CustomFunx.DeterminePerResourcePoolValue(selectedResType, false);
        switch (button)
        {
            case -1:
                resAmountToLoadEntered = 1;
                break;
            case 1:
                resAmountToLoadEntered++;
                break;
            case 10:
                resAmountToLoadEntered *= 10;
                break;
            case 99:
                resAmountToLoadEntered = maxResPool;
                break;
        }
        // The pool clamp runs before the stock clamp, so the smaller limit wins.
        if (resAmountToLoadEntered > maxResPool)
            resAmountToLoadEntered = maxResPool;
        if (resAmountToLoadEntered > max)
            resAmountToLoadEntered = max;
        resValueTotalText.text = DisplayConversions.Display_KMBT(resAmountToLoadEntered * CustomFunx.DeterminePerResourcePoolValue(selectedResType, false));
        // SetTextWithoutNotify keeps the field's onValueChanged listeners from firing. The shown
        // text is rounded to whole units, while the stored amount can keep a fraction from the
        // division above.
        loadResourceAmountInput.SetTextWithoutNotify(resAmountToLoadEntered.ToString("n0"));
    }
    /// <summary>
    /// Works like ChangeAmountToLoadButton, but the ceiling is the lab's free reserves space
    /// (reservesCap minus reserves), and resources are valued at the reserves rate (second argument
    /// true).
    /// </summary>
    public void ChangeAmountToLoadReservesButton(int button)
    {
        if (loadResourceAmountReservesInput.text == "")
            resAmountToLoadReservesEntered = 0;
        else
            resAmountToLoadReservesEntered = double.Parse(loadResourceAmountReservesInput.text);
        double max = GM.player.GetResource(selectedReservesResType).amount;
        // Example: a cap of 1,000 with 400 held and 4 slurry per resource allows at most 150
        // resources.
        double maxReserves = (GM.player.researchLab.reservesCap - GM.player.researchLab.reserves) / CustomFunx.DeterminePerResourcePoolValue(selectedReservesResType, true);
        switch (button)
        {
            case -1:
                resAmountToLoadReservesEntered = 1;
                break;
            case 1:
                resAmountToLoadReservesEntered++;
                break;
            case 10:
                resAmountToLoadReservesEntered *= 10;
                break;
            case 99:
                resAmountToLoadReservesEntered = maxReserves;
                break;
        }
        if (resAmountToLoadReservesEntered > maxReserves)
            resAmountToLoadReservesEntered = maxReserves;
        if (resAmountToLoadReservesEntered > max)
            resAmountToLoadReservesEntered = max;
        resValueTotalReservesText.text = DisplayConversions.Display_KMBT(resAmountToLoadReservesEntered * CustomFunx.DeterminePerResourcePoolValue(selectedReservesResType, true));
        loadResourceAmountReservesInput.SetTextWithoutNotify(resAmountToLoadReservesEntered.ToString("n0"));
    }
    /// <summary>
    /// Uses the same button codes for the funding box. The ceiling is the room left under the
    /// funding cap divided by one mullet's funding value, then the player's stock of the chosen
    /// mullet.
    /// </summary>
    public void ChangeMulletAmountToLoadButton(int button)
    {
        if (loadMulletAmountInput.text == "")
            enteredFundingAmount = 0;
        else
            enteredFundingAmount = double.Parse(loadMulletAmountInput.text);
        double max = GM.player.GetResource(selectedFundingMullet).amount;
        double perMultFund = CustomFunx.DeterminePerMulletFundingValue(selectedFundingMullet);
        // Example: a cap of 10,000 with 4,000 funding and 50 per mullet allows 120 mullets. When
        // funding equals the cap this is 0, so every code ends at 0.
        double maxFund = (GM.player.researchLab.fundingCap - GM.player.researchLab.funding) / perMultFund;
        switch (button)
        {
            case -1:
                enteredFundingAmount = 1;
                break;
            case 1:
                enteredFundingAmount++;
                break;
            case 10:
                enteredFundingAmount *= 10;
                break;
            case 99:
                enteredFundingAmount = maxFund;
                break;
        }
        if (enteredFundingAmount > maxFund)
            enteredFundingAmount = maxFund;
        if (enteredFundingAmount > max)
            enteredFundingAmount = max;
        mulletValueTotal.text = DisplayConversions.Display_KMBT(enteredFundingAmount * CustomFunx.DeterminePerMulletFundingValue(selectedFundingMullet));
        loadMulletAmountInput.SetTextWithoutNotify(enteredFundingAmount.ToString("n0"));
    }
    /// <summary>
    /// Moves the available-projects page with wrap-around and redraws it; direction 0 only
    /// refreshes the label, arrows and slots. maxPage is zero-based: 13 projects with 6 slots gives
    /// floor(12 / 6) = 2, so there are three pages, and pressing next on page index 2 returns to 0.
    /// </summary>
    public void ChangeAvailableResPage(int direction)
    {
        int maxPage = Convert.ToInt32(Math.Floor((float)(numAvailableResearches - 1) / availableResearchSlots.Length));
        // The arrows are hidden when everything fits on one page.
        if (maxPage == 0) { availResNextButton.gameObject.SetActive(false); availResPrevButton.gameObject.SetActive(false); }
        else { availResNextButton.gameObject.SetActive(true); availResPrevButton.gameObject.SetActive(true); }
        if (direction > 0)
        {
            if (curPageAvailResearch == maxPage)
                curPageAvailResearch = 0;
            else
                curPageAvailResearch++;
        }
        else if (direction < 0)
        {
            if (curPageAvailResearch == 0)
                curPageAvailResearch = maxPage;
            else
                curPageAvailResearch--;
        }
        // The label is one-based, so page index 0 reads "Page 1 of ...".
        availableResPageText.text = "Page " + (curPageAvailResearch + 1).ToString() + " of " + (maxPage + 1).ToString();
        UpdateAvailableResearches();
    }
    /// <summary>
    /// Steps the team's funding tier between 0 and the cap given by upgrade 2, then redisplays the
    /// hourly funding cost and the overall drain. Tiers are shown one-based: tier 0 with a cap of 2
    /// reads "1 / 3".
    /// </summary>
    public void ChangeFundingTier(int direction)
    {
        //Consume more research points to consume more resource - 0.5x-2x
        int maxFundTier = Convert.ToInt32(selectedTeam.GetUpgradeValue(2));
        if (direction > 0 && selectedTeam.fundingTier < maxFundTier) selectedTeam.fundingTier++;
        else if (direction < 0 && selectedTeam.fundingTier > 0) selectedTeam.fundingTier--;
        teamFundingDrainText.text = DisplayConversions.Display_KMBT(selectedTeam.GetFundingCost(3600)) + " / Hr";
        fundingLevelText.text = (selectedTeam.fundingTier + 1).ToString() + " / " + (maxFundTier + 1).ToString();
        UpdateOverallFundingDrain();
        // ShowTeamDetailsPanel calls this with 0, so the guard keeps the two methods from calling
        // each other endlessly.
        if (direction != 0)
            ShowTeamDetailsPanel(selectedTeam);
    }
    /// <summary>
    /// Recounts maxed projects on each call, then pages through them like ChangeAvailableResPage.
    /// With none, it blanks the page text, shows the empty notice and returns without redrawing the
    /// slots.
    /// </summary>
    public void ChangeMaxResPage(int direction)
    {
        numMaxResearches = 0;
        foreach (Research r in GM.player.researchLab.projects)
            if (r.level >= r.GetData().maxLevel) numMaxResearches++;
        int maxPage = Convert.ToInt32(Math.Floor((float)(numMaxResearches - 1) / maxResearchSlots.Length));
        if (maxPage <= 0) { maxedResNextButton.gameObject.SetActive(false); maxedResPrevButton.gameObject.SetActive(false); }
        else { maxedResNextButton.gameObject.SetActive(true); maxedResPrevButton.gameObject.SetActive(true); }
        if (numMaxResearches == 0)
        {
            maxedResPageText.text = "";
            noMaxedProjects.gameObject.SetActive(true);
            return;
        }
        noMaxedProjects.gameObject.SetActive(false);
        if (direction > 0)
        {
            if (curPageMaxResearch == maxPage)
                curPageMaxResearch = 0;
            else
                curPageMaxResearch++;
        }
        else if (direction < 0)
        {
            if (curPageMaxResearch == 0)
                curPageMaxResearch = maxPage;
            else
                curPageMaxResearch--;
        }
        maxedResPageText.text = "Page " + (curPageMaxResearch + 1).ToString() + " of " + (maxPage + 1).ToString();
        UpdateMaxedResearches();
    }
    /// <summary>
    /// Stores the team's auto-reload setting; UpdateAutomation recognises 0, 25, 50 and 100, one
    /// per toggle.
    /// </summary>
    public void ChangeTeamAutomationSetting(int setting)
    {
        selectedTeam.autoReload = setting;
        UpdateAutomation();
    }
    /// <summary>
    /// Counts teams that need attention and sets the four feature alerts: 0 for teams out of
    /// resources, 1 for teams without a project, 2 for teams that can afford an upgrade, 3 for
    /// empty funding. Each alert is cleared when its count is zero. The menu badge is raised only
    /// when the research alert setting is on, but the feature alerts are set either way.
    /// </summary>
    public void CheckForResearchAlerts()
    {
        int emptyTeamCount = 0;
        int canUpgradeCount = 0;
        int noResourcesCount = 0;
        bool fundingEmpty = false;
        if (GM.player.researchLab.funding <= 0) fundingEmpty = true;
        foreach (ResearchSlot r in currentResearchSlots)
        {
            if (r.GetTeam() != null)
            {
                // Each slot's upgrade marker is set or cancelled as its team is checked.
                if (r.GetTeam().HasEnoughPointsToUpgrade(GM))
                {
                    r.AlertUpgradeAvailable();
                    canUpgradeCount++;
                }
                else
                    r.AlertCancel();
                if (!r.GetTeam().HasResources()) noResourcesCount++;
                // A null project and a project with id 0 or below both count as an empty team.
                if (r.GetTeam().research == null)
                    emptyTeamCount++;
                else if (r.GetTeam().research.id <= 0)
                    emptyTeamCount++;
            }
        }

        if (noResourcesCount > 0) researchFeature.AddAlert(0, "You have " + noResourcesCount.ToString() + " research team" + CustomFunx.PluralOrNot(noResourcesCount, false) + " that " + CustomFunx.HasOrHave(noResourcesCount) + " run out of resources!");
        else researchFeature.ClearAlert(0);

        if (emptyTeamCount > 0) researchFeature.AddAlert(1, "You have " + emptyTeamCount.ToString() + " research team" + CustomFunx.PluralOrNot(emptyTeamCount, false) + " with no project assigned!");
        else researchFeature.ClearAlert(1);

        if (canUpgradeCount > 0) researchFeature.AddAlert(2, "You have " + canUpgradeCount.ToString() + " research team" + CustomFunx.PluralOrNot(canUpgradeCount, false) + " that " + CustomFunx.HasOrHave(canUpgradeCount) + " enough points to purchase any upgrade!");
        else researchFeature.ClearAlert(2);

        if (fundingEmpty) researchFeature.AddAlert(3, "The Research feature has run out of funding!  No progress is being made on any projects!");
        else researchFeature.ClearAlert(3);

        if (!GM.player.settings.IsEnabled(SettingType.researchAlert)) return;
        if (noResourcesCount > 0 || emptyTeamCount > 0 || canUpgradeCount > 0 || fundingEmpty) GM.menuController.SetAlert(Feature.research, 5);
    }
    /// <summary>
    /// Removes the selected team's project, redraws its slot and closes the project list and team
    /// panel, then recounts alerts so the empty-team alert appears at once.
    /// </summary>
    public void ClearResearchOnCurrentTeam()
    {
        selectedTeam.ClearResearch();
        currentResearchSlots[selectedTeam.slot].SetUpOnStart();
        CloseAvailableResearchPanel();
        CloseTeamDetailsPanel();
        CheckForResearchAlerts();
    }
    public void CloseAvailableResearchPanel()
    {
        GM.TabSwitcher(availableResearchPanel, false);
    }
    public void CloseMaxResearchPanel()
    {
        GM.TabSwitcher(maxedResearchPanel, false);
    }
    public void CloseDetailsPanel()
    {
        GM.TabSwitcher(detailsPanel, false);
        showDetailsOpen = false;
    }
    public void CloseTeamDetailsPanel()
    {
        GM.TabSwitcher(teamPanel, false);
        teamDetailsOpen = false;
    }
    /// <summary>
    /// Called from the confirmation panel. It sets confirmed so that the Load method named by
    /// confirmMode skips its prompt, then clears the flag and closes the panel, so the next direct
    /// Load call prompts again.
    /// </summary>
    public void ConfirmAction()
    {
        confirmed = true;
        switch (confirmMode)
        {
            case "funding":
                LoadFunding();
                break;
            case "loadMax":
                LoadMaxAllTeams();
                break;
            case "reserves":
                LoadIntoReserves();
                break;
            case "slurry":
                LoadIntoResourcePools();
                break;
        }
        confirmed = false;
        CancelConfirmationBox();
    }
    /// <summary>
    /// Stops every slot animation and the header rotation when leaving the tab; ActivateTab
    /// restores them.
    /// </summary>
    public void DeactivateTab()
    {
        foreach (ResearchSlot slot in currentResearchSlots) slot.wiggle.StopWiggling();
        GM.headerMgr.EndSpecialRotation();
    }
    /// <summary>
    /// Seconds until the current level finishes; for example, 300 effort left at 2 per second gives
    /// 150. A team with no effort returns float.MaxValue.
    /// </summary>
    public float DetermineEstimatedLevelCompleteTime(Research research, ResearchTeam team)    //Caller should ensure team is not null
    {
        if (team.effortPerSec <= 0) return float.MaxValue;
        return (float)(research.effortRequiredLeft / team.effortPerSec);
    }
    /// <summary>
    /// Above level 5, XP is multiplied by 0.97 to the power of the feature level: level 6 keeps
    /// about 83% and level 10 about 74%. Levels 5 and below get full XP.
    /// </summary>
    public void GainResearchXP(double progressAmount)
    {
        //Called from ResearchTeam
        if (researchFeature.level > 5) progressAmount *= Math.Pow(0.97, researchFeature.level); //Scale down slightly at end-game so you don't lose a ton on level-ups
        researchFeature.GainXP(progressAmount, GM, researchParty);
    }
    /// <summary>
    /// Largest totalSlurryConsumed across the lab's projects; returns 0 when there are no projects
    /// or no positive totals.
    /// </summary>
    public double GetMostAmountOfConsumedResources()
    {
        double max = 0;
        foreach (Research r in GM.player.researchLab.projects)
        {
            double val = r.totalSlurryConsumed;
            if (val > max) max = val;
        }
        return max;
    }
    /// <summary>
    /// Picks among teams whose research is not null, so a team holding a project with id 0 is still
    /// a candidate.
    /// </summary>
    public ResearchTeam GetRandomCurrentResearchTeam()
    {
        List<ResearchTeam> list = new List<ResearchTeam>();
        foreach (ResearchTeam r in GM.player.researchLab.researchTeams)
            if (r.research != null) list.Add(r);
        return CustomFunx.GetRandomItemInList<ResearchTeam>(list);
    }
    /// <summary>
    /// Sum of assigned workers across all teams; returns 0 when the team list is null.
    /// </summary>
    public int GetTotalResearchWorkers()
    {
        int counter = 0;
        if (GM.player.researchLab.researchTeams == null) return 0;
        foreach (ResearchTeam r in GM.player.researchLab.researchTeams)
            counter += r.assignedWorkers;
        return counter;
    }
    /// <summary>
    /// Halves the remaining effort of each team's current project, e.g. 800 left becomes 400.
    /// Required effort is untouched, so the progress bar jumps forward.
    /// </summary>
    public void HalveResearchTimeLeft()
    {
        foreach (ResearchTeam r in GM.player.researchLab.researchTeams)
            if (r.research != null)
                r.research.effortRequiredLeft /= 2;
    }
    /// <summary>
    /// Converts the entered mullets into lab funding. If funding confirmation is on and the call is
    /// not from ConfirmAction, it records the mode, shows the prompt and stops. Affordability is
    /// checked again because stock may have changed since the amount was entered. Example: 20
    /// mullets worth 50 each load 1,000 funds.
    /// </summary>
    public void LoadFunding()
    {
        if (GM.player.researchLab.confirmFunding && !confirmed) { confirmMode = "funding"; ShowConfirmationPanel(); return; }
        double researchFunds = enteredFundingAmount * CustomFunx.DeterminePerMulletFundingValue(selectedFundingMullet);
        if (!GM.player.CanAffordResource(new Resource(selectedFundingMullet, enteredFundingAmount)))
        {
            GM.PopUpBox("You Cannot Afford That", "You must have spent some mullets since you entered the amount in the box because you cannot afford that!  " + RandGen.GetRejection(), 3, Feature.research, "Icons/UI/exclamation", null);
            return;
        }
        // Each slot's no-funding label is hidden because funding is being added.
        foreach (ResearchSlot r in currentResearchSlots) r.noFundingLabel.gameObject.SetActive(false);
        GM.player.researchLab.LoadFunding(researchFunds);
        GM.player.researchLab.AddResourceToSpent(selectedFundingMullet, enteredFundingAmount); //Track for cheev
        GM.player.SpendResource(selectedFundingMullet, enteredFundingAmount);
        GM.PopUpMessage("You loaded " + DisplayConversions.Display_KMBT(researchFunds) + " funds into research!");
        UpdateOverallFundingDrain();
        UpdateSolventText();
        // Clearing the text makes the next button press count up from 0.
        loadMulletAmountInput.text = "";
        UpdateOverlayMullets();
    }
    /// <summary>
    /// Uses the same confirmation gate and affordability recheck as LoadFunding, but converts the
    /// entered resources into lab reserves at the reserves rate. Afterwards the overlay is rebuilt
    /// and each team is asked to auto-reload, which can draw on the reserves just added.
    /// </summary>
    public void LoadIntoReserves()
    {
        if (GM.player.researchLab.confirmReserves && !confirmed) { confirmMode = "reserves"; ShowConfirmationPanel(); return; }
        float reservesAmountToLoad = (float)resAmountToLoadReservesEntered * CustomFunx.DeterminePerResourcePoolValue(selectedReservesResType, true);
        if (!GM.player.CanAffordResource(new Resource(selectedReservesResType, resAmountToLoadReservesEntered)))
        {
            GM.PopUpBox("You Cannot Afford That", "You must have spent some resources since you entered the amount in the box because you cannot afford that!  " + RandGen.GetRejection(), 3, Feature.research, "Icons/UI/exclamation", null);
            return;
        }
        GM.player.researchLab.LoadReserves(GM, reservesAmountToLoad);
        GM.PopUpMessage("You loaded " + DisplayConversions.Display_KMBT(reservesAmountToLoad) + " funds into your slurry reserves!");
        GM.player.researchLab.AddResourceToSpent(selectedReservesResType, resAmountToLoadReservesEntered); //Track for cheev
        GM.player.SpendResource(selectedReservesResType, resAmountToLoadReservesEntered);
        // Clearing overlayOpen makes the next call reopen and rebuild the overlay instead of
        // closing it.
        overlayOpen = false;
        ShowFeatureOverlayPanel();
        foreach (ResearchTeam r in GM.player.researchLab.researchTeams) r.AutoReloadSlurry(); //Check for reserves bubbles
    }
    /// <summary>
    /// Converts the entered resources into slurry in the selected team's pool at the team-pool
    /// rate, after the confirmation gate and an affordability recheck. The team panel is redrawn
    /// and ActivateTab rerun so the slot wiggles are re-evaluated before the resources are spent.
    /// </summary>
    public void LoadIntoResourcePools()
    {
        if (GM.player.researchLab.confirmSlurry && !confirmed) { confirmMode = "slurry"; ShowConfirmationPanel(); return; }
        float amountToLoad = (float)resAmountToLoadEntered * CustomFunx.DeterminePerResourcePoolValue(selectedResType, false);
        if (!GM.player.CanAffordResource(new Resource(selectedResType, resAmountToLoadEntered)))
        {
            GM.PopUpBox("You Cannot Afford That", "You must have spent some resources since you entered the amount in the box because you cannot afford that!  " + RandGen.GetRejection(), 3, Feature.research, "Icons/UI/exclamation", null);
            return;
        }
        selectedTeam.LoadSlurry(amountToLoad);
        GM.PopUpMessage("You loaded " + DisplayConversions.Display_KMBT(amountToLoad) + " slurry into this team's slurry pool!");
        ShowTeamDetailsPanel(selectedTeam);
        ActivateTab();
        GM.player.researchLab.AddResourceToSpent(selectedResType, resAmountToLoadEntered); //Track for cheev
        GM.player.SpendResource(selectedResType, resAmountToLoadEntered);
    }
    /// <summary>
    /// Fills each team's pool using the resource picked in the reserves box, valued at the
    /// team-pool rate (false). The cost is the slurry needed to max all teams divided by that
    /// value: 900 slurry at 3 per resource costs 300. It shares the slurry confirmation toggle, and
    /// nothing is spent when the player can't afford it.
    /// </summary>
    public void LoadMaxAllTeams()
    {
        if (GM.player.researchLab.confirmSlurry && !confirmed) { confirmMode = "loadMax"; ShowConfirmationPanel(); return; }
        float perResourcePoolValue = CustomFunx.DeterminePerResourcePoolValue(selectedReservesResType, false);
        double totalLoadCost = GM.player.researchLab.GetSlurryReqToMax() / perResourcePoolValue;
        if (!GM.player.CanAffordResource(new Resource(selectedReservesResType, totalLoadCost)))
        {
            GM.PopUpMessage("You can't afford to spend that much to max load all teams!");
            return;
        }
        GM.player.SpendResource(selectedReservesResType, totalLoadCost);
        foreach (ResearchTeam team in GM.player.researchLab.researchTeams) team.MaxSlurry();
        GM.PopUpMessage("Maxed out all teams slurry pools!");
        overlayOpen = false;
        ShowFeatureOverlayPanel();
    }
    /// <summary>
    /// Resets the selected team's upgrades only when the player holds at least the reset cost in
    /// mullets5; otherwise it does nothing, matching the disabled state ShowTeamDetailsPanel gives
    /// the button.
    /// </summary>
    public void ResetTeamUpgrades()
    {
        if (GM.player.GetResource(ResourceType.mullets5).amount >= selectedTeam.CalcResetCost())
        {
            selectedTeam.ResetUpgrades(GM, false);
            ShowTeamDetailsPanel(selectedTeam);
        }
    }
    /// <summary>
    /// Maps buttons 0 to 3 to the four mullet tiers; any other value keeps the previous choice. The
    /// amount box is set to 1 or to the maximum according to the lab's loadMax preference, and only
    /// the chosen tier's border is lit.
    /// </summary>
    public void SelectFundingMullet(int type)
    {
        switch (type)
        {
            case 0:
                selectedFundingMullet = ResourceType.mullets;
                break;
            case 1:
                selectedFundingMullet = ResourceType.mullets2;
                break;
            case 2:
                selectedFundingMullet = ResourceType.mullets3;
                break;
            case 3:
                selectedFundingMullet = ResourceType.mullets4;
                break;
        }
        if (GM.player.researchLab.loadMax) ChangeMulletAmountToLoadButton(99);
        else ChangeMulletAmountToLoadButton(-1); //Basically just resets it to 1 and updates

        //Highlight the borders
        if (selectedFundingMullet == ResourceType.mullets) mulletFundingBtnsHighlight[0].gameObject.SetActive(true);
        else mulletFundingBtnsHighlight[0].gameObject.SetActive(false);
        if (selectedFundingMullet == ResourceType.mullets2) mulletFundingBtnsHighlight[1].gameObject.SetActive(true);
        else mulletFundingBtnsHighlight[1].gameObject.SetActive(false);
        if (selectedFundingMullet == ResourceType.mullets3) mulletFundingBtnsHighlight[2].gameObject.SetActive(true);
        else mulletFundingBtnsHighlight[2].gameObject.SetActive(false);
        if (selectedFundingMullet == ResourceType.mullets4) mulletFundingBtnsHighlight[3].gameObject.SetActive(true);
        else mulletFundingBtnsHighlight[3].gameObject.SetActive(false);

        double perMultFund = CustomFunx.DeterminePerMulletFundingValue(selectedFundingMullet);
        // The per-mullet value is shown unformatted, while the total uses the abbreviated format.
        mulletValueEach.text = perMultFund.ToString();
        mulletValueTotal.text = DisplayConversions.Display_KMBT(enteredFundingAmount * perMultFund);
    }
    /// <summary>
    /// Picks the tier (0 to 5) within the chosen reserves family, presets the amount box and lights
    /// only that tier's button. The load-max-all-teams button appears only when purchase 83 is
    /// owned; it shows the cost in the chosen resource and is disabled when the player can't afford
    /// it.
    /// </summary>
    public void SelectReserveSourceRes(int type)
    {
        selectedReservesResType = CustomFunx.GetResourceTypeTier(selectedReservesBasicType, type);
        if (GM.player.researchLab.loadMax) ChangeAmountToLoadReservesButton(99);
        else ChangeAmountToLoadReservesButton(-1); //Basically just resets it to 1 and updates
        resValueEachReservesText.text = CustomFunx.DeterminePerResourcePoolValue(selectedReservesResType, true).ToString("n1");
        inputAmountReservesBox.gameObject.SetActive(true);
        for (int counter = 0; counter < 6; counter++)
        {
            if (counter == type) chooseReserveBtnsHighlight[counter].gameObject.SetActive(true);
            else chooseReserveBtnsHighlight[counter].gameObject.SetActive(false);
        }

        if (GM.player.GetPurchase(83).purchased > 0)
        {
            loadMaxAllTeamsButton.gameObject.SetActive(true);
            loadMaxResImage.sprite = CustomFunx.GetResourceSprite(selectedReservesResType);
            float perResourcePoolValue = CustomFunx.DeterminePerResourcePoolValue(selectedReservesResType, false);
            double totalLoadCost = GM.player.researchLab.GetSlurryReqToMax() / perResourcePoolValue;
            loadMaxResAmountText.text = DisplayConversions.Display_KMBT(totalLoadCost);
            if (!GM.player.CanAffordResource(new Resource(selectedReservesResType, totalLoadCost)))
                loadMaxAllTeamsButton.interactable = false;
            else
                loadMaxAllTeamsButton.interactable = true;
        }
    }
    public void SelectSourceRes(int type)
    {
        Hint thisHint = GM.player.GetHint(514);
        if (!thisHint.completed)
        {
            GM.GenHintBox(ArrowDir.down, 43, -130, "Now you can see how many of that resource you have and what they are worth - enter an amount and convert it to slurry to power research!", "Look\nHere", 0);
            thisHint.CompleteHint();
        }
        selectedResType = CustomFunx.GetResourceTypeTier(selectedBasicType, type);
        if (GM.player.researchLab.loadMax) ChangeAmountToLoadButton(99);
        else ChangeAmountToLoadButton(-1); //Basically just resets it to 1 and updates
        resValueEachText.text = DisplayConversions.Display_KMBT(CustomFunx.DeterminePerResourcePoolValue(selectedResType, false));
        for (int counter = 0; counter < 6; counter++)
        {
            if (counter == type) chooseResBtnsHighlight[counter].gameObject.SetActive(true);
            else chooseResBtnsHighlight[counter].gameObject.SetActive(false);
        }
        inputAmountBox.gameObject.SetActive(true);

    }
    /// <summary>
    /// Chooses the resource family (0 to 6) for reserves, falling back to mullets for any other
    /// value. It lights that family's button, hides the amount box until a tier is picked, and
    /// shows one tier button per type the lab allows through GetLowestType, each with its sprite
    /// and the player's stock.
    /// </summary>
    public void SelectSourceReserveResType(int type)
    {
        selectedReservesBasicType = ResourceBasicType.mullets;
        switch (type)
        {
            case 0: selectedReservesBasicType = ResourceBasicType.wood; break;
            case 1: selectedReservesBasicType = ResourceBasicType.ore; break;
            case 2: selectedReservesBasicType = ResourceBasicType.gems; break;
            case 3: selectedReservesBasicType = ResourceBasicType.ooze; break;
            case 4: selectedReservesBasicType = ResourceBasicType.runestones; break;
            case 5: selectedReservesBasicType = ResourceBasicType.blueprints; break;
            case 6: selectedReservesBasicType = ResourceBasicType.turds; break;
        }
        for (int counter = 0; counter < 7; counter++)
        {
            if (counter == type) chooseReserveTypeBtnsHighlight[counter].gameObject.SetActive(true);
            else chooseReserveTypeBtnsHighlight[counter].gameObject.SetActive(false);
        }
        inputAmountReservesBox.gameObject.SetActive(false);
        chooseResReservesBox.gameObject.SetActive(true);
        List<ResourceType> resList = CustomFunx.GetResourceTypeList(selectedReservesBasicType);
        int rCount = 0;
        for (; rCount < GM.player.researchLab.GetLowestType(); rCount++)
        {
            chooseReserveBtns[rCount].gameObject.SetActive(true);
            chooseReserveBtns[rCount].GetComponent<Image>().sprite = CustomFunx.GetResourceSprite(resList[rCount]);
            chooseReserveBtns[rCount].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(GM.player.GetResource(resList[rCount]).amount);
            chooseReserveBtnsHighlight[rCount].gameObject.SetActive(false);
        }
        // The remaining tier buttons are hidden.
        for (; rCount < chooseReserveBtns.Length; rCount++) chooseReserveBtns[rCount].gameObject.SetActive(false);
    }
    /// <summary>
    /// Works like SelectSourceReserveResType for the team pool, except that the number of tier
    /// buttons comes from the team's upgrade 5 value rather than a lab-wide limit. It also shows
    /// its hint the first time.
    /// </summary>
    public void SelectSourceResType(int type)
    {
        Hint thisHint = GM.player.GetHint(513);
        if (!thisHint.completed)
        {
            GM.GenHintBox(ArrowDir.down, 43, -57, "The first choice was the resource type, now we choose the actual resource, oak logs.  Level up the last 2 upgrades to use different resources.", "Click\nHere", 0);
            thisHint.CompleteHint();
        }
        int lowestType = Convert.ToInt32(selectedTeam.GetUpgradeValue(5));
        selectedBasicType = ResourceBasicType.mullets;
        switch (type)
        {
            case 0: selectedBasicType = ResourceBasicType.wood; break;
            case 1: selectedBasicType = ResourceBasicType.ore; break;
            case 2: selectedBasicType = ResourceBasicType.gems; break;
            case 3: selectedBasicType = ResourceBasicType.ooze; break;
            case 4: selectedBasicType = ResourceBasicType.runestones; break;
            case 5: selectedBasicType = ResourceBasicType.blueprints; break;
            case 6: selectedBasicType = ResourceBasicType.turds; break;
        }
        for (int counter = 0; counter < 7; counter++)
        {
            if (counter == type) chooseResTypeBtnsHighlight[counter].gameObject.SetActive(true);
            else chooseResTypeBtnsHighlight[counter].gameObject.SetActive(false);
        }
        inputAmountBox.gameObject.SetActive(false);
        chooseResBox.gameObject.SetActive(true);
        List<ResourceType> resList = CustomFunx.GetResourceTypeList(selectedBasicType);
        int rCount = 0;
        for (; rCount < lowestType; rCount++)
        {
            chooseResBtns[rCount].gameObject.SetActive(true);
            chooseResBtns[rCount].GetComponent<Image>().sprite = CustomFunx.GetResourceSprite(resList[rCount]);
            chooseResBtns[rCount].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(GM.player.GetResource(resList[rCount]).amount);
            chooseResBtnsHighlight[rCount].gameObject.SetActive(false);
        }
        for (; rCount < chooseResBtns.Count(); rCount++) chooseResBtns[rCount].gameObject.SetActive(false);
    }
    /// <summary>
    /// Syncs the overlay toggles to the lab's settings. Setting them without notify keeps their
    /// onValueChanged handlers from running, so refreshing the display cannot itself change a
    /// setting.
    /// </summary>
    public void SetConfirmationToggles()
    {
        slurryToggle.SetIsOnWithoutNotify(GM.player.researchLab.confirmSlurry);
        fundingToggle.SetIsOnWithoutNotify(GM.player.researchLab.confirmFunding);
        reservesToggle.SetIsOnWithoutNotify(GM.player.researchLab.confirmReserves);
        if (GM.player.researchLab.loadMax)
        {
            load1Toggle.SetIsOnWithoutNotify(false);
            loadMaxToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            load1Toggle.SetIsOnWithoutNotify(true);
            loadMaxToggle.SetIsOnWithoutNotify(false);
        }
    }
    /// <summary>
    /// Maps upgrade-4 levels 0 to 5 to a resource family sprite; any other level, including 6 and
    /// above, shows turds.
    /// </summary>
    public Sprite SetUpgrade4Icon(int upgradeLevel)
    {
        Sprite sprite;
        switch (upgradeLevel)
        {
            case 0: sprite = CustomFunx.GetResourceSprite(ResourceType.wood); break;
            case 1: sprite = CustomFunx.GetResourceSprite(ResourceType.ore); break;
            case 2: sprite = CustomFunx.GetResourceSprite(ResourceType.gems); break;
            case 3: sprite = CustomFunx.GetResourceSprite(ResourceType.ooze); break;
            case 4: sprite = CustomFunx.GetResourceSprite(ResourceType.runestones); break;
            case 5: sprite = CustomFunx.GetResourceSprite(ResourceType.prints); break;
            default: sprite = CustomFunx.GetResourceSprite(ResourceType.turds); break;
        }
        return sprite;
    }
    /// <summary>
    /// Returns the sprite of the tier given by upgrade 5 within the family given by upgrade 4, with
    /// the same fallback to turds for family levels outside 0 to 5.
    /// </summary>
    public Sprite SetUpgrade5Icon(int upgradeLevel4, int upgradeLevel5)
    {
        ResourceType thisResType;
        switch (upgradeLevel4)
        {
            case 0: thisResType = CustomFunx.GetResourceTypeTier(ResourceBasicType.wood, upgradeLevel5); break;
            case 1: thisResType = CustomFunx.GetResourceTypeTier(ResourceBasicType.ore, upgradeLevel5); break;
            case 2: thisResType = CustomFunx.GetResourceTypeTier(ResourceBasicType.gems, upgradeLevel5); break;
            case 3: thisResType = CustomFunx.GetResourceTypeTier(ResourceBasicType.ooze, upgradeLevel5); break;
            case 4: thisResType = CustomFunx.GetResourceTypeTier(ResourceBasicType.runestones, upgradeLevel5); break;
            case 5: thisResType = CustomFunx.GetResourceTypeTier(ResourceBasicType.blueprints, upgradeLevel5); break;
            default: thisResType = CustomFunx.GetResourceTypeTier(ResourceBasicType.turds, upgradeLevel5); break;
        }
        return CustomFunx.GetResourceSprite(thisResType);
    }
    /// <summary>
    /// Opens the project list; ChangeAvailableResPage(0) draws the current page without moving it.
    /// </summary>
    public void ShowAvailableResearchPanel()
    {
        GM.TabSwitcher(availableResearchPanel, true);
        ChangeAvailableResPage(0);
        Hint thisHint = GM.player.GetHint(48);
        if (!thisHint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 80, -70, "Hover over the clock icon to see how long a project will take based on the team's research speed.  Choose a project and click 'Select'.", "Look\nHere", 0);
            thisHint.CompleteHint();
        }

    }
    /// <summary>
    /// Fills the prompt from confirmMode and the amount the matching Load method will use. A mode
    /// outside the four cases leaves the previous image and text in place.
    /// </summary>
    public void ShowConfirmationPanel()
    {
        GM.TabSwitcher(confirmationPanel, true);
        switch (confirmMode)
        {
            case "funding":
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/Bonuses/researchFundingCap");
                Resource thisRes = new Resource(selectedFundingMullet, 0);
                confirmationText.text = "Are you certain you wish to convert " + DisplayConversions.Display_KMBT(enteredFundingAmount) + " " + thisRes.DisplayName() + " into reseach funding?";
                break;
            case "loadMax":
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/research/slurry");
                confirmationText.text = "Are you certain you wish to load all teams to the maximum slurry amount?";
                break;
            case "reserves":
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/research/reserves");
                Resource thisRes2 = new Resource(selectedReservesResType, 0);
                confirmationText.text = "Are you certain you wish to convert " + DisplayConversions.Display_KMBT(resAmountToLoadReservesEntered) + " " + thisRes2.DisplayName() + " into slurry reserves?";
                break;
            case "slurry":
                confirmationImage.sprite = Resources.Load<Sprite>("Icons/UI/research/slurry");
                Resource thisRes3 = new Resource(selectedResType, 0);
                confirmationText.text = "Are you certain you wish to convert " + DisplayConversions.Display_KMBT(resAmountToLoadEntered) + " " + thisRes3.DisplayName() + " into slurry?";
                break;
        }
    }
    /// <summary>
    /// Toggles the funding overlay. Opening refreshes bonuses, toggles, solvency, party figures and
    /// caps, sets up the reserves box when automation is owned (or the purchase prompt when not),
    /// starts the header rotation and presets both amount boxes by loadMax. Closing hides the
    /// overlay and ends the rotation.
    /// </summary>
    public void ShowFeatureOverlayPanel()
    {
        if (overlayOpen)
        {
            GM.TabSwitcher(featureOverlayPanel, false);
            overlayOpen = false;
            GM.headerMgr.EndSpecialRotation();
            return;
        }
        GM.TabSwitcher(featureOverlayPanel, true);
        overlayOpen = true;
        UpdateOverlayBonusText();
        SetConfirmationToggles();
        UpdateSolventText();
        GM.player.researchLab.CalculateReservesCap(GM);
        assignedHeroesText.text = researchParty.GetPartySize().ToString();
        heroesEffectText.text = DisplayConversions.Xmult(researchParty.CalculatePartyEffect(GM), 1);
        GM.player.researchLab.CalculateFundingCap(GM);
        fundingCapText.text = DisplayConversions.Display_KMBT(GM.player.researchLab.fundingCap);
        if (GM.player.GetPurchase(82).purchased > 0) //Automation purchased
        {
            GM.player.researchLab.CalculateReservesCap(GM);
            reservesBox.gameObject.SetActive(true);
            purchaseReservesBox.gameObject.SetActive(false);
            reservesText.text = DisplayConversions.Production(GM.player.researchLab.reserves, TimePerSettings.none) + " / " + DisplayConversions.Production(GM.player.researchLab.reservesCap, TimePerSettings.none);
            // Only as many family buttons as the lab allows are shown, each unhighlighted; the
            // tier and amount boxes stay hidden until a family is picked.
            int lowestBasicType = GM.player.researchLab.GetLowestBasicType();
            int pCount = 0;
            for (pCount = 0; pCount < lowestBasicType; pCount++)
            {
                chooseReserveTypeBtns[pCount].gameObject.SetActive(true);
                chooseReserveTypeBtnsHighlight[pCount].gameObject.SetActive(false);
            }
            for (; pCount < chooseResTypeBtns.Count(); pCount++) chooseReserveTypeBtns[pCount].gameObject.SetActive(false);
            chooseResReservesBox.gameObject.SetActive(false);
            // Reset to 1 without notify before the amount box is preset below.
            loadResourceAmountReservesInput.SetTextWithoutNotify("1");
            inputAmountReservesBox.gameObject.SetActive(false);
            loadMaxAllTeamsButton.gameObject.SetActive(false);
        }
        else
        {
            reservesBox.gameObject.SetActive(false);
            purchaseReservesBox.gameObject.SetActive(true);
        }
        GM.headerMgr.InitiateSpecialRotation(0);
        if (GM.player.researchLab.loadMax) ChangeAmountToLoadReservesButton(99);
        else ChangeAmountToLoadReservesButton(-1);
        if (GM.player.researchLab.loadMax) ChangeMulletAmountToLoadButton(99);
        else ChangeMulletAmountToLoadButton(-1);
        UpdateOverlayMullets();
    }
    /// <summary>
    /// ChangeMaxResPage(0) recounts maxed projects and draws the current page.
    /// </summary>
    public void ShowMaxedResearchPanel()
    {
        GM.TabSwitcher(maxedResearchPanel, true);
        ChangeMaxResPage(0);
    }
    /// <summary>
    /// Shows one project. A maxed project hides both the start button and the slot box; a project
    /// held by a team shows that team's one-based slot and no start button; any other project shows
    /// the start button. Unlock-type bonuses hide the bonus boxes, and flat mods show the additive
    /// sprite.
    /// </summary>
    public void ShowResearchDetailsPanel(Research research)
    {
        GM.TabSwitcher(detailsPanel, true);
        showDetailsOpen = true;
        selectedResearch = research;
        ResearchData rd = new ResearchData(selectedResearch.id);
        if (selectedResearch.level >= rd.maxLevel)
        {
            startStopButton.gameObject.SetActive(false);
            detailsSlotBox.SetActive(false);
        }
        else if (selectedResearch.slot >= 0)
        {
            startStopButton.gameObject.SetActive(false);
            detailsSlotBox.SetActive(true);
            detailsSlotText.text = (selectedResearch.slot + 1).ToString("n0");
        }
        else
        {
            startStopButton.gameObject.SetActive(true);
            detailsSlotBox.SetActive(false);
        }
        if (rd.bonusType == GlobalModTypes.unlock)
        {
            addOrMultBox.SetActive(false);
            detailsBonusBox.SetActive(false);
        }
        else
        {
            addOrMultBox.SetActive(true);
            detailsBonusBox.SetActive(true);
        }
        detailsResearchImage.sprite = rd.icon;
        detailsName.text = rd.name;
        detailsDesc.text = rd.desc;
        detailsLevelText.text = selectedResearch.level.ToString() + "/" + rd.maxLevel.ToString();
        detailsEffectDesc.text = rd.bonus;
        if (rd.modType == ModType.flat)
        {
            addOrMultImage.sprite = addSprite;
            addOrMultText.text = "Additive";
        }
        else
        {
            addOrMultImage.sprite = multSprite;
            addOrMultText.text = "Multiplicative";
        }
        detailsBonusText.text = selectedResearch.GenerateBonusDisplayString(GM);
        if (selectedResearch.level >= rd.maxLevel)
        {
            detailsProgressBar.gameObject.SetActive(false);
        }
        else
        {
            detailsProgressBar.gameObject.SetActive(true);
            // Progress is effort done, meaning required minus left: 1,000 required with 250 left
            // shows 750 of 1,000.
            CustomFunx.SetExpBar(detailsProgressBar, 0, selectedResearch.effortRequired, selectedResearch.effortRequired - selectedResearch.effortRequiredLeft, true, true);
        }
        Hint thisHint = GM.player.GetHint(49);
        if (!thisHint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 80, -70, "Everything you could want to know about a project is shown on this project details screen.", "Look\nHere", 188);
            thisHint.CompleteHint();
        }
    }
    /// <summary>
    /// Makes team the selected team and redraws the whole team panel: header, workers, funding
    /// tier, upgrade values and costs, reset button, current project, slurry pool, automation and
    /// source-family buttons. Most team actions call it again afterwards to refresh.
    /// </summary>
    public void ShowTeamDetailsPanel(ResearchTeam team)
    {
        selectedTeam = team;
        teamDetailsOpen = true;
        GM.TabSwitcher(teamPanel, true);

        teamNameText.text = "Team " + selectedTeam.GetTeamDisplayName();
        teamLevelText.text = "Lv\n" + selectedTeam.level.ToString("n0");
        teamExpBarText.text = selectedTeam.exp.ToString() + "/" + selectedTeam.expNext.ToString();
        CustomFunx.SetExpBar(teamExpSlider, selectedTeam.expLast, selectedTeam.expNext, selectedTeam.exp);
        teamWorkersText.text = selectedTeam.assignedWorkers.ToString("n0");
        // Passing 0 refreshes the funding text without changing the tier.
        ChangeFundingTier(0);
        // Upgrades 0 to 6 each get a level label; index 4 has no value case here and is named
        // below from its value.
        for (int i = 0; i < 7; i++)
        {
            teamUpgLvlText[i].text = "lv\n" + selectedTeam.upgradeLevels[i].ToString("n0");
            switch (i)
            {
                case 0: teamUpgValueText[i].text = DisplayConversions.Display_KMBT(selectedTeam.GetPoolCap()); break;
                // Indexes 1, 3 and 6 are shown as multipliers with two decimals.
                case 1: case 3: case 6: teamUpgValueText[i].text = DisplayConversions.Xmult(selectedTeam.GetUpgradeValue(i), 2); break;
                // Upgrade 2 is the top funding tier, shown one-based as in ChangeFundingTier.
                case 2: teamUpgValueText[i].text = (selectedTeam.GetUpgradeValue(i) + 1).ToString("n0"); break;
                case 5: teamUpgValueText[i].text = "Tier " + selectedTeam.GetUpgradeValue(i).ToString("n0"); break;
            }
        }
        // Upgrade 7 is shown as its reciprocal, so a value of 0.8 displays as 1.25 times.
        teamUpgValueText[7].text = DisplayConversions.Xmult(1 / selectedTeam.GetUpgradeValue(7), 2);

        int upgrade4Val = Convert.ToInt32(selectedTeam.GetUpgradeValue(4));
        // Values 1 to 7 name the furthest family unlocked; the same value later sets how many
        // family buttons are shown.
        switch (upgrade4Val)
        {
            case 1: teamUpgValueText[4].text = "Logs"; break;
            case 2: teamUpgValueText[4].text = "Ore"; break;
            case 3: teamUpgValueText[4].text = "Gems"; break;
            case 4: teamUpgValueText[4].text = "Ooze"; break;
            case 5: teamUpgValueText[4].text = "Runestones"; break;
            case 6: teamUpgValueText[4].text = "Prints"; break;
            case 7: teamUpgValueText[4].text = "Turds"; break;
        }


        int availablePoints = selectedTeam.DetermineAvailablePoints(GM);
        availablePointsText.text = availablePoints.ToString("n0");
        // Each upgrade button is enabled only when the available points cover its cost.
        for (int i = 0; i < teamUpgCost.Count(); i++)
        {
            teamUpgCost[i].text = selectedTeam.GetUpgradeCost(i).ToString("n0");
            if (availablePoints >= selectedTeam.GetUpgradeCost(i))
                teamUpgButton[i].interactable = true;
            else
                teamUpgButton[i].interactable = false;
        }
        // Upgrade 4 tops out at 7 families and upgrade 5 at 6 tiers; at the cap the button is
        // hidden and its cost blanked.
        if (selectedTeam.GetUpgradeValue(4) >= 7)
        {
            teamUpgButton[4].gameObject.SetActive(false);
            teamUpgCost[4].text = "";
        }
        else
            teamUpgButton[4].gameObject.SetActive(true);
        teamUpgrade4Image.sprite = SetUpgrade4Icon(selectedTeam.upgradeLevels[4]);


        if (selectedTeam.GetUpgradeValue(5) >= 6)
        {
            teamUpgButton[5].gameObject.SetActive(false);
            teamUpgCost[5].text = "";
        }
        else
            teamUpgButton[5].gameObject.SetActive(true);
        teamUpgrade5Image.sprite = SetUpgrade5Icon(selectedTeam.upgradeLevels[4], selectedTeam.upgradeLevels[5]);




        double resetCost = selectedTeam.CalcResetCost();
        resetUpgBtnText.text = resetCost.ToString("n0");
        // The reset button is disabled when the player can't pay in mullets5 or the team has no
        // upgrades to reset.
        if (resetCost > GM.player.GetResource(ResourceType.mullets5).amount)
            resetUpgradesBtn.interactable = false;
        else if (selectedTeam.GetTotalNumberOfUpgrades() <= 0)
            resetUpgradesBtn.interactable = false;
        else
            resetUpgradesBtn.interactable = true;

        // researchID 0 is treated as no project; the icon is made transparent rather than hidden.
        if (selectedTeam.researchID == 0)
        {
            teamCurrentResearchImage.color = Color.clear;
            teamCurrentResearchNameText.text = "No Current Project";
            changeResearchBtnText.text = "Choose Project";
            durationRemainingText.text = "N/A";
        }
        else
        {
            teamCurrentResearchImage.color = Color.white;
            teamCurrentResearchImage.sprite = selectedTeam.research.data.icon;
            teamCurrentResearchNameText.text = selectedTeam.research.data.name;
            changeResearchBtnText.text = "Change Project";
            //Update this text in UpdateCurrentResearch
            selectedTeam.AdvanceResearch(0.1f); //Make research percentage accurate (but nothing is being consumed)
            // Example: 3,600 effort left at 2 per second shows about 30 minutes.
            if (selectedTeam.effortPerSec > 0) durationRemainingText.text = "~" + DisplayConversions.FormatTime_D_H_M_S((float)selectedTeam.research.effortRequiredLeft / selectedTeam.effortPerSec, 2);
            else durationRemainingText.text = "Infinity";
        }
        // drainPerSec must be set before UpdateTeamDetailsSlurryPools below, which divides the
        // pool by it.
        drainPerSec = selectedTeam.GetDrainPerSecond();
        float displayDrainPerSec = drainPerSec * 3600;
        // An empty pool shows "0 / Hr" whatever the team's drain rate.
        if (selectedTeam.GetTotalSlurry() <= 0) resPoolPerTimeText.text = "0 / Hr";
        else resPoolPerTimeText.text = DisplayConversions.Display_KMBT(displayDrainPerSec) + " / Hr";
        UpdateTeamDetailsSlurryPools();
        chooseResBox.gameObject.SetActive(false);
        inputAmountBox.gameObject.SetActive(false);
        loadResourceAmountInput.SetTextWithoutNotify("1");
        UpdateAutomation();
        // Upgrade 4's value sets how many family buttons appear; a value of 3 shows the first
        // three families.
        int lowestType = Convert.ToInt32(selectedTeam.GetUpgradeValue(4));
        int counter = 0;
        for (counter = 0; counter < lowestType; counter++)
        {
            chooseResTypeBtns[counter].gameObject.SetActive(true);
            chooseResTypeBtnsHighlight[counter].gameObject.SetActive(false);
        }
        for (; counter < chooseResTypeBtns.Count(); counter++) chooseResTypeBtns[counter].gameObject.SetActive(false);
        Hint thisHint = GM.player.GetHint(512);
        if (!thisHint.completed)
        {
            GM.GenHintBox(ArrowDir.upLeft, -263, 12f, "This is the team name, level, and exp.  Teams gain upgrade points when they level up and they gain exp by conducting research.", "Look\nHere", 184);
            thisHint.CompleteHint();
        }
    }
    /// <summary>
    /// Assigns selectedResearch to selectedTeam. The team's previous project first gets slot -1 so
    /// it returns to the available list; the new project takes the team's slot. SetupOnStartup then
    /// reloads all slots and recounts available projects before the panels are refreshed.
    /// </summary>
    public void StartThisResearch()
    {
        //If another team was working on this, setting to null would screw that up!
        if (selectedTeam.research != null && selectedTeam.research.id != 0) selectedTeam.research.slot = -1;
        selectedTeam.StartResearch(selectedResearch);
        selectedResearch.slot = selectedTeam.slot;
        currentResearchSlots[selectedTeam.slot].LoadResearch(selectedResearch);
        SetupOnStartup();
        CloseDetailsPanel();
        CloseAvailableResearchPanel();
        ShowTeamDetailsPanel(selectedTeam);
        selectedTeam.AdvanceResearch(0.1f); //Make the % accurate
        ActivateTab();
    }
    /// <summary>
    /// Codes 0 to 2 flip the slurry, funding and reserves confirmation prompts; 3 and 4 choose
    /// load-one or load-max. The toggles are resynced afterwards so the pair shows the current
    /// choice.
    /// </summary>
    public void ToggleConfirmation(int which)
    {
        switch (which)
        {
            case 0:
                GM.player.researchLab.confirmSlurry = !GM.player.researchLab.confirmSlurry;
                break;
            case 1:
                GM.player.researchLab.confirmFunding = !GM.player.researchLab.confirmFunding;
                break;
            case 2:
                GM.player.researchLab.confirmReserves = !GM.player.researchLab.confirmReserves;
                break;
            case 3:
                GM.player.researchLab.loadMax = false;
                break;
            case 4:
                GM.player.researchLab.loadMax = true;
                break;
        }
        SetConfirmationToggles();
    }
    public void TrackSlurryConsumption(float amount)
    {
        trackedSlurryAmount += amount;
    }
    /// <summary>
    /// Shows the automation controls only when the automation purchase is owned. Each reload toggle
    /// is enabled except the one matching the team's setting (0, 25, 50 or 100); any other setting
    /// leaves all four enabled.
    /// </summary>
    public void UpdateAutomation()
    {
        if (GM.player.GetPurchase(82).purchased > 0) //Automation purchased
        {
            autoReloadBox.gameObject.SetActive(true);
            teamReservesBox.gameObject.SetActive(true);
            teamReservesText.text = DisplayConversions.Production(GM.player.researchLab.reserves, TimePerSettings.none) + " / " + DisplayConversions.Production(GM.player.researchLab.reservesCap, TimePerSettings.none);
            foreach (Button r in reloadToggles)
                r.interactable = true;
            switch (selectedTeam.autoReload)
            {
                case 0:
                    reloadToggles[0].interactable = false;
                    break;
                case 25:
                    reloadToggles[1].interactable = false;
                    break;
                case 50:
                    reloadToggles[2].interactable = false;
                    break;
                case 100:
                    reloadToggles[3].interactable = false;
                    break;
            }
        }
        else
        {
            autoReloadBox.gameObject.SetActive(false);
            teamReservesBox.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Sorts the lab's project list by required effort, which reorders the stored list itself, then
    /// fills the current page. Matching projects are counted and the first page times slot-count
    /// are skipped: on page index 1 with 6 slots, matches 7 to 12 are shown. Unused slots are
    /// hidden.
    /// </summary>
    public void UpdateAvailableResearches()
    {
        GM.player.researchLab.projects = GM.player.researchLab.projects.OrderBy(res => res.effortRequired).ToList();
        int boxCounter = 0;
        int researchCounter = 0;
        foreach (Research r in GM.player.researchLab.projects)
            if (r.slot == -1)
            {
                r.GetData();
                if (r.data != null && r.level < r.data.maxLevel)
                {
                    researchCounter++;
                    if (researchCounter > curPageAvailResearch * availableResearchSlots.Length)
                    {
                        availableResearchSlots[boxCounter].gameObject.SetActive(true);
                        availableResearchSlots[boxCounter].LoadResearch(r);
                        boxCounter++;
                        if (boxCounter >= availableResearchSlots.Length) break; //Max on a page
                    }
                }
            }
        for (; boxCounter < availableResearchSlots.Length; boxCounter++) availableResearchSlots[boxCounter].gameObject.SetActive(false);
    }
    /// <summary>
    /// Each slot with a team refreshes its pool display. A team without a project, or with id 0 or
    /// below, has its slot cleared; otherwise its project advances by duration seconds and the slot
    /// redraws.
    /// </summary>
    public void UpdateCurrentResearch(float duration)
    {
        //Called on the tick timer to update the various research teams progress
        foreach (ResearchSlot slot in currentResearchSlots)
            if (slot.GetTeam() != null)
            {
                slot.UpdateResourcePools();
                if (slot.GetTeam().research == null)
                {
                    slot.ClearResearch();
                }
                else if (slot.GetTeam().research.id <= 0)
                {
                    slot.ClearResearch();
                }
                else
                {
                    slot.GetTeam().AdvanceResearch(duration);
                    slot.UpdateTeamDisplay();
                }
            }
    }
    public void UpdateFeatureXP()
    {
        researchXpBar.value = researchFeature.GetXpPercentage();
        researchXpText.text = researchFeature.GetXpString();
        researchLevelText.text = researchFeature.level.ToString("n0");
    }
    /// <summary>
    /// Pages through maxed projects in the list's current order, skipping page times slot-count
    /// matches as UpdateAvailableResearches does, but without sorting first.
    /// </summary>
    public void UpdateMaxedResearches()
    {
        int boxCounter = 0;
        int researchCounter = 0;
        foreach (Research r in GM.player.researchLab.projects)
        {
            r.GetData();
            if (r.data != null && r.level >= r.data.maxLevel)
            {
                researchCounter++;
                if (researchCounter > curPageMaxResearch * maxResearchSlots.Length)
                {
                    maxResearchSlots[boxCounter].gameObject.SetActive(true);
                    maxResearchSlots[boxCounter].LoadResearch(r);
                    boxCounter++;
                    if (boxCounter >= maxResearchSlots.Length) break; //Max on a page
                }
            }
        }
        for (; boxCounter < maxResearchSlots.Length; boxCounter++) maxResearchSlots[boxCounter].gameObject.SetActive(false);
    }
    /// <summary>
    /// Recomputes the research multipliers from global mods, the research party's effect and hero
    /// talents; speed and efficiency both include the party effect. The two then trade off, each
    /// losing 5% of the other's excess over 1.
    /// </summary>
    public void UpdateBonuses()
    {
        researchParty.CalculatePartyEffect(GM);
        // The talent multiplier is the party heroes' roll-up plus the all-heroes roll-up minus 1,
        // so two results of 1.1 give 1.2 rather than 1.21.
        float talMod = (float)GM.player.TalentBonusRollUp(GM, researchParty.heroes, 7051, 0);
        talMod += (float)GM.player.TalentBonusRollUp(GM, GM.player.heroes, 7051, 1) - 1; //Only applies once....this is a hack...
        researchSpeedBonus = (float)GM.GetGlobalModValue(GlobalModTypes.researchSpeed, true, ModType.mult) * (float)researchParty.partyEffect * talMod;
        researchEffBonus = (float)GM.GetGlobalModValue(GlobalModTypes.researchEfficiency, true, ModType.mult) * (float)researchParty.partyEffect;
        researchPoolCapBonus = (float)GM.GetGlobalModValue(GlobalModTypes.researchPoolCap, true, ModType.mult);
        researchPowerBonus = GM.GetGlobalModValue(GlobalModTypes.researchPower, true, ModType.mult);
        // adjResEffBonus keeps speed from before its cut, so efficiency is reduced by the uncut
        // value. Example: speed 2 and efficiency 3 become 2 - 0.1 = 1.9 and 3 - 0.05 = 2.95.
        float adjResEffBonus = researchSpeedBonus; researchSpeedBonus -= (researchEffBonus - 1) * 0.05f; researchEffBonus -= (adjResEffBonus - 1) * 0.05f;
        // The funding cap also grows 6% per feature level, compounded: level 10 gives about 1.79
        // times.
        researchFundingCapBonus = GM.GetGlobalModValue(GlobalModTypes.researchFundingCap, true, ModType.mult) * Math.Pow(1.06, researchFeature.level);
        float fundEffTal = (float)GM.player.TalentBonusRollUp(GM, GM.player.heroes, 7031, 0);
        researchFundingEffBonus = GM.GetGlobalModValue(GlobalModTypes.researchFundingEff, true, ModType.mult) * fundEffTal;
        resTeamPointsMod = Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.researchTeamUpgPoints, true, ModType.flat));
        researchReservesCapBonus = (float)GM.GetGlobalModValue(GlobalModTypes.researchReservesCap, true, ModType.mult);

    }
    /// <summary>
    /// Sums the per-second funding cost of teams with a project, shows it per hour, and returns how
    /// many seconds current funding lasts, or -1 when nothing drains. Example: 7,200 funds at 2 per
    /// second last 3,600 seconds.
    /// </summary>
    public double UpdateOverallFundingDrain()
    {
        double totalDrainPerSec = 0;
        foreach (ResearchTeam r in GM.player.researchLab.researchTeams)
            if (r.researchID > 0) totalDrainPerSec += r.GetFundingCost(1);
        fundingPerTimeText.text = DisplayConversions.Display_KMBT(totalDrainPerSec * 3600) + " / Hr";
        if (totalDrainPerSec <= 0)
        {
            fundingLastText.text = "";
            return -1;
        }
        double fundingLast = GM.player.researchLab.funding / totalDrainPerSec;
        fundingLastText.text = DisplayConversions.FormatTime_D_H_M_S((float)fundingLast, 2);
        return fundingLast;
    }
    public void UpdateOverlayBonusText()
    {
        // Lines appear in this order: speed, efficiency, power, funding cap, funding efficiency,
        // pool cap, flat team points, reserves cap.
        overlayBonusesText.text = DisplayConversions.Xmult(researchSpeedBonus, 2) + "\n" + DisplayConversions.Xmult(researchEffBonus, 2) + "\n" + DisplayConversions.Xmult(researchPowerBonus, 2) + "\n" + DisplayConversions.Xmult(researchFundingCapBonus, 2) + "\n" + DisplayConversions.Xmult(researchFundingEffBonus, 2) + "\n" + DisplayConversions.Xmult(researchPoolCapBonus, 2) + "\n" + resTeamPointsMod.ToString() + "\n" + DisplayConversions.Xmult(researchReservesCapBonus, 2) + "\n";
    }
    /// <summary>
    /// Shows the current stock of each mullet tier on its funding button, in the same order
    /// SelectFundingMullet uses.
    /// </summary>
    public void UpdateOverlayMullets()
    {
        mulletFundingBtns[0].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(GM.player.GetResource(ResourceType.mullets).amount);
        mulletFundingBtns[1].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(GM.player.GetResource(ResourceType.mullets2).amount);
        mulletFundingBtns[2].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(GM.player.GetResource(ResourceType.mullets3).amount);
        mulletFundingBtns[3].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(GM.player.GetResource(ResourceType.mullets4).amount);
    }
    /// <summary>
    /// Shows the funding needed to keep the current teams running for 12, 24 and 48 hours (43,200,
    /// 86,400 and 172,800 seconds), one line each. With no drain, every line reads None!
    /// </summary>
    public void UpdateSolventText()
    {
        double totalDrainPerSec = 0;
        foreach (ResearchTeam r in GM.player.researchLab.researchTeams)
            if (r.researchID > 0) totalDrainPerSec += r.GetFundingCost(1);
        if (totalDrainPerSec <= 0)
        {
            solventText.text = "None!\nNone!\nNone!";
            return;
        }
        solventText.text = DisplayConversions.Display_KMBT(43200 * totalDrainPerSec) + "\n";
        solventText.text += DisplayConversions.Display_KMBT(86400 * totalDrainPerSec) + "\n";
        solventText.text += DisplayConversions.Display_KMBT(172800 * totalDrainPerSec) + "\n";
    }
    /// <summary>
    /// Widens the pool bar by 15 per level of upgrade 0 from a base of 130, capped at 250, applied
    /// as an x-scale relative to 130: level 4 gives 190, a scale of about 1.46, and level 8 reaches
    /// the cap. The fill is slurry over pool cap, and the duration is slurry divided by the cached
    /// drainPerSec.
    /// </summary>
    public void UpdateTeamDetailsSlurryPools()
    {
        float barWidth = 130;
        barWidth += selectedTeam.upgradeLevels[0] * 15;
        if (barWidth > 250) barWidth = 250;
        resPoolSlider.transform.localScale = new Vector3(barWidth / 130, resPoolSlider.transform.localScale.y, resPoolSlider.transform.localScale.z);
        float resPoolMax = selectedTeam.GetPoolCap();
        resPoolSlider.value = selectedTeam.slurryAmount / resPoolMax;
        resPoolAmountText.text = DisplayConversions.Display_KMBT(selectedTeam.slurryAmount) + "\n/\n" + DisplayConversions.Display_KMBT(resPoolMax);
        resPoolDurationText.text = DisplayConversions.FormatTime_D_H_M_S(selectedTeam.slurryAmount / drainPerSec, 2);
    }
    /// <summary>
    /// Applies the upgrade, then refreshes only the view tied to it (the pool bar for 0, the icons
    /// for 4 and 5) and recounts alerts, since spent points can clear the upgrade alert.
    /// </summary>
    public void UpgradeTeam(int whichUpgrade)
    {
        selectedTeam.Upgrade(whichUpgrade);
        switch (whichUpgrade)
        {
            case 0:
                UpdateTeamDetailsSlurryPools();
                break;
            case 4:
                teamUpgrade4Image.sprite = SetUpgrade4Icon(selectedTeam.upgradeLevels[4]);
                break;
            case 5:
                teamUpgrade5Image.sprite = SetUpgrade5Icon(selectedTeam.upgradeLevels[4], selectedTeam.upgradeLevels[5]);
                break;
        }
        CheckForResearchAlerts();
    }
}
