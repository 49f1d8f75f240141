/// <summary>
/// Today's state of one daily task: id, the act code of the request that advances it, its target
/// (for example a floor), times needed (tms) and done (ctms), the score it gives (ft) and its
/// TaskType (tpe).
/// </summary>
public class TaskPerDayData
{
    public int id;
    public int act;
    public int target;
    public int tms;
    public int ctms;
    public int ft;
    public int tpe;
}
