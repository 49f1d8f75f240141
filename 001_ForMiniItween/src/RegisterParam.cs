/// <summary>
/// REGISTER_NEW_ACCOUNT / BIND_REGISTER: the new player's sex, head icon, id (-1 when new), first
/// pet's number, the register check's need flag, name, the device and the platform account.
/// </summary>
public class RegisterParam
{
    public int ur_sex;
    public int ur_icon;
    public int ur_id;
    public int pet_num;
    public int need;
    public string ur_name;
    public string mac;
    public string account;
    public int type;

    public RegisterParam()
    {
    }

    public RegisterParam(int ur_sex, int ur_icon, int ur_id, int pet_num, int need, string ur_name, string mac, string account, int type)
    {
        this.ur_sex = ur_sex;
        this.ur_icon = ur_icon;
        this.ur_id = ur_id;
        this.pet_num = pet_num;
        this.need = need;
        this.ur_name = ur_name;
        this.mac = mac;
        this.account = account;
        this.type = type;
    }
}
