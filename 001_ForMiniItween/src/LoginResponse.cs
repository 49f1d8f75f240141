/// <summary>
/// LOGIN / GOOGLE_LOGIN: the player's record (one entry).
/// </summary>
public class LoginResponse : Response
{
    public LoginData[] data;

    public LoginResponse()
    {
    }
}
