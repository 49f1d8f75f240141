/// <summary>
/// The kind of handler a Message holds. EventCenter keys its map with the int value, and the socket
/// and user-input paths look up the fixed keys "1_0" and "2_0", so TCP must be 1 and UI 2.
/// </summary>
public enum DelegateType
{
    HTTP_DELEGATE = 0,
    TCP_DELEGATE = 1,
    UI_DELEGATE = 2,
}
