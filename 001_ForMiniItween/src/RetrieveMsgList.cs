/// <summary>
/// One mail: who sent it (send_id, send_from), its text, whether it was read (read_status 1)
/// and whether it is a system mail (system 1) or a player's.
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
    public long time;
}
