/*
 * A summoned banner that gives the party a timed bonus to one modifier type, picked at random from
 * those the summoner's class level unlocks. The constructor rolls the type, a percentage and a
 * duration. It then registers a matching Buff on the player right away, so the bonus applies from
 * creation. durationRemaining is tracked here separately through DecrementTimer and ResetDuration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Banner : Character
{
    public int level;
    public GlobalModTypes bonusType;
    public double bonusAmount;
    public float durationMax;
    public float durationRemaining;

    public Banner()
    {
    }

    public Banner(Hero summoner, GameManager GM, double bonus)
    {
        id = summoner.id;
        type = CombatantType.Banner;
        int classLevel = Math.Max(1, Math.Min(summoner.currentClass.level, 10));
        bonus *= GM.adventureMgr.adventureParty.GetPassiveBonus(18, 2, null);

        // Class levels 1 and 2 offer only the two regular mods; each later threshold adds one, up
        // to eight at level 10.
        List<GlobalModTypes> possMods = new List<GlobalModTypes>() { GlobalModTypes.damageRegular, GlobalModTypes.defendRegular };
        if (classLevel >= 3) possMods.Add(GlobalModTypes.damageSkill);
        if (classLevel >= 4) possMods.Add(GlobalModTypes.defendSkill);
        if (classLevel >= 5) possMods.Add(GlobalModTypes.chanceCrit);
        if (classLevel >= 6) possMods.Add(GlobalModTypes.chanceDodge);
        if (classLevel >= 8) possMods.Add(GlobalModTypes.speedHealing);
        if (classLevel >= 10) possMods.Add(GlobalModTypes.damageAll);
        bonusType = CustomFunx.GetRandomItemInList<GlobalModTypes>(possMods);
        // The level is the mod's place in the unlock list, so a chanceCrit banner is level 5.
        level = possMods.IndexOf(bonusType) + 1;
        name = GetBannerName();

        double percent = CustomFunx.GetRandomNumber(5, 12 + classLevel) * bonus;
        // Stored as a multiplier: a 10% roll at bonus 1 gives 1.1.
        bonusAmount = 1 + percent / 100;

        // Rolled between 60 s and 90 s plus 3 s per class level.
        durationMax = (float)CustomFunx.GetRandomNumber(60d, 90 + classLevel * 3);
        // This must come before the Buff, which takes its length from durationRemaining.
        ResetDuration();
        Buff newBuff = new Buff(bonusType, bonusAmount, durationRemaining, 0, EffectSource.combatHelper, UpgradeDisplayType.xMultiplier);
        GM.player.AddBuff(newBuff, true, GM);
    }

    public void DecrementTimer(float amount)
    {
        durationRemaining -= amount;
    }

    public string GetBannerName()
    {
        switch (bonusType)
        {
            case GlobalModTypes.damageRegular: return "Banner of Bashing";
            case GlobalModTypes.defendRegular: return "Banner of Bracing";
            case GlobalModTypes.damageSkill: return "Banner of Brilliance";
            case GlobalModTypes.defendSkill: return "Banner of Warding";
            case GlobalModTypes.chanceCrit: return "Banner of Precision";
            case GlobalModTypes.chanceDodge: return "Banner of Nimbleness";
            case GlobalModTypes.speedHealing: return "Banner of Mending";
            case GlobalModTypes.damageAll: return "Banner of Glory";
            default: return "Banner";
        }
    }

    public void ResetDuration()
    {
        durationRemaining = durationMax;
    }
}
