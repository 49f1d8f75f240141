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
        string reply = fixture.Server.Handle("{\"type\":" + (int)RequestType.REGISTER_NEW_ACCOUNT + ",\"param\":{\"mac\":\"" + Guid.NewGuid().ToString("N") + "\",\"ur_name\":\"" + name + "\"}}");
        return (int)JsonNode.Parse(reply)["data"]["ur_id"];
    }

    /// <summary>
    /// A request of another player, straight to the server; its reply's data.
    /// </summary>
    private JsonNode OtherSends(RequestType type, int uid, string values)
    {
        string reply = fixture.Server.Handle("{\"type\":" + (int)type + ",\"param\":{\"ur_id\":" + uid + ",\"values\":[" + values + "]}}");
        JsonNode node = JsonNode.Parse(reply);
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
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        try
        {
            if (param != null)
            {
                NetworkFixture.Send(type, param);
            }
            return listener.Wait<T>(r => true);
        }
        finally
        {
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
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "the PVP reply did not come");
            PVPDataManager.Instance.UpdateData();
            System.Threading.Thread.Sleep(5);
        }
    }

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
        Assert.Equal(Response.ERROR, reply.status);
    }

    /// <summary>
    /// Jobs 54 to 56: the player's standing, a defence lost to another player (its report and the
    /// revenge), a search, the fight's result with a message left, and the ranking.
    /// </summary>
    [Fact]
    public void ArenaFightsReportsRevengeAndRanking()
    {
        PVPDataManager pvp = PVPDataManager.Instance;

        // standing (TALVENOPart1Controller sends PVP_BASE_INFO as TALVENONetController does)
        PvpBaseInfoResponse standing = Exchange<PvpBaseInfoResponse>(EventReceiver.DUNGEONS, RequestType.PVP_BASE_INFO, new RequestWithIntArrString(new List<int> { 10, 1200, 1 }, "Tester"));
        Assert.Equal(Response.OK, standing.status);
        Assert.NotNull(pvp.baseInfo);
        Assert.Equal(1200, pvp.baseInfo.attack);
        Assert.Equal(pvp.baseInfo.totalCount == 0, pvp.IsPvPHelp);

        // another player attacks this one and wins: a report of a lost defence
        int other = RegisterOther("Attacker");
        JsonNode found = OtherSends(RequestType.PVP_SEARCH_INFO, other, "1")["search"];
        Assert.Equal(Me, (int)found["otherID"]);
        int attack = (int)found["GUID"];
        OtherSends(RequestType.PVP_CALC_INFO, other, Me + "," + attack + ",1");

        Call(cb => PVPDataManager.RequestPVPInformation(cb));
        PVPInformationItemData report = PVPSaveInformation.Instance.information.Find(i => i.GUID == attack);
        Assert.NotNull(report);
        Assert.Equal(EPVPInfoItemState.DefendLose, report.state);
        Assert.Equal(other, report.player.playerID);
        Assert.True(report.winScore > 0);

        // revenge on the attacker, won
        Call(cb => PVPDataManager.RequestPVPInfoRevenge(cb, other));
        Assert.NotNull(report.gifts);
        PVPReadyData ready = pvp.TransToReady(report);
        Assert.Equal(EPVPBattleType.Revenge, ready.type);
        Assert.Equal(report.winScore, ready.winInfo.score);
        PVPBackupData.Backup(ready.type);
        Assert.Equal(attack, PVPSaveInformation.Instance.backup.battleID);
        int before = pvp.baseInfo.score;
        StartCalc(true);
        Assert.Equal(Response.OK, Exchange<PvpRevengeCalcResponse>(EventReceiver.DUNGEONS, RequestType.PVP_REVENGE_CALC, new RequestWithIntArray(new int[] { other, attack, 1 })).status);
        Assert.Equal(before + report.winScore, pvp.baseInfo.score);

        // a search, a look at one more pet, the fight won, a message left on the loser's report
        pvp.searchInfo = null;
        Call(cb => PVPDataManager.RequestPVPSearchInfo(cb, true));
        PVPSearchInfo search = pvp.searchInfo;
        Assert.NotNull(search);
        Assert.NotEqual(Me, search.otherID);
        Assert.NotEmpty(search.petList);
        pvp.TransToReady(search);
        Call(cb => PVPDataManager.RequestPVPScanMore(cb, 2));
        Assert.Equal(new List<int> { 2 }, pvp.scanPet.pos);
        PVPBackupData.Backup(pvp.readyInfo.type);
        before = pvp.baseInfo.score;
        int wins = pvp.baseInfo.winCount;
        StartCalc(true);
        Assert.Equal(Response.OK, Exchange<PvpCalcInfoResponse>(EventReceiver.DUNGEONS, RequestType.PVP_CALC_INFO, new RequestWithIntArray(new int[] { search.otherID, search.GUID, 1 })).status);
        Assert.Equal(before + search.winInfo.score, pvp.baseInfo.score);
        Assert.Equal(wins + 1, pvp.baseInfo.winCount);
        Assert.Equal(search.GUID, pvp.calcInfo.infoID);

        int msg = PVPDataManager.GetCalcMsgs(EPVPCalcMsgType.Win)[0].id;
        PVPDataManager.RequestPVPSendMsg(new List<int> { pvp.calcInfo.infoID, msg, search.otherID });
        Stopwatch clock = Stopwatch.StartNew();
        JsonNode loserReport = null;
        while (loserReport == null || (int)loserReport["msgID"] != msg)
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "the message was not left");
            foreach (JsonNode r in OtherSends(RequestType.PVP_HISTORY_INFO, search.otherID, "")["history"].AsArray())
            {
                if ((int)r["GUID"] == search.GUID)
                {
                    loserReport = r;
                }
            }
        }

        // the ranking: own row first, its honour the band of the place
        Call(cb => PVPDataManager.RequestPVPRankInfo(cb));
        PVPRankItemData own = pvp.rankInfo.list[0];
        Assert.Equal(Me, own.player.playerID);
        Assert.Equal(pvp.baseInfo.score, own.score);
        Assert.True(own.ranking >= 1);
        Assert.Equal(PVPDataManager.GetRankHonor(own.ranking), pvp.rankInfo.rHonor);
        for (int i = 2; i < pvp.rankInfo.list.Count; i++)
        {
            Assert.True(pvp.rankInfo.list[i - 1].score >= pvp.rankInfo.list[i].score);
        }
    }

    /// <summary>
    /// What TALVENOPart1Controller.requestPvpCalc keeps before it sends the result.
    /// </summary>
    private static void StartCalc(bool win)
    {
        PVPBackupData backup = PVPSaveInformation.Instance.backup;
        PVPDataManager.Instance.calcInfo = new PVPCalcData();
        PVPDataManager.Instance.calcInfo.win = win;
        PVPDataManager.Instance.calcInfo.info = backup.info;
        PVPDataManager.Instance.calcInfo.type = backup.type;
        PVPDataManager.Instance.calcInfo.winInfo = backup.win;
        PVPDataManager.Instance.calcInfo.loseInfo = backup.lose;
    }

    [Fact]
    public void ReadyBackWithoutASearchLeavesNoFightToScore()
    {
        PVPDataManager.RequestPVPReadyBack();
        Assert.Null(PVPDataManager.Instance.searchInfo);
        Assert.Equal(Response.ERROR, Exchange<PvpCalcInfoResponse>(EventReceiver.DUNGEONS, RequestType.PVP_CALC_INFO, new RequestWithIntArray(new int[] { 1, 999999, 1 })).status);
    }

    [Fact]
    public void HonourLevelComesFromTheScoreTable()
    {
        Assert.Equal(1, PVPDataManager.GetHonorLevel(-5));
        Assert.Equal(1, PVPDataManager.GetHonorLevel(0));
        Assert.Equal(1, PVPDataManager.GetHonorLevel(999));
        Assert.Equal(2, PVPDataManager.GetHonorLevel(1000));
        Assert.Equal(2, PVPDataManager.GetHonorLevel(50000));
        Assert.Equal("H2.png", PVPSystem.GetHonorLevel(PVPDataManager.GetHonorLevel(1500)));
        foreach (int score in new int[] { 0, 999, 1000, 1999, 7000 })
        {
            Assert.Equal(fixture.Server.HonorLevel(score), PVPDataManager.GetHonorLevel(score));
        }
    }

    [Fact]
    public void RankHonourComesFromTheRankBands()
    {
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
        Assert.All(lose, m => Assert.Equal(EPVPCalcMsgType.Lose, m.type));
        Assert.Equal(lose[0].txt, PVPDataManager.GetCalcMsg(lose[0].id));
        Assert.Equal(string.Empty, PVPDataManager.GetCalcMsg(-1));
    }

    [Fact]
    public void PearlGradeAndScoreWonFollowTheirSteps()
    {
        Assert.Equal(0, RankDataManager.GatRankBeadGrade(0));
        Assert.Equal(0, RankDataManager.GatRankBeadGrade(9999));
        Assert.Equal(1, RankDataManager.GatRankBeadGrade(10000));
        Assert.Equal(3, RankDataManager.GatRankBeadGrade(38000));
        Assert.Equal(4, RankDataManager.GatRankBeadGrade(1000000));
        Assert.Equal(GameServer.Server.PVP_BASE_SCORE, GameServer.Server.ScoreWon(500, 500));
        Assert.Equal(GameServer.Server.PVP_BASE_SCORE + 3, GameServer.Server.ScoreWon(500, 800));
        Assert.Equal(GameServer.Server.PVP_MAX_SCORE, GameServer.Server.ScoreWon(0, 100000));
        Assert.Equal(GameServer.Server.PVP_MIN_SCORE, GameServer.Server.ScoreWon(100000, 0));
    }

    [Fact]
    public void KakaoGiftIsNotSentWhileSignedOut()
    {
        Assert.True(string.IsNullOrEmpty(KakaoAccountManager.getInstance().accountInfo.user_id));
        Assert.Empty(KakaoFriendsManager.getInstance().getKakaoFriends());
        Assert.False(KakaoFriendsManager.getInstance().sendGift(Me, "someone"));
    }
}
