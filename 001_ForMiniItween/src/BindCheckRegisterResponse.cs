
/// <summary>
/// Sets hasRegisteredBefore true when need is 0 and false otherwise; a null payload leaves it
/// false.
/// </summary>
public class BindCheckRegisterResponse : Response {
	public RegisterInfo data;
	public bool hasRegisteredBefore = false;
			
		public BindCheckRegisterResponse ()
		{
		}
		public override void handleResponse ()
		{
				if(data != null){
						if(data.need == 0)
							hasRegisteredBefore = true;
						else hasRegisteredBefore = false;
				
				}
				

		}
}
