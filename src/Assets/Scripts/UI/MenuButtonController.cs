/*
 * Caches every MenuButton beneath this object, then passes unlock checks to all of them and alert
 * starts or stops to those whose requiredFeature matches. SlideInMenu moves slidingMenu to
 * menuInPosition with a 0.25 second eased tween, and does nothing when menuOut is already false.
 */
using UnityEngine;

public class MenuButtonController : MonoBehaviour
{
    public GameManager GM;
    public MenuButton[] menuButtons;
    public GameObject slidingMenu;
    public Vector3 menuInPosition;
    public bool menuOut;

    void Awake()
    {
        // Passing true also collects buttons on inactive objects, so hidden buttons still get
        // unlock checks and alerts.
        menuButtons = GetComponentsInChildren<MenuButton>(true);
    }

    public void CheckButtonUnlocks()
    {
        foreach (MenuButton button in menuButtons)
        {
            button.CheckUnlock();
        }
    }

    public void SetAlert(Feature feature, float time)
    {
        foreach (MenuButton button in menuButtons)
        {
            if (button.requiredFeature == feature)
            {
                button.Alert(time);
            }
        }
    }

    public void ClearAlert(Feature feature)
    {
        foreach (MenuButton button in menuButtons)
        {
            if (button.requiredFeature == feature)
            {
                button.StopAlerting();
            }
        }
    }

    //tuck the menu back in once a tab has been picked
    public void SlideInMenu()
    {
        if (!menuOut)
        {
            return;
        }
        menuOut = false;
        LeanTween.move(slidingMenu, menuInPosition, 0.25f).setEase(LeanTweenType.easeInOutSine);
    }
}
