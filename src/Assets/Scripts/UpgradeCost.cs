/*
 * Builds the cost of one upgrade level from lists of resource and item calculators, each with its
 * own level range and growth rule. GenerateUpgradeCost combines their outputs with a build time
 * scaled by level. Calculators outside their range for the requested level return null and are
 * left out of the result lists.
 */
using System;
using System.Collections.Generic;

public class UpgradeCost
{
	public int level;
	public List<ResourceCost> resourceCost = new List<ResourceCost>();
	public List<Item> itemCost = new List<Item>();
	public double spaceUsed;
	public float timeToComplete;
	public double increaseAmount;

	public UpgradeCost() { }
	public UpgradeCost(int level)
    {
		this.level = level;
    }
}

public class CalcUpgradeCost
{
	public List<CalcResourceCost> resourceCost = new List<CalcResourceCost>();
	public List<CalcItemCost> itemCost = new List<CalcItemCost>();
	/// <summary>
	/// This and bonusIncPerLevel are copied into each UpgradeCost unchanged, whatever the level.
	/// </summary>
	public double buildingSpaceUsedPerUpg = 1;
	public float buildTimeInitial;
	public IncreaseType buildIncType;
	public float buildTimePerLevel;

	public double bonusIncPerLevel;

	public List<ResourceCost> GenerateResourceCost(int level)
    {
		List<ResourceCost> rc = new List<ResourceCost>();
		foreach (CalcResourceCost crc in this.resourceCost)
        {
			ResourceCost tmp = crc.GetCost(level);
			if (tmp != null) rc.Add(tmp);
		}
		return rc;
	}

	public List<Item> GenerateItemCost(int level)
    {
		List<Item> ic = new List<Item>();
		foreach (CalcItemCost cic in this.itemCost)
        {
			Item tmp = cic.GetCost(level);
			if (tmp != null) ic.Add(tmp);
		}
		return ic;
	}


	public UpgradeCost GenerateUpgradeCost(int level)
	{
		float timeComplete = this.buildTimeInitial;
		// For any other increase type, the initial time is used without scaling.
		switch(this.buildIncType)
        {
			case IncreaseType.additive:
				// For example, an initial time of 10 and 5 per level give 10 + 2 × 5 = 20 at level
				// 3.
				timeComplete = timeComplete + ((level - 1) * this.buildTimePerLevel);
				break;
			case IncreaseType.multiplicative:
				// For example, an initial time of 10 and a factor of 1.5 give 10 × 1.5² = 22.5 at
				// level 3.
				timeComplete = timeComplete * UnityEngine.Mathf.Pow(this.buildTimePerLevel, (level - 1));
				break;
        }
		return new UpgradeCost(level) { resourceCost = this.GenerateResourceCost(level),
										itemCost = this.GenerateItemCost(level),
										spaceUsed = this.buildingSpaceUsedPerUpg,
										increaseAmount = this.bonusIncPerLevel,
										timeToComplete = timeComplete };
	}

	/// <summary>
	/// Reports whether any resource or item calculator is configured.
	/// </summary>
	public bool Populated()
    {
		if (this.resourceCost.Count > 0) return true;
		if (this.itemCost.Count > 0) return true;
		return false;
    }
}

public class CalcResourceCost
{
	public readonly ResourceType type;
	public readonly double initialAmt;
	public readonly IncreaseType incType;
	public readonly double perLvlInc;
	/// <summary>
	/// A value of 0 means there is no upper level limit.
	/// </summary>
	public readonly int maxLevel;
	public readonly int minLevel = 1;

	public CalcResourceCost(ResourceType type, double initialAmt, double perLvlInc, IncreaseType incType, int lvlMin = 1, int lvlMax = 0)
	{
		this.type = type;
		this.initialAmt = initialAmt;
		this.perLvlInc = perLvlInc;
		this.incType = incType;
		this.minLevel = lvlMin;
		this.maxLevel = lvlMax;
	}

	public ResourceCost GetCost(int level)
	{
		if (level < this.minLevel) return null;
		// With maxLevel 0, only the lower bound applies.
		if (level > this.maxLevel && this.maxLevel != 0) return null;
			
		int lvlsFromMin = level - this.minLevel;
		double calc = this.initialAmt;
		// The step is applied once for each level above minLevel. Multiplicative with an initial
		// amount of 100, a step of 1.5 and level 3 gives 225. Exponential with an initial amount
		// of 10, a step of 2 and level 3 gives (10²)² = 10000.
		for(int i = 0; i<lvlsFromMin; i++)
        {
			switch (this.incType)
			{
				case IncreaseType.additive:
					calc = calc + this.perLvlInc;
					break;
				case IncreaseType.multiplicative:
					calc = calc * this.perLvlInc;
					break;
				case IncreaseType.exponential:
					calc = Math.Pow(calc, this.perLvlInc);
					break;
			}
		}
		
		return new ResourceCost(this.type, calc);
	}
}

public class CalcItemCost
{
	public readonly int itemId;
	public readonly double initialAmt;
	public readonly IncreaseType incType;
	public readonly double perLvlInc;
	public readonly int maxLevel;
	public readonly int minLevel = 1;

	public CalcItemCost(int itemId, double initialAmt, double perLvlInc, IncreaseType incType, int lvlMin = 1, int lvlMax = 0)
	{
		this.itemId = itemId;
		this.initialAmt = initialAmt;
		this.perLvlInc = perLvlInc;
		this.incType = incType;
		this.minLevel = lvlMin;
		this.maxLevel = lvlMax;
	}

	/// <summary>
	/// Uses the same range check and growth loop as CalcResourceCost.GetCost, but returns an item
	/// count.
	/// </summary>
	public Item GetCost(int level)
	{
		if (level < this.minLevel) return null;
		if (level > this.maxLevel && this.maxLevel != 0) return null;
		int lvlsFromMin = level - this.minLevel;
		double calc = this.initialAmt;
		for (int i = 0; i < lvlsFromMin; i++)
		{
			switch (this.incType)
			{
				case IncreaseType.additive:
					calc = calc + this.perLvlInc;
					break;
				case IncreaseType.multiplicative:
					calc = calc * this.perLvlInc;
					break;
				case IncreaseType.exponential:
					calc = Math.Pow(calc, this.perLvlInc);
					break;
			}
		}
		// The count is rounded up, with 0.01 subtracted first so that small floating-point excess
		// does not add a whole item: 3.005 becomes 3, while 3.2 becomes 4.
		return new Item(this.itemId, Convert.ToInt32(Math.Ceiling(calc - 0.01)));
	}
}
