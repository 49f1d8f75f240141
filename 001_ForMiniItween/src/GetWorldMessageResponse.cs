/// <summary>
/// GET_WORLD_MESSAGE: the latest world messages, oldest first.
/// </summary>
public class GetWorldMessageResponse : Response
{
    public WorldMessage[] data;

    public GetWorldMessageResponse()
    {
    }
}
