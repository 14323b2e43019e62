/*
 * Shows one equipped skill of the selected hero: its icon, level, stance-adjusted cooldown,
 * tooltip and unequip button. AddSkill treats a null skill or id 0 as an empty slot. EmptySlot
 * stores a new Skill instead of leaving skill null. The button handlers pass the stored skill to
 * the skill manager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquippedSkillSlot : MonoBehaviour
{
    public GameManager GM;
    public int slot;
    public Skill skill;
    public Image skillIcon;
    public Image skillLevelBackground;
    public TextMeshProUGUI skillLevel;
    public Transform cooldownMask;
    public TextMeshProUGUI cooldownText;
    public Button skillDetailsButton;
    public Button unequipSkillButton;
    public Sprite emptySlotImage;

    public void AddSkill(Skill skill)
    {
        if (skill == null)
        {
            EmptySlot();
            return;
        }

        if (skill.id == 0)
        {
            EmptySlot();
            return;
        }

        SetSkillData(skill);

        skillLevel.text = skill.level.ToString();

        // The shown cooldown is the base cooldown times the stance's skillCooldown factor, rounded
        // by "n0": 10 with a factor of 0.8 shows 8.
        if (skill.coolDown > 0)
        {
            cooldownMask.gameObject.SetActive(true);
            cooldownText.text = (skill.coolDown * StanceData.GetStanceData(GM.heroMgr.selectedHero.currentBattleStance).skillCooldown).ToString("n0");
        }
        else
        {
            cooldownMask.gameObject.SetActive(false);
        }

        skillDetailsButton.interactable = true;

        // The tooltip is stored under the icon object's name, which is the key the tooltip popup
        // is looked up by here.
        GM.tooltipPopup.tooltips[skillIcon.name] = skill.GenerateTooltip(GM, GM.heroMgr.selectedHero);

        skillLevelBackground.gameObject.SetActive(true);

        ShowUnequipButton();
    }

    public void ClickSkillButton()
    {
        GM.skillMgr.LoadSkillDetails(skill);
    }

    public void EmptySlot()
    {
        skill = new Skill();
        skillIcon.sprite = emptySlotImage;
        skillDetailsButton.interactable = false;

        // Slot 0 gets its own empty-slot message; every other slot uses the generic one.
        if (slot == 0)
        {
            GM.tooltipPopup.tooltips[skillIcon.name] = "This slot will be filled when the current class reaches levels up";
        }
        else
        {
            GM.tooltipPopup.tooltips[skillIcon.name] = "This slot is empty";
        }

        skillLevelBackground.gameObject.SetActive(false);
        cooldownMask.gameObject.SetActive(false);

        HideUnequipButton();
    }

    public void HideUnequipButton()
    {
        // The unequip button is optional; slots without one skip it.
        if (unequipSkillButton != null)
        {
            unequipSkillButton.gameObject.SetActive(false);
        }
    }

    public void SetSkillData(Skill skill)
    {
        this.skill = skill;

        skillIcon.sprite = skill.GetData().icon;
    }

    public void ShowUnequipButton()
    {
        // No unequip button is shown for an empty skill.
        if (skill == null) { return; }
        if (skill.id == 0) { return; }

        if (unequipSkillButton != null)
        {
            unequipSkillButton.gameObject.SetActive(true);
        }
    }

    public void UnequipSkill()
    {
        GM.skillMgr.UnequipSkill(skill);
    }
}
