/*
 * Builds the fixed description of one artifact from its numeric id: display text, icon, the global
 * modifier it boosts, colors, charge curve, level cap and a cost table for each level. The
 * constructor first sets shared defaults, then takes the per-id values from a single switch, then
 * overrides some of them for two special groups: the "infinite" ids returned by GetInfArtifactList
 * and any entry whose bonus type is unlock. The level cap decided by that point is what sizes the
 * cost table built at the end. GetArtifactIdList and GetInfArtifactList supply the ids to
 * construct, and the constructor relies on GetInfArtifactList to recognise infinite artifacts.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ArtifactData{
    /// <summary>
    /// Key used to pick every per-artifact value in the constructor and to build the icon path.
    /// </summary>
    public readonly int id;
    public readonly string name;
    public readonly string desc;
    /// <summary>
    /// Loaded from Resources at "Icons/Artifacts/" followed by the id, so an id with no matching
    /// sprite asset leaves this null.
    /// </summary>
    public readonly Sprite icon;
    /// <summary>
    /// Starting bonus; stays 1 for normal and infinite artifacts but is reset to 0 for unlock
    /// artifacts, which also switch to a flat modifier.
    /// </summary>
    public readonly double baseBonus = 1d;
    public readonly GlobalModTypes bonusType;
    /// <summary>
    /// Multiplicative by default; only unlock artifacts are changed to flat, together with the
    /// display type below.
    /// </summary>
    public readonly ModType modType = ModType.mult;
    public readonly UpgradeDisplayType upgDisplayType = UpgradeDisplayType.xMultiplier;
    /// <summary>
    /// The constructor sets this to additive for every id, so the per-level increase is added per
    /// level rather than compounded.
    /// </summary>
    public readonly IncreaseType bonusIncreaseMethod;
    /// <summary>
    /// Taken from the switch: 0.02 for infinite artifacts, 0.05 to 0.1 for most others, 1 for
    /// unlock artifacts and 0 for unknown ids.
    /// </summary>
    public readonly double perLevelIncrease;
    /// <summary>
    /// Holds one or two colors: the second switch color is added only when it is not
    /// ArtifactColor.all, so "all" in that slot means single-colored. An unknown id ends up holding
    /// just ArtifactColor.all.
    /// </summary>
    public List<ArtifactColor> colors = new();
    //charge
    public float chargeForFirstLevel;
    /// <summary>
    /// Meaning depends on chargeIncPerLvl: a 1.3 factor under the default multiplicative growth, or
    /// a flat 3600 added per level for infinite artifacts.
    /// </summary>
    public float chargeIncreaseAmount;
    public IncreaseType chargeIncPerLvl = IncreaseType.multiplicative;
    /// <summary>
    /// Defaults to 10, becomes 0 for infinite artifacts and 1 for unlock artifacts; it also sets
    /// how many entries upgradeCosts receives.
    /// </summary>
    public int maxLevel;
    //checks
    public bool ascendable = true;
    /// <summary>
    /// One entry per level from 1 to maxLevel, filled at the end of the constructor, so it stays
    /// empty when maxLevel is 0.
    /// </summary>
    public readonly List<UpgradeCost> upgradeCosts = new();

    /// <summary>
    /// Order matters: defaults are set first, the switch fills the per-id values, the special-case
    /// block may then override defaults based on those values, and only after that is the cost
    /// table sized from the final maxLevel. Any id missing from the switch falls through to the
    /// "Unknown Artifact" entry with bonus type none and no exception.
    /// </summary>
    public ArtifactData(int id)
    {
        this.id = id;
        // Built from the id rather than the name, so renaming an entry does not affect its icon.
        icon = Resources.Load<Sprite>("Icons/Artifacts/" + id);
        chargeForFirstLevel = 7200f;
        chargeIncreaseAmount = 1.3f;
        maxLevel = 10;
        // Set before the switch and never overridden below, unlike the charge growth which
        // infinite artifacts change.
        bonusIncreaseMethod = IncreaseType.additive;

        (string name, string desc, GlobalModTypes type, double perLevel, ArtifactColor color1, ArtifactColor color2) entry = id switch
        {
            10 => ("Endless Mullet Idol", "Grows stronger forever as it charges.", GlobalModTypes.allMullets, 0.02, ArtifactColor.red, ArtifactColor.all),
            11 => ("Endless Ooze Flask", "Grows stronger forever as it charges.", GlobalModTypes.allOoze, 0.02, ArtifactColor.blue, ArtifactColor.all),
            12 => ("Endless Timber Totem", "Grows stronger forever as it charges.", GlobalModTypes.allWood, 0.02, ArtifactColor.green, ArtifactColor.all),
            13 => ("Endless Ore Anvil", "Grows stronger forever as it charges.", GlobalModTypes.allOre, 0.02, ArtifactColor.yellow, ArtifactColor.all),
            14 => ("Endless Gem Geode", "Grows stronger forever as it charges.", GlobalModTypes.allGems, 0.02, ArtifactColor.orange, ArtifactColor.all),
            15 => ("Endless Rune Circle", "Grows stronger forever as it charges.", GlobalModTypes.allRunestones, 0.02, ArtifactColor.purple, ArtifactColor.all),
            16 => ("Endless Blueprint Scroll", "Grows stronger forever as it charges.", GlobalModTypes.allPrints, 0.02, ArtifactColor.white, ArtifactColor.all),
            17 => ("Endless Turd Trophy", "Grows stronger forever as it charges.", GlobalModTypes.allTurds, 0.02, ArtifactColor.black, ArtifactColor.all),
            80 => ("Heroic Headband", "A sweaty headband that helps heroes learn faster.", GlobalModTypes.xpHero, 0.1, ArtifactColor.red, ArtifactColor.all),
            90 => ("Busy Bee Brooch", "A brooch that makes every chore more educational.", GlobalModTypes.xpActivity, 0.1, ArtifactColor.blue, ArtifactColor.all),
            94 => ("Practice Dummy Doll", "A tiny dummy that makes skills improve faster.", GlobalModTypes.xpSkill, 0.1, ArtifactColor.green, ArtifactColor.all),
            100 => ("Mullet Comb", "A golden comb that attracts more mullets.", GlobalModTypes.allMullets, 0.1, ArtifactColor.yellow, ArtifactColor.all),
            101 => ("Ooze Ladle", "A ladle that scoops more ooze.", GlobalModTypes.allOoze, 0.1, ArtifactColor.blue, ArtifactColor.green),
            102 => ("Lucky Axe Head", "An axe head that finds more wood.", GlobalModTypes.allWood, 0.1, ArtifactColor.green, ArtifactColor.all),
            103 => ("Miner's Lamp", "A lamp that shows the richest ore.", GlobalModTypes.allOre, 0.1, ArtifactColor.yellow, ArtifactColor.orange),
            105 => ("Jeweler's Loupe", "A loupe that spots more gems.", GlobalModTypes.allGems, 0.1, ArtifactColor.orange, ArtifactColor.all),
            110 => ("Whetstone of Ages", "Sharpens every weapon your heroes carry.", GlobalModTypes.damageAll, 0.08, ArtifactColor.red, ArtifactColor.all),
            112 => ("Iron Turtle Shell", "Makes every hero a bit harder to hurt.", GlobalModTypes.defendAll, 0.08, ArtifactColor.blue, ArtifactColor.all),
            115 => ("Eagle Eye Monocle", "Helps heroes find weak spots.", GlobalModTypes.chanceCrit, 0.05, ArtifactColor.red, ArtifactColor.white),
            116 => ("Slippery Sandals", "Helps heroes dodge attacks.", GlobalModTypes.chanceDodge, 0.05, ArtifactColor.green, ArtifactColor.white),
            119 => ("Traveler's Compass", "Speeds up adventuring.", GlobalModTypes.adventureSpeed, 0.08, ArtifactColor.yellow, ArtifactColor.all),
            120 => ("Loot Goblin Pouch", "Makes enemies drop more things.", GlobalModTypes.dropChanceAll, 0.08, ArtifactColor.orange, ArtifactColor.all),
            121 => ("Polished Horseshoe", "Improves the rarity of found equipment.", GlobalModTypes.equipmentRarity, 0.05, ArtifactColor.purple, ArtifactColor.all),
            122 => ("Scholar's Quill", "Speeds up research.", GlobalModTypes.researchSpeed, 0.08, ArtifactColor.blue, ArtifactColor.purple),
            123 => ("Seven League Boots", "Speeds up expeditions.", GlobalModTypes.expedSpeed, 0.08, ArtifactColor.yellow, ArtifactColor.all),
            124 => ("Green Thumb Ring", "Makes garden harvests larger.", GlobalModTypes.gardenHarvestAmount, 0.08, ArtifactColor.green, ArtifactColor.all),
            126 => ("Tireless Hammer", "Speeds up crafting at the blacksmith.", GlobalModTypes.craftingSpeed, 0.08, ArtifactColor.red, ArtifactColor.orange),
            134 => ("Bargain Bellows", "Makes blacksmithing cheaper.", GlobalModTypes.blacksmithAllCosts, 0.05, ArtifactColor.orange, ArtifactColor.all),
            135 => ("Spare Forge", "Adds a forge slot to the blacksmith once it reaches level 1.", GlobalModTypes.unlock, 1, ArtifactColor.red, ArtifactColor.all),
            136 => ("Order Ledger", "Adds a crafting queue to the blacksmith once it reaches level 1.", GlobalModTypes.unlock, 1, ArtifactColor.orange, ArtifactColor.all),
            137 => ("Fusion Crucible", "Speeds up equipment fusion.", GlobalModTypes.fusionSpeed, 0.08, ArtifactColor.purple, ArtifactColor.red),
            141 => ("Philosopher's Pebble", "Speeds up every alchemy conversion.", GlobalModTypes.alchAllSpeed, 0.08, ArtifactColor.purple, ArtifactColor.all),
            150 => ("Bubbling Cauldron", "Speeds up apothecary brewing.", GlobalModTypes.apothBrewSpeed, 0.08, ArtifactColor.blue, ArtifactColor.all),
            151 => ("Copper Coil", "Speeds up apothecary distilling.", GlobalModTypes.apothDistillSpeed, 0.08, ArtifactColor.blue, ArtifactColor.white),
            155 => ("Haggler's Tongue", "Gets better prices at the bazaar.", GlobalModTypes.bazaarPurchDiscount, 0.05, ArtifactColor.yellow, ArtifactColor.all),
            160 => ("Crown of Everything", "Raises every hero stat.", GlobalModTypes.allstats, 0.05, ArtifactColor.white, ArtifactColor.all),
            161 => ("Giant's Belt", "Raises hero strength.", GlobalModTypes.strength, 0.08, ArtifactColor.red, ArtifactColor.all),
            162 => ("Stone Skin Salve", "Raises hero toughness.", GlobalModTypes.toughness, 0.08, ArtifactColor.orange, ArtifactColor.all),
            167 => ("Thinking Cap", "Raises hero intelligence.", GlobalModTypes.intelligence, 0.08, ArtifactColor.blue, ArtifactColor.all),
            168 => ("Feather Cape", "Raises hero agility.", GlobalModTypes.agility, 0.08, ArtifactColor.green, ArtifactColor.all),
            169 => ("Four Leaf Clover", "Raises hero luck.", GlobalModTypes.luck, 0.08, ArtifactColor.yellow, ArtifactColor.all),
            170 => ("Spirit Lantern", "Raises hero spirit.", GlobalModTypes.spirit, 0.08, ArtifactColor.purple, ArtifactColor.all),
            171 => ("Third Eye Amulet", "Raises hero perception.", GlobalModTypes.perception, 0.08, ArtifactColor.white, ArtifactColor.all),
            172 => ("Explorer's Logbook", "Allows research expeditions once it reaches level 1.", GlobalModTypes.unlock, 1, ArtifactColor.yellow, ArtifactColor.all),
            181 => ("Reliquary Key", "Makes relics more powerful.", GlobalModTypes.relicPower, 0.05, ArtifactColor.black, ArtifactColor.all),
            182 => ("Static Jar", "Makes relics charge faster.", GlobalModTypes.relicCharge, 0.08, ArtifactColor.black, ArtifactColor.blue),
            190 => ("Silver Mullet", "Produces more silver mullets.", GlobalModTypes.mullets, 0.1, ArtifactColor.white, ArtifactColor.all),
            191 => ("Gold Mullet", "Produces more gold mullets.", GlobalModTypes.mullets2, 0.1, ArtifactColor.yellow, ArtifactColor.all),
            192 => ("Platinum Mullet", "Produces more platinum mullets.", GlobalModTypes.mullets3, 0.1, ArtifactColor.white, ArtifactColor.purple),
            193 => ("Diamond Mullet", "Produces more diamond mullets.", GlobalModTypes.mullets4, 0.1, ArtifactColor.purple, ArtifactColor.all),
            200 => ("Architect's Square", "Speeds up construction in the fortress.", GlobalModTypes.buildSpeed, 0.08, ArtifactColor.orange, ArtifactColor.all),
            209 => ("Foreman's Whistle", "Makes workers more effective.", GlobalModTypes.workerEffectiveness, 0.05, ArtifactColor.red, ArtifactColor.all),
            210 => ("Mentor's Cane", "Helps foremen learn faster.", GlobalModTypes.foremanLearnSpeed, 0.08, ArtifactColor.green, ArtifactColor.all),
            211 => ("Fortress Banner", "Raises all fortress production.", GlobalModTypes.allFortressProduction, 0.05, ArtifactColor.orange, ArtifactColor.yellow),
            212 => ("Reading Glasses", "Speeds up studying in the library.", GlobalModTypes.studySpeed, 0.08, ArtifactColor.blue, ArtifactColor.all),
            220 => ("Diving Helmet", "Speeds up dungeon dives.", GlobalModTypes.diveSpeed, 0.08, ArtifactColor.black, ArtifactColor.green),
            250 => ("Abacus of Infinity", "Raises global compute.", GlobalModTypes.compGlobalCompute, 0.05, ArtifactColor.white, ArtifactColor.black),
            300 => ("Expedition Map Case", "Makes expedition rewards better.", GlobalModTypes.expedRewards, 0.08, ArtifactColor.yellow, ArtifactColor.green),
            500 => ("Dungeon Dice", "Improves dungeon event success.", GlobalModTypes.dungeonEventSuccess, 0.05, ArtifactColor.black, ArtifactColor.all),
            501 => ("Cartographer's Kit", "Raises map completion rewards.", GlobalModTypes.mapCompletionRewards, 0.08, ArtifactColor.green, ArtifactColor.yellow),
            550 => ("Hourglass of Haste", "Speeds up skill casting.", GlobalModTypes.speedSkill, 0.05, ArtifactColor.blue, ArtifactColor.all),
            551 => ("Cooling Crystal", "Shortens skill cooldowns.", GlobalModTypes.skillCooldown, 0.05, ArtifactColor.blue, ArtifactColor.white),
            600 => ("Ticking Reliquary Clock", "Relics trigger faster.", GlobalModTypes.relicTriggerTime, 0.05, ArtifactColor.black, ArtifactColor.purple),
            608 => ("Potion Sommelier's Cork", "Makes usable items more effective.", GlobalModTypes.itemEffectiveness, 0.05, ArtifactColor.purple, ArtifactColor.all),
            609 => ("Mirror of Copies", "Gives a chance for items to be duplicated.", GlobalModTypes.itemDupeChance, 0.05, ArtifactColor.purple, ArtifactColor.white),
            610 => ("Quest Giver's Bell", "Improves the rarity of quests.", GlobalModTypes.questRarity, 0.05, ArtifactColor.yellow, ArtifactColor.all),
            650 => ("Omega Mullet Statue", "Makes blessings last longer.", GlobalModTypes.blessingDuration, 0.08, ArtifactColor.white, ArtifactColor.all),
            660 => ("Tinkerer's Goggles", "Makes research more efficient.", GlobalModTypes.researchEfficiency, 0.05, ArtifactColor.blue, ArtifactColor.orange),
            661 => ("Feature Polish", "Makes every feature gain more XP.", GlobalModTypes.xpFeature, 0.08, ArtifactColor.orange, ArtifactColor.purple),
            1000 => ("Mjollnir", "A hammer that only the worthy may master.  Mastering it may reveal a hidden class.", GlobalModTypes.damageMagical, 0.1, ArtifactColor.blue, ArtifactColor.yellow),
            _ => ("Unknown Artifact", "Nobody knows what this does.", GlobalModTypes.none, 0, ArtifactColor.all, ArtifactColor.all)
        };

        // Readonly fields can still be assigned here because this is the constructor.
        name = entry.name;
        desc = entry.desc;
        bonusType = entry.type;
        perLevelIncrease = entry.perLevel;
        colors.Add(entry.color1);
        // Example: "Ooze Ladle" (101) gets blue and green, while "Mullet Comb" (100) gets only
        // yellow.
        if (entry.color2 != ArtifactColor.all) colors.Add(entry.color2);

        // Checked before the unlock case, so an id in the infinite list is handled here even
        // though its bonus type is never unlock. GetInfArtifactList builds a new list on every
        // call, including each construction.
        if (GetInfArtifactList().Contains(id)) //infinite artifacts level on charge alone
        {
            // A cap of 0 means the cost loop below never runs, so these artifacts have no purchase
            // costs. Together with additive growth, each level then needs 3600 more charge than
            // the previous one.
            maxLevel = 0;
            ascendable = false;
            chargeIncPerLvl = IncreaseType.additive;
            chargeIncreaseAmount = 3600f;
        }
        else if (bonusType == GlobalModTypes.unlock)
        {
            // Reached for ids 135, 136 and 172, whose switch entries use the unlock bonus type
            // with a per-level increase of 1.
            modType = ModType.flat;
            upgDisplayType = UpgradeDisplayType.flat;
            baseBonus = 0;
            // A single level, so the cost table gets exactly one entry at level 1 prices.
            maxLevel = 1;
            ascendable = false;
        }

        // Runs from 1 to maxLevel inclusive: ten iterations for normal artifacts, one for unlock
        // artifacts, none for infinite ones.
        for (int lvl = 1; lvl <= maxLevel; lvl++)
        {
            UpgradeCost cost = new UpgradeCost(lvl);
            // Mullet cost grows fourfold per level from 2500: level 1 costs 2500, level 3 costs
            // 2500 × 16 = 40,000, and level 10 costs 2500 × 262,144 = 655,360,000.
            cost.resourceCost.Add(new ResourceCost(ResourceType.mullets, 2500 * System.Math.Pow(4, lvl - 1)));
            // Gem cost triples per level from 25: level 1 costs 25, level 3 costs 25 × 9 = 225,
            // and level 10 costs 25 × 19,683 = 492,075.
            cost.resourceCost.Add(new ResourceCost(ResourceType.gems, 25 * System.Math.Pow(3, lvl - 1)));
            upgradeCosts.Add(cost);
        }
    }


    /// <summary>
    /// Returns ids in a fixed order: the infinite ids first when infinity is true, then the main
    /// list, then 1000 when unlock is false. With both defaults the result holds the main list plus
    /// 1000 and none of 10–17.
    /// </summary>
    public static List<int> GetArtifactIdList(bool unlock = false, bool infinity = false){
        List<int> toRun = new();
        if(infinity){
            toRun.AddRange(GetInfArtifactList());
        }
        // The order here is deliberate and not numeric (for example 103 comes before 101), and
        // callers receive it unchanged. The unlock-type ids 135, 136 and 172 are included
        // whichever flags are passed.
        toRun.AddRange(new List<int>{
            80, 90, 94, 100, 103, 105, 101, 102,
            110, 112, 115, 116, 119, 120, 134, 135, 136,
            121, 126, 137, 141, 608, 150, 151, 155,
            190, 191, 192, 193, 609,
            122, 160, 161, 162, 200, 209, 167, 211, 168, 210, 169, 123, 212, 170, 172, 610, 500,
            124, 171, 181, 182, 300, 501, 
            220, 550, 551, 650, 660, 661, 600,
            250
        });
        // Whatever its name suggests, this flag only decides whether id 1000 is appended at the
        // end; it filters nothing else.
        if(!unlock){
            toRun.AddRange(new List<int>{
                1000
            });
        }
        // A new list is built on every call, so a caller may change the result without affecting
        // other callers.
        return toRun;
    }
    /// <summary>
    /// These ids are what the constructor uses to switch an artifact to charge-only leveling with
    /// no level cap or costs; adding an id here changes that artifact's behavior as well as the id
    /// lists.
    /// </summary>
    public static List<int> GetInfArtifactList(){
        return new(){
            10, 11, 12, 13, 14, 15, 16, 17
        };
    }
}
