/*
 * Pure data for one dungeon event choice, with no logic. It holds the prompt texts and result
 * texts for success, neutral and fail, a consequence list for each outcome, status effects and
 * buffs for heroes and enemies, timing values, and the base chances next to their calculated
 * versions.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DungeonChoice
{
    //Descriptions
    public List<string> choiceDesc = new List<string>();
    public List<string> successResultDesc = new List<string>();
    public List<string> neutralResultDesc = new List<string>();
    public List<string> failResultDesc = new List<string>();
    public bool afterCombatMessage;
    public string afterCombatMessageContent;

    //Outcomes
    public List<Consequences> posConsequence = new List<Consequences>();
    public List<Consequences> neutralConsequence = new List<Consequences>();
    public List<Consequences> negConsequence = new List<Consequences>();
    /// <summary>
    /// Three entries by default, the same count as the three outcome groups.
    /// </summary>
    public List<bool> preserveEvent = new List<bool> { false, false, false };
    public List<Hero> affectedHeroes = new List<Hero>();
    public List<StatusEffect> heroStatusEffects = new List<StatusEffect>();
    public List<StatusEffect> enemyStatusEffects = new List<StatusEffect>();
    public List<Buff> heroBuffs = new List<Buff>();
    public List<Buff> enemyBuffs = new List<Buff>();
    /// <summary>
    /// Three entries by default, all 1.
    /// </summary>
    public List<double> enemyStrength = new List<double> { 1, 1, 1 };
    public double damageValue;
    public double auxValue;
    public float ambushTime;
    public float surpriseTime;

    //Chances
    public Stats statCheck;
    public float successChance;
    public float failChance;
    /// <summary>
    /// The calculated chances are doubles, kept apart from the float base chances above.
    /// </summary>
    public double calcSuccessChance;
    public double calcFailChance;
    public float trueFailChance;
}
