/*
 * Controls one production slot of a building, showing which resource tier it produces and letting
 * the player step the tier up or down. LoadProduction reads the highest tier from building upgrade
 * 2 and the number of open slots from upgrade 1. Slots at or beyond that number are shown locked.
 * Tier changes write to building.currentlyProducing, then ask the fortress manager to refresh the
 * building's slot and the production panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ResProdSlot : MonoBehaviour
{

    public GameManager GM;
    public int slot;
    public Image resIcon;
    public Transform lockIcon;
    public Transform upArrow;
    public Transform downArrow;
    [NonSerialized]
    public BuildingData data;
    private Building building;
    private int maxTier;
    private int currentTier;

    public void LoadProduction(Building building, BuildingData data)
    {
        this.building = building;
        this.data = data;
        maxTier = Convert.ToInt32(building.GetBuildingUpgrade(2).effectAmount);

        // Slot indices start at 0. With an upgrade amount of 2, slots 0 and 1 open and slot 2 is
        // locked.
        if(Convert.ToInt16(building.GetUpgradeAmount(1, false)) <= slot)
        {
            ShowLocked();
        }
        else
        {
            ShowUnlocked();
            // currentTier is cached here, and the arrow and bound checks below compare against
            // this cached value.
            currentTier = building.currentlyProducing[slot];
            UpdateIcon();
        }
    }

    public void ShowLocked()
    {
        resIcon.color = Color.clear;
        lockIcon.gameObject.SetActive(true);
        upArrow.gameObject.SetActive(false);
        downArrow.gameObject.SetActive(false);
    }

    public void ShowUnlocked()
    {
        resIcon.color = Color.white;
        lockIcon.gameObject.SetActive(false);
    }

    public void ResTierDown()
    {
        if(currentTier > 0)
        {
            // The tier is an index into data.resourceProduced, and UpdateIcon reads it back from
            // the building.
            building.currentlyProducing[slot]--;
            UpdateIcon();
            GM.fortressMgr.GetBuildingSlot(data.id).UpdateProductionValues();
            GM.fortressMgr.UpdateProductionPanel();
        }
    }

    public void ResTierUp()
    {
        if(currentTier < maxTier)
        {
            building.currentlyProducing[slot]++;
            UpdateIcon();
            GM.fortressMgr.GetBuildingSlot(data.id).UpdateProductionValues();
            GM.fortressMgr.UpdateProductionPanel();
        }
    }

    public void UpdateIcon()
    {
        // Tier 1, for example, selects the second entry of resourceProduced. The arrows hide at
        // tier 0 and at maxTier.
        ResourceType res = data.resourceProduced[building.currentlyProducing[slot]];
        resIcon.sprite = CustomFunx.GetResourceSprite(res);
        if(currentTier == maxTier)
        {
            upArrow.gameObject.SetActive(false);
        }else
        {
            upArrow.gameObject.SetActive(true);
        }
        if (currentTier == 0)
        {
            downArrow.gameObject.SetActive(false);
        }
        else
        {
            downArrow.gameObject.SetActive(true);
        }
    }
}
