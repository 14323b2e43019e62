using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

//save files live under the user's folder: username/ATI_save_N.sav for the slots, username/backup/label.sav for backups
public static class SaveLoadController
{
    public const string saveKey = "auto";

    public static string GetSavePath(string username, int slot)
    {
        return username + "/ATI_save_" + slot + ".sav";
    }

    public static string GetBackupFolder(string username)
    {
        return username + "/backup/";
    }

    /// <returns>the save in that slot, or null if there is none</returns>
    public static Save LoadSave(string username, int slot)
    {
        string path = GetSavePath(username, slot);
        if (!ES3.FileExists(path))
        {
            return null;
        }
        return ES3.Load<Save>(saveKey, path);
    }

    public static List<Save> LoadBackupSaves(string username)
    {
        List<Save> saves = new List<Save>();
        string folder = GetBackupFolder(username);
        if (!ES3.DirectoryExists(folder))
        {
            return saves;
        }
        foreach (string file in ES3.GetFiles(folder))
        {
            Save save = ES3.Load<Save>(saveKey, folder + file);
            save.backupLabel = Path.GetFileNameWithoutExtension(file);
            saves.Add(save);
        }
        return saves;
    }

    /// <returns>the newest backup, or an empty save (saveEpochTime 0) if there are no backups</returns>
    public static Save GetMostRecentBackup(string username)
    {
        Save mostRecent = new Save();
        foreach (Save save in LoadBackupSaves(username))
        {
            if (save.saveEpochTime > mostRecent.saveEpochTime)
            {
                mostRecent = save;
            }
        }
        return mostRecent;
    }

    public static string GetSaveDataLocation(string username)
    {
        return Path.Combine(Application.persistentDataPath, username);
    }

    /// <summary>keeps letters and numbers (max 20 characters), everything else becomes the replacement</summary>
    public static string MakeValidFileName(string name, string replacement)
    {
        StringBuilder validName = new StringBuilder();
        foreach (char c in name)
        {
            if (char.IsLetterOrDigit(c))
            {
                validName.Append(c);
            }
            else
            {
                validName.Append(replacement);
            }
        }
        string result = validName.ToString();
        if (result.Length > 20)
        {
            result = result.Substring(0, 20);
        }
        return result;
    }

    public static void PlatformSafeMessage(string message)
    {
        Debug.Log(message);
    }

    public static void SyncFiles()
    {
        //only a WebGL build keeps its files in the browser's storage and has to flush them there; on every other platform ES3 has already written them to disk
    }
}
