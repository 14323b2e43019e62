/*
 * A healing tent that takes part in combat as a Character, summoned by a hero and sharing the
 * summoner's id. Its heal strength is set at creation from the given strength times a party
 * passive bonus. Boosts (at most five, each ×1.1 and refreshing the duration) and talents can
 * raise it later. DecrementTimer counts the remaining duration down.
 */
using System;
using UnityEngine;

[Serializable]
public class MedicalTent : Character
{
    public int level;
    public int timesBoosted;
    public double healStrength;
    public float durationMax;
    public float durationRemaining;

    public MedicalTent()
    {
    }

    public MedicalTent(GameManager GM, Hero summoner, double healStrength, int level)
    {
        id = summoner.id;
        type = CombatantType.MedicTent;
        name = "Medical Tent";
        this.level = level;
        this.healStrength = healStrength * GM.adventureMgr.adventureParty.GetPassiveBonus(18, 2, null);
        // Lasts 90 plus 10 per level; for example, level 3 gives 120.
        durationMax = 90 + 10 * level;
        durationRemaining = durationMax;
    }

    public void BoostTent(GameManager GM)
    {
        // After five boosts, further calls do nothing, so boosts add at most 1.1^5 ≈ 1.61×
        // strength.
        if (timesBoosted >= 5)
        {
            return;
        }
        timesBoosted++;
        healStrength *= 1.1;
        durationRemaining = durationMax;
        GetBattleHelperSlot(GM.exploreUI).UpdateBoost();
    }

    public void DecrementTimer(float amount)
    {
        durationRemaining -= amount;
    }

    public void TalentIncrease(double mult)
    {
        healStrength *= mult;
    }

    // the owner heals a hero in the tent, restoring a share of their max hp
    public void UseTent(GameManager GM, Hero target, ExploreUI exploreUI)
    {
        // RestoreHpPercent returns the amount healed, and a heal of zero, such as on a full-HP
        // hero, shows nothing.
        double amount = target.RestoreHpPercent(healStrength);
        if (amount > 0)
        {
            exploreUI.HealCharacter(target, amount);
        }
    }
}
