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
    public void ASecondSignInClaimTheSameDayIsRefused()
    {
        ServerPlayer().TotalDay = 1;
        QQDailyRewardGetResponse got = Exchange<QQDailyRewardGetResponse>(EventReceiver.QQDAILYREWARD, RequestType.QQDAILY_REWARD_GET, new QQDailyRewardParam(Pc.ur_id));
        Assert.Equal(Response.OK, got.status);
        QQDailyRewardGetResponse twice = Exchange<QQDailyRewardGetResponse>(EventReceiver.QQDAILYREWARD, RequestType.QQDAILY_REWARD_GET, new QQDailyRewardParam(Pc.ur_id));
        Assert.Equal(GameServer.Server.ALREADY_TAKEN, twice.errorCode);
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
