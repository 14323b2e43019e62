/// <summary>
/// Named talent ids, each matching a case in TalentDB.GetTalentData, so effect code can look up
/// specific talents without bare numbers. They follow the same wedge-and-ring numbering, e.g. 5013
/// is wedge 5, ring 1.
/// </summary>
public static class TalentConstants
{
    public const int eidAOEDamage = 1013;
    public const int eidCounter = 1014;
    public const int eidManualCounter = 1015;
    public const int eidDodge = 1023;
    public const int eidDamageSkillBonus = 5013;
    public const int eidDamageSkillEleBonus = 5014;
    public const int eidSkillInflictNegBonusAmt = 5023;
    public const int eidReduceEnemySkillDamageModForStats = 5024;
    public const int eidReduceBossStatusMulletudebyStats = 5025;
    public const int eidItemBasicFlatMult = 3014;
    public const int eidAnimalDurMod = 7013;
    public const int eidTrinityBond = 7014;
    public const int eidTurretCritMod = 3015;
}
