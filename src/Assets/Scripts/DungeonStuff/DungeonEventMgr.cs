/*
 * Runs one dungeon room event from its start to its result. StartDungeonEvent resets the per-event
 * state, creates the DungeonEvent and fills the three choice buttons. MakeDungeonChoice stores
 * selectedChoice and starts a short timer. FixedUpdate counts that timer down and then calls
 * ShowChoiceResults, which rolls success, failure or neutral, picks the matching consequence list
 * and works out costs and loot. ExecuteEventChoice reads the stored eventResult, so
 * ShowChoiceResults must run before it. ExecuteEventChoice then applies the consequences and may
 * start a fight, and ConcludeDungeonFight handles what happens after that fight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DungeonEventMgr : MonoBehaviour
{
    /// <summary>
    /// Every method reaches the dungeon UI, the player and the other managers through this
    /// reference, so it must be assigned before any method runs.
    /// </summary>
    public GameManager GM;

    /// <summary>
    /// SetupNewRun looks this up again at the start of each run.
    /// </summary>
    public BuildingUpgrade eventSuccessUpg;
    /// <summary>
    /// Set by either MakeDungeonChoice overload. Consequences change its auxValue and
    /// afterCombatMessage on the choice object itself, so those changes stay with the choice after
    /// this event ends.
    /// </summary>
    public DungeonChoice selectedChoice;
    /// <summary>
    /// Strength of the fight this event starts, and zero when no fight starts. It comes from the
    /// choice's enemyStrength for the rolled result, or from a failed toll (1.2 to 1.5).
    /// ExecuteEventChoice starts a fight only when the value is above zero.
    /// </summary>
    public double monsterAttackValue;

    /// <summary>
    /// Points at the choice's own posConsequence, negConsequence or neutralConsequence list, not a
    /// copy of it. ShowChoiceResults and ExecuteEventChoice both go through it in order.
    /// </summary>
    public List<Consequences> selectedConsequences;
    /// <summary>
    /// These four lists are filled while consequences run. Hero entries are applied to the affected
    /// heroes straight away. Enemy entries are applied only when a fight actually starts.
    /// </summary>
    public List<StatusEffect> heroStartEffects;
    public List<StatusEffect> enemyStartEffects;
    public List<Buff> heroStartBuffs;
    public List<Buff> enemyStartBuffs;
    /// <summary>
    /// Above zero only while the result timer runs; FixedUpdate counts it down from
    /// eventDurationMax.
    /// </summary>
    public float eventDurationRemaining;
    /// <summary>
    /// At game speed 1 this is 0.75 seconds of fixed-step time before the result appears, or 0.375
    /// seconds with the double speed purchase.
    /// </summary>
    public float eventDurationMax = 0.75f;

    /// <summary>
    /// A weighted pool: each duplicate entry raises that type's odds. At map levels 1 to 2 the pool
    /// holds 10 entries, so treasure (3 entries) comes up 30% of the time. At level 5 the pool
    /// holds 15 entries and treasure drops to 20%.
    /// </summary>
    public List<EventType> possibleEventTypes = new List<EventType>();
    /// <summary>
    /// These three sprites are picked in StartDungeonEvent from each choice's trueFailChance.
    /// </summary>
    [SerializeField] private Sprite lowRisk;
    [SerializeField] private Sprite medRisk;
    [SerializeField] private Sprite highRisk;

    /// <summary>
    /// Ticks the result timer using game speed and the double speed purchase. For example, with
    /// fixedDeltaTime 0.02, gameSpeed 2 and the purchase bought, each tick takes 0.08, so 0.75 runs
    /// out after 10 ticks. Once the value drops to zero or below, the outer check fails, so
    /// ShowChoiceResults fires only once per timer start.
    /// </summary>
    private void FixedUpdate()
    {            
        if (eventDurationRemaining > 0)
        {
            float timeDiff = Time.fixedDeltaTime * GM.gameSpeed;

            if (GM.dungeonMgr.doubleSpeedPurch.purchased > 0)
            {
                timeDiff *= 2;
            }

            eventDurationRemaining -= timeDiff;
            // The bar fills from 0 to 1 as time passes. For example, 0.3 left out of 0.75 gives
            // 0.6.
            GM.dungeonMgr.eventProgressBar.value = 1 - (eventDurationRemaining / eventDurationMax);

            if (eventDurationRemaining <= 0)
            {
                ShowChoiceResults();
            }
        }
    }

    /// <summary>
    /// Clearing first means repeated calls rebuild the pool instead of adding to it. The map level
    /// checks stack, so a level 5 map gets all three extra groups.
    /// </summary>
    public void SetupNewRun()
    {
        
        eventSuccessUpg = GM.player.fortress.GetBuilding(65).GetBuildingUpgrade(4);
        
        possibleEventTypes.Clear();
        possibleEventTypes.Add(EventType.boost);
        possibleEventTypes.Add(EventType.breakpots);
        possibleEventTypes.Add(EventType.enemyDebuff);
        possibleEventTypes.Add(EventType.enemyDebuff);
        possibleEventTypes.Add(EventType.healer);
        possibleEventTypes.Add(EventType.teacher);
        possibleEventTypes.Add(EventType.teacher);
        possibleEventTypes.Add(EventType.treasure);
        possibleEventTypes.Add(EventType.treasure);
        possibleEventTypes.Add(EventType.treasure);

        if (GM.adventureMgr.curMap.mapLevel >= 3)
        {
            possibleEventTypes.Add(EventType.consumables);
            possibleEventTypes.Add(EventType.skillCooldowner);
            possibleEventTypes.Add(EventType.blacksmith);
        }

        if (GM.adventureMgr.curMap.mapLevel >= 4)
        {
            possibleEventTypes.Add(EventType.burialGround);
        }

        if (GM.adventureMgr.curMap.mapLevel >= 5)
        {
            possibleEventTypes.Add(EventType.training);
        }
        
    }

    /// <summary>
    /// Takes the type of the fight that just ended. It builds the clear text and awards tickets on
    /// dungeon maps, then either shows loot with the after-combat message or clears the event
    /// objects. Everything that reads currentEvent has to run before it is set to null further
    /// down.
    /// </summary>
    public void ConcludeDungeonFight(EventType type)
    {
        string clearText = "";

        // Checking to see if the boss was beaten and if it drops a ticket

        switch (type)
        {
            case EventType.boss:
                
               // Only a boss fight marks the dungeon's boss as dead here; the completion check
               // below receives the same type.
               GM.dungeonMgr.dungeon.bossDead = true;

                if (GM.adventureMgr.curMap.mapType == MapType.trial)
                {
                    clearText = "I don't think this gets seen";
                } 
                else
                {
                    clearText = "After an epic battle, the boss and its minions lie dead at your feet.  Whew!";
                }
                break;
            case EventType.miniboss:
                if (GM.dungeonMgr.dungeon.mapType != MapType.dungeon)
                {
                    clearText = RandGen.GetRandomDungeonMinobossKilledText(0);
                }
                else
                {
                    // Unity's integer Random.Range leaves out its upper bound, so a miniboss gives
                    // 2 to 5 tickets.
                    int minibossTickets = Random.Range(2, 6);
                    GM.dungeonMgr.GainTickets(minibossTickets);

                    clearText = RandGen.GetRandomDungeonMinobossKilledText(minibossTickets);
                }

                break;

            case EventType.enemies:

                clearText = RandGen.GetRandomDungeonEnemyKilledText();

                // Enemies hit for a bonus ticket
                if (GM.dungeonMgr.dungeon.mapType == MapType.dungeon)
                {
                    // The base chance of 0.4 shrinks with map level and grows with the dungeon and
                    // global multipliers. For example, at mapLevel 10 with both multipliers at 1
                    // the chance is 0.4 / 1.5 ≈ 0.27. With a combined multiplier of 6 it becomes
                    // 1.6.
                    double ticketChance = 0.4 / (1 + (GM.dungeonMgr.dungeon.mapLevel * 0.05)) * GM.dungeonMgr.currentDungeon.CalcTicketChanceIncrease() * GM.GetGlobalModValue(GlobalModTypes.dungeonTicketChance, true, ModType.mult);

                    int numTickets = 0;
                    // The whole part of the chance becomes guaranteed tickets. For example, 1.6
                    // gives 1 ticket plus a 0.6 chance at one more.
                    while (ticketChance > 1)
                    {
                        ticketChance -= 1;
                        numTickets += 1;
                    }

                    if (CustomFunx.GetRandomNumber(0, 1) < ticketChance)
                    {
                        numTickets += 1;
                    }

                    if (numTickets > 0)
                    {
                        GM.dungeonMgr.GainTickets(numTickets);

                        clearText = clearText + "  Oh hey, an enemy had " + numTickets.ToString() + " dungeon ticket" + CustomFunx.PluralOrNot(numTickets, false, false) + "!";
                    }
                }
                break;
        }

        // A cursed chest skips loot when its battle starts, so its equipment and resource awards
        // are generated only after the fight is won.
        if (GM.dungeonMgr.currentEvent.dungeonEventType == DungeonEventType.cursedChest)
        {
            GM.dungeonMgr.currentEvent.GenerateEquipmentAward(2, GM, false);
            GM.dungeonMgr.currentEvent.GenerateResourceAward(GM.adventureMgr.curMap.mapLevel + 1, 0.5, 2.5, GM, false, false);
        }

            // GainEventLoot reads currentEvent, so this branch must stay before currentEvent is
            // set to null.
            if (selectedChoice.afterCombatMessage == true)
        {
            HideChoiceButtons();
            GainEventLoot();
            GM.dungeonMgr.ShowAfterCombatMessage();
        }
        else
        {
            GM.dungeonMgr.ClearEventObjects(clearText);
        }

        // After this line, methods here that read currentEvent need a fresh StartDungeonEvent.
        GM.dungeonMgr.currentEvent = null;

        GM.dungeonMgr.CheckForDungeonCompletion(type);
        GM.dungeonMgr.SetMovementButtons();
        GM.exploreUI.UpdateMiniHeroes();
    }

    /// <summary>
    /// Applies the rolled consequences once the result is shown. Finishing a trial and using stairs
    /// both return early, before any consequence runs. Consequences run in list order, and a later
    /// one can overwrite monsterAttackValue or read an auxValue that an earlier one already halved.
    /// </summary>
    public void ExecuteEventChoice()
    {
        // Resetting the automation state and timer first means even the early returns below leave
        // automation waiting to move.
        GM.dungeonMgr.automationStatus = DungeonAutomationStatus.waitingToMove;
        GM.dungeonMgr.autoContinueTimer = 0;

        if (GM.adventureMgr.curMap.mapType == MapType.trial)
        {
            if (GM.dungeonMgr.currentDungeon.complete)
            {
                GM.dungeonMgr.EndTrial();
                return;
            }
        }

        //This handles continue/exit button displays
        if (GM.dungeonMgr.currentRoom.stairs != 0)
        {
            // Stairs of -1 on floor 0 leave the dungeon. Any other nonzero value is passed to
            // ChangeFloors.
            if (GM.dungeonMgr.currentRoom.stairs == -1 && GM.dungeonMgr.currentRoom.floor == 0)
            {
                GM.dungeonMgr.ExitDungeon();
            }
            else
            {
                GM.dungeonMgr.ChangeFloors(GM.dungeonMgr.currentRoom.stairs);
            }
            
            return;
        }

        GM.dungeonMgr.confirmButton.gameObject.SetActive(false);

        GM.dungeonMgr.successImage.gameObject.SetActive(false);
        GM.dungeonMgr.failImage.gameObject.SetActive(false);

        //Updating the display after the event
        GM.dungeonMgr.currentCell.UpdateDisplay(GM.dungeonMgr.currentDungeon.bossRevealed);

        float surpriseTimer = 0;
        float ambushTimer = 0;

        bool miniboss = false;
        bool boss = false;

        int dungeonSkipCounter = 0;

        // Failure maps to 0, Neutral to 1, and Success or any other result to 2. This index picks
        // from enemyStrength, so any choice with a fight consequence needs three strengths.
        int roomIndex = 0;
        switch (GM.dungeonMgr.currentEvent.eventResult)
        {
            case EventResult.Failure:
                roomIndex = 0;
                break;

            case EventResult.Neutral:
                roomIndex = 1;
                break;

            default:
                roomIndex = 2;
                break;
        }

        foreach (Consequences effect in selectedConsequences)
        {
            switch (effect)
            {
                case Consequences.advance:
                    GM.dungeonMgr.AdvanceRoom();

                
                    break;

                case Consequences.ambushed:
                    ambushTimer = selectedChoice.ambushTime;
                    break;
                case Consequences.boost:
                    
                    // A coin flip between a random positive status and a random buff. Both are
                    // only queued here and applied to the heroes after the loop.
                    if (CustomFunx.GetRandomNumber(0, 1) < 0.5)
                    {
                        StatusEffect newBoost = new StatusEffect(StatusEffects.randomPositive, 1);
                        heroStartEffects.Add(newBoost);

                    }
                    else
                    {
                        Buff newBuff = new Buff(GlobalModTypes.random, 0, 0, 1, EffectSource.Event, UpgradeDisplayType.xMultiplier);
                        newBuff.RandomBuff(GM, true, 1, true, true);
                        heroStartBuffs.Add(newBuff);
                    }

                    break;
                case Consequences.boss:
                    {
                        // Boss strength is not multiplied by CalcEnemyPower later on, unlike
                        // minibosses and ordinary enemies.
                        monsterAttackValue = selectedChoice.enemyStrength[roomIndex];
                        GM.adventureMgr.curMap.currentWaveBossOrMinibossID = GM.adventureMgr.curMap.data.GetRandomBossId();
                        boss = true;                      
                    }                    
                    break;
                
                case Consequences.buffHeroes:

                    // Each template buff is duplicated so the choice's stored buffs stay
                    // unchanged. For random buffs, the first flag passed to RandomBuff is true
                    // only when modAmount is above 1.
                    foreach (Buff mod in selectedChoice.heroBuffs)
                    {
                        Buff newBuff = mod.DuplicateBuff();

                        if (newBuff.buff == GlobalModTypes.random)
                        {
                            if (newBuff.modAmount > 1)
                            {
                                newBuff.RandomBuff(GM, true, 1, true, true);
                            }
                            else
                            {
                                newBuff.RandomBuff(GM, false, 1, true, true);
                            }
                        }

                        // The boolean passed to AddBuff is true here for heroes and false in the
                        // enemy branch below.
                        GM.player.AddBuff(newBuff, true, GM);
                    }


                    break;
                case Consequences.buffEnemies:
                    foreach (Buff mod in selectedChoice.enemyBuffs)
                    {
                        Buff newBuff = mod.DuplicateBuff();

                        if (newBuff.buff == GlobalModTypes.random)
                        {
                            if (newBuff.modAmount > 1)
                            {
                                newBuff.RandomBuff(GM, true, 1, true, true);
                            }
                            else
                            {
                                newBuff.RandomBuff(GM, false, 1, true, true);
                            }
                        }

                        GM.player.AddBuff(newBuff, false, GM);
                    }
                    break;
                case Consequences.cursedChestBattle:
                    monsterAttackValue = selectedChoice.enemyStrength[roomIndex];
                    miniboss = true;
                    // A nonzero skip counter sends the fight down the direct GM.combat path below
                    // instead of StartEvent.
                    dungeonSkipCounter = 1;
                    break;

                case Consequences.damage:

                    foreach (Hero target in selectedChoice.affectedHeroes)
                    {
                        // Each affected hero takes the dungeon's baseEnemyStats times damageValue.
                        // For example, 50 × 0.4 = 20.
                        target.TakeDamage(GM.dungeonMgr.dungeon.GetData().baseEnemyStats * selectedChoice.damageValue, 2, DamageSource.mapEvent, GM, null);
                    }

                    break;

                case Consequences.enemies:
                    monsterAttackValue = selectedChoice.enemyStrength[roomIndex];
                    break;

                case Consequences.halveAux:
                    // The halving stays on the choice object. It only affects consequences later
                    // in this list that read auxValue (repelEnemies, rest, revealMap, ticket), and
                    // any later use of the same choice.
                    selectedChoice.auxValue = selectedChoice.auxValue / 2;
                    break;

                case Consequences.miniboss:
                    monsterAttackValue = selectedChoice.enemyStrength[roomIndex];

                    // A positive eventData on the room fixes which miniboss appears; otherwise one
                    // is drawn at random from the dungeon data.
                    if (GM.dungeonMgr.currentRoom.eventData > 0)
                    {
                        GM.adventureMgr.curMap.currentWaveBossOrMinibossID = GM.dungeonMgr.currentRoom.eventData;
                    }
                    else
                    {
                        GM.adventureMgr.curMap.currentWaveBossOrMinibossID = GM.dungeonMgr.dungeon.GetData().GetRandomMinibossID();
                    }


                    miniboss = true;

                    break;

                case Consequences.quarterAux:
                    selectedChoice.auxValue = selectedChoice.auxValue / 4;
                    break;

                case Consequences.repelEnemies:

                    // Convert.ToInt16 rounds to the nearest whole number, with ties going to the
                    // even number, so an auxValue of 2.5 adds 2 moves.
                    GM.dungeonMgr.currentDungeon.randomBattleChaceReduxMovesLeft += System.Convert.ToInt16(selectedChoice.auxValue);
                    GM.dungeonMgr.UpdateRandomReductionBox();
                    GM.dungeonMgr.UpdateEnemyChance();
                    break;

                case Consequences.rest:

                    foreach (Hero target in selectedChoice.affectedHeroes)
                    {
                        // auxValue is cast to float and passed as the amount of time that passes
                        // for each affected hero.
                        target.TimePasses(GM, (float)selectedChoice.auxValue, 1);
                    }
                    
                    break;

                case Consequences.retreat:
                    // Switching off the after-combat message makes the end of this method clear
                    // the event objects.
                    selectedChoice.afterCombatMessage = false;
                    GM.dungeonMgr.RetreatToPreviousRoom();
                    break;

                case Consequences.revealMap:
                    GM.dungeonMgr.currentDungeon.RevealMap((int)selectedChoice.auxValue);

                    // The cover image is set to white before its fade starts.
                    GM.dungeonMgr.coverFade.FadingImage.color = Color.white;
                    GM.dungeonMgr.coverFade.StartFade(GM, true, FadeMode.none, 0, 1.5f);
                    break;

                case Consequences.shortcut:
                    GM.dungeonMgr.TakeShortcut();

                    break;

                case Consequences.spendResource:
                    // The sarcophagus cost itself was already set in ShowChoiceResults; this only
                    // stops the after-combat message.
                    if (GM.dungeonMgr.currentEvent.dungeonEventType == DungeonEventType.sarcophagus)
                    {
                        selectedChoice.afterCombatMessage = false;
                    }

                    break;

                case Consequences.statusHeroes:
                    foreach (StatusEffect effect2 in selectedChoice.heroStatusEffects)
                    {
                        // Hero effects are queued as they are. Enemy effects below are wrapped in
                        // new StatusEffect instances.
                        heroStartEffects.Add(effect2);
                    }

                    break;

                case Consequences.statusEnemies:
                    foreach (StatusEffect effect2 in selectedChoice.enemyStatusEffects)
                    {
                        enemyStartEffects.Add(new StatusEffect(effect2));
                    }

                    break;

                case Consequences.surprise:
                    surpriseTimer = selectedChoice.surpriseTime;

                    break;

                case Consequences.teleport:
                    // When Teleport returns false, only the description text changes.
                    if (GM.dungeonMgr.Teleport() == false)
                    {
                        GM.dungeonMgr.eventDesc.text = "That's weird... you're still in the same room.  Oh well.";
                    }
                    break;

                case Consequences.ticket:
                    // Convert.ToInt32 rounds auxValue to the nearest whole number before the
                    // tickets are granted.
                    GM.dungeonMgr.GainTickets(System.Convert.ToInt32(selectedChoice.auxValue));
                    break;

                case Consequences.weakenEnemies:
                    GM.dungeonMgr.currentDungeon.enemyStrengthReductions += 1;
                    break;

                default:
                    break;
            }
        }

        // Queued hero effects and buffs go to every affected hero, whether or not a fight follows.
        // Each hero gets its own duplicate of each buff.
        foreach(StatusEffect eff in heroStartEffects)
        {
            foreach (Hero hero in selectedChoice.affectedHeroes)
            {
                hero.ApplyStatusEffect(eff.statusEffect, eff.chanceToHave, eff.stacks, 0, GM);
            }            
        }

        foreach (Buff buff in heroStartBuffs)
        {
            foreach (Hero hero in selectedChoice.affectedHeroes)
            {
                hero.AddBuff(buff.DuplicateBuff(), GM);
            }
        }

        // Only cursedChestBattle sets the skip counter, and it also sets miniboss, so miniboss
        // wins over boss here. The strength goes to StartCombat without CalcEnemyPower, and the
        // flee button is disabled.
        if (dungeonSkipCounter > 0)
        {
            EventType newEventType = EventType.enemies;

            if (miniboss)
            {
                newEventType = EventType.miniboss;
            }
            else if (boss)
            {
                newEventType = EventType.boss;
            }

            GM.adventureMgr.activeEvent = new Event(dungeonSkipCounter, GM, GM.adventureMgr.curMap.data, newEventType);

            GM.combat.StartCombat(newEventType, GM.adventureMgr.roamer, monsterAttackValue, true);

            GM.adventureMgr.fleeButton.interactable = false;

            GM.adventureMgr.SetMapHeader();
        }
        else
        {

            // Minibosses and ordinary enemies are scaled by CalcEnemyPower. For example, a
            // strength of 1.5 with power 2 starts a fight at 3.
            if (monsterAttackValue > 0)
            {
                if (miniboss == true)
                {
                    GM.adventureMgr.StartEvent(EventType.miniboss, monsterAttackValue * GM.dungeonMgr.currentDungeon.CalcEnemyPower());
                }
                else if (boss == true)
                {
                    GM.adventureMgr.StartEvent(EventType.boss, monsterAttackValue);
                }
                else
                {
                    GM.adventureMgr.StartEvent(EventType.enemies, monsterAttackValue * GM.dungeonMgr.currentDungeon.CalcEnemyPower());
                }

                if (surpriseTimer > 0)
                {
                    // Each enemy's battle timer is multiplied by surpriseTimer, and its slot is
                    // marked delayed. For example, a timer of 4 with 0.5 becomes 2.
                    foreach (Enemy target in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        target.curBattleTimer = target.curBattleTimer * surpriseTimer;
                        target.GetBattleSlot(GM.exploreUI).Delayed(surpriseTimer);
                    }
                }

                if (ambushTimer > 0)
                {
                    foreach (Hero target in GM.adventureMgr.activeEvent.battle.battleHeroes)
                    {
                        target.curBattleTimer = target.curBattleTimer * ambushTimer;
                        target.GetBattleSlot(GM.exploreUI).Delayed(ambushTimer);
                    }
                }

                // Enemy effects and buffs are only applied inside this branch, so without a fight
                // they are dropped.
                foreach (StatusEffect eff in enemyStartEffects)
                {
                    foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        enemy.ApplyStatusEffect(eff.statusEffect, eff.chanceToHave, eff.stacks, 0, GM);
                    }
                }

                foreach (Buff buff in enemyStartBuffs)
                {
                    foreach (Enemy enemy in GM.adventureMgr.activeEvent.battle.battleEnemies)
                    {
                        enemy.AddBuff(buff.DuplicateBuff(), GM);
                    }
                }

            }
        }

        if (selectedChoice.afterCombatMessage == false)
        {
            GM.dungeonMgr.ClearEventObjects("");
        }

        GM.exploreUI.UpdateMiniHeroes();

        // When a fight was started, currentEvent is kept so ConcludeDungeonFight can still read it
        // afterwards.
        if (monsterAttackValue == 0)
        {
            GM.dungeonMgr.currentEvent = null;
        }

        GM.dungeonMgr.currentCell.UpdateDisplay(GM.dungeonMgr.currentDungeon.bossRevealed);
        GM.dungeonMgr.SetMovementButtons();
    }

    /// <summary>
    /// First fills the display slots, then grants the rewards. The item slot opens only for an item
    /// with id above 0. The resource slot shows the award in preference to the cost, and the cost
    /// is shown only when there is no award.
    /// </summary>
    public void GainEventLoot()
    {

        //Loot setup
        if (GM.dungeonMgr.currentEvent.itemAward != null)
        {
            if (GM.dungeonMgr.currentEvent.itemAward.id > 0)
            {
                GM.dungeonMgr.eventItemSlot2.gameObject.SetActive(true);
                GM.dungeonMgr.eventSlot2Label.text = "You Gain";
                GM.dungeonMgr.eventItemSlot2.AddItem(GM.dungeonMgr.currentEvent.itemAward, false);
            }
            else
            {
                GM.dungeonMgr.eventItemSlot2.gameObject.SetActive(false);
            }
        }
        else
        {
            GM.dungeonMgr.eventItemSlot2.gameObject.SetActive(false);
        }

        if (GM.dungeonMgr.currentEvent.resAward != null)
        {
            if (GM.dungeonMgr.currentEvent.resAward.amount > 0)
            {
                GM.dungeonMgr.eventCostSlot.gameObject.SetActive(false);
                GM.dungeonMgr.eventItemSlot1.gameObject.SetActive(true);
                GM.dungeonMgr.eventSlot1Label.text = "You Gain";
                GM.dungeonMgr.eventItemSlot1.AddResource(GM.dungeonMgr.currentEvent.resAward);
            }
            else
            {
                GM.dungeonMgr.eventItemSlot1.gameObject.SetActive(false);
                GM.dungeonMgr.eventCostSlot.gameObject.SetActive(false);
            }
        }
        else if (GM.dungeonMgr.currentEvent.resCost != null)
        {
            if (GM.dungeonMgr.currentEvent.resCost.amount > 0)
            {
                GM.dungeonMgr.eventItemSlot1.gameObject.SetActive(false);
                GM.dungeonMgr.eventCostSlot.gameObject.SetActive(true);
                GM.dungeonMgr.eventSlot1Label.text = "You Give";
                GM.dungeonMgr.eventCostSlot.AddResourceCost(GM.dungeonMgr.currentEvent.resCost);
            }
            else
            {
                GM.dungeonMgr.eventCostSlot.gameObject.SetActive(false);
                GM.dungeonMgr.eventItemSlot1.gameObject.SetActive(false);
            }
        }
        else
        {
            GM.dungeonMgr.eventItemSlot1.gameObject.SetActive(false);
            GM.dungeonMgr.eventCostSlot.gameObject.SetActive(false);
        }

        if (GM.dungeonMgr.currentEvent.itemAward != null && GM.dungeonMgr.currentEvent.itemAward.id > 0)
        {
            // The item and resource award are granted and the cost is spent regardless of which
            // slots were shown above. The resource award only needs to be non-null, with no check
            // on its amount.
            GM.inventoryMgr.GainItem(GM.dungeonMgr.currentEvent.itemAward, false, Feature.adventure, false);
        }

        if (GM.dungeonMgr.currentEvent.resAward != null)
        {
            GM.player.GainResource(GM.dungeonMgr.currentEvent.resAward.type, GM.dungeonMgr.currentEvent.resAward.amount, GM, false, true, false);
        }

        if (GM.dungeonMgr.currentEvent.resCost != null)
        {
            GM.player.SpendResource(GM.dungeonMgr.currentEvent.resCost.type, GM.dungeonMgr.currentEvent.resCost.amount);
        }

        // Clearing both awards stops a later call from granting them again. resCost is not cleared
        // here.
        GM.dungeonMgr.currentEvent.itemAward = null;
        GM.dungeonMgr.currentEvent.resAward = null;


        GM.dungeonMgr.afterCombatMessageActive = true;
    }

    /// <summary>
    /// Compares the choosing hero's effective stat to a randomized target and takes the square root
    /// of the ratio. For example, baseEnemyStats 100 with a roll of 2.0 gives a target of 200, and
    /// a stat of 50 gives √0.25 = 0.5. The roll changes on every call, so repeated calls for the
    /// same stat can differ.
    /// </summary>
    public double GetEventStatRatio(Stats stat)
    {
        double statRatio;

        double target = GM.dungeonMgr.dungeon.GetData().baseEnemyStats * CustomFunx.GetRandomNumber(1.8, 2.1);

        // Luck and mulletude checks use an easier target (×0.75), and toughness a harder one
        // (×1.1).
        if (stat == Stats.luck || stat == Stats.mulletude)
        {
            target = target * 0.75;
        }
        else if (stat == Stats.toughness)
        {
            target = target * (1.1);
        }

        statRatio = GM.dungeonMgr.currentEvent.choosingHero.GetEffectiveStat(stat, GM) / target;
        

        statRatio = System.Math.Sqrt(statRatio);

        return statRatio;

    }

    /// <summary>
    /// Swaps the choice buttons for the metrics box and refreshes the metrics.
    /// </summary>
    public void HideChoiceButtons()
    {
        GM.dungeonMgr.eventChoiceBox.gameObject.SetActive(false);
        GM.dungeonMgr.eventMetricsBox.gameObject.SetActive(true);

        GM.dungeonMgr.UpdateEventMetrics();
        
    }

    /// <summary>
    /// A pick by index calls ToggleAutomation(1) first when auto explore is on. The DungeonChoice
    /// overload below skips that step.
    /// </summary>
    public void MakeDungeonChoice(int choice)
    {
        if (GM.dungeonMgr.currentDungeon.autoExplore)
        {
            GM.dungeonMgr.ToggleAutomation(1);
        }

        selectedChoice = GM.dungeonMgr.currentEvent.choices[choice];

        SetChoiceColors(choice);

        StartEventTimer();

        GM.dungeonMgr.automationStatus = DungeonAutomationStatus.waitingForResult;

    }
    /// <summary>
    /// Takes the choice object directly, with no automation toggle.
    /// </summary>
    public void MakeDungeonChoice(DungeonChoice choice)
    {
        
        selectedChoice = choice;

        SetChoiceColors(choice);

        StartEventTimer();

        GM.dungeonMgr.automationStatus = DungeonAutomationStatus.waitingForResult;

    }

    /// <summary>
    /// A negative index re-enables all three buttons in white. Any other index locks all three and
    /// greys out every one except the chosen one. Exactly three buttons are assumed.
    /// </summary>
    public void SetChoiceColors(int choice)
    {
        if (choice < 0)
        {
            for (int i = 0; i < 3; i++)
            {
                GM.dungeonMgr.eventChoiceButton[i].interactable = true;
                GM.dungeonMgr.eventChoiceImage[i].color = Color.white;
                GM.dungeonMgr.eventChoiceText[i].color = Color.white;
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                GM.dungeonMgr.eventChoiceButton[i].interactable = false;

                if (i == choice)
                {
                    GM.dungeonMgr.eventChoiceImage[i].color = Color.white;
                    GM.dungeonMgr.eventChoiceText[i].color = Color.white;
                }
                else
                {
                    GM.dungeonMgr.eventChoiceImage[i].color = Color.gray;
                    GM.dungeonMgr.eventChoiceText[i].color = Color.gray;
                }

            }
        }

    }

    /// <summary>
    /// Locks all three buttons and finds the chosen one by comparing each entry of
    /// currentEvent.choices with ==.
    /// </summary>
    public void SetChoiceColors(DungeonChoice choice)
    {
        

        for (int i = 0; i < 3; i++)
        {
            GM.dungeonMgr.eventChoiceButton[i].interactable = false;

            if (GM.dungeonMgr.currentEvent.choices[i] == choice)
            {
                GM.dungeonMgr.eventChoiceImage[i].color = Color.white;
                GM.dungeonMgr.eventChoiceText[i].color = Color.white;
            }
            else
            {
                GM.dungeonMgr.eventChoiceImage[i].color = Color.gray;
                GM.dungeonMgr.eventChoiceText[i].color = Color.gray;
            }

        }

    }

    /// <summary>
    /// Makes two separate rolls. The first is against calcSuccessChance; only if it fails, a fresh
    /// roll is made against calcFailChance, and otherwise the result is neutral. With even rolls,
    /// success 0.6 and fail 0.5 give 60% success, 20% failure and 20% neutral.
    /// </summary>
    public void ShowChoiceResults()
    {
        GM.dungeonMgr.eventProgressBar.gameObject.SetActive(false);

        GM.dungeonMgr.currentDungeon.totalEvents = GM.dungeonMgr.currentDungeon.totalEvents + 1;

        if (CustomFunx.GetRandomNumber(0, 1) <= selectedChoice.calcSuccessChance)
        {
            GM.dungeonMgr.successImage.gameObject.SetActive(true);
            GM.dungeonMgr.currentDungeon.eventSuccesses = GM.dungeonMgr.currentDungeon.eventSuccesses + 1;
            GM.dungeonMgr.currentEvent.choosingHero.GainRelicCharge(RelicChargeMode.dungeonEventSuccess, 1, GM);

            GM.cheevMgr.CheckCheevProgress(1062, 1);

            GM.dungeonMgr.currentEvent.eventResult = EventResult.Success;
            selectedConsequences = selectedChoice.posConsequence;
            GM.dungeonMgr.eventDesc.text = CustomFunx.GetRandomItemInList<string>(selectedChoice.successResultDesc);

            if (GM.dungeonMgr.dungeon.mapType == MapType.dungeon)
            {
                GM.player.quester.ApplyQuestProgress(QuestType.dungeonEventSuccess, 1);
            }
            

            if (GM.dungeonMgr.currentEvent.dungeonEventType == DungeonEventType.cursedChest)
            {
                selectedChoice.afterCombatMessage = false;
            }

            // preserveEvent is indexed 0 for success, 1 for neutral and 2 for failure. A false
            // entry marks the room's event as triggered.
            if (selectedChoice.preserveEvent[0] == false)
            {
                GM.dungeonMgr.currentRoom.eventTriggered = 1;
            }
        }
        else if (CustomFunx.GetRandomNumber(0, 1) <= selectedChoice.calcFailChance)
        {
            

            GM.dungeonMgr.failImage.gameObject.SetActive(true);
            GM.dungeonMgr.currentDungeon.eventFailures = GM.dungeonMgr.currentDungeon.eventFailures + 1;
            GM.dungeonMgr.currentEvent.choosingHero.GainRelicCharge(RelicChargeMode.dungeonEventFail, 1, GM);

            GM.cheevMgr.CheckCheevProgress(1063, 1);

            if (GM.dungeonMgr.dungeon.mapType == MapType.dungeon)
            {
                GM.player.quester.ApplyQuestProgress(QuestType.dungeonEventFail,1);
            }

            GM.dungeonMgr.currentEvent.eventResult = EventResult.Failure;
            selectedConsequences = selectedChoice.negConsequence;
            GM.dungeonMgr.eventDesc.text = CustomFunx.GetRandomItemInList<string>(selectedChoice.failResultDesc);

            if (selectedChoice.preserveEvent[2] == false)
            {
                GM.dungeonMgr.currentRoom.eventTriggered = 1;
            }
        }
        else
        {
            GM.dungeonMgr.currentEvent.eventResult = EventResult.Neutral;
            GM.dungeonMgr.currentEvent.choosingHero.GainRelicCharge(RelicChargeMode.dungeonEventNeutral, 1, GM);
            selectedConsequences = selectedChoice.neutralConsequence;
            GM.dungeonMgr.eventDesc.text = CustomFunx.GetRandomItemInList<string>(selectedChoice.neutralResultDesc);

            

            if (selectedChoice.preserveEvent[1] == false)
            {
                GM.dungeonMgr.currentRoom.eventTriggered = 1;
            }
        }


        bool awardLoot = true;   
        
        // This pass works out awards and costs before GainEventLoot runs, in list order. For
        // example, a voidResource after bigTreasure removes the resource award that bigTreasure
        // just generated.
        foreach(Consequences conseq in selectedConsequences)
        {
            switch (conseq)
            {
                case Consequences.enemies:
                    GM.dungeonMgr.autoContinueTimer = 5;
                    break;

                case Consequences.bigTreasure:
                    // With auxValue 4, the resource roll spans 4/1.5 ≈ 2.67 up to 5, at a level of
                    // mapLevel × 1.25.
                    GM.dungeonMgr.currentEvent.GenerateResourceAward(GM.dungeonMgr.dungeon.mapLevel * 1.25, (selectedChoice.auxValue / 1.5), (selectedChoice.auxValue * 1.25), GM, false, false);
                    GM.dungeonMgr.currentEvent.GenerateEquipmentAward(GM.dungeonMgr.dungeon.mapLevel + 1, GM, false);
                    
                    break;

                case Consequences.smallTreasure:
                    GM.dungeonMgr.currentEvent.GenerateResourceAward(GM.dungeonMgr.dungeon.mapLevel, (selectedChoice.auxValue / 2), selectedChoice.auxValue, GM, false, false);
                    break;

                case Consequences.cursedChestBattle:
                    // The cursed chest's loot is held back until ConcludeDungeonFight, after the
                    // fight.
                    awardLoot = false;
                    break;

                case Consequences.voidCost:
                    GM.dungeonMgr.currentEvent.resCost = null;
                    break;

                case Consequences.voidItem:
                    GM.dungeonMgr.currentEvent.itemAward = null;
                    break;

                case Consequences.voidResource:
                    GM.dungeonMgr.currentEvent.resAward = null;
                    break;

                case Consequences.payToll:
                case Consequences.payCheaperToll:
                    // The cheaper toll multiplies the existing cost by auxValue. For example, 200
                    // × 0.5 = 100.
                    if (conseq == Consequences.payCheaperToll) GM.dungeonMgr.currentEvent.resCost.amount *= selectedChoice.auxValue;

                    // If the player can pay, the toll is spent right away. A resource trader just
                    // leaves. Any other vendor sets a fight strength of 1.2 to 1.5, which
                    // ExecuteEventChoice then starts.
                    if (GM.player.CanAffordResource(new Resource(GM.dungeonMgr.currentEvent.resCost.type, GM.dungeonMgr.currentEvent.resCost.amount)))
                    {
                        GM.player.SpendResource(GM.dungeonMgr.currentEvent.resCost.type, GM.dungeonMgr.currentEvent.resCost.amount);
                    }
                    else if (GM.dungeonMgr.currentEvent.dungeonEventType == DungeonEventType.resourceTrader)
                    {
                        GM.dungeonMgr.eventDesc.text = "You don't even have enough to make the trade.  The vendor stomps away in a huff and you hear him muttering under his breath that he hopes you get eaten by a slime";
                    }
                    else if (conseq == Consequences.payCheaperToll)
                    {
                        GM.dungeonMgr.eventDesc.text = "The vendor shrieks \"You talk me down and agree on a price you can't even pay?  The insolence!  The unmitigated gall!  Prepare to meet your doom!\"";
                        monsterAttackValue = CustomFunx.GetRandomNumber(1.2, 1.5);
                    }
                    else
                    {
                        GM.dungeonMgr.eventDesc.text = "The vendor shrieks \"You can't even afford this!  Are you trying to pull a fast one?  You will pay with your lives!  Guards!\"";
                        monsterAttackValue = CustomFunx.GetRandomNumber(1.2, 1.5);
                    }

                    // Clearing resCost in every branch stops GainEventLoot from showing or
                    // charging it a second time.
                    GM.dungeonMgr.currentEvent.resCost = null;
                    break;
                case Consequences.spendResource:

                    if (GM.dungeonMgr.currentEvent.dungeonEventType == DungeonEventType.sarcophagus)
                    {
                        // The cost is a random 5 to 100 × mapLevel mullets, capped at what the
                        // player holds. For example, on level 3 a roll of 250 with 120 owned costs
                        // 120.
                        Resource cost = new Resource(ResourceType.mullets, CustomFunx.GetRandomNumber(5, 100 * GM.dungeonMgr.dungeon.mapLevel));

                        if (cost.amount > GM.player.GetResource(ResourceType.mullets).amount)
                        {
                            cost.amount = GM.player.GetResource(ResourceType.mullets).amount;
                        }

                        GM.dungeonMgr.currentEvent.resCost = cost;
                    }

                    break;
                case Consequences.randomTreasure:

                    break;


                default:
                    break;
            }
        }

        if (awardLoot)
        {
            GainEventLoot();
        }

        // Whichever result was rolled, the confirm button comes back labelled Continue.
        GM.dungeonMgr.confirmButton.gameObject.SetActive(true);
        GM.dungeonMgr.confirmButton.GetComponentInChildren<TextMeshProUGUI>().text = "Continue";
    }

    /// <summary>
    /// A random map event hands off to the adventure manager, using a type drawn from the weighted
    /// pool at strength 1. A ticket room grants one ticket and clears the room's event type. Both
    /// of these return before the per-event lists are reset and before any DungeonEvent is created.
    /// </summary>
    public void StartDungeonEvent(DungeonEventType dungeonEventType)
    {

        if (dungeonEventType == DungeonEventType.randomMapEvent)
        {
            EventType newEventType = CustomFunx.GetRandomItemInList<EventType>(possibleEventTypes);

            GM.adventureMgr.StartEvent(newEventType, 1);

            GM.adventureMgr.SetWindowDisplay();

            GM.dungeonMgr.currentRoom.eventTriggered = 1;

            return;
        }

        GM.dungeonMgr.eventImage.gameObject.SetActive(true);


        if (dungeonEventType == DungeonEventType.ticket)
        {
            GM.dungeonMgr.eventImage.sprite = Resources.Load<Sprite>("Icons/Resources/ticket");
            GM.dungeonMgr.eventDesc.text = DungeonEvent.GetEventDescription(dungeonEventType);
            GM.dungeonMgr.currentRoom.eventType = DungeonEventType.none;
            GM.dungeonMgr.GainTickets(1);
            return;
        }

        // Fresh lists for each event stop queued effects and buffs from carrying over from a
        // previous event.
        selectedConsequences = new List<Consequences>();
        heroStartEffects = new List<StatusEffect>();
        enemyStartEffects = new List<StatusEffect>();
        heroStartBuffs = new List<Buff>();
        enemyStartBuffs = new List<Buff>();

        monsterAttackValue = 0;
        GM.dungeonMgr.currentEvent = new DungeonEvent(dungeonEventType, GM, GM.dungeonMgr.currentDungeon.autoExplore);

        GM.dungeonMgr.automationStatus = DungeonAutomationStatus.waitingForChoice;

        

        GM.dungeonMgr.heroImageBox.gameObject.SetActive(true);
        GM.dungeonMgr.heroImage.sprite = Resources.Load<Sprite>("Avatars/" + GM.dungeonMgr.currentEvent.choosingHero.avatar.ToString());

        if (dungeonEventType == DungeonEventType.finalBoss || dungeonEventType == DungeonEventType.miniBoss)
        {
            GM.dungeonMgr.eventImage.sprite = Resources.Load<Sprite>("Icons/Roamers/skull");
        }
        else
        {
            GM.dungeonMgr.eventImage.sprite = Resources.Load<Sprite>("Icons/MapEvents/" + dungeonEventType.ToString());
        }

        GM.dungeonMgr.eventDesc.text = GM.dungeonMgr.currentEvent.eventDescription;



        for (int i = 0; i < 3; i++)
        {
            // Each button gets a random description from its choice, an icon for the checked stat
            // and the stat modifier text.
            GM.dungeonMgr.eventChoiceText[i].text = CustomFunx.GetRandomItemInList<string>(GM.dungeonMgr.currentEvent.choices[i].choiceDesc);

            GM.dungeonMgr.eventChoiceImage[i].sprite = Resources.Load<Sprite>("Icons/Stats/" + GM.dungeonMgr.currentEvent.choices[i].statCheck.ToString());
            DisplayStatMod(i, GM.dungeonMgr.currentEvent.choices[i].statCheck);
        }

        GM.dungeonMgr.eventChoiceBox.gameObject.SetActive(true);
        GM.dungeonMgr.eventMetricsBox.gameObject.SetActive(false);

        SetChoiceColors(-1);

        int choiceIndex = 0;

        foreach (DungeonChoice choice in GM.dungeonMgr.currentEvent.choices)
        {
            
            // The fail chance picks the risk icon: below 0.25 is low, below 0.75 is medium,
            // anything else is high. For example, 0.5 shows medium.
            if (choice.trueFailChance < 0.25f)
            {
                GM.dungeonMgr.eventChoiceRiskImage[choiceIndex].sprite = lowRisk;
            }
            else if (choice.trueFailChance < 0.75f)
            {
                GM.dungeonMgr.eventChoiceRiskImage[choiceIndex].sprite = medRisk;
            }
            else
            {
                GM.dungeonMgr.eventChoiceRiskImage[choiceIndex].sprite = highRisk;
            }

            choiceIndex++;
        }

        switch (dungeonEventType)
        {            
            case DungeonEventType.equipmentVendor:
                GM.dungeonMgr.eventItemSlot2.gameObject.SetActive(true);
                GM.dungeonMgr.eventItemSlot2.AddItem(GM.dungeonMgr.currentEvent.itemAward, false);
                break;
            case DungeonEventType.resourceTrader:
                GM.dungeonMgr.eventItemSlot2.gameObject.SetActive(true);
                GM.dungeonMgr.eventItemSlot2.AddResource(GM.dungeonMgr.currentEvent.resAward);
                break;
            case DungeonEventType.bridgeCrossing:
                // The resource award generated here is dropped right away, leaving only the cost
                // for the cost slot below.
                GM.dungeonMgr.currentEvent.GenerateResourceAward(GM.adventureMgr.curMap.mapLevel, 1, 2, GM, true, false);
                GM.dungeonMgr.currentEvent.resAward = null;
                break;
            default:
                GM.dungeonMgr.eventCostSlot.gameObject.SetActive(false);
                GM.dungeonMgr.eventItemSlot1.gameObject.SetActive(false);
                GM.dungeonMgr.eventItemSlot2.gameObject.SetActive(false);
                break;
        }

        switch (dungeonEventType)
        {            
            // These three trade-style events show the cost slot with resCost under the label "You
            // Give".
            case DungeonEventType.bridgeCrossing:
            case DungeonEventType.equipmentVendor:
            case DungeonEventType.resourceTrader:
                GM.dungeonMgr.eventItemSlot1.gameObject.SetActive(false);
                GM.dungeonMgr.eventSlot1Label.text = "You Give";
                GM.dungeonMgr.eventCostSlot.gameObject.SetActive(true);
                GM.dungeonMgr.eventCostSlot.AddResourceCost(GM.dungeonMgr.currentEvent.resCost);
                break;
        }

        // Movement stays disabled until the event is resolved.
        GM.dungeonMgr.DisableMoveButtons();

        //Hints
        Hint hint = GM.player.GetHint(1000);
        // The hint is shown once, then marked complete.
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, -342, 234, "When an event is triggered, a hero is selected to decide what to do about it.  Their stats help determine the success or failure of your choice.", "Look\nHere", 36);
            hint.CompleteHint();
        }
    }

    /// <summary>
    /// Turns the stat ratio into a signed percentage. A ratio of 0.5 shows "-50%" in red, right
    /// aligned; 1.2 shows "+20%" in green, left aligned. The "n0" format rounds to a whole number.
    /// </summary>
    public void DisplayStatMod(int choice, Stats stat)
    {
        double statMod = GM.dungeonEventMgr.GetEventStatRatio(stat);
        string modText;

        if (statMod < 1)
        {
            modText = "-" + ((1 - statMod) * 100).ToString("n0") + "%";

            GM.dungeonMgr.choiceStatModText[choice].alignment = TextAlignmentOptions.Right;
            GM.dungeonMgr.choiceStatModText[choice].color = Color.red;
        }
        else
        {
            modText = "+" + ((statMod - 1) * 100).ToString("n0") + "%";

            GM.dungeonMgr.choiceStatModText[choice].alignment = TextAlignmentOptions.Left;
            GM.dungeonMgr.choiceStatModText[choice].color = Color.green;
        }

        GM.dungeonMgr.choiceStatModText[choice].text = modText;
    }

    // Debug method to reset dungeon cooldowns between playthroughs

    public void ClearDungeonCooldownTimers()
    {
        // Sets every dungeon's cooldown to zero, then confirms with a popup.
        foreach (Dungeon dungeon in GM.player.maps.dungeons)
        {
            dungeon.cooldown = 0;
        }

        GM.PopUpBox("Dungeon Timers Reset", "All dungeon timers have been reset to zero!", 1, Feature.adventure, "Icons/UI/exclamation", null);
    }

    /// <summary>
    /// Setting the remaining time to the maximum is what makes FixedUpdate start counting down
    /// toward ShowChoiceResults.
    /// </summary>
    public void StartEventTimer()
    {
        GM.dungeonMgr.eventProgressBar.gameObject.SetActive(true);
        GM.dungeonMgr.eventProgressBar.value = 1;
        eventDurationRemaining = eventDurationMax;
    }
}
