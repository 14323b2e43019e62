/*
 * A UI node for one diver upgrade in the dungeon diving tree: it shows the upgrade's state, its
 * tooltip and its cost, and it buys levels. Awake reads the upgrade ID from the GameObject's name
 * before renaming the object. LoadUpgrade fetches the player's upgrade state and the static data,
 * unlocks the node once every prerequisite is met, then calls UpdateStatus and SetTooltip.
 * UpdateStatus picks the maxed, locked, unaffordable or affordable visuals and caches `cost`,
 * which Upgrade later compares against, so LoadUpgrade must run before any purchase.
 * UpgradeConfirmation either hands off to the manager's confirmation box or calls Upgrade
 * repeatedly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DiverUpgradeNode : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake and used by LoadUpgrade for both the player-state and static-data lookups.
    /// </summary>
    private int upgradeID;

    public GameManager GM;
    [NonSerialized]
    public DiverUpgradeData data;
    public DiverUpgrade upgrade;
    public Image upgradeImage;
    public AdvancedButton upgButton;
    public TMP_Text levelText;
    public Transform costObject;
    public TMP_Text costTest;
    public Transform lockedImage;
    public Transform maxedText;
    /// <summary>
    /// Cached by UpdateStatus only when the node is unlocked and below max; Upgrade checks points
    /// against this value rather than recomputing it.
    /// </summary>
    public int cost;

    void Awake()
    {
        // int.Parse throws unless the object's name is an integer ID, so the name must be set
        // before Awake. The parse has to come before the rename, and every later tooltip key uses
        // the new name.
        upgradeID = int.Parse(gameObject.name);
        gameObject.name = CustomFunx.GetRandomNumber(9567, 9572).ToString();
    }
    /// <summary>
    /// Returns true at or above maxLevel. Nodelock-type upgrades hide the whole node and the
    /// tooltip; the others show "max / max", e.g. "10 / 10" for maxLevel 10.
    /// </summary>
    public bool CheckMaxed()
    {
        if (upgrade.level >= data.maxLevel)
        {
            if (data.upgradeType == GlobalModTypes.nodelock)
            {
                gameObject.SetActive(false);
                GM.tooltipPopup.HideInfo();
                return true;
            }

            lockedImage.gameObject.SetActive(false);
            upgButton.interactable = false;
            costObject.gameObject.SetActive(false);
            maxedText.gameObject.SetActive(true);
            levelText.text = data.maxLevel.ToString() + " / " + data.maxLevel.ToString();
            
            return true;
        }
        else
        {
            maxedText.gameObject.SetActive(false);
            return false;
        }
    }
    public void LoadUpgrade()
    {
        upgrade = GM.player.dungeonDivers.GetDiverUpgrade(upgradeID);
        data = DiverUpgradeData.GetDiverUpgradeData(upgradeID);

        gameObject.SetActive(true);

        // unlockNodeRequired and unlockLevelsRequired are parallel lists matched by `count`. Any
        // one prerequisite below its level keeps the lock, and an empty list unlocks at once. For
        // example, requirements {A:3, B:1} with A at level 2 stay locked.
        if (!upgrade.unlocked)
        {
            int count = 0;
            bool lockRemoved = true;
            foreach (int otherUpgradeRequired in data.unlockNodeRequired)
            {
                if (GM.player.dungeonDivers.GetDiverUpgrade(otherUpgradeRequired).level < data.unlockLevelsRequired[count])
                {
                    lockRemoved = false;
                }

                count++;
            }

            if (lockRemoved)
            {
                // UnlockNode itself runs UpdateStatus and SetTooltip, so after an unlock both run
                // a second time below.
                UnlockNode();
            }
        }


        UpdateStatus();

        SetTooltip();
    }
    public void SetTooltip()
    {
        string tooltipString = "<smallcaps>" + data.name + "</smallcaps>\n\n";
        tooltipString += data.desc + "\n\nCurrent value: ";
        // Multipliers are passed to the percentage formatter as value minus 1, so a value of 1.25
        // is formatted from 0.25.
        if (data.modType != ModType.mult)
        {
            tooltipString += upgrade.GetValue().ToString("n0");
        }
        else
        {
            tooltipString += DisplayConversions.Percentage(upgrade.GetValue() - 1, 0);
        }

        if (upgrade.level >= data.maxLevel)
        {
            tooltipString += "\n\nMaxed Level";
        }
        else
        {
            tooltipString += "\n\nNext Level Cost: " + data.CalculateUpgradeCost(upgrade.level).ToString();

            int fullCost = data.CalculateCostToMax(upgrade.level);
            int levelsLeft = data.maxLevel - upgrade.level;

            // The comparisons are strict. With 7 levels left the tooltip shows the 5-level cost
            // and the cost to max but no 10-level cost; with exactly 5 left, only the cost to max
            // appears.
            if (levelsLeft > 5)
            {
                int cost5 = data.CalcCostForMultipleLevels(upgrade.level, 5);
                tooltipString += "\nCost For 5 Levels: " + cost5.ToString();
            }
            if (levelsLeft > 10)
            {
                int cost10 = data.CalcCostForMultipleLevels(upgrade.level, 10);
                tooltipString += "\nCost For 10 Levels: " + cost10.ToString();
            }
            
            tooltipString += "\nCost To Max: " + fullCost.ToString();
        }
        // Each requirement line pairs a node ID with the level at the same index in
        // unlockLevelsRequired.
        if (!upgrade.unlocked)
        {
            tooltipString += "\n";
            int count = 0;
            foreach (int otherUpgradeRequired in data.unlockNodeRequired)
            {
                int levelsRequired = data.unlockLevelsRequired[count];
                DiverUpgradeData otherData = DiverUpgradeData.GetDiverUpgradeData(otherUpgradeRequired);

                tooltipString += "\nRequires " + levelsRequired.ToString() + " level" + CustomFunx.PluralOrNot(levelsRequired) + " in <smallcaps>" + otherData.name + "</smallcaps>";

                count++;
            }
        }
        if (data.permanent)
        {
            tooltipString += "\n\n<b>This upgrade is permanent - it cannot be reset</b>";
        }

        // The tooltip popup looks tooltips up by object name, which here is the randomized name
        // from Awake.
        GM.tooltipPopup.tooltips[gameObject.name] = tooltipString;
    }
    /// <summary>
    /// Each of the three Show methods sets every shared visual, so whichever runs last fully
    /// defines the node's look.
    /// </summary>
    public void ShowAsAffordable()
    {
        lockedImage.gameObject.SetActive(false);
        upgradeImage.gameObject.SetActive(true);
        maxedText.gameObject.SetActive(false);
        upgButton.interactable = true;
        costObject.gameObject.SetActive(true);
        costTest.color = Color.white;
    }
    public void ShowAsLocked()
    {
        lockedImage.gameObject.SetActive(true);
        upgradeImage.gameObject.SetActive(false);
        maxedText.gameObject.SetActive(false);
        upgButton.interactable = false;
        costObject.gameObject.SetActive(false);
        // The level text is replaced here; UpdateStatus only writes it for unlocked nodes below
        // max.
        levelText.text = "Locked";
    }
    public void ShowAsUnaffordable()
    {
        lockedImage.gameObject.SetActive(false);
        upgradeImage.gameObject.SetActive(true);
        maxedText.gameObject.SetActive(false);
        upgButton.interactable = false;
        costObject.gameObject.SetActive(true);
        costTest.color = Color.red;
    }
    public void UnlockNode()
    {
        upgrade.Unlock();

        // Both UpdateStatus and SetTooltip rerun so the node and its tooltip leave the locked
        // state immediately.
        GM.PopUpBox("Upgrade Node Unlocked", "<smallcaps>" + data.name + "</smallcaps> has been unlocked!", 2, Feature.dungeonDiving, "Icons/UI/exclamation");
        UpdateStatus();
        SetTooltip();
    }
    /// <summary>
    /// The maxed check comes first, so a maxed node never shows as locked. The locked branch
    /// returns before `cost` is recomputed.
    /// </summary>
    public void UpdateStatus()
    {
        if (CheckMaxed())
        {
            return;
        }

        if (!upgrade.unlocked)
        {
            ShowAsLocked();
            return;
        }

        cost = data.CalculateUpgradeCost(upgrade.level);
        costTest.text = cost.ToString("n0");
        levelText.text = upgrade.level.ToString() + " / " + data.maxLevel.ToString();

        // Affordability uses the manager's current available points against this level's cost.
        if (GM.dungeonDiverMgr.availableUpgPoints < cost)
        {
            ShowAsUnaffordable();
            return;
        }
        ShowAsAffordable();
    }
    public bool Upgrade()
    {
        if (upgrade.level >= data.maxLevel)
        {
            return false;
        }

        // Uses the `cost` cached by the last UpdateStatus, not a fresh calculation.
        if (GM.dungeonDiverMgr.availableUpgPoints >= cost)
        {
            upgrade.Upgrade(data);

            // The order matters: other nodes are checked for unlocks, spent points are recomputed
            // before the displayed available points, and LoadUpgrade refreshes this node and its
            // cached cost before the manager reevaluates affordability across nodes.
            GM.dungeonDiverMgr.CheckForUnlocks();

            GM.player.dungeonDivers.CalculateSpentUpgradePoints(GM);
            GM.dungeonDiverMgr.UpdatePointsAvailable();
            GM.dungeonDiverMgr.UpdateUpgradeTip();
            GM.dungeonDiverMgr.UpdateBonuses();
            LoadUpgrade();
            GM.dungeonDiverMgr.UpdateAffordability();

            // Listed IDs refresh dependent systems or grant one-off rewards, and they skip the
            // default global-mod recalculation, which runs only for unlisted IDs.
            switch (upgrade.id)
            {
                case 2000:
                    GM.fortressMgr.UpdateBuildingSpace();
                    break;
                case 2011:
                    GM.player.fortress.GetBuilding(500).DetermineWorkerGainTime(GM);
                    break;
                case 2013:
                    GM.headerMgr.UpdateWorkerHeaderText();
                    break;
                case 2021:
                    GM.UpdateResourceCaps();
                    break;
                case 2040:
                case 5000:
                case 7120:
                    GM.player.dungeonDivers.CalculateMaxDivers(GM);
                    break;
                case 1034:
                case 1035:
                case 1036:
                case 1037:
                case 1038:
                    Artifact artifactUnlocked;
                    // A null result means no artifact was unlocked, and then no popup is shown.
                    artifactUnlocked = GM.player.artifactory.UnlockNextArtifact(0);
                    if (artifactUnlocked != null)
                    {
                        GM.PopUpBox("Artifact Discovered", "That Diver Upgrade unlocked a new artifact, " + artifactUnlocked.GetData().name + "!", 3, Feature.artifacts, "", artifactUnlocked.GetData().icon);
                    }
                    break;
                case 1076:
                case 1077:
                case 1078:
                case 1079:
                    Book book;
                    book = GM.player.library.UnlockNextBook(GM, 0, true);
                    if (book != null)
                    {
                        GM.PopUpBox("Book Discovered", "That Diver Upgrade unlocked a new book, " + book.GetData().name + "!", 3, Feature.library, "", book.GetData().bookImage);
                    }
                    break;
                case 3023:
                    GM.player.researchLab.UnlockResearch(402, GM, true);
                    ResearchData projectData1 = new ResearchData(402);
                    GM.PopUpBox("Project Discovered", "That Diver Upgrade unlocked a new research project, " + projectData1.name + "!", 3, Feature.research, "", projectData1.icon);
                    break;
                case 3024:
                    GM.player.researchLab.UnlockResearch(403, GM, true);
                    ResearchData projectData2 = new ResearchData(403);
                    GM.PopUpBox("Project Discovered", "That Diver Upgrade unlocked a new research project, " + projectData2.name + "!", 3, Feature.research, "", projectData2.icon);
                    break;
                case 3025:
                    ClassData classData = new ClassData(15);
                    GM.PopUpBox("Class Unlocked", "That Diver Upgrade unlocked a new class, the " + classData.className + "!", 3, Feature.none, "Icons/Classes/15");
                    break;
                case 7130:
                    // Grants valuePerLevel QuestCrests each time a level of this upgrade is
                    // bought.
                    GM.player.GainResource(ResourceType.QuestCrest, data.valuePerLevel, GM);
                    break;
                default:
                    GM.GetGlobalModValue(data.upgradeType, true, ModType.mult);
                    break;
            }
            // Runs after every successful upgrade, whichever case was taken.
            GM.UpdateFeatureBonuses(CustomFunx.GetRequiredFeatureUpdate(data.upgradeType));

            return true;
        }
        else
        { return false; }
    }
    public void UpgradeConfirmation(bool single)
    {
        if (upgrade.level >= data.maxLevel)
        {
            return;
        }

        // The click mode is stored on the manager in both branches, before the confirmation box or
        // the direct purchase loop reads it.
        if (single)
        {
            GM.dungeonDiverMgr.singleClick = true;
        }
        else
        {
            GM.dungeonDiverMgr.singleClick = false;
        }

        if (GM.player.dungeonDivers.confirmUpgrades)
        {
            GM.dungeonDiverMgr.ShowConfirmationBox(this, single);
            return;
        }
        else
        {
            int upgradeAmount = 1;

            if (!GM.dungeonDiverMgr.singleClick)
            {
                upgradeAmount = GM.dungeonDiverMgr.upgradePerClick;
            }

            // Stops at the first failed Upgrade. For example, with upgradePerClick of 10 and
            // points for 3 levels, 3 levels are bought. Each successful Upgrade reloads the node,
            // so the next pass compares against the next level's cost.
            for (int tryingToUpgrade = 0; tryingToUpgrade < upgradeAmount; tryingToUpgrade++)
            {
                if (!Upgrade())
                {
                    break;
                }
            }

            // Closes the confirmation panel after buying directly.
            GM.TabSwitcher(GM.dungeonDiverMgr.upgConfirmationPanel, false);
        }
    }
}
