// Stand-in for the Google Play in-app billing bridge's GooglePlayPurchaser (its store licence key); no store is reachable here.
public class GooglePlayPurchaser
{
    /// <summary>
    /// The app's Google Play licence key, which the Java side checks purchases against. The real
    /// key is not available, so it is empty.
    /// </summary>
    public const string base64EncodedPublicKey = "";
}
