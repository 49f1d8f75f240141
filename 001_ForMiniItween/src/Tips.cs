/// <summary>
/// One line of the tips table: the tip shown after a battle (id 0: won, 1: lost).
/// </summary>
public class Tips
{
    public int id;
    public string tips;
}
