/*
 * Holds the saved state of the blacksmith feature: upgrade levels, purchased upgrade points, the
 * forges at work and the waiting queue of craft and fusion jobs. Blacksmith works out forge slots,
 * queue capacity and upgrade points from the GameManager's player data each time they are asked
 * for, and grows its forge list to match. A BlacksmithForge counts down one job and, once time
 * runs out and the equipment inventory has room, calls GM.blacksmithMgr to finish the job before
 * clearing itself. A BlacksmithQueue records a pending job with its own copies of the resources
 * and items paid for it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;




[Serializable]
public class Blacksmith
{
    /// <summary>
    /// An entry appears only after GetFeatureUpgrade is called for its id, and
    /// GetAvailableUpgPoints sums the levels of whatever entries are here.
    /// </summary>
    public List<FeatureUpgrade> bsmithUpgrades = new List<FeatureUpgrade>();

    /// <summary>
    /// Holds one purchase counter per salvage tier, indexed 0 to 14 to match GetUpgradePointCost.
    /// The constructor fills it with 15 zeros.
    /// </summary>
    public List<int> boughtPoints = new List<int>();

    /// <summary>
    /// Starts with one forge from the constructor. ConfirmNumberOfForgeSlots and UnlockNewForge
    /// only append forges and never remove them.
    /// </summary>
    public List<BlacksmithForge> blacksmithForges = new List<BlacksmithForge>();

    public List<BlacksmithQueue> blacksmithQueues = new List<BlacksmithQueue>();

    /// <summary>
    /// Seconds left before ResetUpgrades will act. 604800 is seven days in seconds, and
    /// ResetGridTimer restores this same value.
    /// </summary>
    public float upgradeGridResetTimer = (float)604800;

    public bool confirmActions = true;

    public bool confirmUpgrades = true;

    public bool rerollElements = true; 

    public bool rerollProps = true;

    public bool rerollRarity = true;

    public int rarityAutoSalvage = -1;



    public bool quickSalvage;

    public bool ignoreAutoSalvageForCraftingToggle = false;

    public bool saveQuest;

    /// <summary>
    /// A value of 0.5 is the midpoint of GetNativePropChance; values above raise the native chance
    /// and values below lower it.
    /// </summary>
    public float craftedPropertySetting = .5f;

    public bool autoSalvageNonMaxProp = false;

    public int autoSalvageLevel = 0;

    public Blacksmith()
    {
        blacksmithForges.Add(new BlacksmithForge());

        for (int i = 0; i < 15; ++i)
        {
            boughtPoints.Add(0);
        }
    }

    public void AddBlacksmithCraftQueue(int itemId, List<Resource> resPaid, List<Item> itemPaid)
    {
        blacksmithQueues.Add(new BlacksmithQueue(itemId, resPaid, itemPaid));
    }

    public void AddBlacksmithFusionQueue(List<Equipment> equipment, List<Resource> resPaid, List<Item> itemPaid)
    {
        blacksmithQueues.Add(new BlacksmithQueue(equipment, resPaid, itemPaid));
    }

    /// <summary>
    /// No bounds check: which must be a valid index into boughtPoints (0 to 14 after construction),
    /// or the list indexer throws.
    /// </summary>
    public void BuyUpgradePoint(int which)
    {
        boughtPoints[which]++;
    }

    /// <summary>
    /// Starts from zero and adds purchases, research, artifact, quest and three feature-upgrade
    /// bonuses. Convert.ToInt32 rounds float bonuses to the nearest integer, with ties going to
    /// even. Each GetFeatureUpgrade call may add a level-0 entry to bsmithUpgrades as a side
    /// effect.
    /// </summary>
    public int CalculateMaxForgeQueues(GameManager GM)
    {
        int numOfForges = 0;

        numOfForges += GM.player.GetPurchase(161).purchased;    // Purchase Extra Forge Queues

        numOfForges += Convert.ToInt32(GM.player.researchLab.GetResearchBonus(29, GM)); // Double Up Research

        numOfForges += Convert.ToInt32(GM.player.artifactory.GetArtifactBonus(136, GM));    // Blacksmith Queue Artifact

        numOfForges += GM.player.quester.GetQuestUpgrade(300).level;    // Unlock Third Queue Quest

        numOfForges += Convert.ToInt32(GetFeatureUpgrade(701).value); // Triple Queue

        numOfForges += Convert.ToInt32(GetFeatureUpgrade(901).value); // Double Queue

        numOfForges += Convert.ToInt32(GetFeatureUpgrade(1001).value); // losers get a double queue

        // Reaching wave 10 or higher on infinity map 4 adds one queue.
        if (GM.player.maps.GetMap(MapType.infinity, 4).highestWaveCompleted >= 10)
        {
            ++numOfForges;
        }



        return numOfForges;
    }

    /// <summary>
    /// Starts at one base slot, adds the bonuses, caps the total at 6, then appends forges until
    /// the list is that long. Example: 2 purchased, 1 research, the artifact and no portal gives
    /// 1+2+1+1=5, so a save with 3 forges gains 2 more.
    /// </summary>
    public void ConfirmNumberOfForgeSlots(GameManager GM)
    {
        int numberOfForgeSlots = 1;

        numberOfForgeSlots += GM.player.GetPurchase(160).purchased;  // Purchase Extra Forge Slots

        numberOfForgeSlots += Convert.ToInt32(GM.player.researchLab.GetResearchBonus(112, GM)); ;    // Forge Slots
        numberOfForgeSlots += Convert.ToInt32(GM.player.researchLab.GetResearchBonus(113, GM)); ;    // Forge Slots II

        // Any artifact bonus of 1 or more adds exactly one slot, whatever its size.
        if (GM.player.artifactory.GetArtifactBonus(135, GM) >= 1)  // Blacksmith Forge Artifact(+1)
        {
            numberOfForgeSlots += 1;
        }

        if (GM.player.maps.GetMap(MapType.infinity, 4).ConvertToInfinityPortal().IsThresholdMet(5))
        {
            numberOfForgeSlots += 1;
        }

        if (numberOfForgeSlots > 6)
            numberOfForgeSlots = 6;

        while (numberOfForgeSlots > blacksmithForges.Count)
        {
            blacksmithForges.Add(new BlacksmithForge());
        }
    }

    /// <summary>
    /// Total points minus the sum of all upgrade levels. The result is negative if more levels are
    /// spent than the current total allows.
    /// </summary>
    public int GetAvailableUpgPoints(GameManager GM, GameFeature blacksmithFeature)
    {
        int tot_upg_points = GetTotalUpgPoints(GM, blacksmithFeature);

        int used_upg_points = 0;
        foreach (FeatureUpgrade upgrade in bsmithUpgrades)
        {
            used_upg_points += upgrade.level;
        }
        return tot_upg_points - used_upg_points;
    }

    public FeatureUpgrade GetFeatureUpgrade(int id)
    {
        FeatureUpgrade localUpgrade = bsmithUpgrades.Find(upg => upg.id == id);

        //If player doesn't have this upgrade in the list, they haven't upgraded it at all.  Add it at level 0.
        if (localUpgrade == null)
        {
            // Because the new entry is stored, merely reading an unknown upgrade id leaves a
            // level-0 record in the save.
            localUpgrade = new FeatureUpgrade(FeatureUpgradeData.GetFeatureUpgradeData(Feature.blacksmith, id));
            bsmithUpgrades.Add(localUpgrade);
        }

        return localUpgrade;
    }

    /// <summary>
    /// Looks up both the saved upgrade and its static data, and returns whatever UpdateValue
    /// computes from them.
    /// </summary>
    public float GetFeatureUpgValue(int id)
    {
        FeatureUpgrade localUpgrade = GetFeatureUpgrade(id);

        FeatureUpgradeData data = FeatureUpgradeData.GetFeatureUpgradeData(Feature.blacksmith, id);

        return localUpgrade.UpdateValue(data);
    }

    /// <summary>
    /// Returns the chance that crafted items roll natural props instead of elemental props.
    /// Scales with the crafted property setting.
    /// </summary>
    public float GetNativePropChance()
    {
        // Traced: a setting of 1.0 gives 0.8+0.5/3 ≈ 0.967; a setting of 0 gives
        // 0.8-0.500001×0.667 ≈ 0.467. Exactly 0.5 takes the else branch and lands a hair below
        // 0.8.
        float nativeChance = .80f;

        if (craftedPropertySetting > .5f)
        {
            nativeChance += (craftedPropertySetting - .5f) / 3f;
        }
        else
        {
            nativeChance -= (.500001f - craftedPropertySetting) * 0.6666666f;
        }
        return nativeChance;
    }

    public int GetTotalUpgPoints(GameManager GM, GameFeature blacksmtihFeature)
    {
        int totUpgPoints = 0;
        // Example: feature level 12 gives 12 points here plus floor(12/5)=2 from the next line,
        // for 14 before any other bonus.
        totUpgPoints += blacksmtihFeature.level;    // 1 point per level of feature
        totUpgPoints += Convert.ToInt16(Math.Floor(blacksmtihFeature.level / 5.0));    // 1 additional point every 5th level
        // Convert.ToInt16 throws OverflowException if the global bonus is outside the short range.
        totUpgPoints += Convert.ToInt16(GM.GetGlobalModValue(GlobalModTypes.blacksmithUpgPoints, true, ModType.flat));  // Global bonus points (flat, not scaled)
        totUpgPoints += Convert.ToInt32(GM.blacksmithMgr.blacksmithBuilding.GetUpgradeAmount(0, true)); // Blacksmith building Moar Upgrades

        if (GM.player.maps.GetMap(MapType.infinity, 4).ConvertToInfinityPortal().IsThresholdMet(4))
        {
            totUpgPoints += 5; // Hard-coded +5 for "blessed blacksmithing" infinity portal
        }

        // Adds the purchase counters of all 15 salvage tiers.
        foreach (int bought in boughtPoints)
        {
            totUpgPoints += bought; // Upgrade points purchased
        }

        return totUpgPoints;
    }

    public Resource GetUpgradePointCost(int which)
    {
        // The cost doubles with each purchase of the same tier: 100, 200, 400 for counts 0, 1, 2.
        // An out-of-range which throws here, before the switch runs.
        double cost = 100 * Math.Pow(2, boughtPoints[which]);
        Resource goldCost;
        switch (which)
        {
            case 0:
                goldCost = new Resource(ResourceType.salvage1, cost);
                break;
            case 1:
                goldCost = new Resource(ResourceType.salvage2, cost);
                break;
            case 2:
                goldCost = new Resource(ResourceType.salvage3, cost);
                break;
            case 3:
                goldCost = new Resource(ResourceType.salvage4, cost);
                break;
            case 4:
                goldCost = new Resource(ResourceType.salvage5, cost);
                break;
            case 5:
                goldCost = new Resource(ResourceType.salvage6, cost);
                break;
            case 6:
                goldCost = new Resource(ResourceType.salvage7, cost);
                break;
            case 7:
                goldCost = new Resource(ResourceType.salvage8, cost);
                break;
            case 8:
                goldCost = new Resource(ResourceType.salvage9, cost);
                break;
            case 9:
                goldCost = new Resource(ResourceType.salvage10, cost);
                break;
            case 10:
                goldCost = new Resource(ResourceType.salvage11, cost);
                break;
            case 11:
                goldCost = new Resource(ResourceType.salvage12, cost);
                break;
            case 12:
                goldCost = new Resource(ResourceType.salvage13, cost);
                break;
            case 13:
                goldCost = new Resource(ResourceType.salvage14, cost);
                break;
            case 14:
                goldCost = new Resource(ResourceType.salvage15, cost);
                break;
            // Only reachable if boughtPoints holds more than 15 entries; callers then get null
            // rather than a Resource.
            default:
                goldCost = null;
                break;
        }
        return goldCost;
    }

    public void ResetGridTimer()
    {
        upgradeGridResetTimer = (float)604800;
    }

    /// <summary>
    /// Does nothing while the timer is above zero. Otherwise it resets every stored upgrade using
    /// its static data and restarts the seven-day timer. Bought points are left untouched.
    /// </summary>
    public void ResetUpgrades()  // 7 days before grid reset
    {
        if (upgradeGridResetTimer > 0)
        {
            return;
        }

        foreach (FeatureUpgrade upgrade in bsmithUpgrades)
        {
            FeatureUpgradeData data = FeatureUpgradeData.GetFeatureUpgradeData(Feature.blacksmith, upgrade.id);
            upgrade.ResetUpgrade(data);
        }

        ResetGridTimer();
    }

    /// <summary>
    /// The feature is unlocked first so that the menu button check and the manager startup that
    /// follow both see it as unlocked.
    /// </summary>
    public void UnlockBlacksmithFeature(GameManager GM)
    {
        GM.player.GetFeature(Feature.blacksmith).Unlock(GM);
        GM.menuController.CheckButtonUnlocks();
        GM.blacksmithMgr.SetUpOnStartup();
    }

    /// <summary>
    /// The ItemData is built only when a popup is shown, to get the item's name and image.
    /// </summary>
    public void UnlockCraftRecipe(int id, GameManager GM, bool showMsg = false)
    {
        GM.player.inv.GetItemMetrics(id).UnlockCrafting();

        if (showMsg)
        {
            ItemData data = new ItemData(id);
            GM.PopUpBox("Craft Recipe Unlocked!", "You have unlocked the crafting recipe for " + data.name + "!  Go to the Blacksmithery and craft some already!", 3, Feature.blacksmith, "", data.image);
        }
    }

    /// <summary>
    /// Appends one forge without consulting the slot count. It then calls the manager's
    /// LoadForgeSlots and CheckBlacksmithQueue, so waiting jobs can fill the new forge.
    /// </summary>
    public void UnlockNewForge(GameManager GM)
    {
        blacksmithForges.Add(new BlacksmithForge());
        GM.blacksmithMgr.LoadForgeSlots();
        GM.blacksmithMgr.CheckBlacksmithQueue();
    }
}

[Serializable]
public class BlacksmithForge
{
    /// <summary>
    /// A value above 0 marks a crafting job. At 0, two fusionEquipment entries mark a fusion job
    /// instead.
    /// </summary>
    public int itemId;
    public float totalForgeTime;
    public float forgeTimeLeft;
    public List<Equipment> fusionEquipment = new List<Equipment>();

    /// <summary>
    /// A multiplier that starts at 1 and is passed to CompleteCraftingItem. It is reset to 1 on
    /// every load and completion.
    /// </summary>
    public float craftingBonus = 1;

	public BlacksmithForge() // default constructor
	{
	}

    public void AddCraftingBonus(float amount) 
    {
        craftingBonus += amount;
    }


    public void CompleteCrafting()
    {
        itemId = 0;
        craftingBonus = 1f;
    }

    public void CompleteFusion()
    {
        fusionEquipment = new List<Equipment>();
        craftingBonus = 1f;
    }

    /// <summary>
    /// Stored times are in unscaled units; dividing by the speed modifier gives the displayed time,
    /// so a modifier of 2 halves it.
    /// </summary>
    public float GetEffectiveTimeLeft(double forgeSpeedMod)
    {
        return forgeTimeLeft / (float)forgeSpeedMod;
    }

    public float GetEffectiveTimeToCraft(double forgeSpeedMod)
    {
        return totalForgeTime / (float)forgeSpeedMod;
    }

    /// <summary>
    /// A fusion needs exactly two pieces of equipment; a forge holding only one is reported as
    /// idle.
    /// </summary>
    public bool IsIdle()
    {
        if (itemId > 0)
        {
            return false;
        }
        if (fusionEquipment.Count == 2)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the whole duration unused when no job is loaded, and 0 while a job is running or
    /// finished but blocked. Otherwise it returns the unscaled time left over after completion.
    /// Example: 10 left, duration 8, speed 2 gives -6 left, and 6/2 = 3 seconds are handed back.
    /// </summary>
    public float MakeForgeProgress(float duration, GameManager GM)
    {
        float speed;
        if (itemId == 0 && fusionEquipment.Count == 0)
        {
            return duration;
        }
        else if (itemId == 0)
        {
            speed = (float)GM.blacksmithMgr.fusionSpeedBonus;
        }
        else
        {
            speed = (float)GM.blacksmithMgr.craftSpeedBonus;
        }

        forgeTimeLeft -= duration * speed;
        // When the equipment inventory is full, the timer keeps going negative and completion
        // waits. A later call then returns the larger overshoot as leftover time.
        if (forgeTimeLeft <= 0 && GM.player.inv.equipment.Count < GM.inventoryMgr.invEquipSize)
        {
            if (itemId > 0)
            {
                GM.blacksmithMgr.CompleteCraftingItem(itemId, craftingBonus);
                CompleteCrafting();
            }
            else if (fusionEquipment.Count == 2)
            {
                GM.blacksmithMgr.CompleteFusion(this);
                CompleteFusion();
            } 
            // Converts the overshoot back into unscaled time by dividing by the same speed that
            // consumed it.
            float leftoverTime = forgeTimeLeft * -1 / speed;
            GM.blacksmithMgr.CheckBlacksmithQueue();
            GM.blacksmithMgr.LoadForgeSlots();
            return leftoverTime;
        }
        return 0;
    }

    public void LoadItemForCrafting(ItemData data)
    {
        itemId = data.id;
        totalForgeTime = data.craftTimeRequired;
        forgeTimeLeft = data.craftTimeRequired;
        craftingBonus = 1;
    }

	/// <summary>
	/// Clearing first makes sure the list holds exactly these two pieces, which IsIdle and
	/// MakeForgeProgress depend on.
	/// </summary>
	public void LoadItemsForFusion(GameManager GM, Equipment equip1, Equipment equip2)
    {
        fusionEquipment.Clear();
        fusionEquipment.Add(equip1);
        fusionEquipment.Add(equip2);

        totalForgeTime = GM.blacksmithMgr.CalculateFusionTime(equip1, equip2);
        forgeTimeLeft = totalForgeTime;
         craftingBonus = 1;
    }

    /// <summary>
    /// The queue must hold at least two fusion entries, or indexing throws. Only the first two
    /// entries are used.
    /// </summary>
    public void LoadQueueForFusion(GameManager GM, BlacksmithQueue queue)
	{
        fusionEquipment.Clear();
        fusionEquipment.Add(queue.fusionEquipment[0]);
        fusionEquipment.Add(queue.fusionEquipment[1]);

        totalForgeTime = GM.blacksmithMgr.CalculateFusionTime(queue.fusionEquipment[0], queue.fusionEquipment[1]);
        forgeTimeLeft = totalForgeTime;
         craftingBonus = 1;
    }

}

[Serializable]
public class BlacksmithQueue
{
    /// <summary>
    /// Fusion jobs store 0 here and keep their equipment in fusionEquipment.
    /// </summary>
    public int itemId;
    public List<Equipment> fusionEquipment = new List<Equipment>();
    public List<Resource> resourcedPaid = new List<Resource>();
    public List<Item> itemsPaid = new List<Item>();

	public BlacksmithQueue() // default constructor
	{
	}

    /// <summary>
    /// Stores the item id and copies of the payment lists, so later changes to the caller's lists
    /// do not affect this record.
    /// </summary>
    public BlacksmithQueue(int itemId, List<Resource> resPaid, List<Item> itemPaid)
    {
        this.itemId = itemId;

        AddResourcesPaid(resPaid); AddItemsPaid(itemPaid);
    }

    public BlacksmithQueue(List<Equipment> equipment, List<Resource> resPaid, List<Item> itemPaid)
    {
        itemId = 0;
        foreach (Equipment equip in equipment) { fusionEquipment.Add(equip); }

        AddResourcesPaid(resPaid); AddItemsPaid(itemPaid);
    }

    /// <summary>
    /// Builds a new Item from each entry's id and quantity rather than keeping the caller's
    /// objects. A null list throws when the foreach starts.
    /// </summary>
    public void AddItemsPaid(List<Item> itemList)
    {
        foreach (Item item in itemList) { itemsPaid.Add(new Item(item.id, item.quantity)); }
    }

    public void AddResourcesPaid(List<Resource> resList)
    {
        foreach (Resource res in resList) { resourcedPaid.Add(new Resource(res.type, res.amount)); }
    }
}
