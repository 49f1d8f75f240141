using UnityEngine;

/// <summary>
/// The login notice (NoticeController.notice_login, from GET_SYSTEM_NOTICE), shown before the aim
/// panel. OK goes to myAlertViewBehaviour with alertTag; the listener hides it and destroys it
/// once hidden. Made from the "Announcement" prefab.
/// </summary>
public class Announcement : MDBaseAlertView
{
    const float ANIM_TIME = 0.3f;

    string _notice = string.Empty;

    public string notice
    {
        get { return _notice; }
    }

    public override void showView()
    {
        string login = onApplicationLaunched.noticeController.notice_login;
        _notice = login == null ? string.Empty : login;
        base.showView();
        showViewScale(ANIM_TIME);
    }

    public override void hiddenView()
    {
        base.hiddenView();
        hiddenViewScale(ANIM_TIME);
    }

    public static Announcement CreateAnnouncementView()
    {
        return TALVENO.YEComponent<Announcement>("Announcement");
    }
}
