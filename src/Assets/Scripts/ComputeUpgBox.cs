/*
 * Displays one compute upgrade in the computing screen and buys it. LoadUpgrade shows either an
 * unlock mask or the upgrade's name, art, level, current bonus and cost. UpdateCost enables the
 * button only when the player holds enough of the priced resource or component. Upgrade first
 * re-runs UpdateCost and goes through the computing manager's confirmation when the player has
 * that turned on. Otherwise it levels up, pays, spawns six compute effects and has the manager
 * refresh its values and return to page 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComputeUpgBox : MonoBehaviour
{
    public GameManager GM;

    public ComputeUpgrade computeUpgrade;

    public TMPro.TMP_Text upgName;
    public Image upgImage;
    public TMPro.TMP_Text upgDesc;

    public Transform upgLevelBG;
    public TMPro.TMP_Text upgLevel;
    public TMPro.TMP_Text upgBonusValue;

    public Transform costBox;
    public Button upgButton;
    public Image upgCostImage;
    public TMPro.TMP_Text upgCostAmount;

    public Transform unlockMask;
    public TMPro.TMP_Text unlockLevel;

    public GameObject computeResourcePrefab;

    /// <summary>
    /// Effects are parented to the upgrade button with worldPositionStays false, so (0, 0, 1) is an
    /// offset from the button.
    /// </summary>
    public GameObject GenerateEffectPrefab()
    {
        Vector3 worldPos = new Vector3(0f, 0f, 1);
        GameObject prefab = Instantiate(computeResourcePrefab, worldPos, Quaternion.identity);
        prefab.transform.SetParent(this.upgButton.transform, false);

        return prefab;
    }

    public void LoadUpgrade(ComputeUpgrade upgrade)
    {
        this.computeUpgrade = upgrade;
        ComputeUpgradeData data = this.computeUpgrade.GetData();

        this.gameObject.SetActive(true);

        if(GM.computingMgr.computingFeature.level < data.unlockLevel)
        {
            unlockMask.gameObject.SetActive(true);
            upgLevelBG.gameObject.SetActive(false);
            this.unlockLevel.text = "lv " + data.unlockLevel.ToString();
        }
        else
        {
            unlockMask.gameObject.SetActive(false);
            upgLevelBG.gameObject.SetActive(true);

            this.upgName.text = data.name;
            this.upgImage.sprite = data.image;
            this.upgDesc.text = data.desc;

            // A maxLevel of 0 never hides the cost box; any positive maxLevel hides it once that
            // level is reached.
            if(this.computeUpgrade.level >= data.maxLevel && data.maxLevel > 0)
            {
                this.costBox.gameObject.SetActive(false);
            }
            else
            {
                this.costBox.gameObject.SetActive(true);
            }

            this.UpdateLevel();
            this.UpdateValue();
            this.UpdateCost();
        }
    }

    public void UpdateCost()
    {
        ComputeUpgradeData data = this.computeUpgrade.GetData();
        // The upgrade is priced in a resource only when resCost exists with a positive amount;
        // otherwise it is priced in the component named by compCost.
        bool resCost = false;

        if(data.resCost != null)
        {
            if(data.resCost.amount > 0)
            {
                resCost = true;
            }
        }

        // The manager's cost bonus divides the price, which is rounded up and kept at least 1: 250
        // / 2 gives 125, 5 / 3 gives 2, and a zero price becomes 1.
        double cost = System.Math.Ceiling( this.computeUpgrade.GetUpgCost() / GM.computingMgr.upgCostBonus );

        if(cost < 1)
        {
            cost = 1;
        }

        this.upgCostAmount.text = DisplayConversions.Display_KMBT(cost);

        if(resCost)
        {
            this.upgCostImage.sprite = CustomFunx.GetResourceSprite(data.resCost.type);

            if (GM.player.CanAffordResource(new Resource(data.resCost.type, cost)))
            {
                this.upgButton.interactable = true;
            }
            else
            {
                this.upgButton.interactable = false;
            }
        }
        else
        {
            this.upgCostImage.sprite = Resources.Load<Sprite>("Icons/UI/computing/components/" + data.compCost.id.ToString());
            List<int> compMetrics = GM.player.computing.GetComponentMetrics(data.compCost.id);

            // Available components are the first metric minus the second, compared against the
            // cost.
            if(compMetrics[0] - compMetrics[1] >= cost)
            {
                this.upgButton.interactable = true;
            }
            else
            {
                this.upgButton.interactable = false;
            }
        }
    }

    public void UpdateLevel()
    {
        this.upgLevel.text = this.computeUpgrade.level.ToString();
    }

    public void UpdateValue()
    {
        ComputeUpgradeData data = this.computeUpgrade.GetData();

        switch(data.id)
        {
            case 970:
                double discard = GM.computingMgr.compute.GetDiscarded();
                // Upgrade ids 970 and 980 show a log-scaled bonus, from the discarded amount and
                // from the current compute amount. Each reads 1x until the upgrade has a level and
                // that amount is above 10.
                if (this.computeUpgrade.level > 0 && discard > 10.00)
                {
                    this.upgBonusValue.text = DisplayConversions.Xmult(this.computeUpgrade.GetLogBonus((float)discard), 2);
                }
                else
                {
                    this.upgBonusValue.text = "1x";
                }
                break;
            case 980:
                if (this.computeUpgrade.level > 0 && GM.computingMgr.compute.amount > 10.00)
                {
                    this.upgBonusValue.text = DisplayConversions.Xmult(this.computeUpgrade.GetLogBonus((float)GM.computingMgr.compute.amount), 2);
                }
                else
                {
                    this.upgBonusValue.text = "1x";
                }
                break;
            default:
                // Other upgrades show mult values as a multiplier and any other mod type as the
                // plain value.
                if(data.modType == ModType.mult)
                {
                    this.upgBonusValue.text = DisplayConversions.Xmult(this.computeUpgrade.GetValue(), 2);
                }
                else
                {
                    this.upgBonusValue.text = this.computeUpgrade.GetValue().ToString();
                }
            break;
        }
    }

    public void Upgrade()
    {
        // UpdateCost runs first so that the interactable flag reflects current holdings before it
        // is used as the affordability check.
        UpdateCost();
        if(!this.upgButton.interactable)
        {
            GM.PopUpMessage("You can not afford that upgrade!");
            return;
        }

        ComputeUpgradeData data = this.computeUpgrade.GetData();
        double cost = System.Math.Ceiling(this.computeUpgrade.GetUpgCost() / GM.computingMgr.upgCostBonus);

        if(cost < 1)
        {
            cost = 1;
        }

        // With confirmations on and none given yet, this box is stored as the manager's selected
        // upgrade and the confirmation is shown; nothing is spent or levelled in this call.
        if(GM.player.computing.confirmActions && !GM.computingMgr.upgradeConfirmed)
        {
            GM.computingMgr.selectedUpgrade = this;
            GM.computingMgr.ShowConfirmation();
        }
        else
        {
            this.computeUpgrade.LevelUp(GM);
            GM.PopUpMessage("Upgraded " + data.name + " successfully!");

            // A missing resCost means the cost is paid in components, with the count converted to
            // an int.
            if(data.resCost == null)
            {
                GM.player.computing.DestroyComponent(data.compCost.id, System.Convert.ToInt32(cost));
            }
            else
            {
                GM.player.SpendResource(data.resCost.type, cost);
            }

            Sprite computeImage = CustomFunx.GetResourceSprite(ResourceType.compute);

            for(int x = 0; x < 6; x++)
            {
                GameObject compGo = GenerateEffectPrefab();
                Fade compFade = compGo.GetComponent<Fade>();
                compFade.FadingImage.sprite = computeImage;
                compFade.fadingText.text = "";
                compFade.SetUpFade();
            }

            GM.computingMgr.UpdateChipValues();
            GM.computingMgr.UpdateBonuses();
            GM.computingMgr.ChangeUpgPage(0);
        }
    }
}
