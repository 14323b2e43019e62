/*
 * Displays one blacksmith forge as crafting, fusing or idle, with a countdown. LoadSlot picks the
 * mode from the forge state and then calls UpdateDurationLeft. That method can also be called
 * alone to refresh the timer. The forge computes its effective time left using the blacksmith
 * manager's fusion or craft speed bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ForgeSlot : MonoBehaviour
{
    public GameManager GM;

    public BlacksmithForge blacksmithForge;

	public TMP_Text actionLabelText, durationText;

	public Transform craftingBox;

	public Image craftingImage;

	public InventorySlot[] fusionSlots;

	public void LoadSlot(BlacksmithForge forge){
		gameObject.SetActive(true);
		blacksmithForge = forge;
		// A positive itemId wins over fusion. Fusion is shown only when exactly two pieces of
		// equipment are queued, and anything else counts as idle.
		if(forge.itemId > 0){
			SetToCrafting();
		}else if(forge.fusionEquipment.Count == 2){
			SetToFusion();
		}else{
			SetToIdle();
		}
		UpdateDurationLeft();
	}

	public void SetToFusion(){
		actionLabelText.text = "Fusing...";
		craftingBox.gameObject.SetActive(false);
		int i = 0;
		// Each queued item fills the next fusion slot in order, so fusionSlots must have at least
		// as many entries as fusionEquipment.
		foreach(Equipment eq in blacksmithForge.fusionEquipment){
			fusionSlots[i].gameObject.SetActive(true);
			fusionSlots[i].AddItem(eq, false);
			i++;
		}
	}
	public void SetToCrafting(){
		actionLabelText.text = "Crafting...";
		craftingBox.gameObject.SetActive(true);
		ItemData data = new ItemData(blacksmithForge.itemId);
		craftingImage.sprite = data.image;
		GM.tooltipPopup.tooltips[craftingImage.name] = data.name;
		fusionSlots[0].gameObject.SetActive(false);
		fusionSlots[1].gameObject.SetActive(false);
		foreach(InventorySlot slot in fusionSlots){
			slot.gameObject.SetActive(false);
		}
	}
	public void SetToIdle(){
		craftingBox.gameObject.SetActive(false);
		fusionSlots[0].gameObject.SetActive(false);
		fusionSlots[1].gameObject.SetActive(false);
		actionLabelText.text = "Idle";
		durationText.text = "";
	}
	public void UpdateDurationLeft(){
		if(blacksmithForge == null){return;}
		if(blacksmithForge.forgeTimeLeft > 0){
			if(blacksmithForge.fusionEquipment.Count == 2){
				durationText.text = DisplayConversions.FormatTime_D_H_M_S(blacksmithForge.GetEffectiveTimeLeft(GM.blacksmithMgr.fusionSpeedBonus), 2);
			}else{
				durationText.text = DisplayConversions.FormatTime_D_H_M_S(blacksmithForge.GetEffectiveTimeLeft(GM.blacksmithMgr.craftSpeedBonus), 2);				
			}
		}else{
			// A finished job still attached to the forge shows waiting for space while the
			// inventory cannot take one equipment item.
			if(blacksmithForge.itemId > 0 || blacksmithForge.fusionEquipment.Count == 2){
				if(!GM.player.inv.HaveSpace(GM, ItemType.equipment, false, 1)){
					durationText.text = "waiting for space";
				}else{
					durationText.text = "";
				}
			}else{
				durationText.text = "";
			}
		}
	}
}
