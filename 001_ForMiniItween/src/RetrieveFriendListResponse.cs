/// <summary>
/// RETRIEVE_FRIEND_LIST: the player's friends with their shown pets.
/// </summary>
public class RetrieveFriendListResponse : Response
{
    public FriendList[] data;

    public RetrieveFriendListResponse()
    {
    }
}
