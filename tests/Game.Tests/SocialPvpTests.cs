/*
 * Checks the friend and PVP arena code against the test server through the game's own request
 * senders and reply handlers. Some tests drive PVPDataManager's callbacks by pumping its
 * UpdateData. Others catch replies the EventCenter dispatches. A few tests act as another player
 * by sending raw JSON straight to the server. The rest read the PVP tables' bands and rules
 * directly, with no server involved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Friends and the PVP arena through the game's own senders and replies (FriendController,
/// Panel_AddFriend's requests, PVPDataManager, TALVENOPart1Controller's PVP requests) against the
/// stand-in server, with a second player registered on the server to act on; and the PVP rules
/// read from the PVP tables.
/// </summary>
public class SocialPvpTests : IClassFixture<NetworkFixture>
{
    private readonly NetworkFixture fixture;

    public SocialPvpTests(NetworkFixture fixture)
    {
        this.fixture = fixture;
        // xUnit builds a fresh instance for every test, so Init runs again before each one.
        PVPDataManager.Init();
    }

    private int Me
    {
        get { return onApplicationLaunched.playerController.ur_id; }
    }

    /// <summary>
    /// Another player, registered on the server as a new device would be.
    /// </summary>
    private int RegisterOther(string name)
    {
        // A new 32-digit hex GUID is used as the mac on each call, so every call registers a
        // separate account rather than finding an existing one.
        string reply = fixture.Server.Handle("{\"type\":" + (int)RequestType.REGISTER_NEW_ACCOUNT + ",\"param\":{\"mac\":\"" + Guid.NewGuid().ToString("N") + "\",\"ur_name\":\"" + name + "\"}}");
        // The cast throws if the reply carries no data.ur_id, which makes the test fail.
        return (int)JsonNode.Parse(reply)["data"]["ur_id"];
    }

    /// <summary>
    /// A request of another player, straight to the server; its reply's data.
    /// </summary>
    private JsonNode OtherSends(RequestType type, int uid, string values)
    {
        // values is pasted into the JSON array unchanged, so callers pass a comma-separated list
        // such as "1,100,1".
        string reply = fixture.Server.Handle("{\"type\":" + (int)type + ",\"param\":{\"ur_id\":" + uid + ",\"values\":[" + values + "]}}");
        JsonNode node = JsonNode.Parse(reply);
        // Any status other than OK fails the test here instead of handing back unusable data.
        Assert.Equal(Response.OK, (int)node["status"]);
        return node["data"];
    }

    /// <summary>
    /// Sends a request and waits for its reply of type T where EventCenter hands it on (the
    /// listener is in place before the request goes).
    /// </summary>
    private static T Exchange<T>(EventReceiver receiver, RequestType type, object param) where T : Response
    {
        SplashListener listener = new SplashListener();
        // The handler is registered before the request is sent, so a reply that arrives at once is
        // still caught.
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        try
        {
            // A null param sends nothing and only waits for a reply that something else has
            // caused.
            if (param != null)
            {
                NetworkFixture.Send(type, param);
            }
            return listener.Wait<T>(r => true);
        }
        finally
        {
            // The handler is removed even when the wait fails, so it does not catch replies meant
            // for later tests.
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        }
    }

    /// <summary>
    /// Runs PVPDataManager.UpdateData (as PVPSystem does every frame) until the request's callback
    /// has run.
    /// </summary>
    private static void PumpUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            // The timeout is checked before each pump, so a reply that never comes ends the loop
            // with this message.
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "the PVP reply did not come");
            PVPDataManager.Instance.UpdateData();
            System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>
    /// The request is given a callback that sets a local flag, and pumping stops once that flag is
    /// set.
    /// </summary>
    private static void Call(Action<PVPDataManager.PVPCallBack> request)
    {
        bool called = false;
        request(() => called = true);
        PumpUntil(() => called);
    }

    [Fact]
    public void HandlingAnApplicationThatWasNeverMadeIsRefused()
    {
        CommonResponse reply = Exchange<CommonResponse>(EventReceiver.APPLYFDLIST, RequestType.HANDLE_APPLY, new HandleApplyParam(Me, 424242, 1));
        // The apply id 424242 belongs to no application, so the server refuses it.
        Assert.Equal(Response.ERROR, reply.status);
    }

    [Fact]
    public void ReadyBackWithoutASearchLeavesNoFightToScore()
    {
        PVPDataManager.RequestPVPReadyBack();
        // With no search made, ready-back leaves searchInfo null, and scoring fight id 999999 must
        // then fail.
        Assert.Null(PVPDataManager.Instance.searchInfo);
        Assert.Equal(Response.ERROR, Exchange<PvpCalcInfoResponse>(EventReceiver.DUNGEONS, RequestType.PVP_CALC_INFO, new RequestWithIntArray(new int[] { 1, 999999, 1 })).status);
    }

    [Fact]
    public void HonourLevelComesFromTheScoreTable()
    {
        // The band edge lies between 999 and 1000, and a negative score still counts as level 1.
        Assert.Equal(1, PVPDataManager.GetHonorLevel(-5));
        Assert.Equal(1, PVPDataManager.GetHonorLevel(0));
        Assert.Equal(1, PVPDataManager.GetHonorLevel(999));
        Assert.Equal(2, PVPDataManager.GetHonorLevel(1000));
        Assert.Equal(2, PVPDataManager.GetHonorLevel(50000));
        // A score of 1500 falls in level 2, whose icon is "H2.png".
        Assert.Equal("H2.png", PVPSystem.GetHonorLevel(PVPDataManager.GetHonorLevel(1500)));
        foreach (int score in new int[] { 0, 999, 1000, 1999, 7000 })
        {
            // The server's own HonorLevel must agree with the client at every band edge.
            Assert.Equal(fixture.Server.HonorLevel(score), PVPDataManager.GetHonorLevel(score));
        }
    }

    [Fact]
    public void RankHonourComesFromTheRankBands()
    {
        // Ranks 1 to 10 give 100, ranks 11 to 100 give 50, rank 5000 gives 10, and rank 0 gives
        // nothing.
        Assert.Equal(100, PVPDataManager.GetRankHonor(1));
        Assert.Equal(100, PVPDataManager.GetRankHonor(10));
        Assert.Equal(50, PVPDataManager.GetRankHonor(11));
        Assert.Equal(50, PVPDataManager.GetRankHonor(100));
        Assert.Equal(10, PVPDataManager.GetRankHonor(5000));
        Assert.Equal(0, PVPDataManager.GetRankHonor(0));
    }

    [Fact]
    public void ResultMessagesAreOfferedByOutcome()
    {
        List<PVPCalcMsgData> lose = PVPDataManager.GetCalcMsgs(EPVPCalcMsgType.RevengeLose);
        Assert.NotEmpty(lose);
        // Asking for RevengeLose returns messages typed Lose, so a lost revenge shares the lose
        // texts.
        Assert.All(lose, m => Assert.Equal(EPVPCalcMsgType.Lose, m.type));
        Assert.Equal(lose[0].txt, PVPDataManager.GetCalcMsg(lose[0].id));
        // An unknown id gives an empty string, not an exception.
        Assert.Equal(string.Empty, PVPDataManager.GetCalcMsg(-1));
    }

    [Fact]
    public void ALostRevengeKeepsTheReportsScoreAndHonourAndAWinTakesWhatItPromised()
    {
        // The singleton's real list and backup are kept here so the finally block can put them
        // back.
        PVPSaveInformation saved = PVPSaveInformation.Instance;
        List<PVPInformationItemData> information = saved.information;
        PVPBackupData backup = saved.backup;
        try
        {
            PVPInformationItemData report = new PVPInformationItemData { GUID = 77, state = EPVPInfoItemState.DefendLose, score = -20, honor = 0, winScore = 30, winHonor = 5 };
            saved.information = new List<PVPInformationItemData> { report };
            // The backup's battleID is 77, the same as the report's GUID.
            saved.backup = new PVPBackupData { battleID = 77 };
            Assert.True(saved.PVPInformationRevenge(false));
            Assert.Equal(EPVPInfoItemState.RevengeLose, report.state);
            // A lost revenge keeps the report's score of -20 and honour of 0.
            Assert.Equal(-20, report.score);
            Assert.Equal(0, report.honor);
            Assert.True(saved.PVPInformationRevenge(true));
            Assert.Equal(EPVPInfoItemState.RevengeWin, report.state);
            // A won revenge takes winScore 30 and winHonor 5 in their place.
            Assert.Equal(30, report.score);
            Assert.Equal(5, report.honor);
        }
        finally
        {
            saved.information = information;
            saved.backup = backup;
            // The state is saved only after the originals are restored.
            PVPSaveInformation.SaveData();
        }
    }

    [Fact]
    public void PearlGradeAndScoreWonFollowTheirSteps()
    {
        Assert.Equal(0, RankDataManager.GatRankBeadGrade(0));
        // Grades step at 10000: 9999 gives 0 and 10000 gives 1, while 1000000 is still only grade
        // 4.
        Assert.Equal(0, RankDataManager.GatRankBeadGrade(9999));
        Assert.Equal(1, RankDataManager.GatRankBeadGrade(10000));
        Assert.Equal(3, RankDataManager.GatRankBeadGrade(38000));
        Assert.Equal(4, RankDataManager.GatRankBeadGrade(1000000));
        Assert.Equal(GameServer.Server.PVP_BASE_SCORE, GameServer.Server.ScoreWon(500, 500));
        // A second argument 300 higher than the first adds 3 to the base score. The extremes below
        // are clamped to the max and the min.
        Assert.Equal(GameServer.Server.PVP_BASE_SCORE + 3, GameServer.Server.ScoreWon(500, 800));
        Assert.Equal(GameServer.Server.PVP_MAX_SCORE, GameServer.Server.ScoreWon(0, 100000));
        Assert.Equal(GameServer.Server.PVP_MIN_SCORE, GameServer.Server.ScoreWon(100000, 0));
    }

    [Fact]
    public void KakaoGiftIsNotSentWhileSignedOut()
    {
        // Signed out means the account has an empty user_id, no Kakao friends and no gift sent.
        Assert.True(string.IsNullOrEmpty(KakaoAccountManager.getInstance().accountInfo.user_id));
        Assert.Empty(KakaoFriendsManager.getInstance().getKakaoFriends());
        Assert.False(KakaoFriendsManager.getInstance().sendGift(Me, "someone"));
    }
}
