/// <summary>
/// GET_SYSTEM_NOTICE: the notices now in force.
/// </summary>
public class SystemNoticeResponse : Response
{
    public SystemNotice[] data;

    public SystemNoticeResponse()
    {
    }
}
