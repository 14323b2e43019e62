using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StoreSellSlot : MonoBehaviour
{
    public GameManager GM;

    public Feature feature;     //the feature that the sell slot is being used for

    public Item item;           //current item to be purchased or sold in this slot
    [NonSerialized]
    public ItemData data;

    public ResourceType resourceCostType = ResourceType.mullets;    //defines the resource that will be used to pay the cost of the item

    public int itemQty;     //the quantity of item to be purchased
    public double cost;     //the price to buy or sell the item

    public AdvancedButton selectItemButton;     //the button used to select the item for the transaction (if empty this button will be inactive)

    public Image image;                 //field for the image of the item
    public Transform lowerSection;      //portion that will be hidden if the slot is empty (no item)

    public Image[] frame;               //frame border of the item (based on the rarity)
    public Image glowImage;             //image used to create a glow around the item (based on the rarity)
    public Image costImage;             //image used to identify mullets vs ooze

    public TextMeshProUGUI qtyText;     //portion that will display the quantity of the item to be purchased
    public TextMeshProUGUI costText;    //portion that will display the cost of the item

    public Image tipInfoImage;          //portion that will trigger a tooltip pane for the item, this will be and "empty" fields of the sell slot

    public Image[] specialPropertySlot; //the special property slots
    public Sprite fullSlot;
    public Sprite emptySlot;

    public TMP_Text levelText;              //for displaying the item level (if applicable)
    public Image elementImage;              //for displaying the element of the item for weapons (if applicable)

    public void Awake()
    {
        if (tipInfoImage != null)
        {
            tipInfoImage.gameObject.name = CustomFunx.GetRandomNumber(10, 20).ToString();
        }
    }

    public void HidePropertySlots()
    {
        foreach(Image img in specialPropertySlot)
        {
            img.gameObject.SetActive(false);
        }
    }

    public void LoadEquipment(Item item)
    {
        var equipment = item.ConvertToEquipment();
        data = equipment.GetData();

        gameObject.SetActive(true);
        this.item = equipment;

        if (equipment.GetData().slot == EquipSlot.weapon && elementImage != null)
        {
            if(equipment.element == Element.none)
            {
                elementImage.gameObject.SetActive(false);
            }
            else
            {
                elementImage.gameObject.SetActive(true);
                elementImage.sprite = Resources.Load<Sprite>("Icons/Elements/" + equipment.element);
            }
        }
        else if(elementImage != null)
        {
            elementImage.gameObject.SetActive(false);
        }

        costImage.sprite = CustomFunx.GetResourceSprite(ResourceType.mullets);

        double eqValue = equipment.GetValue();

        if (feature == Feature.armory)
        {
            eqValue = eqValue / GM.armoryMgr.armoryCostReduxBonus;
        }

        costText.text = DisplayConversions.Display_KMBT(eqValue);
        lowerSection.gameObject.SetActive(true);
        tipInfoImage.gameObject.SetActive(true);

        image.color = Color.white;
        glowImage.color = Color.white;
        costImage.color = Color.white;

        image.sprite = item.GetData().image;
        levelText.text = "lv " + equipment.level.ToString("n0");
       
        qtyText.text = "";

        glowImage.sprite = CustomFunx.GetGlowImage(equipment.rarity);

        SetFrame(equipment.rarity);

        GM.tooltipPopup.tooltips[tipInfoImage.name] = item.BuildItemTooltop(GM);

        SetPropertySlots();
    }

    //load up a specific item (typically an item that will be placed up for purachase)
    public void LoadItem(ItemData data, int qty, double cost, ResourceType resourceType)
    {
        gameObject.SetActive(true);
        lowerSection.gameObject.SetActive(true);
        tipInfoImage.gameObject.SetActive(true);

        image.color = Color.white;
        glowImage.color = Color.white;
        costImage.color = Color.white;

        resourceCostType = resourceType;                                                        //cache this for later
        costImage.sprite = CustomFunx.GetResourceSprite(resourceCostType);

        if (elementImage != null)
        {
            elementImage.gameObject.SetActive(false);
        }

        if (levelText != null)
        {
            levelText.text = "";
        }

        selectItemButton.interactable = true;

        this.data = data;
        this.cost = cost;
        image.sprite = data.image;
        qtyText.text = qty.ToString();
        itemQty = qty;

        glowImage.sprite = CustomFunx.GetGlowImage(data.rarity);

        SetFrame(data.rarity);

        switch (resourceCostType)
        {
            case ResourceType.ooze:
                costText.text = costText.text = cost.ToString("n1");
                break;
            case ResourceType.ooze2:
            case ResourceType.ooze3:
                costText.text = cost.ToString("n2");
                break;
            case ResourceType.ooze4:
                costText.text = cost.ToString("n3");
                break;
            case ResourceType.ooze5:
                costText.text = cost.ToString("n4");
                break;
            case ResourceType.ooze6:
                costText.text = cost.ToString("n5");
                break;
            default:
                costText.text = DisplayConversions.Display_KMBT(cost);
                break;
        }

        item = new Item(data.id, qty);

        GM.tooltipPopup.tooltips[tipInfoImage.name] = item.BuildItemTooltop(GM);
    }

    public void CopySlot(StoreSellSlot slot)
    {
        data = slot.data;

        if(data.type == ItemType.equipment)
        {
            LoadEquipment(slot.item);
            return;
        }

        LoadItem(slot.data, slot.itemQty, slot.cost, slot.resourceCostType);

    }

    // purchase item for quantity of 99 (instant purchase without going to the purchase panel)
    public void QuickBuy()
    {
        if (data == null)
        {
            return;
        }

        switch (feature)
        {
            case Feature.armory:
                GM.armoryMgr.SelectItem(this);
                GM.armoryMgr.PurchaseItem();
                break;
            case Feature.apothecary:
                GM.apothecaryMgr.SelectItem(this);
                GM.apothecaryMgr.ChangeQuantityButton(99);

                switch (GM.apothecaryMgr.apothecaryMode)
                {
                    case ApothecaryMode.donate:
                        GM.apothecaryMgr.DonateItemBtnPressed();
                        break;
                    case ApothecaryMode.purchase:
                        GM.apothecaryMgr.PurchaseItem();
                        break;
                }
                break;

            case Feature.bazaar:
                GM.bazaarMgr.SelectItem(this);
                GM.bazaarMgr.ChangeQuantityButton(99);

                switch (GM.bazaarMgr.bazaarMode)
                {
                    case BazaarMode.dispose:
                        GM.bazaarMgr.DisposeItemBtnPressed();
                        break;
                    case BazaarMode.purchase:
                        GM.bazaarMgr.PurchaseItem();
                        break;
                }
                break;
        }
    }

    public void SelectItem(bool keepQty = false)
    {
        if (data == null)
        {
            return;
        }

        image.color = Color.green;
        glowImage.color = Color.clear;

        switch (feature)
        {
            case Feature.apothecary:
                GM.apothecaryMgr.SelectItem(this);
                break;
            case Feature.armory:
                GM.armoryMgr.SelectItem(this);
                break;
            case Feature.bazaar:
                GM.bazaarMgr.SelectItem(this, keepQty);
                break;
            default:
                return;
        }
    }

    public void SetPropertySlots()
    {
        var i = 0;
        var equipment = item.ConvertToEquipment();
        
        if(equipment != null)
        {
            for (i = 0; i < equipment.properties.Count; i++)        //loop through properties up to number of property slots
            {
                specialPropertySlot[i].gameObject.SetActive(true);
                specialPropertySlot[i].sprite = fullSlot;
            }

            for(; i < equipment.propertySlots; i++)              //continue looping through any remaining slots (unopened empty slots)
            {
                specialPropertySlot[i].gameObject.SetActive(true);
                specialPropertySlot[i].sprite = emptySlot;
            }
        }

        for(; i < 4; i++)                                          //continue ,opp through remaining slots (slots that are unavailable to open)
        {
            specialPropertySlot[i].gameObject.SetActive(false);
        }
    }

    //show an empty slot (nothing inside)
    public void ShowEmpty()
    {
        gameObject.SetActive(true);
        lowerSection.gameObject.SetActive(false);

        selectItemButton.interactable = false;

        image.color = Color.clear;
        glowImage.color = Color.clear;
        
        tipInfoImage.gameObject.SetActive(false);

        qtyText.text = "";
        costText.text = "";
        costImage.color = Color.clear;

        if (elementImage != null)
        {
            elementImage.gameObject.SetActive(false);
        }

        if (levelText != null)
        {
            levelText.text = "";
        }

        data = null;
        item = null;
        
        foreach(Image img in frame)
        {
            img.color = MyColors.empty;
        }

        HidePropertySlots();
    }

    public void SetFrame(Rarity rarity)
    {
        glowImage.color = Color.white;
        
        Color color = MyColors.empty;

        switch (rarity)
        {
            case Rarity.crappy:
                color = MyColors.crappy;
                break;
            case Rarity.common:
                if (item == null || data == null || data.type != ItemType.equipment)
                {
                    //NOTE: should never get here (commons are equipment only)
                    color = MyColors.uncommon;
                }
                else
                {
                    color = MyColors.common;
                }
                break;
            case Rarity.uncommon:
                color = MyColors.uncommon;
                break;
            case Rarity.rare:
                color = MyColors.rare;
                break;
            case Rarity.uber:
                color = MyColors.uber;
                break;
            case Rarity.epic:
                color = MyColors.epic;
                break;
            case Rarity.legendary:
                color = MyColors.legendary;
                break;
            case Rarity.mythic:
                color = MyColors.mythic;
                break;
            case Rarity.divine:
                color = MyColors.divine;
                break;
            case Rarity.awesome:
                color = MyColors.awesome;
                break;
        }

        foreach(Image img in frame)
        {
            img.color = color;
        }
    }

    public void DeselectItem()
    {
        if(data == null)
        {
            return;
        }

        image.color = Color.white;
        glowImage.color = Color.white;

        selectItemButton.interactable = true;
    }
}
