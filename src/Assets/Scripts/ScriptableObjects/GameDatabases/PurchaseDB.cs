/*
 * Acts as a static catalogue of purchasable upgrades priced in PurchaseType.dragonMullet. Three
 * public lists group ids into consumable, automation and unlock sets. GetPurchaseData turns one id
 * into a newly built PurchaseData holding its display texts, icon, cost, level count, per-level
 * cost increase and gating requirement. The lists and the switch are separate tables joined only
 * by id, so an id added to a list needs a matching case or the lookup returns null. No state is
 * kept between calls; every lookup rebuilds its result and reloads its sprite.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no instance members. The three lists are public static fields, so every reader shares one
/// List&lt;int&gt; per group, and any change made to a list at runtime is seen by all later
/// readers.
/// </summary>
public class PurchaseDB
{
    /// <summary>
    /// Ids here climb in steps of 1 within a block and 100 between blocks, and sit far above every
    /// id in the other two lists. None of them has a case in GetPurchaseData, so passing one of
    /// these ids to it falls through to the default branch and yields null.
    /// </summary>
    public static List<int> purchaseConsumableIdList = new List<int>() { 1000000, 1000001, 1000002, 1000003, 1000100, 1000101, 1000102, 1000103, 1000200, 1000201, 1000202, 1000203, 1000300, 1000301, 1000302, 1000303 };

    /// <summary>
    /// Membership in this list, not where a case sits in the switch, decides which ids count as
    /// automation: 155 and 162 are listed here although their cases sit under the "upgrades that
    /// add something" heading. The order is not numeric, so code walking this list gets ids in
    /// exactly this sequence; 82 comes before 83, which names 82 as its requiredPurchase. Every id
    /// listed has a matching case.
    /// </summary>
    public static List<int> purchaseAutomationIdList = new List<int>() {  50, 51, 53,
            254, 251, 55, 58,
            60, 70, 71, 255, 257, 78, 77, 256,
            72, 155,162,
            73, 252, 74,
            250, 253, 259,
            75, 76,
            79,
            82, 83, 85,
            88, 
            91,
            258, 
    };
    /// <summary>
    /// Works like the automation list, for unlock-style purchases. 57 is listed here even though
    /// its number falls among the automation ids, so the numeric range says nothing about the
    /// group. The order is set by hand: the 300 block comes before the 240 block, and 220 comes
    /// last. Every id listed has a matching case in GetPurchaseData.
    /// </summary>
    public static List<int> purchaseUnlocksIdList = new List<int>() { 57,100, 102,  
        105, 110, 115, 116, 117, 118,
        130, 132,       
        140,
        150, 151, 153, 156, 157, 158, 160, 161,
        170, 171, 172,
        180, 181, 182,
        190, 191, 192, 195,
        200, 202,
        210, 211, 212,
        300, 301, 302,
        240, 241, 242, 243,
        220,
    };

    /// <summary>
    /// Maps an id to its PurchaseData through one switch with a case per known id. Any other value,
    /// including any negative or unlisted id, returns null, so callers have to check before reading
    /// fields. Only the fields written in a case's object initializer are set here. Fields a case
    /// leaves out, such as costIncreasePerLevel, requiredPurchase or reqdUnlock, keep whatever
    /// default PurchaseData gives them.
    /// </summary>
    public static PurchaseData GetPurchaseData(int id)
    {
        // Each case returns a new PurchaseData and calls the sprite loader during that call, so
        // two lookups of one id give two separate objects, and editing one does not touch the
        // other. UnityEngine.Resources.Load returns null when no asset exists at the path, so a
        // mistyped path shows up as a missing icon rather than an exception.
        switch (id)
        {
            // automation upgrades           
            case 50:
                // Sets the pattern most automation entries follow: a single level, a flat cost and
                // a requiredFeature gate. Fortress is the gate for 50, 51, 53, 55, 58, 251 and
                // 254.
                return new PurchaseData(){ id = id, description = "Auto deposit to explore bag", descriptionLong = "When enabled, if an item drops that you have at least 1 of in your explore bag, it will go into your explore bag rather than your inventory.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/inventory/exploreBag"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.fortress };
            case 51:
                // Loads the same exploreBag icon path as case 50, and case 118 loads it too, so
                // replacing that asset changes all three entries.
                return new PurchaseData() { id = id, description = "Auto refill explore bag", descriptionLong = "When enabled, if you run out of an item in your adventure bag, it will be refilled from your inventory (if available).  Will not work in dungeons or inifinity portals.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/inventory/exploreBag"), purchaseType = PurchaseType.dragonMullet, cost = 75, levels = 1, requiredFeature = Feature.fortress };
            case 53:
                return new PurchaseData() { id = id, description = "Auto click roamers", descriptionLong = "When enabled, ALL roamers (in & out of combat and resupply) will have a 25% chance of being clicked each second they're on the screen", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/cheevs/100090"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.fortress };
            case 55:
                // Flat costs in the automation entries run from 25 to 150. Only 82 and 83 reach
                // 150, and 71 is the one entry with a lower base cost of 5.
                return new PurchaseData() { id = id, description = "2x dungeon moving/event speed", descriptionLong = "When purchased, movement speed in dungeons is doubled, and the delay between choosing an option and seeing the result is halved.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/Timer"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.fortress };
            case 58:
                return new PurchaseData() { id = id, description = "Smart Foreman Training", descriptionLong = "Enables an option to have foreman to switch to the quickest training when training is complete", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Foremen/3"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.fortress };
            case 60:
                // Shares the blacksmith salvage icon path with 70 and 78, and all three are gated
                // on the blacksmith feature.
                return new PurchaseData() { id = id, description = "Salvage overflow equipment", descriptionLong = "Equipment dropped when your inventory is full will be salvaged instead of discarded.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/blacksmith/salvage"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.blacksmith };
            case 70:
                return new PurchaseData() { id = id, description = "Auto salvage specific equipment", descriptionLong = "Allows you to choose specific items to be automatically salvaged when enemies drop them.  Enable it in the equipment database (Blacksmith).", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/blacksmith/salvage"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.blacksmith };
            case 71:
                // Is the only automation entry with more than one level: ten levels starting at
                // cost 5, with costIncreasePerLevel 5. The "[0]" token appears in both texts and
                // this method leaves it unfilled, so it reaches the caller unchanged. The icon
                // path is shared with case 161.
                return new PurchaseData() { id = id, description = "Auto salvage [0] equipment", descriptionLong = "Allows you to choose to automatically salvage all dropped equipment at [0] rarity or lower", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Upgrades/20-2"), purchaseType = PurchaseType.dragonMullet, cost = 5, levels = 10, costIncreasePerLevel = 5, requiredFeature = Feature.blacksmith };
            case 72:
                // Is one of four entries gated on Feature.alchemy, together with 155, 156 and 162.
                // Of these, only 156 is in the unlock list; the other three are in the automation
                // list.
                return new PurchaseData() { id = id, description = "Auto claim alchemy resources", descriptionLong = "When enabled, automatically claims resources from alchemy vats when conversion is completed", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/marketplace/alchemy_vat"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.alchemy };
            case 73:
                // Shares the donate icon and the apothecary gate with 252. Apothecary also gates
                // 74, 250, 157 and 158.
                return new PurchaseData() { id = id, description = "Auto donate overflow usables", descriptionLong = "Automatically donates usables for half credits that you would otherwise drop when your inventory is full", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/apothecary/donate"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.apothecary };
            case 74:
                return new PurchaseData() { id = id, description = "Bulk Store Usables", descriptionLong = "Allows you to send to storage all items in your inventory with at least 1 in storage already in 1 click", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/apothecary/locker"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.apothecary };
            case 75:
                // Is gated on artifacts together with 76 and the unlock entries 150, 151 and 153.
                return new PurchaseData() { id = id, description = "Auto Upgrade Artifacts", descriptionLong = "Enables a toggle to automatically upgrade an artifact when it has enough charge and you can afford it.  Doesn't work offline, but will proc on log in.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/artifacts/artifactFlag"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.artifacts };
            case 76:
                return new PurchaseData() { id = id, description = "Eject & Replace Artifacts", descriptionLong = "Enables a toggle to automatically eject an artifact from a charging slot when fully charged and replace it with another.  Doesn't work offline, but will proc on log in.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/artifacts/battery"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.artifacts };
            case 77:
                // Is the only entry gated on Feature.quests, even though it shares the salvage
                // theme of the blacksmith-gated entries 60, 70 and 78.
                return new PurchaseData() { id = id, description = "Save Quest Equipment", descriptionLong = "Enables a toggle for the blacksmith to not auto salvage a piece of equipment if it is needed for a current quest", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/blacksmith/saveQuest"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.quests };
            case 78:
                return new PurchaseData() { id = id, description = "Advanced Salvage Options", descriptionLong = "Enables a toggle for the blacksmith to auto salvage equipment with fewer than maximum slots and a dropdown for minimum level", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/blacksmith/salvage"), purchaseType = PurchaseType.dragonMullet, cost = 75, levels = 1, requiredFeature = Feature.blacksmith };
            case 79:
                // Is gated on the expedition feature, as are the unlock entries 170, 171 and 172.
                return new PurchaseData() { id = id, description = "Auto Claim Expeditions", descriptionLong = "Enables a toggle to automatically claim expedition rewards and set back out on a preferred expedition type if available, cheapest if not", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/expedition/distance"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.expedition };
            case 82:
                // Is the target of requiredPurchase in both 83 and 182, so a change to this id has
                // to be mirrored in both of those cases.
                return new PurchaseData() { id = id, description = "Research Slurry Reserves", descriptionLong = "Unlocks slurry reserves, which allows you to have slurry in reserve that will fill up slurry pool automatically when they run out", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/research/reserves"), purchaseType = PurchaseType.dragonMullet, cost = 150, levels = 1, requiredFeature = Feature.research };
            case 83:
                // Carries two gates at once: requiredPurchase 82 and requiredFeature research.
                return new PurchaseData() { id = id, description = "Research Slurry Load Max All Teams", descriptionLong = "Unlocks the ability to load the maximum amount of slurry to all teams simultaneously from the reservers box", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/research/slurry"), purchaseType = PurchaseType.dragonMullet, cost = 150, levels = 1, requiredFeature = Feature.research, requiredPurchase = 82 };
            case 85:
                // Is gated on blessings, as are the unlock entries 190, 191 and 192.
                return new PurchaseData() { id = id, description = "Auto Renew Blessing Threshold", descriptionLong = "Enables a setting to stop auto-renewing blessings when the cost reaches an amount you specify", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/Blessings/offering"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.blessings };
            case 88:
                // Is gated on the library feature, together with the unlock entries 200 and 202.
                return new PurchaseData() { id = id, description = "Auto Study Switcher", descriptionLong = "Enables a toggle to tell heroes to start studying if they finish their book or don't have one set to study.  Doesn't work offline, but will proc on log in.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/library/books"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.library };
            case 91:
                // Is gated on the garden feature, together with the unlock entries 210, 211 and
                // 212.
                return new PurchaseData() { id = id, description = "Auto Harvester", descriptionLong = "Enables a setting to have garden plots harvest their plants after a number of growth cycles you specify.  Doesn't work offline, but will proc on log in.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/Garden/harvestIcon"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.garden };
            case 250:
                // Opens the 250–259 block. Each of those ten ids has a case here and appears in
                // the automation list, though in a different order there.
                return new PurchaseData() { id = id, description = "Item Storage Moving Shortcut", descriptionLong = "Right click on cost boxes that you cannot afford but have the item in storge to move the required amount to your inventory, if room exists", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/apothecary/locker"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.apothecary };
            case 251:
                return new PurchaseData() { id = id, description = "Rerun Secret Areas", descriptionLong = "This upgrade allows you to rerun secret areas just like overworlds.  Once you die (and you will), you'll be revived in your default area if you have one.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Maps/Types/secret"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.fortress };
            case 252:
                return new PurchaseData() { id = id, description = "Auto donate specific usables", descriptionLong = "Automatically donates specific usables that you specify for half credits.  Set it for items in the usable DB (Apothecary)", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/apothecary/donate"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.apothecary };
            case 253:
                // Is gated on the bazaar feature and uses the disposal icon, the same as 259. They
                // are the only two bazaar-gated entries.
                return new PurchaseData() { id = id, description = "Auto dispose overflow materials", descriptionLong = "Automatically disposes materials for half ooze that you would otherwise drop when your inventory is full", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/marketplace/disposal"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.bazaar };
            case 254:
                return new PurchaseData() { id = id, description = "Auto exit finished dungeons", descriptionLong = "When auto exploring a dungeon, this will provide a setting to automatically exit the dungeon when complete and move to the default world (if one is set)", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Maps/Types/dungeon"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.fortress };
            case 255:
                return new PurchaseData() { id = id, description = "Craft maximum number at once", descriptionLong = "Unlock an option to craft as many of a thing as you can with a single button click", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/blacksmith/anvil"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.blacksmith };
            case 256:
                // Is the only entry gated on Feature.armory.
                return new PurchaseData() { id = id, description = "Sell all equipment in armory", descriptionLong = "Unlock an option to sell all your unlocked equipment in the armory in a single click", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/loot"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 1, requiredFeature = Feature.armory };
            case 257:
                return new PurchaseData() { id = id, description = "Fuse maximum number at once", descriptionLong = "Unlock an option to start as many fusions as you can with a single button click", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/blacksmith/fusion"), purchaseType = PurchaseType.dragonMullet, cost = 75, levels = 1, requiredFeature = Feature.blacksmith };
            case 258:
                // Is gated on the computing feature, together with the unlock entries 300, 301 and
                // 302.
                return new PurchaseData() { id = id, description = "Swap Mainframe Cells", descriptionLong = "Unlock an option to swap the components between mainframe cells", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/computing/mainFrameFull"), purchaseType = PurchaseType.dragonMullet, cost = 75, levels = 1, requiredFeature = Feature.computing };
            case 259:
                return new PurchaseData() { id = id, description = "Auto dispose specific materials", descriptionLong = "Automatically disposes specific materials that you specify for half ooze.  Set it for items in the materials DB (Bazaar)", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/marketplace/disposal"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.bazaar };

            // upgrades that add something
            case 57:
                // Is priced at 200, the same as the other single-level permanent boosts 151, 172,
                // 181, 192, 200 and 211. The relic and computing boosts 241, 242 and 300–302 cost
                // 250 instead.
                return new PurchaseData() { id = id, description = "Building Speed Boost", descriptionLong = "Permanent 10% increase to building speed, forever.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Bonuses/BuildSpeed"), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.fortress };
            case 100:
                // Is a single level at 300, a base cost matched only by 240 and topped only by
                // 130.
                return new PurchaseData() { id = id, description = "Hero Slot", descriptionLong = "Allows you to hire 1 additional hero.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/Hero"), purchaseType = PurchaseType.dragonMullet, cost = 300, levels = 1, requiredFeature = Feature.fortress };
            case 102:
                // Has three levels, starting at 100 with costIncreasePerLevel 50. Case 132 uses
                // the same pricing.
                return new PurchaseData() { id = id, description = "+1 Max Class Level", descriptionLong = "Increases the maximum level classes can reach by 1", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/centerGem"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 3, costIncreasePerLevel = 50, requiredFeature = Feature.fortress };
            case 105:
                // Is gated through reqdUnlock = Unlocks.skills instead of requiredFeature, and so
                // is 110, while 140 uses Unlocks.factions. These three are the only entries whose
                // gate comes from reqdUnlock, so this method sets no requiredFeature for them.
                return new PurchaseData() { id = id, description = "Skill Slot", descriptionLong = "Allows you to equip 1 additional skill on all characters.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Battle/skill"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, reqdUnlock = Unlocks.skills };
            case 110:
                // Has two levels, starting at 25 with costIncreasePerLevel 25, and uses the same
                // skill icon and reqdUnlock gate as 105.
                return new PurchaseData() { id = id, description = "Skill Loadout Slot", descriptionLong = "Gives you an additional slot to save skill setups.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Battle/skill"), purchaseType = PurchaseType.dragonMullet, cost = 25, levels = 2, costIncreasePerLevel = 25, reqdUnlock = Unlocks.skills };
            case 115:
                // Shares its pricing with 116 and 117: five levels, base cost 5,
                // costIncreasePerLevel 5, fortress gate. Only the texts and icon paths differ.
                return new PurchaseData() { id = id, description = "Equipment Slots", descriptionLong = "Gives you 2 additional slots to hold equipment", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/inventory/equipmentStorage"), purchaseType = PurchaseType.dragonMullet, cost = 5, levels = 5, costIncreasePerLevel = 5, requiredFeature = Feature.fortress };
            case 116:
                return new PurchaseData() { id = id, description = "Usable Slots", descriptionLong = "Gives you 2 additional slots to hold usables", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/inventory/consumablesStorage"), purchaseType = PurchaseType.dragonMullet, cost = 5, levels = 5, costIncreasePerLevel = 5, requiredFeature = Feature.fortress };
            case 117:
                return new PurchaseData() { id = id, description = "Material Slots", descriptionLong = "Gives you 2 additional slots to hold materials", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/inventory/materialsStorage"), purchaseType = PurchaseType.dragonMullet, cost = 5, levels = 5, costIncreasePerLevel = 5, requiredFeature = Feature.fortress };
            case 118:
                // Has four levels, starting at 50 with costIncreasePerLevel 25, and uses the
                // exploreBag icon shared with 50 and 51.
                return new PurchaseData() { id = id, description = "Adventure Bag Slot", descriptionLong = "Gives you 1 additional slot to hold usables in your adventure bag", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/inventory/exploreBag"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 4, costIncreasePerLevel = 25, requiredFeature = Feature.fortress };
            case 130:
                // Has the highest base cost of any case in the switch, 500, in a single level.
                return new PurchaseData() { id = id, description = "Hire Construction Foreman", descriptionLong = "Unlocks a new construction foreman", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Foremen/foreman5"), purchaseType = PurchaseType.dragonMullet, cost = 500, levels = 1, requiredFeature = Feature.fortress };
            case 132:
                // Has three levels, starting at 100 with costIncreasePerLevel 50, the same pricing
                // as 102.
                return new PurchaseData() { id = id, description = "Building Space Boost", descriptionLong = "Gives you 50 more space to build stuff in your fortress", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Backgrounds/RockWall"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 3, costIncreasePerLevel = 50, requiredFeature = Feature.fortress };
            case 140:
                // Is gated on Unlocks.factions through reqdUnlock rather than on a Feature value.
                return new PurchaseData() { id = id, description = "Faction Discovery", descriptionLong = "Unlocks a new faction: The Questing Cartel faction that does neat stuff", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Factions/20"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, reqdUnlock = Unlocks.factions };
            case 150:
                // Is gated on artifacts with a single level at 250, like the other one-time
                // capacity unlocks 105, 170, 180, 190 and 210.
                return new PurchaseData() { id = id, description = "Artifact Charger", descriptionLong = "Unlocks an additional artifact charger, so you can charge 1 more artifact at a time", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/artifacts/green"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.artifacts  };
            case 151:
                return new PurchaseData() { id = id, description = "Artifact Charge Speed Boost", descriptionLong = "Permanent 10% increase to artifact charge speed, forever.", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/artifacts/prism"), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.artifacts  };
            case 153:
                // Is the only multi-level artifact entry: five levels, starting at 50 with
                // costIncreasePerLevel 25.
                return new PurchaseData() { id = id, description = "Discover an Artifact", descriptionLong = "Unlock the next artifact instantly", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Resources/artifact"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 5, costIncreasePerLevel = 25, requiredFeature = Feature.artifacts };

            // Is listed in purchaseAutomationIdList, not the unlock list, even though its case
            // sits in this section.
            case 155:
                return new PurchaseData() { id = id, description = "Partial Alchemy Claims", descriptionLong = "Allows you to claim converted resources from an alchemizer before it has completed conversion", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/marketplace/alchemizer"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.alchemy };
            case 156:
                return new PurchaseData() { id = id, description = "Alchemizer", descriptionLong = "Unlocks an additional alchemizer at the alchemist, so you can convert 1 more resource at a time", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/marketplace/alchemizer"), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.alchemy };            
            case 157:
                return new PurchaseData() { id = id, description = "Distiller", descriptionLong = "Unlocks an additional distiller at the apothecary, so you can distill more consumables", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/apothecary/distiller"), purchaseType = PurchaseType.dragonMullet, cost = 75, levels = 1, requiredFeature = Feature.apothecary };
            case 158:
                return new PurchaseData() { id = id, description = "Brewer", descriptionLong = "Unlocks an additional brewer at the apothecary, so you can brew more consumables", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/apothecary/brew"), purchaseType = PurchaseType.dragonMullet, cost = 100, levels = 1, requiredFeature = Feature.apothecary };
            case 160:
                // Shares the anvil icon path with 255, and both are gated on the blacksmith
                // feature.
                return new PurchaseData() { id = id, description = "Blacksmith Forge", descriptionLong = "Unlocks an additional blacksmith forge, so you can craft 1 more piece of equipment at a time", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/blacksmith/anvil"), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.blacksmith };
            case 161:
                // Has two levels, starting at 50 with costIncreasePerLevel 50, and loads the same
                // icon path as case 71.
                return new PurchaseData() { id = id, description = "Blacksmith Forging Queue", descriptionLong = "Allows you to queue 1 additional item to be crafted when a forge becomes available", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Upgrades/20-2"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 2, costIncreasePerLevel = 50, requiredFeature = Feature.blacksmith };
            // Like 155, is listed in purchaseAutomationIdList even though its case sits under the
            // "add something" heading.
            case 162:
                return new PurchaseData(){ id = id, description = "Redo Last Alchemy Conversion", descriptionLong = "Allows to set up another alchemy conversion identical to the previous one done in a single click", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/marketplace/redoConversion"), purchaseType = PurchaseType.dragonMullet, cost = 50, levels = 1, requiredFeature = Feature.alchemy };

            case 170:
                return new PurchaseData() { id = id, description = "Expedition Team", descriptionLong = "Unlocks an additional expedition team, so you can undertake 1 more expedition at a time", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Expedition/cart"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.expedition };
            case 171:
                // Has three levels, starting at 75 with costIncreasePerLevel 75.
                return new PurchaseData() { id = id, description = "Expedition to Choose From", descriptionLong = "Increases the number of available expeditions to choose from by 1", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Expedition/maps"), purchaseType = PurchaseType.dragonMullet, cost = 75, levels = 3, costIncreasePerLevel = 75, requiredFeature = Feature.expedition };
            case 172:
                return new PurchaseData() { id = id, description = "Exped Speed/Distance Boost", descriptionLong = "Increases expedition speed and maximum distance by 5% each, permanently", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Expedition/distance"), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.expedition };

            case 180:
                return new PurchaseData() { id = id, description = "Research Team", descriptionLong = "Unlocks an additional research team, so you can research 1 more thing at a time", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Resources/Research"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.research };
            case 181:
                // Takes its icon from CustomFunx.GetGlobalModIcon keyed by a GlobalModTypes value
                // instead of a resource path. 182, 192, 200, 211, 241, 242 and 300 do the same, so
                // their icons follow that helper rather than a path written here.
                return new PurchaseData() { id = id, description = "Research Speed/Eff Boost", descriptionLong = "Increases research speed and efficiency by 5% each, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.researchSpeed), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.research };
            case 182:
                // Combines requiredPurchase 82 with the research feature gate and has four levels,
                // starting at 25 with costIncreasePerLevel 25. Listing costIncreasePerLevel before
                // levels has no effect, since object-initializer order only sets fields.
                return new PurchaseData() { id = id, description = "Slurry Reserves Cap Increase", descriptionLong = "Increases slurry reserves cap by 25%, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.researchReservesCap), purchaseType = PurchaseType.dragonMullet, cost = 25, costIncreasePerLevel = 25, levels = 4, requiredPurchase = 82, requiredFeature = Feature.research };

            case 190:
                return new PurchaseData() { id = id, description = "Blessing Slot", descriptionLong = "Allows you to have 1 additional blessing active at the same time", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Resources/blessing"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.blessings };
            case 191:
                return new PurchaseData() { id = id, description = "Available Blessing Option", descriptionLong = "Allows you to have 1 additional blessing to choose from when selecting which blessing to make an offering for", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Resources/blessing"), purchaseType = PurchaseType.dragonMullet, cost = 150, levels = 1, requiredFeature = Feature.blessings };
            case 192:
                return new PurchaseData() { id = id, description = "Blessing Duration Boost", descriptionLong = "Increases offered blessing duration by 10%, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.blessingDuration), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.blessings };
            case 195:
                // Is the only entry gated on Feature.dungeonDiving.
                return new PurchaseData() { id = id, description = "+1 Max Dungeon Diver", descriptionLong = "Increases the maximum number of heroes that can be set to dungeon diving by 1, permanently", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Activities/dungeonDive"), purchaseType = PurchaseType.dragonMullet, cost = 150, levels = 1, requiredFeature = Feature.dungeonDiving };

            case 200:
                return new PurchaseData() { id = id, description = "Study Speed Boost", descriptionLong = "Increases study speed for all heroes all the time by 10%, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.studySpeed), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.library };
            case 202:
                // Has five levels, starting at 75 with costIncreasePerLevel 25.
                return new PurchaseData() { id = id, description = "Discover a Book", descriptionLong = "Unlock a new book to add to your library for heroes to study", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/library/books"), purchaseType = PurchaseType.dragonMullet, cost = 75, levels = 5, costIncreasePerLevel = 25, requiredFeature = Feature.library };

            case 210:
                return new PurchaseData() { id = id, description = "Garden Plot", descriptionLong = "Gives you 1 additional garden plot to grow plants in", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/Garden/dirtPlot"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.garden };
            case 211:
                return new PurchaseData() { id = id, description = "Harvest Boost", descriptionLong = "Increases the quantity of all plants grown by 10%, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.gardenHarvestAmount), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 1, requiredFeature = Feature.garden };
            case 212:
                // Has three levels, starting at 150 with costIncreasePerLevel 50.
                return new PurchaseData() { id = id, description = "Find a New Troll", descriptionLong = "Unlock a new Troll for your garden", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/Garden/1"), purchaseType = PurchaseType.dragonMullet, cost = 150, levels = 3, costIncreasePerLevel = 50, requiredFeature = Feature.garden };

            case 220:
                // Is the only entry gated on Feature.dojo, and it is the last id in
                // purchaseUnlocksIdList. It has three levels, starting at 200 with
                // costIncreasePerLevel 50, the same pricing as 243.
                return new PurchaseData() { id = id, description = "Unlock a Training Task", descriptionLong = "Unlock the next available task in the Doughjough for your heroes to train on", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/Dojo/250"), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 3, costIncreasePerLevel = 50, requiredFeature = Feature.dojo };

            case 240:
                return new PurchaseData() { id = id, description = "Relic Pedestal", descriptionLong = "Unlock another Relic Pedestal so you can have 1 more relic active at a time", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/relics/pedestal"), purchaseType = PurchaseType.dragonMullet, cost = 300, levels = 1, requiredFeature = Feature.relics };
            case 241:
                return new PurchaseData() { id = id, description = "Relic Charge Boost", descriptionLong = "Increase the charge that all relics receive by 5%, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.relicCharge), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.relics };
            case 242:
                // Stores only text, icon and price. The 1.05 divisor appears only in
                // descriptionLong, not in any field of the data.
                return new PurchaseData() { id = id, description = "Relic Drawback Reduction", descriptionLong = "Divide the drawbacks of equipped relics on heroes by 1.05, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.relicDrawbackReduce), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.relics };
            case 243:
                // Has three levels, starting at 200 with costIncreasePerLevel 50.
                return new PurchaseData() { id = id, description = "Discover a New Relic", descriptionLong = "Discover a new relic for the Reliquary", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/relics/relic"), purchaseType = PurchaseType.dragonMullet, cost = 200, levels = 3, costIncreasePerLevel = 50, requiredFeature = Feature.relics };


            case 300:
                return new PurchaseData() { id = id, description = "Foudry Speed Boost", descriptionLong = "Increase foundry speed by 5%, forever", purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.compFoundrySpeed), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.computing };
            case 301:
                return new PurchaseData() { id = id, description = "Some Like it Hot", descriptionLong = "Increase the heat tolerance of the mainframe by 5%, forever", purchaseImage = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/UI/computing/heat"), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.computing };
            case 302:
                // Takes its icon from CustomFunx.GetResourceSprite for ResourceType.compute rather
                // than from a path or the global-mod helper.
                return new PurchaseData() { id = id, description = "That Does Not Compute", descriptionLong = "Increase compute gain by 5%, forever", purchaseImage = CustomFunx.GetResourceSprite(ResourceType.compute), purchaseType = PurchaseType.dragonMullet, cost = 250, levels = 1, requiredFeature = Feature.computing };


            default:
                // Catches every id without a case, including all of purchaseConsumableIdList, and
                // returns null instead of throwing.
                return null;

        }

    }
}
