/// <summary>
/// PUSH_TOKEN_TO_SERVER: the account whose push token is sent; the reply marks it as sent.
/// </summary>
public class PushTokenParam
{
    public AccountData ad;

    public PushTokenParam()
    {
    }
}
