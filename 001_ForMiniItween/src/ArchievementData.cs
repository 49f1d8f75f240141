/// <summary>
/// One line of the Archievement table: an avatar the player may choose (ID: the icon), locked
/// while Lock is above 0.
/// </summary>
public class ArchievementData
{
    public int ID;
    public string name;
    public int Lock;
}
