/*
 * Rebuilds the list of save boxes under saveBoxContainer: LoadSaveBoxes reads slots 1 and 2 and
 * skips empty ones, while LoadBackupSaveBoxes takes every backup. Each sorts newest first, removes
 * the old boxes, then instantiates one box per save with the menu set and the details loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveLoadPage : MonoBehaviour
{
    public Menu menu;
    public Transform saveBoxContainer;
    public GameObject saveGameBoxPrefab;

    public void LoadSaveBoxes(string username)
    {
        List<Save> saves = new List<Save>();
        for (int slot = 1; slot <= 2; slot++)
        {
            Save save = SaveLoadController.LoadSave(username, slot);
            if (save != null)
            {
                saves.Add(save);
            }
        }
        //newest first
        saves.Sort((a, b) => b.saveEpochTime.CompareTo(a.saveEpochTime));

        ClearSaveBoxes();
        foreach (Save save in saves)
        {
            CreateSaveBox().LoadSaveDetails(save);
        }
    }

    public void LoadBackupSaveBoxes(string username)
    {
        List<Save> saves = SaveLoadController.LoadBackupSaves(username);
        // Comparing b to a sorts in descending order: saves stamped 100 and 300 come out as 300,
        // then 100.
        saves.Sort((a, b) => b.saveEpochTime.CompareTo(a.saveEpochTime));

        ClearSaveBoxes();
        foreach (Save save in saves)
        {
            CreateSaveBox().LoadBackupSaveDetails(save);
        }
    }

    void ClearSaveBoxes()
    {
        foreach (SaveGameBox box in saveBoxContainer.GetComponentsInChildren<SaveGameBox>())
        {
            box.ClearSave();
            Destroy(box.gameObject);
        }
    }

    SaveGameBox CreateSaveBox()
    {
        GameObject instance = Instantiate(saveGameBoxPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        // Passing false keeps the prefab's local position and scale under the container instead of
        // preserving its world placement at the origin.
        instance.transform.SetParent(saveBoxContainer, false);
        SaveGameBox box = instance.GetComponent<SaveGameBox>();
        box.menu = menu;
        return box;
    }
}
