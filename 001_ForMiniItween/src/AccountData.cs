/// <summary>
/// The account this device logs in with, kept in a file by AccountManager: a guest account or
/// one bound to a sign-in platform.
/// </summary>
public class AccountData
{
    public const int GUEST_LOGIN = 0;
    public const int PLATFORM_LOGIN = 1;

    public const int PLATFORM_GOOGLE_PLUS = 1;

    //how many logins went through the bind window (0: never, the window shows again)
    public int FirstLogin;
    public int LoginType;
    public int PlatformType;
    public string AccountUniqueId;
    public bool hasBind;
    public int hasPushTokenSent;

    public AccountData()
    {
    }

    public AccountData(int firstLogin, int loginType, int platformType, string accountUniqueId)
    {
        FirstLogin = firstLogin;
        LoginType = loginType;
        PlatformType = platformType;
        AccountUniqueId = accountUniqueId;
    }
}
