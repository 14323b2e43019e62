/*
 * Describes one research project and builds its full definition from just an id. The public
 * constructor looks the id up in ResearchDB and falls back to the projects defined in
 * GetLaterResearchData. It then copies every field of the found definition onto itself, or keeps
 * the class defaults when neither source knows the id. Both sources build their entries with this
 * same constructor, so a static flag tells a nested construction to set only the id and skip the
 * lookup. GetResearchIdList adds extra ids to ResearchDB's list; the other static helpers just
 * pass ResearchDB's lists through.
 */
using System.Collections.Generic;
using UnityEngine;

// the definition of a research project; the projects themselves are in ResearchDB
public class ResearchData
{
    public int id;
    public string name = "";
    public string desc = "";
    public string shortDesc = "";
    public string bonus = "";
    public string completionMessage = "";
    public Sprite icon;
    public GlobalModTypes bonusType;
    public ModType modType = ModType.mult;
    public IncreaseType bonusIncreaseMethod = IncreaseType.additive;
    public UpgradeDisplayType displayType = UpgradeDisplayType.xMultiplier;
    public UnlockType unlockedBy = UnlockType.unassigned;
    public int maxLevel;
    public int effortRequired;
    public double effortMultPerLevel = 1.2;
    public double perLevelIncrease;

    //ResearchDB builds its entries with this same constructor; this keeps it from looking itself up while it does
    private static bool fillingFromDB = false;

    public ResearchData(int id)
    {
        this.id = id;
        // With the flag set, only id is assigned here. The object initializer of the code that
        // created the object fills in the rest.
        if (fillingFromDB)
            return;

        // The flag is cleared right after the lookup. If it stayed set, every later construction
        // would also skip the lookup and end up holding only its id.
        fillingFromDB = true;
        ResearchData source = ResearchDB.GetResearchData(id);
        fillingFromDB = false;

        // If neither source knows the id, the object keeps its defaults, e.g. an empty name and a
        // maxLevel of 0.
        if (source == null)
            source = GetLaterResearchData(id);
        if (source == null)
            return;

        // Fields are copied one by one. A new field on this class has to be added here too, or
        // constructed projects will keep its default.
        name = source.name;
        desc = source.desc;
        shortDesc = source.shortDesc;
        bonus = source.bonus;
        completionMessage = source.completionMessage;
        icon = source.icon;
        bonusType = source.bonusType;
        modType = source.modType;
        bonusIncreaseMethod = source.bonusIncreaseMethod;
        displayType = source.displayType;
        unlockedBy = source.unlockedBy;
        maxLevel = source.maxLevel;
        effortRequired = source.effortRequired;
        effortMultPerLevel = source.effortMultPerLevel;
        perLevelIncrease = source.perLevelIncrease;
    }

    public static List<int> GetInitialUnlockedList()
    {
        return ResearchDB.GetInitialUnlockedList();
    }

    public static List<int> GetResearchIdList()
    {
        List<int> list = ResearchDB.GetResearchIdList();
        // Each call appends these five ids after ResearchDB's own ids, in this order.
        // GetLaterResearchData defines 400 to 403.
        list.AddRange(new List<int> { (int)EventsLookup.Research.DoughJough, 400, 401, 402, 403 });
        return list;
    }

    public static List<int> GetUnlockedByExpedList()
    {
        return ResearchDB.GetUnlockedByExpedList();
    }

    // projects added after ResearchDB was written
    private static ResearchData GetLaterResearchData(int researchID)
    {
        // Without the flag, each constructor in the switch would run its own lookup and could call
        // back into this method without end.
        fillingFromDB = true;
        ResearchData data = null;
        // An id not in the switch returns null. Fields an initializer leaves out keep the class
        // defaults: 401 keeps effortMultPerLevel 1.2, and 402 and 403 keep unlockedBy unassigned.
        switch (researchID)
        {
            case 400:
                data = new ResearchData(researchID) { name = "Multitasking Masonry", bonusType = GlobalModTypes.concurrentBuildMult, maxLevel = 25, icon = CustomFunx.GetGlobalModIcon(GlobalModTypes.concurrentBuildMult), desc = "Study how to keep many construction sites going at once without the foremen tripping over each other", unlockedBy = UnlockType.featureLevel, displayType = UpgradeDisplayType.xMultiplier, effortRequired = 30000, effortMultPerLevel = 1.25, bonus = "+.02x speed for buildings built at the same time per level", perLevelIncrease = .02, completionMessage = "Now your foremen juggle jobsites a little better!" };
                break;
            case 401:
                data = new ResearchData(researchID) { name = "Spaceflight", bonusType = GlobalModTypes.unlock, maxLevel = 1, icon = Resources.Load<Sprite>("Icons/Classes/21"), desc = "Strap a hero to a very large firework and see what happens.  For science!", shortDesc = "Unlock a new class", modType = ModType.flat, displayType = UpgradeDisplayType.flat, effortRequired = 50000, bonus = "Unlocks a new class", completionMessage = "Your heroes can now become astronauts!" };
                break;
            case 402:
                data = new ResearchData(researchID) { name = "Deeper Diving", bonusType = GlobalModTypes.diveSpeed, maxLevel = 25, icon = CustomFunx.GetGlobalModIcon(GlobalModTypes.diveSpeed), desc = "Study the dungeon divers' techniques so they reach the bottom faster", displayType = UpgradeDisplayType.xMultiplier, effortRequired = 35000, effortMultPerLevel = 1.25, bonus = "+.02x dive speed per level", perLevelIncrease = .02, completionMessage = "Now your divers dive faster!" };
                break;
            case 403:
                data = new ResearchData(researchID) { name = "Dungeon Dredging", bonusType = GlobalModTypes.diveNormalRewards, maxLevel = 25, icon = CustomFunx.GetGlobalModIcon(GlobalModTypes.diveNormalRewards), desc = "Sift through what the divers drag back up to find the good stuff they missed", displayType = UpgradeDisplayType.xMultiplier, effortRequired = 35000, effortMultPerLevel = 1.25, bonus = "+.02x dive rewards per level", perLevelIncrease = .02, completionMessage = "Now your divers bring back more loot!" };
                break;
        }
        fillingFromDB = false;
        return data;
    }
}
