/*
 * Tracks one hero's levels in a single training item, one slot per stat the item trains, using
 * three lists that share the same index and must stay the same length. The constructor fills each
 * slot with level 0 and the level-0 effort cost. ApplyTrainingTime spends effort on every slot,
 * and GetEffect turns a slot's level into a scaled bonus.
 */
using System;
using System.Collections.Generic;

// a hero's progress in one training item, one level for each stat the item trains
[Serializable]
public class DojoProgress
{
    public int id;
    public List<int> level = new List<int>();
    public List<float> effortToNextLevel = new List<float>();
    public List<float> effortToNextLevelLeft = new List<float>();

    public DojoProgress() { }

    public DojoProgress(int id)
    {
        this.id = id;
        TrainingItemData data = TrainingItemData.GetTrainingItemData(id);
        for (int i = 0; i < data.trainedMod.Count; i++)
        {
            level.Add(0);
            effortToNextLevel.Add(data.GetEffortToLevel(0));
            effortToNextLevelLeft.Add(data.GetEffortToLevel(0));
        }
    }

    //returns the number of levels gained
    public int ApplyTrainingTime(float effort)
    {
        TrainingItemData data = TrainingItemData.GetTrainingItemData(id);
        int levelsGained = 0;
        for (int i = 0; i < level.Count; i++)
        {
            // The same effort is taken from every stat. The loop can grant several levels in one
            // call and carries the overshoot: with 5 left, 12 effort and a next cost of 10, the
            // level goes up once and 3 remains. The returned count is summed over all stats.
            effortToNextLevelLeft[i] -= effort;
            while (effortToNextLevelLeft[i] <= 0)
            {
                level[i]++;
                levelsGained++;
                effortToNextLevel[i] = data.GetEffortToLevel(level[i]);
                effortToNextLevelLeft[i] += effortToNextLevel[i];
            }
        }
        return levelsGained;
    }

    public double GetEffect(int index, double globalTrainingEffect)
    {
        // An index past the trained stats gives 0 and does not throw.
        if (index >= level.Count)
            return 0;
        return TrainingItemData.GetTrainingItemData(id).CalculateEffect(index, level[index]) * globalTrainingEffect;
    }
}
