using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class MapData
{

    public int mapLevel;
    public MapType mapType;
    public List<MapModifier> mapModifier;
    public List<double> modifierValue;
    public List<int> enemiesEncountered;
    public List<int> miniBossesEncountered;
    public List<int> boss;
    public Droptables rareEnemies;
    public Droptables usableDrops; 
    public List<MapExploreMilestone> milestones;
    public List<int> waveThresholds;

    public void AddMapModifier(MapModifier mod, double value)
    {
        mapModifier.Add(mod);
        modifierValue.Add(value);
    }

    public double CheckForModifier(MapModifier mod)
    {
        int i = 0;
        if (this.mapModifier == null)
        {
            return -1;
        }
        foreach (MapModifier m in this.mapModifier)
        {
            if (m == mod)
            {
                return modifierValue[i];
            }
            i++;
        }
        return -1;
    }

    public EventType DeterminePortalBattleEnemyType(int currentBattle)
    {
        int maxThreshold = GetMaxThreshold();
        if (currentBattle == maxThreshold)
        {
            return EventType.boss;
        }
        else if (currentBattle > maxThreshold)
        {
            if (currentBattle % 10 == 0)
            {
                return EventType.boss;
            }
            else if (currentBattle % 5 == 0)
            {
                return EventType.miniboss;
            }
            else
            {
                return EventType.enemies;
            }
        }
        else
        {
            if (currentBattle % 10 == 0)
            {
                return EventType.miniboss;
            }
            else
            {
                return EventType.enemies;

            }
        }
    }

    public float GetEnemyChanceBoost()
    {
        int map5Level = 5;
        if (mapLevel <= map5Level)
        {
            return 1;
        }

        return Mathf.Pow(1.05f, (mapLevel - map5Level));

    }

    public double GetEventLevel()
    {
        switch (mapType)
        {
            case MapType.overworld:
                return mapLevel;
            case MapType.dungeon:
                return (mapLevel * 1.25d);
            case MapType.secret:
                return (mapLevel * 1.4d);
            case MapType.tunnel:
                return (mapLevel * 1.75d);

            case MapType.infinity:
                return (mapLevel * 2.5d);
            default:
                return 0;
        }
    }

    public List<Drop> GetMassBattlesConsumableDrops(int numKills, double consumeableDropBonus = 1)
    {
      
            List<Drop> drops = new List<Drop>();       
            foreach (Drop d in usableDrops.drops)
            {
                int totalItems = (int)Math.Floor(d.dropChance * consumeableDropBonus * numKills);
                if (totalItems > 0)
                {
                    drops.Add(new Drop((int)d.itemID, 0, totalItems * d.quantity));
                }
            }
        return drops;
    }

    public double GetMilestoneValue(ExploreMilestoneType type, float explore)
    {
        double val = 1;
        foreach (MapExploreMilestone m in milestones)
        {
            if(m.type == type)
            {
                if (explore >= m.requiredExplore)
                {
                    val *= m.value;
                }
            }
        }
        return val;
    }

    public bool GetMilestoneUnlock(ExploreMilestoneType type, float explore)
    {
        foreach (MapExploreMilestone m in milestones)
        {
            if (m.type == type)
            {
                if (explore >= m.requiredExplore)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public double GetMonsterStrengthMod()
    {
        int i = 0;
        foreach (MapModifier m in this.mapModifier)
        {
            if (m == MapModifier.strongerEnemies)
            {

                return modifierValue[i];
            }
            i++;
        }
        return 1;
    }

    public int GetMaxThreshold()
    {
        return this.waveThresholds[this.waveThresholds.Count - 1];
    }

    public int GetNextThreshold(int currentWave)
    {
        foreach (int t in this.waveThresholds)
        {
            if (t >= currentWave)
            {
                return t;
            }
        }
        return 0;
    }

    public int GetRandomBossId()
    {
        return CustomFunx.GetRandomItemInList(this.boss);
    }

    public int GetRandomEnemyID()
    {
        return CustomFunx.GetRandomItemInList(this.enemiesEncountered);
    }

    public int GetRandomRareEnemyID()
    {
        if (rareEnemies.drops.Count > 0)
        {
            return rareEnemies.GetRandomDrop();
        }
        return GetRandomEnemyID();
    }

    public int GetRandomMinibossID()
    {
        return CustomFunx.GetRandomItemInList(this.miniBossesEncountered);
    }

    public List<Drop> GetSingleBattleItemDrops(int numKills ,double consumeableDropBonus = 1)
    {
        List<Drop> drops = new List<Drop>();

        for(int i = 0; i < numKills; i++)
        {
            foreach (Drop d in usableDrops.drops)
            {
                double roll = CustomFunx.GetRandomNumber(0, 1);
                if (roll < d.dropChance * consumeableDropBonus)
                {
                    drops.Add(new Drop((int)d.itemID, 0, d.quantity));
                }
            }
        }
        return drops;
    }

    public bool HasEnemy(int enemyID)
    {
        foreach(int i in this.enemiesEncountered)
        {
            if (i == enemyID)
            {
                return true;
            }
        }
        foreach (int i in this.miniBossesEncountered)
        {
            if (i == enemyID)
            {
                return true;
            }
        }
        foreach (int i in this.boss)
        {
            if (i == enemyID)
            {
                return true;
            }
            foreach(int m in EnemyDB.GetEnemyData(i).minionID)
            {
                if (enemyID == m)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
