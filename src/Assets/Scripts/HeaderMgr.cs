/*
 * Drives the game's header bar: it shows or hides header sections from the player's unlock and
 * progress state, fills the rotating standard-resource boxes, swaps in special containers, lists
 * particle milestones, and shows faction, worker and time-mullet status. Start caches the
 * ResourceBox and milestone row components, and SetupOnStartup then reads the player state once
 * into cached flags and the particles resource, so both must have run before tab, milestone or
 * worker updates work. Every tab change goes through ShowTab, which uses currentTab and
 * currentBoxGroup to pick which containers to hide and show before AssignStandardResources fills
 * the active box group. Visibility changes go through CustomFunx.ShowObject and HideObject, which
 * receive the player's leanTween setting on each call.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Manages the header bar: resources, workers, faction, particles and time mullets.
public class HeaderMgr : MonoBehaviour
{
    /// <summary>
    /// Central access point for the player data, settings, managers, tooltips and game speed that
    /// every method here reads or writes.
    /// </summary>
    public GameManager GM;
    [Header("PlayerIcon")]
    public Transform playerIconBox;
    public Image playerIcon;
    public Transform notificationIcon;
    [Header("TimeMullets")]
    public Transform timeMulletsBox;
    public Button timeMulletsButton;
    public TMP_Text timeMulletsButtonText;
    public TMP_Text timeMulletsText;
    [Header("Faction")]
    public Image factionIcon;
    public Transform noFactionLabel;
    [Header("Particles")]
    public Transform particleContainer;
    public ResourceBox particleBox;
    [Header("Workers")]
    public Transform workerContainer;
    public TextMeshProUGUI workerText;
    [Header("Standard Resources")]
    // Standard
    public Transform stdResContainer1;
    /// <summary>
    /// Filled in Start from the children of stdResContainer1; AssignStandardResources indexes slots
    /// 0 to 5, so the container needs at least six ResourceBox components.
    /// </summary>
    ResourceBox[] resBoxGroup1;
    public Transform stdResContainer2;
    ResourceBox[] resBoxGroup2;
    /// <summary>
    /// Only ever 1 or 2 and flipped only by ManualRotate, so each manual rotation draws the new tab
    /// into the other container. ShowTab reads it to pick which container to show, and
    /// AssignStandardResources reads it to pick which array to fill. currentTab, declared below,
    /// holds the tab now shown: 0 to 8 are standard resource tabs and 9 to 12 are special
    /// containers.
    /// </summary>
    int currentBoxGroup = 1; // Used to determine which is active

    // Special
    int currentTab = 0;
    [Header("Special Resources")]
    public Transform blacksmithContainer;
    /// <summary>
    /// Shown in place of the standard resources when the tab is 10.
    /// </summary>
    public Transform divingContainer;
    public Transform gardenContainer;
    /// <summary>
    /// Shown in place of the standard resources when the tab is 12, the highest special tab that
    /// ShowTab and HideTab handle.
    /// </summary>
    public Transform computingContainer;
    [Header("ParticlePanel")]
    public CanvasGroup particlePanel;
    public Transform milestoneBox;
    /// <summary>
    /// Public, but Start replaces the array with the rows found under milestoneBox, so values set
    /// in the inspector are discarded.
    /// </summary>
    public ParticleMilestoneRow[] particleMilestoneRows;
    [Header("Particle Panel")]
    public Resource particles;
    [Header("Rotation Area")]
    public Transform rotationBox;

    // Cached unlocks
    [Header("Cached Unlocks")]
    bool particle = false;
    /// <summary>
    /// These flags are assigned only in SetupOnStartup, so an unlock gained later is not reflected
    /// here until that method runs again. The workers flag gates UpdateWorkerHeaderText and the
    /// marketplace flag decides the third argument for the market boxes on tab 8.
    /// </summary>
    bool workers = false;
    bool mullets = false;
    bool marketplace = false;

    void Awake()
    {
        // The panel object is switched on before handing it to TabSwitcher, which is called here
        // with the same first argument as HideParticleMilestonePanel but true as its third.
        particlePanel.gameObject.SetActive(true);
        GM.TabSwitcher(particlePanel, false, true);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The default GetComponentsInChildren overload skips components on inactive objects, so
        // the count and order of boxes match the hierarchy as it stands when Start runs.
        resBoxGroup1 = stdResContainer1.GetComponentsInChildren<ResourceBox>();
        resBoxGroup2 = stdResContainer2.GetComponentsInChildren<ResourceBox>();
        particleMilestoneRows = milestoneBox.GetComponentsInChildren<ParticleMilestoneRow>();
    }

    // Determines which objects are shown / started
    // This is ONLY called on StartNewGame or LoadGame.
    public void SetupOnStartup()
    {
        // Setting Cached
        particle = GM.player.IsUnlocked(Unlocks.particles);
        workers = GM.player.IsUnlocked(Unlocks.workers);
        mullets = GM.player.IsUnlocked(Unlocks.mullets);
        marketplace = GM.player.GetFeature(Feature.marketplace).unlocked;

        // Cached so the milestone panel can read the live amount without looking the resource up
        // again.
        particles = GM.player.GetResource(ResourceType.particles);

        // Particles
        if (particle)
        {
            particleContainer.gameObject.SetActive(true);
            // The particle box is bound only when particles are unlocked; otherwise its container
            // is simply hidden.
            particleBox.AssignResource(GM.player.GetResource(ResourceType.particles), 1, false);
        }
        else { particleContainer.gameObject.SetActive(false); }

        // Workers - Updated via overviewmgr on change.
        if (workers)
        {
            // Only the container is toggled here; the text inside is written by
            // UpdateWorkerHeaderText.
            workerContainer.gameObject.SetActive(true);
        }
        else
        {
            workerContainer.gameObject.SetActive(false);
        }

        // Standard Resources - ONLY START IF MULLETS ARE UNLOCKED!
        if (mullets)
        {
            // The rotation box follows the same mullets flag, so tabs cannot be rotated while the
            // standard resources are hidden. Only the first container is switched on here; ShowTab
            // below decides which group is finally visible.
            stdResContainer1.gameObject.SetActive(true);
            rotationBox.gameObject.SetActive(true);
        }
        else
        {
            stdResContainer1.gameObject.SetActive(false);
            rotationBox.gameObject.SetActive(false);
        }

        // The time-mullet box is driven by plot progress entry 130 being unlocked, and the player
        // icon box below by hint 11120 being completed; both are recomputed on each startup or
        // load.
        if (GM.player.GetPlotProgress(130).unlocked) { timeMulletsBox.gameObject.SetActive(true); }
        else { timeMulletsBox.gameObject.SetActive(false);  }

        if (GM.player.GetHint(11120).completed) { playerIconBox.gameObject.SetActive(true); }
        else { playerIconBox.gameObject.SetActive(false); }

        // Run after the cached flags are set, because ShowTab and ToggleTimeMullets depend on
        // state read above.
        ShowFactionOnHeader();
        // Restores the tab saved in settings. On a fresh component currentTab is 0, so a saved tab
        // of 9 or more hides the standard containers through HideTab(0) and shows the special one.
        ShowTab(GM.player.settings.lockedHeaderTab);

        // Passing true applies the stored on/off state without flipping it.
        ToggleTimeMullets(true);
    }

    public void EndSpecialRotation()
    {
        // Brings back the rotation controls hidden by InitiateSpecialRotation, then returns from
        // the special tab to the tab saved in settings.
        CustomFunx.ShowObject(rotationBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        ShowTab(GM.player.settings.lockedHeaderTab);
    }

    public void HideParticleMilestonePanel() { GM.TabSwitcher(particlePanel, false, false); }

    public void InitiateSpecialRotation(int speicalId)
    {
        // Returns early when the requested special tab is already the current one, so the rotation
        // box is not hidden a second time.
        if (currentTab == speicalId) { return; } // Unnecessary
        // Hides the rotation controls while a special tab is forced, so the player cannot rotate
        // away from it until EndSpecialRotation runs.
        CustomFunx.HideObject(rotationBox.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        ShowTab(speicalId);
    }

    public void HideTab(int tab)
    {
        // Reads the tab that is being left. ShowTab calls this before it updates currentTab.
        switch (tab)
        {
            // Every standard tab shares the two std containers, so both are hidden whichever group
            // is active. Tab values outside 0 to 12 fall through to default and change nothing.
            case 0: case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8:
                // Hide std resources
                CustomFunx.HideObject(stdResContainer1.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
                CustomFunx.HideObject(stdResContainer2.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
                return;
            case 9: // Hide blacksmith
                CustomFunx.HideObject(blacksmithContainer.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
                return;
            case 10: // hide deep sea diving
                CustomFunx.HideObject(divingContainer.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
                return;
            case 11: // hide garden
                CustomFunx.HideObject(gardenContainer.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
                return;
            case 12: // computing
                CustomFunx.HideObject(computingContainer.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
                return;
            default:
                return;
        }
    }

    public void ManualRotate()
    {
        // Alternates the container group, so the newly chosen tab is drawn into the container that
        // was hidden while the old one fades out.
        if (currentBoxGroup == 1)
        {
            currentBoxGroup = 2;
        }
        else { currentBoxGroup = 1; }

        // Advances from the saved tab, not from currentTab, so rotating while a special tab is
        // shown continues the standard cycle.
        int newTab = GM.player.settings.lockedHeaderTab + 1;
        // Wraps past the last standard tab. For example, a saved tab of 8 gives 9, which becomes 0
        // here.
        if (newTab > 8) { newTab = 0; }
        // Tab 8 holds the market resources and is skipped when the marketplace is locked: a saved
        // tab of 7 gives 8, which becomes 0. This reads the feature state live rather than the
        // cached marketplace flag.
        if (newTab > 7 && !GM.player.GetFeature(Feature.marketplace).unlocked) { newTab = 0; } // If marketplace not unlocked...
        // The new tab is stored in settings before it is shown, so SetupOnStartup and
        // EndSpecialRotation return to it later.
        GM.player.settings.SetLockedHeaderTab(newTab);
        ShowTab(newTab);
    }

    public void ShowParticleMilestonePanel()
    {
        // Shown with false as the third TabSwitcher argument, where Awake passes true.
        GM.TabSwitcher(particlePanel, true, false); // Show particle milestone panel

        // Show all unlocks
        
        bool highlight = false;
        bool current;
        int i = 0;
        // Relies on SetupOnStartup having assigned particles and on particleMilestoneRows holding
        // at least as many rows as there are milestones, since each milestone takes the next row
        // by index.
        foreach(ParticleMilestone milestone in GM.particleMilestones)
        {
            // Only the first unmet milestone is marked current; the highlight flag keeps every
            // later one false. With milestones needing 10, 100 and 1000 and 50 particles, the rows
            // get false, true, false. If every milestone is met, no row is marked current.
            if (particles.amount < milestone.particlesRequired && !highlight) // IF not met, highlight this one.
            {
                highlight = true;
                current = true;
            }
            else { current = false; }
            particleMilestoneRows[i].LoadMilestone(milestone, current);
            i++;
        }    

        // Continues from the index after the last milestone and blanks every leftover row, so rows
        // from an earlier, longer list are not left showing stale data.
        for (; i < particleMilestoneRows.Length; i++)
        {
            particleMilestoneRows[i].ShowEmpty();
        }
    }

    /// <summary>
    /// This is what happens when we click on the button to manually switch
    /// </summary>
    public void ShowTab(int tab)
    {
        // A tab of 8 or less counts as standard, and so does a negative value; from one standard
        // tab to another, the active group's container is shown and the other hidden, which is
        // what makes the ManualRotate swap visible.
        if (tab <= 8 && currentTab <= 8) // IF switching between std resource tabs...
        {
            if (currentBoxGroup == 1)
            {
                CustomFunx.ShowObject(stdResContainer1.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
                CustomFunx.HideObject(stdResContainer2.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
            }
            else
            {
                CustomFunx.ShowObject(stdResContainer2.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
                CustomFunx.HideObject(stdResContainer1.gameObject, 0.25f, GM.player.settings.IsEnabled(SettingType.leanTween));
            }

            // Load resources
            AssignStandardResources(tab);
        }
        else if (tab <= 8 && (currentTab >= 9)) // IF going from special TO std...
        {
            // Get current std resbox group
            if (currentBoxGroup == 1)
            {
                // Returning from a special tab: only the active group's container is shown,
                // because the other group was already hidden when the special tab opened.
                CustomFunx.ShowObject(stdResContainer1.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
            }
            else
            {
                CustomFunx.ShowObject(stdResContainer2.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
            }
            // currentTab still holds the special tab here, so HideTab hides that container.
            HideTab(currentTab); // Hide the special unlock

            // Load resources
            AssignStandardResources(tab);
        }
        else // IF we're going to a special tab
        {
            // Also covers leaving a standard tab, where HideTab hides both std containers. Tab
            // values above 12 reach this branch too; they hide the current tab and show nothing
            // new.
            HideTab(currentTab); // Hide the current tab

            // Show new tab
            switch (tab)
            {
                // Each special tab maps to exactly one container, shown with the same 0.5 duration
                // used for the standard containers.
                case 9: // Blacksmith
                    CustomFunx.ShowObject(blacksmithContainer.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
                    break;
                case 10: // Deep sea diving
                    CustomFunx.ShowObject(divingContainer.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
                    break;
                case 11: // garden
                    CustomFunx.ShowObject(gardenContainer.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
                    break;
                case 12: // computing
                    CustomFunx.ShowObject(computingContainer.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
                    break;
                default: break;
            }
        }
        // Updated last, so HideTab above can still see the tab being left.
        currentTab = tab;
    }

    public void AssignStandardResources(int tab)
    {
        // Fills the array that matches currentBoxGroup, the same group ShowTab has just made
        // visible, so the values are drawn into the container on screen. A currentBoxGroup value
        // other than 1 or 2 changes nothing.
        switch (currentBoxGroup)
        {
            case 1:
                switch (tab)
                {
                    // Every standard tab writes six slots, 0 to 5, with the base resource in slot
                    // 0 and the numbered variants after it. All calls pass 1 as the second
                    // argument; the third is true for slot 0 on each tab and also for slots 4 and
                    // 5 on tab 0.
                    case 0:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.mullets), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.mullets2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.mullets3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.mullets4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.mullets5), 1, true);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.mullets6), 1, true);
                        return;
                    case 1:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.ooze), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.ooze2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.ooze3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.ooze4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.ooze5), 1, false);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.ooze6), 1, false);
                        return;
                    case 2:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.wood), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.wood2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.wood3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.wood4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.wood5), 1, false);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.wood6), 1, false);
                        return;
                    case 3:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.ore), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.ore2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.ore3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.ore4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.ore5), 1, false);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.ore6), 1, false);
                        return;
                    case 4:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.gems), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.gems2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.gems3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.gems4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.gems5), 1, false);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.gems6), 1, false);
                        return;
                    case 5:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.runestones), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.runestones2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.runestones3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.runestones4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.runestones5), 1, false);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.runestones6), 1, false);
                        return;
                    case 6:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.prints), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.prints2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.prints3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.prints4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.prints5), 1, false);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.prints6), 1, false);
                        return;
                    case 7:
                        resBoxGroup1[0].AssignResource(GM.player.GetResource(ResourceType.turds), 1, true);
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.turds2), 1, false);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.turds3), 1, false);
                        resBoxGroup1[3].AssignResource(GM.player.GetResource(ResourceType.turds4), 1, false);
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.turds5), 1, false);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.turds6), 1, false);
                        return;
                    case 8:
                        // Tab 8 leaves slots 0 and 3 empty and puts market credits and quest
                        // crests in slots 1 and 2, with the cached marketplace flag as the third
                        // argument. Slots 4 and 5 repeat the mullets5 and mullets6 boxes from tab
                        // 0.
                        resBoxGroup1[0].ClearResource(); // Empty
                        resBoxGroup1[1].AssignResource(GM.player.GetResource(ResourceType.marketCredits), 1, marketplace);
                        resBoxGroup1[2].AssignResource(GM.player.GetResource(ResourceType.QuestCrest), 1, marketplace);
                        resBoxGroup1[3].ClearResource(); // Empty
                        resBoxGroup1[4].AssignResource(GM.player.GetResource(ResourceType.mullets5), 1, true);
                        resBoxGroup1[5].AssignResource(GM.player.GetResource(ResourceType.mullets6), 1, true);
                        return;
                    default: return;
                }
            // Same slot layout as group 1, applied to resBoxGroup2; a change to one tab here needs
            // the same change in the group 1 block above.
            case 2:
                switch (tab)
                {
                    case 0:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.mullets), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.mullets2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.mullets3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.mullets4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.mullets5), 1, true);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.mullets6), 1, true);
                        return;
                    case 1:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.ooze), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.ooze2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.ooze3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.ooze4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.ooze5), 1, false);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.ooze6), 1, false);
                        return;
                    case 2:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.wood), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.wood2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.wood3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.wood4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.wood5), 1, false);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.wood6), 1, false);
                        return;
                    case 3:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.ore), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.ore2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.ore3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.ore4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.ore5), 1, false);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.ore6), 1, false);
                        return;
                    case 4:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.gems), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.gems2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.gems3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.gems4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.gems5), 1, false);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.gems6), 1, false);
                        return;
                    case 5:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.runestones), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.runestones2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.runestones3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.runestones4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.runestones5), 1, false);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.runestones6), 1, false);
                        return;
                    case 6:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.prints), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.prints2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.prints3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.prints4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.prints5), 1, false);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.prints6), 1, false);
                        return;
                    case 7:
                        resBoxGroup2[0].AssignResource(GM.player.GetResource(ResourceType.turds), 1, true);
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.turds2), 1, false);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.turds3), 1, false);
                        resBoxGroup2[3].AssignResource(GM.player.GetResource(ResourceType.turds4), 1, false);
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.turds5), 1, false);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.turds6), 1, false);
                        return;
                    case 8:
                        resBoxGroup2[0].ClearResource(); // Empty
                        resBoxGroup2[1].AssignResource(GM.player.GetResource(ResourceType.marketCredits), 1, marketplace);
                        resBoxGroup2[2].AssignResource(GM.player.GetResource(ResourceType.QuestCrest), 1, marketplace);
                        resBoxGroup2[3].ClearResource(); // Empty
                        resBoxGroup2[4].AssignResource(GM.player.GetResource(ResourceType.mullets5), 1, true);
                        resBoxGroup2[5].AssignResource(GM.player.GetResource(ResourceType.mullets6), 1, true);
                        return;
                    default: return;
                }
        }
    }

    public void ShowFactionOnHeader()
    {
        // With factions locked, the icon is hidden and the method returns before the no-faction
        // label or the tooltip is touched.
        if (!GM.player.IsUnlocked(Unlocks.factions))
        {
            factionIcon.gameObject.SetActive(false);
            return;
        }
        factionIcon.gameObject.SetActive(true);

        // Compares the player's faction ID with the none value of FactionType to decide whether
        // the current faction's data can be shown.
        if (GM.player.currentFactionID != (int)FactionType.none)
        {
            noFactionLabel.gameObject.SetActive(false);
            factionIcon.sprite = GM.factionMgr.currentFaction.GetData().icon;
            // The tooltip is keyed by the icon GameObject's name, so renaming that object in the
            // scene changes which tooltip entry is written. The text is the faction name, a line
            // break, then its description.
            GM.tooltipPopup.tooltips[factionIcon.name] = GM.factionMgr.currentFaction.GetData().factionName + "\n" + GM.factionMgr.currentFaction.GetData().description;
        }
        else
        {
            noFactionLabel.gameObject.SetActive(true);
            // With no faction, the icon is blanked with GM.empty and the no-faction label and its
            // fixed tooltip are shown in its place.
            factionIcon.sprite = GM.empty;
            GM.tooltipPopup.tooltips[factionIcon.name] = "You are not a member of any faction. Going rogue, I guess? That could be smart, but since this is you we're talking about, I'm guessing it is dumb.";
        }
    }

    public void UpdateWorkerHeaderText()
    {
        // Uses the cached workers flag, so the text stays unchanged until SetupOnStartup has seen
        // workers unlocked.
        if (!workers) { return; }
        string color = "green";
        // Idle workers come from the fortress, and any value above zero turns the count red and
        // raises an alert; zero leaves it green.
        int idleWorkers = GM.player.fortress.GetAvailableWorkers(GM);
        if (idleWorkers > 0) { color = "red"; }

        // The text uses TextMeshPro rich-text color tags. With 5 workers, a maximum of 10 and 2
        // idle, it reads "5 / 10", then a new line with a red "2" followed by "idle".
        workerText.text = GM.player.fortress.workers.ToString() + " / " + GM.fortressMgr.maxWorkers.ToString() + "\n<color=" + color + ">" + idleWorkers.ToString() + "</color> idle";

        if (idleWorkers > 0)
        {
            // Alert slot 3 is set while idle workers exist and cleared when none are left.
            // PluralOrNot receives the idle count, so the worker noun in the message can depend on
            // it.
            GM.overviewMgr.AddGeneralAlert(3, "You have " + idleWorkers.ToString() + " worker" + CustomFunx.PluralOrNot(idleWorkers) + " sitting around doing nothing!");
        }
        else { GM.overviewMgr.ClearGeneralAlert(3); }
    }

    public void ToggleTimeMullets(bool initial)
    {
        // When called with true, as SetupOnStartup does, the stored value is applied as it stands;
        // any other call flips it first.
        if (!initial)
        {
            GM.timeMulletsActive.value = !GM.timeMulletsActive.value;
        }

        // Button color, label and game speed are set together from the same value, so the button
        // always matches the speed in effect.
        if (GM.timeMulletsActive.value)
        {
            timeMulletsButton.GetComponent<Image>().color = new Color(0.1f, 0.52f, 0.171f);
            timeMulletsButtonText.text = "On";
            // Speed is 1.5 plus the flat global time-mullet power modifier; a modifier of 0.25
            // gives 1.75.
            GM.gameSpeed = 1.5f + (float)GM.GetGlobalModValue(GlobalModTypes.timeMulletPower, true, ModType.flat);
        }
        else
        {
            timeMulletsButton.GetComponent<Image>().color = Color.gray;
            timeMulletsButtonText.text = "Off";
            // With time mullets off the speed goes back to exactly 1, and any modifier is ignored.
            GM.gameSpeed = 1f; // Slowed down
        }

    }
}
