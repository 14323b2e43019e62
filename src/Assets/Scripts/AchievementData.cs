/*
 * Holds the fixed definition of one achievement tier: its group and tier number, text, dragon
 * mullet reward, one or two required values, and an optional bonus, unlock text and item reward.
 */
using UnityEngine;
public class AchievementData
{
    public int groupId;
    public int tier;
    public string description;
    public int dragonMulletsAwarded;
    public double valueRequired;
    public double valueRequired2;
    public GlobalModTypes typeOfBonusAwarded;
    public double bonusAmount;
    public string unlockDescription;
    public int itemIdAward;
    /// <summary>
    /// Optional arguments default to no second requirement, no bonus type, a zero bonus, empty
    /// unlock text and item id 0. Achievement.Complete grants no item when the id is 0.
    /// </summary>
    public AchievementData(int id, int tier, string desc, int DmAward, 
        double valueReqd, double valReqd2=0, GlobalModTypes bonusType=GlobalModTypes.none, double bonusAmt=0, string unlockDesc="", int awardID=0)
    {
        groupId=id;
        this.tier=tier;
        description=desc;
        dragonMulletsAwarded=DmAward;
        valueRequired=valueReqd;
        valueRequired2=valReqd2;
        typeOfBonusAwarded=bonusType;
        bonusAmount=bonusAmt;
        unlockDescription=unlockDesc;
        itemIdAward=awardID;
    }
}
