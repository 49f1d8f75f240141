/// <summary>
/// LOGIN / GOOGLE_LOGIN: the player, the device, whether the last run crashed, the checksum of
/// the running game and the network card's address.
/// </summary>
public class LoginParam
{
    public int ur_id;
    public string mac;
    public int crash;
    public string checksum;
    public string address;

    public LoginParam()
    {
    }

    public LoginParam(int ur_id, string mac, int crash, string checksum, string address)
    {
        this.ur_id = ur_id;
        this.mac = mac;
        this.crash = crash;
        this.checksum = checksum;
        this.address = address;
    }
}
