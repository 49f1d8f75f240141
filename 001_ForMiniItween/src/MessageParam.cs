/// <summary>
/// Request parameter naming one mail of the player (READ_MESSAGE, DELETE_MESSAGE).
/// </summary>
public class MessageParam
{
    public int ur_id;
    public int msg_id;

    public MessageParam()
    {
    }

    public MessageParam(int ur_id, int msg_id)
    {
        this.ur_id = ur_id;
        this.msg_id = msg_id;
    }
}
