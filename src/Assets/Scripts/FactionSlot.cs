/*
 * Shows one faction button. A null faction gets the locked sprite, a disabled button and an empty
 * tooltip. Otherwise the button shows the faction's icon with its name as the tooltip.
 * SelectFaction passes the faction id to the faction manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactionSlot : MonoBehaviour
{
    public GameManager GM;
    public Faction faction;
    public Image factionImage;
    public Button selectButton;
    public Sprite locked;
    
    void Awake()
    {
        // A random numeric name makes the image a key in the tooltip dictionary.
        factionImage.name = CustomFunx.GetRandomNumber(5, 10).ToString();
    }

    public void LoadFaction(Faction _faction)
    {
        faction = _faction;
        gameObject.SetActive(true);

        if (faction == null)
        {
            factionImage.sprite = locked;
            selectButton.interactable = false;
            GM.tooltipPopup.tooltips[factionImage.name] = "";
            return;
        }

        factionImage.sprite = faction.GetData().icon;
        selectButton.interactable = true;
        GM.tooltipPopup.tooltips[factionImage.name] = faction.data.factionName;
    }

    public void SelectFaction()
    {
        GM.factionMgr.UpdateSelectedFaction(faction.id);
    }
}
