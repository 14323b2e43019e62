/// <summary>
/// Works out what a prestige upgrade is worth from its type and its purchased level. GetValue asks
/// GetPerLevelValue for the step size of the type, then applies one of four formulas chosen by
/// type: a flat additive total, a multiplier that starts at 1, a reciprocal that shrinks with
/// level, or a 0/1 unlock flag. The step table and the formula groups are separate switches, so a
/// type added to one must be placed in the other as well. The level field is the only state the
/// calculation reads.
/// </summary>
[System.Serializable]
public class PrestigeUpgrade
{
    public PrestigeUpgradeType upgrade;
    public int level;

    public PrestigeUpgrade()
    {
    }

    /// <summary>
    /// addlLevels lets a caller preview the value at a higher level without changing level; for
    /// damage at level 3 with addlLevels 1 the result is (3 + 1) * 0.1 = 0.4.
    /// </summary>
    public double GetValue(int addlLevels = 0)
    {
        double valuePer = GetPerLevelValue(upgrade);
        switch (upgrade)
        {
            case PrestigeUpgradeType.damage:
            case PrestigeUpgradeType.block:
            case PrestigeUpgradeType.maxHP:
            case PrestigeUpgradeType.strength:
            case PrestigeUpgradeType.toughness:
            case PrestigeUpgradeType.intelligence:
            case PrestigeUpgradeType.spirit:
            case PrestigeUpgradeType.aptitude:
            case PrestigeUpgradeType.perception:
            case PrestigeUpgradeType.agility:
            case PrestigeUpgradeType.mulletude:
            case PrestigeUpgradeType.luck:
            case PrestigeUpgradeType.chanceCrit:
            case PrestigeUpgradeType.chanceDodge:
            case PrestigeUpgradeType.chanceCanx:
            case PrestigeUpgradeType.talentPoints:

            case PrestigeUpgradeType.air:
            case PrestigeUpgradeType.awesome:
            case PrestigeUpgradeType.earth:
            case PrestigeUpgradeType.fire:
            case PrestigeUpgradeType.holy:
            case PrestigeUpgradeType.lightning:
            case PrestigeUpgradeType.pizza:
            case PrestigeUpgradeType.stupid:
            case PrestigeUpgradeType.@void:
            case PrestigeUpgradeType.water:
                // Flat bonus that is 0 at level 0, for example talentPoints at level 2 gives 2 *
                // 10 = 20 and chanceCrit at level 5 gives 5 * 0.004 = 0.02.
                return (level + addlLevels) * valuePer;

            case PrestigeUpgradeType.damageRegular:
            case PrestigeUpgradeType.damageSkill:
            case PrestigeUpgradeType.damagePhysical:
            case PrestigeUpgradeType.damageMagical:
            case PrestigeUpgradeType.damagePsionic:
            case PrestigeUpgradeType.damageCrit:
            case PrestigeUpgradeType.damageSplash:
            case PrestigeUpgradeType.damageAOE:
            case PrestigeUpgradeType.damageBoss:
            case PrestigeUpgradeType.defendRegular:
            case PrestigeUpgradeType.defendSkill:
            case PrestigeUpgradeType.defendPhysical:
            case PrestigeUpgradeType.defendMagical:
            case PrestigeUpgradeType.defendPsionic:
            case PrestigeUpgradeType.defendCrit:
            case PrestigeUpgradeType.defendSplash:
            case PrestigeUpgradeType.defendAOE:
            case PrestigeUpgradeType.defendBoss:
            case PrestigeUpgradeType.chanceSplash:
            case PrestigeUpgradeType.chanceDeflect:
            case PrestigeUpgradeType.heroXP:
            case PrestigeUpgradeType.speedHealing:
            case PrestigeUpgradeType.classXP:
            case PrestigeUpgradeType.activityXP:
            case PrestigeUpgradeType.skillXP:
                // Multiplier that equals 1 at level 0, for example heroXP at level 4 gives 1 + 4 *
                // 0.05 = 1.2 and damageBoss at level 10 gives 1 + 10 * 0.02 = 1.2.
                return 1 + (level + addlLevels) * valuePer;

            case PrestigeUpgradeType.speedRez:
                // Reciprocal factor that is 1 at level 0 and falls toward zero as levels are added
                // without reaching it, for example level 10 gives 1 / (1 + 10 * 0.01) ≈ 0.909.
                return 1 / (1 + (level + addlLevels) * valuePer);

            case PrestigeUpgradeType.unlockPaladin:
                // Ignores addlLevels and valuePer, so this only reports whether the unlock has
                // been bought.
                if (level > 0)
                {
                    return 1;
                }
                return 0;

            default:
                // Any type not listed above yields 0 at every level.
                return 0;
        }
    }

    /// <summary>
    /// Static, so the step can be read from a type alone, without an instance.
    /// </summary>
    public static double GetPerLevelValue(PrestigeUpgradeType type)
    {
        switch (type)
        {
            case PrestigeUpgradeType.maxHP:
                return 0.4;

            case PrestigeUpgradeType.block:
            case PrestigeUpgradeType.strength:
            case PrestigeUpgradeType.toughness:
            case PrestigeUpgradeType.intelligence:
            case PrestigeUpgradeType.spirit:
            case PrestigeUpgradeType.aptitude:
            case PrestigeUpgradeType.perception:
            case PrestigeUpgradeType.agility:
            case PrestigeUpgradeType.mulletude:
            case PrestigeUpgradeType.luck:
                return 0.2;

            case PrestigeUpgradeType.damage:
                return 0.1;

            case PrestigeUpgradeType.damageRegular:
            case PrestigeUpgradeType.damageSkill:
            case PrestigeUpgradeType.damagePhysical:
            case PrestigeUpgradeType.damageMagical:
            case PrestigeUpgradeType.damagePsionic:
            case PrestigeUpgradeType.damageCrit:
            case PrestigeUpgradeType.damageSplash:
            case PrestigeUpgradeType.damageAOE:
            case PrestigeUpgradeType.damageBoss:
            case PrestigeUpgradeType.defendRegular:
            case PrestigeUpgradeType.defendSkill:
            case PrestigeUpgradeType.defendPhysical:
            case PrestigeUpgradeType.defendMagical:
            case PrestigeUpgradeType.defendPsionic:
            case PrestigeUpgradeType.defendCrit:
            case PrestigeUpgradeType.defendSplash:
            case PrestigeUpgradeType.defendAOE:
            case PrestigeUpgradeType.defendBoss:
            case PrestigeUpgradeType.chanceSplash:
            case PrestigeUpgradeType.chanceDeflect:
            case PrestigeUpgradeType.speedHealing:
                // Step for the percentage-style multipliers summed in the second group of
                // GetValue.
                return 0.02;

            case PrestigeUpgradeType.speedRez:
            case PrestigeUpgradeType.air:
            case PrestigeUpgradeType.awesome:
            case PrestigeUpgradeType.earth:
            case PrestigeUpgradeType.fire:
            case PrestigeUpgradeType.holy:
            case PrestigeUpgradeType.lightning:
            case PrestigeUpgradeType.pizza:
            case PrestigeUpgradeType.stupid:
            case PrestigeUpgradeType.@void:
            case PrestigeUpgradeType.water:
                // speedRez shares this step but is used inside the reciprocal formula rather than
                // as a flat bonus.
                return 0.01;

            case PrestigeUpgradeType.chanceCrit:
            case PrestigeUpgradeType.chanceDodge:
            case PrestigeUpgradeType.chanceCanx:
                return 0.004;

            case PrestigeUpgradeType.heroXP:
            case PrestigeUpgradeType.classXP:
            case PrestigeUpgradeType.activityXP:
            case PrestigeUpgradeType.skillXP:
                return 0.05;

            case PrestigeUpgradeType.talentPoints:
                // A whole-number step, unlike the fractional steps of every other listed type.
                return 10;

            default:
                // Unlisted types, unlockPaladin among them, get a step of 1, which only matters to
                // callers of this method, since GetValue returns 0 or a flag for them.
                return 1;
        }
    }
}
