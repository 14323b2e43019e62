/*
 * Keeps the player's options: a list of on/off switches, plus the volume, the locked header tab,
 * combat choices and a boost timer. Switches are found by type and created on first access with a
 * default value, so a save that lacks some type still gives an answer for it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Settings
{
    public List<Setting> settings = new List<Setting>();
    public float audioVolume = 0.5f;
    public int lockedHeaderTab;
    public int combatSkillUse;
    public int combatItemUse;
    public CombatPriority combatPriority = CombatPriority.LowHP;
    public int advBoostTimeLeft;

    public Settings() { }

    public Setting GetSetting(SettingType type)
    {
        // A missing type is created with its default and stored, so reading a switch also adds it
        // to the saved list. IsEnabled and ToggleSetting both go through here, so toggling a type
        // that was never stored flips its default.
        Setting setting = settings.Find(s => s.type == type);
        if (setting == null)
        {
            setting = new Setting(type, GetDefaultValue(type));
            settings.Add(setting);
        }
        return setting;
    }

    public bool IsEnabled(SettingType type)
    {
        return GetSetting(type).value;
    }

    public void ToggleSetting(SettingType type)
    {
        GetSetting(type).Toggle();
    }

    public void SetLockedHeaderTab(int tab)
    {
        lockedHeaderTab = tab;
    }

    public void UpdateVolume(float volume)
    {
        audioVolume = volume;
    }

    //settings a new player starts with switched off; everything else starts on
    static bool GetDefaultValue(SettingType type)
    {
        // Any type not named in this switch starts on.
        switch (type)
        {
            case SettingType.none:
            case SettingType.timeMulletsActive:
            case SettingType.timeMulletDisplay:
            case SettingType.showDPS:
            case SettingType.autoRunOverworld:
            case SettingType.autoRunSecret:
            case SettingType.skipEvents:
            case SettingType.autoClickRoamers:
            case SettingType.cheatsEnabled:
                return false;
            default:
                return true;
        }
    }
}
