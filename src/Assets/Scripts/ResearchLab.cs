/*
 * Holds the research lab's saved state: research teams, unlocked projects, funding and reserves,
 * and totals spent per resource. Funding and reserves are clamped to caps that are not serialized
 * and are recomputed from researchMgr bonuses; the reserves cap also grows with all-time deposits.
 * UnlockResearchLab creates the first team and the initial projects, while UpdateResearch and
 * ConFirmNumberOfResearchTeams bring existing state in line with current data and bonuses.
 * GetResearchBonus looks up a project's effect and returns neutral values for projects not yet
 * unlocked.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ResearchLab
{
    public List<ResearchTeam> researchTeams;
    public List<Resource> spentOnResearch;
    public double funding = 42700d;
    [NonSerialized]
    public double fundingCap = 100000;
    public double reserves;
    [NonSerialized]
    public double reservesCap = 100000;


    public double allTimeReserves;
    public List<Research> projects = new List<Research>();
    public bool confirmSlurry = true;
    public bool confirmFunding = true;
    public bool confirmReserves = true;
    public bool loadMax = false;
    public ResearchLab()
    {

    }
    /// <summary>
    /// Adds to the running total for that resource type, creating the list first if it is null.
    /// </summary>
    public void AddResourceToSpent(ResourceType type, double resAmount)
    {
        if (spentOnResearch == null)
        {
            spentOnResearch = new List<Resource>();
        }
        Resource spentRes = spentOnResearch.Find(res => res.type == type);
        if (spentRes == null)
        {
            spentOnResearch.Add(new Resource(type, resAmount));
        }
        else
        {
            spentRes.amount += resAmount;
        }
    }
    public void CalculateFundingCap(GameManager GM)
    {
        fundingCap = 100000 * GM.researchMgr.researchFundingCapBonus;
    }

    /// <summary>
    /// There is no bonus until all-time reserves pass 100000, after which it is 1 + log2 of the
    /// multiple: 400000 gives 3 and a cap of 100000 * 1.175^3 ≈ 162200 before
    /// researchReservesCapBonus. Crossing the threshold makes the cap jump from 100000 to about
    /// 117500.
    /// </summary>
    public void CalculateReservesCap(GameManager GM)
    {
        double bonus = 0;
        if(allTimeReserves > 100000)
        {
            bonus = 1d + System.Math.Log(allTimeReserves/100000, 2d);
        }
        reservesCap = 100000 * System.Math.Pow(1.175, bonus) * GM.researchMgr.researchReservesCapBonus;
    }

    /// <summary>
    /// Team count is 1 plus the bonuses of projects 107 and 108 as whole numbers, the purchase 180
    /// count and the quest upgrade 600 level, with one more when achievement 8050 is complete at 7.
    /// Teams are only added here, never removed.
    /// </summary>
    public void ConFirmNumberOfResearchTeams(GameManager GM)
    {
        int numTeams = 1 + Convert.ToInt32(GM.player.researchLab.GetResearchBonus(107, GM)) + Convert.ToInt32(GM.player.researchLab.GetResearchBonus(108, GM)) + GM.player.GetPurchase(180).purchased + GM.player.quester.GetQuestUpgrade(600).level;

        if(GM.player.IsAchievementComplete(GM.GetAchievementData(8050), 7))
        {
            numTeams++;
        }
        while(researchTeams.Count < numTeams)
        {
            UnlockNextResearchTeam(GM);
        }
        // Clears the flag that completing project 107 or 108 sets.
        GM.researchMgr.pendingTeamUnlock = false;
    }
    public void ConsumeFunding(double amount)
    {
        funding -= amount;
    }

    /// <summary>
    /// Minimum of team upgrade 4 across teams, starting from 9, so no teams or only values above 9
    /// give 9.
    /// </summary>
    public int GetLowestBasicType()
    {
        int lowestType = 9;
        foreach (ResearchTeam team in researchTeams)
        {
            int type = Convert.ToInt32(team.GetUpgradeValue(4));
            if(type < lowestType)
            {
                lowestType = type;
            }
        }
        return lowestType;
    }
    /// <summary>
    /// Same as GetLowestBasicType, but reads upgrade 5.
    /// </summary>
    public int GetLowestType()
    {
        int lowestType = 9;
        foreach (ResearchTeam team in researchTeams)
        {
            int type = Convert.ToInt32(team.GetUpgradeValue(5));
            if (type < lowestType)
            {
                lowestType = type;
            }
        }
        return lowestType;
    }
	
	/// <summary>
	/// Counts expedition-unlocked ids that are not yet in projects, and any other unlock type gives
	/// 0; together with GetNumbResUnlocked the two counts add up to the list's length.
	/// </summary>
	public int GetNumResearchToUnlock(UnlockType unlockType)
	{
		int num = 0;
		switch(unlockType)
		{
			case UnlockType.expedition: 
				foreach(int id in ResearchData.GetUnlockedByExpedList())
				{
					if(GetResearch(id) == null)
					{
						num++;
					}
				}
				break;
		}
		return num;
	}
	
	public int GetNumbResUnlocked(UnlockType unlockType)
	{
		int num = 0;
		switch(unlockType)
		{
			case UnlockType.expedition: 
				foreach(int id in ResearchData.GetUnlockedByExpedList())
				{
					if(GetResearch(id) != null)
					{
						num++;
					}
				}
				break;
		}
		return num;
	}
	
    public Research GetResearch(int id)
    {
        return projects.Find(research => research.id == id);
    }

    /// <summary>
    /// Ids whose data has no name give 1. Unlocked unlock and slot projects return their level as a
    /// count, and others return GetBonus. A project not yet unlocked returns 0 for unlock, slot and
    /// flat types and 1 otherwise.
    /// </summary>
    public double GetResearchBonus(int id, GameManager GM)
    {
        Research res = projects.Find(research => research.id == id);
        ResearchData data = new ResearchData(id);
        if(data.name == "")
        {
            return 1;
        }
        if (res == null)
        {
            if(data.bonusType == GlobalModTypes.unlock || data.bonusType == GlobalModTypes.offeringSlot || data.bonusType == GlobalModTypes.blessingSlot)
            {
                return 0;
            }
            else if(data.modType == ModType.flat)
            {
                return 0;
            }
            return 1;
        }

        if (data.bonusType == GlobalModTypes.unlock || data.bonusType == GlobalModTypes.offeringSlot || data.bonusType == GlobalModTypes.blessingSlot)
        {
            return res.level;
        }

        return res.GetBonus(GM);
    }
    /// <summary>
    /// Sum over teams of the room left in each slurry pool.
    /// </summary>
    public double GetSlurryReqToMax()
    {
        double val = 0;
        foreach (ResearchTeam team in researchTeams)
        {
            val += team.GetPoolCap() - team.slurryAmount;
        }
        return val;
    }
    /// <summary>
    /// Clamps against fundingCap as last set by CalculateFundingCap, discarding anything above it.
    /// </summary>
    public void LoadFunding(double amount)
    {
        funding += amount;
        if (funding > fundingCap)
        {
            funding = fundingCap;
        }
    }

    public void LoadReserves(GameManager GM, double amount)
    {
        reserves += amount;
        // The deposit counts toward allTimeReserves before the cap is recomputed, so it can lift
        // the cap it is clamped against.
        allTimeReserves += amount;
        CalculateReservesCap(GM);
        if (reserves > reservesCap)
        {
            reserves = reservesCap;
        }
    }
    public void UnlockNextResearchTeam(GameManager GM)
    {
        // The new team's index is the current count, so indices follow unlock order from 0.
        ResearchTeam team = new ResearchTeam(researchTeams.Count);
        team.GM = GM;
        researchTeams.Add(team);
        GM.researchMgr.SetupOnStartup();
    }
    /// <summary>
    /// Returns the existing project if it is already unlocked, so repeated calls add no duplicate
    /// and show no popup; popups are also suppressed while the research feature is locked.
    /// </summary>
    public Research UnlockResearch(int id, GameManager GM, bool suppressPopUp = false)
    {
        if (!GM.player.GetFeature(Feature.research).unlocked)
        {
            suppressPopUp = true;
        }
        Research res = projects.Find(research => research.id == id);
        if (res == null)
        {
            res = new Research(id);
            projects.Add(res);
            if (!suppressPopUp)
            {
                GM.PopUpBox("Research Project Unlocked", "You unlocked the " + res.data.name + " research project!  " + RandGen.GetCongrats(), 3, Feature.research, "", res.data.icon);
            }
        }
        return res;
    }
    public void UnlockResearchLab(GameManager GM)
    {
        GM.player.GetFeature(Feature.research).Unlock(GM);

        // Initial projects are unlocked silently, then the lists are replaced, discarding any
        // existing teams and spent totals.
        UpdateResearch(GM);
        spentOnResearch = new List<Resource>();
        researchTeams = new List<ResearchTeam>();

        ResearchTeam team = new ResearchTeam(0);
        team.GM = GM;
        researchTeams.Add(team);
        GM.researchMgr.SetupOnStartup();
		GM.menuController.CheckButtonUnlocks();
    }
    /// <summary>
    /// Unlocks any missing initial projects without popups, then reloads data for each unlocked
    /// project and recalculates its effort for its current level.
    /// </summary>
    public void UpdateResearch(GameManager GM)
    {
        foreach (int id in ResearchData.GetInitialUnlockedList())
        {
            UnlockResearch(id, GM, true);
        }

        foreach (int id in ResearchData.GetResearchIdList())
        {
            ResearchData data = new ResearchData(id);
            Research res = GetResearch(id);
            if (res != null)
            {
                res.UpdateEffort(data);
            }
        }
    }
}
