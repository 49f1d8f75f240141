/// <summary>
/// The text of a main-task step new to the client: id, act code, description, goal title, name.
/// </summary>
public class New_Main_Sub_Task
{
    public int id;
    public int act;
    public string dec;
    public string title;
    public string n;
}
