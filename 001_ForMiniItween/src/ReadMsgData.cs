/// <summary>
/// The mail a READ_MESSAGE or DELETE_MESSAGE reply is about.
/// </summary>
public class ReadMsgData
{
    public int msg_id;
}
