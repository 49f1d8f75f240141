
/// <summary>
/// Holds a bare int array payload; handling defers to the base Response.
/// </summary>
public class CommonResponse : Response 
{
    public int [] data = null;
    public CommonResponse()
    {

    }
    public override void handleResponse()
    {
        base.handleResponse();
    }
}
