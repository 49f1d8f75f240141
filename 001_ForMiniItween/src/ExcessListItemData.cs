/// <summary>
/// One extra activity the server lists as running.
/// </summary>
public class ExcessListItemData
{
    public EExcessType type;
}
