/*
 * Holds one map's saved progress (wave position, wave effort and event thresholds, exploration,
 * completion metrics and lifetime rewards) and drives what happens as waves and runs finish.
 * AdvanceWave moves through waves: it resets effort, schedules random events and picks the next
 * miniboss or boss, then hands off to CompleteMap after the last wave. CompleteMap raises
 * exploration, grants portal knowledge and completion rewards, announces explore milestones that
 * were crossed, and runs one-time unlocks keyed on map type and level. Equipment, item and
 * material drop tables are rebuilt from MapData plus the milestones reached at the current explore
 * every time they are requested. The Calc*Drops methods roll against those tables either per enemy
 * or in bulk. The static definition comes from a MapData that GetData creates lazily, so many
 * methods call GetData first and then read the data field directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Serializable so the public fields can be saved. The NonSerialized members (data and the three
/// drop tables) are left out and rebuilt on demand by GetData and the Build methods. The Convert
/// methods further down downcast this object to InfinityMap, Dungeon, SecretMap, Overworld or
/// Tunnel.
/// </summary>
[System.Serializable]
public class Map
{
    /// <summary>
    /// Together with mapType, this selects the MapData definition in GetData. It also scales
    /// rewards, effective level, explore gain and event generation.
    /// </summary>
    public int mapLevel;
    /// <summary>
    /// One-based wave index. Non-infinity maps clamp it to data.waves in AdvanceWave, and overworld
    /// and secret maps reset it to 1 on completion. Infinity maps let it grow without a limit.
    /// </summary>
    public int currentWave = 1;

    //Current Wave Progress
    public float waveEffort; //Amount of progress that must be made
    /// <summary>
    /// Refilled to equal waveEffort whenever SetNextWaveEffort starts a wave.
    /// </summary>
    public float waveEffortLeft; //Amount of progress left in wave
    /// <summary>
    /// Filled by SetCurrentWaveEvents with at most six effort values, each taken from a different
    /// window of the wave and stored largest first.
    /// </summary>
    public List<float> waveEvents = new System.Collections.Generic.List<float>(); //Times in wave progress where to trigger events
    /// <summary>
    /// Cleared and refilled every wave by SetCurrentWaveEvents. Both event lists stay empty while
    /// intervention 2 is active.
    /// </summary>
    public List<EventType> currentWaveEventTypes = new System.Collections.Generic.List<EventType>();
    /// <summary>
    /// Cleared whenever a wave advances, progress is reset or the map returns to wave 1, so it only
    /// describes the current wave.
    /// </summary>
    public bool currentWaveMinibossDead;
    /// <summary>
    /// Chosen by SetNextWaveBossOrMiniboss: a miniboss ID for non-final waves and for every
    /// overworld wave, otherwise a boss ID.
    /// </summary>
    public int currentWaveBossOrMinibossID; //ID of miniboss or boss battle to trigger at end of wave

    /// <summary>
    /// Cleared by ResetMapToInitialWave; nothing in this class sets it to true.
    /// </summary>
    public bool bossDead;

    //Stats
    public float explore; //% of Map "explored" by player
    public MapType mapType;
    /// <summary>
    /// Only updated for non-infinity maps, after clamping, so it never exceeds data.waves.
    /// </summary>
    public int highestWaveCompleted;
    /// <summary>
    /// Starts with an empty metric list. Completions, duration and combined-level metrics are later
    /// fetched by type through GetMetric.
    /// </summary>
    public Metrics metrics = new Metrics { metrics = new List<Metric>() };
    /// <summary>
    /// Lifetime totals with one entry per resource type, merged by AddToResourceRewards.
    /// </summary>
    public List<Resource> allTimeResourceRewards = new List<Resource>();

    //State
    public bool unlocked;
    /// <summary>
    /// Not saved. GetData recreates it from mapLevel and mapType on first use, so methods that read
    /// this field directly call GetData before doing so.
    /// </summary>
    [NonSerialized]
    public MapData data;

    //Map Drops
    [NonSerialized]
    Droptables equipDrops;
    [NonSerialized]
    Droptables itemDrops;
    [NonSerialized]
    Droptables matDrops;

    /// <summary>
    /// Records reward statistics for this map. Either list may be null and is then skipped.
    /// Resources go into the lifetime totals, and each item reward looks up its ItemData to bump a
    /// drop-count metric for its item type.
    /// </summary>
    public void AddMapRewardStats(List<Resource> resourceRewardList, List<ItemReward> itemRewardList)
    {
        if (resourceRewardList != null)
        {
            foreach (Resource res in resourceRewardList)
            {
                // mullets5 rewards are never added to allTimeResourceRewards.
                if (res.type != ResourceType.mullets5)
                {
                    AddToResourceRewards(res);
                }
            }
        }
        if (itemRewardList != null)
        {
            foreach (ItemReward item in itemRewardList)
            {
                // Item type comes from a fresh ItemData built from the reward's item id on every
                // iteration.
                ItemData itemData = new ItemData(item.item.id);
                // Equipment counts one per reward whatever its quantity, while usables and
                // materials add the reward's quantity. For example, a material reward of quantity
                // 3 adds 3 to matsDropped. Other item types are not counted.
                if (itemData.type == ItemType.equipment)
                {
                    metrics.UpdateMetric(MetricType.equipmentDropped, 1);
                }
                else if(itemData.type == ItemType.usable)
                {
                    metrics.UpdateMetric(MetricType.usablesDropped, item.item.quantity);
                }
                else if (itemData.type == ItemType.material)
                {
                    metrics.UpdateMetric(MetricType.matsDropped, item.item.quantity);
                }
            }
        }
    }

    /// <summary>
    /// Merges by type. The first entry with the same type gets the amount added and the search
    /// stops; otherwise the given Resource is appended. For example, adding 5 particles and then 3
    /// particles leaves one particles entry of 8.
    /// </summary>
    public void AddToResourceRewards(Resource resToAdd)
    {
        bool found = false;
        foreach(Resource resource in allTimeResourceRewards)
        {
            if (resource.type == resToAdd.type)
            {
                found = true;
                // Changing amount through the foreach variable only compiles because Resource is a
                // reference type. An instance appended below is therefore the caller's own object,
                // and later merges change it in place.
                resource.amount += resToAdd.amount;
                break;
            }
        }
        if (!found)
        {
            allTimeResourceRewards.Add(resToAdd);
        }
    }

    //Mancy Map Stuff
    public bool AdvanceWave(GameManager GM)
    {
        // Moves the map past the wave just finished and reports whether the run ended. GetData
        // comes first because later lines read the data field directly. Infinity maps always
        // return true after starting their next wave. Other maps return false while waves remain,
        // and true once CompleteMap has run for the final wave.
        GetData();

        // Infinity waves never end: the wave number keeps rising and effort goes back to the
        // unscaled base effort. No events or boss are set on this path; the next enemy sprite,
        // explore boost check, header and quest progress are updated instead.
        if (mapType == MapType.infinity)
        {
            currentWave++;
            waveEffortLeft = GetData().baseWaveEffort;
            waveEffort = data.baseWaveEffort;
            // ConvertToInfinityPortal returns null unless this object is an InfinityMap, so this
            // line relies on infinity-type maps being InfinityMap instances.
            ConvertToInfinityPortal().SetNextEnemySprite(GM);
            GM.adventureMgr.CheckExploreBoost(0);
            GM.adventureMgr.SetMapHeader();
            GM.player.quester.ApplyQuestProgress(QuestType.infintyBattles, 1);
            return true;
        }
        else
        {
            // An out-of-range wave is pulled back to the last wave before progress is recorded, so
            // highestWaveCompleted can't exceed data.waves.
            if (currentWave > data.waves)
            {
                currentWave = data.waves;
            }
            if (highestWaveCompleted < currentWave)
            {
                highestWaveCompleted = currentWave;
            }

            // Order matters here. The wave is incremented first so SetNextWaveEffort scales by the
            // new wave. Effort is set before SetCurrentWaveEvents because event thresholds are
            // fractions of waveEffort. The boss choice then sees the new wave number. For example,
            // on a 5-wave dungeon, finishing wave 4 moves to wave 5, which is given a boss ID.
            if (currentWave < data.waves)
            {
                currentWave++;
                SetNextWaveEffort();
                currentWaveMinibossDead = false;
                SetCurrentWaveEvents(GM);
                SetNextWaveBossOrMiniboss();
                GM.adventureMgr.CheckExploreBoost(0);
                return false;
            }
            else
            {
                // Final wave: CompleteMap handles the wave state from here, resetting overworld
                // and secret maps to wave 1 and putting dungeons on cooldown.
                CompleteMap(GM);
                return true;
            }
        }
    }

    /// <summary>
    /// Builds a separate table from every enemy in enemiesEncountered, keeping only drops whose
    /// item is a material. The table is returned to the caller and does not replace matDrops. The
    /// local data here hides the data field inside the loop.
    /// </summary>
    public Droptables BuildEnemyMaterialDroptable()
    {
        Droptables droptables = new Droptables();

        foreach (int enemyId in GetData().enemiesEncountered)
        {
            EnemyData data = EnemyDB.GetEnemyData(enemyId);
            foreach (Drop drop in data.dropTable.drops)
            {
                ItemData itemData = new ItemData(drop.itemID);
                if (itemData.type == ItemType.material)
                {
                    // Every material drop is added with quantity 1 and the false flag, whatever
                    // quantity the enemy's own table lists.
                    droptables.AddDrop(drop.itemID, drop.dropChance, 1, false);
                }
            }
        }
        return droptables;
    }

    /// <summary>
    /// Rebuilds equipDrops from the map's base equipment drops, plus each unlockEquipment milestone
    /// whose requiredExplore is at or below the current explore. For example, a milestone needing
    /// 50 explore adds its item as soon as explore reaches 50.
    /// </summary>
    public void BuildEquipmentDroptable()
    {
        equipDrops = new Droptables();
        foreach (Drop drop in GetData().equipDrops.drops)
        {
            equipDrops.AddDrop(drop.itemID, drop.dropChance, drop.quantity);
        }
        foreach (MapExploreMilestone milestone in GetData().milestones)
        {
            if (milestone.type == ExploreMilestoneType.unlockEquipment && milestone.requiredExplore <= explore)
            {
                // The milestone's value is converted to an integer item ID and added with the
                // milestone's own chance and quantity 1.
                equipDrops.AddDrop(System.Convert.ToInt32(milestone.value), milestone.chance, 1);
            }
        }
    }

    /// <summary>
    /// Same scheme as the equipment table, but filled from usableDrops and unlockItem milestones
    /// into itemDrops.
    /// </summary>
    public void BuildItemDroptable()
    {
        itemDrops = new Droptables();
        foreach (Drop drop in GetData().usableDrops.drops)
        {
            itemDrops.AddDrop(drop.itemID, drop.dropChance, drop.quantity);
        }
        foreach (MapExploreMilestone milestone in GetData().milestones)
        {
            if (milestone.type == ExploreMilestoneType.unlockItem && milestone.requiredExplore <= explore)
            {
                itemDrops.AddDrop(System.Convert.ToInt32(milestone.value), milestone.chance, 1);
            }
        }
    }

    /// <summary>
    /// Builds the tiered material table. Item IDs run consecutively from dropStartID, and each
    /// tier's chance is the base chance divided by 1.9 once per step. For example, baseMatDrop 1
    /// gives about 1, 0.526, 0.277 and 0.146 for the first four tiers.
    /// </summary>
    public void BuildStandardMaterialDroptable()
    {
        matDrops = new Droptables();

        double baseMatDrop = GetData().baseMatDrop;
        double dropDiffRate = 1.9;

        // When the highest default rarity is crappy the table is left empty, so CalcMatDrops
        // yields no materials for this map even if explore milestones for higher tiers were
        // reached.
        if (data.highestDefaultAvailableDrop == Rarity.crappy)
        {
            return;
        }

        matDrops.AddDrop(GetData().dropStartID, baseMatDrop);
        // Rarities are compared by their enum order, so every tier up to
        // highestDefaultAvailableDrop is included.
        if (data.highestDefaultAvailableDrop >= Rarity.uncommon)
        {
            matDrops.AddDrop(data.dropStartID + 1, baseMatDrop / dropDiffRate);
        }
        if (data.highestDefaultAvailableDrop >= Rarity.rare)
        {
            matDrops.AddDrop(data.dropStartID + 2, baseMatDrop / Math.Pow(dropDiffRate, 2));
        }
        // From uber upward, a tier is also added when its explore milestone is reached, even above
        // the default maximum. Lower tiers are not filled in by milestones: a rare default maximum
        // plus the epic milestone gives tiers 0 to 2 and tier 4.
        if (data.highestDefaultAvailableDrop >= Rarity.uber || data.GetMilestoneUnlock(ExploreMilestoneType.unlockDropUber, explore))
        {
            matDrops.AddDrop(data.dropStartID + 3, baseMatDrop / Math.Pow(dropDiffRate, 3));
        }
        if (data.highestDefaultAvailableDrop >= Rarity.epic || data.GetMilestoneUnlock(ExploreMilestoneType.unlockDropEpic, explore))
        {
            matDrops.AddDrop(data.dropStartID + 4, baseMatDrop / Math.Pow(dropDiffRate, 4));
        }
        if (data.highestDefaultAvailableDrop >= Rarity.legendary || data.GetMilestoneUnlock(ExploreMilestoneType.unlockDropLeg, explore))
        {
            matDrops.AddDrop(data.dropStartID + 5, baseMatDrop / Math.Pow(dropDiffRate, 5));
        }
        if (data.highestDefaultAvailableDrop >= Rarity.mythic || data.GetMilestoneUnlock(ExploreMilestoneType.unlockDropMythic, explore))
        {
            matDrops.AddDrop(data.dropStartID + 6, baseMatDrop / Math.Pow(dropDiffRate, 6));
        }
        if (data.highestDefaultAvailableDrop >= Rarity.divine || data.GetMilestoneUnlock(ExploreMilestoneType.unlockDropDivine, explore))
        {
            matDrops.AddDrop(data.dropStartID + 7, baseMatDrop / Math.Pow(dropDiffRate, 7));
        }

        // Sorting by itemID puts the tiers in ascending ID order. CalcMatDrops checks drops in
        // list order without shuffling, so this order sets which tier is tried first.
        matDrops.drops = matDrops.drops.OrderBy(mat => mat.itemID).ToList(); ;
    }

    /// <summary>
    /// Scales the caller's multiplier by enemy type: bosses raise it fivefold, while rare, minion
    /// and normal enemies divide it by 5, 10 and 40. For example, 2 becomes 0.05 for a normal
    /// enemy. Any other enemy type keeps the multiplier unchanged.
    /// </summary>
    public List<Drop> CalcEquipDrops(int times, EnemyType enemyType, double dropChanceAdjust)
    {
        List<Drop> finalDropList = new List<Drop>();
        switch (enemyType)
        {
            case EnemyType.boss: dropChanceAdjust *= 5f; break;
            case EnemyType.rare: dropChanceAdjust /= 5f; break;
            case EnemyType.minion: dropChanceAdjust /= 10f; break;
            case EnemyType.normal: dropChanceAdjust /= 40f; break;
        }

        // Each roll rebuilds and shuffles the equipment table and takes the first drop that passes
        // its check. One roll gives at most one drop, and no entry is favored by its position. A
        // times value of zero or less returns an empty list.
        for (int i = 0; i < times; i++)
        {
            GetEquipmentDroptable();
            equipDrops.drops.Shuffle(); //Randomize Drop Order
            foreach (Drop drop in equipDrops.drops) //Search for drops
            {
                if (drop.CheckForDrop(dropChanceAdjust)) //Check for drop
                {
                    finalDropList = CustomFunx.AddDropToDropList(finalDropList, drop);
                    break;
                }
            }
        }

        return finalDropList;
    }
    public List<Drop> CalcItemDrops(int enemies, GameManager GM, double dropChanceBonus = -1)
    {
        List<Drop> finalDropList = new List<Drop>();

        // A bonus of -1 means none was supplied. The bonus is then the product of the usable and
        // all-drop global multipliers and this map's dropChanceItem milestone value at the current
        // explore.
        if (dropChanceBonus == -1)
        {
            dropChanceBonus = GM.GetGlobalModValue(GlobalModTypes.dropChanceUsable, true, ModType.mult) * GM.GetGlobalModValue(GlobalModTypes.dropChanceAll, true, ModType.mult) * GetData().GetMilestoneValue(ExploreMilestoneType.dropChanceItem, explore);
        }
        GetItemDroptable();

        if (enemies <= 10) //Low number of enemies - use random rolls
        {
            // Each enemy makes one pass over a freshly shuffled table and stops at its first
            // success, so this path gives at most one drop per enemy.
            for (int i = 0; i < enemies; i++)
            {
                itemDrops.drops.Shuffle(); //Randomize Drop Order
                foreach (Drop drop in itemDrops.drops) //Search for drops
                {
                    if (drop.CheckForDrop(dropChanceBonus)) //Check for drop    
                    {
                        finalDropList = CustomFunx.AddDropToDropList(finalDropList, drop);
                        break;
                    }
                }
            }
        }
        else //Large number of enemies - bulk drop calc
        {
            // With more than 10 enemies, each table entry is checked once for the whole group
            // through CheckForMassMatDrops. The returned count is wrapped in a new Drop, so
            // several different items can come from the same enemies, unlike the per-enemy path.
            foreach (Drop drop in itemDrops.drops) //Search for drops
            {
                int qty = drop.CheckForMassMatDrops(dropChanceBonus, enemies);
                Drop actualDrop = new Drop(drop.itemID, 1, qty);
                finalDropList = CustomFunx.AddDropToDropList(finalDropList, actualDrop);
            }
        }

        return finalDropList;
    }
    public List<Drop> CalcMatDrops(int enemies, GameManager GM, double dropChanceBonus = -1)
    {
        
        List<Drop> finalDropList = new List<Drop>();

        if (dropChanceBonus == -1)
        {
            // Same -1 rule as CalcItemDrops, built from the material and all-drop multipliers and
            // the dropChanceMat milestone.
            dropChanceBonus = GM.GetGlobalModValue(GlobalModTypes.dropChanceMat, true, ModType.mult) * GM.GetGlobalModValue(GlobalModTypes.dropChanceAll, true, ModType.mult) * GetData().GetMilestoneValue(ExploreMilestoneType.dropChanceMat, explore);
        }
        GetMatDropTable();

        if (enemies <= 10) //Low number of enemies - use random rolls
        {
            for (int i = 0; i < enemies; i++)
            {
                // There is no shuffle here, so the sorted table is tried from the lowest item ID
                // upward, and a hit on an earlier tier ends that enemy's pass.
                foreach (Drop drop in matDrops.drops) //Search for drops
                {
                    if (drop.CheckForDrop(dropChanceBonus)) //Check for drop    
                    {
                        // Each hit is recorded as a single unit, whatever the table entry says.
                        Drop actualDrop = new Drop(drop.itemID, 1, 1);
                        finalDropList = CustomFunx.AddDropToDropList(finalDropList, actualDrop);
                        break;
                    }
                }
            }
        }
        else //Large number of enemies - bulk drop calc
        {
            foreach (Drop drop in matDrops.drops) //Search for drops
            {
                // Bulk path mirrors CalcItemDrops: one mass check per tier for all enemies
                // together.
                int qty = drop.CheckForMassMatDrops(dropChanceBonus, enemies);
                Drop actualDrop = new Drop(drop.itemID, 1, qty);
                finalDropList = CustomFunx.AddDropToDropList(finalDropList, actualDrop);
            }
        }

        return finalDropList;
    }

    /// <summary>
    /// Returns the mullets5 amount paid for one completion, based on the completions metric plus
    /// one when checkNextLevel previews the next run. CompleteMap raises completions before asking
    /// for rewards, so the first completion is seen here as 1. For an overworld map of level 5,
    /// this gives 50 on the first completion, 5 for counts 0 and 2 to 20, and 5 × 0.985^10 ≈ 4.30
    /// on completion 30.
    /// </summary>
    public double CalcPlatMulletReward(bool checkNextLevel = false)
    {
        int completions = (int)metrics.GetMetricValue(MetricType.completions);
        if (checkNextLevel)
        {
            completions++;
        }

        // Map types without a case below, such as infinity, keep this default of 1.
        double reward = 1;
        switch (mapType) {
            case MapType.overworld:
                if (completions == 1)
                {
                    reward = mapLevel * 10;
                }
                else if (completions > 20)
                {
                    reward = mapLevel * Math.Pow(0.985, completions - 20);
                }
                else
                {
                    reward = mapLevel;
                }
                break; 
            case MapType.dungeon:
                // For a level-4 dungeon, this gives 100 on the first completion and 20 on every
                // later one.
                if (completions == 1)
                {
                    reward = mapLevel * 25;
                }
                else
                {
                    reward = mapLevel * 5;
                }
                break;
            case MapType.secret:
                if (completions == 1)
                {
                    reward = mapLevel * 25;
                }
                else
                {
                    // Repeat secret runs grow with the completion count: level 3 at completion 2
                    // gives (3 + 2) × 3 = 15.
                    reward = (mapLevel + completions) * 3;
                }
                break;
            case MapType.tunnel:
                // Tunnels pay 25 per level on every completion, first or not.
                reward = (mapLevel) * 25;
                break;
        }

        // Floor of 1. For example, a level-1 overworld at completion 30 would otherwise pay 0.86.
        if (reward < 1)
        {
            reward = 1;
        }

        return reward;
    }

    /// <summary>
    /// Returns the mullets6 amount for a completion. Overworld maps pay mapLevel only on the first
    /// completion and fall through to 0 after. Dungeons pay double and secret maps quadruple the
    /// level the first time, then 1. Tunnels always pay five times the level, and any other type
    /// pays 0. A result of 0 means GetCompletionRewards adds no mullets6 entry.
    /// </summary>
    public double CalcDragonMulletReward(bool checkNextLevel = false)
    {
        int completions = (int)metrics.GetMetricValue(MetricType.completions);
        if (checkNextLevel)
        {
            completions++;
        }
        if (mapType == MapType.overworld)
        {
            if (completions == 1)
            {
                return mapLevel;
            }
        }
        else if (mapType == MapType.dungeon)
        {
            if (completions == 1)
            {
                return mapLevel * 2;
            }
            else
            {
                return 1;
            }
        }
        else if (mapType == MapType.secret)
        {
            if (completions == 1)
            {
                return mapLevel * 4;
            }
            else
            {
                return 1;
            }
        }
        else if (mapType == MapType.tunnel)
        {
            return mapLevel*5;
        }

        return 0;
    }

    public double CalculatePlatMulletDiveReward(GameManager GM, int numRuns)
    {
        // mapLevel/5 is integer division, so levels 1 to 4 give 0 and end at the floor of 1, while
        // level 12 contributes 2. The bonus enters through its square root, so 4 counts as 2. Each
        // run multiplies by 0.99, leaving about 0.366 of the value after 100 runs.
        double reward = (mapLevel/5) * Math.Sqrt(GM.dungeonDiverMgr.diveNormalRewardBonus) * Math.Pow(0.99, numRuns);
        if (reward < 1)
        {
            reward = 1;
        }
        return reward;
    }

    /// <summary>
    /// Announces every milestone whose requiredExplore is above `before` and at or below the
    /// current explore. Each milestone is therefore reported exactly once, when crossed, even if a
    /// bulk completion jumps past several at once. Call it only after explore has been raised. Most
    /// milestone types only show a message; their effects come from code that reads explore, such
    /// as the drop-table builders and GetMilestoneValue calls in this class.
    /// </summary>
    public void CheckForExploreUnlock(GameManager GM, float before)
    {
        foreach (MapExploreMilestone milestone in GetData().milestones)
        {
            if (milestone.requiredExplore > before && milestone.requiredExplore <= explore)
            {
                switch (milestone.type)
                {
                    case ExploreMilestoneType.dropChanceEquip:
                        GM.PopUpMessage("You reached an explore milestone - equipment now has a better chance to drop on this map!");
                        break;
                    case ExploreMilestoneType.dropChanceItem:
                        GM.PopUpMessage("You reached an explore milestone - items now have a better chance to dorp on this map!");
                        break;
                    case ExploreMilestoneType.dropChanceMat:
                        GM.PopUpMessage("You reached an explore milestone - materials now have a better chance to drop on this map!");
                        break;
                    case ExploreMilestoneType.portalKnowledge:
                        GM.PopUpMessage("You reached an explore milestone - the current map now provides more global explore progress!");
                        break;
                    case ExploreMilestoneType.incCompRewards:
                        GM.PopUpMessage("You reached an explore milestone - the completion rewards for hte map have increased!");
                        break;
                    case ExploreMilestoneType.rareEnemyChance:
                        GM.PopUpMessage("You reached an explore milestone - rare enemies will now spawn more often on this map!");
                        break;
                    case ExploreMilestoneType.unlockDropDivine:
                    case ExploreMilestoneType.unlockDropEpic:
                    case ExploreMilestoneType.unlockDropLeg:
                    case ExploreMilestoneType.unlockDropMythic:
                    case ExploreMilestoneType.unlockDropUber:
                        GM.PopUpMessage("You reached an explore milestone - a new material can now drop on this map!");
                        break;
                    case ExploreMilestoneType.unlockDungeon:
                        // Unlocks the same-level dungeon with its own popup suppressed, since the
                        // message below covers it. Unlock does nothing for a map that is already
                        // unlocked.
                        GM.player.maps.GetMap(MapType.dungeon, mapLevel).Unlock(GM, false);
                        GM.PopUpMessage("You reached an explore milestone - this world's dungeon has been unlocked!");
                        break;
                    case ExploreMilestoneType.unlockEquipment:
                        GM.PopUpMessage("You reached an explore milestone - a new piece of equipment can now drop!");
                        break;
                    case ExploreMilestoneType.unlockItem:
                        GM.PopUpMessage("You reached an explore milestone - A new item can now drop on this map!");
                        break;
                    case ExploreMilestoneType.unlockSecret:
                        GM.player.maps.GetMap(MapType.secret, mapLevel).Unlock(GM, false);
                        GM.PopUpMessage("You reached an explore milestone - this world's secret area has been unlocked!");
                        break;
                    case ExploreMilestoneType.worldBoost:
                        GM.PopUpMessage("You reached an explore milestone - this world's enemies have gotten tougher and more rewarding!");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Finishes the map `times` times at once and returns every resource gained, with portal
    /// knowledge first. A times of 0 returns an empty list with no side effects. Duration metrics
    /// are recorded only for a single completion.
    /// </summary>
    public List<Resource> CompleteMap(GameManager GM, int times = 1)
    {
        if (times == 0)
        {
            return new List<Resource>();
        }
        else
        {
            if (times == 1)
            {
                UpdateDurationMetrics();
            }
            Metric completionsMetric = metrics.GetMetric(MetricType.completions);

            // Captured before explore rises so CheckForExploreUnlock can tell which milestones
            // this call crossed.
            float exploreBefore = explore;

            // Explore gain is linear in times: 0.4 per completion over 5 completions adds 2.
            explore += GetPerCompleteExploreGain(GM) * times;

            List<Resource> allResourceRewards = new List<Resource>();

            // Portal knowledge for all completions is granted in one silent call. The amount
            // GainResource reports is what goes into the returned list.
            double portalKnowledgeReward = GM.player.GainResource(ResourceType.portalKnowledge, GetPerCompleteExploreGlobalGain(GM)*times, GM, showMessage: false);
            allResourceRewards.Add(new Resource(ResourceType.portalKnowledge, portalKnowledgeReward));

            CheckForExploreUnlock(GM, exploreBefore);
            GM.portalMgr.UpdateKnowledge();

            // The completion count is raised before each reward calculation, so the formulas see
            // the completion being paid for. With times 3 and no earlier completions, rewards are
            // computed for completions 1, 2 and 3, and only the first gets first-completion
            // amounts.
            for (int i = 0; i < times; i++)
            {
                completionsMetric.UpdateAmount(1);
                foreach (Resource res in GetCompletionRewards(GM, false))
                {
                    double reward = GM.player.GainResource(res, GM);
                    // Rewards of the same type from repeated completions are combined into one
                    // list through AddToRewardsList.
                    allResourceRewards = CustomFunx.AddToRewardsList(allResourceRewards, new Resource(res.type, reward));
                }
            }

            // The count after every completion in this call. The postReset == 1 checks below only
            // fire when the map's total completions now equal exactly one.
            int postReset = Convert.ToInt32(completionsMetric.value);

            switch (mapType)
            {
                case MapType.overworld:
                    // Must follow the completion increments above, because the running average
                    // divides by the completions count.
                    UpdateCombinedCompletionLevelMetrics(GM);
                    GM.cheevMgr.CheckCheevProgress(1050, 0);
                    GM.player.quester.ApplyQuestProgress(QuestType.overworldCompletions, times);

                    // The wave is reset before SetCurrentWaveEvents so the new events are placed
                    // using wave 1's effort.
                    ResetMapToInitialWave(); //Return map to its start & reset proress on completion
                    SetCurrentWaveEvents(GM);
                    // Level-specific unlocks. Most are guarded by a building level below 0, an
                    // unlocked plot flag, a feature flag or postReset == 1, so they happen once
                    // although this code runs on every completion.
                    switch (mapLevel)
                    {
                        case 2: //Expand Storeroom
                            if (GM.player.fortress.GetBuilding(51).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(51).UnlockBuilding();
                                GM.GeneratePlotBox(65, false, false, true);
                            }
                            break;
                        case 3: //Armory
                            if (!GM.player.GetPlotProgress(66).unlocked)
                            {
                                GM.GeneratePlotBox(66, false, false, true);
                                GM.player.GetFeature(Feature.armory).Unlock(GM, false);
                                GM.player.armorer.ResetStoreStock(GM);
                                GM.armoryMgr.SetupOnStartup();
                                GM.marketplaceMgr.SetupOnStartup();
                            }
                            break;
                        case 4: //Apothecary
                            if (!GM.player.GetPlotProgress(52).unlocked)
                            {
                                GM.GeneratePlotBox(52, false, false, true);
                                GM.player.GetFeature(Feature.apothecary).Unlock(GM, false);
                                GM.apothecaryMgr.SetupOnStartup();
                                GM.player.apothecary.RestockStore(GM);
                                GM.marketplaceMgr.SetupOnStartup();
                            }
                            break;
                        case 5:
                            if (postReset == 1)
                            {
                                // UnlockNextArtifact can return null, and then no plot is shown.
                                Artifact newArtifact = GM.player.artifactory.UnlockNextArtifact(0);
                                if (newArtifact != null)
                                {
                                    GM.GenerateArtifactPlot(newArtifact.GetData(), "\"Have fun storming the castle!\" - Miracle Mark");
                                }
                            }
                            break;
                        case 6: //Faction Unlock
                            if (!GM.player.IsUnlocked(Unlocks.factions))
                            {
                                GM.GenHintBox(ArrowDir.upLeft, -259, 246, "The faction screen can be accessed by clicking here.  Go ahead and choose one now... or don't.  Whatever.", "Click\nHere");
                                GM.player.Unlock(Unlocks.factions);
                                GM.factionMgr.UnlockFaction(1);
                                GM.factionMgr.UnlockFaction(2);
                                GM.headerMgr.ShowFactionOnHeader();
                                GM.GeneratePlotBox(23, false, false, true);
                            }
                            break;
                        case 7:
                            if (!GM.player.GetFeature(Feature.banker).unlocked)
                            {
                                GM.GeneratePlotBox(80, false, false, true);
                                GM.player.GetFeature(Feature.banker).Unlock(GM, false);
                                GM.bankerMgr.SetupOnStartup();
                                GM.marketplaceMgr.SetupOnStartup();
                            }
                            break;
                        case 8: //Hire Minibot Foreman at Completions[0]
                            Foreman mini = GM.player.fortress.GetForeman(2);
                            if (!mini.unlocked)
                            {
                                mini.UnlockForeman(GM);
                                GM.fortressMgr.UpdateForemanBox();
                                GM.PopUpBox("Foreman Hired", "You found a new foreman!  Woo!", 3, Feature.adventure, "Icons/Foremen/foreman3");
                            }
                            break;
                        case 9:
                            if (postReset == 1)
                            {
                                Artifact newArtifact = GM.player.artifactory.UnlockNextArtifact(0);
                                if (newArtifact != null)
                                {
                                    GM.GenerateArtifactPlot(newArtifact.GetData(), "\"The dark side of drink flavorings is a pathway to many abilities some consider to be unnatural\" - Chancellor Ovaltine");
                                }
                            }
                            break;
                        case 10:
                            if (postReset == 1)
                            {
                                Book newBook = GM.player.library.UnlockNextBook(GM, 0, true);
                                if (newBook != null)
                                {
                                    GM.GenerateBookPlot(newBook.GetData(), "\"Reading was a skill long in decline before the change... and now?  Some folk aren't even aware that the printed word is a thing.\" - Errant Erudite");
                                }
                            }
                            break;
                        case 11:
                            if (postReset == 1)
                            {
                                Book newBook = GM.player.library.UnlockNextBook(GM, 0, true);
                                if (newBook != null)
                                {
                                    GM.GenerateBookPlot(newBook.GetData(), "\"Perhaps the crumbling of public libraries and the art of reading was a precurser to the current state of the world\" - Errant Erudite");
                                }
                            }
                            break;
                        case 14:
                            if (postReset == 1)
                            {
                                TrainingItem newTrainingItem = GM.player.dojo.UnlockNextTrainingItem(GM);
                                if (newTrainingItem != null)
                                {
                                    GM.PopUpBox("Training Task Found", "You found a new training task for the Doughjough!  Crusty!", 3, Feature.adventure, ("Icons/UI/Dojo/" + newTrainingItem.id.ToString()));
                                }
                            }
                            break;
                    }
                    break;
                case MapType.dungeon:
                    GM.cheevMgr.CheckCheevProgress(1060, 0);
                    // Dungeons are not reset to wave 1 here; they get a cooldown instead. The
                    // cooldown is zeroed outright when the cheats setting is on and otherwise
                    // computed by GetCooldown. This relies on dungeon-type maps being Dungeon
                    // instances, since ConvertToDungeon returns null otherwise.
                    if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
                    {
                        ConvertToDungeon().cooldown = 0;
                    }
                    else
                    {
                        ConvertToDungeon().GetCooldown(GM, true);
                    }
                    switch (mapLevel)
                    {
                        case 1: //Unlock Tower of Fear
                            if (!GM.player.GetPlotProgress(27).unlocked)
                            {
                                GM.fortressMgr.GetBuildingSlot(15).UnlockBuilding();
                                GM.player.maps.GetMap(MapType.overworld, 2).Unlock(GM, false);
                                GM.GeneratePlotBox(27, false, false, true);

                                // Tops mullets5 up to at least 25: a player holding 10 gains 15,
                                // and one holding 25 or more gains nothing.
                                double reward = GM.player.GetResource(ResourceType.mullets5).amount;
                                if (reward < 25)
                                {
                                    GM.player.GainResource(ResourceType.mullets5, 25-reward, GM, showMessage: false);
                                }
                            }
                            break;
                        case 2: //Unlock Extra Storage Space
                            if (GM.player.fortress.GetBuilding(20).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(20).UnlockBuilding();
                                GM.GeneratePlotBox(39, false, false, true);
                            }
                            break;
                        case 3:
                            if (GM.player.fortress.GetBuilding(25).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(25).UnlockBuilding();
                                GM.GeneratePlotBox(40, false, false, true);
                            }
                            break;
                        case 4: //Unlock Forge
                            if (GM.player.fortress.GetBuilding(30).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(30).UnlockBuilding();
                                GM.GeneratePlotBox(9, false, false, true);
                            }
                            break;
                        case 5: //Unlock Training Hall for 2nd Adventure Party
                            if (GM.player.fortress.GetBuilding(35).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(35).UnlockBuilding();
                                GM.GeneratePlotBox(12, false, false, true);
                            }
                            break;
                        case 6:
                            if (GM.player.fortress.GetBuilding(40).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(40).UnlockBuilding();
                                GM.GeneratePlotBox(30, false, false, true);
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                        case 7:
                            if (GM.player.fortress.GetBuilding(67).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(67).UnlockBuilding();
                                GM.GeneratePlotBox(700, false, false, true);
                            }
                            break;
                        case 8://Unlock additional mine entrance
                            if (GM.player.fortress.GetBuilding(45).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(45).UnlockBuilding();
                                GM.GeneratePlotBox(51, false, false, true);
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                        case 9://Unlock Explorer
                            Foreman exp = GM.player.fortress.GetForeman(3);
                            if (!exp.unlocked)
                            {
                                exp.UnlockForeman(GM);
                                GM.fortressMgr.UpdateForemanBox();
                                GM.GeneratePlotBox(900, false, false, true);
                            }
                            break;
                        case 10: //Unlock extra storage space
                            if (GM.player.fortress.GetBuilding(48).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(48).UnlockBuilding();
                                GM.GeneratePlotBox(56, false, false, true);
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                        case 11: //Unlock extra storage space
                            if (GM.player.fortress.GetBuilding(52).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(52).UnlockBuilding();
                                GM.GeneratePlotBox(710, false, false, true);
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                        case 12: //Unlock extra storage space
                            if (GM.player.fortress.GetBuilding(50).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(50).UnlockBuilding();
                                GM.GeneratePlotBox(1200, false, false, true);
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                        case 13: //Unlock extra storage space
                            if (GM.player.fortress.GetBuilding(49).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(49).UnlockBuilding();
                                GM.GeneratePlotBox(720, false, false, true);
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                        case 14: //Unlock Building plans for cooking
                            if (GM.player.fortress.GetBuilding(80).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(80).UnlockBuilding();
                                GM.PopUpBox("Building Plans Found", "All you found at the end of that dungeon was plans for a new building.  Better than nothing I guess!", 3, Feature.fortress, "Icons/UI/exclamation");
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                    }
                    break;
                // Secret maps reset like overworld maps and then run their own one-time unlocks.
                case MapType.secret:
                    GM.cheevMgr.CheckCheevProgress(1070, 0);
                    ResetMapToInitialWave(); //Return map to its start & reset proress on completion
                    SetCurrentWaveEvents(GM);
                    switch (mapLevel)
                    {
                        case 1://Unlock skin check shovel slot
                            if (GM.player.fortress.GetBuilding(60).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(60).UnlockBuilding();
                                GM.GeneratePlotBox(44, false, false, true);
                            }
                            break;
                        case 2://Unlock Alchemy
                            if (!GM.player.GetPlotProgress(49).unlocked)
                            {
                                GM.GeneratePlotBox(49, false, false, true);
                                GM.player.GetFeature(Feature.alchemy).Unlock(GM, false);
                                GM.player.alchemist.alchemyVats[0].contents = null;
                                GM.marketplaceMgr.SetupOnStartup();
                            }
                            break;
                        case 3: //Unlock Forest Outpost
                            if (GM.player.fortress.GetBuilding(65).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(65).UnlockBuilding();
                                GM.GeneratePlotBox(24, false, false, true);
                            }
                            break;
                        case 4:
                            // Reads the completions metric directly, which equals postReset here
                            // because nothing has changed it since.
                            if (metrics.GetMetricValue(MetricType.completions) == 1)
                            {
                                Artifact newArtifact = GM.player.artifactory.UnlockNextArtifact(0);
                                if (newArtifact != null)
                                {
                                    GM.GenerateArtifactPlot(newArtifact.GetData(), "\"Down here it's our time.  It's our time down here.  That's all over the second we ride up Turd's bucket.\" - Mikey");
                                }
                            }
                            break;
                        case 5:
                            if (metrics.GetMetricValue(MetricType.completions) == 1)
                            {
                                Artifact newArtifact = GM.player.artifactory.UnlockNextArtifact(0);
                                if (newArtifact != null)
                                {
                                    GM.GenerateArtifactPlot(newArtifact.GetData(), "\"You've been mostly dead all day\" - Fartzik");
                                }
                            }
                            break;
                        case 6:
                            if (!GM.player.IsUnlocked(Unlocks.queuedBuilds))
                            {
                                GM.player.Unlock(Unlocks.queuedBuilds);
                                GM.GeneratePlotBox(57, false, false, true);
                            }
                            break;
                        case 7:
                            if (!GM.player.GetPlotProgress(58).unlocked)
                            {
                                GM.GeneratePlotBox(58, false, false, true);
                            }
                            break;
                        case 8:
                            if (!GM.player.GetPlotProgress(59).unlocked)
                            {
                                GM.player.researchLab.UnlockResearch(58, GM, false);
                                GM.GeneratePlotBox(59, false, false, true);
                            }
                            break;
                        case 9:
                            if (!GM.player.GetPlotProgress(60).unlocked)
                            {
                                GM.expeditionMgr.DeployNewExpeditionTeam();
                                GM.GeneratePlotBox(60, false, false, true);
                            }
                            break;
                        case 10:
                            if (GM.player.fortress.GetBuilding(71).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(71).UnlockBuilding();
                                GM.GeneratePlotBox(61, false, false, true);
                                GM.fortressMgr.SetUpOnStartup();
                            }
                            break;
                        case 11: //You Found an Expedition Team
                            if (!GM.player.GetPlotProgress(1100).unlocked)
                            {
                                GM.GeneratePlotBox(1100, false, false, true);
                            }
                            break;
                        case 12: //Unlock Shittwell Cauldron
                            if (GM.player.fortress.GetBuilding(75).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(75).UnlockBuilding();
                                GM.GeneratePlotBox(1210, false, false, true);
                            }
                            break;
                    }
                    break;
                case MapType.tunnel:
                    // Building space is recalculated on every tunnel completion, before the
                    // level-specific unlocks. Tunnels are neither reset nor put on cooldown here.
                    GM.fortressMgr.UpdateBuildingSpace();
                    switch (mapLevel)
                    {
                        case 1: //Unlock Tunnel 2
                            // The new tunnel's popup only appears the first time, because Unlock
                            // returns early for a map that is already unlocked. The building
                            // unlock below has its own guard.
                            GM.player.maps.GetMap(MapType.tunnel, 2).Unlock(GM, true);
                            if (GM.player.fortress.GetBuilding(1).level < 0)
                            {
                                GM.fortressMgr.GetBuildingSlot(1).UnlockBuilding();
                                GM.GeneratePlotBox(10, false, false, true);
                            }
                            break;
                        case 2: //Unlock Tunnel 3
                            GM.player.maps.GetMap(MapType.tunnel, 3).Unlock(GM, true);
                            if (!GM.player.GetPlotProgress(45).unlocked)
                            {
                                GM.player.fortress.GetForeman(1).UnlockForeman(GM);
                                GM.fortressMgr.UpdateForemanBox();
                                GM.GeneratePlotBox(45, false, false, true);
                            }
                            break;
                        case 3: //Unlock Tunnels 4 and 5 + Paddy Bazzaar

                            // The bazaar unlock, plot box and marketplace setup in this case sit
                            // outside any guard, so they run on every completion of this tunnel.
                            GM.player.maps.GetMap(MapType.tunnel, 4).Unlock(GM, true);
                            GM.player.maps.GetMap(MapType.tunnel, 5).Unlock(GM, true);
                            GM.player.bazaar.UnlockBazaar(GM);
                            GM.GeneratePlotBox(55, false, false, true);
                            GM.marketplaceMgr.SetupOnStartup();
                            break;
                        case 4: //Unlock Tunnels 6 and 8
                            GM.player.maps.GetMap(MapType.tunnel, 6).Unlock(GM, true);
                            GM.player.maps.GetMap(MapType.tunnel, 8).Unlock(GM, true);
                            // Tunnel artifact cases call UnlockNextArtifact on each completion,
                            // and the null check skips the plot when nothing comes back.
                            Artifact newArtifact = GM.player.artifactory.UnlockNextArtifact(0);
                            if (newArtifact != null)
                            {
                                GM.GenerateArtifactPlot(newArtifact.GetData(), "\"Slimy?!  Mudhole?!  My home this is!\" - Yodork");
                            }
                            break;
                        case 5: //Unlock Tunnel 7
                            GM.player.maps.GetMap(MapType.tunnel, 7).Unlock(GM, true);
                            Artifact artifact5 = GM.player.artifactory.UnlockNextArtifact(0);
                            if (artifact5 != null)
                            {
                                GM.GenerateArtifactPlot(artifact5.GetData(), "\"Why do people keep using turd-ridden tunnels as storage areas for artifacts?  Inquiring minds want to know.\" - Dude with an inquiring mind");
                            }
                            break;
                        case 6://Unlock Artifact6 
                            Artifact artifact6 = GM.player.artifactory.UnlockNextArtifact(0);
                            if (artifact6 != null)
                            {
                                GM.GenerateArtifactPlot(artifact6.GetData(), "\"Man, it really stinks down here... almost as bad as your drawers\" - Everyone");
                            }
                            break;
                        case 7:
                            GM.player.maps.GetMap(MapType.tunnel, 9).Unlock(GM, true);
                            Artifact artifact7 = GM.player.artifactory.UnlockNextArtifact(0);
                            if (artifact7 != null)
                            {
                                GM.GenerateArtifactPlot(artifact7.GetData(), "\"We almost missed this one - it was totally encrusted in monster poop\" - Adventuring hero");
                            }
                            break;
                        case 8:
                            GM.player.maps.GetMap(MapType.tunnel, 10).Unlock(GM, true);
                            Artifact artifact8 = GM.player.artifactory.UnlockNextArtifact(0);
                            if (artifact8 != null)
                            {
                                GM.GenerateArtifactPlot(artifact8.GetData(), "\"Hauling heavy artifacts out of these tunnels without noseplugs is torture\" - Adventuring hero");
                            }
                            break;
                        case 9:
                            GM.player.library.UnlockNextBook(GM, 0, false);
                            GM.player.maps.GetMap(MapType.tunnel, 11).Unlock(GM, true);
                            GM.player.maps.GetMap(MapType.tunnel, 12).Unlock(GM, true);
                            break;
                        case 10:
                            GM.player.library.UnlockNextBook(GM, 0, false);
                            GM.player.maps.GetMap(MapType.tunnel, 13).Unlock(GM, true);
                            break;
                        case 11:
                            // A positive ID shows the found popup with that ID's icon; zero or
                            // less shows the already-found message.
                            int trollID = GM.player.garden.UnlockNextUpgrade(GM);
                            if (trollID > 0)
                            {
                                GM.PopUpBox("Troll Discovered", "You found a troll down in the tunnel depths!  Escort it to the garden and start feeding it!", 3, Feature.garden, ("Icons/Garden/" + trollID));
                            }
                            else
                            {
                                GM.PopUpBox("No Troll Found", "Looks like there used to be a troll living down here but it already made its way to your fortress!", 2, Feature.garden, "Icons/UI/exclamation");
                            }
                            break;
                        case 12:
                            GM.player.maps.GetMap(MapType.tunnel, 16).Unlock(GM, true);
                            GM.player.maps.GetMap(MapType.tunnel, 17).Unlock(GM, true);
                            GM.player.maps.GetMap(MapType.tunnel, 18).Unlock(GM, true);
                            break;
                        case 13:
                            GM.player.maps.GetMap(MapType.tunnel, 14).Unlock(GM, true);
                            GM.player.maps.GetMap(MapType.tunnel, 15).Unlock(GM, true);
                            break;
                        case 18:
                            GM.player.maps.GetMap(MapType.tunnel, 19).Unlock(GM, true);
                            break;
                        case 19:
                            GM.player.maps.GetMap(MapType.tunnel, 20).Unlock(GM, true);
                            break;
                        case 20:
                            break;
                    }
                    // Runs after the unlocks above so newly opened tunnels appear. Infinity and
                    // trial maps have no case in this switch, so completing them only changes
                    // explore, knowledge and rewards.
                    GM.mapSelectionMgr.DisplayTunnelNodes();
                    break;
            }
            return allResourceRewards;
        }
    }
    
    /// <summary>
    /// Downcast helper: returns this as the subclass when the runtime type matches or derives from
    /// it, and null otherwise. The Convert methods below all follow the same pattern.
    /// </summary>
    public InfinityMap ConvertToInfinityPortal()
    {
        if (this is InfinityMap)
        {
            return (InfinityMap)this;
        }
        else
        {
            return null;
        }
    }
    public Dungeon ConvertToDungeon()
    {
        if (this is Dungeon)
        {
            return (Dungeon)this;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Returns this as a SecretMap, or null for any other runtime class.
    /// </summary>
    public SecretMap ConvertToHiddenMap()
    {
        if (this is SecretMap)
        {
            return (SecretMap)this;
        }
        else
        {
            return null;
        }
    }
    public Overworld ConvertToOverworld()
    {
        if (this is Overworld)
        {
            return (Overworld)this;
        }
        else
        {
            return null;
        }
    }
    public Tunnel ConvertToTunnel()
    {
        if (this is Tunnel)
        {
            return (Tunnel)this;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Builds one completion's reward list: one particles, the mullets5 amount, mullets6 when
    /// positive, and every other completionRewards entry scaled by a multiplier. nextCompetion is
    /// passed through so callers can preview the following completion.
    /// </summary>
    public List<Resource> GetCompletionRewards(GameManager GM, bool nextCompetion)
    {
        List<Resource> resources = new List<Resource> {
            new Resource(ResourceType.particles, 1),
            new Resource(ResourceType.mullets5, CalcPlatMulletReward(nextCompetion)),
        };

        // Fills the data field, which is read directly below.
        GetData();
        double dragonMulletReward = CalcDragonMulletReward(nextCompetion);
        if (dragonMulletReward > 0)
        {
            resources.Add(new Resource(ResourceType.mullets6, dragonMulletReward));
        }
        // The multiplier is the incCompRewards milestone value times the global
        // mapCompletionRewards mod, times intervention 8's bonus when active. For example, 1.2 ×
        // 1.5 = 1.8 turns a base reward of 10 into 18.
        double mapExploreMod = data.GetMilestoneValue(ExploreMilestoneType.incCompRewards, explore);
        mapExploreMod *= GM.GetGlobalModValue(GlobalModTypes.mapCompletionRewards, true, ModType.mult);
        if (GM.player.interventions.IsActive(8))
        {
            mapExploreMod *= GM.player.interventions.GetInterventionBonus(8, 1, GM);
        }

        foreach (Resource res in data.completionRewards)
        {
            // mullets5 and mullets6 entries in the map data are skipped because both amounts were
            // already computed above. Neither of those two is scaled by the multiplier.
            if (res.type != ResourceType.mullets6 && res.type != ResourceType.mullets5)
            {
                Resource newRes = new Resource(res.type, res.amount * mapExploreMod);
                resources.Add(newRes);
            }
        }
        return resources;
    }
    /// <summary>
    /// Creates MapData from mapLevel and mapType on first use and reuses it afterwards. Because
    /// data is not saved, a loaded map rebuilds it here. A later change to mapLevel or mapType does
    /// not refresh an existing instance.
    /// </summary>
    public MapData GetData()
    {
        if (data == null)
        {
            data = new MapData(mapLevel, mapType);
        }
        return data;
    }

    /// <summary>
    /// Gives the level used by other systems for this map. ignoreCompletions only changes the
    /// result for infinity and secret maps; other types fall through to the normal switch. Dungeons
    /// get 15% and tunnels 30% on top of mapLevel, so a level-10 dungeon gives 11.5.
    /// </summary>
    public double GetEffectiveMapLevel(bool ignoreCompletions = false)
    {
        if (ignoreCompletions)
        {
            switch (mapType)
            {
                case MapType.infinity:
                    // Without the wave term, infinity maps count as 1.4 times the level plus one:
                    // level 3 gives 5.6.
                    return ((mapLevel + 1) * 1.4);
                case MapType.secret:
                    return mapLevel * 1.2;
            }
        }

        double effectiveMapLevel;
        switch (mapType)
        {
            case MapType.dungeon:
                effectiveMapLevel =  mapLevel * 1.15;
                break;
            case MapType.secret:
                // Secret maps grow with completions: level 5 with 2 completions gives 5 × (3 × 0.2
                // + 1) = 8, while ignoreCompletions gives 6.
                effectiveMapLevel = mapLevel * ((metrics.GetMetric(MetricType.completions).value + 1) * 0.20 + 1);
                break;
            case MapType.tunnel:
                effectiveMapLevel = mapLevel * 1.30;
                break;
            case MapType.infinity:
                // Infinity maps grow 1% compound per wave: level 3 at wave 50 gives 5 × 1.01^50 ≈
                // 8.22.
                effectiveMapLevel = (mapLevel + 2) * Math.Pow(1.01, currentWave);
                break;
            default:
                effectiveMapLevel = mapLevel;
                break;
        }
        return effectiveMapLevel;
    }

    /// <summary>
    /// Returns the lifetime entry for the type, or null if that type was never recorded.
    /// </summary>
    public Resource GetMapResourceReward(ResourceType type)
    {
        return allTimeResourceRewards.Find((res) => { return res.type == type; });
    }

    /// <summary>
    /// Each getter rebuilds its table before returning it, so the result always matches the current
    /// explore, and repeated calls repeat the work.
    /// </summary>
    public Droptables GetEquipmentDroptable()
    {
        BuildEquipmentDroptable();
        return equipDrops;
    }
    public Droptables GetItemDroptable()
    {
        BuildItemDroptable();
        return itemDrops;
    }
    public Droptables GetMatDropTable()
    {
        BuildStandardMaterialDroptable();
        return matDrops;
    }

    /// <summary>
    /// Local explore gain per completion. It multiplies the global explore mod by the square roots
    /// of the portal worker bonus and the map-making party effect; the roots damp both, so a party
    /// effect of 4 counts as 2.
    /// </summary>
    public float GetPerCompleteExploreGain(GameManager GM)
    {
        double exploreMod = GM.GetGlobalModValue(GlobalModTypes.exploreGainLocal, true, ModType.mult);
        double boardingMasterBonus = Math.Sqrt(GM.portalMgr.portalFeature.GetWorkerBonus(.01, GM));
        double mapMakingEffect = Math.Sqrt(GM.portalMgr.mapMakingParty.CalculatePartyEffect(GM));
        double port2BonusActive = GM.heroMgr.GetParty(Activities.portaling).GetPassiveBonus(2);
        double portalDecay = 1;

        if (port2BonusActive > 1)
        {
            // Only when the portaling party's passive bonus 2 exceeds 1 does the global gain feed
            // in. For example, a global gain of 3 with a passive of 1.5 gives (3 − 1) × 0.5 + 1 =
            // 2.
            portalDecay = ((GetPerCompleteExploreGlobalGain(GM) - 1f) * (port2BonusActive - 1) + 1);
        }

        return (float)((exploreMod * boardingMasterBonus * mapMakingEffect * portalDecay));
    }

    /// <summary>
    /// Portal-knowledge gain per completion. Dungeons count triple and secret maps double. The
    /// result multiplies the global mod, the map's portalKnowledge milestone value, the unrooted
    /// worker bonus and party effect, the talent bonus and mapLevel^0.69, which is about 4.90 at
    /// level 10.
    /// </summary>
    public float GetPerCompleteExploreGlobalGain(GameManager GM)
    {
        double deepMod = 1;
        switch (mapType)
        {
            case MapType.dungeon:
                deepMod = 3;
                break;
            case MapType.secret:
                deepMod = 2;
                break;
        }
        double particleMod = GM.GetGlobalModValue(GlobalModTypes.portalKnowledge, true, ModType.mult);
        double cartographyMod = GetData().GetMilestoneValue(ExploreMilestoneType.portalKnowledge, explore);
        double boardingMasterBonus = GM.portalMgr.portalFeature.GetWorkerBonus(.01, GM);
        double mapMakingEffect = GM.portalMgr.mapMakingParty.CalculatePartyEffect(GM);
        double ISkillTalentBonus = GM.player.TalentBonusRollUp(GM, GM.player.heroes, 7011, 0);
        // The two talent rollups combine additively: 1.2 and 1.1 give 1.2 + 1.1 − 1 = 1.3, not
        // 1.32.
        ISkillTalentBonus += GM.player.TalentBonusRollUp(GM, GM.heroMgr.GetParty(Activities.portaling).heroes, 7011, 1) - 1;
        return (float)(deepMod * particleMod * cartographyMod * boardingMasterBonus * mapMakingEffect * ISkillTalentBonus * Math.Pow(mapLevel, 0.69d));
    }

    /// <summary>
    /// Ten completions per map level: level 7 gives 70.
    /// </summary>
    public int GetPlatMulletCompletionsCap()
    {
        return mapLevel * 10;
    }

    /// <summary>
    /// True once the completions metric has reached one.
    /// </summary>
    public bool IsComplete()
    {
        if (metrics.GetMetric(MetricType.completions).value >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the map to wave 1. The wave is set before SetNextWaveEffort so the effort is wave
    /// 1's. Events and the boss ID are left as they were; callers run SetCurrentWaveEvents
    /// afterwards.
    /// </summary>
    public void ResetMapToInitialWave()
    {
        currentWave = 1;
        currentWaveMinibossDead = false;
        bossDead = false;
        SetNextWaveEffort();
        metrics.GetMetric(MetricType.durationCurrent).SetValue(0);
    }

    /// <summary>
    /// Restarts the current wave with the same wave number: effort is refilled and the miniboss
    /// flag cleared. Events and the boss ID are untouched.
    /// </summary>
    public void ResetWaveProgress()
    {
        currentWaveMinibossDead = false;
        SetNextWaveEffort();
    }

    /// <summary>
    /// Replaces the current wave's events. Either list is created if null, and both are cleared
    /// first, so an early return leaves no stale events.
    /// </summary>
    public void SetCurrentWaveEvents(GameManager GM)
    {
        Event newEvent = new Event();

        if (waveEvents == null)
        {
            waveEvents = new List<float>();
        }
        if (currentWaveEventTypes == null)
        {
            currentWaveEventTypes = new List<EventType>();
        }

        waveEvents.Clear();
        currentWaveEventTypes.Clear();

        if (GM.player.interventions.IsActive(2))
        {
            return; //If you have jk less in effect, no events
        }

        // The random value is scaled by secretMapEventChanceNerf and rounded by Convert.ToInt16 to
        // the nearest value, ties to even, so 5 × 0.5 = 2.5 becomes 2. The count must stay at or
        // below six, because thresholds are drawn from the six windows below.
        int eventCount = Convert.ToInt16(CustomFunx.GetRandomNumber(3, 6) * GM.adventureMgr.secretMapEventChanceNerf); //3-5 Events
        int level = mapLevel;
        switch (mapType)
        {
            case MapType.infinity:
                // Event strength uses a raised level: two above mapLevel on infinity maps and one
                // above on secret maps.
                level += 2;
                break;
            case MapType.secret: //Secret Maps get a lil' boost to their level
                level += 1;
                break;
        }
        for (int i = 0; i < eventCount; i++)
        {
            // Each event type is drawn independently, so the same type can appear more than once
            // in a wave.
            currentWaveEventTypes.Add(newEvent.GenerateRandomEvent(level));
        }

        //Now just need to decide where they're triggered
        //Break up effort into intervals of 5% to 95%, and then pull from group so there aren't clumps
        List<float> effortOptions = new List<float> {
            (float)CustomFunx.GetRandomNumber(waveEffort*.05, waveEffort*.15), //0: 5-15%
            (float)CustomFunx.GetRandomNumber(waveEffort*.17, waveEffort*.29), //1: 17-29%
            (float)CustomFunx.GetRandomNumber(waveEffort*.36, waveEffort*.48), //2: 36-48%
            (float)CustomFunx.GetRandomNumber(waveEffort*.50, waveEffort*.64), //3: 50-64%
            (float)CustomFunx.GetRandomNumber(waveEffort*.71, waveEffort*.81), //4: 71-81%
            (float)CustomFunx.GetRandomNumber(waveEffort*.83, waveEffort*.95), //5: 83-95%
        };
        // Each window yields one candidate. Shuffling and then taking the first eventCount picks
        // distinct windows at random, so no two events share a window; with waveEffort 200, window
        // 0 yields a value from 10 to 30.
        effortOptions.Shuffle();

        for (int i = 0; i < eventCount; i++)
        {
            waveEvents.Add(effortOptions[i]);
        }
        // After the sort and the reverse below, thresholds such as 20, 150 and 90 end up as [150,
        // 90, 20].
        waveEvents.Sort(); //Make them happen in order
        waveEvents.Reverse(); //Flip list so when every effort is done we just remove last index
    }

    /// <summary>
    /// Effort grows by 10% of the base for each wave past the first: a base of 100 at wave 4 gives
    /// 130.
    /// </summary>
    public void SetNextWaveEffort()
    {
        waveEffort = GetData().baseWaveEffort * (1f + ((currentWave - 1) * .1f));
        if (mapType == MapType.secret) //Secret Maps get a lil' boost to their level
        {
            float comp = (float)metrics.GetMetricValue(MetricType.completions);
            // Secret maps also compound 5% per completion, so 3 completions turn 130 into about
            // 150.5.
            waveEffort *= Mathf.Pow(1.05f, comp);
        }
        waveEffortLeft = waveEffort;
    }

    /// <summary>
    /// Call this after the wave number changes. The final wave of a non-overworld map gets a boss
    /// ID, and every other wave gets a miniboss; on a 5-wave dungeon only wave 5 draws a boss. Uses
    /// data.mapType, which matches mapType because MapData is built from it.
    /// </summary>
    public void SetNextWaveBossOrMiniboss()
    {
        GetData();
        if (currentWave < data.waves || data.mapType == MapType.overworld)
        {
            currentWaveBossOrMinibossID = data.GetRandomMinibossID();
        }
        else
        {
            currentWaveBossOrMinibossID = data.GetRandomBossId();
        }
    }

    /// <summary>
    /// Keeps a running average of the adventure party's total combat levels across completions. A
    /// stored value of 0 is treated as having no average yet and is replaced by the current total.
    /// </summary>
    public void UpdateCombinedCompletionLevelMetrics(GameManager GM)
    {
        Metric metric = metrics.GetMetric(MetricType.combinedLevel);
        if (metric.value == 0)
        {
            metric.SetValue(GM.adventureMgr.adventureParty.TotalCombatLevels());
        }
        else
        {
            Metric comps = metrics.GetMetric(MetricType.completions);
            // The average is weighted by completions, which already includes the current run. For
            // example, an average of 100 over 3 runs and a new total of 120 give (3 × 100 + 120) /
            // 4 = 105.
            metric.value = (((comps.value - 1) * metric.value) + GM.adventureMgr.adventureParty.TotalCombatLevels())/comps.value;
        }
        

    }

    /// <summary>
    /// Copies the current run's duration into the last-duration metric and keeps no duration stats
    /// for trial maps.
    /// </summary>
    public void UpdateDurationMetrics()
    {
        if (mapType == MapType.trial) //Trial Stats not stored
        {
            return;
        }
        Metric bestTime = metrics.GetMetric(MetricType.durationBest);
        Metric durationCurrent = metrics.GetMetric(MetricType.durationCurrent);
        metrics.GetMetric(MetricType.durationLast).SetValue(durationCurrent.value);
        // A best time of 1 or less is treated as unset and always replaced; otherwise only a
        // shorter current run replaces it.
        if (bestTime.value <= 1 || durationCurrent.value < bestTime.value)
        {
            bestTime.SetValue(durationCurrent.value);
        }
        durationCurrent.UpdateAmount(0);
    }

    /// <summary>
    /// Acts only on the first call; later calls change nothing and show nothing. message false lets
    /// callers that show their own popup suppress this one. Infinity maps, and any type without a
    /// case, unlock silently.
    /// </summary>
    public void Unlock(GameManager GM, bool message = true)
    {
        if (!unlocked)
        {
            unlocked = true;
            if (message)
            {
                switch (mapType)
                {
                    case MapType.infinity: //Infinity Portal Unlock
                        break;
                    case MapType.dungeon: //Dungeon Unlock Pop Up
                        GM.PopUpBox("New Dungeon Unlocked!", "You accumulated enough map exploration to unlock " + GetData().mapName + "!  " + RandGen.GetCongrats(), 3, Feature.portalMaster, "Maps/Types/dungeeon");
                        break;
                    case MapType.overworld: //World Unlock Pop Up
                        GM.PopUpBox("New World Unlocked!", "You accumulated enough portal knowledge to unlock " + GetData().mapName + "!  " + RandGen.GetCongrats(), 3, Feature.portalMaster, "", CustomFunx.GetResourceSprite(ResourceType.portalKnowledge));
                        break;
                    case MapType.secret: //Secret Unlock Pop Up
                        GM.PopUpBox("New Secret Area Unlocked!", "You accumulated enough map exploration to unlock " + GetData().mapName + "!  " + RandGen.GetCongrats(), 3, Feature.portalMaster, "Maps/Types/secret");
                        break;
                    case MapType.tunnel: //Tunnel Pop Up
                        GM.PopUpBox("New Tunnel Unlocked!", "That tunnel led to a new one that you can now explore - " + GetData().mapName + "!  " + RandGen.GetCongrats(), 3, Feature.portalMaster, "Maps/Types/tunnel");
                        break;
                }
            }
        }
    }
}
