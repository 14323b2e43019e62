/*
 * One active dungeon dive in the diver list. AdvanceProgress passes elapsed time to the
 * DiveInstance; a positive result reloads the whole slot through LoadInstance (name, rewards,
 * setting icon), while any other result only refreshes the time text and progress bar.
 * ToggleSetting flips whether the dive continues upwards or repeats the same level, and updates
 * the icon to match.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DiverSlot : MonoBehaviour
{
    public GameManager GM;
    public DiveInstance diveInstance;
    public Transform diverSlot;
    public Image heroImage;
    public Image settingImage;
    public Slider progressSlider;
    public TMP_Text dungeonNameText;
    public TMP_Text durationText;
    public Image[] stdRewardImages;
    public Image[] uniqueRewardImages;
    public Sprite continueUpwards;
    public Sprite redoSameLevel;

    /// <summary>
    /// Returns the DiveInstance's result unchanged so callers can act on it as well.
    /// </summary>
    public int AdvanceProgress(float duration, bool offline = false)
    {
        int success = diveInstance.AdvanceProgress(duration, GM, offline);        
        if (success > 0)
        {
            LoadInstance(diveInstance);
            return success;
        }

        UpdateSlot();
        return success;
    }
    public void HideSlot()
    {
        diverSlot.gameObject.SetActive(false);
        diveInstance = null;
    }
    public void LoadInstance(DiveInstance instance)
    {
        diverSlot.gameObject.SetActive(true);

        diveInstance = instance;

        heroImage.sprite = Resources.Load<Sprite>("Avatars/" + diveInstance.hero.avatar.ToString());
        dungeonNameText.text = "D" + diveInstance.dungeonID.ToString() + ": " + diveInstance.dungeonData.mapName;

        UpdateSlot();
        UpdateSettingImage();
        UpdateResources();
    }
    public void OpenDungeonPanel()
    {
        GM.dungeonDiverMgr.selectedInstance = diveInstance;
        GM.dungeonDiverMgr.ShowDungeonSelectionPanel(diveInstance.hero);
    }
    public void ToggleSetting()
    {
        diveInstance.continueUpwards = !diveInstance.continueUpwards;
        UpdateSettingImage();
    }
    /// <summary>
    /// Fills reward images in list order and hides the unused ones; each reward list must fit in
    /// its image array, since a longer list would index past its end.
    /// </summary>
    public void UpdateResources()
    {
        int count = 0;
        foreach (Resource resource in diveInstance.dungeonData.completionRewards)
        {
            stdRewardImages[count].gameObject.SetActive(true);
            stdRewardImages[count].sprite = CustomFunx.GetResourceSprite(resource.type);

            count++;
        }
        for (; count < stdRewardImages.Length; count++)
        {
            stdRewardImages[count].gameObject.SetActive(false);
        }

        count = 0;
        foreach (Resource resource in diveInstance.dungeonData.uniqueDiveRewards)
        {
            uniqueRewardImages[count].gameObject.SetActive(true);
            uniqueRewardImages[count].sprite = CustomFunx.GetResourceSprite(resource.type);

            count++;
        }
        for (; count < uniqueRewardImages.Length; count++)
        {
            uniqueRewardImages[count].gameObject.SetActive(false);
        }
    }
    public void UpdateSettingImage()
    {
        if (diveInstance.continueUpwards)
        {
            settingImage.sprite = continueUpwards;
        }
        else
        {
            settingImage.sprite = redoSameLevel;
        }
    }
    public void UpdateSlot()
    {
        // The text shows the effective time left, while the slider below uses the raw
        // durationLeft.
        durationText.text = DisplayConversions.FormatTime_D_H_M_S(diveInstance.GetEffectiveDurationLeft(), 2);

        // Fraction completed: 30 s left of 120 s gives 1 − 0.25 = 0.75.
        progressSlider.value = 1 - (diveInstance.durationLeft / diveInstance.durationTotal);
    }
}
