/// <summary>
/// SDK_UC: the UC platform's sign-in answer; the splash screen only reads the status.
/// </summary>
public class GetStrResponse : Response
{
    public GetStrResponse()
    {
    }
}
