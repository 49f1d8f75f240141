using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The tasks, login rewards, day mission, level rewards, sign-in reward and profile jobs through
/// the game's own requests and replies (UserGuide, EventCenter with TaskTrigger and
/// MainTaskTrigger, NewLevelRewardManager, the controllers) against the stand-in server; and the
/// rules the server keeps for them.
/// </summary>
public class AccountTaskJobsTests : IDisposable
{
    // a server, game and player of its own for each test: the tests change the one player's
    // coins, items, ranks and rewards, so none may start from what a sibling left
    private readonly NetworkFixture fixture = new NetworkFixture();

    public void Dispose()
    {
        fixture.Dispose();
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private GameServer.Player ServerPlayer()
    {
        GameServer.Player player = fixture.Server.State.ById(Pc.ur_id);
        Assert.NotNull(player);
        return player;
    }

    /// <summary>
    /// Listens where EventCenter hands the replies on, runs send, and hands back the listener to
    /// wait on (replies the send sets off, such as a task reward, come to it too).
    /// </summary>
    private static SplashListener Listen(EventReceiver receiver, System.Action send)
    {
        SplashListener listener = new SplashListener();
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        send();
        return listener;
    }

    private static void StopListening(EventReceiver receiver, SplashListener listener)
    {
        onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
    }

    private static T Exchange<T>(EventReceiver receiver, RequestType type, object param) where T : Response
    {
        SplashListener listener = Listen(receiver, () => NetworkFixture.Send(type, param));
        try
        {
            return listener.Wait<T>(r => true);
        }
        finally
        {
            StopListening(receiver, listener);
        }
    }

    /// <summary>
    /// The player leaves the tutorial (FINISHED_USERGUIDE), so the task triggers run.
    /// </summary>
    private void FinishTutorial()
    {
        if (UserGuide.getInstance(false).data.curStep >= (int)TALVENO_HELP_STATE.H2S_STATE_END)
        {
            return;
        }
        SplashListener listener = Listen(EventReceiver.DUNGEONS, () => UserGuide.getInstance(false).escapeUserGuide());
        try
        {
            GetPetListResponse pets = listener.Wait<GetPetListResponse>(r => true);
            Assert.Equal(Response.OK, pets.status);
        }
        finally
        {
            StopListening(EventReceiver.DUNGEONS, listener);
        }
        Assert.Equal(1, ServerPlayer().Help);
    }

    /// <summary>
    /// Enters a floor with the first team and wins it; the replies that follow (task rewards)
    /// reach the listener handed back.
    /// </summary>
    private static void WinFloor(SplashListener listener, int floor)
    {
        PetTeam team = onApplicationLaunched.petController.myTeams[0];
        List<int> ids = new List<int>();
        List<int> numbers = new List<int>();
        for (int i = 0; i < Consts.TEAM_MEMBER_COUNT + 1; i++)
        {
            Pet member = team.getMember(i);
            if (member != null)
            {
                ids.Add(member.id);
                numbers.Add(member.number);
            }
        }
        NetworkFixture.Send(RequestType.GET_BATTLE_INFO, new BattleRequestParam(Pc.ur_id, floor, ids.ToArray(), numbers.ToArray()));
        Assert.Equal(Response.OK, listener.Wait<BattleResponse>(r => true).status);
        NetworkFixture.Send(RequestType.WIN_BATTLE, new WinBattleParam(Pc.ur_id, floor, -1, 0, 0, null, null));
        Assert.Equal(Response.OK, listener.Wait<WinBattleReponse>(r => true).status);
    }

    [Fact]
    public void WinsAdvanceTheDailyAndMainTasksAndTheirRewardsArePaid()
    {
        FinishTutorial();
        GameServer.Player player = ServerPlayer();
        TaskController tasks = onApplicationLaunched.taskController;
        MainTaskController mainTasks = onApplicationLaunched.mainTaskController;
        SplashListener listener = Listen(EventReceiver.DUNGEONS, () => { });
        try
        {
            // Field Gate: the daily "clear 1 floor" task (grade 20) passes the first score tier,
            // which TaskTrigger claims; it is also the first step of main task 1
            WinFloor(listener, 101);
            GetTaskRewardResponse daily = listener.Wait<GetTaskRewardResponse>(r => true);
            Assert.Equal(Response.OK, daily.status);
            Assert.Equal(126, daily.act);
            Assert.True(daily.data.coin > 0);
            Assert.Equal(player.Coin, Pc.ur_coin);
            Assert.Equal(fixture.Server.TaskScore(player), tasks.totalScore);
            Assert.Equal(1, player.TaskProgress[1]);
            Assert.True(TaskRewardController.getInstance().taskRewardList.Exists(t => t.gottenBefore && t.score <= tasks.totalScore));
            Assert.Equal(50, fixture.Server.MainTaskProgress(player, 1));
            Assert.Equal(50, mainTasks.todayMainTaskList[1].totalProgress);

            // Field Den: the second step brings main task 1 to 100; MainTaskTrigger claims it
            WinFloor(listener, 102);
            GetTaskRewardResponse main = listener.Wait<GetTaskRewardResponse>(r => r.act == 129);
            Assert.Equal(Response.OK, main.status);
            Assert.Contains(1, player.MainTasksRewarded);
            Assert.Equal(player.Coin, Pc.ur_coin);
        }
        finally
        {
            StopListening(EventReceiver.DUNGEONS, listener);
        }
    }

    [Fact]
    public void ATaskTierIsPaidOnceAndOnlyWhenReached()
    {
        GameServer.Player player = ServerPlayer();
        int top = 0;
        foreach (System.Text.Json.Nodes.JsonObject row in fixture.Server.Tables.Tasks)
        {
            top += GameServer.Tables.Int(row, "grade");
        }
        int coins = player.Coin;
        GetTaskRewardResponse notReached = Exchange<GetTaskRewardResponse>(EventReceiver.DUNGEONS, RequestType.GETTASKREWARD, new GetTaskRewardParam(Pc.ur_id, top));
        Assert.Equal(Response.ERROR, notReached.status);
        Assert.Equal(GameServer.Server.NOT_REACHED, notReached.errorCode);
        GetTaskRewardResponse noTier = Exchange<GetTaskRewardResponse>(EventReceiver.DUNGEONS, RequestType.GETTASKREWARD, new GetTaskRewardParam(Pc.ur_id, top + 1));
        Assert.Equal(GameServer.Server.BAD_PARAMETER, noTier.errorCode);
        Assert.Equal(coins, player.Coin);
        // a refused main-task claim is not shown to the screen (EventCenter passes on successes
        // only), so its reply is read as the server gives it
        Request claim = RequestFactory.instanceHttpRequest(RequestType.GETMAINTASKREWARD, new MainTaskRewardParam(Pc.ur_id, 2));
        GetTaskRewardResponse mainNotDone = (GetTaskRewardResponse)ResponseFactory.HandleResponse(claim.Type, fixture.Server.Handle(claim.toJson()));
        Assert.Equal(Response.ERROR, mainNotDone.status);
        Assert.Equal(GameServer.Server.NOT_REACHED, mainNotDone.errorCode);
        Assert.Equal(coins, player.Coin);
    }

    [Fact]
    public void TheRulesOfTheTriggersAreTheClients()
    {
        Assert.Equal(1, GameServer.Server.WithoutFirstDigit(101));
        Assert.Equal(MathHelper.rmFirstPos(2045), GameServer.Server.WithoutFirstDigit(2045));
        foreach (string kind in new string[] { "friendShip", "stone", "book", "egg12", "12FdEgg", "free", "other" })
        {
            Assert.Equal(TaskType.Convert(kind), GameServer.Server.LotteryTaskType(kind));
        }
        Assert.Equal((int)RequestType.WINBATTLEREQUEST, GameServer.Server.WINBATTLEREQUEST);
        Assert.Equal((int)RequestType.APPLYFRIENDREQUEST, GameServer.Server.FRIEND_ACCEPTED);
        Assert.Equal(RequestFactory.actOf(RequestType.PET_UPGRADE, null), GameServer.Server.PETLVLUPREQUEST);
    }

    [Fact]
    public void ChangingNameAndAvatarTakesCleanNamesOnly()
    {
        GameServer.Player player = ServerPlayer();
        CommonResponse ok = Exchange<CommonResponse>(EventReceiver.DUNGEONS, RequestType.MODIFY_NAME, new ModifyNameParam(Pc.ur_id, "Hero", 3));
        Assert.Equal(Response.OK, ok.status);
        Assert.Equal("Hero", Pc.ur_name);
        Assert.Equal(3, Pc.ur_icon);
        Assert.Equal("Hero", player.Name);

        CommonResponse rude = Exchange<CommonResponse>(EventReceiver.DUNGEONS, RequestType.MODIFY_NAME, new ModifyNameParam(Pc.ur_id, "RudeOne", 4));
        Assert.Equal(Response.ERROR, rude.status);
        Assert.Equal(GameServer.Server.SENSITIVE_NAME, rude.errorCode);
        Assert.True(onApplicationLaunched.sensitiveController.check("RudeOne"));
        CommonResponse empty = Exchange<CommonResponse>(EventReceiver.DUNGEONS, RequestType.MODIFY_NAME, new ModifyNameParam(Pc.ur_id, "", 4));
        Assert.Equal(GameServer.Server.BAD_PARAMETER, empty.errorCode);
        Assert.Equal("Hero", Pc.ur_name);
        Assert.Equal("Hero", player.Name);
        Assert.Equal(3, player.Icon);
    }

    [Fact]
    public void TheContinuousDayRewardIsPaidOnceADay()
    {
        GameServer.Player player = ServerPlayer();
        int coins = Pc.ur_coin;
        int stones = Pc.ur_stone;
        AddUpResponse first = Exchange<AddUpResponse>(EventReceiver.DUNGEONS, RequestType.ADDUP_REWARD, new CommonParam(Pc.ur_id));
        Assert.Equal(Response.OK, first.status);
        Assert.Equal(GameServer.Server.ADDUP_COIN * player.ContinuousDay, first.data.rs.coin);
        Assert.Equal(coins + first.data.rs.coin, Pc.ur_coin);
        Assert.Equal(stones + first.data.rs.stone, Pc.ur_stone);
        Assert.Equal(player.Coin, Pc.ur_coin);
        Assert.Equal(player.Stone, Pc.ur_stone);

        AddUpResponse again = Exchange<AddUpResponse>(EventReceiver.DUNGEONS, RequestType.ADDUP_REWARD, new CommonParam(Pc.ur_id));
        Assert.Equal(Response.OK, again.status);
        Assert.Null(again.data);
        Assert.Equal(player.Coin, Pc.ur_coin);

        // no month card: the offer is shown and nothing is given; the limitedtime table's bundle on sale
        MonthlyRewardResponse month = Exchange<MonthlyRewardResponse>(EventReceiver.DUNGEONS, RequestType.MONTHLY_REWARD, new CommonParam(Pc.ur_id));
        Assert.Equal("false", month.data[0].rewarded);
        Assert.Equal(player.Stone, Pc.ur_stone);
        LimitedTimeResponse sale = Exchange<LimitedTimeResponse>(EventReceiver.DUNGEONS, RequestType.LIMITED_TIME_EVENT, new CommonParam(Pc.ur_id));
        Assert.Single(sale.data);
    }

    [Fact]
    public void DayMissionPrizesOpenDayByDayAndReachCoinsGemsAndPets()
    {
        GameServer.Player player = ServerPlayer();
        DayMissionStateResponse state = Exchange<DayMissionStateResponse>(EventReceiver.DUNGEONS, RequestType.DAYMISSION_STATE, new RequestOnlyWithPlayerID());
        DayMissionDataManager.TransformData(state.data);
        Assert.Equal((int)EDayMissionType.CanGet, DayMissionDataManager.MissionData[1].state);
        Assert.Equal((int)EDayMissionType.CantGet, DayMissionDataManager.MissionData[2].state);

        DayMissionPrizeResponse early = Exchange<DayMissionPrizeResponse>(EventReceiver.DUNGEONS, RequestType.DAYMISSION_PRIZE, new RequestWithOneInt(2));
        Assert.Equal(GameServer.Server.NOT_REACHED, early.errorCode);

        // three days of logins later
        player.TotalDay = 3;
        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        foreach (int day in new int[] { 1, 2, 3 })
        {
            DayMissionPrizeResponse prize = Exchange<DayMissionPrizeResponse>(EventReceiver.DUNGEONS, RequestType.DAYMISSION_PRIZE, new RequestWithOneInt(day));
            Assert.Equal(Response.OK, prize.status);
            // what DayMissionManager.ShowPrize does with it
            prize.TransData();
        }
        Assert.Equal(player.Coin, Pc.ur_coin);
        Assert.Equal(player.Stone, Pc.ur_stone);
        Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
        Assert.Equal(player.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
        DayMissionPrizeResponse twice = Exchange<DayMissionPrizeResponse>(EventReceiver.DUNGEONS, RequestType.DAYMISSION_PRIZE, new RequestWithOneInt(1));
        Assert.Equal(GameServer.Server.ALREADY_TAKEN, twice.errorCode);
    }

    [Fact]
    public void NewLevelRewardsArePaidOnceTheLevelIsReached()
    {
        GameServer.Player player = ServerPlayer();
        NewLevelRewardManager manager = NewLevelRewardManager.getInstance();
        SplashListener listener = Listen(EventReceiver.DUNGEONS, () => NetworkFixture.Send(RequestType.NEW_LEVEL_REWARD, new CommonParam(Pc.ur_id)));
        StopListening(EventReceiver.DUNGEONS, listener);
        WaitFor(() => manager.levelRewardList.Count > 0);
        NewLevelRewardData first = manager.levelRewardList[0];
        Assert.Equal(GameServer.Server.LEVEL_REWARD_STEP, first.lv);

        List<ReceiveNewLevelRewardResponse> received = new List<ReceiveNewLevelRewardResponse>();
        NewLevelRewardManager.NewRewardReceived heard = r => { lock (received) { received.Add(r); } };
        manager.isReceived += heard;
        try
        {
            manager.ReceiveNewLevelReward(first.lv);
            WaitFor(() => received.Count == 1);
            Assert.Equal(GameServer.Server.NOT_REACHED, received[0].errorCode);
            Assert.Equal(0, first.st);

            player.Level = first.lv;
            Pc.ur_level = first.lv;
            int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
            manager.ReceiveNewLevelReward(first.lv);
            WaitFor(() => received.Count == 2);
            Assert.Equal(Response.OK, received[1].status);
            Assert.Equal(1, first.st);
            Assert.Equal(player.Coin, Pc.ur_coin);
            Assert.Equal(player.Stone, Pc.ur_stone);
            Assert.Equal(pets + first.monsters.Count, onApplicationLaunched.petController.ownedPetsArray.Count);

            manager.ReceiveNewLevelReward(first.lv);
            WaitFor(() => received.Count == 3);
            Assert.Equal(GameServer.Server.ALREADY_TAKEN, received[2].errorCode);
        }
        finally
        {
            manager.isReceived -= heard;
        }
    }

    [Fact]
    public void TheSignInRewardIsTakenOnAMilestoneDayOnce()
    {
        GameServer.Player player = ServerPlayer();
        player.TotalDay = 1;
        QQDailyRewardResponse state = Exchange<QQDailyRewardResponse>(EventReceiver.QQDAILYREWARD, RequestType.QQDAILY_REWARD, new QQDailyRewardParam(Pc.ur_id));
        Assert.Equal(0, state.data.curDay);
        Assert.Equal(3, state.data.data.o7.Length);
        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        QQDailyRewardGetResponse got = Exchange<QQDailyRewardGetResponse>(EventReceiver.QQDAILYREWARD, RequestType.QQDAILY_REWARD_GET, new QQDailyRewardParam(Pc.ur_id));
        Assert.Equal(Response.OK, got.status);
        Assert.Equal(state.data.data.o1[0].p, got.data.pet[0].pet_num);
        Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
        QQDailyRewardGetResponse twice = Exchange<QQDailyRewardGetResponse>(EventReceiver.QQDAILYREWARD, RequestType.QQDAILY_REWARD_GET, new QQDailyRewardParam(Pc.ur_id));
        Assert.Equal(GameServer.Server.ALREADY_TAKEN, twice.errorCode);
        QQDailyRewardResponse after = Exchange<QQDailyRewardResponse>(EventReceiver.QQDAILYREWARD, RequestType.QQDAILY_REWARD, new QQDailyRewardParam(Pc.ur_id));
        Assert.Equal(player.TotalDay, after.data.curDay);
    }

    private static void WaitFor(Func<bool> done)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "no reply came");
            System.Threading.Thread.Sleep(10);
        }
    }
}
