/// <summary>
/// BLESSING_STATE: the blessing event's state; only the status is read here.
/// </summary>
public class BlessingStateResponse : Response
{
    public BlessingState data;

    public BlessingStateResponse()
    {
    }
}
