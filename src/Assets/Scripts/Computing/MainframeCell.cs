/*
 * Holds one mainframe grid slot: its installed component, the effects that component placements
 * apply to it, and the per-stat totals built from those effects. It keeps two separate sets, live
 * and preview, chosen by a preview flag, so a candidate layout can be evaluated without disturbing
 * the live one. Callers feed effects in through ApplyComponentEffect and then call
 * CalculateAllEffects (or CalculateEffect) to fold them into the calc or preview fields.
 * ResetEffects and ResetPreview empty one list and recompute, which zeroes that set's fields.
 * Loading, drawing, effect intake and clicks first compare the computing feature level with
 * unlockLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainframeCell : MonoBehaviour
{
    public GameManager GM;
    public int x_coord;
    public int y_coord;
    public int unlockLevel;
    public Component component;
    public Component previewComponent;
    [SerializeField] Image bg;
    [SerializeField] Image glow;
    [SerializeField] Image componentImage;
    [SerializeField] Image typeImage;
    [SerializeField] TMP_Text unlockText;
    /// <summary>
    /// Live effects for this cell; not serialized, so they exist only at runtime and are rebuilt
    /// through ApplyComponentEffect.
    /// </summary>
    [System.NonSerialized] public List<ComponentEffect> effects = new List<ComponentEffect>(); 
    [System.NonSerialized] public List<ComponentEffect> previewEffects = new List<ComponentEffect>(); 
    public float calcHeat; // These variables have to live inside the cells because we need to identify exactly where the changes happened
    public float calcPowerGen;
    public float calcPowerUsed;
    public float calcRam;
    public float calcStorage;
    public float calcCompute;
    /// <summary>
    /// Preview counterparts of the calc fields, written only when CalculateEffect runs with preview
    /// set.
    /// </summary>
    public float previewHeat;
    public float previewPowerGen;
    public float previewPowerUsed;
    public float previewRam;
    public float previewStorage;
    public float previewCompute;
    public Sprite locked;
    /// <summary>
    /// Scales one component's raw contribution by the player's perks and the global component
    /// bonus, then stores it as an effect; locked cells drop it. Example with only the quality perk
    /// active: amount 10, quality 4 and perk value 1.05 give 10 × (1 + 0.05 × 4) = 12, which is
    /// then multiplied by componentPowerBonus.
    /// </summary>
    public void ApplyComponentEffect(ComponentType compType, ModType modType, float amount, int compID, bool preview)
    {
        if (GM.computingMgr.computingFeature.level < unlockLevel)
        {
            return;
        }
        // Index 1 is read as quality and index 2 as the log count, so the list must hold at least
        // three entries.
        List<int> qualityLog = GM.player.computing.GetComponentMetrics(compID);
        int quality = qualityLog[1];
        int log = qualityLog[2];

        // Apply perks
        ComputeUpgrade temp = GM.player.computing.GetUpgrade(1000);
        // The log perk needs a count above the upgrade's logBase and at least one level; its bonus
        // takes the natural log of the count, so growth slows as the count rises.
        if (log > temp.GetData().logBase && temp.level > 0)
        {
            amount *= temp.GetLogBonus(Mathf.Log(log));
        }
        
        temp = GM.player.computing.GetUpgrade(150);
        // Needs quality 3 or more, and multiplies the perk's excess over 1 by quality instead of
        // applying it once.
        if (quality >= 3 && temp.level > 0)
        {
            amount *= 1f + (temp.GetValue() - 1f) * quality;
        }
        // Applied after both perks, so it scales the already boosted amount.
        amount *= (float)GM.computingMgr.componentPowerBonus;

        
        // New effect
        ComponentEffect newEffect = new ComponentEffect(compType, amount, 0, compID, modType);
        // Apply component effect to preview or actual calculator
        if (preview == true)
        {
            previewEffects.Add(newEffect);
        }
        else
        {
            effects.Add(newEffect);
        }
    }
    public void CalculateAllEffects(bool preview)
    {
        CalculateEffect(ComponentType.power, preview);
        CalculateEffect(ComponentType.ram, preview);
        CalculateEffect(ComponentType.storage, preview);
        CalculateEffect(ComponentType.production, preview);
        CalculateEffect(ComponentType.heat, preview);
    }
    /// <summary>
    /// Folds every effect of one stat type into this cell's total in a fixed order: sum the flats
    /// split by sign, multiply both sums by each mult, then apply that stat's global bonus. Example
    /// for heat: flats +10, +5 and −4 with one mult of 2 give pos 30 and neg 8; with both heat
    /// bonuses at 1 the heat is 22.
    /// </summary>
    public float CalculateEffect(ComponentType type, bool preview)
    {
        List<ComponentEffect> effectList;
        if (preview == true)
        {
            effectList = previewEffects;
        }
        else
        {
            effectList = effects;
        }
        // Gains and drains are summed apart so that each can take a different global bonus below.
        float posAmount = 0f;
        float negAmount = 0f;
        // First pass is flat bonus
        foreach(ComponentEffect effect in effectList)
        {
            if (effect.effectType == type && effect.modType == ModType.flat)
            {
                if (effect.amount > 0)
                {
                    posAmount += effect.amount;
                }
                else
                {
                    negAmount += Mathf.Abs(effect.amount);
                }
            }
        }
        // First stage mult/divide
        foreach(ComponentEffect effect in effectList)
        {
            // Mults scale both sums alike, so 0.5 halves gains and drains; with no flats the sums
            // stay zero.
            if (effect.effectType == type && effect.modType == ModType.mult)
            {
                posAmount *= effect.amount;
                negAmount *= effect.amount;
            }
        }
        // Now we can handle global bonuses
        switch(type)
        {
            case ComponentType.heat:
                // Heat generation is divided and cooling multiplied, so a larger bonus lowers heat
                // from both sides; the result is clamped at zero and returned here, so heat never
                // comes back negative.
                if (posAmount > 0) posAmount /= GM.computingMgr.globalHeatGenBonus;
                if (negAmount > 0) negAmount *= GM.computingMgr.globalHeatCoolBonus;
                if (preview == true)
                {
                    previewHeat = posAmount - negAmount;
                    if (previewHeat < 0)
                    {
                        previewHeat = 0;
                    }
                    return previewHeat;
                }
                else
                {
                    calcHeat = posAmount - negAmount;
                    if (calcHeat < 0)
                    {
                        calcHeat = 0;
                    }
                    return calcHeat;
                }
            case ComponentType.power:
                // Generation is multiplied and use divided by their bonuses; both are stored, and
                // their difference is returned at the end.
                if (posAmount > 0) posAmount *= GM.computingMgr.globalPowerGenBonus;
                if (negAmount > 0) negAmount /= GM.computingMgr.globalPowerUseBonus;
                if (preview == true)
                {
                    previewPowerGen = posAmount;
                    previewPowerUsed = negAmount;
                }
                else
                {
                    calcPowerGen = posAmount;
                    calcPowerUsed = negAmount;
                }
                break;
            case ComponentType.ram:
                // For ram, storage and production only the positive sum is boosted and stored;
                // negative flats still lower the returned value but not the stored field.
                posAmount *= GM.computingMgr.globalRamBonus;
                if (preview == true)
                {
                    previewRam = posAmount;
                }
                else
                {
                    calcRam = posAmount;
                }
                break;
            case ComponentType.storage:
                posAmount *= GM.computingMgr.globalStorageBonus;
                if (preview == true)
                {
                    previewStorage = posAmount;
                }
                else
                {
                    calcStorage = posAmount;
                }
                break;
            case ComponentType.production:
                posAmount *= (float)GM.computingMgr.globalComputeBonus;
                if (preview == true)
                {
                    previewCompute = posAmount;
                }
                else
                {
                    calcCompute = posAmount;
                }
                break;
        }
        
        return posAmount - negAmount; // Amount of this effect type this single cell has
    }
    /// <summary>
    /// All three Enable methods share one glow image and differ only in colour, so one glow state
    /// shows at a time.
    /// </summary>
    public void DisableGlow()
    {
        glow.gameObject.SetActive(false);
    }
    public void EnableEffectedGlow()
    {
        glow.gameObject.SetActive(true);
        glow.color = MyColors.legendary;
    }
    public void EnableSelectedGlow()
    {
        glow.gameObject.SetActive(true);
        glow.color = MyColors.uber;
    }
    public void EnableSwapGlow()
    {
        glow.gameObject.SetActive(true);
        glow.color = MyColors.epic;
    }
    /// <summary>
    /// Rebuilds component from the player's saved layout at this cell's coordinates, then redraws;
    /// a locked cell only clears component.
    /// </summary>
    public void LoadComponent()
    {
        if (GM.computingMgr.computingFeature.level < unlockLevel)
        {
            component = null;
            return;
        }
        var temp = GM.player.computing.GetLoadedComponent(x_coord, y_coord);
        if (temp == null)
        {
            component = null;
        }
        else
        {
            component = new Component(temp.id, 0);
        }
        SetState();
    }
    public void RemoveComponent()
    {
        component = null;
        SetState();
    }
    /// <summary>
    /// Recalculating with an empty list writes zero into all six calc fields, so totals from the
    /// previous layout don't linger.
    /// </summary>
    public void ResetEffects()
    {
        effects.Clear();
        CalculateAllEffects(false);
    }
    public void ResetPreview()
    {
        previewEffects.Clear();
        CalculateAllEffects(true);
    }
    /// <summary>
    /// Locked cells show the locked sprite, empty unlocked cells the empty frame, and filled cells
    /// the component icon plus a stat-type badge unless the player hides badges.
    /// </summary>
    public void SetState()
    {
        if (GM.computingMgr.computingFeature.level >= unlockLevel)
        {
            unlockText.text = "";
            if (component == null)
            {
                bg.sprite = GM.computingMgr.mainframeEmpty;
                componentImage.gameObject.SetActive(false);
                typeImage.gameObject.SetActive(false);
            }
            else
            {
                bg.sprite = GM.computingMgr.mainframeFull;
                componentImage.gameObject.SetActive(true);
                // The icon is looked up by component id; an id of 12 loads
                // Icons/UI/computing/components/12.
                componentImage.sprite = Resources.Load<Sprite>("Icons/UI/computing/components/" + component.id);
                if (GM.player.computing.hideMainframeType == true)
                {
                    typeImage.gameObject.SetActive(false);
                }
                else
                {
                    typeImage.gameObject.SetActive(true);
                    if (component.GetData().type == ComponentType.production)
                    {
                        typeImage.sprite = CustomFunx.GetResourceSprite(ResourceType.compute); // Cause resource text font doesn't have the compute symbol
                    }
                    else
                    {
                        // Other types load a sprite named after the enum value, so each of them
                        // needs a matching file in this folder.
                        typeImage.sprite = Resources.Load<Sprite>("Icons/UI/computing/" + component.GetData().type);
                    }
                }
            }
        }
        else
        {
            bg.sprite = locked;
            typeImage.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Locked cells ignore clicks; in swap mode the click goes to swap selection instead of opening
    /// details.
    /// </summary>
    public void SelectCell()
    {
        if (GM.computingMgr.computingFeature.level < unlockLevel)
        {
            return;
        }
        if (GM.computingMgr.swapMode == true)
        {
            GM.computingMgr.SelectSwapCell(this);
            return;
        }
        GM.computingMgr.ShowCellDetails(this);
    }
    /// <summary>
    /// Routes the same way as SelectCell, but outside swap mode it also opens the install panel
    /// right after the details.
    /// </summary>
    public void StraightToReplace()
    {
        if (GM.computingMgr.computingFeature.level < unlockLevel)
        {
            return;
        }
        if (GM.computingMgr.swapMode == true)
        {
            GM.computingMgr.SelectSwapCell(this);
            return;
        }
        GM.computingMgr.ShowCellDetails(this);
        GM.computingMgr.ShowInstallComponentPanel(this);
    }
}
