/*
 * Runs chip production for a foundry. It keeps one saved ChipProduction per chip type, so each
 * type keeps its own progress and count. Only the type in currentlyProducing advances. Production
 * records are found or created on demand, and the current one is cached but not saved.
 */
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Foundry
{
    //save values
    public List<ChipProduction> chipProduction;
    public ResourceType currentlyProducing;
    public List<Resource> prodMetrics;

    //changing values
    [System.NonSerialized]
    public ChipProduction curChipProduction;

    public Foundry()
    {
        chipProduction = new List<ChipProduction>();
        prodMetrics = new List<Resource>();
        currentlyProducing = ResourceType.chip1;
    }

    public int ApplyProgress(GameManager GM, float duration)
    {
        // This re-syncs the cache first, so a change to currentlyProducing takes effect on the
        // very next tick.
        GetCurrentProduction();
        return curChipProduction.ApplyProduction(GM, duration);
    }

    public void GetCurrentProduction()
    {
        if (curChipProduction == null)
        {
            curChipProduction = GetProduction(currentlyProducing);
        }
        // The cache is replaced when the selected type changes, and the old record stays in the
        // list with its progress kept.
        if (currentlyProducing != curChipProduction.type)
        {
            curChipProduction = GetProduction(currentlyProducing);
        }
    }

    public float GetPercentComplete()
    {
        GetCurrentProduction();
        return curChipProduction.percentComplete;
    }

    public ChipProduction GetProduction(ResourceType type)
    {
        foreach (ChipProduction cProd in chipProduction)
        {
            if (cProd.type == type)
            {
                return cProd;
            }
        }
        // A chip type never seen before gets a fresh record with zero progress, and that record is
        // saved from then on.
        ChipProduction chipProd = new ChipProduction(type);
        chipProduction.Add(chipProd);
        return chipProd;
    }

    public float GetTimeLeft(GameManager GM)
    {
        GetCurrentProduction();
        // This inverts the rate in ChipProduction.ApplyProduction. For example, with chip duration
        // 10, 40% done, bonus 2, penalty 0.5 and 2 completed, the time left is 10 × 0.6 / 2 × 2 =
        // 6.
        return CustomFunx.GetChipDuration(currentlyProducing) * (1 - curChipProduction.percentComplete) / GM.computingMgr.foundrySpeedBonus * (1 + (CustomFunx.GetPerChipPenalty(currentlyProducing) * curChipProduction.completed));
    }
}
