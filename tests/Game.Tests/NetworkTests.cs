/*
 * Gives the network tests a shared, logged-in client. NetworkFixture starts a GameServer.Server on
 * a free loopback port, points the client at it through HttpThread.SERVER_URL_VARIABLE, boots the
 * game, then walks the login steps in order, waiting for each reply before sending the next.
 * SplashListener is registered with EventCenter for the splash receiver and queues every reply
 * there, so the test thread can block until the next reply of the wanted type. NetworkTests then
 * compares the client's player, pets and teams with the server record. It also checks that a
 * request to an unreachable server fails with a request that can be sent again.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>
/// Boots the client as the Launch host does (InstanceOnce, then InitializeFinally), starts the
/// stand-in server on a free loopback port, and logs a new device in through the game's own path:
/// GET_PARTITION_SERVER, PlayerController.login (CHECK_MACADDRESS), REGISTER_NEW_ACCOUNT as the
/// user guide sends it, then EventCenter's automatic LOGIN and login sequence, until
/// EventCenterHelper tells the splash screen that login is complete.
/// </summary>
public class NetworkFixture : IDisposable
{
    /// <summary>
    /// One deadline in milliseconds, used by SplashListener.Wait and by the frame loops in the
    /// tests.
    /// </summary>
    public const int TIMEOUT_MS = 20000;

    public readonly string TablesFolder;
    public readonly GameServer.Server Server;
    public readonly SplashListener Splash = new SplashListener();
    public LoginResponse Login;
    public RewardListResponse LoginComplete;

    public NetworkFixture()
    {
        TablesFolder = Path.Combine(GameBoot.Root, GameServer.Tables.DEFAULT_RELATIVE_FOLDER);
        Server = new GameServer.Server(FreePort(), GameServer.Tables.Load(TablesFolder));
        Server.Start();
        // Set before GameBoot.Start, so the client boots already pointing at this server; Dispose
        // clears it again.
        Environment.SetEnvironmentVariable(HttpThread.SERVER_URL_VARIABLE, Server.Url);

        GameBoot.Start();
        Assert.NotNull(onApplicationLaunched.networkEngine);
        onApplicationLaunched.InitializeFinally();
        // The listener is registered before the first request goes out, so no reply to the splash
        // screen is missed.
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, Splash.Handler);

        Send(RequestType.GET_PARTITION_SERVER, new CommonParam(AccountManager.getInstance().PlatformId));
        GetPartitionServerResponse servers = Splash.Wait<GetPartitionServerResponse>(r => true);
        // The first listed server becomes current, so later requests go to the URL asserted equal
        // to Server.Url.
        PartitionServerController.getInstance().setCurrentServer(PartitionServerController.getInstance().serverList[0]);
        Assert.Equal(Server.Url, servers.data[0].url);

        onApplicationLaunched.playerController.login();
        CheckMacResponse unknownDevice = Splash.Wait<CheckMacResponse>(r => true);
        // A device the server has never seen comes back as not registered, with act GUEST_LOGIN.
        Assert.False(unknownDevice.hasRegisteredBefore);
        Assert.Equal((int)RequestType.GUEST_LOGIN, unknownDevice.act);

        // The new account's first pet is the first entry of the server's pet table.
        int firstPet = GameServer.Tables.Int(Server.Tables.Pets[0], "number");
        Send(RequestType.REGISTER_NEW_ACCOUNT, new RegisterParam(1, 2, -1, firstPet, 1, "Tester", DeviceInfo.MAC, null, 0));
        Login = Splash.Wait<LoginResponse>(r => true);
        // Other reward lists are passed over until the one with act NoAct, which marks the end of
        // the login sequence.
        LoginComplete = Splash.Wait<RewardListResponse>(r => r.act == ActType.NoAct);
    }

    public static void Send(RequestType type, object param)
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(type, param));
    }

    public static int FreePort()
    {
        // Port 0 makes the system pick a free port; the listener is stopped again so the server
        // can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Dispose()
    {
        // The game stops before its server, and the URL variable is cleared so a later fixture
        // sets its own.
        GameBoot.Stop();
        Server.Stop();
        Environment.SetEnvironmentVariable(HttpThread.SERVER_URL_VARIABLE, null);
    }
}

/// <summary>
/// What the splash screen is told (replies arrive on HttpThread's worker, as in the game).
/// </summary>
public class SplashListener
{
    /// <summary>
    /// Replies are added on HttpThread's worker and taken on the test thread; the blocking
    /// collection hands them across threads.
    /// </summary>
    private readonly BlockingCollection<Response> received = new BlockingCollection<Response>();
    public readonly NotifyHttpResponseDelegate Handler;

    public SplashListener()
    {
        Handler = response => received.Add(response);
    }

    /// <summary>
    /// The next reply of type T that matches; earlier other replies are passed over.
    /// </summary>
    public T Wait<T>(Func<T, bool> match) where T : Response
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (true)
        {
            // The time left is recomputed on each pass, so skipped replies never extend the
            // deadline.
            int left = NetworkFixture.TIMEOUT_MS - (int)clock.ElapsedMilliseconds;
            Response response = null;
            // Because && short-circuits, TryTake is never given a timeout of zero or less; a
            // timeout of -1 there would wait forever.
            Assert.True(left > 0 && received.TryTake(out response, left), "no " + typeof(T).Name + " reached the splash screen");
            // A reply of another type, or one the predicate rejects, is dropped and not put back.
            T typed = response as T;
            if (typed != null && match(typed))
            {
                return typed;
            }
        }
    }
}

/// <summary>
/// Uses the shared NetworkFixture, so every test here sees the player that the fixture's login
/// created.
/// </summary>
public class NetworkTests : IClassFixture<NetworkFixture>
{
    private readonly NetworkFixture fixture;

    public NetworkTests(NetworkFixture fixture)
    {
        this.fixture = fixture;
    }

    private GameServer.Player ServerPlayer()
    {
        GameServer.Player player = fixture.Server.State.ById(onApplicationLaunched.playerController.ur_id);
        Assert.NotNull(player);
        return player;
    }

    [Fact]
    public void NewDeviceRegistersAndLogsIn()
    {
        GameServer.Player player = ServerPlayer();
        PlayerController pc = onApplicationLaunched.playerController;

        Assert.Equal(Response.OK, fixture.Login.status);
        Assert.Equal((int)RequestType.LOGIN, fixture.Login.act);
        Assert.Equal(Response.OK, fixture.LoginComplete.status);
        Assert.True(onApplicationLaunched.hasLoggedIn);
        Assert.Equal("Tester", pc.ur_name);
        Assert.Equal(player.Coin, pc.ur_coin);
        Assert.Equal(player.Stone, pc.ur_stone);
        Assert.Equal(player.Power, pc.ur_power);
        Assert.True(player.LoginTime > 0);
        Assert.Equal(player.LoginTime, pc.ur_logintime);
        // A newly registered account counts one day.
        Assert.Equal(1, pc.totalDay);
        // The saved preferences follow the logged-in player's id.
        Assert.Equal(pc.ur_id, pc.prefs.ur_id);
    }

    [Fact]
    public void LoginSequenceLoadsThePlayersOwnPetsAndTeams()
    {
        GameServer.Player player = ServerPlayer();
        PetDataController pets = onApplicationLaunched.petController;

        Assert.Equal(player.Pets.Count, pets.ownedPetsArray.Count);
        foreach (GameServer.OwnedPet owned in player.Pets)
        {
            Pet pet = pets.getPetObjectFromID(owned.Id);
            Assert.NotNull(pet);
            Assert.Equal(owned.Number, pet.number);
            Assert.Equal(owned.Level, pet.level);
        }
        GameServer.Team first = player.Teams[0];
        // The first team's leader on the client is the first member of the server's first team.
        Assert.Equal(first.Members[0], pets.myTeams[0].getLeader().id);
        Assert.True(onApplicationLaunched.taskController.hasTaskTriggerOk);
        Assert.True(onApplicationLaunched.mainTaskController.hasTaskTriggerOk);
    }

    [Fact]
    public void ServerDownReportsTheFailureAndTheRetriedRequestGoesThrough()
    {
        PartitionServerController servers = PartitionServerController.getInstance();
        PartitionServer current = servers.curServer;
        // A free port with nothing listening on it, so the request finds no server.
        int port = NetworkFixture.FreePort();
        PartitionServer down = new PartitionServer();
        down.name = "down";
        down.url = "http://127.0.0.1:" + port + "/";
        servers.setCurrentServer(down);
        GameServer.Server revived = null;
        try
        {
            NetworkFixture.Send(RequestType.GET_PARTITION_SERVER, new CommonParam(AccountManager.getInstance().PlatformId));
            ExceptionResponse failure = fixture.Splash.Wait<ExceptionResponse>(r => true);
            Assert.Equal(Response.ERROR, failure.status);
            Assert.Equal(ExceptionResponse.NETWORK_ERROR, failure.errorCode);
            // The failure carries act LOGIN, while retryRequest keeps the request that was
            // actually sent.
            Assert.Equal((int)RequestType.LOGIN, failure.act);
            Assert.Equal(RequestType.GET_PARTITION_SERVER, failure.retryRequest.Type);

            // The revived server takes the same port, so the unchanged retryRequest now reaches
            // it.
            revived = new GameServer.Server(port, fixture.Server.Tables);
            revived.Start();
            // what the splash screen's retry button does (Menu.retry): the same request again
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(failure.retryRequest);
            GetPartitionServerResponse list = fixture.Splash.Wait<GetPartitionServerResponse>(r => true);
            Assert.Equal(Response.OK, list.status);
            Assert.Equal(revived.Url, list.data[0].url);
        }
        finally
        {
            // Restoring the server in finally keeps later tests in the shared fixture on the main
            // server even if an assertion fails.
            servers.setCurrentServer(current);
            if (revived != null)
            {
                revived.Stop();
            }
        }
    }
}
