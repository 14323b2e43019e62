/*
 * Holds one generated quest: its kind (type plus a typeID target), rarity, required amount,
 * progress so far and reward, and turns those into text and an icon for display. Generation reads
 * this.type and this.rarity, so both must be set first; DetermineRarity is one way to set the
 * rarity. DetermineValueRequired then rolls a per-type requirement from a tier-scaled random range
 * and the player's feature levels. It ends by calling DetermineReward with the percentile and
 * multiplier it derived. The Apply methods are the progress hooks, and the three description and
 * sprite methods read the same type and typeID that generation stored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity serializes the public fields below, so they are the whole persisted state of a quest; the
/// methods keep no other data.
/// </summary>
[System.Serializable]
public class Quest
{
    /// <summary>
    /// Selects the branch taken in every switch in this class and decides which Apply calls count
    /// toward progress.
    /// </summary>
    public QuestType type;
    /// <summary>
    /// Its meaning depends on type: an enemy id for kill, a ResourceType value cast to int for
    /// resource, an item id for usable, material and equipment, and a component id for component.
    /// Only those branches of DetermineValueRequired write it; other types leave whatever value it
    /// already had.
    /// </summary>
    public int typeID;

    /// <summary>
    /// Grows through the Apply methods; nothing here caps it at progressRequired, so it can run
    /// past the target.
    /// </summary>
    public double currentProgress;
    /// <summary>
    /// Filled by DetermineValueRequired, which rounds it up to a whole number as its last step.
    /// </summary>
    public double progressRequired;
    /// <summary>
    /// Scales both the requirement and the reward through CustomFunx.GetQuestRarityMod. It also
    /// picks the row of the login table and appears by name in the equipment descriptions.
    /// </summary>
    public Rarity rarity;
    /// <summary>
    /// After DetermineReward this is a whole number of at least 1.
    /// </summary>
    public double reward;

    public bool turnedIn;

    /// <summary>
    /// Leaves every field at its zero value; the Determine methods or deserialization fill them in
    /// afterwards.
    /// </summary>
    public Quest()
	{
	}

    /// <summary>
    /// Overwrites currentProgress with amount instead of adding to it, so the caller must pass the
    /// absolute progress. It checks neither type nor typeID, unlike the incrementing methods below.
    /// </summary>
    public void ApplyProgress(double amount)
    {
        this.currentProgress = amount;
    }

    /// <summary>
    /// Adds progress (1 when omitted) only when the quest's type matches. typeID is ignored, which
    /// suits count-style types such as crit or dodge, where any occurrence counts.
    /// </summary>
    public void ApplySpecificProgress(QuestType type, double progress = 1)
    {
        if (this.type == type)
            this.currentProgress += progress;
    }

    /// <summary>
    /// Both the type and the exact enemy id must match. For example, ApplyKill(7) on a kill quest
    /// with typeID 7 adds 1, while the same call on a killAny quest adds nothing.
    /// </summary>
    public void ApplyKill(int enemyID, int amount = 1)
    {
        if (this.type == QuestType.kill && typeID == enemyID)
            this.currentProgress += amount;
    }

    /// <summary>
    /// The resource is compared by its enum value cast to int. This matches how the resource branch
    /// of DetermineValueRequired stores (int)rType in typeID.
    /// </summary>
    public void ApplyResource(ResourceType res, double amount)
    {
        if (this.type == QuestType.resource && typeID == (int)res)
            this.currentProgress += amount;
    }

    /// <summary>
    /// General form of the two methods above: type and typeID must both match before progress is
    /// added.
    /// </summary>
    public void ApplyTypeIdProgress(QuestType type, int typeID, double progress)
    {
        if (this.type == type && this.typeID == typeID)
            this.currentProgress += progress;
    }

    /// <summary>
    /// Picks this.rarity by trying slots from the rarest down, each with its own random roll.
    /// maxRarity decides how many high slots can succeed, and incUpgrade and the global questRarity
    /// mod multiply every chance. With maxRarity 0 the rarity is fixed and no roll is made.
    /// </summary>
    public void DetermineRarity(int maxRarity, double incUpgrade, GameManager GM)
    {
        // Applied to every chance below. A value of 2 doubles each slot's odds, and any product of
        // 1 or more makes that slot win outright.
        double globMod = GM.GetGlobalModValue(GlobalModTypes.questRarity);

        // Ten slots, where index i stands for (Rarity)(9 - i). Slots left at 0 can never succeed,
        // since a roll is never below 0. Index 9 holds 1.00 and is the fallback to (Rarity)0 when
        // every higher slot misses.
        List<double> rarityChanceRanges = new List<double>()
        {
            0,
            0,
            0,
            0,
            0,
            0,
            0,
            0,
            0,            
            1.00            
        };

        // Each case enables a few more high slots, counting down from index 8; a higher maxRarity
        // unlocks rarer indexes and raises the odds of the existing ones.
        switch (maxRarity)
        {
            // No roll: the rarity is forced to crappy and the method exits, so incUpgrade and
            // globMod do nothing here.
            case 0:
                this.rarity = Rarity.crappy;
                return;                
            case 1:                
                // Only one extra slot. With incUpgrade 1 and globMod 1 there is a 20% chance of
                // (Rarity)1; otherwise the loop falls through to index 9 and (Rarity)0.
                rarityChanceRanges[8] = 0.2 * incUpgrade * globMod;                
                break;
            case 2:
                // Index 7 is tried before index 8. With incUpgrade 1 and globMod 1, P((Rarity)2)
                // is 0.10, P((Rarity)1) is 0.9 × 0.2 = 0.18, and the remaining 0.72 falls through
                // to (Rarity)0.
                rarityChanceRanges[7] = 0.1 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.2 * incUpgrade * globMod;
                break;
            case 3:
                rarityChanceRanges[6] = 0.09 * incUpgrade * globMod;
                rarityChanceRanges[7] = 0.14 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.2 * incUpgrade * globMod;
                break;
            case 4:
                rarityChanceRanges[5] = 0.07 * incUpgrade * globMod;
                rarityChanceRanges[6] = 0.1 * incUpgrade * globMod;
                rarityChanceRanges[7] = 0.14 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.2 * incUpgrade * globMod;
                break;
            case 5:
                rarityChanceRanges[4] = 0.06 * incUpgrade * globMod;
                rarityChanceRanges[5] = 0.1 * incUpgrade * globMod;
                rarityChanceRanges[6] = 0.12 * incUpgrade * globMod;
                rarityChanceRanges[7] = 0.16 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.2 * incUpgrade * globMod;
                break;
            case 6:
                rarityChanceRanges[3] = 0.05 * incUpgrade * globMod;
                rarityChanceRanges[4] = 0.1 * incUpgrade * globMod;
                rarityChanceRanges[5] = 0.12 * incUpgrade * globMod;
                rarityChanceRanges[6] = 0.14 * incUpgrade * globMod;
                rarityChanceRanges[7] = 0.17 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.2 * incUpgrade * globMod;
                break;
            case 7:
                rarityChanceRanges[2] = 0.04 * incUpgrade * globMod;
                rarityChanceRanges[3] = 0.08 * incUpgrade * globMod;
                rarityChanceRanges[4] = 0.12 * incUpgrade * globMod;
                rarityChanceRanges[5] = 0.14 * incUpgrade * globMod;
                rarityChanceRanges[6] = 0.16 * incUpgrade * globMod;
                rarityChanceRanges[7] = 0.18 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.20 * incUpgrade * globMod;
                break;
            case 8:
                // From this case on, index 1 is reachable, which maps to (Rarity)8.
                rarityChanceRanges[1] = 0.02 * incUpgrade * globMod;
                rarityChanceRanges[2] = 0.045 * incUpgrade * globMod;
                rarityChanceRanges[3] = 0.09 * incUpgrade * globMod;
                rarityChanceRanges[4] = 0.14 * incUpgrade * globMod;
                rarityChanceRanges[5] = 0.16 * incUpgrade * globMod;
                rarityChanceRanges[6] = 0.20 * incUpgrade * globMod;
                rarityChanceRanges[7] = 0.22 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.25 * incUpgrade * globMod;
                break;
            // Reached for 9 and above, and also for negative maxRarity values. This is the only
            // case that enables index 0, the rarest slot, which maps to (Rarity)9.
            default:
                rarityChanceRanges[0] = 0.01 * incUpgrade * globMod;
                rarityChanceRanges[1] = 0.025 * incUpgrade * globMod;
                rarityChanceRanges[2] = 0.05 * incUpgrade * globMod;
                rarityChanceRanges[3] = 0.1 * incUpgrade * globMod;
                rarityChanceRanges[4] = 0.15 * incUpgrade * globMod;
                rarityChanceRanges[5] = 0.18 * incUpgrade * globMod;
                rarityChanceRanges[6] = 0.22 * incUpgrade * globMod;
                rarityChanceRanges[7] = 0.24 * incUpgrade * globMod;
                rarityChanceRanges[8] = 0.27 * incUpgrade * globMod;
                break;
        }

        // A fresh roll is taken for every index, so the chance for a lower slot applies only after
        // all rarer slots have missed. The effective odds of index 8 are its listed value times
        // the product of (1 - chance) over indexes 0 to 7.
        for (int i = 0; i < rarityChanceRanges.Count; i++)
        {
            // If no comparison succeeds, including the 1.00 slot at index 9, the loop ends and
            // this.rarity keeps whatever value it had before the call.
            if (CustomFunx.GetRandomNumber(0.00, 1.00) < rarityChanceRanges[i])
            {
                // Converts slot position to rarity: i = 8 gives (Rarity)1 and i = 0 gives
                // (Rarity)9.
                this.rarity = (Rarity) (9 - i);
                return;
            }
        }        
    }

    /// <summary>
    /// Sets this.reward from the tier, the player basis, the roll percentile, a per-type extra
    /// multiplier, the rarity and quest upgrade 6. DetermineValueRequired calls it with percentile
    /// in the 0 to 0.5 range whenever its targetBasis lies inside the range it rolled from.
    /// </summary>
    public void DetermineReward(GameManager GM, QuestTier tier, double percentile, double basis, double extraMult)
    {
        // Squeezes the percentile into a narrow band: 0 becomes sqrt(0.5) ≈ 0.707, 0.25 becomes
        // sqrt(0.625) ≈ 0.791, and 0.5 becomes sqrt(0.75) ≈ 0.866. A lucky roll therefore raises
        // the reward by at most about 22%.
        percentile = System.Math.Sqrt(1-(1-percentile)/2);
        // Any tier not listed in the switch keeps 1.00.
        double tierMod = 1.00;
        switch(tier)
        {
            case QuestTier.daily:
                tierMod = 0.85;
                break;
            case QuestTier.weekly:
                tierMod = 1.50;
                break;
            case QuestTier.monthly:
                tierMod = 2.50;
                break;
        }
        // Dampens basis with ^0.15 and extraMult with ^0.4. For example, daily, basis 4.4 (^0.15 ≈
        // 1.249), percentile 0.25 (→ 0.791), extraMult 1, rarity mod 1 and upgrade 1 give 0.85 ×
        // 1.249 × 0.791 ≈ 0.84. That floors to 0 before the clamp below; the same quest on the
        // monthly tier floors to 2.
        this.reward = System.Math.Floor(tierMod * System.Math.Pow(basis, 0.15) * percentile * System.Math.Pow(extraMult, 0.4) * CustomFunx.GetQuestRarityMod(this.rarity) * GM.player.quester.GetQuestUpgrade(6).value);

        // Clamps the reward to at least 1, so a small product after Floor still pays something.
        if (this.reward < 1)
            this.reward = 1;
    }

    /// <summary>
    /// Builds progressRequired, and usually typeID, for the current type and tier. Most branches
    /// pick a base range, multiply both ends by a random tier factor for weekly and monthly, roll
    /// targetBasis inside it, and multiply by a damped player basis, feature bonuses and the rarity
    /// mod. It then derives the percentile, applies the global requirement mod, calls
    /// DetermineReward and rounds the requirement up. this.type and this.rarity must be set before
    /// the call.
    /// </summary>
    public void DetermineValueRequired(QuestTier tier, GameManager GM)
    {
        // playerBasis grows with the quest feature: for instance level 3 plus an XP percentage of
        // 0.4 gives 4.4. Most formulas raise it to a small power, so progress in this feature only
        // slowly raises requirements.
        GameFeature q = GM.player.GetFeature(Feature.quests);
        double playerBasis = 1 + q.level;
        playerBasis += q.GetXpPercentage();

        // Assigned only after the switch, from whatever minBasis, maxBasis and targetBasis the
        // chosen branch left behind.
        double percentile;

        // These defaults survive in branches that never set them (component, equipment, intervene,
        // login). Those branches get a percentile of (1.5 - 1) / (2 - 1) / 2 = 0.25 and, unless
        // they change extraMult, a multiplier of 1.
        double extraMult = 1.00;
        double minBasis = 1.00;
        double maxBasis = 2.00;
        double targetBasis = 1.50;        

        // Cases share one block scope, so locals such as mult, highestOverWorld,
        // modHighestOverWorld and worldChoice are declared in earlier cases and reused in later
        // ones. Moving or deleting the declaring case would stop the later cases from compiling.
        switch (this.type)
        {            
            // Example: a daily quest rolls its target in 2000–4000. A weekly factor of 4 turns
            // that into 8000–16000 before the roll.
            case QuestType.alchemyConvert:
                minBasis = 2000.00;
                maxBasis = 4000.00;

                // Declared here and reused by many later cases. Each case assigns mult before
                // reading it, which satisfies definite assignment.
                double mult;
                switch (tier)
                {
                    // Daily has no case here, so daily quests keep the unscaled range.
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.00, 5.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(12.00, 15.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                // Each alchemy level adds 10%: level 5 gives 1.5. The raw value feeds the
                // requirement below, and DetermineReward raises it to the power 0.4.
                extraMult = 1.00 + GM.player.GetFeature(Feature.alchemy).level * 0.1;
                // Worked example: basis 4.4 (^0.30 ≈ 1.56), target 3000, extraMult 1.5 and rarity
                // mod 1 give about 7019 once the final Ceiling runs, assuming a global requirement
                // mod of 1. The percentile for that roll is (3000 - 2000) / 2000 / 2 = 0.25.
                this.progressRequired = System.Math.Pow(playerBasis, 0.30)*targetBasis*extraMult*CustomFunx.GetQuestRarityMod(this.rarity);
                
                break;
            // The required amount is shown through FormatTime_D_H_M_S in GetQuestDescription, so
            // it is a duration rather than a count.
            case QuestType.blessed:
                minBasis = 30000;
                maxBasis = 50000;
                double blessMult;
                switch (tier)
                {
                    case QuestTier.weekly:
                        blessMult = CustomFunx.GetRandomNumber(2.50, 4.50);
                        minBasis *= blessMult;
                        maxBasis *= blessMult;
                        break;
                    case QuestTier.monthly:
                        blessMult = CustomFunx.GetRandomNumber(11.00, 14.50);
                        minBasis *= blessMult;
                        maxBasis *= blessMult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                // A weaker bonus than alchemy: 3% per blessings level. The undamped value also
                // reaches DetermineReward.
                extraMult = 1.00 + GM.player.GetFeature(Feature.blessings).level * 0.03;
                this.progressRequired = System.Math.Pow(playerBasis, 0.15) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);

                // Caps the requirement by tier after rarity scaling: 525000 for daily, 3,675,000
                // for weekly and 14,700,000 for monthly. The weekly and monthly caps are 7 and 28
                // times the daily one.
                switch (tier)
                {
                    case QuestTier.daily:
                        if (progressRequired > 525000)
                            progressRequired = 525000;
                        break;
                    case QuestTier.weekly:
                        if (progressRequired > 525000 * 7)
                            progressRequired = 525000 * 7;
                        break;
                    case QuestTier.monthly:
                        if (progressRequired > 525000 * 28)
                            progressRequired = 525000 * 28;
                        break;
                }
                break;
            // Five types share one range and formula; only the feature that drives extraMult
            // differs between them.
            case QuestType.brew:
            case QuestType.distill:
            case QuestType.donate:
            case QuestType.disposal:
            case QuestType.marketplacePurchase:
                minBasis = 10.00;
                maxBasis = 20.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.00, 5.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(10.00, 14.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                // Disposal scales with the bazaar level, while the other four types in this group
                // scale with the apothecary level.
                if (this.type == QuestType.disposal)
                    extraMult = 1.00 + GM.player.GetFeature(Feature.bazaar).level * 0.1;
                else
                    extraMult = 1.00 + GM.player.GetFeature(Feature.apothecary).level * 0.1;
                // The raw extraMult goes into the requirement here; its square root is taken on
                // the next line.
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);
                // This is the value passed to the reward. Apothecary level 10 gives extraMult 2,
                // so the requirement doubles. The reward factor becomes 2^0.5 raised to 0.4 in
                // DetermineReward, which is 2^0.2 ≈ 1.149.
                extraMult = System.Math.Pow(extraMult, 0.50);
                break;            
            case QuestType.cancel:
            case QuestType.concentrate:
                minBasis = 35.00;
                maxBasis = 70.00;

                // Only monthly quests get a larger range here; daily and weekly share the unscaled
                // 35–70.
                if (tier == QuestTier.monthly)
                {
                    mult = CustomFunx.GetRandomNumber(3.00, 4.00);
                    minBasis *= mult;
                    maxBasis *= mult;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * CustomFunx.GetQuestRarityMod(this.rarity);
                break;
            // A small fixed count per tier with no random roll; no range variables are set, so the
            // default percentile of 0.25 applies.
            case QuestType.component:
                switch (tier)
                {
                    case QuestTier.daily:
                        this.progressRequired = 1;
                        break;
                    case QuestTier.weekly:
                        this.progressRequired = 2;
                        break;
                    case QuestTier.monthly:
                        this.progressRequired = 4;
                        break;
                }
                // Targets a random component from the player's list, and stores its id where
                // ApplyTypeIdProgress and the description look it up.
                Component randComp = GM.player.computing.components.GetRandomItemInList();
                this.typeID = randComp.id;
                break;
            // Asks for a usable item dropped in a recently completed overworld. Higher-level items
            // lower the count through the division by extraMult below.
            case QuestType.usable:
                minBasis = 5.00;
                maxBasis = 10.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(2.00, 3.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(7.00, 12.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                int highestOverWorld = GM.player.maps.GetHighestCompletedOverworld().mapLevel;
                // Lower bound of the world range: half the highest completed overworld, scaled by
                // the rarity mod. Convert.ToInt32 rounds half to even, so a highest value of 5 at
                // mod 1 gives 2.5, which rounds to 2.
                int modHighestOverWorld = System.Convert.ToInt32((highestOverWorld/2.00) * CustomFunx.GetQuestRarityMod(this.rarity));
                // Leaves room for at least two worlds in the pick. If the rarity mod pushes the
                // bound to or past the highest world, it drops to one below it.
                if (modHighestOverWorld >= highestOverWorld)
                    modHighestOverWorld = highestOverWorld - 1;

                // Unity's integer Random.Range excludes its upper end, so the + 1 makes the
                // highest world pickable. With a highest world of 10 and mod 1 the pick is from 5
                // to 10; Math.Max keeps the lower end at 1 or above.
                int worldChoice = Random.Range(System.Math.Max(modHighestOverWorld, 1), highestOverWorld + 1);

                MapData m2 = new MapData(worldChoice, MapType.overworld);

                // The drop table is read from a fresh MapData for the chosen overworld, not from
                // the player's map state.
                this.typeID = m2.usableDrops.GetRandomDrop();

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                // Higher-level items need fewer copies: an item level of 32 gives 32^0.4 = 4,
                // which divides the count by 4. The same extraMult then raises the reward.
                extraMult = System.Math.Pow(new ItemData(this.typeID).level, 0.40);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity)) / extraMult;

                break;
            // Three types share one range; the blacksmith level adds 3% per level.
            case QuestType.craft:
            case QuestType.fuse:
            case QuestType.gainEquipment:
                minBasis = 1.00;
                maxBasis = 3.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.00, 5.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(9, 14.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                // The bounds scale unevenly: a daily range of 1–3 becomes 3.5–9.
                if (this.type == QuestType.gainEquipment)
                {
                    minBasis *= 3.5;
                    maxBasis *= 3;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                
                extraMult = 1.00 + GM.player.GetFeature(Feature.blacksmith).level * 0.03;
                this.progressRequired = System.Math.Pow(playerBasis, 0.15) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);
                // The raw multiplier went into the requirement; ^0.9 here, then ^0.4 in
                // DetermineReward, gives the reward an overall exponent of 0.36.
                extraMult = System.Math.Pow(extraMult, 0.90);
                break;
            
            // Combat-event counts with no feature bonus; only the tier and the rarity scale them.
            case QuestType.crit:
            case QuestType.dodge:
            case QuestType.splashTimes:
            case QuestType.clickRoamers:
            case QuestType.deflect:
                minBasis = 40.00;
                maxBasis = 80.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 7.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(20.00, 25.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
            // The value is shown through FormatTime_D_H_M_S, so it is treated as a duration.
            case QuestType.delay:
                minBasis = 600.00;
                maxBasis = 900.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 7.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(18.00, 23.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.20) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
            case QuestType.dungeonDives:
                minBasis = 2.00;
                maxBasis = 3.50;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.00, 5.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(14.00, 21.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                // Each dungeon diving level adds 4%. The square root on the later line damps its
                // effect on the reward.
                extraMult = 1.00 + GM.player.GetFeature(Feature.dungeonDiving).level * 0.04;
                this.progressRequired = System.Math.Pow(playerBasis, 0.20) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);
                extraMult = System.Math.Pow(extraMult, 0.50);
                break;
            // Success and failure share one range, and the failure target is reduced afterwards.
            case QuestType.dungeonEventSuccess:
            case QuestType.dungeonEventFail:
                minBasis = 6.00;
                maxBasis = 11.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.50, 5.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(9.00, 13.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                // Scales the rolled target but not min or max, so the percentile falls. A roll of
                // 10 in 6–11 becomes 6.9, giving (6.9 - 6) / 5 / 2 = 0.09 instead of 0.4.
                if (this.type == QuestType.dungeonEventFail)
                    targetBasis *= 0.69;

                // The 0.05 exponent makes player progress barely matter: a basis of 20 adds only
                // about 16%.
                this.progressRequired = System.Math.Pow(playerBasis, 0.05) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
            case QuestType.dungeonTickets:
                minBasis = 10.00;
                maxBasis = 20.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(4.00, 6.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(12.00, 18.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * CustomFunx.GetQuestRarityMod(rarity);
                break;
            case QuestType.dungeonTiles:
                minBasis = 35.00;
                maxBasis = 70.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 6.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(11.00, 17.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * CustomFunx.GetQuestRarityMod(rarity);
                break;
            // Three blacksmith actions share one range; salvage doubles it below.
            case QuestType.enhance:
            case QuestType.reroll:
            case QuestType.salvage:
                minBasis = 2.00;
                maxBasis = 3.50;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(2.50, 4.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(8.00, 12.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                // Doubles both ends of the range for salvage only, so a daily range of 2–3.5
                // becomes 4–7.
                if (this.type == QuestType.salvage)
                {
                    maxBasis *= 2.00;
                    minBasis *= 2.00;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                // extraMult is not damped in this case, so DetermineReward receives the full 1 +
                // 0.03 × level.
                extraMult = 1.00 + GM.player.GetFeature(Feature.blacksmith).level * 0.03;
                this.progressRequired = System.Math.Pow(playerBasis, 0.20) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);
                break;
            // A single item of this.rarity or better, chosen from the drop table of a recent
            // overworld. It reuses the world-selection steps of the usable case.
            case QuestType.equipment:
                highestOverWorld = GM.player.maps.GetHighestCompletedOverworld().mapLevel;
                modHighestOverWorld = System.Convert.ToInt32((highestOverWorld /2.00) * CustomFunx.GetQuestRarityMod(this.rarity));
                if (modHighestOverWorld >= highestOverWorld)
                    modHighestOverWorld = highestOverWorld - 1;

                worldChoice = Random.Range(System.Math.Max(modHighestOverWorld, 1), highestOverWorld + 1);

                MapData m8 = new MapData(worldChoice, MapType.overworld);

                this.typeID = m8.equipDrops.GetRandomDrop();
                extraMult = System.Math.Pow(new ItemData(this.typeID).level, 0.40);
                // A fixed count of 1. It is not above 10, so the global requirement mod is never
                // applied, and Ceiling leaves it at 1.
                this.progressRequired = 1;
                break;
            case QuestType.harvest:
                minBasis = 200.00;
                maxBasis = 400.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(4.50, 6.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(15.00, 22.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                extraMult = 1.00 + GM.player.GetFeature(Feature.garden).level * 0.1;
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);
                extraMult = System.Math.Pow(extraMult, 0.90);
                break;
            case QuestType.infintyBattles:
                minBasis = 10.00;
                maxBasis = 20.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.00, 5.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(12.00, 18.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);                
                progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * CustomFunx.GetQuestRarityMod(rarity);
                break;
            // No random range: the requirement follows the square root of the player's maximum
            // intervention points. maxIP 100 gives extraMult 10, and with a basis of 4.4 (^0.1 ≈
            // 1.16) and rarity mod 1 the floor is 11.
            case QuestType.intervene:
                extraMult = System.Math.Sqrt(GM.player.interventions.maxIP);
                // The Floor here runs before the global mod division and the final Ceiling, so the
                // result can still change after this line.
                this.progressRequired = System.Math.Floor(System.Math.Pow(playerBasis, 0.1) * extraMult * CustomFunx.GetQuestRarityMod(rarity));
                break;
            // Rolls the count first, then picks an enemy from a world chosen the same way as in
            // the usable case.
            case QuestType.kill:
                minBasis = 10.00;
                maxBasis = 20.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.00, 5.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(10.00, 15.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * CustomFunx.GetQuestRarityMod(this.rarity);

                highestOverWorld = GM.player.maps.GetHighestCompletedOverworld().mapLevel;
                modHighestOverWorld = System.Convert.ToInt32((highestOverWorld/2.00) * CustomFunx.GetQuestRarityMod(this.rarity));
                if (modHighestOverWorld >= highestOverWorld)
                    modHighestOverWorld = highestOverWorld - 1;

                worldChoice = Random.Range(System.Math.Max(modHighestOverWorld, 1), highestOverWorld + 1);

                MapData m7 = new MapData(worldChoice, MapType.overworld);

                // The enemy comes from the chosen map's enemiesEncountered list.
                // GetQuestDescription later searches the overworlds for it to tell the player
                // where to look.
                this.typeID = m7.enemiesEncountered.GetRandomItemInList();
                break;
            case QuestType.killAny:
                minBasis = 400.00;
                maxBasis = 600.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 6.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(16.00, 21.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }
                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * CustomFunx.GetQuestRarityMod(this.rarity);
                break;
            // Login quests skip the random range and use fixed rarity tables. Weekly has one
            // table, and every other tier uses the longer one.
            case QuestType.login:
                if (tier == QuestTier.weekly)
                {
                    // Weekly pairs a number of days with a reward value by rarity, for example 2
                    // days for crappy or common and 7 days for divine or awesome.
                    switch (rarity)
                    {
                        case Rarity.crappy:
                        case Rarity.common:
                            this.progressRequired = 2;
                            this.reward = 2;
                            break;
                        case Rarity.uncommon:
                        case Rarity.rare:
                            this.progressRequired = 3;
                            this.reward = 3;
                            break;
                        case Rarity.uber:
                            this.progressRequired = 4;
                            this.reward = 4;
                            break;
                        case Rarity.epic:
                            this.progressRequired = 5;
                            this.reward = 4;
                            break;
                        case Rarity.legendary:
                        case Rarity.mythic:
                            this.progressRequired = 6;
                            this.reward = 5;
                            break;
                        case Rarity.divine:
                        case Rarity.awesome:
                            this.progressRequired = 7;
                            this.reward = 6;
                            break;
                    }
                }
                else
                {
                    // Reached by daily, monthly and any tier other than weekly. The day count
                    // climbs by 2 per rarity step, from 12 to 30.
                    switch (rarity)
                    {
                        case Rarity.crappy:
                            this.progressRequired = 12;
                            this.reward = 3;
                            break;
                        case Rarity.common:
                            this.progressRequired = 14;
                            this.reward = 4;
                            break;
                        case Rarity.uncommon:
                            this.progressRequired = 16;
                            this.reward = 5;
                            break;
                        case Rarity.rare:
                            this.progressRequired = 18;
                            this.reward = 6;
                            break;
                        case Rarity.uber:
                            this.progressRequired = 20;
                            this.reward = 7;
                            break;
                        case Rarity.epic:
                            this.progressRequired = 22;
                            this.reward = 8;
                            break;
                        case Rarity.legendary:
                            this.progressRequired = 24;
                            this.reward = 9;
                            break;
                        case Rarity.mythic:
                            this.progressRequired = 26;
                            this.reward = 10;
                            break;
                        case Rarity.divine:
                            this.progressRequired = 28;
                            this.reward = 11;
                            break;
                        case Rarity.awesome:
                            this.progressRequired = 30;
                            this.reward = 12;
                            break;
                    }
                }
                break;
            // Asks for a material dropped in an overworld chosen by a weighted pick. Rarer
            // materials need fewer units because of matMult below.
            case QuestType.material:
                minBasis = 5.00;
                maxBasis = 10.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(3.00, 4.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(8.00, 12.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                highestOverWorld = GM.player.maps.GetHighestCompletedOverworld().mapLevel;

                // Convert.ToInt32 rounds the weighted result to the nearest world number. The
                // third argument shrinks as playerBasis grows.
                worldChoice = System.Convert.ToInt32(CustomFunx.WeightedRange(0.51, highestOverWorld, 1 / System.Math.Pow(playerBasis, 0.25)));

                // Unlike usable and equipment, this reads the player's own map object for the
                // world, not a fresh MapData.
                Map m3 = GM.player.maps.GetMap(MapType.overworld, worldChoice);

                this.typeID = m3.GetMatDropTable().GetRandomWeightedDrop();

                // A drop of 0 is replaced with the fixed id 10100, so typeID never stays 0 for a
                // material quest.
                if (this.typeID == 0)
                    this.typeID = 10100;

                // The item's rarity value minus one sets matTier. A rarity value of 3 gives
                // matTier 2 and matMult 1.85^2 ≈ 3.42, which divides the count by about 3.4.
                int matTier = (int)new ItemData(this.typeID).rarity - 1;
                double matMult = System.Math.Pow(1.85,matTier);

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity)) / matMult;
                break;
            case QuestType.overworldCompletions:
                minBasis = 5.00;
                maxBasis = 10.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(4.00, 6.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(12.00, 17.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * CustomFunx.GetQuestRarityMod(rarity);
                break;
            // Each research level adds 33%, the steepest feature bonus in this method. The reward
            // sees it damped to the power 0.4, and then 0.4 again in DetermineReward.
            case QuestType.research:
                minBasis = 8000.00;
                maxBasis = 12000.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(4.00, 6.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(15.00, 23.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                extraMult = 1.00 + GM.player.GetFeature(Feature.research).level * 0.33;
                this.progressRequired = System.Math.Pow(playerBasis, 0.20) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);
                extraMult = System.Math.Pow(extraMult, 0.4);
                break;
            // Picks a resource family from a list where repeated entries act as weights, then runs
            // a family-specific sub-switch for typeID and the requirement.
            case QuestType.resource:
                List<ResourceSuperType> resSuperType = new List<ResourceSuperType>();

                // Basic gets five entries and particle one, so a new player picks basic 5 times in
                // 6.
                for (int i = 0; i < 5; i++)
                {
                    resSuperType.Add(ResourceSuperType.basic);
                }
                
                resSuperType.Add(ResourceSuperType.particle);

                // Each unlock adds weight: blacksmith adds 3 salvage entries, dungeon diving 2,
                // garden 2, computing 2 and airships 1. With everything unlocked and a basis above
                // 7 the list holds 20 entries, so basic drops to 25%.
                if (GM.player.GetFeature(Feature.blacksmith).unlocked)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        resSuperType.Add(ResourceSuperType.salvage);
                    }                    
                }

                // Thresholds compare the full playerBasis, XP fraction included: a basis of 6.2
                // qualifies for premium, while 6.0 does not.
                if (playerBasis > 6.00)
                {                    
                    resSuperType.Add(ResourceSuperType.premium);
                    
                }

                if (playerBasis > 7.00)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        resSuperType.Add(ResourceSuperType.rare);
                    }
                    
                }

                if (GM.player.GetFeature(Feature.dungeonDiving).unlocked)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        resSuperType.Add(ResourceSuperType.dungeonDiver);
                    }
                }

                if (GM.player.GetFeature(Feature.garden).unlocked)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        resSuperType.Add(ResourceSuperType.plant);
                    }
                }

                if (GM.player.GetFeature(Feature.computing).unlocked)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        resSuperType.Add(ResourceSuperType.chip);
                    }
                }                

                if (GM.player.GetFeature(Feature.airships).unlocked)
                {
                    resSuperType.Add(ResourceSuperType.airship);
                }

                ResourceSuperType resChoice = resSuperType.GetRandomItemInList();

                List<ResourceType> choices;
                ResourceType rType;
                int resTier;

                switch (resChoice)
                {
                    // Weighted list of basic resources. Below the first threshold it holds 18
                    // entries, so mullets comes up 6 times in 18, one in three.
                    case ResourceSuperType.basic:
                        choices = new List<ResourceType>();
                        for (int i = 0; i < 6; i++)
                        {
                            choices.Add(ResourceType.mullets);
                        }
                        for (int i = 0; i < 5; i++)
                        {
                            choices.Add(ResourceType.wood);
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            choices.Add(ResourceType.ore);
                        }
                        for (int i = 0; i < 3; i++)
                        {
                            choices.Add(ResourceType.ooze);
                        }
                        // Each strict threshold adds a scarcer resource. A basis of 5.5 adds 3
                        // gems entries; a basis of exactly 5 does not.
                        if (playerBasis > 5)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                choices.Add(ResourceType.gems);
                            }                            
                        }
                        if (playerBasis > 8)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                choices.Add(ResourceType.runestones);
                            }                            
                        }
                        if (playerBasis > 11)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                choices.Add(ResourceType.prints);
                            }                            
                        }
                        if (playerBasis > 14)
                        {
                            choices.Add(ResourceType.turds);                            
                        }
                        rType = choices.GetRandomItemInList();
                        this.typeID = (int)rType;                        

                        // The resource's basic tier sets both the division of the requirement and
                        // the reward multiplier.
                        resTier = CustomFunx.GetBasicResourceTypeTier(CustomFunx.GetResourceBasicType(rType));
                        minBasis = 10000;
                        maxBasis = 20000;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(4.00, 6.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(12.00, 23.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }
                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        // The basis exponent of 0.9 is the strongest in this method. Basis 4.4
                        // (^0.9 ≈ 3.79), target 15000, rarity mod 1 and resTier 3 (divisor 8) give
                        // about 7114.
                        this.progressRequired = System.Math.Pow(playerBasis, 0.90)*targetBasis*CustomFunx.GetQuestRarityMod(this.rarity)/System.Math.Pow(2,resTier);
                        extraMult = System.Math.Pow(resTier,0.25);
                        break;
                    // Twelve entries split over the first three salvage kinds, with more kinds
                    // added at higher basis thresholds up to 30.
                    case ResourceSuperType.salvage:
                        choices = new List<ResourceType>();
                        for (int i = 0; i < 4; i++)
                        {
                            choices.Add(ResourceType.salvage1);
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            choices.Add(ResourceType.salvage2);
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            choices.Add(ResourceType.salvage3);
                        }
                        if (playerBasis > 5)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                choices.Add(ResourceType.salvage5);
                            }                            
                        }
                        if (playerBasis > 7)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                choices.Add(ResourceType.salvage6);
                            }                            
                        }
                        if (playerBasis > 9)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                choices.Add(ResourceType.salvage7);
                            }                            
                        }
                        if (playerBasis > 11)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                choices.Add(ResourceType.salvage8);
                            }                            
                        }
                        if (playerBasis > 13)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                choices.Add(ResourceType.salvage9);
                            }                            
                        }
                        if (playerBasis > 15)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                choices.Add(ResourceType.salvage10);
                            }                            
                        }
                        if (playerBasis > 17)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                choices.Add(ResourceType.salvage11);
                            }                            
                        }
                        // Past 19 the new kinds get one entry each, so they stay rare among the
                        // earlier, heavier-weighted entries.
                        if (playerBasis > 19)
                        {
                            choices.Add(ResourceType.salvage12);
                        }
                        if (playerBasis > 22)
                        {
                            choices.Add(ResourceType.salvage13);
                        }
                        if (playerBasis > 25)
                        {
                            choices.Add(ResourceType.salvage14);
                        }
                        if (playerBasis > 30)
                        {
                            choices.Add(ResourceType.salvage15);
                        }                       

                        rType = choices.GetRandomItemInList();
                        // The tier is shifted down by one, so the first tier divides by 1.10^0 =
                        // 1.
                        resTier = CustomFunx.GetSalvageTier(rType)-1;

                        this.typeID = (int)rType;
                        
                        minBasis = 25;
                        maxBasis = 40;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(4.00, 6.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(12.00, 23.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }
                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        extraMult = 1.00 + GM.player.GetFeature(Feature.blacksmith).level * 0.1;
                        // The blacksmith bonus raises the requirement, while each salvage tier
                        // step divides it by 1.10.
                        this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity) / System.Math.Pow(1.10,resTier);
                        // Combines the blacksmith bonus and the shifted tier before damping them
                        // to the power 0.25 for the reward.
                        extraMult = System.Math.Pow(extraMult*resTier, 0.25);
                        break;
                    // Starts with five entries and adds two or three resources at each basis
                    // threshold from 6 to 18, one entry each.
                    case ResourceSuperType.rare:
                        choices = new List<ResourceType>()
                        {
                            ResourceType.mullets2,
                            ResourceType.ooze2,
                            ResourceType.wood2,
                            ResourceType.ore2,
                            ResourceType.turds
                        };

                        if (playerBasis > 6)
                        {
                            choices.Add(ResourceType.gems2);
                            choices.Add(ResourceType.runestones2);
                        }
                        if (playerBasis > 7)
                        {
                            choices.Add(ResourceType.turds2);
                            choices.Add(ResourceType.mullets3);
                        }
                        if (playerBasis > 8)
                        {
                            choices.Add(ResourceType.ooze3);
                            choices.Add(ResourceType.wood3);
                        }
                        if (playerBasis > 9)
                        {
                            choices.Add(ResourceType.prints2);
                            choices.Add(ResourceType.ore3);
                        }
                        if (playerBasis > 10)
                        {
                            choices.Add(ResourceType.mullets4);
                            choices.Add(ResourceType.ooze4);                            
                            choices.Add(ResourceType.gems3);
                        }
                        if (playerBasis > 11)
                        {                            
                            choices.Add(ResourceType.runestones3);
                            choices.Add(ResourceType.prints3);
                            choices.Add(ResourceType.turds3);
                        }
                        if (playerBasis > 12)
                        {
                            choices.Add(ResourceType.wood4);
                            choices.Add(ResourceType.ore4);
                            choices.Add(ResourceType.gems4);
                        }
                        if (playerBasis > 13)
                        {                            
                            choices.Add(ResourceType.runestones4);
                            choices.Add(ResourceType.ooze5);
                            choices.Add(ResourceType.prints4);
                        }
                        if (playerBasis > 14)
                        {
                            choices.Add(ResourceType.turds4);
                            choices.Add(ResourceType.mullets5);
                            choices.Add(ResourceType.wood5);
                        }
                        if (playerBasis > 15)
                        {
                            choices.Add(ResourceType.ore5);
                            choices.Add(ResourceType.gems5);                            
                            choices.Add(ResourceType.runestones5);
                        }
                        if (playerBasis > 16)
                        {
                            choices.Add(ResourceType.prints5);
                            choices.Add(ResourceType.ooze6);
                            choices.Add(ResourceType.wood6);
                        }
                        if (playerBasis > 17)
                        {
                            choices.Add(ResourceType.ore6);
                            choices.Add(ResourceType.turds5);
                            choices.Add(ResourceType.gems6);
                        }
                        if (playerBasis > 18)
                        {
                            choices.Add(ResourceType.runestones6);
                            choices.Add(ResourceType.prints6);
                            choices.Add(ResourceType.turds6);                              
                        }
                        rType = choices.GetRandomItemInList();
                        // Two tiers are used: resTier is this resource's tier plus one, and
                        // playerResTier is its basic family's tier plus one. Both go into the
                        // division below.
                        resTier = CustomFunx.GetResourceTier(rType) + 1;
                        double playerResTier = CustomFunx.GetBasicResourceTypeTier(CustomFunx.GetResourceBasicType(rType)) + 1;
                        this.typeID = (int)rType;
                        minBasis = 250000;
                        maxBasis = 400000;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(4.00, 6.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(14.00, 23.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }

                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        // Very steep in resTier. With target 300000, basis 9 (^0.9 ≈ 7.23),
                        // playerResTier 2 (^1.9 ≈ 3.73), resTier 2 (^9 = 512) and rarity mod 1,
                        // the result is about 1134.
                        this.progressRequired = targetBasis * System.Math.Pow(playerBasis, 0.90) / System.Math.Pow(playerResTier, 1.9) / System.Math.Pow(resTier, 9) * CustomFunx.GetQuestRarityMod(this.rarity);
                        extraMult = System.Math.Pow(playerResTier * resTier, 0.25);
                        break;                   
                    // Only one resource, so typeID is fixed here rather than drawn from a list.
                    case ResourceSuperType.premium:
                        rType = ResourceType.marketCredits;                                                
                        this.typeID = (int)rType;

                        minBasis = 10;
                        maxBasis = 20;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(4.50, 6.50);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(14.00, 25.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }

                        // rType was set to marketCredits just above, so this doubling applies to
                        // every premium quest: a daily range becomes 20–40.
                        if (rType == ResourceType.marketCredits)
                        {
                            minBasis *= 2;
                            maxBasis *= 2;
                        }
                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        
                        // Uses the square root of the basis, steeper than the ^0.25 most counts
                        // use.
                        this.progressRequired = System.Math.Sqrt(playerBasis) * CustomFunx.GetQuestRarityMod(this.rarity) * targetBasis;
                        break;
                    case ResourceSuperType.particle:
                        minBasis = 10;
                        maxBasis = 20;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(4.50, 6.50);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(14.00, 25.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }
                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        // Fixed id 75 for every particle quest; no resource list is consulted.
                        this.typeID = 75;
                        this.progressRequired = System.Math.Pow(playerBasis, 0.40) * CustomFunx.GetQuestRarityMod(this.rarity) * targetBasis;

                        
                        break;
                    case ResourceSuperType.dungeonDiver:
                        minBasis = 75;
                        maxBasis = 150;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(3.50, 5.50);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(12.00, 22.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }
                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        // Computed before the requirement but not used in it. Only the damped
                        // value on the later line reaches the reward.
                        extraMult = 1 + GM.player.GetFeature(Feature.dungeonDiving).level * 0.1;
                        // Picks a random completed dungeon and then one of its unique dive
                        // rewards, so the choice depends on which dungeons the player has
                        // finished.
                        rType = GM.player.maps.GetRandomCompletedDungeon().uniqueDiveRewards.GetRandomItemInList().type;
                        resTier = CustomFunx.GetDiverResTier(rType)-1;                        
                        this.typeID = (int)rType;
                        
                        // Each diver tier step divides the requirement by 1.25.
                        this.progressRequired = System.Math.Pow(playerBasis, 0.20) * targetBasis * CustomFunx.GetQuestRarityMod(this.rarity) / System.Math.Pow(1.25,resTier);
                        extraMult = System.Math.Pow((extraMult*resTier), 0.50);
                        break;
                    // A coin flip chooses between a computing output quest and a foundry chip
                    // quest.
                    case ResourceSuperType.chip:
                        if (CustomFunx.GetRandomNumber(0.00, 1.00) < 0.50)
                        {
                            // The range follows the player's best compute ever, multiplied by
                            // 14400 at the low end and 28800 at the high end before tier scaling.
                            minBasis = GM.player.computing.highestEverCompute * 3600 * 4;
                            maxBasis = GM.player.computing.highestEverCompute * 3600 * 8;
                            switch (tier)
                            {
                                case QuestTier.weekly:
                                    mult = CustomFunx.GetRandomNumber(4.00, 6.00);
                                    minBasis *= mult;
                                    maxBasis *= mult;
                                    break;
                                case QuestTier.monthly:
                                    mult = CustomFunx.GetRandomNumber(12.00, 24.00);
                                    minBasis *= mult;
                                    maxBasis *= mult;
                                    break;
                            }
                            targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                            // Writes the rolled target and its bounds to the Unity console on
                            // every generation that takes this branch.
                            Debug.Log(targetBasis.ToString() + " " + minBasis.ToString() + " " + maxBasis.ToString());
                            // Fixed id 131, which GetQuestDescription words as a resource
                            // generated in the mainframe.
                            this.typeID = 131;
                            this.progressRequired = System.Math.Pow(playerBasis, 0.05) * targetBasis * CustomFunx.GetQuestRarityMod(this.rarity);
                            extraMult = System.Math.Pow(playerBasis, 0.05);
                        }
                        else
                        {
                            // The highest chip id available to the player. It is the top of the
                            // range of ids 121 and up, which GetQuestDescription words as foundry
                            // prints.
                            int highestChipStat = (int)GM.player.computing.GetMaxChip(GM.computingMgr.computingFeature);

                            List<int> availableChips = new List<int>();

                            // Includes highestChipStat itself, so every id from 121 to the cap is
                            // equally likely.
                            for (int i = 121; i <= highestChipStat; i++)
                            {
                                availableChips.Add(i);
                            }
                            this.typeID = availableChips.GetRandomItemInList();

                            // A faster foundry shortens the effective time per chip, which raises
                            // the count requested.
                            float chipCreateTime = CustomFunx.GetChipDuration((ResourceType)this.typeID)/GM.computingMgr.foundrySpeedBonus;

                            // 14400 and 27000 divided by the time per chip. A chip duration of
                            // 1200 with a speed bonus of 2 gives 600, so the daily range is 24–45
                            // chips.
                            minBasis = (60.00f*10*24)/ chipCreateTime;
                            maxBasis = (60.00*10*45)/chipCreateTime;
                            switch (tier)
                            {
                                case QuestTier.weekly:
                                    mult = CustomFunx.GetRandomNumber(3.50, 5.50);
                                    minBasis *= mult;
                                    maxBasis *= mult;
                                    break;
                                case QuestTier.monthly:
                                    mult = CustomFunx.GetRandomNumber(11.00, 20.00);
                                    minBasis *= mult;
                                    maxBasis *= mult;
                                    break;
                            }
                            targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                            this.progressRequired = System.Math.Pow(playerBasis, 0.15) * targetBasis * CustomFunx.GetQuestRarityMod(this.rarity);
                            extraMult = System.Math.Pow(playerBasis, 0.15);
                        }
                        break;
                    // garden1 is always on the list, and one plant type is added for each unlocked
                    // plant from 1 up to highestUnlockedPlant.
                    case ResourceSuperType.plant:
                        List<ResourceType> resChoices = new List<ResourceType>
                        {
                            ResourceType.garden1
                        };
                        for (int plan = 1; plan <= GM.player.garden.highestUnlockedPlant; plan++)
                        {
                            resChoices.Add(PlantData.GetPlantData(plan).type);
                        }

                        rType = resChoices.GetRandomItemInList();
                        resTier = CustomFunx.GetPlantResTier(rType);

                        this.typeID = (int)rType;
                        minBasis = 100;
                        maxBasis = 200;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(4.50, 6.50);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(13.00, 25.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }
                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        extraMult = 1.00 + GM.player.GetFeature(Feature.garden).level * 0.1;
                        // The garden bonus raises the count, and each plant tier step divides it
                        // by 1.2.
                        this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity) / System.Math.Pow(1.2,resTier);
                        extraMult = System.Math.Pow(extraMult*resTier, 0.25);
                        break;
                    // Six airship types, each equally likely.
                    case ResourceSuperType.airship:
                        List<ResourceType> ships = new List<ResourceType>
                        {
                            ResourceType.airship1,
                            ResourceType.airship2,
                            ResourceType.airship3,
                            ResourceType.airship5,
                            ResourceType.airship4,
                            ResourceType.airship6,
                        };

                        rType = ships.GetRandomItemInList();                        

                        this.typeID = (int)rType;

                        minBasis = 20;
                        maxBasis = 40;
                        switch (tier)
                        {
                            case QuestTier.weekly:
                                mult = CustomFunx.GetRandomNumber(4.50, 6.50);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                            case QuestTier.monthly:
                                mult = CustomFunx.GetRandomNumber(15.00, 25.00);
                                minBasis *= mult;
                                maxBasis *= mult;
                                break;
                        }
                        targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                        // Not part of the requirement below, but it still reaches DetermineReward,
                        // so a higher airships level raises only the reward.
                        extraMult = 1.00 + GM.player.GetFeature(Feature.airships).level * 0.1;
                        this.progressRequired = System.Math.Pow(playerBasis, 0.25) * CustomFunx.GetQuestRarityMod(this.rarity) * targetBasis;
                        break;

                }
                break;
            // No tier scaling, so daily, weekly and monthly stance quests share the 2–4 range.
            case QuestType.stance:
                minBasis = 2.00;
                maxBasis = 4.00;
                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                this.progressRequired = System.Math.Sqrt(playerBasis) * targetBasis * CustomFunx.GetQuestRarityMod(this.rarity);
                break;
            case QuestType.statusEnemies:
            case QuestType.statusSelf:
                minBasis = 25.00;
                maxBasis = 50.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 6.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(16.00, 23.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
            // The range is in the millions because the value is shown through FormatTime_D_H_M_S
            // as combined storage time.
            case QuestType.storage:
                minBasis = 4e6;
                maxBasis = 8e6;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 6.50);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(20.00, 26.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }
                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                extraMult = 1.00 + GM.player.GetFeature(Feature.apothecary).level * 0.1;
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * extraMult * CustomFunx.GetQuestRarityMod(this.rarity);
                break;
            // Like stance, this ignores the tier.
            case QuestType.targetEnemies:
                minBasis = 10.00;
                maxBasis = 20.00;
                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
            // The upper bound follows the player basis itself, so a basis of 4.4 rolls between 1
            // and 4.4 before the rarity mod. The basis is not applied again to the result.
            case QuestType.trade:
                minBasis = 1;
                maxBasis = playerBasis;
                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                this.progressRequired = targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
            case QuestType.useItems:
                minBasis = 12.00;
                maxBasis = 25.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 6.50);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(16.00, 23.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);
                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
            case QuestType.useSkills:
                minBasis = 500.00;
                maxBasis = 800.00;

                switch (tier)
                {
                    case QuestTier.weekly:
                        mult = CustomFunx.GetRandomNumber(5.00, 6.50);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                    case QuestTier.monthly:
                        mult = CustomFunx.GetRandomNumber(16.00, 21.00);
                        minBasis *= mult;
                        maxBasis *= mult;
                        break;
                }

                targetBasis = CustomFunx.GetRandomNumber(minBasis, maxBasis);

                this.progressRequired = System.Math.Pow(playerBasis, 0.25) * targetBasis * (CustomFunx.GetQuestRarityMod(this.rarity));
                break;
        }
        // Where the roll fell in its range, halved, so a roll at the top gives 0.5.
        // DetermineReward turns this into a reward factor between about 0.707 and 0.866.
        percentile = (targetBasis - minBasis) / (maxBasis - minBasis) / 2;
        // Only requirements above 10 are divided by the global requirement mod, so counts such as
        // 1, 2 or 4 stay exact.
        if (this.progressRequired > 10)
            this.progressRequired /= GM.GetGlobalModValue(GlobalModTypes.questRequirements);
        // The reward does not depend on progressRequired, so it is unaffected by the rounding on
        // the next line.
        this.DetermineReward(GM, tier, percentile, playerBasis, extraMult);
        // Rounds up to a whole target: 7018.6 becomes 7019, so the player never needs a fraction.
        this.progressRequired = System.Math.Ceiling(this.progressRequired);        
    }

    /// <summary>
    /// Builds the short task text from type, progressRequired and, for some types, typeID. GM is
    /// read only by the kill case, to find a world that has the enemy.
    /// </summary>
    public string GetQuestDescription(GameManager GM)
    {
        switch (this.type)
        {
            case QuestType.alchemyConvert:
                // A few types format their amount with Display_KMBT and most use
                // ConvertNumberForDisplay; both receive the rounded progressRequired.
                return "Convert " + DisplayConversions.Display_KMBT(this.progressRequired) + " total resources into something else at the Alchemist";
            case QuestType.blessed:
                // Duration-style types cast the requirement to float for the time formatter. The
                // second argument differs by type: 3 here and for storage, 2 for delay.
                return "Be blessed for " + DisplayConversions.FormatTime_D_H_M_S((float)this.progressRequired, 3) + " - multiple blessings each individually count towards this time";
            case QuestType.brew:
                return "Brew " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total consumables at the Apothecary";
            case QuestType.cancel:
                return "Cancel an enemy's skill " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.component:
                // Looks up the component named by the id chosen during generation.
                ComponentData c = new ComponentData(this.typeID);
                return "Fabricate " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " " + c.name;

            case QuestType.concentrate:
                return "Successfully continue using a skill after an enemy lands an attack on the user during skill windup " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.usable:
            case QuestType.material:
                // Usable and material both store an item id, so one lookup covers both.
                ItemData i = new ItemData(this.typeID);
                return "Give me " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " " + i.name + "\n\nThis will remove them from your inventory";
            case QuestType.clickRoamers:
                return "Click " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " roamers either in combat or on the adventure map";
            case QuestType.craft:
                return "Craft " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total pieces of equipment at the Blacksmith";
            case QuestType.crit:
                return "Land a critical hit on an enemy " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.deflect:
                return "Deflect " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " enemy attacks";
            case QuestType.delay:
                return "Delay enemies for a total of " + DisplayConversions.FormatTime_D_H_M_S((float)this.progressRequired, 2);
            case QuestType.disposal:
                return "Dispose of " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " materials at the Bazaar";
            case QuestType.distill:
                return "Distill " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " (either dilute or concentrate) total consumables at the Apothecary";
            case QuestType.dodge:
                return "Dodge an enemy's attack " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.donate:
                return "Donate " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total consumables at the Apothecary";
            case QuestType.dungeonDives:
                return "Complete " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " dungeon dives";
            case QuestType.dungeonEventSuccess:
                return "Get a successful result from a dungeon event " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.dungeonEventFail:
                return "Get a failed result from a dungeon event " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.dungeonTickets:
                return "Collect " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " dungeon tickets over any number of dungeon adventures";
            case QuestType.dungeonTiles:
                return "Explore " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " new dungeon tiles over any number of dungeon adventures";
            case QuestType.enhance:
                return "Enhance equipment " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total times at the Blacksmith";
            case QuestType.equipment:
                ItemData i2 = new ItemData(this.typeID);
                // Names the rarity, not a count, since equipment quests always ask for exactly one
                // item.
                return "Give me a " + this.rarity.ToString() + " (or rarer) " + i2.name + "\n\nThis will remove it from your inventory";
            case QuestType.fuse:
                return "Create " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total pieces of equipment through fusion at the Blacksmith";
            case QuestType.gainEquipment:
                return "Acquire " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " new pieces of equipment through any means or source";
            case QuestType.harvest:
                return "Harvest " + DisplayConversions.Display_KMBT(this.progressRequired) + " total plants at the Garden";
            case QuestType.infintyBattles:
                return "Complete " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " waves in an infinity portal over any number of probes";
            case QuestType.intervene:
                return "Use " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total intervention points";
            case QuestType.kill:
                // Searches overworlds from 1 up to highestMapAvailable and stops at the first
                // whose enemy list contains typeID. This can be a lower world than the one the
                // quest was generated from.
                MapData m = null;                
                for (int map = 1; map < GM.player.maps.highestMapAvailable+1; map++)
                {
                    MapData m2 = new MapData(map, MapType.overworld);
                    if (m2.HasEnemy(this.typeID))
                    {
                        m = m2;
                        break;
                    }
                }

                string withOut2;
                // If no overworld within highestMapAvailable has the enemy, m stays null and the
                // text says so instead of naming a world.
                if (m == null)
                    withOut2 = "No known overworlds... good luck finding this thing!";
                else
                    withOut2 = "You can find these douches in World " + m.mapLevel.ToString() + ".";

                return "Kill " + DisplayConversions.Display_KMBT(this.progressRequired) + " " + EnemyDB.GetEnemyData(this.typeID).name + ".  " + withOut2;
            case QuestType.killAny:
                return "Kill " + DisplayConversions.Display_KMBT(this.progressRequired) + " enemies of any variety";
            case QuestType.login:
                // A requirement of 1 reads as a single day; any other value uses the day-count
                // wording.
                if (this.progressRequired == 1)
                    return "Play the game today";
                else
                    return "Play the game on " + this.progressRequired.ToString() + " different days";
            case QuestType.marketplacePurchase:
                return "Buy " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total things at any stall in the Market";
            case QuestType.overworldCompletions:
                return "Complete any combination of overworld maps " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.reroll:
                return "Reroll equipment " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total times at the Blacksmith";
            case QuestType.research:
                return "Consume " + DisplayConversions.Display_KMBT(this.progressRequired) + " total slurry on projects at the Research Lab";
            case QuestType.resource:
                // Builds a one-unit Resource only to get the display name for the id.
                Resource r1 = new Resource((ResourceType)this.typeID, 1);
                
                // Ids 121–130 get foundry wording and 131 gets mainframe wording, matching the
                // chip branches of DetermineValueRequired. Every other id uses the generic collect
                // text.
                if (this.typeID >= 121 && this.typeID <= 130)
                    return "Print " + DisplayConversions.Display_KMBT(this.progressRequired) + " " + r1.DisplayName() + " in your foundry\n\nI will not take them when you collect your reward";
                else if (this.typeID == 131)
                    return "Generate " + DisplayConversions.Display_KMBT(this.progressRequired) + " " + r1.DisplayName() + " in your mainframe\n\nI will not take it when you collect your reward";
                else
                    return "Collect " + DisplayConversions.Display_KMBT(this.progressRequired) + " " + r1.DisplayName() + " from any source\n\nI will not take them when you collect your reward";
            case QuestType.salvage:
                return "Salvage " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total pieces of equipment at the Blacksmith";
            case QuestType.splashTimes:
                return "Splash damage onto " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total enemies during combat";
            case QuestType.stance:
                return "Change combat stances a total of " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times across all heroes";
            case QuestType.statusEnemies:
                return "Inflict status effects on enemies " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total times";
            case QuestType.statusSelf:
                return "Boost heroes with positive status effects " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " total times";
            case QuestType.storage:
                return "Store consumables at the apothecary for " + DisplayConversions.FormatTime_D_H_M_S((float)this.progressRequired, 3) + " combined time (each stored item counts separately towards this)\nNote: Progress is calculated every 5 minutes.";
            case QuestType.targetEnemies:
                return "Target enemies in combat " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times";
            case QuestType.trade:
                return "Complete " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " materials trades with Babar at the Bazaar";
            case QuestType.useItems:
                return "Use any item " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired)  + " times in combat";
            case QuestType.useSkills:
                return "Use any skill " + DisplayConversions.ConvertNumberForDisplay(this.progressRequired) + " times in combat";
            default:
                return "No type description provided!";
        }
    }

    /// <summary>
    /// Returns flavor text by type. Only equipment, kill, login and resource read the quest's data
    /// (rarity, typeID or progressRequired); the rest return fixed strings.
    /// </summary>
    public string GetLongDescription()
    {
        switch (this.type)
        {
            case QuestType.alchemyConvert:
                return "I've always been curious how alchemy works.  I wanted to be an alchemist when I younger.  Seems like a neat vocation.  Turning " +
                    "lead into gold, being a fraud, all that sort of stuff.  Perhaps if you can do a bunch of alchemy and report back, I can feel a little bit" +
                    " better about that missed opportunity as child.  How about it?";                
            case QuestType.blessed:
                return "You know the saying, \"It is better to be blessed than to bless\" and I think that goes double for the pickle that you've found " +
                    "yourself in.  Maybe if you can get, like, super blessed, we'll feel better about the situation and a fellow could get some sleep " +
                    "at night, right?";
            case QuestType.brew:
                return "My favorite baseball team during the before times was always the Brewers... you know, because beer.  What, did you think I was going " +
                    "to say coffee?  Nasty stuff, coffee.  Tastes like the runoff from cleaning a dirty engine - not that I know what that tastes like, it" +
                    " just seems the same you know?  Anyway, brewing is pretty great and I think you should do a lot of it, it'll be good for you.  Sound good?";
            case QuestType.cancel:
                return "You know what is even better than getting people (or people adjacent entities) to do what you want?  Getting them to not do something " +
                    "you don't want them to do that they were totally going to do.  You should practice doing that a lot more - it is a useful skill to cultivate" +
                    " and I should know.  You hardly ever do all those things I don't want you to anymore.  Yeah?";
            case QuestType.component:
                return "Computer stuff.  Chips... dips... boops... beeps, switches, knobs, rams, mega hurts, the webs, man I love computer stuff.  Go make" +
                    " a bunch of computer stuff to remind us all of hte old days when computers ruled the world and we sat slackjawed looking at them all day" +
                    ".  Man, I miss those days.  Thinking is hard work, am I right?";
            case QuestType.concentrate:
                return "You gotta keep thinking about the thing you were thinking about even when someone says something that isn't what you were thinking about" +
                    ", or worse, clubs you on the head when you were thinking so that thinking is hard.  If you can continue to think thoughts while being " +
                    "clubbed on the head, then you are really thinking, at least, I think so.  What were we talking about?";
            case QuestType.usable:
                return  "You know what always hits the spot?  A nice potion, maybe a bomb, or something I could just throw at someone when I get frustrated.  " +
                    "Well, I guess that would be literally hitting the spot if the spot we're talking about is the spot you just hit with the something that" +
                    " you threw.  Well, how about you go hit the spot with a bunch of items, even if that spot is your own head because the items are beneficial.  Sound nice?";
            case QuestType.material:
                return  "You it cracks me up that you go out there and kill stuff and then you get random garbage like actual slime turds and vomit from " +
                    "creatures made of vomit and then what do you do?  You pick it up and schlep it around like you're a ride share driver and that barf " +
                    " vomit is going to tip you great so long and you don't talk to it.  You so anyway, get me some of these things so I don't have to, cool?";
            case QuestType.clickRoamers:
                return "These things floating around in the world remind me of flies and I hate flies.  You know would be cool, swatting these roamers " +
                    "like they were flies and just really smashing their guts into whatever surface they landed on or were near.  Yeah, awesome fun, that.  So, " +
                    "smush a bunch of these roaming things would ya?";
            case QuestType.craft:
                return "When I was a kid in the before times, I used to have these blocks that I would use to craft magical stuff that was really quite awesome" +
                    ", to be honest.  I was really gifted.  I was even on this show that was all about building stuff using these blocks.  Those were some good" +
                    " times and to help me remember them, have the blacksmith build you some stuff out of his blocks, would you?";
            case QuestType.crit:
                return "You ever playfully hit your friend and you ended up clobbering them right in the junk?  That was the original critical hit, am I right?" +
                    "  Well, I miss that, so please go out adventuring and clobber all your monstrous friends out there in the junk repeatedly to help me bring back " +
                    "that loving to clobber friends in the junk feelin'.  You know, before its gone, gone, gone, whoa whoa oh and stuff.";
            case QuestType.deflect:
                return "I'm rubber and you're glue, the times you attempt to crush my junk bounce off of me and crush your junk instead.  You remember " +
                    "that whole thing, yeah?  Well, go be rubber with those monsters out there and make them eat glue, er, sniff glue, err, whatever, just " +
                    "make their attacks bounce off of you so I can relive my super awesome childhood already, ok?";
            case QuestType.delay:
                return "You know what they say, patience is a statue, and these dang monsters should be more patient, right?  Make them wait for a bit " +
                    "while you tie your shoes, take a dump, read a book, whatever, just make them wait.  Show them who's boss, but not Who's The Boss - " +
                    "I don't think they'd really understand that show and I am not sure how well it holds up, you know?  I mean, where could you even get " +
                    "a VHS tape of that anyway?";
            case QuestType.disposal:
                return "Remember garbage disposals?  Man, those things were awesome.  Shove whatever leftover slop down there and grind up and it just went " +
                    "away like magic.  Imagine if you could have seen the resultant glop from grinding that up?  Probably a lot like the ooze you need " +
                    "for all those upgrades around here, right?  Well, go garbage disposal some materials for me, I want to relive the glory days of grinding " +
                    "my table scraps into goop.  Cheerio?";
            case QuestType.distill:
                return "Did you ever drink distilled water thinking it was regular water?  Talk about gross, right?  Almost as gross as unflavored soda water." +
                    "For real, who would drink that stuff?  I guess when you distill it, it takes out the things that make water taste like water, even " +
                    "though water tastes like nothing, so how can there be a good nothing and gross nothing?  Makes no sense, but you go on and distill " +
                    "some potions and don't gag when you drink them later, ok?";
            case QuestType.dodge:
                return "I can't count how many times my imaginary girlfiend tried to punch me in teh face and I dodged it, like lightning, because I am " +
                    "a very fast fellow and no one punches this guy in the face.  You should also try not getting punched in the face.  When a face punch " +
                    "comes your way, just decide to get out of the way instead of deciding to get punched in the face.  Easy, right?";
            case QuestType.donate:
                return "Charity is really underrated, wouldn't you say?  I mean, giving is like the noblest of all pasttimes, for certain.  My aunt often " +
                    "peruses the sale rack at the apothecary, and that is often stocked via donations, so be a lamb and go donate a bunch of stuff over there," +
                    " would you?  ";
            case QuestType.dungeonDives:
                return "These new fangled dungeons sure are weird.  They constantly change, they have a never ending supply on monsters, they stink worse " +
                    "than anything has a right to, the list goes on.  It is pretty fascinating, really.  Send a hero or 10 to go dive into these dungeons and " +
                    "try to find out why they are the way they are... or at least get some booty (and I don't mean butt) for doing it.  Sound good?";
            case QuestType.dungeonEventSuccess:
                return "Making all those decisions in a dungeon must be tough.  Like what to wear, which oil to use to polish my skull, which way to turn, " +
                    "gosh, how exhausting that all is.  And sometimes it turns out poorly!  Well, get on into one of those dungeons and make good decisions and " +
                    "have it turn out well - we need to good vibes over here and that'll do the trick.  So get to it, yeah?";
            case QuestType.dungeonEventFail:
                return "One thing we all have in common is that we all make some heinous decisions at time.  You make some pretty horrific ones in dungeons " +
                    "and I have to admit, it makes me feel better about myself to see you flailing about in such a way.  Please head off to a dungeon and help " +
                    "me feel better about myself by failing a bunch of event with your terrible decisions.  Please k thks bye!";
            case QuestType.dungeonTickets:
                return "The whole concept of dungeon tickets is delightfully weird.  Why are these tickets strewn about?  Who or what are you actually giving " +
                    "them to for them to do the things they do?  Isn't it all a little mysterious and nonsensical?  How about you go get a bunch of them for me" +
                    " so we can better figure what the deal is with these super weird things, ya dig?";
            case QuestType.dungeonTiles:
                return "Of all the goofy things going on in the world, the one that perplexes me the most is how dungeons are array in a grid of tiles and there" +
                    " are only a handful of different ones.  Reality just isn't like that - there is endless variation.  That is why I am convinced that we are" +
                    " living in a simulation.  Help me prove my hypothesis by mapping out a bunch of these dungeon tiles for me.  After all, I am just a guy that wants to be free.";
            case QuestType.enhance:
                return "I have this cool deal with the blacksmith where I send business his way and he gives me a kickback.  No, this is not corruption - I'm the " +
                    "one who decides who gets these crests anyway and this is how I am deciding it.  Go spend a bunch of resources enhancing stuff at" +
                    " the blacksmith and I'll give you some crests.  Sound fair?";
            case QuestType.equipment:
                // Interpolates the rarity name and the item name looked up from typeID, like the
                // short equipment description.
                return "You know what would really liven up this place?  A " + this.rarity.ToString() + " (or rarer) " + new ItemData(this.typeID).name + "!" +
                    "  Imagien itin the corner over there.  It would really tie together this cave nicely.  I always wanted to be an interior designer and I think" +
                    " that desire has never really left despite the fact that most of us live in glorified stone toilets these days.  How about it?";
            case QuestType.fuse:
                return "Speaking of things that make no sense, how does mashing a sword and boots together get you a sweet chestplate?  You know what, I need to" +
                    " figure this out.  Go have the blacksmith smush together a bunch of things so I can get to the bottom of how it all works.  Hurry, before" +
                    " I find an episode of \"How It's Made\" on VHS around here somewhere that covers it.  Scoot!";
            case QuestType.gainEquipment:
                return "I have always been a big fan of accumulating stuff and I like it when others do the same, it makes me feel like I am part of a club, " +
                    "like a popular kid.  Equipment is pretty fashionable these days, why don't you go and collect of whole bunch of that junk so I can feel " +
                    "cool again?";
            case QuestType.harvest:
                return "This whole connection between weird random plants and trolls that want to eat them and then give some sort of bonus as a result is " +
                    "fascinating.  Where do these trolls come from?  Where do they go?  Where do they come from, cotton fried toe?  Go harvest a bunch of" +
                    " plants so that perhaps I can solve this mystery and maybe get this dang song out of my head while I am at it.  Cool?";
            case QuestType.infintyBattles:
                return "Did you know that infinity portals aren't really infinite?  Yeah, I mean they can't surpass the double value limit of 1.8e308 either " +
                    "in waves or in enemy strength or rewards or anything else.  So yeah, totally super NOT infinite.  Why don't you try to prove this for " +
                    "me by completing a bunch of waves in portals.  Of course you won't hit the double limit, but try for me Argentina anyway.  Please?";
            case QuestType.intervene:
                return "You really should intervene in teh affiars of your dumb heroes more often.  That tough boss that keeps killing the lot of them?  Just" +
                    " intervene in that one, baby!  Intervening can be the different between smushed heroes and victorious heroes.  Just try it, I promise " +
                    "you'll like it - and I'll slide a few crests your way to boot.  Sweet, right?";
            case QuestType.kill:
                // Looks up the enemy name from typeID each time the text is built.
                return "I am not a fan of any particalur enemy, but the ones I particular hate right now are " + EnemyDB.GetEnemyData(this.typeID).name + ".  Those jerks " +
                    "are just the worst.  They always ghost you, never call on your birthday, always ask to borrow money, and never return that shirt they " +
                    "borrowed.  Go kill a bunch of them for me.";
            case QuestType.killAny:
                return "Overpopulation is a real problem these days and I don't mean people.  Monsters are out of control and need their numbers reduced.  " +
                    "I know that killing them doesn't reduce their population any due to some weird things going on in the world, but it does make me " +
                    "feel better and feeling better is what I really need right so kill away!";
            case QuestType.login:
                // Uses the same test as the short description, so a one-day login quest gets the
                // single-visit text in both places.
                if (this.progressRequired == 1)
                    return "You know, just for showing up and saying hi to me today, I am going to give you a small gift.  I get lonely in here and I appreciate " +
                        "every time you stop by.  Every day I'll have a little something if you keep on coming by, bestie.";
                else
                    return "The loneliness of this place is seeping into my very bones.  The only way to combat it is for you to keep visiting me day after day." +
                        "  If you keep doing that, eventually I'll give you a little something.  You shouldn't have to bribe your friends, but I'm willing to do what it" +
                        " takes.  Please come back and see me again soon!  I miss you soooo much!";
            case QuestType.marketplacePurchase:
                return "The market is having this amazing deal - buy a bunch of things and they'll pay me 1,000 mullets.  You better hurry, this deal " +
                    "won't last long, and once it is gone, it is gone, no refunds or exchanges.  What do you get out of this deal?  Well, aside form my " +
                    "everlasting appreciation, I guess I could throw a crest or three your way.  Gosh, it is all about you, isn't it?";
            case QuestType.overworldCompletions:
                return "Overworlds can a drag sometimes, right?  I mean, the same thing over and over, back and forth, just grinding away for what?  Some " +
                    "piece of gear that is probably going to be trash anyway?  Well, never fear, I'll give you a tiny reward for that mindless grinding if you " +
                    "do enough of it for me.  I want to study the effects of boredom in the minds of transdimentional ghost minds.  How about it?";
            case QuestType.reroll:
                return "Doesn't it seem odd to you that you can take some boots to the blacksmith and have him reroll them and now they're better or worse " +
                    "boots than they used to be?  I mean, how does that even work?  Is he back there with dice deciding how good or bad they'll be?  Who is " +
                    "throwing these dice?  Is there some proverbial random number god out there?  Go reroll a bunch of stuff to help me find out.";
            case QuestType.research:
                return "Slurry is some weird stuff.  It can be made from any basic resource, but no matter what it is made from, it acts and looks the exact same" +
                    ".  That is some shady science right there.  More like voodoo if you ask me.  I must know more about this.  Consume a bunch " +
                    "of slurry with your research and report back about your experience.  My curiousity must be abated!";
            case QuestType.resource:
                // Uses the same id ranges as GetQuestDescription, so the long and short texts
                // agree on foundry, mainframe or generic wording.
                Resource r2 = new Resource((ResourceType)this.typeID, 1);
                if (this.typeID >= 121 && this.typeID <= 130)
                    return "I am pretty snackish right now and I could go for some chips.  How about you head over to the foundry and print me up some " + r2.DisplayName() + "?" +
                        "  Oh, I am aware that I can't eat them, and I won't even take them from you.  You see, looking at those type of chips help me resist the " +
                        "urge to eat a bunch of real chips.  I am watching my figure after all.";
                else if (this.typeID == 131)
                    return "One thing we could all use more of around here is " + r2.DisplayName() + ".  We're like data center around here always hogging all " +
                        "the electricty and befouling the local area with heat waste and toxic sludge anyway, so let's go for broke and ramp up those gains!  " +
                        "Don't worry, I don't want that " + r2.DisplayName() + " for me, I just want to see the gloriousness of it.";
                else
                    return "Before I die I just want to see a gigantic pile of " + r2.DisplayName() + " right in front of my face.  I just want to admire it, caress it, " +
                        "adore it, maybe lick it a little.  This is totally normal.  Collect this for me - you can keep it once I've had my time with it.";                            
            case QuestType.salvage:
                return "Did you ever stop to think how strange it is that you take crappy gear to the blacksmith and it explodes into literal rocks and turds?  " +
                    "But if the gear is not crappy, it just explodes into rocks?  This is a mystery worthy of Unsolved Mysteries if there ever was one.  " +
                    "Go forth and salvage a bunch of gear, crappy or no, and help figure this mystery out... or not, whatever.";
            case QuestType.splashTimes:
                return "Speaking of super weird stuff, how about that deal where you bonk someone with a hammer and the dudes next to them take a potion of" +
                    " the damage?  That is some seriously bonkers stuff right there... lol, get it?  Anyway, why in the world does this happen?  I must " +
                    "know, so go out there and bonk a bunch of heads with hammers and whatever other weapons you have handy and report back.  Bonk them heads!";
            case QuestType.stance:
                return "So, what I am hearing is that depending on the way you stand in combat, your abilities change somehow?  Like, how does that work?  " +
                    "Hand on the hip, +10 to sassy, hand behind your back, +10 to sus?  This is all entirely too out there for me.  Go on and change your stances " +
                    "a bunch so I track what happens and why and maybe take advantage of what I find out in my own life, right?";
            case QuestType.statusEnemies:
                return "Status effects are cool.  Like, you get poisoned, and without doing anything else but waiting, you're cured!  Sounds legit, right" +
                    "?  Confused?  Aren't we all, just wait 30 seconds and you'll be right as rain.  Even cooler, you do this to enemies and you have a nice" +
                    " window to end them while they're adddled.  So go do that a bunch, should be fun!";
            case QuestType.statusSelf:
                return "If you're ever in a pinch, you should try statusing yourself.  You know, get inspired, or hyper, or stoned... well not stoned maybe, " +
                    "but there are tons of good status effects out there that will help you smash those dumb enemies that are everywhere.  Get yourself " +
                    "statused a whole bunch and come back and let me know!";
            case QuestType.storage:
                return "The Apothecary is a close personal friend of mine and it would be super great if you could be a whole bunch of your items in her" +
                    " storage locker for a whole long time.  She really needs the credits to pay for my, er, I mean her gambling debts.  So do that and perhaps " +
                    "I can find some crests around here to compensate you for it... maybe.";                    
            case QuestType.targetEnemies:
                return "Look, your heroes are a bunch of idiots.  They just attack whatever even though you've given them general instructions on what to attack" +
                    ".  Did you know that if you target specific enemies, though, they'll be more likely to actually attack what you want?  Tell you what, put " +
                    "it to the test - go target a bunch of enemies and see what happens.  I bet you'll be pleased.  No matter what, though, I'll have something " +
                    "for you afterwards.";
            case QuestType.trade:
                return "Materials can be hard to come by, especially the higher rarity ones.  Sometimes the bazaar has trades that can get some of the ultra " +
                    "rare ones at a really reasonable price.  I don't know how Babar makes a living doing this, but you might as well take advantage of it while" +
                    " you can, and the more you do it, the better they will probably get.  Go check it out and make some trades.";
            case QuestType.useItems:
                return "Items are just the best, right?  You go from getting hammered in battle to ahmmering in battle with a well timed bomb or some roids " +
                    "or whatever it is the kids are doing these days.  Potions, or pots I guess I should say, are all the rage these days.  Go out there and" +
                    " use a bunch so I can get some good data on well they work for you... I smell a business opportunity.";
            case QuestType.useSkills:
                return "Skills are the backbone of a successful combat strategy.  You need to equip them and use them regularly.  Did you know that using skills" +
                    " causes them to level up and that makes them better?  For shore, dude!  So go out there and use a bunch of skills and I'll measure the data and" +
                    ", you know, sell it on the dark web to some scammers for tons of money.";
            default:
                return "Uhhhh, do this task would ya?";
        }
    }
    
    /// <summary>
    /// Returns the icon for the quest type, mostly fixed Resources paths. Some cases depend on
    /// typeID or call CustomFunx.GetGlobalModIcon, and Resources.Load gives null when no asset
    /// exists at the path.
    /// </summary>
    public Sprite GetQuestSprite()
    {
        switch (this.type)
        {
            case QuestType.alchemyConvert:
                return Resources.Load<Sprite>("Icons/UI/market/alchemizer");                
            case QuestType.blessed:
                return Resources.Load<Sprite>("Icons/Resources/blessing");
            case QuestType.brew:
                return Resources.Load<Sprite>("Icons/UI/apothecary/brew");
            case QuestType.cancel:
                // Combat-event types reuse the icon of the global mod for the same stat rather
                // than a separate asset.
                return CustomFunx.GetGlobalModIcon(GlobalModTypes.chanceCanx);
            case QuestType.concentrate:
                return CustomFunx.GetGlobalModIcon(GlobalModTypes.chanceCanxRedux);
            case QuestType.usable:
                // Uses the item's own image, so the icon follows the item chosen during
                // generation.
                ItemData i = new ItemData(this.typeID);
                return i.image;                
            case QuestType.clickRoamers:
                return Resources.Load<Sprite>("Icons/roamers/CombatAttack");                
            case QuestType.component:
                // Component, equipment, kill and material icons are found by typeID in a folder,
                // so each id needs an asset under that path.
                return Resources.Load<Sprite>("Icons/UI/computing/components/" + this.typeID.ToString());
            case QuestType.craft:
                return Resources.Load<Sprite>("Icons/UI/blacksmith/anvil");
            case QuestType.crit:
                return CustomFunx.GetGlobalModIcon(GlobalModTypes.chanceCrit);
            case QuestType.deflect:
                return CustomFunx.GetGlobalModIcon(GlobalModTypes.chanceDeflect);
            case QuestType.delay:
                return Resources.Load<Sprite>("Icons/Battle/delay");
            case QuestType.disposal:
                return Resources.Load<Sprite>("Icons/UI/market/disposal");
            case QuestType.distill:
                return Resources.Load<Sprite>("Icons/UI/apothecary/distiller");
            case QuestType.dodge:
                return CustomFunx.GetGlobalModIcon(GlobalModTypes.chanceDodge);
            case QuestType.donate:
                return Resources.Load<Sprite>("Icons/UI/apothecary/donate");
            case QuestType.dungeonDives:
                return Resources.Load<Sprite>("Icons/Activities/dungeonDive");
            case QuestType.dungeonEventSuccess:
                return CustomFunx.GetGlobalModIcon(GlobalModTypes.dungeonEventSuccess);
            case QuestType.dungeonEventFail:
                return CustomFunx.GetGlobalModIcon(GlobalModTypes.dungeonEventFailRedux);
            case QuestType.dungeonTickets:
                return Resources.Load<Sprite>("Icons/Resources/ticket");
            case QuestType.dungeonTiles:
                // Unity's integer Random.Range excludes the upper end, so this picks tile 1 to 14.
                // The icon can change on every call.
                int rando = UnityEngine.Random.Range(1, 15);
                return Resources.Load<Sprite>("Maps/DungeonTiles/" + rando.ToString());
            case QuestType.enhance:
                return Resources.Load<Sprite>("Icons/UI/blacksmith/enhance");
            case QuestType.equipment:
                return Resources.Load<Sprite>("Icons/Items/Equipment/" + this.typeID.ToString());
            case QuestType.fuse:
                return Resources.Load<Sprite>("Icons/UI/blacksmith/fusion");
            case QuestType.gainEquipment:
                return Resources.Load<Sprite>("Icons/UI/artifact");
            case QuestType.harvest:
                return Resources.Load<Sprite>("Icons/UI/Garden/harvest");
            case QuestType.infintyBattles:
                return Resources.Load<Sprite>("Maps/Types/infinity");
            case QuestType.intervene:
                return Resources.Load<Sprite>("Icons/UI/intervention");
            case QuestType.kill:
                return Resources.Load<Sprite>("Enemies/" + this.typeID.ToString());
            case QuestType.killAny:
                return Resources.Load<Sprite>("Icons/UI/cheevs/50");
            case QuestType.login:
                return Resources.Load<Sprite>("Icons/UI/calendar");
            case QuestType.marketplacePurchase:
                return Resources.Load<Sprite>("Icons/UI/market/bazaarPurchase");
            case QuestType.material:
                return Resources.Load<Sprite>("Icons/Items/Materials/" + this.typeID.ToString());
            case QuestType.overworldCompletions:
                return Resources.Load<Sprite>("Maps/Types/overworld");
            case QuestType.reroll:
                return Resources.Load<Sprite>("Icons/UI/die");
            case QuestType.research:
                return Resources.Load<Sprite>("Icons/Resources/research");
            case QuestType.resource:
                // The sprite name is the enum member's name, not its number, so renaming a
                // ResourceType member changes the path looked up.
                ResourceType r = (ResourceType)this.typeID;
                return Resources.Load<Sprite>("Icons/Resources/" + r.ToString());
            case QuestType.salvage:
                return Resources.Load<Sprite>("Icons/UI/blacksmith/salvage");
            case QuestType.splashTimes:
                return Resources.Load<Sprite>("Icons/Battle/splash");
            case QuestType.stance:
                return Resources.Load<Sprite>("Icons/Battle/Stance/1");
            case QuestType.statusEnemies:
                return Resources.Load<Sprite>("Icons/Battle/afflict");
            case QuestType.statusSelf:
                return Resources.Load<Sprite>("Icons/Battle/buff");
            case QuestType.storage:
                return Resources.Load<Sprite>("Icons/UI/apothecary/locker");
            case QuestType.targetEnemies:
                return Resources.Load<Sprite>("Icons/Battle/targeted");
            case QuestType.trade:
                return Resources.Load<Sprite>("Icons/UI/market/bazaarTrading");
            case QuestType.useItems:
                return Resources.Load<Sprite>("Icons/Battle/item");
            case QuestType.useSkills:
                return Resources.Load<Sprite>("Icons/Battle/skill");
            default:
                // Types not listed return null, so callers get no icon for them.
                return null;
        }
    }
}
