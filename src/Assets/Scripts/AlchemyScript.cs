/*
 * Keeps a player's alchemy state and runs vat conversions. Alchemist owns the vats, adds vats
 * through ConfirmNumberOfVats and UnlockNextVat up to the manager's slot count, and keeps
 * per-resource totals of what was converted from and to. An AlchemyVat is loaded with contents, an
 * empty target and a ConversionData. Each Convert call then moves contents into the target at the
 * data's per-second rates and reports metrics, quest progress and XP until the contents run out.
 * Because conversionData is not serialized, a restored vat needs GenerateConversionData before
 * Convert reads its rates.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Alchemist
{
    public Resource previousContents;
    public ResourceType previousTarget;

    /// <summary>
    /// Running totals per resource type, filled through AddToResourceMetrics, which keeps one entry
    /// per type.
    /// </summary>
    public List<Resource> resourcesConvertedFrom = new List<Resource>();
    public List<Resource> resourcesConvertedTo = new List<Resource>();
    public List<AlchemyVat> alchemyVats = new List<AlchemyVat>();

    //Feature-wide Fields
    public float exchRateUpdateCountdownTimer = 300;
    public bool confirmBankerActions = true;

    public List<Resource> mulletsConvertedFrom = new List<Resource>();
    public List<Resource> mulletsConvertedTo = new List<Resource>();

    /// <summary>
    /// Every alchemist starts with a single vat.
    /// </summary>
    public Alchemist() => alchemyVats.Add(new AlchemyVat());

    /// <summary>
    /// Adds amount to the entry for resType in the chosen list, or appends a new entry the first
    /// time a type is seen. ResourceType.none and NaN amounts are dropped, so a NaN never spreads
    /// into a total.
    /// </summary>
    public void AddToResourceMetrics(bool convertedTo, ResourceType resType, double amount)
    {
        if (resType == ResourceType.none)
            return;
        if (double.IsNaN(amount))
            return;
        List<Resource> resources;
        if (convertedTo)
        {
            resources = resourcesConvertedTo;
        }
        else
        {
            resources = resourcesConvertedFrom;
        }

        bool gainedRes = false;
        foreach (Resource res in resources)
        {
            if (res.type == resType)
            {
                res.amount += amount;
                gainedRes = true;
            }
        }

        if (!gainedRes)
        {
            Resource res = new Resource(resType, amount);
            resources.Add(res);
        }
    }

    public void ConfirmNumberOfVats(GameManager GM)
    {
        GameFeature alchemy = GM.player.GetFeature(Feature.alchemy);
        if (alchemy.unlocked)
        {
            // The target vat count is 1, plus the number of purchase 156 bought, plus the research
            // 118 bonus rounded to the nearest integer by Convert.ToInt32 (halves go to even),
            // plus one each for alchemy level 5 and the infinity 3 threshold. With one purchase, a
            // bonus of 0.4, level 5 and no portal bonus, the target is 3.
            int numberOfVats = 1 + GM.player.GetPurchase(156).purchased + Convert.ToInt32(GM.player.researchLab.GetResearchBonus(118, GM));
            if (alchemy.level >= 5)
                numberOfVats += 1;
            if (GM.player.maps.GetMap(MapType.infinity, 3).ConvertToInfinityPortal().IsThresholdMet(0))
                numberOfVats += 1; //Portal bonus for reaching infinity 3-1
            // Adds at most one vat per call even when several are owed, so a larger gap closes
            // only over repeated calls. It acts on the player's alchemist, not necessarily on this
            // instance.
            if (GM.player.alchemist.alchemyVats.Count < numberOfVats)
                GM.player.alchemist.UnlockNextVat(GM);
        }
    }

    /// <summary>
    /// Adds up the amounts of all resource types in one list, mixing types; the default reads the
    /// converted-from list.
    /// </summary>
    public double GetResourceConversionSum(bool convertedFrom = true)
    {
        double resSum = 0;
        if (convertedFrom)
        {
            foreach (Resource res in resourcesConvertedFrom)
            {
                resSum += res.amount;
            }
        }
        else
        {
            foreach (Resource res in resourcesConvertedTo)
            {
                resSum += res.amount;
            }
        }

        return resSum;
    }

    /// <summary>
    /// Adds a vat only while there are fewer vats than the manager has alchemizer slots, then
    /// reruns the manager's startup setup; returns false once the cap is reached.
    /// </summary>
    public bool UnlockNextVat(GameManager GM)
    {
        if (alchemyVats.Count < GM.alchemyMgr.alchemizerSlot.Length)
        {
            alchemyVats.Add(new AlchemyVat());
            GM.alchemyMgr.SetupOnStartup();
            return true;
        }

        return false;
    }
}

[Serializable]
public class AlchemyVat
{
    public Resource contents;
    public Resource targetResource;
    public bool converting = false;
    [NonSerialized] public ConversionData conversionData;

    public AlchemyVat()
    {
        contents = null;
    }

    /// <summary>
    /// Gives the vat's output to the player. A normal claim shows a popup and empties the vat. A
    /// claim from the button keeps any conversion still in progress running.
    /// </summary>
    public void ClaimResources(GameManager GM, bool fromButton = false)
    {
        GM.player.GainResource(targetResource, GM, true);
        if (!fromButton)
        {
            GM.PopUpBox("Emptied Alchemy Vat", "You pulled " + DisplayConversions.Display_KMBT(targetResource.amount) +
                                               " " + targetResource.DisplayName() +
                                               " out of that alchemy vat", 1, Feature.alchemy, "", targetResource.DisplaySprite());
            targetResource = null;
            contents = null;
            converting = false;
        }
        else if (contents == null)
        {
            // Nothing is being converted, so only the output is cleared.
            targetResource = null;
        }
        else if (contents.amount <= 0.01)
        {
            // A leftover of 0.01 or less counts as empty, so the contents are dropped along with
            // the target.
            contents = null;
            targetResource = null;
        }
        else if(targetResource != null)
        {
            targetResource.amount = 0.000001; //Reset so that the Alchemy Manager knows to recalculate the conversion rate
        }
    }

    /// <summary>
    /// Moves the conversion forward by duration seconds and returns true only on the call that
    /// finishes it; missing or empty contents stop the vat and return false.
    /// </summary>
    public bool Convert(float duration, GameManager GM)
    {
        if (contents == null)
        {
            converting = false;
            return false;
        }
        if (contents.amount <= 0)
        {
            contents = null;
            converting = false;
            return false;
        }

        if (!converting)
            return false;

        double amtLost;
        double amtGained;
        bool convFin = false;

        // Takes a full step when more remains than one tick removes. With 10 in the vat, a loss of
        // 2 per second and a duration of 0.5, 1 is removed and targetGainPerSecond * 0.5 *
        // passiveBonus is added. When the two are equal, the finishing branch runs instead.
        if (contents.amount > conversionData.sourceLossPerSecond * duration)
        {
            amtLost = conversionData.sourceLossPerSecond * duration;
            contents.amount -= amtLost;
            amtGained = conversionData.targetGainPerSecond * duration * GM.alchemyMgr.passiveBonus;
            if (double.IsNaN(amtGained))
            {
                amtGained = 0;
                contents.amount = 0;
                convFin = true;
                //Something went wrong, end conversion as well
            }
            targetResource.amount += amtGained;
        }
        else
        {
            // The final step takes whatever is left and pays output only for the time that would
            // need: 0.6 left at 2 per second pays 0.3 seconds of gain.
            amtLost = contents.amount;

            double remainingTime = amtLost / conversionData.sourceLossPerSecond;
            amtGained = conversionData.targetGainPerSecond * remainingTime;
            if (double.IsNaN(amtGained))
                amtGained = 0;
            targetResource.amount += amtGained;

            contents.amount = 0;
            convFin = true;
        }

        // contents is still set here (at amount 0 after a finish), so its type can be logged
        // before FinishConverting clears it.
        GM.player.alchemist.AddToResourceMetrics(false, contents.type, amtLost);
        GM.player.alchemist.AddToResourceMetrics(true, targetResource.type, amtGained);
        GM.player.quester.ApplyQuestProgress(QuestType.alchemyConvert, amtLost);
        GM.alchemyMgr.GainAlchemyXP(amtLost, contents.type);
        GM.cheevMgr.CheckCheevProgress(4050);

        if (convFin)
        {
            if (GM.player.GetPurchase(72).purchased > 0) // Automatic claiming and automatic refilling always available
            {
                ClaimResources(GM);
                GetSlot(GM).LoadVat(this);
            }

            FinishConverting();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the non-serialized rates from the current contents and target, or ends the
    /// conversion if the contents are used up; targetResource must be set whenever contents are
    /// present.
    /// </summary>
    public void GenerateConversionData(GameManager GM)
    {
        if (contents == null)
            return;
        if (contents.amount <= 0)
        {
            FinishConverting();
            return;
        }

        conversionData = new ConversionData(GM, contents.type, targetResource.type, contents.amount);
    }

    public double GetExpectedReturn(double exchangeRate)
    {
        return contents.amount * exchangeRate;
    }

    /// <summary>
    /// Seconds left at the current loss rate: 10 remaining at 2 per second gives 5. An empty vat
    /// gives 0.
    /// </summary>
    public float GetExpectedTimeToComplete(GameManager GM)
    {
        if (contents == null)
            return 0f;
        if (contents.amount <= 0)
            return 0f;
        return (float)(contents.amount / conversionData.sourceLossPerSecond);
    }

    /// <summary>
    /// Formats the output amount when output is true, otherwise the contents; a missing or
    /// non-positive amount gives an empty string.
    /// </summary>
    public string GetResourceAmountString(bool output)
    {
        if (output)
        {
            if (targetResource == null)
                return "";
            return targetResource.amount <= 0 ? "" : DisplayConversions.Display_KMBT(targetResource.amount);
        }

        if (contents == null)
            return "";
        return contents.amount <= 0 ? "" : DisplayConversions.Display_KMBT(contents.amount);
    }

    /// <summary>
    /// Finds the slot that holds this exact vat, by reference, or returns null if no slot does.
    /// </summary>
    public AlchemizerSlot GetSlot(GameManager GM)
    {
        foreach (AlchemizerSlot slot in GM.alchemyMgr.alchemizerSlot)
        {
            if (slot.alchemyVat == this)
                return slot;
        }

        return null;
    }

    /// <summary>
    /// Starts a conversion with a new zero-amount target of type resOut; the data passed in
    /// supplies the rates Convert uses.
    /// </summary>
    public void LoadVat(Resource resIn, ResourceType resOut, ConversionData data)
    {
        contents = resIn;
        targetResource = new Resource(resOut, 0);
        conversionData = data;
        converting = true;
    }

    public void FinishConverting()
    {
        converting = false;
        contents = null;
        conversionData = null;
    }
}

/// <summary>
/// Prices one conversion from the input and output tiers and the alchemy manager's current rates. A
/// change of GetResourceTier is a transmute. Equal tiers use the basic-type tiers instead, with the
/// transmogrify rates.
/// </summary>
public class ConversionData
{
    public float totalTime;
    public Resource totalCost;

    public int targetTier;

    public double amountOut;

    public double sourceLossPerSecond;
    public double targetGainPerSecond;

    public bool transmute;
        
    public ConversionData(GameManager GM, ResourceType typeIn, ResourceType typeOut, double amountIn)
    {
        ResourceType costType = ResourceType.mullets;
        double costScale = 1;

        int currentBasicTier = CustomFunx.GetBasicResourceTypeTier(CustomFunx.GetResourceBasicType(typeIn));
        int targetBasicTier = CustomFunx.GetBasicResourceTypeTier(CustomFunx.GetResourceBasicType(typeOut));
        int diffBasic = currentBasicTier - targetBasicTier;
        int baseDifficulty = currentBasicTier;
        int currentTier = CustomFunx.GetResourceTier(typeIn);
        targetTier = CustomFunx.GetResourceTier(typeOut);
        int diff = currentTier - targetTier;

        transmute = true;

        // With equal tiers, the cost resource depends on the target's basic tier; tiers with no
        // case pay in mullets at scale 1.
        if (diff == 0)
        {
            transmute = false;
            switch (targetBasicTier)
            {
                case 4:
                    costType = ResourceType.mullets2;
                    costScale = 8;
                    break;
                case 5:
                    costType = ResourceType.mullets3;
                    costScale = 64;
                    break;
                case 6:
                    costType = ResourceType.mullets4;
                    costScale = 500;
                    break;
                case 7:
                    costType = ResourceType.mullets4;
                    costScale = 300;
                    break;
            }
        }
        else
        {
            // For a transmute, the cost resource depends on the target tier; tiers with no case
            // pay in mullets at scale 1.
            switch (targetTier)
            {
                case 3:
                    costType = ResourceType.mullets2;
                    costScale = 8;
                    break;
                case 4:
                    costType = ResourceType.mullets3;
                    costScale = 64;
                    break;
                case 5:
                    costType = ResourceType.mullets4;
                    costScale = 500;
                    break;
            }
        }

        // Work grows fivefold per input tier and doubles per basic tier above 1: 100 units at tier
        // 2 with basic tier 1 give 100 * 25 * 1 = 2500.
        double difficulty = amountIn * Math.Pow(5, currentTier) * Math.Pow(2, baseDifficulty - 1);
        double diffScale;
        double cost;

        if (transmute)
        {
            // Scaled again by the square root of the tier distance, so crossing two tiers costs
            // about 1.41 times crossing one.
            difficulty *= Math.Sqrt(Math.Abs(diff));

            if (diff < 0)
            {
                // diff is negative here, so the rate divides the output: an up rate of 10 with
                // diff -2 gives 0.01, turning 100 in into 1 out.
                diffScale = Math.Pow(GM.alchemyMgr.currentTransmuteExchangeUp, diff);
                amountOut = (amountIn * diffScale);
            }
            else
            {
                diffScale = Math.Pow(GM.alchemyMgr.currentTransmuteExchangeDown, diff);
                amountOut = amountIn * diffScale;
            }

            // The cost is counted in costType and divided by the manager's cost factor and by
            // costScale. Difficulty 2500 with a cost factor of 1 and scale 8 gives 312.5 mullets2.
            cost = difficulty / GM.alchemyMgr.currentTransmuteCost / costScale;
            totalCost = new Resource(costType, cost);
            totalTime = (float)(difficulty / GM.alchemyMgr.currentTransmuteSpeed);
        }
        else
        {
            difficulty *= Math.Sqrt(Math.Abs(diffBasic));

            if (diffBasic < 0)
            {
                diffScale = Math.Pow(GM.alchemyMgr.currentTransmogrifyExchangeUp, diffBasic);
                amountOut = (amountIn * diffScale);
            }
            else
            {
                diffScale = Math.Pow(GM.alchemyMgr.currentTransmogrifyExchangeDown, diffBasic);
                amountOut = amountIn * diffScale;
            }

            cost = difficulty / GM.alchemyMgr.currentTransmogrifyCost / costScale;
            totalCost = new Resource(costType, cost);
            totalTime = (float)(difficulty / GM.alchemyMgr.currentTransmogrifySpeed);
        }

        // Spreading both amounts over totalTime makes Convert finish the whole batch in totalTime
        // seconds: 100 in over 50 seconds removes 2 per second.
        sourceLossPerSecond = amountIn / totalTime;
        targetGainPerSecond = amountOut / totalTime;
    }
}
