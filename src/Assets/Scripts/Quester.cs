/*
 * Owns the player's daily, weekly and monthly quest lists, the purchased quest upgrades, and the
 * flush counter with its recharge timer. Game events come in through the Apply methods, which pass
 * each event to every quest in every tier and let each quest decide whether it counts.
 * PopulateQuests tops each tier up to the size set by upgrades 1–3 by calling GenerateQuest, which
 * draws a weighted random type not yet used in that tier. The Reset methods count unfinished
 * quests, clear a tier and repopulate. Upgrade records are created lazily by GetQuestUpgrade and
 * kept in questUpgrades so their levels persist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Quester
{
    /// <summary>
    /// Stored flushes. TimeTowardsFlush adds one per completed recharge, capped at 10, or at the
    /// quest feature level when that is higher.
    /// </summary>
    public int flushes;
    /// <summary>
    /// Seconds of unscaled time until the next flush: 36 × 3600 = 129600.
    /// </summary>
    public float nextFlushIn = 3600 * 36; // 36 hours

    /// <summary>
    /// Filled lazily by GetQuestUpgrade, which adds a record only when none with that id exists.
    /// </summary>
    public List<QuestUpgrade> questUpgrades = new List<QuestUpgrade>();
    public List<Quest> dailyQuests = new List<Quest>();
    public List<Quest> weeklyQuests = new List<Quest>();
    public List<Quest> monthlyQuests = new List<Quest>();

    public Metrics metrics = new Metrics();

    public Quester() { }

    /// <summary>
    /// Every tier receives the same event, so one action can advance a daily, a weekly and a
    /// monthly quest at once. Which quests react is left to Quest.
    /// </summary>
    public void ApplyQuestProgress(QuestType type, double amount = 1)
    {
        foreach (Quest quest in dailyQuests)
        {
            quest.ApplySpecificProgress(type, amount);
        }
        foreach (Quest quest in weeklyQuests)
        {
            quest.ApplySpecificProgress(type, amount);
        }
        foreach (Quest quest in monthlyQuests)
        {
            quest.ApplySpecificProgress(type, amount);
        }
    }

    /// <summary>
    /// Same three-tier broadcast as ApplyQuestProgress, for kills of one enemy id.
    /// </summary>
    public void ApplyKillProgress(int enemyID, int amount = 1)
    {
        foreach (Quest quest in dailyQuests)
        {
            quest.ApplyKill(enemyID, amount);
        }
        foreach (Quest quest in weeklyQuests)
        {
            quest.ApplyKill(enemyID, amount);
        }
        foreach (Quest quest in monthlyQuests)
        {
            quest.ApplyKill(enemyID, amount);
        }
    }

    /// <summary>
    /// Same three-tier broadcast for resource gains; the amount is passed through unchanged.
    /// </summary>
    public void ApplyResourceProgress(ResourceType type, double amount)
    {
        foreach (Quest quest in dailyQuests)
        {
            quest.ApplyResource(type, amount);
        }
        foreach (Quest quest in weeklyQuests)
        {
            quest.ApplyResource(type, amount);
        }
        foreach (Quest quest in monthlyQuests)
        {
            quest.ApplyResource(type, amount);
        }
    }

    /// <summary>
    /// Same three-tier broadcast for events that carry both a quest type and a sub-id.
    /// </summary>
    public void ApplyTypeIdProgress(QuestType type, int typeID, double amount = 1)
    {
        foreach (Quest quest in dailyQuests)
        {
            quest.ApplyTypeIdProgress(type, typeID, amount);
        }
        foreach (Quest quest in weeklyQuests)
        {
            quest.ApplyTypeIdProgress(type, typeID, amount);
        }
        foreach (Quest quest in monthlyQuests)
        {
            quest.ApplyTypeIdProgress(type, typeID, amount);
        }
    }

    /// <summary>
    /// Builds one quest for the tier, appends it to that tier's list and returns it. When the tier
    /// already holds 7, it returns null and changes nothing. Types are drawn from potentialQuests,
    /// where repeated entries act as weights.
    /// </summary>
    public Quest GenerateQuest(QuestTier tier, GameManager GM)
    {

        switch (tier)
        {
            case QuestTier.daily:
                if (dailyQuests.Count >= 7) { return null; } //guard clause for # of quests
                break;
            case QuestTier.weekly:
                if (weeklyQuests.Count >= 7) { return null; } //guard clause for # of quests
                break;
            case QuestTier.monthly:
                if (monthlyQuests.Count >= 7) { return null; } //guard clause for # of quests
                break;
        }

        // Before any feature or tier entries are added, the base pool holds 48 entries over 21
        // types. For example, resource has 7 of the 48, about 15%.
        List<QuestType> potentialQuests = new();

        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.usable); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.material); }

        //Explore quests
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.dungeonEventSuccess); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.dungeonEventFail); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.dungeonTickets); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.dungeonTiles); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.overworldCompletions); }

        //Battle quests
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.clickRoamers); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.crit); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.dodge); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.deflect); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.delay); }

        //Skill Quests
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.useItems); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.useSkills); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.splashTimes); }

        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.statusEnemies); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.statusSelf); }
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.gainEquipment); }

        //Kill Quests
        for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.killAny); }
        for (int i = 0; i < 3; i++) { potentialQuests.Add(QuestType.kill); }



        //Resource Quests
        for (int i = 0; i < 7; i++) { potentialQuests.Add(QuestType.resource); }

        //Infinity Portals
        if (GM.player.IsUnlocked(Unlocks.infinityPortals))
        {
            potentialQuests.Add(QuestType.infintyBattles);
            potentialQuests.Add(QuestType.infintyBattles);
        }
        //Alchemy (1 option)
        if (GM.player.GetFeature(Feature.alchemy).unlocked)
        {
            potentialQuests.Add(QuestType.alchemyConvert);
        }
        //Apothecary (5 options) - Brew, Donate, Distill, Storage, Marketplace Purchase
        GameFeature feature = GM.player.GetFeature(Feature.apothecary);
        if (feature.unlocked)
        {

            // Apothecary level gates: distill from level 2 and brew from level 4. Donate, storage
            // and marketplace purchase need only the unlock.
            if (feature.level >= 4)
            {
                potentialQuests.Add(QuestType.brew);
            }
            potentialQuests.Add(QuestType.donate);
            if (feature.level >= 2)
            {
                potentialQuests.Add(QuestType.distill);
            }
            potentialQuests.Add(QuestType.storage);
            potentialQuests.Add(QuestType.marketplacePurchase);
        }
        //Bazaar (1-2 options) Disposal, Trade
        if (GM.player.GetFeature(Feature.bazaar).unlocked)
        {
            potentialQuests.Add(QuestType.disposal);
            // Trade joins only the daily pool.
            if (tier == QuestTier.daily) { potentialQuests.Add(QuestType.trade); }
        }
        //Blacksmith (5 options)...
        if (GM.player.GetFeature(Feature.blacksmith).unlocked)
        {
            // Each blacksmith type enters only when that mode is unlocked; salvage needs only the
            // blacksmith feature.
            if (GM.blacksmithMgr.IsFunctionUnlocked(BlacksmithMode.Reroll)) { potentialQuests.Add(QuestType.reroll); };
            if (GM.blacksmithMgr.IsFunctionUnlocked(BlacksmithMode.Enhance)) { potentialQuests.Add(QuestType.enhance); };
            if (GM.blacksmithMgr.IsFunctionUnlocked(BlacksmithMode.Craft)) { potentialQuests.Add(QuestType.craft); };
            if (GM.blacksmithMgr.IsFunctionUnlocked(BlacksmithMode.Fusion)) { potentialQuests.Add(QuestType.fuse); };
            potentialQuests.Add(QuestType.salvage);

        }
        //Research (1 option)
        if (GM.player.GetFeature(Feature.research).level >= 3)
        {
            potentialQuests.Add(QuestType.research);
        }
        //Blessings (1 option)
        if (GM.player.GetFeature(Feature.blessings).level >= 3)
        {
            potentialQuests.Add(QuestType.blessed);
        }
        //Dive (1 option)
        if (GM.player.GetFeature(Feature.dungeonDiving).level >= 3)
        {
            potentialQuests.Add(QuestType.dungeonDives);
        }
        //Garden (1 option)
        if (GM.player.GetFeature(Feature.garden).level >= 3)
        {
            potentialQuests.Add(QuestType.harvest);
        }

        // Dailies get intervene, stance, targeting, equipment and, at computing level 3,
        // component. Weeklies and monthlies get login, cancel and concentrate instead. Login is
        // absent from the daily pool, so the login quest ResetDailyQuests adds never collides with
        // a drawn one.
        switch (tier)
        {
            case QuestTier.daily:

                for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.intervene); }
                for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.stance); }
                for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.targetEnemies); }

                for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.equipment); }
                if (GM.player.GetFeature(Feature.computing).level >= 3)
                {
                    potentialQuests.Add(QuestType.component);
                }
                break;
            case QuestTier.weekly:
            case QuestTier.monthly:
                for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.login); }
                for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.cancel); }
                for (int i = 0; i < 2; i++) { potentialQuests.Add(QuestType.concentrate); }
                break;
        }



        QuestType type = CustomFunx.GetRandomItemInList(potentialQuests);
        // Redraws until the type is new to this tier, keeping types distinct within a tier. The
        // loop ends because the base pool alone has 21 types, while the guard above leaves at most
        // 6 quests in the tier.
        while (TypeAlreadyExists(tier, type))
        {
            type = CustomFunx.GetRandomItemInList(potentialQuests);
        }

        Quest quest = new Quest() { type = type };
        // Upgrade 4's value, a whole number from 1 to 8, becomes the highest rarity and upgrade
        // 5's value the rare chance. Rarity is set before the required amount is computed.
        quest.DetermineRarity(Convert.ToInt16(GetQuestUpgrade(4).value), GetQuestUpgrade(5).value, GM);
        quest.DetermineValueRequired(tier, GM);

        // Appends to the same list the guard counted, so each non-null return raises that count by
        // one, which PopulateQuests' loops depend on.
        switch (tier)
        {
            case QuestTier.daily:
                dailyQuests.Add(quest);
                break;
            case QuestTier.weekly:
                weeklyQuests.Add(quest);
                break;
            case QuestTier.monthly:
                monthlyQuests.Add(quest);
                break;
        }

        return quest;
    }

    /// <summary>
    /// Linear scan of one tier. Any tier other than daily or weekly falls through to the monthly
    /// list.
    /// </summary>
    public bool TypeAlreadyExists(QuestTier tier, QuestType type)
    {
        List<Quest> quests;
        switch (tier)
        {
            case QuestTier.daily:
                quests = dailyQuests;
                break;
            case QuestTier.weekly:
                quests = weeklyQuests;
                break;
            default:
                quests = monthlyQuests;
                break;
        }
        foreach (Quest quest in quests)
        {
            if (quest.type == type) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Turns the unscaled timer into real time by dividing by the regen multiplier: 129600 s at
    /// ×1.5 is 86400 s, or 24 hours. TimeTowardsFlush multiplies elapsed time by the same
    /// multiplier, so the two agree.
    /// </summary>
    public float GetEffectiveFlushTime(GameManager GM)
    {
        return nextFlushIn / (float)GM.GetGlobalModValue(GlobalModTypes.questFlushRegenSpeed, false, ModType.mult);
    }

    /// <summary>
    /// Returns the stored record for the id. Otherwise it creates one at level 0 with the
    /// definition's base value and stores it, so later LevelUp calls persist. The id must have a
    /// case in QuestUpgradeData.GetQuestUpgradeData.
    /// </summary>
    public QuestUpgrade GetQuestUpgrade(int id)
    {
        QuestUpgrade Q = questUpgrades.Find(upg => upg.id == id);
        if (Q != null) { return Q; }

        Q = new QuestUpgrade(QuestUpgradeData.GetQuestUpgradeData(id));
        questUpgrades.Add(Q);
        return Q;

    }

    /// <summary>
    /// True only when a daily equipment quest that is not turned in asks for this equipment id at a
    /// rarity no higher than the item's. Weekly and monthly lists are not checked.
    /// </summary>
    public bool NeededForQuest(Equipment equip)
    {
        foreach (Quest q in dailyQuests)
        {
            if (!q.turnedIn)
            {
                if (q.type == QuestType.equipment)
                {
                    if (q.typeID == equip.id)
                    {
                        if (equip.rarity >= q.rarity)
                        {
                            return true;
                        }
                    }

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Tops up each tier to its target and keeps existing quests. The targets stay within
    /// GenerateQuest's cap of 7 at every upgrade level (at most 7, 7, and 6 + 1). These loops
    /// depend on that, because a capped call returns null without adding anything.
    /// </summary>
    public void PopulateQuests(GameManager GM)
    {

        int totalDailies = Convert.ToInt16(GetQuestUpgrade(1).value);
        while (dailyQuests.Count < totalDailies)
        {
            GenerateQuest(QuestTier.daily, GM);
        }
        int totalWeeklies = Convert.ToInt16(GetQuestUpgrade(2).value);
        while (weeklyQuests.Count < totalWeeklies)
        {
            GenerateQuest(QuestTier.weekly, GM);
        }
        int totalMonthlies = Convert.ToInt16(GetQuestUpgrade(3).value); //bonused if the infinity portal threshold is met
        if (GM.player.maps.GetMap(MapType.infinity, 3).ConvertToInfinityPortal().IsThresholdMet(5))
        {
            totalMonthlies++;
        }
        while (monthlyQuests.Count < totalMonthlies)
        {
            GenerateQuest(QuestTier.monthly, GM);
        }
    }

    /// <summary>
    /// Counts quests not turned in. Only when that count is above zero does it record it in the
    /// incomplete metric and run achievement check 251. Then it rebuilds the daily list.
    /// </summary>
    public void ResetDailyQuests(GameManager GM)
    {
        int incomplete = 0;
        foreach (Quest dQ in dailyQuests)
        {
            if (!dQ.turnedIn)
            {
                incomplete++;
            }
        }
        if (incomplete > 0)
        {
            metrics.UpdateMetric(MetricType.incomplete, incomplete);
            GM.cheevMgr.CheckCheevProgress(251, 0);
        }

        dailyQuests.Clear();
        // Seeds the new day with an already-completed login quest. Its reward is upgrade 6's value
        // rounded half to even, so 1.5 gives 2 and 2.5 gives 2. The quest counts toward the daily
        // target, so with 3 dailies PopulateQuests generates 2 more.
        dailyQuests.Add(new Quest() { type = QuestType.login, currentProgress = 1, progressRequired = 1, reward = Math.Round(GM.player.quester.GetQuestUpgrade(6).value) });
        // PopulateQuests tops up every tier, not just the dailies.
        PopulateQuests(GM);
    }

    /// <summary>
    /// Same incomplete count and metric as ResetDailyQuests, but the list is refilled with
    /// generated quests only, with no seeded login quest.
    /// </summary>
    public void ResetMonthlyQuests(GameManager GM)
    {
        int incomplete = 0;
        foreach (Quest mQ in monthlyQuests)
        {
            if (!mQ.turnedIn)
            {
                incomplete++;
            }
        }
        if (incomplete > 0)
        {
            metrics.UpdateMetric(MetricType.incomplete, incomplete);
            GM.cheevMgr.CheckCheevProgress(251, 0);
        }
        monthlyQuests.Clear();
        PopulateQuests(GM);
    }

    /// <summary>
    /// Mirrors ResetMonthlyQuests for the weekly list.
    /// </summary>
    public void ResetWeeklyQuests(GameManager GM)
    {
        int incomplete = 0;
        foreach (Quest wQ in weeklyQuests)
        {
            if (!wQ.turnedIn)
            {
                incomplete++;
            }
        }
        if (incomplete > 0)
        {
            metrics.UpdateMetric(MetricType.incomplete, incomplete);
            GM.cheevMgr.CheckCheevProgress(251, 0);
        }
        weeklyQuests.Clear();
        PopulateQuests(GM);
    }

    /// <summary>
    /// Scales elapsed seconds by the flush regen multiplier, then spends them against the timer.
    /// Each time more than the remaining time is available, one flush is granted and the timer
    /// restarts at 36 hours. Example at ×1 with 10 h left and 100 h elapsed: a flush leaves 90 h,
    /// another leaves 54, another leaves 18, and the timer drops to 18 h, three flushes in all.
    /// Zero or negative durations change nothing.
    /// </summary>
    public void TimeTowardsFlush(float duration, GameManager GM)
    {
        float effectiveDuration = duration * (float)GM.GetGlobalModValue(GlobalModTypes.questFlushRegenSpeed, false, ModType.mult);
        while (effectiveDuration > 0)
        {
            // The comparison is strict: time exactly equal to the remaining time leaves the timer
            // at 0 with no flush, and the next positive duration grants it.
            if (effectiveDuration > nextFlushIn)
            {
                effectiveDuration -= nextFlushIn;
                // Flushes above the cap are dropped, but the timer still restarts and the tab is
                // still activated.
                int maxFlush = 10;
                if (GM.questMgr.questFeature.level > 10)
                {
                    maxFlush = GM.questMgr.questFeature.level;
                }

                flushes++;
                if (flushes > maxFlush) { flushes = maxFlush; }
                nextFlushIn = 36 * 3600; //36 hours
                GM.questMgr.ActivateTab();

            }
            else
            {
                nextFlushIn -= effectiveDuration;
                effectiveDuration = 0;
            }
        }

    }

    /// <summary>
    /// Unlocks the quests feature and sets up its manager, then resets all three tiers. Each reset
    /// calls PopulateQuests, so every tier is filled after the daily reset, and the weekly and
    /// monthly resets then clear and regenerate their own lists.
    /// </summary>
    public void UnlockQuester(GameManager GM)
    {
        GM.player.GetFeature(Feature.quests).Unlock(GM, false);
        GM.questMgr.SetupOnStartup();
        GM.player.quester.ResetDailyQuests(GM);
        GM.player.quester.ResetWeeklyQuests(GM);
        GM.player.quester.ResetMonthlyQuests(GM);
    }
}
