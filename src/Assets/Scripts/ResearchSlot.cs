/*
 * Drives a research card in one of two modes chosen by slotType. A team slot shows a research
 * team's current project, progress, time left, workers and slurry pool. Other slots show one
 * research entry with its descriptions and an estimated duration for the research manager's
 * selected team. Team-mode methods mostly read researchTeam without null checks, so
 * LoadResearchTeam must come before SetUpOnStart and the update calls. Tooltips are stored in
 * GM.tooltipPopup.tooltips under the game object names assigned in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResearchSlot : MonoBehaviour
{

    public GameManager GM;
    private ResearchTeam researchTeam;
    public GameObject researchSlot;
    public TextMeshProUGUI levelText;
    public Image researchImage;
    public Transform availPointsAlert;
    public Slider progressBar;

    // team stuff
    public ResearchSlotType slotType;
    public TextMeshProUGUI teamNameText;
    public TextMeshProUGUI teamLevelText;
    public TMP_Text researchNameText;
    public Transform noFundingLabel;
    public Transform currentResearchBox;
    public Slider resPoolSlider;
    public TMP_Text resPoolText;
    public TextMeshProUGUI workerAmount;
    public Wiggle wiggle;
    public TextMeshProUGUI timeLeft;
    public bool hasAvailableUpgradePoints;

    // selection stuff
    public Research research;
    public TextMeshProUGUI descText;
    public TMP_Text longDescText;
    public Image tipImage;

    public void Awake()
    {
        // A slot that never receives a team keeps null here, and SetUpOnStart then hides it.
        researchTeam = null;
    }

    public void Start()
    {
        if(tipImage != null)
        {
            // These names become tooltip dictionary keys, so entries written before this renaming
            // sit under the old names.
            tipImage.gameObject.name = Random.Range(2f, 3f).ToString();
        }
        if(slotType == ResearchSlotType.available)
        {
            researchImage.gameObject.name = Random.Range(5f, 6f).ToString();
        }
    }

    public void AlertUpgradeAvailable()
    {
        availPointsAlert.gameObject.SetActive(true);
        hasAvailableUpgradePoints = true;
    }

    public void AlertCancel()
    {
        availPointsAlert.gameObject.SetActive(false);
        hasAvailableUpgradePoints = false;
    }

    public void ClearResearch()
    {
        // noFundingLabel is hidden only when a team exists; the research box is hidden in either
        // case.
        if(researchTeam != null)
        {
            researchTeam.ClearResearch();
            noFundingLabel.gameObject.SetActive(false);
        }
        currentResearchBox.gameObject.SetActive(false);
        if(wiggle != null) { wiggle.StopWiggling(); }
    }

    public ResearchTeam GetTeam()
    {
        return researchTeam;
    }

    public void LoadResearch(Research research)
    {
        // Its return value is unused; research.data is read directly afterwards.
        research.GetData();
        researchImage.color = Color.white;
        researchImage.sprite = research.data.icon;

        if (levelText != null)
        {
            levelText.text = research.level.ToString() + "/" + research.data.maxLevel.ToString();
        }
        if(progressBar != null)
        {
            progressBar.gameObject.SetActive(true);
            // Progress is the done fraction of effort. For example, 50 left of 200 required gives
            // 0.75.
            progressBar.value = 1f - ((float)research.effortRequiredLeft / (float)research.effortRequired);
        }
        GM.tooltipPopup.tooltips[researchImage.gameObject.name] = "<size=22>" + research.data.name +
            "</size>\n" + research.data.desc;

        if (slotType == ResearchSlotType.team)
        {
            // A research id of 0 means the team has no project, so the slot is cleared instead.
            if (research.id == 0)
            {
                ClearResearch();
                return;
            }
            currentResearchBox.gameObject.SetActive(true);
            researchTeam.StartResearch(research);
            // A zero rate gets a 0.1 AdvanceResearch step before it is used as the divisor for
            // time left.
            if(researchTeam.effortPerSec == 0f)
            {
                researchTeam.AdvanceResearch(0.1f);
            }
            timeLeft.text = DisplayConversions.FormatTime_D_H_M_S((float)research.effortRequiredLeft / researchTeam.effortPerSec);
        }
        else
        {
            this.research = research;
            researchNameText.text = research.data.name;
            longDescText.text = research.data.desc;
            if(research.data.bonusType == GlobalModTypes.unlock)
            {
                descText.text = research.data.shortDesc;
            }else
            {
                descText.text = CustomFunx.GetGlobalModDescription(research.data.bonusType);
            }

            if(tipImage != null)
            {
                float eff;
                // With no positive live rate, the rate is estimated as efficiency bonus × team
                // upgrade 6 × drain per second. For example, 1.5 × 2 × 10 gives 30 per second, so
                // 300 effort left shows 10 seconds.
                if (GM.researchMgr.selectedTeam.effortPerSec <= 0f)
                {
                    eff = (GM.researchMgr.researchEffBonus *
                    (float)GM.researchMgr.selectedTeam.GetUpgradeValue(6)) *
                    GM.researchMgr.selectedTeam.GetDrainPerSecond();
                }else
                {
                    eff = GM.researchMgr.selectedTeam.effortPerSec;
                }

                GM.tooltipPopup.tooltips[tipImage.gameObject.name] = "Estiamted duration for next level with selected team:\n" +
                    "<size=24><b><smallcaps>" + 
                    DisplayConversions.FormatTime_D_H_M_S((float)research.effortRequiredLeft / eff) +
                    "</smallcaps></b></size>";
            }
        }
    }

    public void LoadResearchTeam(ResearchTeam team)
    {
        researchTeam = team;
        researchTeam.GM = GM;
    }

    public void SetUpOnStart()
    {
        // Only team slots are set up here.
        if(slotType != ResearchSlotType.team) { return; }
        if (researchTeam == null)
        {
            researchSlot.SetActive(false);
        }
        else
        {
            researchSlot.SetActive(true);
            teamNameText.text = "Team " + researchTeam.GetTeamDisplayName();
            teamLevelText.text = researchTeam.level.ToString("n0");
            // With no project, the team's rate is set to its drain rate; otherwise the research is
            // looked up in the lab by id and shown.
            if (researchTeam.researchID == 0)
            {
                ClearResearch();
                researchTeam.effortPerSec = researchTeam.GetDrainPerSecond();
            }else
            {
                researchTeam.LoadResearch(GM.player.researchLab.GetResearch(researchTeam.researchID));
                researchImage.sprite = researchTeam.research.GetData().icon;
                GM.tooltipPopup.tooltips[researchImage.gameObject.name] = "<size=22>" + researchTeam.research.data.name +
                    "</size>\n" + researchTeam.research.data.desc + "\n\nClick here for more info.";
                levelText.text = researchTeam.research.level.ToString() + "/" + researchTeam.research.data.maxLevel.ToString();
            }
            // These read researchTeam, which is non-null in this branch.
            UpdateWorkerAmount();
            UpdateTeamDisplay();
            UpdateResourcePools();
        }
    }

    public void ShowResearchDetailsPanel()
    {
        if(slotType == ResearchSlotType.team)
        {
            if(researchTeam == null) { return; }
            if (researchTeam.research == null) { return; }
            GM.researchMgr.ShowResearchDetailsPanel(researchTeam.research);
        }
        else
        {
            GM.researchMgr.ShowResearchDetailsPanel(research);
        }
    }

    public void ShowTeamDetailsPanel()
    {
        GM.researchMgr.ShowTeamDetailsPanel(researchTeam);
    }

    public void UpdateResourcePools()
    {
        // For example, 250 slurry in a pool capped at 1000 sets the slider to 0.25.
        float cap = researchTeam.GetPoolCap();
        resPoolSlider.value = researchTeam.slurryAmount / cap;
        resPoolText.text = DisplayConversions.Display_KMBT(researchTeam.slurryAmount) + "\n/\n" + DisplayConversions.Display_KMBT(cap);
    }

    public void UpdateTeamDisplay()
    {
        if(slotType == ResearchSlotType.team)
        {
            if (researchTeam.research == null) 
            {
                ClearResearch();
                return;
            }
            // A research at or above its max level is treated like no research, and the box is
            // cleared.
            if(researchTeam.research.level >= researchTeam.research.data.maxLevel)
            {
                ClearResearch();
                return;
            }
            levelText.text = researchTeam.research.level.ToString() + "/" + researchTeam.research.data.maxLevel.ToString();
            researchNameText.text = researchTeam.research.GetData().name;
            // A zero rate shows INFINITY and skips the pool refresh.
            if(researchTeam.effortPerSec == 0f)
            {
                timeLeft.text = "INFINITY";
            }
            else
            {
                timeLeft.text = DisplayConversions.FormatTime_D_H_M_S((float)researchTeam.research.effortRequiredLeft / researchTeam.effortPerSec);
                UpdateResourcePools();
            }
            progressBar.value = 1f - ((float)researchTeam.research.effortRequiredLeft / (float)researchTeam.research.effortRequired);
            // The label is only switched on here; ClearResearch is what hides it.
            if(GM.player.researchLab.funding <= 0d)
            {
                noFundingLabel.gameObject.SetActive(true);
            }
        }
        else
        {
            // Non-team slots use the research stored by LoadResearch.
            progressBar.value = 1f - ((float)research.effortRequiredLeft / (float)research.effortRequired);
            levelText.text = research.level.ToString() + "/" + research.data.maxLevel.ToString();
        }
    }

    public void UpdateWorkerAmount()
    {
        workerAmount.text = researchTeam.assignedWorkers.ToString("n0");
    }
}
