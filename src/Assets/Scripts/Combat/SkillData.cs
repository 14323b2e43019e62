/*
 * Builds the static definition of a combat skill from its numeric id. The constructor derives the
 * owning class from the id, with a few ids remapped by hand. It then loads a ClassData for that
 * class and takes the tier from the skill's position in that class's skill list. Timings, costs,
 * damage family, element and a default tier-based effect all come from that. A per-id switch then
 * replaces names, effects or cooldowns for special skills, and the player-facing description is
 * generated last from whatever effects remain.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SkillData {
    public readonly int id;
    public readonly string skillName;
    public readonly string description;
    /// <summary>
    /// The 9999 default survives only through the parameterless constructor, because the id
    /// constructor always assigns classID (0 for id 0).
    /// </summary>
    public readonly int classID = 9999;
    public readonly double firstLevelExpNeeded;
    /// <summary>
    /// Neither unlock field is assigned by either constructor, so both keep -1.
    /// </summary>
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
    /// <summary>
    /// Filled by the id constructor and read by BuildDescription. The per-id overrides clear it
    /// before adding, so a special skill never keeps the tier default alongside its own effects.
    /// </summary>
    public readonly List<CombatEffect> skillEffects = new List<CombatEffect>();
    public readonly SkillType skillType = SkillType.technique;
    public readonly Sprite icon;
    public readonly float replicationDelay;
    public readonly float replicateChance;
    public readonly float splashChance;
    /// <summary>
    /// No constructor assigns this, so every instance keeps 0.25 even when splashChance stays 0.
    /// </summary>
    public readonly float splashPercent = .25f;
    public readonly int autoReplications;

    /// <summary>
    /// Leaves every field at its initializer or type default, which includes classID 9999, tier 0,
    /// no effects and a null icon.
    /// </summary>
    public SkillData() {
    }

    // skill ids follow the class that teaches them: class id * 10 + slot (the Dunce's are 1-4)
    public SkillData(int id) {
        this.id = id;
        // Id 0 returns early with only the name, description and classID set. Tier stays 0, the
        // icon stays null and the effect list stays empty.
        if (id == 0) {
            skillName = "None";
            description = "";
            classID = 0;
            return;
        }

        // Ids above 156 break the id/10 rule, so they are pinned to their classes here. For
        // example, 157 would give class 15 but is assigned class 24.
        int classOf = id / 10;
        switch (id) {
            case 157: classOf = 24; break;
            case 158: classOf = 22; break;
            case 159: classOf = 28; break;
            case 160: classOf = 7; break;
            case 161: classOf = 23; break;
        }
        ClassData classData = new ClassData(classOf);
        // IndexOf returns -1 when the class's list lacks this id, which gives tier 0. The clamp
        // below turns that into tier 1 rather than a nonpositive tier.
        tier = classData.skills.IndexOf(id) + 1;
        if (tier <= 0) {
            tier = 1;
        }
        classID = classOf;
        icon = Resources.Load<Sprite>("Icons/Skills/" + id.ToString());
        // Tier 1 unlocks at class level 2, where the formula alone would give 1. Tier 2 unlocks at
        // 3, tier 3 at 5 and tier 4 at 7.
        unlockClassLevel = tier == 1 ? 2 : tier * 2 - 1;
        // Tier 3 example: 30 exp for the first level, a wind-up of 0.4 + 0.6 = 1.0 s and a
        // cooldown of 10 + 30 = 40 s. Tier 1 gives 10 exp, 0.6 s and 20 s.
        firstLevelExpNeeded = 10 * tier;
        afterSkillDelayMult = 1f;
        baseWindUpDelay = 0.4f + 0.2f * tier;
        cooldown = 10f + 10f * tier;
        // Only the class's first element mod counts, and GetClassStatus reads the same entry, so
        // the element and the tier 3 status stay consistent.
        if (classData.elementMods.Count > 0) {
            element = classData.elementMods[0].element;
        } else {
            element = Element.none;
        }

        // A class in both the Magus and Brawler families falls to the technique branch and so
        // deals physical damage scaled by aptitude.
        bool magus = classData.HasFamily(ClassFamily.Magus) && !classData.HasFamily(ClassFamily.Brawler);
        if (magus) {
            skillType = SkillType.spell;
            damageType = DamageType.magical;
            effectiveStat = Stats.intelligence;
            defenseStat = Stats.spirit;
        } else {
            skillType = SkillType.technique;
            // Classes 10 and 28 are the only non-magus classes whose techniques are psionic rather
            // than physical.
            damageType = classOf == 10 || classOf == 28 ? DamageType.psionic : DamageType.physical;
            effectiveStat = Stats.aptitude;
            defenseStat = Stats.toughness;
        }

        // With four names, indexing by tier - 1 requires tier to be 1 to 4, meaning the id sits
        // within the first four entries of the class's skill list.
        string[] tierNames = { "Strike", "Sweep", "Hex", "Onslaught" };
        skillName = classData.className + " " + tierNames[tier - 1];
        switch (tier) {
            case 1:
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 1.5, 1));
                break;
            case 2:
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 1.0, 3));
                splashChance = 0.1f;
                break;
            case 3:
                skillEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 2, GetClassStatus(classData), 2f, 0.8f));
                break;
            // Any tier above 3 takes this branch, so tier 4 is the only tier that gets a nonzero
            // replicateChance.
            default:
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 2.0, 7));
                replicateChance = 0.05f;
                break;
        }

        // These cases run after the tier defaults and replace the generated name and effects.
        // Fields set above, such as tier, unlock level and element, are kept.
        switch (id) {
            case 18:
                skillName = "Mullet Toss";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 1.8, 3));
                break;
            case 22:
                skillName = "Healing Prayer";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.heal, TargetType.needsHealing, 0.25, 2));
                break;
            case 42:
                skillName = "Item Launcher";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.summonLauncher, TargetType.self, 1, 1));
                break;
            case 52:
                skillName = "Raise Banner";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.summonBanner, TargetType.self, 1, 1));
                break;
            case 61:
                skillName = "Carve Totem";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.summonTotem, TargetType.self, 1, 1));
                break;
            case 71:
                skillName = "Patch Up";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.heal, TargetType.needsHealing, 0.3, 1));
                break;
            case 160:
                skillName = "Medical Tent";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.summonMedical, TargetType.self, 0.15, 1));
                break;
            case 74:
                skillName = "Crafty Hammer";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 5, 1));
                break;
            case 102:
                skillName = "Call Companion";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.summonAnimal, TargetType.self, 1, 1));
                break;
            case 152:
                skillName = "Speedy Butt";
                // This replaces the tier formula's cooldown after it has run, so this skill always
                // uses 12 s whatever its tier.
                cooldown = 12f;
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 1.4, 2));
                skillEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 2, StatusEffects.unbalanced, 1.5f, 0.8f));
                break;
            case 153:
                skillName = "Zesty Butt Kick";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 2.5, 1));
                skillEffects.Add(new CombatEffect(CombatEffectType.delay, TargetType.adversary, 1.5, 1));
                break;
            case 122:
                skillName = "Oil Can";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 1.2, 3));
                break;
            case 150:
                skillName = "Butt Blaster";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.instakill, TargetType.adversary, 0.05, 7));
                break;
            case 154:
                skillName = "The Cleaner";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 1.6, 3));
                skillEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 3, StatusEffects.stupidified, 2f, 0.8f));
                break;
            // This id is remapped to class 22 above, so its tier, and with it its unlock level and
            // wind-up, come from class 22's skill list. The 90 s cooldown replaces the tier
            // formula's value.
            case 158:
                skillName = "Nuclear Holocaust";
                cooldown = 90f;
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 3.0, 7));
                break;
            case 231:
                skillName = "Build Turret";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.summonTurret, TargetType.self, 1, 1));
                break;
            case 161:
                skillName = "Drone Attack";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.summonTurret, TargetType.self, 1, 1));
                break;
            case 157:
                skillName = "Danger Blade";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.damage, TargetType.adversary, 2.5, 1));
                break;
            case 159:
                skillName = "Freestyle";
                skillEffects.Clear();
                skillEffects.Add(new CombatEffect(CombatEffectType.inflictStatus, TargetType.adversary, 3, StatusEffects.randomNegative, 1f, 0.9f));
                break;
        }

        // The description must be built after the override switch, because it is generated from
        // the final effect list.
        description = BuildDescription();
    }

    /// <summary>
    /// The first element mod decides the status when its element is one of the ten listed.
    /// Otherwise the family checks run in order: Rogue, then Magus, then Engineer. A class in both
    /// Rogue and Magus therefore gets bleed, and a class matching none of them gets dazed.
    /// </summary>
    private static StatusEffects GetClassStatus(ClassData classData) {
        if (classData.elementMods.Count > 0) {
            switch (classData.elementMods[0].element) {
                case Element.fire: return StatusEffects.burn;
                case Element.water: return StatusEffects.slow;
                case Element.air: return StatusEffects.unbalanced;
                case Element.earth: return StatusEffects.stoned;
                case Element.lightning: return StatusEffects.dazed;
                case Element.@void: return StatusEffects.fear;
                case Element.stupid: return StatusEffects.stupidified;
                case Element.pizza: return StatusEffects.confused;
                case Element.holy: return StatusEffects.blind;
                case Element.awesome: return StatusEffects.jinxed;
            }
        }
        if (classData.HasFamily(ClassFamily.Rogue)) {
            return StatusEffects.bleed;
        }
        if (classData.HasFamily(ClassFamily.Magus)) {
            return StatusEffects.seal;
        }
        if (classData.HasFamily(ClassFamily.Engineer)) {
            return StatusEffects.slow;
        }
        return StatusEffects.dazed;
    }

    /// <summary>
    /// The effects are described in list order and joined with ". " with no final period. Effect
    /// types not handled here add nothing, and an empty list gives an empty string.
    /// </summary>
    private string BuildDescription() {
        List<string> parts = new List<string>();
        foreach (CombatEffect effect in skillEffects) {
            switch (effect.effectType) {
                // The "n1" format gives one decimal place with culture-dependent separators, so a
                // baseEffect of 1.5 prints as "1.5x damage".
                case CombatEffectType.damage: parts.Add("Deals " + effect.baseEffect.ToString("n1") + "x damage to " + TargetText(effect.targets)); break;
                case CombatEffectType.heal: parts.Add("Heals " + TargetText(effect.targets) + " who need it"); break;
                case CombatEffectType.delay: parts.Add("Delays " + TargetText(effect.targets)); break;
                case CombatEffectType.inflictStatus: parts.Add("Inflicts " + effect.statusEffToApply.ToString() + " on " + TargetText(effect.targets)); break;
                case CombatEffectType.instakill: parts.Add("May instantly kill normal enemies"); break;
                case CombatEffectType.summonAnimal: parts.Add("Calls an animal companion"); break;
                case CombatEffectType.summonBanner: parts.Add("Raises a banner for the party"); break;
                case CombatEffectType.summonLauncher: parts.Add("Deploys an item launcher"); break;
                case CombatEffectType.summonMedical: parts.Add("Erects a medical tent"); break;
                case CombatEffectType.summonTotem: parts.Add("Carves a totem"); break;
                case CombatEffectType.summonTurret: parts.Add("Builds a turret"); break;
            }
        }
        return string.Join(". ", parts);
    }

    /// <summary>
    /// Any count of 7 or more reads as "all enemies". A count of 1 gives "1 target", 3 gives "3
    /// targets", and 0 gives "0 targets".
    /// </summary>
    private static string TargetText(int targets) {
        if (targets >= 7) {
            return "all enemies";
        }
        return targets == 1 ? "1 target" : targets.ToString() + " targets";
    }
}
