/// <summary>
/// READ_MESSAGE and DELETE_MESSAGE: the mail read or deleted.
/// </summary>
public class ReadMessageResponse : Response
{
    public ReadMsgData data;

    public ReadMessageResponse()
    {
    }
}
