/// <summary>
/// WIN_BATTLE: the floor won, the helper chosen (aim_id) and who the helper is (flag, BattleHelper),
/// whether the battle ran on auto, the pets as fought (WinBattleCheckSumParam) and the battle's
/// statistics, if any.
/// </summary>
public class WinBattleParam
{
    public int ur_id;
    public int floorid;
    public int aim_id;
    public int flag;
    public int autoBattle;
    public WinBattleCheckSumParam[] pets;
    public object statictis;

    public WinBattleParam()
    {
    }

    public WinBattleParam(int ur_id, int floorid, int aim_id, int flag, int autoBattle, WinBattleCheckSumParam[] pets, object statictis)
    {
        this.ur_id = ur_id;
        this.floorid = floorid;
        this.aim_id = aim_id;
        this.flag = flag;
        this.autoBattle = autoBattle;
        this.pets = pets;
        this.statictis = statictis;
    }
}
