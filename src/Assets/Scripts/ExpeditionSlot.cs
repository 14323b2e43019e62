/*
 * Controls one expedition team's slot. It shows either an idle state with a depart button, or a
 * running expedition with terrain, type, rarity, level, progress bar and time left.
 * LoadExpeditionTeam chooses between the two and treats an expedition of type none as no
 * expedition. Each UpdateExpedition call advances the preparing-text dots, updates the bar and
 * time, and shows the claim button once the distance reaches zero. The clear flag records that the
 * idle view is showing, so ShowIdleSlot does its work once until LoadNewExpedition resets the
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExpeditionSlot : MonoBehaviour
{
    public ExpeditionTeam expedTeam;

    public Slider expedSlider;
    public Image exBGImage;
    public Image typeImage;
    public TMP_Text prepText;
    public TextMeshProUGUI timeLeft;
    public TextMeshProUGUI levelText;
    public Transform workersImage;
    public TextMeshProUGUI workersText;
    public Image rarity;
    public GameObject claimRewardsButton;
    public GameObject undertakeExpedsButton;
    public Transform pointsAlertImage;
    public Transform expedAutomationImage;
    public Wiggle wiggle;

    public GameManager GM;

    /// <summary>
    /// True while the idle view is displayed; it guards ShowIdleSlot against repeating its work.
    /// </summary>
    bool clear;

    public void Awake()
    {
        typeImage.gameObject.name = CustomFunx.GetRandomNumber(10305, 10307).ToString();
    }

    public bool CheckForUnusedPoints()
    {
        // Shows the alert icon when the team has unspent points, and reports whether it does.
        if (expedTeam.DetermineAvailablePoints(GM) > 0)
        {
            pointsAlertImage.gameObject.SetActive(true);
            return true;
        }

        pointsAlertImage.gameObject.SetActive(false);
        return false;
    }

    public void LoadExpeditionTeam(ExpeditionTeam loadedExpedTeam)
    {
        expedTeam = loadedExpedTeam;

        if (expedTeam.expedition != null)
        {
            if (expedTeam.expedition.expedType != ExpedType.none)
            {
                LoadNewExpedition();
            }
            else
            {
                // An expedition of type none is removed from the team so the slot counts as idle.
                expedTeam.expedition = null;
                ShowIdleSlot();
            }
        }
        else
        {
            ShowIdleSlot();
        }

        // Speed and the automation icon are refreshed on both the idle and the running path.
        expedTeam.UpdateSpeed(GM);
        UpdateAutomation();
    }

    public void LoadNewExpedition()
    {
        clear = false;

        undertakeExpedsButton.SetActive(false);
        CustomFunx.ShowObject(expedSlider.gameObject, 0.75f, GM.player.settings.IsEnabled(SettingType.leanTween));

        // Terrain 0 means none has been picked yet. Random.Range with ints excludes the upper
        // bound, so this picks 1 to 7 and stores it on the expedition; later loads reuse it.
        if (expedTeam.expedition.terrainType == 0)
        {
            expedTeam.expedition.terrainType = Random.Range(1, 8);
        }

        exBGImage.sprite = Resources.Load<Sprite>("Icons/Expedition/" + expedTeam.expedition.terrainType);
        typeImage.sprite = Resources.Load<Sprite>("Icons/Expedition/" + expedTeam.expedition.expedType);
        rarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + expedTeam.expedition.expedRarity);

        GM.tooltipPopup.tooltips[rarity.name] = expedTeam.expedition.expedRarity.ToString();
        levelText.text = expedTeam.expedition.level.ToString();
        prepText.text = "Preparing expedition";

        // An expedition that is already finished when loaded shows its claim button straight away.
        if (expedTeam.expedition.distanceRemaining > 0)
        {
            claimRewardsButton.SetActive(false);
        }
        else
        {
            claimRewardsButton.SetActive(true);
        }

        // 999 is passed as the wiggle duration; UpdateExpedition stops the wiggle when the
        // expedition completes.
        StartWiggling(999);

        GM.tooltipPopup.tooltips[typeImage.name] = "<size=32>" + expedTeam.expedition.GetTypeDesc() + "</size>";
    }

    public void ShowAvailableExpedition()
    {
        GM.expeditionMgr.ShowAvailableExpeditions(expedTeam);
    }

    public void ShowTeamDetails()
    {
        GM.expeditionMgr.selectedSlot = this;
        GM.expeditionMgr.ShowExpeditionTeamDetails(expedTeam);
    }

    public void StartWiggling(float duration)
    {
        wiggle.wiggling = true;
        wiggle.durationLeft = duration;
    }

    public void StopWiggling()
    {
        wiggle.wiggling = false;
    }

    public void UpdateExpedition()
    {
        if (expedTeam.assignedWorkers <= 0)
        {
            workersImage.gameObject.SetActive(false);
        }
        else
        {
            workersImage.gameObject.SetActive(true);
            workersText.text = expedTeam.assignedWorkers.ToString("n0");
        }

        if (expedTeam.expedition != null)
        {
            if (expedTeam.expedition.prepTimeLeft > 0)
            {
                // Each call adds one dot, cycling from zero to three dots; any other text starts
                // again with no dots.
                switch (prepText.text)
                {
                    case "Preparing expedition":
                        prepText.text = "Preparing expedition.";
                        break;
                    case "Preparing expedition.":
                        prepText.text = "Preparing expedition..";
                        break;
                    case "Preparing expedition..":
                        prepText.text = "Preparing expedition...";
                        break;
                    default:
                        prepText.text = "Preparing expedition";
                        break;
                }
            }
            else
            {
                prepText.text = "";
            }

            // Completion returns early, so the bar and time text are not recomputed after that.
            if (expedTeam.expedition.distanceRemaining <= 0)
            {
                claimRewardsButton.SetActive(true);
                timeLeft.text = "COMPLETE!";
                StopWiggling();
                return;
            }

            // The text reads as distance then time, such as "12.5 km - " followed by the formatted
            // time remaining.
            timeLeft.text = expedTeam.expedition.distanceRemaining.ToString("n1") + " km - " +
                DisplayConversions.FormatTime_D_H_M_S((float)expedTeam.expedition.CalcTimeRemaining(GM, expedTeam));

            // The bar shows distance covered: 30 left of 120 gives a multiplier of 0.25 and a
            // value of 0.75.
            float multiplier = (float)expedTeam.expedition.distanceRemaining / (float)expedTeam.expedition.distance;

            expedSlider.value = 1 - multiplier;
        }
        else
        {
            prepText.text = "";
        }
    }

    public void RemoveExpedition()
    {
        expedTeam.expedition = null;

        ShowIdleSlot();
    }

    public void ShowIdleSlot()
    {
        // Already idle, so the hide and button changes are skipped.
        if (clear == true) { return; }

        // The bar is hidden with zero duration and no tween, unlike the eased show in
        // LoadNewExpedition.
        CustomFunx.HideObject(expedSlider.gameObject, 0, false);

        claimRewardsButton.SetActive(false);
        undertakeExpedsButton.SetActive(true);
        clear = true;
    }

    public void CompleteExpedition()
    {
        if (expedTeam.expedition == null)
        {
            ShowIdleSlot();
            return;
        }

        // The rewards panel receives the expedition and its result before RemoveExpedition clears
        // it from the team.
        int res = expedTeam.expedition.CompleteExpedition(GM, expedTeam);
        claimRewardsButton.SetActive(false);
        GM.expeditionMgr.ShowExpeditionRewards(expedTeam.expedition, res);
        RemoveExpedition();
    }

    public void ConfirmAbandon()
    {
        // The slot is recorded as the selected one before the confirm panel opens.
        GM.expeditionMgr.selectedSlot = this;
        GM.TabSwitcher(GM.expeditionMgr.confirmPanel, true, false);
    }

    public void UpdateAutomation()
    {
        if (expedTeam.autoClaimDepart == true)
        {
            expedAutomationImage.gameObject.SetActive(true);
        }
        else
        {
            expedAutomationImage.gameObject.SetActive(false);
        }
    }
}
