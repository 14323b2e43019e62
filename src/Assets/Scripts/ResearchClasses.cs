/*
 * Holds one research project's saved progress and applies the effects of each milestone.
 * CompleteResearch raises the level, grows the effort needed for the next level and refreshes
 * feature bonuses. It then runs the side effect tied to the project's id, such as unlocking
 * buildings, follow-up projects or slots. GetBonus turns the level into a flat or multiplied value
 * scaled by researchMgr.researchPowerBonus, and GenerateBonusDisplayString formats that value for
 * display. Static numbers come from ResearchData, which is created lazily because the data field
 * is not serialized.
 */
using System;

[System.Serializable]
public class Research
{
    public int id;
    public int level;
    [NonSerialized]
    public ResearchData data;
    /// <summary>
    /// Index of the team slot working on this project; -1 means none, and it is reset to -1 when
    /// the project reaches maxLevel.
    /// </summary>
    public int slot = -1;
    public double effortRequired;
    /// <summary>
    /// Effort still needed for the current level; CompleteResearch adds the next level's effort to
    /// whatever is left, so any overshoot carries over.
    /// </summary>
    public double effortRequiredLeft;
    public double totalFundingConsumed;
    public double totalSlurryConsumed;

    public Research() {}

    public Research(int id)
    {
        this.id = id;
        // Data is loaded first because both effort fields are read from it.
        GetData();
        effortRequired = data.effortRequired;
        effortRequiredLeft = data.effortRequired;
    }

    /// <summary>
    /// Applies one completed level; offline only suppresses the milestone popup, while the
    /// maxed-out popup still shows.
    /// </summary>
    public void CompleteResearch(GameManager GM, bool offline = false)
    {
        GetData();
        level++;

        // Each completed level grants one particle.
        GM.player.GainResource(ResourceType.particles, 1, GM, false, false, false);
        if (level >= data.maxLevel)
        {
            slot = -1;
        }
        else
        {
            // The next level costs effortMultPerLevel times the last: with effort 100 and mult
            // 1.5, a remainder of -10 from overshoot becomes effortRequired 150 and
            // effortRequiredLeft 140.
            effortRequired *= data.effortMultPerLevel;
            effortRequiredLeft += effortRequired;
        }
        // Refreshes the feature bonuses tied to this project's bonusType before the id-specific
        // steps run.
        GM.UpdateFeatureBonuses(CustomFunx.GetRequiredFeatureUpdate(GetData().bonusType));
        // Ids with extra effects on completion; ids not listed only change level and bonuses.
        switch (id)
        {
            case 16:
                GM.player.inv.ConfirmItemSlots(GM, true, true, true, true);
                break;

            case 18:
                GM.player.inv.ConfirmItemSlots(GM, false, false, true, true);
                break;

            case 19:
                GM.player.inv.ConfirmItemSlots(GM, false, true, true, true);
                break;
            case 20:
                GM.player.inv.ConfirmItemSlots(GM, false, false,false, true);
                break;

            case 26:
                GM.skillMgr.CalculateNumLoadoutSlots();
                break;

            case 28:
                GM.player.expeditions.numAvailableExpeditions++;
                break;

            case 29:
                GM.blacksmithMgr.SetUpOnStartup();

                break;

            case 44:
                GM.fortressMgr.UpdateBuildingSpace();
                break;

            case 100:
                GM.fortressMgr.GetBuildingSlot(6).UnlockBuilding();
                GM.GeneratePlotBox(31);
                break;

            case 101:
                GM.player.researchLab.UnlockResearch(102, GM);
                GM.GeneratePlotBox(20);
                break;

            case 102:
                GM.GeneratePlotBox(21);

                break;

            case 103:
                GM.skillMgr.SetupOnStartup();
                break;

            case 104:
                GM.player.researchLab.UnlockResearch(11, GM);
                GM.player.researchLab.UnlockResearch(12, GM);
                GM.player.researchLab.UnlockResearch(13, GM);

                GM.researchMgr.SetupOnStartup();
                break;

            case 105:
                GM.blessingMgr.SetUpOnStartUp();
                break;
            case 106:
                GM.blessingMgr.SetUpOnStartUp();
                break;
            case 107:
                // Marks a pending team unlock and unlocks follow-up project 108 before the
                // research manager is set up again.
                GM.researchMgr.pendingTeamUnlock = true;
                GM.player.researchLab.UnlockResearch(108, GM);
                GM.researchMgr.SetupOnStartup();
                break;
            case 108:
                GM.researchMgr.pendingTeamUnlock = true;
                GM.researchMgr.SetupOnStartup();
                break;
            case 109:
                GM.expeditionMgr.DeployNewExpeditionTeam();
                break;

            case 112:
                GM.blacksmithMgr.SetUpOnStartup();
                GM.player.researchLab.UnlockResearch(113, GM);

                break;

            case 113:
                GM.blacksmithMgr.SetUpOnStartup();

                break;

            case 114:
                GM.artifactMgr.SetupOnStartup();

                break;

            case 115:
                // Max heroes is recalculated before hero slots are repopulated, then project 116
                // is unlocked and the hero manager is set up again.
                GM.heroMgr.CalculateMaxHeroes();
                GM.heroMgr.RepopulateHeroSlots();
                GM.player.researchLab.UnlockResearch(116, GM);
                GM.heroMgr.SetUpOnStartup();
                break;

            case 116:
                GM.heroMgr.CalculateMaxHeroes();

                GM.heroMgr.RepopulateHeroSlots();
                GM.heroMgr.SetUpOnStartup();
                break;

            case 118:
                GM.player.alchemist.UnlockNextVat(GM);
                break;

            case 119:
                GM.player.apothecary.UnlockNextDistiller(GM);
                GM.apothecaryMgr.UpdateDistillers();
                break;
            case 120:
                GM.factionMgr.UnlockFaction(8);
                break;
            case 122:
                GM.fortressMgr.GetBuildingSlot(7).UnlockBuilding();
                GM.GeneratePlotBox(63);
                break;
            case 123:
                GM.fortressMgr.GetBuildingSlot(8).UnlockBuilding();
                GM.GeneratePlotBox(64);
                break;
            case 401:
                // A ClassData is built to read the class name for the popup text.
                ClassData tcl = new ClassData(21);
                GM.PopUpBox(tcl.className + " Class Unlocked!", "The " + tcl.className + " class has been unlocked for all heroes - time to go get your " + tcl.className + " on", 3, Feature.none, "Icons/Classes/21");
                break;

        }
        // Projects with maxLevel 1 never get the maxed-out popup; they fall through to the
        // milestone popup unless offline.
        if (level == data.maxLevel && level > 1)
        {
            GM.PopUpBox("Project Maxed Out", "The project " + data.name + " has reached its final milestone!  " + RandGen.GetCongrats() + "  Now you need to go start another project", 3,Feature.research, "", data.icon);
            slot = -1;
        }
        else if (!offline)
        {
            GM.PopUpBox("Project Milestone Reached", "Research project " + data.name + " has reached a milestone!  " + data.completionMessage, 1, Feature.research, "", data.icon);
        }
    }
    /// <summary>
    /// Formats GetBonus by displayType, except that unlock projects are shown as a whole-number
    /// percentage.
    /// </summary>
    public string GenerateBonusDisplayString(GameManager GM)
    {
        GetData();
        if(data.bonusType == GlobalModTypes.unlock)
        {
            return DisplayConversions.Percentage(GetBonus(GM), 0);
        }
        string str;
        switch (data.displayType)
        {
            case UpgradeDisplayType.flat:
                str = GetBonus(GM).ToString("n0");
                break;
            case UpgradeDisplayType.percent:
                // Passes the bonus minus 1, so a bonus of 1.25 is shown from 0.25.
                str = DisplayConversions.Percentage(GetBonus(GM) - 1, 1);
                break;
            case UpgradeDisplayType.time:
                str = DisplayConversions.FormatTime_D_H_M_S((float)GetBonus(GM), 2);
                break;
            case UpgradeDisplayType.xMultiplier:
                str = DisplayConversions.Xmult(GetBonus(GM), 2);
                break;
            case UpgradeDisplayType.reduxPercent:
                // Shows the reciprocal, so a bonus of 1.25 is shown from 0.8.
                str = DisplayConversions.Percentage(1/GetBonus(GM), 1);
                break;
            default:
                str = "Borked!";
                break;
        }
        return str;

    }
    /// <summary>
    /// Level 0 returns the neutral value for the mod type: 0 for flat and 1 for mult. Flat mods
    /// grow only with the additive method; any other method leaves 0.
    /// </summary>
    public double GetBonus(GameManager GM)
    {
        GetData();
        double val = 1;

        switch (data.modType)
        {
            case ModType.flat:
                if(level == 0)
                {
                    return 0;
                }
                val = 0;
                if(data.bonusIncreaseMethod == IncreaseType.additive)
                {
                    val = level * data.perLevelIncrease * GM.researchMgr.researchPowerBonus;
                }
                break;
            case ModType.mult:
                if(level == 0)
                {
                    return 1;
                }
                double bonus;
                switch (data.bonusIncreaseMethod)
                {
                    case IncreaseType.additive:
                        // Additive: level 3, perLevelIncrease 0.1 and power bonus 1 give 1.3.
                        val = ((level * data.perLevelIncrease) * GM.researchMgr.researchPowerBonus) +1;
                        break;
                    case IncreaseType.multiplicative:
                        // Compounds 1 + perLevelIncrease once per level: 0.1 at level 3 gives
                        // 1.331.
                        bonus = 1;
                        for(int r = 0; r < level; r++)
                        {
                            bonus *= 1 + data.perLevelIncrease;
                        }

                        val = ((bonus-1) * GM.researchMgr.researchPowerBonus) + 1;
                        break;
                    case IncreaseType.exponential:
                        // Starts at 1 + perLevelIncrease and raises it to perLevelIncrease for
                        // each level past the first: 2 at level 3 gives 3, then 9, then 81.
                        bonus = 1 + data.perLevelIncrease;
                        for (int r = 1; r < level; r++)
                        {
                            bonus = System.Math.Pow(bonus, data.perLevelIncrease);
                        }
                        val = ((bonus -1) * GM.researchMgr.researchPowerBonus) + 1;
                        break;
                }
                break;
        }
        // A mod type other than flat or mult returns the starting value 1.
        return val;
    }

    /// <summary>
    /// Creates data lazily from id because the field is not serialized.
    /// </summary>
    public ResearchData GetData()
    {
        if (data == null)
        {
            data = new ResearchData(id);
        }
        return data;
    }
    /// <summary>
    /// Replaces data and recomputes effortRequired from the base as if each level had been
    /// completed; remaining effort is clamped so it never exceeds the new requirement.
    /// </summary>
    public void UpdateEffort(ResearchData data)
    {
        this.data = data;
        effortRequired = data.effortRequired;
        for (int x = 0; x < level; x++)
        {
           effortRequired *= data.effortMultPerLevel;
        }
        if(effortRequiredLeft > effortRequired)
        {
            effortRequiredLeft = effortRequired;
        }
        
    }
}
