/*
 * Builds the achievement catalogue in one long method. Each block resets the tier counter a and
 * creates an AchievementGroupData from an id, a title, a flag, a Feature tag and an Unlocks tag.
 * It may then set the group's icon, appends AchievementData tiers in rising order and passes the
 * finished group to GM.achievementData.Add. Tiers use constructor overloads of five, six, eight,
 * nine or ten arguments. These carry a fourth value, a threshold, a sixth value, an optional
 * GlobalModTypes member with its number, a text, and a trailing number on three tiers. The method
 * never clears GM.achievementData, and two groups read GM.artifactMgr and PlantData, which must be
 * usable when it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;

public partial class AchievementManager : MonoBehaviour
{

    /// <summary>
    /// Fills the catalogue in a single pass with no loops or branches. Groups are added in source
    /// order, and that order is not ascending by id: 4099 and 4100 come after 5240, and 5000 comes
    /// after 4100. Nothing is cleared first, so calling the method again appends a second copy of
    /// every group after the first. If an expression such as GM.artifactMgr.artifactImage or
    /// PlantData.GetPlantData(n).displayName throws partway, the groups added before that point
    /// stay in GM.achievementData and the later ones are never built.
    /// </summary>
    public void BuildCheeveDB()
    {
        // begin time based achievements
        // play for # days
        int a = 0;
        // Group 1 tracks elapsed play with twelve tiers, from 1 day to 3 years. The five group
        // arguments are the numeric id, the display title, a flag, a Feature tag and an Unlocks
        // tag. In this method the flag is true only for groups 720, 100050 and 100090. This group
        // has Feature.none and Unlocks.none, the pair most groups use when they are not tied to a
        // building feature.
        AchievementGroupData agc = new AchievementGroupData(1, "All Play and No Work", false, Feature.none, Unlocks.none);
        // Resources.Load<Sprite> searches Unity's Resources folders and returns null, without
        // throwing, when the path matches nothing. A mistyped path therefore leaves icon null with
        // no error while the catalogue is built.
        agc.icon = Resources.Load<Sprite>("Icons/UI/calendar");
        // Time tiers use the six-argument overload. The day count is the first argument to
        // CustomFunx.TimeInSeconds, the other three are 0, and a trailing 0 follows. The fourth
        // value climbs over the group as 1, 1, 2, 2, 5, 5, 10, 10, 20, 20, 50, 100. The a++ after
        // the semicolon on the same line acts exactly like the separate a++ on later lines.
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 1 day", 1, CustomFunx.TimeInSeconds(1, 0, 0, 0), 0));a++;
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 3 days", 1, CustomFunx.TimeInSeconds(3, 0, 0, 0), 0)); a++;
        // From the third tier on, each pair of tiers shares a fourth value before it steps up.
        // Here 7 days and 15 days both carry 2, and 30 and 60 days both carry 5.
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 7 days", 2, CustomFunx.TimeInSeconds(7, 0, 0, 0), 0)); a++;
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 15 days", 2, CustomFunx.TimeInSeconds(15, 0, 0, 0), 0)); a++;
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 30 days", 5, CustomFunx.TimeInSeconds(30, 0, 0, 0), 0)); a++;
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 60 days", 5, CustomFunx.TimeInSeconds(60, 0, 0, 0), 0)); a++;
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 100 days", 10, CustomFunx.TimeInSeconds(100, 0, 0, 0), 0)); a++;
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 200 days", 10, CustomFunx.TimeInSeconds(200, 0, 0, 0), 0)); a++;
        // One year is entered as 365 days, so leap days are not counted. The later tiers scale
        // from the same base: 730 for two years and 1,095 for three.
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 1 year", 20, CustomFunx.TimeInSeconds(365, 0, 0, 0), 0)); a++;
        // Eighteen months is written as 547 days, which is 1.5 × 365 = 547.5 with the half day
        // dropped. The value passed is a whole day count, not a fraction.
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 18 months", 20, CustomFunx.TimeInSeconds(547, 0, 0, 0), 0)); a++;
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 2 years", 50, CustomFunx.TimeInSeconds(730, 0, 0, 0), 0)); a++;
        // The three-year tier, 1,095 days, is the top of the group. Its fourth value of 100
        // doubles the 50 of the two-year tier above it.
        agc.achievementData.Add(new AchievementData(agc.groupId, a, "Play for 3 years", 100, CustomFunx.TimeInSeconds(1095, 0, 0, 0), 0)); a++;
        // The group is passed to GM.achievementData.Add only after all twelve tiers are in its
        // list. Add is called once per group, on the same object built above.
        GM.achievementData.Add(agc);

        // gain mulletes from activities
        a = 0;
        // Group 5 counts golden mullets gained all-time. Its thresholds rise by a factor of ten
        // from 10,000 to 10^15 across twelve tiers. The icon comes from
        // CustomFunx.GetResourceSprite(ResourceType.mullets) instead of a fixed Resources path, so
        // the group shows whatever sprite that helper returns for the mullets resource.
        AchievementGroupData agd = new AchievementGroupData(5, "Hairy Happenstances", false, Feature.none, Unlocks.none);
        agd.icon = CustomFunx.GetResourceSprite(ResourceType.mullets);
        // The five-argument form takes group id, tier index, description, fourth value (1 here)
        // and threshold (10,000). No tier in this group names a modifier; every one carries a
        // nonzero fourth value, climbing 1, 2, 3, 5, 10, 20, 25, 50, 100, 100, 200, 500.
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 10,000 golden mullets all-time", 1, 10000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 100,000 golden mullets all-time", 2, 100000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 1 million golden mullets all-time", 3, 1000000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 10 million golden mullets all-time", 5, 10000000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 100 million golden mullets all-time", 10, 100000000)); a++;
        // 1,000,000,000 still fits in an int, whose maximum is 2,147,483,647. This is the last
        // threshold in the group that does.
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 1 billion golden mullets all-time", 20, 1000000000)); a++;
        // 10,000,000,000 is above int.MaxValue, so C# types this literal as long. The threshold
        // parameter of this overload must accept a value that wide; an int parameter would not
        // compile here.
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 10 billion golden mullets all-time", 25, 10000000000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 100 billion golden mullets all-time", 50, 100000000000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 1 trillion golden mullets all-time", 100, 1000000000000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 10 trillion golden mullets all-time", 100, 10000000000000)); a++;
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 100 trillion golden mullets all-time", 200, 100000000000000)); a++;
        // The top tier is 10^15, a sixteen-digit value well inside long's range of about 9.2 ×
        // 10^18. Its fourth value jumps from 200 to 500, the largest in the group.
        agd.achievementData.Add(new AchievementData(agd.groupId, a, "Gain 1 quadrillion golden mullets all-time", 500, 1000000000000000)); a++;
        // When this group is handed over the counter a stands at 12, the tier count. The next
        // block sets it back to 0 before its first tier.
        GM.achievementData.Add(agd);


        // Kill x enemies
        a = 0;
        // Group 50 counts enemies killed, from 1,000 to 10,000,000, in twelve tiers. Fourth values
        // run from 1 to 500 and there is no modifier. No icon is assigned in this block, so icon
        // keeps whatever AchievementGroupData gives it at construction.
        AchievementGroupData age = new AchievementGroupData(50, "Kill 'em All", false, Feature.none, Unlocks.none);
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 1,000 enemies", 1, 1000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 5,000 enemies", 2, 5000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 15,000 enemies", 3, 15000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 50,000 enemies", 5, 50000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 100,000 enemies", 10, 100000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 200,000 enemies", 20, 200000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 400,000 enemies", 25, 400000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 800,000 enemies", 50, 800000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 1,500,000 enemies", 75, 1500000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 2,500,000 enemies", 100, 2500000)); a++;
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 5,000,000 enemies", 200, 5000000)); a++;
        // The largest kill threshold, 10,000,000, fits in an int. Unlike the mullet group, this
        // group never needs a long literal.
        age.achievementData.Add(new AchievementData(age.groupId, a, "Kill 10,000,000 enemies", 500, 10000000)); a++;
        GM.achievementData.Add(age);

        // kill an enemy with max hp
        a = 0;
        // Group 51 has twelve tiers from 500 to 500,000, each with a fourth value and none with a
        // modifier. Its descriptions use >= and refer to one enemy's Max HP, so these thresholds
        // are values tied to a single kill, not running totals like group 50's. No icon is set.
        AchievementGroupData afd = new AchievementGroupData(51, "The Harder They Are, the Bigger They Fall", false, Feature.none, Unlocks.none);
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 500", 1, 500)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 1,000", 2, 1000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 2,000", 3, 2000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 4,000", 5, 4000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 8,000", 10, 8000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 15,000", 20, 15000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 25,000", 25, 25000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 40,000", 50, 40000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 60,000", 75, 60000)); a++;
        // 100,000 Max HP carries fourth value 100. The two tiers above it go on to 150 and 200 for
        // 200,000 and 500,000.
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 100,000", 100, 100000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 200,000", 150, 200000)); a++;
        afd.achievementData.Add(new AchievementData(afd.groupId, a, "Kill an enemy with a Max HP >= 500,000", 200, 500000)); a++;
        GM.achievementData.Add(afd);


        // enemy rez in combat
        a = 0;
        // Group 60 counts enemies that come back to life in combat, from 20 to 20,000. The icon is
        // fetched with CustomFunx.GetGlobalModIcon(GlobalModTypes.speedRez). The group's two
        // modifier tiers grant rezEnemySlowdown, a different member of the same enum.
        AchievementGroupData agg = new AchievementGroupData(60, "Let Them Come Back", false, Feature.none, Unlocks.none);
        agg.icon = CustomFunx.GetGlobalModIcon(GlobalModTypes.speedRez);
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 20 enemies to rez in combat", 1, 20)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 50 enemies to rez in combat", 2, 50)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 100 enemies to rez in combat", 3, 100)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 200 enemies to rez in combat", 5, 200)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 400 enemies to rez in combat", 10, 400)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 800 enemies to rez in combat", 20, 800)); a++;
        // The eight-argument form takes fourth value 0, threshold 1,500, sixth value 0, then a
        // GlobalModTypes member and its number (1.02). In this method, a tier that names a
        // modifier other than none sets the fourth value to 0, with one exception: the
        // 800-equipment tier of group 2150. So the fourth value and a modifier almost never appear
        // on the same tier.
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 1,500 enemies to rez in combat", 0, 1500, 0, GlobalModTypes.rezEnemySlowdown, 1.02)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 2,500 enemies to rez in combat", 50, 2500)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 4,000 enemies to rez in combat", 100, 4000)); a++;
        // rezEnemySlowdown is listed again with the same 1.02, so two tiers of this group name the
        // identical modifier and number.
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 6,500 enemies to rez in combat", 0, 6500, 0, GlobalModTypes.rezEnemySlowdown, 1.02)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 10,000 enemies to rez in combat", 150, 10000)); a++;
        agg.achievementData.Add(new AchievementData(agg.groupId, a, "Allow 20,000 enemies to rez in combat", 200, 20000)); a++;
        // Two tiers of this group are modifier tiers, at 1,500 and 6,500 enemies. The other ten
        // carry fourth values from 1 to 200.
        GM.achievementData.Add(agg);


        // intervention
        a = 0;
        // Group 70 counts interventions in twelve tiers from 1 to 10,000. Its tiers alternate
        // between fourth-value tiers and four distinct intervention modifiers, placed at 50, 200,
        // 800 and 2,500. The icon path is Icons/UI/intervention.
        AchievementGroupData agf = new AchievementGroupData(70, "Getting in the Middle of it", false, Feature.none, Unlocks.none);
        agf.icon = Resources.Load<Sprite>("Icons/UI/intervention");
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 1 time", 1, 1)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 5 times", 2, 5)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 20 times", 3, 20)); a++;
        // The modifier number is the whole number 1 here, not a factor above 1 like the 1.05 and
        // 1.02 on the later modifier tiers of this group. materialSlot in group 2300 and
        // relicUpgPoints in group 13210 also take whole numbers.
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 50 times",0, 50, 0, GlobalModTypes.maxInterventionPoints, 1)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 100 times", 5, 100)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 200 times", 0, 200, 0, GlobalModTypes.interventionPointRegen, 1.05)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 400 times", 10, 400)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 800 times", 0, 800, 0, GlobalModTypes.interventionCooldown, 1.02)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 1,500 times", 20, 1500)); a++;
        // interventionDuration is the fourth and last distinct intervention modifier in the group.
        // After it, only fourth-value tiers remain: 40 at 4,000 and 100 at 10,000.
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 2,500 times", 0, 2500, 0, GlobalModTypes.interventionDuration, 1.02)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 4,000 times", 40, 4000)); a++;
        agf.achievementData.Add(new AchievementData(agf.groupId, a, "Intervene 10,000 times", 100, 10000)); a++;
        GM.achievementData.Add(agf);

        // Quests
        a = 0;
        // Group 250 is the first tagged Feature.quests and counts completed quests from 3 to
        // 1,000. Its three modifier tiers, at 50, 140 and 275, grant questNewGenChance,
        // questRarity and questRequirements in that order. No icon is set.
        AchievementGroupData QuestComplete = new AchievementGroupData(250, "Quest Test", false, Feature.quests, Unlocks.none);

        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 3 quests", 1, 3)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 10 quests", 2, 10)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 25 quests", 3, 25)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 50 quests", 0, 50, 0, GlobalModTypes.questNewGenChance, 1.02)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 90 quests", 10, 90)); a++;
        // questRarity takes 1.05, while the quest modifiers on either side of it take 1.02.
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 140 quests", 0, 140, 0, GlobalModTypes.questRarity, 1.05)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 200 quests", 20, 200)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 275 quests", 0, 275, 0, GlobalModTypes.questRequirements, 1.02)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 375 quests", 30, 375)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 500 quests", 40, 500)); a++;
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 700 quests", 50, 700)); a++;
        // Top tier: 1,000 completed quests with fourth value 100.
        QuestComplete.achievementData.Add(new AchievementData(QuestComplete.groupId, a, "Complete 1,000 quests", 100, 1000)); a++;
        GM.achievementData.Add(QuestComplete);

        a = 0;
        // Group 251 counts quests left to expire. It has only eight tiers, ending at 250, so its
        // indices run from 0 to 7. It grants the same three quest modifiers as group 250, with the
        // same numbers and in the same order, at 50, 150 and 250.
        AchievementGroupData QuestExpire = new AchievementGroupData(251, "Apathetic Questing", false, Feature.quests, Unlocks.none);

        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 5 quests to expire without completing them", 1, 5)); a++;
        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 10 quests to expire without completing them", 2, 10)); a++;
        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 25 quests to expire without completing them", 3, 25)); a++;
        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 50 quests to expire without completing them", 0, 50, 0, GlobalModTypes.questNewGenChance, 1.02)); a++;
        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 100 quests to expire without completing them", 10, 100)); a++;
        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 150 quests to expire without completing them", 0, 150, 0, GlobalModTypes.questRarity, 1.05)); a++;
        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 200 quests to expire without completing them", 20, 200)); a++;
        // The group ends on a modifier tier, questRequirements 1.02, so its largest fourth value
        // is the 20 on the 200-quest tier.
        QuestExpire.achievementData.Add(new AchievementData(QuestExpire.groupId, a, "Allow 250 quests to expire without completing them", 0, 250, 0, GlobalModTypes.questRequirements, 1.02)); a++;
        GM.achievementData.Add(QuestExpire);

        a = 0;
        // Group 252 is tagged Feature.quests and holds twelve tiers about having every available
        // quest turned in at once. From the 13 threshold on, every tier except one is a modifier
        // tier. The last five tiers all pair fourth value 0 with a quest modifier. No icon is set.
        AchievementGroupData QuestComplt = new AchievementGroupData(252, "Quest Completionist", false, Feature.quests, Unlocks.none);

        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 6 quests available and all of them turned in", 1, 5)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 7 quests available and all of them turned in", 2, 6)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 8 quests available and all of them turned in", 3, 7)); a++;
        // From this tier the threshold steps by two (9, 11, 13, 15, 17), then by one for the last
        // four steps (18, 19, 20, 21).
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 9 quests available and all of them turned in", 0, 9, 0, GlobalModTypes.questRequirements, 1.02)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 11 quests available and all of them turned in", 10, 11)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 13 quests available and all of them turned in", 0, 13, 0, GlobalModTypes.questRarity, 1.05)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 15 quests available and all of them turned in", 20, 15)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 17 quests available and all of them turned in", 0, 17, 0, GlobalModTypes.questRequirements, 1.02)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 18 quests available and all of them turned in", 0, 18, 0, GlobalModTypes.questRarity, 1.05)); a++;
        // questFlushRegenSpeed is granted only on this tier in the whole method.
        // questExtraRewardsChance, two tiers down, is likewise granted only once.
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 19 quests available and all of them turned in", 0, 19, 0, GlobalModTypes.questFlushRegenSpeed, 1.05)); a++;
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have at least 20 quests available and all of them turned in", 0, 20, 0, GlobalModTypes.questNewGenChance, 1.02)); a++;
        // The final threshold of 21 matches the 21 in the description. The tier grants
        // questExtraRewardsChance 1.05, and the group closes without a fourth-value tier above 20.
        QuestComplt.achievementData.Add(new AchievementData(QuestComplt.groupId, a, "Have all 21 quests completed at the same time", 0, 21, 0, GlobalModTypes.questExtraRewardsChance, 1.05)); a++;
        GM.achievementData.Add(QuestComplt);


        // Faction levels
        a = 0;
        // Group 450 counts faction levels summed over all factions and carries Unlocks.factions
        // with Feature.none. It grants xpFaction 1.05 twice, at 15 and at 85 combined levels. The
        // other ten tiers carry fourth values from 1 to 100.
        AchievementGroupData factGrps = new AchievementGroupData(450, "Fractional Factions", false, Feature.none, Unlocks.factions);
        factGrps.icon = Resources.Load<Sprite>("Icons/UI/factions");
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain a faction level", 1, 1)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 5 combined faction levels across all factions", 2, 5)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 10 combined faction levels across all factions", 5, 10)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 15 combined faction levels across all factions", 0, 15, 0, GlobalModTypes.xpFaction, 1.05)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 25 combined faction levels across all factions", 10, 25)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 40 combined faction levels across all factions", 15, 40)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 60 combined faction levels across all factions", 20, 60)); a++;
        // xpFaction repeats here with the same 1.05 it had at 15 combined levels.
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 85 combined faction levels across all factions", 0, 85, 0, GlobalModTypes.xpFaction, 1.05)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 115 combined faction levels across all factions", 30, 115)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 150 combined faction levels across all factions", 40, 150)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 190 combined faction levels across all factions", 50, 190)); a++;
        factGrps.achievementData.Add(new AchievementData(factGrps.groupId, a, "Gain 250 combined faction levels across all factions", 100, 250)); a++;
        GM.achievementData.Add(factGrps);

        a = 0;
        // Group 500 counts Dorks of Destiny recruited, in steps of five up to 60, then a last step
        // to 69, the total named in the final description. Every tier has a fourth value (1, 3, 5,
        // 10, 15, 20, 25, 30, 40, 50, 60, 100) and none names a modifier. There is no icon.
        AchievementGroupData heroGod = new AchievementGroupData(500, "Destined For Dorkness", false, Feature.none, Unlocks.none);
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 5 Dorks of Destiny", 1, 5)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 10 Dorks of Destiny", 3, 10)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 15 Dorks of Destiny", 5, 15)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 20 Dorks of Destiny", 10, 20)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 25 Dorks of Destiny", 15, 25)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 30 Dorks of Destiny", 20, 30)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 35 Dorks of Destiny", 25, 35)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 40 Dorks of Destiny", 30, 40)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 45 Dorks of Destiny", 40, 45)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 50 Dorks of Destiny", 50, 50)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit 60 Dorks of Destiny", 60, 60)); a++;
        heroGod.achievementData.Add(new AchievementData(heroGod.groupId, a, "Recruit all 69 Dorks of Destiny", 100, 69)); a++;
        GM.achievementData.Add(heroGod);

        // Hire rare adventurer
        a = 0;
        // Group 505 has nine tiers, and every one grants only heroHireCost 1.01 with fourth value
        // 0. Thresholds run from 1 to 9 while the index a runs from 0 to 8, so each threshold is
        // its index plus one. The descriptions climb the rarity names one per step, from common to
        // awesome. The icon is the heroRarity modifier icon.
        AchievementGroupData hireRare = new AchievementGroupData(505, "Uncommonly Rare Legends", false, Feature.none, Unlocks.none);
        hireRare.icon = CustomFunx.GetGlobalModIcon(GlobalModTypes.heroRarity);
        // All nine tiers name the same heroHireCost 1.01, so this group lists that modifier nine
        // separate times.
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire a common or rarer hero", 0, 1, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire an uncommon or rarer hero", 0, 2, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire a rare or rarer hero", 0, 3, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire an uber or rarer hero", 0, 4, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        // Midpoint of the rarity climb: threshold 5 is the fifth name, epic, at index 4.
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire an epic or rarer hero", 0, 5, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire a legendary or rarer hero", 0, 6, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire a mythic or rarer hero", 0, 7, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire a divine or rarer hero", 0, 8, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        // Threshold 9 goes with awesome. It is the only description in this group without an "or
        // rarer" clause, because no higher name follows in the list.
        hireRare.achievementData.Add(new AchievementData(hireRare.groupId, a, "Hire an awesome hero", 0, 9, 0, GlobalModTypes.heroHireCost, 1.01)); a++;
        GM.achievementData.Add(hireRare);


        // Hero level
        a = 0;
        // Group 510 checks the highest level reached on any one hero. Twelve tiers go from 10 to
        // 50 in steps of five, then 60, 75 and 100. Fourth values run from 1 to 100 and there are
        // no modifiers. The icon is the xpHero modifier icon from CustomFunx.GetGlobalModIcon.
        AchievementGroupData heroLevel = new AchievementGroupData(510, "Level it Like its Hot", false, Feature.none, Unlocks.none);
        heroLevel.icon = CustomFunx.GetGlobalModIcon(GlobalModTypes.xpHero);

        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 10 on any hero", 1, 10)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 15 on any hero", 2, 15)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 20 on any hero", 3, 20)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 25 on any hero", 5, 25)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 30 on any hero", 10, 30)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 35 on any hero", 15, 35)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 40 on any hero", 20, 40)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 45 on any hero", 25, 45)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 50 on any hero", 35, 50)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 60 on any hero", 50, 60)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 75 on any hero", 75, 75)); a++;
        heroLevel.achievementData.Add(new AchievementData(heroLevel.groupId, a, "Reach level 100 on any hero", 100, 100)); a++;
        GM.achievementData.Add(heroLevel);

        // Hero Class levels
        a = 0;
        // Group 530 sums Noob class levels over all heroes, from 10 to 250. Every third tier, at
        // indices 2, 5 and 8 (30, 60 and 130 levels), swaps the fourth value for xpClass 1.1. The
        // icon path ends in Classes/0.
        AchievementGroupData heroClass = new AchievementGroupData(530, "The Noob is Strong With This One", false, Feature.none, Unlocks.none);
        heroClass.icon = Resources.Load<Sprite>("Icons/Classes/0");
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 10 combined Noob class levels across all heroes", 1, 10)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 20 combined Noob class levels across all heroes", 5, 20)); a++;
        // xpClass is given as 1.1, which as a double is the same value as the 1.10 written on
        // other tiers.
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 30 combined Noob class levels across all heroes", 0, 30, 0, GlobalModTypes.xpClass, 1.1)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 40 combined Noob class levels across all heroes", 10, 40)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 50 combined Noob class levels across all heroes", 15, 50)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 60 combined Noob class levels across all heroes", 0, 60, 0, GlobalModTypes.xpClass, 1.1)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 75 combined Noob class levels across all heroes", 20, 75)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 100 combined Noob class levels across all heroes", 25, 100)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 130 combined Noob class levels across all heroes", 0, 130, 0, GlobalModTypes.xpClass, 1.1)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 165 combined Noob class levels across all heroes", 40, 165)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 205 combined Noob class levels across all heroes", 50, 205)); a++;
        heroClass.achievementData.Add(new AchievementData(heroClass.groupId, a, "Have 250 combined Noob class levels across all heroes", 75, 250)); a++;
        GM.achievementData.Add(heroClass);

        // Activity Levels and stuff
        a = 0;
        // Group 600 measures activity levels on a single hero with two numbers. The fifth argument
        // is the activity level and the sixth is the number of activities at that level. Most
        // tiers use the nine-argument form ending in an empty string and pass GlobalModTypes.none
        // with 0 when they grant no modifier.
        AchievementGroupData eraConnoisseur = new AchievementGroupData(600, "It's Good to Have Hobbies", false, Feature.none, Unlocks.none);
        eraConnoisseur.icon = Resources.Load<Sprite>("Icons/Activities/activity");
        // In the first tier, threshold 10 and sixth value 2 are the description's level 10 on 2
        // activities. Fourth value 5 is the tier's only reward value, since the modifier slot
        // holds none.
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 10 on 2 activities with the same hero", 5, 10, 2, GlobalModTypes.none, 0, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 10 on 4 activities with the same hero", 10, 10, 4, GlobalModTypes.none, 0, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 10 on 6 activities with the same hero", 0, 10, 6, GlobalModTypes.xpActivity, 1.05, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 10 on 10 activities with the same hero", 15, 10, 10, GlobalModTypes.none, 0, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 10 on 15 activities with the same hero", 0, 10, 15, GlobalModTypes.xpActivity, 1.05, "")); a++;
        // Tiers are ordered by level first and activity count second. So the sixth value falls
        // from 15 back to 4 here, when the level steps from 10 to 15. Neither number on its own
        // rises across the whole group.
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 15 on 4 activities with the same hero", 20, 15, 4, GlobalModTypes.none, 0, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 15 on 10 activities with the same hero", 0, 15, 10, GlobalModTypes.xpActivity, 1.05, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 15 on 15 activities with the same hero", 25, 15, 15, GlobalModTypes.none, 0, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 20 on 4 activities with the same hero", 0, 20, 4, GlobalModTypes.xpActivity, 1.05, "")); a++;
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 20 on 10 activities with the same hero", 30, 20, 10, GlobalModTypes.none, 0, "")); a++;
        // xpActivity 1.05 is granted five times, at indices 2, 4, 6, 8 and 10, alternating with
        // the fourth-value tiers.
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 20 on 15 activities with the same hero", 0, 20, 15, GlobalModTypes.xpActivity, 1.05, "")); a++;
        // all 18
        eraConnoisseur.achievementData.Add(new AchievementData(eraConnoisseur.groupId, a, "Reach level 25 on 18 activities with the same hero", 100, 25, 18)); a++;
        // The last tier, level 25 on 18 activities, uses the shorter six-argument form. It passes
        // fourth value 100, threshold 25 and sixth value 18, leaving out the modifier and string
        // arguments the tiers above pass explicitly.
        GM.achievementData.Add(eraConnoisseur);

        // DPS and stuff
        a = 0;
        // Group 640 compares a hero's DPS at the end of a combat longer than ten seconds, by its
        // descriptions, with twelve thresholds from 5 to 10,000. Because the thresholds are rates,
        // they stay much smaller than those of the count-based groups.
        AchievementGroupData dpses = new AchievementGroupData(640, "Dumb Person Situation", false, Feature.none, Unlocks.none);
        dpses.icon = Resources.Load<Sprite>("Icons/Stats/damage");
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 5", 1, 5)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 15", 3, 15)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 30", 5, 30)); a++;
        // The ten-argument form takes fourth value 0, no modifier (none, 0), an empty string and a
        // trailing 1000001. This tier carries neither a fourth value nor a modifier; only the
        // trailing number sets it apart. Groups 720 and 100050 pass the same trailing 1000001.
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 50", 0, 50, 0, GlobalModTypes.none, 0, "", 1000001)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 100", 10, 100)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 200", 20, 200)); a++;
        // damageAll 1.01 is the only GlobalModTypes grant in this group. Its other tiers carry
        // fourth values from 1 to 100.
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 500", 0, 500, 0, GlobalModTypes.damageAll, 1.01)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 1,000", 30, 1000)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 2,000", 40, 2000)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 3,000", 50, 3000)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 5,000", 75, 5000)); a++;
        dpses.achievementData.Add(new AchievementData(dpses.groupId, a, "End >10 second combat with a hero's DPS exceeding 10,000", 100, 10000)); a++;
        GM.achievementData.Add(dpses);

        // Remulletation
        a = 0;
        // Group 700 counts remulletations of one hero, from 1 to 40, and is tagged
        // Unlocks.prestige. Its modifier tiers grant prestigePoints 1.05 once, at 7, and
        // trialDifficulty 0.9 three times, at 13, 20 and 30. The first tier's fourth value is
        // already 5.
        AchievementGroupData feelingNew = new AchievementGroupData(700, "Child-like Wonder", false, Feature.none, Unlocks.prestige);

        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate a hero", 5, 1)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 2 times", 7, 2)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 3 times", 10, 3)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 5 times", 15, 5)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 7 times", 0, 7, 0, GlobalModTypes.prestigePoints, 1.05)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 10 times", 20, 10)); a++;
        // trialDifficulty takes 0.9 here, below 1, while group 710 grants the same modifier with
        // 1.02. This method passes each number through as written, with no check on which side of
        // 1 it falls.
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 13 times", 0, 13, 0, GlobalModTypes.trialDifficulty, 0.9)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 16 times", 25, 16)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 20 times", 0, 20, 0, GlobalModTypes.trialDifficulty, 0.9)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 25 times", 30, 25)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 30 times", 0, 30, 0, GlobalModTypes.trialDifficulty, 0.9)); a++;
        feelingNew.achievementData.Add(new AchievementData(feelingNew.groupId, a, "Remulletate the same hero 40 times", 100, 40)); a++;
        GM.achievementData.Add(feelingNew);

        a = 0;
        // Group 710 is also tagged Unlocks.prestige and measures the points earned from one
        // remulletation, from 500 to 10,000. Its grants are one research unlock, prestigePoints
        // 1.05 (also granted in group 700) and trialDifficulty 1.02 twice.
        AchievementGroupData TonsaPoints = new AchievementGroupData(710, "Prestige-arama", false, Feature.none, Unlocks.prestige);
        TonsaPoints.icon = Resources.Load<Sprite>("Icons/Resources/prestigePoint");
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 500 points from a single remulletation", 5, 500)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 1,000 points from a single remulletation", 7, 1000)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 1,500 points from a single remulletation", 10, 1500)); a++;
        // This nine-argument tier passes GlobalModTypes.unlock, number 0 and a display text. The
        // text is the only thing here that says what is unlocked. The 400-equipment tier of group
        // 2150 uses the same text, and group 8050 uses a different one.
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 2,222 points from a single remulletation", 0, 2222, 0, GlobalModTypes.unlock, 0, "Unlocks a new Research Project!")); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 3,000 points from a single remulletation", 15, 3000)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 3,500 points from a single remulletation", 20, 3500)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 4,000 points from a single remulletation", 0, 4000, 0, GlobalModTypes.prestigePoints, 1.05)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 5,000 points from a single remulletation", 25, 5000)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 6,000 points from a single remulletation", 0, 6000, 0, GlobalModTypes.trialDifficulty, 1.02)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 7,000 points from a single remulletation", 30, 7000)); a++;
        // Second trialDifficulty 1.02 in this group; the first is at 6,000 points. Both are on the
        // opposite side of 1 from group 700's 0.9.
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 8,000 points from a single remulletation", 0, 8000, 0, GlobalModTypes.trialDifficulty, 1.02)); a++;
        TonsaPoints.achievementData.Add(new AchievementData(TonsaPoints.groupId, a, "Earn 10,000 points from a single remulletation", 100, 10000)); a++;
        GM.achievementData.Add(TonsaPoints);

        // Hidden Remulletation 
        a = 0;
        // Group 720 is created with the flag true, keeps Unlocks.prestige and has exactly one
        // tier. Its icon path ends in Numbers/0.
        AchievementGroupData noUpgradePerformance = new AchievementGroupData(720, "Well, That Was Pointless", true, Feature.none, Unlocks.prestige);
        noUpgradePerformance.icon = Resources.Load<Sprite>("Icons/Numbers/0");
        // The only tier has threshold 1 and fourth value 0, names no modifier, and ends with the
        // trailing 1000001 also used in groups 640 and 100050.
        noUpgradePerformance.achievementData.Add(new AchievementData(noUpgradePerformance.groupId, a, "Remulletate while spending zero points on upgrades", 0, 1, 0, GlobalModTypes.none, 0, "", 1000001)); a++;
        GM.achievementData.Add(noUpgradePerformance);

        // overworld completions
        a = 0;
        // Group 1050 counts completions of one overworld map. Thresholds run 20, 40, 60, 80 and
        // 100, then 150, 200, 250, 500, 1,000, 2,000 and 5,000. Fourth values go from 1 to 50 and
        // there is no modifier.
        AchievementGroupData overworldsFueled = new AchievementGroupData(1050, "Again and Again and Again", false, Feature.none, Unlocks.none);
        overworldsFueled.icon = Resources.Load<Sprite>("Maps/Types/overworld");
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 20 times", 1, 20)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 40 times", 2, 40)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 60 times", 3, 60)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 80 times", 5, 80)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 100 times", 7, 100)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 150 times", 10, 150)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 200 times", 15, 200)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 250 times", 20, 250)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 500 times", 25, 500)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 1,000 times", 30, 1000)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 2,000 times", 40, 2000)); a++;
        overworldsFueled.achievementData.Add(new AchievementData(overworldsFueled.groupId, a, "Complete the same overworld map 5,000 times", 50, 5000)); a++;
        GM.achievementData.Add(overworldsFueled);

        // dungeon completions
        a = 0;
        // Group 1060 counts completions of one dungeon, from 2 to 150. dungeonCooldown 1.20 is
        // granted three times, at 10, 20 and 45, with fourth-value tiers between them that reach
        // 50.
        AchievementGroupData dirtyDungeonsFueled = new AchievementGroupData(1060, "Dirty Dungeons Done Dirt Cheap", false, Feature.none, Unlocks.none);
        dirtyDungeonsFueled.icon = Resources.Load<Sprite>("Maps/Types/dungeon");
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 2 times", 1, 2)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 5 times", 2, 5)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 10 times", 0,10, 0, GlobalModTypes.dungeonCooldown, 1.20)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 15 times", 5, 15)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 20 times", 0, 20, 0, GlobalModTypes.dungeonCooldown, 1.20)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 25 times", 15, 25)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 35 times", 20, 35)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 45 times", 0, 45, 0, GlobalModTypes.dungeonCooldown, 1.20)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 60 times", 30, 60)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 75 times", 35, 75)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 100 times", 40, 100)); a++;
        dirtyDungeonsFueled.achievementData.Add(new AchievementData(dirtyDungeonsFueled.groupId, a, "Complete the same dungeon 150 times", 50, 150)); a++;
        GM.achievementData.Add(dirtyDungeonsFueled);

        // dungeon tiles explored
        a = 0;
        // Group 1061 counts dungeon and tunnel tiles explored, from 50 to 15,000. It mixes two
        // event modifiers: dungeonEventSuccess at 250 and 3,500, and dungeonEventFailRedux at
        // 1,000. Groups 1062 and 1063 each grant one of the two. The icon path ends in
        // DungeonTiles/15.
        AchievementGroupData deepDungeonDweeble = new AchievementGroupData(1061, "Dirty Dungeon Depths", false, Feature.none, Unlocks.none);
        deepDungeonDweeble.icon = Resources.Load<Sprite>("Maps/DungeonTiles/15");
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 50 dungeon / tunnel tiles", 1, 50)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 100 dungeon / tunnel tiles", 2, 100)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 250 dungeon / tunnel tiles", 0, 250, 0, GlobalModTypes.dungeonEventSuccess, 1.05)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 500 dungeon / tunnel tiles", 5, 500)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 1,000 dungeon / tunnel tiles", 0, 1000, 0, GlobalModTypes.dungeonEventFailRedux, 1.05)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 1,600 dungeon / tunnel tiles", 15, 1600)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 2,500 dungeon / tunnel tiles", 20, 2500)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 3,500 dungeon / tunnel tiles", 0, 3500, 0, GlobalModTypes.dungeonEventSuccess, 1.05)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 5,000 dungeon / tunnel tiles", 30, 5000)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 7,000 dungeon / tunnel tiles", 35, 7000)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 10,000 dungeon / tunnel tiles", 40, 10000)); a++;
        deepDungeonDweeble.achievementData.Add(new AchievementData(deepDungeonDweeble.groupId, a, "Explore 15,000 dungeon / tunnel tiles", 50, 15000)); a++;
        GM.achievementData.Add(deepDungeonDweeble);

        // event success
        a = 0;
        // Group 1062 counts successful dungeon or tunnel events, from 25 to 10,000. All three of
        // its modifier tiers, at 125, 1,000 and 3,500, grant dungeonEventSuccess 1.05. No icon is
        // set.
        AchievementGroupData avoidDisaster = new AchievementGroupData(1062, "Good Burger Decisions", false, Feature.none, Unlocks.none);
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 25 dungeon / tunnel events", 1, 25)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 50 dungeon / tunnel events", 2, 50)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 125 dungeon / tunnel events", 0, 125, 0, GlobalModTypes.dungeonEventSuccess, 1.05)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 250 dungeon / tunnel events", 5, 250)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 500 dungeon / tunnel events", 10, 500)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 1,000 dungeon / tunnel events", 0, 1000, 0, GlobalModTypes.dungeonEventSuccess, 1.05)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 1,600 dungeon / tunnel events", 20, 1600)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 2,500 dungeon / tunnel events", 30, 2500)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 3,500 dungeon / tunnel events", 0, 3500, 0, GlobalModTypes.dungeonEventSuccess, 1.05)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 5,000 dungeon / tunnel events", 35, 5000)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 7,000 dungeon / tunnel events", 40, 7000)); a++;
        avoidDisaster.achievementData.Add(new AchievementData(avoidDisaster.groupId, a, "Receive a successful result in 10,000 dungeon / tunnel events", 50, 10000)); a++;
        GM.achievementData.Add(avoidDisaster);

        a = 0;
        // Group 1063 counts failed events in the same twelve-tier shape as group 1062, from 20 to
        // 8,000. Its three modifier tiers, at 100, 800 and 3,000, grant dungeonEventFailRedux 1.05
        // instead of the success modifier. No icon is set.
        AchievementGroupData inevitableDisaster = new AchievementGroupData(1063, "Bad Decisions at Ridgemont High", false, Feature.none, Unlocks.none);
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 20 dungeon / tunnel events", 1, 20)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 40 dungeon / tunnel events", 2, 40)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 100 dungeon / tunnel events", 0, 100, 0, GlobalModTypes.dungeonEventFailRedux, 1.05)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 200 dungeon / tunnel events", 5, 200)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 400 dungeon / tunnel events", 10, 400)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 800 dungeon / tunnel events", 0, 800, 0, GlobalModTypes.dungeonEventFailRedux, 1.05)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 1,300 dungeon / tunnel events", 20, 1300)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 2,000 dungeon / tunnel events", 30, 2000)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 3,000 dungeon / tunnel events", 0, 3000, 0, GlobalModTypes.dungeonEventFailRedux, 1.05)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 4,200 dungeon / tunnel events", 35, 4200)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 6,000 dungeon / tunnel events", 40, 6000)); a++;
        inevitableDisaster.achievementData.Add(new AchievementData(inevitableDisaster.groupId, a, "Fail 8,000 dungeon / tunnel events", 50, 8000)); a++;
        GM.achievementData.Add(inevitableDisaster);

        // Secret maps
        a = 0;
        // Group 1070 counts completions of one secret map, from 2 to 75. Its three modifiers
        // differ: portalKnowledge 1.02, secretMapTravelSpeed 1.05 and secretMapEnemyNerf 0.95. The
        // last is one of the few modifier numbers in this method below 1.
        AchievementGroupData secretSour = new AchievementGroupData(1070, "Secret Land Secrets", false, Feature.none, Unlocks.none);
        secretSour.icon = Resources.Load<Sprite>("Maps/Types/secret");
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 2 times", 1, 2)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 4 times", 2, 4)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 7 times", 0, 7, 0, GlobalModTypes.portalKnowledge, 1.02)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 10 times", 5, 10)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 15 times", 0, 15, 0, GlobalModTypes.secretMapTravelSpeed, 1.05)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 20 times", 15, 20)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 25 times", 20, 25)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 30 times", 0, 30, 0, GlobalModTypes.secretMapEnemyNerf, 0.95)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 35 times", 30, 35)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 40 times", 35, 40)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 50 times", 40, 50)); a++;
        secretSour.achievementData.Add(new AchievementData(secretSour.groupId, a, "Complete the same secret map 75 times", 50, 75)); a++;
        GM.achievementData.Add(secretSour);

        // Infinity portal achievements
        a = 0;
        // Group 1500 is tagged Unlocks.infinityPortals and tracks the highest infinity-portal wave
        // completed, from 5 to 100. It grants infPortalCooldown 1.05 at wave 15 and
        // infPortalEnemyGrowth 1.02 at wave 60.
        AchievementGroupData infinitePortals = new AchievementGroupData(1500, "Probing Infinity", false, Feature.none, Unlocks.infinityPortals);
        infinitePortals.icon = Resources.Load<Sprite>("Maps/Types/infinity");
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 5 in an infinity portal", 1, 5)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 10 in an infinity portal", 5, 10)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 15 in an infinity portal", 0, 15, 0, GlobalModTypes.infPortalCooldown, 1.05)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 20 in an infinity portal", 10, 20)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 30 in an infinity portal", 15, 30)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 40 in an infinity portal", 20, 40)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 50 in an infinity portal", 25, 50)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 60 in an infinity portal", 0, 60, 0, GlobalModTypes.infPortalEnemyGrowth, 1.02)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 70 in an infinity portal", 30, 70)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 80 in an infinity portal", 35, 80)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 90 in an infinity portal", 40, 90)); a++;
        infinitePortals.achievementData.Add(new AchievementData(infinitePortals.groupId, a, "Complete wave 100 in an infinity portal", 50, 100)); a++;
        GM.achievementData.Add(infinitePortals);

        a = 0;
        // Group 1510 has the same Unlocks.infinityPortals tag. It grants the same two
        // infinity-portal modifiers as group 1500, with the same numbers and in the same order. No
        // icon is set.
        AchievementGroupData infiniteKills = new AchievementGroupData(1510, "Infinite Kills", false, Feature.none, Unlocks.infinityPortals);
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 50 enemies in infinity portals", 1, 300)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 125 enemies in infinity portals", 5, 600)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 250 enemies in infinity portals", 10, 1200)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 500 enemies in infinity portals", 0, 1800, 0, GlobalModTypes.infPortalCooldown, 1.05)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 750 enemies in infinity portals", 15, 2700)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 1,000 enemies in infinity portals", 20, 3600)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 1,500 enemies in infinity portals", 25, 4500)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 2,000 enemies in infinity portals", 30, 5400)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 3,000 enemies in infinity portals", 0, 7200, 0, GlobalModTypes.infPortalEnemyGrowth, 1.02)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 5,000 enemies in infinity portals", 35, 9000)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 10,000 enemies in infinity portals", 40, 12000)); a++;
        infiniteKills.achievementData.Add(new AchievementData(infiniteKills.groupId, a, "Kill 20,000 enemies in infinity portals", 50, 18000)); a++;
        GM.achievementData.Add(infiniteKills);

        // Inventory related
        // Use items in combat
        a = 0;
        // Group 2100 counts items used in combat, from 10 to 50,000. The first two tiers both
        // carry fourth value 1. itemEffectiveness 1.02, at 1,000 items, is the group's only
        // modifier. No icon is set.
        AchievementGroupData useItems = new AchievementGroupData(2100, "You're Just a User", false, Feature.none, Unlocks.none);
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 10 items in combat", 1, 10)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 100 items in combat", 1, 100)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 500 items in combat", 2, 500)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 1,000 items in combat", 0, 1000, 0, GlobalModTypes.itemEffectiveness, 1.02)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 2,500 items in combat", 5, 2500)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 5,000 items in combat", 10, 5000)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 7,500 items in combat", 15, 7500)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 10,000 items in combat", 20, 10000)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 12,500 items in combat", 25, 12500)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 15,000 items in combat", 30, 15000)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 25,000 items in combat", 35, 25000)); a++;
        useItems.achievementData.Add(new AchievementData(useItems.groupId, a, "Use 50,000 items in combat", 50, 50000)); a++;
        GM.achievementData.Add(useItems);

        // Amass equipment
        a = 0;
        // Group 2150 counts equipment pieces found, from 25 to 50,000. Besides fourth-value tiers
        // it holds a research unlock at 400 and two equipQuality 1.05 grants, at 800 and 5,000.
        AchievementGroupData findEquip = new AchievementGroupData(2150, "There Can Be Only One... Million", false, Feature.none, Unlocks.none);
        findEquip.icon = Resources.Load<Sprite>("Icons/Items/Equipment/160");
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 25 pieces of equipment", 1, 25)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 50 pieces of equipment", 2, 50)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 100 pieces of equipment", 3, 100)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 200 pieces of equipment", 4, 200)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 400 pieces of equipment", 0, 400, 0, GlobalModTypes.unlock, 0, "Unlocks a new Research Project!")); a++;
        // The only tier in the method with both a nonzero fourth value (5) and a modifier
        // (equipQuality 1.05), so it carries both kinds of value at once.
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 800 pieces of equipment", 5, 800, 0, GlobalModTypes.equipQuality, 1.05)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 1,500 pieces of equipment", 10, 1500)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 2,500 pieces of equipment", 15, 2500)); a++;
        // The second equipQuality 1.05, at 5,000 pieces, has fourth value 0, unlike the first.
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 5,000 pieces of equipment", 0, 5000, 0, GlobalModTypes.equipQuality, 1.05)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 10,000 pieces of equipment", 25, 10000)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 20,000 pieces of equipment", 30,20000)); a++;
        findEquip.achievementData.Add(new AchievementData(findEquip.groupId, a, "Find 50,000 pieces of equipment", 50, 50000)); a++;
        GM.achievementData.Add(findEquip);

        // Vials of Farts achievement
        a = 0;
        // Group 2200 checks the number of vials of farts owned, any rarity, from 25 to 5,000. By
        // its descriptions this is an amount held, not a lifetime count. itemDupeChance 1.05 at
        // 200 is its only modifier.
        AchievementGroupData gatherFarts = new AchievementGroupData(2200, "Fart Collector", false, Feature.none, Unlocks.none);
        gatherFarts.icon = Resources.Load<Sprite>("Icons/Items/Consumables/1000");
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 25 total vials of farts of any rarity combination", 1, 25)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 50 total vials of farts of any rarity combination", 2, 50)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 75 total vials of farts of any rarity combination", 3, 75)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 125 total vials of farts of any rarity combination", 4, 125)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 200 total vials of farts of any rarity combination", 0, 200, 0, GlobalModTypes.itemDupeChance, 1.05)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 300 total vials of farts of any rarity combination", 5, 300)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 400 total vials of farts of any rarity combination", 10, 400)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 550 total vials of farts of any rarity combination", 15, 550)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 750 total vials of farts of any rarity combination", 20, 750)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 1,000 total vials of farts of any rarity combination", 25, 1000)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 2,500 total vials of farts of any rarity combination", 30, 2500)); a++;
        gatherFarts.achievementData.Add(new AchievementData(gatherFarts.groupId, a, "Own 5,000 total vials of farts of any rarity combination", 50, 5000)); a++;
        GM.achievementData.Add(gatherFarts);

        // Amass materials
        a = 0;
        // Group 2300 counts distinct materials owned, from 25 to 500. Six of its twelve tiers
        // grant materialSlot with whole numbers: 5 at 50, 100, 150 and 200, and 10 at 300 and 400.
        // The reward tiers carry fourth values 1, 5, 5, 5, 10 and 25. The icon comes from an
        // Avatars path.
        AchievementGroupData ownMats = new AchievementGroupData(2300, "I'm a Material Girl", false, Feature.none, Unlocks.none);
        ownMats.icon = Resources.Load<Sprite>("Avatars/176");
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 25 different materials", 1, 25)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 50 different materials", 0, 50, 0, GlobalModTypes.materialSlot, 5)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 75 different materials", 5, 75)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 100 different materials", 0, 100, 0, GlobalModTypes.materialSlot, 5)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 125 different materials", 5, 125)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 150 different materials", 0, 150, 0, GlobalModTypes.materialSlot, 5)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 175 different materials", 5, 175)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 200 different materials", 0, 200, 0, GlobalModTypes.materialSlot, 5)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 250 different materials", 10, 250)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 300 different materials", 0, 300, 0, GlobalModTypes.materialSlot, 10)); a++;
        // Two materialSlot tiers sit back to back at 300 and 400, so the group ends with a single
        // fourth-value tier at 500.
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 400 different materials", 0, 400, 0, GlobalModTypes.materialSlot, 10)); a++;
        ownMats.achievementData.Add(new AchievementData(ownMats.groupId, a, "Own 500 different materials", 25, 500)); a++;
        GM.achievementData.Add(ownMats);


        // fortress achievements
        a = 0;
        // Group 3000 sets out the building-level ladder. Thresholds are 5, 10, 15, 20, 25, 30, 42,
        // 50, 60, 69, 85 and 99, with modifiers at 15 and 42 and fourth values 5, 10, 15, 20, 25,
        // 30, 40, 50, 75, 100 on the other tiers. Groups 3800, 4000, 4010, 4099, 5000, 5130, 5135,
        // 5235, 7000, 8000, 9000, 9500, 10000, 11000, 11499, 12000 and 13000 each repeat this
        // ladder as their own copy.
        AchievementGroupData rcf = new AchievementGroupData(3000, "Founding Fortresses", false, Feature.none, Unlocks.none);
        rcf.icon = Resources.Load<Sprite>("Icons/UI/Fortress/fortress");
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 5", 5, 5)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 10", 10, 10)); a++;
        // In this group both ladder modifier steps, levels 15 and 42, grant buildSpeed 1.05.
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 15", 0, 15, 0, GlobalModTypes.buildSpeed, 1.05)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 20", 15, 20)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 25", 20, 25)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 30", 25, 30)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 42", 0, 42, 0, GlobalModTypes.buildSpeed, 1.05)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 50", 30, 50)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 60", 40, 60)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 69", 50, 69)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 85", 75, 85)); a++;
        rcf.achievementData.Add(new AchievementData(rcf.groupId, a, "Reach Fortress level 99", 100, 99)); a++;
        GM.achievementData.Add(rcf);

        // upgrade to max
        a = 0;
        // Group 3500 counts buildings with all five upgrades unlocked and has eight tiers, from 1
        // to 30, so its indices stop at 7. Its first fourth value is already 10. buildEfficiency
        // 1.05, at five buildings, is the only modifier.
        AchievementGroupData upgradeToMax = new AchievementGroupData(3500, "Love It or List It", false, Feature.none, Unlocks.none);
        upgradeToMax.icon = Resources.Load<Sprite>("Icons/UI/prestige");

        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 1 building", 10, 1)); a++;
        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 3 buildings", 15, 3)); a++;
        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 5 buildings", 0, 5, 0, GlobalModTypes.buildEfficiency, 1.05)); a++;
        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 7 buildings", 20, 7)); a++;
        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 10 buildings", 25, 10)); a++;
        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 15 buildings", 30, 15)); a++;
        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 20 buildings", 35, 20)); a++;
        upgradeToMax.achievementData.Add(new AchievementData(upgradeToMax.groupId, a, "Unlock all 5 upgrades on 30 buildings", 50, 30)); a++;
        GM.achievementData.Add(upgradeToMax);

        // tavern achievements
        a = 0;
        // Group 3800 applies the ladder to the tavern level, with startingHeroStats 1.02 at both
        // modifier steps, 15 and 42.
        AchievementGroupData theDivineDrafts = new AchievementGroupData(3800, "Tavern Tribulations", false, Feature.none, Unlocks.none);
        theDivineDrafts.icon = Resources.Load<Sprite>("Icons/Buildings/Tavern");
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 5", 5, 5)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 10", 10, 10)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 15", 0, 15, 0, GlobalModTypes.startingHeroStats, 1.02)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 20", 15, 20)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 25", 20, 25)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 30", 25, 30)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 42", 0, 42, 0, GlobalModTypes.startingHeroStats, 1.02)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 50", 30, 50)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 60", 40, 60)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 69", 50, 69)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 85", 75, 85)); a++;
        theDivineDrafts.achievementData.Add(new AchievementData(theDivineDrafts.groupId, a, "Reach Tavern level 99", 100, 99)); a++;
        GM.achievementData.Add(theDivineDrafts);

        // Quests
        a = 0;
        // Group 4000 applies the ladder to the Quester's Fest level, with questRequirements 1.02
        // at 15 and 42. It is tagged Feature.none, whereas groups 250 to 252 carry Feature.quests.
        AchievementGroupData questable = new AchievementGroupData(4000, "Qualified Questing", false, Feature.none, Unlocks.none);
        questable.icon = Resources.Load<Sprite>("Icons/UI/market/quest_shop");
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 5", 5, 5)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 10", 10, 10)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 15", 0, 15, 0, GlobalModTypes.questRequirements, 1.02)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 20", 15, 20)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 25", 20, 25)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 30", 25, 30)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 42", 0, 42, 0, GlobalModTypes.questRequirements, 1.02)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 50", 30, 50)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 60", 40, 60)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 69", 50, 69)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 85", 75, 85)); a++;
        questable.achievementData.Add(new AchievementData(questable.groupId, a, "Reach Quester's Fest level 99", 100, 99)); a++;
        GM.achievementData.Add(questable);

        // Alchemist
        a = 0;
        // Group 4010 is the first tagged Feature.alchemy. It applies the ladder with alchAllCost
        // 1.02 at 15 and 42.
        AchievementGroupData alChemistry = new AchievementGroupData(4010, "Pot Calling the Kettle Vat", false, Feature.alchemy, Unlocks.none);
        alChemistry.icon = Resources.Load<Sprite>("Icons/UI/market/alchemy_vat");
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 5", 5, 5)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 10", 10, 10)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 15", 0, 15, 0, GlobalModTypes.alchAllCost, 1.02)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 20", 15, 20)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 25", 20, 25)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 30", 25, 30)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 42", 0, 42, 0, GlobalModTypes.alchAllCost, 1.02)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 50", 30, 50)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 60", 40, 60)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 69", 50, 69)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 85", 75, 85)); a++;
        alChemistry.achievementData.Add(new AchievementData(alChemistry.groupId, a, "Reach Alchemist level 99", 100, 99)); a++;
        GM.achievementData.Add(alChemistry);

        a = 0;
        // Group 4050, also Feature.alchemy, counts resources converted, from 1,000 to 50 million.
        // Five of its twelve tiers are modifier tiers at 1.10. One, at 10,000, grants vat
        // capacity. Four grant transmute and transmogrify speed and cost in an unbroken run from
        // 50,000 to 500,000.
        AchievementGroupData conversiTown = new AchievementGroupData(4050, "Conversion Therapy", false, Feature.alchemy, Unlocks.none);
        conversiTown.icon = Resources.Load<Sprite>("Icons/UI/market/alchemizer");
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 1,000 resources into something else", 1, 1000)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 5,000 resources into something else", 1, 5000)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 10,000 resources into something else", 0, 10000, 0, GlobalModTypes.alchMaxVatCapacity, 1.10)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 25,000 resources into something else", 2, 25000)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 50,000 resources into something else", 0, 50000, 0, GlobalModTypes.alchTransmuteSpeed, 1.10)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 100,000 resources into something else", 0, 100000, 0, GlobalModTypes.alchTransmuteCost, 1.10)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 250,000 resources into something else", 0, 250000, 0, GlobalModTypes.alchTransmogrifySpeed, 1.10)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 500,000 resources into something else", 0, 500000, 0, GlobalModTypes.alchTransmogrifyCost, 1.10)); a++;
        // Fourth values resume at 1 million with 5 and rise only to 20 at 50 million, well below
        // the 50 to 100 that most groups reach.
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 1,000,000 resources into something else", 5, 1000000)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 2,500,000 resources into something else", 10, 2500000)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 10,000,000 resources into something else", 15, 10000000)); a++;
        conversiTown.achievementData.Add(new AchievementData(conversiTown.groupId, a, "Convert 50,000,000 resources into something else", 20, 50000000)); a++;
        GM.achievementData.Add(conversiTown);

        // Armory achievements
        a = 0;
        // Group 5130 applies the ladder to the Armory under Feature.armory, with armorerCostRedux
        // 1.04 at 15 and 42.
        AchievementGroupData armorAllAbout = new AchievementGroupData(5130, "Armoiry Armory Armoire", false, Feature.armory, Unlocks.none);
        armorAllAbout.icon = Resources.Load<Sprite>("Icons/Buildings/Armory");
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 5", 5, 5)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 10", 10, 10)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 15", 0, 15, 0, GlobalModTypes.armorerCostRedux, 1.04)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 20", 15, 20)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 25", 20, 25)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 30", 25, 30)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 42", 0, 42, 0, GlobalModTypes.armorerCostRedux, 1.04)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 50", 30, 50)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 60", 40, 60)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 69", 50, 69)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 85", 75, 85)); a++;
        armorAllAbout.achievementData.Add(new AchievementData(armorAllAbout.groupId, a, "Reach Armory level 99", 100, 99)); a++;
        GM.achievementData.Add(armorAllAbout);

        // Apothecary achievements
        a = 0;
        // Group 5135 is the first Feature.apothecary group. It applies the ladder with
        // apothCreditBonus 1.05 at 15 and 42. Group 5140 grants the same modifier at 2,500
        // credits.
        AchievementGroupData totallyRadicalSpecimens = new AchievementGroupData(5135, "Carry an Apothecary Canary", false, Feature.apothecary, Unlocks.none);
        totallyRadicalSpecimens.icon = Resources.Load<Sprite>("Icons/Buildings/Apothecary");
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 5", 5, 5)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 10", 10, 10)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 15", 0, 15, 0, GlobalModTypes.apothCreditBonus, 1.05)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 20", 15, 20)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 25", 20, 25)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 30", 25, 30)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 42", 0, 42, 0, GlobalModTypes.apothCreditBonus, 1.05)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 50", 30, 50)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 60", 40, 60)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 69", 50, 69)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 85", 75, 85)); a++;
        totallyRadicalSpecimens.achievementData.Add(new AchievementData(totallyRadicalSpecimens.groupId, a, "Reach Apothecary level 99", 100, 99)); a++;
        GM.achievementData.Add(totallyRadicalSpecimens);

        a = 0;
        // Group 5140 checks the balance of market credits held, from 100 to 5 million, and is
        // tagged Feature.alchemy. Its icon comes from
        // CustomFunx.GetResourceSprite(ResourceType.marketCredits). Its two modifiers are
        // apothCreditBonus 1.05 and bazaarPurchSelection with the whole number 1.
        AchievementGroupData extraCreditsYouDidntEven = new AchievementGroupData(5140, "Extra Credit", false, Feature.alchemy, Unlocks.none);
        extraCreditsYouDidntEven.icon = CustomFunx.GetResourceSprite(ResourceType.marketCredits);
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 100 or more market credits", 1, 100)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 1,000 or more market credits", 2, 1000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 2,500 or more market credits", 0, 2500, 0, GlobalModTypes.apothCreditBonus, 1.05)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 5,000 or more market credits", 5, 5000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 10,000 or more market credits", 10, 10000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 25,000 or more market credits", 0, 25000, 0, GlobalModTypes.bazaarPurchSelection, 1)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 50,000 or more market credits", 15, 50000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 100,000 or more market credits", 20, 100000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 250,000 or more market credits", 25, 250000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 500,000 or more market credits", 30, 500000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 1,000,000 or more market credits", 35, 1000000)); a++;
        extraCreditsYouDidntEven.achievementData.Add(new AchievementData(extraCreditsYouDidntEven.groupId, a, "Have 5,000,000 or more market credits", 50, 5000000)); a++;
        GM.achievementData.Add(extraCreditsYouDidntEven);

        a = 0;
        // Group 5150 is the only group with negative thresholds: -1, -10, -100, -1,000, -10,000
        // and -25,000, each further below zero than the last. It has six tiers and no icon. Its
        // two modifier tiers grant apothStockQty and apothBrewSpeed at 1.10.
        AchievementGroupData lilDebbie = new AchievementGroupData(5150, "I Like Big Debts", false, Feature.apothecary, Unlocks.none);
        // The threshold parameter of the five-argument form accepts negative values as well as the
        // long values of group 5. The first two tiers, -1 and -10, both carry fourth value 1.
        lilDebbie.achievementData.Add(new AchievementData(lilDebbie.groupId, a, "Have negative market credits", 1, -1)); a++;
        lilDebbie.achievementData.Add(new AchievementData(lilDebbie.groupId, a, "Have negative 10 market credits", 1, -10)); a++;
        lilDebbie.achievementData.Add(new AchievementData(lilDebbie.groupId, a, "Have negative 100 market credits", 0, -100, 0, GlobalModTypes.apothStockQty, 1.10)); a++;
        lilDebbie.achievementData.Add(new AchievementData(lilDebbie.groupId, a, "Have negative 1000 market credits", 5, -1000)); a++;
        lilDebbie.achievementData.Add(new AchievementData(lilDebbie.groupId, a, "Have negative 10,000 market credits", 10, -10000)); a++;
        lilDebbie.achievementData.Add(new AchievementData(lilDebbie.groupId, a, "Have negative 25,000 market credits", 0, -25000, 0, GlobalModTypes.apothBrewSpeed, 1.10)); a++;
        GM.achievementData.Add(lilDebbie);

        a = 0;
        // Group 5160 counts items bought from the apothecary, from 100 to 125,000.
        // apothPurchDiscount 1.10 is at 1,000 and apothDistillEff 1.05 at 10,000; fourth values
        // run from 1 to 50.
        AchievementGroupData hoarder = new AchievementGroupData(5160, "I Hoarded Before it Was Cool", false, Feature.apothecary, Unlocks.none);
        hoarder.icon = Resources.Load<Sprite>("Icons/UI/apothecary/purchase");
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 100 items from the apothecary", 1, 100)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 250 items from the apothecary", 3, 250)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 500 items from the apothecary", 5, 500)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 1,000 items from the apothecary", 0, 1000, 0, GlobalModTypes.apothPurchDiscount, 1.10)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 2,500 items from the apothecary", 10, 2500)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 5,000 items from the apothecary", 15, 5000)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 10,000 items from the apothecary", 0, 10000, 0, GlobalModTypes.apothDistillEff, 1.05)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 20,000 items from the apothecary", 20, 20000)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 35,000 items from the apothecary", 25, 35000)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 55,000 items from the apothecary", 30, 55000)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 80,000 items from the apothecary", 35, 80000)); a++;
        hoarder.achievementData.Add(new AchievementData(hoarder.groupId, a, "Buy 125,000 items from the apothecary", 50, 125000)); a++;
        GM.achievementData.Add(hoarder);

        a = 0;
        // Group 5190 counts items stored with the apothecary, with thresholds 50, 100, 200, 400,
        // 700, 1,100, 1,600, 2,200, 3,000, 4,000, 5,000 and 10,000. Its modifiers are
        // apothStorgeSpace at 400 and apothStorageCost at 1,600, both 1.10.
        AchievementGroupData storageSpace = new AchievementGroupData(5190, "Can't Have Too Much Storage", false, Feature.apothecary, Unlocks.none);
        storageSpace.icon = Resources.Load<Sprite>("Icons/UI/apothecary/locker");
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 50 items with the apothecary", 1, 50)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 100 items with the apothecary", 3, 100)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 200 items with the apothecary", 5, 200)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 400 items with the apothecary", 0, 400, 0, GlobalModTypes.apothStorgeSpace, 1.10)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 700 items with the apothecary", 10, 700)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 1,100 items with the apothecary", 15, 1100)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 1,600 items with the apothecary", 0, 1600, 0, GlobalModTypes.apothStorageCost, 1.10)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 2,200 items with the apothecary", 20, 2200)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 3,000 items with the apothecary", 25, 3000)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 4,000 items with the apothecary", 30, 4000)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 5,000 items with the apothecary", 35, 5000)); a++;
        storageSpace.achievementData.Add(new AchievementData(storageSpace.groupId, a, "Store 10,000 items with the apothecary", 50, 10000)); a++;
        GM.achievementData.Add(storageSpace);

        a = 0;
        // Group 5210 reuses the thresholds and fourth values of groups 5190 and 5230 (1, 3, 5,
        // mod, 10, 15, mod, 20, 25, 30, 35, 50). Its modifiers are apothBrewCost 1.10 and
        // apothUpgradePoints with the whole number 2. No icon is set.
        AchievementGroupData concentratorRules = new AchievementGroupData(5210, "Concentration Nation", false, Feature.apothecary, Unlocks.none);
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 50 items with the apothecary", 1, 50)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 100 items with the apothecary", 3, 100)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 200 items with the apothecary", 5, 200)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 400 items with the apothecary", 0, 400, 0, GlobalModTypes.apothBrewCost, 1.10)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 700 items with the apothecary", 10, 700)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 1,100 items with the apothecary", 15, 1100)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 1,600 items with the apothecary", 0, 1600, 0, GlobalModTypes.apothUpgradePoints, 2)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 2,200 items with the apothecary", 20, 2200)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 3,000 items with the apothecary", 25, 3000)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 4,000 items with the apothecary", 30, 4000)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 5,000 items with the apothecary", 35, 5000)); a++;
        concentratorRules.achievementData.Add(new AchievementData(concentratorRules.groupId, a, "Concentrate 10,000 items with the apothecary", 50, 10000)); a++;
        GM.achievementData.Add(concentratorRules);

        a = 0;
        // Group 5230 has the same thresholds and fourth values once more. Both of its modifier
        // tiers grant apothBrewSpeed 1.10, the modifier group 5150 also grants at -25,000 credits.
        AchievementGroupData wORTHERE = new AchievementGroupData(5230, "Good to the Last Drop", false, Feature.apothecary, Unlocks.none);
        wORTHERE.icon = Resources.Load<Sprite>("Icons/UI/apothecary/brew");
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 50 items with the apothecary", 1, 50)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 100 items with the apothecary", 3, 100)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 200 items with the apothecary", 5, 200)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 400 items with the apothecary", 0, 400, 0, GlobalModTypes.apothBrewSpeed, 1.10)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 700 items with the apothecary", 10, 700)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 1,100 items with the apothecary", 15, 1100)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 1,600 items with the the apothecary", 0, 1600, 0, GlobalModTypes.apothBrewSpeed, 1.10)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 2,200 items with the apothecary", 20, 2200)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 3,000 items with the apothecary", 25, 3000)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 4,000 items with the apothecary", 30, 4000)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 5,000 items with the apothecary", 35, 5000)); a++;
        wORTHERE.achievementData.Add(new AchievementData(wORTHERE.groupId, a, "Brew 10,000 items with the apothecary", 50, 10000)); a++;
        GM.achievementData.Add(wORTHERE);

        a = 0;
        // Group 5235, the first Feature.bazaar group, applies the ladder with bazaarPurchDiscount
        // 1.05 at 15 and 42.
        AchievementGroupData littleDeals = new AchievementGroupData(5235, "Bizarre Buff Bazaar", false, Feature.bazaar, Unlocks.none);
        littleDeals.icon = Resources.Load<Sprite>("Icons/Buildings/Bazaar");
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 5", 5, 5)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 10", 10, 10)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 15", 0, 15, 0, GlobalModTypes.bazaarPurchDiscount, 1.05)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 20", 15, 20)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 25", 20, 25)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 30", 25, 30)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 42", 0, 42, 0, GlobalModTypes.bazaarPurchDiscount, 1.05)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 50", 30, 50)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 60", 40, 60)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 69", 50, 69)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 85", 75, 85)); a++;
        littleDeals.achievementData.Add(new AchievementData(littleDeals.groupId, a, "Reach Bazaar level 99", 100, 99)); a++;
        GM.achievementData.Add(littleDeals);


        a = 0;
        // Group 5240 counts materials trades at the bazaar, from 10 to 4,000. It grants three
        // different bazaar modifiers, each at 1.1: purchase quantity at 100, purchase quality at
        // 275 and trade reset speed at 600. No icon is set.
        AchievementGroupData bazaarSigns = new AchievementGroupData(5240, "Bazaar Things", false, Feature.bazaar, Unlocks.none);
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 10 materials trades at the Bazaar", 1, 10)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 25 materials trades at the Bazaar", 3, 25)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 50 materials trades at the Bazaar", 5, 50)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 100 materials trades at the Bazaar", 0, 100, 0, GlobalModTypes.bazaarPurchQuantity, 1.1)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 175 materials trades at the Bazaar", 10, 175)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 275 materials trades at the Bazaar", 0, 275, 0, GlobalModTypes.bazaarPurchQuality, 1.1)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 400 materials trades at the Bazaar", 20, 400)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 600 materials trades at the Bazaar", 0, 600, 0, GlobalModTypes.bazaarTradeResetSpeed, 1.1)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 1,000 materials trades at the Bazaar", 25, 1000)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 1,500 materials trades at the Bazaar", 30, 1500)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 2,500 materials trades at the Bazaar", 35, 2500)); a++;
        bazaarSigns.achievementData.Add(new AchievementData(bazaarSigns.groupId, a, "Make 4,000 materials trades at the Bazaar", 50, 4000)); a++;
        GM.achievementData.Add(bazaarSigns);

        a = 0;
        // Group 4099 is added after group 5240, which is why ids do not reach GM.achievementData
        // in ascending order. It applies the ladder to the Mullet Changer under Feature.banker.
        AchievementGroupData banker = new AchievementGroupData(4099, "Beelzebub's Bogus Bargains", false, Feature.banker, Unlocks.none);
        banker.icon = Resources.Load<Sprite>("Icons/UI/market/mulletChanger");

        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 5", 5, 5)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 10", 10, 10)); a++;
        // Here the two ladder modifier steps grant different members: mullets3 at level 15 and
        // mullets4 at level 42, both 1.05.
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 15", 0, 15, 0, GlobalModTypes.mullets3, 1.05)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 20", 15, 20)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 25", 20, 25)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 30", 25, 30)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 42", 0, 42, 0, GlobalModTypes.mullets4, 1.05)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 50", 30, 50)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 60", 40, 60)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 69", 50, 69)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 85", 75, 85)); a++;
        banker.achievementData.Add(new AchievementData(banker.groupId, a, "Reach Mullet Changer level 99", 100, 99)); a++;
        GM.achievementData.Add(banker);

        a = 0;
        // Group 4100 loads the same icon path as group 4099. It counts mullets converted to
        // another kind, from 10,000 to 500 million, all within int range, with fourth values only.
        // The first two tiers both carry 1.
        AchievementGroupData mulletActivity = new AchievementGroupData(4100, "We Need More Converts", false, Feature.banker, Unlocks.none);
        mulletActivity.icon = Resources.Load<Sprite>("Icons/UI/market/mulletChanger");
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 10,000 mullets into a different type of mullet", 1, 10000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 50,000 mullets into a different type of mullet", 1, 50000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 100,000 mullets into a different type of mullet", 2, 100000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 250,000 mullets into a different type of mullet", 3, 250000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 500,000 mullets into a different type of mullet", 4, 500000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 1 million mullets into a different type of mullet", 5, 1000000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 2.5 million mullets into a different type of mullet", 5, 2500000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 5 million mullets into a different type of mullet", 10, 5000000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 10 million mullets into a different type of mullet", 10, 10000000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 25 million mullets into a different type of mullet", 20, 25000000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 100 million mullets into a different type of mullet", 30, 100000000)); a++;
        mulletActivity.achievementData.Add(new AchievementData(mulletActivity.groupId, a, "Convert 500 million mullets into a different type of mullet", 50, 500000000)); a++;
        GM.achievementData.Add(mulletActivity);


        a = 0;
        // Group 5000 is the first Feature.blacksmith group. It applies the ladder with
        // blacksmithBoost 1.01 at 15 and 42, the smallest modifier number used on any ladder.
        AchievementGroupData blacksheep = new AchievementGroupData(5000, "Back in Blacksmithing", false, Feature.blacksmith, Unlocks.none);
        blacksheep.icon = Resources.Load<Sprite>("Icons/UI/blacksmith/Forge");
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 5", 5, 5)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 10", 10, 10)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 15", 0, 15, 0, GlobalModTypes.blacksmithBoost, 1.01)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 20", 15, 20)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 25", 20, 25)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 30", 25, 30)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 42", 0, 42, 0, GlobalModTypes.blacksmithBoost, 1.01)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 50", 30, 50)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 60", 40, 60)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 69", 50, 69)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 85", 75, 85)); a++;
        blacksheep.achievementData.Add(new AchievementData(blacksheep.groupId, a, "Reach Blacksmithery level 99", 100, 99)); a++;
        GM.achievementData.Add(blacksheep);

        a = 0;
        // All ten tiers of group 5010 share threshold 100. They differ only in index, description
        // (one rarity name each, crappy to awesome) and fourth value, which climbs 1, 2, 5, 10,
        // 15, 20, 25, 30, 50, 100. No modifier is granted.
        AchievementGroupData salvagium = new AchievementGroupData(5010, "Salvage the Situation", false, Feature.blacksmith, Unlocks.none);
        salvagium.icon = Resources.Load<Sprite>("Icons/UI/blacksmith/salvage");
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 crappy pieces of equipment", 1, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 common pieces of equipment", 2, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 uncommon pieces of equipment", 5, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 rare pieces of equipment", 10, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 uber pieces of equipment", 15, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 epic pieces of equipment", 20, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 legendary pieces of equipment", 25, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 mythic pieces of equipment", 30, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 divine pieces of equipment", 50, 100)); a++;
        salvagium.achievementData.Add(new AchievementData(salvagium.groupId, a, "Salvage 100 awesome pieces of equipment", 100, 100)); a++;
        GM.achievementData.Add(salvagium);

        a = 0;
        // Group 5020 counts equipment pieces at 100% discovery, from 1 to 200. It grants
        // discoveryProgress 1.05 at 10 and 60, and its top fourth value is 150.
        AchievementGroupData siriusMysteriks = new AchievementGroupData(5020, "Dubious Discovery", false, Feature.blacksmith, Unlocks.none);
        siriusMysteriks.icon = Resources.Load<Sprite>("Icons/Upgrades/20-1");
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 1 piece of equipment", 1, 1)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 5 pieces of equipment", 2, 5)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 10 pieces of equipment", 0, 10, 0, GlobalModTypes.discoveryProgress, 1.05)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 20 pieces of equipment", 10, 20)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 30 pieces of equipment", 15, 30)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 45 pieces of equipment", 20, 45)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 60 pieces of equipment", 0, 60, 0, GlobalModTypes.discoveryProgress, 1.05)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 80 pieces of equipment", 30, 80)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 100 pieces of equipment", 50, 100)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 125 pieces of equipment", 75, 125)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 150 pieces of equipment", 100, 150)); a++;
        siriusMysteriks.achievementData.Add(new AchievementData(siriusMysteriks.groupId, a, "Reach 100% discovery for 200 pieces of equipment", 150, 200)); a++;
        GM.achievementData.Add(siriusMysteriks);

        a = 0;
        // Group 5100 counts equipment rerolls in eleven tiers, from 25 to 10,000, so its indices
        // stop at 10. Its three modifiers, at 100, 250 and 750, are blacksmithAllCosts 1.04,
        // freeRerollChance 1.10 and rerollQuality 1.10.
        AchievementGroupData forgeCarryOn = new AchievementGroupData(5100, "Rerolling With the Homies", false, Feature.blacksmith, Unlocks.none);
        forgeCarryOn.icon = Resources.Load<Sprite>("Icons/UI/die");
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 25 times", 1, 25)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 50 times", 2, 50)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 100 times", 0, 100, 0, GlobalModTypes.blacksmithAllCosts, 1.04)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 175 times", 5, 175)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 250 times", 0, 250, 0, GlobalModTypes.freeRerollChance, 1.10)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 500 times", 10, 500)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 750 times", 0, 750, 0, GlobalModTypes.rerollQuality, 1.10)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 1,000 times", 15, 1000)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 2,500 times", 20, 2500)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 5,000 times", 25, 5000)); a++;
        forgeCarryOn.achievementData.Add(new AchievementData(forgeCarryOn.groupId, a, "Reroll equipment 10,000 times", 30, 10000)); a++;
        GM.achievementData.Add(forgeCarryOn);

        a = 0;
        // Group 5300 counts fusions in eleven tiers, from 5 to 2,000. It grants fusionSpeed,
        // fusionCost and fusionQuality, each 1.05, in that order at 25, 80 and 180.
        AchievementGroupData junkFuse = new AchievementGroupData(5300, "Turning Junk into Other Junk", false, Feature.blacksmith, Unlocks.none);
        junkFuse.icon = Resources.Load<Sprite>("Icons/UI/blacksmith/fusion");
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 5 times", 1, 5)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 10 times", 2, 10)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 25 times", 0, 25, 0, GlobalModTypes.fusionSpeed, 1.05)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 50 times", 5, 50)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 80 times", 0, 80, 0, GlobalModTypes.fusionCost, 1.05)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 120 times", 10, 120)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 180 times", 0, 180, 0, GlobalModTypes.fusionQuality, 1.05)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 250 times", 15, 250)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 500 times", 20, 500)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 1,000 times", 30, 1000)); a++;
        junkFuse.achievementData.Add(new AchievementData(junkFuse.groupId, a, "Fuse equipment 2,000 times", 50, 2000)); a++;
        GM.achievementData.Add(junkFuse);

        a = 0;
        // Group 5400 counts crafted equipment in eleven tiers, from 5 to 10,000. It grants
        // craftingSpeed, craftRarity and blacksmithAllCosts at 1.05; blacksmithAllCosts also
        // appears in group 5100 with 1.04. No icon is set.
        AchievementGroupData crapCrafter = new AchievementGroupData(5400, "Crapping, er Crafting a Lot", false, Feature.blacksmith, Unlocks.none);
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 5 pieces of equipment", 1, 5)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 15 pieces of equipment", 2, 15)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 40 pieces of equipment", 0, 40, 0, GlobalModTypes.craftingSpeed, 1.05)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 75 pieces of equipment", 5, 75)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 125 pieces of equipment", 0, 125, 0, GlobalModTypes.craftRarity, 1.05)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 200 pieces of equipment", 10, 200)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 500 pieces of equipment", 0, 500, 0, GlobalModTypes.blacksmithAllCosts, 1.05)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 1,000 pieces of equipment", 20, 1000)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 2,000 pieces of equipment", 30, 2000)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 5,000 pieces of equipment", 40, 5000)); a++;
        crapCrafter.achievementData.Add(new AchievementData(crapCrafter.groupId, a, "Craft 10,000 pieces of equipment", 50, 10000)); a++;
        GM.achievementData.Add(crapCrafter);
        // useless junk and heroes
        a = 0;
        // Group 5500 holds ten tiers keyed by rarity rank, not by a count. Its descriptions pair
        // each rank with the matching rarity name for both the item and the hero.
        AchievementGroupData uselessJunk = new AchievementGroupData(5500, "Useless Junk for Useless Heroes", false, Feature.blacksmith, Unlocks.none);
        uselessJunk.icon = Resources.Load<Sprite>("Icons/Items/Equipment/1");
        // allOrNothing is set only on this group in the method; every other group keeps the value
        // AchievementGroupData gives it.
        uselessJunk.allOrNothing = true;
        // Thresholds here are 0 to 9 and equal the index a on every tier, so the first threshold
        // is 0. fusionQuality 1.05 is granted at ranks 2, 4 and 6, and the remaining tiers carry
        // fourth values from 1 to 40.
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip crappy (or rarer) useless junk on a crappy (or rarer) hero", 1, 0)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip common (or rarer) useless junk on a common (or rarer) hero", 2, 1)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip uncommon (or rarer) useless junk on an uncommon (or rarer) hero", 0, 2, 0, GlobalModTypes.fusionQuality, 1.05)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip rare (or rarer) useless junk on a rare (or rarer) hero", 5, 3)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip uber (or rarer) useless junk on a uber (or rarer) hero", 0, 4, 0, GlobalModTypes.fusionQuality, 1.05)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip epic (or rarer) useless junk on an epic (or rarer) hero", 10, 5)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip legendary (or rarer) useless junk on a legendary (or rarer) hero", 0, 6, 0, GlobalModTypes.fusionQuality, 1.05)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip mythic (or rarer) useless junk on a mythic (or rarer) hero", 20, 7)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip divine (or rarer) useless junk on a divine (or rarer) hero", 30, 8)); a++;
        uselessJunk.achievementData.Add(new AchievementData(uselessJunk.groupId, a, "Equip awesome useless junk on an awesome hero", 40, 9)); a++;
        GM.achievementData.Add(uselessJunk);


        a = 0;
        // Group 6000 is the first Feature.artifacts group. It keeps the ladder's thresholds but
        // fills the eight middle tiers, levels 15 to 69, with a different artifact-charge colour
        // modifier each at 1.05. That leaves fourth values only at 5, 10, 85 and 99.
        AchievementGroupData artIsForFartists = new AchievementGroupData(6000, "Arresting Artifacts", false, Feature.artifacts, Unlocks.none);
        artIsForFartists.icon = Resources.Load<Sprite>("Icons/UI/artifacts/artifactory");
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 5", 5, 5)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 10", 10, 10)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 15", 0, 15, 0, GlobalModTypes.artChargeRed, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 20", 0, 20, 0, GlobalModTypes.artChargeBlue, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 25", 0, 25, 0, GlobalModTypes.artChargeGreen, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 30", 0, 30, 0, GlobalModTypes.artChargeYellow, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 42", 0, 42, 0, GlobalModTypes.artChargeOrange, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 50", 0, 50, 0, GlobalModTypes.artChargePurple, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 60", 0, 60, 0, GlobalModTypes.artChargeWhite, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 69", 0, 69, 0, GlobalModTypes.artChargeBlack, 1.05)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 85", 75, 85)); a++;
        artIsForFartists.achievementData.Add(new AchievementData(artIsForFartists.groupId, a, "Reach Artifactory level 99", 100, 99)); a++;
        GM.achievementData.Add(artIsForFartists);

        a = 0;
        // Group 6010 takes its icon from GM.artifactMgr.artifactImage. If GM.artifactMgr is null,
        // this line throws a NullReferenceException and stops the method, keeping the groups
        // already added and losing the rest. Thresholds are summed artifact levels, from 10 to
        // 600.
        AchievementGroupData artAmass = new AchievementGroupData(6010, "Artifact or Artifiction?", false, Feature.artifacts, Unlocks.none);
        artAmass.icon = GM.artifactMgr.artifactImage;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 10 collective artifact levels", 1, 10)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 20 collective artifact levels", 2, 20)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 30 collective artifact levels", 3, 30)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 50 collective artifact levels", 5, 50)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 80 collective artifact levels", 10, 80)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 120 collective artifact levels", 15, 120)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 170 collective artifact levels", 20, 170)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 230 collective artifact levels", 25, 230)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 300 collective artifact levels", 30, 300)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 380 collective artifact levels", 35, 380)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 470 collective artifact levels", 40, 470)); a++;
        artAmass.achievementData.Add(new AchievementData(artAmass.groupId, a, "Gain 600 collective artifact levels", 50, 600)); a++;
        GM.achievementData.Add(artAmass);

        a = 0;
        // Group 6050 counts artifacts maxed out, from 1 to 92. Its three modifiers are
        // artChargeAll 1.05 at 3, artifactUpgCost 1.05 at 5 and artifactPower 1.02 at 50.
        AchievementGroupData artMax = new AchievementGroupData(6050, "Artifact Maximalist", false, Feature.artifacts, Unlocks.none);
        artMax.icon = Resources.Load<Sprite>("Icons/UI/artifacts/artifactFlag");
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 1 artifact", 10, 1)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 3 artifacts", 0, 3, 0, GlobalModTypes.artChargeAll, 1.05)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 5 artifacts", 0, 5, 0, GlobalModTypes.artifactUpgCost, 1.05)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 7 artifacts", 10, 7)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 10 artifacts", 15, 10)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 15 artifacts", 20, 15)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 20 artifacts", 25, 20)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 25 artifacts", 30, 25)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 30 artifacts", 35, 30)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 40 artifacts", 40, 40)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 50 artifacts", 0, 50, 0, GlobalModTypes.artifactPower, 1.02)); a++;
        artMax.achievementData.Add(new AchievementData(artMax.groupId, a, "Max out 92 artifacts", 50, 92)); a++;
        GM.achievementData.Add(artMax);

        a = 0;
        // Group 6060 counts artifact ascensions, from 1 to 150. It grants the same three modifiers
        // as group 6050, in the same order and with the same numbers, at 3, 6 and 100 ascensions.
        AchievementGroupData artAcend = new AchievementGroupData(6060, "Ascendant Accomplishmnet", false, Feature.artifacts, Unlocks.none);
        artAcend.icon = Resources.Load<Sprite>("Icons/UI/artifacts/ascend");
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend an artifact", 10, 1)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 3 times collectively", 0, 3, 0, GlobalModTypes.artChargeAll, 1.05)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 6 times collectively", 0, 6, 0, GlobalModTypes.artifactUpgCost, 1.05)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 10 times collectively", 10, 10)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 15 times collectively", 15, 15)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 22 times collectively", 20, 22)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 30 times collectively", 25, 30)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 40 times collectively", 30, 40)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 55 times collectively", 35, 55)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 75 times collectively", 40, 75)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 100 times collectively", 0, 100, 0, GlobalModTypes.artifactPower, 1.02)); a++;
        artAcend.achievementData.Add(new AchievementData(artAcend.groupId, a, "Ascend artifacts 150 times collectively", 50, 150)); a++;
        GM.achievementData.Add(artAcend);

        a = 0;
        // Group 7000 is the first Feature.expedition group. It applies the ladder with
        // expedPrepTime 1.02 at 15 and 42.
        AchievementGroupData expeditionists = new AchievementGroupData(7000, "Erudite Expeditions", false, Feature.expedition, Unlocks.none);
        expeditionists.icon = Resources.Load<Sprite>("Icons/Buildings/ExplorerGuild");
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 5", 5, 5)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 10", 10, 10)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 15", 0, 15, 0, GlobalModTypes.expedPrepTime, 1.02)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 20", 15, 20)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 25", 20, 25)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 30", 25, 30)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 42", 0, 42, 0, GlobalModTypes.expedPrepTime, 1.02)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 50", 30, 50)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 60", 40, 60)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 69", 50, 69)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 85", 75, 85)); a++;
        expeditionists.achievementData.Add(new AchievementData(expeditionists.groupId, a, "Reach Expeditions level 99", 100, 99)); a++;
        GM.achievementData.Add(expeditionists);

        a = 0;
        // Group 7020 counts successful expeditions, from 5 to 5,000, with expedRewards 1.10 at 200
        // and expedCost 1.10 at 1,000. No icon is set.
        AchievementGroupData expeditionSuccesses = new AchievementGroupData(7020, "Home is Where Your Cart is", false, Feature.expedition, Unlocks.none);
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 5 expeditions", 1, 5)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 25 expeditions", 3, 25)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 50 expeditions", 5, 50)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 100 expeditions", 10, 100)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 200 expeditions", 0, 200, 0, GlobalModTypes.expedRewards, 1.10)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 400 expeditions", 15, 400)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 700 expeditions", 20, 700)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 1000 expeditions", 0, 1000, 0, GlobalModTypes.expedCost, 1.10)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 1,500 expeditions", 25, 1500)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 2,000 expeditions", 30, 2000)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 3,000 expeditions", 40, 3000)); a++;
        expeditionSuccesses.achievementData.Add(new AchievementData(expeditionSuccesses.groupId, a, "Successfully complete 5,000 expeditions", 50, 5000)); a++;
        GM.achievementData.Add(expeditionSuccesses);

        a = 0;
        // Group 7050 totals distance over all expeditions, from 2,000 to 10 million km by the
        // descriptions, granting expedMaxDistance at 50,000 and expedSpeed at 500,000, both 1.10.
        // Every threshold fits in an int.
        AchievementGroupData expeditionDistances = new AchievementGroupData(7050, "These Boots Were Made For Stumbling", false, Feature.expedition, Unlocks.none);
        expeditionDistances.icon = Resources.Load<Sprite>("Icons/Expedition/upgrade8");
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 2,000 km across all expeditions", 1, 2000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 5,000 km across all expeditions", 3, 5000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 10,000 km across all expeditions", 5, 10000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 20,000 km across all expeditions", 10, 20000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 50,000 km across all expeditions", 0, 50000, 0, GlobalModTypes.expedMaxDistance, 1.10)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 100,000 km across all expeditions", 15, 100000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 200,000 km across all expeditions", 20, 200000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 500,000 km across all expeditions", 0, 500000, 0, GlobalModTypes.expedSpeed, 1.10)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 1,000,000 km across all expeditions", 25, 1000000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 2,000,000 km across all expeditions", 30, 2000000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 5,000,000 km across all expeditions", 40, 5000000)); a++;
        expeditionDistances.achievementData.Add(new AchievementData(expeditionDistances.groupId, a, "Travel a total of 10,000,000 km across all expeditions", 50, 10000000)); a++;

        GM.achievementData.Add(expeditionDistances);

        a = 0;
        // Group 7100 counts failed expeditions, from 10 to 1,000, and has no icon. Its only
        // modifier is expedSuccess, at 1.10 for 100 failures and 1.50 for 1,000. The 1.50 is the
        // largest non-whole modifier number in the method.
        AchievementGroupData expeditionFails = new AchievementGroupData(7100, "Fail It 'til You Don't Fail It", false, Feature.expedition, Unlocks.none);
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 10 expeditions", 1, 10)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 20 expeditions", 1, 20)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 30 expeditions", 2, 30)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 50 expeditions", 2, 50)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 75 expeditions", 3, 75)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 100 expeditions", 0, 100, 0, GlobalModTypes.expedSuccess, 1.10)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 150 expeditions", 5, 150)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 200 expeditions", 5, 200)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 300 expeditions", 10, 300)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 400 expeditions", 10, 400)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 500 expeditions", 10, 500)); a++;
        expeditionFails.achievementData.Add(new AchievementData(expeditionFails.groupId, a, "Fail 1,000 expeditions", 0, 1000, 0, GlobalModTypes.expedSuccess, 1.50)); a++;
        GM.achievementData.Add(expeditionFails);


        a = 0;
        // Group 8000 is the first Feature.research group. It applies the ladder but grants two
        // different modifiers: researchEfficiency at 15 and researchSpeed at 42, both 1.05.
        AchievementGroupData researchers = new AchievementGroupData(8000, "Regulated Researching", false, Feature.research, Unlocks.none);
        researchers.icon = Resources.Load<Sprite>("Icons/Buildings/resLab");
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 5", 5, 5)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 10", 10, 10)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 15", 0, 15, 0, GlobalModTypes.researchEfficiency, 1.05)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 20", 15, 20)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 25", 20, 25)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 30", 25, 30)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 42", 0, 42, 0, GlobalModTypes.researchSpeed, 1.05)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 50", 30, 50)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 60", 40, 60)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 69", 50, 69)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 85", 75, 85)); a++;
        researchers.achievementData.Add(new AchievementData(researchers.groupId, a, "Reach Research Lab level 99", 100, 99)); a++;
        GM.achievementData.Add(researchers);

        a = 0;
        // Group 8050 checks slurry consumed by one research, from 10,000 to 10 million. Three
        // modifier tiers in a row, at 500,000, 750,000 and 1 million, give researchSpeed 1.05,
        // researchEfficiency 1.05 and a GlobalModTypes.unlock. The unlock text is the only one in
        // the method naming a Research Team.
        AchievementGroupData slurpMaster = new AchievementGroupData(8050, "Consumer Culture", false, Feature.research, Unlocks.none);
        slurpMaster.icon = Resources.Load<Sprite>("Icons/Resources/Research");
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 10,000 slurry with a single research", 1, 10000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 25,000 slurry with a single research", 2, 25000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 50,000 slurry with a single research", 3, 50000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 100,000 slurry with a single research", 4, 100000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 250,000 slurry with a single research", 5, 250000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 500,000 slurry with a single research", 0, 500000, 0, GlobalModTypes.researchSpeed, 1.05)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 750,000 slurry with a single research", 0, 750000, 0, GlobalModTypes.researchEfficiency, 1.05)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 1,000,000 slurry with a single research", 0, 1000000, 0, GlobalModTypes.unlock, 0, "Unlocks a new Research Team!")); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 2,500,000 slurry with a single research", 10, 2500000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 5,000,000 slurry with a single research", 20, 5000000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 7,500,000 slurry with a single research", 25, 7500000)); a++;
        slurpMaster.achievementData.Add(new AchievementData(slurpMaster.groupId, a, "Consume 10,000,000 slurry with a single research", 50, 10000000)); a++;
        GM.achievementData.Add(slurpMaster);


        a = 0;
        // Group 9000 is the first Feature.blessings group. It applies the ladder to the Omega
        // Shrine with blessingDuration 1.05 at 15 and 42; group 9050 grants the same modifier
        // again.
        AchievementGroupData publicMuliwick = new AchievementGroupData(9000, "Blessed in the Mess", false, Feature.blessings, Unlocks.none);
        publicMuliwick.icon = Resources.Load<Sprite>("Icons/Resources/blessing");
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 5", 5, 5)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 10", 10, 10)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 15", 0, 15, 0, GlobalModTypes.blessingDuration, 1.05)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 20", 15, 20)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 25", 20, 25)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 30", 25, 30)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 42", 0, 42, 0, GlobalModTypes.blessingDuration, 1.05)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 50", 30, 50)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 60", 40, 60)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 69", 50, 69)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 85", 75, 85)); a++;
        publicMuliwick.achievementData.Add(new AchievementData(publicMuliwick.groupId, a, "Reach Omega Shrine level 99", 100, 99)); a++;
        GM.achievementData.Add(publicMuliwick);

        a = 0;
        // Group 9050 counts blessings received, from 5 to 1,000. It grants blessingCost 1.05 at
        // 50, blessingPower 1.02 at 200 and blessingDuration 1.10 on its last tier. No icon is
        // set.
        AchievementGroupData blessMMM = new AchievementGroupData(9050, "Bless or Be Blessed", false, Feature.blessings, Unlocks.none);
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 5 times", 1, 5)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 25 times", 2, 25)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 50 times", 0, 50, 0, GlobalModTypes.blessingCost, 1.05)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 75 times", 5, 75)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 100 times", 5, 100)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 150 times", 10, 150)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 200 times", 0, 200, 0, GlobalModTypes.blessingPower, 1.02)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 250 times", 15, 250)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 350 times", 20, 350)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 500 times", 25, 500)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 750 times", 30, 750)); a++;
        blessMMM.achievementData.Add(new AchievementData(blessMMM.groupId, a, "Be Blessed by the OMEGA MULLET 1,000 times", 0, 1000, 0, GlobalModTypes.blessingDuration, 1.10)); a++;
        GM.achievementData.Add(blessMMM);

        a = 0;
        // Group 9500 is the first Feature.dungeonDiving group. It applies the ladder to the
        // Dungeon Diving Den with diveSpeed 1.05 at 15 and 42.
        AchievementGroupData shallowDungeon = new AchievementGroupData(9500, "Daring Dungeon Depths", false, Feature.dungeonDiving, Unlocks.none);
        shallowDungeon.icon = Resources.Load<Sprite>("Icons/Buildings/den");
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 5", 5, 5)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 10", 10, 10)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 15", 0, 15, 0, GlobalModTypes.diveSpeed, 1.05)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 20", 15, 20)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 25", 20, 25)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 30", 25, 30)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 42", 0, 42, 0, GlobalModTypes.diveSpeed, 1.05)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 50", 30, 50)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 60", 40, 60)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 69", 50, 69)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 85", 75, 85)); a++;
        shallowDungeon.achievementData.Add(new AchievementData(shallowDungeon.groupId, a, "Reach Dungeon Diving Den level 99", 100, 99)); a++;
        GM.achievementData.Add(shallowDungeon);

        a = 0;
        // Group 9550 counts dungeon dives. From 100 onward each threshold doubles the last: 200,
        // 400 … 25,600. It grants diveSpeed 1.05 at 200 and diveUpgPoints 1.05 at 3,200, and its
        // last three tiers all carry fourth value 25.
        AchievementGroupData diveRep = new AchievementGroupData(9550, "Dorky Diving", false, Feature.dungeonDiving, Unlocks.none);
        diveRep.icon = Resources.Load<Sprite>("Icons/Activities/dungeonDive");
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 10 total dungeon dives", 1, 10)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 25 total dungeon dives", 2, 25)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 50 total dungeon dives", 3, 50)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 100 total dungeon dives", 5, 100)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 200 total dungeon dives", 0, 200, 0, GlobalModTypes.diveSpeed, 1.05)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 400 total dungeon dives", 10, 400)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 800 total dungeon dives", 15, 800)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 1,600 total dungeon dives", 20, 1600)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 3,200 total dungeon dives", 0, 3200, 0, GlobalModTypes.diveUpgPoints, 1.05)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 6,400 total dungeon dives", 25, 6400)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 12,800 total dungeon dives", 25, 12800)); a++;
        diveRep.achievementData.Add(new AchievementData(diveRep.groupId, a, "Complete 25,600 total dungeon dives", 25, 25600)); a++;
        GM.achievementData.Add(diveRep);

        a = 0;
        // Group 10000 is the first Feature.library group. It applies the ladder with studySpeed
        // 1.05 at 15 and 42.
        AchievementGroupData bookTime = new AchievementGroupData(10000, "Long Library Lists", false, Feature.library, Unlocks.none);
        bookTime.icon = Resources.Load<Sprite>("Icons/Buildings/Library");
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 5", 5, 5)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 10", 10, 10)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 15", 0, 15, 0, GlobalModTypes.studySpeed, 1.05)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 20", 15, 20)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 25", 20, 25)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 30", 25, 30)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 42", 0, 42, 0, GlobalModTypes.studySpeed, 1.05)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 50", 30, 50)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 60", 40, 60)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 69", 50, 69)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 85", 75, 85)); a++;
        bookTime.achievementData.Add(new AchievementData(bookTime.groupId, a, "Reach Library level 99", 100, 99)); a++;
        GM.achievementData.Add(bookTime);

        a = 0;
        // Group 10050 counts account books completed to one star. It has ten tiers, from 1 to 45,
        // so indices stop at 9. All carry fourth values (1 up to 35) and none names a modifier.
        AchievementGroupData bookCompletes = new AchievementGroupData(10050, "Study Buddies", false, Feature.library, Unlocks.none);
        bookCompletes.icon = Resources.Load<Sprite>("Icons/UI/star");
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 1 account book", 1, 1)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 3 account books", 2, 3)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 5 account books", 3, 5)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 10 account books", 5, 10)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 15 account books", 8, 15)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 20 account books", 10, 20)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 25 account books", 15, 25)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 30 account books", 20, 30)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 36 account books", 25, 36)); a++;
        bookCompletes.achievementData.Add(new AchievementData(bookCompletes.groupId, a, "Complete (1-star) 45 account books", 35, 45)); a++;
        GM.achievementData.Add(bookCompletes);

        a = 0;
        // Group 11000 is the first Feature.garden group. It applies the ladder with
        // gardenGrowthCycleTime 1.05 at 15 and 42.
        AchievementGroupData fauna = new AchievementGroupData(11000, "Growing Garden Growths", false, Feature.garden, Unlocks.none);
        fauna.icon = Resources.Load<Sprite>("Icons/Buildings/Garden");
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 5", 5, 5)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 10", 10, 10)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 15", 0, 15, 0, GlobalModTypes.gardenGrowthCycleTime, 1.05)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 20", 15, 20)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 25", 20, 25)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 30", 25, 30)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 42", 0, 42, 0, GlobalModTypes.gardenGrowthCycleTime, 1.05)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 50", 30, 50)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 60", 40, 60)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 69", 50, 69)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 85", 75, 85)); a++;
        fauna.achievementData.Add(new AchievementData(fauna.groupId, a, "Reach Garden level 99", 100, 99)); a++;
        GM.achievementData.Add(fauna);

        a = 0;
        // Group 11050 counts harvests, from 1 to 20,000, with gardenHarvestAmount 1.05 at 100 and
        // gardenSoilSturdiness 1.05 at 500. Its top fourth value is 100.
        AchievementGroupData harvestTime = new AchievementGroupData(11050, "Unbeleafable!", false, Feature.garden, Unlocks.none);
        harvestTime.icon = Resources.Load<Sprite>("Icons/UI/Garden/harvest");
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 1 time", 1, 1)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 10 times", 5, 10)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 25 times", 10, 25)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 50 times", 15, 50)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 100 times", 0, 100, 0, GlobalModTypes.gardenHarvestAmount, 1.05)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 250 times", 20, 250)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 500 times", 0, 500, 0, GlobalModTypes.gardenSoilSturdiness, 1.05)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 1,000 times", 25, 1000)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 2,500 times", 30, 2500)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 5,000 times", 35, 5000)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 10,000 times", 50, 10000)); a++;
        harvestTime.achievementData.Add(new AchievementData(harvestTime.groupId, a, "Harvest plants 20,000 times", 100, 20000)); a++;
        GM.achievementData.Add(harvestTime);

        a = 0;
        // Group 11060 checks plants gained from one harvest, from 100 to 10,000. It grants
        // gardenHarvestAmount 1.05 at 500 and gardenPrepTime 1.05 at 1,000, and its first fourth
        // value is 2 rather than 1.
        AchievementGroupData betaBeet = new AchievementGroupData(11060, "I Like Big Beets and I Cannot Lie", false, Feature.garden, Unlocks.none);
        betaBeet.icon = Resources.Load<Sprite>("Icons/Resources/garden12");
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 100+ plants from a single harvest", 2, 100)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 250+ plants from a single harvest", 5, 250)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 500+ plants from a single harvest", 0, 500, 0, GlobalModTypes.gardenHarvestAmount, 1.05)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 750+ plants from a single harvest", 10, 750)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 1,000+ plants from a single harvest", 0, 1000, 0, GlobalModTypes.gardenPrepTime, 1.05)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 1,500+ plants from a single harvest", 15, 1500)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 2,000+ plants from a single harvest", 20, 2000)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 2,500+ plants from a single harvest", 25, 2500)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 3,000+ plants from a single harvest", 30, 3000)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 4,000+ plants from a single harvest", 40, 4000)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 5,000+ plants from a single harvest", 50, 5000)); a++;
        betaBeet.achievementData.Add(new AchievementData(betaBeet.groupId, a, "Gain 10,000+ plants from a single harvest", 100, 10000)); a++;
        GM.achievementData.Add(betaBeet);

        a = 0;
        // Group 11070 checks distinct plants from one plot. Thresholds go from 3 to 15 in steps of
        // two, then from 18 to 30 in steps of three. gardenPrepTime 1.05 is at 7 and
        // gardenHarvestAmount 1.05 at 15.
        AchievementGroupData varietyTime = new AchievementGroupData(11070, "Trowel and Error", false, Feature.garden, Unlocks.none);
        varietyTime.icon = Resources.Load<Sprite>("Icons/UI/Garden/plants");
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 3 different plants from a single plot", 2, 3)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 5 different plants from a single plot", 5, 5)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 7 different plants from a single plot", 0, 7, 0, GlobalModTypes.gardenPrepTime, 1.05)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 9 different plants from a single plot", 10, 9)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 11 different plants from a single plot", 15, 11)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 13 different plants from a single plot", 20, 13)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 15 different plants from a single plot", 0, 15, 0, GlobalModTypes.gardenHarvestAmount, 1.05)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 18 different plants from a single plot", 25, 18)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 21 different plants from a single plot", 30, 21)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 24 different plants from a single plot", 40, 24)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 27 different plants from a single plot", 50, 27)); a++;
        varietyTime.achievementData.Add(new AchievementData(varietyTime.groupId, a, "Harvest 30 different plants from a single plot", 100, 30)); a++;

        GM.achievementData.Add(varietyTime);

        a = 0;
        // Group 11100 builds each description by calling PlantData.GetPlantData with the same
        // number that becomes the tier's threshold. The display name is read once, while this
        // method runs, and joined into a fixed string. A later change to that plant's displayName
        // does not reach the description, and a null result from GetPlantData throws here.
        AchievementGroupData geneticCrops = new AchievementGroupData(11100, "Romaine Calm and Bioengineer Plants", false, Feature.garden, Unlocks.none);
        geneticCrops.icon = Resources.Load<Sprite>("Icons/UI/Garden/engineering");
        // For example, GetPlantData(2) supplies the name, and the tier's threshold is that same 2
        // with fourth value 2. The numbers passed go 2, 4, 6, 8, 10, 12, then 15 to 30 in steps of
        // three.
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(2).displayName + " for growing", 2, 2)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(4).displayName + " for growings", 5, 4)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(6).displayName + " for growing", 10, 6)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(8).displayName + " for growing", 15, 8)); a++;
        // This modifier tier, gardenEngineeringSpeed 1.05 at 10, and gardenReplantTime 1.05 at 15
        // are the group's only modifiers.
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(10).displayName + " for growing", 0, 10, 0, GlobalModTypes.gardenEngineeringSpeed, 1.05)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(12).displayName + " for growing", 20, 12)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(15).displayName + " for growing", 0, 15, 0, GlobalModTypes.gardenReplantTime, 1.05)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(18).displayName + " for growing", 25, 18)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(21).displayName + " for growing", 30, 21)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(24).displayName + " for growing", 40, 24)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(27).displayName + " for growing", 50, 27)); a++;
        geneticCrops.achievementData.Add(new AchievementData(geneticCrops.groupId, a, "Unlock " + PlantData.GetPlantData(30).displayName + " for growing", 60, 30)); a++;

        GM.achievementData.Add(geneticCrops);

        a = 0;
        // Group 11499 is the first Feature.computing group. It applies the ladder with
        // compGlobalHeatCool 1.05 at 15 and 42.
        AchievementGroupData computeConundrum = new AchievementGroupData(11499, "Computational Conundrums", false, Feature.computing, Unlocks.none);
        computeConundrum.icon = Resources.Load<Sprite>("Icons/UI/computing/computing");
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 5", 5, 5)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 10", 10, 10)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 15", 0, 15, 0, GlobalModTypes.compGlobalHeatCool, 1.05)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 20", 15, 20)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 25", 20, 25)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 30", 25, 30)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 42", 0, 42, 0, GlobalModTypes.compGlobalHeatCool, 1.05)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 50", 30, 50)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 60", 40, 60)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 69", 50, 69)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 85", 75, 85)); a++;
        computeConundrum.achievementData.Add(new AchievementData(computeConundrum.groupId, a, "Reach Computing level 99", 100, 99)); a++;
        GM.achievementData.Add(computeConundrum);

        a = 0;
        // Group 11500 counts chips printed, from 25 to 25,000. compFoundrySpeed 1.02 is granted
        // five times, on every other tier (indices 2, 4, 6, 8, 10). The tiers between carry fourth
        // values 1, 5, 15, 20, 25, 35 and 100.
        AchievementGroupData bigTime = new AchievementGroupData(11500, "All That and a Bag of Chips", false, Feature.computing, Unlocks.none);
        bigTime.icon = Resources.Load<Sprite>("Icons/Artifacts/650");
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 25 chips", 1, 25)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 100 chips", 5, 100)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 250 chips", 0, 250, 0, GlobalModTypes.compFoundrySpeed, 1.02)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 500 chips", 15, 500)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 1,000 chips", 0, 1000, 0, GlobalModTypes.compFoundrySpeed, 1.02)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 2,000 chips", 20, 2000)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 3,333 chips", 0, 3333, 0, GlobalModTypes.compFoundrySpeed, 1.02)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 5,000 chips", 25, 5000)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 7,000 chips", 0, 7000, 0, GlobalModTypes.compFoundrySpeed, 1.02)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 10,000 chips", 35, 10000)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 15,000 chips", 0, 15000, 0, GlobalModTypes.compFoundrySpeed, 1.02)); a++;
        bigTime.achievementData.Add(new AchievementData(bigTime.groupId, a, "Print 25,000 chips", 100, 25000)); a++;
        GM.achievementData.Add(bigTime);

        a = 0;
        // Group 11510 follows the same every-other-tier shape for components fabricated, from 10
        // to 1,000. compComponentCost 1.02 is on five tiers, from 45 to 700, and the fourth values
        // between match group 11500's.
        AchievementGroupData fabbyFab = new AchievementGroupData(11510, "Fab Fabricator", false, Feature.computing, Unlocks.none);
        fabbyFab.icon = Resources.Load<Sprite>("Icons/UI/computing/fabricator");
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 10 components", 1, 10)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 25 components", 5, 25)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 45 components", 0, 45, 0, GlobalModTypes.compComponentCost, 1.02)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 70 components", 15, 70)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 100 components", 0, 100, 0, GlobalModTypes.compComponentCost, 1.02)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 140 components", 20, 140)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 200 components", 0, 200, 0, GlobalModTypes.compComponentCost, 1.02)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 275 components", 25, 275)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 375 components", 0, 375, 0, GlobalModTypes.compComponentCost, 1.02)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 500 components", 35, 500)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 700 components", 0, 700, 0, GlobalModTypes.compComponentCost, 1.02)); a++;
        fabbyFab.achievementData.Add(new AchievementData(fabbyFab.groupId, a, "Fabricate 1,000 components", 100, 1000)); a++;
        GM.achievementData.Add(fabbyFab);

        a = 0;
        // Group 11550 uses the same shape for mainframe heat, from 10 to 5,000. compHeatThreshold
        // 1.02 is on five tiers, and the fourth values again run 1, 5, 15, 20, 25, 35, 100.
        AchievementGroupData meltToaster = new AchievementGroupData(11550, "It's Getting Hot in Here", false, Feature.computing, Unlocks.none);
        meltToaster.icon = Resources.Load<Sprite>("Icons/UI/computing/heat");
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 10 heat on your mainframe", 1, 10)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 25 heat on your mainframe", 5, 25)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 50 heat on your mainframe", 0, 50, 0, GlobalModTypes.compHeatThreshold, 1.02)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 100 heat on your mainframe", 15, 100)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 200 heat on your mainframe", 0, 200, 0, GlobalModTypes.compHeatThreshold, 1.02)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 400 heat on your mainframe", 20, 400)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 700 heat on your mainframe", 0, 700, 0, GlobalModTypes.compHeatThreshold, 1.02)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 1,000 heat on your mainframe", 25, 1000)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 1,500 heat on your mainframe", 0, 1500, 0, GlobalModTypes.compHeatThreshold, 1.02)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 2,000 heat on your mainframe", 35, 2000)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 3,000 heat on your mainframe", 0, 3000, 0, GlobalModTypes.compHeatThreshold, 1.02)); a++;
        meltToaster.achievementData.Add(new AchievementData(meltToaster.groupId, a, "Reach 5,000 heat on your mainframe", 100, 5000)); a++;
        GM.achievementData.Add(meltToaster);

        a = 0;
        // Group 12000 is the first Feature.dojo group. It applies the ladder to the Doughjough
        // level with dojoTrainSpeed 1.05 at 15 and 42.
        AchievementGroupData bakeAllTheTime = new AchievementGroupData(12000, "Baking is Half the Battle", false, Feature.dojo, Unlocks.none);
        bakeAllTheTime.icon = Resources.Load<Sprite>("Icons/Buildings/Dojo");
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 5", 5, 5)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 10", 10, 10)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 15", 0, 15, 0, GlobalModTypes.dojoTrainSpeed, 1.05)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 20", 15, 20)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 25", 20, 25)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 30", 25, 30)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 42", 0, 42, 0, GlobalModTypes.dojoTrainSpeed, 1.05)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 50", 30, 50)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 60", 40, 60)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 69", 50, 69)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 85", 75, 85)); a++;
        bakeAllTheTime.achievementData.Add(new AchievementData(bakeAllTheTime.groupId, a, "Reach Doughjough level 99", 100, 99)); a++;
        GM.achievementData.Add(bakeAllTheTime);

        a = 0;
        // Group 12100 checks the level reached on one doughjough task, from 2 to 50. It grants
        // dojoTrainSpeed 1.10 at 10 and dojoRepairSpeed 1.1 at 20; 1.10 and 1.1 are the same
        // double. Its top fourth value is 200. No icon is set.
        AchievementGroupData taskTime = new AchievementGroupData(12100, "Toast Those Tasks", false, Feature.dojo, Unlocks.none);
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 2 on a doughjough task", 5, 2)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 4 on a doughjough task", 10, 4)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 6 on a doughjough task", 15, 6)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 8 on a doughjough task", 20, 8)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 10 on a doughjough task", 0, 10, 0, GlobalModTypes.dojoTrainSpeed, 1.10)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 12 on a doughjough task", 25, 12)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 14 on a doughjough task", 30, 14)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 17 on a doughjough task", 40, 17)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 20 on a doughjough task", 0, 20, 0, GlobalModTypes.dojoRepairSpeed, 1.1)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 25 on a doughjough task", 50, 25)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 30 on a doughjough task", 100, 30)); a++;
        taskTime.achievementData.Add(new AchievementData(taskTime.groupId, a, "Reach level 50 on a doughjough task", 200, 50)); a++;
        GM.achievementData.Add(taskTime);

        a = 0;
        // Group 13000 is the first Feature.relics group. It applies the ladder to the Reliquary
        // level with relicCharge 1.04 at 15 and 42.
        AchievementGroupData relicFuse = new AchievementGroupData(13000, "Computational Conundrums", false, Feature.relics, Unlocks.none);
        relicFuse.icon = Resources.Load<Sprite>("Icons/UI/relics/relic");
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 5", 5, 5)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 10", 10, 10)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 15", 0, 15, 0, GlobalModTypes.relicCharge, 1.04)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 20", 15, 20)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 25", 20, 25)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 30", 25, 30)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 42", 0, 42, 0, GlobalModTypes.relicCharge, 1.04)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 50", 30, 50)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 60", 40, 60)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 69", 50, 69)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 85", 75, 85)); a++;
        relicFuse.achievementData.Add(new AchievementData(relicFuse.groupId, a, "Reach Reliquary level 99", 100, 99)); a++;
        GM.achievementData.Add(relicFuse);

        a = 0;
        // Group 13100 sums triggers over all relics, from 5 to 3,500. It grants
        // relicActivateCooldown 1.05 at 100 and relicTriggerTime 1.02 at 1,100. Fourth values
        // start at 5 and reach 200. No icon is set.
        AchievementGroupData relicFired = new AchievementGroupData(13100, "Trigger Happy", false, Feature.relics, Unlocks.none);
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 5 times", 5, 5)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 10 times", 10, 10)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 25 times", 15, 25)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 50 times", 20, 50)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 100 times", 0, 100, 0, GlobalModTypes.relicActivateCooldown, 1.05)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 200 times", 25, 200)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 400 times", 30, 400)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 700 times", 40, 700)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 1,100 times", 0, 1100, 0, GlobalModTypes.relicTriggerTime, 1.02)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 1,600 times", 50, 1600)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 2,500 times", 100, 2500)); a++;
        relicFired.achievementData.Add(new AchievementData(relicFired.groupId, a, "Trigger all relics combined a sum of 3,500 times", 200, 3500)); a++;
        GM.achievementData.Add(relicFired);

        a = 0;
        // Group 13110 counts triggers of a single relic, from 5 to 500, granting
        // relicEquipCooldown 1.05 at 55 and relicCharge 1.02 at 200. Group 13000 grants
        // relicCharge with 1.04.
        AchievementGroupData relicTriggerEdSadistic = new AchievementGroupData(13110, "Don't Get Triggered", false, Feature.relics, Unlocks.none);
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 5 times", 5, 5)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 10 times", 10, 10)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 20 times", 15, 20)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 35 times", 20, 35)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 55 times", 0, 55, 0, GlobalModTypes.relicEquipCooldown, 1.05)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 80 times", 25, 80)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 110 times", 30, 110)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 150 times", 40, 150)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 200 times", 0, 200, 0, GlobalModTypes.relicCharge, 1.02)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 260 times", 50, 260)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 350 times", 100, 350)); a++;
        relicTriggerEdSadistic.achievementData.Add(new AchievementData(relicTriggerEdSadistic.groupId, a, "Trigger a single relic 500 times", 200, 500)); a++;
        GM.achievementData.Add(relicTriggerEdSadistic);

        a = 0;
        // Group 13200 writes its thresholds directly in seconds, not through
        // CustomFunx.TimeInSeconds. Two days is 2 × 86,400 = 172,800, five days is 432,000 and
        // ninety days is 7,776,000, all within int range. No icon is set.
        AchievementGroupData timeConsumerGoods = new AchievementGroupData(13200, "Playing the Long Game", false, Feature.relics, Unlocks.none);
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 2 days", 5, 172800)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 5 days", 10, 432000)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 9 days", 15, 777600)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 14 days", 20, 1209600)); a++;
        // Twenty days is 20 × 86,400 = 1,728,000. This tier grants relicDrawbackReduce 1.01, and
        // the 54-day tier (4,665,600 seconds) grants relicPower 1.01.
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 20 days", 0, 1728000, 0, GlobalModTypes.relicDrawbackReduce, 1.01)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 27 days", 25, 2332800)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 35 days", 30, 3024000)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 44 days", 40, 3801600)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 54 days", 0, 4665600, 0, GlobalModTypes.relicPower, 1.01)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 65 days", 50, 5616000)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 77 days", 100, 6652800)); a++;
        timeConsumerGoods.achievementData.Add(new AchievementData(timeConsumerGoods.groupId, a, "Have a relic's total activated time exceed 90 days", 200, 7776000)); a++;
        GM.achievementData.Add(timeConsumerGoods);

        a = 0;
        // Group 13210 also counts in seconds, for uninterrupted activation from 2 to 40 days: 4
        // days is 345,600 and 40 days is 3,456,000. relicUpgPoints with the whole number 2 is
        // granted on four tiers, at 4, 9, 16 and 24 days, then relicProduction 1.02 at 32 days.
        AchievementGroupData relicHappy = new AchievementGroupData(13210, "Dedication or Laziness?", false, Feature.relics, Unlocks.none);
        relicHappy.icon = Resources.Load<Sprite>("Icons/UI/relics/activated");
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 2 days uninterrupted", 5, 172800)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 4 days uninterrupted", 0, 345600, 0, GlobalModTypes.relicUpgPoints, 2)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 6 days uninterrupted", 15, 518400)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 9 days uninterrupted", 0, 777600, 0, GlobalModTypes.relicUpgPoints, 2)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 12 days uninterrupted", 20, 1036800)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 16 days uninterrupted", 0, 1382400, 0, GlobalModTypes.relicUpgPoints, 2)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 20 days uninterrupted", 30, 1728000)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 24 days uninterrupted", 0, 2073600, 0, GlobalModTypes.relicUpgPoints, 2)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 28 days uninterrupted", 40, 2419200)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 32 days uninterrupted", 0, 2764800, 0, GlobalModTypes.relicProduction, 1.02)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 36 days uninterrupted", 100, 3110400)); a++;
        relicHappy.achievementData.Add(new AchievementData(relicHappy.groupId, a, "Have a relic activated for 40 days uninterrupted", 200, 3456000)); a++;
        GM.achievementData.Add(relicHappy);

        a = 0;
        // Group 100050 is created with the flag true and has one tier. Its threshold, 21,600, is 6
        // × 3,600, the six hours in its description. It carries no fourth value and no modifier,
        // only the trailing 1000001 shared with groups 640 and 720.
        AchievementGroupData waitingGame = new AchievementGroupData(100050, "Anyone Wanna Waste Some Time?", true, Feature.none, Unlocks.none);
        waitingGame.achievementData.Add(new AchievementData(waitingGame.groupId, a, "Spend 6 active hours on a turdtorial map", 0, 21600, 0, GlobalModTypes.none, 0, "", 1000001)); a++;
        GM.achievementData.Add(waitingGame);

        a = 0;
        // Group 100090 is the third group created with the flag true. Unlike the other two, it has
        // twelve tiers, roamer clicks from 250 to 1 million. roamerBoost 1.05 is granted only on
        // its last tier.
        AchievementGroupData lifeGoes = new AchievementGroupData(100090, "Wherever I May Roam", true, Feature.none, Unlocks.none);
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 250 roamers", 1, 250)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 500 roamers", 1, 500)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 1000 roamers", 2, 1000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 2,500 roamers", 2, 2500)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 5,000 roamers", 5, 5000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 10,000 roamers", 5, 10000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 25,000 roamers", 10, 25000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 50,000 roamers", 15, 50000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 100,000 roamers", 25, 100000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 200,000 roamers", 50, 200000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 500,000 roamers", 100, 500000)); a++;
        lifeGoes.achievementData.Add(new AchievementData(lifeGoes.groupId, a, "Click 1,000,000 roamers", 0, 1000000, 0, GlobalModTypes.roamerBoost, 1.05)); a++;
        GM.achievementData.Add(lifeGoes);

        a = 0;
        // Group 999999 counts cheese mints completed, from 10 to 1,000. After the first tier,
        // every tier grants a different resource-family modifier. The first eight (mullets through
        // turds) take 1.02; the last three (blacksmith resources, dive special rewards and garden
        // resources) take 1.05.
        AchievementGroupData cheeseMints = new AchievementGroupData(999999, "Say Cheese (Mint)", false, Feature.none, Unlocks.none);
        cheeseMints.icon = Resources.Load<Sprite>("Icons/UI/market/cheeseMint");
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 10 total cheese mints", 1, 10)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 25 total cheese mints", 0, 25, 0, GlobalModTypes.allMullets, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 50 total cheese mints", 0, 50, 0, GlobalModTypes.allWood, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 75 total cheese mints", 0, 75, 0, GlobalModTypes.allOre, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 100 total cheese mints", 0, 100, 0, GlobalModTypes.allGems, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 150 total cheese mints", 0, 150, 0, GlobalModTypes.allOoze, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 200 total cheese mints", 0, 200, 0, GlobalModTypes.allRunestones, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 250 total cheese mints", 0, 250, 0, GlobalModTypes.allPrints, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 350 total cheese mints", 0, 350, 0, GlobalModTypes.allTurds, 1.02)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 500 total cheese mints", 0, 500, 0, GlobalModTypes.allBlacksmithResources, 1.05)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 700 total cheese mints", 0, 700, 0, GlobalModTypes.diveSpecialRewards, 1.05)); a++;
        cheeseMints.achievementData.Add(new AchievementData(cheeseMints.groupId, a, "Complete 1,000 total cheese mints", 0, 1000, 0, GlobalModTypes.allGardenResources, 1.05)); a++;
        // Last group passed to GM.achievementData.Add; the method returns with no further step
        // once this call completes.
        GM.achievementData.Add(cheeseMints);

    }
}
