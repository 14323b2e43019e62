/*
 * Shows one blacksmith queue entry as either a craft or a fusion, setting the icon, the item
 * images and a tooltip keyed by the object's name. Clicking hands the stored queue to the
 * blacksmith manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlacksmithQueueSlot : MonoBehaviour
{
	public GameManager GM;
	public BlacksmithQueue blacksmithQueue;

	public Image functionImage;
	public Image[] craftingImage;

	public Sprite craftIcon;
	public Sprite fuseIcon;

	public void LoadQueueSlot(BlacksmithQueue queue)
    {
		blacksmithQueue = queue;

		gameObject.SetActive(true);

        // A positive itemId marks a craft, and a craft shows only the first image.
        if ( queue.itemId > 0)
        {
			functionImage.sprite = craftIcon;

			craftingImage[1].gameObject.SetActive(false);

			ItemData tempData = new ItemData(queue.itemId);
			craftingImage[0].sprite = tempData.image;

			GM.tooltipPopup.tooltips[this.name] = "Crafting a " +  tempData.name;
		}
        else if (queue.fusionEquipment.Count == 2)
        {
			functionImage.sprite = fuseIcon;

			craftingImage[1].gameObject.SetActive(true);

			craftingImage[0].sprite = queue.fusionEquipment[0].GetData().image;
			craftingImage[1].sprite = queue.fusionEquipment[1].GetData().image;

			GM.tooltipPopup.tooltips[this.name] = "Fusing a " + DisplayConversions.FormatRarityString(queue.fusionEquipment[0].rarity,"")  + " " + queue.fusionEquipment[0].GetData().name + " with a " + DisplayConversions.FormatRarityString(queue.fusionEquipment[1].rarity, "") + " " + queue.fusionEquipment[1].GetData().name;
		}
    }

	public void ShowQueueDetails()
    {
		GM.blacksmithMgr.ShowQueueDetails(blacksmithQueue);
    }
}
