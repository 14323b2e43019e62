/// <summary>
/// Gives names to specific tech skill ids so code can refer to them by constant rather than bare
/// numbers; the values are not contiguous.
/// </summary>
public static class SkillConstants
{
    public const int techSpeedyButt = 152;
    public const int techZestyButtKick = 153;
    public const int techCleaner = 154;
    public const int techCraftyDamageFromHammer = 74;
    public const int techOilCan = 122;
    public const int techDangerBlade = 157;
    public const int techNuclearHolocaust = 158;
    public const int techFree = 159;
    public const int techMedicalTent = 160;
    public const int techDroneAttack = 161;
}
