/*
 * Fills one box from a GameFeature. LoadFeature sets the icon and name and then calls the two
 * update methods, which refresh the level, the XP bar and the alerts; both need feature set first.
 * Tooltips go into the shared tooltip dictionary under this GameObject's name, with "xp" added to
 * the key for the XP bar's tooltip.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//one feature's box on the overview page: level, xp progress and how many alerts are waiting
public class FeatureAlertBox : MonoBehaviour
{
    public GameManager GM;
    public GameFeature feature;
    public Image featureIcon;
    public TMP_Text featureNameText;
    public TMP_Text levelText;
    public Slider xpBar;
    public GameObject alertIcon;
    public TMP_Text alertCountText;

    public void LoadFeature(GameFeature feature)
    {
        this.feature = feature;
        featureIcon.sprite = CustomFunx.GetFeatureIcon(feature.type);
        featureNameText.text = CustomFunx.GetFeatureDisplayName(feature.type);
        UpdateXpBar();
        UpdateAlerts();
    }

    public void UpdateXpBar()
    {
        // A locked feature shows "Locked" and an empty bar, and its XP tooltip is left as it was.
        if (!feature.unlocked)
        {
            levelText.text = "Locked";
            xpBar.value = 0;
            return;
        }
        levelText.text = "Lvl " + feature.level.ToString();
        xpBar.value = feature.GetXpPercentage();
        GM.tooltipPopup.tooltips[gameObject.name + "xp"] = feature.GetXpString();
    }

    public void UpdateAlerts()
    {
        // The icon appears only for unlocked features that have alerts, but the count text is set
        // either way.
        alertIcon.SetActive(feature.unlocked && feature.alerts.Count > 0);
        alertCountText.text = feature.alerts.Count.ToString();

        StringBuilder alertList = new StringBuilder();
        foreach (Alert alert in feature.alerts)
        {
            // One alert per line in the tooltip; no alerts leaves an empty tooltip.
            alertList.AppendLine(alert.alertText);
        }
        GM.tooltipPopup.tooltips[gameObject.name] = alertList.ToString();
    }
}
