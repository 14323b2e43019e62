/*
 * Tracks one building's state: its unlock level, the upgrades built from its data, construction
 * timing with a foreman, production slots, worker timing and per-second gains. Construction runs
 * through StartConstruction, then ConstructionProgress calls that lower buildTimeToGo, an optional
 * SuperchargeConstruction, then FinishConstruction, which releases the foreman. ProcessGains pays
 * gainPerSecond to the player and feeds fortress XP. The foreman and gainPerSecond are left out of
 * serialization.
 */
using System;
using System.Collections.Generic;
    using UnityEngine;
    using TMPro;

[Serializable]
public class Building
    {
        /// <summary>
        /// Starts locked at -1 with one BuildingUpgrade per upgrade data entry. Build time comes
        /// from GetUpgradeCost(5, 1) when that returns a cost. Producers start with one slot
        /// holding 0, and id 500 starts an 86400-second production timer.
        /// </summary>
        public Building(BuildingData data)
        {
            this.level = -1;
            this.id = data.id;
            this.buildingUpgrades = new List<BuildingUpgrade>();
            foreach (BuildingUpgradeData data2 in data.buildingUpgradeData)
            {
                BuildingUpgrade item = new BuildingUpgrade(data2);
                this.buildingUpgrades.Add(item);
            }
            UpgradeCost upgradeCost = data.GetUpgradeCost(5, 1);
            if (upgradeCost != null)
            {
                this.buildTimeToGo = upgradeCost.timeToComplete;
                this.buildTime = upgradeCost.timeToComplete;
            }
            if (data.buildingType == BuildingType.Producer)
            {
                this.currentlyProducing = new List<int>
                {
                    0
                };
            }
            if (data.id == 500)
            {
                this.productionTime = 86400f;
                this.productionTimeLeft = 86400f;
            }
        }

        public Building()
        {
        }

        /// <summary>
        /// Adds to every entry of the same type and appends a new Resource only when none matched.
        /// </summary>
        public void AddToResGain(ResourceType type, double amount)
        {
            bool flag = false;
            foreach (Resource resource in this.gainPerSecond)
            {
                if (resource.type == type)
                {
                    resource.amount += amount;
                    flag = true;
                }
            }
            if (!flag)
            {
                this.gainPerSecond.Add(new Resource(type, amount));
            }
        }

        public void AssignForeman(Foreman foreman)
        {
            this.buildForeman = foreman;
        }

        /// <summary>
        /// Returns 0 unless the level is above zero. Otherwise it sums levels above zero and counts
        /// upgrade 5 as one less, so upgrade 5 at 3 plus another at 2 gives 4.
        /// </summary>
        public int BuildingLevel()
        {
            if (this.level <= 0)
            {
                return 0;
            }
            int num = 0;
            foreach (BuildingUpgrade buildingUpgrade in this.buildingUpgrades)
            {
                if (buildingUpgrade.level > 0)
                {
                    if (buildingUpgrade.upgradeID == 5)
                    {
                        num += buildingUpgrade.level - 1;
                    }
                    else
                    {
                        num += buildingUpgrade.level;
                    }
                }
            }
            return num;
        }

        public double CalculateSuperchargeCost()
        {
            // Charges one unit per started 5400 s of remaining build time: 6000 s gives
            // ceiling(1.11) = 2.
            return Math.Ceiling((double)this.buildTimeToGo / 5400.0);
        }

        public void ConfirmAllBuildingUpgradeValues(BuildingData data)
        {
            foreach (BuildingUpgrade buildingUpgrade in this.buildingUpgrades)
            {
                buildingUpgrade.ConfirmCorrectUpgradeValue(data.GetBuildingUpgradeData(buildingUpgrade.upgradeID));
            }
        }

        /// <summary>
        /// Uses 1 slot until upgrade 1 has a level, then its effect amount as an int. Extra slots
        /// are dropped from the end and missing ones are added as 0.
        /// </summary>
        public void ConfirmProductionSlots()
        {
            int num = 1;
            if (this.GetBuildingUpgrade(1).level > 0)
            {
                num = Convert.ToInt32(this.GetBuildingUpgrade(1).effectAmount);
            }
            while (this.currentlyProducing.Count > num)
            {
                this.currentlyProducing.RemoveAt(this.currentlyProducing.Count - 1);
            }
            while (this.currentlyProducing.Count < num)
            {
                this.currentlyProducing.Add(0);
            }
        }

        public void ConstructionProgress(float duration)
        {
            this.buildTimeToGo -= duration;
        }

        /// <summary>
        /// Each worker multiplies by 0.975, or 0.995 for id 8, so 4 workers give about 0.904.
        /// </summary>
        public float DetermineWorkerEffect()
        {
            if (this.id == 8)
            {
                return Mathf.Pow(0.995f, (float)this.workersAssigned);
            }
            return Mathf.Pow(0.975f, (float)this.workersAssigned);
        }

        /// <summary>
        /// Divides 86400 s by 1.01 when upgrade is set, then by the global workerGainTime
        /// multiplier, so a multiplier of 2 gives 43200 s. The result also caps productionTimeLeft,
        /// so a shorter period applies at once.
        /// </summary>
        public float DetermineWorkerGainTime(GameManager GM, bool upgrade = false)
        {
            float num = 86400f;
            if (upgrade)
            {
                num /= 1.01f;
            }
            num /= (float)GM.GetGlobalModValue(GlobalModTypes.workerGainTime, true, ModType.mult);
            this.productionTime = num;
            if (this.productionTime < this.productionTimeLeft)
            {
                this.productionTimeLeft = this.productionTime;
            }
            return this.productionTime;
        }

        public void FinishConstruction()
        {
            this.buildTimeToGo = 0f;
            this.currentlyUpgrading = -1;
            this.buildSuperCharged = false;
            this.buildForeman.FinishBuild();
            this.buildForeman = null;
        }

        public BuildingUpgrade GetBuildingUpgrade(int upgradeID)
        {
            return this.buildingUpgrades.Find((BuildingUpgrade upgrade) => upgrade.upgradeID == upgradeID);
        }

        /// <summary>
        /// A missing or unlevelled upgrade returns the neutral value: 0 for a flat bonus, 1 for a
        /// multiplier.
        /// </summary>
        public double GetUpgradeAmount(int upgradeID, bool flatBonus = false)
        {
            BuildingUpgrade buildingUpgrade = this.GetBuildingUpgrade(upgradeID);
            if (buildingUpgrade == null && flatBonus)
            {
                return 0.0;
            }
            if (buildingUpgrade == null)
            {
                return 1.0;
            }
            if (buildingUpgrade.level <= 0 && flatBonus)
            {
                return 0.0;
            }
            if (buildingUpgrade.level <= 0)
            {
                return 1.0;
            }
            return this.GetBuildingUpgrade(upgradeID).effectAmount;
        }

        public int GetProductionSlots()
        {
            if (this.GetBuildingUpgrade(1).level <= 0)
            {
                return 1;
            }
            return Convert.ToInt32(this.GetUpgradeAmount(1, true));
        }

        /// <summary>
        /// Returns true only when every upgrade has a non-zero max level that its matching upgrade
        /// has reached. A max level of 0 means the building is never maxed.
        /// </summary>
        public bool IsMaxed(BuildingData data)
        {
            foreach (BuildingUpgradeData buildingUpgradeData in data.buildingUpgradeData)
            {
                if (buildingUpgradeData.maxLevel == 0)
                {
                    return false;
                }
                if (buildingUpgradeData.maxLevel > this.GetBuildingUpgrade(buildingUpgradeData.upgradeID).level)
                {
                    return false;
                }
            }
            return true;
        }

        public void ModiftWorkerAmount(int amount)
        {
            this.workersAssigned += amount;
        }

        /// <summary>
        /// Each gain is scaled by duration and paid out. XP adds amount × (basic tier + 1) ×
        /// (resource tier + 1) / 100, so 10/s over 5 s at tiers 0 and 1 gives 1 XP.
        /// </summary>
        public List<Resource> ProcessGains(float duration, GameManager GM)
        {
            List<Resource> list = new List<Resource>();
            double amount = 0.0;
            foreach (Resource resource in this.gainPerSecond)
            {
                GM.player.GainResource(resource.type, resource.amount * duration, GM, false, true, false);
                amount += resource.amount * duration * (double)(CustomFunx.GetBasicResourceTypeTier(CustomFunx.GetResourceBasicType(resource.type)) + 1) * (double)(CustomFunx.GetResourceTier(resource.type) + 1) / 100.0;
                list.Add(new Resource(resource.type, resource.amount * duration));
            }
            GM.fortressMgr.fortressFeature.GainXP(amount, GM);
            return list;
        }

        /// <summary>
        /// Prices level + 1, or + 2 for an upgrade at -1, so an unbuilt upgrade prices level 1.
        /// Slot production values refresh only when the building level is above zero.
        /// </summary>
        public void StartConstruction(Foreman foreman, BuildingSlot slot, BuildingUpgradeData upgradeData, BuildingUpgrade buildingUpgrade)
        {
            this.buildForeman = foreman;
            this.currentlyUpgrading = upgradeData.upgradeID;
            int num = 1;
            if (buildingUpgrade.level == -1)
            {
                num = 2;
            }
            this.buildTime = upgradeData.GetUpgradeCost(buildingUpgrade.level + num).timeToComplete;
            this.buildTimeToGo = this.buildTime;
            if (this.level <= 0)
            {
                return;
            }
            slot.UpdateProductionValues();
        }

        /// <summary>
        /// Below half the build time left, the remainder jumps to 15 s. Otherwise half the total is
        /// cut from both values, so 100 of 100 s becomes 50 of 50.
        /// </summary>
        public void SuperchargeConstruction()
        {
            this.buildSuperCharged = true;
            if (this.buildTimeToGo < this.buildTime / 2f)
            {
                this.buildTimeToGo = 15f;
                return;
            }
            this.buildTimeToGo -= this.buildTime / 2f;
            this.buildTime /= 2f;
        }

        public void Unlock()
        {
            this.level = 0;
        }

        public int id;

        [NonSerialized]
        public Foreman buildForeman;

        public float buildTimeToGo;

        public float buildTime;

        public bool buildSuperCharged;

        public List<int> currentlyProducing;

        public float productionTime;

        public float productionTimeLeft;

        public int workersAssigned;

        [NonSerialized]
        public float nerfedOfflineProdTime;

        public int level = -1;

        /// <summary>
        /// Holds -1 when nothing is building; otherwise it holds the upgradeID under construction.
        /// </summary>
        public int currentlyUpgrading = -1;

        [NonSerialized]
        public List<Resource> gainPerSecond = new List<Resource>();

        public List<BuildingUpgrade> buildingUpgrades = new List<BuildingUpgrade>();

    }
