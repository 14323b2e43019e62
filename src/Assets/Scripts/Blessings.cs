/*
 * Holds a player's blessing state (active and available blessings, per-type metrics, reset and
 * expiry timers, and confirmation toggles) and derives slot counts from fortress, research, quest
 * and purchase bonuses. UnlockBlessings creates both blessing lists, which have no initializer
 * here, and only then asks the blessing manager to set up. GetMetric adds a metric the first time
 * a type is requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
[Serializable]
public class Blessings
    {
        public int CalculateBlessingSlots(GameManager GM)
        {
            // Sums four sources. For example, an effect amount of 1, a research bonus of 1, quest
            // level 0 and one purchase give 2 slots. Convert.ToInt32 rounds doubles to the nearest
            // integer, with ties going to even, rather than truncating.
            return Convert.ToInt32(GM.player.fortress.GetBuilding(40).GetBuildingUpgrade(1).effectAmount) + Convert.ToInt32(GM.player.researchLab.GetResearchBonus(105, GM)) + GM.player.quester.GetQuestUpgrade(700).level + GM.player.GetPurchase(190).purchased;
        }

        public int CalculateOfferingSlots(GameManager GM)
        {
            // Starts from a base of 2. It can gain one more for blessing feature level 5 or higher
            // and one more when upgrade 2 of building 40 is at level 6 or higher.
            int num = 2 + GM.player.GetPurchase(191).purchased + Convert.ToInt32(GM.player.researchLab.GetResearchBonus(106, GM));
            if (GM.player.GetFeature(Feature.blessings).level >= 5)
            {
                num++;
            }
            if (GM.player.fortress.GetBuilding(40).GetBuildingUpgrade(2).level >= 6)
            {
                num++;
            }
            return num;
        }

        public Blessing GetAvailableBlessing(int slot)
        {
            return this.availableBlessings.Find((Blessing blessing) => blessing.slot == slot);
        }

        public BlessingMetric GetMetric(GlobalModTypes type)
        {
            // A missing type is created and stored on first request, so callers never receive null
            // and lookups through here add at most one metric per type.
            BlessingMetric blessingMetric = this.blessingMetrics.Find((BlessingMetric metric) => metric.type == type);
            if (blessingMetric == null)
            {
                blessingMetric = new BlessingMetric(type);
                this.blessingMetrics.Add(blessingMetric);
            }
            return blessingMetric;
        }

        public void UnlockBlessings(GameManager GM)
        {
            GM.player.GetFeature(Feature.blessings).Unlock(GM, false);
            // Replaces both lists with empty ones, so calling this again discards any existing
            // blessings.
            this.activeBlessings = new List<Blessing>();
            this.availableBlessings = new List<Blessing>();
            GM.player.researchLab.UnlockResearch(33, GM, false);
            GM.player.researchLab.UnlockResearch(105, GM, false);
            GM.player.researchLab.UnlockResearch(106, GM, false);
            GM.menuController.CheckButtonUnlocks();
            GM.blessingMgr.SetUpOnStartUp();
        }

        public List<Blessing> activeBlessings;

        public List<Blessing> availableBlessings;

        public int blessingResets;

        public List<BlessingMetric> blessingMetrics = new List<BlessingMetric>();

        public float blessingResetTimer = 28800f;

        public float blessingExpireTimer = 14400f;

        public bool confirmOfferings = true;

        public bool confirmOfferingReset = true;
    }
