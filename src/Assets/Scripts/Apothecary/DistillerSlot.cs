/*
 * Shows one apothecary distiller and advances its distilling each tick. LoadDistiller stores the
 * Distiller, and UpdateDistillerSlot turns its item IDs and quantities into a state: hidden when
 * locked, ready to load when empty, ready to collect when the source is used up, or distilling.
 * Distill turns elapsed time into source items consumed, hands them to the distiller and to quest
 * progress, then refreshes the display. The distilling and concentrating flags are set by
 * UpdateDistillerSlot and SetConcrentrateDiluteLabel, so the slot must be updated before Distill
 * can do any work.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DistillerSlot : MonoBehaviour
{
    public GameManager GM;
    public Transform distillerSlot;
    public Distiller distiller;
    public bool distilling;
    public bool concentrating;

    public InventorySlot distillingSourceSlot;
    public InventorySlot distillingTargetSlot;
    public Button sentToInventoryButton;
    public Button sendToStorageButton;
    public TextMeshProUGUI distillingFunctionLabel;
    public TextMeshProUGUI durationLeftText;
    public Transform collectButtonPanel;
    public Wiggle wiggle;


    /// <summary>
    /// Clears distilling before handing off to the apothecary manager, so a tick arriving
    /// mid-collection does nothing; the level passed comes from the source slot's item, and the
    /// slot is then rebuilt from whatever the distiller holds afterwards.
    /// </summary>
    public void CollectItemFromDistiller(string toWhere)
    {
        distilling = false;

        GM.apothecaryMgr.CollectItemFromDistiller(distiller, distillingSourceSlot.item.GetData().level, toWhere);
        
        UpdateDistillerSlot();
    }
    /// <summary>
    /// Returns false without touching the distiller unless the slot is distilling; otherwise
    /// returns true after converting the time.
    /// </summary>
    public bool Distill(float duration)
    {
        if (!distilling)
        {
            return false;
        }

        float baseDistillTimePerItem = CustomFunx.CalcDistillingTime(distiller.sourceItemData.level, concentrating, GM.apothecaryMgr.apothecaryDistillSpeedBonus);

        // Fractional items are allowed: with 10 s per item and a 25 s duration this is 2.5, capped
        // at the remaining source quantity, so 2 left means only 2 are processed.
        double itemsToDistill = duration / baseDistillTimePerItem;
        if (itemsToDistill > distiller.sourceItemQty)
        {
            itemsToDistill = distiller.sourceItemQty;
        }

        double distilledAmount = CustomFunx.CalcDistillingConversionAmount(itemsToDistill, concentrating, GM.apothecaryMgr.apothecaryDistillEffBonus);

        distiller.Distill(itemsToDistill, distilledAmount);

        GM.player.quester.ApplyQuestProgress(QuestType.distill, distilledAmount);

        // A finished batch rebuilds the whole slot so it switches to the collect state; an
        // unfinished one only refreshes the countdown and the shown counts.
        if (distiller.sourceItemQty == 0)
        {
            UpdateDistillerSlot();
            
            GM.PopUpBox("Distilling Complete!", "One of your distillers and completed distilling what it was distilling!  Go collect your items!", 2, Feature.apothecary, "icons/UI/apothecary/distiller");
        }
        else
        {
            UpdateDurationRemaining(GM.apothecaryMgr.apothecaryDistillSpeedBonus);
            UpdateQuantities();
        }
        return true;
    }
    public void LoadDistiller(Distiller distiller)
    {
        this.distiller = distiller;
        UpdateDistillerSlot();
    }
    /// <summary>
    /// Direction is chosen by comparing item IDs: a source ID above the target ID means diluting,
    /// otherwise concentrating. Only the in-progress branch updates the concentrating flag that
    /// Distill and UpdateDurationRemaining read. The finished branch shows "Complete!", and other
    /// states leave both texts as they were.
    /// </summary>
    public void SetConcrentrateDiluteLabel()
    {
        if (distiller.sourceItemQty == 0 && distiller.targetItemID == 0)
        {
            distillingFunctionLabel.text = "";
            durationLeftText.text = "";
        }
        else if (distiller.sourceItemQty == 0 && distiller.targetItemQty > 0)
        {
            if (distiller.sourceItemID > distiller.targetItemID)
            {
                distillingFunctionLabel.text = "Diluting";
            }
            else
            {
                distillingFunctionLabel.text = "Concentrating";
            }
            durationLeftText.text = "Complete!";
        }
        else if (distiller.sourceItemQty > 0 && distiller.targetItemID > 0)
        {
            if (distiller.sourceItemID > distiller.targetItemID)
            {
                distillingFunctionLabel.text = "Diluting";
                concentrating = false;
            }
            else
            {
                distillingFunctionLabel.text = "Concentrating";
                concentrating = true;
            }
        }
    }
    public void SetupReadyToCollect()
    {
        collectButtonPanel.gameObject.SetActive(true);
    }
    public void SetupReadyToLoad()
    {
        distillingSourceSlot.gameObject.SetActive(false);
        distillingTargetSlot.gameObject.SetActive(false);
        collectButtonPanel.gameObject.SetActive(false);
        distillingFunctionLabel.text = "";
        durationLeftText.text = "";
    }
    /// <summary>
    /// A locked distiller hides the whole slot and skips everything else. If no state branch
    /// matches, for instance both quantities are zero while IDs are still set, distilling and the
    /// collect panel keep their previous values.
    /// </summary>
    public void UpdateDistillerSlot()
    {
        if (distiller.unlocked == false)
        {
            distillerSlot.gameObject.SetActive(false);
            return;
        }
        else
        {
            distillerSlot.gameObject.SetActive(true);
        }

        if (distiller.sourceItemID > 0)
        {
            distillingSourceSlot.gameObject.SetActive(true);
            distillingSourceSlot.AddDistillerItem(distiller.sourceItemData);
            distillingSourceSlot.UpdateQuantity(Convert.ToInt32(distiller.sourceItemQty));
        }
        if (distiller.targetItemID > 0)
        {
            distillingTargetSlot.gameObject.SetActive(true);
            distillingTargetSlot.AddDistillerItem(distiller.targetItemData);
            distillingSourceSlot.UpdateQuantity(Convert.ToInt32(distiller.targetItemQty));
        }

        if (distiller.sourceItemID == 0 && distiller.targetItemID == 0)
        {
            SetupReadyToLoad();
            distilling = false;
        }
        else if (distiller.sourceItemQty == 0 && distiller.targetItemQty > 0)
        {
            SetupReadyToCollect();
            distilling = false;
        }
        else if (distiller.sourceItemQty > 0 && distiller.targetItemID > 0)
        {
            collectButtonPanel.gameObject.SetActive(false);
            distilling = true;
        }

        // Runs after the state branches so concentrating reflects the items just loaded before any
        // time is computed from it.
        SetConcrentrateDiluteLabel();
        UpdateQuantities();
    }
    /// <summary>
    /// Remaining time is the per-item time times the remaining source quantity, e.g. 10 s × 2.5
    /// items = 25 s.
    /// </summary>
    public void UpdateDurationRemaining(double distillSpeedUpgradeBonus)
    {
        if (distilling)
        {
            durationLeftText.text = DisplayConversions.FormatTime_D_H_M_S(CustomFunx.CalcDistillingTime(distiller.sourceItemData.level, concentrating, distillSpeedUpgradeBonus) * (float)distiller.sourceItemQty, 2);
        }
        else
        {
            durationLeftText.text = "";
        }        
    }
    /// <summary>
    /// The source count is rounded up and the target count down, so 2.5 left shows as 3 and 1.8
    /// produced shows as 1.
    /// </summary>
    public void UpdateQuantities()
    {
        distillingSourceSlot.UpdateQuantity(Convert.ToInt32(Math.Ceiling(distiller.sourceItemQty)));
        distillingTargetSlot.UpdateQuantity(Convert.ToInt32(Math.Floor(distiller.targetItemQty)));
    }
}
