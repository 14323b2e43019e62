/*
 * Builds the fixed definition of a hero class from a numeric id. The constructor's switch fills in
 * names, families, stat multipliers, passives, prerequisites and skill ids through small private
 * helpers. After the switch it sets the first-level XP cost and a per-alignment skill cooldown
 * list. Callers read the public fields directly and use GetModValue, GetPassiveBonus,
 * GetPassiveChance and PassiveProc for per-level numbers; passives are addressed by the order in
 * which they were added. GetSkillAlignment compares two classes by building a ClassData for each
 * and placing their families on a four-slot wheel, and the static formatters turn cooldown values
 * into display text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ClassData
{
    /// <summary>
    /// Selects the switch case in the constructor. An id with no case gets the "Unknown" defaults
    /// and no skills.
    /// </summary>
    public int id;
    public string className;
    public string description;
    /// <summary>
    /// Display text only. The prerequisites that code can test are in requiredClassID and
    /// requiredClassLevel, and classes unlocked by other means have none there.
    /// </summary>
    public string hint;
    /// <summary>
    /// Families drive GetSkillAlignment and HasFamily. The named classes list one or two. The Dunce
    /// and unknown ids list none, so alignment against them comes out adjacent unless the ids
    /// match.
    /// </summary>
    public List<ClassFamily> family = new List<ClassFamily>();
    /// <summary>
    /// Stat used for damage. It stays strength unless a case assigns another stat.
    /// </summary>
    public Stats damageStat = Stats.strength;
    /// <summary>
    /// Element bonuses added through AddElement. No case adds more than one entry.
    /// </summary>
    public List<ElementalProperty> elementMods = new List<ElementalProperty>();
    /// <summary>
    /// Starts at 10 and is raised to 15 or 20 at the end of the constructor, depending on whether
    /// the class has prerequisites and on its id.
    /// </summary>
    public double firstlevelXPneeded = 10;
    public double perLevelXPMult = 1.6;
    /// <summary>
    /// Multiplier on the item cooldown shown by FormatItemCooldownMod. A value below 1 gives fewer
    /// seconds, for example 0.8 for the Tinkerer.
    /// </summary>
    public float itemCooldownMod = 1f;
    /// <summary>
    /// Raised to 2 for the Fighter and Berzerker and to 3 for the Destructor. Every other class
    /// keeps 1.
    /// </summary>
    public int perLevelDamageInc = 1;
    /// <summary>
    /// Raised to 2 for the Guardian and 3 for the Protector. Every other class keeps 1.
    /// </summary>
    public int perLevelBlockInc = 1;
    /// <summary>
    /// Order matters. GetPassiveBonus, GetPassiveChance and PassiveProc address passives by their
    /// index in this list, which follows the order of the Passive calls. Reordering those calls
    /// changes which passive an index means.
    /// </summary>
    public List<ClassPassive> passives = new List<ClassPassive>();
    /// <summary>
    /// Parallel to requiredClassLevel: entry i here pairs with entry i there. Require always
    /// appends to both lists together, so their counts stay equal.
    /// </summary>
    public List<int> requiredClassID = new List<int>();
    /// <summary>
    /// Level needed in the class at the same index of requiredClassID.
    /// </summary>
    public List<int> requiredClassLevel = new List<int>();
    /// <summary>
    /// One multiplier per SkillAlignment value, filled at the end of the constructor in the order
    /// Enum.GetValues returns. FormatSkillCooldownMod walks the enum in the same order to label
    /// them.
    /// </summary>
    public List<float> skillCooldownMod = new List<float>();
    /// <summary>
    /// Skill ids. The constructor first sets id*10+1 through id*10+4 (51 to 54 for id 5), and some
    /// cases replace the list.
    /// </summary>
    public List<int> skills = new List<int>();

    // base multiplier and per class level growth of each stat
    private Dictionary<Stats, double> statMods = new Dictionary<Stats, double>();
    /// <summary>
    /// statGrowth is written only alongside statMods in Stat3, so both dictionaries hold the same
    /// keys. GetModValue relies on this when it reads statGrowth after checking only statMods.
    /// </summary>
    private Dictionary<Stats, double> statGrowth = new Dictionary<Stats, double>();

    /// <summary>
    /// The steps after the switch read requiredClassID, which the switch fills, so they must stay
    /// after it.
    /// </summary>
    public ClassData(int id)
    {
        this.id = id;
        // Default skill ids, computed before the switch so that cases without their own list keep
        // them. For id 3 this gives 31, 32, 33 and 34.
        skills = new List<int>() { id * 10 + 1, id * 10 + 2, id * 10 + 3, id * 10 + 4 };
        // Each numbered case sets texts, families, Stat3 roles and four passives, unlocked at
        // class levels 1, 3, 5 and 8. damageStat, elements, itemCooldownMod and the per-level
        // increments change only where a case assigns them.
        switch (id)
        {
            case 0:
                className = "Dunce";
                description = "Every hero starts out as a dunce.  Not great at anything, but not terrible at everything either.";
                hint = "Everyone starts here";
                // Same values the id*10 pattern already gives for id 0, written out explicitly.
                skills = new List<int>() { 1, 2, 3, 4 };
                // Each case calls Stat3 once. Stats it does not name fall back to the generic
                // multiplier in GetModValue.
                Stat3(Stats.luck, Stats.mulletude, Stats.intelligence);
                // Arguments are the name, the class level required, the base value, the growth per
                // level, the description and the display type. The [*] and [#] markers in the text
                // are kept as written here.
                Passive("Dumb Luck", 1, 1.08, 0.01, "[*] chance on attack to make the enemy stupidified", UpgradeDisplayType.percent);
                Passive("Thick Skull", 3, 1.05, 0.01, "[*] max HP", UpgradeDisplayType.xMultiplier);
                Passive("Blissful Ignorance", 5, 1.05, 0.01, "[*] resistance to afflictions", UpgradeDisplayType.xMultiplier);
                Passive("Class Clown", 8, 1.05, 0.01, "[*] class XP", UpgradeDisplayType.xMultiplier);
                break;
            case 1:
                className = "Warrior";
                description = "A sturdy brawler who hits things until they stop moving, and builds things when they don't.";
                hint = "Reach level 3 as a Dunce";
                Family(ClassFamily.Brawler);
                skills = new List<int>() { 11, 12, 13, 18 };
                Stat3(Stats.strength, Stats.toughness, Stats.intelligence);
                // One prerequisite: class 0 at level 3.
                Require(0, 3);
                Passive("Double Swing", 1, 1.1, 0.015, "[*] chance to make an extra attack", UpgradeDisplayType.percent);
                Passive("Builder", 3, 1.1, 0.02, "[*] building speed while building", UpgradeDisplayType.xMultiplier);
                Passive("Capable", 5, 1.1, 0.01, "[*] chance to speed up when hit while waiting", UpgradeDisplayType.percent);
                Passive("Veteran", 8, 1.05, 0.01, "[*] damage", UpgradeDisplayType.xMultiplier);
                break;
            case 2:
                className = "Priest";
                description = "A holy magus whose spirit lifts everyone else's.";
                hint = "Reach level 3 as a Dunce";
                Family(ClassFamily.Magus);
                damageStat = Stats.intelligence;
                // Holy element entry with value 0.05. The Paladin, Zealot and other strongly
                // elemental classes use 0.1.
                AddElement(Element.holy, 0.05f);
                Stat3(Stats.spirit, Stats.intelligence, Stats.strength);
                Require(0, 3);
                Passive("Blessed Aura", 1, 1.02, 0.005, "[*] spirit for every other hero", UpgradeDisplayType.xMultiplier);
                Passive("Laying Hands", 3, 1.1, 0.02, "[*] healing done", UpgradeDisplayType.xMultiplier);
                Passive("Sanctuary", 5, 1.1, 0.01, "[*] chance to shrug off afflictions", UpgradeDisplayType.percent);
                Passive("Devotion", 8, 1.05, 0.01, "[*] blessing effectiveness", UpgradeDisplayType.xMultiplier);
                break;
            case 3:
                className = "Explorer";
                description = "A rogue with a map, a compass and a bad sense of direction.";
                hint = "Reach level 3 as a Dunce";
                Family(ClassFamily.Rogue);
                damageStat = Stats.agility;
                Stat3(Stats.agility, Stats.perception, Stats.toughness);
                Require(0, 3);
                Passive("Trailblazer", 1, 1.1, 0.02, "[*] expedition speed for the party", UpgradeDisplayType.xMultiplier);
                Passive("Seasoned Traveler", 3, 1.1, 0.02, "[*] expedition power", UpgradeDisplayType.xMultiplier);
                Passive("Keen Eye", 5, 1.1, 0.02, "[*] item finds for the party", UpgradeDisplayType.xMultiplier);
                Passive("Pathfinder", 8, 1.1, 0.02, "[*] exploration speed", UpgradeDisplayType.xMultiplier);
                break;
            case 4:
                className = "Tinkerer";
                description = "An engineer who can make anything out of anything, mostly gadgets that explode.";
                hint = "Reach level 3 as a Dunce";
                Family(ClassFamily.Engineer);
                damageStat = Stats.aptitude;
                // Only a few classes change itemCooldownMod: 0.8 here, 0.85 for the Alchemist and
                // 0.9 for the Storm Caller.
                itemCooldownMod = 0.8f;
                Stat3(Stats.aptitude, Stats.perception, Stats.spirit);
                Require(0, 3);
                Passive("Gadgeteer", 1, 1.1, 0.02, "[*] item effectiveness", UpgradeDisplayType.xMultiplier);
                Passive("Handyman", 3, 1.1, 0.02, "[*] building speed while building", UpgradeDisplayType.xMultiplier);
                Passive("Spare Parts", 5, 1.1, 0.01, "[*] chance to keep a used item", UpgradeDisplayType.percent);
                Passive("Overclocked", 8, 1.05, 0.01, "[*] item use speed", UpgradeDisplayType.xMultiplier);
                break;
            case 5:
                className = "Cheerleader";
                description = "A rogue with pom-poms who makes the whole party better by yelling at it.";
                hint = "Reach level 5 as an Explorer and a Warrior";
                Family(ClassFamily.Rogue, ClassFamily.Brawler);
                damageStat = Stats.mulletude;
                Stat3(Stats.mulletude, Stats.luck, Stats.intelligence);
                // Two prerequisites, class 3 at level 5 and class 1 at level 5, added as two pairs
                // by one Require call.
                Require(3, 5, 1, 5);
                Passive("Charm", 1, 1.1, 0.015, "[*] chance to delay enemies at the start of battle", UpgradeDisplayType.percent);
                Passive("Team Spirit", 3, 1.05, 0.01, "[*] adventure power, more with more adventure levels ([#])", UpgradeDisplayType.xMultiplier);
                Passive("Pep Talk", 5, 1.1, 0.02, "[*] support received", UpgradeDisplayType.xMultiplier);
                Passive("Spirit Fingers", 8, 1.05, 0.01, "[*] buff duration", UpgradeDisplayType.xMultiplier);
                break;
            case 6:
                className = "Guardian";
                description = "A stalwart warder who carves totems and forges their own gear.";
                hint = "Reach level 5 as a Warrior and a Tinkerer";
                Family(ClassFamily.Brawler, ClassFamily.Engineer);
                Stat3(Stats.toughness, Stats.strength, Stats.agility);
                // Guardian gains more block per level than the default 1.
                perLevelBlockInc = 2;
                Require(1, 5, 4, 5);
                Passive("Totem Mastery", 1, 1.1, 0.015, "[*] chance to raise a second totem, or for an expiring totem to explode", UpgradeDisplayType.percent);
                Passive("Totem Carver", 3, 1.1, 0.02, "[*] totem strength", UpgradeDisplayType.xMultiplier);
                Passive("Artificer", 5, 1.1, 0.02, "[*] crafting speed while crafting", UpgradeDisplayType.xMultiplier);
                Passive("Spirit Ward", 8, 1.05, 0.01, "[*] chance to rise again when falling, spending the totem", UpgradeDisplayType.percent);
                break;
            case 7:
                className = "Medic";
                description = "A healer who patches up the party, and sometimes the enemies by mistake.";
                hint = "Reach level 5 as a Priest and a Tinkerer";
                Family(ClassFamily.Magus, ClassFamily.Engineer);
                damageStat = Stats.intelligence;
                Stat3(Stats.intelligence, Stats.spirit, Stats.strength);
                Require(2, 5, 4, 5);
                // Cases can list skill ids outside their own id*10 range; here the second slot is
                // 160.
                skills = new List<int>() { 71, 160, 73, 74 };
                Passive("Triage", 1, 1.1, 0.015, "[*] chance to heal the most hurt hero", UpgradeDisplayType.percent);
                Passive("Bedside Manner", 3, 1.1, 0.02, "[*] healing done", UpgradeDisplayType.xMultiplier);
                Passive("Smelling Salts", 5, 1.1, 0.02, "[*] faster resurrection for the party", UpgradeDisplayType.xMultiplier);
                Passive("Malpractice", 8, 1.1, 0.02, "[*] slower resurrection for the enemies", UpgradeDisplayType.xMultiplier);
                break;
            case 8:
                className = "Alchemist";
                description = "A brewer of potions, poisons and things that should not be drunk.";
                hint = "Reach level 5 as a Priest and a Tinkerer";
                Family(ClassFamily.Engineer, ClassFamily.Magus);
                damageStat = Stats.intelligence;
                itemCooldownMod = 0.85f;
                Stat3(Stats.intelligence, Stats.aptitude, Stats.agility);
                Require(2, 5, 4, 5);
                Passive("Transmuter", 1, 1.1, 0.02, "[*] alchemy speed", UpgradeDisplayType.xMultiplier);
                Passive("Catalyst", 3, 1.1, 0.02, "[*] potion strength", UpgradeDisplayType.xMultiplier);
                Passive("Volatile Mix", 5, 1.1, 0.01, "[*] chance to poison the target", UpgradeDisplayType.percent);
                Passive("Distiller", 8, 1.05, 0.01, "[*] apothecary speed", UpgradeDisplayType.xMultiplier);
                break;
            case 9:
                className = "Fighter";
                description = "A brawler who can never decide which enemy to hit, so hits more of them.";
                hint = "Reach level 8 as a Warrior";
                Family(ClassFamily.Brawler);
                Stat3(Stats.strength, Stats.agility, Stats.spirit);
                perLevelDamageInc = 2;
                Require(1, 8);
                Passive("Brawl", 1, 1.1, 0.015, "[*] chance to hit an extra enemy", UpgradeDisplayType.percent);
                Passive("Sparring", 3, 1.1, 0.015, "[*] chance to train the party in battle while resting", UpgradeDisplayType.percent);
                Passive("Tough Guy", 5, 1.05, 0.01, "[*] defense", UpgradeDisplayType.xMultiplier);
                Passive("Knockout", 8, 1.05, 0.01, "[*] crit damage", UpgradeDisplayType.xMultiplier);
                break;
            case 10:
                className = "Lunatic";
                description = "Howls at the moon, talks to their pet, and sometimes attacks on their own.";
                hint = "Reach level 5 as a Dunce and an Explorer";
                Family(ClassFamily.Magus, ClassFamily.Rogue);
                damageStat = Stats.mulletude;
                Stat3(Stats.mulletude, Stats.luck, Stats.perception);
                Require(0, 5, 3, 5);
                Passive("Insanity", 1, 1.1, 0.015, "[*] chance to attack a random enemy out of turn", UpgradeDisplayType.percent);
                Passive("Deep Diver", 3, 1.1, 0.015, "[*] chance of a dungeon dive bonus", UpgradeDisplayType.percent);
                Passive("Moonstruck", 5, 1.05, 0.01, "[*] air, earth, fire and water affinity", UpgradeDisplayType.xMultiplier);
                Passive("Loyal Pet", 8, 1.1, 0.02, "[*] animal companion loyalty", UpgradeDisplayType.xMultiplier);
                break;
            case 11:
                className = "Bill";
                description = "Just a regular guy named Bill who helps his friends shake off whatever ails them.";
                hint = "Reach level 5 as a Warrior and an Explorer";
                Family(ClassFamily.Brawler, ClassFamily.Rogue);
                Stat3(Stats.strength, Stats.agility, Stats.perception);
                Require(1, 5, 3, 5);
                Passive("Helping Hand", 1, 1.1, 0.015, "[*] chance to clear an affliction from a party member", UpgradeDisplayType.percent);
                Passive("Elbow Grease", 3, 1.1, 0.02, "[*] gathering speed", UpgradeDisplayType.xMultiplier);
                Passive("Low Blow", 5, 1.1, 0.01, "[*] chance to daze", UpgradeDisplayType.percent);
                Passive("Heel Turn", 8, 1.05, 0.01, "[*] dodge chance", UpgradeDisplayType.xMultiplier);
                break;
            case 12:
                className = "Disassembler";
                description = "An engineer who takes things apart, including mechs, furniture and occasionally friends.";
                hint = "Reach level 5 as a Tinkerer and a Warrior";
                Family(ClassFamily.Engineer);
                damageStat = Stats.aptitude;
                Stat3(Stats.aptitude, Stats.strength, Stats.mulletude);
                Require(4, 5, 1, 5);
                Passive("Scrapper", 1, 1.1, 0.02, "[*] materials from defeated enemies", UpgradeDisplayType.xMultiplier);
                Passive("Salvage", 3, 1.1, 0.02, "[*] disassembly returns", UpgradeDisplayType.xMultiplier);
                Passive("Wrench Work", 5, 1.05, 0.01, "[*] damage to mechs", UpgradeDisplayType.xMultiplier);
                Passive("Recycler", 8, 1.1, 0.01, "[*] chance to keep a used item", UpgradeDisplayType.percent);
                break;
            case 13:
                className = "Paladin";
                description = "A holy warrior whose every swing is blessed.";
                hint = "Unlocked through prestige upgrades";
                // There is no Require call, so requiredClassID stays empty and id 13 gets a
                // first-level XP cost of 20.
                Family(ClassFamily.Brawler, ClassFamily.Magus);
                AddElement(Element.holy, 0.1f);
                Stat3(Stats.strength, Stats.spirit, Stats.mulletude);
                Passive("Holy Strikes", 1, 1.1, 0.02, "[*] holy damage", UpgradeDisplayType.xMultiplier);
                Passive("Aegis", 3, 1.1, 0.015, "[*] chance to bless the party", UpgradeDisplayType.percent);
                Passive("Smite", 5, 1.05, 0.01, "[*] damage to undead", UpgradeDisplayType.xMultiplier);
                Passive("Oathkeeper", 8, 1.05, 0.01, "[*] max HP", UpgradeDisplayType.xMultiplier);
                break;
            case 14:
                className = "Protector";
                description = "Stands in front of everyone and takes the hits.";
                hint = "Reach level 8 as a Guardian";
                Family(ClassFamily.Brawler, ClassFamily.Engineer);
                Stat3(Stats.toughness, Stats.spirit, Stats.luck);
                perLevelBlockInc = 3;
                // Because the Protector has a prerequisite, its first-level cost is 15 even though
                // its id is above 13.
                Require(6, 8);
                Passive("Oath of Duty", 1, 1.1, 0.015, "[*] chance to halve damage taken", UpgradeDisplayType.percent);
                Passive("Shield Wall", 3, 1.05, 0.01, "[*] block", UpgradeDisplayType.xMultiplier);
                Passive("Bulwark", 5, 1.05, 0.01, "[*] defense", UpgradeDisplayType.xMultiplier);
                Passive("Last Stand", 8, 1.05, 0.01, "[*] max HP", UpgradeDisplayType.xMultiplier);
                break;
            case 15:
                className = "Midget Wrestler";
                description = "Small, fast and extremely interested in butts.  Particularly effective against anything that has one.";
                hint = "Unlocked through dungeon diving";
                Family(ClassFamily.Rogue, ClassFamily.Brawler);
                damageStat = Stats.strength;
                skills = new List<int>() { 152, 153, 154, 150 };
                AddElement(Element.stupid, 0.05f);
                Stat3(Stats.strength, Stats.mulletude, Stats.intelligence);
                Passive("Butt Slam", 1, 1.1, 0.02, "[*] damage to enemies with butts", UpgradeDisplayType.xMultiplier);
                Passive("Fertilizer", 3, 1.1, 0.02, "[*] garden growth while gardening, up to [#] with a full party", UpgradeDisplayType.xMultiplier);
                Passive("Gas Cloud", 5, 1.1, 0.015, "[*] chance to poison all enemies", UpgradeDisplayType.percent);
                Passive("Regular", 8, 1.05, 0.01, "[*] hp regeneration, lasting [#]", UpgradeDisplayType.xMultiplier);
                break;
            case 16:
                className = "Zealot";
                description = "A fanatic magus whose faith turns holy affinities into shields.";
                hint = "Reach level 8 as a Priest and level 5 as a Warrior";
                Family(ClassFamily.Magus, ClassFamily.Brawler);
                damageStat = Stats.spirit;
                AddElement(Element.holy, 0.1f);
                Stat3(Stats.spirit, Stats.strength, Stats.luck);
                // Replaces the default 161 to 164 with 162 to 165.
                skills = new List<int>() { 162, 163, 164, 165 };
                Require(2, 8, 1, 5);
                Passive("Fervor", 1, 1.1, 0.02, "[*] defensive holy affinity from equipment", UpgradeDisplayType.xMultiplier);
                Passive("Crusade", 3, 1.05, 0.01, "[*] damage", UpgradeDisplayType.xMultiplier);
                Passive("Martyr", 5, 1.1, 0.015, "[*] chance to shrug off afflictions", UpgradeDisplayType.percent);
                Passive("Conviction", 8, 1.05, 0.01, "[*] spirit", UpgradeDisplayType.xMultiplier);
                break;
            case 17:
                className = "Pirate";
                description = "A rogue engineer of the high seas, who shoots first and plunders second.";
                hint = "Reach level 5 as an Explorer and a Disassembler";
                Family(ClassFamily.Rogue, ClassFamily.Engineer);
                damageStat = Stats.perception;
                AddElement(Element.water, 0.05f);
                Stat3(Stats.perception, Stats.luck, Stats.spirit);
                Require(3, 5, 12, 5);
                Passive("Plunder", 1, 1.1, 0.02, "[*] mullets from battle", UpgradeDisplayType.xMultiplier);
                Passive("Broadside", 3, 1.1, 0.015, "[*] chance to splash", UpgradeDisplayType.percent);
                Passive("Sea Legs", 5, 1.05, 0.01, "[*] dodge chance", UpgradeDisplayType.xMultiplier);
                Passive("Treasure Map", 8, 1.1, 0.02, "[*] drop chance", UpgradeDisplayType.xMultiplier);
                break;
            case 18:
                className = "Storm Caller";
                description = "Wields the thunder hammer and calls helpers from the storm.";
                hint = "Fully upgrade a certain legendary hammer";
                Family(ClassFamily.Magus, ClassFamily.Engineer);
                damageStat = Stats.intelligence;
                AddElement(Element.lightning, 0.1f);
                itemCooldownMod = 0.9f;
                Stat3(Stats.intelligence, Stats.aptitude, Stats.toughness);
                Passive("Quick Hands", 1, 1.1, 0.02, "[*] faster item cooldown", UpgradeDisplayType.xMultiplier);
                Passive("Static Charge", 3, 1.1, 0.02, "[*] relic charge for the party", UpgradeDisplayType.xMultiplier);
                Passive("Summoner", 5, 1.1, 0.02, "[*] combat helper power for the party", UpgradeDisplayType.xMultiplier);
                Passive("Thunderclap", 8, 1.1, 0.015, "[*] chance to daze on hit", UpgradeDisplayType.percent);
                break;
            case 19:
                className = "Berzerker";
                description = "A brawler who loses their temper, and keeps fighting smart while doing it.";
                hint = "Unlock the berzerker";
                Family(ClassFamily.Brawler);
                AddElement(Element.fire, 0.05f);
                Stat3(Stats.strength, Stats.mulletude, Stats.spirit);
                perLevelDamageInc = 2;
                Passive("Rage", 1, 1.1, 0.02, "[*] damage while berzerk", UpgradeDisplayType.xMultiplier);
                Passive("Bloodlust", 3, 1.05, 0.01, "[*] crit chance", UpgradeDisplayType.xMultiplier);
                Passive("Frenzy", 5, 1.1, 0.015, "[*] chance to gain berzerk when anything dies", UpgradeDisplayType.percent);
                Passive("Cool Head", 8, 1.1, 0.02, "[*] shorter berzerk", UpgradeDisplayType.xMultiplier);
                break;
            case 20:
                className = "Sage";
                description = "A magus who has read every book, twice.";
                hint = "Reach level 8 as a Priest and an Alchemist";
                Family(ClassFamily.Magus);
                damageStat = Stats.intelligence;
                Stat3(Stats.intelligence, Stats.spirit, Stats.agility);
                Require(2, 8, 8, 8);
                Passive("Scholar", 1, 1.1, 0.02, "[*] study speed", UpgradeDisplayType.xMultiplier);
                Passive("Insight", 3, 1.05, 0.01, "[*] skill XP", UpgradeDisplayType.xMultiplier);
                Passive("Foresight", 5, 1.1, 0.015, "[*] chance to delay an enemy", UpgradeDisplayType.percent);
                Passive("Wisdom", 8, 1.05, 0.01, "[*] class XP", UpgradeDisplayType.xMultiplier);
                break;
            case 21:
                className = "Astronaut";
                description = "An engineer who has been to space and won't stop talking about it.";
                hint = "Research spaceflight";
                Family(ClassFamily.Engineer, ClassFamily.Rogue);
                damageStat = Stats.aptitude;
                AddElement(Element.@void, 0.1f);
                Stat3(Stats.aptitude, Stats.agility, Stats.strength);
                Passive("Zero Gravity", 1, 1.05, 0.01, "[*] dodge chance", UpgradeDisplayType.xMultiplier);
                Passive("Mission Control", 3, 1.1, 0.02, "[*] research speed", UpgradeDisplayType.xMultiplier);
                Passive("Re-entry", 5, 1.1, 0.015, "[*] chance to burn the target", UpgradeDisplayType.percent);
                Passive("Right Stuff", 8, 1.05, 0.01, "[*] all stats", UpgradeDisplayType.xMultiplier);
                break;
            case 22:
                className = "Destructor";
                description = "A brawler who solves problems by removing them from existence.";
                hint = "Master the Destructor talent";
                Family(ClassFamily.Brawler);
                AddElement(Element.fire, 0.05f);
                Stat3(Stats.strength, Stats.toughness, Stats.luck);
                perLevelDamageInc = 3;
                skills = new List<int>() { 221, 222, 223, 158 };
                Passive("Demolition", 1, 1.1, 0.02, "[*] area damage", UpgradeDisplayType.xMultiplier);
                Passive("Collateral", 3, 1.1, 0.015, "[*] chance to splash", UpgradeDisplayType.percent);
                Passive("Wrecking Ball", 5, 1.05, 0.01, "[*] damage to bosses", UpgradeDisplayType.xMultiplier);
                Passive("Fallout", 8, 1.1, 0.015, "[*] chance to burn all enemies", UpgradeDisplayType.percent);
                break;
            case 23:
                className = "Nano Bot";
                description = "Part engineer, part swarm of tiny robots, all turrets.";
                hint = "Master the Nano Bot talent";
                Family(ClassFamily.Engineer);
                damageStat = Stats.aptitude;
                AddElement(Element.lightning, 0.05f);
                Stat3(Stats.aptitude, Stats.intelligence, Stats.mulletude);
                skills = new List<int>() { 231, 161, 233, 234 };
                Passive("Swarm", 1, 1.1, 0.02, "[*] turret damage", UpgradeDisplayType.xMultiplier);
                Passive("Self Repair", 3, 1.1, 0.02, "[*] hp regeneration", UpgradeDisplayType.xMultiplier);
                Passive("Overdrive", 5, 1.1, 0.015, "[*] chance to hasten on hit", UpgradeDisplayType.percent);
                Passive("Assimilate", 8, 1.05, 0.01, "[*] damage to mechs", UpgradeDisplayType.xMultiplier);
                break;
            case 24:
                className = "Assassin";
                description = "A rogue brawler who strikes from the shadows, usually at the wrong person.";
                hint = "Master the Assassin talent";
                Family(ClassFamily.Rogue, ClassFamily.Brawler);
                damageStat = Stats.agility;
                AddElement(Element.@void, 0.05f);
                Stat3(Stats.agility, Stats.luck, Stats.toughness);
                skills = new List<int>() { 241, 157, 243, 244 };
                Passive("Backstab", 1, 1.1, 0.02, "[*] crit damage", UpgradeDisplayType.xMultiplier);
                Passive("Shadowstep", 3, 1.05, 0.01, "[*] dodge chance", UpgradeDisplayType.xMultiplier);
                Passive("Poisoned Blade", 5, 1.1, 0.015, "[*] chance to poison on hit", UpgradeDisplayType.percent);
                Passive("Mark", 8, 1.05, 0.01, "[*] damage to the lowest HP enemy", UpgradeDisplayType.xMultiplier);
                break;
            case 25:
                className = "Troubadour";
                description = "A wandering rogue whose songs confuse enemies and inspire friends.";
                hint = "Master the Troubadour talent";
                Family(ClassFamily.Rogue);
                damageStat = Stats.luck;
                Stat3(Stats.luck, Stats.mulletude, Stats.strength);
                Passive("Ballad", 1, 1.1, 0.02, "[*] buff strength for the party", UpgradeDisplayType.xMultiplier);
                Passive("Discord", 3, 1.1, 0.015, "[*] chance to confuse on hit", UpgradeDisplayType.percent);
                Passive("Encore", 5, 1.1, 0.015, "[*] chance to repeat a skill", UpgradeDisplayType.percent);
                Passive("Tavern Tales", 8, 1.1, 0.02, "[*] tavern power", UpgradeDisplayType.xMultiplier);
                break;
            case 26:
                className = "Valkyrie";
                description = "A winged magus warrior who carries the fallen back into battle.";
                hint = "Master the Valkyrie talent";
                Family(ClassFamily.Magus, ClassFamily.Brawler);
                damageStat = Stats.spirit;
                AddElement(Element.air, 0.1f);
                Stat3(Stats.spirit, Stats.strength, Stats.perception);
                Passive("Chooser of the Slain", 1, 1.1, 0.02, "[*] faster resurrection", UpgradeDisplayType.xMultiplier);
                Passive("Winged Charge", 3, 1.1, 0.015, "[*] chance for an extra attack", UpgradeDisplayType.percent);
                Passive("Shieldmaiden", 5, 1.05, 0.01, "[*] block", UpgradeDisplayType.xMultiplier);
                Passive("Valhalla", 8, 1.05, 0.01, "[*] damage", UpgradeDisplayType.xMultiplier);
                break;
            case 27:
                className = "Prodigy";
                description = "A magus who was born knowing spells the rest of us have to study for.";
                hint = "Master the Prodigy talent";
                Family(ClassFamily.Magus);
                damageStat = Stats.intelligence;
                AddElement(Element.awesome, 0.1f);
                Stat3(Stats.intelligence, Stats.aptitude, Stats.toughness);
                Passive("Gifted", 1, 1.1, 0.02, "[*] skill damage", UpgradeDisplayType.xMultiplier);
                Passive("Quick Study", 3, 1.05, 0.01, "[*] skill XP", UpgradeDisplayType.xMultiplier);
                Passive("Spellweave", 5, 1.1, 0.015, "[*] chance to cool down a skill on hit", UpgradeDisplayType.percent);
                Passive("Genius", 8, 1.05, 0.01, "[*] intelligence", UpgradeDisplayType.xMultiplier);
                break;
            case 28:
                className = "Bard";
                description = "A rogue who plays whatever comes to mind, with whatever effect it has.";
                hint = "Master the Bard talent";
                Family(ClassFamily.Rogue);
                damageStat = Stats.luck;
                AddElement(Element.pizza, 0.05f);
                Stat3(Stats.luck, Stats.spirit, Stats.strength);
                skills = new List<int>() { 281, 159, 283, 284 };
                Passive("Improvise", 1, 1.1, 0.015, "[*] chance to inspire the party", UpgradeDisplayType.percent);
                Passive("Lullaby", 3, 1.1, 0.015, "[*] chance to put an enemy to sleep", UpgradeDisplayType.percent);
                Passive("Crowd Pleaser", 5, 1.1, 0.02, "[*] mullets from battle", UpgradeDisplayType.xMultiplier);
                Passive("Virtuoso", 8, 1.05, 0.01, "[*] status effect strength", UpgradeDisplayType.xMultiplier);
                break;
            case 29:
                className = "Enchanter";
                description = "A magus who enchants weapons, armor and the occasional sandwich.";
                hint = "Master the Enchanter talent";
                Family(ClassFamily.Magus);
                damageStat = Stats.intelligence;
                AddElement(Element.awesome, 0.05f);
                Stat3(Stats.intelligence, Stats.mulletude, Stats.agility);
                Passive("Imbue", 1, 1.1, 0.02, "[*] elemental damage", UpgradeDisplayType.xMultiplier);
                Passive("Glamour", 3, 1.1, 0.015, "[*] chance to charm an enemy", UpgradeDisplayType.percent);
                Passive("Runecraft", 5, 1.1, 0.02, "[*] equipment XP", UpgradeDisplayType.xMultiplier);
                Passive("Ward", 8, 1.05, 0.01, "[*] elemental resistance", UpgradeDisplayType.xMultiplier);
                break;
            // Unknown ids get empty texts, no families, no Stat3 entries, no passives and no
            // requirements. For them GetPassiveBonus returns 1 and GetPassiveChance returns 0 for
            // any index.
            default:
                className = "Unknown";
                description = "";
                hint = "";
                skills = new List<int>();
                break;
        }

        // Checked after the switch because Require fills requiredClassID there. For example,
        // Warrior (id 1) gets 15, Paladin (id 13, no Require) gets 20, and the Dunce keeps 10.
        if (requiredClassID.Count > 0)
        {
            firstlevelXPneeded = 15; // advanced classes take longer to learn
        }
        else if (id >= 13)
        {
            firstlevelXPneeded = 20; // so do the classes unlocked by other means
        }

        // skillCooldownMod starts empty from its field initializer, so this loop leaves exactly
        // one entry per enum value.
        foreach (SkillAlignment alignment in Enum.GetValues(typeof(SkillAlignment)))
        {
            skillCooldownMod.Add(GetAlignmentCooldownMod(alignment));
        }
    }

    /// <summary>
    /// Appends without merging, so two calls for one element would add two entries.
    /// </summary>
    private void AddElement(Element element, float value)
    {
        elementMods.Add(new ElementalProperty(element, value));
    }

    /// <summary>
    /// params lets a case pass one or two families. Their order does not affect GetSkillAlignment,
    /// which only counts matches.
    /// </summary>
    private void Family(params ClassFamily[] families)
    {
        family.AddRange(families);
    }

    /// <summary>
    /// Wraps the arguments in a ClassPassive and appends it, so a passive's index equals the number
    /// of earlier Passive calls in the same case.
    /// </summary>
    private void Passive(string name, int levelReq, double baseValue, double perLvl, string desc, UpgradeDisplayType displayType)
    {
        passives.Add(new ClassPassive(name, levelReq, baseValue, perLvl, desc, displayType));
    }

    /// <summary>
    /// Adds a second pair only when classID2 is 0 or more. The -1 default marks it absent, so
    /// Require(6, 8) adds one pair and Require(1, 5, 4, 5) adds two.
    /// </summary>
    private void Require(int classID, int level, int classID2 = -1, int level2 = 0)
    {
        requiredClassID.Add(classID);
        requiredClassLevel.Add(level);
        if (classID2 >= 0)
        {
            requiredClassID.Add(classID2);
            requiredClassLevel.Add(level2);
        }
    }

    // primary stat grows fastest, secondary a bit, the weak stat is handicapped
    private void Stat3(Stats primary, Stats secondary, Stats weak)
    {
        // Indexer assignment overwrites, so if one stat were passed in two roles the later role's
        // numbers would win.
        statMods[primary] = 1.25;
        statGrowth[primary] = 0.06;
        statMods[secondary] = 1.1;
        statGrowth[secondary] = 0.04;
        statMods[weak] = 0.85;
        statGrowth[weak] = 0.01;
    }

    /// <summary>
    /// Shows the class multiplier and the resulting seconds between item uses.
    /// </summary>
    public static string FormatItemCooldownMod(GameManager GM, float mod)
    {
        // Evaluated left to right: 90 divided by the global multiplier, then times mod. With a
        // global multiplier of 1 and the Tinkerer's 0.8 this gives 72 seconds; with a multiplier
        // of 2 it gives 36.
        float seconds = 90 / (float)GM.GetGlobalModValue(GlobalModTypes.heroItemCooldown, false, ModType.mult) * mod;
        // n2 prints the mod with two decimals and n0 prints the seconds rounded to a whole number,
        // both using the current culture's separators.
        return "Item cooldown adjustment: " + mod.ToString("n2") + "x\n(" + seconds.ToString("n0") + " seconds between items)";
    }

    /// <summary>
    /// Pairs list entries with alignments by position, so the list must follow the same enum order
    /// the constructor used for skillCooldownMod.
    /// </summary>
    public static string FormatSkillCooldownMod(List<float> mods)
    {
        StringBuilder s = new StringBuilder("Skill cooldown adjustment by alignment:\n");
        int i = 0;
        foreach (SkillAlignment alignment in Enum.GetValues(typeof(SkillAlignment)))
        {
            // A list shorter than the enum ends the text early instead of throwing. Extra entries
            // beyond the enum count are ignored.
            if (i >= mods.Count)
            {
                break;
            }
            // Each line holds the alignment name from DisplayConversions, the multiplier with two
            // decimals, and an x.
            s.Append(DisplayConversions.FormatSkillAlignment(alignment)).Append(": ").Append(mods[i].ToString("n2")).AppendLine("x");
            i++;
        }
        return s.ToString();
    }

    /// <summary>
    /// Fixed multipliers rising from 1 for a native skill to 3 for an opposed one. Any value not
    /// listed falls back to 1.
    /// </summary>
    public static float GetAlignmentCooldownMod(SkillAlignment alignment)
    {
        switch (alignment)
        {
            case SkillAlignment.native: return 1f;
            case SkillAlignment.aligned: return 1.1f;
            case SkillAlignment.halfAligned: return 1.25f;
            case SkillAlignment.adjacent: return 1.5f;
            case SkillAlignment.halfOpposed: return 2f;
            case SkillAlignment.opposed: return 3f;
            default: return 1f;
        }
    }

    /// <summary>
    /// 0.97 raised to the rarity's integer value: 1 at value 0 and about 0.941 at value 2.
    /// </summary>
    public double GetHeroRarityClassExpMult(Rarity rarity)
    {
        return Math.Pow(0.97, (int)rarity); // rarer heroes pick up classes faster
    }

    /// <summary>
    /// Returns baseMod * (1 + growth * (level - 1) * pointBonus). pointBonus scales only the growth
    /// part, so a pointBonus of 0 returns the base multiplier alone.
    /// </summary>
    public double GetModValue(Stats stat, int level, double pointBonus)
    {
        double baseMod = 1;
        double growth = 0.025;
        // damage and block ignore Stat3 and use a fixed base of 1 with growth 0.03. Other stats
        // use the class's Stat3 values, or a base of 1 with growth 0.025 when the class did not
        // name them.
        switch (stat)
        {
            case Stats.damage:
            case Stats.block:
                baseMod = 1;
                growth = 0.03;
                break;
            default:
                if (statMods.ContainsKey(stat))
                {
                    baseMod = statMods[stat];
                    growth = statGrowth[stat];
                }
                break;
        }
        // Levels of 0 or below are treated as 1, so level - 1 never drops below 0 and they return
        // the same value as level 1.
        if (level < 1)
        {
            level = 1;
        }
        // For example, a primary stat (1.25, 0.06) at level 11 with pointBonus 1 gives 1.25 * (1 +
        // 0.06 * 10) = 2.0. Damage at level 5 with pointBonus 2 gives 1 * (1 + 0.03 * 4 * 2) =
        // 1.24.
        return baseMod * (1 + growth * (level - 1) * pointBonus);
    }

    /// <summary>
    /// An out-of-range index returns 1, a neutral multiplier. Otherwise the passive computes the
    /// value and is also passed its own index.
    /// </summary>
    public double GetPassiveBonus(int which, HeroClass heroClass, Hero hero)
    {
        if (which < 0 || which >= passives.Count)
        {
            return 1;
        }
        return passives[which].GetBonusValue(heroClass, hero, which);
    }

    /// <summary>
    /// An out-of-range index returns a chance of 0. Otherwise the passive computes its chance from
    /// the hero's class.
    /// </summary>
    public double GetPassiveChance(int which, HeroClass heroClass)
    {
        if (which < 0 || which >= passives.Count)
        {
            return 0;
        }
        return passives[which].GetChance(heroClass);
    }

    // families on the talent wheel: Brawler, Engineer, Rogue, Magus; neighbours are adjacent, across is opposed
    public static SkillAlignment GetSkillAlignment(int heroClassID, int skillClassID)
    {
        // Matching ids return native at once, without building any ClassData.
        if (heroClassID == skillClassID)
        {
            return SkillAlignment.native;
        }
        // Each call past the id check builds two full ClassData objects, rerunning the constructor
        // switch for both ids.
        ClassData heroClass = new ClassData(heroClassID);
        ClassData skillClass = new ClassData(skillClassID);
        // A class without families shares nothing and opposes nothing, so it is adjacent to every
        // other class.
        if (heroClass.family.Count == 0 || skillClass.family.Count == 0)
        {
            return SkillAlignment.adjacent;
        }
        // shared counts skill families the hero also has. opposed counts skill families the hero
        // lacks that sit across the wheel from at least one hero family.
        int shared = 0;
        int opposed = 0;
        foreach (ClassFamily fam in skillClass.family)
        {
            if (heroClass.family.Contains(fam))
            {
                shared++;
            }
            else
            {
                foreach (ClassFamily mine in heroClass.family)
                {
                    // Only a distance of exactly 2 counts as opposed: Brawler with Rogue, Engineer
                    // with Magus. Brawler and Magus are 3 apart, which makes them neighbours on
                    // the wheel, so they count as adjacent.
                    if (Math.Abs(WheelPosition(mine) - WheelPosition(fam)) == 2)
                    {
                        opposed++;
                        // Stops at the first match, so each skill family adds at most 1 to
                        // opposed.
                        break;
                    }
                }
            }
        }
        // Aligned needs the family sets to match in full. A Fighter (Brawler) using a Warrior
        // skill qualifies. A Cheerleader (Rogue, Brawler) using a Warrior skill shares only one of
        // its two families and falls to halfAligned.
        if (shared == skillClass.family.Count && shared == heroClass.family.Count)
        {
            return SkillAlignment.aligned;
        }
        // Any shared family outranks any opposition, so a partial match is never reported as
        // opposed.
        if (shared > 0)
        {
            return SkillAlignment.halfAligned;
        }
        // Opposed only when every skill family sits across from the hero, for example a Warrior
        // (Brawler) using an Explorer (Rogue) skill.
        if (opposed == skillClass.family.Count)
        {
            return SkillAlignment.opposed;
        }
        // For example, an Explorer (Rogue) using a Guardian (Brawler, Engineer) skill: Brawler is
        // across and Engineer is not, giving halfOpposed.
        if (opposed > 0)
        {
            return SkillAlignment.halfOpposed;
        }
        // Reached with no shared and no opposed families, for example a Warrior (Brawler) using a
        // Priest (Magus) skill.
        return SkillAlignment.adjacent;
    }

    /// <summary>
    /// Wheel order is Brawler, Engineer, Rogue, with every other value at 3, which covers Magus.
    /// </summary>
    private static int WheelPosition(ClassFamily fam)
    {
        switch (fam)
        {
            case ClassFamily.Brawler: return 0;
            case ClassFamily.Engineer: return 1;
            case ClassFamily.Rogue: return 2;
            default: return 3;
        }
    }

    public bool HasFamily(ClassFamily fam)
    {
        return family.Contains(fam);
    }

    /// <summary>
    /// Looks only at the first effect of each skill. A skill with no effects is skipped, and an
    /// empty skills list returns false.
    /// </summary>
    public bool IsSummoner()
    {
        foreach (int skillID in skills)
        {
            // A new SkillData is built for each skill id on every call; nothing is cached.
            SkillData data = new SkillData(skillID);
            if (data.skillEffects.Count == 0)
            {
                continue;
            }
            // Any of these summon types as a first effect returns true immediately, without
            // checking the remaining skills.
            switch (data.skillEffects[0].effectType)
            {
                case CombatEffectType.summonAnimal:
                case CombatEffectType.summonBanner:
                case CombatEffectType.summonLauncher:
                case CombatEffectType.summonMedical:
                case CombatEffectType.summonTotem:
                case CombatEffectType.summonTurret:
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares a draw from CustomFunx.GetRandomNumber(0, 1) with the passive's chance. An
    /// out-of-range index makes that chance 0.
    /// </summary>
    public bool PassiveProc(int which, HeroClass heroClass)
    {
        return CustomFunx.GetRandomNumber(0, 1) < GetPassiveChance(which, heroClass);
    }
}
