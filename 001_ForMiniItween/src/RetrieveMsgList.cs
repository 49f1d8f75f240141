/// <summary>
/// One mail: who sent it (send_id, send_from, the sender's avatar send_icon and Facebook id id3),
/// its text, when it was sent (addtime, Unix seconds), whether it was read (read_status 1) and
/// whether it is a system mail (system 1) or a player's.
/// </summary>
public class RetrieveMsgList
{
    public int id;
    public int send_id;
    public string send_from;
    public string title;
    public string message;
    public int read_status;
    public int system;
    public int send_icon;
    public string id3;
    public long addtime;
}
