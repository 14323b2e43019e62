/*
 * Drives the fortress and the features opened from it through manager and slot calls, as a
 * player's clicks would. Each test starts from FortressGame: a new game with the fortress unlocked
 * and its tab shown. It grants resources, clicks buttons, advances time with Program.Play or
 * offline progress, and asserts on the models and the shown UI. BuildUpgrade is the shared path
 * for any construction. It opens a building's manage panel, picks an upgrade, presses construct
 * and waits. FarmForTheBusyForeman builds on it to leave the only foreman busy, for the queueing
 * and space tests. Most tests end by asserting that Engine.Exceptions is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The fortress jobs played through the host's scenes: buildings, production tiers, the upgrade grid, foremen,
// workers, expeditions and research.
public class FortressTests : GameTest
{
    // A new game whose fortress the first miniboss has opened, on the fortress tab.
    GameManager FortressGame(string user)
    {
        // Unlocks the fortress and then shows its tab, so the fortress UI exists before any slot
        // is read.
        GameManager GM = NewGame(user);
        GM.player.fortress.UnlockFortress(GM);
        GM.ChangeTabs(GM.fortressGroup);
        return GM;
    }

    // Picks the upgrade shown in the manage panel's slot (4 is the renovation until it is maxed), builds it with
    // the free foreman and plays until it is done and the foreman has rested.
    internal static void BuildUpgrade(GameManager GM, BuildingSlot slot, int upgradeSlot, float seconds)
    {
        slot.PressManageButton();
        // At level 0 the index is not passed, and the panel's own choice is built. The tests see
        // that choice as currentlyUpgrading 5.
        if (slot.building.level > 0)
            GM.fortressMgr.UpdateUpgradeCosts(upgradeSlot);
        // Fails at once if the build is unaffordable or blocked, instead of letting construct
        // silently do nothing.
        Assert.True(GM.fortressMgr.upgradeButton.interactable);
        GM.fortressMgr.ConstructButtonPressed();
        // Waits the given seconds. Callers choose either a short wait to catch the build underway
        // or a long one to see it finish.
        Program.Play(GM, seconds);
    }

    [Fact]
    public void ConstructAndUpgradeABuilding()
    {
        GameManager GM = FortressGame("builder");
        BuildingSlot farm = GM.fortressMgr.GetBuildingSlot(1);
        farm.UnlockBuilding();
        GM.player.GainResource(ResourceType.wood, 1000, GM);
        double wood = GM.player.GetResource(ResourceType.wood).amount;

        // Thirty seconds is too short to finish. The wood is charged at the start, and slot 5 is
        // recorded as underway.
        BuildUpgrade(GM, farm, 5, 30f);
        Assert.True(GM.player.GetResource(ResourceType.wood).amount < wood);
        Assert.Equal(0, farm.building.level);
        Assert.Equal(5, farm.building.currentlyUpgrading);

        double mullets = GM.player.GetResource(ResourceType.mullets).amount;
        // After 335 more seconds the farm reaches level 1 and has produced at least 280 mullets
        // since then.
        Program.Play(GM, 335f);
        Assert.Equal(1, farm.building.level);
        Assert.True(GM.player.GetResource(ResourceType.mullets).amount >= mullets + 280);

        // Building upgrade 0 of a level 1 farm for 200 seconds leaves that upgrade at level 2.
        BuildUpgrade(GM, farm, 0, 200f);
        Assert.Equal(2, farm.building.GetBuildingUpgrade(0).level);
        // A value of -1 means nothing is being built.
        Assert.Equal(-1, farm.building.currentlyUpgrading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SetResourceProductionTiers()
    {
        GameManager GM = FortressGame("tiers");
        BuildingSlot farm = GM.fortressMgr.GetBuildingSlot(1);
        farm.UnlockBuilding();
        GM.player.GainResource(ResourceType.wood, 20000, GM);
        GM.player.GainResource(ResourceType.mullets, 10000, GM);
        // Each step waits long enough to finish. The waits grow from 400 to 2400 seconds as the
        // builds get longer.
        BuildUpgrade(GM, farm, 5, 400f);
        BuildUpgrade(GM, farm, 4, 500f);
        BuildUpgrade(GM, farm, 4, 850f);
        BuildUpgrade(GM, farm, 2, 2400f);

        farm.PressManageButton();
        ResProdSlot first = GM.fortressMgr.resSlotContainer.GetComponentsInChildren<ResProdSlot>(true)[0];
        // Two presses up still land on tier 1, so the first resource cannot go above tier 1 here.
        first.ResTierUp();
        first.ResTierUp();
        Assert.Equal(1, farm.building.currentlyProducing[0]);
        first.ResTierDown();
        Assert.Equal(0, farm.building.currentlyProducing[0]);

        // Sets every resource of the farm to tier 1 at once.
        GM.fortressMgr.SetAllProduction(1);
        Assert.All(farm.building.currentlyProducing, tier => Assert.Equal(1, tier));
        double mullets2 = GM.player.GetResource(ResourceType.mullets2).amount;
        Program.Play(GM, 60f);
        // Tier 1 produces the second mullet resource, which grows over the next minute.
        Assert.True(GM.player.GetResource(ResourceType.mullets2).amount > mullets2);
        GM.fortressMgr.ShowResourceCapPanel();
        // The second text of the cap box shows the mullets2 cap, formatted by Display_KMBT.
        Assert.Equal(DisplayConversions.Display_KMBT(GM.player.GetResource(ResourceType.mullets2).cap), GM.fortressMgr.mulletCapBox.GetComponentsInChildren<TMPro.TMP_Text>()[1].text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyAndSpendAFortressUpgradePoint()
    {
        GameManager GM = FortressGame("grid");
        GM.player.GainResource(ResourceType.mullets, 5000, GM);
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;

        GM.fortressMgr.ShowUpgradePointPurchasePanel();
        GM.fortressMgr.PurchaseUpgradePoint(0);
        // The first point costs exactly 1000 mullets.
        Assert.Equal(mullets - 1000, GM.player.GetResource(ResourceType.mullets).amount);
        Assert.Equal(1, GM.fortressMgr.availableUpgPoints);

        // Takes the first node that is already unlocked, since only such a node can take a point.
        FeatureUpgradeNode node = GM.fortressMgr.upgradeNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>(true).First(n => n.upgrade.unlocked);
        node.UpgradeConfirmation();
        // UpgradeConfirmation only asks. The level is spent on ConfirmAction.
        GM.fortressMgr.ConfirmAction();
        Assert.Equal(1, node.upgrade.level);
        Assert.Equal(0, GM.fortressMgr.availableUpgPoints);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TrainAForeman()
    {
        GameManager GM = FortressGame("trainer");
        Foreman gus = GM.player.fortress.GetForeman(0);
        GM.player.fortress.GetForeman(4).UnlockForeman(GM);

        ForemanSlot[] shown = GM.fortressMgr.foremanSlotBox.GetComponentsInChildren<ForemanSlot>();
        // Only foremen 0 and 4 are listed, in id order.
        Assert.Equal(new[] { 0, 4 }, shown.Select(s => s.id));
        shown[1].ShowForemanDetails();
        Assert.Equal(4, GM.foremanMgr.selectedForeman.id);
        // The foreman manager's own list shows the same two foremen.
        Assert.Equal(new[] { 0, 4 }, GM.foremanMgr.foremanSlotBox.GetComponentsInChildren<ForemanSlot>().Select(s => s.id));
        GM.foremanMgr.foremanSlotBox.GetComponentsInChildren<ForemanSlot>()[0].ShowForemanDetails();
        // Clicking foreman 0 first makes it the selected foreman. Training box 1, inactive ones
        // included, then trains upgrade 1 for it.
        GM.foremanMgr.trainingBoxContainer.GetComponentsInChildren<ForemanTrainingBox>(true)[1].StartTraining();
        Assert.Equal(1, gus.currentlyTraining);
        // The 310 seconds cover the first training level.
        Program.Play(GM, 310f);

        Assert.Equal(1, gus.GetForemanUpgrade(1).level);
        // The trained upgrade raises the foreman's reduceCost value above 1.
        Assert.True(gus.GetUpgradeValue(UpgradeEffect.reduceCost) > 1f);
        // a foreman not yet found learns nothing
        Assert.All(GM.player.fortress.foremen.Where(f => !f.unlocked), f => Assert.All(f.trainingUpgrades, u => Assert.Equal(0, u.level)));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AssignWorkers()
    {
        GameManager GM = FortressGame("workers");
        GM.player.Unlock(Unlocks.workers);
        // Gains three workers for the farm to draw on.
        GM.player.fortress.GainNewWorker(GM, 3);
        BuildingSlot farm = GM.fortressMgr.GetBuildingSlot(1);
        farm.UnlockBuilding();
        GM.player.GainResource(ResourceType.wood, 1000, GM);
        // Seventy seconds lets the construction finish before workers are assigned.
        BuildUpgrade(GM, farm, 5, 70f);
        double gain = farm.building.gainPerSecond[0].amount;

        farm.PressManageButton();
        // Selects the farm in the open manage panel. AdjustWorkers then changes that building's
        // count by the given amount.
        GM.fortressMgr.BuildingAdjustWorker(1);
        GM.fortressMgr.AdjustWorkers(1);
        Assert.Equal(1, farm.building.workersAssigned);
        Assert.Equal(1, GM.fortressMgr.fortressFeature.assignedWorkers);
        // One worker raises the farm's production per second.
        Assert.True(farm.building.gainPerSecond[0].amount > gain);

        GM.fortressMgr.AdjustWorkers(99);
        GM.fortressMgr.BuildingAdjustWorker(1);
        // The test expects two workers assigned in the fortress while the farm keeps one.
        Assert.Equal(2, GM.fortressMgr.fortressFeature.assignedWorkers);
        Assert.Equal(1, farm.building.workersAssigned);
        GM.fortressMgr.AdjustWorkers(-99);
        // After the -99 adjustment, two workers are expected to be available.
        Assert.Equal(2, GM.player.fortress.GetAvailableWorkers(GM));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SendAnExpedition()
    {
        GameManager GM = FortressGame("explorer");
        GM.player.expeditions.UnlockExpeditionFeature(GM);
        ExpeditionSlot slot = GM.expeditionMgr.expeditionSlots[0];
        slot.ShowAvailableExpedition();
        // Includes inactive children, so the offer is found even if its box is hidden.
        ExpedSlotAvail offer = GM.expeditionMgr.availStandardBox.GetComponentsInChildren<ExpedSlotAvail>(true)[0];
        Expedition expedition = offer.expedition;

        // nothing to fund it with and no rejection earned yet: both refused, with the reason
        offer.ShowExpeditionDetails();
        Assert.False(GM.expeditionMgr.beginExButton.interactable);
        // The tooltip text is keyed by the button's name.
        Assert.Contains("cannot afford", GM.tooltipPopup.tooltips[GM.expeditionMgr.beginExButton.name]);
        Assert.False(GM.expeditionMgr.rejectExButton.interactable);
        Assert.Equal("Cannot\nReject", GM.expeditionMgr.rejectExButtonLabel.text);

        foreach (Resource cost in expedition.costToUndertake)
            GM.player.GainResource(cost.type, cost.amount, GM);
        Resource funds = GM.player.GetResource(expedition.costToUndertake[0].type);
        double held = funds.amount;
        // The details are shown again after funding, so the begin button re-checks affordability.
        offer.ShowExpeditionDetails();
        Assert.True(GM.expeditionMgr.beginExButton.interactable);
        GM.expeditionMgr.StartExpedition();
        Assert.Same(expedition, slot.expedTeam.expedition);
        // Starting the expedition removes it from the available list and moves it onto the slot's
        // team.
        Assert.DoesNotContain(expedition, GM.player.expeditions.availableExpeditions);
        Assert.True(funds.amount < held);

        // Waits the preparation time plus the computed travel time plus a minute of slack.
        float time = expedition.prepTimeLeft + expedition.CalcTimeRemaining(GM, slot.expedTeam) + 60f;
        Program.Play(GM, time);
        Assert.True(expedition.distanceRemaining <= 0);
        double xp = GM.expeditionMgr.expedFeature.XP;
        slot.ShowTeamDetails();
        GM.expeditionMgr.ClaimRewardsFromTeamDetails();
        Assert.Null(slot.expedTeam.expedition);
        // The expedition counts as either completed or failed, exactly once.
        Assert.Equal(1, slot.expedTeam.completedExpeds + slot.expedTeam.failedExpeds);
        Assert.True(GM.expeditionMgr.expedFeature.XP > xp);
        GM.expeditionMgr.ShowFeatureOverlayPanel();
        Assert.Equal(1, GM.expeditionMgr.successCount + GM.expeditionMgr.failCount);

        // a successful computing expedition now and then brings back a component for the computer
        GM.computingMgr.UnlockComputing();
        // Up to ten runs, stopping as soon as any component has been created.
        for (int i = 0; i < 10 && GM.player.computing.components.All(c => c.GetCreated() == 0); i++)
        {
            slot.ShowAvailableExpedition();
            offer = GM.expeditionMgr.availStandardBox.GetComponentsInChildren<ExpedSlotAvail>(true)[0];
            offer.expedition.expedType = ExpedType.computing;
            offer.expedition.expedRarity = Rarity.awesome;
            // The offer's type, rarity and failRoll are overwritten before it starts, so every run
            // is a successful computing expedition.
            offer.expedition.failRoll = 0;
            foreach (Resource cost in offer.expedition.costToUndertake)
                GM.player.GainResource(cost.type, cost.amount, GM);
            offer.ShowExpeditionDetails();
            GM.expeditionMgr.StartExpedition();
            // Offline progress finishes each run at once, using the same time sum as above.
            GM.InstantOfflineProgress(offer.expedition.prepTimeLeft + offer.expedition.CalcTimeRemaining(GM, slot.expedTeam) + 60f);
            GM.CloseOfflineProgress();
            slot.ShowTeamDetails();
            GM.expeditionMgr.ClaimRewardsFromTeamDetails();
        }
        Assert.Contains(GM.player.computing.components, c => c.GetCreated() > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TeamPrefersAnExpeditionType()
    {
        GameManager GM = FortressGame("planner");
        GM.player.expeditions.UnlockExpeditionFeature(GM);
        GM.expeditionMgr.expeditionSlots[0].ShowTeamDetails();
        GM.expeditionMgr.ShowTeamAutomationPanel();
        Image[] types = GM.expeditionMgr.preferredTypeBox.GetComponentsInChildren<Image>(true);

        // Selecting a preferred type disables its button, so it cannot be picked twice.
        GM.expeditionMgr.SelectPreferredExpedType((int)ExpedType.mullets);
        // ToggleCheapestShortest(1) is expected to clear the preferCheapest flag.
        GM.expeditionMgr.ToggleCheapestShortest(1);
        Assert.Equal(ExpedType.mullets, GM.expeditionMgr.selectedTeam.preferredType);
        Assert.False(GM.expeditionMgr.selectedTeam.preferCheapest);
        Assert.False(types[(int)ExpedType.mullets].GetComponent<Button>().interactable);
        GM.expeditionMgr.SelectPreferredExpedType((int)ExpedType.joyride);
        Assert.True(types[(int)ExpedType.mullets].GetComponent<Button>().interactable);
        Assert.False(types[(int)ExpedType.joyride].GetComponent<Button>().interactable);
        // The airship parts type is not offered at this point, so its image is inactive.
        Assert.False(types[(int)ExpedType.airshipParts].gameObject.activeSelf);

        // a respec of the team's points costs platinum mullets, clearing the respec count 25 dragon mullets
        GM.player.GainResource(ResourceType.mullets5, 5, GM);
        GM.player.GainResource(ResourceType.mullets6, 30, GM);
        Resource dragonMullets = GM.player.GetResource(ResourceType.mullets6);
        double held = dragonMullets.amount;
        GM.expeditionMgr.ResetTeamUpgrades();
        // The respec raises the team's point reset count to 1. ResetTeamResets then clears it to
        // 0.
        Assert.Equal(1, GM.expeditionMgr.selectedTeam.numberOfPointResets);
        GM.expeditionMgr.ResetTeamResets();
        Assert.Equal(0, GM.expeditionMgr.selectedTeam.numberOfPointResets);
        // The reset charge must be exactly 25, to three decimal places.
        Assert.Equal(held - 25, dragonMullets.amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoadSlurryReserves()
    {
        GameManager GM = FortressGame("hoarder");
        GM.player.GainResource(ResourceType.wood, 100000, GM);
        GM.player.researchLab.UnlockResearchLab(GM);
        // Purchase 82 is bought before the reserves are used.
        GM.player.GetPurchase(82).BuyThis();
        double wood = GM.player.GetResource(ResourceType.wood).amount;
        ResearchTeam team = GM.researchMgr.currentResearchSlots[0].GetTeam();
        GM.researchMgr.currentResearchSlots[0].ShowTeamDetailsPanel();
        // Sets the automation setting of the first team, whose details panel is open.
        GM.researchMgr.ChangeTeamAutomationSetting(25);
        Assert.False(GM.researchMgr.reloadToggles[1].interactable);

        GM.researchMgr.ShowFeatureOverlayPanel();
        GM.researchMgr.SelectSourceReserveResType(0);
        Assert.True(GM.researchMgr.chooseReserveBtns[0].gameObject.activeSelf);
        // Source type 0 and then resource 0 pick what is loaded into reserves.
        GM.researchMgr.SelectReserveSourceRes(0);
        GM.researchMgr.ChangeAmountToLoadReservesButton(99);
        // LoadIntoReserves only asks. The wood is moved on ConfirmAction.
        GM.researchMgr.LoadIntoReserves();
        GM.researchMgr.ConfirmAction();
        Assert.True(GM.player.GetResource(ResourceType.wood).amount < wood);
        // the empty team set to reload a quarter tapped the reserves
        Assert.True(team.GetTotalSlurry() > 0);
        // The team tapped the reserves without emptying them.
        Assert.True(GM.player.researchLab.reserves > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResearchAProject()
    {
        GameManager GM = FortressGame("scientist");
        GM.player.GainResource(ResourceType.wood, 100000, GM);
        GM.player.researchLab.UnlockResearchLab(GM);
        ResearchSlot team = GM.researchMgr.currentResearchSlots[0];

        team.ShowTeamDetailsPanel();
        GM.researchMgr.ShowAvailableResearchPanel();
        // Starts the first available research, inactive entries included, for the team whose panel
        // was opened.
        GM.researchMgr.availableResearchBox.GetComponentsInChildren<ResearchSlot>(true)[0].ShowResearchDetailsPanel();
        GM.researchMgr.StartThisResearch();
        Research research = team.GetTeam().research;
        // The bonus value is read before the research levels, so the change can be detected.
        double bonus = GM.GetGlobalModValue(research.data.bonusType);

        GM.researchMgr.SelectSourceResType(0);
        GM.researchMgr.SelectSourceRes(0);
        // An amount of 99 loads as much of the chosen wood as the button allows.
        GM.researchMgr.ChangeAmountToLoadButton(99);
        GM.researchMgr.LoadIntoResourcePools();
        GM.researchMgr.ConfirmAction();
        Assert.True(team.GetTeam().GetTotalSlurry() > 0);
        // Picks mullet 0 and then loads it as funding. The amount only rises after ConfirmAction.
        GM.researchMgr.SelectFundingMullet(0);
        GM.researchMgr.ChangeMulletAmountToLoadButton(99);
        double funding = GM.player.researchLab.funding;
        GM.researchMgr.LoadFunding();
        GM.researchMgr.ConfirmAction();
        Assert.True(GM.player.researchLab.funding > funding);

        // Plays 5400 seconds, enough for the research to gain its first level.
        Program.Play(GM, 5400f);
        Assert.Equal(1, research.level);
        Assert.True(GM.GetGlobalModValue(research.data.bonusType) > bonus);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ConstructionNeedsResourcesAndAFreeForeman()
    {
        GameManager GM = FortressGame("broke");
        BuildingSlot tavern = GM.fortressMgr.GetBuildingSlot(13);
        tavern.PressManageButton();
        // Without any mullets the tavern's construction is refused.
        Assert.False(GM.fortressMgr.upgradeButton.interactable);

        GM.player.GainResource(ResourceType.mullets, 100, GM);
        // Only one second passes, so the tavern is still being built and its foreman stays busy.
        BuildUpgrade(GM, tavern, 5, 1f);
        Assert.Equal(5, tavern.building.currentlyUpgrading);
        GM.foremanMgr.foremanSlotBox.GetComponentsInChildren<ForemanSlot>(true)[0].ShowForemanDetails();
        // The foreman's activity text names the building it is working on.
        Assert.Equal("Building\n\n\nTavern", GM.foremanMgr.actyText.text);
        BuildingSlot farm = GM.fortressMgr.GetBuildingSlot(1);
        farm.UnlockBuilding();
        GM.player.GainResource(ResourceType.wood, 1000, GM);
        farm.PressManageButton();
        // The only foreman is busy and builds are not queued, so the farm cannot be started.
        Assert.False(GM.fortressMgr.upgradeButton.interactable);

        Program.Play(GM, 400f);
        Assert.Equal(1, tavern.building.level);
        // Finishing the tavern at level 1 also unlocks the tavern feature.
        Assert.True(GM.player.GetFeature(Feature.tavern).unlocked);
        farm.PressManageButton();
        // Once the foreman is free, the farm's construct button is enabled again.
        Assert.True(GM.fortressMgr.upgradeButton.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    // Queued builds opened, the foreman building the tavern, and the farm found with the wood to build it.
    static BuildingSlot FarmForTheBusyForeman(GameManager GM)
    {
        // Opens queued builds before the foreman is made busy, so a second build can wait in line.
        GM.player.Unlock(Unlocks.queuedBuilds);
        GM.player.GainResource(ResourceType.mullets, 100, GM);
        // One second on the tavern leaves the foreman busy with it.
        BuildUpgrade(GM, GM.fortressMgr.GetBuildingSlot(13), 5, 1f);
        BuildingSlot farm = GM.fortressMgr.GetBuildingSlot(1);
        farm.UnlockBuilding();
        GM.player.GainResource(ResourceType.wood, 1000, GM);
        return farm;
    }

    [Fact]
    public void QueueABuildForTheBusyForeman()
    {
        GameManager GM = FortressGame("queue");
        BuildingSlot farm = FarmForTheBusyForeman(GM);
        BuildUpgrade(GM, farm, 5, 1f);
        // The farm goes into the foreman's queue instead of starting.
        Assert.Single(GM.player.fortress.GetForeman(0).queuedBuilds);

        GM.fortressMgr.foremanSlotBox.GetComponentsInChildren<ForemanSlot>()[0].ShowForemanDetails();
        // The foreman details show the first queued-build image and hide the second.
        Assert.True(GM.foremanMgr.queuedBuildImage[0].gameObject.activeSelf);
        Assert.False(GM.foremanMgr.queuedBuildImage[1].gameObject.activeSelf);
        // Twenty minutes cover the tavern and then the queued farm.
        Program.Play(GM, 1200f);
        Assert.Equal(1, farm.building.level);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoBuildIsQueuedWithoutTheSpaceForIt()
    {
        GameManager GM = FortressGame("cramped");
        BuildingSlot farm = FarmForTheBusyForeman(GM);
        // every bit of building space is taken
        GM.fortressMgr.ConsumeBuildingSpace(GM.fortressMgr.fortressSpaceAvailable);

        farm.PressManageButton();
        Assert.False(GM.fortressMgr.upgradeButton.interactable);
        // The refusal's tooltip states the lack of space.
        Assert.Contains("lack space", GM.tooltipPopup.tooltips[GM.fortressMgr.upgradeButton.name]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UpgradePointsAndGridResetAreGuarded()
    {
        GameManager GM = FortressGame("guarded");
        // With no mullets the point purchase fails and the level stays at 0.
        GM.fortressMgr.PurchaseUpgradePoint(0);
        Assert.Equal(0, GM.fortressMgr.availableUpgPoints);
        FeatureUpgradeNode node = GM.fortressMgr.upgradeNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>(true).First(n => n.upgrade.unlocked);
        node.UpgradeConfirmation();
        // Without points the node cannot be upgraded.
        Assert.Equal(0, node.upgrade.level);

        GM.player.GainResource(ResourceType.mullets, 1000, GM);
        GM.fortressMgr.PurchaseUpgradePoint(0);
        node.UpgradeConfirmation();
        GM.fortressMgr.ConfirmAction();
        float timer = GM.player.fortress.upgradeGridResetTimer;
        // The reset is refused while the timer is running, so the node keeps its level.
        GM.fortressMgr.ResetUpgradeGrid();
        Assert.Equal(1, node.upgrade.level);
        Program.Play(GM, 60f);
        // After 60 seconds the timer has dropped by about 60, within two seconds either way.
        Assert.InRange(GM.player.fortress.upgradeGridResetTimer, timer - 62f, timer - 58f);
        Assert.Empty(Engine.Exceptions);
    }
}
