/*
 * Fills one quest-upgrade card from a QuestUpgrade and its QuestUpgradeData, or hides the card.
 * LoadSlot first decides whether the upgrade is unlocked from its feature and unlock requirements.
 * A locked card shows placeholder text and a lock icon. An unlocked card shows its icon,
 * description, level or max marker, value and cost, and its buy button is clickable only when the
 * player's QuestCrest amount covers the cost. Upgrade passes the pair stored by LoadSlot to the
 * quest manager, and EmptySlot clears that pair and deactivates the card.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class QuestUpgradeSlot : MonoBehaviour
{

    public GameManager GM;
    public QuestUpgrade questUpgrade;
    [NonSerialized]
    public QuestUpgradeData questUpgradeData;
    public Image upgradeImage;
    public TMP_Text upgradeNameText;
    public TMP_Text upgradeLevelText;
    public TMP_Text upgradeCost;
    public Transform valueLabel;
    public TMP_Text upgradeValue;
    public Button upgradeButton;
    public Transform maxedImage;

    public void EmptySlot()
    {
        questUpgrade = null;
        questUpgradeData = null;
        gameObject.SetActive(false);
    }

    public void LoadSlot(QuestUpgrade upg, QuestUpgradeData data)
    {
        gameObject.SetActive(true);
        questUpgrade = upg;
        questUpgradeData = data;
        bool unlocked = true;

        if(data.featureReq != Feature.none)
        {
            unlocked = GM.player.GetFeature(data.featureReq).unlocked;
        }
        if(data.unlockReq != 0)
        {
            // When both requirements are set, this assignment replaces the feature result, so only
            // the unlock check decides.
            unlocked = GM.player.IsUnlocked(data.unlockReq);
        }
        if (!unlocked)
        {
            // The upgrade and its data stay stored on a locked card; only the display is masked.
            upgradeButton.gameObject.SetActive(false);
            upgradeNameText.text = "???????";
            upgradeCost.text = "??";
            upgradeImage.sprite = Resources.Load<Sprite>("Icons/UI/lock");
            maxedImage.gameObject.SetActive(false);
            upgradeLevelText.text = "";
            upgradeValue.text = "";
        }
        else
        {
            // Cost is computed before the max-level check and reused at the affordability test
            // below, even when the button ends up hidden.
            double cost = questUpgrade.GetUpgradeCost(data);
            // For id 4 the icon comes from the upgrade's value cast to Rarity, and the enum
            // member's name is used as the file name under Icons/Rarity.
            if (questUpgrade.id == 4)
            {
                upgradeImage.sprite = Resources.Load<Sprite>("Icons/Rarity/" + ((Rarity)upg.value).ToString());
            }
            else
            {
                upgradeImage.sprite = Resources.Load<Sprite>(data.icon);
            }
            upgradeNameText.text = data.desc;
            // The maxed branch does not write upgradeCost, so that text keeps whatever was last
            // set.
            if (questUpgrade.level >= questUpgradeData.maxLevel)
            {
                maxedImage.gameObject.SetActive(true);
                upgradeButton.gameObject.SetActive(false);
                upgradeLevelText.text = "Max\nLevel";
            }
            else
            {
                maxedImage.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(true);
                upgradeCost.text = cost.ToString();
                upgradeLevelText.text = "lv\n" + questUpgrade.level.ToString() + " / " + questUpgradeData.maxLevel.ToString();
            }
            // The value label is hidden for id 4 and for upgrades whose data is marked as an
            // unlock.
            if(upg.id == 4 || questUpgradeData.unlock)
            {
                valueLabel.gameObject.SetActive(false);
            }
            else
            {
                valueLabel.gameObject.SetActive(true);
            }
            // Only flat and xMultiplier write the value; any other display type leaves the
            // previous text.
            switch (data.displayType)
            {
                case UpgradeDisplayType.flat:
                    upgradeValue.text = questUpgrade.value.ToString();
                    break;
                case UpgradeDisplayType.xMultiplier:
                    upgradeValue.text = DisplayConversions.Xmult(questUpgrade.value, 2);
                    break;
            }
            // The test is strictly greater, so holding exactly the cost (e.g. 50 crests for a cost
            // of 50) enables the button.
            if (cost > GM.player.GetResource(ResourceType.QuestCrest).amount)
            {
                upgradeButton.interactable = false;
            }
            else
            {
                upgradeButton.interactable = true;
            }
        }

        
    }

    /// <summary>
    /// Relies on the pair stored by LoadSlot; after EmptySlot both references are null.
    /// </summary>
    public void Upgrade()
    {
        GM.questMgr.UpgradeUpgrade(questUpgrade, questUpgradeData);
    }

}
