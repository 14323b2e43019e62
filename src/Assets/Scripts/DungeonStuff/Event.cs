/*
 * Models one adventure encounter from creation to payout. The level-based constructor settles the
 * type first: a random type becomes a concrete non-battle type, and enemy, miniboss and boss types
 * get a Battle. It then fills display text through SetEventDescription and computes a clamped
 * duration, which is counted down with DurationTowardsCompletion. When the event finishes,
 * CompleteEvent branches on the type to roll drops, experience, buffs, healing, stat gains or
 * progress on other activities. Rewards are queued in itemRewards and rewardResources through
 * AddItemToRewards and AddResourceToRewards, then paid out together with class experience and map
 * metrics at the end. The battle branch relies on DetermineBattleMulletDrop,
 * DetermineBattleOozeDrop and DetermineBossDrop, which use eventLevel to cap how far a drop can
 * climb in resource tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event class contains an actual specific event that heroes might encounter while adventuring.  There are many instances of these an area will spawn during a mapEvent tick.
/// </summary>

public class Event
{
    /// <summary>
    /// SetEventDescription fills the display fields from eventName through eventImage. Battle types
    /// get only eventName and eventDescription there, so their progressBarText, eventBG and
    /// eventImage keep whatever they already held, which is null on a new object.
    /// </summary>
    public string eventName;
    public EventType eventType;
    public string eventDescription;
    public string progressBarText;
    /// <summary>
    /// Set only by the level-based constructor, where it is clamped, and scaled for a few types
    /// inside SetEventDescription. The specific-battle and empty constructors leave it at zero.
    /// </summary>
    public float totalEventDuration;
    /// <summary>
    /// Starts equal to totalEventDuration and is reduced by DurationTowardsCompletion. Nothing in
    /// this class clamps it, so it can go below zero.
    /// </summary>
    public float eventDurationRemaining;
    /// <summary>
    /// Drives most reward formulas in CompleteEvent and the tier caps in the drop helpers. It is a
    /// double, so fractional levels pass straight into Math.Pow and the random ranges.
    /// </summary>
    public double eventLevel;
    public Sprite eventBG;
    public Sprite eventImage;
    /// <summary>
    /// Resources queued during CompleteEvent. AddResourceToRewards merges by ResourceType, so
    /// entries added through it are unique per type. The final loop of CompleteEvent overwrites
    /// each amount with the value GainResource returned.
    /// </summary>
    public List<Resource> rewardResources = new List<Resource>();
    /// <summary>
    /// Items queued during CompleteEvent. AddItemToRewards gives each piece of equipment its own
    /// entry and merges other items by id.
    /// </summary>
    public List<ItemReward> itemRewards = new List<ItemReward>();
    public bool rewardWindowActive = false;
    public float rewardWindowCountdown = 3f;
    /// <summary>
    /// Set only for enemies, miniboss and boss events and by the specific-battle constructor; every
    /// other type leaves it null. CompleteEvent and SetEventDescription read it only on their
    /// battle branches.
    /// </summary>
    public Battle battle;

    /// <summary>
    /// Order matters here. A random type is resolved first, and battle types get their Battle
    /// before SetEventDescription reads its flags and first enemy. The per-type duration
    /// multipliers in SetEventDescription run before the 10 to 90 clamp, so they cannot push past
    /// 90. Talent 5042 then divides the clamped value, and a floor of 3 is applied last.
    /// </summary>
    public Event(double eventLevel, EventType eventType, GameManager GM, double battleDifficultyBoost = 1)
    {
        this.eventLevel = eventLevel;
        this.eventType = eventType;
        // The base duration grows with level and shrinks with the square root of the party's
        // combined aptitude. Example: level 10 gives 10^0.82 ≈ 6.61, and aptitude 100 gives sqrt
        // 10 times 0.2 = 2. That makes 10 × 6.61 / 2 ≈ 33.0, and the ±5% roll puts it between
        // about 31.4 and 34.7.
        totalEventDuration = 10f * (float)Math.Pow(eventLevel, 0.82) / (float)(Math.Sqrt(GM.adventureMgr.adventureParty.GetCombinedStat(Stats.aptitude, false)) * 0.2f) * (float)CustomFunx.GetRandomNumber(0.95, 1.05);
        // GenerateRandomEvent is called with its defaults, so it can return neither a battle type
        // nor random. No Battle is built on this path, because the battle branch is the other arm
        // of this if.
        if (eventType == EventType.random)
        {
            this.eventType = GenerateRandomEvent(eventLevel);
        }
        else if (this.eventType == EventType.enemies || this.eventType == EventType.miniboss || this.eventType == EventType.boss)
        {
            // The battle-type test reads this.eventType, which equals the parameter here because
            // the random arm was not taken. The Battle must exist before SetEventDescription,
            // whose battle cases dereference battle and battleEnemies[0].
            battle = new Battle(eventType, eventLevel, GM.heroMgr.GetParty(Activities.adventure), GM, battleDifficultyBoost);
            // Preemptive strike is tested first, so if a Battle had both flags set, only the
            // surprise phrase would be posted.
            if (battle.preemptiveStrike)
            {
                GM.adventureMgr.ExploreMessage(RandGen.GetSurprisePhrase(GM.heroMgr.GetParty(Activities.adventure).RandomPartyHero()), null, 2f);
            }
            else if (battle.ambushed)
            {
                GM.adventureMgr.ExploreMessage(RandGen.GetAmbushPhrase(GM.heroMgr.GetParty(Activities.adventure).RandomPartyHero()), null, 2f);
            }
        }
        SetEventDescription(GM);
        // This clamp comes after SetEventDescription. With a base of 40, the 2.5x rogue AI
        // multiplier gives 100, which is capped here to 90.
        if (totalEventDuration > 90f) totalEventDuration = 90f;
        else if (totalEventDuration < 10) totalEventDuration = 10f;
        // The talent rollup over the adventure party divides the clamped duration: a rollup of 2
        // turns 40 into 20. The floor of 3 on the next line is applied afterwards, so the talent
        // can shorten the event but not take it below 3.
        totalEventDuration = totalEventDuration / (float)GM.player.TalentBonusRollUp(GM, GM.adventureMgr.adventureParty.heroes, 5042);
        if (totalEventDuration < 3) totalEventDuration = 3f;
        // The countdown starts full; DurationTowardsCompletion subtracts from this value.
        eventDurationRemaining = totalEventDuration;
    }
    /// <summary>
    /// Builds the fixed battle chosen by whichSpecificBattle on mapData. No level or duration is
    /// set, so eventLevel, totalEventDuration and eventDurationRemaining stay zero. The eventLevel
    /// of zero feeds the tier caps and the boss drop thresholds in CompleteEvent.
    /// </summary>
    public Event(int whichSpecificBattle, GameManager GM, MapData mapData, EventType eventType)
    {
        this.eventType = eventType;
        battle = new Battle(whichSpecificBattle, GM, GM.heroMgr.GetParty(Activities.adventure), mapData);
        SetEventDescription(GM);
    }
    /// <summary>
    /// Leaves every field at its default. The reward lists still exist because of their field
    /// initialisers, but battle stays null and the display fields are unset.
    /// </summary>
    public Event(){}

    /// <summary>
    /// Equipment is always stored as its own entry, since each piece is a distinct object. Other
    /// items merge by id: the passed quantity is added to every existing entry with that id, and
    /// the passed object is stored only when no entry matches. Example: adding 3 of an id already
    /// listed with 2 leaves a single entry of 5, and the added Item object is not kept.
    /// </summary>
    public void AddItemToRewards(Item itemToAdd, Feature fromWhatFeature, bool equipment = false)
    {
        if (equipment)
        {
            itemRewards.Add(new ItemReward(itemToAdd, fromWhatFeature));
        }
        else
        {
            bool itemFound = false;
            foreach (ItemReward itemReward in itemRewards)
            {
                if (itemReward.item.id == itemToAdd.id)
                {
                    itemFound = true;
                    itemReward.item.quantity = itemReward.item.quantity + itemToAdd.quantity;
                }
            }
            if (itemFound == false)
            {
                itemRewards.Add(new ItemReward(itemToAdd, fromWhatFeature));
            }
        }
    }
    /// <summary>
    /// A zero amount returns before searching, so no empty entry is created. The first entry of the
    /// same type absorbs the amount and the method returns; otherwise a new Resource is appended.
    /// Adding 10 mullets and then 5 mullets gives one mullets entry of 15. Negative amounts are not
    /// filtered, so one would lower an existing entry.
    /// </summary>
    public void AddResourceToRewards(ResourceType resType, double amount)
    {
        if (amount == 0) return;
        foreach (Resource item in rewardResources)
        {
            if (item.type == resType)
            {
                item.amount = item.amount + amount;
                return;
            }
        }
        Resource newRes = new Resource(resType, amount);
        rewardResources.Add(newRes);
    }
    /// <summary>
    /// Applies the outcome once the event's time is done. Each branch either grants effects at once
    /// (buffs, healing, stats, some resources through GainResource) or queues them in itemRewards
    /// and rewardResources. The queues are paid out only after the switch, so every branch must
    /// finish adding first. The returned rewardsMessage stays empty for battle, rogue AI, airship,
    /// rummage and tavern refresh events.
    /// </summary>
    public string CompleteEvent(GameManager GM)
    {
        double randomNumber;
        // partySize comes from the adventure party and divides the battle experience pool, while
        // the per-hero experience loop walks battle.battleHeroes. The class experience at the end
        // walks this party's heroes list.
        Party combatHeroes = GM.heroMgr.GetParty(Activities.adventure);
        int partySize = combatHeroes.GetPartySize();
        // aptSqrt holds the square root of the party's combined luck. lucky is a roll from 0 to
        // aptSqrt/1000, capped at 0.5. Combined luck of 10000 gives sqrt 100 and a roll in 0 to
        // 0.1; the cap is reachable only from combined luck 250000 upward. The teacher, treasure,
        // salvage, breakpots and consumable branches add lucky to their thresholds or ranges.
        double aptSqrt = Math.Sqrt(combatHeroes.GetCombinedStat(Stats.luck));
        double lucky = CustomFunx.GetRandomNumber(0, (aptSqrt / 1000));
        if (lucky > 0.5) lucky = 0.5;
        // Multiplier for most non-battle outcomes. Many branches take its square root, and one
        // takes its fourth root, so an eventBoost of 4 often acts as 2x or about 1.41x. Research,
        // healing, blessing, turd, teacher and skill cooldown outcomes scale with it linearly.
        double eventBoost = GM.GetGlobalModValue(GlobalModTypes.eventBoost, true);
        string rewardsMessage = "";
        string exploreMessage = "";
        // Default icon for the explore message. A branch that sets a message but no sprite, such
        // as a successful dungeon dive, shows this icon.
        string exploreMessageSprite = "Icons/UI/exclamation";
        // Becomes true only on the battle branch, and is passed to GainResource when
        // rewardResources are paid out at the end.
        bool expForEvent = false;

        switch (eventType)
        {
            //-------BATTLES-------
            case EventType.boss:
            case EventType.enemies:
            case EventType.miniboss:
                // Stays 1 unless intervention 8 is active, in which case its bonus multiplies the
                // equipment, item and material drop rates, the mullet and ooze bonuses and the
                // resource dupe amount. Battle experience does not use it.
                double globalDropModifier = 1;
                if (GM.player.interventions.IsActive(8))
                    globalDropModifier = GM.player.interventions.GetInterventionBonus(8, 0, GM);
                // Each of the three drop-rate modifiers is the product of GetDropChanceBonus for
                // its item type, party passive (3, 3) and the intervention factor. Example:
                // factors of 1.2, 1.1 and 1.0 give 1.32.
                double partyPassiveBonus = GM.adventureMgr.adventureParty.GetPassiveBonus(3, 3, null);
                //Equipment Drop Rates
                double globalEquipmentDropModifier = GM.adventureMgr.GetDropChanceBonus(ItemType.equipment, true, true) * partyPassiveBonus * globalDropModifier;
                //Items/Materials Drop Rates
                double globalItemDropModifier = GM.adventureMgr.GetDropChanceBonus(ItemType.item, false, true) * partyPassiveBonus * globalDropModifier;
                double globalMaterialDropModifier = GM.adventureMgr.GetDropChanceBonus(ItemType.material, false, true) * partyPassiveBonus * globalDropModifier;
                //Exp Rates
                expForEvent = true;
                double expDropFromEnemies = 0;

                // replayBoost stays 1 except on infinity maps, where the portal's enemy power
                // boost applies. That factor and milestoneWorldBoost, read from the current map's
                // explore milestones, both scale mullets, ooze and battle experience.
                double replayBoost = 1;
                double milestoneWorldBoost = GM.adventureMgr.curMap.GetData().GetMilestoneValue(ExploreMilestoneType.worldBoost, GM.adventureMgr.curMap.explore);
                // Starts as the number of battle enemies, fled ones included. The dungeon counter,
                // cheev 1510 and the player kill metric use this full count. The drop loop then
                // decrements it once per fled enemy, so the map material drops, the map kill
                // metric, the map item drops and the resource dupe use only real kills. With no
                // enemies, the whole reward block is skipped.
                int enemiesKilled = battle.battleEnemies.Count;
                if (enemiesKilled > 0)
                {
                    switch (GM.adventureMgr.curMap.mapType)
                    {
                        // On dungeon, tunnel and trial maps, a miniboss counts as 3 kills and a
                        // boss as 7, however many enemies the battle held. Ordinary battles add
                        // the raw enemy count.
                        case MapType.dungeon:
                        case MapType.tunnel:
                        case MapType.trial:
                            if (eventType == EventType.miniboss)
                                GM.dungeonMgr.enemiesKilled += 3;
                            else if (eventType == EventType.boss)
                                GM.dungeonMgr.enemiesKilled += 7;
                            else
                                GM.dungeonMgr.enemiesKilled += enemiesKilled;
                            break;
                        case MapType.infinity:
                            GM.cheevMgr.CheckCheevProgress(1510, enemiesKilled);
                            InfinityMap infPortal = GM.adventureMgr.curMap.ConvertToInfinityPortal();
                            replayBoost = infPortal.GetEnemyPowerBoost(GM);
                            break;
                        // On secret maps, the boss counts as dead only when it falls on the final
                        // wave. Any battle that ends with less than 1 wave effort left marks the
                        // current wave's miniboss dead.
                        case MapType.secret:
                            if (eventType == EventType.boss && GM.adventureMgr.curMap.currentWave == GM.adventureMgr.curMap.data.waves)
                                GM.adventureMgr.curMap.bossDead = true;
                            if (GM.adventureMgr.curMap.waveEffortLeft < 1)
                                GM.adventureMgr.curMap.currentWaveMinibossDead = true;
                            break;
                    }
                    // On every map type, a miniboss win with under 1 wave effort left also sets
                    // the current wave's miniboss flag.
                    if (eventType == EventType.miniboss && GM.adventureMgr.curMap.waveEffortLeft < 1)
                        GM.adventureMgr.curMap.currentWaveMinibossDead = true;

                    //---------PASSIVES/BUFFS
                    GM.player.metrics.UpdateMetric(MetricType.kills, enemiesKilled);
                    GM.cheevMgr.CheckCheevProgress(50, 0);
                    // Slimy and hairy passives add to a base of 1 across the battling heroes. Two
                    // hairy heroes with values 0.1 and 0.15 give 1.25; hairy scales mullets and
                    // slimy scales ooze.
                    double slimyPassive = 1;
                    double hairyPassive = 1;
                    foreach (Hero hero in battle.battleHeroes)
                    {
                        switch (hero.passiveAbility.passiveType)
                        {
                            case HeroPassiveType.slimy:
                                slimyPassive = slimyPassive + hero.passiveAbility.value;
                                break;
                            case HeroPassiveType.hairy:
                                hairyPassive = hairyPassive + hero.passiveAbility.value;
                                break;
                        }
                    }
                    // The combat mullet and combat reward multipliers are combined by adding them
                    // and subtracting 1. Values of 1.2 and 1.1 give 1.3, not 1.32. The hairy,
                    // replay, milestone, intervention and tower factors then multiply the result.
                    double globalMulletMods = ((GM.GetGlobalModValue(GlobalModTypes.combatMullets, true)) + (GM.GetGlobalModValue(GlobalModTypes.combatRewards, true)) - 1);
                    double mulletsBonus = globalMulletMods * hairyPassive * replayBoost * milestoneWorldBoost * globalDropModifier;
                    mulletsBonus *= GM.player.tower.resourceAdjust;
                    // Building 7's upgrade value sets the tier climb chance inside
                    // DetermineBattleOozeDrop. On the next line, building 1's upgrade value scales
                    // the ooze amount through combatOozeBonus.
                    double oozeBldgBonus = GM.player.fortress.GetBuilding(7).GetUpgradeAmount(4);
                    double combatOozeBonus = ((GM.GetGlobalModValue(GlobalModTypes.combatOoze, true)) + (GM.GetGlobalModValue(GlobalModTypes.combatRewards, false)) - 1) * GM.player.fortress.GetBuilding(1).GetUpgradeAmount(4) * slimyPassive * replayBoost * milestoneWorldBoost * globalDropModifier;
                    combatOozeBonus *= GM.player.tower.resourceAdjust;
                    List<Drop> enemyDrops = new List<Drop>();
                    // Turns the item dupe multiplier into a probability: 1 gives 0, 1.25 gives 0.2
                    // and 2 gives 0.5. Each non-equipment drop rolls against it once and gains one
                    // extra unit on success.
                    double matDupeChance = 1 - (1 / GM.GetGlobalModValue(GlobalModTypes.itemDupeChance, true));
                    int overkillNum = 0;
                    int fledNum = 0;
                    // Compounds by 1.1 for each overkilled enemy and is used only for the map-wide
                    // CalcMatDrops after the loop. Three overkills give 1.331 times the material
                    // modifier. Each enemy's own drop table still gets the unmodified material
                    // modifier.
                    double perEnemyMatModifier = globalMaterialDropModifier;
                    foreach (Enemy enemy in battle.battleEnemies)
                    {
                        // A fled enemy gives no experience, mullets, ooze or drops, and is removed
                        // from the running kill count.
                        if (enemy.status == CombatStatus.fled)
                        {
                            enemiesKilled--;
                            fledNum++;
                            continue;
                        }
                        // Each enemy's experience is jittered by up to 7.5 percent either way. Its
                        // mullets and ooze go straight into rewardResources through the helpers,
                        // one call each per enemy.
                        expDropFromEnemies = expDropFromEnemies + (enemy.expValue * CustomFunx.GetRandomNumber(0.925, 1.075));
                        DetermineBattleMulletDrop(enemy.mulletsValue, mulletsBonus);
                        DetermineBattleOozeDrop(enemy.baseStatValue, oozeBldgBonus, combatOozeBonus);
                        if (enemy.Overkilled())
                        {
                            perEnemyMatModifier = perEnemyMatModifier * 1.1;
                            overkillNum++;
                        }

                        //Drops for new system
                        List<Drop> equipDrops = new List<Drop>();
                        // Every surviving enemy contributes one map equipment roll plus its own
                        // drop table. Both lists are appended without merging; AddItemToRewards
                        // merges non-equipment by id later.
                        equipDrops = GM.adventureMgr.curMap.CalcEquipDrops(1, enemy.enemyType, globalEquipmentDropModifier);
                        foreach (Drop thisDrop in equipDrops)
                        {
                            enemyDrops.Add(thisDrop);
                        }
                        List<Drop> thisEnemyDrops = enemy.enemyData.dropTable.DeterminePerEnemyDrops(globalItemDropModifier, globalMaterialDropModifier, globalEquipmentDropModifier);
                        foreach (Drop thisDrop in thisEnemyDrops)
                        {
                            enemyDrops.Add(thisDrop);
                        }
                    }

                    // Map material drops use the real kill count and the overkill-compounded
                    // modifier. They are merged into the list with AddDropToDropList instead of
                    // being appended.
                    List<Drop> extraDrops = GM.adventureMgr.curMap.CalcMatDrops(enemiesKilled, GM, perEnemyMatModifier);
                    foreach (Drop thisDrop in extraDrops)
                    {
                        enemyDrops = CustomFunx.AddDropToDropList(enemyDrops, thisDrop);
                    }
                    if (overkillNum > 0)
                        GM.player.metrics.UpdateMetric(MetricType.overkills, overkillNum);
                    if (fledNum > 0)
                        GM.player.metrics.UpdateMetric(MetricType.enemiesFled, fledNum);

                    // The map's kill metric and the single-battle item drops from the map data
                    // both use the kill count after fled enemies were removed.
                    GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.kills, enemiesKilled);
                    //Drops for new new new system
                    List<Drop> mapBattleItemDrops = GM.adventureMgr.curMap.data.GetSingleBattleItemDrops(enemiesKilled, globalItemDropModifier);
                    foreach (Drop thisDrop in mapBattleItemDrops)
                    {
                        enemyDrops.Add(thisDrop);
                    }
                    // These totals are filled by the following loop and read by the relic charge
                    // calls in the hero loop, so the drop loop has to run first.
                    int totalEquips = 0;
                    int totalUsables = 0;
                    int totalMaterials = 0;
                    double equipQualityModifier = GM.GetGlobalModValue(GlobalModTypes.equipQuality, true);
                    foreach (Drop thisDrop in enemyDrops)
                    {
                        ItemData iD = new ItemData(thisDrop.itemID);
                        if (iD.type == ItemType.equipment)
                        {
                            // Equipment level is the map's effective level plus the extra levels
                            // from GetEquipmentLevelPlusUps, scaled by three rolls: 0.9 to 1, 1 to
                            // 1.1, and 1 to equipQuality. With map level 20, 2 extra levels and
                            // equipQuality 1, the level lands between 19.8 and 24.2.
                            double levelRoll = (CustomFunx.GetEquipmentLevelPlusUps(globalEquipmentDropModifier * 1.1) + GM.adventureMgr.curMap.GetEffectiveMapLevel()) * CustomFunx.GetRandomNumber(0.9, 1) * CustomFunx.GetRandomNumber(1, 1.1) * CustomFunx.GetRandomNumber(1, equipQualityModifier);
                            Equipment newEquip = new Equipment(iD.id, GM, Feature.adventure, levelRoll);
                            AddItemToRewards(newEquip, Feature.adventure, true);
                            totalEquips++;
                        }
                        else
                        {
                            // A non-equipment item keeps the quantity its drop carried, plus one
                            // on a successful dupe roll. Usables and all other types are tallied
                            // separately for relic charge.
                            Item newItem = new Item(iD.id, thisDrop.quantity);
                            if (matDupeChance >= CustomFunx.GetRandomNumber(0f, 1f))
                            {
                                newItem.quantity++;
                            }
                            AddItemToRewards(newItem, Feature.adventure);
                            if (newItem.GetData().type == ItemType.usable)
                                totalUsables = totalUsables + newItem.quantity;
                            else
                                totalMaterials = totalMaterials + newItem.quantity;
                        }
                    }

                    //Miniboss and boss drop
                    switch (eventType)
                    {
                        // A boss always adds one item chosen by DetermineBossDrop.
                        case EventType.boss:
                            int bossDrop = DetermineBossDrop();
                            AddItemToRewards(new Item(bossDrop, 1), Feature.adventure);
                            break;
                        case EventType.miniboss:
                            // On the level 1 overworld map, every miniboss win adds equipment 100.
                            // Independently, any miniboss has a 5 percent chance at a boss drop.
                            if (GM.adventureMgr.curMap.mapType == MapType.overworld && GM.adventureMgr.curMap.mapLevel == 1)
                            {
                                Equipment meetsAndGreetsBadge = new Equipment(100, GM, Feature.adventure, 1, 3);
                                AddItemToRewards(meetsAndGreetsBadge, Feature.adventure, true);
                            }
                            if (CustomFunx.GetRandomNumber(0, 1) < 0.05)
                            {
                                int bossDrop2 = DetermineBossDrop();
                                AddItemToRewards(new Item(bossDrop2, 1), Feature.adventure);
                            }
                            break;
                    }


                    // The two 5 percent experience bonuses stack by multiplication. A battle with
                    // no damage taken and a duration of 4 or less gives 1.1025 times.
                    if (battle.damageTaken == 0)
                        expDropFromEnemies = expDropFromEnemies * 1.05;
                    if (battle.duration <= 4)
                        expDropFromEnemies = expDropFromEnemies * 1.05;
                    double mapEnemyStats = GM.adventureMgr.curMap.data.baseEnemyStats;
                    expDropFromEnemies = expDropFromEnemies * replayBoost * milestoneWorldBoost;
                    if (GM.player.interventions.IsActive(4))
                    {
                        expDropFromEnemies = expDropFromEnemies * GM.player.interventions.GetInterventionBonus(4, 0, GM);
                    }
                    // Secret maps raise experience by the square root of the secret stat bonus and
                    // map enemy stats by the full bonus. The per-hero formula takes the fourth
                    // root of enemy stats, so a bonus of 4 gives 2x from the first part and about
                    // 1.41x from the second, about 2.83x in all.
                    if (GM.adventureMgr.curMap.mapType == MapType.secret)
                    {
                        expDropFromEnemies *= Math.Sqrt(GM.adventureMgr.secretEnemyStatBonus);
                        mapEnemyStats *= GM.adventureMgr.secretEnemyStatBonus;
                    }

                    double avgHeroLevel = combatHeroes.AverageRegularExpLevel();
                    double avgStatTotal = 0;
                    foreach (Hero hero in battle.battleHeroes)
                    {
                        // A hero's share is the pool divided by party size, times the square root
                        // of its level over the party average, times the fourth root of map enemy
                        // stats over its own average stats. With a pool of 1000, 4 heroes, average
                        // level and stats equal to the map's, the share is 250. A hero at four
                        // times the average level gets 500.
                        double finalExpDrop = ((expDropFromEnemies / partySize) * Math.Sqrt(hero.level / avgHeroLevel) * Math.Pow(mapEnemyStats / hero.GetAverageStats(), 0.25f));
                        // Dead heroes keep 20 percent of their share and stay dead; living heroes
                        // are reset to waiting for their turn. Action delay and combat buffs are
                        // cleared for every battling hero.
                        if (hero.status == CombatStatus.dead)
                            finalExpDrop *= 0.2;
                        else
                            hero.status = CombatStatus.waitingForTurn;
                        hero.actionDelay = 0;
                        finalExpDrop = hero.GainExp(finalExpDrop, GM);
                        // Adds up the experience value GainExp returns for each hero; that sum is
                        // recorded as the map's exp metric after the loop.
                        avgStatTotal = avgStatTotal + finalExpDrop;
                        hero.ClearCombatBuffs();
                        // Every battling hero receives relic charge for the battle's full
                        // equipment, usable and material counts, not a share of them.
                        hero.GainRelicCharge(RelicChargeMode.gainEquipment, totalEquips, GM);
                        hero.GainRelicCharge(RelicChargeMode.gainUsable, totalUsables, GM);
                        hero.GainRelicCharge(RelicChargeMode.gainMaterial, totalMaterials, GM);
                    }
                    GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.exp, avgStatTotal);
                    //Extras bonus stuff
                    //duplicate resources
                    if (CustomFunx.GetRandomNumber(0, 1) < GM.player.fortress.GetBuilding(4).GetUpgradeAmount(4, true))
                    {
                        // Building 4's upgrade value is used directly as the trigger probability.
                        // The amount is rolled between the kill count and eventLevel times the
                        // kill count: 5 kills at level 10 roll 5 to 50 before the drop modifier. A
                        // random basic resource is gained at once, and the amount GainResource
                        // returns is also listed in rewardResources.
                        double resourceDupeBonus = CustomFunx.GetRandomNumber(enemiesKilled, eventLevel * enemiesKilled);
                        resourceDupeBonus = resourceDupeBonus * globalDropModifier;
                        ResourceType thisTemp = CustomFunx.GetRandomBasicResourceType();
                        resourceDupeBonus = GM.player.GainResource(thisTemp, resourceDupeBonus, GM);
                        AddResourceToRewards(thisTemp, resourceDupeBonus);
                    }
                }
                break;

            // --------------  ACTIVITY BOOST
            case EventType.activityBoost:
                // Fortress is always a candidate, and each other feature joins only once unlocked,
                // so every candidate has an equal chance. A feature with nothing in progress ends
                // on a refusal message.
                List<Feature> listOfFeaturesBoost = new List<Feature>
                {
                    Feature.fortress
                };
                if (GM.player.GetFeature(Feature.blacksmith).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.blacksmith);
                }
                if (GM.player.GetFeature(Feature.artifacts).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.artifacts);
                }
                if (GM.player.GetFeature(Feature.expedition).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.expedition);
                }
                if (GM.player.GetFeature(Feature.research).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.research);
                }
                if (GM.player.GetFeature(Feature.blessings).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.blessings);
                }
                if (GM.player.GetFeature(Feature.dungeonDiving).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.dungeonDiving);
                }
                if (GM.player.GetFeature(Feature.library).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.library);
                }
                if (GM.player.GetFeature(Feature.garden).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.garden);
                }
                if (GM.player.GetFeature(Feature.dojo).unlocked == true)
                {
                    listOfFeaturesBoost.Add(Feature.dojo);
                }
                Feature whatFeatureTocheck = CustomFunx.GetRandomItemInList<Feature>(listOfFeaturesBoost);
                switch (whatFeatureTocheck)
                {
                    case Feature.fortress:
                        Building randomBuilding = GM.fortressMgr.GetRandomUpgradingBuilding();
                        if (randomBuilding != null)
                        {
                            // Removes 10 percent of the building's total build time times the
                            // square root of eventBoost; an eventBoost of 4 removes 20 percent. If
                            // that exceeds the time left, the remaining time is set to 10 instead
                            // of being reduced.
                            float bmSpeedUp = randomBuilding.buildTime * 0.1f * Mathf.Pow((float)eventBoost, 0.5f);
                            if (randomBuilding.buildTimeToGo < bmSpeedUp)
                            {
                                randomBuilding.buildTimeToGo = 10;
                            }
                            else
                            {
                                randomBuilding.buildTimeToGo = randomBuilding.buildTimeToGo - bmSpeedUp;
                            }
                            exploreMessageSprite = "Icons/Activities/build";
                            exploreMessage = "The rogue AI made instant progress on one of your building projects.  Maybe hire it as a foreman?";
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to help you with construction, but you are not building/upgrading a building right now. Why so lazy?";
                        }
                        break;
                    case Feature.blacksmith:
                        BlacksmithForge bmForge = GM.blacksmithMgr.GetRandomInProgressCraft();
                        if (bmForge != null)
                        {
                            // The cut here is 20 percent of the time still left, not of the total,
                            // times sqrt(eventBoost). The reset to 1 therefore triggers only when
                            // eventBoost exceeds 25. The time string is formatted before the
                            // adjustment, so the message shows the computed cut.
                            float bmSpeedUp = bmForge.forgeTimeLeft * 0.2f * Mathf.Pow((float)eventBoost, 0.5f);
                            string timeString = DisplayConversions.FormatTime_D_H_M_S(bmSpeedUp);
                            if (bmForge.forgeTimeLeft < bmSpeedUp)
                            {
                                bmForge.forgeTimeLeft = 1;
                            }
                            else
                            {
                                bmForge.forgeTimeLeft = bmForge.forgeTimeLeft - bmSpeedUp;
                            }
                            exploreMessageSprite = "Icons/UI/blacksmith/anvil";
                            exploreMessage = "The rogue AI instantly made 1 item " + timeString + "  closer to being finished!  How bout dah?";
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to advance progress on crafting an item, but you have none crafting currently.  Huge nopes over here!";
                        }
                        break;
                    case Feature.artifacts:
                        ArtifactCharger bmCharger = GM.player.artifactory.GetRandomChargingArtifact();
                        if (bmCharger != null)
                        {
                            // The artifact, dungeon dive, study, garden and dojo branches all use
                            // a flat 1800 scaled by sqrt(eventBoost), so an eventBoost of 4 gives
                            // 3600. The artifact amount is handed to Charge unchanged.
                            float bmSpeedUp = 1800 * Mathf.Pow((float)eventBoost, 0.5f);
                            string timeString = DisplayConversions.FormatTime_D_H_M_S(bmSpeedUp);
                            bmCharger.Charge(bmSpeedUp, GM);
                            exploreMessageSprite = "Icons/UI/artifacts/battery";
                            exploreMessage = "The rogue AI instantly gave 1 artifact " + timeString + "  worth of charge!  How bout dah?";
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to help you charge an artifact, but you have none charging currently.  Big whoops for you!";
                        }
                        break;
                    case Feature.expedition:
                        Expedition bmExped = GM.expeditionMgr.GetRandomExpedition();
                        if (bmExped != null)
                        {
                            // Removes 10 percent of the expedition's total distance times
                            // sqrt(eventBoost). If that covers the remaining distance, the
                            // remainder is set to 0.05 rather than reduced.
                            double bmSpeedUp = bmExped.distance * 0.1 * Math.Pow(eventBoost, 0.5);
                            if (bmExped.distanceRemaining < bmSpeedUp)
                            {
                                bmExped.distanceRemaining = 0.05;
                            }
                            else
                            {
                                bmExped.distanceRemaining = bmExped.distanceRemaining - bmSpeedUp;
                            }
                            exploreMessageSprite = "Icons/Expedition/cart";
                            exploreMessage = "The rogue AI teleported an expedition team closer to their destination!  Boo Freakin' Yeah!";
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to help you with an expedition, but you have none going currently.  Big whoops for you!";
                        }
                        break;
                    case Feature.research:
                        ResearchTeam bmResearchTeam = GM.researchMgr.GetRandomCurrentResearchTeam();
                        if (bmResearchTeam != null)
                        {
                            // Research scales with eventBoost linearly, unlike most branches here:
                            // 5 percent of the required effort times eventBoost, so an eventBoost
                            // of 4 removes 20 percent. If that exceeds the effort left, the
                            // remainder is set to 50.
                            double bmSpeedUp = bmResearchTeam.research.effortRequired * 0.05 * eventBoost;
                            if (bmResearchTeam.research.effortRequiredLeft < bmSpeedUp)
                            {
                                bmResearchTeam.research.effortRequiredLeft = 50;
                            }
                            else
                            {
                                bmResearchTeam.research.effortRequiredLeft = bmResearchTeam.research.effortRequiredLeft - bmSpeedUp;
                            }
                            exploreMessageSprite = "Icons/Resources/Research";
                            exploreMessage = "The rogue AI radically advanced one of your researches for free!  Baller!";
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to advance your research, but you are not doing any research.  What are you thinking?!";
                        }
                        break;
                    case Feature.blessings:
                        int activeBlessingsAmt = GM.player.blessings.activeBlessings.Count;
                        if (activeBlessingsAmt > 0)
                        {
                            // Picks one active blessing and adds 10 percent of its total duration
                            // times eventBoost. No cap is applied, so the remaining time can end
                            // up above the total.
                            Blessing bmBless = GM.player.blessings.activeBlessings[UnityEngine.Random.Range(0, activeBlessingsAmt)];
                            float bmSpeedUp = bmBless.totalDuration * 0.1f * (float)eventBoost;
                            bmBless.durationRemaining = bmBless.durationRemaining + bmSpeedUp;
                            exploreMessageSprite = "Icons/Activities/blessings";
                            exploreMessage = "The rogue AI somehow extended the duration of one of your blessings!  Amazificationary!";
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to extend a blessing, but you are not currently blessed.  What a lame-o!";
                        }
                        break;
                    case Feature.dungeonDiving:
                        // A successful dive speed-up sets a message but no sprite, so the default
                        // exclamation icon is shown with it.
                        DiveInstance diver = GM.player.dungeonDivers.GetRandomDive();
                        if (diver == null)
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The Rogue AI was going to speed along a dungeon dive, but you have no heroes currently diving!  " + RandGen.GetInsult();
                        }
                        else
                        {
                            diver.AdvanceProgress(1800 * Mathf.Pow((float)eventBoost, 0.5f), GM);
                            exploreMessage = "The Rogue AI sped " + diver.hero.name + "'s dive along a little bit!  Divelicious!";
                        }
                        break;
                    case Feature.library:
                        // The study target is a random party hero even if that hero has no current
                        // book; in that case only the refusal message results.
                        Hero bmStudyHero = combatHeroes.RandomPartyHero();
                        Book bmBook = bmStudyHero.GetCurrentBook(GM);
                        float studySpeedUp = 1800 * Mathf.Pow((float)eventBoost, 0.5f);
                        string studyTimeString = DisplayConversions.FormatTime_D_H_M_S(studySpeedUp);
                        if (bmBook != null)
                        {
                            bmBook.MakeStudyProgress(studySpeedUp, bmStudyHero, GM);
                            exploreMessageSprite = "Icons/UI/library/StudyBurstIcon";
                            exploreMessage = "The rogue AI somehow caused " + bmStudyHero.name + " to learn " + studyTimeString + "  worth of studying instantly!  So smart!";
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to give " + bmStudyHero.name + " a study burst, but they are not currently studying.  Why be dumb on purpose?";
                        }
                        break;
                    case Feature.garden:
                        List<GardenPlot> gardenPlots = new List<GardenPlot>();
                        // Only plots whose current activity is not none are candidates. On success
                        // one of them grows and no message is set, so the check after the switch
                        // posts nothing for this branch.
                        foreach (GardenPlot plot in GM.player.garden.gardenPlots)
                        {
                            if (plot.currentActivity != GardenPlotFunction.none)
                                gardenPlots.Add(plot);
                        }
                        if (gardenPlots.Count > 0)
                        {
                            gardenPlots[UnityEngine.Random.Range(0, gardenPlots.Count)].GrowOrEngineer(1800 * Mathf.Pow((float)eventBoost, 0.5f), GM);
                        }
                        else
                        {
                            exploreMessageSprite = "Icons/UI/nope";
                            exploreMessage = "The rogue AI was going to help your garden, but no garden plots are doing anything right now!  Why are you so bad?";
                        }
                        break;
                    case Feature.dojo:
                        // Picks a random training item and a random party hero, and applies
                        // training time to that hero's progress on the item. The sprite path is
                        // built from the item id.
                        TrainingItem randomTrainingItem = GM.player.dojo.GetRandomTrainingItem();
                        Hero randomHero = combatHeroes.RandomPartyHero();
                        randomHero.GetDojoProgress(randomTrainingItem.id).ApplyTrainingTime(1800 * Mathf.Pow((float)eventBoost, 0.5f));
                        exploreMessageSprite = "Icons/UI/Dojo/" + randomTrainingItem.id.ToString();
                        exploreMessage = "The rogue AI gave " + randomHero.name + " a bit of training progress on the Dojo task " + randomTrainingItem.GetData().name;
                        break;
                    // Reached only if the picked feature has no case above.
                    default:
                        exploreMessageSprite = "Icons/UI/nope";
                        exploreMessage = "The rogue AI changed its mind and decided to do nothing.  How rogue!";
                        break;
                }

                break;
            // --------------  AIRSHIP
            case EventType.airship:
                // A single roll picks the airship resource by cumulative thresholds: airship1 25%,
                // airship2 21%, airship3 17%, airship4 16%, airship6 13% and airship5 the last 8%.
                // Rarer results have lower minimums and level multipliers. At eventLevel 11,
                // airship1 rolls 6 to 24.75 and airship5 rolls 1 to 11, before eventBoost.
                ResourceType bmAirshipResType = ResourceType.airship1;
                randomNumber = CustomFunx.GetRandomNumber(0, 1.0f);
                double bmAirshipQnty;
                if (randomNumber < 0.25)
                { // 25%
                    bmAirshipQnty = CustomFunx.GetRandomNumber(6, eventLevel * 2.25f);
                }
                else if (randomNumber < 0.46)
                {
                    bmAirshipResType = ResourceType.airship2;
                    bmAirshipQnty = CustomFunx.GetRandomNumber(5, eventLevel * 2);
                }
                else if (randomNumber < 0.63)
                {
                    bmAirshipResType = ResourceType.airship3;
                    bmAirshipQnty = CustomFunx.GetRandomNumber(4, eventLevel * 1.75f);
                }
                else if (randomNumber < 0.79)
                {
                    bmAirshipResType = ResourceType.airship4;
                    bmAirshipQnty = CustomFunx.GetRandomNumber(3, eventLevel * 1.5f);
                }
                else if (randomNumber < 0.92)
                {
                    bmAirshipResType = ResourceType.airship6;
                    bmAirshipQnty = CustomFunx.GetRandomNumber(2, eventLevel * 1.25f);
                }
                else
                {//8%
                    bmAirshipResType = ResourceType.airship5;
                    bmAirshipQnty = CustomFunx.GetRandomNumber(1, eventLevel);
                }
                // The Resource object supplies the boosted amount and the display name for the
                // message. Only that amount is queued in rewardResources, to be paid at the end.
                Resource bmAirshipResource = new Resource(bmAirshipResType, bmAirshipQnty * eventBoost);
                AddResourceToRewards(bmAirshipResType, bmAirshipResource.amount);
                exploreMessage = combatHeroes.RandomHeroName() + " went to find a napping nook and found " + DisplayConversions.Display_KMBT(bmAirshipResource.amount) + " " + bmAirshipResource.DisplayName() + " in a corner!  Lucky!";
                exploreMessageSprite = "Icons/Resources/" + bmAirshipResType.ToString();
                break;

            case EventType.skillCooldowner:
                // The upper bound is eventLevel × 0.04 × eventBoost, and the actual value is
                // rolled from 0.03 up to that bound. At level 5 with no boost, the bound is 0.2,
                // so skills cool by 3 to 20 percent as the message reports.
                double skillCooldownAmount = eventLevel * 0.04 * eventBoost;
                skillCooldownAmount = CustomFunx.GetRandomNumber(0.03, skillCooldownAmount);

                foreach (Hero hero in combatHeroes.heroes)
                {
                    // Dead heroes are skipped, and every living party hero gets the same cooldown
                    // amount.
                    if (hero.status == CombatStatus.dead) continue;
                    hero.CooldownSkill((float)skillCooldownAmount, 0f);
                }
                exploreMessageSprite = "Icons/UI/skills";
                exploreMessage = "The strange device cooled down all heroes' skills by " + (skillCooldownAmount * 100).ToString("n0") + "%.  Too bad your heroes can't find something to cool down those nether itches, too.";
                rewardsMessage = exploreMessage;
                break;

            case EventType.blacksmith:
                // The tier roll's ceiling grows with level and luck but stops at 3.65. At level 10
                // with no luck the ceiling is 2, which covers salvage1 through salvage8. Each tier
                // band is 0.3 wide up to 1.5 and 0.2 wide after that, except the 0.6 band for
                // salvage13; salvage14 needs a roll of 3.5 or more.
                double salvageRollMax = 1 + lucky + (eventLevel / 10);
                if (salvageRollMax > 3.65) salvageRollMax = 3.65;
                randomNumber = CustomFunx.GetRandomNumber(0, salvageRollMax);



                // The amount is independent of the tier: a roll from 2 to 6 + lucky + level/3.3,
                // times sqrt(eventBoost). At level 10 with no luck or boost that is about 2 to
                // 9.03.
                double salvageAmount = CustomFunx.GetRandomNumber(2, 6 + lucky + (eventLevel / 3.3)) * Math.Pow(eventBoost, 0.5f);
                Resource salvageResource = new Resource(ResourceType.salvage2);
                salvageResource.amount = salvageAmount;
                if (randomNumber < 0.3f)
                {
                    salvageResource.type = ResourceType.salvage1;
                }
                else if (randomNumber < 0.6f)
                {
                    salvageResource.type = ResourceType.salvage2;
                }
                else if (randomNumber < 0.9f)
                {
                    salvageResource.type = ResourceType.salvage3;
                }
                else if (randomNumber < 1.2f)
                {
                    salvageResource.type = ResourceType.salvage4;
                }
                else if (randomNumber < 1.5f)
                {
                    salvageResource.type = ResourceType.salvage5;
                }
                else if (randomNumber < 1.7f)
                {
                    salvageResource.type = ResourceType.salvage6;
                }
                else if (randomNumber < 1.9f)
                {
                    salvageResource.type = ResourceType.salvage7;
                }
                else if (randomNumber < 2.1f)
                {
                    salvageResource.type = ResourceType.salvage8;
                }
                else if (randomNumber < 2.3f)
                {
                    salvageResource.type = ResourceType.salvage9;
                }
                else if (randomNumber < 2.5f)
                {
                    salvageResource.type = ResourceType.salvage10;
                }
                else if (randomNumber < 2.7f)
                {
                    salvageResource.type = ResourceType.salvage11;
                }
                else if (randomNumber < 2.9f)
                {
                    salvageResource.type = ResourceType.salvage12;
                }
                else if (randomNumber < 3.5f)
                {
                    salvageResource.type = ResourceType.salvage13;
                }
                else
                {
                    salvageResource.type = ResourceType.salvage14;
                }
                exploreMessageSprite = "Icons/Resources/" + salvageResource.type.ToString();
                exploreMessage = "No useful equipment was found, but you did scavenge " + salvageResource.amount.ToString("n0") + " " + salvageResource.DisplayName() + ".";
                rewardsMessage = exploreMessage;
                // Salvage goes to the map through AddToResourceRewards, not into rewardResources,
                // so the payout loop at the end of this method does not grant it.
                GM.adventureMgr.curMap.AddToResourceRewards(salvageResource);

                break;

            case EventType.boost:
                // The battle count is the ceiling of a roll from 0 to 2.25 × sqrt(eventBoost).
                // With eventBoost 1 it is normally 1 to 3; with eventBoost 4 it reaches up to 5.
                int buffuration = Convert.ToInt32(Math.Ceiling(CustomFunx.GetRandomNumber(0, 2.25f * Math.Pow(eventBoost, 0.5f))));
                Buff buff = new Buff(GlobalModTypes.random, 0, 0, buffuration);
                buff.RandomBuff(GM, true, eventBoost);
                GM.player.AddBuff(buff, true, GM);
                exploreMessage = "All Heroes: +" + buff.modAmount.ToString("n2") + "x " + CustomFunx.GetGlobalModDescription(buff.buff) + " for " + buff.battlesRemaining.ToString("F0") + " battle" + CustomFunx.PluralOrNot(buff.battlesRemaining);
                exploreMessageSprite = "Icons/UI/buff";
                rewardsMessage = exploreMessage;
                break;

            case EventType.breakpots:
                // Rounds a roll from 1 to sqrt(eventLevel × eventBoost + lucky) and grants it
                // immediately. At level 9 with no boost or luck, the roll spans 1 to 3.
                double portalKnowBonus = Math.Round(CustomFunx.GetRandomNumber(1, Math.Sqrt(eventLevel * eventBoost + lucky)));
                GM.player.GainResource(ResourceType.portalKnowledge, portalKnowBonus, GM);
                exploreMessageSprite = "Icons/Resources/portalKnowledge";
                exploreMessage = "+" + portalKnowBonus.ToString("n0") + " - You found some portal knowledge in one of the pots... Looks like vandalism pays!";
                rewardsMessage = "You found " + portalKnowBonus.ToString("n0") + " portal knowledge in those pots... Looks like vandalism pays!";
                break;
            case EventType.burialGround:
                // The material comes from levels eventLevel-2 to eventLevel with eventBoost. The
                // quantity uses Unity's integer Random.Range, which excludes its upper bound, so
                // level 9 yields 1 to 8.
                Item matDropItem = new Item(GM.inventoryMgr.GetRandomMaterial(eventLevel - 2, eventLevel, eventBoost).id, UnityEngine.Random.Range(1, (int)Math.Floor(eventLevel)));
                AddItemToRewards(matDropItem, Feature.adventure);
                exploreMessageSprite = "Icons/Items/Materials/" + matDropItem.id.ToString();
                exploreMessage = "You dug up " + matDropItem.quantity.ToString("n0") + " " + matDropItem.GetData().name + ".  It is gross work, but someone has to do it... or not.";
                rewardsMessage = exploreMessage;
                break;
            case EventType.consumables:
                // The quantity is the floor of a roll from 1 to (eventLevel/2) × sqrt(eventBoost)
                // + lucky, raised to at least 1. At level 8 with no boost or luck, that is 1 to 3,
                // and 4 only on the very top roll.
                ItemData randomConsumable = GM.inventoryMgr.GetRandomConsumable(eventLevel / 2, eventLevel / 5);
                int consumablesQnty = (int)Math.Floor(CustomFunx.GetRandomNumber(1, (eventLevel / 2) * Math.Pow(eventBoost, 0.5f) + lucky));
                if (consumablesQnty < 1) consumablesQnty = 1;
                Item extraConsumable = new Item(randomConsumable.id, consumablesQnty);
                AddItemToRewards(extraConsumable, Feature.adventure);
                exploreMessageSprite = "Icons/Items/Consumables/" + extraConsumable.id.ToString();
                exploreMessage = "A thorough search turned up " + extraConsumable.quantity.ToString("n0") + " " + randomConsumable.name + ".  Someone else must have cleaned out the best stuff earlier.";
                rewardsMessage = exploreMessage;
                break;
            case EventType.enemyDebuff:
                GlobalModTypes modTypeEnemyDebuff = CustomFunx.GetRandomModifier(GM.player, false, true, false);
                // Duration uses the fourth root of eventBoost. The multiplier is about 0.92 ×
                // 0.996^eventLevel with a 4 percent jitter, divided by sqrt(eventBoost). At level
                // 10 with no boost it is near 0.88; an eventBoost of 4 halves it to about 0.44.
                buffuration = Convert.ToInt32(Math.Ceiling(CustomFunx.GetRandomNumber(0, 2.25 * Math.Pow(eventBoost, 0.25))));
                double debuffAmount = (CustomFunx.GetRandomNumber(0.96, 1.04) * 0.92 * Math.Pow(0.996, eventLevel)) / Math.Pow(eventBoost, 0.5f);
                Buff enemyDebuff = new Buff(modTypeEnemyDebuff, debuffAmount, 0, buffuration);
                GM.player.AddBuff(enemyDebuff, false, GM);
                exploreMessageSprite = "Icons/Stats/" + modTypeEnemyDebuff.ToString();
                exploreMessage = debuffAmount.ToString("n2") + "x - " + "The wizardess enchanted you with an enemy " + modTypeEnemyDebuff.ToString() + " weakening aura for " + buffuration.ToString() + " battle" + CustomFunx.PluralOrNot(buffuration);
                rewardsMessage = "The wizardess enchanted you with an aura that weakens enemies' " + modTypeEnemyDebuff.ToString() + " for " + buffuration.ToString() + " battle" + CustomFunx.PluralOrNot(buffuration);
                break;
            case EventType.healer:
                bool anyUnhealedPeople = false;
                foreach (Hero hero in combatHeroes.heroes)
                {
                    if (hero.status == CombatStatus.dead) continue;
                    // Each living hero restores 5 percent times eventBoost of HP. Only heroes for
                    // whom RestoreHpPercent returns more than 0 are shown healing, and only they
                    // decide which message appears.
                    double healAmount = hero.RestoreHpPercent(0.05 * eventBoost);
                    if (healAmount > 0)
                    {
                        GM.exploreUI.HealCharacter(hero, healAmount);
                        anyUnhealedPeople = true;
                    }
                }
                if (!anyUnhealedPeople)
                {
                    exploreMessageSprite = "Icons/UI/nope";
                    exploreMessage = "No one needed healing so the nice lady stomped off muttering about ungrateful louts.";
                }
                else
                {
                    exploreMessageSprite = "Icons/UI/heart";
                    exploreMessage = "The nice lady healed some of your heroes! She couldn't heal the stench, though.";
                }
                rewardsMessage = exploreMessage;
                break;
            case EventType.rummage:
                // Granted directly with GainResource, so this outcome is not listed in
                // rewardResources and rewardsMessage stays empty.
                GM.player.GainResource(ResourceType.mullets5, 1, GM);
                exploreMessage = combatHeroes.RandomHeroName() + " rummaged through a house and found (stole) a platinum mullet!  Are you sure you're the good guys?";
                exploreMessageSprite = "Icons/Resources/PlatinumMullets";
                break;
            case EventType.tavernRefresh:
                // Refreshes the tavern's hire list at once. SetEventDescription also makes this
                // event last three times as long, within the constructor's clamp.
                GM.tavern.RefreshHeroesToHire(true);
                exploreMessageSprite = "Icons/Resources/Hero";
                exploreMessage = "King Barfy scared away the heroes at the tavern, but that made room for more to show up!";
                break;
            case EventType.teacher:
                Hero teachHero = combatHeroes.RandomPartyHero();
                double multiperLevel = CustomFunx.GetRandomNumber(0.9f, 1.1f);
                randomNumber = CustomFunx.GetRandomNumber(0, 1);
                Stats statGained = Stats.none;
                // lucky shifts the single roll upward through the bands. With lucky at 0 the odds
                // are 26 percent for nothing, then 29, 25, 16 and 4 percent for factors 0.005,
                // 0.0075, 0.01 and 0.015 per level. At level 10 with no boost, the top band grants
                // about 0.15, varied by 10 percent either way.
                if (randomNumber + lucky < 0.26)
                {
                    exploreMessage = teachHero.name + " was too distracted to learn the stuff!  What a waste!";
                }
                else if (randomNumber + lucky < 0.55)
                {
                    multiperLevel = eventLevel * 0.005 * multiperLevel * eventBoost;
                    statGained = teachHero.GainRandomStat(multiperLevel);
                    exploreMessage = teachHero.name + "'s " + statGained.ToString() + " +" + multiperLevel.ToString("F2") + "!  Weaksauce.  How lame.";
                }
                else if (randomNumber + lucky < 0.8)
                {
                    multiperLevel = eventLevel * 0.0075 * multiperLevel * eventBoost;
                    statGained = teachHero.GainRandomStat(multiperLevel);
                    exploreMessage = teachHero.name + "'s " + statGained.ToString() + " +" + multiperLevel.ToString("F2") + "!  Congrats, I guess?";
                }
                else if (randomNumber + lucky < 0.96)
                {
                    multiperLevel = eventLevel * 0.01 * multiperLevel * eventBoost;
                    statGained = teachHero.GainRandomStat(multiperLevel);
                    exploreMessage = teachHero.name + "'s " + statGained.ToString() + " +" + multiperLevel.ToString("F2") + "!  They are now 1% less pathetic!";
                }
                else //4%
                {
                    multiperLevel = eventLevel * 0.015 * multiperLevel * eventBoost;
                    statGained = teachHero.GainRandomStat(multiperLevel);
                    exploreMessage = teachHero.name + "'s " + statGained.ToString() + " +" + multiperLevel.ToString("F2") + "!  You should be proud-ish!";
                }
                // Modified stats are recomputed even when nothing was gained. On that path
                // statGained stays none, and that name also forms the sprite path.
                teachHero.UpdateModifiedStats(GM);

                exploreMessageSprite = "Icons/Stats/" + statGained.ToString();
                rewardsMessage = exploreMessage;
                break;
            case EventType.training:
                // Grants 500 units' worth of the current map's experience rate so far, times
                // sqrt(eventBoost). With 10000 exp over a total duration of 2000, that is 2500, so
                // the reward follows the run's own history.
                double expBonus = 500 / GM.adventureMgr.curMap.metrics.GetMetricValue(MetricType.durationTotal) * GM.adventureMgr.curMap.metrics.GetMetricValue(MetricType.exp) * Math.Pow(eventBoost, 0.5f);
                Hero trainingHero = combatHeroes.RandomPartyHero();
                trainingHero.GainExp(expBonus, GM);
                exploreMessage = trainingHero.name + " gained " + expBonus.ToString("n0") + " XP from the Spirit Yak!  WTF?";
                exploreMessageSprite = "Icons/UI/xp";
                rewardsMessage = exploreMessage;
                break;
            case EventType.treasure:
                randomNumber = CustomFunx.GetRandomNumber(0, 1);
                // lotsaluck is a second luck term from the square root of combined aptitude,
                // rolled like lucky but without the 0.5 cap. Both terms push the roll toward the
                // better bands.
                double lotsaluck = Math.Sqrt(combatHeroes.GetCombinedStat(Stats.aptitude)) / 1000f;
                lotsaluck = CustomFunx.GetRandomNumber(0, lotsaluck);
                ResourceType exploreResType = ResourceType.mullets;
                if (randomNumber + lucky + lotsaluck < 0.3)
                {
                    exploreMessage = combatHeroes.RandomHeroName() + " found a treasure chest, but it's just filled with the largest turd you've ever seen.  Quite impressive, actually.";
                    exploreResType = ResourceType.turds;
                    AddResourceToRewards(exploreResType, eventLevel * eventBoost);
                }
                else if (randomNumber + lucky + lotsaluck < 0.6)
                {
                    // The mullet amount is a roll from 2 to eventLevel² × (4 + both luck terms) ×
                    // eventBoost. At level 10 with no luck or boost, the top is 400.
                    double exploreTreasure3 = eventLevel * eventLevel * (4 + lucky + lotsaluck) * eventBoost;
                    double exploreMullH2 = CustomFunx.GetRandomNumber(2, exploreTreasure3);
                    AddResourceToRewards(ResourceType.mullets, exploreMullH2);
                    exploreMessage = combatHeroes.RandomHeroName() + " tripped and bonked their head on a mostly buried chest.  It had " + exploreMullH2.ToString("n0") + " mullets in it!  Happy day!";
                }
                else if (randomNumber + lucky + lotsaluck <= 0.9)
                {
                    // Both resource outcomes go through GainRandomResource at once, with base
                    // eventLevel × 4 or × 7, and bypass rewardResources. Only the turd and mullet
                    // outcomes are queued.
                    Resource tempRes = GM.player.GainRandomResource(GM, eventLevel * 4, eventBoost, lucky + lotsaluck);
                    exploreResType = tempRes.type;
                    exploreMessage = combatHeroes.RandomHeroName() + " went to take a dump and found " + tempRes.amount.ToString("n0") + " " + tempRes.DisplayName() + " just in pile behind a tree!  Swag!";
                }
                else //10% of it happening
                {
                    Resource tempRes = GM.player.GainRandomResource(GM, eventLevel * 7, eventBoost, lucky + lotsaluck);
                    exploreResType = tempRes.type;
                    exploreMessage = "A house-sized red dog buried " + tempRes.amount.ToString("n0") + " " + tempRes.DisplayName() + " and " + combatHeroes.RandomHeroName() + " stole it!  You jerk!";
                }
                exploreMessageSprite = "Icons/Resources/" + exploreResType.ToString();
                rewardsMessage = exploreMessage;
                break;
        }

        // Empty messages are not posted; this is why the successful garden branch stays silent.
        if (exploreMessage != "")
            GM.adventureMgr.ExploreMessage(exploreMessage, Resources.Load<Sprite>(exploreMessageSprite), 2);
        // Every hero in the party, dead ones included, gains class experience of the effective map
        // level to the power 0.3. Map level 32 gives about 2.83 per event.
        foreach (Hero hero in combatHeroes.heroes)
        {
            hero.currentClass.GainClassExp(Math.Pow(GM.adventureMgr.curMap.GetEffectiveMapLevel(), 0.3), hero, GM);
        }
        // Queued items and resources are paid out only here. Each resource amount is replaced with
        // what GainResource returned, and AddMapRewardStats then records those adjusted amounts
        // alongside the items.
        foreach (ItemReward entity in itemRewards)
        {
            GM.inventoryMgr.GainItem(entity.item, false, entity.fromWhere);
        }
        foreach (Resource resource in rewardResources)
        {
            resource.amount = GM.player.GainResource(resource, GM, expForEvent);
        }
        GM.adventureMgr.curMap.metrics.UpdateMetric(MetricType.events, 1);
        GM.adventureMgr.curMap.AddMapRewardStats(rewardResources, itemRewards);
        return rewardsMessage;
    }
    /// <summary>
    /// The base amount is a roll from -0.5 to the fourth root of the enemy's base stat value, times
    /// combatOozeBonus. With a stat value of 16, the roll spans -0.5 to 2. eventLevel caps the
    /// tier: 3 or less allows only tier 0, 17 or more allows up to tier 5.
    /// </summary>
    public void DetermineBattleOozeDrop(double statValue, double oozeBldgBonus, double combatOozeBonus)
    {
        double oozeAmount = CustomFunx.GetRandomNumber(-0.5, Math.Pow(statValue, 0.25f)) * combatOozeBonus;
        int oozeTier = 0;
        if (eventLevel <= 3) oozeTier = 0;
        else if (eventLevel <= 6) oozeTier = 1;
        else if (eventLevel <= 9) oozeTier = 2;
        else if (eventLevel <= 13) oozeTier = 3;
        else if (eventLevel <= 17) oozeTier = 4;
        else oozeTier = 5;

        ResourceType oozeType = ResourceType.ooze;

        // Each climb succeeds with chance 0.175 × oozeBldgBonus and divides the amount by 1.25.
        // Climbing stops at the first failure or at the tier cap. With a building value of 1,
        // reaching tier 2 takes two successes (about 3 percent) and leaves 0.64 of the amount.
        double oozeTierBonus = 0.175 * oozeBldgBonus;
        int gainedTier = 0;
        bool foundIt = false;
        while (foundIt != true)
        {
            if (gainedTier >= oozeTier)
                break;
            if (CustomFunx.GetRandomNumber(0, 1) < oozeTierBonus)
            {
                gainedTier++;
                oozeAmount = oozeAmount / 1.25f;
            }
            else
            {
                foundIt = true;
            }
        }
        // The cutoff is applied after the tier divisions, so a climb can drop an amount below 0.33
        // and cancel the drop. Anything from 0.33 up to 1 is raised to 1.
        if (oozeAmount < 0.33)
            return;
        if (oozeAmount < 1) oozeAmount = 1f;
        oozeType = CustomFunx.GetResourceTypeTier(ResourceBasicType.ooze, gainedTier);
        AddResourceToRewards(oozeType, oozeAmount);
    }
    /// <summary>
    /// The mullet value is jittered by up to 7.5 percent and multiplied by the combined bonus
    /// before any tier climb.
    /// </summary>
    public void DetermineBattleMulletDrop(double mulletValue, double combatMulletBonus)
    {
        mulletValue = mulletValue * combatMulletBonus * CustomFunx.GetRandomNumber(0.925, 1.075);
        ResourceType mulletResource = ResourceType.mullets;

        // eventLevel caps the tier at 0 up to level 5, 1 up to 12, 2 up to 20, and 3 above that.
        int mulletTier = 0;
        if (eventLevel <= 5) mulletTier = 0;
        else if (eventLevel <= 12) mulletTier = 1;
        else if (eventLevel <= 20) mulletTier = 2;
        else mulletTier = 3;

        int gainedTier = 0;
        bool foundIt = false;
        while (foundIt != true)
        {
            if (gainedTier >= mulletTier)
                break;
            // Each climb has a flat 20 percent chance and divides the value by 4. Tier 2, where
            // allowed, happens 4 percent of the time and turns 100 into 6.25. The floor of 1 after
            // the loop means every surviving enemy adds some mullets.
            if (CustomFunx.GetRandomNumber(0, 1) < 0.2)
            {
                gainedTier++;
                mulletValue = mulletValue / 4f;
            }
            else
                foundIt = true;
        }
        if (mulletValue < 1f) mulletValue = 1f;
        mulletResource = CustomFunx.GetResourceTypeTier(ResourceBasicType.mullets, gainedTier);
        AddResourceToRewards(mulletResource, mulletValue);
    }

    /// <summary>
    /// Thresholds are tested from the rarest id down, and the first match wins. The level term is
    /// 0.001 × eventLevel. At level 20 it is 0.02, so 10009 needs a roll below 0.0041, 10003 below
    /// 0.175 and 10001 below 0.555. 10000 takes the remaining 44.5 percent.
    /// </summary>
    public int DetermineBossDrop()
    {
        double bossRare = CustomFunx.GetRandomNumber(0, 1);
        double eventLevelModifier = 0.001 * eventLevel;
        if (bossRare < 0.0001 + (eventLevelModifier / 5)) return 10009;
        if (bossRare < 0.0005 + (eventLevelModifier / 4f)) return 10008;
        if (bossRare < 0.0015 + (eventLevelModifier / 3f)) return 10007;
        if (bossRare < 0.015 + (eventLevelModifier / 3f)) return 10006;
        if (bossRare < 0.035 + (eventLevelModifier / 2f)) return 10005;
        if (bossRare < 0.075 + (eventLevelModifier / 1.5f)) return 10004;
        if (bossRare < 0.155 + eventLevelModifier) return 10003;
        if (bossRare < 0.275 + eventLevelModifier * 1.5f) return 10002;
        if (bossRare < 0.515 + eventLevelModifier * 2f) return 10001;
        return 10000;
    }

    /// <summary>
    /// Subtracts without clamping, so the remaining time can become negative.
    /// </summary>
    public void DurationTowardsCompletion(float duration)
    {
        eventDurationRemaining = eventDurationRemaining - duration;
    }

    /// <summary>
    /// The eventLevel parameter hides the field of the same name. One roll serves both early exits:
    /// with monsters set, 0.1 or less returns enemies; with random set, 0.9 or more returns random.
    /// Otherwise the result is drawn from a list whose copy counts act as weights.
    /// </summary>
    public EventType GenerateRandomEvent(double eventLevel, bool random = false, bool monsters = false)
    {
        double eventTypeChance = CustomFunx.GetRandomNumber(0, 1);

        if (monsters == true)
        {
            if (eventTypeChance <= 0.1)
            {
                return EventType.enemies;
            }
        }
        if (random == true)
        {
            if (eventTypeChance >= 0.9)
            {
                return EventType.random;
            }
        }
        // Below level 2 the list holds 4 healer, 4 treasure and 2 teacher entries, so healer comes
        // up 40 percent of the time. By level 11 it holds 38 entries, or 39 with tavern refresh,
        // and healer falls to about 10.5 percent.
        List<EventType> randomEvents = new List<EventType>();
        for (int i = 0; i < 4; i++)
        {
            randomEvents.Add(EventType.healer);
            randomEvents.Add(EventType.treasure);
        }
        for (int i = 0; i < 2; i++)
            randomEvents.Add(EventType.teacher);


        if (eventLevel >= 2)
        {
            for (int i = 0; i < 2; i++)
            {
                randomEvents.Add(EventType.breakpots);
            }
        }
        if (eventLevel >= 3)
        {
            randomEvents.Add(EventType.boost);
        }
        if (eventLevel >= 4)
        {
            randomEvents.Add(EventType.skillCooldowner);
            randomEvents.Add(EventType.blacksmith);
            for (int i = 0; i < 3; i++)
                randomEvents.Add(EventType.boost);
        }
        if (eventLevel >= 5)
        {
            randomEvents.Add(EventType.enemyDebuff);
            randomEvents.Add(EventType.blacksmith);
            for (int i = 0; i < 3; i++)
                randomEvents.Add(EventType.skillCooldowner);
        }
        if (eventLevel >= 6)
        {
            randomEvents.Add(EventType.blacksmith);
            for (int i = 0; i < 3; i++)
                randomEvents.Add(EventType.enemyDebuff);
        }
        if (eventLevel >= 7)
        {
            for (int i = 0; i < 2; i++)
                randomEvents.Add(EventType.training);
            randomEvents.Add(EventType.consumables);
        }
        if (eventLevel >= 8)
        {
            randomEvents.Add(EventType.consumables);
            randomEvents.Add(EventType.activityBoost);
        }
        if (eventLevel >= 9)
        {
            randomEvents.Add(EventType.rummage);
            for (int i = 0; i < 2; i++)
                randomEvents.Add(EventType.burialGround);
        }

        // Tavern refresh joins only on a separate 33 percent roll each call, so even at level 10
        // and above it is a candidate only some of the time.
        if (eventLevel >= 10 && CustomFunx.GetRandomNumber(0, 1) < 0.33)
        {
            randomEvents.Add(EventType.tavernRefresh);
        }
        if (eventLevel >= 11)
        {
            for (int i = 0; i < 3; i++)
                randomEvents.Add(EventType.airship);
        }


        // Unity's integer Random.Range excludes its upper bound, so every index of the list can be
        // chosen and none past its end.
        int ranEventChoice = UnityEngine.Random.Range(0, randomEvents.Count);
        return randomEvents[ranEventChoice];
    }
    /// <summary>
    /// Sets display text and images per type, and applies the duration multipliers for the rogue
    /// AI, rummage and tavern refresh events. Battle cases read the Battle's flags and first enemy,
    /// so battle must already be built. A type without a case, such as random, changes nothing.
    /// </summary>
    public void SetEventDescription(GameManager GM)
    {
        switch (eventType)
        {
            case EventType.activityBoost:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/activityBoost");
                this.eventName = "Rogue AI Encounter!";
                this.progressBarText = "A rogue AI is altering reality...";
                this.eventDescription = "A digital entity is going to give one of your activities a little boost.";
                // This runs before the constructor's clamp, so a 2.5x result above 90 is cut back
                // to 90 afterwards.
                totalEventDuration *= 2.5f;
                break;
            case EventType.airship:
                this.eventImage = Resources.Load<Sprite>("Events/airship");
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventName = "Run Aground Airship";
                this.progressBarText = "Salvaging airship parts...";
                this.eventDescription = "You come across a downed airship that is no longer airworthy, but maybe you can find some parts!";
                break;
            case EventType.skillCooldowner:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/skillCooldowner");
                this.eventName = "Bizarre Machine!";
                this.progressBarText = "A strange device is cooling down your skills...";
                this.eventDescription = "You come across a strange device and its funky aura is cooling down your skills... awesome!";
                break;
            case EventType.blacksmith:
                this.eventBG = Resources.Load<Sprite>("Events/blacksmith");
                this.eventImage = null;
                this.eventName = "Vacant Blacksmithery";
                this.progressBarText = "Searching for something useful...";
                this.eventDescription = "You found an old blacksmithery.  Maybe something inside will be of use.";
                break;
            case EventType.boost:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/boost");
                this.eventName = "Snobbit Blessing Time!";
                this.progressBarText = "Receiving a buff...";
                this.eventDescription = "A short, mysterious lady offers you a demonic ring.  You decline, so she'll buff you instead.";
                break;
            case EventType.boss:
                this.eventName = "Bossy Boss Fight Time!";
                // Ambushed is tested before preemptive strike here, the reverse of the
                // constructor's message order.
                if (battle.ambushed == true)
                {
                    this.eventDescription = "You are ambushed by a particularly gnarly looking " + battle.battleEnemies[0].name + "!  This despite knowing that the boss would be in exactly this spot.  Idiot.";
                }
                else if (battle.preemptiveStrike == true)
                {
                    this.eventDescription = "You have taken a beefy looking " + battle.battleEnemies[0].name + " by surprise!";
                }
                else
                {
                    this.eventDescription = "A particularly burly looking " + battle.battleEnemies[0].name + " draws close!";
                }
                break;
            case EventType.breakpots:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/breakpots");
                this.eventName = RandGen.GetBreakPotsPhrase();
                this.progressBarText = "Busting up random pottery...";
                this.eventDescription = "You see some pots sitting around so you decide to smash them because pots";
                break;
            case EventType.burialGround:
                this.eventBG = Resources.Load<Sprite>("Events/burialGround");
                this.eventImage = null;
                this.eventName = "Monster Burial Ground";
                this.progressBarText = "Digging up monster parts...";
                this.eventDescription = "You find a sacred monster burial ground.  Time to start digging for some materials!";
                break;
            case EventType.consumables:
                this.eventBG = Resources.Load<Sprite>("Events/consumables");
                this.eventImage = null;
                this.eventName = "Absent Apothecary";
                this.progressBarText = "Looking for drugs...";
                this.eventDescription = "You found an abandoned apothecary.  Maybe they will be some drugs, er, potions inside!";
                break;
            case EventType.enemies:
                // The enemy count in these descriptions covers the whole battleEnemies list at
                // creation time.
                this.eventName = RandGen.GetBattlePhrase();
                if (battle.ambushed == true)
                {
                    this.eventDescription = "You are ambushed by " + battle.battleEnemies.Count.ToString() + " enemies!";
                }
                else if (battle.preemptiveStrike == true)
                {
                    this.eventDescription = "You have taken " + battle.battleEnemies.Count.ToString() + " enemies by surprise!";
                }
                else
                {
                    this.eventDescription = battle.battleEnemies.Count.ToString() + " enemies attack the party!";
                }
                break;
            case EventType.enemyDebuff:
                this.eventImage = Resources.Load<Sprite>("Events/enemyDebuff");
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventName = "Weird Wizardess!";
                this.progressBarText = "Receiving an aura to weaken enemies...";
                this.eventDescription = "A wizard lady offers to give you an aura that will weaken the enemies around you for a while!";
                break;
            case EventType.healer:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/Healer");
                this.eventName = "What's a Healer Doing Here?";
                this.progressBarText = "A stranger is healing you...";
                this.eventDescription = "You find a weird green lady who offers to heal you.  I hope you don't wake up broke and naked!";
                break;
            case EventType.miniboss:
                this.eventName = "Miniboss Attack! Oh Noes!";
                if (battle.ambushed == true)
                {
                    this.eventDescription = "You are ambushed by a particularly nasty " + battle.battleEnemies[0].name + "!";
                }
                else if (battle.preemptiveStrike == true)
                {
                    this.eventDescription = "You have taken a nasty looking " + battle.battleEnemies[0].name + " by surprise!";
                }
                else
                {
                    this.eventDescription = "A particularly nasty looking " + battle.battleEnemies[0].name + " draws close!";
                }
                break;
            case EventType.rummage:
                this.eventBG = Resources.Load<Sprite>("Events/rummage");
                this.eventImage = null;
                this.eventName = "Stealing Stuff!";
                this.progressBarText = "Rummaging through a stranger's house...";
                this.eventDescription = "You come across a house so you decide to go in and look through all the cupboards and drawers.";
                this.totalEventDuration = totalEventDuration * 1.5f;
                break;
            case EventType.tavernRefresh:
                this.eventBG = Resources.Load<Sprite>("Events/tavernrefresh");
                this.eventImage = null;
                this.eventName = "Barfy Barging In";
                this.progressBarText = "Unexpected visitor at the Tavern...";
                this.eventDescription = "King Barfy showed up and started to make a ruckus in the tavern";
                this.totalEventDuration = totalEventDuration * 3f;
                break;
            case EventType.teacher:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/teacher");
                this.eventName = RandGen.GetStrangeTeacherPhrase();
                this.progressBarText = "Learning the things...";
                this.eventDescription = "A strange teacher has appeared out of a portal and offered to teach stuff";
                break;
            case EventType.training:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/training");
                this.eventName = "Yakkedy Yak, Spirit Yak!";
                this.progressBarText = "Training with a spirit yak...";
                this.eventDescription = "You have run across the rare spirit yak who offers to train you.  Um, sure?";
                break;
            case EventType.treasure:
                this.eventBG = GM.combat.GetCombatBackground(GM.adventureMgr.curMap.data.terrainType);
                this.eventImage = Resources.Load<Sprite>("Events/treasure");
                this.eventName = RandGen.GetTreasureHuntPhrase();
                this.progressBarText = "Searching for hidden treasure...";
                this.eventDescription = "You see evidence of hidden treasure and try to find it.";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only posts a message with a random exclamation; duration, rewards and the battle are left
    /// untouched.
    /// </summary>
    public void SkipEvent(GameManager GM)
    {
        GM.adventureMgr.ExploreMessage("You skipped that event!  " + RandGen.GetExclamation(), Resources.Load<Sprite>("Icons/UI/nope"), 2);
    }
}
