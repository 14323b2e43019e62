/*
 * Creates a temporary totem combatant from a hero's summon skill and gives the player a randomly
 * chosen timed buff. The constructor works out a skill level from the summoner's skill 61 and a
 * party passive bonus. GenerateBuff then picks the buff type, rolls its strength and duration,
 * names the totem and registers a Buff with GM.player. Callers then count the duration down
 * through DecrementTimer and can refill it with ResetDuration.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Totem : Character
{
	/// <summary>
	/// The constructor sets this from the summon skill level, then GenerateBuff overwrites it with
	/// a fixed number per chosen bonus type, from 1 for defendRegular up to 10 for damageAll.
	/// </summary>
	public int level;
	public GlobalModTypes bonusType;
	/// <summary>
	/// Holds the rolled percentage until GenerateBuff turns it into the stored multiplier 1/(1 +
	/// pct/100), which is below 1 whenever the roll is positive.
	/// </summary>
	public double bonusAmount;
	public float durationMax;
	/// <summary>
	/// Counts down through DecrementTimer, and nothing in this class stops it at zero.
	/// </summary>
	public float durationRemaining;

	public Totem() { }

	public Totem(Hero summoner, GameManager GM, double bonus)
	{
		this.id = summoner.id;
		this.type = CombatantType.Totem;
		// Skill level is one above the summoner's skill 61 level, so skill levels 0 and 1 give 1
		// and 2, which offer only the two defend types.
		this.level = summoner.GetSkill(61, false).level + 1;
		bonus *= GM.adventureMgr.adventureParty.GetPassiveBonus(18, 2);
		GenerateBuff(GM, this.level, summoner, bonus);
	}

	public void DecrementTimer(float amount) { durationRemaining -= amount; }


	public void GenerateBuff(GameManager GM, int skill_level, Hero summoner, double bonus)
    {
		// Each defend type is listed twice, which weights the draw toward them. At skill level 2
		// each has 1 in 2 odds. At level 10 the list has 12 entries, each defend type has 2 in 12,
		// and every other type has 1 in 12.
		List<GlobalModTypes> possMods = new List<GlobalModTypes>() { GlobalModTypes.defendRegular, GlobalModTypes.defendRegular, GlobalModTypes.defendSkill, GlobalModTypes.defendSkill };
		if (skill_level >= 3) possMods.Add(GlobalModTypes.damageRegular);
		if (skill_level >= 4) possMods.Add(GlobalModTypes.damageSkill);
		if (skill_level >= 5) possMods.Add(GlobalModTypes.chanceDodge);
		if (skill_level >= 6) possMods.Add(GlobalModTypes.skillCooldown);
		if (skill_level >= 7) possMods.Add(GlobalModTypes.chanceCanx);
		if (skill_level >= 8) possMods.Add(GlobalModTypes.chanceCrit);
		if (skill_level >= 9) possMods.Add(GlobalModTypes.chanceDeflect);
		if (skill_level >= 10) possMods.Add(GlobalModTypes.damageAll);
		this.bonusType = CustomFunx.GetRandomItemInList<GlobalModTypes>(possMods);
		this.name = GetTotemDesc();
		double bonusIncreaseFromTalent = summoner.GetTalentBonus(GM, 1054);

		switch (this.bonusType)
        {
			case GlobalModTypes.defendRegular:
				// Roll ranges grow with skill level. At skill level 5 this upper bound is 12 +
				// 5/1.1 ≈ 16.5, and the talent multiplier then scales the roll.
				this.bonusAmount = CustomFunx.GetRandomNumber(5, 12 + skill_level / 1.1) * bonusIncreaseFromTalent;
				this.level = 1;
				break;
			case GlobalModTypes.defendSkill:
				this.bonusAmount = CustomFunx.GetRandomNumber(5, 12 + skill_level / 1.2) * bonusIncreaseFromTalent;
				this.level = 2;
				break;
			case GlobalModTypes.damageRegular:
				this.bonusAmount = CustomFunx.GetRandomNumber(5, 10 + skill_level / 1.42) * bonusIncreaseFromTalent;
				this.level = 3;
				break;
			case GlobalModTypes.damageSkill:
				this.bonusAmount = CustomFunx.GetRandomNumber(5, 10 + skill_level / 1.33) * bonusIncreaseFromTalent;
				this.level = 4;
				break;
			case GlobalModTypes.chanceDodge:
				this.bonusAmount = CustomFunx.GetRandomNumber(8, 16 + skill_level / 1.25) * bonusIncreaseFromTalent;
				this.level = 5;
				break;
			case GlobalModTypes.chanceCrit:
				this.bonusAmount = CustomFunx.GetRandomNumber(10, 25 + skill_level / 1.15) * bonusIncreaseFromTalent;
				this.level = 6;
				break;
			case GlobalModTypes.chanceDeflect:
				this.bonusAmount = CustomFunx.GetRandomNumber(10, 25 + skill_level / 1.15) * bonusIncreaseFromTalent;
				this.level = 7;
				break;
			case GlobalModTypes.chanceCanx:
				this.bonusAmount = CustomFunx.GetRandomNumber(7, 20 + skill_level / 1.3) * bonusIncreaseFromTalent;
				this.level = 8;
				break;
			case GlobalModTypes.skillCooldown:
				this.bonusAmount = CustomFunx.GetRandomNumber(5, 12 + skill_level / 1.4) * bonusIncreaseFromTalent;
				this.level = 9;
				break;
			case GlobalModTypes.damageAll:
				this.bonusAmount = CustomFunx.GetRandomNumber(4, 10 + skill_level / 1.1) * bonusIncreaseFromTalent;
				this.level = 10;
				break;
        }
		this.bonusAmount *= bonus;
		// A roll of 20 becomes 1/1.2 ≈ 0.833, which the Buff shows as an xMultiplier.
		this.bonusAmount = 1.0 / (1 + (this.bonusAmount / 100));

		// Duration rolls between 75 and 120 plus 3 per skill level (150 at level 10), before the
		// talent multiplier.
		durationMax = ((float)CustomFunx.GetRandomNumber(75d, 120 + skill_level * 3) * (float)bonusIncreaseFromTalent);
		// This must run before the Buff is built, since the Buff takes durationRemaining as its
		// length.
		ResetDuration();
		Buff newBuff = new Buff(this.bonusType, this.bonusAmount, this.durationRemaining, 0, EffectSource.combatHelper, UpgradeDisplayType.xMultiplier);
		GM.player.AddBuff(newBuff, false, GM);
	}

	public string GetTotemDesc()
    {
		string desc;
		switch (this.bonusType)
		{
			case GlobalModTypes.defendRegular:
				desc = "Ravenous Raven Totem";
				break;
			case GlobalModTypes.defendSkill:
				desc = "Freaky Fish Totem";
				break;
			case GlobalModTypes.damageRegular:
				desc = "Skeletal Squidface Totem";
				break;
			case GlobalModTypes.damageSkill:
				desc = "Fanged Fox Totem";
				break;
			case GlobalModTypes.chanceDeflect:
				desc = "Wary World Totem";
				break;
			case GlobalModTypes.chanceCrit:
				desc = "Lashing Lion Totem";
				break;
			case GlobalModTypes.chanceDodge:
				desc = "Terrifying Tiger Totem";
				break;
			case GlobalModTypes.chanceCanx:
				desc = "Dastardly Demon Totem";
				break;
			case GlobalModTypes.skillCooldown:
				desc = "Apathetic Alien Totem";
				break;
			case GlobalModTypes.damageAll:
				desc = "Deranged Dragon Totem";
				break;
			default:
				desc = "";
				break;
		}
		return desc;
	}

	public void ResetDuration() { durationRemaining = durationMax; }

}
