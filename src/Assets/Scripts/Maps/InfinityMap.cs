using System;
using UnityEngine;

[Serializable]
public class InfinityMap : Map
{
    public float cooldown; //Seconds until the portal can be entered again

    public void CheckUnlocks(GameManager GM, int previousHigh, int currentBattle)
    {
        MapData mapData = GetData();
        for (int i = 0; i < mapData.waveThresholds.Count; i++)
        {
            if (previousHigh < mapData.waveThresholds[i] && currentBattle >= mapData.waveThresholds[i])
            {
                GM.PopUpMessage("Infinity portal milestone reached in " + mapData.mapName + ": " + mapData.thresholdDescription[i] + "!");
            }
        }
    }

    public void EnterPortal(GameManager GM)
    {
        GetData();
        currentWave = 1;
        bossDead = false;
        waveEffort = data.baseWaveEffort;
        waveEffortLeft = waveEffort;
        metrics.GetMetric(MetricType.durationCurrent).SetValue(0);
        cooldown = 3600f / (float)data.GetMilestoneValue(ExploreMilestoneType.fasterCooldown, explore) / (float)GM.GetGlobalModValue(GlobalModTypes.infPortalCooldown, true, ModType.mult);
        SetNextEnemySprite(GM);
    }

    public double GetEnemyPowerBoost(GameManager GM)
    {
        double growth = (GetData().powerIncreasePerBattle - 1) / data.GetMilestoneValue(ExploreMilestoneType.slowEnemyGrowth, explore) / GM.GetGlobalModValue(GlobalModTypes.infPortalEnemyGrowth, true, ModType.mult);
        return Math.Pow(1 + growth, currentWave - 1);
    }

    public bool IsThresholdMet(int threshold)
    {
        if (threshold < 0 || threshold >= GetData().waveThresholds.Count)
        {
            return false;
        }
        return highestWaveCompleted >= data.waveThresholds[threshold];
    }

    public void SetNextEnemySprite(GameManager GM)
    {
        switch (GetData().DeterminePortalBattleEnemyType(currentWave))
        {
            case EventType.boss:
                currentWaveBossOrMinibossID = data.GetRandomBossId();
                break;
            case EventType.miniboss:
                currentWaveBossOrMinibossID = data.GetRandomMinibossID();
                break;
            default:
                currentWaveBossOrMinibossID = data.GetRandomEnemyID();
                break;
        }
        GM.adventureMgr.SetMapEndSprite();
    }
}
