/*
 * Plays the gear features through the host's scenes. Each test starts a seeded game with its own
 * save folder from GameTest, then drives the same managers and UI slots a player would click. It
 * then checks the player's lists and the objects the slots hold. Tests that let game time pass
 * with Program.Play end by asserting that the engine recorded no exceptions, so a failure inside
 * an update shows up even when the checked values look right. No state is shared between tests:
 * each one unlocks or sets up what it needs, such as the library, the dojo or a faction, before
 * opening its tab.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The gear jobs: inventory and equipment, the dojo, the library, factions, the bestiary and the mystic tower.
public class GearTests : GameTest
{
    [Fact]
    public void GearIsGainedEquippedAndUnequipped()
    {
        // heroes[0] is the hero a new game starts with; the other tests rely on it too.
        GameManager GM = NewGame("gear");
        Hero hero = GM.player.heroes[0];
        // the tutorial's boxers, as the first map hands them out
        GM.inventoryMgr.GainItem(new Equipment(99999, GM, Feature.adventure, 1, 1, false, false, 1), false, Feature.adventure);
        // Single fails the test unless exactly one item with this id reached the equipment list,
        // so a duplicated or lost gain is caught here.
        Equipment boxers = GM.player.inv.equipment.Single(e => e.id == 99999);

        // the hero's equipment panel, then the boxers clicked once to compare and once to equip
        GM.ChangeTabs(GM.heroesGroup);
        // The true argument includes inactive children, so the hero's slot is found whether or not
        // it is shown.
        GM.heroMgr.GetComponentsInChildren<HeroManagerSlot>(true).First(s => s.hero == hero).ShowMyDetails();
        GM.heroMgr.SwitchHeroDetailsPanel("equipment");
        // The boxers' UI slot is found by the item it holds, not by its position.
        InventorySlot slot = GM.inventoryUI.equipmentSlots.First(s => s.item == boxers);
        slot.ClickSlot();
        slot.ClickSlot();

        // Equipping moves the item: it sits in the legs slot and is no longer in the inventory
        // list.
        Assert.Same(boxers, hero.GetEquipped(EquipSlot.legs));
        Assert.DoesNotContain(boxers, GM.player.inv.equipment);

        // The cast turns the EquipSlot value into the slot number that UnequipSlot takes.
        GM.inventoryMgr.UnequipSlot((int)EquipSlot.legs);
        Assert.Null(hero.GetEquipped(EquipSlot.legs));
        Assert.Contains(boxers, GM.player.inv.equipment);
        // The returned item goes back into the list, and the UI slot at the same index holds it,
        // so the slots follow the list's order.
        Assert.Same(boxers, GM.inventoryUI.equipmentSlots[GM.player.inv.equipment.IndexOf(boxers)].item);
    }

    [Fact]
    public void ConsumablesStackGoToTheBagAndGetUsedUp()
    {
        GameManager GM = NewGame("potions");
        // Two gains of 2 with the same id must merge into one stack of 4 rather than two entries.
        GM.inventoryMgr.GainItem(new Item(1000, 2), false, Feature.adventure);
        GM.inventoryMgr.GainItem(new Item(1000, 2), false, Feature.adventure);
        Item potions = Assert.Single(GM.player.inv.consumables);
        Assert.Equal(4, potions.quantity);

        GM.ChangeTabs(GM.inventoryGroup);
        // Clicking the consumable with the inventory tab open moves the whole stack into the
        // adventure bag: 4 leave the inventory and 4 arrive in the bag.
        GM.inventoryUI.consumableSlots[0].ClickSlot();
        Assert.Empty(GM.player.inv.consumables);
        Assert.Equal(4, GM.player.inv.advBag.Single(i => i.id == 1000).quantity);

        // Using 3 of 4 leaves 1; using the last one removes the entry from the bag instead of
        // leaving a stack of 0.
        GM.inventoryMgr.DestroyConsumable(1000, 3, Feature.adventure);
        Assert.Equal(1, GM.player.inv.advBag.Single(i => i.id == 1000).quantity);
        GM.inventoryMgr.DestroyConsumable(1000, 1, Feature.adventure);
        Assert.Empty(GM.player.inv.advBag);
    }

    [Fact]
    public void BagAutomationDepositsDropsAndRefillsUsedUpItems()
    {
        GameManager GM = NewGame("packer");
        // The first 2 are clicked over into the bag as in the test above, so the bag already holds
        // this id before purchases 50 and 51 are bought.
        GM.inventoryMgr.GainItem(new Item(1000, 2), false, Feature.adventure);
        GM.ChangeTabs(GM.inventoryGroup);
        GM.inventoryUI.consumableSlots[0].ClickSlot();
        GM.player.GetPurchase(50).BuyThis();
        GM.player.GetPurchase(51).BuyThis();

        // a drop of what the bag holds goes into the bag
        GM.inventoryMgr.GainItem(new Item(1000, 3), false, Feature.adventure);
        // Traced: the 2 already in the bag plus the drop of 3 give 5, and nothing is left in the
        // inventory.
        Assert.Equal(5, GM.inventoryMgr.GetSpecificItemFromBag(1000).quantity);
        Assert.Empty(GM.player.inv.consumables);

        // what is bought stays in the inventory, and refills the bag once the bag runs out
        GM.inventoryMgr.GainItem(new Item(1000, 4), false, Feature.apothecary);
        // Using all 5 empties the bag; the 4 gained through the apothecary then move over, so the
        // bag shows 4 and the inventory is empty again.
        GM.inventoryMgr.DestroyConsumable(1000, 5, Feature.adventure);
        Assert.Equal(4, GM.inventoryMgr.GetSpecificItemFromBag(1000).quantity);
        Assert.Empty(GM.player.inv.consumables);
    }

    [Fact]
    public void StacksAndSlotsAreCapped()
    {
        GameManager GM = NewGame("hoarder");
        // The caps are read from the manager, so the test holds for whatever sizes it is set to.
        int stack = GM.inventoryMgr.maxConsumeStackSize;
        int slots = GM.inventoryMgr.invConsumableSize;

        // Worked case: with a stack of 10 and 4 slots, 47 are gained; four full stacks of 10 are
        // kept, the count is 40, and the 7 extra are not kept.
        GM.inventoryMgr.GainItem(new Item(1000, stack * slots + 7), false, Feature.adventure);

        Assert.Equal(slots, GM.player.inv.consumables.Count);
        Assert.All(GM.player.inv.consumables, i => Assert.Equal(stack, i.quantity));
        Assert.Equal(stack * slots, GM.inventoryMgr.GetItemCountFromInventory(1000, ItemType.item));
    }

    [Fact]
    public void HeroTrainsAtTheDojo()
    {
        GameManager GM = NewGame("dojo");
        Hero hero = GM.player.heroes[0];
        GM.dojoMgr.InitializeDojo();
        GM.ChangeTabs(GM.dojoGroup);

        DojoSlot slot = GM.dojoMgr.GetComponentsInChildren<DojoSlot>(true)[0];
        slot.ShowSelectHeroPanel();
        // Picking the hero in the select panel assigns it to the slot's training item, which is
        // checked by id.
        GM.dojoMgr.GetComponentsInChildren<DojoHeroSlot>(true).First(s => s.hero == hero).SelectThisHero();
        TrainingItem item = slot.trainingItem;
        Assert.Equal(hero.id, item.assignedHeroId);

        // The item's own effort left is kept, to see whether the item wore down during the two
        // minutes of play.
        float wear = item.effortToNextLevelLeft;
        Program.Play(GM, 120f);

        DojoProgress progress = hero.GetDojoProgress(item.id);
        // Either form of progress passes: effort below the level's full amount, or a level already
        // gained, which may have reset the effort.
        Assert.True(progress.effortToNextLevelLeft[0] < progress.effortToNextLevel[0] || progress.level[0] > 0);
        // The item likewise passes if it wore down or has switched to repairing, where its effort
        // may be no lower than before.
        Assert.True(item.effortToNextLevelLeft < wear || item.currentActivity == DojoActivity.repairing);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeroStudiesABookAtTheLibrary()
    {
        GameManager GM = NewGame("reader");
        Hero hero = GM.player.heroes[0];
        GM.player.library.UnlockLibrary(GM);
        GM.ChangeTabs(GM.libraryGroup);

        // The first slot holding an account-level book is chosen; the study call makes the game's
        // only hero its reader.
        BookSlot slot = GM.libraryMgr.GetComponentsInChildren<BookSlot>(true).First(s => s.accountLevelBook != null);
        slot.ShowBookDetails();
        GM.libraryMgr.StudySelectedBook();
        Book book = GM.libraryMgr.selectedBook;
        Assert.Equal(book.id, hero.currentBook);
        Assert.Equal(hero.id, book.hero_reader_id);

        Program.Play(GM, 600f);

        // Hero-type books keep their progress on the hero, looked up by id with GetBook; other
        // books keep it on the selected book itself.
        Book progress = book.GetData().type == BookType.hero ? hero.GetBook(book.id) : book;
        // Ten minutes of play must finish a chapter or at least start the current one.
        Assert.True(progress.chaptersComplete > 0 || progress.currentChapterProgress > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LibraryUpgradesSpendTheirPoints()
    {
        GameManager GM = NewGame("librarian");
        GM.player.library.UnlockLibrary(GM);
        // A freshly unlocked library has no points; XP is then granted 1 at a time until 2 points
        // are available, stopping after 1000 grants either way.
        Assert.Equal(0, GM.player.library.GetAvailableUpgradePoints(GM));
        for (int i = 0; i < 1000 && GM.player.library.GetAvailableUpgradePoints(GM) < 2; i++)
            GM.libraryMgr.libraryFeature.GainXP(1, GM);
        GM.ChangeTabs(GM.libraryGroup);
        GM.libraryMgr.ToggleOverlay();
        // Single also checks that exactly one slot carries upgrade 0.
        LibraryUpgradeSlot speed = GM.libraryMgr.GetComponentsInChildren<LibraryUpgradeSlot>(true).Single(s => s.upgrade == 0);
        int points = GM.player.library.GetAvailableUpgradePoints(GM);
        Assert.True(points > 0);

        // The loop runs points + 1 times, one more than can be paid for: with 2 points there are
        // three Upgrade calls, and the last one must be refused.
        for (int i = 0; i <= points; i++)
            speed.Upgrade();

        // The level equals the points, none are left, and the button is disabled once nothing can
        // be spent.
        Assert.Equal(points, GM.player.library.upgradeLevels[0]);
        Assert.Equal(0, GM.player.library.GetAvailableUpgradePoints(GM));
        Assert.False(speed.upgradeButton.interactable);
    }

    [Fact]
    public void PlayerJoinsAFactionAndPaysTheFee()
    {
        GameManager GM = NewGame("joiner");
        GM.player.Unlock(Unlocks.factions);
        GM.factionMgr.UnlockFaction(1);
        GM.factionMgr.UnlockFaction(2);
        GM.ChangeTabs(GM.factionGroup);
        // Factions 1 and 2 are unlocked so that both show as slots. Faction 2 is joined first, and
        // fee keeps its original join cost as the amount paid later.
        FactionSlot slot = GM.factionMgr.availableFactions.First(s => s.faction != null && s.faction.id == 2);
        Resource fee = slot.faction.GetData().joinCost;
        // the player gets the amount of a faction's fee, then asks to join it
        void PayAndJoin(FactionSlot joined, double amount)
        {
            GM.player.GainResource(joined.faction.GetData().joinCost.type, amount, GM, true);
            joined.SelectFaction();
            GM.factionMgr.ChangeFaction();
        }

        // too poor: nothing changes
        GM.player.SpendResource(fee.type, GM.player.GetResource(fee.type).amount);
        PayAndJoin(slot, 0);
        Assert.Equal(0, GM.player.currentFactionID);

        // Paying exactly the fee joins faction 2 and spends the whole balance; the check allows 3
        // decimal places because amounts are doubles.
        PayAndJoin(slot, fee.amount);
        Assert.Equal(2, GM.player.currentFactionID);
        Assert.Equal(0, GM.player.GetResource(fee.type).amount, 3);
        Assert.Same(slot.faction, GM.factionMgr.currentFaction);

        // the faction's standing grows as time passes
        double exp = slot.faction.exp;
        // 310 seconds of play must add to the joined faction's exp.
        Program.Play(GM, 310f);
        Assert.True(slot.faction.exp > exp);

        // each time a faction is joined again, its fee grows
        FactionSlot other = GM.factionMgr.availableFactions.First(s => s.faction != null && s.faction.id == 1);
        // Joining faction 1 with its own fee leaves faction 2. One payment of the original fee is
        // then not enough to rejoin it; the second payment is, and that join again spends the
        // whole balance.
        PayAndJoin(other, other.faction.GetData().joinCost.amount);
        Assert.Equal(1, GM.player.currentFactionID);
        PayAndJoin(slot, fee.amount);
        Assert.Equal(1, GM.player.currentFactionID);
        PayAndJoin(slot, fee.amount);
        Assert.Equal(2, GM.player.currentFactionID);
        Assert.Equal(0, GM.player.GetResource(fee.type).amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BestiaryShowsTheEnemiesOfAWorld()
    {
        GameManager GM = NewGame("hunter");
        // The overworld map is explored for five minutes, so that some enemies of world 1 are
        // killed before the bestiary opens.
        GM.mapSelectionMgr.mapNode.SelectMap((int)MapType.overworld);
        GM.adventureMgr.ExploreMapButtonClick();
        Program.Play(GM, 300f);

        GM.ChangeTabs(GM.bestiaryGroup);
        GM.bestiaryMgr.LoadWorld(1);
        // Only active slots count as shown; the first one whose bestiary entry records kills is
        // used.
        BeastiarySlot[] shown = GM.bestiaryMgr.beastiarySlots.Where(s => s.gameObject.activeSelf).ToArray();
        Assert.NotEmpty(shown);
        BeastiarySlot killed = shown.First(s => GM.player.GetBeastiaryEntry(s.enemy.id, GM).metrics.GetMetricValue(MetricType.kills) > 0);
        // A killed enemy's details button is enabled, and loading its details puts its name in the
        // selected-enemy text.
        Assert.True(killed.loadDetailsButton.interactable);

        killed.LoadDetails();
        Assert.Equal(killed.enemy.name, GM.bestiaryMgr.selectEnemyText.text);
        // the portal tab lists the portals found: none yet
        GM.bestiaryMgr.SwitchMapType((int)MapType.infinity);
        // No Image under the portal container means that no portal entry is drawn.
        Assert.Empty(GM.bestiaryMgr.portalContainer.GetComponentsInChildren<UnityEngine.UI.Image>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MysticTowerSlidersNerfGainsAndEnemies()
    {
        GameManager GM = NewGame("mystic");
        GM.ChangeTabs(GM.towerGroup);
        // the player slides activity xp and equipment gains down
        GM.mysticMgr.adjusterSliders[2].value = 0.5f;
        GM.mysticMgr.adjusterSliders[5].value = 0.25f;
        // AdjustersChanged applies the slider values. Afterwards, 0.5 shows as the activity xp
        // adjust, its nerf and the overworld enemy strength, while 0.25 shows as the dungeon enemy
        // strength.
        GM.mysticMgr.AdjustersChanged();

        Assert.Equal(0.5, GM.player.tower.activityXpAdjust);
        Assert.Equal(0.5, GM.mysticMgr.GetNerf(AdjusterType.activityXp));
        // An adjuster that was not slid reads 1.
        Assert.Equal(1, GM.mysticMgr.GetNerf(AdjusterType.skillXp));
        Assert.Equal(0.5, GM.mysticMgr.overworldEnemyStrength, 6);
        Assert.Equal(0.25, GM.mysticMgr.dungeonEnemyStrength, 6);
    }
}
