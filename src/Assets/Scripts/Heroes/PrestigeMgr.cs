/*
 * Runs the prestige ("remulletation") screen for the currently selected hero: it computes the
 * points the hero would earn from hero, class, activity and skill levels, tracks what the player
 * has queued to spend, and applies everything when the player confirms. Display refreshes go
 * through ShowHeroPrestigeInfo, which fills the level rows, decides whether the trial gate or the
 * level requirement blocks prestige, rebuilds the passive offers and then updates the upgrade
 * boxes and points box. Each spend toggle or box change recomputes currentlySpent before
 * UpdateAllValues, because remainingPoints is derived from it. EnterTrial and RestoreAfterTrail
 * move heroes and equipment into and back out of a trial map.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class PresitgeMgr : MonoBehaviour
{
	public GameManager GM;
    public Building sanctumBuilding;

    public CanvasGroup enterTrailPanel;
    public CanvasGroup prestigeConfirmPanel;
	public Transform mustPassTrialLabel;
	public Transform remulletTimeBox;
	public TMP_Text remulletTimeText;

    [Header("Levels Container")]
	public Transform levelsContainer;

    [Header("Hero Level Box")]
	public TMP_Text heroLevelsCurrentText;
	public TMP_Text heroLevelsPrevText;
	public TMP_Text heroLevelsTotalText;
	public TMP_Text heroLevelsBonusText;
	public TMP_Text heroLevelsPointsText;

	[Header("Class Level Box")]
	public TMP_Text classLevelsCurrentText;
	public TMP_Text classLevelsPrevText;
	public TMP_Text classLevelsTotalText;
	public TMP_Text classLevelsBonusText;
	public TMP_Text classLevelsPointsText;

	[Header("Activity Level Box")]
	public TMP_Text activityLevelsText;
	public TMP_Text activityLevelsPrevText;
	public TMP_Text activityLevelsTotalText;
	public TMP_Text activityLevelsBonusText;
	public TMP_Text activityLevelsPointsText;

	[Header("Skill Level Box")]
	public TMP_Text skillLevelsText;
	public TMP_Text skillLevelsPrevText;
	public TMP_Text skillLevelsTotalText;
	public TMP_Text skillLevelsBonusText;
	public TMP_Text skillLevelsPointsText;

	[Header("Trial Container")]
	public Button enterTrailButton;
	public TMP_Text enterTrailButtonText;
	public TMP_Text trialBonusText;
	public Hero trialHero;

	public Button remulletateButton;
	public TMP_Text reqLevelsText;

	[Header("Upgrades Container")]
	public CanvasGroup prestigeUpgWindow;
	/// <summary>
	/// Tab now shown in the upgrade window; ShowUpgradeTab compares against it to skip redundant
	/// switches and to hide the previous tab.
	/// </summary>
	private CanvasGroup currentTab;
    public CanvasGroup statsTab;
    public CanvasGroup damageTab;
    public CanvasGroup propertiesTab;
    public CanvasGroup elementsTab;
    public CanvasGroup miscOtherTab;

	public Transform statBoxContainer;
	/// <summary>
	/// Filled in Awake from the container's children; the same four arrays are walked in the same
	/// order by the cost, load, apply and refresh loops.
	/// </summary>
	private PrestigeUpgradeBox[] statUpgBoxes;

	public Transform damageBoxContainer;
	private PrestigeUpgradeBox[] damageUpgBoxes;

	public Transform propBoxContainer;
	private PrestigeUpgradeBox[] propUpgBoxes;

	public Transform elementBoxContainer;
	private PrestigeUpgradeBox[] elementUpgBoxes;

	public Transform currentPassiveBox;
	public PrestigeUpgradeBox passiveUpgBox;

	/// <summary>
	/// The six passive slot arrays are indexed 0 to 5 by SetNewPassiveButtons and
	/// ShowHeroPrestigeInfo, so each needs at least six entries.
	/// </summary>
	public Transform[] newPassiveitem;
	public Image[] newPassiveImage;
	public TMP_Text[] newPassiveValue;
	/// <summary>
	/// Index into offeredPassives of the passive chosen to replace the current one; -1 means none
	/// is chosen and the current passive may be upgraded instead.
	/// </summary>
	private int selectedNewPassiveSlot = -1;

	[Header("Points Container")]
	public Transform pointsContainer;
	public TMP_Text prevPointsText;
	public TMP_Text earnedPointsText;
	public TMP_Text spentPointsText;
	public TMP_Text remainingPointsText;

	[Header("Increase Rarity")]
	public bool upgradeRarity;
	public Transform rarityBox;
	public Image currentRarityImage;
	public Image increasedRarityImage;
	public TMP_Text increaseRarityPointCost;
	public Image increaseRarityEmblemImage;
	public TMP_Text increaseRarityEmblemCost;
	public Image increaseRarityButtonImage;
	public Button increaseRarityButton;

	[Header("Unlock Paladin")]
	public bool unlockPaladin;
	public Transform paladinBox;
	public Transform unlockedText;
	
	public TMP_Text unlockPaladinCost;
	public Image paladinCostImage;
	public Image unlockPaladinButtonImage;
	/// <summary>
	/// Flat point price of the paladin unlock, used for the cost total, the affordability check in
	/// TogglePaladinUnlock and the label.
	/// </summary>
	private readonly int paladinCost = 1500;
	public Button unlockPaladinButton;

	[Header("Confirmation Panel")]
	public TMP_Text trialNumberText;
	public TMP_Text alphaMulletPowerText;

	public List<HeroPassive> offeredPassives = new List<HeroPassive>();

	/// <summary>
	/// Sum of every queued purchase, rebuilt by CalculateTotalPointCost; it must be current before
	/// UpdatePointsBox derives remainingPoints from it.
	/// </summary>
	public int currentlySpent;
	private HeroPassiveData heroPassiveData;
	public double passivePerLevelIncrease;
	public int maxPassiveUpgradesAllowed;

    /// <summary>
    /// Per-category points the selected hero would earn; set by UpdateLevelsBox and summed by
    /// UpdatePointsBox into totalGainedPoints.
    /// </summary>
    private double heroPointsGainedFromPrestige;
    private double classPointsGainedFromPrestige;
    private double activityPointsGainedFromPrestige;
	private double skillSpointsGainedFromPrestige;

	/// <summary>
	/// Stored (previously banked) level counts from the hero's metrics; totalHeroLevels feeds the
	/// bonus multiplier inside every point calculation, so UpdateLevelsBox sets it before computing
	/// points.
	/// </summary>
	private int totalHeroLevels;
    private int totalClassLevels;
    private int totalActivityLevels;
	private int totalSkillLevels;

	/// <summary>
	/// Sum of the hero's current hero, class, activity and skill levels, compared against the
	/// prestige level requirement.
	/// </summary>
	private int totalLevels;
	
	public bool resetTalents;
	public Toggle resetTalentsToggle;
	/// <summary>
	/// Earned points plus what is left after spending; ReinmulletateHero records both in the hero's
	/// metrics.
	/// </summary>
	public double totalGainedPoints;
    public double remainingPoints;

	public Sprite yesImage;
	public Sprite noImage;
	/// <summary>
	/// GetComponentsInChildren skips inactive children by default, so the box containers must be
	/// active when this runs. Every panel except statsTab is then switched on as a GameObject and
	/// passed to TabSwitcher with false, so each starts hidden through TabSwitcher.
	/// </summary>
	private void Awake()
	{
		statUpgBoxes = statBoxContainer.GetComponentsInChildren<PrestigeUpgradeBox>();
		damageUpgBoxes = damageBoxContainer.GetComponentsInChildren<PrestigeUpgradeBox>();
		propUpgBoxes = propBoxContainer.GetComponentsInChildren<PrestigeUpgradeBox>();
		elementUpgBoxes = elementBoxContainer.GetComponentsInChildren<PrestigeUpgradeBox>();

		damageTab.gameObject.SetActive(true);
		propertiesTab.gameObject.SetActive(true);
		elementsTab.gameObject.SetActive(true);
		miscOtherTab.gameObject.SetActive(true);
		prestigeUpgWindow.gameObject.SetActive(true);
		prestigeConfirmPanel.gameObject.SetActive(true);
		enterTrailPanel.gameObject.SetActive(true);

		GM.TabSwitcher(enterTrailPanel, false, false);
		GM.TabSwitcher(prestigeConfirmPanel, false, false);
		GM.TabSwitcher(prestigeUpgWindow, false, false);
		GM.TabSwitcher(damageTab, false, false);
		GM.TabSwitcher(propertiesTab, false, false);
		GM.TabSwitcher(elementsTab, false, false);
		GM.TabSwitcher(miscOtherTab, false, false);
	}

	/// <summary>
	/// The sanctum building must be resolved before any point, cost or trial calculation, because
	/// they all read its upgrades.
	/// </summary>
	public void SetupOnStartup()
	{
		sanctumBuilding = GM.player.fortress.GetBuilding((int)MainBuildingType.prestige_sanctum);
		ShowUpgradeTab(statsTab);
	}

	/// <summary>
	/// The three global modifier reads use true and their results are discarded; every calculation
	/// later in this path reads the same modifiers with false.
	/// </summary>
	public void ActivateWindow()
    {
        GM.GetGlobalModValue(GlobalModTypes.prestigePoints, true, ModType.mult);
        GM.GetGlobalModValue(GlobalModTypes.prestigePoints, true, ModType.flat);
        GM.GetGlobalModValue(GlobalModTypes.trialDifficulty, true, ModType.mult);

        ShowHeroPrestigeInfo();

        // Hint 500 is shown only once; completing it leads into hint 501, shown from
        // ShowHeroPrestigeInfo.
        Hint hint = GM.player.GetHint(500);
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.none, 0, 0, "Welcome to the Remulletation.  Here you can reset your hero's levels for various bonuses to make them stronger.", "Look\nHere", 501);
            hint.CompleteHint();
        }
    }

    /// <summary>
    /// Sums the points queued in all four box groups, the passive upgrade box, and the rarity and
    /// paladin toggles. Example: boxes totalling 300 with the paladin unlock on gives 300 + 1500 =
    /// 1800.
    /// </summary>
    public void CalculateTotalPointCost()
	{
		int cost = 0;

		foreach (PrestigeUpgradeBox box in statUpgBoxes)
		{
			cost += box.currentSpent;
		}

		foreach (PrestigeUpgradeBox box in damageUpgBoxes)
		{
			cost += box.currentSpent;
		}

		foreach (PrestigeUpgradeBox box in propUpgBoxes)
		{
			cost += box.currentSpent;
		}

		foreach (PrestigeUpgradeBox box in elementUpgBoxes)
		{
			cost += box.currentSpent;
		}

		cost += passiveUpgBox.currentSpent;

		if (upgradeRarity)
		{
			cost += GetPrestigePointCostRarity();
		}

		if (unlockPaladin)
        {
			cost += paladinCost;
        }

		currentlySpent = cost;
	}

	public void CancelPrestige()
	{
		GM.TabSwitcher(prestigeConfirmPanel, false, false);
	}

	/// <summary>
	/// Decrease and increase do the same work: the total is always rebuilt from the boxes rather
	/// than adjusted by a delta, then every display is refreshed.
	/// </summary>
	public void DecreaseBoughtPoints()
	{
		CalculateTotalPointCost();
		UpdateAllValues();
	}

	public void IncreaseBoughtPoints()
	{
		CalculateTotalPointCost();
		UpdateAllValues();
	}

	/// <summary>
	/// Clears the previous hero's earned-point figures, passive choice and rarity toggle before
	/// redrawing for the newly selected hero.
	/// </summary>
	public void ChangeHero()
    {
        heroPointsGainedFromPrestige = 0;
        classPointsGainedFromPrestige = 0;
        activityPointsGainedFromPrestige = 0;
        skillSpointsGainedFromPrestige = 0;
        selectedNewPassiveSlot = -1;
        upgradeRarity = false;

        ShowHeroPrestigeInfo();
    }

	/// <summary>
	/// The selected hero becomes the trial hero and is forced into the adventure party, while every
	/// other adventurer is parked as waitingForTrial so RestoreAfterTrail can return them.
	/// </summary>
	public void EnterTrial()
    {
		trialHero = GM.heroMgr.selectedHero;

		foreach (Hero hero in GM.player.heroes)
		{
			if (hero == trialHero)
			{
				if (hero.activity != Activities.adventure)
				{
					GM.heroMgr.SetHeroActivity(hero, Activities.adventure, true);
				}

			}
			else if (hero.activity == Activities.adventure)
			{
				GM.heroMgr.SetHeroActivity(hero, Activities.waitingForTrial, true);
			}
		}

		// Current equipment is stashed in heldForTrail and the equipped list is cleared, so the
		// hero enters the trial with no gear; RestoreAfterTrail adds the stash back.
		trialHero.heldForTrail.Clear();
		foreach (Equipment equip in trialHero.GetCurrentEquipList())
		{
			trialHero.heldForTrail.Add(equip);
		}

		trialHero.equipped.Clear();

		// Any running battle or map is ended before the trial map replaces curMap.
		if (GM.combat.inCombat)
		{
			GM.combat.ConcludeBattle();
		}

		if (GM.adventureMgr.InMap())
		{
			GM.adventureMgr.FleeButtonPressed(true);
		}

		trialHero.metrics.UpdateMetric(MetricType.trialAttempts, 1);

		// Status effects, buffs, combat helpers and global buffs are cleared so none carry into
		// the trial; the helper display is repopulated to match.
		trialHero.statusEffects.Clear();
		trialHero.buffs.Clear();
		GM.player.combatHelpers.Clear();
		GM.player.globalHeroBuffs.Clear();
		GM.player.globalEnemyBuffs.Clear();

		GM.exploreUI.PopulateCombatHelpers();

        trialHero.UpdateModifiedStats(GM);

        HideEnterTrialPanel();

        // Trial maps start at level 1; the fixed boss identifier is set here with the map type.
        Map newMap = new Map()
        {
            mapLevel = 1,
            mapType = MapType.trial,
            currentWaveBossOrMinibossID = 10000
        };

        GM.adventureMgr.curMap = newMap;

		// The map grows with the hero's completed trial count. Example: 3 completions add
		// ceil(1.5) = 2 to max_x and floor(1.5) = 1 to max_y.
		GM.adventureMgr.curMap.GetData().max_x += Convert.ToInt16(Math.Ceiling(trialHero.metrics.GetMetricValue(MetricType.trialComplete) / 2d));
		GM.adventureMgr.curMap.data.max_y += Convert.ToInt16(Math.Floor(trialHero.metrics.GetMetricValue(MetricType.trialComplete) / 2d));

        GM.ChangeTabs(GM.exploreGroup);

		GM.player.maps.curMapType = MapType.trial;

		GM.combat.SetPossibleCombatRoamers();

        GM.overviewMgr.ClearGeneralAlert(1);
        GM.adventureMgr.SetWindowDisplay();    
		GM.adventureMgr.SetMapInfoTooltip();

		GM.dungeonMgr.InitializeNewDungeon(newMap);

        trialHero.GetBattleSlot(GM.exploreUI).UpdateAttackSprite();

    }

    /// <summary>
    /// Sums i raised to exponentValue for i from 1 to level, adds the flat global bonus, multiplies
    /// by the global multiplier, the sanctum point bonus and the hero-level bonus, then floors.
    /// Example with 1.05, level 2 and neutral modifiers: 1 + 2^1.05 ≈ 3.07, floored to 3. Returns 0
    /// until the selected hero has completed a trial, whatever the level passed.
    /// </summary>
    public double CalculatePrestigePointsFromLevel(int level, double exponentValue)
    {
		if (GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.trialComplete) <= 0)
			return 0;

		double points = 0;
        for (int i = 1; i <= level; i++)
            points += Math.Pow(i, exponentValue);

        points += GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.flat);
        points *= GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.mult) * sanctumBuilding.GetUpgradeAmount((int)SanctumUpgradeType.pointBonus, false) * DeterminePointBonusFromLevels("hero", totalHeroLevels);

        return Math.Floor(points);
    }

    /// <summary>
    /// Ten or fewer stored levels give no bonus. Above that, integer division buckets the excess
    /// and the log grows slowly. Example for hero at 50 levels: (50 - 10) / 4 = 10, log2(10) ≈
    /// 3.32, result ≈ 1.166. At 12 levels: 2 / 4 = 0, clamped to 1, log2(1) = 0, result 1. For
    /// skill, anything up to 57 levels yields 1 because the excess over 50 divided by 8 is clamped
    /// to 1. Unknown type strings give 1.
    /// </summary>
    public double DeterminePointBonusFromLevels(string type, int levels)
    { 
		if (levels <= 10)
			return 1;

        switch (type)
        {
            default:
                return 1;
			case "hero":
				return 1 + 0.05 * Math.Log(Math.Max(1, (levels - 10) / 4), 2);
            case "class":
				return 1 + 0.01 * Math.Log(Math.Max(1, (levels - 10) / 2), 2);
            case "activity":
				return 1 + 0.01 * Math.Log(Math.Max(1, (levels - 10) / 2), 2);
            case "skill":
				return 1 + 0.01 * Math.Log(Math.Max(1, (levels - 50) / 8), 2);

        }
    }

	/// <summary>
	/// The emblem item is chosen by offsetting RareEmblem by the hero's rarity index, and the
	/// quantity is the sanctum emblemCostReduction upgrade's effectAmount cast to int.
	/// </summary>
	public Item GetEmblemCost()
    {
		int multiplier = (int)sanctumBuilding.GetBuildingUpgrade((int)SanctumUpgradeType.emblemCostReduction).effectAmount;

		int itemId = (int)Materials.RareEmblem + (int)GM.heroMgr.selectedHero.heroRarity;

		return new Item(itemId, multiplier);
    }

	/// <summary>
	/// Cost is ((rarity index + 1) * 100) ^ 1.049, rounded by Convert.ToInt32. Example: index 0
	/// gives 100^1.049 ≈ 125; index 1 gives 200^1.049 ≈ 259.
	/// </summary>
	public int GetPrestigePointCostRarity()
    {
        return Convert.ToInt32(Math.Pow((((int)GM.heroMgr.selectedHero.heroRarity + 1) * 100), 1.049));
    }

    /// <summary>
    /// Each activity's level goes through CalculatePrestigePointsFromLevel at exponent 1.05; the
    /// summed result then has the flat, multiplier, sanctum and hero-level bonuses applied once
    /// more before flooring.
    /// </summary>
    public double GetPrestigePointsActivity()
    {
        double points = 0;
        foreach (Activity a in GM.heroMgr.selectedHero.activityProgress)
        {
            points += CalculatePrestigePointsFromLevel(a.level, 1.05);
        }

        points += GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.flat);
        points *= GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.mult) * sanctumBuilding.GetUpgradeAmount((int)SanctumUpgradeType.pointBonus, false) * DeterminePointBonusFromLevels("hero", totalHeroLevels);

        return Math.Floor(points);
    }

    /// <summary>
    /// Same shape as the activity total, with class levels at exponent 1.15.
    /// </summary>
    public double GetPrestigePointsClass()
    {
        double points = 0;
        foreach (HeroClass a in GM.heroMgr.selectedHero.classProgress)
        {
            points += CalculatePrestigePointsFromLevel(a.level, 1.15);
        }

        points += GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.flat);
        points *= GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.mult) * sanctumBuilding.GetUpgradeAmount((int)SanctumUpgradeType.pointBonus, false) * DeterminePointBonusFromLevels("hero", totalHeroLevels);

        return Math.Floor(points);
    }

    /// <summary>
    /// Learned and equipped skills are both walked, each level scored at exponent 0.92, before the
    /// shared bonuses are applied to the total.
    /// </summary>
    public double GetPrestigePointsSkills()
	{
		double points = 0;
		foreach (Skill a in GM.heroMgr.selectedHero.skills)
		{
			points += CalculatePrestigePointsFromLevel(a.level, 0.92);
		}

		foreach (Skill a in GM.heroMgr.selectedHero.equippedSkills)
		{
			points += CalculatePrestigePointsFromLevel(a.level, 0.92);
		}

		points += GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.flat);
		points *= GM.GetGlobalModValue(GlobalModTypes.prestigePoints, false, ModType.mult) * sanctumBuilding.GetUpgradeAmount((int)SanctumUpgradeType.pointBonus, false) * DeterminePointBonusFromLevels("hero", totalHeroLevels);

		return Math.Floor(points);
	}

	public void HideEnterTrialPanel()
	{
		GM.TabSwitcher(enterTrailPanel, false, false);
	}

	public void HidePrestigeUpgrades()
    {
		GM.TabSwitcher(prestigeUpgWindow, false, false);
	}

	/// <summary>
	/// Each box reads the selected hero's current prestige state; it is rerun after a prestige so
	/// the boxes reflect the newly applied levels.
	/// </summary>
	public void LoadUpgrades()
	{
		foreach (PrestigeUpgradeBox box in statUpgBoxes)
		{
			box.LoadUpgrade(GM.heroMgr.selectedHero);
		}

		foreach (PrestigeUpgradeBox box in damageUpgBoxes)
		{
			box.LoadUpgrade(GM.heroMgr.selectedHero);
		}

		foreach (PrestigeUpgradeBox box in propUpgBoxes)
		{
			box.LoadUpgrade(GM.heroMgr.selectedHero);
		}

		foreach (PrestigeUpgradeBox box in elementUpgBoxes)
		{
			box.LoadUpgrade(GM.heroMgr.selectedHero);
		}

		passiveUpgBox.LoadUpgrade(GM.heroMgr.selectedHero);
	}

	/// <summary>
	/// Applies the queued choices in order: rarity first, then every box's selected levels, then
	/// the passive change, then the paladin unlock, and only after that the hero's Prestige reset.
	/// </summary>
	public void ReinmulletateHero()
    {
		// Emblems are checked again at confirm time; if they fall short, the rarity toggle is
		// switched off (which recomputes the spend) and nothing else is applied.
		if (upgradeRarity)
        {
			Item emblemCost = GetEmblemCost();
			if (!GM.player.CanAffordItem(emblemCost, GM, 1))
			{
				GM.PopUpBox("Too Few Emblems", "You don't have enough emblems to upgrade that hero's rarity!  " + RandGen.GetRejection(), 3, Feature.none, "Icons/UI/exclamation");
				ToggleRarityUpgrade();
				return;
			}

			// Rarity rises before the passive step below, so an upgraded passive uses the new
			// rarity.
			GM.heroMgr.selectedHero.heroRarity += 1;

			GM.inventoryMgr.DestroyMaterial(emblemCost.id, emblemCost.quantity, Feature.achievements);
		}

		foreach (PrestigeUpgradeBox box in statUpgBoxes)
		{
			if (box.currentLevelsSelected > 0)
			{
				GM.heroMgr.selectedHero.LevelUpPrestige(box.upgradeType, box.currentLevelsSelected);
			}
		}

		foreach (PrestigeUpgradeBox box in damageUpgBoxes)
		{
			if (box.currentLevelsSelected > 0)
			{
				GM.heroMgr.selectedHero.LevelUpPrestige(box.upgradeType, box.currentLevelsSelected);
			}
		}

		foreach (PrestigeUpgradeBox box in propUpgBoxes)
		{
			if (box.currentLevelsSelected > 0)
			{
				GM.heroMgr.selectedHero.LevelUpPrestige(box.upgradeType, box.currentLevelsSelected);
			}
		}

		foreach (PrestigeUpgradeBox box in elementUpgBoxes)
		{
			if (box.currentLevelsSelected > 0)
			{
				GM.heroMgr.selectedHero.LevelUpPrestige(box.upgradeType, box.currentLevelsSelected);
			}
		}

		// Upgrading the current passive and swapping to an offered one are exclusive: with no
		// offer chosen the upgrade box levels apply, otherwise the offered type and value replace
		// the current passive.
		if (selectedNewPassiveSlot == -1)
		{
			if (passiveUpgBox.currentLevelsSelected > 0)
			{
				GM.heroMgr.selectedHero.passiveAbility.UpgradeViaPrestige(passiveUpgBox.currentLevelsSelected, GM.heroMgr.selectedHero.heroRarity);
			}
		}
		else
		{
			GM.heroMgr.selectedHero.passiveAbility.passiveType = offeredPassives[selectedNewPassiveSlot].passiveType;
			GM.heroMgr.selectedHero.passiveAbility.value = offeredPassives[selectedNewPassiveSlot].value;
			GM.heroMgr.selectedHero.passiveAbility.RefreshData();
		}
		
		
		if (unlockPaladin)
        {
			GM.heroMgr.selectedHero.LevelUpPrestige(PrestigeUpgradeType.unlockPaladin, 1);
        }

        // resetTalents comes from the toggle handled by ToggleRestTalents.
        GM.heroMgr.selectedHero.Prestige(GM, resetTalents);

		LoadUpgrades();
		// Per-prestige selections are cleared so the redrawn screen starts with nothing queued.
		selectedNewPassiveSlot = -1;

        upgradeRarity = false;

        //analytics
        GM.heroMgr.selectedHero.metrics.UpdateMetric(MetricType.allTimePrestigePoints, totalGainedPoints);
        // remainingPoints and totalGainedPoints are the values from the last points refresh, so
        // stored points become exactly what the screen showed as remaining.
        GM.heroMgr.selectedHero.metrics.SetMetricValue(MetricType.prestigePoints, remainingPoints);
        GM.cheevMgr.CheckCheevProgress(710, totalGainedPoints);

		// A single prestige earning at least 2222 points unlocks research project 59 once; the
		// Find check skips the unlock when the project already exists.
		if (totalGainedPoints >= 2222)
		{
			var project = GM.player.researchLab.projects.Find(research => research.id == 59);

			// Add project if not unlocked
			if (project == null)
			{
				Research newResearch = GM.player.researchLab.UnlockResearch(59, GM, true);
				GM.PopUpBox("Research Project Unlocked", "That remulletation was so good it inspired a new research project!", 3, Feature.research, "", newResearch.data.icon);
			}

		}

		// Achievement 720 is progressed when the prestige completes with nothing spent.
		if (currentlySpent == 0)
        {
            GM.cheevMgr.CheckCheevProgress(720, 1);
        }

		currentlySpent = 0;

		// The confirm panel closes and ActivateWindow redraws everything for the hero after the
		// reset.
		CancelPrestige();
		ActivateWindow();
	}
	
	/// <summary>
	/// Undoes EnterTrial's party changes. The hero found in adventure is taken as the trial hero
	/// and idled, the parked heroes go back to adventure, and the trial hero rejoins only if the
	/// party then has fewer than five members.
	/// </summary>
	public void RestoreAfterTrail()
    {
		Debug.Log("Restoring from trial");
        foreach (Hero hero in GM.player.heroes)
        {
            switch (hero.activity)
            {               
                case Activities.adventure:
                    trialHero = hero;
                    GM.heroMgr.SetHeroActivity(trialHero, Activities.idle, true);
                    break;
                case Activities.waitingForTrial:
                    GM.heroMgr.SetHeroActivity(hero, Activities.adventure, true);
                    break;
            }
        }

        if (GM.heroMgr.GetParty(Activities.adventure).heroes.Count < 5)
        {
            GM.heroMgr.SetHeroActivity(trialHero, Activities.adventure, true);
        }

        // Stashed equipment is added back through GetCurrentEquipList and the stash emptied, then
        // stats are recomputed with the gear included.
        foreach (Equipment equip in trialHero.heldForTrail)
		{
			trialHero.GetCurrentEquipList().Add(equip);

		}
		trialHero.heldForTrail.Clear();

		trialHero.UpdateModifiedStats(GM);

		// Clearing curMap is what ShowHeroPrestigeInfo checks to stop showing the trial as in
		// progress.
		GM.adventureMgr.curMap = null;
	}

	/// <summary>
	/// All six slots are redrawn so only the selected slot shows the yes sprite; with -1 every slot
	/// shows no.
	/// </summary>
	public void SetNewPassiveButtons()
	{
		for (int i = 0; i < 6; i++)
		{
			if (i == selectedNewPassiveSlot)
			{
				newPassiveitem[i].GetComponent<Image>().sprite = yesImage;
			}
			else
			{
				newPassiveitem[i].GetComponent<Image>().sprite = noImage;
			}
		}
	}

	public void SetRarityButtonImage()
    {
		if (upgradeRarity)
		{
			increaseRarityButtonImage.sprite = yesImage;
		}
		else
        {
			increaseRarityButtonImage.sprite = noImage;
        }
	}

	public void ShowPrestigeConfirmPanel()
	{
		GM.TabSwitcher(prestigeConfirmPanel, true, false);
	}

	/// <summary>
	/// Trial level is one more than the hero's prestige count. Power is 1.1 to that count, divided
	/// by the global difficulty multiplier and the sanctum difficulty reduction. Example: 2
	/// prestiges with both divisors at 1 gives 1.21x.
	/// </summary>
	public void ShowEnterTrialPanel()
	{
		GM.TabSwitcher(enterTrailPanel, true, false);
		double prestigeCount = GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.timesPrestiged);
		trialNumberText.text = "Trial Level: " + (prestigeCount + 1).ToString("n0");

		GM.adventureMgr.trialPower = Math.Pow(1.1, prestigeCount) / GM.GetGlobalModValue(GlobalModTypes.trialDifficulty, false, ModType.mult) / sanctumBuilding.GetUpgradeAmount((int)SanctumUpgradeType.reducedTrialDifficulty, false);
        alphaMulletPowerText.text = "ALPHA MULLET power: " + GM.adventureMgr.trialPower.ToString("n2") + "x";
	}

	/// <summary>
	/// The early branch handles a hero who has never prestiged and has no completed trial: only the
	/// trial entry is offered, the level and point areas are hidden, and totalGainedPoints is
	/// zeroed.
	/// </summary>
	public void ShowHeroPrestigeInfo()
    {
		int numPreviousPrestiges = Convert.ToInt32(GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.timesPrestiged));
		bool trialComplete = true;

		if (GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.trialComplete) <= 0)
        {
			trialComplete = false;
        }

		bool trialOngoing = false;

		if (GM.adventureMgr.curMap != null && GM.adventureMgr.curMap.mapType == MapType.trial)
        {
			trialOngoing = true;
        }

		// The level rows are filled first because they set totalLevels and the earned-point fields
		// used by the requirement check and points box below.
		UpdateLevelsBox();

		if (numPreviousPrestiges <= 0 && !trialComplete)
		{
			if (trialOngoing)
			{
				//show in progress
				enterTrailButton.interactable = false;
				enterTrailButtonText.text = "Trial In Progress";
			}
			else
			{
				enterTrailButton.interactable = true;
				enterTrailButtonText.text = "Enter Trial";
			}

			trialBonusText.text = "";
			remulletateButton.gameObject.SetActive(false);
			levelsContainer.gameObject.SetActive(false);
			pointsContainer.gameObject.SetActive(false);
			mustPassTrialLabel.gameObject.SetActive(true);

			totalGainedPoints = 0;
			return;
		}

        // Requirement is 100 plus 20 per previous prestige, capped at 300, and a completed trial
        // cuts it to 80%. Example: 3 prestiges gives 160, or 128 with the trial done; 12 prestiges
        // gives 340, capped to 300, then 240.
        int requiredTotalLevels = 100 + (numPreviousPrestiges * 20);
        if (requiredTotalLevels > 300)
            requiredTotalLevels = 300;

        if (trialComplete)
        {
            trialBonusText.text = "Trial Prestige Point Bonus Activated";
			enterTrailButton.interactable = false;
			enterTrailButtonText.text = "Trial Complete";
            requiredTotalLevels = Convert.ToInt32(requiredTotalLevels * 0.8);
        }
		else
        {
			trialBonusText.text = "";
			if (trialOngoing)
			{
				//show in progress
				enterTrailButton.interactable = false;
				enterTrailButtonText.text = "Trial In Progress";
			}
			else
			{
				enterTrailButton.interactable = true;
				enterTrailButtonText.text = "Enter Trial";
			}
        }

		levelsContainer.gameObject.SetActive(true);
		pointsContainer.gameObject.SetActive(true);

		remulletateButton.gameObject.SetActive(true);
		mustPassTrialLabel.gameObject.SetActive(false);

		// A running prestige timer disables the button here; the requirement check below only
		// enables it again when the timer is not running.
		if (GM.heroMgr.selectedHero.prestigeTimer > 0)
		{
			remulletTimeBox.gameObject.SetActive(true);
			remulletTimeText.text = DisplayConversions.FormatTime_D_H_M_S(GM.heroMgr.selectedHero.prestigeTimer, 2);
			remulletateButton.interactable = false;
		}
		else
		{
			remulletTimeBox.gameObject.SetActive(false);
		}

		if (requiredTotalLevels <= totalLevels)
        {
			if (GM.heroMgr.selectedHero.prestigeTimer <= 0)
			{
				remulletateButton.interactable = true;
			}

			// The label shows the requirement plus any surplus in green, or the shortfall in red.
			// Example: 160 required with 175 levels shows 160 and +15.
			int diffLevels = totalLevels - requiredTotalLevels;

			if (diffLevels > 0)
			{
				reqLevelsText.text = "<color=green>" + requiredTotalLevels + "\n+" + diffLevels + "</color>";
			}
			else
			{
				reqLevelsText.text = "<color=green>" + requiredTotalLevels + "</color>";


			}
        }
		else
        {
			remulletateButton.interactable = false;
			int diffLevels = requiredTotalLevels - totalLevels;
			reqLevelsText.text = "<color=red>" + requiredTotalLevels + "\n-" + diffLevels + "</color>";
		}

        Hint hint = GM.player.GetHint(501);
		if (!hint.completed)
		{
			GM.GenHintBox(ArrowDir.none, 0, 0, "Now that you have completed the trial, you have lots of options to spend your prestige points on.  Let's look around.", "Look\nHere", 502);
			hint.CompleteHint();
		}

		LoadUpgrades();

		UpdatePointsBox();
		ShowUpgradeTab(statsTab);

		// The hero's offer list is regenerated when it holds fewer than six entries, because up to
		// six slots are filled from it by index.
		if (GM.heroMgr.selectedHero.offeredPassives.Count < 6)
        {
			GM.heroMgr.selectedHero.GenerateOfferedPassiveList();
		}

		CustomFunx.ShowObject(currentPassiveBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
		heroPassiveData = HeroPassiveData.GetHeroPassiveData(GM.heroMgr.selectedHero.passiveAbility.passiveType);

        // Offers are valued at the same relative percentage of their range as the current passive,
        // scaled to the hero's rarity.
        double heroPassivePercentage = GM.heroMgr.selectedHero.passiveAbility.GetData().CalculatePercentageValue(GM.heroMgr.selectedHero.passiveAbility.value, GM.heroMgr.selectedHero.heroRarity);
		// The offer count comes from the sanctum extraPassiveOffers upgrade with a minimum of 1;
		// it must not exceed six, the number of slots and hero offers read by index.
		int numberOffered = Convert.ToInt16(sanctumBuilding.GetBuildingUpgrade((int)SanctumUpgradeType.extraPassiveOffers).effectAmount);
		if (numberOffered <= 0)
        {
			numberOffered = 1;
        }

		offeredPassives.Clear();
		for (int i = 0; i < numberOffered; i++)
        {
			HeroPassive newOffer = new HeroPassive
			{
				passiveType = (HeroPassiveType)GM.heroMgr.selectedHero.offeredPassives[i]
			};
			newOffer.value = newOffer.GetData().GetEquivalentPercentageValue(GM.heroMgr.selectedHero.heroRarity, heroPassivePercentage);
			offeredPassives.Add(newOffer);
			newPassiveitem[i].gameObject.SetActive(true);
			newPassiveImage[i].sprite = Resources.Load<Sprite>("Icons/Passives/" + (HeroPassiveType)GM.heroMgr.selectedHero.offeredPassives[i]);
			GM.tooltipPopup.tooltips[newPassiveImage[i].name] = newOffer.GenerateTooltipDisplayString();
			// Display types not listed here leave the previous slot text unchanged.
			switch (newOffer.GetData().upgradeDisplayType)
			{
				case UpgradeDisplayType.percent:
					newPassiveValue[i].text = DisplayConversions.Percentage(newOffer.value, 1);
					break;
				case UpgradeDisplayType.flatDecimal1:
					newPassiveValue[i].text = newOffer.value.ToString("n1");
					break;
				case UpgradeDisplayType.flat:
					newPassiveValue[i].text = newOffer.value.ToString("n0");
					break;

			}
			newPassiveitem[i].GetComponent<Image>().sprite = noImage;
		}
		// Slots beyond the offer count are hidden so stale offers from another hero don't remain
		// visible.
		for (int i = numberOffered; i < 6; i++)
		{
			newPassiveitem[i].gameObject.SetActive(false);
		}

		//activate if can access paladin and show
		if (GM.presitgeMgr.sanctumBuilding.GetBuildingUpgrade((int)SanctumUpgradeType.angelicTouch).level >= 9)
		{
			paladinBox.gameObject.SetActive(true);
			if (GM.heroMgr.selectedHero.heroRarity == Rarity.awesome)
			{
				rarityBox.gameObject.SetActive(false);
			}
			else
			{
				rarityBox.gameObject.SetActive(true);
				SetRarityButtonImage();
			}

			increaseRarityPointCost.text = GetPrestigePointCostRarity().ToString("n0");

			Item emblemCost = GetEmblemCost();
			increaseRarityEmblemImage.sprite = Resources.Load<Sprite>("Icons/Items/Materials/" + emblemCost.id);
            // Unaffordable emblem costs are shown in red and disable the rarity toggle.
            if (!GM.player.CanAffordItem(emblemCost, GM, 1))
			{
				increaseRarityEmblemCost.text = "<color=red>" + emblemCost.quantity.ToString("n0") + "</color>";
				increaseRarityButton.interactable = false;
			}
			else
            {
				increaseRarityEmblemCost.text = emblemCost.quantity.ToString("n0");
				increaseRarityButton.interactable = true;
			}
			
			currentRarityImage.sprite = Resources.Load<Sprite>("Icons/Rarity/" + GM.heroMgr.selectedHero.heroRarity);
			increasedRarityImage.sprite = Resources.Load<Sprite>("Icons/Rarity/" + (GM.heroMgr.selectedHero.heroRarity + 1));

			// A positive unlockPaladin upgrade value means the unlock was already bought, so the
			// purchase controls are replaced by the unlocked label.
			if (GM.heroMgr.selectedHero.GetPrestigeUpgrade(PrestigeUpgradeType.unlockPaladin).GetValue() > 0)
			{
				Debug.Log("Paladin is unlocked");
				unlockPaladinButton.gameObject.SetActive(false);
				paladinCostImage.gameObject.SetActive(false);
				unlockedText.gameObject.SetActive(true);
			}
            else
            {
				unlockPaladinButton.gameObject.SetActive(true);
				paladinCostImage.gameObject.SetActive(true);
				unlockedText.gameObject.SetActive(false);
				unlockPaladinButtonImage.sprite = noImage;
				unlockPaladinCost.text = paladinCost.ToString("n0");
			}

		}
		else
		{
			rarityBox.gameObject.SetActive(false);
			paladinBox.gameObject.SetActive(false);
		}

		// UpdateAllValues runs last so boxes and points reflect the upgrades loaded above.
		UpdateAllValues();
	}

	public void ShowPrestigeUpgrades()
    {
		GM.TabSwitcher(prestigeUpgWindow, true, false);
	}

	/// <summary>
	/// Selecting the tab already shown does nothing; otherwise the new tab is shown and the
	/// previous one hidden. Each tab's hint shows only until it is completed.
	/// </summary>
	public void ShowUpgradeTab(CanvasGroup tab)
    {
		if (currentTab == tab)
			return;

		GM.TabSwitcher(tab, true);
		if (currentTab != null)
			GM.TabSwitcher(currentTab);

        currentTab = tab;

        //hints per tab
        if (tab == damageTab)
        {
            Hint hint = GM.player.GetHint(4403);
            if (!hint.completed)
            {
                GM.GenHintBox(ArrowDir.none, 0, 0, "This tab is all about upgrading various sources and types of damage and defense", "Look\nHere", 520);
                hint.CompleteHint();
            }
        }
        else if (tab == propertiesTab)
        {
            Hint hint = GM.player.GetHint(4400);
            if (!hint.completed)
            {
                GM.GenHintBox(ArrowDir.left, -120, -35, "The upgrades to chance affect the base chance and other upgrades are based on that chance, making these powerful upgrades", "Look\nHere", 531);
                hint.CompleteHint();
            }
        }
        else if (tab == elementsTab)
        {
            Hint hint = GM.player.GetHint(4401);
            if (!hint.completed)
            {
                GM.GenHintBox(ArrowDir.none, 0, 0, "On this tab you can spend points to increase your hero's elemental affinities so they take less and deal more damage for attacks of those types", "Look\nHere", 540);
                hint.CompleteHint();
            }
        }
        else if (tab == miscOtherTab)
        {
            Hint hint = GM.player.GetHint(4402);
            if (!hint.completed)
            {
                GM.GenHintBox(ArrowDir.down, -288, 131, "You have a choice of upgrading your current passive OR switching to a new one.  The new one will have the same relative % based on possible values.", "Look\nHere", 550);
                hint.CompleteHint();
            }
        }
    }

	/// <summary>
	/// Clicking the selected slot again deselects it and brings back the current-passive upgrade
	/// box; picking another slot hides that box. Queued passive upgrade levels are always reset
	/// because they cannot combine with a swap.
	/// </summary>
	public void ToggleNewPassiveSelection(int which)
	{
		if (which == selectedNewPassiveSlot)
		{
			selectedNewPassiveSlot = -1;
			CustomFunx.ShowObject(currentPassiveBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
		}
		else
		{
			selectedNewPassiveSlot = which;
			CustomFunx.HideObject(currentPassiveBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
		}
		passiveUpgBox.ResetLevels();

		CalculateTotalPointCost();
		UpdateAllValues();
		SetNewPassiveButtons();
	}

	/// <summary>
	/// Only turning the unlock on is blocked when remainingPoints is below the cost; turning it off
	/// always works.
	/// </summary>
	public void TogglePaladinUnlock()
	{
		if (!unlockPaladin && remainingPoints < paladinCost)
			return;

		unlockPaladin = !unlockPaladin;

		if (unlockPaladin)
		{
			unlockPaladinButtonImage.sprite = yesImage;
		}
		else
		{
			unlockPaladinButtonImage.sprite = noImage;
		}
		CalculateTotalPointCost();
		UpdateAllValues();
	}

	/// <summary>
	/// The toggle is applied and costed first; if remaining points go negative it is flipped back
	/// and everything recomputed, so the saved state never stays over budget.
	/// </summary>
	public void ToggleRarityUpgrade()
    {
		upgradeRarity = !upgradeRarity;
		SetRarityButtonImage();
        CalculateTotalPointCost();
        UpdateAllValues();

        if (remainingPoints < 0)
        {
            GM.PopUpBox("You Can't Afford That", "You can't afford to increase this hero's rarity!  " + RandGen.GetInsult(), 3, Feature.none, "Icons/UI/exclamation");
            upgradeRarity = !upgradeRarity;
            SetRarityButtonImage();
            CalculateTotalPointCost();
            UpdateAllValues();
        }
    }

    /// <summary>
    /// With initialSet true the stored flag is left as is and only the toggle is synced.
    /// SetIsOnWithoutNotify updates the toggle without raising its value-changed event.
    /// </summary>
    public void ToggleRestTalents(bool initialSet)
    {
        if (!initialSet)
        {
            resetTalents = !resetTalents;
        }
        
        resetTalentsToggle.SetIsOnWithoutNotify(resetTalents);
    }

	/// <summary>
	/// Each row shows current levels, stored levels, their sum, the bonus multiplier from stored
	/// levels, and the points earned. Hero points use the hero's own level at exponent 0.9.
	/// </summary>
	public void UpdateLevelsBox()
	{


		heroLevelsCurrentText.text = (GM.heroMgr.selectedHero.level).ToString("n0");
		int total = Convert.ToInt32(GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedLevels));
        heroLevelsPrevText.text = total.ToString("n0");

		totalHeroLevels = total;
		
		heroLevelsTotalText.text = (total + GM.heroMgr.selectedHero.level).ToString("n0");

		heroLevelsBonusText.text = DisplayConversions.Xmult(DeterminePointBonusFromLevels("hero", totalHeroLevels));
		heroPointsGainedFromPrestige = CalculatePrestigePointsFromLevel(GM.heroMgr.selectedHero.level, 0.9);
		heroLevelsPointsText.text = heroPointsGainedFromPrestige.ToString("n0");



		int curValue2 = GM.heroMgr.selectedHero.GetTotalClassLevels();
		classLevelsCurrentText.text = (curValue2).ToString("n0");
		total = Convert.ToInt32(GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedClassLevels));
		totalClassLevels = total;
		classLevelsPrevText.text = total.ToString("n0");

		classLevelsTotalText.text = (total + curValue2).ToString("n0");
		classLevelsBonusText.text = DisplayConversions.Xmult(DeterminePointBonusFromLevels("class", total));
		classPointsGainedFromPrestige = GetPrestigePointsClass();
		classLevelsPointsText.text = classPointsGainedFromPrestige.ToString("n0");

		
		// The activity level total is requested with waitingForTrial as its argument.
		int curValue3 = GM.heroMgr.selectedHero.GetTotalActivityLevels(Activities.waitingForTrial);
		activityLevelsText.text = (curValue3).ToString("n0");
		total = Convert.ToInt32(GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedActivityLevels));
		totalActivityLevels = total;
		activityPointsGainedFromPrestige = GetPrestigePointsActivity();
		activityLevelsPrevText.text = total.ToString("n0");

		activityLevelsTotalText.text = (total + curValue3).ToString("n0");
        activityLevelsBonusText.text = DisplayConversions.Xmult(DeterminePointBonusFromLevels("activity", total));
        activityLevelsPointsText.text = activityPointsGainedFromPrestige.ToString("n0");

		
		int curValue4 = GM.heroMgr.selectedHero.GetTotalSkillLevels();
		skillLevelsText.text = (curValue4).ToString("n0");
		total = Convert.ToInt32(GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.storedSkillLevels));
		totalSkillLevels = total;
		skillLevelsPrevText.text = total.ToString("n0");

		skillLevelsTotalText.text = (total + curValue4).ToString("n0");
		skillLevelsBonusText.text = DisplayConversions.Xmult(DeterminePointBonusFromLevels("skill", total));
		skillSpointsGainedFromPrestige = GetPrestigePointsSkills();

		// totalLevels counts only current levels, not stored ones; it is compared against the
		// prestige requirement.
		totalLevels = GM.heroMgr.selectedHero.level + curValue2 + curValue3 + curValue4;

		skillLevelsPointsText.text = skillSpointsGainedFromPrestige.ToString("n0");

    }

	/// <summary>
	/// Remaining equals stored prestige points plus this prestige's earnings minus queued spending.
	/// Example: 200 stored, 350 earned, 125 spent gives 425.
	/// </summary>
	public void UpdatePointsBox()
	{
		prevPointsText.text = (GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.prestigePoints)).ToString("n0");

		totalGainedPoints = heroPointsGainedFromPrestige + classPointsGainedFromPrestige + activityPointsGainedFromPrestige + skillSpointsGainedFromPrestige;
		earnedPointsText.text = (totalGainedPoints).ToString("n0");

		spentPointsText.text = currentlySpent.ToString("n0");
		remainingPoints = GM.heroMgr.selectedHero.metrics.GetMetricValue(MetricType.prestigePoints) + totalGainedPoints - currentlySpent;
		remainingPointsText.text = remainingPoints.ToString("n0");
    }

	/// <summary>
	/// Every box redraws before the points box, which reads currentlySpent; callers recompute that
	/// total first.
	/// </summary>
	public void UpdateAllValues()
    {
		foreach (PrestigeUpgradeBox box in statUpgBoxes)
		{
			box.UpdateValues();
		}

		foreach (PrestigeUpgradeBox box in damageUpgBoxes)
		{
			box.UpdateValues();
		}

		foreach (PrestigeUpgradeBox box in propUpgBoxes)
		{
			box.UpdateValues();
		}

		foreach (PrestigeUpgradeBox box in elementUpgBoxes)
		{
			box.UpdateValues();
		}

		passiveUpgBox.UpdateValues();

		UpdatePointsBox();
	}
}
