/// <summary>
/// One system notice: the login-screen text (type LOGIN_TEXT) or a picture shown on the main view
/// (type MAIN_VIEW_PICTURE, url of the image).
/// </summary>
public class SystemNotice
{
    public const int LOGIN_TEXT = 1;
    public const int MAIN_VIEW_PICTURE = 2;

    public int id;
    public int type;
    public string title;
    public string content;
    public string url;
}
