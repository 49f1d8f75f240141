/// <summary>
/// Holds a countdown in leftTime and a dungeon id taken from floorid; doAction does nothing.
/// </summary>
public class TimerEvent
{
    public int leftTime;
    public int dungonesId;
    public TimerEvent(int leftTime, int floorid)
    {
        this.leftTime = leftTime;
        this.dungonesId = floorid;
    }
    public void doAction()
    {
    }
}
