using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The quick-win and revive jobs through the game's own requests (TALVENONetController and the
/// player bar as the Menu2_ scene holds them, PlayerController.tryToRevive as the failed-battle view calls it) and
/// EventCenter's handling of the replies, against the stand-in server.
/// </summary>
public class BattleRunTests : IClassFixture<NetworkFixture>
{
    private readonly NetworkFixture fixture;
    private readonly TALVENONetController net;
    private readonly Player helper;

    public BattleRunTests(NetworkFixture fixture)
    {
        this.fixture = fixture;
        // The Menu2_ objects the requests go through: the request façade and the player bar it
        // refreshes on every reply.
        if (TALVENONetController.netCtrlInstance == null)
        {
            new GameObject("TALVENONetController").AddComponent<TALVENONetController>();
            new GameObject("PlayerBar").AddComponent<SQYUIPlayer>();
        }
        net = TALVENONetController.netCtrlInstance;
        // Another player is on the server, so GET_ASSISTANT offers a helper.
        fixture.Server.Handle("{\"type\":7,\"uid\":-1,\"param\":{\"mac\":\"helper-" + Guid.NewGuid().ToString("N")
            + "\",\"ur_name\":\"Helper\",\"pet_num\":0}}");
        List<Player> helpers = null;
        onApplicationLaunched.playerController.assistantCtrl.sendAssitantRequest();
        RunFramesUntil(() => onApplicationLaunched.playerController.assistantCtrl.getAssistantList(out helpers));
        helper = helpers[0];
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private static void RunFramesUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "no reply");
            EngineHost.Frame(0.02f);
            System.Threading.Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Sends through the Menu2_ request façade and waits, frame by frame, for the reply of type T
    /// it hands to the registered method (as TALVENOPart1Controller's handlers receive them).
    /// </summary>
    private T Exchange<T>(System.Action send) where T : Response
    {
        T got = null;
        TALVENONetController.RespondEnd handler = null;
        handler = obj =>
        {
            if (obj is T)
            {
                got = (T)obj;
                net.DeleteRespondEventMethod(handler);
            }
        };
        net.RegisterRespondMethod(handler);
        send();
        RunFramesUntil(() => got != null);
        return got;
    }

    /// <summary>The player's choices before the fight: floor, first team, helper.</summary>
    private SubDungeons Choose(int floorid)
    {
        DungeonsUI dui = null;
        Dungeons dungeons = null;
        SubDungeons sub = null;
        Assert.NotEqual(-1, onApplicationLaunched.dungeonsController.isAvaliable(floorid, ref dui, ref dungeons, ref sub));
        TALVENODataManager dm = TALVENODataManager.getInstance();
        dm.mDungones = dungeons;
        dm.mSubDungones = sub;
        dm.mSubDungonesID = floorid;
        dm.mPetTeamIndex = 1;
        dm.curFriendHelper = helper;
        dm.mHelperPet = onApplicationLaunched.petController.getPetObject(helper.assisPet);
        return sub;
    }

    private BattleResponse Enter(SubDungeons sub)
    {
        BattleResponse enter = Exchange<BattleResponse>(() => net.RequestEnterDungones(sub, 0));
        Assert.Equal(Response.OK, enter.status);
        return enter;
    }

    [Fact]
    public void QuickWinTakesTheFeeAndGivesTheFloorsCoins()
    {
        foreach (int floorid in new[] { 101, 102 })
        {
            SubDungeons sub = Choose(floorid);
            BattleResponse enter = Enter(sub);
            int coins = 0;
            foreach (Monster[] wave in enter.data.fl)
            {
                foreach (Monster m in wave)
                {
                    coins += m.coin + m.baseCoin;
                }
            }
            int stone = Pc.ur_stone;
            int coin = Pc.ur_coin;

            WinBattleReponse win = Exchange<WinBattleReponse>(() => net.RequestQuickWin(sub, helper.id, helper.isFriend));

            Assert.Equal(Response.OK, win.status);
            Assert.Equal(coins, win.data[0].gainCoin);
            Assert.Equal(coin + coins, Pc.ur_coin);
            Assert.Equal(stone - GameUtils.getQuickWinFee(), Pc.ur_stone);
            Assert.Equal(fixture.Server.State.ById(Pc.ur_id).Stone, Pc.ur_stone);
            Assert.Equal(fixture.Server.State.ById(Pc.ur_id).Coin, Pc.ur_coin);
        }
        // The quick win closed the battle: a second one for it is refused.
        WinBattleReponse again = Exchange<WinBattleReponse>(() => net.RequestQuickWin(Choose(102), helper.id, helper.isFriend));
        Assert.Equal(Response.ERROR, again.status);
    }

    [Fact]
    public void ReviveInABattleCostsItsPriceAndAfterGivingUpIsRefused()
    {
        SplashListener battleUi = new SplashListener();
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, battleUi.Handler);
        try
        {
            foreach (int floorid in new[] { 101, 102 })
            {
                Enter(Choose(floorid));
                int stone = Pc.ur_stone;

                Assert.True(Pc.tryToRevive());
                ReviveResponse revived = battleUi.Wait<ReviveResponse>(r => true);

                Assert.Equal(Response.OK, revived.status);
                Assert.Equal(stone - GameUtils.getRevive(), Pc.ur_stone);
                Assert.Equal(fixture.Server.State.ById(Pc.ur_id).Stone, Pc.ur_stone);
            }

            // Giving up ends the battle: the server refuses a revive and the gems stay.
            NetworkFixture.Send(RequestType.DEATH, new CommonParam(Pc.ur_id));
            int left = Pc.ur_stone;
            Assert.True(Pc.tryToRevive());
            ReviveResponse refused = battleUi.Wait<ReviveResponse>(r => true);
            Assert.Equal(Response.ERROR, refused.status);
            Assert.Equal(left, Pc.ur_stone);

            // Too few gems: nothing is sent.
            Pc.ur_stone = GameUtils.getRevive() - 1;
            Assert.False(Pc.tryToRevive());
            Pc.ur_stone = left;
        }
        finally
        {
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, battleUi.Handler);
        }
    }
}

/// <summary>
/// The whole PVE battle as the Launch program plays it (`--battle 101`): a new player's taps into
/// the floor, the game's own auto battle in the "Game" scene, the result screens, and back in
/// "Menu2_" the result sent to the server (WIN_BATTLE, or on a loss DEATH after "No" on the revive
/// offer and "Yes" on the alert). Which way it goes rests on the first pet the register screen
/// picks. Run in its own process, as the game keeps its state in statics.
/// </summary>
public class PveBattleRunTests : IDisposable
{
    private const int TIMEOUT_MS = 150000;

    private readonly GameServer.Server server;
    private readonly string dataFolder;

    public PveBattleRunTests()
    {
        DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Game.slnx")))
        {
            root = root.Parent;
        }
        server = new GameServer.Server(NetworkFixture.FreePort(), GameServer.Tables.Load(Path.Combine(root.FullName, GameServer.Tables.DEFAULT_RELATIVE_FOLDER)));
        server.Start();
        // another player on the server, whom GET_ASSISTANT offers as the helper
        server.Handle("{\"type\":7,\"uid\":-1,\"param\":{\"mac\":\"helper\",\"ur_name\":\"Helper\",\"pet_num\":0}}");
        dataFolder = Path.Combine(Path.GetTempPath(), "battle-run-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void AFloorIsFoughtToTheEndAndItsResultReachesThePlayer()
    {
        List<string> lines = RunBattle(101);
        string log = string.Join("\n", lines);
        GameServer.Player player = server.State.ById(int.Parse(Regex.Match(log, "logged in as (\\d+) ").Groups[1].Value));
        Match login = Regex.Match(log, "after login: level (\\d+), coin (\\d+), stone (\\d+)");

        // GET_BATTLE_INFO for the floor, whose reply loads "Game"
        int fight = lines.FindIndex(l => l.StartsWith("player: fights on floor 101 ", StringComparison.Ordinal));
        Assert.True(fight >= 0, log);
        Assert.True(lines.IndexOf("scene Game") > fight, log);
        // rounds played by the auto battle, to the match's end, and back to the menu
        int auto = lines.IndexOf("player: taps AUTO");
        Assert.True(auto > fight, log);
        int end = lines.IndexOf("MatchEnd op=5");
        Assert.True(end > auto, log);
        Assert.Contains(lines.GetRange(auto, end - auto), l => l.StartsWith("ActionParameter op=", StringComparison.Ordinal));
        Assert.True(lines.LastIndexOf("scene Menu2_") > end, log);

        if (lines.Contains("player: taps Yes on BanAlertView"))
        {
            // lost: the revive offer turned down, giving up confirmed; nothing gained or paid
            Assert.True(lines.IndexOf("player: taps No on BanFailedView") > end, log);
            Assert.Equal(int.Parse(login.Groups[2].Value), player.Coin);
            Assert.Equal(int.Parse(login.Groups[3].Value), player.Stone);
        }
        else
        {
            // won: WIN_BATTLE gave the floor's coins and experience
            Assert.True(player.Coin > int.Parse(login.Groups[2].Value), log);
            Assert.True(player.Exp > 0, log);
        }
    }

    /// <summary>
    /// Runs Launch with --battle until it is back at the main menu after the fight and, on a win,
    /// the server has paid out (the game's errors are in its output).
    /// </summary>
    private List<string> RunBattle(int floor)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Launch.dll"), "--battle", floor.ToString(),
            "--seconds", (TIMEOUT_MS / 1000).ToString(), "--server", server.Url, "--data", dataFolder })
        {
            start.ArgumentList.Add(a);
        }
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.UseShellExecute = false;

        List<string> lines = new List<string>();
        bool done = false;
        using (Process launch = Process.Start(start))
        {
            launch.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (lines) { lines.Add(e.Data); } } };
            launch.ErrorDataReceived += (s, e) => { };
            launch.BeginOutputReadLine();
            launch.BeginErrorReadLine();
            Stopwatch clock = Stopwatch.StartNew();
            int coin = -1;
            GameServer.Player player = null;
            while (!done && !launch.HasExited && clock.ElapsedMilliseconds < TIMEOUT_MS)
            {
                System.Threading.Thread.Sleep(200);
                lock (lines)
                {
                    if (player == null)
                    {
                        Match login = Regex.Match(string.Join("\n", lines), "logged in as (\\d+) [^\\n]*\\nafter login: level \\d+, coin (\\d+)");
                        if (login.Success)
                        {
                            player = server.State.ById(int.Parse(login.Groups[1].Value));
                            coin = int.Parse(login.Groups[2].Value);
                        }
                    }
                    int game = lines.IndexOf("scene Game");
                    bool back = game >= 0 && lines.LastIndexOf("scene Menu2_") > game;
                    done = back && (lines.Contains("player: taps Yes on BanAlertView") || (player != null && player.Coin != coin));
                }
            }
            if (!launch.HasExited)
            {
                launch.Kill(true);
            }
            launch.WaitForExit();
        }
        lock (lines)
        {
            Assert.True(done, "no result back at the main menu after the fight:\n" + string.Join("\n", lines));
            return new List<string>(lines);
        }
    }

    public void Dispose()
    {
        server.Stop();
        if (Directory.Exists(dataFolder))
        {
            Directory.Delete(dataFolder, true);
        }
    }
}
