/// <summary>
/// One main task the player has now: id, its steps, and when it ends (ed, unix seconds).
/// </summary>
public class Main_Task
{
    public int id;
    public Main_Sub_Task[] sd;
    public long ed;
}
