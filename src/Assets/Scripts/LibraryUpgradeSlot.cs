/*
 * Runs one row of the library upgrade list for the index held in upgrade. It shows that upgrade's
 * level and current value from the player's library data, enables the button while upgrade points
 * remain, and writes the matching tooltip text into the shared tooltip dictionary. The dictionary
 * key is the tip image's name, which Awake assigns, so Awake has to run before LoadUpgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LibraryUpgradeSlot : MonoBehaviour
{
    public GameManager GM;
    public TMP_Text upgradeLevel;
    public TMP_Text upgradeValue;
    public Button upgradeButton;
    public Transform tipImage; // Used for accessing the tip
    public int upgrade;
    void Awake()
    {
        tipImage.name = CustomFunx.GetRandomNumber(197,198).ToString();
    }
    public void LoadUpgrade()
    {
        UpdateLevelValue();
        CheckEnable();
        // Indexes 0 to 9 each have text; any other index writes no tooltip.
        switch(upgrade)
        {
            case 0:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases study speed in all circumstances by 2% per level";
            break;
            case 1:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases study speed when the book has no mastery stars by 10% per level";
            break;
            case 2:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases study speed when the book has one mastery star by 12% per level";
            break;
            case 3:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases study speed when the book has two mastery stars by 14% per level";
            break;
            case 4:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases study speed when the book has three mastery stars by 16% per level";
            break;
            case 5:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases study speed when the book has four mastery stars by 18% per level";
            break;
            case 6:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade reduces the effect divider for each mastery level by .01 per level";
            break;
            case 7:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade reduces the time required multiplier for each mastery level by .01 per level";
            break;
            case 8:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases the activity study speed multiplier for all activities by +.01x per level";
            break;
            case 9:
            GM.tooltipPopup.tooltips[tipImage.name] = "This upgrade increases the library XP multiplier by +.1x per level";
            break;
        }
    }
    public void CheckEnable()
    {
        if (GM.player.library.GetAvailableUpgradePoints(GM) > 0)
        {
            upgradeButton.interactable = true;
        }
        else
        {
            upgradeButton.interactable = false;
        }
    }
    public void UpdateLevelValue()
    {
        // upgrade doubles as an index into upgradeLevels, so it has to lie within that array's
        // bounds.
        int tempLevel = GM.player.library.upgradeLevels[upgrade];
        upgradeLevel.text = "Lv " + tempLevel;
        // Index 6 shows the bare value, index 8 an additive form (0.05 shows as +0.05x), and every
        // other index goes through the shared multiplier formatter with two decimals.
        if (upgrade == 6)
        {
            upgradeValue.text = GM.player.library.GetUpgradeValue(upgrade).ToString("n2");
        }
        else if (upgrade == 8)
        {
            upgradeValue.text = "+" + GM.player.library.GetUpgradeValue(upgrade).ToString("n2") + "x";
        }
        else
        upgradeValue.text = DisplayConversions.Xmult(GM.player.library.GetUpgradeValue(upgrade), 2);
    }
    /// <summary>
    /// Spends a point only when one is available, but refreshes the label and reopens the overlay
    /// either way.
    /// </summary>
    public void Upgrade()
    {
        if (GM.player.library.GetAvailableUpgradePoints(GM) > 0)
        {
            GM.player.library.upgradeLevels[upgrade] += 1;
        }
        UpdateLevelValue();
        GM.libraryMgr.overlayOpen = false;
        GM.libraryMgr.ToggleOverlay(); // We gotta close then open again because the board calculations are done when opening the overlay
    }
}
