/*
 * Advances every foreman's timed activity and drives the foreman details panel. FixedUpdate adds
 * time scaled by game speed to two accumulators, and Update spends them through ForemanTimePasses:
 * on the one-second tick while detailsShowing is set, otherwise on the five-second tick.
 * ShowForemanDetails makes a foreman the shared selectedForeman and fills the panel from it, and
 * StartTraining and ToggleSmartTraining change that foreman and then refresh. selectedForeman must
 * be set before detailsShowing turns true, because the fast tick reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ForemanMgr : MonoBehaviour
{
	/// <summary>
	/// Update compares each accumulator with its period times gameSpeed, and the accumulators also
	/// grow at gameSpeed per second. So a tick fires about once per real period and carries
	/// gameSpeed times as much time: at speed 3 the fast tick passes about 3 seconds.
	/// </summary>
	readonly public float tickPeriod = 1f, slowTickPeriod = 5f;
	float tickTime, slowTickTime = 3.2F;
	public GameManager GM;
	public Foreman selectedForeman;
	[Header("Current Foreman Header Stuff")]
	public TMP_Text curForemanName;
	public TMP_Text curForemanDesc, curForemanStats;
	public Image curForemanImage, actyImage;
	public TMP_Text actyText;
	public Transform automationBox;
	public Toggle smartTrainingToggle;
	public Transform queuedBuildBox;
	public Image[] queuedBuildImage;
	public TMP_Text queuedBuildText;
	/// <summary>
	/// Multiplied with ability 5 to give the rate that ShowForemanDetails hands to every training
	/// box.
	/// </summary>
	public double foremanTraingSpeedBonus = 1d;
	[Header("Training Book Stuff")]
	public Transform trainingBoxContainer;
	ForemanTrainingBox[] trainingBoxes;
	[Header("Available Foreman Panel on Right")]
	public Transform foremanSlotBox;
	public ForemanSlot[] foremanSlot;
	/// <summary>
	/// While true, foremen advance on the fast tick and the slow accumulator is discarded, so no
	/// span of time is applied twice.
	/// </summary>
	public bool detailsShowing = false;
	private void Awake()
	{
		foremanSlot = foremanSlotBox.GetComponentsInChildren<ForemanSlot>();
		trainingBoxes = trainingBoxContainer.GetComponentsInChildren<ForemanTrainingBox>();
	}

	public void SetupOnStartup()
	{
		tickTime = 0;
		// At gameSpeed 1 this leaves 0.6 seconds before the first slow tick, whose threshold is 5.
		slowTickTime = 4.4f;
		UpdateAvailableForemen(true);
	}

	private void FixedUpdate()
	{
		if (!GM.gameIsRunning)
		{
			return;
		}
		float gameDelta = Time.fixedDeltaTime * GM.gameSpeed;
		tickTime += gameDelta;
		slowTickTime += gameDelta;
	}

	void Update()
	{
		if (tickTime > tickPeriod * GM.gameSpeed)
		{
			// Without the fortress feature both accumulators are pushed to -100, so neither tick
			// fires until they climb back. At gameSpeed 1 the next fast check is about 101 seconds
			// away.
			if (!GM.player.GetFeature(Feature.fortress).unlocked)
			{
				tickTime = -100;
				slowTickTime = -100;
				return;
			}
			if (detailsShowing)
			{
				// The slow accumulator covers the same span that was just applied, so it is zeroed
				// here.
				ForemanTimePasses(tickTime);
				slowTickTime = 0;
				if (selectedForeman.foremanMode == ForemanMode.Recovery)
				{
					UpdateRecoveryTime();
				}
				foreach (var box in trainingBoxes)
				{
					box.UpdateTimeLeft();
				}
			}
			tickTime = 0;
		}

		if (slowTickTime > slowTickPeriod * GM.gameSpeed)
		{
			ForemanTimePasses(slowTickTime);
			slowTickTime = 0;
		}

	}

	public void AssignForemen()
	{
		// A foreman in Building mode whose building is gone or has currentlyUpgrading below zero
		// is finished. Any other foreman in that mode is handed to its building.
		foreach (var foreman in GM.player.fortress.foremen)
		{
			if (foreman.unlocked && foreman.foremanMode == ForemanMode.Building)
			{

				Building building = GM.player.fortress.GetBuilding(foreman.buildingId);
				if (building == null)
				{
					foreman.FinishBuild();
				}
				else if (building.currentlyUpgrading < 0)
				{
					foreman.FinishBuild();
				}
				else
				{
					building.AssignForeman(foreman);
				}
			}
		}
	}

	public string FormatForemanAbilities(Foreman foreman)
	{
		StringBuilder s = new StringBuilder();
		// Produces eight lines, one for each ability index from 0 to 7. Index 3 is a whole number
		// with separators, and index 6 is shown inverted, so a value of 0.8 prints as a 1.25
		// multiplier. The others print as multipliers with two decimals.
		for (int i = 0; i <= 7; i++)
		{
			if (i == 3)
			{
				s.AppendLine(foreman.GetUpgradeValue(i).ToString("n0"));
			}
			else if (i == 6)
			{
				s.AppendLine(DisplayConversions.Xmult(1 / foreman.GetUpgradeValue(i), 2));
			}
			else
			{
				s.AppendLine(DisplayConversions.Xmult(foreman.GetUpgradeValue(i), 2));
			}
		}
		return s.ToString();
	}

	public Foreman GetForemanByBuildingId(int buildingId)
	{
		foreach (var foreman in GM.player.fortress.foremen)
		{
			if (foreman.buildingId == buildingId)
			{
				return foreman;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first unlocked foreman in Training mode, or null when there is none.
	/// </summary>
	public Foreman GetIdleForeman()
	{
		foreach (var foreman in GM.player.fortress.foremen)
		{
			if (foreman.unlocked && foreman.foremanMode == ForemanMode.Training)
			{
				return foreman;
			}
		}
		return null;
	}

	/// <summary>
	/// Ids 0, 1, 2 and 7 use fixed paths, and any other id loads Icons/Foremen/ followed by the id.
	/// Resources.Load gives null when no sprite exists at the path.
	/// </summary>
	public Sprite GetTrainingSprite(int id)
	{
		Sprite sprite;
		switch (id)
		{
			case 0:
				sprite = Resources.Load<Sprite>("Icons/UI/Build");
				break;
			case 1:
				sprite = Resources.Load<Sprite>("Icons/Upgrades/65-4");
				break;
			case 2:
				sprite = Resources.Load<Sprite>("Icons/UI/worker");
				break;
			case 7:
				sprite = Resources.Load<Sprite>("Icons/Resources/Hero");
				break;
			default:
				sprite = Resources.Load<Sprite>("Icons/Foremen/" + id.ToString());
				break;
		}
		return sprite;
	}

	public void SetBuildQueueImages()
	{
		if (!GM.player.IsUnlocked(Unlocks.queuedBuilds))
		{
			queuedBuildBox.gameObject.SetActive(false);
			return;
		}
		queuedBuildBox.gameObject.SetActive(true);
		int i = 0;
		// Shows at most queuedBuildImage.Length entries, and each image's GameObject name is its
		// tooltip key.
		foreach (var queuedBuild in selectedForeman.queuedBuilds)
		{
			if (i >= queuedBuildImage.Length)
			{
				break;
			}
			queuedBuildImage[i].gameObject.SetActive(true);
			var building = GM.fortressMgr.GetBuildingData(queuedBuild.buildingID);
			var upgrade = building.GetBuildingUpgradeData(queuedBuild.upgradeID);
			queuedBuildImage[i].sprite = upgrade.upgradeImage;
			GM.tooltipPopup.tooltips[queuedBuildImage[i].name] = "Queue #" + (i + 1).ToString() + " Building: " + building.buildingName + "\nUpgrade: " + upgrade.upgradeName;
			i++;
		}
		// Ability 3 is the queue capacity, and Convert.ToInt16 rounds it to a whole number. The
		// count on the left is the number of images filled, so 6 queued builds with 4 images read
		// as 4/max.
		var curMax = Convert.ToInt16(selectedForeman.GetUpgradeValue(3));
		queuedBuildText.text = i.ToString() + "/" + curMax.ToString();
		for (; i < queuedBuildImage.Length; i++)
		{
			queuedBuildImage[i].gameObject.SetActive(false);
		}
	}

	public void ShowForemanDetails(int whichForeman)
	{
		selectedForeman = GM.player.fortress.GetForeman(whichForeman);
		UpdateAvailableForemen(false);
		ForemanData data = new ForemanData(whichForeman);

		UpdateAutomationSetting();
		SetBuildQueueImages();

		// The rate is the bonus times ability 5, times 1.25 in Recovery and times 2 in Training.
		// For example, a bonus of 1 and ability 1.5 in Training give 3.
		double factor = foremanTraingSpeedBonus * selectedForeman.GetUpgradeValue(5);

		switch (selectedForeman.foremanMode)
		{
			case ForemanMode.Recovery:
				factor *= 1.25;
				actyImage.sprite = foremanSlot[0].recoveryImage;
				actyText.text = "Recovering\n\n\nTime left:\n" + DisplayConversions.FormatTime_D_H_M_S(selectedForeman.activityTimer, 2);
				break;
			case ForemanMode.Training:
				factor *= 2;
				actyImage.sprite = foremanSlot[0].trainImage;
				actyText.text = "Training\n\n\n" + new ForemanUpgradeData(selectedForeman.currentlyTraining).upgradeDesc;
				break;
			case ForemanMode.Building:
				actyImage.sprite = foremanSlot[0].buildImage;
				var building = GM.fortressMgr.GetBuildingData(selectedForeman.buildingId);
				actyText.text = "Building\n\n\n" + building.buildingName;
				break;
			default:
				break;
		}

		curForemanName.text = data.name;
		curForemanImage.sprite = Resources.Load<Sprite>("Icons/Foremen/foreman" + selectedForeman.id);
		curForemanDesc.text = data.desc;
		curForemanStats.text = FormatForemanAbilities(selectedForeman);
		// At least eight training boxes are needed. Box 2 is then shown only with the workers
		// unlock, and box 3 only with the queued-builds unlock.
		for (int i = 0; i <= 7; i++)
		{
			trainingBoxes[i].AddTraining((float)factor);
		}
		if (GM.player.IsUnlocked(Unlocks.workers))
		{
			trainingBoxes[2].gameObject.SetActive(true);
		}
		else
		{
			trainingBoxes[2].gameObject.SetActive(false);

		}
		if (GM.player.IsUnlocked(Unlocks.queuedBuilds))
		{
			trainingBoxes[3].gameObject.SetActive(true);
		}
		else
		{
			trainingBoxes[3].gameObject.SetActive(false);
		}
	}

	public void StartTraining(int whichTraining)
	{
		selectedForeman.StartTraining(whichTraining);
		ShowForemanDetails(selectedForeman.id);
	}

	public void ToggleSmartTraining()
	{
		selectedForeman.smartTraining = !selectedForeman.smartTraining;
		UpdateAutomationSetting();
	}

	public void ForemanTimePasses(float duration)
	{

		foreach (var foreman in GM.player.fortress.foremen)
		{
			float local = duration;
			int count = 0;
			// ApplyTime returns the time it did not use, and the loop repeats while any remains.
			// After eleven calls for one foreman the remainder is dropped and logged.
			while (local > 0)
			{
				local = foreman.ApplyTime(GM, local);
				count++;
				if (count > 10)
				{
					Debug.Log("Safety Used");
					break;
				}
			}
		}
	}

	public void UpdateRecoveryTime()
	{
		actyText.text = "Recovering\n\n\nTime left:\n" + DisplayConversions.FormatTime_D_H_M_S(selectedForeman.activityTimer, 2);
	}
	public void UpdateAutomationSetting()
	{
		// The automation box appears only when purchase 58 has been bought at least once.
		if (GM.player.GetPurchase(58).purchased > 0)
		{
			automationBox.gameObject.SetActive(true);
			// This sets the toggle's state without raising its onValueChanged event.
			smartTrainingToggle.SetIsOnWithoutNotify(selectedForeman.smartTraining);
		}
		else
		{
			automationBox.gameObject.SetActive(false);
		}
	}

	public void UpdateAvailableForemen(bool fresh)
	{
		// Each slot gets the current selection and the fresh flag: SetupOnStartup passes true and
		// ShowForemanDetails passes false.
		foreach (var slot in foremanSlot)
		{
			slot.LoadForeman(selectedForeman, fresh);
		}
	}
}
