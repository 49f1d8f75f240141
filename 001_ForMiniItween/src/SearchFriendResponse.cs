/// <summary>
/// SEARCH_FRIEND: a player looked up; only the status is read.
/// </summary>
public class SearchFriendResponse : Response
{
    public SearchFriendResponse()
    {
    }
}
