/*
 * Tracks one hero's progress in a talent (id, level, trigger count) and turns it into numeric
 * bonuses and display text. LoadTalentData lazily loads the talent's definition from TalentDB as
 * TalentData before calculations. UpdateTalentBonus computes one bonus index from the definition
 * arrays and caches it in calculatedValues. GetCalculatedBonus reads that cache and applies an
 * overspent-points penalty, GetBonusDisplayString fills description placeholders, and
 * TalentRollSuccess turns a multiplier bonus into a trigger chance.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Talent
{
	public int id = 0;
	/// <summary>
	/// A level of -1 means locked, and 0 means unlocked with no points spent.
	/// </summary>
	public int level = -1;
	public int triggered = 0;
	[NonSerialized] public TalentData data = null;
	/// <summary>
	/// Cache indexed by bonus index, written by UpdateTalentBonus and read by GetCalculatedBonus
	/// and by the [*] placeholder in GetBonusDisplayString.
	/// </summary>
	[NonSerialized] private List<double> calculatedValues = new List<double>();
	
	public Talent(int id)
	{
		this.id = id;
	}

	public Talent(){ }

	public void LevelUp() { level++; }

	public string GetBonusDisplayString(GameManager GM, TalentData data, Hero hero, bool nextLevel = false)
	{
		string description = data.talentDesc;
		string newStr = "";

		int i = 0;
		string searchStr;
		// For next-level previews the description is replaced by a bare "[0] | [1] | ..."
		// template, so only the numbers are shown.
		if (nextLevel)
		{

			description = "";
			foreach (double bonus in data.bonusBase)
			{
				if (i > 0) description += " | ";
				description += "[" + i + "]";
				i++;
			}
		}

		i = 0;
		if (data.bonusBase == null) return description;
		foreach (double bonus in data.bonusBase)
		{
			if (nextLevel && i > 0) newStr += " | ";
			searchStr = "[" + i + "]";
			// noMetrics is set, so placeholders show the bonus before metric scaling. A mult bonus
			// of 1.15 with one decimal place shows as 15.0%.
			double calcBonus = UpdateTalentBonus(hero, nextLevel, i, true);
			string replacement;
			if (data.bonusModType[i] == ModType.add)
			{
				replacement = calcBonus.ToString("n" + data.decimalPlaces[i]);
			}
			else
			{
				double newNum = (calcBonus - 1) * 100;
				replacement = newNum.ToString("n" + data.decimalPlaces[i]) + "%";
			}
			newStr = description.Replace(searchStr, replacement);
			description = newStr;
			i++;
		}
		if (data.bonusMetric != MetricType.none)
		{
			// Reads the cache instead of recomputing, so [*] shows the last stored result,
			// including any metric scaling.
			double calcBonus = (calculatedValues[0] - 1) * 100;
			string replacement = calcBonus.ToString("n" + data.decimalPlaces[0]) + "%";
			string searchStr2 = "[*]";
			newStr = description.Replace(searchStr2, replacement);
			description = newStr;
		}

		string domainAddBonus = "";
		searchStr = "[*]";
		// These talents replace [*] with the per-level bonus times a count. For example, 20
		// Brawler class levels at 1.02 pass 20 × 0.02 = 0.4 to Percentage.
		switch (data.id)
		{
			case 68: // blacksmith
				domainAddBonus = "+" + (GM.player.GetFeature(Feature.blacksmith).level * calculatedValues[0]).ToString("n1");
				break;
			case 1000: // Brawler
				domainAddBonus = "+" + DisplayConversions.Percentage((hero.GetTotalClassFamilyLevels(ClassFamily.Brawler) * (calculatedValues[0] - 1)),1);
				break;
			case 3000: // Engineer
				domainAddBonus = "+" + DisplayConversions.Percentage(hero.GetTotalClassFamilyLevels(ClassFamily.Engineer) * (calculatedValues[0] - 1), 1);
				break;
			case 5000: // Rogue
				domainAddBonus = "+" + DisplayConversions.Percentage(hero.GetTotalClassFamilyLevels(ClassFamily.Rogue) * (calculatedValues[0] - 1), 1);
				break;
			case 7000: // Magus
				domainAddBonus = "+" + DisplayConversions.Percentage(hero.GetTotalClassFamilyLevels(ClassFamily.Magus) * (calculatedValues[0] - 1), 1);
				break;
		}

		if (domainAddBonus != "")
		{
			newStr = description.Replace(searchStr, domainAddBonus);
			description = newStr;
		}

		newStr = description;
		
		return newStr;
	}

	public double GetCalculatedBonus(GameManager GM, Hero hero, int which, bool refresh = false)
    {
		LoadTalentData();
		if (refresh) calculatedValues.Clear();

		if (calculatedValues.Count == 0)
        {
			for(int i = 0; i < data.bonusBase.Length; i++) calculatedValues.Add(UpdateTalentBonus(hero, false, i));
		}

		double amount = calculatedValues[which];
		// A negative difference means more points spent than earned. That weakens the returned
		// value on every call but leaves the cache unchanged.
		int excessAmt = hero.talentPointsEarned - hero.talentPointsUsed;
		if (excessAmt < 0)
        {
			//Talents start to become less effective the more points you spend than you earned
			double talEf = GM.heroMgr.talentManager.GetTalentEffectiveness(hero.currentClassData, data);
			double mult = CustomFunx.CalcNegPointTalentNerf(excessAmt);
			if (data.bonusModType[which] == ModType.mult)
			{
				// Only the part above 1 is scaled, so 1.20 with mult 0.5 and full effectiveness
				// becomes 1.10. Values below 1 are multiplied by mult alone.
				if (amount > 1)
					amount = 1 + ((amount - 1) * mult * talEf);
				else if (amount < 1)
					amount = amount * mult;
			}
			else if (data.bonusModType[which] == ModType.add)
			{
				if (amount > 0)
					amount = amount * mult * talEf;
			}
		}
		return amount;
    }

	public double UpdateTalentBonus(Hero hero, bool checkNextLevel = false, int whichBonus = 0, bool noMetrics = false)
	{
		LoadTalentData();
		double bonusAmt = 1;
		bool levelInvalid = false;
		while (calculatedValues.Count < data.bonusModType.Length) calculatedValues.Add(1);

		if (data == null)
        {
			calculatedValues[whichBonus] = 1;
			return 1;
		}

		// Permanent talents and talent 999 yield a neutral 1 whatever their mod type.
		if (data.permanent)
        {
			calculatedValues[whichBonus] = 1;
			return 1;
        }

		if (level == -1) levelInvalid = true;
		if (id == 999)
        {
			calculatedValues[whichBonus] = 1;
			return 1;
		}

		// Locked talents, and level 0 talents unless previewing the next level, give the neutral
		// value: 0 for add bonuses, 1 for mult.
		if (level <= 0 && !checkNextLevel) levelInvalid = true;
		if (levelInvalid)
		{
			if (data.bonusModType[whichBonus] == ModType.add)
				bonusAmt = 0;
			else
				bonusAmt = 1;
		}
		else
		{
			int talLvl = level;
			if (checkNextLevel) talLvl++;

			int lvlAfterSoft;
			// Levels past the softcap stop feeding the main formula. With softcap 10, level 13
			// uses 10 in the formula and adds three afterSoftCapIncrease steps.
			if (talLvl <= data.softcapLevel[whichBonus])
			{
				lvlAfterSoft = 0;
			}
			else
			{
				lvlAfterSoft = talLvl - data.softcapLevel[whichBonus];
				talLvl = data.softcapLevel[whichBonus];
			}
			if (data.bonusModType[whichBonus] == ModType.add)
				bonusAmt = 0;


			// Base times level, reduced by bonusReduxFactor per level. Base 0.05, factor 0.98 and
			// level 3 give 1 + 0.15 × 0.9604 ≈ 1.144 for a mult bonus.
			bonusAmt += (data.bonusBase[whichBonus] * talLvl * Math.Pow(data.bonusReduxFactor[whichBonus], talLvl - 1));
			if (level > data.softcapLevel[whichBonus])
				bonusAmt += (data.afterSoftCapIncrease[whichBonus] * lvlAfterSoft);

			if (bonusAmt <= 0)
			{
				if (data.bonusModType[whichBonus] == ModType.add)
					bonusAmt = 0;
				else
					bonusAmt = 1;
			}

			//Buff the bonus upwards based on game stats
			if (data.bonusMetric != MetricType.none)
			{
				if (noMetrics) return bonusAmt;
				double metricMult = hero.metrics.GetMetricValue(data.bonusMetric);
				if (metricMult <= 0) return 1;
				
				// Scales the part above 1 by log10 of the metric, so a metric of 1000 turns 1.1
				// into 1.3.
				bonusAmt = ((bonusAmt - 1) * Math.Log(metricMult, 10) + 1);
			}
		}
		// Next-level previews are not cached, so they cannot overwrite the current value.
		if (!checkNextLevel) calculatedValues[whichBonus] = bonusAmt;
		return bonusAmt;
	}

	public void LoadTalentData()
	{
        // Reloads when no data is held, when the data has id 0, or when it belongs to another id.
        // Afterward level is clamped to maxLevel, which also limits earlier LevelUp calls.
        if (data == null)
        {
			data = TalentDB.GetTalentData(id);
		}
		else if (data.id == 0)
		{
			data = TalentDB.GetTalentData(id);
		}
		else if (this.id != data.id)
		{
			data = TalentDB.GetTalentData(id);
		}
		if (data == null) return;
		if (level > data.maxLevel)
			level = data.maxLevel;
	}

	// Based on the bonus amount, increments the triggered stat if the talent triggered and returns true if it did
	public bool TalentRollSuccess(Hero hero, int whichBonus = 0, double extraOutsideChance = 1)
	{
        // With an outside chance other than 1, even a locked or level-0 talent rolls, using its
        // neutral bonus.
        if (level <= 0 && extraOutsideChance==1) return false;
        // The chance is 1 − 1/(bonus × extraOutsideChance), so a bonus of 1.25 gives 1 − 0.8 =
        // 20%.
        if (1 - 1 / (UpdateTalentBonus(hero, false, whichBonus) * extraOutsideChance) > CustomFunx.GetRandomNumber(0d, 1d))
		{
			triggered++;
			return true;
		}
        else
        {
			return false;
        }
	}

	public void Unlock() { if (level == -1) level = 0; }
}

/// <summary>
/// Static talent definition whose per-bonus arrays run in parallel, indexed by the same bonus index
/// Talent uses.
/// </summary>
public class TalentData
{
	public int id;
	public string talentName;
	public string talentDesc;
	public string talentQuote;
	public string unlockNote;
	public int firstLvlCost;
	public int perLevelCost;
	public double[] bonusBase;
	public double[] afterSoftCapIncrease;
	public MetricType bonusMetric = MetricType.none;
	public ModType[] bonusModType;
	public int maxLevel;
	public List<int> unlockNodeRequired = new List<int>();
	public List<int> unlockLevelsRequired = new List<int>();
	public List<int> unlockNodeOption = new List<int>();
	public List<int> unlockLevelsOption = new List<int>();
	public ClassFamily[] classFamily;
	/// <summary>
	/// The defaults cover three decimal places and one redux factor and one softcap, so definitions
	/// with more bonuses need longer arrays. A factor of 1 means no per-level reduction.
	/// </summary>
	public List<int> decimalPlaces = new List<int>() { 1, 1, 1};
	public double[] bonusReduxFactor = new double[] { 1 };
	public int[] softcapLevel = new int[] { 100 };
	public bool permanent = false;
}
