/// <summary>
/// The game's connections to its server: the HTTP engine every request goes through, and the
/// socket engine of the old real-time PVP, which nothing opens (EventCenter skips it while null).
/// </summary>
public class NetworkEngine
{
    public HttpThread httpEngine;
    public SockThread sockEngine;

    public NetworkEngine()
    {
        httpEngine = new HttpThread();
        sockEngine = null;
    }
}
