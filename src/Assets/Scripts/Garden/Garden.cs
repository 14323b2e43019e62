/*
 * Holds the saved garden state: plots, owned upgrades, engineering progress and display or
 * confirmation toggles. Engineer spends elapsed time against engineeringEffortLeft. When that runs
 * out, UnlockNextPlant raises the unlocked plant or, past plant 30, the excess level, sets a new
 * effort target, and awards XP and particles. Each new plant also adds an upgrade through
 * UnlockUpgradeForThisPlant, which falls back to UnlockNextUpgrade. The other methods total
 * statistics across plots, or map a GlobalModTypes value to a fixed upgrade id and return that
 * upgrade's bonus, with a neutral default when the upgrade is not owned.
 */
using System.Collections.Generic;

[System.Serializable]
public class Garden
{
    /// <summary>
    /// Counts engineering completions after highestUnlockedPlant has reached its cap of 30;
    /// UnlockNextPlant increments it instead of the plant counter, and it feeds both the next
    /// effort target and CalculateExcessEngLevelBonus.
    /// </summary>
    public int excessEngineeringLevels = 0;
    /// <summary>
    /// When true, UnlockNextUpgrade asks the garden manager to rebuild its filtered upgrade id list
    /// after adding an upgrade.
    /// </summary>
    public bool hideUnfoundTrolls = false;
    public bool hideMaxedTrolls = false;

    /// <summary>
    /// UnlockNextPlot stops adding once this holds 10 plots, and each plot is built with its index
    /// in this list.
    /// </summary>
    public List<GardenPlot> gardenPlots = new List<GardenPlot>();
    // highest plant that you've unlocked via engineering
    public int highestUnlockedPlant = 1;
    /// <summary>
    /// Remaining engineering work, in units of effectiveDuration / 3600 as consumed by Engineer;
    /// UnlockNextPlant resets it to 30 * (highestUnlockedPlant + excessEngineeringLevels)^1.85.
    /// </summary>
    public double engineeringEffortLeft = 20;

    /// <summary>
    /// Owned upgrades; lookups go by id through List.Find, which returns the first match or null,
    /// so the bonus getters fall back to defaults when an id is absent.
    /// </summary>
    public List<GardenUpgrade> gardenUpgrades = new List<GardenUpgrade>();

    public bool confirmGardenActions = true;
    public bool confirmTrollFeeding = true;
    public int quickPlant = 1;

    public Garden()
    {
    }

    /// <summary>
    /// Multiplier is 1 + 2.5% per excess level for growing, one third of that for replanting and
    /// two thirds for transitions. With 4 excess levels the base is 0.1, giving 1.1, about 1.0333
    /// and about 1.0667; any other function gets exactly 1.
    /// </summary>
    public double CalculateExcessEngLevelBonus(GameManager GM, GardenPlotFunction function)
    {
        // Reads the level count through GM.player.garden rather than this instance's field, so the
        // result follows whichever Garden the player currently holds.
        double excessLevelBonus = GM.player.garden.excessEngineeringLevels * 0.025d;

        double thisFunctionBonus;
        switch (function)
        {
            case GardenPlotFunction.grow:
                thisFunctionBonus = 1d + excessLevelBonus;
                break;
            case GardenPlotFunction.replant:
                thisFunctionBonus = 1d + (excessLevelBonus * 0.333333333333d);
                break;
            case GardenPlotFunction.transition:
                thisFunctionBonus = 1d + (excessLevelBonus * 0.666666666666667d);
                break;
            default:
                thisFunctionBonus = 1d;
                break;
        }

        return thisFunctionBonus;
    }

    /// <summary>
    /// Returns true only on the call that completes the current target and triggers
    /// UnlockNextPlant; otherwise it just draws down the remaining effort and returns false.
    /// </summary>
    public bool Engineer(double effectiveDuration, GameManager GM)
    {
        // Example: 7200 of effective duration gives 2 units; with 20 left that leaves 18 and
        // returns false.
        double availableEffort = effectiveDuration / 3600d;

        // Strictly greater, so an exact match of effort completes the target and counts as an
        // unlock.
        if (engineeringEffortLeft > availableEffort)
        {
            engineeringEffortLeft -= availableEffort;
        }
        else
        {
            // Only half of the surplus carries into the next target. With 1.5 left and 2
            // available, the surplus of 0.5 becomes 0.25 of credit.
            double overflow = (availableEffort - engineeringEffortLeft) * 0.5d;

            // Must run before the overflow is subtracted, because UnlockNextPlant overwrites
            // engineeringEffortLeft with the new target.
            UnlockNextPlant(GM);

            // Example: going from plant 1 to 2 with no excess levels sets the target to 30 *
            // 2^1.85, about 108.2, and the 0.25 credit brings it to about 107.9.
            engineeringEffortLeft -= overflow;

            // A surplus larger than the new target would go negative; clamping to a small positive
            // remainder keeps the next Engineer call from needing zero effort.
            if (engineeringEffortLeft < 0)
            {
                engineeringEffortLeft = 0.02d;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts from 0, so an empty plot list, or plots whose largestHarvest metric is not positive,
    /// yields 0.
    /// </summary>
    public double GetBiggestHarvest()
    {
        double biggestHarvest = 0d;
        foreach (GardenPlot plot in gardenPlots)
        {
            double thisPlotHarvest = plot.metrics.GetMetricValue(MetricType.largestHarvest);
            if (thisPlotHarvest > biggestHarvest)
            {
                biggestHarvest = thisPlotHarvest;
            }
        }
        return biggestHarvest;

    }

    /// <summary>
    /// Returns the first owned upgrade with this id, or null when the id has not been unlocked.
    /// </summary>
    public GardenUpgrade GetGardenUpgrade(int id)
    {
        return gardenUpgrades.Find(upgrade => upgrade.id == id);
    }

    /// <summary>
    /// Same max-over-plots scan as GetBiggestHarvest, on the longestHarvest metric; returns 0 when
    /// there are no plots.
    /// </summary>
    public double GetLongestHarvest()
    {
        double longestHarvest = 0d;
        foreach (GardenPlot plot in gardenPlots)
        {
            double thisPlotHarvest = plot.metrics.GetMetricValue(MetricType.longestHarvest);
            if (thisPlotHarvest > longestHarvest)
            {
                longestHarvest = thisPlotHarvest;
            }
        }
        return longestHarvest;

    }

    /// <summary>
    /// Compares the element count of each plot's plantsGrown collection, so the result is the
    /// largest count on any one plot, or 0 with no plots.
    /// </summary>
    public int GetMostPlantsFromOnePlot()
    {
        int mostPlants = 0;
        foreach (GardenPlot gp in gardenPlots)
        {
            if (gp.plantsGrown.Count > mostPlants)
            {
                mostPlants = gp.plantsGrown.Count;
            }
        }
        return mostPlants;
    }

    /// <summary>
    /// Sums each plot's GetTotalPlantsGrown as a double, so large totals do not overflow an int
    /// here.
    /// </summary>
    public double GetTotalHarvestQuantity()
    {
        double quantity = 0d;
        foreach (GardenPlot gp in gardenPlots)
        {
            quantity += gp.GetTotalPlantsGrown();
        }
        return quantity;
    }

    /// <summary>
    /// Convert.ToInt32 rounds each double metric to the nearest integer, sending ties to even,
    /// before summing, and throws OverflowException for values outside the int range.
    /// </summary>
    public int GetTotalHarvests()
    {
        int harvests = 0;
        foreach (GardenPlot gp in gardenPlots)
        {
            harvests += System.Convert.ToInt32(gp.metrics.GetMetricValue(MetricType.totalHarvests));
        }
        return harvests;
    }

    /// <summary>
    /// Flat additive bonuses: only the four listed types map to an upgrade, and any other type, or
    /// an unowned upgrade, returns 0 so callers can add the result without effect.
    /// </summary>
    public double GetUpgradeBonusFlatValue(GlobalModTypes bonusType)
    {
        GardenUpgrade gu = null;

        switch (bonusType)
        {
            case GlobalModTypes.talentPoints:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 71);
                break;
            case GlobalModTypes.startingDungeonTickets:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 111);
                break;
            case GlobalModTypes.buildingSpace:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 153);
                break;
            case GlobalModTypes.maxInterventionPoints:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 210);
                break;
        }

        if (gu != null)
        {
            // The value comes from GardenUpgrade.GetBonusValue, the same call the multiplier
            // lookup uses; only the fallback differs between the two getters.
            return gu.GetBonusValue();
        }
        else
        {
            return 0d;
        }


    }

    /// <summary>
    /// Multiplier bonuses: each listed type maps to one fixed upgrade id. Types that are not
    /// listed, and listed ids the player does not own yet, return 1 so callers can multiply by the
    /// result without effect.
    /// </summary>
    public double GetUpgradeBonusValue(GlobalModTypes bonusType)
    {
        GardenUpgrade gu = null;

        switch (bonusType)
        {
            case GlobalModTypes.defendRegular:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 1);
                break;
            case GlobalModTypes.defendSkill:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 2);
                break;
            case GlobalModTypes.ooze:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 5);
                break;
            case GlobalModTypes.turds:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 7);
                break;
            case GlobalModTypes.damageRegular:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 10);
                break;
            case GlobalModTypes.damageSkill:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 11);
                break;
            case GlobalModTypes.damageCrit:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 12);
                break;
            case GlobalModTypes.maxHP:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 20);
                break;
            case GlobalModTypes.xpHero:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 21);
                break;
            case GlobalModTypes.buildSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 22);
                break;
            case GlobalModTypes.wood:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 23);
                break;
            case GlobalModTypes.skillCooldown:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 30);
                break;
            case GlobalModTypes.buildEfficiency:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 31);
                break;
            case GlobalModTypes.spirit:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 32);
                break;
            case GlobalModTypes.gardenEngineeringSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 33);
                break;
            case GlobalModTypes.craftingSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 40);
                break;
            case GlobalModTypes.foremanLearnSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 41);
                break;
            case GlobalModTypes.speedHealing:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 42);
                break;
            case GlobalModTypes.ore:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 43);
                break;
            case GlobalModTypes.artChargeAll:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 50);
                break;
            case GlobalModTypes.skillRecovery:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 51);
                break;
            case GlobalModTypes.chanceDodge:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 52);
                break;
            case GlobalModTypes.xpSkill:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 53);
                break;
            case GlobalModTypes.dropChanceAll:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 60);
                break;
            case GlobalModTypes.xpFaction:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 61);
                break;
            case GlobalModTypes.chanceSplash:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 62);
                break;
            case GlobalModTypes.gems:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 63);
                break;
            case GlobalModTypes.expedRewards:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 70);
                break;
            case GlobalModTypes.damageBoss:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 72);
                break;
            case GlobalModTypes.equipmentRarity:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 73);
                break;
            case GlobalModTypes.expedSuccess:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 80);
                break;
            case GlobalModTypes.alchMaxVatCapacity:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 81);
                break;
            case GlobalModTypes.mulletude:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 82);
                break;
            case GlobalModTypes.researchSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 90);
                break;
            case GlobalModTypes.luck:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 91);
                break;
            case GlobalModTypes.dungeonEventSuccess:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 92);
                break;
            case GlobalModTypes.combatRewards:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 93);
                break;
            case GlobalModTypes.toughness:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 100);
                break;
            case GlobalModTypes.runestones:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 101);
                break;
            case GlobalModTypes.damageSplash:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 102);
                break;
            case GlobalModTypes.xpClass:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 103);
                break;
            case GlobalModTypes.blessingCost:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 110);
                break;
            case GlobalModTypes.fusionSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 112);
                break;
            case GlobalModTypes.alchAllCost:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 113);
                break;
            case GlobalModTypes.strength:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 120);
                break;
            case GlobalModTypes.diveSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 121);
                break;
            case GlobalModTypes.apothBrewSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 122);
                break;
            case GlobalModTypes.allBlacksmithResources:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 123);
                break;
            case GlobalModTypes.studySpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 130);
                break;
            case GlobalModTypes.xpActivity:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 131);
                break;
            case GlobalModTypes.apothDistillSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 132);
                break;
            case GlobalModTypes.questRequirements:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 133);
                break;
            case GlobalModTypes.trialDifficulty:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 140);
                break;
            case GlobalModTypes.expedRarity:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 141);
                break;
            case GlobalModTypes.dungeonEventFailRedux:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 142);
                break;
            case GlobalModTypes.artSlotChargeSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 143);
                break;
            case GlobalModTypes.gardenHarvestAmount:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 150);
                break;
            case GlobalModTypes.dungeonCooldown:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 151);
                break;
            case GlobalModTypes.blessingPower:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 152);
                break;
            case GlobalModTypes.compFoundrySpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 159);
                break;
            case GlobalModTypes.prestigePoints:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 160);
                break;
            case GlobalModTypes.gardenPrepTime:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 161);
                break;
            case GlobalModTypes.relicTriggerTime:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 162);
                break;
            case GlobalModTypes.interventionPointRegen:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 170);
                break;
            case GlobalModTypes.allDungeonResources:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 171);
                break;
            case GlobalModTypes.compHeatThreshold:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 172);
                break;
            case GlobalModTypes.rezDecrementSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 173);
                break;
            case GlobalModTypes.prints:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 180);
                break;
            case GlobalModTypes.relicCharge:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 181);
                break;
            case GlobalModTypes.compGlobalRam:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 182);
                break;
            case GlobalModTypes.secretMapTravelSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 182);
                break;
            case GlobalModTypes.dojoTrainSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 190);
                break;
            case GlobalModTypes.factionBoost:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 191);
                break;
            case GlobalModTypes.damagePhysical:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 200);
                break;
            case GlobalModTypes.relicDrawbackReduce:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 201);
                break;
            case GlobalModTypes.compGlobalCompute:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 202);
                break;
            case GlobalModTypes.damageMagical:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 220);
                break;
            case GlobalModTypes.questNewGenChance:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 230);
                break;
            case GlobalModTypes.relicProduction:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 231);
                break;
            case GlobalModTypes.itemEffectiveness:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 240);
                break;
            case GlobalModTypes.artifactPower:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 241);
                break;
            case GlobalModTypes.gardenGrowthCycleTime:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 250);
                break;
            case GlobalModTypes.dojoRepairSpeed:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 251);
                break;
            case GlobalModTypes.researchPower:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 252);
                break;
            case GlobalModTypes.roamerBoost:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 260);
                break;
            case GlobalModTypes.relicPower:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 280);
                break;
            case GlobalModTypes.allstats:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 290);
                break;
            case GlobalModTypes.resistAllStatus:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 300);
                break;
            case GlobalModTypes.allFortressProduction:
                gu = gardenUpgrades.Find(upgrade => upgrade.id == 301);
                break;
        }

        // A null result from Find means the mapped upgrade is not owned yet, or the type matched
        // no case.
        if (gu != null)
        {
            return gu.GetBonusValue();
        }
        else
        {
            return 1d;
        }
    }

    /// <summary>
    /// Sets up a fresh garden in order: one plot, the garden feature unlock, a refresh of menu
    /// buttons, manager setup, three research unlocks, and finally the four lowest-id upgrades not
    /// yet owned.
    /// </summary>
    public void UnlockGarden(GameManager GM)
    {
        // Adds the first plot; UnlockNextPlot also runs the manager's setup, and it is run again
        // explicitly below once the feature is unlocked.
        UnlockNextPlot(GM);
        GM.player.GetFeature(Feature.garden).Unlock(GM, false);
        GM.menuController.CheckButtonUnlocks();

        GM.gardenMgr.SetupOnStartup();
        GM.player.researchLab.UnlockResearch(55, GM, false);
        GM.player.researchLab.UnlockResearch(56, GM, false);
        GM.player.researchLab.UnlockResearch(57, GM, false);

        // Each call adds at most one upgrade, so this loop grants up to four, or fewer if the id
        // list runs out.
        for (int i = 0; i < 4; ++i)
        {
            UnlockNextUpgrade(GM);
        }
    }


    /// <summary>
    /// Advances engineering by one step, whether or not the plant cap is reached, then sets the new
    /// effort target and awards XP, one particle and a manager setup pass.
    /// </summary>
    public void UnlockNextPlant(GameManager GM)
    {
        // Caps the unlocked plant at 30. At the cap no new plant, upgrade, popup or achievement
        // check happens, and the step goes to excessEngineeringLevels instead.
        if (highestUnlockedPlant < 30)
        {
            highestUnlockedPlant++;
            PlantData plantDatadude = PlantData.GetPlantData(highestUnlockedPlant);
            // Grants the upgrade whose cost uses the new plant's resource type, or the next
            // unowned upgrade if that one is already owned.
            UnlockUpgradeForThisPlant(GM, plantDatadude.type);
            GM.PopUpBox("New Plant Engineered", "You bioengineered " + plantDatadude.displayName + " at the garden and it seems that plant has lured a new troll as well!", 3, Feature.garden, "", CustomFunx.GetResourceSprite(plantDatadude.type));

            // Asks the achievement manager to re-check progress for the achievement id 11100,
            // passing 0 as the value.
            GM.cheevMgr.CheckCheevProgress(11100, 0d);
        }
        else
        {
            excessEngineeringLevels++;
        }

        // The exponent makes each target grow faster than linearly. The sum is 10 at plant 10 with
        // no excess, giving about 30 * 70.8, roughly 2125; the sum keeps rising through excess
        // levels after the cap.
        engineeringEffortLeft = 30d * System.Math.Pow((highestUnlockedPlant + excessEngineeringLevels), 1.85d);

        // XP grows with the plant index and does not count excess levels, so every step after the
        // cap awards 30 * 400 = 12000.
        GM.gardenMgr.gardenFeature.GainXP(highestUnlockedPlant * 400, GM, GM.gardenMgr.gardeningParty);
        GM.player.GainResource(ResourceType.particles, 1d, GM, false, false, false);
        GM.gardenMgr.SetupOnStartup();
    }

    /// <summary>
    /// Does nothing once 10 plots exist; otherwise appends a plot whose index equals its position
    /// in the list and re-runs manager setup.
    /// </summary>
    public void UnlockNextPlot(GameManager GM)
    {
        if (gardenPlots.Count >= 10)
        {
            return;
        }
        gardenPlots.Add(new GardenPlot(gardenPlots.Count));
        GM.gardenMgr.SetupOnStartup();
    }

    /// <summary>
    /// Walks upgrade ids in GardenUpgradeData's list order and stops at the first one whose
    /// plantTypeCost equals plantType. If that upgrade is unowned it is added and its id returned.
    /// If it is owned, the result of UnlockNextUpgrade is returned. With no matching upgrade the
    /// method returns 0 and adds nothing.
    /// </summary>
    public int UnlockUpgradeForThisPlant(GameManager GM, ResourceType plantType)
    {
        foreach (int upObj in GardenUpgradeData.GetUpgradeIdList())
        {
            GardenUpgrade gardUp = GetGardenUpgrade(upObj);
            GardenUpgradeData gd = GardenUpgradeData.GetGardenUpgradeData(upObj);
            if (gd.plantTypeCost == plantType)
            {
                if (gardUp == null)
                {
                    // Unlike UnlockNextUpgrade, this path does not rebuild the manager's filtered
                    // id list when hideUnfoundTrolls is set.
                    gardUp = new GardenUpgrade(gd);
                    gardenUpgrades.Add(gardUp);
                    return upObj;
                }
                else
                {
                    // Only the first upgrade matching the plant type is considered; later matches
                    // are never checked.
                    return UnlockNextUpgrade(GM);
                }
            }
        }
        return 0;
    }

    // traverses list of garden upgrades starting at the lowest ID and adding the first one that doesn't exist to our list, and to the UI
    public int UnlockNextUpgrade(GameManager GM)
    {
        // Order depends on GardenUpgradeData.GetUpgradeIdList. Each call adds at most one upgrade
        // and returns its id, or returns 0 when every listed id is already owned.
        foreach (int upObj in GardenUpgradeData.GetUpgradeIdList())
        {
            GardenUpgrade gardUp = GetGardenUpgrade(upObj);
            if (gardUp == null)
            {
                gardUp = new GardenUpgrade(GardenUpgradeData.GetGardenUpgradeData(upObj));
                gardenUpgrades.Add(gardUp);
                if (hideUnfoundTrolls)
                {
                    // Keeps the manager's filtered view current when unowned upgrades are hidden,
                    // since the set of owned upgrades just changed.
                    GM.gardenMgr.BuildFilteredUpgIdList();
                }
                return upObj;
            }
        }
        return 0;
    }
}
