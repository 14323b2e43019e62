/*
 * Fills one achievement slot with a group's icon, name, completed-tier count, progress bar and
 * tooltip, or blanks it as a locked entry. LoadAchievement gets the group's saved state from the
 * player and its current tier from the achievement manager, where a null tier means every tier is
 * done. Tooltip text is stored under the icon object's name, so each slot's icon name selects its
 * own entry.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementSlot : MonoBehaviour
{
    public GameManager GM;
    public Image cheevIcon;
    public TMP_Text cheevNameText;
    public TMP_Text cheevTierText;
    public Slider cheevProgressBar;
    public Sprite lockedIcon;

    public void LoadAchievement(AchievementGroupData data)
    {
        AchievementGroup group = GM.player.GetAchievement(data);
        Achievement current = GM.cheevMgr.SetCurrentCheev(group);

        cheevIcon.sprite = data.icon;
        // Resets the black tint that SetAsLockedCheev applies when a reused slot later shows a
        // real achievement.
        cheevIcon.color = Color.white;
        cheevNameText.text = data.groupName;
        // A group with 2 of 5 tiers finished shows "2/5".
        cheevTierText.text = group.HowManyComplete().ToString() + "/" + group.GetTiersCount().ToString();

        if (current == null)
        {
            // With no current tier, the bar is shown full.
            cheevProgressBar.value = 1;
            GM.tooltipPopup.tooltips[cheevIcon.name] = data.groupName + "\n\nAll tiers complete!";
        }
        else
        {
            cheevProgressBar.value = current.percentComplete;
            AchievementData tierData = data.GetCheevTierData(current.tier);
            // A tier with no data gets an empty description line instead of a null.
            string description = tierData == null ? "" : tierData.description;
            GM.tooltipPopup.tooltips[cheevIcon.name] = data.groupName + "\n\n" + description + "\n\n" + DisplayConversions.Percentage(current.percentComplete, 0) + " complete";
        }
    }

    public void SetAsLockedCheev()
    {
        cheevIcon.sprite = lockedIcon;
        cheevIcon.color = Color.black;
        cheevNameText.text = "???";
        cheevTierText.text = "";
        cheevProgressBar.value = 0;
        GM.tooltipPopup.tooltips[cheevIcon.name] = "<smallcaps>Locked</smallcaps>";
    }
}
