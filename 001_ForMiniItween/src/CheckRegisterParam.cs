/// <summary>
/// CHECK_REGISTER / BIND_CHECKREGISTER: the device and the platform account asking whether they
/// have a player.
/// </summary>
public class CheckRegisterParam
{
    public string mac;
    public string account;
    public int platform;

    public CheckRegisterParam()
    {
    }

    public CheckRegisterParam(string mac, string account, int platform)
    {
        this.mac = mac;
        this.account = account;
        this.platform = platform;
    }
}
