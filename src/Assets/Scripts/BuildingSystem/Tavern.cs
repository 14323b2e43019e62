/*
 * Keeps the tavern's pool of hireable heroes, using the tavern building (building 13) to store the
 * refresh period and the countdown. FixedUpdate adds game-speed-scaled time to tickTime, and
 * Update hands it to DecrementTavernTime about once per tickPeriod. DecrementTavernTime wraps the
 * countdown and calls RefreshHeroesToHire when it runs out. Hiring and paid eviction spend the
 * player's resources and change GM.player.availableHeroes, then redraw the panel through
 * UpdateHeroesAvailableForHirePanel. SetUpOnStartup reads GM.player, so the player must be loaded
 * before it runs.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// the tavern screen: heroes waiting to be hired, refilled when the tavern's timer runs out
public class Tavern : MonoBehaviour
{
    public GameManager GM;

    /// <summary>
    /// Supplies the eviction count metric that sets the eviction cost, and receives hire XP;
    /// assigned in SetUpOnStartup and ResetNextProductionTime.
    /// </summary>
    public GameFeature tavernFeature;

    /// <summary>
    /// True while the tab is shown; Update and RefreshHeroesToHire only rewrite UI text when it is
    /// set.
    /// </summary>
    public bool isOpen = false;

    /// <summary>
    /// Game time gathered by FixedUpdate since the last Update tick, already multiplied by
    /// gameSpeed.
    /// </summary>
    private float tickTime = 0f;
    public readonly float tickPeriod = 1f;

    public Transform heroSlotContainer;
    /// <summary>
    /// Collected in Awake including inactive children, so slots hidden by the panel are still
    /// found; their count limits how many pool heroes are shown.
    /// </summary>
    private MiniHeroSlot[] heroSlots;
    /// <summary>
    /// Indexed in step with heroSlots; if it is shorter, the later slots get no name text.
    /// </summary>
    public TMP_Text[] heroNameText;
    public TMP_Text refreshTimeText;
    public TMP_Text rarityOddsText;
    public TMP_Text hireCostText;
    public TMP_Text evictCostText;

    /// <summary>
    /// Its productionTime holds the refresh period and productionTimeLeft the countdown; cached
    /// lazily by several methods.
    /// </summary>
    private Building tavernBuilding;

    public void Awake()
    {
        heroSlots = heroSlotContainer.GetComponentsInChildren<MiniHeroSlot>(true);
    }

    public void SetUpOnStartup(bool fresh)
    {
        tavernFeature = GM.player.GetFeature(Feature.tavern);
        tavernBuilding = GM.player.fortress.GetBuilding(13);

        // A fresh game, or a saved building with no period, starts a full new countdown; otherwise
        // the saved countdown carries on.
        if (fresh || tavernBuilding.productionTime <= 0)
            ResetNextProductionTime(false);

        UpdateHeroesAvailableForHirePanel();
    }

    private void FixedUpdate()
    {
        if (!GM.gameIsRunning)
            return;

        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
    }

    public void Update()
    {
        // The threshold scales with gameSpeed too, so a tick fires after about tickPeriod seconds
        // of fixed time at any speed and carries that much scaled time: at speed 3 it passes about
        // 3 s.
        if (tickTime < tickPeriod * GM.gameSpeed)
            return;

        // The countdown only runs once the tavern is built (level above 0).
        if (tavernBuilding != null && tavernBuilding.level > 0)
        {
            DecrementTavernTime(tickTime);

            if (isOpen)
                refreshTimeText.text = DisplayConversions.FormatTime_D_H_M_S(tavernBuilding.productionTimeLeft, 2);
        }

        // The whole accumulated amount was passed on, so the accumulator restarts from zero.
        tickTime = 0f;
    }

    public void ActivateTab()
    {
        isOpen = true;
        UpdateHeroesAvailableForHirePanel();
    }

    public void DeactivateTab()
    {
        isOpen = false;
    }

    //returns how many times the hire pool was refilled
    public int DecrementTavernTime(float duration)
    {
        // Fetches the building on demand, so this works before SetUpOnStartup has cached it.
        if (tavernBuilding == null)
            tavernBuilding = GM.player.fortress.GetBuilding(13);

        // A period of zero would keep the loop below from ever ending, so a missing period is
        // replaced by a full one first.
        if (tavernBuilding.productionTime <= 0)
            ResetNextProductionTime(false);

        int refreshes = 0;
        tavernBuilding.productionTimeLeft -= duration;
        // Wraps as often as a long duration needs: with a 3600 s period, 100 s left and 7300 s
        // passed, the countdown goes -7200, -3600, 0, 3600, giving 3 refreshes.
        while (tavernBuilding.productionTimeLeft <= 0)
        {
            refreshes++;
            tavernBuilding.productionTimeLeft += tavernBuilding.productionTime;
        }

        //only the last refill matters - each one replaces the heroes waiting before it
        if (refreshes > 0)
            RefreshHeroesToHire(false);

        return refreshes;
    }

    //cumulative chance of each rarity, from crappy up to the best rarity the tavern attracts
    public List<double> DetermineHeroRarityOdds()
    {
        // Upgrade 1 of the tavern building sets the highest rarity index, capped at
        // Rarity.awesome.
        int maxRarity = Math.Min(Convert.ToInt32(GM.player.fortress.GetBuilding(13).GetBuildingUpgrade(1).effectAmount), (int)Rarity.awesome);
        // Each rarity is rarityStep times as likely as the one below; the hero rarity modifier
        // raises the 0.35 base, and the 0.9 cap keeps the odds falling.
        double rarityStep = Math.Min(0.9, 0.35 * GM.GetGlobalModValue(GlobalModTypes.heroRarity, false, ModType.mult));

        List<double> weights = new List<double>();
        double total = 0;
        // With maxRarity 2 and step 0.35, the weights are 1, 0.35 and 0.1225 (total 1.4725),
        // giving cumulative odds of about 0.679, 0.917 and 1.
        for (int i = 0; i <= maxRarity; i++)
        {
            double weight = Math.Pow(rarityStep, i);
            weights.Add(weight);
            total += weight;
        }

        List<double> odds = new List<double>();
        double cumulative = 0;
        foreach (double weight in weights)
        {
            cumulative += weight / total;
            odds.Add(cumulative);
        }
        // Summed rounding error could leave the final cumulative value just short of 1, so it is
        // set to exactly 1.
        odds[odds.Count - 1] = 1;

        return odds;
    }

    public void EvictHeroes()
    {
        Resource cost = GetEvictCost();
        if (!GM.player.CanAffordResource(cost))
        {
            GM.PopUpBox("You Can't Afford That!", RandGen.GetRejection(), 3, Feature.tavern, "Icons/UI/exclamation");
            return;
        }

        GM.player.SpendResource(cost.type, cost.amount);
        // The count goes up only after payment, so the next eviction costs double (see
        // GetEvictCost).
        tavernFeature.metrics.UpdateMetric(MetricType.count, 1);
        // true also restarts the refresh countdown at a full period.
        RefreshHeroesToHire(true);
    }

    public Resource GetEvictCost()
    {
        // 2 to the power of evictions made so far, in mullets5: 1 with none recorded, then 2, 4,
        // 8.
        return new Resource(ResourceType.mullets5, Math.Pow(2, tavernFeature.metrics.GetMetricValue(MetricType.count)));
    }

    public double GetHireCost()
    {
        // Each hero already owned quadruples the price; with modifier 1 it is 25 for no heroes,
        // 100 for one, 400 for two and 1600 for three.
        return Math.Ceiling(100 * Math.Pow(4, GM.player.heroes.Count - 1) * GM.GetGlobalModValue(GlobalModTypes.heroHireCost, false, ModType.mult));
    }

    public float GetTavernRefreshTime(bool withUpgrade)
    {
        BuildingUpgrade speed = GM.player.fortress.GetBuilding(13).GetBuildingUpgrade(2);
        // An unbought speed upgrade counts as 1, so the period is one hour divided by the
        // refresh-rate modifier.
        double speedBonus = speed.level > 0 ? speed.effectAmount : 1;
        // withUpgrade previews the next level's effect; at level 0 it uses the stored effectAmount
        // instead of 1.
        if (withUpgrade)
            speedBonus = speed.level > 0 ? speed.GetNextLevelEffectAmout(GM.fortressMgr.GetBuildingData(13).GetBuildingUpgradeData(2)) : speed.effectAmount;

        // Effect 1.5 and modifier 1 give 3600 / 1.5 = 2400 s.
        return (float)(3600.0 / speedBonus / GM.GetGlobalModValue(GlobalModTypes.hireHeroRefreshRate, false, ModType.mult));
    }

    public void HireHero(int which)
    {
        // Out-of-range indexes are ignored without a message.
        if (which < 0 || which >= GM.player.availableHeroes.Count)
            return;

        // The room check comes before the cost check, so nothing is spent when the roster is full.
        if (GM.player.heroes.Count >= GM.heroMgr.maxHeroes)
        {
            GM.PopUpBox("No Room", "You don't have room for another hero - upgrade the guild office first.", 3, Feature.tavern, "Icons/UI/exclamation");
            return;
        }

        double cost = GetHireCost();
        if (!GM.player.CanAffordResource(new Resource(ResourceType.mullets, cost)))
        {
            GM.PopUpBox("You Can't Afford That!", RandGen.GetRejection(), 3, Feature.tavern, "Icons/UI/exclamation");
            return;
        }

        GM.player.SpendResource(ResourceType.mullets, cost);

        Hero hero = GM.player.availableHeroes[which];
        // Removing the hero shifts the later pool entries down one index.
        GM.player.availableHeroes.Remove(hero);
        hero.id = CustomFunx.GetUniqueHeroID(GM.player);
        hero.activity = Activities.idle;
        GM.player.heroes.Add(hero);
        GM.heroMgr.AddHeroToParty(hero);

        // XP grows with the roster size after hiring: the second hero gives 20.
        tavernFeature.GainXP(10 * GM.player.heroes.Count, GM);
        GM.PopUpBox("Hero Hired", hero.name + " joined your heroes!  " + RandGen.GetCongrats(), 2, Feature.tavern, "Icons/Resources/Hero");

        GM.heroMgr.RepopulateHeroSlots();
        UpdateHeroesAvailableForHirePanel();

        //a second hero needs something to do
        if (!GM.player.IsUnlocked(Unlocks.activities))
        {
            // Once unlocked, later hires skip this block and the plot box.
            GM.player.Unlock(Unlocks.activities);
            GM.GeneratePlotBox(18, true, false, true);
        }
    }

    public void RefreshHeroesToHire(bool evicted)
    {
        // Upgrade 0's effect sets the pool size; the whole pool is replaced, so heroes not hired
        // are lost.
        int poolSize = Convert.ToInt32(GM.player.fortress.GetBuilding(13).GetBuildingUpgrade(0).effectAmount);

        GM.player.availableHeroes.Clear();
        for (int i = 0; i < poolSize; i++)
        {
            GM.player.availableHeroes.Add(new Hero(GM));
        }

        // After a timed refill, DecrementTavernTime has already wrapped the countdown; only an
        // eviction restarts it at a full period.
        if (evicted)
            ResetNextProductionTime(false);

        if (isOpen)
            UpdateHeroesAvailableForHirePanel();
    }

    public void ResetNextProductionTime(bool withUpgrade)
    {
        // Also sets tavernFeature, so a caller that gets here before SetUpOnStartup still leaves
        // it assigned.
        tavernFeature = GM.player.GetFeature(Feature.tavern);
        if (tavernBuilding == null)
            tavernBuilding = GM.player.fortress.GetBuilding(13);

        tavernBuilding.productionTime = GetTavernRefreshTime(withUpgrade);
        // The countdown starts again at a full period.
        tavernBuilding.productionTimeLeft = tavernBuilding.productionTime;
    }

    public void UpdateHeroesAvailableForHirePanel()
    {
        // Slots past the pool size are hidden; pool heroes past the slot count are not shown.
        for (int i = 0; i < heroSlots.Length; i++)
        {
            if (i < GM.player.availableHeroes.Count)
            {
                heroSlots[i].gameObject.SetActive(true);
                heroSlots[i].LoadHero(GM.player.availableHeroes[i]);
                if (i < heroNameText.Length)
                    heroNameText[i].text = GM.player.availableHeroes[i].name + "\n" + GM.player.availableHeroes[i].heroRarity.ToString();
            }
            else
            {
                heroSlots[i].gameObject.SetActive(false);
            }
        }

        // Turns the cumulative odds back into per-rarity chances by subtracting the previous
        // threshold; index i is labelled with Rarity value i.
        List<double> odds = DetermineHeroRarityOdds();
        string oddsText = "";
        double previous = 0;
        for (int i = 0; i < odds.Count; i++)
        {
            oddsText += ((Rarity)i).ToString() + ": " + DisplayConversions.Percentage(odds[i] - previous, 1) + "\n";
            previous = odds[i];
        }
        rarityOddsText.text = oddsText;

        hireCostText.text = DisplayConversions.ConvertNumberForDisplay(GetHireCost());
        // The null checks let the panel draw before the feature and building are cached.
        if (tavernFeature != null)
            evictCostText.text = DisplayConversions.ConvertNumberForDisplay(GetEvictCost().amount);
        if (tavernBuilding != null)
            refreshTimeText.text = DisplayConversions.FormatTime_D_H_M_S(tavernBuilding.productionTimeLeft, 2);
    }
}
