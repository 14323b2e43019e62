/*
 * Drives one intervention button in the UI. LoadIntervention binds an Intervention, or null for a
 * locked slot, and sets the icon, lock, autocast marker and clickability to match. UpdateStatus
 * refreshes the text to the remaining active time, the remaining cooldown or "Ready".
 * SelectIntervention shows the highlight and hands the slot's id to combat.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InterventionSlot : MonoBehaviour
{
    public GameManager GM;
    public int slot; //the id of the intervention this slot shows
    public Intervention intervention;

    public Image icon;
    public Image selectedImage;
    public Image lockImage;
    public Image autoCastImage;
    public Button button;
    public TMP_Text statusText;

    public void DeselectIntervention()
    {
        selectedImage.gameObject.SetActive(false);
    }

    public void LoadIntervention(Intervention intervention)
    {
        this.intervention = intervention;
        // Any highlight from the previous occupant is cleared whenever a new intervention is
        // loaded.
        DeselectIntervention();

        if (intervention == null)
        {
            icon.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(true);
            autoCastImage.gameObject.SetActive(false);
            button.interactable = false;
            statusText.text = "";
            return;
        }

        icon.gameObject.SetActive(true);
        // The sprite is found by intervention id under the Resources folder.
        icon.sprite = Resources.Load<Sprite>("Icons/Skills/Interventions/" + intervention.id);
        lockImage.gameObject.SetActive(false);
        button.interactable = true;
        UpdateStatus();
    }

    public void SelectIntervention()
    {
        if (intervention == null) return;
        selectedImage.gameObject.SetActive(true);
        // Passes slot, which holds an intervention id, rather than reading intervention.id.
        GM.combat.SelectIntervention(slot);
    }

    public void UpdateStatus()
    {
        if (intervention == null) return;

        autoCastImage.gameObject.SetActive(intervention.autoCast);
        // Active time is shown in preference to cooldown, in the same order the two timers run
        // down.
        if (intervention.activeTimer > 0)
        {
            statusText.text = DisplayConversions.FormatTime_D_H_M_S(intervention.activeTimer, 2);
        }
        else if (intervention.cooldownTimer > 0)
        {
            statusText.text = DisplayConversions.FormatTime_D_H_M_S(intervention.cooldownTimer, 2);
        }
        else
        {
            statusText.text = "Ready";
        }
    }
}
