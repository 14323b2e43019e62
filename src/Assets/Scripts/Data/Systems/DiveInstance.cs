/*
 * Runs one hero's dungeon dive as a countdown of progress time. The constructor and CompleteDive
 * both call SetDuration to fill durationTotal and durationLeft. AdvanceProgress spends elapsed
 * time scaled by dive speed and calls CompleteDive once for each dive it finishes. CompleteDive
 * grants the rewards, picks the next dungeon and starts a new countdown. The hero and dungeonData
 * fields are not serialized, so they must be set again before AdvanceProgress or SetDuration can
 * use them.
 */
using System;
using UnityEngine;

[Serializable]
public class DiveInstance
{
    public int dungeonID;

    /// <summary>
    /// Dungeon id to switch to on the next completion. Zero means nothing is queued, and
    /// CompleteDive sets it back to 0 once it has been used.
    /// </summary>
    public int queuedNext;
    [NonSerialized]
    public MapData dungeonData;
    public int heroID;
    [NonSerialized]
    public Hero hero;

    /// <summary>
    /// Length of the current dive in progress units, before speed is applied. It is the base
    /// duration divided by the combat modifier from SetDuration.
    /// </summary>
    public float durationTotal;

    public float durationLeft;

    /// <summary>
    /// Starts at 1, so GetEffectiveDurationLeft returns durationLeft unchanged until a speed has
    /// been computed.
    /// </summary>
    [NonSerialized]
    public float effectiveSpeed = 1;
    [NonSerialized]
    public float durationEffective;

    /// <summary>
    /// Read only when nothing is queued. The hero then moves to the next completed and unlocked
    /// dungeon, or else back to Dungeon 1.
    /// </summary>
    public bool continueUpwards;
    public DiveInstance()
    {
    }


    public DiveInstance(Hero hero, GameManager GM, int dungeonID)
    {
        this.dungeonID = dungeonID;

        this.hero = hero;
        heroID = hero.id;

        dungeonData = new MapData(dungeonID, MapType.dungeon);

        SetDuration(GM);
    }





    /// <summary>
    /// Returns the number of dives completed. Example: speed 2 and duration 10 give 20 units. With
    /// durationLeft 5, the first dive completes and 15 units remain. If the new total is 12, a
    /// second dive completes and 3 remain, leaving durationLeft at 9, so the method returns 2.
    /// </summary>
    public int AdvanceProgress(float duration, GameManager GM, bool offline = false)
    {
        effectiveSpeed = GM.dungeonDiverMgr.diveSpeedBonus * hero.GetDiveSpeedBonus(GM);

        duration = duration * effectiveSpeed;

        int breakdown = 0;

        // Fast path for when no dive finishes.
        if (duration < durationLeft)
        {
            durationLeft -= duration;
            return breakdown;
        }

        while (duration > 0)
        {
            // The test is strict. If time exactly equals durationLeft, durationLeft becomes 0 and
            // the completion happens on the next call.
            if (duration > durationLeft)
            {
                duration -= durationLeft;
                // CompleteDive calls SetDuration, which resets durationLeft, so the loop carries
                // the surplus time into the new dive.
                CompleteDive(GM, offline);
                ++breakdown;
                continue;
            }

            durationLeft -= duration;
            duration = 0;
        }

        return breakdown;
    }





    public void CompleteDive(GameManager GM, bool offline = false)
    {
        //just update bonuses once for this when offline
        if (!offline)
            GM.dungeonDiverMgr.UpdateBonuses();

        //---------- PASSIVE POINTS ----------
        double passiveChance = 0;

        // Adds up the passive chance of every hero with class id 10 who is currently diving.
        // However many heroes contribute, one completion grants at most one point.
        foreach (var divingHero in GM.player.heroes)
        {
            if (divingHero.currentClassID == 10 && divingHero.activity == Activities.dungeonDive)
                passiveChance += divingHero.currentClassData.GetPassiveChance(1, divingHero.currentClass);
        }

        if (CustomFunx.GetRandomNumber(0d, 1d) < passiveChance)
            GM.player.dungeonDivers.passivePoints++;

        if (hero.GetTalent(5070).TalentRollSuccess(hero))
            GM.player.dungeonDivers.talentPoints++;

        // Example: dungeon 32 gives 32^0.6 = 8, so 600 XP before the upgrade 3020 multiplier.
        GM.dungeonDiverMgr.GainFeatureXP(Math.Pow(dungeonID, 0.6) * 75 * GM.player.dungeonDivers.GetDiverUpgrade(3020).GetValue());

        //hero relic
        hero.GainRelicCharge(RelicChargeMode.divesCompleted, 1, GM);

        #region COMPLETION REWARDS
        var map = GM.player.maps.GetMap(MapType.dungeon, dungeonID);

        // The value returned after adding 1 is used as the completion count for the plat reward.
        int completions = Convert.ToInt32(map.metrics.UpdateMetric(MetricType.diveCompletions, 1));

        // Both gains are 20% of the per-completion amount.
        map.explore += (map.GetPerCompleteExploreGain(GM) * .2f);
        GM.player.GainResource(ResourceType.portalKnowledge, map.GetPerCompleteExploreGlobalGain(GM) * .2d, GM);

        foreach (var resource in dungeonData.uniqueDiveRewards)
        {
            // Works on a new Resource, so scaling the amount leaves the dungeon's own reward
            // entries unchanged.
            Resource back = new Resource(resource.type, resource.amount);

            back.amount *= GM.dungeonDiverMgr.diveSpecialRewardBonus;

            GM.player.GainResource(back.type, back.amount, GM);
        }

        GM.dungeonDiverMgr.UpdateAllResources();

        //plat milestone reward
        double placGrant = map.CalculatePlatMulletDiveReward(GM, completions);
        GM.player.GainResource(ResourceType.mullets5, placGrant, GM);

        //resources - do these after for the sake of the UI popup
        foreach (var resource in dungeonData.completionRewards)
        {
            Resource back = new Resource(resource.type, resource.amount);

            back.amount *= GM.dungeonDiverMgr.diveNormalRewardBonus;

            GM.player.GainResource(back.type, back.amount, GM);
        }

        GM.player.GainResource(ResourceType.particles, 1, GM);
        #endregion

        #region FIND NEW DUNGEON
        string popup = hero.name + " completed a dungeon dive into Dungeon " + dungeonID;

        // Order of choice: a queued dungeon first, then continueUpwards, then the same dungeon
        // again.
        if (queuedNext > 0)
        {
            popup += "!  Now they're diving into the queued dungeon, ";

            dungeonID = queuedNext;

            dungeonData = new MapData(dungeonID, MapType.dungeon);

            popup += dungeonData.mapName;

            queuedNext = 0;
        }

        else if (continueUpwards)
        {
            int nextDungeon = 1; //start back at 1
            // Looks one dungeon above the current one. It is used only if that dungeon has a
            // completion and is unlocked; otherwise the hero falls back to dungeon 1.
            Map next = GM.player.maps.GetMap(MapType.dungeon, dungeonID + 1);

            if (next != null && next.metrics.GetMetricValue(MetricType.completions) > 0 && next.unlocked)
                nextDungeon = next.mapLevel;

            dungeonID = nextDungeon;

            dungeonData = new MapData(nextDungeon, MapType.dungeon);

            popup = hero.name + " completed a dungeon dive";

            if (dungeonID == 1)
                popup += " - since they were on the highest completed dungeon, they're now returning to dive into Dungeon 1!";

            else
                popup += " - they're now diving into the next higher dungeon, " + dungeonData.mapName + "!";
        }

        else
            popup += "!  Now they're diving back into that same dungeon again.";
        #endregion

        if (!offline)
            GM.PopUpBox("Dungeon Dive Completed", popup, 1, Feature.dungeonDiving, "Icons/Activities/dungeonDive");

        GM.dungeonDiverMgr.UpdatePointsAvailable();
        // Runs after the dungeon switch, so the new dungeon's base time and enemy stats are used,
        // along with the updated dive count.
        SetDuration(GM);

        GM.cheevMgr.CheckCheevProgress(9550, 0);

        int deltaValue = 1;

        // The quester passive doubles the quest progress.
        if (hero.passiveAbility.CheckTrigger(HeroPassiveType.quester))
            deltaValue = 2;

        GM.player.quester.ApplyQuestProgress(QuestType.dungeonDives, deltaValue);
    }

    /// <summary>
    /// Base time grows linearly with dive completions. Example: base 100, 10 completions and bonus
    /// 1 give 100 × 1.6 = 160; bonus 2 gives 130.
    /// </summary>
    public float GetBaseDuration(GameManager GM)
    {
        int completions = Convert.ToInt32(GM.player.maps.GetMap(MapType.dungeon, dungeonID).metrics.GetMetricValue(MetricType.diveCompletions));

        float per = .06f / GM.dungeonDiverMgr.divePerCompIncBonus;

        return dungeonData.baseDiveTime * (1 + completions * per);
    }

    /// <summary>
    /// Converts the remaining progress into real time and caches it in durationEffective.
    /// </summary>
    public float GetEffectiveDurationLeft()
    {
        durationEffective = durationLeft / effectiveSpeed;

        return durationEffective;
    }

    public void SetEffectiveSpeed(GameManager GM)
    {
        effectiveSpeed = GM.dungeonDiverMgr.diveSpeedBonus * hero.GetDiveSpeedBonus(GM);
    }

    public void SetDuration(GameManager GM)
    {
        float duration = GetBaseDuration(GM);

        // Runs before GetEffectiveDurationLeft so the cached real time uses the current speed.
        SetEffectiveSpeed(GM);

        //make it faster for higher damage
        float modifier;

        double heroDmg = hero.GetCombatRating(GM, ignoreModeLimit: true);

        // Uses a fourth root when the hero is stronger than the enemies and a square root
        // otherwise. Example: a ratio of 16 halves the time, and a ratio of 0.25 doubles it.
        if (heroDmg > dungeonData.baseEnemyStats)
            modifier = (float)Math.Pow(heroDmg / dungeonData.baseEnemyStats, 0.25f);
        else
            modifier = (float)Math.Pow(heroDmg / dungeonData.baseEnemyStats, 0.5f);

        duration /= modifier;

        durationTotal = duration;

        // Restarts at the full length. AdvanceProgress tracks any surplus time on its own.
        durationLeft = durationTotal;

        GetEffectiveDurationLeft();
    }
}
