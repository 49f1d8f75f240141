/// <summary>
/// GET_BATTLE_INFO: the floor to enter; from the dungeon screens also the team that goes in
/// (pet ids, pet numbers; the helper's pet last).
/// </summary>
public class BattleRequestParam
{
    public int ur_id;
    public int floorid;
    public int[] pid;
    public int[] pnumber;

    public BattleRequestParam()
    {
    }

    public BattleRequestParam(int ur_id, int floorid)
    {
        this.ur_id = ur_id;
        this.floorid = floorid;
    }

    public BattleRequestParam(int ur_id, int floorid, int[] pid, int[] pnumber)
    {
        this.ur_id = ur_id;
        this.floorid = floorid;
        this.pid = pid;
        this.pnumber = pnumber;
    }
}
