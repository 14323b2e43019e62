/*
 * Stores the level, current effect amount and construction timing of one building upgrade, and
 * recomputes the effect from BuildingUpgradeData's base amount and per-level increases. LevelUp
 * raises the level and then rebuilds the effect from scratch. GetNextLevelEffectAmout previews one
 * more step from the stored amount without changing any state.
 */
using System;

[Serializable]
public class BuildingUpgrade
{
    public BuildingUpgrade(BuildingUpgradeData data)
    {
        this.upgradeID = data.upgradeID;
        // New upgrades start at level -1 with the base effect; the rebuild loop applies increases
        // only from level 2 upward, so levels below 2 keep the base amount.
        this.level = -1;
        this.effectAmount = data.effectAmountBase;
        this.totalUpgradeTime = data.GetConstructionTime();
        this.upgradeTimeLeft = this.totalUpgradeTime;
    }

    public BuildingUpgrade()
    {
    }

    public void ConfirmCorrectUpgradeValue(BuildingUpgradeData data)
    {
        // Upgrade ID 5 returns before any recomputation, so its effect amount is never rebuilt
        // here, including through LevelUp.
        if (this.upgradeID == 5)
        {
            return;
        }
        double effectAmountBase = data.effectAmountBase;
        // Rebuilds from the base each time instead of adjusting the stored value, applying each
        // level's increase in order. For example, base 10 with additive increases of 5 at levels 2
        // and 3 gives 20 at level 3.
        for (int i = 2; i <= this.level; i++)
        {
            double increaseAmount = data.GetUpgradeCost(i).increaseAmount;
            switch (data.increaseType)
            {
                case IncreaseType.additive:
                    effectAmountBase += increaseAmount;
                    break;
                case IncreaseType.multiplicative:
                    effectAmountBase *= increaseAmount;
                    break;
                case IncreaseType.exponential:
                    effectAmountBase = Math.Pow(effectAmountBase, increaseAmount);
                    break;
            }
        }
        this.effectAmount = effectAmountBase;
    }

    public double GetNextLevelEffectAmout(BuildingUpgradeData data)
    {
        UpgradeCost upgradeCost = data.GetUpgradeCost(this.level + 1);
        // Past the last defined cost, the preview returns the current amount unchanged.
        if (upgradeCost == null)
        {
            return this.effectAmount;
        }
        double increaseAmount = upgradeCost.increaseAmount;
        switch (data.increaseType)
        {
            case IncreaseType.additive:
                return this.effectAmount + increaseAmount;
            case IncreaseType.multiplicative:
                return this.effectAmount * increaseAmount;
            case IncreaseType.exponential:
                return Math.Pow(this.effectAmount, increaseAmount);
            default:
                // An unrecognized increase type previews as 0.
                return 0.0;
        }
    }

    public void LevelUp(BuildingUpgradeData data)
    {
        this.level++;
        this.ConfirmCorrectUpgradeValue(data);
    }

    public int upgradeID;

    public int level;

    public double effectAmount;

    public float totalUpgradeTime;

    public float upgradeTimeLeft;
}
