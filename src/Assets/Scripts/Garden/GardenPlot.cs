/*
 * Models one garden plot as a small state machine. currentActivity moves between idle (none),
 * grow, engineer, replant and transition, and duration is the clock all of them share.
 * GrowOrEngineer is called each tick: a growing plot adds time, GetNumberOfCycles turns that time
 * into cycles, and auto-harvest hands off to Harvest or Replant once enough cycles pass. Both of
 * those pay out through CollectHarvest, which credits the player, updates metrics and resets soil
 * wear when the plant changes. They then set a countdown that FinishPreparing turns back into
 * growing. The five upgrade slots feed the yield, timing, engineering and wear formulas through
 * GetUpgradeValue.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GardenPlot
{
    public int id;
    public GardenPlotFunction currentActivity = GardenPlotFunction.none;
    public int currentlyGrowing = 0;
    /// <summary>
    /// Starts at plant 1. CollectHarvest compares against it so that harvesting a different plant
    /// resets consecutiveHarvestCount.
    /// </summary>
    public int lastHarvested = 1;
    public float duration = 0f; //time left while preparing or replanting, time spent while growing or idle
    /// <summary>
    /// Exponent of the soil-wear penalty. Replant raises it; StartEngineering, advancing to a new
    /// plant, or harvesting a different plant set it back to 0.
    /// </summary>
    public int consecutiveHarvestCount = 0;
    public bool autoHarvest = false;
    public bool advancePlant = false;
    public float autoHarvestAmount = 1f; //growth cycles to wait for before an auto harvest
    /// <summary>
    /// One level per slot, indexed 0 to 4 as in GetUpgradeValue: yield, cycle cap, engineering,
    /// prep time and soil sturdiness.
    /// </summary>
    public List<int> upgrades = new List<int> { 0, 0, 0, 0, 0 };
    public List<Resource> plantsGrown = new List<Resource>();
    public Metrics metrics = new Metrics { metrics = new List<Metric>() };

    public GardenPlot() { }

    public GardenPlot(int id)
    {
        this.id = id;
    }

    public double GetCurrentHarvestAmount(GameManager GM)
    {
        if (currentActivity != GardenPlotFunction.grow || currentlyGrowing <= 0)
            return 0;

        // Cycles are capped at the slot-1 level plus 3 and then floored. So 4.7 cycles at level 0
        // count as 3, and anything under one full cycle gives 0. Example: base 10, manager mult 1,
        // yield level 2 (1.2), no wear gives 10 × 3 × 1.2 = 36.
        double cycles = Math.Floor(Math.Min(GetNumberOfCycles(GM), GetUpgradeValue(1) + 3));
        return PlantData.GetPlantData(currentlyGrowing).baseGrowthAmount * cycles * GM.gardenMgr.gardenHarvestAmountMult * GetUpgradeValue(0) * GetHarvestNerfValue();
    }

    //harvesting the same plant over and over wears the soil out
    public double GetHarvestNerfValue()
    {
        // At sturdiness level 0, four replants in a row give 0.95^4 ≈ 0.81. Since 0.95^27 ≈
        // 0.2503, the 0.25 floor applies from the 28th replant on. Higher slot-4 levels shrink the
        // 0.05 step.
        return Math.Max(.25, Math.Pow(1 - .05 / GetUpgradeValue(4), consecutiveHarvestCount));
    }

    public double GetNumberOfCycles(GameManager GM)
    {
        if (currentActivity != GardenPlotFunction.grow || currentlyGrowing <= 0)
            return 0;

        // Plant 6 uses its own cycle speed. The speed divides the plant's minimum duration, so a
        // larger value means shorter cycles.
        double cycleSpeed = currentlyGrowing == 6 ? GM.gardenMgr.bootyPepperCycleTime : GM.gardenMgr.gardenGrowthCycleTime;
        // Example: a minimum of 60 at speed 2 gives a 30-unit cycle, so a duration of 75 counts as
        // 2.5 cycles.
        return duration / (PlantData.GetPlantData(currentlyGrowing).minimumGrowthDuration / cycleSpeed);
    }

    public double GetTotalPlantsGrown()
    {
        double total = 0;
        foreach (Resource plant in plantsGrown)
        {
            total += plant.amount;
        }
        return total;
    }

    public string GetUpgradeDisplayValue(int which)
    {
        // Slot 1 shows its cycle cap rather than the raw level. Slot 3 shows the share of time
        // removed (level 2: 1 − 0.9025 = 0.0975). The other slots show as multipliers.
        switch (which)
        {
            case 1:
                return (GetUpgradeValue(1) + 3).ToString("n0") + " cycles";
            case 3:
                return DisplayConversions.Percentage(1 - GetUpgradeValue(3), 0);
            default:
                return DisplayConversions.Xmult(GetUpgradeValue(which), 2);
        }
    }

    public Resource GetUpgradeResourceRequired(int which)
    {
        PlantData plant = PlantData.GetPlantData(GetUpgradeResourceTierRequired(which));
        // The amount goes 20, 30, 45, and then at level 3 20 × 3.375 = 67.5, rounded up to 68.
        return new Resource(plant.type, Math.Ceiling(20 * Math.Pow(1.5, upgrades[which])));
    }

    public int GetUpgradeResourceTierRequired(int which)
    {
        // Slot 2 at level 4 needs plant 1 + 2 + 8 = 11. Once the formula passes 30, every level
        // asks for plant 30.
        return Math.Min(30, 1 + which + upgrades[which] * 2);
    }

    public double GetUpgradeValue(int which)
    {
        int level = upgrades[which];
        switch (which)
        {
            case 0: //harvest amount
                return 1 + .1 * level;
            case 1: //extra growth cycles before the plants peak
                return level;
            case 2: //bioengineering effect
                return 1 + .1 * level;
            case 3: //prep and replant time
                // GrowOrEngineer divides by this value. Level 10 gives 0.95^10 ≈ 0.599, so
                // countdowns run about 1.67 times as fast.
                return Math.Pow(.95, level);
            case 4: //soil sturdiness
                return 1 + .1 * level;
            default:
                return 1;
        }
    }

    //returns 1 when the plot changed activity, 1000 when bioengineering discovered a new plant, otherwise 0
    public int GrowOrEngineer(float time, GameManager GM)
    {
        switch (currentActivity)
        {
            case GardenPlotFunction.engineer:
                // The metric records the raw time, while the garden receives the time scaled by
                // the manager multiple and slot 2.
                metrics.UpdateMetric(MetricType.bioengineeringTime, time);
                if (GM.player.garden.Engineer(time * GM.gardenMgr.indivEnginneringEffectMultiple * GetUpgradeValue(2), GM))
                    return 1000;
                return 0;

            case GardenPlotFunction.grow:
                duration += time;
                // Auto-harvest waits for autoHarvestAmount cycles and a nonzero yield; a threshold
                // of 0 or below turns it off. When advancing is possible, Harvest moves the plot
                // to the next unlocked plant; otherwise Replant restarts the same plant. Either
                // way this branch never leaves the plot idle.
                if (autoHarvest && autoHarvestAmount > 0 && GetNumberOfCycles(GM) >= autoHarvestAmount && GetCurrentHarvestAmount(GM) > 0)
                {
                    if (advancePlant && currentlyGrowing < GM.player.garden.highestUnlockedPlant)
                        Harvest(GM);
                    else
                        Replant(GM);
                    return 1;
                }
                return 0;

            case GardenPlotFunction.replant:
                // Replant and transition count duration down. Dividing by the slot-3 value, which
                // is at most 1, speeds the countdown as that upgrade rises.
                duration -= time * (float)GM.gardenMgr.regrowRedutionMult / (float)GetUpgradeValue(3);
                return FinishPreparing();

            case GardenPlotFunction.transition:
                duration -= time * (float)GM.gardenMgr.prepRedutionMult / (float)GetUpgradeValue(3);
                return FinishPreparing();

            default:
                // Idle plots count duration upward.
                duration += time;
                return 0;
        }
    }

    //returns true when the plot is left idle afterwards
    public bool Harvest(GameManager GM)
    {
        if (currentActivity != GardenPlotFunction.grow)
            return false;

        // Nothing can be harvested before one full cycle, because GetCurrentHarvestAmount floors
        // the cycle count.
        double amount = GetCurrentHarvestAmount(GM);
        if (amount <= 0)
            return false;

        CollectHarvest(amount, GM);

        if (advancePlant && currentlyGrowing < GM.player.garden.highestUnlockedPlant)
        {
            currentlyGrowing++;
            consecutiveHarvestCount = 0;
            currentActivity = GardenPlotFunction.transition;
            // The next plant waits in transition for twice its minimum growth duration before it
            // starts growing.
            duration = PlantData.GetPlantData(currentlyGrowing).minimumGrowthDuration / 0.5f;
            return false;
        }

        currentActivity = GardenPlotFunction.none;
        duration = 0;
        return true;
    }

    public void Replant(GameManager GM)
    {
        if (currentActivity == GardenPlotFunction.grow)
        {
            // The yield is read before CollectHarvest runs and before the counter moves, so this
            // harvest pays at the old wear level.
            double amount = GetCurrentHarvestAmount(GM);
            if (amount > 0)
                CollectHarvest(amount, GM);
        }

        // With no plant set there is nothing to restart, and the activity is left as it was.
        if (currentlyGrowing <= 0)
            return;

        consecutiveHarvestCount++;
        currentActivity = GardenPlotFunction.replant;
        // Replanting takes 80% of the minimum growth duration (48 for a minimum of 60), before the
        // slot-3 and manager speedups apply.
        duration = PlantData.GetPlantData(currentlyGrowing).minimumGrowthDuration / 1.25f;
    }

    public void StartEngineering()
    {
        // currentlyGrowing is kept, so a later Replant can restart the same plant.
        currentActivity = GardenPlotFunction.engineer;
        consecutiveHarvestCount = 0;
        duration = 0;
    }

    public void ToggleAdvancePlant()
    {
        advancePlant = !advancePlant;
    }

    public void ToggleAutoHarvest()
    {
        autoHarvest = !autoHarvest;
    }

    public void Upgrade(int which)
    {
        upgrades[which]++;
    }

    private void CollectHarvest(double amount, GameManager GM)
    {
        PlantData plant = PlantData.GetPlantData(currentlyGrowing);
        GM.player.GainResource(plant.type, amount, GM, false, true, false);

        Resource grown = plantsGrown.Find(res => res.type == plant.type);
        if (grown == null)
            plantsGrown.Add(new Resource(plant.type, amount));
        else
            grown.amount += amount;

        metrics.UpdateMetric(MetricType.totalHarvests, 1);
        Metric largest = metrics.GetMetric(MetricType.largestHarvest);
        // largestHarvest and longestHarvest only ever rise. Here duration is still the growing
        // time, because Harvest and Replant reset it only after this call.
        if (largest.value < amount)
            largest.SetValue(amount);
        Metric longest = metrics.GetMetric(MetricType.longestHarvest);
        if (longest.value < duration)
            longest.SetValue(duration);

        // Switching plants clears the wear. Replant then adds 1, so the first replant of a new
        // plant starts at 1.
        if (lastHarvested != currentlyGrowing)
            consecutiveHarvestCount = 0;
        lastHarvested = currentlyGrowing;

        // XP scales with plant tier: 24 of a tier-3 plant gives 72.
        GM.gardenMgr.gardenFeature.GainXP(amount * plant.tier, GM, GM.gardenMgr.gardeningParty);
    }

    private int FinishPreparing()
    {
        if (duration > 0)
            return 0;

        //time left over after preparing counts as growing time
        float extra = -duration;
        // Example: 2 units left and a tick that removes 5 leaves −3, so growing starts at duration
        // 3.
        currentActivity = GardenPlotFunction.grow;
        duration = extra;
        return 1;
    }
}
