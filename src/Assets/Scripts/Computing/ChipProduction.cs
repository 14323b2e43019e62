/*
 * Advances the build progress of one chip type and counts the chips it has finished. Each finished
 * chip makes the next one slower, grants one resource and awards computing XP.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ChipProduction
{
    //save values
    public ResourceType type;
    public float percentComplete;
    public int completed;

    public ChipProduction()
    {
    }
    public ChipProduction(ResourceType type)
    {
        this.type = type;
    }

    public int ApplyProduction(GameManager GM, float duration)
    {
        duration /= CustomFunx.GetChipDuration(type);
        // The rate is scaled by the foundry speed bonus and slowed by each chip already made. For
        // example, with duration 5, chip duration 10, bonus 1, penalty 0.5 and 2 completed, the
        // gain is 5/10/(1+1) = 0.25.
        duration *= GM.computingMgr.foundrySpeedBonus / (1 + CustomFunx.GetPerChipPenalty(type) * completed);
        percentComplete += duration;
        int result = 0;
        // The check is strictly greater than 1, so progress of exactly 1 stays pending until more
        // time is applied.
        while (percentComplete > 1)
        {
            percentComplete -= 1f;
            // Leftover progress is shrunk to match the one extra chip of penalty the next chip
            // will carry.
            percentComplete /= 1 + CustomFunx.GetPerChipPenalty(type);
            completed += 1;
            result += 1;
            GM.computingMgr.GainComputingXP(type);
            GM.computingMgr.UpdateChipValues();
            GM.player.GainResource(type, 1, GM, false, false, false);
            GM.cheevMgr.CheckCheevProgress(11500, 0);
        }

        return result;
    }
}
