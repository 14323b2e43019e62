/*
 * Shows completion count and total points for one dungeon, and hides itself when no dungeon is
 * loaded or it has no completions. LoadDungeon must run before UpdateMetric, because it supplies
 * the GameManager that the points calculation reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DiveMetricBox : MonoBehaviour
{
    private GameManager GM;

    private Map dungeon;

    public Image dungeonImage;
    public TMP_Text metricsText;

    public void Awake()
    {
        dungeonImage.name = CustomFunx.GetRandomNumber(7584, 7586).ToString();
    }
    public void LoadDungeon(Map dungeon, GameManager GM)
    {
        this.GM = GM;
        this.dungeon = dungeon;
        dungeonImage.sprite = Resources.Load<Sprite>("Maps/Nodes/dungeon" + dungeon.mapLevel.ToString());

        GM.tooltipPopup.tooltips[dungeonImage.name] = "Dungeon " + dungeon.mapLevel.ToString() + "\n" + dungeon.GetData().mapName;
    }
    public void UpdateMetric()
    {
        if (dungeon == null)
        {
            gameObject.SetActive(false);
            return;
        }

        int completions = Convert.ToInt32(dungeon.metrics.GetMetricValue(MetricType.diveCompletions));
        if (completions > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        // Owning purchase 197 adds one point per completion: 4 completions at 3 points give 12, or
        // 16 with the purchase.
        int bonusPointsPerCompletion = 0;
        if (GM.player.GetPurchase(197).purchased > 0)
        {
            bonusPointsPerCompletion++;
        }

        int totalPoints = completions * (dungeon.GetData().pointsPerCompletion + bonusPointsPerCompletion);
        metricsText.text = completions.ToString() + "\n" + totalPoints.ToString();
    }
}
