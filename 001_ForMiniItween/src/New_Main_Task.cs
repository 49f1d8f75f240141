/// <summary>
/// A main task new to the client: id, name and its steps.
/// </summary>
public class New_Main_Task
{
    public int id;
    public string n;
    public New_Main_Sub_Task[] sub;
}
