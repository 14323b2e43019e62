/*
 * Builds the fixed configuration of one faction from its numeric id: name, icon, description, join
 * cost, a five-entry benefit list with base amounts and unlock levels, a three-entry drawback list
 * with amounts, a passive bonus with its per-level rate, and the experience curve. The constructor
 * assigns all of this in one switch, and nothing else is computed at construction.
 * SetExpNextAndLastAmounts later reads the two curve values to write experience thresholds onto a
 * separate Faction object, which must already hold the level to build up to.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The benefit, base-amount and unlock-level lists have matching lengths in every case, entry for
/// entry, as do the drawback and drawback-amount lists, so changing one entry means changing the
/// matching entry in its partner list.
/// </summary>
public class FactionData
{
    /// <summary>
    /// Selects the branch of the constructor's switch and forms the icon path; an id with no case
    /// leaves every other field at its default.
    /// </summary>
    public int id;

    public string factionName;
    public Sprite icon;
    public string description;

    /// <summary>
    /// Experience needed to go from level 1 to level 2; it stays 0 for an id without a case, and
    /// then every threshold SetExpNextAndLastAmounts writes is 0 as well, since each gap is a
    /// multiple of this one.
    /// </summary>
    public double expForFirstLevel = 0;
    /// <summary>
    /// Factor that turns each level's experience gap into the next one; 1.25 makes each gap a
    /// quarter larger than the gap before it.
    /// </summary>
    public double expMultPerLevel = 0;

    /// <summary>
    /// Modifier types the faction grants; every case that sets this list gives it five entries.
    /// </summary>
    public List<GlobalModTypes> benefits = new List<GlobalModTypes>();
    /// <summary>
    /// Base amount for the benefit at the same index; most are small fractions such as 0.025, while
    /// the unlock entry carries 1 in several factions.
    /// </summary>
    public List<double> basebenefitAmounts = new List<double>();
    /// <summary>
    /// Level at which the benefit at the same index becomes available; factions that don't assign
    /// their own list keep this default of 1, 3, 5, 7 and 10.
    /// </summary>
    public List<int> benefitUnlockLevel = new List<int> {1, 3, 5, 7, 10};
    /// <summary>
    /// Modifier types the faction penalises; each case lists three, and they are often the same
    /// types another faction's benefits or passive raise.
    /// </summary>
    public List<GlobalModTypes> drawbacks = new List<GlobalModTypes>();
    /// <summary>
    /// Amounts paired by index with drawbacks; every value assigned in the switch is above 1,
    /// unlike the benefit amounts.
    /// </summary>
    public List<double> basedrawbackAmounts = new List<double>();

    /// <summary>
    /// Modifier type that perLvlPassive applies to; an id without a case keeps the enum's zero
    /// value here.
    /// </summary>
    public GlobalModTypes passiveBonus;
    /// <summary>
    /// Most cases lower this to 0.005; cases 7 and 14 set it to 0.01 again.
    /// </summary>
    public double perLvlPassive = 0.01; //1%
   
    /// <summary>
    /// Resource type and amount asked to join; it stays null for an id without a case.
    /// </summary>
    public Resource joinCost;

    /// <summary>
    /// Text describing what the unlock benefit grants; it is set by exactly the factions whose
    /// benefits include unlock, and left null by all others.
    /// </summary>
    public string unlockTooltip;


    /// <summary>
    /// Fields a case doesn't assign keep their initialisers above, so each case only sets the
    /// values that differ from them, such as benefitUnlockLevel.
    /// </summary>
    public FactionData(int id)
    {
        this.id = id;
        // The sprite is found by the id alone under an Icons/Factions folder in Resources, so
        // renaming a faction needs no asset change; Resources.Load gives null when no sprite sits
        // at that path.
        icon = Resources.Load<Sprite>("Icons/Factions/" + id);

        // Ids are not contiguous; any id without a case, 13 among them, falls through to default.
        switch (id)
        {
            case 1:
                factionName = "Comb Conglomerate";
                description = "This faction is all about the luxurious mullets.  Golden, ginger, ghost, anime, platinum, and dragon mullets, they love them all and will pursue them at all costs.";
                
                // With 240 and 1.25, expNext is 240 at level 1 and 540 at level 2, as traced in
                // SetExpNextAndLastAmounts.
                expForFirstLevel = 240;
                expMultPerLevel = 1.25;

                joinCost = new Resource(ResourceType.mullets, 10000);

                benefits = new List<GlobalModTypes> { GlobalModTypes.mullets, GlobalModTypes.mullets2, GlobalModTypes.mullets3, GlobalModTypes.mullets4, GlobalModTypes.platMulletChance};
                basebenefitAmounts = new List<double> { 0.04, 0.03, 0.02, 0.01, 0.02 };
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.xpActivity, GlobalModTypes.heroRarity, GlobalModTypes.ore };
                basedrawbackAmounts = new List<double> { 1.18, 1.18, 1.11 };

                passiveBonus = GlobalModTypes.allMullets;
                perLvlPassive = 0.005;
                break;

            case 2:
                factionName = "Smash Syndicate";
                description = "This faction wants to punch everyone in the face all the time.  Like, really bad.";
                
                expForFirstLevel = 240;
                expMultPerLevel = 1.25;

                joinCost = new Resource(ResourceType.wood, 5000);

                // All five benefits share the same base amount, 0.025.
                benefits = new List<GlobalModTypes> { GlobalModTypes.damageRegular, GlobalModTypes.chanceCanx, GlobalModTypes.speedAttackRecovery, GlobalModTypes.chanceCrit, GlobalModTypes.damageCrit};
                basebenefitAmounts = new List<double> { 0.025, 0.025, 0.025, 0.025, 0.025};
                // dropChanceAll is case 4's passive bonus and mullets is case 1's first benefit,
                // so this faction cuts what those two raise.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.dropChanceAll, GlobalModTypes.xpSkill, GlobalModTypes.mullets };
                basedrawbackAmounts = new List<double> { 1.18, 1.25, 1.111 };

                passiveBonus = GlobalModTypes.damageAll;
                perLvlPassive = 0.005;
                break;

            case 3:
                factionName = "Laygo League";
                description = "This faction really likes to build stuff, ideally using tiny modular plastic bricks and big instruction books.";
                
                // With 250 and 1.3 the second gap is 325, so expNext is 575 at level 2 and 575 +
                // 422.5 = 997.5 at level 3.
                expForFirstLevel = 250;
                expMultPerLevel = 1.3;

                joinCost = new Resource(ResourceType.ore, 5000);

                benefits = new List<GlobalModTypes> { GlobalModTypes.buildSpeed, GlobalModTypes.buildEfficiency, GlobalModTypes.allWood, GlobalModTypes.allPrints, GlobalModTypes.concurrentBuildMult };
                basebenefitAmounts = new List<double> { 0.02, 0.02, 0.025, 0.02, 0.02 };
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.workerGainTime, GlobalModTypes.xpHero, GlobalModTypes.foremanLearnSpeed };
                basedrawbackAmounts = new List<double> { 1.25, 1.18, 1.25 };

                passiveBonus = GlobalModTypes.allFortressProduction;
                perLvlPassive = 0.005;
                break;

            case 4:
                factionName = "Hoarder Federation";
                description = "This faction is all about getting more stuff.  They park their cars in the driveway because their garage is full of ooze and 8-track tapes.";
                
                expForFirstLevel = 250;
                expMultPerLevel = 1.3;

                joinCost = new Resource(ResourceType.turds, 50);

                benefits = new List<GlobalModTypes> { GlobalModTypes.itemStackSize, GlobalModTypes.apothStockQty, GlobalModTypes.apothStorgeSpace, GlobalModTypes.itemEffectiveness, GlobalModTypes.dropChanceEquip };
                basebenefitAmounts = new List<double> { 0.025, 0.025, 0.025, 0.01, 0.02 };
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.adventureSpeed, GlobalModTypes.xpActivity, GlobalModTypes.chanceDodge };
                basedrawbackAmounts = new List<double> { 1.333, 1.18, 1.25 };

                passiveBonus = GlobalModTypes.dropChanceAll;
                perLvlPassive = 0.005;
                break;

            case 5:
                factionName = "Crafting Collective";
                description = "This faction believes that the only path to success against the Stupidologists is through crafting superior equipment.  Maybe they are right, but no matter what they can help you make studly gear.";
                
                expForFirstLevel = 260;
                expMultPerLevel = 1.35;

                joinCost = new Resource(ResourceType.salvage1, 500);

                benefits = new List<GlobalModTypes> { GlobalModTypes.rerollQuality, GlobalModTypes.enhanceQuality, GlobalModTypes.blacksmithAllCosts, GlobalModTypes.craftRarity, GlobalModTypes.unlock };
                basebenefitAmounts = new List<double> { 0.025, 0.020, 0.025, 0.025, 1};
                unlockTooltip = "The Crafting Collective gifted you with a new crafting recipe!";
                // buildEfficiency and buildSpeed are two of case 3's benefits, so this faction and
                // case 3 push those types in opposite directions.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.buildEfficiency, GlobalModTypes.xpClass, GlobalModTypes.buildSpeed };
                basedrawbackAmounts = new List<double> { 1.18, 1.25, 1.25 };

                passiveBonus = GlobalModTypes.blacksmithBoost;
                perLvlPassive = 0.005;
                break;

            case 6:
                factionName = "Artifact Alliance";
                description = "This faction believes that the best way to take the fight to the Stupidologists is to collect and power up as many mighty artifacts as possible even if it means they have to stay home and not wander more often.";
                
                expForFirstLevel = 270;
                expMultPerLevel = 1.35;

                joinCost = new Resource(ResourceType.gems, 5000);

                benefits = new List<GlobalModTypes> { GlobalModTypes.artOverchangeSpeed, GlobalModTypes.artChargeAll, GlobalModTypes.artifactUpgCost, GlobalModTypes.artSlotChargeCapacity, GlobalModTypes.unlock };
                basebenefitAmounts = new List<double> { 0.030, 0.020, 0.025, 0.010, 1 };
                unlockTooltip = "The Artifact Alliance gifted you with a new artifact!";
                // blacksmithAllCosts and craftRarity are among case 5's benefits.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.blacksmithAllCosts, GlobalModTypes.craftRarity, GlobalModTypes.allBlacksmithResources };
                basedrawbackAmounts = new List<double> { 1.18, 1.25, 1.25 };

                passiveBonus = GlobalModTypes.artifactPower;
                perLvlPassive = 0.005;
                break;

            case 7:
                factionName = "Expedition Establishment";
                description = "Wherever they may roam, there they are.  This faction is all about wandering the countryside to find treasure and powers that can be used in the fight against the Stupidologists.";
                
                expForFirstLevel = 280;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.marketCredits, 1000);

                benefits = new List<GlobalModTypes> { GlobalModTypes.expedSpeed, GlobalModTypes.expedMaxDistance, GlobalModTypes.expedRewards, GlobalModTypes.expedSuccess, GlobalModTypes.unlock };
                basebenefitAmounts = new List<double> { 0.025, 0.025, 0.025, 0.020, 1 };
                unlockTooltip = "The Expedition Establishment gifted you with the knowledge of a new expedition type!";
                // All three types are raised by case 6, the first two as benefits and
                // artifactPower as its passive bonus.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.artChargeAll, GlobalModTypes.artifactUpgCost, GlobalModTypes.artifactPower };
                basedrawbackAmounts = new List<double> { 1.25, 1.18, 1.111 };

                passiveBonus = GlobalModTypes.expedPrepTime;
                perLvlPassive = 0.01;
                break;

            case 8:
                factionName = "Genius Gang";
                description = "This faction cares only about the pursuit of scientific discoveries.  Eliminating the Stupidologists is a sidequest for them, and only becasue it would help them in their primary pursuit.";
                
                expForFirstLevel = 290;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.runestones, 5000);

                benefits = new List<GlobalModTypes> { GlobalModTypes.researchPoolCap, GlobalModTypes.researchFundingCap, GlobalModTypes.researchSpeed, GlobalModTypes.researchEfficiency, GlobalModTypes.unlock };
                basebenefitAmounts = new List<double> { 0.025, 0.020, 0.025, 0.020, 1 };
                unlockTooltip = "The Genius Gang gifted you with a new research project!";
                // These are case 7's first three benefits, in the same order.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.expedSpeed, GlobalModTypes.expedMaxDistance, GlobalModTypes.expedRewards };
                basedrawbackAmounts = new List<double> { 1.25, 1.25, 1.18 };

                passiveBonus = GlobalModTypes.researchPower;
                perLvlPassive = 0.005;
                break;

            case 9:
                factionName = "Band of Blessers";
                description = "This faction worships the OMEGA MULLET and believes that its blessings are the key to winning the war against the Stupidologists.  Everything else is secondary.";
                
                expForFirstLevel = 300;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.wood3, 100);

                benefits = new List<GlobalModTypes> { GlobalModTypes.blessingDuration, GlobalModTypes.blessingCost, GlobalModTypes.xpFeature, GlobalModTypes.runestones, GlobalModTypes.blessingPower };
                basebenefitAmounts = new List<double> { 0.015, 0.020, 0.020, 0.020, 0.010 };
                // Replaces the default unlock levels, so this faction's fifth benefit arrives at
                // level 12 instead of 10.
                benefitUnlockLevel = new List<int> { 1, 3, 5, 8, 12 };
                // researchSpeed and researchEfficiency are case 8's benefits and researchPower is
                // its passive bonus.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.researchSpeed, GlobalModTypes.researchEfficiency, GlobalModTypes.researchPower };
                basedrawbackAmounts = new List<double> { 1.25, 1.18, 1.111 };

                // blessingPower is also the fifth benefit, so this faction raises it through both
                // the passive and the benefit list.
                passiveBonus = GlobalModTypes.blessingPower;
                perLvlPassive = 0.005;
                break;

            case 10:
                factionName = "Shelter Society";
                description = "This faction strongly believes that the best defense is the best defense.  Survival is the most important thing to overcome the Stupidologists, so they say.";
                
                expForFirstLevel = 240;
                expMultPerLevel = 1.3;

                joinCost = new Resource(ResourceType.mullets5, 5);

                benefits = new List<GlobalModTypes> { GlobalModTypes.toughness, GlobalModTypes.spirit, GlobalModTypes.defendRegular, GlobalModTypes.defendSkill, GlobalModTypes.chanceDeflect };
                basebenefitAmounts = new List<double> { 0.025, 0.025, 0.020, 0.020, 0.010 };
                // damageRegular is case 2's first benefit and itemEffectiveness is one of case 4's
                // benefits.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.damageRegular, GlobalModTypes.damageSkill, GlobalModTypes.itemEffectiveness};
                basedrawbackAmounts = new List<double> { 1.18, 1.18, 1.18 };

                passiveBonus = GlobalModTypes.defendAll;
                perLvlPassive = 0.005;
                break;

            case 11:
                factionName = "Diving Dominion";
                description = "This faction believes that the key to victory lies in dungeons and the only way to find that key to dive for it, over and over.  If you want to dive into a faction, I guess this is the best choice.";
                
                expForFirstLevel = 310;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.diving5, 500);

                benefits = new List<GlobalModTypes> { GlobalModTypes.diveSpeed, GlobalModTypes.diveNormalRewards, GlobalModTypes.diveSpecialRewards, GlobalModTypes.diveCombatPower, GlobalModTypes.diveTimeIncreasePerCompetion };
                basebenefitAmounts = new List<double> { 0.010, 0.020, 0.020, 0.020, 0.010 };
                benefitUnlockLevel = new List<int> { 1, 3, 6, 9, 13 };
                // blessingDuration, blessingCost and blessingPower all appear among case 9's
                // benefits.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.blessingDuration, GlobalModTypes.blessingCost, GlobalModTypes.blessingPower };
                basedrawbackAmounts = new List<double> { 1.25, 1.18, 1.111 };

                passiveBonus = GlobalModTypes.diveUpgPoints;
                perLvlPassive = 0.005;
                break;
            case 12:
                factionName = "Information Insurgency";
                description = "This faction is all about knowing stuff.  Knowing more stuff than anyone else.  Through knowing, they think they can win.  After all, knowing is half the battle, right?";
                
                expForFirstLevel = 320;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.prints, 5000);

                benefits = new List<GlobalModTypes> { GlobalModTypes.mastery0Speed, GlobalModTypes.foremanLearnSpeed, GlobalModTypes.libraryXpBoost, GlobalModTypes.unlock, GlobalModTypes.studySpeed };
                basebenefitAmounts = new List<double> { 0.025, 0.025, 0.025, 1, 0.020 };
                // The unlock benefit sits fourth here, reached at level 10, while every other
                // faction that grants one lists it last.
                benefitUnlockLevel = new List<int> { 1, 4, 7, 10, 13 };
                unlockTooltip = "The Information Insurgency gifted you with a new book!";
                // diveSpeed and diveSpecialRewards are among case 11's benefits.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.diveSpeed, GlobalModTypes.diveHeroXP, GlobalModTypes.diveSpecialRewards };
                basedrawbackAmounts = new List<double> { 1.25, 1.25, 1.25 };

                passiveBonus = GlobalModTypes.studyEffect;
                perLvlPassive = 0.005;
                break;

            case 14:
                factionName = "Plant Partnership";
                description = "This faction is all about growing stuff.  Plants, mostly.  Through growing plants they think they can conquer the world... with the help of some trolls, I guess.";
                
                expForFirstLevel = 330;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.garden1, 250);

                benefits = new List<GlobalModTypes> { GlobalModTypes.gardenEngineeringSpeed, GlobalModTypes.gardenReplantTime, GlobalModTypes.gardenSoilSturdiness, GlobalModTypes.gardenHarvestAmount, GlobalModTypes.unlock };
                basebenefitAmounts = new List<double> { 0.025, 0.025, 0.025, 0.020, 0.010 };
                benefitUnlockLevel = new List<int> { 1, 4, 7, 11, 14 };
                unlockTooltip = "The Plant Partnership lured 2 trolls to your garden on your behalf!";
                // studySpeed and libraryXpBoost are case 12's benefits and studyEffect is its
                // passive bonus.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.studySpeed, GlobalModTypes.libraryXpBoost, GlobalModTypes.studyEffect };
                basedrawbackAmounts = new List<double> { 1.25, 1.25, 1.111 };

                passiveBonus = GlobalModTypes.gardenGrowthCycleTime;
                perLvlPassive = 0.01;
                break;

            case 15:
                factionName = "Bread Bastion";
                description = "This faction is all about carbs... well, about how carbs can help them be better at everything.  They talk about the bread of life, but what they mean is sourdough.";
                
                expForFirstLevel = 375;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.garden7, 500);

                benefits = new List<GlobalModTypes> { GlobalModTypes.dojoTrainSpeed, GlobalModTypes.dojoRepairSpeed, GlobalModTypes.dojoActivitySpeed, GlobalModTypes.dojoTrainSpeed, GlobalModTypes.unlock };
                basebenefitAmounts = new List<double> { 0.020, 0.020, 0.020, 0.020, 0.010 };
                benefitUnlockLevel = new List<int> { 1, 4, 8, 12, 15 };
                unlockTooltip = "The Bread Bastion gifted you with a new training task!";
                // All three relic types here are benefits of case 30.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.relicTriggerTime, GlobalModTypes.relicProduction, GlobalModTypes.relicCharge };
                basedrawbackAmounts = new List<double> { 1.25, 1.25, 1.25 };

                passiveBonus = GlobalModTypes.dojoTrainingEffect;
                perLvlPassive = 0.005;
                break;

            case 20:
                factionName = "Questing Cartel";
                description = "This faction has an obsession about quests... completing them and... well, just completing them mostly.  They think that completing heroic quests is the key to victory.";
                
                expForFirstLevel = 265;
                expMultPerLevel = 1.36;

                joinCost = new Resource(ResourceType.QuestCrest, 5);

                benefits = new List<GlobalModTypes> { GlobalModTypes.questRequirements, GlobalModTypes.questFlushRegenSpeed, GlobalModTypes.questRarity, GlobalModTypes.questExtraRewardsChance, GlobalModTypes.questNewGenChance };
                basebenefitAmounts = new List<double> { 0.020, 0.025, 0.020, 0.020, 0.010 };
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.chanceCanxRedux, GlobalModTypes.workerEffectiveness, GlobalModTypes.chanceCrit };
                // These amounts include 1.667, the largest drawback amount assigned in the switch.
                basedrawbackAmounts = new List<double> { 1.43, 1.333, 1.667 };

                // questExtraRewardsChance is also the fourth benefit, so it rises from two
                // sources.
                passiveBonus = GlobalModTypes.questExtraRewardsChance;
                perLvlPassive = 0.005;
                break;

            case 25:
                factionName = "Computing Coalition";
                description = "This faction is basically a bunch of computer nerds that hope to one day rule the world and pay back jocks for all the bullying.  Aligning with them will help your computing efforts, just don't give anyone wedgies!";
                
                expForFirstLevel = 340;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.compute, 5000);

                benefits = new List<GlobalModTypes> { GlobalModTypes.compFoundrySpeed, GlobalModTypes.compGlobalPowerUse, GlobalModTypes.compUpgradeCost, GlobalModTypes.compComponentCost, GlobalModTypes.compGlobalCompute};
                basebenefitAmounts = new List<double> { 0.020, 0.025, 0.020, 0.010, 0.010 };
                benefitUnlockLevel = new List<int> { 1, 4, 7, 11, 14 };
                // gardenHarvestAmount and gardenSoilSturdiness are two of case 14's benefits.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.gardenHarvestAmount, GlobalModTypes.gardenPrepTime, GlobalModTypes.gardenSoilSturdiness };
                basedrawbackAmounts = new List<double> { 1.18, 1.18, 1.18 };

                passiveBonus = GlobalModTypes.compComponentPower;
                perLvlPassive = 0.005;
                break;

            case 30:
                factionName = "Ring of Relic Relishers";
                description = "This faction really loves relics... like a weird passionate love that makes you uneasy when you witness it.  But they will help your relics get more powerful.";
                
                expForFirstLevel = 350;
                expMultPerLevel = 1.4;

                joinCost = new Resource(ResourceType.runestones3, 500);

                benefits = new List<GlobalModTypes> { GlobalModTypes.relicDrawbackReduce, GlobalModTypes.relicTriggerTime, GlobalModTypes.relicCharge, GlobalModTypes.relicProduction, GlobalModTypes.unlock };
                basebenefitAmounts = new List<double> { 0.015, 0.015, 0.015, 0.010, 1 };
                benefitUnlockLevel = new List<int> { 1, 4, 8, 12, 15 };
                unlockTooltip = "The Ring of Relic Relishers gifted you with a new relic!";
                // compFoundrySpeed and compGlobalCompute are among case 25's benefits.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.compFoundrySpeed, GlobalModTypes.compHeatThreshold, GlobalModTypes.compGlobalCompute };
                basedrawbackAmounts = new List<double> { 1.43, 1.25, 1.333 };

                passiveBonus = GlobalModTypes.relicPower;
                perLvlPassive = 0.005;
                break;

            case 35:
                factionName = "Cerulean Oyster Cult";
                description = "These guys don't fear the reaper... like at all.  They kinda worship death and since death is no longer permanent, they like it and seek it out like a bunch of weirdos.";
                
                expForFirstLevel = 270;
                expMultPerLevel = 1.33;

                joinCost = new Resource(ResourceType.mullets3, 50);

                benefits = new List<GlobalModTypes> { GlobalModTypes.rezDecrementSpeed, GlobalModTypes.rezEnemySlowdown, GlobalModTypes.rezCountChanceIgnore, GlobalModTypes.rezWithBuffChance, GlobalModTypes.rezHalfTimerChance };
                basebenefitAmounts = new List<double> { 0.020, 0.020, 0.020, 0.020, 0.010 };
                benefitUnlockLevel = new List<int> { 1, 5, 8, 12, 16 };
                // defendAll is case 10's passive bonus, and toughness and spirit are its first two
                // benefits.
                drawbacks = new List<GlobalModTypes> { GlobalModTypes.defendAll, GlobalModTypes.toughness, GlobalModTypes.spirit };
                basedrawbackAmounts = new List<double> { 1.333, 1.333, 1.333 };

                passiveBonus = GlobalModTypes.speedRez;
                perLvlPassive = 0.005;
                break;
            // Leaves every field at its initial value: factionName, description, joinCost and
            // unlockTooltip stay null and the benefit and drawback lists stay empty.
            default:
                break;
        }
    }

    
    /// <summary>
    /// Rebuilds the faction's previous and next experience thresholds from level 1 up to
    /// faction.level, so it needs calling again whenever that level changes; each gap is the
    /// previous gap times expMultPerLevel.
    /// </summary>
    public void SetExpNextAndLastAmounts(Faction faction)
    {

        // Starting from zero on each call makes the result depend only on faction.level, so
        // repeated calls give the same thresholds.
        faction.expLast = 0;
        faction.expNext = expForFirstLevel;

        // A level of 1 or below skips the loop and leaves 0 and expForFirstLevel; each pass moves
        // the thresholds up one level.
        for (int i = 1; i < faction.level; i++)
        {
            // Example with 240 and 1.25 at level 3: the first pass turns gap 240 into 300, giving
            // 240 and 540; the second turns 300 into 375, giving 540 and 915.
            double priorDelta = faction.expNext - faction.expLast;

            priorDelta *= expMultPerLevel;

            // expLast has to take the old expNext before expNext grows, or the next pass would
            // measure its gap from the wrong threshold.
            faction.expLast = faction.expNext;           
            faction.expNext += priorDelta;                       
        }
    }

    
}
