/*
 * Controls one main-menu tab button. CheckUnlock enables it or greys it out according to its
 * feature, Alert starts a timed red and white blink that Update animates each frame, and Click
 * switches to the target tab and ends the blink. Alert sets alerting and alertTimeLeft, Update
 * counts down both timers, and StopAlerting only shortens the alert timer so that the next Update
 * frame does the shutdown. Big buttons blink and relabel their text; other buttons blink their
 * image and tint their icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuButton : MonoBehaviour
{
    public GameManager GM;
    public Feature requiredFeature;
    public CanvasGroup target;
    public Button menuButton;
    public Image menuIcon; // Used for flat design menu buttons
    public Image buttonImage; // Used for flat design menu buttons
    public TMP_Text menuButtonText; // Used for text menu buttons
    public bool bigButton;

    public bool alerting = false;
    public float alertTimeLeft; // Used to set time while the button is alerting. To mimic the Nostalgia thing, just set this to a big number when summoning the alert and call StopAlerting whenever on of the button is clicked
    public float swapTimeLeft; // Used to separate the speed of red/white swaps from how quickly time runs down
    void Update() // Handle the red flash alert
    {
        if (alerting == false)
        {
            return;
        }
        // When alerting is set but the timer is already at or below zero, nothing further happens.
        if (alertTimeLeft > 0f)
        {
            if (GM.currentTab == target) // If something else has navigated your character to the panel you're alerting for, just stop
            {
                // A tiny positive value rather than zero keeps control in this branch, so the
                // decrement below ends the alert in this same frame.
                alertTimeLeft = 0.001f;
            }
            alertTimeLeft -= Time.deltaTime;
            if (alertTimeLeft <= 0f)
            {
                // Clearing alerting makes Update return early from the next frame on.
                alerting = false;
                if (bigButton == true)
                {
                    menuButtonText.color = Color.white; // Reset blink incase
                }
                else
                {
                    buttonImage.color = Color.white; // Reset blink incase
                }
            }
            else
            {
                // swapTimeLeft runs on its own clock: whenever it reaches zero the colour flips
                // and the clock restarts at 0.33 s, so a default 8 s alert flips about 24 times.
                // Alert doesn't reset it, so the first flip comes whenever the leftover value runs
                // out.
                swapTimeLeft -= Time.deltaTime;
                if (swapTimeLeft <= 0f)
                {
                    if (bigButton == true)
                    {
                        if (menuButtonText.color == Color.white)
                        {
                            menuButtonText.color = Color.red;
                        }
                        else
                        {
                            menuButtonText.color = Color.white;
                        }
                        swapTimeLeft = .33f;
                    }
                    else
                    {
                        if (buttonImage.color == Color.white)
                        {
                            buttonImage.color = Color.red;
                        }
                        else
                        {
                            buttonImage.color = Color.white;
                        }
                        swapTimeLeft = .33f;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Calling it again while alerting only resets the timer.
    /// </summary>
    public void Alert(float time = 8f) // Use this to summon an alert. Pass float to adjust time
    {
        if (requiredFeature == Feature.fortress && GM.fortressMgr.TotalBuildingBuilt() < 3) // This feature doesn't have a meaningful unlock attatched to telling us when to open it
        {
            return;
        }
        // Fortress alerts are dropped while fewer than three buildings are built.
        alerting = true;
        alertTimeLeft = time;
    }
    public void CheckUnlock() // Called when player loads and when the player levels up
    {
        // Special buttons are always clickable and keep their look untouched.
        if (requiredFeature == Feature.special)
        {
            menuButton.interactable = true;
            return;
        }
        bool unlock;
        // Inventory is gated by a player unlock flag instead of a feature entry, so it is checked
        // separately.
        if (requiredFeature == Feature.inventory)
        {
            unlock = GM.player.IsUnlocked(Unlocks.inventory);
        }
        else
        {
            unlock = GM.player.GetFeature(requiredFeature).unlocked;
        }
        if (unlock == true)
        {
            menuButton.interactable = true;
            // Big buttons take the feature's real name when unlocked and a joke label when locked;
            // a feature with no case keeps its old text, though the colour still changes.
            if (bigButton == true)
            {
                menuButtonText.color = Color.white;
                switch(requiredFeature)
                {
                    case Feature.airships:
                        menuButtonText.text = "Airships";
                        break;
                    case Feature.artifacts:
                        menuButtonText.text = "Artifacts";
                        break;
                    case Feature.blacksmith:
                        menuButtonText.text = "Blacksmith";
                        break;
                    case Feature.blessings:
                        menuButtonText.text = "Blessings";
                        break;
                    case Feature.dojo:
                        menuButtonText.text = "DoughJough";
                        break;
                    case Feature.dungeonDiving:
                        menuButtonText.text = "Divers Den";
                        break;
                    case Feature.expedition:
                        menuButtonText.text = "Expeditions";
                        break;
                    case Feature.computing:
                        menuButtonText.text = "Computing";
                        break;
                    case Feature.fortress:
                        menuButtonText.text = "Fortress";
                        break;
                    case Feature.garden:
                        menuButtonText.text = "Garden";
                        break;
                    case Feature.inventory:
                        menuButtonText.text = "Inventory";
                        break;
                    case Feature.library:
                        menuButtonText.text = "Library";
                        break;
                    case Feature.marketplace:
                        menuButtonText.text = "Market";
                        break;
                    case Feature.research:
                        menuButtonText.text = "Research";
                        break;
                }
            }
            else
            {
                // Small buttons show lock state only through the icon tint: white when unlocked,
                // black when locked.
                menuIcon.color = Color.white;
            }
        }
        else
        {
            menuButton.interactable = false;
            if (bigButton == true)
            {
                menuButtonText.color = Color.gray;
                switch(requiredFeature)
                {
                    case Feature.airships:
                        menuButtonText.text = "No Means No";
                        break;
                    case Feature.artifacts:
                        menuButtonText.text = "Farts";
                        break;
                    case Feature.blacksmith:
                        menuButtonText.text = "Sculpted Poo";
                        break;
                    case Feature.blessings:
                        menuButtonText.text = "Nothing";
                        break;
                    case Feature.dojo:
                        menuButtonText.text = "Don't Go";
                        break;
                    case Feature.dungeonDiving:
                        menuButtonText.text = "Faceplant";
                        break;
                    case Feature.expedition:
                        menuButtonText.text = "Get Lost!";
                        break;
                    case Feature.computing:
                        menuButtonText.text = "Divide by 0";
                        break;
                    case Feature.fortress:
                        menuButtonText.text = "Locky Locked";
                        break;
                    case Feature.garden:
                        menuButtonText.text = "Not a Tumor";
                        break;
                    case Feature.inventory:
                        menuButtonText.text = "Zero Things";
                        break;
                    case Feature.library:
                        menuButtonText.text = "Emptiness";
                        break;
                    case Feature.marketplace:
                        menuButtonText.text = "Too Poor";
                        break;
                    case Feature.research:
                        menuButtonText.text = "Dumb Stuff";
                        break;
                }
            }
            else
            {
                menuIcon.color = Color.black;
            }
        }
    }
    public void Click() // Navigates to the target canvas group and stops blinking if blinking
    {
        GM.ChangeTabs(target);
        StopAlerting();
    }
    public void StopAlerting() // Stops alert
    {
        // Doesn't clear alerting: the next Update drops the timer below zero and restores white,
        // and if no alert is running the value waits until the next Alert overwrites it.
        alertTimeLeft = .001f;
    }
}
