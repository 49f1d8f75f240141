/// <summary>
/// RETRIEVE_FRIEND_LIST: the player and the page of the list (from 1).
/// </summary>
public class GetFriendListParam
{
    public int ur_id;
    public int page;

    public GetFriendListParam()
    {
    }

    public GetFriendListParam(int ur_id, int page)
    {
        this.ur_id = ur_id;
        this.page = page;
    }
}
