/*
 * Builds the fixed text for one story or tutorial popup from an integer ID. The constructor
 * records the ID, then walks a single if/else-if chain of equality tests, and the one branch whose
 * literal matches fills title, description and plotQuote with hard-coded strings. Nothing is
 * loaded, looked up or computed, so changing any story text means editing this chain. The image,
 * choice count and choice map are public fields the constructor never assigns, so they keep their
 * defaults unless a caller sets them after construction. An ID with no branch produces an object
 * whose three text fields stay null, and no exception is thrown.
 */
using System.Collections.Generic;

/// <summary>
/// Plain data holder whose only member with code is the constructor; every field is public and
/// writable, so any holder of an instance can overwrite the text or ID after construction and
/// nothing here checks the values.
/// </summary>
public class PlotPoint
{
    #region -- Attributes------------------------------------------------------

    /// <summary>
    /// Taken straight from the constructor argument before any branch is tested, so it holds the
    /// requested value even when that value matched no branch and the text fields are null.
    /// </summary>
    public int id;
    /// <summary>
    /// Short heading for the popup; null when the constructor's ID matched none of the 75 branches.
    /// </summary>
    public string title;
    /// <summary>
    /// Body text for the popup; a multi-paragraph entry stays one string, with paragraphs separated
    /// by a pair of \n escapes inside the literal.
    /// </summary>
    public string description;
    /// <summary>
    /// Never assigned anywhere in this class, so it starts and stays null unless something outside
    /// sets it after the object is built.
    /// </summary>
    public string plotImage;
    /// <summary>
    /// Never assigned here, so it is 0 for every instance; it is a separate int and is not derived
    /// from the choices dictionary, so the two only agree if whoever fills one also updates the
    /// other.
    /// </summary>
    public int numChoices;
    /// <summary>
    /// The field initializer runs before the constructor body, so every instance, matched or not,
    /// gets its own empty, non-null dictionary; no branch adds entries. Keys are unique: Add with
    /// an existing key throws, while assigning through the indexer replaces the value.
    /// </summary>
    public Dictionary<string,string> choices = new Dictionary<string, string>();
    /// <summary>
    /// Holds the complete quote line including its escaped quotation marks and the attribution
    /// after the dash, so the value is ready to show without further formatting.
    /// </summary>
    public string plotQuote;

    #endregion

    /// <summary>
    /// The only constructor, so every PlotPoint carries an ID. Each test compares plotID with one
    /// distinct literal and the first match ends the chain, so at most one branch runs. Branch
    /// order affects cost only: ID 0 matches on the first comparison, ID 1210 on the 75th, and an
    /// ID with no branch fails all 75 before the constructor returns.
    /// </summary>
    public PlotPoint(int plotID)
    {
        // Stored before any test, so the ID survives even when every comparison fails.
        id = plotID;

        // The literals are not in one ascending run: the chain goes 0, then 101, 110, 120, 130,
        // then back to 3 through 25, 27 through 45, 48 through 66, then 80 and the hundreds. IDs
        // such as 1, 2, 26, 46, 47, any negative value or anything above 1210 fall through every
        // test and leave title, description and plotQuote null, so code that displays them must be
        // able to cope with null.
        if (plotID == 0)
        {
            // First comparison in the chain, so ID 0 costs a single test.
            title = "First Things First";
            // The quoted button labels ('Heroes', 'Overview') are plain characters in the string;
            // nothing links them to real controls, so renaming a button does not update this text.
            // The \n\n pair splits the story paragraph from the instructions paragraph.
            description = "Your chosen hero was standing out in a field near a ruined city like some sort of idiot. The first order of business is finding a base of operations. How convenient would it be if you found something perfect for that purpose nearby?  But be careful, enemies roam the area.\n\nGet more information on your hero by clicking the 'Heroes' button in the menu bar on the left side of the screen. Click 'Overview' to see alerts telling you things you need to do and various other aspects of your progress.  Other buttons are for features that will be unlocked over time.  Good luck!";
            // Pattern repeated in every branch: an escaped quote opens and closes the quote, then
            // a dash and the speaker follow; a bare quote would end the C# literal early and fail
            // to compile.
            plotQuote = "\"Very few remember the world that was and so there is no name for the event that caused this, like 'the snap.'  For most, this world is all they've ever known.\" - Historian";
        }
        else if (plotID == 101)
        {
            // ID 101 is the second comparison, placed ahead of the low single-digit IDs; because
            // all tests are equality checks, its position changes only how quickly it is found.
            title = "What Are These Things Floating Around?";
            // Single quotes around the in-game term need no escaping inside a double-quoted C#
            // literal.
            description = "In this weird world, random garbage will float and bounce around all the time.  Be quick and click on these 'roamers' to discover what secrets they may hide, but be careful, not all of them are good.";
            plotQuote = "\"Mysteries literally float around waiting to be discovered in this new world\" - Historian";
        }
        else if (plotID == 110)
        {
            // Third comparison; reached after 0 and 101 fail.
            title = "Battle Basics";
            // Two paragraphs; the control hint for picking a target is display text only, and this
            // class binds no input.
            description = "While adventuring you will frequently be attacked by roving enemies.  Your heroes will automatically attack whatever they feel like.  Right click an enemy to tell your hero to focus on that one.  Later on you'll get skills and items to use, making combat more complicated.  For now, your hero will just smash.\n\nThis zone only has these weaksauce barfy enemies.  Later zones will have stronger (and fewer palette swapped) enemies!";
            plotQuote = "\"When the Stupidologists broke the world, strange creatures started appearing.  Some are obvious mutants of what was, but some are from nightmares or perhaps even Hell.\" - Historian";
        }
        else if (plotID == 120)
        {
            // Fourth comparison in the chain.
            title = "Health, Damage, and Regeneration";
            // The 10x rate figure exists only inside this sentence; no field here stores a
            // regeneration rate, so the text and the real rate have to be kept in step by hand.
            description = "Whenever your adventuring heroes have less than full health, they will slowly regenerate health (HP) automatically over time.  Initially this is fairly slow, but later upgrades and bonuses will speed it up.  Note that when you are not adventuring in a map, this rate is increased by 10x.";
            plotQuote = "\"For some as of yet unknown reason, the new energy permeating the world heals people more quickly.  Some say this is the manifestation of the awesome energy field that the Stupidologists are unable to fully suppress.\" - Historian";
        }
        else if (plotID == 130)
        {
            // ID 130 is the fifth and last of the out-of-order group placed before ID 3.
            title = "Time Mullets";
            // Three paragraphs. The 1 per 10 seconds, 50% and 3600 figures are written out by
            // hand; as a check on the text's own numbers, 3600 earned at one per 10 seconds would
            // take 36000 seconds offline. The constructor awards nothing, so editing these numbers
            // changes only what players read.
            description = "There is another variety of mullet that is much different than the others: the Time Mullet.  Time Mullets are mysterious and using them causes the Universe to speed up.\n\nYou'll earn 1 Time Mullet for every 10 seconds you spend offline and you'll get them as rewards in various places.  Game time will advance 50% faster while Time Mullets are in use.\n\nYou've been awarded 3600 (1 hour's worth) Time Mullets for starters.  You can use them now or whenever.";
            plotQuote = "\"Time Mullets are difficult to acquire as they are ephermal in nature.  Don't be afraid to use them, hoarding provides no benefit\" - Master Mulletologist";
        }
        else if (plotID == 3)
        {
            // ID 3 is the sixth comparison, reached after the five tests for 0, 101, 110, 120 and
            // 130 fail; from here IDs 3 to 25 run in ascending order, each sitting three places
            // later in the chain than its value.
            title = "You Now Have a Fortress!";
            // Three paragraphs joined by \n\n pairs; the last one points the player to equip an
            // item, but this class grants no item.
            description = "Stuck in a pile of hardening vomit behind that Sir Spew you see a couple of dudes.  After chiseling them out they thank you and introduce themselves as the world famous Propturdy Brothers.  They then tell you about a cave nearby that they've been using as a place to hide and would just love it if someone bankrolled their dream of renovating it.  They leads you to it and you think it would work perfectly as a base of operations.\n\nYou tell them you them you want to make it into your fortress and to repay you for saving them, they offer to serve as your construction foremen and help you build up this new fortress.  You readily agree with the stipulation that they throw themselves in the nearest river to deal with that vomit stench first.  Things are really looking up!\n\nSir Spew also dropped a dirty dual-sided toothbrush - you can use that as a weapon, go equip it!";
            // The quote carries escaped quotes at both ends with the attribution outside them,
            // like every other branch.
            plotQuote = "\"The Stupidologists disrupted the electromagnetic spectrum somehow, so most technology no longer works.  Without electricity, many of the people who remained returned to living in caves\" - Historian";
        }
        else if (plotID == 4)
        {
            // ID 4 is the seventh comparison.
            title = "Dungeon Basics";
            // The WARNING prefix is plain uppercase text with no special handling; the rule about
            // a dungeon resetting when the player flees or goes offline is only described here.
            description = "Wow, a creepy dungeon!  It is dank and smelly, and enemies lurk around every bend.  You need to be extra careful in here!\n\nWARNING! Monsters are stronger in a dungeon than in the associated overworld, so be sure you are strong enough.  If you flee a dungeon or go offline in the middle of a run, it will reset to a new random configuration and you'll have to start over from the very beginning.";
            plotQuote = "\"Many people actively opposed the Stupidologist takeover, but it quickly became apparent that they would need to go into hiding to survive and many did so in dungeons.  A smart rebel will find and recruit them.\" - Historian";
        }
        else if (plotID == 5)
        {
            // Eighth comparison; shares the dungeon topic with ID 4, but each branch holds its own
            // full copy of the text.
            title = "Discovering Dungeons";
            description = "There is a hidden dungeon in each world and after completing that world's overworld some number of times the dungeon will be discovered and unlocked.  \n\nDungeons are special maps that offer significant rewards, often in the form of unlocks, but the enemies there are more difficult than the ones on which the dungeons are found.  Also, progress in dungeons is not saved, so try not to go offline in the middle of one!";
            plotQuote = "\"The caves that people fled into were often subsequently infested with monsters, leaving those people trapped inside.  Killing the monsters didn't help - they always came back in similar numbers.\" - Historian";
        }
        else if (plotID == 6)
        {
            // ID 6 is the ninth comparison in the chain.
            title = "Build a Tavern, Hire Some Heroes";
            description = "Your foreman, Iggy Ignoramus, suggests that you build a tavern so you can attract some other heroes to potentially join you in your quest.  He found some wood laying around he could use for the task.  He just needs some mullets from you to get started.";
            plotQuote = "\"There is a prophecy... that the 69 Dorks of Destiny will unite and restore The Awesome Theory and rid the world of the stupidity of the Stupidologists.\" - Historian";
        }
        else if (plotID == 7)
        {
            // Tenth comparison. The description spells out a click path through quoted button
            // names, so renaming any of those buttons leaves this text out of date.
            title = "To Hire Heroes, Click on the Tavern";
            description = "Now that you have a (crappy) tavern, heroes will starting showing up.  Click on the on the Tavern's manage building button in the fortress tab, then click 'Enter Tavern', then 'Hire Heroes' to see them.  At first only three crappy heroes will show up twice a day.  Upgrade your tavern to get more heroes to show up more often and have them be of higher quality (rarity).";
            plotQuote = "\"The Awesome Theory is said to be a relic of incredible power that can heal the broken world.\" - Historian";
        }
        else if (plotID == 8)
        {
            // ID 8 is the eleventh comparison; the text explains boss tiers but sets no boss data.
            title = "Of bosses, Mini, Regular, and Maxi";
            description = "At the end of each wave of an overworld, you'll encounter a mini boss.  Other maps can have a regular boss or a maxi boss.  Bosses of all types have far more HP than the usual monsters in that area and deal more damage, but they will also often drop better stuff when you kill them.\n\nHey, look, here is a Barfy miniboss, Sir Spew (it was apparently knighted at some point), to fight!";
            plotQuote = "\"Legends say the Stupidologists tried to destroy The Awesome Theory, but it resisted their efforts.\" - Historian";
        }
        else if (plotID == 9)
        {
            // Twelfth comparison in the chain.
            title = "An Explorer Joins Your Forces";
            // The guild name is wrapped in \" escapes so the quotation marks stay inside the
            // single literal instead of ending it.
            description = "Wandering in the bowels of the dungeon you find a lost explorer.  You give him helpful directions on how to get out of this slimy mudhole and in return he offers to set up an \"Explorer's Guild\" in your fortress.  You just need to build the structure to house it first.  Hopefully he won't get lost on the way back.";
            plotQuote = "\"The Stupidologists were able to disassemble The Awesome Theory.  And so they did, and carried the 42 resultant parts to every corner of the world.\" - Historian";
        }
        else if (plotID == 10)
        {
            // ID 10 is the thirteenth comparison.
            title = "Build a Mullet Farm";
            // A single paragraph; the quoted 'it' and 'he' use single quotes, which need no
            // escaping here.
            description = "At the end of the tunnel you see a ghostly baseball player climbing out of a well so you go investigate.  Turns out the spirit is a buddy of your father's and he tells you that if you build it, he will come... and farm it, 'it' in this case being a mullet farm... and 'he' in this case being some random dude, not your ghost dad or anything silly like that.";
            plotQuote = "\"Some people report having a feeling of being guided by a mysterious force, not quite like a voice in their head, leading them towards conflict with the Stupidologists\" - Historian";
        }
        else if (plotID == 11)
        {
            // Fourteenth comparison.
            title = "Build a Quarry for Your Miner";
            // Escaped double quotes wrap a phrase inside the description, the same technique used
            // for ID 9.
            description = "You came across some guy poking around in a shallow cave.  Turns out he is a miner who was looking for some ore deposits and just went into the wrong cave.  You tell him about your \"wrong cave\" and he sounds interested, having nothing better to do.";
            plotQuote = "\"Even a single piece of The Awesome Theory can theoretically shield you from detection by the Stupidologist hunters.\" - Historian";
        }
        else if (plotID == 12)
        {
            // ID 12 is the fifteenth comparison.
            title = "Build a Lab for Your Researcher";
            description = "In a hugely surprising twist, there is a random person you've freed by killing that boss just now.  I bet you didn't see that coming.  Too bad this person is totally worthless in every way and won't unlock anything.  Wait, what? She will?  Oh, I guess she is some sort of new fangled scientist that is just dying for a place to set up a lab.  You figure you could build a place for her to get started.";
            plotQuote = "\"Science did not go away when the world broke, but it did change significantly and now requires new methods to discover its secrets.\" - Historian";
        }
        else if (plotID == 13)
        {
            // Sixteenth comparison; the 'three heroes' figure in the text is not tied to any
            // capacity value in this class.
            title = "Build a Dormitory So You Can Have More Heroes";
            description = "You've ran out of places to have your heroes sleep.  You figure that you're going to need more than three heroes, so you better build some place to put them.  You also figure you can build some crappy hostel and call it a dormitory so it sounds better.";
            plotQuote = "\"No one knows who the 69 dorks of destiny are or where they can be found.  Must they be specific people, or just be in the right place at the right time?\" - Historian";
        }
        else if (plotID == 14)
        {
            // ID 14 is the seventeenth comparison.
            title = "Build a Mine to Get Some Gems";
            description = "After completing that last quarry upgrade, your miner discovered a vein of gems near the quarry.  These gems could be valuable and useful for constructing other fancier blinged out buildings.  You should build a mine to start harvesting these gems.";
            plotQuote = "\"Precious stones only have value for what they do.  Non-mullet wealth is no longer a thing.\" - Historian";
        }
        else if (plotID == 15)
        {
            // Eighteenth comparison; the limit of one expedition at a time exists only in this
            // sentence.
            title = "Expeditions Are Now Available";
            description = "Now that your nice and shiny Explorer Guild is built, you can undertake expeditions.  Go to the newly unlocked tab and check them out.  You can only do 1 at a time right now, but you can improve that by various upgrades, including upgrading your Explorer Guild building.";
            plotQuote = "\"The geography of the world is nothing like what it was.  No maps exist, and GPS is no longer a thing.  Humanity must explore the world anew.\" - Historian";
        }
        else if (plotID == 16)
        {
            // ID 16 is the nineteenth comparison.
            title = "Build a Sawmill to Make Wood";
            // Two paragraphs split by \n\n.
            description = "You see a lone lumberjack chopping at a tree with a tiny axe.  You strike up a conversation and apparently he just really has a thing for turning trees into logs.  You could sure use someone like that so you offer him a place in your fortress.\n\nHe says he knows how a sawmill could be constructed if you have the materials for it.";
            plotQuote = "\"Industry no longer exists.  People must depend on specialized craftsman for just about anything.\" - Historian";
        }
        else if (plotID == 17)
        {
            // Twentieth comparison.
            title = "WTF is the Deal With the Mullets?";
            // Two paragraphs; the count of 6 mullet varieties is written as a digit and nothing in
            // this class checks it.
            description = "When the world fell, all economic systems ceased to exist.  Traditional money had no meaning.  Many things tried to take the place of money: hamsters, pizza boxes, nunchucks, but none of them stuck.\n\nEventually it was noticed that a variety of mullets were growing everywhere, even out of the ground, and everyone just started using them for money.  Makes total sense!  There are 6 different varieties of mullets to collect, eahc more valuable than the last.  You are going to need lots of all of them, so get collecting!";
            plotQuote = "\"Of all the phenomena that emerged after the world broke, spontaneous mullet growth has to be the strangest.  Some speak in whispers about an all powerful, sentient mullet that can grant blessings in exchange for offerings.  Sounds like bull, but worth investigating\" - Historian";
        }
        else if (plotID == 18)
        {
            // ID 18 is the twenty-first comparison.
            title = "Different Activities Are Available";
            // Three paragraphs. The quoted activity names and the click path are display text
            // only, so they change only by editing this literal.
            description = "Now that you have hired a second hero, you need to choose what you want that hero to do.  You can assign heroes to a variety of activities by clicking on the heroes tab, then click on the hero, then click on the activity icon next to the hero's avatar.\n\nSetting it to 'adventuring' will have them help your first hero fight monsters, while setting it to 'building' will make your building construction happen faster, for example.  Heroes will gain activity XP and levels in their chosen activity and a higher level equates to more effectiveness in that activity.\n\nYou want as many heroes as you can get - they are the most important facet of power and progress.";
            plotQuote = "\"Finding the 69 Dorks of Destiny and assembling the 42 pieces of The Awesome Theory is the only hope for defeating R. Lon Blubbard.\" - Historian";
        }
        else if (plotID == 19)
        {
            // IDs 19, 20 and 21 begin their titles with the same prefix, each typed out
            // separately, so rewording that prefix means editing all three literals.
            title = "A New Expedition Type is Available: Monster Lairs";
            description = "After getting smashed in that infinity portal, you overheard a random nerf herder talk about some famous monster lairs that can found throughout the land that could hide some great loot.  That sounds like a great target for your expeditions!";
            plotQuote = "\"No one knows why the monsters emerged, and why so many of them resemble those in our stories and nightmares.\" - Historian";
        }
        else if (plotID == 20)
        {
            // Twenty-third comparison; second of the three expedition-type entries.
            title = "A New Expedition Type is Available: Ritual Sites";
            description = "That reseach you just completed allows you to undertake expeditions to Stupidologist ritual sites.  No one knows what kind of stupid stuff goes on there, but it is worth a shot to check out.  So get off your butt and do it already!";
            plotQuote = "\"Apparently, Stupidologists have devices that can block the field that wrecks technology, allowing them to continue to use all the gadgets inside their strongholds.\" - Historian";
        }
        else if (plotID == 21)
        {
            // ID 21 is the twenty-fourth comparison and the last of the expedition-type trio.
            title = "A New Expedition Type is Available: Old Ruins";
            description = "Your researchers have discovered the location of many old building that have fallen into ruins and now monsters use them as toilets.  They could have useful stuff in there. You should send some expeditions to them.";
            plotQuote = "\"The ruins of civilization peppers the globe.  Some treasures exist in these ruins, but dangers lurk also.\" - Historian";
        }
        else if (plotID == 22)
        {
            // Twenty-fifth comparison; ID 8 also covers bosses, and the two texts are independent
            // strings.
            title = "Bosses";
            description = "At the end of dungeons you'll find a stereotypical RPG trope, the boss.  They'll be the strongest thing you've fought to that point, and will have some minions with them to boot.  Be careful and be ready - they'll eat you and turn you into a turd later.";
            plotQuote = "\"Heroes have to worry not just about monsters, but also the hearts of evil men who use the devastation as an excuse to pillage and destroy\" - Historian";
        }
        else if (plotID == 23)
        {
            // ID 23 is the twenty-sixth comparison.
            title = "About Factions";
            description = "There are other forces in the world that are also resisting R. Lon Blubbard and his Stupidologists and they've aligned themselves into several factions.  Some of these factions have reached out to your group, offering membership.  You may now chose to join a faction if you wish - but be careful, they can offer powerful benefits, but an alliance also comes with drawbacks and a cost.";
            plotQuote = "\"Many have realized that the only chance to resist the Stupidologist regime is thorugh banding together, though there is still disagreement about which banner to unite under.\" - Historian";
        }
        else if (plotID == 24)
        {
            // Twenty-seventh comparison.
            title = "Build an Activity Center";
            // The HINT line after the \n\n pair is plain text; the extra skill slot it describes
            // is not granted by this class.
            description = "Oh look, you found a guidance counselor during your adventuring.  That seems worthless... but maybe you can bring them back to your dumpster cave and help guide your heroes into being less bad at their jobs by building an activity center or something!  Brilliant!\n\nHINT: Building the activity center will give you another skill slot for all your heroes!";
            plotQuote = "\"Jobs can give you purpose, and purpose can give you power.\" - Philosopher";
        }
        else if (plotID == 25)
        {
            // ID 25 is the twenty-eighth comparison and ends the first ascending run. The
            // class-level-2 rule in the description also appears in the text for IDs 34 and 48, so
            // changing that rule means updating all three strings.
            title = "Skills Are Now Available";
            description = "Your class (aka your job) leveled up, giving you access to a skill.  All classes unlock their default skill at class level 2 and those skills are automatically equipped.\n\nLater you will unlock more skills and more skill slots to equip them.\n\nGo to the heroes tab, click a hero, then click the skills tab to see info on your skills and to equip them (when you get more).";
            plotQuote = "\"This process of learning new skills out of thin air is new, but what is not new is getting better at the things you practice, these skills included.\" - Historian";
        }
        else if (plotID == 27)
        {
            // The chain skips 26 and jumps to 27, which is the twenty-ninth comparison;
            // PlotPoint(26) therefore returns an object with null text.
            title = "Build the Portal Room to Reach New Places";
            // The middle paragraph is a quoted speech using \" escapes at its start and end, with
            // an escaped ! and quotes kept inside the same literal.
            description = "You've found a strage man babbling to himself about crazy super advanced math and portals to new worlds and the end of the world and other nonsense.  Once he sees you, he seems to come back to reality a little bit.\n\n\"You!  You can help me open the required portals, find and construct the Awesome Theory, and save us all!  Give me a place to work and I can use the knowledge you gain from portals on your adventures to open portals to new places!  I can open one right away in your fortress!\"\n\nThe portal to the second area, Slime (West)World has been opened and you can now build the Portal Room to open more new portals!";
            plotQuote = "\"Going somewhere without knowing the where is extremely dangeous, best to have an instantaeous travel portal to be safe\" - Historian";
        }
        else if (plotID == 28)
        {
            // ID 28 is the thirtieth comparison.
            title = "Mostly Dying is a Fact of Life";
            // Two paragraphs; the growing and shrinking countdown is only described here, with no
            // timer values stored.
            description = "Oh noes! One of your heroes has mostly died!  Not a huge deal, honestly.  Mostly dead is slightly alive.  Heroes who have mostly died will resurrect when the countdown timer expires, but be careful, each time they mostly die the countdown is longer, but not mostly dying for a while will shorten it.\n\nIf all your heroes mostly die at the same time, you'll be dragged out of that area by ghost ninjas and will have to wait a bit to adventure again.  So don't do that, ok?";
            plotQuote = "\"Fortunately, death is often no longer permanent due to the strange energies permeating the world.  It is still mighty inconvenient, though.\" - Historian";
        }
        else if (plotID == 29)
        {
            // Thirty-first comparison.
            title = "Go Equip Your Equipment";
            // Two paragraphs; the click-to-compare and trash-icon steps are instructions only.
            description = "You stumble upon a strange talking tree that seems annoyed, but yet still has a gift for you.  How lucky!  You can equip these boxers by going to your hero and clicking the equipment tab.  Click the equipment once to compare it to what you are currently wearing (which is nothing right now, stop being naked you weirdo!).  Then click it again to equip it.\n\nClick the little trash can icon to trash it.  When equipped, click the red X to unequip it. All pretty standard stuff, really.";
            plotQuote = "\"Traditional guns, being chemical and not electrical, should still work, but don't for unknown reasons, so swords, knives, and clubs are the weapons of choice for most.\" - Historian";
        }
        else if (plotID == 30)
        {
            // ID 30 is the thirty-second comparison.
            title = "Build a Shrine For the OMEGA MULLET";
            // The quoted speech in the middle paragraph is wrapped in \" escapes so it stays
            // inside the description literal.
            description = "You have found the most luxurious, strange, glowing mullet floating in the air at the end of this dungeon.  Even more amazingly, it can speak.\n\n\"Behold! We are the OMEGA MULLET!  Build us a shrine worthy of our divine hairy majesty.  Do this for us and we shall condescend to grant you blessings if you appropriately bribe us.\"\n\nOK, that is super weird, but hey, let's go build a shrine!";
            plotQuote = "\"After learning of a sentient god-like mullet, nothing can surprise me anymore.\" - Historian";
        }
        else if (plotID == 31)
        {
            // Thirty-third comparison.
            title = "Build the Architectnodrome for Blueprints";
            // Three paragraphs separated by \n\n pairs; the final line announces an unlock that
            // this class does not perform.
            description = "You have come across a dapper gentleman out in the wilderness.  He claims to be an architect from the old world and says he'll craft blueprints for you if you provide him a nice space to do so.\n\nYou have an idea, how about building a giant (just for show) battle tank for him to make blueprints in?  You could call it The Architectnodrome!\n\nThe Architectnodrome has been unlocked, go build it!";
            plotQuote = "\"Some jokes are just so bad they are not even really jokes, just pathetic attempts at humor that fail quietly.\" - Historian";
        }
        else if (plotID == 32)
        {
            // ID 32 is the thirty-fourth comparison.
            title = "Clear Tunnels for More Building Space";
            // Two paragraphs; the rule that the party must not already be in a map is stated only
            // in text.
            description = "The cave you have chosen to build your fortress in has plenty of space to build structures deeper in, but that space is filled with vile creatures that get stronger as you go.\n\nYou must clear those tunnels of these creatures before you can use the space.  Note that your adventuring party must not already be in a map to start clearing tunnels.  Good luck!";
            plotQuote = "\"It unfortunately is the ultimate fate of some adventurers to be eaten and then turned into a turd later.\" - Historian";
        }
        else if (plotID == 33)
        {
            // Thirty-fifth comparison.
            title = "Hero Talents Are Available";
            // Three paragraphs. The four branch names and the rule that opposite-side talents cost
            // double are written out here only; as a worked case, a talent costing 1 point in the
            // hero's own branch would cost 2 on the opposite side.
            description = "Another way to customize your heroes and make them stronger/better is talents.  Click on a hero in the hero tab and then click on the talents tab.\n\nTalents branch out into the 4 archtypes: Brawler, Engineer, Rogue, and Magus.  If a hero's class matches the talent branch, the cost of the talent is the cheapest.The braches adjacent cost a little more, and talents on the opposite side cost double!  It is best, at least at first, to stick with talents that match your hero's class.\n\nNOTE: Heroes gain talent points for leveling up just about anything: overall level, activity level, skill levels, etc.";
            plotQuote = "\"A wide variety of talented individuals will be required to overthrow the tyranny of the Stupidologists.\" - Historian";
        }
        else if (plotID == 34)
        {
            // ID 34 is the thirty-sixth comparison; the level-3 unlock and once-per-day class
            // change are text only.
            title = "You Can Now Change Classes";
            description = "Once a hero hits level 3 on its initial Noob class, the 4 basic classes are unlocked, each with their own strengths and weaknesses.  Choose wisely, though you can change classes once per day.  Classes gain access to their default skill at class level 2, and additional skills at later levels depending on the class.  Classes also have their own unique passive abilities.  Finally, classes modify a hero's stats, and those modifications will improve as the hero gains class levels.  There are a bunch more classes that are unlocked in a variety of ways throughout the game.";
            plotQuote = "\"It is hard to know one's calling without trying out a whole bunch of things first.\" - Philosopher";
        }
        else if (plotID == 35)
        {
            // Thirty-seventh comparison.
            title = "Items and How to Use Them";
            // The quoted 'Auto Items' setting name must match the real setting label by hand,
            // since nothing links them.
            description = "In the dirt nearby you found a small cracked vial filled with a gaseous stench.  If you smash this vial of farts at the feet of your enemies, the stench will weaken them for a time.\n\nBefore using an item, you must go to your inventory and add the item to your adventure bag.  As long as 'Auto Items' is enabled in the bottom right settings panel, heroes will automatically use items in your adventure bag from time to time.  These items can make the difference between success and failure in battle!";
            plotQuote = "\"For as long as stuff has existed, so has hoarding.\" - Philosopher";
        }
        else if (plotID == 36)
        {
            // ID 36 is the thirty-eighth comparison.
            title = "Monster Materials";
            description = "Monsters often drop materials in battle, either a part of themselves or something they were holding when you killed them.  You can see what you have collected in your inventory. These materials might seem useless right now,  but you'll eventually use them for all sorts of things, like crafting equipment, upgrading buildings, and more.";
            plotQuote = "\"Human ingenuity often shows up when the oppressed need to make weapons out of random crap to fight persecution.\" - Historian";
        }
        else if (plotID == 37)
        {
            // Thirty-ninth comparison.
            title = "Offline Progress";
            // Three paragraphs. By the text's own figures, decay starts at 24 hours and accrual
            // stops at 7 days, or 168 hours, leaving a 144-hour window of reduced progress; the
            // first paragraph refers to an image that plotImage does not supply, since that field
            // is never set.
            description = "Above is a sample offline progress image.\n\nIf you close the game, your heroes will keep on doing what they were doing while you're gone (with some caveats).  You will gain XP, loot, and levels, and later features will continue to progress.  When you come back, you'll see a summary like the example above of what you gained while you were gone.\n\nOffline progress starts with a very low multiplier, but that multiplier increases with each overworld you complete.  Also, the progress multiplier will start to degrade after 24 hours and after 7 days you will no longer accrue offline progress.";
            plotQuote = "\"The great thing about autonomy is how people can just do stuff without direct intervention.\" - Philosopher";
        }
        else if (plotID == 38)
        {
            // ID 38 is the fortieth comparison; the single intervention per day is stated only in
            // text.
            title = "Interventions";
            description = "If your heroes are about to get wiped out you can focus your limited power to affect the real world and intervene in combat to save them.  You start with one intervention and you can only use it once per day, but you'll be able to upgrade both of those things as you go.";
            plotQuote = "\"There is evidence of unseen forces affecting the world for both good and ill.  No one knows how or why.\" - Historian";
        }
        else if (plotID == 39)
        {
            // Forty-first comparison.
            title = "Oh Look, a Blacksmith";
            // Two paragraphs; the salvage, reroll, enhance and fuse features are only listed here.
            description = "It looks that enemy had a captive... and what do you know, that captive has a skill you could use and would like to come to your fortress to use it... convenient.  Go build a blacksmithery so this guy can get to work.\n\nOnce you build the blacksmithery, this guy will be able to salvage your unwanted equipment for resources and eventually reroll, enhance, and fuse existing equipment as well craft entirely new stuff.";
            plotQuote = "\"Nothing in the history of mankind has caused as much innovation as the need to kill stuff.\" - Historian";
        }
        else if (plotID == 40)
        {
            // ID 40 is the forty-second comparison.
            title = "An Artifactician has been found!";
            // Three paragraphs; the speech in the second paragraph ends with an escaped quote that
            // is kept inside the literal.
            description = "In a strange room just past the boss you found a strange dude in a strange chair who immediately starts yammering at you in a strange manner.\n\nFinally!  I am Professor Y-ne and I have important work to do!  You see these mysterious artifacts?  I also have others, but there are many in the world and I must study them - build me an Artifactory this instant so I can do so!\"\n\nHis bossiness is annoying, but having an artifact expert on your team should help a lot so you decide to take him with you and do what he says.";
            plotQuote = "\"Study that which you don't understand and if understanding doesn't eventually blossom, maybe you're just dumb.\" - Philosopher";
        }
        else if (plotID == 41)
        {
            // Forty-third comparison.
            title = "Workers Working on Work that Works";
            // The asterisks around the word workers are literal characters, not formatting applied
            // by this class.
            description = "Your heroes need help since they are so few and that is where *workers* come in.  Workers are nameless, faceless people that you can assign to various tasks around the fortress to help make things go faster or whatever.  A few have just showed up to help, and new ones come by every so often as they hear about your plight and make the trek to the fortress.\n\nThe Residential District building (more like a cavern, but whatevs) is now available - upgrade it to increase how many workers you can have and speed up how often they show up.";
            plotQuote = "\"Many cultures have built amazing things on the backs of the common laborer... but history suggests you should pay a living wage.\" - Historian";
        }
        else if (plotID == 42)
        {
            // ID 42 is the forty-fourth comparison.
            title = "Awesome Particles Surround us, Bind Us";
            // Two paragraphs; the hover hint names an icon by description only.
            description = "If the Force wasn't explained by something super dumb like midiclorians, it would instead be explained by something super cool like Awesome Particles which are tiny little bits of awesome that are in everything... but the more awesome something is, the more awesome particles it has.  See?  Way cooler than the Star Trek thing.\n\nWhen you accomplish stuff, you will accumulate these awesome particles and when you reach certain thresholds, you'll get bonuses and even unlock stuff.  Hover over the particle icon in the top bar to see what you've unlocked so far.";
            plotQuote = "\"Luminous beings are we, not this crude matter.  You must feel the Awesome around you.  Here, between you, me, the tree, the rock, everywhere, yes.  Even between the land and the ship.\" - Gandork the Purple";
        }
        else if (plotID == 43)
        {
            // Forty-fifth comparison.
            title = "Resources?  All you need is a drop of dew and the energy of the Universe";
            // Two paragraphs; the header and rotate-icon instructions describe screens this class
            // does not touch.
            description = "In addition to mullets, now you'll see a variety of resources on the header.  These are basic universal resources that will be acquired and used in many ways by many features.  Click the circle arrow icon in the top right to rotate through the different types.\n\nEventually you'll get special types of resources and those will only show up on the header when you are in a screen where they are used.";
            plotQuote = "\"You fell victim to one of the classic blunders!  The most famous of which is, 'never get involved in a land war in Asia,'\" - Sicilian";
        }
        else if (plotID == 44)
        {
            // ID 44 is the forty-sixth comparison.
            title = "Where is Marie Kondo When You Need Her?";
            description = "You are starting to build up a large amount of, uh, junk, and it would be handy to have a better way to store it.  Luckily, under the corpse of that monster you found the plans to build a storage shed.  Sounds perfect.";
            plotQuote = "\"Why do dragons never get any guff for hoarding?\" - Stupid Question Guy";
        }
        else if (plotID == 45)
        {
            // ID 45 is the forty-seventh comparison; after it the chain skips 46 and 47, so those
            // IDs fall through and get null text.
            title = "Another Foreman, What Are the Chances?";
            description = "Wandering around, obviously lost in this tunnel you find Sho'nuff, the former Shogun of Harlem.  He used to be a master of martial arts, but after getting spanked by Leroy Green he decided to get a haircut and go into construction and it turned out that he was pretty good at it.  For helping him get out of this tunnel he agrees to join the team!";
            plotQuote = "\"Am I the baddest mofo low down around this town?\" - Sho'nuff, way back in the day";
        }
        else if (plotID == 48)
        {
            // ID 48 resumes the chain and from here each ID up to 66 sits at the same position as
            // its value, 48 being the forty-eighth comparison.
            title = "Need a Little Help?";
            // The one-now, four-eventually helper limit is also written into the text for ID 300;
            // the two strings are separate copies and must be kept in step by hand.
            description = "You've unlocked combat helpers.  Combat helpers are a variety of entities that can be summoned by heroes of certain classes.  Once the skill that summons the helper is learned at class level 2, your hero can use it to summon something into the box to the right of your heroes.  Right now you can only have 1 at a time, but you'll eventually be able to have up to 4.  Try to, uh, catch them all or something!";
            plotQuote = "\"Help is for the weak.  You should do everything yourself, to include everything.\" - Redundant Alpha Bro Douche";
        }
        else if (plotID == 49)
        {
            // Forty-ninth comparison.
            title = "Hey look, an Alchemist!  What's an Alchemist?";
            description = "You've encountered an itinerant alchemist on the side of the path at the end of this secret area and you strike up a conversation.  Turns out she is amenable to your cause and is interested in finding a permanent place to do business.  How lucky that you happen to have a market with a bunch of empty stalls where she could have her pick!";
            plotQuote = "\"Alchemy sounds selfish, shouldn't it be alchewe instead?  Alche-ours?\" - Bad Language Joke Guy";
        }
        else if (plotID == 50)
        {
            // ID 50 is the fiftieth comparison.
            title = "A Different Reality Intrudes";
            description = "While expanding your mine a worker noticed an area where strange blue stones have started to poke through the fabric of the world.  If this continues it could eventually destroy your fortress.  Time to leverage the portalogist's skills and build a gate here to harvest these stones before they become a problem.";
            plotQuote = "\"Whatever reality those stones are from has to be better than this toilet reality.\" - Optimist Prime";
        }
        else if (plotID == 51)
        {
            // Fifty-first comparison.
            title = "Back in my Day, TV Was Called Books";
            description = "At the top of the tower you find a weird old hermit surrounded by stacks of books.  Turns out he has a passion, but all the books here are worthless garbage.  He wants to set up and run a real library somewhere one day.  You offer to build him one if he joins you and so he does!";
            plotQuote = "\"Are you kidding? Fencing, fighting, torture, revenge, giants, monsters, chases, escapes, true love, miracles...\" - Grandpa";
        }
        else if (plotID == 52)
        {
            // ID 52 is the fifty-second comparison.
            title = "The Name's Forrest, Forrest Forrest";
            // The A) and B) markers are inline characters within one paragraph, not a formatted
            // list.
            description = "Deep in the woods you come across an overgrown house that looks occupied.  It takes a while, but you find and convince the occupant that you're A) not a bunch of douches, and B) fighting the Stupidologists.  Turns out she is an apothecary who was run out of her home by those jerkbags, so she is more than willing to come along and help the cause.  She'll set up a shop in the market right away!";
            plotQuote = "\"Items that should not be possible to exist actually exist and that is just far out, am I right?\" - Hippie";
        }
        else if (plotID == 53)
        {
            // Fifty-third comparison.
            title = "A Magical Orb Shall Show the Way";
            // The expedition name in single quotes is display text only; this class unlocks
            // nothing.
            description = "That last upgrade finally pushed that Orb of Containment over the edge!  It erupted with power and you realize something is a little different.  It takes a minute to figure out, but eventually you realize that artifact unlocked the 'Loot Loathsome Laboratory' expedition type!  Maybe you'll be able to find some new research projects at these laboratories?";
            plotQuote = "\"If you can't get smarter, at least try to get less dumb.\" - Idiot";
        }
        else if (plotID == 54)
        {
            // ID 54 is the fifty-fourth comparison.
            title = "To Infinity, But Maybe Not Beyond";
            description = "The portal master has made a breakthrough!  He has discovered a new type of portal that leads to infinite lands full of possibilities (and rewards)!  The first one is now unlocked.  Can you figure out how to unlock the others?  Can you reach infinity?  Of course not, but you should at least try!";
            plotQuote = "\"I cannot help it - in spite of myself, infinity torments me.\" - Alfred de Musset";
        }
        else if (plotID == 55)
        {
            // Fifty-fifth comparison.
            title = "An Elephant to Remember";
            description = "After clearing out that tunnel you discover that you've freed an elephant dude who had been trapped down there for some time by all the monsters.  Turns out he is a salesman and was waiting to talk to you about your car's extended warranty.  But since you don't have a car, he is willing to settle for setting up shop in your market.  Go check out Babar's Bizarre Bazaar when you have a chance.";
            plotQuote = "\"Changing your battle stance in combat can make the difference between defeating and being eaten by a tough boss.\" - Tactician";
        }
        else if (plotID == 56)
        {
            // ID 56 is the fifty-sixth comparison.
            title = "That's a Lot of Corn";
            // Two paragraphs; the second opens with an escaped quote around the character's
            // speech, closed before the final sentence.
            description = "At the end of the dungeon you come upon a giant cavern that is filled with corn.  So, so, so much corn.  Even the walls and ceiling are made of corn.  The corn is so densely packed that it would be a struggle to try to get through it.  While trying to figure out what to do, your heroes are approached by a, uh, corn being.\n\n\"Hey, I'm Cornholio!  I've heard of you guys!  Can I join you?  I'm great at growing stuff, I can manage a killer garden for you if you build a space for me.\"  You're sold, go build that garden!";
            plotQuote = "\"You'll be surprised at what growing some random plants will do for you... I'm not trolling you, I swear.\" - Foreshadowing Fred";
        }
        else if (plotID == 57)
        {
            // Fifty-seventh comparison.
            title = "Form a Line";
            // The <b> and </b> tags are ordinary characters in the C# string; whether they show as
            // bold depends on the text component that displays it.
            description = "At the end of the secret area you find a hidden building tucked away that looks like some kind of church.  Turns out it is a church of the future sight construction foreman (this is a <b>really</b> niche religion I'm guessing), and just stepping foot into the place has given you the ability to start training your foremen to queue up future construction efforts.  How unexpected!";
            plotQuote = "\"Planning ahead is certainly way better than planning behind... unless you like behinds, of course.\" - Obvious Quote Dude";
        }
        else if (plotID == 58)
        {
            // ID 58 is the fifty-eighth comparison.
            title = "Neat Freaks Rejoice";
            // The 5 and 10 extra stacks appear only as digits in this text; no storage values are
            // changed here.
            description = "At the end of the secret area you find a big room with of bunch of well organized stacks of crates and boxes.  You immediately realize how sucky your fortress is organized and with a little tweaking from lessons learned by seeing this place, you could store more stuff!  Now you can store 5 more stacks of items and equipment, and 10 more stacks of materials!  Hoo boy, let's get excited about storing things!";
            plotQuote = "\"More storage is more better, kinda like dresses with pockets, am I right?\" - Fashionista Hoarder";
        }
        else if (plotID == 59)
        {
            // Fifty-ninth comparison.
            title = "Someone Has Defeated a Giant";
            // The description literal ends with a space before its closing quote, and that space
            // is part of the stored value.
            description = "Down near the pool at the bottom of the cavern in Mount Douche you see a boss that has been fired.  And by fired I mean killed.  And killed in a new way... a technical way that perhaps your heroes can learn.  This should be enough to give your researcher an idea for a project that will do more damage to these monstrous things! ";
            plotQuote = "\"Don't let anyone tell you what to do, even 12 foot tall lizard monsters.\" - Bad Advice Guy";
        }
        else if (plotID == 60)
        {
            // ID 60 is the sixtieth comparison.
            title = "Ding Dong, Oh Look, a Cart";
            description = "After killing that pale witch in total self defense, you see the weird cart/sleigh thing she trucked around in and think, hey let's convert that into an expedition cart!  That should be pretty easy, so once you get back to your fortress you'll have another expedition team you can send out on worthless trips!  Score!";
            // The quote nests a saying inside the outer quotation, so it uses two pairs of \"
            // escapes in a row at the end.
            plotQuote = "\"You know the saying, \"Witches get stitches\"\" - Confusedious";
        }
        else if (plotID == 61)
        {
            // Sixty-first comparison.
            title = "The ALPHA MULLET Beckons";
            // Two paragraphs; the quoted speech in the first keeps its all-caps words as typed,
            // since nothing here changes case.
            description = "At the end of the secret area you'll come across an idyllic glade.  A floating mullet approaches you and speaks \"The ALPHA MULLET has been watching your exploits and is  pleased with your progress.  Build the ALPHA MULLET a SANCTUM in your FORTRESS and it will ABIDE there and TEACH you the mysteries of REMULLETATION\"\n\nAfter you get over being weirded out by a floating mullet talking in all caps at times with no face or mouth, you realize you should get back to your fortress and start on that thingie it talked about.";
            plotQuote = "\"The ALPHA MULLET is everything the OMEGA MULLET is, but reversed, somehow.\" - Confusedious";
        }
        else if (plotID == 62)
        {
            // ID 62 is the sixty-second comparison.
            title = "The Trial is Complete";
            // Two paragraphs; the 1% figure and the growing difficulty on each repeat are
            // described, not computed.
            description = "You defeated the ALPHA MULLET at 1% of its power and completed the trial.  Your hero can now remulletate: this means you can reset the hero's levels to gain prestige points that you can use to make the hero stronger.  You can do this over and over again, but note the ALPHA MULLET will be a little stronger each time.\n\nRemulletation is a little tricky to understand - use the derp button if you don't know what is going on.";
            plotQuote = "\"All the hair that has ever been, that is, and that ever will be is a part of us.\" - ALPHA MULLET";
        }
        else if (plotID == 63)
        {
            // Sixty-third comparison.
            title = "Secrets of the Ooze";
            description = "Your researchers have tapped into some sort of canal that has been building up ooze from dead monsters for years.  Now you need to build a structure to force the ooze into a pool so you can harvest it and supplement your ooze gains from slaughtering beasts.";
            plotQuote = "\"Why even non-slime enemies provide ooze when they die is a mystery... like many things in this new world\" - Ooze Harvester";
        }
        else if (plotID == 64)
        {
            // ID 64 is the sixty-fourth comparison.
            title = "Turds for Brains";
            description = "In a discovery that seems massively overdue, your researchers have discovered how to build an outhouse and capture the deposited turds for later use.  Where have all the turds generated by heroes and workers been going all this time?  And why did this research take so much effort?  And why are we collecting turds?  So many questions...";
            plotQuote = "\"When I feel it, I do it.\" - Barto, Serial Pooper";
        }
        else if (plotID == 65)
        {
            // Sixty-fifth comparison.
            title = "Uncle Quester's Slime Fest";
            // Two paragraphs; the market area mentioned at the end is only narrative text.
            description = "At the end of this slime infested desert area you've found a weirdly dressed... well, weirdly everything dude who is happier than he should be for being stuck out here a while.  You suspect drugs have a part of it.  Turns out he is really big into quests, notably in curating and providing quests for others to complete for rewards.  All he needs is a place to set up shop.\n\nYou have an idea for an area in the fortress that you could turn into a market full of various shop stalls, including one for this douche.";
            plotQuote = "\"What is the airspeed velocty of an unladen swallow?\" - Bridgekeeper, Bridge of Death";
        }
        else if (plotID == 66)
        {
            // ID 66 is the sixty-sixth comparison and the last of the ascending run that started
            // at 48.
            title = "Arson At Armorer Art's";
            // Three paragraphs; the quoted speech in the middle is opened and closed with \"
            // escapes.
            description = "Deep in that overworld you come across a still-smoking burnt husk of a shop.  The owner, an older gentleman, is standing nearby so you strike up a chat\n\n\"It was the Stupidologists!  I ran a shop selling weapons and armor so regular folk could have a chance against the monsters, but the Stupidologists viewed it as a threat so they burned it down!\"\n\nHe is ticked off and ready to join your fight.  He'll set up shop in your market right away!";
            plotQuote = "\"The more the Stupidologists turn the screws on the people, the more they will rise up and rebel... but in the end will it even matter?\" - Historian";
        }
        else if (plotID == 80)
        {
            // The chain jumps from 66 to 80, the sixty-seventh comparison, so IDs 67 to 79 get
            // null text.
            title = "Do I Discern a Distinguished Dawdling Demon?";
            // Three paragraphs; the middle one is a quoted speech enclosed in \" escapes.
            description = "Chilling out next to a pool of lava you find an actual demon.  Not only does it not try to damn you or eat your soul or what have you, it actually has a business proposition for you.\n\n\"Hey guys!  What is going on?  I have this great idea for a mullet conversion business.  Can I set up a stall in your market?  I'll cut you a really nice deal if you do!\"\n\nThe fact that it is a demon makes you a bit nervous, but hey, mullet conversion sounds pretty useful, so let's do it!";
            plotQuote = "\"Turns out that demons are just dudes from a different reality that got lost here somehow.  Most of them are pretty decent, actually.\" - Totally Truthful Demon";
        }
        else if (plotID == 300)
        {
            // ID 300 is the sixty-eighth comparison; its title escapes nothing, but the
            // description wraps the term combat helper in \" escapes.
            title = "Summoning Critters, Erecting (lol) Tents, Planting Banners, Etc.";
            // Single paragraph covering the same one-to-four helper limit as ID 48.
            description = "You've unlocked a class that has the ability to bring a \"combat helper\" into battle.  There are many different helpers that can be brought into combat - a few examples include: Animals attack the enemy like a hero does and might even take damage for you.  Medical tents use a hero turn to heal a hero.  Turrets are machinations that shoot enemies.  Banners provide boosts to all heroes.  You start by only being able to have 1 at a time, but will eventually be able to have 4 at once.";
            plotQuote = "\"If you need help, get a helper - it really helpful and helps with the needing help thing.\" - Philosophy Student";
        }
        else if (plotID == 700)
        {
            // ID 700 is the sixty-ninth comparison; 700, 710 and 720 are spaced by ten, so values
            // between them such as 705 match nothing.
            title = "Discovering Dungeon Diver Dan's Dwelling";
            // Three paragraphs; the short greeting in the middle is its own quoted paragraph.
            description = "In a room hidden around the corner from that boss you find a nice little hangout area.  Shortly after you enter it, a dude appears.\n\n\"Greetings, chaps, how may I be of service?\"\n\nYou explain your quest and in thanks for slaying the beast that trapped him in this room, he agrees to relocate to your fortress provided you let him pursue his passion of diving into dungeons.  If you build him a nice den there he'll teach your heroes how to do it themselves, so that's a win all around!";
            plotQuote = "\"Dungeons are weird constructs indeed - they constantly change their layout and never run out of enemies to fight.  It makes no gosh darn sense.\" - Philosopher";
        }
        else if (plotID == 710)
        {
            // Seventieth comparison.
            title = "It's a Hard Knock Life";
            // Two paragraphs; the second describes building plans that this class does not
            // provide.
            description = "In the deep dark back corner of this place you find a cowering android named Annie.  She doesn't know who built her or for what purpose, but she has had some run ins with the Stupidologists and she is not a fan of them.  Your heroes regale her with stories of your squalid stench shack and she is convinced to join you - probably because, as an android, smells don't bother her.\n\nShe gives you some plans for a building from which she says that computing can be done and in such a way as to help the cause.  Computing?  Under this technology repression field?  You've got to see this!";
            plotQuote = "\"Turns out that most technology from the before times can be replicated but this requires a vastly different approach to even get close to success.\" - Philosopher";
        }
        else if (plotID == 720)
        {
            // ID 720 is the seventy-first comparison.
            title = "Dough Joe's Got No Mojo";
            // Two paragraphs; the final sentence places a word in quotes using no escapes, since
            // it contains none.
            description = "In the deep dark back corner of this place you find a dude, Dough Joe, who has no dough, no mojo, and all he's ever wanted to do was bake... and fight.  It has been his dream from when he first saw a Brice Lee and Martin Stewart double feature on his TV way back in the day before the fall.  Not long after you start talking to him, he mentions how he just needs a safe space and he can make his dreams come true.\n\nYou tell him about your turd stain of a fortress and how you'll build him a dojo if he'll join your cause.  He says, not a dojo, a doughjough!";
            plotQuote = "\"Some people remember the world that was and some people only remember this turd of a timeline.  No one knows why they differ.\" - Philosopher";
        }
        else if (plotID == 900)
        {
            // Seventy-second comparison; IDs from 721 to 899 fall through.
            title = "She Burns Stuff, She Builds Stuff";
            // Two paragraphs joined by a \n\n pair.
            description = "Locked up in a cell at the end of this dungeon you find a woman who calls herself Liz Shermann.  She was dumped in this cell by the Stupidologists because she kept burning everything around her down.  After talking to her, you realize she really just wants to build stuff, not burn stuff, so you offer her membership into your foremen corps and she accepts.\n\nAnd hey, maybe burning up some stuff in your dumpster of a fortress would actually be good, yeah?";
            plotQuote = "\"No one understands why the Stupidologists do what they do.  Are they just plain bonkers, or is there some hidden underlying logic to the madness?\" - Philosopher";
        }
        else if (plotID == 1100)
        {
            // ID 1100 is the seventy-third comparison.
            title = "Secrets of the Equipoverse, Revealed";
            // Two paragraphs; the quoted 'swap loadout' label must match the real equipment-page
            // label by hand.
            description = "At the end of these swamps you finally come across a small box.  Inside it is a mysterious glowing scroll that radiates immense power and knowledge.  After some dilly dallying determining who was going to read it, one of your dorks finally did and it revealed a way for your heroes to carry with them a small extra dimensional pocket that they can use to store an additional set of equipment that they can swap between at any time!  Holy crap, how awesome is that!\n\nGo to a hero's equipment page and you'll see a 'swap loadout' area.  You that to switch between equipment sets.";
            plotQuote = "\"There sure has been a lot of extra and trans dimensional tomfoolery going on around these parts lately, hasn't there?\" - Observationalist";
        }
        else if (plotID == 1200)
        {
            // Seventy-fourth comparison.
            title = "You've Freed Yodork, Relic Master";
            // Two paragraphs; the first ends with two spaces before the \n\n pair, and those
            // spaces are kept in the stored text.
            description = "Trapped in the depths of this cave you've encountered the one-time master of this domain who calls himself Yodork.  He has been isolated and trapped here by all the undead things that he says are a pretty recent development, relatively speaking.  \n\nIn the before times, he hung out at Area 69 and watched Solar Battles movies, but lately he has become obsessed with his relic hobby and eagerly shows you his (quite lame) reliquary.  You tell him about your fortress and how you could build him a much nicer, though not better smelling, reliquary there.  He loves the idea, and though he is fond of this slimy mudhole, he figures he can spent a little time away to help out a worthy cause... not to mention figure out how to retake his home from the undead.";
            plotQuote = "\"Relics are everywhere.  Here, between you, me, the tree, the rock, yes, even between the land and our butts\" - Yodork, Relic Master";
        }
        else if (plotID == 1210)
        {
            // ID 1210 is the seventy-fifth and final comparison; the chain has no closing else, so
            // any ID that reaches here and fails leaves the three text fields null.
            title = "The Mystical Eye Appears!";
            // Two paragraphs, the first again ending with spaces before the \n\n pair.
            description = "Instead of finding an evil ghost version of yourself in dark armor and a breathing problem, you found a mystical eyeball pop out of the swamp in the deepest, darkest part of the training grounds.  \n\nYou start asking it what the deal is and feel silly because it is just an eye, it obviously can't talk to you.  But wait, it seems to be putting thoughts directly into your head... it can help you to alter the properties of the Universe to help you in your quest to defeat the Stupidologists, but you'll have to build it a special tower first.  Oh hey, the plans of which just popped into your head.  Time to get building!";
            // Final quote in the chain, with the same escaped-quote and attribution layout as
            // every other branch.
            plotQuote = "\"In terms of floating sentient body parts, an eye is almost normal.  I once had a conversation with a sentient colon that was just floating around.\" - Always Has a Story Guy";
        }
    }
}
