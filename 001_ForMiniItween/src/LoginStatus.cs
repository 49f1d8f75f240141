/// <summary>
/// How the last login on this device was made (0: the game's own account, 1: Google+ with that
/// profile id), kept by SharedPrefs (slot 100).
/// </summary>
public class LoginStatus
{
    public int loginFrameworkType;
    public string googlePlusId;
    public int ur_id;

    public LoginStatus()
    {
    }

    public LoginStatus(int loginFrameworkType)
    {
        this.loginFrameworkType = loginFrameworkType;
    }

    public LoginStatus(int loginFrameworkType, string googlePlusId, int ur_id)
    {
        this.loginFrameworkType = loginFrameworkType;
        this.googlePlusId = googlePlusId;
        this.ur_id = ur_id;
    }
}
