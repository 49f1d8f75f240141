/// <summary>
/// A row of the raiders table (raider): its kind (KingID 1 or 2, which picks the view that shows
/// it), its title, and the ids of the raider items it holds (King_Include).
/// </summary>
public class Raiders
{
    public int KingID;
    public string King_Title;
    public int[] King_Include;
}
