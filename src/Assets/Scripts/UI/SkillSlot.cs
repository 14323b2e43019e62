using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class SkillSlot : MonoBehaviour
{

    public Skill skill;         //skill assigned to this skill slot

    public Image skillIcon;             //image component that will display skill icon (if any available)

    public TextMeshProUGUI skillLevel;  //text display of the skill level

    public GameManager GM;

    public AdvancedButton skillButton;  //button component of the skill slot (used to select skill)

    //occurs when user wants to select a skill
    public void ClickSkillButton()
    {
        GM.skillMgr.LoadSkillDetails(skill);
    }

    //adds a skill to a skill slot and populates all fields and the tooltip
    public void AddSkill(Skill skill)
    {
        gameObject.SetActive(true);
        this.skill = skill;
        skillIcon.sprite = skill.GetData().icon;
        skillButton.interactable = true;
        skillLevel.text = skill.level.ToString();

        GM.tooltipPopup.tooltips[name] = skill.GenerateTooltip(GM, GM.heroMgr.selectedHero);     //need to tell skill who is the viewer
    }

    public void ClearSkill()
    {
        gameObject.SetActive(false);
        skill = null;
        skillButton.interactable = false;
    }

    public void QuickEquip()
    {
        GM.skillMgr.selectedSkill = skill;
        GM.skillMgr.EquipSkill();
    }
}
