/*
 * Reports whether a skill has any effect whose type is damage, drain, bomb or syphonRez, checking
 * its skillEffects in order and stopping at the first match.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SkillData {
    public bool DealsDamage() {
        foreach(CombatEffect effect in skillEffects) {
            switch(effect.effectType) {
            case CombatEffectType.damage :
            case CombatEffectType.drain :
            case CombatEffectType.bomb :
            case CombatEffectType.syphonRez :
                return true;
            }
        }
        return false;
    }
}
