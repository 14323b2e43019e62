/*
 * Serializable state of one construction foreman, who moves between three modes: Training,
 * Building, and Recovery after a build. ApplyTime is the entry point for each tick. It trains in
 * every mode while unlocked, counts down the recovery timer, and once recovery ends hands the
 * leftover time to the fortress manager to start the next queued build. The eight training books
 * are ForemanUpgrade entries whose levels feed GetUpgradeValue, which sets recovery speed, queue
 * size, training speed and the concurrent-build factor. FinishBuild and StartBuilding set the
 * mode, building id and timer together, and RecoveryTick returns the foreman to Training when the
 * timer runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Foreman
{
    public int id;
    public bool unlocked = false;
    public ForemanMode foremanMode = ForemanMode.Training;
    public int buildingId = -1;
    public float activityTimer; //recovery time left after a build
    public int currentlyTraining = 0;
    public bool smartTraining = false;
    public List<ForemanUpgrade> trainingUpgrades = new List<ForemanUpgrade>();
    public List<QueuedBuild> queuedBuilds = new List<QueuedBuild>();

    /// <summary>
    /// Recovery timer value set by FinishBuild. It is drained at GetUpgradeValue(6) per unit of
    /// time.
    /// </summary>
    private const float recoveryTime = 300f;

    public Foreman() { }

    public Foreman(int id)
    {
        this.id = id;
        ForemanData data = GetData();
        // Creates upgrades 0 to 7, one per ForemanUpgradeData case. Each starts at level 0 with
        // its first-level time scaled by this foreman's learnTimeMult.
        for (int i = 0; i < 8; i++)
        {
            trainingUpgrades.Add(new ForemanUpgrade(i, data));
        }
    }

    //returns the time not used up by the current mode, so the caller can carry it over to the next one
    public float ApplyTime(GameManager GM, float duration)
    {
        // A locked foreman uses no time and reports no leftover.
        if (!unlocked)
            return 0f;
        if (foremanMode != ForemanMode.Recovery)
        {
            TrainingTick(duration, GM);
            return 0f;
        }

        // Recovery drains at the Power Naps rate, so the real time needed is the timer divided by
        // that rate. For example, 300 left at level 10 (value 1 + 10 × 0.05 = 1.5) needs 200. If
        // the tick is shorter, the whole tick goes to training and recovery and nothing is carried
        // over.
        float timeToRecover = activityTimer / GetUpgradeValue(6);
        if (timeToRecover > duration)
        {
            TrainingTick(duration, GM);
            RecoveryTick(duration);
            return 0f;
        }

        // Recovery finishes inside this tick. Training and recovery get exactly the time needed,
        // for example 200 of a 500 tick. The other 300 either starts the first queued build or is
        // returned to the caller.
        TrainingTick(timeToRecover, GM);
        RecoveryTick(timeToRecover);
        float leftover = duration - timeToRecover;
        if (queuedBuilds.Count > 0)
            return GM.fortressMgr.StartConstructionFromQueue(this, leftover);
        return leftover;
    }

    public void FinishBuild()
    {
        buildingId = -1;
        foremanMode = ForemanMode.Recovery;
        activityTimer = recoveryTime;
    }

    public double GetConcurrentBuildValue(GameManager GM)
    {
        //each other build going on at the same time slows this one down; training softens that
        return Math.Min(1.0, 0.8 * GetUpgradeValue(4));
    }

    public ForemanData GetData()
    {
        return new ForemanData(id);
    }

    public ForemanUpgrade GetForemanUpgrade(int upgradeId)
    {
        // A missing entry is created at level 0 and stored, so this never returns null and a later
        // call finds the same object.
        ForemanUpgrade upgrade = trainingUpgrades.Find(upg => upg.id == upgradeId);
        if (upgrade == null)
        {
            upgrade = new ForemanUpgrade(upgradeId, GetData());
            trainingUpgrades.Add(upgrade);
        }
        return upgrade;
    }

    public float GetUpgradeValue(int upgradeId)
    {
        // Reads the book's values on each call. Level 0 returns the startingValue of 1.
        return (float)new ForemanUpgradeData(upgradeId).GetValue(GetForemanUpgrade(upgradeId).level);
    }

    public float GetUpgradeValue(UpgradeEffect effect)
    {
        return GetUpgradeValue((int)effect);
    }

    public bool HasQueueAvailable(GameManager GM)
    {
        if (!GM.player.IsUnlocked(Unlocks.queuedBuilds))
            return false;
        // Queue capacity is the Docket value converted to an int: 1 at level 0, up to 11 at its
        // max level of 10.
        return queuedBuilds.Count < Convert.ToInt32(GetUpgradeValue(3));
    }

    public void QueueBuild(GameManager GM, int buildingID, int upgradeID)
    {
        if (!HasQueueAvailable(GM))
            return;
        queuedBuilds.Add(new QueuedBuild(buildingID, upgradeID));
    }

    public void RecoveryTick(float duration)
    {
        // Drains the timer by the recovery rate and clamps it at 0 on the switch back to Training,
        // so a later ApplyTime never divides a negative timer.
        activityTimer -= duration * GetUpgradeValue(6);
        if (activityTimer <= 0)
        {
            activityTimer = 0;
            foremanMode = ForemanMode.Training;
        }
    }

    public void StartBuilding(int buildingID)
    {
        buildingId = buildingID;
        foremanMode = ForemanMode.Building;
        // Clears the timer so no recovery time is left over from before.
        activityTimer = 0;
    }

    public QueuedBuild StartBuildingFromQueue()
    {
        // Takes the oldest queued build first. An empty queue gives null.
        if (queuedBuilds.Count == 0)
            return null;

        QueuedBuild build = queuedBuilds[0];
        queuedBuilds.RemoveAt(0);
        return build;
    }

    public void StartTraining(int upgradeId)
    {
        // A maxed book is refused and the current choice stays as it was.
        if (GetForemanUpgrade(upgradeId).IsMaxed())
            return;
        currentlyTraining = upgradeId;
    }

    //foremen learn all the time: fastest while idle, a bit faster while resting than while building
    public void TrainingTick(float duration, GameManager GM)
    {
        // Speed is the manager's global bonus times the training-speed book. It is doubled while
        // idle in Training, multiplied by 1.25 in Recovery, and left at ×1 while Building. For
        // example, a bonus of 1, book level 0 and 10 idle seconds give 20 progress.
        double speed = GM.foremanMgr.foremanTraingSpeedBonus * GetUpgradeValue(5);
        switch (foremanMode)
        {
            case ForemanMode.Training:
                speed *= 2;
                break;
            case ForemanMode.Recovery:
                speed *= 1.25;
                break;
        }

        float progress = (float)(duration * speed);
        ForemanData data = GetData();
        // The loop spends progress across level-ups, since Train returns the excess. The counter
        // caps it at 50 passes per tick.
        int safety = 0;
        while (progress > 0 && safety < 50)
        {
            ForemanUpgrade upgrade = GetForemanUpgrade(currentlyTraining);
            int oldLevel = upgrade.level;
            progress = upgrade.Train(progress, data);

            if (upgrade.level > oldLevel || upgrade.IsMaxed())
            {
                if (upgrade.level > oldLevel)
                {
                    GM.PopUpBox("Foreman Training Complete", data.name + " has learned level " + upgrade.level + " of " + new ForemanUpgradeData(upgrade.id).name + "!", 1, Feature.fortress, "Icons/Foremen/foreman" + id);
                    GM.fortressMgr.UpdateBonuses();
                }
                // Without smart training, a book that is not maxed keeps going with the excess.
                // With smart training, or once the book is maxed, the next book is picked. If
                // every book is maxed, the remaining progress is dropped.
                if (smartTraining || upgrade.IsMaxed())
                {
                    if (!PickNextTraining())
                        break;
                }
            }
            safety++;
        }
    }

    public void UnlockForeman(GameManager GM)
    {
        if (unlocked)
            return;

        // Puts the new foreman straight into Training and raises an unread alert on the fortress
        // feature.
        unlocked = true;
        foremanMode = ForemanMode.Training;
        GM.player.GetFeature(Feature.fortress).AddAlert((int)FortressAlerts.newForemanUnread, "You have a new foreman - go check them out!");
        GM.fortressMgr.UpdateForemanBox(true);
    }

    //smart training: move on to the unmaxed book that is closest to its next level
    private bool PickNextTraining()
    {
        ForemanUpgrade best = null;
        foreach (ForemanUpgrade upgrade in trainingUpgrades)
        {
            if (upgrade.IsMaxed())
                continue;
            // Strict less-than keeps the earlier book in the list when two are tied.
            if (best == null || upgrade.upgradeTimeLeft < best.upgradeTimeLeft)
                best = upgrade;
        }
        if (best == null)
            return false;
        currentlyTraining = best.id;
        return true;
    }
}
