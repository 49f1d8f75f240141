using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A player's run as `./start --taps FILE` plays it, in-process: the server stand-in on a free
/// loopback port with three other players, the first scene as Launch creates it, a new device that
/// registers and reaches the main menu, then the taps played by Launch's own frame (Program.Step,
/// Taps). What the host prints is kept, and an exception that the game logs fails the run.
/// </summary>
public class TapSession : IDisposable
{
    public const int PLAYERS = 3;
    public const int TIMEOUT_MS = 60000;

    public readonly GameServer.Server Server;
    private readonly StringWriter output = new StringWriter();
    // the game's threads print too (replies, timers): every write and the read hold its lock
    private readonly TextWriter writer;
    private readonly TextWriter console = Console.Out;
    private readonly TextWriter errors = Console.Error;
    private int read;

    public TapSession() : this(null)
    {
    }

    /// <param name="options">the server's start options (--start-level …), and Launch's (Player.Partition …)</param>
    /// <param name="mainMenu">false: the taps start once logged in, wherever the game then is (the login screen when its download failed)</param>
    public TapSession(Action<GameServer.Server> options, bool mainMenu = true)
    {
        // a new process's game first, so that the options may also set Launch's own (--partition …)
        GameBoot.Clear();
        Server = new GameServer.Server(NetworkFixture.FreePort(),
            GameServer.Tables.Load(Path.Combine(GameBoot.Root, GameServer.Tables.DEFAULT_RELATIVE_FOLDER)));
        // bound before the options, so that a port they pick the same way (FreePort) is another
        Server.Start();
        for (int i = 1; i <= PLAYERS; i++)
        {
            Server.Handle("{\"type\":" + GameServer.Server.REGISTER_NEW_ACCOUNT + ",\"uid\":-1,\"param\":{\"mac\":\"player-" + i
                + "\",\"ur_name\":\"Player " + i + "\",\"ur_sex\":" + (i % 2) + ",\"ur_icon\":" + i + ",\"pet_num\":0}}");
        }
        // the player has done the first tutorial (a test of the tutorial sets StartHelp 0)
        Server.StartHelp = 1;
        writer = TextWriter.Synchronized(output);
        // a session that fails to start leaves nothing for the next (no using disposes it)
        try
        {
            if (options != null)
            {
                options(Server);
            }
            Environment.SetEnvironmentVariable(HttpThread.SERVER_URL_VARIABLE, Server.Url);
            Console.SetOut(writer);
            Console.SetError(writer);
            EngineHost.SceneLoadRequested += Launch.Scenes.Create;
            Launch.Scenes.Create("Menu");
            Until(() => onApplicationLaunched.hasLoggedIn && (SQYUIController.uiCtrlInstance != null || !mainMenu)
                && onApplicationLaunched.networkEngine.httpEngine.pending == 0);
            Play();
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    /// <summary>
    /// The app ended as a phone ends it (Launch.Program.End: to the background, then quit) and
    /// started again on the same device and server, until logged in or an alert shows before
    /// (the offer to resume a fight).
    /// </summary>
    public void Restart()
    {
        Launch.Program.End();
        GameBoot.Clear(true);
        Launch.Scenes.Create("Menu");
        Until(() => onApplicationLaunched.hasLoggedIn || UnityEngine.Object.FindObjectOfType(typeof(TALVENOAlertView)) != null);
    }

    /// <summary>
    /// A server option: every pet's attack and hp 1 at every level (a floor's monsters hit for
    /// little and fall at a hit), the other players' pets of huge attack: a fight with their help is won.
    /// </summary>
    public static void MonstersFallAtAHit(GameServer.Server server)
    {
        server.Tables.Pets.ForEach(p => { p["minAtt"] = 1; p["maxAtt"] = 1; p["minHP"] = 1; p["maxHP"] = 1; });
        foreach (GameServer.Player other in server.State.Players.Values)
        {
            other.Pets.ForEach(p => p.Attack = 100000);
        }
    }

    /// <summary>
    /// The server's record of the player on this device.
    /// </summary>
    public GameServer.Player Me
    {
        get { return Server.State.ById(onApplicationLaunched.playerController.ur_id); }
    }

    /// <summary>
    /// Plays the taps through Launch's tap code until each is played and its replies are in; the
    /// host's lines printed meanwhile. A tap whose target never shows, or an exception, fails it.
    /// </summary>
    public List<string> Play(params string[] taps)
    {
        Launch.Taps.Load(taps);
        Until(() => Launch.Taps.Done);
        // the last tap's replies
        for (int i = 0; i <= Launch.Taps.QUIET_FRAMES; i++)
        {
            Step();
        }
        List<string> lines = Lines();
        Assert.True(Launch.Taps.Stopped == null, Launch.Taps.Stopped + "\n" + string.Join("\n", lines));
        Assert.True(!lines.Exists(l => l.Contains("Exception")), string.Join("\n", lines));
        return lines;
    }

    /// <summary>
    /// Frames until done holds (the test fails after TIMEOUT_MS).
    /// </summary>
    public void Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.ElapsedMilliseconds >= TIMEOUT_MS)
            {
                Assert.Fail("timed out:\n" + string.Join("\n", Lines()));
            }
            Step();
        }
    }

    private void Step()
    {
        Launch.Program.Step(1f / 30f);
        System.Threading.Thread.Sleep(1);
    }

    /// <summary>
    /// The lines printed since the last call.
    /// </summary>
    private List<string> Lines()
    {
        string all;
        lock (writer)
        {
            all = output.ToString();
        }
        List<string> lines = new List<string>(all.Substring(read).Split('\n'));
        read = all.Length;
        return lines;
    }

    public void Dispose()
    {
        GameBoot.Stop();
        EngineHost.SceneLoadRequested -= Launch.Scenes.Create;
        Launch.Taps.Reset();
        Server.Stop();
        Environment.SetEnvironmentVariable(HttpThread.SERVER_URL_VARIABLE, null);
        Console.SetOut(console);
        Console.SetError(errors);
    }
}
