/*
 * Fills one row of the available-expeditions list for the selected team: type and rarity icons,
 * level, description, and either travel time or distance, chosen by a player setting. A distance
 * beyond the team's maximum is wrapped in a red rich-text tag. The type text turns red when the
 * team cannot afford the expedition. GM is private and only set here, so the button handlers rely
 * on this call having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExpedSlotAvail : MonoBehaviour
{
    private GameManager GM;
    public Expedition expedition;
    public TMP_Text levelText;
    public Image rarity;
    public Image distanceTypeImage;
    public TMP_Text distanceTimeText;
    public Image typeImage;
    public TMP_Text typeText;


    public void LoadAvailableExpedition(Expedition exToLoad, GameManager GM, ExpeditionTeam selectedTeam)
    {
        gameObject.SetActive(true);
        expedition = exToLoad;
        this.GM = GM;

        typeImage.sprite = Resources.Load<Sprite>("Icons/Expedition/" + expedition.expedType);
        rarity.sprite = CustomFunx.GetRaritySprite(expedition.expedRarity);

        levelText.text = expedition.level.ToString();

        typeText.text = exToLoad.GetTypeDesc();
        // The distance is computed even when time is displayed, because the range check below
        // needs it.
        double expedDist = expedition.DetermineActualDistance(selectedTeam, false, GM);

        if (GM.player.expeditions.showTimeSetting == true)
        {
            distanceTimeText.text = DisplayConversions.FormatTime_D_H_M_S(expedition.CalcTimeRemaining(GM,
                GM.expeditionMgr.selectedTeam, false));

            distanceTypeImage.sprite = Resources.Load<Sprite>("Icons/UI/Timer");
        }
        else
        {
            distanceTimeText.text = expedDist.ToString("n1");
            distanceTypeImage.sprite = Resources.Load<Sprite>("Icons/Expedition/distance");
        }

        if (expedDist > selectedTeam.GetMaxDistance(GM))
        {
            // The red comes from a color tag in the text, so the label's own color is not changed
            // in this branch.
            distanceTimeText.text = "<color=red>" + distanceTimeText.text + "</color>";
        }
        else
        {
            distanceTimeText.color = Color.white;
        }

        if (selectedTeam.CanAffordExped(GM, expedition) == true)
        {
            typeText.color = Color.white;
        }
        else
        {
            typeText.color = Color.red;
        }
    }

    public void ShowExpeditionDetails()
    {
        GM.expeditionMgr.ShowExpeditionDetails(expedition);
    }

    public void UndertakeExpedition()
    {
        GM.expeditionMgr.StartExpedition(expedition);
    }
}
