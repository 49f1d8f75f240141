/// <summary>
/// A pet or skill book of a level reward: its number and level.
/// </summary>
public class NewLevelMonster
{
    public int Monster_Num;
    public int Monster_Lv;
}
