/// <summary>
/// PPLONGIN: the PP store's session token.
/// </summary>
public class PPParam
{
    public string token_key;

    public PPParam()
    {
    }

    public PPParam(string token_key)
    {
        this.token_key = token_key;
    }
}
