/*
 * Holds the player's saved maps of each kind and creates a map entry the first time GetMap is
 * asked for a level that MapData has a name for. Each list is kept sorted by level. The
 * constructor counts how many overworld levels have data. CooldownDungeonsPortals ticks dungeon
 * and infinity cooldowns down, and portal upgrades are added at level 0 the first time they are
 * looked up. The completion queries scan the lists and fall back to level 1 maps when nothing is
 * complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Maps
{
    public MapType curMapType = MapType.none;
    public int curMapLevel;
    public int defaultOverworld;
    public int highestMapAvailable;

    public List<Overworld> overworlds = new List<Overworld>();
    public List<Dungeon> dungeons = new List<Dungeon>();
    public List<SecretMap> secret = new List<SecretMap>();
    public List<Tunnel> tunnels = new List<Tunnel>();
    public List<InfinityMap> infinity = new List<InfinityMap>();

    public List<FeatureUpgrade> portalUpgrades = new List<FeatureUpgrade>();

    public Maps()
    {
        // Probes MapData for consecutive overworld levels until one has an empty name, starting
        // from the field's default of 0; if levels 1 to 12 have names, the loop stops with
        // highestMapAvailable at 12.
        while (new MapData(highestMapAvailable + 1, MapType.overworld).mapName != "")
        {
            highestMapAvailable++;
        }
    }

    public void CooldownDungeonsPortals(float duration)
    {
        foreach (Dungeon dungeon in dungeons)
        {
            // Clamped at zero, so a cooldown of 5 with a duration of 30 ends at 0 rather than -25.
            dungeon.cooldown = Mathf.Max(0, dungeon.cooldown - duration);
        }
        foreach (InfinityMap portal in infinity)
        {
            portal.cooldown = Mathf.Max(0, portal.cooldown - duration);
        }
    }

    public FeatureUpgrade GetFeatureUpgrade(int id)
    {
        FeatureUpgrade localUpgrade = portalUpgrades.Find(upg => upg.id == id);

        //If player doesn't have this upgrade in the list, they haven't upgraded it at all.  Add it at level 0.
        if (localUpgrade == null)
        {
            localUpgrade = new FeatureUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.portalMaster, id));
            portalUpgrades.Add(localUpgrade);
        }

        return localUpgrade;
    }

    public double GetFeatureUpgradeValue(int id)
    {
        // GetFeatureUpgrade first makes sure the entry exists; UpdateValue is then given the
        // portalMaster data for the same id.
        return GetFeatureUpgrade(id).UpdateValue(FeatureUpgradeData.GetFeatureUpgradeData(Feature.portalMaster, id));
    }

    public Map GetHighestCompletedOverworld()
    {
        Map highest = null;
        foreach (Overworld map in overworlds)
        {
            // Keeps the completed overworld with the largest mapLevel.
            if (map.IsComplete() && (highest == null || map.mapLevel > highest.mapLevel))
            {
                highest = map;
            }
        }
        if (highest == null)
        {
            // With nothing complete it falls back to level 1, which GetMap creates (and unlocks)
            // if needed; this is null only if MapData has no name for level 1.
            highest = GetMap(MapType.overworld, 1);
        }
        return highest;
    }

    public int GetHighestCompletedOverworldLevel()
    {
        // Returns 0 when no overworld is complete, unlike GetHighestCompletedOverworld, which
        // returns a map.
        int highest = 0;
        foreach (Overworld map in overworlds)
        {
            if (map.IsComplete() && map.mapLevel > highest)
            {
                highest = map.mapLevel;
            }
        }
        return highest;
    }

    /// <summary>
    /// Returns the map of that type and level, adding it to the saved maps the first time it is asked for.  Null if no such map exists.
    /// </summary>
    public Map GetMap(MapType type, int level)
    {
        switch (type)
        {
            case MapType.overworld:
                return GetMap(overworlds, type, level);
            case MapType.dungeon:
                return GetMap(dungeons, type, level);
            case MapType.secret:
                return GetMap(secret, type, level);
            case MapType.tunnel:
                return GetMap(tunnels, type, level);
            case MapType.infinity:
                return GetMap(infinity, type, level);
            default:
                // MapType.none and any other type have no list.
                return null;
        }
    }

    T GetMap<T>(List<T> list, MapType type, int level) where T : Map, new()
    {
        // Matches on level only; each list holds a single kind of map.
        T map = list.Find(m => m.mapLevel == level);
        // A level is created only when MapData gives it a non-empty name, so an unknown level
        // returns null and nothing is added.
        if (map == null && new MapData(level, type).mapName != "")
        {
            map = new T { mapLevel = level, mapType = type };
            if (level == 1 && (type == MapType.overworld || type == MapType.tunnel))
            {
                map.unlocked = true; //The first world and the first tunnel are open from the start
            }
            list.Add(map);
            // Re-sorted after each insertion, so the lists stay in ascending level order whatever
            // level was asked for first.
            list.Sort((a, b) => a.mapLevel.CompareTo(b.mapLevel));
        }
        return map;
    }

    public MapData GetRandomCompletedDungeon()
    {
        List<Dungeon> completed = dungeons.Where(d => d.IsComplete()).ToList();
        if (completed.Count == 0)
        {
            // With no completed dungeon, the data of dungeon level 1 is used instead.
            return GetMap(MapType.dungeon, 1).GetData();
        }
        return CustomFunx.GetRandomItemInList(completed).GetData();
    }

    public void ResetAllDungeonCooldowns()
    {
        foreach (Dungeon dungeon in dungeons)
        {
            dungeon.cooldown = 0;
        }
    }

    public void ResetAllPortalCooldowns()
    {
        foreach (InfinityMap portal in infinity)
        {
            portal.cooldown = 0;
        }
    }
}
