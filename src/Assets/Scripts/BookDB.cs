/*
 * Static catalogue of library books. GetBookIdList gives the ids in the order books are found, and
 * GetBookData builds a fresh BookData for one id from a switch, so each call returns a new object.
 * Every known book is a hero book with 40 chapters and an icon loaded from Resources by its id.
 * The switch then sets its name, text, the global modifier it boosts, whether that boost is a
 * multiplier or a flat amount, the size per level and the base time per chapter. The two methods
 * must stay in step, since an id with no case comes back as null.
 */
using System.Collections.Generic;
using UnityEngine;

// the books of the library; every book is studied by each hero on their own
public static class BookDB
{
    //the order books are found in
    public static List<int> GetBookIdList()
    {
        // A new list is built on each call, so a caller may sort or trim it without affecting
        // later results. Ids rise with gaps (501, 506 to 509 and others). All 27 listed ids have a
        // case in GetBookData, while the gap ids fall to its default and return null. Base time
        // per chapter never drops going down the list: 600 for the first five, then 1200, 1800,
        // 2400 and 3000 for five each, and 3600 for the last two.
        return new List<int> { 500, 502, 503, 504, 505, 510, 511, 512, 513, 514, 515, 516, 517, 518, 519, 520, 521, 525, 526, 528, 530, 534, 535, 536, 540, 542, 580 };
    }

    /// <summary>
    /// Returns null for any id not handled in the switch, including 0 and negative ids, so callers
    /// need a null check before using the result.
    /// </summary>
    public static BookData GetBookData(int id)
    {
        BookData data = new BookData();
        data.id = id;
        // Type and chapter count are set once here and no case overrides them, so every returned
        // book is a hero book of 40 chapters.
        data.type = BookType.hero;
        data.numChapters = 40;
        // The path is the folder plus the id, so id 512 loads the sprite at Icons/Library/512. If
        // no such sprite exists, Unity's Resources.Load returns null and the book is still
        // returned with no image. The load also runs for ids that end in the default case, before
        // null is returned.
        data.bookImage = Resources.Load<Sprite>("Icons/Library/" + id);
        // Each case fills the same seven fields. A new book case has to set all of them, because
        // the defaults above leave the name, texts and bonus unset.
        switch (id)
        {
            // Multiplier books pair ModType.mult with 0.005 per level and the xMultiplier display.
            // For example, 20 levels give 20 × 0.005 = 0.1 of studySpeed bonus.
            case 500:
                data.name = "Speed Reading for Dummies";
                data.flavorText = "Read faster.  Then read about reading faster.";
                data.bonusType = GlobalModTypes.studySpeed;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 600;
                break;
            case 502:
                data.name = "The Basics of Bashing";
                data.flavorText = "A thorough guide to hitting things with your regular attacks.";
                data.bonusType = GlobalModTypes.damageRegular;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 600;
                break;
            case 503:
                data.name = "Skillful Skills";
                data.flavorText = "Make every skill hurt a little more.";
                data.bonusType = GlobalModTypes.damageSkill;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 600;
                break;
            case 504:
                data.name = "Brawn Over Brains";
                data.flavorText = "Physical damage explained with lots of pictures.";
                data.bonusType = GlobalModTypes.damagePhysical;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 600;
                break;
            case 505:
                data.name = "Magic Missiles and You";
                data.flavorText = "An introduction to blowing things up with magic.";
                data.bonusType = GlobalModTypes.damageMagical;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 600;
                break;
            // First book of the 1200-per-chapter tier. The bonus per level stays at 0.005, so
            // later books take longer per chapter for the same gain per level.
            case 510:
                data.name = "Splash Zone";
                data.flavorText = "Hit the one behind the one you are hitting.";
                data.bonusType = GlobalModTypes.damageSplash;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 1200;
                break;
            case 511:
                data.name = "Taking a Punch";
                data.flavorText = "How to take regular attacks on the chin without losing the chin.";
                data.bonusType = GlobalModTypes.defendRegular;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 1200;
                break;
            // Stat books switch to ModType.flat with 0.5 per level and the flat display, so the
            // value is a plain amount: 10 levels give 5 points of strength.
            case 512:
                data.name = "Lift Heavy Things";
                data.flavorText = "Strength training for the literate hero.";
                data.bonusType = GlobalModTypes.strength;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1200;
                break;
            case 513:
                data.name = "Tough Love";
                data.flavorText = "Become harder to hurt, physically and emotionally.";
                data.bonusType = GlobalModTypes.toughness;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1200;
                break;
            case 514:
                data.name = "Thinking Real Good";
                data.flavorText = "A book about being smart, for the not yet smart.";
                data.bonusType = GlobalModTypes.intelligence;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1200;
                break;
            // Start of the 1800 tier. These are still flat stat books at 0.5 per level.
            case 515:
                data.name = "Spirit of the Mullet";
                data.flavorText = "Find your inner mullet.";
                data.bonusType = GlobalModTypes.spirit;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1800;
                break;
            case 516:
                data.name = "Fleet of Foot";
                data.flavorText = "Run fast, dodge faster.";
                data.bonusType = GlobalModTypes.agility;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1800;
                break;
            case 517:
                data.name = "Lucky Charms";
                data.flavorText = "Four leaf clovers, rabbit feet and other good luck stuff.";
                data.bonusType = GlobalModTypes.luck;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1800;
                break;
            case 518:
                data.name = "Learning to Learn";
                data.flavorText = "Pick up new tricks in half the time.";
                data.bonusType = GlobalModTypes.aptitude;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1800;
                break;
            case 519:
                data.name = "Business in the Front";
                data.flavorText = "The definitive history of the mullet.";
                data.bonusType = GlobalModTypes.mulletude;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 1800;
                break;
            // Start of the 2400 tier, which runs from 520 to 528.
            case 520:
                data.name = "Eyes in the Back of Your Head";
                data.flavorText = "Notice everything, trust nothing.";
                data.bonusType = GlobalModTypes.perception;
                data.modType = ModType.flat;
                data.bonusPerLevel = 0.5;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 2400;
                break;
            case 521:
                data.name = "Eat Your Vegetables";
                data.flavorText = "A healthy diet for a long (hit point) life.";
                data.bonusType = GlobalModTypes.maxHP;
                data.modType = ModType.flat;
                // maxHP is the only flat book at 1 per level, twice the rate of the stat books.
                data.bonusPerLevel = 1;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 2400;
                break;
            // The three xp books go back to multiplier bonuses at 0.005 per level.
            case 525:
                data.name = "Experience Is Everything";
                data.flavorText = "Learn more from every fight.";
                data.bonusType = GlobalModTypes.xpHero;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 2400;
                break;
            case 526:
                data.name = "Practice Makes Perfect";
                data.flavorText = "Get better at your day job.";
                data.bonusType = GlobalModTypes.xpActivity;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 2400;
                break;
            case 528:
                data.name = "Class Act";
                data.flavorText = "Level your class up faster.";
                data.bonusType = GlobalModTypes.xpClass;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 2400;
                break;
            // Start of the 3000 tier, which holds 530 through 540.
            case 530:
                data.name = "Hidden Talents";
                data.flavorText = "Discover talents you never knew you had.";
                data.bonusType = GlobalModTypes.talentPoints;
                data.modType = ModType.flat;
                // Talent points use the smallest flat rate: at 0.05 per level it takes 20 levels
                // to reach one whole point.
                data.bonusPerLevel = 0.05;
                data.upgradeDisplayType = UpgradeDisplayType.flat;
                data.baseTimePerChapter = 3000;
                break;
            case 534:
                data.name = "Critical Thinking";
                data.flavorText = "Make your critical hits extra critical.";
                data.bonusType = GlobalModTypes.damageCrit;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 3000;
                break;
            case 535:
                data.name = "Find the Weak Spot";
                data.flavorText = "Everyone has one.  Find it and hit it.";
                data.bonusType = GlobalModTypes.chanceCrit;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 3000;
                break;
            case 536:
                data.name = "Dodge This";
                data.flavorText = "Avoid getting hit with this one weird trick.";
                data.bonusType = GlobalModTypes.chanceDodge;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 3000;
                break;
            case 540:
                data.name = "Status Quo";
                data.flavorText = "Leave your enemies poisoned, burned and confused.";
                data.bonusType = GlobalModTypes.inflictStatusChance;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 3000;
                break;
            // The last two books, 542 and 580, are in the 3600 tier, the longest base time per
            // chapter in the catalogue.
            case 542:
                data.name = "Back From the Dead";
                data.flavorText = "Come back to life faster.  Written by a ghost.";
                data.bonusType = GlobalModTypes.speedRez;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 3600;
                break;
            case 580:
                data.name = "Diving Deep";
                data.flavorText = "Dungeon diving for beginners.";
                data.bonusType = GlobalModTypes.diveSpeed;
                data.modType = ModType.mult;
                data.bonusPerLevel = 0.005;
                data.upgradeDisplayType = UpgradeDisplayType.xMultiplier;
                data.baseTimePerChapter = 3600;
                break;
            // Any id without a case lands here. The partly filled data object is dropped and null
            // is returned.
            default:
                return null;
        }
        return data;
    }
}
