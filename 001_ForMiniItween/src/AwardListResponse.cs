/// <summary>
/// AWARD_LIST: the wish prizes; only the status is read here, the wish screen does the rest.
/// </summary>
public class AwardListResponse : Response
{
    public WishItemData[] data;

    public AwardListResponse()
    {
    }
}
