/// <summary>
/// One line of the subdungeous table: a floor of a city, its waves of monsters and the power it
/// costs. status: -1 locked, 0 new, 1 tried, 2 cleared.
/// </summary>
public class SubDungeons
{
    public int floorid;
    public string floorname;
    public int cityid;
    public int waves;
    public int costPower;
    public int status = -1;

    public int getFloorId()
    {
        return floorid;
    }

    /// <summary>
    /// Floors of special dungeons are sent with the same id.
    /// </summary>
    public int getSpecFloorId()
    {
        return floorid;
    }
}
