using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuffBox : MonoBehaviour
{
	public GameObject buffBox; // this object's gameobject
	public Image buffImage;
	public TextMeshProUGUI buffText;

	public GameManager GM;
	public Buff buff;
	private readonly float tickPeriod = 0.5f; // how often to update the buffTooltip
	private float tickTime = 0.0f;

	// Update is called once per frame
	void Update()
	{
		tickTime += Time.deltaTime;

		if (tickTime >= tickPeriod)
		{
			if (buff == null)
            {
				DestroyBuffBox();
				return;
            }

			// if the buff is expired
			if (buff.buffDuration <= 0 && buff.battlesRemaining <= 0)
			{
				DestroyBuffBox();
				return;
			}				

			string valueText;
			int decimalPlaces = 2; // adjust this for how many decimal places to display for some types

			UpgradeDisplayType displayType = buff.displayType;

			switch (displayType)
            {
				case UpgradeDisplayType.percent:
				case UpgradeDisplayType.interest:
					decimalPlaces = 0;
					break;
				default:
					break;
			}

			valueText = DisplayConversions.FormatBonusForDisplay(buff.buff, buff.modAmount, buff.displayType, decimalPlaces);  // buff amount

			buffText.text = valueText;

			valueText += " " + CustomFunx.GetGlobalModDescription(buff.buff) + "\n\n";

			if (buff.battlesRemaining == 1)
            {
				valueText += "Expires at end of combat";
			}
			else if (buff.battlesRemaining > 1)
            {
				valueText += "Expires after " + buff.battlesRemaining.ToString() +  " battles";
			}
			else
            {
				valueText += buff.buffDuration.ToString("n0") + " seconds left";
			}
				

			GM.tooltipPopup.tooltips[buffImage.name] = valueText;

			tickTime = 0.0f;
		}

	}

	public void SetUpBox(Buff buff, GameManager GM)
    {
		this.GM = GM;
		this.buff = buff;

		buffImage.GetComponent<PopupHolder>().tooltipPopup = GM.tooltipPopup;

		// set image
		buffImage.sprite = CustomFunx.GetGlobalModIcon(buff.buff);

		// each tooltip needs a unique name so each buffImage needs to have a unique name
		buffImage.name = UnityEngine.Random.Range(0.0f,1.0f).ToString();
	}

	public void DestroyBuffBox()
    {
		GM.tooltipPopup.tooltips.Remove(buffImage.name);
		GM.adventureMgr.CheckShowHideBuffBoxes();
		Destroy(buffBox);
	}
}
