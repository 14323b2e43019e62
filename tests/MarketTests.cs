/*
 * Drives a full game through the same manager methods the store buttons call, then checks the
 * player's resources, inventory and feature state against what each store should have done.
 * OpenMarket is the base of every test: it starts a game, seeds the engine's randomness and
 * unlocks the marketplace, and OpenApothecary, OpenBazaar and OpenBanker build on it for their
 * stores. Many steps must follow the order the UI imposes, such as selecting a slot before
 * changing a quantity or confirming, or running SetupOnStartup after an unlock so the managers see
 * the new feature. Each test ends by asserting that Engine.Exceptions stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The marketplace and its stores, played through the host's scenes as the player reaches them.
public class MarketTests : GameTest
{
    // The market building is built: the market opens with the quests and the cheese mints (FortressMgr calls UnlockMarket).
    static GameManager OpenMarket(string user)
    {
        GameManager GM = Program.StartGame(user);
        // The seed is set after StartGame, so the random draws that follow, such as store restocks
        // and quest rolls, repeat from run to run and counts like stock sizes stay stable.
        Engine.SetRandomSeed(1);
        GM.marketplaceMgr.UnlockMarket();
        return GM;
    }

    // As Map.CompleteMap unlocks the alchemist.
    static void UnlockAlchemy(GameManager GM)
    {
        GM.player.GetFeature(Feature.alchemy).Unlock(GM, false);
        // Emptying the first vat means every test that loads vat 0 starts from an idle alchemizer.
        GM.player.alchemist.alchemyVats[0].contents = null;
        // The marketplace is set up again after the unlock so its alchemist button picks up the
        // newly unlocked feature, which the hub test checks.
        GM.marketplaceMgr.SetupOnStartup();
    }

    // The player picks an alchemizer and the wood to transmute in it.
    static void PickWoodForVat(GameManager GM, AlchemizerSlot vat)
    {
        vat.SelectVat();
        // The picks go in the UI's order, mode then source type then source, and index 0 in each
        // is what these tests treat as wood.
        GM.alchemyMgr.SelectAlchemyMode(0);
        GM.alchemyMgr.SelectSourceResType(0);
        GM.alchemyMgr.SelectSourceRes(0);
    }

    // The player loads an alchemizer: transmute wood into wood2.
    static void LoadWoodIntoVat(GameManager GM, AlchemizerSlot vat, string amount)
    {
        PickWoodForVat(GM, vat);
        // The amount is typed before the x0 button is pressed, because pressing 0 reads the typed
        // text, as the capping checks in the alchemist test show.
        GM.alchemyMgr.resLoadInputText.text = amount;
        GM.alchemyMgr.ChangeAmountToLoadButton(0);
        GM.alchemyMgr.SelectOutputRes(0);
        // StartConversion is the step that takes the wood and, as the vat-size test shows, does
        // nothing unless the player can pay in mullets.
        GM.alchemyMgr.StartConversion();
    }

    [Fact]
    public void MarketplaceDirectsToEachOpenStore()
    {
        GameManager GM = OpenMarket("hub");
        UnlockAlchemy(GM);

        Assert.True(GM.player.GetFeature(Feature.marketplace).unlocked);
        Assert.True(GM.player.GetFeature(Feature.quests).unlocked);
        // Alchemy was unlocked by UnlockAlchemy and armory was not, so only one of the two store
        // buttons is live.
        Assert.True(GM.marketplaceMgr.alchemistButton.interactable);
        Assert.False(GM.marketplaceMgr.armoryButton.interactable);
        GM.marketplaceMgr.DirectToAlchemist();
        // Directing to a store also moves the game to the marketplace tab.
        Assert.Equal(GM.marketplaceGroup, GM.currentTab);
        Assert.Equal(Feature.alchemy, GM.marketplaceMgr.openStore);
        Assert.True(GM.marketplaceMgr.alchemyScreen.interactable);
        GM.marketplaceMgr.DirectToQuestery();
        Assert.Equal(Feature.quests, GM.marketplaceMgr.openStore);
        // Opening the questery turns the alchemy screen off, so only the open store's screen takes
        // input.
        Assert.False(GM.marketplaceMgr.alchemyScreen.interactable);
        Assert.True(GM.marketplaceMgr.questScreen.interactable);
        GM.marketplaceMgr.CloseStore("quests");
        // Closing a store by name leaves openStore at Feature.adventure, the value these tests
        // read as no store open.
        Assert.Equal(Feature.adventure, GM.marketplaceMgr.openStore);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AlchemistTransmutesWoodOverTime()
    {
        GameManager GM = OpenMarket("alchemist");
        UnlockAlchemy(GM);
        GM.marketplaceMgr.DirectToAlchemist();
        GM.player.GainResource(ResourceType.wood, 1000, GM);
        // The large mullet balance pays for the conversion, which the vat-size test shows cannot
        // start without it.
        GM.player.GainResource(ResourceType.mullets, 1e6, GM);
        AlchemizerSlot vat = GM.alchemyMgr.alchemizerSlot[0];

        // x10 on an empty amount loads 10
        PickWoodForVat(GM, vat);
        GM.alchemyMgr.ChangeAmountToLoadButton(10);
        // With no amount entered, the x10 button gives 10 rather than multiplying zero.
        Assert.Equal(10, GM.alchemyMgr.enteredValue);
        // an amount typed past the vat's size, with less wood than that held, loads the wood held
        GM.alchemyMgr.resLoadInputText.text = "100000";
        GM.alchemyMgr.ChangeAmountToLoadButton(0);
        // Worked example: 100000 is typed but only 1000 wood is held, so the entered value drops
        // to 1000.
        Assert.Equal(1000, GM.alchemyMgr.enteredValue);

        // The helper retypes the amount as 100, so 100 of the 1000 wood goes into the vat and 900
        // stays.
        LoadWoodIntoVat(GM, vat, "100");
        Assert.Equal(900, GM.player.GetResource(ResourceType.wood).amount, 3);
        Assert.True(vat.alchemyVat.converting);
        // 600 is enough time for this load to finish, which the next assert checks.
        Program.Play(GM, 600);
        Assert.False(vat.alchemyVat.converting);
        vat.SelectVat();

        // Only more than 5 of the 100 wood is required, so the check does not tie the test to an
        // exact conversion rate.
        Assert.True(GM.player.GetResource(ResourceType.wood2).amount > 5);
        Assert.True(GM.player.GetFeature(Feature.alchemy).XP > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ApothecarySellsUsablesAndTakesDonations()
    {
        GameManager GM = OpenMarket("apothecary");
        GM.player.GetFeature(Feature.apothecary).Unlock(GM, false);
        // The manager is set up before the restock and before the marketplace setup, the same
        // order OpenApothecary uses.
        GM.apothecaryMgr.SetupOnStartup();
        GM.player.apothecary.RestockStore(GM);
        GM.marketplaceMgr.SetupOnStartup();
        GM.marketplaceMgr.DirectToApothecary("store");
        GM.player.GainResource(ResourceType.mullets, 1e9, GM);

        // QuickBuy buys from the first shelf slot in one click; the 1e9 mullets keep cost from
        // blocking it.
        GM.apothecaryMgr.storeSellSlotContainer.GetComponentsInChildren<StoreSellSlot>()[0].QuickBuy();
        Assert.Single(GM.player.inv.consumables);
        double credits = GM.player.GetResource(ResourceType.marketCredits).amount;
        // Buying from the apothecary earns market credits, giving a baseline for the donation
        // check.
        Assert.True(credits > 0);
        GM.apothecaryMgr.EnterDonateMode();
        // In donate mode the same QuickBuy call on an inventory slot donates the item, which
        // empties the consumables and raises credits.
        GM.apothecaryMgr.donateInventorySlots[0].QuickBuy();

        Assert.Empty(GM.player.inv.consumables);
        Assert.True(GM.player.GetResource(ResourceType.marketCredits).amount > credits);
        Assert.Empty(Engine.Exceptions);
    }

    // The apothecary unlocked and raised to level 3, where brewing and the brew database open.
    static GameManager OpenApothecary(string user)
    {
        GameManager GM = OpenMarket(user);
        GameFeature apothecary = GM.player.GetFeature(Feature.apothecary);
        apothecary.Unlock(GM, false);
        // Ten XP is fed at a time until level 3, and the 10000 cap ends the loop even if that
        // level is never reached.
        for (int i = 0; i < 10000 && apothecary.level < 3; i++)
            apothecary.GainXP(10, GM);
        GM.apothecaryMgr.SetupOnStartup();
        GM.marketplaceMgr.SetupOnStartup();
        return GM;
    }

    [Fact]
    public void ApothecaryBrewsAConsumableFromMaterials()
    {
        GameManager GM = OpenApothecary("brewer");
        GM.marketplaceMgr.DirectToApothecary("brew");
        // The selection panel fills brewingItemSelectionContainer, and the test brews whatever its
        // first slot holds.
        GM.apothecaryMgr.ShowBrewSelectItemPanel(0);
        InventorySlot slot = GM.apothecaryMgr.brewingItemSelectionContainer.GetComponentsInChildren<InventorySlot>()[0];
        foreach (int id in slot.data.brewIngredients)
            GM.inventoryMgr.GainItem(new Item(id, 2), false, Feature.adventure);
        GM.player.GainResource(ResourceType.marketCredits, 1e6, GM);

        slot.ClickSlot();
        // Worked example: 99 is asked for, but with two of each ingredient the quantity settles at
        // 2, so every ingredient box then shows 2.
        GM.apothecaryMgr.ChangeQuantityButton(99);
        CostBoxSimple[] ingredients = GM.apothecaryMgr.requiredBrewIngredients.Where(b => b.gameObject.activeSelf).ToArray();
        // The active ingredient boxes list the ingredient ids in the same order as the item's
        // brewIngredients.
        Assert.Equal(slot.data.brewIngredients, ingredients.Select(b => b.item.id));
        Assert.All(ingredients, b => Assert.Equal(2, b.item.quantity));
        GM.apothecaryMgr.StartBrewing();
        // Starting the brew takes all the materials, since exactly the required amounts were held.
        Assert.Empty(GM.player.inv.materials);
        // The wait is twice the computed brew time plus 60, which covers both items with a margin.
        Program.Play(GM, 2 * CustomFunx.CalcBrewingTime(slot.data.level, GM.apothecaryMgr.apothecaryBrewSpeedBonus) + 60);
        GM.apothecaryMgr.brewingSlots[0].CollectItemFromBrewer("inventory");

        // Both brewed items reach the inventory once collected, matching the quantity of 2.
        Assert.Equal(2, GM.inventoryMgr.GetItemCountFromInventory(slot.data.id, ItemType.item));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ApothecaryDatabaseShowsWhatAConsumableIsBrewedFrom()
    {
        GameManager GM = OpenApothecary("herbalist");
        GM.marketplaceMgr.DirectToApothecary("store");
        GM.apothecaryMgr.EnterDatabaseMode();
        // The first database item with exactly two ingredients is picked, so the recipe view has a
        // known length to compare.
        InventorySlot slot = GM.apothecaryMgr.databaseItemContainer.GetComponentsInChildren<InventorySlot>().First(s => s.data.brewIngredients.Count == 2);

        slot.ClickSlot();

        // Clicking a database entry fills brewContainer with one slot per ingredient, in recipe
        // order.
        Assert.Equal(slot.data.brewIngredients, GM.apothecaryMgr.brewContainer.GetComponentsInChildren<InventorySlot>().Select(s => s.data.id));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ArmoryBuysAndSellsEquipment()
    {
        GameManager GM = OpenMarket("armory");
        GM.player.GetFeature(Feature.armory).Unlock(GM, false);
        // Stock is reset before the manager setup so the shelf slots have equipment to show.
        GM.player.armorer.ResetStoreStock(GM);
        GM.armoryMgr.SetupOnStartup();
        GM.marketplaceMgr.DirectToArmory();
        GM.player.GainResource(ResourceType.mullets, 1e9, GM);
        int stock = GM.player.armorer.equipmentForSale.Count;

        for (int i = 0; i < 3; i++)
            GM.armoryMgr.armorySlots[0].QuickBuy();
        Assert.Equal(3, GM.player.inv.equipment.Count);
        Assert.Equal(stock - 3, GM.player.armorer.equipmentForSale.Count);

        // a piece clicked in the sell list gets the armorer's offer, and selling it pays that
        GM.armoryMgr.EnterSellMode();
        InventorySlot slot = GM.armoryMgr.equipmentSellContainer.GetComponentsInChildren<InventorySlot>()[0];
        Equipment piece = (Equipment)slot.item;
        // Clicking a piece in sell mode opens the offer box and shows that piece in it.
        slot.ClickSlot();
        Assert.True(GM.armoryMgr.offerBox.gameObject.activeSelf);
        Assert.Same(piece, GM.armoryMgr.offerShownSellBox.item);
        // The offer may be paid in any resource, so the balance is read for the offer's own type.
        double had = GM.player.GetResource(piece.sellOffer.type).amount;
        GM.armoryMgr.SellItem();
        Assert.DoesNotContain(piece, GM.player.inv.equipment);
        Assert.True(GM.player.GetResource(piece.sellOffer.type).amount > had);
        // Selling also gives the armory XP.
        Assert.True(GM.player.GetFeature(Feature.armory).XP > 0);

        // "sell all" sells every piece that isn't locked
        GM.player.inv.equipment[0].locked = true;
        // The confirm panel is opened first, as the player would, before SellAll runs.
        GM.armoryMgr.ShowConfirmSellAll();
        GM.armoryMgr.SellAll();
        // Three were bought and one sold, so two remain; the locked one stays and the other is
        // sold.
        Assert.True(Assert.Single(GM.player.inv.equipment).locked);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ArmoryChargesThePriceItsShelfShows()
    {
        GameManager GM = OpenMarket("haggler");
        GM.player.GetFeature(Feature.armory).Unlock(GM, false);
        // at level 15 the armory's achievement takes a cut off the armorer's prices
        GM.player.GetFeature(Feature.armory).GainXP(1e9, GM);
        GM.player.armorer.ResetStoreStock(GM);
        GM.armoryMgr.SetupOnStartup();
        GM.marketplaceMgr.DirectToArmory();
        // The bonus divides prices, so a value above 1 means a discount.
        Assert.True(GM.armoryMgr.armoryCostReduxBonus > 1);

        StoreSellSlot slot = GM.armoryMgr.armorySlots[0];
        Equipment piece = (Equipment)slot.item;
        // Worked example: a piece worth 1000 with a bonus of 1.25 is shown and charged at 800.
        double price = piece.GetValue() / GM.armoryMgr.armoryCostReduxBonus;
        Assert.Equal(DisplayConversions.Display_KMBT(price), slot.costText.text);
        double had = GM.player.GetResource(ResourceType.mullets).amount;
        // Exactly the price is granted with the flags off, so getting back to the old balance
        // after the buy proves the charge equals the shown price.
        GM.player.GainResource(ResourceType.mullets, price, GM, false, false, false);
        slot.QuickBuy();

        // The purchase box records the amount actually charged.
        Assert.Equal(price, GM.armoryMgr.purchaseCostBox.costResource.amount, 3);
        Assert.Contains(piece, GM.player.inv.equipment);
        Assert.Equal(had, GM.player.GetResource(ResourceType.mullets).amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    // The bazaar is opened (Map.CompleteMap unlocks it) and the player goes to its store.
    static GameManager OpenBazaar(string user)
    {
        GameManager GM = OpenMarket(user);
        GM.player.bazaar.UnlockBazaar(GM);
        GM.marketplaceMgr.SetupOnStartup();
        // The bazaar's store tab opens, giving the test its sell slots.
        GM.marketplaceMgr.DirectToBazaar("store");
        return GM;
    }

    [Fact]
    public void BazaarSellsMaterials()
    {
        GameManager GM = OpenBazaar("bazaar");
        GM.player.GainResource(ResourceType.mullets, 1e9, GM);
        StoreSellSlot slot = GM.bazaarMgr.storeSellSlots[0];
        // The id is read before buying, because the slot may show something else afterward.
        int id = slot.data.id, stock = GM.player.bazaar.itemStock.Count;

        slot.QuickBuy();

        Assert.Equal(id, GM.player.inv.materials.Single().id);
        Assert.Equal(stock - 1, GM.player.bazaar.itemStock.Count);
        // A bazaar purchase earns market credits as well.
        Assert.True(GM.player.GetResource(ResourceType.marketCredits).amount > 0);

        // the material's database entry counts the purchase
        GM.bazaarMgr.NavButtonPress("database");
        GM.bazaarMgr.databaseItemContainer.GetComponentsInChildren<InventorySlot>().First(s => s.data != null && s.data.id == id).ClickSlot();
        // Entry 2 of gainedFromText is the purchase count, and it reads 1 after the single buy.
        Assert.Equal("1", GM.bazaarMgr.gainedFromText[2].text);
        Assert.Empty(Engine.Exceptions);
    }

    // A trade for a material of a higher rarity and at least the same level asks more than one of the cheaper material.
    [Fact]
    public void BazaarTradesAskMoreOfACheaperMaterial()
    {
        GameManager GM = OpenBazaar("trader");
        GM.bazaarMgr.NavButtonPress("trade");

        // Only trades that go up in rarity without going down in level are checked.
        TradeOption[] upward = GM.player.bazaar.tradeOptions.Where(t => t.itemReceived.GetData().rarity > t.itemGiven.GetData().rarity && t.itemReceived.GetData().level >= t.itemGiven.GetData().level).ToArray();
        Assert.NotEmpty(upward);
        // Each such trade asks for more than one of the item given.
        Assert.All(upward, t => Assert.True(t.itemGiven.quantity > 1));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BazaarExchangesEmblemsUp()
    {
        GameManager GM = OpenBazaar("emblems");
        GM.bazaarMgr.NavButtonPress("emblems");
        // The first up-conversion box shows how many emblems it takes, so the test adds exactly
        // that many.
        int rate = GM.bazaarMgr.convertUpFromEmblem[0].item.quantity;
        // Item 10000 is the first emblem, and 10001 is what it converts into.
        GM.inventoryMgr.GainItem(new Item(10000, rate), false, Feature.adventure);
        GM.player.GainResource(ResourceType.marketCredits, 1e6, GM);
        // The emblems tab is opened again so its buttons reflect the emblems and credits just
        // gained.
        GM.bazaarMgr.NavButtonPress("emblems");
        Assert.True(GM.bazaarMgr.convertUpButton[0].interactable);

        GM.bazaarMgr.ConvertEmblem(0);

        Assert.Equal(10001, GM.player.inv.materials.Single().id);
        // The conversion also costs market credits.
        Assert.True(GM.player.GetResource(ResourceType.marketCredits).amount < 1e6);
        Assert.Empty(Engine.Exceptions);
    }

    // The banker is unlocked and the player opens his store in the marketplace.
    static GameManager OpenBanker(string user)
    {
        GameManager GM = OpenMarket(user);
        GM.player.GetFeature(Feature.banker).Unlock(GM, false);
        GM.bankerMgr.SetupOnStartup();
        // The marketplace tab is opened before the banker store is opened by name.
        GM.ChangeTabs(GM.marketplaceGroup);
        GM.marketplaceMgr.OpenStore("banker");
        return GM;
    }

    [Fact]
    public void BankerChangesMulletsIntoTheNextTier()
    {
        GameManager GM = OpenBanker("banker");
        GM.player.GainResource(ResourceType.mullets, 1000, GM);
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;

        GM.bankerMgr.SelectSourceMullet(0);
        GM.bankerMgr.SelectTargetMullet(1);
        // As the asserts show, each press of 10 multiplies the amount tenfold from 1: two presses
        // move 100, and four move 10000 in the cheese-mint test.
        GM.bankerMgr.ChangeAmount(10);
        GM.bankerMgr.ChangeAmount(10);
        GM.bankerMgr.ConfirmConversion();

        Assert.Equal(mullets - 100, GM.player.GetResource(ResourceType.mullets).amount, 3);
        // Worked example: 100 common mullets become 5 of the next tier, a rate of 20 to 1.
        Assert.Equal(5, GM.player.GetResource(ResourceType.mullets2).amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    // The six tiers of mullets the player holds, common to dragon.
    static double[] Wallet(GameManager GM)
    {
        // The array order matches the banker's mullet indices, so index 3 is mullets4 and index 5
        // is mullets6.
        return new[] { ResourceType.mullets, ResourceType.mullets2, ResourceType.mullets3, ResourceType.mullets4, ResourceType.mullets5, ResourceType.mullets6 }.Select(t => GM.player.GetResource(t).amount).ToArray();
    }

    // The banker has up-rates as far as anime mullets (mullets4); a target above that pays nothing and takes nothing.
    [Fact]
    public void BankerExchangesNothingUpPastAnimeMullets()
    {
        GameManager GM = OpenBanker("upward");
        GM.player.GainResource(ResourceType.mullets, 1000, GM);
        double[] wallet = Wallet(GM);

        GM.bankerMgr.SelectSourceMullet(0);
        GM.bankerMgr.SelectTargetMullet(1);
        GM.bankerMgr.ChangeAmount(10);
        GM.bankerMgr.ChangeAmount(10);
        // The amount is set while targeting the next tier; the target then changes to dragon
        // mullets, and confirming moves nothing.
        GM.bankerMgr.SelectTargetMullet(5);
        GM.bankerMgr.ConfirmConversion();
        Assert.Equal(wallet, Wallet(GM));

        // anime mullets into platinum
        GM.player.GainResource(ResourceType.mullets4, 5, GM);
        wallet = Wallet(GM);
        // Index 3 to index 4 is anime to platinum mullets, which also leaves the wallet unchanged.
        GM.bankerMgr.SelectSourceMullet(3);
        GM.bankerMgr.SelectTargetMullet(4);
        GM.bankerMgr.ChangeAmount(1);
        GM.bankerMgr.ConfirmConversion();

        Assert.Equal(wallet, Wallet(GM));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void QuestsAreClaimedFlushedAndUpgraded()
    {
        GameManager GM = OpenMarket("quester");
        GM.marketplaceMgr.DirectToQuestery();
        Quester quester = GM.player.quester;

        // The login quest is already met on a fresh game, so claiming it pays one quest crest.
        GM.questMgr.dailyQuestSlot.First(s => s.quest != null && s.quest.type == QuestType.login).QuickClaim();
        Assert.Equal(1, GM.player.GetResource(ResourceType.QuestCrest).amount);
        // Thirty-seven hours of time toward a flush yields exactly one flush.
        quester.TimeTowardsFlush(37 * 3600, GM);
        Assert.Equal(1, quester.flushes);
        Quest old = GM.questMgr.weeklyQuestSlot[0].quest;
        // Opening the quest's details selects it, so FlushQuest replaces that quest and uses up
        // the flush.
        GM.questMgr.weeklyQuestSlot[0].ShowQuestDetails();
        GM.questMgr.FlushQuest();
        Assert.DoesNotContain(old, quester.weeklyQuests);
        Assert.Equal(0, quester.flushes);

        GM.player.GainResource(ResourceType.QuestCrest, 100, GM);
        GM.questMgr.ShowUpgradePanel();
        GM.questMgr.upgradeSlotBox.GetComponentsInChildren<QuestUpgradeSlot>()[0].Upgrade();
        Assert.Equal(1, quester.GetQuestUpgrade(1).level);
        // The first upgrade raises the number of daily quests to four.
        Assert.Equal(4, quester.dailyQuests.Count);

        // the upgrades that ease quest requirements and component costs raise what those are divided by
        GM.computingMgr.UnlockComputing();
        foreach ((int id, GlobalModTypes divisor) in new[] { (7, GlobalModTypes.questRequirements), (1055, GlobalModTypes.compComponentCost) })
        {
            // Pages are turned until the wanted upgrade's slot is shown.
            while (!GM.questMgr.upgradeSlotBox.GetComponentsInChildren<QuestUpgradeSlot>().Any(s => s.questUpgrade.id == id))
                GM.questMgr.ChangeUpgradePage(1);
            double before = GM.GetGlobalModValue(divisor);
            GM.questMgr.upgradeSlotBox.GetComponentsInChildren<QuestUpgradeSlot>().First(s => s.questUpgrade.id == id).Upgrade();
            Assert.Equal(1, quester.GetQuestUpgrade(id).level);
            // Each upgrade raises its global divisor, which eases requirements or costs.
            Assert.True(GM.GetGlobalModValue(divisor) > before);
        }

        // with only the first world reached, the quests of the days to come ask for its enemies and drops
        for (int day = 0; day < 20; day++)
        {
            // Twenty resets of the daily quests test many rolls against the first-world-only
            // progress.
            quester.ResetDailyQuests(GM);
            foreach (Quest quest in quester.dailyQuests.Where(q => q.type == QuestType.kill || q.type == QuestType.usable || q.type == QuestType.equipment))
                Assert.NotEqual(0, quest.typeID);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MulleteriaSellsUsablesForDragonMullets()
    {
        GameManager GM = OpenMarket("mulleteria");
        GM.ChangeTabs(GM.marketplaceGroup);
        // The dragon mullet store sells usables, and the player is given 100 dragon mullets to
        // pay.
        GM.purchaseMgr.ShowDragonMulletStore();
        GM.player.GainResource(ResourceType.mullets6, 100, GM);
        double dragonMullets = GM.player.GetResource(ResourceType.mullets6).amount;
        PurchaseBox box = GM.purchaseMgr.usablesBoxContainer.GetComponentsInChildren<PurchaseBox>()[0];
        // stock[0] is the stock entry of the first usable box, which the buy lowers by one.
        int stock = GM.player.purchase.stock[0];

        box.ItemPurchase();
        // ItemPurchase only stages the buy; the confirm button completes it.
        GM.purchaseMgr.ConfirmPurchaseButtonPressed();

        Assert.Equal(box.itemData.id, GM.player.inv.consumables.Single().id);
        // A usable costs its baseValue in dragon mullets.
        Assert.Equal(dragonMullets - box.itemData.baseValue, GM.player.GetResource(ResourceType.mullets6).amount, 3);
        Assert.Equal(stock - 1, GM.player.purchase.stock[0]);
        Assert.Empty(Engine.Exceptions);
    }

    // A reset that isn't needed (the tavern's eviction count is still zero) is turned down and not counted as bought.
    [Fact]
    public void MulleteriaCountsNoResetItTurnsDown()
    {
        GameManager GM = OpenMarket("resets");
        GM.player.GetFeature(Feature.tavern).Unlock(GM, false);
        GM.player.GainResource(ResourceType.mullets6, 100, GM);
        GM.ChangeTabs(GM.marketplaceGroup);
        GM.purchaseMgr.ShowDragonMulletStore();
        GM.purchaseMgr.SwitchTab(1);
        // Tab 1 holds the resets, and 1050 is the reset the summary above describes.
        PurchaseBox box = GM.purchaseMgr.resetBoxContainer.GetComponentsInChildren<PurchaseBox>().First(b => b.purchaseData.id == 1050);
        // The button is live even though the reset is not needed; the refusal comes at confirm
        // time.
        Assert.True(box.purchaseBtn.interactable);

        box.OneTimePurchase();
        GM.purchaseMgr.ConfirmPurchaseButtonPressed();

        Assert.Equal(0, box.purchase.purchased);
        // 101 is the 100 granted plus the one dragon mullet already held after OpenMarket, so
        // nothing was charged.
        Assert.Equal(101, GM.player.GetResource(ResourceType.mullets6).amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ConvertingTenThousandMulletsEarnsACheeseMint()
    {
        GameManager GM = OpenBanker("cheeses");
        GM.player.GainResource(ResourceType.mullets, 20000, GM);
        double dragonMullets = GM.player.GetResource(ResourceType.mullets6).amount;
        // The first tier of achievement 4100 is the one the conversion should complete.
        Achievement cheev = GM.player.GetAchievement(GM.GetAchievementData(4100)).achievements[0];

        GM.bankerMgr.SelectSourceMullet(0);
        GM.bankerMgr.SelectTargetMullet(1);
        for (int i = 0; i < 4; i++)
            GM.bankerMgr.ChangeAmount(10);
        GM.bankerMgr.ConfirmConversion();

        Assert.True(cheev.completed > 0);
        // The completed achievement pays one dragon mullet, the cheese mint.
        Assert.Equal(dragonMullets + 1, GM.player.GetResource(ResourceType.mullets6).amount, 3);
        GM.cheevMgr.ChangePage(1);
        Assert.Equal(1, GM.cheevMgr.currentPage);
        // the first page shows the groups that need no feature by name
        GM.cheevMgr.ChangePage(-1);
        AchievementSlot first = GM.cheevMgr.achievementsBox.GetComponentsInChildren<AchievementSlot>()[0];
        Assert.Equal(GM.achievementData[0].groupName, first.cheevNameText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AlchemizerLoadIsCappedAtTheVatSizeAndMustBePaidFor()
    {
        GameManager GM = OpenMarket("vats");
        UnlockAlchemy(GM);
        GM.marketplaceMgr.DirectToAlchemist();
        GM.player.GainResource(ResourceType.wood, 100000, GM);
        AlchemizerSlot vat = GM.alchemyMgr.alchemizerSlot[0];

        // With no mullets to pay, the conversion does not start and the wood is left untouched.
        LoadWoodIntoVat(GM, vat, "100000");
        Assert.False(vat.alchemyVat.converting);
        Assert.Equal(100000, GM.player.GetResource(ResourceType.wood).amount, 3);
        GM.player.GainResource(ResourceType.mullets, 1e9, GM);
        LoadWoodIntoVat(GM, vat, "100000");

        Assert.True(vat.alchemyVat.converting);
        // The typed 100000 is cut to the vat's maximum size, and only that much wood leaves the
        // wallet.
        Assert.Equal(GM.alchemyMgr.currentMaxVatSize, vat.alchemyVat.contents.amount, 3);
        Assert.Equal(100000 - GM.alchemyMgr.currentMaxVatSize, GM.player.GetResource(ResourceType.wood).amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BankerChangesDownAndNeverMoreThanTheWallet()
    {
        GameManager GM = OpenBanker("wallet");

        GM.bankerMgr.SelectSourceMullet(5);
        GM.bankerMgr.SelectTargetMullet(4);
        // Asking for 99 presses' worth moves only what is held: the single dragon mullet.
        GM.bankerMgr.ChangeAmount(99);
        GM.bankerMgr.ConfirmConversion();

        Assert.Equal(0, GM.player.GetResource(ResourceType.mullets6).amount, 3);
        // Worked example: one dragon mullet becomes 4 of the tier below, added to the one already
        // held, for 5.
        Assert.Equal(1 + 4, GM.player.GetResource(ResourceType.mullets5).amount, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ApothecaryStorageCostsCreditsOverTime()
    {
        GameManager GM = OpenMarket("storage");
        GM.player.GetFeature(Feature.apothecary).Unlock(GM, false);
        GM.apothecaryMgr.SetupOnStartup();
        GM.player.apothecary.RestockStore(GM);
        GM.marketplaceMgr.DirectToApothecary("store");
        GM.player.GainResource(ResourceType.mullets, 1e9, GM);
        GM.apothecaryMgr.storeSellSlotContainer.GetComponentsInChildren<StoreSellSlot>()[0].QuickBuy();
        int bought = GM.player.inv.consumables[0].quantity;

        GM.apothecaryMgr.EnterStorageMode();
        GM.apothecaryMgr.inventoryStorageDisplayContainer.GetComponentsInChildren<InventorySlot>()[0].ClickSlot();
        // The 99 press moves the whole stack into storage, leaving no consumables in the
        // inventory.
        GM.apothecaryMgr.ChangeQuantityButton(99);
        GM.apothecaryMgr.TransferItemToOrFromStorage();
        Assert.Empty(GM.player.inv.consumables);
        Assert.Equal(bought, GM.player.apothecary.HowManyInStorage());
        double credits = GM.player.GetResource(ResourceType.marketCredits).amount;
        // After 301 of play time, storage has charged credits.
        Program.Play(GM, 301);

        Assert.True(GM.player.GetResource(ResourceType.marketCredits).amount < credits);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ApothecaryDistillsAnItemThatIsThenCollected()
    {
        GameManager GM = OpenMarket("distiller");
        GM.player.GetFeature(Feature.apothecary).Unlock(GM, false);
        GM.apothecaryMgr.SetupOnStartup();
        GM.player.apothecary.RestockStore(GM);
        GM.marketplaceMgr.DirectToApothecary("store");
        GM.player.GainResource(ResourceType.mullets, 1e9, GM);
        GM.apothecaryMgr.storeSellSlotContainer.GetComponentsInChildren<StoreSellSlot>()[0].QuickBuy();
        // The bought item's data is kept because the item leaves the inventory when the distiller
        // is loaded.
        ItemData bought = GM.player.inv.consumables[0].GetData();
        GM.player.GainResource(ResourceType.marketCredits, 1e6, GM);

        // the item clicked in the distiller's list, concentrated
        GM.apothecaryMgr.EnterDistillMode();
        GM.apothecaryMgr.ShowDistillerPanel();
        GM.apothecaryMgr.distillerInventoryContainer.GetComponentsInChildren<InventorySlot>()[0].ClickSlot();
        // The toggle is used here to concentrate, which the final check on concentratesTo relies
        // on.
        GM.apothecaryMgr.SetConcentrateOrDilute();
        GM.apothecaryMgr.ChangeQuantityButton(99);
        // Loading takes the whole stack, since 99 was pressed.
        GM.apothecaryMgr.LoadDistiller();
        DistillerSlot distiller = GM.apothecaryMgr.distillerSlots[0];
        Assert.True(distiller.distilling);
        Assert.Empty(GM.player.inv.consumables);
        // An hour of play is enough for this distillation to finish.
        Program.Play(GM, 3600);
        Assert.False(distiller.distilling);

        distiller.CollectItemFromDistiller("inventory");
        // The collected result is the concentrated form named by the original item's data.
        Assert.Contains(GM.player.inv.consumables, i => i.id == bought.concentratesTo);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MulleteriaAlchemizerUnlockAddsAVat()
    {
        GameManager GM = OpenMarket("alchemizer");
        UnlockAlchemy(GM);
        GM.player.GainResource(ResourceType.mullets6, 1000, GM);
        GM.ChangeTabs(GM.marketplaceGroup);
        GM.purchaseMgr.ShowDragonMulletStore();
        // Tab 3, page 1 holds the one-time unlocks, and 156 is the alchemizer unlock.
        GM.purchaseMgr.SwitchTab(3);
        GM.purchaseMgr.ChangePage(1);
        PurchaseBox box = GM.purchaseMgr.unlocksBoxContainer.GetComponentsInChildren<PurchaseBox>().First(b => b.purchaseData.id == 156);

        box.OneTimePurchase();
        GM.purchaseMgr.ConfirmPurchaseButtonPressed();

        Assert.Equal(2, GM.player.alchemist.alchemyVats.Count);
        Assert.True(GM.alchemyMgr.alchemizerSlot[1].gameObject.activeSelf);
        // A one-time purchase hides its button once it is bought.
        Assert.False(box.purchaseBtn.gameObject.activeSelf);
        // The wallet is the 1000 granted plus the one already held, minus the unlock's cost.
        Assert.Equal(1001 - box.purchaseData.cost, GM.player.GetResource(ResourceType.mullets6).amount, 3);

        // a usable bought after the one-time purchase's confirmation
        GM.purchaseMgr.SwitchTab(0);
        PurchaseBox usable = GM.purchaseMgr.usablesBoxContainer.GetComponentsInChildren<PurchaseBox>()[0];
        // A usable is bought after the unlock to check that the confirm step still works for a
        // normal purchase.
        usable.ItemPurchase();
        GM.purchaseMgr.ConfirmPurchaseButtonPressed();
        Assert.Equal(usable.itemData.id, GM.player.inv.consumables.Single().id);
        Assert.Empty(Engine.Exceptions);
    }
}
