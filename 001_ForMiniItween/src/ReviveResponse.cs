/// <summary>
/// REVIVE: the team revived for gems (one entry).
/// </summary>
public class ReviveResponse : Response
{
    public ReviveData[] data;

    public ReviveResponse()
    {
    }
}
