/*
 * Defines every garden troll as a lookup from id to a freshly built record. The record holds a
 * name, a description, the global modifier the troll feeds, the plant type it eats, and its level
 * cap, cost and bonus settings. GetUpgradeIdList returns the 95 ids that have cases, in ascending
 * order. GetGardenUpgradeData fills one record per id from the field defaults plus per-case
 * overrides. GardenUpgrade stores only an id and level and calls back here for every bonus, cost
 * and cap. Most entries keep the default schedule of 25 levels at 2% each, while add-type and
 * unlock entries override it.
 */
using System.Collections.Generic;

// the trolls of the garden: each one eats a kind of plant and gives a bonus for it
public class GardenUpgradeData
{
    /// <summary>
    /// Set from the argument. It is the same number GardenUpgrade stores and later passes back in
    /// to look this entry up again.
    /// </summary>
    public int id;
    public string name;
    /// <summary>
    /// For add entries the text states the per-level amount in words, so it has to be kept matching
    /// valuePerLevel by hand.
    /// </summary>
    public string desc;
    /// <summary>
    /// GardenUpgrade.LevelUp stops at this ceiling. With the default 25 levels and 0.02 per level,
    /// a multiplier bonus tops out at 1 + 0.02 × 25 = 1.5.
    /// </summary>
    public int maxLevel = 25;
    /// <summary>
    /// The global modifier the bonus feeds. Entries typed unlock still use the same level, cost and
    /// bonus arithmetic as the rest.
    /// </summary>
    public GlobalModTypes upgradeType;
    /// <summary>
    /// With add, GardenUpgrade.GetBonusValue returns valuePerLevel × level with no base of 1; any
    /// other value gives 1 + valuePerLevel × level. The field shares its type's name, and C#
    /// resolves ModType.add in the comparison to the enum member.
    /// </summary>
    public ModType ModType = ModType.mult;
    /// <summary>
    /// Read from a plant's data by plant id. The amount per level comes from
    /// GardenUpgrade.GetNextLevelCost, not from here.
    /// </summary>
    public ResourceType plantTypeCost;
    /// <summary>
    /// With mult entries the bonus grows linearly: level 10 gives 1 + 0.02 × 10 = 1.2.
    /// </summary>
    public double valuePerLevel = .02;
    /// <summary>
    /// Cost of the first level. GetNextLevelCost multiplies it by costMult once for each level
    /// already owned, whatever plant tier the entry eats, so a troll on plant 20 starts at the same
    /// 25 as one on plant 1.
    /// </summary>
    public double baseCost = 25;
    /// <summary>
    /// With the defaults, level 10 costs 25 × 1.25^10 ≈ 232.8 and level 24, the last purchase
    /// before the cap, about 5,294. All 25 levels together cost about 26,370.
    /// </summary>
    public double costMult = 1.25;

    /// <summary>
    /// Every id here has its own case in GetGardenUpgradeData, and a new troll needs an entry in
    /// both places. Ids are grouped by tens, one group per plant tier, with gaps where a group has
    /// fewer than four trolls. A new list is built on each call.
    /// </summary>
    public static List<int> GetUpgradeIdList()
    {
        return new List<int> { 1, 2, 5, 7, 10, 11, 12, 15, 20, 21, 22, 23, 30, 31, 32, 33, 40, 41, 42, 43, 50, 51, 52, 53, 60, 61, 62, 63, 70, 71, 72, 73, 80, 81, 82, 83, 90, 91, 92, 93, 100, 101, 102, 103, 110, 111, 112, 113, 120, 121, 122, 123, 130, 131, 132, 133, 140, 141, 142, 143, 150, 151, 152, 153, 159, 160, 161, 162, 170, 171, 172, 173, 180, 181, 182, 190, 191, 200, 201, 202, 210, 220, 230, 231, 240, 241, 250, 251, 252, 260, 270, 280, 290, 300, 301 };
    }

    /// <summary>
    /// Builds a new object on every call, starting from the field defaults and overriding only what
    /// the case sets. So GardenUpgrade's bonus, cost and level-cap lookups each rebuild it, and
    /// edits to a returned object are not kept.
    /// </summary>
    public static GardenUpgradeData GetGardenUpgradeData(int id)
    {
        GardenUpgradeData data = new GardenUpgradeData();
        data.id = id;
        switch (id)
        {
            // Ids 1 to 7 eat plant 1 and keep all defaults: 25 levels, 0.02 per level, first level
            // at 25.
            case 1:
                // The adjective in each name follows a fixed cycle of twelve, from Grumpy to
                // Chonky, in case order down the whole table.
                data.name = "Grumpy Defend Regular Troll";
                data.upgradeType = GlobalModTypes.defendRegular;
                data.desc = "A well fed troll boosts defend regular.";
                data.plantTypeCost = PlantData.GetPlantData(1).type;
                break;
            case 2:
                data.name = "Hungry Defend Skill Troll";
                data.upgradeType = GlobalModTypes.defendSkill;
                data.desc = "A well fed troll boosts defend skill.";
                data.plantTypeCost = PlantData.GetPlantData(1).type;
                break;
            case 5:
                data.name = "Snoring Ooze Troll";
                data.upgradeType = GlobalModTypes.ooze;
                data.desc = "A well fed troll boosts ooze.";
                data.plantTypeCost = PlantData.GetPlantData(1).type;
                break;
            case 7:
                data.name = "Lumpy Turds Troll";
                data.upgradeType = GlobalModTypes.turds;
                data.desc = "A well fed troll boosts turds.";
                data.plantTypeCost = PlantData.GetPlantData(1).type;
                break;
            // From this group on, the plant id is usually the troll id divided by ten, plus one:
            // ids 10 to 15 eat plant 2. The exceptions are 159 and the 300s.
            case 10:
                data.name = "Warty Damage Regular Troll";
                data.upgradeType = GlobalModTypes.damageRegular;
                data.desc = "A well fed troll boosts damage regular.";
                data.plantTypeCost = PlantData.GetPlantData(2).type;
                break;
            case 11:
                data.name = "Sneaky Damage Skill Troll";
                data.upgradeType = GlobalModTypes.damageSkill;
                data.desc = "A well fed troll boosts damage skill.";
                data.plantTypeCost = PlantData.GetPlantData(2).type;
                break;
            case 12:
                data.name = "Burly Damage Crit Troll";
                data.upgradeType = GlobalModTypes.damageCrit;
                data.desc = "A well fed troll boosts damage crit.";
                data.plantTypeCost = PlantData.GetPlantData(2).type;
                break;
            // Unlock entries trade the default for 5 levels at triple cost: 25, 75, 225, 675 and
            // 2,025, or 3,025 plants in all. ModType stays mult, so GetBonusValue still reports up
            // to 1 + 0.02 × 5 = 1.1.
            case 15:
                data.name = "Giggling Artifact Troll";
                data.upgradeType = GlobalModTypes.unlock;
                data.desc = "Feed this troll enough and it coughs up an artifact.";
                data.maxLevel = 5;
                data.costMult = 3;
                data.plantTypeCost = PlantData.GetPlantData(2).type;
                break;
            // Plant 3 pays for ids 20 to 23. At level 1 each default troll here gives 1.02 and its
            // next level costs 25 × 1.25 = 31.25.
            case 20:
                data.name = "Moss-Covered Max HP Troll";
                data.upgradeType = GlobalModTypes.maxHP;
                data.desc = "A well fed troll boosts max h p.";
                data.plantTypeCost = PlantData.GetPlantData(3).type;
                break;
            case 21:
                data.name = "Stinky XP Hero Troll";
                data.upgradeType = GlobalModTypes.xpHero;
                data.desc = "A well fed troll boosts xp hero.";
                data.plantTypeCost = PlantData.GetPlantData(3).type;
                break;
            case 22:
                data.name = "Tiny Build Speed Troll";
                data.upgradeType = GlobalModTypes.buildSpeed;
                data.desc = "A well fed troll boosts build speed.";
                data.plantTypeCost = PlantData.GetPlantData(3).type;
                break;
            case 23:
                data.name = "Chonky Wood Troll";
                data.upgradeType = GlobalModTypes.wood;
                data.desc = "A well fed troll boosts wood.";
                data.plantTypeCost = PlantData.GetPlantData(3).type;
                break;
            // Plant 4 group. At level 5 a default troll gives 1.1, and its next level asks 25 ×
            // 1.25^5 ≈ 76.3 of plant 4.
            case 30:
                data.name = "Grumpy Skill Cooldown Troll";
                data.upgradeType = GlobalModTypes.skillCooldown;
                data.desc = "A well fed troll boosts skill cooldown.";
                data.plantTypeCost = PlantData.GetPlantData(4).type;
                break;
            case 31:
                data.name = "Hungry Build Efficiency Troll";
                data.upgradeType = GlobalModTypes.buildEfficiency;
                data.desc = "A well fed troll boosts build efficiency.";
                data.plantTypeCost = PlantData.GetPlantData(4).type;
                break;
            case 32:
                data.name = "Snoring Spirit Troll";
                data.upgradeType = GlobalModTypes.spirit;
                data.desc = "A well fed troll boosts spirit.";
                data.plantTypeCost = PlantData.GetPlantData(4).type;
                break;
            case 33:
                data.name = "Lumpy Garden Engineering Speed Troll";
                data.upgradeType = GlobalModTypes.gardenEngineeringSpeed;
                data.desc = "A well fed troll boosts garden engineering speed.";
                data.plantTypeCost = PlantData.GetPlantData(4).type;
                break;
            // Plant 5 group, all on the default schedule. At level 6 the bonus is 1.12 and the
            // next level costs about 95.4.
            case 40:
                data.name = "Warty Crafting Speed Troll";
                data.upgradeType = GlobalModTypes.craftingSpeed;
                data.desc = "A well fed troll boosts crafting speed.";
                data.plantTypeCost = PlantData.GetPlantData(5).type;
                break;
            case 41:
                data.name = "Sneaky Foreman Learn Speed Troll";
                data.upgradeType = GlobalModTypes.foremanLearnSpeed;
                data.desc = "A well fed troll boosts foreman learn speed.";
                data.plantTypeCost = PlantData.GetPlantData(5).type;
                break;
            case 42:
                data.name = "Burly Speed Healing Troll";
                data.upgradeType = GlobalModTypes.speedHealing;
                data.desc = "A well fed troll boosts speed healing.";
                data.plantTypeCost = PlantData.GetPlantData(5).type;
                break;
            case 43:
                data.name = "Giggling Ore Troll";
                data.upgradeType = GlobalModTypes.ore;
                data.desc = "A well fed troll boosts ore.";
                data.plantTypeCost = PlantData.GetPlantData(5).type;
                break;
            // Plant 6 pays for this group. It is the same plant that GardenPlot times with
            // bootyPepperCycleTime instead of the usual growth cycle time.
            case 50:
                data.name = "Moss-Covered Art Charge All Troll";
                data.upgradeType = GlobalModTypes.artChargeAll;
                data.desc = "A well fed troll boosts art charge all.";
                data.plantTypeCost = PlantData.GetPlantData(6).type;
                break;
            case 51:
                data.name = "Stinky Skill Recovery Troll";
                data.upgradeType = GlobalModTypes.skillRecovery;
                data.desc = "A well fed troll boosts skill recovery.";
                data.plantTypeCost = PlantData.GetPlantData(6).type;
                break;
            case 52:
                data.name = "Tiny Chance Dodge Troll";
                data.upgradeType = GlobalModTypes.chanceDodge;
                data.desc = "A well fed troll boosts chance dodge.";
                data.plantTypeCost = PlantData.GetPlantData(6).type;
                break;
            case 53:
                data.name = "Chonky XP Skill Troll";
                data.upgradeType = GlobalModTypes.xpSkill;
                data.desc = "A well fed troll boosts xp skill.";
                data.plantTypeCost = PlantData.GetPlantData(6).type;
                break;
            // Plant 7 group. At level 7 a default troll gives 1.14, and the next level costs about
            // 119.2.
            case 60:
                data.name = "Grumpy Drop Chance All Troll";
                data.upgradeType = GlobalModTypes.dropChanceAll;
                data.desc = "A well fed troll boosts drop chance all.";
                data.plantTypeCost = PlantData.GetPlantData(7).type;
                break;
            case 61:
                data.name = "Hungry XP Faction Troll";
                data.upgradeType = GlobalModTypes.xpFaction;
                data.desc = "A well fed troll boosts xp faction.";
                data.plantTypeCost = PlantData.GetPlantData(7).type;
                break;
            case 62:
                data.name = "Snoring Chance Splash Troll";
                data.upgradeType = GlobalModTypes.chanceSplash;
                data.desc = "A well fed troll boosts chance splash.";
                data.plantTypeCost = PlantData.GetPlantData(7).type;
                break;
            case 63:
                data.name = "Lumpy Gems Troll";
                data.upgradeType = GlobalModTypes.gems;
                data.desc = "A well fed troll boosts gems.";
                data.plantTypeCost = PlantData.GetPlantData(7).type;
                break;
            // Plant 8 group, mixing default multipliers with the add entry 71.
            case 70:
                data.name = "Warty Exped Rewards Troll";
                data.upgradeType = GlobalModTypes.expedRewards;
                data.desc = "A well fed troll boosts exped rewards.";
                data.plantTypeCost = PlantData.GetPlantData(8).type;
                break;
            // Add entries give a flat sum, level × valuePerLevel, so 10 levels add 10. With
            // costMult 2 the tenth level costs 25 × 2^9 = 12,800, and all ten cost 25,575 in
            // total.
            case 71:
                data.name = "Sneaky Talent Points Troll";
                data.upgradeType = GlobalModTypes.talentPoints;
                data.ModType = ModType.add;
                data.desc = "A well fed troll adds 1 talent points per level.";
                data.maxLevel = 10;
                data.valuePerLevel = 1;
                data.costMult = 2;
                data.plantTypeCost = PlantData.GetPlantData(8).type;
                break;
            case 72:
                data.name = "Burly Damage Boss Troll";
                data.upgradeType = GlobalModTypes.damageBoss;
                data.desc = "A well fed troll boosts damage boss.";
                data.plantTypeCost = PlantData.GetPlantData(8).type;
                break;
            case 73:
                data.name = "Giggling Equipment Rarity Troll";
                data.upgradeType = GlobalModTypes.equipmentRarity;
                data.desc = "A well fed troll boosts equipment rarity.";
                data.plantTypeCost = PlantData.GetPlantData(8).type;
                break;
            // Plant 9 group. At level 8 a default troll gives 1.16, and the next level costs about
            // 149.0.
            case 80:
                data.name = "Moss-Covered Exped Success Troll";
                data.upgradeType = GlobalModTypes.expedSuccess;
                data.desc = "A well fed troll boosts exped success.";
                data.plantTypeCost = PlantData.GetPlantData(9).type;
                break;
            case 81:
                data.name = "Stinky Alch Max Vat Capacity Troll";
                data.upgradeType = GlobalModTypes.alchMaxVatCapacity;
                data.desc = "A well fed troll boosts alch max vat capacity.";
                data.plantTypeCost = PlantData.GetPlantData(9).type;
                break;
            case 82:
                data.name = "Tiny Mulletude Troll";
                data.upgradeType = GlobalModTypes.mulletude;
                data.desc = "A well fed troll boosts mulletude.";
                data.plantTypeCost = PlantData.GetPlantData(9).type;
                break;
            // A second unlock entry on the same 5-level, ×3 schedule as id 15, paid in plant 9.
            // Its last level costs 25 × 3^4 = 2,025.
            case 83:
                data.name = "Chonky Book Troll";
                data.upgradeType = GlobalModTypes.unlock;
                data.desc = "Feed this troll enough and it coughs up a book.";
                data.maxLevel = 5;
                data.costMult = 3;
                data.plantTypeCost = PlantData.GetPlantData(9).type;
                break;
            // Plant 10 group. At level 9 a default troll gives 1.18, and the next level costs
            // about 186.3.
            case 90:
                data.name = "Grumpy Research Speed Troll";
                data.upgradeType = GlobalModTypes.researchSpeed;
                data.desc = "A well fed troll boosts research speed.";
                data.plantTypeCost = PlantData.GetPlantData(10).type;
                break;
            case 91:
                data.name = "Hungry Luck Troll";
                data.upgradeType = GlobalModTypes.luck;
                data.desc = "A well fed troll boosts luck.";
                data.plantTypeCost = PlantData.GetPlantData(10).type;
                break;
            case 92:
                data.name = "Snoring Dungeon Event Success Troll";
                data.upgradeType = GlobalModTypes.dungeonEventSuccess;
                data.desc = "A well fed troll boosts dungeon event success.";
                data.plantTypeCost = PlantData.GetPlantData(10).type;
                break;
            case 93:
                data.name = "Lumpy Combat Rewards Troll";
                data.upgradeType = GlobalModTypes.combatRewards;
                data.desc = "A well fed troll boosts combat rewards.";
                data.plantTypeCost = PlantData.GetPlantData(10).type;
                break;
            // Plant 11 group, all defaults. At level 10 the bonus is 1.2, and the next level costs
            // about 232.8.
            case 100:
                data.name = "Warty Toughness Troll";
                data.upgradeType = GlobalModTypes.toughness;
                data.desc = "A well fed troll boosts toughness.";
                data.plantTypeCost = PlantData.GetPlantData(11).type;
                break;
            case 101:
                data.name = "Sneaky Runestones Troll";
                data.upgradeType = GlobalModTypes.runestones;
                data.desc = "A well fed troll boosts runestones.";
                data.plantTypeCost = PlantData.GetPlantData(11).type;
                break;
            case 102:
                data.name = "Burly Damage Splash Troll";
                data.upgradeType = GlobalModTypes.damageSplash;
                data.desc = "A well fed troll boosts damage splash.";
                data.plantTypeCost = PlantData.GetPlantData(11).type;
                break;
            case 103:
                data.name = "Giggling XP Class Troll";
                data.upgradeType = GlobalModTypes.xpClass;
                data.desc = "A well fed troll boosts xp class.";
                data.plantTypeCost = PlantData.GetPlantData(11).type;
                break;
            // Plant 12 group, which holds the add entry 111 among three default trolls.
            case 110:
                data.name = "Moss-Covered Blessing Cost Troll";
                data.upgradeType = GlobalModTypes.blessingCost;
                data.desc = "A well fed troll boosts blessing cost.";
                data.plantTypeCost = PlantData.GetPlantData(12).type;
                break;
            // Same add schedule as id 71: 1 per level, at most 10 in total, with the cost doubling
            // from 25 each level.
            case 111:
                data.name = "Stinky Starting Dungeon Tickets Troll";
                data.upgradeType = GlobalModTypes.startingDungeonTickets;
                data.ModType = ModType.add;
                data.desc = "A well fed troll adds 1 starting dungeon tickets per level.";
                data.maxLevel = 10;
                data.valuePerLevel = 1;
                data.costMult = 2;
                data.plantTypeCost = PlantData.GetPlantData(12).type;
                break;
            case 112:
                data.name = "Tiny Fusion Speed Troll";
                data.upgradeType = GlobalModTypes.fusionSpeed;
                data.desc = "A well fed troll boosts fusion speed.";
                data.plantTypeCost = PlantData.GetPlantData(12).type;
                break;
            case 113:
                data.name = "Chonky Alch All Cost Troll";
                data.upgradeType = GlobalModTypes.alchAllCost;
                data.desc = "A well fed troll boosts alch all cost.";
                data.plantTypeCost = PlantData.GetPlantData(12).type;
                break;
            // Plant 13 group. At level 12 a default troll gives 1.24, and the next level costs 25
            // × 1.25^12 ≈ 363.8.
            case 120:
                data.name = "Grumpy Strength Troll";
                data.upgradeType = GlobalModTypes.strength;
                data.desc = "A well fed troll boosts strength.";
                data.plantTypeCost = PlantData.GetPlantData(13).type;
                break;
            case 121:
                data.name = "Hungry Dive Speed Troll";
                data.upgradeType = GlobalModTypes.diveSpeed;
                data.desc = "A well fed troll boosts dive speed.";
                data.plantTypeCost = PlantData.GetPlantData(13).type;
                break;
            case 122:
                data.name = "Snoring Apoth Brew Speed Troll";
                data.upgradeType = GlobalModTypes.apothBrewSpeed;
                data.desc = "A well fed troll boosts apoth brew speed.";
                data.plantTypeCost = PlantData.GetPlantData(13).type;
                break;
            case 123:
                data.name = "Lumpy All Blacksmith Resources Troll";
                data.upgradeType = GlobalModTypes.allBlacksmithResources;
                data.desc = "A well fed troll boosts all blacksmith resources.";
                data.plantTypeCost = PlantData.GetPlantData(13).type;
                break;
            // Plant 14 group, all defaults. At level 15 the bonus is 1.3, and the next level costs
            // about 710.5.
            case 130:
                data.name = "Warty Study Speed Troll";
                data.upgradeType = GlobalModTypes.studySpeed;
                data.desc = "A well fed troll boosts study speed.";
                data.plantTypeCost = PlantData.GetPlantData(14).type;
                break;
            case 131:
                data.name = "Sneaky XP Activity Troll";
                data.upgradeType = GlobalModTypes.xpActivity;
                data.desc = "A well fed troll boosts xp activity.";
                data.plantTypeCost = PlantData.GetPlantData(14).type;
                break;
            case 132:
                data.name = "Burly Apoth Distill Speed Troll";
                data.upgradeType = GlobalModTypes.apothDistillSpeed;
                data.desc = "A well fed troll boosts apoth distill speed.";
                data.plantTypeCost = PlantData.GetPlantData(14).type;
                break;
            case 133:
                data.name = "Giggling Quest Requirements Troll";
                data.upgradeType = GlobalModTypes.questRequirements;
                data.desc = "A well fed troll boosts quest requirements.";
                data.plantTypeCost = PlantData.GetPlantData(14).type;
                break;
            // Plant 15 group. At level 18 a default troll gives 1.36, and the next level costs
            // about 1,387.8.
            case 140:
                data.name = "Moss-Covered Trial Difficulty Troll";
                data.upgradeType = GlobalModTypes.trialDifficulty;
                data.desc = "A well fed troll boosts trial difficulty.";
                data.plantTypeCost = PlantData.GetPlantData(15).type;
                break;
            case 141:
                data.name = "Stinky Exped Rarity Troll";
                data.upgradeType = GlobalModTypes.expedRarity;
                data.desc = "A well fed troll boosts exped rarity.";
                data.plantTypeCost = PlantData.GetPlantData(15).type;
                break;
            case 142:
                data.name = "Tiny Dungeon Event Fail Redux Troll";
                data.upgradeType = GlobalModTypes.dungeonEventFailRedux;
                data.desc = "A well fed troll boosts dungeon event fail redux.";
                data.plantTypeCost = PlantData.GetPlantData(15).type;
                break;
            case 143:
                data.name = "Chonky Art Slot Charge Speed Troll";
                data.upgradeType = GlobalModTypes.artSlotChargeSpeed;
                data.desc = "A well fed troll boosts art slot charge speed.";
                data.plantTypeCost = PlantData.GetPlantData(15).type;
                break;
            // Plant 16 pays for five entries, 150 to 153 and 159, the largest group in the table.
            case 150:
                data.name = "Grumpy Garden Harvest Amount Troll";
                data.upgradeType = GlobalModTypes.gardenHarvestAmount;
                data.desc = "A well fed troll boosts garden harvest amount.";
                data.plantTypeCost = PlantData.GetPlantData(16).type;
                break;
            case 151:
                data.name = "Hungry Dungeon Cooldown Troll";
                data.upgradeType = GlobalModTypes.dungeonCooldown;
                data.desc = "A well fed troll boosts dungeon cooldown.";
                data.plantTypeCost = PlantData.GetPlantData(16).type;
                break;
            case 152:
                data.name = "Snoring Blessing Power Troll";
                data.upgradeType = GlobalModTypes.blessingPower;
                data.desc = "A well fed troll boosts blessing power.";
                data.plantTypeCost = PlantData.GetPlantData(16).type;
                break;
            // Add entry worth 5 per level. GetBonusValue reaches 5 × 10 = 50 at max level, and the
            // desc repeats the 5 in words.
            case 153:
                data.name = "Lumpy Building Space Troll";
                data.upgradeType = GlobalModTypes.buildingSpace;
                data.ModType = ModType.add;
                data.desc = "A well fed troll adds 5 building space per level.";
                data.maxLevel = 10;
                data.valuePerLevel = 5;
                data.costMult = 2;
                data.plantTypeCost = PlantData.GetPlantData(16).type;
                break;
            // Id 159 stays on plant 16 with the 150s instead of moving to plant 17.
            case 159:
                data.name = "Warty Comp Foundry Speed Troll";
                data.upgradeType = GlobalModTypes.compFoundrySpeed;
                data.desc = "A well fed troll boosts comp foundry speed.";
                data.plantTypeCost = PlantData.GetPlantData(16).type;
                break;
            // Plant 17 group of three. At level 20 a default troll gives 1.4, and the next level
            // costs about 2,168.4.
            case 160:
                data.name = "Sneaky Prestige Points Troll";
                data.upgradeType = GlobalModTypes.prestigePoints;
                data.desc = "A well fed troll boosts prestige points.";
                data.plantTypeCost = PlantData.GetPlantData(17).type;
                break;
            case 161:
                data.name = "Burly Garden Prep Time Troll";
                data.upgradeType = GlobalModTypes.gardenPrepTime;
                data.desc = "A well fed troll boosts garden prep time.";
                data.plantTypeCost = PlantData.GetPlantData(17).type;
                break;
            case 162:
                data.name = "Giggling Relic Trigger Time Troll";
                data.upgradeType = GlobalModTypes.relicTriggerTime;
                data.desc = "A well fed troll boosts relic trigger time.";
                data.plantTypeCost = PlantData.GetPlantData(17).type;
                break;
            // Plant 18 group of four, all on the default schedule.
            case 170:
                data.name = "Moss-Covered Intervention Point Regen Troll";
                data.upgradeType = GlobalModTypes.interventionPointRegen;
                data.desc = "A well fed troll boosts intervention point regen.";
                data.plantTypeCost = PlantData.GetPlantData(18).type;
                break;
            case 171:
                data.name = "Stinky All Dungeon Resources Troll";
                data.upgradeType = GlobalModTypes.allDungeonResources;
                data.desc = "A well fed troll boosts all dungeon resources.";
                data.plantTypeCost = PlantData.GetPlantData(18).type;
                break;
            case 172:
                data.name = "Tiny Comp Heat Threshold Troll";
                data.upgradeType = GlobalModTypes.compHeatThreshold;
                data.desc = "A well fed troll boosts comp heat threshold.";
                data.plantTypeCost = PlantData.GetPlantData(18).type;
                break;
            case 173:
                data.name = "Chonky Rez Decrement Speed Troll";
                data.upgradeType = GlobalModTypes.rezDecrementSpeed;
                data.desc = "A well fed troll boosts rez decrement speed.";
                data.plantTypeCost = PlantData.GetPlantData(18).type;
                break;
            // Plant 19 group of three, all defaults. From here up, groups thin out to one or two
            // entries per plant except on plants 21, 26 and 30.
            case 180:
                data.name = "Grumpy Prints Troll";
                data.upgradeType = GlobalModTypes.prints;
                data.desc = "A well fed troll boosts prints.";
                data.plantTypeCost = PlantData.GetPlantData(19).type;
                break;
            case 181:
                data.name = "Hungry Relic Charge Troll";
                data.upgradeType = GlobalModTypes.relicCharge;
                data.desc = "A well fed troll boosts relic charge.";
                data.plantTypeCost = PlantData.GetPlantData(19).type;
                break;
            case 182:
                data.name = "Snoring Comp Global Ram Troll";
                data.upgradeType = GlobalModTypes.compGlobalRam;
                data.desc = "A well fed troll boosts comp global ram.";
                data.plantTypeCost = PlantData.GetPlantData(19).type;
                break;
            // Plant 20 pays for ids 190 and 191.
            case 190:
                data.name = "Lumpy Dojo Train Speed Troll";
                data.upgradeType = GlobalModTypes.dojoTrainSpeed;
                data.desc = "A well fed troll boosts dojo train speed.";
                data.plantTypeCost = PlantData.GetPlantData(20).type;
                break;
            case 191:
                data.name = "Warty Faction Boost Troll";
                data.upgradeType = GlobalModTypes.factionBoost;
                data.desc = "A well fed troll boosts faction boost.";
                data.plantTypeCost = PlantData.GetPlantData(20).type;
                break;
            // Plant 21 pays for ids 200 to 202, all with default settings.
            case 200:
                data.name = "Sneaky Damage Physical Troll";
                data.upgradeType = GlobalModTypes.damagePhysical;
                data.desc = "A well fed troll boosts damage physical.";
                data.plantTypeCost = PlantData.GetPlantData(21).type;
                break;
            case 201:
                data.name = "Burly Relic Drawback Reduce Troll";
                data.upgradeType = GlobalModTypes.relicDrawbackReduce;
                data.desc = "A well fed troll boosts relic drawback reduce.";
                data.plantTypeCost = PlantData.GetPlantData(21).type;
                break;
            case 202:
                data.name = "Giggling Comp Global Compute Troll";
                data.upgradeType = GlobalModTypes.compGlobalCompute;
                data.desc = "A well fed troll boosts comp global compute.";
                data.plantTypeCost = PlantData.GetPlantData(21).type;
                break;
            // The only entry on plant 22. It is add type, so it tops out at a flat 10 after costs
            // of 25 up to 12,800 per level.
            case 210:
                data.name = "Moss-Covered Max Intervention Points Troll";
                data.upgradeType = GlobalModTypes.maxInterventionPoints;
                data.ModType = ModType.add;
                data.desc = "A well fed troll adds 1 max intervention points per level.";
                data.maxLevel = 10;
                data.valuePerLevel = 1;
                data.costMult = 2;
                data.plantTypeCost = PlantData.GetPlantData(22).type;
                break;
            // The only entry on plant 23, on the default schedule.
            case 220:
                data.name = "Stinky Damage Magical Troll";
                data.upgradeType = GlobalModTypes.damageMagical;
                data.desc = "A well fed troll boosts damage magical.";
                data.plantTypeCost = PlantData.GetPlantData(23).type;
                break;
            // Plant 24 pays for ids 230 and 231.
            case 230:
                data.name = "Tiny Quest New Gen Chance Troll";
                data.upgradeType = GlobalModTypes.questNewGenChance;
                data.desc = "A well fed troll boosts quest new gen chance.";
                data.plantTypeCost = PlantData.GetPlantData(24).type;
                break;
            case 231:
                data.name = "Chonky Relic Production Troll";
                data.upgradeType = GlobalModTypes.relicProduction;
                data.desc = "A well fed troll boosts relic production.";
                data.plantTypeCost = PlantData.GetPlantData(24).type;
                break;
            // Plant 25 pays for ids 240 and 241.
            case 240:
                data.name = "Grumpy Item Effectiveness Troll";
                data.upgradeType = GlobalModTypes.itemEffectiveness;
                data.desc = "A well fed troll boosts item effectiveness.";
                data.plantTypeCost = PlantData.GetPlantData(25).type;
                break;
            case 241:
                data.name = "Hungry Artifact Power Troll";
                data.upgradeType = GlobalModTypes.artifactPower;
                data.desc = "A well fed troll boosts artifact power.";
                data.plantTypeCost = PlantData.GetPlantData(25).type;
                break;
            // Plant 26 pays for ids 250 to 252.
            case 250:
                data.name = "Snoring Garden Growth Cycle Time Troll";
                data.upgradeType = GlobalModTypes.gardenGrowthCycleTime;
                data.desc = "A well fed troll boosts garden growth cycle time.";
                data.plantTypeCost = PlantData.GetPlantData(26).type;
                break;
            case 251:
                data.name = "Lumpy Dojo Repair Speed Troll";
                data.upgradeType = GlobalModTypes.dojoRepairSpeed;
                data.desc = "A well fed troll boosts dojo repair speed.";
                data.plantTypeCost = PlantData.GetPlantData(26).type;
                break;
            case 252:
                data.name = "Warty Research Power Troll";
                data.upgradeType = GlobalModTypes.researchPower;
                data.desc = "A well fed troll boosts research power.";
                data.plantTypeCost = PlantData.GetPlantData(26).type;
                break;
            // The only entry on plant 27.
            case 260:
                data.name = "Sneaky Roamer Boost Troll";
                data.upgradeType = GlobalModTypes.roamerBoost;
                data.desc = "A well fed troll boosts roamer boost.";
                data.plantTypeCost = PlantData.GetPlantData(27).type;
                break;
            // Third unlock entry, on plant 28, with the same 5 levels and tripling cost as ids 15
            // and 83.
            case 270:
                data.name = "Burly Training Item Troll";
                data.upgradeType = GlobalModTypes.unlock;
                data.desc = "Feed this troll enough and it coughs up a training item.";
                data.maxLevel = 5;
                data.costMult = 3;
                data.plantTypeCost = PlantData.GetPlantData(28).type;
                break;
            // The only entry on plant 29.
            case 280:
                data.name = "Giggling Relic Power Troll";
                data.upgradeType = GlobalModTypes.relicPower;
                data.desc = "A well fed troll boosts relic power.";
                data.plantTypeCost = PlantData.GetPlantData(29).type;
                break;
            // Plant 30 starts here. It is also the cap that
            // GardenPlot.GetUpgradeResourceTierRequired applies to plot upgrade costs.
            case 290:
                data.name = "Moss-Covered Allstats Troll";
                data.upgradeType = GlobalModTypes.allstats;
                data.desc = "A well fed troll boosts allstats.";
                data.plantTypeCost = PlantData.GetPlantData(30).type;
                break;
            // Ids 300 and 301 also eat plant 30, sharing the top tier with id 290 instead of
            // moving to a plant 31.
            case 300:
                data.name = "Stinky Resist All Status Troll";
                data.upgradeType = GlobalModTypes.resistAllStatus;
                data.desc = "A well fed troll boosts resist all status.";
                data.plantTypeCost = PlantData.GetPlantData(30).type;
                break;
            case 301:
                data.name = "Tiny All Fortress Production Troll";
                data.upgradeType = GlobalModTypes.allFortressProduction;
                data.desc = "A well fed troll boosts all fortress production.";
                data.plantTypeCost = PlantData.GetPlantData(30).type;
                break;
            // Ids without a case get maxLevel 0, so LevelUp never raises them. upgradeType,
            // ModType, plantTypeCost and the cost fields keep their defaults, so GetNextLevelCost
            // still returns 25 × 1.25^level.
            default:
                data.name = "";
                data.desc = "";
                data.maxLevel = 0;
                break;
        }
        return data;
    }
}
