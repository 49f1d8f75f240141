/// <summary>
/// The state of one step of a main task: id, act code that advances it, TaskType, target, times
/// needed (tms) and done (ctms), and its share of the task (grade, the steps add up to 100).
/// </summary>
public class Main_Sub_Task
{
    public int id;
    public int act;
    public int type;
    public int target;
    public int tms;
    public int ctms;
    public int grade;
}
