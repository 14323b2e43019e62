/*
 * Defines computing-feature upgrades as plain data. The constructor switches on a numeric id and
 * fills one instance's name, description, icon, level cap, effect values and cost settings. The
 * static GetUpgradeList returns the ids of up to three groups: compute-priced, chip-priced and
 * component-priced. Every id that GetUpgradeList can return has a matching case in the
 * constructor, so each returned id can be turned into a filled instance. Nothing is shared between
 * instances or calls, and fields a case leaves alone keep their declared defaults; the class
 * itself never reads the effect or cost fields it sets.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances are configured only through the id constructor, since no parameterless constructor is
/// declared. An id without a case still produces an instance, but its id is its only assigned
/// field: name, desc, image and both cost fields stay null and maxLevel stays 0.
/// </summary>
public class ComputeUpgradeData
{
    /// <summary>
    /// Holds the requested id even when the constructor's switch matches nothing, because it is
    /// assigned before the switch runs.
    /// </summary>
    public int id;
    public string name;
    public string desc;
    public Sprite image;
    /// <summary>
    /// Only ids 15 and 17 assign this, to relics and dojo respectively. Every other id keeps the
    /// enum's default value.
    /// </summary>
    public Feature requiredFeature;
    /// <summary>
    /// Every case in the constructor overwrites this, so the default 1 survives only for ids
    /// without a case. Id 100 is the one case that sets 0; the others run from 2 up to 47. Within
    /// each component block of eight, the values rise as the id rises.
    /// </summary>
    public int unlockLevel = 1;
    /// <summary>
    /// Base value before any levels are bought. Cases with percentage-style bonuses, such as 21 or
    /// 100, keep the default 1. Most cases that add whole amounts (hero slots, recipes, building
    /// space, workers, heat tolerance) set 0 instead, so those start from zero rather than one.
    /// </summary>
    public float startingValue = 1;
    /// <summary>
    /// Amount attached to each level. The default 0 is kept only by id 20000, the single case that
    /// never assigns it. Worked number for id 100: .01 per level over its 25 levels totals .25,
    /// which is the 25% its description's 1% per level reaches at the cap.
    /// </summary>
    public float perLevelValue;
    /// <summary>
    /// Default is mult. The cases that switch to flat are 1, 6, 7, 8, 9, 10, 231, 15, 17, 20, 110,
    /// 190, 192, 193 and the heat block 5000 to 5007. The power, compute, RAM and storage component
    /// blocks assign mult explicitly, which equals this default.
    /// </summary>
    public ModType modType = ModType.mult;
    /// <summary>
    /// Only the heat-tolerance block 5000 to 5007 changes this, to flat. Every other id shows as
    /// xMultiplier, either by default or by assigning the same value again in the component blocks.
    /// </summary>
    public UpgradeDisplayType displayType = UpgradeDisplayType.xMultiplier;
    
    //These get set in the constructor when we make them for specific upgrades
    public int maxLevel;
    /// <summary>
    /// True only for ids 970, 980 and 1000. Their descriptions state the bonus as a logarithm of
    /// some amount (discarded compute, current compute, components fabricated over 5) times 1%
    /// times level.
    /// </summary>
    public bool logBonus;
    /// <summary>
    /// Works with logBonus. The default 10 matches the log base 10 named in the descriptions of 970
    /// and 980; only 1000 lowers it to 5, matching its own description. Worked number from 980's
    /// description: holding 1,000 compute at level 3 gives log10(1000) = 3, so 3 * 1% * 3 = 9%.
    /// </summary>
    public float logBase = 10;

    /// <summary>
    /// Set by every compute-priced and chip-priced case. The component cases 4950 to 5067 never
    /// assign it, so it stays null for them.
    /// </summary>
    public Resource resCost;
    /// <summary>
    /// Set only by the component cases 4950 to 5067. Every case that matches assigns exactly one of
    /// resCost and compCost, so the price kind can be told from which of the two is non-null. An id
    /// with no case leaves both null.
    /// </summary>
    public Component compCost;
    /// <summary>
    /// The default 1 is kept only by ids 1, 9 and 20000, each of which has maxLevel 1.
    /// Multiplicative cases use values from 1.25 to 2. In every additive case the value equals the
    /// second argument of that case's Component or chip Resource: 4 with 4, 10 with 10, and 5 with
    /// 5.
    /// </summary>
    public float perLevelCostInc = 1;
    /// <summary>
    /// Default is additive. Compute-priced cases switch to multiplicative, except ids 1 and 9,
    /// which have a single level. The component cases and chip ids 10000 and 10010 assign additive
    /// explicitly, and 20000 leaves the default.
    /// </summary>
    public IncreaseType costIncreaseType = IncreaseType.additive;

    /// <summary>
    /// Builds the three id lists anew on every call and appends the selected ones in the fixed
    /// order compute, chips, components. The caller therefore gets its own list and can modify it
    /// without affecting later calls. With all three flags true the result has 84 ids (42, then 2,
    /// then 40); with all three false it is empty.
    /// </summary>
    public static List<int> GetUpgradeList(bool compute, bool chips, bool components)
    {
        // 42 ids in a set order rather than numeric order: the 1xx foundry and fabrication ids and
        // 150 come first, then 1 to 24 with 231 placed between 10 and 15, and 1000 ends the list.
        // An id's position here is its position in the returned list.
        List<int> computeList = new List<int> { 100, 101, 102, 110, 111, 112, 150, 1, 6, 7, 8, 9, 10, 231, 15, 17, 20, 21, 22, 23, 24, 190, 192, 193, 200, 205, 206, 210, 215, 220, 225, 230, 235, 240, 245, 500, 501, 510, 511, 970, 980, 1000 };
        // The two chip-priced ids, both matched by constructor cases that build a Resource of a
        // chip type.
        List<int> chipsList = new List<int> { 10000, 20000};
        // Forty ids in five blocks of eight: 4950–4957, 5000–5007, 5020–5027, 5040–5047 and
        // 5060–5067. Going by their descriptions, each block covers one mainframe family: power
        // producers, heat tolerance, compute producers, RAM and storage.
        List<int> componentList = new List<int > {4950, 4951, 4952, 4953, 4954, 4955, 4956, 4957, 5000, 5001, 5002, 5003, 5004, 5005, 5006, 5007, 5020, 5021, 5022, 5023, 5024, 5025, 5026, 5027, 5040, 5041, 5042, 5043, 5044, 5045, 5046, 5047, 5060, 5061, 5062, 5063, 5064, 5065, 5066, 5067};
        // Starts empty, so a group whose flag is false adds nothing and no placeholder entries
        // appear.
        List<int> retList = new List<int>();
        // Example: GetUpgradeList(true, false, true) returns the 42 compute ids followed directly
        // by the 40 component ids, 82 in all, with 100 first and 5067 last.
        if (compute)
        {
            retList.AddRange(computeList);
        }
        // Chip ids come after the compute ids when both are requested, or first when compute is
        // false. For (false, true, false) the result is exactly 10000 then 20000.
        if (chips)
        {
            retList.AddRange(chipsList);
        }
        // Component ids are always appended last, after whatever the two earlier flags added.
        if (components)
        {
            retList.AddRange(componentList);
        }
        // The three source lists share no id and none repeats within itself, so the result has no
        // duplicates for any combination of flags.
        return retList;
    }

    /// <summary>
    /// Fills the instance from one switch on the id and performs no validation: an id without a
    /// case falls to default, and the instance keeps its declared field defaults. Each construction
    /// performs its own icon lookup through Resources.Load or the CustomFunx helpers. Within a
    /// case, assignment order has no effect, because each line sets an independent field.
    /// </summary>
    public ComputeUpgradeData(int id)
    {
        // Assigned ahead of the switch so the id is kept even when no case matches.
        this.id = id;
        // Matching is by case label only; the cases follow roughly the order of the upgrade lists,
        // not numeric order. An id added to a list in GetUpgradeList without a matching case here
        // would produce an instance with null name, desc and image.
        switch (id)
        {
            // Single-level flat upgrade. A startingValue of 0 plus one level of perLevelValue 1
            // gives the one extra hero slot the description names. costIncreaseType and
            // perLevelCostInc keep their defaults, and maxLevel is 1.
            case 1:
                name = "Hoarding Hardy Heroes";
                desc = "Use compute to figure out how to house one more hero in your barracks.  Increases hero slots by 1.";
                // Resources.Load resolves the path relative to a Resources folder and returns null
                // when no Sprite is found there. A mistyped path therefore leaves image null
                // instead of throwing.
                image = Resources.Load<Sprite>("Icons/Resources/Hero");
                maxLevel = 1;
                startingValue = 0f;
                perLevelValue = 1;
                resCost = new Resource(ResourceType.compute, 100000);
                modType = ModType.flat;
                unlockLevel = 4;
                break;
            // Three levels, each worth 1 from a start of 0, so the cap reaches 3. Cost uses
            // multiplicative increase with perLevelCostInc 2. The same shape (max 3, step 1, start
            // 0, flat, step 2) repeats in 7, 8, 15 and 17, which differ only in base cost, icon,
            // unlock level and feature gate.
            case 6:
                name = "Realizing Righteous Recipes";
                desc = "Use compute to discover new crafting recipes";
                image = Resources.Load<Sprite>("Icons/Resources/craftRecipe");
                maxLevel = 3;
                startingValue = 0f;
                perLevelValue = 1;
                resCost = new Resource(ResourceType.compute, 50000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 6;
                break;
            // Same shape as case 6, with a base of 100000 compute instead of 50000 and unlock
            // level 8.
            case 7:
                name = "Advancing Artifact Accumulation";
                desc = "Use compute to generate new artifacts from nothing!";
                image = Resources.Load<Sprite>("Icons/UI/artifacts/artifact");
                maxLevel = 3;
                startingValue = 0f;
                perLevelValue = 1;
                resCost = new Resource(ResourceType.compute, 100000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 8;
                break;
            // Unlock level 12 is above id 9's 10 even though 8 comes before 9 in the list. List
            // order therefore does not follow unlock order.
            case 8:
                name = "Erudite Expedition Elections";
                desc = "Use compute to figure out how to have more expeditions to choose from!";
                image = Resources.Load<Sprite>("Icons/Expedition/cart");
                maxLevel = 3;
                startingValue = 0f;
                perLevelValue = 1;
                // At 40000 this is the lowest compute base among the cases that use starting value
                // 0 and step 1.
                resCost = new Resource(ResourceType.compute, 40000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 12;
                break;
            // Single-level flat unlock like case 1, but with a base of 250000 compute and unlock
            // level 10. Its cost fields other than resCost keep their defaults.
            case 9:
                name = "Calculating Caravan Courses";
                desc = "Use compute to discover new type of expedition to undertake!";
                image = Resources.Load<Sprite>("Icons/Expedition/computing");
                maxLevel = 1;
                startingValue = 0f;
                perLevelValue = 1;
                modType = ModType.flat;
                resCost = new Resource(ResourceType.compute, 250000);
                unlockLevel = 10;
                break;
            // Five levels of +1 from 0, the highest cap among the step-1 unlocks that also set
            // startingValue 0. Cost uses multiplicative increase with perLevelCostInc 2.
            case 10:
                name = "Realizing Rad Research";
                desc = "Use compute to discover new potential projects for your research lab!";
                image = Resources.Load<Sprite>("Icons/Resources/Research");
                maxLevel = 5;
                startingValue = 0f;
                perLevelValue = 1;
                resCost = new Resource(ResourceType.compute, 100000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 14;
                break;
            // Listed between 10 and 15 in GetUpgradeList, so it is returned alongside the other
            // step-1 unlocks despite its number. Five levels of 1 each cover the description's one
            // book per level.
            case 231:
                name = "If Skynet Wrote Books Instead";
                desc = "Use compute to generate a book from nothing.  Unlocks 1 new book per level.";
                image = Resources.Load<Sprite>("Icons/UI/library/books");
                perLevelValue = 1;
                maxLevel = 5;
                resCost = new Resource(ResourceType.compute, 50000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 16;
                break;
            // First of the two cases that gate on a feature: relics here, dojo in 17. The base is
            // 250000 compute and the unlock level is 20.
            case 15:
                name = "Releasing Restricted Relics";
                desc = "Use compute to discover a new relic!";
                image = Resources.Load<Sprite>("Icons/UI/relics/relic");
                maxLevel = 3;
                startingValue = 0f;
                perLevelValue = 1;
                resCost = new Resource(ResourceType.compute, 250000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 20;
                requiredFeature = Feature.relics;
                break;
            // Its base of 400000 compute is the highest among the step-1 unlock cases, and the cap
            // of 3 levels matches cases 6, 7, 8 and 15.
            case 17:
                name = "Diversifying DoughJough Deeds";
                desc = "Use compute to discover a new training task in the DoughJough!";
                image = Resources.Load<Sprite>("Icons/UI/Dojo/10");
                maxLevel = 3;
                startingValue = 0f;
                perLevelValue = 1;
                resCost = new Resource(ResourceType.compute, 400000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 25;
                requiredFeature = Feature.dojo;
                break;
            // Raises the intervention point cap by 1 per level from 0, so the three levels add at
            // most 3. The icon comes from CustomFunx.GetGlobalModIcon keyed by a global mod type
            // rather than from a sprite path.
            case 20:
                name = "Enter the Interventiontrix";
                desc = "Use compute to figure out how to increase Max Intervention Points (IP) by 1";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.maxInterventionPoints);
                maxLevel = 3;
                startingValue = 0f;
                perLevelValue = 1;
                resCost = new Resource(ResourceType.compute, 50000);
                costIncreaseType = IncreaseType.multiplicative;
                modType = ModType.flat;
                perLevelCostInc = 2;
                unlockLevel = 12;
                break;
            // Cases 21 to 24 share a per-level value of .01 and a multiplicative cost step of 1.5.
            // startingValue and modType keep their defaults, 1 and mult. Over maxLevel 25 the
            // per-level values here total .25.
            case 21:
                name = "Tumoriffic Growth";
                desc = "Use compute to enhance your ability to regenerate intervention points";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.interventionPointRegen);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 5000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 15;
                break;
            // Same settings as case 21 except a base of 7500 compute, unlock level 19 and a
            // cooldown icon.
            case 22:
                name = "Cool It";
                desc = "Use compute to calculate the inverted distortion curve of intervention cooldowns";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.interventionCooldown);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 7500);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 19;
                break;
            // Same settings as case 21 except a base of 10000 compute, unlock level 27 and a
            // duration icon.
            case 23:
                name = "Long Lasting Flavor";
                desc = "Use compute to calculate the differential matrix of intervention durations";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.interventionDuration);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 10000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 27;
                break;
            // Capped at 20 levels rather than 25, so .01 per level totals at most .20. At 50000
            // compute it has the highest base of cases 21 to 24 and the latest unlock, 31.
            case 24:
                name = "Don't Mention the Intervention";
                desc = "Use compute to calculate the subset factorials of intervention power";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.interventionPower);
                perLevelValue = .01f;
                maxLevel = 20;
                resCost = new Resource(ResourceType.compute, 50000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 31;
                break;
            // First of three foundry tiers, 100 to 102, which share the foundry-speed icon, 25
            // levels and cost step 1.5. Per-level values .01, .02 and .04 total 25%, 50% and 100%
            // at the cap, against base costs of 1000, 10000 and 100000.
            case 100:
                name = "Foundering Foundries";
                desc = "Use compute to make your foundries more efficient.  Increases foundry speed for all chips by 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compFoundrySpeed);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 1000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                // The only case with unlock level 0, below the field default of 1.
                unlockLevel = 0;
                break;
            // Second foundry tier: double the per-level value of 100 at ten times its base cost,
            // unlocking at 20.
            case 101:
                name = "Fabulous Foundries";
                desc = "Use compute to make your foundries more efficient.  Increases foundry speed for all chips by 2% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compFoundrySpeed);
                perLevelValue = .02f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 10000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 20;
                break;
            // Third foundry tier: double the per-level value of 101 at ten times its base cost,
            // unlocking at 38.
            case 102:
                name = "Fantastic Foundries";
                desc = "Use compute to make your foundries more efficient.  Increases foundry speed for all chips by 4% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compFoundrySpeed);
                perLevelValue = .04f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 100000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 38;
                break;
            // Fabrication tiers 110 to 112 share .02 per level, 25 levels and cost step 1.5, with
            // base costs 1200, 12000 and 120000. The description's divisor 1 + .02 * level matches
            // startingValue left at 1 and perLevelValue .02; at level 25 the divisor is 1.5.
            case 110:
                name = "Feasible Fabricating";
                desc = "Use compute to make your fabricator more efficient.  Divide chip cost to fabricate components by 1 + .02 * level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compComponentCost);
                perLevelValue = .02f;
                maxLevel = 25;
                modType = ModType.flat;
                resCost = new Resource(ResourceType.compute, 1200);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 3;
                break;
            // Same per-level value and cap as 110; only the name, base cost (ten times 110's) and
            // unlock level 21 differ in the fields set here.
            case 111:
                name = "Functional Fabricating";
                desc = "Use compute to make your fabricator more efficient.  Divide chip cost to fabricate components by 1 + .02 * level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compComponentCost);
                perLevelValue = .02f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 12000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 21;
                break;
            // Base cost ten times 111's and unlock level 39, the last of the three fabrication
            // tiers.
            case 112:
                name = "Foundational Fabricating";
                desc = "Use compute to make your fabricator more efficient.  Divide chip cost to fabricate components by 1 + .02 * level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compComponentCost);
                perLevelValue = .02f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 120000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 39;
                break;
            // Per its description, the bonus applies only to components with at least 3 copies in
            // the mainframe and scales with the copy count. For example, at level 10 with 4 copies
            // the description gives 10 * 4 * 1% = 40%.
            case 150:
                name = "Monolithic Mainframing";
                desc = "Every component that has 3+ copies in the mainframe gets stronger for each copy in the mainframe.  Bonus is 1% per level per copy.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compComponentPower);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 1500);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 7;
                break;
            // Building space grows by 10 per level from 0, so 20 levels give 200 at the cap. The
            // cost step of 1.69 is slightly below those of 192 and 193.
            case 190:
                name = "Defragging the Fortress";
                desc = "Use compute to figure out how to better use your fortress space.  Increases building space by 10 per level.  Super.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.buildingSpace);
                startingValue = 0f;
                perLevelValue = 10;
                maxLevel = 20;
                modType = ModType.flat;
                resCost = new Resource(ResourceType.compute, 2500);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.69f;
                unlockLevel = 2;
                break;
            // The description's divisor is 1 + .02 per level; at the 20-level cap it reaches 1.4.
            // startingValue is left at the default 1, which matches the leading 1 of that divisor.
            case 192:
                name = "Wise Workers?";
                desc = "Use compute to figure out how to bring in workers to the fortress faster.  Divides worker arrival timer by 1 + .02 per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.workerGainTime);
                perLevelValue = .02f;
                maxLevel = 20;
                modType = ModType.flat;
                resCost = new Resource(ResourceType.compute, 4000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.7f;
                unlockLevel = 2;
                break;
            // Max workers grow by 2 per level from 0, so 20 levels give 40. At 1.72 its cost step
            // is the largest multiplicative step below 2 in this class.
            case 193:
                name = "Stuffing Sardines";
                desc = "Use compute to figure out how to stuff more workers intot he residential area.  Increases max workers by 2 per level.  Weak.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.workerMax);
                startingValue = 0f;
                perLevelValue = 2;
                maxLevel = 20;
                modType = ModType.flat;
                resCost = new Resource(ResourceType.compute, 4400);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.72f;
                unlockLevel = 3;
                break;
            // Cases 200 to 245 share 25 levels, .01 or .02 per level and cost step 1.5. As the id
            // rises, base costs climb from 3000 to 8000 and unlock levels from 4 to 27.
            case 200:
                name = "Boffo Blacksmithing";
                desc = "Use compute to make your blacksmith all around better.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.blacksmithBoost);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 3000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 4;
                break;
            case 205:
                name = "Androgynous Artificing"; //boost artifact charge time
                desc = "Use compute to make all your artifacts charge faster.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.artChargeAll);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 3600);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 5;
                break;
            // Shares the artChargeAll icon with 205, so the two are told apart by name and
            // description. It gives .02 per level against 205's .01.
            case 206:
                name = "Gentrified Gems"; //boost artifact charge gain
                desc = "Use compute to make all your charging gems gain charge faster.  Bonus is 2% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.artChargeAll);
                perLevelValue = .02f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 4200);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 6;
                break;
            // .02 per level over 25 levels totals 50%, per the description's 2% per level.
            case 210:
                name = "Erudite Expeditions";
                desc = "Use compute to make your expeditions more likely to succeed.  Bonus is 2% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.expedSuccess);
                perLevelValue = .02f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 4500);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 7;
                break;
            // Another .02-per-level case; base 5000 compute, unlock level 9.
            case 215:
                name = "Randy Researching";
                desc = "Use compute to make your research slurry pools bigger.  Bonus is 2% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.researchPoolCap);
                perLevelValue = .02f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 5000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 9;
                break;
            case 220:
                name = "Butch Blessings";
                desc = "Use compute to make your blessings stronger.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.blessingPower);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 5500);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 11;
                break;
            // The description's 1% per level reaches 25% at the 25-level cap.
            case 225:
                name = "Dubious Diving";
                desc = "Use compute to make your dungeon diving faster.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.diveSpeed);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 6000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 13;
                break;
            case 230:
                name = "Reading Rainbow";
                desc = "Use compute to make your heroes study books faster.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.studySpeed);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 6500);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 15;
                break;
            case 235:
                name = "Geriatric Gardening";
                desc = "Use compute to make your garden plots grow more plants.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.gardenHarvestAmount);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 7000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 18;
                break;
            // Base 7500 compute and unlock level 22, the second-latest in the 200 to 245 run.
            case 240:
                name = "A Relicking Good Time";
                desc = "Use compute to make your relics charge faster.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.relicCharge);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 7500);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 22;
                break;
            // Last of the 200 to 245 run, with the highest base (8000) and unlock level 27.
            case 245:
                name = "Houghbough Doughjough";
                desc = "Use compute to make your Doughjough training speed faster.  Bonus is 1% per level.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.dojoTrainSpeed);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 8000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.5f;
                unlockLevel = 27;
                break;
            // Combat cases 500 to 511 allow 50 levels at .01, reaching 50% at the cap, with the
            // smallest multiplicative cost step, 1.25. The bases are 1000 for the plain attack and
            // defence cases and 1250 for the skill pair, and unlock levels run 5 to 8.
            case 500:
                name = "Attack the Blocker";
                desc = "Use compute to figure out the best way to smash enemies with generic attacks. Bonus is 1% per level.  How boring.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.damageRegular);
                perLevelValue = .01f;
                maxLevel = 50;
                resCost = new Resource(ResourceType.compute, 1000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.25f;
                unlockLevel = 5;
                break;
            // Defensive counterpart of 500, with the same cost and cap, unlocking one level later.
            case 501:
                name = "Block the Attacker";
                desc = "Use compute to figure out the best way to not get smashed by enemy attacks.  Bonus is 1% per level.  Whoopdie doo.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.defendRegular);
                perLevelValue = .01f;
                maxLevel = 50;
                resCost = new Resource(ResourceType.compute, 1000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.25f;
                unlockLevel = 6;
                break;
            // Skill damage counterpart of 500: base cost 250 compute higher, unlock level 7.
            case 510:
                name = "Serendipitous Skills";
                desc = "Use compute to make your skills smash skulls more seriously. Bonus is 1% per level.  Meh.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.damageSkill);
                perLevelValue = .01f;
                maxLevel = 50;
                resCost = new Resource(ResourceType.compute, 1250);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.25f;
                unlockLevel = 7;
                break;
            case 511:
                name = "Sidetracked Skills";
                desc = "Use compute to make your skulls more resistent to enemy skills. Bonus is 1% per level.  Wow, just wow.";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.defendSkill);
                perLevelValue = .01f;
                maxLevel = 50;
                resCost = new Resource(ResourceType.compute, 1250);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.25f;
                unlockLevel = 8;
                break;
            // First of the three log-based cases. logBase is not assigned here, so the field
            // default of 10 matches the description's log base 10.
            case 970:
                name = "Waste Some Want Some";
                desc = "Increase computing feature XP gain based on how much compute you have discarded.  Bonus is Log base 10 (discarded) * 1% * level";
                image = Resources.Load<Sprite>("Icons/UI/computing/computing");
                perLevelValue = 0.01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 6000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.25f;
                logBonus = true;
                unlockLevel = 9;
                break;
            // Its icon comes from CustomFunx.GetResourceSprite for compute rather than from a
            // global mod icon. At 800 compute its base is the lowest of any compute-priced case.
            case 980:
                name = "Hoard it real good";
                desc = "Improve compute gain based on how much compute you currently have.  Bonus is Log base 10 (compute) * 1% * level";
                image = CustomFunx.GetResourceSprite(ResourceType.compute);
                perLevelValue = 0.01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 800);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.25f;
                logBonus = true;
                unlockLevel = 10;
                break;
            // The only case that changes logBase. Worked number from the description: 30
            // fabricated minus 5 is 25, and log base 5 of 25 is 2, so at level 4 the bonus is 2 *
            // 1% * 4 = 8%.
            case 1000:
                name = "Certified Components";
                desc = "Improve component performance based on how many of them you fabricated over 5.  Bonus is Log base 5 (fabricated - 5) * 1% * level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compComponentPower);
                perLevelValue = 0.01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.compute, 12000);
                costIncreaseType = IncreaseType.multiplicative;
                perLevelCostInc = 1.4f;
                logBonus = true;
                logBase = 5;

                unlockLevel = 12;

                break;
            // Power block 4950 to 4957: mult from a start of 1, with per-level values .01 to .08
            // in steps of .01. Per the description's additive wording, the cap of 10 levels gives
            // 1.10 here and 1.80 for 4957. The first Component argument runs 100 to 107 with the
            // id, the second is 4, and the additive step is 4. displayType, modType and
            // costIncreaseType are assigned values equal to their field defaults.
            case 4950:
                name = "French Fry Fondness";
                desc = "Use some potatoes to increase the efficiency of all power producers on the mainframe by 1% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .01f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(100, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 4;
                break;
            // Same shape as 4950, with .02 per level and Component first argument 101; it unlocks
            // at 8.
            case 4951:
                name = "Sad Slug Sacrifice";
                desc = "Use some slimy slugs to increase the efficiency of all power producers on the mainframe by 2% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .02f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(101, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 8;
                break;
            case 4952:
                name = "Turdbine Turbine";
                desc = "Use some wind turbines to increase the efficiency of all power producers on the mainframe by 3% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .03f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(102, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 12;
                break;
            case 4953:
                name = "Fartnace Furnace";
                desc = "Use some turd furnaces to increase the efficiency of all power producers on the mainframe by 4% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .04f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(103, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 17;
                break;
            // Fifth power tier: .05 per level gives 1.50 at 10 levels by the description's
            // additive rule.
            case 4954:
                name = "Unnatural Gas";
                desc = "Use some natural gas to increase the efficiency of all power producers on the mainframe by 5% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .05f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(104, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 22;
                break;
            case 4955:
                name = "Icky Isotopes";
                desc = "Use some uranusium-4269 to increase the efficiency of all power producers on the mainframe by 6% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .06f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(105, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 27;
                break;
            case 4956:
                name = "Wrecking Wrunes";
                desc = "Use some radioactive runes to increase the efficiency of all power producers on the mainframe by 7% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .07f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(106, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 32;
                break;
            // Last power tier: .08 per level and unlock level 39, the latest in its block.
            case 4957:
                name = "Generatorly Awesome";
                desc = "Use some awesome generators to increase the efficiency of all power producers on the mainframe by 8% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/power");
                startingValue = 1f;
                perLevelValue = .08f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(107, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 39;
                break;
            // Heat block 5000 to 5007: the only cases that set displayType flat, each with start 0
            // and flat mod. Per-level values are .5, .75, 1, 1.25, 1.5, 1.75, 2 and 2.5, so 10
            // levels add 5 to 25 heat tolerance. The first Component argument runs 200 to 207.
            case 5000:
                name = "I'm a Fan";
                desc = "Use some oscillating fans to permanently increase the maximum heat tolerance of the mainframe by 0.5 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 0.5f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(200, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 5;
                break;
            case 5001:
                name = "Willy Nilly Chilly";
                desc = "Use some faceted chilly gems to permanently increase the maximum heat tolerance of the mainframe by 0.75 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 0.75f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(201, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 9;
                break;
            case 5002:
                name = "Frosted Flaky Runes";
                desc = "Use some frosted runes to permanently increase the maximum heat tolerance of the mainframe by 1 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 1f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(202, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 13;
                break;
            case 5003:
                name = "Bellows Fellows";
                desc = "Use some bellows to permanently increase the maximum heat tolerance of the mainframe by 1.25 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 1.25f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(203, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 18;
                break;
            // Fifth heat tier: 1.5 per level gives 15 at the cap.
            case 5004:
                name = "Spillin' & Chillin'";
                desc = "Use some buckets of water to permanently increase the maximum heat tolerance of the mainframe by 1.5 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 1.5f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(204, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 23;
                break;
            case 5005:
                name = "Lazerbeem Dream";
                desc = "Use some lazerbeem orbs to permanently increase the maximum heat tolerance of the mainframe by 1.75 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 1.75f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(205, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 28;
                break;
            case 5006:
                name = "Oozin' For a Coolin'";
                desc = "Use some cooling ooze to permanently increase the maximum heat tolerance of the mainframe by 2 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 2f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(206, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 33;
                break;
            // Largest heat step, 2.5, a jump of .5 over 5006 where earlier tiers rose by .25.
            case 5007:
                name = "Keep Your Cool";
                desc = "Use some awesome coolers to permanently increase the maximum heat tolerance of the mainframe by 2.5 per level";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compHeatThreshold);
                startingValue = 0f;
                perLevelValue = 2.5f;
                displayType = UpgradeDisplayType.flat;
                modType = ModType.flat;
                maxLevel = 10;
                compCost = new Component(207, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 40;
                break;
            // Compute block 5020 to 5027: start 1 and mult, with per-level values .005 to .04 in
            // steps of .005, giving 1.05 to 1.40 at 10 levels by the description's additive rule.
            // Unlike the other component blocks, the Component's second argument and the additive
            // step are both 10. The first argument runs 300 to 307.
            case 5020:
                name = "Abacusacadabra";
                desc = "Use some abacuses to increase the efficiency of all compute producers on the mainframe by 0.5% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .005f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(300, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 7;
                break;
            case 5021:
                name = "Handheld Meld";
                desc = "Use some graphing calculators to increase the efficiency of all compute producers on the mainframe by 1% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .01f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(301, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 11;
                break;
            // Third compute tier: .015 per level gives 1.15 at the cap.
            case 5022:
                name = "Pear Air";
                desc = "Use some Crapintoshes to increase the efficiency of all compute producers on the mainframe by 1.5% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .015f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(302, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 15;
                break;
            case 5023:
                name = "Pork Chop Express";
                desc = "Use some Porktium to increase the efficiency of all compute producers on the mainframe by 2% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .02f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(303, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 20;
                break;
            case 5024:
                name = "Pepto Power";
                desc = "Use some X Lax Boxes to increase the efficiency of all compute producers on the mainframe by 2.5% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .025f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(304, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 25;
                break;
            case 5025:
                name = "Computation Vacation";
                desc = "Use some computational runes to increase the efficiency of all compute producers on the mainframe by 3% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .03f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(305, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 31;
                break;
            case 5026:
                name = "CrayCray M'Kay";
                desc = "Use some CrayCray 5000 to increase the efficiency of all compute producers on the mainframe by 3.5% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .035f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(306, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 37;
                break;
            // Its unlock level of 45 is the latest in the compute block, eight above 5026.
            case 5027:
                name = "Puke Around the Clock";
                desc = "Use some Pukestation 1337 to increase the efficiency of all compute producers on the mainframe by 4% per level, additive";
                image = Resources.Load<Sprite>("Icons/Resources/compute");
                startingValue = 1f;
                perLevelValue = .04f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(307, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 45;
                break;
            // RAM block 5040 to 5047 repeats the power block's shape: .01 to .08 per level,
            // Component second argument 4 and step 4. The first argument runs 400 to 407, and
            // unlock levels run 6 to 41.
            case 5040:
                name = "Sheepsty Nine";
                desc = "Use some SRAM to increase the efficiency of all RAM on the mainframe by 1% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .01f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(400, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 6;
                break;
            case 5041:
                name = "That's Not Bunny";
                desc = "Use some BRAM to increase the efficiency of all RAM on the mainframe by 2% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .02f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(401, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 10;
                break;
            case 5042:
                name = "Stevey Hawking";
                desc = "Use some HRAM to increase the efficiency of all RAM on the mainframe by 3% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .03f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(402, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 14;
                break;
            case 5043:
                name = "Ball and Chain";
                desc = "Use some DRAM to increase the efficiency of all RAM on the mainframe by 4% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .04f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(403, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 19;
                break;
            // Fifth RAM tier: .05 per level gives 1.50 at 10 levels.
            case 5044:
                name = "Foxy Lady";
                desc = "Use some FRAM to increase the efficiency of all RAM on the mainframe by 5% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .05f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(404, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 24;
                break;
            case 5045:
                name = "Cat Got Your Tongue";
                desc = "Use some KRAM to increase the efficiency of all RAM on the mainframe by 6% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .06f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(405, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 29;
                break;
            case 5046:
                name = "And Now You Know";
                desc = "Use some SkRAM to increase the efficiency of all RAM on the mainframe by 7% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .07f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(406, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 34;
                break;
            case 5047:
                name = "Spray Paint";
                desc = "Use some GRAM to increase the efficiency of all RAM on the mainframe by 8% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/ram");
                startingValue = 1f;
                perLevelValue = .08f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(407, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 41;
                break;
            // Storage block 5060 to 5067: start 1 and mult, with per-level values .02 to .16 in
            // steps of .02, giving 1.20 to 2.60 at 10 levels. The first Component argument runs
            // 500 to 507.
            case 5060:
                name = "Kick the Bucket";
                desc = "Use some buckets to increase the efficiency of all storage on the mainframe by 2% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .02f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(500, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 8;
                break;
            case 5061:
                name = "Satchel Paige";
                desc = "Use some stachels to increase the efficiency of all storage on the mainframe by 4% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .04f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(501, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 12;
                break;
            case 5062:
                name = "Flopping Around";
                desc = "Use some semi-floppy disks to increase the efficiency of all storage on the mainframe by 6% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .06f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(502, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 17;
                break;
            case 5063:
                name = "Jumping the Shart";
                desc = "Use some solid shart drives to increase the efficiency of all storage on the mainframe by 8% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .08f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(503, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 22;
                break;
            // Per-level value .1 gives 2.00 at the cap, doubling the base of 1 by the
            // description's additive rule.
            case 5064:
                name = "Some Drives Are Good";
                desc = "Use some ugly stupid bad drives to increase the efficiency of all storage on the mainframe by 10% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .1f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(504, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 28;
                break;
            case 5065:
                name = "Strench Trench";
                desc = "Use some solid stench drives to increase the efficiency of all storage on the mainframe by 12% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .12f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(505, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 34;
                break;
            case 5066:
                name = "Redumbdent Storage";
                desc = "Use some redundant storage platters to increase the efficiency of all storage on the mainframe by 14% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .14f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(506, 4);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 4;
                unlockLevel = 40;
                break;
            // Differs from the rest of its block in cost: its Component's second argument and its
            // additive step are both 5 instead of 4. At 47 it has the highest unlock level of any
            // case.
            case 5067:
                name = "Natural Holographic";
                desc = "Use some holographic storage to increase the efficiency of all storage on the mainframe by 16% per level, additive";
                image = Resources.Load<Sprite>("Icons/UI/computing/storage");
                startingValue = 1f;
                perLevelValue = .16f;
                displayType = UpgradeDisplayType.xMultiplier;
                modType = ModType.mult;
                maxLevel = 10;
                compCost = new Component(507, 5);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 5;
                unlockLevel = 47;
                break;
            // Chip-priced: built from chip1 with 10, with an additive step of 10 over 25 levels.
            // At .01 per level the description's 1% per level reaches 25% at the cap.
            case 10000:
                name = "Chips 'n Dales";
                desc = "Burn some chips to make all cooling elements 1% better at their job per level since it is getting so hot in here";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compGlobalHeatCool);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.chip1, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 12;
                break;
            // Same shape as 10000 but priced in chip2 and unlocking at 15.
            case 10010:
                name = "Power Rangers";
                desc = "Burn some chips to make all components consume 1% less power per level since Rita has hatched another plot";
                image = CustomFunx.GetGlobalModIcon(GlobalModTypes.compGlobalPowerUse);
                perLevelValue = .01f;
                maxLevel = 25;
                resCost = new Resource(ResourceType.chip2, 10);
                costIncreaseType = IncreaseType.additive;
                perLevelCostInc = 10;
                unlockLevel = 15;
                break;
            // Single-level chip-priced case that assigns neither startingValue, perLevelValue,
            // modType nor costIncreaseType. Those keep 1, 0, mult and additive.
            case 20000:
                name = "Functional Factual Faction";
                desc = "Explode some chips to get a new faction to contact you... hopefully it will work!";
                image = Resources.Load<Sprite>("Icons/UI/factions");
                maxLevel = 1;
                resCost = new Resource(ResourceType.chip2, 200);
                unlockLevel = 10;
                break;

            // An unrecognised id is accepted silently, with no exception. The instance keeps null
            // name, desc, image and costs, maxLevel 0 and unlockLevel 1.
            default:

                break;
        }
    }
}
