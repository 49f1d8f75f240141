/// <summary>
/// A finished battle as WIN_BATTLE reports it (TemporyData.anylizeBattle): isWin 1 or 0, the
/// floor and its waves, the rounds played, the revives bought and the ids of the player's pets.
/// </summary>
public class StatictisParam
{
    public int isWin;
    public int floorid;
    public int waves;
    public int rounds;
    public int revive;
    public int[] pets;
}
