/// <summary>
/// RETRIEVE_GEM_LIST: the gem list; only the status is read.
/// </summary>
public class RetrieveGemList : Response
{
    public RetrieveGemList()
    {
    }
}
