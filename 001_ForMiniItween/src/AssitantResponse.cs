/// <summary>
/// GET_ASSISTANT: the players who can help in the next battle (friends first), with their pets.
/// </summary>
public class AssitantResponse : Response
{
    public FriendList[] data;

    public AssitantResponse()
    {
    }
}
