/*
 * Shows one save entry, either a primary save or a backup, in the load menu, and lets the player
 * load it or open its backups. LoadSaveDetails or LoadBackupSaveDetails fills the labels and
 * activates the box. Update then refreshes play time and offline time every frame from the menu's
 * current epoch time. LoadSavedGame passes the save and that time to DataStorage, then the menu
 * switches to its loading tab.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SaveGameBox : MonoBehaviour
{
    public Menu menu;
    public Save save;
    public TextMeshProUGUI usernameLabel;
    public TextMeshProUGUI usernameText;
    public TextMeshProUGUI gameTimeText;
    public TextMeshProUGUI timeOfflineText;
    public TextMeshProUGUI versionText;
    public Transform backupImage;
    public string backup = "";

    void Update()
    {
        // The box needs both a server time above zero and an assigned save; without either, it
        // shows the waiting text.
        if(menu.gameEpochTime > 0 && save != null)
        {
            gameTimeText.text = DisplayConversions.FormatTime_D_H_M_S((float)save.player.gameTime);
            if(save.saveEpochTime > 0)
            {
                // Offline time is the menu's time minus the save's time. For example, 1000 - 400 =
                // 600, which goes to the same formatter as play time.
                var timeOffline = menu.gameEpochTime - save.saveEpochTime;
                if(timeOffline >= 0)
                {
                    timeOfflineText.text = DisplayConversions.FormatTime_D_H_M_S((float)timeOffline);
                }
                else
                {
                    //if we process this save before we receive the current time then we will temporarily process the save with a time of 0
                    timeOfflineText.text = "Calculating offline time...";
                }
            }
            else
            {
                timeOfflineText.text = "Invalid Value";
            }
        }
        else
        {
            timeOfflineText.text = "Contacting server...";
        }
    }

    public void ClearSave()
    {
        save = null;
        gameObject.SetActive(false);
    }

    public void LoadBackupSaveDetails(Save save)
    {
        gameObject.SetActive(true);
        this.save = save;
        usernameText.text = save.player.username;
        versionText.text = save.versionNumber;
        backup = save.backupLabel;
        // An empty label falls back to the save's epoch time as text, so every backup still shows
        // some name.
        if (backup == "")
        {
            backup = save.saveEpochTime.ToString();
        }
        backupImage.gameObject.SetActive(false);

        // Reuses the username row for the backup label, replacing the username written above.
        usernameLabel.text = "Backup Label:";
        usernameText.text = backup;
    }

    public void LoadSaveDetails(Save save)
    {
        gameObject.SetActive(true);
        this.save = save;
        usernameText.text = save.player.username;
        versionText.text = save.versionNumber;
        backupImage.gameObject.SetActive(true);
    }

    public void LoadSavedGame()
    {
        DataStorage.Save = save;
        // Stores the current time next to the save; this is the same value Update subtracts from
        // to show offline time.
        DataStorage.TimeStamp = menu.gameEpochTime;
        menu.TabSwitcher(menu.loadingImage);
        menu.loadDelayTime = 0.5f;
    }

    public void ViewBackupSaves()
    {
        menu.saveLoadPage.LoadBackupSaveBoxes(save.player.username);
    }

}
