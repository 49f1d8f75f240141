public class BulletinInfoItem
{
    public string picAddr;
    public EBulletinJumpType type;
    public string address;

    //本地用，记录无法访问或者无法解析的条目
    public bool error;

    private static string LocalHead = "file://";

    public static bool IsLocal(string url)
    {
        return !string.IsNullOrEmpty(url) && url.StartsWith(LocalHead);
    }

    /// <summary>
    /// The path is the document folder plus the url's file name, so urls sharing a file name share
    /// one cached file.
    /// </summary>
    public static string LocalPath(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            return DeviceInfo.getDocumentPath(GameUtils.getFileName(url));
        }
        return null;
    }

    public static string ToLocalUrl(string url)
    {
        return LocalHead + LocalPath(url);
    }
}
