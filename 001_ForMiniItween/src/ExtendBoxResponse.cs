
/// <summary>
/// Holds an array of box records; handling defers to the base Response.
/// </summary>
public class ExtendBoxData{
	public int box;
}


public class ExtendBoxResponse : Response 
{
    public ExtendBoxData[] data;
    public ExtendBoxResponse(){
	}
	public override void handleResponse ()
	{
		base.handleResponse ();
	}
}
