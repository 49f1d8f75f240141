
/// <summary>
/// Holds an AimInfo array and adds no handling of its own.
/// </summary>
public class GetAimInfoResponse :Response{

	public AimInfo[] data;
	public GetAimInfoResponse ()
	{
	}
}
