/*
 * Drives one quest entry in the UI. LoadQuest binds a quest, fills its images and reward text,
 * then calls UpdateCompletionPercent. That method works out a progress ratio from the inventory or
 * the quest's own counters, and switches the slot between its in-progress, claimable and complete
 * looks. QuickClaim and ShowQuestDetails pass the quest and tier to the quest manager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class QuestSlot : MonoBehaviour
{
    public QuestTier tier;
    public GameManager GM;
    public Quest quest;
    public Image questImage;
    public Image rarityImage;
    public Transform completeImage;
    public TMP_Text rewardText;
    public Slider completionSlider;
    public Transform claimText;

    /// <summary>
    /// Kept between 0 and 1 by UpdateCompletionPercent; QuickClaim only turns a quest in when this
    /// is at least 1.
    /// </summary>
    public float completionPercent;

    public void LoadQuest(Quest questToLoad)
    {
        quest = questToLoad;
        questImage.sprite = quest.GetQuestSprite();
        rarityImage.sprite = CustomFunx.GetRaritySprite(quest.rarity);
        // "n0" gives group separators and no decimals, so 12500 shows as 12,500 in a
        // comma-grouping culture.
        rewardText.text = quest.reward.ToString("n0");
        UpdateCompletionPercent();
    }

    public void QuickClaim()
    {
        if (quest.turnedIn) return;
        if (completionPercent < 1f) return;
        // The manager reads the selection set here, because TurnInQuest takes no arguments.
        GM.questMgr.selectedQuest = quest;
        GM.questMgr.selectedTier = tier;
        GM.questMgr.TurnInQuest();
    }


    public void SetAsClaimable()
    {
        completeImage.gameObject.SetActive(false);
        claimText.gameObject.SetActive(true);
        completionSlider.gameObject.SetActive(true);
        questImage.color = Color.white;
    }

    public void SetAsComplete()
    {
        completeImage.gameObject.SetActive(true);
        claimText.gameObject.SetActive(false);
        completionSlider.gameObject.SetActive(false);
        questImage.color = Color.gray;
    }

    public void SetAsInProgress()
    {
        completeImage.gameObject.SetActive(false);
        claimText.gameObject.SetActive(false);
        completionSlider.gameObject.SetActive(true);
        questImage.color = Color.white;
    }

    public void ShowQuestDetails()
    {
        UpdateCompletionPercent();
        GM.questMgr.ShowQuestDetails(quest, tier);
    }

    public void UpdateCompletionPercent()
    {
        if (quest == null) return;
        // This return keeps the ratios below from dividing by zero; such a slot keeps its previous
        // look and percent.
        if (quest.progressRequired == 0) return; //assume it's a daily login
        if (quest.turnedIn)
        {
            SetAsComplete();
            return;
        }
        Item item; //holder
        switch (quest.type)
        {
            case QuestType.material:
                item = GM.inventoryMgr.GetSpecificItemFromInventory(quest.typeID, ItemType.material);
                if (item == null) completionPercent = 0f;
                else
                {
                    // Holding 15 of 10 required gives 1.5, which is clamped to 1 further down.
                    quest.ApplyProgress(item.quantity);
                    completionPercent = item.quantity / (float)quest.progressRequired;
                }
                break;
            case QuestType.usable:
                item = GM.inventoryMgr.GetSpecificItemFromInventory(quest.typeID, ItemType.item);
                if (item == null) completionPercent = 0f;
                else
                {
                    quest.ApplyProgress(item.quantity);
                    completionPercent = item.quantity / (float)quest.progressRequired;
                }
                break;
            case QuestType.brew:
            case QuestType.distill:
                // The division happens before the float cast. Values above 0.995 snap to 1, so a
                // ratio just short of full still reaches the claimable state.
                completionPercent = (float)(quest.currentProgress / quest.progressRequired);
                if (completionPercent > 0.995) completionPercent = 1;
                break;
            case QuestType.equipment:
                // Equipment quests are all or nothing: owning a piece with this id and rarity
                // counts as full progress.
                if (GM.inventoryMgr.GetEquipmentFromInventory(quest.typeID, quest.rarity) == null) completionPercent = 0f;
                else completionPercent = 1f;
                break;
            default:
                completionPercent = (float)(quest.currentProgress / quest.progressRequired);
                break;
        }
        if (completionPercent > 1f) completionPercent = 1f;
        completionSlider.value = completionPercent;
        // Exact equality works here because any overshoot was set to exactly 1f just above.
        if (completionPercent == 1f)
        {
            SetAsClaimable();
        }
        else
        {
            SetAsInProgress();
        }
    }
}
