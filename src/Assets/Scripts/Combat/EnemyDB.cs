/*
 * Builds EnemyData for an id on demand, not from a stored table. A few ids have hand-written cases
 * in the switch, and ids 6000 to 6099 go to Chess. Every other id is split into a region level and
 * a slot and sent to Regular, Miniboss or Boss. Miniboss, Boss and Chess all start from Regular
 * and then overwrite its values, so the order of assignments decides which value wins. Ids whose
 * level falls outside 1 to 13 return null.
 */
using System.Collections.Generic;

// Enemy ids: map level * 100 + slot.  Slots 0-79 are regular enemies of that region, 80-89 minibosses, 90-99 bosses.
// The 5000s are rare wanderers, the 6000s the chess creatures, the 100000s the ALPHA MULLET trial.
public static class EnemyDB
{
    /// <summary>
    /// Indexed by region level 1 to 13; index 0 is unused so a level can index directly.
    /// </summary>
    private static readonly string[] regionNames = { "", "Turd", "Slime", "Five Lands", "Doongock", "Flameswamp", "Frost", "Mustard", "Isenturd", "Turdnian", "Soggy", "Dorksny", "Dagobutt", "Highrule" };
    /// <summary>
    /// Eleven creature kinds, matching the creature % 11 cases in Regular.
    /// </summary>
    private static readonly string[] creatureNames = { "Rat", "Bat", "Beetle", "Toad", "Snake", "Wolf", "Imp", "Golem", "Spider", "Ghoul", "Knight" };
    private static readonly string[] minibossNames = { "Brute", "Shaman", "Warlord", "Abomination" };
    /// <summary>
    /// Runs in step with regionNames and gives each region's attack element.
    /// </summary>
    private static readonly Element[] regionElements = { Element.none, Element.stupid, Element.water, Element.earth, Element.earth, Element.fire, Element.water, Element.air, Element.@void, Element.holy, Element.water, Element.lightning, Element.air, Element.awesome };

    public static EnemyData GetEnemyData(int id)
    {
        EnemyData data = new EnemyData(id);
        switch (id)
        {
            case 1:
                data.name = "Wandering Mullet";
                data.desc = "A lost mullet looking for a head to live on.  It turns up everywhere.";
                // Uses creature 3's profile, so it deals magical damage off intelligence.
                Regular(data, 1, 3);
                data.baseMulletsReward = 3;
                data.lukMult = 2;
                data.fleeChance = 0.1f;
                return data;
            case 2:
                data.name = "Training Dummy";
                data.desc = "It doesn't fight back.  Much.";
                // Takes creature 7's profile, so it is Mech with 1.6 times HP and 0.7 times
                // agility.
                Regular(data, 1, 7);
                data.atkMult = 0.5;
                data.hasButt = false;
                return data;
            case 5000:
            case 5001:
            case 5002:
            case 5003:
                string[] rareNames = { "Golden Slime", "Shiny Beetle", "Gilded Golem", "Diamond Dragonfly" };
                data.name = rareNames[id - 5000];
                data.desc = "A rare and valuable creature that would rather run than fight.";
                // Ids 5000 to 5003 become levels 2, 5, 8 and 11, using creature profiles 0 to 3 in
                // order.
                Regular(data, 2 + (id - 5000) * 3, id - 5000);
                data.enemyType = EnemyType.rare;
                data.fleeChance = 0.3f;
                data.maxHPmult = 2;
                data.baseExpReward = 10;
                data.baseMulletsReward = 25;
                // Regular has already added the level's rarity 0 and 1 materials, so rares carry
                // three drop entries.
                data.dropTable.AddDrop(MaterialID(2 + (id - 5000) * 3, 4), 0.5);
                if (id == 5002) data.family = EnemyFamily.Mech;
                return data;
            case 100000:
                // Boss sets a default name and a minion list keyed to region 10; both are
                // overwritten below.
                Boss(data, 10, 95);
                data.name = "The ALPHA MULLET";
                data.desc = "The mullet of all mullets.  Business in the front, party in the back, doom all around.";
                data.mulMult = 3;
                data.minionID = new List<int>() { 100001, 100002, 100003, 100004, 100005 };
                return data;
            case 100001:
            case 100002:
            case 100003:
            case 100004:
            case 100005:
                string[] trialNames = { "Mullet Acolyte", "Mullet Zealot", "Mullet Guard", "Mullet Sage", "Mullet Berzerker" };
                data.name = trialNames[id - 100001];
                data.desc = "A devoted follower of the ALPHA MULLET.";
                // Offsets 0 to 4 take the first five creature profiles at region level 10.
                Regular(data, 10, id - 100001);
                data.mulMult = 1.5;
                return data;
        }

        // Checked before the split below, which would read these ids as level 60 and return null.
        if (id >= 6000 && id < 6100)
        {
            Chess(data);
            return data;
        }

        // Id 1395 gives level 13, slot 95 (a boss); id 812 gives level 8, slot 12 (an elite).
        int level = id / 100;
        int slot = id % 100;
        // Levels with no region give null.
        if (level < 1 || level >= regionNames.Length)
        {
            return null;
        }

        if (slot >= 90)
        {
            Boss(data, level, slot);
        }
        else if (slot >= 80)
        {
            Miniboss(data, level, slot - 80);
        }
        else
        {
            // Slots 0 to 10 map straight to a creature; from 11 up they wrap with % 11 and become
            // elites, so slot 11 is an Elite Rat and slot 12 an Elite Bat.
            int creature = slot <= 10 ? slot : slot % 11;
            data.name = regionNames[level] + " " + (slot > 10 ? "Elite " : "") + creatureNames[creature];
            data.desc = "A " + creatureNames[creature].ToLower() + " of the " + regionNames[level] + " lands.";
            Regular(data, level, creature);
            // Elites get 1.5 times HP and exp and 1.25 times attack on top of the creature
            // profile.
            if (slot > 10)
            {
                data.maxHPmult *= 1.5;
                data.atkMult *= 1.25;
                data.baseExpReward *= 1.5;
            }
        }
        return data;
    }

    private static int MaterialID(int level, int rarity)
    {
        // Material ids are 10000 + level × 100 + rarity, with the level clamped to 1 to 13: level
        // 4, rarity 2 gives 10402.
        if (level < 1) level = 1;
        if (level > 13) level = 13;
        if (level == 1) rarity = 0; // the first lands only have common materials
        return 10000 + level * 100 + rarity;
    }

    // a regular enemy; the creature kind sets its strengths
    private static void Regular(EnemyData data, int level, int creature)
    {
        data.enemyType = EnemyType.normal;
        // Levels past the table use index 0's element.
        data.attackElement = regionElements[level < regionElements.Length ? level : 0];
        data.damageStat = Stats.strength;
        data.baseExpReward = 1;
        data.baseMulletsReward = 1;
        // The % 11 lets Miniboss and Chess pass creature numbers above 10.
        switch (creature % 11)
        {
            case 0: // rats: quick and weak
            case 1:
                data.agiMult = 1.3;
                data.maxHPmult = 0.8;
                data.attackSpeed = 0.5f;
                break;
            case 2: // beetles: armored
                data.defMult = 1.4;
                data.block = 1.5f;
                break;
            case 3: // toads: spit magic
                data.damageType = DamageType.magical;
                data.damageStat = Stats.intelligence;
                data.intMult = 1.3;
                break;
            case 4: // snakes: quick strikers
                data.perMult = 1.2;
                data.defaultStatusEffects.Add(new StatusEffect(StatusEffects.haste, 1));
                break;
            case 5: // wolves: hit twice
                data.attacks = 2;
                data.atkMult = 0.8;
                break;
            case 6: // imps: psionic tricksters
                data.damageType = DamageType.psionic;
                data.damageStat = Stats.mulletude;
                data.mulMult = 1.3;
                data.hasButt = true;
                break;
            case 7: // golems: slow and sturdy constructs
                data.family = EnemyFamily.Mech;
                data.maxHPmult = 1.6;
                data.agiMult = 0.7;
                data.hasButt = false;
                break;
            case 8: // spiders: hit several heroes
                data.attackTargets = 2;
                data.atkMult = 0.75;
                break;
            case 9: // ghouls: the dead that keep coming back
                data.family = EnemyFamily.Undead;
                data.rezTime = 20;
                data.sptMult = 1.3;
                break;
            case 10: // knights: all round
                data.atkMult = 1.2;
                data.defMult = 1.2;
                data.baseExpReward = 1.5;
                break;
        }
        if (level == 11 && creature % 11 == 10)
        {
            data.family = EnemyFamily.Mech; // the knights of the theme park and beyond are robots
        }
        // Everything built on Regular, including minibosses, bosses and chess pieces, gets rarity
        // 0 and rarity 1 materials at 10% and 3%.
        data.dropTable.AddDrop(MaterialID(level, 0), 0.1);
        data.dropTable.AddDrop(MaterialID(level, 1), 0.03);
    }

    private static void Miniboss(EnemyData data, int level, int which)
    {
        // which 0 uses the bat profile, 1 the snake, 2 the golem, 3 the knight, and 4 wraps to the
        // beetle; only the values set below are overwritten, so traits such as the golem's Mech
        // family or the snake's haste stay.
        Regular(data, level, which * 3 + 1);
        data.name = regionNames[level] + " " + minibossNames[which % minibossNames.Length];
        data.desc = "A hulking leader of the " + regionNames[level] + " creatures.";
        data.enemyType = EnemyType.miniboss;
        data.maxHPmult = 3;
        data.atkMult = 1.5;
        data.defMult = 1.3;
        data.attacks = 2;
        // Clears any revive time the profile set.
        data.rezTime = 0;
        data.baseExpReward = 5;
        data.baseMulletsReward = 5;
        // Only the second miniboss of a group is flagged: slot 81 in a region, or 6021 among the
        // chess pieces.
        data.buffer = which == 1;
        data.dropTable.AddDrop(MaterialID(level, 2), 0.25);
    }

    private static void Boss(EnemyData data, int level, int slot)
    {
        // Every boss starts from the knight profile, so level 11 bosses become Mech through
        // Regular's level 11 check.
        Regular(data, level, 10);
        data.enemyType = EnemyType.boss;
        data.maxHPmult = 8;
        data.atkMult = 2;
        data.defMult = 1.5;
        data.attacks = 2;
        data.attackTargets = 2;
        data.aoe = true;
        data.rezTime = 0;
        data.baseExpReward = 20;
        data.baseMulletsReward = 20;
        data.fleeChance = 0;
        // The region's slots 5, 9 and 10: level 3 gives 305, 309 and 310.
        data.minionID = new List<int>() { level * 100 + 5, level * 100 + 9, level * 100 + 10 };
        data.dropTable.AddDrop(MaterialID(level, 3), 0.5);
        data.dropTable.AddDrop(MaterialID(level, 4), 0.1);
        // Names go by the full id, so two bosses in one region (995 and 996, 1395 and 1396) share
        // the stats above and differ only in name and the tweaks here.
        switch (data.id)
        {
            case 195: data.name = "King Turd"; data.desc = "Ruler of the Turdtorial, and very proud of it."; break;
            case 295: data.name = "The Slime Queen"; data.desc = "Every slime answers to her.  Every slime is also part of her."; break;
            case 390: data.name = "Paranoidor the Watcher"; data.desc = "It has been watching you.  It is always watching."; break;
            case 495: data.name = "Three-Eyed Willy"; data.desc = "The third eye is for spotting treasure, and intruders."; break;
            case 595: data.name = "The Despair Drake"; data.desc = "A swamp dragon whose breath smells worse than it burns."; break;
            case 695: data.name = "The Frost Giant"; data.desc = "Cold, huge and grumpy."; break;
            case 795: data.name = "Anakid Landjogger"; data.desc = "A masked menace with a breathing problem and a mustard habit."; break;
            case 895: data.name = "The Dark Lord of Isenturd"; data.desc = "He sees everything from his tower, mostly the bathroom."; break;
            case 995: data.name = "The Parasmell King"; data.desc = "The undead king of the ruins."; data.family = EnemyFamily.Undead; data.rezTime = 60; break;
            case 996: data.name = "The Pale Witch"; data.desc = "Her winter never ends, and neither does her cackling."; break;
            case 1095: data.name = "The Moist Kraken"; data.desc = "A damp horror of the deep."; break;
            case 1195: data.name = "The Mech Mucus Master"; data.desc = "A giant robot made of gears and goo."; data.family = EnemyFamily.Mech; data.hasButt = false; break;
            case 1290: data.name = "Yodork"; data.desc = "Small, green, and very annoying to fight he is."; break;
            case 1395: data.name = "Ganondork"; data.desc = "The king of evil, or at least of bad smells."; break;
            case 1396: data.name = "The Lost Woods Stalker"; data.desc = "Nobody who followed it came back."; break;
            default: data.name = regionNames[level] + " Overlord"; data.desc = "The ruler of the " + regionNames[level] + " lands."; break;
        }
        // Slots 90 and 96 switch to magical damage off intelligence, for example 390, 996 and
        // 1290.
        if (slot == 96 || slot == 90)
        {
            data.damageType = DamageType.magical;
            data.damageStat = Stats.intelligence;
        }
    }

    // the chess creatures of Checkmate: pawns to kings
    private static void Chess(EnemyData data)
    {
        string[] pieceNames = { "Pawn", "Pawn", "Knight", "Knight", "Bishop", "Bishop", "Rook", "Rook" };
        int slot = data.id - 6000;
        // Slot 30 is the Black King and every slot from 31 up the White Queen; both are region 8
        // bosses whose names and minions are replaced.
        if (slot >= 30)
        {
            Boss(data, 8, 95);
            data.name = slot == 30 ? "The Black King" : "The White Queen";
            data.desc = "The ruler of the board.  Checkmate is not an option.";
            data.minionID = new List<int>() { 6000, 6001, 6002, 6003 };
            return;
        }
        // Slots 20 to 29 are minibosses: slot 20 is named Castle Crusher and the rest Mad Bishop,
        // and slot 21 gets the buffer flag.
        if (slot >= 20)
        {
            Miniboss(data, 8, slot - 20);
            data.name = slot == 20 ? "Castle Crusher" : "Mad Bishop";
            data.desc = "A chess piece that refuses to stay on its square.";
            data.family = EnemyFamily.Mech;
            data.hasButt = false;
            return;
        }
        // Pieces use creature profiles from 3 upward, wrapping past 10, so slot 0 takes the toad
        // profile and deals magical damage.
        Regular(data, 8, slot + 3);
        // Even slots are Black and odd slots White, and piece names repeat every eight slots: slot
        // 2 is a Black Knight, slot 9 a White Pawn.
        data.name = (slot % 2 == 0 ? "Black " : "White ") + pieceNames[slot % pieceNames.Length];
        data.desc = "A living chess piece that moves only the way it's allowed to.";
        data.family = EnemyFamily.Mech;
        data.hasButt = false;
    }
}
