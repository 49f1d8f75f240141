using System.Collections.Generic;

/// <summary>
/// The player's mail: the list from the server, read and delete requests, sending, and the unread
/// counts shown on the menus (type 0: players' mail, type 1: system mail).
/// </summary>
public class MailController
{
    private const int FRIEND_MAIL = 0;
    private const int SYSTEM_MAIL = 1;

    private static MailController _instance;

    public int unReadFd;
    public int unReadSys;

    private List<RetrieveMsgList> mails = new List<RetrieveMsgList>();
    /// <summary>
    /// Read mail removed on the device only (MailView.DeleteItem): left out of each list the
    /// server sends after.
    /// </summary>
    private HashSet<int> removed = new HashSet<int>();

    private MailController()
    {
    }

    public static MailController getInstance()
    {
        if (_instance == null)
        {
            _instance = new MailController();
        }
        return _instance;
    }

    /// <summary>
    /// A new, empty mailbox (the account's local data was removed).
    /// </summary>
    public static MailController getReloadInstance()
    {
        _instance = new MailController();
        return _instance;
    }

    public void loadFromNetwork()
    {
        send(RequestType.RETRIEVE_MESSAGE_LIST, new CommonParam(onApplicationLaunched.playerController.ur_id));
    }

    public void fullfillFromNetwork(RetrieveMsgListResponse response)
    {
        lock (mails)
        {
            mails.Clear();
            if (response.data != null)
            {
                mails.AddRange(response.data);
                mails.RemoveAll(m => removed.Contains(m.id));
            }
        }
    }

    /// <summary>
    /// Asks the server for the unread counts (the reply sets unReadFd and unReadSys).
    /// </summary>
    public void getUnreadMailCount()
    {
        send(RequestType.GET_MAIL_COUNT, new CommonParam(onApplicationLaunched.playerController.ur_id));
    }

    /// <summary>
    /// Unread mail of one type in the list held here.
    /// </summary>
    public int getUnreadMailCount(int type)
    {
        int count = 0;
        lock (mails)
        {
            foreach (RetrieveMsgList mail in mails)
            {
                if (mailType(mail) == type && mail.read_status == 0)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public List<RetrieveMsgList> getAllMail(int type)
    {
        List<RetrieveMsgList> list = new List<RetrieveMsgList>();
        lock (mails)
        {
            foreach (RetrieveMsgList mail in mails)
            {
                if (mailType(mail) == type)
                {
                    list.Add(mail);
                }
            }
        }
        return list;
    }

    public RetrieveMsgList getMail(int id)
    {
        lock (mails)
        {
            return mails.Find(m => m.id == id);
        }
    }

    public void tryToRead(int id)
    {
        send(RequestType.READ_MESSAGE, new MessageParam(onApplicationLaunched.playerController.ur_id, id));
    }

    public void markRead(ReadMessageResponse response)
    {
        RetrieveMsgList mail = getMail(response.data.msg_id);
        if (mail != null)
        {
            mail.read_status = 1;
        }
    }

    public void tryToDelete(int id)
    {
        send(RequestType.DELETE_MESSAGE, new MessageParam(onApplicationLaunched.playerController.ur_id, id));
    }

    public void removeMail(int id)
    {
        lock (mails)
        {
            mails.RemoveAll(m => m.id == id);
            removed.Add(id);
        }
    }

    public void sendMail(int toId, string message)
    {
        send(RequestType.SEND_MESSAGE, new SendMsgParam(onApplicationLaunched.playerController.ur_id, toId, message));
    }

    private static int mailType(RetrieveMsgList mail)
    {
        return mail.system == 1 ? SYSTEM_MAIL : FRIEND_MAIL;
    }

    private static void send(RequestType type, object param)
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(type, param));
    }
}
