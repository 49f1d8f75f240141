/// <summary>
/// One line of the dungeous table: a city (dungeon) made of floors. type 0: common, 2: heavens,
/// 3: hero, other: special (open only while the server says so; 911 is the soul guide's).
/// status: -1 locked, 0 new, 1 tried, 2 cleared.
/// </summary>
public class Dungeons
{
    public int cityid;
    public string cityname;
    public int cityType;
    public int stageType;
    public int type;
    public int droptype;
    //gem colour weights of the board (six colours)
    public float[] setting;
    //colours a team should bring
    public int[] teamColor;
    //the city's last floors
    public int[] lastfloorid;
    public int status = -1;
}
