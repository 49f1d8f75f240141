/// <summary>
/// GETMAINTASK's data: the player's main tasks, the texts of tasks new to the client, the rewards.
/// </summary>
public class MainTaskInfo
{
    public Main_Task[] task;
    public New_Main_Task[] nw;
    public Main_Gift[] gift;
}
