/*
 * Builds one dungeon encounter: flavour text, a hero drawn at random from the party, three options
 * that each test a stat, the scaled odds of each option, and, for the two trading types, a priced
 * award. The constructor calls GetDungeonChoice three times and passes in the choices made so far,
 * so later picks avoid stat checks already used. Each call rebuilds the whole candidate table for
 * the event type, shuffles it and returns the first candidate that fits. After the choices exist,
 * the event registers itself as the dungeon manager's current event, then scales each option's
 * base odds by a stat ratio and by dungeon, map and global multipliers.
 * GetRequiredAutomationChoice lets unattended play find the final-boss option that does not
 * retreat.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Marked Serializable, so the public fields below are the event's saved state. The bonus
/// multipliers computed during construction live only in locals; only their results, stored on each
/// choice, are kept.
/// </summary>
[Serializable]
public class DungeonEvent
{
    /// <summary>
    /// Decides which candidate table GetDungeonChoice builds. It also decides whether the
    /// constructor attaches a priced award, which happens only for the equipment vendor and the
    /// resource trader.
    /// </summary>
    public DungeonEventType dungeonEventType;
    /// <summary>
    /// Text comes from the static lookup; any type that lookup does not list gets an empty string.
    /// </summary>
    public string eventDescription;
    /// <summary>
    /// Drawn once in the constructor and passed to every GetDungeonChoice call, so all three
    /// choices name the same hero. Names are concatenated into the strings when each choice is
    /// built, so replacing or renaming this hero later does not change text already stored.
    /// </summary>
    public Hero choosingHero;
    /// <summary>
    /// Holds exactly three entries once the full constructor finishes; the parameterless
    /// constructor leaves it empty. Each entry is a separately built object, even when two entries
    /// show the same option.
    /// </summary>
    public List<DungeonChoice> choices = new List<DungeonChoice>();
    /// <summary>
    /// No method in this class assigns it.
    /// </summary>
    public EventResult eventResult;

    /// <summary>
    /// Mullet price, set by either award generator only when its withCost argument is true;
    /// otherwise it keeps whatever value it already had.
    /// </summary>
    public Resource resCost;
    /// <summary>
    /// Set by GenerateResourceAward to a resource scaled from the map's reward lists, the map level
    /// and a random multiplier.
    /// </summary>
    public Resource resAward;
    /// <summary>
    /// Set by GenerateEquipmentAward to a newly generated piece of equipment; it stays unset when
    /// the map's equipment droptable has no drops.
    /// </summary>
    public Item itemAward;

    /// <summary>
    /// Bare constructor: only the field initializers run. choices is an empty list, no hero is
    /// drawn, no odds are computed, and the dungeon manager's currentEvent is left untouched.
    /// </summary>
    public DungeonEvent()
    {
    }

    /// <summary>
    /// Builds a complete event in four steps whose order matters: draw the hero, fill three
    /// choices, register as the current event, then scale each choice's odds. The automation flag
    /// reaches every GetDungeonChoice call, so automated runs never receive the candidates that are
    /// added only when it is false. GM must expose an adventure with a party, a current map and a
    /// current dungeon, because each is dereferenced without a null check.
    /// </summary>
    public DungeonEvent(DungeonEventType type, GameManager GM, bool automation)
    {
        dungeonEventType = type;
        // A lookup by type; an unlisted type yields an empty string, not an exception.
        eventDescription = GetEventDescription(type);
        // Drawn before any choice is built, because GetDungeonChoice writes this hero's name into
        // option text and places the hero in affectedHeroes lists.
        choosingHero = GM.adventureMgr.adventureParty.RandomPartyHero(false, false);

        // Runs exactly three passes: each one adds a single non-null choice, so Count rises by one
        // per pass. Passing the growing list lets each new pick avoid the stat checks already
        // taken. Example: the first pick tests strength; the second must avoid strength and might
        // test luck; the third must avoid both and might test spirit.
        while (choices.Count < 3)
        {
            // GetDungeonChoice rebuilds every candidate from scratch on each call. Random fields
            // such as damage values and ambush times are therefore drawn again on every pass, even
            // for an option that is offered twice.
            DungeonChoice choice = GetDungeonChoice(type, choices, GM, choosingHero, automation);
            if (choice == null) //No choice left with a new stat check, so allow a repeat
            {
                // With an empty list the call takes the first-pick path, which ignores stat
                // checks. The four types with a fixed leading option (equipment vendor, final
                // boss, miniboss, resource trader) return that option again; the other types
                // return the first shuffled candidate. The automation flag is still passed, so a
                // repeat cannot bring back a gated option.
                choice = GetDungeonChoice(type, new List<DungeonChoice>(), GM, choosingHero, automation);
            }
            // choice is non-null here. The retry indexes the candidate list directly and never
            // returns null; an empty candidate list would already have thrown
            // ArgumentOutOfRangeException.
            choices.Add(choice);
        }

        // Kept ahead of the odds loop. Since the ratio is read through this reference, moving the
        // assignment below the loop would score the choices against whichever event was current
        // before.
        GM.dungeonMgr.currentEvent = this; //The stat ratio is read from the current event's choosing hero
        // The current map supplies both the milestone multipliers used here and the level used for
        // the trader and vendor awards below.
        Map map = GM.adventureMgr.curMap;
        // Product of three factors: the dungeon's own success increase, the map's dungeonSuccess
        // milestone value at its current explore progress, and the global dungeonEventSuccess
        // multiplier. Example: 1.1 × 1.2 × 1.0 = 1.32, which then multiplies every choice's base
        // success. It is computed once per event, not per choice, and is not stored.
        double successBonus = GM.dungeonMgr.currentDungeon.CalcEventSuccessIncrease() * map.GetData().GetMilestoneValue(ExploreMilestoneType.dungeonSuccess, map.explore)
            * GM.GetGlobalModValue(GlobalModTypes.dungeonEventSuccess, true, ModType.mult);
        // Same pattern for failure: three reduction factors are multiplied together and later
        // divide each base failure chance, so larger values mean fewer failures. Example: 1.0 ×
        // 1.25 × 1.2 = 1.5 turns a base failure of 0.3 into 0.2 before the stat ratio is applied.
        double failRedux = GM.dungeonMgr.currentDungeon.CalcEventFailReduction() * map.data.GetMilestoneValue(ExploreMilestoneType.dungeonFailRedux, map.explore)
            * GM.GetGlobalModValue(GlobalModTypes.dungeonEventFailRedux, true, ModType.mult);
        // Every stored choice, repeats included, is scaled by the same two event-wide factors plus
        // a ratio for the stat that choice tests.
        foreach (DungeonChoice choice in choices)
        {
            // Ratio for this choice's stat. A ratio above 1 raises success and lowers failure, and
            // a ratio below 1 does the reverse. Two choices testing the same stat get the same
            // ratio.
            double statRatio = GM.dungeonEventMgr.GetEventStatRatio(choice.statCheck);
            // Success grows linearly with the ratio and the bonus and is capped at 1; the float
            // base is widened to double. Example: base 0.4 with ratio 1.5 and bonus 1.2 gives
            // 0.72. With ratio 2 and bonus 1.5 the product would be 1.2, which is clipped to 1 and
            // leaves no room for failure.
            choice.calcSuccessChance = Math.Min(1, choice.successChance * statRatio * successBonus);
            // Failure is divided by both the ratio and the reduction, then capped at 1. Example:
            // base 0.3, ratio 1.5, reduction 1.2 gives about 0.1667. In double arithmetic a zero
            // divisor produces positive infinity, which Math.Min turns into 1.
            choice.calcFailChance = Math.Min(1, choice.failChance / statRatio / failRedux);
            // Failure only takes the share of outcomes that missed success: (1 − success) × fail.
            // Continuing the examples above, (1 − 0.72) × 0.1667 ≈ 0.0467 failure, leaving about
            // 0.233 for the neutral outcome. When success is capped at 1 this product is 0.
            choice.trueFailChance = (float)((1 - choice.calcSuccessChance) * choice.calcFailChance);
        }

        // Only the two trading types get a priced award; every other type leaves resCost, resAward
        // and itemAward unset. The awards do not depend on the odds computed above, so this step
        // could sit anywhere after the map is read.
        switch (type)
        {
            case DungeonEventType.equipmentVendor:
                // Equipment is generated one level above the map and priced in mullets. Example:
                // map level 5 gives level 6 equipment priced at 200 × 6 × a random 0.8–1.2, so
                // between 960 and 1440 mullets.
                GenerateEquipmentAward(map.mapLevel + 1, GM, true);
                break;
            case DungeonEventType.resourceTrader:
                // The resource award is sized from the map level with a multiplier between 1 and
                // 2, priced in mullets, and drawn from the completion rewards rather than the
                // unique dive rewards.
                GenerateResourceAward(map.mapLevel, 1, 2, GM, true, false);
                break;
        }
    }

    /// <summary>
    /// Picks a piece of equipment from the current map's drops as the event's item award, and optionally a mullet price for it
    /// </summary>
    public void GenerateEquipmentAward(int level, GameManager GM, bool withCost)
    {
        // The droptable comes from the current map, not from the level argument, so level affects
        // only the generated item and its price.
        Droptables equipDrops = GM.adventureMgr.curMap.GetEquipmentDroptable();
        if (equipDrops.drops.Count == 0) //Trials drop no equipment
        {
            // Returns before touching itemAward or resCost, so an equipment vendor on such a map
            // gets neither an item nor a price from this call.
            return;
        }
        // Builds a new Equipment from a random drop, the adventure feature and the requested
        // level; every call replaces any earlier item award.
        itemAward = new Equipment(equipDrops.GetRandomDrop(), GM, Feature.adventure, level);
        if (withCost)
        {
            // Price grows linearly with level: 200 mullets per level, times a random 0.8–1.2,
            // rounded with Math.Round's default round-half-to-even. Example: level 3 with a draw
            // of 1.05 gives 630 mullets.
            resCost = new Resource(ResourceType.mullets, Math.Round(200 * level * CustomFunx.GetRandomNumber(0.8, 1.2)));
        }
    }

    /// <summary>
    /// Picks one of the current map's reward resources as the event's resource award, and optionally a mullet price for it
    /// </summary>
    public void GenerateResourceAward(double level, double minMult, double maxMult, GameManager GM, bool withCost, bool uniqueReward)
    {
        // Reward options come from the current map's data, so the same level on different maps can
        // produce different resource types.
        MapData mapData = GM.adventureMgr.curMap.GetData();
        // uniqueReward chooses between the map's unique dive rewards and its completion rewards;
        // the constructor asks for completion rewards.
        List<Resource> options = uniqueReward ? mapData.uniqueDiveRewards : mapData.completionRewards;
        // An empty list falls back to a fixed base of 1000 mullets, so an award is still produced
        // on a map with no configured rewards. Example: level 3 with multiplier 1.5 then gives
        // 1000 × 0.1 × 3 × 1.5 = 450 mullets.
        Resource baseReward = options.Count > 0 ? CustomFunx.GetRandomItemInList(options) : new Resource(ResourceType.mullets, 1000);
        // One random multiplier is shared by the award and the price, so a generous award also
        // costs more.
        double mult = CustomFunx.GetRandomNumber(minMult, maxMult);
        // The award is 10% of the base amount per level, times the multiplier, rounded. Example:
        // base 500, level 4, multiplier 1.5 gives 500 × 0.1 × 4 × 1.5 = 300 of the base reward's
        // resource type. A new Resource is built, so the map's list entry keeps its amount.
        resAward = new Resource(baseReward.type, Math.Round(baseReward.amount * 0.1 * level * mult));
        if (withCost)
        {
            // The price ignores the base amount and depends only on level and the shared
            // multiplier: 50 × 4 × 1.5 = 300 mullets in the example above. It is skipped when
            // withCost is false, leaving resCost as it was.
            resCost = new Resource(ResourceType.mullets, Math.Round(50 * level * mult));
        }
    }

    /// <summary>
    /// The choice automation has to make whatever its odds - a boss has to be fought for the dungeon to be finished
    /// </summary>
    public DungeonChoice GetRequiredAutomationChoice()
    {
        // Only a final boss forces a choice; for every other type the method returns null at once.
        if (dungeonEventType != DungeonEventType.finalBoss)
        {
            return null;
        }
        // Scans in stored order and returns the first match. For a final boss built by the full
        // constructor, the first stored choice is the fixed loin-girding option, which never
        // retreats, so that option is what comes back.
        foreach (DungeonChoice choice in choices)
        {
            // Only the success and neutral outcome lists are checked; retreat in a failure list
            // would not disqualify a choice. The final-boss flee option puts retreat in its
            // success list and is therefore passed over.
            if (!choice.posConsequence.Contains(Consequences.retreat) && !choice.neutralConsequence.Contains(Consequences.retreat))
            {
                return choice;
            }
        }
        // Null when no stored choice passes the check, for example on an instance made with the
        // bare constructor, whose list is empty.
        return null;
    }

    /// <summary>
    /// Pure lookup with no state, callable without an instance.
    /// </summary>
    public static string GetEventDescription(DungeonEventType type)
    {
        switch (type)
        {
            case DungeonEventType.finalBoss:
                return "The big bad of this place is right in front of you, and it does not look happy to have visitors.";
            case DungeonEventType.miniBoss:
                return "A nasty looking brute blocks the way.  Not the boss, but it clearly wants to be.";
            case DungeonEventType.normalEnemies:
                return "A group of monsters is hanging around in here, picking their noses.";
            case DungeonEventType.secretPassage:
                return "One of the walls here looks a little off.  There might be a hidden passage behind it.";
            case DungeonEventType.statue:
                return "A creepy old statue stands in the middle of the room.  Its eyes seem to follow you around.";
            case DungeonEventType.orb:
                return "A glowing orb floats above a pedestal, humming quietly to itself.";
            case DungeonEventType.lair:
                return "You stumble into a monster lair full of bones, filth and something that might have been a sandwich.";
            case DungeonEventType.ticket:
                return "You found a dungeon ticket lying on the floor!  Finders keepers.";
            case DungeonEventType.cursedChest:
                return "A treasure chest sits here all alone, radiating a very cursed looking aura.";
            case DungeonEventType.resourceTrader:
                return "A shady trader has set up shop down here and wants to make a deal.";
            case DungeonEventType.equipmentVendor:
                return "A traveling merchant offers you a piece of equipment - for a price, of course.";
            case DungeonEventType.crystal:
                return "A huge crystal juts out of the wall, pulsing with a strange energy.";
            case DungeonEventType.mysteryDude:
                return "A mysterious stranger in a hooded cloak is waiting for you, as if they knew you were coming.";
            case DungeonEventType.teleport:
                return "Strange runes on the floor glow brightly - it looks like some kind of teleporter.";
            case DungeonEventType.campsite:
                return "You find an abandoned campsite with a fire pit that is still warm.";
            case DungeonEventType.sarcophagus:
                return "An ornate sarcophagus rests here.  Something inside it is scratching at the lid.";
            case DungeonEventType.distractedEnemies:
                return "Some enemies are here, but they are too busy arguing with each other to notice you.";
            case DungeonEventType.trap:
                return "This hallway is just a little too clean.  It is almost certainly trapped.";
            case DungeonEventType.investigateNoise:
                return "You hear a weird noise coming from around the corner.";
            case DungeonEventType.bridgeCrossing:
                return "A rickety bridge crosses a deep chasm, and a brute guarding it demands a toll to cross.";
            case DungeonEventType.randomMapEvent:
                return "Something is happening here.";
            // An unlisted type falls through to an empty string rather than an exception.
            default:
                return "";
        }
    }

    /// <summary>
    /// Builds every candidate option for the type from scratch, then picks one. With no earlier
    /// choices it returns the first candidate: a fixed leading option for four types, a shuffled
    /// one otherwise. With one or two earlier choices it returns the first shuffled candidate whose
    /// stat check differs from all of them, or null if none does. prevChoices is only read, and the
    /// choosingHero parameter is the hero whose name is written into the texts.
    /// </summary>
    public DungeonChoice GetDungeonChoice(DungeonEventType type, List<DungeonChoice> prevChoices, GameManager GM, Hero choosingHero, bool automation)
    {
        // Filled by exactly one switch branch. A type with no branch leaves it empty, and the
        // later possibles[0] then throws ArgumentOutOfRangeException.
        List<DungeonChoice> possibles = new List<DungeonChoice>();
        // Each branch appends choices that carry three outcome consequence lists (success,
        // neutral, failure), base success and fail chances, and the stat the constructor scales
        // them by. Three-element lists such as enemyStrength and preserveEvent follow the same
        // success, neutral, failure order; every odds figure below assumes a stat ratio and
        // bonuses of 1.
        switch (type)
        {
            // Bridge: up to seven candidates, six under automation. Two pairs share a stat:
            // mulletude (the intimidation and paying options) and aptitude (the two
            // bridge-whacking options). Since there are at least four distinct stats, the three
            // picks always differ in stat, so at most one of each pair is offered.
            case DungeonEventType.bridgeCrossing:
                // Strength check: 20% success, (1 − 0.2) × 0.25 = 20% failure, 60% neutral. Every
                // outcome carries voidCost. Neutral and failure both start a miniboss fight;
                // failure also applies the 1.25 regular-damage enemy buff and uses the highest
                // enemy strength here, 1.25.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "Powerful, schmowerful, no one tells us we can't cross a bridge.  " +
                        "Tell that douche to get lost or they'll be sorry!",

                        "You don't care how strong this wanker looks, you're not going to pay to cross a bridge.  " +
                        "Where would be next?  Mullet taxes?  Time to smash."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Looks like that douche was all talk and ran away.  Time to cross a bridge.",

                        "Seems like that stooge thought you'd just pay up.  Once it looked like you were going to fight them, they took off"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The living turd thinks hard about your words, but refuses to budge.  I guess a fight is inevitable.",

                        "You tell them to take a hike, but you're not sure if they understood or even heard you.  Fight time, I guess?"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The brigand sneers angrily and approaches... and gets even scarier up close.  " +
                        "Maybe you made a mistake itching for a fight?",

                        "Apparently, this thing is not used to being denied and is now super pissed off and coming to smash your " +
                        "teeth in!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.voidCost },
                    neutralConsequence = new List<Consequences>() { Consequences.voidCost, Consequences.miniboss },
                    negConsequence = new List<Consequences>() { Consequences.voidCost, Consequences.miniboss, Consequences.buffEnemies },

                    enemyBuffs = new List<Buff> { new Buff(GlobalModTypes.damageRegular, 1.25, 0, 1, EffectSource.Event) },

                    enemyStrength = new List<double>() { 1, 1.1, 1.25 },

                    successChance = 0.2f,
                    failChance = 0.25f,

                    statCheck = Stats.strength
                });
                // Toughness check on the choosing hero alone: 12% success and 0.88 × 0.2 = 17.6%
                // failure. damageValue is a fresh 0.6–0.9 draw each time the table is built.
                // Failure applies that damage and a dazed status to the listed hero, then fights
                // the miniboss at strength 1.2.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "That bridge is clearly not OSHA certified and lacks handrails.  " +
                        "Charge up there and try to bulldoze that dingus into the pit.",

                        "You notice that the bridge is not the most well made thing, and perhaps with a serious nudge (OK, a shove) " +
                        "your current problem might just fall away"
                    },

                    successResultDesc = new List<string>()
                    {
                        "That worked better than you could have hoped.  You can still hear the screams, though they are fading.  " +
                        "Still hasn't hit the bottom after 10 seconds.",

                        "One thing that hasn't changed in the world is gravity.  That thing fell for a bit, then you heard a loud " +
                        "crunchy splat, and now silence."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        choosingHero.name + " bounced off the guard and they both just stumbled a bit.  Well, I guess it is " +
                        "fighty fight time.",

                        "Before " + choosingHero.name + " could get close the guard readied their weapon and took up a balanced stance.  " +
                        "Well, time to crack skills."
                    },

                    failResultDesc = new List<string>()
                    {
                        choosingHero.name + " charges the brigand and... gets flattened on their butt, dazed and damaged.  I guess you're " +
                        "going to have to fight.",

                        choosingHero.name + " did their best, but not being a bridge guard by trade, they failed and got a dazing wallop " +
                        "for their troubles.  Now you get to fight."
                    },

                    posConsequence = new List<Consequences>() { Consequences.voidCost },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.voidCost },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusHeroes, Consequences.damage, Consequences.voidCost },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1) },
                    damageValue = CustomFunx.GetRandomNumber(0.6, 0.9),

                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.12f,
                    failChance = 0.2f,

                    statCheck = Stats.toughness
                });
                // Mulletude check with the lowest base success in this table, 5%. Failure is 0.95
                // × 0.15 = 14.25%, leaving about 81% neutral, which is a plain miniboss fight.
                // Failure adds dazed to the choosing hero, whose name is already fixed in the
                // failure text.
                possibles.Add(new DungeonChoice() // 3 
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "You're not terribly interested in paying to cross to bridge.  See if the turd guarding it wants to pay for " +
                        "you not to cave in their head with your fists."
                    },

                    successResultDesc = new List<string>()
                    {
                        "The guard was visibly shakan and taken aback, so much so that it decided it had better places to be right now.  " +
                        "Cool."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Surprisingly, the turd is uninterested in paying you, but it is down to fight.  So fight time I guess."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Turns out the turd is really good at throwing rocks, which you discover as one bounces off " + choosingHero.name + 
                        "'s head.  Time to be concussed and also fight."
                    },

                    posConsequence = new List<Consequences>() { Consequences.voidCost },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.voidCost },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusHeroes, Consequences.voidCost },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1) },

                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    successChance = 0.05f,
                    failChance = 0.15f,

                    statCheck = Stats.mulletude
                });
                // Paying option, also mulletude, so it and the intimidation option exclude each
                // other. Success uses payCheaperToll with auxValue 0.5, matching the half-back
                // text; neutral pays the full toll; failure pays and also spawns enemies at
                // strength 1.2. It lists payToll instead of voidCost. Odds: 10% success, 0.9 × 0.2
                // = 18% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    choiceDesc = new List<string>()
                    {
                        "A fight with a strong dude like that might not be smart right now, pay up, I guess"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The guard takes your resources, but then feels bad about how pathetic you look, so they give back half, explaining the friends " +
                        "and family discount and that they are your stepdad"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You paid up and were allowed to cross without being asked about your name, favorite color, or quest... how disappointing."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The brigand takes your money, and then sends some cronies after you once you cross the bridge anyway.  What a douche."
                    },

                    posConsequence = new List<Consequences>() { Consequences.payCheaperToll },
                    neutralConsequence = new List<Consequences>() { Consequences.payToll },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.payToll },

                    successChance = 0.1f,
                    failChance = 0.2f,

                    auxValue = 0.5f,

                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    statCheck = Stats.mulletude
                });
                // Added only when automation is false: this is the bridge option whose neutral
                // outcome is a retreat.
                if (!automation)
                {
                    // Spirit check with 4% base success. Failure is 0.96 × 0.2 = 19.2%, so the
                    // likely result, 76.8%, is the retreat. preserveEvent flags only that neutral
                    // outcome. Enemy strength is 1.1 even for success and neutral, and 1.2 for the
                    // failure fight.
                    possibles.Add(new DungeonChoice() // 6
                    {
                        choiceDesc = new List<string>()
                        {
                            "Maybe you don't need to cross that bridge right now.  " +
                            "I am sure there is another way around.  Retreat."
                        },

                        successResultDesc = new List<string>()
                        {
                            "The brigand looks sad that you didn't want to pay or fight, so they take their ball and go home.  Hey cool, " +
                            "now you can cross freely."
                        },

                        neutralResultDesc = new List<string>()
                        {
                            "The brigand leers at you and tosses some insults your way.  You escape with your life, but not your pride."
                        },

                        failResultDesc = new List<string>()
                        {
                            "Once you start backing away the brigand runs forward and attacks!  No chance to get away, now you have to fight."
                        },

                        posConsequence = new List<Consequences>() { Consequences.voidCost },
                        neutralConsequence = new List<Consequences>() { Consequences.retreat, Consequences.voidCost },
                        negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.voidCost },

                        preserveEvent = new List<bool> { false, true, false },
                        enemyStrength = new List<double>() { 1.1, 1.1, 1.2 },

                        successChance = 0.04f,
                        failChance = 0.2f,

                        statCheck = Stats.spirit
                    });
                }
                // Aptitude check in which every outcome fights the miniboss; only the terms
                // change. Success surprises and dazes the enemy with surpriseTime 1.5; failure
                // lets it ambush with ambushTime 1.4. Odds: 10% success, 0.9 × 0.15 = 13.5%
                // failure.
                possibles.Add(new DungeonChoice() // 7
                {
                    choiceDesc = new List<string>()
                    {
                        "You notice a spot where you could hit the bridge and it would at least temporarily destablilize, so you whack that " +
                        "spot already and hope for something good to happen"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The bridge shakes and the guard stumbles and falls on their face.  They didn't fall into the abyss, but at least " +
                        "you have the advantage for the fight."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The bridge wobbles a bit, but otherwise that maneuver did both jack and squat.  The brigand smirks and approaches.  " +
                        "Time to rumble."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The douche has better balance than you thought and ambushed the party before they could recover from that maneuver"
                    },

                    posConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.surprise, Consequences.statusEnemies, Consequences.voidCost },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.voidCost },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.ambushed, Consequences.voidCost },

                    enemyStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1) },
                    surpriseTime = 1.5f,
                    ambushTime = 1.4f,
                    enemyStrength = new List<double>() { 1, 1, 1.15 },

                    successChance = 0.1f,
                    failChance = 0.15f,

                    statCheck = Stats.aptitude
                });
                // Second aptitude option, so it and the previous one never appear together.
                // Success avoids combat and grants a ticket; failure fights a berzerk miniboss at
                // strength 1.15. Odds: 7.5% success, 0.925 × 0.1 = 9.25% failure, about 83%
                // neutral.
                possibles.Add(new DungeonChoice() // 8
                {
                    choiceDesc = new List<string>()
                    {
                        "You notice a spot where you could hit the bridge and it would temporarily destablilize, so you whack that spot already",
                        "The bridge is obviously not the sturdiest of bridges so perhaps you could give it a good kick and knock this tool off of it"
                    },

                    successResultDesc = new List<string>()
                    {
                        "AHHHHHHHHHHHHHHHHhhhhhhhhhh (fading away)!  Lol, dude should be more careful on a bridge.  Oh look, he dropped a " +
                        "ticket on his way down.",

                        "Dude just toppled over and fell off the bridge with nary a sound.  Must have been too stunned.  He did drop a ticket on " +
                        "the bridge, though, nice! "
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The bridge wobbles a bit, but otherwise that maneuver did both jack and squat.  The brigand smirks and approaches.  " +
                        "Time to rumble."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The only effect seems to be that the turd is now REALLY mad and coming to fight.  Uh oh."
                    },

                    posConsequence = new List<Consequences>() { Consequences.voidCost, Consequences.ticket },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.voidCost },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusEnemies, Consequences.voidCost },

                    enemyStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.berzerk, 1, 1) },
                    enemyStrength = new List<double>() { 1.05, 1, 1.15 },

                    successChance = 0.075f,
                    failChance = 0.1f,

                    statCheck = Stats.aptitude
                });
                break;
            // Crystal: seven candidates on seven different stats, none gated by automation, so any
            // three of them can be drawn.
            case DungeonEventType.crystal:
                // Strength check affecting the whole party list. Success repels enemies; failure
                // applies one randomNegative status with arguments 1.5 and 1.0. No outcome starts
                // a fight, so no enemyStrength list is given. Odds: 20% success, 0.8 × 0.2 = 16%
                // failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "That crystal is a blight, a cancer, and it must be stopped by smashing it to bits"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The crystal explodes... and covers the party with a dust that enemies don't seem to want to get near.  Nice!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The crystal is too tough to destroy totally, but you cracked it up pretty good and nothing has happened, so good, I guess?"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The crystal crumbles to dust... and that dust gets stirred up into the air and everyone breathes it and gets randomly messed up for the next little while."
                    },

                    posConsequence = new List<Consequences>() { Consequences.repelEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.randomNegative, 1.5f, 1.0f) },

                    successChance = 0.2f,
                    failChance = 0.2f,

                    statCheck = Stats.strength
                });
                // Toughness check with an even spread: 30% success, 0.7 × 0.5 = 35% failure, 35%
                // neutral. Success weakens enemies. Failure brings ordinary enemies at strength
                // 1.2 that ambush with ambushTime 1.5.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "Ram into the crystal in hopes you can break its connection with the ground and then stash it in a closet or something."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Once the crystal loses connection with the ground, it stops glowing and stops being so ominous.  It seems like it might " +
                        "have been making enemies stronger and now it is not!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The crystal falls over and proceeds to continue to do exactly nothing.  Totally worth it.  Carry on."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Immediately after the crystal snaps off, enemies swarm you.  Maybe it was keeping them away?"
                    },

                    posConsequence = new List<Consequences>() { Consequences.weakenEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.3f,
                    failChance = 0.5f,

                    ambushTime = 1.5f,

                    statCheck = Stats.toughness
                });
                // Spirit check for the choosing hero, who is named in the option and success text.
                // Success grants the random-type 1.15 buff from heroBuffs; failure calls a
                // miniboss at strength 1.2. Odds: 30% success, 0.7 × 0.3 = 21% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "Have " + choosingHero.name + " place their hand on the crystal and channel their spirit into it to try and understand " +
                        "what it does or what it wants."
                    },

                    successResultDesc = new List<string>()
                    {
                        "It just wants to be left alone to grow, tumor-like, forever.  So " + choosingHero.name + " does just that and it " +
                        "gives them a little boost for your next battle in return."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Dude, it is a crystal.  It doesn't do or want anything.  And just touching it made it crumble.  Nice job."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Welp, it wants you all dead and it has called a big baddy to try and make that so."
                    },

                    posConsequence = new List<Consequences>() { Consequences.buffHeroes },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss },

                    heroBuffs = new List<Buff> { new Buff(GlobalModTypes.random, 1.15, 0, 1, EffectSource.Event) },
                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.3f,
                    failChance = 0.3f,

                    statCheck = Stats.spirit
                });
                // Perception check. Success repels enemies, with auxValue 15; failure damages the
                // hero by a 1.2–1.5 damageValue drawn when the table is built. Odds: 40% success,
                // 0.6 × 0.4 = 24% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "Have " + choosingHero.name + " put their face right up on the thing and see if you can see anything " +
                        "interesting inside or figure out what exactly this thing is doing"
                    },

                    successResultDesc = new List<string>()
                    {
                        "It crystal shines brightly, imbuing " + choosingHero.name + " with what seems to be an anti-monster aura, " +
                        "then it goes dark and dead.  Good deal."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        choosingHero.name + " claims it showed them what they most wanted in the whole world, but they're not " +
                        "telling what that is.  The crystal seems dead and dormant now, so time to move on I guess."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Weirdly, the crystal quickly grew over " + choosingHero.name + "'s head and you had to smash the crystal to release " +
                        "them, hurting them some in the process."
                    },

                    posConsequence = new List<Consequences>() { Consequences.repelEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.damage },

                    successChance = 0.4f,
                    failChance = 0.4f,

                    damageValue = CustomFunx.GetRandomNumber(1.2, 1.5),
                    auxValue = 15f,

                    statCheck = Stats.perception
                });
                // Intelligence check. Success repels with auxValue 15; failure applies a
                // randomNegative status with arguments 2 and 1 to the choosing hero. Odds: 35%
                // success, 0.65 × 0.4 = 26% failure.
                possibles.Add(new DungeonChoice() // 5
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "Have " + choosingHero.name + " send a burst of magic into the crystal and see what it does... " +
                        "experiements and science, yay!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "It crystal lights up, then infuses the party with a weird glow that makes the rats and bugs in the " +
                        "room scurry away.  Maybe that'll work on monsters, too!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The magic caused the crystal to melt like a candle... wait a minute!  The crystal was made " +
                        "of wax!  Was this some sort of prank?"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The crystal absorbs the energy at first, but then spits it back out, but more dark and twisted, " +
                        "giving " + choosingHero.name + " a nasty surprise"
                    },

                    posConsequence = new List<Consequences>() { Consequences.repelEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect( StatusEffects.randomNegative, 2, 1 ) },

                    successChance = 0.35f,
                    failChance = 0.4f,

                    auxValue = 15f,

                    statCheck = Stats.intelligence
                });
                // Aptitude check affecting the whole party. Neutral is not harmless here: it
                // starts an ordinary fight with enemyStrength 1 in every slot. Failure damages by
                // a fresh 1.2–1.5 draw. Odds: 33% success, 0.67 × 0.33 ≈ 22.1% failure, about
                // 44.9% for the fight.
                possibles.Add(new DungeonChoice() // 6
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Have " + choosingHero.name + " gently bang on this thing, trying to get it to vibrate and see what might " +
                        "happen with the right resonance"
                    },

                    successResultDesc = new List<string>()
                    {
                        "A melodic resonance is reached and the crystal seems to maintain it.  Looks like enemies hate it and they'll be " +
                        "more likely to leave you alone for a while."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The banging drew a curious band of dungeon dwellers.  They aren't super hostile, but they are blocking the " +
                        "way out, so I guess it is smash time."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The crystal starts vibrating... and then more and more and more until it shatters, skewering the whole party with shards and doing damage."
                    },

                    posConsequence = new List<Consequences>() { Consequences.repelEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.damage },

                    successChance = 0.33f,
                    failChance = 0.33f,
                    enemyStrength = new List<double>() { 1, 1, 1 },

                    damageValue = CustomFunx.GetRandomNumber(1.2, 1.5),
                    auxValue = 15f,

                    statCheck = Stats.aptitude
                });
                // Luck check for leaving the crystal. preserveEvent flags only the neutral
                // outcome, whose consequence list is none. Success (5%) buffs the party; failure
                // is 0.95 × 0.1 = 9.5% and damages the whole party by a 1.1–1.4 draw.
                possibles.Add(new DungeonChoice() // 7
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "This thing could help you or hurt you, so just leave it alone and maybe come back later"
                    },

                    successResultDesc = new List<string>(){
                        "Before you could leave, the crystal bathes the party with a buffing glow... I guess it appreciated being left alone?"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "If a crystal could be sad, this crystal would be sad.  But it sits there and does nothing."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The crystal seems to sense your intentions to leave it alone and to ensure at least a bit of it goes with you, it blows up and " +
                        "and some of its shards embed themselves into your tender bits."
                    },

                    posConsequence = new List<Consequences>() { Consequences.buffHeroes },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.damage },

                    heroBuffs = new List<Buff> { new Buff(GlobalModTypes.random, 1.15, 0, 1, EffectSource.Event) },
                    preserveEvent = new List<bool> { false, true, false },

                    successChance = 0.05f,
                    failChance = 0.1f,

                    damageValue = CustomFunx.GetRandomNumber(1.1, 1.4),

                    statCheck = Stats.luck
                });
                break;
            // Campsite: four options on four stats, none gated, so three of the four are offered.
            // Outcomes that rest carry an auxValue, and the weaker ones add halveAux or quarterAux
            // beside rest.
            case DungeonEventType.campsite:
                // Strength check for resting without a guard, affecting everyone. auxValue 120
                // goes with rest, and neutral adds halveAux. Failure starts a miniboss fight at
                // strength 1.2 and applies dazed (1, 1) and sleep (2, 0.5). Odds: 20% success, 0.8
                // × 0.3 = 24% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Let everyone have a rest, if any enemies come around, the party doesn't need notice, they're " +
                        "strong enough to handle whatever",
                        "Let everyone rest, no guard are necessary.  The party is obviously strong and enemies will stay away for their own safety."
                    },

                    successResultDesc = new List<string>()
                    {
                        "No enemies come around and the whole party is able to get some nice rest.  Wow.",
                        "If any enemies came creeping around, you didn't notice.  Though " + choosingHero.name + " seems to have some monster drool in their hair.  Gross."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Rest happened, but everyone was nervous about not having a lookout " +
                        "that it wasn't exactly high quality rest",

                        "Everyone got a bit of rest, but before long you heard rumblings of nearby monsters so you decided to get a move on"
                    },

                    failResultDesc = new List<string>()
                    {
                        "As soon as everyone fell asleep a miniboss charged in and started " +
                        "swinging.  The campsite is destroyed and the party is sleepy and dazed and now has to fight.",

                        "Unfortunately, some fungus grows here that makes people sleepy and dazed.  And to top it off, here comes a giant monster to ruin the " +
                        "campsite and smash your face."
                    },

                    posConsequence = new List<Consequences>() { Consequences.rest },
                    neutralConsequence = new List<Consequences>() { Consequences.halveAux, Consequences.rest },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1), new StatusEffect(StatusEffects.sleep, 2, 0.5f) },
                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.2f,
                    failChance = 0.3f,

                    auxValue = 120,

                    statCheck = Stats.strength
                });
                // Toughness check. affectedHeroes is a random pick of party size minus two heroes,
                // for example 2 of a 4-hero party, fixed when the table is built. auxValue 60 is
                // half that of the other resting options; neutral adds halveAux and failure adds
                // quarterAux plus dazed and sleep. Odds: 70% success, 0.3 × 0.15 = 4.5% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.RandomPartyHeroes(GM.adventureMgr.adventureParty.heroes.Count - 2, false),
                    choiceDesc = new List<string>()
                    {
                        "Assign two (one if party size is 3 or less) lookouts to be extra safe in case of monster incursions.  " +
                        "If you have only 1 party member, this choice is pointless BTW"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The few enemies that poked around were scared off by the guards and the ones resting were undesturbed",
                        "The resting heroes got some rest and the others got a raw deal, but that's the job"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Between the echoing monster farts and noise the lookouts made, the resting heroes barely got any sleep, but it was better than nothing",
                        "The biggest barrier to resting around here is the smell, and with how bad it is, the resting heroes only got a bit of sleep.  At least it's something."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The whining and complaining of the guards kept the others up for most of the time " +
                        "and no one really got much of a rest and now everyone is sleepy.",

                        "The guards spent the whole night having a fart contest and kept the others mostly awake.  Now everyone is dazed, sleepy, and cranky."
                    },

                    posConsequence = new List<Consequences>() { Consequences.rest },
                    neutralConsequence = new List<Consequences>() { Consequences.halveAux, Consequences.rest },
                    negConsequence = new List<Consequences>() { Consequences.quarterAux, Consequences.rest, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1), new StatusEffect(StatusEffects.sleep, 1, 1) },

                    successChance = 0.7f,
                    failChance = 0.15f,

                    auxValue = 60,

                    statCheck = Stats.toughness
                });
                // Aptitude check with traps; ambushTime is a 1.2–1.5 draw cast to float. Failure
                // fights ambushing enemies at strength 1.15 and adds confused and sleep (1, 0.5).
                // auxValue 120 pairs with rest as in the unguarded option. Odds: 50% success, 0.5
                // × 0.2 = 10% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Rig up some traps and deterrents to keep enemies away while you sleep.  If any bold ones " +
                        "come around, at least you'll have some notice before you have to fight."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Your rigs worked and kept any nasty surprises away while you rested.  Talk about bright eyed and bushy tailed!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Traps kept going off and having to be reset, so sleep really sucked, but it was better than nothing"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Turns out the enemies around here are craftier than you gave them credit for and they snuck up on " +
                        "you despite the traps.  The heroes are sleepy and confused."
                    },

                    posConsequence = new List<Consequences>() { Consequences.rest },
                    neutralConsequence = new List<Consequences>() { Consequences.halveAux, Consequences.rest },
                    negConsequence = new List<Consequences>() { Consequences.ambushed, Consequences.statusHeroes, Consequences.enemies },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.confused, 1, 1), new StatusEffect(StatusEffects.sleep, 1, 0.5f) },
                    enemyStrength = new List<double>() { 1, 1, 1.15 },

                    successChance = 0.5f,
                    failChance = 0.2f,

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.2, 1.5),
                    auxValue = 120,

                    statCheck = Stats.aptitude
                });
                // Luck check for moving on. Only the success outcome is flagged in preserveEvent,
                // and its consequence is none. Failure calls a miniboss at strength 1.2. Odds: 70%
                // success, 0.3 × 0.4 = 12% failure, 18% neutral.
                possibles.Add(new DungeonChoice() // 4
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Now is not the time to rest - maybe you can come back here later, though."
                    },

                    successResultDesc = new List<string>()
                    {
                        "You leave the campsite intact and undisturbed.  It'll be here the next time you come around."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Just before you turn away, a giant slug-like creature that was chilling on the ceiling spewed " +
                        "gross slime all over the room.  I guess there is no camping here... ever."
                    },

                    failResultDesc = new List<string>()
                    {
                        "While you were standing around thinking about it, a giant monster came around to pick a fight.  " +
                        "I doubt this will be a good place to rest afterwards."
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss },

                    preserveEvent = new List<bool> { true, false, false },
                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.7f,
                    failChance = 0.4f,

                    statCheck = Stats.luck
                });
                break;
            // Cursed chest: four options on four stats. Three of them end failure in
            // cursedChestBattle, paired with afterCombatMessage and its loot text.
            case DungeonEventType.cursedChest:
                // Agility check. Success is bigTreasure with auxValue drawn from 18–22, roughly
                // twice the careful option's 8–12. Failure is the chest battle at strength 1.1.
                // Odds: 40% success, 0.6 × 0.6 = 36% failure, only 24% neutral.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "It is just a chest, nothing to be afraid of.  Open that thing already!",
                        "What do you do with chests?  You open them!  I don't know why this is even a debate."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Oh look, loot!  You were right, nothing to be afraid of at all, except maybe free riches!",
                        "Would you look at that, treasure!  Take that, fraidy cats!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Maybe someone got to the contents before you?  Whatever, dumb empty chest is dumb and empty.",
                        "Empty chest, empty chest, why fore art thou so empty?  Because you're stupid, that's why."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Once you touched the chest it was swallowed up by a giant ground beast you now have to fight.  " +
                        "Who could have forseen this?",
                        "Before you could even touch the chest, a beast rises from the ground, swallowing it and attacking the party!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.bigTreasure },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.cursedChestBattle },

                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    successChance = 0.4f,
                    failChance = 0.6f,

                    afterCombatMessage = true,
                    auxValue = CustomFunx.GetRandomNumber(18.0, 22.0),
                    afterCombatMessageContent = "You managed to slay that hellish thing, whatever it was, and hey look, some loot for your trouble!",

                    statCheck = Stats.agility
                });
                // Aptitude check for careful opening. Success is smallTreasure with an 8–12
                // auxValue; failure is the chest battle at strength 1.2 followed by the loot
                // message. Odds: 60% success, 0.4 × 0.5 = 20% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "Investigate the chest thoroughly.  Nothing seems amiss about it.  Go ahead and open it slowly and carefully",

                        "Carefully examine the chest.  Aside from its demonic appearance, it appears to be a regular chest.  Open it carefully."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Being slow and careful allowed you see the trap that would release something nasty if it was opened all the way.  " +
                        "You're still able to sneak some treasure out throught the crack.",

                        "Nice job being careful - the chest had a nasty surprise for anyone opening all willy nilly.  " +
                        "You were able to squeeze some loot out wihtout triggering the trap."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "No matter how slow you go it isn't going to make this empty worthless chest and less empty and worthless.  What a waste of time.",

                        "Better safe than sorry, I guess, but in this case you're both safe and left with a sorry empty chest"
                    },

                    failResultDesc = new List<string>()
                    {
                        "You know what is dumb?  Trying to be careful with a CURSE.  The chest sank into the bowels of the underworld " +
                        "and released a monster you now have to fight.",

                        "People in horror movies are often careful... ok, well, they're usually dumb, too.  Just like you messing with " +
                        "that chest and now having to fight this horrid monster!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.smallTreasure },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.cursedChestBattle },

                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    afterCombatMessage = true,
                    auxValue = CustomFunx.GetRandomNumber(8.0, 12.0),
                    afterCombatMessageContent = "You managed to slay that hellish thing, whatever it was, and hey look, some loot for your trouble!",

                    statCheck = Stats.aptitude
                });
                // Luck check for walking past. Success carries advance plus voidItem and
                // voidResource and is the outcome flagged in preserveEvent. Neutral voids the item
                // and resource without advancing. Failure meets enemies at strength 1.25. Odds:
                // 75% success, 0.25 × 0.3 = 7.5% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Chest?  More like portal to the underworld.  No thanks, let's walk far around this thing.",

                        "I'd rather hang out naked inside a gelatinous cube that open that thing.  Hard pass."
                    },

                    successResultDesc = new List<string>()
                    {
                        "You stayed as far away from this thing as you could... and nothing happened as you left it behind.  Whew!",

                        "As you creeped around the chest, keeping your distance, a whole bunhc of nothing happened and the chest remained there... all chesty and still"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "As you carefully worked your way around the chest you noticed that it was actually made of cardboard.  What a lame prank.",

                        "Originally, the chest looked pretty manacing, but from the side you can tell it is a fake chest, inflated to a large size by silcone and botox"
                    },

                    failResultDesc = new List<string>()
                    {
                        "In your haste to avoid the chest, you came upon a group of enemies that look pretty tough!",

                        "You were so concerned about avoiding that chest that you failed the notice the group of enemies ready to eat your face!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.advance, Consequences.voidItem, Consequences.voidResource },
                    neutralConsequence = new List<Consequences>() { Consequences.voidItem, Consequences.voidResource },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    preserveEvent = new List<bool> { true, false, false },
                    enemyStrength = new List<double>() { 1, 1, 1.25 },

                    successChance = 0.75f,
                    failChance = 0.3f,

                    statCheck = Stats.luck
                });
                // Strength check for smashing the chest. Success is smallTreasure; failure is the
                // chest battle at strength 1.25 with the after-combat message. Odds: 40% success,
                // 0.6 × 0.5 = 30% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    choiceDesc = new List<string>()
                    {
                        "Show the chest who is boss and preemptively clobber that cursed thing with your weapon",

                        "Why open a chest when you can destroy a chest?  If there is anything worstwhile inside, it'll survive a little smashing"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The relatively ordinary chest was smashed into bits along with the super rare awesome legendary extreme mega rad equipment that was in it, " +
                        "but some resources survived the ordeal.",

                        "The maybe cursed maybe ordinary chest was totally destroyed, but a little bit of the resources it contained survived.  At least that's something."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "What did the chest ever do to you?  Whatever was in it is now smashed to bits along with the chest.  Nothing to see here, time to move on.",

                        "That poor chest now rests in peace in the squalor of this gross place.  So does whatever it contained, mangled though it may be.  Nothing useful, certainly."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The giant monster using that chest as a trap didn't appreciate the love tap you just gave it and emerged from " +
                        "the group ready to party!",

                        "That chest was covering a monster hole that was using it as bait and you fell for it!  Yikes, this thing is gnarly!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.smallTreasure },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.cursedChestBattle },

                    afterCombatMessage = true,
                    enemyStrength = new List<double>() { 1, 1, 1.25 },

                    successChance = 0.4f,
                    failChance = 0.5f,

                    afterCombatMessageContent = "You managed to slay that hellish thing, whatever it was, and hey look, some loot for your trouble!",

                    statCheck = Stats.strength
                });
                break;
            // Distracted enemies: four options on four stats. A second random hero is drawn
            // partway through and named in two of the failure texts.
            case DungeonEventType.distractedEnemies:
                // Intelligence check in which every outcome is a fight: success adds surprise,
                // failure adds ambush. Both times are float casts of random draws, 1.25–1.45 and
                // 1.45–1.75, redrawn on every table build. Odds: 50% success, 0.5 × 0.4 = 20%
                // failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "Charge while yelling curses and epithets with lots of syllables and hope to confuse the enemies and take them by surprise",

                        "Use your authoritative voice to start ordering the enemies to do a bunch on contradictory stuff so you can get the jump on them"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Your tactic worked, the enemies were surprised and panicked and tripped over each other trying to prepare for your attack.",

                        "That worked better than you could hoped.  The enemies are totally frazzled and ready to be destroyed."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You startled the enemies a tad, but they recovered fast enough to not give you any sort of advantage.  Fair fight, booooo!",
                        
                        "You got a few quizzical looks, but other than that, no reaction.  I guess you have to fight fair this time.  Bummer."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Well, turns out the enemies knew you were there the whole time and this was a trap.  Now they have the drop on you.  Nice job.",

                        "You gave the enemies too much credit.  They're uber dumb, and they just immediately ambushed you once you made a noise with no thought whatsoever"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.surprise },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    surpriseTime = (float)CustomFunx.GetRandomNumber(1.25, 1.45),
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.45, 1.75),
                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.5f,
                    failChance = 0.4f,

                    statCheck = Stats.intelligence
                });
                // Separate RandomPartyHero draw, so this hero can differ from choosingHero. Its
                // name is written into this option's failure text and the sneaking option's
                // failure text.
                var person = GM.adventureMgr.adventureParty.RandomPartyHero(false, false);
                // Perception check on the separately drawn hero. Success grants a boost before the
                // fight; failure dazes that hero (1, 1). Odds: 60% success, 0.4 × 0.4 = 16%
                // failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = new List<Hero>() { person },
                    choiceDesc = new List<string>()
                    {
                        "While keeping your head on a swivel looking for traps and ambushes, head in there to crack some skulls",

                        "Stay alert for the possibility that this is a trap and advance to meet and terminate these douche canoes"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You spotted a partially hidden enemy that would have jumped you - your awareness kept you from being surprised and gave the party a little boost",

                        "Your cautious approach caused the planned ambush to be mistimed and fail, which gave the party a little morale boost to boot"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "There was no trap or ambush, just enemies ready for you to crack their skulls",

                        "The enemies immediately notice you and move to guard their snack from you.  You may have no interest in the snack, but you can't let them live."
                    },

                    failResultDesc = new List<string>()
                    {
                        "With all that looking around " + person.name + " missed the rock heading right for their skull, they'll be dazed for a bit during this battle",
                        
                        "Because they paying more attention to their surroundings than where they were going, " + person.name + " jogged " +
                        "face first into wall and will be dazed to start this battle"
                    },

                    posConsequence = new List<Consequences>() { Consequences.boost, Consequences.enemies },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1) },
                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.6f,
                    failChance = 0.4f,

                    statCheck = Stats.perception
                });
                // Agility check to sneak past. Only success avoids combat, with advance, and only
                // success is flagged in preserveEvent. Enemy strength is 1.1 in all three slots,
                // and failure ambushes for a 1.3–1.6 draw. Odds: 40% success, 0.6 × 0.5 = 30%
                // failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Attempt to sneak around them and hope that they will not notice your party while they are distracted " +
                        "by their quarrel and their... meal",
                        
                        "Stealthily stick to the walls and shadows to get around this quabbling gaggle and avoid the fight"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You manage to stay quiet despite the stench of rotting meat and sneak around the enemies and continue on your way",
                        
                        "You avoided dectection despite getting sprayed with various monster fluids during that very messy disagreement.  Keep on moving."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The enemies noticed you right away... probably because you only sorta smell like poop instead of totally like poop.  Time to make them pay (and maybe a shower).",

                        "Your attempt at stealth failed, but luckily the enemies took a few seconds to decide what to do, giving you time to preapre for combat"
                    },

                    failResultDesc = new List<string>()
                    {
                        "You snuck right into a perfect area for an ambush and now you have to fight at a disadvantage while still smelling that corpse.  Gross.",

                        person.name + " gagged as they got closer to the corpse and the enemies immediately pounced, ambushing the party.  Good job!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.advance },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    preserveEvent = new List<bool> { true, false, false },
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.3, 1.6),
                    enemyStrength = new List<double>() { 1.1, 1.1, 1.1 },

                    successChance = 0.4f,
                    failChance = 0.5f,

                    statCheck = Stats.agility
                });
                // Strength check for the choosing hero; every outcome fights at strength 1.1.
                // Success confuses the enemies (0.75, 1); failure ambushes for a 1.2–1.4 draw.
                // Odds: 50% success, 0.5 × 0.5 = 25% failure, 25% neutral.
                possibles.Add(new DungeonChoice() // 5
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "Barrel on in there and bonk the closest enemy on its nugget in hopes of causing confusion and disarray, then attack",

                        "With an intimidating shout, run in there and punch the closest enemy right in the face and use that distraction to attack"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The dumb enemies started bonking each other on the head and are now all confused and ready to be annihilated",

                        "That enemy got turned around and thought one of their own dudes did that and punched it, then all the enemies started punching each other and now they're all confused!  Killing time!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "That strike did basically nothing, but the enemies were slightly startled enough to give everyone time to prepare for combat",

                        "That thing's head is not a vulnerability, thus that was a waste of time.  Time for a brawl."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Turns out that enemy has a skull as hard as rock and was entirely unbothered, but now these enemies intend to bother you... a lot",

                        "Turns out these enemies are part of the Clan of the Bonk Head and you just fired them up and they instantly and ferociously attack, ambushing the party"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.statusEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    enemyStatusEffects = new List<StatusEffect>() { new StatusEffect( StatusEffects.confused, 0.75f, 1 ) },
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.2, 1.4),
                    enemyStrength = new List<double>() { 1.1, 1.1, 1.1 },

                    successChance = 0.5f,
                    failChance = 0.5f,

                    statCheck = Stats.strength
                });
                break;
            // Equipment vendor: four options on four stats. The polite decline is returned
            // directly on the first pick, so in the constructor it is always the first stored
            // choice, and the other three compete for the remaining two slots.
            case DungeonEventType.equipmentVendor:
                // Drawn before the first option, so it is redrawn on every call, even when the
                // early return below leaves it unused. It feeds both the haggling text and that
                // option's auxValue, so the quoted discount and the stored price factor come from
                // the same number.
                double randomPercent = CustomFunx.GetRandomNumber(0.1, 0.4);
                // Intelligence check for declining. Every outcome voids the item and the cost;
                // success also grants a ticket, and failure brings enemies at strength 1.2 and
                // then shows the after-combat message. Odds: 70% success, 0.3 × 0.3 = 9% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "Calmly explain to this dude why you're not in the market for new equipment right now.  Make sure he knows it is not him, it's you.",
                        
                        "Let the vendor know that, while the thing looks shiny and nice, you're a little busy trying to clear this dungeon and don't have time to haggle"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The dude appreciates your candor and gives you a coupon for a future visit.  " +
                        "After he departs, you look at the coupon and hey, it is actually a dungeon ticket!",

                        "The vendor is saddened, but he understands, shakes " + choosingHero.name + "'s hand, and departs.  " +
                        "When " + choosingHero.name + " looks at their hand, they see a dungeon ticket.  Score!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The vendor is sad and mutters about how he has five kids to feed and " +
                        "shuffles away.  Pretty good actor!",

                        "The vendor obviously thinks you're full of it, but there isn't much he can do besides look for some other losers to scam"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The vendor won't take no for an answer and calls for some of his friends to loosen your hold on your wallet!",
                        
                        "Looks like the \"vendor\" never expected to conduct a transaction - this was a distraction for monsters to come eat you!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.voidItem, Consequences.voidCost, Consequences.ticket },
                    neutralConsequence = new List<Consequences>() { Consequences.voidCost, Consequences.voidItem },
                    negConsequence = new List<Consequences>() { Consequences.voidCost, Consequences.voidItem, Consequences.enemies },

                    afterCombatMessage = true,
                    afterCombatMessageContent = "Looks like the vendor found a place to hide during that melee.  If you see him again he is not going to like it.",
                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.7f,
                    failChance = 0.3f,

                    statCheck = Stats.intelligence
                });
                // The first pick returns the decline unshuffled. Later picks rebuild the full
                // list, but the decline shares intelligence with that first choice, so the stat
                // filter skips it in the constructor's later calls.
                if ( prevChoices.Count == 0 )
                {
                    return possibles[0];
                }
                // Spirit check for buying outright. Success pays a cheaper toll with auxValue 0.9,
                // matching the 10% discount in the text, and grants the item. Failure pays the
                // toll, voids the item and spawns enemies at strength 1.2. Odds: 70% success, 0.3
                // × 0.3 = 9% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "What a great deal, go for it!  I'm sure it won't end up collecting dust on a shelf somewhere.",

                        "Wow, neat, actual garbage.  But it!  Buy it now!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Because you were so forthcoming with the cash money resources, the dude gave you 10% off.  Schwing!",

                        "The guy says he likes you, and because he likes you, he is giving you 10% off the purchase.  What a nice guy.  Hope he doesn't get eaten!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You paid up and got your thing as advertised with no shenanigans.  How unexpected!",

                        "You paid the agreed upon price and for the agreed upon thing.  How's that for super weird in this place and time."
                    },

                    failResultDesc = new List<string>()
                    {
                        "You pay up and the merchant turns to get your item... then looks back and smirks at you.  He runs away and " +
                        "before you can give chase, enemies suddenly attack.  Great, there is no way you are going to catch that guy.",

                        "You pay and the merchant's mouth gets stupid huge and he eats the resources and then turns into a bunch of monsters!  What is the deal?!?!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.payCheaperToll, Consequences.getItem },
                    neutralConsequence = new List<Consequences>() { Consequences.payToll },
                    negConsequence = new List<Consequences>() { Consequences.payToll, Consequences.voidItem, Consequences.enemies },

                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    successChance = 0.7f,
                    failChance = 0.3f,

                    auxValue = 0.9,

                    statCheck = Stats.spirit
                });
                // Mulletude check for haggling. auxValue is 1 minus the random discount, so a 0.25
                // draw gives 0.75, and the success text shows the same draw through
                // DisplayConversions.Percentage. Neutral still buys at the full toll; failure
                // voids item and cost and starts a miniboss fight at strength 1.2. Odds: 55%
                // success, 0.45 × 0.4 = 18% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Try to haggle with this dude and get that item for cheaper, but if not, buy it anyway",

                        "That price seems a tad high, try to get him to lower it a bit"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Your negotiation skills are up to snuff and you talk him down " + DisplayConversions.Percentage(randomPercent) + ".  Good job.",

                        "In order to get you to shut up and buy the thing, the dude lowered the price " + DisplayConversions.Percentage(randomPercent) + ".  Being annying works!."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The trader wouldn't budge, so you buy it for the original price.  It was worth a shot.",

                        "The trader says the price is firm, just like... uh, nevermind.  You buy it for full price and move along."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The trader is offended you would try such a thing when he is already offering such a good deal.  " +
                        "He storms off in a huff and is eaten by a miniboss nearby which you now get to fight.  Awesome.",
                        
                        "The trader is annoying by your pestering.  He calls his bodyguard to intimidate you, but instead it eats him, the equipment, and now is coming for you!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.payCheaperToll, Consequences.getItem },
                    neutralConsequence = new List<Consequences>() { Consequences.payToll, Consequences.getItem },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.voidItem, Consequences.voidCost },

                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    failChance = 0.4f,
                    successChance = 0.55f,

                    auxValue = 1f - randomPercent,

                    statCheck = Stats.mulletude
                });
                // Toughness check for walking away. Success voids the cost but still grants the
                // item; neutral voids both and retreats; failure voids both and spawns enemies at
                // strength 1.1, followed by the after-combat message. Odds: 50% success, 0.5 × 0.5
                // = 25% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    choiceDesc = new List<string>()
                    {
                        "This guy seems susper sus, tell him you're going to get your wallet and then get the heck out of there before he knocks you out and tries to harvest your liver",
                        
                        "This makes no sense, why is this dude here?  There are no customers down here.  How does he stay in business?  Best to get out of here."
                    },

                    successResultDesc = new List<string>()
                    {
                        "The dude senses your reluctance and tells you that you can just have the thing and bolts out the door.  That was... odd.",

                        "The merchant sees you about to leave and declares he is giving up and closing shop.  He takes everything but the equipment and leaves.  Hey, free stuff."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You go to \"get your wallet\" and run away.  He was surprised at this manuever and so you got away without incident.  Lucky!",
                        
                        "You tell him you heard your mom calling your name, and considering you're in a basement, that tracks, so he does nothing as you dart back out the door"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The salesman sees right through your ploy and doesn't take rejection nicely.  He calls his enforcers out to encourage you pay up... or die",
                        
                        "The salesman had no intention of doing anything other than distracting you while his goons come out to beat you up and rob you.  Time to teach a lesson."
                    },

                    posConsequence = new List<Consequences>() { Consequences.voidCost, Consequences.getItem },
                    neutralConsequence = new List<Consequences>() { Consequences.voidItem, Consequences.voidCost, Consequences.retreat },
                    negConsequence = new List<Consequences>() { Consequences.voidItem, Consequences.voidCost, Consequences.enemies },

                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    successChance = 0.5f,
                    failChance = 0.5f,

                    afterCombatMessage = true,
                    afterCombatMessageContent = "After defeating those goons the vendor is nowhere to be seen.  Too bad, you'd love to rearrange his face.",

                    statCheck = Stats.toughness
                });
                break;
            // Final boss: three options on three stats, and the flee option is not gated by
            // automation. Because the first option is fixed and the other two have distinct stats,
            // every final-boss event built by the constructor offers all three, the loin-girding
            // option first.
            case DungeonEventType.finalBoss:
                // Toughness check affecting the whole party; every outcome fights the boss.
                // Success adds boost, failure applies fear (1, 1), and enemy strength runs 1,
                // 1.02, 1.1. Odds: 60% success, 0.4 × 0.5 = 20% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Gird your loins for a fight and get in there, this is going to be hairy!",
                        
                        "This dude looks mean and tough - better gird those loins!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You girded those loins like a boss.  Those gigantic great gatsby girded loins now give the party a nice boost for this battle!",

                        "Good girding those loins!  Because you have girdiest of loins, the party gets a slight boost for the battle!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Because your loins were sufficiently girded, you entered combat with this monstrosity with a clear head.  Go smash some face!",
                        
                        "You did an adequate job girding those loins, so no one seems to have an unfair advantage in this fight"
                    },

                    failResultDesc = new List<string>()
                    {
                        "You did not gird your loins enough as you peed yourself a little when you got close to this thing and saw how " +
                        "terrifying it was.  Good luck not dying!",
                        
                        "Your not girded enough loins saw this monstrosity and shriveled right up to nothing.  Everyone is super afraid, but you have no choice but to fight!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.boss, Consequences.boost },
                    neutralConsequence = new List<Consequences>() { Consequences.boss },
                    negConsequence = new List<Consequences>() { Consequences.boss, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.fear, 1, 1) },
                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    statCheck = Stats.toughness
                });
                if ( prevChoices.Count == 0 )
                {
                    // Returns the fight option unshuffled, which makes it the first stored choice,
                    // the one GetRequiredAutomationChoice returns.
                    return possibles[0];
                }
                // Strength check with the same outcome structure as the first option, except that
                // failure dazes instead of frightening. Odds: 50% success, 0.5 × 0.4 = 20%
                // failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "This monstrosity is just bonkers, time to spaz out and wail on this thing and hope for the best!",

                        "This beefy beast is beefy!  Best course of action is to smash hard and smash long!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The thing was taken aback a bit by your intensity and that reaction has given your whole party a boost!",

                        "Morale is a real thing, and wding into battle with confidence and mojo has given the party a boost!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The bonkers beefy boss is nonplussed by your aggression.  But you are nonplussed by its nonplussedness, so let's fight!",
                        
                        "With a sigh, the boss calls over its minions and seems resigned to the fight - not at all intimidated"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The monster lashed out and tripped your whole party, dazing everyone.  Whoops!",
                        
                        "The monster roared as you approach and the sound, but probably more the smell, dazed the whole party ahead of the fight!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.boss, Consequences.boost },
                    neutralConsequence = new List<Consequences>() { Consequences.boss },
                    negConsequence = new List<Consequences>() { Consequences.boss, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1) },
                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.5f,
                    failChance = 0.4f,

                    statCheck = Stats.strength
                });
                // Luck check for fleeing. Retreat is in the success list, and success is the
                // outcome flagged in preserveEvent, so GetRequiredAutomationChoice never returns
                // this option. Neutral fights the boss; failure fights it after an ambush lasting
                // a 1.4–1.6 draw. Odds: 70% success, 0.3 × 0.5 = 15% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Flee this powerful creature like a coward and live to fight another day",
                        
                        "Nope, nuh uh, no way.  Get out of dodge, stat!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You were able to back out of there without being chased... probably because that thing is " +
                        "too large to fit through the door.  Lucky.",

                        "The beast is too huge to bother moving and it knows you either are not a threat or you'll be back later - no need to chase"
                    },

                    neutralResultDesc = new List<string>()
                    {   
                        "The boss advanced quickly, leaving you no choice but to fight.  At least you didn't trip on " +
                        "your own shoelaces while backing out of there.",

                        "The door to the room shut before you could leave and would take to long to pry open, so now you have to fight.  Great."
                    },

                    failResultDesc = new List<string>()
                    {
                        "You tried to flee but tripped on your own feet in your terror.  This gave the boss a chance to pounce.  Prepare to maybe die!",

                        "You didn't notice, but little critters tied your showlaces together, so the whole party tripped when trying to leave.  The boss ambushes the party!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.retreat },
                    neutralConsequence = new List<Consequences>() { Consequences.boss },
                    negConsequence = new List<Consequences>() { Consequences.boss, Consequences.ambushed },

                    preserveEvent = new List<bool> { true, false, false },
                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.7f,
                    failChance = 0.5f,

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.4, 1.6),

                    statCheck = Stats.luck
                });
                break;
            // Investigate noise: four options on four stats, one gated by automation. Under
            // automation exactly three stats remain (agility, aptitude, strength), so all three
            // remaining options appear.
            case DungeonEventType.investigateNoise:
                // Agility check. Success ends with no consequence, neutral is an ordinary fight at
                // strength 1.05, and failure is a miniboss at 1.1. Odds: 60% success, 0.4 × 0.5 =
                // 20% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "Run over there and try to scare whatever might be making the noises.  Probably just some rats anyway.",

                        "Sneak over there and jump out from cover with a nice \"boo!\" to starle whatever it is and then attack!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "In an incredible stroke of luck, the noises were being made by... absolutely nothing.  There is nothing down this way.  Time to carry on.",

                        "Apparently, the noises were being made by a fart elemental doing unspeakable things, and when you startled it, it just evaporated leaving only its stench!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The noises were indeed being made by a group of enemies waiting to ambush you.  " +
                        "They weren't startled, and you weren't ambushed.  Don't talk about the club that is about to happen.",
                        
                        "It was a gaggle of enemies being dorks.  After a short staring contest, everyone gets ready to fight."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Bad news - the noise was being made by a big strong thing that just happens to be itching for a fight",
                        
                        "Oh look, the noise was from a giant monster that was minding its business, but after that jump scare wants to murder your face"
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.miniboss },

                    enemyStrength = new List<double>() { 1, 1.05, 1.1 },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    statCheck = Stats.agility
                });
                // Aptitude check affecting the whole party. Failure poisons everyone (1, 1)
                // instead of starting a fight; neutral starts an ordinary fight. Odds: 40%
                // success, 0.6 × 0.5 = 30% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Carefully creep forward to check it out, being ready for anything",

                        "Round the corner as quietly as you can so as to not alert whatever it is to your presence"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Someone had made a poo scupture and apparently it just collapsed.  The noise you heard was the sticks, stones, and debris mixed in the poo scraping against the wall as it fell over.",

                        "There is nothing there except for the disappointment of bad decisions and the stench from an eternal bog"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Those noises were being made by enemies, but luckily for you they are just run of the mill guys and not super monsters or anything",

                        "Hey look, just some random monsters, no biggie, let's do this fight thing we keep on doing over and over shall we?"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The noises were being made by small poisonous gas rats who fart in your general direction and then scurry away",

                        "Oh look, rats that fart poisonous fumes in your general direction.  That was pleasant."
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.poison, 1, 1) },

                    successChance = 0.4f,
                    failChance = 0.5f,

                    statCheck = Stats.aptitude
                });
                // Only interactive play gets the option whose success outcome is a retreat.
                if (!automation)
                {
                    // Perception check. Success retreats and is the outcome flagged in
                    // preserveEvent. Neutral fights ordinary enemies; failure is a miniboss ambush
                    // lasting a 1.3–1.5 draw. Odds: 50% success, 25% failure, 25% neutral.
                    possibles.Add(new DungeonChoice() // 3
                    {
                        choiceDesc = new List<string>()
                        {
                            "Nope.  No way.  Whatever is over there is going to eat our faces.  Let's go a different way.",

                            "Sounds like trouble.  Super not interested.  Let's go around."
                        },

                        successResultDesc = new List<string>()
                        {
                            "You head the other direction without event.  Maybe it was nothing back there after all...",

                            "As you heard the other direction the noises stop.  Was it nothing, or did whatever that was hear you leaving?"
                        },

                        neutralResultDesc = new List<string>()
                        {
                            "Before you could head the other way, enemies appeared and forced a confrontation - no time to deescalate!",

                            "Just as you were about to turn around, enemies come out to play!  Time to let them know that playtime is over."
                        },

                        failResultDesc = new List<string>()
                        {
                            "A gross monster was using that noise as a distraction while hunting for prey and you were... distracted and now maybe lunch",

                            "A huge beast was hiding in a dark nook waiting for heroes to be distracted by the noise... like your heroes are right this second"
                        },

                        posConsequence = new List<Consequences>() { Consequences.retreat },
                        neutralConsequence = new List<Consequences>() { Consequences.enemies },
                        negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.ambushed },

                        preserveEvent = new List<bool> { true, false, false },

                        successChance = 0.5f,
                        failChance = 0.5f,

                        ambushTime = (float)CustomFunx.GetRandomNumber(1.3, 1.5),

                        statCheck = Stats.perception
                    });
                }
                // Strength check for the choosing hero. Success ends with no consequence; failure
                // fights ambushing enemies for a 1.2–1.4 draw and blinds that hero (1, 1). Odds:
                // 45% success, 0.55 × 0.5 = 27.5% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "Jump around the corner with a threatening roar and flexed muscles to scare away or intimidate whatever is making that noise",

                        "Jump around the corner with tough talk about how many reps you did on the bench press (3 @45 lbs you beast) to attampt to intimidate whatever is there"
                    },

                    successResultDesc = new List<string>()
                    {
                        "A few weenie enemies were having a scuffle there and you made them wet themselves and run away.  Lol.",

                        "It was just some baby fart elementals fighting over a turd.  They ran away laughing at you and saying that you stink.  Rude.  Wait, was that a compliment?"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "It was just a group of enemies doing group of enemy things.  Now you get to fight that group of enemies.  Fun.",

                        "In an amazing twist that absolutely no one saw coming, there are random enemies there and now a random fight will ensue.  How random."
                    },

                    failResultDesc = new List<string>()
                    {
                        "You interrupted a couple of gross monsters getting busy.  The sight was so traumatizing " + choosingHero.name + " has gone temporarily blind and now you have to fight some angry enemies.",

                        choosingHero.name + " saw something so traumatizing it blinded them temporarity.  They'll never speak of it, but in the meantime, you have to fight some dudes."
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed, Consequences.statusHeroes },

                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },
                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.blind, 1, 1) },

                    successChance = 0.45f,
                    failChance = 0.5f,

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.2, 1.4),

                    statCheck = Stats.strength
                });
                break;
            // Lair: three options on three stats, so every lair event offers all three in shuffled
            // order. Each puts getItem on success and voidItem on its neutral and failure
            // outcomes.
            case DungeonEventType.lair:
                // Mulletude check. Failure is an ambush by enemies at strength 1.1, lasting a
                // 1.25–1.5 draw, and slows the party. Odds: 35% success, 0.65 × 0.55 = 35.75%
                // failure, 29.25% neutral.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "You ain't afraid of no ghosts... er, I mean, guts... or, like, dead things... let's find some stuff in there",

                        "It is risky to stop in a weird dungeon and investigate dead stuff, but you're like super brave and stuff so you're not worried!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "How about that, you found some materials amidst the glop!",

                        "Congratulations, your poor decision worked out this time and you found some materials.  How lucky!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You are now grosser for having done that, and a tad older, I guess, but other than that, you " +
                        "got a whole bunch of nothing",

                        "No guts, no glory... well, in this case, guts all over and still no glory... nor anything else"
                    },

                    failResultDesc = new List<string>()
                    {
                        "While you were crawling in the muck a group of " +
                        "baddies snuck up on you.  Being covered in guts and dungeon glop " +
                        "causes the whole party to be sluggish!",

                        "Playing in the dirt, or in this case, the guts, is pretty diverting and the party was completely unaware of the enemies coming to chomp on your faces"
                    },

                    posConsequence = new List<Consequences>() { Consequences.getItem },
                    neutralConsequence = new List<Consequences>() { Consequences.none, Consequences.voidItem },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed, Consequences.statusHeroes, Consequences.voidItem },

                    enemyStrength = new List<double>() { 1, 1, 1.1 },
                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.slow, 1, 1) },

                    successChance = 0.35f,
                    failChance = 0.55f,

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.25, 1.5),

                    statCheck = Stats.mulletude
                });
                // Strength check with the lowest success of the three lair options: 15%, against
                // 0.85 × 0.65 = 55.25% failure. Failure teleports the party and confuses it (1.25,
                // 1) instead of starting a fight.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "You don't have to time for poking around, use your weapons like a weed whacker and " +
                        "tear this mess up to find the loot!",
                        
                        "Shoot, maybe this is a trap and there is not dead stuff amongst this mess.  Better make sure by dicing up this mess like you're making soup."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Well, what do you know, not only did you find something, it is not actually destroyed by your careless antics.  Score!",
                        
                        "Talk about lucky, the one little spot your tantrum didn't totally destroy has some materials you can use.  Whatever."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "So that did a whole lot of nothing other than making your party stink even more than usual, which is " +
                        "an accomplishment in itself",
                        
                        "Maybe if you had a spare bucket, you could take some of this rotting slop with you, but as it stands, that was as pointless as it was smart"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The party's dumb flailing opened some sort of portal in the ground and they fell in and now they're quite clearly " +
                        "somewhere else and everyone is confused",

                        "A dumb hero smashed a block that controlled some sort of portal and it enveloped and sent the party somewhere else.  The process left everyone quite confused."
                    },

                    posConsequence = new List<Consequences>() { Consequences.getItem },
                    neutralConsequence = new List<Consequences>() { Consequences.none, Consequences.voidItem },
                    negConsequence = new List<Consequences>() { Consequences.teleport, Consequences.statusHeroes, Consequences.voidItem },

                    enemyStrength = new List<double>() { 1, 1, 1 },
                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.confused, 1.25f, 1) },

                    successChance = 0.15f,
                    failChance = 0.65f,

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.25, 1.5),

                    statCheck = Stats.strength
                });
                // Agility check. Failure brings a miniboss ambush at strength 1.1 and frightens
                // the party. Odds: 45% success, 0.55 × 0.65 = 35.75% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "You figure a quick perusal through the guts and grime won't hurt - emphasis on quick",
                        
                        "Have the heroes split up and hastily investigate everything to see if there is anything of value, but don't dawdle"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Surprisingly, there were some materials hidden in this filth and they weren't hard to find.  Nice job, everyone.",
                        
                        "Since you now hear monsters coming, the quick way was the right way, and you found some things to boot.  How about that?"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You could examine these entrails quickly or slowly and the result would be the same - there is " +
                        "nothing of use here",
                        
                        "Well, at least by going quick you didn't waste a lot of time playing with guts.  There is nothing here except gore and stench."
                    },
                    failResultDesc = new List<string>()
                    {
                        "Hiding among the creature, uh, parts was a giant monster who is quite unhappy about being disturbed.  " +
                        "The appearance of such a things encrusted with gore has put fear into all the heroes.",
                        
                        "Unfortunately, those monster bones and guts were the bed of a disgusting monstrosity that you now have to fight.  Oh the joys of dungeon adventures."
                    },

                    posConsequence = new List<Consequences>() { Consequences.getItem },
                    neutralConsequence = new List<Consequences>() { Consequences.none, Consequences.voidItem },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.ambushed, Consequences.statusHeroes, Consequences.voidItem },

                    enemyStrength = new List<double>() { 1, 1, 1.1 },
                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.fear, 1, 1) },

                    successChance = 0.45f,
                    failChance = 0.65f,

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.25, 1.5),

                    statCheck = Stats.agility
                });
                break;
            // Miniboss: five options. The flexing option is fixed first; two later options both
            // test agility, so at most one of them joins it.
            case DungeonEventType.miniBoss:
                // Strength check in which every outcome is a miniboss fight. Success frightens the
                // enemy; failure applies the 1.25 regular-damage enemy buff. Odds: 40% success,
                // 0.6 × 0.3 = 18% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>() { "Flex your swole muscles at the enemy in hopes to intimidate it" },

                    successResultDesc = new List<string>()
                    {
                        "Your gigundous muscles has made the enemy super afraid!  Time to strike!",
                        
                        "The enemy gapes at you - you're not sure if it is fear or attraction, but you take advantage of it!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The enemy shrugs with a look that seems to say, \"Are we going to fight now?\" I guess you better oblige.",
                        
                        "The enemy yawns, bored with your display.  Rude.  Let's go wake this thing up with our fists!"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Your silly gambit has enraged the enemy and now it is super motivated to smash your face!",
                        
                        "The enemy, and the rest of the world, was unimpressed with that silly display.  Turds out, this dude is jacked!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.buffEnemies },

                    enemyStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.fear, 1, 1) },
                    enemyBuffs = new List<Buff>() { new Buff(GlobalModTypes.damageRegular, 1.25, 0, 1, EffectSource.Event) },

                    successChance = 0.4f,
                    failChance = 0.3f,

                    statCheck = Stats.strength
                });
                if ( prevChoices.Count == 0 )
                {
                    // The first pick returns the flexing option unshuffled; its strength stat
                    // keeps it out of the later picks.
                    return possibles[0];
                }
                // Agility check for charging in. Success surprises for a 1.25–1.5 draw. Failure
                // adds damage (a 0.6–0.9 draw) and an ambush of 1.35–1.75 at strength 1.2. Odds:
                // 40% success, 0.6 × 0.4 = 24% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "Charge in like crazy people hoping to startle the thing and get an advantage",

                        "Run into the room quickly, zigging and zagging, hoping to confuse the beast and get an advantage"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Your gamble paid off - the enemy was taken aback by your insanity and you got the jump on it!",
                        
                        "Your crazy motion has celarly caused the monster to lose focus, time to pounce"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The monster cares nothing for your pranks and is ready to fight you",
                        
                        "The monster eyes the whole party carefully, ready for anything.  Oh well, let's do this."
                    },

                    failResultDesc = new List<string>()
                    {
                        "It appears the enemy was waiting for exactly this tactic and ended up ambushing you instead!",
                        
                        "The enemy is extremely nonplussed and interrupts your shenaniganery with an attack!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.surprise },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss },
                    negConsequence = new List<Consequences>() { Consequences.damage, Consequences.miniboss, Consequences.ambushed },

                    successChance = 0.4f,
                    failChance = 0.4f,

                    enemyStrength = new List<double>() { 1, 1.02, 1.2 },

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.35, 1.75),
                    surpriseTime = (float)CustomFunx.GetRandomNumber(1.25, 1.5),
                    damageValue = CustomFunx.GetRandomNumber(0.6, 0.9),

                    statCheck = Stats.agility
                });
                // Agility check for the choosing hero, who is named in both failure texts. Success
                // confuses the enemy; failure damages (a 1.2–1.4 draw) and starts an ambush
                // lasting 1.4–1.6. Odds: 30% success, 0.7 × 0.3 = 21% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "Jump up, jump up, and get down, jump jump jump jump in hopes of distracting and/or confusing the " +
                        "enemy while you get close to strike",
                        
                        "Try to distract this turd blossom with a dance while the others sneak up for a surprise attack"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Your jumping around did indeed flummox the brute - time to take advantage!",
                        
                        "I'm not sure if the beast was intrigued or horrified by your moves, but either way, surprise attack!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The miniboss appreciates your moves, but still wants to smush you flat.  Fight time it is, I guess.",
                        
                        "The miniboss rejected your dance off and remains undistracted.  Too bad, that was kinda fun."
                    },

                    failResultDesc = new List<string>()
                    {
                        "While you were busy jumping around like an idiot, the enemy approached and knocked " + choosingHero.name + " on their butt.  Whoops!",
                        
                        "The miniboss obviously foresaw this, as " + choosingHero.name + " slipped on a strategically " +
                        "placed bernerner peel on the floor adn cocked their head on the ground"
                    },

                    posConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.damage, Consequences.ambushed },

                    enemyStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.confused, 1, 1) },

                    damageValue = CustomFunx.GetRandomNumber(1.2, 1.4),
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.4, 1.6),

                    successChance = 0.3f,
                    failChance = 0.3f,
                    statCheck = Stats.agility
                });
                // Perception check affecting the whole party. Success boosts; failure applies
                // dazed (1, 1) and slow (0.5, 1). Odds: 20% success, 0.8 × 0.3 = 24% failure, 56%
                // neutral.
                possibles.Add(new DungeonChoice() // 4
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Approach the enemy carefully, wary of traps, hidden enemies, and sudden attacks"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You noticed and avoided a trap and that make the monster sad.  You now have a slight advantage in the fight.",
                        
                        "Your careful approach allowed you to avoid the concealed pit in front you.  The enemy wasn't expecting to have to fight, so you have the advantage!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "A careful approach offers less risk and less reward.  Both you and the enemy come into the battle without an apparent advantage.",
                        
                        "The party and the enemy eyeball each other cautiously.  You both slowly approach each other... now it is time to tango!"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Your careful approach gave the enemy a chance to spring a trap on you which tangled you up a bit, giving it an advantage.",
                        
                        "Your careful approach is exactly what the douche needed to spring its trap and drop rocks on your heads.  Now you're all dazed!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.boost, Consequences.miniboss },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1), new StatusEffect(StatusEffects.slow, 0.5f, 1) },
                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.2f,
                    failChance = 0.3f,

                    statCheck = Stats.perception
                });
                // Toughness check for backing away. Retreat is the success consequence, and
                // success is the outcome flagged in preserveEvent. Failure slows everyone before
                // the miniboss fight. Odds: 65% success, 0.35 × 0.2 = 7% failure.
                possibles.Add(new DungeonChoice() // 5
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "That thing is bit stronger than you'd like to try to tackle right now, try to slip back out of the room and hope it doesn't follow.",
                        
                        "Perhaps fighting this thing can be left for later... or perhaps never.  Slowly back out of the room so you can continue onward."
                    },

                    successResultDesc = new List<string>()
                    {
                        "It tried to stop you but you slipped out of its reach and it doesn't seem to " +
                        "want to leave its room so you are safe out here for the moment",
                        
                        "It doesn't seem like it particularly cares about fighting you so it let you go.  Cool."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The giant turd advanced quickly so you're forced to fight, but since you were backing away, you saw it coming so you're ready to fight",
                        
                        "The doofus shouts and runs at the party, eager to fight.  I guess there is no getting away.  Time to fight like you mean it."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The enemy had rigged a trap above your head, dropping sludge on the party, slowing everyone.  Here it comes to finish off your dumb selves."
                    },

                    posConsequence = new List<Consequences>() { Consequences.retreat },
                    neutralConsequence = new List<Consequences>() { Consequences.miniboss },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.slow, 1, 1) },

                    preserveEvent = new List<bool> { true, false, false },

                    successChance = 0.65f,
                    failChance = 0.2f,

                    statCheck = Stats.toughness
                });
                break;
            // Mystery stranger: four options on four stats, none gated, so three of the four are
            // offered.
            case DungeonEventType.mysteryDude:
                // Strength check for attacking. Success is smallTreasure; every enemyStrength slot
                // is 1.3; failure brings a miniboss and dazes the party. Odds: 40% success, 0.6 ×
                // 0.5 = 30% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "The only good squid man thing is a dead squid man thing.  ATTACK!",
                        
                        "You trust this squid man thing about as far as you could throw this squid man thing.  Attack the squid man thing!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Your aggression seems to have scared the squid man thing and it just disappeared, leaving a little bit of resources to distract you from chasing it, I guess",
                        
                        "Squid man thing went poof and disappeared.  But also left behind a few resources.  Maybe as a distraction to keep from giving chase."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Squid man thing does what squid man things do and vanished, leaving behind nothing except a whiff of salt water brine and broken hearts",
                        
                        "Squid man thing become no longer there or anywhere thing.  Too bad, mighting a squid man thing seemed like it would be a good time.  Anyone in the mood for seafood?"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The squid man thing shrieked inside of your head and summoned a huge enemy to defend it!",
                        
                        "The squid man thing let you know, not nicely via brain yelling, that it is an Illithid, and it has a friend that wants to play soccer with your head!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.smallTreasure },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusHeroes },

                    enemyStrength = new List<double>() { 1.3, 1.3, 1.3 },

                    successChance = 0.4f,
                    failChance = 0.5f,

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1) },

                    statCheck = Stats.strength
                });
                // Spirit check for waiting. Success boosts the party; failure spawns enemies at
                // strength 1.37. Odds: 60% success, 0.4 × 0.5 = 20% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Don't make the first move and wait it out.  It might not be hostile and might even be friendly.",
                        
                        "Stand still - maybe it can't see you if you don't move.  That isn't squids?  Well, hold still anyway and see what happens."
                    },

                    successResultDesc = new List<string>()
                    {
                        "The squid face dude seemed to appreciate your discretion and gives your heroes a random boost before disappearing",
                        
                        "The squid face dude is used to getting attacked immediately.  In thanks for not doing that, squid face dude gives the party a little boost before bouncing.."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "After an extended staredown, squid face dude says \"Later, nerds!\" directly into your brain and disappears.  Jerk.",
                        
                        "Squid face dude apparently has no time to keep staring at non-squid faced dudes and departs into the ether like a boss"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The squid face dude appears to laugh, waves a tentacle, and disappears as a crowd of really strong enemies appear",
                        
                        "Squid face dude emits a bubbling shriek and departs, repalcing itself with a hoard of foes!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.boost },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    enemyStrength = new List<double>() { 1, 1, 1.37 },

                    statCheck = Stats.spirit
                });
                // Intelligence check for the choosing hero, with the same odds as waiting (60%
                // success, 20% failure). Failure also confuses that hero (1, 1), and the hero's
                // name is fixed into both failure texts.
                possibles.Add(new DungeonChoice() // 3
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "You've heard that squid guys communicate via the mind, so you concentrate real hard and say you " +
                        "mean no harm and would like some help",
                        
                        "You think this is an idiotothid, or whatever, and then do mind reading stuff, so think hard that you want to be friends and not of giant marshmallow men"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The Illithid appreciates your efforts as it is also fighting the Stupidologists and it uses its mind power to boost your heroes",
                        
                        "The Illithid look sat you like you might look at a child just learning to speak.  But it does give you a little boost before teleporting elsewhere."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The Illithid squeals in what must be a laugh and departs.  I'm not sure how you should think about that.",
                        
                        "The Illithid speaks to you... but it sounds like underwater farts.  Since you don't speak underwater fartese, you do nothing and the Illithid departs, shaking its head."
                    },

                    failResultDesc = new List<string>()
                    {
                        "It appears the Illithid is under the employ of the Stupidologists and has called in some muscle to try to end you... while also seriously confusing " + choosingHero.name,
                        
                        "The Illithid, unfortunately, is a bad illithid, and it calls forth some strong enemies to get you while sending a confusing pulse into " + choosingHero.name + "'s head"
                    },

                    posConsequence = new List<Consequences>() { Consequences.boost },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.confused, 1, 1) },
                    enemyStrength = new List<double>() { 1, 1, 1.37 },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    statCheck = Stats.intelligence
                });
                // Mulletude check. Success reveals the map with auxValue 3, more than any orb
                // option's 1 or 2. Failure confuses the whole party (1.25, 1) without a fight.
                // Odds: 60% success, 0.4 × 0.5 = 20% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Realizing that squid dude is just another dude trying to find his (its?) way in the world, you try to schmooze up to it, and make friends or whatever",
                        
                        "Try to make friends with it by doing your best gurgle noise impressions and fish face lips stuff"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Squid dude did you a solid by injecting the knowledge of the surrounding rooms right into your brain.  It itches!",
                        
                        "Squid dude does an imitation of people speaking that sounds like the dumbest thing ever and then you suddenly have knowledge of the area beamed right into your brains.  Neato!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Squid face dude has no patience for your shenanigans and teleports away to get on with its squid face dude list.  Bye squid face dude!",
                        
                        "Squid face dude seems to have no patience for your tomfoolery, but also seems like it is in rush to be somewhere, so I guess you got lucky... this time"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Squid dude is not your friend and just totally jacked up your mind!  I don't even know what the what even is anymore!",
                        
                        "Squid dude seems offended and scrambled your brains in repsonse before bouncing.  Good thing your brain is already mush, getting over that shouldn't take long."
                    },

                    posConsequence = new List<Consequences>() { Consequences.revealMap },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.confused, 1.25f, 1) },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    auxValue = 3,

                    statCheck = Stats.mulletude
                });
                break;
            // Normal enemies: nine candidates, eight under automation. The rush option and the
            // flee option both test agility, so at most one of them appears. Every option here
            // leads to a fight except the flee option's success.
            case DungeonEventType.normalEnemies:
                // Agility check for rushing. Surprise lasts a 1.25–1.5 draw on success and ambush
                // a 1.5–2 draw on failure. Odds: 10% success, 0.9 × 0.2 = 18% failure, 72%
                // neutral.
                possibles.Add(new DungeonChoice() //1
                {
                    choiceDesc = new List<string>()
                    {
                        "Time to chop up these nerds.  Rush in there and get hacking.",
                        
                        "Speed kills.  In this case, hopefully them.  Rush them and go for a quick kill."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Your aggression took the enemies by surprise!  You have the jump, take advantage of it!",
                        
                        "The nemies were expecting a more measured approach and so you took them unawares!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The enemies are ready for a fight - let's get this party started!",
                        
                        "Nice try, but the enemies are ready for you.  Let's dance."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The enemies were expecting this behavior and were able to ambush you instead!",
                        
                        "The enemies you saw were just decoys!  The real enemies are ambushing you from behind!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.surprise },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.1f,
                    failChance = 0.2f,

                    surpriseTime = (float)CustomFunx.GetRandomNumber(1.25, 1.5),
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.5, 2),

                    statCheck = Stats.agility
                });
                // Strength check shaped like rushing, with slightly lower odds: 8% success and
                // 0.92 × 0.18 ≈ 16.6% failure. Surprise draws 1.3–1.6 and ambush 1.5–2.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "Let's introduce their faces to our weapons, pronto",
                        
                        "Time to make them regret their choices for the rest of their lives, all 2 seconds of them"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The enemies are rather surprised by your gusto!",
                        
                        "The enemies were not ready for your level of verve and are slow to engage"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The enemies are ready for you, though they seem fairly unenthusiastic about it",
                        
                        "The enemies have no regrets and want you to meet their weapons as well!"
                    },

                    failResultDesc = new List<string>()
                    {
                        "While you were blustering about how strong you are, the enemies got the drop on you!",
                        
                        "Hey, these dudes are quick!  Before you were ready they are already upon you, ready to attack!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.surprise },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.08f,
                    failChance = 0.18f,

                    surpriseTime = (float)CustomFunx.GetRandomNumber(1.3, 1.6),
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.5, 2),

                    statCheck = Stats.strength
                });
                // Intelligence check naming the choosing hero. Surprise draws 1.25–1.65 and ambush
                // 1.45–1.85. Odds: 11% success, 0.89 × 0.21 ≈ 18.7% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Use " + choosingHero.name + "'s brain to calculate how to best attack these douches based on their positions and relative velocities",
                        
                        "Use " + choosingHero.name + "'s smarts to quickly analyze strengths and weaknesses to align the party optimally for combat"
                    },

                    successResultDesc = new List<string>()
                    {
                        choosingHero.name + " arranged the party perfectly to attack sooner than normal",

                        choosingHero.name + " used their brainpower to allow the party to surprise these enemies.  How weird."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Even the best calculations couldn't give you an advantage, but they don't have one either at least",
                        
                        "Maybe " + choosingHero + " isn't smart enough, but their strategy didn't hurt you either.  Let's fight!"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Trying to do math in your head in the heat of battle is dumb smartness.  Smart dumbness?  Whatever, you've been ambushed!",
                        
                        "While everyone wanted to start fighting, " + choosingHero.name + " kept telling everyone to wait while they drew diagrams with poop on the floor.  Now you're ambushed."
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.surprise },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.11f,
                    failChance = 0.21f,

                    surpriseTime = (float)CustomFunx.GetRandomNumber(1.25, 1.65),
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.45, 1.85),

                    statCheck = Stats.intelligence
                });
                // Perception check. Surprise draws 1.25–1.55 and ambush 1.5–1.95. Odds: 13%
                // success, 0.87 × 0.23 ≈ 20% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    choiceDesc = new List<string>()
                    {
                        "Quickly observe how the enemies are arranged and have your party match up optimally",
                        
                        "Study the approaching enemies for weaknesses and divise an attack strategy"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You placed your heroes' strong sides on the enemies' weak sides and will be able to attack sooner!",
                        
                        "Amazingly, the strategy was good!  You get to attack much sooner than these goons."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "All that moving around did basically nothing... other than getting you some extra steps - fitness!",
                        
                        "The enemies were amused by your dance routine, but now it is fighty mcfightface time"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Your observations were bad and you should feel bad... all you did is slow down your heroes' first attacks",
                        
                        "Trying shuffle around your heroes' positions in this small area was a bad idea, you all tripped each other up!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.surprise },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    successChance = 0.13f,
                    failChance = 0.23f,

                    surpriseTime = (float)CustomFunx.GetRandomNumber(1.25, 1.55),
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.5, 1.95),

                    statCheck = Stats.perception
                });
                // Aptitude check whose affectedHeroes holds a hero drawn anew here, who can differ
                // from the choosingHero named in the text. Success confuses the enemies (0.75, 1);
                // failure dazes the listed hero (1.25, 1). Odds: 25% success, 0.75 × 0.15 = 11.25%
                // failure.
                possibles.Add(new DungeonChoice() // 5
                {
                    affectedHeroes = new List<Hero>() { GM.adventureMgr.adventureParty.RandomPartyHero(false, false) },
                    choiceDesc = new List<string>()
                    {
                        "Scour the area for something to use to give you an advantage in the upcoming fight",
                    },

                    successResultDesc = new List<string>()
                    {
                        choosingHero.name + " found a hardened turd nearby and chucked it at the lead enemy.  Direct hit - the enemies are thrown into a confused tizzy",
                        
                        choosingHero.name + " found a femur and heaved it at the enemies.  In their attempt to avoid it, they all bonked heads and concussed themselves."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        choosingHero.name + " didn't find anything useful nearby.  No cheating this time I guess.  Fair fight!",
                        
                        choosingHero.name + " found a cool pebble and pocketed it, but that won't help in this fight."
                    },

                    failResultDesc = new List<string>()
                    {
                        choosingHero.name + " found a hardened turd and chucked it at the lead enemy.  Oooh, bad throw, it hit one of your own heroes instead!",
                        
                        choosingHero.name + " found a brick and heaved it at the enemies.  But " + choosingHero + " never played sports and clubbed a hero with that brick on accident!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.statusEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.statusHeroes },

                    enemyStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.confused, 0.75f, 1) },
                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1.25f, 1) },

                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                    failChance = 0.15f,
                    successChance = 0.25f,

                    statCheck = Stats.aptitude
                });
                // Spirit check affecting everyone. Success boosts; failure ambushes for a long 2–3
                // draw. Odds: 9% success, 0.91 × 0.19 ≈ 17.3% failure.
                possibles.Add(new DungeonChoice() // 6
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Prepare for the impending fight by meditating briefly",

                        "Use the 2 seconds you have until the enemies reach you to close your eyes and find some zen"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The meditation gave the whole party a small boost for the fight ahead",

                        "Somehow, some way, some zen has been found and the party is aglow with some renewed vigor"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "That extremely brief meditation session didn't really do squat, but at least you opened your eyes in time to not get preemptively clobbered!",

                        "Meditation is worthless hippie jibber jabber that did the jackest of all squats.  Time to fight."
                    },

                    failResultDesc = new List<string>()
                    {
                        "You know, meditating right when enemies are about to club you in the face is a really bad idea...",

                        "That 2 seconds you thought you had was really a half a second, so yeah, that was dumb"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.boost },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    successChance = 0.09f,
                    failChance = 0.19f,

                    enemyStrength = new List<double>() { 1, 1.02, 1.1 },
                    ambushTime = (float)CustomFunx.GetRandomNumber(2.0, 3.0),

                    statCheck = Stats.spirit
                });
                // Flee option kept out of automated runs, which leaves eight candidates there.
                if (!automation)
                {
                    // Agility check for fleeing; success's retreat is the only outcome in this
                    // table with no fight. The failure ambush is short, a 1.05–1.15 draw. Odds:
                    // 22% success, 0.78 × 0.3 = 23.4% failure.
                    possibles.Add(new DungeonChoice() // 7
                    {
                        choiceDesc = new List<string>()
                        {
                            "Bravely run away and hope that you're faster than them so you can live to fight another day",
                            
                            "Fighting is overrated.  Turn around (bright eyes) and head the other way, quickly."
                        },

                        successResultDesc = new List<string>()
                        {
                            "Your trust in your speed has paid off, you left those fart huffers in the dust",
                            
                            "Those enemies probably weren't that interested in you, as they barely even pursued"
                        },

                        neutralResultDesc = new List<string>()
                        {
                            "You didn't get away and are forced to fight, but at least you turned around and prepped for the fight in time"
                        },

                        failResultDesc = new List<string>()
                        {
                            "Unfortunately, they were faster and caught up and attacked you from behind",
                            
                            "Those speedy buggers ran you down and are about to chop your face up!"
                        },

                        posConsequence = new List<Consequences>() { Consequences.retreat },
                        neutralConsequence = new List<Consequences>() { Consequences.enemies },
                        negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                        enemyStrength = new List<double>() { 1, 1.02, 1.1 },

                        failChance = 0.3f,
                        successChance = 0.22f,

                        ambushTime = (float)CustomFunx.GetRandomNumber(1.05, 1.15),

                        statCheck = Stats.agility
                    });
                }
                // Toughness check. enemyStrength starts at 0.95, so a successful defensive stance
                // also faces slightly weaker enemies, while failure gives enemies a 1.1 damageAll
                // buff. Odds: 30% success, 0.7 × 0.2 = 14% failure.
                possibles.Add(new DungeonChoice() // 8
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Running away seems unlikely, so try arranging in a defensive formation to help weather this storm a bit",

                        "Adopt a defensive posture, highlighting how difficult it would be for this group of enemies to defeat you"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The party got a boost from your tactics and the enemies look a tad weaker than the average fare round here.  Nice!",

                        "The enemies seem unsure about attacking the party and that has given the party a nice boost.  Time to smash."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The enemies aren't in a hurry to smush you, so your tactic didn't yield any particular advantage",

                        "The enemies might be idiots, but they're not mega idiots, so this fight looks kinda fair"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Your defensive stance enboldened this strong group of enemies, they approach ready to crush your skulls",

                        "The enemies took your tactics as cowering and they are super amped to smash you dead"
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.boost },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.buffEnemies },

                    enemyBuffs = new List<Buff> { new Buff(GlobalModTypes.damageAll, 1.1, 0, 1, EffectSource.Event) },

                    enemyStrength = new List<double>() { 0.95, 1.02, 1.1 },

                    successChance = 0.3f,
                    failChance = 0.2f,

                    statCheck = Stats.toughness
                });
                // Mulletude check naming the choosing hero. Success applies two enemy statuses,
                // slow (1, 1) and dazed (0.5, 1), at enemy strength 0.95. Failure ambushes for a
                // 1.2–1.35 draw. Odds: 35% success, 0.65 × 0.4 = 26% failure.
                possibles.Add(new DungeonChoice() // 9
                {
                    choiceDesc = new List<string>()
                    {
                        "Use every bit of suave charm " + choosingHero.name + "'s mulletude can muster to convince " +
                        "the enemies you're no threat.  Worst case maybe you can get the jump on them.",

                        "Act like you're a group of Stupidologist agents and start making demands until you can get close enough to clobber these fools"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The enemies totally believed you wanted to get down and party, " +
                        "so when you whipped out your weapons they were taken a bit aback",

                        "The enemies bought your little act hook, line, and sinker.  They were not pleased and definitely startled to learn the truth."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The enemies didn't buy it for a second, but you could tell, so now that we're all done pretending let's do that fighting thing",

                        "The enemies acted like they were anti-Stupidologist heroes so you both realized playacting was dumb and that you should fight already"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The enemies weren't buying it for a second, but they let you blather on a while until they were ready to pounce",

                        "The enemies know it was just an act, but hid it well and waiting until you were close before springing into action."
                    },

                    posConsequence = new List<Consequences>() { Consequences.enemies, Consequences.statusEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.enemies },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    enemyStrength = new List<double>() { 0.95, 1.02, 1.1 },
                    enemyStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.slow, 1, 1), new StatusEffect(StatusEffects.dazed, 0.5f, 1) },

                    failChance = 0.4f,
                    successChance = 0.35f,

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.2, 1.35),

                    statCheck = Stats.mulletude
                });
                break;
            // Orb: five options on five stats. Four of them reveal the map on success, with
            // auxValue 2 except the peering option's 1.
            case DungeonEventType.orb:
                // Strength check affecting everyone. Failure adds two separate randomNegative
                // statuses (1, 1). Odds: 60% success, 0.6 × 0.4 = 16% failure... corrected: 0.4 ×
                // 0.4 = 16% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Who cares what the orb does?  As with all things, smash.  When in doubt, smash.  Something good is sure to happen",

                        "This orb is probably like an egg - filled with yummy goodness and good for you.  Let's crack it open!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "As the orb cracked open, a swirling mist enveloped the party and provided a nice little boost.  Hooray!",

                        "Nothing inside other than a gaseous fog... but that fog gave the party a boost.  Rad!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Dumb orb is dumb and orbinary... see what I did there?  Huh?  Huh?  I'm hilarious!",

                        "Maybe it used to do something, but now it is just a husk and it crumbled to dust at teh slightest touch",

                        "The orb crumbled to dust and then... nothing.  Absolutely nothing.  I hope you're happy."
                    },

                    failResultDesc = new List<string>()
                    {
                        "At soon as the blow landed, the orb pulsed outward with a power that messed up your heroes.  Don't touch that thing again!",

                        "The orb exploded far more fiercely than it should have and the shock wave gave your heroes some ailments.  Nice job!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.boost },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.randomNegative, 1, 1), new StatusEffect(StatusEffects.randomNegative, 1, 1) },

                    successChance = 0.6f,
                    failChance = 0.4f,

                    statCheck = Stats.strength
                });
                // Intelligence check. Success reveals with auxValue 2; failure damages everyone by
                // a 0.8–1.5 draw, the widest damage range in this method. Odds: 45% success, 0.55
                // × 0.5 = 27.5% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Send the biggest burst of magic you can manage into the orb and see how it responds",

                        "The orb seems magical in nature, so blast it with some magic and see how it responds"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The orb glows brighter and then flashes and disappears.  That flash imprinted knowledge of the surrounding rooms into the party's brains, though!",

                        "The orb absorbs the magic, glows brightly, beams energy into the heads of the party's heroes, then goes dead.  That knowledge was about the surrounding rooms, though!  Score!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The orb absORBed (lol) the enegy and then proceeded to do a whole bunch of squat... aside from turning to dust",

                        "After the best you could muster the orb continued to do that which it has been doing since forever... nothing.  Worthless."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The orb exploded and damaged the whole party.  Smart.",

                        "Turns out the orb is some sort of anti-magical punishment device and it just punished with the jagged shards of its former self"
                    },

                    posConsequence = new List<Consequences>() { Consequences.revealMap },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.damage },

                    successChance = 0.45f,
                    failChance = 0.5f,

                    damageValue = CustomFunx.GetRandomNumber(0.8, 1.5),
                    auxValue = 2,

                    statCheck = Stats.intelligence
                });
                // Perception check. Success reveals with auxValue 1; failure brings enemies that
                // ambush for a 1.35–1.75 draw. Odds: 45% success, 0.55 × 0.5 = 27.5% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Peer intently into the orb to see what it will reveal to you",

                        "Look deep into the swirling mists of the orb, hoping that it will reveal to you the secrets of the Universe... or how to make the perfect BLT"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The orb shows your location in the dungeon and provides some details about the surrounding rooms.  Useful!",

                        "The depths of the orb reveals the surrounding rooms and what's in them.  Neat!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You see a message forming in the depths of the orb... it says... \"You stink\" - great, orb's got jokes.  Then it disintegrated.",
                        
                        "You see an image forming in the depths of the orb... It is a... butt.  It's a butt.  And now it's farting... and breaking the orb.  Good riddance, dumb orb."
                    },

                    failResultDesc = new List<string>()
                    {
                        "You can stare all you want, but nothing is happening... other than enemies sneaking up and attacking!",

                        "It is kinda mesmerizing... which allows a group of enemies to sneak up and ambush you!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.revealMap },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.35, 1.75),
                    auxValue = 1,

                    successChance = 0.45f,
                    failChance = 0.5f,

                    statCheck = Stats.perception
                });
                // Toughness check for watching. Success reveals with auxValue 2, and only the
                // neutral outcome is flagged in preserveEvent. Failure is enemies at strength 1.1.
                // Odds: 50% success, 0.5 × 0.5 = 25% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    choiceDesc = new List<string>()
                    {
                        "Observe the orb cautiously from a distance, keeping aware of your surroundings",

                        "The orb seems to be doing <i>something</i>, so just hang out a minute a see what happens"
                    },

                    successResultDesc = new List<string>()
                    {
                        "After a while, the orb lit up a nearby wall with some details from the surrounding dungeon.  Cool!",

                        "That was the right choice - the orb thinks you're worth, I guess, and showed you the surrounding rooms!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "After a while, the orb continued to sit doing nothing.  Maybe it needs new batteries?",
                        
                        "Yawn, boring orb is boring.  Time to move on from this snoozefest."
                    },

                    failResultDesc = new List<string>()
                    {
                        "What you failed to observe is a pile enemies right on your butt.  Ambushed!",

                        "While keeping an eye on the orb, you failed to keep an eye on your 6, and now enemies have ambushed you!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.revealMap },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    auxValue = 2,
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.3, 1.7),
                    preserveEvent = new List<bool> { false, true, false },
                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    successChance = 0.5f,
                    failChance = 0.5f,

                    statCheck = Stats.toughness
                });
                // Aptitude check for examining. damageValue is a fixed 1.25 rather than a draw.
                // Success reveals with auxValue 2; failure damages everyone. Odds: 60% success,
                // 0.4 × 0.5 = 20% failure.
                possibles.Add(new DungeonChoice() // 5
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Examine the orb closely and try to figure out how it works",

                        "The orb is probably just some sort of machine - take a peek and try to figure out how it works"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Turns out the orb is a contraption and " + choosingHero.name + " figured out the proper lever for it to activate and show you nearby room details.",

                        "It's a machine!  And " + choosingHero.name + " figured out how it works!  It is a projector that shows the surrounding rooms!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Yeah, dude, this thing is basically just a hunk of rock shaped sphere-ishly... kinda like your brain.",
                        
                        "There is a grand total of zero buttons, levers, panels, switches, notches, toggles, divots, or ports.  Worthless."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Apparently " + choosingHero + " didn't know not to press the little red button and the orb blew up in all of your faces, damaging everyone.",

                        "The good news is it's a bomb.  The bad news is that it is going to blow up in your faces right now."
                    },

                    posConsequence = new List<Consequences>() { Consequences.revealMap },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.damage },

                    auxValue = 2,
                    damageValue = 1.25,
                    enemyStrength = new List<double>() { 1.1, 1.1, 1.1 },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    statCheck = Stats.aptitude
                });
                break;
            // Resource trader: three options on three stats, with the decline fixed first, so
            // every trader event offers all three and the decline is always the first stored
            // choice.
            case DungeonEventType.resourceTrader:
                // Intelligence check for declining. Success still gives the resource while voiding
                // the cost. Neutral voids both and is the outcome flagged in preserveEvent.
                // Failure spawns enemies at strength 1.05. Odds: 65% success, 0.35 × 0.5 = 17.5%
                // failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "You appreciate the offer, but just aren't interested right now, so you kindly offer your regrets and move on",
                        
                        "Kindly express your regret that you are not interested in this offer, but that you wish this dude the best in his future endeavors"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The trader says it's cool, and gives you the stuff anyway - turns out he was just trying unload some " +
                        "hot resources he stole from the Stupidologists",
                        
                        "Even though you said no, the trader insisted on giving you stuff and then took off.  Is this some sort of trick?  Is this stuff rigged or something?  Shurg."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The trader nods affably, says he'll be here if you change your mind and starts whistling a merry tune.  What a weirdo.",
                        
                        "The trader is cool with that.  He says you know where to find him, he'll be here all week."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The trader starts spouting some colorful expressions denegrating your lineage and eating habits while packing " +
                        "up and then runs off.  So sensitive!  But that did attract some enemies.  Sigh.",
                        
                        "The trader packs up and leaves in a huff, explaining how you are taking mullets form the mouth of his children.  His tirade drew the attention of some monsters who now want to fight you."
                    },

                    posConsequence = new List<Consequences>() { Consequences.getResource, Consequences.voidCost },
                    neutralConsequence = new List<Consequences>() { Consequences.voidResource, Consequences.voidCost },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    enemyStrength = new List<double>() { 1, 1, 1.05 },
                    preserveEvent = new List<bool> { false, true, false },

                    successChance = 0.65f,
                    failChance = 0.5f,

                    statCheck = Stats.intelligence
                });
                if (prevChoices.Count == 0)
                {
                    // Returns the decline unshuffled; its intelligence stat keeps it out of the
                    // later picks.
                    return possibles[0];
                }
                // Mulletude check for trading. Success pays the toll and gets the resource;
                // failure pays the toll and voids the resource. No outcome spawns enemies. Odds:
                // 65% success, 0.35 × 0.36 = 12.6% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "Take him up on his generous but suspicious trade offer",
                        
                        "Random dude in a place where no humans can survive for long, trading junk... seems legit, let's make a trade"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The trader takes your stuff, gives you his stuff, doffs his hat, and disappears down a corridor, probably to get eaten by a monster.  Seemed like a nice guy, too.",
                        
                        "You exchange and get your stuff and the trader winks at you and for a brief moment you can see he isn't human... but then he disappears"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Right as you were about to exchange the stuff, the dude sees your weapons and freaks out, running away " +
                        "with his stuff.  At least you still have your stuff.",
                        
                        "The dude seems surprised that you agreed to the trade and gets all nervous and stammers that he needs to leave and then runs away.  That was weird."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The trader takes your stuff and as you are reaching to grab his, he points behind you and says " +
                        "\"What in the world could that be?!\" You turn, but nothing is there, and when you turn back, he is gone. " +
                        "He stole your stuff!  What a jerk!",
                        
                        "You exchange stuff and the traders leaves... but then you examine the stuff and it is fake!  You were conned!  The dude is nowhere to be seen, either!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.payToll, Consequences.getResource },
                    neutralConsequence = new List<Consequences>() { Consequences.voidResource, Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.payToll, Consequences.voidResource },

                    successChance = 0.65f,
                    failChance = 0.36f,

                    statCheck = Stats.mulletude
                });
                // Spirit check for refusing rudely. Success is smallTreasure with voidCost;
                // failure voids resource and cost and spawns enemies at strength 1.15. Odds: 40%
                // success, 0.6 × 0.5 = 30% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Pass on this terrible offer, like a selfish jerk, as this weirdo is up to something " +
                        "being in a dungeon of all places and not just trying to feed their family.",
                        
                        "Tell this stooge that he is an idiot, that his offer is bad, and that he should feel bad and scram like the lowlife scammer he is"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The trader was super offended and left in such a rush that he left behind a bit of something of value.  Finders keepers!",

                        "The aghast trader huffs and packs up his stuff and leaves... but he left behind a bit of something!  Score!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The trader cackles \"I'll get you, my pretties!\" and runs off.  Everyone is speechless after that little show.",
                        
                        "The trader sputters unintelligibly, red-faced and huffy, and stomps out here muttering under his breath about how he hopes you get eaten by monsters"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The trader does not take your refusal well and calls out to his enforcers to teach you lesson in manners.",

                        "The trader IS a scammer!  This was all a ruse to delay you while enemies creep up to ambush you!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.smallTreasure, Consequences.voidCost },
                    neutralConsequence = new List<Consequences>() { Consequences.voidResource, Consequences.voidCost },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.voidResource, Consequences.voidCost },

                    enemyStrength = new List<double>() { 1.1, 1.1, 1.15 },

                    successChance = 0.4f,
                    failChance = 0.5f,

                    statCheck = Stats.spirit
                });
                break;
            // Secret passage: three options on three stats, so all three appear in shuffled order.
            // Two of them can succeed with shortcut.
            case DungeonEventType.secretPassage:
                // Strength check. Success takes the shortcut; failure meets a miniboss at strength
                // 1.1. Odds: 50% success, 0.5 × 0.5 = 25% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "Give the shortcut a try, worst case is you get trapped in a narrow tunnel with flesh eating rats, right?",
                        
                        "The shortcut seems fairly safe and should lead somewhere good, go ahead and give it a try"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Well would you look at that, it really was a shortcut!  You can tell you are further along the dungeon thanks to that little detour.",

                        "That shortcut certainly lead somewhere, but you disturbed some rocks on the way through so you can't really go back.  I hope you can still get out from here!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "After just a short distance, the tunnel becomes impassible.  You head back the way you came, no damage done.",
                        
                        "Yep, that 8th helping of gruel (and the 12th tankard of ale) were a little too much.  Your heroes can't fit through here, they're too fat."
                    },

                    failResultDesc = new List<string>()
                    {
                        "A little ways in, the path is mostly blocked with rubble making it impassible.  " +
                        "When you return to the tunnel a strong monster is waiting for its lunch... you.",
                        
                        "The shortcut ended up just a small crevasse in the wall.  Nothing going on here.  Sigh."
                    },

                    posConsequence = new List<Consequences>() { Consequences.shortcut },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss },

                    successChance = 0.5f,
                    failChance = 0.5f,

                    enemyStrength = new List<double>() { 1.1, 1.1, 1.1 },

                    statCheck = Stats.strength
                });
                // Perception check for scouting. Failure is an ambush by enemies at strength 1.1,
                // lasting a 1.3–1.6 draw. Odds: 60% success, 0.4 × 0.5 = 20% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "Send someone ahead to scout the tunnel while the rest of the party hangs back and keeps watch",
                        
                        "Send the chunkiest dude through the tunnel to make sure everyone can fit before sending the whole team through"
                    },

                    successResultDesc = new List<string>()
                    {
                        "The party sits around a while making lame jokes until the scout comes back and says all is well, time to take the shortcut",
                        
                        "That hero comes back and lets everyone know the shortcut is passable and leads somewhere smelling slightly bad.  Boo ya!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The tunnel is just a loop right back here.  Oh well.",
                        
                        "The hero was gone a suspiciously long time and returns with flushed cheeks, but assures everyone that there is nothing, and for sure no one, back there"
                    },

                    failResultDesc = new List<string>()
                    {
                        "You hear a shout from the dude in the tunnel so all head in there... and get jumped by a pack of enemies",
                        
                        "The hero you sent runs out shouting and barreling into the party, knocking them all down... so you could get ambushed by enemies coming out of the tunnel"
                    },

                    posConsequence = new List<Consequences>() { Consequences.shortcut },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.3, 1.6),

                    statCheck = Stats.perception
                });
                // Spirit check for leaving it alone. Success and neutral both have no consequence,
                // but only success is flagged in preserveEvent. Failure meets enemies at strength
                // 1.2. Odds: 55% success, 0.45 × 0.5 = 22.5% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Take no chances, and avoid this narrow death trap like the plague",
                        
                        "This seems risky - leave it alone and maybe you can come back later if you really need to"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Better normal and boring than trapped in a narrow tunnel and eaten by ROUSs, right?",
                        
                        "You leave the tunnel as is in case you want to return later"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "As you move to leave the area, some rocks shift and block the entrance to the tunnel.  Good thing you weren't in there when it happen, you might be trapped!",
                        
                        "You hear a rumble and a huge chunk of ceiling falls in front of the crevasse, blocking the way.  Whew, lucky."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Maybe you should have taken the shortcut - as soon as you turn the next corner a horde " +
                        "of strong enemies heard you coming and have been waiting for you.",
                        
                        "While you were considering entering the crack of death, a group of enemies snuck on you and ambushed the party!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    preserveEvent = new List<bool> { true, false, false },
                    enemyStrength = new List<double>() { 1.2, 1.2, 1.2 },
                    
                    successChance = 0.55f,
                    failChance = 0.5f,

                    statCheck = Stats.spirit
                });
                break;
            // Sarcophagus: three options on three stats, so all three are offered in shuffled
            // order.
            case DungeonEventType.sarcophagus:
                // Random hero drawn only for one neutral text in the honouring option; the draw is
                // independent of choosingHero.
                var randomPerson = GM.adventureMgr.adventureParty.RandomPartyHero(false, false);
                // Strength check for smashing, affecting everyone. Success is bigTreasure with
                // auxValue 17–23. Failure calls a miniboss at strength 1.2 and frightens the
                // party. Odds: 45% success, 0.55 × 0.7 = 38.5% failure, 16.5% neutral.
                possibles.Add(new DungeonChoice() // 1
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Respecting the dead is an attitiude that died with the world.  Stuff we can use might be in that sarcrapagus so smash it open already!",
                        
                        "You don't have time to be gentle and you migth need what is in that sarcophagus, so crack that thing open already!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Aside from the rotting bones, it looks like there was some stuff of value in there after all!",
                        
                        "The stench was horrifying, as that says something considering the collective BO of hte party, but there was some treasure in with the bonus and sludge!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "It was empty.  Maybe some other roving band of smelly heroes found it first, gently opened it, removed the contents, and replaced in nicely just to give you hope it had something it in.  Jerks.",
                        
                        "Whatever was inside it, it has been dead a looooong time.  And with it was what looked like a sweet sword that is now a rusty broken worthless thing.  Shame."
                    },

                    failResultDesc = new List<string>()
                    {
                        "A scary monster was just using the sarcophagus as a quiet place to nap and you woke it up.  Now it's really angry!",
                        
                        "Oh boy, that coffin was sorta like a monstrous jack in the box, and now you get to fight a beast after wetting yourselves in fear.  Fun."
                    },

                    posConsequence = new List<Consequences>() { Consequences.bigTreasure },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.fear, 1, 1) },

                    successChance = 0.45f,
                    failChance = 0.7f,

                    enemyStrength = new List<double>() { 1.2, 1.2, 1.2 },

                    auxValue = CustomFunx.GetRandomNumber(17.0, 23.0),

                    statCheck = Stats.strength
                });
                // Aptitude check for careful opening. Success is smallTreasure; failure is a
                // miniboss at strength 1.1 plus damage from a 1–1.2 draw. Odds: 50% success, 0.5 ×
                // 0.5 = 25% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Go ahead and open the sarcophagus, but carefully in hopes of not disturbing the bones of the one that rests within.  We're not animals.",
                        
                        "Open the sarcophagus, but slowly and carefully, with reverence to the departed whose final resting place this is, and hope they were entombed with something useful"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Hey, no bones and some resources that you can use.  What skillful plundering!",
                        
                        "I guess this was more of a treasure box than a holding dead people box!  You found some resources!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "No matter how slowly of skillfully you open it, that won't make the nothing be something.  What a waste of time.",
                        
                        "Empty box is empty.  All that build up for exactly zero payoff.  Lame."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Moments after you gently lift the lid of this thing, the whole thing explodes, pelting you with rocks and bones, " +
                        "and the monster within wants to tango.",
                        
                        "As soon as you touch the box, it explodes!  The debris, including sharp box fragments, spear the party and there stands a big angry monster ready to fight."
                    },

                    posConsequence = new List<Consequences>() { Consequences.smallTreasure },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.damage },

                    successChance = 0.50f,
                    failChance = 0.50f,

                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    damageValue = CustomFunx.GetRandomNumber(1, 1.2),

                    statCheck = Stats.aptitude
                });
                // Mulletude check for honouring. Success boosts and carries voidResource and
                // spendResource, and preserveEvent is set for both success and neutral. Failure
                // meets enemies at strength 1.1 and shows the after-combat message. Odds: 50%
                // success, 25% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Decide to honor who or whatever is in the sarcophagus by placing some mullets on it and saying a few words",
                        
                        "This is probably the tomb of a fallen warrior fighting the Stupidologists.  Places a few mullets on it and have a moment of silence to honor the sacrifice."
                    },

                    successResultDesc = new List<string>()
                    {
                        "Doing the honorable thing actually makes the whole party feel a little good about themselves and peps them up for the next fight",
                        
                        "No matter what was in the box, that was a nice moment that gave the party a morale boost for the next battle.  Smiles all around."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Sooooo, anyone hungry?  I could do lunch.  Let's finish this place up and meet back at Tavern of hte Last Turd for some hooch.",
                        
                        "After a few moments " + randomPerson.name + " ripped a stinky fart and the moment was lost, like tears in the rain.  Time to move on."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Some enemies show up and they seem angry at you for touching their holy grave.  Here they come to beat you up.",
                        
                        "Apparently this box is some sort of holy relic to the locals.  How can I tell?  Maybe it is the angry mob of enemies behind who don't like you touching their holy relics."
                    },

                    posConsequence = new List<Consequences>() { Consequences.boost, Consequences.voidResource, Consequences.spendResource },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    preserveEvent = new List<bool> { true, true, false },
                    enemyStrength = new List<double>() { 1.1, 1.1, 1.1 },

                    successChance = 0.50f,
                    failChance = 0.5f,

                    afterCombatMessage = true,
                    afterCombatMessageContent = "During that scuffle, the sarcophagus got knocked over and hey, look, there was just some trash inside.",

                    statCheck = Stats.mulletude
                });
                break;
            // Statue: three options on three stats, so all three are offered in shuffled order.
            case DungeonEventType.statue:
                // Strength check for smashing. Success is smallTreasure with auxValue 10–15;
                // failure is a miniboss at strength 1.15. Odds: 42% success, 0.58 × 0.5 = 29%
                // failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "Smash this dumb statue, who would build such a thing in a place like this anyway?  Maybe there is something of value inside it!",
                        
                        "The OMEGA MULLET is probably not a fan of this statue - they its bangs all wrong.  Smash this heathen thing!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Wow, the statue was stuffed full of some resources - I guess someone must have hidden there at some point.  Lucky!",
                        
                        "You smash the statue and out pours a pile of resources.  Ha, whoever hid it there probably thought it was a safe place.  Wrong!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You smashed the statue and the result is that you have a smashed statue where a unsmashed statue used to be.  That's it",
                        
                        "It was fun to smash the statue... I mean who doesn't love a good smashing, but only 2 things came of it: jack and squat."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The smashing noises drew the attention of a strong enemy, and based on how mad it is, I'm guessing that was its personal shrine",
                        
                        "Your enthusiatic smashing brought a giant monster to the area, and it seems unhappy about your actions.  I guess you know who's statue that was!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.smallTreasure },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss },

                    successChance = 0.42f,
                    failChance = 0.50f,

                    enemyStrength = new List<double>() { 1, 1, 1.15 },
                    auxValue = CustomFunx.GetRandomNumber(10.0, 15.0),

                    statCheck = Stats.strength
                });
                // Spirit check. Success applies the random-type 1.15 hero buff to the whole party;
                // failure is an ambush lasting a 1.25–1.5 draw, by enemies at strength 1.1. Odds:
                // 67% success, 0.33 × 0.6 = 19.8% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Offer your respects to the likeness of the OMEGA MULLET in hopes that His Flowing Majesty might hear and bless you",
                        
                        "Bow your heads and praise the existence on conditioner before the statue of the OMEGA MULLET in hopes that His Hairy Majesty might hear and bless you"
                    },

                    successResultDesc = new List<string>()
                    {
                        "With the last of the power in the statue, it buffs your whole party.  Everyone feels stronger, somehow, but now the statue crumbled to dust.",
                        
                        "The statue pulses faintly and a power reaches out and envelops the party.  It buffs each member in a random and unique way, almost as if the OMAGE MULLET sees each hero's inner most being.  Sigh."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "As you stand there, you notice a bit of hair falling off the statue.  This is a fake!  No true OMEGA MULLET statue would dare shed a single hair!  You kick over the statue and leave.",
                        
                        "Nothing happens.  I guess either this wasn't a true shrine or the power has been lost over the eons.  Bummer."
                    },

                    failResultDesc = new List<string>()
                    {
                        "Looks like some crafty enemies set up that statue in hopes of distracting and ambushing dumb adventurers... like you right now.",
                        
                        "You notice some strange details about the statue... like maybe it is forgery... set up by enemies that are ambushing " +
                        "you right this moment!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.buffHeroes },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    successChance = 0.67f,
                    failChance = 0.60f,

                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    heroBuffs = new List<Buff> { new Buff(GlobalModTypes.random, 1.15, 0, 1, EffectSource.Event) },
                    ambushTime = (float)CustomFunx.GetRandomNumber(1.25, 1.5),

                    statCheck = Stats.spirit
                });
                // Luck check for leaving it. Success repels enemies with auxValue 6–12, neutral is
                // the outcome flagged in preserveEvent, and failure spawns enemies followed by the
                // after-combat message. Odds: 40% success, 0.6 × 0.6 = 36% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Leave the statue alone for now.  Maybe you'll come back later.",
                        
                        "As much as you would like to chill with a neat statue, you don't have time right now.  Leave it and maybe come back later."
                    },

                    successResultDesc = new List<string>()
                    {
                        "The statue had a weird aura, one that seems to be keeping enemies away.  When you turn back to look at the statue, it is gone.  Weird.",

                        "The statue had a weird aura, one that seems to be keeping enemies away.  When you turn back to look at the statue, it is gone.  Weird."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You leave the faintly glowing statue alone for now.  As you step away you swear you saw the head turn towards you a little bit... or not?",
                        
                        "You leave the statue alone for now.  Maybe it'll help you out in some way later?"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The statue screams even though it has no mouth as you turn away and enemies come pouring in.  I guess we should have at least said hi to the thing?",
                        
                        "The statue starts making a sound like a fire alarm and while you are looking for the emergy exit a bunch of enemies appear!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.repelEnemies },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    auxValue = CustomFunx.GetRandomNumber(6.0, 12.0),
                    preserveEvent = new List<bool> { false, true, false },

                    successChance = 0.4f,
                    failChance = 0.6f,

                    afterCombatMessage = true,
                    afterCombatMessageContent = "That tussle smashed the statue.  Good riddance.",

                    statCheck = Stats.luck
                });
                break;
            // Teleporter: four options on four stats, none gated, so three of the four are
            // offered.
            case DungeonEventType.teleport:
                // Strength check for jumping in. Success teleports; failure brings a miniboss
                // ambush lasting a 1.5–2 draw. Odds: 55% success, 0.45 × 0.5 = 22.5% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    choiceDesc = new List<string>()
                    {
                        "You're not getting any younger so jump into that portal already and see what happens!",
                        
                        "You figure it can't take you to a worse place, so go ahead and take the leap"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Hey look at that, you're now in a different place and the portal closed up behind you.  Maybe you've even further along now.",
                        
                        "You exit the portal into a different room.  You feel a tad weird, but otherwise fine.  Hopefully you are further along this smelly trek."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The portal teleported you alright... about a foot to the left.  How exciting, and now you might just be copies of the original heroes who are actually dead.",
                        
                        "The portal was to a different dimension, not a different location.  Too bad the only difference in this dimension is that farts smell even worse, which you didn't think was possible."
                    },

                    failResultDesc = new List<string>()
                    {
                        "As soon as you leap towards the portal, a (mini) giant enemy starts growing out, knocking you on your butt.  It is hangry and coming at you fast!",
                        
                        "You should have looked into the portal before jumping into it - a huge beast is coming through from the other side and blasted the party backwards into a pile of tangled limbs"
                    },

                    posConsequence = new List<Consequences>() { Consequences.teleport },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.miniboss, Consequences.ambushed },

                    successChance = 0.55f,
                    failChance = 0.5f,

                    enemyStrength = new List<double>() { 1, 1, 1.1 },

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.5, 2),

                    statCheck = Stats.strength
                });
                // Toughness check for waiting. Success uses statusHeroes with a randomPositive
                // effect, so here the status consequence helps the party. Failure spawns enemies
                // at strength 1.2. Odds: 33% success, 0.67 × 0.5 = 33.5% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "You don't trust the portal, so your adventurers hunker down behind their shields and waits to see what happens",
                        
                        "Stand back and observe the portal for a minute - it seems like it is doing something, let's make sure that something isn't a bad something"
                    },

                    successResultDesc = new List<string>()
                    {
                        "A fairy zips out of the portal, sees your dorks just crouched nearby like idiots, blesses them, and flies off.  Wack.",
                        
                        "A fart elemental wafts out of the portal and proceeds to do what it does... but somehow the stench gave each hero a little boost.  How bizarre."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "After a short while the portal collapsed on itself and nothing happened.  How anticlimaxing... anticlimating?  antirelaxing?  Whatever..",
                        
                        "Nothing happens for a bit so you send a hero to check it out... turns out the portal is just a hologram like thing - nothing to see here!"
                    },

                    failResultDesc = new List<string>()
                    {
                        "The head of a gross monster pokes out of the portal and before you have a chance to react the area is filled with enemies!",
                        
                        "In the blink of an eye a gaggle of enemies pile out of the portal like some sort of werid clown car and now you have a fight on your hands"
                    },

                    posConsequence = new List<Consequences>() { Consequences.statusHeroes },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.randomPositive, 1, 1) },

                    successChance = 0.33f,
                    failChance = 0.50f,

                    enemyStrength = new List<double>() { 1, 1, 1.2 },

                    statCheck = Stats.toughness
                });
                // Agility check for the choosing hero. Success teleports; failure damages that
                // hero by a 1–1.3 draw and dazes them (1, 1). Odds: 60% success, 0.4 × 0.5 = 20%
                // failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    affectedHeroes = new List<Hero>() { choosingHero },
                    choiceDesc = new List<string>()
                    {
                        "The portal looks like it is closing so you run towards it and dive in!",
                        
                        "The portal is starting to close - you decide you want to use it so you start spriting and dive towards it"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You dove through right as it closed, luckily it did not chop off your legs like what happens in that one movie.  Now you're somewhere else!",
                        
                        "You barely managed to dive through the portal.  Fortunately your landing was padded by some monster's giant dump.  At least you are somewhere else and no one saw that."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "The portal closed before you got it to.  Bummer, even though it looked like it went to place exactly like here, it had to be better than here, right?",
                        
                        "You came out of the portal in the exact way you went in, even somehow kicking yourself in the face as you passed yourself.  Now the portal is gone.  Whatever."
                    },

                    failResultDesc = new List<string>()
                    {
                        "The portal closed right before you could dive in and " + choosingHero.name + " bonked their head on the wall.  Probable concussion!",
                        
                        choosingHero.name + " was too slow and cocked their head on the wall instead of going through the now closed portal.  Head trauma is fun!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.teleport },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.damage, Consequences.statusHeroes },

                    heroStatusEffects = new List<StatusEffect>() { new StatusEffect(StatusEffects.dazed, 1, 1) },

                    successChance = 0.6f,
                    failChance = 0.5f,

                    damageValue = CustomFunx.GetRandomNumber(1, 1.3),

                    statCheck = Stats.agility
                });
                // Luck check. Failure both teleports and lands in an ambush lasting a 1.5–2 draw,
                // by enemies at strength 1.25. Odds: 60% success, 20% failure.
                possibles.Add(new DungeonChoice() // 4
                {
                    choiceDesc = new List<string>()
                    {
                        "Don't think, just act - CANNONBALL!",
                        
                        "Ooooh, sparkly portal looks kinda like a pool - CANNONBALL!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You cannonball through that portal and other than landing hard on your collective butts, you're fine and nothing is around.  Woo!",
                        
                        "The heroes land in a big dogpile somewhere else, but everyone is fine and you're in a new place.  Nice."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Uh, that portal is a hologram or something.  You went right through it and nothing happened.  Lame.",
                        
                        "The portal rippled into nothingness as soon as you touched it and you remain in the same place post cannonball.  How disappointing."
                    },

                    failResultDesc = new List<string>()
                    {
                        "You cannonball right into a process improvement meeting held by things that want you dead.  They spring into action to improve your deadness before you can act.",
                        
                        "You cannonball right into a bad-anon meeting, right when they were saying they're bad and that's good.  Now they want to be good at making you hurt bad."
                    },

                    posConsequence = new List<Consequences>() { Consequences.teleport },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.teleport, Consequences.enemies, Consequences.ambushed },

                    enemyStrength = new List<double>() { 1, 1, 1.25 },

                    ambushTime = (float)CustomFunx.GetRandomNumber(1.5, 2),

                    successChance = 0.6f,
                    failChance = 0.5f,

                    statCheck = Stats.luck
                });
                break;
            // Trap: four options on four stats, the last gated by automation, and every option
            // flags only its neutral outcome in preserveEvent. Under automation exactly three
            // stats remain, so all three appear.
            case DungeonEventType.trap:
                // Strength check affecting everyone. Success and neutral have no consequence;
                // failure damages by a 1.2–1.8 draw. Odds: 50% success, 0.5 × 0.6 = 30% failure.
                possibles.Add(new DungeonChoice() // 1
                {
                    affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                    choiceDesc = new List<string>()
                    {
                        "Stomp right on through the 'possible' trap.  Chances are it doesn't work, and if it does, judge dodge it or shrug it off.",
                        
                        "Who cares if there is a trap?  How bad could it be?  It was laid by either dumb monsters or stupidologists!  It is not going to actually work!"
                    },

                    successResultDesc = new List<string>()
                    {
                        "You stomp through the trapped area and it sounds like the trap tried to activate but failed, probably due to being peed on by random creatures for years.",
                        
                        "You stomp on through to the other side and guess what?  Nothing happened besides some crazy gear noises.  Of course not, duh!  Lame trap was lame and dumb."
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "Nothing happened.  At all.  Maybe there was a tripwire you missed or something?  Chalk it up to luck I guess.",
                        
                        "Nothing happened as you stomped through the area.  No smashing, no crashing, no enemies, nada.  Alright, carry on."
                    },

                    failResultDesc = new List<string>()
                    {
                        "In a shocking twist, the trapped area was a trap and trippered a trap that did damage to the whole party.  Congrats on that shocking outcome!",
                        
                        "You are not going to believe this, but that trap... was a trap.  And that trap unleashed a flurry of wooden spears into the party that did some real damage.  Brilliant job."
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.damage },

                    damageValue = CustomFunx.GetRandomNumber(1.2, 1.8),
                    preserveEvent = new List<bool> { false, true, false },

                    successChance = 0.5f,
                    failChance = 0.6f,

                    statCheck = Stats.strength
                });
                // Agility check for running through. Failure damages by a 1.15–1.3 draw and
                // poisons (1, 1). Odds: 47.5% success, 0.525 × 0.5 = 26.25% failure.
                possibles.Add(new DungeonChoice() // 2
                {
                    choiceDesc = new List<string>()
                    {
                        "Run as fast as you can through the trapped area hoping that speed will get you past any trappy shenanigans",
                        
                        "Be like The Flush, you know, that guy who runs really fast, and run really fast to speed through the trap faster than it can trap"
                    },

                    successResultDesc = new List<string>()
                    {
                        "As you run through the trap, arrows, spears, colanders, spatulas, and the like fling out and the hit walls behind you but you made it through unscalloped!",
                        
                        "As you run through the trap, vile poisonous goo drops from the ceiling, but you are able to run faster than it can drop!  The goo burns the floor clean and dissapates rapidly.  That was close!"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You stop at the end of the trapped area, huffing and puffing and looking back at the lots of nothing happening behind you.  Strange.  Moving on.",
                        
                        "After sprinting like Jabba the Hutt after a trip through the buffet line, your heroes finally stop to catch their breath and notice that nothing happened.  Was it is a trap?  Is it still there?  Shrug."
                    },

                    failResultDesc = new List<string>()
                    {
                        "As you run through the trap, your adventurers are skewered by needles and syringes and the like, definitely not sanitary.  They do damage and poison you to boot.",
                        
                        "Turns out this trap can't be outrun as the party is pelted with poisonous darts and gassed with poisonous farts.  Everyone is poisoned and damaged (not just physically, either)"
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.damage, Consequences.statusHeroes },

                    preserveEvent = new List<bool> { false, true, false },

                    damageValue = CustomFunx.GetRandomNumber(1.15, 1.3),
                    heroStatusEffects = new List<StatusEffect> { new StatusEffect(StatusEffects.poison, 1, 1) },
                    successChance = 0.475f,
                    failChance = 0.50f,

                    statCheck = Stats.agility
                });
                // Aptitude check for disarming. Failure is an ambush by enemies at strength 1.05.
                // Odds: 50% success, 0.5 × 0.5 = 25% failure.
                possibles.Add(new DungeonChoice() // 3
                {
                    choiceDesc = new List<string>()
                    {
                        "Take some extra time to go over everything with a fine toothed comb to make sure the " +
                        "trap is either disarmed or non-functional",
                        
                        "The trap can't be that complicated - take some time to try to disarm it or find a safe way through"
                    },

                    successResultDesc = new List<string>()
                    {
                        "Under the layers of dust-barf cement you were able to find the kill switch.  Now you can pass safely.",
                        
                        "Under a giant solidified turd there was a switch labeled \"Off\" and you flip it.  Totally safe now, but where to wash your hands?"
                    },

                    neutralResultDesc = new List<string>()
                    {
                        "You can't find any clue on how it works or how to shut it off, so you go through it anyway... and nothing happens.  Maybe it has perfomrance anxiety?"
                    },

                    failResultDesc = new List<string>()
                    {
                        "Just as you discovered the trap is non-functional, a group of enemies jumped the party.... kinda like it was a trap.",
                        
                        "So the trap wasn't the trappy-like trap like what you were expecting, it was instead a decoy trap for the ambush trap that enemies set for you, ya big dummy!"
                    },

                    posConsequence = new List<Consequences>() { Consequences.none },
                    neutralConsequence = new List<Consequences>() { Consequences.none },
                    negConsequence = new List<Consequences>() { Consequences.enemies, Consequences.ambushed },

                    preserveEvent = new List<bool> { false, true, false },

                    successChance = 0.5f,
                    failChance = 0.5f,

                    enemyStrength = new List<double>() { 1, 1, 1.05 },

                    statCheck = Stats.aptitude
                });
                // Added only when automation is false: this is the trap option whose neutral
                // outcome is a retreat.
                if (!automation)
                {
                    // Toughness check affecting everyone. Neutral retreats. Failure damages by a
                    // 0.8–1 draw and spawns enemies whose failure-slot strength is itself a
                    // 1.2–1.3 draw. Odds: 60% success, 0.4 × 0.6 = 24% failure.
                    possibles.Add(new DungeonChoice() // 4
                    {
                        affectedHeroes = GM.adventureMgr.adventureParty.heroes,
                        choiceDesc = new List<string>()
                        {
                            "Decide to not be a hero (despite being a \"hero\") and go the other way.  There should be another route that isn't trapped, right?",
                            
                            "This probably is not the only way to get past this point.  Avoid this trap by going around and finding another way like the brave souls you are."
                        },

                        successResultDesc = new List<string>()
                        {
                            "Before you could turn around, the trap sprang and a bunch of knives, forks, and spoons came flying out of the walls, some embedding themselves in the opposite wall.  I guess it is safe now.",
                        },

                        neutralResultDesc = new List<string>()
                        {
                            "You back out of the trapped area with no issues.  Time to find another way.",
                            
                            "You bravely retreated and looked for a different way around the possible trap, like a true hero"
                        },

                        failResultDesc = new List<string> {
                            "Some fairly strong enemies pop out and aggressively back you into the trap which does some damage... and now you have to fight.",
                            
                            "When you turn around a group of enemies is standing there are they all shout \"Boo!\" - the heroes are startled and step back into the trap, which damages them with flying spears and now you get fight.  Awesome."
                        },

                        posConsequence = new List<Consequences>() { Consequences.none },
                        neutralConsequence = new List<Consequences>() { Consequences.retreat },
                        negConsequence = new List<Consequences>() { Consequences.damage, Consequences.enemies },

                        preserveEvent = new List<bool> { false, true, false },

                        auxValue = 1,
                        enemyStrength = new List<double>(){ 1, 1, CustomFunx.GetRandomNumber(1.2, 1.3) },
                        damageValue = CustomFunx.GetRandomNumber(0.8, 1),

                        successChance = 0.6f,
                        failChance = 0.6f,

                        statCheck = Stats.toughness
                    });
                }
                break;
        };
        // Reorders the candidates before selection. The four early returns above never reach this
        // call, which is why their first options are fixed rather than random.
        possibles.Shuffle();
        // Handles the logic of choices being necessary for their earlier selections or not.
        if ( prevChoices.Count == 0 )
        {
            // Return early if it is the very first choice.
            return possibles[0];
        }
        else if ( prevChoices.Count == 1 )
        {
            // Linear scan over the shuffled list; the first candidate whose stat differs from the
            // single earlier choice is returned.
            foreach( DungeonChoice fc in possibles)
            {
                // Example: the first stored choice tests strength and the shuffled list reads
                // strength, luck, spirit, so the luck option is returned.
                if ( fc.statCheck != prevChoices[0].statCheck )
                {
                    // If it doesn't use the same stat check as the first choice (for one choice, we only care if it matches that list)
                    return fc;
                }
            }
            // If we can't find a dungeon choice that matches, then return a null.
            return null;
        }
        else
        {
            // Same scan, checked against both earlier stats. The result differs from each, so
            // three picks end with three distinct stats whenever a table offers at least three.
            foreach (DungeonChoice fc in possibles)
            {
                // Example: earlier choices test strength and luck, and a shuffled list of luck,
                // strength, spirit yields the spirit option. Only prevChoices[0] and [1] are read,
                // so any further entries in the list would be ignored.
                if (fc.statCheck != prevChoices[0].statCheck && fc.statCheck != prevChoices[1].statCheck)
                {
                    // If it doesn't use either of the previous choices stat checks return that choice.
                    return fc;
                }
            }
            // If we can't find a dungeon choice that matches, then return a null.
            return null;
        }
    }
}
