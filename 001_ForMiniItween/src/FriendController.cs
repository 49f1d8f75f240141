using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's friends: the list the server sends (RETRIEVE_FRIEND_LIST), kept in the account
/// folder so that the last known list is there before the server answers, and the local changes
/// after an accepted application (HANDLE_APPLY) or a removed friend (REMOVE_FRIEND). The screens
/// read it through getFriendList, after EventCenter has handed the replies here.
/// </summary>
public class FriendController
{
    private const string FILE_NAME = "friendlist";

    private static FriendController _controller;

    private List<FriendList> fdList = new List<FriendList>();

    private FriendController(Preference prefs)
    {
        loadFromFile();
    }

    public static FriendController getInstance(Preference prefs)
    {
        if (_controller == null)
        {
            _controller = new FriendController(prefs);
        }
        return _controller;
    }

    /// <summary>
    /// A new controller for these preferences (another account, or its files were deleted).
    /// </summary>
    public static FriendController getReloadInstance(Preference prefs)
    {
        _controller = new FriendController(prefs);
        return _controller;
    }

    /// <summary>
    /// The friends as last received.
    /// </summary>
    public List<FriendList> FdList
    {
        get
        {
            lock (fdList)
            {
                return new List<FriendList>(fdList);
            }
        }
    }

    /// <summary>
    /// A copy of the list, that the caller may sort. True when there is at least one friend.
    /// </summary>
    public bool getFriendList(out List<FriendList> list)
    {
        list = FdList;
        return list.Count > 0;
    }

    /// <summary>
    /// Asks the server for the list (first page); the reply comes back through http_OnReceive.
    /// </summary>
    public void sendFriendRequst()
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
            RequestType.RETRIEVE_FRIEND_LIST, new GetFriendListParam(onApplicationLaunched.playerController.ur_id, 1)));
    }

    /// <summary>
    /// Asks the server to end the friendship; the reply comes back through Remove_Friend.
    /// </summary>
    public void removeFriend(int friendId)
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
            RequestType.REMOVE_FRIEND, new RemoveFriendParam(onApplicationLaunched.playerController.ur_id, friendId)));
    }

    /// <summary>
    /// The server's list replaces the one held; the favourite marks of friends still there stay.
    /// The player's friend count follows the list.
    /// </summary>
    public void http_OnReceive(RetrieveFriendListResponse response)
    {
        if (response == null || response.status == Response.ERROR)
        {
            return;
        }
        List<FriendList> received = new List<FriendList>();
        if (response.data != null)
        {
            foreach (FriendList fd in response.data)
            {
                if (fd != null)
                {
                    received.Add(fd);
                }
            }
        }
        lock (fdList)
        {
            foreach (FriendList fd in received)
            {
                FriendList old = find(fd.ur_id);
                if (old != null)
                {
                    fd.isPreference = old.isPreference;
                }
            }
            fdList.Clear();
            fdList.AddRange(received);
        }
        onApplicationLaunched.playerController.ur_friendnum = received.Count;
        saveToFile();
    }

    /// <summary>
    /// HANDLE_APPLY went through. An accepted application (yes_no 1) makes a new friend, whose
    /// record only the server has, so the list is asked for again.
    /// </summary>
    public void Add_Friend(Request request, CommonResponse response)
    {
        if (response == null || response.status == Response.ERROR)
        {
            return;
        }
        HandleApplyParam param = JsonFx.Json.JsonReader.Deserialize<HandleApplyParam>(request.paramToJson());
        if (param != null && param.yes_no == 1)
        {
            sendFriendRequst();
        }
    }

    /// <summary>
    /// REMOVE_FRIEND went through: the friend named in the request leaves the list.
    /// </summary>
    public void Remove_Friend(Request request, CommonResponse response)
    {
        if (response == null || response.status == Response.ERROR)
        {
            return;
        }
        RemoveFriendParam param = JsonFx.Json.JsonReader.Deserialize<RemoveFriendParam>(request.paramToJson());
        if (param == null)
        {
            return;
        }
        int count;
        lock (fdList)
        {
            FriendList fd = find(param.friendId);
            if (fd != null)
            {
                fdList.Remove(fd);
            }
            count = fdList.Count;
        }
        onApplicationLaunched.playerController.ur_friendnum = count;
        saveToFile();
    }

    private FriendList find(int ur_id)
    {
        foreach (FriendList fd in fdList)
        {
            if (fd.ur_id == ur_id)
            {
                return fd;
            }
        }
        return null;
    }

    public void saveToFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null)
        {
            return;
        }
        lock (fdList)
        {
            File.WriteAllText(path, JsonFx.Json.JsonWriter.Serialize(fdList.ToArray()));
        }
    }

    private void loadFromFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null || !File.Exists(path))
        {
            return;
        }
        try
        {
            FriendList[] saved = JsonFx.Json.JsonReader.Deserialize<FriendList[]>(File.ReadAllText(path));
            if (saved != null)
            {
                foreach (FriendList fd in saved)
                {
                    if (fd != null)
                    {
                        fdList.Add(fd);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("friend list file unreadable: " + e.Message);
        }
    }
}
