/*
 * Tracks three unlockable pages with ids 5, 12 and 31. Pages 5 and 31 unlock once feature upgrade
 * 2000 passes level 0 in the blacksmith or the artifactory, and page 12 unlocks through an unlock
 * flag. ShowPageWindow opens a panel filled with the page's name, description and bonus from
 * AtPage, and ClosePageWindow hides it again. UpdatePages recounts how many of the three
 * conditions hold.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PageMgr : MonoBehaviour
{
    // manage unlockable AT pages

    public readonly int totalPages = 3;
    public GameManager GM;

    [Header("Fragments")]
    public CanvasGroup pagePanel;
    public TMP_Text pageNameText;
    public TMP_Text pageDescText;
    public TMP_Text pageBonusText;
    /// <summary>
    /// Rebuilt from zero on every UpdatePages call rather than incremented as pages unlock.
    /// </summary>
    public int currentPages;

    public bool isOpen = false;

    public void Awake()
    {
        // The panel object is made active and then closed through TabSwitcher, so it starts
        // hidden.
        pagePanel.gameObject.SetActive(true);
        GM.TabSwitcher(pagePanel, false, false);
    }

    public void ClosePageWindow()
    {
        GM.TabSwitcher(pagePanel, false, false);
        isOpen = false;
    }

    public bool IsPageUnlocked(int id)
    {
        // Any id other than 5, 12 or 31 falls through and returns false.
        switch (id)
        {
            case 5:
                if (GM.player.blacksmith.GetFeatureUpgrade(2000).level > 0)
                {
                    return true;
                }
                break;
            case 12:
                if (GM.player.IsUnlocked(Unlocks.AtPage12))
                {
                    return true;
                }
                break;
            case 31:
                if (GM.player.artifactory.GetFeatureUpgrade(2000).level > 0)
                {
                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }

    public void ShowPageWindow(int id)
    {
        GM.TabSwitcher(pagePanel, true, false);
        isOpen = true;
        // For an id without a case in AtPage, name, desc and bonus stay unset and those values are
        // written to the texts.
        AtPage page = new(id);
        pageNameText.text = page.name;
        pageDescText.text = page.desc;
        pageBonusText.text = page.bonus;
    }

    public void UpdatePages()
    {
        // Checks the same three conditions as IsPageUnlocked, so the two must be changed together
        // to stay consistent.
        currentPages = 0;
        if (GM.player.blacksmith.GetFeatureUpgrade(2000).level > 0)
        {
            currentPages++;
        }
        if (GM.player.artifactory.GetFeatureUpgrade(2000).level > 0)
        {
            currentPages++;
        }
        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            currentPages++;
        }
    }
}
public class AtPage
{
    public int id;
    public string name;
    public string desc;
    public string bonus;
    /// <summary>
    /// The text for each id is fixed here. Any other id keeps only its id and leaves all three
    /// strings unset.
    /// </summary>
    public AtPage(int id)
    {
        this.id = id;
        switch (id)
        {
            case 5:
                name = "Foundational Page";
                desc = "This page contains secrets that will improve your blacksmithing efforts considerably!  You can also make out some words that appear to detail the foundation of the world and how that knowledge could help defeat the Stupidologists, but the important bits are obscured by stains.";
                bonus = "1.69x to all blacksmith bonuses!";
                break;
            case 12:
                name = "Wanderlust Page";
                desc = "This page contains secrets that will improve your expedition efforts considerably!  You can also make out some words that appear to detail experiencing far corners of the world and how that knowledge could help defeat the Stupidologists, but the important bits are obscured by stains.";
                bonus = "1.42x to all expedition team upgrade bonuses!";
                break;
            case 31:
                name = "Metaphysical Page";
                desc = "This page contains secrets that will improve your artificing efforts considerably!  You can also make out some words that appear to describe how the concepts of being, knowing, substance, cause, identity, time, and space can work together to defeat the Stupidologists, but the important bits are obscured by stains.";
                bonus = "2x all charge speed and 1.069x artifact power!";
                break;
            default:
                break;
        }
    }
}
