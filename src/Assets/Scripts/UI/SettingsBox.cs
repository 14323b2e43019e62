/*
 * Binds one toggle to a player setting. LoadSetting caches the setting and sets the toggle without
 * firing its event. ToggleSetting flips the cached setting and tells the settings manager.
 * SettingType.none turns both into no-ops.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsBox : MonoBehaviour
{
    public GameManager GM;
    public Toggle settingToggle;
    public SettingType settingType;

    Setting setting;

    public void LoadSetting()
    {
        if(settingType == SettingType.none)
        {
            return;
        }

        setting = GM.player.settings.GetSetting(settingType);
        settingToggle.SetIsOnWithoutNotify(setting.IsEnabled());
    }

    public void ToggleSetting()
    {
        if(settingType == SettingType.none)
        {
            return;
        }

        setting.Toggle();
        GM.settingsMgr.ToggleSetting(settingType);

    }

}
