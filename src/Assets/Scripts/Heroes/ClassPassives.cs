/// <summary>
/// Models one hero class passive whose value grows linearly past an unlock level as baseValue +
/// perLvlEffect × (class level − levelReq); base 1.1, per-level 0.05, level 12 and levelReq 10 give
/// 1.2. While locked, GetBonusValue returns a neutral value (0 for percentChance displays or class
/// id 2 slot 1, else 1) and GetChance returns 0. For class id 5 slot 1, the part above 1 is scaled
/// by adventure levels / 10, so 20 levels turn 1.2 into 1.4; the display flag skips this. GetChance
/// maps value v to 1 − 1/v, so 2 gives 0.5. GetPassiveDesc fills "[*]" by display type, and "[#]"
/// for class ids 5 and 15.
/// </summary>
public class ClassPassive
{
	public string name;
	public int levelReq;
	public double baseValue;
	public double perLvlEffect;
	public string desc;

	public UpgradeDisplayType displayType;

	public ClassPassive(string name, int levelReq, double baseValue, double perLvl, string desc, UpgradeDisplayType displayType)
	{
		this.name = name;
		this.baseValue = baseValue;
		this.levelReq = levelReq;
		this.perLvlEffect = perLvl;
		this.desc = desc;
		this.displayType = displayType;
	}

	public double GetBonusValue(HeroClass heroClass, Hero hero, int which, bool display = false)
	{
		if (heroClass.level < levelReq)
		{
			if (this.displayType == UpgradeDisplayType.percentChance)
			{
				return 0;
			}

			if (heroClass.id == 2 && which == 1)
			{
				return 0;
			}

			return 1;
		}

		double passiveValue = baseValue + (perLvlEffect * (heroClass.level - levelReq));

        if (display)
        {
            return passiveValue;
        }

		//////any exceptions
		if (heroClass.id == 5)
		{
			if (which == 1)
			{
                double advMod = hero.GetTotalActivityLevels(Activities.adventure) / 10d;
                passiveValue = ((passiveValue - 1d) * advMod) + 1d;
			}
		}

		return passiveValue;
	}

	public double GetChance(HeroClass heroClass)
	{
		if (heroClass.level < levelReq)
		{
			return 0;
		}

		double denominator = (baseValue + ((heroClass.level - levelReq) * perLvlEffect));

		return 1 - (1d / denominator);
	}



	public string GetPassiveDesc(HeroClass heroClass, Hero hero, int which)
	{
		if (heroClass.level < levelReq)
		{
			return "<smallcaps>Locked</smallcaps>\nUnlocks at class level " + levelReq;
		}

		string origDesc = this.desc;
		double val = GetBonusValue(heroClass, hero, which, true);

		string valString = "";

		switch (this.displayType)
		{
			case UpgradeDisplayType.flat:
				valString = DisplayConversions.ConvertNumberForDisplay(val);
				break;
			case UpgradeDisplayType.percent:
				valString = DisplayConversions.Percentage(GetChance(heroClass));
				break;
			case UpgradeDisplayType.time:
				valString = DisplayConversions.FormatTime_D_H_M_S((float)val);
				break;
			case UpgradeDisplayType.xMultiplier:
				valString = DisplayConversions.Xmult(val);
				break;
			case UpgradeDisplayType.reduxPercent:
				valString = DisplayConversions.Percentage(1d / val);
				break;
		}

		string fullDesc = origDesc.Replace("[*]", valString);

		switch (heroClass.id)
		{
			case 5:
                double advMod = hero.GetTotalActivityLevels(Activities.adventure) / 10d;
                val = ((val - 1d) * advMod) + 1d;

                fullDesc = fullDesc.Replace("[#]", DisplayConversions.Xmult(val));
				break;
			case 15:
				if(which == 1)
				{
					fullDesc = fullDesc.Replace("[#]", DisplayConversions.Xmult(((val - 1) * 5) + 1));
				}
				else if (which == 3)
				{
					fullDesc = fullDesc.Replace("[#]", DisplayConversions.Display_KMBT(heroClass.level * 1.5) + "s");
				}
				break;
		}

		return "<smallcaps>" + name + "</smallcaps>\n" + fullDesc;
	}


}
