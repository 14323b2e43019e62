using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The temple's blessings, dungeon diving and the garden, played through the host's scenes.
public class Feature2Tests : GameTest
{
    // the starting hero after many battles' worth of experience
    static void Veteran(GameManager GM)
    {
        for (int i = 0; i < 20; i++)
            GM.player.heroes[0].GainExp(50000, GM);
    }

    static void Explore(GameManager GM, MapType type)
    {
        GM.mapSelectionMgr.mapNode.LoadMaps(1);
        GM.mapSelectionMgr.mapNode.SelectMap((int)type);
        GM.adventureMgr.ExploreMapButtonClick();
    }

    // the levelled hero clears world 1 through the game's own exploring
    static void ClearWorld1(GameManager GM)
    {
        Veteran(GM);
        Map world1 = GM.player.maps.GetMap(MapType.overworld, 1);
        Explore(GM, MapType.overworld);
        for (float t = 0; t < 1800f && !world1.IsComplete(); t += 10f)
            Program.Play(GM, 10f);
        Assert.True(world1.IsComplete());
    }

    // the fortress builds the building with its foreman (once rested), paid with the two resources
    static void Construct(GameManager GM, int id, ResourceType cost1, ResourceType cost2)
    {
        if (!GM.player.GetFeature(Feature.fortress).unlocked)
            GM.player.fortress.UnlockFortress(GM);
        GM.ChangeTabs(GM.fortressGroup);
        BuildingSlot slot = GM.fortressMgr.GetBuildingSlot(id);
        slot.UnlockBuilding();
        GM.player.GainResource(cost1, 1e6, GM);
        GM.player.GainResource(cost2, 1e6, GM);
        slot.PressManageButton();
        for (float t = 0; t < 3600f && !GM.fortressMgr.upgradeButton.interactable; t += 60f)
        {
            Program.Play(GM, 60f);
            slot.PressManageButton();
        }
        GM.fortressMgr.ConstructButtonPressed();
        for (float t = 0; t < 20000f && slot.building.level == 0; t += 100f)
            Program.Play(GM, 100f);
        Assert.Equal(1, slot.building.level);
    }

    [Fact]
    public void EmbassyBringsItsEnvoyToTheHeroesScreen()
    {
        GameManager GM = NewGame();
        Construct(GM, 76, ResourceType.wood, ResourceType.gems);
        // the envoy's hall comes with the building: no upgrade to buy but the renovation
        GM.fortressMgr.GetBuildingSlot(76).PressManageButton();
        Assert.Equal("Lv 1/1", GM.fortressMgr.upgradeLevelText[0].text);
        Assert.Equal(2, GM.fortressMgr.upgradeItem.Count(u => u.gameObject.activeSelf));

        GM.ChangeTabs(GM.heroesGroup);
        Assert.True(GM.heroMgr.NPCPanel.GetComponentsInChildren<Button>(true)[2].gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlantGrowsAndIsHarvested()
    {
        GameManager GM = NewGame();
        GM.player.garden.UnlockGarden(GM);
        GM.ChangeTabs(GM.gardenGroup);
        GardenPlotBox box = GM.gardenMgr.gardenPlotContainer.GetComponentsInChildren<GardenPlotBox>(true)[0];
        GardenPlot plot = box.gardenPlot;
        Resource corn = GM.player.GetResource(PlantData.GetPlantData(1).type);

        box.ShowManagePlotPanel();
        GM.gardenMgr.ShowSelectPlantPlanel();
        GM.gardenMgr.SelectThisPlantToGrow(1);
        GM.gardenMgr.PlantThisPlant();
        GM.gardenMgr.ConfirmAction();
        Assert.Equal(GardenPlotFunction.transition, plot.currentActivity);

        // the plot is prepared, then the corn grows: nothing to harvest before a full cycle
        Program.Play(GM, 3700f);
        Assert.Equal(GardenPlotFunction.grow, plot.currentActivity);
        box.QuickHarvest();
        Assert.Equal(GardenPlotFunction.grow, plot.currentActivity);
        Assert.Equal(0, corn.amount);

        Program.Play(GM, 1900f);
        box.QuickHarvest();
        GM.gardenMgr.ConfirmAction();
        Assert.Equal(12, corn.amount);
        Assert.Equal(GardenPlotFunction.none, plot.currentActivity);

        // a second plot gets its own box; the manage panel steps back to the first
        GM.player.garden.UnlockNextPlot(GM);
        GardenPlotBox second = GM.gardenMgr.gardenPlotContainer.GetComponentsInChildren<GardenPlotBox>()[1];
        Assert.Same(GM.player.garden.gardenPlots[1], second.gardenPlot);
        second.ShowManagePlotPanel();
        GM.gardenMgr.PreviousPlot();
        Assert.Same(plot, GM.gardenMgr.selectedPlot);

        // corn feeds its troll (25 for the first level)
        GM.player.GainResource(corn.type, 13, GM);
        GM.gardenMgr.ShowUpgradePanel();
        GardenUpgradeSlot troll = GM.gardenMgr.upgradeBoxContainer.GetComponentsInChildren<GardenUpgradeSlot>().First(s => s.costBox.costResource.type == corn.type);
        troll.PurchaseUpgrade();
        GM.gardenMgr.ConfirmAction();
        Assert.Equal(1, troll.gardenUpgrade.level);
        Assert.Equal(0, corn.amount);
        Assert.Empty(Engine.Exceptions);
    }

    // the quick plant of every plot, confirmed, then a full cycle of growing
    static void PlantAllAndGrow(GameManager GM)
    {
        GM.gardenMgr.QuickPlantAll();
        GM.gardenMgr.ConfirmAction();
        Program.Play(GM, 5600f);
    }

    [Fact]
    public void QuickActionsHarvestEveryGrownPlot()
    {
        GameManager GM = NewGame();
        GM.player.garden.UnlockGarden(GM);
        GM.player.garden.UnlockNextPlot(GM);
        GM.ChangeTabs(GM.gardenGroup);
        Resource corn = GM.player.GetResource(PlantData.GetPlantData(GM.player.garden.quickPlant).type);

        // both plots get corn and grow a full cycle: harvesting all brings in the two plots' corn
        PlantAllAndGrow(GM);
        GM.gardenMgr.QuickHarvestAll();
        GM.gardenMgr.ConfirmAction();
        Assert.Equal(24, corn.amount);
        Assert.All(GM.player.garden.gardenPlots, plot => Assert.Equal(GardenPlotFunction.none, plot.currentActivity));

        // planting all over grown plots harvests each of them first
        PlantAllAndGrow(GM);
        GM.gardenMgr.QuickPlantAll();
        GM.gardenMgr.ConfirmAction();
        Assert.Equal(48, corn.amount);
        Assert.All(GM.player.garden.gardenPlots, plot => Assert.Equal(GardenPlotFunction.transition, plot.currentActivity));

        // a grown plot set to bioengineering from its box is harvested first
        Program.Play(GM, 5600f);
        GardenPlotBox first = GM.gardenMgr.gardenPlotContainer.GetComponentsInChildren<GardenPlotBox>()[0];
        first.QuickEngineer();
        Assert.Equal(60, corn.amount);
        Assert.Equal(GardenPlotFunction.engineer, first.gardenPlot.currentActivity);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DiverUpgradeSpendsDiveTokens()
    {
        GameManager GM = NewGame();
        Construct(GM, 67, ResourceType.ore, ResourceType.runestones);
        Assert.True(GM.player.GetFeature(Feature.dungeonDiving).unlocked);
        GM.ChangeTabs(GM.dungeonDiveGroup);
        GM.dungeonDiverMgr.ShowDivingUpgradesPanel();
        int tokens = GM.dungeonDiverMgr.availableUpgPoints;
        DiverUpgradeNode node = GM.dungeonDiverMgr.upgradeNodeContainer.GetComponentsInChildren<DiverUpgradeNode>().First(n => n.upgrade.id == 2000);
        Assert.True(node.upgButton.interactable);

        node.UpgradeConfirmation(true);
        GM.dungeonDiverMgr.ConfirmUpgrade();
        Assert.Equal(1, node.upgrade.level);
        Assert.Equal(tokens - 1, GM.dungeonDiverMgr.availableUpgPoints);
        // its tooltip gives the space gained, not a percentage
        Assert.Contains("Current value: 5\n", GM.tooltipPopup.tooltips[node.gameObject.name]);

        // a dive brings back the dungeon's unique rewards, raised by the special rewards bonus (the cheese mint achievement's)
        GM.player.GetAchievement(GM.GetAchievementData(999999)).GetCheevTier(10).completed = 1;
        double bonus = GM.GetGlobalModValue(GlobalModTypes.diveSpecialRewards);
        Assert.True(bonus > 1);
        double held = GM.player.GetResource(ResourceType.diving1).amount;
        Map dungeon = GM.player.maps.GetMap(MapType.dungeon, 1);
        Assert.True(GM.heroMgr.SetHeroActivity(GM.player.heroes[0], Activities.dungeonDive));
        for (float t = 0; t < 86400f && dungeon.metrics.GetMetricValue(MetricType.diveCompletions) == 0; t += 600f)
            Program.Play(GM, 600f);
        Assert.Equal(1, dungeon.metrics.GetMetricValue(MetricType.diveCompletions));
        Assert.Equal(held + 50 * bonus, GM.player.GetResource(ResourceType.diving1).amount, 6);
        // and the dungeon's point per completion, as its panel says
        Assert.Equal(1, GM.dungeonDiverMgr.pointsFromCompletions);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfferingBlessesForItsDurationThenExpires()
    {
        GameManager GM = NewGame();
        ClearWorld1(GM);
        Construct(GM, 40, ResourceType.gems, ResourceType.runestones);
        Assert.True(GM.player.GetFeature(Feature.blessings).unlocked);
        GM.ChangeTabs(GM.blessingsGroup);
        OfferingSlot slot = GM.blessingMgr.offeringSlotContainer.GetComponentsInChildren<OfferingSlot>(true)[0];
        Blessing offering = slot.offering;
        double bonus = GM.GetGlobalModValue(offering.bonusType);

        // pay what the offering asks (an item or material of a completed map, or a resource) and confirm
        Item item = offering.itemCost;
        Func<double> held = () => item != null ? GM.inventoryMgr.GetItemCountFromInventory(item.id, item.GetData().type) : GM.player.GetResource(offering.resCost.type).amount;
        if (item != null)
            GM.inventoryMgr.GainItem(new Item(item.id, item.quantity), false, Feature.none);
        else
            GM.player.GainResource(offering.resCost.type, offering.resCost.amount, GM);
        double before = held();
        slot.ConfirmOferring();
        GM.blessingMgr.ConfirmAction();

        Assert.True(held() < before);
        Assert.Same(offering, Assert.Single(GM.player.blessings.activeBlessings));
        Assert.NotSame(offering, slot.offering);
        Assert.True(GM.GetGlobalModValue(offering.bonusType) > bonus);

        // saved and loaded, the blessing and the offerings are shown with a name
        GM.SaveGame(1);
        GM = Program.StartGame("tester");
        GM.ChangeTabs(GM.blessingsGroup);
        Assert.NotEmpty(GM.blessingMgr.offeringSlotContainer.GetComponentsInChildren<OfferingSlot>(true)[0].nameText.text);
        GM.blessingMgr.blessingSlotContainer.GetComponentsInChildren<BlessingSlot>(true)[0].ShowBlessingDetails();
        offering = Assert.Single(GM.player.blessings.activeBlessings);
        Assert.NotEmpty(GM.blessingMgr.detailsNameText.text);

        Program.Play(GM, offering.totalDuration * GM.blessingMgr.blessingDurationBonus + 5f);
        Assert.Empty(GM.player.blessings.activeBlessings);
        Assert.Equal(bonus, GM.GetGlobalModValue(offering.bonusType), 6);
        Assert.Empty(Engine.Exceptions);
    }
}
