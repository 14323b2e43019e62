/*
 * Describes the reward milestones for collected particles. GetMilestoneList gives the thresholds,
 * and the constructor maps a single threshold to its bonus type, modifier kind, value and text. It
 * also marks the milestone as reached when the current particle count is at least that threshold.
 * Multiplicative bonuses are stored as factors, such as 1.1 for +10%, while intervention unlocks
 * are flat values of 1. SetBonus fills every reward field from one call, so each case in the
 * constructor needs only a single line.
 */
using System.Collections.Generic;

public class ParticleMilestone
{
    public int particlesRequired;
    public GlobalModTypes bonusType;
    /// <summary>
    /// This default stays for a threshold with no case in the switch, which also leaves bonusType
    /// at its default and the strings null.
    /// </summary>
    public ModType modType = ModType.mult;
    public double bonusValue;
    public string bonusDesc;
    public string awardMsg;
    public bool reached;

    public static List<int> GetMilestoneList()
    {
        // Builds a new ascending list on each call: 21 thresholds, each of which has a case in the
        // constructor's switch.
        return new List<int> { 10, 25, 50, 75, 100, 150, 200, 250, 300, 400, 500, 650, 800, 1000, 1250, 1500, 2000, 2500, 3000, 4000, 5000 };
    }

    public ParticleMilestone(int particlesRequired, int currentParticles)
    {
        this.particlesRequired = particlesRequired;
        // With 100 required, a count of 100 is reached and a count of 99 is not.
        reached = currentParticles >= particlesRequired;

        // Thresholds 75, 250, 500, 1250 and 2500 each unlock an intervention as a flat 1; every
        // other threshold gives a multiplier.
        switch (particlesRequired)
        {
            case 10:
                SetBonus(GlobalModTypes.xpHero, ModType.mult, 1.1, "+10% hero experience");
                break;
            case 25:
                SetBonus(GlobalModTypes.mullets, ModType.mult, 1.1, "+10% golden mullets");
                break;
            case 50:
                SetBonus(GlobalModTypes.adventureSpeed, ModType.mult, 1.05, "+5% adventure speed");
                break;
            case 75:
                SetBonus(GlobalModTypes.intervention, ModType.flat, 1, "Unlocks an intervention");
                break;
            case 100:
                SetBonus(GlobalModTypes.xpFeature, ModType.mult, 1.1, "+10% feature experience");
                break;
            case 150:
                SetBonus(GlobalModTypes.resourceCap, ModType.mult, 1.1, "+10% resource storage");
                break;
            case 200:
                SetBonus(GlobalModTypes.dropChanceAll, ModType.mult, 1.05, "+5% drop chance");
                break;
            case 250:
                SetBonus(GlobalModTypes.intervention, ModType.flat, 1, "Unlocks an intervention");
                break;
            case 300:
                SetBonus(GlobalModTypes.xpClass, ModType.mult, 1.1, "+10% class experience");
                break;
            case 400:
                SetBonus(GlobalModTypes.offlinePercentage, ModType.mult, 1.05, "+5% offline progress");
                break;
            case 500:
                SetBonus(GlobalModTypes.intervention, ModType.flat, 1, "Unlocks an intervention");
                break;
            case 650:
                SetBonus(GlobalModTypes.xpActivity, ModType.mult, 1.1, "+10% activity experience");
                break;
            case 800:
                SetBonus(GlobalModTypes.timeMulletMax, ModType.mult, 1.1, "+10% time mullet capacity");
                break;
            case 1000:
                SetBonus(GlobalModTypes.damageAll, ModType.mult, 1.1, "+10% hero damage");
                break;
            case 1250:
                SetBonus(GlobalModTypes.intervention, ModType.flat, 1, "Unlocks an intervention");
                break;
            case 1500:
                SetBonus(GlobalModTypes.maxHP, ModType.mult, 1.1, "+10% hero max HP");
                break;
            case 2000:
                // Bonus types repeat at higher thresholds with larger factors: xpHero 1.1 then
                // 1.15, resourceCap 1.1 then 1.15, offlinePercentage 1.05 then 1.1, xpFeature 1.1
                // then 1.2.
                SetBonus(GlobalModTypes.xpHero, ModType.mult, 1.15, "+15% hero experience");
                break;
            case 2500:
                SetBonus(GlobalModTypes.intervention, ModType.flat, 1, "Unlocks an intervention");
                break;
            case 3000:
                SetBonus(GlobalModTypes.resourceCap, ModType.mult, 1.15, "+15% resource storage");
                break;
            case 4000:
                SetBonus(GlobalModTypes.offlinePercentage, ModType.mult, 1.1, "+10% offline progress");
                break;
            case 5000:
                SetBonus(GlobalModTypes.xpFeature, ModType.mult, 1.2, "+20% feature experience");
                break;
        }
    }

    void SetBonus(GlobalModTypes type, ModType mod, double value, string desc)
    {
        bonusType = type;
        modType = mod;
        bonusValue = value;
        bonusDesc = desc;
        // "+5% drop chance" becomes "Your reward: +5% drop chance!".
        awardMsg = "Your reward: " + desc + "!";
    }
}
