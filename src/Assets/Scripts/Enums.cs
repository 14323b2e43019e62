/// <summary>
/// Declares the game's shared enumerations for activities, combat, items, resources, maps, quests,
/// fortress buildings, settings, audio and UI fades, plus an empty Enums class. Most enums use
/// implicit values that count up from 0 in declaration order, so the first member is the default of
/// any unassigned field, and inserting a member shifts every later value. A few enums pin explicit
/// numbers that other code casts to int as ids. TalentManager does this with ClassNames for class
/// unlocks and AttackNames for stance unlocks, and it also reads ClassFamily, SettingType.leanTween
/// and FadeMode.none.
/// </summary>
public class Enums {

}

/// <summary>
/// Values start at 0 in declaration order. oozeCollecting is 0 and is what an unassigned Activities
/// field holds, not idle, which is 14. combat is last at 23.
/// </summary>
public enum Activities
{
    oozeCollecting,
    alchemy,
    apothecary,
    artifacts,
    blessing,
    build,
    computing,
    dojo,
    dungeonDive,
    expedition,
    adventure,
    forge,
    garden,
    gather,
    idle,
    liaise,
    portaling,
    relics,
    research,
    sail,
    study,
    tavern,
    waitingForTrial,
    combat
}

/// <summary>
/// activityXp is 0 and skillXp is 1, so a default-initialized field reads as activityXp.
/// </summary>
public enum AdjusterType
{
    activityXp,
    skillXp
}

/// <summary>
/// Values are pinned at 4 to 7. TalentManager casts them to int and passes them to GetStance when a
/// strike talent reaches its maximum level. default(AttackNames) is 0, which has no name here.
/// </summary>
public enum AttackNames
{
    WisdomStrike = 4,
    CunningStrike = 5,
    DazzlingStrike = 6,
    SorcerousStrike = 7
}

/// <summary>
/// smash is 0 and so is the default. meditative is last at 7.
/// </summary>
public enum BattleStance
{
    smash,
    balanced,
    fire,
    utility,
    smoke,
    stone,
    lightning,
    meditative
}

/// <summary>
/// Class data and talent data both carry lists of these. TalentManager turns each list into four
/// flags and recognizes Brawler-Magus, Brawler-Engineer, Magus-Rogue and Rogue-Engineer as the
/// two-family sets. The flags are set by comparing names, so the declaration order does not affect
/// that scoring.
/// </summary>
public enum ClassFamily
{
    Brawler,
    Engineer,
    Magus,
    Rogue
}

/// <summary>
/// The explicit values 22 to 29 are cast to int and passed to UnlockClass when a permanent class
/// talent is maxed. Changing a value here changes which class id that call unlocks.
/// </summary>
public enum ClassNames
{
    Destructor = 22,
    NanoBot = 23,
    Assassin = 24,
    Troubadour = 25,
    Valkyrie = 26,
    Prodigy = 27,
    Bard = 28,
    Enchanter = 29
}

/// <summary>
/// Its single member, totemExplode, has value 0, which is also the default.
/// </summary>
public enum classPassiveIndex
{
    totemExplode
}

/// <summary>
/// Values are sparse: 6, 10, 14, 16 and 19. Casting any other int, such as 7, yields an unnamed
/// value: Enum.IsDefined returns false for it and ToString returns the digits.
/// </summary>
public enum HeroClassName
{
    Guardian = 6,
    Lunatic = 10,
    Protector = 14,
    Zealot = 16,
    Torpor = 19
}

/// <summary>
/// Implicit values start with cheaperToHire at 0. Related members are scattered; for example,
/// growthHP and growthAtt sit far apart, so no numeric range selects one kind. Appending keeps the
/// existing values, while inserting shifts everything after the new member.
/// </summary>
public enum HeroPassiveType
{
    cheaperToHire,
    growthLuck,
    affinityPizza,
    affinityAwesome,
    affinityStupid,
    resistBerzerk,
    resistInept,
    inflictInept,
    inflictBerzerk,
    growthHP,
    growthDef,
    growthInt,
    growthApt,
    growthSpt,
    growthPer,
    moreXP,
    slimy,
    hairy,
    fasterItemCooldown,
    growthMul,
    adventureBoost,
    portalBoost,
    affinityAir,
    affinityEarth,
    affinityFire,
    affinityHoly,
    affinityLightning,
    affinityVoid,
    affinityWater,
    moreBlockStat,
    moreDamageStat,
    piercePercent,
    resistBleed,
    resistBlind,
    resistBurn,
    resistConfused,
    resistDazed,
    resistFear,
    resistFrozen,
    resistJinxed,
    resistPoison,
    resistSeal,
    resistSleep,
    resistSluggish,
    resistStoned,
    tavernBoost,
    growthAtt,
    quester,
    buildBoost,
    gatherBoost,
    moreActivityXP,
    fasterHealing,
    reduceItemCooldownOnHit,
    reduceSkillCooldownOnHit,
    dungeonEventBoost,
    pierceChance,
    resistStupidified,
    inflictBleed,
    inflictBlind,
    inflictBurn,
    inflictPoison,
    inflictJinxed,
    inflictSeal,
    attackAir,
    attackEarth,
    attackFire,
    attackLightning,
    attackWater,
    growthAgi,
    oozeCollectBoost,
    moreTalentPoints,
    moreSkillXP,
    splashDamage,
    craftBoost,
    artifactBoost,
    apothecaryBoost,
    alchemyBoost,
    moreCrits,
    expedBoost,
    inflictSleep,
    attackHoly,
    attackVoid,
    researchBoost,
    blessingBoost,
    divingBoost,
    resistUnbalanced,
    factionBoost,
    fasterSkillCooldown,
    physicalDamage,
    magicalDamage,
    inflictSluggish,
    moreDodge,
    moreClassXP,
    moreGoodStatus,
    fasterItems,
    splashChance,
    attackAwesome,
    attackStupid,
    relicCharge,
    studyBoost,
    dojoBoost,
    gardenBoost,
    relicBoost,
    leecher,
    inflictStoned,
    fasterRes,
    lessBadStatus,
    deflectChance,
    attackPizza,
    moreItemEffect,
    computeBoost,
    inflictFrozen,
    reduxRegDamage,
    reduxSkillDamage,
    inflictStupidified,
    fasterSkillExecution,
    moreCritDamage,
    moreSkillDamage,
    canxChance,
    moreRegDamage,
    psionicDamage,
    inflictDazed,
    inflictFear,
    effectiveSkills,
    inflictConfused,
    growthAllStats,
    resistAllAffliction
}

/// <summary>
/// adjacent is 0 and the default. The members are listed alphabetically rather than by degree, so
/// &lt; and &gt; between them compare only declaration positions.
/// </summary>
public enum SkillAlignment
{
    adjacent,
    aligned,
    halfAligned,
    halfOpposed,
    native,
    opposed
}

/// <summary>
/// Its one member, none, is 0.
/// </summary>
public enum SkillLoudoutMode
{
    none
}

/// <summary>
/// technique is 0, so an unset SkillType reads as technique.
/// </summary>
public enum SkillType
{
    technique,
    spell
}

/// <summary>
/// none is 0 and the default. strength (1) through agility (9) are contiguous, followed by damage
/// (10), block (11), maxHP (12), all (13) and defense (14).
/// </summary>
public enum Stats
{
    none,
    strength,
    toughness,
    mulletude,
    spirit,
    aptitude,
    perception,
    intelligence,
    luck,
    agility,
    damage,
    block,
    maxHP,
    all,
    defense
}

/// <summary>
/// The explicit values 3020 to 3022 have the same form as the talent ids TalentManager passes to
/// GetTalent, such as 3000 and 3023. default(Talents) is 0 and unnamed.
/// </summary>
public enum Talents
{
    buildSpeed = 3020,
    gatherSpeed = 3021,
    gatherPartyBonus = 3022
}

/// <summary>
/// none is 0, so an unassigned action reads as none rather than attack.
/// </summary>
public enum BattleActions
{
    none,
    attack,
    defend,
    wait,
    skill,
    item
}

/// <summary>
/// None is 0 and the default. Totem is last at 8.
/// </summary>
public enum CombatantType
{
    None,
    Hero,
    Enemy,
    Animal,
    Launcher,
    Turret,
    MedicTent,
    Banner,
    Totem
}

/// <summary>
/// bomb is 0, so an unset effect type reads as bomb; random is last at 26.
/// </summary>
public enum CombatEffectType
{
    bomb,
    buff,
    cleanseNegStatus,
    cleansePosStatus,
    damage,
    drain,
    syphonRez,
    delay,
    flee,
    heal,
    inflictStatus,
    instakill,
    itemCooldown,
    itemUseFree,
    resurrect,
    rezCount,
    rezTimer,
    skillCooldown,
    summonAnimal,
    summonBanner,
    summonLauncher,
    summonMedical,
    summonTotem,
    summonTurret,
    syphonCooldown,
    itemBagCooldown,
    random
}

/// <summary>
/// LowHP is 0 and the default.
/// </summary>
public enum CombatPriority
{
    LowHP,
    Strong,
    Buffer,
    AOE
}

/// <summary>
/// dead is 0, so a default-initialized CombatStatus reads as dead until something assigns it.
/// </summary>
public enum CombatStatus
{
    dead,
    fled,
    waitingForTurn,
    attacking,
    casting,
    defending,
    waiting,
    usingItem,
    fleeing,
    recovery
}

/// <summary>
/// regular is 0 and mapEvent is last at 7.
/// </summary>
public enum DamageSource
{
    regular,
    statusEffect,
    skill,
    splash,
    roamer,
    item,
    attack,
    mapEvent
}

/// <summary>
/// none is last at 4, not 0, so the default value is physical.
/// </summary>
public enum DamageType
{
    physical,
    magical,
    affliction,
    psionic,
    none
}

/// <summary>
/// skill is 0. Event is written with a capital E, unlike the other members here.
/// </summary>
public enum EffectSource
{
    skill,
    item,
    roamer,
    talent,
    combatRoamer,
    Event,
    stance,
    combatHelper,
    upgradeTrigger
}

public enum Element
{
    none,
    air,
    awesome,
    earth,
    fire,
    holy,
    lightning,
    pizza,
    stupid,
    @void,
    water,
    random
}

public enum EnemyFamily
{
    Undead,
    Mech
}

/// <summary>
/// normal is 0. standard is a separate value at 5, so a check for normal does not match it.
/// </summary>
public enum EnemyType
{
    normal,
    miniboss,
    boss,
    rare,
    minion,
    standard
}

/// <summary>
/// none is 0. The three random selectors sit at 20 to 22, between stoned (19) and haste (23), so
/// any numeric range that spans them includes the selectors.
/// </summary>
public enum StatusEffects
{
    none,
    fear,
    dazed,
    berzerk,
    confused,
    unbalanced,
    inept,
    seal,
    lure,
    thorns,
    stupidified,
    bleed,
    blind,
    burn,
    frozen,
    jinxed,
    poison,
    sleep,
    slow,
    stoned,
    randomNegative,
    randomPositive,
    random,
    haste,
    blessed,
    sharpsight,
    awesomified,
    regen,
    inspired,
    barrier
}

/// <summary>
/// everyone is 0 and the default target.
/// </summary>
public enum TargetType
{
    everyone,
    everyoneExceptSelf,
    allyPartyExceptSelf,
    self,
    adversary,
    ally,
    needsHealing,
    needsRez,
    allyStatusCleanse,
    adversaryStatusCleanse
}

public enum WeaponType
{
    melee,
    range,
    magic
}

/// <summary>
/// none is 0, and the real slots run from weapon (1) to accessory (7).
/// </summary>
public enum EquipSlot
{
    none,
    weapon,
    shield,
    head,
    chest,
    legs,
    feet,
    accessory
}

/// <summary>
/// usable and consumable are aliases whose value is 0, the same as item. They compare equal to
/// item, they cannot appear as separate case labels in one switch, and ToString on 0 can return any
/// of the three names.
/// </summary>
public enum ItemType
{
    item,
    material,
    equipment,
    weird,
    special,
    usable = item,
    consumable = item
}

/// <summary>
/// Its single member, any, is 0.
/// </summary>
public enum ItemUseScope
{
    any
}

/// <summary>
/// RareEmblem is pinned to 10000. default(Materials) is 0, which has no name.
/// </summary>
public enum Materials
{
    RareEmblem = 10000
}

/// <summary>
/// Ordered from crappy (0) to awesome (9), so &lt; and &gt; follow this list. For example, rare (3)
/// &lt; epic (5) and legendary is 6.
/// </summary>
public enum Rarity
{
    crappy,
    common,
    uncommon,
    rare,
    uber,
    epic,
    legendary,
    mythic,
    divine,
    awesome
}

/// <summary>
/// none is 0 and the default, while unassigned is a separate value at the end, 32.
/// </summary>
public enum Feature
{
    none,
    particles,
    artifacts,
    research,
    blessings,
    dungeonDiving,
    library,
    garden,
    computing,
    relics,
    factions,
    fortress,
    achievements,
    quests,
    infinityPortals,
    portalMaster,
    talents,
    mulleteria,
    blacksmith,
    adventure,
    expedition,
    alchemy,
    apothecary,
    armory,
    bazaar,
    banker,
    dojo,
    inventory,
    tavern,
    marketplace,
    special,
    airships,
    unassigned
}

/// <summary>
/// none is 0 and every value is implicit. The members with RESERVED or reserved in their names each
/// still hold a number, so removing one shifts every member after it. Tiers are not contiguous:
/// mullets, mullets2 and mullets5 come early and mullets3 and mullets4 much later, so a tier cannot
/// be reached by adding an offset to the base member.
/// </summary>
public enum GlobalModTypes
{
    none,
    blessingPower,
    strength,
    toughness,
    intelligence,
    spirit,
    agility,
    luck,
    aptitude,
    mulletude,
    perception,
    maxHP,
    damage,
    block,
    xpAirship,
    tavernBoost,
    chanceFullPierce,
    piercePercent,
    fleeTimerRedux,
    chanceFleeSuccess,
    speedHealing,
    targetingQuality,
    heroItemCooldown,
    itemItemCooldown,
    itemUseSpeed,
    itemRecoveryTime,
    mullets,
    mullets2,
    mullets5,
    combatMullets,
    combatOoze,
    startingDungeonTickets,
    exploreGainLocal,
    portralRoomRESERVED,
    RESERVEDForFutureUse,
    allFortressProduction,
    concurrentBuildMult,
    salvageTierBoost,
    enhanceQuality,
    enhanceCost,
    blacksmithUpgPoints,
    craftingQueues,
    alchAllSpeed,
    alchTransmuteExchange,
    alchTransmogrifyExchange,
    apothRestockSpeed,
    apothFutureReserved,
    armorerEquipQty,
    armorerSellValue,
    armorerStorageSpace,
    bazaarRestockSpeed,
    bazaarUpgradePoints,
    bazaarExchangeRate,
    bazaarDisposal,
    artOverchangeSpeed,
    artOffColorCharge,
    artSlotChargeCapacity,
    artDischargeEff,
    reservedArt2,
    reservedArt3,
    expedRewards,
    expedCost,
    expedRarity,
    expedUpgPoints,
    expedRejectTime,
    researchTeamUpgPoints,
    researchFundingEff,
    researchFundingCap,
    researchReserved1,
    researchReserved2,
    diveBoost,
    diveCombatPower,
    numDivers,
    diveNormalRewards,
    diveReservedFuture,
    diveTimeIncreasePerCompetion,
    diveHeroXP,
    diveFeatureXP,
    mastery0Speed,
    mastery1Speed,
    mastery2Speed,
    mastery3Speed,
    mastery4Speed,
    masterEffMult,
    masteryTimeMult,
    activityMult,
    libraryXpBoost,
    gardenBoost,
    dojoActivitySpeed,
    factionBoost,
    factionBenefits,
    factionDrawbacks,
    equipmentSlot,
    exploreBagSlot,
    consumableSlot,
    materialSlot,
    skillSlot,
    skillLoadoutSlot,
    blessingSlot,
    offeringSlot,
    rezDecrementSpeed,
    unlock,
    random,
    allInventorySlots,
    spawnAwesome,
    spawnBarrier,
    spawnBlessed,
    spawnHaste,
    spawnInspired,
    spawnRegen,
    spawnSharpsight,
    spawnThorns,
    spawnInept,
    spawnRandomNeg,
    spawnRandomPos,
    spawnRandom,
    overrideAttAir,
    overrideAttAwesome,
    overrideAttEarth,
    overrideAttFire,
    overrideAttHoly,
    overrideAttLightning,
    overrideAttPizza,
    overrideAttStupid,
    overrideAttVoid,
    overrrideAttWater,
    overrideAttNoElement,
    rezCountDecrease,
    compComponentPower,
    compGlobalHeatGen,
    compGlobalPowerGen,
    compGlobalPowerUse,
    compGlobalRam,
    compGlobalStorage,
    rezCountChanceIgnore,
    rezWithBuffChance,
    rezHalfTimerChance,
    instakill,
    offlineGains,
    equipXp,
    dojoTrainingEffect,
    hireHeroRefreshRate,
    heroRarity,
    heroHireCost,
    talentPoints,
    startingHeroStats,
    prestigePoints,
    trialDifficulty,
    allstats,
    damageAll,
    defendAll,
    criticalChance,
    criticalDamage,
    turdSlipChance,
    turdSlipMult,
    xpHero,
    xpActivity,
    xpSkill,
    xpFaction,
    xpClass,
    xpFeature,
    chanceCombatSurprise,
    chanceCombatAmbush,
    chanceRareEnemy,
    speedRez,
    maxInterventionPoints,
    interventionDuration,
    interventionPointRegen,
    itemEffectiveness,
    itemDupeChance,
    itemStackSize,
    equipmentRarity,
    dropChanceAll,
    dropChanceEquip,
    dropChanceUsable,
    dropChanceMat,
    allMullets,
    mullets3,
    mullets4,
    platMulletChance,
    allOoze,
    allWood,
    allOre,
    allGems,
    allRunestones,
    allPrints,
    prints,
    allTurds,
    allBlacksmithResources,
    adventureSpeed,
    alchAllCost,
    alchTransmogrifyCost,
    alchTransmogrifySpeed,
    alchTransmuteCost,
    alchTransmuteSpeed,
    alchMaxVatCapacity,
    allGardenResources,
    apothBrewCost,
    apothBrewSpeed,
    apothCreditBonus,
    apothDistillEff,
    apothDistillSpeed,
    apothStockQty,
    apothPurchDiscount,
    apothStorageCost,
    apothStorgeSpace,
    apothUpgradePoints,
    armorerCostRedux,
    artifactPower,
    artChargeAll,
    artChargeBlack,
    artChargeBlue,
    artChargeGreen,
    artChargeOrange,
    artChargePurple,
    artChargeRed,
    artChargeWhite,
    artChargeYellow,
    artifactUpgCost,
    artUpgradePoints,
    artSlotChargeSpeed,
    bazaarPurchDiscount,
    bazaarPurchQuality,
    bazaarPurchQuantity,
    bazaarPurchSelection,
    bazaarTradeResetSpeed,
    blacksmithAllCosts,
    blacksmithBoost,
    blessingCost,
    blessingDuration,
    buildEfficiency,
    buildingSpace,
    buildSpeed,
    combatRewards,
    compFoundrySpeed,
    compComponentCost,
    compGlobalCompute,
    compGlobalHeatCool,
    compHeatThreshold,
    compUpgradeCost,
    craftCost,
    craftRarity,
    craftingSpeed,
    dailyRewards,
    discoveryProgress,
    diveSpecialRewards,
    diveSpeed,
    diveUpgPoints,
    dojoRepairSpeed,
    dojoTrainSpeed,
    dungeonCooldown,
    dungeonEventFailRedux,
    dungeonEventSuccess,
    dungeonTicketChance,
    equipQuality,
    eventBoost,
    expedMaxDistance,
    expedPrepTime,
    expedSpeed,
    expedSuccess,
    foremanLearnSpeed,
    fortressUpgPoints,
    freeRerollChance,
    fusionCost,
    fusionQuality,
    fusionRarity,
    fusionSpeed,
    gardenEngineeringSpeed,
    gardenGrowthCycleTime,
    gardenHarvestAmount,
    gardenPrepTime,
    gardenReplantTime,
    gardenSoilSturdiness,
    infPortalEnemyGrowth,
    infPortalCooldown,
    infPortalFewerEnemies,
    interventionCooldown,
    interventionPower,
    mapCompletionRewards,
    mapResupplyTime,
    offlinePercentage,
    portalKnowledge,
    questExtraRewardsChance,
    questFlushRegenSpeed,
    questNewGenChance,
    questRarity,
    questRequirements,
    relicActivateCooldown,
    relicTriggerTime,
    relicCharge,
    relicDrawbackReduce,
    relicEquipCooldown,
    relicPower,
    relicProduction,
    relicUpgPoints,
    rerollQuality,
    researchEfficiency,
    researchPoolCap,
    researchPower,
    researchReservesCap,
    researchSpeed,
    resourceCap,
    rezEnemySlowdown,
    roamerBoost,
    secretMapEnemyNerf,
    secretMapTravelSpeed,
    studyEffect,
    studySpeed,
    timeMulletMax,
    timeMulletPerHour,
    timeMulletPower,
    timeMulletOnlineGain,
    workerGainTime,
    workerEffectiveness,
    workerMax,
    inflictStatusChance,
    damagePhysical,
    defendPhysical,
    damageMagical,
    defendMagical,
    damagePsionic,
    defendPsionic,
    defendBoss,
    speedAttackExecution,
    damageRegular,
    defendRegular,
    damageSkill,
    defendSkill,
    damageCrit,
    defendCrit,
    damageBoss,
    damageAOE,
    damageSplash,
    chanceCrit,
    chanceCanxRedux,
    chanceDodge,
    chanceCritRedux,
    chanceCanx,
    chanceDeflect,
    chanceSplash,
    chanceBattleBoost,
    prints2,
    prints3,
    prints4,
    prints5,
    prints6,
    gems,
    gems2,
    gems3,
    gems4,
    gems5,
    gems6,
    ooze,
    ooze2,
    ooze3,
    ooze4,
    ooze5,
    ooze6,
    ore,
    ore2,
    ore3,
    ore4,
    ore5,
    ore6,
    runestones,
    runestones2,
    runestones3,
    runestones4,
    runestones5,
    runestones6,
    wood,
    wood2,
    wood3,
    wood4,
    wood5,
    wood6,
    turds,
    turds2,
    turds3,
    turds4,
    turds5,
    turds6,
    allAirshipResources,
    allDungeonResources,
    speedSkill,
    skillRecovery,
    skillCooldown,
    speedAttackRecovery,
    resistAllStatus,
    inflictBerzerk,
    inflictBleed,
    inflictBlind,
    inflictBurn,
    inflictJinxed,
    inflictPoison,
    inflictSeal,
    inflictSleep,
    inflictSlow,
    inflictStoned,
    inflictConfused,
    inflictDazed,
    inflictFear,
    inflictFrozen,
    inflictStupidified,
    resistConfused,
    resistDazed,
    resistFear,
    resistFrozen,
    resistStupidified,
    resistBerzerk,
    resistBleed,
    resistBlind,
    resistBurn,
    resistInept,
    resistJinxed,
    resistPoison,
    resistSeal,
    resistSleep,
    resistSlow,
    resistStoned,
    resistUnbalanced,
    chanceDodgeRedux,
    chanceDeflectRedux,
    airDamage,
    awesomeDamage,
    earthDamage,
    fireDamage,
    holyDamage,
    lightningDamage,
    pizzaDamage,
    stupidDamage,
    voidDamage,
    waterDamage,
    defendSplash,
    defendAOE,
    heroAdvSpeedActyBoost,
    heroTavernActyBoost,
    heroSmithActyBoost,
    heroAlchemyActyBoost,
    heroApothActyBoost,
    heroOozeCollectActyBoost,
    heroBuildActyBoost,
    heroArtifactActyBoost,
    heroExpedActyBoost,
    heroGatherActyBoost,
    heroResearchActyBoost,
    heroRelicActyBoost,
    heroBlessingActyBoost,
    heroGardenActyBoost,
    heroComputeActyBoost,
    inflictInept,
    airshipDamage,
    ailBerzerk,
    ailBleed,
    ailBlind,
    ailBurn,
    ailConfused,
    ailDazed,
    ailFear,
    ailFrozen,
    ailInept,
    ailJinxed,
    ailPoison,
    ailSeal,
    ailSleep,
    ailSlow,
    ailStoned,
    ailStupidify,
    spawnBerzerk,
    spawnBleed,
    spawnBlind,
    spawnBurn,
    spawnConfused,
    spawnDazed,
    spawnFear,
    spawnFrozen,
    spawnJinxed,
    spawnPoison,
    spawnSeal,
    spawnSleep,
    spawnSlow,
    spawnStoned,
    spawnStupid,
    itemConsumeChance,
    itemDuration,
    intervention,
    blessingSlots,
    nodelock
}

/// <summary>
/// additive is 0 and the default, then multiplicative is 1 and exponential is 2.
/// </summary>
public enum IncreaseType
{
    additive,
    multiplicative,
    exponential
}

/// <summary>
/// prestige_sanctum is pinned to 71. default(MainBuildingType) is 0 and unnamed.
/// </summary>
public enum MainBuildingType
{
    prestige_sanctum = 71
}

/// <summary>
/// none is 0. The rarity-named members run from awesome down to crappy, with crafted between common
/// and crappy, so their values do not line up with Rarity's and a cast between the two enums would
/// not match names.
/// </summary>
public enum MetricType
{
    none,
    craftingUnlocked,
    autoSalvage,
    rerolled,
    levelUp,
    enhancedProp,
    enhanceElement,
    changeElement,
    percentDiscovered,
    salvaged,
    equipmentCrafted,
    equipmentFused,
    awesome,
    divine,
    mythic,
    legendary,
    epic,
    uber,
    rare,
    uncommon,
    common,
    crafted,
    crappy,
    bought,
    gainCombat,
    gainExped,
    gainRoamer,
    gainOther,
    brewed,
    concentrated,
    diluted,
    traded,
    spent,
    donated,
    disposed,
    complete,
    partyWipesToday,
    kills,
    damageDealt,
    critsLanded,
    critsTaken,
    skillUsed,
    deaths,
    damageTaken,
    misses,
    dodges,
    heroDeflects,
    enemyDeflects,
    itemsUsed,
    statusEffectsGiven,
    statusEffectsHad,
    buffsGiven,
    buffsHad,
    heroCanxed,
    enemyCanxed,
    timesPrestiged,
    trialAttempts,
    storedLevels,
    storedClassLevels,
    storedActivityLevels,
    storedSkillLevels,
    allTimePrestigePoints,
    concentrateSuccess,
    enemyRez,
    hpRestored,
    completions,
    overkills,
    splashesReceived,
    splashesDealt,
    roamers,
    partyWipes,
    interventions,
    used,
    equipmentDropped,
    usablesDropped,
    matsDropped,
    durationCurrent,
    combinedLevel,
    durationBest,
    durationLast,
    trialComplete,
    prestigePoints,
    durationOffline,
    durationTotal,
    events,
    exp,
    incomplete,
    tilesExplored,
    count,
    unusedTickets,
    ticketsEarned,
    ticketsSpent,
    enemiesFled,
    itemDamage,
    attacks,
    totalHarvests,
    largestHarvest,
    longestHarvest,
    bioengineeringTime,
    diveCompletions,
    buildTime
}

/// <summary>
/// mult is 0, so an unset ModType reads as mult, not flat. add is 2.
/// </summary>
public enum ModType
{
    mult,
    flat,
    add
}

public enum PrestigeUpgradeType
{
    damage,
    block,
    maxHP,
    strength,
    toughness,
    intelligence,
    spirit,
    aptitude,
    perception,
    agility,
    mulletude,
    luck,
    chanceCrit,
    chanceDodge,
    chanceCanx,
    talentPoints,
    air,
    awesome,
    earth,
    fire,
    holy,
    lightning,
    pizza,
    stupid,
    @void,
    water,
    damageRegular,
    damageSkill,
    damagePhysical,
    damageMagical,
    damagePsionic,
    damageCrit,
    damageSplash,
    damageAOE,
    damageBoss,
    defendRegular,
    defendSkill,
    defendPhysical,
    defendMagical,
    defendPsionic,
    defendCrit,
    defendSplash,
    defendAOE,
    defendBoss,
    chanceSplash,
    chanceDeflect,
    heroXP,
    speedHealing,
    classXP,
    activityXP,
    skillXP,
    speedRez,
    unlockPaladin,
    passive
}

/// <summary>
/// arboretum is pinned to 250. Any other value, including the default 0, is unnamed.
/// </summary>
public enum Purchasable
{
    arboretum = 250
}

/// <summary>
/// Its only member is dragonMullet, at 0.
/// </summary>
public enum PurchaseType
{
    dragonMullet
}

/// <summary>
/// gems is 0 and the default, and other is the last member at 8.
/// </summary>
public enum ResourceBasicType
{
    gems,
    wood,
    mullets,
    ooze,
    ore,
    blueprints,
    runestones,
    turds,
    other
}

/// <summary>
/// airship is 0 and premium is last at 8.
/// </summary>
public enum ResourceSuperType
{
    airship,
    dungeonDiver,
    salvage,
    plant,
    basic,
    particle,
    chip,
    rare,
    premium
}

/// <summary>
/// Each resource's tiers are adjacent: ooze is 9 through ooze6 at 14, wood is 15 to 20, ore 21 to
/// 26, gems 27 to 32, runestones 33 to 38, prints 39 to 44 and turds 45 to 50. Inserting any member
/// before them shifts all of these.
/// </summary>
public enum ResourceType
{
    none,
    mullets,
    mullets2,
    mullets3,
    mullets4,
    mullets5,
    mullets6,
    mulletsTime,
    portalKnowledge,
    ooze,
    ooze2,
    ooze3,
    ooze4,
    ooze5,
    ooze6,
    wood,
    wood2,
    wood3,
    wood4,
    wood5,
    wood6,
    ore,
    ore2,
    ore3,
    ore4,
    ore5,
    ore6,
    gems,
    gems2,
    gems3,
    gems4,
    gems5,
    gems6,
    runestones,
    runestones2,
    runestones3,
    runestones4,
    runestones5,
    runestones6,
    prints,
    prints2,
    prints3,
    prints4,
    prints5,
    prints6,
    turds,
    turds2,
    turds3,
    turds4,
    turds5,
    turds6,
    marketCredits,
    particles,
    QuestCrest,
    airship1,
    airship2,
    airship3,
    airship4,
    airship5,
    airship6,
    salvage1,
    salvage2,
    salvage3,
    salvage4,
    salvage5,
    salvage6,
    salvage7,
    salvage8,
    salvage9,
    salvage10,
    salvage11,
    salvage12,
    salvage13,
    salvage14,
    salvage15,
    diving1,
    diving2,
    diving3,
    diving4,
    diving5,
    diving6,
    diving7,
    diving8,
    diving9,
    diving10,
    garden1,
    garden2,
    garden3,
    garden4,
    garden5,
    garden6,
    garden7,
    garden8,
    garden9,
    garden10,
    garden11,
    garden12,
    garden13,
    garden14,
    garden15,
    garden16,
    garden17,
    garden18,
    garden19,
    garden20,
    garden21,
    garden22,
    garden23,
    garden24,
    garden25,
    garden26,
    garden27,
    garden28,
    garden29,
    garden30,
    compute,
    chip1,
    chip2,
    chip3,
    chip4,
    chip5,
    chip6,
    chip7,
    chip8,
    chip9,
    chip10,
    undervolt6,
    equipmentSlot,
    materialSlot,
    usableSlot
}

/// <summary>
/// pointBonus is 0 and angelicTouch is 4.
/// </summary>
public enum SanctumUpgradeType
{
    pointBonus,
    emblemCostReduction,
    reducedTrialDifficulty,
    extraPassiveOffers,
    angelicTouch
}

/// <summary>
/// none is 0. TalentManager reads leanTween through settings.IsEnabled and passes the result when
/// showing or hiding the talent preview panel.
/// </summary>
public enum SettingType
{
    none,
    timeMulletsActive,
    timeMulletDisplay,
    autoSave,
    leanTween,
    hints,
    lowPopups,
    medPopups,
    generalPopup,
    adventurePopup,
    inventoryPopup,
    tavernPopup,
    factionPopup,
    fortressPopup,
    questPopup,
    cheevPopup,
    armoryPopup,
    alchemyPopup,
    apothecaryPopup,
    bazaarPopup,
    blacksmithPopup,
    artifactPopup,
    expedPopup,
    researchPopup,
    blessingPopup,
    divingPopup,
    libraryPopup,
    gardenPopup,
    dojoPopup,
    relicsPopup,
    playerUpgConf,
    showDPS,
    autoRunOverworld,
    autoRunSecret,
    skipEvents,
    autoClickRoamers,
    cheatsEnabled,
    mulleteriaConfBox,
    blacksmithAlert,
    expedAlert,
    alchemyAlert,
    apothAlert,
    gardenAlert,
    researchAlert
}

/// <summary>
/// none is 0, then perSecond through perDay run from 1 to 4 in order of increasing span.
/// </summary>
public enum TimePerSettings
{
    none,
    perSecond,
    perMinute,
    perHour,
    perDay
}

/// <summary>
/// none is 0, so an unset unlock reads as none.
/// </summary>
public enum Unlocks
{
    none,
    factions,
    prestige,
    infinityPortals,
    mullets,
    resources,
    equipment,
    inventory,
    particles,
    interventions,
    formations,
    talents,
    workers,
    skills,
    classes,
    activities,
    autoBlessingRenew,
    AtPage12,
    berzerker,
    queuedBuilds,
    combatHelpers
}

/// <summary>
/// unassigned is 0 and so is the default.
/// </summary>
public enum UnlockType
{
    unassigned,
    infinityPortal,
    secretArea,
    achievement,
    featureLevel,
    expedition,
    faction,
    building
}

/// <summary>
/// percent is 0 and the default. unknown sits at 5, so an unset display type does not read as
/// unknown.
/// </summary>
public enum UpgradeDisplayType
{
    percent,
    flat,
    flatDecimal1,
    xMultiplier,
    reduxPercent,
    unknown,
    flatDecimal2,
    percentChance,
    time,
    percentDecimal1,
    interest
}

/// <summary>
/// none is 0. The directions are not in compass order; for example, upLeft is 3 and upRight is 7.
/// </summary>
public enum ArrowDir
{
    none,
    right,
    left,
    upLeft,
    down,
    up,
    downRight,
    upRight,
    downLeft
}

/// <summary>
/// random is 0, so an unset event type reads as random.
/// </summary>
public enum EventType
{
    random,
    enemies,
    miniboss,
    boss,
    activityBoost,
    airship,
    skillCooldowner,
    blacksmith,
    boost,
    breakpots,
    burialGround,
    consumables,
    enemyDebuff,
    healer,
    rummage,
    tavernRefresh,
    teacher,
    training,
    treasure
}

/// <summary>
/// none is 0 and random is 8, in the middle of the list.
/// </summary>
public enum ExpedType
{
    none,
    mullets,
    joyride,
    mystery,
    depot,
    platMullets,
    portalKnowledge,
    sewer,
    random,
    artifact,
    craftRecipe,
    research,
    tomb,
    trollTower,
    airshipParts,
    barn,
    computing,
    crestQuest,
    gems,
    lair,
    logs,
    ooze,
    ore,
    ritualSite,
    ruins,
    prints,
    runestones,
    treasure,
    well
}

/// <summary>
/// unlockEquipment is 0 and the default.
/// </summary>
public enum ExploreMilestoneType
{
    unlockEquipment,
    unlockItem,
    unlockDropUber,
    unlockDropEpic,
    unlockDropLeg,
    unlockDropMythic,
    unlockDropDivine,
    dropChanceItem,
    dropChanceMat,
    dropChanceEquip,
    portalKnowledge,
    incCompRewards,
    rareEnemyChance,
    unlockDungeon,
    unlockSecret,
    worldBoost,
    advSpeedBoost,
    dungeonFailRedux,
    dungeonSuccess,
    unlockEnemy,
    perWaveRewards,
    slowEnemyGrowth,
    fasterCooldown
}

/// <summary>
/// strongerEnemies is 0, so a default-initialized MapModifier reads as strongerEnemies, not as no
/// modifier.
/// </summary>
public enum MapModifier
{
    strongerEnemies,
    lowerHpRegen,
    fewerRoamers,
    slowerSkillCooldown,
    noItems,
    moreBosses,
    only4heroes,
    fewerEvents,
    noSkills,
    slowerRegAttackRecovery,
    slowerSkillExecution,
    slowerSkillRecovery,
    only3heroes,
    strongerBosses,
    noBlock,
    lowerDamage
}

/// <summary>
/// grass is 0. random is 15 rather than last, and dungeon follows it at 16.
/// </summary>
public enum MapTerrainType
{
    grass,
    cave,
    dirt,
    slime,
    trial,
    desert,
    city,
    snow,
    building,
    mountains,
    swamp,
    forest,
    lakes,
    chess,
    lava,
    random,
    dungeon
}

/// <summary>
/// none is 0, then overworld (1) through trial (6).
/// </summary>
public enum MapType
{
    none,
    overworld,
    dungeon,
    secret,
    tunnel,
    infinity,
    trial
}

/// <summary>
/// daily is 0, weekly 1 and monthly 2, so comparisons follow period length.
/// </summary>
public enum QuestTier
{
    daily,
    weekly,
    monthly
}

/// <summary>
/// kill is 0, so an unset quest type reads as kill, which is a separate value from killAny.
/// </summary>
public enum QuestType
{
    kill,
    resource,
    alchemyConvert,
    blessed,
    brew,
    distill,
    donate,
    disposal,
    marketplacePurchase,
    cancel,
    concentrate,
    component,
    usable,
    craft,
    fuse,
    gainEquipment,
    crit,
    dodge,
    splashTimes,
    clickRoamers,
    deflect,
    delay,
    dungeonDives,
    dungeonEventSuccess,
    dungeonEventFail,
    dungeonTickets,
    dungeonTiles,
    enhance,
    reroll,
    salvage,
    equipment,
    harvest,
    infintyBattles,
    intervene,
    killAny,
    login,
    material,
    overworldCompletions,
    research,
    stance,
    statusEnemies,
    statusSelf,
    storage,
    targetEnemies,
    trade,
    useItems,
    useSkills
}

/// <summary>
/// resupplyMinigame is 0 and is the default, and random is 1.
/// </summary>
public enum RoamerType
{
    resupplyMinigame,
    random,
    HP,
    treasure,
    mullets,
    exploreSpeed,
    buff,
    combatRewards,
    monster,
    portalKnowledge,
    damage,
    timeMullets,
    blackmithMats,
    cooldown,
    artifactCharge,
    newEvent,
    exped,
    material,
    research,
    slurry,
    medicalTent,
    diver,
    statusEffect,
    consumable,
    turret,
    garden,
    equipment,
    banner,
    particle,
    animal,
    totem,
    rez
}

/// <summary>
/// none is 0 and the default.
/// </summary>
public enum Consequences
{
    none,
    voidCost,
    miniboss,
    buffEnemies,
    statusHeroes,
    damage,
    payCheaperToll,
    payToll,
    enemies,
    retreat,
    surprise,
    statusEnemies,
    ambushed,
    ticket,
    repelEnemies,
    weakenEnemies,
    buffHeroes,
    rest,
    halveAux,
    quarterAux,
    bigTreasure,
    cursedChestBattle,
    smallTreasure,
    advance,
    voidItem,
    voidResource,
    boost,
    getItem,
    boss,
    teleport,
    revealMap,
    getResource,
    shortcut,
    spendResource,
    randomTreasure
}

public enum DungeonAutomationStatus
{
    waitingToMove,
    waitingForChoice,
    waitingForResult
}

/// <summary>
/// none is 0 and normalEnemies is last at 21.
/// </summary>
public enum DungeonEventType
{
    none,
    finalBoss,
    secretPassage,
    statue,
    orb,
    randomMapEvent,
    lair,
    ticket,
    cursedChest,
    resourceTrader,
    equipmentVendor,
    crystal,
    mysteryDude,
    teleport,
    miniBoss,
    campsite,
    sarcophagus,
    distractedEnemies,
    trap,
    investigateNoise,
    bridgeCrossing,
    normalEnemies
}

/// <summary>
/// Failure is 0, Neutral 1 and Success 2, so result &gt; EventResult.Neutral selects only Success.
/// </summary>
public enum EventResult
{
    Failure,
    Neutral,
    Success
}

/// <summary>
/// purchase is 0 and the default.
/// </summary>
public enum ArmoryMode
{
    purchase,
    sell,
    storage
}

/// <summary>
/// Craft is 0 and None is 1, so a default-initialized BlacksmithMode reads as Craft, not None.
/// </summary>
public enum BlacksmithMode
{
    Craft,
    None,
    Fusion,
    Database,
    RollAgain,
    Reroll,
    Salvage,
    Enhance,
    CraftAll,
    FuseAll,
    Upgrade
}

/// <summary>
/// none is 0 and the default.
/// </summary>
public enum EquipUpgradeMode
{
    none,
    level,
    rarity,
    addProperty,
    enhanceProperty,
    removeProperty,
    enhanceElement,
    changeElement
}

public enum GardenPlotFunction
{
    none,
    grow,
    transition,
    replant,
    engineer
}

/// <summary>
/// event_ keeps its trailing underscore at runtime, so ToString returns event_.
/// </summary>
public enum BookType
{
    hero,
    library,
    event_
}

public enum ResearchSlotType
{
    available,
    team
}

public enum ComponentType
{
    heat,
    power,
    ram,
    storage,
    production,
    utility
}

/// <summary>
/// none is 0 in AlchemyMode, ApothecaryMode and BazaarMode alike.
/// </summary>
public enum AlchemyMode
{
    none,
    transmute,
    transmogrify
}

public enum ApothecaryMode
{
    none,
    purchase,
    brew,
    distill,
    donate,
    storage,
    upgrades,
    database
}

public enum BazaarMode
{
    none,
    purchase,
    trade,
    dispose,
    upgrades,
    database,
    emblem
}

/// <summary>
/// Values run from 1 to 6, so default(BuildingForepersons), which is 0, has no name.
/// </summary>
public enum BuildingForepersons
{
    weaponSmith = 1,
    robotJanitor = 2,
    explotioner = 3,
    trashBunny = 4,
    clericIncineriter = 5,
    corpseHandler = 6
}

/// <summary>
/// Values are not in declaration order. Enum.GetValues sorts by value, giving tavern (13),
/// portalRoom (15), guild (55), tellTowers (75) and embassy (76).
/// </summary>
public enum BuildingNames
{
    guild = 55,
    tavern = 13,
    portalRoom = 15,
    tellTowers = 75,
    embassy = 76
}

/// <summary>
/// Producer is 0 and the default.
/// </summary>
public enum BuildingType
{
    Producer,
    Special,
    Blacksmith
}

public enum DojoActivity
{
    training,
    repairing
}

/// <summary>
/// Training is 0 and the default.
/// </summary>
public enum ForemanMode
{
    Training,
    Recovery,
    Building
}

public enum FortressAlerts
{
    idleForemen,
    newForemanUnread,
    lowSpace,
    upgradePoints
}

public enum FortressUpgradeType
{
    costReductionIncrease,
    costReductionRenovation,
    costReductionBasic,
    buildSpeedIncrease,
    buildSpeedRenovation,
    buildSpeedBasic,
    gatherNerfDecrease
}

/// <summary>
/// Values skip from 3 to 7, so casting 4, 5 or 6 gives unnamed values for which Enum.IsDefined
/// returns false.
/// </summary>
public enum UpgradeEffect
{
    foremanBasic = 0,
    reduceCost = 1,
    speedPerWorker = 2,
    efficiency = 3,
    soloHeroPower = 7
}

/// <summary>
/// all is 0, so an unset colour reads as all rather than as a single colour.
/// </summary>
public enum ArtifactColor
{
    all,
    red,
    blue,
    green,
    yellow,
    orange,
    purple,
    white,
    black
}

public enum BlessingCostType
{
    basicResource,
    material,
    item,
    blacksmithResource,
    plant,
    equipment
}

/// <summary>
/// Its only member, none, is 0.
/// </summary>
public enum FactionType
{
    none
}

/// <summary>
/// activityXP is 0 and buffsGiven is last.
/// </summary>
public enum RelicChargeMode
{
    activityXP,
    artifactCharge,
    critsDealt,
    critsReceived,
    damageDealt,
    damageReceived,
    deflectsEnemy,
    deflectsHero,
    divesCompleted,
    dodge,
    dungeonEventFail,
    dungeonEventNeutral,
    dungeonEventSuccess,
    expedDistance,
    expedFailure,
    expedSuccess,
    featureXP,
    gainEquipment,
    gainMaterial,
    gainUsable,
    heroXP,
    hits,
    hpHealed,
    hpRegenerated,
    kills,
    miss,
    overworldsCompleted,
    plantsGrown,
    roamersClicked,
    skillUse,
    skillXP,
    slurryConsumed,
    splashesDealt,
    splashesReceived,
    statusGiven,
    statusReceived,
    buffsReceived,
    buffsGiven
}

/// <summary>
/// mainMenu is 0 and the default track.
/// </summary>
public enum AudioTrack
{
    mainMenu,
    overview,
    heroes,
    inventory,
    fortress,
    marketplace,
    blacksmith,
    artifacts,
    expedition,
    research,
    blessings,
    dungeonDiving,
    library,
    garden,
    computing,
    dojo,
    relics,
    mapSelection,
    overworld,
    dungeon,
    secret,
    tunnel,
    infinity,
    trial,
    tavern,
    portals,
    faction,
    beastiary,
    resupply,
    tower,
    boss,
    wipeout,
    settings
}

/// <summary>
/// none is 0. TalentManager passes FadeMode.none to Fade.StartFade for the message shown after a
/// talent upgrade.
/// </summary>
public enum FadeMode
{
    none,
    attack,
    combatAttack,
    executeCombatAttack,
    combatBomb,
    executeCombatBomb,
    combatSkillCooldown,
    combatCanx,
    combatCrit,
    combatDodge,
    executeCombatCrit,
    executeCombatDodge,
    combatDefend,
    combatDelay,
    combatAir,
    combatEarth,
    combatFire,
    combatLightning,
    combatWater,
    combatHeal,
    combatItemCooldown,
    combatNegStatus,
    combatPosStatus,
    combatRez,
    buff,
    canx,
    skill,
    stance,
    cleanse,
    cooldownItem,
    cooldownGood,
    cooldownBad,
    crit,
    hit,
    dead,
    delay,
    status,
    explode,
    heal,
    dodge,
    rezCount,
    rezTime,
    rez,
    splash,
    thorns,
    helperAttack,
    exploreMessage,
    combatStartGrower
}
