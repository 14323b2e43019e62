/*
 * Shows one activity's icon, name, level and experience bar, and sets it as the selected hero's
 * activity when SelectActivity is called. LoadActivity stores the GameManager that SelectActivity
 * and the tooltip use, so it must run first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActivityBox : MonoBehaviour
{
    public Activity activity;
    public Image activityImage;
    public Image border;
    public TMP_Text activityNameText;
    public TMP_Text activityLevelText;
    public Slider activityXpBar;
    GameManager GM;

    public void LoadActivity(Activity activity, GameManager GM)
    {
        this.GM = GM;
        this.activity = activity;
        // The sprite is looked up by the enum name under Icons/Activities, and Resources.Load
        // gives null when no such asset exists.
        activityImage.sprite = Resources.Load<Sprite>("Icons/Activities/" + activity.activity.ToString());
        activityNameText.text = DisplayConversions.ActivityName(activity.activity);
        // "n0" adds group separators and drops decimals, so 1234 shows as "1,234" under an English
        // culture.
        activityLevelText.text = activity.level.ToString("n0");
        CustomFunx.SetExpBar(activityXpBar, activity.expLast, activity.expNext, activity.exp);
        GM.tooltipPopup.tooltips[activityImage.name] = DisplayConversions.ActivityName(activity.activity) + " level " + activity.level.ToString("n0");
    }

    public void SelectActivity()
    {
        GM.heroMgr.SetHeroActivity(GM.heroMgr.selectedHero, activity.activity);
    }

    public void ShowAsCurrentActivity()
    {
        border.color = Color.green;
    }

    public void SetAsNotCurrentActivity()
    {
        border.color = Color.white;
    }
}
