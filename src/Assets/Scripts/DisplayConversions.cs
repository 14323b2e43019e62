/*
 * Static helpers that turn game values into player-facing text: enum values become labels, doubles
 * and floats become abbreviated numbers, percentages or multipliers, and second counts become
 * clock or day/hour/minute text. Many results carry rich-text tags such as color, smallcaps, size
 * and b. The class has no fields, so the methods share no state and need no call order. Several
 * methods build on one another: bonus, resistance and milestone text go through Percentage and
 * Xmult, and FormatComputeValue and FormatTimeMullets go through Display_KMBT. The "n" format
 * strings use the current culture's group and decimal separators.
 */
using System;
using UnityEngine;

public static class DisplayConversions
{
    /// <summary>
    /// Maps each listed activity to a present-participle label for display; any activity not listed
    /// here gets the placeholder "Need description".
    /// </summary>
    public static string ActivityName(Activities activity)
    {
        return activity switch
        {
            Activities.alchemy => "Alchemizing",
            Activities.apothecary => "Potioneering",
            Activities.artifacts => "Artificing",
            Activities.blessing => "Blessing",
            Activities.build => "Building",
            Activities.computing => "Computing",
            Activities.dojo => "Training",
            Activities.dungeonDive => "Dungeon Diving",
            Activities.forge => "Blacksmithing",
            Activities.expedition => "Expeditioning",
            Activities.adventure => "Adventuring",
            Activities.garden => "Gardening",
            Activities.gather => "Gathering",
            Activities.idle => "Idling",
            Activities.liaise => "Liaising",
            Activities.portaling => "Portal Polishing",
            Activities.oozeCollecting => "Ooze Collecting",
            Activities.relics => "Relicking",
            Activities.research => "Researching",
            Activities.sail => "Sailing",
            Activities.study => "Studying",
            Activities.tavern => "Tavernkeeping",
            _ => "Need description",
        };
    }

    public static string ConvertNumberForDisplay(double number)
    {
        // The cutoff is 999999.5 rather than one million because n0 would round anything from
        // there up to "1,000,000"; from that point on the text goes to scientific form, e.g.
        // 2,500,000 becomes "2.50e6".
        if (number >= 999999.5) { return Exponent(number); }
        else { return number.ToString("n0"); }
    }

    /// <summary>
    /// Only 1, 2 and 3 get words; every other count, including 0 and negatives, falls to the
    /// numeric form, e.g. 0 gives "0 times" and 7 gives "7 times".
    /// </summary>
    public static string ConvertTimesToWords(int times)
    {
        return times switch
        {
            1 => "once",
            2 => "twice",
            3 => "thrice",
            _ => times.ToString() + " times",
        };
    }

    public static string Exponent(double value)
    {
        // The exponent comes from the magnitude, so a negative value keeps its sign in the
        // mantissa: -12345 gives exponent 4 and "-1.23e4".
        double exponent = Math.Floor(Math.Log10(Math.Abs(value)));
        // Dividing by 10^exponent puts the mantissa between 1 and 10, and F2 keeps two decimals:
        // 12345 / 10^4 = 1.2345 gives "1.23e4".
        string returnString = (value / Math.Pow(10, exponent)).ToString("F2") + "e" + exponent.ToString();
        return returnString;
    }

    public static string Display_KMBT(double value)
    {
        // NaN is replaced by 1, which the range check two lines down catches, so NaN input shows
        // as "1".
        if (double.IsNaN(value)) { value = 1; }
        // These early returns catch small magnitudes before the logarithm, so Log10 never sees
        // zero here.
        if (value >= -0.4d && value <= 0.4d) { return "0"; } //zero does not work, lel
        if (value > 0.5d && value < 1.4d) { return "1"; }   //dis go to ONE
        
        int LOG_1000 = 0;
        // The logarithm is taken of the magnitude so negatives fall into the same tier as their
        // positive counterparts; infinite input makes Convert.ToInt32 throw OverflowException.
        if (value < 0d) { LOG_1000 = Convert.ToInt32(Math.Floor(Math.Log10(-1 * value))); }
        else { LOG_1000 = Convert.ToInt32(Math.Floor(Math.Log10(value))); }

        // LOG_1000 holds the power of ten (digit count minus one), not the power of a thousand.
        // Each suffix spans three powers, and the decimals drop 2, 1, 0 across them, so about
        // three significant digits show. For example 45,678 has power 4 and gives 45.678 with n1,
        // "45.7K". Power -1 is reached only by magnitudes between 0.4 and 1 that the early returns
        // missed, e.g. -0.8. Anything at 1e19 or above gives "Yuuuge!".
        return LOG_1000 switch
        {
            -1 or 0 or 1 or 2 => value.ToString("n0"),
            3 => (value / 1000d).ToString("n2") + "K",
            4 => (value / 1000d).ToString("n1") + "K",
            5 => (value / 1000d).ToString("n0") + "K",
            6 => (value / 1e+6d).ToString("n2") + "M",
            7 => (value / 1e+6d).ToString("n1") + "M",
            8 => (value / 1e+6d).ToString("n0") + "M",
            9 => (value / 1e+9d).ToString("n2") + "B",
            10 => (value / 1e+9d).ToString("n1") + "B",
            11 => (value / 1e+9d).ToString("n0") + "B",
            12 => (value / 1e+12d).ToString("n2") + "T",
            13 => (value / 1e+12d).ToString("n1") + "T",
            14 => (value / 1e+12d).ToString("n0") + "T",
            15 => (value / 1e+15d).ToString("n2") + "Q",
            16 => (value / 1e+15d).ToString("n1") + "Q",
            17 => (value / 1e+15d).ToString("n0") + "Q",
            18 => (value / 1e+18d).ToString("n2") + "QQ",
            _ => "Yuuuge!"
        };
    }

    /// <summary>
    /// Formats a global modifier value in one of three styles. For the cost, time, difficulty and
    /// cooldown types listed first, the value is shown inverted. Every other type gets a leading
    /// "+" when it is positive and not a miasma type. The miasma check is delegated to
    /// CustomFunx.IsMiasma.
    /// </summary>
    public static string FormatBonusForDisplay(GlobalModTypes modType, double value, UpgradeDisplayType displayType, int decimalPlaces = 2)
    {
        switch (modType)
        {
            case GlobalModTypes.heroHireCost:
            case GlobalModTypes.trialDifficulty:
            case GlobalModTypes.fleeTimerRedux:
            case GlobalModTypes.dungeonCooldown:
            case GlobalModTypes.secretMapEnemyNerf:
            case GlobalModTypes.infPortalCooldown:
            case GlobalModTypes.infPortalEnemyGrowth:
            case GlobalModTypes.infPortalFewerEnemies:
            case GlobalModTypes.blacksmithAllCosts:
            case GlobalModTypes.fusionCost:
            case GlobalModTypes.questRequirements:
            case GlobalModTypes.alchAllCost:
            case GlobalModTypes.alchTransmuteCost:
            case GlobalModTypes.alchTransmogrifyCost:
            case GlobalModTypes.apothPurchDiscount:
            case GlobalModTypes.apothStorageCost:
            case GlobalModTypes.apothBrewCost:
            case GlobalModTypes.armorerCostRedux:
            case GlobalModTypes.bazaarPurchDiscount:
            case GlobalModTypes.artifactUpgCost:
            case GlobalModTypes.expedCost:
            case GlobalModTypes.blessingCost:
            case GlobalModTypes.gardenPrepTime:
            case GlobalModTypes.gardenReplantTime:
            case GlobalModTypes.compComponentCost:
            case GlobalModTypes.compGlobalHeatGen:
            case GlobalModTypes.compGlobalPowerUse:
            case GlobalModTypes.compUpgradeCost:
                // The value is inverted before display, so 0.8 becomes 1.25 and shows as "125.00%"
                // in percent style or "1.25x" in multiplier style. This branch never adds a sign.
                value = 1 / value;
                return displayType switch
                {
                    UpgradeDisplayType.percent => Percentage(value, decimalPlaces),
                    UpgradeDisplayType.xMultiplier => Xmult(value, decimalPlaces),
                    _ => value.ToString("n" + decimalPlaces.ToString())
                };
              
            default:
                // Negative values need no prefix here because the number formatting already writes
                // the minus sign; e.g. 0.15 in percent style gives "+15.00%".
                string sign = "";
                if (value > 0d && CustomFunx.IsMiasma(modType) == false ) { sign = "+"; }
                return displayType switch
                {
                    UpgradeDisplayType.percent => sign + Percentage(value, decimalPlaces),
                    UpgradeDisplayType.xMultiplier => Xmult(value, decimalPlaces),
                    _ => sign + value.ToString("n" + decimalPlaces.ToString())
                };
        }
       
    }

    public static string FormatCompareDamage(float before, float after)
    {
        // Only the after value is printed, with fewer decimals as it grows, e.g. 2500 gives
        // "2.50K" and 2,500,000 gives "2.5M". The before value only picks the color.
        string number;
        if (after < 10f) { number = after.ToString("n2"); }
        else if (after < 100f) { number = after.ToString("n1"); }
        else if (after < 1000f) { number = after.ToString("n0"); }
        else if (after < 10000f) { number = (after / 1000).ToString("n2") + "K"; }
        else if (after < 100000f) { number = (after / 1000).ToString("n1") + "K"; }
        else if (after < 1000000f) { number = (after / 1000).ToString("n0") + "K"; }
        else { number = (after / 1000000).ToString("n1") + "M"; }

        // An increase is tinted green and a decrease red; when the two values are equal the result
        // is an empty string, so no comparison text appears.
        if(before < after) { return "<color=green>" + number + "</color>"; }
        else if (before > after) { return "<color=red>" + number + "</color>"; }
        else { return ""; }
    }

    public static string FormatComponentName(ComponentType type)
    {
        // Names the six component kinds; any other value falls to the fallback label "Turds".
        return type switch
        {
            ComponentType.heat => "Cooler",
            ComponentType.storage => "Storage",
            ComponentType.power => "Power Source",
            ComponentType.ram => "RAM",
            ComponentType.production => "CPU",
            ComponentType.utility => "Utility",
            _ => "Turds",
        };
    }

    /// <summary>
    /// Builds the description of one map exploration milestone. Scaling milestones print
    /// milestone.value through Xmult with two decimals, and Xmult also strips trailing zeros, so
    /// 1.50 reads "1.5x ...". The unlock-drop types ignore the value and show the rarity name in
    /// its color. The two "divided by" types print the raw value with default ToString. Unlisted
    /// types give "No Description".
    /// </summary>
    public static string FormatMapMilestone(MapExploreMilestone milestone)
    {
        switch (milestone.type)
        {
            case ExploreMilestoneType.advSpeedBoost:
                return Xmult(milestone.value, 2) + " adventure speed boost on this map";
            case ExploreMilestoneType.dropChanceEquip:
                return Xmult(milestone.value, 2) + " equipment drop chance on this map";
            case ExploreMilestoneType.dropChanceItem:
                return Xmult(milestone.value, 2) + " item drop chance on this map";
            case ExploreMilestoneType.dropChanceMat:
                return Xmult(milestone.value, 2) + " material drop chance on this map";
            case ExploreMilestoneType.dungeonFailRedux:
                return Xmult(milestone.value, 2) + " dungeon event failure chance reduction";
            case ExploreMilestoneType.dungeonSuccess:
                return Xmult(milestone.value, 2) + " dungeon event succeess chance";
            case ExploreMilestoneType.incCompRewards:
                return Xmult(milestone.value, 2) + " increased map completion rewards";
            case ExploreMilestoneType.portalKnowledge:
                return Xmult(milestone.value, 2) + " increased portal knowledge from this map";
            case ExploreMilestoneType.rareEnemyChance:
                return Xmult(milestone.value, 2) + " increased rare enemy encounter chance";
            case ExploreMilestoneType.unlockDropDivine:
                return "Unlock " + FormatRarityString(Rarity.divine) + " material drop";
            case ExploreMilestoneType.unlockDropEpic:
                return "Unlock " + FormatRarityString(Rarity.epic) + " material drop";
            case ExploreMilestoneType.unlockDropLeg:
                return "Unlock " + FormatRarityString(Rarity.legendary) + " material drop";
            case ExploreMilestoneType.unlockDropMythic:
                return "Unlock " + FormatRarityString(Rarity.mythic) + " material drop";
            case ExploreMilestoneType.unlockDropUber:
                return "Unlock " + FormatRarityString(Rarity.uber) + " material drop";
            case ExploreMilestoneType.unlockDungeon:
                return "Unlock world dungeon";
            case ExploreMilestoneType.unlockEnemy:
                return "A new enemy will appear";
            case ExploreMilestoneType.unlockEquipment:
                return "Unlock a new equipment drop";
            case ExploreMilestoneType.unlockItem:
                return "Unlock a new item drop";
            case ExploreMilestoneType.unlockSecret:
                return "Unlock world secret map";
            case ExploreMilestoneType.worldBoost:
                return Xmult(milestone.value, 2) + " mullet/ooze/XP rewards";
            case ExploreMilestoneType.perWaveRewards:
                return Xmult(milestone.value, 2) + " increased wave completion rewards";
            case ExploreMilestoneType.slowEnemyGrowth:
                return "Enemy growth speed divided by " + milestone.value.ToString();
            case ExploreMilestoneType.fasterCooldown:
                return "Portal cooldown base time divided by " + milestone.value.ToString();
            default:
                return "No Description";
        }
    }

    public static string FormatTimeMullets(double amount)
    {
        // The amount is read as a count of seconds, and the result shows it twice, abbreviated and
        // as a duration. For example 90061 gives "90.1K -> " followed by 1 day 1 hour, since the
        // duration keeps the default two units. The float cast selects the float overload
        // directly.
        return Display_KMBT(amount) + " -> " + FormatTime_D_H_M_S((float)amount);
    }

    public static Color GetComponentColor(ComponentType type)
    {
        // Gives the color for each component kind, in the same order as FormatComponentName;
        // unlisted kinds use MyColors.common.
        return type switch
        {
            ComponentType.heat => MyColors.epic,
            ComponentType.storage => MyColors.uber,
            ComponentType.power => MyColors.awesome,
            ComponentType.ram => MyColors.mythic,
            ComponentType.production => MyColors.divine,
            ComponentType.utility => MyColors.legendary,
            _ => MyColors.common,
        };
    }

    /// <summary>
    /// Variance is a fraction of amount on each side: amount 50 with variance 0.2 gives a min of 40
    /// and a max of 60, shown as "40.0 - 60.0".
    /// </summary>
    public static string FormatDamage(double amount, double variance)
    {
        double min = amount * (1d - variance);
        double max = amount * (1d + variance);
        // The tier is chosen by max alone, so both ends of the range share one format and suffix
        // even when min would fall into a lower tier.
        if(max < 10) { return min.ToString("n2") + " - " + max.ToString("n2"); }
        else if(max < 100) { return min.ToString("n1") + " - " + max.ToString("n1"); }
        else if(max < 1000) { return min.ToString("n0") + " - " + max.ToString("n0"); }
        else if(max < 10000) { return (min / 1000).ToString("n2") + "K - " + (max / 1000).ToString("n2") + "K"; }
        else if (max < 100000) { return (min / 1000).ToString("n1") + "K - " + (max / 1000).ToString("n1") + "K"; }
        else if (max < 1000000) { return (min / 1000).ToString("n0") + "K - " + (max / 1000).ToString("n0") + "K"; }
        else { return (min / 1000000).ToString("n1") + "M - " + (max / 1000000).ToString("n1") + "M"; }
    }

    public static string FormatDamageAverage(float average)
    {
        // Below 100 the value keeps one decimal, and from 1000 it switches to K; 12345 gives
        // "12.3K", and from one million it gives one decimal of M.
        if(average < 100f) { return average.ToString("n1"); }
        else if(average < 1000) { return average.ToString("n0"); }
        else if(average < 100000) { return (average / 1000).ToString("n1") + "K"; }
        else if(average < 1000000) { return (average / 1000).ToString("n0") + "K"; }
        else { return (average / 1000000).ToString("n1") + "M";  }
    }

    public static string FormatComputeValue(float value, ComponentType type)
    {
        // Magnitudes under 0.01 show as an uncolored "0", so tiny values do not appear as a
        // colored "0.000".
        if(Mathf.Abs(value) < 0.01f) { return "0"; }
        string startTag = "<color=green>";
        // For heat the colors are flipped compared with other kinds: negative heat is cyan and
        // positive heat red. For every other kind, negative is red and positive green.
        if (type == ComponentType.heat) 
        {
            if(value < 0f) { startTag = "<color=#00FFFF>"; }
            else { startTag = "<color=red>"; }
        }
        else if(value < 0f) { startTag = "<color=red>"; }
        else { startTag = "<color=green>"; }

        // Smaller magnitudes get more decimals, so -0.05 heat shows "-0.050" in cyan. From 10
        // upward the number is handed to Display_KMBT for suffix abbreviation.
        if(Mathf.Abs(value) < 0.1) { return startTag + value.ToString("n3") + "</color>"; }
        else if(Mathf.Abs(value) < 1f) { return startTag + value.ToString("n2") + "</color>"; }
        else if(Mathf.Abs(value) < 10f) { return startTag + value.ToString("n1") + "</color>"; }
        else { return startTag + DisplayConversions.Display_KMBT(value) + "</color>"; }
    }

    public static string FormatElementString(Element element)
    {
        // Each element gets its own hex color around its name; Random has no color tag, and
        // anything unlisted gives "No Elemental Alignment". The @ prefix on void is needed because
        // void is a C# keyword.
        return element switch
        {
            Element.air => "<color=#a4f9e6>Air</color>",
            Element.awesome => "<color=#9b9b9b>Awesome</color>",
            Element.earth => "<color=#8b572a>Earth</color>",
            Element.fire => "<color=#d0021b>Fire</color>",
            Element.holy => "<color=#ffffff>Holy</color>",
            Element.lightning => "<color=#f8e71c>Lightning</color>",
            Element.pizza => "<color=#f4a504>Pizza</color>",
            Element.stupid => "<color=#fc88fc>Stupid</color>",
            Element.@void => "<color=#4a4a4a>Void</color>",
            Element.water => "<color=#4a90e2>Water</color>",
            Element.random => "Random",
            _ => "No Elemental Alignment",
        };
    }

    public static string FormatImprovementPercentage(double percentage)
    {
        // Values below 1 are shown as a share of the base, and values above 1 as the gain over it.
        // For example 0.05 gives "5.00%", 0.5 gives "50.0%", and 1.75 gives "+75%". Exactly 1
        // gives "No effect".
        if(percentage < 0.1) { return (percentage * 100).ToString("n2") + "%"; }
        else if(percentage < 1) { return (percentage * 100).ToString("n1") + "%"; }
        else if(percentage > 1) { return "+" + ((percentage - 1) * 100).ToString("n0") + "%"; }
        else { return "No effect"; }
    }

    public static string FormatRarityString(Rarity rarity, string overwriteString = "")
    {
        string rarityString;
        // A non-empty overwriteString replaces the smallcaps enum name but still takes the
        // rarity's color below, so callers can color any text by rarity.
        if (overwriteString != "") { rarityString = overwriteString; }
        else { rarityString = "<smallcaps>" + rarity.ToString() + "</smallcaps>"; }

        // Every listed rarity has a fixed color; any other rarity value falls to #42D4F4.
        return rarity switch
        {
            Rarity.crappy => "<color=#9A6324>" + rarityString + "</color>",
            Rarity.common => "<color=white>" + rarityString + "</color>",
            Rarity.uncommon => "<color=#a9a9a9>" + rarityString + "</color>",
            Rarity.rare => "<color=#1e90ff>" + rarityString + "</color>",
            Rarity.uber => "<color=#32cd32>" + rarityString + "</color>",
            Rarity.epic => "<color=red>" + rarityString + "</color>",
            Rarity.legendary => "<color=#CB1EF5>" + rarityString + "</color>",
            Rarity.mythic => "<color=#FFE119>" + rarityString + "</color>",
            Rarity.divine => "<color=#FABED4>" + rarityString + "</color>",
            _ => "<color=#42D4F4>" + rarityString + "</color>",
        };
    }

    public static string FormatResistanceValue(float value, bool forEquipment = false, bool comparison = false)
    {
        // comparison is checked first, so it wins when both flags are set. In that mode a literal
        // ">" precedes the signed percentage, e.g. 0.05 gives green "> +5.0%". Zero gives an empty
        // string.
        if(comparison)
        {
            if(value == 0f) { return ""; }
            else if(value > 0f) { return "<color=green>> +" + Percentage(value) + "</color>"; }
            else { return "<color=red>> " + Percentage(value) + "</color>"; }
        }
        else if(forEquipment)
        {
            // The equipment mode treats value as a fraction added to resistance. Negatives are
            // printed by their magnitude in red with no minus sign, e.g. -0.1 shows red "10%".
            if(value == 0f) { return ""; }
            else if(value > 0f) { return "<color=green>" + Percentage(value, 0)+ "</color>"; }
            else { return "<color=red>" + Percentage(Math.Abs(value), 0) + "</color>"; }
        }
        else
        {
            // The default mode treats value as a multiplier around 1. Exactly 1 shows a white
            // "--", 1.2 shows green "20%", and 0.75 shows red "25%"; the comparison is exact float
            // equality.
            if(value == 1f) { return "<color=white>--</color>"; }
            else if(value > 1f) { return "<color=green>" + Percentage(value - 1f, 0) + "</color>"; }
            else { return "<color=red>" + Percentage(1f - value, 0) + "</color>"; }
        }
        
    }

    public static string FormatSkillAlignment(SkillAlignment alignment)
    {
        // Turns each alignment into a spaced label; unlisted values give an empty string.
        return alignment switch
        {
            SkillAlignment.adjacent => "Adjacent",
            SkillAlignment.aligned => "Aligned",
            SkillAlignment.halfAligned => "Half Aligned",
            SkillAlignment.halfOpposed => "Half Opposed",
            SkillAlignment.native => "Native",
            SkillAlignment.opposed => "Opposed",
            _ => "",
        };
    }

    public static string FormatStandardTooltip(string header, string body)
    {
        // The header is bold, size 22 and in smallcaps, and the body follows on the next line
        // without any tags added.
        return "<smallcaps><size=22><b>" + header + "</b></size></smallcaps>" + "\n" + body;
    }

    /// <summary>
    /// Narrows to float and delegates; float keeps about seven significant digits, so very large
    /// second counts lose their fractional part.
    /// </summary>
    public static string FormatTime_D_H_M_S(double timeToDisplay, int numThingsToDisplay = 2) { return FormatTime_D_H_M_S((float)timeToDisplay, numThingsToDisplay); }

    /// <summary>
    /// Splits a second count into years, days, hours, minutes and seconds, with a year fixed at 365
    /// days (31536000 seconds). It prints at most numThingsToDisplay units, starting from the
    /// largest unit that is non-zero. Lower units are printed even when they are zero.
    /// </summary>
    public static string FormatTime_D_H_M_S(float timeToDisplay, int numThingsToDisplay = 2)
    {
        //convert time into years, days, hours, minutes, and seconds
        int years = 0;
        int days = 0;
        int hours = 0;
        int minutes = 0;
        if(timeToDisplay >= 31536000)      //1 year or greater
        {
            years = Mathf.FloorToInt(timeToDisplay / 31536000);
            // Subtracting whole years first keeps the day count below 365, and each later stage
            // strips its own unit in the same way.
            timeToDisplay -= years * 86400 * 365;
        }

        if (timeToDisplay >= 86400)      //1 day or greater
        {
            days = Mathf.FloorToInt(timeToDisplay / 86400);
            timeToDisplay -= days * 86400;
        }
        if(timeToDisplay >= 3600)   //1 hour or greater
        {
            hours = Mathf.FloorToInt(timeToDisplay / 3600);
            timeToDisplay -= hours * 3600;
        }
        // After hours are removed the remainder is under 3600, so minutes fall in 0–59. Seconds
        // are the floor of the remainder mod 60, so fractional seconds are dropped.
        minutes = Mathf.FloorToInt(timeToDisplay / 60);
        int seconds = Mathf.FloorToInt(timeToDisplay % 60);
        // For example, 3725 seconds has no days, so the hours branch runs. The default count of 2
        // gives 1 hour 2 minutes, while 3 adds the 5 seconds.
        if (years > 0)
        {
            // Counts of 5 or more print every unit; a count of 1 or less prints only the leading
            // unit.
            if (numThingsToDisplay >= 5) { return years.ToString() + "<smallcaps>y</smallcaps> " + days.ToString() + "<smallcaps>d</smallcaps> " + hours.ToString() + "<smallcaps>h</smallcaps> " + minutes.ToString() + "<smallcaps>m</smallcaps> " + seconds.ToString() + "<smallcaps>s</smallcaps>"; }
            else if (numThingsToDisplay == 4) { return years.ToString() + "<smallcaps>y</smallcaps> " + days.ToString() + "<smallcaps>d</smallcaps> " + hours.ToString() + "<smallcaps>h</smallcaps> " + minutes.ToString() + "<smallcaps>m</smallcaps>"; }
            else if (numThingsToDisplay == 3) { return years.ToString() + "<smallcaps>y</smallcaps> " + days.ToString() + "<smallcaps>d</smallcaps> " + hours.ToString() + "<smallcaps>h</smallcaps>"; }
            else if (numThingsToDisplay == 2) { return years.ToString() + "<smallcaps>y</smallcaps> " + days.ToString() + "<smallcaps>d</smallcaps>"; }
            else { return years.ToString() + "<smallcaps>y</smallcaps>"; }
        }
        else if (days > 0)
        {
            // The days branch tops out at four units, because years are zero here.
            if (numThingsToDisplay >= 4) { return days.ToString() + "<smallcaps>d</smallcaps> " + hours.ToString() + "<smallcaps>h</smallcaps> " + minutes.ToString() + "<smallcaps>m</smallcaps> " + seconds.ToString() + "<smallcaps>s</smallcaps>"; }
            else if (numThingsToDisplay == 3) { return days.ToString() + "<smallcaps>d</smallcaps> " + hours.ToString() + "<smallcaps>h</smallcaps> " + minutes.ToString() + "<smallcaps>m</smallcaps>"; }
            else if (numThingsToDisplay == 2) { return days.ToString() + "<smallcaps>d</smallcaps> " + hours.ToString() + "<smallcaps>h</smallcaps>"; }
            else { return days.ToString() + "<smallcaps>d</smallcaps>"; }
        }
        else if(hours > 0)
        {
            // The hours branch tops out at three units.
            if (numThingsToDisplay >= 3) { return hours.ToString() + "<smallcaps>h</smallcaps> " + minutes.ToString() + "<smallcaps>m</smallcaps> " + seconds.ToString() + "<smallcaps>s</smallcaps>"; }
            else if (numThingsToDisplay == 2) { return hours.ToString() + "<smallcaps>h</smallcaps> " + minutes.ToString() + "<smallcaps>m</smallcaps>"; }
            else { return hours.ToString() + "<smallcaps>h</smallcaps>"; }
        }
        else if (minutes > 0)
        {
            // The minutes branch prints minutes and seconds for any count of 2 or more.
            if (numThingsToDisplay >= 2) { return minutes.ToString() + "<smallcaps>m</smallcaps> " + seconds.ToString() + "<smallcaps>s</smallcaps>"; }
            else { return minutes.ToString() + "<smallcaps>m</smallcaps>"; }
        }
        else    //seconds only
        {
            // The seconds-only case ignores numThingsToDisplay, because there is only one unit to
            // show.
            return seconds.ToString() + "<smallcaps>s</smallcaps>";
        }
    }

    /// <summary>
    /// An extension method on float that shows a whole number of seconds.
    /// </summary>
    public static string FormatTimeInSeconds(this float timeToDisplay)
    {
        // Adding 0.5 before n0 rounding pushes any partial second up to the next whole number,
        // e.g. 2.3 becomes 2.8 and shows as "3".
        timeToDisplay += 0.5f;  //when you want it to go up
        return timeToDisplay.ToString("n0");
    }

    /// <summary>
    /// Gives hours, minutes and seconds in two-digit fields separated by colons, e.g. 3725 gives
    /// "01:02:05". No days are split off, so hours keep growing.
    /// </summary>
    public static string FormatTimeWithColons(float timeToDisplay)
    {
        //convert time into hours, minutes, and seconds
        int hours = 0;
        int minutes = 0;
        if (timeToDisplay >= 3600)   //1 hour or greater
        {
            hours = Mathf.FloorToInt(timeToDisplay / 3600);
            timeToDisplay -= hours * 3600;
        }
        minutes = Mathf.FloorToInt(timeToDisplay / 60);
        int seconds = Mathf.FloorToInt(timeToDisplay % 60);
        string hourText, minuteText, secondText;
        // Hours of 1000 or more pass through n0 and pick up a group separator, e.g. "1,000";
        // minutes and seconds stay below 60, so their n0 form is always two plain digits.
        if (hours == 0) { hourText = "00"; }
        else if (hours < 10) { hourText = "0" + hours.ToString(); }
        else { hourText = hours.ToString("n0"); }
        if (minutes == 0) { minuteText = "00"; }
        else if (minutes < 10) { minuteText = "0" + minutes.ToString(); }
        else { minuteText = minutes.ToString("n0"); }
        if (seconds == 0) { secondText = "00"; }
        else if (seconds < 10) { secondText = "0" + seconds.ToString(); }
        else { secondText = seconds.ToString("n0"); }
        return hourText + ":" + minuteText + ":" + secondText;
    }

    public static string GetStatusDisplayText(StatusEffects statusEffect)
    {
        // The three random variants are matched by the switch, and every other effect goes through
        // the if-chain in the default branch. Some labels differ from the enum name, e.g. haste
        // shows "Hyper" and slow shows "Sluggish". An effect with no label shows its enum name
        // after "Needs Description : ".
        switch(statusEffect)
        {
            case StatusEffects.random:
                return "Random Effect";
            case StatusEffects.randomNegative:
                return "Random Affliction";
            case StatusEffects.randomPositive:
                return "Random Boost";
            default:
                if (statusEffect == StatusEffects.awesomified) { return "Awesomified"; }
                else if (statusEffect == StatusEffects.barrier) { return "Barrier"; }
                else if (statusEffect == StatusEffects.berzerk) { return "Berzerk"; }
                else if (statusEffect == StatusEffects.bleed) { return "Bleeding"; }
                else if (statusEffect == StatusEffects.blessed) { return "Blessed"; }
                else if (statusEffect == StatusEffects.blind) { return "Blinded"; }
                else if (statusEffect == StatusEffects.burn) { return "Burning"; }
                else if (statusEffect == StatusEffects.confused) { return "Confused"; }
                else if (statusEffect == StatusEffects.dazed) { return "Dazed"; }
                else if (statusEffect == StatusEffects.fear) { return "Fear"; }
                else if (statusEffect == StatusEffects.frozen) { return "Frozen"; }
                else if (statusEffect == StatusEffects.haste) { return "Hyper"; }
                else if (statusEffect == StatusEffects.inept) { return "Inept"; }
                else if (statusEffect == StatusEffects.inspired) { return "Inspired"; }
                else if (statusEffect == StatusEffects.jinxed) { return "Jinxed"; }
                else if (statusEffect == StatusEffects.lure) { return "Lure"; }
                else if (statusEffect == StatusEffects.poison) { return "Poisoned"; }
                else if (statusEffect == StatusEffects.regen) { return "Regeneration"; }
                else if (statusEffect == StatusEffects.seal) { return "Sealed"; }
                else if (statusEffect == StatusEffects.sharpsight) { return "Sharp Sight"; }
                else if (statusEffect == StatusEffects.sleep) { return "Sleeping"; }
                else if (statusEffect == StatusEffects.slow) { return "Sluggish"; }
                else if (statusEffect == StatusEffects.stoned) { return "Stoned"; }
                else if (statusEffect == StatusEffects.stupidified) { return "Stupidified"; }
                else if (statusEffect == StatusEffects.thorns) { return "Thorns"; }
                else if (statusEffect == StatusEffects.unbalanced) { return "Unbalanced"; }
                else { return "Needs Description : " + statusEffect.ToString(); }
        }
    }

    public static string Percentage(double value, int decimalPlaces = 1)
    {
        // Exactly 1 always gives "100%" whatever decimalPlaces is, e.g. with no trailing zeros.
        if(value == 1d) { return "100%"; }
        // With zero decimals, values just under 1 show ">99%" rather than letting rounding turn,
        // for example, 0.997 into "100%".
        if (value > 0.9949 && value < 1d && decimalPlaces == 0) { return ">99%"; }
        // The fraction is scaled to percent, so 0.5 with the default one decimal gives "50.0%".
        return (value * 100d).ToString("n" + decimalPlaces.ToString()) + "%";
    }

    /// <summary>
    /// Formats a per-second rate, optionally rescaled to a longer period. Non-positive rates return
    /// "0" before the logarithm is taken.
    /// </summary>
    public static string Production(double value, TimePerSettings setting = TimePerSettings.none)
    {
        if (value <= 0) { return "0"; }
        string unit = "/sec";
        switch (setting)
        {
            // With no setting the value is left as is and the unit is empty, so the result carries
            // no period. For example 2500 gives "2.50K " with a trailing space, because the suffix
            // forms always add one.
            case TimePerSettings.none:
                unit = "";
                break;
            case TimePerSettings.perMinute:
                value *= 60;
                unit = "/min";
                break;
            case TimePerSettings.perHour:
                value *= 60 * 60;
                unit = "/hr";
                break;
            case TimePerSettings.perDay:
                value *= 60 * 60 * 24;
                unit = "/day";
                break;
            // Any setting value not listed above shows the rate unscaled with "/sec".
            default:
                unit = "/sec";
                break;
        }

        // Power of ten of the rescaled value; e.g. 0.5 per second with perMinute becomes 30, power
        // 1, which gives "30.0/min".
        double LOG_1000 = Convert.ToInt16(Math.Floor(Math.Log10(value)));
        // Rates whose power is -4 or lower, such as 0.0009, give "<.001" with the unit; 0.001
        // itself has power -3 and shows as "0.001".
        if(LOG_1000 <= -4) { return "<.001" + unit; }

        // Rates below 1000 print bare with two, three or one decimal. From 1000 on, each K/M/B/T
        // suffix covers three powers with 2, 1 and 0 decimals. Anything at 1e15 or above gives
        // "Too much!".
        string newString = LOG_1000 switch
        {
            -3 => value.ToString("n3") + unit,
            -2 => value.ToString("n2") + unit,
            -1 => value.ToString("n2") + unit,
            0 => value.ToString("n2") + unit,
            1 => value.ToString("n1") + unit,
            2 => value.ToString("n1") + unit,
            3 => (value / 1000d).ToString("n2") + "K " + unit,
            4 => (value / 1000d).ToString("n1") + "K " + unit,
            5 => (value / 1000d).ToString("n0") + "K " + unit,
            6 => (value / 1e+6d).ToString("n2") + "M " + unit,
            7 => (value / 1e+6d).ToString("n1") + "M " + unit,
            8 => (value / 1e+6d).ToString("n0") + "M " + unit,
            9 => (value / 1e+9d).ToString("n2") + "B " + unit,
            10 => (value / 1e+9d).ToString("n1") + "B " + unit,
            11 => (value / 1e+9d).ToString("n0") + "B " + unit,
            12 => (value / 1e+12d).ToString("n2") + "T " + unit,
            13 => (value / 1e+12d).ToString("n1") + "T " + unit,
            14 => (value / 1e+12d).ToString("n0") + "T " + unit,
            _ => "Too much!",
        };
        return newString;
    }

    public static string RelicChargeModeString(RelicChargeMode mode)
    {
        // Gives the display name for each relic charge source; unlisted modes give "Derp!".
        return mode switch
        {
            RelicChargeMode.activityXP => "Activity XP",
            RelicChargeMode.artifactCharge => "Artifact Charge",
            RelicChargeMode.critsDealt => "Critical Hits Landed",
            RelicChargeMode.critsReceived => "Critical Hits Received",
            RelicChargeMode.damageDealt => "Damage Dealt",
            RelicChargeMode.damageReceived => "Damage Received",
            RelicChargeMode.deflectsEnemy => "Outgoing Attacks Deflected",
            RelicChargeMode.deflectsHero => "Attacks Deflected",
            RelicChargeMode.divesCompleted => "Dungeon Dives Completed",
            RelicChargeMode.dodge => "Dodges",
            RelicChargeMode.dungeonEventFail => "Dungeon Event Failures",
            RelicChargeMode.dungeonEventNeutral => "Neutral Dungeon Events",
            RelicChargeMode.dungeonEventSuccess => "Dungeon Event Successes",
            RelicChargeMode.expedDistance => "Expedition Distance Traveled",
            RelicChargeMode.expedFailure => "Expedition Failures",
            RelicChargeMode.expedSuccess => "Expedition Successes",
            RelicChargeMode.featureXP => "Feature XP",
            RelicChargeMode.gainEquipment => "Equipment Gained",
            RelicChargeMode.gainMaterial => "Materials Gained",
            RelicChargeMode.gainUsable => "Items Gained",
            RelicChargeMode.heroXP => "Hero XP",
            RelicChargeMode.hits => "Successful attacks",
            RelicChargeMode.hpHealed => "HP Healed",
            RelicChargeMode.hpRegenerated => "HP Regenerated",
            RelicChargeMode.kills => "Enemies Killed",
            RelicChargeMode.miss => "Missed Attacks",
            RelicChargeMode.overworldsCompleted => "Overworld Completions",
            RelicChargeMode.plantsGrown => "Plants Grown",
            RelicChargeMode.roamersClicked => "Roamers Clicked",
            RelicChargeMode.skillUse => "Skills Used",
            RelicChargeMode.skillXP => "Skill XP",
            RelicChargeMode.slurryConsumed => "Slurry Consumed",
            RelicChargeMode.splashesDealt => "Outgoing Splash Instances",
            RelicChargeMode.splashesReceived => "Incoming Splash Instances",
            RelicChargeMode.statusGiven => "Status Effects Given",
            RelicChargeMode.statusReceived => "Status Effects Received",
            _ => "Derp!",
        };
    }

    public static string SpawnDisplay(GlobalModTypes type)
    {
        // Names the status effect that a spawn modifier applies. The random variants carry "a " so
        // they read inside a sentence. Several names are shorter than the GetStatusDisplayText
        // labels, e.g. "Bleed" against "Bleeding". Unlisted types give "Derped".
        return type switch
        {
            GlobalModTypes.spawnAwesome => "Awesomified",
            GlobalModTypes.spawnBarrier => "Barrier",
            GlobalModTypes.spawnBerzerk => "Berzerk",
            GlobalModTypes.spawnBleed => "Bleed",
            GlobalModTypes.spawnBlessed => "Blessed",
            GlobalModTypes.spawnBlind => "Blind",
            GlobalModTypes.spawnBurn => "Burn",
            GlobalModTypes.spawnConfused => "Confused",
            GlobalModTypes.spawnDazed => "Dazed",
            GlobalModTypes.spawnFear => "Fear",
            GlobalModTypes.spawnFrozen => "Frozen",
            GlobalModTypes.spawnHaste => "Hyper",
            GlobalModTypes.spawnInept => "Inept",
            GlobalModTypes.spawnInspired => "Inspired",
            GlobalModTypes.spawnJinxed => "Jinxed",
            GlobalModTypes.spawnPoison => "Poison",
            GlobalModTypes.spawnRandom => "a Random Status Effect",
            GlobalModTypes.spawnRandomNeg => "a Random Affliction",
            GlobalModTypes.spawnRandomPos => "a Random Boost",
            GlobalModTypes.spawnRegen => "Regeneration",
            GlobalModTypes.spawnSeal => "Sealed",
            GlobalModTypes.spawnSharpsight => "Sharpsight",
            GlobalModTypes.spawnSleep => "Sleep",
            GlobalModTypes.spawnSlow => "Sluggish",
            GlobalModTypes.spawnStoned => "Stoned",
            GlobalModTypes.spawnStupid => "Stupidified",
            GlobalModTypes.spawnThorns => "Thorns",
            _ => "Derped",
        };
    }

    public static string StatDisplayText(Stats stat)
    {
        // Gives a short label for each single stat; Stats.all and Stats.none are not listed, so
        // they get the fallback text here, while StatDescriptionText does handle them.
        return stat switch
        {
            Stats.maxHP => "Max HP",
            Stats.agility => "Agility",
            Stats.aptitude => "Aptitude",
            Stats.block => "Block",
            Stats.damage => "Damage",
            Stats.intelligence => "Intelligence",
            Stats.luck => "Luck",
            Stats.mulletude => "Mulletude",
            Stats.perception => "Perception",
            Stats.spirit => "Spirit",
            Stats.strength => "Strength",
            Stats.toughness => "Toughness",
            _ => "Borked Stat Yo!",
        };
    }

    public static string StatDescriptionText(Stats stat)
    {
        // Gives the long tooltip text for each stat, including all and none; any other value gives
        // an empty string.
        return stat switch
        {
            Stats.maxHP => "How much you can be punched in the face before dying a grisly death",
            Stats.strength => "Physical strength.  Primary damage stat for brawler/fighter classes.",
            Stats.toughness => "Ability to withstand physical attacks.  Improves HP regeneration.",
            Stats.intelligence => "Mental strength.  Primary damage stat for magus classes.  Increases magic-based attack/spell power.",
            Stats.spirit => "Mental resilience/willpower.  Determines the ability to withstand magic-based attacks.  Decreases chance of action cancellation.",
            Stats.agility => "Determines action/recovery time in combat",
            Stats.aptitude => "Handyness & understanding of the physical world.  Primary damage stat for engineer classes.  Increases hit/crit chance and item/technique damage/effectiveness",
            Stats.perception => "Threat/opportunity awareness.  Primary damage stat for rogue classes.  Improves dodge/canx chance and adventure travel speed",
            Stats.luck => "How often things just seem to go your way.  Gives a bonus to many RNG rolls.",
            Stats.mulletude => "Charisma, charm, swagger, panache.  Increases positive status effect duration and decreases negative status effect duration.",
            Stats.damage => "(low) - (high) base damage dealt per attack",
            Stats.block => "(low) - (high) base incoming damage blocked",
            Stats.all => "All Stats",
            Stats.none => "No stat",
            _ => "",
        };
    }

    public static string Xmult(double value, int decimalPlaces = 2)
    {
        // Rounds by formatting with n, then parses and prints again to strip trailing zeros, so
        // 1.5 gives "1.5x" and 2.0 gives "2x". The parse accepts the group separator added by n
        // but the re-print drops it, e.g. 1234.5 gives "1234.5x".
        return double.Parse(value.ToString("n" + decimalPlaces.ToString())).ToString() + "x";
    }

    
}
