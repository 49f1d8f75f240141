/*
 * Runs account-side client jobs against the local GameServer.Server that NetworkFixture shares.
 * That fixture has already booted the game and logged a player in before any test here runs. Tests
 * read the client player through onApplicationLaunched.playerController and the server record by
 * the same ur_id, so both sides can be compared after a job. FramesUntil drives the engine in
 * 0.05-second frames until a condition holds, and fails once NetworkFixture.TIMEOUT_MS has passed.
 * The second class uses BattleFixture and the engine collection, and touches only PlayerPrefs and
 * the crash reporter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The account-side jobs a logged-in client runs on its own or with few requests: a platform
/// account another player holds is refused (BIND_REGISTER), the one-second timer (DragonTimer)
/// against the stand-in server.
/// </summary>
public class LocalJobsTests : IClassFixture<NetworkFixture>
{
    /// <summary>
    /// xUnit creates the class fixture once for all tests here, so a player changed by one test
    /// carries that change into the next.
    /// </summary>
    private readonly NetworkFixture fixture;

    public LocalJobsTests(NetworkFixture fixture)
    {
        this.fixture = fixture;
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private GameServer.Player ServerPlayer()
    {
        // Looks the client's player up on the server by ur_id; the assertion fails at once if
        // login never created it there.
        GameServer.Player player = fixture.Server.State.ById(Pc.ur_id);
        Assert.NotNull(player);
        return player;
    }

    /// <summary>Runs engine frames until done holds.</summary>
    public static void FramesUntil(Func<bool> done)
    {
        // The deadline is wall-clock time, not a frame count, so it holds however slowly the
        // frames run.
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "the game never got there");
            // Each step advances the game by 0.05 seconds, and the sleep gives other threads, such
            // as the HTTP worker, time to deliver replies.
            EngineHost.Frame(0.05f);
            System.Threading.Thread.Sleep(10);
        }
    }

    [Fact]
    public void AnAccountHeldByAnotherPlayerIsRefused()
    {
        GameServer.Player player = ServerPlayer();
        // Registers a second account straight on the server, from another device, holding the
        // account "gplus-taken", so the bind below asks for an account already held.
        fixture.Server.Handle("{\"type\":" + GameServer.Server.REGISTER_NEW_ACCOUNT + ",\"uid\":-1,\"param\":{\"mac\":\"other-device\",\"ur_name\":\"Other\",\"ur_sex\":1,\"ur_icon\":1,\"pet_num\":0,\"account\":\"gplus-taken\",\"type\":1}}");
        // Kept to show at the end that the refused bind left this player's account unchanged.
        string before = player.Account;
        Request bind = RequestFactory.instanceHttpRequest(RequestType.BIND_REGISTER,
            new RegisterParam(Pc.ur_sex, Pc.ur_icon, Pc.ur_id, 1, 1, Pc.ur_name, DeviceInfo.MAC, "gplus-taken", 1));
        // Server.Handle answers the serialized request directly, and ResponseFactory parses the
        // reply by the request's type, with no HTTP or EventCenter in between.
        Response refused = ResponseFactory.HandleResponse(bind.Type, fixture.Server.Handle(bind.toJson()));
        Assert.IsType<RegisterAccountResponse>(refused);
        Assert.Equal(Response.ERROR, refused.status);
        Assert.Equal(GameServer.Server.ALREADY_REGISTERED, refused.errorCode);
        Assert.Equal(before, player.Account);
    }

    [Fact]
    public void TheTimerRefillsStaminaEndsTheFreeLotteryAndMonthCardAndAsksForMainTasks()
    {
        PlayerController pc = Pc;
        // getCurrentPower gives the stamina cap for the level; at one below it, a single refill
        // point reaches full.
        int full = pc.levelController.getCurrentPower(pc.ur_level);
        pc.ur_power = full - 1;
        // the last stamina change was 599 seconds before login: one second to the next point
        pc.changePowerTime = pc.ur_logintime - (DragonTimer.TENMINUTE_EVENT - 1);
        onApplicationLaunched.OnResume();
        DragonTimer timer = onApplicationLaunched.timerController;

        pc.lotteryForFree = new FreeLottery();
        pc.lotteryForFree.s = 1;
        // Each countdown is 1 or 2 seconds, so every job falls due within a few seconds of frames.
        timer.setFreeLotteryLeftTiming(1);
        MonthCard card = new MonthCard();
        // The condition below expects ur_load to drop by these 5 when the card ends, floored at 0:
        // a load of 12 becomes 7, a load of 3 becomes 0.
        card.addedOverlaod = 5;
        pc.monthCard = card;
        int load = pc.ur_load;
        timer.setMonthCardLeftTiming(1);
        // Emptied so that a non-zero count can only come from main tasks fetched after the timer
        // fires.
        onApplicationLaunched.mainTaskController.todayMainTaskList.Clear();
        timer.setMainTaskLeftTiming(new List<MainTaskTimeTick> { new MainTaskTimeTick(999, 2) });
        // Before any frame runs, reading back task 999 gives the 2-second timing formatted as
        // generateLeftTiming formats it.
        Assert.Equal(DateHelper.generateLeftTiming(TimeSpan.FromSeconds(2), false), timer.getMainTaskLeftTiming(999));

        // The loop ends only once all four jobs have happened: stamina full, free lottery ended,
        // month-card load removed and main tasks received.
        FramesUntil(() => pc.ur_power == full && pc.lotteryForFree.s == 0 && pc.ur_load == Math.Max(0, load - 5)
            && onApplicationLaunched.mainTaskController.todayMainTaskList.Count > 0);
        Assert.True(pc.prefs.changePowerTime > 0);
        // Once ended, the free lottery reads as a zero timing, and the full-stamina countdown
        // reads 0.
        Assert.Equal(DateHelper.generateLeftTiming(TimeSpan.Zero, false), timer.getFreeLotteryLeftTiming());
        Assert.Equal(0, timer.getFullPowerTiming());
    }
}

/// <summary>
/// The options kept in PlayerPrefs; the crash flag sent at login.
/// </summary>
[Collection("engine")]
public class LocalJobsBattleTests : IClassFixture<BattleFixture>
{
    [Fact]
    public void OptionsAreKeptInPlayerPrefsAndClamped()
    {
        // Sound values outside 0..1 are written on purpose: 1.4 is stored as 1 and -0.5 as 0.
        // Flags are stored as the ints 1 and 0 under the keys read below.
        BanGameData.f_BGSound = 1.4f;
        BanGameData.f_FXSound = -0.5f;
        BanGameData.b_BattleAddSpeedEnable = true;
        BanGameData.b_SkipCGEnalbe = true;
        BanGameData.b_UseTouchOrGravity = false;
        BanGameData.b_AttributeConflict = false;
        PlayerPrefs.Save();
        // The -1 defaults tell a missing key apart from a stored 0.
        Assert.Equal(1f, PlayerPrefs.GetFloat("BGSound", -1f));
        Assert.Equal(0f, PlayerPrefs.GetFloat("FXSound", -1f));
        Assert.Equal(1, PlayerPrefs.GetInt("BattleAddSpeedEnable", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("SkipCGEnable", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("UseTouchOrGravity", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("AttributeConflict", -1));
        Assert.Equal(1f, BanGameData.f_BGSound);
        Assert.True(BanGameData.b_SkipCGEnalbe);
        Assert.False(BanGameData.b_UseTouchOrGravity);
        // No Save follows these writes, yet the read below already sees 0, so each setter writes
        // to PlayerPrefs at once.
        BanGameData.b_BattleAddSpeedEnable = false;
        BanGameData.b_SkipCGEnalbe = false;
        Assert.Equal(0, PlayerPrefs.GetInt("SkipCGEnable", -1));
    }

    [Fact]
    public void ASessionThatNeverLoggedInIsReportedAsACrash()
    {
        CrashReporter reporter = CrashReporter.getCrashInstance();
        // Saving with true makes the first status read 0.
        reporter.saveToFile(true);
        Assert.Equal(0, reporter.getCrashStatus());
        // getCrashStatus starts a new session: unless it logs in, the next start reports it
        Assert.Equal(1, reporter.getCrashStatus());
    }
}
