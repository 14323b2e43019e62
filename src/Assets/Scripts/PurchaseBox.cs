/*
 * Fills one shop entry, either from a PurchaseData with its Purchase record or from an ItemData
 * with the player's stock for it. LoadPurchase checks the unlock conditions and shows a
 * placeholder when they fail. Otherwise it fills the entry and calls CheckBoughtAffordable, which
 * enables the button by remaining purchases and by UpdateButton's resource check. Whether
 * limitText is assigned switches the box between the daily-limit display and the sold-out image.
 * The button handlers only open confirmation boxes on the purchase manager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PurchaseBox : MonoBehaviour
{
    public GameManager GM;

    [System.NonSerialized]
    public PurchaseData purchaseData;

    [System.NonSerialized]
    public ItemData itemData;

    public Purchase purchase;

    public Image purchaseImage;
    public TMP_Text purchaseName;
    public TextMeshProUGUI purchaseDesc;
    public Image purchaseInfoTip;
    public Button purchaseBtn;
    public Image costImage;
    public TextMeshProUGUI costText;
    public Image purchasedImage;
    public Image rarityImage;
    public Image frame;
    public TMP_Text limitText; //use for repeatables only

    /// <summary>
    /// Renames the info-tip object to a number from CustomFunx.GetRandomNumber(112, 114);
    /// LoadItemPurchase uses that name as the tooltip key.
    /// </summary>
    public void Awake()
    {
        if (purchaseInfoTip != null)
        {
            this.purchaseInfoTip.gameObject.name = CustomFunx.GetRandomNumber(112, 114).ToString();
        }
    }

    /// <summary>
    /// Example: with levels 3 and purchased 1 the text offers 2 more purchases today. UpdateButton
    /// runs only while purchases remain, so its affordability check can only turn the button off
    /// again.
    /// </summary>
    public void CheckBoughtAffordable()
    {
        if (limitText != null)
        {
            int remainingPurchases = purchaseData.levels - purchase.purchased;
            limitText.text = "You can buy this " + remainingPurchases.ToString() + " more time" + CustomFunx.PluralOrNot(remainingPurchases, false, false) + " today";
            if (remainingPurchases <= 0) purchaseBtn.interactable = false;
            else
            {
                purchaseBtn.interactable = true;
                UpdateButton();
            }
            return;
        }
        // A levels value of 0 or below never counts as sold out.
        if (purchase.purchased >= purchaseData.levels && purchaseData.levels > 0)
        {
            purchaseBtn.gameObject.SetActive(false);
            purchasedImage.gameObject.SetActive(true);
        }
        else
        {
            purchaseBtn.gameObject.SetActive(true);
            purchasedImage.gameObject.SetActive(false);
            UpdateButton();
        }
    }

    public void HideBox()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs limitText and purchaseInfoTip assigned, since both are used without null checks. The
    /// button is enabled only when the player holds at least baseValue of the cost resource and the
    /// stock at this item's index is at least 1.
    /// </summary>
    public void LoadItemPurchase(ItemData data)
    {
        gameObject.SetActive(true);
        itemData = data;
        SetRarityColors(data.rarity);
        purchaseImage.sprite = data.image;
        purchaseName.text = data.name;
        costImage.sprite = CustomFunx.GetResourceSprite(data.resourceCostType);
        costText.text = data.baseValue.ToString();
        limitText.text = "Qty Remaining: " + GM.player.purchase.stock[PurchaseData.GetItemIndex(data.id)].ToString();
        if (GM.player.GetResource(data.resourceCostType).amount < data.baseValue || GM.player.purchase.stock[PurchaseData.GetItemIndex(data.id)] < 1)
        {
            purchaseBtn.interactable = false;
        }
        else
        {
            purchaseBtn.interactable = true;
        }
        GM.tooltipPopup.tooltips[purchaseInfoTip.gameObject.name] = data.GenerateSpecialTooltip(GM);
    }

    public void LoadPurchase(PurchaseData data, Purchase purch)
    {
        gameObject.SetActive(true);

        
        // Each later check runs only while the entry is still unlocked, so the first failing
        // requirement decides.
        bool unlocked = true;

        if (data.requiredPurchase > 0 && GM.player.GetPurchase(data.requiredPurchase).purchased == 0) unlocked = false;
        if (unlocked && data.requiredFeature != Feature.none) unlocked = GM.player.GetFeature(data.requiredFeature).unlocked;
        if (unlocked && data.reqdUnlock != Unlocks.none) unlocked = GM.player.IsUnlocked(data.reqdUnlock);

        purchaseData = data;
        purchase = purch;
        // Cost text and cost icon are set before the locked return, so a locked entry still shows
        // its price.
        UpdateCost();
        costImage.sprite = CustomFunx.GetResourceSprite(data.costType);
        if (!unlocked)
        {
            purchaseName.text = "??????";
            purchaseImage.sprite = Resources.Load<Sprite>("Icons/UI/questionMark");
            purchaseDesc.text = "Will be availble when the associated feature is unlocked or required purchase is made";
            purchasedImage.gameObject.SetActive(false);
            purchaseBtn.interactable = false;
            if (limitText != null)
            {
                limitText.text = "You can buy this ??? more times today";
            }
            
            return;
        }
        // For this id the number already bought is cast to Rarity to pick the icon, and name and
        // description are formatted from the purchase record.
        if (data.id == 71) //randoAscend
        {
            Rarity rn = (Rarity)purch.purchased;

            purchaseImage.sprite = Resources.Load<Sprite>("Icons/Rarity/" + rn.ToString());

            purchaseName.text = purchaseData.GetFormattedDesc(purch);
            purchaseDesc.text = purchaseData.GetFormattedLongDesc(purch);
        }
        else
        {
            purchaseName.text = purchaseData.description;
            purchaseImage.sprite = purchaseData.purchaseImage;
            purchaseDesc.text = purchaseData.descriptionLong;
        }
        
        CheckBoughtAffordable();
    }

    public void ItemPurchase()
    {
        // Stock is checked again at click time, since it can change after the box was loaded.
        if (GM.player.purchase.stock[PurchaseData.GetItemIndex(itemData.id)] < 1) return;
        GM.purchaseMgr.ShowRepeatableConfirmationBox(this.itemData);
    }

    public void OneTimePurchase()
    {
        // Passes this box along with the purchase and its data to the manager's one-time
        // confirmation box.
        GM.purchaseMgr.ShowOneTimeConfirmationBox(this.purchase, this.purchaseData, this);
    }

    /// <summary>
    /// A rarity with no case here leaves the frame colour unchanged.
    /// </summary>
    public void SetRarityColors(Rarity rarity)
    {
        rarityImage.color = Color.white;
        rarityImage.sprite = CustomFunx.GetGlowImage(rarity);
        switch (rarity)
        {
            case Rarity.crappy:
                {
                    frame.color = MyColors.crappy;
                    break;
                }
            case Rarity.common:
                {
                    frame.color = MyColors.common;
                    break;
                }
            case Rarity.uncommon:
                {
                    frame.color = MyColors.uncommon;
                    break;
                }
            case Rarity.rare:
                {
                    frame.color = MyColors.rare;
                    break;
                }
            case Rarity.uber:
                {
                    frame.color = MyColors.uber;
                    break;
                }
            case Rarity.epic:
                {
                    frame.color = MyColors.epic;
                    break;
                }
            case Rarity.legendary:
                {
                    frame.color = MyColors.legendary;
                    break;
                }
            case Rarity.mythic:
                {
                    frame.color = MyColors.mythic;
                    break;
                }
            case Rarity.divine:
                {
                    frame.color = MyColors.divine;
                    break;
                }
            case Rarity.awesome:
                {
                    frame.color = MyColors.awesome;
                    break;
                }
        }
    }

    /// <summary>
    /// The price is looked up for the count already bought, so it follows GetCost as that count
    /// grows.
    /// </summary>
    public void UpdateButton()
    {        
        if (GM.player.GetResource(purchaseData.costType).amount < purchaseData.GetCost(purchase.purchased))
        {
            purchaseBtn.interactable = false;
        }
        else
        {
            purchaseBtn.interactable = true;
        }
    }

    public void UpdateCost()
    {
        costText.text = purchaseData.GetCost(purchase.purchased).ToString("n0");
    }
}
