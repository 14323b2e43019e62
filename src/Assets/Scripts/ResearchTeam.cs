/*
 * A serializable research team that keeps a pool of slurry and spends it on each tick against lab
 * funding to reduce the effort left on its assigned research, earning experience and levels along
 * the way. AdvanceResearch is the per-tick entry: it stops early on a missing or finished
 * research, no funding or an empty pool, then trades funding and slurry for exp, research XP and
 * effort, and finally triggers completion and auto-reload. The counts in upgradeLevels feed
 * GetUpgradeValue, which sets pool capacity, drain speed, funding cost and effort multipliers;
 * points come from feature level and team level minus DetermineSpentPoints. GM and research are
 * not serialized, so they must be assigned again after deserializing before AdvanceResearch or any
 * pool query runs.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.EventSystems.EventTrigger;

//functionality for research teams
[System.Serializable]
public class ResearchTeam
{
    /// <summary>
    /// Also picks the name in GetTeamDisplayName; slots 0 to 5 have names and any other slot gets
    /// an empty string.
    /// </summary>
    public int slot; //researchTeam[slot]
    public int level;
    public double exp;
    /// <summary>
    /// The first level needs 12 exp, and LevelUp grows each gap by 1.2: thresholds go 12, 26.4,
    /// 43.68 and so on.
    /// </summary>
    public double expNext = 12;
    public double expLast;
    public int researchID;
    /// <summary>
    /// GetUpgradeValue and DetermineSpentPoints index entries 0 to 6 directly, so the list must
    /// keep at least seven entries; index 6 also drives GetUpgradeValue(7).
    /// </summary>
    public List<int> upgradeLevels = new List<int> {0, 0, 0, 0, 0, 0, 0}; //0 - pool capacity lvl1, 1 - extraction rate lvl2, 2 - worker bonus lvl3, 3 - funding efficiency lvl4, 4 - synergy (max4) lvl5, 5 - drive (max3) lvl6, 6 - slurry conversion
    public int assignedWorkers;
    public int numberOfPointResets;
    /// <summary>
    /// Raises drain speed by 1.2^tier and funding cost by 1.5^tier; ResetUpgrades puts it back to
    /// 0.
    /// </summary>
    public int fundingTier; //how many times funding has been applied, allows for a boost in drain rates 
    [NonSerialized] public GameManager GM;
    [NonSerialized] public Research research;
    /// <summary>
    /// LoadSlurry and MaxSlurry cap this at GetPoolCap, and DrainSlurry never takes it below 0.
    /// </summary>
    public float slurryAmount;
    /// <summary>
    /// Set to 0 on every early return of AdvanceResearch, so a stalled team reports no effort rate.
    /// </summary>
    [NonSerialized] public float effortPerSec;
    [NonSerialized] public double fundingPerSec;
    /// <summary>
    /// Percentage of free pool space to refill from reserves when the pool empties; 0 turns
    /// auto-reload off.
    /// </summary>
    public int autoReload;

    //Constructor
    public ResearchTeam(){}
    public ResearchTeam(int slot) //assign slot type
    {
        this.slot = slot;
        upgradeLevels = new List<int> {0,0,0,0,0,0,0};
    }

    /// <summary>
    /// duration is the elapsed time the tick covers; offline is only passed on to CompleteResearch.
    /// </summary>
    public void AdvanceResearch(float duration, bool offline = false)
    {
        if (research == null)
        {
            effortPerSec = 0;
            return;
        }
        if (research.GetData() == null)
        {
            effortPerSec = 0;
            return;
        }
        // Once the research is at max level, the team spends no more slurry or funding on it.
        if (research.level >= research.data.maxLevel) //completed, we don't want to overgrind this
        {
            effortPerSec = 0;
            return;
        }
        if (GM.player.researchLab.funding <= 0)
        {
            effortPerSec = 0;
            return;
        }
        if (GetTotalSlurry() <= 0)
        {
            effortPerSec = 0;
            return;
        }


        //FUNDING
        double fundingSpent = GetFundingCost(duration);
        float fundingMod = 1f;
        // A funding shortfall scales the drain by the same ratio: needing 10 with 4 available
        // gives fundingMod 0.4, so 40% of the normal slurry is drained and all 4 funding is spent.
        if (fundingSpent > GM.player.researchLab.funding)
        {
            fundingMod = (float)(GM.player.researchLab.funding / fundingSpent);
            fundingSpent = GM.player.researchLab.funding;
        }


        //EFFORT RESULT
        float slurrySpent = duration * GetDrainPerSecond() * fundingMod;
        float slurryDrained = DrainSlurry(slurrySpent);
        // If the pool held less than requested, funding is cut by the same ratio: 25 drained of
        // 100 requested charges a quarter of the funding. slurrySpent is above zero whenever this
        // branch runs.
        if (slurryDrained < slurrySpent)
        {
            fundingSpent *= slurryDrained / slurrySpent;
        }
        // Totals, quest progress and slurry tracking all use the raw drained amount, before
        // difficulty and bonuses.
        research.totalFundingConsumed += fundingSpent;
        research.totalSlurryConsumed += slurryDrained;
        GM.player.researchLab.ConsumeFunding(fundingSpent);
        GM.player.quester.ApplyQuestProgress(QuestType.research, slurryDrained);
        GM.researchMgr.TrackSlurryConsumption(slurryDrained);

        //DIFFICULTY
        double diffAmount = Mathf.Pow(0.95f, (float)GetUpgradeValue(1) - 1);
        slurryDrained *= (float)diffAmount;
        // Team exp and research XP (a tenth of it) use the difficulty-scaled amount, before the
        // efficiency bonus and slurry conversion are applied.
        GainExp(slurryDrained);
        GM.researchMgr.GainResearchXP(slurryDrained/10);

        //PROGRESS
        slurryDrained *= GM.researchMgr.researchEffBonus;
        slurryDrained *= (float)GetUpgradeValue(6);
        research.effortRequiredLeft -= slurryDrained;
        effortPerSec = slurryDrained / duration;
        // Completion is checked after the effort is subtracted, and auto-reload runs either way.
        if (research.effortRequiredLeft <= 0)
        {
            research.CompleteResearch(GM, offline);
        }
        AutoReloadSlurry();
    }

    /// <summary>
    /// Fires only when the pool is at or below 0.1, purchase 82 is owned and autoReload is above 0.
    /// Example: cap 15000, pool 0, autoReload 50 requests 7500, capped at current reserves.
    /// </summary>
    public void AutoReloadSlurry() //reloads slurry when team is empty and it's toggled on
    {
        if(GetTotalSlurry() <= 0.1 && GM.player.GetPurchase(82).purchased > 0 && autoReload > 0)
        {
            float reloadAmt = DetermineResPoolSpace() * (autoReload / 100f);
            if(reloadAmt > GM.player.researchLab.reserves) //in accounts for lack of reserves
            {
                reloadAmt = (float)GM.player.researchLab.reserves;
            }
            LoadSlurry(reloadAmt);
            GM.player.researchLab.reserves -= reloadAmt;
            GM.PopUpBox("Slurry Reserves Tapped", "Research Team " + GetTeamDisplayName() + " ran out of slurry and tapped into your reserves", 2, Feature.research, "Icons/UI/research/reserves");

            // Re-shows the overlay by clearing its flag and calling ShowFeatureOverlayPanel.
            if (GM.researchMgr.overlayOpen)
            {
                GM.researchMgr.overlayOpen = false;
                GM.researchMgr.ShowFeatureOverlayPanel();
            }
        }
    }

    /// <summary>
    /// The first reset costs 5, then 25 times the number of earlier resets: 25, 50, 75.
    /// </summary>
    public int CalcResetCost()
    {
        if(numberOfPointResets == 0)
        {
            return 5;
        }
        else
        {
            return numberOfPointResets * 25;
        }
    }

    public double CalcWorkerBonus()
    {
        // Each worker adds 1.5% scaled by workerEffectiveness: 10 workers at effectiveness 1 give
        // 1.15.
        double val = 1 + (assignedWorkers * 0.015 * GM.fortressMgr.workerEffectiveness);
        return val;
    }

    /// <summary>
    /// Unlinks both sides: the research's slot becomes -1 and researchID returns to 0.
    /// </summary>
    public void ClearResearch()
    {
        researchID = 0;
        if(research != null)
        {
            research.slot = -1;
        }
        research = null;
    }

    /// <summary>
    /// Points are resTeamPointsMod, plus the feature level up to 50, plus half of each level above
    /// 50 rounded down, plus team level, minus spent. Example: mod 1, feature level 61, team level
    /// 3 gives 1 + 50 + 5 + 3 = 59 before spending.
    /// </summary>
    public int DetermineAvailablePoints(GameManager GM) //calculates how many points a team has available to spend on upgrades.
    {
        int points = GM.researchMgr.resTeamPointsMod; //by default "pointsmod" is 1 can be incremented by artifacts / boosts
        if (GM.researchMgr.researchFeature.level <= 50)
        {
            points += GM.researchMgr.researchFeature.level;
        }
        else
        {
            points += 50;
            points += Convert.ToInt32(Math.Floor((double)(((GM.researchMgr.researchFeature.level) - 50)/2)));
        }
        points += level;
        points -= DetermineSpentPoints(); //adjust for used ones
        return points;
    }

    /// <summary>
    /// Can be negative when slurryAmount is above the current cap, for example after ResetUpgrades
    /// lowers the pool upgrade.
    /// </summary>
    public float DetermineResPoolSpace() //determines the amount of space available in res pool
    {
        return GetPoolCap() - slurryAmount;
    }

    /// <summary>
    /// Rebuilds total spend from levels using the same tiers as GetUpgradeCost: extraction at level
    /// 8 costs six purchases at 1 (levels 0 to 5) plus two at 2, which is 10 points.
    /// </summary>
    public int DetermineSpentPoints() //calculates points spent
    {
        int pointsSpent = 0;
        for (int i = 0; i < upgradeLevels[0]; i++)
        {
            pointsSpent += 1;
        }
        for (int i = 0; i < upgradeLevels[1]; i++)
        {
            if (i <= 5)
            {
                pointsSpent += 1;
            }
            else if (i <= 10)
            {
                pointsSpent += 2; 
            }
            else if (i <= 15)
            {
                pointsSpent += 3;
            }
            else if (i <= 20)
            {
                pointsSpent += 4;
            }
            else
            {
                pointsSpent += 5;
            }
        }
        for (int i = 0; i < upgradeLevels[2]; i++)
        {
            if (i <= 5)
            {
                pointsSpent += 1;
            }
            else if (i <= 10)
            {
                pointsSpent += 2;
            }
            else if (i <= 15)
            {
                pointsSpent += 3;
            }
            else
            {
                pointsSpent += 4;
            }
        }
        for (int i = 0; i < upgradeLevels[3]; i++)
        {
            pointsSpent += 1;
        }
        // Synergy and drive use fixed cumulative totals by level; a level not listed in the switch
        // adds nothing.
        switch (upgradeLevels[4])
        {
            case 1:
                pointsSpent += 1;
                break;
            case 2:
                pointsSpent += 3;
                break;
            case 3:
                pointsSpent += 6;
                break;
            case 4:
                pointsSpent += 9;
                break;
            case 5:
                pointsSpent += 14;
                break;
            case 6:
                pointsSpent += 19;
                break;
        }
        switch (upgradeLevels[5])
        {
            case 1:
                pointsSpent += 1;
                break;
            case 2:
                pointsSpent += 3;
                break;
            case 3:
                pointsSpent += 5;
                break;
            case 4:
                pointsSpent += 8;
                break;
            case 5:
                pointsSpent += 11;
                break;
        }
        for (int i = 0; i < upgradeLevels[6]; i++)
        {
            if (i <= 5)
            {
                pointsSpent += 1;
            }
            else if (i <= 10)
            {
                pointsSpent += 2;
            }
            else if (i <= 15)
            {
                pointsSpent += 3;
            }
            else
            {
                pointsSpent += 4;
            }
        }
        return pointsSpent;
    }

    /// <summary>
    /// Returns the amount actually removed, clamped to what the pool holds.
    /// </summary>
    public float DrainSlurry(float amount) //drains the slurry
    {
        if (amount > slurryAmount)
        {
            amount = slurryAmount;
            slurryAmount = 0;
        }
        else
        {
            slurryAmount -= amount;
        }
        return amount;
    }

    public void GainExp(double progressMade) //gains exp and calls level up function if it gets enough
    {
        // Example: 30000 drained at team level 2 gives 10 × 0.96² = 9.216 exp.
        double expGain = progressMade / 3000f; //1 exp per 3000 progress
        expGain *= Math.Pow(.96,level);
        exp += expGain;

        // A loop rather than one check, so a large gain such as an offline tick can grant several
        // levels; exp itself is never reduced because thresholds are cumulative.
        while (exp >= expNext)
        {
            LevelUp();
        }
    }

    public float GetDrainPerSecond()
    {
        // With every bonus at 1 and upgrades 1 and 6 at level 0, the drain is 1/8 = 0.125 per
        // second; each conversion level divides it by a further 0.09 step.
        return GetFundingTierSpeedBoost() * (float)CalcWorkerBonus() * (float)GM.researchMgr.researchParty.partyEffect * GM.researchMgr.researchSpeedBonus * (float)GetUpgradeValue(1) / 8f / (float)GetUpgradeValue(7);
    }

    public double GetFundingCost(float duration) //gets cost of funding given change in time
    {
        // Example: tier 0, funding upgrade level 0, efficiency bonus 1 gives 0.5 funding per unit
        // of duration; upgrade 3 adds 0.25 to the divisor per level.
        return GetFundingCostIncrease() * duration / GM.researchMgr.researchFundingEffBonus / (GetUpgradeValue(3)) / 2f;
    }

    public double GetFundingCostIncrease() //make it exponential
    {
        return Math.Pow(1.5, fundingTier);
    }

    public float GetFundingTierSpeedBoost()
    {
        return Mathf.Pow(1.2f, fundingTier);
    }

    public float GetTotalSlurry()
    {
        return slurryAmount;
    }

    /// <summary>
    /// Compares against the most expensive next level among all seven upgrades, so it returns true
    /// only when every upgrade is affordable.
    /// </summary>
    public bool HasEnoughPointsToUpgrade(GameManager GM)
    {
        int pointsNeeded = 1;
        for (int i = 0; i < upgradeLevels.Count; i++)
        {
            int temp = GetUpgradeCost(i);
            if (temp > pointsNeeded)
            {
                pointsNeeded = temp;
            }
        }
        if (DetermineAvailablePoints(GM) >= pointsNeeded)
        {
            return true;
        }
        return false;
    }

    public void LevelUp()
    {
        // expLast holds the previous threshold, so increment is the size of the last gap.
        double increment = expNext - expLast;
        expLast = expNext;
        expNext += increment * 1.2;
        level++;
    }

    public void LoadResearch(Research res) //used when loading in a save
    {
        research = res;
        // The return value of GetData is discarded here.
        res.GetData();
    }

    //GetResearchPoolCap
    public float GetPoolCap()
    {
        // Base 15000 × 1.2^level times the manager's bonus: level 2 gives 21600 before the bonus.
        return (float)GetUpgradeValue(0) * GM.researchMgr.researchPoolCapBonus;
    }
    //GetResearchTeamDisplayName
    public string GetTeamDisplayName()
    {
        string displayName;
        switch (slot)
        {
            case 0: displayName = "Alphart"; break;
            case 1: displayName = "Beyturd"; break;
            case 2: displayName = "Chunky"; break;
            case 3: displayName = "Dorkta"; break;
            case 4: displayName = "Echo Echo Echo"; break;
            case 5: displayName = "Farttrot"; break;
            default: displayName = ""; break;
        }
        return displayName;
    }

    public int GetTotalNumberOfUpgrades()
    {
        int total = 0;
        for (int i = 0; i < upgradeLevels.Count; i++)
        {
            total += upgradeLevels[i];
        }
        return total;
    }

    /// <summary>
    /// Next-level price in points; an index outside 0 to 6 returns 0.
    /// </summary>
    public int GetUpgradeCost(int upgrade) //how much this upgrade costs next level
    {
        int cost = 0;
        switch (upgrade)
        {
            case 0: 
                cost = 1; 
                break;
            case 1:
                if (upgradeLevels[upgrade] <= 5)
                    cost = 1;
                else if (upgradeLevels[upgrade] <= 10)
                    cost = 2;
                else if (upgradeLevels[upgrade] <= 15)
                    cost = 3;
                else if (upgradeLevels[upgrade] <= 20)
                    cost = 4;
                else
                    cost = 5;
                break;
            case 2:
                if (upgradeLevels[upgrade] <= 5)
                    cost = 1;
                else if (upgradeLevels[upgrade] <= 10)
                    cost = 2;
                else if (upgradeLevels[upgrade] <= 15)
                    cost = 3;
                else
                    cost = 4;
                break;
            case 3: 
                cost = 1; 
                break;
            case 4:
                if (upgradeLevels[upgrade] == 0)
                    cost = 1;
                else if (upgradeLevels[upgrade] == 1)
                    cost = 2;
                else if (upgradeLevels[upgrade] == 2)
                    cost = 3;
                else if (upgradeLevels[upgrade] == 3)
                    cost = 4;
                else
                    cost = 5;
                break;
            case 5:
                if (upgradeLevels[upgrade] == 0)
                    cost = 1;
                else if (upgradeLevels[upgrade] == 1)
                    cost = 2;
                else if (upgradeLevels[upgrade] == 2)
                    cost = 2;
                else
                    cost = 3;
                break;
            case 6:
                if (upgradeLevels[upgrade] <= 5)
                    cost = 1;
                else if (upgradeLevels[upgrade] <= 10)
                    cost = 2;
                else if (upgradeLevels[upgrade] <= 15)
                    cost = 3;
                else
                    cost = 4;
                break;
            default: 
                break;
        }
        return cost;
    }

	/// <summary>
	/// Index 7 has no entry of its own and is derived from upgradeLevels[6]; unknown indices return
	/// 0. Indices 3 and 7 are used as divisors and are at least 1.
	/// </summary>
	public double GetUpgradeValue(int upgrade)
    {
        double val;
        switch (upgrade)
        {
            case 0: 
                val = 15000 * Math.Pow(1.2, upgradeLevels[upgrade]);
                break;
            case 1: 
                val = 1 + (upgradeLevels[upgrade] * 0.25f);
                break;
            case 2: 
                val = upgradeLevels[upgrade];
                break;
            case 3: 
                val = 1 + (upgradeLevels[upgrade] * 0.25f);
                break;
            case 4:
                val = (upgradeLevels[upgrade] + 1);
                break;
            case 5:
                val = (upgradeLevels[upgrade] + 1);
                break;
            case 6: 
                val = 1 + (upgradeLevels[upgrade] * 0.04);
                break;
            case 7: 
                val = 1 + (upgradeLevels[6] * 0.09);
                break;
            default: 
                val = 0; 
                break;
        }
        return val;
    }

    //HasResources()
    public bool HasResources()
    {
        if (slurryAmount > 0)
        {
            return true;
        }

        return false;
    }

    //FillResearchSlurry()
    public void LoadSlurry(float amount)
    {
        slurryAmount += amount;
        // Clamps to the cap, so any overflow beyond capacity is dropped.
        if(slurryAmount > GetPoolCap())
        {
            slurryAmount = GetPoolCap();
        }
    }

    //FillResearchSlurry()
    public void MaxSlurry()
    {
        slurryAmount = GetPoolCap();
    }

    public void ResetUpgrades(GameManager GM, bool free) //decrements points by what would have been used
    {
        // Also clears fundingTier; with free set, no mullets5 are spent and the reset counter
        // stays unchanged.
        fundingTier = 0;
        for (int i = 0; i < upgradeLevels.Count; i++)
        {
            upgradeLevels[i] = 0;
        }
        if (!free)
        {
            // CalcResetCost is read before the counter increments, so the first paid reset costs
            // 5.
            GM.player.SpendResource(ResourceType.mullets5, CalcResetCost());
            numberOfPointResets++;
        }
    }

    /// <summary>
    /// Links only the team side; research.slot is not set here, unlike ClearResearch.
    /// </summary>
    public void StartResearch(Research resToStart)
    {
        research = resToStart;
        researchID = resToStart.id;

    }

    //Upgrade
    public void Upgrade(int which)
    {
        // Available points are the only gate checked before raising the level.
        if(DetermineAvailablePoints(GM) < GetUpgradeCost(which))
        {
            return;
        }
        upgradeLevels[which]++;
        // Upgrade 3 changes GetFundingCost, so the lab's overall funding drain is recalculated.
        if (which == 3)
        {
            GM.researchMgr.UpdateOverallFundingDrain();
        }
        GM.researchMgr.ShowTeamDetailsPanel(this);
    }
}
