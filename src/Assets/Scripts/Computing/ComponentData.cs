/*
 * Builds a mainframe component's whole definition from its numeric id. The hundreds digit picks
 * one of six kinds, and the remainder picks the tier, which scales every effect and the chip cost.
 * The constructor fills the name, description, unlock level, effect list and cost in one pass, and
 * the other methods only read those fields. GetTrueCost turns the base chip cost into the price
 * after the player's global component-cost modifier. The two image methods load sprites keyed on
 * the id or on an effect's pattern number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// mainframe components; ids are type * 100 + tier (100s power, 200s heat, 300s production, 400s ram, 500s storage, 600s utility)
public class ComponentData
{
    /// <summary>
    /// Holds kind and tier together, e.g. 304 is kind 3 at tier 4; GetImage also keys its sprite
    /// path on it.
    /// </summary>
    public int id;
    public string name;
    public string desc;
    public ComponentType type;
    public int unlockLevel;
    public List<Resource> cost = new List<Resource>();
    public List<ComponentEffect> effects = new List<ComponentEffect>();

    /// <summary>
    /// Indexed by tier for every kind except utility, so only tiers 0 to 7 have names; utilities
    /// use fixed names instead.
    /// </summary>
    private static readonly string[] tierNames = { "Busted", "Basic", "Decent", "Sturdy", "Shiny", "Quantum", "Mythic", "Omega" };

    public ComponentData(int id)
    {
        this.id = id;
        // Everything below scales with step = tier + 1, so tier 0 still gives non-zero effects.
        // Example 304: tier 4, step 5, giving production 25, heat 15 and power -20.
        int tier = id % 100;
        int step = tier + 1;
        // Picks the chip resource by its offset from chip1, so it relies on the chip types
        // following chip1 in order; every tier from 9 up uses the chip at offset 9.
        ResourceType chip = (ResourceType)((int)ResourceType.chip1 + Math.Min(tier, 9));
        unlockLevel = new Computing().GetChipUnlockLevel(tier); //a component opens with the chip it is made of

        // Integer division takes the kind from the hundreds digit; an id such as 1250 is kind 12
        // and falls to the default case.
        switch (id / 100)
        {
            case 1:
                type = ComponentType.power;
                name = tierNames[tier] + " Power Supply";
                desc = "Makes power for the mainframe, and a bit of heat while it's at it.";
                effects.Add(new ComponentEffect(ComponentType.power, 10 * step, 0, id));
                effects.Add(new ComponentEffect(ComponentType.heat, 2 * step, 0, id));
                break;
            case 2:
                type = ComponentType.heat;
                name = tierNames[tier] + " Cooling Fan";
                desc = "Cools its own cell and blows some of the cold at the cells next to it.";
                effects.Add(new ComponentEffect(ComponentType.heat, -8 * step, 0, id));
                effects.Add(new ComponentEffect(ComponentType.heat, -3 * step, 100, id));
                effects.Add(new ComponentEffect(ComponentType.power, -2 * step, 0, id));
                break;
            case 3:
                type = ComponentType.production;
                name = tierNames[tier] + " Processor";
                desc = "Crunches numbers to make compute.  Hungry for power and runs hot.";
                effects.Add(new ComponentEffect(ComponentType.production, 5 * step, 0, id));
                effects.Add(new ComponentEffect(ComponentType.heat, 3 * step, 0, id));
                effects.Add(new ComponentEffect(ComponentType.power, -4 * step, 0, id));
                break;
            case 4:
                type = ComponentType.ram;
                name = tierNames[tier] + " Memory Stick";
                desc = "Gives the mainframe more memory to think with.";
                effects.Add(new ComponentEffect(ComponentType.ram, 8 * step, 0, id));
                effects.Add(new ComponentEffect(ComponentType.power, -1 * step, 0, id));
                break;
            case 5:
                type = ComponentType.storage;
                name = tierNames[tier] + " Storage Drive";
                desc = "Somewhere to keep all that compute.";
                effects.Add(new ComponentEffect(ComponentType.storage, 100 * step, 0, id));
                effects.Add(new ComponentEffect(ComponentType.power, -1 * step, 0, id));
                break;
            case 6:
                type = ComponentType.utility;
                // Utilities replace the chip-based unlock level set above: tier 0 opens at level
                // 8, tier 1 at 12, tier 2 at 16.
                unlockLevel = 8 + tier * 4;
                // Tiers 0 and 1 each have their own utility; every higher tier becomes a Power
                // Conduit.
                switch (tier)
                {
                    case 0:
                        name = "Overclocker";
                        desc = "Pushes the processors in the neighbouring cells a little harder.";
                        // Utilities carry the only effects marked ModType.mult; every other effect
                        // here leaves that argument out.
                        effects.Add(new ComponentEffect(ComponentType.production, 1.1f, 100, id, ModType.mult));
                        break;
                    case 1:
                        name = "Heat Sink";
                        desc = "Soaks up heat from every cell around it.";
                        effects.Add(new ComponentEffect(ComponentType.heat, .9f, 300, id, ModType.mult));
                        break;
                    default:
                        name = "Power Conduit";
                        desc = "Boosts the power made along its row and column.";
                        effects.Add(new ComponentEffect(ComponentType.power, 1.1f, 400, id, ModType.mult));
                        break;
                }
                // Every utility also draws power on top of its multiplier, e.g. 15 at tier 2.
                effects.Add(new ComponentEffect(ComponentType.power, -5 * step, 0, id));
                break;
            // Unknown kinds return before the cost is added, leaving an empty name, description,
            // effect list and cost.
            default:
                name = "";
                desc = "";
                return;
        }

        // Cost doubles per tier: tier 0 costs 10 chips and tier 4 costs 160.
        cost.Add(new Resource(chip, 10 * Math.Pow(2, tier)));
    }

    public Sprite GetImage()
    {
        // Resources.Load returns null when no sprite sits at that path, so each id in use needs an
        // icon named after it.
        return Resources.Load<Sprite>("Icons/UI/computing/components/" + id.ToString());
    }

    //the picture of the cells this component reaches beyond its own, or null if it only affects its own cell
    public Sprite GetPatternImage()
    {
        // The first effect with a non-zero pattern decides the image; later effects are not
        // checked.
        foreach (ComponentEffect effect in effects)
        {
            if (effect.applicationPattern > 0)
                return Resources.Load<Sprite>("Icons/UI/computing/patterns/" + effect.applicationPattern.ToString());
        }
        return null;
    }

    public List<Resource> GetTrueCost(GameManager GM)
    {
        // Fetched once and shared by every cost line; a larger value makes components cheaper.
        double reduction = GM.GetGlobalModValue(GlobalModTypes.compComponentCost, true, ModType.mult);
        List<Resource> trueCost = new List<Resource>();
        foreach (Resource res in cost)
        {
            // Divides and rounds up, so a cost is never fractional: 160 with a 1.5 modifier
            // becomes 107. New Resource objects are built, so the base cost list keeps its
            // amounts.
            trueCost.Add(new Resource(res.type, Math.Ceiling(res.amount / reduction)));
        }
        return trueCost;
    }
}
