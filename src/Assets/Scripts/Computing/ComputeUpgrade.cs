/*
 * Stores a single upgrade's id and purchased level, and rebuilds its static definition from the id
 * on first use because that definition is never serialized. Cost, flat value and log bonus are all
 * computed from that definition and the current level. LevelUp raises the level up to the
 * definition's cap and then runs the game-manager side effect tied to this id.
 */
using System;
using UnityEngine;

[Serializable]
public class ComputeUpgrade
{
	public int id;
	public int level;
	/// <summary>
	/// Not saved, so after loading it stays null until GetData rebuilds it.
	/// </summary>
	[NonSerialized]
	private ComputeUpgradeData data;

	public ComputeUpgrade()
	{
	}

	public ComputeUpgrade(int id)
	{
		this.id = id;
	}

	public double GetUpgCost()
	{
		// Ensures data is filled before its fields are read below.
		GetData();
		// A resource cost wins when present; otherwise the compute cost amount is the base.
		double num = ((data.resCost == null) ? data.compCost.GetAmount() : data.resCost.amount);
		switch (data.costIncreaseType)
		{
		case IncreaseType.additive:
			// Base 100, increment 10, level 3 gives 130.
			num += (double)((float)level * data.perLevelCostInc);
			break;
		case IncreaseType.multiplicative:
			// Base 100, increment 2, level 3 gives 800.
			num *= Math.Pow(data.perLevelCostInc, level);
			break;
		case IncreaseType.exponential:
			// Raises the running cost to the increment once per level, so base 10, increment 2,
			// level 2 gives 100 then 10000.
			for (int i = 0; i < level; i++)
			{
				num = Math.Pow(num, data.perLevelCostInc);
			}
			break;
		}
		return num;
	}

	public ComputeUpgradeData GetData()
	{
		if (data == null)
		{
			data = new ComputeUpgradeData(id);
		}
		return data;
	}

	public float GetValue()
	{
		GetData();
		return data.startingValue + (float)level * data.perLevelValue;
	}

	public float GetLogBonus(float value)
	{
		// Non-positive input skips the logarithm and returns a neutral 1.
		if (value <= 0f)
		{
			return 1f;
		}
		float num = MathF.Log(value, GetData().logBase);
		// Clamps the log to at least 1, so small inputs still earn one step per level.
		if (num < 1f)
		{
			num = 1f;
		}
		return data.startingValue + num * data.perLevelValue * (float)level;
	}

	public void LevelUp(GameManager GM)
	{
		// At the cap the level stays put and no unlock runs.
		if (level >= GetData().maxLevel)
		{
			return;
		}
		// Incremented first, so the nested level cases see the new level: the first purchase
		// unlocks recipe 8300.
		level++;
		switch (id)
		{
		case 1:
			GM.heroMgr.CalculateMaxHeroes();
			break;
		case 6:
			switch (level)
			{
			case 1:
				GM.player.blacksmith.UnlockCraftRecipe(8300, GM);
				break;
			case 2:
				GM.player.blacksmith.UnlockCraftRecipe(8301, GM);
				break;
			case 3:
				GM.player.blacksmith.UnlockCraftRecipe(8302, GM);
				break;
			}
			break;
		case 7:
		{
			Artifact artifact = GM.player.artifactory.UnlockNextArtifact();
			if (artifact != null)
			{
				GM.PopUpBox("Artifact Generated!", "You used compute to generate a new artifact from nothing!  Go check it out in the artifactory!", 3, Feature.computing, "", artifact.GetData().icon);
			}
			break;
		}
		case 8:
			GM.player.expeditions.ConfirmExpeditionValues(GM);
			break;
		case 10:
			switch (level)
			{
			case 1:
				GM.player.researchLab.UnlockResearch(69, GM);
				break;
			case 2:
				GM.player.researchLab.UnlockResearch(70, GM);
				break;
			case 3:
				GM.player.researchLab.UnlockResearch(71, GM);
				break;
			case 4:
				GM.player.researchLab.UnlockResearch(72, GM);
				break;
			case 5:
				GM.player.researchLab.UnlockResearch(73, GM);
				break;
			}
			break;
		case 15:
		{
			Relic relic = GM.player.reliquary.UnlockRelic();
			if (relic != null)
			{
				GM.PopUpBox("Relic Generated!", "You used compute to generate a new relic from nothing!  Go check it out in the reliquary!", 3, Feature.computing, "", relic.GetData().icon);
			}
			break;
		}
		case 17:
			GM.player.dojo.UnlockNextTrainingItem(GM);
			break;
		case 20:
			GM.player.interventions.UpdateMaxIP(GM);
			break;
		case 100:
		case 110:
			GM.computingMgr.UpdateBonuses();
			break;
		case 1000:
		case 4950:
		case 4951:
		case 4952:
		case 4953:
		case 4954:
		case 4955:
		case 4956:
		case 4957:
		case 10000:
			GM.computingMgr.UpdateBonuses();
			GM.computingMgr.BuildMainframeValues(false);
			break;
		case 231:
			GM.player.library.UnlockNextBook(GM, 0, notify: false);
			break;
		case 20000:
			GM.factionMgr.UnlockFaction(25);
			break;
		}
	}
}
