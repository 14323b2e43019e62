/*
 * Serializable save state of the player's fortress: one Building per id in GetBuildingIdList,
 * seven foremen, the worker count, the space used, and the upgrade grid with its reset timer and
 * bought points. Many methods take the GameManager to read global modifiers and player data, and
 * to write derived totals back into the fortress manager. GainNewWorker recomputes the worker cap
 * before reading it for this reason. Building data comes from two databases split by id, and
 * UpdateBuildings brings saved buildings in line with what the slots show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Fortress
{
    public string fortressName = "Fort Mulletmore";

    public List<Building> buildings = new List<Building>();

    public List<Foreman> foremen = new List<Foreman>();

    public List<QueuedBuild> queuedBuilds = new List<QueuedBuild>(); //kept for old saves - builds are queued on each foreman now

    public List<FeatureUpgrade> fortressUpgrades = new List<FeatureUpgrade>();

    public List<int> boughtPoints = new List<int>();

    public int workers = 0;

    public double fortressSpaceUsed = 0;

    public TimePerSettings timerPerSetting = TimePerSettings.perSecond;

    public float upgradeGridResetTimer = (float)604800;

    public bool confirmUpgrades = true;

    public Fortress()
    {
        // The constructor fills in every listed building and all seven foremen; only foreman 0
        // starts unlocked.
        foreach (int id in GetBuildingIdList())
        {
            buildings.Add(new Building(GetBuildingDataById(id)));
        }

        for (int i = 0; i < 7; i++)
        {
            foremen.Add(new Foreman(i));
        }
        foremen[0].unlocked = true;

        // Eight counters, one per resource in GetUpgradePointCost, each starting at 0 purchases.
        for (int i = 0; i < 8; i++)
        {
            boughtPoints.Add(0);
        }
    }

    public static List<int> GetBuildingIdList()
    {
        return new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 13, 15, 20, 25, 30, 35, 40, 45, 48, 49, 50, 51, 52, 55, 60, 65, 67, 71, 75, 76, 80, 500 };
    }

    public static BuildingData GetBuildingDataById(int id)
    {
        // Ids below 13 come from BuildingDB and the rest from BuildingDB2, so a new id has to go
        // in the database that matches this split.
        if (id < 13)
            return BuildingDB.GetBuildingData(id);
        return BuildingDB2.GetBuildingData(id);
    }

    public void BuyUpgradePoint(int which)
    {
        boughtPoints[which]++;
    }

    public double CalculateMaxBuildingSpace(GameManager GM)
    {
        // Base 100, plus flat building-space modifiers, plus each tunnel's spaceAwarded times its
        // completions. Tunnels with no data add nothing. The free space is also written to the
        // manager as a side effect.
        double space = 100 + GM.GetGlobalModValue(GlobalModTypes.buildingSpace, true, ModType.flat);

        foreach (Map tunnel in GM.player.maps.tunnels)
        {
            if (tunnel.data != null)
                space += tunnel.data.spaceAwarded * tunnel.metrics.GetMetricValue(MetricType.completions);
        }

        GM.fortressMgr.fortressSpaceAvailable = space - fortressSpaceUsed;
        return space;
    }

    public void CalculateMaxWorkers(GameManager GM)
    {
        // The cap is 10, plus upgrade 0 of building 500, plus flat workerMax modifiers. It is
        // stored on the manager rather than returned.
        int max = 10;
        max += Convert.ToInt32(GetBuilding(500).GetUpgradeAmount(0, true));
        max += Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.workerMax, true, ModType.flat));

        GM.fortressMgr.maxWorkers = max;
    }

    public int GainNewWorker(GameManager GM, int amount)
    {
        CalculateMaxWorkers(GM);

        // Gains are clipped to the room left: a cap of 12 with 10 workers and an amount of 5 gives
        // 2. A full or over-full fortress returns 0 and skips the header refresh.
        int gained = Math.Min(amount, GM.fortressMgr.maxWorkers - workers);
        if (gained <= 0)
            return 0;

        workers += gained;
        GM.headerMgr.UpdateWorkerHeaderText();
        return gained;
    }

    public int GetAvailableUpgPoints(GameManager GM)
    {
        int used = 0;
        // Each upgrade level spends one point, so the points used are the sum of all levels.
        foreach (FeatureUpgrade upgrade in fortressUpgrades)
        {
            used += upgrade.level;
        }
        return GetTotalUpgPoints(GM) - used;
    }

    public int GetAvailableWorkers(GameManager GM)
    {
        int assigned = 0;

        // Workers assigned to features, buildings, research and expeditions all count against the
        // total. The result is the number free to assign.
        foreach (Feature feature in new Feature[] { Feature.fortress, Feature.tavern, Feature.portalMaster, Feature.blacksmith, Feature.artifacts, Feature.blessings,
            Feature.library, Feature.garden, Feature.dojo, Feature.alchemy, Feature.apothecary, Feature.bazaar, Feature.computing, Feature.dungeonDiving, Feature.relics })
        {
            assigned += GM.player.GetFeature(feature).assignedWorkers;
        }

        foreach (Building building in buildings)
        {
            assigned += building.workersAssigned;
        }

        assigned += GM.researchMgr.GetTotalResearchWorkers();
        assigned += GM.expeditionMgr.GetTotalExpedWorkers();

        return workers - assigned;
    }

    public Building GetBuilding(int id)
    {
        return buildings.Find(building => building.id == id);
    }

    public Building GetBuilding(BuildingType type)
    {
        foreach (Building building in buildings)
        {
            // Returns the first building in list order whose data has this type, or null.
            if (GetBuildingDataById(building.id).buildingType == type)
                return building;
        }
        return null;
    }

    public FeatureUpgrade GetFeatureUpgrade(int id)
    {
        FeatureUpgrade localUpgrade = fortressUpgrades.Find(upg => upg.id == id);

        //If player doesn't have this upgrade in the list, they haven't upgraded it at all.  Add it at level 0.
        if (localUpgrade == null)
        {
            // As in Foreman.GetForemanUpgrade, a missing entry is created at level 0 and stored,
            // so lookups never return null.
            localUpgrade = new FeatureUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.fortress, id));
            fortressUpgrades.Add(localUpgrade);
        }

        return localUpgrade;
    }

    public double GetFeatureUpgradeValue(int id)
    {
        FeatureUpgrade localUpgrade = GetFeatureUpgrade(id);

        return localUpgrade.UpdateValue(FeatureUpgradeData.GetFeatureUpgradeData(Feature.fortress, id));
    }

    public Foreman GetForeman(int id)
    {
        return foremen.Find(foreman => foreman.id == id);
    }

    public int GetTotalUpgPoints(GameManager GM)
    {
        return Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.fortressUpgPoints, true, ModType.flat));
    }

    public Resource GetUpgradePointCost(int which)
    {
        if (which < 0 || which >= boughtPoints.Count)
            return null;

        // The cost doubles with each purchase of the same point: 1000, then 2000, then 4000 of its
        // resource. Out-of-range indexes return null.
        double cost = 1000 * Math.Pow(2, boughtPoints[which]);
        switch (which)
        {
            case 0: return new Resource(ResourceType.mullets, cost);
            case 1: return new Resource(ResourceType.ooze, cost);
            case 2: return new Resource(ResourceType.wood, cost);
            case 3: return new Resource(ResourceType.ore, cost);
            case 4: return new Resource(ResourceType.gems, cost);
            case 5: return new Resource(ResourceType.runestones, cost);
            case 6: return new Resource(ResourceType.prints, cost);
            case 7: return new Resource(ResourceType.turds, cost);
            default: return null;
        }
    }

    public void ResetUpgrades()  // 7 days before grid reset
    {
        // Does nothing until the timer has run down to 0 or below. After that, every upgrade is
        // reset and the timer restarts at 604800.
        if (upgradeGridResetTimer > 0)
            return;

        foreach (FeatureUpgrade upgrade in fortressUpgrades)
        {
            upgrade.ResetUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.fortress, upgrade.id));
        }

        upgradeGridResetTimer = (float)604800;
    }

    public void SetTimePerSetting(TimePerSettings setting)
    {
        timerPerSetting = setting;
    }

    public double SumBoughtPoints()
    {
        double sum = 0;
        foreach (int bought in boughtPoints)
        {
            sum += bought;
        }
        return sum;
    }

    public void UnlockFortress(GameManager GM)
    {
        GM.player.GetFeature(Feature.fortress).Unlock(GM, false);
        GM.GeneratePlotBox(3, false, false, true);
        GM.menuController.CheckButtonUnlocks();
        GM.fortressMgr.SetUpOnStartup();
        GM.foremanMgr.SetupOnStartup();
    }

    //adds any building a slot shows that this save does not have yet, and brings saved upgrades in line with the building data
    public void UpdateBuildings(FortressMgr fortressMgr)
    {
        foreach (BuildingSlot slot in fortressMgr.buildingSlots)
        {
            // Slots with id 0 hold no building and are skipped, as are ids with no data.
            if (slot.buildingId == 0)
                continue;

            BuildingData data = GetBuildingDataById(slot.buildingId);
            if (data == null)
                continue;

            Building building = GetBuilding(slot.buildingId);
            // Buildings new to this save are created and linked to their slot; existing ones keep
            // their current slot link.
            if (building == null)
            {
                building = new Building(data);
                buildings.Add(building);
                slot.building = building;
                slot.InitializeBuilding();
            }

            // Upgrades that appear in the building data but not on the saved building get fresh
            // entries, and upgrades already earned are left untouched.
            foreach (BuildingUpgradeData upgradeData in data.buildingUpgradeData)
            {
                if (building.GetBuildingUpgrade(upgradeData.upgradeID) == null)
                    building.buildingUpgrades.Add(new BuildingUpgrade(upgradeData));
            }

            // Producers with no production list start producing entry 0.
            if (data.buildingType == BuildingType.Producer && building.currentlyProducing == null)
                building.currentlyProducing = new List<int> { 0 };
        }
    }
}
