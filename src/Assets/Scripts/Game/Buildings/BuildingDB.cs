/*
 * Defines the eight resource-producing buildings. GetBuildingData maps ids 1 to 8 to a Producer
 * call, and every other id gives null. Producer fills a BuildingData and attaches six upgrades
 * made by NewUpgrade: five regular ones with ids 0 to 4 and the renovation with id 5. Costs scale
 * by 4^(id-1) and build times by 1.6^(id-1), so each building is steeper than the one before.
 * Regular upgrades charge both the building's own first resource and the resource named as
 * costType, while the renovation charges only costType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// building definitions for the resource producers (ids below 13); the feature buildings are in BuildingDB2
public static class BuildingDB
{
    /// <summary>
    /// Each building's costType is another building's resource: the farm costs wood, the mill costs
    /// mullets, and then ore costs wood, gems cost ore, and so on up to the outhouse, which costs
    /// ooze. Base gain rates fall from 1.0 to 0.1 as the id rises.
    /// </summary>
    public static BuildingData GetBuildingData(int id)
    {
        switch (id)
        {
            case 1:
                return Producer(id, "Mullet Farm", "Rows upon rows of luscious mullets, grown on the heads of very patient volunteers.", ResourceBasicType.mullets,
                    new List<ResourceType> { ResourceType.mullets, ResourceType.mullets2, ResourceType.mullets3, ResourceType.mullets4, ResourceType.mullets5, ResourceType.mullets6 }, 1.0, ResourceType.wood,
                    "Slime Skimmers", "Skim the slime off the mullets before it goes to waste.", "Multiplies ooze found in battle", 1, .04, UpgradeDisplayType.xMultiplier);
            case 2:
                return Producer(id, "Lumber Mill", "Turns trees into wood.  The trees have not been asked how they feel about it.", ResourceBasicType.wood,
                    new List<ResourceType> { ResourceType.wood, ResourceType.wood2, ResourceType.wood3, ResourceType.wood4, ResourceType.wood5, ResourceType.wood6 }, .8, ResourceType.mullets,
                    "Sawdust Scaffolds", "Pre-cut scaffolding that goes up in half the time.", "Multiplies build speed", 1, .02, UpgradeDisplayType.xMultiplier);
            case 3:
                return Producer(id, "Ore Mine", "A deep hole with ore at the bottom and miners in the middle.", ResourceBasicType.ore,
                    new List<ResourceType> { ResourceType.ore, ResourceType.ore2, ResourceType.ore3, ResourceType.ore4, ResourceType.ore5, ResourceType.ore6 }, .6, ResourceType.wood,
                    "Foreman Lounge", "A comfy break room where the foremen swap building tips.", "Multiplies build efficiency and foreman learning speed", 1, .02, UpgradeDisplayType.xMultiplier);
            case 4:
                return Producer(id, "Gem Cavern", "Sparkly rocks, pried out of the walls by the sparkliest workers.", ResourceBasicType.gems,
                    new List<ResourceType> { ResourceType.gems, ResourceType.gems2, ResourceType.gems3, ResourceType.gems4, ResourceType.gems5, ResourceType.gems6 }, .4, ResourceType.ore,
                    "Lucky Finds", "Sometimes the loot pile is just a little bigger than it should be.", "Chance to duplicate resources found in battle", .01, .01, UpgradeDisplayType.percentChance);
            // The only producer whose special is a chance: it starts at 0.01 and adds 0.01 per
            // level. The others start at a ×1 multiplier.
            case 5:
                return Producer(id, "Rune Quarry", "Where the mystic runestones are chiseled out of mystic regular stones.", ResourceBasicType.runestones,
                    new List<ResourceType> { ResourceType.runestones, ResourceType.runestones2, ResourceType.runestones3, ResourceType.runestones4, ResourceType.runestones5, ResourceType.runestones6 }, .3, ResourceType.gems,
                    "Rune Resonance", "Runes hum louder when stacked, and the quarry workers dig faster to the beat.", "Multiplies runestone production", 1, .04, UpgradeDisplayType.xMultiplier);
            case 6:
                return Producer(id, "Architectnodrome", "A drafting hall full of architects drawing blueprints for buildings nobody asked for.", ResourceBasicType.blueprints,
                    new List<ResourceType> { ResourceType.prints, ResourceType.prints2, ResourceType.prints3, ResourceType.prints4, ResourceType.prints5, ResourceType.prints6 }, .2, ResourceType.runestones,
                    "Feature Focus Groups", "Architects interview every feature of the fortress about what they want.", "Multiplies feature XP", 1, .02, UpgradeDisplayType.xMultiplier);
            case 7:
                return Producer(id, "Ooze Pools", "Bubbling pools of ooze.  Do not drink.  Do not swim.  Do not make eye contact.", ResourceBasicType.ooze,
                    new List<ResourceType> { ResourceType.ooze, ResourceType.ooze2, ResourceType.ooze3, ResourceType.ooze4, ResourceType.ooze5, ResourceType.ooze6 }, .15, ResourceType.prints,
                    "Ooze Sommeliers", "Experts who can tell a fine vintage ooze from the cheap stuff.", "Raises the tier of ooze found in battle", 1, .05, UpgradeDisplayType.xMultiplier);
            case 8:
                return Producer(id, "Outhouse", "The fortress's most productive building, in the least glamorous way.", ResourceBasicType.turds,
                    new List<ResourceType> { ResourceType.turds, ResourceType.turds2, ResourceType.turds3, ResourceType.turds4, ResourceType.turds5, ResourceType.turds6 }, .1, ResourceType.ooze,
                    "Extra Fiber Diet", "Feed the workers more beans.  You know what happens next.", "Multiplies turd production", 1, .04, UpgradeDisplayType.xMultiplier);
        }

        // Callers must handle null for any id outside 1 to 8.
        return null;
    }

    /// <summary>
    /// The special arguments fill upgrade 4, so each building differs only in that slot, its rates
    /// and its costs.
    /// </summary>
    private static BuildingData Producer(int id, string name, string desc, ResourceBasicType basicType, List<ResourceType> produced, double baseGainRate, ResourceType costType,
        string specialName, string specialDesc, string specialEffectDesc, double specialBase, double specialPerLevel, UpgradeDisplayType specialDisplay)
    {
        BuildingData data = new BuildingData(id)
        {
            buildingName = name,
            buildingDesc = desc,
            buildingType = BuildingType.Producer,
            resBasicType = basicType,
            resourceProduced = produced,
            baseGainRate = baseGainRate
        };

        // The first entry of produced becomes the building's own cost resource, so the list must
        // not be empty. Every caller above passes six entries.
        ResourceType ownType = produced[0];
        // For id 1 both factors are 1. For id 3, scale is 16 and timeScale is 1.6² = 2.56. For id
        // 8, scale is 4^7 = 16384 and timeScale is about 26.84.
        double scale = Math.Pow(4, id - 1);
        float timeScale = (float)Math.Pow(1.6, id - 1);

        // For id 3, Hire Gatherers takes 120 × 2.56 = 307.2 build time and first costs 640 wood
        // (40 × 16) plus 400 ore (25 × 16), growing by factors of 1.18 and 1.2.
        data.AddBuildingUpgradeData(NewUpgrade(id, 0, "Hire Gatherers", "More hands gathering means more resources.", "Gathering speed", 50, 1, IncreaseType.additive, .1, UpgradeDisplayType.xMultiplier,
            120f * timeScale, 1, new CalcResourceCost(costType, 40 * scale, 1.18, IncreaseType.multiplicative), new CalcResourceCost(ownType, 25 * scale, 1.2, IncreaseType.multiplicative)));
        // Starts from effect base 1 and adds 1 per level up to 6 levels. Its steep cost factor of
        // 3 keeps the higher levels expensive.
        data.AddBuildingUpgradeData(NewUpgrade(id, 1, "Production Lines", "Another production line lets this building make one more thing at a time.", "Production slots", 6, 1, IncreaseType.additive, 1, UpgradeDisplayType.flat,
            900f * timeScale, 3, new CalcResourceCost(costType, 300 * scale, 3, IncreaseType.multiplicative), new CalcResourceCost(ownType, 200 * scale, 3, IncreaseType.multiplicative)));
        // Starts from effect base 0, so level n gives tier n, up to 6.
        data.AddBuildingUpgradeData(NewUpgrade(id, 2, "Better Tools", "Better tools can work higher tier resources.", "Highest resource tier", 6, 0, IncreaseType.additive, 1, UpgradeDisplayType.flat,
            1800f * timeScale, 3, new CalcResourceCost(costType, 500 * scale, 4, IncreaseType.multiplicative), new CalcResourceCost(ownType, 400 * scale, 4, IncreaseType.multiplicative)));
        data.AddBuildingUpgradeData(NewUpgrade(id, 3, "Efficiency Experts", "Consultants who make everyone work smarter, not harder.", "Production efficiency", 40, 1, IncreaseType.additive, .05, UpgradeDisplayType.xMultiplier,
            600f * timeScale, 2, new CalcResourceCost(costType, 150 * scale, 1.3, IncreaseType.multiplicative), new CalcResourceCost(ownType, 100 * scale, 1.3, IncreaseType.multiplicative)));
        // Uses 250 × scale of both resources, the same amount for each, with a factor of 1.4 per
        // level.
        data.AddBuildingUpgradeData(NewUpgrade(id, 4, specialName, specialDesc, specialEffectDesc, 25, specialBase, IncreaseType.additive, specialPerLevel, specialDisplay,
            1200f * timeScale, 2, new CalcResourceCost(costType, 250 * scale, 1.4, IncreaseType.multiplicative), new CalcResourceCost(ownType, 250 * scale, 1.4, IncreaseType.multiplicative)));
        // Charges only costType. For id 1 that is 60 build time, 5 space and 60 wood, growing
        // fivefold per level.
        data.AddBuildingUpgradeData(Renovation(id, 60f * timeScale, 5, new CalcResourceCost(costType, 60 * scale, 5, IncreaseType.multiplicative)));

        return data;
    }

    // upgrade 5 of every building: the first level is the initial construction, each level after that is a renovation that reveals another upgrade
    public static BuildingUpgradeData Renovation(int buildingId, float buildTime, double spaceUsed, params CalcResourceCost[] costs)
    {
        // Effect base 1 plus 1 per level, capped at 5 levels; costs and timing come from the
        // caller.
        return NewUpgrade(buildingId, 5, "Renovate", "Renovate the building to unlock a new upgrade for it.", "Renovations", 5, 1, IncreaseType.additive, 1, UpgradeDisplayType.flat,
            buildTime, spaceUsed, costs);
    }

    /// <summary>
    /// Builds one upgrade. The same Resources path supplies both images, so a missing sprite leaves
    /// both null.
    /// </summary>
    public static BuildingUpgradeData NewUpgrade(int buildingId, int upgradeID, string name, string desc, string effectDesc, int maxLevel, double effectBase, IncreaseType increaseType, double perLevel,
        UpgradeDisplayType displayType, float buildTime, double spaceUsed, params CalcResourceCost[] costs)
    {
        BuildingUpgradeData data = new BuildingUpgradeData
        {
            upgradeID = upgradeID,
            maxLevel = maxLevel,
            upgradeName = name,
            upgradeDesc = desc,
            upgradeEffectDesc = effectDesc,
            upgradeImage = Resources.Load<Sprite>("Icons/Upgrades/" + buildingId + "-" + upgradeID),
            upgradeEffectImage = Resources.Load<Sprite>("Icons/Upgrades/" + buildingId + "-" + upgradeID),
            effectAmountBase = effectBase,
            increaseType = increaseType,
            upgradeDisplayType = displayType
        };

        // Build time compounds from the initial value by buildTimePerLevel each level.
        data.calcUpgradeCost.buildTimeInitial = buildTime;
        data.calcUpgradeCost.buildIncType = IncreaseType.multiplicative;
        // Renovations, which are upgrade id 5, triple their build time each level. Every other
        // upgrade grows by 1.25.
        data.calcUpgradeCost.buildTimePerLevel = upgradeID == 5 ? 3f : 1.25f;
        // The per-level effect step is stored on the cost calculator rather than on the upgrade
        // itself.
        data.calcUpgradeCost.bonusIncPerLevel = perLevel;
        data.calcUpgradeCost.buildingSpaceUsedPerUpg = spaceUsed;
        // Costs are appended in the order given. Passing none leaves the upgrade with no resource
        // cost.
        data.calcUpgradeCost.resourceCost.AddRange(costs);

        return data;
    }
}
