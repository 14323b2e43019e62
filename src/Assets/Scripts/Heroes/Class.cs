/*
 * Tracks one hero's progress in one class, stored as a cumulative experience total from which the
 * level is recomputed. Experience comes in through GainClassExp, which scales it by many game-wide
 * multipliers and calls LevelUpClass once the next threshold is passed. SetExpReqdAmounts walks
 * the level curve from level 1 to rebuild level, expLast and expNext. expLast and expNext are not
 * serialized, so after loading they read zero; several methods check for that and rebuild them
 * before use. LevelUpClass applies the side effects of a new level, such as skills, talents,
 * unlocks and popups.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class HeroClass
{
    /// <summary>
    /// Class identifier; it is also used to build the class icon path.
    /// </summary>
    public int id;
    /// <summary>
    /// Zero means the hero does not own this class; SetExpReqdAmounts relies on that.
    /// </summary>
    public int level;
    /// <summary>
    /// Total experience gained across all levels, not experience within the current level.
    /// </summary>
    public double exp;
    [System.NonSerialized]
    public double expLast;
    [System.NonSerialized]
    public double expNext;
    [System.NonSerialized]
    public ClassData data;

    //constructor
    public HeroClass(int id)
    {
        this.id = id;  // just being explicit rather than assuming arg order
    }

    public HeroClass()
    {
    }

    public double ExpUntilNextLevel (Rarity heroRarity, GameManager GM)
    {
        // Rebuild the thresholds when they are missing; otherwise exp would be compared against
        // zero.
        if (expNext == 0)
        {
            SetExpReqdAmounts(heroRarity, GM.heroMgr.classManager.GetMaxClassLevel());
        }
        // The result never drops below 1, even when exp already meets or passes expNext.
        if (expNext - exp < 1)
        {
            return 1;
        }
        return expNext - exp;
    }

    public void GainClassExp(double _exp, Hero hero, GameManager GM, bool offline = false)
    {
        if (expNext == 0)
        {
            SetExpReqdAmounts(hero.heroRarity, GM.heroMgr.classManager.GetMaxClassLevel());
        }
        // At the cap, exp is pinned to the start of the final level, so no overflow builds up.
        int maxClassLevel = GM.heroMgr.classManager.GetMaxClassLevel();
        if (level == maxClassLevel)
        {
            exp = expLast;
            return;
        }
        if (level < maxClassLevel)
        {
            Building school = GM.player.fortress.GetBuilding(65);
            // The base amount is multiplied in turn by the fortress building bonus, an optional
            // intervention bonus and the hero's passive ability, for example 100 × 1.2 × 1.5 = 180
            // before the remaining factors.
            _exp = _exp * school.GetUpgradeAmount(2);
            if (GM.player.interventions.IsActive(4))
            {
                _exp = _exp * GM.player.interventions.GetInterventionBonus(4, 0, GM);
            }
            if (hero.passiveAbility.passiveType == HeroPassiveType.moreClassXP)
            {
                _exp = _exp * (1 + hero.passiveAbility.value);
            }
            _exp = _exp * hero.GetPropertyValue(GlobalModTypes.xpClass) * hero.GetTalentBonus(GM, 1060) * hero.GetBuffValue(GlobalModTypes.xpClass)* GM.player.GetGlobalHeroBuffValue(GlobalModTypes.xpHero) * GM.GetGlobalModValue(GlobalModTypes.xpClass) * GM.player.library.GetBookBonus(528, GM, hero) * hero.GetPrestigeUpgrade(PrestigeUpgradeType.classXP).GetValue();
            // The tower adjustment applies only to live gains. It is skipped for a hero who is
            // adventuring on an infinity or trial map.
            if (!offline)
            {
                if (GM.adventureMgr.curMap == null)
                {
                    _exp *= GM.player.tower.classXpAdjust;
                }
                else if (hero.activity != Activities.adventure)
                {
                    _exp *= GM.player.tower.classXpAdjust;
                }
                else if (GM.adventureMgr.curMap.GetData().mapType != MapType.infinity && GM.adventureMgr.curMap.GetData().mapType != MapType.trial)
                {
                    _exp *= GM.player.tower.classXpAdjust;
                }
            }
            exp += _exp;
            if (exp >= expNext)
            {
                // LevelUpClass recomputes the level from the new total, so a single large gain can
                // raise several levels at once.
                LevelUpClass(hero, GM);
            }
            // LevelUpClass may have just reached the cap, so exp is pinned again here.
            if (level == maxClassLevel)
            {
                exp = expLast;
            }
        }
    }


    public void GainDebugLevel(Rarity heroRarity)
    {
        // Rebuilds the thresholds with a cap of 99, then sets exp to the current expNext so the
        // next recompute moves up one level. It does not call LevelUpClass.
        SetExpReqdAmounts(heroRarity, 99);
        exp = expNext;
    }

    public double GetExp(Rarity heroRarity, GameManager GM)
    {
        if (expNext == 0)
        {
            SetExpReqdAmounts(heroRarity, GM.heroMgr.classManager.GetMaxClassLevel());
        }
        return exp;
    }

    public Skill GetSkill(Hero hero, int tier)
    {
        // Tiers are zero-based indexes into the class's skill list. Null means the class has fewer
        // tiers.
        if (tier >= GetData().skills.Count)
        {
            return null; // this class doesn't have that many tiers
        }
        return hero.GetSkill(GetData().skills[tier]);
    }

    //When a level is gained this is the logic we'll auto run
    public void LevelUpClass(Hero hero, GameManager GM)
    {
        int maxClassLevel = GM.heroMgr.classManager.GetMaxClassLevel();
        // Keeps the level from before the recompute, so a call that does not raise the level does
        // nothing.
        int tempLevel = level;
        SetExpReqdAmounts(hero.heroRarity, maxClassLevel);
        if (level <= tempLevel)
        { // we've level capped and there's no class level changes, let's stop this function
            return;
        }
        if (GM.player.GetPlotProgress(25).unlocked == false)
        {
            GM.GeneratePlotBox(25, false, false, true);
            GM.player.Unlock(Unlocks.skills);
            GM.skillMgr.SetupOnStartup();
        }

        StringBuilder s = new StringBuilder();

        // A class can belong to several families, and each family refreshes its own talent bonus.
        foreach (ClassFamily fam in GetData().family)
        {
            switch (fam)
            {
                case ClassFamily.Brawler:
                    hero.GetTalent(1000).UpdateTalentBonus(hero, false);
                    break;
                case ClassFamily.Engineer:
                    hero.GetTalent(3000).UpdateTalentBonus(hero, false);
                    break;
                case ClassFamily.Rogue:
                    hero.GetTalent(5000).UpdateTalentBonus(hero, false);
                    break;
                case ClassFamily.Magus:
                    hero.GetTalent(7000).UpdateTalentBonus(hero, false);
                    break;
            }
        }      

        // Only the final level is reported, even if several levels were gained at once.
        s.Append(hero.name).Append(" is now a level ").Append(level).Append(" ").Append(hero.currentClassData.className).AppendLine("!");
        

        if (id == 0 && level == 3)
        {
            GM.player.Unlock(Unlocks.classes);
            for (int i = 1; i < 5; i++)
            {
                hero.UnlockClass(i, GM);
            }
            if (GM.player.GetPlotProgress(34).unlocked == false)
            {
                GM.GeneratePlotBox(34, false, false, true);
            }
        }
        // Classes 11 and 12 each check the other. Whichever one reaches level 5 second grants
        // artifact 1000, and only if the player does not already own it.
        if (id == 11)
        {
            if (level >= 5)
            {
                bool check = false;
                if (hero.GetClass(12).level >= 5)
                {
                    check = true;
                }
                
                if (check == true)
                {
                    Artifact a = GM.player.artifactory.GetArtifact(1000);
                    if (a == null)
                    {
                        a = new Artifact(1000);
                        GM.player.artifactory.artifacts.Add(a);
                        GM.PopUpBox("Artifact Discovered", "Randomly for no reason that class level made you discover the " + a.GetData().name + "!  Go check it out in the Artifactory!", 3, Feature.fortress, "Icons/Artifacts/" + a.id.ToString());
                    }
                }
            }
        }
        if (id == 12)
        {
            if (level >= 5)
            {
                bool check = false;
                if (hero.GetClass(11).level >= 5)
                {
                    check = true;
                }
                if (check == true)
                {
                    Artifact a = GM.player.artifactory.GetArtifact(1000);
                    if (a == null)
                    {
                        a = new Artifact(1000);
                        GM.player.artifactory.artifacts.Add(a);
                        GM.PopUpBox("Artifact Discovered", "Randomly for no reason that class level made you discover the " + a.GetData().name + "!  Go check it out in the Artifactory!", 3, Feature.fortress, "Icons/Artifacts/" + a.id.ToString());
                    }
                }
            }
        }
        // Classes 7 and 8 work the same way, unlocking research 401 if it is not already present.
        if (id == 7)
        {
            if (level >= 5)
            {
                bool check = false;
                if (hero.GetClass(8).level >= 5)
                {
                    check = true;
                }

                if (check == true)
                {
                    Research r = GM.player.researchLab.GetResearch(401);
                    if (r == null)
                    {
                        r = GM.player.researchLab.UnlockResearch(401, GM, true);
                        GM.PopUpBox("Research Project Unlocked", "Randomly for no reason that class level made you discover the " + r.GetData().name + " research project!  Go check it out in the Research Lab!", 3, Feature.fortress, "Icons/Classes/21");
                    }
                }
            }
        }
        if (id == 8)
        {
            if (level >= 5)
            {
                bool check = false;
                if (hero.GetClass(7).level >= 5)
                {
                    check = true;
                }

                if (check == true)
                {
                    Research r = GM.player.researchLab.GetResearch(401);
                    if (r == null)
                    {
                        r = GM.player.researchLab.UnlockResearch(401, GM, true);
                        GM.PopUpBox("Research Project Unlocked", "Randomly for no reason that class level made you discover the " + r.GetData().name + " research project!  Go check it out in the Research Lab!", 3, Feature.fortress, "Icons/Classes/21");
                    }
                }
            }
        }

        // Each class skill whose unlock level has been reached is offered to the hero. Only skills
        // LearnSkill reports as newly learned are added to the message.
        foreach (int i in GetData().skills)
        {
            SkillData skillData = new SkillData(i);
            if (skillData.unlockClassLevel <= level)
            {
                if (hero.LearnSkill(skillData))
                {
                    s.Append("The skill <smallcaps>").Append(skillData.skillName).Append("</smallcaps> was unlocked");
                    // A newly learned tier 1 skill also becomes the default class skill.
                    if (skillData.tier == 1 )
                    {
                        Skill sk = hero.GetSkill(skillData.id);
                        hero.SetDefaultSkill(sk);
                        s.Append(" and auto equipped in the default class skill slot");
                    }
                    s.Append("!");
                }
            }
        }

        GM.PopUpBox("Class Level Gained", s.ToString(), 2, Feature.none, "", Resources.Load<Sprite>("Icons/Classes/" + id.ToString()));

        // Talent points and stats are recalculated after the new level and skills, so they reflect
        // both.
        hero.CalcTalentPoints(GM);


        hero.UpdateModifiedStats(GM);
        GM.cheevMgr.CheckCheevProgress(530, 0);
    }

    public ClassData GetData()
    {
        // ClassData is built on first use and cached; it is not serialized.
        if (data == null)
        {
            data = new ClassData(this.id);
        }
        return data;
    }

    public void SetExpReqdAmounts(Rarity heroRarity, int maxLevel)
    {
        // if class level is zero, it means we don't own the class, so we don't need to do all these calcs
        if (level == 0)
        {
            return;
        }
        // The level is rebuilt from scratch on every call. Example: first threshold 100, rarity
        // multiplier 1, perLevelXPMult 1.5, exp 300. Level 2 then gives expLast 100 and expNext
        // 250, and level 3 gives expLast 250 and expNext 475. The loop stops at level 3.
        level = 1;
        expLast = 0;
        expNext = GetData().firstlevelXPneeded * GetData().GetHeroRarityClassExpMult(heroRarity);
        while (exp >= expNext)
        {
            level++;
            // Each level's span is the previous span times perLevelXPMult, so the thresholds grow
            // geometrically.
            double diff = (expNext - expLast) * GetData().perLevelXPMult;
            expLast = expNext;
            expNext += diff;            
            // On reaching maxLevel the loop ends and exp is clamped, so levels beyond the cap are
            // never counted.
            if (level == maxLevel)
            {
                exp = expLast;

                return;
            }
        }
    }

    public void Unlock(Rarity heroRarity)
    {
        // The level must be non-zero before SetExpReqdAmounts runs, because that method skips
        // classes at level zero.
        level = 1;
        exp = 0;
        SetExpReqdAmounts(heroRarity, 5);
    }

}
