/*
 * Plays the hero features: hiring from the tavern pool, managing and firing heroes, class change,
 * talents, skills with loadouts, and the trial with remulletation. Three helpers set up the common
 * starting points. TavernGame builds the tavern through the fortress and lets 400 seconds pass,
 * OpenHero opens a hero's details panel the way the hero list does, and LevelDunce grants class
 * experience to the first hero. Tests then click the same manager methods and UI elements a player
 * would, and check the player's lists, the hero's state and the panels' buttons. Tests that play
 * time end by asserting that the engine recorded no exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The hero jobs: recruit in the tavern, manage, change class, talents, skills and loadouts, prestige.
public class HeroesTests : GameTest
{
    // The tavern as the player gets it: the fortress opens, the first foreman builds the tavern.
    GameManager TavernGame(string user)
    {
        GameManager GM = NewGame(user);
        GM.player.fortress.UnlockFortress(GM);
        GM.ChangeTabs(GM.fortressGroup);
        // 100 mullets are given before construction, and the 400 seconds of play give the
        // construction time to finish before the tests use the tavern.
        GM.player.GainResource(ResourceType.mullets, 100, GM);
        GM.fortressMgr.GetBuildingSlot(13).PressManageButton();
        GM.fortressMgr.ConstructButtonPressed();
        Program.Play(GM, 400f);
        return GM;
    }

    static double Mullets(GameManager GM)
    {
        // Reads the current mullet balance, so that a test can compare it before and after a hire.
        return GM.player.GetResource(ResourceType.mullets).amount;
    }

    // The hero's own details panel, as the player opens it from the hero list.
    static Hero OpenHero(GameManager GM, int index, string panel)
    {
        GM.ChangeTabs(GM.heroesGroup);
        // Without the true argument inactive slots are skipped, so index counts only the slots
        // shown in the hero panel.
        HeroManagerSlot slot = GM.heroMgr.heroPanel.GetComponentsInChildren<HeroManagerSlot>()[index];
        slot.ShowMyDetails();
        GM.heroMgr.SwitchHeroDetailsPanel(panel);
        // The slot's hero is returned, so the test holds the hero whose panel is open.
        return slot.hero;
    }

    // The starting dunce earns class levels (as from fights): level 3 opens the other classes and skills.
    static Hero LevelDunce(GameManager GM)
    {
        Hero hero = GM.player.heroes[0];
        // 200 grants of 5 give 1000 class exp in all, which the tests take as enough to pass class
        // level 3.
        for (int i = 0; i < 200; i++)
            hero.currentClass.GainClassExp(5, hero, GM);
        return hero;
    }

    [Fact]
    public void RecruitAHeroInTheTavern()
    {
        GameManager GM = TavernGame("hirer");
        Assert.True(GM.player.GetFeature(Feature.tavern).unlocked);
        Assert.NotEmpty(GM.player.availableHeroes);
        GM.ChangeTabs(GM.tavernGroup);
        Hero recruit = GM.player.availableHeroes[0];
        // the hire pool: a slot and a name for each waiting hero
        MiniHeroSlot[] pool = GM.tavern.heroSlotContainer.GetComponentsInChildren<MiniHeroSlot>();
        // The pool's slots list the waiting heroes in the same order as availableHeroes.
        Assert.Equal(GM.player.availableHeroes, pool.Select(s => s.hero));
        // Name text 0 must begin with the first waiting hero's name; StartsWith allows more text
        // after it.
        Assert.StartsWith(recruit.name, GM.tavern.heroNameText[0].text);
        // The hire cost is granted first so the balance covers it; after the hire, the mullets
        // drop by exactly that cost, to 6 decimals.
        double cost = GM.tavern.GetHireCost();
        GM.player.GainResource(ResourceType.mullets, cost, GM);
        double mullets = Mullets(GM);

        GM.tavern.HireHero(0);
        Assert.Contains(recruit, GM.player.heroes);
        Assert.DoesNotContain(recruit, GM.player.availableHeroes);
        Assert.Equal(mullets - cost, Mullets(GM), 6);
        // A hired hero joins the idle party and its slot leaves the pool, so the pool shows one
        // fewer.
        Assert.Contains(recruit, GM.heroMgr.GetParty(Activities.idle).heroes);
        Assert.Equal(pool.Length - 1, GM.tavern.heroSlotContainer.GetComponentsInChildren<MiniHeroSlot>().Length);

        // the pool is refilled when the tavern's timer runs out
        Hero waiting = GM.player.availableHeroes[0];
        Program.Play(GM, GM.player.fortress.GetBuilding(13).productionTimeLeft + 5f);
        Assert.DoesNotContain(waiting, GM.player.availableHeroes);
        Assert.NotEmpty(GM.player.availableHeroes);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HiringNeedsMulletsAndRoom()
    {
        GameManager GM = TavernGame("crowded");
        // With no mullets the hire is refused, and the starting hero stays alone.
        GM.player.SpendResource(ResourceType.mullets, Mullets(GM));
        GM.tavern.HireHero(0);
        Assert.Single(GM.player.heroes);

        GM.player.GainResource(ResourceType.mullets, 1e9, GM, true);
        // Up to 5 hires are tried while heroes wait. The pool still holding heroes afterwards
        // shows that the cap of 3 heroes stopped the hiring, not an empty pool.
        for (int i = 0; i < 5 && GM.player.availableHeroes.Count > 0; i++)
            GM.tavern.HireHero(0);
        Assert.Equal(3, GM.heroMgr.maxHeroes);
        Assert.Equal(3, GM.player.heroes.Count);
        Assert.NotEmpty(GM.player.availableHeroes);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ManageHeroes()
    {
        GameManager GM = TavernGame("manager");
        GM.player.GainResource(ResourceType.mullets, GM.tavern.GetHireCost(), GM);
        GM.tavern.HireHero(0);
        Hero first = GM.player.heroes[0];
        // Index 1 in the hero panel is the recruit just hired, opened on the customize panel.
        Hero recruit = OpenHero(GM, 1, "customize");

        GM.heroMgr.heroNameTextInput.text = "Sir Testalot";
        // The new name is set in the input field before ChangeHeroName runs.
        GM.heroMgr.ChangeHeroName();
        Assert.Equal("Sir Testalot", recruit.name);
        GM.heroMgr.HPThresholdSlider.value = 0.25f;
        // AdjustThreshold for HP copies the slider to the hero: 0.25 on the slider gives a heal
        // threshold of 0.25.
        GM.heroMgr.AdjustThreshold("HP");
        Assert.Equal(0.25f, recruit.healThreshold);
        // Locking disables the fire button; the second toggle unlocks the hero again, so the
        // FireHero call later in the test can succeed.
        GM.heroMgr.LockUnlockHero();
        Assert.True(recruit.locked);
        Assert.False(GM.heroMgr.fireButton.interactable);
        GM.heroMgr.LockUnlockHero();

        GM.heroMgr.SwitchHeroDetailsPanel("activity");
        // Only active boxes are searched. Selecting build sets the hero's activity and moves it
        // into the build party; idle is then restored the same way.
        GM.heroMgr.activityBoxes.First(b => b.gameObject.activeSelf && b.activity.activity == Activities.build).SelectActivity();
        Assert.Equal(Activities.build, recruit.activity);
        Assert.Contains(recruit, GM.heroMgr.GetParty(Activities.build).heroes);
        GM.heroMgr.activityBoxes.First(b => b.gameObject.activeSelf && b.activity.activity == Activities.idle).SelectActivity();

        // Swapping on slot 0 moves the recruit to the front of the heroes list.
        GM.heroMgr.heroPanel.GetComponentsInChildren<HeroManagerSlot>()[0].SwapMe();
        Assert.Same(recruit, GM.player.heroes[0]);

        // two dunces past class level 3: the activity time bonus of every dunce reaches each hero alike, whatever their order
        foreach (Hero hero in GM.player.heroes)
            for (int i = 0; i < 200; i++)
                hero.currentClass.GainClassExp(5, hero, GM);
        // perMinute holds what GainActivityExp returns for 60 seconds. before is read after it, so
        // the gain measured below covers only the 60 seconds of play.
        double[] perMinute = GM.player.heroes.Select(h => h.GainActivityExp(h.activity, 60, GM, false, true)).ToArray();
        double[] before = GM.player.heroes.Select(h => h.GetActivityProgress(h.activity).exp).ToArray();
        Program.Play(GM, 60f);
        // Worked case: a gain of 1.5 times perMinute gives 1.5 minutes' worth. The first hero must
        // exceed 1.01, which shows a bonus on top of the base, and both heroes must match to 6
        // decimals.
        double[] minutes = GM.player.heroes.Select((h, i) => (h.GetActivityProgress(h.activity).exp - before[i]) / perMinute[i]).ToArray();
        Assert.True(minutes[0] > 1.01);
        Assert.Equal(minutes[0], minutes[1], 6);
        // the recruit reads a library book in spare time: fired, it puts the book back on the shelf
        GM.player.library.UnlockLibrary(GM);
        GM.ChangeTabs(GM.libraryGroup);
        BookSlot shelf = GM.libraryMgr.GetComponentsInChildren<BookSlot>(true).First(s => s.accountLevelBook != null);
        shelf.ShowBookDetails();
        GM.libraryMgr.StudySelectedBook();
        // The reader is the recruit, who now leads the heroes list.
        Assert.Equal(recruit.id, shelf.accountLevelBook.hero_reader_id);
        // and trains at the dojo: fired, it leaves its training item
        GM.dojoMgr.InitializeDojo();
        GM.ChangeTabs(GM.dojoGroup);
        DojoSlot dojoSlot = GM.dojoMgr.GetComponentsInChildren<DojoSlot>(true)[0];
        dojoSlot.ShowSelectHeroPanel();
        // The recruit is picked by hero in the dojo's select panel; the search includes inactive
        // children.
        GM.dojoMgr.GetComponentsInChildren<DojoHeroSlot>(true).First(s => s.hero == recruit).SelectThisHero();
        Assert.Equal(recruit.id, dojoSlot.trainingItem.assignedHeroId);
        GM.ChangeTabs(GM.heroesGroup);
        // Since the swap, slot 0 is the recruit; opening its details makes it the hero that
        // FireHero acts on.
        GM.heroMgr.heroPanel.GetComponentsInChildren<HeroManagerSlot>()[0].ShowMyDetails();

        GM.heroMgr.FireHero();
        // After firing, only the first hero remains, the recruit is back in the hire pool and out
        // of the idle party, and the book's reader id is cleared to 0.
        Assert.Equal(new[] { first }, GM.player.heroes);
        Assert.Contains(recruit, GM.player.availableHeroes);
        Assert.DoesNotContain(recruit, GM.heroMgr.GetParty(Activities.idle).heroes);
        Assert.Equal(0, shelf.accountLevelBook.hero_reader_id);
        // the library's reader is now the hero who stayed
        GM.ChangeTabs(GM.libraryGroup);
        shelf.ShowBookDetails();
        GM.libraryMgr.StudySelectedBook();
        // Studying again now assigns the hero who stayed.
        Assert.Equal(first.id, shelf.accountLevelBook.hero_reader_id);
        DojoProgress training = recruit.GetDojoProgress(dojoSlot.trainingItem.id);
        // The fired hero's dojo effort is kept, to show that play no longer advances it.
        float effortLeft = training.effortToNextLevelLeft[0];
        Program.Play(GM, 30f);
        // The item's hero id is checked only after 30 seconds of play: it must be 0, and the
        // effort must be unchanged.
        Assert.Equal(0, dojoSlot.trainingItem.assignedHeroId);
        Assert.Equal(effortLeft, training.effortToNextLevelLeft[0]);
        // Five more seconds run, so that an exception from the following updates is caught as
        // well.
        Program.Play(GM, 5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EnterTheTrialAndComeBackFromIt()
    {
        GameManager GM = NewGame("trialist");
        GM.player.Unlock(Unlocks.prestige);
        // Prestige is unlocked and its manager set up as at startup, before the hero's prestige
        // panel opens.
        GM.presitgeMgr.SetupOnStartup();
        Hero hero = OpenHero(GM, 0, "prestige");
        // A fresh hero can enter the trial, while the remulletate button is hidden.
        Assert.True(GM.presitgeMgr.enterTrailButton.interactable);
        Assert.False(GM.presitgeMgr.remulletateButton.gameObject.activeSelf);
        // The count of equipped items is kept, to check that coming back from the trial restores
        // it.
        int equipped = hero.GetCurrentEquipList().Count;

        GM.presitgeMgr.ShowEnterTrialPanel();
        // Entering moves the adventure to the trial map and counts one attempt in the hero's
        // metrics.
        GM.presitgeMgr.EnterTrial();
        Assert.Equal(MapType.trial, GM.adventureMgr.curMap.mapType);
        Assert.Equal(1, hero.metrics.GetMetricValue(MetricType.trialAttempts));

        // a fresh hero is no match for the ALPHA MULLET: the trial fails and the hero comes back as before
        GM.dungeonMgr.ToggleAutomation(1);
        Program.Play(GM, 60f);
        // After the failed trial no map is current and no completion is counted. The hero is back
        // on adventure, with the same equipment count and an empty held-for-trial list.
        Assert.Null(GM.adventureMgr.curMap);
        Assert.Equal(0, hero.metrics.GetMetricValue(MetricType.trialComplete));
        Assert.Equal(Activities.adventure, hero.activity);
        Assert.Equal(equipped, hero.GetCurrentEquipList().Count);
        Assert.Empty(hero.heldForTrail);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RemulletateAfterTheTrial()
    {
        GameManager GM = NewGame("remulletator");
        GM.player.Unlock(Unlocks.prestige);
        GM.presitgeMgr.SetupOnStartup();
        // the 80 levels that a hero needs to remulletate after the trial
        Hero hero = GM.player.heroes[0];
        // 3000 grants of 1e8 exp are used to pass that level count.
        for (int i = 0; i < 3000; i++)
            hero.GainExp(1e8, GM);
        // the hero won the trial, and the day a new hero waits to remulletate is over
        hero.metrics.SetMetricValue(MetricType.trialComplete, 1);
        // and its class attack was used in fights until it reached level 22
        LevelDunce(GM);
        hero.equippedSkills[0].GainExp(GM, hero, 5000);
        // With the timer at 0, the panel must show an enabled remulletate button and the first new
        // passive.
        hero.prestigeTimer = 0;
        OpenHero(GM, 0, "prestige");
        Assert.True(GM.presitgeMgr.remulletateButton.interactable);
        Assert.True(GM.presitgeMgr.newPassiveitem[0].gameObject.activeSelf);

        // a level of strength and a new passive, then remulletate
        PrestigeUpgradeBox strength = GM.presitgeMgr.statBoxContainer.GetComponentsInChildren<PrestigeUpgradeBox>().First(b => b.upgradeType == PrestigeUpgradeType.strength);
        // AddLevel counts a selected level on the box; strength's level 1 is checked on the hero
        // only after ReinmulletateHero.
        strength.AddLevel();
        Assert.Equal(1, strength.currentLevelsSelected);
        // two levels of a property cost the two prices shown
        PrestigeUpgradeBox property = GM.presitgeMgr.propBoxContainer.GetComponentsInChildren<PrestigeUpgradeBox>().First();
        int shown = 0;
        for (int i = 0; i < 2; i++)
        {
            // The price is read before each level is added, since the shown price may change with
            // the level; the two readings summed must equal what the box records as spent.
            shown += int.Parse(property.upgCost.text);
            property.AddLevel();
        }
        Assert.Equal(2, property.currentLevelsSelected);
        Assert.Equal(shown, property.currentSpent);
        GM.presitgeMgr.ToggleNewPassiveSelection(0);
        GM.presitgeMgr.ShowPrestigeConfirmPanel();
        // The offered passive is read after it is selected and the confirm panel opens, and then
        // must become the hero's passive.
        HeroPassiveType offered = GM.presitgeMgr.offeredPassives[0].passiveType;
        GM.presitgeMgr.ReinmulletateHero();
        Assert.Equal(1, hero.GetPrestigeUpgrade(PrestigeUpgradeType.strength).level);
        Assert.Equal(offered, hero.passiveAbility.passiveType);
        // Remulletation sets the hero back to level 1 and counts one prestige.
        Assert.Equal(1, hero.level);
        Assert.Equal(1, hero.metrics.GetMetricValue(MetricType.timesPrestiged));
        // the levels kept from this remulletation: 21 skill levels are below the first step of their bonus
        Assert.Equal(21, hero.metrics.GetMetricValue(MetricType.storedSkillLevels));
        Assert.Equal("1x", GM.presitgeMgr.skillLevelsBonusText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChangeClass()
    {
        GameManager GM = NewGame("classy");
        // The class levels granted by LevelDunce unlock class changes.
        LevelDunce(GM);
        Assert.True(GM.player.IsUnlocked(Unlocks.classes));

        Hero hero = OpenHero(GM, 0, "class");
        // Slot 1 is the class that the asserts below read as id 1, Warrior. Its compare button is
        // enabled, and comparing selects it for ChangeClass.
        ClassSlot warrior = GM.heroMgr.classManager.classContainer.GetComponentsInChildren<ClassSlot>().First(s => s.slotID == 1);
        Assert.True(warrior.compareClassButton.interactable);
        warrior.CompareClass();
        GM.heroMgr.classManager.ChangeClass();
        // Five seconds of play follow the change before its results are checked.
        Program.Play(GM, 5f);

        Assert.Equal(1, hero.currentClassID);
        Assert.Equal("Warrior", hero.currentClassData.className);
        // The change starts a reset timer above 3000 and leaves the change button disabled.
        Assert.True(hero.classResetTimer > 3000);
        Assert.False(GM.heroMgr.classManager.changeClassButton.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelAndResetTalents()
    {
        GameManager GM = NewGame("talented");
        Hero hero = LevelDunce(GM);
        Hero shown = OpenHero(GM, 0, "talents");
        Assert.Same(hero, shown);
        // QuickLevel on talent 1000 spends points from those LevelDunce earned and gives it level
        // 1.
        TalentSlot root = GM.heroMgr.talentManager.upgradesContainer.GetComponentsInChildren<TalentSlot>().First(s => s.slotID == 1000);
        Assert.True(hero.talentPointsEarned > 0);

        root.QuickLevel();
        Assert.Equal(1, hero.GetTalent(1000).level);
        Assert.True(hero.talentPointsUsed > 0);

        // a talent already at its maximum (999's is 0) takes no points
        int used = hero.talentPointsUsed;
        GM.heroMgr.talentManager.upgradesContainer.GetComponentsInChildren<TalentSlot>().First(s => s.slotID == 999).QuickLevel();
        Assert.Equal(used, hero.talentPointsUsed);

        // Resetting returns all used points; the talent's level is checked as at most 0 rather
        // than exactly 0.
        GM.heroMgr.talentManager.ResetTalentPoints();
        Assert.True(hero.GetTalent(1000).level <= 0);
        Assert.Equal(0, hero.talentPointsUsed);
        Program.Play(GM, 5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EquipSkillsAndLoadouts()
    {
        GameManager GM = NewGame("skilled");
        Hero hero = LevelDunce(GM);
        OpenHero(GM, 0, "skills");
        SkillSlot[] slots = GM.skillMgr.skillSlots.Where(s => s.gameObject.activeSelf).ToArray();
        // At least two skills must be shown: one to equip through its details and another by
        // QuickEquip.
        Assert.True(slots.Length >= 2);
        int id = slots[0].skill.id;

        // the skill's details show a box for each of its effects; its equip button equips it
        slots[0].ClickSkillButton();
        // The first text object named skillEffectBox shows the clicked skill's effects and must
        // mention damage.
        Assert.Contains("damage", GM.skillMgr.GetComponentsInChildren<TMPro.TMP_Text>().First(t => t.name.StartsWith("skillEffectBox")).text);
        // Equipping moves the skill from the hero's skills to its equipped skills.
        GM.skillMgr.EquipSkill();
        Assert.Contains(hero.equippedSkills, s => s.id == id);
        Assert.DoesNotContain(hero.skills, s => s.id == id);
        // QuickEquip on the first active slot must bring the equipped list to its maximum.
        GM.skillMgr.skillSlots.First(s => s.gameObject.activeSelf).QuickEquip();
        Assert.Equal(GM.skillMgr.maxEquippedSkills, hero.equippedSkills.Count);

        GM.skillMgr.ShowLoadoutPanel();
        // Loadout slot 1 is selected, then the current equipped skills are saved to it.
        GM.skillMgr.SlotButtonPressed(1);
        GM.skillMgr.SaveCurrentSkillsToLoadout();
        // Unequipping the second equipped slot removes the first skill, and loading the loadout
        // brings it back.
        GM.skillMgr.equippedSkillSlots[1].UnequipSkill();
        Assert.DoesNotContain(hero.equippedSkills, s => s.id == id);
        GM.skillMgr.ReplaceSkillsWithLoadout();
        Assert.Contains(hero.equippedSkills, s => s.id == id);
        Program.Play(GM, 5f);
        Assert.Empty(Engine.Exceptions);
    }
}
