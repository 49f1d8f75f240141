/// <summary>
/// RISE_AUCTION: a bid on an auction item: the price, paid in coins when cashtype is 1, else gems.
/// </summary>
public class RiseAuctionParam
{
    public int ur_id;
    public int id;
    public int price;
    public int cashtype;

    public RiseAuctionParam()
    {
    }

    public RiseAuctionParam(int ur_id, int id, int price, int cashtype)
    {
        this.ur_id = ur_id;
        this.id = id;
        this.price = price;
        this.cashtype = cashtype;
    }
}
