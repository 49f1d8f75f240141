/// <summary>
/// GET_AUCTION_LIST: the auctions running now.
/// </summary>
public class AuctionListResponse : Response
{
    public AuctionDetail[] data;

    public AuctionListResponse()
    {
    }

    /// <summary>
    /// Runs each auction's detail through SuperEVOResponse.TransNetPet. A missing data array or
    /// null entries are skipped, so an empty reply does nothing.
    /// </summary>
    public override void handleResponse()
    {
        if (data == null)
        {
            return;
        }
        foreach (AuctionDetail auction in data)
        {
            if (auction != null)
            {
                SuperEVOResponse.TransNetPet(auction.detail);
            }
        }
    }
}
