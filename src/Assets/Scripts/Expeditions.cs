/*
 * Holds the saved state and formulas for expedition teams, the pool of offered expeditions,
 * per-type success and failure tallies, and factions. Each ExpeditionTeam turns its nine upgrade
 * levels and assigned workers into stats such as distance, speed, cost discount, prep time,
 * rewards, success chance and XP. Most of these sum an increment that shrinks each step, stretch
 * the gain by 1.42 under the AtPage12 unlock, then scale by a multiplier from GM.expeditionMgr.
 * AdvanceExpedition is the per-tick path: it spends prep time first, then moves the expedition and
 * feeds experience and time totals. Expeditions recomputes slot and team counts from other game
 * systems, and Faction turns experience into levels, bonus multipliers and one-off rewards.
 */
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
[Serializable]
public class ExpeditionTeam
{

    /// <summary>
    /// Index used by ReturnTeamName; slots 0 to 9 have names.
    /// </summary>
    public int slot;

    public int level = 1;
    /// <summary>
    /// Cumulative experience; the non-serialized expLast and expNext are rebuilt from it by
    /// SetExpReqdAmounts.
    /// </summary>
    public double exp;
    [NonSerialized] 
    public double expLast;
    [NonSerialized]
    public double expNext = 10;
    public Expedition expedition;

    /// <summary>
    /// Nine upgrade slots, read by index: 0 distance, 1 speed, 2 cost discount, 3 rewards, 4 level
    /// bonus, 5 level reduction, 6 XP, 7 success chance, 8 prep time. Every point here is
    /// subtracted in DetermineAvailablePoints.
    /// </summary>
    public List<int> upgradeLevels = new List<int>()
    {
        0, 0, 0, 0,
        0, 0, 0, 0,
        0
    };

    /// <summary>
    /// Each worker adds a further, faster-shrinking increment to distance, speed, discount, prep
    /// time, rewards and success chance, scaled by fortress worker effectiveness.
    /// </summary>
    public int assignedWorkers;


    public int numberOfPointResets;

    /// <summary>
    /// Holds the last value UpdateSpeed computed; AdvanceExpedition reads it and does not recompute
    /// it.
    /// </summary>
    public double currentSpeed = 1;

    public bool preferCheapest = true;
    public bool autoClaimDepart = false;
    
    public ExpedType preferredType;

    public int completedExpeds;

    public int failedExpeds;

    public float timeUnderway;

    public float timeIdle;

    public double distanceTraveled;

    public ExpeditionTeam()
    {
        
    }

    public ExpeditionTeam(int slot)
    {
        this.slot = slot;
        expedition = null;
    }

    /// <summary>
    /// Returns true only when no expedition is assigned or its level is 0; every other path returns
    /// false. Prep time is spent before travel. With prepTimeLeft 100 and duration 30, prep drops
    /// to 70 and experience is gained for 15 seconds. With prepTimeLeft 20 and duration 30, 20
    /// seconds of full-rate experience are gained, prep reaches 0, and the remaining 10 go to
    /// travel.
    /// </summary>
    public bool AdvanceExpedition(float duration, GameManager GM)
    {
        if (duration <= 0) return false;

        if (expedition == null) return true;
        if (expedition.level == 0) return true;

        if (expedition.prepTimeLeft > duration)
        {
            expedition.prepTimeLeft -= duration;
            // While still preparing, experience accrues at half the elapsed time.
            GainExp(duration /2, GM);
            return false;
        }

        if (expedition.prepTimeLeft > 0)
        {
            duration -= expedition.prepTimeLeft;
            GainExp(expedition.prepTimeLeft, GM);
            expedition.prepTimeLeft = 0;
        }

        double predist = CurrentDistanceToGo();

        // AdvanceProgress returns the time actually spent travelling; whatever is left of duration
        // is counted as idle below.
        var expt = expedition.AdvanceProgress(duration, currentSpeed, this);

        // Distance covered is measured as the drop in remaining distance across the advance and
        // added to the manager's tracker.
        GM.expeditionMgr.trackedDistance += (predist - CurrentDistanceToGo());

        GainExp(expt, GM);

        timeUnderway += expt;
        timeIdle += duration - expt;

        return false;
    }

    /// <summary>
    /// First reset costs 5, later ones 25 per previous reset: 1 reset gives 25, 3 give 75.
    /// </summary>
    public int CalcResetCost()
    {
        if (numberOfPointResets == 0) return 5;

        return (numberOfPointResets * 25);
    }

    /// <summary>
    /// Each listed cost is divided by the team's discount and floored at 1. With discount 1.5, a
    /// cost of 300 becomes 200 and a cost of 0.5 becomes 1. It returns false at the first
    /// unaffordable resource, and true for an empty cost list.
    /// </summary>
    public bool CanAffordExped(GameManager GM, Expedition exped)
    {
        foreach (var pair in exped.costToUndertake)
        {
            Resource cost = new Resource(pair.type, pair.amount);

            cost.amount /= GetCostDiscount(GM);
            if (cost.amount < 1)
            {
                cost.amount = 1;
            }

            if (!GM.player.CanAffordResource(cost)) return false;
        }


        return true;
    }


    /// <summary>
    /// Never negative: a missing expedition or a remaining distance at or below zero both give 0.
    /// </summary>
    public double CurrentDistanceToGo()
    {
        if (expedition == null) return 0;

        if (expedition.distanceRemaining <= 0) return 0;

        return expedition.distanceRemaining;
    }

    /// <summary>
    /// Points come from the manager's pool plus one per level above 1, plus one every 5 levels and
    /// one every 10, less all points spent. Level 12 with a pool of 0 gives 11 + 2 + 1 = 14 before
    /// spending. The divisions are integer divisions.
    /// </summary>
    public int DetermineAvailablePoints(GameManager GM)
    {
        int pointsForCurrLevel = (GM.expeditionMgr.expedTeamUpgPoints);

        pointsForCurrLevel += (level - 1);

        pointsForCurrLevel += Mathf.FloorToInt(level / 5);
        pointsForCurrLevel += Mathf.FloorToInt(level / 10);

        foreach (var pts in upgradeLevels)
        {
            pointsForCurrLevel -= pts;
        }

        return pointsForCurrLevel;
    }
    
    /// <summary>
    /// Base 15, and each distance upgrade adds 5 compounding 2% per step: two upgrades give 15 + 5
    /// + 5.1 = 25.1. Workers add 1.25 × effectiveness, growing 1% each. The whole total, base
    /// included, is then multiplied by 1.42 under the unlock and by the manager's distance
    /// multiplier.
    /// </summary>
    public double GetMaxDistance(GameManager GM)
    {
        double bonus = 15;
        double increment = 5;
        for (int i = 0; i < upgradeLevels[0]; i++)
        {
            bonus += increment;
            increment *= 1.02;
        }

        increment = 1.25 * GM.fortressMgr.workerEffectiveness;
        for (int i = 0; i < assignedWorkers; i++)
        {
            bonus += increment;
            increment *= 1.01;
        }

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            bonus *= 1.42;
        }

        bonus *= GM.expeditionMgr.expedDistanceMult;

        return bonus;
    }

    /// <summary>
    /// Returns a divisor applied to costs in CanAffordExped, so larger means cheaper. Upgrades
    /// compound multiplicatively: two levels give 1.03 × 1.0294 ≈ 1.0603. Only the gain above 1 is
    /// stretched by 1.42. The result is divided by GetCostNerfFromSuccessUpgrade and multiplied by
    /// the square root of GetLevelIncRedux, which is at most 1. Both of these make expeditions
    /// dearer as slots 7 and 5 rise.
    /// </summary>
    public double GetCostDiscount(GameManager GM)
    {
        double discount = 1;

        double increment = 0.03;

        for (int i = 0; i < upgradeLevels[2]; i++)
        {
            discount *= (1 + increment);
            increment *= 0.98;
        }

        increment = 0.0075 * GM.fortressMgr.workerEffectiveness;

        for (int i = 0; i < assignedWorkers; i++)
        {
            discount *= (1 + increment);
            increment *= 0.95f;
        }

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            discount = (discount - 1) * 1.42f + 1;
        }

        return discount * GM.expeditionMgr.expedCostMult/GetCostNerfFromSuccessUpgrade()* Math.Sqrt(GetLevelIncRedux(GM));
    }

    /// <summary>
    /// Ten levels in slot 5 give 1 / (1 + 0.2) ≈ 0.833; zero levels give exactly 1.
    /// </summary>
    public double GetLevelIncRedux(GameManager GM)
    {
       double bonus = upgradeLevels[5] * 0.02; 

       if (GM.player.IsUnlocked(Unlocks.AtPage12))
       {
           bonus *= 1.42;
       }

       return 1/(1+bonus);
    }

    /// <summary>
    /// Adds 3, 2.85, 2.7075 and so on, giving about 8.56 after three levels. Because each step is
    /// 95% of the last, the sum stays below 60, or 85.2 with the unlock.
    /// </summary>
    public float GetLevelUpgBonus(GameManager GM)
    {
        float increment = 3;
        float maxBonus = 0;
        for (int i = 0; i < upgradeLevels[4]; i++)
        {
            maxBonus += increment;
            increment *= 0.95f;
        }

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            maxBonus *= 1.42f;
        }

        return maxBonus;
    }

    /// <summary>
    /// Starts from 4 hours in seconds (14400) and divides by a speed-up total and the manager's
    /// prep-time bonus. One prep upgrade and no workers give 14400 / 1.1 ≈ 13091 seconds.
    /// </summary>
    public float GetPrepTime(GameManager GM)
    {
        var curr = (60f * 60f * 4f);

        float bonus = 0.1f;
        float total = 1;
        for (int i = 0; i < upgradeLevels[8]; i++)
        {
            total += bonus;
            bonus *= 0.98f;
        }

        bonus = 0.015f * (float)GM.fortressMgr.workerEffectiveness;
        for (int i = 0; i < assignedWorkers; i++)
        {
            total += bonus;
            bonus *= 0.95f;
        }

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            total = (total - 1) * 1.42f + 1;
        }

        return curr / total  /(float)GM.expeditionMgr.expedPrepTimeBonus;
    }


    /// <summary>
    /// Additive bonus of 5% per upgrade, shrinking 2% per step, plus worker gains. Only the part
    /// above 1 is stretched by the unlock, then the total is scaled by the manager's reward
    /// multiplier.
    /// </summary>
    public double GetRewardsBonus(GameManager GM)
    {
        double bonus = 1;
        double increment = 0.05;
        for (int i = 0; i < upgradeLevels[3]; i++)
        {
            bonus += increment;
            increment *= 0.98;
        }

        increment = 0.015 * GM.fortressMgr.workerEffectiveness;
        for (int i = 0; i < assignedWorkers; i++)
        {
            bonus += increment;
            increment *= 0.95;
        }

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            bonus = (bonus - 1) * 1.42f + 1;
        }

        return bonus * GM.expeditionMgr.expedRewardMult;
    }

    /// <summary>
    /// Built like GetRewardsBonus, but worker increments shrink 2.5% per step and no manager
    /// multiplier is applied.
    /// </summary>
    public double GetSuccessChanceUpgradeBonus(GameManager GM)
    {
        double bonus = 1;
        double increment = 0.05;
        for (int i = 0; i < upgradeLevels[7]; i++)
        {
            bonus += increment;
            increment *= 0.98;
        }

        increment = 0.015 * GM.fortressMgr.workerEffectiveness;
        for (int i = 0; i < assignedWorkers; i++)
        {
            bonus += increment;
            increment *= 0.975;
        }

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            bonus = (bonus - 1) * 1.42f + 1;
        }

        return bonus;
    }

    /// <summary>
    /// Success upgrades carry a penalty on two stats: five levels give 1.02^5 ≈ 1.104. That raises
    /// effective costs by this factor and divides speed by it.
    /// </summary>
    public double GetCostNerfFromSuccessUpgrade()
    {
        return Math.Pow(1.02, upgradeLevels[7]);
    }
    public double GetSpeedNerfFromSuccessUpgrade()
    {
        return 1 / Math.Pow(1.02, upgradeLevels[7]);
    }

    /// <summary>
    /// 1 + 0.2 per XP upgrade, so five levels give 2.0, or 2.42 with the unlock.
    /// </summary>
    public double GetXpBonus(GameManager GM)
    {
        double bonus = upgradeLevels[6] * 0.2;

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            bonus *= 1.42;
        }
        bonus += 1;
        return bonus;
    }

    /// <summary>
    /// Rebuilds level, expLast and expNext from exp alone, starting over at level 1. Each level's
    /// gap is 1.2 times the previous, so thresholds run 10, 22, 36.4 and so on. An exp of 25 yields
    /// level 3, expLast 22 and expNext 36.4.
    /// </summary>
    public void SetExpReqdAmounts()
    {
        level = 1;
        expLast = 0;
        expNext = 10;
        while (exp >= expNext)
        {
            level++;

            var curr = expNext - expLast;
            curr *= 1.2;

            expLast = (expNext);
            expNext += curr;
        }
    }

    /// <summary>
    /// Base speed 3, plus 1 per upgrade shrinking 2.5% per step: two upgrades give 4.975. Workers
    /// add 0.25 × effectiveness, shrinking 10% per step. The unlock stretches the part above 1. The
    /// result is scaled by the manager's multiplier and the success-upgrade penalty.
    /// </summary>
    public void UpdateSpeed(GameManager GM)
    {

        double speed = 3;
        double increment = 1;
        for (int i = 0; i < upgradeLevels[1]; i++)
        {
            speed += increment;
            increment *= 0.975;
        }

        increment = 0.25 * GM.fortressMgr.workerEffectiveness;
        for (int i = 0; i < assignedWorkers; i++)
        {
            speed += increment;
            increment *= 0.9;
        }

        if (GM.player.IsUnlocked(Unlocks.AtPage12))
        {
            speed = (speed - 1) * 1.42f + 1;
        }

        currentSpeed = speed  * GM.expeditionMgr.expedSpeedMult * GetSpeedNerfFromSuccessUpgrade();
    }

    /// <summary>
    /// Converts seconds to hours and scales by the XP bonus; one hour at bonus 2 gives 2 exp. It
    /// reads expedition.expedType, so it needs an assigned expedition.
    /// </summary>
    public void GainExp(float duration, GameManager GM)
    {
        // A zero expNext means the thresholds were never built, so they are built before
        // comparing.
        if (expNext == 0) SetExpReqdAmounts();

        var exptGain = (duration / (60 * 60)) * GetXpBonus(GM);

        // Joyride expeditions earn four times the experience.
        if (expedition.expedType == ExpedType.joyride) exptGain *= 4;

        exp += exptGain;

        // Rebuilding the whole ladder lets a single large gain cross several levels at once.
        if (exp >= expNext) SetExpReqdAmounts();

    }

    /// <summary>
    /// Moves up one level and extends expNext by 10 × (new level)^1.15; going from level 2 to 3
    /// adds about 35.4.
    /// </summary>
    public void LevelUp()
    {
        expLast = expNext;
        level++;

        expNext += Math.Pow(level, 1.15) * 10;
    }

    /// <summary>
    /// Clears every slot and charges mullets5 at the cost for the current reset count before that
    /// count rises, so the first reset charges 5.
    /// </summary>
    public void ResetUpgrades(GameManager GM)
    {
        for (int i = 0; i < upgradeLevels.Count; i++)
        {
            upgradeLevels[i] = 0;
        }

        GM.player.SpendResource(ResourceType.mullets5, CalcResetCost());

        numberOfPointResets++;
    }

    /// <summary>
    /// Slots outside 0 to 9 fall through to the final fallback string.
    /// </summary>
    public string ReturnTeamName()
    {
        if (slot == 0)
        {
            return "Team 1 - The Barfsnatchers";
        }
        if (slot == 1)
        {
            return "Team 2 - The Barfsty Boys";
        }
        if (slot == 2)
        {
            return "Team 3 - The Barfstreet Boys";
        }
        if (slot == 3)
        {
            return "Team 4 - The Barf Batch";
        }
        if (slot == 4)
        {
            return "Team 5 - The Barf News Bears";
        }
        if (slot == 5)
        {
            return "Team 6 - BarfraMega's Bros";
        }
        if (slot == 6)
        {
            return "Team 7 - Barflejuice's Buddies";
        }
        if (slot == 7)
        {
            return "Team 8 - The Butt Barfers";
        }
        if (slot == 8)
        {
            return "Team 9 - Barfthooven's Ninth";
        }
        if(slot == 9)
        {
            return "Team 10 - Live Ill or Barf Hard";
        }

        return "Something is messed up with the name";
    }

    /// <summary>
    /// Does nothing when no points remain. Otherwise it raises the chosen slot, refreshes the team
    /// details panel and sets the manager's slowTickTime to 100.
    /// </summary>
    public void Upgrade(int which, GameManager GM)
    {
        if (DetermineAvailablePoints(GM) <= 0) return;

        upgradeLevels[which]++;


        GM.expeditionMgr.ShowExpeditionTeamDetails(this);

        GM.expeditionMgr.slowTickTime = 100f;
    }

}

[System.Serializable]
public class Expeditions
{
    /// <summary>
    /// Has no initializer; UnlockExpeditionFeature creates it.
    /// </summary>
    public List<ExpeditionTeam> expeditionTeams;

    public List<Expedition> availableExpeditions = new List<Expedition>();

    public int expedRejections;

    /// <summary>
    /// Recomputed by ConfirmExpeditionValues, capped there at 35.
    /// </summary>
    public int numAvailableExpeditions = 10;

    public int artifactsUnlocked;
    /// <summary>
    /// These limits are not serialized, so they come back to their initial values on load.
    /// </summary>
    [NonSerialized]
    public int maxArtifactsUnlocked = 12;

    public int trollsFound;

    [NonSerialized]
    public int maxTrollsFound = 10;

    public int booksUnlocked;

    /// <summary>
    /// Countdown in seconds until the next rejection is granted; see DecrementRejectionTimer.
    /// </summary>
    public float expedRejectionTimer = 84000;

    [NonSerialized]
    public int maxBooksUnlocked = 10;

    public List<ExpedMetrics> expedMetrics = new List<ExpedMetrics>();

    public bool showTimeSetting = true;

    /// <summary>
    /// Recomputes expedition slots and team count from fortress building upgrades, purchases 171
    /// and 170, research 28 and 109, quest upgrade 510, computing upgrade 8 and two map conditions.
    /// With fortress upgrade 0 at level 1 and every other source at 0, slots come to 10. Teams are
    /// only ever added here, never removed.
    /// </summary>
    public void ConfirmExpeditionValues(GameManager GM)
    {
        var feature = GM.player.GetFeature(Feature.expedition);
        feature.SetExpReqdAmounts(feature.level);

        var fort = GM.player.fortress.GetBuilding(30);

        numAvailableExpeditions = 10 + fort.GetBuildingUpgrade(0).level - 1
                                                  + GM.player.GetPurchase(171).purchased
                                                  + System.Convert.ToInt32(
                                                      GM.player.researchLab.GetResearchBonus(28, GM))
                                                  + GM.player.quester.GetQuestUpgrade(510).level + Convert.ToInt32(GM.player.computing.GetUpgradeValue(8));

        if (GM.player.maps.GetMap(MapType.infinity, 6).ConvertToInfinityPortal().IsThresholdMet(0))
        {
            numAvailableExpeditions += 1;
        }

        if (numAvailableExpeditions > 35)
        {
            numAvailableExpeditions = 35;
        }

        int level = fort.GetBuildingUpgrade(1).level;
        // A level of 0 or below counts as 1, so the base team count is at least one.
        if (level <= 0) level = 1;

        int teamsHired =
            (level + GM.player.GetPurchase(170).purchased + Convert.ToInt32(GM.player.researchLab.GetResearchBonus(109, GM)));

        if (GM.player.maps.GetMap(MapType.secret, 9).metrics.GetMetricValue(MetricType.completions) > 0)
        {
            teamsHired += 1;
        }

        if (GM.expeditionMgr.expedFeature.level >= 3)
        {
            teamsHired += 1;
        }

        // Runs until the list reaches teamsHired, so it depends on DeployNewExpeditionTeam growing
        // expeditionTeams.
        while(expeditionTeams.Count < teamsHired)
        {
            GM.expeditionMgr.DeployNewExpeditionTeam();
        }

    }

    /// <summary>
    /// The first completion of a type creates its tally already holding that one outcome.
    /// </summary>
    public void CompleteExped(ExpedType type, bool success)
    {
        var find = expedMetrics.Find(find => find.type == type);

        if (find == null)
        {
            expedMetrics.Add(new ExpedMetrics(type, success));
        }
        else
        {
            find.UpdateMetric(success);
        }
    }

    /// <summary>
    /// The loop covers durations longer than one period. With the timer at 100, a period of 42000
    /// and a duration of 200, the timer goes to -100, then 41900, granting one rejection. The count
    /// stops at 10, but the timer keeps rolling over.
    /// </summary>
    public void DecrementRejectionTimer(float duration, GameManager GM)
    {
        expedRejectionTimer -= duration;

        while (expedRejectionTimer < 0)
        {
            expedRejectionTimer += GetRejectionTime(GM);

            if (expedRejections < 10)
            {
                expedRejections++;
            }

            GM.expeditionMgr.rejectionsText.text = GM.player.expeditions.expedRejections.ToString("n0");
        }
    }

    /// <summary>
    /// Never returns null: a missing type gets a zeroed entry that is also stored.
    /// </summary>
    public ExpedMetrics GetExpedMetrics(ExpedType type)
    {
        var find = expedMetrics.Find(find => find.type == type);

        if (find == null)
        {
            find = new ExpedMetrics(type);

            expedMetrics.Add(find);
        }

        return find;
    }

    /// <summary>
    /// Returns the first offered expedition of the type, or null if none.
    /// </summary>
    public Expedition FindAvailExpedOfType(ExpedType type)
    {
        foreach(var exp in availableExpeditions)
        {
            if (exp.expedType == type) return exp;
        }

        return null;
    }

    public ExpeditionTeam GetRandomTeam()
    {
        return expeditionTeams.GetRandomItemInList();
    }

    /// <summary>
    /// A rejection-time multiplier of 2 halves the 84000-second period to 42000.
    /// </summary>
    public float GetRejectionTime(GameManager GM)
    {
        return 84000f / GM.expeditionMgr.expedRejectTime;
    }

    /// <summary>
    /// Clears the offers before regenerating them, then redraws the offer window only if it is
    /// open.
    /// </summary>
    public void ResetAvailExpeds(GameManager GM)
    {
        availableExpeditions.Clear();
        GM.expeditionMgr.GenerateAvailExpeds();

        if (GM.expeditionMgr.availableWindowOpen)
        {
            GM.expeditionMgr.ShowAvailableExpeditions(GM.expeditionMgr.selectedTeam);
        }
    }

    /// <summary>
    /// Replaces all three lists with empty ones, discarding any earlier teams and tallies. They
    /// must exist before DeployNewExpeditionTeam and GenerateAvailExpeds fill them, and
    /// SetupOnStartup runs last.
    /// </summary>
    public void UnlockExpeditionFeature(GameManager GM)
    {
        GM.player.GetFeature(Feature.expedition).Unlock(GM);
        GM.GeneratePlotBox(15);

        GM.menuController.CheckButtonUnlocks();

        numAvailableExpeditions = 10;
        expeditionTeams = new List<ExpeditionTeam>();
        availableExpeditions = new List<Expedition>();
        expedMetrics = new List<ExpedMetrics>();
        GM.expeditionMgr.DeployNewExpeditionTeam();
        GM.expeditionMgr.GenerateAvailExpeds();

        GM.expeditionMgr.SetupOnStartup();
    }

}
[Serializable]
public class ExpedMetrics
{
    public ExpedType type;

    public int success;

    public int fail;

    public ExpedMetrics()
    {
        
    }

    public ExpedMetrics(ExpedType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Starts the tally with the first outcome already counted as one success or one failure.
    /// </summary>
    public ExpedMetrics(ExpedType type, bool success)
    {
        this.type = type;

        if(success)
        {
            this.success = 1;
        }
        else
        {
            this.fail = 1;
        }
    }

    public void UpdateMetric(bool success)
    {
        if(success)
        {
            this.success++;
        }
        else
        {
            this.fail++;
        }
    }
}[Serializable]
public class Faction
{
    public int id;

    public int level;

    public double exp;

    public double expLast;

    public double expNext;

    public int timesJoined;

    /// <summary>
    /// Not serialized; GetData rebuilds it from id when it is null.
    /// </summary>
    [NonSerialized]
    public FactionData data;


    public Faction()
    {
        
    }
    /// <summary>
    /// The stored id is read back from the built data, and the first threshold comes from the
    /// data's expForFirstLevel.
    /// </summary>
    public Faction(int id)
    {
        data = new FactionData(id);
        this.id = data.id;

        this.level = 1;
        this.exp = 0;
        this.expLast = 0;
        this.expNext = data.expForFirstLevel;
    }

    /// <summary>
    /// Levels only when exp strictly exceeds expNext, and at most once per call. A gain that spans
    /// several thresholds leaves the rest for later calls.
    /// </summary>
    public void GainExp(double exp, GameManager GM)
    {
        this.exp += exp;

        if(this.exp > expNext)
        {
            LevelUp(GM);
        }
    }

    public FactionData GetData()
    {
        if(data == null)
        {
            data = new FactionData(id);
        }
        return data;
    }

    /// <summary>
    /// Benefits are checked before drawbacks, so a type listed in both returns the benefit. An
    /// unlocked benefit gives 1 + base × level^0.84 × two global mods: base 0.1 at level 10 with
    /// mods of 1 gives about 1.69. A drawback's excess over 1 is divided by two mods, then raised
    /// to the 0.97 power once per level above 1, and its reciprocal is returned. A base of 1.5
    /// gives 0.667 at level 1 and about 0.675 at level 2. A type in neither list gives 1.
    /// </summary>
    public double GetBonusValue(GlobalModTypes bonusType, GameManager GM)
    {
        int i = 0;

        GetData();
        foreach (var type in data.benefits)
        {
            if (data.benefitUnlockLevel[i] <= this.level)
            {
                if (type == bonusType)
                {
                    double baseBenefit = GetData().basebenefitAmounts[i];

                    return 1+baseBenefit * Math.Pow(level, 0.84) *
                        GM.GetGlobalModValue(GlobalModTypes.factionBenefits) * GM.GetGlobalModValue(GlobalModTypes.factionBoost);
                }

                i++;
            }
        }

        i = 0;
        foreach(var type in data.drawbacks)
        {
            if(type == bonusType)
            {
                var baseDrawback = (GetData().basedrawbackAmounts[i] - 1) / GM.GetGlobalModValue(GlobalModTypes.factionBoost) / GM.GetGlobalModValue(GlobalModTypes.factionDrawbacks);

                var reqDraw = 1 + baseDrawback;
                for( int j = 1; j < (level);j++)
                {
                    reqDraw = Math.Pow(reqDraw, 0.97);
                }

                return 1/reqDraw;
            }

            i++;
        }

        return 1;
    }

    /// <summary>
    /// Linear in level: 1 + level × perLvlPassive, or 1 for any other bonus type.
    /// </summary>
    public double GetPassiveValue(GlobalModTypes bonusType)
    {
        if(bonusType == GetData().passiveBonus)
        {
            return 1 + (level * data.perLvlPassive);
        }

        return 1;
    }

    /// <summary>
    /// After the data sets the new thresholds, faction rewards are picked by id and level. Faction
    /// 1 pays 2 mullets6 on every level from 5 upward; the others reward only at one exact level.
    /// </summary>
    public void LevelUp(GameManager GM)
    {
        level += 1;

        GetData();
        data.SetExpNextAndLastAmounts(this);


        // Set only where the special reward supplies its own popup. Factions 5, 7 and 8 leave it
        // false, so the generic popup also shows after theirs.
        bool customReward = false;

        if(id == 1 && level >= 5)
        {
            GM.player.GainResource(ResourceType.mullets6, 2, GM, false);
        }
        else if( id == 5 && level == 10)
        {
            GM.player.blacksmith.UnlockCraftRecipe(8150, GM, true);

            var item = new ItemData(8150);

            GM.PopUpBox("Craft Recipe Discovered", "You have pleased the "+data.factionName+" so much they have gifted you with a new crafting recipe for "+item.name + "!  Go to the blacksmithery and craft some already!", 
                3,Feature.factions, "", new ItemData(8150).image);
        }
        else if(id == 7 && level == 10)
        {
            GM.PopUpBox("New Expedition Type Available", "You can now undertake expeditions to burgle blacksmithing bastions looking for new crafting recipes",
                3, Feature.factions, "Icons/Expedition/craftRecipe");
        }
        else if(id == 8 && level == 10)
        {
            var research = GM.player.researchLab.UnlockResearch(49, GM, true);

            GM.PopUpBox("Project Discovered", "You have pleased the " + data.factionName + " so much they have gifted you with a research project!  Go to the research lab and check it out!",
                3, Feature.factions, "", research.data.icon);
        }
        else if(id == 6 && level == 10)
        {
            var art = GM.player.artifactory.UnlockNextArtifact(300);

            if(art != null)
            {
                GM.PopUpBox("Artifact Discovered", "You have pleased the " + data.factionName + " so much they have gifted you with a new artifact!  Go to the artifactory and check it out!",
                    3, Feature.factions, "Icons/Artifacts/"+art.id);
                customReward = true;

            }
        }
        else if(id == 12 && level == 7)
        {
            var book = GM.player.library.UnlockNextBook(GM, 200, true);

            GM.PopUpBox("Book Discovered", "You have pleased the " + data.factionName + " so much they have gifted you with a new book!  Go to the library and check it out!",
                       3, Feature.factions, "", book.GetData().bookImage);
            customReward = true;
        }
        else if(id == 14 && level == 10)
        {
            // Two garden upgrades are unlocked, and the popup uses the value the first unlock
            // returns.
            var troll = GM.player.garden.UnlockNextUpgrade(GM);

            GM.player.garden.UnlockNextUpgrade(GM);

            if(troll > 0)
            {
                GM.PopUpBox("New Trolls Arrived", "You have pleased the " + data.factionName + " so much they have brought 2 trolls to your garden!  Go to the garden and check them out!",
                           3, Feature.factions, "Icons/Garden/" + troll);
                customReward = true;
            }

        }
        else if(id == 15 && level == 10)
        {
            var train = GM.player.dojo.UnlockNextTrainingItem(GM, true);
            
            if(train != null)
            {
                GM.PopUpBox("Training Item Unlocked", "You have pleased the " + data.factionName + " so much they have gifted you a new training item!  Go to the doughjough and check them out!",
                           3, Feature.factions, "Icons/UI/Dojo/"+train.id);
                customReward = true;
            }
        }

        if (!customReward)
        {
            GM.PopUpBox("Faction Level Gained", "The " + data.factionName + " faction is very pleased with you and increased the benefit you receive from your alliance with them.",
                1, Feature.factions, "Icons/Factions/" + data.id);
        }

        // Achievement 450 is checked on every faction level-up.
        GM.cheevMgr.CheckCheevProgress(450);
    }

}
