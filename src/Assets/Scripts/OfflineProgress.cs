/*
 * Applies one span of time to the game as offline progress (real absence, or time bought as
 * instant progress) and fills a summary panel with the results. CalculateOfflineProgress works in
 * a fixed order. It first removes wipeout time from the span. It then estimates map completions,
 * kills, resources and experience from the chosen map's recorded metrics and hands them to heroes
 * and the inventory. Next it advances the fortress, shows the resources gathered so far, and
 * advances the other unlocked features. Resource gains collect in the shared resourcesGained list
 * through AddResourceToGains, which is cleared at the end of the resource display. The smaller
 * public methods merge rewards, scale completion rates and pick the source map.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Unity component. Awake must run before CalculateOfflineProgress, because Awake fills the
/// equipment and resource display arrays that the calculation indexes.
/// </summary>
public class OfflineProgress : MonoBehaviour
{
    /// <summary>
    /// Game manager through which player state, the other managers and shared UI texts are reached.
    /// </summary>
    public GameManager GM;
    public TextMeshProUGUI mapCompsAndKillsText;
    /// <summary>
    /// Index of the next hero display slot. It is reset to 0 at the start of the hero section and
    /// ends up holding the number of heroes shown.
    /// </summary>
    public int currentHero;
    [Header ("Hero box")]
    public TextMeshProUGUI additionalHeroText;
    public Image[] heroImage;
    public Image[] heroActivityImage;
    public Image[] heroXpImage;
    public TextMeshProUGUI[] heroXpText;
    public Transform[] levelupImage;
    public TMP_Text[] levelupText;

    public Sprite regXpIcon;
    public Sprite activtyXpIcon;
    [Header("Equipment box")]
    public TextMeshProUGUI additionalitemsText;
    public Transform equipmentBox;
    public Image[] equipmentImage;
    [Header("Resources Box")]
    public TextMeshProUGUI additionalResourcesText;
    /// <summary>
    /// Resources gained during a run, one entry per type as merged by AddResourceToGains. The list
    /// is cleared after it is displayed.
    /// </summary>
    public List<Resource> resourcesGained = new List<Resource>();
    public Transform resGainedGrid;
    /// <summary>
    /// Display boxes for gained resources, collected from resGainedGrid's children in Awake. Their
    /// count caps how many resource entries are shown.
    /// </summary>
    public PopupHolder[] resGainedBoxes;

    [Header("Feature Objects")]
    public Transform workerFeature;
    public Transform fortressFeature;
    public Transform tavernFeature;
    public Transform alchemistFeature;
    public Transform blacksmithFeature;
    public Transform artifactFeature;
    public Transform expeditionFeature;
    public Transform researchFeature;
    public Transform blessingsFeature;
    public Transform diveFeature;
    public Transform libraryFeature;
    public Transform gardenFeature;
    public Transform dojoFeature;
    public Transform relicFeature;
    public Transform computingFeature;

    [Header("Feature Text")]
    public TextMeshProUGUI workerResults;
    public TextMeshProUGUI fortressResults;
    public TextMeshProUGUI tavernResults;
    public TextMeshProUGUI alchemistResults;
    public TextMeshProUGUI blacksmithResults;
    public TextMeshProUGUI artifactResults;
    public TextMeshProUGUI expeditionResults;
    public TextMeshProUGUI researchResults;
    public TextMeshProUGUI blessingResults;
    public TextMeshProUGUI diveResults;
    public TextMeshProUGUI libraryResults;
    public TextMeshProUGUI gardenResults;
    public TextMeshProUGUI dojoResults;
    public TMP_Text relicResults;
    public TMP_Text computingResults;

    /// <summary>
    /// Fraction of the map's recorded per-run rewards, events, experience and kills granted for
    /// offline time. The value 0.75 grants three quarters of the recorded rate.
    /// </summary>
    public double offlineProgressMult = .75f;
    [Header("Saved Numbers")]
    private int buildingsCompleted;
    /// <summary>
    /// Incremented whenever a foreman finishes recovering and starts a queued build during the
    /// fortress simulation.
    /// </summary>
    private int buildingsStarted;



    public void Awake()
    {
        // GetComponentsInChildren also returns an Image on equipmentBox itself if it has one, so
        // that Image becomes a display slot too.
        equipmentImage = equipmentBox.GetComponentsInChildren<Image>();
        resGainedBoxes = resGainedGrid.GetComponentsInChildren<PopupHolder>();
        // Seeds the gains list with two resource types so they take the first display positions.
        // The list is cleared after each display, so only the first run after Awake starts with
        // these entries.
        resourcesGained.Add(new Resource(ResourceType.mullets));
        resourcesGained.Add(new Resource(ResourceType.mullets5));
    }

    /// <summary>
    /// effectiveDuration is the span to apply. boughtTime marks instant progress the player was
    /// given, which changes how the source map is chosen and skips hero countdowns.
    /// </summary>
    public void CalculateOfflineProgress(float effectiveDuration, bool boughtTime = false)
    {


        // Clamps zero, tiny or negative durations to 1, so later divisions by the duration, such
        // as the producer time split, have a nonzero denominator.
        if (effectiveDuration <= 1)
        {
            effectiveDuration = 1;
        }




        //adding instant progress to offline progress
        if (boughtTime == true)
        {
            // Records the granted time on the player, replaces the offline banner with the award
            // message and resets the boost counter text.
            GM.player.boughtTime += effectiveDuration;

            GM.offlineTimeText.text = "You were awarded " + DisplayConversions.FormatTime_D_H_M_S(effectiveDuration, 2) + " instant offline progress";
            GM.boostTimeText.text = "+0";
        }

        // The upgrade reset timer counts down by the whole span, including any wipeout time.
        GM.player.upgResetTimer -= effectiveDuration;


        // partySize decides whether the map simulation runs, and it is the divisor for kills per
        // hero.
        Party adventureParty = GM.heroMgr.GetParty(Activities.adventure);
        int partySize = adventureParty.GetPartySize();

        // Reset per run. The fortress section adds each finished construction to it.
        buildingsCompleted = 0;

        // Fractional completions. The unrounded value is kept because the equipment roll count
        // later scales it directly.
        float completionsDone = 0;





        #region Mass Battles

        double regExpDivided = 0;
        double eventsCompleted = 0;
        double exp = 0;
        double enemiesKilled = 0;
        Map mapToUse = null;
        MapData md = null;
        // Baseline of total relic levels before any time is applied. The relic section subtracts
        // it from the new total to report levels gained during the whole run.
        int relicLevelsGained = 0;

        if (GM.player.GetFeature(Feature.relics).unlocked)
        {
            relicLevelsGained = GM.player.reliquary.GetTotalRelicLevels();
        }

        // Wipeout time is used up first and yields no map progress. Example: a wipeout timer of
        // 600 with 3600 away leaves 3000 of combat and clears the timer. A timer of 5000 drops to
        // 1400 and leaves combat time at 0.
        float calculatedDuration = effectiveDuration;
        if (GM.player.wipeoutTimer > 0)
        {
            if (GM.player.wipeoutTimer < calculatedDuration)
            {
                calculatedDuration -= GM.player.wipeoutTimer;
                GM.player.wipeoutTimer = 0;

            }
            else
            {
                // effectiveDuration still equals calculatedDuration here, so the timer shrinks by
                // the full span.
                GM.player.wipeoutTimer -= effectiveDuration;
                calculatedDuration = 0;

            }




        }

        // This branch only changes the map summary text. Heroes and features further down still
        // use effectiveDuration.
        if (calculatedDuration <= 0)
        {
            mapCompsAndKillsText.text = "Your heroes were wiped out the whole time you were offline!";
        }
        else if (partySize > 0)
        {

            // The chosen map supplies every rate in this block. FindMapUsedForGains gives the
            // selection order.
            mapToUse = FindMapUsedForGains(boughtTime);


            // MapData built from the map's level supplies the map name, enemy lists, waves, drop
            // tables and base enemy stats used in the inventory and relic-charge steps.
            md = new MapData(mapToUse.mapLevel, MapType.overworld);

            // Adds the combat time to the map's offline-duration metric.
            mapToUse.metrics.UpdateMetric(MetricType.durationOffline, calculatedDuration);

            // 1 when the party meets the map's recorded combined level, otherwise the squared
            // ratio of the two.
            double partyLevelSuppression = DeterminePartyCombatLevelNerf(mapToUse);

            // With zero recorded completions no completions are credited. The pro-rated rewards
            // below are still computed from the map's totals.
            if ((int)mapToUse.metrics.GetMetricValue(MetricType.completions) == 0)
            {
                completionsDone = 0;
            }
            else
            {
                // Example: 3600 of combat, a completion duration value of 300 and suppression 0.64
                // give 12 × 0.64 = 7.68 completions. FloorToInt then turns this into 7 whole runs.
                completionsDone = (calculatedDuration / (float)DetermineMapCompletionDurationValue(mapToUse)) * (float)partyLevelSuppression;
            }


            int completionsInt = Mathf.FloorToInt(completionsDone);

            if (completionsInt > 0)
            {
                // CompleteMap runs the whole completions. Copies of the resources it returns go
                // into the summary list only; this loop does not call GainResource on them.
                foreach (Resource res in mapToUse.CompleteMap(GM, completionsInt))
                {
                    Resource res2 = new Resource(res.type, res.amount);
                    AddResourceToGains(res2);
                }
            }

            // Combat time as a fraction of the map's total recorded duration, scaled by
            // suppression. Each all-time total multiplied by it gives a pro-rated offline amount.
            // Example: 3000 of combat against a recorded total of 60000, with suppression 1, gives
            // 0.05.
            var tPerCompletion = calculatedDuration / (mapToUse.metrics.GetMetricValue(MetricType.durationTotal)) * partyLevelSuppression;




            foreach (Resource res in mapToUse.allTimeResourceRewards)
            {
                // Continuing the example: 0.05 × a recorded reward of 2000 × 0.75 = 75. Amounts
                // under 1 are dropped instead of granted.
                double totalgenRes = tPerCompletion * mapToUse.GetMapResourceReward(res.type).amount * offlineProgressMult;

                if (totalgenRes >= 1)
                {

                    Resource res2 = new Resource(res.type, totalgenRes);
                    GM.player.GainResource(res2, GM, true);
                    AddResourceToGains(res2);
                }
            }

            // Events, experience and kills apply partyLevelSuppression again on top of the factor
            // already inside tPerCompletion. A suppression of 0.64 therefore scales these by about
            // 0.41.
            eventsCompleted = tPerCompletion * mapToUse.metrics.GetMetricValue(MetricType.events) * offlineProgressMult * partyLevelSuppression;

            exp = tPerCompletion * mapToUse.metrics.GetMetricValue(MetricType.exp) * offlineProgressMult * partyLevelSuppression;

            enemiesKilled = tPerCompletion * mapToUse.metrics.GetMetricValue(MetricType.kills) * offlineProgressMult * partyLevelSuppression;

            // If the recorded total duration is 0, tPerCompletion is infinite, and multiplying it
            // by a kills metric of 0 gives NaN. The small replacement value floors to 0 kills in
            // the later integer conversions.
            if (double.IsNaN(enemiesKilled))
            {
                enemiesKilled = 0.01;
            }

            mapCompsAndKillsText.text = "You completed " + md.mapName + " " + completionsInt + " times and killed " + enemiesKilled.ToString("n0") + " enemies";

            GM.cheevMgr.CheckCheevProgress(1050, 0);


        }
        else
        {
            mapCompsAndKillsText.text = "You had no explorers so no maps were completed nor enemies killed";
        }



        #endregion

        #region Heroes Section

        // borkIndexText is overwritten with a new marker before each section and emptied at the
        // very end. If the run stops partway, the text keeps the marker of the last section
        // reached.
        GM.borkIndexText.text = "27";

        // The party's average regular experience level, used to scale each adventuring hero's
        // share of experience.
        double heroExpFactor = adventureParty.AverageRegularExpLevel();

        // Kills split evenly across the adventure party. This feeds the per-hero relic-charge
        // estimates.
        double killsPerHero = enemiesKilled / partySize;

        currentHero = 0;
        // Walks all the player's heroes, not only the adventure party, and gives each one display
        // slot. The loop stops when the slots run out, so heroes past heroImage.Length get none of
        // the processing below.
        foreach (Hero hero in GM.player.heroes)
        {
            if (currentHero >= heroImage.Length)
            {
                break;
            }
            // Countdowns advance only for real absence, not for bought time.
            if (boughtTime == false)
            {
                hero.AdjustCountdowns(effectiveDuration);

            }
            int levelupAmount = 0;
            heroImage[currentHero].gameObject.SetActive(true);
            // Sprites are loaded by name from Resources folders, so the avatar and activity enum
            // names must match asset file names.
            heroImage[currentHero].sprite = Resources.Load<Sprite>("Avatars/" + hero.avatar.ToString());

            heroActivityImage[currentHero].sprite = Resources.Load<Sprite>("Icons/Activities/" + hero.activity.ToString());

            var preActivityLevel = hero.GetActivityProgress(hero.activity);
            // Level captured before activity experience is granted. The later comparison uses it
            // to count activity level-ups.
            int currentLevel = preActivityLevel.level;
            // Every processed hero gains activity experience for the full span, whatever the
            // wipeout timer did to combat time.
            double activityExpGained = hero.GainActivityExp(hero.activity, effectiveDuration, GM);

            if (preActivityLevel.level > currentLevel)
            {
                levelupAmount = preActivityLevel.level - currentLevel;

            }




            // Ooze collecting runs its own time-based collection in addition to the activity
            // experience.
            if (hero.activity == Activities.oozeCollecting)
            {
                hero.GetActivityProgress(Activities.oozeCollecting).OozeCollecting(GM, hero, effectiveDuration);
            }


            if (hero.activity == Activities.adventure)
            {
                currentLevel = hero.level;
                heroXpImage[currentHero].sprite = regXpIcon;
                // Example: 1000 experience, party average level 20, hero level 10 and 4 heroes in
                // total give 1000 × 2 / 4 = 500. The divisor is the count of all heroes, not party
                // size, and lower-level heroes get a bigger share.
                var expToGain = exp * (heroExpFactor / hero.level) / GM.player.heroes.Count;

                hero.GainExp(expToGain, GM, true);
                // leveledUp is cleared right after the gain. Level-ups are shown through
                // levelupAmount instead.
                hero.leveledUp = false;

                heroXpText[currentHero].text = DisplayConversions.Display_KMBT(hero.lastExpAmountGained);

                if (hero.level > currentLevel)
                {
                    levelupAmount = hero.level - currentLevel;

                }
                // Class experience takes the raw event count, while equipment experience takes it
                // raised to the power 0.95. For example, 1000 events give about 708 equipment
                // experience.
                ApplyClassXpToHero(hero, eventsCompleted);
                hero.GainEquipExp(Mathf.Pow((float)eventsCompleted, .95f), GM);

                float skillExpGained = 0;

                // Skills with id 0 are skipped. Each other equipped skill gains experience for the
                // combat time, and the sum feeds the skill-use relic charge.
                foreach (Skill skill in hero.equippedSkills)
                {
                    if (skill.id != 0)
                    {
                        skillExpGained += skill.GainOfflineExp(calculatedDuration, GM, hero);
                    }
                }

                if (GM.player.GetFeature(Feature.relics).unlocked)
                {
                    hero.GainRelicCharge(RelicChargeMode.skillUse, skillExpGained, GM);

                    // Charges are estimated from kills per hero. Crits dealt are kills × crit
                    // chance / 2, and crits received are a tenth of that. Example: 200 kills at a
                    // 0.1 crit chance give 10 crits dealt and 1 received.
                    double crits = killsPerHero * hero.CalcCombatChance(GlobalModTypes.chanceCrit, GM, false, hero.damageType) / 2;
                    hero.GainRelicCharge(RelicChargeMode.critsDealt, (float)crits, GM);

                    hero.GainRelicCharge(RelicChargeMode.kills, (float)killsPerHero, GM);
                    hero.GainRelicCharge(RelicChargeMode.hits, (float)killsPerHero, GM);
                    hero.GainRelicCharge(RelicChargeMode.critsReceived, (float)crits / 10, GM);
                    // Damage estimates scale kills by the map's base enemy stats: half of that per
                    // kill is counted as dealt, a twenty-fifth as received.
                    hero.GainRelicCharge(RelicChargeMode.damageDealt, (float)(killsPerHero * md.baseEnemyStats / 2), GM);
                    hero.GainRelicCharge(RelicChargeMode.damageReceived, (float)(killsPerHero * md.baseEnemyStats / 25), GM);

                    // Deflects and dodges use kills × chance / 20. Enemy deflects get 1.05 times
                    // the hero value, and misses get a quarter of dodges.
                    double deflect = killsPerHero * hero.CalcCombatChance(GlobalModTypes.chanceDeflect, GM, false, hero.damageType) / 20;
                    hero.GainRelicCharge(RelicChargeMode.deflectsHero, (float)deflect, GM);
                    hero.GainRelicCharge(RelicChargeMode.deflectsEnemy, (float)deflect * 1.05f, GM);

                    double dodge = killsPerHero * hero.CalcCombatChance(GlobalModTypes.chanceDodge, GM, false, hero.damageType) / 20;
                    hero.GainRelicCharge(RelicChargeMode.dodge, (float)dodge, GM);
                    hero.GainRelicCharge(RelicChargeMode.miss, (float)dodge / 4, GM);

                    double splash = killsPerHero * hero.CalcCombatChance(GlobalModTypes.chanceSplash, GM, false, hero.damageType) / 2;
                    hero.GainRelicCharge(RelicChargeMode.splashesDealt, (float)splash, GM);
                    hero.GainRelicCharge(RelicChargeMode.splashesReceived, (float)splash / 20, GM);

                    // Regeneration is estimated as 0.01% of max HP per unit of the full span. The
                    // same amount also counts as healing.
                    double hpRegen = hero.GetStat(Stats.maxHP).calculatedValue * .0001 * effectiveDuration;
                    hero.GainRelicCharge(RelicChargeMode.hpRegenerated, (float)hpRegen, GM);
                    hero.GainRelicCharge(RelicChargeMode.hpHealed, (float)hpRegen, GM);

                
                
                }
            }
            else
            {
                // Non-adventurers show activity experience with the activity icon.
                heroXpImage[currentHero].sprite = activtyXpIcon;
                heroXpText[currentHero].text = DisplayConversions.Display_KMBT(activityExpGained);

            }

            // For adventurers whose hero level rose, the hero level count replaced the activity
            // level count computed earlier.
            if (levelupAmount > 0)
            {
                levelupImage[currentHero].gameObject.SetActive(true);
                levelupText[currentHero].text = "+" + levelupAmount.ToString();
            }
            else
            {
                levelupImage[currentHero].gameObject.SetActive(false);
            }




            currentHero++;
        }

        GM.borkIndexText.text = "28a";

        // Hides the hero slots left unused after the loop.
        for (int i = currentHero; i < heroImage.Length; i++)
        {
            heroImage[i].gameObject.SetActive(false);

        }

        // Reports how many heroes had no slot.
        if (GM.player.heroes.Count > heroImage.Length)
        {
            additionalHeroText.text = (GM.player.heroes.Count - heroImage.Length).ToString() + " heroes not shown";

        }
        else
        {
            additionalHeroText.text = "";
        }

        #endregion

        #region Inventory Section

        // The whole inventory section needs combat. md is only set when the party was non-empty
        // and combat time remained.
        if (calculatedDuration > 0 && md != null)
        {

            // Every drop multiplier starts from the global all-drop multiplier. Usables also
            // include a talent bonus rolled up over the adventure party.
            double dropChanceAll = GM.GetGlobalModValue(GlobalModTypes.dropChanceAll, true, ModType.mult);
            double dropChanceEquip = (dropChanceAll * GM.GetGlobalModValue(GlobalModTypes.dropChanceEquip, true, ModType.mult));
            double dropChanceUsables = (dropChanceAll * GM.player.TalentBonusRollUp(GM, GM.heroMgr.GetParty(Activities.adventure).heroes, 3032, 0, 1) * GM.GetGlobalModValue(GlobalModTypes.dropChanceUsable, true, ModType.mult));
            double dropChanceMat = dropChanceAll * GM.GetGlobalModValue(GlobalModTypes.dropChanceMat, true, ModType.mult);



            List<Item> materialBag = new List<Item>();
            List<Item> usableBag = new List<Item>();
            List<Item> equipmentBag = new List<Item>();
            List<Drop> cumulitveDrops = new List<Drop>();







            int totalEnemyTypes = md.enemiesEncountered.Count;

            // Kills are split evenly across the encountered enemy types and floored. For example,
            // 1000 kills over 3 types credit 333 to each bestiary entry and kill quest. The
            // killAny quest gets the unrounded total.
            int killsPerType = System.Convert.ToInt32(System.Math.Floor(enemiesKilled / totalEnemyTypes));


            GM.player.quester.ApplyQuestProgress(QuestType.killAny, enemiesKilled);

            if (killsPerType > 0)
            {
                foreach (int id in md.enemiesEncountered)
                {
                    GM.player.GetBeastiaryEntry(id, GM).metrics.UpdateMetric(MetricType.kills, killsPerType);

                    GM.player.quester.ApplyKillProgress(id, killsPerType);
                }
            }


            foreach (Drop rareEnemy in md.rareEnemies.drops)
            {
                // Kills of each rare enemy are total kills × its drop chance, floored. For
                // example, 1000 kills at 0.005 give 5. Its drop table's mass drops are then
                // computed for those 5 kills.
                int killsPerRare = System.Convert.ToInt32(System.Math.Floor(enemiesKilled * rareEnemy.dropChance));

                if (killsPerRare > 0)
                {
                    GM.player.GetBeastiaryEntry(rareEnemy.itemID, GM).metrics.UpdateMetric(MetricType.kills, killsPerRare);

                    GM.player.quester.ApplyKillProgress(rareEnemy.itemID, killsPerRare);

                    List<Drop> rewards = EnemyDB.GetEnemyData(rareEnemy.itemID).dropTable.DetermineMassDrops(dropChanceMat, dropChanceEquip, dropChanceUsables, killsPerRare);

                    foreach (Drop rew in rewards)
                    {
                        cumulitveDrops.Add(rew);
                    }
                }
            }
            GM.borkIndexText.text = "28b";

            // Regular material drops for the floored kill count.
            foreach (Drop rew in mapToUse.CalcMatDrops(System.Convert.ToInt32(System.Math.Floor(enemiesKilled)), GM, dropChanceMat))
            {
                cumulitveDrops.Add(rew);
            }
            // toCons ends up holding MapData's mass-battle consumable drops whenever md is set,
            // replacing the map's own item drops.
            var toCons = mapToUse.CalcItemDrops(System.Convert.ToInt32(System.Math.Floor(enemiesKilled)), GM, dropChanceUsables);

            if (md != null)
            {
                toCons = md.GetMassBattlesConsumableDrops(System.Convert.ToInt32(System.Math.Floor(enemiesKilled)), dropChanceUsables);
            }


            foreach (Drop rew in toCons)
            {
                cumulitveDrops.Add(new Drop(rew.itemID, 0, rew.quantity));
            }



            int dropAccessNum = 0;

            if (md != null)
            {
                // Equipment rolls are completions × waves × 0.75, floored and capped at 250.
                // Example: 7.68 × 10 waves × 0.75 = 57.6, which gives 57 rolls.
                dropAccessNum = Mathf.FloorToInt((float)completionsDone * md.waves * 0.75f);
            }

            if (dropAccessNum > 250)
            {
                dropAccessNum = 250;
            }


            for (int i = 0; i < dropAccessNum; i++)
            {

                // A roll can return null, meaning nothing dropped on that roll.
                Drop newDrop = md.equipDrops.DetermineRandomRareEnemy(dropChanceEquip);
                if (newDrop != null)
                {
                    cumulitveDrops.Add(newDrop);
                }
            }

            double additionalRareChance = GM.GetGlobalModValue(GlobalModTypes.equipmentRarity, true, ModType.mult);

            double equipQualMultemp = GM.GetGlobalModValue(GlobalModTypes.equipQuality, true, ModType.mult);


            // Each drop with a positive quantity is routed by item type. Usables and materials
            // merge into bags by id. Everything else becomes Equipment and is granted to the
            // inventory right away.
            foreach (Drop rew in cumulitveDrops)
            {
                if (rew.quantity > 0)
                {
                    var reward = new ItemData(rew.itemID);

                    if (reward == null) { Debug.Log(rew.itemID); }
                    switch (reward.type)
                    {
                        case ItemType.item:
                            usableBag = AddItemToRewardsBag(usableBag, new Item(rew.itemID, rew.quantity));
                            break;
                        case ItemType.material:
                            materialBag = AddItemToRewardsBag(materialBag, new Item(rew.itemID, rew.quantity));
                            break;
                        default:

                            // Level = (upgrade bonus from 1.1 × the equipment drop chance +
                            // effective level of adventureMgr.curMap), multiplied by random
                            // factors in 0.9–1.0, 1.0–1.1 and 1 up to the quality multiplier.
                            // Example: a base of 50 ranges from 45 up to 55 × quality. The level
                            // comes from curMap, not from the map chosen for gains.
                            double equipLevel = (CustomFunx.GetEquipmentLevelPlusUps(dropChanceEquip * 1.1) + GM.adventureMgr.curMap.GetEffectiveMapLevel()) * CustomFunx.GetRandomNumber(.9, 1.0) * CustomFunx.GetRandomNumber(1, 1.1) * CustomFunx.GetRandomNumber(1, equipQualMultemp);

                            var equip = new Equipment(rew.itemID, GM, Feature.adventure, equipLevel, 0, false);

                            GM.inventoryMgr.GainItem(equip, false, Feature.adventure, true);

                            equipmentBag.Add(equip);

                            break;
                    }
                }
            }

            // Counted before condensing, so every Equipment piece counts once toward the relic
            // charge.
            int totalEquips = equipmentBag.Count;


            int totalUsables = 0;
            int totalMaterials = 0;

            // Merges equipment by id into display entries with counts.
            var condensedEquipmentBag = CondenseEquipmentList(equipmentBag);
            var num = condensedEquipmentBag.Count + usableBag.Count + materialBag.Count;
            int index = 0;

            // Slots are filled in order: equipment, then usables, then materials. Entries past the
            // last slot are still granted but not shown.
            foreach (Item item in condensedEquipmentBag)
            {
                if (index < equipmentImage.Length)
                {
                    equipmentImage[index].gameObject.SetActive(true);
                    equipmentImage[index].sprite = item.GetData().image;
                    equipmentImage[index].GetComponentInChildren<TextMeshProUGUI>().text = item.quantity.ToString("n0");

                    index++;
                }
            }

            condensedEquipmentBag.Clear();


            foreach (Item item in usableBag)
            {
                if (index < equipmentImage.Length)
                {
                    equipmentImage[index].gameObject.SetActive(true);
                    equipmentImage[index].sprite = item.GetData().image;
                    equipmentImage[index].GetComponentInChildren<TextMeshProUGUI>().text = item.quantity.ToString("n0");
                    index++;

                }
                totalUsables += item.quantity;

                // Usables and materials are granted here, after merging. Equipment was already
                // granted when it was created.
                GM.inventoryMgr.GainItem(item, false, Feature.adventure, false);
            }

            usableBag.Clear();


            foreach (Item item in materialBag)
            {
                if (index < equipmentImage.Length)
                {
                    equipmentImage[index].gameObject.SetActive(true);
                    equipmentImage[index].sprite = item.GetData().image;
                    equipmentImage[index].GetComponentInChildren<TextMeshProUGUI>().text = item.quantity.ToString("n0");
                    index++;
                }
                totalMaterials += item.quantity;

                GM.inventoryMgr.GainItem(item, false, Feature.adventure, false);

            }

            materialBag.Clear();

            for (int i = index; i < equipmentImage.Length; i++)
            {
                equipmentImage[i].gameObject.SetActive(false);
            }



            // The overflow note appears when more than 52 distinct entries were produced.
            if (num > 52)
            {
                additionalitemsText.text = "+" + (num - 52).ToString() + " items not shown";
            }
            else
            {
                additionalitemsText.text = "";
            }

            // Every adventure-party hero gets relic charge for the full totals, not a share.
            foreach (Hero hero in GM.adventureMgr.adventureParty.heroes)
            {
                hero.GainRelicCharge(RelicChargeMode.gainEquipment, totalEquips, GM);
                hero.GainRelicCharge(RelicChargeMode.gainMaterial, totalMaterials, GM);
                hero.GainRelicCharge(RelicChargeMode.gainUsable, totalUsables, GM);
            }

        }
        else
        {
            // With no combat, every item slot is hidden.
            for(int i = 0; i < equipmentImage.Length; i++)
            {
                equipmentImage[i].gameObject.SetActive(false);
            }
        }


        #endregion

        #region Feature Section

        GM.borkIndexText.text = "29";

        if (GM.player.GetFeature(Feature.fortress).unlocked)
        {
            GM.player.fortress.upgradeGridResetTimer -= effectiveDuration;

            // Each foreman uses up the full span in a loop, moving between modes as work finishes.
            // Training takes all remaining time. Building uses only the time needed to finish and
            // passes the rest on to the next loop pass.
            foreach (Foreman foreman in GM.player.fortress.foremen)
            {
                float timeLeftover1 = effectiveDuration;

                while (timeLeftover1 > 0)
                {
                    switch (foreman.foremanMode)
                    {
                        case ForemanMode.Recovery:
                            // Example: an activityTimer of 600 with GetUpgradeValue(6) returning 2
                            // needs 300 of offline time. With 1000 available, the foreman recovers
                            // and 700 remains for a queued build.
                            float howLongstoRecover = foreman.activityTimer / foreman.GetUpgradeValue(6);

                            if (howLongstoRecover >= timeLeftover1)
                            {
                                foreman.RecoveryTick(timeLeftover1);
                                timeLeftover1 = 0;
                            }
                            else
                            {
                                foreman.RecoveryTick(howLongstoRecover);
                                timeLeftover1 -= howLongstoRecover;

                                if (foreman.queuedBuilds.Count > 0)
                                {
                                    GM.fortressMgr.StartConstructionFromQueue(foreman, 0);
                                    buildingsStarted += 1;

                                }
                            }
                            break;
                        case ForemanMode.Training:
                            foreman.TrainingTick(timeLeftover1, GM);
                            timeLeftover1 = 0;

                            break;

                        case ForemanMode.Building:
                            BuildingSlot buildSlot = GM.fortressMgr.GetBuildingSlot(foreman.buildingId);
                            buildSlot.building.AssignForeman(foreman);
                            // Speed is recalculated after the foreman is assigned. buildTimeToGo /
                            // speed is the offline time needed: 900 left at speed 3 needs 300.
                            float buildSpeed = buildSlot.UpdateBuildingSpeed();
                            float howLongToBuild = buildSlot.building.buildTimeToGo / buildSpeed;

                            if (howLongToBuild > timeLeftover1)
                            {
                                buildSlot.MakeBuildingConstructionProgress(timeLeftover1);
                                // Records how much of the run overlapped construction. The
                                // producer pass below applies the gather nerf to that share.
                                buildSlot.building.nerfedOfflineProdTime = timeLeftover1;

                                timeLeftover1 = 0;

                            }
                            else
                            {
                                buildSlot.MakeBuildingConstructionProgress(howLongToBuild);

                                buildSlot.building.nerfedOfflineProdTime = howLongToBuild;

                                timeLeftover1 -= howLongToBuild;
                                buildingsCompleted += 1;

                            }


                            break;
                    }
                }
            }


            foreach (Building building in GM.player.fortress.buildings)
            {



                // Clears the upgrade marker on any building that has no foreman building it.
                if (building.currentlyUpgrading >= 0 && building.buildForeman == null)
                {
                    building.currentlyUpgrading = -1;
                }

               


                // Buildings at level 0 produce nothing.
                if (building.level == 0)
                {
                    continue;
                }
                float incrementalTimePublic = effectiveDuration;

                BuildingData buildingData = GM.fortressMgr.GetBuildingData(building.id);
                GM.fortressMgr.GetBuildingSlot(building.id);

                if (buildingData.buildingType == BuildingType.Producer)
                {
                    if (building.currentlyUpgrading <= 0 && building.nerfedOfflineProdTime > 0)
                    {


                        // The split charges the construction overlap at the nerfed rate. Example:
                        // a span of 3600 with 1200 under construction and a nerf of 0.5 gives 1200
                        // × 0.5 + 2400 = 3000 of production time.
                        float percentOfFullResources = building.nerfedOfflineProdTime / incrementalTimePublic;

                        float newTime1 = percentOfFullResources * incrementalTimePublic;
                        float fullResourceTime = incrementalTimePublic - newTime1;

                        newTime1 *= (float)GM.fortressMgr.globalGatherConstructionNerf;
                        Debug.Log("Nerf time: " + newTime1 + " not nerf time: " + fullResourceTime + " nerf percent: " + percentOfFullResources);
                        incrementalTimePublic = newTime1 + fullResourceTime;
                    }



                    // Resources returned by ProcessGains are added to the summary.
                    foreach (Resource res in building.ProcessGains(incrementalTimePublic, GM))
                    {
                        AddResourceToGains(res);
                    }
                    continue;
                }


                //worker
                else if (building.id == 500)
                {
                    // Worker building: the first worker arrives when productionTimeLeft runs out,
                    // then one more for each full gain time. Example: 100 left, 1000 away and a
                    // gain time of 300 give 3 workers and reset productionTimeLeft to 0. The loop
                    // only continues while more than a full period remains.
                    var incrementalTime = effectiveDuration;
                    int newWorkerCount = 0;

                    if (building.productionTimeLeft > incrementalTime)
                    {
                        building.productionTimeLeft -= incrementalTime;
                    }
                    else
                    {
                        var time = building.DetermineWorkerGainTime(GM);
                        int resGained = 1;
                        incrementalTime -= building.productionTimeLeft;
                        while (incrementalTime > time)
                        {
                            resGained += 1;
                            incrementalTime -= time;
                        }



                        // The count returned here, not resGained, drives the summary text.
                        newWorkerCount = GM.player.fortress.GainNewWorker(GM, resGained);

                        building.productionTimeLeft = time - incrementalTime;
                    }

                    if (newWorkerCount > 0)
                    {
                        workerFeature.gameObject.SetActive(true);
                        workerResults.text = newWorkerCount.ToString() + " new worker" + CustomFunx.PluralOrNot(newWorkerCount) + " showed up";

                    }
                    else
                    {
                        workerFeature.gameObject.SetActive(false);

                    }

                    continue;
                }



            }

            // The fortress line appears only if at least one construction finished.
            if (buildingsCompleted > 0)
            {
                fortressFeature.gameObject.SetActive(true);
                fortressResults.text = buildingsCompleted.ToString() + " construction effort" + CustomFunx.PluralOrNot(buildingsCompleted) + " completed";
            }
        }

        GM.borkIndexText.text = "30";

        #region Resource Section

        // writeIndex counts every resource of at least 0.5, including those past the last box, so
        // the overflow count covers them.
        int writeIndex = 0;

        foreach (Resource res in resourcesGained)
        {

            if (res.amount >= .5)
            {
                if (writeIndex < resGainedBoxes.Length)
                {
                    resGainedBoxes[writeIndex].gameObject.SetActive(true);
                    // Index 1 picks the second Image in the box's hierarchy for the icon.
                    resGainedBoxes[writeIndex].GetComponentsInChildren<Image>()[1].sprite = CustomFunx.GetResourceSprite(res.type);

                    resGainedBoxes[writeIndex].GetComponentInChildren<TMP_Text>().text = DisplayConversions.Display_KMBT(res.amount);

                }
                writeIndex++;
            }



        }

        for (int i = writeIndex; i < resGainedBoxes.Length; i++)
        {
            resGainedBoxes[i].gameObject.SetActive(false);


        }

        if (writeIndex >= resGainedBoxes.Length)
        {
            additionalResourcesText.text = "+" + (writeIndex - resGainedBoxes.Length).ToString() + " resources not shown";
        }
        else
        {
            additionalResourcesText.text = "";
        }
        // Any AddResourceToGains call after this point starts the list for the next display.
        resourcesGained.Clear();

        GM.borkIndexText.text = "31";


        #endregion
        // Tavern time only advances once fortress building 13 has a level above 0.
        if (GM.player.fortress.GetBuilding(13).level > 0)
        {

            // The number shown is all available heroes, not only those that arrived during this
            // run.
            if (GM.tavern.DecrementTavernTime(effectiveDuration) > 0)
            {
                tavernFeature.gameObject.SetActive(true);
                tavernResults.text = GM.player.availableHeroes.Count.ToString() + " new heroes arrived";
            }
        }


        GM.borkIndexText.text = "32";
        if (GM.player.GetFeature(Feature.quests).unlocked == true)
        {
            GM.player.quester.TimeTowardsFlush(effectiveDuration, GM);

        }
        GM.borkIndexText.text = "32a";


        if (GM.player.GetFeature(Feature.alchemy).unlocked == true)
        {
            // Counting converting vats before and after UpdateVats gives the number that finished.
            // vatsCompleted holds vats still converting afterwards: 3 before and 1 after report 2.
            int vatsConverting = 0;
            foreach (AlchemyVat vat in GM.player.alchemist.alchemyVats)
            {
                if (vat.converting)
                {
                    vatsConverting++;
                }
            }
            GM.alchemyMgr.UpdateVats(effectiveDuration);
            int vatsCompleted = 0;
            int vatsEmpty = 0;
            foreach (AlchemyVat vat in GM.player.alchemist.alchemyVats)
            {
                if (vat.converting)
                {
                    vatsCompleted++;
                }
                else
                {
                    vatsEmpty++;
                }
            }

            int results = vatsConverting - vatsCompleted;
            if (results > 0)
            {
                alchemistFeature.gameObject.SetActive(true);
                alchemistResults.text = results.ToString() + " alchemy vat" + CustomFunx.PluralOrNot(results) + " completed conversion";
            }

        }
        GM.borkIndexText.text = "33";

        // Order: restock timer, distilling, brewing and worker pay, then a storage charge for the
        // full span spent from market credits.
        if (GM.player.GetFeature(Feature.apothecary).unlocked == true)
        {

            GM.player.apothecary.DecrementRestockTime(effectiveDuration, GM);

            GM.apothecaryMgr.DistillStuff(effectiveDuration);

            GM.apothecaryMgr.BrewStuff(effectiveDuration);

            GM.apothecaryMgr.ProcessHeroWorkerCreditPay(effectiveDuration);

            GM.player.GetResource(ResourceType.marketCredits).Spend(GM.apothecaryMgr.CalculateStorageCharge(effectiveDuration));
        }

        GM.borkIndexText.text = "34";



        if (GM.player.GetFeature(Feature.bazaar).unlocked == true)
        {

            GM.player.bazaar.DecrementTimers(effectiveDuration, GM, GM.bazaarMgr.workerEffect);

            GM.bazaarMgr.AwardWorkerExp(effectiveDuration);

        }

        GM.borkIndexText.text = "35";


        if (GM.player.GetFeature(Feature.armory).unlocked == true)
        {
            GM.player.armorer.DecrementStockResetTimer(GM, effectiveDuration);

        }

        GM.borkIndexText.text = "35a";

        if (GM.player.GetFeature(Feature.blacksmith).unlocked == true)
        {
            GM.player.blacksmith.upgradeGridResetTimer -= effectiveDuration;

        }

        // Crafting depends on the blacksmith's craft function unlock, separate from the feature
        // check above.
        if (GM.blacksmithMgr.IsFunctionUnlocked(BlacksmithMode.Craft) == true)
        {
            var forgesMade = 0;
            foreach (BlacksmithForge forge in GM.player.blacksmith.blacksmithForges)
            {
                // A forge is busy if it has an item or exactly two fusion pieces.
                // MakeForgeProgress returns unused time, and each positive return counts as one
                // crafted item. The loop stops when time runs out, or when the forge is idle and
                // the shared queue is empty.
                if (forge.itemId != 0 || forge.fusionEquipment.Count == 2)
                {
                    var incre = effectiveDuration;


                    while (incre > 0)
                    {
                        incre = forge.MakeForgeProgress(incre, GM);
                        if (incre > 0)
                        {
                            forgesMade++;
                        }

                        if (GM.player.blacksmith.blacksmithQueues.Count == 0 && forge.itemId == 0 && forge.fusionEquipment.Count != 2)
                        {
                            incre = 0;
                        }
                    }
                }
            }

            int queues = GM.player.blacksmith.blacksmithQueues.Count;

            if (forgesMade > 0 || queues > 0)
            {
                blacksmithResults.text = forgesMade.ToString() + " items crafted\n" + queues.ToString() + " in queue";

                blacksmithFeature.gameObject.SetActive(true);
            }
        }

        GM.borkIndexText.text = "36";

        if (GM.player.GetFeature(Feature.artifacts).unlocked == true)
        {
            GM.player.artifactory.upgradeGridResetTimer -= effectiveDuration;
            var charged = 0;
            var waiting = 0;

            foreach (ArtifactCharger charger in GM.player.artifactory.chargers)
            {

                // A Charge result of 2 counts as an artifact ready for upgrade.
                var result = charger.Charge(effectiveDuration, GM);

                if (result == 2)
                {
                    charged++;
                }
            }

            artifactResults.text = "";

            if (charged > 0 || waiting > 0)
            {
                artifactFeature.gameObject.SetActive(true);
                if (charged > 0)
                {
                    artifactResults.text = charged.ToString() + " artifact" + CustomFunx.PluralOrNot(charged) + " ready for upgrade\n";
                }


            }



        }
        GM.borkIndexText.text = "37";

        if (GM.player.GetFeature(Feature.expedition).unlocked == true)
        {
            GM.player.expeditions.DecrementRejectionTimer(effectiveDuration, GM);

            GM.expeditionMgr.UpdatePassiveSuccessChance(effectiveDuration);

            var completed = 0;
            foreach (ExpeditionTeam team in GM.player.expeditions.expeditionTeams)
            {

                // Only teams whose expedition has a level above 0 advance. A remaining distance of
                // 0 or less counts as completed.
                if (team.expedition != null && team.expedition.level > 0)
                {

                    team.UpdateSpeed(GM);
                    team.AdvanceExpedition(effectiveDuration, GM);
                    if (team.expedition.distanceRemaining <= 0)
                    {
                        completed += 1;
                    }


                }

            }
            if (completed > 0)
            {
                expeditionFeature.gameObject.SetActive(true);
                expeditionResults.text = completed.ToString() + " expedition" + CustomFunx.PluralOrNot(completed) + " completed";
            }

        }

        GM.borkIndexText.text = "38";
        if (GM.player.GetFeature(Feature.research).unlocked == true)
        {
            //research
            float minimumTimeGrain = 300f;
            // Research advances in fixed steps of 300, checking resources after each step. For
            // example, 1000 gives 3 steps covering 900. A span under 300 becomes one step of the
            // whole duration.
            int iterations = System.Convert.ToInt32(System.Math.Floor(effectiveDuration / minimumTimeGrain));

            if (iterations == 0)
            {
                minimumTimeGrain = effectiveDuration;
                iterations = 1;
            }

            int researchGained = 0;
            int idleTeams = 0;

            // Teams with no research, research id 0 or missing resources count as idle. The others
            // count as underway and advance until they reach max level or run out of resources.
            foreach (ResearchTeam team in GM.player.researchLab.researchTeams)
            {
                if (team != null)
                {
                    if (team.research == null)
                    {
                        idleTeams += 1;
                    }
                    else if (team.research.id == 0)
                    {
                        idleTeams += 1;
                    }
                    else
                    {

                        if (!team.HasResources())
                        {
                            idleTeams += 1;
                        }
                        else
                        {
                            researchGained += 1;
                            var researchDetails = team.research.GetData();

                            for (int i = 0; i < iterations; i++)
                            {
                                if (team.research.level == researchDetails.maxLevel)
                                {
                                    // Setting i to iterations ends the loop once continue returns
                                    // to the loop condition.
                                    i = iterations;
                                    continue;
                                }

                                team.AdvanceResearch(minimumTimeGrain, true);

                                if (!team.HasResources())
                                {
                                    i = iterations;
                                    continue;
                                }

                            }
                        }

                    }
                }

            }

            if (GM.researchMgr.pendingTeamUnlock)
            {
                //reconfirm the number of research teams now in case we math'd out unlocking a new team
                GM.player.researchLab.ConFirmNumberOfResearchTeams(GM);

            }
            // A funding drain result above 1 is shown as solvency time. A result of 1 or less
            // reports that research has halted.
            float timeToSolvency = (float)GM.researchMgr.UpdateOverallFundingDrain();

            if (timeToSolvency > 1)
            {
                researchResults.text = "Funds solvent for " + DisplayConversions.FormatTime_D_H_M_S(timeToSolvency, 1) + "\n" + researchGained + " project"
                    + CustomFunx.PluralOrNot(researchGained) + " underway\n" + idleTeams + " team" + CustomFunx.PluralOrNot(idleTeams) + " idle";

            }
            else
            {
                researchResults.text = "No funds!  Research halted!";
            }



            researchFeature.gameObject.SetActive(true);

        }

        GM.borkIndexText.text = "39";


        if (GM.player.GetFeature(Feature.blessings).unlocked)
        {
            // The result is read as two counts: index 0 for expired blessings and index 1 for
            // renewed ones.
            var blessingResult = GM.blessingMgr.ProcessBlessings(effectiveDuration, true);

            if (blessingResult[0] > 0 || blessingResult[1] > 0)
            {
                blessingsFeature.gameObject.SetActive(true);

                string results = "";

                if (blessingResult[0] > 0)
                {
                    results += blessingResult[0].ToString() + " blessing" + CustomFunx.PluralOrNot(blessingResult[0]) + " expired";

                }

                if (blessingResult[1] > 0)
                {
                    if (blessingResult[0] > 0)
                    {
                        results += "\n";
                    }

                    results += blessingResult[1].ToString() + " blessing" + CustomFunx.PluralOrNot(blessingResult[1]) + " renewed";
                }

                blessingResults.text = results;

            }


        }

        GM.borkIndexText.text = "40";

        if (GM.player.GetFeature(Feature.dungeonDiving).unlocked)
        {
            ///dungeon diving
            int completedDungeons = GM.dungeonDiverMgr.AdvanceAllInstances(effectiveDuration, true);

            if (completedDungeons > 0)
            {
                diveFeature.gameObject.SetActive(true);
                diveResults.text = completedDungeons.ToString() + " dungeon dive" + CustomFunx.PluralOrNot(completedDungeons) + " completed";
            }

            GM.player.dungeonDivers.resetUpgradesTimer -= effectiveDuration;


        }

        GM.borkIndexText.text = "40a";


        if (GM.player.GetFeature(Feature.library).unlocked)
        {
            int chaptersCompleted = GM.libraryMgr.AdvanceLibraryProgress(effectiveDuration);

            if (chaptersCompleted > 0)
            {
                libraryResults.text = chaptersCompleted.ToString() + " chapter" + CustomFunx.PluralOrNot(chaptersCompleted) + " complete";


                libraryFeature.gameObject.SetActive(true);
            }

        }

        GM.borkIndexText.text = "41";


        if (GM.player.GetFeature(Feature.garden).unlocked)
        {

            gardenResults.text = "";

            int idleGardenPlots = 0;
            int gardenCompleted = 0;

            // Iterating a copy means changes GrowOrEngineer makes to garden.gardenPlots cannot
            // break this enumeration.
            List<GardenPlot> gardens = new List<GardenPlot>();

            foreach (GardenPlot plot in GM.player.garden.gardenPlots)
            {
                gardens.Add(plot);
            }

            foreach (GardenPlot plot in gardens)
            {
                // A positive result refreshes the plot's box. For a plot still engineering
                // afterwards, a result of 1000 or more counts as a newly engineered plant.
                int result = plot.GrowOrEngineer(effectiveDuration, GM);

                if (result > 0)
                {
                    GM.gardenMgr.gardenPlotBoxes[plot.id].SetNewPlotActivity();

                }

                if (plot.currentActivity == GardenPlotFunction.engineer)
                {
                    if (result >= 1000)
                    {
                        gardenCompleted++;

                    }
                }
                else if (plot.currentActivity == GardenPlotFunction.none)
                {
                    idleGardenPlots++;
                }
            }

            if (gardenCompleted > 0)
            {
                gardenResults.text = gardenCompleted.ToString() + " new plant" + CustomFunx.PluralOrNot(gardenCompleted) + " engineered\n";
            }

            if (idleGardenPlots > 0)
            {
                gardenResults.text += idleGardenPlots.ToString() + " plot" + CustomFunx.PluralOrNot(idleGardenPlots) + " idle";
            }

            if (gardenCompleted > 0 || idleGardenPlots > 0)
            {
                gardenFeature.gameObject.SetActive(true);

            }



        }

        GM.borkIndexText.text = "42";


        if (GM.player.GetFeature(Feature.dojo).unlocked)
        {
            int levelsGained = GM.dojoMgr.UpdateTrainers(effectiveDuration);

            if (levelsGained > 0)
            {
                dojoFeature.gameObject.SetActive(true);

                dojoResults.text = levelsGained.ToString() + " training level" + CustomFunx.PluralOrNot(levelsGained) + " " + CustomFunx.WasOrWere(levelsGained) + " gained";
            }
        }

        GM.borkIndexText.text = "43";


        if (GM.player.GetFeature(Feature.relics).unlocked)
        {
            GM.player.reliquary.upgradeGridResetTimer -= effectiveDuration;
            int cyclesCompleted = GM.relicMgr.ProcessRelicTime(effectiveDuration);
            // The difference from the baseline taken at the start of the run covers every relic
            // level gained during the run, not only those from ProcessRelicTime.
            int relicLevelChange = GM.player.reliquary.GetTotalRelicLevels() - relicLevelsGained;
            relicResults.text = "";

            if (cyclesCompleted > 0 || relicLevelChange > 0)
            {
                relicFeature.gameObject.SetActive(true);


                if (cyclesCompleted > 0)
                {
                    relicResults.text = cyclesCompleted.ToString() + " relic cycle" + CustomFunx.PluralOrNot(cyclesCompleted) + "\n";
                }

                if (relicLevelChange > 0)
                {

                    relicResults.text += relicLevelChange.ToString() + " relic level" + CustomFunx.PluralOrNot(relicLevelChange) + " gained";
                }
            }
        }

        GM.borkIndexText.text = "44c";
        if (GM.player.GetFeature(Feature.computing).unlocked)
        {

            // Snapshot of compute before the updates. The compute line appears only when compute
            // was held beforehand, and it reports the change.
            double computeHeld = GM.player.GetResource(ResourceType.compute).amount;

            GM.computingMgr.ProcessMainframeTime(effectiveDuration);

            int chipsProduced = GM.computingMgr.UpdateFoundries(effectiveDuration);

            double computeDif = GM.player.GetResource(ResourceType.compute).amount - computeHeld;

            if (chipsProduced > 0 || computeHeld > 0)
            {
                computingFeature.gameObject.SetActive(true);

                if (computeHeld > 0)
                {
                    computingResults.text = DisplayConversions.Display_KMBT(computeDif) + " compute gained\n";
                }

                if (chipsProduced > 0)
                {
                    computingResults.text += chipsProduced.ToString() + " chip" + CustomFunx.PluralOrNot(chipsProduced) + " printed";
                }

            }
        }


        GM.borkIndexText.text = "45"; GM.player.maps.CooldownDungeonsPortals(effectiveDuration);




        // Faction experience, interventions and portal cooldowns advance for the full span without
        // any feature check.
        GM.factionMgr.GainFactionExp(effectiveDuration);

        GM.player.interventions.TimePasses(effectiveDuration, GM);

        // Emptied once the whole run has finished.
        GM.borkIndexText.text = "";

        #endregion
    }


    /// <summary>
    /// Merges by type. A matching entry's amount grows and the passed object is not stored.
    /// Otherwise the passed object itself joins the list, so later merges change it.
    /// </summary>
    public void AddResourceToGains(Resource gainedRes)
    {
        var contains = false;
        foreach (Resource res in resourcesGained)
        {
            if (res.type == gainedRes.type)
            {
                res.amount += gainedRes.amount;
                contains = true;
            }
        }

        if (contains == false)
        {
            resourcesGained.Add(gainedRes);
        }
    }

    /// <summary>
    /// Grants class experience with a shrinking carry-over. Each time the amount crosses a level,
    /// the remainder is divided by 1.5. Example: 250 with 100 needed grants 100, then 150 / 1.5 =
    /// 100 toward the next level. At max class level, exp is pinned to expLast and nothing is
    /// granted.
    /// </summary>
    public void ApplyClassXpToHero(Hero hero, double amount)
    {
        // Requirements are recomputed for the hero's rarity and the max class level before expNext
        // is read.
        hero.currentClass.SetExpReqdAmounts(hero.heroRarity, GM.heroMgr.classManager.GetMaxClassLevel());
        if (hero.currentClass.level >= GM.heroMgr.classManager.GetMaxClassLevel())
        {
            hero.currentClass.exp = hero.currentClass.expLast;
            return;
        }

        while (amount > 0)
        {
            var expDif = hero.currentClass.expNext - hero.currentClass.exp;

            if (amount > expDif)
            {
                hero.currentClass.GainClassExp(expDif, hero, GM, true);
                amount -= expDif;
                amount /= 1.5f;
            }
            else
            {
                hero.currentClass.GainClassExp(amount, hero, GM, true);
                amount = 0;
            }
            if (hero.currentClass.level >= GM.heroMgr.classManager.GetMaxClassLevel())
            {
                amount = 0;
            }

        }
    }

    /// <summary>
    /// Remaining recovery here is activityTimer multiplied by GetUpgradeValue(6). Once it is paid,
    /// the timer is zeroed and queued builds are started, each call returning the time still left,
    /// until the time or the queue runs out.
    /// </summary>
    public void ProcessExcessBuildTime(Foreman foreman, float timeLeftover)
    {
        //if the foreman is still not back to full recovery after a bit, we return and do nothing
        if (foreman.activityTimer * foreman.GetUpgradeValue(6) > timeLeftover)
        {
            return;
        }

        //we have some time leftover to try to use on starting a new queue
        timeLeftover -= foreman.activityTimer * foreman.GetUpgradeValue(6);
        foreman.activityTimer = 0;

        while (timeLeftover > 0)
        {
            if (foreman.queuedBuilds.Count == 0)
            {
                break;
            }
            timeLeftover = GM.fortressMgr.StartConstructionFromQueue(foreman, timeLeftover);
        }

    }
    /// <summary>
    /// Estimated time per completion. With exactly one completion it is best × 1.1. Otherwise it is
    /// (best + last) / 1.9, so 100 and 90 give 100.
    /// </summary>
    public double DetermineMapCompletionDurationValue(Map mapToUse)
    {
        if (mapToUse.metrics.GetMetricValue(MetricType.completions) == 1)
        {
            return mapToUse.metrics.GetMetricValue(MetricType.durationBest) * 1.1;
        }
        return (mapToUse.metrics.GetMetricValue(MetricType.durationBest) + mapToUse.metrics.GetMetricValue(MetricType.durationLast)) / 1.9;
    }

    /// <summary>
    /// Ratio of the party's total combat levels to the map's recorded combined level, squared when
    /// below 1. Example: 80 against 100 gives 0.64. A recorded level of 0 means no penalty.
    /// </summary>
    public double DeterminePartyCombatLevelNerf(Map mapToUse)
    {
        Metric metric = mapToUse.metrics.GetMetric(MetricType.combinedLevel);
        if (metric.value == 0)
        {
            return 1;
        }

        var percentOfExpected = GM.adventureMgr.adventureParty.TotalCombatLevels() / metric.value;

        if (percentOfExpected >= 1)
        { return 1; }

        return System.Math.Pow(percentOfExpected, 2);
    }

    /// <summary>
    /// Bought time prefers the current map if it is an overworld map completed at least once.
    /// Otherwise the player's default overworld is used when it is above 0, else the highest
    /// completed overworld.
    /// </summary>
    public Map FindMapUsedForGains(bool boughtTime)
    {


        if (boughtTime == true && GM.adventureMgr.curMap != null && GM.adventureMgr.curMap.mapType == MapType.overworld && GM.adventureMgr.curMap.metrics.GetMetricValue(MetricType.completions) > 0)
        {
            return GM.adventureMgr.curMap;
        }
        if (GM.player.maps.defaultOverworld > 0)
        {
            return GM.player.maps.GetMap(MapType.overworld, GM.player.maps.defaultOverworld);
        }
        return GM.player.maps.GetHighestCompletedOverworld();
    }

    /// <summary>
    /// Merges by id, changing the matching entry's quantity. The same list is returned, so the
    /// reassignment at the call sites has the same effect as updating it in place.
    /// </summary>
    public List<Item> AddItemToRewardsBag(List<Item> itemBag, Item item)
    {
        var contains = false;
        foreach (Item ite in itemBag)
        {
            if (ite.id == item.id)
            {
                ite.quantity += item.quantity;
                contains = true;
            }
        }

        if (contains == false)
        {
            itemBag.Add(item);
        }

        return itemBag;
    }

    /// <summary>
    /// Each input item's quantity is overwritten with 1 on the object itself. The first item of
    /// each id becomes the entry and counts later duplicates, so three pieces with the same id give
    /// one entry of quantity 3.
    /// </summary>
    public List<Item> CondenseEquipmentList(List<Item> equipList)
    {
        List<Item> itemBag = new List<Item>();
        foreach (Item item in equipList)
        {
            item.quantity = 1;
            var contains = false;
            foreach (Item ite in itemBag)
            {
                if (ite.id == item.id)
                {
                    ite.quantity += 1;
                    contains = true;
                    break;
                }
            }

            if (contains == false)
            {
                itemBag.Add(item);
            }
        }
        return itemBag;
    }
}
