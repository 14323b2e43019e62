/*
 * Shows one hero in a roster slot: avatar, name, class icon, current activity, and a revive
 * countdown with a dead sprite while the hero is dead. LoadHero binds a hero and enables the
 * buttons, UpdateHero redraws status, and ClearSlot blanks the slot and disables both buttons.
 * Clicks pass the bound hero to GM.heroMgr to open its details or to swap it by its slot index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HeroManagerSlot : MonoBehaviour
{
    public Hero hero;

    [SerializeField]
    private TMP_Text nameText;
    public Button heroButton;
    public Image heroImage;
    public Image statusImage;
    public Image classImage;
    public TextMeshProUGUI rezTimerText;
    public Button swapButton;
    public GameManager GM;
    public Sprite deadImage;

    public void LoadHero(Hero hero)
    {
        this.hero = hero;

        heroImage.sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar);
        heroImage.color = Color.white;
        nameText.text = hero.name;

        classImage.sprite = Resources.Load<Sprite>("Icons/Classes/" + hero.currentClass.id);
        classImage.color = Color.white;

        statusImage.color = Color.white;
        swapButton.interactable = true;
        heroButton.interactable = true;

        UpdateHero();
    }

    public void UpdateHero()
    {
        // A hero with an empty name counts as no hero: the reference is dropped but the visuals
        // are left as they were.
        if (hero.name == "")
        {
            hero = null;
            return;
        }
        if (hero.status == CombatStatus.dead)
        {
            rezTimerText.text = hero.rezTimer.FormatTimeInSeconds();
            statusImage.color = Color.clear;
            heroImage.sprite = deadImage;
        }
        else
        {
            // The avatar is reloaded because the dead branch replaced it with the dead sprite.
            heroImage.sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar);
            statusImage.color = Color.white;
            statusImage.sprite = Resources.Load<Sprite>("Icons/Activities/" + hero.activity);
            classImage.sprite = Resources.Load<Sprite>("Icons/Classes/" + hero.currentClassID);
            rezTimerText.text = " ";
        }

    }

    public void ClearSlot()
    {
        hero = null;
        heroButton.interactable = false;
        heroImage.sprite = null;
        nameText.text = "Empty";
        // Clear colors make the images invisible while they have no sprite.
        heroImage.color = Color.clear;
        classImage.color = Color.clear;
        statusImage.sprite = null;
        statusImage.color = Color.clear;
        rezTimerText.text = " ";
        DisableSwapButton();
    }

    public void ShowMyDetails()
    {
        GM.heroMgr.selectedHero = hero;
        GM.heroMgr.SwitchHeroDetailsPanel("overview");

    }

    public void SwapMe()
    {
        GM.heroMgr.SwapHeroesInList(GM.heroMgr.FindHeroManagerSlotIndex(hero));
    }

    public void DisableSwapButton()
    {
        swapButton.interactable = false;
    }

}
