/*
 * Sorts auctions by cashType, highest first: x = 1 and y = 2 returns 1, so y comes before x.
 */
using System.Collections.Generic;

public class CashTypeCompare : IComparer<AuctionDetail>
{
    public int Compare(AuctionDetail x, AuctionDetail y)
    {
        if (x == null || y == null)
            return -1;
        return y.cashType - x.cashType;
    }
}
