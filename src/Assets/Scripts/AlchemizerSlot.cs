/*
 * Drives one alchemy vat's UI slot: contents and target icons and amounts, a status label, time
 * left, and a pulsing glow. LoadVat binds a vat and then UpdateVat advances its conversion by a
 * duration, refreshes the display and reports its state. SelectVat claims finished output, or
 * opens resource selection for an idle vat. ColorPulse, called repeatedly, steps the glow's alpha
 * between 0.1 and 1 while the vat is busy or holds a result. A vat counts as complete when it is
 * not converting and its target amount is above zero, and as empty otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AlchemizerSlot : MonoBehaviour
{
    public GameManager GM;
    public AlchemyVat alchemyVat;

    public Image contentsImage;
    public Image targetImage;
    public TMP_Text contentsText;
    public TMP_Text targetText;
    public TMP_Text statusText;
    public TMP_Text timeLeftText;
    public Image glow;

    /// <summary>
    /// Direction of the pulse: true lowers alpha and false raises it.
    /// </summary>
    public bool fading = true;
    /// <summary>
    /// Alpha change per ColorPulse call; at 0.06, falling from 1 to 0.1 takes about 15 calls.
    /// </summary>
    public float changeRate = 0.06f;

    public void ColorPulse()
    {
        if (alchemyVat == null)
        {
            return;
        }

        Color tempColor = glow.color;

        //only a vat that is working or waiting to be emptied pulses
        if (!alchemyVat.converting && alchemyVat.targetResource == null)
        {
            // The glow is hidden, but the fading direction is kept for the next pulse.
            tempColor.a = 0;
            glow.color = tempColor;
            return;
        }

        if (fading)
        {
            // Clamps at 0.1 rather than 0 so the glow never fully disappears while active, then
            // turns the pulse upward.
            if (tempColor.a - changeRate < 0.1f)
            {
                tempColor.a = 0.1f;
                fading = false;
            }
            else
            {
                tempColor.a -= changeRate;
            }
        }
        else
        {
            if (tempColor.a + changeRate > 1f)
            {
                tempColor.a = 1f;
                fading = true;
            }
            else
            {
                tempColor.a += changeRate;
            }
        }

        glow.color = tempColor;
    }

    public void LoadVat(AlchemyVat vat)
    {
        alchemyVat = vat;

        //conversion data is not saved, so rebuild it for a vat that was working when the game was saved
        if (alchemyVat.converting && alchemyVat.conversionData == null)
        {
            alchemyVat.GenerateConversionData(GM);
        }

        UpdateDisplay();
    }

    public void SelectVat()
    {
        if (alchemyVat == null)
        {
            return;
        }

        // Finished output is claimed before anything else, then marketplace notifications are
        // checked again since resource amounts have changed.
        if (!alchemyVat.converting && alchemyVat.targetResource != null && alchemyVat.targetResource.amount > 0)
        {
            alchemyVat.ClaimResources(GM, true);
            UpdateDisplay();
            GM.marketplaceMgr.CheckNotifications();
            return;
        }

        // Clicking a vat that is converting does nothing.
        if (!alchemyVat.converting)
        {
            GM.alchemyMgr.selectedVat = alchemyVat;
            GM.alchemyMgr.ShowSelectResourcesPanel();
        }
    }

    public void UpdateDisplay()
    {
        if (alchemyVat.contents != null && alchemyVat.contents.amount > 0)
        {
            contentsImage.gameObject.SetActive(true);
            contentsImage.sprite = CustomFunx.GetResourceSprite(alchemyVat.contents.type);
        }
        else
        {
            contentsImage.gameObject.SetActive(false);
        }

        // The target icon stays visible even when its amount is zero, while the status then reads
        // Empty.
        if (alchemyVat.targetResource != null)
        {
            targetImage.gameObject.SetActive(true);
            targetImage.sprite = CustomFunx.GetResourceSprite(alchemyVat.targetResource.type);
        }
        else
        {
            targetImage.gameObject.SetActive(false);
        }

        contentsText.text = alchemyVat.GetResourceAmountString(false);
        targetText.text = alchemyVat.GetResourceAmountString(true);

        if (alchemyVat.converting)
        {
            statusText.text = "Converting";
            timeLeftText.text = DisplayConversions.FormatTime_D_H_M_S(alchemyVat.GetExpectedTimeToComplete(GM), 2);
        }
        else if (alchemyVat.targetResource != null && alchemyVat.targetResource.amount > 0)
        {
            statusText.text = "Complete";
            timeLeftText.text = "";
        }
        else
        {
            statusText.text = "Empty";
            timeLeftText.text = "";
        }
    }

    //returns 0 when the vat is idle, 1 while it converts and 2 when it holds finished resources
    public int UpdateVat(float duration)
    {
        if (alchemyVat.converting)
        {
            // Rebuilds missing conversion data before Convert needs it, as LoadVat does.
            if (alchemyVat.conversionData == null)
            {
                alchemyVat.GenerateConversionData(GM);
            }
            alchemyVat.Convert(duration, GM);
        }

        UpdateDisplay();

        // State is read after Convert, so if Convert clears the converting flag, a vat that
        // finishes during this duration returns 2 in the same call.
        if (alchemyVat.converting)
        {
            return 1;
        }
        if (alchemyVat.targetResource != null && alchemyVat.targetResource.amount > 0)
        {
            return 2;
        }
        return 0;
    }
}
