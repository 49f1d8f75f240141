/// <summary>
/// PPLONGIN: the PP store's sign-in answer; only the status is read.
/// </summary>
public class PPLoginState : Response
{
    public PPLoginState()
    {
    }
}
