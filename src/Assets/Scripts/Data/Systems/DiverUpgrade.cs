/*
 * Tracks one diver upgrade's level and unlock state and turns them into a modifier value. The
 * definition is looked up lazily and cached in a non-serialized field, so deserialized instances
 * reload it the first time GetData, UpdateValue or GetValue runs.
 */
using System;
using UnityEngine;

[Serializable]
public class DiverUpgrade
{
    public int id;
    public int level;
    public bool unlocked;

    [NonSerialized] public DiverUpgradeData data;

    float value;

    public DiverUpgrade()
    {
    }

    public DiverUpgrade(int id)
    {
        this.id = id;

        data = GetData();
        unlocked = data.unlockByDefault;

        UpdateValue();
    }

    public int DetermineSpentPoints()
    {
        if (level == 0)
            return 0;

        // An id of 0 reports no spent points at any level.
        if (id == 0)
            return 0;

        DiverUpgradeData get = DiverUpgradeData.GetDiverUpgradeData(id);

        if (get == null)
            return 0;

        int value = 0;

        // Adds the cost of each level already bought; at level 3 it sums the costs for indices 0,
        // 1 and 2.
        for (int i = 0; i < level; i++)
            value += get.CalculateUpgradeCost(i);

        return value;
    }

    public DiverUpgradeData GetData()
    {
        if (data != null)
            return data;

        data = DiverUpgradeData.GetDiverUpgradeData(id);

        return data;
    }

    public float GetValue()
    {
        UpdateValue();
        return value;
    }

    public void UpdateValue()
    {
        GetData();

        switch (data.modType)
        {
            case ModType.flat:
                value = level * data.valuePerLevel;
                break;

            case ModType.mult:
                // Multipliers start from 1, so level 2 with 0.1 per level gives 1.2.
                value = 1f + level * data.valuePerLevel;
                break;
        }
    }

    public void Unlock()
    {
        unlocked = true;
    }

    public void Upgrade(DiverUpgradeData data)
    {
        // The cap comes from the definition passed in; at or above maxLevel the call does nothing.
        if (level >= data.maxLevel)
            return;

        level += 1;
        UpdateValue();
    }
}
