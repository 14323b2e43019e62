/*
 * A Unity UI component that drives one apothecary brewer and shows its state. StartBrewing or
 * LoadBrewer fills the slot and sets the brewing flag. While that flag is set, each Brew call
 * turns elapsed time into a fraction of an item and adds it to the Brewer. It also reports quest
 * progress and refreshes the labels. SetupeBrewerSlot chooses between the hidden, brewing,
 * complete and idle layouts from the brewing flag and the Brewer's quantities.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
public class BrewerSlot : MonoBehaviour
{
	public GameManager GM;

	public Transform brewerSlot;
	public Brewer brewer;

	public bool brewing = false;
	public bool complete = false;
	public bool empty = false;
	public InventorySlot brewingItemSlot;

	public Button selectItemToBrewButton;
	public Button sendBrewItemToInventoryButton;
	public Button sendBrewItemToStorageButton;

	public TextMeshProUGUI mainLabel;
	public TextMeshProUGUI bottomLabel;
	public TextMeshProUGUI durationLeftText;

	public Wiggle wiggle;

	/// <summary>
	/// Returns false when the slot isn't brewing or has nothing to brew, and true after a step is
	/// applied. For example, a duration of 2 against a per-item cost of 10 gives 0.2, so five such
	/// calls brew one item.
	/// </summary>
	public bool Brew(float duration)
    {
		if (!brewing)
        {
			return false;
		}
		// Clearing the flag here makes later calls stop at the first check.
		if (brewer.totalToBrew < 1)
        {
			brewing = false;
			return false;
        }

		float singleBrewCost = CustomFunx.CalcBrewingTime(brewingItemSlot.data.level, GM.apothecaryMgr.apothecaryBrewSpeedBonus);
		double percentOfItem = duration / singleBrewCost;

		// The quantity before the step is kept so that crossing one whole item rebuilds the layout
		// once. The send buttons only appear once brewedQty reaches 1.
		double previousQty = brewer.brewedQty;
		brewer.Brew(percentOfItem);

		GM.player.quester.ApplyQuestProgress(QuestType.brew, percentOfItem);

		
		double currentQty = brewer.brewedQty;

		if (previousQty < 1 && currentQty >= 1)
        {
			SetupeBrewerSlot();
		}

		if (brewer.brewedQty >= brewer.totalToBrew)
        {
			// Clamps any overshoot, so a total of 3 and a brewed amount of 3.4 becomes 3.
			brewer.brewedQty = brewer.totalToBrew;
			brewing = false;
			complete = true;
			SetupeBrewerSlot();
			GM.PopUpBox("Brewing Complete!", "An Apothecary brewer finished brewing items.  You should go collect them.", 2, Feature.apothecary, "icons/UI/apothecary/brew", null);
		}
        else
        {
			// The time left is the per-item cost times the items still owed, for example 10 × (3 −
			// 1.5) = 15.
			UpdateDurationRemaining(singleBrewCost);
		}

		UpdateQuantity();

		return true;
	}

	public void CollectItemFromBrewer(string toWhere)
    {
		// The destination string is passed through unchanged. The layout is rebuilt afterwards
		// from whatever quantities the manager leaves.
		GM.apothecaryMgr.CollectItemFromBrewer(brewer, toWhere);	

		if (brewer.brewedQty >= brewer.totalToBrew)
        {
			brewing = false;
        }

		SetupeBrewerSlot();
		
	}

	public void LoadBrewer(Brewer brewer)
    {
		this.brewer = brewer;

		// An itemBrewing value of 0 means the saved brewer holds no item, so the slot keeps its
		// current flags.
		if (brewer.itemBrewing != 0)
		{
			brewing = true;
			empty = false;
			brewingItemSlot.AddDistillerItem(new ItemData(brewer.itemBrewing));
			UpdateQuantity();
		}
		
		SetupeBrewerSlot();
    }

	public void SetupeBrewerSlot()
    {
		// A locked brewer hides its whole slot and skips the rest of the layout work.
		if (!brewer.unlocked)
        {
			brewerSlot.gameObject.SetActive(false);
			return;
        }
        else
        {
			brewerSlot.gameObject.SetActive(true);
		}

		if (brewing)
        {
			brewing = true;
			mainLabel.text = "Brewing";

			brewingItemSlot.gameObject.SetActive(true);
			selectItemToBrewButton.gameObject.SetActive(false);
			if (brewer.brewedQty < 1)
			{
				sendBrewItemToInventoryButton.gameObject.SetActive(false);
				sendBrewItemToStorageButton.gameObject.SetActive(false);
			}
			else
			{
				sendBrewItemToInventoryButton.gameObject.SetActive(true);
				sendBrewItemToStorageButton.gameObject.SetActive(true);
			}

			bottomLabel.text = "Complete In:";
			// Uses the same remaining-time formula as UpdateDurationRemaining.
			durationLeftText.text = DisplayConversions.FormatTime_D_H_M_S(CustomFunx.CalcBrewingTime(brewingItemSlot.data.level, GM.apothecaryMgr.apothecaryBrewSpeedBonus) * (float)(brewer.totalToBrew - brewer.brewedQty), 2);
		}
        else
        {
			// The brewedQty > 0 test keeps an empty "0 of 0" brewer from showing as Complete.
			if (brewer.brewedQty >= brewer.totalToBrew && brewer.brewedQty > 0)
            {
				mainLabel.text = "Complete";
				complete = true;

				brewingItemSlot.gameObject.SetActive(true);
				selectItemToBrewButton.gameObject.SetActive(false);
				sendBrewItemToInventoryButton.gameObject.SetActive(true);
				sendBrewItemToStorageButton.gameObject.SetActive(true);

				bottomLabel.text = "";
				durationLeftText.text = "";
			}
            else
            {
				mainLabel.text = "Idle";
				empty = true;
				brewingItemSlot.gameObject.SetActive(false);
				selectItemToBrewButton.gameObject.SetActive(true);
				sendBrewItemToInventoryButton.gameObject.SetActive(false);
				sendBrewItemToStorageButton.gameObject.SetActive(false);

				bottomLabel.text = "";
				durationLeftText.text = "";
			}
		}
    }

	public void StartBrewing(ItemData data, int qty)
    {
		brewing = true;
		empty = false;
		complete = false;
		// Labels and buttons are not refreshed here; SetupeBrewerSlot does that.
		brewingItemSlot.AddDistillerItem(data);

		brewer.itemBrewing = data.id;
		brewer.totalToBrew = qty;
		brewer.brewedQty = 0;

		wiggle.StartWiggling(999);
	}

	public void UpdateDurationRemaining(float brewTimeEach)
    {
		if (brewing)
        {
			durationLeftText.text = DisplayConversions.FormatTime_D_H_M_S(brewTimeEach * (float)(brewer.totalToBrew - brewer.brewedQty), 2);
		}
        else
        {
			durationLeftText.text = "";
		}
    }

	public void UpdateQuantity()
    {
		// Fractional progress is floored for display, so 2.7 of 5 shows "2 of 5".
		brewingItemSlot.quantityText.text = Math.Floor(brewer.brewedQty).ToString() + " of " + brewer.totalToBrew.ToString();
    }
}
