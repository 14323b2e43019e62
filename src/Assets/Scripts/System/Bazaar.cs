/*
 * Holds the saved state of the bazaar: a material store that restocks on a timer, a list of
 * item-for-item trades, and purchasable upgrade levels. DecrementTimers runs three countdowns,
 * each scaled by workerEffect. When one expires it restocks the store, replaces every trade, or
 * adds single-trade resets, and each reset routine adds whole periods until its timer is positive
 * again. Upgrade points are earned from the feature level, global mods, a fortress building and
 * bought points. Spending is not stored; it is worked out from upgradeLevels. GetUpgradeValue
 * turns each upgrade level into a diminishing multiplier used by the rate, timer and exchange
 * formulas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable]
public class Bazaar
{
    /// <summary>
    /// Goes up by one for each single-trade period that passes, stopping at 10.
    /// </summary>
    public int tradeResets;
    public float stockResetTimer = 42000f;
    public List<ItemStock> itemStock = new List<ItemStock>();
    /// <summary>
    /// Eight entries indexed 0–7, matching the cases in GetUpgradeValue. boughtUpgradePoints has
    /// seven, matching GetUpgPointResTypeCost's cases 0–6.
    /// </summary>
    public List<int> upgradeLevels = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };
    public List<int> boughtUpgradePoints = new List<int> { 0, 0, 0, 0, 0, 0, 0 };
    public List<TradeOption> tradeOptions = new List<TradeOption>();
    public float tradeResetAllTimer = 42000f;

    public float tradeResetTimer = 42000f;
    /// <summary>
    /// How many more times a trade that has been made can be replaced by a new one. Reset on every
    /// full refresh.
    /// </summary>
    public int excessAvailableTrades = 5;

    public ResourceType selectedOozeType = ResourceType.ooze;

    //setting
    public bool confirmPurchases = true;

    public void BuyUpgradePoint(int which)
    {
        // Indices outside 0–6 throw ArgumentOutOfRangeException from the list.
        boughtUpgradePoints[which]++;
    }

    public int CalcAvailableTrades(GameFeature bazaarFeature)
    {
        // Level 7 gives 3 + 2 = 5 trades.
        return 3 + Convert.ToInt16(Math.Floor((double)bazaarFeature.level / 3));
    }

    public int CalculateAvailableUpgradePoints(GameManager GM, GameFeature bazaarFeature)
    {
        int upgradePoints = CalculateEarnedUpgradePoints(GM, bazaarFeature);

        // Level j of an upgrade, counting from 0, costs 1 + floor(j/10). An upgrade at level 12
        // has used 10×1 + 2×2 = 14 points. The result is not clamped at zero.
        foreach (int i in upgradeLevels)
        {
            for (int j = 0; j < i; j++)
            {
                upgradePoints -= (1 + Convert.ToInt32(Math.Floor((double)j / 10)));
            }
        }
        return upgradePoints;
    }

    public int CalculateEarnedUpgradePoints(GameManager GM, GameFeature bazaarFeature)
    {
        // Two points per bazaar level, plus the flat global mod, building 51's upgrade 3, and all
        // bought points.
        int upgradePoints = bazaarFeature.level * 2;

        upgradePoints += Convert.ToInt32(GM.GetGlobalModValue(GlobalModTypes.bazaarUpgradePoints, true, ModType.flat));
        upgradePoints += Convert.ToInt32(GM.player.fortress.GetBuilding(51).GetUpgradeAmount(3, true));

        foreach (int i in boughtUpgradePoints)
        {
            upgradePoints += i;
        }
        return upgradePoints;
    }

    public float CalculateStockResetTime(GameManager GM, bool nextUpgradeLevel = false)
    {
        double bazaarRefresh = GM.bazaarMgr.bazaarStoreRefresh;
        // Previews the next level by dividing out the current upgrade-2 value and multiplying in
        // the next one.
        if (nextUpgradeLevel){
            bazaarRefresh /= GetUpgradeValue(2, false);
            bazaarRefresh *= GetUpgradeValue(2, true);
        }
        return 42000f / (float)bazaarRefresh;
    }

    public void DecrementTimers(float duration, GameManager GM, float workerEffect)
    {
        // Each timer is handled on its own, so one call can fire all three handlers. Large
        // durations are covered because the handlers add as many periods as needed.
        stockResetTimer -= duration * workerEffect;

        if (stockResetTimer <= 0)
        {
            RestockStore(GM);
        }

        tradeResetAllTimer -= duration * workerEffect;
        if (tradeResetAllTimer <= 0)
        {
            GenerateNewTrade(GM, 0, true);
        }

        tradeResetTimer -= duration * workerEffect;
        if (tradeResetTimer <= 0)
        {
            ResetSingleTradeTimer(GM);
        }
    }

    public int DetermineMaxItemLevel(GameFeature bazaarFeature)
    {
        // Bands from the top: 10% give +4, 20% +3, 15% +2, 15% +1, 20% the bazaar level, and the
        // bottom 20% give level − 1.
        double levelRando = CustomFunx.GetRandomNumber(0, 1);
        if (levelRando >= 0.9)
        {
            return bazaarFeature.level + 4;
        }
        else if (levelRando >= 0.7)
        {
            return bazaarFeature.level + 3;
        }
        else if (levelRando >= 0.55)
        {
            return bazaarFeature.level + 2;
        }
        else if (levelRando >= 0.4)
        {
            return bazaarFeature.level + 1;
        }
        else if (levelRando >= 0.2)
        {
            return bazaarFeature.level;
        }
        return bazaarFeature.level - 1;
    }

    public int DetermineStoreSellItemCap(GameManager GM, int bazaarLvl)
    {
        // Adds the flat part of bazaarPurchSelection and then multiplies by its full value. Level
        // 3 with flat 0 and a multiplier of 1.5 gives 16.5, which Convert.ToInt32 rounds to even,
        // giving 16.
        return Convert.ToInt32((8 + bazaarLvl + GM.GetGlobalModValue(GlobalModTypes.bazaarPurchSelection, true, ModType.flat)) * GM.GetGlobalModValue(GlobalModTypes.bazaarPurchSelection));
    }

    public Item DetermineTradeItem(GameFeature bazaarFeature)
    {
        double qtyDivisor = 1;
        double roleRando = CustomFunx.GetRandomNumber(0, 1);
        List<int> MaterialList;

        int maxItemLevel = DetermineMaxItemLevel(bazaarFeature);
        // Keeps the level-minus-one band at bazaar level 1 or 2 from asking for materials below
        // level 2.
        if (maxItemLevel < 2)
        {
            maxItemLevel = 2;
        }

        // The rarity bands are cumulative: divine 2%, mythic 4%, legendary 6%, epic 10%, uber 14%,
        // rare 16%, uncommon 20% and common 28%. qtyDivisor actually multiplies the quantity.
        if (roleRando < .02)
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.divine, Rarity.divine);
            qtyDivisor = 0.0075;
        }
        else if (roleRando < .06)
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.mythic, Rarity.mythic);
            qtyDivisor = 0.015;
        }
        else if (roleRando < .12)
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.legendary, Rarity.legendary);
            qtyDivisor = 0.03;
        }
        else if (roleRando < .22)
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.epic, Rarity.epic);
            qtyDivisor = .0625;
        }
        else if (roleRando < .36)
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.uber, Rarity.uber);
            qtyDivisor = .125;
        }
        else if (roleRando < .52)
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.rare, Rarity.rare);
            qtyDivisor = .25;
        }
        else if (roleRando < .72)
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.uncommon, Rarity.uncommon);
            qtyDivisor = .5;
        }
        else
        {
            MaterialList = ItemData.GetMaterialList(1, maxItemLevel, Rarity.common, Rarity.common);
        }

        int itemID = CustomFunx.GetRandomItemInList(MaterialList);
        //need to do this to ensure it is indeed properly created, rather than being an 'empty' item;
        for (int i = 0; i < 20; i++)
        {
            if (new ItemData(itemID).id != 0)
            {
                break;
            }
            else
            {
                itemID = CustomFunx.GetRandomItemInList(MaterialList);
            }
        }

        // A random 1–10, times (1 + 0.03 × level), times the rarity factor. A rare at level 10
        // with a roll of 6 gives 6 × 1.3 × 0.25 = 1.95, so 2. Divine results below 1 become 1.
        int quantity = Convert.ToInt32(((CustomFunx.GetRandomNumber(1d, 10d) * ((double)bazaarFeature.level * .03 + 1)) * qtyDivisor));

        if (quantity <= 1)
        {
            quantity = 1;
        }

        if (itemID == 0)
        {
            // Applies only when the chosen id is itself 0, for example from an empty material
            // list.
            itemID = 10200; //Emergency backup for a material;
        }

        Item tradeItem = new Item(itemID, quantity);
        return tradeItem;
    }

    public bool GenerateNewTrade(GameManager GM, int whichToReplace, bool all = false, bool fromMakingATrade = false)
    {
        GameFeature bazaarFeature = GM.player.GetFeature(Feature.bazaar);

        // A full refresh replaces the whole list with six trades. The second item is re-rolled
        // until its id differs from the first. It then resets the refresh timer, posts a popup and
        // alert, and restores excessAvailableTrades to 5 + floor(level/5).
        if (all)
        {
            tradeOptions.Clear();
            for (int i = 0; i < 6; i++)
            {

                Item randomItem = DetermineTradeItem(bazaarFeature);
                Item randomItem2 = DetermineTradeItem(bazaarFeature);
                while (randomItem.id == randomItem2.id)
                {
                    randomItem2 = DetermineTradeItem(bazaarFeature);
                }

                // The constructor takes the given item first, so the second roll is what the
                // player gives and the first is what they receive.
                TradeOption option = new TradeOption(randomItem2, randomItem);
                option.AdjustTradeAmounts(GM);
                tradeOptions.Add(option);
            }
            ResetAllTradeTimer(GM);
            GM.PopUpBox("Bazaar Trades Refreshed", "All trades in the Bazaar have been replaced with new ones!", 2, Feature.bazaar, "Icons/Buildings/Bazaar");
            GM.bazaarMgr.bazaarFeature.AddAlert(1, "New Bazaar trades have been added since you last checked them out");

            excessAvailableTrades = 5 + Convert.ToInt16(Math.Floor((double)bazaarFeature.level / 5));
            GM.bazaarMgr.DisplayTrades();
            return true;
        }
        else
        {
            // Replacements that don't come from making a trade are always allowed and don't use up
            // the allowance.
            if (excessAvailableTrades > 0 || fromMakingATrade == false)
            {
                Item randomItem = DetermineTradeItem(bazaarFeature);
                Item randomItem2 = DetermineTradeItem(bazaarFeature);
                while (randomItem.id == randomItem2.id)
                {
                    randomItem2 = DetermineTradeItem(bazaarFeature);
                }
                TradeOption option = new TradeOption(randomItem2, randomItem);
                option.AdjustTradeAmounts(GM);
                tradeOptions[whichToReplace] = option;
                if (fromMakingATrade)
                {
                    excessAvailableTrades--;
                }

                GM.bazaarMgr.DisplayTrades();
                return true;
            }
            else
            {
                // Once the allowance is used up, a completed trade is removed instead of replaced.
                // The list shrinks until the next full refresh, and callers get false.
                tradeOptions.Remove(tradeOptions[whichToReplace]);
                GM.bazaarMgr.DisplayTrades();
                return false;
            }
        }
    }

    public int GetEmblemExchangeRate(Rarity toWhatRarity, bool upwardsExchange)
    {
        int rarityCount;
        int upRate;

        // Uses the rarity's underlying enum value minus one. A value of 3 with an upgrade-3 value
        // of 1 gives upRate ceil(18/1) = 18, and a downward rate of floor(2 × 1) = 2.
        rarityCount = Convert.ToInt16(toWhatRarity) - 1;

        upRate = Convert.ToInt16(Math.Ceiling((20 - rarityCount) / GetUpgradeValue(3)));

        if (upwardsExchange)
        {
            if (upRate < 2)
            {
                upRate = 2;
            }
            return upRate;
        }

        rarityCount = rarityCount + 1;
        int downRate = Convert.ToInt16(Math.Floor((5 - rarityCount) * GetUpgradeValue(3)));

        // The downward rate can never exceed the upward one. Its minimum of 2 is applied only
        // after this cap.
        if (downRate > upRate)
        {
            return upRate;
        }
        if (downRate < 2)
        {
            downRate = 2;
        }
        return downRate;
    }

    public ItemStock GetItemStock(int itemID, int qty)
    {
        foreach (ItemStock stock in itemStock)
        {
            // Matches on both id and quantity and returns the first such entry, or null.
            if (stock.itemID == itemID && stock.quantity == qty)
            {
                return stock;
            }
        }
        return null;
    }

    public double GetUpgradeValue(int upgrade, bool nextLevel = false)
    {
        int additive = 0;
        if (nextLevel)
        {
            additive = 1;
        }

        double returnNum = 1;
        // Each level adds the current step and then shrinks the step by 5%, down to the floor.
        // Upgrade 1 at level 3 gives 1 + 0.1 + 0.095 + 0.09025 = 1.28525. Upgrade 0 starts with
        // steps of 0.25 and a floor of 0.02.
        double upgradeDivisor = 0.1;
        double diminishingDivisor = 0.95;
        double lowerLimit = 0.01;

        switch (upgrade)
        {
            case 0:
                upgradeDivisor = 0.25;
                lowerLimit = 0.02;
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 6:
                upgradeDivisor = 0.1;
                break;
            case 5:
                // Upgrades 5 and 7 return plain counts instead of multipliers: 2 plus the level,
                // and the level itself. nextLevel adds one to either.
                return (2 + additive + upgradeLevels[upgrade]) * 1;
            case 7:
                return additive + upgradeLevels[upgrade];
        }

        for (int i = 0; i < upgradeLevels[upgrade] + additive; i++)
        {
            returnNum += upgradeDivisor;
            upgradeDivisor *= diminishingDivisor;
            if (upgradeDivisor < lowerLimit)
            {
                upgradeDivisor = lowerLimit;
            }
        }

        return returnNum;
    }

    public ResourceType GetUpgPointResTypeCost(int which)
    {
        ResourceType resourceType;
        switch (which)
        {
            case 0:
                resourceType = ResourceType.marketCredits;
                break;

            case 1:
                resourceType = ResourceType.mullets;
                break;

            case 2:
                resourceType = ResourceType.mullets2;
                break;

            case 3:
                resourceType = ResourceType.mullets3;
                break;

            case 4:
                resourceType = ResourceType.mullets4;
                break;

            case 5:
                resourceType = ResourceType.mullets5;
                break;

            case 6:
                resourceType = ResourceType.mullets6;
                break;

            default:
                resourceType = ResourceType.none;
                break;
        }

        return resourceType;
    }

    public double CalculateStoreCost(ItemData data)
    {
        // Only rare and epic items cost more; every other rarity uses a base of 1.
        double baseCost = 1;
        if (data.rarity == Rarity.rare)
        {
            baseCost = 5;
        }
        else if (data.rarity == Rarity.epic)
        {
            baseCost = 50;
        }

        Resource tempRes = new Resource(data.resourceCostType, 1);
        ResourceSuperType rst = tempRes.GetSuperType();

        float valueModifier = 1;
        float tierModifier = 1;
        int tier;
        switch (rst)
        {
            case ResourceSuperType.basic:
                tier = CustomFunx.GetResourceTier(data.resourceCostType);
                ResourceBasicType rBasic = CustomFunx.GetResourceBasicType(data.resourceCostType);
                int subTier = 1 + CustomFunx.GetBasicResourceTypeTier(rBasic);
                // For basic resources the price falls by powers of 2 with sub-tier and by powers
                // of 10 with tier. Tier 1 at sub-tier 2 gives modifiers 1 and 10, so a level-2
                // common costs 2 × 100 / 10 = 20.
                valueModifier = Mathf.Pow(2f, subTier - 2);
                tierModifier = Mathf.Pow(10, tier);
                break;

            case ResourceSuperType.salvage:
                tier = CustomFunx.GetSalvageTier(data.resourceCostType);
                tierModifier = 12 * Mathf.Pow(1.8f, tier);
                break;

            case ResourceSuperType.airship:
                tier = CustomFunx.GetAirshipResTier(data.resourceCostType);
                tierModifier = 100 * Mathf.Pow(3, tier);
                break;

            case ResourceSuperType.dungeonDiver:
                tier = CustomFunx.GetDiverResTier(data.resourceCostType);
                tierModifier = 4 * Mathf.Pow(2, tier);
                break;

            case ResourceSuperType.plant:
                tier = CustomFunx.GetPlantResTier(data.resourceCostType);
                tierModifier = 5 * Mathf.Pow(1.49f, tier);
                break;

            // Unlisted super types keep both modifiers at 1.
            default:
                break;
        }

        double pCost = (baseCost * data.level * 100) / valueModifier / tierModifier;

        return pCost;
    }

    public float ResetAllTradeTimer(GameManager GM, bool justGetValue = false)
    {
        // The full-trade refresh period is based on bazaarStoreRefresh, the same rate used for
        // restocking. With justGetValue the timer is left alone. Otherwise it adds whole periods:
        // a timer at −500 with a rate of 42000 ends at 41500.
        float rate = 42000f / (float)GM.bazaarMgr.bazaarStoreRefresh;
        if (justGetValue)
        {
            return rate;
        }
        while (tradeResetAllTimer <= 0)
        {
            tradeResetAllTimer += rate;
        }

        return 0f;
    }

    public float ResetSingleTradeTimer(GameManager GM, bool justGetValue = false)
    {
        float rate = 42000f / (float)GM.bazaarMgr.bazaarTradeReset;
        if (justGetValue)
        {
            return rate;
        }
        while (tradeResetTimer <= 0)
        {
            // Every period added while catching up counts as one reset, so a long duration can add
            // several at once, up to the cap of 10.
            if (tradeResets < 10)
            {
                tradeResets++;
            }
            tradeResetTimer += rate;
        }
        return 0f;
    }

    public void RestockStore(GameManager GM)
    {
        itemStock.Clear();
        int bazaarLvl = GM.player.GetFeature(Feature.bazaar).level;
        int maxItemTypes = DetermineStoreSellItemCap(GM, bazaarLvl);
        // Convert.ToInt32 rounds halves to even: upgrade level 0 at bazaar level 3 gives 1.5,
        // rounded to 2, for 4 item types.
        int numOfItemTypes = 2 + Convert.ToInt32((upgradeLevels[1] + bazaarLvl) / 2d);
        int lowBuffer = Convert.ToInt32((2 + bazaarLvl) * GM.bazaarMgr.bazaarQuantity);
        // Random.Range excludes its upper bound. At level 2 with a quantity factor of 1, the low
        // buffer is 4 and the high buffer is 4 + 3 + 6 = 13, giving 4–12 of each item.
        int highBuffer = Convert.ToInt32(lowBuffer + 3 + (bazaarLvl * 3 * GM.bazaarMgr.bazaarQuantity));

        List<int> storeItemIDs = GM.inventoryMgr.GetRandomMaterialsToSell(maxItemTypes, numOfItemTypes, 0, GM.bazaarMgr.bazaarQuality);
        foreach (int i in storeItemIDs)
        {
            int quantity = UnityEngine.Random.Range(lowBuffer, highBuffer);
            ItemData data = new ItemData(i);
            // Prices are rounded up after a random factor of 0.9–1.1.
            double itemPrice = Math.Ceiling(CalculateStoreCost(data) * CustomFunx.GetRandomNumber(0.9, 1.1)); //10% variance either direction;
            itemStock.Add(new ItemStock(i, quantity, itemPrice));
        }

        // Called while the stock is still unsorted. A timer that is already positive, as during
        // UnlockBazaar, is left unchanged.
        SetNextRestockTime(GM);

        //sorting list
        itemStock = itemStock.OrderBy(stock => stock.itemID).ToList();

        //Make sure to update panel contents in case it's open;
        if (GM.bazaarMgr.bazaarMode == BazaarMode.purchase)
        {
            GM.bazaarMgr.CancelButton();
            GM.bazaarMgr.UpdateStoreStock();
        }

        GM.bazaarMgr.bazaarFeature.AddAlert(2, "The Bazaar material store has refreshed its stock since you last checked it out");
    }

    public void SetNextRestockTime(GameManager GM)
    {
        float rate = CalculateStockResetTime(GM);
        // Adds whole periods so the restock keeps its schedule even if the timer overshot by more
        // than one period.
        while (stockResetTimer <= 0)
        {
            stockResetTimer += rate;
        }
    }

    /// <summary>
    /// Resets the timers and lists before restocking and filling the trades. The positive trade
    /// timer is left alone by the reset inside GenerateNewTrade, and the manager setup runs last,
    /// after there is content to show.
    /// </summary>
    public void UnlockBazaar(GameManager GM)
    {
        GM.player.GetFeature(Feature.bazaar).Unlock(GM);
        stockResetTimer = 42000f;
        itemStock = new List<ItemStock>();
        tradeOptions = new List<TradeOption>();
        tradeResets = 0;
        tradeResetAllTimer = 43200f;
        RestockStore(GM);
        GenerateNewTrade(GM, 0, true);
        GM.bazaarMgr.SetupOnStartup();
    }

    public void UpgradeBazaar(int whichUpgrade)
    {
        // Spends no points directly; the available count drops because
        // CalculateAvailableUpgradePoints works out spending from these levels.
        upgradeLevels[whichUpgrade]++;
    }
}
