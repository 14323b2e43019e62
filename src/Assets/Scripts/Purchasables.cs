/*
 * Keeps per-item stock counts for a serializable purchase record; SellItem and InStock map an item
 * id to a stock slot through PurchaseData.GetItemIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Purchases
{
    public List<Purchase> purchases = new List<Purchase>();

    /// <summary>
    /// Sixteen slots, each starting at 4, so the mapped index must fall between 0 and 15.
    /// </summary>
    public List<int> stock = new List<int>() { 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 };

    public Purchases() { }

    public void ResetStock()
    {
        stock = new List<int>() { 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 };
    }
    public bool SellItem(int itemId)
    {
        int stockIndex = PurchaseData.GetItemIndex(itemId);
        Debug.Log("Index is " + stockIndex + " itemID was " + itemId);
        // Decrements only when positive, so a count never drops below zero.
        if (stock[stockIndex] > 0)
        {
            stock[stockIndex]--;
            return true;
        }
        else return false;

    }

    public bool InStock(int itemId)
    {
        int stockIndex = PurchaseData.GetItemIndex(itemId);
        if (stock[stockIndex] > 0)
        {
            return true;
        }
        else return false;
    }

}
