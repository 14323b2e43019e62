/*
 * Shows and buys one portal feature upgrade whose id is the numeric name of its GameObject.
 * LoadUpgrade fetches the saved upgrade state and its static data, unlocks the upgrade when its
 * condition holds, then calls UpdateUpgrade. UpdateUpgrade computes upgCost from the level and
 * refreshes the button through CheckCost. LevelUp recomputes the cost, spends portal knowledge,
 * raises the level and refreshes again, so upgrade and data must be loaded before it runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PortalUpgNode : MonoBehaviour
{
    private int upgradeID;
    public GameManager GM;

    [NonSerialized]
    public FeatureUpgradeData data;
    public FeatureUpgrade upgrade;
    public Feature feature;         // this feature holds a saved copy of its upgrades.

    public Image upgradeImage;
    public TMP_Text upgradeValue;
    public TMP_Text costText;
    public Button upgButton;
    public Image lockImage;
    public Image tipImage;

    public float upgCost;

    void Awake()
    {
        // Int32.Parse throws if the GameObject name is not a whole number.
        upgradeID = Int32.Parse(this.name);
        // This random numeric name is the key LoadUpgrade uses for the tooltip description.
        tipImage.name = CustomFunx.GetRandomNumber(767, 777).ToString();
    }

    public void CheckCost()
    {

        // A maxLevel of 0 or below means no cap; otherwise the capped upgrade shows Max and its
        // button stays disabled.
        if (upgrade.level >= data.maxLevel && data.maxLevel > 0)
        {
            costText.text = "Max";
            upgButton.interactable = false;
            return;
        }

        if (GM.player.GetResource(ResourceType.portalKnowledge).amount < upgCost)
        {
            upgButton.interactable = false;
        }
        else
        {
            upgButton.interactable = true;
        }

    }

    public void LevelUp()
    {
        //update the price first in case the user injected more knowledge between showing and upgrading
        UpdateUpgrade();

        if (GM.portalMgr.portalKnowledge.amount < upgCost)
        {
            GM.PopUpMessage("You can't afford that upgrade!");
            return;
        }

        //actual upgrade process
        GM.portalMgr.portalKnowledge.Spend(upgCost);
        GM.portalMgr.UpdateKnowledge();
        upgrade.Upgrade(data);
        UpdateUpgrade();

        // Buying the upgrade whose data id is 1000 also unlocks infinity portals, opens plot box
        // 54 and unlocks infinity map 1.
        if (data.id == 1000)
        {
            GM.player.Unlock(Unlocks.infinityPortals);
            GM.GeneratePlotBox(54);
            GM.player.maps.GetMap(MapType.infinity, 1).Unlock(GM);
        }
    }



    public void LoadUpgrade()
    {
        upgrade = GM.player.maps.GetFeatureUpgrade(upgradeID);
        data = FeatureUpgradeData.GetFeatureUpgradeData(feature, upgradeID);
        
        GM.tooltipPopup.tooltips[tipImage.name] = data.desc;

        // Ids 110 and 500 unlock once any secret map is unlocked, 600 and 601 once infinity
        // portals are unlocked, and every other id unlocks as soon as it loads.
        switch (upgradeID)
        {
            case 110:
            case 500:
                foreach(SecretMap map in GM.player.maps.secret)
                {
                    if (map.unlocked == true && upgrade.unlocked == false)
                    {
                        upgrade.Unlock();
                    }
                }

                break;
            case 600:
            case 601:
                if (GM.player.IsUnlocked(Unlocks.infinityPortals) == true)
                {
                    if(upgrade.unlocked == false)
                    {
                        upgrade.Unlock();
                    }
                }
                break;
            default:
                if (upgrade.unlocked == false)
                {
                    upgrade.Unlock();
                }
                break;
        }

        if (upgrade.unlocked == true)
        {
            lockImage.gameObject.SetActive(false);
        }
        else
        {
            lockImage.gameObject.SetActive(true);
        }

        

        UpdateUpgrade();
    }

    public void UpdateUpgrade()
    {
        upgradeValue.text = upgrade.GetFormattedBonus(data);

        if (upgrade.level >= data.maxLevel && data.maxLevel > 0)
        {
            costText.text = "Max";
            upgButton.interactable = false;
            return;
        }

        float origCost = data.startCost;

        // Additive cost is start plus increase times level, so 10 + 5 × 3 = 25; multiplicative is
        // start times increase to the power of level, so 10 × 2³ = 80. The exponential loop leaves
        // the start cost at levels 0 and 1, and at level 2 with start 10 and increase 1 gives 10 ×
        // 10 = 100.
        switch (data.costIncreaseType)
        {
            case IncreaseType.additive:
                upgCost = origCost + ((float)data.perLvlCostIncrease * upgrade.level);
                break;
            case IncreaseType.multiplicative:
                upgCost = origCost * Mathf.Pow((float)data.perLvlCostIncrease, upgrade.level);
                break;
            case IncreaseType.exponential:
                float tempCost = origCost;
                for (int i = 1; i < upgrade.level; i++)
                {
                    tempCost *= Mathf.Pow(tempCost, (float)data.perLvlCostIncrease);
                }
                upgCost = tempCost;
                break;
        }

        // The cost is rounded to a whole number before it is displayed and compared.
        upgCost = Mathf.Round(upgCost);


        costText.text = DisplayConversions.Display_KMBT(upgCost);

        CheckCost();
    }
}
