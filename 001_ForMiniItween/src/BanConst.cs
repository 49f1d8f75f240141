/// <summary>
/// Holds shared compile-time constants: timing gaps and limits, a name string with a matching
/// integer index, and a clone-name suffix.
/// </summary>
public class BanConst
{
	public const float F_Check_Camera3D_Change_Gap = 0.05f;

	public const float F_Check_Camera3D_Change_Allow = 0.02f;

	public const float F_XQ_ShowGap = 0.35f;

	public const float F_MaxSpeed = 1.45f;

	public const string Str_SheepName = "10000";

	public const int I_SheepIndex = 10000;

	public const string Str_CloneName = "(clone)";
}
