/*
 * Builds talent definitions on request. GetTalentData maps an id to a name, a description and one
 * or two base values. Make derives the rest from the id's digits: costs from the ring, the
 * required root talent and level from wedge and ring, and class families from the wedge.
 * MakeUnlock reuses Make and reshapes the result into a single-level permanent unlock with a fixed
 * cost. Each lookup builds a new TalentData, so callers never share an instance.
 */
using System.Collections.Generic;

// Talent ids: the thousands digit is the wedge of the talent wheel (1 Brawler, 2 Brawler/Engineer, 3 Engineer, 4 Engineer/Rogue,
// 5 Rogue, 6 Rogue/Magus, 7 Magus, 8 Magus/Brawler), the tens digit the ring (further out costs more and needs more of the wedge root)
public static class TalentDB
{
    /// <summary>
    /// Ids are matched exactly, so gaps in the numbering (such as 1052 or 3011) fall through to the
    /// null return.
    /// </summary>
    public static TalentData GetTalentData(int id)
    {
        switch (id)
        {
            // Id 68 sits outside the wheel as wedge 0, ring 6. Make gives it a first-level cost of
            // 13, 7 per later level, no required root node and an empty class-family list.
            // ModType.add makes its bonus a flat amount rather than a multiplier.
            case 68: return Make(id, "Smithy Savvy", "Adds [0] to all stats for every blacksmith level ([*])", 0.05, 0, ModType.add);
            // Passes maxLevel 0 and a zero base. Ring 99 gives costs of 199 and then 100, and
            // wedge 0 adds no unlock requirement.
            case 999: return Make(id, "Untapped Potential", "Does nothing yet, but it might someday", 0, 0, ModType.mult, 0);

            // Brawler
            case 1000: return Make(id, "Brawler's Might", "Increases all stats by [0] per Brawler class level ([*])", 0.002);
            // Ring 1 of wedge 1: the first level costs 3 and each later level 2. It needs root
            // talent 1000 at level 2 before it can be unlocked.
            case 1010: return Make(id, "Bulging Biceps", "Increases strength by [0]", 0.04);
            case 1011: return Make(id, "Heavy Lifting", "Increases building speed by [0]", 0.03);
            case 1012: return Make(id, "Thick Hide", "Increases toughness by [0]", 0.04);
            case 1013: return Make(id, "Wide Swings", "Increases area damage by [0]", 0.03);
            // A nonzero second base value makes Make create two bonus slots.
            // TalentConstants.eidCounter refers to this id.
            case 1014: return Make(id, "Counter Attack", "[0] chance to counter a skill, reducing its damage by [1] and sending its cooldown back", 0.02, 0.01);
            case 1015: return Make(id, "Riposte", "[0] chance to counter when defending manually", 0.03);
            case 1020: return Make(id, "Bone Breaker", "Increases physical damage by [0]", 0.03);
            case 1021: return Make(id, "Lumberjack", "Increases gathering speed by [0]", 0.03);
            case 1022: return Make(id, "Hearty", "Increases max HP by [0]", 0.04);
            case 1023: return Make(id, "Duck and Weave", "[0] more dodge chance and [1] faster recovery after a dodge", 0.03, 0.02);
            case 1030: return Make(id, "Second Wind", "[0] chance to attack again, with [1] of the damage", 0.02, 0.02);
            case 1031: return Make(id, "Bash", "Increases regular attack damage by [0]", 0.03);
            case 1032: return Make(id, "Armor Polish", "Increases armory effectiveness by [0]", 0.03);
            case 1033: return Make(id, "Quick Mend", "Increases healing done by [0]", 0.03);
            case 1034: return Make(id, "Battle Ready", "Shortens the first turn in battle by [0]", 0.03);
            case 1040: return Make(id, "Cleave", "Increases splash chance by [0]", 0.04);
            case 1041: return Make(id, "Gatherer's Grit", "Increases damage by [0] per gathering activity level", 0.002);
            // Ring 4 still carries the requirement Make adds (talent 1000 at level 8), but
            // MakeUnlock replaces the costs with a flat 25.
            case 1042: return MakeUnlock(id, "Nano Bot", "Unlocks the Nano Bot class");
            case 1043: return Make(id, "Parry", "Increases deflect chance by [0]", 0.04);
            case 1044: return Make(id, "Iron Wall", "[0] chance to block a hit completely and [1] less damage after", 0.02, 0.01);
            case 1045: return MakeUnlock(id, "Destructor", "Unlocks the Destructor class");
            case 1050: return Make(id, "The Mauler", "[0] chance for outnumbered enemies to be mauled, [1] damage to them", 0.02, 0.02);
            case 1051: return Make(id, "Relentless", "Shortens the time between attacks by [0]", 0.02);
            case 1053: return Make(id, "Brute Force", "Increases strength and toughness after other bonuses by [0]", 0.02);
            case 1054: return Make(id, "Totem Carving", "Increases totem strength and duration by [0]", 0.04);
            case 1055: return Make(id, "Combating Artiflation", "Reduces artifact costs by [0]", 0.02);
            case 1060: return Make(id, "Drill Sergeant", "Increases class XP by [0]", 0.04);
            case 1061: return Make(id, "Boss Brawler", "Increases damage to bosses by [0]", 0.03);
            case 1062: return Make(id, "Crushing Blows", "Increases crit damage by [0]", 0.03);
            // Ring 7 is the outermost ring here: a first-level cost of 15, 8 per later level, and
            // root 1000 needed at level 14.
            case 1070: return Make(id, "Dojo Regular", "Increases dojo training speed by [0], or [1] while training", 0.02, 0.04);

            // Brawler / Engineer
            case 2000: return Make(id, "Shrapnel", "Regular attacks have a chance to hit an extra enemy for [0] damage", 0.03);
            // Hybrid wedge 2, ring 1: requires talent 2000 at level 2 and belongs to both the
            // Brawler and Engineer families. Like id 68, it adds a flat amount per level.
            case 2010: return Make(id, "Forged Physique", "Adds [0] to all stats for every blacksmith level", 0.05, 0, ModType.add);
            // Ring 3 unlock: requires talent 2000 at level 6 and costs 25 once bought.
            case 2030: return MakeUnlock(id, "Wisdom Strike", "Unlocks the Smoke stance");

            // Engineer
            case 3000: return Make(id, "Engineer's Ingenuity", "Increases all stats by [0] per Engineer class level ([*])", 0.002);
            case 3010: return Make(id, "Tinker's Touch", "Increases aptitude by [0]", 0.04);
            case 3012: return Make(id, "Lucky Gears", "Increases luck by [0]", 0.04);
            case 3013: return Make(id, "Mulletation Master", "Increases mullet gains by [0]", 0.03);
            case 3014: return Make(id, "Basic Gadgetry", "Increases item effectiveness by [0]", 0.03);
            case 3015: return Make(id, "Turret Optics", "Increases turret crit power by [0]", 0.04);
            // Second slot 0.01 gets an after-softcap increase of 0.0025, a quarter of its base, as
            // every slot does.
            case 3020: return Make(id, "Efficient Builder", "Increases building speed by [0] and building cost efficiency by [1]", 0.03, 0.01);
            case 3021: return Make(id, "Efficient Gatherer", "Increases gathering speed by [0] and gathering yield by [1]", 0.03, 0.01);
            case 3022: return Make(id, "Gathering Crew", "Increases the gathering party bonus by [0] and [1] for each member", 0.02, 0.01);
            case 3023: return Make(id, "Bigger Bags", "Increases item stack sizes by [0]", 0.05);
            case 3030: return Make(id, "Cutting Wood, Not Cheese", "Increases wood gains by [0]", 0.03);
            case 3031: return Make(id, "Master Smith", "Increases crafting speed by [0] and crafting quality by [1]", 0.03, 0.01);
            case 3032: return Make(id, "Scavenger", "Increases usable item drop chance by [0]", 0.03);
            case 3033: return Make(id, "Construction Muscle", "Increases damage by [0] per building activity level", 0.002);
            case 3040: return Make(id, "Mining Rocks, Not Kicking Them", "Increases stone gains by [0]", 0.03);
            case 3041: return Make(id, "Apothecary Apprentice", "Increases brewing speed by [0] and potency by [1]", 0.03, 0.01);
            case 3042: return Make(id, "Fast Learner", "Increases hero XP by [0]", 0.04);
            case 3043: return MakeUnlock(id, "Assassin", "Unlocks the Assassin class");
            case 3045: return MakeUnlock(id, "Troubadour", "Unlocks the Troubadour class");
            case 3050: return Make(id, "A Gem in the Rough", "Increases gem gains by [0]", 0.03);
            case 3051: return Make(id, "Haggler", "Improves bazaar prices by [0]", 0.03);
            case 3052: return Make(id, "Reinforced Plating", "Reduces physical damage taken by [0]", 0.03);
            case 3054: return Make(id, "Precision Engineering", "Increases aptitude and luck after other bonuses by [0]", 0.02);
            case 3060: return Make(id, "Follow the Trail", "Increases expedition gains by [0]", 0.03);
            case 3061: return Make(id, "Practice Makes Perfect", "Increases activity XP by [0]", 0.04);
            case 3062: return Make(id, "Insulation", "Reduces magical damage taken by [0]", 0.03);
            case 3070: return Make(id, "Printing Press", "Increases book gains by [0]", 0.03);
            case 3071: return Make(id, "Green Thumb", "Increases garden growth by [0] and harvests by [1]", 0.03, 0.01);

            // Engineer / Rogue
            case 4000: return Make(id, "Booby Traps", "Regular attacks have a chance to daze for [0] stacks", 0.05);
            case 4010: return Make(id, "Sticky Bombs", "Regular attacks have a chance to delay the target by [0] and slow it by [1]", 0.03, 0.02);
            // Wedge 4 unlock at ring 3: needs talent 4000 at level 6 and counts for both Engineer
            // and Rogue.
            case 4030: return MakeUnlock(id, "Cunning Strike", "Unlocks the Stone stance");

            // Rogue
            case 5000: return Make(id, "Rogue's Cunning", "Increases all stats by [0] per Rogue class level ([*])", 0.002);
            case 5010: return Make(id, "Eagle Eye", "Increases perception by [0]", 0.04);
            case 5011: return Make(id, "Lone Wolf", "Increases adventure power by [0] and solo adventure power by [1]", 0.02, 0.05);
            case 5012: return Make(id, "Glorious Mullet", "Increases mulletude by [0]", 0.04);
            case 5013: return Make(id, "Skill Shot", "Increases skill damage by [0]", 0.03);
            case 5014: return Make(id, "Elemental Edge", "Increases elemental skill damage by [0]", 0.03);
            case 5020: return Make(id, "Vital Spots", "Increases crit chance by [0]", 0.04);
            case 5022: return Make(id, "Interrupt", "Increases cancel chance by [0]", 0.04);
            case 5023: return Make(id, "Dirty Tricks", "Skills inflict [0] more stacks of afflictions", 0.04);
            case 5024: return Make(id, "Read the Room", "Reduces enemy skill damage by [0]", 0.03);
            case 5025: return Make(id, "Boss Hunter", "Afflictions stick better to bosses by [0]", 0.03);
            case 5030: return Make(id, "Building Tension", "Increases crit chance by [0] for each attack since the last crit", 0.01);
            case 5033: return Make(id, "Well Traveled", "Increases damage by [0] per expedition activity level", 0.002);
            case 5034: return Make(id, "Poisoned Tips", "[0] chance for regular attacks to inflict an affliction", 0.02);
            case 5040: return Make(id, "Opportunist", "[0] chance to act again right away", 0.02);
            case 5041: return Make(id, "Slippery", "[0] chance after dodging to delay the attacker by [1]", 0.03, 0.02);
            case 5042: return Make(id, "Shortcut", "Shortens adventure events by [0]", 0.03);
            case 5043: return Make(id, "Sneak Attack", "Increases damage to unaware enemies by [0]", 0.03);
            case 5044: return MakeUnlock(id, "Valkyrie", "Unlocks the Valkyrie class");
            case 5045: return MakeUnlock(id, "Prodigy", "Unlocks the Prodigy class");
            // A fractional base of 0.015 gives an after-softcap increase of 0.00375.
            case 5050: return Make(id, "Hamstring", "[0] chance to delay the enemy's action, by [1]", 0.015, 0.01);
            case 5051: return Make(id, "Keen Senses", "Increases perception and mulletude after other bonuses by [0]", 0.02);
            case 5053: return Make(id, "Expedition Leader", "Increases expedition speed by [0] and rewards by [1]", 0.02, 0.02);
            case 5054: return Make(id, "Treasure Hunter", "Increases expedition power by [0] and finds by [1]", 0.02, 0.02);
            // Ring 6 of wedge 5: costs 13 and then 7 per level, and needs talent 5000 at level 12.
            case 5060: return Make(id, "Jack of All Trades", "Increases feature XP by [0] and [1] for each activity", 0.02, 0.01);
            case 5061: return Make(id, "Evasion", "Increases dodge chance by [0]", 0.04);
            case 5062: return Make(id, "Shake It Off", "Shortens boss afflictions by [0]", 0.03);
            case 5070: return Make(id, "Spelunker", "[0] chance for a bonus while dungeon diving", 0.02);
            case 5071: return Make(id, "Deep Diver", "Increases diving speed by [0]", 0.03);

            // Rogue / Magus
            case 6000: return Make(id, "Hexed Blades", "Regular attacks have a chance to jinx for [0] stacks", 0.05);
            case 6030: return MakeUnlock(id, "Dazzling Strike", "Unlocks the Lightning stance");

            // Magus
            case 7000: return Make(id, "Magus's Wisdom", "Increases all stats by [0] per Magus class level ([*])", 0.002);
            case 7010: return Make(id, "Inner Peace", "Increases spirit by [0]", 0.04);
            case 7011: return Make(id, "Cartographer", "Increases map making by [0] and portal skill by [1]", 0.03, 0.01);
            case 7012: return Make(id, "Big Brain", "Increases intelligence by [0]", 0.04);
            case 7013: return Make(id, "Animal Whisperer", "Increases animal companion loyalty by [0]", 0.04);
            case 7014: return Make(id, "Trinity Bond", "Increases medical tent healing by [0]", 0.04);
            case 7021: return Make(id, "Alchemical Insight", "Increases alchemy speed by [0] and yield by [1]", 0.03, 0.01);
            case 7030: return Make(id, "Focus", "Reduces the chance to be cancelled by [0]", 0.03);
            case 7031: return Make(id, "Grant Writer", "Increases research funding efficiency by [0]", 0.03);
            case 7033: return Make(id, "Casting Cover", "Increases dodge chance while casting by [0]", 0.05);
            case 7041: return MakeUnlock(id, "Enchanter", "Unlocks the Enchanter class");
            case 7044: return Make(id, "Lab Rat", "Increases damage by [0] per research activity level", 0.002);
            case 7045: return MakeUnlock(id, "Bard", "Unlocks the Bard class");
            case 7050: return Make(id, "Arcane Mastery", "Increases intelligence and spirit after other bonuses by [0]", 0.02);
            // Second base 0.005 is nonzero, so it still gets its own slot, with an after-softcap
            // increase of 0.00125.
            case 7051: return Make(id, "Researcher", "Increases research speed by [0] and for everyone by [1]", 0.03, 0.005);
            // Ring 5: costs 11 and then 6 per level, and needs talent 7000 at level 10.
            case 7052: return Make(id, "Offshift", "[0] chance to reset all skill cooldowns instead of taking a killing blow", 0.01);
            case 7054: return Make(id, "Experimental Slurry", "Increases ooze gains by [0]", 0.03);
            case 7060: return Make(id, "Fanatic", "Increases damage by [0] as the battle goes on", 0.02);
            case 7071: return Make(id, "Bookworm", "Increases study speed by [0], or [1] while studying", 0.02, 0.04);

            // Magus / Brawler
            case 8000: return Make(id, "Eureka", "Using a skill advances a random research project by [0] seconds", 0.5, 0, ModType.add);
            // Wedge 8 ring 1: requires talent 8000 at level 2 and lists Magus and Brawler as its
            // families.
            case 8010: return Make(id, "Mind and Muscle", "Adds [0] of intelligence to strength and of strength to intelligence", 0.01);
            case 8030: return MakeUnlock(id, "Sorcerous Strike", "Unlocks the Meditative stance");
        }
        // Any id without a case returns null, so callers must handle a missing talent.
        return null;
    }

    /// <summary>
    /// base2 defaults to 0, which leaves a single bonus slot. Every talent built here shares the
    /// same softcap settings and starts with empty quote text. Only the cost, requirement and
    /// family fields vary, and they come from the id digits.
    /// </summary>
    private static TalentData Make(int id, string name, string desc, double base1, double base2 = 0, ModType modType = ModType.mult, int maxLevel = 25)
    {
        // The slot count decides the length of all five per-bonus arrays, so their indexes line
        // up.
        int bonuses = base2 != 0 ? 2 : 1;
        int wedge = id / 1000;
        // For id 3054 this gives wedge 3 and ring (54)/10 = 5.
        int ring = (id % 1000) / 10;
        // Costs rise with the ring: ring 0 costs 1 and then 1 per level, ring 5 costs 11 and then
        // 6.
        TalentData data = new TalentData()
        {
            id = id,
            talentName = name,
            talentDesc = desc,
            talentQuote = "",
            unlockNote = "",
            firstLvlCost = 1 + ring * 2,
            perLevelCost = 1 + ring,
            maxLevel = maxLevel,
            bonusBase = new double[bonuses],
            afterSoftCapIncrease = new double[bonuses],
            bonusModType = new ModType[bonuses],
            bonusReduxFactor = new double[bonuses],
            softcapLevel = new int[bonuses],
            classFamily = GetWedgeFamilies(wedge),
            decimalPlaces = new List<int>() { 1, 1, 1 },
        };
        // Slot 0 takes base1 and slot 1, when present, takes base2.
        for (int i = 0; i < bonuses; i++)
        {
            double b = i == 0 ? base1 : base2;
            data.bonusBase[i] = b;
            // The after-softcap increase is a quarter of the base, so 0.04 becomes 0.01.
            data.afterSoftCapIncrease[i] = b * 0.25;
            data.bonusModType[i] = modType;
            data.bonusReduxFactor[i] = 0.99;
            // Every slot uses reduction factor 0.99 and softcap level 20, whatever the talent's
            // maxLevel.
            data.softcapLevel[i] = 20;
        }
        // Ring 0 talents (the wedge roots) and wedge 0 ids get no requirement. All others need
        // their wedge root at twice the ring level, e.g. 5030 needs 5000 at level 6.
        if (ring > 0 && wedge > 0)
        {
            data.unlockNodeRequired.Add(wedge * 1000);
            data.unlockLevelsRequired.Add(ring * 2);
        }
        return data;
    }

    // a one-off talent that unlocks a class or stance when bought
    private static TalentData MakeUnlock(int id, string name, string desc)
    {
        // Zero bases give one bonus slot with value 0, and maxLevel 1 makes it a one-off purchase.
        // The ring-based requirement from Make is kept.
        TalentData data = Make(id, name, desc, 0, 0, ModType.mult, 1);
        data.permanent = true;
        // Overrides the ring-based costs, so every unlock costs 25 regardless of ring.
        data.firstLvlCost = 25;
        data.perLevelCost = 0;
        // The description doubles as the unlock note shown for the talent.
        data.unlockNote = desc;
        return data;
    }

    /// <summary>
    /// Returns a new array on each call. Any wedge outside 1 to 8, such as 0 for ids below 1000,
    /// gets no class family.
    /// </summary>
    private static ClassFamily[] GetWedgeFamilies(int wedge)
    {
        switch (wedge)
        {
            case 1: return new ClassFamily[] { ClassFamily.Brawler };
            case 2: return new ClassFamily[] { ClassFamily.Brawler, ClassFamily.Engineer };
            case 3: return new ClassFamily[] { ClassFamily.Engineer };
            case 4: return new ClassFamily[] { ClassFamily.Engineer, ClassFamily.Rogue };
            case 5: return new ClassFamily[] { ClassFamily.Rogue };
            case 6: return new ClassFamily[] { ClassFamily.Rogue, ClassFamily.Magus };
            case 7: return new ClassFamily[] { ClassFamily.Magus };
            case 8: return new ClassFamily[] { ClassFamily.Magus, ClassFamily.Brawler };
            default: return new ClassFamily[0];
        }
    }
}
