/// <summary>
/// ADVENTURE_STRANGER: whether the stranger met in a dungeon could be taken on as helper; the
/// assistant controller takes it as it is.
/// </summary>
public class AdventureStrangerResponse : Response
{
    public AdventureStrangerResponse()
    {
    }
}
