/*
 * A single UI cell that can show a held item or equipment piece, a resource, a crafting, database
 * or brewing entry, a locked recipe, or a reward such as an artifact, book or class. Most loaders
 * start from ClearSlot and then set the icon, texts, overlays and tooltip text. The tooltip text
 * lives in the shared tooltip dictionary, keyed by the tooltip image's name. ClickSlot decides
 * what a click does from which container is the slot's parent and from data, item and inInventory,
 * so each loader's choice of those fields controls click behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InventorySlot : MonoBehaviour
{
    public GameManager GM;

    public Item item;               //item shown in this slot, if any
    [NonSerialized]
    public ItemData data;           //data of what is shown in this slot (also for database and recipe entries)
    [NonSerialized]
    public bool inInventory;        //slot shows an item the player holds and can use

    public Image icon;
    public Image glowImage;
    public Image selectedImage;
    public Image lockImage;
    public Image tooltipImage;      //the image that triggers the tooltip pane for the slot
    public TextMeshProUGUI quantityText;
    public TMP_Text levelText;
    public Transform removeButton;
    public Transform requiredLevelBG;
    public TMP_Text requiredLevelText;
    /// <summary>
    /// Shown and filled by SetPropertySlots; the array's length caps how many property markers can
    /// appear.
    /// </summary>
    public Image[] propertySlots = new Image[0];
    public Sprite fullSlot;
    public Sprite emptySlot;

    #region Items
    /// <summary>
    /// Does not call ClearSlot, so the selection overlay keeps its state; every other field it
    /// shows is overwritten.
    /// </summary>
    public void AddItem(Item item, bool inInventory = true)
    {
        this.item = item;
        this.inInventory = inInventory;
        data = item.GetData();
        gameObject.SetActive(true);
        ShowIcon(data.image);
        quantityText.color = Color.white;
        Equipment equip = item.ConvertToEquipment();
        // Equipment shows its level and property markers instead of a quantity; anything else
        // shows its quantity.
        if (equip != null)
        {
            quantityText.text = "";
            levelText.text = "lv " + equip.level.ToString("n0");
            ShowGlowSprite(equip.rarity);
            SetPropertySlots(equip.propertySlots, equip.properties.Count);
        }
        else
        {
            quantityText.text = item.quantity.ToString("n0");
            levelText.text = "";
            ShowGlowSprite(data.rarity);
            HideAllPropertySlots();
        }
        lockImage.gameObject.SetActive(item.locked);
        SetTip(item.BuildItemTooltop(GM));
    }

    public void AddItemCombatReward(Item item)
    {
        // Passing false means a click on this slot never reaches Item.Use.
        AddItem(item, false);
    }

    public void LoadEquippedEquipment(Equipment equip)
    {
        AddItem(equip, false);
    }

    public void AddResource(Resource res)
    {
        // ClearSlot leaves data null, so clicks on a resource do nothing.
        ClearSlot();
        gameObject.SetActive(true);
        ShowIcon(CustomFunx.GetResourceSprite(res.type));
        quantityText.text = DisplayConversions.Display_KMBT(res.amount);
        SetTip(res.DisplayName());
    }

    public void CopySlot(InventorySlot slot)
    {
        // With an item, the copy goes through AddItem as not held. Without one, it copies data,
        // icon, texts and the source's tooltip, using an empty tip when the source has none, and
        // the glow stays cleared.
        if (slot.item != null)
        {
            AddItem(slot.item, false);
            return;
        }
        ClearSlot();
        data = slot.data;
        ShowIcon(slot.icon.sprite);
        quantityText.text = slot.quantityText.text;
        levelText.text = slot.levelText.text;
        SetTip(GM.tooltipPopup.tooltips.ContainsKey(slot.tooltipImage.name) ? GM.tooltipPopup.tooltips[slot.tooltipImage.name] : "");
    }

    public void UpdateQuantity(int qty)
    {
        quantityText.text = qty.ToString("n0");
    }

    /// <summary>
    /// AddItem and ClearSlot set the colour back to white.
    /// </summary>
    public void CannotAfford()
    {
        quantityText.color = Color.red;
    }
    #endregion

    #region Database and Recipes
    public void AddCraftingEquipment(ItemData data, bool selected)
    {
        LoadData(data, data.GenerateCraftEquipTooltip(GM));
        levelText.text = "lv " + data.level.ToString("n0");
        // The requirement badge shows only while the blacksmith feature's level is below the
        // item's requirement; e.g. level 4 with a requirement of 5 shows it.
        requiredLevelBG.gameObject.SetActive(GM.blacksmithMgr.blacksmithFeature.level < data.blacksmithLevelReq);
        requiredLevelText.text = data.blacksmithLevelReq.ToString();
        selectedImage.gameObject.SetActive(selected);
    }

    public void AddDatabaseEquipment(ItemData data)
    {
        LoadData(data, data.GenerateCraftEquipTooltip(GM));
    }

    public void AddDatabaseConsumable(ItemData data)
    {
        LoadData(data, data.GenerateUsableTooltip(GM));
    }

    public void AddDatabaseMaterial(ItemData data)
    {
        LoadData(data, data.GenerateMaterialTooltip(GM));
    }

    public void AddDistillerItem(ItemData data)
    {
        LoadData(data, data.GenerateUsableTooltip(GM));
        // This sets item as well as data, while inInventory stays false from ClearSlot.
        item = new Item(data.id);
    }

    public void AddKnownBrewIngedient(ItemData data, bool selected, int qty)
    {
        LoadData(data, data.GenerateMaterialTooltip(GM));
        // A zero quantity leaves the count blank, as ClearSlot left it.
        if (qty > 0) quantityText.text = qty.ToString("n0");
        selectedImage.gameObject.SetActive(selected);
    }

    public void AddUnknownBrewIngedient(ItemData data)
    {
        LoadData(data, "You have not discovered this yet");
        // Data stays loaded, so ClickSlot still acts on it, but the icon is replaced after
        // LoadData.
        ShowIcon(Resources.Load<Sprite>("Icons/UI/questionMark"));
    }

    public void LockSlot()
    {
        // Data stays null after ClearSlot, so a locked slot ignores clicks.
        ClearSlot();
        gameObject.SetActive(true);
        lockImage.gameObject.SetActive(true);
        SetTip("You have not unlocked this recipe yet");
    }
    #endregion

    #region Other Rewards
    public void LoadArtifact(ArtifactData artifact)
    {
        // Like the other reward loaders below, this clears data, so the slot ignores clicks.
        ClearSlot();
        ShowIcon(artifact.icon);
        SetTip(artifact.name + "\n\n" + artifact.desc);
    }

    public void LoadBook(BookData book)
    {
        ClearSlot();
        ShowIcon(book.bookImage);
        SetTip(book.name + "\n\n" + book.flavorText);
    }

    public void LoadResearch(ResearchData research)
    {
        ClearSlot();
        ShowIcon(research.icon);
        SetTip(research.name + "\n\n" + research.desc);
    }

    public void LoadTroll(int trollId)
    {
        GardenUpgradeData troll = GardenUpgradeData.GetGardenUpgradeData(trollId);
        ClearSlot();
        ShowIcon(Resources.Load<Sprite>("Icons/Expedition/trollTower"));
        SetTip(troll.name + "\n\n" + troll.desc);
    }

    public void ShowAtPage(int pageId)
    {
        AtPage page = new AtPage(pageId);
        ClearSlot();
        ShowIcon(Resources.Load<Sprite>("Icons/UI/AtPage/" + pageId));
        SetTip(page.name + "\n\n" + page.desc + "\n\n" + page.bonus);
    }

    public void ShowClass(int classId)
    {
        ClearSlot();
        ShowIcon(Resources.Load<Sprite>("Icons/Classes/" + classId));
        SetTip(new ClassData(classId).className);
    }
    #endregion

    #region Display
    public void ClearSlot()
    {
        item = null;
        data = null;
        inInventory = false;
        icon.sprite = null;
        // A clear colour hides the icon while keeping the Image enabled.
        icon.color = Color.clear;
        quantityText.text = "";
        quantityText.color = Color.white;
        levelText.text = "";
        glowImage.color = Color.clear;
        selectedImage.gameObject.SetActive(false);
        lockImage.gameObject.SetActive(false);
        HideAllPropertySlots();
        ClearTip();
    }

    public void ClearTip()
    {
        SetTip("");
    }

    public void SelectItem()
    {
        selectedImage.gameObject.SetActive(true);
    }

    public void DeselectItem()
    {
        selectedImage.gameObject.SetActive(false);
    }

    // a click goes to the screen whose grid the slot sits in, else uses the item the player holds
    public void ClickSlot()
    {
        // Slots without data, such as resources, locked recipes and rewards, do nothing on click.
        if (data == null)
            return;
        Transform box = transform.parent;
        BlacksmithMgr smith = GM.blacksmithMgr;
        ApothecaryManager apothecary = GM.apothecaryMgr;
        // Containers are checked in order and the first match wins; only when none matches is a
        // held item used.
        if (box == GM.armoryMgr.equipmentSellContainer)
            GM.armoryMgr.SelectItemToSell(this);
        else if (box == smith.equipmentSlotsParent.transform)
        {
            switch (smith.blacksmithMode)
            {
                // Craft and Database work from the data; Fusion and the other modes pass the item
                // as equipment.
                case BlacksmithMode.Craft: smith.SelectCraftItem(data); break;
                case BlacksmithMode.Database: smith.SelectedDatabaseItem(data); smith.ShowItemDatabaseEntry(data); break;
                case BlacksmithMode.Fusion: smith.SelectFuseItem(item.ConvertToEquipment()); break;
                default: smith.SelectItem(item.ConvertToEquipment()); break;
            }
        }
        else if (box == apothecary.distillerInventoryContainer)
            apothecary.SelectItemToDistill(this);
        else if (box == apothecary.storageBoxContainer)
            apothecary.SelectItemToRetrieveFromStorage(this);
        else if (box == apothecary.inventoryStorageDisplayContainer)
            apothecary.SelectItemToSendToStorage(this);
        else if (box == apothecary.brewingItemSelectionContainer)
            apothecary.ShowBrewItemInfoPanel(this);
        else if (box == apothecary.databaseItemContainer)
            apothecary.ShowDbEntry(data, GM.player.inv.GetItemMetrics(data.id));
        else if (box == GM.bazaarMgr.databaseItemContainer)
            GM.bazaarMgr.ShowDbEntry(data, GM.player.inv.GetItemMetrics(data.id));
        else if (inInventory && item != null)
            item.Use(GM.inventoryMgr, GM);
    }

    public void HideAllPropertySlots()
    {
        foreach (Image img in propertySlots)
            img.gameObject.SetActive(false);
    }

    public void ShowGlowSprite(Rarity rarity)
    {
        glowImage.sprite = CustomFunx.GetGlowImage(rarity);
        glowImage.color = Color.white;
    }

    /// <summary>
    /// The first `slots` markers are shown, and the first `filled` of those use the full sprite.
    /// E.g. slots 3 and filled 1 show one full and two empty markers and hide the rest. Slots
    /// beyond the array length are ignored.
    /// </summary>
    void SetPropertySlots(int slots, int filled)
    {
        for (int i = 0; i < propertySlots.Length; i++)
        {
            propertySlots[i].gameObject.SetActive(i < slots);
            propertySlots[i].sprite = i < filled ? fullSlot : emptySlot;
        }
    }

    void LoadData(ItemData data, string tip)
    {
        ClearSlot();
        this.data = data;
        gameObject.SetActive(true);
        ShowIcon(data.image);
        ShowGlowSprite(data.rarity);
        SetTip(tip);
    }

    void ShowIcon(Sprite sprite)
    {
        icon.sprite = sprite;
        icon.color = Color.white;
    }

    void SetTip(string tip)
    {
        // Two slots whose tooltip images share a name write to the same entry, and the last write
        // wins.
        GM.tooltipPopup.tooltips[tooltipImage.name] = tip;
    }
    #endregion
}
