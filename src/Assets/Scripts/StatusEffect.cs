/*
 * Tracks one status on a combatant as a float stack count. AddStack raises it up to 25,
 * ConsumeStack lowers it to no less than 0, and DegenerateStack wears it off per tick, scaled by
 * duration and mult. GetEffect turns the stacks into a multiplier or chance, with the formula
 * picked by the effect and a mode number, and gives 1 when no stacks remain. When an effect is
 * built through the main constructor, ResolveRandom replaces a random placeholder with a concrete
 * effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StatusEffect
{
    public StatusEffects statusEffect;
    public float stacks;
    public float duration = 1; // how fast the stacks wear off, raised by the bearer's resistance
    public float mult = 1; // mulletude match-up between imposer and bearer, also speeds up the wear off
    public double chanceToHave = 1;

    /// <summary>
    /// These are the base decay rate that duration and mult scale, and the stack ceiling that
    /// AddStack enforces.
    /// </summary>
    private const float stacksLostPerSecond = 0.1f;
    private const float maxStacks = 25f;

    public StatusEffect()
    {
    }

    public StatusEffect(StatusEffects effect, float stacks, float duration = 1, float mult = 1)
    {
        // Random kinds are resolved here, once, so an effect built this way always holds a
        // concrete kind. The copy constructor keeps whatever the source holds.
        statusEffect = ResolveRandom(effect);
        this.stacks = stacks;
        this.duration = duration;
        this.mult = mult;
    }

    public StatusEffect(StatusEffect other)
    {
        statusEffect = other.statusEffect;
        stacks = other.stacks;
        duration = other.duration;
        mult = other.mult;
        chanceToHave = other.chanceToHave;
    }

    public static StatusEffects ResolveRandom(StatusEffects effect)
    {
        // The lists are rebuilt on each call, and Random.Range excludes its upper bound, so every
        // entry is equally likely. With random, both lists are joined, giving each of the 26
        // effects a 1 in 26 chance.
        List<StatusEffects> positives = new List<StatusEffects>() { StatusEffects.awesomified, StatusEffects.barrier, StatusEffects.blessed, StatusEffects.haste, StatusEffects.inspired, StatusEffects.lure, StatusEffects.regen, StatusEffects.sharpsight, StatusEffects.thorns };
        List<StatusEffects> negatives = new List<StatusEffects>() { StatusEffects.berzerk, StatusEffects.bleed, StatusEffects.blind, StatusEffects.burn, StatusEffects.confused, StatusEffects.dazed, StatusEffects.fear, StatusEffects.frozen, StatusEffects.inept, StatusEffects.jinxed, StatusEffects.poison, StatusEffects.seal, StatusEffects.sleep, StatusEffects.slow, StatusEffects.stoned, StatusEffects.stupidified, StatusEffects.unbalanced };
        switch (effect)
        {
            case StatusEffects.randomPositive:
                return positives[UnityEngine.Random.Range(0, positives.Count)];
            case StatusEffects.randomNegative:
                return negatives[UnityEngine.Random.Range(0, negatives.Count)];
            case StatusEffects.random:
                positives.AddRange(negatives);
                return positives[UnityEngine.Random.Range(0, positives.Count)];
        }
        // Any effect that is not a random kind is returned unchanged.
        return effect;
    }

    public void AddStack(float amount)
    {
        stacks += amount;
        // For example, 20 stacks plus 10 ends at 25.
        if (stacks > maxStacks)
        {
            stacks = maxStacks;
        }
    }

    public void ClearEffect()
    {
        stacks = 0;
    }

    public void ConsumeStack(float amount)
    {
        stacks -= amount;
        // Unlike DegenerateStack, this floors stacks at 0.
        if (stacks < 0)
        {
            stacks = 0;
        }
    }

    public void DegenerateStack(float tick)
    {
        // There is no floor here, so stacks can go below zero, which GetEffect treats as no
        // effect. One second with duration 2 and mult 1.5 removes 0.1 × 2 × 1.5 = 0.3 stacks.
        stacks -= tick * stacksLostPerSecond * duration * mult;
    }

    // returns the combat multiplier (or trigger chance) this status gives for the given use
    public float GetEffect(int mode)
    {
        if (stacks <= 0)
        {
            return 1;
        }
        // Power grows with the square root of stacks: 4 stacks give 0.3, and the 25-stack cap
        // gives 0.75, so 1 + power tops out at 1.75.
        float power = 0.15f * Mathf.Sqrt(stacks);

        switch (statusEffect)
        {
            // chances
            case StatusEffects.blessed:
            case StatusEffects.jinxed:
            case StatusEffects.confused:
            case StatusEffects.fear:
            case StatusEffects.lure:
                // 1 - 1/(1 + power) rises from 0 toward 1: about 0.23 at 4 stacks and about 0.43
                // at the cap. Any other mode breaks out to the reducing formula at the end.
                if (mode == 0)
                {
                    return 1 - 1 / (1 + power);
                }
                break;
            case StatusEffects.dazed:
                if (mode == 0)
                {
                    return 1 - 1 / (1 + power);
                }
                if (mode == 3)
                {
                    return 1 + power;
                }
                break;
            case StatusEffects.seal:
                if (mode == 1)
                {
                    return 1 - 1 / (1 + power);
                }
                break;
            // damage over time, share of max hp per second
            case StatusEffects.poison:
            case StatusEffects.burn:
            case StatusEffects.bleed:
                if (mode == 0)
                {
                    // This grows far more slowly than power: 1.008 at 4 stacks and 1.02 at 25.
                    return 1 + 0.004f * Mathf.Sqrt(stacks);
                }
                if (mode == 2)
                {
                    return 1 + power;
                }
                break;
            case StatusEffects.thorns:
                // Ignores the mode and reaches the 0.9 cap at 18 stacks.
                return Mathf.Min(0.05f * stacks, 0.9f); // share of the damage sent back
            case StatusEffects.stoned:
            case StatusEffects.unbalanced:
                if (mode == 2)
                {
                    return 1 + power;
                }
                break;
            case StatusEffects.sleep:
                // Below one stack, or in any other mode, sleep falls through to the reducing
                // formula.
                if (mode == 0 && stacks >= 1)
                {
                    return 0.1f;
                }
                break;
            case StatusEffects.haste:
            case StatusEffects.inspired:
            case StatusEffects.regen:
            case StatusEffects.sharpsight:
            case StatusEffects.awesomified:
            case StatusEffects.berzerk:
                // These effects give 1 + power in every mode.
                return 1 + power;
        }

        // Fallback for every other effect or mode, including barrier, which has no case. For
        // example, 1/(1 + power) is about 0.77 at 4 stacks.
        return 1 / (1 + power);
    }

    public string GetToolTipDisplayText()
    {
        // Stacks are shown with one decimal, e.g. 3 stacks appear as "(3.0 stacks)" after the
        // display name.
        return DisplayConversions.GetStatusDisplayText(statusEffect) + " (" + stacks.ToString("n1") + " stacks)";
    }

    public bool IsPositive()
    {
        // Matches the positive list in ResolveRandom plus randomPositive; random and
        // randomNegative count as not positive.
        switch (statusEffect)
        {
            case StatusEffects.awesomified:
            case StatusEffects.barrier:
            case StatusEffects.blessed:
            case StatusEffects.haste:
            case StatusEffects.inspired:
            case StatusEffects.lure:
            case StatusEffects.regen:
            case StatusEffects.sharpsight:
            case StatusEffects.thorns:
            case StatusEffects.randomPositive:
                return true;
        }
        return false;
    }
}
