// The game's scenes, built in code when they are loaded, in place of Unity's scene files:
// 0 "_preload" (__App with DDOL and BGMcontroller), 1 "Menu" (Menu), 2 "Game" (GameManager and each
// manager it links, each on its own GameObject). Before any Awake runs, each component gets what the
// scene file would have given it (Fill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Everything here is static: Register hands SceneManager three builders, and each builder makes
/// its root components and passes them to Build, which walks every serialised field by reflection
/// and sets it from the tables above. Fill checks a field against these tables in a fixed order:
/// Empty, Prefabs, Containers, a bare GameObject, a link to a scene root, the owner's own parents,
/// and only then a new widget. The counts in the tables are computed once, when the type is first
/// touched, and not again for each scene build. Build resets sceneComponents and prefabHolder for
/// each scene, and the builders set menu and gameManager for Program to poll.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the build indices that Register binds to their builders. Program loads Preload
    /// first, and the game code is then expected to load the other two by these numbers.
    /// </summary>
    public const int Preload = 0;
    public const int MainMenu = 1;
    public const int Game = 2;

    // Prefab fields ("Type.field"): the component the code takes from their instances.
    static readonly Dictionary<string, Type> Prefabs = new Dictionary<string, Type>
    {
        { "SaveLoadPage.saveGameBoxPrefab", typeof(SaveGameBox) },
        { "GameManager.plotPanelPrefab", typeof(PlotPanel) },
        { "GameManager.hintBoxPrefab", typeof(HintBox) },
        { "AdventureMgr.buffBoxPrefab", typeof(BuffBox) },
        { "AdventureMgr.exploreMessagePrefab", typeof(Fade) },
        { "AdventureMgr.ghostNinja", typeof(GhostNinja) },
        { "FortressMgr.buildingSpaceFade", typeof(Fade) },
        { "Combat.delayedEffectPrefab", typeof(DelayedEffectBox) },
        { "Combat.combatRoamer", typeof(Fade) },
        { "OverviewManager.plotButtonPrefab", typeof(PlotButtonSlot) },
        { "BattleSlot.effectPrefab", typeof(Fade) },
        { "BattleSlot.damagePrefab", typeof(Fade) },
        { "BlacksmithMgr.salvageResourcePrefab", typeof(Fade) },
        { "GardenUpgradeSlot.gardenResourcePrefab", typeof(Fade) },
        { "ComputeUpgBox.computeResourcePrefab", typeof(Fade) },
        { "CombatHelperSlot.effectPrefab", typeof(Fade) },
        { "TalentManager.plusOnePrefab", typeof(Fade) },
        { "BlacksmithMgr.statBoxPrefab", typeof(Image) },
    };

    // Components that the code takes from the same object as a field's ("Type.field"): what else it carries (for a container, each child).
    static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>
    {
        { "Combat.combatRoamer", new[] { typeof(Image) } },
        { "BattleSlot.effectPrefab", new[] { typeof(Image) } },
        { "Combat.enemyCombatEffectFader", new[] { typeof(Image) } },
        { "Combat.heroCombatEffectFader", new[] { typeof(Image) } },
        { "BattleSlot.zombieHand", new[] { typeof(Wiggle) } },
        { "BlacksmithMgr.doItButton", new[] { typeof(CanvasGroup) } },
        { "BlacksmithMgr.rerollImage", new[] { typeof(ImageAnimation) } },
        { "BlacksmithMgr.salvageAnimation", new[] { typeof(ImageAnimation) } },
        { "BookSlot.bookImage", new[] { typeof(Button) } },
        { "ArtifactSlot.icon", new[] { typeof(Button) } },
        { "ComputingMgr.swapButton", new[] { typeof(TextMeshProUGUI) } },
        { "ComputingMgr.selCompImages", new[] { typeof(AdvancedButton) } },
        { "ComputingMgr.deetsThisCellEffectsContainer", new[] { typeof(TextMeshProUGUI) } },
        { "ComputingMgr.deetsOtherCellEffectsContainer", new[] { typeof(TextMeshProUGUI) } },
        { "ComputingMgr.thisCellEffectsContainer", new[] { typeof(TextMeshProUGUI) } },
        { "ComputingMgr.otherCellEffectsContainer", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.superchargeButton", new[] { typeof(Button) } },
        { "FortressMgr.statusMessageText", new[] { typeof(TextMeshProUGUI) } },
        { "HeroManager.heroClassFrame", new[] { typeof(Button) } },
        { "HeroManager.heroActivity", new[] { typeof(Button) } },
        { "HeroManager.talentsButton", new[] { typeof(MenuButton) } },
        { "GardenPlotBox.OpenPanelButton", new[] { typeof(Image) } },
        { "AdventureMgr.combatStartGrower", new[] { typeof(Fade) } },
        { "AdventureMgr.exploreProgressSlider", new[] { typeof(ImageAnimation) } },
        { "BattleSlot.availableStanceImages", new[] { typeof(Button) } },
        { "SkillManager.skillLoadoutEntry", new[] { typeof(Image) } },
        { "AdventureMgr.ghostNinja", new[] { typeof(Image), typeof(Button) } },
        { "DungeonMgr.confirmButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.revealBossButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.revealFloorButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.randomEncountersButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.enemyPowerButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.eventSuccessButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.eventFailButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.ticketChanceButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.restButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.explodeWallButton", new[] { typeof(TextMeshProUGUI) } },
        { "DungeonMgr.teleportButton", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.upgradeItem", new[] { typeof(Button) } },
        { "FortressMgr.mulletBox", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.oozeBox", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.woodBox", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.oreBox", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.gemsBox", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.runestoneBox", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.printsBox", new[] { typeof(TextMeshProUGUI) } },
        { "FortressMgr.turdsBox", new[] { typeof(TextMeshProUGUI) } },
        { "ResearchManager.chooseResBtns", new[] { typeof(Image), typeof(TextMeshProUGUI) } },
        { "ResearchManager.chooseReserveBtns", new[] { typeof(Image), typeof(TextMeshProUGUI) } },
        { "ExpeditionManager.preferredTypeBox", new[] { typeof(Button) } },
        { "ResearchManager.mulletFundingBtns", new[] { typeof(TextMeshProUGUI) } },
        { "ExpeditionManager.resetPointsButton", new[] { typeof(TextMeshProUGUI) } },
        { "AlchemyManager.resActualBtn", new[] { typeof(Image), typeof(TextMeshProUGUI) } },
        { "AlchemyManager.resConvertToBtn", new[] { typeof(Image) } },
        { "MarketplaceMgr.alchemistButton", new[] { typeof(TextMeshProUGUI) } },
        { "MarketplaceMgr.apothecaryButton", new[] { typeof(TextMeshProUGUI) } },
        { "MarketplaceMgr.bazaarButton", new[] { typeof(TextMeshProUGUI) } },
        { "MarketplaceMgr.armoryButton", new[] { typeof(TextMeshProUGUI) } },
        { "MarketplaceMgr.questsButton", new[] { typeof(TextMeshProUGUI) } },
        { "MarketplaceMgr.acheivementsButton", new[] { typeof(TextMeshProUGUI) } },
        { "MarketplaceMgr.bankerButton", new[] { typeof(TextMeshProUGUI) } },
        { "BazaarMgr.oozeSelectionOptions", new[] { typeof(Toggle) } },
        { "ApothecaryManager.distillButton", new[] { typeof(TextMeshProUGUI) } },
        { "ApothecaryManager.distillButtonBig", new[] { typeof(TextMeshProUGUI) } },
        { "ApothecaryManager.brewButton", new[] { typeof(TextMeshProUGUI) } },
        { "ApothecaryManager.brewButtonBig", new[] { typeof(TextMeshProUGUI) } },
        { "ApothecaryManager.concentrateButton", new[] { typeof(TextMeshProUGUI) } },
        { "ApothecaryManager.diluteButton", new[] { typeof(TextMeshProUGUI) } },
        { "SkillManager.skillEffectBox", new[] { typeof(Image), typeof(TextMeshProUGUI) } },
        { "PresitgeMgr.newPassiveitem", new[] { typeof(Image) } },
        { "CombatHelperSlot.effectPrefab", new[] { typeof(Image) } },
        { "OfflineProgress.resGainedGrid", new[] { typeof(Image) } },
        { "BuffBox.buffImage", new[] { typeof(PopupHolder) } },
    };

    // the interventions the intervention window shows, one slot each
    static readonly int[] InterventionIds = { 1, 2, 3, 4, 5, 6, 8, 10, 11 };

    // Containers whose children the code collects ("Type.field"): the children's component and how many.
    static readonly Dictionary<string, KeyValuePair<Type, int>> Containers = new Dictionary<string, KeyValuePair<Type, int>>
    {
        { "HeaderMgr.stdResContainer1", Slots<ResourceBox>(6) },
        { "HeaderMgr.stdResContainer2", Slots<ResourceBox>(6) },
        { "HeaderMgr.milestoneBox", Slots<ParticleMilestoneRow>(ParticleMilestone.GetMilestoneList().Count) },
        { "OverviewManager.featureBoxesContainer", Slots<FeatureAlertBox>(18) },
        { "ForemanMgr.foremanSlotBox", Slots<ForemanSlot>(new Fortress().foremen.Count) },
        { "FortressMgr.foremanSlotBox", Slots<ForemanSlot>(new Fortress().foremen.Count) },
        { "ForemanMgr.trainingBoxContainer", Slots<ForemanTrainingBox>(8) },
        { "GardenMgr.gardenPlotContainer", Slots<GardenPlotBox>(10) },
        { "GardenMgr.upgradeBoxContainer", Slots<GardenUpgradeSlot>(12) },
        { "GardenMgr.plantBoxContainer", Slots<ResourceBox>(30) },
        { "GardenMgr.selectPlantsButtonContainer", Slots<Button>(30) },
        { "BlessingManager.offeringSlotContainer", Slots<OfferingSlot>(6) },
        { "BlessingManager.blessingSlotContainer", Slots<BlessingSlot>(6) },
        { "DungeonDiverMgr.diverSlotGrid", Slots<DiverSlot>(10) },
        { "DungeonDiverMgr.standardRewardsBox", Slots<InventorySlot>(6) },
        { "DungeonDiverMgr.uniqueRewardsBox", Slots<InventorySlot>(6) },
        { "DungeonDiverMgr.dungeonContainer", Slots<Image>(new Maps().highestMapAvailable) },
        { "DungeonDiverMgr.dungyMetricBox", Slots<DiveMetricBox>(new Maps().highestMapAvailable) },
        { "DungeonDiverMgr.resourceBoxContainer", Slots<ResourceBox>(ResourceType.diving10 - ResourceType.diving1 + 1) },
        { "BlacksmithMgr.equipmentSlotsParent", Slots<InventorySlot>(12) },
        { "BlacksmithMgr.costBoxContainer", Slots<CostBoxSimple>(6) },
        { "BlacksmithMgr.forgeSlotContainer", Slots<ForgeSlot>(6) },
        { "BlacksmithMgr.forgeQueueContainer", Slots<BlacksmithQueueSlot>(6) },
        { "BlacksmithMgr.queueDetailsCostContainer", Slots<InventorySlot>(6) },
        { "BlacksmithMgr.upgCostBoxContainer", Slots<CostBoxSimple>(15) },
        { "BlacksmithMgr.resourceBoxGrid", Slots<ResourceBox>(15) },
        { "ArtifactMgr.artifactSlotContainer", Slots<ArtifactSlot>(ArtifactData.GetArtifactIdList(false, true).Count) },
        { "ArtifactMgr.chargerSlotContainer", Slots<ArtifactChargerSlot>(8) },
        { "ArtifactSlot.affinityBox", Slots<Image>(3) },
        { "RelicMgr.activeSlotContainer", Slots<RelicSlot>(5) },
        { "RelicMgr.inactiveSlotContainer", Slots<RelicSlot>(RelicDB.GetRelicDisplayList().Count) },
        { "ComputingMgr.foundrySlotContainer", Slots<FoundrySlot>(5) },
        { "ComputingMgr.mainframeGridContainer", Slots<MainframeCell>(9 * 7) },
        { "ComputingMgr.deetsThisCellEffectsContainer", Slots<Image>(4) },
        { "ComputingMgr.deetsOtherCellEffectsContainer", Slots<Image>(4) },
        { "ComputingMgr.thisCellEffectsContainer", Slots<Image>(4) },
        { "ComputingMgr.otherCellEffectsContainer", Slots<Image>(4) },
        { "ComputingMgr.upgradesContainer", Slots<ComputeUpgBox>(6) },
        { "ComputingMgr.powerContainer", Slots<ComponentBox>(Components(ComponentType.power).Count) },
        { "ComputingMgr.heatContainer", Slots<ComponentBox>(Components(ComponentType.heat).Count) },
        { "ComputingMgr.cpuContainer", Slots<ComponentBox>(Components(ComponentType.production).Count) },
        { "ComputingMgr.ramContainer", Slots<ComponentBox>(Components(ComponentType.ram).Count) },
        { "ComputingMgr.storageContainer", Slots<ComponentBox>(Components(ComponentType.storage).Count) },
        { "ComputingMgr.utilityContainer", Slots<ComponentBox>(Components(ComponentType.utility).Count) },
        { "ComputingMgr.foundryMetricsContainer", Slots<Image>(8) },
        { "Combat.combatRewardsBoxHolder", Slots<InventorySlot>(16) },
        { "ExpeditionManager.rewardsBoxContainer", Slots<InventorySlot>(12) },
        { "ExpeditionManager.costBoxContainer", Slots<InventorySlot>(12) },
        { "ExpeditionManager.preferredTypeBox", Slots<Image>(Enum.GetValues(typeof(ExpedType)).Length) },
        { "ExpeditionManager.exDetailsCostBoxContainer", Slots<CostBoxSimple>(12) },
        { "DungeonDiverMgr.upgradeNodeContainer", Slots<DiverUpgradeNode>(DiverUpgradeData.GetIdList().Count) },
        { "HeroManager.heroPanel", Slots<HeroManagerSlot>(HeroSlots) },
        { "GameManager.upgNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.none).Count) },
        { "BlacksmithMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.blacksmith).Count) },
        { "FortressMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.fortress).Count) },
        { "ArtifactMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.artifacts).Count) },
        { "RelicMgr.upgradeNodeContainer", Slots<FeatureUpgradeNode>(FeatureUpgradeData.GetIdList(Feature.relics).Count) },
        { "PortalMaster.upgNodeContainer", Slots<PortalUpgNode>(FeatureUpgradeData.GetIdList(Feature.portalMaster).Count) },
        { "DungeonMgr.scrollingMapGridContainer", Slots<DungeonMapCell>(225) },
        { "DungeonMgr.bigMapGridContainer", Slots<DungeonMapCell>(225) },
        { "Combat.interventionSlotBox", Slots<InterventionSlot>(InterventionIds.Length) },
        { "HeroManager.activityBoxContainer", Slots<ActivityBox>(Enum.GetValues(typeof(Activities)).Length) },
        { "HeroManager.NPCPanel", Slots<Button>(32) },
        { "ClassMgr.classContainer", Slots<ClassSlot>(ClassCount) },
        { "TalentManager.upgradesContainer", Slots<TalentSlot>(TalentIds().Count) },
        { "SkillManager.AvailableSkillSlotsBox", Slots<SkillSlot>(8) },
        { "SkillManager.UnequippableSkillSlotsBox", Slots<SkillSlot>(8) },
        { "SkillManager.EquippedSkillSlotsBox", Slots<EquippedSkillSlot>(6) },
        { "FortressMgr.upgradeBoxContainer", Slots<CostBoxSimple>(4) },
        { "FortressMgr.resSlotContainer", Slots<ResProdSlot>(6) },
        { "FortressMgr.producerIconBox", Slots<Image>(6) },
        { "FortressMgr.upgradePointPurchaseContainer", Slots<CostBoxSimple>(8) },
        { "FortressMgr.mulletBox", Slots<Image>(6) },
        { "FortressMgr.oozeBox", Slots<Image>(6) },
        { "FortressMgr.woodBox", Slots<Image>(6) },
        { "FortressMgr.oreBox", Slots<Image>(6) },
        { "FortressMgr.gemsBox", Slots<Image>(6) },
        { "FortressMgr.runestoneBox", Slots<Image>(6) },
        { "FortressMgr.printsBox", Slots<Image>(6) },
        { "FortressMgr.turdsBox", Slots<Image>(6) },
        { "FortressMgr.mulletCapBox", Slots<TextMeshProUGUI>(6) },
        { "FortressMgr.oozeCapBox", Slots<TextMeshProUGUI>(6) },
        { "FortressMgr.woodCapBox", Slots<TextMeshProUGUI>(6) },
        { "FortressMgr.oreCapBox", Slots<TextMeshProUGUI>(6) },
        { "FortressMgr.gemsCapBox", Slots<TextMeshProUGUI>(6) },
        { "FortressMgr.runestoneCapBox", Slots<TextMeshProUGUI>(6) },
        { "FortressMgr.printsCapBox", Slots<TextMeshProUGUI>(6) },
        { "FortressMgr.turdsCapBox", Slots<TextMeshProUGUI>(6) },
        { "ExpeditionManager.expedMetricsBox", Slots<ExpedTypeBox>(Enum.GetValues(typeof(ExpedType)).Length - 1) },
        { "ExpeditionManager.availStandardBox", Slots<ExpedSlotAvail>(7) },
        { "ExpeditionManager.availRandomBox", Slots<ExpedSlotAvail>(13) },
        { "ResearchManager.availableResearchBox", Slots<ResearchSlot>(8) },
        { "ResearchManager.maxedResearchBox", Slots<ResearchSlot>(8) },
        { "GameManager.dailyRewardBox", Slots<InventorySlot>(CustomFunx.CalcDailyRewards(1, 1, 1).Count) },
        { "SettingsMagr.settingsBoxContainer", Slots<SettingsBox>(Enum.GetValues(typeof(SettingType)).Length - 1) },
        { "AlchemyManager.alchemizerContainer", Slots<AlchemizerSlot>(5) },
        { "QuestMgr.dailySlotBox", Slots<QuestSlot>(7) },
        { "QuestMgr.weeklySlotBox", Slots<QuestSlot>(7) },
        { "QuestMgr.monthlySlotBox", Slots<QuestSlot>(7) },
        { "QuestMgr.upgradeSlotBox", Slots<QuestUpgradeSlot>(8) },
        { "AchievementManager.achievementsBox", Slots<AchievementSlot>(12) },
        { "ArmoryMgr.sellSlotBox", Slots<StoreSellSlot>(10) },
        { "ArmoryMgr.storageBoxContainer", Slots<InventorySlot>(20) },
        { "ArmoryMgr.equipmentDisplayContainer", Slots<InventorySlot>(20) },
        { "ArmoryMgr.equipmentSellContainer", Slots<InventorySlot>(20) },
        { "BazaarMgr.storeSellSlotContainer", Slots<StoreSellSlot>(18) },
        { "BazaarMgr.donateSlotContainer", Slots<StoreSellSlot>(18) },
        { "PurchaseManager.usablesBoxContainer", Slots<PurchaseBox>(8) },
        { "PurchaseManager.resetBoxContainer", Slots<PurchaseBox>(8) },
        { "PurchaseManager.automationBoxContainer", Slots<PurchaseBox>(8) },
        { "PurchaseManager.unlocksBoxContainer", Slots<PurchaseBox>(8) },
        { "ApothecaryManager.storeSellSlotContainer", Slots<StoreSellSlot>(18) },
        { "ApothecaryManager.donateSlotContainer", Slots<StoreSellSlot>(18) },
        { "ApothecaryManager.storageBoxContainer", Slots<InventorySlot>(20) },
        { "ApothecaryManager.inventoryStorageDisplayContainer", Slots<InventorySlot>(20) },
        { "ApothecaryManager.distillerInventoryContainer", Slots<InventorySlot>(20) },
        { "ApothecaryManager.brewingItemSelectionContainer", Slots<InventorySlot>(50) },
        { "ApothecaryManager.databaseItemContainer", Slots<InventorySlot>(50) },
        { "ApothecaryManager.brewContainer", Slots<InventorySlot>(2) },
        { "BazaarMgr.databaseItemContainer", Slots<InventorySlot>(50) },
        // what the alchemist has converted: 7 resource types of 6 tiers each
        { "AlchemyManager.resourcesConsumedBox", Slots<InventorySlot>(7 * 6) },
        { "AlchemyManager.resourcesCreatedBox", Slots<InventorySlot>(7 * 6) },
        { "DojoMgr.dojoSlotContainer", Slots<DojoSlot>(TrainingItemData.GetTrainingItemIdList().Count) },
        { "DojoMgr.heroSlotContainer", Slots<DojoHeroSlot>(HeroSlots) },
        { "LibraryMgr.bookSlotContainer", Slots<BookSlot>(BookDB.GetBookIdList().Count) },
        { "LibraryMgr.upgradeSlotContainer", Slots<LibraryUpgradeSlot>(10) },
        { "FactionManager.availableFactionsPanel", Slots<FactionSlot>(18) },
        { "BestiaryManager.enemyPanel", Slots<BeastiarySlot>(136) },
        { "BestiaryManager.worldContainer", Slots<Image>(new Maps().highestMapAvailable) },
        { "BestiaryManager.tunnelContainer", Slots<Image>(new Maps().highestMapAvailable) },
        { "BestiaryManager.portalContainer", Slots<Image>(new Maps().highestMapAvailable) },
        { "Tavern.heroSlotContainer", Slots<MiniHeroSlot>(HirePool()) },
        { "PresitgeMgr.statBoxContainer", Slots<PrestigeUpgradeBox>(PrestigeBoxes("stat").Count) },
        { "PresitgeMgr.damageBoxContainer", Slots<PrestigeUpgradeBox>(PrestigeBoxes("damage").Count) },
        { "PresitgeMgr.propBoxContainer", Slots<PrestigeUpgradeBox>(PrestigeBoxes("prop").Count) },
        { "PresitgeMgr.elementBoxContainer", Slots<PrestigeUpgradeBox>(PrestigeBoxes("element").Count) },
        // a cell for each AT page id, up to 31, the highest that the pages name
        { "OverviewManager.atGridContainer", Slots<Image>(32) },
        { "AdventureMgr.activeInterventionBox", Slots<Image>(InterventionIds.Length) },
        // the offline report: the items it shows before "items not shown" (52), a box for each resource type
        { "OfflineProgress.equipmentBox", Slots<Image>(52) },
        { "OfflineProgress.resGainedGrid", Slots<PopupHolder>(Enum.GetValues(typeof(ResourceType)).Length - 1) },
    };

    // the heroes that the hero panel, the dojo and the offline report show
    const int HeroSlots = 40;

    // the classes by id, 0 (the dunce) to 29 (ClassNames.Enchanter)
    const int ClassCount = 30;

    /// <summary>
    /// This pairs a container's child component type with a child count. For example,
    /// Slots&lt;ResourceBox&gt;(6) gives (typeof(ResourceBox), 6), and MakeContainer turns that
    /// into six children, each carrying a ResourceBox.
    /// </summary>
    static KeyValuePair<Type, int> Slots<T>(int count)
    {
        return new KeyValuePair<Type, int>(typeof(T), count);
    }

    // the fabricator: a box for each component of a type
    static List<int> Components(ComponentType type)
    {
        // A fresh Computing is built on every call. The same list gives a container its count in
        // Containers and then, in Setups, the id for each child index, so box i gets the i-th id
        // of that type.
        return new Computing().GetComponentListByType(type);
    }

    // the talent wheel: a slot for each talent the talent data holds
    static List<int> talentIds;
    /// <summary>
    /// This is cached after the first call, because the TalentManager setup calls it once for every
    /// slot and the count in Containers calls it as well. Both therefore read the same list, and
    /// slot i gets the i-th existing talent id in ascending order.
    /// </summary>
    static List<int> TalentIds()
    {
        if (talentIds == null)
        {
            talentIds = new List<int>();
            // Only ids 0 to 8999 are tried. An id is kept when TalentDB returns data for it.
            for (int id = 0; id < 9000; id++)
                if (TalentDB.GetTalentData(id) != null)
                    talentIds.Add(id);
        }
        return talentIds;
    }

    // the tavern's hire pool when its bar stools are at their top level
    static int HirePool()
    {
        // Building id 13 and its upgrade data at index 0 are used as they stand. HirePool is
        // called from both Containers and Arrays, so the tavern's hero slots and its name texts
        // always have the same count.
        BuildingUpgradeData stools = Fortress.GetBuildingDataById(13).GetBuildingUpgradeData(0);
        // This is a throwaway upgrade object, placed at the highest level its data allows.
        BuildingUpgrade top = new BuildingUpgrade(stools) { level = stools.maxLevel };
        // effectAmount is read only after this call has run on the top-level upgrade.
        top.ConfirmCorrectUpgradeValue(stools);
        // The cast truncates the amount, so an amount of 12.9 gives 12 slots.
        return (int)top.effectAmount;
    }

    // a skill's details show a box for each of its effects: as many as the skill of any class with the most
    static int MostSkillEffects()
    {
        // This starts at 0, so it stays 0 if no class has a skill with effects. It sets the length
        // of SkillManager.skillEffectBox.
        int most = 0;
        // Class ids 0 to ClassCount-1 are walked, and every skill of each class is measured by the
        // number of its skillEffects.
        for (int id = 0; id < ClassCount; id++)
            foreach (int skill in new ClassData(id).skills)
                most = Math.Max(most, new SkillData(skill).skillEffects.Count);
        return most;
    }

    // the maps of a type that the player's map data holds
    static int MapCount(MapType type)
    {
        // Maps are counted from number 1 upward until GetMap returns null. A gap ends the count:
        // if maps 1, 2 and 4 exist, the result is 2.
        Maps maps = new Maps();
        int count = 0;
        while (maps.GetMap(type, count + 1) != null)
            count++;
        return count;
    }

    // the wave thresholds that a portal's results show: as many as the portal with the most
    static int MostPortalThresholds()
    {
        // Infinity maps 1 to MapCount(infinity) are walked, and the largest waveThresholds count
        // is kept. It is called for both threshold arrays in Arrays, so the images and texts match
        // in length.
        int most = 0, portals = MapCount(MapType.infinity);
        for (int level = 1; level <= portals; level++)
            most = Math.Max(most, new MapData(level, MapType.infinity).waveThresholds.Count);
        return most;
    }

    // an item's property slots: as many as the equipment with the most
    static int MostPropertySlots()
    {
        // This is the largest GetMaxPossibleSlots over the ids that GetEquipIdList returns for
        // these arguments. It sets the length of InventorySlot.propertySlots.
        int most = 0;
        foreach (int id in ItemData.GetEquipIdList(0, 0, true))
            most = Math.Max(most, new ItemData(id).GetMaxPossibleSlots());
        return most;
    }

    // The remulletation boxes of each tab, in the order of PrestigeUpgradeType: the stats, the elements, the damage
    // and defence mods, and the other properties (the paladin and the passive have their own boxes).
    static List<PrestigeUpgradeType> PrestigeBoxes(string tab)
    {
        // The list is built again on every call. Enum.GetValues returns the values in ascending
        // numeric order, so box i of a tab's container, set up in Setups, gets the i-th matching
        // type in that order. The container's count comes from the same list.
        List<PrestigeUpgradeType> types = new List<PrestigeUpgradeType>();
        foreach (PrestigeUpgradeType t in Enum.GetValues(typeof(PrestigeUpgradeType)))
            if (PrestigeTab(t) == tab)
                types.Add(t);
        return types;
    }

    /// <summary>
    /// The ranges compare enum values and are checked top to bottom, so a value gets the first
    /// range it falls in. Any value not caught by the first three checks and below unlockPaladin
    /// goes to "prop". Values from unlockPaladin upward get "", which no container asks for, so
    /// they get no tab box.
    /// </summary>
    static string PrestigeTab(PrestigeUpgradeType t)
    {
        if (t <= PrestigeUpgradeType.luck)
            return "stat";
        if (t >= PrestigeUpgradeType.air && t <= PrestigeUpgradeType.water)
            return "element";
        if (t >= PrestigeUpgradeType.damageRegular && t <= PrestigeUpgradeType.defendBoss)
            return "damage";
        return t < PrestigeUpgradeType.unlockPaladin ? "prop" : "";
    }

    /// <summary>
    /// The upgrade type's name is parsed as both a stat and an element. Enum.TryParse writes the
    /// default value when a name does not match, so a box whose type is not named like a stat or an
    /// element is left with stat or element at 0.
    /// </summary>
    static void PrestigeBox(UnityEngine.Component box, PrestigeUpgradeType type)
    {
        PrestigeUpgradeBox b = (PrestigeUpgradeBox)box;
        b.upgradeType = type;
        Enum.TryParse(type.ToString(), out b.stat);
        Enum.TryParse(type.ToString(), out b.element);
    }

    // The menu's tab buttons: the feature that unlocks each and the tab it opens.
    static readonly KeyValuePair<Feature, string>[] MenuTabs =
    {
        Tab(Feature.special, "overviewGroup"), Tab(Feature.special, "heroesGroup"), Tab(Feature.special, "mapGroup"), Tab(Feature.adventure, "exploreGroup"),
        Tab(Feature.inventory, "inventoryGroup"), Tab(Feature.fortress, "fortressGroup"), Tab(Feature.expedition, "expeditionGroup"), Tab(Feature.research, "researchGroup"),
        Tab(Feature.blessings, "blessingsGroup"), Tab(Feature.blacksmith, "blacksmithGroup"), Tab(Feature.artifacts, "artifactsGroup"), Tab(Feature.dungeonDiving, "dungeonDiveGroup"),
        Tab(Feature.library, "libraryGroup"), Tab(Feature.garden, "gardenGroup"), Tab(Feature.dojo, "dojoGroup"), Tab(Feature.relics, "relicGroup"),
        Tab(Feature.computing, "computingGroup"), Tab(Feature.marketplace, "marketplaceGroup"), Tab(Feature.factions, "factionGroup"), Tab(Feature.special, "settingsGroup"),
    };

    // Arrays of widgets the scene fills ("Type.field"): how many the code reaches.
    static readonly Dictionary<string, int> Arrays = new Dictionary<string, int>
    {
        { "ExploreUI.heroBattleSlots", 5 },
        { "ExploreUI.miniHeroSlots", 5 },
        { "ExploreUI.enemyBattleSlots", 7 },
        { "ExploreUI.bossBattleSlots", 3 },
        { "ExploreUI.combatHelperSlots", 5 },
        { "AdventureMgr.exploreProgressSlider", 5 },
        { "AdventureMgr.eventSlider", 6 },
        { "AdventureMgr.eventImage", 6 },
        { "Fade.extraFadingImages", 1 },
        { "HintBox.arrows", 9 },
        { "HintBox.arrowLabels", 9 },
        { "BattleSlot.statusImage", 3 },
        { "BattleSlot.buffImage", 3 },
        { "BattleSlot.buffUpArrows", 3 },
        { "BattleSlot.buffDownArrows", 3 },
        { "BattleSlot.availableStanceImages", 8 },
        { "BattleSlot.skillImages", 6 },
        { "BattleSlot.cooldownOverlay", 6 },
        { "BattleSlot.skillCooldownText", 6 },
        { "BlacksmithMgr.selectedEquipSlot", 2 },
        { "BlacksmithMgr.minLevelDropdown", 2 },
        { "BlacksmithMgr.fuseSlots", 2 },
        { "ForgeSlot.fusionSlots", 2 },
        { "BlacksmithQueueSlot.craftingImage", 2 },
        { "BlacksmithMgr.propertySelectToggle", 4 },
        { "BlacksmithMgr.propertySelectImage", 4 },
        { "BlacksmithMgr.propertySelectValue", 4 },
        { "BlacksmithMgr.propertySelectText", 4 },
        { "BlacksmithMgr.propertyImage", 6 },
        { "BlacksmithMgr.propertyMandIcon", 6 },
        { "BlacksmithMgr.propertyDesc", 6 },
        { "FortressMgr.buildingSlots", Fortress.GetBuildingIdList().Count },
        { "AdventureMgr.resupplyRoamer", 3 },
        { "Roamer.resupplyIcons", 3 },
        { "SkillManager.skillLoadoutEntry", 5 },
        { "SkillManager.loadoutSlotButtons", 5 },
        { "ClassMgr.curClassPassiveImage", 4 },
        { "ClassMgr.selClassPassiveImage", 4 },
        { "ClassMgr.currentElementValues", 10 },
        { "ClassMgr.selectedElementValues", 10 },
        { "DungeonAnimation.walkNorth", 4 },
        { "DungeonAnimation.walkEast", 4 },
        { "DungeonAnimation.walkSouth", 4 },
        { "DungeonAnimation.walkWest", 4 },
        { "DungeonMgr.eventChoiceImage", 3 },
        { "DungeonMgr.eventChoiceRiskImage", 3 },
        { "DungeonMgr.eventChoiceText", 3 },
        { "DungeonMgr.choiceStatModText", 3 },
        { "DungeonMgr.eventChoiceButton", 3 },
        { "BuildingSlot.productionImage", 6 },
        { "BuildingSlot.productionAmount", 6 },
        { "FortressMgr.upgradeEffectImage", 5 },
        { "FortressMgr.upgradeEffectText", 5 },
        { "FortressMgr.upgradeItem", 5 },
        { "FortressMgr.upgradeImage", 5 },
        { "FortressMgr.upgradeFrame", 5 },
        { "FortressMgr.upgradeLevelText", 5 },
        { "FortressMgr.resDisplayImage", 6 },
        { "FortressMgr.resDisplayText", 6 },
        { "FortressMgr.buildingHintBox", 8 },
        { "FortressMgr.buildingHintBoxText", 8 },
        { "ExpeditionManager.expeditionSlots", 10 },
        { "ExpeditionManager.teamUpgradeLevelText", 9 },
        { "ExpeditionManager.teamUpgradeButton", 9 },
        { "ExpeditionManager.teamUpgradeValueText", 11 },
        { "ResearchManager.currentResearchSlots", 6 },
        { "ResearchManager.mulletFundingBtns", 4 },
        { "ResearchManager.mulletFundingBtnsHighlight", 4 },
        { "ResearchManager.teamUpgLvlText", 8 },
        { "ResearchManager.teamUpgValueText", 8 },
        { "ResearchManager.teamUpgButton", 8 },
        { "ResearchManager.teamUpgCost", 8 },
        { "ResearchManager.chooseResTypeBtns", 7 },
        { "ResearchManager.chooseResTypeBtnsHighlight", 7 },
        { "ResearchManager.chooseResBtns", 6 },
        { "ResearchManager.chooseResBtnsHighlight", 6 },
        { "ResearchManager.chooseReserveTypeBtns", 7 },
        { "ResearchManager.chooseReserveTypeBtnsHighlight", 7 },
        { "ResearchManager.chooseReserveBtns", 6 },
        { "ResearchManager.chooseReserveBtnsHighlight", 6 },
        { "MenuButtonController.menuButtons", MenuTabs.Length },
        { "AlchemyManager.resTypeBtn", 7 },
        { "AlchemyManager.resTypeBtnHighlight", 7 },
        { "AlchemyManager.resActualBtn", 6 },
        { "AlchemyManager.resActualBtnHighlight", 6 },
        { "AlchemyManager.resConvertToBtn", 6 },
        { "AlchemyManager.resConvertToBtnHighlight", 6 },
        { "StoreSellSlot.specialPropertySlot", 4 },
        { "BazaarMgr.tradeSlot", 6 },
        { "BazaarMgr.tradeGiveSlot", 6 },
        { "BazaarMgr.tradeReceiveSlot", 6 },
        { "BazaarMgr.makeTradeButton", 6 },
        { "BazaarMgr.resetTradeButton", 6 },
        { "BazaarMgr.tradeSlotLockImage", 6 },
        { "BazaarMgr.exhaustedStockLabel", 6 },
        { "BazaarMgr.oozeSelectionOptions", 6 },
        { "BazaarMgr.upgradeCostText", 8 },
        { "BazaarMgr.upgradeBonusText", 8 },
        { "BazaarMgr.upgradeButtons", 8 },
        { "BazaarMgr.upgPointCostBoxes", 7 },
        { "BazaarMgr.exchangeBoxUp", 9 },
        { "BazaarMgr.exchangeBoxDown", 9 },
        { "BazaarMgr.convertUpFromEmblem", 9 },
        { "BazaarMgr.convertUpToEmblem", 9 },
        { "BazaarMgr.convertUpCostText", 9 },
        { "BazaarMgr.convertUpButton", 9 },
        { "BazaarMgr.convertDownFromEmblem", 9 },
        { "BazaarMgr.convertDownToEmblem", 9 },
        { "BazaarMgr.convertDownCostText", 9 },
        { "BazaarMgr.convertDownButton", 9 },
        { "BazaarMgr.gainedFromText", 5 },
        { "BazaarMgr.consumedByText", 3 },
        { "BazaarMgr.foundInMapImage", 5 },
        { "BankerMgr.upRates", 3 },
        { "MysticMgr.adjusterSliders", 8 },
        { "ComputingMgr.compDetailsCostBoxes", 4 },
        { "ComputingMgr.selCompBoxes", 10 },
        { "ComputingMgr.selCompImages", 10 },
        { "ComputingMgr.selCompOwned", 10 },
        { "ComputingMgr.selCompInUse", 10 },
        { "ComputingMgr.selCompAvail", 10 },
        { "ComputingMgr.selCompTip", 10 },
        { "ComponentBox.costBoxes", 2 },
        { "BankerMgr.downRates", 5 },
        { "BankerMgr.sourceMulletBtn", 6 },
        { "BankerMgr.targetMulletBtn", 6 },
        { "ApothecaryManager.distillerSlots", 4 },
        { "ApothecaryManager.brewingSlots", 2 },
        { "ApothecaryManager.upgradeBonusText", 9 },
        { "ApothecaryManager.upgradeCostText", 9 },
        { "ApothecaryManager.upgradeButtons", 9 },
        { "ApothecaryManager.upgPointCostBoxes", 7 },
        { "ApothecaryManager.requiredBrewIngredients", 2 },
        { "HeroManager.curClassPassive", 4 },
        { "HeroManager.elementValues", 10 },
        { "HeroManager.statusValues", 17 },
        { "InventoryUI.equipmentSlots", 48 },
        { "InventoryUI.consumableSlots", 20 },
        { "InventoryUI.bagSlots", 10 },
        { "InventoryUI.materialSlots", 40 },
        { "InventoryUI.weirdSlots", 20 },
        { "DojoSlot.trainingEffectImage", 2 },
        { "DojoSlot.trainingProgressSlider", 2 },
        { "DojoSlot.trainingEffectText", 2 },
        { "DojoSlot.trainingLevelBG", 2 },
        { "DojoSlot.trainingLevelText", 2 },
        { "DojoSlot.trainingTimeLeftText", 2 },
        { "FactionManager.curBenefitImage", 5 },
        { "FactionManager.curBenefitText", 5 },
        { "FactionManager.curDrawbackImage", 3 },
        { "FactionManager.curDrawbackText", 3 },
        { "FactionManager.newBenefitImage", 5 },
        { "FactionManager.newBenefitText", 5 },
        { "FactionManager.newDrawbackImage", 3 },
        { "FactionManager.newDrawbackText", 3 },
        { "BestiaryManager.elementValues", 10 },
        { "BestiaryManager.propertyImage", 6 },
        { "BestiaryManager.propertyChance", 6 },
        { "BestiaryManager.statRanges", 12 },
        { "BestiaryManager.materialImage", 6 },
        { "BestiaryManager.materialChance", 6 },
        { "BestiaryManager.skillImage", 4 },
        { "BestiaryManager.skillName", 4 },
        { "BestiaryManager.skillDescription", 4 },
        { "GardenMgr.upgradeLevelText", 5 },
        { "GardenMgr.upgradeCostText", 5 },
        { "GardenMgr.upgradeImage", 5 },
        { "GardenMgr.upgradeValueText", 5 },
        { "GardenMgr.upgradeButton", 5 },
        { "DiverSlot.stdRewardImages", 6 },
        { "DiverSlot.uniqueRewardImages", 6 },
        { "ResearchManager.reloadToggles", 4 },
        { "RelicMgr.bonusImage", 3 },
        { "RelicMgr.bonusText", 3 },
        { "RelicMgr.productionImage", 3 },
        { "RelicMgr.productionText", 3 },
        { "RelicMgr.drawbackImage", 3 },
        { "RelicMgr.drawbackText", 3 },
        // the longest build queue a foreman can learn
        { "ForemanMgr.queuedBuildImage", (int)new ForemanUpgradeData(3).GetValue(new ForemanUpgradeData(3).maxLevel) },
        { "Tavern.heroNameText", HirePool() },
        { "SkillManager.skillEffectBox", MostSkillEffects() },
        // the six passives that a hero is offered
        { "PresitgeMgr.newPassiveitem", 6 },
        { "PresitgeMgr.newPassiveImage", 6 },
        { "PresitgeMgr.newPassiveValue", 6 },
        { "MapSelectionManager.tunnelNodes", MapCount(MapType.tunnel) },
        { "MapSelectionManager.infinityNodes", MapCount(MapType.infinity) },
        { "AdventureMgr.infinityThresholdImage", MostPortalThresholds() },
        { "AdventureMgr.infinityThresholdText", MostPortalThresholds() },
        // the formations 0 to 7 that a party takes
        { "AdventureMgr.formationButtons", 8 },
        // the general alerts by id, up to 7 (GeneralAlerts.restlessHero)
        { "OverviewManager.generalAlertImages", 8 },
        { "InventorySlot.propertySlots", MostPropertySlots() },
        // the offline report's hero box: a row for each hero
        { "OfflineProgress.heroImage", HeroSlots },
        { "OfflineProgress.heroActivityImage", HeroSlots },
        { "OfflineProgress.heroXpImage", HeroSlots },
        { "OfflineProgress.heroXpText", HeroSlots },
        { "OfflineProgress.levelupImage", HeroSlots },
        { "OfflineProgress.levelupText", HeroSlots },
    };

    // What the scene sets on each widget of such an array, list or container (its index given), or on a single widget or prefab.
    static readonly Dictionary<string, Action<UnityEngine.Component, int>> Setups = new Dictionary<string, Action<UnityEngine.Component, int>>
    {
        { "FortressMgr.buildingSlots", (slot, i) => ((BuildingSlot)slot).buildingId = Fortress.GetBuildingIdList()[i] },
        // the 9x7 mainframe: a cell opens with the computing level of its ring around the centre
        { "ComputingMgr.mainframeGridContainer", (cell, i) => MainframeCell((MainframeCell)cell, i % 9, i / 9) },
        { "ClassMgr.classContainer", (slot, i) => ((ClassSlot)slot).slotID = i },
        { "PresitgeMgr.statBoxContainer", (box, i) => PrestigeBox(box, PrestigeBoxes("stat")[i]) },
        { "PresitgeMgr.damageBoxContainer", (box, i) => PrestigeBox(box, PrestigeBoxes("damage")[i]) },
        { "PresitgeMgr.propBoxContainer", (box, i) => PrestigeBox(box, PrestigeBoxes("prop")[i]) },
        { "PresitgeMgr.elementBoxContainer", (box, i) => PrestigeBox(box, PrestigeBoxes("element")[i]) },
        { "PresitgeMgr.passiveUpgBox", (box, i) => PrestigeBox(box, PrestigeUpgradeType.passive) },
        { "TalentManager.upgradesContainer", (slot, i) => ((TalentSlot)slot).slotID = TalentIds()[i] },
        { "SkillManager.EquippedSkillSlotsBox", (slot, i) => ((EquippedSkillSlot)slot).slot = i },
        // an upgrade node's object is named after its upgrade id
        { "GameManager.upgNodeContainer", (node, i) => UpgradeNode(node, Feature.none, i) },
        { "BlacksmithMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.blacksmith, i) },
        { "FortressMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.fortress, i) },
        { "ArtifactMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.artifacts, i) },
        { "RelicMgr.upgradeNodeContainer", (node, i) => UpgradeNode(node, Feature.relics, i) },
        { "PortalMaster.upgNodeContainer", (node, i) => UpgradeNode(node, Feature.portalMaster, i) },
        { "DungeonDiverMgr.upgradeNodeContainer", (node, i) => node.gameObject.name = DiverUpgradeData.GetIdList()[i].ToString() },
        { "Combat.interventionSlotBox", (slot, i) => ((InterventionSlot)slot).slot = InterventionIds[i] },
        { "ComputingMgr.powerContainer", (box, i) => ((ComponentBox)box).componentID = Components(ComponentType.power)[i] },
        { "ComputingMgr.heatContainer", (box, i) => ((ComponentBox)box).componentID = Components(ComponentType.heat)[i] },
        { "ComputingMgr.cpuContainer", (box, i) => ((ComponentBox)box).componentID = Components(ComponentType.production)[i] },
        { "ComputingMgr.ramContainer", (box, i) => ((ComponentBox)box).componentID = Components(ComponentType.ram)[i] },
        { "ComputingMgr.storageContainer", (box, i) => ((ComponentBox)box).componentID = Components(ComponentType.storage)[i] },
        { "ComputingMgr.utilityContainer", (box, i) => ((ComponentBox)box).componentID = Components(ComponentType.utility)[i] },
        // a chip's row of the foundry metrics: time, printed, penalty, speed bonus and time per chip
        { "ComputingMgr.foundryMetricsContainer", (row, i) => { for (int t = 0; t < 5; t++) Child(row, "Text " + t).gameObject.AddComponent<TextMeshProUGUI>(); } },
        // the active interventions' images are laid out by a grid on their box
        { "AdventureMgr.activeInterventionBox", (img, i) => { if (i == 0) img.transform.parent.gameObject.AddComponent<GridLayoutGroup>(); } },
        { "FortressMgr.resSlotContainer", (slot, i) => ((ResProdSlot)slot).slot = i },
        { "ForemanMgr.trainingBoxContainer", (box, i) => ((ForemanTrainingBox)box).trainingID = i },
        // a slot for each foreman, in the order of their ids
        { "ForemanMgr.foremanSlotBox", (slot, i) => ((ForemanSlot)slot).id = i },
        { "FortressMgr.foremanSlotBox", (slot, i) => ((ForemanSlot)slot).id = i },
        // a box for each expedition type, one for each diving resource
        { "ExpeditionManager.expedMetricsBox", (box, i) => ((ExpedTypeBox)box).type = (ExpedType)(i + 1) },
        { "DungeonDiverMgr.resourceBoxContainer", (box, i) => ((ResourceBox)box).resource = new Resource(ResourceType.diving1 + i) },
        { "ResearchManager.currentResearchSlots", (slot, i) => ((ResearchSlot)slot).slotType = ResearchSlotType.team },
        // a settings box for each setting, a menu button for each tab with the feature that unlocks it
        { "SettingsMagr.settingsBoxContainer", (box, i) => ((SettingsBox)box).settingType = (SettingType)(i + 1) },
        { "MenuButtonController.menuButtons", (button, i) => MenuTab((MenuButton)button, MenuTabs[i].Key, MenuTabs[i].Value) },
        { "QuestMgr.weeklySlotBox", (slot, i) => ((QuestSlot)slot).tier = QuestTier.weekly },
        { "QuestMgr.monthlySlotBox", (slot, i) => ((QuestSlot)slot).tier = QuestTier.monthly },
        { "ArmoryMgr.sellSlotBox", (slot, i) => ((StoreSellSlot)slot).feature = Feature.armory },
        { "BazaarMgr.storeSellSlotContainer", (slot, i) => ((StoreSellSlot)slot).feature = Feature.bazaar },
        { "BazaarMgr.donateSlotContainer", (slot, i) => ((StoreSellSlot)slot).feature = Feature.bazaar },
        { "ApothecaryManager.storeSellSlotContainer", (slot, i) => ((StoreSellSlot)slot).feature = Feature.apothecary },
        { "ApothecaryManager.donateSlotContainer", (slot, i) => ((StoreSellSlot)slot).feature = Feature.apothecary },
        // only the daily repeatable boxes show a purchase limit
        { "PurchaseManager.automationBoxContainer", (box, i) => ((PurchaseBox)box).limitText = null },
        { "PurchaseManager.unlocksBoxContainer", (box, i) => ((PurchaseBox)box).limitText = null },
        { "LibraryMgr.upgradeSlotContainer", (slot, i) => ((LibraryUpgradeSlot)slot).upgrade = i },
        { "BlacksmithMgr.resourceBoxGrid", (box, i) => ((ResourceBox)box).resource = new Resource(ResourceType.salvage1 + i, 0) },
        // a rarity button of the item database: a highlight over it marks the rarity shown
        { "BlacksmithMgr.crappyButton", RarityButton },
        { "BlacksmithMgr.commonButton", RarityButton },
        { "BlacksmithMgr.uncommonButton", RarityButton },
        { "BlacksmithMgr.rareButton", RarityButton },
        { "BlacksmithMgr.uberButton", RarityButton },
        { "BlacksmithMgr.epicButton", RarityButton },
        { "BlacksmithMgr.legendaryButton", RarityButton },
        { "BlacksmithMgr.mythicButton", RarityButton },
        { "BlacksmithMgr.divineButton", RarityButton },
        { "BlacksmithMgr.awesomeButton", RarityButton },
        // a stat box of the item database: the stat's range and its gain per level
        { "BlacksmithMgr.statBoxPrefab", (box, i) => { Child(box, "Range").gameObject.AddComponent<TextMeshProUGUI>(); Child(box, "Per Level").gameObject.AddComponent<TextMeshProUGUI>(); } },
        // a dungeon button of the diving panel: "currently diving" and "queued next" texts
        { "DungeonDiverMgr.dungeonContainer", (img, i) => { img.gameObject.AddComponent<Button>(); Child(img, "Diving").gameObject.AddComponent<TextMeshProUGUI>(); Child(img, "Queued").gameObject.AddComponent<TextMeshProUGUI>(); } },
        // a map entry of the bestiary shows the map's name
        { "BestiaryManager.worldContainer", (slot, i) => Child(slot, "Name").gameObject.AddComponent<TextMeshProUGUI>() },
        { "BestiaryManager.tunnelContainer", (slot, i) => Child(slot, "Name").gameObject.AddComponent<TextMeshProUGUI>() },
        { "BestiaryManager.portalContainer", (slot, i) => Child(slot, "Name").gameObject.AddComponent<TextMeshProUGUI>() },
        // a buff box's buffBox is its own object
        { "AdventureMgr.buffBoxPrefab", (box, i) => box.GetComponent<BuffBox>().buffBox = box.gameObject },
        // an item of the offline report shows its quantity; a resource box its icon and amount
        { "OfflineProgress.equipmentBox", (img, i) => Child(img, "Quantity").gameObject.AddComponent<TextMeshProUGUI>() },
        { "OfflineProgress.resGainedGrid", (box, i) => { Child(box, "Icon").gameObject.AddComponent<Image>(); Child(box, "Amount").gameObject.AddComponent<TextMeshProUGUI>(); } },
    };

    /// <summary>
    /// This has the Setups delegate's shape, and the index is not used. Each rarity button is a
    /// single widget, so Setup calls it once, with index 0.
    /// </summary>
    static void RarityButton(UnityEngine.Component button, int i)
    {
        Child(button, "Highlight").gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// This pairs a tab's unlocking feature with the name of the GameManager field that holds the
    /// tab's CanvasGroup.
    /// </summary>
    static KeyValuePair<Feature, string> Tab(Feature feature, string group)
    {
        return new KeyValuePair<Feature, string>(feature, group);
    }

    /// <summary>
    /// The group is looked up by name among GameManager's public fields, on the static gameManager
    /// instance. The button gets whatever that field holds when this setup runs. A name with no
    /// public field makes GetField return null, and the call then throws.
    /// </summary>
    static void MenuTab(MenuButton button, Feature feature, string group)
    {
        button.requiredFeature = feature;
        button.target = (CanvasGroup)typeof(GameManager).GetField(group).GetValue(gameManager);
    }

    /// <summary>
    /// Index i of the 9x7 grid maps to x = i % 9 and y = i / 9. The unlock level is the Chebyshev
    /// distance from the centre cell (4, 3), so it runs from 0 to 4. For example, i = 31 gives (4,
    /// 3) and level 0, while i = 0 gives (0, 0) and max(4, 3) = 4.
    /// </summary>
    static void MainframeCell(MainframeCell cell, int x, int y)
    {
        cell.x_coord = x;
        cell.y_coord = y;
        cell.unlockLevel = Math.Max(Math.Abs(x - 4), Math.Abs(y - 3));
    }

    /// <summary>
    /// The object is named after the feature's i-th upgrade id, which is the same list that gave
    /// the container its count. Any node that is not a FeatureUpgradeNode is cast to PortalUpgNode,
    /// the child type of the PortalMaster container. Another type would throw InvalidCastException.
    /// </summary>
    static void UpgradeNode(UnityEngine.Component node, Feature feature, int i)
    {
        node.gameObject.name = FeatureUpgradeData.GetIdList(feature)[i].ToString();
        if (node is FeatureUpgradeNode f)
            f.feature = feature;
        else
            ((PortalUpgNode)node).feature = feature;
    }

    // Widgets the code finds by their object's name ("Type.field"): that name.
    static readonly Dictionary<string, string> Names = new Dictionary<string, string>
    {
        { "HeroManager.heroNameText", "Hero Name" },
        { "HeroManager.heroImage", "Hero Detail Image" },
        { "HeroManager.newAvatar", "ChangeAvatarImage" },
    };

    // Fields the scene leaves empty (a selection made at run time).
    static readonly HashSet<string> Empty = new HashSet<string>
    {
        "RelicMgr.selectedUpgNode", "ArtifactMgr.selectedUpgNode", "DungeonDiverMgr.selectedUpgNode",
    };

    /// <summary>
    /// Widget stops making game-typed widgets once the nesting depth reaches this limit, and leaves
    /// those fields null. This bounds the recursion when widget types hold fields of one another's
    /// types.
    /// </summary>
    const int MaxWidgetDepth = 5;
    /// <summary>
    /// FillPlain gives up below this nesting depth of plain objects.
    /// </summary>
    const int MaxPlainDepth = 7;

    /// <summary>
    /// This assembly separates game types from Unity and TextMesh Pro types. SerialisedFields only
    /// walks fields declared in it, and only game types are linked to scene roots or looked up by
    /// Above.
    /// </summary>
    static readonly Assembly GameAssembly = typeof(GameManager).Assembly;
    /// <summary>
    /// These are the roots of the scene being built, in the order Build received them. Fill links a
    /// game-typed field to the first root that is an instance of the field's type.
    /// </summary>
    static readonly List<UnityEngine.Component> sceneComponents = new List<UnityEngine.Component>();
    /// <summary>
    /// This is the inactive "Prefabs" object that Build creates. MakePrefab parents each prefab
    /// template under it.
    /// </summary>
    static Transform prefabHolder;

    /// <summary>
    /// BuildMenu sets this. Program sets it to null before loading and then steps the engine until
    /// it appears.
    /// </summary>
    public static Menu menu;
    /// <summary>
    /// BuildGame sets this before Build runs, because MenuTab reads GameManager fields from it
    /// while the scene is being filled.
    /// </summary>
    public static GameManager gameManager;

    /// <summary>
    /// Program calls this after Engine.Reset. Until it has run, no scene index has a builder.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene(Preload, "_preload", BuildPreload);
        SceneManager.RegisterScene(MainMenu, "Menu", BuildMenu);
        SceneManager.RegisterScene(Game, "Game", BuildGame);
    }

    static void BuildPreload()
    {
        // Both components sit on one object and are both given to Build as roots, so a field of
        // either's type links to that instance.
        GameObject app = new GameObject("__App", typeof(DDOL), typeof(BGMcontroller));
        Build(app.GetComponent<DDOL>(), app.GetComponent<BGMcontroller>());
    }

    static void BuildMenu()
    {
        // This is stored before Build, so Program can find the menu as soon as the scene exists.
        menu = new GameObject("Menu", typeof(Menu)).GetComponent<Menu>();
        Build(menu);
    }

    // GameManager's object comes last, so that the managers' Start (which collects their slots) runs before
    // GameManager.Start sets them up, as the game expects.
    static void BuildGame()
    {
        // There is one instance per distinct manager type, in the order their fields first appear.
        List<UnityEngine.Component> managers = new List<UnityEngine.Component>();
        List<FieldInfo> links = new List<FieldInfo>();
        // Only public instance fields are looked at. A field's type has to be a MonoBehaviour from
        // the game assembly to count as a manager.
        foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // the managers GameManager links; savedMessage is a widget
            if (!typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != GameAssembly || f.Name == "savedMessage")
                continue;
            // Every matching field is recorded, including several fields of the same type, so each
            // one can be set to the shared instance.
            links.Add(f);
            // A type already made is reused, so two fields of the same type point at the same
            // object.
            if (!managers.Exists(c => c.GetType() == f.FieldType))
                managers.Add(new GameObject(f.FieldType.Name).AddComponent(f.FieldType));
        }
        // The GameManager object is created after every manager object.
        gameManager = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
        // These fields are set before Fill runs. Fill skips fields that are already set, so these
        // links are not replaced by new widgets.
        foreach (FieldInfo f in links)
            f.SetValue(gameManager, managers.Find(c => c.GetType() == f.FieldType));
        // Putting GameManager at index 0 makes Fill handle its fields first, and it is the first
        // candidate when a field's type matches it.
        managers.Insert(0, gameManager);
        // The managers are passed as scene roots, so fields of manager types elsewhere in the
        // scene link to these same instances.
        Build(managers.ToArray());
    }

    /// <summary>
    /// Each builder calls this once. It discards the previous scene's roots and prefab holder
    /// before filling anything.
    /// </summary>
    static void Build(params UnityEngine.Component[] components)
    {
        // Clearing first keeps a field from linking to a root left over from an earlier scene.
        sceneComponents.Clear();
        sceneComponents.AddRange(components);
        GameObject holder = new GameObject("Prefabs");
        // The holder is created inactive, before any template is placed under it.
        holder.SetActive(false);
        prefabHolder = holder.transform;
        foreach (UnityEngine.Component c in components)
            Fill(c, false, 0);
    }

    #region filling

    // What Unity serialises: public fields and [SerializeField] ones, not [NonSerialized], static, const or readonly.
    static bool Serialised(FieldInfo f)
    {
        // Static, readonly, const and [NonSerialized] fields are never touched.
        if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            return false;
        // Public fields qualify, and so do private fields carrying [SerializeField].
        return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
    }

    static IEnumerable<FieldInfo> SerialisedFields(Type type)
    {
        // The walk goes from the type through its bases while they are in the game assembly, and
        // stops at the first engine base such as MonoBehaviour. DeclaredOnly keeps each level to
        // the fields it declares, so a private field of a base class is found once, at its own
        // level.
        for (Type t = type; t != null && t.Assembly == GameAssembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (Serialised(f))
                    yield return f;
    }

    // A component of the scene (or of a prefab, which links to no scene object): each field as the scene file would have it.
    static void Fill(UnityEngine.Component c, bool inPrefab, int depth)
    {
        // A field already holding a value, set by the game's own initialiser or by BuildGame, is
        // left as it is, except for an empty list or array named in Arrays.
        foreach (FieldInfo f in SerialisedFields(c.GetType()))
        {
            // This is the declared type of the field. The branches below choose what to make from
            // it, not from the current value.
            Type ft = f.FieldType;
            // This is the field's current value. A non-null reference here means the field is
            // kept, and an empty list or array can still be replaced from Arrays.
            object v = f.GetValue(c);
            // The key uses the declaring type, so a field inherited from a base class is looked up
            // under the base's name. For example, a BattleSlot field is keyed "BattleSlot.x" in
            // every subclass.
            string key = f.DeclaringType.Name + "." + f.Name;
            // This branch handles single Unity objects. Arrays and lists of widgets are not Unity
            // objects themselves, so they go down the lower path.
            if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
            {
                // Fields listed in Empty stay null.
                if ((UnityEngine.Object)v != null || Empty.Contains(key))
                    continue;
                // This holds the child type and count when the field's key is found in Containers.
                KeyValuePair<Type, int> container;
                // This holds the component type when a GameObject field's key is found in Prefabs.
                Type prefab;
                // The branches are tried in order: a prefab for a listed GameObject field, then a
                // container for a listed GameObject or Transform field, then a bare child for any
                // other GameObject field, then a link to a scene root, and then a component taken
                // from above or newly made. Setup receives the prefab's Transform, which is why
                // prefab setups such as the buff box's call GetComponent or Child on what they are
                // given.
                if (ft == typeof(GameObject) && Prefabs.TryGetValue(key, out prefab))
                    f.SetValue(c, Setup(key, MakePrefab(key, f.Name, prefab).transform).gameObject);
                else if ((ft == typeof(GameObject) || typeof(Transform).IsAssignableFrom(ft)) && Containers.TryGetValue(key, out container))
                    f.SetValue(c, MakeContainer(c, key, f.Name, ft, container.Key, container.Value, inPrefab, depth));
                else if (ft == typeof(GameObject))
                    f.SetValue(c, AddExtras(key, Child(c, f.Name).gameObject, inPrefab, depth));
                else if (ft.Assembly == GameAssembly && sceneComponents.Exists(ft.IsInstanceOfType))
                {
                    // Inside a prefab template the link is left null. Outside one, it points at
                    // the first matching root.
                    if (!inPrefab)
                        f.SetValue(c, sceneComponents.Find(ft.IsInstanceOfType));
                }
                else if (typeof(UnityEngine.Component).IsAssignableFrom(ft))
                    f.SetValue(c, Above(c, ft) ?? Setup(key, Widget(c, f.Name, ft, inPrefab, depth, key)));
                // art (sprites, clips, materials) is not in the project
                continue;
            }
            // The count comes from Arrays for this field's key.
            int count;
            // Only a null field or an empty list or array is replaced. An initialiser that already
            // has elements is kept.
            if ((v == null || (v is IList l && l.Count == 0)) && Arrays.TryGetValue(key, out count))
                v = WidgetArray(c, key, f.Name, ft, count, inPrefab, depth);
            // Anything not covered by Arrays gets an empty default, or stays null when NewValue
            // has none for the type.
            if (v == null)
                v = NewValue(ft);
            // The value is written back even when it is unchanged.
            f.SetValue(c, v);
            // Each field starts with its own seen-set. Depth 1 counts the value itself as the
            // first level.
            if (v != null && IsPlain(ft))
                FillPlain(v, 1, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }
    }

    // A [Serializable] plain object: null strings, lists, arrays and plain objects get default values, as Unity does.
    static void FillPlain(object o, int depth, HashSet<object> seen)
    {
        // The seen-set compares by reference, so cycles and shared objects are visited once. Two
        // separate objects that compare equal are still both filled.
        if (depth > MaxPlainDepth || !seen.Add(o))
            return;
        foreach (FieldInfo f in SerialisedFields(o.GetType()))
        {
            // Unity object fields inside a plain object are left as they are.
            if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                continue;
            object v = f.GetValue(o);
            // Only null values are replaced. Value-type fields are never null, so they are left
            // alone.
            if (v == null)
            {
                v = NewValue(f.FieldType);
                f.SetValue(o, v);
            }
            // This recurses into nested plain objects, one level deeper each time.
            if (v != null && IsPlain(f.FieldType))
                FillPlain(v, depth + 1, seen);
        }
    }

    static bool IsPlain(Type t)
    {
        // A type counts as plain when it is a concrete class marked [Serializable] and not a Unity
        // object. It also has to come from the game assembly or derive from UnityEvent.
        return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && (t.Assembly == GameAssembly || typeof(UnityEvent).IsAssignableFrom(t))
            && !typeof(UnityEngine.Object).IsAssignableFrom(t);
    }

    static object NewValue(Type t)
    {
        // Strings become "". A one-dimensional array becomes length 0, and a List<T> becomes an
        // empty list.
        if (t == typeof(string))
            return "";
        if (t.IsArray && t.GetArrayRank() == 1)
            return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(t);
        // A plain class gets an instance only if it has a parameterless constructor, public or
        // not.
        if (IsPlain(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            return Activator.CreateInstance(t, true);
        // Everything else stays null. That covers multi-dimensional arrays, dictionaries,
        // interfaces, non-serialisable classes and plain classes without a parameterless
        // constructor.
        return null;
    }

    // The component on the way up that a game-typed field stands for (a slot's own panel).
    static UnityEngine.Component Above(UnityEngine.Component owner, Type ft)
    {
        // Engine widget types are never searched for upward, so a new one is always made.
        if (ft.Assembly != GameAssembly)
            return null;
        // The field's type is known only at run time, so GetComponent<T>() is closed over it by
        // reflection.
        MethodInfo get = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(ft);
        // The search starts at the owner's own object, so a field typed as the owner's own class
        // returns the owner. After that it climbs parent by parent and returns the nearest match.
        for (Transform t = owner.transform; t != null; t = t.parent)
        {
            UnityEngine.Component c = (UnityEngine.Component)get.Invoke(t.gameObject, null);
            if (c != null)
                return c;
        }
        return null;
    }

    /// <summary>
    /// Every call makes a new object parented to the owner, with worldPositionStays false. Two
    /// calls with the same name give two separate children.
    /// </summary>
    static Transform Child(UnityEngine.Component owner, string name)
    {
        // The object is named after the field, or after the field and an index, or after the entry
        // in Names.
        GameObject go = new GameObject(name);
        go.transform.SetParent(owner.transform, false);
        return go.transform;
    }

    /// <summary>
    /// At depth 0 it is called for a root's own fields. Fill passes the current depth, and the
    /// widget's own fields are filled one level deeper.
    /// </summary>
    static UnityEngine.Component Widget(UnityEngine.Component owner, string name, Type ft, bool inPrefab, int depth, string key = "")
    {
        // The depth limit applies only to game types. Engine widgets are still made at any depth,
        // and filling them does nothing, because SerialisedFields stops at their first non-game
        // type.
        if (ft.Assembly == GameAssembly && depth >= MaxWidgetDepth)
            return null;
        // A name from Names replaces the field name, so the game can find the widget by the name
        // it searches for. The default key "" is never in Names.
        Transform child = Child(owner, Names.ContainsKey(key) ? Names[key] : name);
        // Extras are added to the child before the widget itself.
        AddExtras(key, child.gameObject, inPrefab, depth);
        // A plain Transform field gets the child's own transform. A RectTransform is added as a
        // component instead.
        if (typeof(Transform).IsAssignableFrom(ft) && ft != typeof(RectTransform))
            return child;
        // a button is drawn by an Image on its own object, as Unity's UI button is
        if (typeof(Button).IsAssignableFrom(ft))
            child.gameObject.AddComponent<Image>();
        // Abstract field types are swapped for a concrete type before AddComponent.
        UnityEngine.Component w = child.gameObject.AddComponent(Concrete(ft));
        // The new widget's own fields are filled one level deeper, with inPrefab carried through.
        Fill(w, inPrefab, depth + 1);
        return w;
    }

    // A single widget or prefab: what the scene sets on it (Setups).
    static UnityEngine.Component Setup(string key, UnityEngine.Component w)
    {
        // This holds the Setups action for the key, if there is one.
        Action<UnityEngine.Component, int> setup;
        // A null widget, which Widget returns at the depth limit, is returned without any setup.
        if (w != null && Setups.TryGetValue(key, out setup))
            setup(w, 0);
        return w;
    }

    static IList WidgetArray(UnityEngine.Component owner, string key, string name, Type ft, int count, bool inPrefab, int depth)
    {
        // A List<T> field gives its element type through its generic argument.
        Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
        // An array is created at full length and filled by index. A list is created empty and
        // grows by Add.
        IList a = ft.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(ft);
        // This holds the Setups action for the array's key, if there is one.
        Action<UnityEngine.Component, int> setup;
        // Without a Setups entry the action stays null, and no element is set up.
        Setups.TryGetValue(key, out setup);
        // Each element is named after the field plus its index, from 0 to count-1.
        for (int i = 0; i < count; i++)
        {
            // frames of an animation: blank placeholders, as the art is not in the project
            object w = element == typeof(Sprite) ? Resources.Load<Sprite>(key + " " + i)
                : element == typeof(GameObject) ? AddExtras(key, Child(owner, name + " " + i).gameObject, inPrefab, depth) : (object)Widget(owner, name + " " + i, element, inPrefab, depth, key);
            // Each element is set up with its own index. For example, BuildingSlot i gets the i-th
            // building id.
            if (setup != null)
                setup((UnityEngine.Component)w, i);
            // An array is written at index i, while a list is appended to, so both end up in index
            // order.
            if (ft.IsArray)
                a[i] = w;
            else
                a.Add(w);
        }
        // With a count of 0 the result is an empty array or list.
        return a;
    }

    /// <summary>
    /// Every listed extra is added to the same object and filled one level deeper. An unlisted key
    /// leaves the object unchanged, and the object is returned so calls can be chained.
    /// </summary>
    static GameObject AddExtras(string key, GameObject go, bool inPrefab, int depth)
    {
        // This holds the extra component types for the key, if there are any.
        Type[] extras;
        // Only a key listed in Extras adds anything.
        if (Extras.TryGetValue(key, out extras))
            foreach (Type t in extras)
                Fill(go.AddComponent(t), inPrefab, depth + 1);
        // The same object that came in is returned.
        return go;
    }

    /// <summary>
    /// A template is parented under the inactive holder and filled with inPrefab true, so its
    /// game-typed fields are not linked to scene roots. Depth restarts at 0 for the template.
    /// </summary>
    static GameObject MakePrefab(string key, string name, Type component)
    {
        // The template object is named after the field.
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the template's local transform as it was created.
        go.transform.SetParent(prefabHolder, false);
        // Extras go on the template's object before its main component is added.
        AddExtras(key, go, true, 0);
        // The main component is added and filled as prefab content, starting at depth 0.
        Fill(go.AddComponent(component), true, 0);
        // The GameObject is returned, and Fill stores it in the field after Setup.
        return go;
    }

    /// <summary>
    /// One child object is created under the owner, with count children under it, each carrying
    /// childType and its extras. For example, ComputingMgr.mainframeGridContainer gets 63 children
    /// named "mainframeGridContainer 0" to "mainframeGridContainer 62", each a MainframeCell placed
    /// by Setups.
    /// </summary>
    static UnityEngine.Object MakeContainer(UnityEngine.Component owner, string key, string name, Type ft, Type childType, int count, bool inPrefab, int depth)
    {
        // The container's object is named after the field.
        Transform container = Child(owner, name);
        // This holds the Setups action for the container's key, if there is one.
        Action<UnityEngine.Component, int> setup;
        // Without a Setups entry the action stays null, and the children keep their filled values
        // only.
        Setups.TryGetValue(key, out setup);
        // With a count of 0 the container is returned with no children.
        for (int i = 0; i < count; i++)
        {
            // named after the container, as tooltips are looked up by their object's name
            GameObject go = new GameObject(name + " " + i);
            // Each child is parented to the container with worldPositionStays false, in index
            // order.
            go.transform.SetParent(container, false);
            // The child component is added first, so extras and setup can find it.
            UnityEngine.Component child = go.AddComponent(childType);
            // For a container, the extras go on each child, next to the child component.
            AddExtras(key, go, inPrefab, depth);
            // The child's fields are filled one level deeper than the owner's.
            Fill(child, inPrefab, depth + 1);
            // The setup runs after Fill, so values it sets are not overwritten by filling.
            if (setup != null)
                setup(child, i);
        }
        // The return shape follows the field type: the object for a GameObject field, an added
        // RectTransform for a RectTransform field, and the plain transform otherwise.
        if (ft == typeof(GameObject))
            return container.gameObject;
        // The container's own object holds the RectTransform that is returned.
        return ft == typeof(RectTransform) ? container.gameObject.AddComponent<RectTransform>() : container;
    }

    static Type Concrete(Type t)
    {
        // TMP_Text is abstract in TextMesh Pro: a scene's text is a TextMeshProUGUI
        if (t == typeof(TMP_Text))
            return typeof(TextMeshProUGUI);
        // A concrete type is used as it stands.
        if (!t.IsAbstract)
            return t;
        // Graphic fields become Image.
        if (t == typeof(Graphic))
            return typeof(Image);
        // Selectable fields become Button.
        if (t == typeof(Selectable))
            return typeof(Button);
        // For other abstract types, the first concrete subclass that GetTypes yields from the
        // abstract type's own assembly is used.
        foreach (Type s in t.Assembly.GetTypes())
            if (!s.IsAbstract && t.IsAssignableFrom(s))
                return s;
        // With no concrete subclass found, the abstract type itself is returned and passed to
        // AddComponent.
        return t;
    }

    #endregion
}
