/*
 * Handles faction alignment: showing the current faction, a selected candidate and the available
 * list, joining a faction, and awarding faction experience. ActivateTab redraws the current box
 * and the list, hides the candidate box, and calls GainFactionExp with a tiny duration so the
 * XP-per-hour text is refreshed. UpdateSelectedFaction fills the candidate box and sets
 * selFaction. ChangeFaction then charges the scaled join fee, makes selFaction the current faction
 * and reruns ActivateTab. currentFaction follows GM.player.currentFactionID, where id 0 means no
 * faction.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FactionManager : MonoBehaviour
{

	public GameManager GM;
	public Party factionParty;
	public TMP_Text xpPerHourText;
	public GameObject factionPanel;
	public Faction selFaction, currentFaction;
	/// <summary>
	/// Sets the display order of eighteen faction ids. availableFactions needs at least that many
	/// slots, and any slots past the list are hidden.
	/// </summary>
	readonly List<int> factionList = new List<int>() { 1, 2, 10, 20, 35, 3, 4, 5, 6, 7, 8, 9, 11,
		12, 14, 25, 30, 15 };
	[Header("Current Faction Box")]
	public Image curFactionImage;
	public TMP_Text curFactionName, curFactionDesc;
	public Transform curBenefitBox;
	public Image[] curBenefitImage;
	public TMP_Text[] curBenefitText;
	public Transform curDrawbackBox;
	public Image[] curDrawbackImage;
	public TMP_Text[] curDrawbackText;
	public TMP_Text curFactionLevelText;
	public Slider curFactionExpBar;
	public Transform curPassiveBox;
	public Image curFactionPassiveImg;
	public TMP_Text curFactionPassiveText;

	[Header("Selected Faction Box")]
	public Transform selectedFactionBox;
	public Image newFactionImage;
	public TMP_Text newFactionName, newFactionDesc;
	public Image[] newBenefitImage;
	public TMP_Text[] newBenefitText;
	public Image[] newDrawbackImage;
	public TMP_Text[] newDrawbackText;
	public TMP_Text newFactionLevelText;
	public Slider newFactionExpBar;
	public Image selFactionPassiveImg;
	public Transform selPassiveBox;
	public TMP_Text selFactionPassiveText;
	public CostBoxSimple joinFeeResBox;
	public Button changeFaction;

	[Header("Available Faction Panel")]
	public Transform availableFactionsPanel;
	public FactionSlot[] availableFactions;
	public Sprite questionMark;

	private void Awake()
	{
		availableFactions = availableFactionsPanel.GetComponentsInChildren<FactionSlot>();
		// These names serve as the tooltip keys for the two passive icons, drawn from two adjacent
		// ranges.
		curFactionPassiveImg.name = CustomFunx.GetRandomNumber(1845d, 1847d).ToString();
		selFactionPassiveImg.name = CustomFunx.GetRandomNumber(1847d, 1849d).ToString();
	}

	public void ActivateTab()
	{
		BGMcontroller.Instance.SwapMusic(AudioTrack.faction, GM.player.settings.audioVolume);
		UpdateCurrentFaction();
		UpdateAvailableFactionList();
		changeFaction.interactable = false;
		selectedFactionBox.gameObject.SetActive(false);
		// A duration of .01 adds almost no experience. It still updates the hourly text, because
		// GainFactionExp scales its result up to an hour.
		GainFactionExp(.01f);
	}

	public void ChangeFaction()
	{
		// The fee is the base amount times (timesJoined + 1), so a base of 100 costs 300 on the
		// third join. UpdateSelectedFaction uses the same formula for its display.
		Resource res = new Resource(selFaction.GetData().joinCost.type, selFaction.GetData().joinCost.amount * (selFaction.timesJoined + 1));
		if (GM.player.CanAffordResource(res))
		{
			GM.player.SpendResource(res.type, res.amount);
			selFaction.timesJoined++;
			GM.player.currentFactionID = selFaction.id;
			currentFaction = selFaction;
			// Recomputes the experience thresholds for the new current faction before ActivateTab
			// draws its bar.
			currentFaction.GetData().SetExpNextAndLastAmounts(currentFaction);
			ActivateTab();
			GM.headerMgr.ShowFactionOnHeader();
		}
		else
		{
			GM.PopUpBox("Faction Alignment Failure", "You can't afford the join cost for that faction, ye dolt!  " + RandGen.GetRejection(), 3, Feature.factions, "Icons/UI/exclamation");
		}
	}

	public void GainFactionExp(float duration)
	{

		factionParty = GM.heroMgr.GetParty(Activities.liaise);
		double factionMod = GM.GetGlobalModValue(GlobalModTypes.xpFaction, true, ModType.mult);
		double factionXP, heroFactionXP;
		float heroMod = 1;
		// Hero bonuses add up as their excess over 1, so heroes at 1.2 and 1.1 give 1.3 rather
		// than 1.32.
		foreach (var hero in GM.player.heroes)
		{
			float heroData = (float)hero.GetPropertyValue(GlobalModTypes.xpFaction);
			if (heroData != 1)
			{
				heroMod += heroData - 1;
			}
		}
		float factionPartyBonus = (float)factionParty.CalculatePartyEffect(GM);
		// This is experience per 360 seconds of duration at the base rate. The current faction
		// receives it in full, but only when one is set.
		factionXP = (duration / 360) * factionMod * heroMod * factionPartyBonus;
		heroFactionXP = factionXP;
		if (GM.player.currentFactionID > 0)
		{
			currentFaction.GainExp(factionXP, GM);
		}
		// With at least one hero liaising, every faction the player has also gains a tenth. The
		// displayed rate adds that tenth only for the current faction.
		if (factionParty.heroes.Count > 0)
		{
			foreach (var faction in GM.player.factions)
			{
				faction.GainExp(factionXP / 10d, GM);
				if (faction.id == GM.player.currentFactionID)
				{
					heroFactionXP += factionXP / 10d;
				}
			}
		}
		// Converts the amount to an hourly rate, so duration must be positive. With every modifier
		// at 1, a duration of 0.01 gives 0.01/360 XP, and scaling by 3600/0.01 yields 10.0 per
		// hour. With heroes liaising and a current faction it yields 11.0.
		heroFactionXP *= 3600 / duration;
		xpPerHourText.text = heroFactionXP.ToString("n1");
		// Once game time passes this threshold, faction 4 is unlocked. UnlockFaction just returns
		// the faction if the player already has it.
		if (GM.player.gameTime > CustomFunx.TimeInSeconds(33, 3, 3, 3))
		{
			GM.factionMgr.UnlockFaction(4);
		}
	}

	public double GetPassiveBonus(GlobalModTypes modType)
	{
		// Searches every faction the player has, not only the current one, and returns the passive
		// of the first whose passive type matches. It returns 1, a neutral multiplier, when none
		// matches.
		foreach (var faction in GM.player.factions)
		{
			if (faction.GetData().passiveBonus == modType)
			{
				return faction.GetPassiveValue(modType);
			}
		}
		return 1;
	}

	public Sprite GetFactionUnlockSprite(int factionID)
	{
		// Only these ids have an unlock icon. Any other id returns null, which DisplayBenefit then
		// assigns as the sprite.
		switch (factionID)
		{
			case 15:
				return Resources.Load<Sprite>("Icons/Upgrades/49-1");
			case 30:
				return Resources.Load<Sprite>("Icons/UI/relics/relic");
			case 5:
				return Resources.Load<Sprite>("Icons/Resources/craftRecipe");
			case 6:
				return Resources.Load<Sprite>("Icons/UI/artifacts/artifact");
			case 7:
				return Resources.Load<Sprite>("Icons/Expedition/craftRecipe");
			case 14:
				return Resources.Load<Sprite>("Icons/Garden/1");
			case 8:
				return Resources.Load<Sprite>("Icons/Resources/Research");
			case 12:
				return Resources.Load<Sprite>("Icons/UI/library/books");
			default:
				return null;
		}
	}

	public void HideFactionPanel()
	{
		CustomFunx.HideObject(factionPanel, .5f, GM.player.settings.IsEnabled(SettingType.leanTween));
	}

	public void LoadFactionOnStartup()
	{
		// Id 0 means no faction. Otherwise the current faction and its experience thresholds are
		// restored.
		if (GM.player.currentFactionID != 0)
		{
			currentFaction = GM.player.GetFaction(GM.player.currentFactionID);
			currentFaction.GetData().SetExpNextAndLastAmounts(currentFaction);
		}
	}

	public void UpdateCurrentFaction()
	{
		// With no faction, the header texts are blanked and the benefit, drawback, passive and
		// experience boxes are hidden.
		if (GM.player.currentFactionID == 0)
		{
			curFactionImage.sprite = GM.empty;
			curFactionName.text = "No Current Faction";
			curFactionDesc.text = "";
			curBenefitBox.gameObject.SetActive(false);
			curDrawbackBox.gameObject.SetActive(false);
			curFactionExpBar.gameObject.SetActive(false);
			curPassiveBox.gameObject.SetActive(false);
			return;
		}
		currentFaction = GM.player.GetFaction(GM.player.currentFactionID);
		curFactionImage.sprite = currentFaction.GetData().icon;
		curFactionName.text = currentFaction.data.factionName;
		curFactionDesc.text = currentFaction.data.description;
		curBenefitBox.gameObject.SetActive(true);
		curDrawbackBox.gameObject.SetActive(true);
		curPassiveBox.gameObject.SetActive(true);

		// Five benefit slots and three drawback slots are expected. Drawbacks show at any level,
		// while benefits pass through DisplayBenefit's level gate.
		for (int i = 0; i < 5; i++)
		{
			DisplayBenefit(currentFaction, curBenefitImage[i], curBenefitText[i], i);
		}
		for (int i = 0; i < 3; i++)
		{
			curDrawbackImage[i].sprite = currentFaction.GetData().drawbacks[i].GetGlobalModIcon();
			GM.tooltipPopup.tooltips[curDrawbackImage[i].name] = currentFaction.data.drawbacks[i].GetGlobalModDescription();
			curDrawbackText[i].text = DisplayConversions.FormatBonusForDisplay(currentFaction.GetData().drawbacks[i],
				currentFaction.GetBonusValue(currentFaction.GetData().drawbacks[i], GM), UpgradeDisplayType.xMultiplier, 2);
		}
		curFactionPassiveImg.sprite = currentFaction.GetData().passiveBonus.GetGlobalModIcon();
		GM.tooltipPopup.tooltips[curFactionPassiveImg.name] = currentFaction.GetData().passiveBonus.GetGlobalModDescription();
		curFactionPassiveText.text = DisplayConversions.Xmult(currentFaction.GetPassiveValue(currentFaction.GetData().passiveBonus), 3);
		curFactionExpBar.gameObject.SetActive(true);
		CustomFunx.SetExpBar(curFactionExpBar, currentFaction.expLast, currentFaction.expNext, currentFaction.exp, true);
		curFactionLevelText.text = currentFaction.level.ToString("n0");
	}

	public void UpdateAvailableFactionList()
	{

		int j = 0;
		foreach (int id in factionList)
		{
			Faction faction = GM.player.GetFaction(id);
			availableFactions[j].LoadFaction(faction);
			j++;
		}
		for (; j < availableFactions.Length; j++)
		{
			availableFactions[j].gameObject.SetActive(false);
		}
	}

	public void DisplayBenefit(Faction faction, Image image, TMP_Text text, int which)
	{
		// A benefit shows once the faction reaches that index's unlock level. An unlock-type
		// benefit has no value, so it shows the faction's unlock icon and tooltip with empty text.
		// Other benefits show an icon, a description and a multiplier. Below the level, a question
		// mark and the required level appear instead.
		if (faction.level >= faction.GetData().benefitUnlockLevel[which])
		{
			if (faction.GetData().benefits[which] == GlobalModTypes.unlock)
			{
				image.sprite = GetFactionUnlockSprite(faction.id);
				GM.tooltipPopup.tooltips[image.name] = faction.GetData().unlockTooltip;
				text.text = "";
				return;
			}
			image.sprite = faction.GetData().benefits[which].GetGlobalModIcon();
			GM.tooltipPopup.tooltips[image.name] = faction.GetData().benefits[which].GetGlobalModDescription();
			text.text = DisplayConversions.FormatBonusForDisplay(faction.GetData().benefits[which],
				faction.GetBonusValue(faction.GetData().benefits[which], GM), UpgradeDisplayType.xMultiplier, 2);
			return;
		}
		image.sprite = questionMark;
		GM.tooltipPopup.tooltips[image.name] = "Unlocked at level " + faction.GetData().benefitUnlockLevel[which];
		text.text = "";
	}

	public void UpdateSelectedFaction(int factionID)
	{
		changeFaction.interactable = true;
		selFaction = GM.player.GetFaction(factionID);
		selectedFactionBox.gameObject.SetActive(true);
		newFactionImage.sprite = selFaction.GetData().icon;
		newFactionDesc.text = selFaction.GetData().description;
		newFactionName.text = selFaction.GetData().factionName;

		for (int i = 0; i < 5; i++)
		{
			DisplayBenefit(selFaction, newBenefitImage[i], newBenefitText[i], i);
		}
		for (int i = 0; i < 3; i++)
		{
			newDrawbackImage[i].sprite = selFaction.GetData().drawbacks[i].GetGlobalModIcon();
			GM.tooltipPopup.tooltips[newDrawbackImage[i].name] = selFaction.GetData().drawbacks[i].GetGlobalModDescription();
			newDrawbackText[i].text = DisplayConversions.FormatBonusForDisplay(selFaction.GetData().drawbacks[i],
				selFaction.GetBonusValue(selFaction.GetData().drawbacks[i], GM), UpgradeDisplayType.xMultiplier, 2);
		}
		selFactionPassiveImg.sprite = selFaction.GetData().passiveBonus.GetGlobalModIcon();
		GM.tooltipPopup.tooltips[selFactionPassiveImg.name] = selFaction.GetData().passiveBonus.GetGlobalModDescription();
		selFactionPassiveText.text = DisplayConversions.Xmult(selFaction.GetPassiveValue(selFaction.GetData().passiveBonus), 3);
		CustomFunx.SetExpBar(newFactionExpBar, selFaction.expLast, selFaction.expNext, selFaction.exp, true);
		newFactionLevelText.text = selFaction.level.ToString("n0");

		Resource joinRes = new Resource(selFaction.GetData().joinCost.type, selFaction.GetData().joinCost.amount * (selFaction.timesJoined + 1));
		// The button is enabled only when the cost box accepts the join fee. ChangeFaction checks
		// affordability again on its own.
		if (!joinFeeResBox.AddResourceCost(joinRes))
		{
			changeFaction.interactable = false; ;
		}
		else
		{
			changeFaction.interactable = true;
		}
	}

	public Faction UnlockFaction(int id)
	{
		Faction faction = GM.player.GetFaction(id);
		// A faction is created, added and announced only when the player does not have it yet.
		// Otherwise the existing one is returned, so repeated calls add nothing.
		if (faction == null)
		{
			faction = new Faction(id);
			GM.player.factions.Add(faction);
			GM.PopUpBox("New Faction Contact", "The " + faction.data.factionName + " faction has contacted you and is now available for alignment", 3, Feature.factions, "", faction.data.icon);
		}
		return faction;
	}
}
