/// <summary>
/// RETRIEVE_MESSAGE_LIST: all the player's mail.
/// </summary>
public class RetrieveMsgListResponse : Response
{
    public RetrieveMsgList[] data;

    public RetrieveMsgListResponse()
    {
    }
}
