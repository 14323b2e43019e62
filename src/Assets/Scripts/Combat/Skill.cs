/*
 * Holds one hero's state for a skill: level, accumulated experience, cast count and current
 * cooldown, with the definition data lazily rebuilt from id. Level is derived from exp, since
 * SetExpReqdAmounts recomputes it from scratch, so every change to exp is followed by that call.
 * SetCooldown works out the cooldown from skill data, class alignment, global mods and buffs, then
 * either stores it or just returns it. Cooldown, CooldownPercentage and CooldownFlatOrPercentage
 * reduce it. Id 0 acts as an empty skill, which exp gain and level recomputation skip.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class Skill
{
    public int id;
    public int level = 1;
    public double exp;
    public int cast;
    public float coolDown;
    /// <summary>
    /// Not saved; these thresholds are recomputed from exp after loading.
    /// </summary>
    [NonSerialized]
    public double expForLastLevel;
    [NonSerialized]
    public double expForNextLevel;
    [NonSerialized]
    public int replicationsLeft;
    [NonSerialized]
    private SkillData data;

    public Skill()
    {
    }

    public Skill(int id)
    {
        this.id = id;
        level = 1;
        exp = 0;
        SetExpReqdAmounts();
    }

    public void Cooldown(float duration, Character character)
    {
        // The stance divides the tick: a skillCooldown of 2 makes the cooldown drain twice as
        // fast.
        Hero hero = character == null ? null : character.ConvertToHero();
        if (hero != null && hero.stanceData != null)
        {
            duration /= hero.stanceData.skillCooldown;
        }
        coolDown -= duration;
        if (coolDown < 0)
        {
            coolDown = 0;
        }
    }

    /// <summary>
    /// Returns how much cooldown was removed. A positive maxPercent removes a random fraction
    /// between lowValue and maxPercent; otherwise lowValue seconds are removed through Cooldown, so
    /// the stance still applies. For example, a cooldown of 10 cut by 0.3 becomes 7 and returns 3.
    /// </summary>
    public float CooldownFlatOrPercentage(float maxPercent, float lowValue, Character character)
    {
        if (coolDown <= 0)
        {
            return 0;
        }
        float before = coolDown;
        if (maxPercent > 0)
        {
            CooldownPercentage(UnityEngine.Random.Range(lowValue, maxPercent));
        }
        else
        {
            Cooldown(lowValue, character);
        }
        return before - coolDown;
    }

    public void CooldownPercentage(float percent)
    {
        // A percent of 1 or more clears the cooldown to zero.
        coolDown -= coolDown * percent;
        if (coolDown < 0)
        {
            coolDown = 0;
        }
    }

    public bool GainExp(GameManager GM, Hero hero, int amount)
    {
        if (id == 0)
        {
            return false;
        }
        // A zero threshold means the thresholds were never computed, as after loading.
        if (expForNextLevel == 0)
        {
            SetExpReqdAmounts();
        }
        double gained = amount * GetExpMult(GM, hero);
        int oldLevel = level;
        exp += gained;
        SetExpReqdAmounts();
        // True if the gain pushed the skill up at least one level.
        return level > oldLevel;
    }

    public float GainOfflineExp(float duration, GameManager GM, Hero hero)
    {
        if (id == 0)
        {
            return 0;
        }
        // Offline play assumes each cast takes the effective cooldown plus a quarter of the base
        // cooldown, at least 1. With base and effective cooldowns of 8, that is 10 each, so 600
        // gives 60 casts.
        float cooldown = SetCooldown(GM, hero, true) + GetData().cooldown * 0.25f;
        if (cooldown < 1)
        {
            cooldown = 1;
        }
        float casts = duration / cooldown;
        // Each offline cast is worth one unit of exp times the multiplier; fractional casts still
        // count toward exp.
        double gained = casts * GetExpMult(GM, hero);
        exp += gained;
        // The cast count keeps only whole casts.
        cast += (int)casts;
        SetExpReqdAmounts();
        return casts;
    }

    public double GetExpMult(GameManager GM, Hero hero)
    {
        // The multiplier is the product of the global skill-XP mod, the hero's prestige upgrade
        // and the mystic nerf. The passive then adds its value on top, so a value of 0.5 gives a
        // further ×1.5.
        double mult = GM.GetGlobalModValue(GlobalModTypes.xpSkill, false) * hero.GetPrestigeUpgrade(PrestigeUpgradeType.skillXP).GetValue(0) * GM.mysticMgr.GetNerf(AdjusterType.skillXp);
        if (hero.passiveAbility.passiveType == HeroPassiveType.moreSkillXP)
        {
            mult *= 1 + hero.passiveAbility.value;
        }
        return mult;
    }

    public string GenerateTooltip(GameManager GM, Hero hero)
    {
        SkillData d = GetData();
        StringBuilder s = new StringBuilder();
        s.Append("<size=22>").Append(d.skillName).Append("</size>  Lv ").Append(level).AppendLine();
        s.AppendLine(d.description);
        s.Append("Power: ").AppendLine(DisplayConversions.Xmult(GetPowerMult(), 2));
        s.Append("Cooldown: ").Append(SetCooldown(GM, hero, true).ToString("n1")).Append("s");
        return s.ToString();
    }

    public float GetAfterSkillDelay(GameManager GM, Character character)
    {
        float delay = GetData().afterSkillDelayMult;
        // A missing or non-positive multiplier falls back to 1.
        if (delay <= 0)
        {
            delay = 1;
        }
        return delay;
    }

    public SkillData GetData()
    {
        // The data is also rebuilt when id has changed since it was cached.
        if (data == null || data.id != id)
        {
            data = new SkillData(id);
        }
        return data;
    }

    public double GetPowerMult()
    {
        // Each level above 1 adds 10%, so level 11 gives 2.0x.
        return 1 + (level - 1) * 0.1;
    }

    public float GetWindupDelay(GameManager GM, Character character)
    {
        // Windup shrinks 1% per level, compounding: level 11 gives 0.99^10 ≈ 0.904 of the base.
        return GetData().baseWindUpDelay * Mathf.Pow(0.99f, level - 1);
    }

    public void Prestige()
    {
        exp = 0;
        level = 1;
        cast = 0;
        SetExpReqdAmounts();
    }

    public float SetCooldown(GameManager GM, Character character, bool justGetValue = false)
    {
        SkillData d = GetData();
        float cooldown = d.cooldown;
        Hero hero = character == null ? null : character.ConvertToHero();
        // Class alignment and the global mod apply only to heroes with class data, while buffs
        // below apply to any character.
        if (hero != null && hero.currentClassData != null)
        {
            SkillAlignment alignment = ClassData.GetSkillAlignment(hero.currentClassID, d.classID);
            cooldown *= hero.currentClassData.skillCooldownMod[(int)alignment];
            cooldown /= (float)GM.GetGlobalModValue(GlobalModTypes.skillCooldown, false);
        }
        if (character != null)
        {
            cooldown /= (float)character.GetBuffValue(GlobalModTypes.skillCooldown);
        }
        // With justGetValue the stored cooldown is left alone, which tooltips and offline
        // estimates rely on.
        if (!justGetValue)
        {
            coolDown = cooldown;
        }
        return cooldown;
    }

    public void SetExpReqdAmounts()
    {
        if (id == 0)
        {
            return;
        }
        // Walks up from level 1, with each level's span 1.25× the previous one. With
        // firstLevelExpNeeded 100, level 2 comes at 100, level 3 at 225 and level 4 at 381.25; the
        // level stops at 99.
        level = 1;
        expForLastLevel = 0;
        expForNextLevel = GetData().firstLevelExpNeeded;
        while (exp >= expForNextLevel && level < 99)
        {
            level++;
            double diff = (expForNextLevel - expForLastLevel) * 1.25;
            expForLastLevel = expForNextLevel;
            expForNextLevel += diff;
        }
    }
}
