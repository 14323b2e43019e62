/*
 * Serializable data holder for one relic: its identity and display fields, bonus, production and
 * drawback values with their per-level increase settings, and charge and activation settings. It
 * has no methods, so how these values combine is up to the code that reads them. Every list starts
 * empty, maxLevel defaults to 50, and the upgrade display defaults to xMultiplier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RelicData
{
    public int id;
    public string name;
    public string desc;
    public Sprite icon;
    public List<GlobalModTypes> bonusType = new List<GlobalModTypes>();
    public List<double> baseBonus = new List<double>();
    public Feature feature;
    public List<ResourceType> productionRes = new List<ResourceType>();
    public List<int> productionItemID = new List<int>();
    public List<double> baseProduction = new List<double>();
    public IncreaseType productionIncreaseMethod;
    public List<double> productionPerLevel = new List<double>();
    public UpgradeDisplayType upgDisplayType = UpgradeDisplayType.xMultiplier;
    public IncreaseType bonusIncreaseMethod;
    public List<double> bonusPerLevel = new List<double>();
    public List<GlobalModTypes> heroDrawback = new List<GlobalModTypes>();
    public List<double> baseDrawback = new List<double>();
    public int maxLevel = 50;
    public float activationTimeReqd;
    public RelicChargeMode chargeMode;
    public float chargeForFirstLevel;
    public IncreaseType chargeIncreaseMethod;
    public float chargeIncreaseAmount;

}
