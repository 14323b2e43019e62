/*
 * Drives a hero's skill screen. It lists the selected hero's skills in two paged grids, one for
 * skills above tier 1 that can be equipped and one for tier 1 default skills, and shows the
 * equipped skills in a fixed row of slots. A click fills a details panel and stores the skill in
 * selectedSkill, which EquipSkill later reads. After any equip or unequip, UpdateEquippedSkills,
 * UpdateSkillsPanel and UpdateEquipability are rerun so all views agree. A separate panel saves
 * the equipped set to numbered loadout slots on the hero and restores it. Every method reads the
 * hero from GM.heroMgr.selectedHero and uses the slot arrays gathered in Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads all hero, player and tooltip state through GM, so GM must be assigned before Start or any
/// public method runs.
/// </summary>
public class SkillManager : MonoBehaviour
{
    /// <summary>
    /// Shared game manager; through it the class reaches the selected hero, player upgrades,
    /// settings and the tooltip dictionary.
    /// </summary>
    public GameManager GM;

    /// <summary>
    /// selectedSkillPanel is the details panel that LoadSkillDetails shows and CloseSkillDetails
    /// hides.
    /// </summary>
    [Header("Skill Panels and Containers")]
    public GameObject selectedSkillPanel;
    public GameObject loadoutPanel;

    public Transform AvailableSkillSlotsBox;     //the grid area where available skill slots are placed
    public Transform UnequippableSkillSlotsBox;     //the grid area where unequippable skill slots are placed
    public Transform EquippedSkillSlotsBox;     //the hortizontal group where your equipped skills are placed

    //skill that was clicked on to load on the skill details panel
    public Skill selectedSkill;

    /// <summary>
    /// Filled in Start from the children of AvailableSkillSlotsBox; its length is the page size for
    /// equippable skills.
    /// </summary>
    public SkillSlot[] skillSlots;
    /// <summary>
    /// Filled in Start from the children of UnequippableSkillSlotsBox; its length is the page size
    /// for tier 1 skills.
    /// </summary>
    public SkillSlot[] unequippableSkillSlots;

    /// <summary>
    /// Filled in Start in child order; UpdateEquippedSkills indexes it from 0, so it needs at least
    /// maxEquippedSkills entries.
    /// </summary>
    public EquippedSkillSlot[] equippedSkillSlots;

    [Header("Page Stuff")]
    public Transform equippablePageBox;
    public TMP_Text equippablePageText;
    public Transform unequippablePageBox;
    public TMP_Text unequippablePageText;
    private int currentEquippablePage; // 0 for page 1
    /// <summary>
    /// Highest valid zero-based page index for equippable skills, recomputed by
    /// DeterminePageCounts; 0 means a single page.
    /// </summary>
    private int maxEquippablePage;
    private int currentUnequippablePage; // 0 for page 1
    /// <summary>
    /// Same as maxEquippablePage but for tier 1 skills.
    /// </summary>
    private int maxUnequippablePage;


    [Header("Skill Details Panel Stuff")]
    public Image skillDetailsClassIcon;
    public Image skillDetailsSkillIcon;
    public TextMeshProUGUI skillDetailsLevelText;
    public TextMeshProUGUI skillDetailsNameText;
    public TextMeshProUGUI skillDetailsDescText;
    public TextMeshProUGUI skillDetailsTypeText;
    public Image effectStatImage;
    public Image elementalEffectImage;
    public TextMeshProUGUI skillDetailsPowerText;
    public TextMeshProUGUI skillDetailsCooldownText;
    public TextMeshProUGUI skillDetailsDelayText;
    public TextMeshProUGUI skillDetailsRecoveryText;
    public TMP_Text skillDetailsSplashText;
    public Transform damageTypeBox;
    public Image damageType;
    public TMP_Text damageTypeText;
    public Transform skillDetailsReplication;
    public TMP_Text skillDetailsReplicationText;
    public TextMeshProUGUI skillDetailsClassLabel1;
    public TextMeshProUGUI skillDetailsClassLabel2;
    public TextMeshProUGUI skillAlignmentText;
    public Slider skillDetailsExpBar;
    public Button equipSkillButton;
    public TMP_Text equipSkillBtnLabel;
    /// <summary>
    /// One box per entry in the shown skill's skillEffects, used in order; LoadSkillDetails
    /// deactivates the boxes it does not use.
    /// </summary>
    [SerializeField]
    private Transform[] skillEffectBox;
    public Transform defaultSkillNote;      // note indicating this is a default skill and can not be equipped
    public Transform equippedSkillNote;     // note indiciating this skill is aleady equipped

    [Header("Loadout Stuff")]
    public SkillLoudoutMode loadoutMode;
    /// <summary>
    /// One-based loadout slot number that matches the position of a button in loadoutSlotButtons;
    /// SlotButtonPressed sets it.
    /// </summary>
    public int selectedLoadout;
    public TextMeshProUGUI instructionText;

    // ---- These are the loadout panel stuff
    public Button[] loadoutSlotButtons;
    public Transform skillLoadoutBox;
    /// <summary>
    /// SlotButtonPressed reads the first five entries, each of which needs a child Image with a
    /// distinct name, since that name is the tooltip key.
    /// </summary>
    public GameObject[] skillLoadoutEntry;

    public Button saveLoadoutButton;
    public Button loadLoadoutButton;
    /// <summary>
    /// Holds the loadout last read by ReplaceSkillsWithLoadout.
    /// </summary>
    public SkillLoadout cachedLoadout;
    /// <summary>
    /// Sprite shown for a loadout entry whose skill ID is 0 or less.
    /// </summary>
    public Sprite emptySlotImage;


    /// <summary>
    /// Computed in SetupOnStartup; it caps EquipSkill and sets how many equipped slots are shown
    /// and when the equip button is disabled.
    /// </summary>
    public int maxEquippedSkills;       // the max number of skills this hero can have equipped
    /// <summary>
    /// Computed in CalculateNumLoadoutSlots; ShowLoadoutPanel shows that many slot buttons.
    /// </summary>
    public int numLoadoutSlots;     // the number of loadout slots available

    /// <summary>
    /// Collects the slot arrays first, because CloseSkillDetails loops over equippedSkillSlots and
    /// would find it unset otherwise; then both panels start hidden.
    /// </summary>
    void Start()
    {
        skillSlots = AvailableSkillSlotsBox.GetComponentsInChildren<SkillSlot>();
        unequippableSkillSlots = UnequippableSkillSlotsBox.GetComponentsInChildren<SkillSlot>();
        equippedSkillSlots = EquippedSkillSlotsBox.GetComponentsInChildren<EquippedSkillSlot>();

        CloseSkillDetails();
        HideLoadoutPanel();  
    }

    /// <summary>
    /// Sums the equip cap from several upgrade sources. For example, quest upgrade level 1,
    /// purchase count 1, research 103 at level 2 and building 65 at level 3 give 2+1+1+2+1 = 7.
    /// </summary>
    public void SetupOnStartup()
    {
        // The research and building lookups below can return null, so each is checked before its
        // level is read.
        maxEquippedSkills = 2 + GM.player.quester.GetQuestUpgrade(50).level + GM.player.GetPurchase(105).purchased;
        if (GM.player.researchLab.GetResearch(103) != null)
            maxEquippedSkills += GM.player.researchLab.GetResearch(103).level;
        if (GM.player.fortress.GetBuilding(65) != null)
        {
            // The building adds a flat 1 at any level above 0, not one per level.
            if (GM.player.fortress.GetBuilding(65).level > 0)
                maxEquippedSkills += 1;
            // Loadout slots are recalculated here only when building 65 is found; otherwise
            // numLoadoutSlots keeps its earlier value.
            CalculateNumLoadoutSlots();
        }
    }

    // to be called whenever the menu scene heroes tab is activated (selected)
    public void ActivateTab()
    {
        UpdateEquippedSkills();
    }

    //function can be used to recalculate how many loadout slots the player has available based on purchases and research completed
    public void CalculateNumLoadoutSlots()
    {
        // Two base slots plus the research bonus rounded to the nearest whole number by
        // Convert.ToInt32, plus the purchase count. For example, a bonus of 1.0 and 1 purchase
        // give 4 slots.
        numLoadoutSlots = 2 + Convert.ToInt32(GM.player.researchLab.GetResearchBonus(26, GM)) + GM.player.GetPurchase(110).purchased;
    }

    /// <summary>
    /// Pages run from 0 to maxEquippablePage inclusive. With max 2, going down from 0 wraps to 2
    /// and going up from 2 wraps to 0. Any direction of 0 or more counts as up.
    /// </summary>
    public void ChangeEquippablePage(int direction)
    {
        // direction should be -1 or 1 according to change - however if the page goes out of bounds it should loop back around to the other side

        if (direction < 0) // go down a page
        {
            if (currentEquippablePage == 0)
                currentEquippablePage = maxEquippablePage;
            else
                currentEquippablePage--;
        }
        else  // go up a page
        {
            if (currentEquippablePage == maxEquippablePage)
                currentEquippablePage = 0;
            else
                currentEquippablePage++;
        }
        // Redrawing also clamps the page against freshly counted pages, so a stale index after
        // skills change is pulled back into range.
        UpdateSkillsPanel();
    }

    /// <summary>
    /// Same wrap-around as ChangeEquippablePage, applied to the tier 1 grid.
    /// </summary>
    public void ChangeUnEquippablePage(int direction)
    {
        // direction should be -1 or 1 according to change - however if the page goes out of bounds it should loop back around to the other side

        if (direction < 0) // go down a page
        {
            if (currentUnequippablePage == 0)
                currentUnequippablePage = maxUnequippablePage;
            else
                currentUnequippablePage--;
        }
        else  // go up a page
        {
            if (currentUnequippablePage == maxUnequippablePage)
                currentUnequippablePage = 0;
            else
                currentUnequippablePage++;
        }
        UpdateSkillsPanel();
    }

    public void CloseSkillDetails()
    {
        // The last argument chooses animated hiding from the player's leanTween setting; the same
        // pattern is used for every panel show and hide here.
        CustomFunx.HideObject(selectedSkillPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        // re-enable unequip buttons in case one was clicked
        foreach (EquippedSkillSlot slot in equippedSkillSlots)
            slot.ShowUnequipButton();
    }

    /// <summary>
    /// Acts on selectedSkill, so LoadSkillDetails must have run first; the hero receives the cap
    /// and decides whether the equip goes through.
    /// </summary>
    public void EquipSkill()
    {
        GM.heroMgr.selectedHero.EquipSkill(selectedSkill.id, maxEquippedSkills);
        // Refreshes both the equipped row and the grids, because equipping moves the skill between
        // the hero's lists, then closes the details panel.
        UpdateEquippedSkills();
        UpdateSkillsPanel();
        CloseSkillDetails();
    }

    /// <summary>
    /// Besides hiding the panels, it hides the save and load buttons and resets every slot button
    /// to white, so no slot looks selected next time.
    /// </summary>
    public void HideLoadoutPanel()
    {
        CustomFunx.HideObject(loadoutPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        CustomFunx.HideObject(skillLoadoutBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        CustomFunx.HideObject(saveLoadoutButton.gameObject, 0f, false);
        CustomFunx.HideObject(loadLoadoutButton.gameObject, 0f, false);
        foreach (Button button in loadoutSlotButtons)
            CustomFunx.SetButtonColor(button, Color.white);
    }

    // each time the hero panels get shown(opened), this should also be called and this will ensure the skill details for the DEfault skill are loaded
    public void LoadDefaultSkillDetails()
    {
        // Loads the details of the hero's first equipped skill, so the hero needs at least one
        // equipped skill. ReplaceSkillsWithLoadout also keeps index 0 as the permanent first
        // skill.
        LoadSkillDetails(GM.heroMgr.selectedHero.equippedSkills[0]);
    }

    /// <summary>
    /// Fills every field of the details panel from the skill's data and the selected hero, then
    /// updates the equip button state. selectedSkill is set first because EquipSkill depends on it.
    /// </summary>
    public void LoadSkillDetails(Skill skill)
    {
        selectedSkill = skill;

        CustomFunx.ShowObject(selectedSkillPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        skillDetailsSkillIcon.sprite = selectedSkill.GetData().icon;
        // Class, stat and element icons are loaded from Resources by enum or ID name, so a sprite
        // must exist at each resulting path.
        skillDetailsClassIcon.sprite = Resources.Load<Sprite>("Icons/Classes/" + selectedSkill.GetData().classID.ToString());
        skillDetailsLevelText.text = selectedSkill.level.ToString();
        skillDetailsNameText.text = selectedSkill.GetData().skillName;
        skillDetailsDescText.text = selectedSkill.GetData().description;
        skillDetailsTypeText.text = selectedSkill.GetData().skillType.ToString();

        effectStatImage.sprite = Resources.Load<Sprite>("Icons/Stats/" + selectedSkill.GetData().effectiveStat.ToString());
        // The image GameObjects are renamed to the stat and element names.
        effectStatImage.name = selectedSkill.GetData().effectiveStat.ToString();
        elementalEffectImage.sprite = Resources.Load<Sprite>("Icons/Elements/" + selectedSkill.GetData().element.ToString());
        elementalEffectImage.name = selectedSkill.GetData().element.ToString();
        skillDetailsPowerText.text = DisplayConversions.Xmult(selectedSkill.GetPowerMult(), 2);

        // The returned cooldown is in seconds and drives the formatting below.
        float skillCooldown = selectedSkill.SetCooldown(GM, GM.heroMgr.selectedHero, true);
        string cooldownString;
        cooldownString = skillCooldown.ToString("n1") + "s";

        // Picks a unit by size. 12.34 gives "12.3s", 250 gives "250s" with no decimals, and 1500
        // becomes 1500/60 = "25.0m"; the threshold for minutes is 1000 seconds, not 60.
        if (skillCooldown >= 1000)
            cooldownString = (skillCooldown / 60f).ToString("n1") + "m";
        else if (skillCooldown >= 100)
            cooldownString = skillCooldown.ToString("n0") + "s";

        skillDetailsCooldownText.text = cooldownString;
        skillDetailsDelayText.text = DisplayConversions.Xmult(selectedSkill.GetWindupDelay(GM, GM.heroMgr.selectedHero), 2);
        skillDetailsRecoveryText.text = DisplayConversions.Xmult(selectedSkill.GetAfterSkillDelay(GM, GM.heroMgr.selectedHero), 2);
        skillDetailsSplashText.text = DisplayConversions.Percentage(selectedSkill.GetData().splashChance, 0);

        // The damage type row appears only for skills that deal damage. The explanatory text goes
        // into the shared tooltip dictionary under the icon's GameObject name, replacing whatever
        // was stored there.
        if (skill.GetData().DealsDamage())
        {
            damageTypeBox.gameObject.SetActive(true);
            damageType.sprite = CustomFunx.GetDamageTypeIcon(skill.GetData().damageType);
            damageTypeText.text = "Deals " + skill.GetData().damageType.ToString() + " damage";
            switch (skill.GetData().damageType)
            {
                case DamageType.physical:
                    GM.tooltipPopup.tooltips[damageType.gameObject.name] = "Deals physical damage - physical damage is powered by a hero's damage stat, mitigated by toughness, and block is 100% effective against it";
                    break;
                case DamageType.magical:
                    GM.tooltipPopup.tooltips[damageType.gameObject.name] = "Deals magical damage - magical damage is powered by intelligence, mitigated by spirit and block is 50% effective against it";
                    break;
                case DamageType.psionic:
                    GM.tooltipPopup.tooltips[damageType.gameObject.name] = "Deals psionic damage - psionic damage is both powered and mitigated by mulletude and block is ineffective against it";
                    break;
            }
        }
        else
            damageTypeBox.gameObject.SetActive(false);

        // The replication block shows if any of its three values is nonzero. It lists automatic
        // replications, the replicate chance as a whole percentage, and the delay with one
        // decimal, separated by blank lines.
        if (skill.GetData().replicateChance > 0 || skill.GetData().replicationDelay > 0 || skill.GetData().autoReplications > 0)
        {
            skillDetailsReplication.gameObject.SetActive(true);
            skillDetailsReplicationText.text = "\n" + skill.GetData().autoReplications.ToString() + "\n\n\n" + DisplayConversions.Percentage(skill.GetData().replicateChance, 0) + "\n\n\n" + skill.GetData().replicationDelay.ToString("n1") + "s";
        }
        else
            skillDetailsReplication.gameObject.SetActive(false);

        // Experience thresholds are recomputed before the bar is drawn so that the last and next
        // level amounts match the current level.
        skill.SetExpReqdAmounts();
        CustomFunx.SetExpBar(skillDetailsExpBar, skill.expForLastLevel, skill.expForNextLevel, skill.exp, true, false);

        // Tier 1 marks a default skill, which can never be equipped, so the equip button and the
        // equipped note are both hidden.
        if (selectedSkill.GetData().tier == 1)
        {
            defaultSkillNote.gameObject.SetActive(true);
            equippedSkillNote.gameObject.SetActive(false);
            skillDetailsClassLabel1.text = "Default";
            equipSkillButton.gameObject.SetActive(false);
        }
        else   // not a default skill, so this can be equipped if applicable
        {
            equipSkillButton.gameObject.SetActive(true);
            defaultSkillNote.gameObject.SetActive(false);
            skillDetailsClassLabel1.text = "Tier " + selectedSkill.GetData().tier.ToString();
            // An equipped skill above tier 1 shows the equipped note instead of the button.
            if (GM.heroMgr.selectedHero.IsSkillEquipped(selectedSkill.id))
            {
                equippedSkillNote.gameObject.SetActive(true);
                equipSkillButton.gameObject.SetActive(false);
            }
            else
            {
                equippedSkillNote.gameObject.SetActive(false);
                equipSkillButton.gameObject.SetActive(true);
            }
        }

        // The alignment between the hero's current class and the skill's class, cast to int,
        // indexes the class's cooldown modifier array.
        SkillAlignment classAlignment = ClassData.GetSkillAlignment(GM.heroMgr.selectedHero.currentClass.id, selectedSkill.GetData().classID);
        float skillCooldownMod = GM.heroMgr.selectedHero.currentClassData.skillCooldownMod[(int)classAlignment];
        string formatString = "n2";
        // A modifier of exactly 1 is shown as "1x"; any other value keeps two decimals, such as
        // "0.75x".
        if (skillCooldownMod == 1)
            formatString = "n0";
        skillAlignmentText.text = "This skill is\n<b>" + DisplayConversions.FormatSkillAlignment(classAlignment) + "</b>\nto the current class\n\nCooldown adjustment: \n<size=30>" + skillCooldownMod.ToString(formatString) + "x</size>";

        skillDetailsClassLabel2.text = new ClassData(selectedSkill.GetData().classID).className + "\nSkill";

        // --------------Skill Effect Box(es) Below

        int count = 0;
        // Each effect takes the next box in order, so a skill must not have more effects than
        // skillEffectBox has entries. Most effect values are the base value times the skill's
        // power multiplier.
        foreach (CombatEffect effect in skill.GetData().skillEffects)
        {
            skillEffectBox[count].gameObject.SetActive(true);
            switch (effect.effectType)
            {
                case CombatEffectType.damage:
                    // For example, a power multiplier of 1.5 and a base effect of 2 show as a 3x
                    // damage multiplier.
                    double dmgC = skill.GetPowerMult() * effect.baseEffect;
                    string s = "";
                    // Only skills 74 and 122 get an extra clause after the damage text; for 122
                    // the clause shows three times the computed multiplier.
                    if (selectedSkill.id == 74)
                        s = " if they're undead, .2x if they're not";
                    else if (selectedSkill.id == 122)
                        s = " or " + DisplayConversions.Xmult(dmgC * 3, 2) + " if it is a mech";
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Stats/damage");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Deals " + DisplayConversions.Xmult(dmgC, 2) + " damage to " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType) + s;

                    break;
                case CombatEffectType.delay:
                    double delayC = skill.GetPowerMult() * effect.baseEffect;

                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Battle/delay");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Delays " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType) + " for " + delayC.ToString("n2") + " seconds";
                    break;
                case CombatEffectType.bomb:
                    double bombC = skill.GetPowerMult() * effect.baseEffect;

                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Status/bomb");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Explodes for " + DisplayConversions.Xmult(bombC, 2) + " damage to " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType) + " after " + effect.delay.ToString("n0") + "s";
                    break;
                case CombatEffectType.buff:
                    // Duration scales directly with power. The modifier scales only its distance
                    // from 1: with power 2, a modAmount of 1.2 gives 1 + 2*0.2 = 1.4, and 0.8
                    // gives 1 - 0.2*2 = 0.6.
                    double length = skill.GetPowerMult() * effect.buff.buffDuration;
                    double bonus;
                    if (effect.buff.modAmount > 1)
                        bonus = 1 + skill.GetPowerMult() * (effect.buff.modAmount - 1);
                    else
                        bonus = 1 - (1 - effect.buff.modAmount) * skill.GetPowerMult();

                    string time = " for " + length.ToString("n0") + "s ";
                    // A buff lasting one battle is described as lasting until the end of combat
                    // instead of by its scaled seconds.
                    if (effect.buff.battlesRemaining == 1)
                        time = " until the end of combat";
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = CustomFunx.GetGlobalModIcon(effect.buff.buff);
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Applies " + DisplayConversions.Xmult(bonus, 2) + " " + CustomFunx.GetGlobalModDescription(effect.buff.buff) + time + " to " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType);

                    break;
                case CombatEffectType.itemCooldown:
                    break;
                case CombatEffectType.itemBagCooldown:
                    break;
                case CombatEffectType.cleanseNegStatus:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Battle/cleanse");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Cleanses afflictions from " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType);
                    break;
                case CombatEffectType.cleansePosStatus:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Battle/cleanse");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Cleanses boosts from " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType);
                    break;
                case CombatEffectType.inflictStatus:
                    // Stacks scale with power and are shown with one decimal. The apply chance is
                    // taken from baseEffect2 as is.
                    float stacksC = (float)effect.baseEffect * (float)skill.GetPowerMult();
                    double chanceC = effect.baseEffect2;
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Status/" + effect.statusEffToApply.ToString());
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Percentage(chanceC, 0) + " chance to apply " + stacksC.ToString("n1") + "stacks of " + DisplayConversions.GetStatusDisplayText(effect.statusEffToApply) + " to " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType);

                    break;
                case CombatEffectType.heal:
                    double healC = skill.GetPowerMult() * effect.baseEffect;
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Roamers/CombatHeal");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Restores " + DisplayConversions.Percentage(healC, 0) + " HP to " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType);
                    break;
                case CombatEffectType.instakill:
                    // The instakill chance is the raw base value and is not scaled by power.
                    double instaC = effect.baseEffect;
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Battle/dead");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Percentage(instaC, 0) + " chance to instantly kill normal enemies when dealing damage";
                    break;
                case CombatEffectType.itemUseFree:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Bonuses/itemUseFree");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Instantly uses an item from the adventure bag without consuming it";
                    break;
                case CombatEffectType.flee:
                    break;

                case CombatEffectType.summonAnimal:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Summons/Animal/1");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Summon an animal to fight along side the party";
                    break;
                case CombatEffectType.summonBanner:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Summons/Banner/1");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Erect a banner to inspire the party";
                    break;
                case CombatEffectType.summonMedical:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Summons/tent");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Erect a tent that the caster can use to heal heroes";
                    break;
                case CombatEffectType.summonTotem:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Summons/Totem/1");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Conjure a totem to weaken your enemies";
                    break;
                case CombatEffectType.summonTurret:
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Summons/Turret/1");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Construct a turret that will attack your enemies";
                    break;


                case CombatEffectType.resurrect:
                    double powerC = skill.GetPowerMult() * effect.baseEffect;
                    // Power pulls the resurrection timer toward 1. With a base of 0.5 and a power
                    // multiplier of 2, powerC is 1 and the shown value is -0.5/1+1 = 0.5x; with a
                    // multiplier of 8, powerC is 4 and the value is -0.5/2+1 = 0.75x.
                    double power = (effect.baseEffect - 1) / (Math.Sqrt(powerC)) + 1;
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/Bonuses/speedRez");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Resurrects a hero with their battle timer set at " + DisplayConversions.Xmult(power, 2) + " of normal";
                    break;
                case CombatEffectType.rezTimer:
                    double timerC = skill.GetPowerMult() * effect.baseEffect;
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = CustomFunx.GetGlobalModIcon(GlobalModTypes.rezDecrementSpeed);
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Reduces the resurrection timer of dead heroes by " + DisplayConversions.Percentage(timerC, 0);
                    break;
                case CombatEffectType.rezCount:
                    double rezC = skill.GetPowerMult() * effect.baseEffect;
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = CustomFunx.GetGlobalModIcon(GlobalModTypes.rezCountDecrease);
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Percentage(rezC, 0) + " chance to reduce the resurrection counter of living heroes";
                    break;
                case CombatEffectType.syphonRez:
                    break;
                case CombatEffectType.syphonCooldown:
                    double syphoningCooldown = skill.GetPowerMult() * effect.baseEffect;
                    // The caster's own cooldown cut is the scaled syphon amount times baseEffect2;
                    // for example, 10s times 0.5 gives 5.0s.
                    double selfCooldown = syphoningCooldown * effect.baseEffect2;
                    skillEffectBox[count].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Icons/UI/syphon");
                    skillEffectBox[count].GetComponentInChildren<TMP_Text>().text = "Increases skill cooldowns of " + CustomFunx.BuildTargetString(effect.targets, effect.effectTargetType) + " by " + syphoningCooldown.ToString("n0") + "s and reduces own by " + selfCooldown.ToString("n1") + "s";
                    break;
                case CombatEffectType.skillCooldown:
                    break;
                case CombatEffectType.random:
                    break;
                case CombatEffectType.summonLauncher:
                    break;
            }
            // count advances for every effect, including effect types that set no text.
            count++;
        }
        // turn off any unused skill effects
        for (; count < skillEffectBox.Length; count++)
            skillEffectBox[count].gameObject.SetActive(false);

        // Runs last so that the equip button reflects the current equip count even when the button
        // was just shown above.
        UpdateEquipability();
    }

    /// <summary>
    /// Restores a saved loadout. It reads the loadout in selectedLoadout, strips the equipped
    /// skills except the first, equips the saved IDs, then redraws the loadout and equipped views.
    /// </summary>
    public void ReplaceSkillsWithLoadout()      // replaces skills that a hero has equipped with the skills that are cached in the selected skill loadout slot
    {
        cachedLoadout = GM.heroMgr.selectedHero.GetSkillLoadout(selectedLoadout);

        // Unequip all skills except main attack, if the main attack is equipped
        int count = 0;
        // The ToList copy is needed because UnequipSkill removes from equippedSkills, which would
        // break a loop over the live list; skipping index 0 keeps the first equipped skill.
        foreach (Skill skill in GM.heroMgr.selectedHero.equippedSkills.ToList())
        {
            if (count != 0)
                UnequipSkill(skill);
            count++;
        }

        // Equip all skills in the cached loadout
        foreach (int i in cachedLoadout.skillID)
        {
            // IDs of 0 or less mark empty loadout entries and are skipped. The hero's EquipSkill
            // still enforces maxEquippedSkills, so a loadout saved under a higher cap may not
            // fully apply.
            if (i > 0)
                GM.heroMgr.selectedHero.EquipSkill(i, maxEquippedSkills);
        }
        // Redraws the loadout entries for the same slot so their icons and tooltips match the
        // hero's skills.
        SlotButtonPressed(selectedLoadout);
        UpdateEquippedSkills();
    }

    public void SaveCurrentSkillsToLoadout()
    {
        // The hero's current equipped skills are written into the selected slot, and the slot is
        // redrawn so the saved icons show at once.
        GM.heroMgr.selectedHero.GetSkillLoadout(selectedLoadout).AddSkillLoadoutToSlot(GM.heroMgr.selectedHero);
        SlotButtonPressed(selectedLoadout);
    }

    /// <summary>
    /// Opens the loadout panel with no slot chosen. Buttons are matched to one-based positions, so
    /// with numLoadoutSlots 3 and five buttons, the first three show and the last two hide.
    /// </summary>
    public void ShowLoadoutPanel()
    {
        CustomFunx.ShowObject(loadoutPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        CustomFunx.ShowObject(instructionText.gameObject, 0f, false);
        loadoutMode = SkillLoudoutMode.none;
        int count = 1;
        int slotsAvailable = GM.skillMgr.numLoadoutSlots;

        foreach (Button button in loadoutSlotButtons)
        {
            if (slotsAvailable >= count)
                CustomFunx.ShowObject(button.gameObject, 0f, false);
            else
                CustomFunx.HideObject(button.gameObject, 0f, false);
            count++;
        }
        // Save and load stay hidden until a slot is picked, because both act on selectedLoadout.
        CustomFunx.HideObject(saveLoadoutButton.gameObject, 0f, false);
        CustomFunx.HideObject(loadLoadoutButton.gameObject, 0f, false);
    }

    /// <summary>
    /// whichSlot is one-based and matched against button positions counted from 1, so slot 2 turns
    /// the second button green and the rest gray.
    /// </summary>
    public void SlotButtonPressed(int whichSlot)
    {
        CustomFunx.ShowObject(skillLoadoutBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        selectedLoadout = whichSlot;
        int count = 1;
        foreach (Button button in loadoutSlotButtons)
        {
            if (whichSlot == count)
                CustomFunx.SetButtonColor(button, Color.green);
            else
                CustomFunx.SetButtonColor(button, Color.gray);
            count++;
        }
        // The hero returns the loadout for this slot. Its skillID array must hold at least five
        // entries, matching the five entries drawn below.
        SkillLoadout skillLoadout = GM.heroMgr.selectedHero.GetSkillLoadout(selectedLoadout);

        // Show Skill Icons for slots filled - make blank for empty slots
        for (int i = 0; i < 5; i++)
        {
            Image skillImage = skillLoadoutEntry[i].GetComponentInChildren<Image>();
            // A positive ID draws that skill's icon and stores a tooltip generated from the hero's
            // copy of the skill.
            if (skillLoadout.skillID[i] > 0)
            {
                SkillData data = new SkillData(skillLoadout.skillID[i]);
                Skill skill = GM.heroMgr.selectedHero.GetSkill(skillLoadout.skillID[i], false);

                skillImage.sprite = data.icon;

                GM.tooltipPopup.tooltips[skillImage.name] = skill.GenerateTooltip(GM, GM.heroMgr.selectedHero);
            }
            else
            {
                skillImage.sprite = emptySlotImage;
                GM.tooltipPopup.tooltips[skillImage.name] = "Empty - No Skill";
            }

        }

        // Picking a slot swaps the instruction text for the save and load buttons.
        CustomFunx.HideObject(instructionText.gameObject, 0f, false);
        CustomFunx.ShowObject(saveLoadoutButton.gameObject, 0f, false);
        CustomFunx.ShowObject(loadLoadoutButton.gameObject, 0f, false);
    }

    /// <summary>
    /// Moves the skill from the hero's equipped list back to the general list, then refreshes every
    /// dependent view and the equip button.
    /// </summary>
    public void UnequipSkill(Skill skill)
    {
        GM.heroMgr.selectedHero.skills.Add(skill);
        GM.heroMgr.selectedHero.equippedSkills.Remove(skill);
        UpdateEquippedSkills();
        UpdateSkillsPanel();
        UpdateEquipability();
    }

    /// <summary>
    /// The equip button works only while the hero has fewer equipped skills than maxEquippedSkills;
    /// at the cap it is disabled and relabelled.
    /// </summary>
    public void UpdateEquipability()
    {
        if (GM.heroMgr.selectedHero.equippedSkills.Count < maxEquippedSkills)
        {
            equipSkillButton.interactable = true;
            equipSkillBtnLabel.text = "Equip\nSkill";
        }
        else
        {
            equipSkillButton.interactable = false;
            equipSkillBtnLabel.text = "Can't\nEquip";
        }
    }


    // derermine what skills if any are showing in the equipped skill box - based on the selectedHero's equipped skills
    public void UpdateEquippedSkills()
    {
        // Fills the row in three passes. With 2 equipped skills, a cap of 4 and 6 slots, slots 0
        // and 1 show skills, slots 2 and 3 show as empty, and slots 4 and 5 are hidden.
        int count = 0;

        foreach (Skill skill in GM.heroMgr.selectedHero.equippedSkills)
        {
            equippedSkillSlots[count].gameObject.SetActive(true);
            equippedSkillSlots[count].AddSkill(skill);
            count++;
        }

        // count carries over from the loop above, so this pass starts right after the last filled
        // slot.
        for (; count < maxEquippedSkills; count++)  // blank slots or slots that may be empty due to the hero having less equipped skills than will fit in the panel
        {
            equippedSkillSlots[count].gameObject.SetActive(true);
            equippedSkillSlots[count].EmptySlot();
        }

        // Hides slots beyond the cap, so raising maxEquippedSkills reveals more slots on the next
        // refresh.
        for (; count < equippedSkillSlots.Length; count++) // slots that are not available on the current build
            equippedSkillSlots[count].gameObject.SetActive(false);
    }

    //function should be called, and the function will populate the panels with selectedHero.skills
    public void UpdateSkillsPanel()
    {
        // Page counts are recomputed first, and current pages are clamped down, so a shrinking
        // skill list never leaves the view on a missing page.
        DeterminePageCounts();
        if (currentEquippablePage > maxEquippablePage)
            currentEquippablePage = maxEquippablePage;
        if (currentUnequippablePage > maxUnequippablePage)
            currentUnequippablePage = maxUnequippablePage;

        // With only page 0 to show, the page controls are hidden; the label adds 1 so page index 0
        // shows as "Page #1".
        if (maxEquippablePage <= 0)
        {
            equippablePageBox.gameObject.SetActive(false);
        }
        else
        {
            equippablePageBox.gameObject.SetActive(true);
            equippablePageText.text = "Page #" + (currentEquippablePage + 1).ToString();
        }

        if (maxUnequippablePage <= 0)
        {
            unequippablePageBox.gameObject.SetActive(false);
        }
        else
        {
            unequippablePageBox.gameObject.SetActive(true);
            unequippablePageText.text = "Page #" + (currentUnequippablePage + 1).ToString();
        }

        int count = 0;
        // For example, with 8 slots and page index 1, the first 8 equippable skills are skipped
        // and the next 8 fill the slots.
        int skill_min = currentEquippablePage * skillSlots.Length;      // index of the first skill shown on the current equippable page
        int skillID = 0;                                                // counter to find where we are on skills to display
        // Going to be populating for equippable skills first
        foreach (Skill skill in GM.heroMgr.selectedHero.skills)
        {
            if (skill.GetData().tier > 1) // an equippable skill
            {
                // skillID counts only skills of the matching tier group, so skill_min is measured
                // within that group and not across the whole skill list.
                if (skillID >= skill_min && count < skillSlots.Length)
                {
                    skillSlots[count].AddSkill(skill);
                    count++;
                }
                skillID++;
            }
        }
        // turn off slots that can't be used
        for (int i = count; i < skillSlots.Length; i++)
            skillSlots[i].ClearSkill();

        // now same loop as above for unequippable skills
        count = 0;
        // Repeats the paging for tier 1 skills with their own page index and page size.
        skillID = 0;
        skill_min = currentUnequippablePage * unequippableSkillSlots.Length;
        foreach (Skill skill in GM.heroMgr.selectedHero.skills)
        {
            if (skill.GetData().tier == 1) // an unequippable skill
            {
                if (skillID >= skill_min && count < unequippableSkillSlots.Length)
                {
                    unequippableSkillSlots[count].AddSkill(skill);
                    count++;
                }
                skillID++;
            }
        }
        // turn off slots that can't be used
        for (int i = count; i < unequippableSkillSlots.Length; i++)
            unequippableSkillSlots[i].ClearSkill();
    }

    // get the numbers of equippable and unequippable skills and determine how many pages are needed for each type of skill
    public void DeterminePageCounts()
    {
        // Splits the hero's skills by tier, where tier 1 counts as unequippable and any other tier
        // as equippable, then turns each count into a highest page index.
        int equippableNum = 0;
        int unequippableNum = 0;
        foreach (Skill skill in GM.heroMgr.selectedHero.skills)
        {
            if (skill.GetData().tier == 1)
                unequippableNum++;
            else
                equippableNum++;
        }

        // The float division is floored. For example, 10 equippable skills with 8 slots give
        // floor(1.25) = 1, so pages 0 and 1 exist, and 0 skills give 0.
        maxEquippablePage = Convert.ToInt32(Math.Floor(equippableNum / Convert.ToSingle(skillSlots.Length))); // one less since starting counting at 0 as page 1
        maxUnequippablePage = Convert.ToInt32(Math.Floor(unequippableNum / Convert.ToSingle(unequippableSkillSlots.Length)));
    }



}
