using System.Collections.Generic;
using System.IO;

/// <summary>
/// The system notices: the text shown at login and the pictures of the main view, split into
/// those still to download and those already kept on the device.
/// </summary>
public class NoticeController
{
    //tag of the notice request sent from the login screen; a negative tag keeps it out of the
    //requests the login sequence waits for
    private const int LOGIN_SCREEN_TAG = -1;
    private const int NOTICE_TYPE = 1;
    //the client's version, as the login sequence sends it with the notice request
    //(EventCenterHelper); every request carries it (Request.toJson)
    public const int NOTICE_VERSION = 602;

    private static NoticeController _instance;

    public string notice_login;
    public string[] downloadUrlsMainView;
    public string[] localUrlsMainView;

    private NoticeController()
    {
    }

    public static NoticeController getInstance()
    {
        if (_instance == null)
        {
            _instance = new NoticeController();
        }
        return _instance;
    }

    public void getSystemNotice()
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_SYSTEM_NOTICE,
            new SystemNoticeParam(NOTICE_TYPE, NOTICE_VERSION, LOGIN_SCREEN_TAG, 0, 0)));
    }

    public void fullfillByNetwork(SystemNoticeResponse response)
    {
        if (response.data == null)
        {
            return;
        }
        string login = null;
        List<string> download = new List<string>();
        List<string> local = new List<string>();
        foreach (SystemNotice notice in response.data)
        {
            if (notice == null)
            {
                continue;
            }
            if (notice.type == SystemNotice.LOGIN_TEXT)
            {
                login = notice.content;
            }
            else if (notice.type == SystemNotice.MAIN_VIEW_PICTURE && !string.IsNullOrEmpty(notice.url))
            {
                if (File.Exists(DeviceInfo.getDocumentPath(GameUtils.getFileName(notice.url))))
                {
                    local.Add(notice.url);
                }
                else
                {
                    download.Add(notice.url);
                }
            }
        }
        notice_login = login;
        downloadUrlsMainView = download.ToArray();
        localUrlsMainView = local.ToArray();
    }
}
