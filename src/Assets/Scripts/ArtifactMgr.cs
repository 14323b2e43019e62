/*
 * Drives the artifact tab and the per-second charging tick. FixedUpdate adds game-scaled time, and
 * Update hands it to every charger in the player's Artifactory. The same class turns global mods
 * into cached bonus fields. It also applies ascension discounts to upgrade costs, spends those
 * costs on upgrades, and refreshes the shelf, charger slots, details panel and upgrade-point
 * display. Other methods read the cached bonuses, so UpdateBonuses must run before charging or
 * cost display depends on them; SetupOnStartup does this first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactMgr : MonoBehaviour
{
    public GameManager GM;

    private readonly float tickPeriod = 1f;
    /// <summary>
    /// Holds game-scaled seconds since the last charge tick; Update drains it to 0.
    /// </summary>
    private float tickTime;

    public GameFeature artifactFeature;
    public Sprite artifactImage;

    [Header("Bonuses")]
    public int availableUpgPoints;
    public double artifactPowerBonus = 1;
    public double chargeSpeedBonus = 1;
    public double dischargeEffBonus = 1;
    public double upgradeCostBonus = 1;
    /// <summary>
    /// Sum of the charge speeds of enabled chargers, shown in the overlay; rebuilt by
    /// UpdateCurrentChargeMultiple.
    /// </summary>
    public double currentChargeMultiple;

    [Header("Shelf and Chargers")]
    public Transform artifactSlotContainer;
    public ArtifactSlot[] artifactSlots;
    public Transform chargerSlotContainer;
    public ArtifactChargerSlot[] chargerSlots;
    public Artifact selectedArtifact;
    public ArtifactChargerSlot selectedChargerSlot;

    [Header("Details Panel")]
    public CanvasGroup detailsPanel;
    public Image detailsIcon;
    public TMP_Text detailsNameText;
    public TMP_Text detailsDescText;
    public TMP_Text detailsLevelText;
    public TMP_Text detailsBonusText;
    public TMP_Text detailsCostText;
    public Button upgradeButton;
    public Button ascendButton;

    [Header("Overlay Panel")]
    public TMP_Text overlayBonusText;
    public TMP_Text overlayChargerText;
    public TMP_Text upgPointsText;
    public Transform upgradeNodeContainer;
    private FeatureUpgradeNode[] featureUpgradeNodes;
    public FeatureUpgradeNode selectedUpgNode;

    [Header("Confirmation")]
    public CanvasGroup confirmationPanel;
    public TMP_Text confirmationText;

    private void Awake()
    {
        artifactImage = Resources.Load<Sprite>("Icons/Activities/artifacts");
        artifactSlots = artifactSlotContainer.GetComponentsInChildren<ArtifactSlot>();
        chargerSlots = chargerSlotContainer.GetComponentsInChildren<ArtifactChargerSlot>();
        featureUpgradeNodes = upgradeNodeContainer.GetComponentsInChildren<FeatureUpgradeNode>();
    }

    public void FixedUpdate()
    {
        if (!GM.gameIsRunning) return;
        // Scaled by gameSpeed, so at speed 2 each 0.02 step adds 0.04 to the charge time.
        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
    }

    private void Update()
    {
        if (artifactFeature == null || !artifactFeature.unlocked) return;

        // The threshold also scales with gameSpeed, so a tick comes about once per real second and
        // carries gameSpeed seconds of charge: at speed 2 that is 50 steps adding up to 2.
        if (tickTime >= tickPeriod * GM.gameSpeed)
        {
            GM.player.artifactory.upgradeGridResetTimer -= tickTime;
            foreach (ArtifactCharger charger in GM.player.artifactory.chargers)
            {
                // Slot visuals are refreshed only while the artifacts tab is open; charging itself
                // runs either way.
                charger.Charge(tickTime, GM, GM.currentTab == GM.artifactsGroup);
            }
            tickTime = 0;
        }
    }

    public void ActivateTab()
    {
        UpdateArtifactShelf();
        UpdateAllChargers();
        UpdateUpgradePoints();
    }

    public List<Item> BuildDiscountedItemCostList(List<Item> costs, int ascension)
    {
        List<Item> result = new List<Item>();
        foreach (Item item in costs)
        {
            // Each ascension takes 10% off, compounded, and the bonus divides. Items round up: 100
            // items after 2 ascensions with a bonus of 1.2 gives 100 × 0.81 / 1.2 = 67.5, which
            // becomes 68.
            result.Add(new Item(item.id, Convert.ToInt32(Math.Ceiling(item.quantity * Math.Pow(0.9, ascension) / upgradeCostBonus))));
        }
        return result;
    }

    public List<Resource> BuildDiscountedResCostList(List<ResourceCost> costs, int ascension)
    {
        List<Resource> result = new List<Resource>();
        foreach (ResourceCost cost in costs)
        {
            // Same formula as the item list, but resource amounts stay fractional and are not
            // rounded.
            result.Add(new Resource(cost.type, cost.amount * Math.Pow(0.9, ascension) / upgradeCostBonus));
        }
        return result;
    }

    public void AscendSelectedArtifact()
    {
        // Ascension needs a selected artifact that is at max level and marked ascendable.
        if (selectedArtifact == null || !selectedArtifact.IsMaxed() || !selectedArtifact.GetData().ascendable) return;

        selectedArtifact.Ascend();
        GM.PopUpBox("Artifact Ascended", selectedArtifact.GetData().name + " has ascended!  Every level it gains is now worth more.", 2, Feature.artifacts, "", selectedArtifact.GetData().icon);
        // Runs before the panel redraw because ascension can change the artifact's bonus and the
        // discounted costs shown.
        UpdateBonuses();
        ShowDetailsPanel(selectedArtifact);
        UpdateArtifactShelf();
    }

    public void CancelAction()
    {
        GM.TabSwitcher(confirmationPanel, false, false);
        selectedUpgNode = null;
    }

    public void CheckForUnlocks(int id)
    {
        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            // Unlocked nodes are skipped; each locked node gets its tooltip refreshed before its
            // requirements are checked.
            if (!node.upgrade.unlocked)
            {
                node.SetTooltip();

                int counter = 0;
                bool upgradeUnlocked = true;
                foreach (int unlockNodeRequired in node.data.unlockNodeRequired)
                {
                    // unlockNodeRequired and unlockLevelsRequired are parallel lists matched by
                    // counter. Every requirement must be met, so a node with no requirements
                    // unlocks. GetFeatureUpgrade adds any missing upgrade to the player's list at
                    // level 0.
                    if (GM.player.artifactory.GetFeatureUpgrade(unlockNodeRequired).level < node.data.unlockLevelsRequired[counter])
                    {
                        upgradeUnlocked = false;
                    }
                    counter++;
                }

                if (upgradeUnlocked)
                {
                    node.UnlockNode(Feature.artifacts);
                }
            }
        }
    }

    public void ConfirmUpgrade()
    {
        // Depends on ShowUpgradeConfirmationBox having set selectedUpgNode.
        selectedUpgNode.Upgrade();
        GM.TabSwitcher(confirmationPanel, false, false);
    }

    public void DeactivateTab()
    {
        GM.TabSwitcher(detailsPanel, false, true);
        selectedArtifact = null;
        selectedChargerSlot = null;
    }

    public double GetColorChargeBonus(ArtifactColor color)
    {
        switch (color)
        {
            // These lookups pass false where the other mod lookups here pass true.
            case ArtifactColor.red: return GM.GetGlobalModValue(GlobalModTypes.artChargeRed, false, ModType.mult);
            case ArtifactColor.blue: return GM.GetGlobalModValue(GlobalModTypes.artChargeBlue, false, ModType.mult);
            case ArtifactColor.green: return GM.GetGlobalModValue(GlobalModTypes.artChargeGreen, false, ModType.mult);
            case ArtifactColor.yellow: return GM.GetGlobalModValue(GlobalModTypes.artChargeYellow, false, ModType.mult);
            case ArtifactColor.orange: return GM.GetGlobalModValue(GlobalModTypes.artChargeOrange, false, ModType.mult);
            case ArtifactColor.purple: return GM.GetGlobalModValue(GlobalModTypes.artChargePurple, false, ModType.mult);
            case ArtifactColor.white: return GM.GetGlobalModValue(GlobalModTypes.artChargeWhite, false, ModType.mult);
            case ArtifactColor.black: return GM.GetGlobalModValue(GlobalModTypes.artChargeBlack, false, ModType.mult);
            // Any other color gets a neutral multiplier of 1.
            default: return 1;
        }
    }

    public Sprite GetGemImage(ArtifactColor color)
    {
        // The path is built from the enum name, so red loads "Icons/UI/artifacts/gem_red".
        return Resources.Load<Sprite>("Icons/UI/artifacts/gem_" + color.ToString());
    }

    public int GetTotalArtifactLevels()
    {
        int total = 0;
        foreach (Artifact artifact in GM.player.artifactory.artifacts) { total += artifact.level; }
        return total;
    }

    public int GetTotalMaxedArtifacts()
    {
        int total = 0;
        foreach (Artifact artifact in GM.player.artifactory.artifacts)
        {
            // An artifact with any ascension counts here even when IsMaxed is false.
            if (artifact.IsMaxed() || artifact.ascensions > 0) { total++; }
        }
        return total;
    }

    public void LevelUpSelectedCharger()
    {
        if (selectedChargerSlot == null) return;
        ArtifactCharger charger = selectedChargerSlot.charger;
        // A charger levels only when its empty-slot store is full; the store then restarts at 0.
        if (charger.storedCharge < charger.GetMaxStorage(GM)) return;

        charger.level++;
        charger.storedCharge = 0;
        selectedChargerSlot.LoadCharger(charger);
        // The charger's speed went up, so the overlay total is rebuilt.
        UpdateCurrentChargeMultiple();
    }

    public void SetupOnStartup()
    {
        artifactFeature = GM.player.GetFeature(Feature.artifacts);
        // Bonuses must be cached before slots load, because charge speed reads chargeSpeedBonus.
        UpdateBonuses();

        int i = 0;
        foreach (ArtifactCharger charger in GM.player.artifactory.chargers)
        {
            // Chargers beyond the number of UI slots get no slot.
            if (i >= chargerSlots.Length) break;
            if (charger.artifactId > 0)
            {
                charger.artifact = GM.player.artifactory.GetArtifact(charger.artifactId);
                // A saved id with no matching unlocked artifact is cleared, so the charger starts
                // empty.
                if (charger.artifact == null) charger.artifactId = 0;
            }
            chargerSlots[i].gameObject.SetActive(true);
            chargerSlots[i].chargerColor = charger.color;
            chargerSlots[i].LoadCharger(charger);
            i++;
        }
        // Slots left over after the last charger are hidden.
        for (; i < chargerSlots.Length; i++)
        {
            chargerSlots[i].gameObject.SetActive(false);
        }

        foreach (FeatureUpgradeNode node in featureUpgradeNodes)
        {
            node.LoadUpgrade();
        }

        GM.TabSwitcher(detailsPanel, false, true);
        GM.TabSwitcher(confirmationPanel, false, true);
        UpdateArtifactShelf();
        UpdateUpgradePoints();
        UpdateCurrentChargeMultiple();
    }

    public void ShowChargerDetails(ArtifactChargerSlot slot)
    {
        selectedChargerSlot = slot;

        //an artifact picked from the shelf goes into the charger that is clicked next
        if (selectedArtifact != null && slot.charger.artifactId != selectedArtifact.id)
        {
            slot.LoadArtifact();
            UpdateArtifactShelf();
            ShowDetailsPanel(selectedArtifact);
            return;
        }

        if (slot.charger.artifact != null)
        {
            ShowDetailsPanel(slot.charger.artifact);
        }
    }

    public void ShowDetailsPanel(Artifact artifact)
    {
        if (artifact == null) return;

        selectedArtifact = artifact;
        ArtifactData data = artifact.GetData();
        GM.TabSwitcher(detailsPanel, true, false);

        detailsIcon.sprite = data.icon;
        detailsNameText.text = data.name;
        detailsDescText.text = data.desc;
        // Shows "3 / 10" when the artifact has a level cap, and just "3" when maxLevel is 0.
        detailsLevelText.text = data.maxLevel > 0 ? artifact.level.ToString() + " / " + data.maxLevel.ToString() : artifact.level.ToString();
        detailsBonusText.text = artifact.GenerateBonusDisplayString(GM) + " " + CustomFunx.GetGlobalModDescription(data.bonusType);

        StringBuilder cost = new StringBuilder();
        // A maxed artifact shows an empty cost list.
        if (!artifact.IsMaxed())
        {
            // The costs shown are those of the next level, after the same ascension discount that
            // UpgradeSelectedArtifact spends.
            UpgradeCost upgradeCost = data.GetUpgradeCost(artifact.level + 1);
            foreach (Resource res in BuildDiscountedResCostList(upgradeCost.resourceCost, artifact.ascensions))
            {
                cost.AppendLine(DisplayConversions.Display_KMBT(res.amount) + " " + res.DisplayName());
            }
            foreach (Item item in BuildDiscountedItemCostList(upgradeCost.itemCost, artifact.ascensions))
            {
                cost.AppendLine(item.quantity.ToString("n0") + " " + item.GetData().name);
            }
        }
        detailsCostText.text = cost.ToString();

        // Upgrading needs full charge, a level cap above 0 and affordable discounted costs.
        upgradeButton.interactable = artifact.ReadyToLevel() && data.maxLevel > 0 && data.CanAffordUpgrade(GM, artifact.level + 1, artifact.ascensions);
        ascendButton.gameObject.SetActive(artifact.IsMaxed() && data.ascendable);
    }

    public void ShowUpgradeConfirmationBox(FeatureUpgradeNode node)
    {
        GM.TabSwitcher(confirmationPanel, true, false);
        selectedUpgNode = node;
        confirmationText.text = "Confirm upgrading\n\n<smallcaps>" + node.data.name + "</smallcaps>\n(" + node.data.desc + ")?";
    }

    public void UpdateAllChargers()
    {
        foreach (ArtifactChargerSlot slot in chargerSlots)
        {
            // Slots that were never loaded with a charger are skipped.
            if (slot.charger == null) continue;
            slot.SetArtifactImage();
            slot.UpdateCharge();
        }
    }

    public void UpdateArtifactShelf()
    {
        // Shelf slots are filled in id-list order; slots past the end of the list are hidden.
        List<int> ids = ArtifactData.GetArtifactIdList(false, true);
        for (int i = 0; i < artifactSlots.Length; i++)
        {
            if (i < ids.Count)
            {
                artifactSlots[i].LoadArtifact(ids[i]);
            }
            else
            {
                artifactSlots[i].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateBonuses()
    {
        artifactPowerBonus = GM.GetGlobalModValue(GlobalModTypes.artifactPower, true, ModType.mult);
        // Charge speed combines two separate mods by multiplying them.
        chargeSpeedBonus = GM.GetGlobalModValue(GlobalModTypes.artChargeAll, true, ModType.mult) * GM.GetGlobalModValue(GlobalModTypes.artSlotChargeSpeed, true, ModType.mult);
        dischargeEffBonus = GM.GetGlobalModValue(GlobalModTypes.artDischargeEff, true, ModType.mult);
        upgradeCostBonus = GM.GetGlobalModValue(GlobalModTypes.artifactUpgCost, true, ModType.mult);
        UpdateOverlayBonuses();
    }

    public void UpdateCurrentChargeMultiple()
    {
        currentChargeMultiple = 0;
        foreach (ArtifactCharger charger in GM.player.artifactory.chargers)
        {
            if (charger.enabled)
            {
                // For example, enabled chargers at level 1 and level 2 with all bonuses at 1 add
                // up to 1 + 1.1 = 2.1.
                currentChargeMultiple += charger.GetChargeSpeed(GM);
            }
        }
        UpdateOverlayChargerBox();
    }

    public void UpdateOverlayBonuses()
    {
        overlayBonusText.text = DisplayConversions.Xmult(artifactPowerBonus, 2) + "\n" +
                                DisplayConversions.Xmult(chargeSpeedBonus, 2) + "\n" +
                                DisplayConversions.Xmult(dischargeEffBonus, 2) + "\n" +
                                DisplayConversions.Xmult(upgradeCostBonus, 2);
    }

    public void UpdateOverlayChargerBox()
    {
        overlayChargerText.text = GM.player.artifactory.chargers.Count.ToString() + " chargers\n" +
                                  DisplayConversions.Xmult(currentChargeMultiple, 2) + " total charge speed";
    }

    public void UpdateUpgradePoints()
    {
        if (artifactFeature == null) artifactFeature = GM.player.GetFeature(Feature.artifacts);

        // Gives one point per feature level, plus one per 5 levels by integer division, plus a
        // flat mod. Every upgrade level bought is then subtracted: feature level 12 with 5 levels
        // spent gives 12 + 2 − 5 = 9.
        int total = artifactFeature.level + artifactFeature.level / 5 + Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.artUpgradePoints, true, ModType.flat));
        foreach (FeatureUpgrade upgrade in GM.player.artifactory.artUpgrades)
        {
            total -= upgrade.level;
        }
        availableUpgPoints = total;
        upgPointsText.text = availableUpgPoints.ToString("n0");
    }

    public void UpgradeSelectedArtifact()
    {
        if (selectedArtifact == null || !selectedArtifact.ReadyToLevel()) return;
        ArtifactData data = selectedArtifact.GetData();
        // Costs are checked and then spent with the ascension count from before leveling, so the
        // amount spent matches what the details panel showed.
        if (!data.CanAffordUpgrade(GM, selectedArtifact.level + 1, selectedArtifact.ascensions)) return;

        UpgradeCost cost = data.GetUpgradeCost(selectedArtifact.level + 1);
        foreach (Resource res in BuildDiscountedResCostList(cost.resourceCost, selectedArtifact.ascensions))
        {
            GM.player.SpendResource(res.type, res.amount);
        }
        foreach (Item item in BuildDiscountedItemCostList(cost.itemCost, selectedArtifact.ascensions))
        {
            GM.inventoryMgr.DestroyMaterial(item.id, item.quantity, Feature.artifacts);
        }

        selectedArtifact.LevelUp();
        // XP uses the level after LevelUp, so going from 4 to 5 gives 500.
        artifactFeature.GainXP(100 * selectedArtifact.level, GM, GM.heroMgr.GetParty(Activities.artifacts));
        GM.cheevMgr.CheckCheevProgress(6010, 0);
        // Leveling can change global mods, so bonuses and points are refreshed before the panels
        // redraw.
        UpdateBonuses();
        UpdateUpgradePoints();
        ShowDetailsPanel(selectedArtifact);
        UpdateArtifactShelf();
        UpdateAllChargers();
    }
}
