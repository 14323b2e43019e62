/*
 * Drives the hero class-change screen. Start caches the class slots and sets the wedge tooltips.
 * FixedUpdate builds up time only while the game runs and the heroes tab is open. Update spends
 * that time about once a second to refresh the change button and its cooldown tooltip.
 * CompareClass fills side-by-side panels: it applies the candidate class to a clone of the
 * selected hero and diffs the clone's stats against the real ones. ChangeClass then applies the
 * last compared class to the real hero and starts the reset timer. UpdateClassGrid restores the
 * scroll position and loads every slot with the level cap from GetMaxClassLevel.
 */
using System;
using System.Runtime.InteropServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClassMgr : MonoBehaviour
{
    /// <summary>
    /// Seconds of fixed time that must build up before Update refreshes the button state.
    /// </summary>
    public readonly float tickPeriod=1f;
    /// <summary>
    /// Added to in FixedUpdate and reset to zero in Update once it exceeds tickPeriod.
    /// </summary>
    public float tickTime;
    public GameManager GM;
    public GameObject ClassSelectionPanel;
    /// <summary>
    /// Class id set by CompareClass and applied by ChangeClass, which uses whatever class was
    /// compared last.
    /// </summary>
    public int selectedClass;
    public Transform classContainer;
    /// <summary>
    /// Filled in Start from the children of classContainer; UpdateClassGrid iterates it, so Start
    /// must run first.
    /// </summary>
    private ClassSlot[] classSlots;
    public Transform scrollingContent;
    [Header("Class Stat Comparisons")]
    public Transform classComparePanel;
    public TMP_Text curDamageText;
    public TMP_Text selDamageText;
    public TMP_Text curBlockText;
    public TMP_Text selBlockText;
    public TMP_Text curHPText;
    public TMP_Text selHPText;
    public TMP_Text curStrengthText;
    public TMP_Text selStrengthText;
    public TMP_Text curToughnessText;
    public TMP_Text selToughnessText;
    public TMP_Text curIntelligenceText;
    public TMP_Text selIntelligenceText;
    public TMP_Text curSpiritText;
    public TMP_Text selSpiritText;
    public TMP_Text curAgilityText;
    public TMP_Text selAgilityText;
    public TMP_Text curPerceptionText;
    public TMP_Text selPerceptionText;
    public TMP_Text curAptitudeText;
    public TMP_Text selAptitudeText;
    public TMP_Text curLuckText;
    public TMP_Text selLuckText;
    public TMP_Text curMulletudeText;
    public TMP_Text selMulletudeText;
    [Header("Element Value Comparisons")]
    public TMP_Text[] currentElementValues;
    public TMP_Text[] selectedElementValues;

    [Header("Other Class Stuff")]
    public Image curClassImage;
    public TextMeshProUGUI curClassNameText;
    public TextMeshProUGUI curClassLevelText;
    public Slider curClassXpBar;
    /// <summary>
    /// Indexed by each passive's position in the class data, so it needs at least as many images as
    /// the class has passives.
    /// </summary>
    public Image[] curClassPassiveImage;
    public Image curClassSkillCooldownModImage;
    public Image curClassItemCooldownModImage;
    public Image selClassImage;
    public TextMeshProUGUI selClassNameText;
    public TextMeshProUGUI selClassLevelText;
    public Slider selClassXpBar;
    public Image[] selClassPassiveImage;
    public Image selClassSkillCooldownModImage;
    public Image selClassItemCooldownModImage;
    public Button changeClassButton;
    public Image changeClassTimerImage;
    [Header("Family Images")]
    public Image brawlerFamily;
    public Image magusFamily;
    public Image rogueFamily;
    public Image engineerFamily;

    public Sprite currentClassFrame;
    public Sprite normalClassFrame;

    /// <summary>
    /// Shown for passives whose level requirement the class has not reached.
    /// </summary>
    public Sprite locked;
    /// <summary>
    /// Shown for reached passives named "TBD".
    /// </summary>
    public Sprite questionMark;
    // Start is called before the first frame update
    public void Start()
    {
        // Hides the compare panel with no animation. Wedge tooltips are keyed by each image's
        // GameObject name, so those names must not clash with other tooltip keys.
        classSlots = classContainer.GetComponentsInChildren<ClassSlot>();
        CustomFunx.HideObject(classComparePanel.gameObject,0,false);

        GM.tooltipPopup.tooltips[brawlerFamily.name]="This is the Brawler wedge.  These classes specialize in physical combat and high single target damage skills.";
        GM.tooltipPopup.tooltips[magusFamily.name]="This is the Magus wedge.  These classes specialize in magical combat and splashy area of effect skills.";
        GM.tooltipPopup.tooltips[rogueFamily.name]="This is the Rogue wedge.  These classes specialize in stealth, misdirection, speed, and back-stabbing.";
        GM.tooltipPopup.tooltips[engineerFamily.name]="This is the Engineer wedge.  These classes are poor fighters, but specialize in defensive, utility, and resource boosting skills.";
    }
    /// <summary>
    /// While the game is paused or another tab is open, tickTime stops growing, so Update's refresh
    /// also stops.
    /// </summary>
    public void FixedUpdate()
    { 
        if (GM.gameIsRunning==false)
        {
            return;
        }
        if (GM.currentTab!=GM.heroesGroup)
        {
            return;            
        }

        tickTime += Time.fixedDeltaTime;
    }

    // Update is called once per frame
    public void Update()
    {
        // Runs every frame but acts only after more than one tickPeriod of fixed time has built
        // up.
        if (tickTime > tickPeriod)
        {
            if (GM.heroMgr.selectedHero!=null)
            {
                if (GM.heroMgr.selectedHero.classResetTimer>0)
                {
                    // The button stays disabled while the selected hero's reset timer is above
                    // zero, and the tooltip shows the time left.
                    changeClassButton.interactable=false;
                    GM.tooltipPopup.tooltips[changeClassTimerImage.name]="Available in: "+DisplayConversions.FormatTime_D_H_M_S(GM.heroMgr.selectedHero.classResetTimer,3);
                }
                else
                {
                    changeClassButton.interactable=true;
                    GM.tooltipPopup.tooltips[changeClassTimerImage.name]="Available to change right meow!";
                }
            }
            // Resets even when no hero is selected, so the next check waits a full period.
            tickTime = 0f;
        }
        
    }
    public void ChangeClass()
    {
        // Animates only when the leanTween setting is on. It recomputes stats right after SetClass
        // so they reflect the new class.
        CustomFunx.HideObject(classComparePanel.gameObject,.5f,GM.player.settings.IsEnabled(SettingType.leanTween));
        GM.heroMgr.selectedHero.SetClass(selectedClass,GM);
        GM.heroMgr.selectedHero.UpdateModifiedStats(GM);
        // With cheats on, the reset timer is cleared so the class can change again at once;
        // otherwise it is set to 3600.
        if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
        {
            GM.heroMgr.selectedHero.classResetTimer = 0;
        }
        else
        {
            GM.heroMgr.selectedHero.classResetTimer = 3600;
        }
        
        GM.heroMgr.RefreshCurrentPanel(true);
        // A hero on an adventure is re-added to its battle slot in the explore UI after the
        // change.
        if (GM.heroMgr.selectedHero.activity==Activities.adventure)
        {
            //Sure it's weird to do it this way, but we don't have access to the game manager in hero code
            GM.heroMgr.selectedHero.GetBattleSlot(GM.exploreUI).AddCharacter(GM.heroMgr.selectedHero);
        } 
    }
    /// <summary>
    /// Shows the compare panel and records the candidate class id. It updates the change button at
    /// once instead of waiting for Update's next tick.
    /// </summary>
    public void CompareClass(HeroClass selectedHeroClass, ClassData selClassData)
    {
        CustomFunx.ShowObject(classComparePanel.gameObject,0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        selectedClass = selectedHeroClass.id;
        if (GM.heroMgr.selectedHero.classResetTimer>0)
        {
            changeClassButton.interactable=false;
            GM.tooltipPopup.tooltips[changeClassTimerImage.name]="Available in: "+DisplayConversions.FormatTime_D_H_M_S(GM.heroMgr.selectedHero.classResetTimer,3);
        }
        else
        {
            changeClassButton.interactable=true;
            GM.tooltipPopup.tooltips[changeClassTimerImage.name]="Available to change right meow!";
        }
        
        // The left side is read from the hero's current class, the right side from the
        // selectedHeroClass argument and selClassData.
        ClassData curClassData = GM.heroMgr.selectedHero.currentClassData;

        //Update class lineup
        curClassImage.sprite = Resources.Load<Sprite>("Icons/Classes/" + GM.heroMgr.selectedHero.currentClass.id);
        curClassNameText.text = curClassData.className;
        curClassLevelText.text = GM.heroMgr.selectedHero.currentClass.level.ToString();
        // GetExp runs before SetExpBar reads expLast, expNext and exp from the class.
        GM.heroMgr.selectedHero.currentClass.GetExp(GM.heroMgr.selectedHero.heroRarity, GM);
        CustomFunx.SetExpBar(curClassXpBar, GM.heroMgr.selectedHero.currentClass.expLast, GM.heroMgr.selectedHero.currentClass.expNext, GM.heroMgr.selectedHero.currentClass.exp,false,false);

        //Skills and Items Cooldown Mods
        GM.tooltipPopup.tooltips[curClassSkillCooldownModImage.name]=ClassData.FormatSkillCooldownMod(curClassData.skillCooldownMod);
        GM.tooltipPopup.tooltips[curClassItemCooldownModImage.name]=ClassData.FormatItemCooldownMod(GM,curClassData.itemCooldownMod);

        // i walks curClassPassiveImage in step with the passives list.
        int i=0;
        foreach (ClassPassive passive in curClassData.passives)
        {
            GM.tooltipPopup.tooltips[curClassPassiveImage[i].name]=passive.GetPassiveDesc(GM.heroMgr.selectedHero.currentClass,GM.heroMgr.selectedHero,i);
            // Below levelReq, the locked sprite is shown. At or above it, the question mark is
            // shown for "TBD"; otherwise the sprite Icons/Classes/Passives/<classId>_<index> is
            // loaded.
            if (GM.heroMgr.selectedHero.currentClass.level>=passive.levelReq)
            {
                if (passive.name=="TBD")
                {
                    curClassPassiveImage[i].sprite=questionMark;
                }
                else
                {
                    curClassPassiveImage[i].sprite = Resources.Load<Sprite>("Icons/Classes/Passives/" + curClassData.id+"_"+i);
                }
            }
            else
            {
                curClassPassiveImage[i].sprite = locked;
            }
            i++;
        }

        //Update selected lineup
        selClassImage.sprite = Resources.Load<Sprite>("Icons/Classes/" + selClassData.id);
        selClassNameText.text = selClassData.className;
        selClassLevelText.text = selectedHeroClass.level.ToString();
        selectedHeroClass.GetExp(GM.heroMgr.selectedHero.heroRarity, GM);
        CustomFunx.SetExpBar(selClassXpBar, selectedHeroClass.expLast, selectedHeroClass.expNext, selectedHeroClass.exp,false,false);

        //Skills and Items Cooldown Mods
        GM.tooltipPopup.tooltips[selClassSkillCooldownModImage.name]=ClassData.FormatSkillCooldownMod(selClassData.skillCooldownMod);
        GM.tooltipPopup.tooltips[selClassItemCooldownModImage.name]=ClassData.FormatItemCooldownMod(GM, selClassData.itemCooldownMod);

        // The same passive icon rules are applied to the candidate class, using its own level.
        i=0;
        foreach (ClassPassive passive in selClassData.passives)
        {
            GM.tooltipPopup.tooltips[selClassPassiveImage[i].name] = passive.GetPassiveDesc(selectedHeroClass, GM.heroMgr.selectedHero, i);
            if (selectedHeroClass.level>=passive.levelReq)
            {
                if (passive.name=="TBD")
                {
                    selClassPassiveImage[i].sprite=questionMark;
                }
                else
                {
                    selClassPassiveImage[i].sprite = Resources.Load<Sprite>("Icons/Classes/Passives/" + selClassData.id+"_"+i);
                }
            }
            else
            {
                selClassPassiveImage[i].sprite = locked;
            }
            i++;
        }

        // The candidate class is applied to a clone, so the real hero's class and stats are left
        // alone. CalcResistances is called on the clone before its affinities are read below.
        Hero testHero = GM.heroMgr.selectedHero.CloneForEquipCompare();
        testHero.SetClass(selClassData.id, GM);
        testHero.UpdateModifiedStats(GM);
        testHero.CalcResistances(null);
        //Update damage and block text
        curDamageText.text = DisplayConversions.FormatDamage(GM.heroMgr.selectedHero.damage,GM.heroMgr.selectedHero.damageVariance);
        // Each range end is compared separately: damage*(1-variance) and damage*(1+variance). For
        // example, damage 100 with variance 0.2 gives 80 and 120. The text is blank only if both
        // comparisons return empty strings.
        string minDamageComparison=DisplayConversions.FormatCompareDamage(GM.heroMgr.selectedHero.damage*(1f-GM.heroMgr.selectedHero.damageVariance),testHero.damage*(1f-testHero.damageVariance));
        string maxDamageComparison=DisplayConversions.FormatCompareDamage(GM.heroMgr.selectedHero.damage*(1f+GM.heroMgr.selectedHero.damageVariance),testHero.damage*(1f+testHero.damageVariance));
        if (minDamageComparison==""&&maxDamageComparison=="")
        {
            selDamageText.text="";
        }
        else
        {
            selDamageText.text=minDamageComparison+" - "+maxDamageComparison;
        }
        // Block is shown and compared the same way as damage, using block and blockVariance.
        curBlockText.text=DisplayConversions.FormatDamage(GM.heroMgr.selectedHero.block,GM.heroMgr.selectedHero.blockVariance);
        string minBlockComparison=DisplayConversions.FormatCompareDamage(GM.heroMgr.selectedHero.block*(1f-GM.heroMgr.selectedHero.blockVariance),testHero.block*(1f-testHero.blockVariance));
        string maxBlockComparison=DisplayConversions.FormatCompareDamage(GM.heroMgr.selectedHero.block*(1f+GM.heroMgr.selectedHero.blockVariance),testHero.block*(1f+testHero.blockVariance));
        if (minBlockComparison==""&&maxBlockComparison=="")
        {
            selBlockText.text="";
        }
        else
        {
            selBlockText.text=minBlockComparison+" - "+maxBlockComparison;
        }

        //Update stats text
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.maxHP).calculatedValue,testHero.GetStat(Stats.maxHP).calculatedValue,curHPText,selHPText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.strength).calculatedValue,testHero.GetStat(Stats.strength).calculatedValue,curStrengthText,selStrengthText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.toughness).calculatedValue,testHero.GetStat(Stats.toughness).calculatedValue,curToughnessText,selToughnessText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.intelligence).calculatedValue,testHero.GetStat(Stats.intelligence).calculatedValue,curIntelligenceText,selIntelligenceText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.spirit).calculatedValue,testHero.GetStat(Stats.spirit).calculatedValue,curSpiritText,selSpiritText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.agility).calculatedValue,testHero.GetStat(Stats.agility).calculatedValue,curAgilityText,selAgilityText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.perception).calculatedValue,testHero.GetStat(Stats.perception).calculatedValue,curPerceptionText,selPerceptionText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.aptitude).calculatedValue,testHero.GetStat(Stats.aptitude).calculatedValue,curAptitudeText,selAptitudeText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.luck).calculatedValue,testHero.GetStat(Stats.luck).calculatedValue,curLuckText,selLuckText);
        SetCompareText(GM.heroMgr.selectedHero.GetStat(Stats.mulletude).calculatedValue,testHero.GetStat(Stats.mulletude).calculatedValue,curMulletudeText,selMulletudeText);

        //Update Elemental Affinity text
        currentElementValues[0].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.air).GetEffectiveValue(),false,false);
        currentElementValues[1].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.awesome).GetEffectiveValue(),false,false);
        currentElementValues[2].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.earth).GetEffectiveValue(),false,false);
        currentElementValues[3].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.fire).GetEffectiveValue(),false,false);
        currentElementValues[4].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.holy).GetEffectiveValue(),false,false);
        currentElementValues[5].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.lightning).GetEffectiveValue(),false,false);
        currentElementValues[6].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.pizza).GetEffectiveValue(),false,false);
        currentElementValues[7].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.stupid).GetEffectiveValue(),false,false);
        currentElementValues[8].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.@void).GetEffectiveValue(),false,false);
        currentElementValues[9].text = DisplayConversions.FormatResistanceValue(GM.heroMgr.selectedHero.GetElementalAffinity(Element.water).GetEffectiveValue(),false,false);
        selectedElementValues[0].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.air).GetEffectiveValue(),false,false);
        selectedElementValues[1].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.awesome).GetEffectiveValue(),false,false);
        selectedElementValues[2].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.earth).GetEffectiveValue(),false,false);
        selectedElementValues[3].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.fire).GetEffectiveValue(),false,false);
        selectedElementValues[4].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.holy).GetEffectiveValue(),false,false);
        selectedElementValues[5].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.lightning).GetEffectiveValue(),false,false);
        selectedElementValues[6].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.pizza).GetEffectiveValue(),false,false);
        selectedElementValues[7].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.stupid).GetEffectiveValue(),false,false);
        selectedElementValues[8].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.@void).GetEffectiveValue(),false,false);
        selectedElementValues[9].text = DisplayConversions.FormatResistanceValue(testHero.GetElementalAffinity(Element.water).GetEffectiveValue(),false,false);
    }
    /// <summary>
    /// The cap is 5 until the fortress feature is unlocked.
    /// </summary>
    public int GetMaxClassLevel()
    {
        //Check to see if the fortress is open
        if (GM.player.GetFeature(Feature.fortress).unlocked == false)
        {
            return 5;
        }

        // Starts from building 65's upgrade amount, cut to an int and raised to at least 5. Quest
        // upgrade 45, purchase 102 and diver upgrade 50221 then add to it. For example, an amount
        // of 3 becomes 5; a quest value of 2, one purchase and diver level 0 then give 8.
        int maxClassLevel = (int)GM.player.fortress.GetBuilding(65).GetUpgradeAmount(0, true);

        if (maxClassLevel < 5)
        {
            maxClassLevel = 5;
        }

        maxClassLevel += Convert.ToInt32(GM.player.quester.GetQuestUpgrade(45).value);

        maxClassLevel += GM.player.GetPurchase(102).purchased;

        maxClassLevel += GM.player.dungeonDivers.GetDiverUpgrade(50221).level;

        return maxClassLevel;
    }


    /// <summary>
    /// Hides the compare panel with no animation.
    /// </summary>
    public void HideClassCompare()
    {
        CustomFunx.HideObject(classComparePanel.gameObject,0,false);
    }
    /// <summary>
    /// Stores the scroll content's world position on the hero so UpdateClassGrid can return to it.
    /// </summary>
    public void SaveGridPos()
    {
        GM.heroMgr.selectedHero.savedClassPos=scrollingContent.position;
        GM.heroMgr.selectedHero.classPosSet=true;
    }
    /// <summary>
    /// Shows the current value and the difference newValue - currentValue, with precision picked by
    /// range. The difference uses exponent form below -100000 or at 1000000 and above, whole
    /// numbers from -100000 to -10 and from 10 to 1000000, one decimal from -10 to -0.1 and from
    /// 0.1 to 10, and two decimals between. For example, 12.5 to 15 shows "+2.5" in green.
    /// </summary>
    public void SetCompareText(double currentValue, double newValue, TMP_Text text_cur, TMP_Text text_new)
    {
        text_cur.text=DisplayConversions.ConvertNumberForDisplay(currentValue);
        double formattedValue=newValue-currentValue;
        string convertedString;
        if (formattedValue<-100000)
        {
            convertedString = DisplayConversions.Exponent(formattedValue);
        }
        else if (formattedValue<-10)
        {
            convertedString = formattedValue.ToString("n0");
        }
        else if (formattedValue<-0.1)
        {
            convertedString = formattedValue.ToString("n1");
        }
        else if (formattedValue<0.1)
        {
            convertedString = formattedValue.ToString("n2");
        }
        else if (formattedValue<10)
        {
            convertedString = formattedValue.ToString("n1");
        }
        else if (formattedValue<1000000)
        {
            convertedString = formattedValue.ToString("n0");
        }
        else
        {
            convertedString = DisplayConversions.Exponent(formattedValue);
        }
        // Only an exact zero difference clears the text. Positive values get a plus sign and
        // green; negative values keep their minus sign and turn red.
        if (formattedValue==0)
        {
            text_new.text="";
        }
        else
        {
            if (formattedValue>0)
            {
                text_new.color=Color.green;
                text_new.text="+"+convertedString;
            }
            else
            {
                text_new.color=Color.red;
                text_new.text=convertedString;
            }
        }

    }
    /// <summary>
    /// Tweens the grid to the hero's saved position over 0.5 s if one exists. Otherwise it hides
    /// the compare panel and tweens to x 0, y -1, keeping z.
    /// </summary>
    public void UpdateClassGrid()
    {
        if (GM.heroMgr.selectedHero.classPosSet)
        {
            LeanTween.move(scrollingContent.gameObject,GM.heroMgr.selectedHero.savedClassPos,.5f);
        }
        else
        {
            CustomFunx.HideObject(classComparePanel.gameObject,0,false);
            Vector3 newPos = scrollingContent.position;
            newPos.x=0;
            newPos.y=-1;
            LeanTween.move(scrollingContent.gameObject,newPos,0.5f);
        }
        
        // Each slot loads the hero's class for its slotID. GetMaxClassLevel is recomputed for
        // every slot.
        foreach (ClassSlot classSlot in classSlots)
        {
            HeroClass thisClass = GM.heroMgr.selectedHero.GetClass(classSlot.slotID);
            classSlot.LoadClass(GM.heroMgr.selectedHero, thisClass, GetMaxClassLevel());

        }
    }
    
}
