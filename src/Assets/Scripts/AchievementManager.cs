/*
 * Tracks achievement progress and draws a paged list of achievements in twelve slots.
 * SetupOnStartup works out the page count from the achievement data, refreshes the completed/total
 * counter, caches the achievements feature and draws page one. It must run after Awake has
 * collected the slots and before any progress check, because CheckCheevProgress reads the cached
 * feature. Game code calls CheckCheevProgress with a group id, and sometimes a value; it finds the
 * player's first unfinished tier in that group, reads the matching live statistic, completes the
 * tier when the threshold is met and updates its progress display. A completion triggers a
 * re-check of the same group so several tiers can finish in one call, and the visible page is
 * redrawn when the achievements store is open.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Central game reference. Every lookup here goes through it: player state, achievement data,
    /// other managers and the current tab. It must be assigned before SetupOnStartup runs.
    /// </summary>
    public GameManager GM;

    /// <summary>
    /// The player's achievements feature, cached by SetupOnStartup. While it is not unlocked,
    /// CheckCheevProgress returns without recording anything, and it is null until setup has run.
    /// </summary>
    public GameFeature cheeveFeature;

    /// <summary>
    /// Shows "completed/total" and is rewritten by every GetCheevCounts call.
    /// </summary>
    public TextMeshProUGUI cheevCountText;

    /// <summary>
    /// Parent object whose AchievementSlot children become the page slots.
    /// </summary>
    public Transform achievementsBox;
    /// <summary>
    /// Filled in Awake from achievementsBox, which replaces any inspector assignment.
    /// UpdateCheevePage indexes slots 0 to 11, so the box needs at least twelve slot children.
    /// </summary>
    public AchievementSlot[] achievementSlots;

    /// <summary>
    /// Shows "Page N of M" using one-based numbers.
    /// </summary>
    public TMP_Text cheevPageText;
    /// <summary>
    /// Zero-based page index, kept out of Unity serialization so it always starts at 0. It stays
    /// between 0 and numPages.
    /// </summary>
    [NonSerialized]
    public int currentPage = 0;

    /// <summary>
    /// Zero-based index of the last page, not the page count; ChangePage wraps between 0 and this
    /// value.
    /// </summary>
    public int numPages;

    /// <summary>
    /// Both counts are per tier, not per group, and GetCheevCounts rebuilds them from zero each
    /// time.
    /// </summary>
    public int totalCheevs;
    public int completedCheevs;

    /// <summary>
    /// Collects the slots early so they exist before SetupOnStartup or any page draw uses them.
    /// </summary>
    void Awake()
    {
        // GetComponentsInChildren without arguments skips inactive objects, so the slots must be
        // active when Awake runs. They are only hidden later by UpdateCheevePage.
        achievementSlots = achievementsBox.GetComponentsInChildren<AchievementSlot>();
    }

    /// <summary>
    /// One-time setup. It depends on GM.achievementData already being loaded and on the slots
    /// gathered in Awake.
    /// </summary>
    public void SetupOnStartup()
    {
        // Twelve groups fit on a page, so the last page index is floor((count-1)/12). For example,
        // 30 groups give 29/12 = 2.42, floored to 2, which means pages 0 to 2; 24 groups give 1
        // and 12 groups give 0. The 12d divisor forces floating-point division before flooring.
        numPages = Convert.ToInt32(Math.Floor((GM.achievementData.Count-1) / 12d));

        // The counter text is set before the first page draw.
        GetCheevCounts();

        // Cached here because CheckCheevProgress dereferences it on every call.
        cheeveFeature = GM.player.GetFeature(Feature.achievements);
        // Direction 0 leaves currentPage unchanged, so this only writes the page label and draws
        // page one.
        ChangePage(0);
    }

    /// <summary>
    /// Moves one page in the direction of the sign of direction, wrapping at both ends. The size of
    /// direction is ignored, so 5 and 1 both move one page, and 0 only refreshes the label and
    /// slots.
    /// </summary>
    public void ChangePage(int direction)
    {
        if (direction > 0)
        {
            // Moving forward from the last page wraps to the first: with numPages 2, forward from
            // index 2 goes to 0.
            if (currentPage == numPages)
            {
                currentPage = 0;
            }
            else
            {
                currentPage++;
            }
        }
        else if (direction < 0)
        {
            // Moving backward from the first page wraps to the last: backward from 0 with numPages
            // 2 lands on index 2.
            if (currentPage == 0)
            {
                currentPage = numPages;
            }
            else
            {
                currentPage--;
            }
        }

        // Adds one to both zero-based values, so index 1 with last index 2 reads "Page 2 of 3".
        cheevPageText.text = "Page " + (currentPage+1).ToString() + " of " + (numPages+1).ToString();

        // The slots are redrawn on every call, including direction 0.
        UpdateCheevePage();
    }

    /// <summary>
    /// Evaluates one achievement group against its current statistic. id selects the group.
    /// manualCheckValue is only read by groups whose progress is reported by the caller instead of
    /// read from game state; every other group ignores it. Only the player's first unfinished tier
    /// is tested per pass, and a completion re-enters this method to test the next tier.
    /// </summary>
    public void CheckCheevProgress(int id, double manualCheckValue = 0)
    {
        // Ultimate Check Function

        if (!cheeveFeature.unlocked)
            return;

        // The data group holds the requirements for each tier; the player group holds progress and
        // completion state for the same tiers.
        AchievementGroupData group = GM.GetAchievementData(id);
        AchievementGroup player = GM.player.GetAchievement(group);
        // The current tier is the first one not yet completed, so the tiers are expected to be in
        // order.
        Achievement playerCheev = SetCurrentCheev(player);

        // Every tier is done, so there is nothing left to track, and this call does not refresh
        // the store page.
        if (playerCheev == null)
            return;

        // The player's tier number indexes the data's tier list, so both lists must line up tier
        // for tier.
        AchievementData cheeve = group.achievementData[playerCheev.tier];
        // Stays false unless a branch calls Complete, in which case it takes Complete's return
        // value. A group id with no case leaves it false and changes no progress.
        bool completed = false;

        // Each case reads its statistic and compares it with the tier's valueRequired, completing
        // the tier on success. It then always refreshes the displayed progress, whether or not the
        // tier completed. The comparisons are inclusive, so meeting the value exactly is enough.
        switch (group.groupId)
        {
            // These four keep a high-water mark: stored progress only rises to a larger reported
            // value. With stored progress 5, a call with 3 keeps 5 and a call with 8 stores 8.
            case 51: // Halloween Witch Event
            case 252: // Quests Completed
            case 640: // Hypothesis Progress
            case 5500: // Daily Challenge Win
                if (manualCheckValue > playerCheev.completionProgress)
                {
                    playerCheev.completionProgress = manualCheckValue;
                }
    
                // The threshold is tested on the stored value, so a tier can complete from
                // progress reported in earlier calls.
                if (playerCheev.completionProgress >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                // The bar shows the stored progress, not the value passed in this call.
                playerCheev.SetCompletionPercentage(playerCheev.completionProgress, cheeve.valueRequired, false);
            break;
            // These five accumulate: each call adds manualCheckValue to the stored progress, so
            // callers pass the increment, not a total. Stored progress 10 plus a call with 5 gives
            // 15, and a call with the default 0 re-checks without adding anything.
            case 1062: // Expand Lands
            case 1063: // Dig Treasure
            case 1510: // RunaroundWraith
            case 5240: // Bazaar Things
            case 100050: // Coop Stored Fort Resources
                playerCheev.completionProgress += manualCheckValue;

                if (playerCheev.completionProgress >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(playerCheev.completionProgress, cheeve.valueRequired, false);
            break;
            // GM.player.gameTime is compared directly with the double requirement, with no integer
            // conversion.
            case 1: // Game Time
                if (GM.player.gameTime >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(GM.player.gameTime, cheeve.valueRequired, false);
            break;
            // Uses the all-time gained total, not the current amount, so spending mullets does not
            // reduce progress.
            case 5: // Mullet Gained All Time
                double tempMullets = GM.player.GetResource(ResourceType.mullets).GetGainedAllTime();
                
                if (tempMullets >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(tempMullets, cheeve.valueRequired, false);
            break;
            // Convert.ToInt32 rounds a double to the nearest integer, with halves going to the
            // even neighbour. A required value of 2.5 therefore becomes 2 in this comparison,
            // while the display still receives the unrounded valueRequired.
            case 50: // Kills
                int killCount = Convert.ToInt32(GM.player.metrics.GetMetricValue(MetricType.kills));
                if (killCount >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(killCount, cheeve.valueRequired, false);
            break;
            // Resurrections are summed across the bestiary by RollUpBestiaryMetric rather than
            // read from the player's own metrics.
            case 60: // Resurrections
                int rezCount = Convert.ToInt32(GM.player.RollUpBestiaryMetric(MetricType.enemyRez));
                if (rezCount >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(rezCount, cheeve.valueRequired, false);
            break;
            // Same pattern as kills: read a player metric, convert it to int and compare it with
            // the converted requirement.
            case 70: // Interventions
                int intCount = Convert.ToInt32(GM.player.metrics.GetMetricValue(MetricType.interventions));
                if (intCount >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(intCount, cheeve.valueRequired, false);
            break;
            // Reads quest metrics through the quester, separately from the caller-reported count
            // that group 252 keeps.
            case 250: // Quests Completed
                int questsCompletedCount = Convert.ToInt32(GM.player.quester.metrics.GetMetricValue(MetricType.completions));
                if (questsCompletedCount >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(questsCompletedCount, cheeve.valueRequired, false);
            break;
            // The incomplete-quests metric from the quester, compared the same way as completions.
            case 251: // Quests Failed
                int questsAbandonedCount = Convert.ToInt32(GM.player.quester.metrics.GetMetricValue(MetricType.incomplete));
                if (questsAbandonedCount >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(questsAbandonedCount, cheeve.valueRequired, false);
            break;
            // Each faction contributes its level minus one, so a faction at level 1 adds nothing.
            // Levels 1, 3 and 4 sum to 0 + 2 + 3 = 5.
            case 450: // Faction Grinding
                int factionLevels = 0;

                foreach (Faction faction in GM.player.factions)
                {
                    factionLevels += faction.level-1;
                }
                if (factionLevels >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(factionLevels, cheeve.valueRequired, false);
            break;
            // Counts hired heroes plus unlocked NPCs.
            case 500: // Meet Everyone
                int numChars = GM.player.heroes.Count + GM.overviewMgr.NPCsUnlocked;
                if (numChars >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(numChars, cheeve.valueRequired, false);
            break;
            // Only the last hero in the list is checked, by casting its rarity enum to int. The
            // displayed progress is always 0 of the requirement, so the bar never shows partial
            // progress.
            case 505: // Meet Legendary
                List<Hero> tempHeroes = GM.player.heroes;
                if ((int)tempHeroes[tempHeroes.Count - 1].heroRarity >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(0, cheeve.valueRequired, false);
            break;
            // Completes as soon as any hero reaches the level and stops scanning there, so
            // highestHeroLevel holds the largest level seen up to that hero. Levels 3, 12 and 7
            // with a requirement of 10 complete at the 12 and show 12. With a requirement of 15,
            // all three are scanned and 12 is shown.
            case 510: // Heros Hired
                int highestHeroLevel = 0;
                foreach (Hero hero in GM.player.heroes)
                {
                    if (hero.level > highestHeroLevel)
                    {
                        highestHeroLevel = hero.level;
                    }
                    // Tested after the highest-level update, so the completing hero's own level is
                    // included in what is shown.
                    if (hero.level >= Convert.ToInt32(cheeve.valueRequired))
                    {
                        completed = playerCheev.Complete(GM, cheeve, this);
                        break;
                    }
                }
                playerCheev.SetCompletionPercentage(highestHeroLevel, cheeve.valueRequired, false);
            break;
            // Sums each hero's level in GetClass(0); no other class index is read.
            case 530: // Hero Class Level
                int totalClassLevels = 0;
                foreach (Hero hero in GM.player.heroes)
                {
                    totalClassLevels += hero.GetClass(0).level;
                }
                if (totalClassLevels >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(totalClassLevels, cheeve.valueRequired, false);
            break;
            // Two thresholds are used. valueRequired is the level passed to each hero's
            // GetActivityCountAboveLevel, and valueRequired2 is the count a single hero must
            // reach. Counts are not summed across heroes; each hero is tested on its own.
            case 600: // Advancements
                int minLevelCond = Convert.ToInt32(cheeve.valueRequired);
                int numberOfHerosWithAtLeast3 = Convert.ToInt32(cheeve.valueRequired2);
                int numberOfHerosAccumulated = 0;

                foreach (Hero hero in GM.player.heroes)
                {
                    // Assigned, not added, so each hero's count replaces the previous hero's.
                    numberOfHerosAccumulated = hero.GetActivityCountAboveLevel(minLevelCond);
                    if (numberOfHerosAccumulated >= numberOfHerosWithAtLeast3)
                    {
                        completed = playerCheev.Complete(GM, cheeve, this);
                        break;
                    }
                }

                // After the loop, the variable holds the count of the last hero examined, and that
                // count is what gets displayed. This is the only branch that passes true as the
                // third argument.
                playerCheev.SetCompletionPercentage(numberOfHerosAccumulated, cheeve.valueRequired, true);
            break;
            // Both use the caller's value directly. Nothing is stored in completionProgress, so
            // each call is judged only on its own value.
            case 700: // Use Color Slot
            case 710: // Equip Color
                if (manualCheckValue >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(manualCheckValue, cheeve.valueRequired, false);
            break;
            // Completes only when the caller passes exactly 1, and the bar is always drawn as 1 of
            // 1.
            case 720: // Use Color Alter
                if (manualCheckValue == 1)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(1, 1, false);
            break;
            // The map groups use the highest completion count for the given map type, taken from
            // the adventure manager.
            case 1050: // Overworld Get
                int overworldComps = GM.adventureMgr.GetHighestMapCompletions(MapType.overworld);
                if (overworldComps >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(overworldComps, cheeve.valueRequired, false);
            break;
            case 1060: // Dungeon Get
                int dungeonComps = GM.adventureMgr.GetHighestMapCompletions(MapType.dungeon);
                if (dungeonComps >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(dungeonComps, cheeve.valueRequired, false);
            break;
            // Reads the tiles-explored metric, not a map completion count.
            case 1061: // Roadblock Land
                int roadblockGets = Convert.ToInt32(GM.player.metrics.GetMetricValue(MetricType.tilesExplored));
                if (roadblockGets >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(roadblockGets, cheeve.valueRequired, false);
            break;
            case 1070: // Secret Get
                int secretGets = GM.adventureMgr.GetHighestMapCompletions(MapType.secret);
                if (secretGets >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(secretGets, cheeve.valueRequired, false);
            break;
            // The furthest infinity wave reached, as reported by the adventure manager.
            case 1500: // Infinite Climb
                int infinityWave = GM.adventureMgr.GetFurthestInfinityWave();
                if (infinityWave >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(infinityWave, cheeve.valueRequired, false);
            break;
            // A metric counter: read the metric, convert it to int and compare it with the
            // converted requirement.
            case 2100: // Items Used
                int itemsUsed = Convert.ToInt32(GM.player.metrics.GetMetricValue(MetricType.itemsUsed));
                if (itemsUsed >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(itemsUsed, cheeve.valueRequired, false);
            break;
            case 2150: // Equipment Drops
                int equipmentDrops = Convert.ToInt32(GM.player.metrics.GetMetricValue(MetricType.equipmentDropped));
                if (equipmentDrops >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(equipmentDrops, cheeve.valueRequired, false);
            break;
            // GetItemTypeCount is queried with a fixed type argument, used as it stands.
            case 2200: // Continuum Space
                int continuumSpaceCounter = GM.inventoryMgr.GetItemTypeCount(1);
                if (continuumSpaceCounter >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(continuumSpaceCounter, cheeve.valueRequired, false);
            break;
            // UniqueMaterialsCount takes GM as an argument to produce its count.
            case 2300: // Unique Materials
                int uniqueMaterials = GM.player.inv.UniqueMaterialsCount(GM);
                if (uniqueMaterials >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(uniqueMaterials, cheeve.valueRequired, false);
            break;
            // The feature-level groups (fortress, tavern, quest board, alchemy, banker, blacksmith
            // and the rest below) all read GetFeature(...).level and compare it with the converted
            // requirement.
            case 3000: // Fortress Level
                int fortressLevel = GM.player.GetFeature(Feature.fortress).level;
                if (fortressLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(fortressLevel, cheeve.valueRequired, false);
            break;
            // The count of 5-star buildings comes from the fortress manager.
            case 3500: // Fortress 5 Star Buildings
                int fortress5StarNum = GM.fortressMgr.GetNumberOf5StarBuildings();
                if (fortress5StarNum >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(fortress5StarNum, cheeve.valueRequired, false);
            break;
            case 3800: // Tavern Level
                int tavernLevel = GM.player.GetFeature(Feature.tavern).level;
                if (tavernLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(tavernLevel, cheeve.valueRequired, false);
            break;
            case 4000: // Quest Board Level
                int questBoardLevel = GM.player.GetFeature(Feature.quests).level;
                if (questBoardLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(questBoardLevel, cheeve.valueRequired, false);
            break;
            case 4010: // Alchemist Lab Level
                int alchemistLabLevel = GM.player.GetFeature(Feature.alchemy).level;
                if (alchemistLabLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(alchemistLabLevel, cheeve.valueRequired, false);
            break;
            // Passes true to GetResourceConversionSum. The result is a double and is compared
            // without integer conversion.
            case 4050: // Alchemist Resource Conversion
                double resourceConversion = GM.player.alchemist.GetResourceConversionSum(true);
                if (resourceConversion >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(resourceConversion, cheeve.valueRequired, false);
            break;
            case 4099: // Jobs Bank Level
                int jobsBankLevel = GM.player.GetFeature(Feature.banker).level;
                if (jobsBankLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(jobsBankLevel, cheeve.valueRequired, false);
            break;
            // A double total compared without integer conversion, so fractional requirements are
            // kept exactly.
            case 4100: // Jobs Bank Total Converted
                double jobsBankTotal = GM.bankerMgr.GetTotalConverted();
                if (jobsBankTotal >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(jobsBankTotal, cheeve.valueRequired, false);
            break;
            case 5000: // Blacksmith Level
                int blacksmithLevel = GM.player.GetFeature(Feature.blacksmith).level;
                if (blacksmithLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(blacksmithLevel, cheeve.valueRequired, false);
            break;
            // This branch never updates completionProgress. It only tests and shows whatever value
            // is already stored on the tier.
            case 5010: // Blacksmith Function
                if (playerCheev.completionProgress >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(playerCheev.completionProgress, cheeve.valueRequired, false);
            break;
            // GetNumDiscovered is queried with a fixed argument, used as it stands.
            case 5020: // Disenchanting Gear Base Type Unlock
                int gearDisenchantTypes = GM.player.inv.GetNumDiscovered(100);
                if (gearDisenchantTypes >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(gearDisenchantTypes, cheeve.valueRequired, false);
            break;
            // The integer count is compared directly with the double requirement, so the
            // requirement is not rounded here.
            case 5100: // Rerolls
                int totalRerolls = GM.player.inv.GetRerollTotalCount();
                if (totalRerolls >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(totalRerolls, cheeve.valueRequired, false);
            break;
            case 5130: // Armory Level
                int armoryLevel = GM.player.GetFeature(Feature.armory).level;
                if (armoryLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(armoryLevel, cheeve.valueRequired, false);
            break;
            case 5135: // Apoth Level
                int apothLevel = GM.player.GetFeature(Feature.apothecary).level;
                if (apothLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(apothLevel, cheeve.valueRequired, false);
            break;
            // Completion is tested on the raw balance. Only afterwards is a negative balance
            // clamped to 0, so the bar never shows negative progress.
            case 5140: // Credits
                double marketCredits = GM.player.GetResource(ResourceType.marketCredits).amount;
                if (marketCredits >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                if (marketCredits < 0)
                {
                    marketCredits = 0;
                }
                playerCheev.SetCompletionPercentage(marketCredits, cheeve.valueRequired, false);
            break;
            // Reads the same market credit balance as group 5140 but completes when the balance is
            // at or below the requirement. A negative balance is shown as its magnitude against
            // the requirement's magnitude: a balance of -300 with a requirement of -1000 shows 300
            // of 1000. A balance of 0 or more shows 0 of 1.
            case 5150: // Debt
                double marketDebt = GM.player.GetResource(ResourceType.marketCredits).amount;
                if (marketDebt <= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                if (marketDebt < 0)
                {
                    playerCheev.SetCompletionPercentage(Math.Abs(marketDebt), Math.Abs(cheeve.valueRequired), false);
                }
                else
                {
                    playerCheev.SetCompletionPercentage(0, 1, false);
                }
            break;
            // The bought-item count for ItemType.item, as a double.
            case 5160: // Items Bought
                double itemsBoughtTotal = GM.player.inv.GetBoughtItemCount(GM, ItemType.item);
                if (itemsBoughtTotal >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(itemsBoughtTotal, cheeve.valueRequired, false);
            break;
            // Reads the apothecary's storage count through HowManyInStorage.
            case 5190: // Elixirs Bought
                double elixirsBoughtTotal = GM.player.apothecary.HowManyInStorage();
                if (elixirsBoughtTotal >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(elixirsBoughtTotal, cheeve.valueRequired, false);
            break;
            // The distilled-item count, with the flag set to true.
            case 5210: // Syps Bought
                double sypsBoughtTotal = GM.player.inv.GetDistilledItemCount(GM, true);
                if (sypsBoughtTotal >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(sypsBoughtTotal, cheeve.valueRequired, false);
            break;
            // The brewed-item count from the inventory, compared as a double.
            case 5230: // Infusions Bought
                double infusionsBoughtTotal = GM.player.inv.GetBrewedItemCount(GM);
                if (infusionsBoughtTotal >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(infusionsBoughtTotal, cheeve.valueRequired, false);
            break;
            case 5235: // Bazaar Level
                int bazaarLevel = GM.player.GetFeature(Feature.bazaar).level;
                if (bazaarLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(bazaarLevel, cheeve.valueRequired, false);
            break;
            // The fusion metric is compared as a double, without rounding.
            case 5300: // Equipment Fusions
                double timesFused = GM.player.metrics.GetMetricValue(MetricType.equipmentFused);
                if (timesFused >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(timesFused, cheeve.valueRequired, false);
            break;
            case 5400: // Crafting
                double timesCrafted = GM.player.metrics.GetMetricValue(MetricType.equipmentCrafted);
                if (timesCrafted >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(timesCrafted, cheeve.valueRequired, false);
            break;
            case 6000: // Artifact Level
                int artifactLevel = GM.player.GetFeature(Feature.artifacts).level;
                if (artifactLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(artifactLevel, cheeve.valueRequired, false);
            break;
            // The sum of all artifact levels, from the artifact manager.
            case 6010: // Total Artifact Levels
                int totalArtifactLevels = GM.artifactMgr.GetTotalArtifactLevels();
                if (totalArtifactLevels >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(totalArtifactLevels, cheeve.valueRequired, false);
            break;
            // The maxed-artifact count, from the artifact manager.
            case 6050: // Maxed Artifacts
                int maxedArtifacts = GM.artifactMgr.GetTotalMaxedArtifacts();
                if (maxedArtifacts >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(maxedArtifacts, cheeve.valueRequired, false);
            break;
            // The ascension count, taken from the player's artifactory rather than the artifact
            // manager.
            case 6060: // Total Ascendings
                int totalAscends = GM.player.artifactory.GetAscensionCount();
                if (totalAscends >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(totalAscends, cheeve.valueRequired, false);
            break;
            case 7000: // Expedition Level
                int expedLevel = GM.player.GetFeature(Feature.expedition).level;
                if (expedLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(expedLevel, cheeve.valueRequired, false);
            break;
            // Counts successful expeditions only; failures are counted separately by group 7100.
            case 7020: // Expedition Complete
                int expedComps = GM.expeditionMgr.GetTotalExpedSuccess();
                if (expedComps >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(expedComps, cheeve.valueRequired, false);
            break;
            // The total travel distance is a double and is compared without conversion.
            case 7050: // Expedition Distance
                double expedDistance = GM.expeditionMgr.GetTotalTravelDistance();
                if (expedDistance >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(expedDistance, cheeve.valueRequired, false);
            break;
            case 7100: // Expedition Kamikaze
                int expedFails = GM.expeditionMgr.GetTotalExpedFailures();
                if (expedFails >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(expedFails, cheeve.valueRequired, false);
            break;
            case 8000: // Research Level
                int researchLevel = GM.player.GetFeature(Feature.research).level;
                if (researchLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(researchLevel, cheeve.valueRequired, false);
            break;
            // Uses whatever GetMostAmountOfConsumedResources returns, compared as a double.
            case 8050: // Research Consumption
                double conductExpense = GM.researchMgr.GetMostAmountOfConsumedResources();
                if (conductExpense >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(conductExpense, cheeve.valueRequired, false);
            break;
            case 9000: // Blessing Level
                int blessingLevel = GM.player.GetFeature(Feature.blessings).level;
                if (blessingLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(blessingLevel, cheeve.valueRequired, false);
            break;
            // The count metric stored on the blessings feature itself, not on the player's
            // metrics.
            case 9050: // Blessings Received
                int blessingCount = Convert.ToInt32(GM.player.GetFeature(Feature.blessings).metrics.GetMetricValue(MetricType.count));
                if (blessingCount >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(blessingCount, cheeve.valueRequired, false);
            break;
            case 9500: // Dungeon Diving Level
                int diverLevel = GM.player.GetFeature(Feature.dungeonDiving).level;
                if (diverLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(diverLevel, cheeve.valueRequired, false);
            break;
            // The dive count, from the dungeon diver manager.
            case 9550: // Total Dives
                int diverTotal = GM.dungeonDiverMgr.GetTotalNumberOfDives();
                if (diverTotal >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(diverTotal, cheeve.valueRequired, false);
            break;
            case 10000: // Library Level
                int libraryLevel = GM.player.GetFeature(Feature.library).level;
                if (libraryLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(libraryLevel, cheeve.valueRequired, false);
            break;
            // The library manager is queried with a fixed argument, used as it stands.
            case 10050: // Active Books
                int bookTotal = GM.libraryMgr.GetAccountBookCompletion(1);
                if (bookTotal >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(bookTotal, cheeve.valueRequired, false);
            break;
            case 11000: // Garden Level
                int gardenLevel = GM.player.GetFeature(Feature.garden).level;
                if (gardenLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(gardenLevel, cheeve.valueRequired, false);
            break;
            case 11050: // Harvests
                int harvestTotal = GM.player.garden.GetTotalHarvests();
                if (harvestTotal >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(harvestTotal, cheeve.valueRequired, false);
            break;
            // The biggest harvest is a double and is compared without conversion.
            case 11060: // Biggest Harvest
                double biggestHarvest = GM.player.garden.GetBiggestHarvest();
                if (biggestHarvest >= cheeve.valueRequired)
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(biggestHarvest, cheeve.valueRequired, false);
            break;
            // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767, so
            // requirements for this group and the next must fit in a short.
            case 11070: // Large Harvest
                int biggestPlotYield = GM.player.garden.GetMostPlantsFromOnePlot();
                if (biggestPlotYield >= Convert.ToInt16(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(biggestPlotYield, cheeve.valueRequired, false);
            break;
            // highestUnlockedPlant is read directly as a field, both for the test and for the
            // display.
            case 11100: // Plant Discoveries
                if (GM.player.garden.highestUnlockedPlant >= Convert.ToInt16(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(GM.player.garden.highestUnlockedPlant, cheeve.valueRequired, false);
            break;
            case 11499: // Computing Level
                int computingLevel = GM.player.GetFeature(Feature.computing).level;
                if (computingLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(computingLevel, cheeve.valueRequired, false);
            break;
            case 11500: // Chips Printed
                int chipsPrintedTotal = GM.player.computing.GetTotalChipsPrinted(GM);
                if (chipsPrintedTotal >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(chipsPrintedTotal, cheeve.valueRequired, false);
            break;
            case 11510: // Components Created
                int componentsTotal = GM.player.computing.GetTotalComponentsCreated();
                if (componentsTotal >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(componentsTotal, cheeve.valueRequired, false);
            break;
            // currentHeat is a float compared with the requirement rounded to int, so a
            // requirement of 99.6 is tested as 100.
            case 11550: // Chip Heat
                float chipHeatTotal = GM.player.computing.currentHeat;
                if (chipHeatTotal >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(chipHeatTotal, cheeve.valueRequired, false);
            break;
            case 12000: // Dojo Level
                int dojoLevel = GM.player.GetFeature(Feature.dojo).level;
                if (dojoLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(dojoLevel, cheeve.valueRequired, false);
            break;
            // The highest training level, as reported by the dojo.
            case 12100: // Train Stat Level
                int trainingLevel = GM.player.dojo.GetHighestTrainingLevel();
                if (trainingLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(trainingLevel, cheeve.valueRequired, false);
            break;
            case 13000: // Relics Level
                int relicLevel = GM.player.GetFeature(Feature.relics).level;
                if (relicLevel >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(relicLevel, cheeve.valueRequired, false);
            break;
            case 13100: // Total Relic Tiggers
                int trigTotal = GM.player.reliquary.TotalTriggers();
                if (trigTotal >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(trigTotal, cheeve.valueRequired, false);
            break;
            case 13110: // Highest Relic Triggers
                int trigHighest = GM.player.reliquary.GetHighestTriggerTotal();
                if (trigHighest >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(trigHighest, cheeve.valueRequired, false);
            break;
            // A float time compared with the requirement rounded to int; the display gets the
            // unrounded requirement.
            case 13200: // Highest Time Activation
                float tempTime = GM.player.reliquary.GetHighestActivationTime();
                if (tempTime >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(tempTime, cheeve.valueRequired, false);
            break;
            // Same pattern as 13200, but reads GetHighestCurrentActivationTime.
            case 13210: // Highest Time Activation
                float tempTimeCurrent = GM.player.reliquary.GetHighestCurrentActivationTime();
                if (tempTimeCurrent >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(tempTimeCurrent, cheeve.valueRequired, false);
            break;
            // The roamers metric, converted to int.
            case 100090: // Roamers / Ultra Beasts
                int ultraBeastsNum = Convert.ToInt32(GM.player.metrics.GetMetricValue(MetricType.roamers));
                if (ultraBeastsNum >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(ultraBeastsNum, cheeve.valueRequired, false);
            break;
            // Recounts first, so tiers completed earlier in this same call through the recursion
            // below are included. With 9 tiers done and a requirement of 10, one more completion
            // is still needed.
            case 999999: // Cheeves
                GetCheevCounts();

                if (completedCheevs >= Convert.ToInt32(cheeve.valueRequired))
                {
                    completed = playerCheev.Complete(GM, cheeve, this);
                }
                playerCheev.SetCompletionPercentage(completedCheevs, cheeve.valueRequired, false);
            break;
        }

        // Depends on Complete leaving the tier with a nonzero completed value, so that the
        // recursive call's SetCurrentCheev moves on to the next tier. Once every tier is done it
        // returns null and the recursion stops. The same manualCheckValue is passed on, so the
        // next tier is judged with it too.
        if (completed)
        {
            CheckCheevProgress(id, manualCheckValue); // In case we want to check multiple cheeves with one function call
            // Runs after the recursion returns, so the counter reflects every tier completed in
            // this call.
            GetCheevCounts();
        }
 
        // Redraws only when the marketplace tab is current and the achievements store is open
        // there. Otherwise the slots stay as they are until the next page draw.
        if (GM.currentTab == GM.marketplaceGroup && GM.marketplaceMgr.openStore == Feature.achievements)
        {
            UpdateCheevePage();
        }
    }

    
    /// <summary>
    /// Walks every player group and every tier in it. Each tier counts toward the total, and tiers
    /// with completed greater than 0 count as done. Three groups with 4, 4 and 2 tiers give a total
    /// of 10.
    /// </summary>
    public void GetCheevCounts()
    {
        totalCheevs = 0;
        completedCheevs = 0;
        foreach (AchievementGroup group in GM.player.achievements)
        {
            foreach (Achievement cheeve in group.achievements)
            {
                if (cheeve.completed > 0)
                {
                    completedCheevs++;
                }
                totalCheevs++;
            }
        }
        // Writes the counter label, for example "7/10".
        cheevCountText.text = completedCheevs.ToString() + "/" + totalCheevs.ToString();
    }

    /// <summary>
    /// Changes nothing. It returns the first tier whose completed value is 0, or null when the
    /// group has no tiers or all of them are completed.
    /// </summary>
    public Achievement SetCurrentCheev(AchievementGroup group)
    {
        foreach (Achievement cheeve in group.achievements)
        {
            if (cheeve.completed == 0)
            {
                return cheeve;
            }
        }
        return null;
    }

    /// <summary>
    /// Fills up to twelve slots, in list order, with the data groups for the current page, and
    /// hides any slots the page leaves empty.
    /// </summary>
    public void UpdateCheevePage()
    {
        // The number of groups to skip: page index 2 skips 24.
        int slotIndex = currentPage * 12;
        int slotCount = 0;
        int cheeveCount = 0;

        foreach (AchievementGroupData achievement in GM.achievementData)
        {
            // slotCount counts every group seen, and cheeveCount counts the slots filled. The loop
            // does not break after twelve; it just stops filling. With 30 groups on page index 2,
            // groups 24 to 29 fill slots 0 to 5.
            if (slotCount >= slotIndex && cheeveCount < 12)
            {
                // Reactivated because a shorter page drawn earlier may have hidden it.
                achievementSlots[cheeveCount].gameObject.SetActive(true);

                // A group is shown as locked if its required feature is not unlocked or its
                // required unlock is missing. Feature.none and Unlocks.none mean there is no
                // requirement of that kind.
                bool shouldLoad = true;

                if (achievement.featureRequired != Feature.none && !GM.player.GetFeature(achievement.featureRequired).unlocked)
                {
                    shouldLoad = false;
                }

                if (achievement.unlockRequired != Unlocks.none && !GM.player.IsUnlocked(achievement.unlockRequired))
                {
                    shouldLoad = false;
                }

                if (shouldLoad)
                {
                    // Only the data group is passed; the slot draws it from there.
                    achievementSlots[cheeveCount].LoadAchievement(achievement);
                }
                else
                {
                    // Locked groups still take a slot, so a group's page and position stay the
                    // same whether or not it is unlocked.
                    achievementSlots[cheeveCount].SetAsLockedCheev();
                }
                cheeveCount++;
            }
            slotCount++;
        }

        // Hides the leftover slots on a short last page: six filled slots leave slots 6 to 11
        // hidden.
        while (cheeveCount < 12)
        {
            achievementSlots[cheeveCount].gameObject.SetActive(false);
            cheeveCount++;
        }

        // The counter is refreshed on every page draw, so it stays current even if tiers completed
        // while the page was not shown.
        GetCheevCounts();
    }
}
