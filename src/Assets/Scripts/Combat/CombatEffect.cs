using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class CombatEffect
{
    public int targets; //how many targets (pass -1 for All)
    public EffectSource effectSource; //this one is to set the right bonus scaling between "from skill", "from an item", and "from a roamer"
    public CombatEffectType effectType; //the actual effect that you're trying to inflict
    public TargetType effectTargetType;
    public Element element; //skill element used for later
    public double baseEffect; //magnitude for effect, duh
    public double baseEffect2; //if necessary, a 2nd value :)
    public Buff buff;

    public StatusEffects statusEffToApply;
    public bool carryOverTargets = true;
    public bool replicationExempt;
    public float delay; //This is just a function of the training time for some skills. Used in award UI

    public CombatEffect() { }

    public CombatEffect(CombatEffectType eff, TargetType tgtType, double effAmt, int tgts, float initialDelay = 0, bool carryOver = true, bool exempt = false)
    {
        effectType = eff;
        effectTargetType = tgtType;
        baseEffect = effAmt;
        targets = tgts;
        delay = initialDelay;
        carryOverTargets = carryOver;
        replicationExempt = exempt;
    }

    public CombatEffect(CombatEffectType eff, TargetType tgtType, int tgts, StatusEffects statusEffToApply, float stacks, float successChance, float initialDelay = 0, bool carryOver = true, bool exempt = false)
    {
        this.effectType = eff;
        this.effectTargetType = tgtType;
        this.targets = tgts;
        this.statusEffToApply = statusEffToApply;
        this.baseEffect = stacks;
        this.baseEffect2 = successChance;
        this.delay = initialDelay;
        this.carryOverTargets = carryOver;
        this.replicationExempt = exempt;
    }

    public void AddBuff(Buff buff)
    {
        this.buff = buff.DuplicateBuff();
    }
}
