/*
 * Drives the marketplace's quest tab. It fills the daily, weekly and monthly quest slots from the
 * player's quester lists, shows a details panel for the chosen quest, and handles claiming,
 * flushing and buying quest upgrades with quest crests. While the game runs and the quest feature
 * is unlocked, FixedUpdate builds up two timers and Update acts on them. About once per real
 * second it advances flush regeneration and, when the quest store is open, refreshes the
 * countdowns and slot percentages; about once per real minute it rescans every slot to raise or
 * clear the claimable-quest alert. ShowQuestDetails stores selectedQuest and selectedTier, which
 * FlushQuest, TurnInQuest and LockQuestEquipment then act on, so it has to run before them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class QuestMgr : MonoBehaviour
{

    public GameManager GM;

    
    public GameFeature questFeature;
    /// <summary>
    /// Assigned by ShowQuestDetails together with selectedTier; the flush, claim and lock actions
    /// all work on whatever quest was last opened in the details panel.
    /// </summary>
    public Quest selectedQuest;
    public QuestTier selectedTier;
    public Transform questDetailsPanel;

    [Header("Header Stuff")]
    public Slider questXpBar;
    public TMP_Text questXpText;
    public TMP_Text questLevelText;
    public Resource questCrests;
    public TMP_Text questerChat;
    public Transform resetQuestsButton;

    [Header("Reset Text")]
    public TMP_Text dailyResetText;
    public TMP_Text weeklyResetText;
    public TMP_Text monthlyResetText;
    public TMP_Text flushRegenText;
    public TMP_Text flushAmountText;

    [Header("Slots")]
    public Transform dailySlotBox;
    public QuestSlot[] dailyQuestSlot;
    public Transform weeklySlotBox;
    public QuestSlot[] weeklyQuestSlot;
    public Transform monthlySlotBox;
    public QuestSlot[] monthlyQuestSlot;

    [Header("Details Panel")]
    public Image detailsImage;
    public Image detailsRarityImage;
    public Image completeImage;
    public TMP_Text detailsRewardsText;
    public TMP_Text detailsDescText;
    public TMP_Text detailsProgressText;
    public Button claimButton;
    public Button flushButton;
    public InventorySlot questItemSlot;

    [Header("Upgrade Panel")]
    public Transform upgradePanel;
    public Transform upgradeSlotBox;
    /// <summary>
    /// Collected in Awake from the upgrade slot box; its length is the page size used for upgrade
    /// paging, so SetupOnStartup must run after Awake.
    /// </summary>
    QuestUpgradeSlot[] questUpgradeSlots;
    public TMP_Text upgradePageText;
    /// <summary>
    /// Zero-based; ChangeUpgradePage keeps it between 0 and totalUpgradePages inclusive, wrapping
    /// at either end.
    /// </summary>
    public int currentUpgradePage;
    public int totalUpgradePages;




    /// <summary>
    /// Update compares tickTime against this period multiplied by game speed, while the completion
    /// check uses the unscaled 60-second period below.
    /// </summary>
    readonly private float tickPeriod = 1f;
    readonly private float completionCheckTickPeriod = 60f;
    public float tickTime;// tracks time elapsed since last run of fixed update
    public float completionChecktickTime;// tracks time elapsed since last run of fixed update


    /// <summary>
    /// Whole days left after the current day, set by UpdateTimeUntilResets and added on top of the
    /// daily countdown in UpdateTimers.
    /// </summary>
    private float daysUntilNextWeek;
    private float daysUntilNextMonth;



    void Awake()
    {
        // Slot arrays are gathered once from child components, so slot order follows the hierarchy
        // under each box and LoadQuests fills them in that order.
        dailyQuestSlot = dailySlotBox.GetComponentsInChildren<QuestSlot>();
        weeklyQuestSlot = weeklySlotBox.GetComponentsInChildren<QuestSlot>();
        monthlyQuestSlot = monthlySlotBox.GetComponentsInChildren<QuestSlot>();
        questUpgradeSlots = upgradeSlotBox.GetComponentsInChildren<QuestUpgradeSlot>();

    }
    void Start()
    {
        questerChat.text = "Greetings, I am Quester and this is my Fest.  What is a Fest?  Good question!  Complete my quests to earn quest crests and spend those crests on upgrades and unlocking neat stuff!";
    }

    private void FixedUpdate()
    {
        // Both timers freeze while the game is paused or the quest feature is locked; Update still
        // runs, but its thresholds are not reached.
        if (GM.gameIsRunning == false)
        {
            return;
        }
        if (questFeature.unlocked == false)
        {
            return;
        }

        // tickTime is scaled by game speed and so is its threshold in Update, so at speed 3 it
        // reaches 3 after about one real second and hands those 3 game seconds to
        // TimeTowardsFlush; completionChecktickTime stays in real seconds.
        tickTime += Time.fixedDeltaTime * GM.gameSpeed;
        completionChecktickTime += Time.fixedDeltaTime;
    }

    // Update is called once per frame
    // was written up to ensure quests would update even if the tab is not actively selected.
    void Update()
    {
        // this section ticks quests each in game time frame.  not the awake, fixed, normal update cycles.
        if (tickTime > tickPeriod * GM.gameSpeed)
        {
            // Flush regeneration advances on every tick, even when the quest tab is not on screen.
            GM.player.quester.TimeTowardsFlush(tickTime, GM);


            // UI text is refreshed only while the marketplace tab is current and its open store is
            // quests, so hidden panels are not redrawn.
            if (GM.currentTab == GM.marketplaceGroup && GM.marketplaceMgr.openStore == Feature.quests)
            {
                UpdateTimers();
                foreach (QuestSlot slot in dailyQuestSlot)
                {
                    slot.UpdateCompletionPercent();
                }
                foreach (QuestSlot slot in weeklyQuestSlot)
                {
                    slot.UpdateCompletionPercent();
                }
                foreach (QuestSlot slot in monthlyQuestSlot)
                {
                    slot.UpdateCompletionPercent();
                }

            }
            // Reset to zero rather than reduced by the period, so any time past the threshold is
            // dropped.
            tickTime = 0;
        }
        // Runs after 60 real seconds of accumulated fixed time; TurnInQuest primes this timer to
        // 59.8 so the check runs right after a claim.
        if(completionChecktickTime > completionCheckTickPeriod)
        {
            CheckForNotification();
            completionChecktickTime = 0;
        }

    }


    public void SetupOnStartup()
    {
        // The day offsets are computed first so that the first UpdateTimers call has them; the
        // feature and crest references cached next are used by almost every later method.
        UpdateTimeUntilResets();
        questFeature = GM.player.GetFeature(Feature.quests);
        questCrests = GM.player.GetResource(ResourceType.QuestCrest);
        // Floor division gives the highest zero-based page index: 25 upgrades over 10 slots gives
        // floor(2.5) = 2, so pages 0, 1 and 2 exist.
        totalUpgradePages = Convert.ToInt32(Math.Floor((float)QuestUpgradeData.GetQuestUpgradeList().Count / (float)questUpgradeSlots.Length));


        GM.GetGlobalModValue(GlobalModTypes.questFlushRegenSpeed);

    }

    public void ActivateTab()
    {

        // Countdowns here use the day offsets from the previous UpdateTimeUntilResets call, which
        // is refreshed a few lines later.
        UpdateTimers();
        // Convert.ToInt32 rounds any fractional crest amount to the nearest whole number, and the
        // result is stored back into the resource.
        questCrests.amount = Convert.ToInt32(questCrests.amount);
        // LoadQuests rebuilds every slot from the quester's lists, so callers that change those
        // lists re-run ActivateTab to redraw.
        LoadQuests();
        UpdateXpBar();
        flushAmountText.text = GM.player.quester.flushes.ToString();
        // Opening the tab clears alert 1 only; the claimable-quest alert 0 is set and cleared by
        // CheckForNotification.
        questFeature.ClearAlert(1);

        UpdateTimeUntilResets();

        // The reset button's visibility follows the cheat setting each time the tab opens.
        if (GM.player.settings.IsEnabled(SettingType.cheatsEnabled))
        {
            resetQuestsButton.gameObject.SetActive(true);
        }
        else
        {
            resetQuestsButton.gameObject.SetActive(false);
        }

        GM.GetGlobalModValue(GlobalModTypes.questFlushRegenSpeed);
    }

    public void ChangeUpgradePage(int direction)
    {
        // Any positive direction moves forward and zero or negative moves back; with
        // totalUpgradePages 2, forward from 2 wraps to 0 and back from 0 wraps to 2.
        if (direction > 0)
        {
            if (currentUpgradePage == totalUpgradePages)
            {
                currentUpgradePage = 0;
            }
            else
            {
                currentUpgradePage++;
            }
        }
        else
        {
            if (currentUpgradePage == 0)
            {
                currentUpgradePage = totalUpgradePages;
            }
            else
            {
                currentUpgradePage--;
            }

        }
        ShowUpgradePanel();
    }

    /// <summary>
    /// Scans every slot in all three tiers, refreshing each percentage first, and returns true if
    /// any slot is at 100 percent or more and not yet turned in; the same result sets or clears
    /// alert 0.
    /// </summary>
    public bool CheckForNotification()
    {
        bool atLeastOneComplete = false;
        foreach(QuestSlot slot in dailyQuestSlot)
        {
            slot.UpdateCompletionPercent();
            if(slot.completionPercent >= 1 && slot.quest.turnedIn == false)
            {
                atLeastOneComplete = true;
            }
        }
        foreach(QuestSlot slot in weeklyQuestSlot)
        {
            slot.UpdateCompletionPercent();
            if(slot.completionPercent >= 1 && slot.quest.turnedIn == false)
            {
                atLeastOneComplete = true;
            }
        }
        foreach(QuestSlot slot in monthlyQuestSlot)
        {
            slot.UpdateCompletionPercent();
            if(slot.completionPercent >= 1 && slot.quest.turnedIn == false)
            {
                atLeastOneComplete = true;
            }
        }

        // if complete quest found, give alert.  Else, clear alert.
        if (atLeastOneComplete)
        {
            questFeature.AddAlert(0, "You have a quest that can be claimed!");
            // The marketplace menu entry is flagged as well, since the quest store is reached
            // through that tab.
            GM.menuController.SetAlert(Feature.marketplace, 8);
        }
        else
        {
            questFeature.ClearAlert(0);
        }

        return atLeastOneComplete;
    }

    public void FlushQuest()
    {
        // With no flushes left nothing happens; ShowQuestDetails also disables the flush button in
        // that case.
        if (GM.player.quester.flushes < 1)
        {
            return;
        }
        // The flush is spent first, then the selected quest is removed from its tier's list by
        // reference before GenerateQuest is asked for a new quest in the same tier.
        GM.player.quester.flushes--;

        switch(selectedTier)
        {
            case QuestTier.daily:
                GM.player.quester.dailyQuests.Remove(selectedQuest);
                break;
            case QuestTier.weekly:
                GM.player.quester.weeklyQuests.Remove(selectedQuest);
                break;
            case QuestTier.monthly:
                GM.player.quester.monthlyQuests.Remove(selectedQuest);
                break;
        }

        GM.player.quester.GenerateQuest(selectedTier, GM);
        // Hiding the panel and re-running ActivateTab redraws the slots and the flush count from
        // the updated lists.
        HideQuestDetails();
        ActivateTab();




    }

    public void HideQuestDetails()
    {
        // Restores the default greeting, replacing the line set by ShowQuestDetails.
        CustomFunx.HideObject(questDetailsPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        questerChat.text = "Greetings, I am Quester and this is my Fest.  Complete my quests to earn quest crests and spend those crests on upgrades and unlocking neat stuff!";
    }

    public void HideUpgradePanel()
    {
        CustomFunx.HideObject(upgradePanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));
        questerChat.text = "Greetings, I am Quester and this is my Fest.  Complete my quests to earn quest crests and spend those crests on upgrades and unlocking neat stuff!";

    }

    public void LoadQuests()
    {
        // The lists are populated first so that the slot loops below see their current contents.
        GM.player.quester.PopulateQuests(GM);


        // Each tier fills slots in list order, stops when slots run out, then hides the rest; 3
        // daily quests with 5 slots show slots 0 to 2 and hide 3 and 4, and quests beyond the slot
        // count are not shown.
        int i = 0;
        foreach (Quest quest in GM.player.quester.dailyQuests)
        {
            if(i >= dailyQuestSlot.Length)
            {
                break;
            }
            dailyQuestSlot[i].gameObject.SetActive(true);
            dailyQuestSlot[i].LoadQuest(quest);
            i++;
        }
        for(; i < dailyQuestSlot.Length; i++)
        {
            dailyQuestSlot[i].gameObject.SetActive(false);
        }
        i = 0;
        foreach (Quest quest in GM.player.quester.weeklyQuests)
        {
            if (i >= weeklyQuestSlot.Length)
            {
                break;
            }
            weeklyQuestSlot[i].gameObject.SetActive(true);
            weeklyQuestSlot[i].LoadQuest(quest);
            i++;
        }
        for (; i < weeklyQuestSlot.Length; i++)
        {
            weeklyQuestSlot[i].gameObject.SetActive(false);
        }
        i = 0;
        foreach (Quest quest in GM.player.quester.monthlyQuests)
        {
            if (i >= monthlyQuestSlot.Length)
            {
                break;
            }
            monthlyQuestSlot[i].gameObject.SetActive(true);
            monthlyQuestSlot[i].LoadQuest(quest);
            i++;
        }
        for (; i < monthlyQuestSlot.Length; i++)
        {
            monthlyQuestSlot[i].gameObject.SetActive(false);
        }
    }

    public void LockQuestEquipment()
    {
        // Locks the displayed equipment and clears the slot, then redraws the details so the
        // progress and the item slot come from a fresh inventory lookup for the same quest.
        questItemSlot.item.locked = true;
        questItemSlot.ClearSlot();
        ShowQuestDetails(selectedQuest, selectedTier);
    }

    public void ResetAllQuests()
    {
        // Resets all three tiers before the slots are redrawn; no flush or crest is spent here.
        GM.player.quester.ResetDailyQuests(GM);
        GM.player.quester.ResetMonthlyQuests(GM);
        GM.player.quester.ResetWeeklyQuests(GM);

        LoadQuests();
    }

    public void ShowQuestDetails(Quest quest, QuestTier tier)
    {
        questerChat.text = "Oooooh, nice quest there, I am quite proud of that one.  You should complete it!";
        CustomFunx.ShowObject(questDetailsPanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        // These two fields are what FlushQuest, TurnInQuest and LockQuestEquipment act on
        // afterwards.
        selectedQuest = quest;
        selectedTier = tier;

        detailsImage.sprite = quest.GetQuestSprite();
        detailsRarityImage.sprite = CustomFunx.GetRaritySprite(selectedQuest.rarity);
        detailsDescText.text = quest.GetLongDescription() + "\n\n" + quest.GetQuestDescription(GM);
        detailsRewardsText.text = quest.reward.ToString("n0");


        // The item slot starts hidden and is shown again only for an equipment quest with a
        // matching item in the inventory.
        questItemSlot.gameObject.SetActive(false);
        // item display logic
        switch(quest.type)
        {
            case QuestType.material:
            case QuestType.usable:
                // Material and usable quests show held progress against the requirement rounded
                // up, so 4 held against 4.2 displays as "4 of 5".
                string amount = quest.currentProgress.ToString("n0");
                detailsProgressText.text = amount + " of " + Math.Ceiling(quest.progressRequired).ToString("n0");
                break;
            case QuestType.equipment:
                Item quest_item = GM.inventoryMgr.GetEquipmentFromInventory(quest.typeID, quest.rarity);
                if (quest_item != null)
                {
                    // A matching item sets the quest's stored progress to 1, so the claim check
                    // further down enables claiming.
                    quest.currentProgress = 1;
                    detailsProgressText.text = "1 of 1";
                    questItemSlot.gameObject.SetActive(true);
                    questItemSlot.AddItem(quest_item, false);
                    // This hint is shown only while it is not completed, and it is marked complete
                    // right after being shown.
                    Hint hint = GM.player.GetHint(156782);
                    if(hint.completed == false)
                    {
                        GM.GenHintBox(ArrowDir.left, 71, -201, "This is the equipment that will be turned in for this quest.  By default, quests select the lowest rarity that matches the requirement.", "Look\nHere", 2300);
                        hint.CompleteHint();
                    }
                }
                else
                {
                    detailsProgressText.text = "0 of 1";
                }
                
                break;
            case QuestType.blessed:
            case QuestType.delay:
            case QuestType.storage:
                // These quest types track time, so both progress values are formatted as
                // day/hour/minute/second durations.
                detailsProgressText.text = DisplayConversions.FormatTime_D_H_M_S((float)quest.currentProgress, 3) + " of " + DisplayConversions.FormatTime_D_H_M_S((float)quest.progressRequired, 3);
                break;
            default:
                // Other quest types clamp stored progress to the requirement, which changes the
                // quest object itself and not just the text.
                if (quest.currentProgress > quest.progressRequired)
                {
                    quest.currentProgress = quest.progressRequired;
                }
                detailsProgressText.text = quest.currentProgress.ToString("n0") + " of " + Math.Ceiling(quest.progressRequired).ToString("n0");
                break;

        }

        

        // A turned-in quest shows the complete marker and hides both buttons, returning before the
        // button states below are set.
        if (quest.turnedIn)
        {

            completeImage.gameObject.SetActive(true);
            claimButton.gameObject.SetActive(false);
            flushButton.gameObject.SetActive(false);
            return;
        }

        completeImage.gameObject.SetActive(false);
        claimButton.gameObject.SetActive(true);
        flushButton.gameObject.SetActive(true);

        if(GM.player.quester.flushes <= 0)
        {
            flushButton.interactable = false;
        }
        else
        {
            flushButton.interactable = true;
        }

        // Claim is enabled once progress reaches the requirement; TurnInQuest still rechecks the
        // inventory for material, usable and equipment quests.
        if (quest.currentProgress >= quest.progressRequired)
        {
            claimButton.interactable = true;
        }
        else
        {
            claimButton.interactable = false;
        }

    }

    public void ShowUpgradePanel()
    {
        questerChat.text = "Look at all these awesome upgrades!  Don't you wonder how I am able to offer them?  Me too!  You better buy them before we figure out it isn't possible for me to have them!";
        CustomFunx.ShowObject(upgradePanel.gameObject, 0.5f, GM.player.settings.IsEnabled(SettingType.leanTween));

        // Pages are stored from zero but shown from one.
        upgradePageText.text = "Page # " + (currentUpgradePage + 1).ToString();


        // Entries before the current page are skipped: with 10 slots on page 2, entries 0 to 19
        // are passed over and 20 to 29 load into slots 0 to 9; slots left over on a short last
        // page are emptied.
        int slotsToSkip = currentUpgradePage * questUpgradeSlots.Length;
        int slotCounter = 0;
        int slotIter = 0;
        List<int> questUpgradeList = QuestUpgradeData.GetQuestUpgradeList();
        foreach(int key in questUpgradeList)
        {
            if(slotCounter >= questUpgradeSlots.Length)
            {
                break;
            }
            if(slotIter >= slotsToSkip)
            {
                questUpgradeSlots[slotCounter].LoadSlot(GM.player.quester.GetQuestUpgrade(key), QuestUpgradeData.GetQuestUpgradeData(key));

                slotCounter++;
            }
            slotIter++;
        }
        for(; slotCounter < questUpgradeSlots.Length; slotCounter++)
        {
            questUpgradeSlots[slotCounter].EmptySlot();
        }
    }

    public void TurnInQuest()
    {
        // Claiming is ignored for a quest already turned in.
        if(selectedQuest.turnedIn)
        {
            return;
        }
        // all materials and usables follow here
        if (selectedQuest.type == QuestType.material || selectedQuest.type == QuestType.usable)
        {
            // The required amount is rounded up into an item stack that serves as the cost check
            // and for the destroy call; a shortfall disables the claim button and returns before
            // anything is taken.
            Item temp = new Item(selectedQuest.typeID, Convert.ToInt32(Math.Ceiling(selectedQuest.progressRequired)));
            // verify player has enough resources to pay cost.
            if (GM.player.CanAffordItem(temp, GM) == false)
            {
                GM.PopUpBox("Insufficient Items", "You don't have enough of those to claim that quest!  " + RandGen.GetRejection(), 3, Feature.quests, "Icons/UI/exclamation", null);
                claimButton.interactable = false;
                return;
            }
            if (selectedQuest.type == QuestType.usable)
            {
                GM.inventoryMgr.DestroyConsumable(temp.id, temp.quantity, Feature.quests);
            }
            if (selectedQuest.type == QuestType.material)
            {
                GM.inventoryMgr.DestroyMaterial(temp.id, temp.quantity, Feature.quests);
            }
        }
        // all equipments follow here
        else if (selectedQuest.type == QuestType.equipment)
        {
            // Uses the same lookup, with the same arguments, as ShowQuestDetails; if nothing
            // matches, the button is disabled and nothing is removed.
            Item temp = GM.inventoryMgr.GetEquipmentFromInventory(selectedQuest.typeID, selectedQuest.rarity);
            if (temp == null)
            {
                GM.PopUpBox("Insufficient Items", "You don't have a piece of equipment that fulfills this quest!  " + RandGen.GetRejection(), 3, Feature.quests, "Icons/UI/exclamation", null);
                claimButton.interactable = false;
                return;
            }
            else
            {
                GM.inventoryMgr.RemoveItem(temp, false);
            }
        }
       

        double bonusReward = 0;
        // The bonus chance is 1 - 1/modifier: a modifier of 1 gives 0, 1.25 gives 0.2 and 2 gives
        // 0.5; a successful roll adds one crest to the reward.
        double randomNum = 1 - (1 / GM.GetGlobalModValue(GlobalModTypes.questExtraRewardsChance));
        if (CustomFunx.GetRandomNumber(0, 1) < randomNum)
        {
            bonusReward = 1;
            
        }

        HideQuestDetails();
        GM.player.GainResource(ResourceType.QuestCrest, selectedQuest.reward + bonusReward, GM, false, false);
        GM.player.quester.metrics.UpdateMetric(MetricType.completions, 1);

        // Quest feature XP is 100 per crest of base reward, so a 3-crest quest grants 300 XP; the
        // bonus crest adds none.
        GM.questMgr.questFeature.GainXP(selectedQuest.reward * 100, GM, null);
        // Marked as turned in before the counting below, so this claim is included in the total.
        selectedQuest.turnedIn = true;

        // check achievement for completion
        int turnedInTotal = 0;
        int questTotal = 0;
        foreach (Quest quest in GM.player.quester.dailyQuests)
        {
            questTotal++;
            if (quest.turnedIn)
            {
                turnedInTotal++;
            }

        }
        foreach (Quest quest in GM.player.quester.weeklyQuests)
        {
            questTotal++;
            if (quest.turnedIn)
            {
                turnedInTotal++;
            }
        }
        foreach (Quest quest in GM.player.quester.monthlyQuests)
        {
            questTotal++;
            if (quest.turnedIn)
            {
                turnedInTotal++;
            }
        }
        // Achievement 252 is checked only when every quest in all three tiers is turned in, and it
        // is passed the total count.
        if(questTotal == turnedInTotal)
        {
            GM.cheevMgr.CheckCheevProgress(252, questTotal);
        }


        // check if roll to generate new replacement quest
        double genChance = 1 - (1 / GM.GetGlobalModValue(GlobalModTypes.questNewGenChance));
        // The replacement chance follows the same 1 - 1/modifier rule as the bonus; on success the
        // claimed quest is removed from its tier and GenerateQuest is asked for a new one in that
        // tier.
        if (CustomFunx.GetRandomNumberNonScum(GM, 0, 1) < genChance)
        {
            switch (selectedTier)
            {
                case QuestTier.daily:
                    GM.player.quester.dailyQuests.Remove(selectedQuest);
                    GM.player.quester.GenerateQuest(QuestTier.daily, GM);
                    break;
                case QuestTier.weekly:
                    GM.player.quester.weeklyQuests.Remove(selectedQuest);
                    GM.player.quester.GenerateQuest(QuestTier.weekly, GM);
                    break;
                case QuestTier.monthly:
                    GM.player.quester.monthlyQuests.Remove(selectedQuest);
                    GM.player.quester.GenerateQuest(QuestTier.monthly, GM);
                    break;
            }
            // Show pop up that the quest was instantly regenerated.
            GM.PopUpMessage("That completed quest was insto-regenerated into a new quest!");
        }

        // ActivateTab redraws the slots, the XP bar and the flush count after the changes above.
        ActivateTab();
        // Priming the timer to 59.8 makes the claimable-quest alert re-evaluate after about 0.2
        // seconds of fixed time instead of up to a minute later.
        completionChecktickTime = 59.8f;
        GM.cheevMgr.CheckCheevProgress(250, 0);
    }

    public void UpdateTimers()
    {       
        // Seconds until the next day boundary, plus 300; when gameEpochTime is one hour into epoch
        // day d, (d+1)*86400 - gameEpochTime is 82800, shown as 83100.
        float timeUntilNextDailyReset = (float)(((GM.currentEpochDay + 1) * 24 * 60 * 60) - GM.gameEpochTime + 300);// where 300 is the default execution time buffer.  since epoch is daily based.  epoch day + 1 represents the next day in epochtime.
        // Weekly and monthly countdowns add whole days from UpdateTimeUntilResets on top of the
        // daily countdown, so they always land on a daily reset.
        float timeUntilNextWeeklyReset = timeUntilNextDailyReset + (daysUntilNextWeek * 24 * 60 * 60);
        float timeUntilNextMonthlyReset = timeUntilNextDailyReset + (daysUntilNextMonth * 24 * 60 * 60);
        dailyResetText.text = DisplayConversions.FormatTime_D_H_M_S(timeUntilNextDailyReset, 2);
        weeklyResetText.text = DisplayConversions.FormatTime_D_H_M_S(timeUntilNextWeeklyReset, 2);
        monthlyResetText.text = DisplayConversions.FormatTime_D_H_M_S(timeUntilNextMonthlyReset, 2);


        flushRegenText.text = DisplayConversions.FormatTime_D_H_M_S(GM.player.quester.GetEffectiveFlushTime(GM), 2);
    }

    public void UpdateTimeUntilResets()
    {
        // FromUnixTimeSeconds returns a UTC offset, so the weekday and day of month below are UTC
        // values.
        DateTimeOffset timeStamp = DateTimeOffset.FromUnixTimeSeconds((long)GM.gameEpochTime);
        // DayOfWeek runs from Sunday 0 to Saturday 6, so Saturday gives 0 extra days and Sunday
        // gives 6; the weekly reset falls at the start of Sunday.
        daysUntilNextWeek = 6 - ((int)timeStamp.DayOfWeek);
        // Days left in the month after today: April 28 gives 30 - 28 = 2, and the last day gives
        // 0, so the monthly reset falls at the start of the next month.
        daysUntilNextMonth = DateTime.DaysInMonth(timeStamp.Year, timeStamp.Month) - timeStamp.Day;
    }

    public void UpdateXpBar()
    {
        questXpBar.value = questFeature.GetXpPercentage();
        questXpText.text = questFeature.GetXpString();
        questLevelText.text = questFeature.level.ToString("n0");
    }
    public void UpgradeUpgrade(QuestUpgrade upg, QuestUpgradeData data)
    {
        // The crest total must cover the full cost; when it does, the crests are spent, the
        // upgrade is levelled up and the page is redrawn.
        double cost = upg.GetUpgradeCost(data);
        if (questCrests.amount >= cost)
        {
            questCrests.Spend(cost);
            upg.LevelUp(data, GM);
            ShowUpgradePanel();
        }
        else
        {
            GM.PopUpBox("You Can't Afford That", "You don't have enough crests for that upgrade!  " + RandGen.GetRejection(), 3, Feature.quests, "Icons/UI/exclamation", null);
        }
    }


}
