/*
 * Shows a single cost, either a resource amount or an item quantity, next to what the player
 * holds. It colours the held amount and enables the attached button by affordability.
 * AddResourceCost and AddItemCost each load the box and clear the other kind of cost, so CanAfford
 * and UpdateValues follow whichever was set last, checking the resource first. When the arboretum
 * has been purchased, FetchFromStorage moves a missing usable item quantity from apothecary
 * storage into the inventory, then asks the feature in boxLocation to redraw its panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CostBoxSimple : MonoBehaviour
{
    public GameManager GM;

    /// <summary>
    /// Chooses which feature panel FetchFromStorage refreshes after a fetch.
    /// </summary>
    public Feature boxLocation;
    public Image icon;
    /// <summary>
    /// Looked up from the player when a resource cost is loaded; UpdateValues reads its amount.
    /// </summary>
    public Resource playerHeldResource;
    public Resource costResource;
    public Item item;
    public int itemOwnedCount;
    
    public Image glowImage;
    public TextMeshProUGUI quantityHeldText, quantityCostText;
    public Image tooltipImage;
    public Button button;
    public AdvancedButton advButton;

    //Rarity Glows
    public Sprite crappyGlow;
    public Sprite commonGlow;
    public Sprite uncommonGlow;
    public Sprite rareGlow;
    public Sprite uberGlow;
    public Sprite epicGlow;
    public Sprite legendaryGlow;
    public Sprite mythicGlow;
    public Sprite divineGlow;
    public Sprite awesomeGlow;

    private void Awake() 
    {   
        if(this.tooltipImage != null)
        {
            // The random name gives each box its own tooltip key, since the tooltip table is keyed
            // by object name.
            this.tooltipImage.gameObject.name = Random.Range(0f, 10f).ToString();
        }

    }

    /// <summary>
    /// Loads an item cost and returns whether the player can afford it. Usable items get a cost
    /// tooltip for the required quantity, and other items get the normal item tooltip.
    /// </summary>
    public bool AddItemCost(Item item)
    {
        this.gameObject.SetActive(true);
        this.item = item;

        this.icon.sprite = item.GetData().image;

        if(this.tooltipImage != null)
        {
            this.tooltipImage.gameObject.SetActive(true);

            if (item.GetData().type == ItemType.usable)
            {
                GM.tooltipPopup.tooltips[this.tooltipImage.gameObject.name] = item.GetData().GenerateUsableCostBoxTooltip(GM, item.quantity);
            }
            else
            {
                GM.tooltipPopup.tooltips[this.tooltipImage.gameObject.name] = item.BuildItemTooltop(GM, false, false, false);
            }
        }

        if(item.GetData().type == ItemType.equipment)
        {
            Equipment equipCheck = item.ConvertToEquipment();

            // If the conversion fails, the glow falls back to the crappy rarity.
            if(equipCheck == null)
            {
                equipCheck = new Equipment(item.id, Rarity.crappy);
            }

            this.ShowGlowSprite(equipCheck.rarity);
        }
        else
        {
            this.ShowGlowSprite(item.GetData().rarity);
        }

        // Clearing costResource makes CanAfford and UpdateValues take the item branch.
        costResource = null;
        this.UpdateValues();

        return this.CanAfford();
    }

    public bool AddResourceCost(Resource cost)
    {
        // A null cost or a cost of type none returns false without changing the box's visibility
        // or contents.
        if(cost == null) { return false; }
        if(cost.type == ResourceType.none) { return false; }

        this.gameObject.SetActive(true);

        if(this.tooltipImage != null)
        {
            this.tooltipImage.gameObject.SetActive(false);
        }

        if(this.glowImage != null)
        {
            this.glowImage.color = Color.clear;
        }

        costResource = cost;

        this.icon.sprite = CustomFunx.GetResourceSprite(cost.type);
        this.playerHeldResource = GM.player.GetResource(cost.type);

        item = null;

        this.UpdateValues();

        return this.CanAfford();
    }

    /// <summary>
    /// Checks the resource cost first and then the item, colouring the held quantity red or green
    /// and toggling the button. With neither set, it returns false and changes nothing.
    /// </summary>
    public bool CanAfford()
    {
        if(this.costResource != null)
        {
            if(!GM.player.CanAffordResource(this.costResource))
            {
                quantityHeldText.color = Color.red;
                    this.DisableButton();

                return false;
            }
            else
            {
                quantityHeldText.color = Color.green;
                    this.EnableButton();

                return true;
            }
        }
        else if(this.item != null)
        {
            if(!GM.player.CanAffordItem(this.item, GM, 1))
            {
                quantityHeldText.color = Color.red;

                Purchase arbo = GM.player.GetPurchase((int)Purchasable.arboretum);

                // An unaffordable item still leaves the button enabled once the arboretum has been
                // purchased at least once, although false is returned.
                if (arbo.purchased <= 0)
                {
                    this.DisableButton();
                }
                else
                {
                    this.EnableButton();
                }

                return false;
            }
            else
            {
                quantityHeldText.color = Color.green;
                this.EnableButton();
                return true;
            }
        }

        return false;
    }

    public void DisableButton()
    {
        if(this.button != null)
        {
            this.button.interactable = false;
        }
        if(this.advButton != null)
        {
            this.advButton.interactable = false;
        }
    }

    public void EnableButton()
    {
        if(this.button != null)
        {
            this.button.interactable = true;
        }
        if(this.advButton != null)
        {
            this.advButton.interactable = true;
        }
    }

    /// <summary>
    /// Tops up the inventory from apothecary storage: needing 5 and owning 2 fetches 3, but only
    /// when storage holds at least 3. It stops early for equipment, for materials, for items
    /// already owned in full, and when the arboretum has not been purchased.
    /// </summary>
    public void FetchFromStorage()
    {
        if (this.item == null) { return; }

        itemOwnedCount = GM.inventoryMgr.GetItemCountFromInventory(item.id, item.GetData().type);

        if (item.GetData().type == ItemType.equipment)
        {
            return;
        }

        if (this.item.GetData().type == ItemType.material)
        {
            return;
        }

        if (this.item.quantity <= this.itemOwnedCount)
        {
            return;
        }

        Purchase arbo = GM.player.GetPurchase((int)Purchasable.arboretum);

        if (arbo.purchased <= 0)
        {
            return;
        }

        int fetchAmt = this.item.quantity - this.itemOwnedCount;

        if (GM.player.apothecary.GetStoredQty(this.item.id) < fetchAmt)
        {
            return;
        }

        Item fetched = new Item(this.item.id, fetchAmt);
        // The item is added to the inventory before it is removed from storage, then the tooltip
        // and the owning panel are redrawn; locations not listed in the switch get no refresh.
        GM.inventoryMgr.GainItem(fetched, false, Feature.inventory, false);
        GM.player.apothecary.RemoveItemFromStorage(fetched.id, fetched.quantity);

        if (this.tooltipImage != null)
        {
            GM.tooltipPopup.tooltips[this.tooltipImage.gameObject.name] = item.GetData().GenerateUsableCostBoxTooltip(GM, item.quantity);
        }

        switch(this.boxLocation)
        {
            case Feature.artifacts: GM.artifactMgr.ShowDetailsPanel(GM.artifactMgr.selectedArtifact); break;
            case Feature.blacksmith: GM.blacksmithMgr.ShowUpgradeCosts(-1); break;
            case Feature.blessings: GM.blessingMgr.OpenOfferingPanel(); break;
            case Feature.fortress: GM.fortressMgr.UpdateUpgradeCosts(GM.fortressMgr.currentSelectedUpgrade); break;
        }
    }

    public void ShowGlowSprite(Rarity rarity)
    {
        // White makes the glow visible again after AddResourceCost set it to clear; a rarity not
        // in the switch keeps the previous sprite.
        this.glowImage.color = Color.white;

        switch(rarity)
        {
            case Rarity.crappy: glowImage.sprite = crappyGlow; break;
            case Rarity.common: glowImage.sprite = commonGlow; break;
            case Rarity.uncommon: glowImage.sprite = uncommonGlow; break;
            case Rarity.rare: glowImage.sprite = rareGlow; break;
            case Rarity.uber: glowImage.sprite = uberGlow; break;
            case Rarity.epic: glowImage.sprite = epicGlow; break;
            case Rarity.legendary: glowImage.sprite = legendaryGlow; break;
            case Rarity.mythic: glowImage.sprite = mythicGlow; break;
            case Rarity.divine: glowImage.sprite = divineGlow; break;
            case Rarity.awesome: glowImage.sprite = awesomeGlow; break;
        }
    }

    public void UpdateValues()
    {
        if(this.costResource != null)
        {
            this.quantityCostText.text = DisplayConversions.Display_KMBT(costResource.amount);
            this.quantityHeldText.text = DisplayConversions.Display_KMBT(this.playerHeldResource.amount);
        }
        else if(this.item != null)
        {
            if (item.GetData().type == ItemType.equipment)
            {
                Equipment equipCheck = item.ConvertToEquipment();

                // Here a failed conversion falls back to the item's own rarity, so the owned count
                // is taken for that rarity.
                if (equipCheck == null)
                {
                    equipCheck = new Equipment(item.id, item.rarity);
                }

                this.itemOwnedCount = GM.inventoryMgr.GetEquipmentCountFromInventory(equipCheck.id, equipCheck.rarity);
            }
            else
            {
                this.itemOwnedCount = GM.inventoryMgr.GetItemCountFromInventory(item.id, item.GetData().type);
            }
            
            this.quantityCostText.text = DisplayConversions.Display_KMBT(this.item.quantity);
            this.quantityHeldText.text = DisplayConversions.Display_KMBT(this.itemOwnedCount);
        }
    }
}
