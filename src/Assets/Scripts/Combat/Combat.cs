/*
 * Runs the real-time auto-battle for the adventure screen. FixedUpdate adds game-speed-scaled time
 * to three counters, and Update spends them on three ticks: a fast combat tick, a slower enemy
 * upkeep tick and a one-second intervention panel refresh. Each combat tick walks every battle
 * character, runs down its action timer and, once the timer reaches zero, has it pick and carry
 * out an attack, skill, item, defend or wait. Attacks go through AttackCharacter, which chains hit
 * rolls, the damage formulas, splash, thorns and on-hit effects, while combat helpers, clicked
 * roamers and queued interventions act alongside. StartCombat must set GM.adventureMgr.activeEvent
 * and inCombat before the ticks do any work; CheckForCombatEnd leads to EndCombat, then the reward
 * countdown, then ConcludeBattle, which clears the event.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Combat : MonoBehaviour
{
    /// <summary>
    /// FixedUpdate adds to this counter every physics step. Update sets it back to 0 after each
    /// combat tick, including the early exits for the reward window and for being out of combat.
    /// </summary>
    private float combatTickTime = 0; // the change in Time since the last call of combat code and the rate at which the code fires - longer equals slower updates, but smoother animations
    /// <summary>
    /// Threshold for the combat tick. Update compares combatTickTime with this value times
    /// GM.gameSpeed, so at speed 2 the tick waits for 0.08 of accumulated time, which FixedUpdate
    /// also fills twice as fast.
    /// </summary>
    [Header("Time variables")]
    private readonly float combatTickPeriod = 0.04f;
    private float enemyUpdateTickTime = 0; // the change in Time since the last call of enemy code and the rate at which the code fires - longer equals slower updates
    /// <summary>
    /// Threshold for enemy upkeep, also multiplied by GM.gameSpeed in Update. Each enemy's
    /// cooldown, regen, status and buff methods receive the accumulated time, not this period.
    /// </summary>
    private readonly float enemyUpdateTickPeriod = 0.33f;
    private float timerTickTime = 0; //the change in Time since the last call of intervention updates & the gearup box
    /// <summary>
    /// Unlike the other two periods, this one is compared without the game-speed factor, so at
    /// higher game speeds the intervention panel refreshes more often in real time.
    /// </summary>
    private readonly float timerTickPeriod = 1f;
    public float rewardsTimerLeft = 0; // the timer counting down the window with combat rewards
    /// <summary>
    /// ShowRewardWindow loads this value into rewardsTimerLeft; the combat tick drains it and calls
    /// ConcludeBattle once it reaches zero.
    /// </summary>
    private readonly float rewardsTimerMax = 4f;
    public bool inCombat = false; // whether or not there is an active combat in progress

    /// <summary>
    /// While true, the combat tick drains GM.adventureMgr.currentFleeTimer, skips hero turns and
    /// combat helpers, and spawns no roamers. The flee roll at the end of the timer, or CancelFlee,
    /// sets it back to false.
    /// </summary>
    public bool attemptingToFlee = false;

    /// <summary>
    /// Shared game manager. Almost every method reaches the active event, player, UI and other
    /// managers through it, and Awake already calls GM.TabSwitcher, so it must be assigned before
    /// Awake runs.
    /// </summary>
    public GameManager GM;
    public ExecuteCombatEffects combatEffects;
    /// <summary>
    /// Runs a character's pendingSkill when its casting timer ends in the combat tick.
    /// </summary>
    public ExecuteSkills executeSkills;
    /// <summary>
    /// Applies a hero's queued battle item when its usingItem timer ends in the combat tick.
    /// </summary>
    public UseItem useItem;
    /// <summary>
    /// Adventure party cached by SetupOnStartup. GetHealingTarget, GetItemToUse, Intervene and the
    /// negative-status roamer all read it, so they depend on SetupOnStartup having run first.
    /// </summary>
    public Party adventureParty;
    public Setting advBoostSetting;
    /// <summary>
    /// Prefab that GenerateCombatRoamer clones for each roamer icon and each visual effect fade.
    /// </summary>
    public GameObject combatRoamer;
    /// <summary>
    /// Weighted pool filled by SetPossibleCombatRoamers. A mode that appears several times is
    /// picked proportionally more often when GenerateCombatRoamer takes its random path.
    /// </summary>
    private readonly List<FadeMode> possibleRoamers = new();
    /// <summary>
    /// Enemy-side overlay fader; together with the hero-side fader and the icon and caption fields
    /// below, it is driven by GenerateCombatBlackout.
    /// </summary>
    public Fade enemyCombatEffectFader;
    public Fade heroCombatEffectFader;
    public Image enemyFaderImage;
    public TMP_Text enemyFaderText;
    public Image heroFaderImage;
    public TMP_Text heroFaderText;

    /// <summary>
    /// Shown by ShowRewardWindow and hidden by HideRewardWindow; while it is up, rewardsTimerText
    /// shows the seconds left before ConcludeBattle runs.
    /// </summary>
    public CanvasGroup rewardWindow;
    public TextMeshProUGUI rewardsTimerText;

    /// <summary>
    /// The field under this header is the enemy that a hero's deliberate attack tries first. When
    /// it is null, CalcTargetChance is asked with false and the player's priority setting picks
    /// targets. EndCombat clears it.
    /// </summary>
    [Header("Battle Variables")]
    [System.NonSerialized] public Enemy currentTargetedEnemy;

    /// <summary>
    /// Holder for pending DelayedEffectBox instances. InstantiateDelayedEffect shows it and adds
    /// children, and the enemy upkeep tick hides it again once the container holds no
    /// DelayedEffectBox.
    /// </summary>
    public Transform delayedEffectBox;
    public Transform delayedEffectContainer;
    public GameObject delayedEffectPrefab;

    /// <summary>
    /// The image under this header gets a random terrain background from GetCombatBackground in
    /// StartCombat.
    /// </summary>
    [Header("Battle Backgrounds")]
    public Image combatBattleBackground;

    [Header("Intervention Panel")]
    public float interventionCountdown = 0;
    private readonly float interventionCountdownMax = 3f;
    /// <summary>
    /// Selection made through SelectIntervention. UpdateInterveneButton needs both this and
    /// selectedIntervention to be non-null; HideInterventionPanel clears both.
    /// </summary>
    InterventionData selectedInterventionData;
    Intervention selectedIntervention;
    /// <summary>
    /// Intervention waiting for interventionCountdown to run out; Intervene casts it and reads its
    /// id and cost.
    /// </summary>
    public Intervention queuedIntervention;
    public CanvasGroup interventionPanel;
    public CanvasGroup queuedInterventionPanel;
    public Image queuedInterventionImage;
    public Transform interventionSlotBox;
    /// <summary>
    /// Filled once in Start from interventionSlotBox's children; the selection, deselection and
    /// refresh loops all walk this array.
    /// </summary>
    InterventionSlot[] interventionSlots;
    public Button interveneButton;
    public TMP_Text interventionName;
    public TMP_Text interventionDescription;
    public TMP_Text interventionCost;
    public TMP_Text interventionDuration;
    public TMP_Text interventionCooldown;
    public TMP_Text interventionCasts;
    public TMP_Text ipRemaining;
    public TMP_Text nextInterventionTimeText;
    /// <summary>
    /// Shown only when player purchase 54 has been bought. Through SetAutocastIntervention, it
    /// makes the selected intervention the only one with autoCast set.
    /// </summary>
    public Toggle autocastToggle;

    [Header("Battle Rewards Box")]
    public TMP_Text rewardsHeaderText;
    public TMP_Text rewardXPDetailsText;
    /// <summary>
    /// ShowRewardWindow empties this text once the current map level is above 1.
    /// </summary>
    public TMP_Text rewardsClickHintText;
    public Transform combatRewardsBoxHolder;
    /// <summary>
    /// Reward slots collected in Start in hierarchy order. ShowRewardWindow addresses indexes 0
    /// through 15, so the holder needs at least sixteen InventorySlot children.
    /// </summary>
    InventorySlot[] combatRewardBoxes;
    /// <summary>
    /// Limit on GM.player.combatHelpers, set by CalculateMaxHelper. Intervene removes the oldest
    /// helper when adding an animal would go over it.
    /// </summary>
    public int maxCombatHelpers;
    /// <summary>
    /// Combat time until the next roamer spawns. SetNextCombatRoamerTime sets it, the combat tick
    /// drains it while not fleeing, and EndCombat parks it at 999999.
    /// </summary>
    float nextCombatRoamerTime = 0;
    /// <summary>
    /// The roamer fade spawned last; ShowRewardWindow destroys it if it is still there.
    /// </summary>
    Fade currentCombatRoamer;

    [Header("Running away stuff")]
    public GameObject runningAway;
    public Image fleeButtonImage;
    /// <summary>
    /// Fill rises from 0 toward 1 as currentFleeTimer drains: with maxFleeTimer 3 and 1 left, the
    /// fill is 1 - 1/3, about 0.67.
    /// </summary>
    public Image fleeHourglass;

    /// <summary>
    /// Each of the three panels is first switched on as a GameObject and then passed to
    /// GM.TabSwitcher with false. They start hidden through the game manager's panel switch while
    /// their objects stay active.
    /// </summary>
    public void Awake()
    {
        rewardWindow.gameObject.SetActive(true);
        interventionPanel.gameObject.SetActive(true);
        queuedInterventionPanel.gameObject.SetActive(true);
        GM.TabSwitcher(rewardWindow, false);
        GM.TabSwitcher(interventionPanel, false);
        GM.TabSwitcher(queuedInterventionPanel, false);
    }

    /// <summary>
    /// Runs after every Awake. It caches the slot arrays from the child hierarchy and hides the
    /// delayed-effect box until InstantiateDelayedEffect shows it.
    /// </summary>
    public void Start()
    {
        combatRewardBoxes = combatRewardsBoxHolder.GetComponentsInChildren<InventorySlot>();
        interventionSlots = interventionSlotBox.GetComponentsInChildren<InterventionSlot>();
        delayedEffectBox.gameObject.SetActive(false);
    }
    /// <summary>
    /// Caches the adventure party and the timeMulletsActive setting from the player. Call it once
    /// heroes and settings are loaded, before any combat code reads adventureParty.
    /// </summary>
    public void SetupOnStartup()
    {
        adventureParty = GM.heroMgr.GetParty(Activities.adventure);
        advBoostSetting = GM.player.settings.GetSetting(SettingType.timeMulletsActive);
    }
    /// <summary>
    /// Adds time every physics step, so combat runs on fixed-step time multiplied by game speed:
    /// with fixedDeltaTime 0.02 and gameSpeed 2, each step adds 0.04 to all three counters. While
    /// the game is not running nothing is added, so Update's ticks stall.
    /// </summary>
    public void FixedUpdate()
    {
        if (!GM.gameIsRunning)
        {
            return;
        }
        float tickValue = Time.fixedDeltaTime * GM.gameSpeed;
        combatTickTime += tickValue;
        enemyUpdateTickTime += tickValue;
        timerTickTime += tickValue;
    }
    /// <summary>
    /// Spends the counters in three independent sections: intervention panel refresh, enemy upkeep
    /// and the combat tick. Both the accumulation and the thresholds scale with gameSpeed, so the
    /// combat tick fires every two fixed steps at any speed but each tick covers more time. At
    /// speed 2 with fixedDeltaTime 0.02, a tick comes every 0.04 real seconds and covers 0.08 of
    /// combat time.
    /// </summary>
    public void Update()
    {
        // Keeps inCombat false whenever no event is active, so the enemy and combat sections stop
        // touching the battle.
        if (GM.adventureMgr.activeEvent == null)
        {
            inCombat = false;
        }
        // timerTickTime is reset only while the intervention window is open. While the window is
        // closed the counter keeps growing, so the first frame after opening refreshes the panel
        // at once.
        if (timerTickTime >= timerTickPeriod) 
        {
            if (GM.adventureMgr.interventionWindowOpen)
            {
                UpdateInterveneButton();
                UpdateInterveneSlots();
                timerTickTime = 0;
            }
        }
        // Enemy upkeep runs only in combat. Each enemy receives the whole accumulated time, so
        // cooldowns, regeneration, status and buff timers move on by everything gathered since the
        // last upkeep.
        if (enemyUpdateTickTime >= (enemyUpdateTickPeriod * GM.gameSpeed) && inCombat)
        {
            // Shows battle duration to two units; duration itself grows in the combat tick further
            // down.
            GM.adventureMgr.combatDurationText.text = DisplayConversions.FormatTime_D_H_M_S(GM.adventureMgr.activeEvent.battle.duration, 2);
            foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
            {
                enemy.CooldownAllSkills(enemyUpdateTickTime);
                enemy.HpRegenTick(enemyUpdateTickTime, GM);
                enemy.StatusEffectTick(enemyUpdateTickTime);
                enemy.BuffDurationDecrement(enemyUpdateTickTime, GM);
                // A positive rezTimer is a pending revival. The elapsed time is taken off, and on
                // the frame the timer crosses zero the enemy comes back through Ressurect with
                // 1.5.
                if (enemy.rezTimer > 0)
                {
                    enemy.rezTimer -= enemyUpdateTickTime;
                    if (enemy.rezTimer <= 0) enemy.Ressurect(GM, 1.5f);
                }
            }
            // DPS readouts on hero slots refresh only when the showDPS setting is on, at the
            // slower enemy-upkeep rate.
            if (GM.player.settings.IsEnabled(SettingType.showDPS))
            {
                foreach (BattleSlot slot in GM.exploreUI.heroBattleSlots)
                {
                    slot.UpdateDps();
                }
            }
            // Reset before the delayed-effect check; the box is hidden here once its container
            // holds no DelayedEffectBox.
            enemyUpdateTickTime = 0;
            if (delayedEffectContainer.GetComponentsInChildren<DelayedEffectBox>().Length == 0)
            {
                delayedEffectBox.gameObject.SetActive(false);
            }
        }
        else if (!inCombat)
        {
            // Outside combat, enemy time is thrown away, so a new battle does not begin by
            // applying a large backlog to fresh enemies.
            enemyUpdateTickTime = 0;
        }
        if (combatTickTime >= (combatTickPeriod * GM.gameSpeed))
        {
            // Hero panels refresh on every combat tick, including the reward and out-of-combat
            // paths that return below.
            GM.exploreUI.UpdateAllHeroes();
            if (rewardsTimerLeft > 0) // if the timer is greater than 0, count it down
            {
                // While the reward countdown runs, the tick ends here, so no intervention, flee or
                // character logic runs while the reward window is up. The display adds 0.49 before
                // rounding to whole seconds: 2.3 left shows 3, and 2.0 shows 2.
                rewardsTimerLeft -= combatTickTime;
                rewardsTimerText.text = (rewardsTimerLeft + .49f).ToString("F0");
                if (rewardsTimerLeft <= 0)
                {
                    ConcludeBattle();
                }
                combatTickTime = 0;
                return;
            }
            // The queued-intervention countdown runs before the in-combat check, so a queued
            // intervention still fires outside battle. The fill rises linearly: 1.5 of 3 seconds
            // left gives 0.5.
            if (interventionCountdown > 0)
            {
                interventionCountdown -= combatTickTime;
                queuedInterventionImage.fillAmount = 1 - (interventionCountdown / interventionCountdownMax);
                if (interventionCountdown <= 0)
                {
                    Intervene();
                }
            }

            // Nothing past this point runs without a battle; combatTickTime is reset so it does
            // not pile up.
            if (!inCombat) // check if we are in combat - if not, don't continue
            {
                combatTickTime = 0;
                return;                
            }
            CheckForCombatEnd(); // check to see if combat is over
            // EndCombat can null the active event, for example on a party wipe, and everything
            // below reads it.
            if (GM.adventureMgr.activeEvent == null)
                return;
            if (attemptingToFlee)
            {
                // The flee timer drains with combat time; the outcome is rolled on the first tick
                // after it is no longer positive.
                if (GM.adventureMgr.currentFleeTimer > 0)
                {
                    GM.adventureMgr.currentFleeTimer -= combatTickTime;
                    fleeHourglass.fillAmount = 1 - (GM.adventureMgr.currentFleeTimer / GM.adventureMgr.maxFleeTimer);
                    
                }
                else
                {
                    //check if they successfully flee
                    double randomNumber = CustomFunx.GetRandomNumber(0, 1);
                    // The flee fails when the roll is at or below this threshold: 0.5 divided by
                    // the chanceFleeSuccess multiplier, times 0.99 per map completion. With a
                    // multiplier of 1 and 100 completions, 0.5 × 0.366 ≈ 0.18, so about 82% of
                    // rolls escape. Minibosses raise the threshold by 10% and bosses by 25%.
                    double fleeThreshold = (0.5 / (float)GM.GetGlobalModValue(GlobalModTypes.chanceFleeSuccess, true, ModType.mult)) * (System.Math.Pow(0.99, GM.adventureMgr.curMap.metrics.GetMetricValue(MetricType.completions)));
                    if (GM.adventureMgr.activeEvent.eventType == EventType.miniboss)
                    {
                        fleeThreshold *= 1.1;
                    }
                    else if (GM.adventureMgr.activeEvent.eventType == EventType.boss)
                    {
                        fleeThreshold *= 1.25;
                    }
                    if (randomNumber > fleeThreshold)
                    {
                        // A successful flee adds a negative mullet amount to the event's rewards
                        // and opens the reward window in run-away mode, so the battle then ends
                        // through the normal reward countdown.
                        GM.adventureMgr.activeEvent.AddResourceToRewards(ResourceType.mullets, (-1 * GM.player.CalculateMulletsDroppedWhileFleeing(GM)));
                        ShowRewardWindow(true);
                        attemptingToFlee = false;
                    }
                    else
                    {
                        // A failed flee only posts a message; the battle carries on and the heroes
                        // resume their turns.
                        GM.adventureMgr.ExploreMessage("You tried to run but... " + RandGen.GetRejection(), fleeButtonImage.sprite);
                    }
                    // Whatever the roll, the attempt ends and the running-away indicator is
                    // hidden.
                    attemptingToFlee = false;
                    runningAway.SetActive(false);
                }
            }
            else
            {
                //count down for combat roamers
                nextCombatRoamerTime -= combatTickTime;
                // Roamers spawn only while not fleeing. The spawn passes FadeMode.attack, so
                // GenerateCombatRoamer takes its preset path, and then the next spawn time is
                // rerolled.
                if (nextCombatRoamerTime <= 0)
                {
                    GenerateCombatRoamer(FadeMode.attack);
                    SetNextCombatRoamerTime();
                }
            }
            // Every combatant, enemies included, is visited. Each acts only once its own timers
            // have run out, and the end-of-combat check after each character can stop the tick
            // part-way through the loop.
            foreach (Character character in GM.adventureMgr.activeEvent.battle.battleCharacters) // loop through every character
            {

                float calcCombatTickTime = combatTickTime; //store combat tick time as its own value so we can close and open up without losing any performance
                //skip dead characters
                if (character.status == CombatStatus.dead || character.status == CombatStatus.fled)
                {
                    continue;
                }
                // Heroes stop taking turns while a flee is in progress; enemies keep acting.
                if (character.type == CombatantType.Hero && attemptingToFlee)
                {
                    continue;
                }
                calcCombatTickTime = character.AdjustBattleTickForStatuses(calcCombatTickTime); // status effect crap
                character.DecrementBattleTimer(calcCombatTickTime);// if the action-specific timer is still running, tick it down and change nothing else;
                // Both actionDelay and curBattleTimer have to be used up before the character acts
                // on this tick.
                if (character.actionDelay > 0 || character.curBattleTimer > 0)
                {
                    continue;
                }
                //boost for some effects
                double boost = 1;
                // boost scales damage in AttackCharacter. cannotChoose marks berzerk and
                // dontBeStupid marks confused; both force or redirect the action further down.
                bool cannotChoose = false;
                bool dontBeStupid = false;
                //fear
                if (character.CheckStatusEffectTrigger(StatusEffects.fear, 0))
                {
                    // A triggered fear, checked before daze, costs the whole turn: the battle
                    // timer restarts, the slot shows the trigger and nothing else happens for this
                    // character.
                    character.ResetBattleTimer();
                    BattleSlot slot = character.GetBattleSlot(GM.exploreUI);
                    slot.StatusTrigger(StatusEffects.fear);
                    slot.SetGuage();
                    continue;
                }
                //dazed
                if (character.CheckStatusEffectTrigger(StatusEffects.dazed, 0))
                {
                    // A triggered daze costs the turn in the same way as fear.
                    character.ResetBattleTimer();
                    BattleSlot slot = character.GetBattleSlot(GM.exploreUI);
                    slot.StatusTrigger(StatusEffects.dazed);
                    slot.SetGuage();
                    continue;
                }
                //berzerk
                float berzerkCheck = character.CheckStatusEffect(StatusEffects.berzerk, 0);
                // CheckStatusEffect returns a multiplier, and a value above 1 means berzerk is
                // active. That value becomes the damage boost, so 1.3 makes every attack this turn
                // deal 1.3 times damage.
                if (berzerkCheck > 1)
                {
                    cannotChoose = true;
                    boost *= berzerkCheck;
                }
                //confused
                if (character.CheckStatusEffectTrigger(StatusEffects.confused, 0))
                {
                    // Confusion forces an attack when choosing and random targets when attacking,
                    // and cancels any queued skill or item.
                    dontBeStupid = true;
                    character.GetBattleSlot(GM.exploreUI).StatusTrigger(StatusEffects.confused);
                }
                //and now do the work
                Hero testHero = character.ConvertToHero();
                // Heroes use their own stance. Every other combatant uses stance data 1, which
                // only feeds the hero-only defend and wait checks below.
                StanceData stanceData;
                if (character.type == CombatantType.Hero)
                {
                    stanceData = testHero.stanceData;
                }
                else
                {
                    stanceData = StanceData.GetStanceData(1);
                }
                //remove unbalanced if it was left
                StatusEffect unbalanced = character.GetStatusEffect(StatusEffects.unbalanced);
                // Unbalanced is put on an attacker when its target dodges in AttackCharacter, and
                // it is cleared here when that character next gets to act, so it lasts until that
                // action.
                if (unbalanced != null)
                {
                    unbalanced.ClearEffect();
                }
                switch (character.status)
                {
                    case CombatStatus.waitingForTurn: // characters that are waiting for a turn need to be assigned something to do - preparing an action or doing an action, based on sentientCombatAI
                        // actionChose stays none unless a status or rule below forces an action;
                        // none means the skill and item picker runs.
                        BattleActions actionChose = BattleActions.none;
                        if (dontBeStupid)//if they have the 'confused' status they cannot pick as they are 'stupid'
                        {
                            actionChose = BattleActions.attack;
                        }
                        else if (cannotChoose)//if they have the 'berzerk' status they cannot pick as they are 'anger clouded'
                        {
                            //enemies who are berzerk will always attack for now, but could add in skill usage
                            if (character.type == CombatantType.Enemy) actionChose = BattleActions.attack;
                            else if (character.type == CombatantType.Hero && testHero.currentClassID != 19) actionChose = BattleActions.attack;
                            //heroes who are berzerk will always attack, berzerker and brutemaster will continue abilities
                        }
                        // okItem and okSkill start as true and are cleared by statuses, combatant
                        // type, map type and player settings; they gate the picker below.
                        Skill skillChose = null;
                        Item itemChose = null;
                        bool okItem = true;
                        bool okSkill = true;
                        // Inept blocks items, and a seal that triggers blocks skills for this
                        // turn.
                        if (character.HasStatus(StatusEffects.inept)) okItem = false;
                        if (character.CheckStatusEffectTrigger(StatusEffects.seal, 1)) okSkill = false;
                        // Enemies never pick items, only skills or attacks.
                        if (character.type == CombatantType.Enemy)
                        {
                            okItem = false;
                        }
                        // These hero-only checks run after the confused and berzerk picks and can
                        // replace them. A defend or wait stance overrides a forced attack, and
                        // losing both skill and item use forces an attack over any stance choice.
                        if (character.type == CombatantType.Hero)
                        {
                            if (GM.adventureMgr.curMap.mapType == MapType.secret)
                            {
                                // CheckForModifier values above -1 are treated as the modifier
                                // being present on this secret map.
                                if (GM.adventureMgr.curMap.data.CheckForModifier(MapModifier.noSkills) > -1)
                                {
                                    okSkill = false;
                                }
                                if (GM.adventureMgr.curMap.data.CheckForModifier(MapModifier.noItems) > -1)
                                {
                                    okItem = false;
                                }
                            }
                            else if (GM.adventureMgr.curMap.mapType == MapType.trial)
                            {
                                // Trial maps block hero items outright; skills still follow the
                                // settings below.
                                okItem = false;
                            }
                            // combatSkillUse 0 turns skills off. 1 turns them off only in regular
                            // enemy events, so minibosses and bosses still allow them. Any other
                            // value allows them.
                            if (GM.player.settings.combatSkillUse == 0)
                            {
                                okSkill = false;
                            }
                            else if (GM.player.settings.combatSkillUse == 1)
                            {
                                if (GM.adventureMgr.activeEvent.eventType == EventType.enemies)
                                {
                                    okSkill = false;
                                }
                            }
                            // The same three-way setting for items. Only the third case, any other
                            // value, also blocks items while the hero's itemCooldownTimer is
                            // running.
                            if (GM.player.settings.combatItemUse == 0)
                            {
                                okItem = false;
                            }
                            else if (GM.player.settings.combatItemUse == 1)
                            {
                                if (GM.adventureMgr.activeEvent.eventType == EventType.enemies)
                                {
                                    okItem = false;
                                }
                            }
                            else
                            {
                                if (testHero.itemCooldownTimer > 0) okItem = false;
                            }
                            // The stance decides defend or wait; whether it comes up this turn is
                            // up to StanceData.
                            if (stanceData.GoingToDefend())
                            {
                                actionChose = BattleActions.defend;
                            }
                            else if (stanceData.GoingToWait())
                            {
                                actionChose = BattleActions.wait;
                            }
                            // With neither skills nor items allowed, the hero attacks, even over a
                            // defend or wait stance.
                            if (!okSkill && !okItem)
                            {
                                actionChose = BattleActions.attack;
                            }
                        }
                        if (actionChose == BattleActions.none)//get a skill and/or item to use
                        {
                            // Enemies only ask for a skill; a null result ends up as an attack
                            // below.
                            if (character.type == CombatantType.Enemy)
                            {
                                skillChose = character.GetSkillToCast(GM);
                            }
                            else
                            {
                                //rng but weighted towards low skill count heroes to use do their skills (between 25-50%)
                                if (CustomFunx.GetRandomNumber(0, 1) < character.ConvertToHero().skillVsItemSetting)
                                {
                                    // A roll below skillVsItemSetting tries a skill first and
                                    // falls back to an item; otherwise items come first and a
                                    // skill is the fallback. A setting of 0.4 means 40% of turns
                                    // prefer skills.
                                    if (okSkill) skillChose = character.GetSkillToCast(GM);
                                    if (skillChose == null && okItem) itemChose = GetItemToUse();
                                }
                                else
                                {
                                    if (okItem) itemChose = GetItemToUse();
                                    if (itemChose == null && okSkill) skillChose = character.GetSkillToCast(GM);
                                }
                            }
                            if (skillChose != null)
                            {
                                actionChose = BattleActions.skill;
                            }
                            else if (itemChose != null)
                            {
                                actionChose = BattleActions.item;
                            }
                            // Only positive ids are queued; no pick, or an id of 0 or less, falls
                            // through to an attack. Queueing switches the character to casting or
                            // usingItem, so the switch below does nothing more for those actions.
                            if (actionChose == BattleActions.skill && skillChose.id > 0)
                            {
                                QueueSkillForUse(GM, skillChose, character);
                            }
                            else if (actionChose == BattleActions.item && itemChose.id > 0)
                            {
                                QueueItemForUse(itemChose, character.ConvertToHero());
                            }
                            else
                            {
                                actionChose = BattleActions.attack;
                            }
                        }
                        // Attack resets attacksLeft to the character's attack count, and the
                        // attacking case uses up one per round; defend and wait only change
                        // status.
                        switch (actionChose)
                        {
                            case BattleActions.attack:
                                character.SetAttacking();
                                character.attacksLeft = character.attacks;
                                break;
                            case BattleActions.defend:
                                character.SetDefending();
                                break;
                            case BattleActions.wait:
                                character.SetWaiting();
                                break;
                        }
                        break;
                    case CombatStatus.attacking: // has an attack queued
                                                    //create lists to fill with targets
                        List<Character> targets = new List<Character>();
                        if (character.savedAttackTarget.Count > 0) //if continuing an attack, or a combo, then add in the saved targets to start
                        {
                            targets = character.savedAttackTarget;
                        }
                        else if (dontBeStupid)//if they have the confused status, randomize the targets
                        {
                            // Confused targets are drawn from every living combatant, allies and
                            // the attacker included, up to the character's attackTargets.
                            targets = GetRandomConfusedTargets(character.attackTargets);
                        }
                        else
                        {
                            //check who is luring and add to list
                            targets = AddLuredCharsToTargetList(character);
                        }
                        // Enemies fill any free places up to attackTargets with heroes chosen by
                        // AddHeroesToTargetList's weighted pick, then strike each with first set
                        // to true.
                        if (character.type == CombatantType.Enemy)
                        {
                            if (targets.Count < character.attackTargets)//if there are spaces left in the list, fill it up with some level of guy who is based on add a vs att accuracy - we are in enemy code so add a guy
                            {
                                targets = AddHeroesToTargetList(targets, (character.attackTargets - targets.Count));
                            }
                            foreach (Character target in targets)//loop through target list and have them get attacked
                            {
                                AttackCharacter(character, target, true, boost);
                            }
                        }
                        else if (character.type == CombatantType.Hero)//if the guy is a hero
                        {
                            if (targets.Count > 0)//if they are lured or confused, loop through target list and have them get attacked & optionally aoe
                            {
                                foreach (Character target in targets)
                                {
                                    // Lured, confused or continued targets are hit with first set
                                    // to false, so the first-only extra-attack passive in
                                    // AttackCharacter does not roll on them.
                                    AttackCharacter(character, target, false, boost);
                                }
                            }
                            else//roll for hero targeting, repeat for each hero to use an attack
                            {
                                bool attacked = false;
                                if (CustomFunx.GetRandomNumber(0, 1) < 0.5) //give 50% chance to for healers to use they tent if available
                                {
                                    // CheckForTent looks for a medic tent helper whose id matches
                                    // this hero's id. If there is one and some hero needs care,
                                    // using the tent replaces the attack for this round.
                                    MedicalTent tent = CheckForTent(testHero);
                                    if (tent != null)
                                    {
                                        Hero healTarget = GetHealingTarget(true);
                                        if (healTarget != null)
                                        {
                                            tent.UseTent(GM, healTarget, GM.exploreUI);
                                            tent.GetBattleHelperSlot(GM.exploreUI).Attack();
                                            attacked = true;
                                        }
                                    }
                                }
                                if (!attacked)
                                {
                                    // targetEnemy tells CalcTargetChance whether the player has
                                    // marked an enemy. Passing that roll means deliberate
                                    // targeting; failing it means random targets.
                                    bool targetEnemy = true;
                                    if (currentTargetedEnemy == null)
                                    {
                                        targetEnemy = false;
                                    }
                                    if (CustomFunx.GetRandomNumber(0, 1) <= testHero.CalcTargetChance(GM, targetEnemy))
                                    {
                                        if (currentTargetedEnemy != null)
                                        {
                                            targets.Add(currentTargetedEnemy);
                                        }
                                        //find all enemies that are alive and then keep looping through the queue
                                        int aliveEnemies = NumberOfLivingEnemies();
                                        // Each pass adds at most one enemy. The loop stops at
                                        // attackTargets or once the list is as long as the number
                                        // of living enemies. LowHP, AOE and Buffer all go through
                                        // AddEnemiesToTargetList, while any other priority takes
                                        // FindStrongestEnemy.
                                        while (targets.Count < character.attackTargets)
                                        {
                                            if (targets.Count >= aliveEnemies)
                                            {
                                                break;
                                            }
                                            switch (GM.player.settings.combatPriority)
                                            {
                                                case CombatPriority.LowHP://add targets in priority, assigning aoe/buffer enemies top priority
                                                    targets = AddEnemiesToTargetList(targets, false, false);
                                                    break;
                                                case CombatPriority.AOE:
                                                    targets = AddEnemiesToTargetList(targets, true, false);
                                                    break;
                                                case CombatPriority.Buffer:
                                                    targets = AddEnemiesToTargetList(targets, false, true);
                                                    break;
                                                default:
                                                    targets = FindStrongestEnemy(targets);
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Missed deliberate targeting fills the list with random
                                        // living enemies up to attackTargets.
                                        targets = AddRandomEnemyToTargetList(targets, character.attackTargets);
                                    }
                                    // Extra targets are only considered while some living enemy is
                                    // still untargeted. Class 9's passive and talent 5040 can each
                                    // add one more random enemy.
                                    if (NumberOfLivingEnemies() > targets.Count)
                                    {
                                        //if there are living enemies who were not added to the target list, check for fighter and exploiter passives
                                        if (testHero.currentClass.id == 9 && testHero.currentClassData.PassiveProc(0, testHero.currentClass))
                                        {
                                            //fighter passive - add a random enemy or enemies to the targets
                                            targets = AddRandomEnemyToTargetList(targets, 1);
                                            testHero.GetBattleSlot(GM.exploreUI).PassiveTrigger(testHero.currentClassData, 0);
                                        }
                                        if (testHero.GetTalent(5040).TalentRollSuccess(testHero))
                                        {
                                            testHero.GetBattleSlot(GM.exploreUI).TalentTrigger(5040);
                                            targets = AddRandomEnemyToTargetList(targets, 1);
                                        }
                                    }
                                    // All hero-chosen targets are hit with first set to true.
                                    foreach (Character target in targets)
                                    {
                                        AttackCharacter(character, target, true, boost);
                                    }
                                }
                            }
                        }
                        character.attacksLeft--; //after each round of attack, remove 1 from the 'attacksLeft'
                        if (character.attacksLeft <= 0) //if this is the last attack, just reset
                        {
                            character.ResetBattleTimer();
                            break;
                        }
                        else
                        {
                            targets = CullTargetListForNextAttack(targets); //clear any now dead guys from the list
                            if (character.attacksLeft > 0 && targets.Count > 0) // if they have attacks left, save the targets for next attack and set them back to attacking
                            {
                                // Saving the culled list makes this character hit the same
                                // survivors the next time it acts. With 3 attacks, this round
                                // leaves 2, the targets are saved and the character stays
                                // attacking. If every target died, the timer resets instead and
                                // the remaining attacks are dropped.
                                character.savedAttackTarget = targets;
                                character.SetAttacking();
                            }
                            else //otherwise just reset
                            {
                                character.ResetBattleTimer();
                            }
                        }
                        break;
                    case CombatStatus.casting: // has a spell queued                            
                        // A berzerk or confused character drops its queued skill and switches to
                        // attacking; the attack itself happens on a later turn, when the attacking
                        // case runs.
                        if (cannotChoose || dontBeStupid)
                        {
                            //if the npc has berzerk or confused, they will lose their action and attack instead
                            character.status = CombatStatus.attacking;
                        }
                        else
                        {
                            // Only a positive skill id is carried out. For heroes, quest progress
                            // counts double when the quester passive triggers.
                            if (character.pendingSkill != null && character.pendingSkill.id > 0)
                            {
                                executeSkills.UseCombatSkill(character, false);
                                if (character.type == CombatantType.Hero)
                                {
                                    int questMod = 1;
                                    if (character.ConvertToHero().passiveAbility.CheckTrigger(HeroPassiveType.quester))
                                    {
                                        questMod = 2;
                                    }
                                    GM.player.quester.ApplyQuestProgress(QuestType.useSkills, questMod);
                                }
                            }
                        }
                        break;
                    case CombatStatus.defending: // reset all abilities that end with setting the cooldown timer back to [waiting]
                    case CombatStatus.waiting:
                        // Defend and wait last until the battle timer runs out; after that the
                        // character is free to choose again.
                        character.status = CombatStatus.waitingForTurn;
                        break;
                    case CombatStatus.usingItem:
                        // Items are dropped for attacking under berzerk or confusion, the same as
                        // queued skills.
                        if (cannotChoose || dontBeStupid)
                        {
                            character.status = CombatStatus.attacking;
                        }
                        else
                        {
                            // The item already left the inventory when it was queued; here it is
                            // applied by id.
                            if (testHero.queuedBattleItemID > 0)
                            {
                                useItem.UseItemInBattle(testHero, testHero.queuedBattleItemID, false);
                                int questMod = 1;
                                if (testHero.passiveAbility.CheckTrigger(HeroPassiveType.quester))
                                {
                                    questMod = 2;
                                }
                                GM.player.quester.ApplyQuestProgress(QuestType.useItems, questMod);
                            }
                        }
                        break;
                    // Enemies in fleeing status escape with a 75% chance per turn through their
                    // battle slot; other combatants in this status do nothing here.
                    case CombatStatus.fleeing:
                        double randomNumber = CustomFunx.GetRandomNumber(0, 1);
                        if (character.type == CombatantType.Enemy && randomNumber < 0.75)
                        {
                            character.GetBattleSlot(GM.exploreUI).Flee();
                        }
                        break;
                }
                // The action gauge is redrawn after every acting character, whatever it did.
                character.GetBattleSlot(GM.exploreUI).SetGuage();
                if (GM.adventureMgr.activeEvent == null)
                {
                    //only way a null reference happens is if the hero runs away so just return.
                    return;
                }
                // Checking after each character ends the battle the moment the last foe falls,
                // instead of letting the remaining characters act. The check is skipped while the
                // reward window is already up.
                if (!GM.adventureMgr.activeEvent.rewardWindowActive)
                {
                    CheckForCombatEnd();
                    if (GM.adventureMgr.activeEvent == null)
                        return;
                }
            }

            // Only one helper can be marked for removal per tick, the last one flagged. It is
            // removed after the loop because removing from combatHelpers inside its own foreach
            // would throw an InvalidOperationException.
            Character removeCharacter = null;
            foreach (Character guy in GM.player.combatHelpers)
            {
                if(guy != null)
                {
                    // Helpers sit idle while a flee is in progress but still refresh their slot.
                    if (!attemptingToFlee)
                    {
                        switch (guy.type)
                        {
                            case CombatantType.Animal:
                                // Animal timers count down and the animal attacks on the same tick
                                // the timer reaches zero; AttackWithCombatHelper restarts the
                                // timer from battleTimer.
                                if (guy.curBattleTimer > 0)
                                {
                                    guy.curBattleTimer -= combatTickTime;
                                }
                                if (guy.curBattleTimer <= 0)
                                {
                                    foreach (Character target in AddRandomEnemyToTargetList(new List<Character>(), 1))
                                    {
                                        AttackWithCombatHelper(guy, target);
                                    }
                                }
                                break;

                            case CombatantType.Launcher:
                                if (guy.curBattleTimer > 0)
                                {
                                    guy.curBattleTimer -= combatTickTime;
                                }
                                if (guy.curBattleTimer <= 0)
                                {
                                    // A launcher is marked for removal once it has no launches
                                    // left.
                                    Launcher launcher = guy.ConvertToLauncher();
                                    launcher.UseItem(GM);
                                    if (launcher.launchesLeft <= 0) removeCharacter = guy;
                                }
                                break;

                            case CombatantType.Turret:
                                // Turrets run on timeUntilNextAction rather than curBattleTimer;
                                // ConcludeBattle resets it to delayBetweenRounds after each
                                // battle. An out-of-ammo turret is marked for removal.
                                Turret turret = guy.ConvertToTurret();
                                turret.timeUntilNextAction -= combatTickTime;
                                if (turret.timeUntilNextAction <= 0)
                                {
                                    foreach (Character target in AddRandomEnemyToTargetList(new List<Character>(), 1))
                                    {
                                        AttackWithCombatHelper(guy, target);
                                    }
                                    
                                }
                                if (turret.OutOfAmmo()) removeCharacter = turret;
                                break;
                        }
                    }
                    guy.GetBattleHelperSlot(GM.exploreUI).UpdateDetails();
                }

            }
            //remove dead guys after killing them
            if (removeCharacter != null)
            {
                // The slot plays its removal before the helper leaves the list, because the slot
                // is found through the helper.
                removeCharacter.GetBattleHelperSlot(GM.exploreUI).Dead();
                GM.player.combatHelpers.Remove(removeCharacter);
            }
            // A helper or character action may have ended the battle; the steps below need the
            // event.
            if (GM.adventureMgr.activeEvent == null)
            {
                return;
            }
            // Enemy panels refresh in the layout for the event type; minibosses and bosses have
            // separate panels.
            if (GM.adventureMgr.activeEvent.eventType == EventType.enemies)
            {
                GM.exploreUI.UpdateAllEnemies();
            }
            else if (GM.adventureMgr.activeEvent.eventType == EventType.miniboss)
            {
                GM.exploreUI.UpdateMiniBoss();
            }
            else if (GM.adventureMgr.activeEvent.eventType == EventType.boss)
            {
                GM.exploreUI.UpdateAllBosses();
            }
            // Battle duration grows by each combat tick's time. CalculateDamageModifier scales
            // enemy damage from it, ShowRewardWindow shows a fast-completion line at 4 or less,
            // and EndCombat's victory bonuses need more than 10.
            GM.adventureMgr.activeEvent.battle.duration += combatTickTime;
            // Characters that ran away during the tick wait in runAwayCharHoldList and are removed
            // here, after the battleCharacters loop, since removing them during that foreach would
            // throw.
            foreach (Character character in GM.adventureMgr.activeEvent.battle.runAwayCharHoldList)
            {
                GM.adventureMgr.activeEvent.battle.battleCharacters.Remove(character);
                if(character.type == CombatantType.Enemy)
                {
                    GM.adventureMgr.activeEvent.battle.battleEnemies.Remove(character.ConvertToEnemy());
                }
                else if(character.type == CombatantType.Hero)
                {
                    GM.adventureMgr.activeEvent.battle.battleHeroes.Remove(character.ConvertToHero());
                }
            }
            GM.adventureMgr.activeEvent.battle.runAwayCharHoldList.Clear();
            // A final end check after helpers and runaways, unless the reward window already took
            // over.
            if (!GM.adventureMgr.activeEvent.rewardWindowActive)
            {
                CheckForCombatEnd(); // check to see if combat is over
            }
            // The whole accumulated time was used by this tick, so the counter starts again from
            // zero.
            combatTickTime = 0;
        }
    }

    /// <summary>
    /// Adds to curList the living, not-yet-listed enemy with the least HP remaining, and returns
    /// the same list. Remaining HP of 120, 40 and 80 with the 40 already listed adds the 80. If no
    /// enemy qualifies, the list comes back unchanged, which is why the caller's loop also stops at
    /// the living-enemy count.
    /// </summary>
    public List<Character> AddEnemiesToTargetList(List<Character> curList, bool aoe = false, bool buffer = false)//npc only
    {
        //loop through enemy list
        Enemy strongEnemy = null;
        // Starting at Double.MaxValue lets the first eligible enemy always become the current
        // pick.
        double weakest = System.Double.MaxValue;
        foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            if (enemy.status == CombatStatus.dead || enemy.status == CombatStatus.fled)
            {
                continue;
            }
            if (DoesCharacterExistInList(enemy, curList))
            {
                continue;
            }
            // Compares amountLeft of the maxHP stat, which is current HP, not the maximum.
            double strength = enemy.GetStat(Stats.maxHP).amountLeft;
            if (strength < weakest)
            {
                if (aoe && enemy.aoe)
                {
                    strongEnemy = enemy;
                    weakest = strength;
                }
                else if (buffer && enemy.buffer)
                {
                    strongEnemy = enemy;
                    weakest = strength;
                }
                else
                {
                    strongEnemy = enemy;
                    weakest = strength;
                }
            }
        }
        if (strongEnemy != null)
        {
            curList.Add(strongEnemy);
        }
        return curList;
    }

    /// <summary>
    /// Adds heroes to curList in place until it holds howMany more entries, and returns it; it
    /// returns null when no event is active. When that total is larger than the battle's hero
    /// count, every living unlisted hero is added instead of picking.
    /// </summary>
    public List<Character> AddHeroesToTargetList(List<Character> curList, int howMany)//npc only
    {
        if (GM.adventureMgr.activeEvent == null)
        {
            return null;
        }
        List<Character> targets = new();
        // The target size counts what is already in the list; lured heroes added earlier use up
        // places.
        int targetCount = curList.Count + howMany;
        // This comparison counts all battle heroes, dead ones included.
        if(targetCount > GM.adventureMgr.activeEvent.battle.battleHeroes.Count)
        {
            foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes) // or hadnt been aded yet
            {
                if (hero.status == CombatStatus.dead || hero.status == CombatStatus.fled)
                {
                    continue;
                }
                if (DoesCharacterExistInList(hero, curList))
                {
                    continue;
                }
                curList.Add(hero);
            }
            return curList;
        }
        foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes) // = more likely to be attcked
        {
            if (hero.status == CombatStatus.dead || hero.status == CombatStatus.fled)
            {
                continue;
            }
            if (DoesCharacterExistInList(hero, curList))
            {
                continue;
            }
            // Each eligible hero goes into the pick pool four times, or five times in formation
            // row 0. With one row-0 hero and one other, the first is picked 5 times in 9.
            int addCount = 4;
            if (hero.formationRow == 0)
            {
                addCount++;
            }
            for (int i = 0; i < addCount; i++)
            {
                targets.Add(hero);
            }
        }
        // Picks until the target size is reached or the pool is empty. StripCharFromTargetList
        // removes every copy of the chosen hero, so nobody is added twice.
        while (curList.Count < targetCount)
        {
            if (targets.Count == 0)
            {
                break;
            }
            Character chosenTarget = CustomFunx.GetRandomItemInList(targets);
            curList.Add(chosenTarget);
            targets = StripCharFromTargetList(targets, chosenTarget);
        }
        return curList;
    }

    /// <summary>
    /// Returns a new list of opposing combatants whose lure status triggers on this call: heroes
    /// look at enemies, enemies look at heroes, and any other attacker type gets an empty list.
    /// Status is not checked here; AttackCharacter returns at once for dead or fled defenders. It
    /// returns null when no event is active.
    /// </summary>
    public List<Character> AddLuredCharsToTargetList(Character attacker)
    {
        if (GM.adventureMgr.activeEvent == null)
        {
            return null;
        }
        List<Character> luredCharacters = new();
        if (attacker.type == CombatantType.Hero)
        {
            foreach (Character enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
            {
                if (enemy.CheckStatusEffectTrigger(StatusEffects.lure, 0))
                {
                    luredCharacters.Add(enemy);
                }
            }
        }
        else if (attacker.type == CombatantType.Enemy)
        {
            foreach (Character hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
            {
                if (hero.CheckStatusEffectTrigger(StatusEffects.lure, 0))
                {
                    luredCharacters.Add(hero);
                }
            }
        }

        return luredCharacters;

    }

    /// <summary>
    /// Adds up to howMany living, unlisted enemies to curList in random order and returns it,
    /// adding fewer when not enough qualify. Both heroes and helpers use it, and it returns null
    /// without an active event.
    /// </summary>
    public List<Character> AddRandomEnemyToTargetList(List<Character> curList, int howMany)//dual purpose
    {
        if (GM.adventureMgr.activeEvent == null)
        {
            return null;
        }
        int targetCount = curList.Count + howMany;
        // Shuffling a ToList copy leaves the order of battleEnemies itself untouched.
        List<Enemy> shuffledEnemies = GM.adventureMgr.activeEvent.battle.battleEnemies.ToList();
        shuffledEnemies.Shuffle();
        foreach (Character enemy in shuffledEnemies)
        {
            if (curList.Count >= targetCount)
            {
                break;
            }
            if (enemy.status == CombatStatus.dead || enemy.status == CombatStatus.fled)
            {
                continue;
            }
            if (DoesCharacterExistInList(enemy, curList))
            {
                continue;
            }
            curList.Add(enemy);
        }
        return curList;
    }

    /// <summary>
    /// Resolves one attack in stages. A deflect roll can end it first; then a hit-strength roll
    /// leads either to the hit path or to the dodge path. The hit path covers instakill or damage
    /// with counters, splash, thorns and on-hit effects, plus a chance to cancel the defender's
    /// queued action. Last comes attack-recovery scaling for hero attackers. first lets the
    /// extra-attack passive roll only on the opening target, and damageModifer carries the berzerk
    /// boost.
    /// </summary>
    public void AttackCharacter(Character attacker, Character defender, bool first = true, double damageModifer = 1, bool skipAnimation = false)
    {
        // Null, dead or fled defenders are skipped with no effect on either side, not even the
        // recovery scaling.
        if (defender == null) return;
        if (defender.status == CombatStatus.dead || defender.status == CombatStatus.fled) return;

        // Deflect chance is the defender's deflect chance divided by the attacker's deflect
        // reduction: 0.2 against 1.25 gives 0.16. A deflect updates metrics and returns before any
        // damage or the recovery scaling at the end.
        double deflectRoll = defender.CalcCombatChance(GlobalModTypes.chanceDeflect, GM, true, attacker.damageType);
        deflectRoll /= attacker.GetCombatModRollup(GlobalModTypes.chanceDeflectRedux, GM);
        if (CustomFunx.GetRandomNumber(0, 1) < deflectRoll)
        {
            if (defender.type == CombatantType.Hero)
            {
                Hero defenderHero = defender.ConvertToHero();
                defenderHero.metrics.UpdateMetric(MetricType.heroDeflects, 1);
                GM.player.metrics.UpdateMetric(MetricType.heroDeflects, 1);
                defenderHero.GainRelicCharge(RelicChargeMode.deflectsHero, 1, GM);
                GM.player.quester.ApplyQuestProgress(QuestType.deflect, 1);
            }
            else if (defender.type == CombatantType.Enemy && attacker.type == CombatantType.Hero)
            {
                Hero attackerHero = attacker.ConvertToHero();
                attackerHero.metrics.UpdateMetric(MetricType.enemyDeflects, 1);
                GM.player.metrics.UpdateMetric(MetricType.enemyDeflects, 1);
                attackerHero.GainRelicCharge(RelicChargeMode.deflectsEnemy, 1, GM);
            }
            defender.GetBattleSlot(GM.exploreUI).Deflect();
            return;
        }
        double dmgRoll = 0;
        //special passives
        if (attacker.type == CombatantType.Hero)
        {
            Hero attackerHero = attacker.ConvertToHero();
            if (attackerHero.currentClass.id == 1 && first && attackerHero.currentClassData.PassiveProc(0, attackerHero.currentClass))//warrior passive - add extra attack(s)
            {
                // The extra attack is taken by the attacking case in Update, which keeps the
                // character attacking while attacksLeft stays positive.
                attackerHero.attacksLeft++;
                attackerHero.GetBattleSlot(GM.exploreUI).PassiveTrigger(attackerHero.currentClassData, 0);
            }
            // Only hero attackers show an attack fade, and a caller can suppress it with
            // skipAnimation.
            if (!skipAnimation)
            {
                attacker.GetBattleSlot(GM.exploreUI).GenerateAttackFade();
            }
        }
        //strength check
        int strength = CheckForHitStrengthorMiss(attacker, defender, attacker.damageType);
        // Strength 0 is a dodge and goes to the else branch. 1 is a weak hit that still deals
        // damage, scaled by 0.5 to 0.75 in CalculateDamageModifier. 2 is a normal hit, 3 a crit
        // and 4 the strongest crit.
        if (strength > 0)
        {
            //if defender is a non-boss enemy - can insant kill them
            bool instantKill = false;
            // Only normal enemies and heroes can be instakilled. The chance is 1 - 1/rollup, so a
            // rollup of 1 gives 0 and 1.05 gives about 4.8%. An instakill leaves dmgRoll at 0: the
            // damage steps are skipped, but the hero on-hit block below still runs with 0 damage.
            if ((defender.type == CombatantType.Enemy && defender.enemyType == EnemyType.normal) || defender.type == CombatantType.Hero)
            {
                double instaKillRate = 1 - (1 / attacker.GetCombatModRollup(GlobalModTypes.instakill, GM));
                if (CustomFunx.GetRandomNumber(0, 1) < instaKillRate)
                {
                    instantKill = true;
                    defender.Die(GM, attacker);
                    dmgRoll = 0;
                }
            }
            if (!instantKill)
            {
                // Strengths 3 and 4 count as crits. They bring quest progress, talent 6000's push
                // on a random expedition, crit metrics and a reset of attacksSinceLastCrit.
                if(strength >= 3)
                {
                    if (attacker.type == CombatantType.Hero)
                    {
                        Hero attackerHero = attacker.ConvertToHero();
                        int questMod = 1;
                        if (attackerHero.passiveAbility.CheckTrigger(HeroPassiveType.quester))
                        {
                            questMod = 2;
                        }
                        GM.player.quester.ApplyQuestProgress(QuestType.crit, questMod);
                        if (attackerHero.GetTalent(6000).level > 0)
                        {
                            Expedition randomExp = GM.expeditionMgr.GetRandomExpedition();
                            if (randomExp != null)
                            {
                                ExpeditionTeam team = GM.expeditionMgr.GetTeamThatHasExped(randomExp);
                                randomExp.AdvanceProgress((float)attackerHero.GetTalentBonus(GM, 6000, 0), GM.expeditionMgr.expedSpeedMult, team);
                            }
                        }
                        attackerHero.metrics.UpdateMetric(MetricType.critsLanded, 1);
                        GM.player.metrics.UpdateMetric(MetricType.critsLanded, 1);
                        attackerHero.GainRelicCharge(RelicChargeMode.critsDealt, 1, GM);
                        attackerHero.attacksSinceLastCrit = 0;
                    }
                }
                else
                {
                    // Strengths 1 and 2 give a hit relic charge and add one to
                    // attacksSinceLastCrit.
                    if (attacker.type == CombatantType.Hero)
                    {
                        Hero attackerHero = attacker.ConvertToHero();
                        attackerHero.GainRelicCharge(RelicChargeMode.hits, 1, GM);
                        attackerHero.attacksSinceLastCrit = (attackerHero.attacksSinceLastCrit + 1);
                    }
                }
                // Damage is the armour-reduced damage roll, times damageModifer, times the whole
                // CalculateDamageModifier chain, times a 0.95 to 1.05 spread. A roll of 50 with 10
                // armour, boost 1, modifier 1.2 and spread 1.0 gives 48.
                dmgRoll = CalculateDamageRoll(attacker, defender, attacker.damageType) * damageModifer * CalculateDamageModifier(attacker, defender, attacker.damageType, DamageSource.regular, attacker.GetAttackElement(), strength, SkillType.technique) * CustomFunx.GetRandomNumber(0.95, 1.05);
                //special passives
                if (attacker.type == CombatantType.Hero && defender.type == CombatantType.Enemy)
                {
                    Hero attackerHero = attacker.ConvertToHero();
                    if (attackerHero.currentClass.id == 15 && defender.ConvertToEnemy().enemyData.hasButt)//pooper passive - more damage against butts
                    {
                        dmgRoll *= attackerHero.currentClassData.GetPassiveBonus(0, attackerHero.currentClass, attackerHero);
                    }
                }
                if (defender.type == CombatantType.Hero)
                {
                    Hero defenderHero = defender.ConvertToHero();
                    //counter attack
                    Talent counter = defenderHero.GetTalent(1044);
                    // Talent 1044 reflects part of the hit, with the share being its bonus minus
                    // 1. With a bonus of 1.3, 30 of 100 damage goes to the attacker and the
                    // defender keeps 70.
                    if (counter.TalentRollSuccess(defenderHero))
                    {
                        double damageReflect = defenderHero.GetTalentBonus(GM, 1044, 1) - 1;
                        double reflectValue = dmgRoll * damageReflect;
                        dmgRoll -= reflectValue;
                        //damage attacker
                        attacker.TakeDamage(reflectValue, 2, DamageSource.regular, GM, defender);
                        GM.exploreUI.DamageCharacter(attacker, reflectValue, 2);
                        defender.GetBattleSlot(GM.exploreUI).TalentTrigger(counter.id);
                    }
                    //whuppass
                    if(defenderHero.currentClassID == 1 && defenderHero.status == CombatStatus.waitingForTurn)//capable passive:  reduce curBattleTimer by 20% on each hit
                    {
                        // Dividing by 1.2 cuts the remaining timer by about 17%, so 10 becomes
                        // 8.33. It only applies while this class-1 defender is waiting for its
                        // turn.
                        if (defenderHero.currentClassData.PassiveProc(2, defenderHero.currentClass))
                        {
                            defenderHero.curBattleTimer /= 1.2f;
                            defenderHero.GetBattleSlot(GM.exploreUI).PassiveTrigger(defenderHero.currentClassData, 2);
                        }
                    }
                }
                // The defender takes whatever is left after any counter reflection; splash below
                // also uses that reduced figure.
                defender.TakeDamage(dmgRoll, strength, DamageSource.regular, GM, attacker);
                GM.exploreUI.DamageCharacter(defender, dmgRoll, strength, attacker.GetAttackElement());
                CheckForSplashDamage(attacker, defender, dmgRoll);
                GM.adventureMgr.activeEvent.battle.BattleDamageInflicted(defender, dmgRoll);
                // CheckStatusEffect for thorns returns 1 when there is no thorns effect; any other
                // value is the share sent back. With 0.25, a 100-damage hit returns 25 at strength
                // 2, and a hero defender is credited with it as damage dealt.
                double thornCheck = defender.CheckStatusEffect(StatusEffects.thorns, 0);
                if (thornCheck != 1)
                {
                    double damageBack = dmgRoll * thornCheck;
                    attacker.TakeDamage(damageBack, 2, DamageSource.statusEffect, GM, defender);
                    GM.exploreUI.DamageCharacter(attacker, damageBack, 2);
                    defender.GetBattleSlot(GM.exploreUI).Thorns();
                    GM.adventureMgr.activeEvent.battle.BattleDamageInflicted(attacker, damageBack);
                    if(defender.type == CombatantType.Hero)
                    {
                        defender.ConvertToHero().DealtDamage(GM, damageBack);
                    }
                }
            }
            // This block runs after an instakill too, so DealtDamage and leeching then see 0.
            if (attacker.type == CombatantType.Hero)
            {
                Hero attackerHero = attacker.ConvertToHero();
                attackerHero.DealtDamage(GM, dmgRoll);
                // Leech heals a share of the damage dealt: 200 damage with value 0.1 restores 20.
                if (attackerHero.passiveAbility.passiveType == HeroPassiveType.leecher)
                {
                    double stolen = dmgRoll * attackerHero.passiveAbility.value;
                    attacker.RestoreHP(stolen, GM);
                    attacker.GetBattleSlot(GM.exploreUI).Healed(stolen);
                }
                else if (attackerHero.passiveAbility.passiveType == HeroPassiveType.reduceItemCooldownOnHit)
                {
                    // The passive value shortens the item cooldown, or, in the next branch, the
                    // skill cooldown, on every successful hit.
                    attackerHero.ReduceItemCooldownTimer(GM, 0, (float)attackerHero.passiveAbility.value);
                }
                else if (attackerHero.passiveAbility.passiveType == HeroPassiveType.reduceSkillCooldownOnHit)
                {
                    attackerHero.CooldownSkill(0, (float)attackerHero.passiveAbility.value);
                }
                // Status-inflicting effects only apply when the defender survived; rewards for a
                // kill are in the else branch.
                if (defender.status != CombatStatus.dead)
                {
                    if (attackerHero.currentClass.id == 0 && attackerHero.currentClassData.PassiveProc(0, attackerHero.currentClass))//dunce passive - apply stupid status
                    {
                        // Duration grows with class level, 0.5 plus 0.05 per level, so level 10
                        // gives 1.0.
                        float statusDuration = 0.5f + (attackerHero.currentClass.level * 0.05f);
                        defender.ApplyStatusEffect(StatusEffects.stupidified, 1, statusDuration, attacker.GetEffectiveStat(Stats.mulletude, GM), GM);
                        attacker.GetBattleSlot(GM.exploreUI).PassiveTrigger(attackerHero.currentClassData, 0);
                    }
                    Talent statuser = attackerHero.GetTalent(5034);
                    if (statuser.TalentRollSuccess(attackerHero, 0, GM.player.library.GetBookBonus(540, GM, attackerHero)))//chance to inflict random status effect on hit - no passive value
                    {
                        // The float Random.Range can return either bound, so the duration runs
                        // from 1 up to 2 plus the level term.
                        float statusDuration = Random.Range(1f, (2f + (statuser.level / 10)));
                        defender.RandomBattleStatusEffect(false, 1, GM, statusDuration);
                    }
                    if (1 - (1 / attackerHero.GetTalentBonus(GM, 5050, 0)) > CustomFunx.GetRandomNumber(0, 1))//1 + 1.5% to delay enemy action by 1% of curBattleTimer per level
                    {
                        // The delay actually shown is what DelayAction returns after applying the
                        // attacker's mulletude, not the raw talent bonus.
                        float delayAmount = (float)attackerHero.GetTalentBonus(GM, 5050, 1);
                        delayAmount = (float)defender.DelayAction(delayAmount, attacker.GetEffectiveStat(Stats.mulletude, GM), GM);
                        GM.exploreUI.DelayCharacter(defender, delayAmount);
                    }
                    // Inflict-type passives map one to one onto status effects; any other passive
                    // leaves none, and nothing is applied.
                    StatusEffects statusInflict = StatusEffects.none;
                    switch (attackerHero.passiveAbility.passiveType)
                    {
                        case HeroPassiveType.inflictBerzerk:
                            statusInflict = StatusEffects.berzerk;
                            break;
                        case HeroPassiveType.inflictBleed:
                            statusInflict = StatusEffects.bleed;
                            break;
                        case HeroPassiveType.inflictBlind:
                            statusInflict = StatusEffects.blind;
                            break;
                        case HeroPassiveType.inflictBurn:
                            statusInflict = StatusEffects.burn;
                            break;
                        case HeroPassiveType.inflictConfused:
                            statusInflict = StatusEffects.confused;
                            break;
                        case HeroPassiveType.inflictDazed:
                            statusInflict = StatusEffects.dazed;
                            break;
                        case HeroPassiveType.inflictFear:
                            statusInflict = StatusEffects.fear;
                            break;
                        case HeroPassiveType.inflictFrozen:
                            statusInflict = StatusEffects.frozen;
                            break;
                        case HeroPassiveType.inflictInept:
                            statusInflict = StatusEffects.inept;
                            break;
                        case HeroPassiveType.inflictJinxed:
                            statusInflict = StatusEffects.jinxed;
                            break;
                        case HeroPassiveType.inflictPoison:
                            statusInflict = StatusEffects.poison;
                            break;
                        case HeroPassiveType.inflictSeal:
                            statusInflict = StatusEffects.seal;
                            break;
                        case HeroPassiveType.inflictSleep:
                            statusInflict = StatusEffects.sleep;
                            break;
                        case HeroPassiveType.inflictSluggish:
                            statusInflict= StatusEffects.slow;
                            break;
                        case HeroPassiveType.inflictStoned:
                            statusInflict = StatusEffects.stoned;
                            break;
                        case HeroPassiveType.inflictStupidified:
                            statusInflict = StatusEffects.stupidified;
                            break;
                    }
                    if(statusInflict != StatusEffects.none)
                    {
                        // Duration is weighted within 0.5 to 1.5 + 0.05 × hero level, so a level
                        // 20 hero reaches at most 2.5. The stack value is the passive's own value.
                        float duration = (float)CustomFunx.WeightedRange(0.5, 1.5 + (attackerHero.level * 0.05), 2);
                        defender.ApplyStatusEffect(statusInflict, attackerHero.passiveAbility.value, duration, attacker.GetEffectiveStat(Stats.mulletude, GM), GM);
                    }
                }
                else
                {
                    // Kill rewards: an overkill metric, talent 2000's progress on a random
                    // upgrading building, and talent 4010's random buff on the attacker.
                    if (defender.Overkilled())
                    {
                        attackerHero.metrics.UpdateMetric(MetricType.overkills, 1);
                    }
                    if (attackerHero.GetTalent(2000).level > 0)
                    {
                        Building building = GM.fortressMgr.GetRandomUpgradingBuilding();
                        if(building != null)
                        {
                            building.ConstructionProgress((float)attackerHero.GetTalentBonus(GM, 2000, 0));
                        }
                    }
                    if (attackerHero.GetTalent(4010).level > 0)
                    {
                        Buff murderBuff = new(GlobalModTypes.random, attackerHero.GetTalentBonus(GM, 4010, 1), (float)attackerHero.GetTalentBonus(GM, 4010, 0), 0, EffectSource.talent, UpgradeDisplayType.xMultiplier);
                        murderBuff.RandomBuff(GM, true, 1, true, true);
                        attacker.AddBuff(murderBuff, GM);
                    }
                }
            }
            // Special properties of the ail types try to put their status on a surviving defender.
            // The roll succeeds when random divided by the buff value is below property.value, so
            // a value of 0.1 with a buff of 2 succeeds 20% of the time. Other property types are
            // ignored here.
            if (defender.status != CombatStatus.dead)
            {
                foreach (SpecialProperty property in attacker.propertyPool)
                {
                    double propertyBonus;
                    switch (property.bonus)
                    {
                        case GlobalModTypes.ailBerzerk:
                        case GlobalModTypes.ailBleed:
                        case GlobalModTypes.ailBlind:
                        case GlobalModTypes.ailBurn:
                        case GlobalModTypes.ailConfused:
                        case GlobalModTypes.ailDazed:
                        case GlobalModTypes.ailFear:
                        case GlobalModTypes.ailFrozen:
                        case GlobalModTypes.ailInept:
                        case GlobalModTypes.ailJinxed:
                        case GlobalModTypes.ailPoison:
                        case GlobalModTypes.ailSeal:
                        case GlobalModTypes.ailSleep:
                        case GlobalModTypes.ailSlow:
                        case GlobalModTypes.ailStoned:
                        case GlobalModTypes.ailStupidify:
                            propertyBonus = attacker.GetBuffValue(property.bonus);
                            if (CustomFunx.GetRandomNumber(0, 1) / propertyBonus < property.value)
                            {
                                StatusEffects status = property.GetInflictedStatusEffect();
                                // Ailments from properties last a weighted 0.5 to 1.25, one stack
                                // each.
                                float duration = (float)CustomFunx.WeightedRange(0.5, 1.25, 2);
                                defender.ApplyStatusEffect(status, 1, duration, attacker.GetEffectiveStat(Stats.mulletude, GM), GM);
                            }
                            break;
                    }
                }
            }

            // A defender caught casting, using an item or attacking may have that action
            // cancelled. The attacker's cancel chance is weighed by CheckCancelAction against a
            // defender-side value: talent 7030 times the cancel-reduction rollup for heroes, or
            // the map's enemy chance boost for enemies. A hero who keeps its action gets
            // concentrate quest progress.
            if (defender.status == CombatStatus.casting || defender.status == CombatStatus.usingItem || defender.status == CombatStatus.attacking)
            {
                double canxStat = attacker.CalcCombatChance(GlobalModTypes.chanceCanx, GM, true, attacker.damageType);
                double interrupter;
                if (defender.type == CombatantType.Hero)
                {
                    interrupter = defender.ConvertToHero().GetTalentBonus(GM, 7030, 0) * defender.GetCombatModRollup(GlobalModTypes.chanceCanxRedux, GM);
                }
                else
                {
                    interrupter = GM.adventureMgr.curMap.GetData().GetEnemyChanceBoost();
                }
                if (defender.CheckCancelAction(canxStat, interrupter, attacker.GetEffectiveStat(Stats.perception, GM), attacker.GetEffectiveStat(Stats.luck, GM), GM))
                {
                    defender.GetBattleSlot(GM.exploreUI).Canx();
                    if (attacker.type == CombatantType.Hero)
                    {
                        Hero attackerHero = attacker.ConvertToHero();
                        int questMod = 1;
                        if (attackerHero.ConvertToHero().passiveAbility.CheckTrigger(HeroPassiveType.quester))
                        {
                            questMod = 2;
                        }
                        GM.player.quester.ApplyQuestProgress(QuestType.cancel, questMod);
                        attackerHero.metrics.UpdateMetric(MetricType.enemyCanxed, 1);
                    }
                }
                else if (defender.type == CombatantType.Hero)
                {
                    int questMod = 1;
                    if (defender.ConvertToHero().passiveAbility.CheckTrigger(HeroPassiveType.quester))
                    {
                        questMod = 2;
                    }
                    GM.player.quester.ApplyQuestProgress(QuestType.concentrate, questMod);
                }
            }
        }
        else //miss
        {
            // Strength 0: the attack missed completely.
            if (attacker.type == CombatantType.Hero)
            {
                Hero attackerHero = attacker.ConvertToHero();
                attackerHero.metrics.UpdateMetric(MetricType.misses, 1);
                GM.player.metrics.UpdateMetric(MetricType.misses, 1);
                attackerHero.GainRelicCharge(RelicChargeMode.miss, 1, GM);
                // For class 0, a successful proc halves the next battle timer through
                // nextBattleTimerMod, and a failed proc sets it back to 1, so the halving covers
                // only the timer after this miss.
                if (attackerHero.currentClassID == 0)
                {
                    if (attackerHero.currentClassData.PassiveProc(2, attackerHero.currentClass))//capable passive: 50% chance to half timer for next battleTimer if this is a miss 
                    {
                        attackerHero.nextBattleTimerMod = 0.5f;
                        attackerHero.GetBattleSlot(GM.exploreUI).PassiveTrigger(attackerHero.currentClassData, 2);
                    }
                    else
                    {
                        attackerHero.nextBattleTimerMod = 1f;
                    }
                }
                attackerHero.attacksSinceLastCrit++;
            }
            else if (defender.type == CombatantType.Hero)
            {
                // When a non-hero attacks a hero who dodges, talent 5041 can delay the attacker,
                // and dodge metrics, relic charge and quest progress are recorded.
                Hero defenderHero = defender.ConvertToHero();
                //chance for hero to randomly trigger a delay on the attacker if they fail.
                Talent dodgeDelay = defenderHero.GetTalent(5041);
                if (dodgeDelay.TalentRollSuccess(defender.ConvertToHero()))
                {
                    float dodgeDelayBonus = (float)defenderHero.GetTalentBonus(GM, 5041, 1);
                    GM.exploreUI.DelayCharacter(attacker, dodgeDelayBonus);
                    attacker.DelayAction(dodgeDelayBonus, defender.GetEffectiveStat(Stats.mulletude, GM), GM);
                    defender.GetBattleSlot(GM.exploreUI).TalentTrigger(dodgeDelay.id);
                }
                defenderHero.metrics.UpdateMetric(MetricType.dodges, 1);
                GM.player.metrics.UpdateMetric(MetricType.dodges, 1);
                defenderHero.GainRelicCharge(RelicChargeMode.dodge, 1, GM);
                int questMod = 1;
                if (defenderHero.passiveAbility.CheckTrigger(HeroPassiveType.quester))
                {
                    questMod = 2;
                }
                GM.player.quester.ApplyQuestProgress(QuestType.dodge, questMod);
            }
            defender.GetBattleSlot(GM.exploreUI).Dodged();
            // The attacker becomes unbalanced for 1; Update clears it when that attacker next
            // acts.
            attacker.ApplyStatusEffect(StatusEffects.unbalanced, 1, 1f, 0, GM);
        }
        // Hero attackers scale their battle timer after a hit or dodge; a deflect already
        // returned. The timer is divided by talent 1051's bonus times the attack-recovery
        // multiplier, then multiplied by the secret-map nerf. For example 4 / (1.1 × 1.25) ≈ 2.91,
        // unchanged by a nerf of 1.
        if (attacker.type == CombatantType.Hero)
        {
            attacker.curBattleTimer /= (float)attacker.ConvertToHero().GetTalentBonus(GM, 1051, 0) * (float)GM.GetGlobalModValue(GlobalModTypes.speedAttackRecovery, true, ModType.mult);
            attacker.curBattleTimer *= GM.adventureMgr.secretMapRegAttRecoveryNerf;
        }
    }
    /// <summary>
    /// Resolves one helper attack. Animals roll hit strength and damage from their owner's stats
    /// and their own damage rating; turrets use their own hit and crit chances and call Fire on
    /// every shot. Damage is applied only when positive, with no splash, thorns or on-hit effects.
    /// </summary>
    public void AttackWithCombatHelper(Character helper, Character defender)
    {
        // The helper's timer restarts before the null check, so a helper with no target still
        // waits a full battleTimer.
        helper.curBattleTimer = helper.battleTimer;
        if (defender == null)
        {
            return;
        }
        int strength = 1;
        double dmgRoll = 0;
        helper.GetBattleHelperSlot(GM.exploreUI).Attack();
        float dodgeLevel;
        switch (helper.type)
        {
            case CombatantType.Animal:
                Animal animal = helper.ConvertToAnimal();
                // Hit strength comes from the owner's stats against the defender, using the
                // animal's damage type.
                strength = CheckForHitStrengthorMiss(animal.GetOwner(GM), defender, helper.damageType);
                if (strength > 0)
                {
                    dmgRoll = CalculateDamageRoll(animal.GetOwner(GM), defender, helper.damageType) * CalculateDamageModifier(animal.GetOwner(GM), defender, animal.damageType, DamageSource.regular, animal.attackElement, strength, SkillType.technique) * animal.GetDamageRating(GM) * CustomFunx.GetRandomNumber(0.95, 1.05);
                }
                break;
            case CombatantType.Turret:
                Turret turret = helper.ConvertToTurret();
                turret.LoadData();
                double randomNumber = CustomFunx.GetRandomNumber(0, 1);
                //dodge boost against turrets
                dodgeLevel = defender.CalcCombatChance(GlobalModTypes.chanceDodge, GM, true, turret.damageType);
                // Dodge raises the miss share: hitChance 0.8 with dodge 1.5 gives 1 - 0.2 × 1.5 =
                // 0.7. One roll decides both hit and crit: above chanceToHit misses, below
                // critChance crits. Anything else keeps strength 1, which CalculateDamageModifier
                // scales by 0.5 to 0.75.
                float chanceToHit = 1 - ((1 - turret.hitChance) * dodgeLevel);
                if (randomNumber > chanceToHit)
                {
                    strength = 0;
                }
                else if (randomNumber < turret.critChance)
                {
                    strength = 3;
                }
                turret.Fire();
                if (strength > 0)
                {
                    // The base roll uses the owner against the defender as physical damage; the
                    // turret's own damage type and element only enter through
                    // CalculateDamageModifier.
                    dmgRoll = CalculateDamageRoll(turret.GetOwner(GM), defender, DamageType.physical) * CalculateDamageModifier(turret.GetOwner(GM), defender, turret.damageType, DamageSource.regular, turret.attackElement, strength, SkillType.technique) * turret.GetDamageRating() * CustomFunx.GetRandomNumber(0.95, 1.05);
                }
                break;
        }
        if (dmgRoll > 0)
        {
            defender.TakeDamage(dmgRoll, strength, DamageSource.regular, GM, helper);
            GM.adventureMgr.activeEvent.battle.BattleDamageInflicted(defender, dmgRoll);
            GM.exploreUI.DamageCharacter(defender, dmgRoll, strength, helper.attackElement);
        }
    }
    /// <summary>
    /// Builds the target list for a skill or effect from targetType. attackerType records which
    /// side the result should come from and drives the fallback at the end. Shuffled pools go
    /// through BuildTargetListFromAvailableTargets, which drops dead or fled entries except when
    /// reviving.
    /// </summary>
    public List<Character> BuildTargetList(Character character, TargetType targetType, int targets)
    {
        CombatantType attackerType = CombatantType.Enemy;
        List<Character> targetList = new();
        switch (targetType)
        {
            // everyone and everyoneExceptSelf take both sides without filtering by status.
            case TargetType.everyone:
                foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
                {
                    targetList.Add(hero);
                }
                foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                {
                    targetList.Add(enemy);
                }
                break;
            case TargetType.everyoneExceptSelf:
                foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
                {
                    targetList.Add(hero);
                }
                foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                {
                    targetList.Add(enemy);
                }
                targetList.Remove(character);
                break;
            case TargetType.allyPartyExceptSelf:
                if (character.type == CombatantType.Hero)
                {
                    // Cast and ToList make a new list, so removing self does not touch the
                    // battle's own list.
                    targetList = GM.adventureMgr.activeEvent.battle.battleHeroes.Cast<Character>().ToList();
                    attackerType = CombatantType.Hero;
                }
                else
                {
                    targetList = GM.adventureMgr.activeEvent.battle.battleEnemies.Cast<Character>().ToList();
                }
                targetList.Remove(character);
                break;
            case TargetType.self:
                if (character.type == CombatantType.Hero)
                {
                    attackerType = CombatantType.Hero;
                }
                targetList.Add(character);
                break;
            // Adversary pools are shuffled so the first entries taken are random.
            case TargetType.adversary:
                List<Character> possibleTargets = new();
                if (character.type == CombatantType.Hero)
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        possibleTargets.Add(target);
                    }
                }
                else
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleHeroes)
                    {
                        possibleTargets.Add(target);
                    }
                    attackerType = CombatantType.Hero;
                }
                possibleTargets.Shuffle();
                targetList = BuildTargetListFromAvailableTargets(possibleTargets, targets, false);
                break;
            case TargetType.ally:
                possibleTargets = new();
                switch (character.type)
                {
                    case CombatantType.Hero:
                        attackerType = CombatantType.Hero;
                        foreach (Character target in GM.adventureMgr.activeEvent.battle.battleHeroes)
                        {
                            possibleTargets.Add(target);
                        }
                        break;
                    // Launchers pick from the adventure party's heroes instead of the battle list.
                    // Combatant types not listed here leave the pool empty and end in the enemy
                    // fallback.
                    case CombatantType.Launcher:
                        attackerType = CombatantType.Hero;
                        foreach (Character target in GM.adventureMgr.adventureParty.heroes)
                        {
                            possibleTargets.Add(target);
                        }
                        break;
                    case CombatantType.Enemy:
                        foreach (Character target in GM.adventureMgr.activeEvent.battle.battleEnemies)
                        {
                            possibleTargets.Add(target);
                        }
                        break;
                }
                possibleTargets.Shuffle();
                targetList = BuildTargetListFromAvailableTargets(possibleTargets, targets, false);
                break;
            case TargetType.needsHealing:
                possibleTargets = new();
                if (character.type == CombatantType.Hero)
                {
                    List<Hero> toCheck = GM.adventureMgr.adventureParty.heroes;
                    // When an event is active, the battle's hero list replaces the party list.
                    if (GM.adventureMgr.activeEvent != null)
                    {
                        toCheck = GM.adventureMgr.activeEvent.battle.battleHeroes;
                    }
                    foreach (Character target in toCheck)
                    {
                        if (target.NeedsHealed(false))
                        {
                            possibleTargets.Add(target);
                        }
                    }
                    // With nobody hurt, one living hero is chosen instead.
                    if (possibleTargets.Count == 0) possibleTargets = GM.combat.AddHeroesToTargetList(possibleTargets, 1);
                    attackerType = CombatantType.Hero;
                }
                else if (character.type == CombatantType.Enemy)
                {
                    foreach (Enemy target in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        // Enemies count as needing healing below 40% of maximum HP, for example 39
                        // of 100.
                        if (target.GetStat(Stats.maxHP).CurrentPercentage() < 0.40)
                        {
                            possibleTargets.Add(target);
                        }
                    }
                    if (possibleTargets.Count == 0) possibleTargets = GM.combat.AddRandomEnemyToTargetList(possibleTargets, 1);
                }
                possibleTargets.Shuffle();
                targetList = BuildTargetListFromAvailableTargets(possibleTargets, targets, false);
                break;
            case TargetType.needsRez:
                possibleTargets = new();
                if (character.type == CombatantType.Hero)
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleHeroes)
                    {
                        if (target.status == CombatStatus.dead)
                        {
                            possibleTargets.Add(target);
                        }
                    }
                    attackerType = CombatantType.Hero;
                }
                else
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        if (target.status == CombatStatus.dead)
                        {
                            possibleTargets.Add(target);
                        }
                    }
                }
                possibleTargets.Shuffle();
                // Revival is the only case that keeps dead targets; fled ones are kept too.
                targetList = BuildTargetListFromAvailableTargets(possibleTargets, targets, true);
                break;
            case TargetType.allyStatusCleanse:
                possibleTargets = new();
                if (character.type == CombatantType.Hero)
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleHeroes)
                    {
                        bool hasNeg = false;
                        foreach (StatusEffect status in target.statusEffects)
                        {
                            if (!status.IsPositive() && status.stacks > 0.2)
                            {
                                hasNeg = true;
                            }
                        }
                        if (hasNeg)
                        {
                            possibleTargets.Add(target);
                        }
                    }
                    attackerType = CombatantType.Hero;
                }
                else
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        bool hasNeg = false;
                        foreach (StatusEffect status in target.statusEffects)
                        {
                            if (!status.IsPositive() && status.stacks > 0.2)
                            {
                                hasNeg = true;
                            }
                        }
                        if (hasNeg)
                        {
                            possibleTargets.Add(target);
                        }
                    }
                }
                break;
            case TargetType.adversaryStatusCleanse:
                possibleTargets = new();
                if (character.type == CombatantType.Hero)
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        bool hasPos = false;
                        foreach (StatusEffect status in target.statusEffects)
                        {
                            if (status.IsPositive() && status.stacks > 0.15)
                            {
                                hasPos = true;
                            }
                        }
                        if (hasPos)
                        {
                            possibleTargets.Add(target);
                        }
                    }
                }
                else
                {
                    foreach (Character target in GM.adventureMgr.activeEvent.battle.battleHeroes)
                    {
                        bool hasPos = false;
                        foreach (StatusEffect status in target.statusEffects)
                        {
                            if (status.IsPositive() && status.stacks > 0.15)
                            {
                                hasPos = true;
                            }
                        }
                        if (hasPos)
                        {
                            possibleTargets.Add(target);
                        }
                    }
                    attackerType = CombatantType.Hero;
                }
                break;
        }
        // An empty result gets one fallback target: a hero via AddHeroesToTargetList when
        // attackerType is Hero, otherwise a random living enemy.
        if(targetList.Count == 0)
        {
            if (attackerType == CombatantType.Hero)
            {
                targetList = GM.combat.AddHeroesToTargetList(targetList, 1);
            }
            else
            {
                targetList = GM.combat.AddRandomEnemyToTargetList(targetList, 1);
            }
        }
        return targetList;
    }
    /// <summary>
    /// Takes the first entries of availableTargets, so callers shuffle beforehand. Dead or fled
    /// entries are removed first unless allowDeadTargets is set. The count is capped at what is
    /// available; with -1 and fewer than two available the result is empty, and BuildTargetList
    /// then falls back to a single target.
    /// </summary>
    public List<Character> BuildTargetListFromAvailableTargets(List<Character> availableTargets, int targets, bool allowDeadTargets)
    {
        if (!allowDeadTargets)
        {
            List<Character> secondList = new();
            foreach (Character character in availableTargets)
            {
                if(character.status != CombatStatus.dead && character.status != CombatStatus.fled)
                {
                    secondList.Add(character);
                }
            }
            availableTargets = secondList;
        }
        List<Character> targetList = new();
        int targetCount = targets;
        if (targetCount > availableTargets.Count)
        {
            targetCount = availableTargets.Count;
        }
        // The integer Random.Range excludes its upper bound, so 5 available targets give 2 to 4,
        // and exactly 2 available give 2.
        if(targets == -1 && availableTargets.Count > 1)//if -1 - hit 2-all
        {
            targetCount = Random.Range(2, availableTargets.Count);
        }
        for (int i = 0; i < targetCount; i++)
        {
            if (availableTargets.Count > i)
            {
                targetList.Add(availableTargets[i]);
            }
        }
        return targetList;
    }
    /// <summary>
    /// Damage for an effect with a given attack value and damage value. The defence stat defaults
    /// by damage type. Result = spread (0.925 to 1.075) × (attack/defence)^0.45 × (damage value
    /// ±10% minus block) / elemental affinity. With attack 200, defence 100, damage 50, block 10,
    /// affinity 1 and spread 1: 2^0.45 ≈ 1.37, times 40 ≈ 54.6.
    /// </summary>
    public double CalculateCollectiveDamage(double atkValue, float daamgeValue, Character defender, DamageType damageType, Stats defendStat = Stats.none, Element element = Element.none)
    {
        double randomValue = CustomFunx.GetRandomNumber(0.925, 1.075);
        switch (damageType)
        {
            case DamageType.physical:
                if (defendStat == Stats.none)
                {
                    defendStat = Stats.toughness;
                }
                break;
            case DamageType.magical:
                if (defendStat == Stats.none)
                {
                    defendStat = Stats.spirit;
                }
                break;
            case DamageType.psionic:
                if (defendStat == Stats.none)
                {
                    defendStat = Stats.mulletude;
                }
                break;
        }
        double defValue = defender.GetEffectiveStat(defendStat, GM);
        double mitigationMod = System.Math.Pow(atkValue / defValue, 0.45);
        double elementalMod = defender.GetElementalAffinity(element).GetEffectiveValue();
        float weaponMod = (float)CustomFunx.GetRandomNumber(daamgeValue * 0.9, daamgeValue * 1.1) - defender.BlockRoll(damageType);
        return (randomValue * mitigationMod * weaponMod / elementalMod);
    }
    /// <summary>
    /// The attacker's raw damage roll minus armour. The defender's block roll counts only when the
    /// attacker fails its pierce chance, and is then scaled by the attacker's pierce percent. A
    /// hero defender on a map whose noBlock check returns above 0 has no armour.
    /// </summary>
    public double CalculateDamageRoll(Character attacker, Character defender, DamageType damageType)
    {
        float armor = 0;
        if(defender.type == CombatantType.Hero && GM.adventureMgr.curMap.GetData().CheckForModifier(MapModifier.noBlock) > 0)
        {
            armor = 0;
        }
        else
        {
            if (CustomFunx.GetRandomNumber(0, 1) > attacker.GetPierceChance(GM))
            {
                armor = defender.BlockRoll(damageType);
            }
            armor *= attacker.GetPiercePercent(GM);
        }
        float damageRoll = attacker.DamageRoll();
        // Armour is capped at 90% of the roll, so at least a tenth always gets through: a roll of
        // 50 against armour 60 leaves 5.
        if(armor > damageRoll * 0.9f)
        {
            armor = damageRoll * 0.9f;
        }
        return damageRoll - armor;
    }
    /// <summary>
    /// Returns one multiplier built by successive multiply and divide steps. In order: statuses and
    /// defending, a damage-type stat ratio, global damage rollups, elemental affinities, damage
    /// source, hit strength and crit bonuses, element passives, then hero or enemy factors and
    /// defender reductions. The stat section keys on attacker.damageType, while the later hero
    /// sections use the damageType argument, which falls back to the attacker's only when it is
    /// none.
    /// </summary>
    public double CalculateDamageModifier(Character attacker, Character defender, DamageType damageType, DamageSource source, Element element, int crit, SkillType skillType = SkillType.technique)
    {

        double modifier = 1;
        //attacker modifiers
        //--status effects
        modifier *= attacker.CheckStatusEffect(StatusEffects.dazed, 1);//attacker is dazed - wildly swinging back
        modifier *= attacker.CheckStatusEffect(StatusEffects.frozen, 1);//attacker is frozen - stiff swing
        //--defender modifiers
        modifier *= defender.CheckStatusEffect(StatusEffects.stoned, 1);//defender is stoned - stony skin
        // A defending target takes damage divided by 1.4, so 100 becomes about 71.
        if (defender.status == CombatStatus.defending)
        {
            modifier /= 1.4;
        }
        //----damage type specific
        if(damageType == DamageType.none)
        {
            damageType = attacker.damageType;
        }
        switch (attacker.damageType)
        {
            //physical
            case DamageType.physical:
                modifier *= attacker.CheckStatusEffect(StatusEffects.stoned, 2);//attacker has stoned fists so they deal more damage
                modifier *= attacker.CheckStatusEffect(StatusEffects.bleed, 1);//attacker is bleed out so they hit weaker
                modifier *= defender.CheckStatusEffect(StatusEffects.bleed, 2);//defender is bleed out so they are more susceptible to physical damage
                // Square root of the attack stat over toughness: 400 against 100 doubles the
                // modifier, and 100 against 400 halves it.
                modifier *= System.Math.Pow((attacker.GetEffectiveStat(attacker.attackStat, GM) / (defender.GetEffectiveStat(Stats.toughness, GM))), 0.5);
                modifier *= attacker.GetCombatModRollup(GlobalModTypes.damagePhysical, GM);
                modifier /= defender.GetCombatModRollup(GlobalModTypes.damagePhysical, GM);
                break;
            //magical
            case DamageType.magical:
                modifier *= attacker.CheckStatusEffect(StatusEffects.burn, 1);//attacker is burned so they hit weaker
                modifier *= defender.CheckStatusEffect(StatusEffects.burn, 2);//defender is burned so they are more susceptible to magical damage
                double startValue = attacker.GetEffectiveStat(Stats.intelligence, GM);
                double endValue = startValue;
                // Only hero skills change endValue; everything else averages intelligence with
                // itself.
                if (attacker.type == CombatantType.Hero)
                {
                    if (source == DamageSource.skill)
                    {
                        double combinedPassive = GM.adventureMgr.adventureParty.GetPassiveBonus(8, 0);//aptitude passive - average of aptitude & int based on skill type OR less power and more crit
                        switch (skillType)
                        {   //magic-based skills get the full combined Int getting applied
                            case SkillType.spell:
                                endValue = startValue * combinedPassive;
                                break;
                            //tech-based skills get combined Aptitude
                            case SkillType.technique:
                                endValue = attacker.GetEffectiveStat(Stats.aptitude, GM);
                                break;
                            //otherwise they gain 50% of each
                            default:
                                endValue = ((attacker.GetEffectiveStat(Stats.aptitude, GM) + attacker.GetEffectiveStat(Stats.intelligence, GM)) * combinedPassive / 2);
                                break;
                        }
                    }
                }
                // Magic power is the average of base intelligence and the skill-adjusted value,
                // over spirit, square-rooted. Intelligence 100 with a spell and party passive 1.2
                // gives (100 + 120) / 2 = 110, so against spirit 110 the factor is 1.
                modifier *= System.Math.Pow((startValue + endValue) / 2 / (defender.GetEffectiveStat(Stats.spirit, GM)), 0.5);
                modifier *= attacker.GetCombatModRollup(GlobalModTypes.damageMagical, GM);
                modifier /= defender.GetCombatModRollup(GlobalModTypes.damageMagical, GM);
                break;
            //psionic
            case DamageType.psionic:
                // Psionic compares mulletude on both sides, square-rooted like the other types.
                modifier *= System.Math.Pow((attacker.GetEffectiveStat(Stats.mulletude, GM) / (defender.GetEffectiveStat(Stats.mulletude, GM))), 0.5);
                modifier *= attacker.GetCombatModRollup(GlobalModTypes.damagePsionic, GM);
                modifier /= defender.GetCombatModRollup(GlobalModTypes.damagePsionic, GM);
                break;
        }
        // The damageAll rollup applies to every damage type and source.
        modifier *= attacker.GetCombatModRollup(GlobalModTypes.damageAll, GM);
        if (attacker.type == CombatantType.Hero)
        {
            // Hero attackers gain their own affinity for the element; every attacker is divided by
            // the defender's affinity.
            modifier *= attacker.GetElementalAffinity(element).GetEffectiveValue();
        }
        modifier /= defender.GetElementalAffinity(element).GetEffectiveValue();
        switch (source)
        {
            case DamageSource.regular:
                modifier *= attacker.GetCombatModRollup(GlobalModTypes.damageRegular, GM);
                modifier /= defender.GetCombatModRollup(GlobalModTypes.defendRegular, GM);
                break;
            case DamageSource.skill:
                modifier *= attacker.GetCombatModRollup(GlobalModTypes.damageSkill, GM);
                modifier /= defender.GetCombatModRollup(GlobalModTypes.defendSkill, GM);
                break;
            case DamageSource.splash:
                modifier *= attacker.GetCombatModRollup(GlobalModTypes.damageSplash, GM);
                modifier /= defender.GetCombatModRollup(GlobalModTypes.defendSplash, GM);
                break;
        }
        switch (crit) //strength values: 1 = miss, 2 = hit, 3 = crit, 4 = instakill
        {
            // Strength 2 leaves the modifier as it is; 1 scales it by 0.5 to 0.75, 3 by 1.4 to 1.6
            // and 4 by 1.8 to 2.
            case 1:
                modifier *= CustomFunx.GetRandomNumber(0.5, 0.75);
                break;
            case 3:
                modifier *= CustomFunx.GetRandomNumber(1.4, 1.6);
                break;
            case 4:
                modifier *= CustomFunx.GetRandomNumber(1.8, 2);
                break;
        }
        // Crits of strength 3 or 4 also take the crit rollups. Hero attackers add their passive,
        // book, talent and prestige crit bonuses, and hero defenders divide by their prestige crit
        // defence.
        if (crit >= 3)
        {
            modifier *= attacker.GetCombatModRollup(GlobalModTypes.damageCrit, GM);
            modifier /= defender.GetCombatModRollup(GlobalModTypes.defendCrit, GM);
            if (attacker.type == CombatantType.Hero)
            {
                Hero testHero = attacker.ConvertToHero();
                if (testHero.passiveAbility.passiveType == HeroPassiveType.moreCritDamage)
                {
                    modifier *= testHero.passiveAbility.value;
                }
                modifier *= GM.player.library.GetBookBonus(534, GM, testHero);
                modifier *= testHero.GetTalentBonus(GM, 1031, 0);
                modifier *= attacker.ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.damageCrit).GetValue(0);
            }
            if (defender.type == CombatantType.Hero)
            {
                modifier /= defender.ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.defendCrit).GetValue(0);
            }

        }
        // Element passives multiply by 1 + value when the attack's element matches, and only for
        // heroes hitting enemies: value 0.2 on a fire attack gives 1.2.
        if (defender.type == CombatantType.Enemy && attacker.type == CombatantType.Hero)
        {
            Hero testHero;
            switch (attacker.ConvertToHero().passiveAbility.passiveType)
            {
                case HeroPassiveType.attackAir:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.air)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackAwesome:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.awesome)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackEarth:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.earth)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackFire:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.fire)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackHoly:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.holy)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackLightning:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.lightning)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackPizza:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.pizza)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackStupid:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.stupid)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackVoid:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.@void)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
                case HeroPassiveType.attackWater:
                    testHero = attacker.ConvertToHero();
                    if (element == Element.water)
                    {
                        modifier *= 1 + testHero.passiveAbility.value;
                    }
                    break;
            }
        }
        // Per-element global damage and reduction rollups apply to every attacker and defender
        // type.
        modifier *= attacker.GetCombatModRollup(CustomFunx.ConvertElementToGlobalModDamage(element), GM);
        modifier /= defender.GetCombatModRollup(CustomFunx.ConvertElementToGlobalModDamageRedux(element), GM);
        Hero hero;
        switch (attacker.type)
        {
            case CombatantType.Hero:
                hero = attacker.ConvertToHero();
                // Heroes on secret maps have all their damage scaled by the secret damage nerf.
                if(GM.adventureMgr.curMap.GetData().mapType == MapType.secret)
                {
                    modifier *= GM.adventureMgr.secretDamageNerf;
                }
                if (GM.player.interventions.IsActive(11))
                {
                    modifier *= GM.player.interventions.GetInterventionBonus(11, 0, GM);
                }
                // Stance 6 halves hero damage and stance 7 adds 20%; further down, stance 7 also
                // divides damage the hero takes by 1.2.
                switch (hero.currentBattleStance)
                {
                    case 6:
                        modifier *= 0.5;
                        break;
                    case 7:
                        modifier *= 1.20;
                        break;
                }
                // Talent 5043 applies whenever the defender carries any status effect, good or
                // bad.
                if (defender.statusEffects.Count > 0)
                {
                    modifier *= hero.GetTalentBonus(GM, 5043, 0);
                }
                // A hero in formation row 1 loses 15% unless wielding a weapon whose type is not
                // 0.
                Equipment wursponWeapon = hero.GetEquipped(EquipSlot.weapon);
                if (wursponWeapon != null)
                {
                    if (wursponWeapon.GetData().weaponType == 0 && hero.formationRow == 1)
                    {
                        modifier *= 0.85;
                    }
                }
                else if (hero.formationRow == 1)
                {
                    modifier *= 0.85;
                }
                // Damage-type boosts combine talent, prestige, book and dojo factors; each dojo
                // effect is added to 1 before multiplying.
                switch (damageType)
                {
                    case DamageType.physical:
                        modifier *= hero.GetTalentBonus(GM, 1020, 0) * hero.GetPrestigeUpgrade(PrestigeUpgradeType.damagePhysical).GetValue(0) * GM.player.library.GetBookBonus(504, GM, hero) * (1 + hero.GetDojoProgress(270).GetEffect(0, GM.dojoMgr.globalTrainingEffect));//strength, damage boosts
                        break;
                    case DamageType.magical:
                        modifier *= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damageMagical).GetValue(0) * GM.player.library.GetBookBonus(505, GM, hero) * (1 + hero.GetDojoProgress(271).GetEffect(0, GM.dojoMgr.globalTrainingEffect));//strength, damage boosts
                        break;
                    case DamageType.psionic:
                        modifier *= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damagePsionic).GetValue(0);
                        break;
                }
                switch (source)
                {
                    case DamageSource.regular:
                        modifier *= GM.player.library.GetBookBonus(502, GM, hero) * hero.GetTalentBonus(GM, 1062, 0) * (1 + hero.GetDojoProgress(250).GetEffect(0, GM.dojoMgr.globalTrainingEffect));
                        if(hero.currentClassID == 5)//cheerleader passive - will gain more damage boosts from support then other heroes
                        {
                            modifier *= hero.currentClassData.GetPassiveBonus(1, hero.currentClass, hero);
                        }
                        // On regular attacks, stance 0 adds 10%, stance 2 takes off 10% and stance
                        // 4 takes off 30%; on skills, stance 2 instead adds 10%.
                        switch (hero.currentBattleStance)
                        {
                            case 0:
                                modifier *= 1.1;
                                break;
                            case 2:
                                modifier *= 0.9;
                                break;
                            case 4:
                                modifier *= 0.7;
                                break;
                        }
                        if(hero.passiveAbility.passiveType == HeroPassiveType.moreRegDamage)
                        {
                            modifier *= 1 + hero.passiveAbility.value;
                        }
                        modifier *= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damageRegular).GetValue(0);
                        break;
                    case DamageSource.skill:
                        if(hero.currentBattleStance == 2)
                        {
                            modifier *= 1.1;
                        }
                        if (hero.passiveAbility.passiveType == HeroPassiveType.moreSkillDamage)
                        {
                            modifier *= 1 + hero.passiveAbility.value;
                        }
                        modifier *= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damageSkill).GetValue(0) * GM.player.library.GetBookBonus(503, GM, hero);
                        break;
                }
                // Against bosses and minibosses, heroes add the boss rollup, talent 1061 on
                // regular attacks, and the prestige boss bonus.
                if (defender.enemyType == EnemyType.boss || defender.enemyType == EnemyType.miniboss)
                {
                    modifier *= attacker.GetCombatModRollup(GlobalModTypes.damageBoss, GM);
                    if (source == DamageSource.regular)
                    {
                        modifier *= hero.GetTalentBonus(GM, 1061, 0);
                    }
                    modifier *= hero.ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.damageBoss).GetValue(0);
                }
                // Side-job talents add rather than multiply: each one contributes (bonus - 1) ×
                // that activity's level. A bonus of 1.01 with gather level 20 adds 0.2, giving 1.2
                // when the others add nothing.
                double multiJobTalents = 1;
                multiJobTalents += (hero.GetTalentBonus(GM, 1041, 0) - 1) * hero.GetActivityProgress(Activities.gather).level;
                multiJobTalents += (hero.GetTalentBonus(GM, 3033, 0) - 1) * hero.GetActivityProgress(Activities.build).level;
                multiJobTalents += (hero.GetTalentBonus(GM, 5033, 0) - 1) * hero.GetActivityProgress(Activities.expedition).level;
                multiJobTalents += (hero.GetTalentBonus(GM, 7044, 0) - 1) * hero.GetActivityProgress(Activities.research).level;
                modifier *= multiJobTalents;
                break;
            case CombatantType.Enemy:
                // Enemies hit harder the longer the battle lasts: linearly below 300 (150 gives
                // 1.5), then doubling every 300 (600 gives 4). Both forms give 2 at 300, so there
                // is no jump.
                if (GM.adventureMgr.activeEvent.battle.duration < 300)
                {
                    modifier *= 1 + (GM.adventureMgr.activeEvent.battle.duration / 300);
                }
                else
                {
                    modifier *= System.Math.Pow(2, (GM.adventureMgr.activeEvent.battle.duration / 300));
                }
                // Boss and miniboss attacks on heroes are divided by the hero's boss-defence
                // rollup, prestige upgrade and talent 3062.
                if (attacker.enemyType == EnemyType.boss || attacker.enemyType == EnemyType.miniboss)
                {
                    if (defender.type == CombatantType.Hero)
                    {
                        hero = defender.ConvertToHero();
                        modifier /= hero.GetCombatModRollup(GlobalModTypes.defendBoss, GM);
                        modifier /= hero.ConvertToHero().GetPrestigeUpgrade(PrestigeUpgradeType.defendBoss).GetValue(0);
                        modifier /= hero.GetTalentBonus(GM, 3062, 0);
                    }
                }
                break;
        }
        switch (defender.type)
        {
            case CombatantType.Hero:
                hero = defender.ConvertToHero();
                // Defender stance 5 halves incoming damage, stance 7 divides it by 1.2, and
                // formation row 1 divides it by a further 1.2.
                switch (hero.currentBattleStance)
                {
                    case 5:
                        modifier /= 2;
                        break;
                    case 7:
                        modifier /= 1.20;
                        break;
                }
                if(hero.formationRow == 1)
                {
                    modifier /= 1.20;
                }
                // Hero defenders reduce damage by source and then by damage type, each with
                // passive, prestige, book, talent or dojo factors.
                switch (source)
                {
                    case DamageSource.regular:
                        if (hero.passiveAbility.passiveType == HeroPassiveType.reduxRegDamage)
                        {
                            modifier /= 1 + hero.passiveAbility.value;
                        }
                        modifier /= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damageRegular).GetValue(0);
                        modifier /= GM.player.library.GetBookBonus(511, GM, hero);
                        modifier /= hero.GetTalentBonus(GM, 3052, 0);
                        modifier /= 1 + hero.GetDojoProgress(251).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
                        break;
                    case DamageSource.skill:
                        if (hero.passiveAbility.passiveType == HeroPassiveType.reduxSkillDamage)
                        {
                            modifier /= 1 + hero.passiveAbility.value;
                        }
                        modifier /= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damageSkill).GetValue(0);
                        break;
                }
                switch (damageType)
                {
                    case DamageType.physical:
                        modifier /= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damagePhysical).GetValue(0);
                        modifier /= 1 + hero.GetDojoProgress(272).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
                        break;
                    case DamageType.magical:
                        modifier /= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damageMagical).GetValue(0);
                        modifier /= 1 + hero.GetDojoProgress(273).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
                        break;
                    case DamageType.psionic:
                        modifier /= hero.GetPrestigeUpgrade(PrestigeUpgradeType.damagePsionic).GetValue(0);
                        break;
                }
                break;
            case CombatantType.Enemy:
                if (attacker.type == CombatantType.Hero)
                {//special passives
                    hero = attacker.ConvertToHero();
                    // Class 12 heroes gain their passive bonus only against enemies of the Mech
                    // family.
                    if (hero.currentClass.id == 12)//disassembler passive
                    {
                        if(defender.ConvertToEnemy().enemyData.family == EnemyFamily.Mech)
                        {
                            modifier *= hero.currentClassData.GetPassiveBonus(0, hero.currentClass, hero);
                        }
                    }
                }
                break;
        }
        return modifier;
    }
    /// <summary>
    /// The helper limit comes from upgrade 1 of building 65. Below level 1 it is 1 if combat
    /// helpers are unlocked and 0 otherwise. From level 1 on it is the upgrade's effectAmount,
    /// which Convert.ToInt32 rounds to the nearest integer, halves going to even, so 2.5 gives 2.
    /// </summary>
    public void CalculateMaxHelper()
    {
        BuildingUpgrade battleBotSpotUpgrades = GM.player.fortress.GetBuilding(65).GetBuildingUpgrade(1);
        if (battleBotSpotUpgrades.level < 1)
        {
            if (GM.player.IsUnlocked(Unlocks.combatHelpers))
            {
                maxCombatHelpers = 1;
            }
            else
            {
                maxCombatHelpers = 0;
            }
        }
        else
        {
            maxCombatHelpers = System.Convert.ToInt32(battleBotSpotUpgrades.effectAmount);
        }
    }
    /// <summary>
    /// Stops a flee attempt; the flee timer in the adventure manager is left as it is.
    /// </summary>
    public void CancelFlee()
    {
        attemptingToFlee = false;
        runningAway.SetActive(false);
    }
    /// <summary>
    /// Drops the queued intervention before Intervene runs; setting the countdown to zero stops the
    /// combat tick from draining it.
    /// </summary>
    public void CancelIntervention()
    {
        queuedIntervention = null;
        interventionCountdown = 0;
        GM.TabSwitcher(queuedInterventionPanel, false, false);
    }
    /// <summary>
    /// Victory when no enemy is StillInCombat, defeat when no hero is. An empty enemy list counts
    /// as a victory, since allEnemiesDead starts as true. It does nothing without an active event.
    /// </summary>
    public void CheckForCombatEnd()
    {
        if (GM.adventureMgr.activeEvent == null)
        {
            return;
        }
        bool allEnemiesDead = true;
        foreach (Enemy monster in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            if (monster.StillInCombat())
            {
                allEnemiesDead = false;
            }
        }
        if (allEnemiesDead)
        {
            EndCombat(true);
        }
        bool allHeroesDead = true;
        foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
        {
            if (hero.StillInCombat())
            {
                allHeroesDead = false;
            }
        }
        if (allHeroesDead)
        {
            EndCombat(false);
        }
    }
    /// <summary>
    /// Returns the hit strength for an attack. Dodge and crit chances are first adjusted for the
    /// defender's stance and statuses. luckMod multiplies each uniform roll, so an attacker with a
    /// higher ratio rolls higher and is dodged less. A roll at or under the dodge chance gives 0,
    /// and a second such roll gives 1; skills skip both. Then a single roll at or under crit/15
    /// gives 4, at or under crit gives 3, and anything else gives 2.
    /// </summary>
    public int CheckForHitStrengthorMiss(Character attacker, Character defender, DamageType damageType, bool skill = false) //0 = dodge, 1 = miss, 2 = hit, 3 = crit, 4 = instakill
    {
        float dodgeRoll = defender.CalcCombatChance(GlobalModTypes.chanceDodge, GM, true, damageType);
        dodgeRoll /= (float)attacker.GetCombatModRollup(GlobalModTypes.chanceDodgeRedux, GM);
        float critRoll = attacker.CalcCombatChance(GlobalModTypes.chanceCrit, GM, true, damageType);
        // Defending halves crit chance and raises dodge by 10%; waiting divides crit by 1.5 and
        // raises dodge by 25%.
        if (defender.status == CombatStatus.defending)
        {
            critRoll /= 2;
            dodgeRoll *= 1.1f;
        }
        else if (defender.status == CombatStatus.waiting)
        {
            critRoll /= 1.5f;
            dodgeRoll *= 1.25f;
        }
        critRoll /= (float)defender.GetCombatModRollup(GlobalModTypes.chanceCritRedux, GM);

        //luck check
        double atkValue = 1;
        double defValue = 1;
        switch (damageType)
        {
            case DamageType.physical:
                atkValue = attacker.GetEffectiveStat(Stats.aptitude, GM) + attacker.GetEffectiveStat(Stats.luck, GM);
                defValue = defender.GetEffectiveStat(Stats.perception, GM) + defender.GetEffectiveStat(Stats.luck, GM);
                break;
            case DamageType.magical:
                atkValue = attacker.GetEffectiveStat(Stats.spirit, GM) + attacker.GetEffectiveStat(Stats.luck, GM);
                defValue = defender.GetEffectiveStat(Stats.spirit, GM) + defender.GetEffectiveStat(Stats.luck, GM);
                break;
            case DamageType.psionic:
                atkValue = attacker.GetEffectiveStat(Stats.intelligence, GM) + attacker.GetEffectiveStat(Stats.luck, GM);
                defValue = defender.GetEffectiveStat(Stats.mulletude, GM) + defender.GetEffectiveStat(Stats.luck, GM);
                break;

        }
        // luckMod is the ratio of the stat sums to the power 0.3: 300 against 100 gives about
        // 1.39. With a dodge chance of 0.2 and luckMod 1.25, each dodge roll succeeds 0.2 / 1.25 =
        // 16% of the time.
        double luckMod = System.Math.Pow((atkValue / defValue), 0.3);
        //compare value for type, compare luck if value is less than the char's accuracy, then run a check to miss.This should encourage people to max out luck
        if (damageType == DamageType.physical)
        {
            // Blind only matters for physical attacks: it weakens the attacker's roll and changes
            // the defender's dodge.
            luckMod *= attacker.CheckStatusEffect(StatusEffects.blind, 0);
            dodgeRoll *= defender.CheckStatusEffect(StatusEffects.blind, 1);
        }
        luckMod *= defender.CheckStatusEffect(StatusEffects.sleep, 0);
        dodgeRoll *= defender.CheckStatusEffect(StatusEffects.sleep, 1);
        dodgeRoll *= defender.CheckStatusEffect(StatusEffects.unbalanced, 1);
        critRoll *= defender.CheckStatusEffect(StatusEffects.unbalanced, 2);
        dodgeRoll *= attacker.CheckStatusEffect(StatusEffects.dazed, 3);
        double checkValue = CustomFunx.GetRandomNumber(0, 1) * luckMod;
        if (!skill)
        {
            if (checkValue <= dodgeRoll)
            {
                return 0;
            }
            checkValue = CustomFunx.GetRandomNumber(0, 1) * luckMod;
            if (checkValue <= dodgeRoll)
            {
                return 1;
            }
        }
        checkValue = CustomFunx.GetRandomNumber(0, 1) * luckMod;
        // With crit 0.15 and luckMod 1, about 1% of rolls give strength 4 and another 14% give 3.
        if(checkValue <= critRoll / 15)
        {
            return 4;
        }
        if (checkValue <= critRoll)
        {
            return 3;
        }
        return 2;
    }
    /// <summary>
    /// Spreads part of a hit to the defender's neighbours. It needs at least two living combatants
    /// on the defender's side and a successful roll against the splash chance times the luck
    /// modifier. Each living neighbour from GetSplashTargetList takes primary × 0.2 × the splash
    /// rollup (with hero bonuses), quartered if defending and divided by its defendSplash rollups.
    /// For example 100 primary with rollup 1.5 gives 30, or 7.5 to a defending neighbour.
    /// </summary>
    public void CheckForSplashDamage(Character attacker, Character defender, double primaryDamage)
    {
        if (defender.type == CombatantType.Enemy && NumberOfLivingEnemies() < 2)
        {
            return;
        }
        if (defender.type == CombatantType.Hero && NumberOfLivingHeroes() < 2)
        {
            return;
        }
        double splashChance = attacker.CalcCombatChance(GlobalModTypes.chanceSplash, GM, true, attacker.damageType) * CustomFunx.GetLuckModifier(attacker.GetEffectiveStat(Stats.luck, GM), defender.GetEffectiveStat(Stats.luck, GM));
        if (CustomFunx.GetRandomNumber(0, 1) > splashChance)
        {
            return;
        }
        double damageMod = attacker.GetCombatModRollup(GlobalModTypes.damageSplash, GM);
        double splashPercentage = 0.2;
        if (attacker.type == CombatantType.Hero)
        {
            Hero testHero = attacker.ConvertToHero();
            damageMod *= GM.player.library.GetBookBonus(510, GM, testHero);
            splashPercentage *= testHero.GetPrestigeUpgrade(PrestigeUpgradeType.damageSplash).GetValue(0);
        }
        double splashDamage = primaryDamage * splashPercentage * damageMod;
        List<Character> splashTargets = GetSplashTargetList(defender);
        if (splashTargets.Count < 1)
        {
            return;
        }
        double totalSplash = 0;
        int hits = 0;
        foreach (Character target in splashTargets)
        {
            double dmgRoll = splashDamage;
            // Dead and fled neighbours are skipped and do not count toward hits.
            if (target.status != CombatStatus.dead && target.status != CombatStatus.fled)
            {
                hits++;
                if (target.status == CombatStatus.defending)
                {
                    dmgRoll /= 4;
                }
                dmgRoll /= target.GetCombatModRollup(GlobalModTypes.defendSplash, GM);
                if (target.type == CombatantType.Hero)
                {
                    Hero hero = target.ConvertToHero();
                    dmgRoll /= hero.GetPrestigeUpgrade(PrestigeUpgradeType.defendSplash).GetValue(0);
                    hero.metrics.UpdateMetric(MetricType.splashesReceived, hits);
                    hero.GainRelicCharge(RelicChargeMode.splashesReceived, hits, GM);
                }
                target.TakeDamage(dmgRoll, 2, DamageSource.splash, GM, attacker);
                target.GetBattleSlot(GM.exploreUI).SplashDamage(dmgRoll);
                if (target.type == CombatantType.Enemy && attacker.type == CombatantType.Hero)
                {
                    int questMod = 1;
                    if (attacker.ConvertToHero().passiveAbility.CheckTrigger(HeroPassiveType.quester))
                    {
                        questMod = 2;
                    }
                    GM.player.quester.ApplyQuestProgress(QuestType.splashTimes, questMod);
                }
                totalSplash += dmgRoll;
                GM.adventureMgr.activeEvent.battle.BattleDamageInflicted(target, dmgRoll);
            }
        }
        // The attacking hero is credited with the summed splash as damage dealt, and with the
        // number of targets hit.
        if (attacker.type == CombatantType.Hero)
        {
            Hero attackerHero = attacker.ConvertToHero();
            GM.player.metrics.UpdateMetric(MetricType.splashesDealt, hits);
            attackerHero.metrics.UpdateMetric(MetricType.splashesDealt, hits);
            attackerHero.GainRelicCharge(RelicChargeMode.splashesDealt, hits, GM);
            attackerHero.DealtDamage(GM, totalSplash);
        }
        if (defender.type == CombatantType.Hero)
        {
            GM.player.metrics.UpdateMetric(MetricType.splashesReceived, hits);
        }
    }
    /// <summary>
    /// Returns the medic tent helper whose id equals the hero's id. The search stops with null at
    /// the first medic-tent helper whose conversion gives null.
    /// </summary>
    public MedicalTent CheckForTent(Hero hero)
    {
        foreach(Character character in GM.player.combatHelpers)
        {
            if(character.type == CombatantType.MedicTent)
            {
                MedicalTent tentToCheck = character.ConvertToMedicalTent();
                if (tentToCheck == null)
                {
                    return null;
                }
                if(tentToCheck.id == hero.id)
                {
                    return tentToCheck;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Counts down battlesRemaining on every global hero and enemy buff and removes those that are
    /// out of battles and have no time left. Removals are collected first because a list can't
    /// change inside its own foreach.
    /// </summary>
    public void ClearCombatBuffs()
    {
        List<Buff> remove = new();
        foreach (Buff buff in GM.player.globalHeroBuffs)
        {
            buff.battlesRemaining--;
            if (buff.battlesRemaining <= 0 && buff.buffDuration <= 0)
            {
                remove.Add(buff);
            }
        }
        foreach (Buff buff in remove)
        {
            GM.player.globalHeroBuffs.Remove(buff);
        }
        remove = new();
        foreach (Buff buff in GM.player.globalEnemyBuffs)
        {
            buff.battlesRemaining--;
            if (buff.battlesRemaining <= 0 &&  buff.buffDuration <= 0)
            {
                remove.Add(buff);
            }
        }
        foreach (Buff buff in remove)
        {
            GM.player.globalEnemyBuffs.Remove(buff);
        }
    }
    /// <summary>
    /// Applies the effect of a clicked roamer by type, scaled by the player's roamerBoost
    /// multiplier. Afterwards it destroys the fade, records the click and checks for combat end,
    /// since damage or statuses here may finish the battle.
    /// </summary>
    public void ClickCombatRoamer(Fade fade, FadeMode type)
    {
        //track roamer
        GM.player.metrics.UpdateMetric(MetricType.roamers, 1);
        double boost = GM.GetGlobalModValue(GlobalModTypes.roamerBoost, true, ModType.mult);
        switch (type)
        {
            // Queues a delayed damage effect against adversaries at 0.6 × boost, with a count
            // argument of 7, fired through a DelayedCombatEffect after 0.8 and shown by seven
            // execute fades.
            case FadeMode.combatAttack:
                Hero hero = GM.heroMgr.GetParty(Activities.adventure).RandomPartyHero(true, false);
                List<CombatEffect> roamerAttack = new();
                CombatEffect bonusAttack = new(CombatEffectType.damage, TargetType.adversary, 0.6 * boost, 7, 0, true, false){ effectSource = EffectSource.roamer };
                roamerAttack.Add(bonusAttack);
                DelayedCombatEffect delayedEffect = new(0.8f, roamerAttack, hero, Resources.Load<Sprite>("Icons/Roamers/combatAttack"));
                InstantiateDelayedEffect(delayedEffect);
                for (int i = 0; i < 7; i++)
                {
                    GenerateCombatRoamer(FadeMode.executeCombatAttack);
                }
                GM.adventureMgr.ExploreMessage("Random swords dropped from the sky and stabbed the enemies!", Resources.Load<Sprite>("Icons/Roamers/combatAttack"));
                break;
            // The bomb delay is 9 to 12. The explosion count Random.Range(1, 8) gives 1 to 7,
            // because the integer upper bound is excluded. Power is 2 to 3 times boost plus 1, so
            // 3 to 4 at boost 1.
            case FadeMode.combatBomb:
                hero = GM.heroMgr.GetParty(Activities.adventure).RandomPartyHero(true, false);
                float delay = (float)CustomFunx.GetRandomNumber(9, 12);
                int explosions = Random.Range(1, 8);
                double power = (CustomFunx.GetRandomNumber(2, 3) * boost) + 1;
                List<CombatEffect> roamerBomb = new();
                CombatEffect bonusBomb = new(CombatEffectType.bomb, TargetType.adversary, power, explosions, delay, true, false){ effectSource = EffectSource.roamer };
                roamerBomb.Add(bonusBomb);
                DelayedCombatEffect delayedBombEffect = new(delay, roamerBomb, hero, Resources.Load<Sprite>("Icons/Roamers/combatBomb"));
                InstantiateDelayedEffect(delayedBombEffect);
                for (int i = 0; i < 5; i++)
                {
                    GenerateCombatRoamer(FadeMode.executeCombatBomb);
                }
                GM.adventureMgr.ExploreMessage("Bombs were dropped in the midst of the enemies!", Resources.Load<Sprite>("Icons/Roamers/combatBomb"));
                break;
            case FadeMode.combatSkillCooldown:
                // Every living hero has all skills cooled by 5 × boost, shown on its slot.
                foreach (Hero hero_ in GM.adventureMgr.activeEvent.battle.battleHeroes)
                {
                    if (hero_.status != CombatStatus.dead && hero_.status != CombatStatus.fled)
                    {
                        hero_.GetBattleSlot(GM.exploreUI).CooldownSkill(5 * boost);
                        hero_.CooldownAllSkills(5 * (float)boost);
                    }
                }
                GM.adventureMgr.ExploreMessage("All your heroes' skills were cooled down a bit!", Resources.Load<Sprite>("Icons/Roamers/combatCooldown"));
                break;
            case FadeMode.combatCanx:
                // Only enemies with actionDelay above 0, that is, winding up an action, can be
                // cancelled; one is picked at random.
                List<Enemy> possibles = new();
                foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                {
                    if (enemy.status != CombatStatus.dead && enemy.status != CombatStatus.fled && enemy.actionDelay > 0)
                    {
                        possibles.Add(enemy);
                    }
                }
                if (possibles.Count > 0)
                {
                    Enemy canxed = CustomFunx.GetRandomItemInList(possibles);
                    canxed.CancelAction(GM);
                    canxed.GetBattleSlot(GM.exploreUI).Canx();
                    GM.adventureMgr.ExploreMessage(canxed.name + " suddenly forgot what they were doing in the middle of doing it!", Resources.Load<Sprite>("Icons/Battle/canx"));
                }
                else
                {
                    GM.adventureMgr.ExploreMessage("No enemies were about to perform an action, CANX unpossible!", Resources.Load<Sprite>("Icons/Battle/canx"));
                }
                break;
            case FadeMode.combatCrit:
            case FadeMode.combatDodge:
                FadeMode exploreMode;
                GlobalModTypes effect;
                // Crit and dodge roamers share code: five visual fades and a player buff of 1.1 to
                // 1.2 at boost 1, weighted toward the middle.
                if (type == FadeMode.combatCrit)
                {
                    exploreMode = FadeMode.executeCombatCrit;
                    effect = GlobalModTypes.chanceCrit;
                    GM.adventureMgr.ExploreMessage("Your heroes all got a crit chance boost for this battle!", Resources.Load<Sprite>("Icons/Roamers/combatCrit"));
                }
                else
                {
                    exploreMode = FadeMode.executeCombatDodge;
                    effect = GlobalModTypes.chanceDodge;
                    GM.adventureMgr.ExploreMessage("Your heroes all got a dodge chance boost for this battle!", Resources.Load<Sprite>("Icons/Battle/dodge"));
                }
                for (int i = 0; i < 5; i++)
                {
                    GenerateCombatRoamer(exploreMode);
                }
                double critBoost = (CustomFunx.RandomWeightedTowardsMedian(0.1, 0.2) * boost) + 1;
                Buff critDodgeBuff = new(effect, critBoost, 0, 1, EffectSource.combatRoamer, UpgradeDisplayType.xMultiplier);
                GM.player.AddBuff(critDodgeBuff, true, GM);
                break;
            case FadeMode.combatDefend:
                // Defence picks are weighted by how often each appears in the list: defendRegular
                // 3 in 7, defendSkill 2 in 7, physical and magical 1 in 7 each. The strength is
                // 1.08 to 1.15 at boost 1.
                List<GlobalModTypes> defense = new();
                defense.Add(GlobalModTypes.defendRegular);
                defense.Add(GlobalModTypes.defendRegular);
                defense.Add(GlobalModTypes.defendRegular);
                defense.Add(GlobalModTypes.defendSkill);
                defense.Add(GlobalModTypes.defendSkill);
                defense.Add(GlobalModTypes.defendPhysical);
                defense.Add(GlobalModTypes.defendMagical);
                double defendBoost = (CustomFunx.GetRandomNumber(0.08, 0.15) * boost) + 1;
                Buff defenseBuff = new(CustomFunx.GetRandomItemInList(defense), defendBoost, 0, 1, EffectSource.combatRoamer, UpgradeDisplayType.xMultiplier);
                GM.player.AddBuff(defenseBuff, true, GM);
                GM.adventureMgr.ExploreMessage("Your heroes received a damage shielding aura!", CustomFunx.GetGlobalModIcon(defenseBuff.buff));
                foreach (BattleSlot slot in GM.exploreUI.heroBattleSlots)
                {
                    if (slot.character != null && slot.character.status != CombatStatus.dead)
                    {
                        slot.DefendRoamerClicked(defenseBuff.buff);
                    }
                }
                break;
            case FadeMode.combatDelay:
                // Each living enemy is delayed by battleTimer / 2.75 × boost, so a battle timer of
                // 5.5 gives 2.
                foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                {
                    if (enemy.status != CombatStatus.dead && enemy.status != CombatStatus.fled)
                    {
                        enemy.GetBattleSlot(GM.exploreUI).Delayed((enemy.battleTimer / 2.75f) * (float)boost);
                        enemy.DelayAction(enemy.battleTimer / 2.75f * boost, 0, GM);
                    }
                }
                GM.adventureMgr.ExploreMessage("All enemy actions were delayed a bit!", Resources.Load<Sprite>("Icons/Roamers/combatDelay"));
                break;
            case FadeMode.combatAir:
            case FadeMode.combatEarth:
            case FadeMode.combatFire:
            case FadeMode.combatLightning:
            case FadeMode.combatWater:
                // The hero serves only as the damage source for CalculateDamageRoll. The roamer
                // then hits one random enemy, or does nothing when none is left.
                hero = AddHeroesToTargetList(new List<Character>(), 1)[0].ConvertToHero();
                List<Character> enemies = AddRandomEnemyToTargetList(new List<Character>(), 1);
                if (enemies.Count > 0)
                {
                    Element element = Element.none;
                    if (type == FadeMode.combatAir)
                    {
                        // Air delays instead of damaging: half the battle timer times boost, over
                        // air affinity, so 6 with affinity 1.5 gives 2.
                        float delayChance = ((enemies[0].battleTimer / 2) * (float)boost) / (float)(enemies[0].GetElementalAffinity(Element.air).GetEffectiveValue());
                        if (delayChance <= 0)
                        {
                            GM.adventureMgr.ExploreMessage("A blast of air had no effect on the " + enemies[0].name, Resources.Load<Sprite>("Icons/Elements/air"));
                        }
                        else
                        {
                            GM.adventureMgr.ExploreMessage("A blast of air knocked the " + enemies[0].name + " down and delayed its next action!", Resources.Load<Sprite>("Icons/Elements/air"));
                            enemies[0].GetBattleSlot(GM.exploreUI).Delayed(delayChance);
                            enemies[0].DelayAction(delayChance, 0, GM);
                        }
                    }
                    else
                    {
                        if (type == FadeMode.combatEarth)
                        {
                            element = Element.earth;
                            GM.adventureMgr.ExploreMessage("A boulder came rolling by and hit the " + enemies[0].name + "!", Resources.Load<Sprite>("Icons/Elements/earth"));
                        }
                        else if (type == FadeMode.combatLightning)
                        {
                            element = Element.lightning;
                            GM.adventureMgr.ExploreMessage("A freak bolt of lightning struck the " + enemies[0].name + "!", Resources.Load<Sprite>("Icons/Elements/lightning"));
                        }
                        else if (type == FadeMode.combatWater)
                        {
                            // Water blinds for 0.5 to 1 × boost over water affinity; values under
                            // 0.5 are set to zero and reported as no effect. The break then leaves
                            // the switch, so water deals no damage.
                            float blindChance = (float)CustomFunx.GetRandomNumber(0.5, 1) * (float)boost / (float)(enemies[0].GetElementalAffinity(Element.water).GetEffectiveValue());
                            if(blindChance < 0.5f)
                            {
                                blindChance = 0;
                            }
                            if (blindChance > 0)
                            {
                                GM.adventureMgr.ExploreMessage("A high powered stream of water sprayed the " + enemies[0].name + " in the eyeball, blinding it momentarily!", Resources.Load<Sprite>("Icons/Elements/water"));
                                enemies[0].ApplyStatusEffect(StatusEffects.blind, 1, blindChance, 0, GM);
                            }else
                            {
                                GM.adventureMgr.ExploreMessage("A high powered stream of water sprayed the " + enemies[0].name + " in the eyeball but it had no effect!", Resources.Load<Sprite>("Icons/Elements/water"));
                            }
                            break;
                        }
                        else if (type == FadeMode.combatFire)
                        {
                            element = Element.fire;
                            // Fire burns on the same rule as water's blind, but then carries on to
                            // the damage step.
                            float burnChance = (float)CustomFunx.GetRandomNumber(0.5, 1) * (float)boost / (float)(enemies[0].GetElementalAffinity(Element.fire).GetEffectiveValue());
                            if (burnChance < 0.5f)
                            {
                                burnChance = 0;
                            }
                            if (burnChance > 0)
                            {
                                GM.adventureMgr.ExploreMessage("The " + enemies[0].name + " spontaneously combusted and it is burning up!", Resources.Load<Sprite>("Icons/Elements/fire"));
                                enemies[0].ApplyStatusEffect(StatusEffects.burn, 1, burnChance, 0, GM);
                            }
                            else
                            {
                                GM.adventureMgr.ExploreMessage("The " + enemies[0].name + " spontaneously combusted but the flames didn't catch hold!", Resources.Load<Sprite>("Icons/Elements/fire"));
                                                        }
                        }
                        // Earth, lightning and fire deal the hero's armour-reduced damage roll ×
                        // (1 + 0.25 × boost), over the enemy's affinity for that element, with no
                        // attacker credited.
                        double elementDmg = CalculateDamageRoll(hero, enemies[0], DamageType.physical) * ((0.25 * boost) + 1);
                        elementDmg /= enemies[0].GetElementalAffinity(element).GetEffectiveValue();
                        enemies[0].TakeDamage(elementDmg, 2, DamageSource.roamer, GM, null);
                        enemies[0].GetBattleSlot(GM.exploreUI).Damaged(elementDmg, element);
                    }
                }
                break;
            case FadeMode.combatHeal:
                foreach (Hero hero_ in GM.adventureMgr.activeEvent.battle.battleHeroes)
                {
                    if (hero_.status != CombatStatus.dead && hero_.status != CombatStatus.fled)
                    {
                        // Each living hero regains 9% to 15% of its HP.
                        double hpRestored = hero_.RestoreHpPercent(CustomFunx.GetRandomNumber(0.09, 0.15));
                    }
                }
                GenerateCombatBlackout("healHeroes");
                GM.adventureMgr.ExploreMessage("A breeze of healing energy wafted by all the heroes!", Resources.Load<Sprite>("Icons/Roamers/combatHeal"));
                break;
            case FadeMode.combatItemCooldown:
                if (GM.adventureMgr.activeEvent == null)
                {
                    return;
                }
                foreach (Hero hero_ in GM.adventureMgr.activeEvent.battle.battleHeroes)
                {
                    if (hero_.status != CombatStatus.dead && hero_.status != CombatStatus.fled)
                    {
                        // Living heroes get their item cooldown cut by the 0.2 argument.
                        hero_.ReduceItemCooldownTimer(GM, 0.2f, 0);
                        hero_.GetBattleSlot(GM.exploreUI).CooldownItem();
                    }
                }
                GM.adventureMgr.ExploreMessage("All heroes can now use items again a little sooner!", Resources.Load<Sprite>("Icons/Roamers/potion"));
                break;
            case FadeMode.combatNegStatus:
                if (GM.adventureMgr.activeEvent == null)
                {
                    return;
                }
                GenerateCombatBlackout("statusEnemies");
                // Party mulletude goes into each status application; every living enemy gets its
                // own random negative status for 0.4 to 0.69 × boost.
                double mulletBoost = adventureParty.GetCombinedStat(Stats.mulletude, true);
                foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                {
                    if (enemy.status != CombatStatus.dead && enemy.status != CombatStatus.fled)
                    {
                        StatusEffects chosenEffect = CustomFunx.GetRandomStatus(StatusEffects.randomNegative);
                        enemy.GetBattleSlot(GM.exploreUI).StatusTrigger(chosenEffect);
                        enemy.ApplyStatusEffect(chosenEffect, 1, (float)CustomFunx.GetRandomNumber(0.4f, 0.69f) * (float)boost, mulletBoost, GM);
                    }
                }
                GM.adventureMgr.ExploreMessage("A radioactive cloud passed through the enemy party and infected them with ailments", Resources.Load<Sprite>("Icons/Roamers/combatNegStatus"));
                break;
            case FadeMode.combatPosStatus:
                // One hero from the weighted hero pick gets a random positive status for 1.
                hero = AddHeroesToTargetList(new List<Character>(), 1)[0].ConvertToHero();
                StatusEffects chosenStatus = CustomFunx.GetRandomStatus(StatusEffects.randomPositive);
                hero.ApplyStatusEffect(chosenStatus, 1, 1, 0, GM);
                GM.adventureMgr.ExploreMessage(hero.name + " suddenly feels extra better good!", Resources.Load<Sprite>("Icons/Status/" + chosenStatus.ToString()));
                break;
            case FadeMode.combatRez:
                // Only the first character, in shuffled order, with a rezTimer of 5 or more is
                // affected. A hero's timer is divided by 1.1 × boost, so 55 becomes 50. An enemy's
                // gets 5 × boost added while below 50, or is multiplied by 1.1 × boost from 50 up.
                List<Character> chars = GM.adventureMgr.activeEvent.battle.battleCharacters.ToList();
                chars.Shuffle();
                string rezResponse = "That roaming angel couldn't find anyone currently in the process of reviving!";
                foreach (Character character in chars)
                {
                    if (character.rezTimer >= 5)
                    {
                        if (character.type == CombatantType.Hero)
                        {
                            character.rezTimer /= 1.1f * (float)boost;
                            rezResponse = character.name + "'s rez timer was magicaliciously reduced by an angel!";
                            GenerateCombatBlackout("heroRez");
                        }
                        else
                        {
                            if (character.rezTimer < 50)
                            {
                                character.rezTimer += 5 * (float)boost;
                            }
                            else
                            {
                                character.rezTimer *= 1.1f * (float)boost;
                            }
                            rezResponse = character.name + "'s rez timer was turdnanimously increased by an angel!";
                            GenerateCombatBlackout("enemyRez");
                        }
                        break;
                    }
                }
                GM.adventureMgr.ExploreMessage(rezResponse, CustomFunx.GetGlobalModIcon(GlobalModTypes.speedRez));
                break;
        }
        // These last steps run for every roamer type, except the early returns when no event is
        // active.
        fade.DestroyFadeObject();
        //cheev check
        GM.cheevMgr.CheckCheevProgress(100090);
        //quest track
        GM.player.quester.ApplyQuestProgress(QuestType.clickRoamers, 1);

        //check for combat end
        CheckForCombatEnd();
    }
    /// <summary>
    /// Closes a finished battle after the reward countdown: resets timers and UI, reclaims unused
    /// battle items and takes one battle off the global buffs. The event type is read for plot and
    /// dungeon handling before activeEvent is nulled, so that order must stay. How the map carries
    /// on depends on its type, and turret helpers restart at delayBetweenRounds.
    /// </summary>
    public void ConcludeBattle()

    {
        rewardsTimerLeft = 0;
        combatTickTime = 0;
        HideRewardWindow();
        ClearCombatBuffs();
        inCombat = false;
        GM.exploreUI.ResetHeroActionGuages();
        GM.inventoryMgr.ReclaimUnusedBattleItems();
        GM.adventureMgr.combatDuration.gameObject.SetActive(false);
        PlotProgress plot = GM.player.GetPlotProgress(3);
        // A locked plot 3, a miniboss event and map level 1 together unlock the fortress.
        if (!plot.unlocked && GM.adventureMgr.activeEvent.eventType == EventType.miniboss && GM.adventureMgr.curMap.mapLevel == 1)
        {
            GM.player.fortress.UnlockFortress(GM);
        }
        GM.adventureMgr.fleeButton.interactable = true;
        plot = GM.player.GetPlotProgress(120);
        Party party = GM.heroMgr.GetParty(Activities.adventure);
        // Plot 120 is shown once the first party hero is below its maximum HP.
        if(!plot.unlocked && party.heroes.Count > 0)
        {
            Stat heroHP = party.heroes[0].GetStat(Stats.maxHP);
            if(heroHP.amountLeft < heroHP.calculatedValue)
            {
                GM.GeneratePlotBox(plot.id, true, false, true);
            }
        }
        // Dungeon, trial and tunnel maps hand over to the dungeon event manager; infinity maps
        // move to the next wave; other maps reset roamer timing and map events.
        switch (GM.adventureMgr.curMap.mapType)
        {
            case MapType.dungeon:
            case MapType.trial:
            case MapType.tunnel:
                GM.dungeonEventMgr.ConcludeDungeonFight(GM.adventureMgr.activeEvent.eventType);//new battle- so there is a new dungeonWindow
                GM.adventureMgr.activeEvent = null;// then we clear the battle scene data, so the first if statement in update doesnt fire
                break;
            case MapType.infinity:
                GM.adventureMgr.curMap.AdvanceWave(GM);
                GM.adventureMgr.activeEvent = null;
                GM.adventureMgr.SetMapHeader();
                break;
            default:
                GM.adventureMgr.activeEvent = null;
                GM.adventureMgr.SetRoamerTime();// then we clear the battle scene data, so the first if statement in update doesnt fire
                GM.adventureMgr.UpdateMapEvents();
                GM.adventureMgr.SetMapHeader();
                break;
        }
        GM.adventureMgr.SetWindowDisplay();
        foreach (Character guy in GM.player.combatHelpers)
        {
            Turret turretCheck = guy.ConvertToTurret();
            if (turretCheck != null)
            {
                turretCheck.timeUntilNextAction = turretCheck.delayBetweenRounds;
            }
        }

        GM.adventureMgr.PlayMusic();
    }
    /// <summary>
    /// Returns a new list holding only targets that are not dead or fled; the input list is left
    /// unchanged.
    /// </summary>
    public List<Character> CullTargetListForNextAttack(List<Character> targetList)
    {
        List<Character> newTargets = new();
        foreach (Character character in targetList)
        {
            if (character.status != CombatStatus.dead && character.status != CombatStatus.fled)
            {
                newTargets.Add(character);
            }
        }
        return newTargets;
    }
    /// <summary>
    /// Ends a battle once one side is out. Enemy rez timers and boxes are cleared either way. A
    /// victory completes the event and opens the reward window, whose countdown later calls
    /// ConcludeBattle. A defeat shows the infinity summary, restores the prestige state after a
    /// trial, or starts a wipeout.
    /// </summary>
    public void EndCombat(bool victory)
    {
        currentTargetedEnemy = null;
        GM.adventureMgr.fleeButtonImage.sprite = GM.adventureMgr.fleeMap;
        GM.tooltipPopup.tooltips["FallbackButton"] = "Retreat to the fortress and select a new place to adventure";
        foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            enemy.GetBattleSlot(GM.exploreUI).HideRezBox();
            enemy.rezTimer = 0;
        }
        if (victory)
        {
            // Victory bonuses need more than 10 of battle time. Heroes lose sleep, gain equipment
            // XP, and report damage per unit of duration to cheev 640.
            if (GM.adventureMgr.activeEvent.battle.duration > 10)
            {
                foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
                {
                    hero.ClearStatus(StatusEffects.sleep);
                    hero.GainEquipExp(1, GM);
                    hero.UpdateModifiedStats(GM);
                    //check for special cheev
                    GM.cheevMgr.CheckCheevProgress(640, hero.curCombatDamage / GM.adventureMgr.activeEvent.battle.duration);
                }
            }
            //calc xp and mullets for the rewards window
            GM.adventureMgr.activeEvent.CompleteEvent(GM);
            ShowRewardWindow();
        }
        else
        {
            if (GM.adventureMgr.curMap.mapType == MapType.infinity)
            {
                GM.adventureMgr.DisplayInfinitySummary(false);
            }
            else
            {
                // The trial and wipeout paths leave combat here; the infinity summary path does
                // not change inCombat.
                inCombat = false;
                if(GM.adventureMgr.curMap.mapType == MapType.trial)
                {
                    GM.adventureMgr.activeEvent = null;
                    GM.adventureMgr.curMap = null;
                    GM.mapSelectionMgr.selectedMap = null;
                    GM.combat.ClearCombatBuffs();
                    GM.adventureMgr.adventureParty.heroes[0].deathCount--;
                    GM.adventureMgr.adventureParty.heroes[0].Ressurect(GM, 1.5f);
                    GM.PopUpBox("Trail Failed", GM.adventureMgr.adventureParty.heroes[0].name + " failed that trial spectacularly!  Get better and try again, noob!", 3, Feature.none, "Icons/UI/exclamation");
                    GM.presitgeMgr.RestoreAfterTrail();
                    GM.adventureMgr.SetUpOnStartup();
                    GM.heroMgr.SwitchToPrestigeHeroesPanel();
                }
                else
                {
                    if (GM.currentTab == GM.exploreGroup)
                    {
                        BGMcontroller.Instance.SwapMusic(AudioTrack.wipeout, GM.player.settings.audioVolume);
                    }
                    Metric partyWipes = GM.player.metrics.GetMetric(MetricType.partyWipesToday);
                    // Wipeout lasts 300 plus 30 per wipe already recorded today, so 2 earlier
                    // wipes give 360. That value becomes every adventure hero's rezTimer.
                    GM.player.wipeoutTimer = 300 + ((float)partyWipes.value * 30);
                    GM.adventureMgr.wipeoutTimerMax = GM.player.wipeoutTimer;
                    foreach (Hero hero in GM.heroMgr.GetParty(Activities.adventure).heroes)
                    {
                        hero.rezTimer = GM.player.wipeoutTimer;
                    }
                    partyWipes.UpdateAmount(1);
                    GM.player.metrics.UpdateMetric(MetricType.partyWipes, 1);
                    GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.partyWipes, 1);
                    GM.TabSwitcher(GM.adventureMgr.wipeoutPanel, true, false);
                    GM.adventureMgr.wipedOut = true;
                    if (GM.player.maps.defaultOverworld == 0)
                    {
                        GM.adventureMgr.defaultMapText.text = "No default map set!";
                    }
                    else
                    {
                        MapData defaultMap = new(GM.player.maps.defaultOverworld, MapType.overworld);
                        GM.adventureMgr.defaultMapText.text = defaultMap.mapName;
                    }
                    GM.adventureMgr.nextWipeoutCost = 1;
                    // A wipe inside a dungeon, tunnel or trial sends the party back to the
                    // overworld map of the same level before the map resets to its first wave.
                    if (GM.adventureMgr.curMap.mapType == MapType.dungeon || GM.adventureMgr.curMap.mapType == MapType.tunnel || GM.adventureMgr.curMap.mapType == MapType.trial)
                    {
                        GM.adventureMgr.curMap = GM.player.maps.GetMap(MapType.overworld, GM.adventureMgr.curMap.mapLevel);
                        GM.player.maps.curMapType = MapType.overworld;
                    }
                    GM.adventureMgr.activeEvent = null;
                    GM.adventureMgr.curMap.ResetMapToInitialWave();
                    ClearCombatBuffs();
                }
                GM.player.maps.curMapType = MapType.none;
            }
        }
        // Parks the roamer countdown far away so no roamer spawns until StartCombat sets a new
        // time.
        nextCombatRoamerTime = 999999;
        GM.adventureMgr.combatDuration.gameObject.SetActive(false);
    }
    /// <summary>
    /// Linear search using ==; the target builders use it to keep each combatant in a list at most
    /// once.
    /// </summary>
    public bool DoesCharacterExistInList(Character character, List<Character> charList)
    {
        foreach (Character guy in charList)
        {
            if (guy == character)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Adds the enemy with the highest calculated attack stat and returns the list. Dead, fled and
    /// already-listed enemies are not filtered here. Because strongest starts at 0, an enemy whose
    /// stat is 0 or less is not chosen.
    /// </summary>
    public List<Character> FindStrongestEnemy(List<Character> curList)//npc only, returns character with highest primary stat
    {
        //loop through enemy list
        Enemy strongEnemy = null;
        double strongest = 0;
        foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            double strength = enemy.GetStat(enemy.attackStat).calculatedValue;
            if (strength > strongest)
            {
                strongEnemy = enemy;
                strongest = strength;
            }
        }
        if (strongEnemy != null)
        {
            curList.Add(strongEnemy);
        }
        return curList;
    }
    /// <summary>
    /// Flashes an overlay on the enemy or hero side for a named mode: a background sprite or a
    /// black fade, plus an icon and caption where the mode has one. A mode string that matches no
    /// case does nothing.
    /// </summary>
    public void GenerateCombatBlackout(string mode)
    {
        switch (mode)
        {
            case "enemyRez":
                enemyCombatEffectFader.FadingImage.color = Color.black;
                enemyCombatEffectFader.StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);
                enemyFaderImage.color = Color.white;
                enemyFaderImage.sprite = CustomFunx.GetGlobalModIcon(GlobalModTypes.speedRez);
                enemyFaderText.text = "Stay Dead, Fiend!";
                break;
            case "enemyFire":
                enemyCombatEffectFader.GetComponent<Image>().sprite = Resources.Load<Sprite>("Backgrounds/effects/fire");
                enemyCombatEffectFader.FadingImage.color = Color.white;
                enemyCombatEffectFader.StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);
                enemyFaderImage.color = Color.clear;
                enemyFaderText.text = "";
                break;
            case "healHeroes":
                heroCombatEffectFader.GetComponent<Image>().sprite = Resources.Load<Sprite>("Backgrounds/effects/healing");
                heroCombatEffectFader.FadingImage.color = Color.white;
                heroCombatEffectFader.StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);
                heroFaderImage.sprite = CustomFunx.GetGlobalModIcon(GlobalModTypes.speedHealing);
                heroFaderText.text = "";
                break;
            case "heroRez":
                heroCombatEffectFader.FadingImage.color = Color.black;
                heroCombatEffectFader.StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);
                heroFaderImage.sprite = CustomFunx.GetGlobalModIcon(GlobalModTypes.speedRez);
                heroFaderText.text = "Halleturdya!";
                break;
            case "statusEnemies":
                enemyCombatEffectFader.GetComponent<Image>().sprite = Resources.Load<Sprite>("Backgrounds/effects/affliction");
                enemyCombatEffectFader.FadingImage.color = Color.white;
                enemyCombatEffectFader.StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);
                enemyFaderImage.color = Color.clear;
                enemyFaderText.text = "";
                break;
            case "totemExplode":
                enemyCombatEffectFader.GetComponent<Image>().sprite = Resources.Load<Sprite>("Backgrounds/effects/totemExplode");
                enemyCombatEffectFader.FadingImage.color = Color.white;
                enemyCombatEffectFader.StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);
                enemyFaderImage.color = Color.clear;
                enemyFaderText.text = "";
                break;
            case "shockwave":
                enemyCombatEffectFader.GetComponent<Image>().sprite = Resources.Load<Sprite>("Backgrounds/effects/shockwave");
                enemyCombatEffectFader.FadingImage.color = Color.white;
                enemyCombatEffectFader.StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);
                enemyFaderImage.color = Color.clear;
                enemyFaderText.text = "";
                break;
        }
    }
    /// <summary>
    /// Spawns a roamer fade and stores it as currentCombatRoamer. FadeMode.none picks a random mode
    /// from possibleRoamers and makes a slow, drifting, clickable icon. Any other preset is used as
    /// the mode, with a shorter fade and raycastTarget off, so it ignores clicks.
    /// </summary>
    public void GenerateCombatRoamer(FadeMode preset = FadeMode.attack)
    {
        FadeMode mode;
        float delay, duration;
        if (preset == FadeMode.none)
        {
            List<FadeMode> possibles = possibleRoamers.ToList();
            // Adds one extra combatRez entry for every character whose rezTimer is above 5, making
            // the revival roamer likelier when several are waiting.
            foreach (Character character in GM.adventureMgr.activeEvent.battle.battleCharacters)
            {
                if (character.rezTimer > 5)
                {
                    possibles.Add(FadeMode.combatRez);
                }
            }
            mode = CustomFunx.GetRandomItemInList(possibles);
            delay = 0.75f;
            duration = 2.5f;
        }
        else
        {
            mode = preset;
            delay = 1;
            duration = 1.5f;
        }
        Vector3 first_position = new(0, 0, 1);
        GameObject tempCombatRoamer = Instantiate(combatRoamer, first_position, Quaternion.identity);
        // SetParent with false keeps the prefab's local position and scale inside the adventure
        // panel.
        tempCombatRoamer.transform.SetParent(GM.adventureMgr.adventurePanel.transform, false);
        if (preset != FadeMode.none)
        {
            tempCombatRoamer.GetComponent<Image>().raycastTarget = false;
        }
        Fade tempFade = tempCombatRoamer.GetComponent<Fade>();
        tempFade.StartFade(GM, false, mode, delay, duration);
        if (preset == FadeMode.none)
        {
            // Drift direction: 45% up, 45% down and 10% neither, then the same split for left and
            // right, each at a speed of 80 to 110.
            double roll = CustomFunx.GetRandomNumber(0, 1);
            if (roll < 0.45)
            {
                tempFade.floatUp = Random.Range(80f, 110f);
            }
            else if (roll < 0.9)
            {
                tempFade.floatDown = Random.Range(80f, 110f);
            }
            roll = CustomFunx.GetRandomNumber(0, 1);
            if (roll < 0.45)
            {
                tempFade.floatLeft = Random.Range(80f, 110f);
            }
            else if (roll < 0.9)
            {
                tempFade.floatRight = Random.Range(80f, 110f);
            }
            tempFade.movingDelayLeft = 0;
        }
        currentCombatRoamer = tempFade;
    }
    /// <summary>
    /// Loads a battle background from Resources, named by the terrain plus a number, for example
    /// "cave3". A random terrain is first replaced by one of the eleven listed; terrains not in the
    /// switch use 1.
    /// </summary>
    public Sprite GetCombatBackground(MapTerrainType terrainType)
    {
        if (terrainType == MapTerrainType.random)
        {
            terrainType = CustomFunx.GetRandomItemInList(new List<MapTerrainType>() { MapTerrainType.cave, MapTerrainType.city, MapTerrainType.desert, MapTerrainType.dirt, MapTerrainType.forest, MapTerrainType.grass, MapTerrainType.lakes, MapTerrainType.lava, MapTerrainType.mountains, MapTerrainType.snow, MapTerrainType.swamp});
        }
        int number = 1;
        // The integer Random.Range excludes its upper bound, so cave picks 1 to 9 and lakes 1 to
        // 4.
        switch (terrainType)
        {
            case MapTerrainType.building:
                number = Random.Range(1, 8);
                break;
            case MapTerrainType.cave:
                number = Random.Range(1, 10);
                break;
            case MapTerrainType.chess:
                number = Random.Range(1, 8);
                break;
            case MapTerrainType.city:
                number = Random.Range(1, 7);
                break;
            case MapTerrainType.desert:
                number = Random.Range(1, 7);
                break;
            case MapTerrainType.dirt:
                number = Random.Range(1, 6);
                break;
            case MapTerrainType.dungeon:
                number = Random.Range(1, 7);
                break;
            case MapTerrainType.forest:
                number = Random.Range(1, 7);
                break;
            case MapTerrainType.grass:
                number = Random.Range(1, 7);
                break;
            case MapTerrainType.lakes:
                number = Random.Range(1, 5);
                break;
            case MapTerrainType.lava:
                number = Random.Range(1, 5);
                break;
            case MapTerrainType.mountains:
                number = Random.Range(1, 8);
                break;
            case MapTerrainType.slime:
                number = Random.Range(1, 5);
                break;
            case MapTerrainType.snow:
                number = Random.Range(1, 7);
                break;
            case MapTerrainType.swamp:
                number = Random.Range(1, 7);
                break;
            case MapTerrainType.trial:
                number = Random.Range(1, 7);
                break;
        }
        return Resources.Load<Sprite>("Backgrounds/battles/" + terrainType.ToString() + number.ToString());
    }
    /// <summary>
    /// Returns a random enemy whose status is dead; fled enemies are not included.
    /// </summary>
    public Enemy GetDeadEnemy()
    {
        List<Enemy> deadEnemies = new();
        foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            if (enemy.status == CombatStatus.dead)
            {
                deadEnemies.Add(enemy);
            }
        }
        return CustomFunx.GetRandomItemInList(deadEnemies);
    }
    /// <summary>
    /// Neighbour lookup for splash. A normal enemy splashes onto fixed neighbouring slots in a
    /// seven-slot layout, a boss onto minions in slots 1 and 2, and a minion onto the boss in slot
    /// 0; other enemy types have no neighbours. Heroes sit in a line of five and splash onto the
    /// slots beside them. Empty slots are skipped.
    /// </summary>
    public List<Character> GetSplashTargetList(Character defender)
    {
        List<Character> splashTargets = new();
        List<int> surroundingSlots = new();
        if (defender.type == CombatantType.Enemy)
        {
            if (defender.ConvertToEnemy().enemyType == EnemyType.normal)
            {
                // Slot 0 touches 1 to 4, slots 1 to 4 touch three or four others, and the outer
                // slots 5 and 6 touch two each.
                switch (defender.GetBattleSlot(GM.exploreUI).slotId)
                {
                    case 0:
                        surroundingSlots = new List<int>() { 1, 2, 3, 4 };
                        break;
                    case 1:
                        surroundingSlots = new List<int>() { 0, 2, 3, 5 };
                        break;
                    case 2:
                        surroundingSlots = new List<int>() { 0, 1, 4, 6 };
                        break;
                    case 3:
                        surroundingSlots = new List<int>() { 0, 1, 5 };
                        break;
                    case 4:
                        surroundingSlots = new List<int>() { 0, 2, 6 };
                        break;
                    case 5:
                        surroundingSlots = new List<int>() { 1, 3 };
                        break;
                    case 6:
                        surroundingSlots = new List<int>() { 2, 4 };
                        break;
                }
                foreach (int slot in surroundingSlots)
                {
                    Enemy toAdd = RetreiveEnemyFromSlot(slot, EnemyType.normal);
                    if (toAdd != null)
                    {
                        splashTargets.Add(toAdd);
                    }
                }

            }
            else if (defender.ConvertToEnemy().enemyType == EnemyType.boss)
            {
                Enemy toAdd;
                toAdd = RetreiveEnemyFromSlot(1, EnemyType.minion);
                if (toAdd != null) splashTargets.Add(toAdd);
                toAdd = RetreiveEnemyFromSlot(2, EnemyType.minion);
                if (toAdd != null) splashTargets.Add(toAdd);
            }
            else if (defender.ConvertToEnemy().enemyType == EnemyType.minion)
            {
                Enemy toAdd = RetreiveEnemyFromSlot(0, EnemyType.boss);
                if (toAdd != null) splashTargets.Add(toAdd);
            }
        }
        else if (defender.type == CombatantType.Hero)
        {
            switch (defender.GetBattleSlot(GM.exploreUI).slotId)
            {
                case 0:
                    surroundingSlots = new List<int>() { 1 };
                    break;
                case 1:
                    surroundingSlots = new List<int>() { 0, 2 };
                    break;
                case 2:
                    surroundingSlots = new List<int>() { 1, 3 };
                    break;
                case 3:
                    surroundingSlots = new List<int>() { 2, 4 };
                    break;
                case 4:
                    surroundingSlots = new List<int>() { 3 };
                    break;
            }
            foreach (int slot in surroundingSlots)
            {
                Hero toAdd = RetreiveHeroFromSlot(slot);
                if (toAdd != null) 
                {
                    splashTargets.Add(toAdd); 
                }
            }
        }
        return splashTargets;
    }
    /// <summary>
    /// Returns the party hero with the lowest HP percentage among those that NeedsHealed approves.
    /// Any percentage under the 1.01 start can win, so that check decides who is eligible. Null
    /// when nobody qualifies.
    /// </summary>
    public Hero GetHealingTarget(bool tent)
    {
        float healthiest = 1.01f;//by including this it means that a hero at full health wont be shown, only if theyre below 100% - NOTE: just need to consider roamer healing which can go past 100%
        Hero retTarget = null;
        foreach (Hero hero in adventureParty.heroes)
        {
            if (hero.NeedsHealed(tent))
            {
                float curHealth = hero.GetStat(Stats.maxHP).CurrentPercentage();
                if (curHealth < healthiest)
                {
                    healthiest = curHealth;
                    retTarget = hero;
                }
            }

        }
        return retTarget;
    }
    /// <summary>
    /// Picks an item in priority order: a revival when GetRezTarget finds someone, then healing,
    /// then a negative-status cleanse, then a random usable item. For healing and cleansing, the
    /// second GetBagItem argument is 2 when more than one hero qualifies, falling back to 0 when
    /// that finds nothing.
    /// </summary>
    public Item GetItemToUse()
    {
        Item upptem = null;
        //use cheapest item that matches the criteria
        if (GetRezTarget() != null)//if the item can rez, and there is a target
        {
            upptem = GM.inventoryMgr.GetBagItem(CombatEffectType.resurrect, 0, true);
            if (upptem != null)
            {
                return upptem;//return what item to use
            }
        }
        //find if party has someone who needs a heal
        List<Hero> needsHealing = adventureParty.WhoNeedsHealed();
        if (needsHealing.Count > 0)//if the item can heal, and there is a target
        {
            if (needsHealing.Count > 1)
            {
                upptem = GM.inventoryMgr.GetBagItem(CombatEffectType.heal, 2, true);
            }
            if (upptem == null)
            {
                upptem = GM.inventoryMgr.GetBagItem(CombatEffectType.heal, 0, true);
            }
            if (upptem != null)
            {
                return upptem;//return what item to use
            }
        }
        //find if party has someone who is afflicted
        List<Hero> inTrouble = adventureParty.WhoHasBadStatus();
        if (inTrouble.Count > 0)//if the item can heal, and there is a target
        {
            if (inTrouble.Count > 1)
            {
                upptem = GM.inventoryMgr.GetBagItem(CombatEffectType.cleanseNegStatus, 2, true);
            }
            if (upptem == null)
            {
                upptem = GM.inventoryMgr.GetBagItem(CombatEffectType.cleanseNegStatus, 0, true);
            }
            if (upptem != null)
            {
                return upptem;//return what item to use
            }
        }
        //otherwise fetch a matching random item
        if (upptem == null)
        {
            upptem = GM.inventoryMgr.GetBagItem(CombatEffectType.random, 0, true, inCombat);
        }
        return upptem;//return what item to use
    }
    /// <summary>
    /// Random living combatants from both sides, up to howMany; the result can include the confused
    /// character's allies and the character itself.
    /// </summary>
    public List<Character> GetRandomConfusedTargets(int howMany)
    {
        List<Character> shuffled = GM.adventureMgr.activeEvent.battle.battleCharacters.ToList();
        shuffled.Shuffle();
        List<Character> confusedTargets = new();
        foreach (Character character in shuffled)
        {
            if (character.status != CombatStatus.dead && character.status != CombatStatus.fled)
            {
                confusedTargets.Add(character);
            }
            if (confusedTargets.Count >= howMany)
            {
                break;
            }
        }
        return confusedTargets;
    }
    /// <summary>
    /// Returns the dead party hero with the largest rezTimer above 5, or null when none is above 5.
    /// </summary>
    public Hero GetRezTarget()
    {
        Hero retTarget = null;
        float longestDead = 5; //this requires the hero to have been dead for at least 5 seconds- so if an item needs to be rezzed it will have to wait a bit
        foreach(Hero hero in GM.adventureMgr.adventureParty.heroes)
        {
            if(hero.status == CombatStatus.dead && hero.rezTimer > longestDead)
            {
                retTarget = hero;
                longestDead = hero.rezTimer;
            }
        }
        return retTarget;
    }
    /// <summary>
    /// Clears the selection and closes the panel. The queued intervention and its countdown are
    /// left alone, so a queued cast still fires.
    /// </summary>
    public void HideInterventionPanel()
    {
        selectedIntervention = null;
        selectedInterventionData = null;
        GM.adventureMgr.interventionWindowOpen = false;
        GM.TabSwitcher(interventionPanel, false, false);
        foreach (InterventionSlot slot in interventionSlots)
        {
            slot.DeselectIntervention();
        }
    }
    /// <summary>
    /// Hides each hero slot's XP gain before closing the reward window.
    /// </summary>
    public void HideRewardWindow()
    {
        foreach (BattleSlot slot in GM.exploreUI.heroBattleSlots)
        {
            slot.HideXpGain();
        }
        GM.TabSwitcher(rewardWindow, false, false);
    }
    /// <summary>
    /// Counts enemies lacking the effect, dead and fled ones included; returns 0 when there is no
    /// event, battle or enemy list.
    /// </summary>
    public int HowManyDoNotHaveStatusEffect(StatusEffects effect)
    {
        int withNo = 0;
        if (GM.adventureMgr.activeEvent == null)
        {
            return 0;
        }
        if (GM.adventureMgr.activeEvent.battle == null)
        {
            return 0;
        }
        if (GM.adventureMgr.activeEvent.battle.battleEnemies == null)
        {
            return 0;
        }
        foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            if (enemy.GetStatusEffect(effect) == null)
            {
                withNo++;
            }
        }
        return withNo;
    }
    /// <summary>
    /// Shows the delayed-effect box and adds a prefab instance carrying the effect; the enemy
    /// upkeep tick hides the box again once all such children have gone.
    /// </summary>
    public void InstantiateDelayedEffect(DelayedCombatEffect delayedEffect)
    {
        delayedEffectBox.gameObject.SetActive(true);
        Vector3 first_position = new(0, 0, 1);
        GameObject nextActionEffect = Instantiate(delayedEffectPrefab, first_position, Quaternion.identity);
        nextActionEffect.transform.SetParent(delayedEffectContainer, false);
        nextActionEffect.GetComponent<DelayedEffectBox>().LoadEffect(delayedEffect, GM);
    }
    /// <summary>
    /// Casts the queued intervention, applies any id-specific effect, then records metrics, checks
    /// cheev 70 and adds quest progress equal to the intervention's cost.
    /// </summary>
    public void Intervene()
    {
        GM.TabSwitcher(queuedInterventionPanel, false, false);
        queuedIntervention.Cast(GM);
        Animal animal;
        switch (queuedIntervention.id)
        {
            case 1:
                foreach (Hero hero in GM.adventureMgr.adventureParty.heroes)
                {
                    if(hero.deathCount > 0)
                    {
                        // Death counts are halved, rounding down: 5 becomes 2.
                        hero.deathCount = System.Convert.ToInt32(System.Math.Floor(hero.deathCount / 2.0));
                    }
                    if (hero.status == CombatStatus.dead)
                    {
                        hero.Ressurect(GM, 1.5f);
                    }
                    else
                    {
                        // A very large restore amount fills living heroes, and the amount actually
                        // restored is what the heal display shows.
                        double restored = hero.RestoreHP(9999999, GM);
                        GM.exploreUI.HealCharacter(hero, restored);
                    }
                }
                break;
            case 2:
                GM.adventureMgr.CalcExploreProgressPerTick();
                GM.adventureMgr.SetMapInfoTooltip();
                break;
            case 10: // spawn a friendly helper animal
                // If adding would go over maxCombatHelpers, the oldest helper at index 0 is
                // removed first. With a limit of 2 and two helpers, the third arrives and the
                // first leaves.
                int targetCount = GM.player.combatHelpers.Count + 1;
                if (targetCount > GM.combat.maxCombatHelpers)
                {
                    GM.player.combatHelpers.Remove(GM.player.combatHelpers[0]);
                }
                animal = new(adventureParty.RandomPartyHero(false, false), GM);
                GM.player.combatHelpers.Add(animal);
                GM.exploreUI.PopulateCombatHelpers();
                break;
        }
        GM.player.metrics.UpdateMetric(MetricType.interventions, 1);
        GM.cheevMgr.CheckCheevProgress(70);
        //track quest        
        GM.player.quester.ApplyQuestProgress(QuestType.intervene, queuedIntervention.GetData().cost);        
    }
    /// <summary>
    /// Needs an active event; counts enemies that are neither dead nor fled.
    /// </summary>
    public int NumberOfLivingEnemies()
    {
        int living = 0;
        foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
        {
            if (enemy.status != CombatStatus.dead && enemy.status != CombatStatus.fled)
            {
                living++;
            }
        }
        return living;
    }
    /// <summary>
    /// Needs an active event; counts heroes that are neither dead nor fled.
    /// </summary>
    public int NumberOfLivingHeroes()
    {
        int living = 0;
        foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
        {
            if (hero.status != CombatStatus.dead && hero.status != CombatStatus.fled)
            {
                living++;
            }
        }
        return living;
    }
    /// <summary>
    /// Takes the selected intervention, starts the three-second countdown and swaps the selection
    /// panel for the queued panel. Does nothing if the player has no intervention for that id.
    /// </summary>
    public void QueueIntervention()
    {
        queuedIntervention = GM.player.interventions.GetIntervention(selectedInterventionData.id);
        if (queuedIntervention == null)
        {
            return;
        }
        interventionCountdown = interventionCountdownMax;
        HideInterventionPanel();
        GM.TabSwitcher(queuedInterventionPanel, true, false);
    }
    /// <summary>
    /// Puts a hero into usingItem with the item's windup delay. The item's cooldown starts and one
    /// copy leaves the inventory now, before the usingItem case applies it.
    /// </summary>
    public void QueueItemForUse(Item item, Hero hero)
    {
        hero.queuedBattleItemID = item.id;
        hero.SetItemWindupDelay(item.GetData(), GM);
        hero.status = CombatStatus.usingItem;
        hero.GetBattleSlot(GM.exploreUI).SetGuage();
        item.SetCooldown(GM);
        GM.inventoryMgr.DestroyConsumable(item.id, 1, Feature.adventure);
    }
    /// <summary>
    /// Puts any character into casting with the skill's windup; the GM parameter hides the field of
    /// the same name inside this method.
    /// </summary>
    public void QueueSkillForUse(GameManager GM, Skill skill, Character character)
    {
        character.pendingSkill = skill;
        character.status = CombatStatus.casting;
        character.SetSkillWindupDelay(skill, GM);
        character.GetBattleSlot(GM.exploreUI).SetGuage();
    }
    /// <summary>
    /// Looks up the hero in a hero battle slot by index; null when the slot is empty.
    /// </summary>
    public Hero RetreiveHeroFromSlot(int slot)
    {
        if (GM.exploreUI.heroBattleSlots[slot].character != null)
        {
            return GM.exploreUI.heroBattleSlots[slot].character.ConvertToHero();
        }
        return null;
    }
    /// <summary>
    /// For the normal type, searches the regular enemy slots and skips rares. For any other type it
    /// returns whatever occupies the boss slot with that id, without checking its type further.
    /// </summary>
    public Enemy RetreiveEnemyFromSlot(int slotId, EnemyType type)
    {
        if (type == EnemyType.normal)
        {
            foreach (BattleSlot slot in GM.exploreUI.enemyBattleSlots)
            {
                if (slot.character != null && slot.character.ConvertToEnemy().enemyType != EnemyType.rare && slot.slotId == slotId)
                {
                    return slot.character.ConvertToEnemy();
                }
            }
        }
        else
        {
            foreach (BattleSlot slot in GM.exploreUI.bossBattleSlots)
            {
                if (slot.character != null && slot.slotId == slotId)
                {
                    return slot.character.ConvertToEnemy();
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Deselects every other slot, loads the data and player state for the chosen intervention and
    /// fills the detail texts. It stops after loading the data when the player has no such
    /// intervention.
    /// </summary>
    public void SelectIntervention(int intervention)
    {
        //deselect any other selected interventinos
        foreach (InterventionSlot slot in interventionSlots)
        {
            if (slot.slot != intervention)
            {
                slot.DeselectIntervention();
            }
        }
        //pull data 
        selectedInterventionData = new InterventionData(intervention);
        selectedIntervention = GM.player.interventions.GetIntervention(intervention);
        if (selectedIntervention == null)
        {
            return;
        }
        // The autocast toggle is shown only when purchase 54 has been bought; SetIsOnWithoutNotify
        // keeps it from firing its own change handler.
        if (GM.player.GetPurchase(54).purchased > 0)
        {
            autocastToggle.gameObject.SetActive(true);
            autocastToggle.SetIsOnWithoutNotify(selectedIntervention.autoCast);
        }
        else
        {
            autocastToggle.gameObject.SetActive(false);
        }
        UpdateInterveneButton();
        interventionName.text = selectedInterventionData.name;
        interventionDescription.text = selectedIntervention.GetDescription(GM);
        interventionCost.text = selectedInterventionData.cost.ToString() + " IP";
        interventionDuration.text = DisplayConversions.FormatTime_D_H_M_S(selectedIntervention.GetActiveTimer(GM), 2);
        interventionCooldown.text = DisplayConversions.FormatTime_D_H_M_S(selectedIntervention.GetCooldown(GM), 2);
        interventionCasts.text = DisplayConversions.Display_KMBT(selectedIntervention.cast);
    }
    /// <summary>
    /// Makes the selected intervention the only one with autoCast on, switching it off on all
    /// others, then refreshes slots and the toggle.
    /// </summary>
    public void SetAutocastIntervention()
    {
        foreach (Intervention intervention in GM.player.interventions.interventions)
        {
            if (intervention == selectedIntervention)
            {
                selectedIntervention.autoCast = true;
            }
            else
            {
                intervention.autoCast = false;
            }
        }
        UpdateInterveneSlots();
        autocastToggle.SetIsOnWithoutNotify(selectedIntervention.autoCast);
    }
    /// <summary>
    /// Rebuilds the weighted roamer pool: seven types once, four twice, three three times and
    /// combatDefend four times, 28 entries in all. So combatDefend has 4 in 28, about 14%, and each
    /// single entry about 3.6%. Map levels 3 and 4 each add one more type.
    /// </summary>
    public void SetPossibleCombatRoamers()
    {
        possibleRoamers.Clear();
        possibleRoamers.Add(FadeMode.combatFire);
        possibleRoamers.Add(FadeMode.combatAir);
        possibleRoamers.Add(FadeMode.combatEarth);
        possibleRoamers.Add(FadeMode.combatLightning);
        possibleRoamers.Add(FadeMode.combatWater);
        possibleRoamers.Add(FadeMode.combatBomb);
        possibleRoamers.Add(FadeMode.combatCanx);
        for(int i = 0; i < 2; i++)
        {
            possibleRoamers.Add(FadeMode.combatCrit);
            possibleRoamers.Add(FadeMode.combatNegStatus);
            possibleRoamers.Add(FadeMode.combatDodge);
            possibleRoamers.Add(FadeMode.combatPosStatus);
        }
        for (int i = 0; i < 3; i++)
        {
            possibleRoamers.Add(FadeMode.combatAttack);
            possibleRoamers.Add(FadeMode.combatHeal);
            possibleRoamers.Add(FadeMode.combatDelay);
        }
        for(int i = 0; i < 4; i++)
        {
            possibleRoamers.Add(FadeMode.combatDefend);
        }
        if (GM.adventureMgr.curMap.mapLevel >= 3)
        {
            possibleRoamers.Add(FadeMode.combatSkillCooldown);
        }
        if (GM.adventureMgr.curMap.mapLevel >= 4)
        {
            possibleRoamers.Add(FadeMode.combatItemCooldown);
        }
    }
    /// <summary>
    /// Toggles the intervention panel: a second call closes it. Opening it closes the formation and
    /// combat settings panels, refreshes max IP and the IP text, reloads every slot and leaves the
    /// button disabled until a selection is made.
    /// </summary>
    public void ShowInterventionWindow()
    {
        if (GM.adventureMgr.interventionWindowOpen)
        {
            HideInterventionPanel();
            return;
        }
        GM.TabSwitcher(interventionPanel, true, false);
        GM.adventureMgr.interventionWindowOpen = true;
        if (GM.adventureMgr.formationWindowOpen)
        {
            GM.adventureMgr.SwapFormationPanel();
        }
        if (GM.adventureMgr.settingsWindowOpen)
        {
            GM.adventureMgr.SwapCombatSettingsPanel();
        }
        double interventionDurationMod = GM.GetGlobalModValue(GlobalModTypes.interventionDuration, true, ModType.mult);
        double interventionRegenMod = GM.GetGlobalModValue(GlobalModTypes.interventionPointRegen, true, ModType.mult);
        double interventionCooldownMod = GM.GetGlobalModValue(GlobalModTypes.interventionCooldown, true, ModType.mult);
        double interventionPowerMod = GM.GetGlobalModValue(GlobalModTypes.interventionPower, true, ModType.mult);
        GM.player.interventions.UpdateMaxIP(GM);
        interveneButton.interactable = false;
        selectedInterventionData = null;
        interventionDescription.text = "Select an intervention to see what it does!";
        interventionCost.text = "";
        interventionDuration.text = "";
        interventionCooldown.text = "";
        interventionCasts.text = "";
        // IP shows one decimal against a whole-number maximum, for example "12.3 / 50".
        ipRemaining.text = GM.player.interventions.currentIP.ToString("n1") + " / " + GM.player.interventions.maxIP.ToString("n0");
        nextInterventionTimeText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.interventions.GetTimePerIP(GM), 2);
        foreach (InterventionSlot slot in interventionSlots)
        {
            slot.LoadIntervention(GM.player.interventions.GetIntervention(slot.slot));
        }
    }
    /// <summary>
    /// Opens the reward window and starts its countdown, and sets rewardWindowActive so the combat
    /// tick's end checks stop. The contents depend on whether the party ran away or won.
    /// </summary>
    public void ShowRewardWindow(bool ranAway = false)
    {
        if (currentCombatRoamer != null)
        {
            currentCombatRoamer.DestroyFadeObject();
        }
        // Setting this timer is what makes the combat tick count down to ConcludeBattle.
        rewardsTimerLeft = rewardsTimerMax;
        GM.adventureMgr.activeEvent.rewardWindowActive = true;
        GM.adventureMgr.fleeButton.interactable = false;//control for this is in adventure mgr
        GM.TabSwitcher(rewardWindow, true, false);
        if(GM.adventureMgr.curMap.mapLevel > 1)
        {
            rewardsClickHintText.text = "";
        }
        if (ranAway)
        {
            //edit display box
            rewardsHeaderText.text = RandGen.GetRunAwayPhrase();
            rewardXPDetailsText.text = "Being lame, XP - 100%\nSucking at combat, coolness - 100%\nRunning away, failure + 100%";
            //mullets
            combatRewardBoxes[0].gameObject.SetActive(true);
            combatRewardBoxes[0].AddResource(GM.adventureMgr.activeEvent.rewardResources[0]);
            // Negates the first reward resource's amount for SpendResource; the successful-flee
            // path in Update put a negative mullet amount into the rewards beforehand.
            GM.player.SpendResource(ResourceType.mullets, GM.adventureMgr.activeEvent.rewardResources[0].amount * -1);
            for (int i = 1; i < 16; i++)
            {
                combatRewardBoxes[i].gameObject.SetActive(false);
            }
            // Running away gives back 10% of the map's base wave effort, capped at the base: 95 of
            // 100 becomes 105, which is capped to 100.
            GM.adventureMgr.curMap.waveEffortLeft += GM.adventureMgr.curMap.data.baseWaveEffort * 0.1f;
            if(GM.adventureMgr.curMap.waveEffortLeft > GM.adventureMgr.curMap.data.baseWaveEffort)
            {
                GM.adventureMgr.curMap.waveEffortLeft = GM.adventureMgr.curMap.data.baseWaveEffort;
            }
        }
        else
        {
            int iterator = 0;
            foreach (Hero hero in GM.adventureMgr.adventureParty.heroes)
            {
                // Winning clears every party hero's pending skill, delay and timer, and returns
                // living heroes to waitingForTurn so the next battle starts fresh.
                hero.pendingSkill = null;
                hero.actionDelay = 0;
                hero.curBattleTimer = 0;
                if (hero.status != CombatStatus.dead)
                {
                    hero.status = CombatStatus.waitingForTurn;
                }
                BattleSlot slot = hero.GetBattleSlot(GM.exploreUI);
                if (slot != null)
                {
                    slot.ShowXpGain();
                    slot.UpdateActionGuage();
                    slot.SetGuage();
                }
                iterator++;
            }
            //names
            rewardsHeaderText.text = RandGen.GetWinBattle();
            rewardXPDetailsText.text = "";
            // The XP lines appear for no damage taken and for a battle of 4 or less; when only the
            // second applies, the text starts with a line break.
            if (GM.adventureMgr.activeEvent.battle.damageTaken == 0)
            {
                rewardXPDetailsText.text += "No damage taken, 1.05x XP";
            }
            if (GM.adventureMgr.activeEvent.battle.duration <= 4)
            {
                rewardXPDetailsText.text += "\nFast battle completion, 1.05x XP";
            }
            int boxIterator = 0;
            // Resources fill boxes first and then items, up to sixteen in total, and any boxes
            // left over are hidden.
            foreach (Resource resource in GM.adventureMgr.activeEvent.rewardResources)
            {
                if (boxIterator >= 16)
                {
                    break;
                }
                combatRewardBoxes[boxIterator].gameObject.SetActive(true);
                combatRewardBoxes[boxIterator].AddResource(resource);
                boxIterator++;
            }
            foreach (ItemReward item in GM.adventureMgr.activeEvent.itemRewards)
            {
                if (boxIterator >= 16)
                {
                    break;
                }
                combatRewardBoxes[boxIterator].gameObject.SetActive(true);
                combatRewardBoxes[boxIterator].AddItemCombatReward(item.item);
                boxIterator++;
            }
            for(; boxIterator < 16; boxIterator++)
            {
                combatRewardBoxes[boxIterator].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The base depends on map type: 6.5 by default, 8 on secret, 7 on dungeon, 9 on infinity and
    /// 10 on trial maps. Two uniform offsets in 0 to 4 and -4 to 0 add up to a triangular spread
    /// around the base, and the result is divided by secretMapRoamerNerf. By default this gives 2.5
    /// to 10.5, most often near 6.5.
    /// </summary>
    public void SetNextCombatRoamerTime()
    {
        float random = Random.Range(0f, 4f);
        float negrandom = Random.Range(-4f, 0f);
        float roamSpawnTime = 6.5f;
        switch (GM.adventureMgr.curMap.mapType)
        {
            case MapType.secret:
                roamSpawnTime = 8;
                break;
            case MapType.dungeon:
                roamSpawnTime = 7;
                break;
            case MapType.infinity:
                roamSpawnTime = 9;
                break;
            case MapType.trial:
                roamSpawnTime = 10;
                break;
        }
        nextCombatRoamerTime = (roamSpawnTime + random + negrandom) / GM.adventureMgr.secretMapRoamerNerf;
    }
    /// <summary>
    /// Starts a battle: sets inCombat, schedules the first roamer, refreshes combat modifiers and
    /// readies living heroes. It then creates the event unless presetBattle says the caller already
    /// set activeEvent, and fills the enemy UI for the event type. Last, it applies intervention
    /// effects and spawn-status buffs to enemies and rolls spawn properties for heroes.
    /// </summary>
    public void StartCombat(EventType combatType, Roamer roamer, double enemyBoost = 1, bool presetBattle = false)
    {     
        //battle mode
        if (GM.currentTab == GM.exploreGroup)
        {
            if (combatType == EventType.boss || combatType == EventType.miniboss)
            {
                BGMcontroller.Instance.SwapMusic(AudioTrack.boss, GM.player.settings.audioVolume);
            }
        }
        inCombat = true;
        //roamers
        SetNextCombatRoamerTime();
        //set heroes to waiting for turn - set rest to fresh so they dont act on first turn
        GM.player.UpdateCombatGlobalModifiers(GM);
        double heroStrike = GM.GetGlobalModValue(GlobalModTypes.chanceBattleBoost, true, ModType.mult);
        foreach (Hero hero in GM.heroMgr.GetParty(Activities.adventure).heroes)
        {
            hero.actionDelay = 0;
            if (hero.status != CombatStatus.dead)
            {
                hero.status = CombatStatus.waitingForTurn;
                // The chance is 1 - 1/rollup, so a chanceBattleBoost rollup of 1.25 gives 20%.
                hero.RandomBattleStatusEffect(true, 1 - (1 / hero.GetCombatModRollup(GlobalModTypes.chanceBattleBoost, GM)), GM);
                if (hero.GetTalent(1030).TalentRollSuccess(hero))
                {
                    // Talent 1030 grants a strength buff of 1.1 to 1.2 for a duration taken from
                    // the talent's second bonus.
                    double bonus = CustomFunx.GetRandomNumber(1.1, 1.2);
                    float duration = (float)hero.GetTalentBonus(GM, 1030, 1);
                    Buff talentBuff = new Buff(GlobalModTypes.strength, bonus, duration, 0, EffectSource.talent, UpgradeDisplayType.xMultiplier);
                    hero.AddBuff(talentBuff, GM);
                    hero.GetBattleSlot(GM.exploreUI).BuffTrigger(talentBuff.buff);
                }
            }
        }
        GM.exploreUI.ResetAllGuages();
        //figure out what level to make the enemies
        double mapSetLevel = GM.adventureMgr.curMap.data.GetEventLevel();
        //set bg to map terrain
        combatBattleBackground.sprite = GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
        PlotProgress plot;
        switch (combatType)
        {
            case EventType.enemies:
                plot = GM.player.GetPlotProgress(110);
                if (!plot.unlocked)
                {
                    GM.GeneratePlotBox(plot.id, true, false, true);
                }
                if (!presetBattle)
                {
                    // A clicked monster roamer multiplies enemyBoost by 1.15, so a boost of 1.2
                    // becomes 1.38.
                    if(roamer.type == RoamerType.monster && roamer.clicked)
                    {
                        GM.adventureMgr.activeEvent = new Event(mapSetLevel, EventType.enemies, GM, 1.15 * enemyBoost);
                        roamer.type = RoamerType.random;//this is so there are no extra exploits with clicking roamers
                    }
                    else
                    {
                        GM.adventureMgr.activeEvent = new Event(mapSetLevel, EventType.enemies, GM, enemyBoost);
                    }
                }
                GM.exploreUI.PopulateEnemies();
                break;
            case EventType.miniboss:
                if (!presetBattle)
                {
                    GM.adventureMgr.activeEvent = new Event(mapSetLevel, EventType.miniboss, GM, enemyBoost);
                }
                GM.exploreUI.PopulateMiniBoss();
                plot = GM.player.GetPlotProgress(8);
                if (!plot.unlocked)
                {
                    GM.GeneratePlotBox(plot.id, true, false, true);
                }
                break;
            case EventType.boss:
                if (!presetBattle)
                {
                    // Boss events are created without enemyBoost.
                    GM.adventureMgr.activeEvent = new Event(mapSetLevel, EventType.boss, GM);
                }
                GM.exploreUI.PopulateBosses();
                plot = GM.player.GetPlotProgress(22);
                if (!plot.unlocked)
                {
                    GM.GeneratePlotBox(plot.id, true, false, true);
                }
                break;
        }
        // This and everything below read activeEvent, so with presetBattle the caller must have
        // set it first.
        GM.adventureMgr.activeEvent.battle.InterventionEffects(GM);
        GM.adventureMgr.SetWindowDisplay();
        StatusEffects statusToSpawn = StatusEffects.none;
        // Each global enemy buff of a spawn type puts its status on every enemy, using the buff's
        // amount as stacks and its duration as time.
        foreach (Buff buff in GM.player.globalEnemyBuffs)
        {
            statusToSpawn = StatusEffects.none;
            switch (buff.buff)
            {
                case GlobalModTypes.spawnBerzerk:
                    statusToSpawn = StatusEffects.berzerk;
                    break;
                case GlobalModTypes.spawnBleed:
                    statusToSpawn = StatusEffects.bleed;
                    break;
                case GlobalModTypes.spawnBlind:
                    statusToSpawn = StatusEffects.blind;
                    break;
                case GlobalModTypes.spawnBurn:
                    statusToSpawn = StatusEffects.burn;
                    break;
                case GlobalModTypes.spawnConfused:
                    statusToSpawn = StatusEffects.confused;
                    break;
                case GlobalModTypes.spawnDazed:
                    statusToSpawn = StatusEffects.dazed;
                    break;
                case GlobalModTypes.spawnFear:
                    statusToSpawn = StatusEffects.fear;
                    break;
                case GlobalModTypes.spawnFrozen:
                    statusToSpawn = StatusEffects.frozen;
                    break;
                case GlobalModTypes.spawnJinxed:
                    statusToSpawn = StatusEffects.jinxed;
                    break;
                case GlobalModTypes.spawnPoison:
                    statusToSpawn = StatusEffects.poison;
                    break;
                case GlobalModTypes.spawnSeal:
                    statusToSpawn = StatusEffects.seal;
                    break;
                case GlobalModTypes.spawnSleep:
                    statusToSpawn = StatusEffects.sleep;
                    break;
                case GlobalModTypes.spawnSlow:
                    statusToSpawn = StatusEffects.slow;
                    break;
                case GlobalModTypes.spawnStoned:
                    statusToSpawn = StatusEffects.stoned;
                    break;
                case GlobalModTypes.spawnStupid:
                    statusToSpawn = StatusEffects.stupidified;
                    break;
            }
            if(statusToSpawn != StatusEffects.none)
            {
                foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                {
                    enemy.ApplyStatusEffect(statusToSpawn, buff.modAmount, buff.buffDuration, 0, GM);
                }
            }
        }
        // Map default properties and then each hero's own properties roll ActivateCheck(1)
        // separately for each hero; successful rolls go through ApplySpawnProperty.
        foreach(SpecialProperty spawn in GM.adventureMgr.curMap.data.defaultHeroProperties)
        {
            foreach(Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
            {
                if (spawn.ActivateCheck(1))
                {
                    ApplySpawnProperty(spawn, hero);
                }
            }
        }
        foreach (Hero hero in GM.adventureMgr.activeEvent.battle.battleHeroes)
        {
            foreach (SpecialProperty heroProperty in hero.propertyPool)
            {
                if (heroProperty.ActivateCheck(1))
                {
                    ApplySpawnProperty(heroProperty, hero);
                }
            }
        }
    }
    /// <summary>
    /// Maps a spawn property to a status for the hero, either a fixed kind or a random negative,
    /// positive or any status. It applies one stack for property.value; other property types do
    /// nothing.
    /// </summary>
    public void ApplySpawnProperty(SpecialProperty property, Hero hero)
    {
        StatusEffects statusToSpawn = StatusEffects.none;
        switch (property.bonus)
        {
            case GlobalModTypes.spawnBerzerk:
                statusToSpawn = StatusEffects.berzerk;
                break;
            case GlobalModTypes.spawnBleed:
                statusToSpawn = StatusEffects.bleed;
                break;
            case GlobalModTypes.spawnBlind:
                statusToSpawn = StatusEffects.blind;
                break;
            case GlobalModTypes.spawnBurn:
                statusToSpawn = StatusEffects.burn;
                break;
            case GlobalModTypes.spawnConfused:
                statusToSpawn = StatusEffects.confused;
                break;
            case GlobalModTypes.spawnDazed:
                statusToSpawn = StatusEffects.dazed;
                break;
            case GlobalModTypes.spawnFear:
                statusToSpawn = StatusEffects.fear;
                break;
            case GlobalModTypes.spawnFrozen:
                statusToSpawn = StatusEffects.frozen;
                break;
            case GlobalModTypes.spawnJinxed:
                statusToSpawn = StatusEffects.jinxed;
                break;
            case GlobalModTypes.spawnPoison:
                statusToSpawn = StatusEffects.poison;
                break;
            case GlobalModTypes.spawnSeal:
                statusToSpawn = StatusEffects.seal;
                break;
            case GlobalModTypes.spawnSleep:
                statusToSpawn = StatusEffects.sleep;
                break;
            case GlobalModTypes.spawnSlow:
                statusToSpawn = StatusEffects.slow;
                break;
            case GlobalModTypes.spawnStoned:
                statusToSpawn = StatusEffects.stoned;
                break;
            case GlobalModTypes.spawnStupid:
                statusToSpawn = StatusEffects.stupidified;
                break;
            case GlobalModTypes.spawnRandomNeg:
                statusToSpawn = CustomFunx.GetRandomStatus(StatusEffects.randomNegative);
                break;
            case GlobalModTypes.spawnRandomPos:
                statusToSpawn = CustomFunx.GetRandomStatus(StatusEffects.randomPositive);
                break;
            case GlobalModTypes.spawnRandom:
                statusToSpawn = CustomFunx.GetRandomStatus(StatusEffects.random);
                break;
        }
        if (statusToSpawn != StatusEffects.none)
        {
            hero.ApplyStatusEffect(statusToSpawn, 1, (float)property.value, 0, GM);
            hero.GetBattleSlot(GM.exploreUI).StatusTrigger(statusToSpawn);
        }
    }
    /// <summary>
    /// Returns a new list without any occurrence of heroToStrip; AddHeroesToTargetList relies on
    /// this to clear all of a hero's weighted copies at once.
    /// </summary>
    public List<Character> StripCharFromTargetList(List<Character> heroList, Character heroToStrip)
    {
        List<Character> newList = new();
        foreach (Character character in heroList)
        {
            if (character != heroToStrip)
            {
                newList.Add(character);
            }
        }
        return newList;
    }
    /// <summary>
    /// Enables the intervene button only when a selection exists, the player has enough IP for its
    /// cost, and it is neither active nor on cooldown. With no selection, the method returns
    /// without touching the button.
    /// </summary>
    public void UpdateInterveneButton()
    {
        if (selectedIntervention == null)
        {
            return;
        }
        if (selectedInterventionData == null)
        {
            return;
        }
        bool hasIP = true;
        if (GM.player.interventions.currentIP < selectedInterventionData.cost)
        {
            hasIP = false;
        }
        bool isActive = false;
        if (selectedIntervention.activeTimer > 0)
        {
            isActive = true;
        }
        bool oncooldown = false;
        if (selectedIntervention.cooldownTimer > 0)
        {
            oncooldown = true;
        }
        if (!hasIP || isActive || oncooldown)
        {
            interveneButton.interactable = false;
            return;
        }
        interveneButton.interactable = true;
    }
    /// <summary>
    /// Refreshes every slot's status; the one-second timer tick calls it while the window is open.
    /// </summary>
    public void UpdateInterveneSlots()
    {
        foreach (InterventionSlot slot in interventionSlots)
        {
            slot.UpdateStatus();
        }
    }
}
