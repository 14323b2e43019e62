/*
 * Models a summoned turret whose stat table is chosen by a random level from 1 to 6 and which
 * fires in salvos of rounds on a countdown timer. LoadData sets per-round stats from the level,
 * the summoner and talent multipliers and the boost counters, and Reload refills ammo from those
 * stats, so LoadData must run first. Fire consumes one round and sets timeUntilNextAction to the
 * round or salvo delay. The fields marked NonSerialized come back as zero, so GetDamageRating and
 * SetBattleTimer call LoadData when they see a zero.
 */
using UnityEngine;
using System;

[Serializable]
public class Turret : Character
{
	/// <summary>
	/// Selects the stat row in LoadData and the salvo count in Reload; values outside 1 to 6 match
	/// no case and leave both unchanged.
	/// </summary>
	public int level;
	/// <summary>
	/// Counts both kinds of boost together, and both boost methods stop at 10.
	/// </summary>
	public int timesBoosted = 0;
	public int timesCritBoosted = 0;
	/// <summary>
	/// With roundsLeft this is the ammo state: OutOfAmmo is true only when both are zero or below.
	/// </summary>
	public int salvosLeft;
	[NonSerialized] public int roundsPerSalvo;
	public int roundsLeft;
	[NonSerialized] public float delayBetweenRounds;
	[NonSerialized] public float delayBetweenSalvos;
	[NonSerialized] private double roundDamageMult;
	[NonSerialized] public bool aoe; //Whether the main target is hit or not following success, works with options for both single target and random multitarget - can use Splash and AOE separately or together
	[NonSerialized] public bool splash; //Whether the second target is hit or not following success, works with options for both single target and random multitarget - can use Splash and AOE separately or together
	/// <summary>
	/// Seconds until the next shot; Fire and SetBattleTimer set it.
	/// </summary>
	public float timeUntilNextAction;
	/// <summary>
	/// Both multipliers default to 1 so that LoadData gives base stats when no summoner values are
	/// applied.
	/// </summary>
	private double summonerBoost = 1;
	private double talentBoost = 1;
	[NonSerialized] public float hitChance = 0.95f;
	/// <summary>
	/// Cached by GetOwner.
	/// </summary>
	[NonSerialized] public Hero owner = null;

	public Turret() { }

	public Turret(GameManager GM, Hero summoner, double summonPower, double talentPower)
	{
		this.id = summoner.id;
		this.summonerBoost = summonPower * GM.adventureMgr.adventureParty.GetPassiveBonus(18, 2);
		// Both boosts must be set before DetermineTurretType, because the LoadData call inside it
		// reads them.
		this.talentBoost = talentPower;
		this.type = CombatantType.Turret;
		this.DetermineTurretType();
		this.damageType = DamageType.physical;
	}

	public void BoostTurret(GameManager GM)
	{
		// Crit boosts count toward the same cap of 10.
		if (this.timesBoosted >= 10) return;
		this.timesBoosted++;
		// LoadData recomputes the damage from timesBoosted, and Reload then refills salvos and
		// rounds, so a boost also restores full ammo.
		this.LoadData();
		this.Reload();
		GetBattleHelperSlot(GM.exploreUI).UpdateBoost();
	}

	public void BoostCrit(GameManager GM)
    {
		if (this.timesBoosted >= 10) return;
		this.timesCritBoosted++;
		this.timesBoosted++;
		this.LoadData();
		this.Reload();
		GetBattleHelperSlot(GM.exploreUI).UpdateBoost();
	}

	public void DetermineTurretType()
	{
		// The int overload of Random.Range excludes the upper bound, so levels 1 to 6 are
		// possible.
		this.level = UnityEngine.Random.Range(1, 7);
		this.LoadData();
		this.Reload();
	}

	public void Fire()
	{
		this.roundsLeft--;
		// Rounds are still left in this salvo, so the next shot comes after the short per-round
		// delay.
		if (this.roundsLeft > 0)
		{
			this.timeUntilNextAction = this.delayBetweenRounds;
			return;
		}
		else if (this.salvosLeft > 0)
		{
			this.salvosLeft--;
			this.roundsLeft = this.roundsPerSalvo;
			this.SetBattleTimer(false);
		}
	}

	public double GetDamageRating()
	{
		// Zero means the NonSerialized stats have not been loaded yet, for example after
		// deserialization.
		if (this.roundDamageMult == 0) this.LoadData();
		return this.roundDamageMult;
	}

	public Hero GetOwner(GameManager GM)
    {
		if (this.owner == null) this.owner = GM.player.GetHero(this.id);
		// If no hero has a matching id, the first hero stands in as owner.
		if (this.owner == null) this.owner = GM.player.heroes[0];
		return this.owner;
    }

	public void LoadData()
	{
		switch (this.level)
		{
			case 1:
				this.name = "Rat-a-tat-a-tattler";
				// Convert.ToInt32 rounds halves to the nearest even number: with a talentBoost of
				// 1.5, 10 gives 15 rounds, 5 gives 7.5 and rounds to 8, and 3 gives 4.5 and rounds
				// to 4.
				this.roundsPerSalvo = System.Convert.ToInt32(10 * this.talentBoost);
				this.delayBetweenRounds = 0.1f;
				this.delayBetweenSalvos = 9;
				// Each boost adds a flat amount to the scaled base: with summonerBoost 1 and three
				// boosts this gives 0.11 + 0.06 = 0.17.
				this.roundDamageMult = 0.11 * this.summonerBoost + this.timesBoosted * 0.02;
				this.aoe = false;
				this.splash = false;
				// Each crit boost multiplies the chance by 1.2: two boosts give 0.05 × 1.44 =
				// 0.072.
				this.critChance = 0.05f * Mathf.Pow(1.2f, this.timesCritBoosted);
				this.hitChance = 0.95f;
				break;
			case 2:
				this.name = "Shifty Sheller";
				this.roundsPerSalvo =  System.Convert.ToInt32(5 * this.talentBoost);
				this.delayBetweenRounds = 0.2f;
				this.delayBetweenSalvos = 7;
				this.roundDamageMult = 0.12 * this.summonerBoost + this.timesBoosted * 0.025;
				this.aoe = false;
				this.splash = true;
				this.critChance = 0.12f * Mathf.Pow(1.2f, this.timesCritBoosted);
				this.hitChance = 0.9f;
				break;
			case 3:
				this.name = "Big Blaster";
				this.roundsPerSalvo = System.Convert.ToInt32(3 * this.talentBoost);
				this.delayBetweenRounds = 0.3f;
				this.delayBetweenSalvos = 6;
				this.roundDamageMult = 0.15 * this.summonerBoost + this.timesBoosted * 0.03;
				this.aoe = false;
				this.splash = true;
				this.critChance = 0.1f * Mathf.Pow(1.2f, this.timesCritBoosted);
				this.hitChance = 0.925f;
				break;
			case 4:
				this.name = "Shooty Shotgun";
				this.roundsPerSalvo = System.Convert.ToInt32(2 * this.talentBoost);
				this.delayBetweenRounds = 1f;
				this.delayBetweenSalvos = 5;
				this.roundDamageMult = 0.3 * this.summonerBoost + this.timesBoosted * 0.04;
				this.aoe = false;
				this.splash = false;
				this.critChance = 0.2f * Mathf.Pow(1.2f, this.timesCritBoosted);
				this.hitChance = 0.875f;
				break;
			case 5:
				this.name = "Kablammo Kaboomer";
				this.roundsPerSalvo = System.Convert.ToInt32(1 * this.talentBoost);
				this.delayBetweenRounds = 0.25f;
				this.delayBetweenSalvos = 8;
				this.roundDamageMult = 0.5 * this.summonerBoost + this.timesBoosted * 0.05;
				this.aoe = true;
				this.splash = false;
				this.critChance = 0.06f * Mathf.Pow(1.2f, this.timesCritBoosted);
				this.hitChance = 0.94f;
				break;
			case 6:
				this.name = "Gigundo Grenadier";
				this.roundsPerSalvo = System.Convert.ToInt32(1 * this.talentBoost);
				this.delayBetweenRounds = 0.25f;
				this.delayBetweenSalvos = 12;
				this.roundDamageMult = 0.75 * this.summonerBoost + this.timesBoosted * 0.05;
				this.aoe = true;
				this.splash = false;
				this.critChance = 0.05f * Mathf.Pow(1.2f, this.timesCritBoosted);
				this.hitChance = 0.96f;
				break;
		}
	}

	public bool OutOfAmmo()
    {
		if (this.salvosLeft <= 0 && this.roundsLeft <= 0)
        {
			return true;
        }
		return false;
    }

	public void Reload()
	{
		switch (this.level)
		{
			case 1:
				this.salvosLeft = 8;
				break;
			case 2:
				this.salvosLeft = 5;
				break;
			case 3:
				this.salvosLeft = 4;
				break;
			case 4:
				this.salvosLeft = 6;
				break;
			case 5:
				this.salvosLeft = 7;
				break;
			case 6:
				this.salvosLeft = 4;
				break;
		}
		// This relies on roundsPerSalvo already being set by LoadData.
		this.roundsLeft = this.roundsPerSalvo;
	}

	public void SetBattleTimer(bool startCombat = true)
	{
		// A zero salvo delay means the NonSerialized stats have not been loaded.
		if (this.delayBetweenSalvos == 0) this.LoadData();
		if (startCombat)
		{
			// At the start of combat the first shot waits at least 2 seconds, and a longer pending
			// wait is kept.
			if (this.timeUntilNextAction < 2f) this.timeUntilNextAction = 2f;
		}
		else
        {
			this.timeUntilNextAction = this.delayBetweenSalvos;
        }
	}
}
