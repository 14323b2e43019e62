/*
 * Keeps one game feature's saved progress (unlock flag, level, total XP, assigned workers,
 * metrics) plus runtime alerts, and turns XP gains into level-ups with their rewards. GainXP
 * scales the raw amount by a high-level penalty and several multipliers, adds it, then calls
 * LevelUp while XP reaches the next threshold. LevelUp relies on SetExpReqdAmounts, which rebuilds
 * level and thresholds from total XP but moves at most one level past the current one per call, so
 * each level's rewards run once. The two threshold fields are not saved, and a next-level
 * threshold of zero makes GainXP, GetXpPercentage and GetXpString rebuild them first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

[Serializable]
public class GameFeature
{
    
    //attributes
    public Feature type;
    /// <summary>
    /// Read by Unlock so that a second unlock does nothing unless it is explicitly allowed.
    /// </summary>
    public bool unlocked;
    public int level; // 0 through 30 - nominal, could be more
    /// <summary>
    /// Cumulative XP over all levels, not progress inside the current level; the thresholds below
    /// are cumulative too, as SetExpReqdAmounts compares XP against them starting from zero.
    /// </summary>
    public double XP;
    [NonSerialized] public double XPforLastLevel; // zero at level 0 - these two values are calced on load, so no need to save them
    /// <summary>
    /// Cumulative XP at which the next level is reached; zero means the thresholds have not been
    /// calculated yet, which makes the XP methods call SetExpReqdAmounts before using them.
    /// </summary>
    [NonSerialized] public double XPforNextLevel;
    /// <summary>
    /// Changed only through AddWorker and RemoveWorker, which keep it from going below zero, and
    /// read by GetWorkerBonus.
    /// </summary>
    public int assignedWorkers;
    public Metrics metrics = new Metrics();  
    /// <summary>
    /// Runtime-only messages keyed by id; AddAlert keeps at most one entry per id.
    /// </summary>
    [NonSerialized] public List<Alert> alerts = new List<Alert>();    

    public GameFeature(Feature type)
    {
        // Level 0 with the first threshold at 1000 is exactly what SetExpReqdAmounts produces for
        // zero XP, so a new feature starts consistent without calling it.
        this.type = type;
        level = 0;
		XP = 0;
		XPforLastLevel = 0;     
		XPforNextLevel = 1000;       

		metrics.metrics = new List<Metric>();
    }

    /// <summary>creates an empty GameFeature object.  Useful when you only need the methods and don't care about the variables</summary>
    public GameFeature()
    {

    }

    /// <summary>Adds an alert to the alert list if an alert with that ID does not already exist.  If one does exist, updates text only</summary>
    public void AddAlert(int id, string text)
    {
        // An existing alert with the same id keeps its place in the list and only gets the new
        // text.
        foreach (Alert alert in alerts)
        {
            if (alert.id == id)
            {
                alert.alertText = text;
                return;
            }
        }

        alerts.Add(new Alert(id, text));
    }

    public void AddWorker(GameManager GM)
    {
        // A worker is taken only while the fortress reports a free one; otherwise the call does
        // nothing and the header is not refreshed.
        if (GM.player.fortress.GetAvailableWorkers(GM) > 0)
        {
            assignedWorkers++;
            GM.headerMgr.UpdateWorkerHeaderText();
        }
    }

    public void ClearAlert(int id)
    {
        // Removes only the first match, which is enough because AddAlert never stores two alerts
        // with one id.
        Alert alert = alerts.Find(match => match.id == id);

        if (alert != null)
            alerts.Remove(alert);
    }    

    public bool GainXP(double amount, GameManager GM, Party featureParty = null)
    {
        // The penalty compounds per level above 30, for example level 32 keeps 0.97 squared, about
        // 94% of the amount.
        if (level > 30)
            amount *= Math.Pow(0.97, (level - 30)); //3% XP loss for every level after 30

        // A NaN total is reset to the start of the current level, so the level is kept but
        // progress inside it is lost.
        if (double.IsNaN(XP))
            XP = XPforLastLevel;
        if (double.IsNaN(amount))
            amount = 1;

        bool levelWasGained = false;

        // Thresholds are missing after loading, so they are rebuilt before the level-up loop
        // compares XP against them.
        if (XPforNextLevel == 0)
        {
            SetExpReqdAmounts(level);
        }

        // The bonus is applied before the relic charge, so the party's relics are charged with the
        // boosted amount, not the raw one.
        amount *= GetXpBonus(GM, featureParty);

        if (featureParty != null)
        {
            featureParty.GainRelicCharge(RelicChargeMode.featureXP, (float)amount, GM);
        }

        XP += amount;
        // Each LevelUp call advances at most one level, so a large gain runs this loop once per
        // level and every level's rewards fire; the flag ends up holding the result of the last
        // call.
        while (XP >= XPforNextLevel)        
            levelWasGained = LevelUp(GM);

        // Only one popup is shown after all gained levels, naming the final level.
        if (levelWasGained)        
            GM.PopUpBox("Feature Level Gained", "The " + CustomFunx.GetFeatureDisplayName(type) + " leveled up!  It is now level " + level.ToString() + "!", 2, type, "", CustomFunx.GetFeatureIcon(type));                      

        return levelWasGained;
    }

    public double GetXpBonus(GameManager GM, Party featureParty)
    {
        // The three global, building and talent sources are multiplied together, so a value of 1
        // from any of them is neutral.
        double bonus = GM.GetGlobalModValue(GlobalModTypes.xpFeature, false, ModType.mult) * GM.player.fortress.GetBuilding(6).GetUpgradeAmount(4, false) * GetTalentXpBonus(GM);

        // Computing gets a square-rooted bonus, for example a combined multiplier of 4 becomes 2.
        if (type == Feature.computing)
            bonus = Math.Sqrt(bonus);

        // The party multiplier is applied after the square root, so it reaches computing at full
        // strength.
        if (featureParty != null)
            bonus *= featureParty.CalculatePartyXpBonus();

        return bonus;
    }

    public Alert GetAlert(int id)
    {
        // Returns null when no alert has this id.
        return alerts.Find(alert => alert.id == id);
    }

    /// <returns>The current percentage of progress toward the next level as a float (between 0 and 1)</returns>
    public float GetXpPercentage()
    {
        if (XPforNextLevel == 0)
            SetExpReqdAmounts(level);

        // Progress is measured inside the current level, for example XP 1600 between thresholds
        // 1000 and 2200 gives 0.5.
        return (float)((XP-XPforLastLevel) / (XPforNextLevel - XPforLastLevel));
    }

    /// <returns>A string displaying the amount of current XP and the amount of XP toward the next level: "18 / 50"</returns>
    public string GetXpString()
    {
        if (XPforNextLevel == 0)
            SetExpReqdAmounts(level);

        // Both numbers are relative to the start of the current level, so the right-hand value is
        // the size of the current level, not the total threshold.
        return DisplayConversions.Display_KMBT(XP-XPforLastLevel) + " / " + DisplayConversions.Display_KMBT(XPforNextLevel-XPforLastLevel);
    }

    public double GetTalentXpBonus(GameManager GM)
    {
        // Hero bonuses are added, not multiplied: each hero's multiplier contributes its excess
        // over 1, so heroes giving 1.1 and 1.2 yield 1.3.
        double talentBonus = 1f;
        Activities fType = CustomFunx.GetActivityAssociatedWithFeature(type);

        foreach (Hero h in GM.player.heroes)
        {
            // Talent 5060 is queried with a second argument of 1 for heroes whose activity matches
            // this feature's activity, and 0 for all others.
            if (h.activity != fType)
                talentBonus += h.GetTalentBonus(GM, 5060, 0) - 1;
            else
                talentBonus += h.GetTalentBonus(GM, 5060, 1) - 1;
        }

        return talentBonus;        
    }

    public double GetWorkerBonus(double perWorkerBonus, GameManager GM)
    {
        double totalBonus = 0;

        // Each further worker adds 6% less than the one before, for example three workers at 0.1
        // add 0.1 + 0.094 + 0.08836 = 0.28236.
        for (int i = 0; i < assignedWorkers; i++)
        {
            totalBonus += perWorkerBonus;

            perWorkerBonus *= 0.94;
        }

        // The sum is scaled by fortress worker effectiveness and offset by 1, so zero workers give
        // a neutral multiplier of 1.
        return 1 + (totalBonus * GM.fortressMgr.workerEffectiveness);
    }

    public bool LevelUp(GameManager GM)
    {        
        int previousLevel = level;

        // Recomputes the level from total XP, and it may rise by at most one here; if it does not
        // rise, no reward below is granted.
        SetExpReqdAmounts(level);

        if (level <= previousLevel)
            return false;

        // Every level gained grants one particle, whatever the feature.
        GM.player.GainResource(new Resource(ResourceType.particles,1), GM, false);

        // Zero means no faction to unlock; cases set a faction id when their level condition
        // holds, and it is handled after the switch.
        int faction = 0;

        switch (type)
        {
            case (Feature.alchemy): {
                GM.cheevMgr.CheckCheevProgress(4010, 0);
                if (level == 5)
                {
                    GM.player.alchemist.UnlockNextVat(GM);
                    GM.PopUpBox("Alchemizer Unlocked", "You have unlocked another alchemizer at the Alchemist!  Now you can turn more of crappy resources into other crappy resources!", 3, type, "Icons/UI/market/alchemizer", null);
                }

                break;
            }
            case Feature.apothecary: {
                GM.cheevMgr.CheckCheevProgress(5135, 0);
                if (level == 1)
                {
                    GM.apothecaryMgr.CheckButtons();
                    GM.PopUpBox("Distilling Unlocked", "You can now distill items at the Apothecary!  Head to the Apothecary to learn more!", 3, type, "Icons/UI/apothecary/distiller", null);
                }
                if (level == 3)
                {
                    GM.apothecaryMgr.CheckButtons();
                    GM.PopUpBox("Brewing Unlocked", "You can now brew items at the Apothecary!  Head to the Apothecary to learn more!", 3, type, "Icons/UI/apothecary/distiller", null);
                }
                if (level == 5)
                {                    
                    GM.player.apothecary.UnlockNextDistiller(GM);

                    GM.PopUpBox("Distiller Unlocked", "You have unlocked another distiller at the Apothecary!  Now you can make more of your items more or less garbage!", 3, type, "Icons/UI/apothecary/distiller", null);
                }
                GM.apothecaryMgr.UpdateUpgradePoints();

                break;
            }
            case (Feature.armory): {
                GM.cheevMgr.CheckCheevProgress(5130, 0);
                break;
            }
            case (Feature.artifacts): {
                GM.cheevMgr.CheckCheevProgress(6000, 0);
                if (level == 3)
                {
                    GM.player.artifactory.UnlockNextCharger(GM);
                }
                // Because this test uses >= rather than ==, the faction is requested again on
                // every level-up from 10 onward.
                if (level >= 10)
                    faction = 6;
                GM.artifactMgr.UpdateUpgradePoints();
                break;
            }
            case (Feature.banker): {
                GM.cheevMgr.CheckCheevProgress(4099, 0);
                break;
            }
            case (Feature.bazaar): {
                GM.cheevMgr.CheckCheevProgress(5235, 0);
                switch (level)
                {
                    case 3:
                        GM.PopUpBox("New Disposal Ooze", "You can now dispose of materials into a higher tier ooze!", 3, type, "", CustomFunx.GetResourceSprite(ResourceType.ooze2));
                        break;
                    case 5:
                        GM.PopUpBox("New Disposal Ooze", "You can now dispose of materials into a higher tier ooze!", 3, type, "", CustomFunx.GetResourceSprite(ResourceType.ooze3));
                        break;
                    case 7:
                        GM.PopUpBox("New Disposal Ooze", "You can now dispose of materials into a higher tier ooze!", 3, type, "", CustomFunx.GetResourceSprite(ResourceType.ooze4));
                        break;

                    case 10:
                        GM.PopUpBox("New Disposal Ooze", "You can now dispose of materials into a higher tier ooze!", 3, type, "", CustomFunx.GetResourceSprite(ResourceType.ooze5));
                        break;
                    case 14:
                        GM.PopUpBox("New Disposal Ooze", "You can now dispose of materials into a higher tier ooze!", 3, type, "", CustomFunx.GetResourceSprite(ResourceType.ooze6));
                        break;
                }                
                GM.bazaarMgr.UpdateUpgradePoints();
                break;
            }
            case (Feature.blacksmith): {
                GM.cheevMgr.CheckCheevProgress(5000, 0);
                if (level == 10)
                {
                    faction = 5;
                }
                // Research unlocks tied to blacksmith levels are requested only once the research
                // feature is unlocked, and the >= tests repeat them on later level-ups.
                if (GM.player.GetFeature(Feature.research).unlocked)
                {
                    if (level >= 3)
                        GM.player.researchLab.UnlockResearch(31, GM, false);
                    if (level >= 4)
                        GM.player.researchLab.UnlockResearch(22, GM, false);
                    if (level >= 8)
                        GM.player.researchLab.UnlockResearch(23, GM, false);
                    if (level >= 9)
                        GM.player.researchLab.UnlockResearch(112, GM, false);
                }
                GM.blacksmithMgr.UpdateBlacksmithUpgradePoints();
                break;
            }
            case (Feature.blessings): {
                GM.cheevMgr.CheckCheevProgress(9000, 0);
                if (level == 5)
                {
                    GM.PopUpBox("Offering Slot Unlocked", "That blessing level just unlocked an new offering slot!", 3, type, "Icons/Resources/blessing", null);
                    GM.blessingMgr.SetUpOnStartUp(); //updates the blesseing manager to show the new offering slot
                }
                if (level >= 10)
                    faction = 9;
                break;
            }
            case (Feature.dungeonDiving): {
                GM.cheevMgr.CheckCheevProgress(9500, 0);
                if (level >= 20)
                    faction = 11;
                break;
            }
            case (Feature.expedition): {
                GM.cheevMgr.CheckCheevProgress(7000, 0);
                if (level == 3)
                {
                    GM.expeditionMgr.DeployNewExpeditionTeam();
                }
                if (level == 6)
                {
                    GM.PopUpBox("New Expedition Type Available", "You can now undertake expeditions to find rare treasure!", 3, type, "Icons/Expedition/treasure", null);
                }
                if (level == 20)
                {
                    GM.PopUpBox("New Expedition Type Available", "You can now undertake expeditions to find airship parts in the back of random trucks!", 3, type, "Icons/Expedition/airshipParts", null);
                }
                if (level >= 10)
                    faction = 7;
                break;
            }
            case (Feature.fortress): {
                GM.cheevMgr.CheckCheevProgress(3000, 0);
                if (level >= 8)
                    GM.player.researchLab.UnlockResearch(44, GM, false);
                if (level >= 10)
                    faction = 3;
                if (level >= 15)
                    GM.player.researchLab.UnlockResearch(400, GM, false);
                break;
            }
            case (Feature.library): {
                GM.cheevMgr.CheckCheevProgress(10000, 0);
                switch (level)
                {
                    case 4:
                        GM.player.library.UnlockNextBook(GM, 0, false);
                        break;
                    case 5:
                        GM.PopUpBox("New Expedition Type Available", "You can now undertake expeditions to old tombs in hopes you can find some good stuff!", 3, type, "Icons/Expedition/tomb", null);
                        break;
                    case 6:
                        GM.player.library.UnlockNextBook(GM, 0, false);
                        break;
                    case 8:
                        GM.player.library.UnlockNextBook(GM, 0, false);
                        break;
                    case 12:
                        GM.player.library.UnlockNextBook(GM, 0, false);
                        break;
                    case 15:
                        GM.player.library.UnlockNextBook(GM, 0, false);
                        break;
                }
                if (level >= 10)
                    faction = 12;
                break;
            }
            case (Feature.garden): {
                GM.cheevMgr.CheckCheevProgress(11000, 0);
                // A troll check runs on most level-ups from 2 upward; the levels that carry their
                // own reward (4, 5, 10, 15, 20) and levels above 50 skip it.
                bool showTrollDiscovery = true;

                if (level < 2)
                    showTrollDiscovery = false;
                if (level == 4)
                {
                    showTrollDiscovery = false;
                    GM.PopUpBox("New Expedition Type Available", "You can now undertake expeditions to raid old barns and steal plants!", 3, type, "Icons/Expedition/barn", null);
                }
                if (level == 5 || level == 10)
                {
                    showTrollDiscovery = false;
                    GM.player.garden.UnlockNextPlot(GM);
                    GM.PopUpBox("Garden Plot Unlocked", "That garden level unlocked another garden plot.  Go plant stuff!", 3, type, "Icons/UI/Garden/dirtPlot", null);
                }
                if (level == 15)
                {
                    showTrollDiscovery = false;
                    GM.player.researchLab.UnlockResearch(121, GM, false); // allows plant scatter upgrade : ) 
                }
                if (level == 20)
                {
                    faction = 14;
                    showTrollDiscovery = false;
                }
                if (level > 50)
                    showTrollDiscovery = false;

                if (showTrollDiscovery)
                {
                    int unlockedTroll = GM.player.garden.UnlockNextUpgrade(GM); //checks each upgrade if it should be unlocked and unlocks them if so.  Returns the first upgrade index unlocked

                    // The popup appears only when the garden returns an index above 0, and that
                    // index also picks the icon path.
                    if (unlockedTroll > 0)                    
                        GM.PopUpBox("Troll Discovered", "A new troll has found its way to the garden - go feed it!", 3, type, "Icons/Garden/" + unlockedTroll.ToString(), null);                    
                }

                break;
            }
            case (Feature.quests): {
                GM.cheevMgr.CheckCheevProgress(4000, 0);
                // The crest reward grows with the new level, for example reaching level 6 gives 30
                // crests.
                GM.player.GainResource(ResourceType.QuestCrest, (double)(level * 5), GM, false, false, false);
                GM.PopUpBox("Quest Crests Acquired", "That Quest level earned you some bonus Quest Crests!  Maybe now you can afford that shiny new upgrade!", 2, type, "Icons/Resources/questCrest", null);
                break;
            }
            case (Feature.relics): {
                GM.cheevMgr.CheckCheevProgress(13000, 0);
                break;
            }
            case (Feature.research): {
                GM.cheevMgr.CheckCheevProgress(8000, 0);
                // The funding cap is recalculated on every research level-up, before any
                // level-specific unlock.
                GM.player.researchLab.CalculateFundingCap(GM);
                switch (level)
                {
                    case 2:
                        GM.player.researchLab.UnlockResearch(61, GM, false);
                        break;
                    case 4:
                        GM.player.researchLab.UnlockResearch(62, GM, false);
                        break;
                    case 8:
                        GM.player.researchLab.UnlockResearch(63, GM, false);
                        break;
                }
                // Research 64 needs both level 15 or more and purchase 82 bought at least once,
                // and it is requested again on later level-ups.
                if (level >= 15 && GM.player.GetPurchase(82).purchased > 0)
                {
                    GM.player.researchLab.UnlockResearch(64, GM, false);
                }
                break;
            }
            case (Feature.computing): {
                GM.cheevMgr.CheckCheevProgress(11499, 0);
                // Page counts are recalculated because a new level can change which upgrades are
                // available, then the view goes back to the first page.
                GM.computingMgr.DeterminePageCounts(); //new upgrades could unlock
                GM.computingMgr.ChangeUpgPage(0);
                break;
            }
            case (Feature.dojo): {
                GM.cheevMgr.CheckCheevProgress(12000, 0);
                if (level >= 10)
                    faction = 15;
                break;
            }
            case (Feature.tavern): {
                GM.cheevMgr.CheckCheevProgress(3800, 0);
                break;
            }
            default: {
                break;
            }
        }
        // The chosen faction is unlocked only if factions themselves are unlocked for the player.
        if (faction > 0 && GM.player.IsUnlocked(Unlocks.factions))
            GM.factionMgr.UnlockFaction(faction);


        // Reaching this line means the level rose in this call.
        return true;
    }

    public void RemoveWorker(GameManager GM)
    {
        // Removing from zero does nothing, so the count never goes negative.
        if (assignedWorkers > 0)
        {
            assignedWorkers--;
            GM.headerMgr.UpdateWorkerHeaderText();
        }
    }

    public void SetExpReqdAmounts(int currentLevel)
    {
        // The level is rebuilt from zero, so the currentLevel argument only limits how far the
        // loop may go, not where it starts.
        level = 0;
        XPforLastLevel = 0;
        XPforNextLevel = 1000;
        while (XP >= XPforNextLevel)
        {
            level++;
            // Each level needs 20% more XP than the previous one, so the cumulative thresholds go
            // 1000, 2200, 3640 and so on.
            double XPtoAddNextLevel = (XPforNextLevel - XPforLastLevel) * 1.2;

            XPforLastLevel = XPforNextLevel;
            XPforNextLevel += XPtoAddNextLevel;

            // Stopping one level past currentLevel makes each LevelUp call advance a single level;
            // for example XP 2500 with currentLevel 0 stops at level 1 with next threshold 2200,
            // and the next call reaches level 2 with 3640.
            if (level > currentLevel)
                break;
        }        
    }

    public void Unlock(GameManager GM, bool reunlockAllowed = false)
    {
        // An already unlocked feature returns early unless reunlockAllowed is set, so the menu
        // refresh below is skipped too.
        if (unlocked && !reunlockAllowed)
            return;

        unlocked = true;
        // Menu buttons are rechecked so the newly unlocked feature becomes reachable.
        GM.menuController.CheckButtonUnlocks();
    }
}
