/// <summary>
/// APPLY_A_FRIEND: the player asks another to be friends. By id alone (type 0), or (iOS) by the
/// id and pass code the other gave: type 1 adds the sender of a friend code, type 2 hands the code on.
/// </summary>
public class ApplyAFriendParam
{
    public int ur_id;
    public string friendId;
    public int type;

    public ApplyAFriendParam()
    {
    }

    public ApplyAFriendParam(int ur_id, int friendId)
    {
        this.ur_id = ur_id;
        this.friendId = friendId.ToString();
    }

    public ApplyAFriendParam(int ur_id, string friendId, int type)
    {
        this.ur_id = ur_id;
        this.friendId = friendId;
        this.type = type;
    }
}
