/// <summary>
/// A won battle's result: the player's level and exp after it, what it gained (coins, gems, exp,
/// gift points as genius) and the auto-battles left (te).
/// </summary>
public class WinBattle
{
    public int ur_level;
    public int ur_exp;
    public int gainCoin;
    public int gainStone;
    public int gainExp;
    public int genius;
    public int te;
}
