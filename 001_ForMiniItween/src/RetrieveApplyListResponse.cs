/// <summary>
/// RETRIEVE_APPLY_LIST: the friend applications waiting for the player's answer.
/// </summary>
public class RetrieveApplyListResponse : Response
{
    public ApplyList[] data;

    public RetrieveApplyListResponse()
    {
    }
}
