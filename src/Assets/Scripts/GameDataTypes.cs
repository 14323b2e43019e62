/*
 * Generates, runs and resolves one randomized expedition. The constructor rolls a level and a
 * rarity from the feature level and picks or accepts a type. It then sets a base success chance
 * and derives a distance and a list of undertaking costs whose count and tiers grow with rarity
 * and level. While underway, AdvanceProgress spends elapsed seconds against distanceRemaining at
 * the team's hourly speed, and CalcTimeRemaining reports what is left. CompleteExpedition compares
 * the failRoll drawn at construction with CalcSuccessChance, fills the two reward lists by type,
 * grants them through the GameManager, and awards feature XP from distance.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Fields marked [NonSerialized] (terrainType, calculatedDistance and both reward lists) are
/// excluded from serialization by this attribute. Every other public field below is part of the
/// stored state of an expedition.
/// </summary>
[Serializable]
public class Expedition
{
    /// <summary>
    /// Rolled between 1 and maxLevel in the constructor and capped at 99. It scales the undertaking
    /// costs, the distance growth in DetermineActualDistance and the level multiplier in
    /// CalcSuccessChance. Most reward formulas use it through effectiveLevel.
    /// </summary>
    public int level;
    /// <summary>
    /// Set only in DetermineExpeditionType, when the lair type is drawn. It holds the world number
    /// that lair rewards search materials around and that lair texts print with its world name.
    /// </summary>
    public int addId;
    /// <summary>
    /// Chosen by the constructor, either from its argument or through DetermineExpeditionType.
    /// CompleteExpedition can replace it while a mystery resolves. Every description, success band
    /// and reward branch switches on this value.
    /// </summary>
    public ExpedType expedType;
    /// <summary>
    /// Excluded from serialization, and nothing in this class reads or writes it.
    /// </summary>
    [NonSerialized]
    public int terrainType;                  //client side only variable

    /// <summary>
    /// Unity's integer Random.Range excludes its maximum, so the constructor stores 0, 1, 2 or 3.
    /// GetTypeLongDesc sends any index it has no text for to the last branch of that type.
    /// </summary>
    public int longDesc;                     //random number to decide which long description text to show

    /// <summary>
    /// Rolled in the constructor from one random number against stacked thresholds. Its integer
    /// value drives DetermineRarityCostMult, the reward count at completion and the rarity factor
    /// in DetermineBaseSuccess. Sewer expeditions overwrite it with crappy after the success band
    /// has already used the rolled rarity.
    /// </summary>
    public Rarity expedRarity;

    /// <summary>
    /// Resources paid to start the expedition. The first line comes from the mullet-family roll in
    /// the constructor and the rest come from AddCost, which merges repeated types and adds new
    /// types only while fewer than 12 lines exist.
    /// </summary>
    public List<Resource> costToUndertake = new List<Resource>();

    /// <summary>
    /// Measured in the same units as team speed per hour, because AdvanceProgress turns seconds
    /// into hours before multiplying by speed. It is set randomly in the constructor and rescaled
    /// in place by DetermineActualDistance when set is true. Completion XP is 12 per unit of it.
    /// </summary>
    public double distance;
    /// <summary>
    /// Countdown consumed by AdvanceProgress. Once it reaches 0, further calls only add to
    /// timeComplete and report no travel time used.
    /// </summary>
    public double distanceRemaining;

    /// <summary>
    /// Last value projected by DetermineActualDistance, stored whether or not set is true. It is
    /// not serialized.
    /// </summary>
    [NonSerialized]
    public double calculatedDistance;

    /// <summary>
    /// Chance band before luck, team upgrades and level are applied in CalcSuccessChance.
    /// DetermineBaseSuccess sets it, and CompleteExpedition may replace it with 0.5 for a kept
    /// mystery or 0.8 when it is 0.
    /// </summary>
    public float baseSuccessChance;
    /// <summary>
    /// Seconds of preparation copied from the team by SetPrepTime. CalcTimeRemaining adds it while
    /// it is positive, and nothing in this class counts it down.
    /// </summary>
    public float prepTimeLeft;
    /// <summary>
    /// Seconds spent travelling, added by AdvanceProgress. On the finishing step it grows only by
    /// the part of the duration that was needed to cover the remaining distance.
    /// </summary>
    public float timeUnderway;
    /// <summary>
    /// Seconds handed to AdvanceProgress after distanceRemaining had already reached 0.
    /// </summary>
    public float timeComplete;
    /// <summary>
    /// Drawn once at construction in 0..1 through GetRandomNumberNonScum and stored with the
    /// object. At completion the expedition fails when this value is greater than
    /// CalcSuccessChance, so the outcome depends on this stored number and the chance at completion
    /// time.
    /// </summary>
    public double failRoll;

    /// <summary>
    /// Queued by AddExpeditionResourceReward during CompleteExpedition and granted to the player in
    /// one pass after the reward switch. The well branch also reads it back to build its message.
    /// </summary>
    [NonSerialized]
    public List<Resource> expeditionResourceRewards = new List<Resource>();
    /// <summary>
    /// Queued by AddExpeditionIteamReward and passed to the inventory manager after the reward
    /// switch, in list order.
    /// </summary>
    [NonSerialized]
    public List<Item> expeditionItemRewards = new List<Item>();

    /// <summary>
    /// Builds a new expedition from a requested type and the expedition feature level, in a fixed
    /// order. Rarity is rolled before the type so DetermineBaseSuccess can apply the rarity factor.
    /// The type switch then overrides the cost parameters, level bonuses stack on top, and only
    /// then are distance and costs generated. Passing ExpedType.random lets DetermineExpeditionType
    /// draw the type from the unlocked content.
    /// </summary>
    public Expedition(ExpedType type, int featureLevel, GameManager GM)
    {
        longDesc = UnityEngine.Random.Range(0, 4);
        failRoll = CustomFunx.GetRandomNumberNonScum(GM, 0, 1);

        // Maximum level grows more slowly than feature level. Example: featureLevel 10 gives
        // 10^0.69 ≈ 4.90, doubled ≈ 9.80, which Convert.ToInt32 rounds to 10, plus 1 = 11.
        // Example: featureLevel 1 gives 1 × 2 + 1 = 3.
        int maxLevel = Convert.ToInt32(System.Math.Pow(featureLevel, 0.69) * 2) + 1;
        // The level is drawn between 1 and maxLevel with weighting toward the middle, then capped
        // at 99 on the next line.
        level = Convert.ToInt32(CustomFunx.RandomWeightedTowardsMedian(1, maxLevel, 0, 0));
        if (level > 99) level = 99;

        int minCosts = 1;       //when you are setting origianl resource amounts, this is a region for how many different cost types you can pick... 
        int maxCosts = 1;       //each expedition has a cost number - all costs are calibrated to that cost number, but randomness is added
        int topResTier = 2; //top resource tier you get
        // topResType starts at 2 and below is only raised or set to 4 or 5.
        // GetPossibleResourceTypes therefore always receives at least 2 and returns a list with
        // ooze and wood, so the random draw in the cost loop has entries to pick from.
        int topResType = 2; //top resource type lets you pick basic, then gems, then runestones, then blueprints
        // Global expedition rarity modifier. A larger value widens every rarity band below, and if
        // it is large enough a threshold goes negative, so every roll passes it.
        float rarityMult = (float)GM.GetGlobalModValue(GlobalModTypes.expedRarity, true, ModType.mult);
        // Each threshold is 1 minus that tier's band width, and a roll above it reaches at least
        // that tier. With rarityMult 1 the thresholds are awesome 0.99975, mythic 0.999, divine
        // 0.995, legendary 0.98, epic 0.94, uber 0.89, rare 0.75 and uncommon 0.35. That makes
        // common 35% of rolls, uncommon 40% and rare 14%.
        float awesomeChance = (1 - 0.00025f * rarityMult);
        float mythicChance = (1 - 0.001f * rarityMult);
        float divineChance = (1 - 0.005f * rarityMult);
        float legChance = (1 - 0.02f * rarityMult);
        float epicChance = (1 - 0.06f * rarityMult);
        float uberChance = (1 - 0.11f * rarityMult);
        float rareChance = (1 - 0.25f * rarityMult);
        float uncommonChance = (1 - 0.65f * rarityMult);

        //prevents unlocked expeds from spawning that have no resources to farm
        if (featureLevel < 20) awesomeChance = 100;
        // A threshold of 100 can never be exceeded by a roll in 0..1, so that tier is switched off
        // and its share falls through to the highest tier still allowed. Example: featureLevel 5
        // leaves only rare (0.75) and uncommon (0.35) active, so a roll of 0.9 becomes rare.
        if (featureLevel < 16) mythicChance = 100;
        if (featureLevel < 14) divineChance = 100;
        if (featureLevel < 12) legChance = 100;
        if (featureLevel < 10) epicChance = 100;
        if (featureLevel < 7) uberChance = 100;
        if (featureLevel < 4) rareChance = 100;

        // One roll is tested from the rarest tier downward and the first threshold it exceeds
        // wins. The else-if chain must therefore stay ordered from highest to lowest.
        double rolled = CustomFunx.GetRandomNumber(0, 1);

        // Each tier widens the window for how many extra cost lines are added and raises the
        // highest resource tier those lines may use.
        if (rolled > awesomeChance)
        {
            expedRarity = Rarity.awesome;
            minCosts += 3;
            maxCosts += 5;
            topResTier = 7;
        }
        else if (rolled > mythicChance)
        {
            expedRarity = Rarity.mythic;
            minCosts += 3;
            maxCosts += 4;
            topResTier = 7;
        }
        else if (rolled > divineChance)
        {
            expedRarity = Rarity.divine;
            minCosts += 2;
            maxCosts += 4;
            topResTier = 6;
        }
        else if (rolled > legChance)
        {
            expedRarity = Rarity.legendary;
            minCosts += 2;
            maxCosts += 3;
            topResTier = 6;
        }
        else if (rolled > epicChance)
        {
            expedRarity = Rarity.epic;
            minCosts++;
            maxCosts += 3;
            topResTier = 5;
        }
        else if (rolled > uberChance)
        {
            expedRarity = Rarity.uber;
            minCosts++;
            maxCosts += 2;
            topResTier = 4;
        }
        else if (rolled > rareChance)
        {
            expedRarity = Rarity.rare;
            maxCosts += 2;
            topResTier = 3;
        }
        else if (rolled > uncommonChance)
        {
            expedRarity = Rarity.uncommon;
            maxCosts++;
            topResTier = 2;
        }
        else //common level, determined on the array
        {
            // Common keeps minCosts 1, maxCosts 1 and topResTier 2.
            expedRarity = Rarity.common;
        }

        // The enum values are compared as ints. A random request hands the choice to
        // DetermineExpeditionType, which also sets addId when it draws a lair.
        if ((int)type == (int)ExpedType.random)
            DetermineExpeditionType(GM);
        else
            expedType = type;

        // Must run after both rarity and type are known: the band depends on the type and is then
        // scaled by the rarity.
        DetermineBaseSuccess(GM);

        //special case for resource expends which are cheaper
        switch (expedType)
        {
            // Sewer replaces the rarity with crappy and sets maxCosts to 3, discarding what the
            // rolled rarity added. The success band has already been scaled by the rolled rarity
            // at this point, while DetermineRarityCostMult below uses crappy.
            case ExpedType.sewer:
                expedRarity = Rarity.crappy;
                topResTier = 2;
                topResType = 4;
                maxCosts = 3;
                break;
            // Unlock-type expeditions get a fixed tier ceiling of 4 and a type ceiling of 5,
            // whatever the rarity. They also add 2 to the minimum and 4 to the maximum cost count
            // on top of the rarity's additions.
            case ExpedType.artifact:
            case ExpedType.craftRecipe:
            case ExpedType.research:
            case ExpedType.tomb:
            case ExpedType.trollTower:
                topResTier = 4;
                topResType = 5;
                minCosts += 2;
                maxCosts += 4;
                break;
        }

        // Each of the four steps from level 10 to 40 raises both ceilings and the maximum cost
        // count by one. A level 40 expedition therefore adds 4 to each of them.
        if (level >= 10)
        {
            topResType += 1;
            topResTier += 1;
            maxCosts += 1;
        }
        if (level >= 20)
        {
            topResType += 1;
            topResTier += 1;
            maxCosts += 1;
        }
        if (level >= 30)
        {
            topResType += 1;
            topResTier += 1;
            maxCosts += 1;
        }
        if (level >= 40)
        {
            topResType += 1;
            topResTier += 1;
            maxCosts += 1;
        }

        // One rarity factor with ±10% jitter is shared by distance, the first cost and every
        // AddCost call, so these stay in proportion to each other.
        double randomRarityMult = DetermineRarityCostMult() * CustomFunx.GetRandomNumber(0.9, 1.1);

        //figures out how much total cost the expedition should have on undertake, based on level and rarity chosen
        double highCost = 9 + level * randomRarityMult;
        double lowCost = highCost / 2.5;
        double avgCost = (highCost + lowCost) / 2;
        distance = CustomFunx.GetRandomNumber(lowCost, highCost);
        distanceRemaining = distance;

        double distanceMultiplier = distance / avgCost;
        double rollForStartResourceType = CustomFunx.GetRandomNumber(0, (level) * randomRarityMult);                    //what kind of resource does the expedition cost start at?

        ResourceType solveForThis;
        double amountCost;
        double exponent;

        // A higher level times rarity pushes the starting cost into scarcer mullet tiers that have
        // smaller base amounts and flatter growth exponents. Example: level 10 with factor 1 rolls
        // in 0..10, so it lands on mullets below 5 and on mullets2 from 5 upward. Only rolls of 18
        // or more reach mullets4.
        if (rollForStartResourceType < 5)
        {
            solveForThis = ResourceType.mullets;
            amountCost = CustomFunx.GetRandomNumber(900, 1000);
            exponent = 1.24;
        }
        else if (rollForStartResourceType < 11)
        {
            solveForThis = ResourceType.mullets2;
            amountCost = CustomFunx.GetRandomNumber(150, 200);
            exponent = 1.2;
        }
        else if (rollForStartResourceType < 18)
        {
            solveForThis = ResourceType.mullets3;
            amountCost = CustomFunx.GetRandomNumber(30, 50);
            exponent = 1.16;
        }
        else
        {
            solveForThis = ResourceType.mullets4;
            amountCost = CustomFunx.GetRandomNumber(8, 12);
            exponent = 1.12;
        }

        // Example: a base of 950 mullets at level 10 gives 1.24^√10 ≈ 1.24^3.16 ≈ 1.97, so about
        // 1,875. That is multiplied by distanceMultiplier and the rarity factor, then divided by
        // the manager's cost multiplier. This first line skips the 0.8–1.2 jitter and the minimum
        // of 1 that AddCost applies.
        amountCost = (amountCost * System.Math.Pow(exponent, System.Math.Sqrt(level)) * distanceMultiplier * randomRarityMult) / GM.expeditionMgr.expedCostMult;
        Resource newRes = new Resource(solveForThis, amountCost);
        // After this first line, the number of extra lines comes from Unity's integer
        // Range(minCosts, maxCosts), which excludes maxCosts. Uncommon (1, 2) always adds exactly
        // one more line, and rare (1, 3) adds one or two.
        costToUndertake.Add(newRes);

        //now figure out how many more costs there should be based on max cost
        //puts any resource type from any of the three tiers into a hat for rolling
        List<ResourceBasicType> potentialTypes = GetPossibleResourceTypes(topResType);

        //puts any resource value from any of the three tiers into a hat for rolling
        List<int> potentialValues = GetPossibleResourceTiers(topResTier);

        //roll for the number of resources this expedition should ultimately cost, starting at 1 already
        int numbOfResCost = UnityEngine.Random.Range(minCosts, maxCosts);

        //with how many resource tiers, roll to see what tier the resource cost is, then multi the number inverof the resource cost's value
        for (int a = 0; a < numbOfResCost; a++)
        {
            //add the costs one at a time
            ResourceBasicType randomType = CustomFunx.GetRandomItemInList(potentialTypes);
            // Each pass draws a family and a tier independently, so the same resource can come up
            // twice, in which case AddCost merges it into the existing line. The pools repeat
            // entries to weight these draws.
            int randomValue = CustomFunx.GetRandomItemInList(potentialValues);
            // Turns the basic family and the tier number into a concrete ResourceType.
            solveForThis = CustomFunx.GetResourceTypeTier(randomType, randomValue);
            // The base amount falls by a factor of 8 for each resource tier and is divided by the
            // family's tier plus 1. Example: with distanceMultiplier 1, tier 0 of family tier 0
            // gives 50, and tier 1 of family tier 1 gives 50 / 8 / 2 = 3.125.
            amountCost = distanceMultiplier * 50 / System.Math.Pow(8, randomValue) / (CustomFunx.GetBasicResourceTypeTier(randomType) + 1);
            // Scarcer tiers and families grow more slowly with level. Tier 0 of family tier 0 uses
            // 1.4, and tier 2 of family tier 1 uses 1.4 − 0.06 − 0.03 = 1.31.
            exponent = 1.4 - (randomValue * 0.03) - (CustomFunx.GetBasicResourceTypeTier(randomType) * 0.03);
            // Level growth, rarity and the manager's cost multiplier are applied inside AddCost.
            AddCost(solveForThis, amountCost, exponent, randomRarityMult, GM.expeditionMgr.expedCostMult);
        }
    }

    /// <summary>
    /// Leaves every field at its default or initializer value. No random rolls are made, no costs
    /// are added and distance stays 0.
    /// </summary>
    public Expedition() { }

    //adds a cost line to the resource
    public void AddCost(ResourceType resType, double amount, double exponent, double rarityCostMult, double costMod)
    {
        // Example: amount 50, jitter 1.0, exponent 1.4 and level 9 give 1.4^3 = 2.744, so 137.2 at
        // rarity factor 1 and cost modifier 1. Values below 1 are raised to 1, so every cost line
        // asks for at least one unit.
        amount = ((amount * CustomFunx.GetRandomNumber(0.8, 1.2)) * System.Math.Pow(exponent, System.Math.Sqrt(level)) * rarityCostMult)
            / costMod; //exponential growth of cost, bigger cost w/ rarity
        if (amount < 1) amount = 1;

        // A type already present gets the amount added to its line. A new type gets a line only
        // while fewer than 12 lines exist; otherwise it is not added at all.
        bool foundOne = false;
        foreach (Resource expCost in costToUndertake)
        {
            if (expCost.type == resType)
            {
                expCost.amount += amount;
                foundOne = true;                        //if the cost type is already here, just add to it
            }
        }

        if (!foundOne && costToUndertake.Count < 12)
        {
            Resource r = new Resource(resType, amount);
            costToUndertake.Add(r);                 //otherwise create a new resource in the array and fill it out
        }
    }

    /// <summary>
    /// Equipment is appended as its own entry every time. Any other item adds its quantity to the
    /// first reward with the same id, or is appended when none matches. An appended item object is
    /// the stored entry itself, so later merges change its quantity.
    /// </summary>
    public void AddExpeditionIteamReward(Item itemToAdd)
    {
        if (itemToAdd.GetData().type == ItemType.equipment)
        {
            expeditionItemRewards.Add(itemToAdd);                  //only has 1 equipment, not worried about gaining those kinds of items
        }
        else
        {
            bool foundIt = false;
            for (int x = 0; x < expeditionItemRewards.Count; x++)
            {
                if (expeditionItemRewards[x].id == itemToAdd.id)                  //if the quest reward is already here
                {
                    expeditionItemRewards[x].quantity += itemToAdd.quantity;                  //add it
                    foundIt = true;
                    break;
                }
            }

            if (!foundIt)
                expeditionItemRewards.Add(itemToAdd);                 //otherwise create a new item in the reward array / quest array as needed
        }
    }

    /// <summary>
    /// Creates the list when it is null, raises the incoming amount to at least 1, then merges by
    /// type into the first matching entry or appends the object itself. The clamp changes the
    /// caller's Resource, so text built from that object afterward shows the clamped value.
    /// </summary>
    public void AddExpeditionResourceReward(Resource resource)
    {
        if (expeditionResourceRewards == null)
        {
            expeditionResourceRewards = new List<Resource>();
        }
        // Amounts in (0, 1), and zero or negative ones, all become exactly 1 before merging.
        if (resource.amount < 1)
        {
            resource.amount = 1;
        }
        bool foundIt = false;
        for (int x = 0; x < expeditionResourceRewards.Count; x++)
        {
            if (expeditionResourceRewards[x].type == resource.type)                  //if the quest reward is already here
            {
                expeditionResourceRewards[x].amount += resource.amount;                  //add it
                foundIt = true;
                break;
            }
        }

        if (!foundIt)
            expeditionResourceRewards.Add(resource);                 //otherwise create a new resource in the reward array / quest array as needed
    }

    /// <summary>
    /// Moves the trip forward by duration seconds at speed distance units per hour and returns how
    /// many of those seconds were used for travel, so the caller can spend the rest elsewhere.
    /// Example: speed 10 and duration 3600 cover 10 units. With 4 units remaining, the extra 6 took
    /// 6 × 3600 / 10 = 2160 s, so 1440 s is returned and added to timeUnderway.
    /// </summary>
    public float AdvanceProgress(float duration, double speed, ExpeditionTeam team)
    {
        // The trip has already arrived, so the time counts as completion time and none of it is
        // used for travel.
        if (distanceRemaining <= 0) //rare instance where they land on it exactly pretty much
        {
            timeComplete += duration;
            return 0;
        }

        // Dividing by 3600 turns seconds into hours, because speed is per hour.
        double distanceCovered = ((duration / 3600f) * speed);

        // The strict comparison sends a step that covers exactly the remaining distance to the
        // finishing branch, which zeroes distanceRemaining and returns the whole duration.
        if (distanceCovered < distanceRemaining)
        {
            distanceRemaining -= distanceCovered;
            team.distanceTraveled += distanceCovered;
            timeUnderway += duration;
            return duration;
        }
        else
        {
            // The team is credited only with the distance left, so the overshoot is not counted as
            // travel.
            team.distanceTraveled += distanceRemaining;
            // Converts the overshoot distance back into seconds at the same speed, so that time
            // can be handed back to the caller.
            float extraTime = ((float)distanceCovered - (float)distanceRemaining) * 3600f / (float)speed;
            distanceRemaining = 0;
            float timeGiveBack = duration - extraTime;
            timeUnderway += timeGiveBack;
            return timeGiveBack;
        }

    }

    /// <summary>
    /// Weighs each cost line by 10 per resource tier and by 2 per family tier, then sums the
    /// results. Example: 100 of a tier-1 resource in family tier 2 counts 100 × 10 × 4 = 4,000. An
    /// empty cost list gives 0.
    /// </summary>
    public double CalcCostIndex()
    {
        double costIndex = 0;
        foreach (Resource res in costToUndertake)
        {
            int value = CustomFunx.GetResourceTier(res.type);
            int type = CustomFunx.GetBasicResourceTypeTier(CustomFunx.GetResourceBasicType(res.type));

            double amount = res.amount * System.Math.Pow(10, value);
            amount *= System.Math.Pow(2, type);
            costIndex += amount;
        }
        return costIndex;
    }

    //tweaks the amount based on rarity and applies the regular performance gains
    public double CalcResourceRewards(ResourceType type, float effectiveLevel)
    {
        // Multiplies a random base between 100 and 301 by the rarity factor, by 1.08 per effective
        // level and by a per-type weight from the chain below: mullets 3.5 down to mullets5 0.2,
        // and 1 for any type not listed. Example: wood at effectiveLevel 10, rarity factor 1 and
        // base 200 gives 200 × 2.159 × 2.5 ≈ 1,079.
        double typeMult = 1;

        //quick tweaks to make the balance of the math better around basic resources of some types
        if (type == ResourceType.mullets)
            typeMult = 3.5;
        else if (type == ResourceType.wood)
            typeMult = 2.5;
        else if (type == ResourceType.ore)
            typeMult = 1.75;
        else if (type == ResourceType.ooze)
            typeMult = 1.5;
        else if (type == ResourceType.runestones)
            typeMult = 1.1;
        else if (type == ResourceType.prints)
            typeMult = 0.8;
        else if (type == ResourceType.mullets5)
            typeMult = 0.2;

        return (CustomFunx.GetRandomNumber(100, 301) * DetermineRarityCostMult() * System.Math.Pow(1.08, effectiveLevel) * typeMult);
    }

    //makes their success chance or failure chance exponentially better/worse based on combined luck
    //leveling also increases, but this puts a cap on how much leveling an expedition can help up
    public double CalcSuccessChance(GameManager GM, ExpeditionTeam team)
    {
        // Square root of the expedition party's combined luck, divided by 4000. Example: combined
        // luck 1,000,000 gives 1,000 / 4,000 = 0.25, which is a 25% boost inside the power terms
        // below.
        double luckBonus = System.Math.Sqrt(GM.heroMgr.GetParty(Activities.expedition).GetCombinedStat(Stats.luck));

        luckBonus /= 4000;
        double success;
        // Each level, including the team's level upgrades, adds 2%. Example: level 10 with no
        // bonus gives 1.2.
        double levelMult = (1.0 + (level + team.GetLevelUpgBonus(GM)) * 0.02);
        // There are two regimes. A base below 0.25 is multiplied directly by the boost product
        // raised to 0.9 and capped at 0.99. A higher base instead has its failure share divided by
        // the product raised to 0.8, and failure is floored at 0.01, so success tops out at 0.99.
        if (baseSuccessChance < 0.25)
        {
            success = baseSuccessChance * System.Math.Pow(GM.expeditionMgr.expedSuccessMult * (1 + luckBonus) * team.GetSuccessChanceUpgradeBonus(GM) * levelMult, 0.9);
            if (success > 0.99) success = 0.99;
            return success;
        }
        else
        {
            // Example: base 0.8 and product 2 give failure 0.2 / 2^0.8 (≈ 1.741) ≈ 0.115, so
            // success ≈ 0.885. A product below 1 makes the failure share larger instead of
            // smaller.
            success = 1 - baseSuccessChance;
            success /= (float)System.Math.Pow(GM.expeditionMgr.expedSuccessMult * (1 + luckBonus) * team.GetSuccessChanceUpgradeBonus(GM) * levelMult, 0.8);
            if (success < 0.01) success = 0.01;
            return 1 - success;
        }
    }

    /// <summary>
    /// Returns the seconds until arrival. It refreshes team.currentSpeed first, so the result
    /// reflects the team's current upgrades. Passing underway false projects a trip that has not
    /// started yet.
    /// </summary>
    public float CalcTimeRemaining(GameManager GM, ExpeditionTeam team, bool underway = true)
    {
        team.UpdateSpeed(GM);

        float timeRemaining;
        if (underway)
        {

            timeRemaining = (float)((distanceRemaining / team.currentSpeed) * 3600);    //includes prep time if time hasn't been spent yet
            // Prep time is added while it is still positive, because it is spent before travel
            // begins.
            if (prepTimeLeft > 0)
            {
                timeRemaining += prepTimeLeft;
            }
        }
        else
        {
            // Before launch, the distance is projected with set false. This stores
            // calculatedDistance but leaves distance and distanceRemaining untouched. The team's
            // current prep time is added instead of prepTimeLeft. Example: a projection of 20 at
            // speed 5 is 4 hours, which is 14,400 s plus prep.
            timeRemaining = (float)((DetermineActualDistance(team, false, GM) / team.currentSpeed) * 3600);
            timeRemaining += team.GetPrepTime(GM);
        }
        return timeRemaining;
    }

    /// <summary>
    /// Resolves the expedition: it decides success, builds the result text, fills and grants
    /// rewards, awards XP, and returns an id for whatever was unlocked. The return value stays 1
    /// when nothing specific was unlocked. Otherwise it is the artifact, recipe, research, book,
    /// troll or component id, a negative value from the mystery branch, or 0 from the research or
    /// computing paths.
    /// </summary>
    public int CompleteExpedition(GameManager GM, ExpeditionTeam team)
    {
        int unlockedId = 1;

        // Granted before success is decided, so failed expeditions receive it too.
        GM.player.GainResource(ResourceType.particles, 1, GM); //get your participation trophy

        // Resolves a mystery into another type. At level 8 or higher, a 25% roll keeps it a
        // mystery with base chance 0.5, as long as either of the two mystery unlocks is still
        // locked. Otherwise the type and its band are rerolled; the reroll pool contains mystery
        // entries, so this loop can run several times.
        while (expedType == ExpedType.mystery)
        {
            if (level >= 8)
            {
                if (CustomFunx.GetRandomNumber(0, 1) < 0.25)
                {
                    if (GM.player.IsUnlocked(Unlocks.AtPage12) == false
                        || GM.player.IsUnlocked(Unlocks.berzerker) == false)
                    {
                        baseSuccessChance = 0.5f;
                        break;
                    }
                }
            }
            DetermineExpeditionType(GM);                      //don't assign rewards until success is determined though, so rewards and success chance can be calced
            DetermineBaseSuccess(GM);
        }
        // A zero base can come, for example, from the mystery band, whose Range starts at 0.0.
        if (baseSuccessChance == 0)
        {
            baseSuccessChance = 0.8f;      //if no success chance was made for any reason, gots to throw them a bone
        }


        // This holds the success chance, not a random roll. The failRoll drawn at construction is
        // compared against it. Example: with chance 0.885, a failRoll of 0.9 fails and a failRoll
        // of 0.5 succeeds.
        double rolled = CalcSuccessChance(GM, team);

        //provides details of reward and success that get popped up in the expedition completed window
        string returnString = "";
        float effectiveLevel;
        double mult = 1;

        // Failure grants no rewards, counts a failed expedition for the team and cuts XP to a
        // quarter through mult.
        if (failRoll > rolled)              //failure
        {
            returnString = RandGen.GetExpeditionFailMessage(expedType);
            team.failedExpeds++;
            GM.cheevMgr.CheckCheevProgress(7100, 0);
            GM.player.expeditions.CompleteExped(expedType, false);
            // XP multiplier: 0.25 on failure, 1 on success, and multiplied by 4 for a joyride
            // further down.
            mult = 0.25;
            GM.expeditionMgr.expedParty.GainRelicCharge(RelicChargeMode.expedFailure, 1, GM);
        }
        else                            //success rewards
        {
            GM.player.expeditions.CompleteExped(expedType, true);
            GM.expeditionMgr.expedParty.GainRelicCharge(RelicChargeMode.expedSuccess, 1, GM);
            team.completedExpeds++;
            GM.cheevMgr.CheckCheevProgress(7020, 0);


            int howMuch = 1;        //how many of the rewards they'll get?
            // Unity's integer Range excludes its maximum. Common gives 1–2 rewards, uncommon 1–3,
            // rare 2–4, uber 2–5, epic 3–6, legendary 4–7, mythic 5–8, divine 5–9 and awesome 6–9.
            // Crappy is not listed and keeps 1, and the sewer and ruins branches rework the count
            // themselves.
            switch (expedRarity)
            {
                case Rarity.common:
                    howMuch = UnityEngine.Random.Range(1, 3);
                    break;
                case Rarity.uncommon:
                    howMuch = UnityEngine.Random.Range(1, 4);
                    break;
                case Rarity.rare:
                    howMuch = UnityEngine.Random.Range(2, 5);
                    break;
                case Rarity.uber:
                    howMuch = UnityEngine.Random.Range(2, 6);
                    break;
                case Rarity.epic:
                    howMuch = UnityEngine.Random.Range(3, 7);
                    break;
                case Rarity.legendary:
                    howMuch = UnityEngine.Random.Range(4, 8);
                    break;
                case Rarity.mythic:
                    howMuch = UnityEngine.Random.Range(5, 9);
                    break;
                case Rarity.divine:
                    howMuch = UnityEngine.Random.Range(5, 10);
                    break;
                case Rarity.awesome:
                    howMuch = UnityEngine.Random.Range(6, 10);
                    break;
            }
            // Effective level adds the team's level upgrade bonus and sizes most rewards below.
            effectiveLevel = (level + team.GetLevelUpgBonus(GM));
            switch (expedType)
            {
                case ExpedType.airshipParts:                  //rewards rare resource types for merchant recipes
                    // Each draw picks one part type from cumulative bands, with wider amount
                    // ranges for the commoner parts. Repeats of the same part type merge into one
                    // reward line.
                    for (int x = 1; x <= howMuch; x++)
                    {

                        double rollForPartType = CustomFunx.GetRandomNumber(0, 1);
                        if (rollForPartType < 0.25)//25%
                        {
                            AddExpeditionResourceReward(new Resource(ResourceType.airship1, CustomFunx.GetRandomNumber(6, effectiveLevel * 6)));
                        }
                        else if (rollForPartType < 0.46)//21
                        {
                            AddExpeditionResourceReward(new Resource(ResourceType.airship2, CustomFunx.GetRandomNumber(5, effectiveLevel * 5)));
                        }
                        else if (rollForPartType < 0.63)//17
                        {
                            AddExpeditionResourceReward(new Resource(ResourceType.airship3, CustomFunx.GetRandomNumber(4, effectiveLevel * 4)));
                        }
                        else if (rollForPartType < 0.79)//16
                        {
                            AddExpeditionResourceReward(new Resource(ResourceType.airship4, CustomFunx.GetRandomNumber(3, effectiveLevel * 3)));
                        }
                        else if (rollForPartType < 0.92)//13
                        {
                            AddExpeditionResourceReward(new Resource(ResourceType.airship6, CustomFunx.GetRandomNumber(2, effectiveLevel * 2)));
                        }
                        else//8%
                        {
                            AddExpeditionResourceReward(new Resource(ResourceType.airship5, CustomFunx.GetRandomNumber(1, effectiveLevel)));
                        }
                    }
                    returnString = "Well, hey, you salvaged some parts from that wreckage that can be used.  Pretty sweet job by those expedition type people... just saying maybe give them a raise.";
                    break;
                case ExpedType.artifact:
                    // Artifacts are capped by maxArtifactsUnlocked, and the counter rises only
                    // when the artifactory actually returns one.
                    if (GM.player.expeditions.artifactsUnlocked < GM.player.expeditions.maxArtifactsUnlocked)
                    {
                        Artifact repRewardArtifact = GM.player.artifactory.UnlockNextArtifact(0);
                        if (repRewardArtifact != null)
                        {
                            GM.player.expeditions.artifactsUnlocked++;

                            returnString = "You found a new artifact!  The mystical and mighty " + repRewardArtifact.GetData().name + " has been added to your artifact shelf!";
                            // Returned to the caller as the id of the unlocked artifact.
                            unlockedId = repRewardArtifact.id;
                        }
                        else //don't return an id if no artifact is found
                        {
                            returnString = "You found where the artifact was, but it looks like a previous expedition got it already.  Whoops!";
                            break;
                        }
                    }
                    else
                        returnString = "You found where the artifact was, but it looks like a previous expedition got it already.  Whoops!";
                    break;
                case ExpedType.barn:                  //rewards plants for the garden
                    returnString += "You broke in to that barn and stole: ";
                    int highestUnlocked = GM.player.garden.highestUnlockedPlant;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        // Integer Range excludes highestUnlocked, so plant levels run from 1 to
                        // highestUnlocked − 1.
                        int randomPlantLevel = UnityEngine.Random.Range(1, highestUnlocked);
                        // The amount is weighted between 9 and 10 × effectiveLevel × rarity
                        // factor.
                        double randomMax = CustomFunx.WeightedRange(9.0, 10f * effectiveLevel * DetermineRarityCostMult(), 1.23);

                        Resource temp = new Resource(PlantData.GetPlantData(randomPlantLevel).type, randomMax);
                        AddExpeditionResourceReward(temp);
                        // Reads temp.amount after AddExpeditionResourceReward, so the text shows
                        // the value after the minimum-of-1 clamp.
                        returnString += temp.amount.ToString("n0") + " " + temp.DisplayName();

                        // Entries are joined with " and ", and the last one is closed with a
                        // period.
                        if (x < howMuch)
                        {
                            returnString += " and ";
                        }
                        else
                        {
                            returnString += ".  ";
                        }
                    }
                    break;
                case ExpedType.computing:
                    returnString += "The nerds thanked you and gave you: ";

                    int curFeatureLevel = GM.computingMgr.computingFeature.level;
                    double computeLoot = 0;

                    // Raising the computing level to at least 1 keeps the square-root and multiply
                    // terms below from turning the amounts into 0.
                    if (curFeatureLevel < 1) curFeatureLevel = 1;

                    for (int x = 1; x <= howMuch; x++)
                    {
                        double randomMax = CustomFunx.GetRandomNumber(0, 1);
                        // Each draw has a 10% chance at a component, but only while unlockedId is
                        // 1 or less. Once a component with an id above 1 has been chosen, later
                        // draws in this band fall through to the other bands.
                        if (randomMax < 0.1 && unlockedId <= 1)
                        {
                            List<ComponentType> listOfTypes = new List<ComponentType>() { ComponentType.heat, ComponentType.production, ComponentType.storage, ComponentType.ram, ComponentType.power };
                            if (curFeatureLevel >= 8) listOfTypes.Add(ComponentType.utility);

                            ComponentType rolledType = CustomFunx.GetRandomItemInList(listOfTypes);
                            List<int> itemsToChooseFrom = GM.player.computing.GetComponentListByType(rolledType);
                            int pickId = 0;
                            foreach (int i in itemsToChooseFrom)     //take in a random type, and select one of those out.  Lower tiers should be notacbly more common
                            {
                                ComponentData backpackCompData = new ComponentData(i);

                                //take the previous one if the current one is too high level
                                if (backpackCompData.unlockLevel > curFeatureLevel)
                                {
                                    // When this entry unlocks above the current computing level,
                                    // the previous entry is taken instead. If this is the first
                                    // entry, pickId is still 0 and no component is granted.
                                    unlockedId = pickId;
                                    break;
                                }

                                // Each entry is chosen with chance 0.66 / √rarityFactor as the
                                // list is walked, so earlier entries are favored and a higher
                                // rarity makes later ones more likely. Example: factor 1 stops on
                                // the first entry 66% of the time and reaches the third about
                                // 0.34² ≈ 11.6% of the time. If no entry is picked, unlockedId
                                // keeps its previous value.
                                if (CustomFunx.GetRandomNumber(0, 1) < 0.66 / System.Math.Sqrt(DetermineRarityCostMult()))
                                {
                                    unlockedId = i;
                                    break;
                                }
                                pickId = i;
                            }

                            // Only ids above 1 are granted. A value of 0, or the starting value 1,
                            // means nothing was chosen.
                            if (unlockedId > 1)
                            {
                                GM.player.computing.GainComponent(unlockedId, 1);
                                ComponentData compData = new ComponentData(unlockedId);
                                returnString += "A component: " + compData.name + "!  ";
                            }
                        }
                        else if (randomMax < 0.4)
                        {
                            // The 0.1–0.4 band (30%) first draws an amount weighted between 1 and
                            // 5 · √effectiveLevel · rarity · √computingLevel, then climbs chip
                            // tiers.
                            double randomComputingMax = CustomFunx.WeightedRange(1, 5 * System.Math.Sqrt(effectiveLevel) * DetermineRarityCostMult() * System.Math.Sqrt(curFeatureLevel), 1.69);
                            ResourceType randomComputingTier = ResourceType.chip1;

                            // Walks ResourceType values upward from chip1 and relies on their enum
                            // order up to undervolt6. Each step stops with chance 0.69 /
                            // √rarityFactor; otherwise the tier rises and the amount is divided by
                            // 1.69. Example: one step turns 100 into about 59.
                            while (randomComputingTier < ResourceType.undervolt6)
                            {
                                if (CustomFunx.GetRandomNumber(0, 1) < 0.69 / System.Math.Sqrt(DetermineRarityCostMult()))
                                {
                                    break;
                                }
                                randomComputingTier++;
                                randomComputingMax /= 1.69;           //each tier removed gets progressively harder cause of the exponent
                            }

                            // Rounded up, so a fractional amount still yields a whole unit.
                            randomComputingMax = System.Math.Ceiling(randomComputingMax);
                            Resource temp = new Resource(randomComputingTier, randomComputingMax);
                            AddExpeditionResourceReward(temp);
                            returnString += randomComputingMax.ToString("n0") + " " + temp.DisplayName() + "!  ";
                        }
                        else                                                    //dump it in the compute bucket
                        {
                            // The remaining 60% adds raw compute to one running total, which is
                            // shown and granted once after the loop.
                            double randomComputingMax = CustomFunx.WeightedRange(5f, 10 * System.Math.Sqrt(effectiveLevel) * DetermineRarityCostMult() * curFeatureLevel, 1.42);
                            computeLoot += randomComputingMax;
                        }
                    }
                    if (computeLoot > 0)
                    {
                        returnString += DisplayConversions.Display_KMBT(computeLoot) + " compute!  ";
                        Resource temp = new Resource(ResourceType.compute, computeLoot);
                        AddExpeditionResourceReward(temp);
                    }
                    break;
                case ExpedType.craftRecipe:
                    // A recipe id above 0 means an expedition-only recipe is still left to find.
                    // The same lookup decides whether DetermineExpeditionType offers this type at
                    // all.
                    int craftlUnlockedId = GM.expeditionMgr.GetExpedOnlyCraftReceipe();
                    if (craftlUnlockedId > 0)
                    {
                        GM.player.blacksmith.UnlockCraftRecipe(craftlUnlockedId, GM, false);
                        ItemData itemData = new ItemData(craftlUnlockedId);
                        returnString += "You found a tattered recipe on how to craft some " + itemData.name + "!  " + RandGen.GetExclamation();
                        unlockedId = craftlUnlockedId;
                    }
                    else
                    {
                        returnString = "That blacksmithery had a cabinet full of craft recipes, but it was raided already!  Dang it all to heck!";
                    }
                    break;
                case ExpedType.crestQuest:
                    // Starts at 1, adds a weighted 0 to effectiveLevel / 2 on each draw, and is
                    // raised to at least 2.
                    double crestRewards = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        crestRewards += CustomFunx.WeightedRange(0f, effectiveLevel / 2, 4);
                    }
                    if (crestRewards < 2) crestRewards = 2;
                    Resource questCrestRewards = new Resource(ResourceType.QuestCrest, crestRewards);
                    AddExpeditionResourceReward(questCrestRewards);
                    returnString += "You found the ghost and it led you to the stash of " + questCrestRewards.amount.ToString("n0") + " quest crests it hid before it died";
                    break;
                case ExpedType.depot:
                    returnString += "You raided the crap out of that depot and gained: ";
                    for (int x = 1; x <= howMuch; x++)
                    {
                        // Each draw independently picks a basic resource and sizes it with
                        // CalcResourceRewards. Repeats of the same resource merge into one reward
                        // line.
                        ResourceType resId = DetermineWhichResourceReward();

                        double max = CalcResourceRewards(resId, effectiveLevel);
                        Resource temp = new Resource(resId, max);
                        AddExpeditionResourceReward(temp);
                        returnString += temp.amount.ToString("n0") + " " + temp.DisplayName();

                        if (x < howMuch)
                        {
                            returnString += " and ";
                        }
                        else
                        {
                            returnString += ".  ";
                        }
                    }
                    break;
                case ExpedType.gems:
                    double valueYield;
                    // The chance to climb each tier rises with level as 1 − 1/1.027^L. Example: L
                    // 10 gives 1 − 1/1.305 ≈ 0.234, so tier 1 or higher comes up about 23% of the
                    // time and tier 2 or higher about 5%. The loop stops at tier 5.
                    float countRatio = 1f - 1f / Mathf.Pow(1.027f, (float)effectiveLevel);  //chance to go up one tier
                    double gemMaxMin = 0.85;                                                //85% - 100% standard chance as a +/- for the line
                    double gemMaxMax = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        int tier = 0;
                        while (CustomFunx.GetRandomNumber(0, 1) < countRatio)
                        {
                            tier++;
                            if (tier == 5)
                                break;
                        }

                        // An 85–100% roll plus two quality rolls. The second quality roll's upper
                        // end grows with effective level, so high-level draws vary more.
                        double randomRolled = CustomFunx.GetRandomNumber(gemMaxMin, gemMaxMax);

                        double qualityMin = CustomFunx.GetRandomNumber(1, 1.15);
                        double qualityMax = CustomFunx.GetRandomNumber(0.8, Mathf.Pow(1.1f, (float)effectiveLevel));

                        // The yield is tied to the mullet value of the undertaking cost, one
                        // eighth of it for gems. It is scaled by rarity^0.8, the quality rolls and
                        // the 85–100% roll, then divided by 10 for each tier climbed. Example: a
                        // cost of 8,000 with every factor at 1 gives 1,000 at tier 0 and 100 at
                        // tier 1.
                        valueYield = System.Math.Pow(DetermineRarityCostMult(), 0.8) * (GetResourceCost() / 8) * qualityMax * randomRolled * qualityMin * System.Math.Pow(10, tier * -1);
                        if (valueYield < 1) valueYield = 1;
                        ResourceType resourceTier = CustomFunx.GetResourceTypeTier(ResourceBasicType.gems, tier);
                        AddExpeditionResourceReward(new Resource(resourceTier, valueYield));
                    }
                    returnString += "The maligned mine mission was a masterpiece!   " + RandGen.GetExclamation();
                    break;
                case ExpedType.joyride:
                    returnString += "You took a joyride out all over the place and gained nothing but some extra XP.  Woo freaking hoo.";
                    break;
                case ExpedType.lair:
                    // addId was fixed when the lair type was drawn, and it names the world shown
                    // in the text.
                    returnString += "You pillaged that monster lair in world " + addId + ", " + CustomFunx.GetWorldName(addId) + ", and found ";
                    for (int x = 1; x <= howMuch; x++)
                    {
                        double valueItemReward = CustomFunx.GetRandomNumber(1, effectiveLevel * 3);
                        // Materials are chosen within ±0.1 of the world number, using the
                        // manager's rarity multiplier.
                        ItemData randomMat = GM.inventoryMgr.GetRandomMaterial(addId - 0.1, addId + 0.1, GM.expeditionMgr.expedRarityMult);
                        // The quantity halves for each rarity step above 1 and is then rounded up.
                        // Example: a roll of 12 for a material of rarity 3 gives 12 / 4 = 3.
                        valueItemReward = valueItemReward / System.Math.Pow(2, (int)randomMat.rarity - 1);
                        int numbOfRewards = Convert.ToInt32(System.Math.Ceiling(valueItemReward));

                        Item itemToAdd = new Item(randomMat.id, numbOfRewards);
                        AddExpeditionIteamReward(itemToAdd);

                        returnString += numbOfRewards.ToString() + " " + randomMat.name;
                        if (x < howMuch)
                        {
                            returnString += " and ";
                        }
                        else
                        {
                            returnString += ".  ";
                        }
                    }
                    break;
                case ExpedType.logs:
                    // Same tier climb and yield scheme as gems, using the wood family: growth
                    // 1.029, quality up to 1.12^L, and half the cost value as base.
                    countRatio = 1f - 1f / Mathf.Pow(1.029f, (float)effectiveLevel);  //chance to go up one tier
                    gemMaxMin = 0.85;                                                //85% - 100% standard chance as a +/- for the line
                    gemMaxMax = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        int tier = 0;
                        while (CustomFunx.GetRandomNumber(0, 1) < countRatio)
                        {
                            tier++;
                            if (tier == 5)
                                break;
                        }

                        double randomRolled = CustomFunx.GetRandomNumber(gemMaxMin, gemMaxMax);
                        double qualityMin = CustomFunx.GetRandomNumber(1, 1.15);
                        double qualityMax = CustomFunx.GetRandomNumber(0.8, Mathf.Pow(1.12f, (float)effectiveLevel));

                        valueYield = System.Math.Pow(DetermineRarityCostMult(), 0.8) * (GetResourceCost() / 2) * qualityMax * randomRolled * qualityMin * System.Math.Pow(10, tier * -1);
                        if (valueYield < 1) valueYield = 1;
                        ResourceType resourceTier = CustomFunx.GetResourceTypeTier(ResourceBasicType.wood, tier);
                        AddExpeditionResourceReward(new Resource(resourceTier, valueYield));
                    }
                    returnString += "You got a bunch of logs from that lumberyard - awesome!   " + RandGen.GetExclamation();
                    break;
                case ExpedType.mullets:
                    // Mullets climb tiers on 1.03^L but stop at tier 3. They use the full cost
                    // value and rarity^0.77.
                    countRatio = 1f - 1f / Mathf.Pow(1.03f, (float)effectiveLevel);
                    gemMaxMin = 0.85;                                                //85% - 100% standard chance as a +/- for the line
                    gemMaxMax = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        int tier = 0;
                        while (CustomFunx.GetRandomNumber(0, 1) < countRatio)
                        {
                            tier++;
                            if (tier == 3)
                                break;
                        }

                        double randomRolled = CustomFunx.GetRandomNumber(gemMaxMin, gemMaxMax);
                        double qualityMin = CustomFunx.GetRandomNumber(1, 1.15);
                        double qualityMax = CustomFunx.GetRandomNumber(0.8, Mathf.Pow(1.13f, (float)effectiveLevel));

                        valueYield = System.Math.Pow(DetermineRarityCostMult(), 0.77) * (GetResourceCost()) * qualityMax * randomRolled * qualityMin * System.Math.Pow(10, tier * -1);
                        if (valueYield < 1) valueYield = 1;
                        ResourceType resourceTier = CustomFunx.GetResourceTypeTier(ResourceBasicType.mullets, tier);
                        AddExpeditionResourceReward(new Resource(resourceTier, valueYield));
                    }
                    returnString += "The expedition team helped out with that harvest and the farmer shared some of his bumper crop with you!  " + RandGen.GetExclamation();
                    break;
                case ExpedType.mystery:


                    Debug.Log("Got to the mystery unlock area");
                    //this checks to see if this is the first time an A.T. pg has been unlocked and gates that behind the expedition level
                    if (GM.player.IsUnlocked(Unlocks.AtPage12) == false && level >= 15 && CustomFunx.GetRandomNumber(0, 1) < 0.25)
                    {
                        // This case is reached only when the loop above broke out with mystery
                        // still set, which needs level 8+ and at least one of the two unlocks
                        // still missing. The page is tried first, at level 15+ with a 25% roll.
                        // Otherwise the class is unlocked if still locked, and failing both,
                        // nothing is given.
                        GM.player.Unlock(Unlocks.AtPage12);
                        returnString += "The expedition team mysteriously found a page of the Awesome Theory!  " + RandGen.GetExclamation();
                        GM.pageMgr.ShowPageWindow(12);
                        GM.expeditionMgr.UpdateBonuses();
                        // Negative ids distinguish these two unlocks from the positive content ids
                        // the other branches return.
                        unlockedId = -42;

                    }
                    else if (GM.player.IsUnlocked(Unlocks.berzerker) == false)
                    {
                        GM.player.Unlock(Unlocks.berzerker);
                        GM.PopUpBox("New Class Unlocked", "That mystery expedition unlocked the Zealous Zerker class!  Zounds!", 3, Feature.expedition, "Icons/Classes/19");
                        returnString += "The expedition team mysteriously found the key to unlocking a new class for all heroes!  Time to go nuts!  " + RandGen.GetExclamation();
                        unlockedId = -69;
                    }
                    else
                    {
                        returnString += "Apparently all the mystery is gone from the world!  Maybe next time you'll find something extra cool!  " + RandGen.GetExclamation();
                    }
                    break;
                case ExpedType.ooze:
                    // Ooze variant: growth 1.0275, quality up to 1.105^L, and one twelfth of the
                    // cost value.
                    countRatio = 1f - 1f / Mathf.Pow(1.0275f, (float)effectiveLevel);  //chance to go up one tier
                    gemMaxMin = 0.85;                                                //85% - 100% standard chance as a +/- for the line
                    gemMaxMax = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        int tier = 0;
                        while (CustomFunx.GetRandomNumber(0, 1) < countRatio)
                        {
                            tier++;
                            if (tier == 5)
                                break;
                        }

                        double randomRolled = CustomFunx.GetRandomNumber(gemMaxMin, gemMaxMax);
                        double qualityMin = CustomFunx.GetRandomNumber(1, 1.15);
                        double qualityMax = CustomFunx.GetRandomNumber(0.8, Mathf.Pow(1.105f, (float)effectiveLevel));

                        valueYield = System.Math.Pow(DetermineRarityCostMult(), 0.8) * (GetResourceCost() / 12) * qualityMax * randomRolled * qualityMin * System.Math.Pow(10, tier * -1);
                        if (valueYield < 1) valueYield = 1;
                        ResourceType resourceTier = CustomFunx.GetResourceTypeTier(ResourceBasicType.ooze, tier);
                        AddExpeditionResourceReward(new Resource(resourceTier, valueYield));
                    }
                    returnString += "Much ooze was gained from that little adventure!   " + RandGen.GetExclamation();
                    break;
                case ExpedType.ore:
                    // Ore variant: growth 1.028, quality up to 1.11^L, and one quarter of the cost
                    // value.
                    countRatio = 1f - 1f / Mathf.Pow(1.028f, (float)effectiveLevel);  //chance to go up one tier
                    gemMaxMin = 0.85;                                                //85% - 100% standard chance as a +/- for the line
                    gemMaxMax = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        int tier = 0;
                        while (CustomFunx.GetRandomNumber(0, 1) < countRatio)
                        {
                            tier++;
                            if (tier == 5)
                                break;
                        }

                        double randomRolled = CustomFunx.GetRandomNumber(gemMaxMin, gemMaxMax);
                        double qualityMin = CustomFunx.GetRandomNumber(1, 1.15);
                        double qualityMax = CustomFunx.GetRandomNumber(0.8, Mathf.Pow(1.11f, (float)effectiveLevel));

                        valueYield = System.Math.Pow(DetermineRarityCostMult(), 0.8) * (GetResourceCost() / 4) * qualityMax * randomRolled * qualityMin * System.Math.Pow(10, tier * -1);
                        if (valueYield < 1) valueYield = 1;
                        ResourceType resourceTier = CustomFunx.GetResourceTypeTier(ResourceBasicType.ore, tier);
                        AddExpeditionResourceReward(new Resource(resourceTier, valueYield));
                    }
                    returnString += "The volcano was no match for Joe... or any of your dudes, either!   " + RandGen.GetExclamation();
                    break;
                case ExpedType.portalKnowledge:
                    // All draws accumulate into this single resource, which is queued once after
                    // the loop.
                    Resource particleRewards = new Resource(ResourceType.portalKnowledge);

                    for (int x = 1; x <= howMuch; x++)
                    {
                        // Each draw adds roughly (2..7 + L) × rarity × L, so the reward grows with
                        // the square of effective level. Example: L 10, factor 1 and a roll of 15
                        // give 150 per draw.
                        particleRewards.amount += CustomFunx.GetRandomNumber(2f + effectiveLevel, 7f + effectiveLevel) *
                            DetermineRarityCostMult()
                            * effectiveLevel;
                    }
                    AddExpeditionResourceReward(particleRewards);
                    returnString += "Your lazy douche explorers wandered forever and only came back with " + particleRewards.amount.ToString("n0") + " portal knowledge.  What turds! ";
                    break;
                case ExpedType.platMullets:
                    // Starts at effectiveLevel × rarity factor, adds a weighted amount between 0
                    // and that value on each draw, and is raised to at least 2.
                    double variance = effectiveLevel * DetermineRarityCostMult();   //good base value
                    for (int x = 1; x <= howMuch; x++)
                    {
                        variance += CustomFunx.WeightedRange(0,
                            effectiveLevel * DetermineRarityCostMult(), 1.75);
                    }
                    if (variance < 2) variance = 2;
                    Resource reward = new Resource(ResourceType.mullets5, variance);
                    AddExpeditionResourceReward(reward);
                    returnString += "You didn't just sack that sanctuary, you ball sacked it and came away with " + reward.amount.ToString("n0") + " platinum mullets that the clergy had hoarded all for themselves.  Douchebag alert!";
                    break;
                case ExpedType.research:
                    // 0 marks "nothing found" for the message check below. The first research on
                    // the expedition list that the lab does not hold yet is unlocked. The break
                    // inside the loop leaves only the foreach, not the switch.
                    unlockedId = 0;
                    List<int> IDsOfUnlockedByExp = ResearchData.GetUnlockedByExpedList();
                    foreach (int t in IDsOfUnlockedByExp)
                    {
                        Research research = GM.player.researchLab.GetResearch(t);

                        if (research == null) //not unlocked already in the lab
                        {
                            research = GM.player.researchLab.UnlockResearch(t, GM, true);

                            if (research != null)
                            {
                                returnString = "That lab had tons of interesting stuff!  A huge collection of spores, molds, and fungus, but most importantly, enough data for a new research project, " + research.data.name + ".  It is available to research right meow!";
                                unlockedId = research.id;
                                break;
                            }
                        }
                    }

                    if (unlockedId == 0)
                    {
                        returnString = "You searched that lab forever, but other than questionable organ-looking stuff in jars, you found nothing!";
                    }
                    break;
                case ExpedType.ritualSite:
                    returnString += "You discovered some junk laying around the ritual site: ";
                    for (int x = 1; x <= howMuch; x++)
                    {
                        // The consumable is picked using half and one fifth of effective level as
                        // arguments. The amount is 1–2 times the rarity factor, rounded up; a
                        // factor of 1.3 gives 2 or 3.
                        ItemData itemData = GM.inventoryMgr.GetRandomConsumable(effectiveLevel / 2, effectiveLevel / 5);

                        int itemAmount = Mathf.CeilToInt(UnityEngine.Random.Range(1f, 2f) * DetermineRarityCostMult());
                        Item itemToAdd = new Item(itemData.id, itemAmount);
                        AddExpeditionIteamReward(itemToAdd);

                        returnString += itemAmount.ToString() + " " + itemData.name;
                        if (x < howMuch)
                        {
                            returnString += " and ";
                        }
                        else
                        {
                            returnString += ".  ";
                        }
                    }
                    returnString += "Also, 10,000 farts.";
                    break;
                case ExpedType.ruins:
                    // Ruins halve the reward count, rounding down but keeping at least 1. For
                    // example, 5 becomes 2 and 1 stays 1.
                    howMuch = (int)System.Math.Floor(howMuch / 2.0);
                    if (howMuch == 0)
                        howMuch = 1;

                    returnString += "You found ";
                    double equipLevelRange = 0.09 + level / 100;
                    if (CustomFunx.GetRandomNumber(0, 1) < equipLevelRange)
                    {
                        // A craft-only equipment piece, with a level drawn between 1 and effective
                        // level, uses up one of the rewards.
                        ItemData equipData = GM.inventoryMgr.GetRandomCraftOnlyItemData();
                        Equipment newEquip = new Equipment(equipData.id, GM, Feature.expedition, CustomFunx.GetRandomNumber(1, effectiveLevel), 0, false, false);
                        AddExpeditionIteamReward(newEquip);
                        howMuch -= 1;

                        returnString += "a " + DisplayConversions.FormatRarityString(newEquip.rarity, equipData.name);

                        if (howMuch > 0) returnString += " and ";
                        else returnString = returnString + " just laying around in those ruins!  " + RandGen.GetExclamation();
                    }
                    else
                    {
                        //rolls equip off of dungeon tables
                        List<Map> mapsToChooseFrom = new List<Map>();

                        //adds all the things they've completed 
                        foreach (Map c in GM.player.maps.overworlds)
                        {
                            // Only maps with at least one completion feed the drop tables below.
                            if (c.metrics.GetMetricValue(MetricType.completions) > 0)
                            {
                                mapsToChooseFrom.Add(c);
                            }
                        }
                        foreach (Map c in GM.player.maps.dungeons)
                        {
                            if (c.metrics.GetMetricValue(MetricType.completions) > 0)
                            {
                                mapsToChooseFrom.Add(c);
                            }
                        }
                        for (int x = 0; x < howMuch; x += 1)
                        {
                            // Written to the shared manager field right before each Equipment is
                            // built. It is the fifth root of effective level, so 32 gives 2.
                            GM.expeditionMgr.equipRarityBonus = Mathf.Pow(effectiveLevel, 0.2f);
                            Map maprollequipmapexped = CustomFunx.GetRandomItemInList(mapsToChooseFrom);
                            // The equipment id comes from the drop table of a random completed
                            // map, with a level between half and all of effective level.
                            Equipment theEquipToReward = new Equipment(new MapData(maprollequipmapexped.mapLevel, maprollequipmapexped.mapType).equipDrops.GetRandomDrop(), GM, Feature.expedition, CustomFunx.GetRandomNumber(effectiveLevel / 2, effectiveLevel), 0, false, false);
                            AddExpeditionIteamReward(theEquipToReward);
                            returnString += "a " + DisplayConversions.FormatRarityString(theEquipToReward.rarity, theEquipToReward.GetData().name);

                            // Names are joined with " and ", with nothing added after the last
                            // one.
                            if (x < howMuch - 1) returnString += " and ";



                        }
                        returnString += " just laying around in those ruins!  " + RandGen.GetExclamation();

                    }
                    break;
                case ExpedType.sewer:
                    // Sewer replaces the message outright and ignores the rarity-based reward
                    // count.
                    returnString = "You found some crap...";

                    //rolls equip off of dungeon tables
                    List<Map> equipMapExpedsChose = new List<Map>();

                    //adds all the things they've completed 
                    foreach (Map c in GM.player.maps.overworlds)
                    {
                        // Same completed-map pool as ruins, used for the equipment draws below.
                        if (c.metrics.GetMetricValue(MetricType.completions) > 0)
                        {
                            equipMapExpedsChose.Add(c);
                        }
                    }
                    foreach (Map c in GM.player.maps.dungeons)
                    {
                        if (c.metrics.GetMetricValue(MetricType.completions) > 0)
                        {
                            equipMapExpedsChose.Add(c);
                        }
                    }
                    // Integer Range gives 1 up to effectiveLevel draws inclusive. Example:
                    // effectiveLevel 6 gives 1 to 6 draws.
                    howMuch = UnityEngine.Random.Range(1, (System.Convert.ToInt32(effectiveLevel) + 1));
                    int countCommonDrops = 0;
                    for (int x = 0; x < howMuch; x += 1)
                    {
                        // Each draw gives rare turds below 0.25, one low-grade equipment piece
                        // from 0.25 to 0.5, and otherwise common turds between 5 and 12 +
                        // effective level.
                        double goodDrop = CustomFunx.GetRandomNumber(0, 1);
                        if (goodDrop < 0.25)
                        {
                            double rareCurrencyDrop = CustomFunx.GetRandomNumber(0, 1);
                            // Rare turd tiers by band: 1% turds6, 3% turds5, 12% turds4, 16%
                            // turds3 and 68% turds2.
                            if (rareCurrencyDrop < 0.01)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.turds6, 1));
                            }
                            else if (rareCurrencyDrop < 0.04)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.turds5, CustomFunx.GetRandomNumber(1, 2)));
                            }
                            else if (rareCurrencyDrop < 0.16)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.turds4, CustomFunx.GetRandomNumber(1, 3)));
                            }
                            else if (rareCurrencyDrop < 0.32)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.turds3, CustomFunx.GetRandomNumber(1, 4)));
                            }
                            else
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.turds2, CustomFunx.GetRandomNumber(1, 5)));
                            }

                            // countCommonDrops counts only the rare-turd draws and is used to
                            // switch between the two phrases.
                            if (countCommonDrops == 0)
                                returnString += " and rare turds...";
                            else
                                returnString += " and more rare turds...";

                            countCommonDrops++;
                        }
                        else if (goodDrop < 0.5)
                        {
                            Map maprolledforexpedextequip = CustomFunx.GetRandomItemInList(equipMapExpedsChose);
                            int rolledEquipId = new MapData(maprolledforexpedextequip.mapLevel, maprolledforexpedextequip.mapType).equipDrops.GetRandomDrop();
                            returnString += " and some crappy junk...";
                            Equipment temp = new Equipment(rolledEquipId, GM, Feature.expedition, CustomFunx.GetRandomNumber(effectiveLevel / 2, effectiveLevel), 3, false, false);
                            AddExpeditionIteamReward(temp);
                        }
                        else
                        {
                            double rareTurdMax = CustomFunx.GetRandomNumber(5, 12 + effectiveLevel);
                            AddExpeditionResourceReward(new Resource(ResourceType.turds, rareTurdMax));
                        }
                    }
                    returnString += " and some turds.  Wow.  So worth it.";
                    break;
                case ExpedType.prints:
                    // Prints variant: growth 1.025, quality up to 1.08^L, one thirty-second of the
                    // cost value, and the blueprints family.
                    countRatio = 1f - 1f / Mathf.Pow(1.025f, (float)effectiveLevel);  //chance to go up one tier
                    gemMaxMin = 0.85;                                                //85% - 100% standard chance as a +/- for the line
                    gemMaxMax = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        int tier = 0;
                        while (CustomFunx.GetRandomNumber(0, 1) < countRatio)
                        {
                            tier++;
                            if (tier == 5)
                                break;
                        }

                        double randomRolled = CustomFunx.GetRandomNumber(gemMaxMin, gemMaxMax);
                        double qualityMin = CustomFunx.GetRandomNumber(1, 1.15);
                        double qualityMax = CustomFunx.GetRandomNumber(0.8, Mathf.Pow(1.08f, (float)effectiveLevel));

                        valueYield = System.Math.Pow(DetermineRarityCostMult(), 0.8) * (GetResourceCost() / 32) * qualityMax * randomRolled * qualityMin * System.Math.Pow(10, tier * -1);
                        if (valueYield < 1) valueYield = 1;

                        ResourceType resourceTier = CustomFunx.GetResourceTypeTier(ResourceBasicType.blueprints, tier);
                        AddExpeditionResourceReward(new Resource(resourceTier, valueYield));
                    }
                    returnString += "The expedition team got a variety of prints from that printery! " + RandGen.GetExclamation();
                    break;
                case ExpedType.runestones:
                    // Runestones variant: growth 1.026, quality up to 1.09^L, a first quality roll
                    // of at most 1.11, and one sixteenth of the cost value. No local minimum is
                    // applied, but AddExpeditionResourceReward still raises amounts below 1 to 1.
                    countRatio = 1f - 1f / Mathf.Pow(1.026f, (float)effectiveLevel);  //chance to go up one tier
                    gemMaxMin = 0.85;                                                //85% - 100% standard chance as a +/- for the line
                    gemMaxMax = 1;
                    for (int x = 1; x <= howMuch; x++)
                    {
                        int tier = 0;
                        while (CustomFunx.GetRandomNumber(0, 1) < countRatio)
                        {
                            tier++;
                            if (tier == 5)
                                break;
                        }

                        double randomRolled = CustomFunx.GetRandomNumber(gemMaxMin, gemMaxMax);
                        double qualityMin = CustomFunx.GetRandomNumber(1, 1.11);
                        double qualityMax = CustomFunx.GetRandomNumber(0.8, Mathf.Pow(1.09f, (float)effectiveLevel));

                        valueYield = System.Math.Pow(DetermineRarityCostMult(), 0.8) * (GetResourceCost() / 16) * qualityMax * randomRolled * qualityMin * System.Math.Pow(10, tier * -1);
                        ResourceType resourceTier = CustomFunx.GetResourceTypeTier(ResourceBasicType.runestones, tier);
                        AddExpeditionResourceReward(new Resource(resourceTier, valueYield));
                    }
                    returnString += "The runegate siutation was a success and runestones were had all around, huzzah!  " + RandGen.GetExclamation();
                    break;
                case ExpedType.tomb:
                    // Books are capped by maxBooksUnlocked and counted only when the library
                    // actually returns one.
                    if (GM.player.expeditions.booksUnlocked < GM.player.expeditions.maxBooksUnlocked)
                    {
                        Book repRewardBook = GM.player.library.UnlockNextBook(GM, 0, false);
                        if (repRewardBook != null)
                        {
                            GM.player.expeditions.booksUnlocked++;

                            returnString = "That was a stupidly rich dude's tomb and all you found in there was a book!  Better than nothing, I guess.  The stupidly titled " + repRewardBook.GetData().name + " has been added to your library!";
                            unlockedId = repRewardBook.id;
                        }
                    }
                    else
                    {
                        returnString = "You searched that tomb for hours and found nothing but bones, dust, and inflamed allergies.  What a stupid waste of time!";
                        break;
                    }
                    break;
                case ExpedType.treasure:
                    returnString += "Your explorer's somehow found the hidden treasure and gained a bunch of rare resources!  It's a Christmas miracle!";
                    for (int x = 0; x < howMuch; x += 1)
                    {
                        // The first roll picks the family: ooze below 0.2, wood up to 0.65, ore up
                        // to 0.77, gems up to 0.87, runestones up to 0.95, and prints above that.
                        // A second roll then picks the tier with the same bands every time: 2%
                        // tier 6, 6% tier 5, 12% tier 4, 20% tier 3 and 60% tier 2.
                        double diceRoll = CustomFunx.GetRandomNumber(0, 1);
                        if (diceRoll < 0.2)
                        {
                            diceRoll = CustomFunx.GetRandomNumber(0, 1);
                            if (diceRoll < 0.02)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ooze6, CustomFunx.GetRandomNumber(1, effectiveLevel + 1)));
                            }
                            else if (diceRoll < 0.08)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ooze5, CustomFunx.GetRandomNumber(1, effectiveLevel * 1.5)));
                            }
                            else if (diceRoll < 0.2)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ooze4, CustomFunx.GetRandomNumber(2, effectiveLevel * 2)));
                            }
                            else if (diceRoll < 0.4)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ooze3, CustomFunx.GetRandomNumber(3, 1 + effectiveLevel * 2.5)));
                            }
                            else
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ooze2, CustomFunx.GetRandomNumber(5, 3 + effectiveLevel * 3)));
                            }
                        }
                        else if (diceRoll < 0.65)
                        {
                            diceRoll = CustomFunx.GetRandomNumber(0, 1);
                            if (diceRoll < 0.02)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.wood6, CustomFunx.GetRandomNumber(1, effectiveLevel)));
                            }
                            else if (diceRoll < 0.08)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.wood5, CustomFunx.GetRandomNumber(1, effectiveLevel * 1.4)));
                            }
                            else if (diceRoll < 0.2)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.wood4, CustomFunx.GetRandomNumber(2, effectiveLevel * 1.9)));
                            }
                            else if (diceRoll < 0.4)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.wood3, CustomFunx.GetRandomNumber(3, 1 + effectiveLevel * 2.4)));
                            }
                            else
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.wood2, CustomFunx.GetRandomNumber(5, 3 + effectiveLevel * 2.9)));
                            }
                        }
                        else if (diceRoll < 0.77)
                        {
                            diceRoll = CustomFunx.GetRandomNumber(0, 1);
                            if (diceRoll < 0.02)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ore6, CustomFunx.GetRandomNumber(1, effectiveLevel - 1)));
                            }
                            else if (diceRoll < 0.08)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ore5, CustomFunx.GetRandomNumber(1, effectiveLevel * 1.3)));
                            }
                            else if (diceRoll < 0.2)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ore4, CustomFunx.GetRandomNumber(2, effectiveLevel * 1.8)));
                            }
                            else if (diceRoll < 0.4)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ore3, CustomFunx.GetRandomNumber(3, 1 + effectiveLevel * 2.3)));
                            }
                            else
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.ore2, CustomFunx.GetRandomNumber(5, 3 + effectiveLevel * 2.8)));
                            }
                        }
                        else if (diceRoll < 0.87)
                        {
                            diceRoll = CustomFunx.GetRandomNumber(0, 1);
                            if (diceRoll < 0.02)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.gems6, CustomFunx.GetRandomNumber(0, effectiveLevel - 1)));
                            }
                            else if (diceRoll < 0.08)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.gems5, CustomFunx.GetRandomNumber(1, effectiveLevel * 1.2)));
                            }
                            else if (diceRoll < 0.2)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.gems4, CustomFunx.GetRandomNumber(2, effectiveLevel * 1.7)));
                            }
                            else if (diceRoll < 0.4)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.gems3, CustomFunx.GetRandomNumber(3, 1 + effectiveLevel * 2.2)));
                            }
                            else
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.gems2, CustomFunx.GetRandomNumber(5, 3 + effectiveLevel * 2.6)));
                            }
                        }
                        else if (diceRoll < 0.95)
                        {
                            diceRoll = CustomFunx.GetRandomNumber(0, 1);
                            if (diceRoll < 0.02)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.runestones6, CustomFunx.GetRandomNumber(0, effectiveLevel - 2)));
                            }
                            else if (diceRoll < 0.08)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.runestones5, CustomFunx.GetRandomNumber(1, effectiveLevel * 1.1)));
                            }
                            else if (diceRoll < 0.2)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.runestones4, (CustomFunx.GetRandomNumber(2, effectiveLevel * 1.5))));
                            }
                            else if (diceRoll < 0.4)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.runestones3, (CustomFunx.GetRandomNumber(2, 1 + effectiveLevel * 2))));
                            }
                            else
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.runestones2, (CustomFunx.GetRandomNumber(4, 3 + effectiveLevel * 2.5))));
                            }
                        }
                        else
                        {
                            diceRoll = CustomFunx.GetRandomNumber(0, 1);
                            if (diceRoll < 0.02)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.prints6, CustomFunx.GetRandomNumber(0, effectiveLevel - 3)));
                            }
                            else if (diceRoll < 0.08)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.prints5, CustomFunx.GetRandomNumber(1, effectiveLevel)));
                            }
                            else if (diceRoll < 0.2)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.prints4, (CustomFunx.GetRandomNumber(2, 1 + effectiveLevel * 1.3))));
                            }
                            else if (diceRoll < 0.4)
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.prints3, (CustomFunx.GetRandomNumber(2, 1 + effectiveLevel * 1.6))));
                            }
                            else
                            {
                                AddExpeditionResourceReward(new Resource(ResourceType.prints2, (CustomFunx.GetRandomNumber(3, 2 + effectiveLevel * 2.2))));
                            }
                        }
                    }
                    break;
                case ExpedType.trollTower:
                    // Trolls are capped by maxTrollsFound, and the garden returns a positive id
                    // when an upgrade remains.
                    if (GM.player.expeditions.trollsFound < GM.player.expeditions.maxTrollsFound)
                    {
                        int trollId = GM.player.garden.UnlockNextUpgrade(GM);

                        GardenUpgradeData GUD = GardenUpgradeData.GetGardenUpgradeData(trollId);

                        if (trollId > 0)
                        {
                            returnString += "Your expedition team didn't find a princess at the top of that tower, exactly, but instead found a troll named " + GUD.name + "!  Put it in your garden and feed it some plants!";
                            GM.player.expeditions.trollsFound++;
                            unlockedId = trollId;
                        }
                        else
                        {
                            returnString += "It looks like some (disgusting) person used to life at the top of this tower, but it has been vacant for some time now.  Dodged that bullet!";
                            break;
                        }
                    }
                    else
                    {
                        returnString += "It looks like some (disgusting) person used to life at the top of this tower, but it has been vacant for some time now.  Dodged that bullet!";
                        break;
                    }
                    break;
                case ExpedType.well:
                    // Shifts the salvage roll range upward with level. Example: L 10 gives −0.5 +
                    // 10^1.4 / 20 ≈ 0.756, so rolls span 0 to 1.756 and reach salvage10. L 1 gives
                    // −0.45, so rolls span 0 to 0.55 and top out at salvage4.
                    double randomRollResMult = -0.5 + (System.Math.Pow(effectiveLevel, 1.4)) / 20;          //adjustment to how common the basic stuff is as you hit the late game
                    for (int x = 0; x < howMuch; x++)
                    {
                        double randomRes = CustomFunx.GetRandomNumber(0, 1 + randomRollResMult);
                        Resource tempResource;
                        // Bands widen gradually toward the higher salvage grades, and any roll
                        // above 3.15 gives salvage14.
                        if (randomRes <= 0.1f)
                        {
                            tempResource = new Resource(ResourceType.salvage1);
                        }
                        else if (randomRes <= 0.2f)
                        {
                            tempResource = new Resource(ResourceType.salvage2);
                        }
                        else if (randomRes <= 0.35f)
                        {
                            tempResource = new Resource(ResourceType.salvage3);
                        }
                        else if (randomRes <= 0.55f)
                        {
                            tempResource = new Resource(ResourceType.salvage4);
                        }
                        else if (randomRes <= 0.75f)
                        {
                            tempResource = new Resource(ResourceType.salvage5);
                        }
                        else if (randomRes <= 0.95f)
                        {
                            tempResource = new Resource(ResourceType.salvage6);
                        }
                        else if (randomRes <= 1.2f)
                        {
                            tempResource = new Resource(ResourceType.salvage7);
                        }
                        else if (randomRes <= 1.45f)
                        {
                            tempResource = new Resource(ResourceType.salvage8);
                        }
                        else if (randomRes <= 1.7f)
                        {
                            tempResource = new Resource(ResourceType.salvage9);
                        }
                        else if (randomRes <= 1.95f)
                        {
                            tempResource = new Resource(ResourceType.salvage10);
                        }
                        else if (randomRes <= 2.25f)
                        {
                            tempResource = new Resource(ResourceType.salvage11);
                        }
                        else if (randomRes <= 2.6f)
                        {
                            tempResource = new Resource(ResourceType.salvage12);
                        }
                        else if (randomRes <= 3.15f)
                        {
                            tempResource = new Resource(ResourceType.salvage13);
                        }
                        else
                        {
                            tempResource = new Resource(ResourceType.salvage14);
                        }

                        // r is drawn in 1..1000, then 40 − √r gives about 8.4 to 39, which is
                        // rounded up into a cap for a draw from 1 to that cap. Example: r 100
                        // gives a cap of 30.
                        randomRes = CustomFunx.GetRandomNumber(1, 1000);
                        randomRes = 40f - (float)System.Math.Sqrt(randomRes);       //bias towards the higher amounts
                        int max = (int)System.Math.Ceiling((float)randomRes);

                        randomRes = CustomFunx.GetRandomNumber(1, max);

                        tempResource.amount = randomRes;
                        AddExpeditionResourceReward(tempResource);
                    }
                    returnString += "You found some shiny junk at the bottom of the well: ";
                    // Lists each resource in the reward list with its merged total.
                    foreach (Resource resourceRes in expeditionResourceRewards)
                    {
                        returnString += resourceRes.amount.ToString("n0") + " " + resourceRes.DisplayName() + " and ";
                    }
                    returnString += "a nice case of tetanus!";
                    break;
            }
            // The branches above only queue rewards, and granting happens here once, after the
            // switch, so the player receives the merged totals.
            foreach (Resource resource in expeditionResourceRewards)
            {
                GM.player.GainResource(resource, GM, false);
            }
            foreach (Item itemRes in expeditionItemRewards)
            {
                GM.inventoryMgr.GainItem(itemRes, false, Feature.expedition);
            }



            // Appended on every success, after whatever text the branch built.
            returnString += "  " + RandGen.GetCongrats();

        }

        //show them the goods
        GM.expeditionMgr.UpdateResultsTooltip(returnString);

        if (expedType == ExpedType.joyride) mult *= 4;      //is normally 12 xp per mile, joyride is 48 

        // XP is 12 per unit of distance times mult. Example: distance 20 on success gives 240, and
        // a failed joyride of distance 20 also gives 20 × 12 × 0.25 × 4 = 240.
        GM.expeditionMgr.expedFeature.GainXP(distance * 12 * mult, GM, GM.expeditionMgr.expedParty);
        GM.expeditionMgr.UpdateFeatureXP();

        return unlockedId;
    }

    //when sending it out, needs to update this
    public double DetermineActualDistance(ExpeditionTeam team, bool set, GameManager GM)
    {
        //bool 'set is used to complete the expedition - if it is false it is used to calculate the time it will take for the expedition which can be calculated when in progress

        double levelMult = 1 + (team.GetLevelIncRedux(GM) * 0.14);  //distance growth per level, reduced by upgrades
        // Grows the distance by the team's level factor once for each level above 1. Example:
        // GetLevelIncRedux returning 1 gives 1.14 per level, so level 5 multiplies by 1.14^4 ≈
        // 1.69. With set true, distance and distanceRemaining both take the result, so a later
        // call with set true grows the already-grown distance again.
        calculatedDistance = distance * System.Math.Pow(levelMult, level - 1);

        if (set)
        {
            distance = calculatedDistance;            //sets it here for control of experience
            distanceRemaining = calculatedDistance;
        }
        return calculatedDistance;
    }

    //sets the general success chance band the expeditions will use.
    public void DetermineBaseSuccess(GameManager GM)
    {
        // 1 means rarity makes success harder. The unlock types (artifact, craftRecipe, research,
        // tomb and trollTower) switch it to 2, where rarity makes success more likely instead.
        int rarityAdj = 1;
        switch (expedType)
        {
            case ExpedType.mullets:
                // The float Range includes both ends. Each type has its own band, with the common
                // resource types getting the easiest ones.
                baseSuccessChance = UnityEngine.Random.Range(0.9f, 0.95f);
                break;
            case ExpedType.ooze:
                baseSuccessChance = UnityEngine.Random.Range(0.8f, 0.95f);
                break;
            case ExpedType.logs:
                baseSuccessChance = UnityEngine.Random.Range(0.7f, 0.95f);
                break;
            case ExpedType.ore:
                baseSuccessChance = UnityEngine.Random.Range(0.6f, 0.9f);
                break;
            case ExpedType.gems:
                baseSuccessChance = UnityEngine.Random.Range(0.5f, 0.85f);
                break;
            case ExpedType.runestones:
                baseSuccessChance = UnityEngine.Random.Range(0.4f, 0.8f);
                break;
            case ExpedType.prints:
                baseSuccessChance = UnityEngine.Random.Range(0.3f, 0.7f);
                break;
            case ExpedType.airshipParts:
                baseSuccessChance = UnityEngine.Random.Range(0.4f, 0.6f);
                break;
            case ExpedType.artifact:
                baseSuccessChance = UnityEngine.Random.Range(0.05f, 0.15f);
                rarityAdj = 2;
                int expeditUnlocked = GM.player.expeditions.artifactsUnlocked;
                // Each artifact already unlocked multiplies the chance by 0.9. Example: with 5
                // unlocked, a base of 0.1 drops to about 0.059.
                baseSuccessChance *= (float)System.Math.Pow(0.9, expeditUnlocked);
                break;
            case ExpedType.barn:
                baseSuccessChance = UnityEngine.Random.Range(0.4f, 0.65f);
                break;
            case ExpedType.computing:
                baseSuccessChance = (float)CustomFunx.GetRandomNumber(0.2, 0.4);
                break;
            case ExpedType.craftRecipe:
                baseSuccessChance = UnityEngine.Random.Range(0.05f, 0.15f);
                rarityAdj = 2;
                break;
            case ExpedType.crestQuest:
                baseSuccessChance = UnityEngine.Random.Range(0.35f, 0.5f);
                break;
            case ExpedType.depot:
                baseSuccessChance = UnityEngine.Random.Range(0.8f, 0.9f);
                break;
            case ExpedType.joyride:
                baseSuccessChance = UnityEngine.Random.Range(0.95f, 0.99f);
                break;
            case ExpedType.lair:
                baseSuccessChance = UnityEngine.Random.Range(0.5f, 0.7f);
                break;
            case ExpedType.portalKnowledge:
                baseSuccessChance = UnityEngine.Random.Range(0.8f, 0.9f);
                break;
            case ExpedType.mystery:
                baseSuccessChance = UnityEngine.Random.Range(0.0f, 0.9f);
                break;
            case ExpedType.platMullets:
                baseSuccessChance = UnityEngine.Random.Range(0.25f, 0.5f);
                break;
            case ExpedType.research:
                baseSuccessChance = UnityEngine.Random.Range(0.05f, 0.12f);
                rarityAdj = 2;
                // Same 0.9 decay, applied once per research already unlocked through expeditions.
                baseSuccessChance *= (float)System.Math.Pow(0.9, GM.player.researchLab.GetNumbResUnlocked(UnlockType.expedition));
                break;
            case ExpedType.ritualSite:
                baseSuccessChance = UnityEngine.Random.Range(0.6f, 0.8f);
                break;
            case ExpedType.ruins:
                baseSuccessChance = UnityEngine.Random.Range(0.5f, 0.7f);
                break;
            case ExpedType.sewer:
                baseSuccessChance = UnityEngine.Random.Range(0.8f, 0.95f);
                break;
            case ExpedType.tomb:
                baseSuccessChance = UnityEngine.Random.Range(0.05f, 0.11f);
                rarityAdj = 2;
                int booksUnlocked = GM.player.expeditions.booksUnlocked;
                // Same 0.9 decay per book already found. Example: a base of 0.08 with 5 books
                // gives about 0.047.
                baseSuccessChance *= (float)System.Math.Pow(0.9, booksUnlocked);
                break;
            case ExpedType.treasure:
                baseSuccessChance = UnityEngine.Random.Range(0.25f, 0.55f);
                break;
            case ExpedType.trollTower:
                baseSuccessChance = UnityEngine.Random.Range(0.04f, 0.1f);
                rarityAdj = 2;
                int trollsFound = GM.player.expeditions.trollsFound;
                // Same 0.9 decay per troll already found.
                baseSuccessChance *= (float)System.Math.Pow(0.9, trollsFound);
                break;
            case ExpedType.well:
                baseSuccessChance = UnityEngine.Random.Range(0.65f, 0.8f);
                break;
        }

        // Applied once on top of the rolled band. Example: a depot band roll of 0.85 at epic
        // becomes 0.85 × 0.85 ≈ 0.72. Common and crappy are not listed, so they leave the band
        // unchanged.
        if (rarityAdj == 1)
        {
            switch (expedRarity)
            {
                case (Rarity.uncommon):
                    baseSuccessChance *= 0.98f;
                    break;
                case (Rarity.rare):
                    baseSuccessChance *= 0.95f;
                    break;
                case (Rarity.uber):
                    baseSuccessChance *= 0.90f;
                    break;
                case (Rarity.epic):
                    baseSuccessChance *= 0.85f;
                    break;
                case (Rarity.legendary):
                    baseSuccessChance *= 0.75f;
                    break;
                case (Rarity.mythic):
                    baseSuccessChance *= 0.70f;
                    break;
                case (Rarity.divine):
                    baseSuccessChance *= 0.65f;
                    break;
                case (Rarity.awesome):
                    baseSuccessChance *= 0.55f;
                    break;
            }
        }
        else
        {
            // Unlock types gain up to 1.5× from rarity. Example: a tomb base of 0.08 at awesome
            // becomes 0.12.
            switch (expedRarity)
            {
                case (Rarity.uncommon):
                    baseSuccessChance *= 1.01f;
                    break;
                case (Rarity.rare):
                    baseSuccessChance *= 1.04f;
                    break;
                case (Rarity.uber):
                    baseSuccessChance *= 1.08f;
                    break;
                case (Rarity.epic):
                    baseSuccessChance *= 1.12f;
                    break;
                case (Rarity.legendary):
                    baseSuccessChance *= 1.2f;
                    break;
                case (Rarity.mythic):
                    baseSuccessChance *= 1.3f;
                    break;
                case (Rarity.divine):
                    baseSuccessChance *= 1.4f;
                    break;
                case (Rarity.awesome):
                    baseSuccessChance *= 1.5f;
                    break;
            }
        }
    }

    public void DetermineExpeditionType(GameManager GM)
    {
        // Builds a weighted bag in which each entry is one ticket, then draws one. Before any
        // unlock there are 17 tickets: 4 portal knowledge, 4 depot, 3 sewer, and 2 each of
        // joyride, mystery and platMullets, so depot has 4/17 ≈ 24%. Resource types such as gems,
        // ore and logs are never added here and appear only when passed to the constructor.
        List<ExpedType> expCrn = new List<ExpedType>();

        for (int i = 0; i < 4; i++)  //portal knowledge weighted for less loot table, but helps hero score grow
            expCrn.Add(ExpedType.portalKnowledge);

        for (int i = 0; i < 4; i++)
            expCrn.Add(ExpedType.depot);

        for (int i = 0; i < 3; i++) //sewers return a rarely used good in the world, but have good equipment and may or may not need it later on
            expCrn.Add(ExpedType.sewer);

        for (int i = 0; i < 2; i++)
        {
            expCrn.Add(ExpedType.joyride);
            expCrn.Add(ExpedType.mystery);
            expCrn.Add(ExpedType.platMullets);
        }

        // A locked type adds no tickets. Unlocked types add a fixed number of tickets, and several
        // below add more as related feature levels grow.
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.lair))
        {
            for (int i = 0; i < 4; i++)  //lair returns monster materials
                expCrn.Add(ExpedType.lair);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.ritualSite))
        {
            for (int i = 0; i < 4; i++)
                expCrn.Add(ExpedType.ritualSite);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.ruins))
        {
            for (int i = 0; i < 3; i++)  //ruins returns equipment
                expCrn.Add(ExpedType.ruins);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.treasure))
        {
            for (int i = 0; i < 3; i++)
                expCrn.Add(ExpedType.treasure);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.airshipParts))
        {
            expCrn.Add(ExpedType.airshipParts);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.well))
        {
            for (int i = 0; i < 3; i++)  //well might give anything
                expCrn.Add(ExpedType.well);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.barn))
        {
            for (int i = 0; i < 3; i++)  //barn gives some weird plants
                expCrn.Add(ExpedType.barn);
        }
        // Types that unlock content are offered only while something is left to find, checked with
        // the same caps or lookups used when the reward is granted.
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.craftRecipe) && GM.expeditionMgr.GetExpedOnlyCraftReceipe() > 0)
        {
            expCrn.Add(ExpedType.craftRecipe);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.crestQuest))
        {
            expCrn.Add(ExpedType.crestQuest);
            // Up to three tickets: one base ticket, plus one at quest feature level 10 and one at
            // expedition feature level 15.
            if (GM.player.GetFeature(Feature.quests).level >= 10) expCrn.Add(ExpedType.crestQuest);
            if (GM.player.GetFeature(Feature.expedition).level >= 15) expCrn.Add(ExpedType.crestQuest);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.tomb) && GM.player.expeditions.booksUnlocked < GM.player.expeditions.maxBooksUnlocked)
        {
            expCrn.Add(ExpedType.tomb);
            // Up to four tickets: one base ticket, plus one at expedition level 15, one at library
            // level 10 and one at library level 20.
            if (GM.player.GetFeature(Feature.expedition).level >= 15) expCrn.Add(ExpedType.tomb);
            if (GM.player.GetFeature(Feature.library).level >= 10) expCrn.Add(ExpedType.tomb);
            if (GM.player.GetFeature(Feature.library).level >= 20) expCrn.Add(ExpedType.tomb);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.artifact) && GM.player.expeditions.artifactsUnlocked < GM.player.expeditions.maxArtifactsUnlocked)
        {
            expCrn.Add(ExpedType.artifact);
            GameFeature gameFeature = GM.player.GetFeature(Feature.expedition);
            // The thresholds are nested, so artifact reaches two, three and four tickets at
            // expedition levels 8, 12 and 25.
            if (gameFeature.level >= 8)
            {
                expCrn.Add(ExpedType.artifact);
                if (gameFeature.level >= 12)
                {
                    expCrn.Add(ExpedType.artifact);
                    if (gameFeature.level >= 25)
                        expCrn.Add(ExpedType.artifact);
                }
            }
        }        
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.research) && GM.player.researchLab.GetNumResearchToUnlock(UnlockType.expedition) > 0)
        {
            expCrn.Add(ExpedType.research);
            // Up to four tickets: one base ticket, plus one at expedition level 15, one at
            // research level 15 and one at research level 20.
            if (GM.player.GetFeature(Feature.expedition).level >= 15) expCrn.Add(ExpedType.research);
            if (GM.player.GetFeature(Feature.research).level >= 15) expCrn.Add(ExpedType.research);
            if (GM.player.GetFeature(Feature.research).level >= 20) expCrn.Add(ExpedType.research);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.trollTower) && GM.player.expeditions.trollsFound < 10)
        {
            expCrn.Add(ExpedType.trollTower);
            // Up to three tickets: one base ticket, plus one at expedition level 25 and one at
            // garden level 15.
            if (GM.player.GetFeature(Feature.expedition).level >= 25) expCrn.Add(ExpedType.trollTower);
            if (GM.player.GetFeature(Feature.garden).level >= 15) expCrn.Add(ExpedType.trollTower);
        }
        if (GM.expeditionMgr.IsTypeUnlocked(ExpedType.computing))
        {
            expCrn.Add(ExpedType.computing);
            // Computing gets a second ticket at computing feature level 10.
            if (GM.player.GetFeature(Feature.computing).level >= 10)
                expCrn.Add(ExpedType.computing);
        }
        expedType = CustomFunx.GetRandomItemInList(expCrn);

        //lair needs to remember what world the lair gets to be in
        if (expedType == ExpedType.lair)
        {
            // World pool: worlds 1–3 once and world 4 twice, then both i and i − 1 for each
            // completed overworld level i from 5 upward. Example: a highest level of 6 gives
            // {1,2,3,4,4,5,4,6,5}, so world 4 holds 3 of 9 tickets and the newest world holds 1.
            List<int> worldListToPickFrom = new List<int>() { 1, 2, 3, 4, 4 }; //default is 1-4
            for (int i = 5; i <= GM.player.maps.GetHighestCompletedOverworldLevel(); i++)
            {
                worldListToPickFrom.Add(i);
                worldListToPickFrom.Add(i - 1);
            }
            addId = CustomFunx.GetRandomItemInList(worldListToPickFrom);
        }
    }

    public float DetermineRarityCostMult()
    {
        // Each step up in Rarity's integer value multiplies by 1.15. An integer value of 1 gives 1
        // and a value of 3 gives 1.3225.
        return Mathf.Pow(1.15f, (int)expedRarity - 1);
    }

    public ResourceType DetermineWhichResourceReward()
    {
        // Cumulative bands: wood 23%, ore 20%, ooze 19%, gems 14%, runestones 12% and prints 12%.
        double rolledOn = CustomFunx.GetRandomNumber(0, 1);

        if (rolledOn <= 0.23)
            return ResourceType.wood;
        else if (rolledOn <= 0.43)
            return ResourceType.ore;
        else if (rolledOn <= 0.62)
            return ResourceType.ooze;
        else if (rolledOn <= 0.76)
            return ResourceType.gems;
        else if (rolledOn <= 0.88)
            return ResourceType.runestones;
        else
            return ResourceType.prints;
    }

    //returns the mullet equivalent value of the resources that cost them to undertake the expedition
    public double GetResourceCost()
    {
        double cost = 0;
        foreach (Resource resource in costToUndertake)
        {
            // Sums the mullet equivalence of every cost line. The resource-family rewards in
            // CompleteExpedition divide this total by a per-type constant, so costlier expeditions
            // pay more.
            cost += CustomFunx.GetMulletEquivalence(resource);
        }
        return cost;
    }

    //mega switch statement, but not really.
    public List<int> GetPossibleResourceTiers(int topResTier)
    {
        // Returns a weighted pool of tier numbers whose repeated entries bias the draws toward
        // lower tiers. A topResTier of 2 or less gives {0,0,1}, and 3 gives {0,0,1,1,2}. Every
        // level from 6 up adds only 4s and 5s, so the tier never exceeds 5.
        List<int> listI3 = new List<int>() { 0, 0, 1 };

        if (topResTier >= 3)
        {
            listI3.Add(1);
            listI3.Add(2);
        }
        if (topResTier >= 4)
        {
            listI3.Add(2);
            listI3.Add(3);
        }
        if (topResTier >= 5)
        {
            listI3.Add(3);
            listI3.Add(4);
        }
        if (topResTier >= 6)
        {
            listI3.Add(4);
            listI3.Add(5);
        }
        if (topResTier >= 7)
        {
            listI3.Add(4);
            listI3.Add(5);
        }
        if (topResTier >= 8)
        {
            listI3.Add(4);
            listI3.Add(5);
        }
        if (topResTier >= 9)
        {
            listI3.Add(4);
            listI3.Add(5);
        }

        return listI3;
    }

    //mega switch statement, but not really.
    public List<ResourceBasicType> GetPossibleResourceTypes(int topResType)
    {
        // Returns a weighted pool of basic resource families. A value of 2 gives {ooze, wood}, 3
        // adds ore and wood, and turds first appear at 7. Values below 2 give an empty list. The
        // highest levels repeat blueprints, turds and ooze to lean the draws toward them.
        List<ResourceBasicType> listOReso = new List<ResourceBasicType>() { };

        if (topResType >= 2)
        {
            listOReso.Add(ResourceBasicType.ooze);
            listOReso.Add(ResourceBasicType.wood);
        }

        if (topResType >= 3)
        {
            listOReso.Add(ResourceBasicType.ore);
            listOReso.Add(ResourceBasicType.wood);
        }

        if (topResType >= 4)
        {
            listOReso.Add(ResourceBasicType.ore);
            listOReso.Add(ResourceBasicType.gems);
        }

        if (topResType >= 5)
        {
            listOReso.Add(ResourceBasicType.gems);
            listOReso.Add(ResourceBasicType.runestones);
        }
        if (topResType >= 6)
        {
            listOReso.Add(ResourceBasicType.runestones);
            listOReso.Add(ResourceBasicType.blueprints);
        }
        if (topResType >= 7)
        {
            listOReso.Add(ResourceBasicType.blueprints);
            listOReso.Add(ResourceBasicType.turds);
        }
        if (topResType >= 8)
        {
            listOReso.Add(ResourceBasicType.blueprints);
            listOReso.Add(ResourceBasicType.turds);
            listOReso.Add(ResourceBasicType.ooze);
        }
        if (topResType >= 9)
        {
            listOReso.Add(ResourceBasicType.blueprints);
            listOReso.Add(ResourceBasicType.turds);
            listOReso.Add(ResourceBasicType.ooze);
        }

        return listOReso;
    }

    public string GetRewardsDesc()
    {
        // Short reward summary for each type. Unlisted types fall back to a text that names the
        // enum value.
        switch (expedType)
        {
            case ExpedType.airshipParts: return "Various Airship Parts";
            case ExpedType.artifact: return "Discover an artifact";
            case ExpedType.barn: return "Various plants";
            case ExpedType.computing: return "Chips, compute, and/or components";
            case ExpedType.craftRecipe: return "Discover a crafting recipe";
            case ExpedType.crestQuest: return "Find some Quest Crests";
            case ExpedType.depot: return "Various basic tier 1 resources (oak logs, iron ore, etc)";
            case ExpedType.gems: return "Various types of gems";
            case ExpedType.mystery: return "Random rewards from an unlocked type";
            case ExpedType.joyride: return "Jack Squat *extra XP though";
            case ExpedType.lair: return "Various materials";
            case ExpedType.logs: return "Various types of logs";
            case ExpedType.mullets: return "Various types of mullets";
            case ExpedType.ooze: return "Various types of ooze";
            case ExpedType.ore: return "Various types of ore";
            case ExpedType.platMullets: return "Platinum Mullets";
            case ExpedType.portalKnowledge: return "Portal knowledge";
            case ExpedType.prints: return "Various types of prints";
            case ExpedType.research: return "Discover a research project";
            case ExpedType.ritualSite: return "Various items";
            case ExpedType.ruins: return "Equipment";
            case ExpedType.runestones: return "Various types of runestones";
            case ExpedType.sewer: return "Turds, crappy equipment";
            case ExpedType.tomb: return "Discover a book";
            case ExpedType.treasure: return "Various basic tier 2-6 resources";
            case ExpedType.trollTower: return "Discover a Troll";
            case ExpedType.well: return "Various blacksmith resources";
            default: return "Rewards needed for: " + expedType.ToString();
        }
    }

    public string GetTypeDesc()
    {
        // Display title for each type, with the same fallback pattern as the reward summary.
        switch (expedType)
        {
            case ExpedType.airshipParts: return "Plunder Airship Parts";
            case ExpedType.artifact: return "Pilfer Puzzling Pyramid";
            case ExpedType.barn: return "Busted Barn Break in";
            case ExpedType.computing: return "Help Hi-tech Hideout";
            case ExpedType.craftRecipe: return "Burgle Blacksmithing Bastion";
            case ExpedType.crestQuest: return "Harried Haunt Hunt";
            case ExpedType.depot: return "Raid Resource Repository";
            case ExpedType.gems: return "Mysterious Mine Mayhem";
            case ExpedType.joyride: return "Jalopy Joyride Jaunt";
            case ExpedType.lair: return "Pillage Monster Lair";
            case ExpedType.logs: return "Lighten Lumber Liability";
            case ExpedType.ooze: return "Scoop Sticky Slime";
            case ExpedType.ore: return "Visit Vigorous Volcano";
            case ExpedType.portalKnowledge: return "Portal Knowledge Pursuit";
            case ExpedType.mystery: return "Mystery Meandering Mission";
            case ExpedType.platMullets: return "Sack Stupid Sanctuary";
            case ExpedType.prints: return "Pester Printing Pals";
            case ExpedType.research: return "Loot Loathsome Laboratory";
            case ExpedType.ritualSite: return "Ransack Ritual Site";
            case ExpedType.ruins: return "Reconnoiter Rickety Ruins";
            case ExpedType.runestones: return "Runegate Requisition Request";
            case ExpedType.sewer: return "Search Suspicious Sewer";
            case ExpedType.mullets: return "Hairy Harvest Help";
            case ExpedType.tomb: return "Desecrate Decrepit Tomb";
            case ExpedType.treasure: return "Unearth Unknown Treasure";
            case ExpedType.trollTower: return "Scout Secluded Spire";
            case ExpedType.well: return "Investigate Inactive Well";
            default: return "Description needed for: " + expedType.ToString();
        }
    }

    public string GetTypeLongDesc()
    {
        // Picks one of up to four texts by longDesc. Where a type has fewer texts, the remaining
        // indices share its last one.
        switch (expedType)
        {
            case ExpedType.airshipParts:
                if (longDesc == 0)
                    return "A truck commonly used by Stupidologists to transport airship parts was seen broken down not too far from here.  Time to go see if they left anything behind.";
                else if (longDesc == 1)
                    return "You've received a tip about where an unattended airship parts transport truck is going to be in the near future.  Time to take a little trip and make that truck a lot lighter.";
                else if (longDesc == 2)
                    return "One of your heroes, before their heroic turn, once stole a truck full of sirship parts and drove it into a ditch.  Turns out, that turd-for-brains just remembered where they left, so let's take a trip, eh?";
                else
                    return "Why are all airship parts in trucks?  Why not cars or semi trailers?  Oh well, time to go find another random truck to feed your sproing and sprocket addiction.";
            case ExpedType.artifact:
                if (longDesc == 0)
                    return "Legends tell of a powerful artifact lost long ago when the world was new... well, newer, anyway.  Recent discoveries have provided clues to the whereabouts of this artifact - the basement of the Alamo, er, a pyramid.  Send a team to go find it.";
                else if (longDesc == 1)
                    return "A drunk hero was found babbling about some dumb pyramid he saw, but he couldn't find a way in so he left.  Pyramids often harbor powerful artifacts, so let's get searching for that thing, shall we?";
                else if (longDesc == 2)
                    return "Either the idiot who told you a story was hallucinating or they saw a pyramid not too far from here.  Time to look for it based on his lunatic ravings and hope you can find an artifact inside.";
                else
                    return "You've noticed some details that just don't add up about some babbling you've heard at the tavern recently.  The clues point to a pyramid and you think you have figured out where it is.  Time to go artifact hunting.";
            case ExpedType.barn:
                if (longDesc == 0)
                    return "Word in the tavern is that there exists a barn some distance from here that has the potential to house some useful plants for us.  Those trolls are hungry, let's go check!";
                else if (longDesc == 1)
                    return "Someone has apparently found the barn you were raised in, having no manners and all, and that barn should have some plants.  Let's go find the ancestral homeland!";
                else if (longDesc == 2)
                    return "A strangely well kept barn was noticed on a recent expedition.  Most barns are decrepit these days, so this barn must have something worthwhile in it.  Time to go see.";
                else
                    return "A barn with light coming from it has been noticed a ways from here.  That means there must be something there, and that something should be our something, if you know what I mean.";
            case ExpedType.computing:
                switch (longDesc)
                {
                    case 0: return "Scouts have discovered an underground computing center.  The nerds holed up in there seem to be in desperate need of supplies.  If you bring them a few things, I bet they'll reward you.";
                    case 1: return "A super nerd just showed up at the fortress.  He is a part of a group of hackers fighting the Stupidologists and they need some supplies.  He says if you bring them supplies they'll pay you in nerd stuff.";
                    case 2: return "A worker passed by a mysterious mound with a door on the way here.  Sometimes people wearing super thick glasses and pocket protectors would come in and out talking about how they were running out of resources.  We should help them.";
                    default: return "The tavernkeeper overheard a visiting hero blabbing about how they gave a bunch of nerds some turbo wedgies on the way here.  We could bring them some stuff to help them unwedgie themselves and maybe we'll get a reward!";
                }
            case ExpedType.craftRecipe:
                // Only three texts, so longDesc 2 and 3 both show the last one.
                if (longDesc == 0)
                    return "Blacksmithing shops were common for a time until people starting making too many weapons and the Stupidologists destroyed most of them.  You think you know where one was and maybe it has clues on how to make better gear.  Time to find out.";
                else if (longDesc == 1)
                    return "A deserted blacksmithing shop has been spotted in the distance on a previous expedition.  You should send a new team to see if anything was left behind that you can use in your fight against the Stupidologists.";
                else
                    return "A house you saw recently looked like it belonged to one of those doomsday preppers.  I bet there was something good stashed there, you should send a crew to check it out.";
            case ExpedType.crestQuest:
                switch (longDesc)
                {
                    case 0: return "Rumors swirl of an apparition terrorizing folk in a far off place.  The thing seems obsessed with guarding its treasure from the Stupidologists.  Perhaps if you can find it, you can convince it to lead you to the stash to help you in your fight.";
                    case 1: return "A mysterious ghost has been spotted far from here, but efforts to interact with it in any way have been futile.  Send a team to track it down - it is still here because it has unfinished business, and that unfinished business is probably treasure!";
                    case 2: return "A whiny wraith has been spotted out and about, always babbling on about its name, favorite color, and quest.  It must have died while questing - maybe if you're lucky it died after getting a bunch of quest crests and it'll lead you to them... if you don't get driven crazy by all the whining first.";
                    default: return "A sarcastic spectre has been harrasing everyone who passes by in a far flung area a worker just told you about.  It tells everyone that can hear about how no one will ever find its stash.  Sounds like a challenge that you are up for.  Go tell that spectre about your various boils and warts until it gives up the location.";
                }
            case ExpedType.depot:
                if (longDesc == 0)
                    return "Explorers have found a Stupidologists depot building filled to the brim with a variety of resources.  It is lightly guarded and ripe for raiding.  Let's go snag what we can without getting into a fight and return with the spoils.";
                else if (longDesc == 1)
                    return "After getting lost for days, an explorer found a shed with some reasources inside.  He was probably drunk, but it seems worth taking a look at";
                else if (longDesc == 2)
                    return "Rumors tell of a building far from here used as storage for the resources vital to your expansion.  You should go see about stealing all that stuff.";
                else
                    return "A depot building has been discovered that appears to be key to Stupidologist operations.  You should go steall that stuff to mess up their plans and get richer while you are at it!";
            case ExpedType.gems:
                switch (longDesc)
                {
                    case 0: return "A friendly mine reports being haunted by ghosts and no one is willing to work down there.  Send some stout annoying folk to either prove there are no ghosts, or annoy them away if there are.";
                    case 1: return "A mine out in the boondocks has come under siege from a few monsters.  Heroes probably aren't necessary - a loud rickety cart with people banging on stuff should do the trick and scare them off.  There will be rewards if you can manage it.";
                    case 2: return "An allied mine has suffered a cave in and needs a cart and some strong hands to move the debris out of the way and get producing again.  You might not have strong hands, but you have a cart, so let's go!";
                    default: return "There has been a murder at a distant mine.  They humbly request an outside perspective to help them figure out who might have done it.  I doubt your idiot explorers can help, but no harm trying!";
                }
            case ExpedType.joyride:
                if (longDesc == 0)
                    return "This expedition team has been getting really bored lately with all the dumb tree stumps and resource shacks and requests a trip to go check out the local flora and fauna and maybe get wasted by one of those stumps";
                else if (longDesc == 1)
                    return "Think party boat, but instead of a cool boat it is a lame wagon and you get the idea.  Wander around, get lost, have fun, learn lessons, that sort of thing.";
                else if (longDesc == 2)
                    return "Not all who wander are lost, but these tools fully expect to both wander and get lost, but they'll be back with extra experience eventually.";
                else
                    return "When you live in this dumpster, blowing off some steam means climbing into a cart and wandering this toilet of a world for a while.";
            case ExpedType.lair:
                // Lair texts embed addId and its world name, so addId must already be set when one
                // of these is shown.
                if (longDesc == 0)
                    return "A monster has been seen eating many an adventuring hero and hording their possessions in its lair in world " + addId + ", " + CustomFunx.GetWorldName(addId) + ".  We're going to sneak in while it is out and loot us some stuff.  Give us the cash to fund our journey!";
                else if (longDesc == 1)
                    return "An explorer spoke of a time he was knock out by a monster and drug to it's lair in world " + addId + ", " + CustomFunx.GetWorldName(addId) + ".  He woke us and run away, but not before noticing there was some nice stuff inside.  Sounds legit, let's go get some.";
                else if (longDesc == 2)
                    return "A rando NPC too insignificant to get a name told one of your heroes about a monster lair they saw recently in world " + addId + ", " + CustomFunx.GetWorldName(addId) + ".  Maybe we should send a team to go check it out!";
                else
                    return "You know what sounds awesome?  Sneaking into a powerful monster's lair in world " + addId + ", " + CustomFunx.GetWorldName(addId) + ", and stealing its stuff.  Let's do that, we're feeling lucky.";
            case ExpedType.logs:
                switch (longDesc)
                {
                    case 0: return "Word has reached the fortress that a distant lumberyard sympathetic to the cause is in dire need of help to transport logs to places in need.  If you can send help, the lumberyard will certainly see you off with some of its wood.";
                    case 1: return "A lumberyard out in the boonies has come under siege from a few monsters.  Heroes probably aren't necessary - a loud rickety cart with people banging on stuff should do the trick and scare them off.  There will be rewards if you can manage it.";
                    case 2: return "The last worker that arrived passed a lumberyard on the way that had a bunch of excess logs piled all over the place.  I bet if you can get a team there in time, you'll be able to avail yourselves of some of those logs at a modest cost.";
                    default: return "A lumberyard that is allied against the Stupidologists is way behind in its production.  It could use some manpower and transportation to get back on track.  If you help, they'll be willing to pay you generously in logs, and not the kind that come from butts.";
                }
            case ExpedType.portalKnowledge:
                switch (longDesc)
                {
                    case 0: return "A drunk rando showed up the tavern lately telling stories of an elementary school he holed up in for a while on his way here.  Perhaps you can find some maps to study and gain some portal knowledge there.";
                    case 1: return "Your adventurers took note of a school-looking building off in the distance during a recent jaunt.  Sounds like a place to study up on some maps to gain some portal knowledge and make your portal master happy.";
                    case 2: return "An old worker who went to college for engineering way back before the fall believes they remember where that college is.  Time to take a trip there and hopefully collect some knowledge... portal knowledge, that is. ";
                    default: return "A hero mentioned that they know of a place of learning that had lots of books in it.  They haven't been there in a long time, but since no one reads books anymore, they are probably still there, go check and mayeb gain some portal knowledge.";
                }
            case ExpedType.mystery:
                if (longDesc == 0)
                    return "Some random drunk dude said 'something' was out there at this particular place.  He passed out and doesn't seem to plan on reviving anytime soon.  Why not go see what this something is?";
                else if (longDesc == 1)
                    return "A worker was messing around with a ouija board and is totally sure it told them to go check out these coordinates because 'for sure' something is there.  Maybe go see?";
                else if (longDesc == 2)
                    return "One of your douche heroes had a dream where there was some awesome stuff at this one place... but they can't remember exactly what this awesome stuff was.  I guess go waste some time?";
                else
                    return "When you just don't know what to do, blindfold yourself and spin in cicrles and head out to who knows where.  Maybe you'll find something cool.  Maybe you'll find something dumb.  Just call me maybe.";
            case ExpedType.ooze:
                switch (longDesc)
                {
                    case 0: return "A distant crater that a stinky green ogre uses as a tub has turned into a vat of ooze.  Go harvest as much as your cart can carry and bring it back, pronto!";
                    case 1: return "A naturally occuring vat of ooze has been discovered in the borderlands.  Send a team to go harvest some of that before a crazy clown gang eats it or something.";
                    case 2: return "A slimy hot spring has bubbled up out in the wastelands.  Chances are good that some usable ooze can be harvested from it if we move quickly.  Go on, git!";
                    default: return "Pools of multicolored sludge have been observed by travelers far off to the southnorth.  Time to follow those directions and go find some extra ooze for the cause!";
                }
            case ExpedType.ore:
                switch (longDesc)
                {
                    case 0: return "Volcanoes are always surrounded by the neatest ore recently belched up from the earth.  This one seems especially promising.  Better check it out before someone else gets there first!";
                    case 1: return "A new volcano just popped out of the ground, and wherever volcanoes are, there is ore to be had.  So go had that ore already!";
                    case 2: return "An allied ore collector send word about a distant volcano that he could use help in collecting ore from.  He'll split the gains with you fairly, at least, that is what he claims.  If he reneges, you could always push him in.";
                    default: return "A hot new stinky volcano, dubbed Volcanus, has just popped up in some swamplands and it undoubtedly has some sweet ore around it.  Go forth and get that sweet ore while avoiding the death stench!";
                }
            case ExpedType.platMullets:
                switch (longDesc)
                {
                    case 0: return "Rumor tells of a Stupidologist sanctuary some ways away that is extorting platinum mullets from the people.  Time to steal from those rich douches and give the proceeds to worthless drunk heroes!";
                    case 1: return "Apparently a Stupidologist sanctuary some distance from here has started to torrorize the populace with your exploits and are demanding platinum mullets for protection.  I think those sweet, sweet platinum mullets need liberation!";
                    case 2: return "A hero mentioned that on the way here he was harassed by some Stupidologists near a sanctuary and had to give up their last platinum mullet to escape.  Time to make those platinum mullets escape into your bank account, amirite?";
                    default: return "A worker who recently showed up told a story about how they were imprisoned in a Supidologist sanctuary and how he once saw they had a cache of platinum mullets there.  It is clear what we need to do.";
                }
            case ExpedType.prints:
                switch (longDesc)
                {
                    case 0: return "A distant printery is on the ropes and needs supplies.  If you can deliver them in time, they'll give you a variety of prints as payment.  Let's go help the dorks!";
                    case 1: return "A famous printery is having a \"buy one, get the one you bought\" sale that we can't pass up.  Take some resources over there and buy us some prints!";
                    case 2: return "A printery out in BFE has come under siege from a few monsters.  Heroes probably aren't necessary - a loud rickety cart with people banging on stuff should do the trick and scare them off.  There will be rewards if you can manage it.";
                    default: return "A juicy rumor says there is a printery out there that is overflowing with various prints and a quick cart by looting could result in some nice gains.  Let's get looting!";
                }
            case ExpedType.research:
                if (longDesc == 0)
                    return "A scrap of paper a hero found on the side of the road spoke of a research facility with clues to its location.  Perhaps you can find some clues for additional research projects of your there.  Better get a move on before the Stupidologists move it!";
                else if (longDesc == 1)
                    return "An investigation has revealed the location of a once-secret but now deserted Stupidologist research lab.  In their arrogance, you bet they left something behind we can use for our projects.  Time to see if that bet will pay off.";
                else if (longDesc == 2)
                    return "Stupidologists are not above experimenting on anything and anyone, but when their work is done, they move on.  A former lab's location has been revealed by a newly arrived worker.  Send a team and see what they can find.";
                else
                    return "In the land that OSHA forgot, laboratories are death traps.  This one is probably abondoned because it killed those who worked there.  So that's means it is unguarded!  Go plunder that booty!";
            case ExpedType.ritualSite:
                if (longDesc == 0)
                    return "Stupidologists have a some weird rituals they perform at special sites.  These sites often have loot around them.  We've found a new one and we'd like to go investigate it.";
                else if (longDesc == 1)
                    return "We found a pretty active ritual site that might not have anything to pilfer, but at least we could spell 'You Suck' on the stone table with our own poop.  Maybe we'll get lucky and also find something useful.";
                else if (longDesc == 2)
                    return "A drunk hero at the tavern gave us a solid lead on the location of a new ritual site.  If we're careful we can sneak in, steal some stuff, and be gone before anyone is the wiser.";
                else
                    return "Stupidologists just finished construction of a new ritual site and security has not arrived yet so it is ripe for plunder.  Time to sneak in and steal stuff.";
            case ExpedType.ruins:
                if (longDesc == 0)
                    return "Crumbled remains of structures from the old world abound.  One has been found that seems like it could have valuable items hidden within.  Please fund this expedition so we can go take a look.";
                else if (longDesc == 1)
                    return "Everyone likes wandering around broken down buildings and breaking whatver windows are left and such. Yeah, there might be monsters, but that is part of the fun.  Let's go investigate a derelict building!";
                else if (longDesc == 2)
                    return "You've heard about an old building that looks like it might have been an armory or a Wal-Mart of something, time to go check it out.";
                else
                    return "If we're lucky, these ruins will have boxes of twinkies in the basement.  If we're unlucky, we'll find a decent sword or something.  If we're super unlucky, we'll find syphillis.";
            case ExpedType.runestones:
                switch (longDesc)
                {
                    case 0: return "A friendly runegate a ways off had their gate close unexpectedly and suddenly.  Apparently, they need some extra folks to head out there and fart on it a lot to open it back up.  Finally, something your explorers were born to do.  Onward!";
                    case 1: return "A runegate out in the sticks has come under siege from a few monsters.  Heroes probably aren't necessary - a loud rickety cart with people banging on stuff should do the trick and scare them off.  There will be rewards if you can manage it.";
                    case 2: return "An allied runegate has been jammed (with raspberry) and it need a volunteer to get unjammed.  They just need a cart full of idiots and some supplies to go through it and come back.  If it works you'll get stoned... I mean, you'll get some stones.";
                    default: return "A rumor has come in that a runegate exists out there that hasn't been harvested in a while and runestones are just piled all over waiting to be looted.  Time to get a move on and loot those stones!";
                }
            case ExpedType.sewer:
                switch (longDesc)
                {
                    case 0: return "Most sewers just stink and that's it.  This sewer you are hearing about REALLY stinks.  And not just the smell - something is wrong with the aura of the place.  Time to investigate.";
                    case 1: return "It seems like it is time for a field trip to the place where turds go to die.  There might be some valuable turds and crappy equipment down there, so get moving!";
                    case 2: return "So this is what it has come to.  You are sending people who are your allies, who has chosen to follow your lead... into the sewers... for what?  What have you become?  Oh well, let's do this thing.";
                    default: return "Aside from the smell... and all the bugs, rats, and turds... sewers are actually pretty rad places, full of secrets and treasure.  Grab those nose plugs and go find some of that!";
                }
            case ExpedType.mullets:
                switch (longDesc)
                {
                    case 0: return "An allied mullet farm has become an overgrown tangle of dandruff ridden knots.  Send a crew to help comb that out and the farmer will almost certainly give us a reward for helping out.";
                    case 1: return "A mullet farm that is friendly to the cause has sent out a call for help.  They have too much hair and not enough hands to farm it.  Send a crew to help out and come back with some of the proceeds.";
                    case 2: return "A mullet farm out in the hinterlands has come under siege from a few monsters.  Heroes probably aren't necessary - a loud rickety cart with people banging on stuff should do the trick and scare them off.  There will be rewards if you can manage it.";
                    default: return "An overgrown and possibly abandoned mullet farm has been spotted.  There are mullets to be had there, maybe a whole bunch of them.  Send a crew to go collect before hte Stupidologists get there and burn it down.";
                }
            case ExpedType.tomb:
                if (longDesc == 0)
                    return "Stupidologists often bury their highest ranking members with valuables.  Explorers have found an out of the way tomb that seems like an easy mark.  Not an ideal task, but saving the world requires doing unclean things at times.";
                else if (longDesc == 1)
                    return "Dead people definitely don't need stuff, but sometimes they're buried with stuff, which makes no sense.  Let's go take the stuff from the dead people that don't need stuff!";
                else if (longDesc == 2)
                    return "We might have found an undisturbed tomb from the old world.  Such things could contain powerful objects or dazzling riches.  It is a gross job, but the fight against the stupidologists makes us desperate.";
                else
                    return "An explorer noticed something about a tomb they passed by that doesn't pass the smell test... and not just because it had a rotting corpse in it.  Go take a peek.";
            case ExpedType.treasure:
                if (longDesc == 0)
                    return "Explorers have heard many rumors of a hidden treasure in a far away land. They think they have enough clues to find it if you fund the trip.";
                else if (longDesc == 1)
                    return "After a long night at the tavern, an explorer found an ale-soaked napkin with a map on it.  Must be treasure, let's go look!";
                else if (longDesc == 2)
                    return "Shiny stuff!  Bling!  Moolah!  There is treasure to be had out there and we're going to go find it somehow some way.";
                else
                    return "A worker that just showed up spoke about the MOAT - Mother of all Treasures - and they have a rough sketch of where it was.  Get a move on!";
            case ExpedType.trollTower:
                // Only two texts: longDesc 0, and everything else.
                if (longDesc == 0)
                    return "A distress call has been heard coming from a tower in the distance.  Your explorers are convinced that it is a damsel in distress that needs rescuing, so sure, you authorize a trip out there.  What is the worst that can happen?";
                else
                    return "Some weirdo passing through the tavern talked about his girlfriend that he keeps locked up in a tower some distance form here.  That is a super jerk move, so get a crew together and go rescue her!";
            case ExpedType.well:
                if (longDesc == 0)
                    return "One of your explorers got a little sick while out on an excursion and barfed into an old well.  They just remembered that there was something shiny down at the bottom of it and described where it might be able to be found.  Time to check it out.";
                else if (longDesc == 1)
                    return "A common place to hide valuables is the bottom of a well and a sharp-eyed explorer noticed a good candidate for just such a cache recently.  Better hurry before the Stupidologists find it!";
                else if (longDesc == 2)
                    return "You have a lead on an old well that might have something in it.  If not, at least you can take a swig of dirty gross well water while you're there.";
                else
                    return "Well, well, well, it is time to go check out a well, but only if everyone is well and truly feeling well, I guess?";
            default: return "No description for " + expedType.ToString() + " long desc #" + longDesc;
        }
    }
    public void SetPrepTime(GameManager GM, ExpeditionTeam team)
    {
        // Fills prepTimeLeft from the team. CalcTimeRemaining in underway mode counts only the
        // prep time stored here.
        prepTimeLeft = team.GetPrepTime(GM);
    }
}
