/*
 * Produces the game's flavor text: blessing names, hero and fortress names, battle, dungeon and
 * expedition messages, rumors and quips. Most methods fill a new list of fixed strings on each
 * call and return whatever CustomFunx.GetRandomItemInList gives back for that list. Some first
 * splice in a caller's name, ticket count or hero, or add extra entries chosen by an enum value or
 * a room's doors and stairs. GenerateBlessingName and GetRumor also call UnityEngine.Random.Range
 * themselves, so they advance Unity's shared random state. The class has no fields, so calls share
 * nothing beyond that random state and may come in any order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static and without fields. Every method rebuilds its word lists as locals on each call, so
/// nothing is cached between calls, and editing one list changes only the method that owns it.
/// </summary>
public static class RandGen
{
    /// <summary>
    /// Builds a blessing title in four parts: prefix, middle word, " of ", suffix, then a closing
    /// phrase chosen by bonusType. The three random parts come from Random.Range indexes, each
    /// bounded by its list's Count. Example: draws of 0, 4 and 0 with GlobalModTypes.strength give
    /// "Adamant Blessing of Baffling Attacky Attacky". With 26 prefixes, 13 middle words and 31
    /// suffixes there are 10,478 random combinations for any one bonus type.
    /// </summary>
    public static string GenerateBlessingName(GlobalModTypes bonusType)
    {
        // Starts empty only as a placeholder; the prefix assignment below replaces it rather than
        // appending to it.
        string name = "";
        // Prefix pool, read only through a random index below. Entries can be added or removed
        // without any other change, because the draw is bounded by prefix.Count.
        List<string> prefix = new List<string> { "Adamant", "Amazing", "Astounding", "Curious", "Divine", "Exquisite", "Fartlicious", "Fat", "Meticulous", "Moist", "Murderous", "Ostentatious", "Outrageous", "Peculiar", "Pious", "Stronk", "Stupendous", "Swanky", "Swole", "Tempestuous", "Terrifying", "Virtuous", "Virulent", "Whimsical", "Wonderous", "Zealous" };
        // Suffix pool. Its word sits between " of " and the closing phrase, as "Sweaty" does in
        // "... of Sweaty Quirky Quickness".
        List<string> sufix = new List<string> { "Baffling", "Bizarre", "Beefy", "Boffo", "Bonkers", "Cantankerous", "Chonky", "Corpulent", "Cranky", "Dorky", "Fabulous", "Hairy", "Jocular", "Mullety", "Neato", "Nerdy", "Nifty", "Salty", "Sloppy", "Smelly", "Sneaky", "Snotty", "Stanky", "Staid", "Stained", "Stout", "Sweaty", "Titanic", "Turdy", "Verdant", "Wacky" };
        // Middle words, which come right after the prefix. Their draw is bounded by middle.Count
        // in the same way as the other two pools.
        List<string> middle = new List<string> { "Benediction", "Benefit", "Benison", "Bettering", "Blessing", "Bonus", "Boon", "Boost", "Buff", "Consecration", "Favor", "Invocation", "Perk" };
        // Random.Range with int arguments excludes its maximum, so with 26 prefixes ra falls
        // between 0 and 25 and the index is always valid. The same variable ra is reused for all
        // three draws.
        int ra = Random.Range(0, prefix.Count);
        // The prefix opens the name; no space is needed before it because name is replaced here,
        // not appended to.
        name = prefix[ra];
        // The draws run in a fixed order: prefix, middle, suffix. Under a seeded Random state,
        // reordering them or adding a draw before them changes which name a given seed produces.
        ra = Random.Range(0, middle.Count);
        // Spacing is built in here: one space before the middle word and " of " after it. That
        // gives, for example, "Adamant Blessing of ".
        name += " " + middle[ra] + " of ";
        // The suffix draw comes last of the three and is bounded by sufix.Count, which is 31, so
        // indexes run from 0 to 30.
        ra = Random.Range(0, sufix.Count);
        // The trailing space separates the suffix from the phrase the switch appends, so every
        // phrase below is written without a leading space.
        name += sufix[ra] + " ";
        // Maps bonusType to a fixed closing phrase. Only this part depends on the argument, so two
        // blessings of the same type end alike and differ only in their random words. The three
        // random draws have already been made before this switch, even for a type that has no
        // case.
        switch(bonusType)
        {
            // Case labels are matched by value, so their order in this switch has no effect on
            // which phrase a type gets.
            case GlobalModTypes.allstats:
                name += "All Around Awesomeness";
                break;
            case GlobalModTypes.strength:
                name += "Attacky Attacky";
                break;
            case GlobalModTypes.toughness:
                name += "Buff Beefyness";
                break;
            case GlobalModTypes.intelligence:
                name += "Super Smartyness";
                break;
            case GlobalModTypes.spirit:
                name += "Spritualityness";
                break;
            case GlobalModTypes.agility:
                name += "Quirky Quickness";
                break;
            case GlobalModTypes.luck:
                name += "Lottery Winners";
                break;
            case GlobalModTypes.aptitude:
                name += "Handy Handymen";
                break;
            case GlobalModTypes.perception:
                name += "Allseeing";
                break;
            case GlobalModTypes.mulletude:
                name += "Mulletaciousness";
                break;
            case GlobalModTypes.speedHealing:
                name += "Super Healing";
                break;
            case GlobalModTypes.speedRez:
                name += "Zombies";
                break;
            case GlobalModTypes.rezCountDecrease:
                name += "Dying Again";
                break;
            case GlobalModTypes.rezDecrementSpeed:
                name += "Lesser Deaders";
                break;
            case GlobalModTypes.rezWithBuffChance:
                name += "Strong Returns";
                break;
            case GlobalModTypes.rezHalfTimerChance:
                name += "Faster Undeaders";
                break;
            case GlobalModTypes.rezCountChanceIgnore:
                name += "Ignoring Deaths";
                break;
            case GlobalModTypes.roamerBoost:
                name += "Randy Roamers";
                break;
            case GlobalModTypes.buildEfficiency:
                name += "Better Building";
                break;
            case GlobalModTypes.researchPower:
                name += "Powerful Projects";
                break;
            case GlobalModTypes.expedSuccess:
                name += "Terrific Trips";
                break;
            case GlobalModTypes.fusionRarity:
                name += "Rare Smooshings";
                break;
            case GlobalModTypes.factionBoost:
                name += "Favoring Friends";
                break;
            case GlobalModTypes.itemEffectiveness:
                name += "Item Kaboom";
                break;
            case GlobalModTypes.inflictStatusChance:
                name += "Weirding Weirdos";
                break;
            case GlobalModTypes.damagePhysical:
                name += "Body Damagers";
                break;
            case GlobalModTypes.defendPhysical:
                name += "Body Protecters";
                break;
            case GlobalModTypes.damageMagical:
                name += "Lightning Zappers";
                break;
            case GlobalModTypes.defendMagical:
                name += "Spell Stankers";
                break;
            case GlobalModTypes.damagePsionic:
                name += "Mind Mashers";
                break;
            case GlobalModTypes.defendPsionic:
                name += "Genious Guarders";
                break;
            case GlobalModTypes.defendAll:
                name += "Dynamite Defenders";
                break;
            case GlobalModTypes.defendBoss:
                name += "Bully Rejecters";
                break;
            case GlobalModTypes.speedAttackExecution:
                name += "Swift Swings";
                break;
            case GlobalModTypes.damageRegular:
                name += "Punchy Punches";
                break;
            case GlobalModTypes.defendRegular:
                name += "Tanky Tanks";
                break;
            case GlobalModTypes.damageSkill:
                name += "Skillz Kapow";
                break;
            case GlobalModTypes.defendSkill:
                name += "Less Ouchie Skills";
                break;
            case GlobalModTypes.damageCrit:
                name += "Precision Punches";
                break;
            case GlobalModTypes.defendCrit:
                name += "Crappy Criticals";
                break;
            case GlobalModTypes.damageBoss:
                name += "Beefy Bashers";
                break;
            case GlobalModTypes.damageAOE:
                name += "Big Kaboomers";
                break;
            case GlobalModTypes.damageSplash:
                name += "Killer Kersplashes";
                break;
            case GlobalModTypes.damageAll:
                name += "Best Bashings";
                break;
            case GlobalModTypes.dungeonEventFailRedux:
                name += "Failing Failures";
                break;
            case GlobalModTypes.diveBoost:
                name += "Falling Dudes";
                break;
            case GlobalModTypes.chanceCrit:
                name += "Critical Condition";
                break;
            case GlobalModTypes.chanceCanxRedux:
                name += "Smoking Noggins";
                break;
            case GlobalModTypes.chanceDodge:
                name += "Whoops Missed";
                break;
            case GlobalModTypes.chanceCritRedux:
                name += "Tenders Protection";
                break;
            case GlobalModTypes.chanceCanx:
                name += "Terminate Talents";
                break;
            case GlobalModTypes.chanceDeflect:
                name += "Damage Denial";
                break;
            case GlobalModTypes.chanceSplash:
                name += "Splish Splash Smash";
                break;
            case GlobalModTypes.dropChanceAll:
                name += "Pocket Holes";
                break;
            case GlobalModTypes.dropChanceEquip:
                name += "Liberating Equipment";
                break;
            case GlobalModTypes.dropChanceUsable:
                name += "Libatious Looting";
                break;
            case GlobalModTypes.dropChanceMat:
                name += "Corpse Looting";
                break;
            case GlobalModTypes.itemDupeChance:
                name += "Double Plus Good";
                break;
            case GlobalModTypes.combatMullets:
                name += "Scalped Enemies";
                break;
            case GlobalModTypes.combatOoze:
                name += "Squished Foes";
                break;
            case GlobalModTypes.chanceBattleBoost:
                name += "Battle Cheating";
                break;
            case GlobalModTypes.eventBoost:
                name += "Party Time Excellent";
                break;
            case GlobalModTypes.workerEffectiveness:
                name += "Working Workers";
                break;
            case GlobalModTypes.foremanLearnSpeed:
                name += "Smart Builders";
                break;
            case GlobalModTypes.dungeonEventSuccess:
                name += "Better Decisions";
                break;
            case GlobalModTypes.craftingSpeed:
                name += "Crappy Crafters";
                break;
            case GlobalModTypes.fusionSpeed:
                name += "Fast Fusers";
                break;
            // alchTransmuteSpeed and alchTransmogrifySpeed get phrases that differ only in the
            // order of the letters e and i ("Alchemeisters" and "Alchemiesters"). A name therefore
            // barely shows which of the two it belongs to.
            case GlobalModTypes.alchTransmuteSpeed:
                name += "Alchemeisters";
                break;
            // This phrase must stay distinct from the one above if the two types are to remain
            // distinguishable by name.
            case GlobalModTypes.alchTransmogrifySpeed:
                name += "Alchemiesters";
                break;
            case GlobalModTypes.apothBrewSpeed:
                name += "Brewing Buddies";
                break;
            case GlobalModTypes.apothDistillSpeed:
                name += "Distilling Dudes";
                break;
            case GlobalModTypes.diveSpeed:
                name += "Danger Divers";
                break;
            case GlobalModTypes.dojoTrainSpeed:
                name += "Breadmakers";
                break;
            case GlobalModTypes.blessingPower:
                name += "Self Improvementing";
                break;
            case GlobalModTypes.artChargeAll:
                name += "Thingy Charging";
                break;
            case GlobalModTypes.artifactPower:
                name += "Triumphant Trinkets";
                break;
            case GlobalModTypes.expedSpeed:
                name += "Wanderers";
                break;
            case GlobalModTypes.adventureSpeed:
                name += "Tourists";
                break;
            case GlobalModTypes.allFortressProduction:
                name += "Farmers";
                break;
            case GlobalModTypes.researchEfficiency:
                name += "Smarty Efficient Pants";
                break;
            case GlobalModTypes.researchSpeed:
                name += "Smarty Fast Pants";
                break;
            case GlobalModTypes.buildSpeed:
                name += "Skyscrapers";
                break;
            case GlobalModTypes.studySpeed:
                name += "Speed Readers";
                break;
            case GlobalModTypes.compFoundrySpeed:
                name += "Hacking Nerds";
                break;
            case GlobalModTypes.gardenEngineeringSpeed:
                name += "Dirty Scientists";
                break;
            case GlobalModTypes.relicPower:
                name += "Baller Baubles";
                break;
            case GlobalModTypes.relicCharge:
                name += "Whooshing Widgets";
                break;
            case GlobalModTypes.studyEffect:
                name += "Bambastic Books";
                break;
            case GlobalModTypes.xpHero:
                name += "Grindy Grinding";
                break;
            case GlobalModTypes.xpActivity:
                name += "Doing the Things";
                break;
            case GlobalModTypes.xpAirship:
                name += "High Flying";
                break;
            case GlobalModTypes.xpFaction:
                name += "Crazy Cults";
                break;
            case GlobalModTypes.xpFeature:
                name += "Extra Curriculars";
                break;
            case GlobalModTypes.xpClass:
                name += "Job Fairs";
                break;
            case GlobalModTypes.xpSkill:
                name += "Specials";
                break;
            case GlobalModTypes.questRarity:
                name += "Unusual Tasks";
                break;
            case GlobalModTypes.heroRarity:
                name += "Better Employees";
                break;
            case GlobalModTypes.craftRarity:
                name += "Slagging Ore";
                break;
            case GlobalModTypes.equipmentRarity:
                name += "Nicer Junk";
                break;
            // allPrints, prints and the numbered prints values all fall through to one phrase. The
            // name alone cannot tell which of these seven the blessing belongs to.
            case GlobalModTypes.allPrints:
            case GlobalModTypes.prints:
            case GlobalModTypes.prints2:
            case GlobalModTypes.prints3:
            case GlobalModTypes.prints4:
            case GlobalModTypes.prints5:
            case GlobalModTypes.prints6:
                name += "Periwinkle Papers";
                break;
            // The same pooling applies to the seven gems values: they all end with "Sparkly
            // Stones".
            case GlobalModTypes.allGems:
            case GlobalModTypes.gems:
            case GlobalModTypes.gems2:
            case GlobalModTypes.gems3:
            case GlobalModTypes.gems4:
            case GlobalModTypes.gems5:
            case GlobalModTypes.gems6:
                name += "Sparkly Stones";
                break;
            // portalKnowledge has a phrase of its own and is not grouped with any resource values.
            case GlobalModTypes.portalKnowledge:
                name += "Portal Power";
                break;
            // Five mullets values share this phrase: allMullets, mullets and mullets2 through
            // mullets4.
            case GlobalModTypes.allMullets:
            case GlobalModTypes.mullets:
            case GlobalModTypes.mullets2:
            case GlobalModTypes.mullets3:
            case GlobalModTypes.mullets4:
                name += "Hairy Hair";
                break;
            // Seven ooze values, allOoze through ooze6, share "Slimy Slime".
            case GlobalModTypes.allOoze:
            case GlobalModTypes.ooze:
            case GlobalModTypes.ooze2:
            case GlobalModTypes.ooze3:
            case GlobalModTypes.ooze4:
            case GlobalModTypes.ooze5:
            case GlobalModTypes.ooze6:
                name += "Slimy Slime";
                break;
            // Seven ore values share "Rocky Rocks", just as the other resource groups share one
            // phrase each.
            case GlobalModTypes.allOre:
            case GlobalModTypes.ore:
            case GlobalModTypes.ore2:
            case GlobalModTypes.ore3:
            case GlobalModTypes.ore4:
            case GlobalModTypes.ore5:
            case GlobalModTypes.ore6:
                name += "Rocky Rocks";
                break;
            // platMulletChance is a separate case with its own phrase; it does not join the
            // mullets group above.
            case GlobalModTypes.platMulletChance:
                name += "Magnificent Manes";
                break;
            // Seven runestones values share "Spooky Stones", the same pooling pattern as gems and
            // ore.
            case GlobalModTypes.allRunestones:
            case GlobalModTypes.runestones:
            case GlobalModTypes.runestones2:
            case GlobalModTypes.runestones3:
            case GlobalModTypes.runestones4:
            case GlobalModTypes.runestones5:
            case GlobalModTypes.runestones6:
                name += "Spooky Stones";
                break;
            // Seven wood values, allWood through wood6, share one phrase.
            case GlobalModTypes.allWood:
            case GlobalModTypes.wood:
            case GlobalModTypes.wood2:
            case GlobalModTypes.wood3:
            case GlobalModTypes.wood4:
            case GlobalModTypes.wood5:
            case GlobalModTypes.wood6:
                name += "Trashed Trees";
                break;
            // Seven turds values share "Poopy Plops".
            case GlobalModTypes.allTurds:
            case GlobalModTypes.turds:
            case GlobalModTypes.turds2:
            case GlobalModTypes.turds3:
            case GlobalModTypes.turds4:
            case GlobalModTypes.turds5:
            case GlobalModTypes.turds6:
                name += "Poopy Plops";
                break;
            case GlobalModTypes.compGlobalCompute:
                name += "Bitcoin Bros";
                break;
            // allBlacksmithResources, allAirshipResources and allDungeonResources each have a
            // single case, unlike the per-resource groups above.
            case GlobalModTypes.allBlacksmithResources:
                name += "Smashed Junk Rocks";
                break;
            case GlobalModTypes.allAirshipResources:
                name += "Floaty Junk";
                break;
            case GlobalModTypes.gardenHarvestAmount:
                name += "Dirt Tumors";
                break;
            case GlobalModTypes.gardenBoost:
                name += "Green Thumbs";
                break;
            case GlobalModTypes.allDungeonResources:
                name += "Cavern Caches";
                break;
            case GlobalModTypes.speedSkill:
                name += "Speedy Skillz";
                break;
            case GlobalModTypes.heroItemCooldown:
                name += "More Trinketing";
                break;
            case GlobalModTypes.skillRecovery:
                name += "Radical Recoveries";
                break;
            case GlobalModTypes.skillCooldown:
                name += "Cool Cooldowns";
                break;
            case GlobalModTypes.speedAttackRecovery:
                name += "Rapid Recoveries";
                break;
            // Any GlobalModTypes value without a case lands here, including enum values added
            // later.
            default:
                // Debug.Log writes bonusType to the Unity console through its ToString: the enum
                // member's name, or the bare number for a value with no name. An unmapped type can
                // be traced from that log entry.
                Debug.Log(bonusType);
                // The name is still returned with its random parts, for example "Pious Perk of
                // Nifty NO NAME!".
                name += "NO NAME!";
                break;
        }
        // Reached on every path, including default. The prefix is always set, so the result is
        // never empty or null.
        return name;
    }

    /// <summary>
    /// Returns a hero name from one long fixed list by way of CustomFunx.GetRandomItemInList. The
    /// list is rebuilt on every call.
    /// </summary>
    public static string GetRandomName()
    {
        // Entries are laid out in runs by starting letter, mostly one source line per letter, so a
        // new name belongs in the run for its letter. Nickelwise, Dimewise, Quarterwise and
        // Dollarwise are written in both the N run and the P run, so each of them sits at two
        // positions in the list handed to the picker.
        List<string> names = new List<string> { "Abrobadar", "Achilles", "Adolin", "Adriotagia", "Aerope", "Agamemnon", "Agamoron", "Ajax", "Akane", "Akeem", "Akira", "Al Giordont'o", "Alastair", "Albert Turdstein", "Aldur", "Allanon", "Amano Jyaku","Amon", "Andrade", "Anima", "Anri", "Apollo", "Ares", "Arondir", "Artax", "Arthur", "Asharak", "Ashertmarn", "Atalantia", "Athena", "Atlas", "Atreus",
        "Atreyu", "Atropos", "Austin Powturds", "Azure", "Balbaroy", "Balthazar", "Barf the Mog", "Barfunkle", "Bastian", "Bayaz", "Beaver", "Beavis", "Belgarath", "Bellatrix", "Betelgeuse", "Bilbutt Barfgins", "Bill", "Bill Cipher", "Bink", "Bionic Commode", "Black Dow", "Bobby Boucher", "Bob-Omb", "Bomb Tomadil", "Bortus", "Brand", "Bruenor", "BuckraMega", "Butterface", "Buttface", "Butthead",
        "Camber of Culdi", "Candyman", "Captain Buttbeard", "Captain Beardbutt", "Captain Chunk", "Captain Insano", "Captain Mal", "Caramon", "Cardenia", "Cassius", "Catti-Brie", "Cecil", "Ce'Nedra", "Chud", "Chayla", "Chris Oak", "Chris Maple", "Chris Elm", "Chris Fir", "Chris Birch", "Chonk", "Chunk", "Cid", "Clotho", "Cloud", "Clu", "Cypher", "Dalinar", "Darken Rahl", "Darnavir", "Darrow", "Darth Turd", "Dazen Guile", "Diane", "Dingus", "Dipper", "Dirk Putz",
        "Drake Faewylde", "Drizzt Do'Turden", "Drool", "Dumptruck", "Durnik", "Durzo Blint", "Dylan G", "Dyler Turden","Eastley", "Edgar", "Edna Mode", "Egg Shen", "Ehlana", "Electra", "Eleven", "Elrond", "Emerald", "Ender Wiggin", "Envy Adams", "Eric Draven", "Eriond", "Eshonai", "Esmerelda", "Eventine", "Falkor", "Faart McStaench", "Ferro", "Fezzik", "Fix-It Ralph", "F'lar", "Flik", "The Flatulator", "Flinx", "Flynn", "Frodork",
        "Gaea", "Galacturd", "Galadriel", "Gannondork", "Garion", "Gavin Guile", "Gemma", "Gestahl", "Ghent", "Gideon Graves", "Gilgamesh", "Glokta", "Glopdorf", "Gmork", "Goblin King", "Goldmoon", "Gong", "Goondalf", "Gort", "Gracie Law", "The Grinch", "Grogu", "Gromph", "Halbrand", "Hand Solo", "Harry Pooper", "Harry Pooter", "Helly R", "Herculess", "Hercutease", "Hero McHeroFace", "Corporal Hicks", "Hoban", "Hopper", "Hudson", "Hugh Janis", "Hugh Mann", "Huma", "Hurgle Gurgle",
        "Iago", "Ian Cormac", "Icarus", "Inara", "Inigo Montoya", "Irving B", "Isildur", "Jabba", "Jakc Burton", "Jafar", "Jafart", "Jagang", "Jake Peralta", "Jarlaxle", "Jasnah", "Jaxom", "JeanClaudeVanTurd", "Jehosefart", "Jerle", "Jezal", "Jojurt", "John Carter", "John Connor", "Jupiter", "Jupiturd", "Justin Bailey", "Juvens",
        "Kahlan", "Kain", "Kalimar", "Kal Torak", "Kaladin", "Kaneda", "Karris", "Kazander", "Kefka", "Kelley", "Kelsier", "Khris", "Kim Pine", "King Barfthur", "King Krappa", "Kiva", "Knives Chao", "Kraid", "Kronk", "Kuato", "Kurzgesagt", "Kvothe", "Kylara", "Kyle Reese",
        "Lachesis", "Lessa", "Lightning", "lim_dul", "Lo Pan", "Locke", "Logen Ninefingers", "Loki", "LoneStarr", "Lucas Lee", "Luijerk", "Luke Farttalker", "Lulu", "Lysander",
        "Maarken", "Madmartigan", "Mae", "Mark S", "Sadmartigan", "Badmartigan", "Radmartigan", "Fadmartigan", "Mabel", "Miao Yin", "Mando", "Mandorallen", "Marioops", "Mars", "Marty McFart", "McDouchen", "McLovin", "Merciless Ming", "Mercury", "Merlin", "Merry", "Methuselah", "Mike Oxsmall", "Milo", "Minerva", "Mira", "Mishra", "Mnementh", "Moelach", "Lord Moldyvort", "More Cowbell", "Morgana", "Mork from Dork", "Morpheus", "The Moundturd", "Mr. Barfy", "Mr. Universe",
        "Ned Ryerson", "Ned the Head", "Needlenose Ned", "Neo", "NeoMaxiZoomDweebie", "Nerf Herder", "Newt", "Neysa", "Nicci", "Nickelwise", "Dimewise", "Quarterwise", "Dollarwise", "Northley", "Nox", "Nyx",
        "Octavious", "Odin", "Odorksius", "Odyssius", "Oliver", "Orion", "Otter", "Ozymandias",
        "Pelle", "Pennywise", "Nickelwise", "Dimewise", "Quarterwise", "Dollarwise", "Percival", "Pippin", "Pluto", "Polgara", "Primus", "Prince Candy", "Princess Buttergallon", "Princess Butterpint", "Princess Butterquart", "Princess Cupperbutt",
        "Q", "Quartus", "Queefus", "Quintus",
        "R2-Derp2", "Rachela", "Raiden", "Raistlin", "Ramona Flowers", "Ranma", "Raymond Holt", "Regis", "Ridley", "Rigel", "Ringold", "Rioga", "Ripley", "River", "Rohan", "Rosa", "Rotten Milk", "The Rowan", "Roxy Richter", "Rubbish Clop", "Rumi", "Rydia", "Rysn",
        "Sabin", "Sad Gilmore", "Salmissra", "Samfool Gamgee", "Sarah Connor", "Saturn", "Scott Pilgrim", "Secondus", "Senator Sharts", "SensiosHa", "Septimus", "Setzer", "Sevro", "Sextus", "emberdusk", "Shallan", "Shamalamadingdong", "Sharty Shorts", "Shea", "Sheen", "Shepherd Book", "Shir", "Sigmoid Fraud", "Silent Bill", "Silk", "Simon Belmont", "Simon Belsnot", "Sioned", "Sir Spew", "Slappy", "Slartibartfast", "Slartibartslow", "Slartifartfast", "Sloth", "Solid Stank", "Sos the Rope", "Sour Bill", "Southley", "SmellsLikeTeenFarts", "Sparhawk", "The Special", "Spensa", "Squee", "Stan", "Steven Stills", "Stile", "Strider", "Striturd", "Stud Bagel", "Stud Biscuit", "Stud Crepe", "Stud Croissant", "Stud Donut", "Stud Kolache", "Stud Muffin", "Stud Scone", "Sturm", "Switch", "Sylphrena",
        "Tanis", "Tantalus", "Tasselhoff", "Tatewaki Kuno", "TazerFace", "Ted Lasso", "Roy Kent", "Keely Jones", "Coach Beard", "Jamie Tartt", "Led Tasso", "Teia", "Terra", "Tertius", "Tetsuo", "Thanatos", "Thanus", "The Operative", "Thor", "Threetrees", "Thunder", "Tidus", "Trent", "Tristan", "Tron", "Turd for Brains", "Turd Titan", "Two Bits",
        "Una", "Uncle Buck", "Uranus", "Urza",
        "Vecna", "Venus", "Vicks", "Vicky Valencourt", "Victor", "Vin", "Vitruvius", "Vultan",
        "Wakka", "Wang Chi", "Wang Chung", "Wart", "Wash", "Wedge", "Westley", "Wreck-It Felix", "Wren", "Wulfgar", "Wyatt Burp", "Wyatt Derp", "Wyatt Slurp", "WyldStyle",
        "Yoduh", "Yvainne", "Yzma",
        "Zakath", "Zarathustra", "Zartax", "Zaxxon", "Zedar", "Zedd", "Zelduh", "Zero", "Zeus", "Zoe", "Zoey", "Zubrette", "Zuse", "Zuul", "Zylo",
        "3rd Turd", "4th Stooge"};
        // The picker's result is passed straight back. Nothing here checks it against names
        // already in use.
        return CustomFunx.GetRandomItemInList(names);
    }

    /// <summary>
    /// Same pattern for fortress names: a fresh list handed to CustomFunx.GetRandomItemInList.
    /// </summary>
    public static string GetRandomFortressName()
    {
        // Entries keep their inner punctuation, such as the apostrophes in "ThisIsn'tMyHouse" and
        // the comma in "The Butt, er, Bat Cave", and are returned exactly as written.
        List<string> names = new List<string> { "The Fart Shack", "Dutch Ovenland", "Slimy Mudhole", "McDowell's", "Wally World", "Cave McCaveFace", "Chateau Stench", "Fort Forty McFort", "Forty McFortFace", "NotABunker", "ThisIsn'tMyHouse",
            "WhereIkeepMyMullet", "Big House on the Mullet", "Just a Sewer", "Super Awesome Cave!", "Your Parents' Basement", "Cave", "The Butt, er, Bat Cave", "Caving Inn", "Concave",
            "Hotel Califartia", "Hotel Crapifornia", "Butt Bunker", "Camel Tot", "Crapalot", "Snotting Hill", "Diarrhea Depths", "Guano Gulley", "Turd Tunnels", "Constipation Cavern",
            "Crap Castle", "Dung Digs", "Flatulence Flophouse", "Poopy Pigsty", "Douchecanoe Den", "Colon Cavern", "Rectum Residence", "Arse Apartment", "Fort Fartstain", "Turdstone Manor",
            "Crapslevania", "Turdlandia" };
        // No argument and no splicing, so the result is always one of the literal strings above.
        return CustomFunx.GetRandomItemInList(names);
    }
    
    /// <summary>
    /// Returns one of the fixed "Boss ..." status lines. The list is called names but holds taunts,
    /// not names.
    /// </summary>
    public static string GetBossTaunt()
    {
        // Every entry begins with "Boss" and needs no inserted name, so callers get a complete
        // line as it stands.
        List<string> names = new List<string> { "Boss is very much alive", "Boss thinks you smell", "Boss called your mom fat", "Boss farts in your general direction", "Boss says you suck", "Boss is snacking on dead heroes",
            "Boss is getting a mani/pedi", "Boss is bored waiting for you", "Boss thinks you're dumb", "Boss is having lunch", "Boss is napping", "Boss is FABULOUS!", "Boss is entirely unconcerned", "Boss is comtemplating eternity", "Boss is doing calculus",
            "Boss is rearranging furniture", "Boss hates waiting", "Boss says hurry up", "Boss doesn't have all day", "Boss is taunting you", "Boss taunts you a 2nd time", "Boss is taking a dump", "Boss is yawning furiously", "Boss is doing crossfit", "Boss is solving world hunger (tell no one)",
            "Boss is doing jazzercize", "Boss is *CENSORED*", "Boss is doing Hot yoga", "Boss is taking a cold plunge", "Boss is having one of those days", "Boss is gettign some froyo", "Boss is wrestling with self loathing" };
        return CustomFunx.GetRandomItemInList(names);
    }

    /// <summary>
    /// Returns one of nine fixed congratulation lines; it takes no arguments and has no state.
    /// </summary>
    public static string GetCongrats()
    {
        // The lines are complete sentences with their own end punctuation, so callers can show
        // them without adding any.
        List<string> congrats = new List<string> { "Great job, nerd!", "Yea, yea, good for you, now beat it, dork.", "Whooptie freaking doo, no one cares!", "Congraturdlations!", "You did good, kiddo.", "Uh, yay, or whatever.", "You suck less now!", "Everyone is surprised at your success.",
            "Hooray and all that I guess."};
        return CustomFunx.GetRandomItemInList(congrats);
    }

    /// <summary>
    /// Chooses room text in two steps. First the room's stairs and doors are collapsed into one
    /// code, desero; then opts is filled with the lines for that code. Stairs take priority: a room
    /// with stairs of -1 or 1 gets stair text however many doors it has. Codes 1 to 14 read doors
    /// as a four-bit mask and are grouped by how many bits are set and which ones.
    /// </summary>
    public static string GetRandomDungeonDescription(DungeonRoom room)
    {
        // Starts empty. Each branch of the switch adds at least two lines, so the list passed on
        // is never empty.
        List<string> opts = new List<string>();
        // Starts as the door value, which is kept whenever stairs is neither -1 nor 1.
        int desero = room.doors;
        // This test has to come before the plain stairs == -1 test. Stairs of -1 on floor 0 is the
        // dungeon exit and gets code -2, while on any other floor it only leads to the previous
        // floor and gets code -1. If the tests were swapped, the exit text could never be chosen.
        if(room.stairs == -1 && room.floor == 0)
            desero = -2;
        else if(room.stairs == -1)
            desero = -1;
        else if(room.stairs == 1)
            desero = 0;
        // Codes -2, -1 and 0 carry the stair meanings set just above; positive codes come straight
        // from doors. Case 0 is also reached when doors is 0 and stairs is neither -1 nor 1, so
        // such a room gets the next-floor stairs text.
        switch(desero)
        {
            // Exit on floor 0. Both lines warn that leaving resets the dungeon.
            case -2:
                opts.Add("The dungeon exit is here.  You can take the stairs and leave, but then the whole dungeon will reset.");
                opts.Add("These stairs lead outside - careful, though, if you take them the dungeon will reset as if you've never been in here.");
                break;
            // stairs == -1 on any floor other than 0.
            case -1:
                opts.Add("Stairs to the previous floor dominate the room.  Take them if you want to go backwards (as fast as you can) rather than forwards.");
                opts.Add("These staisrs go back to the previous floor.  Use them if you missed something up there I guess.");
                break;
            // stairs == 1, or the zero-door case described at the switch.
            case 0:
                opts.Add("These stairs lead deeper into the dungeon.  Dare you keep going?");
                opts.Add("You've found the stairs to the next floor.  Use them or stay on this crappy floor a while longer?");
                break;
            // Exactly one bit set means one opening: 1, 2, 4 or 8. These lines describe an empty
            // dead-end room.
            case 1:
            case 2:
            case 4:
            case 8:
                opts.Add("Just an empty room filled with monster turds that smells like your mom's basement when you lived there");
                opts.Add("This room no longer holds anything of interest to anyone until the end of time... except maybe dung beetles");
                opts.Add("This room smells worse than your armpits... barely");
                opts.Add("Is that your special sock?  Wait, no, can't be.  This isn't your mom's basement.");
                break;
            // Two bits that are neighbours in the cycle 1, 2, 4, 8 and back to 1: 3 is 1+2, 6 is
            // 2+4, 12 is 4+8 and 9 is 8+1. These codes get corner text.
            case 3:
            case 6:
            case 9:
            case 12:
                opts.Add("Oh look, I'm sure around the next bend is that treasure at the end of the rainbow you've been hoping for");
                opts.Add("This corner looks and smells like the unwashed armpit of this here dungeon");
                opts.Add("Maybe try running and drifting around the corner - the floor being slick with urine should help that endeavor");
                opts.Add("Oh boy, another corner, exciting!");
                opts.Add("You can't wait to see what is around the next bend... oh wait, yes you can.");
                opts.Add("Just around this corner could be riches, horrors, or just more smelly tunnels");
                opts.Add("Be careful not to get cornered in this corner, you hear?");
                break;
            // The two remaining two-bit values pair opposite bits, 5 (1+4) and 10 (2+8), and get
            // straight-hallway text.
            case 5:
            case 10:
                opts.Add("The hallway is long, dark, and hiding lots of scary things... like syphillis");
                opts.Add("This tunnel is dank and moldy... like your underwear.");
                opts.Add("This corridor seems to stretch forever into the gloom.  At least there is nowhere for anything to hide nearby... except under or inside that corpse over there.");
                opts.Add("A tiny river of brackish water flows through here... and look, a rat riding a piece of poop!");
                opts.Add("The hallway continues into the murky gloom.  This place sure could use a nightlight.");
                opts.Add("Another dumb long hallway, sigh");
                opts.Add("The hallway, like your party's farts, seems endless.");
                break;
            // Three bits set, so one opening is absent: 7, 11, 13 or 14. These codes get
            // T-junction or fork text.
            case 7:
            case 11:
            case 13:
            case 14:
                opts.Add("You have a choice, head towards the smell of poop, head towards the smell of barf, or go back the way you came which smells like poop and barf");
                opts.Add("Monster guts are splattered all over, but aside from that, this looks like a pretty normal T junction");
                opts.Add("You see footprints going one way... but maybe those are yours from previously?");
                opts.Add("Various bugs and creepy crawlies are all over the floor here - hurry up and keep moving, gross");
                opts.Add("The proverbial fork in the road beckons... but in this case, both choices are equally bad and smelly");
                // The escaped quotes put literal double quotes around road. in the shown text.
                opts.Add("Hey look a fork in the \"road.\"  No matter which one you take, it'll probably end badly.");
                break;
            // Catches 15, which has all four bits set, and also any other code not listed, such as
            // values above 15 or negative door values. All of these get four-way crossroads text.
            default:
                opts.Add("You stand at a dank, smelly crossroads, just like with your life.  Which way?");
                opts.Add("So many choices on where to go.  Which one will it be?");
                opts.Add("A 4-way junction.  Maybe spin in circles and choose randomly?");
                opts.Add("This dark and smelly 4-way stop is deserted, just like your brain.  Time to move along.");
                opts.Add("You hear the sound of water dropping and the smell of... things that should not be described");
                opts.Add("One way, or another, they're going to getcha getcha getcha... just choose a direction already");
                opts.Add("If 4 groups of heroes all came to this 4-way at the same time, how would you know which group would go first?");
                break;
        }
        // opts holds between two and seven lines here, depending on the branch taken.
        return CustomFunx.GetRandomItemInList(opts);
    }

    /// <summary>
    /// Returns one of ten fixed victory lines for a cleared room; it takes no arguments.
    /// </summary>
    public static string GetRandomDungeonEnemyKilledText()
    {
        // Sentences inside an entry are separated by two spaces, the convention used throughout
        // these strings.
        List<string> degaks = new List<string> { "The enemies are all dead.  Their corpses might actually improve the smell in here.", "The enemies have been wiped out.  Too bad all these corpses won't stop more from attacking.", "The enemies have been defeated.  A few of them have been defeeted also.  Gross.", "The enemies have been crushed.  That wasn't very nice.",
            "The enemies have been overcome.  Better lucky than good, I guess.", "You whooped those tools.  Nice job, I guess.", "Another fight, another victory.  Yawn.", "Impressive that you were able to win while sucking that bad.  Way to go.", "The enemies are toast.  Took you long enough, sheesh.", "Great job killing all those fools.  Everyone should pat themselves on the back." };
        return CustomFunx.GetRandomItemInList(degaks);
    }

    /// <summary>
    /// dungeonName is spliced into every entry, sometimes at the start of a sentence. C# string
    /// concatenation treats null as empty, so a null name gives text with a gap rather than an
    /// exception.
    /// </summary>
    public static string GetRandomDungeonEntranceDesc(string dungeonName)
    {
        // All seven entries are concatenated with the name before the pick, so every concatenation
        // runs on each call.
        List<string> opts = new List<string> { "Your heroes have entered " + dungeonName + ".  It's not that bad.  You're not saying you like to build a summer home here but the slimy walls are actually quite lovely.",
            "As your heroes enter " + dungeonName + ", they can't help but wonder about all the life choices that brought them here.  What were they thinking?", dungeonName + " stretches out in front of your heroes like a giant zit ready to be popped, straining and oozing.",
            "Your heroes have taken a single step into " + dungeonName + " and they're already second guessing the decision to enter here.", "Your heroes have entered the tragic dump know as " + dungeonName + ".  At least the smell is an improvement over the Fortress.",
            "Yikes.  Just yikes.  " + dungeonName + " is not a very nice place at all.  It could use a plant to liven up the place a bit.", "Your heroes strenuously object to entering " + dungeonName + ", but being the jerk that you are, you're making them go in there anyway."};
        // Nothing after the pick depends on which entry came back.
        return CustomFunx.GetRandomItemInList(opts);
    }

    /// <summary>
    /// Always begins with one of five fixed victory lines. When tickets is above zero, a second
    /// sentence reporting the count is appended after two spaces.
    /// </summary>
    public static string GetRandomDungeonMinobossKilledText(int tickets)
    {
        // This pick happens before the tickets test, so it is made whatever the count is.
        string s = CustomFunx.GetRandomItemInList(new List<string> { "After a tough battle, that enemy is toast.", "It took a while to wear that thing down, but you finally won, surprisingly.", "Nice job taking down that monstrous thing.  That's just the tip of the iceberg in this dungeon, though.",
            "The giant monster falls dead at your feet.  You might celebrate if you weren't so winded.", "As the monster falls dead, one of your heroes throws up.  Not sure if it is due to the gore, the smell, or the hangover..." } );
        // Zero or negative tickets skip the second sentence, and the result is just the victory
        // line.
        if(tickets > 0)
        {
            // The count is written with int.ToString into all four entries. For example, tickets =
            // 3 yields entries such as "Oh look, 3 tickets.  Don't mind if you do.".
            List<string> lefton = new List<string> { "You better hope there are not many more like that, but you found " + tickets.ToString() + " tickets for your trouble!", "Oh look, " + tickets.ToString() + " tickets.  Don't mind if you do.",
            "At least you also got " + tickets.ToString() + " tickets out of it.", "The " + tickets.ToString() + " tickets you found help you feel better."};
            // Two spaces join the sentences, matching the double spacing inside the entries
            // themselves.
            s = s + "  " + CustomFunx.GetRandomItemInList(lefton);
        }
        return s;
    }

    /// <summary>
    /// Returns one of twelve fixed refusal lines; it takes no arguments and has no side effects.
    /// </summary>
    public static string GetRejection()
    {
        // Each entry is a complete reply, so a caller can show it as is without adding any
        // context.
        List<string> nopes = new List<string> { "Yo, turd, you can't do that right now.", "You got turds in your ears?  I said you can't do that.", "Hey turd for brains, no means no.", "Look, you can keep pushing, but that turd has sailed.", "A turd walks into a bar, now it's a popsicle.  Also, no.", "No can do, so beat it, nerd.", "Stop being so dumb, that's a big no.",
            "Nice try, Fartimus Maximus, but no.", "Negative, ya dingus. Now go away before I taunt you for a second time.", "Nope!  Go chow on some farts.", "Get lost and go dutch oven yourself.", "How about no?"};
        return CustomFunx.GetRandomItemInList(nopes);
    }

    /// <summary>
    /// Returns one of seventeen fixed insults, rebuilt and handed to CustomFunx.GetRandomItemInList
    /// on each call.
    /// </summary>
    public static string GetInsult()
    {
        // Some entries contain inner single quotes, such as 'turd for brains'; they need no
        // escaping inside a C# double-quoted string.
        List<string> rudeties = new List<string> { "You look like the wet side of a fart.", "You make turbo dorks seem cool.", "You smell like a sack of unwiped buttholes.", "Did you find your brain in a bowling alley lost and found?", "I've heard farts that sound smarter than you.",
            "Calling you 'turd for brains' is insulting to turds.", "Your mother was a hamster and your father smelt of elderberries.", "You miserable, vomitous mass.", "Beat it, nerd!", "Man... you are one pathetic loser.", "You're what the French call 'Les Incompetents'.",
            "Where'd you get those clothes, the toilet store?", "Your breath is so stinky, people look forward to your farts.", "You... juggler!  You... canker blossom!  You... thief of love!", "Hey laser lips!  Your mama was a snowblower!",
            "You lewd crude bag of pre-chewed food dude!", "Moron!  Your bus is leaving!"};
        return CustomFunx.GetRandomItemInList(rudeties);
    }

    /// <summary>
    /// Returns one of the fixed battle-won lines. Nothing about the battle is passed in, so the
    /// text cannot reflect it.
    /// </summary>
    public static string GetWinBattle()
    {
        // Entries mix short titles and full sentences; some end without punctuation, so callers
        // get the text exactly as written.
        List<string> won = new List<string> { "Surprisingly, you won that battle!", "You won?  How lucky!", "You won... for now", "You won... this time", "Amazingly, you won!", "Victory!", "Victurdry!", "Winner winner chicken turd!",
            "Looks like losers win sometimes", "Win now, loser forever", "Win now, loser always", "You won?  How?", "You won?  Is this a dream?", "You won, but they weren't trying", "They'll win next time for sure", "You won, but they were really unlucky", "Blah, blah, blah, winning, whatever", "You remain unflushed!",
            "You won, but only because you cheated", "You won, but only because you bribed the refs", "The winner is... this gaggle of dorks", "Feels like we all lost, honestly", "Remember kids, losers never win" };
        return CustomFunx.GetRandomItemInList(won);
    }

    /// <summary>
    /// Returns one of seven fixed lines for running from a fight.
    /// </summary>
    public static string GetRunAwayPhrase()
    {
        List<string> Run = new List<string> { "You bravely ran away!", "Better to run than be pantsed", "Yeah, that's right, keep running", "OK, but you can't run from what you are!", "Run, Forrest, run!", "Coward, thy name is you", "Have somewhere better to be?" };
        return CustomFunx.GetRandomItemInList(Run);
    }

    /// <summary>
    /// Returns one of six fixed lines announcing that the same map is being run again.
    /// </summary>
    public static string GetRestartMap()
    {
        List<string> requeue = new List<string> { "Now your heroes are heading back to do it all over again... because they're bored, or idiots.", "Time to run that map again... because your heroes have nothing better to do.", "Time to re-run that same map... wooo, fun.", "Time to grind that map again because this is an RPG and that is what you do.",
            "Didn't you just finish that map?  Time to do it again I guess.", "Time to grind that map again, this is how we know we're playing a real old school RPG." };
        return CustomFunx.GetRandomItemInList(requeue);
    }

    /// <summary>
    /// Returns one of four fixed lines for idle heroes waiting on orders.
    /// </summary>
    public static string GetChilling()
    {
        List<string> chill = new List<string> { "Your heroes are now chilling out waiting for your instructions, because they lack will and even proper brains.", "Your heroes are done doing the thing and now they're doing nothing because they're brain dead zombies.",
            "Your heroes finished that area and are now standing around picking their noses.", "Your idiots, I mean heroes, are ready for a new thing to do now."};
        return CustomFunx.GetRandomItemInList(chill);
    }

    /// <summary>
    /// Returns one of three fixed party-defeat lines.
    /// </summary>
    public static string GetWipedOut()
    {
        List<string> oopsies = new List<string> { "Your heroes have been defeated.  Ghost Ninjas have dragged them back to your fortress where they will resurrect... eventually.",
            "Your super lame hero party got annihilated.  Great job, stooge.  Now you have to wait for them to resurrect.", "Pathetically, your team got dumptrucked just now.  Better luck next time." };
        return CustomFunx.GetRandomItemInList(oopsies);
    }

    /// <summary>
    /// Returns only the opening of a sentence. Each entry ends with a word such as "fled" or "from"
    /// followed by a space, with nothing after it, so the result reads as a full sentence only once
    /// more text is appended.
    /// </summary>
    public static string GetFleePhrase()
    {
        // Keep the trailing space on any added entry, because whatever is appended comes directly
        // after it.
        List<string> namsub = new List<string> { "Like a bunch of wussies, your heroes fled ", "Like stereotypical Frenchmen, your heroes ran away from ", "Like a gaggle of weiners, your heroes fled ", "Like a husband when it is time to do chores, your heroes vanished from ", 
            "Like a turd getting flushed, your heroes disappeared from ", "Like beer at a frat party, your heroes disappeared from "};
        return CustomFunx.GetRandomItemInList(namsub);
    }

    /// <summary>
    /// Returns one of the fixed exclamations; the list is named domesday but holds short
    /// interjections.
    /// </summary>
    public static string GetExclamation()
    {
        // Entries carry their own end punctuation, mostly "!", so no punctuation needs to be added
        // after them.
        List<string> domesday = new List<string> { "Holy farts!", "By the OMEGA MULLET's holy locks!", "What the freak just happened?!", "Wowzers!", "Holy boogers!", "Cheese and crackers!", "Mega turds!", "Double turds!", "Triple turds!", "Quadruple turds!", "Hoo boy!", "Great Scott!", "By the power of Numbskull!",
            "Mother of all turds!", "Uncle of all turds!", "Double farts!", "Triple farts!", "Balls!", "Baller!", "Redonkulous!", "Slap the fat douche!", "Totally bonkers!", "That was bananas!", "Rad!", "Gnarly!", "Whoop!", "Sick!", "Hooray!", "Stronk!", "Stonks!", "Dude!", "Far out!", "Holy mullets!", "Whoa!", "Righteous!",
            "Bodacious!", "What?  What!", "That was like one in a dozen!", "Door the shut front!", "Totes Magoats!", "Hutts' Butts!", "Golly gosh darn!", "That slaps!" };
        return CustomFunx.GetRandomItemInList(domesday);
    }

    /// <summary>
    /// Returns a failure message for an expedition. Every type draws from eight generic failures;
    /// the switch then adds lines for specific ExpedType values before the whole list goes to
    /// CustomFunx.GetRandomItemInList.
    /// </summary>
    public static string GetExpeditionFailMessage(ExpedType type)
    {
        // The switch below only adds to this list and never removes from it, so the generic lines
        // stay possible for every type.
        List<string> opts = new List<string> { "Your expedition team fell asleep on the side of the road and got robbed.  They were unable to finish the expedition and returned to the fortress with nothing except shame.",
            "Your expedition team putzed around too much and ran out of food, so they had to come back with nothing to show for it.  You really should fire these nerds.",
            "Stupidologists ambushed your expedition team and they were lucky to escape with their lives.  The loot they had acquired was all stolen.  Curses!", 
            "Turns out that expedition was a scam.  When the team arrived at the destiniation all that was there was a note about wanting to contact us about our car's extended warranty and a phone number.",
            "Your expedition team managed to get its cart stuck in mud when crossing a puddle they thought wasn't too deep.  The cart lost its wheels and they had to carry the big dumb thing back to the fortress for repairs.",
            "It turned out that the map your expedition team used to navigate wasn't a map of the place where they were supposed to be going, but rather a map to your father's brother's nephew's cousin's former roommate's hooch stash... and they couldn't even find that, so they returned empty handed.",
            "The team reached 2 turns past what they thought was Turdnia, but unfortunately, the previous 27 turns included alcohol.  Some jerk said he knew which way was West but it was always to their left.  The whole trip is ruined and the team returned only slightly sober.",
            "Out of the corners of their eyes, the team kept seeing strange stuff.  Like the hills have eyes... and ears, and something that wiggles when it shouldn't.  Your team decided that keeping everything they have connected to whatever it currently is should remain that way and turned around."};
        // Each listed ExpedType adds one line, and depot and lair add two. For example, depot
        // leaves ten candidates, the eight generic lines plus two.
        switch(type)
        {
            // default is written first, but switch labels are matched by value, not position. Any
            // type without its own case simply keeps the eight generic lines.
            default:break;
            case ExpedType.airshipParts:
                opts.Add("That truck was empty - no sprockets or sproings, not even a Twinkie was to had.  What a waste.");
                break;
            case ExpedType.artifact:
                opts.Add("The team found the spot where this so called artifact was and... it is just a giant fossilized turd sculture of your mom.  The likeness is pretty good, solid artistry for sure, but it is no artifact and is too heavy to bring back to the fortress.  What a waste of time!");
                break;
            case ExpedType.barn:
                opts.Add("The team arrived at the barn and peeked into the windows and saw some things they'll never speak of so long as they live.  They assure you no plants were in teh vicinity, only nightmares.");
                break;
            case ExpedType.computing:
                opts.Add("Alas, you were too late.  The Stupidologists must have found them before you arrived and looted and bruned this computing center.  Better ditch those supplies and get out of here fast in case they're still around.");
                break;
            case ExpedType.craftRecipe:
                opts.Add("The team arrived and rooted through all the papers in that building but all they found was a lot of drawings of dongs signed by Private Richard Wang Johnson.  Good for a laugh, but not much else.");
                break;
            case ExpedType.crestQuest:
                opts.Add("All that ghost did was lead to its ex and tell you to beat them up for getting with best friend after they died.  This is drama you don't need so the team got out of there before a ghostly slapping fight commenced.");
                break;
            // One of the two cases that add two lines, which raises the share of depot-specific
            // text among its ten candidates.
            case ExpedType.depot:
                opts.Add("That depot was as empty as the head of whomever told you about it.  It looks like it hasn't been used in years... just like your nether regions.");
                opts.Add("The depot was clearly a trap.  Poorly disguised Stupidologist troops were clearly keeping an eye on it.  Too bad, but the team had to leave with nothing to show for it.");
                break;
            case ExpedType.joyride:
                opts.Add("The job was to just go out and traipse around the countryside on a joyride and instead the team went around the corner and took a nap, earning no experience like a bunch of jerks.");
                break;
            // The other two-line case, giving lair ten candidates as well.
            case ExpedType.lair:
                opts.Add("Just as the team arrived at the monster's lair so did the monster.  And it was a big ugly one with like 40 eyes.  No way to sneak in there, better just get out of there.");
                opts.Add("The team search the whole lair thoroughly, even all the capious amount of poo piles, and found a bunch of nothing.  Anyone have a wet wipe?");
                break;
            case ExpedType.portalKnowledge:
                opts.Add("Turns out that school was a school for mimes and the only thing there was a pile of white gloves and an aura of dispair");
                break;
            case ExpedType.platMullets:
                opts.Add("Apparently a different santuary just raided this sanctuary's platinum mullet stash... some priest with a mushroom hat told the team that their platinum mullets were in another santuary.");
                break;
            case ExpedType.research:
                opts.Add("That research facility wasn't researching anything useful, unless you consider research into how to make a person so gassy that they have a built in jetpack.  That sounds awesome, but too dangerous.");
                break;
            case ExpedType.ritualSite:
                opts.Add("The ritual site had nothing but empty beverage containers and various bodily fluids strewn about.  How unfortunate for everyone.");
                break;
            case ExpedType.ruins:
                opts.Add("The team found nothing in those ruins except for empty Twinkie boxes and broken dreams... which are obviously the same thing.");
                break;
            case ExpedType.sewer:
                opts.Add("The team trudged around in filth and muck and couldn't even find any turds to show for it.  Now that is an epic failure.");
                break;
            case ExpedType.mullets:
                opts.Add("Turns out all the mullets on that farm were already bald.  You know what good a bald mullet is?  No good whatsoever.  Now a skullet, on the other hand, is pretty metal.");
                break;
            case ExpedType.tomb:
                opts.Add("That tomb had been used as a toilet for the last hundred years... and not by anything that could be called regular.  If there was anything of value in there, there isn't anymore.");
                break;
            case ExpedType.treasure:
                opts.Add("The team found the location of the treasure, but it appears someone, or something, beat them to it.  The whole area is tore up and covered in gore and bile.  Gross.");
                break;
            case ExpedType.trollTower:
                opts.Add("Upon arriving at that tower, the first thing the team noticed was the very tall wall around it... made from corpses of all kinds.  They kindly declined to investigate further and have returned empty handed.");
                break;
            case ExpedType.well:
                opts.Add("The only thing the team discovered at the bottom of that well was a hefty moldy pile of barf... that the team then added to because it was so gross.");
                break;
        }
        // The list here holds eight, nine or ten entries depending on type.
        return CustomFunx.GetRandomItemInList(opts);
    }

    /// <summary>
    /// Picks a rumor tier with Random.Range(1, level + 1), then hands that tier's list to
    /// CustomFunx.GetRandomItemInList. Tier 1 can be reached at any level of 1 or more, tier 2 from
    /// level 2, and the last list takes every draw of 3 or more.
    /// </summary>
    public static string GetRumor(int level)
    {
        // Example: level 1 gives Range(1, 2), so iter is 1 every time. Level 2 splits evenly
        // between 1 and 2. Level 5 gives 1 through 5, so the first two lists get one draw in five
        // each and the last list gets three in five.
        int iter = Random.Range(1, level+1);
        // First tier: gameplay rules, such as status-effect percentages and the base cancel
        // chance, mixed with jokes. The list is built only when this branch is taken.
        if(iter == 1)
            return CustomFunx.GetRandomItemInList(new List<string> { "Upgrading some buildings could unlock other buildings, so maybe you should do it even if doesn't seem super useful?", "Word on the street is... you're ugly",
                "Regular attacks have a 10% base chance to cancel a pending action - the target's intelligence helps prevent it and the attacker's perception helps make it happen", "You can make most pop up boxes go away by clicking them",
                "You should make manual backup saves once in a while in case your auto-save gets borked somehow - that might save your bacon", "More heroes and higher stats will help you explore maps faster - as in your little dude will move faster on the map",
                "You don't pay me so these tips are my only income.  Please continue, I HAVE 5 KIDS TO FEED!", "Skills are either magic-based or physical-based.  Magic skills work better with more intelligence and physical skills work better with more aptitude.",
                "The standard measure of distance here is the kilomullet (km).  That is the length of 1,000 average sized mullets", "Stance change bonuses increase the longer a hero has held their current stance",
                "Foremen are always training, but they'll train faster while recovering and even faster after they're done recovering if you don't put htem back to work on a building", "Higher activity levels will increase the bonus the hero provides to that feature and will garner some talent points",
                "The first secret area will unlock a new building that will help you store more stuff.  It's ok, I guess.", "If you're sick of only having those douchy foremen, The Propturdy Brothers, consider exploring the second secret area...",
                "I heard that another construction foreman is lost out there in a hidden area.  Having another of those could be useful.", "The third secret area will unlock a new building that will help out a whole bunch.  I recommend getting that thing ASAP.",
                "Awesome is measured in Awesome Units (AU).  One AU is 42.7 ampere watt epochs per siemen ohm meter electron.", "If you're having trouble with a boss, just re-run a map for a while.  A couple levels and little bit of equipment should do the trick.",
                "The 'burn' effect reduces HP by 1%/sec (partially nullified by regeneration) and causes you to take 10% more damage from skills", "The 'frozen' effect makes the action guage fill 33% slower and causes you to do 25% less attack damage",
                "The 'stoned' effect makes the action guage fill 4x slower, but you take half damage from attacks and your attacks deal 2x damage", "The 'inspired' effect makes your skills execute 25% faster and reduces the delay for your next action after a skill by 25%",
                "The 'bleed' effect reduces HP by 1%/sec (partially nullified by regeneration), causes a character to take 10% more damage and deal 20% less damage", "The 'awesomified' effect increases all stats by 20%", "The 'stupidified' effect decreases all stats by 20%",
                "The 'barrier' effect decreases all incoming damage by 50% or more depending on the number of stacks, but each strike received reduces the stack count by 1", "The 'sleep' effect stops the battle guage completely and greatly increases crits received and greatly reduces dodge.  Taking a hit reduces the duration of sleep.",
                "The 'fear' effect makes the character have a chance to quake with fear and do nothing on a combat turn", "The 'berzerk' effect increases damage dealt by 25%, but the character will only attack - no skills or items will be used",
                "The 'dazed' effect makes the character have a chance to do nothing on a combat turn, decreases damage dealt by 10%, and decreases crit, dodge, splash, and canx chance by 25%", "The 'seal' effect prevents a character from using skills",
                "The 'inept' effect prevents a character from using items and reduces crit, dodge, deflect, and canx chance", "The 'sharp sight' effect doubles the chance of landing a critical hit", "The 'lure' effect causes adversaries to target the lured character with attacks almost all the time",
                "The 'poison' effect causes characters to lose HP instead of gain HP at the regeneration rate", "The 'regen' effect causes characters to regenerate HP at triple their usual rate",
                "The 'jinxed' effect causes characters to roll the lowest possible damage and block rolls", "The 'blessed' effect causes characters to roll the highest possible damage and block rolls", "Enemies regenerate health just like you do, though a bit more slowly.  That means you might not be able to kill some enemies even if they can't kill you either!"});
        else if(iter == 2)
            return CustomFunx.GetRandomItemInList(new List<string> { "More combat helpers can be utilized at one time via an upgrade of the activity center", "Earning expedition and research feature levels will give all the associated teams more upgrade points to use",
                "Many items have weaker effects on minibosses and minions and even weaker effects on bosses", "Deep penetration into infinity portals can be very rewarding", "Higher rarity heroes have better stats and access to different passives, but also need more XP to level",
                "Research efficiency is one of the better long term investments", "Rumor has it that the guy you're talking to right now thinks you're an idiot and should leave", "There is a 'mysterious' way to unlock the ability the auto-renew blessings... but that is all I know",
                "The 2nd Noob skill, Decent Belch, is underrated.  You should level most heroes to Noob level 4 to acquire it for use.", "I hear tell that talent points are gained from levels, class levels, and skill levels, among other things",
                "Some douche told me that when you unlock a new feature, you often unlock new research projects, expedition types, books, or other stuff", "Increasing research speed by 10% will decrease research efficiency by 1% and vice versa.  It is hard to go fast and go smart, after all.",
                "Your heroes regenerate health and their skills cooldown during the combat rewards screen, so sometimes you might not want to click to skip it"});
        // Reached when iter is 3 or more, so its share grows with level. At level 10 it gets eight
        // draws in ten.
        return CustomFunx.GetRandomItemInList(new List<string> { "I heard you can discover a new class by going on higher level mystery expeditions", "When the Blacksmith levels up equipment it gets better, but it won't be quite as good as equipment that dropped natively at that level", 
            "Powerful artifacts or new books can be found in deeper tunnels and some secret areas", "Super secret stuff coming soon!", "I am one step closer to retiring from my life of crime thanks to your dumb donations", "When adding properties to equipment at the blacksmith, it will usually be a specific one that is native to that item, but there is a small chance it will be some other random one"});
    }

    /// <summary>
    /// Returns one of the fixed remarks shown when a hero is chosen. It takes no hero, so the
    /// remark cannot mention the one selected.
    /// </summary>
    public static string GetSelectedHeroQuip()
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "No, not that one!  I think something is wrong with their brain... if they even have one.", "Yeah, that's a good choice.  Strong back... even if it is more crooked than a Stupidologist's brain stem.",
            "That there is the oldest hero I've ever seen in my entire life.  How is it still alive?", "Yes, take that one!  The stench of that one has been killing me for hours!", "That is definitely the shiniest rock in the box... and probably the dumbest",
            "Are you sure?  Seems like a giant tool to me.", "That one tried to pay for ale with pocket lint.  That should tell you all you need to know.", "I've met dumber people... barely",
            "Never before have I seen an actual turd look and act so much like a person", "They're all risky, but that one might be the biggest risk of all", "That one has potential... potential to be a pain in your butt", "You know what they say, the turd never falls far from the butt... or something like that",
            "That one could be cannon fodder, at least.  And by that I mean you should stuff them into a cannon and launch them out of here.", "That douche makes crappy heroes look awesome", "Idiot, thy name is that hero",
            "That one seems surprisingly decentish... at least compared to the usual refuse that lands in here", "Uh, yikes.  I mean, super yikes." });
    }

    /// <summary>
    /// Returns one of eight fixed lines for the cartographer; nothing is spliced in.
    /// </summary>
    public static string GetCartographerTalk()
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "I love math... math is great... especially quantum divergent infinitely recursive non-Euclidian geometry... that is how I open these portals, after all", "Upgrade this building to help me open better portals for you, duh!",
            "There are some weird forces at work in the world and portals can lead to impossible places", "I'm busy, what do you need?", "Secret areas will have extra challenges, but reap better rewards", "Secret areas get harder each time you complete them, but they'll keep giving you better rewards for each completion as well",
            "The further along we go, the harder the portals are to open and the more portal knowledge I need to do the required calculations", "Infinity portals are weird.  I don't even understand them.  Unlike the other portals, you can only enter them every so often.  Probably due to the flux in the space-time continuum."});
    }

    /// <summary>
    /// Returns a camp-activity line with name spliced in at the start of each entry.
    /// </summary>
    public static string GetResupply(string name)
    {
        // Every entry is concatenated with name before the pick, so each call does all of them; a
        // null name becomes empty through string concatenation.
        return CustomFunx.GetRandomItemInList(new List<string> { name + " is packing the, uh, packs", name + " is getting their head stuck in a sack", name + " is wistfully gazing at the horizon", name + " is looking for snacks", name + " is filling the booze, er, waterskins",
            name + " is tying their shoes", name + " is finding their lucky stick", name + " is procrastinating", name + " is crop dusting those actually doing something", name + " is peeing on the fire", name + " is burying the privvy", name + " is stuffing food into their pockets", name + " is taking a pre-adventure dump",
            name + " is making their pants not be on backwards anymore", name + " is kicking rocks", name + " is making a sandwich", name + " is taking a break", name + " is contemplating existentialism", name + " is laughing at their own joke", name + " is getting tangled up in a rope", name + " is being productively productive",
            name + " is complaining", name + " is scraping poop off their boots", name + " is staring off into space", name + " is sneaking away for a nap", name + " is making armpit fart noises", name + " is actually helping", name + " is wandering aimlessly", name + " is climbing a tree", name + " is putting out the fire", name + " is breaking down the tent",
            name + " is rolling up the bedrolls", name + " is battling existential dread", name + " is pondering Schrodinger's cat", name + " is eating questionable rations", name + " is sneaking away to avoid work", name + " is singing in the rain", name + " is dancing to the sound of farts", name + " is walking on broken glass",
            name + " is having sweet dream made of this", name + " is dancing like they just don't care"});
    }

    /// <summary>
    /// hero.name is read while the list is built, before any pick. hero must therefore be non-null
    /// even when the chosen line does not mention a name. Three of the eight entries use it.
    /// </summary>
    public static string GetSurprisePhrase(Hero hero)
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "Preemptive strike!  The enemies were so startled they pooped their pants a little!", "Preemptive strike!  The party surprised the enemies so much they nearly had a seizure!",
            "Preemptive strike!  The enemies were so stunned that one dropped a liver it was snacking on!", "Preemptive strike!  You scared the farts right out of these enemies... phew, stench!",
            "Preemptive strike!  " + hero.name + "'s horrid, but well-timed belch startled the enemies!", "Preemptive strike!  These dumb enemies weren't even paying attention!",
            "Preemptive strike!  " + hero.name + " threw a rock to distract the enemies!", "Preemptive strike!  " + hero.name + "'s BO is so bad that the enemies were stunned a bit!"});
    }

    /// <summary>
    /// Same eager build as GetSurprisePhrase: hero must be non-null, and four of the five entries
    /// use hero.name.
    /// </summary>
    public static string GetAmbushPhrase(Hero hero)
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "Enemies interrupted the party's fart contest and ambushed them!", hero.name + " was busy taking a dump and the enemies ambushed the party!", "The enemies snuck up on the party while " + hero.name + " was daydreaming... it is an ambush!",
            hero.name + " was too occupied with their wedgie and didn't notice these enemies!  Ambush!", hero.name + " was scratching their butt instead of watching out for enemies!  Ambush!"});
    }

    /// <summary>
    /// Returns one of fifteen fixed battle titles; they are written in title case, unlike the
    /// sentence-style lines elsewhere.
    /// </summary>
    public static string GetBattlePhrase()
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "Monster Attack!!!!111oneonesix", "Mash Some Monsters!", "Fight!  Fight!  Fight!", "Do You Ever Even Read This?", "Generic Fight Title",
            "Fart, I Mean Fight, Time", "Pssst... You're Ugly", "Click That Guy - No, the Other Guy!", "Over There, a Squirrel!", "Fighty Fight Time", "Enter Egregious Enemies", "Monsters or Whatever I Guess", "Fighting and Stuff", "More Grinding, Yay", "Fighting or Whatever"});
    }

    /// <summary>
    /// Returns one of the fixed exchange-screen remarks; nothing about the actual trade is passed
    /// in.
    /// </summary>
    public static string GetBankerQuip()
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "Yeah, get rid of those stinky mullets, they are worthless", "Yeah, those aren't worth so much right now, but I'll do my best for you", "Sorry for the poor rate, but those mullets just are not in demand right now",
            "I'll take those off your hands, but I'll be losing mullets on this deal", "This is a great deal, you should take it before I change my mind", "If you don't like the mullets you get, you could always change them back", "No refunds, but I'll do exchanges, of course",
            "This is fun, how about exchanging more mullets?", "Remember, it is not stealing when it is a mutually agreed upon exchange", "You give me mullets, I give you mullets, win win!", "Hurry up before my rates get worse", "I operate on supply and demand.  I have a supply of mullets that I demand you make an enchange for.",
            "Your fart stench tactics won't work here.  My sulfur-rich world outstenches anything found here."});
    }

    /// <summary>
    /// Returns one of eight fixed titles for the pot-breaking event.
    /// </summary>
    public static string GetBreakPotsPhrase()
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "Public Vandalism!", "Breaking Stuff for no Reason", "Smash Things Belonging to Others!", "They Were Ugly Pots Anyway", "RPGs Sure Hate Pots!", "All Pots Must Die!", "Smoking Some Pots!", "Die Pots!  Die!  Die!  Die!" });
    }

    /// <summary>
    /// Returns a short bio line with name spliced in. Some entries use the name more than once,
    /// such as the "yells at birds" line and the "best offense" line, which each insert it twice.
    /// </summary>
    public static string GetHeroFlavorText(string name)
    {
        // A null name becomes empty in each concatenation, so those entries would start with a
        // space.
        return CustomFunx.GetRandomItemInList(new List<string> { name + "'s hobbies include taking long walks on the beach and taking huge dumps on the beach",
            name + " grew up wanting to be a fashion model or join the circus.  This opportunity seems like kinda both, to be honest.", name + " thinks that the best things in life are free... because you don't have to pay for stuff when you steal it",
            name + " is just happy to be considered for this prestigeous position", name + " thinks 'hero' is pushing it a bit... ok, pushing it a lot.  The most heroic thing they've done is bathe in a strange river.",
            name + " likes the smell of their own farts.  Like, REALLY likes the smell.", name + " doesn't think much about anything.  At all.  Ever.",
            name + " thinks this whole undertaking is kinda sus, but they don't have anything better to do at the moment, so whatever", name + " wants you to know that they will do their best.  " + name + " also wants you to know that their best is probably pretty terrible.",
            name + " knows that knowing is half the battle... and that they've made zero progress towards any battles", name + " just wants a good long nap in the sun.  They might be part cat.",
            name + " tried going into politics, but the only election they ever won was 'most likely to fail' in high school", name + " doesn't belong here.  What the heck are they doing here?",
            name + " generally has no idea what is going on, ever.  But point them at monsters and they'll do a decent job of putting up a fight.",
            name + " is a really good juggler... as long as they don't have to juggle more than one thing at a time", name + " once held the world record for longest belch while doing a handstand underwater",
            name + " just wants to break pots and chew bubblegum... and they're all out of bubblegum", name + " just wants these monsters to get off their lawn... of course, they don't have a lawn... no one does anymore",
            name + " is pretty tall and smacks their head on things a lot.  Hasn't seemed to make much a difference on their cognitive functions, though.", name + " has heard nothing about you, but is a big fan.  Huge fan.  They can't wait to work for you, whoever you are.",
            name + " only poops once a week, but those poops are enormous.  Gotta be efficient poopers, you know?", name + " is just chillin'.  They're really chill.  Just a top shelf chiller.",
            name + " doesn't play well with others, but since there is no playing to be done in this world, that shouldn't be a problem.", name + " is really gassy.  You'd think that would be a pure negative, but maybe you could weaponize it somehow.",
            name + " had no role models growing up.  I can't see how that would be any sort of a problem.", name + " thinks that the best offense is a really good offense.  " + name + " is not the brightest lightbulb.",
            name + " thinks the opposite of offense is onfence.  " + name + " is truly brilliant - a mind ahead of its time.", name + " yells at birds.  No one knows why, not even " + name + ".", name + " knows the name of the wind.  The wind that they break, anyway.",
            name + " has nightmares about clowns with absurbly small feet.  And hamsters with clown noses.  And disembodied noses with hamster feet.",
            name + " likes their steak well done with ketchup", name + " is good at everything that doesn't matter anymore", name + " still frets about their hair every morning", name + "'s motto is \"Live, laugh, love,? Lobotomy!\"",
            name + " once tried to eat dirt.  In their defense, they were REALLY hungry."});
    }

    /// <summary>
    /// Returns one of eight fixed title lines for the teacher event.
    /// </summary>
    public static string GetStrangeTeacherPhrase()
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "Strange Teacher!", "Insufferable Instructor!", "Peculiar Professor!", "Curious Coach!", "What's Up With This Weird Dude?", "Astonishing Advisor!", "Mystifying Mentor!", "Terrific (Terrible?) Tutor!" });
    }

    /// <summary>
    /// Returns one of seven fixed title lines for the treasure-hunt event, the last of this class's
    /// simple pickers.
    /// </summary>
    public static string GetTreasureHuntPhrase()
    {
        return CustomFunx.GetRandomItemInList(new List<string> { "Treasure Hunt!", "Quest For Booty!", "No One Knows How to Use a Paper Map Anymore!", "X Marks the, uh, Something!", "Woo, Finding Lost Stuff!", "Scavenger Hunt!", "Sidequest is the Bestquest" });
    }
}
