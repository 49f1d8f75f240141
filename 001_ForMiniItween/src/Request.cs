using JsonFx.Json;

/// <summary>
/// One HTTP request to the game server: its RequestType, its act code (RequestFactory), the player
/// it is sent for and its parameter object. Immutable, so a failed request can be sent again as is.
/// </summary>
public class Request
{
    private RequestType type;
    private int act;
    private int uid;
    private object param;

    public Request(RequestType type, int act, int uid, object param)
    {
        this.type = type;
        this.act = act;
        this.uid = uid;
        this.param = param;
    }

    public RequestType Type
    {
        get { return type; }
    }

    public int Act
    {
        get { return act; }
    }

    /// <summary>
    /// The player's ur_id when the request was made, -1 before one is known.
    /// </summary>
    public int Uid
    {
        get { return uid; }
    }

    /// <summary>
    /// The parameter object the request was made with.
    /// </summary>
    public object Param
    {
        get { return param; }
    }

    /// <summary>
    /// The parameter object as JSON (an object with its public fields); "null" when there is none.
    /// </summary>
    public string paramToJson()
    {
        return JsonWriter.Serialize(param);
    }

    /// <summary>
    /// The request body HttpThread posts: {"type":…,"act":…,"uid":…,"version":…,"param":{…}}, with
    /// the client's version, which the server checks (an older client gets CLIENT_VERSION_OLD).
    /// </summary>
    public string toJson()
    {
        return "{\"type\":" + (int)type + ",\"act\":" + act + ",\"uid\":" + uid + ",\"version\":" + NoticeController.NOTICE_VERSION
            + ",\"param\":" + paramToJson() + "}";
    }
}
