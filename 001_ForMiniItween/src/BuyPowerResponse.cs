
/// <summary>
/// Holds the num, stone and shopId of a purchase reply; handling is left to the base Response.
/// </summary>
public class BuyPowerInfo {
				public int num;
				public int stone;
				public int shopId;
}


public class BuyPowerResponse : Response
{
    public BuyPowerInfo data;	
	public BuyPowerResponse(){}
	
	public override void handleResponse(){
					base.handleResponse ();
	}
}
