/*
 * Builds one randomized, timed bonus with a price, then runs its countdown and renewal. The
 * constructor rolls a level from the blessing feature level. It then works in a fixed order: pick
 * a bonus type from a weighted tier list, roll the bonus amount inside a level- and slot-scaled
 * range (which also sets costMod), pick one kind of cost and its amount, scale that cost by slot,
 * and derive a duration. While the blessing is active, ExpirationTimerTick drains
 * durationRemaining and feeds a cached per-type metric. When time runs out, AttemptAutoRenew
 * raises the stored cost, checks affordability, duration and the player's threshold, and then
 * charges through ChargeForThisBlessing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// Only the fields without NonSerialized are persisted, so a loaded instance keeps its type,
/// amount, timers, renewal settings, cost and slot. The name, level, levelMod, costMod and metric
/// cache are not persisted.
/// </summary>
[Serializable]
public class Blessing
{
    /// <summary>
    /// Set only by the generating constructor from RandGen using bonusType; the parameterless
    /// constructor leaves it null.
    /// </summary>
    [NonSerialized] public string name;
    /// <summary>
    /// Read by the cost, value and duration formulas below, so the constructor must set it before
    /// DetermineBlessingType and the cost methods run. With feature level 0 it stays 0.
    /// </summary>
    [NonSerialized] public float level; //there IS a level, but instead of compulsively changing it whenever a new blessing is generated, it will be pulled from the blessing feature to determine value after the fact. that way we can change the feature level in debug menu for testing purposes
    /// <summary>
    /// Filled lazily by GetMetric on first use; being unsaved, it is looked up again after a load.
    /// </summary>
    [NonSerialized] BlessingMetric blessingMetric; //so we don't have to do a search on every metric when updating times
    public GlobalModTypes bonusType;
    /// <summary>
    /// Stored as a fraction (the percent range divided by 100), then multiplied by a talent bonus
    /// in GetEffectiveBonusValue.
    /// </summary>
    public double bonusAmount;
    /// <summary>
    /// Base duration before the manager's duration bonus; shrinks to 90% on each successful
    /// auto-renew.
    /// </summary>
    public float totalDuration;
    /// <summary>
    /// Counts down in base units; multiply by blessingDurationBonus to get the time shown to the
    /// player, as GetEffectiveTimeLeft does.
    /// </summary>
    public float durationRemaining;
    public bool autoRenew; //whether or not to attempt auto-renew when this one expires
    /// <summary>
    /// A value of 0 disables the cap entirely; see the check in AttemptAutoRenew.
    /// </summary>
    public double renewThreshold; //if the cost in question is equal to or greater than this number, don't auto-renew, even if we can afford it.  This gives us control over whether or not to blow stupid amounts of mullets on new blessings :P
    /// <summary>
    /// At most one of resCost and itemCost is set by the cost pass: resources, blacksmith resources
    /// and plants fill resCost, while items, materials and equipment fill itemCost.
    /// </summary>
    public Resource resCost;
    public Item itemCost;
    /// <summary>
    /// Exponential factor from CalculateCostMod, from 1 at the bottom of the value range to 5 at
    /// the top. Every cost formula and DetermineDuration multiply by it, so DetermineBlessingValue
    /// must run before them.
    /// </summary>
    [NonSerialized] public float costMod;
    /// <summary>
    /// Ratio of this blessing's rolled level to the feature level; 1 when the feature level is 0.
    /// Cost formulas use (1 + levelMod), duration uses its square root, and equipment rarity is
    /// banded on it.
    /// </summary>
    [NonSerialized] public double levelMod;
    public int slot;//which blessing in the feature do we apply this to?

    /// <summary>
    /// Leaves every field at its default, so a caller building a blessing this way must supply the
    /// type, amount, cost and durations itself.
    /// </summary>
    public Blessing()
    {
        //nothing to see here
    }

    /// <summary>
    /// Generates a complete blessing for one slot. Each step reads values the previous one wrote:
    /// type depends on slot, value on type and level, cost on value, costMod and levelMod, and
    /// duration on costMod. Reordering these calls would feed zeros into later formulas.
    /// </summary>
    public Blessing(int slot, GameManager GM)
    {
        this.slot = slot;
        autoRenew = false;
        
        // Feature level 0 would make the random range empty and the division below divide by zero,
        // so it falls back to level 0 with levelMod 1.
        if (GM.blessingMgr.blessingFeature.level == 0)
        {
            level = 0;
            levelMod = 1;
        }
        else
        {
            // The rolled level lies between a third of the feature level and all of it. For
            // example, feature level 30 gives a level between 10 and 30, and a roll of 15 gives
            // levelMod 0.5.
            level = (float)CustomFunx.GetRandomNumber((GM.blessingMgr.blessingFeature.level/3d), GM.blessingMgr.blessingFeature.level);
            levelMod = (level / GM.blessingMgr.blessingFeature.level);
        }
        
        DetermineBlessingType(GM);
        DetermineBlessingValue(GM);
        DetermineBlessingCostType(GM);

        // The fourth root keeps later slots only mildly dearer: slot 0 multiplies by 1, slot 3 by
        // 4^0.25 ≈ 1.41, and slot 6 by 7^0.25 ≈ 1.63.
        if (resCost != null)
            resCost.amount *= Math.Pow((slot + 1), 0.25f);//this was changed to be a flat mult because they compound WAY too much in subsequent slots when it was a percentage taken off the mult
        // The same factor is rounded up for item counts, so slot 0 keeps its quantity and every
        // slot from 1 to 6 doubles it, since their factors all fall between 1 and 2.
        if (itemCost != null)
            itemCost.quantity *= Convert.ToInt32(Math.Ceiling(Math.Pow((slot + 1), 0.25f)));
        
        // Must come after the cost pass and the value roll, because the duration formula reads
        // costMod.
        DetermineDuration();
        
        //determine generated name based on effect type
        name = RandGen.GenerateBlessingName(bonusType);
    }

    /// <summary>
    /// Called when this blessing expires. The cost is raised before anything else, so a refusal
    /// still leaves the higher price stored for the next attempt. It returns true only when the
    /// blessing was charged, its duration was shortened and its timer was reset.
    /// </summary>
    public bool AttemptAutoRenew(GameManager GM)
    {
        if (autoRenew == false) //for safety, like for debug purposes where this gets called after table is turned off
        {
            return false;
        }
        
        bool canAfford = false;
        double costAmount = 0;
        // A null resCost is treated as an item cost, so this branch relies on itemCost being set
        // whenever resCost is not.
        if (resCost == null)//if the cost was an item and NOT a resource
        {
            if (itemCost.quantity <= 10) //if the item cost is a low amount, +1 it every time
            {
                itemCost.quantity += 1;
            }
            else //otherwise multiply it by 110%
            {
                // For example, 11 becomes 12.1, and Convert.ToInt32 rounds that to the nearest
                // whole number, 12. At 10 or below the cost steps by exactly 1, so a cost of 1
                // becomes 2 rather than staying at 1.
                itemCost.quantity = Convert.ToInt32(itemCost.quantity * 1.1);
            }
            
            // Affordability is tested against the full raised cost, while ChargeForThisBlessing
            // later divides by the cost reduction bonus, so this check is the stricter of the two.
            if (GM.player.CanAffordItem(itemCost, GM))
            {
                canAfford = true;
            }

            costAmount = itemCost.quantity;
        }
        else //if the cost was a resource
        {
            // Resource costs grow by 10% on every attempt, compounding, so after five renewals the
            // cost is about 1.61 times the original.
            resCost.amount *= 1.1d;

            if (GM.player.CanAffordResource(resCost))
            {
                canAfford = true;
            }

            costAmount = resCost.amount;
        }

        if (canAfford)
        {
            // The check uses the displayed length (base duration times the duration bonus).
            // Because each renewal multiplies totalDuration by 0.9, a blessing eventually drops
            // below 3600 and stops renewing even when it is affordable.
            if (totalDuration * GM.blessingMgr.blessingDurationBonus < 3600)
            {
                GM.PopUpBox("Blessing NOT Auto-renewed", "A blessing could not be auto-renewed because it had gotten too short!", 2, Feature.blessings);
                return false;                
            }
            
            // The threshold compares against the raised cost before the reduction bonus is
            // applied. A threshold of 0 means the player set no cap.
            if (costAmount < renewThreshold || renewThreshold == 0)
            {
                GM.PopUpBox("Blessing Auto-renewed", "A blessing was auto-renewed at an increased cost.  Make sure to shut auto-renew off if it is getting too expensive!", 2, Feature.blessings);
                // Charges with the current cost reduction bonus; the feature-wide count metric and
                // the per-type metric are then updated once per renewal.
                ChargeForThisBlessing(GM, GM.blessingMgr.blessingCostReduxBonus);
                GM.blessingMgr.blessingFeature.metrics.UpdateMetric(MetricType.count, 1);
                GM.player.blessings.GetMetric(bonusType).NewBlessing();
                // Shrinks the next period by 10% and refills the countdown from the new total, so
                // a 10000 base duration renews to 9000, then to 8100.
                totalDuration *= 0.9f;
                durationRemaining = totalDuration;
                
                return true;
            }
            GM.PopUpBox("Blessing NOT Auto-renewed", "A blessing was not auto-renewed because it exceeded the cost threshold you set!", 2, Feature.blessings);
            return false;

        }
        GM.PopUpBox("Blessing NOT Auto-renewed", "A blessing could not be auto-renewed because you cannot afford it!  It is gone forever and the OMEGA MULLET is super annoyed!", 3, Feature.blessings);
        return false;
    }
    
    /// <summary>
    /// Maps a value inside [floor, ceiling] onto an exponential scale from 1 to 5: at floor the
    /// exponent is 0, giving 1; at ceiling it is 1, giving 5; midway it gives √5 ≈ 2.24. Equal
    /// floor and ceiling would divide by zero.
    /// </summary>
    public void CalculateCostMod(float floor, float ceiling)//calculated once at blessing creation, here just for consistency.
    {
        costMod = Mathf.Pow(5, (float)(bonusAmount-floor) / (ceiling - floor));
    }

    /// <summary>
    /// Advances the countdown by a tick of displayed time and returns how much base duration was
    /// consumed; non-positive ticks return 0 and change nothing.
    /// </summary>
    public float ExpirationTimerTick(float amount, GameManager GM)
    {
        if (amount <= 0)
        {
            return 0;
        }

        // Converting to base units lets one durationRemaining serve any duration bonus. For
        // example, a 10-unit tick with bonus 2 removes 5 base units, while the metric below still
        // receives the full 10.
        amount /= GM.blessingMgr.blessingDurationBonus;//this makes sure that we're not updating the metric at a rate tied to the blessing length bonus
        // The metric receives the displayed time for the whole tick, even when the countdown has
        // less than that left.
        GetMetric(GM).AddTime(amount * GM.blessingMgr.blessingDurationBonus);
        if (durationRemaining >= amount)//if we have enough time left, subtract it and we're done
        {
            durationRemaining -= amount;
        }
        else //otherwise use what we have and set it to zero
        {
            // On the last partial tick the return value is the remainder divided by the bonus;
            // with durationRemaining 3 and bonus 2, it returns 1.5 and leaves 0.
            amount = durationRemaining/GM.blessingMgr.blessingDurationBonus;
            durationRemaining = 0;
        }

        return amount;
    }
    
    /// <summary>
    /// Blessing-power blessings are scaled by the worker/hero talent multiplier and every other
    /// type by the blessing-power multiplier, so the stored bonusAmount is never used unscaled
    /// here.
    /// </summary>
    public double GetEffectiveBonusValue(GameManager GM)
    {
        if (bonusType == GlobalModTypes.blessingPower)
        {
            return (GM.blessingMgr.workerHeroTalentBonus * bonusAmount);//blessing power blessings are less effective based on Worker/Hero talents!
        }
        else
        {
            return  (GM.blessingMgr.blessingPowerBonus * bonusAmount);//normal blessings are more effective the more Blessing Power talents you have!
        }
    }

    /// <summary>
    /// Converts the base-unit countdown back into displayed time, the inverse of the division in
    /// ExpirationTimerTick.
    /// </summary>
    public float GetEffectiveTimeLeft(GameManager GM)
    {
        return durationRemaining * GM.blessingMgr.blessingDurationBonus;
    }

    /// <summary>
    /// Lazy lookup keyed by bonusType; if bonusType is changed after the first call, the cached
    /// metric still points at the old type.
    /// </summary>
    public BlessingMetric GetMetric(GameManager GM)
    {
        if (blessingMetric == null)
        {
            blessingMetric = GM.player.blessings.GetMetric(bonusType);
        }

        return blessingMetric;
    }
    
    /// <summary>
    /// Two weighted draws: first a tier from a list whose repeated entries act as weights, then a
    /// concrete bonus type from the manager's option list for that tier. The base list holds 25
    /// entries, so tier 1 starts at 12/25 = 48% and tier 5 at 1/25 = 4%.
    /// </summary>
    public void DetermineBlessingType(GameManager GM)
    {
        //the typical (lower level) bonus types possible
        List<int> weightedNumsList = new List<int>
        {
            1,1,1,1,1,1,1,1,1,1,1,1,//1 is stats, which is common for all slots
            2,2,2,2,2,2,//2 is all the odd combat stats like crit dodge etc.
            3,3,3,3,//3 is all the OTHER combat-related stats, like all damage and all defense
            4,4,//4 is basic skills, like leg skills, mullets produced, ooze produced
            5//5 is third-tier skills, like big skill xp boosts and combat mullets/ooze
        };
        
        //this gets added to when fortress buildings are built
        List<int> fortHut = new List<int>
        {
            2,2,3,4
        };
        List<int> fortLab = new List<int>
        {
            2,3,3,4,5
        };
        List<int> fortKage = new List<int>
        {
            3,3,4,4,5
        };
        List<int> fortSage = new List<int>
        {
            3,3,4,4,5,5
        };
        List<int> fortGuild = new List<int>
        {
            3,4,4,4,4,5,5
        };
        
        //when fort buildings are researched, give a boost as well :D
        int highestFortBuildingResearched = GM.player.fortress.GetBuilding(40).GetBuildingUpgrade(3).level;
        // A level of 0 or less adds nothing, leaving only the base list plus the slot extras.
        if (highestFortBuildingResearched >= 1)
        {
            weightedNumsList.AddRange(fortHut);
        }

        if (highestFortBuildingResearched >= 2)
        {
            weightedNumsList.AddRange(fortLab);
        }

        if (highestFortBuildingResearched >= 3)
        {
            weightedNumsList.AddRange(fortKage);
        }

        if (highestFortBuildingResearched >= 4)
        {
            weightedNumsList.AddRange(fortSage);
        }

        if (highestFortBuildingResearched >= 5)
        {
            weightedNumsList.AddRange(fortGuild);
        }
        
        //also gotta add stuff for each slot!  These must be higher than ANYTHING else and in increasing order!
        switch (slot)
        {
            // Slot 0 and any slot above 6 add no extras. Slot 6 with no research gives 29 entries,
            // so tier 5 rises to 3/29 ≈ 10%.
            case 1:
                weightedNumsList.AddRange(new List<int>{2,2});
                break;
            case 2:
                weightedNumsList.AddRange(new List<int>{2,3,3});
                break;
            case 3:
                weightedNumsList.AddRange(new List<int>{3,3,4});
                break;
            case 4:
                weightedNumsList.AddRange(new List<int>{3,3,4,4});
                break;
            case 5:
                weightedNumsList.AddRange(new List<int>{4,4,4,5});
                break;
            case 6:
                weightedNumsList.AddRange(new List<int>{4,4,5,5});
                break;
        }
        
        //Determine Bonus Type from weighted list that we've been building
        int bonusTier = CustomFunx.GetRandomItemInList(weightedNumsList);
        bonusType = CustomFunx.GetRandomItemInList(GM.blessingMgr.GetBlessingOptionList(bonusTier, false));
    }
    
    /// <summary>
    /// With both flags false, rolls and stores bonusAmount and sets costMod. With getMax or getMin,
    /// it returns a range bound for the feature's top or bottom level without changing any fields;
    /// getMax wins when both are set.
    /// </summary>
    public double DetermineBlessingValue(GameManager GM, bool getMax = false, bool getMin = false)
    {
        float minVal = 0f;
        float maxVal = 1;
        // A local copy, so the range queries can substitute the feature level without overwriting
        // the blessing's own level.
        float level = this.level;
        if (getMax)
        {
            level = GM.blessingMgr.blessingFeature.level;
        }
        else if (getMin)
        {
            // The minimum query uses a third of the feature level, matching the lowest level the
            // constructor can roll.
            level = GM.blessingMgr.blessingFeature.level/3f;
        }

        //the min and max values for each blessing are equasals, and the num at the end is then divided by 100 to account for final % nonsense
        switch (bonusType)
        {
            //the stat bonuses, separated to make editing them easier
            case GlobalModTypes.allstats:
            case GlobalModTypes.damageAll:
            case GlobalModTypes.defendAll:
            case GlobalModTypes.allFortressProduction:
            case GlobalModTypes.blessingPower:
                // Each group sets a percent range whose bottom grows slowly with level and whose
                // top grows about twice as fast in the exponent. For example, level 10 here gives
                // a minimum of 1 + 10^0.2 ≈ 2.58 and a maximum of 5 + 10^0.4 ≈ 7.51.
                minVal = (1 + Mathf.Pow(level,0.2f));//15%, 31%
                maxVal = (5 + Mathf.Pow(level,0.4f));//30%, 115%
                break;
            case GlobalModTypes.allTurds:
            case GlobalModTypes.portalKnowledge:
                minVal = (2 + Mathf.Pow(level,0.30f));//20%, 29%
                maxVal = (7 + Mathf.Pow(level,0.60f));//80%, 265%
                break;
            case GlobalModTypes.allPrints:
            case GlobalModTypes.researchSpeed:
            case GlobalModTypes.researchEfficiency:
            case GlobalModTypes.diveSpeed:
                minVal = (3 + Mathf.Pow(level,0.270f));//25%, 29%
                maxVal = (8 + Mathf.Pow(level,0.54f));//90%, 230%
                break;
            case GlobalModTypes.dungeonEventSuccess:
            case GlobalModTypes.workerEffectiveness:
            case GlobalModTypes.foremanLearnSpeed:
            case GlobalModTypes.eventBoost:
            case GlobalModTypes.dungeonEventFailRedux:
            case GlobalModTypes.relicCharge:
                minVal = (3 + Mathf.Pow(level,0.28f));//25% , 30%
                maxVal = (9 + Mathf.Pow(level,0.56f));//85%, 180%
                break;
            case GlobalModTypes.allOoze:
            case GlobalModTypes.allGems:
            case GlobalModTypes.allRunestones:
                minVal = (3 + Mathf.Pow(level,0.29f));//25%, 33%
                maxVal = (10 + Mathf.Pow(level,0.58f));//100%, 210%
                break;
            case GlobalModTypes.ooze6:
            case GlobalModTypes.wood6:
            case GlobalModTypes.ore6:
            case GlobalModTypes.gems6:
            case GlobalModTypes.runestones6:
            case GlobalModTypes.prints6:
            case GlobalModTypes.turds6:
            case GlobalModTypes.compGlobalCompute:
                minVal = (3.5f + Mathf.Pow(level,0.30f));//30%, 34%
                maxVal = (10 + Mathf.Pow(level,0.60f));//120%, 250%
                break;
            case GlobalModTypes.damagePhysical:
            case GlobalModTypes.damageMagical:
            case GlobalModTypes.damagePsionic:
            case GlobalModTypes.defendPhysical:
            case GlobalModTypes.defendMagical:
            case GlobalModTypes.defendPsionic:
            case GlobalModTypes.allBlacksmithResources:
            case GlobalModTypes.allDungeonResources:
            case GlobalModTypes.allGardenResources:
            case GlobalModTypes.artChargeAll:
            case GlobalModTypes.gardenHarvestAmount:
            case GlobalModTypes.compFoundrySpeed:
                minVal = (4 + Mathf.Pow(level,0.30f));//35% , 35%
                maxVal = (8 + Mathf.Pow(level,0.60f));//100%, 160%
                break;
            case GlobalModTypes.allOre:
            case GlobalModTypes.allAirshipResources:
            case GlobalModTypes.buildSpeed:
            case GlobalModTypes.expedSpeed:
            case GlobalModTypes.expedSuccess:
            case GlobalModTypes.studySpeed:
            case GlobalModTypes.dojoTrainSpeed:
                minVal = (4 + Mathf.Pow(level,0.31f));//35%, 41%
                maxVal = (9 + Mathf.Pow(level,0.62f));//100%, 199%
                break;
            case GlobalModTypes.agility:
            case GlobalModTypes.allWood:
                minVal = (4 + Mathf.Pow(level,0.32f));//35%, 46%
                maxVal = (10 + Mathf.Pow(level,0.64f));//105%, 227%
                break;
            case GlobalModTypes.ooze5:
            case GlobalModTypes.wood5:
            case GlobalModTypes.ore5:
            case GlobalModTypes.gems5:
            case GlobalModTypes.runestones5:
            case GlobalModTypes.prints5:
            case GlobalModTypes.turds5:
                minVal = (4 + Mathf.Pow(level,0.32f));//35%, 46%
                maxVal = (12 + Mathf.Pow(level,0.64f));//125%, 245%
                break;
            case GlobalModTypes.xpActivity:
            case GlobalModTypes.xpSkill:
            case GlobalModTypes.xpFaction:
            case GlobalModTypes.xpClass:
            case GlobalModTypes.xpFeature:
            case GlobalModTypes.damageRegular:
            case GlobalModTypes.defendRegular:
            case GlobalModTypes.chanceDeflect:
            case GlobalModTypes.chanceCanx:
            case GlobalModTypes.speedAttackRecovery:
            case GlobalModTypes.speedAttackExecution:
            case GlobalModTypes.damageSkill:
            case GlobalModTypes.defendSkill:
            case GlobalModTypes.speedSkill:
            case GlobalModTypes.skillCooldown:
            case GlobalModTypes.skillRecovery:
            case GlobalModTypes.itemEffectiveness:
            case GlobalModTypes.heroItemCooldown:
            case GlobalModTypes.dropChanceAll:
            case GlobalModTypes.allMullets:
            case GlobalModTypes.inflictStatusChance:
                minVal = (5 + Mathf.Pow(level,0.33f));//35%, 46%
                maxVal = (10 + Mathf.Pow(level,0.66f));//110%, 234%
                break;
            case GlobalModTypes.heroRarity:
            case GlobalModTypes.strength:
            case GlobalModTypes.intelligence:
            case GlobalModTypes.aptitude:
            case GlobalModTypes.perception:
            case GlobalModTypes.xpHero:
            case GlobalModTypes.chanceBattleBoost:
            case GlobalModTypes.speedRez:
            case GlobalModTypes.equipmentRarity:
            case GlobalModTypes.itemDupeChance:
            case GlobalModTypes.dropChanceEquip:
            case GlobalModTypes.platMulletChance:
            case GlobalModTypes.craftRarity:
            case GlobalModTypes.questRarity:
            case GlobalModTypes.gardenEngineeringSpeed:
            case GlobalModTypes.roamerBoost:
            case GlobalModTypes.fusionRarity:
                minVal = (5 + Mathf.Pow(level,0.33f));//35%, 43%
                maxVal = (12 + Mathf.Pow(level,0.66f));//125%, 258%
                break;
            case GlobalModTypes.mullets4:
            case GlobalModTypes.ooze4:
            case GlobalModTypes.wood4:
            case GlobalModTypes.ore4:
            case GlobalModTypes.gems4:
            case GlobalModTypes.runestones4:
            case GlobalModTypes.prints4:
            case GlobalModTypes.turds4:
                minVal = (5 + Mathf.Pow(level,0.34f));//35%, 49%
                maxVal = (13 + Mathf.Pow(level,0.69f));//135%, 273%
                break;
            case GlobalModTypes.toughness:
            case GlobalModTypes.spirit:
                minVal = (5 + Mathf.Pow(level,0.33f));//35%, 43%
                maxVal = (15 + Mathf.Pow(level,0.7f));//140%, 301%
                break;
            case GlobalModTypes.mullets3:
            case GlobalModTypes.ooze3:
            case GlobalModTypes.wood3:
            case GlobalModTypes.ore3:
            case GlobalModTypes.gems3:
            case GlobalModTypes.runestones3:
            case GlobalModTypes.prints3:
            case GlobalModTypes.turds3:
                minVal = (6 + Mathf.Pow(level,0.33f));//40%, 44%
                maxVal = (14 + Mathf.Pow(level,0.71f));//160%, 330%
                break;
            case GlobalModTypes.damageCrit:
            case GlobalModTypes.damageSplash:
            case GlobalModTypes.damageAOE:
            case GlobalModTypes.damageBoss:
            case GlobalModTypes.defendCrit:
            case GlobalModTypes.defendBoss:
            case GlobalModTypes.speedHealing:
            case GlobalModTypes.dropChanceUsable:
            case GlobalModTypes.dropChanceMat:
            case GlobalModTypes.craftingSpeed:
            case GlobalModTypes.fusionSpeed:
            case GlobalModTypes.alchTransmuteSpeed:
            case GlobalModTypes.alchTransmogrifySpeed:
            case GlobalModTypes.apothBrewSpeed:
            case GlobalModTypes.apothDistillSpeed:
                minVal = (7 + Mathf.Pow(level,0.34f));//35%, 48%
                maxVal = (14 + Mathf.Pow(level,0.72f));//140%, 300%
                break;
            case GlobalModTypes.mullets2:
            case GlobalModTypes.ooze2:
            case GlobalModTypes.wood2:
            case GlobalModTypes.ore2:
            case GlobalModTypes.gems2:
            case GlobalModTypes.runestones2:
            case GlobalModTypes.prints2:
            case GlobalModTypes.turds2:
                minVal = (7 + Mathf.Pow(level,0.35f));//35%, 49%
                maxVal = (15 + Mathf.Pow(level,0.73f));//170%, 331%
                break;
            case GlobalModTypes.mullets:
            case GlobalModTypes.ooze:
            case GlobalModTypes.wood:
            case GlobalModTypes.ore:
            case GlobalModTypes.gems:
            case GlobalModTypes.runestones:
            case GlobalModTypes.prints:
            case GlobalModTypes.turds:
            case GlobalModTypes.combatMullets:
            case GlobalModTypes.combatOoze:
                minVal = (8 + Mathf.Pow(level,0.36f));//40%, 54%
                maxVal = (16 + Mathf.Pow(level,0.75f));//180%, 362%
                break;
            case GlobalModTypes.chanceCrit:
            case GlobalModTypes.chanceDodge:
            case GlobalModTypes.chanceCanxRedux:
            case GlobalModTypes.adventureSpeed:
            case GlobalModTypes.rezDecrementSpeed:
            case GlobalModTypes.rezCountChanceIgnore:
            case GlobalModTypes.rezWithBuffChance:
            case GlobalModTypes.rezHalfTimerChance:
                minVal = (9 + Mathf.Pow(level,0.37f));//40%, 52%
                maxVal = (18 + Mathf.Pow(level,0.77f));//190%, 392%
                break;
            case GlobalModTypes.luck:
            case GlobalModTypes.mulletude:
            case GlobalModTypes.chanceCritRedux:
                minVal = (12 + Mathf.Pow(level,0.39f));//40%, 56%
                maxVal = (20 + Mathf.Pow(level,0.79f));//200%, 396%
                break;
            case GlobalModTypes.chanceSplash:
                minVal = (20 + Mathf.Pow(level,0.40f));//40%, 60%
                maxVal = (40 + Mathf.Pow(level,0.80f));//200%, 440%
                break;
            // An unlisted type keeps the initial range of 0 to 1 percent, so it still rolls a tiny
            // value and CalculateCostMod gets a non-zero span.
            default:
                Debug.Log("No range set for " + bonusType.ToString());
                break;
        }

        //cause we now want to prevent doubledouble mini and maxi nonsense
        minVal *= Mathf.Pow(1.03f, slot);
        maxVal *= Mathf.Pow(1.03f, slot);
        
        //if we just want to return the min or max value we're done here
        if (getMin)
        {
            // Bounds are kept in percent above and converted to a fraction only on return.
            return minVal / 100;
        }

        if (getMax)
        {
            return maxVal / 100;
        }
        
        //finally set the damn thing and calculate costmod
        bonusAmount = CustomFunx.WeightedRange(minVal, maxVal, 1.2) / 100;
        // costMod is computed from the percent bounds after the roll, so it must be in place
        // before the cost methods and DetermineDuration run.
        CalculateCostMod(minVal, maxVal);
        return bonusAmount;
    }
    
    public void DetermineDuration()
    {
        //total duration is affected by level, level mod, floored slot, costmod, and then has an element of randomness built in.  Higher levels, better slots, and more expensive blessings are more likely to last longer
        totalDuration = (float)((Math.Pow(level, 0.88f) + 10) * Math.Sqrt(levelMod) * (Math.Sqrt(costMod)) * Math.Pow(.95, slot) * 1350 * CustomFunx.GetRandomNumber(0.85, 1.15));
        // Starts the countdown full; AttemptAutoRenew refills it the same way after shrinking
        // totalDuration.
        durationRemaining = totalDuration;
    }

    /// <summary>
    /// Builds a weighted list of cost kinds that starts with one basicResource entry, adds
    /// slot-specific entries, draws one, and lets the matching method set resCost or itemCost.
    /// Slots above 5 add nothing, so they always pay a basic resource.
    /// </summary>
    public void DetermineBlessingCostType(GameManager GM)
    {
        //The different types of costs that can be chosen.  Additional things must be added per slot!  CANNOT be any of the unlockable mats, cause then there'd be no way to get them! D:
        List<BlessingCostType> weightedCostList = new List<BlessingCostType>
        {
            BlessingCostType.basicResource
        };

        //for tuning the diff slots
        switch (slot)
        {
            // Slot 0 ends with 8 entries: 5 basic resource, 2 material and 1 item, so a basic
            // resource is chosen 5/8 of the time.
            case 0:
                for (int i = 0; i < 4; i++)
                {
                    weightedCostList.Add(BlessingCostType.basicResource);
                }
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.material);
                }
                weightedCostList.Add(BlessingCostType.item);
                break;
            case 1:
                for (int i = 0; i < 3; i++)
                {
                    weightedCostList.Add(BlessingCostType.basicResource);
                }
                for (int i = 0; i < 3; i++)
                {
                    weightedCostList.Add(BlessingCostType.material);
                }
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.item);
                }
                break;
            // Slot 2 is the first to include blacksmith resources, with 1 of 9 entries.
            case 2:
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.basicResource);
                }
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.material);
                }
                for (int i = 0; i < 3; i++)
                {
                    weightedCostList.Add(BlessingCostType.item);
                }
                weightedCostList.Add(BlessingCostType.blacksmithResource);
                break;
            case 3:
                weightedCostList.Add(BlessingCostType.basicResource);
                weightedCostList.Add(BlessingCostType.material);
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.item);
                }
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.blacksmithResource);
                }
                break;
            // From slot 4 the list drops the extra basic resource entries and introduces plants;
            // blacksmith resources lead with 3 of 8.
            case 4:
                weightedCostList.Add(BlessingCostType.item);
                for (int i = 0; i < 3; i++)
                {
                    weightedCostList.Add(BlessingCostType.blacksmithResource);
                }

                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.material);
                }
                weightedCostList.Add(BlessingCostType.plant);
                break;
            // Only slot 5 can cost equipment, with 1 of 8 entries.
            case 5:
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.blacksmithResource);
                }
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.material);
                }
                for (int i = 0; i < 2; i++)
                {
                    weightedCostList.Add(BlessingCostType.plant);
                }
                weightedCostList.Add(BlessingCostType.equipment);
                break;
        }
        
        //now to assign the cost values appropriately based on the weighted random pull earlier
        switch (CustomFunx.GetRandomItemInList(weightedCostList))
        {
            case BlessingCostType.basicResource:
                DetermineResourceCostAmount();
                break;
            case BlessingCostType.blacksmithResource:
                DetermineBlacksmithResourceCostAmount();
                break;
            case BlessingCostType.item:
                DetermineItemCostAmount(GM);
                break;
            case BlessingCostType.equipment:
                DetermineEquipmentAndRarity(GM);
                break;
            case BlessingCostType.material:
                DetermineMaterialCostAmount(GM);
                break;
            case BlessingCostType.plant: //note that these resources broke for plants because they were "none" because in the internal prefab they had no type assigned.  This will make them work going forward.
                DeterminePlantCostAmount(GM);
                break;
        }
    }

    /// <summary>
    /// Picks a resource family by weight, then a tier within it whose pool grows with level, then
    /// scales a shared base amount by a per-tier factor so higher tiers need far fewer units.
    /// </summary>
    public void DetermineResourceCostAmount() //special thing cause we only want SOME acceptable 
    {
        List<ResourceBasicType> weightedResourceList = new List<ResourceBasicType>();
        List<ResourceType> resourcePool = new List<ResourceType>();
        
        //add non-diving resources
        for (int i = 0; i < 3; i++)
        {
            weightedResourceList.Add(ResourceBasicType.mullets);
            weightedResourceList.Add(ResourceBasicType.wood);
            weightedResourceList.Add(ResourceBasicType.ore);
        }
        // The family list has 17 entries: 3 each for mullets, wood and ore, 2 each for ooze, gems
        // and runestones, and 1 each for blueprints and turds.
        for (int i = 0; i < 2; i++)
        {
            weightedResourceList.Add(ResourceBasicType.ooze);
            weightedResourceList.Add(ResourceBasicType.gems);
            weightedResourceList.Add(ResourceBasicType.runestones);
        }
        weightedResourceList.Add(ResourceBasicType.blueprints);
        weightedResourceList.Add(ResourceBasicType.turds);
        // About a third of the time an 18th entry adds the market-credits family.
        if (CustomFunx.GetRandomNumber(0d, 1d) < 0.33) //from time to time add other type
        {
            weightedResourceList.Add(ResourceBasicType.other);
        }
        
        ResourceBasicType chosenResourceType = CustomFunx.GetRandomItemInList(weightedResourceList);//basic type to start with
        // Shared base amount before the tier factor. For example, bonusAmount 0.05, levelMod 0.5,
        // costMod 1 and level 10 give 0.05 × 1.5 × 1 × 1.2^10 (≈ 6.19) × 1000 ≈ 464. The 1.2^level
        // term makes costs grow exponentially with level.
        double resAmount = (bonusAmount * (1 + levelMod) * costMod * Math.Pow(1.2, level) * 1000);
        ResourceType resourceAssign = ResourceType.none;
        
        switch (chosenResourceType)
        {
            // Level thresholds add repeat entries, weighting higher tiers as level rises. At level
            // 25 the pool is mullets ×1, mullets2 ×2, mullets3 ×2 and mullets4 ×3.
            case ResourceBasicType.mullets:
                resourcePool.Add(ResourceType.mullets);
                if (level > 2)
                {
                    resourcePool.Add(ResourceType.mullets2);
                }
                if (level > 5)
                {
                    resourcePool.Add(ResourceType.mullets2);
                    resourcePool.Add(ResourceType.mullets3);
                }
                if (level > 10)
                {
                    resourcePool.Add(ResourceType.mullets3);
                    resourcePool.Add(ResourceType.mullets4);
                }
                if (level > 15)
                {
                    resourcePool.Add(ResourceType.mullets4);
                }
                if (level > 20)
                {
                    resourcePool.Add(ResourceType.mullets4);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    // Multipliers fall by roughly 7.5× per tier; the 464 example becomes about
                    // 23200 mullets at tier 1 or 56 at tier 4.
                    case ResourceType.mullets:
                        resAmount *= 50;
                        break;
                    case ResourceType.mullets2:
                        resAmount *= 6.67;
                        break;
                    case ResourceType.mullets3:
                        resAmount *= 0.9;
                        break;
                    case ResourceType.mullets4:
                        resAmount *= 0.12;
                        break;
                }
                break;
            // Wood, ore, ooze, gems, runestones, blueprints and turds follow the same pattern as
            // mullets but go up to tier 6, each with its own level thresholds and per-tier
            // factors.
            case ResourceBasicType.wood:
                resourcePool.Add(ResourceType.wood);
                if (level > 3)
                {
                    resourcePool.Add(ResourceType.wood2);
                }
                if (level > 7)
                {
                    resourcePool.Add(ResourceType.wood2);
                    resourcePool.Add(ResourceType.wood3);
                }
                if (level > 12)
                {
                    resourcePool.Add(ResourceType.wood3);
                    resourcePool.Add(ResourceType.wood4);
                }
                if (level > 18)
                {
                    resourcePool.Add(ResourceType.wood4);
                    resourcePool.Add(ResourceType.wood5);
                }
                if (level > 25)
                {
                    resourcePool.Add(ResourceType.wood5);
                    resourcePool.Add(ResourceType.wood6);
                }
                if (level > 30)
                {
                    resourcePool.Add(ResourceType.wood6);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    case ResourceType.wood:
                        resAmount *= 25;
                        break;
                    case ResourceType.wood2:
                        resAmount *= 3.33;
                        break;
                    case ResourceType.wood3:
                        resAmount *= 0.44;
                        break;
                    case ResourceType.wood4:
                        resAmount *= 0.06;
                        break;
                    case ResourceType.wood5:
                        resAmount *= 0.01;
                        break;
                    case ResourceType.wood6:
                        resAmount *= 0.0015;
                        break;
                }
                break;
            case ResourceBasicType.ore:
                resourcePool.Add(ResourceType.ore);
                if (level > 4)
                {
                    resourcePool.Add(ResourceType.ore2);
                }
                if (level > 8)
                {
                    resourcePool.Add(ResourceType.ore2);
                    resourcePool.Add(ResourceType.ore3);
                }
                if (level > 13)
                {
                    resourcePool.Add(ResourceType.ore3);
                    resourcePool.Add(ResourceType.ore4);
                }
                if (level > 19)
                {
                    resourcePool.Add(ResourceType.ore4);
                    resourcePool.Add(ResourceType.ore5);
                }
                if (level > 27)
                {
                    resourcePool.Add(ResourceType.ore5);
                    resourcePool.Add(ResourceType.ore6);
                }
                if (level > 32)
                {
                    resourcePool.Add(ResourceType.ore6);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    case ResourceType.ore:
                        resAmount *= 15;
                        break;
                    case ResourceType.ore2:
                        resAmount *= 2;
                        break;
                    case ResourceType.ore3:
                        resAmount *= 0.27;
                        break;
                    case ResourceType.ore4:
                        resAmount *= 0.036;
                        break;
                    case ResourceType.ore5:
                        resAmount *= 0.0048;
                        break;
                    case ResourceType.ore6:
                        resAmount *= 0.00063;
                        break;
                }
                break;
            case ResourceBasicType.ooze:
                resourcePool.Add(ResourceType.ooze);
                if (level > 5)
                {
                    resourcePool.Add(ResourceType.ooze2);
                }
                if (level > 9)
                {
                    resourcePool.Add(ResourceType.ooze2);
                    resourcePool.Add(ResourceType.ooze3);
                }
                if (level > 14)
                {
                    resourcePool.Add(ResourceType.ooze3);
                    resourcePool.Add(ResourceType.ooze4);
                }
                if (level > 20)
                {
                    resourcePool.Add(ResourceType.ooze4);
                    resourcePool.Add(ResourceType.ooze5);
                }
                if (level > 28)
                {
                    resourcePool.Add(ResourceType.ooze5);
                    resourcePool.Add(ResourceType.ooze6);
                }
                if (level > 33)
                {
                    resourcePool.Add(ResourceType.ooze6);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    case ResourceType.ooze:
                        resAmount *= 4;
                        break;
                    case ResourceType.ooze2:
                        resAmount *= 0.5;
                        break;
                    case ResourceType.ooze3:
                        resAmount *= 0.08;
                        break;
                    case ResourceType.ooze4:
                        resAmount *= 0.015;
                        break;
                    case ResourceType.ooze5:
                        resAmount *= 0.003;
                        break;
                    case ResourceType.ooze6:
                        resAmount *= 0.0004;
                        break;
                }
                break;
            case ResourceBasicType.gems:
                resourcePool.Add(ResourceType.gems);
                if (level > 5)
                {
                    resourcePool.Add(ResourceType.gems2);
                }
                if (level > 9)
                {
                    resourcePool.Add(ResourceType.gems2);
                    resourcePool.Add(ResourceType.gems3);
                }
                if (level > 15)
                {
                    resourcePool.Add(ResourceType.gems3);
                    resourcePool.Add(ResourceType.gems4);
                }
                if (level > 21)
                {
                    resourcePool.Add(ResourceType.gems4);
                    resourcePool.Add(ResourceType.gems5);
                }
                if (level > 29)
                {
                    resourcePool.Add(ResourceType.gems5);
                    resourcePool.Add(ResourceType.gems6);
                }
                if (level > 34)
                {
                    resourcePool.Add(ResourceType.gems6);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    case ResourceType.gems:
                        resAmount *= 8;
                        break;
                    case ResourceType.gems2:
                        resAmount *= 1.07;
                        break;
                    case ResourceType.gems3:
                        resAmount *= 0.14;
                        break;
                    case ResourceType.gems4:
                        resAmount *= 0.019;
                        break;
                    case ResourceType.gems5:
                        resAmount *= 0.0025;
                        break;
                    case ResourceType.gems6:
                        resAmount *= 0.000338;
                        break;
                }
                break;
            case ResourceBasicType.runestones:
                resourcePool.Add(ResourceType.runestones);
                if (level > 5)
                {
                    resourcePool.Add(ResourceType.runestones2);
                }
                if (level > 10)
                {
                    resourcePool.Add(ResourceType.runestones2);
                    resourcePool.Add(ResourceType.runestones3);
                }
                if (level > 16)
                {
                    resourcePool.Add(ResourceType.runestones3);
                    resourcePool.Add(ResourceType.runestones4);
                }
                if (level > 22)
                {
                    resourcePool.Add(ResourceType.runestones4);
                    resourcePool.Add(ResourceType.runestones5);
                }
                if (level > 30)
                {
                    resourcePool.Add(ResourceType.runestones5);
                    resourcePool.Add(ResourceType.runestones6);
                }
                if (level > 35)
                {
                    resourcePool.Add(ResourceType.runestones6);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    case ResourceType.runestones:
                        resAmount *= 5;
                        break;
                    case ResourceType.runestones2:
                        resAmount *= 0.667;
                        break;
                    case ResourceType.runestones3:
                        resAmount *= 0.089;
                        break;
                    case ResourceType.runestones4:
                        resAmount *= 0.012;
                        break;
                    case ResourceType.runestones5:
                        resAmount *= 0.0016;
                        break;
                    case ResourceType.runestones6:
                        resAmount *= 0.000211;
                        break;
                }
                break;
            case ResourceBasicType.blueprints:
                resourcePool.Add(ResourceType.prints);
                if (level > 6)
                {
                    resourcePool.Add(ResourceType.prints2);
                }
                if (level > 11)
                {
                    resourcePool.Add(ResourceType.prints2);
                    resourcePool.Add(ResourceType.prints3);
                }
                if (level > 17)
                {
                    resourcePool.Add(ResourceType.prints3);
                    resourcePool.Add(ResourceType.prints4);
                }
                if (level > 23)
                {
                    resourcePool.Add(ResourceType.prints4);
                    resourcePool.Add(ResourceType.prints5);
                }
                if (level > 31)
                {
                    resourcePool.Add(ResourceType.prints5);
                    resourcePool.Add(ResourceType.prints6);
                }
                if (level > 37)
                {
                    resourcePool.Add(ResourceType.prints6);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    case ResourceType.prints:
                        resAmount *= 3;
                        break;
                    case ResourceType.prints2:
                        resAmount *= 0.4;
                        break;
                    case ResourceType.prints3:
                        resAmount *= 0.053;
                        break;
                    case ResourceType.prints4:
                        resAmount *= 0.0071;
                        break;
                    case ResourceType.prints5:
                        resAmount *= 0.00095;
                        break;
                    case ResourceType.prints6:
                        resAmount *= 0.000126;
                        break;
                }
                break;
            case ResourceBasicType.turds:
                resourcePool.Add(ResourceType.turds);
                if (level > 6)
                {
                    resourcePool.Add(ResourceType.turds2);
                }
                if (level > 11)
                {
                    resourcePool.Add(ResourceType.turds2);
                    resourcePool.Add(ResourceType.turds3);
                }
                if (level > 17)
                {
                    resourcePool.Add(ResourceType.turds3);
                    resourcePool.Add(ResourceType.turds4);
                }
                if (level > 23)
                {
                    resourcePool.Add(ResourceType.turds4);
                    resourcePool.Add(ResourceType.turds5);
                }
                if (level > 31)
                {
                    resourcePool.Add(ResourceType.turds5);
                    resourcePool.Add(ResourceType.turds6);
                }
                if (level > 37)
                {
                    resourcePool.Add(ResourceType.turds6);
                }
                
                resourceAssign = CustomFunx.GetRandomItemInList(resourcePool);
                switch (resourceAssign)
                {
                    case ResourceType.turds:
                        resAmount *= 0.5;
                        break;
                    case ResourceType.turds2:
                        resAmount *= 0.072;
                        break;
                    case ResourceType.turds3:
                        resAmount *= 0.011;
                        break;
                    case ResourceType.turds4:
                        resAmount *= 0.0015;
                        break;
                    case ResourceType.turds5:
                        resAmount *= 0.00021;
                        break;
                    case ResourceType.turds6:
                        resAmount *= 0.00003;
                        break;
                }
                break;
            // The market-credits path skips the tier pool and just triples the base amount.
            case ResourceBasicType.other:
                resourceAssign = ResourceType.marketCredits;
                resAmount *= 3;
                break;
        }
        // Every family's pool starts with its tier-1 entry, so resourceAssign is never left at
        // none before this assignment.
        resCost = new Resource(resourceAssign, resAmount);
    }

    /// <summary>
    /// Draws a plant number from 1 up to the highest unlocked (Unity's integer Range excludes its
    /// maximum), so higher-numbered plants cost proportionally fewer units.
    /// </summary>
    public void DeterminePlantCostAmount(GameManager GM)
    {
        int selectedPlant = UnityEngine.Random.Range(1, (GM.player.garden.highestUnlockedPlant + 1)); //get a random plant from 1 up to the highest unlocked

        ResourceType plantType = PlantData.GetPlantData(selectedPlant).type;
        // Uses level linearly instead of 1.2^level. For example, 0.05 × 1.5 × 1 × 10 × 100 ÷ 2 =
        // 37.5 for plant 2.
        double plantBaseCost = bonusAmount * (1 + levelMod) * costMod * level * 100 / selectedPlant;
        // A level of 0 makes the formula 0, so the cost is raised to at least 1 unit.
        if (plantBaseCost < 1)
        {
            plantBaseCost = 1;
        }
        
        resCost = new Resource(plantType, plantBaseCost);
    }
    /// <summary>
    /// Picks a material from a completed map's drop table and scales its quantity by the material's
    /// rarity cost weight, so rarer drops cost more units for the same bonus.
    /// </summary>
    public void DetermineMaterialCostAmount(GameManager GM)
    {
        Map matMap = GetRandomMapToPullCostsFrom(GM);
        double rngSpice = CustomFunx.GetRandomNumber(.9, 1.1);
        int selectedMat = matMap.GetMatDropTable().GetRandomWeightedDrop();//gets the maps applicable material rarity table and pulls a random one from it
        // A drop of 0 is replaced with a fixed material id, so an empty draw still gives a valid
        // cost.
        if (selectedMat == 0)
        {
            selectedMat = 10100;
        }
        
        // The zero-quantity Item exists only to read the material's rarity. The product is rounded
        // up, so any positive result costs at least 1.
        int matQuantity = Convert.ToInt32(Math.Ceiling(CustomFunx.GetRarityCostWeight((new Item(selectedMat, 0)).GetData().rarity) * bonusAmount * (1 + levelMod) * costMod * rngSpice * 100));
        
        itemCost = new Item(selectedMat, matQuantity);
    }
    
    /// <summary>
    /// Builds map data from a completed map's level and type and draws one of its usable drops. A
    /// drop of 0 falls back to a fixed consumable id.
    /// </summary>
    public void DetermineItemCostAmount(GameManager GM)
    {
        Map consumableMap = GetRandomMapToPullCostsFrom(GM);
        MapData consumableMapData = new MapData(consumableMap.mapLevel, consumableMap.mapType);
        int selectedConsumable = consumableMapData.usableDrops.GetRandomDrop();
        if (selectedConsumable == 0)
        {
            selectedConsumable = 1001;
        }
        
        double rngSpice = CustomFunx.GetRandomNumber(.4, .6);
        
        // The random factor between 0.4 and 0.6 makes consumables cheaper than the material
        // formula. For example, 0.05 × 1.5 × 1 × 0.5 × 100 = 3.75 rounds up to 4 items.
        int itemQuantity = Convert.ToInt32(Math.Ceiling(bonusAmount * (1 + levelMod) * costMod * rngSpice * 100));
        itemCost = new Item(selectedConsumable, itemQuantity);
    }

    /// <summary>
    /// Picks a salvage tier weighted toward the middle of 0 to floor(level^0.66), then divides the
    /// amount by 1.25 per tier.
    /// </summary>
    public void DetermineBlacksmithResourceCostAmount()
    {
        // For example, level 10 gives 10^0.66 ≈ 4.57, floored to a cap of 4; level 0 gives a cap
        // of 0, so only tier 0 is possible.
        double tierCap = Math.Floor(Math.Pow(level, 0.66));
        int tierChoice = Convert.ToInt32(CustomFunx.RandomWeightedTowardsMedian(0, tierCap, 0, 0));
        // The clamp keeps the tier at 14 or below before it is mapped to a salvage resource type.
        if (tierChoice > 14) //just to be safe!
        {
            tierChoice = 14;
        }
        ResourceType type = CustomFunx.GetSalvageMatFromTier(tierChoice);
        // For example, tier 2 with 0.05 × 1.5 × 1 × 10 × 100 = 75 gives 75 ÷ 1.5625 = 48.
        double resAmount = bonusAmount * (1 + levelMod) * costMod * level * 100 / Math.Pow(1.25f, tierChoice);
        // Sets a floor of 15 minus the tier, so tier 0 costs at least 15 and tier 14 at least 1;
        // at level 0 the formula gives 0 and the floor applies.
        if (resAmount < (15 - tierChoice))
        {
            resAmount = (15 - tierChoice);
        }
        resCost = new Resource(type, resAmount);
    }

    /// <summary>
    /// The equipment id comes from a random piece tied to two below the highest completed overworld
    /// level. Its rarity is banded on levelMod: below 0.15 crappy, up to 0.35 common, up to 0.55
    /// uncommon, up to 0.73 rare, up to 0.88 uber, and below 1 epic.
    /// </summary>
    public void DetermineEquipmentAndRarity(GameManager GM)
    {
        int playerLevel = GM.player.maps.GetHighestCompletedOverworldLevel();
        int equipId = GM.inventoryMgr.GetRandomEquipment((playerLevel - 2)).id;
        Rarity rarity = Rarity.epic; //just default it to something
        if (levelMod < .15f)
        {
            rarity = Rarity.crappy;
        }
        else if ((levelMod >= .15f && (levelMod < .35f)) || levelMod >= 1)
        {
            rarity = Rarity.common;
        }
        else if (levelMod >= .35f && (levelMod < .55f))
        {
            rarity = Rarity.uncommon;
        }
        else if (levelMod >= .55f && (levelMod < .73f))
        {
            rarity = Rarity.rare;
        }
        else if (levelMod >= .73f && (levelMod < .88f))
        {
            rarity = Rarity.uber;
        }
        itemCost = new Equipment(equipId, rarity);
    }

    /// <summary>
    /// Spends the stored cost divided by the reduction bonus. The item cost is checked before the
    /// resource cost, and the method returns false when neither is set or the player cannot pay.
    /// </summary>
    public bool ChargeForThisBlessing(GameManager GM, double costReduxBonus)
    {
        //we're gonna charge this shit per usage
        if (itemCost != null && itemCost.quantity > 0) //item first because it is the more unique consideration
        {
            // Dividing by the bonus and rounding up means a 10-item cost with bonus 1.5 charges
            // ceil(6.67) = 7.
            Item adjItem = new Item(itemCost.id, Convert.ToInt32(Math.Ceiling( (itemCost.quantity) / costReduxBonus)));//rounds the cost up
            
            // Affordability is checked on the reduced amount, so partial spending does not happen
            // when the player is short.
            if (GM.player.CanAffordItem(adjItem, GM))
            {
                // The item's data type decides which inventory removal call is used.
                switch (adjItem.GetData().type)
                {
                    case ItemType.consumable:
                        GM.inventoryMgr.DestroyConsumable(adjItem.id, adjItem.quantity, Feature.blessings);
                        break;
                    case ItemType.material:
                        GM.inventoryMgr.DestroyMaterial(adjItem.id, adjItem.quantity, Feature.blessings);
                        break;
                }
                
                return true;
            }

            return false;
        }
        if (resCost != null && resCost.amount > 0) //basic resource second because not sure how applicable it is
        {
            // A resource cost of 3 with bonus 4 becomes 0.75, which the next check raises to 1, so
            // a positive cost never drops to nothing.
            Resource adjRes = new Resource(resCost.type, resCost.amount / costReduxBonus);
            if (adjRes.amount < 1)
            {
                adjRes.amount = 1;
            }

            if (GM.player.CanAffordResource(adjRes))
            {
                GM.player.SpendResource(adjRes.type, adjRes.amount);
                return true;
            }
            return false;
        }
        
        return false;
    }

    /// <summary>
    /// Gathers every completed overworld, dungeon and secret map into one list and draws from it
    /// uniformly, so each completed map has an equal chance of supplying the cost.
    /// </summary>
    public Map GetRandomMapToPullCostsFrom(GameManager GM)//for determining what mats to use
    {
        List<Map> applicableMaps = new List<Map>();

        foreach (Map map in GM.player.maps.overworlds)
        {
            if (map.IsComplete())
            {
                applicableMaps.Add(map);
            }
        }
        foreach (Map map in GM.player.maps.dungeons)
        {
            if (map.IsComplete())
            {
                applicableMaps.Add(map);
            }
        }
        foreach (Map map in GM.player.maps.secret)
        {
            if (map.IsComplete())
            {
                applicableMaps.Add(map);
            }
        }

        // The item and material cost methods read fields from the returned map directly, so their
        // results depend on the player having completed at least one map.
        return (CustomFunx.GetRandomItemInList(applicableMaps));
    }
}
