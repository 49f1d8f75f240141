/// <summary>
/// QUICK_WIN: the floor swept, the helper chosen (aim_id) and who the helper is (flag, BattleHelper).
/// </summary>
public class QuickWinParam
{
    public int ur_id;
    public int floorid;
    public int aim_id;
    public int flag;

    public QuickWinParam()
    {
    }

    public QuickWinParam(int ur_id, int floorid, int aim_id, int flag)
    {
        this.ur_id = ur_id;
        this.floorid = floorid;
        this.aim_id = aim_id;
        this.flag = flag;
    }
}
