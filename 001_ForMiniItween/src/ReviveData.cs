/// <summary>
/// The player's gem total after reviving.
/// </summary>
public class ReviveData
{
    public int ur_stone;
}
