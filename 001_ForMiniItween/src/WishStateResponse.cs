/// <summary>
/// WISH_STATE: the wish event's state (data), kept by ExcessDataManager.
/// </summary>
public class WishStateResponse : Response
{
    public WishState data;

    public WishStateResponse()
    {
    }
}
