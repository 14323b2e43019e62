/*
 * Copies the local save file into the player's Unity Cloud Save file storage under a per-username
 * key, and does nothing unless DataStorage reports the player as authenticated. GetPlayerFileList
 * fills the playerFiles key cache, which GetPlayerFileMetadata uses to decide whether to fetch a
 * modified time or report 0. SavePlayerFile saves the game locally, uploads those bytes and
 * records the game epoch time. The methods are async void, so callers cannot await them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Unity.Services.CloudSave;
using UnityEngine;

//keeps a copy of the player's save in the cloud-save service (player files); only while signed in
public class CloudSave : MonoBehaviour
{
    public GameManager GM;
    public double epochModified;
    public bool saveInProgress;
    public List<string> playerFiles = new List<string>();

    public static string GetCloudFileName(string username)
    {
        return username + "_ATI_save";
    }

    public async void GetPlayerFileList()
    {
        if (!DataStorage.Authenticated)
        {
            return;
        }
        List<FileItem> files = await CloudSaveService.Instance.Files.Player.ListAllAsync();
        playerFiles.Clear();
        foreach (FileItem file in files)
        {
            playerFiles.Add(file.Key);
        }
    }

    public async void GetPlayerFileMetadata(string username)
    {
        if (!DataStorage.Authenticated)
        {
            return;
        }
        string key = GetCloudFileName(username);
        if (!playerFiles.Contains(key))
        {
            epochModified = 0;
            return;
        }
        FileItem file = await CloudSaveService.Instance.Files.Player.GetMetadataAsync(key);
        epochModified = new DateTimeOffset(file.Modified).ToUnixTimeSeconds();
    }

    public async void SavePlayerFile()
    {
        if (!DataStorage.Authenticated || saveInProgress)
        {
            return;
        }
        saveInProgress = true;
        // The local save comes first so the bytes read below hold the current state.
        GM.SaveGame(GM.currentSaveSlot);
        string localFile = Path.Combine(Application.persistentDataPath, SaveLoadController.GetSavePath(GM.player.username, GM.currentSaveSlot));
        string key = GetCloudFileName(GM.player.username);
        await CloudSaveService.Instance.Files.Player.SaveAsync(key, File.ReadAllBytes(localFile));
        if (!playerFiles.Contains(key))
        {
            playerFiles.Add(key);
        }
        epochModified = GM.gameEpochTime;
        saveInProgress = false;
    }
}
