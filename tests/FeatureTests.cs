/*
 * Drives each non-fortress feature through the same calls the game's buttons make and then checks
 * the player's state and the shown UI. Every test starts from NewGame, unlocks its feature
 * directly, switches to that feature's tab, clicks slots or buttons, and advances time with
 * Program.Play or InstantOfflineProgress. The static helpers capture shared step sequences. For
 * the blacksmith these are picking and paying for a recipe, buying grid nodes, handing over a
 * piece for enhancing and paying shown costs. For computing, one helper pages through the upgrades
 * tab. Most tests end by asserting that Engine.Exceptions is empty, so an error raised inside the
 * game also fails the test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The feature jobs: blessings, blacksmith, artifacts, dungeon diving, garden, relics, computing.
public class FeatureTests : GameTest
{
    // The first recipe on the blacksmith's craft page, its costs given to the player.
    static ItemData FirstRecipe(GameManager GM, bool pay)
    {
        // Unlocks the feature and shows its tab before any recipe is picked, because PickRecipe
        // reads slots that only exist once the craft page is built.
        GM.player.blacksmith.UnlockBlacksmithFeature(GM);
        GM.ChangeTabs(GM.blacksmithGroup);
        return PickRecipe(GM, pay);
    }

    // The player clicks the first recipe of the craft page.
    static ItemData PickRecipe(GameManager GM, bool pay)
    {
        // Takes whichever recipe the craft page lists first, so the tests never name an item id.
        // They only compare against the ItemData read from that slot.
        GM.blacksmithMgr.EnterCraftMode();
        InventorySlot slot = GM.blacksmithMgr.equipmentSlotsParent.GetComponentsInChildren<InventorySlot>()[0];
        ItemData data = slot.data;
        if (pay)
        {
            foreach (Resource r in data.craftingResourceCosts)
                GM.player.GainResource(r.type, r.amount, GM, false, false, false);
            foreach (Item i in data.craftingItemCosts)
                GM.inventoryMgr.GainItem(new Item(i.id, i.quantity), false, Feature.none);
        }
        // Clicking the slot selects the recipe. Crafting itself still needs ProcConfirmationBox
        // followed by ConfirmAction.
        slot.ClickSlot();
        return data;
    }

    // The blacksmith gains plenty of levels and the player upgrades the grid nodes in the overlay, which stays open.
    static FeatureUpgradeNode[] UpgradeGridNodes(GameManager GM, params int[] ids)
    {
        // One million XP is far more than the listed nodes need. UpdateBlacksmithUpgradePoints
        // then turns that XP into spendable points.
        GM.blacksmithMgr.blacksmithFeature.GainXP(1e6, GM);
        GM.blacksmithMgr.UpdateBlacksmithUpgradePoints();
        GM.blacksmithMgr.ToggleOverlay();
        // Passes true to include inactive children, so nodes in hidden parts of the overlay are
        // found as well.
        FeatureUpgradeNode[] nodes = GM.blacksmithMgr.upgradeNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>(true);
        foreach (int id in ids)
        {
            // First throws if no node has the id, which fails the test at once. A repeated id
            // upgrades the same node once per occurrence.
            nodes.First(n => n.data.id == id).UpgradeConfirmation();
            GM.blacksmithMgr.ConfirmAction();
        }
        return nodes;
    }

    [Fact]
    public void BlacksmithCraftsAnItemInTheForge()
    {
        GameManager GM = NewGame("smith");
        ItemData data = FirstRecipe(GM, true);
        // A craft takes both calls: opening the confirmation box and then confirming it.
        GM.blacksmithMgr.ProcConfirmationBox();
        GM.blacksmithMgr.ConfirmAction();

        Assert.Equal(data.id, GM.player.blacksmith.blacksmithForges[0].itemId);
        // Asserts the first item cost is used up. This presumes the first recipe has at least one
        // item cost.
        Assert.DoesNotContain(GM.player.inv.materials, m => m.id == data.craftingItemCosts[0].id && m.quantity > 0);
        GM.ChangeTabs(GM.overviewGroup);
        // Plays the computed craft time plus five seconds of slack, on the overview tab, so the
        // forge finishes while its page is not shown.
        Program.Play(GM, data.CalcCraftTime(GM, true) + 5f);

        // An itemId of 0 marks an empty forge.
        Assert.Equal(0, GM.player.blacksmith.blacksmithForges[0].itemId);
        // Single also proves exactly one copy of the item was made.
        Equipment made = GM.player.inv.equipment.Single(e => e.id == data.id);

        // on the salvage page the piece is clicked, then salvaged
        GM.ChangeTabs(GM.blacksmithGroup);
        GM.blacksmithMgr.EnterSalvageMode();
        // Finds the slot holding the very object just crafted, not merely one with a matching id.
        GM.blacksmithMgr.equipmentSlotsParent.GetComponentsInChildren<InventorySlot>().Single(s => s.item == made).ClickSlot();
        Assert.Same(made, GM.blacksmithMgr.selectedEquip.Single());
        GM.blacksmithMgr.ProcConfirmationBox();
        GM.blacksmithMgr.ConfirmAction();
        Assert.DoesNotContain(made, GM.player.inv.equipment);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithQueuesACraftWhileTheForgeIsBusy()
    {
        GameManager GM = NewGame("queuer");
        GM.player.GetPurchase(161).BuyThis();
        ItemData data = FirstRecipe(GM, true);
        GM.blacksmithMgr.ProcConfirmationBox();
        GM.blacksmithMgr.ConfirmAction();
        PickRecipe(GM, true);
        GM.blacksmithMgr.ProcConfirmationBox();
        GM.blacksmithMgr.ConfirmAction();

        // The first craft fills the forge, so the second can only end up in the queue.
        // Assert.Single also rejects a doubled entry.
        BlacksmithQueue queue = Assert.Single(GM.player.blacksmith.blacksmithQueues);
        GM.blacksmithMgr.forgeQueueContainer.GetComponentsInChildren<BlacksmithQueueSlot>()[0].ShowQueueDetails();
        Assert.Same(queue, GM.blacksmithMgr.selectedQueue);
        InventorySlot[] costs = GM.blacksmithMgr.queueDetailsCostContainer.GetComponentsInChildren<InventorySlot>();
        // The details panel shows one cost slot per paid resource plus one per paid item.
        Assert.Equal(queue.resourcedPaid.Count + queue.itemsPaid.Count, costs.Length);
        // Resource slots come first, so index resourcedPaid.Count is the first item slot. It must
        // hold the recipe's first item cost.
        Assert.Equal(data.craftingItemCosts[0].id, costs[queue.resourcedPaid.Count].item.id);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithForgesOfflineNoMoreThanTheTimeAllows()
    {
        GameManager GM = NewGame("nightsmith");
        GM.player.GetPurchase(161).BuyThis();
        // Passing pay false only opens the craft page. The crafts below pay their own costs.
        FirstRecipe(GM, false);
        // crafting, and fast forging as far as it goes
        UpgradeGridNodes(GM, 100, 200, 300, 400, 500, 600, 700, 700, 700, 700, 700, 700, 700, 700, 700, 700);
        // Closes the overlay that UpgradeGridNodes left open, before crafting.
        GM.blacksmithMgr.ToggleOverlay();
        // one craft goes into the forge, the next into the queue
        ItemData data = null;
        for (int i = 0; i < 2; i++)
        {
            data = PickRecipe(GM, true);
            GM.blacksmithMgr.ProcConfirmationBox();
            GM.blacksmithMgr.ConfirmAction();
        }
        Assert.Single(GM.player.blacksmith.blacksmithQueues);
        double speed = GM.blacksmithMgr.craftSpeedBonus;
        // Only proves the grid upgrades raised the bonus above 1.2. The exact value is read back
        // for the offline time.
        Assert.True(speed > 1.2);

        // away for less time than two crafts take: the first is made, the queued one is still in the forge
        GM.ChangeTabs(GM.overviewGroup);
        // Stays away for 1.9 crafts, taking one craft as craftTimeRequired divided by speed. For
        // example, at 100 s and a speed of 1.25 one craft takes 80 s, and 152 s away ends 72 s
        // into the second craft.
        GM.InstantOfflineProgress((float)(1.9 * data.craftTimeRequired / speed));
        GM.CloseOfflineProgress();

        // Exactly one piece finished. The queued craft moved into the forge and has not finished.
        Assert.Single(GM.player.inv.equipment, e => e.id == data.id);
        Assert.Equal(data.id, GM.player.blacksmith.blacksmithForges[0].itemId);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithBuysAnUpgradePointWithSalvage()
    {
        GameManager GM = NewGame("pointbuyer");
        GM.player.blacksmith.UnlockBlacksmithFeature(GM);
        GM.ChangeTabs(GM.blacksmithGroup);
        GM.blacksmithMgr.ToggleOverlay();
        GM.blacksmithMgr.ShowBuyPointsPanel();
        // The first cost box on the points panel is the one bought with index 0 below.
        CostBoxSimple box = GM.blacksmithMgr.upgCostBoxContainer.GetComponentsInChildren<CostBoxSimple>()[0];
        Assert.Equal(ResourceType.salvage1, box.costResource.type);
        // Gives exactly the asked amount, so a balance of 0 afterwards shows that precisely that
        // amount was charged.
        GM.player.GainResource(ResourceType.salvage1, box.costResource.amount, GM, false, false, false);
        int points = GM.blacksmithMgr.availableUpgPoints;

        GM.blacksmithMgr.PurchaseUpgradePoint(0);

        Assert.Equal(points + 1, GM.blacksmithMgr.availableUpgPoints);
        // Compares doubles to three decimal places.
        Assert.Equal(0, GM.player.GetResource(ResourceType.salvage1).amount, 3);
        // The same box now shows 200 salvage for the next point, so the price is refreshed after a
        // purchase.
        Assert.Equal(200, box.costResource.amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithDatabaseShowsAnItemByRarity()
    {
        GameManager GM = NewGame("archivist");
        GM.player.blacksmith.UnlockBlacksmithFeature(GM);
        GM.ChangeTabs(GM.blacksmithGroup);
        GM.blacksmithMgr.EnterDatabaseMode();
        InventorySlot slot = GM.blacksmithMgr.equipmentSlotsParent.GetComponentsInChildren<InventorySlot>()[0];
        ItemData data = slot.data;
        // Records one common-rarity metric for the item. The database's rarity buttons are
        // expected to follow these metrics.
        GM.player.inv.GetItemMetrics(data.id).UpdateMetric(MetricType.common, 1);

        slot.ClickSlot();
        GM.blacksmithMgr.SelectedDBRarity("common");
        // Plays one second so the panel can update before its text and buttons are read.
        Program.Play(GM, 1f);

        Assert.Equal(data.name, GM.blacksmithMgr.DBnameText.text);
        Assert.True(GM.blacksmithMgr.commonButton.interactable);
        // No rare metric was recorded, so the rare button stays closed.
        Assert.False(GM.blacksmithMgr.rareButton.interactable);
        // Expects one Image in the stat box container per base stat of the item.
        Assert.Equal(data.baseStats.Count, GM.blacksmithMgr.statBoxContainer.GetComponentsInChildren<Image>().Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithGridNodeOpensWhatItSays()
    {
        GameManager GM = NewGame("gridsmith");
        ItemData data = FirstRecipe(GM, false);
        FeatureUpgradeNode[] nodes = UpgradeGridNodes(GM, 100, 200, 300, 400, 403);
        // Tooltips are keyed by the node's GameObject name. The test only checks that the text
        // contains the phrase.
        Assert.Contains("changing the element", GM.tooltipPopup.tooltips[nodes.First(n => n.data.id == 403).gameObject.name]);
        GM.blacksmithMgr.ToggleOverlay();

        // enhancing: both element buttons, no property or rarity buttons (404, 405)
        Equipment piece = new Equipment(data.id, GM, Feature.blacksmith, 1);
        PickForEnhancing(GM, piece);
        Assert.True(GM.blacksmithMgr.enhanceElementButton.gameObject.activeSelf);
        Assert.True(GM.blacksmithMgr.changeElementButton.gameObject.activeSelf);
        Assert.False(GM.blacksmithMgr.addPropertyButton.gameObject.activeSelf);
        Assert.False(GM.blacksmithMgr.enhanceRarityButton.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithRaisesADivinePieceToAwesome()
    {
        GameManager GM = NewGame("raritysmith");
        ItemData data = FirstRecipe(GM, false);
        UpgradeGridNodes(GM, 100, 200, 300, 400, 405);
        GM.blacksmithMgr.ToggleOverlay();

        // the rarity button is open below awesome: a divine piece is raised, its costs given to the player
        Equipment piece = new Equipment(data.id, GM, Feature.blacksmith, 1, (int)Rarity.divine);
        PickForEnhancing(GM, piece);
        // Checks the button is interactable before paying, so the rarity step is offered rather
        // than merely attempted.
        Assert.True(GM.blacksmithMgr.enhanceRarityButton.interactable);
        EnhanceWithTheShownCosts(GM, EquipUpgradeMode.rarity);

        Assert.Equal(Rarity.awesome, piece.rarity);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithLevelsAShieldsBlockAsAWeaponsDamage()
    {
        GameManager GM = NewGame("shieldsmith");
        FirstRecipe(GM, false);
        UpgradeGridNodes(GM, 100, 200, 300, 400);
        GM.blacksmithMgr.ToggleOverlay();

        // a rare pot lid gains a level: its block grows by the per level value at the damage and block rarity step
        Equipment shield = new Equipment(104, GM, Feature.blacksmith, 1, (int)Rarity.rare);
        PickForEnhancing(GM, shield);
        // Single fails if the shield has no block modifier or more than one.
        EquipMod block = shield.attributes.Single(m => m.stat == Stats.block);
        double before = block.amount;
        EnhanceWithTheShownCosts(GM, EquipUpgradeMode.level);

        Assert.Equal(2, shield.level);
        double perLevel = shield.GetData().GetEquipModData(Stats.block, ModType.flat).perLevelInc;
        // Expected growth is perLevelInc times the rarity adjustment times enhanceQualityBoost,
        // checked to six decimal places. For example, 2 × 1.5 × 1.1 gives 3.3 more block.
        Assert.Equal(perLevel * CustomFunx.GetEquipDamageBlockRarityAdjust(shield.rarity) * GM.blacksmithMgr.enhanceQualityBoost, block.amount - before, 6);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BlacksmithChangingAnElementCostsMoreEachTime()
    {
        GameManager GM = NewGame("elementsmith");
        FirstRecipe(GM, false);
        UpgradeGridNodes(GM, 100, 200, 300, 400, 403);
        GM.blacksmithMgr.ToggleOverlay();

        // a wooden sword has its element changed once, then the change is priced again
        Equipment sword = new Equipment(101, GM, Feature.blacksmith, 1);
        PickForEnhancing(GM, sword);
        EnhanceWithTheShownCosts(GM, EquipUpgradeMode.changeElement);
        // Read before ShowUpgradeCosts is called again, so this is the price the boxes showed for
        // the change already made.
        double first = RunestoneCost(GM);
        // Recomputes the boxes for a second change, now that the piece has been changed once.
        GM.blacksmithMgr.ShowUpgradeCosts((int)EquipUpgradeMode.changeElement);

        Assert.True(RunestoneCost(GM) > first);
        Assert.Empty(Engine.Exceptions);
    }

    // The runestones that the blacksmith's cost boxes ask for.
    static double RunestoneCost(GameManager GM)
    {
        // Item cost boxes have a null costResource and are skipped. Single requires exactly one
        // runestone box.
        return GM.blacksmithMgr.costBoxContainer.GetComponentsInChildren<CostBoxSimple>().Single(b => b.costResource != null && b.costResource.type == ResourceType.runestones).costResource.amount;
    }

    // The piece is given to the player, who opens enhancing and clicks it.
    static void PickForEnhancing(GameManager GM, Equipment piece)
    {
        // The piece must be in the inventory, or EnterEnhanceMode would list no slot for it.
        GM.inventoryMgr.GainItem(piece, false, Feature.blacksmith);
        GM.blacksmithMgr.EnterEnhanceMode();
        // Matches on the object itself, so a piece with the same id already held cannot be picked
        // by mistake.
        GM.blacksmithMgr.equipmentSlotsParent.GetComponentsInChildren<InventorySlot>().Single(s => s.item == piece).ClickSlot();
    }

    // The player picks an enhancement for the selected piece, is given what the cost boxes ask and confirms it.
    static void EnhanceWithTheShownCosts(GameManager GM, EquipUpgradeMode mode)
    {
        // The costs are read from the boxes this call fills, so whatever the mode asks for is
        // paid.
        GM.blacksmithMgr.ShowUpgradeCosts((int)mode);
        foreach (CostBoxSimple box in GM.blacksmithMgr.costBoxContainer.GetComponentsInChildren<CostBoxSimple>())
        {
            // A box with no resource is an item cost, paid with a fresh Item of its id and
            // quantity.
            if (box.costResource != null)
                GM.player.GainResource(box.costResource.type, box.costResource.amount, GM, false, false, false);
            else
                GM.inventoryMgr.GainItem(new Item(box.item.id, box.item.quantity), false, Feature.none);
        }
        GM.blacksmithMgr.ProcConfirmationBox();
        GM.blacksmithMgr.ConfirmAction();
    }

    [Fact]
    public void BlacksmithWontCraftWithoutTheMaterials()
    {
        GameManager GM = NewGame("poorsmith");
        FirstRecipe(GM, false);
        // Without materials the craft button is disabled. The confirmation is still forced below
        // to prove the manager itself refuses.
        Assert.False(GM.blacksmithMgr.doItButton.interactable);
        GM.blacksmithMgr.ProcConfirmationBox();
        GM.blacksmithMgr.ConfirmAction();

        // The forge stays empty and nothing is queued.
        Assert.Equal(0, GM.player.blacksmith.blacksmithForges[0].itemId);
        Assert.Empty(GM.player.blacksmith.blacksmithQueues);
        // The test expects the mullet count to be 10, with nothing gained or spent.
        Assert.Equal(10, GM.player.GetResource(ResourceType.mullets).amount);
    }

    [Fact]
    public void ArtifactChargesUpgradesAndTakesDischarge()
    {
        GameManager GM = NewGame("arty");
        GM.player.artifactory.UnlockArtifactory(GM);
        GM.ChangeTabs(GM.artifactsGroup);
        // Picks the first slot that actually holds an artifact, since some slots can be empty.
        ArtifactSlot slot = GM.artifactMgr.artifactSlotContainer.GetComponentsInChildren<ArtifactSlot>().First(s => s.artifact != null);
        Artifact artifact = slot.artifact;
        ArtifactChargerSlot charger = GM.artifactMgr.chargerSlotContainer.GetComponentsInChildren<ArtifactChargerSlot>()[0];
        // Showing the artifact's details first makes it the one the charger slot takes when
        // selected.
        slot.ShowDetailsPanel();
        charger.SelectChargingSlot();
        // Passes chargeForLevel as the number of offline seconds.
        GM.InstantOfflineProgress((float)artifact.chargeForLevel);
        GM.CloseOfflineProgress();
        Assert.True(artifact.ReadyToLevel());

        GM.player.GainResource(ResourceType.mullets, 1e4, GM, false, false, false);
        GM.player.GainResource(ResourceType.gems, 100, GM, false, false, false);
        GM.artifactMgr.UpgradeSelectedArtifact();
        Assert.Equal(1, artifact.level);
        // 100 gems were given and 75 remain, so this level-up cost 25 gems.
        Assert.Equal(75, GM.player.GetResource(ResourceType.gems).amount, 3);

        // with no artifact in it the gem stores its charge, to be discharged into one later
        charger.EjectArtifact();
        // Thirty seconds pass with the charger empty.
        Program.Play(GM, 30f);
        // At least 29 stored charge allows one second of slack on the 30 played.
        Assert.True(charger.charger.storedCharge >= 29f);
        slot.ShowDetailsPanel();
        charger.SelectChargingSlot();
        charger.DischargeCharge();
        // Discharging empties the store completely into the selected artifact.
        Assert.Equal(0f, charger.charger.storedCharge);
        Assert.True(artifact.charge > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RelicActivatedProducesThenDeactivatesOnCooldown()
    {
        GameManager GM = NewGame("relic");
        GM.relicMgr.UnlockReliquary();
        GM.ChangeTabs(GM.relicGroup);
        // A slot whose parent is the inactive container holds a relic on the shelf, not an active
        // one.
        RelicSlot shelf = GM.relicMgr.GetComponentsInChildren<RelicSlot>().First(s => s.transform.parent.name == "inactiveSlotContainer");
        Relic relic = shelf.relic;
        shelf.ShowDetails();
        // Counts images whose name starts with productionImage. There must be one per resource the
        // relic produces.
        Assert.Equal(relic.GetData().productionRes.Count, GM.relicMgr.GetComponentsInChildren<Image>().Count(i => i.name.StartsWith("productionImage")));
        shelf.ActivateRelic();
        GM.relicMgr.ConfirmAction();
        Assert.True(relic.active);
        Assert.Same(relic, GM.relicMgr.activeSlots[0].relic);

        ResourceType produced = relic.GetData().productionRes[0];
        double before = GM.player.GetResource(produced).amount;
        // Stays away for one trigger time plus a minute, so at least one production tick occurs.
        GM.InstantOfflineProgress(relic.triggerTime + 60f);
        GM.CloseOfflineProgress();
        Assert.True(GM.player.GetResource(produced).amount > before);

        GM.relicMgr.activeSlots[0].FastDeactivate();
        GM.relicMgr.ConfirmAction();
        Assert.False(relic.active);
        Assert.Null(GM.relicMgr.activeSlots[0].relic);
        // on its cooldown it can't be activated again
        shelf = GM.relicMgr.GetComponentsInChildren<RelicSlot>().First(s => s.relic == relic);
        shelf.ActivateRelic();
        GM.relicMgr.ConfirmAction();
        // The confirmed activation leaves the relic inactive while it is cooling down.
        Assert.False(relic.active);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RelicEquippedOnAHeroGoesOnItsEquipCooldown()
    {
        GameManager GM = NewGame("bearer");
        Hero hero = GM.player.heroes[0];
        GM.relicMgr.UnlockReliquary();
        GM.ChangeTabs(GM.heroesGroup);
        // Includes inactive slots, then opens this hero's details. The equipment panel then makes
        // this hero the target of the equip.
        GM.heroMgr.GetComponentsInChildren<HeroManagerSlot>(true).First(s => s.hero == hero).ShowMyDetails();
        GM.heroMgr.SwitchHeroDetailsPanel("equipment");
        GM.ChangeTabs(GM.relicGroup);
        RelicSlot shelf = GM.relicMgr.GetComponentsInChildren<RelicSlot>().First(s => s.transform.parent.name == "inactiveSlotContainer");
        Relic relic = shelf.relic;

        shelf.FastEquip();
        // FastEquip only asks. The inventory manager's confirmation completes the equip.
        GM.inventoryMgr.ConfirmRelicEquip();

        Assert.Equal(relic.id, hero.equippedRelicID);
        Assert.True(relic.equipCooldown > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ComputingFoundryMakesChips()
    {
        GameManager GM = NewGame("compy");
        GM.computingMgr.UnlockComputing();
        GM.ChangeTabs(GM.computingGroup);
        FoundrySlot slot = GM.computingMgr.GetComponentsInChildren<FoundrySlot>()[0];
        ResourceType chip = slot.foundry.currentlyProducing;
        double chips = GM.player.GetResource(chip).amount;
        // Plays one chip duration plus five seconds, so exactly one chip is produced.
        Program.Play(GM, CustomFunx.GetChipDuration(chip) + 5f);

        Assert.Equal(chips + 1, GM.player.GetResource(chip).amount);
        // a compute upgrade is refused while there is no compute to pay with
        GM.computingMgr.SwapTab(4);
        ComputeUpgBox box = GM.computingMgr.upgradesContainer.GetComponentsInChildren<ComputeUpgBox>()[0];
        box.Upgrade();
        // Upgrade without compute leaves the level at 0.
        Assert.Equal(0, box.computeUpgrade.level);
        Assert.Empty(Engine.Exceptions);
    }

    // The upgrades page, turned until the box of the upgrade shows.
    static ComputeUpgBox FindUpgradeBox(GameManager GM, int id)
    {
        GM.computingMgr.SwapTab(4);
        // Turns at most 20 pages, then throws, so a missing upgrade fails the test instead of
        // looping forever.
        for (int page = 0; page < 20; page++)
        {
            // FirstOrDefault returns null when the current page lacks the id. The next page is
            // tried after that.
            ComputeUpgBox box = GM.computingMgr.upgradesContainer.GetComponentsInChildren<ComputeUpgBox>().FirstOrDefault(b => b.computeUpgrade.id == id);
            if (box != null)
                return box;
            GM.computingMgr.ChangeUpgPage(1);
        }
        throw new InvalidOperationException("no box shows upgrade " + id);
    }

    [Fact]
    public void ComputeUpgradeRaisesItsOwnBonus()
    {
        GameManager GM = NewGame("tuner");
        GM.computingMgr.UnlockComputing();
        GM.ChangeTabs(GM.computingGroup);
        // the fifth upgrade of the compute, RAM and storage rows, each paid with its component, and intervention power
        // paid with compute
        foreach ((int id, GlobalModTypes bonus) in new[] { (5024, GlobalModTypes.compGlobalCompute), (5044, GlobalModTypes.compGlobalRam), (5064, GlobalModTypes.compGlobalStorage), (24, GlobalModTypes.interventionPower) })
        {
            ComputeUpgBox box = FindUpgradeBox(GM, id);
            ComputeUpgradeData data = box.computeUpgrade.GetData();
            // An upgrade costs either a resource or a component. When resCost is null, the
            // component cost is given instead.
            if (data.resCost != null)
                GM.player.GainResource(data.resCost.type, data.resCost.amount, GM, true);
            else
                GM.player.computing.GainComponent(data.compCost.id, data.compCost.GetAmount());
            // Reads the multiplicative global modifier before upgrading, so only the change is
            // compared.
            double before = GM.GetGlobalModValue(bonus, true, ModType.mult);
            box.Upgrade();
            GM.computingMgr.ConfirmAction();
            Assert.Equal(1, box.computeUpgrade.level);
            // One level adds exactly perLevelValue to that global modifier, checked to four
            // decimal places.
            Assert.Equal(before + data.perLevelValue, GM.GetGlobalModValue(bonus, true, ModType.mult), 4);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FabricatorMakesTheFirstComponentsFromTheChips()
    {
        GameManager GM = NewGame("fabber");
        GM.computingMgr.UnlockComputing();
        GM.ChangeTabs(GM.computingGroup);
        GM.computingMgr.SwapTab(1);
        // Takes the first component box of each kind listed on the fabricator tab.
        ComponentBox power = GM.computingMgr.powerContainer.GetComponentsInChildren<ComponentBox>()[0];
        ComponentBox storage = GM.computingMgr.storageContainer.GetComponentsInChildren<ComponentBox>()[0];
        ComponentBox ram = GM.computingMgr.ramContainer.GetComponentsInChildren<ComponentBox>()[0];

        power.QuickBuy();
        GM.computingMgr.ConfirmAction();
        storage.QuickBuy();
        GM.computingMgr.ConfirmAction();
        // Each QuickBuy only takes effect after ConfirmAction.
        Assert.Equal(1, GM.player.computing.GetComponent(power.componentID).GetAmount());
        Assert.Equal(1, GM.player.computing.GetComponent(storage.componentID).GetAmount());

        // the chips are spent: the next one waits for the foundry
        ram.QuickBuy();
        // With the chips spent, QuickBuy creates nothing, and no confirmation is opened here.
        Assert.Equal(0, GM.player.computing.GetComponent(ram.componentID).GetAmount());
        // Plays 900 seconds so the foundry makes enough chips for the RAM component.
        Program.Play(GM, 900f);
        ram.QuickBuy();
        GM.computingMgr.ConfirmAction();
        Assert.Equal(1, GM.player.computing.GetComponent(ram.componentID).GetAmount());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MainframeGetsAFabricatedPowerSupply()
    {
        GameManager GM = NewGame("frame");
        GM.computingMgr.UnlockComputing();
        GM.ChangeTabs(GM.computingGroup);
        // With this flag off, the test makes no ConfirmAction call after FabricateComponent.
        GM.player.computing.confirmFabricator = false;
        // Gives the true cost of component 100 as computed for this game, so the fabrication can
        // be paid.
        foreach (Resource cost in new ComponentData(100).GetTrueCost(GM))
            GM.player.GainResource(cost.type, cost.amount, GM);

        GM.computingMgr.ShowCompDetailsPanel(100, null);
        GM.computingMgr.FabricateComponent(true);
        // Selects mainframe cell (4, 3) as the install target before choosing the component type.
        GM.computingMgr.GetMainframeCell(4, 3).SelectCell();
        GM.computingMgr.SelectComponentType(0);
        GM.computingMgr.QuickInstallComponent(0);

        Assert.Single(GM.player.computing.loadedComponents);
        // A positive power generation shows that the installed part is a working power supply.
        Assert.True(GM.player.computing.currentPowerGen > 0);
        Assert.Empty(Engine.Exceptions);
    }
}
