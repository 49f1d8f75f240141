/// <summary>
/// COMPOTE_STATE: the compote event's state; only the status is read here.
/// </summary>
public class CompoteStateResponse : Response
{
    public CompoteStateResponse()
    {
    }
}
