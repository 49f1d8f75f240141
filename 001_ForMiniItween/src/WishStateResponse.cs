/// <summary>
/// WISH_STATE: the wish event's state; only the status is read here.
/// </summary>
public class WishStateResponse : Response
{
    public WishStateResponse()
    {
    }
}
