/// <summary>
/// One gift of a reward list entry: its id and whether it was collected (isGetten 1).
/// </summary>
public class uName
{
    public int id;
    public int isGetten;
}
