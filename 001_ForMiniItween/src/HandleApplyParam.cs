/// <summary>
/// HANDLE_APPLY: answers one friend application: yes_no 1 accepts, 0 refuses.
/// </summary>
public class HandleApplyParam
{
    public int ur_id;
    public int id;
    public int yes_no;

    public HandleApplyParam()
    {
    }

    public HandleApplyParam(int ur_id, int id, int yes_no)
    {
        this.ur_id = ur_id;
        this.id = id;
        this.yes_no = yes_no;
    }
}
