/// <summary>
/// REGISTER_NEW_ACCOUNT / REGISTER_WITH_THIRDPARTY_ACCOUNT: the new player's id. A reply with an id
/// makes it the player's id, and EventCenter logs in with it.
/// </summary>
public class RegisterAccountResponse : Response
{
    public UsrID data;
    public bool hasRegisterOk = false;

    public RegisterAccountResponse()
    {
    }

    public override void handleResponse()
    {
        hasRegisterOk = data != null && data.ur_id > 0;
        if (hasRegisterOk)
        {
            onApplicationLaunched.playerController.ur_id = data.ur_id;
        }
    }
}
