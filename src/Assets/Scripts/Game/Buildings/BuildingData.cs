using System.Collections.Generic;

// data for a building
public class BuildingData
{
    public int id; // ID for the building
    public string buildingName; // name of the building
    public string buildingDesc; // description of the building
    public BuildingType buildingType;
    public ResourceBasicType resBasicType;

    public List<BuildingUpgradeData> buildingUpgradeData = new List<BuildingUpgradeData>();
    public List<ResourceType> resourceProduced;
    public double baseGainRate = 0;

    public BuildingData(int ID)
    {
        id = ID;
        buildingUpgradeData = new List<BuildingUpgradeData>();
    }

    // empty constructor
    private BuildingData(){}

    public void AddBuildingUpgradeData(BuildingUpgradeData data)
    {
        buildingUpgradeData.Add(data);
    }

    // return the base amount of gain per second (autogain buildings only), calculated by our gain rate and our tier
    public double GetBaseGainAmount(int tier)
    {
        return baseGainRate * System.Math.Pow(0.1d, tier);
    }

    // return the building upgrade data identified by our parameter id
    public BuildingUpgradeData GetBuildingUpgradeData(int id)
    {
        return buildingUpgradeData.Find((BuildingUpgradeData data) => { return data.upgradeID == id; });
    }

    // returns cost for upgrade identified by parameter id, at level specified by level parameter id
    // NB this uses upgradeid, not building id (we have no building id in scope and it would be a waste here)
    public UpgradeCost GetUpgradeCost(int id, int level)
    {
        BuildingUpgradeData data = buildingUpgradeData.Find((BuildingUpgradeData data) => { return data.upgradeID == id; });

        // if a null result is returned, the upgrade being requested doesn't match any DATA, but that's not our problem
        // it's a program error to request invalid data!
        if(data == null)
            return null;

        return data.GetUpgradeCost(level);
    }
};
