/// <summary>
/// Tags of the merge screen's alerts: only OK, only cancel, or OK and cancel (tag 2, whose OK goes on with the merge).
/// </summary>
public enum ALERTVIEW_STATE
{
    ONLY_OK = 0,
    ONLY_CANLEL = 1,
    OK_AND_CANCEL = 2,
}
