/// <summary>
/// RISE_AUCTION: data is true when the bid was taken (the price is then paid).
/// </summary>
public class RiseAuctionResponse : Response
{
    public bool data;

    public RiseAuctionResponse()
    {
    }
}
