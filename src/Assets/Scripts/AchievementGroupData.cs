/*
 * Static definition of an achievement group: id, name, icon, hidden flag, the feature or unlock it
 * requires, and its tier definitions, searched by tier number.
 */
using System.Collections.Generic;
using UnityEngine;
public class AchievementGroupData
{
    public int groupId;
    public string groupName;
    public Sprite icon;
    public bool hidden;
    public Feature featureRequired;
    public Unlocks unlockRequired;
    public bool allOrNothing;
    public List<AchievementData> achievementData = new List<AchievementData>();
    public AchievementGroupData(int groupId, string name, bool hidden, Feature featureReqd=Feature.none, Unlocks unlockReqd=Unlocks.none)
    {
        this.groupId=groupId;
        groupName=name;
        this.hidden=hidden;
        featureRequired=featureReqd;
        unlockRequired=unlockReqd;
    }
    /// <summary>
    /// Returns the first tier definition with this tier, or null.
    /// </summary>
    public AchievementData GetCheevTierData(int tier)
    {
        foreach (AchievementData data in achievementData)
        {
            if (data.tier==tier)
            {
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the bonusAmount of the first matching tier, or 1 when no tier matches. A real tier
    /// with a bonus of 0 still returns 0.
    /// </summary>
    public double GetTierBonus(int tier)
    {
        foreach (AchievementData data in achievementData)
        {
            if (data.tier==tier)
            {
                return data.bonusAmount;
            }
        }
        return 1;
    }
}
