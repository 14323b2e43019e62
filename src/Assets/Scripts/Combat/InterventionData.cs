/*
 * Builds an intervention's static definition from its id with a switch. It sets the display name,
 * a description template, the cost in intervention points, and a base duration and cooldown in the
 * same units the timers count down in. The bonuses list holds the multipliers that fill the
 * description's placeholders in order. Ids outside the switch, such as 7 and 9, keep the defaults:
 * a null name, zero cost and timings, and no bonuses.
 */
using System.Collections.Generic;

public class InterventionData
{
    public int id;
    public string name;
    public string desc; //{0}, {1} are filled with the current bonuses
    public int cost;
    public float baseDuration;
    public float baseCooldown;
    /// <summary>
    /// Entry i fills placeholder {i} in desc and is what Intervention.GetBonus(i) scales.
    /// </summary>
    public List<float> bonuses = new List<float>();

    public InterventionData(int id)
    {
        this.id = id;
        switch (id)
        {
            case 1:
                name = "Divine Rescue";
                desc = "Revives fallen heroes, fully heals the living and halves every hero's death count.";
                // A base duration of 0 means Cast leaves the active timer at 0, so the cooldown
                // starts draining at once.
                cost = 3; baseDuration = 0; baseCooldown = 1800;
                break;
            case 2:
                name = "Initium Window";
                desc = "Exploration is {0} faster and no random events get in the way.";
                cost = 2; baseDuration = 600; baseCooldown = 3600;
                bonuses.Add(2f);
                break;
            case 3:
                name = "Stone Skin";
                desc = "Heroes start each battle fully healed and have {0} toughness, spirit and HP.";
                cost = 2; baseDuration = 900; baseCooldown = 3600;
                bonuses.Add(1.5f);
                break;
            case 4:
                name = "Wisdom Rain";
                desc = "Heroes and classes gain {0} XP.";
                cost = 3; baseDuration = 900; baseCooldown = 5400;
                bonuses.Add(2f);
                break;
            case 5:
                name = "Purity Ward";
                desc = "Harmful status effects are {0} less likely to land on your heroes.";
                cost = 1; baseDuration = 600; baseCooldown = 2400;
                bonuses.Add(2f);
                break;
            case 6:
                name = "Clairvoyance";
                // There is no bonus entry, so the description has no placeholder to fill.
                desc = "Every dungeon room you enter reveals the rooms around it.";
                cost = 2; baseDuration = 1200; baseCooldown = 3600;
                break;
            case 8:
                name = "Fortune's Favor";
                desc = "Enemies drop {0} more loot and maps are explored {1} faster.";
                cost = 3; baseDuration = 900; baseCooldown = 5400;
                // There are two entries, one for {0} and one for {1} in the description.
                bonuses.Add(1.5f);
                bonuses.Add(1.25f);
                break;
            case 10:
                name = "Call of the Wild";
                desc = "A wild animal joins the fight at your side.";
                cost = 1; baseDuration = 0; baseCooldown = 900;
                break;
            case 11:
                name = "Righteous Fury";
                desc = "Heroes deal {0} damage.";
                cost = 2; baseDuration = 900; baseCooldown = 3600;
                bonuses.Add(1.5f);
                break;
        }
    }
}
