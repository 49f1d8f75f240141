/// <summary>
/// The intro film played on the login screen; the login and server buttons wait for its end.
/// No film is played here, so it is finished from the start.
/// </summary>
public class BanPlayCG
{
    private static BanPlayCG _instance;

    public bool isFinish = true;

    public static BanPlayCG Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BanPlayCG();
            }
            return _instance;
        }
    }
}
