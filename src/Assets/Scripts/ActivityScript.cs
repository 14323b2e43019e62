/*
 * Tracks one hero's skill in one activity as a running exp total, its level and the exp totals
 * that mark each level. GainExp adds relic charge and raises the level along a threshold curve
 * that grows each level. On any level-up it shows a popup, gives particles, recalculates talents
 * and checks an achievement. OozeCollecting turns elapsed time into one kind of ooze, choosing the
 * grade with a random roll limited by this record's level. The other methods read activity and
 * level to build tooltip text, pick titles and adjectives, scale bonuses by level and decide from
 * player feature and map state whether the activity can be chosen.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Activity
{
    /// <summary>
    /// Which activity this record tracks; every text and unlock switch below keys on it.
    /// </summary>
    public Activities activity;
    /// <summary>
    /// Current level; the activity constructor starts it at 1, and in the code shown only GainExp
    /// raises it.
    /// </summary>
    public int level;
    /// <summary>
    /// Running exp total over the record's whole life; it is never reset on level-up, so it is
    /// compared against running thresholds.
    /// </summary>
    public double exp;
    /// <summary>
    /// Exp total at which the next level is reached, not the amount still needed;
    /// GetExpForNextLevel gives that difference.
    /// </summary>
    public double expNext;
    /// <summary>
    /// Threshold crossed at the latest level-up, so expNext minus expLast is the width of the
    /// current level.
    /// </summary>
    public double expLast;
    
    /// <summary>
    /// Leaves every field at its default, so level and expNext stay 0 until something fills them;
    /// the other constructor sets up a fresh level 1 record.
    /// </summary>
    public Activity() { }

    /// <summary>
    /// Starts a new record at level 1, with 150 total exp needed to reach level 2.
    /// </summary>
    public Activity(Activities act)
    {
        activity = act;
        level = 1;
        exp = 0;
        expLast = 0;
        expNext = 150;
    }

    /// <summary>
    /// Adds exp and applies as many level-ups as the new total covers.
    /// </summary>
    public void GainExp(double amount, GameManager GM, Hero hero)
    {
        // Set inside the loop so the level-up rewards run once, after every threshold has been
        // handled.
        bool levelUp = false;
        
        //Gain the relic charge for the char
        hero.GainRelicCharge(RelicChargeMode.activityXP, (float)amount, GM);
        
        // A negative amount would lower exp, but the loop below never lowers level.
        exp += amount;

        // Loops so one large gain can pass several thresholds. From a fresh record, reaching 150
        // gives level 2 and expNext 150 + 2^1.5 * 220 ≈ 772.3. The next step adds 3^1.5 * 220 ≈
        // 1143.2, for a threshold near 1915.4. Each step is positive, so the loop always ends.
        while (exp >= expNext)
        {
            level++;
            // Records the threshold just crossed before expNext moves on.
            expLast = expNext;
            // Uses the level just reached, so the gap to the following level grows as level^1.5.
            expNext += Math.Pow(level, 1.5d) * 220;
            levelUp = true;
        }

        // These rewards run once per call, not once per level, so a gain that passes two
        // thresholds still shows one popup and gives one particle.
        if (levelUp)
        {
            // The message uses ReturnActivityAdjective, so an activity missing from that switch
            // shows its fallback text here.
            GM.PopUpBox("Activity Level Gained", hero.name + " is now a level " + level + " " + ReturnActivityAdjective() + "!", 1, Feature.none, "icons/Activities/" + activity);
            
            // Level up gives researcher lab particles
            GM.player.GainResource(ResourceType.particles, 1, GM);
            
            // Might have a new talent now.
            hero.CalcTalentPoints(GM);
            
            // Check for the cheev to level up an activity
            GM.cheevMgr.CheckCheevProgress(600);
        }
    }

    /// <summary>
    /// Pays out ooze for one tick of ooze collecting. The value it computes is used only as a
    /// resource amount; this method does not call GainExp.
    /// </summary>
    public void OozeCollecting(GameManager GM, Hero hero, float duration)
    {
        // Stops payout for a hero whose current activity is something else.
        if (hero.activity != Activities.oozeCollecting)
            return;

        // The amount grows with the hero's ooze collecting level and with duration over 180, times
        // the mystic nerf for activity XP. For level 6, duration 60 and a nerf of 1 this gives 6 *
        // 60 / 180 = 2.
        double expGain = hero.GetActivityProgress(Activities.oozeCollecting).level * duration / 180f * GM.mysticMgr.GetNerf(AdjusterType.activityXp);
        if (hero.passiveAbility.passiveType == HeroPassiveType.oozeCollectBoost)
        {
            // A passive of this type adds a fractional bonus; a value of 0.5 turns 2 into 3.
            expGain *= (1 + hero.passiveAbility.value);
        }

        // One roll picks one grade per call. The branches run from rarest to most common and each
        // also needs a level, so a low roll that fails a level check falls through to the next
        // grade the level allows. At level 10 a roll of 0.02 skips ooze6 and ooze5 and lands on
        // ooze4. At level 15 or more the odds are 2.5% each for ooze6, ooze5, ooze4 and ooze3, 5%
        // for ooze2 and 85% for plain ooze.
        var rand = CustomFunx.GetRandomNumber(0d, 1);
        if (rand < 0.025 && level >= 15)
        {
            // Rarer grades pay a smaller share of the base amount, from /100 here down to /10 for
            // ooze2.
            GM.player.GainResource(ResourceType.ooze6, expGain / 100, GM);
        }
        else if (rand < 0.05 && level >= 12)
        {
            GM.player.GainResource(ResourceType.ooze5, expGain / 75, GM);
        }
        else if (rand < 0.075 && level >= 9)
        {
            GM.player.GainResource(ResourceType.ooze4, expGain / 50, GM);
        }
        else if (rand < 0.1 && level >= 6)
        {
            GM.player.GainResource(ResourceType.ooze3, expGain / 25, GM);
        }  
        else if (rand < 0.15 && level >= 3)
        {
            GM.player.GainResource(ResourceType.ooze2, expGain / 10, GM);
        }
        else
        {
            // Reached on every roll of 0.15 or more, and on every roll while level is below 3.
            GM.player.GainResource(ResourceType.ooze, expGain, GM);
        }
    }

    /// <summary>
    /// Exp still needed for the next level; the subtraction is needed because both fields are
    /// running totals.
    /// </summary>
    public double GetExpForNextLevel() => expNext - exp;

    /// <summary>
    /// Returns a multiplier that grows with level in shrinking steps. Level 1 gives 1 +
    /// initialBonus; each later level adds bonusPerLevel, which then shrinks by decreasePerLevel.
    /// With the defaults, level 2 gives 1.125 and level 3 gives 1.14875. The steps form a geometric
    /// series, so the result stays below 1.1 + 0.025 / 0.05 = 1.6 at any level.
    /// </summary>
    public double GetLevelBonusMult(double initialBonus = .1, double bonusPerLevel = .025, double decreasePerLevel = .95)
    {
        double mult = 1 + initialBonus;
        // At level 1 or lower the loop is skipped and 1 + initialBonus is returned unchanged.
        for (int i = 1; i < level; i++)
        {
            mult += bonusPerLevel;
            // Changes only the local copy of the parameter, so the caller's value is not affected.
            bonusPerLevel *= decreasePerLevel;
        }
        return mult;
    }

    /// <summary>
    /// Builds rich text for a tooltip: a bold small-caps header at size 22 with the display name
    /// and level, then the title for the current level band and the description.
    /// </summary>
    public string ShowTooltip(bool isButton = false)
    {
        // The display name comes from DisplayConversions; the title and description come from this
        // class's own switches on activity.
        string activityName = DisplayConversions.ActivityName(activity);
        string activityTitle = ReturnActivityTitle();
        string activityDesc = ReturnActivityDesc();
        string returnString = "<smallcaps><size=22>" +
            "<b>" + activityName + "</smallcaps></b>" +
            " - Level " + level +
            "</size>" + "\n" +
            activityTitle + "\n" + activityDesc;
        // Only the button form adds the click hint, after a blank line.
        if (isButton)
            returnString += ("\n" + "\n" + "Click to change this hero's activity");
        return returnString;
    }

    /// <summary>
    /// Picks a rank title from the activity and level. Every case uses the same seven bands: up to
    /// 2, 3-4, 5-6, 7-8, 9-10, 11-15, and 16 or more. Level 12 gets the sixth title. Changing the
    /// bands means editing every case.
    /// </summary>
    public string ReturnActivityTitle()
    {
        // Each case returns directly, so no break is needed; an activity without a case gets the
        // default placeholder.
        switch (activity)
        {
            case Activities.alchemy:
                // Level 0 or below, as left by the parameterless constructor, also falls in this
                // first band.
                if (level <= 2)
                    return "Alchemy Idiot";
                if (level <= 4)
                    return "Aspiring Alchemist";
                if (level <= 6)
                    return "Dabbling Alchemist";
                if (level <= 8)
                    return "Adequate Alchemist";
                if (level <= 10)
                    return "Crafty Alchemist";
                if (level <= 15)
                    return "Astounding Alchemist";
                // The last return covers every level above 15, with no upper limit.
                return "Alchemy Genius";
            // Same banding as alchemy; only the words change from case to case.
            case Activities.apothecary:
                if (level <= 2)
                    return "Potion Spiller";
                if (level <= 4)
                    return "Potion Taster";
                if (level <= 6)
                    return "Potion Mixer";
                if (level <= 8)
                    return "Potion Dabbler";
                if (level <= 10)
                    return "Potion Designer";
                if (level <= 15)
                    return "Precocious Potioneer";
                return "Potion Prodigy";
            case Activities.artifacts:
                if (level <= 2)
                    return "Artifact Polisher";
                if (level <= 4)
                    return "Alright Artifactician";
                if (level <= 6)
                    return "Automonous Artifactician";
                if (level <= 8)
                    return "Adept Artifactician";
                if (level <= 10)
                    return "Artful Artifactician";
                if (level <= 15)
                    return "Amazing Artifactician";
                return "Awesome Artifactician";
            case Activities.blessing:
                if (level <= 2)
                    return "Shrine Altar Boy";
                if (level <= 4)
                    return "Shrine Acolyte";
                if (level <= 6)
                    return "Shrine Priest";
                if (level <= 8)
                    return "Shrine Vicar";
                if (level <= 10)
                    return "Shrine Bishop";
                if (level <= 15)
                    return "Shrine Cardinal";
                return "Shrine Pope";
            case Activities.build:
                if (level <= 2)
                    return "Construction Errand Boy";
                if (level <= 4)
                    return "Construction Lackey";
                if (level <= 6)
                    return "Construction Amatuer";
                if (level <= 8)
                    return "Proficient Constructioneer";
                if (level <= 10)
                    return "Construction Adept";
                if (level <= 15)
                    return "Construction Savant";
                return "Construction Virtuoso";
            case Activities.computing:
                if (level <= 2)
                    return "Compudunce";
                if (level <= 4)
                    return "Script Kiddie";
                if (level <= 6)
                    return "Torrent Techie";
                if (level <= 8)
                    return "Dedicated Dev";
                if (level <= 10)
                    return "Super User";
                if (level <= 15)
                    return "Technophile";
                return "Highbrow Hacker";
            case Activities.dojo:
                if (level <= 2)
                    return "Doughy Boy";
                if (level <= 4)
                    return "Doughy Man";
                if (level <= 6)
                    return "Dough Destroyer";
                if (level <= 8)
                    return "Dough Thrower";
                if (level <= 10)
                    return "The Doughinator";
                if (level <= 15)
                    return "Dough Master";
                return "Doughiest of Doughs";
            case Activities.dungeonDive:
                if (level <= 2)
                    return "Dreadful Diver";
                if (level <= 4)
                    return "Dastardly Diver";
                if (level <= 6)
                    return "Dextrous Diver";
                if (level <= 8)
                    return "Deft Diver";
                if (level <= 10)
                    return "Daring Diver";
                if (level <= 15)
                    return "Dynamite Diver";
                return "Distinguished Diver";
            case Activities.expedition:
                if (level <= 2)
                    return "Gets Lost Guy";
                if (level <= 4)
                    return "Wandering Weenie";
                if (level <= 6)
                    return "Special Scout";
                if (level <= 8)
                    return "Decent Discoverer";
                if (level <= 10)
                    return "Master Meanderer";
                if (level <= 15)
                    return "Genius Galavanter";
                return "World Traveler";
            case Activities.adventure:
                if (level <= 2)
                    return "Stumbler Bumbler";
                if (level <= 4)
                    return "Monster Slapper";
                if (level <= 6)
                    return "Monster Smasher";
                if (level <= 8)
                    return "Monster Crusher";
                if (level <= 10)
                    return "Monster Masher";
                if (level <= 15)
                    return "Monster Annihilator";
                return "Monster Exterminator";
            case Activities.forge:
                if (level <= 2)
                    return "Coal Hauler";
                if (level <= 4)
                    return "Bumbling Blacksmither";
                if (level <= 6)
                    return "Decent Blacksmither";
                if (level <= 8)
                    return "Proficient Blacksmither";
                if (level <= 10)
                    return "Skilled Blacksmither";
                if (level <= 15)
                    return "Master Blacksmither";
                return "Superlative Blacksmither";
            case Activities.garden:
                if (level <= 2)
                    return "Brown Thumb";
                if (level <= 4)
                    return "Light Green Thumb";
                if (level <= 6)
                    return "Goodish Gardener";
                if (level <= 8)
                    return "Great Gardener";
                if (level <= 10)
                    return "Green Thumb";
                if (level <= 15)
                    return "Greenest Thumb";
                return "Godly Gardener";
            case Activities.gather:
                if (level <= 2)
                    return "Mullet Untangler";
                if (level <= 4)
                    return "Wood Chopper";
                if (level <= 6)
                    return "Ore Hauler";
                if (level <= 8)
                    return "Gem Gatherer";
                if (level <= 10)
                    return "Runestone Revealer";
                if (level <= 15)
                    return "Blueprint Bagger";
                return "Resource Amasser";
            case Activities.idle:
                if (level <= 2)
                    return "Idling Idiot";
                if (level <= 4)
                    return "Stupid Sluggard";
                if (level <= 6)
                    return "Power Procrastinator";
                if (level <= 8)
                    return "Incognito Idler";
                if (level <= 10)
                    return "Capable Couch Potato";
                if (level <= 15)
                    return "Stupendous Slacker";
                return "Magnificent Malingerer";
            case Activities.liaise:
                if (level <= 2)
                    return "Networking Nincompoop";
                if (level <= 4)
                    return "Crappy Collaborator";
                if (level <= 6)
                    return "Amiable Ambassador";
                if (level <= 8)
                    return "Nifty Negotiator";
                if (level <= 10)
                    return "Amazing Advisor";
                if (level <= 15)
                    return "Excellent Envoy";
                return "Delightful Diplomat";
            case Activities.portaling:
                if (level <= 2)
                    return "Portal Putz";
                if (level <= 4)
                    return "Portal Pal";
                if (level <= 6)
                    return "Practiced Portaler";
                if (level <= 8)
                    return "Proficient Portaler";
                if (level <= 10)
                    return "Portal Pundit";
                if (level <= 15)
                    return "Portal Pro";
                return "Portal Phenom";
            case Activities.oozeCollecting:
                if (level <= 2)
                    return "Ooze Hunter";
                if (level <= 4)
                    return "Ooze Finder";
                if (level <= 6)
                    return "Ooze Gatherer";
                if (level <= 8)
                    return "Ooze Collector";
                if (level <= 10)
                    return "Ooze Accumulator";
                if (level <= 15)
                    return "Ooze Connoisseur";
                return "Ooze Authority";

            case Activities.relics:
                if (level <= 2)
                    return "Memento Moron";
                if (level <= 4)
                    return "Heirloom Hobbyist";
                if (level <= 6)
                    return "Keepsake Keeper";
                if (level <= 8)
                    return "Curio Collector";
                if (level <= 10)
                    return "Souvenir Stockpiler";
                if (level <= 15)
                    return "Antiquity Abstractor";
                return "Relic Refiner";
            case Activities.research:
                if (level <= 2)
                    return "Lab Liability";
                if (level <= 4)
                    return "Rookie Researcher";
                if (level <= 6)
                    return "Regular Researcher";
                if (level <= 8)
                    return "Reliable Researcher";
                if (level <= 10)
                    return "Rocking Researcher";
                if (level <= 15)
                    return "Righteous Researcher";
                return "Crackerjack Researcher";
            case Activities.sail:
                if (level <= 2)
                    return "Stupid Swab";
                if (level <= 4)
                    return "Mediocre Mate";
                if (level <= 6)
                    return "Bothersome Boatswain";
                if (level <= 8)
                    return "Quality Quatermaster";
                if (level <= 10)
                    return "Sailing Savant";
                if (level <= 15)
                    return "Pirate Prince";
                return "Pirate King/Queen";
            case Activities.study:
                if (level <= 2)
                    return "Studying Stooge";
                if (level <= 4)
                    return "Average Analyst";
                if (level <= 6)
                    return "Interested Inquisitor";
                if (level <= 8)
                    return "Passable Professor";
                if (level <= 10)
                    return "Super Scholar";
                if (level <= 15)
                    return "Luminous Learner";
                return "Stupendous Student";
            case Activities.tavern:
                if (level <= 2)
                    return "Scullery Maid";
                if (level <= 4)
                    return "Tavern Wench";
                if (level <= 6)
                    return "Wait Staff";
                if (level <= 8)
                    return "Decent Barkeep";
                if (level <= 10)
                    return "Shift Lead";
                if (level <= 15)
                    return "Tavern Manager";
                return "Franchisee";
            // Placeholder shown for any activity value that has no case above.
            default:
                return "Need description";
        }
    }

    /// <summary>
    /// Returns the tooltip body: a sentence on what the activity does, a blank line, then italic
    /// flavour text. The text only describes effects; none of them is applied here.
    /// </summary>
    public string ReturnActivityDesc()
    {
        string returnString;
        // Unlike ReturnActivityTitle, these cases assign and break, and the single return after
        // the switch hands back the text.
        switch (activity)
        {
            case Activities.alchemy:
                returnString = "Increases resource conversion speed.  Increases alchemy feature XP gain." + "\n" + "\n"
                               + "<i>Alchemy is nonsense and standing around should not help it go faster, but here we are.</i>";
                break;
            case Activities.apothecary:
                returnString = "Increases brew and distill speed.  Increases apothecary feature XP gain." + "\n" + "\n"
                               + "<i>Making potions is more demanding and requires more skill than you'd think.</i>";
                break;
            case Activities.artifacts:
                returnString = "Increases charging speed and artifact power.  Increases artifact feature XP gain." + "\n" + "\n"
                               + "<i>Dusting a bunch of weird junk is boring, but someone has to do it.</i>";
                break;
            case Activities.blessing:
                returnString = "Increases the duration and bonus size of blessings.  Increases blessing feature XP gain." + "\n" + "\n"
                               + "<i>Combing the OMEGA mullet's long flowing locks and sweeping the shrine area is strangley mollifying.</i>";
                break;
            case Activities.build:
                returnString = "Speeds up construction and upgrading of buildings.  Increases fortress feature XP gain." + "\n" + "\n"
                               + "<i>Fetching bricks, measuring once, and cutting twice is all in a days work.</i>";
                break;
            case Activities.computing:
                returnString = "Speeds up the foundry and increases compute gain.  Increases computing feature XP gain." + "\n" + "\n"
                               + "<i>This keys aren't goping to press themselves.  Watch out for carpel tunnel, though - it is the silent killer.</i>";
                break;
            case Activities.dojo:
                returnString = "Speeds up doughjough training considerably.  Increases doughjough feature XP gain." + "\n" + "\n"
                               + "<i>Who knew training for extreme baking was such hard work?</i>";
                break;
            case Activities.dungeonDive:
                returnString = "Sneak around dungeons solo to earn loot and points for upgrades." + "\n" + "\n"
                               + "<i>The key is not to be noticed by monsters in dungeons.  Being noticed whilst alone is bad.</i>";
                break;
            case Activities.forge:
                returnString = "Speeds up crafting and fusion time.  Increases blacksmith feature XP gain." + "\n" + "\n"
                               + "<i>Lugging coal for the forge and polishing his favorite anvil is exhausting work.</i>";
                break;
            case Activities.expedition:
                returnString = "Shortens exepdition duration and improves results.  Increases expedition feature XP gain." + "\n" + "\n"
                               + "<i>Planning routes without a GPS is painful, and packing carts and wagons by hand is worse.</i>";
                break;
            case Activities.adventure:
                returnString = "Wanders around fighting monsters and discovering loot.  The best way to gain character XP." + "\n" + "\n"
                               + "<i>It is way more walking around with nothing happening than anything else.</i>";
                break;
            case Activities.garden:
                returnString = "Decreases growth, replant, and crop cycle time.  Increases garden feature XP gain." + "\n" + "\n"
                               + "<i>Using hoes in the dark is dirty work, but has never been so much fun.</i>";
                break;
            case Activities.gather:
                returnString = "Increases resources generation speed for all production buildings.  Increases fortress feature XP gain." + "\n" + "\n"
                               + "<i>Pushing wheelbarrows around full of mullets, wood, ore, and such is brutal.</i>";
                break;
            case Activities.idle:
                returnString = "Sitting around doing a whole bunch of nothing.  Also does exactly jack squat." + "\n" + "\n"
                               + "<i>Someone could get used to this life of luxury... well, except for the rats and slugs.</i>";
                break;
            case Activities.liaise:
                returnString = "Keeps in touch with various factions, improving your relationship with them.  Increases faction XP for all factions simultaneously." + "\n" + "\n"
                               + "<i>Diplomacy has always been an underrated skill... it is amazing how much you can get from listening to problems and engaging in targeted flattery.</i>";
                break;
            case Activities.portaling:
                returnString = "Increase the portal knowledge gained from completing maps" + "\n" + "\n"
                               + "<i>Who knew that opening portals was such intricate business?</i>";
                break;
            case Activities.oozeCollecting:
                returnString = "Wanders around the fortress scraping (sometimes vile) ooze off the floors, walls, ceilings, sleeping people, just about everything, really." + "\n" + "\n"
                               + "<i>So much ooze everywhere, where does it come from, where does it go?  I wish I knew the secret of the ooze.</i>";
                break;
            case Activities.relics:
                returnString = "Shortens relic cooldown and activation timers.  Increases relic feature XP gain." + "\n" + "\n"
                               + "<i>Watching a bunch of weird magical things just sit there passively doing weird magical things is, uh, magical</i>";
                break;
            case Activities.research:
                returnString = "Speeds up research and reduces the amount of resources needed to complete it.  Increases research feature XP gain" + "\n" + "\n"
                               + "<i>Running around and fetching obscure texts to help prove theories that result in discoveries is unsung work.</i>";
                break;
            case Activities.sail:
                returnString = "TBD - not sure what sailing is going to do." + "\n" + "\n"
                               + "<i>LOL, wut?.</i>";
                break;
            case Activities.study:
                returnString = "Increases study speed for all heroes.  Increases library feature XP gain." + "\n" + "\n"
                               + "<i>Sit around in a library all day and you end up reading a lot... and can help other people I guess.</i>";
                break;
            case Activities.tavern:
                returnString = "Gives Tavern XP over time - tavern levels increase the chances of better heroes showing up." + "\n" + "\n"
                               + "<i>Waiting tables and fetching (and drinking) ale is honest work.</i>";
                break;
            default:
                // Fallback for an activity with no case; ReturnActivityAdjective's default returns
                // the same text.
                returnString = "Missing Desc!";
                break;
        }

        return returnString;
    }

    /// <summary>
    /// Gives the noun used in GainExp's level-up popup, which reads as "&lt;hero&gt; is now a level
    /// N &lt;noun&gt;!".
    /// </summary>
    public string ReturnActivityAdjective()
    {
        string returnString;
        switch (activity)
        {
            case Activities.alchemy:
                returnString = "Alchemist";
                break;
            case Activities.apothecary:
                returnString = "Apothecary";
                break;
            case Activities.artifacts:
                returnString = "Artificer";
                break;
            case Activities.blessing:
                returnString = "Blesser";
                break;
            case Activities.build:
                returnString = "Builder";
                break;
            case Activities.computing:
                returnString = "Hacker";
                break;
            case Activities.dojo:
                returnString = "Trainer";
                break;
            case Activities.dungeonDive:
                returnString = "Dungeon Diver";
                break;
            case Activities.forge:
                returnString = "Blacksmither";
                break;
            case Activities.expedition:
                returnString = "Expeditionist";
                break;
            case Activities.adventure:
                returnString = "Adventurer";
                break;
            case Activities.garden:
                returnString = "Gardener";
                break;
            case Activities.gather:
                returnString = "Gatherer";
                break;
            case Activities.idle:
                returnString = "Idler";
                break;
            case Activities.liaise:
                returnString = "Liaison";
                break;
            case Activities.portaling:
                returnString = "Portalogist";
                break;
            case Activities.oozeCollecting:
                returnString = "Ooze Collector";
                break;
            case Activities.research:
                returnString = "Researcher";
                break;
            case Activities.relics:
                returnString = "Relicker";
                break;
            case Activities.sail:
                returnString = "Sailor";
                break;
            case Activities.study:
                returnString = "Student";
                break;
            case Activities.tavern:
                returnString = "Tavernkeeper";
                break;
            default:
                // This fallback would also appear in the level-up popup for an activity without a
                // case.
                returnString = "Missing Desc!";
                break;
        }

        return returnString;
    }

    /// <summary>
    /// Decides whether this activity can be chosen, mostly by reading a player feature's unlocked
    /// flag. Adventure, idle and any activity without a case are always available.
    /// </summary>
    public bool IsActivityUnlocked(GameManager GM)
    {
        
        // Every case returns, so the order of cases does not matter.
        switch (activity)
        {
            case Activities.alchemy:
                if (GM.player.GetFeature(Feature.alchemy).unlocked)
                    return true;
                return false;
            case Activities.apothecary:
                if (GM.player.GetFeature(Feature.apothecary).unlocked)
                    return true;
                return false;
            case Activities.artifacts:
                if (GM.player.GetFeature(Feature.artifacts).unlocked)
                    return true;
                return false;
            case Activities.blessing:
                if (GM.player.GetFeature(Feature.blessings).unlocked)
                    return true;
                return false;
            // Build and tavern both check the fortress feature, so they unlock together.
            case Activities.build:
                if (GM.player.GetFeature(Feature.fortress).unlocked)
                    return true;
                return false;
            case Activities.computing:
                if (GM.player.GetFeature(Feature.computing).unlocked)
                    return true;
                return false;
            case Activities.dojo:
                if (GM.player.GetFeature(Feature.dojo).unlocked)
                    return true;
                return false;
            case Activities.dungeonDive:
                if (GM.player.GetFeature(Feature.dungeonDiving).unlocked)
                    return true;
                return false;
            case Activities.forge:
                if (GM.player.GetFeature(Feature.blacksmith).unlocked)
                    return true;
                return false;
            case Activities.expedition:
                if (GM.player.GetFeature(Feature.expedition).unlocked)
                    return true;
                return false;
            case Activities.adventure:
                // Adventure needs no unlock.
                return true;
            case Activities.garden:
                if (GM.player.GetFeature(Feature.garden).unlocked)
                    return true;
                return false;
            case Activities.gather:
                // Gather depends on the building from GetBuilding(1) having a level above 0, not
                // on a feature flag.
                if (GM.player.fortress.GetBuilding(1).level > 0)
                    return true;
                return false;
            case Activities.idle:
                return true;
            case Activities.liaise:
                // Liaise checks the factions unlock instead of a feature.
                if (GM.player.IsUnlocked(Unlocks.factions))
                    return true;
                return false;
            case Activities.portaling:
                if (GM.player.GetFeature(Feature.portalMaster).unlocked)
                    return true;
                return false;
            case Activities.oozeCollecting:
                // Ooze collecting depends on map progress: infinity map 1, converted to an
                // infinity portal, must meet threshold 4.
                var mapInfinity3 = GM.player.maps.GetMap(MapType.infinity, 1).ConvertToInfinityPortal();
                if (mapInfinity3.IsThresholdMet(4))
                    return true;
                return false;
            case Activities.relics:
                if (GM.player.GetFeature(Feature.relics).unlocked)
                    return true;
                return false;
            case Activities.research:
                if (GM.player.GetFeature(Feature.research).unlocked)
                    return true;
                return false;
            case Activities.sail:
                // Sail is gated on the airships feature.
                if (GM.player.GetFeature(Feature.airships).unlocked)
                    return true;
                return false;
            case Activities.study:
                if (GM.player.GetFeature(Feature.library).unlocked)
                    return true;
                return false;
            case Activities.tavern:
                if (GM.player.GetFeature(Feature.fortress).unlocked)
                    return true;
                return false;
            default:
                // Any activity without a case is treated as unlocked.
                return true;
        }
    }
}
