/// <summary>
/// MODIFY_NAME: the player's new name and icon (head).
/// </summary>
public class ModifyNameParam
{
    public int ur_id;
    public string name;
    public int head;

    public ModifyNameParam()
    {
    }

    public ModifyNameParam(int ur_id, string name, int head)
    {
        this.ur_id = ur_id;
        this.name = name;
        this.head = head;
    }
}
