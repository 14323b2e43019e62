/*
 * A serializable saved set of skill ids for a hero, padded with 0 for empty entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillLoadout
{
    public int loadoutSlot;
    public List<int> skillID = new List<int>() { 0, 0, 0, 0, 0 };

    public SkillLoadout()
    {
    }

    public SkillLoadout(int loadoutSlot)
    {
        this.loadoutSlot = loadoutSlot;
    }

    // stores the hero's equipped skills (all but the default class skill) in this loadout
    public void AddSkillLoadoutToSlot(Hero hero)
    {
        skillID = new List<int>();
        // Starts at 1, so equipped entry 0 is left out.
        for (int i = 1; i < hero.equippedSkills.Count; i++)
        {
            skillID.Add(hero.equippedSkills[i].id);
        }
        // Pads to at least five entries, and a hero with more equipped skills stores more than
        // five.
        while (skillID.Count < 5)
        {
            skillID.Add(0);
        }
        // Adds the loadout to the hero's list only once; the check compares by reference, since
        // the class doesn't override Equals.
        if (!hero.skillLoadouts.Contains(this))
        {
            hero.skillLoadouts.Add(this);
        }
    }
}
