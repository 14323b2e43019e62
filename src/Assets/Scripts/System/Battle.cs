/*
 * Builds one combat encounter and prepares every combatant's starting turn timer. The main
 * constructor scales the difficulty multiplier by map type, takes the party's heroes, and picks
 * how many and which enemies to create. It then applies map-wide boosts, rolls ambush and
 * preemptive-strike effects from agility, and sets up timers and talent effects. Agility is shared
 * state: heroAgilityPool comes from the party, and enemyAgilityPool grows as each enemy is
 * generated. Because of this, DetermineBattleAgilityMods must run after every enemy exists and
 * before SetupCombatParticipants, which reads avgBattleAgility and the two initiative modifiers.
 * Damage totals for the end-of-battle summary accumulate through BattleDamageInflicted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Battle
{
    /// <summary>
    /// Assigned in the constructor before any enemy is generated, because GenerateNewRandomEnemy
    /// and GenerateNewSpecificEnemy read this field rather than the constructor's parameter.
    /// </summary>
    public GameManager GM;

    /// <summary>
    /// Filled by BuildCharacterList with heroes first and enemies after.
    /// </summary>
    public List<Character> battleCharacters = new List<Character>();
    public List<Hero> battleHeroes = new List<Hero>();
    public List<Enemy> battleEnemies = new List<Enemy>();

    //private vars;
    private float heroInitiatveMod = 1;
    /// <summary>
    /// Both modifiers start at 1 and multiply that side's first curBattleTimer, so raising one
    /// lengthens that side's opening wait.
    /// </summary>
    private float enemyInitiativeMod = 1;
    /// <summary>
    /// Divided by each combatant's agility modifier; a combatant whose agility equals
    /// avgBattleAgility gets exactly this value.
    /// </summary>
    public float baseBattleTimer = 4;

    //for highlighting recent changes in exploration UI;
    public bool ambushed = false;
    public bool preemptiveStrike = false;

    //for battle corpse awarding
    public List<Character> runAwayCharHoldList = new List<Character>();

    //for EoBS:
    public float duration = 0;
    /// <summary>
    /// Updated only through BattleDamageInflicted.
    /// </summary>
    public double damageTaken;
    public double damageInflicted;
    public int skillsUsed;
    public int itemsUsed;

    //for agility thresholds
    public double heroAgilityPool;
    /// <summary>
    /// Summed from each enemy's calculated agility at creation, before any BoostDifficulty call
    /// made later in the constructor.
    /// </summary>
    public double enemyAgilityPool;
    public double avgBattleAgility;

    public Battle(EventType type, double eventLevel, Party party, GameManager GM, double difficultyBoostValue = 1)
    {
        // Only overworld, secret, dungeon and tunnel maps get a mystic strength factor here;
        // infinity and trial maps leave the multiplier unchanged and are boosted after generation.
        MapType curMapType = GM.adventureMgr.curMap.GetData().mapType;
        switch (curMapType)
        {
            case MapType.overworld:
            case MapType.secret:
                difficultyBoostValue = difficultyBoostValue * GM.mysticMgr.overworldEnemyStrength;
                break;
            case MapType.dungeon:
            case MapType.tunnel:
                difficultyBoostValue = difficultyBoostValue * GM.mysticMgr.dungeonEnemyStrength;
                break;
        }

        this.GM = GM;

        // Heroes are added by reference, and any pendingSkill left over from earlier is cleared.
        foreach (Hero hero in party.heroes)
        {
            hero.pendingSkill = null; //wanted to get this out of the way, too tedious in code elsewhere and can't hurt here?
            this.battleHeroes.Add(hero);
        }

        heroAgilityPool = party.GetCombinedStat(Stats.agility);

        int enemyAmt = 0;

        EnemyType curEnemyType = EnemyType.normal;
        int specificEnemyId = 0;

        switch (type)
        {
            case EventType.enemies:

                if (GM.adventureMgr.curMap.mapType == MapType.infinity)
                {
                    if (GM.adventureMgr.curMap.currentWave < 10)
                    {
                        // UnityEngine.Random.Range with int arguments excludes the upper bound, so
                        // these bands give 4–7, 5–7 and 6–7 enemies.
                        enemyAmt = UnityEngine.Random.Range(4, 8);
                    }
                    else if (GM.adventureMgr.curMap.currentWave < 25)
                    {
                        enemyAmt = UnityEngine.Random.Range(5, 8);
                    }
                    else
                    {
                        enemyAmt = UnityEngine.Random.Range(6, 8);
                    }
                    //new talent
                    double talentValue = GM.GetGlobalModValue(GlobalModTypes.infPortalFewerEnemies) - 1;
                    if (talentValue > 0.67)
                    {
                        talentValue = 0.67;
                    }
                    if (CustomFunx.GetRandomNumber(0f, 1f) < talentValue)
                    {
                        enemyAmt--;
                    }
                }
                else
                {
                    // Higher event levels widen the roll's upper bound past 1. At eventLevel 10
                    // the bound is 1.1, so every roll between 0.97 and 1.1 falls into the
                    // seven-enemy band.
                    double enemyRangeRock = CustomFunx.GetRandomNumber(0d, 1 + eventLevel * 0.01);

                    //random number generator to help provide encounters with fewer constant large numbers of enemies
                    if (enemyRangeRock <= 0.04)
                    {
                        enemyAmt = 1;
                    }
                    else if (enemyRangeRock <= 0.37)
                    {
                        enemyAmt = 2;
                    }
                    else if (enemyRangeRock <= 0.64)
                    {
                        enemyAmt = 3;
                    }
                    else if (enemyRangeRock <= 0.81)
                    {
                        enemyAmt = 4;
                    }
                    else if (enemyRangeRock <= 0.91)
                    {
                        enemyAmt = 5;
                    }
                    else if (enemyRangeRock <= 0.97)
                    {
                        enemyAmt = 6;
                    }
                    else //last bit
                    {
                        enemyAmt = 7;
                    }

                    // Only the first matching cap applies. With eventLevel 1.5 and 7 rolled, the
                    // result is 3; with eventLevel 3.5 and 7, it is 6.
                    if (eventLevel < 2 && enemyAmt > 3)
                    {
                        enemyAmt = 3;
                    }
                    else if (eventLevel < 3 && enemyAmt > 4)
                    {
                        enemyAmt = 4;
                    }
                    else if (eventLevel < 4 && enemyAmt > 6)
                    {
                        enemyAmt = 6;
                    }

                    //prevents the weird case where there is only one enemy but it's an overworld/no challenge map;
                    if (GM.adventureMgr.curMap.mapType != MapType.overworld)
                    {
                        if (enemyAmt == 1)
                        {
                            enemyAmt = 2;
                        }
                    }
                }
                break;

            case EventType.miniboss:

                enemyAmt = 1;
                curEnemyType = EnemyType.miniboss;
                // Boss and miniboss events create one enemy with a fixed id taken from the current
                // wave, so GenerateNewRandomEnemy skips random selection.
                specificEnemyId = GM.adventureMgr.curMap.currentWaveBossOrMinibossID;
                break;

            case EventType.boss:

                enemyAmt = 1;
                curEnemyType = EnemyType.boss;
                specificEnemyId = GM.adventureMgr.curMap.currentWaveBossOrMinibossID;
                break;
        }

        //set up chance to generate a rare enemy encounter
        double rareBonus = GM.GetGlobalModValue(GlobalModTypes.chanceRareEnemy);

        for (int i = 0; i < enemyAmt; i++)
        {
            // Only normal slots can turn rare, and only whether the result is null matters here.
            // The rare enemy's id comes from mapData.GetRandomRareEnemyID inside
            // GenerateNewRandomEnemy.
            if (curEnemyType == EnemyType.normal && GM.adventureMgr.curMap.GetData().rareEnemies.DetermineRandomRareEnemy(rareBonus) != null)
            {
                curEnemyType = EnemyType.rare;
            }

            //generate the currently selected enemy type first, using the typical random seletion, or a specific ID if designated
            Enemy thisEnemy = GenerateNewRandomEnemy(curEnemyType, i, GM.adventureMgr.curMap.data, specificEnemyId, difficultyBoostValue);

            this.battleEnemies.Add(thisEnemy);

            //if it is a boss or miniboss fight, generate some additional minion enemies
            if (type == EventType.boss)
            {

                // Only boss events add minions: the j loop runs for 1 and 2, so each boss gets
                // two, which share the boss's slot index.
                int minionId = EnemyDB.GetEnemyData(specificEnemyId).GetRandomMinion(); //this gets a minion to go along with the boss/miniboss, so that the two minions can only be certain trio of enemies;

                for (int j = 1; j < 3; j++)
                {
                    //for trial only, minions of enemies in trial are enemies encountered in trial, otherwise there's no encouter otherwise
                    if (GM.adventureMgr.curMap.mapType == MapType.trial)
                    {
                        // On trial maps each minion is re-picked from the enemies already
                        // encountered, replacing the boss's minion choice.
                        minionId = CustomFunx.GetRandomItemInList(GM.adventureMgr.curMap.data.enemiesEncountered);
                    }

                    // Minions use minionMultFactor instead of the constructor's
                    // difficultyBoostValue, so the mystic strength scaling from the start is not
                    // applied to them.
                    Enemy thisEnemy2 = GenerateNewRandomEnemy(EnemyType.minion, i, GM.adventureMgr.curMap.data, minionId, GM.adventureMgr.curMap.data.minionMultFactor);
                    thisEnemy2.enemyType = EnemyType.minion;
                    this.battleEnemies.Add(thisEnemy2);
                }
            }

            // Resets the type so a rare roll affects only this slot.
            curEnemyType = EnemyType.normal;
        }

        curMapType = GM.adventureMgr.curMap.mapType;
        // These boosts reach every enemy, minions included. On secret maps, bosses and minibosses
        // get both the general and the boss bonus.
        switch (curMapType)
        {
            case MapType.secret:
                foreach (Enemy en in battleEnemies)
                {
                    en.BoostDifficulty(GM.adventureMgr.secretEnemyStatBonus);
                    if (en.enemyType == EnemyType.boss || en.enemyType == EnemyType.miniboss)
                    {
                        en.BoostDifficulty(GM.adventureMgr.secretBossStrengthBonus);
                    }
                }
                break;

            case MapType.infinity:

                double infinBoost = GM.adventureMgr.curMap.ConvertToInfinityPortal().GetEnemyPowerBoost(GM);
                foreach (Enemy en in battleEnemies)
                {
                    en.BoostDifficulty(infinBoost);
                }
                break;

            case MapType.trial:

                foreach (Enemy en in battleEnemies)
                {
                    en.BoostDifficulty(GM.adventureMgr.trialPower);
                }
                break;
        }

        // The early return inside this method still sets avgBattleAgility first, which
        // SetupCombatParticipants needs on every map type.
        DetermineBattleAgilityMods(GM.adventureMgr.curMap.mapType);

        SetupCombatParticipants(GM);
    }

    //special battle, used to test specific scenarios;
    public Battle(int specificCombatScenario, GameManager GM, Party party, MapData curMap)
    {
        this.GM = GM;

        foreach (Hero hero in party.heroes)
        {
            hero.pendingSkill = null; //wanted to get this out of the way, too tedious in code elsewhere and can't hurt here?
            this.battleHeroes.Add(hero);
        }

        heroAgilityPool = party.GetCombinedStat(Stats.agility);

        if (specificCombatScenario == 1)
        {
            Enemy newEnemy = GenerateNewSpecificEnemy(2, curMap);

            if (curMap.mapType == MapType.secret)
            {
                newEnemy.BoostDifficulty(GM.adventureMgr.secretEnemyStatBonus);
            }

            this.battleEnemies.Add(newEnemy);

            ambushed = true;
        }

        DetermineBattleAgilityMods(curMap.mapType);

        SetupCombatParticipants(GM);
    }

    /// <summary>
    /// Appends without clearing, so a second call would duplicate every entry.
    /// </summary>
    public void BuildCharacterList()
    {
        foreach (Hero hero in battleHeroes)
        {
            battleCharacters.Add(hero);
        }

        foreach (Enemy enemy in battleEnemies)
        {
            battleCharacters.Add(enemy);
        }
    }

    /// <summary>
    /// A specificEnemyID of 0 means choose by type. Minion and normal types both draw from
    /// GetRandomEnemyID.
    /// </summary>
    public Enemy GenerateNewRandomEnemy(EnemyType type, int slot, MapData mapData, int specificEnemyID = 0, double difficultyBoostValue = 1)
    {
        int enemyID;

        if (specificEnemyID == 0)
        {
            switch (type)
            {
                case EnemyType.miniboss:
                    enemyID = mapData.GetRandomMinibossID();
                    break;

                case EnemyType.boss:
                    enemyID = mapData.GetRandomBossId();
                    break;

                case EnemyType.rare:
                    enemyID = mapData.GetRandomRareEnemyID();
                    break;

                case EnemyType.minion:
                    enemyID = mapData.GetRandomEnemyID();
                    break;

                default:
                    enemyID = mapData.GetRandomEnemyID();
                    break;
            }
        }
        else
        {
            enemyID = specificEnemyID;
        }

        if (type == EnemyType.miniboss)
        {
            // Boss and miniboss multipliers come from the current map's data through this.GM, not
            // from the mapData argument.
            difficultyBoostValue = difficultyBoostValue * GM.adventureMgr.curMap.data.minibossMultFactor;
        }
        else if (type == EnemyType.boss)
        {
            difficultyBoostValue = difficultyBoostValue * GM.adventureMgr.curMap.data.bossMultFactor;
        }

        Enemy newEnemy = new Enemy(EnemyDB.GetEnemyData(enemyID), mapData, difficultyBoostValue, type, GM);

        //used for calculating agility pool later;
        enemyAgilityPool += newEnemy.GetStat(Stats.agility).calculatedValue;

        // On trial maps every enemy gives a reward of exactly 1 mullet and 1 experience.
        if (mapData.mapType == MapType.trial)
        {
            newEnemy.mulletsValue = 1;
            newEnemy.expValue = 1;
        }

        // The rare type only affects which id is chosen and what type is passed to the Enemy
        // constructor; the stored type becomes normal afterwards.
        if (newEnemy.enemyType == EnemyType.rare)
        {
            newEnemy.enemyType = EnemyType.normal;
        }

        newEnemy.type = CombatantType.Enemy;
        newEnemy.pendingSkill = null;
        return newEnemy;
    }

    /// <summary>
    /// Uses the type stored in the enemy's data and skips the trial reward override and the rare
    /// reset.
    /// </summary>
    public Enemy GenerateNewSpecificEnemy(int enemyID, MapData mapData, double difficultyBoostValue = 1)
    {
        EnemyData newEnemyData = EnemyDB.GetEnemyData(enemyID);

        Enemy newEnemy = new Enemy(newEnemyData, mapData, difficultyBoostValue, newEnemyData.enemyType, GM);

        enemyAgilityPool += newEnemy.GetStat(Stats.agility).calculatedValue;

        newEnemy.type = CombatantType.Enemy;
        newEnemy.pendingSkill = null;
        return newEnemy;
    }

    /// <summary>
    /// Averages each side's agility, with the enemy average raised by 10%. For example, hero and
    /// enemy averages of 100 give a ratio of 100/110 ≈ 0.909. With both global mods at 1, the
    /// preemptive threshold is then about 0.068 and the ambush threshold about 0.165. With zero
    /// enemies the double divisions give NaN rather than an exception.
    /// </summary>
    public void DetermineBattleAgilityMods(MapType mapType)
    {
        double heroAvgAgility = heroAgilityPool / battleHeroes.Count;
        double enemyAvgAgility = enemyAgilityPool / battleEnemies.Count * 1.1;

        double agilityThreshold = heroAvgAgility / enemyAvgAgility;

        avgBattleAgility = (heroAgilityPool + enemyAgilityPool) / (battleHeroes.Count + battleEnemies.Count);

        if (mapType == MapType.dungeon || mapType == MapType.tunnel || mapType == MapType.trial)
        {
            // Dungeon, tunnel and trial battles never roll surprise effects.
            return;
        }

        double chance = CustomFunx.GetRandomNumber(0f, 1f);
        //chance of preemptive strike
        double enemyPreemptiveThreshhold = 0.075 * agilityThreshold * ((float)GM.GetGlobalModValue(GlobalModTypes.chanceCombatSurprise));
        //chance of ambush
        double heroPreemptiveThreshhold = 0.15 / agilityThreshold / ((float)GM.GetGlobalModValue(GlobalModTypes.chanceCombatAmbush));
        
        // Two independent rolls, so both flags can be set in the same battle. The ratio decides
        // the order of the checks and the coefficients. At a ratio of 2, a preemptive strike makes
        // enemyInitiativeMod 1.66, and an ambush makes heroInitiatveMod 2.38.
        if (agilityThreshold > 1f)
        {
            if (chance < enemyPreemptiveThreshhold)
            {
                enemyInitiativeMod = 1f + .33f * (float)agilityThreshold;
                preemptiveStrike = true;
            }
            chance = CustomFunx.GetRandomNumber(0f, 1f);
            if (chance < heroPreemptiveThreshhold)
            {
                heroInitiatveMod = 1f + .69f * (float)agilityThreshold;
                ambushed = true;
            }
        }
        else
        {
            if (chance < heroPreemptiveThreshhold)
            {
                heroInitiatveMod = 1 + 0.75f * (float)agilityThreshold;
                ambushed = true;
            }

            chance = CustomFunx.GetRandomNumber(0f, 1f);
            if (chance < enemyPreemptiveThreshhold)
            {
                enemyInitiativeMod = 1f + .3f * (float)agilityThreshold;
                preemptiveStrike = true;
            }
        }
    }

    /// <summary>
    /// Activates every player intervention whose activeTimer is still above zero.
    /// </summary>
    public void InterventionEffects(GameManager GM)
    {
        foreach (Intervention iv in GM.player.interventions.interventions)
        {
            if (iv.activeTimer > 0)
            {
                iv.Activate(GM);
            }
        }
    }

    /// <summary>
    /// Builds battleCharacters, then sets each hero's and enemy's battleTimer and starting
    /// curBattleTimer, staggered in list order. It also applies the class-5 delay passive and the
    /// talent 1050 damage buff.
    /// </summary>
    public void SetupCombatParticipants(GameManager GM)
    {
        //setup consts:
        double passiveChance = 0;
        float initialBattleTimer = 0;
        List<Hero> pCharTalentList = new List<Hero>();

        BuildCharacterList();

        double cooldownAgilityDivider = 1;

        foreach (Hero hero in battleHeroes)
        {
            // Divides by every hero's talent 1034 bonus. Three heroes at 1.2 each give 1/1.728 ≈
            // 0.579, and the result never drops below 0.1.
            cooldownAgilityDivider = cooldownAgilityDivider / hero.GetTalentBonus(GM, 1034);
        }
        if (cooldownAgilityDivider < 0.1)
        {
            cooldownAgilityDivider = 0.1;
        }

        foreach (Hero hero in battleHeroes)
        {
            //make sure in case talent are off;
            hero.GetTalent(7060).UpdateTalentBonus(hero, false); //Fanatic
            hero.GetTalent(5061).UpdateTalentBonus(hero, false); //Healer
            hero.GetTalent(3052).UpdateTalentBonus(hero, false); //Feral
            hero.GetTalent(1062).UpdateTalentBonus(hero, false); //summoner

            // The four talent refreshes come first so the recalculated stats include their current
            // bonuses.
            hero.UpdateModifiedStats(GM);

            // Dead heroes still get timers below but add nothing to the charm passive.
            if (hero.status != CombatStatus.dead) //check for dead duplicates in crowd;
            {
                if (hero.currentClass.id == 5) //charm PC triggers below
                {
                    // Chances from every living class-5 hero add together into one threshold that
                    // each enemy rolls against.
                    passiveChance += hero.currentClassData.GetPassiveChance(0, hero.currentClass);
                    pCharTalentList.Add(hero);
                }
            }
            //determine initial battle timer
            double agilityModifier = Math.Pow(hero.GetEffectiveStat(Stats.agility, GM) / avgBattleAgility, 0.25);

            hero.curCombatDamage = 0;
            hero.actionDelay = 0;
            hero.battleTimer = (baseBattleTimer / (float)agilityModifier);
            // Heroes in formation row 1 wait 5% longer.
            if (hero.formationRow == 1)
            {
                hero.battleTimer = hero.battleTimer * 1.05f;
            }
            // Each later hero starts 0.25 further back. The second hero, with timer 4 and both
            // factors at 1, starts at 4.25.
            hero.curBattleTimer = (hero.battleTimer * heroInitiatveMod * (float)cooldownAgilityDivider) + initialBattleTimer;

            initialBattleTimer += 0.25f;

            hero.CalcCombatChance(GlobalModTypes.chanceCrit, GM, false, hero.damageType);
            hero.CalcCombatChance(GlobalModTypes.chanceDodge, GM, false);
            hero.CalcCombatChance(GlobalModTypes.chanceSplash, GM, false, hero.damageType);
            hero.CalcCombatChance(GlobalModTypes.chanceCanx, GM, false, hero.damageType);
            hero.CalcCombatChance(GlobalModTypes.chanceDeflect, GM, false);
        }

        foreach (Character helper in GM.player.combatHelpers)
        {
            // Only animal and turret helpers get timers here; other helper types are left
            // unchanged.
            switch (helper.type)
            {
                case CombatantType.Animal:
                    helper.ConvertToAnimal().SetBattleTimer(GM);
                    break;

                case CombatantType.Turret:
                    helper.ConvertToTurret().SetBattleTimer();
                    break;
            }
        }

        // Enemies use their own stagger from 0, growing by 0.1 per enemy instead of the heroes'
        // 0.25.
        initialBattleTimer = 0;

        //NEW CHANCE TO DELAY FIRST ACTION
        int delayedCount = 0;
        foreach (Enemy enemy in battleEnemies)
        {
            if (passiveChance > 0)
            {
                double passiveRoll = CustomFunx.GetRandomNumber(0, 1.0);
                if (passiveRoll < passiveChance)
                {
                    // Each enemy rolls separately, so any number of them can be delayed by 1.5.
                    enemy.DelayAction(1.5, 0f, GM);
                    enemy.GetBattleSlot(GM.exploreUI).Delayed(1.5f);
                    delayedCount++;
                }
            }
            double agilityModifier = Math.Pow(enemy.GetEffectiveStat(Stats.agility, GM) / avgBattleAgility, 0.25);
            enemy.battleTimer = (baseBattleTimer / (float)agilityModifier);
            enemy.curBattleTimer = (enemy.battleTimer * enemyInitiativeMod) + initialBattleTimer;

            //enemies only
            initialBattleTimer += 0.1f;
        }

        //Charm Passives -- Do after, otherwise we can't do the resetTimerOnAction, since we need to display both the enemies delayed and new speed at once
        if (delayedCount > 0) //one of the enemies sped up
        {
            // The passive is shown once for each class-5 hero collected above, but only if at
            // least one enemy was delayed.
            foreach (Hero PCharDude in pCharTalentList)
            {
                PCharDude.GetBattleSlot(GM.exploreUI).PassiveTrigger(PCharDude.currentClassData);
            }
        }

        //THE MAULER TALENT (helps enemies that get overrun by large numbers of heroes)
        if (battleEnemies.Count > battleHeroes.Count)
        {
            double maulerChance = 1 / GM.player.TalentBonusRollUp(GM, battleHeroes, 1050);
            if (CustomFunx.GetRandomNumber(0, 1.0) > maulerChance)
            {
                double maulerDmgMod = GM.player.TalentBonusRollUp(GM, battleHeroes, 1050, 1);
                Buff maulerBuff = new Buff(GlobalModTypes.damageRegular, maulerDmgMod, 0, 1, EffectSource.talent, UpgradeDisplayType.xMultiplier);
                GM.player.AddBuff(maulerBuff);
                GM.heroMgr.talentManager.GetHeroWithLeveledTalent(1050).GetBattleSlot(GM.exploreUI).TalentTrigger(1050);
            }
        }
    }

    //used for EoBS;
    public void BattleDamageInflicted(Character damageTarget, double amount)
    {
        // Damage to enemies counts as inflicted; damage to any other combatant type, helpers
        // included, counts as taken.
        if (damageTarget.type == CombatantType.Enemy)
        {
            damageInflicted += amount;
        }
        else
        {
            damageTaken += amount;
        }
    }
}
