/*
 * Drives one dojo training slot in the UI. LoadTrainingItem binds a TrainingItem and looks up its
 * static TrainingItemData. It then sets the name, icon, repair animation and effect icons, and
 * builds the slot's tooltip text. LoadHeroData switches between the empty add-hero view and the
 * assigned-hero view, and caches the hero's DojoProgress for this item. UpdateSlotProgress
 * refreshes the item level, maintenance bar, time-left text and the per-effect progress rows. It
 * runs after loading, after hero changes and after ApplyTrainingTime passes time to the item. The
 * effect loops here handle two entries, indexes 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DojoSlot : MonoBehaviour
{
    public GameManager GM;
    public TrainingItem trainingItem;
    /// <summary>
    /// Not serialized, so it stays null until LoadTrainingItem looks it up from the item id.
    /// </summary>
    [System.NonSerialized] public TrainingItemData trainingItemData;
    /// <summary>
    /// Progress of the assigned hero on this item. LoadHeroData sets it, and UpdateSlotProgress
    /// refills it if it is still null.
    /// </summary>
    public DojoProgress curHeroProgress;
    public TMP_Text trainingNameText;
    public Image trainingImage;
    public TMP_Text trainingItemLevelText;
    public Slider trainingMaintenanceSlider;
    public TMP_Text timeLeftUntilBreakingText;
    public ImageAnimation underConstAnimation;

    public Transform heroBox;
    public Image heroImage;
    public Transform removeHeroButton;
    public Transform addHeroBox;

    public Transform effectBox;
    public Image [] trainingEffectImage;
    public Slider[] trainingProgressSlider;
    public TMP_Text[] trainingEffectText;
    public Image[] trainingLevelBG;
    public TMP_Text[] trainingLevelText;
    public TMP_Text[] trainingTimeLeftText;

    public GameObject tipImage;

    void Awake()
    {
        // Random numeric names give these objects their keys in the tooltip dictionary, which
        // LoadTrainingItem fills under tipImage.name and under each effect image's name.
        tipImage.name = CustomFunx.GetRandomNumber(17, 19).ToString();
        trainingEffectImage[0].name = CustomFunx.GetRandomNumber(19, 21).ToString();
        trainingEffectImage[1].name = CustomFunx.GetRandomNumber(21, 23).ToString();
    }

    public int ApplyTrainingTime(float duration)
    {
        // The item advances itself and reports the levels it gained; the slot is refreshed
        // afterwards so the bars show the new effort values.
        int levelsGained = trainingItem.ApplyTrainingTime(duration, this, GM);

        UpdateSlotProgress();

        return (levelsGained);
    }

    public void HideSlot()
    {
        gameObject.SetActive(false);
    }

    public void LoadHeroData()
    {
        // An assigned hero id of zero or below means the slot has no hero.
        if (trainingItem.assignedHeroId <= 0)
        {
            heroImage.color = Color.clear;

            addHeroBox.gameObject.SetActive(true);
            heroImage.color = Color.clear;
            removeHeroButton.gameObject.SetActive(false);

            // Clears both effect rows so no values from a previously assigned hero remain visible.
            for (int i = 0; i < 2; ++i)
            {
                trainingEffectText[i].text = "";
                trainingProgressSlider[i].gameObject.SetActive(false);
                trainingLevelBG[i].gameObject.SetActive(false);
            }
        }
        else
        {
            heroImage.color = Color.white;
            addHeroBox.gameObject.SetActive(false);
            removeHeroButton.gameObject.SetActive(true);
            heroImage.color = Color.white;

            heroImage.sprite = Resources.Load<Sprite>("Avatars/" + trainingItem.assignedHero.avatar);

            // Caches this hero's progress for this item id so UpdateSlotProgress can read the
            // per-effect levels.
            curHeroProgress = trainingItem.assignedHero.GetDojoProgress(trainingItem.id);

            for (int i = 0; i < 2; ++i)
            {
                // Level badges appear only beside effect icons that are currently active.
                if (trainingEffectImage[i].IsActive() == true)
                {
                    trainingLevelBG[i].gameObject.SetActive(true);
                }
            }

            UpdateSlotProgress();
        }
    }

    public void LoadTrainingItem(TrainingItem item)
    {
        gameObject.SetActive(true);

        trainingItem = item;
        trainingItemData = TrainingItemData.GetTrainingItemData(item.id);
        trainingNameText.text = trainingItemData.name;

        // While the item is repairing, the under-construction animation plays over a grayed icon;
        // otherwise the animation is paused and hidden.
        if (trainingItem.currentActivity == DojoActivity.repairing)
        {
            underConstAnimation.gameObject.SetActive(true);
            underConstAnimation.Unpause();
            trainingImage.color = Color.gray;
        }
        else
        {
            trainingImage.color = Color.white;
            underConstAnimation.Pause();
            underConstAnimation.gameObject.SetActive(false);
        }

        UpdateSlotProgress();

        effectBox.gameObject.SetActive(true);
        trainingImage.gameObject.SetActive(true);

        trainingImage.sprite = Resources.Load<Sprite>("Icons/UI/Dojo/" + item.id);

        // Hero data is loaded after trainingItem and trainingItemData are set, because
        // LoadHeroData and UpdateSlotProgress read them.
        LoadHeroData();

        string desc = trainingItemData.desc + "\n\n<smallcaps>This item trains:";

        int index = 0;
        // Each trained mod fills the next effect slot: its icon, a tooltip keyed by that image's
        // name, and one line in the slot's description.
        foreach (GlobalModTypes type in trainingItemData.trainedMod)
        {
            trainingEffectImage[index].gameObject.SetActive(true);

            GM.tooltipPopup.tooltips[trainingEffectImage[index].name] = CustomFunx.GetGlobalModDescription(type);

            trainingEffectImage[index].sprite = CustomFunx.GetGlobalModIcon(type);

            desc += "\n" + CustomFunx.GetGlobalModDescription(type);

            ++index;
        }

        // Hides the effect slots left over, up to two; with one trained mod, index stays at 1 and
        // only slot 1 is hidden.
        for (; index < 2; ++index)
        {
            trainingEffectImage[index].gameObject.SetActive(false);
        }

        GM.tooltipPopup.tooltips[tipImage.name] = desc + "</smallcaps>";
    }

    public void RemoveHero()
    {
        trainingItem.RemoveHero();
        LoadHeroData();
    }

    public void ShowSelectHeroPanel()
    {
        GM.dojoMgr.ShowAssignHeroPanel(this);
    }

    public void UpdateSlotProgress()
    {
        trainingItemLevelText.text = trainingItem.level.ToString();

        // The maintenance bar shows the fraction of effort done: with effortToNextLevel 100 and 25
        // left, the value is 0.75.
        trainingMaintenanceSlider.value = 1f - (trainingItem.effortToNextLevelLeft / trainingItem.effortToNextLevel);

        if (trainingItem.currentActivity == DojoActivity.repairing)
        {
            // While repairing, time left is the remaining effort divided by the global repair
            // rate.
            timeLeftUntilBreakingText.text = DisplayConversions.FormatTime_D_H_M_S(trainingItem.effortToNextLevelLeft / GM.dojoMgr.globalRepairRate);
        }
        else
        {
            if (trainingItem.assignedHeroId <= 0)
            {
                timeLeftUntilBreakingText.text = "--";
            }
            else
            {
                // Time to the item's next level is remaining effort over the global training rate,
                // divided by the hero's activity multiplier.
                timeLeftUntilBreakingText.text = DisplayConversions.FormatTime_D_H_M_S((trainingItem.effortToNextLevelLeft / GM.dojoMgr.globalTrainingRate) / CustomFunx.GetDojoActivityMult(trainingItem.assignedHero.activity, GM.dojoMgr.globalActivityBoost));

                if (curHeroProgress == null)
                {
                    curHeroProgress = trainingItem.assignedHero.GetDojoProgress(trainingItem.id);
                }

                // Hero progress runs faster on higher-level items, because every item level
                // multiplies speed by 1.1; level 2 gives 1.21.
                float itemMult = Mathf.Pow(1.1f, trainingItem.level);
                // One row per level tracked in the hero's progress; the UI arrays must be at least
                // that long.
                for (int i = 0; i < curHeroProgress.level.Count; ++i)
                {
                    trainingProgressSlider[i].gameObject.SetActive(true);
                    trainingProgressSlider[i].value = 1f - (curHeroProgress.effortToNextLevelLeft[i] / curHeroProgress.effortToNextLevel[i]);
                    trainingTimeLeftText[i].text = DisplayConversions.FormatTime_D_H_M_S((curHeroProgress.effortToNextLevelLeft[i] / GM.dojoMgr.globalTrainingRate / itemMult) / CustomFunx.GetDojoActivityMult(trainingItem.assignedHero.activity, GM.dojoMgr.globalActivityBoost), 1);
                    trainingLevelText[i].text = curHeroProgress.level[i].ToString();

                    // The effect value comes from the static item data for this effect index at
                    // the hero's current level.
                    trainingEffectText[i].text = trainingItemData.CalculateEffect(i, curHeroProgress.level[i]).ToString();
                }
            }
        }
    }
}
