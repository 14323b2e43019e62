/*
 * Shows one fabricator component in the computing screen, either as a locked placeholder or with
 * its icon, its fabricated and available counts and its cost boxes. InitializeBox builds data from
 * componentID and chooses the view. QuickBuy and UpdateCost read data, so InitializeBox must run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComponentBox : MonoBehaviour
{
    public GameManager GM;
    public int componentID;
    [System.NonSerialized]
    public ComponentData data;

    [SerializeField]
    private Transform statsBox;
    [SerializeField]
    private TMPro.TMP_Text fabricatedText, availText;
    [SerializeField]
    private Image componenetImage;
    [SerializeField]
    private TMPro.TMP_Text levelText;
    [SerializeField]
    private CostBoxSimple[] costBoxes;

    [SerializeField]
    private Sprite locked;

    private void Awake()
    {
        // The image gets a random numeric name because that name is the key for its tooltip entry.
        this.componenetImage.name = CustomFunx.GetRandomNumber(467, 469).ToString();
    }

    public void InitializeBox()
    {
        this.data = new ComponentData(componentID);

        // The component is locked while the computing feature's level is below its unlock level. A
        // locked box is hidden entirely if the player chose to hide locked fabricator items, and
        // the first two cost boxes are turned off.
        if (GM.computingMgr.computingFeature.level < this.data.unlockLevel)
        {
            if (GM.player.computing.hideLockedFabricator)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                this.gameObject.SetActive(true);
            }
            statsBox.gameObject.SetActive(false);
            componenetImage.sprite = locked;
            levelText.text = "Lv " + this.data.unlockLevel.ToString();
            costBoxes[0].gameObject.SetActive(false);
            costBoxes[1].gameObject.SetActive(false);

            GM.tooltipPopup.tooltips[componenetImage.name] = "";
        }
        else
        {
            this.gameObject.SetActive(true);
            statsBox.gameObject.SetActive(true);
            this.componenetImage.sprite = Resources.Load<Sprite>("Icons/UI/computing/components/" + this.data.id.ToString());
            this.levelText.text = "";

            GM.tooltipPopup.tooltips[componenetImage.name] = this.data.name + "\n\n" + this.data.desc + "\n\nRight click to instantly purchase";

            this.UpdateCost();
        }
    }

    public void QuickBuy()
    {
        if (GM.computingMgr.computingFeature.level < this.data.unlockLevel) { return; }

        // The second cost box is checked only when the component has more than one cost.
        if (!costBoxes[0].CanAfford()) { return; }
        else if(this.data.cost.Count > 1 && !costBoxes[1].CanAfford()) { return; }

        // The manager's selection is pointed at this component before fabricating, and then the
        // counts and costs here are redrawn.
        GM.computingMgr.selectedComponent = componentID;
        GM.computingMgr.FabricateComponent(true);
        this.UpdateCost();
    }

    public void ShowDetails()
    {
        GM.computingMgr.ShowCompDetailsPanel(this.componentID, this);
    }

    public void UpdateCost()
    {
        int x = 0;

        List<int> compMetrics = GM.player.computing.GetComponentMetrics(this.data.id);

        this.fabricatedText.text = DisplayConversions.Display_KMBT(GM.player.computing.GetComponent(this.data.id).GetCreated());
        // Available is the first metric minus the second, so 10 and 3 give 7.
        this.availText.text = DisplayConversions.Display_KMBT(compMetrics[0] - compMetrics[1]);

        foreach (Resource cost in data.GetTrueCost(GM))
        {
            costBoxes[x].gameObject.SetActive(true);
            costBoxes[x].AddResourceCost(cost);
            x++;
        }

        // Any boxes beyond the number of costs are hidden: two costs with three boxes leaves box 2
        // off.
        for (int y = x; y < costBoxes.Length; y++)
        {
            costBoxes[y].gameObject.SetActive(false);
        }
    }
}
