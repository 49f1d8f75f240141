/// <summary>
/// Downloads the packed resources of the chosen server (from its cdn and update addresses).
/// </summary>
public class ResourceLoader
{
    public static ResourceLoader _loader = new ResourceLoader();

    public string cdnUrl;
    public string updateUrl;

    public void setDownloadUrl(string cdn, string up)
    {
        cdnUrl = cdn;
        updateUrl = up;
    }
}
