/*
 * Drives the overview tab, which shows per-feature experience bars and alerts, alert icons, a list
 * of unlocked pages, a plot review list and a shared text box. SetupOnStartup binds each feature
 * box to its player feature. After that, Update and ActivateTab refresh the bars and alert icons
 * from the player state and the generalAlerts list held on GameManager's side. Other code records
 * alerts by id through AddGeneralAlert and ClearGeneralAlert. UpdateGeneralAlerts then shows the
 * icon whose array index equals the alert id. Plot buttons are created each time the plot panel
 * opens and destroyed when it closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// responsible for overview tab showing feature progress
public class OverviewManager: MonoBehaviour
{
    public GameManager GM;
    [Header("Overview Tab")]
    public List<string> savedPopUpList = new();
    public Transform featureBoxesContainer;
    /// <summary>
    /// Filled in Awake in hierarchy order, so the child order under featureBoxesContainer fixes
    /// which feature each hard-coded index in SetupOnStartup gets.
    /// </summary>
    private FeatureAlertBox[] featureBoxes;
    public Transform[] generalAlertImages;
    /// <summary>
    /// Holds at most one entry per id, because AddGeneralAlert overwrites a matching id instead of
    /// appending.
    /// </summary>
    public List<Alert> generalAlerts = new();
    private readonly float refreshPeriod = 5f;
    /// <summary>
    /// Starting above zero shortens the first wait. With a period of 5, the first timed refresh
    /// comes after just over 2 seconds of the tab being open.
    /// </summary>
    private float refreshTime = 3f;
    public GameObject overviewBox;
    public TMPro.TextMeshProUGUI overviewTextbox;
    public TMPro.TextMeshProUGUI overviewTextboxHeader;
    public TMPro.TextMeshProUGUI ATfragmentText;
    public TMPro.TextMeshProUGUI DoDText;
    public int NPCsUnlocked;

    [Header("AT Page Panel")]
    public CanvasGroup atPagePanel;
    public Transform atGridContainer;
    /// <summary>
    /// Index i in this array is treated as page i by ShowAtPage.
    /// </summary>
    private Image[] atPageItem;

    // PlotReview
    public GameObject plotReviewPanel;
    public Transform plotButtonBox;
    public GameObject plotButtonPrefab;

    public Sprite atPage;
    public Sprite question;

    private void Awake()
    {
        // Children are looked up once, so boxes added later are not picked up.
        featureBoxes = featureBoxesContainer.GetComponentsInChildren<FeatureAlertBox>();
        atPageItem = atGridContainer.GetComponentsInChildren<Image>();
        atPagePanel.gameObject.SetActive(true);
        // Hands the panel to TabSwitcher as closed right after activating it, so it starts in the
        // same state that CloseAtPanel leaves.
        GM.TabSwitcher(atPagePanel, false, false);
    }

    private void Start()
    {
        // A zero duration with the tween flag off hides both panels at once on load.
        CustomFunx.HideObject(plotReviewPanel, 0, false);
        CustomFunx.HideObject(overviewBox, 0, false);
    }

    /// <summary>
    /// Needs at least 18 feature boxes under the container, since indices 0 through 17 are used
    /// directly.
    /// </summary>
    public void SetupOnStartup()
    {
        // this is called from GM startup

        // feature boxes
        featureBoxes[0].LoadFeature(GM.player.GetFeature(Feature.fortress));
        featureBoxes[1].LoadFeature(GM.player.GetFeature(Feature.tavern));
        featureBoxes[2].LoadFeature(GM.player.GetFeature(Feature.quests));
        featureBoxes[3].LoadFeature(GM.player.GetFeature(Feature.blacksmith));
        featureBoxes[4].LoadFeature(GM.player.GetFeature(Feature.alchemy));
        featureBoxes[5].LoadFeature(GM.player.GetFeature(Feature.armory));
        featureBoxes[6].LoadFeature(GM.player.GetFeature(Feature.artifacts));
        featureBoxes[7].LoadFeature(GM.player.GetFeature(Feature.bazaar));
        featureBoxes[8].LoadFeature(GM.player.GetFeature(Feature.apothecary));
        featureBoxes[9].LoadFeature(GM.player.GetFeature(Feature.expedition));
        featureBoxes[10].LoadFeature(GM.player.GetFeature(Feature.research));
        featureBoxes[11].LoadFeature(GM.player.GetFeature(Feature.blessings));
        featureBoxes[12].LoadFeature(GM.player.GetFeature(Feature.dungeonDiving));
        featureBoxes[13].LoadFeature(GM.player.GetFeature(Feature.library));
        featureBoxes[14].LoadFeature(GM.player.GetFeature(Feature.garden));
        featureBoxes[15].LoadFeature(GM.player.GetFeature(Feature.computing));
        featureBoxes[16].LoadFeature(GM.player.GetFeature(Feature.relics));
        featureBoxes[17].LoadFeature(GM.player.GetFeature(Feature.dojo));

        // exp bars and general alert images
        UpdateFeatureExpBars();
        // Runs the same refresh as ActivateTab, so the bars and icons are correct before the tab
        // is first opened.
        UpdateGeneralAlerts();
    }

    private void Update()
    {
        // check if tab is open
        if (GM.currentTab == GM.overviewGroup)
        {
            refreshTime += Time.deltaTime;
            // The timer only advances while the overview tab is current. Time spent on other tabs
            // does not count toward the next refresh.
            if (refreshTime > refreshPeriod)
            {
                UpdateFeatureExpBars();
                UpdateGeneralAlerts();
                // Resetting to 0 rather than subtracting the period drops any overshoot. Each
                // later refresh comes at least 5 seconds after the previous one.
                refreshTime = 0;
            }
        }
    }

    public void ActivateTab()
    {
        UpdateFeatureExpBars();
        UpdateGeneralAlerts();
        // UpdateOverviewProgress writes a zero count into ATfragmentText. The page-count line
        // below runs after it and overwrites that text.
        UpdateOverviewProgress();

        BGMcontroller.Instance.SwapMusic(AudioTrack.overview, GM.player.settings.audioVolume);

        // Page Stuff
        GM.pageMgr.UpdatePages();
        ATfragmentText.text = GM.pageMgr.currentPages.ToString() + " / 42";
        GM.tooltipPopup.tooltips["ATfragmentInfo"] = "Awesome Theory pages are powerful and provide huge bonuses.  " + GM.pageMgr.totalPages + " are currently obtainable.\n\nClick this button for more details";
    }

    /// <summary>
    /// Makes the id unique: an existing alert gets its text replaced in place, and otherwise a new
    /// one is appended.
    /// </summary>
    public void AddGeneralAlert(int id, string text)
    {
        foreach (var item in generalAlerts)
        {
            if (item.id == id)
            {
                item.alertText = text;
                return;
            }
        }
        generalAlerts.Add(new Alert(id, text));
    }

    public void ClearGeneralAlert(int id)
    {
        Alert a = GetGeneralAlert(id);
        if (a != null)
        {
            generalAlerts.Remove(a);
        }
    }

    public Alert GetGeneralAlert(int id)
    {
        // Returns null when no alert has this id. ClearGeneralAlert and UpdateGeneralAlerts both
        // rely on that to mean "no alert".
        return generalAlerts.Find(alert => alert.id == id);
    }

    public void UpdateFeatureExpBars()
    {
        foreach (FeatureAlertBox box in featureBoxes)
        {
            box.UpdateXpBar();
            box.UpdateAlerts();
        }
    }

    public void CloseAtPanel()
    {
        GM.TabSwitcher(atPagePanel, false, false);
    }

    public void ClosePlotBoxPanel()
    {
        CustomFunx.HideObject(plotReviewPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        // clean out all the buttons
        foreach (Transform slot in plotButtonBox.GetComponentsInChildren<Transform>())
        {
            if (slot != plotButtonBox.transform)
            {
                Destroy(slot.gameObject);
            }
        }
    }

    public GameObject GeneratePlotButtonPrefab()
    {
        // create new gameobject 
        var pos = new Vector3(0, 0, 1);
        GameObject newBut = Instantiate (plotButtonPrefab, pos, Quaternion.identity);
        // Passing false keeps local values, so pos acts as a local position (z = 1) under
        // plotButtonBox rather than a world position.
        newBut.transform.SetParent(plotButtonBox.transform, false);
        return newBut;
    }

    public void HideOverviewTextBox()
    {
        CustomFunx.HideObject(overviewBox, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
    }

    public void ShowAtPage()
    {
        GM.TabSwitcher(atPagePanel, true, false);
        for (int i = 0; i < atPageItem.Length; i++)
        {
            // Locked pages get the placeholder sprite and an empty tooltip. This clears any text a
            // page kept from an earlier call.
            if (GM.pageMgr.IsPageUnlocked(i))
            {
                atPageItem[i].sprite = atPage;
                AtPage a = new(i);
                GM.tooltipPopup.tooltips[atPageItem[i].name] = a.name + "\n\n" + a.desc + "\n\n" + a.bonus;
            }
            else
            {
                atPageItem[i].sprite = question;
                GM.tooltipPopup.tooltips[atPageItem[i].name] = "";
            }
        }
    }

    public void ShowOverviewTextBox(string which)
    {
        CustomFunx.ShowObject(overviewBox, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        if (which == "popups")
        {
            overviewTextboxHeader.text = "Last 20 Popups";
            StringBuilder builder = new();
            // Reversed so the last entry in savedPopUpList is listed first. Each popup is followed
            // by a blank line.
            foreach (string text in savedPopUpList.Reverse<string>())
            {
                builder.AppendLine(text).AppendLine();
            }
            overviewTextbox.text = builder.ToString();
        }
        else if (which == "thanks")
        {
            overviewTextboxHeader.text = "Special Thanks";
            overviewTextbox.text = "RedFalcon - Co-creator of the original Awesome Theory in 2007.  Responsible for much of the lore and original ideas.\n\nPixelwright - Early Awesome Theory contributor.  Created many art concepts and assets like Mr. Barfy and others.\n\nMoonbeam, Quillfox, Tarnrider & emberwisp - earliest testers and idea generation/discussion people.\n\nBrackenly - found 10x more bugs than anyone else (maybe more).\n\nHumble Bundle - almost all of my art assets came from here at very good prices.\n\ngame-icons.net - A decent chunk of the more simple icons I use came from here, an awesome site.";
        }
        else if (which == "devNotes")
        {
            overviewTextboxHeader.text = "Developer Notes";
            overviewTextbox.text = "Currently, the web version will only save for a single person and starting a new game or clearing your cache will wipe out your game.  You can download your save file, but you can't upload it back to the web.  So you can only use this file to continue on the standalone version.  Cloud saving exists on the standalone build but is limited to once a day for now - the purpose is for catastrophic loss prevention.\n\nI have broken saves several times in the past, but I hope to not have to do that again until perhaps before the first real release.  Fingers crossed!\n\nA note on AI - I have used some AI generated images in places.  It is not my first choice - I've bought asset bundles, but sometimes nothing I have will suffice.  My intent is to replace all AI generated images with licensed work by a human if this game ever makes me any money\n\nThere are debug functions available via a button in the settings screen to speed things up.  Feel free to use for testing purposes.\n\nI'm looking forward to your feedback!  Use the Discord button below to join my server and tell me how much the game sucks!";
        }
        else if (which == "globalBonuses")
        {
            StringBuilder builder = new();
            foreach (GlobalModifier modifier in GM.globalMods)
            {
                // Modifiers of type none are skipped before any values are read.
                if (modifier.modifier != GlobalModTypes.none)
                {
                    string desc = CustomFunx.GetGlobalModDescription(modifier.modifier);
                    string thisBonus = "";
                    // Only a multiplier above 1 or an addition above 0 is shown. For example, a
                    // multiplier of 1.5 with addition 0 produces only the multiplier text, and 1
                    // with 0 produces no line at all.
                    if (modifier.GetMultValue(false, GM) > 1)
                    {
                        thisBonus += DisplayConversions.Xmult(modifier.GetMultValue(false, GM), 2) + " ";
                    }
                    if (modifier.GetAddValue(false, GM) > 0)
                    {
                        thisBonus += "+" + modifier.GetAddValue(false, GM).ToString();
                    }
                    if (thisBonus != "")
                    {
                        builder.AppendLine(thisBonus + " " + desc);
                    }
                }
            }

            overviewTextboxHeader.text = "Global Modifier Bonus Summary";
            overviewTextbox.text = builder.ToString();
        }
    }

    public void ShowPlotBoxPanel()
    {
        // Buttons are built fresh from plotProgress on every open, in list order.
        // ClosePlotBoxPanel removes them again.
        CustomFunx.ShowObject(plotReviewPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        // create new buttons for each plot progress entry
        foreach (PlotProgress plot in GM.player.plotProgress)
        {
            GameObject button = GeneratePlotButtonPrefab();
            button.GetComponent<PlotButtonSlot>().SetUpButton(plot, GM);
        }
    }

    public void UpdateGeneralAlerts()
    {
        int index = 0;
        // Image position doubles as alert id, so image 0 reflects alert id 0 and so on. Alerts
        // with ids at or beyond the image count are never shown here.
        foreach (Transform image in generalAlertImages)
        {
            // see if the stats contain an alert
            Alert a = GetGeneralAlert(index);
            if (a == null)
            {
                image.gameObject.SetActive(false);
            }
            else
            {
                image.gameObject.SetActive(true);
                // The tooltip is keyed by the image's GameObject name, so every alert image needs
                // a distinct name.
                GM.tooltipPopup.tooltips[image.name] = a.alertText;
            }
            index++;
        }
    }

    public void UpdateOverviewProgress()
    {
        ATfragmentText.text = "0 / 42";
        GM.heroMgr.DisplayNPCs();
        int DoDheroes = NPCsUnlocked + GM.player.heroes.Count;
        // The "n0" format prints the sum without decimals, with group separators from the current
        // culture, e.g. 1234 becomes "1,234" in an English culture.
        DoDText.text = DoDheroes.ToString("n0") + " / 69";
    }

}
