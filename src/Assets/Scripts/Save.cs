/*
 * Bundles the player with save times, a version string and a backup label.
 */
using System;

[Serializable]
public class Save
{
    public Player player;
    public int saveEpochTime;
    public int highestSaveEpochTime;
    public string versionNumber;
    public string backupLabel = "";

    public Save() { }
}
