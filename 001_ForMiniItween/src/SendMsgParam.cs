/// <summary>
/// SEND_MESSAGE: a message to another player.
/// </summary>
public class SendMsgParam
{
    public int ur_id;
    public int toId;
    public string msg;

    public SendMsgParam()
    {
    }

    public SendMsgParam(int ur_id, int toId, string msg)
    {
        this.ur_id = ur_id;
        this.toId = toId;
        this.msg = msg;
    }
}
