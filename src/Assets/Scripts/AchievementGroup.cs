/*
 * Tracks a player's progress on achievements. An AchievementGroup holds one Achievement per tier
 * of an AchievementGroupData definition, matched by tier number rather than by list position. Each
 * Achievement records raw progress, a float completion fraction and a Unix-seconds completion
 * stamp, where zero means not yet completed. Complete looks up the group definition through
 * GameManager, shows a popup and grants either dragon mullets or the item and research rewards. It
 * then calls the AchievementManager to recheck progress and redraw the page. Both classes are
 * marked Serializable and keep parameterless constructors.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class AchievementGroup
{
    public int id;
    public List<Achievement> achievements = new List<Achievement>();
    public AchievementGroup()
    {

    }
    /// <summary>
    /// Creates one entry per tier, in definition order. If two tiers in the data share a number,
    /// two entries with that number are added.
    /// </summary>
    public AchievementGroup(AchievementGroupData groupData)
    {
        id=groupData.groupId;
        foreach (AchievementData cheevTierData in groupData.achievementData)
        {
            achievements.Add(new Achievement(cheevTierData.tier));
        }
    }
    /// <summary>
    /// Adds entries only for tiers that have no entry yet, so existing progress is kept. Entries
    /// for tiers no longer in the definition are not removed.
    /// </summary>
    public void CheckForAddedCheevs(AchievementGroupData groupData)
    {
        //if there were changes to the cheev role
        foreach (AchievementData cheevTierData in groupData.achievementData)
        {
            if (GetCheevTier(cheevTierData.tier)==null)
            {
                achievements.Add(new Achievement(cheevTierData.tier));
            }
        }
    }
    /// <summary>
    /// Linear search that returns the first entry with this tier, or null when none matches.
    /// </summary>
    public Achievement GetCheevTier(int tier)
    {
        foreach (Achievement cheev in achievements)
        {
            if (cheev.tier==tier)
            {
                return cheev;
            }
        }
        return null;
    }
    public int GetTiersCount()
    {
        return achievements.Count;
    }
    /// <summary>
    /// A tier counts as complete once its completed stamp is above zero.
    /// </summary>
    public int HowManyComplete()
    {
        int count=0;
        foreach (Achievement cheev in achievements)
        {
            if (cheev.completed>0)
            {
                count++;
            }
        }
        return count;
    }
}
[System.Serializable]
public class Achievement
{
    public int tier;
    public double completionProgress;
    public float percentComplete;
    public long completed;
    public Achievement()
    {
        
    }
    public Achievement(int tier)
    {
        this.tier=tier;
    }
    public void AddToCompletionProgress(double amountToAdd)
    {
        completionProgress+=amountToAdd;
    }
    /// <summary>
    /// Returns false and changes nothing if already completed. Otherwise it stamps the completion
    /// time before it shows popups or grants rewards, then returns true.
    /// </summary>
    public bool Complete(GameManager GM, AchievementData data, AchievementManager cheevManager)
    {
        if (completed>0)
        {
            Debug.Log("Tried to complete an already completed cheev"+ data.groupId);
            return false;
        }   
        completed=System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        AchievementGroupData cheevGroupData = GM.GetAchievementData(data.groupId);

        //Use the data's Icon if available (no need for a whole sprite sheet for the group)
        Sprite thisCheevIcon;
        
        // Without an icon on the group definition, it loads a sprite named after the group id from
        // the Resources cheevs folder.
        if (cheevGroupData.icon==null)
        {
            thisCheevIcon = Resources.Load<Sprite>("icons/UI/cheevs/" + data.groupId);
        }
        else
        {
            thisCheevIcon = cheevGroupData.icon;
        }

        GM.PopUpBox("Cheese Mint Achieved",data.description,2,Feature.achievements,"",thisCheevIcon);

        //If dragon mullets haven't been awarded
        if (data.dragonMulletsAwarded==0)
        {            
            // This branch runs only when the tier awards no mullets, so a tier with a nonzero
            // mullet award never grants its item or the research unlock.
            if (data.itemIdAward>0)
            {
                Item item = new Item(data.itemIdAward, 1);
                GM.inventoryMgr.GainItem(item, false, Feature.achievements, false);
                GM.PopUpBox("Cheese Mint Reward","You just received a "+item.GetData().name+" for completing that cheese mint!",2,Feature.achievements, "", item.GetData().image);
            }

            // Only tier 7 of group 8050 unlocks the next research team.
            if (data.groupId==8050&&tier==7)
            {
                GM.player.researchLab.UnlockNextResearchTeam(GM);
                GM.PopUpBox("Cheese Mint Reward","That cheese mint just unlocked a new research team!  Swiss and Cheddar!",3,Feature.achievements,"Icons/UI/exclamation");
            }
        }
        else
        {
            // The mullet award is granted as a mullets6 resource of that amount.
            Resource resource =new Resource(ResourceType.mullets6,data.dragonMulletsAwarded);
            GM.player.GainResource(resource,GM);
        }

        // Sets the fraction to exactly 1 on completion, whatever the last measured progress was.
        percentComplete=1f;
        cheevManager.CheckCheevProgress(999999,0);
        cheevManager.UpdateCheevePage();
        return true;
    }
    /// <summary>
    /// Stores curValue/neededValue as a float; for example, 30 of 120 gives 0.25. With
    /// onlyIfHigher, a lower ratio is ignored, so the fraction never moves backwards. A neededValue
    /// of 0 gives infinity or NaN under double division.
    /// </summary>
    public void SetCompletionPercentage(double curValue, double neededValue, bool onlyIfHigher=false)
    {
        if (onlyIfHigher==true)
        {
            if ((float)(curValue/neededValue)<percentComplete)
            {
                return;
            }
        }
        
        percentComplete=(float)(curValue/neededValue);
    }
}
