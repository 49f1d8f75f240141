/// <summary>
/// PVP_REVENGE_INFO: the rival of a revenge match; only the status is read here.
/// </summary>
public class PvpRevengeInfoResponse : Response
{
    public PvpRevengeInfoResponse()
    {
    }
}
