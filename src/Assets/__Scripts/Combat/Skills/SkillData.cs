using System.Collections.Generic;
using UnityEngine;

public partial class SkillData {
    public readonly int id;
    public readonly string skillName;
    public readonly string description;
    public readonly int classID = 9999;
    public readonly double firstLevelExpNeeded;
    public readonly int unlockOverallLevel = -1;
    public readonly int unlockOtherLevel = -1;
    public readonly float cooldown;
    public readonly float baseWindUpDelay;
    public readonly int tier;
    public readonly float afterSkillDelayMult;
    public readonly int unlockClassLevel;
    public readonly Activities unlockOtherType;
    public readonly DamageType damageType = DamageType.physical;
    public readonly Element element;
    public readonly Stats effectiveStat = Stats.aptitude;
    public readonly Stats defenseStat;
    public readonly List<CombatEffect> skillEffects = new List<CombatEffect>();
    public readonly SkillType skillType = SkillType.technique;
    public readonly Sprite icon;
    public readonly float replicationDelay;
    public readonly float replicateChance;
    public readonly float splashChance;
    public readonly float splashPercent = .25f;
    public readonly int autoReplications;

    public SkillData() {
    }
}
