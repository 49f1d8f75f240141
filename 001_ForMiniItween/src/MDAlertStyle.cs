/// <summary>
/// Tags of alerts by their buttons (TALVENOAlertView.CreateAlertView takes the tag as an int).
/// </summary>
public static class MDAlertStyle
{
    public const int OK = 0;
    public const int CANCEL = 1;
    public const int RETRY = 2;
    public const int TOW_BUTTON = 3;
}
