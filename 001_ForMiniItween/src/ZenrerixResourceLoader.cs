/// <summary>
/// Downloads the packed resources of the chosen server (from its cdn and update addresses).
/// </summary>
public class ZenrerixResourceLoader
{
    public static ZenrerixResourceLoader _loader = new ZenrerixResourceLoader();

    public string cdnUrl;
    public string updateUrl;

    public void setDownloadUrl(string cdn, string up)
    {
        cdnUrl = cdn;
        updateUrl = up;
    }
}
