using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Mail, feedback, recruiting, Kakao and Facebook friends, the rankings, friend contests and the
/// revenge of a PVP report, through the game's own senders (MailController, TALVENONetController,
/// RecruitDataManager, RankDataManager, KakaoReceiver, KakaoFriendsManager, PVPDataManager,
/// PVPSystem) and EventCenter, against the stand-in server holding other players to act on.
/// </summary>
public class SocialJobsTests : IDisposable
{
    // a server, game and player of its own for each test: the tests change the one player's
    // coins, items, ranks and rewards, so none may start from what a sibling left
    private readonly NetworkFixture fixture = new NetworkFixture();
    private static TALVENONetController net;
    private static EventCenter netCenter;

    public SocialJobsTests()
    {
        PVPDataManager.Init();
    }

    public void Dispose()
    {
        fixture.Dispose();
    }

    private static int Me
    {
        get { return onApplicationLaunched.playerController.ur_id; }
    }

    private GameServer.Player Server(int id)
    {
        return fixture.Server.State.ById(id);
    }

    /// <summary>
    /// Another player, registered on the server as a new device (or a third-party account) would be.
    /// </summary>
    private int RegisterOther(string name, string account = null)
    {
        string extra = account == null ? "" : ",\"account\":\"" + account + "\",\"type\":1";
        JsonNode reply = Raw(RequestType.REGISTER_NEW_ACCOUNT, "\"mac\":\"" + Guid.NewGuid().ToString("N") + "\",\"ur_name\":\"" + name + "\"" + extra);
        return (int)reply["data"]["ur_id"];
    }

    private JsonNode Raw(RequestType type, string param)
    {
        return JsonNode.Parse(fixture.Server.Handle("{\"type\":" + (int)type + ",\"param\":{" + param + "}}"));
    }

    /// <summary>
    /// A request of another player, straight to the server; its reply.
    /// </summary>
    private JsonNode OtherSends(RequestType type, int uid, string param)
    {
        return Raw(type, "\"ur_id\":" + uid + (param.Length > 0 ? "," + param : ""));
    }

    /// <summary>
    /// Waits for the next reply of type T handed to receiver after send ran (the listener is in
    /// place first).
    /// </summary>
    private static T Exchange<T>(EventReceiver receiver, System.Action send) where T : Response
    {
        SplashListener listener = new SplashListener();
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        try
        {
            send();
            return listener.Wait<T>(r => true);
        }
        finally
        {
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        }
    }

    /// <summary>
    /// The menu scene's network controller (and the player bar it refreshes), started.
    /// </summary>
    private static TALVENONetController Net()
    {
        if (net == null || netCenter != onApplicationLaunched.eventCenter)
        {
            GameObject go = new GameObject("TALVENONetController");
            go.AddComponent<SQYUIPlayer>();
            net = go.AddComponent<TALVENONetController>();
            netCenter = onApplicationLaunched.eventCenter;
            EngineHost.Frame(0.02f);
        }
        return net;
    }

    /// <summary>
    /// Runs frames, and the data managers' UpdateData as their screens do, until done.
    /// </summary>
    private static void Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "the reply did not come");
            EngineHost.Frame(0.02f);
            PVPDataManager.Instance.UpdateData();
            RecruitDataManager.Instance.UpdateData();
            System.Threading.Thread.Sleep(5);
        }
    }

    private static void Pvp(System.Action<PVPDataManager.PVPCallBack> request)
    {
        bool called = false;
        request(() => called = true);
        Until(() => called);
    }

    private static void Recruit(System.Action<RecruitDataManager.RecruitCallBack> request)
    {
        bool called = false;
        request(() => called = true);
        Until(() => called);
    }

    /// <summary>
    /// other applies to be the player's friend, and the player accepts.
    /// </summary>
    private void BefriendWith(int other)
    {
        Assert.Equal(Response.OK, (int)OtherSends(RequestType.PVP_ADD_FRIEND, other, "\"values\":[" + Me + "]")["status"]);
        Exchange<RetrieveApplyListResponse>(EventReceiver.APPLYFDLIST, () => NetworkFixture.Send(RequestType.HANDLE_APPLY, new HandleApplyParam(Me, other, 1)));
        Assert.Contains(other, Server(Me).Friends);
    }

    #region mail and feedback

    [Fact]
    public void MailThatIsNotThereOrToNobodyIsRefused()
    {
        MailController mail = onApplicationLaunched.mailController;
        Assert.Equal(Response.ERROR, Exchange<ReadMessageResponse>(EventReceiver.READMAIL, () => mail.tryToRead(987654)).status);
        Assert.Equal(Response.ERROR, Exchange<ReadMessageResponse>(EventReceiver.READMAIL, () => mail.tryToDelete(987654)).status);
        Assert.Equal(Response.ERROR, Exchange<CommonResponse>(EventReceiver.READMAIL, () => mail.sendMail(424242, "anyone?")).status);
        Assert.Equal(Response.ERROR, Exchange<CommonResponse>(EventReceiver.READMAIL, () => mail.sendMail(RegisterOther("Quiet"), " ")).status);
    }

    #endregion

    #region recruiting

    [Fact]
    public void RecruitRequestsOutsideTheRulesAreRefused()
    {
        int senior = RegisterOther("Senior");
        int strong = RegisterOther("Strong");
        Server(strong).Level = GameServer.Server.RECRUIT_MAX_LEVEL;
        Assert.Equal(Response.ERROR, (int)OtherSends(RequestType.RECRUIT_INVITE_REQUEST, senior, "\"values\":[" + strong + "]")["status"]);
        Assert.Equal(Response.ERROR, (int)OtherSends(RequestType.RECRUIT_INVITE_REQUEST, senior, "\"values\":[" + senior + "]")["status"]);

        RecruitInviteDealResponse deal = Exchange<RecruitInviteDealResponse>(EventReceiver.RECRUIT, () => RecruitDataManager.RequestRecruitInviteDeal(null, new List<int> { senior, 1 }));
        Assert.Equal(Response.ERROR, deal.status);
        RecruitGetGiftResponse gift = Exchange<RecruitGetGiftResponse>(EventReceiver.RECRUIT, () => RecruitDataManager.RequestRecruitGetGift(null, new List<int> { senior, 20 }));
        Assert.Equal(Response.ERROR, gift.status);
        RecruitDataManager.Instance.UpdateData();
    }

    #endregion

    #region Kakao and Facebook

    [Fact]
    public void FacebookFriendsAreAskedByTheirIdAndTheShareIsRewardedOnce()
    {
        string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        TALVENONetController netCtrl = Net();
        foreach (string name in new string[] { "Fay", "Flo" })
        {
            int other = RegisterOther(name, "fb-" + name + tag);
            // TALVENOFacebookListView.OnBtnInviteWithMDFriend for a friend who plays
            CommonResponse asked = Exchange<CommonResponse>(EventReceiver.DUNGEONS, () => netCtrl.RequestAddFriend("fb-" + name + tag, 2));
            Assert.Equal(Response.OK, asked.status);
            List<int> applicants = new List<int>();
            foreach (JsonNode apply in OtherSends(RequestType.RETRIEVE_APPLY_LIST, other, "")["data"].AsArray())
            {
                applicants.Add((int)apply["id"]);
            }
            Assert.Contains(Me, applicants);
        }
        Assert.Equal(Response.ERROR, Exchange<CommonResponse>(EventReceiver.DUNGEONS, () => netCtrl.RequestAddFriend("fb-nobody" + tag, 2)).status);

        int stone = onApplicationLaunched.playerController.ur_stone;
        CommonResponse shared = Exchange<CommonResponse>(EventReceiver.DUNGEONS, () => netCtrl.RequestShareFacebookReward());
        Assert.Equal(GameServer.Server.FACEBOOK_SHARE_STONE, shared.data[0]);
        Assert.Equal(stone + shared.data[0], onApplicationLaunched.playerController.ur_stone);
        CommonResponse again = Exchange<CommonResponse>(EventReceiver.DUNGEONS, () => netCtrl.RequestShareFacebookReward());
        Assert.Equal(GameServer.Server.ALREADY_SHARED, again.errorCode);
    }

    #endregion

    #region rankings

    [Fact]
    public void PvpLeaderboardHoldsTheBestAndTheAttackers()
    {
        int attacker = RegisterOther("Raider");
        OtherSends(RequestType.PVP_BASE_INFO, attacker, "\"values\":[1,500,0]");
        JsonNode found = OtherSends(RequestType.PVP_SEARCH_INFO, attacker, "\"values\":[1]")["data"]["search"];
        Assert.Equal(Me, (int)found["otherID"]);
        OtherSends(RequestType.PVP_CALC_INFO, attacker, "\"values\":[" + Me + "," + (int)found["GUID"] + ",1]");

        // what PVPMainView.init sends
        GetLeaderboardResponse board = Exchange<GetLeaderboardResponse>(EventReceiver.LEADERBOARD,
            () => NetworkFixture.Send(RequestType.GET_LEADERBOARD, new ShopMenuParam(Me)));
        LeaderboardItem top = Array.Find(board.data.top10, i => i.u[0] == attacker.ToString());
        Assert.Equal("Raider", top.u[2]);
        Assert.Equal(Leaderboard_Type.TOP10, top.type);
        Assert.NotEmpty(top.p);
        Assert.Equal(Me.ToString(), board.data.my[0]);
        Assert.DoesNotContain(board.data.other, i => i.u[0] == attacker.ToString());
    }

    #endregion

}
