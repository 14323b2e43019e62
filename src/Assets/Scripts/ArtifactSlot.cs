/*
 * Shows one artifact on the shelf: its icon, level, charge bar, affinity gems, ascension badge,
 * charging marker and tooltip. LoadArtifact is the entry point; it looks up the player's artifact
 * by id and either builds the full display or, if the player lacks it, shows a black,
 * non-clickable silhouette. The Update* methods each refresh one part and can also be called on
 * their own after the artifact changes. A maxLevel of 0 marks an artifact that never maxes out,
 * and several methods branch on it.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactSlot : MonoBehaviour
{
    public GameManager GM;
    public Artifact artifact;
    public Image icon;
    public Slider chargeBar;
    public TMP_Text levelText;
    public Image maxLevelImage;
    public Image infinityImage;
    public Image ascendBG;
    public TMP_Text ascendText;
    public Image currentlyChargingImage;
    public Image currentlyChargingColor;
    public Image tooltipImage;
    public Transform affinityBox;
    public Image[] affinityOrbs;

    public void Awake()
    {
        if (tooltipImage != null)
            tooltipImage.gameObject.name = Random.Range(1f, 2f).ToString();

        if (affinityBox != null)
            affinityOrbs = affinityBox.GetComponentsInChildren<Image>();
    }

    public void LoadArtifact(int id)
    {
        gameObject.SetActive(true);
        this.artifact = GM.player.artifactory.GetArtifact(id);

        if (artifact == null)
        {
            // A vacant slot still draws the artifact's icon from its static data, in black, as a
            // locked silhouette.
            ShowVacantSlot(id);
            //No player artifact data holds this slot.  Don't do anything!
            return;
        }

        //Display
        icon.gameObject.SetActive(true);
        chargeBar.gameObject.SetActive(true);

        icon.sprite = artifact.GetData().icon;
        icon.color = Color.white;

        icon.GetComponent<Button>().interactable = true;

        // UpdateLevel runs before UpdateCharge, and it hides the charge bar for maxed artifacts,
        // so the full value UpdateCharge sets there is not shown.
        UpdateLevel();
        UpdateCharge();
        UpdateChargeStatus();

        UpdateTooltip();

        UpdateAffinity();
        UpdateAscension();

        if (artifact.GetData().maxLevel == 0) //Infinite artifact :)
        {
            infinityImage.gameObject.SetActive(true);
            infinityImage.color = CustomFunx.GetArtifactColor(artifact.GetData().colors[0]);
        }
        else
        {
            infinityImage.gameObject.SetActive(false);
        }
    }

    public void RemoveArtifact()
    {
        // Only the reference is cleared; the displayed visuals are left as they are.
        artifact = null;
    }

    public void ShowDetailsPanel()
    {
        GM.artifactMgr.ShowDetailsPanel(artifact);
    }

    public void ShowVacantSlot(int id)
    {
        chargeBar.gameObject.SetActive(false);
        affinityBox.gameObject.SetActive(false);
        maxLevelImage.gameObject.SetActive(false);
        ascendBG.gameObject.SetActive(false);
        infinityImage.gameObject.SetActive(false);

        icon.gameObject.SetActive(true);
        icon.sprite = new ArtifactData(id).icon;
        icon.color = Color.black;

        tooltipImage.gameObject.SetActive(false);

        // The button is disabled so clicking a silhouette cannot open the details panel with a
        // null artifact.
        icon.GetComponent<Button>().interactable = false;

        //Weird case with big squish animation lol
        currentlyChargingImage.gameObject.SetActive(false);
    }

    public void UpdateAffinity()
    {
        affinityBox.gameObject.SetActive(true);
        int x = 0;
        // One orb is filled per artifact colour in order; the loop after it hides the unused orbs,
        // so a two-colour artifact shows orbs 0 and 1 only.
        foreach (ArtifactColor color in artifact.GetData().colors)
        {
            affinityOrbs[x].gameObject.SetActive(true);
            affinityOrbs[x].sprite = GM.artifactMgr.GetGemImage(color);
            x += 1;
        }

        for (int i = x; i < affinityOrbs.Length; i++)
        {
            affinityOrbs[i].gameObject.SetActive(false);
        }
    }

    public void UpdateAscension()
    {
        if (artifact.ascensions > 0)
        {
            // The ascension badge is hidden while the artifact sits in a charger, since the
            // charging marker is shown in its place.
            if (GM.player.artifactory.IsInCharger(artifact.id) != null)
            {
                ascendBG.gameObject.SetActive(false);
                return;
            }
            ascendBG.gameObject.SetActive(true);
            ascendText.text = artifact.ascensions.ToString();
        }
        else
            ascendBG.gameObject.SetActive(false);
    }

    public void UpdateCharge()
    {
        // A finite artifact at or above its max level shows a full bar, e.g. level 10 of 10 gives
        // 1; artifacts with maxLevel 0 always show charge/chargeForLevel.
        if (this.artifact.level >= this.artifact.GetData().maxLevel && artifact.GetData().maxLevel > 0)
        {
            chargeBar.value = 1;
        }
        else
        {
            chargeBar.value = (float)(this.artifact.charge / this.artifact.chargeForLevel);
        }

    }

    public void UpdateChargeStatus()
    {
        // Ascension is refreshed first so the charging branch below can hide the badge again.
        UpdateAscension();
        ArtifactCharger ch = GM.player.artifactory.IsInCharger(this.artifact.id);
        if (ch == null)
        {
            icon.gameObject.SetActive(true);

            if (artifact.GetData().maxLevel == 0) //Infinite artifact :)
            {
                infinityImage.gameObject.SetActive(true);
                infinityImage.color = CustomFunx.GetArtifactColor(artifact.GetData().colors[0]);
            }
            currentlyChargingImage.gameObject.SetActive(false);
            return;
        }

        // While charging, the icon is swapped for a marker using the gem image of the charger's
        // colour.
        currentlyChargingImage.gameObject.SetActive(true);
        ascendBG.gameObject.SetActive(false);
        infinityImage.gameObject.SetActive(false);

        this.currentlyChargingColor.sprite = GM.artifactMgr.GetGemImage(ch.color);
        icon.gameObject.SetActive(false);
    }

    public void UpdateLevel()
    {
        // Level text and charge bar show unless a finite artifact has reached maxLevel, in which
        // case the max-level image replaces them.
        if (this.artifact.level < artifact.GetData().maxLevel || artifact.GetData().maxLevel == 0)
        {
            maxLevelImage.gameObject.SetActive(false);
            this.levelText.text = this.artifact.level.ToString("n0");
            this.chargeBar.gameObject.SetActive(true);
        }
        else
        {
            maxLevelImage.gameObject.SetActive(true);
            this.chargeBar.gameObject.SetActive(false);
        }
    }

    public void UpdateTooltip()
    {
        tooltipImage.gameObject.SetActive(true);

        StringBuilder str = new StringBuilder();

        // AppendLine after an extra "\n" leaves a blank line between sections.
        str.AppendLine(artifact.GetData().name + " - Level " + artifact.level.ToString() + "\n");
        // Unlock-type artifacts have no numeric bonus, so the bonus line is skipped for them.
        if (artifact.GetData().bonusType != GlobalModTypes.unlock)
        {
            //"+5% income", "+5x magnet range"...
            str.AppendLine(artifact.GenerateBonusDisplayString(GM) + " " + CustomFunx.GetGlobalModDescription(artifact.GetData().bonusType) + "\n");
        }

        str.Append(artifact.GetData().desc);

        GM.tooltipPopup.tooltips[tooltipImage.gameObject.name] = str.ToString();

    }

}
