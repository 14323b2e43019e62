/*
 * Holds one bazaar trade: the player gives itemGiven and receives itemReceived. AdjustTradeAmounts
 * values each item by level times a rarity multiplier. The received side's multipliers are about
 * 17% higher than the given side's. It then raises whichever quantity balances the trade, scaled
 * by the bazaar exchange rate.
 */
using System;

[Serializable]
public class TradeOption
{
    public Item itemGiven;
    public Item itemReceived;

    public TradeOption()
    {
    }

    public TradeOption(Item itemToGive, Item itemToReceive)
    {
        itemGiven = itemToGive;
        itemReceived = itemToReceive;
    }

    public void AdjustTradeAmounts(GameManager GM)
    {
        double givenValue = itemGiven.GetData().level;
        double receivedValue = itemReceived.GetData().level;

        // Common and any unlisted rarity keep a multiplier of 1.
        switch (itemGiven.GetData().rarity)
        {
            case (Rarity.uncommon):
                givenValue *= 1.5;
                break;

            case (Rarity.rare):
                givenValue *= 3;
                break;

            case (Rarity.uber):
                givenValue *= 6;
                break;

            case (Rarity.epic):
                givenValue *= 12;
                break;

            case (Rarity.legendary):
                givenValue *= 24;
                break;

            case (Rarity.mythic):
                givenValue *= 48;
                break;

            case (Rarity.divine):
                givenValue *= 96;
                break;
        }

        switch (itemReceived.GetData().rarity)
        {
            case (Rarity.uncommon):
                receivedValue *= 1.75;
                break;

            case (Rarity.rare):
                receivedValue *= 3.5;
                break;

            case (Rarity.uber):
                receivedValue *= 7;
                break;

            case (Rarity.epic):
                receivedValue *= 14;
                break;

            case (Rarity.legendary):
                receivedValue *= 28;
                break;

            case (Rarity.mythic):
                receivedValue *= 56;
                break;

            case (Rarity.divine):
                receivedValue *= 112;
                break;
        }

        // A received item with no level is valued at 1 and logged, so the ratio below never
        // divides by zero.
        if (receivedValue == 0)
        {
            receivedValue = 1;
            UnityEngine.Debug.Log("No level for " + itemReceived.GetData().id);
        }

        double valueRatio = givenValue / receivedValue;
        // When the given item is worth more, the player receives more. Given epic level 5 (60)
        // against received rare level 5 (17.5), the ratio is 3.43 and 3.43^0.69 ≈ 2.34, so 4
        // received becomes 9 at an exchange rate of 1.
        if (valueRatio > 1)
        {
            itemReceived.quantity = Convert.ToInt32(itemReceived.quantity * (Math.Pow(valueRatio, .69)) * GM.bazaarMgr.bazaarExchangeRate);
            if (itemReceived.quantity < 1)
            {
                itemReceived.quantity = 1;
            }
        }
        else
        {
            // Otherwise the player gives more. A ratio of 0.5 gives 0.5^0.89 ≈ 0.54, so 3 given
            // becomes 6 at an exchange rate of 1, and a higher exchange rate lowers this.
            itemGiven.quantity = Convert.ToInt32(itemGiven.quantity / (Math.Pow(valueRatio, .89)) / Math.Pow(GM.bazaarMgr.bazaarExchangeRate, .89));
            if (itemGiven.quantity < 1)
            {
                itemGiven.quantity = 1;
            }
        }
    }
}
