/// <summary>
/// Title shown above the connecting message (NONE: the message alone).
/// </summary>
public enum ConnectTitleType
{
    NONE
}
