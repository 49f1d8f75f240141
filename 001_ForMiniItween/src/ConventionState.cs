/// <summary>
/// The convention event's two daily windows, by server hour (start inclusive, end exclusive), and
/// whether each was used today.
/// </summary>
public class ConventionState
{
    public int amStart;
    public int amEnd;
    public bool amUsed;
    public int pmStart;
    public int pmEnd;
    public bool pmUsed;
}
