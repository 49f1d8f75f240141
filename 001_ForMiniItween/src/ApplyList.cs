/// <summary>
/// One friend application to the player: the player who applied.
/// </summary>
public class ApplyList
{
    public int id;
}
