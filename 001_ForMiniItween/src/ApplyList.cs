/// <summary>
/// One friend application to the player: the player who applied (id, name, level, head icon).
/// </summary>
public class ApplyList
{
    public int id;
    public string ur_name;
    public int ur_level;
    public int ur_icon;
}
