/*
 * Builds the catalogue entry for one purchasable item from its integer id. The id constructor
 * switches on that id and fills the display text, icon, paying resource, base cost, per-level
 * increase, level count and one gating requirement. GetCost then turns the base cost and increase
 * into the price of the next level from how many are already bought. The two formatted-description
 * methods fill the [0] placeholder for id 71 from a Purchase record. Static id lists sort the case
 * ids into reset, automation and unlock groups and hold a separate consumable range, which
 * GetItemIndex maps to positions.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One instance describes one purchase. Every constructor case sets description, descriptionLong,
/// purchaseImage, costType, cost and levels together, so an entry built from a known id is complete
/// before GetCost or the description methods are called. An id with no matching case leaves the
/// text null, the sprite null, cost 0 and levels 1.
/// </summary>
public class PurchaseData
{
                /// <summary>
                /// Catalogue key. The constructor and both description methods switch on it, and
                /// the static id lists below hold the same values, so one number ties a list entry
                /// to its text, icon and price.
                /// </summary>
                public int id;
                /// <summary>
                /// Filled once at construction, mostly by Resources.Load with a path relative to a
                /// Resources folder. Unity's Resources.Load returns null for a path it cannot find,
                /// so a mistyped path leaves this null rather than throwing. Ids 181, 182, 192,
                /// 196, 200, 211, 241, 242 and 300 take the sprite from
                /// CustomFunx.GetGlobalModIcon, and 302 from CustomFunx.GetResourceSprite.
                /// </summary>
                public Sprite purchaseImage;
                /// <summary>
                /// Short title. Only id 71 holds the [0] placeholder, so for that id the text
                /// should be read through GetFormattedDesc, which swaps in a Rarity name; every
                /// other id is returned by that method unchanged.
                /// </summary>
                public string description;
                /// <summary>
                /// Long explanation text. As with description, only id 71 contains [0], which
                /// GetFormattedLongDesc replaces using the same Purchase record.
                /// </summary>
                public string descriptionLong;
                /// <summary>
                /// Resource that pays for the purchase. Every case sets mullets6 except the resets
                /// 1000, 1100, 1110 and 1200, which set mullets5.
                /// </summary>
                public ResourceType costType;
                public PurchaseType purchaseType;
                /// <summary>
                /// Price of the first level. GetCost adds costIncreasePerLevel once per level
                /// already bought on top of this. It is stored as a double, though every case
                /// assigns a whole number between 5 and 500.
                /// </summary>
                public double cost;
                /// <summary>
                /// Amount added to the price for each level already owned. Single-level cases and
                /// every reset leave it at 0, so their price never changes; for example 118 sets 25
                /// on a base of 50, giving 50, 75, 100 and 125 over its four levels.
                /// </summary>
                public int costIncreasePerLevel;

                /// <summary>
                /// Number of levels the purchase offers. The initializer gives 1 to entries built
                /// by the parameterless constructor or from an id with no case, and every case also
                /// sets it explicitly. The values used run from 1 up to 10, which only id 71 has.
                /// </summary>
                public int levels = 1;
                /// <summary>
                /// Gate on a game feature. No case sets both this and reqdUnlock; the nine cases
                /// that set reqdUnlock leave this at Feature's default value.
                /// </summary>
                public Feature requiredFeature;
                /// <summary>
                /// Id of another purchase that has to come first. Only 83 and 182 set it, both to
                /// 82; every other entry keeps 0, which matches no case in the constructor.
                /// </summary>
                public int requiredPurchase;
                /// <summary>
                /// Gate on an Unlocks value, used instead of requiredFeature by ids 54, 85, 105,
                /// 110, 140, 1001, 1100, 1110 and 1200; all other cases leave it at the enum's
                /// default.
                /// </summary>
                public Unlocks reqdUnlock;

                /// <summary>
                /// Leaves every field at its default: id 0, null text and sprite, zero cost and
                /// increase, and levels 1 from the initializer.
                /// </summary>
                public PurchaseData() { }
                /// <summary>
                /// Sets id first so the description methods can switch on it later, then fills the
                /// remaining fields from the switch. An id without a case, such as any value in
                /// purchaseConsumableIdList, falls through with no default branch and keeps the
                /// defaults listed for the parameterless constructor.
                /// </summary>
                public PurchaseData(int id)
                {
                                this.id = id;
                                // Cases are grouped under the automation, upgrades and resets
                                // markers rather than in numeric order: 777 sits between 76 and
                                // 77, 57 opens the upgrades, and 1001 comes before 1000. C#
                                // matches case labels by value, so their order does not change
                                // which branch runs.
                                switch (id)
                                {
                                                //AUTOMATION

                                                case 50:
                                                                // Single level at a flat 50, gated by
                                                                // Feature.fortress. GetCost returns 50 for any count
                                                                // because costIncreasePerLevel stays 0. It shares
                                                                // the exploreBag sprite path with 51 and 118 and is
                                                                // the first id in purchaseAutomationIdList.
                                                                description = "Auto deposit to explore bag";
                                                                descriptionLong = "When enabled, if an item drops that you have at least 1 of in your explore bag, it will go into your explore bag rather than your inventory.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/inventory/exploreBag");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Single level; GetCost gives 75 whatever count it
                                                // is passed, since no increase is set.
                                                // Fortress-gated like 50 and loading the same
                                                // exploreBag sprite.
                                                case 51:
                                                                description = "Auto refill explore bag";
                                                                descriptionLong = "When enabled, if you run out of an item in your adventure bag, it will be refilled from your inventory (if available).  Will not work in dungeons or inifinity portals.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/inventory/exploreBag");
                                                                costType = ResourceType.mullets6;
                                                                cost = 75;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Flat 100 for its one level, fortress-gated. It is
                                                // the only case loading a sprite from the
                                                // Icons/Roamers folder.
                                                case 52:
                                                                description = "Skip map events";
                                                                descriptionLong = "When enabled, all adventure events on overworlds and secret maps will be skipped";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Roamers/event");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Single level at 125, the highest base cost among
                                                // the fortress-gated entries in the automation
                                                // section; the others there range from 25 (58) to
                                                // 100 (52 and 55).
                                                case 53:
                                                                description = "Auto click roamers";
                                                                descriptionLong = "When enabled, ALL roamers (in & out of combat and resupply) will have a 10% chance of being clicked each second they're on the screen";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/cheevs/100090");
                                                                costType = ResourceType.mullets6;
                                                                cost = 125;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Gated by Unlocks.interventions instead of a
                                                // feature, so requiredFeature keeps its default.
                                                // Single level at 150, the same price as 82 and 83.
                                                case 54:
                                                                description = "Auto cast interventions";
                                                                descriptionLong = "Allows you to choose a single intervention to automatically cast when you have enough IP and it is off cooldown";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/intervention");
                                                                costType = ResourceType.mullets6;
                                                                cost = 150;
                                                                levels = 1;
                                                                reqdUnlock = Unlocks.interventions;
                                                                break;
                                                // Flat 100, fortress-gated. In
                                                // purchaseAutomationIdList it follows 254 and 251
                                                // rather than 54, so code walking that list meets it
                                                // after those two.
                                                case 55:
                                                                description = "2x dungeon moving/event speed";
                                                                descriptionLong = "When purchased, movement speed in dungeons is doubled, and the delay between choosing an option and seeing the result is halved.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/Timer");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Cheapest fortress-gated automation entry at 25,
                                                // single level. Its sprite comes from the
                                                // Icons/Foremen folder, as does 130's, though
                                                // through a different file name.
                                                case 58:
                                                                description = "Smart Foreman Training";
                                                                descriptionLong = "Enables an option to have foreman to switch to the quickest training when training is complete";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Foremen/3");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Blacksmith-gated single level at 100. It shares
                                                // the Icons/UI/blacksmith/salvage sprite with 70 and
                                                // 78, so only the id and text tell these three apart
                                                // on screen.
                                                case 60:
                                                                description = "Salvage overflow equipment";
                                                                descriptionLong = "Equipment dropped when your inventory is full will be salvaged instead of discarded.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/blacksmith/salvage");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // Same cost (100), gate (blacksmith), level count
                                                // and sprite as 60; only the text differs. Placed
                                                // right after 60 in purchaseAutomationIdList.
                                                case 70:
                                                                description = "Auto salvage specific equipment";
                                                                descriptionLong = "Allows you to choose specific items to be automatically salvaged when enemies drop them.  Enable it in the equipment database (Blacksmith).";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/blacksmith/salvage");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // The only entry in purchaseAutomationIdList with
                                                // more than one level and the only id with a [0]
                                                // placeholder. GetCost gives 5 + 5n: the first level
                                                // costs 5, the tenth 50, and all ten together 275.
                                                // Both description methods replace [0] with the
                                                // Rarity name for the Purchase's purchased value, so
                                                // they need a non-null Purchase for this id.
                                                case 71:
                                                                description = "Auto salvage [0] equipment";
                                                                descriptionLong = "Allows you to choose to automatically salvage all dropped equipment at [0] rarity or lower";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Upgrades/20-2");
                                                                costType = ResourceType.mullets6;
                                                                cost = 5;
                                                                levels = 10;
                                                                costIncreasePerLevel = 5;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // Alchemy-gated, flat 50 for one level. It loads the
                                                // alchemy_vat sprite, while 155 and 156 use the
                                                // alchemizer sprite under the same folder.
                                                case 72:
                                                                description = "Auto claim alchemy resources";
                                                                descriptionLong = "When enabled, automatically claims resources from alchemy vats when conversion is completed";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/market/alchemy_vat");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.alchemy;
                                                                break;
                                                // Apothecary-gated single level at 100. It shares
                                                // the donate sprite with 252 and is followed by 252
                                                // in purchaseAutomationIdList.
                                                case 73:
                                                                description = "Auto donate overflow items";
                                                                descriptionLong = "Automatically donates items for half credits that you would otherwise drop when your inventory is full";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/apothecary/donate");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.apothecary;
                                                                break;
                                                // Flat 25, apothecary-gated, one level. It shares
                                                // the locker sprite path with 250, which comes right
                                                // after it in purchaseAutomationIdList.
                                                case 74:
                                                                description = "Bulk Store items";
                                                                descriptionLong = "Allows you to send to storage all items in your inventory with at least 1 in storage already in 1 click";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/apothecary/locker");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.apothecary;
                                                                break;
                                                // First of three artifact-gated automation entries
                                                // (75, 76 and 777); this one and 76 cost 25 each,
                                                // while 777 costs 100. All three are single level.
                                                case 75:
                                                                description = "Auto Upgrade Artifacts";
                                                                descriptionLong = "Enables a toggle to automatically upgrade an artifact when it has enough charge and you can afford it.  Doesn't work offline, but will proc on log in.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/artifacts/artifactFlag");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.artifacts;
                                                                break;
                                                // Single level at 25, artifact-gated, loading the
                                                // battery sprite. It sits between 75 and 777 both
                                                // here and in purchaseAutomationIdList.
                                                case 76:
                                                                description = "Eject & Replace Artifacts";
                                                                descriptionLong = "Enables a toggle to automatically eject an artifact from a charging slot when fully charged and replace it with another.  Doesn't work offline, but will proc on log in.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/artifacts/battery");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.artifacts;
                                                                break;
                                                // Artifact-gated flat 100 for one level.
                                                // purchaseAutomationIdList places it between 76 and
                                                // 79, matching its position in this switch rather
                                                // than its numeric value.
                                                case 777:
                                                                description = "Auto Upgrade Charging Gems";
                                                                descriptionLong = "Enables a toggle to automatically upgrade an artifact charging gem when it has enough charge.  Doesn't work offline, but will proc on log in.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/artifacts/chargeFill");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.artifacts;
                                                                break;
                                                // The only case gated by Feature.quests; single
                                                // level at a flat 50, loading a sprite from the
                                                // blacksmith folder.
                                                case 77:
                                                                description = "Save Quest Equipment";
                                                                descriptionLong = "Enables a toggle for the blacksmith to not auto salvage a piece of equipment if it is needed for a current quest";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/blacksmith/saveQuest");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.quests;
                                                                break;
                                                // Blacksmith-gated single level at 75, the third
                                                // case using the Icons/UI/blacksmith/salvage sprite
                                                // after 60 and 70.
                                                case 78:
                                                                description = "Advanced Salvage Options";
                                                                descriptionLong = "Enables a toggle for the blacksmith to auto salvage equipment with fewer than maximum slots and a dropdown for minimum level";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/blacksmith/salvage");
                                                                costType = ResourceType.mullets6;
                                                                cost = 75;
                                                                levels = 1;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // Expedition-gated, flat 25 for one level. It shares
                                                // the Icons/Expedition/distance sprite with 172.
                                                case 79:
                                                                description = "Auto Claim Expeditions";
                                                                descriptionLong = "Enables a toggle to automatically claim expedition rewards and set back out on a preferred expedition type if available, cheapest if not";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Expedition/distance");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.expedition;
                                                                break;
                                                // Prerequisite for 83 and 182, which both set
                                                // requiredPurchase to 82. This entry itself is gated
                                                // only by Feature.research and costs a flat 150 for
                                                // one level.
                                                case 82:
                                                                description = "Research Slurry Reserves";
                                                                descriptionLong = "Unlocks slurry reserves, which allows you to have slurry in reserve that will fill up slurry pools automatically when they run out";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/research/reserves");
                                                                costType = ResourceType.mullets6;
                                                                cost = 150;
                                                                levels = 1;
                                                                requiredFeature = Feature.research;
                                                                break;
                                                // The only automation entry with requiredPurchase
                                                // set, so it needs both Feature.research and
                                                // purchase 82. Single level at 150.
                                                case 83:
                                                                description = "Research Slurry Load Max All Teams";
                                                                descriptionLong = "Unlocks the ability to load the maximum amount of slurry to all teams simultaneously from the reservers box";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/research/slurry");
                                                                costType = ResourceType.mullets6;
                                                                cost = 150;
                                                                levels = 1;
                                                                requiredFeature = Feature.research;
                                                                requiredPurchase = 82;
                                                                break;
                                                // Gated by Unlocks.autoBlessingRenew rather than
                                                // Feature.blessings, which 190 to 192 use. Single
                                                // level at 25.
                                                case 85:
                                                                description = "Auto Renew Blessing Threshold";
                                                                descriptionLong = "Enables a setting to stop auto-renewing blessings when the cost reaches an amount you specify";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/Blessings/offering");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                reqdUnlock = Unlocks.autoBlessingRenew;
                                                                break;
                                                // Gated by Feature.dungeonDiving, flat 25 for one
                                                // level, loading the same sprite path as 195.
                                                case 87:
                                                                description = "Dungeon Switch Queueing";
                                                                descriptionLong = "Adds a button to choose to switch to a new dungeon after the current dive is complete instead of right away";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Activities/dungeonDive");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.dungeonDiving;
                                                                break;
                                                // Library-gated single level at 25. It shares the
                                                // books sprite with 202.
                                                case 88:
                                                                description = "Auto Study Switcher";
                                                                descriptionLong = "Enables a toggle to tell heroes to start studying if they finish their book or don't have one set to study.  Doesn't work offline, but will proc on log in.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/library/books");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.library;
                                                                break;
                                                // First of two garden automation entries (91 and
                                                // 92), each a flat 25 for a single level; they are
                                                // adjacent in purchaseAutomationIdList too.
                                                case 91:
                                                                description = "Auto Harvester";
                                                                descriptionLong = "Enables a setting to have garden plots harvest their plants after a number of growth cycles you specify.  Doesn't work offline, but will proc on log in.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/Garden/harvest");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.garden;
                                                                break;
                                                // Garden-gated, 25 for one level, using the
                                                // Icons/UI/Garden/plant sprite.
                                                case 92:
                                                                description = "All Plots Shortcut";
                                                                descriptionLong = "Provides buttons that will plant / harvest / bioengineer for all plots with a single click";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/Garden/plant");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.garden;
                                                                break;
                                                // Apothecary-gated flat 50 for one level. In
                                                // purchaseAutomationIdList it sits between 74 and
                                                // 253, next to the other apothecary ids rather than
                                                // after 92.
                                                case 250:
                                                                description = "Item Storage Moving Shortcut";
                                                                descriptionLong = "Right click on cost boxes that you cannot afford but have the item in storge to move the required amount to your inventory, if room exists";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/apothecary/locker");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.apothecary;
                                                                break;
                                                // Fortress-gated single level at 50. Its sprite
                                                // comes from Maps/Types rather than Icons, as does
                                                // 254's.
                                                case 251:
                                                                description = "Rerun Secret Areas";
                                                                descriptionLong = "This upgrade allows you to rerun secret areas just like overworlds.  Once you die (and you will), you'll be revived in your default area if you have one.";
                                                                purchaseImage = Resources.Load<Sprite>("Maps/Types/secret");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Same gate (apothecary), cost (100), level count
                                                // and donate sprite as 73; only the text separates
                                                // them.
                                                case 252:
                                                                description = "Auto donate specific items";
                                                                descriptionLong = "Automatically donates specific items that you specify for half credits.  Set it for items in the item DB (Apothecary)";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/apothecary/donate");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.apothecary;
                                                                break;
                                                // Bazaar-gated, flat 100 for one level. It shares
                                                // the disposal sprite with 259, which follows it in
                                                // purchaseAutomationIdList.
                                                case 253:
                                                                description = "Auto dispose overflow materials";
                                                                descriptionLong = "Automatically disposes materials for half ooze that you would otherwise drop when your inventory is full";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/market/disposal");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.bazaar;
                                                                break;
                                                // Fortress-gated flat 50 for one level, loading from
                                                // Maps/Types like 251. In purchaseAutomationIdList
                                                // it comes right after 54.
                                                case 254:
                                                                description = "Auto exit finished dungeons";
                                                                descriptionLong = "When auto exploring a dungeon, this will provide a setting to automatically exit the dungeon when complete and move to the default world (if one is set)";
                                                                purchaseImage = Resources.Load<Sprite>("Maps/Types/dungeon");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Blacksmith-gated flat 50 for one level. It shares
                                                // the anvil sprite with 160.
                                                case 255:
                                                                description = "Craft maximum number at once";
                                                                descriptionLong = "Unlock an option to craft as many of a thing as you can with a single button click";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/blacksmith/anvil");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // The only case gated by Feature.armory; single
                                                // level at a flat 25.
                                                case 256:
                                                                description = "Sell all equipment in armory";
                                                                descriptionLong = "Unlock an option to sell all your unlocked equipment in the armory in a single click";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/loot");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 1;
                                                                requiredFeature = Feature.armory;
                                                                break;
                                                // Blacksmith-gated single level at 75, loading the
                                                // fusion sprite. It follows 255 in
                                                // purchaseAutomationIdList.
                                                case 257:
                                                                description = "Fuse maximum number at once";
                                                                descriptionLong = "Unlock an option to start as many fusions as you can with a single button click";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/blacksmith/fusion");
                                                                costType = ResourceType.mullets6;
                                                                cost = 75;
                                                                levels = 1;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // Computing-gated flat 75 for one level. The other
                                                // computing cases, 300 to 302, each cost 250 and sit
                                                // in purchaseUnlocksIdList instead.
                                                case 258:
                                                                description = "Swap Mainframe Cells";
                                                                descriptionLong = "Unlock an option to swap the components between mainframe cells";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/computing/mainFrameFull");
                                                                costType = ResourceType.mullets6;
                                                                cost = 75;
                                                                levels = 1;
                                                                requiredFeature = Feature.computing;
                                                                break;
                                                // Bazaar-gated flat 100; it matches 253 in gate,
                                                // cost and sprite.
                                                case 259:
                                                                description = "Auto dispose specific materials";
                                                                descriptionLong = "Automatically disposes specific materials that you specify for half ooze.  Set it for items in the materials DB (Bazaar)";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/market/disposal");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.bazaar;
                                                                break;

                                                //UPGRADES
                                                case 57:
                                                                // Single level at 200, fortress-gated. It is the
                                                                // first id in purchaseUnlocksIdList although
                                                                // numerically it falls below the 100 range that
                                                                // follows.
                                                                description = "Building Speed Boost";
                                                                descriptionLong = "Permanent 10% increase to building speed, forever";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Bonuses/BuildSpeed");
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Flat 300 for one level, fortress-gated, the same
                                                // price as 180.
                                                case 100:
                                                                description = "Hero Slot";
                                                                descriptionLong = "Allows you to hire 1 additional hero";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/Hero");
                                                                costType = ResourceType.mullets6;
                                                                cost = 300;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Three levels priced 100 + 50n: 100, 150 and 200,
                                                // totalling 450.
                                                case 102:
                                                                description = "+1 Max Class Level";
                                                                descriptionLong = "Increases the maximum level classes can reach by 1";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/centerGem");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 3;
                                                                costIncreasePerLevel = 50;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Gated by Unlocks.skills, as is 110; single level
                                                // at 250.
                                                case 105:
                                                                description = "Skill Slot";
                                                                descriptionLong = "Allows you to equip 1 additional skill on all characters";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Battle/skill");
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                reqdUnlock = Unlocks.skills;
                                                                break;
                                                // Two levels priced 25 + 25n: 25 then 50, 75 in
                                                // total. Shares both gate and sprite path with 105.
                                                case 110:
                                                                description = "Skill Loadout Slot";
                                                                descriptionLong = "Gives you an additional slot to save skill setups";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Battle/skill");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 2;
                                                                costIncreasePerLevel = 25;
                                                                reqdUnlock = Unlocks.skills;
                                                                break;
                                                // Five levels at 5 + 5n: 5, 10, 15, 20 and 25,
                                                // summing to 75. Ids 116 and 117 use the same
                                                // numbers and gate.
                                                case 115:
                                                                description = "Equipment Slots";
                                                                descriptionLong = "Gives you 2 additional slots to hold equipment";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/inventory/equipmentStorage");
                                                                costType = ResourceType.mullets6;
                                                                cost = 5;
                                                                levels = 5;
                                                                costIncreasePerLevel = 5;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Same cost curve, level count and fortress gate as
                                                // 115; only the text and the storage sprite differ.
                                                case 116:
                                                                description = "Item Slots";
                                                                descriptionLong = "Gives you 2 additional slots to hold items";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/inventory/consumablesStorage");
                                                                costType = ResourceType.mullets6;
                                                                cost = 5;
                                                                levels = 5;
                                                                costIncreasePerLevel = 5;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Third of the identical five-level, 5 + 5n storage
                                                // entries; its last level costs 25.
                                                case 117:
                                                                description = "Material Slots";
                                                                descriptionLong = "Gives you 2 additional slots to hold materials";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/inventory/materialsStorage");
                                                                costType = ResourceType.mullets6;
                                                                cost = 5;
                                                                levels = 5;
                                                                costIncreasePerLevel = 5;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Four levels at 50 + 25n: 50, 75, 100 and 125,
                                                // summing to 350. Shares the exploreBag sprite with
                                                // 50 and 51.
                                                case 118:
                                                                description = "Adventure Bag Slot";
                                                                descriptionLong = "Gives you 1 additional slot to hold items in your adventure bag";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/inventory/exploreBag");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 4;
                                                                costIncreasePerLevel = 25;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Flat 500, the highest base cost in the switch;
                                                // single level, fortress-gated.
                                                case 130:
                                                                description = "Hire Construction Foreman";
                                                                descriptionLong = "Unlocks a new construction foreman";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Foremen/foreman4");
                                                                costType = ResourceType.mullets6;
                                                                cost = 500;
                                                                levels = 1;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // Three levels priced 100 + 50n, the same curve as
                                                // 102: 100, 150, 200, totalling 450.
                                                case 132:
                                                                description = "Building Space Boost";
                                                                descriptionLong = "Gives you 50 more space to build stuff in your fortress";
                                                                purchaseImage = Resources.Load<Sprite>("Backgrounds/RockWall");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 3;
                                                                costIncreasePerLevel = 50;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // The only case gated by Unlocks.factions; single
                                                // level at 250.
                                                case 140:
                                                                description = "Faction Discovery";
                                                                descriptionLong = "Unlocks a new faction: The Questing Cartel faction that does neat stuff";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Factions/20");
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                reqdUnlock = Unlocks.factions;
                                                                break;
                                                // Artifact-gated single level at 250, the same price
                                                // as 197 and 241 to 243's first level.
                                                case 150:
                                                                description = "Artifact Charger";
                                                                descriptionLong = "Unlocks an additional artifact charger, so you can charge 1 more artifact at a time";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/artifacts/green");
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.artifacts;
                                                                break;
                                                // Flat 200 for one level, artifact-gated. Several
                                                // other single-level boosts share this price, among
                                                // them 57, 172 and 181.
                                                case 151:
                                                                description = "Artifact Charge Speed Boost";
                                                                descriptionLong = "Permanent 10% increase to artifact charge speed, forever.";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/artifacts/prism");
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.artifacts;
                                                                break;
                                                // Five levels at 50 + 25n: 50, 75, 100, 125 and 150,
                                                // or 500 for all five.
                                                case 153:
                                                                description = "Discover an Artifact";
                                                                descriptionLong = "Unlock the next artifact instantly";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/artifacts/artifact");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 5;
                                                                costIncreasePerLevel = 25;
                                                                requiredFeature = Feature.artifacts;
                                                                break;
                                                // Built in the upgrades section of this switch but
                                                // listed in purchaseAutomationIdList, not
                                                // purchaseUnlocksIdList. Alchemy-gated flat 50 for
                                                // one level.
                                                case 155:
                                                                description = "Partial Alchemy Claims";
                                                                descriptionLong = "Allows you to claim converted resources from an alchemizer before it has completed conversion";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/market/alchemizer");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.alchemy;
                                                                break;
                                                // Alchemy-gated flat 125 for one level, sharing the
                                                // alchemizer sprite with 155.
                                                case 156:
                                                                description = "Alchemizer";
                                                                descriptionLong = "Unlocks an additional alchemizer at the alchemist, so you can convert 1 more resource at a time";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/market/alchemizer");
                                                                costType = ResourceType.mullets6;
                                                                cost = 125;
                                                                levels = 1;
                                                                requiredFeature = Feature.alchemy;
                                                                break;
                                                // Apothecary-gated single level at 75.
                                                case 157:
                                                                description = "Distiller";
                                                                descriptionLong = "Unlocks an additional distiller at the apothecary, so you can distill more items";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/apothecary/distiller");
                                                                costType = ResourceType.mullets6;
                                                                cost = 75;
                                                                levels = 1;
                                                                requiredFeature = Feature.apothecary;
                                                                break;
                                                // Apothecary-gated flat 100 for one level; it and
                                                // 157 are the two apothecary-gated ids in
                                                // purchaseUnlocksIdList.
                                                case 158:
                                                                description = "Brewer";
                                                                descriptionLong = "Unlocks an additional brewer at the apothecary, so you can brew more items";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/apothecary/brew");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 1;
                                                                requiredFeature = Feature.apothecary;
                                                                break;
                                                // Blacksmith-gated, flat 200 for one level, sharing
                                                // the anvil sprite with 255.
                                                case 160:
                                                                description = "Blacksmith Forge";
                                                                descriptionLong = "Unlocks an additional blacksmith forge, so you can craft 1 more piece of equipment at a time";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/blacksmith/anvil");
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // Two levels priced 50 + 50n: 50 then 100. It loads
                                                // the same Icons/Upgrades sprite path as 71.
                                                case 161:
                                                                description = "Blacksmith Forging Queue";
                                                                descriptionLong = "Allows you to queue 1 additional item to be crafted when a forge becomes available";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Upgrades/20-2");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 2;
                                                                costIncreasePerLevel = 50;
                                                                requiredFeature = Feature.blacksmith;
                                                                break;
                                                // Like 155, built in the upgrades section but listed
                                                // in purchaseAutomationIdList. Alchemy-gated flat 50
                                                // for one level.
                                                case 162:
                                                                description = "Redo Last Alchemy Conversion";
                                                                descriptionLong = "Allows to set up another alchemy conversion identical to the previous one done in a single click";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/market/redoConversion");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 1;
                                                                requiredFeature = Feature.alchemy;
                                                                break;
                                                // Expedition-gated single level at 250.
                                                case 170:
                                                                description = "Expedition Team";
                                                                descriptionLong = "Unlocks an additional expedition team, so you can undertake 1 more expedition at a time";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Expedition/cart");
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.expedition;
                                                                break;
                                                // Three levels priced 75 + 75n: 75, 150 and 225,
                                                // totalling 450.
                                                case 171:
                                                                description = "Expedition to Choose From";
                                                                descriptionLong = "Increases the number of available expeditions to choose from by 1";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Expedition/treasure");
                                                                costType = ResourceType.mullets6;
                                                                cost = 75;
                                                                levels = 3;
                                                                costIncreasePerLevel = 75;
                                                                requiredFeature = Feature.expedition;
                                                                break;
                                                // Flat 200 for one level, expedition-gated. It
                                                // shares the distance sprite with 79.
                                                case 172:
                                                                description = "Exped Speed/Distance Boost";
                                                                descriptionLong = "Increases expedition speed and maximum distance by 5% each, permanently";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Expedition/distance");
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.expedition;
                                                                break;
                                                // Research-gated single level at 300.
                                                case 180:
                                                                description = "Research Team";
                                                                descriptionLong = "Unlocks an additional research team, so you can research 1 more thing at a time";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Resources/Research");
                                                                costType = ResourceType.mullets6;
                                                                cost = 300;
                                                                levels = 1;
                                                                requiredFeature = Feature.research;
                                                                break;
                                                // Sprite comes from CustomFunx.GetGlobalModIcon for
                                                // GlobalModTypes.researchSpeed rather than from a
                                                // Resources path. Flat 200 for one level.
                                                case 181:
                                                                description = "Research Speed/Eff Boost";
                                                                descriptionLong = "Increases research speed and efficiency by 5% each, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.researchSpeed);
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.research;
                                                                break;
                                                // Four levels priced 25 + 25n: 25, 50, 75 and 100,
                                                // or 250 in total. Requires purchase 82 as well as
                                                // Feature.research, and is the only id in
                                                // purchaseUnlocksIdList with requiredPurchase set.
                                                case 182:
                                                                description = "Slurry Reserves Cap Increase";
                                                                descriptionLong = "Increases slurry reserves cap by 25%, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.researchReservesCap);
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                costIncreasePerLevel = 25;
                                                                levels = 4;
                                                                requiredPurchase = 82;
                                                                requiredFeature = Feature.research;
                                                                break;
                                                // Blessings-gated single level at 350.
                                                case 190:
                                                                description = "Blessing Slot";
                                                                descriptionLong = "Allows you to have 1 additional blessing active at the same time";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Resources/blessing");
                                                                costType = ResourceType.mullets6;
                                                                cost = 350;
                                                                levels = 1;
                                                                requiredFeature = Feature.blessings;
                                                                break;
                                                // Blessings-gated flat 150 for one level, loading
                                                // the same sprite as 190.
                                                case 191:
                                                                description = "Available Blessing Option";
                                                                descriptionLong = "Allows you to have 1 additional blessing to choose from when selecting which blessing to make an offering for";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Resources/blessing");
                                                                costType = ResourceType.mullets6;
                                                                cost = 150;
                                                                levels = 1;
                                                                requiredFeature = Feature.blessings;
                                                                break;
                                                // Icon from CustomFunx.GetGlobalModIcon for
                                                // blessingDuration; flat 200 for one level.
                                                case 192:
                                                                description = "Blessing Duration Boost";
                                                                descriptionLong = "Increases offered blessing duration by 10%, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.blessingDuration);
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.blessings;
                                                                break;
                                                // Dungeon-diving gated, flat 150 for one level.
                                                case 195:
                                                                description = "+1 Max Dungeon Diver";
                                                                descriptionLong = "Increases the maximum number of heroes that can be set to dungeon diving by 1, permanently";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Activities/dungeonDive");
                                                                costType = ResourceType.mullets6;
                                                                cost = 150;
                                                                levels = 1;
                                                                requiredFeature = Feature.dungeonDiving;
                                                                break;
                                                // Flat 200 for one level, with a GetGlobalModIcon
                                                // sprite for diveSpeed.
                                                case 196:
                                                                description = "10% Dungeon Diving Speed Boost";
                                                                descriptionLong = "Increases the speed of all dungeon dives by 10%, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.diveSpeed);
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.dungeonDiving;
                                                                break;
                                                // Dungeon-diving gated single level at 250.
                                                case 197:
                                                                description = "+1 Diving Token Per Dungeon Dive";
                                                                descriptionLong = "Increases the number of tokens gained from any dive by 1, forever and retroactively!";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Resources/divePoints");
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.dungeonDiving;
                                                                break;
                                                // Library-gated flat 200 for one level; icon from
                                                // GetGlobalModIcon for studySpeed.
                                                case 200:
                                                                description = "Study Speed Boost";
                                                                descriptionLong = "Increases study speed for all heroes all the time by 10%, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.studySpeed);
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.library;
                                                                break;
                                                // Five levels at 75 + 25n: 75, 100, 125, 150 and
                                                // 175, or 625 for all five.
                                                case 202:
                                                                description = "Discover a Book";
                                                                descriptionLong = "Unlock a new book to add to your library for heroes to study";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/library/books");
                                                                costType = ResourceType.mullets6;
                                                                cost = 75;
                                                                levels = 5;
                                                                costIncreasePerLevel = 25;
                                                                requiredFeature = Feature.library;
                                                                break;
                                                // Garden-gated single level at 400, the third
                                                // highest base cost after 130 and 240.
                                                case 210:
                                                                description = "Garden Plot";
                                                                descriptionLong = "Gives you 1 additional garden plot to grow plants in";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/Garden/dirtPlot");
                                                                costType = ResourceType.mullets6;
                                                                cost = 400;
                                                                levels = 1;
                                                                requiredFeature = Feature.garden;
                                                                break;
                                                // Flat 200 for one level; icon from GetGlobalModIcon
                                                // for gardenHarvestAmount.
                                                case 211:
                                                                description = "Harvest Boost";
                                                                descriptionLong = "Increases the quantity of all plants grown by 10%, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.gardenHarvestAmount);
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 1;
                                                                requiredFeature = Feature.garden;
                                                                break;
                                                // Three levels priced 100 + 50n: 100, 150 and 200,
                                                // the same curve as 102 and 132.
                                                case 212:
                                                                description = "Lure a New Troll";
                                                                descriptionLong = "Lure a new Troll to your garden";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Garden/1");
                                                                costType = ResourceType.mullets6;
                                                                cost = 100;
                                                                levels = 3;
                                                                costIncreasePerLevel = 50;
                                                                requiredFeature = Feature.garden;
                                                                break;
                                                // The only case gated by Feature.dojo. Three levels
                                                // priced 200 + 50n: 200, 250 and 300, or 750 in
                                                // total. It is the last id in purchaseUnlocksIdList.
                                                case 220:
                                                                description = "Unlock a Training Task";
                                                                descriptionLong = "Unlock the next available task in the Doughjough for your heroes to train on";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/Dojo/250");
                                                                costType = ResourceType.mullets6;
                                                                cost = 200;
                                                                levels = 3;
                                                                costIncreasePerLevel = 50;
                                                                requiredFeature = Feature.dojo;
                                                                break;
                                                // Relics-gated single level at 450, the second
                                                // highest base cost after 130.
                                                case 240:
                                                                description = "Relic Pedestal";
                                                                descriptionLong = "Unlock another Relic Pedestal so you can have 1 more relic active at a time";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/relics/pedestal");
                                                                costType = ResourceType.mullets6;
                                                                cost = 450;
                                                                levels = 1;
                                                                requiredFeature = Feature.relics;
                                                                break;
                                                // Flat 250 for one level, with a GetGlobalModIcon
                                                // sprite for relicCharge.
                                                case 241:
                                                                description = "Relic Charge Boost";
                                                                descriptionLong = "Increase the charge that all relics receive by 5%, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.relicCharge);
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.relics;
                                                                break;
                                                // Same gate and price as 241, with the icon for
                                                // relicDrawbackReduce.
                                                case 242:
                                                                description = "Relic Drawback Reduction";
                                                                descriptionLong = "Divide the drawbacks of equipped relics on heroes by 1.05, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.relicDrawbackReduce);
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.relics;
                                                                break;
                                                // Three levels priced 150 + 50n: 150, 200 and 250,
                                                // totalling 600.
                                                case 243:
                                                                description = "Discover a New Relic";
                                                                descriptionLong = "Discover a new relic for the Reliquary";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/relics/relic");
                                                                costType = ResourceType.mullets6;
                                                                cost = 150;
                                                                levels = 3;
                                                                costIncreasePerLevel = 50;
                                                                requiredFeature = Feature.relics;
                                                                break;
                                                // Computing-gated flat 250 for one level, icon from
                                                // GetGlobalModIcon for compFoundrySpeed. In
                                                // purchaseUnlocksIdList, 300 to 302 come before 240
                                                // to 243.
                                                case 300:
                                                                description = "Foudry Speed Boost";
                                                                descriptionLong = "Increase foundry speed by 5%, forever";
                                                                purchaseImage = CustomFunx.GetGlobalModIcon(GlobalModTypes.compFoundrySpeed);
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.computing;
                                                                break;
                                                // Computing-gated single level at 250, loading its
                                                // sprite through Resources.Load rather than a
                                                // CustomFunx helper.
                                                case 301:
                                                                description = "Some Like it Hot";
                                                                descriptionLong = "Increase the heat tolerance of the mainframe by 5%, forever";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/computing/heat");
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.computing;
                                                                break;
                                                // Icon from CustomFunx.GetResourceSprite for
                                                // ResourceType.compute, the only case using that
                                                // helper; flat 250 for one level.
                                                case 302:
                                                                description = "That Does Not Compute";
                                                                descriptionLong = "Increase compute gain by 5%, forever";
                                                                purchaseImage = CustomFunx.GetResourceSprite(ResourceType.compute);
                                                                costType = ResourceType.mullets6;
                                                                cost = 250;
                                                                levels = 1;
                                                                requiredFeature = Feature.computing;
                                                                break;

                                                //RESETS
                                                case 1001:
                                                                // Five levels, all priced 25: no reset case sets
                                                                // costIncreasePerLevel, so GetCost returns the base
                                                                // cost for every count. Gated by
                                                                // Unlocks.infinityPortals.
                                                                description = "Infinite Infinity-ing";
                                                                descriptionLong = "Reset the cooldowns on all infinity portals to zero";
                                                                purchaseImage = Resources.Load<Sprite>("maps/types/infinity");
                                                                costType = ResourceType.mullets6;
                                                                cost = 25;
                                                                levels = 5;
                                                                reqdUnlock = Unlocks.infinityPortals;
                                                                break;
                                                // Paid in mullets5 rather than mullets6. Five levels
                                                // at a flat 50 each, fortress-gated.
                                                case 1000:
                                                                description = "Dungeoning All Night Long";
                                                                descriptionLong = "Reset the cooldowns on all dungeons to zero";
                                                                purchaseImage = Resources.Load<Sprite>("maps/types/dungeon");
                                                                costType = ResourceType.mullets5;
                                                                cost = 50;
                                                                levels = 5;
                                                                requiredFeature = Feature.fortress;
                                                                break;
                                                // The only case gated by Feature.tavern. Two levels
                                                // at 50 each, paid in mullets6; among the resets
                                                // only this and 1001 use mullets6.
                                                case 1050:
                                                                description = "Tavern Hero Refresh Reset";
                                                                descriptionLong = "Reset the cost to kick heroes out of the tavern back to where it started";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/buildings/Tavern");
                                                                costType = ResourceType.mullets6;
                                                                cost = 50;
                                                                levels = 2;
                                                                requiredFeature = Feature.tavern;
                                                                break;
                                                // Two levels at a flat 50 each in mullets5, gated by
                                                // Unlocks.classes like 1110 and 1200.
                                                case 1100:
                                                                description = "Hero Class Cooldown Reset";
                                                                descriptionLong = "Reset the timer for all heroes to change classes to zero";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/Resources/Hero");
                                                                costType = ResourceType.mullets5;
                                                                cost = 50;
                                                                levels = 2;
                                                                reqdUnlock = Unlocks.classes;
                                                                break;
                                                // Same price, currency, level count and gate as
                                                // 1100.
                                                case 1110:
                                                                description = "Hero Talent Cooldown Reset";
                                                                descriptionLong = "Reset the timer for all heroes to reset their talent points to zero";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/talentPoints");
                                                                costType = ResourceType.mullets5;
                                                                cost = 50;
                                                                levels = 2;
                                                                reqdUnlock = Unlocks.classes;
                                                                break;
                                                // Third reset gated by Unlocks.classes; two levels
                                                // at 50 each in mullets5.
                                                case 1200:
                                                                description = "Player Upgrades Reset Timer";
                                                                descriptionLong = "Reset the timer to cooldown timer for player upgrades reset to zero";
                                                                purchaseImage = Resources.Load<Sprite>("Icons/UI/ninjastar");
                                                                costType = ResourceType.mullets5;
                                                                cost = 50;
                                                                levels = 2;
                                                                reqdUnlock = Unlocks.classes;
                                                                break;
                                }
                }

                /// <summary>
                /// Linear price for the next level: base cost plus costIncreasePerLevel once per
                /// level already owned. For 153 with 2 bought, 50 + 25 * 2 = 125; a count of 0
                /// gives the base cost. The count is not compared with levels, so a count at or
                /// past levels still yields a price.
                /// </summary>
                public double GetCost(int howManyAlreadyPurchased)
                {
                                // The int product is formed before it is added to the double cost;
                                // for single-level entries and resets the increase is 0, so this
                                // reduces to cost.
                                return cost + costIncreasePerLevel * howManyAlreadyPurchased;
                }

                /// <summary>
                /// Returns description unchanged for every id except 71. purch defaults to null and
                /// is read only on the id-71 path, so callers may omit it for other ids but have to
                /// pass it for 71.
                /// </summary>
                public string GetFormattedDesc(Purchase purch = null)
                {
                                switch (this.id)
                                {
                                                case 71: // salvage equipment specific quality
                                                                // Casting maps the purchased value n to the Rarity
                                                                // with underlying value n; Enum.ToString gives the
                                                                // digits when no member has that value.
                                                                Rarity x = (Rarity)purch.purchased;
                                                                // String.Replace swaps every [0]; the id-71
                                                                // description holds exactly one.
                                                                return description.Replace("[0]", x.ToString());
                                }
                                // Reached by every id other than 71.
                                return description;
                }
                /// <summary>
                /// Counterpart of GetFormattedDesc over descriptionLong, with the same id-71
                /// substitution and the same need for a non-null Purchase on that path. For
                /// example, a purchased value of 3 yields the text carrying the name of Rarity
                /// value 3.
                /// </summary>
                public string GetFormattedLongDesc(Purchase purch = null)
                {
                                switch (this.id)
                                {
                                                case 71: // salvage equipment specific quality
                                                                // Same cast as in GetFormattedDesc, so both texts
                                                                // show the same Rarity for one Purchase.
                                                                Rarity x = (Rarity)purch.purchased;
                                                                return descriptionLong.Replace("[0]", x.ToString());
                                }
                                // Returned unchanged for every id other than 71.
                                return descriptionLong;
                }

                /// <summary>
                /// Linear search of purchaseConsumableIdList returning the zero-based position of
                /// the first match: 1000000 gives 0, 1000100 gives 4 and 1000303 gives 15. An id
                /// not in the list returns the list's count, currently 16, one past the last valid
                /// index.
                /// </summary>
                public static int GetItemIndex(int itemId)
                {
                                int index = 0;
                                foreach (int purchaseId in purchaseConsumableIdList)
                                {
                                                // Stops at the first match; the list holds no
                                                // duplicate values, so each consumable id has one
                                                // position.
                                                if (purchaseId == itemId)
                                                                return index;
                                                index++;
                                }
                                // Reached only when nothing matched, so index equals the list's
                                // Count here.
                                return index;
                }

                // CONSUMABLE IDs START WITH 1 MILLION so they don't conflict with other purchase types
                public static List<int> purchaseConsumableIdList = new List<int>()
                {
                    1000000, 1000001, 1000002, 1000003,
                    1000100, 1000101, 1000102, 1000103,
                    1000200, 1000201, 1000202, 1000203,
                    1000300, 1000301, 1000302, 1000303
                };
                /// <summary>
                /// Ids of the reset entries, ordered with 1000 before 1001 although the switch
                /// builds 1001 first. Each has a constructor case, and none of those cases sets
                /// costIncreasePerLevel.
                /// </summary>
                public static List<int> resetsIdList = new List<int>()
                {
                                1000, 1001, 1050, 1100, 1110, 1200
                };
                /// <summary>
                /// Automation ids in listing order rather than numeric order: 254 and 251 follow
                /// 54, and 155 and 162 from the upgrades section sit among the alchemy entries.
                /// Every id here has a constructor case, 38 in all.
                /// </summary>
                public static List<int> purchaseAutomationIdList = new List<int>()
                {
                                50, 51, 52, 53, 54, 254, 251, 55, 58, 60, 70, 71, 255, 257, 78, 77, 256, 72, 155, 162, 73, 252, 74, 250, 253, 259,
                                75, 76, 777, 79, 82, 83, 85, 87, 88, 91, 92, 258
                };
                /// <summary>
                /// Upgrade ids grouped by area rather than numerically: 300 to 302 precede 240 to
                /// 243, and 220 comes last. It holds every upgrades-section case except 155 and
                /// 162, which are in purchaseAutomationIdList, so the reset, automation and unlock
                /// lists together name each constructor case exactly once.
                /// </summary>
                public static List<int> purchaseUnlocksIdList = new List<int>()
                {
                                57,
                                100, 102, 105, 110,
                                115, 116, 117, 118, 130, 132,
                                140,
                                150, 151, 153,
                                156, 157, 158, 160, 161, 170,
                                171,
                                172, 180, 181, 182, 190, 191, 192, 195, 196, 197, 200, 202,
                                210, 211,
                                212,
                                300, 301, 302,
                                240, 241, 242, 243,
                                220
                };
}
