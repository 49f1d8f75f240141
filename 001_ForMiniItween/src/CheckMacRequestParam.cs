/// <summary>
/// CHECK_MACADDRESS: the device asking whether it has an account.
/// </summary>
public class CheckMacRequestParam
{
    public string mac;

    public CheckMacRequestParam()
    {
    }

    public CheckMacRequestParam(string mac)
    {
        this.mac = mac;
    }
}
