/*
 * Runs the talent-tree screen for the hero in GM.heroMgr.selectedHero: it builds the grid of
 * slots, shows a side panel for the clicked talent, spends talent points on upgrades and unlocks
 * nodes whose prerequisites are met. DisplayTalentGrid(true) rebuilds everything: hybrid wedges
 * from the research level, slot setup from TalentDB, then CheckUnlocks. ReloadGrid only redraws
 * slots that already hold a talent. A click goes through DisplaySelectedTalent, which caches the
 * slot, talent and data that UpgradeSelectedTalent later reads, so an upgrade needs a selection
 * first. DetermineLevelUpCost prices a level and also relabels the alignment text from
 * GetTalentEffectiveness, whose ring of family sets also drives SetFamilyTooltips.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TalentManager : MonoBehaviour
{

    /// <summary>
    /// Update adds each frame's time to tickTime and acts once the sum exceeds this one second,
    /// then resets it to 0 and drops the overshoot. With 0.3 s frames it fires on the fourth frame,
    /// at 1.2 s.
    /// </summary>
    private readonly float tickPeriod = 1f;
    private float tickTime = 0f;

    /// <summary>
    /// DisplaySelectedTalent sets the three selection fields together, and UpgradeSelectedTalent
    /// reads them. NonSerialized keeps Unity from saving the public ones or showing them in the
    /// Inspector.
    /// </summary>
    [NonSerialized] public Talent    selectedTalent;
    private                TalentData         selectedData;
    [NonSerialized] public TalentSlot selectedTalentSlot;

    /// <summary>
    /// Every method here reaches the selected hero, player data, tooltips and other managers
    /// through this reference, so it must be assigned before any of them runs.
    /// </summary>
    public GameManager GM;

    public Transform upgradesContainer;
    /// <summary>
    /// Start fills this once from upgradesContainer. GetComponentsInChildren with no argument skips
    /// components on inactive GameObjects, so only slots active at that moment are collected.
    /// </summary>
    private TalentSlot[] talentSlots;

    public Transform scrollingContent;
    /// <summary>
    /// DisplayTalentGrid shows these wedges cumulatively as the HybridTalents research level
    /// reaches 1, 2, 3 and 4.
    /// </summary>
    [Header("Hybrid Wedges")]
    public Transform brawlEngWedge;
    public Transform engRogueWedge;
    public Transform rogueMagusWedge;
    public Transform magusBrawlWedge;

    /// <summary>
    /// pointsAvailableText can show a negative number. UpdateTalentPoints then activates
    /// negPointsTip with the tooltip describing the nerf.
    /// </summary>
    [Header("Points Panel")]
    public TMP_Text pointsAvailableText;
    public TMP_Text pointsInvestedText;
    /// <summary>
    /// Update enables this button only while the hero's talentResetCountdown is zero or below. The
    /// matching tooltip is stored under resetPointsTimer's GameObject name.
    /// </summary>
    public Button resetPointsButton;
    public Image resetPointsTimer;
    public Transform negPointsTip;

    [Header("Upgrade Cost Panel")]
    public TMP_Text upgradeCostText;
    /// <summary>
    /// DetermineLevelUpCost writes the colour and percentage here. The text is left empty for
    /// permanent talents and is not touched for talents already at maximum level.
    /// </summary>
    public TMP_Text costAlignmentText;
    public Button upgradeTalentButton;

    [Header("Preview Effect Panel")]
    public GameObject previewEffectPanel;
    public TMP_Text   levelText;
    public TMP_Text   talentNameText;
    public TMP_Text   talentDescText;
    public TMP_Text   talentNextEffectText;
    public TMP_Text   talentQuoteText;

    [Header("Message Box")]
    public GameObject plusOnePrefab;

    [Header("Family Images")]
    public Image brawlerFamily;
    public Image magusFamily;
    public Image rogueFamily;
    public Image engineerFamily;

    /// <summary>
    /// Caches the slots before any grid method runs, because DisplayTalentGrid and ReloadGrid
    /// iterate this array. The preview panel starts hidden, with 0 and false passed where the other
    /// calls pass 0.5 and the leanTween setting.
    /// </summary>
    public void Start()
    {
        talentSlots = upgradesContainer.GetComponentsInChildren<TalentSlot>();

        CustomFunx.HideObject(previewEffectPanel, 0, false);
    }

    public void Update()
    {
        tickTime += Time.deltaTime;

        if (tickTime > tickPeriod)
        {
            // Only refreshes while the talents panel is open. After a hero switch the tooltip and
            // button reflect the new hero from the next tick on.
            if(GM.heroMgr.currentPanel == GM.heroMgr.talentsPanel)
            {
                if(GM.heroMgr.selectedHero.talentResetCountdown <= 0)
                {
                    // The tooltip dictionary is keyed by GameObject name, so renaming
                    // resetPointsTimer in the scene moves this text to another key.
                    GM.tooltipPopup.tooltips[resetPointsTimer.name] = "Reset Available Now";
                    resetPointsButton.interactable = true;
                }
                else
                {
                    GM.tooltipPopup.tooltips[resetPointsTimer.name] = "Reset Available in:\n" + DisplayConversions.FormatTime_D_H_M_S(GM.heroMgr.selectedHero.talentResetCountdown, 2);
                    resetPointsButton.interactable = false;
                }
            }

            tickTime = 0f;
        }
    }


    /// <summary>
    /// With fresh false the method only restores the scroll position and the point totals. With
    /// fresh true it also rebuilds the wedges and every slot, which is the costly path.
    /// </summary>
    public void DisplayTalentGrid(bool fresh)
    {
        SetFamilyTooltips();

        // move to last position if set
        if(GM.heroMgr.selectedHero.talentPosSet)
        {
            // Tweens the content over 0.5 s back to the world position that SaveGridPos stored for
            // this hero.
            LeanTween.move(scrollingContent.gameObject, GM.heroMgr.selectedHero.savedTalentPos, 0.5f);
        }
        else
        {
            // With no saved position, the method hides the preview and tweens the content to x =
            // 0, y = 0 while keeping its z.
            CustomFunx.HideObject(previewEffectPanel, 0, false);

            Vector3 newPos = scrollingContent.position;
            newPos.x = 0;
            newPos.y = 0;
            LeanTween.move(scrollingContent.gameObject, newPos, 0.5f);
        }

        // fill talent grid, when needed. no need to refill it all the time, as this operation is a bit costly
        if (fresh)
        {
            // determine which wedges are available based on level of professional knowledge
            int talentLevel = 0;
            // A missing research entry leaves talentLevel at 0, which hides all four hybrid
            // wedges.
            Research research = GM.player.researchLab.GetResearch((int)EventsLookup.Research.HybridTalents);
            if (research != null)
            {
                talentLevel = research.level;
            }

            // The thresholds are cumulative. At level 2, for example, the brawler-engineer and
            // engineer-rogue wedges show and talents 2000 and 4000 get Unlock calls, while the
            // other two wedges stay hidden. The Unlock calls repeat on every fresh display.
            if (talentLevel >= 1) // unlock first hybrid wedge
            {
                brawlEngWedge.gameObject.SetActive(true);
                GM.heroMgr.selectedHero.GetTalent(2000).Unlock();
            }
            else
            {
                brawlEngWedge.gameObject.SetActive(false);
            }

            if (talentLevel >= 2)
            {
                engRogueWedge.gameObject.SetActive(true);
                GM.heroMgr.selectedHero.GetTalent(4000).Unlock();
            }
            else
            {
                engRogueWedge.gameObject.SetActive(false);
            }

            if (talentLevel >= 3)
            {
                rogueMagusWedge.gameObject.SetActive(true);
                GM.heroMgr.selectedHero.GetTalent(6000).Unlock();
            }
            else
            {
                rogueMagusWedge.gameObject.SetActive(false);
            }

            if (talentLevel >= 4)
            {
                magusBrawlWedge.gameObject.SetActive(true);
                GM.heroMgr.selectedHero.GetTalent(8000).Unlock();
            }
            else
            {
                magusBrawlWedge.gameObject.SetActive(false);
            }

            // process talents
            UnselectTalent();

            // The selection is cleared before this loop. Each slot's slotID is both the TalentDB
            // key and the hero's talent id, and a slot with no data is deactivated and never set
            // up.
            foreach (TalentSlot slot in talentSlots)
            {
                TalentData data = TalentDB.GetTalentData(slot.slotID);

                if (data == null)
                {
                    slot.gameObject.SetActive(false);
                    continue;
                }
                
                Talent talentInitialized = GM.heroMgr.selectedHero.GetTalent(slot.slotID);

                slot.SetUpTalentSlot(GM, talentInitialized, data);
            }

            // Runs after every slot is set up, because a successful unlock calls ReloadGrid, which
            // redraws slots from the talents they now hold.
            CheckUnlocks();
        }

        // Runs for both fresh and non-fresh displays, so the totals always match the selected
        // hero.
        UpdateTalentPoints();
    }

    // shows the information of the selected talent on the side panel
    public void DisplaySelectedTalent(TalentSlot slot)
    {
        // Deselects whatever slot was stored last, including the same slot when it is clicked
        // again or refreshed after an upgrade, and then stores the new one.
        if (selectedTalentSlot != null) // if clicking on a different talent than the one previously selected, deselect the previous one
        {
            selectedTalentSlot.DeselectTalent();
        }

        selectedTalentSlot = slot;
        selectedTalent     = slot.talent;
        selectedData       = slot.talent.data;

        bool maxLevel = false;
        // At or above maxLevel the talent cannot be upgraded. DetermineLevelUpCost returns -1 in
        // the same case.
        if (selectedTalent.level >= selectedData.maxLevel)
        {
            maxLevel = true;
        }

        // Passes a 0.5 duration together with the leanTween setting, the same pair UnselectTalent
        // uses when hiding the panel.
        CustomFunx.ShowObject(previewEffectPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        levelText.text = selectedTalent.level.ToString("n0");
        talentNameText.text = selectedData.talentName;
        talentDescText.text = selectedTalent.GetBonusDisplayString(GM,selectedData,GM.heroMgr.selectedHero);
        talentQuoteText.text = selectedData.talentQuote;

        talentNextEffectText.text = "";

        levelText.text = selectedTalent.level.ToString("n0");
        // Permanent talents get no next-level bonus text: at level 0 they read Unlocked and at any
        // higher level N/A.
        if (selectedData.permanent)
        {
            if (selectedTalent.level == 0)
            {
                talentNextEffectText.text = "Unlocked";
            }
            else
            {
                talentNextEffectText.text = "N/A";
            }
        }
        else
        {
            // Non-permanent talents get the same bonus string, built with the extra true flag.
            talentNextEffectText.text = selectedTalent.GetBonusDisplayString(GM,selectedData, GM.heroMgr.selectedHero, true);
        }
        

        // cost
        int cost = DetermineLevelUpCost(selectedTalent,selectedData);

        // The button starts disabled. Only the affordable branch turns it back on, so both the
        // maximum-level case and a shortfall leave it off.
        upgradeTalentButton.interactable = false;

        // for no more upgrades
        if (maxLevel)
        {
            // At maximum level the cost is -1, which is never shown; '---' and 'Maxxed' replace
            // it.
            GM.tooltipPopup.tooltips[upgradeTalentButton.name] = "That talent is maxed out! No more upgrades for you!";
            upgradeCostText.text = "---";
            talentNextEffectText.text = "Maxxed";
        }
        // if cost higher than tokens available
        else if(cost > GM.heroMgr.selectedHero.talentPointsEarned-GM.heroMgr.selectedHero.talentPointsUsed)
        {
            // Available points are earned minus used. For example, 10 earned and 7 used leave 3,
            // so a cost of 4 lands here while a cost of exactly 3 is affordable.
            GM.tooltipPopup.tooltips[upgradeTalentButton.name] = "You cannot afford that upgrade ya dunce!";

            upgradeCostText.text = cost.ToString("n0");
        }
        else // if can pay for it
        {
            // The empty tooltip replaces any refusal text left from an earlier selection.
            upgradeTalentButton.interactable = true;
            GM.tooltipPopup.tooltips[upgradeTalentButton.name] = "";

            upgradeCostText.text = cost.ToString("n0");
        }
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps (0, 0, 1) as the local position, so the
    /// message appears at the parent slot's origin. The caller receives the new object.
    /// </summary>
    public GameObject GenerateEffectPrefab(Transform parent)
    {
        Vector3 calcPos = new Vector3(0f,0f,1f);
        GameObject m = Instantiate(plusOnePrefab, calcPos, Quaternion.identity);
        m.transform.SetParent(parent,false);

        return m;
    }

    /// <summary>
    /// Returns the first hero in list order whose copy of the talent has a level above zero, or
    /// null when none does or the list is empty. By default only the current adventure party is
    /// searched; passing false searches all the player's heroes.
    /// </summary>
    public Hero GetHeroWithLeveledTalent(int talentID, bool onlyCombatants = true)
    {
        List<Hero> searchHeroes;

        if(onlyCombatants)
        {
            searchHeroes = GM.adventureMgr.adventureParty.heroes;
        }
        else
        {
            searchHeroes = GM.player.heroes;
        }

        foreach (Hero candidate in searchHeroes)
        {
            if(candidate.GetTalent(talentID).level > 0)
            {
                return candidate;
            }
        }

        return null;
    }

    /// <summary>
    /// Redraws each slot from the talent object it already holds, without a TalentDB lookup or
    /// wedge changes. Slots with no talent are skipped.
    /// </summary>
    public void ReloadGrid()
    {
        foreach (TalentSlot slot in talentSlots)
        {
            if (slot.talent != null)
            {
                slot.SetUpTalentSlot(GM, slot.talent, slot.talent.data);
            }
        }
    }

    // saves the position of the scrolling grid
    public void SaveGridPos()
    {
        // Stores a world-space position per hero. DisplayTalentGrid tweens back to it only once
        // talentPosSet is true.
        GM.heroMgr.selectedHero.savedTalentPos = scrollingContent.position;
        GM.heroMgr.selectedHero.talentPosSet = true;
    }

    /// <summary>
    /// Clears the talent and its data but leaves selectedTalentSlot pointing at the old slot, so
    /// the next DisplaySelectedTalent deselects that slot again. UpgradeSelectedTalent needs a new
    /// selection first, since it reads the cleared fields.
    /// </summary>
    public void UnselectTalent()
    {
        CustomFunx.HideObject(previewEffectPanel, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        if (selectedTalentSlot != null) // clears the currently selected talent, if any
        {
            selectedTalentSlot.DeselectTalent();
        }

        selectedTalent   = null;
        selectedData     = null;
        GM.tooltipPopup.tooltips[upgradeTalentButton.name] = "";
    }

    public void UpgradeSelectedTalent()
    {
        // Needs an active selection. The -1 that marks maximum level fails the cost >= 0 test, so
        // such talents are refused before the affordability check. This call also rewrites
        // costAlignmentText.
        int cost = DetermineLevelUpCost(selectedTalent, selectedData);

        if (cost >= 0 && cost <= GM.heroMgr.selectedHero.talentPointsEarned - GM.heroMgr.selectedHero.talentPointsUsed)
        {
            GM.heroMgr.selectedHero.LevelUpTalent(selectedTalent, cost, GM);

            // Refreshes the side panel to the new level and the next cost before the unlock side
            // effects run.
            DisplaySelectedTalent(selectedTalentSlot);

            // unlock classes
            if(selectedData.permanent && selectedTalent.level == selectedData.maxLevel)
            {
                // Only a permanent talent that has just reached maxLevel gets here. Its id maps to
                // a class unlock, using the ClassNames value (22 to 29), or to a stance unlock,
                // using the AttackNames value (4 to 7). Ids not listed have no effect.
                switch (selectedTalent.id)
                {

                    // Brawler & Engineer Classes

                    case 1045: // Brawl: Destructor
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.Destructor, GM);
                        break;

                    case 1042: // Eng: Nano Bot
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.NanoBot, GM);
                        break;


                    // Brawler & Rogue Classes

                    case 3043: // R-Brawl: Assassin
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.Assassin, GM);
                        break;

                    case 3045: // Rog: Troubadour
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.Troubadour, GM);
                        break;


                    // Brawler & Magus Classes

                    case 5044: // M-Brawl: Valkyrie
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.Valkyrie, GM);
                        break;

                    case 5045: // Mag: Prodigy
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.Prodigy, GM);
                        break;


                    // Magus & Rogue Classes

                    case 7045: // Rog: Bard
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.Bard, GM);
                        break;

                    case 7041: // Mag: Enchanter
                        GM.heroMgr.selectedHero.UnlockClass((int)ClassNames.Enchanter, GM);
                        break;



                    // basic attacks
                    case 2030: // M-Brawl: Wisdom Strike
                        // Stances are looked up by the AttackNames value, so this fetches stance 4
                        // and unlocks it.
                        GM.heroMgr.selectedHero.GetStance((int)AttackNames.WisdomStrike).Unlock();
                        break;

                    case 4030: // R-Brawl: Cunning Strike
                        GM.heroMgr.selectedHero.GetStance((int)AttackNames.CunningStrike).Unlock();
                        break;

                    case 6030: // Rog-Mag: Dazzling Strike
                        GM.heroMgr.selectedHero.GetStance((int)AttackNames.DazzlingStrike).Unlock();
                        break;

                    case 8030: // Eng-M: Sorcerous Strike
                        GM.heroMgr.selectedHero.GetStance((int)AttackNames.SorcerousStrike).Unlock();
                        break;

                    default:
                        break;
                }
            }

            
            // Runs after every successful upgrade, whether or not the talent is permanent or
            // maxed. The listed ids trigger a full fortress production recalculation, and 3023
            // makes the inventory recompute its maximum stack sizes.
            switch (selectedTalent.id)
            {
                case 1000: // HP
                case 1011:
                case 1021:
                case 3000:
                case 3013:
                case 3030:
                case 3040:
                case 3050:
                case 3060:
                case 3070:
                case 5000:
                case 7000:
                    GM.fortressMgr.UpdateAllProduction();
                    break;

                case 3023: // Increase Stack Size
                    GM.player.inv.CalculateMaxStackSizes(GM);
                    break;

                default:
                    break;
            }

            // effect text
            GameObject messagePrefab = GenerateEffectPrefab(selectedTalentSlot.transform);
            // The message is created under the upgraded slot, so it appears at that slot's origin
            // before fading.
            messagePrefab.GetComponent<Fade>().StartFade(GM, true, FadeMode.none, 0.25f, 1.5f);

            // CheckUnlocks may unlock nodes and redraw the grid. When it returns true, smaller
            // extra text is appended to the message's existing text.
            if(CheckUnlocks())
            {
                var innerText = messagePrefab.GetComponentInChildren<TextMeshProUGUI>();
                innerText.text = innerText.text + "\n<size=20>unlocked\nnew\ntalents!</size>";
            }

            // Sets up the slot and the panel again after CheckUnlocks, because ReloadGrid inside
            // it may have redrawn this slot as well.
            selectedTalentSlot.SetUpTalentSlot(GM, selectedTalentSlot.talent, selectedTalentSlot.talent.data);
            DisplaySelectedTalent(selectedTalentSlot);
        }

        // Runs even when the upgrade was refused, so the totals stay current.
        UpdateTalentPoints();
    }

    /// <summary>
    /// Makes one pass over the selected hero's talents. It unlocks each talent with a negative
    /// level whose requirements are met and reports whether anything was unlocked; the pass is not
    /// repeated until nothing changes.
    /// </summary>
    public bool CheckUnlocks()
    {
        bool hasUnlocked = false;

        // The loop works on a snapshot, so it is unaffected if the hero's collection changes while
        // talents are being unlocked.
        List<Talent> talents = new List<Talent>();

        foreach (Talent elem in GM.heroMgr.selectedHero.talents)
        {
            talents.Add(elem);
        }

        foreach (Talent talent in talents)
        {
            // Only talents with a negative level are candidates; all others are left alone.
            if(talent.level < 0)
            {
                // The data is loaded before its requirements are read. A talent whose data stays
                // null is never unlocked here.
                talent.LoadTalentData();

                bool unlockable = true;

                if(talent.data != null)
                {
                    int i = 0;
                    // Every required node must reach its paired level. The two lists are matched
                    // by index, and the loop runs to the end rather than stopping at the first
                    // miss.
                    foreach (int id in talent.data.unlockNodeRequired)
                    {
                        if(GM.heroMgr.selectedHero.GetTalent(id).level < talent.data.unlockLevelsRequired[i])
                        {
                            unlockable = false;
                        }
                        i++;
                    }

                    if(unlockable)
                    {
                        bool optionalUnlockMet = false;

                        // An empty option list counts as met; otherwise one option at or above its
                        // paired level is enough. For example, required {1000} at level 3 with
                        // options {1011, 1021} at level 1 unlocks once talent 1000 reaches 3 and
                        // either option reaches 1.
                        if(talent.data.unlockNodeOption.Count == 0)
                        {
                            optionalUnlockMet = true;
                        }
                        else
                        {
                            int j = 0;
                            foreach (int id2 in talent.data.unlockNodeOption)
                            {
                                if (GM.heroMgr.selectedHero.GetTalent(id2).level >= talent.data.unlockLevelsOption[j])
                                {
                                    optionalUnlockMet = true;
                                    break;
                                }
                                j++;
                            }

                        }
                        
                        if(optionalUnlockMet)
                        {
                            talent.Unlock();
                            hasUnlocked = true;
                        }
                        
                    }
                }
            }
        }

        // reload grid if there was an unlock
        if(hasUnlocked)
        {
            // Redraws the slots so the newly unlocked nodes show.
            ReloadGrid();
        }

        return hasUnlocked;
    }

    public void ResetTalentPoints()
    {
        // After the hero's reset, a fresh display reapplies the wedge unlocks, rebuilds the slots,
        // reruns CheckUnlocks and clears the selection.
        GM.heroMgr.selectedHero.ResetAllTalents(GM);

        DisplayTalentGrid(true);
    }

    // returns a multiplier to talent effectiveness based on class alignment
    public double GetTalentEffectiveness(ClassData classData, TalentData talentData)
    {
        // The five multipliers are chosen by distance on a ring of family sets: B, BE, E, RE, R,
        // MR, M, BM. Every branch below returns 1.0 for the same set, 0.8 one step away, 0.7 two
        // steps away, 0.6 three steps away and 0.5 for the opposite set four steps away.
        double identical = 1.0;
        double adjacent = 0.8;
        double partialOpposition = 0.7;
        double pureOpposition = 0.6;
        double doublePureOpp = 0.5;

        // base class has a fixed level of effectiveness
        if(classData.id == 0)
        {
            // Class id 0 gets 0.8 for every wedge, which matches the all-80% tooltips that
            // SetFamilyTooltips sets for it.
            return adjacent;
        }

        // based on the families of the selected class and wedge, find effectiveness

        // determine owned families - loop through class families bits to check if they're in the container
        bool hasAdepts = false;
        // hasAdepts marks the Magus family. These has* flags describe the talent's wedge, and the
        // is* flags below describe the hero's class.
        bool hasBru = false;
        bool hasEng = false;
        bool hasRog = false;

        foreach (ClassFamily talentFamily in talentData.classFamily)
        {
            if (talentFamily == ClassFamily.Brawler)
            {
                hasBru = true;
            }
            else if (talentFamily == ClassFamily.Engineer)
            {
                hasEng = true;
            }
            else if (talentFamily == ClassFamily.Magus)
            {
                hasAdepts = true;
            }
            else if (talentFamily == ClassFamily.Rogue)
            {
                hasRog = true;
            }
        }

        // selected hero families
        bool isBru = false;
        bool isMag = false;
        bool isEng = false;
        bool isRog = false;

        // determine hero families
        foreach (ClassFamily heroFamily in classData.family)
        {
            if (heroFamily == ClassFamily.Brawler)
            {
                isBru = true;
            }
            else if (heroFamily == ClassFamily.Engineer)
            {
                isEng = true;
            }
            else if (heroFamily == ClassFamily.Magus)
            {
                isMag = true;
            }
            else if (heroFamily == ClassFamily.Rogue)
            {
                isRog = true;
            }
        }

        // yikes! just one giant forest of conditional returns

        if (hasBru && !hasAdepts && !hasEng) // B
        {
            // Within each branch the hero checks run in order and the first match wins, so a
            // Brawler-Magus hero scores as BM before any single-family test. For example, a
            // Magus-only talent with a Rogue-only hero hits the M branch's R case for 0.7. A
            // Brawler-Engineer talent with a Magus-Rogue hero hits the BE branch's MR case for
            // 0.5.
            if (isBru && !isMag && !isEng) // B
            {
                return identical;
            }
            else if (isBru && isMag) // BM
            {
                return adjacent;
            }
            else if (isBru && isEng) // BE
            {
                return adjacent;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return partialOpposition;
            }
            else if (isMag && isRog) // MR
            {
                return pureOpposition;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return doublePureOpp;
            }
            else if (isRog && isEng) // RE
            {
                return pureOpposition;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return partialOpposition;
            }
        }
        else if (hasBru && hasAdepts) // BM
        {
            if (isBru && !isMag && !isEng) // B
            {
                return adjacent;
            }
            else if (isBru && isMag) // BM
            {
                return identical;
            }
            else if (isBru && isEng) // BE
            {
                return partialOpposition;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return adjacent;
            }
            else if (isMag && isRog) // MR
            {
                return partialOpposition;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return pureOpposition;
            }
            else if (isRog && isEng) // RE
            {
                return doublePureOpp;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return pureOpposition;
            }
        }
        else if (hasBru && hasEng) // BE
        {
            if (isBru && !isMag && !isEng) // B
            {
                return adjacent;
            }
            else if (isBru && isMag) // BM
            {
                return partialOpposition;
            }
            else if (isBru && isEng) // BE
            {
                return identical;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return pureOpposition;
            }
            else if (isMag && isRog) // MR
            {
                return doublePureOpp;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return pureOpposition;
            }
            else if (isRog && isEng) // RE
            {
                return partialOpposition;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return adjacent;
            }
        }
        else if (hasAdepts && !hasRog && !hasBru) // M
        {
            if (isBru && !isMag && !isEng) // B
            {
                return partialOpposition;
            }
            else if (isBru && isMag) // BM
            {
                return adjacent;
            }
            else if (isBru && isEng) // BE
            {
                return pureOpposition;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return identical;
            }
            else if (isMag && isRog) // MR
            {
                return adjacent;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return partialOpposition;
            }
            else if (isRog && isEng) // RE
            {
                return pureOpposition;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return doublePureOpp;
            }
        }
        else if (hasAdepts && hasRog) // MR
        {
            if (isBru && !isMag && !isEng) // B
            {
                return pureOpposition;
            }
            else if (isBru && isMag) // BM
            {
                return partialOpposition;
            }
            else if (isBru && isEng) // BE
            {
                return doublePureOpp;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return adjacent;
            }
            else if (isMag && isRog) // MR
            {
                return identical;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return adjacent;
            }
            else if (isRog && isEng) // RE
            {
                return partialOpposition;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return pureOpposition;
            }
        }
        else if (hasRog && !hasAdepts && !hasEng) // R
        {
            if (isBru && !isMag && !isEng) // B
            {
                return doublePureOpp;
            }
            else if (isBru && isMag) // BM
            {
                return pureOpposition;
            }
            else if (isBru && isEng) // BE
            {
                return pureOpposition;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return partialOpposition;
            }
            else if (isMag && isRog) // MR
            {
                return adjacent;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return identical;
            }
            else if (isRog && isEng) // RE
            {
                return adjacent;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return partialOpposition;
            }
        }
        else if (hasRog && hasEng) // RE
        {
            if (isBru && !isMag && !isEng) // B
            {
                return pureOpposition;
            }
            else if (isBru && isMag) // BM
            {
                return doublePureOpp;
            }
            else if (isBru && isEng) // BE
            {
                return partialOpposition;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return pureOpposition;
            }
            else if (isMag && isRog) // MR
            {
                return partialOpposition;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return adjacent;
            }
            else if (isRog && isEng) // RE
            {
                return identical;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return adjacent;
            }
        }
        else if (hasEng && !hasRog && !hasBru) // E
        {
            if (isBru && !isMag && !isEng) // B
            {
                return partialOpposition;
            }
            else if (isBru && isMag) // BM
            {
                return pureOpposition;
            }
            else if (isBru && isEng) // BE
            {
                return adjacent;
            }
            else if (isMag && !isRog && !isBru) // M
            {
                return doublePureOpp;
            }
            else if (isMag && isRog) // MR
            {
                return pureOpposition;
            }
            else if (isRog && !isMag && !isEng) // R
            {
                return partialOpposition;
            }
            else if (isRog && isEng) // RE
            {
                return adjacent;
            }
            else if (isEng && !isRog && !isBru) // E
            {
                return identical;
            }
        }

        // Reached when no branch matches, for example when a talent or class lists no families.
        // The result, 0.75, is coloured orange by DetermineLevelUpCost, the same as 0.7.
        return 0.75;


    }

    // display tooltips on how much the family and this hero's classes align
    public void SetFamilyTooltips()
    {
        // The flags come from the hero's current class data and use the same first-match order as
        // GetTalentEffectiveness. Each family image gets the text for the value that method
        // returns for a single-family wedge of that family.
        bool isMag = false;
        bool isBru = false;
        bool isRog = false;
        bool isEng = false;

        // determine hero families
        foreach (ClassFamily heroFamily in GM.heroMgr.selectedHero.currentClassData.family)
        {
            if (heroFamily == ClassFamily.Brawler)
            {
                isBru = true;
            }
            else if (heroFamily == ClassFamily.Engineer)
            {
                isEng = true;
            }
            else if (heroFamily == ClassFamily.Magus)
            {
                isMag = true;
            }
            else if (heroFamily == ClassFamily.Rogue)
            {
                isRog = true;
            }
        }

        // Each string's percentage matches the same-named multiplier in GetTalentEffectiveness, so
        // change them together.
        string identical = "'s class is a purely aligned with this class family. Talent effectiveness in this wedge is 100%";
        string adjacent = "'s class is partially aligned with this class family. Talent effectiveness in this wedge is 80%";
        string partialOpposition = "'s class is adjacent to this class family. Talent effectiveness in this wedge is 70%";
        string pureOpposition = "'s class is partially opposed with this class family. Talent effectiveness in this wedge is 60%";
        string doublePureOpp = "'s class is purely opposed to this class family. Talent effectiveness in this wedge is 50%";


        // Class id 0 gets 80% on all four images and returns early. This check reads
        // currentClass.id, while the flags above come from currentClassData.
        if(GM.heroMgr.selectedHero.currentClass.id == 0)
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            return;
        }


        // The hero's name is prefixed to each string. If no branch matches, for instance for a
        // class with no families, the tooltips keep whatever text they held before.
        if (isBru && !isMag && !isEng) // B
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + identical;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + doublePureOpp;
        }
        else if (isBru && isMag) // BM
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
        }
        else if (isBru && isEng) // BE
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
        }
        else if (isMag && !isRog && !isBru) // M
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + doublePureOpp;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + identical;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
        }
        else if (isMag && isRog) // MR
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
        }
        else if (isRog && !isMag && !isEng) // R
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + doublePureOpp;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + identical;
        }
        else if (isRog && isEng) // RE
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + pureOpposition;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + adjacent;
        }
        else if (isEng && !isRog && !isBru) // E
        {
            GM.tooltipPopup.tooltips[brawlerFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
            GM.tooltipPopup.tooltips[engineerFamily.name] = GM.heroMgr.selectedHero.name + identical;
            GM.tooltipPopup.tooltips[magusFamily.name] = GM.heroMgr.selectedHero.name + doublePureOpp;
            GM.tooltipPopup.tooltips[rogueFamily.name] = GM.heroMgr.selectedHero.name + partialOpposition;
        }
    }

    // the actual cost formula
    public int DetermineLevelUpCost(Talent talent, TalentData data)
    {
        // for no more upgrades
        if (talent.level >= data.maxLevel)
        {
            // -1 marks maximum level, and callers test cost >= 0 or the maxLevel flag before
            // showing it. Returning here also skips the label update below, so costAlignmentText
            // keeps its previous text and colour.
            return -1;
        }

        // The cost is linear in level: firstLvlCost 2 and perLevelCost 3 at current level 4 give 2
        // + 3 × 4 = 14. Effectiveness does not change the price; it only drives the label.
        int cost = data.firstLvlCost + (data.perLevelCost * talent.level);

        double talentEffectiveness = GetTalentEffectiveness(GM.heroMgr.selectedHero.currentClassData, data);

        // The ring values map to colours: 0.5 is red, 0.6 orange-red, 0.7 and the 0.75 fallback
        // orange, 0.8 yellow and 1.0 green.
        if(talentEffectiveness <= 0.55)
        {
            costAlignmentText.color = Color.red;
        }
        else if(talentEffectiveness <= 0.65)
        {
            costAlignmentText.color = Color.orangeRed;
        }
        else if(talentEffectiveness <= 0.75)
        {
            costAlignmentText.color = Color.orange;
        }
        else if(talentEffectiveness <= 0.99)
        {
            costAlignmentText.color = Color.yellow;
        }
        else
        {
            costAlignmentText.color = Color.green;
        }


        if(data.permanent)
        {
            // Permanent talents show no effectiveness percentage, although the colour above is
            // still set.
            costAlignmentText.text = "";
        }
        else
        {
            costAlignmentText.text = DisplayConversions.Percentage(talentEffectiveness) + " talent effectiveness";
        }

        return cost;
    }

    // method for unlocking the first talent of each basic wedge
    public void UnlockInitialTalents(Hero hero)
    {
        // Unlocks the entry node of each of the four base wedges. The hybrid entry nodes between
        // them, 2000 to 8000, come from the research checks in DisplayTalentGrid instead.
        hero.GetTalent(1000).Unlock();

        hero.GetTalent(3000).Unlock();

        hero.GetTalent(5000).Unlock();

        hero.GetTalent(7000).Unlock();
    }

    public void UpdateTalentPoints()
    {
        // The balance goes negative whenever used exceeds earned, and it is shown as is.
        int tokensAvailable = GM.heroMgr.selectedHero.talentPointsEarned - GM.heroMgr.selectedHero.talentPointsUsed;

        pointsAvailableText.text = tokensAvailable.ToString("n0");
        pointsInvestedText.text = GM.heroMgr.selectedHero.talentPointsUsed.ToString("n0");

        if(tokensAvailable < 0)
        {
            negPointsTip.gameObject.SetActive(true);

            // The tooltip shows 1 minus the returned value. If CalcNegPointTalentNerf returned
            // 0.9, it would report 10% less effective.
            double sum = CustomFunx.CalcNegPointTalentNerf(tokensAvailable);

            GM.tooltipPopup.tooltips[negPointsTip.name] = "Due to negative talent points available, all talent bonuses are " + DisplayConversions.Percentage(1f - sum) + " less effective";
        }
        else
        {
            // The tip is hidden again once the balance is zero or positive.
            negPointsTip.gameObject.SetActive(false);
        }

        
    }
}
