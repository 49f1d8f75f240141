/// <summary>
/// GET_SYSTEM_NOTICE: which notices (type, client version) and a tag; the login sequence sends
/// tag 0 and only a notice request with tag &gt;= 0 counts towards it (EventCenterHelper).
/// </summary>
public class SystemNoticeParam
{
    public int type;
    public int version;
    public int tag;
    public int start;
    public int count;

    public SystemNoticeParam()
    {
    }

    public SystemNoticeParam(int type, int version, int tag, int start, int count)
    {
        this.type = type;
        this.version = version;
        this.tag = tag;
        this.start = start;
        this.count = count;
    }
}
