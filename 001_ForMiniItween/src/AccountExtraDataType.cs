/// <summary>
/// Saved-data slots (SharedPrefs) of an account's extra data, numbered after SharedPrefs' own account slots (3, 5, 12).
/// </summary>
public enum AccountExtraDataType
{
    GDACCOUNT_extra_HasPushTokenSent = 20,
}
