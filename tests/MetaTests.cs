/*
 * Exercises the game's meta and shell features by driving a fresh GameManager for each test, built
 * by NewGame under its own username, through public methods, Program.Play for simulated seconds
 * and Engine.Step for single frames. Save files live on disk under that username and slot, so
 * tests that reload first save or quit and then read the file back through SaveLoadController or
 * Program.StartGame. Static state such as DataStorage.Authenticated, Scenes.menu and
 * Scenes.gameManager is shared across tests and has to be restored or waited on. Most tests end by
 * asserting that Engine.Exceptions is empty, so a logged exception anywhere during the run fails
 * them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The meta and shell jobs: save and backup, return to the menu and quit, offline progress, the daily reward,
// player upgrade points, time mullets, settings, hints and story, popups, navigation, help pages and cheats.
public class MetaTests : GameTest
{
    [Fact]
    public void BackupIsWrittenToTheSaveFolderAndShownInSettings()
    {
        GameManager GM = NewGame("backer");
        Program.Play(GM, 5f);
        // The label text becomes the backup file name: the assert below expects "before boss!" to
        // be stored as "before_boss_.sav", with the space and the exclamation mark each turned
        // into an underscore.
        GM.backupSaveInputLabel.text = "before boss!";
        GM.SaveBackup();

        // The settings tab is opened and a second is played so the backup info text has time to
        // refresh before it is checked.
        GM.ChangeTabs(GM.settingsGroup);
        Program.Play(GM, 1f);
        Assert.Contains("Saved", GM.backupSaveInfoText.text);
        GM.ShowSaveLoadInfoPanel();
        // The save location label is read as a folder path, and the backup is expected in its
        // "backup" subfolder.
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(GM.saveLocationText.text, "backup", "before_boss_.sav")));
        GM.HideSaveLoadInfoPanel();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackupIsLoadedFromTheMenuAfterReturningToIt()
    {
        GameManager GM = NewGame("returner");
        // The backup is taken before the 1000 mullets are added, so it holds the old amount while
        // the save written on returning to the menu holds the old amount plus 1000.
        GM.SaveBackup();
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;
        GM.player.GainResource(ResourceType.mullets, 1000, GM);

        GM.ReturnToMainMenu();
        // Steps at most 100 frames until the menu scene exists and has a positive epoch time, so a
        // failed scene load ends in failing asserts rather than an endless loop.
        for (int i = 0; i < 100 && (Scenes.menu == null || Scenes.menu.gameEpochTime <= 0); i++)
            Engine.Step();
        Scenes.menu.usernameInput.text = "returner";
        Scenes.menu.Login();
        SaveGameBox saved = Assert.Single(Scenes.menu.saveLoadPage.saveBoxContainer.GetComponentsInChildren<SaveGameBox>());
        // The single listed save carries the extra 1000 mullets, which shows that ReturnToMainMenu
        // saved the game before leaving.
        Assert.Equal(mullets + 1000, saved.save.player.GetResource(ResourceType.mullets).amount);

        // Switches the list to backup saves; after one frame it must again hold exactly one box,
        // now the backup.
        saved.ViewBackupSaves();
        Engine.Step();
        Assert.Single(Scenes.menu.saveLoadPage.saveBoxContainer.GetComponentsInChildren<SaveGameBox>()).LoadSavedGame();
        // Waits until a new GameManager has replaced GM and reports that its game has loaded.
        for (int i = 0; i < 100 && (Scenes.gameManager == GM || !Scenes.gameManager.gameHasBeenLoaded); i++)
            Engine.Step();
        // The pre-gain amount proves that the backup was loaded, not the regular save.
        Assert.Equal(mullets, Scenes.gameManager.player.GetResource(ResourceType.mullets).amount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void QuitSavesTheGame()
    {
        GameManager GM = NewGame("quitter");
        Program.Play(GM, 5f);
        // Quit is followed by one frame, after which the engine must report quitting and a save
        // must be readable from the current slot.
        GM.Quit();
        Engine.Step();

        Assert.True(Engine.HasQuit);
        Save save = SaveLoadController.LoadSave("quitter", GM.currentSaveSlot);
        Assert.NotNull(save);
        Assert.Equal(GM.player.heroes[0].name, save.player.heroes[0].name);
    }

    [Fact]
    public void CloudSaveRunsWhileAuthenticated()
    {
        GameManager GM = NewGame("clouder");
        // DataStorage.Authenticated is static, so the finally block resets it and later tests do
        // not run as an authenticated player.
        DataStorage.Authenticated = true;
        try
        {
            // The test relies on 1600 seconds of play being enough for at least one cloud upload
            // to run.
            Program.Play(GM, 1600f);
            Assert.Contains(CloudSave.GetCloudFileName("clouder"), GM.cloudSave.playerFiles);
            Assert.True(GM.cloudSave.epochModified > 0);
            GM.ChangeTabs(GM.settingsGroup);
            Program.Play(GM, 5f);
            Assert.StartsWith("Saved", GM.cloudSaveInfoText.text);
        }
        finally
        {
            DataStorage.Authenticated = false;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfflineTimeIsCollectedWhenTheSaveIsLoaded()
    {
        GameManager GM = NewGame("away");
        // the game was played two hours ago
        GM.gameEpochTime -= 7200;
        // Exploring a map before quitting gives the offline calculation something to produce.
        GM.mapSelectionMgr.mapNode.SelectMap((int)MapType.overworld);
        GM.adventureMgr.ExploreMapButtonClick();
        Program.Play(GM, 180f);
        GM.Quit();
        Engine.Step();
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;
        double timeMullets = GM.timeMullets.amount;

        GameManager loaded = Program.StartGame("away");

        // The two-hour shift plus the 180 seconds of play and the loading put the measured offline
        // time near 7200 seconds, and the range allows 100 to 300 seconds either way.
        Assert.InRange(loaded.player.offlineTime, 6900f, 7100f);
        Assert.True(loaded.player.GetResource(ResourceType.mullets).amount > mullets);
        // the report shows what was gained: resources, items, each hero's experience
        OfflineProgress report = loaded.offlineProgress;
        PopupHolder[] resources = report.resGainedGrid.GetComponentsInChildren<PopupHolder>();
        Assert.NotEmpty(resources);
        Assert.NotEqual("", resources[0].GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.NotEmpty(report.equipmentBox.GetComponentsInChildren<UnityEngine.UI.Image>());
        Assert.True(report.heroImage[0].gameObject.activeSelf);
        Assert.NotEqual("", report.heroXpText[0].text);
        // Offline time also adds time mullets, not just resources.
        Assert.True(loaded.timeMullets.amount > timeMullets);
        Assert.True(loaded.gameIsRunning);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfflineFortressProductionIsGainedAsTheReportShowsIt()
    {
        GameManager GM = NewGame("farmer");
        GM.player.fortress.UnlockFortress(GM);
        GM.ChangeTabs(GM.fortressGroup);
        BuildingSlot farm = GM.fortressMgr.GetBuildingSlot(1);
        farm.UnlockBuilding();
        // The wood pays for the farm build, which the FortressTests helper runs to level 1.
        GM.player.GainResource(ResourceType.wood, 1000, GM);
        FortressTests.BuildUpgrade(GM, farm, 5, 400f);
        Assert.Equal(1, farm.building.level);
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;

        // Simulates one hour away at once, without a reload.
        GM.InstantOfflineProgress(3600f);

        // the wallet gains once what the report shows (its first box is mullets)
        double gained = GM.player.GetResource(ResourceType.mullets).amount - mullets;
        PopupHolder shown = GM.offlineProgress.resGainedGrid.GetComponentsInChildren<PopupHolder>()[0];
        Assert.True(gained > 1000);
        // The report text must equal the gain formatted by Display_KMBT, so the wallet received
        // exactly the amount shown, not that amount twice.
        Assert.Equal(DisplayConversions.Display_KMBT(gained), shown.GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfflineProgressRunsTheFoundriesOnceComputingIsOpen()
    {
        GameManager GM = NewGame("chipper");
        GM.computingMgr.UnlockComputing();
        FoundrySlot slot = GM.computingMgr.GetComponentsInChildren<FoundrySlot>()[0];
        ResourceType chip = slot.foundry.currentlyProducing;
        double chips = GM.player.GetResource(chip).amount;

        // Three chip durations are simulated, but only two chips are required, which leaves room
        // for a first cycle that does not complete.
        GM.InstantOfflineProgress(CustomFunx.GetChipDuration(chip) * 3f);

        Assert.True(GM.player.GetResource(chip).amount >= chips + 2);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OldSaveHandsItsQueuedBuildsToTheFirstForeman()
    {
        GameManager GM = NewGame("veteran");
        GM.player.fortress.UnlockFortress(GM);
        // before 0.12.11 the builds were queued on the fortress
        GM.player.fortress.queuedBuilds.Add(new QueuedBuild(1, 5));
        GM.SaveGame(1);
        Save old = SaveLoadController.LoadSave("veteran", 1);
        // The version is set below 0.12.11 and the save is rewritten with ES3 at the same key and
        // path, so StartGame loads it as an old save and moves its queued builds.
        old.versionNumber = "0.12.10";
        ES3.Save(SaveLoadController.saveKey, old, SaveLoadController.GetSavePath("veteran", 1));

        GameManager loaded = Program.StartGame("veteran");

        // The one build on the fortress must now sit on the first foreman and keep building ID 1.
        QueuedBuild build = Assert.Single(loaded.player.fortress.foremen[0].queuedBuilds);
        Assert.Equal(1, build.buildingID);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InstantOfflineProgressAwardsTimeAndGains()
    {
        GameManager GM = NewGame("offline");
        GM.mapSelectionMgr.mapNode.SelectMap((int)MapType.overworld);
        GM.adventureMgr.ExploreMapButtonClick();
        Program.Play(GM, 180f);
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;

        GM.InstantOfflineProgress(3600f);
        GM.CloseOfflineProgress();

        // The hour passed in is recorded in full as bought time.
        Assert.Equal(3600f, GM.player.boughtTime);
        Assert.True(GM.player.GetResource(ResourceType.mullets).amount > mullets);
        Assert.True(GM.gameIsRunning);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NextDayGivesTheDailyRewardAndCountsTheStreak()
    {
        GameManager GM = NewGame("daily");
        int days = GM.player.uniqueDaysPlayed;
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;

        // Moves the clock one day, 86400 seconds, ahead; 30 seconds of play let the daily check
        // run before the panel is hidden.
        GM.gameEpochTime += 86400;
        Program.Play(GM, 30f);
        GM.HideDailyRewardPanel();

        Assert.Equal(days + 1, GM.player.uniqueDaysPlayed);
        // The day right after a day played raises the streak to 2.
        Assert.Equal(2, GM.player.loginStreak);
        Assert.True(GM.player.GetResource(ResourceType.mullets).amount > mullets);

        // a day missed breaks the streak
        GM.gameEpochTime += 2 * 86400;
        // A jump of two days adds one unique day but resets the streak to 1.
        Program.Play(GM, 30f);
        Assert.Equal(days + 2, GM.player.uniqueDaysPlayed);
        Assert.Equal(1, GM.player.loginStreak);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayerUpgradePointIsSpentConfirmedAndReset()
    {
        GameManager GM = NewGame("upgrader");
        GM.ToggleOverlay();
        // Node 200 is the upgrade that raises the time mullet cap, as the assert on
        // GetTimeMulletCap shows.
        FeatureUpgradeNode node = GM.upgNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>().First(n => n.data.id == 200);
        Assert.True(GM.pointsEarned - GM.pointsUsed >= 1);
        float cap = GM.GetTimeMulletCap();

        // UpgradeConfirmation only asks; ConfirmAction spends the point, after which pointsUsed
        // equals pointsEarned.
        node.UpgradeConfirmation();
        GM.ConfirmAction();
        Assert.Equal(1, node.upgrade.level);
        Assert.Equal(GM.pointsEarned, GM.pointsUsed);
        Assert.True(GM.GetTimeMulletCap() > cap);

        // no point left: nothing happens
        node.UpgradeConfirmation();
        Assert.Equal(1, node.upgrade.level);

        // time mullets held up to the raised cap are kept after the reset lowers it, also when more come in
        Resource timeMullets = GM.player.GetResource(ResourceType.mulletsTime);
        // Fills time mullets up to the raised cap, so after the reset the amount held is above the
        // lowered cap.
        GM.player.GainResource(ResourceType.mulletsTime, GM.GetTimeMulletCap(), GM);
        double held = timeMullets.amount;
        GM.ResetPlayerUpgrades();
        Assert.Equal(0, node.upgrade.level);
        Assert.Equal(0, GM.pointsUsed);
        Assert.True(held > GM.GetTimeMulletCap());
        GM.player.GainResource(ResourceType.mulletsTime, 1, GM);
        // Gaining 1 more leaves the amount unchanged: what is over the cap is neither cut down nor
        // added to.
        Assert.Equal(held, timeMullets.amount);

        // the next reset waits a day
        node.UpgradeConfirmation();
        GM.ConfirmAction();
        // This reset comes on the same day as the first one, so it does nothing and the level
        // stays at 1.
        GM.ResetPlayerUpgrades();
        Assert.Equal(1, node.upgrade.level);
    }

    [Fact]
    public void TimeMulletsSpeedTheGameUpUntilTheyRunOut()
    {
        GameManager GM = NewGame("mullet");
        GM.player.GainResource(ResourceType.mulletsTime, 10, GM);

        // Called with false, this switches the time mullets on, as the speed check after it shows.
        GM.headerMgr.ToggleTimeMullets(false);
        Assert.True(GM.gameSpeed > 1f);
        Program.Play(GM, 30f);

        // Ten time mullets are used up within 30 seconds; below 0.5 counts as empty, and then the
        // flag turns off and the speed returns to 1.
        Assert.True(GM.timeMullets.amount < 0.5);
        Assert.False(GM.timeMulletsActive.value);
        Assert.Equal(1f, GM.gameSpeed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SettingsBoxTogglesTheSetting()
    {
        GameManager GM = NewGame("settler");
        GM.ChangeTabs(GM.settingsGroup);
        SettingsBox box = GM.settingsMgr.settingsBoxes.First(b => b.settingType == SettingType.autoSave);

        // Switches autosave off; the test relies on 400 seconds of play being long enough that an
        // autosave would otherwise have created the save folder.
        box.ToggleSetting();
        Assert.False(GM.player.settings.IsEnabled(SettingType.autoSave));
        Program.Play(GM, 400f);

        Assert.False(System.IO.Directory.Exists(Program.SaveFolder("settler")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HintOkShowsTheNextHintAndTheStoryBoxPausesTheGame()
    {
        GameManager GM = NewGame("hinter");
        // Confirming the last hint box replaces it after one frame with one box whose next hint is
        // 10.
        HintBox hint = GM.hintParent.GetComponentsInChildren<HintBox>().Last();
        hint.ClickOK();
        Engine.Step();
        HintBox next = Assert.Single(GM.hintParent.GetComponentsInChildren<HintBox>());
        Assert.Equal(10, next.nextHintID);

        // Plot box 1 unlocks that story entry and pauses the game until it is closed.
        GM.GeneratePlotBox(1);
        Assert.False(GM.gameIsRunning);
        Assert.True(GM.player.GetPlotProgress(1).unlocked);
        GM.mainCanvas.GetComponentsInChildren<PlotPanel>().Last().CloseBox();
        Assert.True(GM.gameIsRunning);
        Assert.False(GM.plotBoxOpen);

        // the overview lists the story told so far, to read again without pausing
        GM.overviewMgr.ShowPlotBoxPanel();
        PlotButtonSlot story = GM.overviewMgr.plotButtonBox.GetComponentsInChildren<PlotButtonSlot>().First(b => b.plotProgress.id == 1);
        Assert.True(story.showPlotWindowButton.interactable);
        // Opened from the overview, the plot box shows while the game keeps running.
        story.ShowPlotBox();
        Assert.True(GM.plotBoxOpen);
        Assert.True(GM.gameIsRunning);
        GM.overviewMgr.ClosePlotBoxPanel();
    }

    [Fact]
    public void PopupsAreReadOneByOne()
    {
        GameManager GM = NewGame("popper");
        // Existing popups are cleared first, so only the two pushed here are queued; the newest
        // one is shown first.
        GM.popupBox.DismissAll();
        GM.PopUpBox("One", "first message", 3, Feature.none);
        GM.PopUpBox("Two", "second message", 3, Feature.none);
        Assert.Equal("second message", GM.popupBox.popupText.text);

        GM.popupBox.NextPopup();
        Assert.Equal("first message", GM.popupBox.popupText.text);
        GM.popupBox.NextPopup();
        // After both are read, the message list is empty.
        Assert.Empty(GM.popupMessages);
    }

    [Fact]
    public void MenuButtonsNavigateAndUnlockWithTheirFeature()
    {
        GameManager GM = NewGame("navigator");
        MenuButton heroes = GM.menuController.menuButtons.First(b => b.target == GM.heroesGroup);
        // A click changes the tab, and one second of play lets the group fade in to full alpha.
        heroes.Click();
        Program.Play(GM, 1f);
        Assert.Same(GM.heroesGroup, GM.currentTab);
        Assert.Equal(1f, GM.heroesGroup.alpha);
        // exploring is open from the start
        Assert.True(GM.menuController.menuButtons.First(b => b.target == GM.exploreGroup).menuButton.interactable);

        MenuButton fortress = GM.menuController.menuButtons.First(b => b.requiredFeature == Feature.fortress);
        Assert.False(fortress.menuButton.interactable);
        // Unlocking the feature makes the button clickable at once, without a frame being stepped.
        GM.player.GetFeature(Feature.fortress).Unlock(GM);
        Assert.True(fortress.menuButton.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ParticleMilestoneIsReachedAndListedOnTheOverview()
    {
        GameManager GM = NewGame("particler");
        // Ten particles reach the 10 milestone but not the 25 one, and the reached milestone is
        // logged to the overview's "popups" text.
        GM.player.GainResource(ResourceType.particles, 10, GM);

        Assert.True(GM.particleMilestones.Find(m => m.particlesRequired == 10).reached);
        Assert.False(GM.particleMilestones.Find(m => m.particlesRequired == 25).reached);
        GM.headerMgr.ShowParticleMilestonePanel();
        GM.headerMgr.HideParticleMilestonePanel();
        GM.overviewMgr.ShowOverviewTextBox("popups");
        Assert.Contains("You reached 10 particles!", GM.overviewMgr.overviewTextbox.text);
        GM.overviewMgr.HideOverviewTextBox();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AchievementRewardGoesToTheBonusItNames()
    {
        GameManager GM = NewGame("achiever");
        GM.marketplaceMgr.UnlockMarket(); // opens Quester's Fest and the Cheese Mintery
        GameFeature quests = GM.player.GetFeature(Feature.quests);
        // Baseline multiplier, read before the achievement so the reward can be checked as a
        // relative change.
        double requirements = GM.GetGlobalModValue(GlobalModTypes.questRequirements, true, ModType.mult);

        // "Reach Quester's Fest level 15" rewards easier quest requirements
        for (int i = 0; i < 1000 && quests.level < 15; i++)
            quests.GainXP(1000, GM);
        Assert.True(GM.player.IsAchievementComplete(GM.GetAchievementData(4000), 2));
        // Completing tier 2 of achievement 4000 multiplies the quest requirement modifier by 1.02,
        // compared to 6 decimal places.
        Assert.Equal(requirements * 1.02, GM.GetGlobalModValue(GlobalModTypes.questRequirements, true, ModType.mult), 6);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OverviewShowsAlertsAndAtPages()
    {
        GameManager GM = NewGame("reader");
        GM.player.Unlock(Unlocks.AtPage12); // as an expedition's card reward does
        GM.ChangeTabs(GM.overviewGroup);
        // no map is being explored: general alert 1
        Transform alert = GM.overviewMgr.generalAlertImages[1];
        Assert.True(alert.gameObject.activeSelf);
        Assert.Equal("You are not exploring a map!", GM.tooltipPopup.tooltips[alert.name]);

        GM.overviewMgr.ShowAtPage();
        UnityEngine.UI.Image[] pages = GM.overviewMgr.atGridContainer.GetComponentsInChildren<UnityEngine.UI.Image>();
        // Images are read in grid order: page 12, which is unlocked, has a named tooltip, and page
        // 5, which is still locked, has an empty one.
        Assert.StartsWith("Wanderlust Page", GM.tooltipPopup.tooltips[pages[12].name]);
        Assert.Equal("", GM.tooltipPopup.tooltips[pages[5].name]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HelpPageOpensAndClosesFromItsButton()
    {
        GameManager GM = NewGame("derper");
        GM.ChangeTabs(GM.heroesGroup);
        // Opens a help page from the heroes tab; changing to another tab closes the page and hides
        // its panel.
        GM.heroMgr.DirectDerp();
        Assert.NotNull(GM.derpMgr.currentPage);
        Assert.True(GM.derpMgr.derpPanel.gameObject.activeSelf);

        GM.ChangeTabs(GM.mapGroup);
        Assert.Null(GM.derpMgr.currentPage);
        Assert.False(GM.derpMgr.derpPanel.gameObject.activeSelf);
    }

    [Fact]
    public void DebugPanelCheatsGiveResources()
    {
        GameManager GM = NewGame("cheater");
        GM.ChangeTabs(GM.settingsGroup);
        // Cheats are switched on through their settings box before the debug panel is opened.
        GM.settingsMgr.settingsBoxes.First(b => b.settingType == SettingType.cheatsEnabled).ToggleSetting();
        Assert.True(GM.player.settings.IsEnabled(SettingType.cheatsEnabled));
        GM.ShowDebugPanel();
        Assert.True(GM.debugPanel.activeSelf);
        double mullets = GM.player.GetResource(ResourceType.mullets).amount;

        GM.BigMullets();
        GM.HideDebugPanel();

        // BigMullets adds at least 100000 mullets.
        Assert.True(GM.player.GetResource(ResourceType.mullets).amount >= mullets + 100000);
        // the gains go past the storage caps but are kept whole: no storage is called full
        Assert.DoesNotContain("storage is full", GM.savedMessage.fadingText.text);
        Assert.Empty(Engine.Exceptions);
    }
}
