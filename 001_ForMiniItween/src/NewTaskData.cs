/// <summary>
/// The text of a daily task the client does not know yet: id, description, name and goal text.
/// </summary>
public class NewTaskData
{
    public int id;
    public string desc;
    public string na;
    public string com;
}
