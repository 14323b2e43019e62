    /*
     * Holds one modifier of a global mod type with an amount, a remaining time or battle count, a
     * source and a display style. Callers tick it with DecrementTime, extend it with
     * BoostDuration, merge copies with StackBuff, or reroll its type for the GameManager's player.
     */
    using System;
    using UnityEngine;
    using TMPro;
    using UnityEngine.UI;

[Serializable]
public class Buff {
        public Buff(GlobalModTypes type, double amount, float duration, int battles, EffectSource source = EffectSource.Event, UpgradeDisplayType display = UpgradeDisplayType.xMultiplier)
        {
            this.buff = type;
            this.modAmount = amount;
            this.buffDuration = duration;
            this.buffSource = source;
            this.battlesRemaining = battles;
            this.displayType = display;
        }

public Buff()
{
}

/// <summary>
/// Adds the flat boost, then multiplies, for whichever of time or battles is above zero: 10 s with
/// flat 2 and mult 1.5 gives 18 s. Battles go through Convert.ToInt32, so 3 × 1.5 = 4.5 rounds to
/// 4.
/// </summary>
public void BoostDuration(float multBoost, float flatBoost = 0)
    {
        if (this.buffDuration > 0f)
        {
            this.buffDuration += flatBoost;
            this.buffDuration *= multBoost;
        }
        if (this.battlesRemaining > 0)
        {
            this.battlesRemaining += Convert.ToInt32(flatBoost);
            this.battlesRemaining = Convert.ToInt32((float)this.battlesRemaining * multBoost);
        }
    }

    public void DecrementTime(float duration)
    {
        this.buffDuration -= duration;
    }

    public Buff DuplicateBuff()
    {
        return new Buff(this.buff, this.modAmount, this.buffDuration, this.battlesRemaining, this.buffSource, this.displayType);
    }

    public void RandomBonus(GameManager GM, bool combat = true, bool stats = true)
    {
        this.buff = CustomFunx.GetRandomModifier(GM.player, combat, stats, false, false, false);
    }

    public void RandomBuff(GameManager GM, bool positive, double boost, bool combat = true, bool stats = true)
    {
        this.buff = CustomFunx.GetRandomModifier(GM.player, combat, stats, false, false, false);
        // An amount already set is kept, and only a zero amount gets a random roll.
        if (this.modAmount != 0.0)
        {
            return;
        }
        if (positive)
        {
            this.modAmount = CustomFunx.GetRandomNumber(1.08, 1.18 * Math.Pow(boost, 0.3));
            return;
        }
        this.modAmount = CustomFunx.GetRandomNumber(0.88, 0.94);
    }

    public void StackBuff(Buff stackedBuff)
    {
        // Amounts are averaged, not added: 1.2 with 1.1 gives 1.15. A battle-counted buff adds the
        // other's battles; otherwise it adds two thirds of the other's time.
        this.modAmount = (this.modAmount + stackedBuff.modAmount) / 2.0;
        if (this.battlesRemaining > 0)
        {
            this.battlesRemaining += stackedBuff.battlesRemaining;
            return;
        }
        this.buffDuration += stackedBuff.buffDuration * 0.667f;
    }

    public GlobalModTypes buff;
    public double modAmount;
    public float buffDuration;
    public int battlesRemaining;
    public EffectSource buffSource;
    public UpgradeDisplayType displayType = UpgradeDisplayType.xMultiplier;
}
