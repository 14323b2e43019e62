/*
 * Drives one gem-charger slot in the artifact screen, binding an ArtifactCharger through
 * LoadCharger and mirroring its state in icons, fill bars, a beam and a tooltip. Player actions
 * (load, eject, toggle, discharge) change the charger and then call back into GM.artifactMgr so
 * shelves, panels and other chargers stay consistent. UpdateCharge is the common refresh point,
 * and it ends by rebuilding the tooltip. Every method except DischargeCharge dereferences charger,
 * so LoadCharger must run after Awake before any of them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactChargerSlot : MonoBehaviour
{
    public GameManager GM;
    public ArtifactCharger charger;
    public ArtifactColor chargerColor;
    public Image slotImage;
    public Image glowImage;
    public Image beamLine;
    public Image icon;
    public Image chargeFillImage;
    public Slider artifactChargeBar;
    public TMP_Text slotLevelText;
    public TMP_Text artLevelText;
    public Transform fullText;
    public Transform fullImage;
    public Button removeArtifactButton;
    public Image tooltipImage;
    public Wiggle wiggle;

    public void Awake()
    {
        // The generated name is used as the key into GM.tooltipPopup.tooltips in SetTooltip.
        tooltipImage.name = CustomFunx.GetRandomNumber(113,114).ToString();
        // Starts unbound; DischargeCharge returns early on null, while the other methods assume
        // LoadCharger has already assigned a charger.
        charger = null;
    }

    public void DischargeCharge()
    {
        if (charger == null) return;
        if (charger.artifact == null) return;

        //Discharge charge with a penalty, reduced by the discharge efficiency bonus
        float amtDischarged = charger.storedCharge * (1 - (0.5f/(float)(GM.artifactMgr.dischargeEffBonus)));

        // GainCharge reports whether the artifact can now level; the extra sentence is added only
        // for artifacts with a finite maxLevel.
        bool isReadyToLevel = charger.artifact.GainCharge(amtDischarged, GM);

        string str = "You discharged " + (charger.storedCharge / 3600).ToString("n0") + " of stored charge into the charging artifact!";
        if (isReadyToLevel && charger.artifact.GetData().maxLevel > 0)
        {
            str += "  It is now ready to be upgraded!";
        }
        GM.PopUpBox("Gem Storage Discharged", str, 1, Feature.artifacts, "Icons/UI/exclamation");
        // Storage is cleared only after the message is built, because the message reads the stored
        // amount.
        charger.storedCharge = 0;

        UpdateCharge();
    }

    public void EjectArtifact()
    {
        charger.RemoveArtifact();

        // Refreshes the details panel so it reflects that the selected artifact is no longer in
        // this charger.
        if (GM.artifactMgr.selectedArtifact != null && GM.artifactMgr.selectedArtifact.id > 0)
            GM.artifactMgr.ShowDetailsPanel(GM.artifactMgr.selectedArtifact);

        SetArtifactImage();
        GM.artifactMgr.UpdateArtifactShelf();
        SetTooltip();
    }

    public void LoadArtifact()
    {
        // An artifact may sit in only one charger, so it is pulled out of any charger that already
        // holds it before being placed here.
        ArtifactCharger ch = GM.player.artifactory.IsInCharger(GM.artifactMgr.selectedArtifact.id);
        if (ch != null)
        {
            ch.RemoveArtifact();
        }

        charger.artifact = GM.artifactMgr.selectedArtifact;
        artLevelText.text = charger.artifact.level.ToString();

        charger.artifactId = GM.artifactMgr.selectedArtifact.id;
        SetArtifactImage();

        // Every charger is refreshed, not just this one, because the artifact may have just left
        // another slot.
        GM.artifactMgr.UpdateAllChargers();
        UpdateCharge();
    }

    public void LoadCharger(ArtifactCharger charger)
    {
        this.charger = charger;
        slotLevelText.text = charger.level.ToString();
        if (charger.artifact != null)
        {
            // The artifact level text is set only when an artifact is loaded; otherwise it keeps
            // its previous value.
            artLevelText.text = charger.artifact.level.ToString();
        }
        SetWiggle();
        SetArtifactImage();
        UpdateCharge();
    }


    public void SelectChargingSlot()
    {
        GM.artifactMgr.ShowChargerDetails(this);
    }

    public void SetArtifactImage()
    {
        // An artifactId of 0 marks an empty charger, so the icon and the eject button are hidden.
        if (charger.artifactId == 0)
        {
            icon.gameObject.SetActive(false);
            removeArtifactButton.gameObject.SetActive(false);
            return;
        }

        icon.gameObject.SetActive(true);
        icon.sprite = charger.artifact.GetData().icon;
        removeArtifactButton.gameObject.SetActive(true);
    }

    public void SetBeamColor(float alpha)
    {
        // Only the alpha is replaced, so the beam keeps its colour.
        Color col = beamLine.color;
        col.a = alpha;
        beamLine.color = col;
    }

    public void SetTooltip()
    {
        string str = "<smallcaps>" + chargerColor.ToString() + " charger - " + "Level " + charger.level.ToString() + "</smallcaps>" + "\n\n";
        
        //Display charge storage amount
        if (charger.storedCharge <= 0)
        {
            str += "No change stored" + "\n\n";
        }
        else
        {
            // Stored charge is shown divided by 3600, so 7200 displays as "2.00" and 18 (0.005)
            // falls into the "<0.01" case.
            float charge = charger.storedCharge / 3600;
            if (charge < 0.01)
            {
                str += "<0.01 charge stored" + "\n\n";
            }
            else
            {
                str += charge.ToString("n2") + " charge stored" + "\n\n";
            }
        }

        //Display various charge status
        if (charger.enabled == true && charger.artifactId > 0)
        {
            str += "Currently enabled and charging " + charger.artifact.GetData().name;
        }
        else if (charger.enabled == true)
        {
            // Only an enabled charger with no artifact fills its own storage; a ratio of 1 or more
            // means it is full.
            if (charger.storedCharge / charger.GetMaxStorage(GM) >= 1)
            {
                str += "Currently enabled but charge is FULL - level up this gem!";
            }
            else
            {
                str += "Currently enabled and storing charge";
            }
        }
        else if (charger.enabled == false && charger.artifactId > 0)
        {
            str += "Currently disabled and NOT providing charge to " + charger.artifact.GetData().name;
        }
        else
        {
            str += "Currently disabled";
        }

        GM.tooltipPopup.tooltips[tooltipImage.name] = str;
    }

    public void SetWiggle()
    {
        if (charger.enabled)
        {
            // Enabled gems animate with a fully opaque beam; disabled ones stop and dim the beam
            // to 0.31 alpha.
            wiggle.StartWiggling(999f);
            SetBeamColor(1f);
            return;
        }

        wiggle.StopWiggling();
        SetBeamColor(0.31f);
    }

    public void ToggleSlot()
    {
        charger.enabled = !charger.enabled;

        // Flipping enabled changes total charging, so the manager recomputes the charge multiple
        // before the visuals update.
        GM.artifactMgr.UpdateCurrentChargeMultiple();

        SetWiggle();

        //Complete Hint!
        Hint hint = GM.player.GetHint(5150);
        // The hint box appears only the first time any slot is toggled, and CompleteHint stops it
        // repeating.
        if (!hint.completed)
        {
            GM.GenHintBox(ArrowDir.right, 64, 141, "Great!  This charge indicator will fill if no artifact is in the gem while it is enabled.  You can discharge it into an artifact or level up the gem when it is full", "Look\nHere", 168);
            hint.CompleteHint();
        }

        SetTooltip();
    }


    public void UpdateCharge()
    {
        if (charger.artifactId > 0)
        {
            // Example: charge 50 with chargeForLevel 200 gives a bar value of 0.25; at 1 or more
            // the "full" text appears.
            artifactChargeBar.value = (float)(charger.artifact.charge / charger.artifact.chargeForLevel);
            artLevelText.text = charger.artifact.level.ToString();

            if (artifactChargeBar.value >= 1)
            {
                fullText.gameObject.SetActive(true);
            }
            else
            {
                fullText.gameObject.SetActive(false);
            }
        }

        // Storage fill is updated whether or not an artifact is loaded; with no artifact the
        // artifact bar and its text keep their previous state.
        float storageAndMaxRatio = charger.storedCharge / charger.GetMaxStorage(GM);
        

        chargeFillImage.fillAmount = storageAndMaxRatio;

        if (storageAndMaxRatio >= 1)
        {
            fullImage.gameObject.SetActive(true);
        }
        else
            fullImage.gameObject.SetActive(false);



        SetTooltip();
    }

}
