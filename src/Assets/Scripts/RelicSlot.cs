/*
 * Shows one relic in an inventory or equipment cell and routes its clicks to the relic and
 * inventory managers. LoadRelic stores the relic, fills its icon and level, sets the status badge
 * and registers a tooltip keyed by the tip image's name. SetAsEmpty reverses the visibility and
 * clears the badge. Several handlers store the relic on a manager before calling it, because the
 * manager acts on that stored selection. Equip and unequip go through a confirmation box when the
 * player's reliquary asks for confirmation and it has not yet been given. The tip, status and
 * unequip images are null-checked, so cells without them still work.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RelicSlot : MonoBehaviour
{

    public GameManager GM;
    public Relic relic;
    public Image relicImage;
    public TMP_Text levelText;
    public AdvancedButton button;
    public Image tipImage;
    public Image statusImage;
    public Image unequipImage;

    public Sprite equipped;
    public Sprite activated;
    public Sprite onCooldown;

    public void Awake()
    {
        if(tipImage != null)
        {
            // The tooltip dictionary is keyed by this name, so BuildTipString writes under the key
            // set here.
            tipImage.name = CustomFunx.GetRandomNumber(56, 59).ToString();
        }
    }

    public void ActivateRelic()
    {
        if(relic == null) { return; }
        // The selection must be set before ActivateRelic, which takes no argument.
        GM.relicMgr.selectedRelic = relic;
        GM.relicMgr.ActivateRelic();
    }

    public void BuildTipString()
    {
        if(tipImage == null) { return; }
        // The tooltip joins the name, description, bonus text, a Hero Effects header, drawback
        // text and charge method. relic is not null-checked here; LoadRelic calls this only after
        // assigning it.
        string tipString = "<Size=18><smallcaps>" + relic.GetData().name +
            "</smallcaps></size>\n" + relic.GetData().desc + "\n\n" +
            relic.BonusTipString(GM) +
            "<smallcaps>Hero Effects</smallcaps>\n" +
            relic.DrawbackTipString(GM) + "\nCharge Method: " +
            DisplayConversions.RelicChargeModeString(relic.GetData().chargeMode);
        GM.tooltipPopup.tooltips[tipImage.name] = tipString;
    }

    public void CompareEquipRelic()
    {
        GM.inventoryMgr.ShowCurrentCompareRelic(relic);
    }

    public void FastDeactivate()
    {
        if (relic == null) { return; }
        GM.relicMgr.selectedRelic = relic;
        GM.relicMgr.ActivateRelic();
    }

    public void FastEquip()
    {
        // Stored before either branch so the confirmation box and the compare view both see this
        // relic.
        GM.inventoryMgr.currentCompareRelic = relic;
        if (GM.player.reliquary.confirmActions && !GM.inventoryMgr.confirmationDone)
        {
            GM.inventoryMgr.ShowEquipRelicConfirmationBox("equip");
        }
        else
        {
            GM.inventoryMgr.ShowCurrentCompareRelic(relic);
        }
    }

    public void LoadRelic(Relic relic)
    {
        this.relic = relic;
        relicImage.gameObject.SetActive(true);
        relicImage.sprite = relic.GetData().icon;
        levelText.text = relic.level.ToString();
        if (unequipImage != null)
        {
            unequipImage.gameObject.SetActive(true);
        }
        if (tipImage != null)
        {
            tipImage.gameObject.SetActive(true);
        }
        SetStatusImage();
        BuildTipString();
    }

    public void SetAsEmpty()
    {
        relic = null;
        relicImage.gameObject.SetActive(false);
        if (unequipImage != null)
        {
            unequipImage.gameObject.SetActive(false);
        }
        if (tipImage != null)
        {
            tipImage.gameObject.SetActive(false);
        }
        SetStatusImage();
    }

    /// <summary>
    /// Precedence is active, then equipped to a hero, then on cooldown, otherwise hidden. For
    /// example, a relic with an assigned hero and an equipCooldown of 3 shows the equipped sprite.
    /// </summary>
    public void SetStatusImage()
    {
        if(statusImage == null) { return; }

        if(relic == null)
        {
            statusImage.gameObject.SetActive(false);
        }
        else
        {
            if(relic.active)
            {
                statusImage.gameObject.SetActive(true);
                statusImage.sprite = activated;
            }else
            {
                if(relic.assignedHero != null)
                {
                    statusImage.gameObject.SetActive(true);
                    statusImage.sprite = equipped;
                }else
                {
                    if(relic.equipCooldown > 0f)
                    {
                        statusImage.gameObject.SetActive(true);
                        statusImage.sprite = onCooldown;
                    }else
                    {
                        statusImage.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void ShowDetails()
    {
        GM.relicMgr.ShowDetailsPanel(relic);
    }

    public void UnequipRelic()
    {
        // Unlike FastEquip, this sets no relic on the inventory manager before confirming.
        if (GM.player.reliquary.confirmActions && !GM.inventoryMgr.confirmationDone)
        {
            GM.inventoryMgr.ShowEquipRelicConfirmationBox("unequip");
        }
        else
        {
            // Without a confirmation box, the mode is set to the same "unequip" string the box
            // would use, then confirmed directly.
            GM.inventoryMgr.confirmationMode = "unequip";
            GM.inventoryMgr.ConfirmRelicEquip();
        }
    }

}
