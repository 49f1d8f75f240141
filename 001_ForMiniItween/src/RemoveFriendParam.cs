/// <summary>
/// REMOVE_FRIEND: the player ends the friendship with friendId.
/// </summary>
public class RemoveFriendParam
{
    public int ur_id;
    public int friendId;

    public RemoveFriendParam()
    {
    }

    public RemoveFriendParam(int ur_id, int friendId)
    {
        this.ur_id = ur_id;
        this.friendId = friendId;
    }
}
