/*
 * Collects every SettingsBox in the container, inactive ones included, and has each reload its
 * value at startup and whenever the tab is activated; activating the tab also refreshes save
 * details. ToggleSetting then pushes a changed setting out to the header, the game manager or the
 * adventure screen that depends on it.
 */
using UnityEngine;

public class SettingsMagr : MonoBehaviour
{
    public GameManager GM;
    public Transform settingsBoxContainer;
    public SettingsBox[] settingsBoxes;

    void Awake()
    {
        settingsBoxes = settingsBoxContainer.GetComponentsInChildren<SettingsBox>(true);
    }

    public void SetupOnStartup()
    {
        LoadSettingsBoxes();
    }

    public void ActivateTab()
    {
        LoadSettingsBoxes();
        GM.UpdateSaveDetails();
    }

    void LoadSettingsBoxes()
    {
        foreach (SettingsBox box in settingsBoxes)
        {
            box.LoadSetting();
        }
    }

    /// <summary>Called after a setting was toggled: brings the parts of the game that show or use it up to date</summary>
    public void ToggleSetting(SettingType type)
    {
        switch (type)
        {
            case SettingType.timeMulletsActive:
                GM.headerMgr.ToggleTimeMullets(true);
                break;
            case SettingType.timeMulletDisplay:
                GM.UpdateTimeMullets();
                break;
            case SettingType.playerUpgConf:
                GM.ToggleConfirmation(true);
                break;
            case SettingType.showDPS:
                // Reads the setting back instead of assuming it flipped, so the DPS display
                // matches the stored state.
                GM.adventureMgr.ShowDps(GM.player.settings.IsEnabled(SettingType.showDPS));
                break;
            case SettingType.autoClickRoamers:
            // Both settings fall through to one button refresh; any type not listed is ignored.
            case SettingType.skipEvents:
                GM.adventureMgr.UpdateSettingsButtons();
                break;
        }
    }
}
