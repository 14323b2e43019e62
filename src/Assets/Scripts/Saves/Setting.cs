/*
 * Stores one on/off switch for a setting type; IsEnabled reads it and Toggle flips it.
 */
using System;

[Serializable]
public class Setting
{
    public SettingType type;
    public bool value;

    public Setting() { }

    public Setting(SettingType type, bool value)
    {
        this.type = type;
        this.value = value;
    }

    public bool IsEnabled()
    {
        return value;
    }

    public void Toggle()
    {
        value = !value;
    }
}
