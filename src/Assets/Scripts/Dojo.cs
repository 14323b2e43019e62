/*
 * Holds the saved list of unlocked training items. It offers lookups by hero, the highest level, a
 * random pick, and unlocking the next item in TrainingItemData's id order.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Dojo
{
    public List<TrainingItem> trainingItems = new List<TrainingItem>();

    public Dojo() { }

    public TrainingItem GetHeroTrainingItem(int heroId)
    {
        // Ids of zero or below mean no hero. Rejecting them here stops a lookup from matching
        // items that are unassigned.
        if (heroId <= 0)
            return null;
        return trainingItems.Find(item => item.assignedHeroId == heroId);
    }

    public int GetHighestTrainingLevel()
    {
        int highest = 0;
        foreach (TrainingItem item in trainingItems)
        {
            if (item.level > highest)
                highest = item.level;
        }
        return highest;
    }

    public TrainingItem GetRandomTrainingItem()
    {
        if (trainingItems.Count == 0)
            return null;
        return trainingItems[UnityEngine.Random.Range(0, trainingItems.Count)];
    }

    public TrainingItem UnlockNextTrainingItem(GameManager GM, bool suppressPopUp = true)
    {
        // Adds only the first id not yet owned, one per call. Returns null once every item is
        // owned.
        foreach (int id in TrainingItemData.GetTrainingItemIdList())
        {
            if (trainingItems.Find(item => item.id == id) != null)
                continue;

            TrainingItem item = new TrainingItem(id);
            trainingItems.Add(item);

            if (!suppressPopUp)
                GM.PopUpBox("Training Item Discovered", "You found a new training item, " + item.GetData().name + "!  Go check it out at the DoughJough!", 3, Feature.dojo, "Icons/UI/Dojo/" + id);

            // Refreshes the dojo screen only if the feature is unlocked, since setup returns early
            // otherwise.
            if (GM.player.GetFeature(Feature.dojo).unlocked)
                GM.dojoMgr.SetupOnStartup();
            return item;
        }
        return null;
    }
}
