
/// <summary>
/// The reply carries nothing to unpack.
/// </summary>
public class FinishedUserGuideResponse : Response {
	//No data
	public FinishedUserGuideResponse ()
	{
	}
}
