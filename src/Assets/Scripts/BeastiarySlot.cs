/*
 * Shows one bestiary enemy, loading its sprite from Resources by enemy id. Once the enemy has
 * kills, the details button is enabled and its name appears in the tooltip.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
public class BeastiarySlot : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before LoadSlot or LoadDetails runs.
	/// </summary>
	[NonSerialized]
	public EnemyData enemy;
	
	public Image enemyImage;
	public Button loadDetailsButton;

	public BestiaryManager bestiaryManager;
	public TooltipPopup tooltipPopup;
	public void LoadSlot(int kills)
    {
		enemyImage.sprite = Resources.Load<Sprite>("Enemies/" + enemy.id.ToString());

		if (kills > 0)
        {
			loadDetailsButton.interactable = true;
			tooltipPopup.tooltips[this.name] = enemy.name;
		}
        else
        {
			loadDetailsButton.interactable = false;
			tooltipPopup.tooltips[this.name] = "??????";
		}
	}

	public void LoadDetails()
    {
		bestiaryManager.LoadBeastiaryDetails(enemy);
    }
}
