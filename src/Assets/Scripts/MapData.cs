/*
 * Holds one map's settings as public mutable fields with no logic of its own, so every rule about
 * how these values combine lives in the code that reads them. Most collections start as empty
 * instances, so callers can iterate them without null checks; the exceptions are noted below.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MapData
{
	public int mapLevel;

	/// <summary>
	/// Starts as an empty string rather than null, while mapDesc below has no initializer and stays
	/// null until set.
	/// </summary>
	public string mapName = "";

	public MapType mapType;

	public string mapDesc;

	public MapTerrainType terrainType;

	public List<SpecialProperty> defaultHeroProperties = new List<SpecialProperty>();

	public List<SpecialProperty> defaultEnemyProperties = new List<SpecialProperty>();

	public float baseDamage;

	public float baseBlock;

	public double baseEnemyStats;

	public double minibossMultFactor;

	public double bossMultFactor;

	public double minionMultFactor;

	public List<int> enemiesEncountered = new List<int>();

	public List<int> miniBossesEncountered = new List<int>();

	public List<int> boss = new List<int>();

	public int waves;

	public float baseWaveEffort;

	public Droptables rareEnemies = new Droptables();

	public Droptables usableDrops = new Droptables();

	public Droptables equipDrops = new Droptables();

	public double baseMatDrop;

	public Droptables matDrops = new Droptables();

	public float baseUnlockChance;

	public float effortRequiredToUnlock;

	public List<Resource> standardDiveRewards = new List<Resource>();

	public int dropStartID;

	public int max_x;

	public int max_y;

	public int floors;

	public List<Resource> completionRewards = new List<Resource>();

	public Rarity highestDefaultAvailableDrop = Rarity.rare;

	/// <summary>
	/// The 0.69 default applies to any map that does not assign its own value.
	/// </summary>
	public float minPercentageCellsPerFloor = 0.69f;

	public int killsRequired;

	public float explorePrecentRequired;

	public int collectionRequired;

	public float baseDiveTime;

	public bool bossKillRequired = true;

	public int pointsPerCompletion = 1;

	public List<Resource> uniqueDiveRewards = new List<Resource>();

	public int spaceAwarded;

	public Color dungeonColor = Color.white;

	public List<MapExploreMilestone> milestones = new List<MapExploreMilestone>();

	public List<int> waveThresholds = new List<int>();

	public List<string> thresholdDescription = new List<string>();

	/// <summary>
	/// Unlike the other lists, this and modifierValue have no initializer and stay null until
	/// assigned, so reading either needs a null check.
	/// </summary>
	public List<MapModifier> mapModifier;

	public List<double> modifierValue;

	public double powerIncreasePerBattle;

	public Resource perNewBattleBonus;

	public Resource perRepeatBattleBonus;

	public bool currentlyAvailable = true;
}
