/*
 * Shows one expedition type's success and failure counts and a tooltip describing it. LoadMetrics
 * fetches the player's metrics for the type, then calls UpdateMetric. Locked types are blacked out
 * and get an unavailable tooltip. A temporary Expedition with only its type set supplies the
 * description and reward text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExpedTypeBox : MonoBehaviour
{
    public GameManager GM;
    public ExpedType type;
    public ExpedMetrics expedMetrics;
    public Image expedImage;
    public TMP_Text successTimeText;
    public TMP_Text failTimesText;

    public void Awake()
    {
        // A random numeric name makes the image a key in the tooltip dictionary.
        expedImage.name = CustomFunx.GetRandomNumber(147, 148).ToString();
    }

    public void LoadMetrics()
    {
        expedMetrics = GM.player.expeditions.GetExpedMetrics(type);
        UpdateMetric();
    }

    public void UpdateMetric()
    {
        if (GM.expeditionMgr.IsTypeUnlocked(type) == true)
        {
            expedImage.color = Color.white;
            // Each call adds this type's counts to the manager's running totals, so calling it
            // twice for one type counts that type twice.
            GM.expeditionMgr.successCount += expedMetrics.success;
            GM.expeditionMgr.failCount += expedMetrics.fail;

            successTimeText.text = expedMetrics.success.ToString();
            failTimesText.text = expedMetrics.fail.ToString();

            Expedition tempExped = new Expedition();
            tempExped.expedType = type;

            string text = tempExped.GetTypeDesc() + "\n\nReward: " + tempExped.GetRewardsDesc();

            // Only artifact, tomb and troll tower types add discovery progress to the tooltip, as
            // in "3 of 10 artifacts discovered".
            switch (type)
            {
                case ExpedType.artifact:
                    text += "\n\n" + GM.player.expeditions.artifactsUnlocked + " of " + GM.player.expeditions.maxArtifactsUnlocked + " artifacts discovered";
                    break;
                case ExpedType.tomb:
                    text += "\n\n" + GM.player.expeditions.booksUnlocked + " of " + GM.player.expeditions.maxBooksUnlocked + " books discovered";
                    break;
                case ExpedType.trollTower:
                    text += "\n\n" + GM.player.expeditions.trollsFound + " of " + GM.player.expeditions.maxTrollsFound + " trolls discovered";
                    break;
            }

            GM.tooltipPopup.tooltips[expedImage.name] = text;
        }
        else
        {
            expedImage.color = Color.black;
            GM.tooltipPopup.tooltips[expedImage.name] = "Currently unavailable";
            successTimeText.text = "";
            failTimesText.text = "";
        }
    }
}
