/*
 * One hero entry in the dojo's assign-hero list. LoadHero fills in the avatar, activity icon,
 * activity multiplier and current training icon, and writes tooltip text keyed by the image names
 * that Awake assigns. SelectThisHero moves the hero: it removes them from any training item they
 * hold, loads them into the manager's selected training item, closes the panel and rebuilds the
 * dojo view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DojoHeroSlot : MonoBehaviour
{
    public GameManager GM;
    public Hero hero;
    public Image heroImage;
    public Image activityImage;
    public TMP_Text activityMultText;
    public Image currentTrainingImage;
    
    /// <summary>
    /// The image names set here serve as keys into the tooltip dictionary that LoadHero fills.
    /// </summary>
    private void Awake()
    {
        heroImage.name = CustomFunx.GetRandomNumber(434, 435).ToString();
        activityImage.name = CustomFunx.GetRandomNumber(435, 436).ToString();
        currentTrainingImage.name = CustomFunx.GetRandomNumber(436, 437).ToString();
    }

    public void HideSlot()
    {
        gameObject.SetActive(false);
        hero = null;
    }
    public void LoadHero(Hero loadedHero)
    {
        gameObject.SetActive(true);
        hero = loadedHero;

        heroImage.sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar.ToString());
        activityImage.sprite = Resources.Load<Sprite>("Icons/Activities/" + hero.activity.ToString());

        GM.tooltipPopup.tooltips[activityImage.name] = DisplayConversions.ActivityName(hero.activity);
        activityMultText.text = DisplayConversions.Percentage(CustomFunx.GetDojoActivityMult(hero.activity, GM.dojoMgr.globalActivityBoost), 0);

        GM.tooltipPopup.tooltips[heroImage.name] = hero.name + "\n" + hero.currentClassData.className;

        TrainingItem trainingItem = GM.player.dojo.GetHeroTrainingItem(hero.id);
        // A hero with no training item gets a placeholder icon and a "Not currently training"
        // tooltip.
        if (trainingItem == null)
        {
            currentTrainingImage.sprite = Resources.Load<Sprite>("Icons/UI/NotFound");
            GM.tooltipPopup.tooltips[currentTrainingImage.name] = "Not currently training";
        }
        else
        {
            currentTrainingImage.sprite = Resources.Load<Sprite>("Icons/UI/Dojo/" + trainingItem.id.ToString());
            TrainingItemData db = TrainingItemData.GetTrainingItemData(trainingItem.id);
            GM.tooltipPopup.tooltips[currentTrainingImage.name] = db.name;
        }
    }
    public void SelectThisHero()
    {
        if (hero == null)
        {
            return;
        }
        // Heroes with id 0 cannot be assigned.
        if (hero.id == 0)
        {
            return;
        }

        TrainingItem currentTrainingItem = GM.player.dojo.GetHeroTrainingItem(hero.id);
        if (currentTrainingItem != null)
        {
            // Frees the hero's current training item first, so the hero is not assigned to two
            // items at once.
            currentTrainingItem.RemoveHero();
        }

        GM.dojoMgr.selectedTrainingItem.LoadHero(hero);
        GM.dojoMgr.CloseAssignHeroPanel();
        GM.dojoMgr.SetupOnStartup();
    }
}
