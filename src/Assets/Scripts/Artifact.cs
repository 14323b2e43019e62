/*
 * Tracks an artifact's progression: charge builds toward chargeForLevel, which SetChargeForLevel
 * derives from the level through ArtifactData, and GetBonusValue turns level and ascensions into a
 * bonus. Artifacts whose maxLevel is 0 level themselves inside GainCharge and refresh the
 * manager's bonuses. Capped ones hold full charge, and LevelUp advances them. Ascend returns the
 * level to 0 while raising per-level strength.
 */
using System;
using UnityEngine;

[Serializable]
public class Artifact
{
    public int id;
    public int level;
    public int ascensions;
    public double charge;
    public double chargeForLevel;
    [NonSerialized] private ArtifactData data;

    public Artifact() { }

    public Artifact(int id)
    {
        this.id = id;
        level = 0;
        charge = 0;
        SetChargeForLevel();
    }

    public void Ascend()
    {
        level = 0;
        charge = 0;
        ascensions++;
        SetChargeForLevel();
    }

    //returns true when the artifact has enough charge for its next level (infinite artifacts level up on their own)
    public bool GainCharge(float amount, GameManager GM)
    {
        if (IsMaxed())
        {
            return false;
        }
        // Recomputes a missing threshold, e.g. on an instance made by the parameterless
        // constructor.
        if (chargeForLevel <= 0)
        {
            SetChargeForLevel();
        }

        charge += amount;

        if (GetData().maxLevel == 0)
        {
            bool leveled = false;
            // Several levels can be gained at once with leftover carried: charge 25 against
            // thresholds 10 then 12 gives two levels and charge 3.
            while (charge >= chargeForLevel)
            {
                charge -= chargeForLevel;
                level++;
                SetChargeForLevel();
                leveled = true;
            }
            if (leveled)
            {
                GM.artifactMgr.UpdateBonuses();
            }
            return leveled;
        }

        // Capped artifacts clamp charge at the threshold rather than carrying the excess.
        if (charge >= chargeForLevel)
        {
            charge = chargeForLevel;
            return true;
        }
        return false;
    }

    public string GenerateBonusDisplayString(GameManager GM)
    {
        double value = GetBonusValue(GM);
        switch (GetData().upgDisplayType)
        {
            case UpgradeDisplayType.percent:
                // Mult values are stored as factors, so 1.25 is shown as the percentage of 0.25.
                return GetData().modType == ModType.mult ? DisplayConversions.Percentage(value - 1) : DisplayConversions.Percentage(value);
            case UpgradeDisplayType.flat:
                return "+" + value.ToString("n0");
            default:
                return DisplayConversions.Xmult(value, 2);
        }
    }

    public double GetBonusValue(GameManager GM)
    {
        ArtifactData d = GetData();
        double perLevel = d.perLevelIncrease * (1 + 0.1 * ascensions); //each ascension makes every level worth a bit more
        double value;
        if (d.bonusIncreaseMethod == IncreaseType.multiplicative)
        {
            // E.g. base 1, perLevel 0.1, level 2 gives 1 × 1.1² = 1.21.
            value = d.baseBonus * Math.Pow(1 + perLevel, level);
        }
        else
        {
            value = d.baseBonus + perLevel * level;
        }

        if (d.modType == ModType.mult)
        {
            // Scales only the part above 1: a value of 1.21 with power bonus 2 becomes 1.42.
            value = (value - 1) * GM.artifactMgr.artifactPowerBonus + 1;
        }
        return value;
    }

    public ArtifactData GetData()
    {
        if (data == null)
        {
            data = new ArtifactData(id);
        }
        return data;
    }

    public bool IsMaxed()
    {
        return GetData().maxLevel > 0 && level >= GetData().maxLevel;
    }

    public void LevelUp()
    {
        level++;
        charge = 0;
        SetChargeForLevel();
    }

    public bool ReadyToLevel()
    {
        return !IsMaxed() && charge >= chargeForLevel;
    }

    public void SetChargeForLevel()
    {
        ArtifactData d = GetData();
        chargeForLevel = d.chargeForFirstLevel;
        // Replays the growth level by level from the first-level cost, e.g. additive with first
        // cost 100 and increase 20 at level 3 gives 160.
        for (int i = 0; i < level; i++)
        {
            switch (d.chargeIncPerLvl)
            {
                case IncreaseType.additive:
                    chargeForLevel += d.chargeIncreaseAmount;
                    break;
                case IncreaseType.multiplicative:
                    chargeForLevel *= d.chargeIncreaseAmount;
                    break;
                case IncreaseType.exponential:
                    chargeForLevel = Math.Pow(chargeForLevel, d.chargeIncreaseAmount);
                    break;
            }
        }
    }
}
