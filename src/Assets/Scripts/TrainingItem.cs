/*
 * Tracks one training item's cycle. While training, the assigned hero gains progress in this
 * item's skill and the item wears down. Once its effort pool is used up, the item switches to
 * repairing, and finishing a repair raises its level and refills the pool with a larger one.
 * ApplyTrainingTime is the per-tick entry: it advances whichever phase is active, tells the slot
 * to refresh on a phase change, and grants dojo feature XP. The static numbers come from
 * TrainingItemData by id.
 */
using System;
using UnityEngine;

// a training item at the DoughJough: a hero trains on it, it wears out and gets repaired, and each repair makes it better
[Serializable]
public class TrainingItem
{
    public int id;
    public int level;
    public int assignedHeroId;
    [NonSerialized]
    public Hero assignedHero;
    public DojoActivity currentActivity = DojoActivity.training;
    /// <summary>
    /// Four times the data's effort for the current level; e.g. base 600 at level 0 gives 2400, and
    /// level 1 gives 600 * 1.15 * 4 = 2760.
    /// </summary>
    public float effortToNextLevel;
    public float effortToNextLevelLeft;

    public TrainingItem() { }

    public TrainingItem(int id)
    {
        this.id = id;
        level = 0;
        effortToNextLevel = GetData().GetEffortToLevel(level) * 4;
        effortToNextLevelLeft = effortToNextLevel;
    }

    //returns the number of levels the assigned hero gained
    public int ApplyTrainingTime(float duration, DojoSlot slot, GameManager GM)
    {
        if (currentActivity == DojoActivity.repairing)
        {
            // Repair goes on whether or not a hero is assigned, and it gives no hero progress and
            // no XP. Any overshoot below zero is dropped when the pool refills.
            effortToNextLevelLeft -= duration * GM.dojoMgr.globalRepairRate;
            if (effortToNextLevelLeft <= 0)
            {
                level++;
                effortToNextLevel = GetData().GetEffortToLevel(level) * 4;
                effortToNextLevelLeft = effortToNextLevel;
                currentActivity = DojoActivity.training;
                if (slot != null)
                    slot.LoadTrainingItem(this);
            }
            return 0;
        }

        // An id of 0 or less means no hero, and RemoveHero writes 0.
        if (assignedHeroId <= 0)
            return 0;

        if (assignedHero == null)
        {
            assignedHero = GM.player.heroes.Find(hero => hero.id == assignedHeroId);
            if (assignedHero == null)
            {
                RemoveHero();
                return 0;
            }
        }

        float activityMult = (float)CustomFunx.GetDojoActivityMult(assignedHero.activity, GM.dojoMgr.globalActivityBoost);
        // Each item level multiplies hero effort by 1.1, so level 2 gives 1.21 times the base
        // rate.
        float heroEffort = (float)(duration * GM.dojoMgr.globalTrainingRate * Mathf.Pow(1.1f, level) * assignedHero.GetTrainingSpeedBonus(GM));
        int levelsGained = assignedHero.GetDojoProgress(id).ApplyTrainingTime(heroEffort);
        if (levelsGained > 0)
            assignedHero.UpdateModifiedStats(GM);

        //training wears the item out; once worn out it has to be repaired before anyone can train on it again
        effortToNextLevelLeft -= duration * GM.dojoMgr.globalTrainingRate * activityMult;
        if (effortToNextLevelLeft <= 0)
        {
            currentActivity = DojoActivity.repairing;
            // Wearing out refills the pool to the same size without raising the level; only a
            // finished repair raises it.
            effortToNextLevelLeft = effortToNextLevel;
            if (slot != null)
                slot.LoadTrainingItem(this);
        }

        // XP is duration * 0.01 times one more than the levels gained, so 100 seconds with 2
        // levels gained gives 3.
        GM.player.GetFeature(Feature.dojo).GainXP(duration * .01 * (levelsGained + 1), GM);

        return levelsGained;
    }

    public TrainingItemData GetData()
    {
        return TrainingItemData.GetTrainingItemData(id);
    }

    public void LoadHero(Hero hero)
    {
        assignedHero = hero;
        assignedHeroId = hero.id;
    }

    public void RemoveHero()
    {
        assignedHero = null;
        assignedHeroId = 0;
    }
}
