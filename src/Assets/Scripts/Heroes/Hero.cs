/*
 * Models a hireable combat unit. When it is created it rolls rarity, stats, elemental resistances
 * and a first experience threshold, and afterwards it tracks levels, classes, activities, skills,
 * talents, equipment, relic and battle stance. Most changes end in UpdateModifiedStats, which
 * clears equipment contributions, rebuilds the property pool from the active equipment set and
 * relic, and recomputes damage, block, combat chances and every stat. Experience flows from
 * GainActivityExp into GainExp and class experience, and GainExp calls LevelUpExp, which reruns
 * UpdateModifiedStats and CalcTalentPoints. Most lookups create and store a missing entry, so
 * callers get a non-null object.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Hero : Character
{
    /// <summary>
    /// The passiveType of this single passive is checked throughout the class. Its value is usually
    /// applied as a 1 + value multiplier, but CalcTalentPoints and the affinity lookups add it as a
    /// flat amount, and GainRelicCharge multiplies by the value itself.
    /// </summary>
    public HeroPassive passiveAbility = new HeroPassive();
    public int hireDateTime;
    public float heroAge;
    /// <summary>
    /// Rolled once in the constructor. It drives passive generation, the starting stat medians, the
    /// first experience threshold and the talent point multiplier.
    /// </summary>
    public Rarity heroRarity;
    public int avatar;
    public int level;
    /// <summary>
    /// Base first-level threshold, rolled near 100 in the constructor; ResetExpToInitialState adds
    /// a rarity bonus on top of it.
    /// </summary>
    public double initialExpReq;
    /// <summary>
    /// exp is cumulative, because level-ups never subtract from it. expLast and expNext are
    /// therefore absolute thresholds around the current level, not per-level amounts.
    /// </summary>
    public double exp;
    public double expLast;
    public double expNext;
    /// <summary>
    /// Runtime-only; UpdateAttackSpeed stretches attack delay by 10% when this is 1.
    /// </summary>
    [NonSerialized]
    public int formationRow;
    [NonSerialized]
    public double lastExpAmountGained;
    /// <summary>
    /// Set by GainExp when a level is gained. At the end of GainExp it stays set while the hero is
    /// adventuring and is cleared otherwise.
    /// </summary>
    [NonSerialized]
    public bool leveledUp;
    public List<ElementalProperty> baseResistences = new List<ElementalProperty>();
    /// <summary>
    /// Two parallel equipment sets. currentEquipList picks which one GetEquipped,
    /// GetCurrentEquipList and stat building read.
    /// </summary>
    public List<Equipment> equipped = new List<Equipment>();
    public List<Equipment> equippedB = new List<Equipment>();
    public List<Equipment> heldForTrail = new List<Equipment>();
    /// <summary>
    /// Per-element totals of equipment elemental mods. BuildPropertyPool rebuilds them from scratch
    /// on every stat update, so they are not saved.
    /// </summary>
    [NonSerialized]
    public List<ElementalProperty> equipElementMods = new List<ElementalProperty>();
    public List<DojoProgress> dojoProgress = new List<DojoProgress>();
    public List<HeroClass> classProgress = new List<HeroClass>();
    /// <summary>
    /// Counts down in AdjustCountdowns only while deathCount is above zero; ResetRezClock sets it
    /// to 3600 divided by the rez speed rollup.
    /// </summary>
    public float rezResetClock = 3600;
    public List<Skill> skills = new List<Skill>();
    public List<SkillLoadout> skillLoadouts = new List<SkillLoadout>();
    public List<Talent> talents = new List<Talent>();
    public List<Activity> activityProgress = new List<Activity>();
    public List<Book> books = new List<Book>();
    public List<int> offeredPassives = new List<int>();
    public Activities activity;
    /// <summary>
    /// 0 selects equipped and any other value selects equippedB; SwapEquipList toggles between 0
    /// and 1.
    /// </summary>
    public int currentEquipList;
    public int equippedRelicID;
    /// <summary>
    /// Cached relic for equippedRelicID. It is not saved, so GainRelicCharge reloads it when it is
    /// null or when its id no longer matches.
    /// </summary>
    [NonSerialized]
    public Relic equipRelic;
    public int currentClassID;
    /// <summary>
    /// Runtime-only links that SetClass resolves from currentClassID. UpdateModifiedStats and
    /// ResetItemCooldown read them, so SetClass must have run on a deserialized hero before those
    /// calls.
    /// </summary>
    [NonSerialized]
    public HeroClass currentClass;
    [NonSerialized]
    public ClassData currentClassData;
    public float classResetTimer;
    public float itemCooldownTimer;
    /// <summary>
    /// Counts down in TimePasses and is set back to 84000 by Prestige.
    /// </summary>
    public float prestigeTimer = 84000;
    public int currentBook;
    public bool advanceBook;
    public List<PrestigeUpgrade> prestigeUpgrades;
    /// <summary>
    /// Not saved; CalcTalentPoints recomputes it on every level-up. talentPointsUsed is stored and
    /// is changed by LevelUpTalent and ResetAllTalents.
    /// </summary>
    [NonSerialized]
    public int talentPointsEarned;
    public int talentPointsUsed;
    public float talentResetCountdown;
    public List<Stance> battleStances = new List<Stance>();
    /// <summary>
    /// Id into battleStances, whose entries 0 to 7 are created by the constructor. Stance 3 also
    /// shortens item windup in SetItemWindupDelay.
    /// </summary>
    public int currentBattleStance = 1;
    [NonSerialized]
    public StanceData stanceData;
    /// <summary>
    /// Item id waiting to be used. ReclaimUnusedBattleItem returns a positive id to the bag unless
    /// a consume roll takes it.
    /// </summary>
    [NonSerialized]
    public int queuedBattleItemID;
    public int attacksSinceLastCrit = 0;
    /// <summary>
    /// Fraction of max HP at or below which NeedsHealed reports true; 0.4 means 40% or lower.
    /// </summary>
    public float healThreshold = 0.4f;
    public float skillVsItemSetting = 0.5f;
    public Metrics metrics = new Metrics();
    [System.NonSerialized]
    public Vector3 savedClassPos = new Vector3(0, 0, 0);
    [System.NonSerialized]
    public Vector3 savedTalentPos = new Vector3(0, 0, 0);
    public bool locked = false;
    /// <summary>
    /// True only on copies built by CloneForEquipCompare. BuildPropertyPool then leaves the relic's
    /// assignedHero pointing at the real hero.
    /// </summary>
    [System.NonSerialized]
    public bool clone = false;
    [System.NonSerialized]
    public double curCombatDamage;
    [System.NonSerialized]
    public bool classPosSet;
    [System.NonSerialized]
    public bool talentPosSet;
    /// <summary>
    /// Leaves every field at its initializer, so CloneForEquipCompare fills in only what it needs;
    /// the GameManager constructor below does the full roll.
    /// </summary>
    public Hero()
    {
    }

    /// <summary>
    /// Builds a throwaway copy for previewing gear. Stats and both equipment lists are rebuilt
    /// entry by entry through new Stat and CloneEquipment. Talents, metrics, passive, prestige
    /// upgrades, dojo progress and books are assigned by reference and shared with this hero.
    /// classProgress and baseResistences are new lists holding the same element objects. Any field
    /// not listed keeps the parameterless constructor's value.
    /// </summary>
    public Hero CloneForEquipCompare()
    {
        Hero cloneTemp = new Hero()
        {
            id = this.id,
            currentClass = this.currentClass,
            currentClassData = this.currentClassData,
            currentClassID = this.currentClassID,
            level = this.level,
            formationRow = this.formationRow,
            equipped = new List<Equipment>(),
            equippedB = new List<Equipment>(),
            equippedRelicID = this.equippedRelicID,
            talents = this.talents,
            metrics = this.metrics,
            passiveAbility = this.passiveAbility,
            prestigeUpgrades = this.prestigeUpgrades,
            heroRarity = this.heroRarity,
            stats = new List<Stat>(),
            dojoProgress = this.dojoProgress,
            books = this.books,
            clone = true,
        };

        foreach(Stat stat in this.stats)
        {
            cloneTemp.stats.Add(new Stat(stat));
        }
        foreach(Equipment equip in this.equipped)
        {
            cloneTemp.equipped.Add(equip.CloneEquipment());
        }
        foreach (Equipment equip in this.equippedB)
        {
            cloneTemp.equippedB.Add(equip.CloneEquipment());
        }
        foreach(HeroClass hc in this.classProgress)
        {
            cloneTemp.classProgress.Add(hc);
        }
        foreach (ElementalProperty resist in this.baseResistences)
        {
            cloneTemp.baseResistences.Add(resist);
        }

        return cloneTemp;
    }

    /// <summary>
    /// The first hero gets id 0, crappy rarity and a stat bonus of 1. Later hires get a unique id,
    /// a rarity rolled against the tavern odds and the global starting-stat multiplier. Rarity must
    /// be set before the passive, the offered passives, the stats and the experience threshold are
    /// derived from it. classProgress must exist before SetClass looks up the class.
    /// </summary>
    public Hero(GameManager GM, bool initialHero = false)
    {
        if (initialHero)
        {
            id = 0;
        }
        else
        {
            id = CustomFunx.GetUniqueHeroID(GM.player);
        }

        type = CombatantType.Hero;
        hireDateTime = Epoch.Current();
        name = CustomFunx.GenerateRandomHeroName(GM, initialHero);
        avatar = UnityEngine.Random.Range(1, 201);
        level = 1;
        exp = 0;

        // Creates stances 0 through 7 so that GetStance always finds the current one; stance 1 is
        // the starting stance.
        for (int i = 0; i < 8; i++)
        {
            battleStances.Add(new Stance(i));
        }
        currentBattleStance = 1;
        stanceData = StanceData.GetStanceData(currentBattleStance);

        double baseStatBonus = 1;
        if (!initialHero)
        {
            // Rarity starts at crappy and steps up one for each odds threshold the pick exceeds,
            // stopping at the first threshold it is at or under. With odds 0.5, 0.8 and 0.95 and a
            // pick of 0.6, the pick passes 0.5, stops at 0.8 and ends one step above crappy.
            double heroRarityPick = CustomFunx.GetRandomNumber(0, 1);
            List<double> oddsList = GM.tavern.DetermineHeroRarityOdds();
            Rarity rarity = Rarity.crappy;
            foreach (double odds in oddsList)
            {
                if (heroRarityPick <= odds)
                    break;
                else
                    rarity = rarity + 1;

            }

            // Both sources are multipliers centred on 1, so the fortress upgrade contributes only
            // its excess. A global mult of 1.1 and an upgrade amount of 1.05 give 1.1 + 0.05 =
            // 1.15.
            baseStatBonus = GM.GetGlobalModValue(GlobalModTypes.startingHeroStats, false, ModType.mult);
            baseStatBonus += GM.player.fortress.GetBuilding(13).GetUpgradeAmount(3) - 1;
            heroRarity = rarity;
        }
        else
        {
            heroRarity = Rarity.crappy;
        }

        passiveAbility.GenerateNewPassive(this.heroRarity, GM);
        GenerateOfferedPassiveList();

        RollInitialStats(baseStatBonus);        

        // The first threshold is drawn weighted toward the middle of 96.5 to 103.5;
        // ResetExpToInitialState then adds the rarity bonus.
        initialExpReq = CustomFunx.RandomWeightedTowardsMedian(96.5, 103.5, 0, 0);
        ResetExpToInitialState();

        classProgress = new List<HeroClass>();
        // SetClass creates the class entry through GetClass and picks the default skill while the
        // entry still has its created level. The level is forced to 1 only afterwards.
        this.SetClass(this.currentClassID, GM);        
        this.currentClass.level = 1;

        activityProgress = new List<Activity>();
        this.BuildActivityList();

        talents = new List<Talent>();

        statusEffects = new List<StatusEffect>();

        metrics = new Metrics();
        metrics.metrics = new List<Metric>();

        status = CombatStatus.waitingForTurn;

        // Resistances are rolled last, and SetInitialElementResistance ends by running
        // CalcResistances.
        this.SetInitialElementResistance(GM, initialHero);
    }

    /// <summary>
    /// Rerolls all ten stats with bonus 1, so the global and fortress starting-stat bonuses from
    /// hiring are not reapplied. Rarity still shifts the medians.
    /// </summary>
    public void ResetBaseStats()
    {
        double baseStatBonus = 1;
        RollInitialStats(baseStatBonus);
    }

    /// <summary>
    /// Folds one item into the combat fields. A weapon overwrites attacks, attack delay, damage
    /// variance, splash chance and targets, and a shield overwrites deflect chance and block
    /// variance. Each attribute mod adds into damage or block when it names them, and into the
    /// matching Stat as a flat or multiplicative equipment bonus. This method only adds, so
    /// UpdateModifiedStats must reset stats and pools first or values would stack.
    /// </summary>
    public void AddEquipmentStatsProperties(Equipment equipment, GameManager GM)
    {
        if(equipment.GetData().slot == EquipSlot.weapon)
        {
            attacks = equipment.GetData().attacks;
        }        

        if (equipment.GetData().slot == EquipSlot.weapon)
        {
            UpdateAttackSpeed(equipment);
            damageVariance = equipment.GetData().variance;
            splashChance = equipment.splashDeflectChance;
            attackTargets = equipment.GetData().targets;
        }
        else if(equipment.GetData().slot == EquipSlot.shield)
        {
            deflectChance = equipment.splashDeflectChance;
            blockVariance = equipment.GetData().variance;
        }
        
        foreach (EquipMod mod in equipment.attributes)
        {
            switch (mod.stat)
            {
                case Stats.damage:
                    damage += (float)mod.amount;
                    break;
                case Stats.block:
                    block += (float)mod.amount;
                    break;
            }
            // A mod whose stat has no Stat entry on this hero skips this part and counts only
            // through the damage and block switch above.
            Stat affectedStat = GetStat(mod.stat);
            if (affectedStat != null)
            {
                if (mod.type == ModType.flat)
                    affectedStat.AddEquipmentStats(mod.amount);
                else
                    affectedStat.AddEquipmentMult(mod.amount);                
            }
        }
        for (int i = 0; i < equipment.properties.Count; i++)
        {
            AddToPropertyPool(equipment.properties[i]);
        }
        for (int i = 0; i < equipment.elementMods.Count; i++)
        {
            AddToElementAdjustPool(equipment.elementMods[i]);
        }
    }

    /// <summary>
    /// Merges by element: a matching entry gains the property's actual value, and otherwise a new
    /// entry starts at that value. Two items each giving 0.05 fire end as a single fire entry worth
    /// 0.1.
    /// </summary>
    public void AddToElementAdjustPool(ElementalProperty property)
    {
        bool added = false;
        foreach(ElementalProperty prop in equipElementMods)
        {
            if(prop.element == property.element)
            {
                prop.AddToValue(property.GetActualValue());
                added = true;
            }
        }
        if (!added)
        {
            ElementalProperty e = new ElementalProperty(property.element, property.GetActualValue());
            equipElementMods.Add(e);
        }
    }

    /// <summary>
    /// Sums values per bonus type instead of keeping duplicates. Bonuses of 0.1 and 0.15 leave one
    /// entry of 0.25; a new entry is created with its third argument fixed at 1.
    /// </summary>
    public void AddToPropertyPool(SpecialProperty property)
    {
        bool added = false;
        foreach(SpecialProperty p in propertyPool)
        {
            if(p.bonus == property.bonus)
            {
                p.value += property.value;
                added = true;
            }
        }
        if (!added)
        {
            SpecialProperty p = new SpecialProperty(property.bonus, property.value, 1f);
            propertyPool.Add(p);
        }
    }

    /// <summary>
    /// Talent and class reset timers count down with no floor. The rez clock counts down only after
    /// at least one death, and heroAge counts up.
    /// </summary>
    public void AdjustCountdowns(float duration)
    {
        this.talentResetCountdown -= duration;
        this.classResetTimer -= duration;
        if (this.deathCount > 0)
        {
            this.rezResetClock -= duration;
        }

        this.heroAge += duration;
    }

    /// <summary>
    /// Combines a relic multiplier with a pool value stored as an offset from 1. For a non-zero
    /// entry both branches compute (1 + old) * value - 1: old 0.1 with value 1.2 gives 0.32, and
    /// old -0.1 with value 1.2 gives 0.08. A bonus not yet in the pool is added as value - 1, so
    /// 0.9 becomes -0.1.
    /// </summary>
    public void ApplyRelicProperty(GlobalModTypes type, double value)
    {
        bool added = false;
        foreach (SpecialProperty p in propertyPool)
        {
            if (p.bonus == type)
            {
                if (p.value == 0)
                {
                    p.value = value;
                }
                else if (p.value > 0)
                {
                    p.value = ((1 + p.value) * value) - 1;
                }
                else
                {
                    p.value = -1 + ((1 + p.value) * value);
                }
                added = true;
            }
        }
        if (!added)
        {
            SpecialProperty p = new SpecialProperty(type, ((1-value) * -1), 1f);
            propertyPool.Add(p);
        }
    }

    /// <summary>
    /// Makes sure every Activities value except waitingForTrial has a progress entry; existing
    /// entries keep their level.
    /// </summary>
    public void BuildActivityList()
    {
        foreach (Activities act in Enum.GetValues(typeof(Activities)))
        {
            if (act == Activities.waitingForTrial) continue;
            Activity realActivity = GetActivityProgress(act);

            if (realActivity == null)
            {                
                realActivity = new Activity(act);
                activityProgress.Add(realActivity);
            }            
        }
    }

    /// <summary>
    /// Rebuilds propertyPool and equipElementMods from nothing, in this order: weapon, shield, the
    /// rest of the active set, then the relic's hero drawbacks. Clearing first is what lets
    /// UpdateModifiedStats call this on every rebuild without stacking.
    /// </summary>
    public void BuildPropertyPool(GameManager GM)
    {
        propertyPool.Clear();
        equipElementMods.Clear();
        Equipment weapon = GetEquipped(EquipSlot.weapon);
        if (weapon != null)
            AddEquipmentStatsProperties(weapon, GM);
        Equipment shield = GetEquipped(EquipSlot.shield);
        if (shield != null)
            AddEquipmentStatsProperties(shield, GM);
        // Don't want to add+mult properties twice if someone equips the same thing in two slots.
        foreach (Equipment equip in GetCurrentEquipList())
        {
            if (equip != weapon && equip != shield)
                AddEquipmentStatsProperties(equip, GM);
        }
        // A relic id of 0 or less means no relic. Drawbacks are applied after all equipment, so
        // ApplyRelicProperty scales the summed equipment value for that bonus.
        if (equippedRelicID > 0)
        {
            Relic relic = GM.player.reliquary.GetRelic(equippedRelicID);
            // Only the real hero claims the relic; a comparison clone must not replace
            // assignedHero.
            if (!clone)
            {
                relic.assignedHero = this;
            }
            double heroBonusMod;
            int i = 0;
            foreach (GlobalModTypes drawback in relic.GetData().heroDrawback)
            {
                heroBonusMod = relic.GetDrawback(drawback, GM);
                ApplyRelicProperty(drawback, heroBonusMod);
                i++;
            }
        }
    }

    /// <summary>
    /// Recomputes the earned total from scratch, then floors it. Flat sources are the passive and
    /// prestige points, the sum 2 + 3 + ... + level, 1.75 per level of each activity above level 1,
    /// 2 per class level, 1.5 per level of each known or equipped skill, 25 for the portal
    /// threshold, and the book bonus and global flat points. The global and rarity multipliers come
    /// last. A level 4 hero with nothing else gets 2 + 3 + 4 = 9.
    /// </summary>
    public void CalcTalentPoints(GameManager GM)
    {
        double points = 0;
        if (this.passiveAbility.passiveType == HeroPassiveType.moreTalentPoints)
        {
            points += this.passiveAbility.value;
        }

        points += this.GetPrestigeUpgrade(PrestigeUpgradeType.talentPoints).GetValue(0);

        for (int i = 2; i <= this.level; i++)
        {
            points += i;
        }

        foreach (Activity a in this.activityProgress)
        {
            if (a.level <= 1)
            {
                continue;
            }
            points += a.level * 1.75;
        }
        foreach (HeroClass c in this.classProgress)
        {
            points += c.level * 2;
        }

        foreach (Skill sk in this.skills)
        {
            points += sk.level * 1.5;
        }
        foreach (Skill sk in this.equippedSkills)
        {
            points += sk.level * 1.5;
        }

        if (GM.player.maps.GetMap(MapType.infinity, 2).ConvertToInfinityPortal().IsThresholdMet(3))
        {
            points += 25;
        }

        points += GM.player.library.GetBookBonus(530, GM, this);

        points += GM.GetGlobalModValue(GlobalModTypes.talentPoints, true, ModType.flat);
        points *= GM.GetGlobalModValue(GlobalModTypes.talentPoints, true, ModType.mult);


        // Multipliers run from 1.01 for common to 1.24 for awesome, and crappy keeps 1. With 100
        // points an epic hero ends at 112 before flooring.
        switch (this.heroRarity)
        {
            case Rarity.common:
                points *= 1.01;
                break;
            case Rarity.uncommon:
                points *= 1.03;
                break;
            case Rarity.rare:
                points *= 1.06;
                break;
            case Rarity.uber:
                points *= 1.09;
                break;
            case Rarity.epic:
                points *= 1.12;
                break;
            case Rarity.legendary:
                points *= 1.15;
                break;
            case Rarity.mythic:
                points *= 1.18;
                break;
            case Rarity.divine:
                points *= 1.21;
                break;
            case Rarity.awesome:
                points *= 1.24;
                break;
        }

        this.talentPointsEarned = Convert.ToInt32(Math.Floor(points));
    }

    /// <summary>
    /// Shrinks the miss share by targeting quality using 1 - (1 - base) / quality. Base 0.4 gives
    /// 0.4 at quality 1 and 0.7 at quality 2. The manual base 0.6667 at quality 2 gives about
    /// 0.833, and a quality below 1 lowers the chance.
    /// </summary>
    public float CalcTargetChance(GameManager GM, bool manual = false)
    {
        float tarQual = (float)this.GetCombatModRollup(GlobalModTypes.targetingQuality, GM, false);
        float baseVal = 0.4f;
        if (manual)
        {
            baseVal = 0.6667f;
        }
        return 1f - ((1f - baseVal) / tarQual);
    }

    /// <summary>
    /// The random pick covers 1 to 200, because the int overload of Random.Range excludes its upper
    /// bound.
    /// </summary>
    public void ChangeAvatar(int whichAvatar, bool random = false)
    {
        if (random)
        {
            this.avatar = UnityEngine.Random.Range(1, 201);
        }
        else
        {
            this.avatar = whichAvatar;
        }
    }

    /// <summary>
    /// Choosing the current stance does nothing. Otherwise the time spent in the outgoing stance
    /// sets the strength of a one-off effect tied to the incoming stance. effectBaseValue is log
    /// base 9 of that duration minus 1: 81 gives 1, 729 gives 2, and 9 or less gives 0 or below and
    /// no effect. The stance change and quest progress happen either way.
    /// </summary>
    public void ChangeBattleStance(int stanceID, GameManager GM)
    {
        if (stanceID == this.currentBattleStance)
        {
            return;
        }

        Stance cur = this.GetStance(this.currentBattleStance);
        this.currentBattleStance = stanceID;
        double effectBaseValue = Math.Log(cur.currentDuration, 9) - 1;
        Debug.Log("Effect base of stance change: " + effectBaseValue.ToString());
        cur.SwitchToStance();
        this.stanceData = StanceData.GetStanceData(this.currentBattleStance);
        GM.player.quester.ApplyQuestProgress(QuestType.stance, 1);

        if (effectBaseValue > 0)
        {
            switch (stanceID)
            {
                // Stance 0 shortens battleTimer by 0.15 per effect point, and only during combat.
                case 0:
                    if (GM.combat.inCombat)
                    {
                        this.battleTimer -= (float)effectBaseValue * 0.15f;
                    }
                    break;
                case 1:
                    // Stance 1 adds stacks to positive status effects (effect^0.8) and consumes
                    // stacks from negative ones (effect^0.5); at effect 1 both are one stack.
                    foreach (StatusEffect eff in this.statusEffects)
                    {
                        if (eff.IsPositive())
                        {
                            eff.AddStack(Mathf.Pow((float)effectBaseValue, 0.8f));
                        }
                        else
                        {
                            eff.ConsumeStack(Mathf.Pow((float)effectBaseValue, 0.5f));
                        }
                    }
                    foreach (Buff buff in this.buffs)
                    {
                        if(buff.modAmount < 1) // Adverse effect, so half the duration.
                        {
                            buff.buffDuration /= 2;
                        }
                        else // Beneficial effect, so increase the duration.
                        {
                            buff.buffDuration += (float)effectBaseValue * 10;
                        }                        
                    }
                    break;
                case 2:
                    // Stance 2 puts skill slot 0 and the battle slot on a cooldown of 3 per effect
                    // point. It also grants a skill damage buff of 0.05 per point that lasts 10
                    // per point.
                    float cd = 3f * (float)effectBaseValue;
                    this.CooldownSkill(0, cd, true);
                    this.AddBuff(new Buff(GlobalModTypes.damageSkill, 0.05 * effectBaseValue, 10f * (float)effectBaseValue, 0, EffectSource.stance, UpgradeDisplayType.xMultiplier), GM);
                    this.GetBattleSlot(GM.exploreUI).CooldownSkill(cd);
                    break;
                case 3:
                    if (GM.combat.inCombat)
                    {
                        // In combat, stance 3 uses up to floor(effect) battle items and stops
                        // early when GetItemToUse yields an id of 0 or less; effect 2.7 allows two
                        // items.
                        int totalNumber = (int)Math.Floor(effectBaseValue);
                        for (int i = 0; i < totalNumber; i++)
                        {
                            this.queuedBattleItemID = GM.combat.GetItemToUse().id;
                            if (this.queuedBattleItemID <= 0)
                            {
                                break;
                            }
                            GM.combat.useItem.UseItemInBattle(this, this.queuedBattleItemID, false, true);
                        }
                    }
                    break;
                case 4:
                    // Stance 4 applies a player-wide dodge multiplier of 1 + 0.15 per point
                    // lasting 30 per point; effect 2 gives 1.3 for 60.
                    double mult = 0.15 * effectBaseValue + 1;
                    float bufDur = 30f * (float)effectBaseValue;
                    Buff b = new Buff(GlobalModTypes.chanceDodge, mult, bufDur, 0, EffectSource.stance, UpgradeDisplayType.xMultiplier);
                    GM.player.AddBuff(b, true, GM);
                    break;
                case 5:
                    // Stance 5 buffs this hero's toughness and spirit by 1 + 0.2 per point, for 30
                    // per point.
                    double multB = 0.2 * effectBaseValue + 1;
                    float bufDurB = 30f * (float)effectBaseValue;
                    Buff bT = new Buff(GlobalModTypes.toughness, multB, bufDurB, 0, EffectSource.stance, UpgradeDisplayType.xMultiplier);
                    this.AddBuff(bT, GM);
                    Buff bS = new Buff(GlobalModTypes.spirit, multB, bufDurB, 0, EffectSource.stance, UpgradeDisplayType.xMultiplier);
                    this.AddBuff(bS, GM);
                    break;
                case 6:
                    if (GM.combat.inCombat)
                    {
                        double Mullet = this.GetEffectiveStat(Stats.mulletude, GM);
                        foreach (Enemy e in GM.adventureMgr.activeEvent.battle.battleEnemies)
                        {
                            // Each enemy is rolled separately: below 0.45 sets only delay, 0.45 to
                            // 0.9 sets only dazed, and the top 10% sets both. dazed triggers
                            // DelayAction, and delay applies the dazed status with strength
                            // sqrt(effect). Both use this hero's mulletude.
                            double rand = CustomFunx.GetRandomNumber(0, 1);
                            bool delay = false;
                            bool dazed = false;
                            if (rand < 0.45)
                            {
                                delay = true;
                            }
                            else if (rand < 0.9)
                            {
                                dazed = true;
                            }
                            else
                            {
                                dazed = true;
                                delay = true;
                            }
                            if (dazed)
                            {
                                e.DelayAction(effectBaseValue, Mullet, GM);
                            }
                            if (delay)
                            {
                                e.ApplyStatusEffect(StatusEffects.dazed, 1, Mathf.Sqrt((float)effectBaseValue), Mullet, GM);
                            }
                        }
                    }
                    break;
                case 7:
                    foreach (Hero hero in GM.adventureMgr.adventureParty.heroes)
                    {
                        // Stance 7 multiplies effectBaseValue by 0.95 to 1.05 before each
                        // application and keeps the changed value. The drift therefore accumulates
                        // across both effects and across heroes in party order.
                        effectBaseValue *= CustomFunx.GetRandomNumber(0.95, 1.05);
                        hero.ApplyStatusEffect(StatusEffects.regen, 1, Mathf.Sqrt((float)effectBaseValue), 0, GM);
                        effectBaseValue *= CustomFunx.GetRandomNumber(0.95, 1.05);
                        hero.ApplyStatusEffect(StatusEffects.inspired, 1, Mathf.Sqrt((float)effectBaseValue), 0, GM);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// A currentBook of 0 means nothing is being read. Otherwise the id must resolve in the
    /// player's library; the book is checked back in and the field cleared.
    /// </summary>
    public void CheckInCurrentBook(GameManager GM)
    {
        if (this.currentBook == 0)
        {
            return;
        }

        Book thisBook = GM.player.library.GetBook(this.currentBook);
        thisBook.CheckIn();        
        this.currentBook = 0;
    }

    /// <summary>
    /// Records damage in the hero's and player's metrics and in the per-combat total, and passes it
    /// to the relic as charge. GainRelicCharge ignores it when no relic is equipped or the amount
    /// is not positive.
    /// </summary>
    public void DealtDamage(GameManager GM, double damage)
    {
        metrics.UpdateMetric(MetricType.damageDealt, damage);
        this.curCombatDamage += damage;
        GM.player.metrics.UpdateMetric(MetricType.damageDealt, damage);
        this.GainRelicCharge(RelicChargeMode.damageDealt, (float)damage, GM);
    }

    /// <summary>
    /// Replaces whatever sits in the new item's slot in the active set. A real equip sends the old
    /// item back to inventory and takes the new one out of it. With clone set, inventory is left
    /// alone so a comparison copy can try gear. Features touched by either item are collected and
    /// refreshed at the end; stats are not rebuilt here.
    /// </summary>
    public void Equip(GameManager GM, Equipment equip, bool clone = false)
    {
        List<Feature> features = new List<Feature>();
        Equipment equipped = this.GetEquipped(equip.GetData().slot);
        List<Equipment> relevantEquip = this.GetCurrentEquipList();
        if (equipped != null)
        {
            if(!clone)
                GM.inventoryMgr.GainItem(equipped, true, Feature.inventory);
            features = GM.inventoryMgr.CheckForFeatureBonusUpdate(equipped, features);
            relevantEquip.Remove(equipped);
        }

        if (!clone)
            GM.inventoryMgr.RemoveItem(equip);
        features.AddRange(GM.inventoryMgr.CheckForFeatureBonusUpdate(equip, features));

        relevantEquip.Add(equip);
        if (equip.GetData().slot == EquipSlot.weapon && !clone)
        {
            BattleSlot bSlot = GetBattleSlot(GM.exploreUI);
                if (bSlot != null)
                    bSlot.UpdateAttackSprite();
        }
        else if(equip.GetData().id == 1 && !clone)
        {
            int rarity = (int)equip.rarity;
            int heroRare = (int)this.heroRarity;
            if (rarity > heroRare)
            {
                GM.cheevMgr.CheckCheevProgress(5500, heroRare);
            }
            else
            {
                GM.cheevMgr.CheckCheevProgress(5500, rarity);
            }
        }
        foreach (Feature f in features)
        {
            GM.UpdateFeatureBonuses(f);
        }
    }

    /// <summary>
    /// Returns false only when equippedSkills already holds maxSkills entries. A matching
    /// unequipped skill moves from skills to equippedSkills.
    /// </summary>
    public bool EquipSkill(int skillId, int maxSkills)
    {
        if (this.equippedSkills.Count >= maxSkills)
        {
            return false;
        }

        Skill toEquip = this.GetSkill(skillId, true);
        if (toEquip == null)
        {
            return true;
        }
        this.equippedSkills.Add(toEquip);
        this.skills.Remove(toEquip);
        return true;
    }

    /// <summary>
    /// Counts down the trigger timer of each item in the equipped list whose data has a positive
    /// base trigger time. When a timer reaches zero it is reset and the first combat effect in the
    /// item's data fires with this hero as source. A long step fires at most once per item per
    /// call.
    /// </summary>
    public void EquipTriggerTime(GameManager GM, float time)
    {
        foreach (Equipment equip in this.equipped)
        {
            if(equip.GetData().baseTriggerTime > 0)
            {
                equip.triggerTimeLeft -= time;
                if(equip.triggerTimeLeft <= 0)
                {
                    equip.ResetTriggerTime();
                    GM.combat.combatEffects.ExececuteCombatEffect(this, equip.GetData().combatEffects[0], null, null);
                }
            }
        }
    }

    /// <summary>
    /// Returns the item in the slot to inventory, removes it from the equipped list and refreshes
    /// the attack sprite for weapons; an empty slot does nothing.
    /// </summary>
    public void Unequip(GameManager GM, EquipSlot slot)
    {
        Equipment equipped = this.GetEquipped(slot);

        if (equipped != null)
        {
            GM.inventoryMgr.GainItem(equipped, true, Feature.inventory);
            this.equipped.Remove(equipped);
            if (slot == EquipSlot.weapon)
            {
                BattleSlot bSlot = GetBattleSlot(GM.exploreUI);
                if (bSlot != null)
                    bSlot.UpdateAttackSprite();
            }
        }
    }

    /// <summary>
    /// Scales raw experience by the global, property, buff, hero-buff, talent, book and prestige
    /// multipliers and the moreXP passive. For online gains outside infinity and trial adventures
    /// the tower adjustment applies too. The result is added, and the hero levels while the
    /// cumulative total reaches expNext. Returns the scaled amount, or 0 for rejected input.
    /// </summary>
    public double GainExp(double expGained, GameManager GM, bool offline = false)
    {
        // Zero, negative and amounts above 100,000,000 are rejected. NaN fails both comparisons,
        // so it falls through to the next check and counts as 1.
        if (expGained <= 0)
        {
            return 0;
        }
        if(expGained > 100000000)
        {
            return 0;
        }

        if(double.IsNaN(expGained))
        {
            expGained = 1;
        }

        // A NaN total is repaired by falling back to the start of the current level.
        if(double.IsNaN(exp))
        {
            exp = expLast;
        }

        expGained *= GM.GetGlobalModValue(GlobalModTypes.xpHero, false, ModType.mult) *
                GetPropertyValue(GlobalModTypes.xpHero) * this.GetBuffValue(GlobalModTypes.xpHero) *
                GM.player.GetGlobalHeroBuffValue(GlobalModTypes.xpHero) *
                GetTalentBonus(GM, 3042) *
                GM.player.library.GetBookBonus(525, GM, this) *
                GetPrestigeUpgrade(PrestigeUpgradeType.heroXP).GetValue(0);

        if(passiveAbility.passiveType == HeroPassiveType.moreXP)
        {
            expGained *= 1 + passiveAbility.value;
        }


        // Online, the tower adjustment applies when there is no current map, when the hero is not
        // adventuring, or when the map is neither infinity nor trial.
        if (!offline)
        {
            if (GM.adventureMgr.curMap == null)
            {
                expGained *= GM.player.tower.heroXpAdjust;
            }
            else if(activity != Activities.adventure)
            {
                expGained *= GM.player.tower.heroXpAdjust;
            }
            else if(GM.adventureMgr.curMap.GetData().mapType != MapType.infinity && GM.adventureMgr.curMap.GetData().mapType != MapType.trial)
            {
                expGained *= GM.player.tower.heroXpAdjust;
            }
        }
        // Relic charge uses the scaled amount, before any level-up.
        this.GainRelicCharge(RelicChargeMode.heroXP, (float)expGained, GM);

        exp += expGained;
        lastExpAmountGained = expGained;

        // The first two level-ups in one call are free. From the third on, half the experience
        // above expLast is removed before each further level, and the loop stops if exp drops
        // below expNext. With expLast 660, expNext 1300 and exp 3000, 1170 is removed, leaving
        // 1830, which still levels.
        int numLevelUpsAllowed = 0;
        while(exp >= expNext)
        {
            if(numLevelUpsAllowed > 1)
            {
                double maxExpMod = (exp - expLast) / 2;
                exp -= maxExpMod;
                if (exp < expNext)
                {
                    break;
                }
            }
            this.LevelUpExp(GM);
            this.leveledUp = true;
            numLevelUpsAllowed++;
        }
        if(leveledUp)
        {
            GM.PopUpBox("Hero Level Gained", name + " is now hero level " + level.ToString() + "!", 1, Feature.none, "Avatars/" + avatar.ToString());
        }
        if (activity != Activities.adventure)
        {
            leveledUp = false;
        }
        return expGained;
    }

    /// <summary>
    /// Picks one of ten stats and adds the amount to its base value; max HP gets double, so 3
    /// becomes 6. Returns the stat chosen.
    /// </summary>
    public Stats GainRandomStat(double amount)
    {
        List<Stats> validStats = new List<Stats>() { Stats.maxHP, Stats.agility, Stats.aptitude, Stats.intelligence, Stats.luck, Stats.mulletude, Stats.perception, Stats.spirit, Stats.strength, Stats.toughness };
        Stats statToGain = CustomFunx.GetRandomItemInList<Stats>(validStats);

        if (statToGain == Stats.maxHP)
            amount *= 2;

        GetStat(statToGain).GainBaseStats(amount);
        return statToGain;
    }

    /// <summary>
    /// The relic reference is not saved, so it is fetched on first use and again whenever
    /// equippedRelicID has changed. The relicCharge passive multiplies the amount by its value
    /// directly, not by 1 + value.
    /// </summary>
    public void GainRelicCharge(RelicChargeMode mode, float amount, GameManager GM)
    {
        if (this.equippedRelicID <= 0)
        {
            return;
        }
        if(amount <= 0)
        {
            return;
        }
        if (this.equipRelic == null)
        {
            this.equipRelic = GM.player.reliquary.GetRelic(this.equippedRelicID);
        }
        if(this.equipRelic.id != this.equippedRelicID)
        {
            this.equipRelic = GM.player.reliquary.GetRelic(this.equippedRelicID);
        }

        if(this.passiveAbility.passiveType == HeroPassiveType.relicCharge)
        {
            amount *= (float)this.passiveAbility.value;
        }

        this.equipRelic.GainCharge(mode, amount, GM);
    }

    /// <summary>
    /// Fills offeredPassives with up to six distinct passive types in shuffled order, skipping the
    /// current passive. Fewer are offered when the rarity's list has fewer candidates.
    /// </summary>
    public void GenerateOfferedPassiveList()
    {
        this.offeredPassives.Clear();
        List<HeroPassiveType> possiblePassives = HeroPassiveData.GeneratePossiblePassivesList(this.heroRarity);
        possiblePassives.Shuffle();
        foreach (HeroPassiveType pType in possiblePassives)
        {
            if(pType == this.passiveAbility.passiveType)
            {
                continue;
            }
            if(this.offeredPassives.Count == 0)
            {
                this.offeredPassives.Add((int)pType);
            }
            else
            {
                bool containsType = false;
                foreach (int type in offeredPassives)
                {
                    if((int)pType == type)
                    {
                        containsType = true;
                    }
                }
                if(!containsType)
                {
                    this.offeredPassives.Add((int)pType);
                }                
            }
            if(this.offeredPassives.Count >= 6)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Outside game start, the name is rerolled by recursion until it matches no existing hero's
    /// name; the recursive call drops startingGame, so retries always check. At game start the
    /// first roll is kept.
    /// </summary>
    public void GenerateRandomName(GameManager GM, bool startingGame = false)
    {
        string newName = RandGen.GetRandomName();
        if (!startingGame)
        {
            foreach (Hero h in GM.player.heroes)
            {
                if (newName == h.name)
                {
                    this.GenerateRandomName(GM);
                    return;
                }
            }
        }
        name = newName;
    }

    /// <summary>
    /// Base gain is duration / 60, so 600 gives 10 before multipliers. Above activity level 50 each
    /// level cuts gain by 3%: level 60 multiplies by 0.97^10, about 0.74. checkingAmountOnly
    /// returns the amount before anything is awarded. Other activities than adventure also pay hero
    /// experience of base / 15 * level^1.06 and class experience of base / 60; dungeon dives double
    /// the base.
    /// </summary>
    public double GainActivityExp(Activities activity, double duration, GameManager GM, bool offline = false, bool checkingAmountOnly = false)
    {
        if(activity == Activities.waitingForTrial)
        {
            return 0;
        }
        if(duration <= 0)
        {
            return 0;
        }
        double expGained = duration / 60;
        double classExp = expGained;
        expGained *= GetCombatModRollup(GlobalModTypes.xpActivity, GM, false) *
            GetTalentBonus(GM, 3061) *
            GM.player.library.GetBookBonus(526, GM, this) *
            GM.player.fortress.GetBuilding(55).GetUpgradeAmount(3) *
            GetPrestigeUpgrade(PrestigeUpgradeType.activityXP).GetValue(0);
        if (GM.player.interventions.IsActive(4))
        {
            expGained *= GM.player.interventions.GetInterventionBonus(4, 0, GM);
        }
        if (activity == Activities.dungeonDive)
        {
            expGained *= GM.player.dungeonDivers.GetDiverUpgrade(3020).GetValue();
        }
        if (!offline)
        {
            expGained *= GM.player.tower.activityXpAdjust;
        }

        if (this.passiveAbility.passiveType == HeroPassiveType.moreActivityXP)
        {
            expGained *= 1 + this.passiveAbility.value;
        }


        // GetActivityProgress creates the entry if it is absent, so even an amount check can add
        // an activity.
        Activity checkLevel = GetActivityProgress(activity);
        if (checkLevel.level > 50)
        {
            expGained *= Math.Pow(.97, checkLevel.level - 50);
        }
        if (checkingAmountOnly)
        {
            return expGained;
        }
        checkLevel.GainExp(expGained, GM, this);
        if (checkLevel.activity != Activities.adventure)
        {
            if(checkLevel.activity == Activities.dungeonDive)
            {
                classExp *= 2;
            }
            // Hero experience uses the activity level after its own gain above. A level-4 activity
            // with base 10 pays 10 / 15 * 4^1.06, about 2.9, before GainExp's multipliers.
            GainExp(classExp / 15 * Math.Pow(checkLevel.level, 1.06), GM, offline);
            currentClass.GainClassExp(classExp / 60, this, GM, offline);
        }

        return expGained;
    }

    /// <summary>
    /// Each item in the equipped list gains the amount times the global equipment experience
    /// multiplier.
    /// </summary>
    public void GainEquipExp(float amount, GameManager GM)
    {
        float equipBoost = (float)GM.GetGlobalModValue(GlobalModTypes.equipXp, false, ModType.mult);
        foreach (Equipment equipped in this.equipped)
        {
            equipped.GainXp(GM, amount * equipBoost);
        }
    }

    /// <summary>
    /// Counts activities at or above the given level, inclusive.
    /// </summary>
    public int GetActivityCountAboveLevel(int level)
    {
        int count = 0;
        foreach(Activity act in this.activityProgress)
        {
            if(act.level >= level)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Never returns null: a missing activity is created with its defaults and stored.
    /// </summary>
    public Activity GetActivityProgress(Activities act)
    {
        Activity a = this.activityProgress.Find(activity => activity.activity == act);
        if (a == null)
        {
            a = new Activity(act);
            this.activityProgress.Add(a);
        }
        return a;
    }

    /// <summary>
    /// Only hero-type books live on the hero, and they are created and stored on first request.
    /// Other book types return null.
    /// </summary>
    public Book GetBook(int book_id)
    {
        BookData data = BookDB.GetBookData(book_id);
        if (data.type == BookType.hero)
        {
            Book b = books.Find(book => book.id == book_id);
            if (b == null)
            {
                b = new Book(book_id);
                books.Add(b);
            }
            return b;
        }
        return null;
    }

    /// <summary>
    /// Returns the neutral value when the id is unknown (1), when the book is not a hero book, or
    /// when the hero has none: 0 for flat bonuses and 1 for multipliers. Unlike GetBook it never
    /// creates an entry.
    /// </summary>
    public double GetBookBonus(GameManager GM, int book_id)
    {
        BookData data = BookDB.GetBookData(book_id);
        if (data == null)
        {
            return 1;
        }
        if (data.type == BookType.hero)
        {
            Book b = books.Find(book => book.id == book_id);
            if (b == null)
            {
                if (data.modType == ModType.flat)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return b.DetermineBonus(GM);
            }
        }
        else
        {
            if(data.modType == ModType.flat)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// Picks the hero's unmaxed book with the fewest completed chapters, among books whose library
    /// copy exists and has no reader assigned (hero_reader_id 0 or less). Ties keep the first book
    /// found, and null is returned when none qualify.
    /// </summary>
    public Book GetBookLowest(GameManager GM)
    {
        Book chosenBook = null;
        int chaptersComp = 999;
        foreach (Book b in books)
        {
            Book playerBook = GM.player.library.GetBook(b.id);
            if (playerBook != null && playerBook.hero_reader_id <= 0 && !b.IsMaxed())
            {
                if (b.chaptersComplete < chaptersComp)
                {
                    chosenBook = b;
                    chaptersComp = b.chaptersComplete;
                }
            }
        }
        return chosenBook;
    }

    /// <summary>
    /// Averages calculated values over the nine stats other than max HP. The fixed divisor of 9
    /// matches the ten-stat list from RollInitialStats; nine stats of 10 give 10.
    /// </summary>
    public double GetAverageStats()
    {
        double sum = 0;
        foreach (Stat s in stats)
        {
            if (s.stat != Stats.maxHP)
            {
                sum += s.calculatedValue;
            }
        }
        return (sum / 9);
    }

    /// <summary>
    /// Returns base resistance plus the element's prestige upgrade and the matching affinity
    /// passive, ignoring equipment. The element must have an entry, and SetInitialElementResistance
    /// creates one for every element except none and random; otherwise res is null.
    /// </summary>
    public float GetAffinityValueNoEquip(Element element)
    {
        ElementalProperty res = this.baseResistences.Find(resist => resist.element == element);
        float baseVal = res.value;
        switch (res.element)
        {
            case Element.air:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.air).GetValue(0);
                if(this.passiveAbility.passiveType == HeroPassiveType.affinityAir)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.awesome:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.awesome).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityAwesome)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.earth:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.earth).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityEarth)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.fire:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.fire).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityFire)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.holy:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.holy).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityHoly)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.lightning:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.lightning).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityLightning)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.pizza:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.pizza).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityPizza)
                {
                    baseVal -= (float)passiveAbility.value;
                }
                break;
            case Element.stupid:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.stupid).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityStupid)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.@void:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.@void).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityVoid)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
            case Element.water:
                baseVal += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.water).GetValue(0);
                if (this.passiveAbility.passiveType == HeroPassiveType.affinityWater)
                {
                    baseVal += (float)passiveAbility.value;
                }
                break;
        }        
        return baseVal;
    }

    public float GetBaseAffinityValue(Element element)
    {
        ElementalProperty res = this.baseResistences.Find(resist => resist.element == element);
        return res.value;
    }

    /// <summary>
    /// Never returns null: a missing class is created and stored, so the null check in UnlockClass
    /// cannot trigger.
    /// </summary>
    public HeroClass GetClass(int id)
    {

        HeroClass c = classProgress.Find(item => item.id == id);
        if (c == null)
        {
            c = new HeroClass(id);
            classProgress.Add(c);
        }
        return c;
    }

    /// <summary>
    /// Weighted sum of calculated stats: the class attack stat counts /2.5, toughness and spirit
    /// /15, agility /10, other non-HP stats /25, and max HP not at all. The attack stat is checked
    /// first, so it keeps /2.5 even when it is toughness, spirit or agility. Attack 100 and
    /// toughness 30 give 40 + 2. For diving, unless ignoreModeLimit is set, the dive combat power
    /// boost scales the result.
    /// </summary>
    public double GetCombatRating(GameManager GM, bool forDiving = true, bool ignoreModeLimit = false)
    {
        double rating = 0;
        foreach(Stat s in this.stats)
        {
            if(s.stat == this.attackStat)
            {
                rating += s.calculatedValue / 2.5;
            }
            else if (s.stat == Stats.toughness)
            {
                rating += s.calculatedValue / 15;
            }
            else if (s.stat == Stats.spirit)
            {
                rating += s.calculatedValue / 15;
            }
            else if (s.stat == Stats.agility)
            {
                rating += s.calculatedValue / 10;
            }
            else if (s.stat != Stats.maxHP)
            {
                rating += s.calculatedValue / 25;
            }
        }

        if(forDiving && !ignoreModeLimit)
        {
            return rating * GM.dungeonDiverMgr.diveCombatPowerBoost;
        }

        return rating;
    }

    /// <summary>
    /// Library-type ids are looked up in the player's library, others among the hero's own books; 0
    /// or no match gives null.
    /// </summary>
    public Book GetCurrentBook(GameManager GM)
    {
        if(this.currentBook == 0)
        {
            return null;
        }

        if (BookDB.GetBookData(this.currentBook).type == BookType.library)
        {
            return GM.player.library.books.Find(book => book.id == this.currentBook);
        }
        else
        {
            return this.books.Find(book => book.id == this.currentBook);
        }
    }

    /// <summary>
    /// Returns the live list, so callers such as Equip change the active set by editing it.
    /// </summary>
    public List<Equipment> GetCurrentEquipList()
    {
        if (currentEquipList == 0)
        {
            return equipped;
        }
        else
        {
            return equippedB;
        }
    }

    /// <summary>
    /// Id 0 returns null; any other id is created and stored if missing.
    /// </summary>
    public DojoProgress GetDojoProgress(int id)
    {
        if(id == 0)
            return null;

        DojoProgress d = this.dojoProgress.Find(prog => prog.id == id);
        if(d == null)
        {
            d = new DojoProgress(id);
            this.dojoProgress.Add(d);
        }
        return d;
    }

    /// <summary>
    /// Returns the first item in the active set whose data slot matches.
    /// </summary>
    public Equipment GetEquipped(EquipSlot slot)
    {
        foreach(Equipment equip in this.GetCurrentEquipList())
        {
            if (equip.GetData().slot == slot)
            {
                return equip;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the player's animal helper whose id equals this hero's id, or null. The banner, tent,
    /// totem and turret lookups below match helpers the same way.
    /// </summary>
    public Animal GetOwnedAnimal(Player player)
    {
        foreach(Character helper in player.combatHelpers)
        {
            if(helper.type != CombatantType.Animal)
            {
                continue;
            }
            Animal animal = helper.ConvertToAnimal();
            if(animal == null)
            {
                continue;
            }
            if(animal.id != this.id)
            {
                continue;
            }
            return animal;
        }
        return null;
    }

    public Banner GetOwnedBanner(Player player)
    {
        foreach(Character helper in player.combatHelpers)
        {
            if (helper.type != CombatantType.Banner)
            {
                continue;
            }
            Banner banner = helper.ConvertToBanner();
            if (banner == null)
            {
                continue;
            }
            if (banner.id != this.id)
            {
                continue;
            }
            return banner;
        }
        return null;
    }

    public Launcher GetOwnedLauncher(Player player)
    {
        foreach (Character helper in player.combatHelpers)
        {
            Launcher launcher = helper.ConvertToLauncher();
            if (launcher == null)
            {
                continue;
            }
            if (launcher.id != this.id)
            {
                continue;
            }
            return launcher;
        }
        return null;
    }

    public MedicalTent GetOwnedTent(Player player)
    {
        foreach (Character helper in player.combatHelpers)
        {
            if (helper.type != CombatantType.MedicTent)
            {
                continue;
            }
            MedicalTent tent = helper.ConvertToMedicalTent();
            if (tent == null)
            {
                continue;
            }
            if (tent.id != this.id)
            {
                continue;
            }
            return tent;
        }
        return null;
    }

    public Totem GetOwnedTotem(Player player)
    {
        foreach (Character helper in player.combatHelpers)
        {
            if (helper.type != CombatantType.Totem)
            {
                continue;
            }
            Totem totem = helper.ConvertToTotem();
            if (totem == null)
            {
                continue;
            }
            if (totem.id != this.id)
            {
                continue;
            }
            return totem;
        }
        return null;
    }

    public Turret GetOwnedTurret(Player player)
    {
        foreach (Character helper in player.combatHelpers)
        {
            if (helper.type != CombatantType.Turret)
            {
                continue;
            }
            Turret turret = helper.ConvertToTurret();
            if (turret == null)
            {
                continue;
            }
            if (turret.id != this.id)
            {
                continue;
            }
            return turret;
        }
        return null;
    }

    /// <summary>
    /// Never null: a missing upgrade comes back as a level-0 object that is not stored, so raising
    /// its level has no lasting effect. LevelUpPrestige stores upgrades.
    /// </summary>
    public PrestigeUpgrade GetPrestigeUpgrade(PrestigeUpgradeType type)
    {
        if (this.prestigeUpgrades == null)
        {
            this.prestigeUpgrades = new List<PrestigeUpgrade>();
        }

        PrestigeUpgrade p = this.prestigeUpgrades.Find(upgrade => upgrade.upgrade == type);
        if (p == null)
        {
            p = new PrestigeUpgrade()
            {
                upgrade = type,
                level = 0,
            };
        }
        return p;
    }

    /// <summary>
    /// Searches unequipped skills first. With onlyUnequipped the result may be null. Otherwise it
    /// falls back to equipped skills and then to a new default Skill; LearnSkill treats any result
    /// with id 0 as absent.
    /// </summary>
    public Skill GetSkill(int id, bool onlyUnequipped = false)
    {
        Skill s = this.skills.Find(skill => skill.id == id);
        if(s == null && !onlyUnequipped)
        {
            foreach(Skill sk in this.equippedSkills)
            {
                if(sk.id == id)
                {
                    return sk;
                }
            }
            s = new Skill();
        }
        return s;
    }

    /// <summary>
    /// A missing loadout slot comes back as a new loadout that is not stored.
    /// </summary>
    public SkillLoadout GetSkillLoadout(int whichLoadoutSlot)
    {
        SkillLoadout l = this.skillLoadouts.Find(loadout => loadout.loadoutSlot == whichLoadoutSlot);
        if (l == null)
        {
            l = new SkillLoadout(whichLoadoutSlot);
        }
        return l;
    }

    public Stance GetStance(int id)
    {
        return this.battleStances.Find(stance => stance.id == id);
    }
    /// <summary>
    /// Product of the book, talent, dive-level, property and buff multipliers and the mystic nerf,
    /// then times 1 + value for the divingBoost passive, returned as a float.
    /// </summary>
    public float GetDiveSpeedBonus(GameManager GM)
    {
        double mod = GM.player.library.GetBookBonus(580, GM, this) *
            GetTalentBonus(GM, 5071) *
            this.GetActivityProgress(Activities.dungeonDive).GetLevelBonusMult(0, 0.02, .95) *
            this.GetPropertyValue(GlobalModTypes.diveSpeed) *
            this.GetBuffValue(GlobalModTypes.diveSpeed) *
            GM.mysticMgr.GetNerf(AdjusterType.activityXp);
        if (this.passiveAbility.passiveType == HeroPassiveType.divingBoost)
        {
            mod *= 1 + (float)this.passiveAbility.value;
        }
        return (float)mod;
    }

    public double GetStudySpeedBonus(GameManager GM)
    {
        double mod = GM.player.library.GetBookBonus(500, GM, this) *
            this.GetPropertyValue(GlobalModTypes.studySpeed) *
            this.GetBuffValue(GlobalModTypes.studySpeed) *
            this.GetActivityProgress(Activities.study).GetLevelBonusMult(0, 0.015, .95) *
            GM.mysticMgr.GetNerf(AdjusterType.activityXp);
        // While the hero is studying, the talent contributes its bonus at index 1 instead of index
        // 0.
        if(this.activity == Activities.study)
        {
            mod *= this.GetTalentBonus(GM, 7071, 1);
        }
        else
        {
            mod *= this.GetTalentBonus(GM, 7071);
        }
        if (this.passiveAbility.passiveType == HeroPassiveType.studyBoost)
        {
            mod *= 1 + this.passiveAbility.value;
        }
        return mod;
    }

    public double GetTrainingSpeedBonus(GameManager GM)
    {
        double mod = this.GetPropertyValue(GlobalModTypes.dojoTrainSpeed) *
            this.GetBuffValue(GlobalModTypes.dojoTrainSpeed) *
            this.GetActivityProgress(Activities.dojo).GetLevelBonusMult(0, 0.02, .95) *
            CustomFunx.GetDojoActivityMult(this.activity, GM.dojoMgr.globalActivityBoost) *
            GM.mysticMgr.GetNerf(AdjusterType.activityXp);
        // Same pattern as study speed: index 1 of the talent's bonus applies only while the hero
        // is at the dojo.
        if(this.activity == Activities.dojo)
        {
            mod *= this.GetTalentBonus(GM, 1070, 1);
        }
        else
        {
            mod *= this.GetTalentBonus(GM, 1070);
        }
        if (this.passiveAbility.passiveType == HeroPassiveType.dojoBoost)
        {
            mod *= 1 + this.passiveAbility.value;
        }
        return mod;
    }

    /// <summary>
    /// Created on demand; talents with id 3 or below start unlocked when first created.
    /// </summary>
    public Talent GetTalent(int talentID)
    {
        if (this.talents == null)
        {
            this.talents = new List<Talent>();
        }
        Talent t = this.talents.Find(data => data.id == talentID);
        if (t == null)
        {
            t = new Talent(talentID);
            if (t.id <= 3)
            {
                t.Unlock();
            }

            this.talents.Add(t);
        }
        return t;
    }

    public double GetTalentBonus(GameManager GM, int talentID, int whichBonus = 0)
    {
        Talent t = this.GetTalent(talentID);

        return t.GetCalculatedBonus(GM, this, whichBonus, false);
    }

    /// <summary>
    /// Counts only the levels gained beyond 1, so activities at levels 1, 3 and 5 total 6. The
    /// default exclusion is waitingForTrial.
    /// </summary>
    public int GetTotalActivityLevels(Activities actyToExclude = Activities.waitingForTrial)
    {
        int levels = 0;
        foreach(Activity a in this.activityProgress)
        {
            if (a.activity == actyToExclude)
                continue;

            levels += a.level - 1;
        }
        return levels;
    }

    /// <summary>
    /// Counts levels beyond 1 for classes above level 0; a level-0 entry would otherwise subtract
    /// one.
    /// </summary>
    public int GetTotalClassLevels()
    {
        int levels = 0;
        foreach(HeroClass c in this.classProgress)
        {
            if(c.level == 0)
            {
                continue;
            }
            levels += c.level - 1;
        }
        return levels;
    }

    /// <summary>
    /// Unlike GetTotalClassLevels this counts full levels, and it skips class 0 and classes at
    /// level 0 or below.
    /// </summary>
    public int GetTotalClassFamilyLevels(ClassFamily fam)
    {
        int levels = 0;
        foreach (HeroClass c in this.classProgress)
        {
            if (c.id == 0 || c.level <= 0)
            {
                continue;
            }
            if(c.GetData().HasFamily(fam))
            {
                levels += c.level;
            }            
        }
        return levels;
    }

    /// <summary>
    /// Counts levels beyond 1 across both the known and the equipped skill lists.
    /// </summary>
    public int GetTotalSkillLevels()
    {
        int levels = 0;
        foreach (Skill s in this.skills)
        {
            levels += s.level - 1;
        }
        foreach (Skill s in this.equippedSkills)
        {
            levels += s.level - 1;
        }
        return levels;
    }

    /// <summary>
    /// Recomputes experience thresholds for skills in both lists.
    /// </summary>
    public void InitializeSkills()
    {
        foreach (Skill s in this.skills)
        {
            s.SetExpReqdAmounts();
        }
        foreach(Skill s in this.equippedSkills)
        {
            s.SetExpReqdAmounts();
        }
    }

    public bool IsSkillEquipped(int skillID)
    {
        foreach (Skill s in this.equippedSkills)
        {
            if(s.id == skillID)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsTraining(GameManager GM)
    {
        foreach (TrainingItem t in GM.player.dojo.trainingItems)
        {
            if (t.assignedHeroId == this.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Refuses a skill already known or equipped, detected by GetSkill returning a non-zero id.
    /// Returns true only when a new skill was added.
    /// </summary>
    public bool LearnSkill(SkillData data)
    {
        Skill dupCheck = this.GetSkill(data.id, false);
        if (dupCheck.id != 0)
        {
            return false;
        }

        Skill s = new Skill(data.id);
        this.skills.Add(s);
        return true;
    }

    /// <summary>
    /// Moves expLast up to the old expNext and grows the next gap by a level-dependent factor, from
    /// 2 at level 2 down to 1.18 past level 90. From expLast 0 and expNext 100, level 2 gives
    /// expLast 100 and expNext 300, and level 3 adds 200 * 1.8 for 660. Each level then rebuilds
    /// stats, grants one particle and recounts talent points.
    /// </summary>
    public void LevelUpExp(GameManager GM)
    {
        level += 1;
        double difference = expNext - expLast;
        expLast = expNext;
        if (level == 2)
        {
            expNext += (difference * 2);
        }
        else if (level == 3)
        {
            expNext += (difference * 1.8);
        }
        else if (level == 4)
        {
            expNext += (difference * 1.6);
        }
        else if (level <= 10)
        {
            expNext += (difference * 1.4);
        }
        else if (level <= 20)
        {
            expNext += (difference * 1.35);
        }
        else if (level <= 30)
        {
            expNext += (difference * 1.3);
        }
        else if (level <= 40)
        {
            expNext += (difference * 1.25);
        }
        else if (level <= 50)
        {
            expNext += (difference * 1.24);
        }
        else if (level <= 60)
        {
            expNext += (difference * 1.23);
        }
        else if (level <= 70)
        {
            expNext += (difference * 1.22);
        }
        else if (level <= 80)
        {
            expNext += (difference * 1.21);
        }
        else if (level <= 90)
        {
            expNext += (difference * 1.2);
        }
        else
        {
            expNext += (difference * 1.18);
        }

        this.UpdateModifiedStats(GM);
        GM.player.GainResource(ResourceType.particles, 1, GM);
        this.CalcTalentPoints(GM);
        GM.cheevMgr.CheckCheevProgress(510, 0);
    }

    /// <summary>
    /// Adds levels to a stored upgrade or stores a new one. prestigeUpgrades must exist;
    /// GetPrestigeUpgrade creates it when it is null.
    /// </summary>
    public void LevelUpPrestige(PrestigeUpgradeType type, int levels)
    {
        PrestigeUpgrade p = this.prestigeUpgrades.Find(upgrade => upgrade.upgrade == type);
        if (p == null)
        {
            p = new PrestigeUpgrade()
            {
                upgrade = type,
                level = levels,
            };
            this.prestigeUpgrades.Add(p);
        }
        else
        {
            p.level += levels;
        }
    }

    /// <summary>
    /// Spends points by raising talentPointsUsed without comparing it to talentPointsEarned, then
    /// levels the talent and rebuilds stats.
    /// </summary>
    public void LevelUpTalent(Talent talent, int cost, GameManager GM)
    {
        this.talentPointsUsed += cost;
        talent.LevelUp();
        talent.UpdateTalentBonus(this);
        UpdateModifiedStats(GM);
    }

    /// <summary>
    /// Dead heroes never need healing. With a tent the unhealthy band is halved toward full:
    /// threshold 0.4 becomes 1 - 0.6 / 2 = 0.7. Thresholds of 0.99 and above are left as they are.
    /// </summary>
    public bool NeedsHealed(bool tent)
    {
        if (status == CombatStatus.dead)
        {
            return false;
        }
        float c = this.healThreshold;
        if (tent && this.healThreshold < 0.99)
        {
            c = 1f - (1f - c) / 2f;
        }

        if (this.GetStat(Stats.maxHP).CurrentPercentage() <= c)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the hero to level 1 and stores the levels given up in metrics first, since those
    /// totals are read from classes, activities and skills before they are reset. Classes with
    /// levels are unlocked again and the hero returns to class 0. Activities are rebuilt, skills
    /// prestiged, passives reoffered and stats rebuilt. Talents, including permanent ones, are
    /// wiped only when resetTalents is set.
    /// </summary>
    public void Prestige(GameManager GM, bool resetTalents)
    {
        metrics.UpdateMetric(MetricType.storedLevels, level - 1);
        level = 1;

        exp = 0;
        expNext = initialExpReq;
        expLast = 0;
        prestigeTimer = 84000;
        metrics.UpdateMetric(MetricType.storedClassLevels, GetTotalClassLevels());
        metrics.UpdateMetric(MetricType.storedActivityLevels, GetTotalActivityLevels(Activities.waitingForTrial));
        metrics.UpdateMetric(MetricType.storedSkillLevels, GetTotalSkillLevels());


        foreach (HeroClass c in this.classProgress)
        {
            if (c.level > 0)
            {
                UnlockClass(c.id, GM);
            }
        }
        SetClass(0, GM);

        if (resetTalents)
        {
            ResetAllTalents(GM, true);
        }
        // A positive value of this prestige upgrade unlocks class 13 after the reset.
        if(this.GetPrestigeUpgrade(PrestigeUpgradeType.unlockPaladin).GetValue(0) > 0)
        {
            GetClass(13).Unlock(this.heroRarity);
        }

        activityProgress = new List<Activity>();
        this.BuildActivityList();

        foreach(Skill skill in skills)
        {
            skill.Prestige();
        }
        foreach(Skill skill in equippedSkills)
        {
            skill.Prestige();
        }

        metrics.SetMetricValue(MetricType.trialComplete, 0);
        metrics.UpdateMetric(MetricType.timesPrestiged, 1);
        GM.cheevMgr.CheckCheevProgress(700, this.metrics.GetMetricValue(MetricType.timesPrestiged));

        GenerateOfferedPassiveList();

        UpdateModifiedStats(GM);
    }

    public void RandomName()
    {
        name = RandGen.GetRandomName();
    }

    /// <summary>
    /// A queued but unused item is consumed with its base chance divided by the global consume
    /// multiplier, and otherwise goes back to the bag. Chance 0.5 with multiplier 2 leaves a 0.75
    /// chance of return. The queue is cleared either way.
    /// </summary>
    public void ReclaimUnusedBattleItem(GameManager GM)
    {
        if(this.queuedBattleItemID > 0)
        {
            ItemData itemsData = new ItemData(this.queuedBattleItemID);
            float consumeChance = itemsData.consumeChance / (float)GM.GetGlobalModValue(GlobalModTypes.itemConsumeChance, false, ModType.mult);
            if (CustomFunx.GetRandomNumber(0, 1) > consumeChance)
            {
                Item item = new Item(this.queuedBattleItemID, 1);
                GM.inventoryMgr.ConsumableDirectToBag(item);
            }
            this.queuedBattleItemID = 0;
        }
    }

    /// <summary>
    /// The percentage is taken of the full cooldown, which ResetItemCooldown supplies without
    /// touching the timer: a full 90 with 0.1 removes 9. Both reductions are floored at 0.
    /// </summary>
    public void ReduceItemCooldownTimer(GameManager GM, float percentAmount, float flatAmount = 0)
    {
        if(percentAmount > 0)
        {
            this.itemCooldownTimer -= this.ResetItemCooldown(GM, true) * percentAmount;
            if(this.itemCooldownTimer < 0)
            {
                this.itemCooldownTimer = 0;
            }
        }
        if(flatAmount > 0)
        {
            this.itemCooldownTimer -= flatAmount;
            if(this.itemCooldownTimer < 0)
            {
                this.itemCooldownTimer = 0;
            }
        }
    }

    /// <summary>
    /// With classPrestige every talent drops to -1. Otherwise non-permanent talents drop, and
    /// permanent ones with levels stay, their first-level cost counted into talentPointsUsed so
    /// those points remain spent. Talents with no data are removed after the loop, because removing
    /// inside foreach would throw. Initial talents are unlocked again, and the reset cooldown
    /// becomes 7200, or 0 with cheats on.
    /// </summary>
    public void ResetAllTalents(GameManager GM, bool classPrestige = false)
    {
        int talentBank = 0;
        List<Talent> toDelete = new List<Talent>();
        foreach (Talent talent in talents)
        {
            TalentData data = TalentDB.GetTalentData(talent.id);
            if (data == null)
            {
                toDelete.Add(talent);
                continue;
            }
            if (!data.permanent || classPrestige)
            {
                talent.level = -1;
                talent.UpdateTalentBonus(this);
            }
            else
            {
                if (talent.level > 0)
                {
                    talentBank += data.firstLvlCost;
                }
                else
                {
                    talent.level = -1;
                }
            }
        }
        foreach (Talent talent in toDelete)
        {
            talents.Remove(talent);
        }

        GM.heroMgr.talentManager.UnlockInitialTalents(this);
        talentPointsUsed = talentBank;
        if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
        {
            talentResetCountdown = 0;
        }
        else
        {
            talentResetCountdown = 7200;
        }
    }

    /// <summary>
    /// The first threshold is initialExpReq plus a rarity bonus from 3 for common to 40 for
    /// awesome; crappy adds nothing. An epic hero with 100 gets expNext 116.
    /// </summary>
    public void ResetExpToInitialState()
    {
        double rarityExpMod = 0;
        switch (heroRarity)
        {
            case Rarity.awesome:
                rarityExpMod = 40;
                break;
            case Rarity.divine:
                rarityExpMod = 33;
                break;
            case Rarity.mythic:
                rarityExpMod = 27;
                break;
            case Rarity.legendary:
                rarityExpMod = 21;
                break;
            case Rarity.epic:
                rarityExpMod = 16;
                break;
            case Rarity.uber:
                rarityExpMod = 12;
                break;
            case Rarity.rare:
                rarityExpMod = 9;
                break;
            case Rarity.uncommon:
                rarityExpMod = 6;
                break;
            case Rarity.common:
                rarityExpMod = 3;
                break;
        }

        expNext = initialExpReq + rarityExpMod;
        exp = 0;
        expLast = 0;
    }

    /// <summary>
    /// Cooldown is 90 / global item cooldown mult * class item cooldown mod / party passive bonus:
    /// 90 with all factors at 1, or 60 with a global mult of 1.5. justGetValue returns this value
    /// without touching the timer; otherwise the timer is set and 1 is returned.
    /// </summary>
    public float ResetItemCooldown(GameManager GM, bool justGetValue = false)
    {
        float itemCalc = ((90 / (float)GM.GetGlobalModValue(GlobalModTypes.heroItemCooldown, false, ModType.mult)) * this.currentClassData.itemCooldownMod / (float)GM.adventureMgr.adventureParty.GetPassiveBonus(18, 0, this));
        if (justGetValue)
        {
            return itemCalc;
        }
        else
        {
            this.itemCooldownTimer = itemCalc;
        }
        return 1f;
    }

    /// <summary>
    /// The clock is 3600 divided by the rez speed rollup, so a rollup of 2 gives 1800. justGetValue
    /// returns the value; otherwise the clock is set and 0 returned.
    /// </summary>
    public float ResetRezClock(GameManager GM, bool justGetValue = false)
    {
        float calcVal = 3600 / (float)GetCombatModRollup(GlobalModTypes.rezDecrementSpeed, GM, false);
        if(justGetValue)
        {
            return calcVal;
        }
        this.rezResetClock = calcVal;
        return 0f;
    }

    /// <summary>
    /// Rolls each stat inside a fixed range scaled by bonus, with rarity raising the median boost
    /// from 1 for common to 13 for awesome. With bonus 1.15, strength is drawn from 8.05 to 12.65.
    /// The stats list is replaced with a new one.
    /// </summary>
    public void RollInitialStats(double bonus)
    {
        float medianBoost = 0;
        switch (heroRarity)
        {
            case Rarity.awesome:
                medianBoost += (13);
                break;
            case Rarity.divine:
                medianBoost += (11);
                break;
            case Rarity.mythic:
                medianBoost += (9);
                break;
            case Rarity.legendary:
                medianBoost += (7);
                break;
            case Rarity.epic:
                medianBoost += (5);
                break;
            case Rarity.uber:
                medianBoost += (4);
                break;
            case Rarity.rare:
                medianBoost += (3);
                break;
            case Rarity.uncommon:
                medianBoost += (2);
                break;
            case Rarity.common:
                medianBoost += (1);
                break;
        }
        double maxHP = CustomFunx.RandomWeightedTowardsMedian(45 * bonus, 55 * bonus, 0, medianBoost);
        double strength = CustomFunx.RandomWeightedTowardsMedian(7 * bonus, 11 * bonus, 0, medianBoost);
        double toughness = CustomFunx.RandomWeightedTowardsMedian(7 * bonus, 11 * bonus, 0, medianBoost);
        double spirit = CustomFunx.RandomWeightedTowardsMedian(7 * bonus, 11 * bonus, 0, medianBoost);
        double intelligence = CustomFunx.RandomWeightedTowardsMedian(7 * bonus, 11 * bonus, 0, medianBoost);
        double agility = CustomFunx.RandomWeightedTowardsMedian(6 * bonus, 10 * bonus, 0, medianBoost);
        double perception = CustomFunx.RandomWeightedTowardsMedian(7 * bonus, 11 * bonus, 0, medianBoost);
        double luck = CustomFunx.RandomWeightedTowardsMedian(6 * bonus, 12 * bonus, 0, medianBoost);
        double aptitude = CustomFunx.RandomWeightedTowardsMedian(7 * bonus, 11 * bonus, 0, medianBoost);
        double mulletude = CustomFunx.RandomWeightedTowardsMedian(6 * bonus, 12 * bonus, 0, medianBoost);

        stats.Clear();

        stats = new List<Stat>() {
                new Stat(Stats.maxHP, maxHP),
                new Stat(Stats.strength, strength),
                new Stat(Stats.toughness, toughness),
                new Stat(Stats.spirit, spirit),
                new Stat(Stats.intelligence, intelligence),
                new Stat(Stats.agility, agility),
                new Stat(Stats.luck, luck),
                new Stat(Stats.mulletude, mulletude),
                new Stat(Stats.aptitude, aptitude),
                new Stat(Stats.perception, perception),
            };
    }

    /// <summary>
    /// Switches the active class, creating its progress if needed, and takes the attack stat from
    /// the class data. The talent reset countdown is cleared and slot 0 gets the class default
    /// skill. Only a hero with heroAge above 0 becomes the selected hero, so the constructor's call
    /// leaves the selection alone.
    /// </summary>
    public void SetClass(int id, GameManager GM)
    {
        currentClass = GetClass(id);
        currentClassData = new ClassData(id);
        currentClassID = id;
        attackStat = this.currentClassData.damageStat;
        this.talentResetCountdown = 0;
        this.SetDefaultSkill();   
        if(this.heroAge > 0)
        {
            GM.heroMgr.selectedHero = this;
        }
    }

    /// <summary>
    /// Slot 0 of equippedSkills is reserved for the class default. A real skill already there goes
    /// back to skills. Slot 0 then gets the given or class default skill when the class is level 2
    /// or higher, and a blank Skill otherwise.
    /// </summary>
    public void SetDefaultSkill(Skill defaultSkill = null)
    {
        if (this.equippedSkills.Count == 0)
        {
            this.equippedSkills.Add(new Skill());
        }
        if (this.equippedSkills[0].id > 0)
        {
            this.skills.Add(this.equippedSkills[0]);
            this.equippedSkills[0] = new Skill();
        }
        if (currentClass.level >= 2)
        {
            if (defaultSkill == null)
            {
                defaultSkill = currentClass.GetSkill(this, 0);
            }
            this.equippedSkills[0] = defaultSkill;
            this.skills.Remove(defaultSkill);
        }
        else
        {
            this.equippedSkills[0] = new Skill();
        }
    }

    /// <summary>
    /// Windup is item use speed * battleTimer, then divided by 1.2 in stance 3, by the global item
    /// speed mult and by 1 + value for the fasterItems passive. Use speed 2 with timer 1.5 gives 3,
    /// or 2.5 in stance 3. The action delay restarts at that maximum.
    /// </summary>
    public void SetItemWindupDelay(ItemData data, GameManager GM)
    {
        this.actionDelayMax = data.useSpeed * this.battleTimer;
        if(this.currentBattleStance == 3)
        {
            this.actionDelayMax /= 1.2f;
        }
        this.actionDelayMax /= (float)GM.GetGlobalModValue(GlobalModTypes.itemUseSpeed, false, ModType.mult);
        if (this.passiveAbility.passiveType == HeroPassiveType.fasterItems)
        {
            this.actionDelayMax /= (1 + (float)this.passiveAbility.value);
        }
        this.actionDelay = this.actionDelayMax;
    }

    /// <summary>
    /// Each element except none and random gets a resistance near 1, taken as the difference of two
    /// weighted rolls. Values within 0.005 of 1 snap to 1, and values just beyond that band snap to
    /// 1.01 or 0.99: 1.003 becomes 1, 1.007 becomes 1.01 and 0.993 becomes 0.99.
    /// </summary>
    public void SetInitialElementResistance(GameManager GM, bool initialHero)
    {
        if (baseResistences == null) 
            baseResistences = new List<ElementalProperty>();

        foreach (Element element in Enum.GetValues(typeof(Element)))
        {
            switch (element)
            {
                case Element.none:
                    break;
                case Element.random:
                    break;
                default:
                    float rand = (float)CustomFunx.WeightedRange(1, 1.14, 4);
                    rand -= (float)CustomFunx.WeightedRange(0, .14, 4);
                    if (rand > 1 && rand < 1.005)
                    {
                        rand = 1;
                    }
                    else if (rand < 1 && rand > 0.995)
                    {
                        rand = 1;
                    }
                    else if (rand > 1.005 && rand < 1.01)
                    {
                        rand = 1.01f;
                    }
                    else if (rand > .99f && rand < 1)
                    {
                        rand = 0.99f;
                    }
                    ElementalProperty res = new ElementalProperty(element, rand);
                    this.baseResistences.Add(res);
                    break;
            }

            
        }

        // Hired heroes gain 0.01 on randomly picked elements, once per effect amount of the
        // fortress upgrade; the same element can be picked more than once.
        if(!initialHero)
        {
            BuildingUpgrade upgrade = GM.player.fortress.GetBuilding(13).GetBuildingUpgrade(4);
            if (upgrade.level > 0)
            {
                for (int i = 0; i < upgrade.effectAmount; i++)
                {
                    CustomFunx.GetRandomItemInList<ElementalProperty>(this.baseResistences).AddToValue(0.01f);
                }
            }
        }

        CalcResistances(null);
    }

    /// <summary>
    /// Toggles the active equipment set between 0 and 1; stats are not rebuilt here.
    /// </summary>
    public void SwapEquipList()
    {
        if (currentEquipList == 0)
        {
            currentEquipList = 1;
        }
        else
        {
            currentEquipList = 0;
        }
    }

    /// <summary>
    /// Per-tick upkeep: HP regen scaled by regenRate and the map's HP regen value, then skill,
    /// item, status and buff timers, stance duration, and the rez and prestige timers.
    /// </summary>
    public void TimePasses(GameManager GM, float duration, float regenRate = 1)
    {
        HpRegenTick(duration * regenRate * GM.adventureMgr.secretMapHpRegenValue, GM);
        CooldownAllSkills(duration);
        UseItemCooldown(duration);
        StatusEffectTick(duration);
        BuffDurationDecrement(duration, GM);
        this.GetStance(this.currentBattleStance).AddDuration(duration);
        this.rezTimer -= duration;
        this.prestigeTimer -= duration;
    }

    /// <summary>
    /// With no weapon the delay is 0.75. Back row 1 adds 10%, so a 1.0 weapon becomes 1.1.
    /// </summary>
    public void UpdateAttackSpeed(Equipment weapon)
    {
        if (weapon == null)
        {
            this.attackDelay = 0.75f;
        }
        else
        {
            this.attackDelay = weapon.attackSpeed;
        }
        if(formationRow == 1)
        {
            attackDelay *= 1.1f;
        }
    }

    /// <summary>
    /// A row change triggers a full stat rebuild, which reapplies the attack delay for the new row;
    /// an unchanged row does nothing.
    /// </summary>
    public void UpdateFormationRow(GameManager GM, int newRow)
    {
        if (newRow == this.formationRow)
            return;
        this.formationRow = newRow;
        this.UpdateModifiedStats(GM);
    }

    /// <summary>
    /// Full rebuild of combat values, in order: equipment stats and base combat fields are reset,
    /// the property pool is rebuilt from equipment, and unarmed defaults fill in when no weapon is
    /// held. Per-level, prestige and dojo damage and block are added, then the class multiplier,
    /// combat chances and pool properties on stats. Last comes each stat's CalcStat with its
    /// talent, book, dojo and global inputs.
    /// </summary>
    public void UpdateModifiedStats(GameManager GM)
    {
        foreach (Stat stat in stats)
        {
            stat.ResetEquipmentStats();
        }
        damage = 0;
        block = 0;
        splashChance = 0.005f;
        deflectChance = 0.005f;
        blockVariance = 0.1f;
        damageVariance = 0.1f;

        this.SetDamageType(GM);

        this.BuildPropertyPool(GM);
        CalcResistances(null);

        // Set Damage
        Equipment weapon = GetEquipped(EquipSlot.weapon);
        if (weapon != null)
        {
            // This is done earlier, don't want to do it twice.
            attackElement = weapon.element;
        }
        else
        {
            // Unarmed: base damage 2, two attacks without a shield or one with it, a single target
            // and no element.
            damage = 2f;
            damageVariance = 0.25f;
            this.UpdateAttackSpeed(weapon);

            if (GetEquipped(EquipSlot.shield) == null)
            {
                this.attacks = 2;
            }
            else
            {
                this.attacks = 1;
            }
            
            this.attackTargets = 1;
            this.attackElement = Element.none;
        }
        // Class 13 forces holy attacks, overriding the weapon element.
        if (currentClass.id == 13)
        {
            this.attackElement = Element.holy;
        }
        // Damage and block grow linearly with level: 0.5 per level at level 11 adds 5, raised by 1
        // + value when the matching passive applies. Prestige and dojo flat amounts are added
        // next, and all of it joins equipment damage before the class multiplier scales the total.
        float levelDmg = this.currentClassData.perLevelDamageInc * (this.level - 1);
        if (this.passiveAbility.passiveType == HeroPassiveType.moreDamageStat)
        {
            levelDmg *= 1 + (float)this.passiveAbility.value;
        }
        float levelBlk = this.currentClassData.perLevelBlockInc * (this.level - 1);
        if (this.passiveAbility.passiveType == HeroPassiveType.moreBlockStat)
        {
            levelBlk *= 1 + (float)this.passiveAbility.value;
        }
        levelDmg += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.damage).GetValue(0) + (float)GetDojoProgress(210).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        levelBlk += (float)this.GetPrestigeUpgrade(PrestigeUpgradeType.block).GetValue(0) + (float)GetDojoProgress(211).GetEffect(0, GM.dojoMgr.globalTrainingEffect);

        damage += levelDmg;
        block += levelBlk;

        double pointBonus = GM.presitgeMgr.DeterminePointBonusFromLevels("class", Convert.ToInt32(metrics.GetMetricValue(MetricType.storedClassLevels)));

        damage *= (float)currentClassData.GetModValue(Stats.damage, currentClass.level, pointBonus);
        block *= (float)currentClassData.GetModValue(Stats.block, currentClass.level, pointBonus);

        splashChance = CalcCombatChance(GlobalModTypes.chanceSplash, GM, false, this.damageType);
        deflectChance = CalcCombatChance(GlobalModTypes.chanceDeflect, GM, false, DamageType.physical);
        canxChance = CalcCombatChance(GlobalModTypes.chanceCanx, GM, false, this.damageType);
        dodgeChance = CalcCombatChance(GlobalModTypes.chanceDodge, GM, false, DamageType.physical);
        critChance = CalcCombatChance(GlobalModTypes.chanceCrit, GM, false, this.damageType);

        // A pool entry for a stat bonus applies to that stat; allstats applies to every stat
        // except damage and block.
        foreach(SpecialProperty p in propertyPool)
        {
            switch(p.bonus)
            {
                case GlobalModTypes.strength:
                    this.GetStat(Stats.strength).ApplyProperty(p);
                    break;
                case GlobalModTypes.toughness:
                    this.GetStat(Stats.toughness).ApplyProperty(p);
                    break;
                case GlobalModTypes.intelligence:
                    this.GetStat(Stats.intelligence).ApplyProperty(p);
                    break;
                case GlobalModTypes.spirit:
                    this.GetStat(Stats.spirit).ApplyProperty(p);
                    break;
                case GlobalModTypes.agility:
                    this.GetStat(Stats.agility).ApplyProperty(p);
                    break;
                case GlobalModTypes.aptitude:
                    this.GetStat(Stats.aptitude).ApplyProperty(p);
                    break;
                case GlobalModTypes.perception:
                    this.GetStat(Stats.perception).ApplyProperty(p);
                    break;
                case GlobalModTypes.luck:
                    this.GetStat(Stats.luck).ApplyProperty(p);
                    break;
                case GlobalModTypes.mulletude:
                    this.GetStat(Stats.mulletude).ApplyProperty(p);
                    break;
                case GlobalModTypes.maxHP:
                    this.GetStat(Stats.maxHP).ApplyProperty(p);
                    break;
                case GlobalModTypes.allstats:
                    foreach(Stat s in this.stats)
                    {
                        if (s.stat == Stats.damage || s.stat == Stats.block)
                            continue;
                        this.GetStat(s.stat).ApplyProperty(p);
                    }
                    break;
            }
        }
        // Set Stats        
        double blackSmithBoost = GetTalentBonus(GM, 2010) * GM.player.GetFeature(Feature.blacksmith).level;
        // Talent bonus times blacksmith level, floored at 0. It is added to every stat's flat
        // input together with that stat's book bonus.
        if (blackSmithBoost < 0) { blackSmithBoost = 0; }

        double globalStat = GM.GetGlobalModValue(GlobalModTypes.allstats, false, ModType.mult);
        // Each family talent's excess over 1 is multiplied by that family's class levels. A talent
        // of 1.02 with 5 Brawler levels adds 0.1, making totalFamilyBonus 1.1.
        double bruiserBonus = (GetTalentBonus(GM, 1000) - 1) * GetTotalClassFamilyLevels(ClassFamily.Brawler);
        double engineerBonus = (GetTalentBonus(GM, 3000) - 1) * GetTotalClassFamilyLevels(ClassFamily.Engineer);
        double rogueBonus = (GetTalentBonus(GM, 5000) - 1) * GetTotalClassFamilyLevels(ClassFamily.Rogue);
        double magusBonus = (GetTalentBonus(GM, 7000) - 1) * GetTotalClassFamilyLevels(ClassFamily.Magus);
        double totalFamilyBonus = 1 + bruiserBonus + engineerBonus + rogueBonus + magusBonus;
        // Strength and intelligence feed each other: each gets the other's base value times this
        // talent's excess over 1 as extra flat input. An excess of 0.05 with intelligence base 20
        // gives strength +1.
        double statFlat = (GetTalentBonus(GM, 8010) - 1);



        double bookVal = GM.player.library.GetBookBonus(521, GM, this);
        double dojoVal = GetDojoProgress(10).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        // maxHP
        double hp = GetTalentBonus(GM, 1022) * GM.GetGlobalModValue(GlobalModTypes.maxHP, false, ModType.mult) * totalFamilyBonus * globalStat;
        GetStat(Stats.maxHP).CalcStat(this, hp, this.currentClassData.GetModValue(Stats.maxHP, currentClass.level, pointBonus), 1.0f, blackSmithBoost + bookVal, dojoVal);
        
        bookVal = GM.player.library.GetBookBonus(516, GM, this);
        dojoVal = GetDojoProgress(130).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        double agi = GM.GetGlobalModValue(GlobalModTypes.agility, false, ModType.mult) * totalFamilyBonus * globalStat;
        GetStat(Stats.agility).CalcStat(this, agi, this.currentClassData.GetModValue(Stats.agility, currentClass.level, pointBonus), 1f, blackSmithBoost + bookVal, dojoVal);

        bookVal = GM.player.library.GetBookBonus(520, GM, this);
        dojoVal = GetDojoProgress(120).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        double postTalentFlat = GetTalentBonus(GM, 5051);
        double per = GetTalentBonus(GM, 5010) * GM.GetGlobalModValue(GlobalModTypes.perception, false, ModType.mult) * totalFamilyBonus * globalStat;
        GetStat(Stats.perception).CalcStat(this, per, this.currentClassData.GetModValue(Stats.perception, currentClass.level, pointBonus), postTalentFlat, blackSmithBoost + bookVal, dojoVal);

        bookVal = GM.player.library.GetBookBonus(519, GM, this);
        dojoVal = GetDojoProgress(200).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        double mul = GetTalentBonus(GM, 5012) * GM.GetGlobalModValue(GlobalModTypes.mulletude, false, ModType.mult) * totalFamilyBonus * globalStat;
        GetStat(Stats.mulletude).CalcStat(this, mul, this.currentClassData.GetModValue(Stats.mulletude, currentClass.level, pointBonus), postTalentFlat, blackSmithBoost + bookVal, dojoVal);

        bookVal = GM.player.library.GetBookBonus(518, GM, this);
        dojoVal = GetDojoProgress(150).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        postTalentFlat = GetTalentBonus(GM, 3054);
        double apt = GetTalentBonus(GM, 3010) * GM.GetGlobalModValue(GlobalModTypes.aptitude, false, ModType.mult) * totalFamilyBonus * globalStat;
        GetStat(Stats.aptitude).CalcStat(this, apt, this.currentClassData.GetModValue(Stats.aptitude, currentClass.level, pointBonus), postTalentFlat, blackSmithBoost + bookVal, dojoVal);

        bookVal = GM.player.library.GetBookBonus(517, GM, this);
        dojoVal = GetDojoProgress(170).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        double lck = GetTalentBonus(GM, 3012) * GM.GetGlobalModValue(GlobalModTypes.luck, false, ModType.mult) * totalFamilyBonus * globalStat;
        GetStat(Stats.luck).CalcStat(this, lck, this.currentClassData.GetModValue(Stats.luck, currentClass.level, pointBonus), postTalentFlat, blackSmithBoost + bookVal, dojoVal);

        bookVal = GM.player.library.GetBookBonus(512, GM, this);
        dojoVal = GetDojoProgress(100).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        Stat sStat = GetStat(Stats.strength);
        Stat iStat = GetStat(Stats.intelligence);
        postTalentFlat = GetTalentBonus(GM, 1053);
        double str = GetTalentBonus(GM, 1010) * GM.GetGlobalModValue(GlobalModTypes.strength, false, ModType.mult) * totalFamilyBonus * globalStat;
        sStat.CalcStat(this, str, this.currentClassData.GetModValue(Stats.strength, currentClass.level, pointBonus),
             postTalentFlat , blackSmithBoost + bookVal + (iStat.baseValue * statFlat), dojoVal);

        bookVal = GM.player.library.GetBookBonus(513, GM, this);
        dojoVal = GetDojoProgress(105).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        double tGh = GetTalentBonus(GM, 1012) * GM.GetGlobalModValue(GlobalModTypes.toughness, false, ModType.mult) * totalFamilyBonus;
        GetStat(Stats.toughness).CalcStat(this, tGh, this.currentClassData.GetModValue(Stats.toughness, currentClass.level, pointBonus), postTalentFlat, blackSmithBoost + bookVal, dojoVal);

        bookVal = GM.player.library.GetBookBonus(514, GM, this);
        dojoVal = GetDojoProgress(110).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        postTalentFlat = GetTalentBonus(GM, 7050);
        double itg = GetTalentBonus(GM, 7012) * GM.GetGlobalModValue(GlobalModTypes.intelligence, false, ModType.mult) * totalFamilyBonus * globalStat;
        iStat.CalcStat(this, itg, this.currentClassData.GetModValue(Stats.intelligence, currentClass.level, pointBonus), postTalentFlat,
            blackSmithBoost + bookVal + (sStat.baseValue * statFlat), dojoVal);

        bookVal = GM.player.library.GetBookBonus(515, GM, this);
        dojoVal = GetDojoProgress(111).GetEffect(0, GM.dojoMgr.globalTrainingEffect);
        double spr = GetTalentBonus(GM, 7010) * GM.GetGlobalModValue(GlobalModTypes.spirit, false, ModType.mult) * totalFamilyBonus * globalStat;
        // For class id 2, spirit is multiplied by 1 plus every other hero's class passive bonus
        // above 1; two others at 1.1 and 1.05 give 1.15.
        double priestMod = 1;
        if (this.currentClass.id == 2)
        {
            foreach (Hero h in GM.player.heroes)
            {
                if(h.id == this.id)
                    continue;
                priestMod += h.currentClassData.GetPassiveBonus(0, h.currentClass, h) - 1;
            }
        }
        spr *= priestMod;
        GetStat(Stats.spirit).CalcStat(this, spr, this.currentClassData.GetModValue(Stats.spirit, currentClass.level, pointBonus), postTalentFlat, blackSmithBoost + bookVal, dojoVal);
}

    /// <summary>
    /// Unlocks the class at this hero's rarity. The first summoner class unlocked while helpers are
    /// still locked also unlocks combat helpers for the player, shows a plot box and fills the
    /// helper UI.
    /// </summary>
    public void UnlockClass(int id, GameManager GM)
    {
        HeroClass newClass = GetClass(id);

        if (newClass == null)
        {
            return;
        }
        newClass.Unlock(this.heroRarity);

        // New code for unlocking combat helpers.
        ClassData data = new ClassData(id);
        if (data.IsSummoner() && !GM.player.IsUnlocked(Unlocks.combatHelpers))
        {
            GM.GeneratePlotBox(300);
            GM.player.Unlock(Unlocks.combatHelpers);
            GM.exploreUI.PopulateCombatHelpers();
        }
    }

    /// <summary>
    /// Counts down only while positive, divided by the stance's item cooldown factor, so a factor
    /// of 2 halves the rate. The last tick can leave the timer slightly below 0.
    /// </summary>
    public void UseItemCooldown(float duration)
    {
        if (itemCooldownTimer <= 0)
        {
            return;
        }
        itemCooldownTimer = itemCooldownTimer - (duration / this.stanceData.itemCooldown);
    }
}
