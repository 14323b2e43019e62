/*
 * Tracks one foreman's progress through one training book: the current level, the full time for
 * that level and the time still left. Train spends time, and DetermineUpgradeTime recomputes the
 * cost.
 */
using System;

[Serializable]
public class ForemanUpgrade
{
    public int id;
    public int level;
    public float upgradeTime;
    public float upgradeTimeLeft;

    public ForemanUpgrade() { }

    public ForemanUpgrade(int id, ForemanData data)
    {
        this.id = id;
        level = 0;
        DetermineUpgradeTime(data);
        upgradeTimeLeft = upgradeTime;
    }

    public void DetermineUpgradeTime(ForemanData data)
    {
        ForemanUpgradeData upgData = new ForemanUpgradeData(id);
        float oldTime = upgradeTime;
        // Each level costs base × foreman multiplier × trainingTimeMult^level. With 600, 1 and
        // 1.25, level 2 needs 600 × 1.5625 = 937.5.
        upgradeTime = upgData.baseTrainingTime * data.learnTimeMult * (float)Math.Pow(upgData.trainingTimeMult, level);

        //keep the progress already made on the current level
        if (oldTime > 0 && upgradeTimeLeft > 0)
            upgradeTimeLeft = upgradeTime * (upgradeTimeLeft / oldTime);
        else
            upgradeTimeLeft = upgradeTime;
    }

    public bool IsMaxed()
    {
        return level >= new ForemanUpgradeData(id).maxLevel;
    }

    //returns the training time left over after a level is learned, or 0
    public float Train(float amount, ForemanData data)
    {
        if (IsMaxed())
            return amount;

        upgradeTimeLeft -= amount;
        if (upgradeTimeLeft > 0)
            return 0f;

        float excess = -upgradeTimeLeft;
        level++;
        upgradeTimeLeft = 0;
        // Zeroing both first makes DetermineUpgradeTime start the new level fresh instead of
        // scaling the finished level's fraction.
        upgradeTime = 0;
        DetermineUpgradeTime(data);
        return excess;
    }
}
