/*
 * Drives one slot in the garden upgrade panel, showing an upgrade's icon, name, level, bonus and
 * next cost and letting the player buy levels. LoadUpgrade binds an upgrade and its data, showing
 * a darkened locked placeholder when the upgrade is null and otherwise filling tooltips and
 * calling UpdateCostAndLevel. PurchaseUpgrade may first defer to a confirmation in the garden
 * manager, then spends the cost, levels up, redraws the panel, runs id-specific unlocks and
 * refreshes feature bonuses. UpgradeMax buys levels in a loop, and both purchase paths spawn
 * fading resource icons over the cost box.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GardenUpgradeSlot : MonoBehaviour
{
    public GameManager GM;

    public GardenUpgrade gardenUpgrade;
    [System.NonSerialized] public GardenUpgradeData data;

    public Image upgradeImage;
    public TextMeshProUGUI upgradeName;

    public TextMeshProUGUI upgradeLevel;
    public Image upgradeModImage;
    public TextMeshProUGUI upgradeValueText;

    public CostBoxSimple costBox;

    public Image tipImage;
    public AdvancedButton upgradeButton;

    public GameObject gardenResourcePrefab;

    /// <summary>
    /// The names given here are the keys LoadUpgrade uses when writing this slot's entries into
    /// GM.tooltipPopup.tooltips.
    /// </summary>
    public void Start()
    {
        tipImage.name = CustomFunx.GetRandomNumber(44, 45).ToString();
        upgradeModImage.name = CustomFunx.GetRandomNumber(45, 46).ToString();
    }

    public GameObject GenerateEffectPrefab()
    {
        // SetParent below passes false for worldPositionStays, so this position becomes the offset
        // local to the cost box.
        Vector3 position = new Vector3(0, 0, 1);

        GameObject fadingImage = Instantiate(gardenResourcePrefab, position, Quaternion.identity);
        fadingImage.transform.SetParent(costBox.transform, false);
        return fadingImage;
    }

    public void LoadUpgrade(GardenUpgrade upgrade, GardenUpgradeData data)
    {
        gardenUpgrade = upgrade;
        this.data = data;

        // The icon is loaded from data.id before the null check, so a locked upgrade still shows
        // its shape, tinted black below.
        upgradeImage.sprite = Resources.Load<Sprite>("Icons/Garden/" + data.id);

        if (upgrade == null)
        {
            upgradeImage.color = Color.black;
            // In the locked case only the mod image's entry is overwritten; the tip image's entry
            // keeps whatever it held before, and the tip image is hidden.
            GM.tooltipPopup.tooltips[upgradeModImage.name] = "????";
            upgradeName.text = "????????";
            upgradeLevel.text = "0";
            tipImage.gameObject.SetActive(false);
            costBox.gameObject.SetActive(false);
            upgradeModImage.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);
            return;
        }

        upgradeImage.color = Color.white;
        upgradeName.text = data.name;
        tipImage.gameObject.SetActive(true);
        costBox.gameObject.SetActive(true);
        upgradeModImage.gameObject.SetActive(true);
        upgradeButton.gameObject.SetActive(true);
        GM.tooltipPopup.tooltips[tipImage.name] = data.desc;
        GM.tooltipPopup.tooltips[upgradeModImage.name] = CustomFunx.GetGlobalModDescription(GardenUpgradeData.GetGardenUpgradeData(gardenUpgrade.id).upgradeType);
        UpdateCostAndLevel();
    }

    public void PurchaseUpgrade()
    {
        // With the confirmation setting on, a click only opens the confirmation with this slot and
        // its cost and buys nothing; confirmRecd must be true for the next call to go through.
        if (GM.player.garden.confirmTrollFeeding && !GM.gardenMgr.confirmRecd)
        {
            GM.gardenMgr.ShowTrollConfirmation(this, costBox.costResource);
            return;
        }

        if (GM.player.CanAffordResource(costBox.costResource))
        {
            // The charge comes from the resource the cost box holds, not from a fresh cost
            // calculation.
            GM.player.SpendResource(costBox.costResource.type, costBox.costResource.amount);
            gardenUpgrade.LevelUp();

            GM.gardenMgr.ShowUpgradePanel();

            // Some upgrade ids carry an immediate side effect on purchase: unlocking an artifact,
            // training item or book with a popup, or recomputing every hero's stats.
            switch (data.id)
            {
                case 15:
                    Artifact artifactUnlocked = GM.player.artifactory.UnlockNextArtifact();
                    if (artifactUnlocked != null)
                    {
                        GM.PopUpBox("Artifact Discovered", "That troll just crapped out a new artifact, " + artifactUnlocked.GetData().name + "!  Go check it out at the Artifactory!", 3, Feature.artifacts, "Icons/Artifacts/" + artifactUnlocked.id);
                    }
                    break;

                case 20:
                case 32:
                case 91:
                case 100:
                case 120:
                case 290:
                    GM.heroMgr.UpdateAllHeroStats();
                    break;

                case 270:
                    TrainingItem item = GM.player.dojo.UnlockNextTrainingItem(GM, true);
                    GM.PopUpBox("Training Item Discovered", "That troll just baked up a new training item, " + item.GetData().name + "!  Go check it out at the DoughJough!", 3, Feature.dojo, "Icons/UI/Dojo/" + item.GetData().id);
                    break;
                case 83:
                    Book book = GM.player.library.UnlockNextBook(GM, addToCart: true);
                    if (book != null)
                    {
                        GM.PopUpBox("Book Discovered", "That troll just crapped out a new book, " + book.GetData().name + "!  Go check it out at the Library!", 3, Feature.library, "Icons/Library/" + book.GetData().id);
                    }
                    break;
            }

            GM.UpdateFeatureBonuses(CustomFunx.GetRequiredFeatureUpdate(data.upgradeType));

            //visual effect
            Sprite resourceSprite = CustomFunx.GetResourceSprite(costBox.costResource.type);

            // Six icons of the spent resource are spawned into the cost box, each with empty text,
            // and set fading.
            for (var i = 0; i < 6; i++)
            {
                Fade effect = GenerateEffectPrefab().GetComponent<Fade>();
                effect.FadingImage.sprite = resourceSprite;
                effect.fadingText.text = "";
                effect.SetUpFade();
            }
        }
        // Cleared after every attempt, affordable or not, so one confirmation covers one purchase.
        GM.gardenMgr.confirmRecd = false;
    }

    public void UpdateCostAndLevel()
    {
        // These are re-enabled first because the locked state in LoadUpgrade hides them; the
        // max-level check below may hide the cost box again.
        upgradeModImage.gameObject.SetActive(true);
        costBox.gameObject.SetActive(true);
        upgradeButton.gameObject.SetActive(true);

        // "n0" gives group separators and no decimals, e.g. 1234 shows as "1,234" in an English
        // culture.
        upgradeLevel.text = gardenUpgrade.level.ToString("n0");
        upgradeModImage.sprite = CustomFunx.GetGlobalModIcon(data.upgradeType);
        // Additive bonuses show as "+N", other types as a multiplier, and unlock upgrades show no
        // value.
        if (data.ModType == ModType.add)
        {
            upgradeValueText.text = "+" + gardenUpgrade.GetBonusValue().ToString("n0");
        }
        else if (data.upgradeType != GlobalModTypes.unlock)
        {
            upgradeValueText.text = DisplayConversions.FormatBonusForDisplay(data.upgradeType, gardenUpgrade.GetBonusValue(), UpgradeDisplayType.xMultiplier);
        }
        else
        {
            upgradeValueText.text = "";
        }


        // The next level's cost is rounded up to a whole amount, e.g. 12.2 becomes 13, priced in
        // the data's plant type.
        Resource cost = new Resource(data.plantTypeCost, System.Math.Ceiling(gardenUpgrade.GetNextLevelCost()));

        costBox.AddResourceCost(cost);

        // At the level cap the cost is hidden and the button disabled; otherwise the button
        // follows what AddResourceCost returns.
        if (gardenUpgrade.level >= data.maxLevel)
        {
            costBox.gameObject.SetActive(false);
            upgradeButton.interactable = false;
        }
        else
        {
            if (!costBox.AddResourceCost(cost))
            {
                upgradeButton.interactable = false;
            }
            else
            {
                upgradeButton.interactable = true;
            }
        }
    }

    public void UpgradeMax()
    {

        int number = 0;

        // Cost is rebuilt each pass because it depends on the level just bought; the loop stops at
        // the cap or at the first level the player can't afford.
        while (gardenUpgrade.level < data.maxLevel)
        {
            Resource cost = new Resource(data.plantTypeCost, System.Math.Ceiling(gardenUpgrade.GetNextLevelCost()));

            if (GM.player.CanAffordResource(cost))
            {
                GM.player.SpendResource(cost.type, cost.amount);
                gardenUpgrade.LevelUp();
                number++;
            }
            else break;
        }

        GM.PopUpMessage("That troll was fed " + number.ToString() + " time" + CustomFunx.PluralOrNot(number, false) + "!  Awesome!");

        // Effect count is three per level bought, clamped to 6..20: 0 buys give 6, 4 give 12, 10
        // give 20.
        number *= 3;
        
        if (number > 20) number = 20;
        if (number < 6) number = 6;


        //visual effect
        Sprite resourceSprite = CustomFunx.GetResourceSprite(costBox.costResource.type);
        for (var i = 0; i < number; i++)
        {
            Fade effect = GenerateEffectPrefab().GetComponent<Fade>();
            effect.FadingImage.sprite = resourceSprite;
            effect.fadingText.text = "";
            effect.SetUpFade();
        }

        GM.gardenMgr.ShowUpgradePanel();
    }

}
