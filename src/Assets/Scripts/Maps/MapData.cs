/*
 * Builds the runtime description of one map for a type and level, starting from a MapDB record or
 * a placeholder when the record is missing or unnamed, and then fills in defaults for any empty
 * lists. The constructor must run before the other methods, which read the lists it guarantees:
 * milestones, wave thresholds, modifiers and encounter lists. Those methods turn the data into
 * gameplay values: battle kinds for portal waves, event level and enemy-chance multipliers,
 * consumable drop rolls, milestone bonuses and random enemy picks. Modifiers are kept as two
 * parallel lists matched by index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;

[Serializable]
public partial class MapData
{
    public MapData()
    {
    }

    public MapData(int level, MapType type)
    {
        MapData dbData = MapDB.GetMapData(type, level);
        // A missing record and a record with an empty name both count as absent, so either one
        // leads to the fallback below.
        if (dbData == null || dbData.mapName == "")
        {
            // Other types, and tunnels above level 20, keep this bare object with only level and
            // type set.
            dbData = new MapData { mapLevel = level, mapType = type };
            if (type == MapType.tunnel && level <= 20) //Tunnels past the database are known but not yet reachable
            {
                dbData.mapName = "Uncharted Tunnel " + level;
                dbData.mapDesc = "A tunnel that leads deeper than anyone has managed to map.  Nobody knows what lives down there yet.";
                dbData.terrainType = MapTerrainType.cave;
                dbData.currentlyAvailable = false;
            }
            else if (type == MapType.infinity && MapDB.GetMapData(MapType.overworld, level).mapName != "") //Each world has its portal; those past the database are not yet reachable
            {
                dbData.mapName = "Uncharted Portal " + level;
                dbData.mapDesc = "An infinity portal that nobody has found the way through yet.";
                dbData.currentlyAvailable = false;
            }
        }
        // GetFields() with no flags returns the public fields, so every one is copied from dbData.
        // Lists and other reference-typed fields then point at the same objects as dbData's.
        foreach (FieldInfo field in typeof(MapData).GetFields())
        {
            field.SetValue(this, field.GetValue(dbData));
        }

        // Both modifier lists are created together so that index pairing holds for AddMapModifier
        // and CheckForModifier.
        if (mapModifier == null)
        {
            mapModifier = new List<MapModifier>();
            modifierValue = new List<double>();
        }
        // This assigns the same list object, so both fields refer to one list.
        if (miniBossesEncountered.Count == 0)
        {
            miniBossesEncountered = enemiesEncountered; //Maps without minibosses (the trial) use their regular enemies as minibosses
        }
        if (matDrops.drops.Count > 0)
        {
            dropStartID = matDrops.drops[0].itemID;
        }
        else
        {
            // Example: a level 3 map with no material drops gets 10000 + 300 = 10300.
            dropStartID = 10000 + mapLevel * 100; //Material ids step by 100 per level, rarity in the last digits
        }
        if (completionRewards.Count == 0)
        {
            // Filled after the field copy, so mapType and mapLevel are already set when the
            // defaults are worked out.
            completionRewards = GetDefaultCompletionRewards();
        }
        if (milestones.Count == 0)
        {
            milestones = GetDefaultMilestones();
        }
        // Example: three threshold descriptions produce waves 10, 20 and 30, one every ten waves
        // in ascending order.
        if (mapType == MapType.infinity && waveThresholds.Count == 0)
        {
            for (int i = 0; i < thresholdDescription.Count; i++)
            {
                waveThresholds.Add((i + 1) * 10);
            }
        }
    }

    /// <summary>
    /// Scales the same-level dungeon's standard dive rewards by a per-type share. Example: a
    /// dungeon reward of 200 gives 20 on the overworld, 50 on a secret map and 200 on the dungeon
    /// itself.
    /// </summary>
    List<Resource> GetDefaultCompletionRewards()
    {
        List<Resource> rewards = new List<Resource>();
        double share;
        switch (mapType)
        {
            case MapType.dungeon:
                share = 1;
                break;
            case MapType.secret:
                share = 0.25;
                break;
            case MapType.overworld:
                share = 0.1;
                break;
            default:
                // Tunnels, infinity maps and any other type get no default completion rewards.
                return rewards;
        }
        // Returns an empty list if the level has no dungeon record.
        MapData dungeonData = MapDB.GetMapData(MapType.dungeon, mapLevel);
        if (dungeonData != null)
        {
            foreach (Resource res in dungeonData.standardDiveRewards)
            {
                rewards.Add(new Resource(res.type, res.amount * share));
            }
        }
        return rewards;
    }

    /// <summary>
    /// Fixed milestone tables for each map type, with requiredExplore ascending within each table.
    /// A type not listed gets an empty list, so every milestone query on that map returns 1 or
    /// false.
    /// </summary>
    List<MapExploreMilestone> GetDefaultMilestones()
    {
        switch (mapType)
        {
            case MapType.overworld:
                return new List<MapExploreMilestone>
                {
                    new MapExploreMilestone { requiredExplore = 1, type = ExploreMilestoneType.unlockDungeon, value = 1 },
                    new MapExploreMilestone { requiredExplore = 3, type = ExploreMilestoneType.dropChanceMat, value = 1.15 },
                    new MapExploreMilestone { requiredExplore = 5, type = ExploreMilestoneType.unlockSecret, value = 1 },
                    new MapExploreMilestone { requiredExplore = 8, type = ExploreMilestoneType.incCompRewards, value = 1.25 },
                    new MapExploreMilestone { requiredExplore = 12, type = ExploreMilestoneType.unlockDropUber, value = 1 },
                    new MapExploreMilestone { requiredExplore = 20, type = ExploreMilestoneType.portalKnowledge, value = 1.25 },
                    new MapExploreMilestone { requiredExplore = 30, type = ExploreMilestoneType.dropChanceItem, value = 1.2 },
                    new MapExploreMilestone { requiredExplore = 40, type = ExploreMilestoneType.unlockDropEpic, value = 1 },
                    new MapExploreMilestone { requiredExplore = 60, type = ExploreMilestoneType.worldBoost, value = 1.15 },
                    new MapExploreMilestone { requiredExplore = 80, type = ExploreMilestoneType.rareEnemyChance, value = 1.25 },
                    new MapExploreMilestone { requiredExplore = 100, type = ExploreMilestoneType.unlockDropLeg, value = 1 },
                };
            case MapType.dungeon:
                return new List<MapExploreMilestone>
                {
                    new MapExploreMilestone { requiredExplore = 2, type = ExploreMilestoneType.dungeonSuccess, value = 1.1 },
                    new MapExploreMilestone { requiredExplore = 5, type = ExploreMilestoneType.incCompRewards, value = 1.25 },
                    new MapExploreMilestone { requiredExplore = 10, type = ExploreMilestoneType.dungeonFailRedux, value = 1.1 },
                    new MapExploreMilestone { requiredExplore = 20, type = ExploreMilestoneType.unlockDropUber, value = 1 },
                    new MapExploreMilestone { requiredExplore = 40, type = ExploreMilestoneType.portalKnowledge, value = 1.25 },
                };
            case MapType.secret:
                return new List<MapExploreMilestone>
                {
                    new MapExploreMilestone { requiredExplore = 2, type = ExploreMilestoneType.dropChanceEquip, value = 1.2 },
                    new MapExploreMilestone { requiredExplore = 5, type = ExploreMilestoneType.incCompRewards, value = 1.25 },
                    new MapExploreMilestone { requiredExplore = 10, type = ExploreMilestoneType.unlockDropUber, value = 1 },
                    new MapExploreMilestone { requiredExplore = 20, type = ExploreMilestoneType.portalKnowledge, value = 1.25 },
                };
            case MapType.infinity:
                return new List<MapExploreMilestone>
                {
                    new MapExploreMilestone { requiredExplore = 50, type = ExploreMilestoneType.perWaveRewards, value = 1.25 },
                    new MapExploreMilestone { requiredExplore = 150, type = ExploreMilestoneType.slowEnemyGrowth, value = 1.25 },
                    new MapExploreMilestone { requiredExplore = 300, type = ExploreMilestoneType.fasterCooldown, value = 1.5 },
                    new MapExploreMilestone { requiredExplore = 500, type = ExploreMilestoneType.perWaveRewards, value = 1.5 },
                };
            default:
                return new List<MapExploreMilestone>();
        }
    }

    /// <summary>
    /// Appends to both lists at once so the value keeps the same index as its modifier.
    /// </summary>
    public void AddMapModifier(MapModifier mod, double value)
    {
        mapModifier.Add(mod);
        modifierValue.Add(value);
    }

    /// <summary>
    /// Returns the value for the first matching modifier, or -1 when there is none or the list is
    /// null. A caller has to treat -1 as "absent", not as a multiplier.
    /// </summary>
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

    /// <summary>
    /// Example with thresholds 10, 20, 30: wave 30 is a boss; waves 10 and 20 are minibosses; wave
    /// 35 is a miniboss, 40 a boss and 41 regular enemies; wave 15 is regular enemies.
    /// </summary>
    public EventType DeterminePortalBattleEnemyType(int currentBattle)
    {
        // Indexes the last threshold, so waveThresholds must not be empty when this is called.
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

    /// <summary>
    /// Grows 5% per level above 5. Example: level 7 gives 1.05^2 = 1.1025, and any level up to 5
    /// gives 1.
    /// </summary>
    public float GetEnemyChanceBoost()
    {
        int map5Level = 5;
        if (mapLevel <= map5Level)
        {
            return 1;
        }

        return Mathf.Pow(1.05f, (mapLevel - map5Level));

    }

    /// <summary>
    /// Example: a level 8 dungeon gives 8 × 1.25 = 10, and an infinity map at the same level gives
    /// 20. A type not listed gives 0.
    /// </summary>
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

    /// <summary>
    /// Deterministic version of the per-kill rolls: it floors the expected count. Example: chance
    /// 0.05, bonus 1 and 30 kills gives floor(1.5) = 1, times the drop quantity. An expected count
    /// below 1 yields nothing.
    /// </summary>
    public List<Drop> GetMassBattlesConsumableDrops(int numKills, double consumeableDropBonus = 1)
    {
      
            List<Drop> drops = new List<Drop>();       
            foreach (Drop d in usableDrops.drops)
            {
                int totalItems = (int)Math.Floor(d.dropChance * consumeableDropBonus * numKills);
                if (totalItems > 0)
                {
                    drops.Add(new Drop(d.itemID, 0, totalItems * d.quantity));
                }
            }
        return drops;
    }

    /// <summary>
    /// Multiplies the values of every reached milestone of this type, so bonuses stack. Example on
    /// an infinity map: explore 600 gives perWaveRewards 1.25 × 1.5 = 1.875, explore 100 gives
    /// 1.25, and explore below 50 gives 1.
    /// </summary>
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

    /// <summary>
    /// True as soon as any milestone of the type has been reached. Its value is not read.
    /// </summary>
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

    /// <summary>
    /// Unlike CheckForModifier, this returns 1 when the modifier is absent, so the result can be
    /// used directly as a multiplier.
    /// </summary>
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

    /// <summary>
    /// Returns the first threshold in list order that is at least currentWave. Example with 10, 20,
    /// 30: wave 12 gives 20, wave 20 gives 20, and wave 31 gives 0.
    /// </summary>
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

    /// <summary>
    /// Falls back to a regular enemy when the map has no rare-enemy table.
    /// </summary>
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

    /// <summary>
    /// Rolls each usable drop once per kill. Example: 3 kills and 2 drop entries make 6 independent
    /// rolls, and each success adds one entry with the base quantity.
    /// </summary>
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
                    drops.Add(new Drop(d.itemID, 0, d.quantity));
                }
            }
        }
        return drops;
    }

    /// <summary>
    /// Checks regular enemies, then minibosses, then each boss together with the minion ids from
    /// that boss's EnemyDB entry.
    /// </summary>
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
