/// <summary>
/// One world (broadcast) message: who sent it, the text and when (unix seconds).
/// </summary>
public class WorldMessage
{
    public int ur_id;
    public string ur_name;
    public string msg;
    public long time;
}
