/*
 * Holds the saved computing settings and lists of foundries, components, installed grid components
 * and upgrades, plus unsaved running totals of heat, power, ram, storage and compute kept as a
 * current set and a separate preview set. A pass over the grid first zeroes one set with
 * ResetCurrentValues or ResetPreviewValues and then feeds every cell through ApplyCellValues;
 * DetermineEffectiveCompute then scales the current compute by a bonus. GetComponent and
 * GetUpgrade create and append a missing entry, so lookups through them also grow the lists. The
 * bonus methods turn global modifier types into upgrade values, and the chip and foundry methods
 * map the feature level to fixed thresholds.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Fields without NonSerialized are saved; the current and preview totals are not, so they must be
/// rebuilt from the grid after loading.
/// </summary>
[System.Serializable]
public class Computing
{
    //save values
    public int prodDisplay;
    public bool hideMaxedUpg;
    public bool hideLockedUpg;
    public bool hideLockedMainframe;
    public bool hideMainframeType;
    public bool hideLockedFabricator;
    public bool showOnlyBest;
    /// <summary>
    /// Only ever raised, by DetermineEffectiveCompute, so it keeps the peak effective compute
    /// across sessions.
    /// </summary>
    public float highestEverCompute;

    //changing values- not saved
    [NonSerialized]
    public float currentHeat;
    [NonSerialized] public float currentPowerGen;
    [NonSerialized] public float currentPowerUsed;
    [NonSerialized] public float currentRam;
    [NonSerialized] public float currentStorage;
    [NonSerialized] public float currentCompute;
    [NonSerialized] public float effectiveCompute;
    /// <summary>
    /// The preview set mirrors the current set but is filled from the cells' preview values, so a
    /// trial layout can be scored without touching the current totals.
    /// </summary>
    [NonSerialized] public float previewHeat;
    [NonSerialized] public float previewPowerGen;
    [NonSerialized] public float previewPowerUsed;
    [NonSerialized] public float previewRam;
    [NonSerialized] public float previewStorage;
    [NonSerialized] public float previewCompute;
    /// <summary>
    /// These two lack NonSerialized, so they are saved, and they default to true.
    /// </summary>
    public bool confirmActions = true;
    public bool confirmFabricator = true;

    public List<Foundry> foundries;
    public List<Component> components;
    public List<LoadedComponent> loadedComponents;
    public List<ComputeUpgrade> upgrades;

    /// <summary>
    /// Creating the lists here means Find, Add and foreach calls never meet a null list on a
    /// freshly built instance.
    /// </summary>
    public Computing()
    {
        foundries = new List<Foundry>();
        components = new List<Component>();
        loadedComponents = new List<LoadedComponent>();
        upgrades = new List<ComputeUpgrade>();
    }

    #region heatCalualtion

    /// <summary>
    /// Only adds; nothing here clears the totals, so the caller must zero the chosen set first or
    /// values pile up across passes.
    /// </summary>
    public void ApplyCellValues(MainframeCell cell, bool preview)
    {
        if (preview)
        {
            previewHeat += cell.previewHeat;
            previewPowerGen += cell.previewPowerGen;
            previewPowerUsed += cell.previewPowerUsed;
            previewRam += cell.previewRam;
            previewStorage += cell.previewStorage;
            previewCompute += cell.previewCompute;
        }
        else
        {
            currentHeat += cell.calcHeat;
            currentPowerGen += cell.calcPowerGen;
            currentPowerUsed += cell.calcPowerUsed;
            currentRam += cell.calcRam;
            currentStorage += cell.calcStorage;
            currentCompute += cell.calcCompute;
        }
    }

    /// <summary>
    /// One foundry plus one for each threshold reached, up to 14 at level 50; for example level 10
    /// passes 3, 5, 7 and 9, giving 5.
    /// </summary>
    public void ConfirmFoundryAmount(GameFeature computingFeature)
    {
        int expectedFoundries = 1;
        {
            if (computingFeature.level >= 3)
                expectedFoundries++;
            if (computingFeature.level >= 5)
                expectedFoundries++;
            if (computingFeature.level >= 7)
                expectedFoundries++;
            if (computingFeature.level >= 9)
                expectedFoundries++;
            if (computingFeature.level >= 12)
                expectedFoundries++;
            if (computingFeature.level >= 15)
                expectedFoundries++;
            if (computingFeature.level >= 18)
                expectedFoundries++;
            if (computingFeature.level >= 22)
                expectedFoundries++;
            if (computingFeature.level >= 26)
                expectedFoundries++;
            if (computingFeature.level >= 30)
                expectedFoundries++;
            if (computingFeature.level >= 35)
                expectedFoundries++;
            if (computingFeature.level >= 40)
                expectedFoundries++;
            if (computingFeature.level >= 50)
                expectedFoundries++;
        }

        // Foundries are added or trimmed only at the end of the list, so those at lower indices
        // keep their state when the level changes.
        if (foundries.Count != expectedFoundries)
        {
            while (foundries.Count < expectedFoundries)
            {
                foundries.Add(new Foundry());
            }
            while (foundries.Count > expectedFoundries)
            {
                foundries.Remove(foundries[foundries.Count - 1]);
            }
        }
    }

    /// <summary>
    /// Does nothing if no component has this id, unlike GainComponent, which creates the entry
    /// through GetComponent.
    /// </summary>
    public void DestroyComponent(int id, int qty)
    {
        foreach (Component c in components)
        {
            if (c.id == id)
            {
                c.Destroy(qty);
            }
        }
    }

    /// <summary>
    /// For example currentCompute 200 with bonus 1.5 gives 300, which replaces highestEverCompute
    /// only if it is larger.
    /// </summary>
    public void DetermineEffectiveCompute(float bonus)
    {
        effectiveCompute = currentCompute * bonus;
        if (effectiveCompute > highestEverCompute)
            highestEverCompute = effectiveCompute;
    }

    /// <summary>
    /// An unseen id is created and appended before the gain is applied.
    /// </summary>
    public void GainComponent(int id, int qty = 1)
    {
        Component component = GetComponent(id);
        component.Gain(qty);
    }

    /// <summary>
    /// Chip ids 0 to 7 unlock at the same levels where GetMaxChip moves up a chip, so changing one
    /// table without the other makes them disagree; any other id needs level 9999.
    /// </summary>
    public int GetChipUnlockLevel(int id)
    {
        switch (id)
        {
            case 0: return 0;
            case 1: return 2;
            case 2: return 4;
            case 3: return 6;
            case 4: return 10;
            case 5: return 14;
            case 6: return 19;
            case 7: return 25;
            default: return 9999;
        }
    }

    /// <summary>
    /// Linear find-or-create: never returns null, and a missing id is appended as a new Component.
    /// </summary>
    public Component GetComponent(int id)
    {
        Component c = components.Find((Component comp) =>
        {
            return comp.id == id;
        });
        if (c == null)
        {
            c = new Component(id);
            components.Add(c);
        }
        return c;
    }

    /// <summary>
    /// Ids are grouped by hundreds per type, and an id's index in its list is its tier; utility has
    /// only three entries, and any other type yields null.
    /// </summary>
    public List<int> GetComponentListByType(ComponentType type)
    {
        switch (type)
        {
            case ComponentType.power: return new List<int>() { 100, 101, 102, 103, 104, 105, 106, 107 };
            case ComponentType.heat: return new List<int>() { 200, 201, 202, 203, 204, 205, 206, 207 };
            case ComponentType.production: return new List<int>() { 300, 301, 302, 303, 304, 305, 306, 307 };
            case ComponentType.ram: return new List<int>() { 400, 401, 402, 403, 404, 405, 406, 407 };
            case ComponentType.storage: return new List<int>() { 500, 501, 502, 503, 504, 505, 506, 507 };
            case ComponentType.utility: return new List<int>() { 600, 601, 602 };
            default: return null;
        }
    }

    /// <summary>
    /// Returns have, installed and made in that order; a missing component leaves have and made at
    /// 0, and installed counts grid positions holding this id.
    /// </summary>
    public List<int> GetComponentMetrics(int compID)
    {
        int installed = 0;
        int have = 0;
        int made = 0;
        foreach (Component c1 in components)
        {
            if (c1.id == compID)
            {
                made = c1.GetCreated();
            }
        }
        foreach (Component c2 in components)
        {
            if (c2.id == compID)
            {
                have = c2.GetAmount();
            }
        }
        foreach (LoadedComponent lComp in loadedComponents)
        {
            if (lComp.id == compID)
            {
                installed++;
            }
        }
        return new List<int>() { have, installed, made };
    }

    /// <summary>
    /// The tier is the id's position in its type list, so 203 gives 3; an id not in the list gives
    /// the list length, 8 or 3 for utility.
    /// </summary>
    public int GetComponentTier(int compId)
    {
        ComponentData cData = new ComponentData(compId);
        List<int> list = GetComponentListByType(cData.type);
        int tier = 0;
        foreach (int comp in list)
        {
            if (comp == compId)
            {
                break;
            }
            tier++;
        }
        return tier;
    }

    /// <summary>
    /// Generation minus usage, so the result is negative when usage exceeds generation.
    /// </summary>
    public float GetCurrentPower(bool preview)
    {
        if (preview)
        {
            return previewPowerGen - previewPowerUsed;
        }
        else
        {
            return currentPowerGen - currentPowerUsed;
        }
    }

    /// <summary>
    /// First match by grid position, or null; InstallComponent keeps at most one record per
    /// position.
    /// </summary>
    public LoadedComponent GetLoadedComponent(int x, int y)
    {
        foreach (LoadedComponent comp in loadedComponents)
        {
            if (comp.x == x && comp.y == y)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// Highest chip allowed at this level; for example level 14 gives chip6 and level 13 gives
    /// chip5.
    /// </summary>
    public ResourceType GetMaxChip(GameFeature computingFeature)
    {
        if (computingFeature.level >= 25)
        {
            return ResourceType.chip8;
        }
        else if (computingFeature.level >= 19)
        {
            return ResourceType.chip7;
        }

        else if (computingFeature.level >= 14)
        {
            return ResourceType.chip6;
        }
        else if (computingFeature.level >= 10)
        {
            return ResourceType.chip5;
        }
        else if (computingFeature.level >= 6)
        {
            return ResourceType.chip4;
        }
        else if (computingFeature.level >= 4)
        {
            return ResourceType.chip3;
        }
        else if (computingFeature.level >= 2)
        {
            return ResourceType.chip2;
        }
        else
            return ResourceType.chip1;
    }

    /// <summary>
    /// Raw storage from the grid scaled by the global storage multiplier.
    /// </summary>
    public double GetStorageCap(GameManager GM)
    {
        return currentStorage * GM.GetGlobalModValue(GlobalModTypes.compGlobalStorage, true, ModType.mult);
    }

    /// <summary>
    /// Same sum as SumChipsCreated, less 20; for example 120 chips gained all time across the eight
    /// types gives 100.
    /// </summary>
    public int GetTotalChipsPrinted(GameManager GM)
    {
        return Convert.ToInt32(-20 + GM.player.GetResource(ResourceType.chip1).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip2).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip3).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip4).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip5).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip6).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip7).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip8).GetGainedAllTime());
    }

    /// <summary>
    /// Sums the created count over every component entry, including those created only by lookups.
    /// </summary>
    public int GetTotalComponentsCreated()
    {
        int quantity = 0;
        foreach (Component comp in components)
        {
            quantity += comp.GetCreated();
        }

        return quantity;
    }

    /// <summary>
    /// Same find-or-create pattern as GetComponent, so reading any upgrade registers it in the
    /// list.
    /// </summary>
    public ComputeUpgrade GetUpgrade(int id)
    {
        ComputeUpgrade c = upgrades.Find((ComputeUpgrade data) =>
        {
            return data.id == id;
        });
        if (c == null)
        {
            c = new ComputeUpgrade(id);
            upgrades.Add(c);
        }
        return c;
    }

    /// <summary>
    /// Additive bonuses, so unmatched types return 0, the neutral value for addition; the heat
    /// threshold sums the eight upgrades 5000 to 5007.
    /// </summary>
    public double CalculateAddBonus(GlobalModTypes type)
    {
        switch (type)
        {
            case GlobalModTypes.buildingSpace: return GetUpgradeValue(190);
            case GlobalModTypes.workerMax: return GetUpgradeValue(193);
            case GlobalModTypes.compHeatThreshold: return GetUpgradeValue(5000) + GetUpgradeValue(5001) + GetUpgradeValue(5002) + GetUpgradeValue(5003) + GetUpgradeValue(5004) + GetUpgradeValue(5005) + GetUpgradeValue(5006) + GetUpgradeValue(5007);
            case GlobalModTypes.maxInterventionPoints: return GetUpgradeValue(20);
            default: return 0;
        }
    }

    /// <summary>
    /// Multiplicative bonuses, so unmatched types return 1; foundry speed and component cost
    /// multiply three upgrade values together.
    /// </summary>
    public double CalculateMultBonus(GlobalModTypes type)
    {
        switch (type)
        {
            case GlobalModTypes.compFoundrySpeed: return GetUpgradeValue(100) * GetUpgradeValue(101) * GetUpgradeValue(102); // foundry speed
            case GlobalModTypes.compComponentCost: return GetUpgradeValue(110) * GetUpgradeValue(111) * GetUpgradeValue(112); // comp cost
            case GlobalModTypes.blacksmithBoost: return GetUpgradeValue(200);
            case GlobalModTypes.workerGainTime: return GetUpgradeValue(192);
            case GlobalModTypes.artChargeAll: return GetUpgradeValue(205); // art charge time
            case GlobalModTypes.artSlotChargeSpeed: return GetUpgradeValue(206);
            case GlobalModTypes.expedSuccess: return GetUpgradeValue(210);
            case GlobalModTypes.researchPoolCap: return GetUpgradeValue(215);
            case GlobalModTypes.blessingPower: return GetUpgradeValue(220);
            case GlobalModTypes.diveSpeed: return GetUpgradeValue(225);
            case GlobalModTypes.studySpeed: return GetUpgradeValue(230);
            case GlobalModTypes.gardenHarvestAmount: return GetUpgradeValue(235);
            case GlobalModTypes.relicCharge: return GetUpgradeValue(240); // relic pool charge speed
            case GlobalModTypes.dojoTrainSpeed: return GetUpgradeValue(245);
            case GlobalModTypes.damageRegular: return GetUpgradeValue(500);
            case GlobalModTypes.defendRegular: return GetUpgradeValue(501);
            case GlobalModTypes.damageSkill: return GetUpgradeValue(510);
            case GlobalModTypes.defendSkill: return GetUpgradeValue(511);
            // Eight values are summed and 7 is subtracted, so if all eight are 1 the result is 1;
            // one at 1.5 with the rest at 1 gives 8.5 - 7 = 1.5.
            case GlobalModTypes.compGlobalPowerGen: return GetUpgradeValue(4950) + GetUpgradeValue(4951) + GetUpgradeValue(4952) + GetUpgradeValue(4953) + GetUpgradeValue(4954) + GetUpgradeValue(4955) + GetUpgradeValue(4956) + GetUpgradeValue(4957) - 7;
            case GlobalModTypes.compGlobalCompute: return GetUpgradeValue(5020) + GetUpgradeValue(5021) + GetUpgradeValue(5022) + GetUpgradeValue(5023) + GetUpgradeValue(5024) + GetUpgradeValue(5025) + GetUpgradeValue(5026) + GetUpgradeValue(5027) - 7;
            case GlobalModTypes.compGlobalRam: return GetUpgradeValue(5040) + GetUpgradeValue(5041) + GetUpgradeValue(5042) + GetUpgradeValue(5043) + GetUpgradeValue(5044) + GetUpgradeValue(5045) + GetUpgradeValue(5046) + GetUpgradeValue(5047) - 7;
            case GlobalModTypes.compGlobalStorage: return GetUpgradeValue(5060) + GetUpgradeValue(5061) + GetUpgradeValue(5062) + GetUpgradeValue(5063) + GetUpgradeValue(5064) + GetUpgradeValue(5065) + GetUpgradeValue(5066) + GetUpgradeValue(5067) - 7;
            case GlobalModTypes.compGlobalHeatCool: return GetUpgradeValue(10000);
            case GlobalModTypes.compGlobalPowerUse: return GetUpgradeValue(10010);
            case GlobalModTypes.interventionPointRegen: return GetUpgradeValue(21);
            case GlobalModTypes.interventionCooldown: return GetUpgradeValue(22);
            case GlobalModTypes.interventionDuration: return GetUpgradeValue(23);
            case GlobalModTypes.interventionPower: return GetUpgradeValue(24);
            default: return 1;
        }
    }

    /// <summary>
    /// Goes through GetUpgrade, so an unknown id is created before its value is read.
    /// </summary>
    public double GetUpgradeValue(int id)
    {
        return GetUpgrade(id).GetValue();
    }

    /// <summary>
    /// Same find-or-create as GetUpgrade, written inline, returning the upgrade's log bonus for the
    /// given value instead of its plain value.
    /// </summary>
    public double GetUpgradeValueLog(int id, int value)
    {
        ComputeUpgrade c = upgrades.Find((ComputeUpgrade data) =>
        {
            return data.id == id;
        });
        if (c == null)
        {
            c = new ComputeUpgrade(id);
            upgrades.Add(c);
        }
        return c.GetLogBonus(value);
    }

    /// <summary>
    /// True when the level reaches the chip's unlock level; ids outside 0 to 7 need 9999.
    /// </summary>
    public bool IsChipUnlocked(int id, GameFeature computingFeature)
    {
        if (computingFeature.level >= GetChipUnlockLevel(id))
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// One component per grid position: an occupied position has its record overwritten in place
    /// rather than gaining a second entry.
    /// </summary>
    public void InstallComponent(int id, int x, int y)
    {
        LoadedComponent currentComp = GetLoadedComponent(x, y);
        if (currentComp == null)
        {
            currentComp = new LoadedComponent(id, x, y);
            loadedComponents.Add(currentComp);
        }
        else
        {
            currentComp.OverWrite(id, x, y);
        }
    }

    /// <summary>
    /// A position with no installed component is left as is.
    /// </summary>
    public void RemoveComponent(int x, int y)
    {
        LoadedComponent currentComp = GetLoadedComponent(x, y);
        if (currentComp != null)
        {
            loadedComponents.Remove(currentComp);
        }
    }

    /// <summary>
    /// Zeroes the current set; run this before applying cells for a fresh pass.
    /// </summary>
    public void ResetCurrentValues()
    {
        currentHeat = 0;
        currentPowerGen = 0;
        currentPowerUsed = 0;
        currentRam = 0;
        currentStorage = 0;
        currentCompute = 0;
    }

    /// <summary>
    /// Zeroes the preview set before a preview pass, leaving the current set unchanged.
    /// </summary>
    public void ResetPreviewValues()
    {
        previewCompute = 0;
        previewStorage = 0;
        previewHeat = 0;
        previewPowerGen = 0;
        previewPowerUsed = 0;
        previewRam = 0;
    }

    /// <summary>
    /// All-time gains of chip1 to chip8 with no offset; GetTotalChipsPrinted is this sum minus 20.
    /// </summary>
    public int SumChipsCreated(GameManager GM)
    {
        return Convert.ToInt32(0 + GM.player.GetResource(ResourceType.chip1).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip2).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip3).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip4).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip5).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip6).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip7).GetGainedAllTime() + GM.player.GetResource(ResourceType.chip8).GetGainedAllTime());
    }

    /// <summary>
    /// Gives the same result as GetTotalComponentsCreated.
    /// </summary>
    public int SumComponentsCreated()
    {
        int quantity = 0;
        foreach (Component comp in components)
        {
            quantity += comp.GetCreated();
        }

        return quantity;
    }

    #endregion heatCalculation
}
