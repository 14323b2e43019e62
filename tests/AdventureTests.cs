/*
 * Drives the game headless: each test builds a fresh game with NewGame, sets it up through manager
 * and UI calls, then advances game time with Program.Play and asserts on map, combat, dungeon,
 * quest and portal state. Explore, Veteran, PlayUntil and OpenPortal are shared setup steps, each
 * repeating a fixed sequence of player clicks or gains. Every test that plays ends by asserting
 * Engine.Exceptions is empty, so an exception recorded there while time ran fails the test even
 * when the other checks pass.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The adventure: choosing a map, exploring it, battles, interventions, roamers, dungeons and the portal room.
public class AdventureTests : GameTest
{
    /// <summary>
    /// Loads the world's maps into the map selection node, selects one by its MapType value cast to
    /// an index, then presses explore. This is the same order a player would click them in.
    /// </summary>
    static void Explore(GameManager GM, int world, MapType type = MapType.overworld)
    {
        GM.mapSelectionMgr.mapNode.LoadMaps(world);
        GM.mapSelectionMgr.mapNode.SelectMap((int)type);
        GM.adventureMgr.ExploreMapButtonClick();
    }

    // the starting hero after many battles' worth of experience
    static void Veteran(GameManager GM)
    {
        // Twenty gains of 50000 come to one million experience in total, given outside any battle.
        // Tests that must clear a world within a time cap then don't depend on early levelling.
        for (int i = 0; i < 20; i++)
            GM.player.heroes[0].GainExp(50000, GM);
    }

    // plays until the condition holds, at most maxSeconds of game time
    static void PlayUntil(GameManager GM, Func<bool> done, float maxSeconds)
    {
        // Plays in 10 s steps and checks the condition before each step, so it can run up to 10 s
        // past the moment the condition holds. It stops without failing at maxSeconds, which is
        // why callers assert the condition afterwards. With maxSeconds 100 it makes at most ten
        // Play calls.
        for (float t = 0; t < maxSeconds && !done(); t += 10f)
            Program.Play(GM, 10f);
    }

    [Fact]
    public void ChosenMapIsClearedWaveByWaveUntilCompleteThenResupplied()
    {
        GameManager GM = NewGame();
        Veteran(GM);
        Map world1 = GM.player.maps.GetMap(MapType.overworld, 1);
        // Auto-run is switched on before exploring; the resupply and re-exploration checks further
        // down rely on it.
        GM.mapSelectionMgr.ToggleAutoRunOverworld();

        Explore(GM, 1);
        Assert.Same(world1, GM.adventureMgr.curMap);
        // A cap of 1800 s means at most 180 Play calls of 10 s each.
        PlayUntil(GM, () => world1.IsComplete(), 1800f);

        // Complete here means the highest wave cleared equals the wave count in the world's data.
        Assert.Equal(world1.GetData().waves, world1.highestWaveCompleted);
        Assert.True(world1.explore >= 1);
        // the explore milestone opens the world's dungeon, the portal knowledge gained opens the next world
        Assert.True(GM.player.maps.GetMap(MapType.dungeon, 1).unlocked);
        Assert.True(GM.player.maps.GetMap(MapType.overworld, 2).unlocked);

        // auto-run: the heroes resupply (a clicked supply roamer speeds it up), then explore the world again
        Assert.True(GM.adventureMgr.resupplyActive);
        // The cast is needed only to read resupplyTimeLeft; it throws if the map from GetMap is
        // not an Overworld.
        Overworld run = (Overworld)world1;
        float left = run.resupplyTimeLeft;
        GM.adventureMgr.resupplyRoamer[0].ClickRoamer();
        // No time passes between reading the timer and the click, so the click alone must take at
        // least 3 s off; a larger cut also passes.
        Assert.True(run.resupplyTimeLeft <= left - 3f);
        PlayUntil(GM, () => !GM.adventureMgr.resupplyActive, 600f);
        Assert.Same(world1, GM.adventureMgr.curMap);
        // Once resupply ends, the run starts over from wave 1 of the same map.
        Assert.Equal(1, world1.currentWave);

        // a completed world can be made the default
        GM.mapSelectionMgr.mapNode.SetAsDefault();
        Assert.Equal(1, GM.player.maps.defaultOverworld);

        // offline, each completion of the world counts once toward a quest for world completions
        GM.marketplaceMgr.UnlockMarket();
        Quester quester = GM.player.quester;
        // ResetDailyQuests is called up to 50 times, until a quest of the world-completions type
        // is offered. First then throws if none turned up.
        for (int i = 0; i < 50 && !quester.dailyQuests.Any(q => q.type == QuestType.overworldCompletions); i++)
            quester.ResetDailyQuests(GM);
        Quest quest = quester.dailyQuests.First(q => q.type == QuestType.overworldCompletions);
        double progress = quest.currentProgress;
        double completions = world1.metrics.GetMetricValue(MetricType.completions);
        // 10800 s is three hours of offline time.
        GM.InstantOfflineProgress(10800f);
        Assert.True(world1.metrics.GetMetricValue(MetricType.completions) > completions);
        // The quest's progress rises by exactly the rise in the completions metric, one per
        // completion.
        Assert.Equal(world1.metrics.GetMetricValue(MetricType.completions) - completions, quest.currentProgress - progress);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LockedOrIncompleteMapsAreRefused()
    {
        GameManager GM = NewGame();
        MapNode node = GM.mapSelectionMgr.mapNode;
        // The maps are only loaded, with no explore, because this test inspects the node's buttons
        // alone.
        node.LoadMaps(1);

        // a locked dungeon can be looked at but not explored
        node.SelectMap((int)MapType.dungeon);
        Assert.False(GM.mapSelectionMgr.exploreButton.interactable);
        node.SelectMap((int)MapType.overworld);
        Assert.True(GM.mapSelectionMgr.exploreButton.interactable);

        // a world not yet completed can't be the default
        node.SetAsDefault();
        // A defaultOverworld of 0 means no world was set as the default.
        Assert.Equal(0, GM.player.maps.defaultOverworld);
        Assert.False(node.defaultButton.interactable);
    }

    [Fact]
    public void BattlesAreFoughtWonAndDropLoot()
    {
        GameManager GM = NewGame();
        Hero hero = GM.player.heroes[0];
        // The mullet count is read before any battle and serves as the baseline for the loot
        // check.
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;
        // potions put in the adventure bag, to be drunk in any battle below full health
        GM.inventoryMgr.GainItem(new Item(1000, 20), false, Feature.adventure);
        GM.ChangeTabs(GM.inventoryGroup);
        GM.inventoryUI.consumableSlots[0].ClickSlot();
        GM.ChangeTabs(GM.heroesGroup);
        GM.heroMgr.GetComponentsInChildren<HeroManagerSlot>(true).First(s => s.hero == hero).ShowMyDetails();
        // The slider is set before AdjustThreshold reads it under the "HP" key; calling them the
        // other way round would apply the old value.
        GM.heroMgr.HPThresholdSlider.value = 1f;
        GM.heroMgr.AdjustThreshold("HP");
        // The setting is toggled twice, so it ends where it started after passing through the
        // handler both times.
        GM.adventureMgr.ToggleAutoSetting("items");
        GM.adventureMgr.ToggleAutoSetting("items");

        Explore(GM, 1);
        // The test waits for 15 kills, at most 900 s.
        PlayUntil(GM, () => GM.player.metrics.GetMetricValue(MetricType.kills) >= 15, 900f);

        Assert.True(GM.player.metrics.GetMetricValue(MetricType.kills) >= 15);
        Assert.True(GM.adventureMgr.curMap.metrics.GetMetricValue(MetricType.kills) >= 15);
        Assert.True(hero.metrics.GetMetricValue(MetricType.damageDealt) > 0);
        Assert.True(hero.metrics.GetMetricValue(MetricType.damageTaken) > 0);
        // Either branch passes: experience still held, or a level gained.
        Assert.True(hero.exp > 0 || hero.level > 1);
        Assert.True(GM.player.GetResource(ResourceType.mullets).amount > mullets);
        // Loot of any of the three inventory kinds counts.
        Assert.True(GM.player.inv.materials.Count + GM.player.inv.equipment.Count + GM.player.inv.consumables.Count > 0);
        // the potions drunk show in the hero's stats
        double used = hero.metrics.GetMetricValue(MetricType.itemsUsed);
        Assert.True(used > 0);
        // With a single hero, the player-wide itemsUsed metric must equal the hero's own.
        Assert.Equal(used, GM.player.metrics.GetMetricValue(MetricType.itemsUsed));
        GM.ChangeTabs(GM.heroesGroup);
        GM.heroMgr.SwitchHeroDetailsPanel("customize");
        // "n0" gives no decimals and adds group separators, so this matches only if the stats text
        // uses the same format and culture.
        Assert.Contains(used.ToString("n0") + " items used", GM.heroMgr.heroDetailsStatsText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BattleWhoseOnlyHeroWentIdleIsConcluded()
    {
        GameManager GM = NewGame();
        Explore(GM, 1);
        // The test waits at most 100 s for a battle to begin.
        PlayUntil(GM, () => GM.combat.inCombat, 100f);
        Assert.True(GM.combat.inCombat);
        // Activities are unlocked so that the activity panel offers idle; First throws if no
        // active idle box exists.
        GM.player.Unlock(Unlocks.activities);
        GM.ChangeTabs(GM.heroesGroup);
        GM.heroMgr.heroPanel.GetComponentsInChildren<HeroManagerSlot>()[0].ShowMyDetails();
        GM.heroMgr.SwitchHeroDetailsPanel("activity");
        GM.heroMgr.activityBoxes.First(b => b.gameObject.activeSelf && b.activity.activity == Activities.idle).SelectActivity();
        // Choosing idle takes the hero out of the adventure party at once, while the battle is
        // still running.
        Assert.Empty(GM.adventureMgr.adventureParty.heroes);

        // the hero fights the battle out; its rewards are taken with the adventure party empty
        PlayUntil(GM, () => GM.adventureMgr.activeEvent == null, 100f);
        Assert.Null(GM.adventureMgr.activeEvent);
        Assert.Empty(Engine.Exceptions);
        // the next battle, with no hero in it, ends at once
        PlayUntil(GM, () => GM.adventureMgr.wipedOut, 100f);
        Assert.True(GM.adventureMgr.wipedOut);
        // Five more seconds are played so that anything thrown after the wipeout is recorded.
        Program.Play(GM, 5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InterventionCostsPointsHealsAndGoesOnCooldown()
    {
        GameManager GM = NewGame();
        // The Stat is fetched before levelling and read after many Play calls, so the checks use
        // its amountLeft and calculatedValue at that later time.
        Stat hp = GM.player.heroes[0].GetStat(Stats.maxHP);
        Veteran(GM);
        GM.mapSelectionMgr.ToggleAutoRunOverworld();
        Explore(GM, 1);
        // The test waits until the hero is hurt and out of combat, so a heal has something to
        // restore.
        PlayUntil(GM, () => hp.amountLeft < hp.calculatedValue && !GM.combat.inCombat, 600f);
        GM.combat.ShowInterventionWindow();
        // Slot 1 is found by its slot number, with inactive children included.
        InterventionSlot rescueSlot = GM.combat.interventionSlotBox.GetComponentsInChildren<InterventionSlot>(true).First(s => s.slot == 1);
        Assert.True(rescueSlot.button.interactable);

        // not enough intervention points: the button stays off
        rescueSlot.SelectIntervention();
        Assert.False(GM.combat.interveneButton.interactable);
        // After the points are filled, selecting again re-evaluates the button.
        GM.player.interventions.currentIP = GM.player.interventions.maxIP;
        rescueSlot.SelectIntervention();
        Assert.True(GM.combat.interveneButton.interactable);

        GM.combat.QueueIntervention();
        Intervention rescue = GM.player.interventions.GetIntervention(1);
        // At most 20 half-second steps, so 10 s of game time for the queued cast.
        for (int i = 0; i < 20 && rescue.cast == 0; i++)
            Program.Play(GM, 0.5f);

        Assert.Equal(1, rescue.cast);
        // The hero's HP must be back to full, compared to three decimal places.
        Assert.Equal(hp.calculatedValue, hp.amountLeft, 3);
        // The points must have dropped by about the cost, with 0.01 of slack for anything gained
        // during the steps. With max 10 and cost 5, for example, current must be below 5.01.
        Assert.True(GM.player.interventions.currentIP < GM.player.interventions.maxIP - rescue.GetData().cost + 0.01);
        Assert.True(rescue.cooldownTimer > 0);
        Assert.False(rescue.CanCast(GM));

        // on autocast it is cast again once ready, and counts as an intervention
        GM.combat.ShowInterventionWindow();
        rescueSlot.SelectIntervention();
        // Autocast is set on the slot just selected, then the points are refilled so it can fire
        // once the cooldown ends.
        GM.combat.SetAutocastIntervention();
        GM.player.interventions.currentIP = GM.player.interventions.maxIP;
        PlayUntil(GM, () => rescue.cast == 2, 2000f);
        // The count of two covers the manual cast and the autocast.
        Assert.Equal(2, GM.player.metrics.GetMetricValue(MetricType.interventions));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimedInterventionIsShownWhileActive()
    {
        GameManager GM = NewGame();
        // the 75 particle milestone unlocks the second intervention, which lasts a while
        GM.player.GainResource(ResourceType.particles, 75, GM);
        Intervention timed = GM.player.interventions.GetIntervention(2);
        Explore(GM, 1);
        GM.combat.ShowInterventionWindow();
        // The points are filled before selecting, so the queued cast can be afforded.
        GM.player.interventions.currentIP = GM.player.interventions.maxIP;
        GM.combat.interventionSlotBox.GetComponentsInChildren<InterventionSlot>(true).First(s => s.slot == 2).SelectIntervention();
        GM.combat.QueueIntervention();
        PlayUntil(GM, () => timed.cast > 0, 60f);
        // Ten more seconds are played so the active-intervention box is shown while the timer is
        // still running.
        Program.Play(GM, 10f);

        // The first Image in the box, inactive ones included, is taken; its GameObject name is the
        // key into the tooltip table.
        UnityEngine.UI.Image shown = GM.adventureMgr.activeInterventionBox.GetComponentsInChildren<UnityEngine.UI.Image>(true)[0];
        Assert.True(timed.activeTimer > 0);
        Assert.Contains("Time Left", GM.tooltipPopup.tooltips[shown.name]);
        // the AT pages' tooltips are their own
        GM.overviewMgr.ShowAtPage();
        Assert.Contains("Time Left", GM.tooltipPopup.tooltips[shown.name]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FormationIsChangedFromItsPanel()
    {
        GameManager GM = NewGame();
        Explore(GM, 1);
        GM.adventureMgr.SwapFormationPanel();
        // The button of the formation in use is disabled in the panel.
        Assert.False(GM.adventureMgr.formationButtons[GM.player.currentFormation].interactable);

        // Formation 7 is picked here.
        GM.adventureMgr.ChangeFormation(7);
        Assert.Equal(7, GM.player.currentFormation);
        // Right after a change, the formation toggle button is off; the assertion after five
        // seconds of play shows it coming back on.
        Assert.False(GM.adventureMgr.formationButton.interactable);
        GM.adventureMgr.SwapFormationPanel();
        Assert.False(GM.adventureMgr.formationButtons[7].interactable);
        // The old formation's button becomes clickable again.
        Assert.True(GM.adventureMgr.formationButtons[0].interactable);
        Program.Play(GM, 5f);
        Assert.True(GM.adventureMgr.formationButton.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClickedRoamerGivesItsReward()
    {
        GameManager GM = NewGame();
        Explore(GM, 1);
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;

        // The roamer is started and clicked with no play in between.
        GM.adventureMgr.roamer.StartRoamer(RoamerType.mullets);
        GM.adventureMgr.roamer.ClickRoamer();
        // The roamer hides at once; the reward is checked only after a second of play.
        Assert.False(GM.adventureMgr.roamer.gameObject.activeSelf);
        Program.Play(GM, 1f);

        Assert.True(GM.player.GetResource(ResourceType.mullets).amount > mullets);
        // Exactly one roamer is counted for this single click.
        Assert.Equal(1, GM.player.metrics.GetMetricValue(MetricType.roamers));

        // a summoning roamer, clicked before any skill has been cast, brings its helper into the fight
        GM.player.Unlock(Unlocks.combatHelpers);
        // Helpers are populated after the unlock so that the banner roamer has a helper to bring.
        GM.exploreUI.PopulateCombatHelpers();
        GM.adventureMgr.roamer.StartRoamer(RoamerType.banner);
        GM.adventureMgr.roamer.ClickRoamer();
        // Assert.Single fails unless exactly one Banner is among the helpers.
        Banner banner = Assert.Single(GM.player.combatHelpers.OfType<Banner>());
        // the raised banner inspires the heroes
        Assert.True(GM.player.GetGlobalHeroBuffValue(banner.bonusType) > 1);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GhostNinjasShortenTheWipeout()
    {
        GameManager GM = NewGame();
        // World 5 is unlocked directly for the unlevelled starting hero, and the test then waits
        // up to 600 s for a wipeout.
        GM.player.maps.GetMap(MapType.overworld, 5).Unlock(GM);
        Explore(GM, 5);
        PlayUntil(GM, () => GM.adventureMgr.wipedOut, 600f);

        // the ghosts fly by while the party is down: an angel takes 20 s off the wait
        GhostNinja angel = null;
        // At most 120 one-second steps, looking for a ghost whose mode string is "subtract".
        for (int i = 0; i < 120 && angel == null; i++)
        {
            Program.Play(GM, 1f);
            angel = GM.adventureMgr.ghostNinjaSpawner.GetComponentsInChildren<GhostNinja>().FirstOrDefault(g => g.mode == "subtract");
        }
        Assert.NotNull(angel);
        // The timer is read and the ghost clicked with no play between, so the difference must be
        // exactly 20 s to three decimals.
        float timer = GM.player.wipeoutTimer;
        angel.ClickMe();

        Assert.Equal(timer - 20f, GM.player.wipeoutTimer, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DungeonIsWalkedThroughDoorsToItsBoss()
    {
        GameManager GM = NewGame();
        Veteran(GM);
        GM.player.maps.GetMap(MapType.dungeon, 1).Unlock(GM);
        // The purchase is marked bought directly rather than bought through the shop.
        GM.player.GetPurchase(254).purchased = 1; // the Mulleteria's auto exit
        Explore(GM, 1, MapType.dungeon);
        DungeonMgr dungeon = GM.dungeonMgr;
        // The starting room is kept to show that the party actually moved.
        DungeonRoom start = dungeon.currentRoom;

        // through the doors, to unvisited rooms first, until a room holds an event with choices
        for (int i = 0; i < 20 && (dungeon.currentEvent == null || !dungeon.eventChoiceButton[0].interactable); i++)
        {
            // Moves are issued only outside combat; during a fight the loop just plays on.
            if (!GM.combat.inCombat)
                dungeon.MoveButtonPressed(new[] { 1, 2, 4, 8 }.Where(d => dungeon.currentRoom.HasDoor(d)).OrderBy(d => dungeon.currentDungeon.GetRoom(d).visited).First());
            Program.Play(GM, 5f);
        }
        Assert.NotSame(start, dungeon.currentRoom);
        // The cell is captured before the big map is opened and closed, to show that doing so
        // doesn't change the current cell.
        DungeonMapCell cell = dungeon.currentRoom.dungeonMapCell;
        dungeon.ShowBigMapWindow();
        dungeon.HideBigMapWindow();
        GM.dungeonEventMgr.MakeDungeonChoice(0);
        PlayUntil(GM, () => dungeon.currentDungeon.totalEvents > 0, 60f);
        // Exactly one event is counted after choosing option 0.
        Assert.Equal(1, dungeon.currentDungeon.totalEvents);

        // the event's outcome is drawn on the room's cell of the map, the big map looked at or not
        Assert.Same(cell, dungeon.currentCell);

        // a rest bought with tickets closes the ticket box while the heroes sleep
        dungeon.GainTickets(dungeon.GetTicketCost(6));
        dungeon.ShowTicketBox();
        // An x scale of 1 means the box is open, and 0 means it is closed.
        Assert.Equal(1f, dungeon.spendTicektBox.localScale.x);
        dungeon.PurchaseTicketItem(6);
        Assert.Equal(0f, dungeon.spendTicektBox.localScale.x);

        // the automation explores the rest, fights the boss and leaves (no default world: to the map selection)
        dungeon.ToggleAutomation(1);
        dungeon.ToggleAutomation(0);
        PlayUntil(GM, () => dungeon.currentDungeon == null, 1800f);
        Assert.True(dungeon.dungeon.bossDead);
        Assert.Equal(1, dungeon.dungeon.metrics.GetMetricValue(MetricType.completions));
        Assert.Equal(0, GM.player.fortress.GetBuilding(15).level);
        // With no default world set, no map stays current and no resupply starts.
        Assert.Null(GM.adventureMgr.curMap);
        Assert.False(GM.adventureMgr.resupplyActive);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SpaceHeldOnTheStairsTakesThemOnce()
    {
        GameManager GM = NewGame();
        Veteran(GM);
        GM.player.maps.GetMap(MapType.dungeon, 1).Unlock(GM);
        Explore(GM, 1, MapType.dungeon);
        DungeonMgr dungeon = GM.dungeonMgr;

        // the automation walks to the stairs down, where it is stopped
        dungeon.ToggleAutomation(1);
        // Steps of a quarter second, up to 7200 of them, until the party stands on a room with
        // stairs value 1 and the confirm button shows.
        for (float t = 0; t < 1800f && !(dungeon.currentRoom.stairs == 1 && dungeon.confirmButton.IsActive()); t += 0.25f)
            Program.Play(GM, 0.25f);
        // The second toggle turns the automation off, so only the key can move the party.
        dungeon.ToggleAutomation(1);
        Assert.Equal(0, dungeon.currentDungeon.cur_floor);
        Assert.True(dungeon.confirmButton.IsActive());

        // space held for a few frames takes the stairs down, and not back up again
        UnityEngine.InputSystem.Keyboard.current.spaceKey.isPressed = true;
        Program.Play(GM, 0.1f);
        UnityEngine.InputSystem.Keyboard.current.spaceKey.isPressed = false;
        // The floor goes from 0 to exactly 1: taken once, neither repeated nor undone.
        Assert.Equal(1, dungeon.currentDungeon.cur_floor);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DungeonRunOffersTheMapEventsOfItsLevel()
    {
        GameManager GM = NewGame();
        // Both dungeons are unlocked; the third is explored first.
        GM.player.maps.GetMap(MapType.dungeon, 3).Unlock(GM);
        GM.player.maps.GetMap(MapType.dungeon, 1).Unlock(GM);
        Explore(GM, 3, MapType.dungeon);
        Assert.Contains(EventType.consumables, GM.dungeonEventMgr.possibleEventTypes);

        // left by the stairs it was entered by, then the first dungeon: none of the third's events
        GM.dungeonEventMgr.ExecuteEventChoice();
        Assert.Null(GM.adventureMgr.curMap);
        Explore(GM, 1, MapType.dungeon);
        // The first dungeon offers exactly ten event types.
        Assert.Equal(10, GM.dungeonEventMgr.possibleEventTypes.Count);
        Assert.DoesNotContain(EventType.consumables, GM.dungeonEventMgr.possibleEventTypes);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MapEventsGiveTheirRewards()
    {
        GameManager GM = NewGame();
        // The dojo is initialized so that its training items and the hero's progress on them
        // exist.
        GM.dojoMgr.InitializeDojo();
        DojoProgress progress = GM.player.heroes[0].GetDojoProgress(GM.player.dojo.trainingItems[0].id);
        GM.player.maps.GetMap(MapType.dungeon, 1).Unlock(GM);
        Explore(GM, 1, MapType.dungeon);

        // the rogue AI boosts the fortress or the dojo, where it trains a hero of the party
        for (int i = 0; i < 10 && progress.effortToNextLevelLeft[0] == progress.effortToNextLevel[0]; i++)
        {
            GM.adventureMgr.StartEvent(EventType.activityBoost);
            PlayUntil(GM, () => GM.adventureMgr.activeEvent == null, 300f);
        }
        // A level above 0 also passes, covering a level-up that refilled the remaining effort.
        Assert.True(progress.effortToNextLevelLeft[0] < progress.effortToNextLevel[0] || progress.level[0] > 0);

        // with two blessings offered for, the rogue AI extends the second one too
        GM.player.GetPurchase(190).purchased = 1;
        GM.player.blessings.UnlockBlessings(GM);
        GM.ChangeTabs(GM.blessingsGroup);
        // The first two slots, inactive ones included, are each paid exactly their cost, an item
        // or a resource, then confirmed.
        foreach (OfferingSlot slot in GM.blessingMgr.offeringSlotContainer.GetComponentsInChildren<OfferingSlot>(true).Take(2))
        {
            Blessing offering = slot.offering;
            if (offering.itemCost != null)
                GM.inventoryMgr.GainItem(new Item(offering.itemCost.id, offering.itemCost.quantity), false, Feature.none);
            else
                GM.player.GainResource(offering.resCost.type, offering.resCost.amount, GM);
            slot.ConfirmOferring();
            GM.blessingMgr.ConfirmAction();
        }
        Assert.Equal(2, GM.player.blessings.activeBlessings.Count);
        Blessing first = GM.player.blessings.activeBlessings[0];
        Blessing last = GM.player.blessings.activeBlessings[1];
        // The current gap between the two blessings' remaining time is the baseline; the boosts
        // must widen it by more than 1 s.
        float lead = last.durationRemaining - first.durationRemaining;
        for (int i = 0; i < 20 && last.durationRemaining - first.durationRemaining <= lead + 1f; i++)
        {
            GM.adventureMgr.StartEvent(EventType.activityBoost);
            PlayUntil(GM, () => GM.adventureMgr.activeEvent == null, 300f);
        }
        Assert.True(last.durationRemaining - first.durationRemaining > lead + 1f);

        // the airship's parts are gained once, as many as its reward lists
        GM.adventureMgr.StartEvent(EventType.airship);
        Event airship = GM.adventureMgr.activeEvent;
        PlayUntil(GM, () => GM.adventureMgr.activeEvent == null, 300f);
        // Assert.Single fails unless the airship listed exactly one reward resource.
        Resource parts = Assert.Single(airship.rewardResources);
        Assert.True(parts.amount > 0);
        // The player's total equals that single reward to six decimals, so the parts were gained
        // once.
        Assert.Equal(parts.amount, GM.player.GetResource(parts.type).amount, 6);
        Assert.Empty(Engine.Exceptions);
    }

    // the portal master's first upgrade opens the first infinity portal
    static Map OpenPortal(GameManager GM)
    {
        // The portal master is unlocked and given 1000 knowledge before the tab is opened.
        GM.player.GetFeature(Feature.portalMaster).Unlock(GM);
        GM.player.GainResource(ResourceType.portalKnowledge, 1000, GM);
        GM.ChangeTabs(GM.portalRoomGroup);
        // The node is found by its GameObject name; First throws if it is absent.
        GM.portalMgr.upgNodeContainer.GetComponentsInChildren<PortalUpgNode>(true).First(n => n.name == "1000").LevelUp();
        // Callers check whether the returned portal is unlocked.
        return GM.player.maps.GetMap(MapType.infinity, 1);
    }

    [Fact]
    public void InfinityPortalIsOpenedFoughtInAndLeftForTheDefaultWorld()
    {
        GameManager GM = NewGame();
        Veteran(GM);
        Explore(GM, 1);
        // World 1 is cleared so that SetAsDefault is accepted.
        PlayUntil(GM, () => GM.player.maps.GetMap(MapType.overworld, 1).IsComplete(), 1800f);
        GM.mapSelectionMgr.mapNode.SetAsDefault();
        Map portal = OpenPortal(GM);
        Assert.True(portal.unlocked);
        double particles = GM.player.GetResource(ResourceType.particles).amount;

        // the map tab shows a node for each portal, the first one open
        GM.ChangeTabs(GM.mapGroup);
        Assert.Equal(portal.GetData().mapName, GM.mapSelectionMgr.infinityNodes[0].worldNameText.text);
        // Portal nodes not yet opened show the locked label instead of a name.
        Assert.Equal("--Locked--", GM.mapSelectionMgr.infinityNodes[1].worldNameText.text);
        GM.mapSelectionMgr.SelectInfinityPortal(1);
        GM.adventureMgr.ExploreMapButtonClick();
        Assert.Same(portal, GM.adventureMgr.curMap);
        // The test waits until the current map is no longer the portal.
        PlayUntil(GM, () => GM.adventureMgr.curMap != portal, 1800f);

        // the party fights battle after battle until it falls, then heads back to the default world
        Assert.True(GM.player.GetResource(ResourceType.particles).amount > particles);
        Assert.Equal(1, portal.metrics.GetMetricValue(MetricType.completions));
        // The first threshold text starts with "Wave", the first threshold from the portal's data,
        // and a colon.
        Assert.StartsWith("Wave " + portal.GetData().waveThresholds[0] + ":", GM.adventureMgr.infinityThresholdText[0].text);
        Assert.Same(GM.player.maps.GetMap(MapType.overworld, 1), GM.adventureMgr.curMap);
        // Resupply is under way in the default world after leaving the portal.
        Assert.True(GM.adventureMgr.resupplyActive);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FleeingAPortalWithNoDefaultWorldLeavesForTheMapSelection()
    {
        GameManager GM = NewGame();
        Map portal = OpenPortal(GM);
        GM.mapSelectionMgr.SelectInfinityPortal(1);
        GM.adventureMgr.ExploreMapButtonClick();
        Assert.Same(portal, GM.adventureMgr.curMap);

        GM.adventureMgr.FleeButtonPressed();
        // Five seconds of play are allowed for the flee to take effect.
        Program.Play(GM, 5f);
        Assert.Null(GM.adventureMgr.curMap);
        Assert.False(GM.adventureMgr.resupplyActive);
        // Fleeing still counts as one completion of the portal.
        Assert.Equal(1, portal.metrics.GetMetricValue(MetricType.completions));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TunnelIsChosenOnTheTunnelPage()
    {
        GameManager GM = NewGame();
        GM.ChangeTabs(GM.mapGroup);
        GM.mapSelectionMgr.SwitchToTunnels();
        MapNode[] nodes = GM.mapSelectionMgr.tunnelNodes;
        Assert.True(nodes[0].tunnelButton.interactable);
        // Only the first tunnel is offered; the second node is hidden.
        Assert.False(nodes[1].mapNode.gameObject.activeSelf);

        nodes[0].SelectTunnel();
        // Only the first line of the stats text is compared.
        Assert.Equal("Level: 1", GM.mapSelectionMgr.mapStatsText.text.Split('\n')[0]);
        GM.adventureMgr.ExploreMapButtonClick();
        Assert.Same(GM.player.maps.GetMap(MapType.tunnel, 1), GM.adventureMgr.curMap);
        Program.Play(GM, 30f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PortalUpgradeSpendsKnowledge()
    {
        GameManager GM = NewGame();
        GM.player.GetFeature(Feature.portalMaster).Unlock(GM);
        GM.player.GainResource(ResourceType.portalKnowledge, 100, GM);
        GM.portalMgr.ActivateTab();
        PortalUpgNode node = GM.portalMgr.upgNodeContainer.GetComponentsInChildren<PortalUpgNode>(true).First(n => n.name == "50");
        // The cost is read before levelling up, to check both the deduction and the price rise.
        float cost = node.upgCost;

        node.LevelUp();

        // Exactly the read cost was spent from the 100, to three decimals.
        Assert.Equal(100 - cost, GM.player.GetResource(ResourceType.portalKnowledge).amount, 3);
        Assert.Equal(1, GM.player.maps.GetFeatureUpgrade(50).level);
        Assert.True(node.upgCost > cost);
        // knowledge gained opens the worlds up to the fifth (100), not the sixth (300)
        Assert.True(GM.player.maps.GetMap(MapType.overworld, 5).unlocked);
        Assert.False(GM.player.maps.GetMap(MapType.overworld, 6).unlocked);

        // can't afford: nothing is spent
        PortalUpgNode portals = GM.portalMgr.upgNodeContainer.GetComponentsInChildren<PortalUpgNode>(true).First(n => n.name == "1000");
        // The "1000" node costs more than the knowledge left, so this call must change nothing.
        portals.LevelUp();
        Assert.Equal(100 - cost, GM.player.GetResource(ResourceType.portalKnowledge).amount, 3);
        Assert.Equal(0, GM.player.maps.GetFeatureUpgrade(1000).level);
        Assert.False(GM.player.IsUnlocked(Unlocks.infinityPortals));
    }
}
