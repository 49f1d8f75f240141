using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The helpers the player can take into a dungeon (GET_ASSISTANT: friends first, then other
/// players), each as a Player with the pet it lends. A helper taken into a battle is not offered
/// again until the list is renewed (every 13 hours, DragonTimer, or when the server offers no
/// other); the ones used are kept in the account folder, so that a restart does not offer them
/// again.
/// </summary>
public class AssistantController
{
    private const string FILE_NAME = "assistant";

    private static AssistantController _controller;

    private List<Player> helpers = new List<Player>();
    private bool hasReceived = false;
    private List<int> usedIds = new List<int>();

    private AssistantController(Preference prefs)
    {
        loadFromFile();
    }

    public static AssistantController getInstance(Preference prefs)
    {
        if (_controller == null)
        {
            _controller = new AssistantController(prefs);
        }
        return _controller;
    }

    /// <summary>
    /// A new controller for these preferences (another account, or its files were deleted).
    /// </summary>
    public static AssistantController getReloadInstance(Preference prefs)
    {
        _controller = new AssistantController(prefs);
        return _controller;
    }

    public void sendAssitantRequest()
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
            RequestType.GET_ASSISTANT, new CommonParam(onApplicationLaunched.playerController.ur_id)));
    }

    /// <summary>
    /// The helpers still on offer. False (and the list asked for) while none has arrived yet or
    /// all were used; the screen then waits for the player's next tap.
    /// </summary>
    public bool getAssistantList(out List<Player> list)
    {
        lock (helpers)
        {
            list = new List<Player>();
            foreach (Player p in helpers)
            {
                if (!usedIds.Contains(p.id))
                {
                    list.Add(p);
                }
            }
        }
        if (!hasReceived || list.Count == 0)
        {
            sendAssitantRequest();
            return false;
        }
        return true;
    }

    /// <summary>
    /// The helper went into a battle: not offered again until the list is renewed.
    /// </summary>
    public void useAssistant(Player helper)
    {
        if (helper == null)
        {
            return;
        }
        lock (helpers)
        {
            if (!usedIds.Contains(helper.id))
            {
                usedIds.Add(helper.id);
            }
        }
        saveToFile();
    }

    /// <summary>
    /// The list is renewed: every helper may be taken again, and the server is asked anew.
    /// </summary>
    public void forceToUpdate()
    {
        lock (helpers)
        {
            usedIds.Clear();
        }
        saveToFile();
        sendAssitantRequest();
    }

    /// <summary>
    /// GET_ASSISTANT: the new list replaces the old one. A helper on the player's friend list is a
    /// friend (BattleHelper.FRIEND), any other a stranger. A list of used helpers only renews them.
    /// </summary>
    public void http_OnReceive(AssitantResponse response)
    {
        if (response == null || response.status == Response.ERROR)
        {
            return;
        }
        PlayerController pc = onApplicationLaunched.playerController;
        List<FriendList> friends = pc.friendCtrl != null ? pc.friendCtrl.FdList : new List<FriendList>();
        int friendPoint = pc.aimInfo != null ? pc.aimInfo.addFP : 0;
        long now = AdjustLocalTime.getServerUnixTimeNow();

        List<Player> received = new List<Player>();
        if (response.data != null)
        {
            foreach (FriendList fd in response.data)
            {
                if (fd == null || fd.ur_id == pc.ur_id)
                {
                    continue;
                }
                Player p = new Player();
                p.id = fd.ur_id;
                p.name = fd.ur_name;
                p.id3 = fd.ur_id3;
                p.icon = fd.ur_icon;
                p.race = fd.ur_sex;
                p.vip = fd.ur_vip;
                p.isFriend = isFriend(friends, fd.ur_id) ? BattleHelper.FRIEND : BattleHelper.STRANGER;
                //hours since the helper's last login
                p.loginTime = Math.Max(0L, (now - fd.ur_logintime) / 3600).ToString();
                p.friendPoint = friendPoint;
                p.assisPet = toAssisPet(fd.getFdCaptain());
                received.Add(p);
            }
        }
        lock (helpers)
        {
            helpers.Clear();
            helpers.AddRange(received);
            hasReceived = true;
            // none on offer but the used ones (the server has no others): the list is renewed now
            if (received.TrueForAll(p => usedIds.Contains(p.id)))
            {
                usedIds.Clear();
            }
        }
    }

    /// <summary>
    /// ADVENTURE_STRANGER: a stranger met in a dungeon joined the helpers the server offers, so
    /// the list is asked for again.
    /// </summary>
    public void http_OnReceive(AdventureStrangerResponse response)
    {
        if (response == null || response.status == Response.ERROR)
        {
            return;
        }
        sendAssitantRequest();
    }

    private static bool isFriend(List<FriendList> friends, int ur_id)
    {
        foreach (FriendList fd in friends)
        {
            if (fd != null && fd.ur_id == ur_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The lent pet as the battle reads it; null when the helper shows no pet.
    /// </summary>
    private static AssisPet toAssisPet(SimplePetList pet)
    {
        if (pet == null)
        {
            return null;
        }
        AssisPet ap = new AssisPet();
        ap.petNum = pet.num;
        ap.level = pet.level;
        ap.adds = pet.add != null ? (int[])pet.add.Clone() : new int[4];
        if (pet.skill != null)
        {
            ap.cap = pet.skill.cap;
            ap.com = new PassiveSkillInfo(pet.skill.com, pet.skill.l, pet.skill.e);
            ap.n = pet.skill.n;
            ap.own = pet.skill.own;
        }
        else if (pet.easySkill != null)
        {
            ap.cap = pet.easySkill.cap;
            ap.com = pet.easySkill.com;
            ap.n = pet.easySkill.n;
            ap.own = pet.easySkill.own;
        }
        return ap;
    }

    public void saveToFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null)
        {
            return;
        }
        lock (helpers)
        {
            File.WriteAllText(path, JsonFx.Json.JsonWriter.Serialize(usedIds.ToArray()));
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
            int[] saved = JsonFx.Json.JsonReader.Deserialize<int[]>(File.ReadAllText(path));
            if (saved != null)
            {
                usedIds.AddRange(saved);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("assistant file unreadable: " + e.Message);
        }
    }
}
