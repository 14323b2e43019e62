/*
 * Supplies the static definitions of the feature buildings by mapping a building id to a newly
 * built BuildingData, or to null for any id that has no case. Each case passes its display text, a
 * tier, two cost resources, a construction time and its UpgradeSpec records to FeatureBuilding.
 * FeatureBuilding turns every spec into an upgrade through BuildingDB.NewUpgrade and then appends
 * one renovation entry through BuildingDB.Renovation. The tier drives geometric scaling of every
 * cost and upgrade time, so buildings that share a tier get the same base costs. No state is kept
 * between calls, and each call rebuilds the whole definition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BuildingDB2
{
    
    // building definitions for the feature buildings (ids from 13); the resource producers are in BuildingDB
    public static BuildingData GetBuildingData(int id)
    {
        // Each case repeats its id as the first argument, and FeatureBuilding stamps that id on
        // the BuildingData and on every upgrade and renovation, so a case label and its argument
        // have to be changed together.
        switch (id)
        {
            case 13:
                // Tier 1 gives a cost scale of 3^0 = 1 and a time scale of 1, so every Tavern
                // upgrade starts at 200 wood and 150 mullets with a 600 s upgrade time, and its
                // renovation starts at 75 wood and 50 mullets. More Bar Stools is the only Tavern
                // spec with an effect base above 1.
                return FeatureBuilding(13, "Tavern", "A rowdy tavern where would-be heroes drink until someone hires them.", BuildingType.Special, 1, ResourceType.wood, ResourceType.mullets, 60f,
                    new UpgradeSpec(0, "More Bar Stools", "More stools means more heroes hanging around waiting to be hired.", "Heroes waiting to be hired", 5, 3, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Classier Clientele", "A fancier bar attracts a better class of hero.", "Highest hero rarity", 8, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Happy Hour", "Cheaper drinks bring new heroes in faster.", "New heroes arrive faster", 20, 1, 0.1, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Protein Shakes", "Heroes hired here start out a little buffer.", "Starting hero stats", 25, 1, 0.02, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Elemental Cocktails", "Drinks that leave new heroes a tiny bit resistant to the elements.", "Random resistance rolls for new heroes", 10, 1, 1, UpgradeDisplayType.flat));
            case 15:
                // Tier 2 gives scale 3 and time scale 1.5, so upgrades start at 600 wood and 450
                // ore and take 900 s. The two reduxPercent specs get the 1.25 cost growth, the
                // same as the multipliers, because only a flat display type switches the growth.
                return FeatureBuilding(15, "Portal Room", "A room full of swirling portals to other places.  Mind the gap.", BuildingType.Special, 2, ResourceType.wood, ResourceType.ore, 600f,
                    new UpgradeSpec(0, "Portal Scholars", "Scholars who study every portal you go through.", "Portal knowledge", 25, 1, 0.05, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Loot Funnels", "Funnels that catch a bit more loot on the way back.", "Map completion rewards", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(2, "Secret Shortcuts", "Maps to secret places, with the short way marked.", "Secret map travel speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Portal Coolant", "Pour coolant on the infinity portals so they are ready sooner.", "Infinity portal cooldown", 25, 1, 0.04, UpgradeDisplayType.reduxPercent),
                    new UpgradeSpec(4, "Portal Dampeners", "Dampen the infinity portals so the enemies grow slower.", "Infinity portal enemy growth", 25, 1, 0.02, UpgradeDisplayType.reduxPercent));
            case 20:
                // This is the only case whose type is BuildingType.Blacksmith; every other case
                // passes Special. Tier 3 gives scale 9 and time scale 2.25, so upgrades start at
                // 1800 wood and 1350 ore and take 1350 s.
                return FeatureBuilding(20, "Blacksmithery", "Forges, anvils and a very sweaty blacksmith.", BuildingType.Blacksmith, 3, ResourceType.wood, ResourceType.ore, 1800f,
                    new UpgradeSpec(0, "Moar Upgrades", "More room in the workshop for blacksmith upgrades.", "Blacksmith upgrade points", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Smithing Shop", "A proper shop with new recipes on the wall.", "Crafting recipes unlocked", 5, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Bigger Bellows", "Hotter forges craft faster.", "Crafting speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Salvage Sorting", "Sort the scrap pile for more salvage.", "Blacksmith resources", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Lucky Anvil", "An anvil that brings luck to everyone who bangs on it.", "Drop chance", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 25:
                // Tier 4 gives scale 27 and time scale 3.375, so upgrades start at 5400 ore and
                // 4050 gems and take 2025 s. The Storeroom also uses tier 4 and gets the same base
                // costs in its own resources.
                return FeatureBuilding(25, "Artifactory", "A vault full of artifacts that hum, glow or occasionally bite.", BuildingType.Special, 4, ResourceType.ore, ResourceType.gems, 3600f,
                    new UpgradeSpec(0, "Charging Cables", "Thicker cables to charge artifacts faster.", "Artifact charge speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Artifact Polish", "Polished artifacts are cheaper to upgrade.", "Artifact upgrade cost", 25, 1, 0.03, UpgradeDisplayType.reduxPercent),
                    new UpgradeSpec(2, "Extra Charger", "Build another artifact charger.", "Artifact chargers", 5, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(3, "Storage Vault", "A new vault with an artifact already inside.", "Artifacts stored", 5, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(4, "Resonance Chamber", "Artifacts near each other grow stronger.", "Artifact power", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 30:
                // Tier 5 gives scale 81, so upgrades start at 16200 wood and 12150 gems, and the
                // time scale 1.5^4 = 5.0625 gives 3037.5 s per upgrade.
                return FeatureBuilding(30, "Expedition Hall", "Where expedition teams plan, pack and argue about maps.", BuildingType.Special, 5, ResourceType.wood, ResourceType.gems, 5400f,
                    new UpgradeSpec(0, "Map Room", "More maps pinned to the wall means more expeditions to choose from.", "Available expeditions", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Team Barracks", "Room for another expedition team.", "Expedition teams", 4, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Sturdy Boots", "Better boots mean faster expeditions.", "Expedition speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Long Range Packs", "Packs that carry enough snacks to go further.", "Expedition distance", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Strategy Table", "A table for planning expedition upgrades.", "Expedition upgrade points", 10, 1, 1, UpgradeDisplayType.flat));
            case 35:
                // Tier 6 gives scale 243, so upgrades start at 48600 ore and 36450 runestones. The
                // Proving Ground shares this tier.
                return FeatureBuilding(35, "Research Lab", "Bubbling beakers, blinking lights and scientists who never sleep.", BuildingType.Special, 6, ResourceType.ore, ResourceType.runestones, 7200f,
                    new UpgradeSpec(0, "Lab Equipment", "Better equipment makes research go faster.", "Research speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Lab Assistants", "Assistants who do the boring parts of research.", "Research efficiency", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(2, "Grant Writers", "People who are very good at asking for money.", "Research funding", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Project Board", "A board full of new project ideas.", "Research projects unlocked", 5, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(4, "Think Tank", "A tank where the smartest scientists float and think.", "Research power", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 40:
                // Tier 7 gives scale 729. Extra Altar has max level 4, and because it is flat its
                // cost grows by 2.5 per level rather than 1.25.
                return FeatureBuilding(40, "Temple of the Mullet", "A shrine to the OMEGA Mullet, giver of blessings.", BuildingType.Special, 7, ResourceType.gems, ResourceType.runestones, 9000f,
                    new UpgradeSpec(0, "Longer Prayers", "Pray longer, stay blessed longer.", "Blessing duration", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Extra Altar", "Another altar for another active blessing.", "Blessing slots", 4, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Devotion Milestones", "Show your devotion to the OMEGA Mullet and be rewarded.", "Devotion milestones", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(3, "Incense Burners", "Fancy incense for fancier offerings.", "Offering quality", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(4, "Holy Amplifiers", "Make the blessings louder.", "Blessing power", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 45:
                // Tier 8 gives scale 2187, so the renovation starts at 164,025 wood and 109,350
                // prints alongside its 10800 s construction time.
                return FeatureBuilding(45, "Library", "Shelves of books, and heroes pretending to read them.", BuildingType.Special, 8, ResourceType.wood, ResourceType.prints, 10800f,
                    new UpgradeSpec(0, "Reading Lamps", "Better light for faster studying.", "Study speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Library Expansion", "A new wing of shelves with two new books.", "Library expansions", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Comfy Chairs", "Heroes study longer in comfy chairs.", "Study XP", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Quiet Zones", "Shushing librarians keep focus high.", "Mastery speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Annotated Editions", "Margin notes make every book more effective.", "Study effect", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 48:
                return FeatureBuilding(48, "Botanical Garden", "A greenhouse for growing strange plants and feeding trolls.", BuildingType.Special, 9, ResourceType.wood, ResourceType.ooze, 12600f,
                    new UpgradeSpec(0, "Compost Heap", "Rich soil from the fortress's finest waste.", "Garden XP", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Garden Expansion", "Dig up another garden plot.", "Garden plots", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Sprinklers", "Plants grow faster with water.  Who knew.", "Growth speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Bigger Baskets", "Carry more of the harvest back.", "Harvest amount", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Gnome Gardeners", "Tiny gardeners that do tiny chores.", "Engineering speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier));
            case 49:
                return FeatureBuilding(49, "DoughJough", "A dojo for bread.  Heroes train here with rolling pins.", BuildingType.Special, 10, ResourceType.ore, ResourceType.ooze, 14400f,
                    new UpgradeSpec(0, "Better Dummies", "Training dummies that fight back a little.", "Training speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Expand DoughJough", "Room for another training item.", "Training items", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Sensei Bakers", "Wise bakers who make every lesson stick.", "Training effect", 25, 1, 0.02, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Repair Bench", "A bench for fixing broken training gear.", "Repair speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Activity Drills", "Drills that carry over into everyday activities.", "Activity boost", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 50:
                return FeatureBuilding(50, "Reliquary", "A locked room for relics too strange for the artifactory.", BuildingType.Special, 11, ResourceType.gems, ResourceType.prints, 16200f,
                    new UpgradeSpec(0, "Relic Stands", "Sturdy stands that make relics easier to swap.", "Relic cooldowns", 25, 1, 0.04, UpgradeDisplayType.reduxPercent),
                    new UpgradeSpec(1, "Expand Reliquary", "Room for another relic.", "Relics", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Trigger Tuning", "Relics trigger a bit sooner.", "Relic trigger time", 25, 1, 0.03, UpgradeDisplayType.reduxPercent),
                    new UpgradeSpec(3, "Relic Batteries", "Relics charge faster.", "Relic charge speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Relic Resonance", "Relics get stronger and make more.", "Relic power and production", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 51:
                return FeatureBuilding(51, "Marketplace", "Stalls and shops full of merchants who all want your mullets.", BuildingType.Special, 12, ResourceType.wood, ResourceType.gems, 18000f,
                    new UpgradeSpec(0, "Market Stalls", "More stalls, more merchants.", "Market size", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Alchemy Corner", "A corner of the market for alchemists.", "Alchemy bonus", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(2, "Apothecary Stand", "A stand for the apothecary's brews.", "Apothecary bonus", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Bazaar Tent", "A tent for the bazaar traders.", "Bazaar trades", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(4, "Haggling Lessons", "Merchants charge you a little less.", "Market prices", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 52:
                // Tier 13 gives scale 3^12 = 531,441, so upgrades start at 106,288,200 ore and
                // 79,716,150 prints. The costs are doubles, so these sizes stay exact.
                return FeatureBuilding(52, "Command Center", "A help desk, a mainframe and a lot of blinking cables.", BuildingType.Special, 13, ResourceType.ore, ResourceType.prints, 21600f,
                    new UpgradeSpec(0, "Cooling Fans", "Keep the mainframe cool.", "Heat handling", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Power Lines", "More power for the mainframe.", "Power", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(2, "Memory Sticks", "More memory for the mainframe.", "RAM", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Storage Racks", "More storage for the mainframe.", "Storage", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Overclocking", "Run everything a little faster than it should.", "Compute production", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 55:
                // Tier 3 matches the Blacksmithery, so both buildings get the same 1800 wood and
                // 1350 ore base upgrade costs even though their construction times differ. Bunk
                // Beds starts from an effect base of 4 and Party Planning from 2.
                return FeatureBuilding(55, "Guild Office", "Where heroes sign up, fill out forms, and wait in line.", BuildingType.Special, 3, ResourceType.wood, ResourceType.ore, 2400f,
                    new UpgradeSpec(0, "Bunk Beds", "Room for another hero.", "Max heroes", 10, 4, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Party Planning", "Bigger parties for each activity.", "Activity party size", 4, 2, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Recruiter Discounts", "Recruiters who take a smaller cut.", "Hero hire cost", 25, 1, 0.04, UpgradeDisplayType.reduxPercent),
                    new UpgradeSpec(3, "Mentors", "Veterans who help new heroes learn activities faster.", "Activity XP", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Guild Perks", "Free snacks in the guild office.", "Hero XP", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 60:
                // Resource Silos is flat, so it takes the 2.5 cost growth across all 25 levels
                // even though its max level is large. Only the display type picks the growth, and
                // the max level plays no part. Its effect base is 20000 with 10000 per level.
                return FeatureBuilding(60, "Storeroom", "Shelves, crates, and a lot of stuff nobody will throw away.", BuildingType.Special, 4, ResourceType.wood, ResourceType.ore, 3000f,
                    new UpgradeSpec(0, "Bigger Stacks", "Stack more of everything.", "Stack sizes", 20, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Resource Silos", "Store more resources.", "Resource cap", 25, 20000, 10000, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Equipment Racks", "Room for more equipment.", "Equipment space", 20, 1, 2, UpgradeDisplayType.flat),
                    new UpgradeSpec(3, "Backpack Hooks", "Room for another adventure bag slot.", "Bag space", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(4, "More Shelves", "Room for more consumables and materials.", "Consumable and material space", 20, 1, 1, UpgradeDisplayType.flat));
            case 65:
                return FeatureBuilding(65, "Proving Ground", "A training field where heroes prove they can swing a sword without hurting themselves.", BuildingType.Special, 6, ResourceType.ore, ResourceType.gems, 7200f,
                    new UpgradeSpec(0, "Class Trainers", "Trainers for every class.", "Class XP", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Combat Helpers", "Helpers who cheer the heroes on in combat.", "Combat helpers", 5, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "School of Classes", "Lessons in how to be a better class.", "Class bonus", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Talent Scouts", "Scouts who find hidden talent in every hero.", "Talent points", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(4, "Dungeon Drills", "Drills for the dangers of the dungeon.", "Dungeon event bonus", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 67:
                return FeatureBuilding(67, "Dungeon Den", "A den at the top of the stairs down into the dungeons.", BuildingType.Special, 9, ResourceType.ore, ResourceType.runestones, 12600f,
                    new UpgradeSpec(0, "Diver Bunks", "Room for another dungeon diver.", "Max divers", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Rope Ladders", "Divers go down faster.", "Dive speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(2, "Lantern Oil", "Brighter lanterns find more loot.", "Dive rewards", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "First Aid Kits", "Divers come back in one piece more often.", "Diver survival", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Dive Maps", "Maps of the deepest dungeons.", "Dive XP", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 71:
                return FeatureBuilding(71, "Sanctum", "A quiet sanctum where heroes are remulletated.", BuildingType.Special, 14, ResourceType.gems, ResourceType.runestones, 28800f,
                    new UpgradeSpec(0, "Prestige Points", "Heroes leave more prestige behind.", "Prestige points", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Emblem Discounts", "Emblems cost less to earn.", "Emblem cost multiplier", 5, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(2, "Gentler Trials", "Trials go a little easier on you.", "Trial difficulty", 25, 1, 0.02, UpgradeDisplayType.reduxPercent),
                    new UpgradeSpec(3, "Passive Offers", "More passives to pick from.", "Passive offers", 5, 3, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(4, "Angelic Touch", "A touch of the divine for every remulletation.", "Angelic touch", 10, 1, 1, UpgradeDisplayType.flat));
            case 75:
                return FeatureBuilding(75, "Mystic Tower", "A tall, creaky tower full of mystic challenges.", BuildingType.Special, 15, ResourceType.runestones, ResourceType.prints, 36000f,
                    new UpgradeSpec(0, "Tower Stairs", "Stairs up to the first floor of the tower.", "Tower access", 10, 1, 1, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Tower Lights", "Light the way up the tower.", "Climb speed", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(2, "Tower Guards", "Guards keep the tower safer.", "Tower defense", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Tower Treasures", "More treasure on every floor.", "Tower rewards", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Tower Top", "The view from the top inspires everyone.", "Tower XP", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 76:
                // This case gives a single spec with max level 1 and effect base 0, so the
                // building gets one upgrade plus the renovation.
                return FeatureBuilding(76, "Embassy", "Fancy rooms where envoys from the factions sip tea and exchange insults.", BuildingType.Special, 10, ResourceType.wood, ResourceType.gems, 18000f,
                    new UpgradeSpec(0, "Envoy Hall", "A hall where an envoy of the factions waits to meet your heroes.", "Envoy", 1, 0, 1, UpgradeDisplayType.flat));
            case 80:
                // At tier 16 the cost scale is 3^15 = 14,348,907, which gives about 2.87 billion
                // wood per upgrade at the base. The time scale is 1.5^15 ≈ 437.9, which gives
                // roughly 262,736 s per upgrade.
                return FeatureBuilding(80, "Training Grounds", "Open grounds for sparring, running laps and slipping on turds.", BuildingType.Special, 16, ResourceType.wood, ResourceType.turds, 43200f,
                    new UpgradeSpec(0, "Weight Racks", "Heavier weights, stronger heroes.", "All stats", 25, 1, 0.02, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(1, "Sparring Dummies", "Practice hitting things harder.", "All damage", 25, 1, 0.02, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(2, "Padding", "Practice getting hit without crying.", "All defense", 25, 1, 0.02, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(3, "Turd Obstacle Course", "Heroes learn to make enemies slip on turds.", "Turd slip effect", 25, 1, 0.04, UpgradeDisplayType.xMultiplier),
                    new UpgradeSpec(4, "Cooking Pits", "Hot meals after a long day of training.", "Training effect", 25, 1, 0.02, UpgradeDisplayType.xMultiplier));
            case 500:
                // Tier 2 matches the Portal Room, so the base costs are 600 wood and 450 mullets.
                // Only two specs are given here, and Bigger Houses starts from an effect base of
                // 0.
                return FeatureBuilding(500, "Residential District", "Houses for the workers, and the reason more of them keep showing up.", BuildingType.Special, 2, ResourceType.wood, ResourceType.mullets, 900f,
                    new UpgradeSpec(0, "Bigger Houses", "Room for more workers.", "Max workers", 20, 0, 2, UpgradeDisplayType.flat),
                    new UpgradeSpec(1, "Welcome Baskets", "New workers show up a little sooner.", "Worker arrival speed", 25, 1, 0.01, UpgradeDisplayType.xMultiplier));
        }

        // Any id without a case falls through to here, for example 14, 16 or 501, so callers have
        // to handle a null result.
        return null;
    }

    /// <summary>
    /// This private record holds the arguments that one case gives for one upgrade, and only this
    /// class creates it. FeatureBuilding copies its fields straight into BuildingDB.NewUpgrade and
    /// does not keep the spec.
    /// </summary>
    private class UpgradeSpec
    {
        /// <summary>
        /// This is the upgrade's index within its building, 0 to 4 in the cases given here. It is
        /// passed to NewUpgrade together with the building id.
        /// </summary>
        public int upgradeID;
        public string name;
        public string desc;
        public string effectDesc;
        public int maxLevel;
        /// <summary>
        /// Both values go to NewUpgrade unchanged with IncreaseType.additive, and NewUpgrade
        /// decides how they combine with the level.
        /// </summary>
        public double effectBase;
        public double perLevel;
        /// <summary>
        /// Besides being passed on for display, this value chooses the cost growth in
        /// FeatureBuilding, where flat gives 2.5 and anything else gives 1.25.
        /// </summary>
        public UpgradeDisplayType displayType;

        /// <summary>
        /// The arguments are positional and several of them share a type, namely three strings and
        /// two doubles. Swapping, for example, name with desc or effectBase with perLevel would
        /// still compile.
        /// </summary>
        public UpgradeSpec(int upgradeID, string name, string desc, string effectDesc, int maxLevel, double effectBase, double perLevel, UpgradeDisplayType displayType)
        {
            this.upgradeID = upgradeID;
            this.name = name;
            this.desc = desc;
            this.effectDesc = effectDesc;
            this.maxLevel = maxLevel;
            this.effectBase = effectBase;
            this.perLevel = perLevel;
            this.displayType = displayType;
        }
    }

    // tier scales the costs and build times: later buildings cost more
    private static BuildingData FeatureBuilding(int id, string name, string desc, BuildingType type, int tier, ResourceType costA, ResourceType costB, float constructionTime, params UpgradeSpec[] upgrades)
    {
        // The resource basic type is set to other and the produced list is empty but not null.
        // This data gives the feature buildings no resource output.
        BuildingData data = new BuildingData(id)
        {
            buildingName = name,
            buildingDesc = desc,
            buildingType = type,
            resBasicType = ResourceBasicType.other,
            resourceProduced = new List<ResourceType>()
        };

        // The cost multiplier triples per tier, so tier 1 gives 1, tier 2 gives 3 and tier 4 gives
        // 27. Every case uses a tier of at least 1, so the scale never drops below 1.
        double scale = Math.Pow(3, tier - 1);
        // The upgrade time multiplier grows by 1.5 per tier, so tier 3 gives 2.25 and the 600 s
        // base becomes 1350 s.
        float timeScale = (float)Math.Pow(1.5, tier - 1);

        // Upgrades are added in the order the case lists them. If a case gave no specs, the
        // building would end up with only its renovation.
        foreach (UpgradeSpec spec in upgrades)
        {
            //one-off unlock upgrades (flat, small max level) cost more per level than the steady bonuses
            double costGrowth = spec.displayType == UpgradeDisplayType.flat ? 2.5 : 1.25;
            // Each upgrade gets a time of 600 s times the time scale and two multiplicative costs,
            // one of 200 times scale in costA and one of 150 times scale in costB, both growing by
            // the chosen rate per level. For example, Happy Hour at tier 1 starts at 200 wood and
            // 150 mullets with growth 1.25.
            data.AddBuildingUpgradeData(BuildingDB.NewUpgrade(id, spec.upgradeID, spec.name, spec.desc, spec.effectDesc, spec.maxLevel, spec.effectBase, IncreaseType.additive, spec.perLevel, spec.displayType,
                600f * timeScale, 2, new CalcResourceCost(costA, 200 * scale, costGrowth, IncreaseType.multiplicative), new CalcResourceCost(costB, 150 * scale, costGrowth, IncreaseType.multiplicative)));
        }
        // The renovation is appended after every upgrade. It takes the case's construction time
        // without tier scaling and costs 75 and 50 times scale, with a multiplicative growth of 5.
        // Both of its costs use the same two resources as the upgrades.
        data.AddBuildingUpgradeData(BuildingDB.Renovation(id, constructionTime, 5, new CalcResourceCost(costA, 75 * scale, 5, IncreaseType.multiplicative), new CalcResourceCost(costB, 50 * scale, 5, IncreaseType.multiplicative)));

        // A new BuildingData is built on every call, so changes a caller makes to it do not carry
        // over to later calls.
        return data;
    }
}
