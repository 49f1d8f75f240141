using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The start as a player sees it: the Launch program (the Unity player's part) runs the game's
/// first scene against the stand-in server and makes the player's taps (login, guest, the register
/// screen); the game goes on through its own code to the logged-in state and the main menu scene.
/// Run in its own process, as the game keeps its state in statics.
/// </summary>
public class StartTests : IDisposable
{
    private const int TIMEOUT_MS = 60000;

    private readonly string root;
    private readonly GameServer.Server server;
    private readonly string dataFolder;
    private bool serverStopped;

    public StartTests()
    {
        root = FindRepositoryRoot();
        server = new GameServer.Server(NetworkFixture.FreePort(), GameServer.Tables.Load(Path.Combine(root, GameServer.Tables.DEFAULT_RELATIVE_FOLDER)));
        server.Start();
        dataFolder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void NewPlayerRegistersOnTheRegisterScreenAndReachesTheMainMenu()
    {
        // first launch on a new device: login, guest, the register screen (name, ENTER_NAME, the
        // pet the game picks, ENTER_PET), LOGIN and its replies, then the main menu
        List<string> first = RunLaunchUntil("--name", "Tester");
        Assert.Contains("scene Menu", first);
        Assert.Contains(first, l => l.StartsWith("tables loaded: ", StringComparison.Ordinal));
        Assert.Contains(first, l => l.StartsWith("server list: ", StringComparison.Ordinal) && l.Contains(server.Url));
        Assert.Contains("player: types \"Tester\", taps ENTER_NAME", first);
        Match pet = Regex.Match(string.Join("\n", first), "player: takes pet (\\d+) ");
        Assert.True(pet.Success, string.Join("\n", first));
        Match login = Regex.Match(string.Join("\n", first), "registered: new player (\\d+) Tester");
        Assert.True(login.Success, string.Join("\n", first));
        int id = int.Parse(login.Groups[1].Value);
        Assert.Contains("logged in as " + id + " Tester", first);

        // the server has the player as the register screen made it; the game holds its replies
        GameServer.Player player = server.State.ById(id);
        Assert.Equal("Tester", player.Name);
        Assert.Equal(int.Parse(pet.Groups[1].Value), player.Pets[0].Number);
        Assert.Contains(first, l => l.StartsWith("after login: ", StringComparison.Ordinal)
            && l.Contains(" " + player.Pets.Count + " pets, " + player.Teams.Count + " teams"));
        AssertMainMenuWithoutErrors(first);

        // second launch: the device's account logs in at once, with no register screen
        List<string> second = RunLaunchUntil();
        Assert.Contains("logged in as " + id + " Tester", second);
        Assert.DoesNotContain(second, l => l.StartsWith("player: types", StringComparison.Ordinal));
        AssertMainMenuWithoutErrors(second);
    }

    [Fact]
    public void KnownDeviceLogsInWithoutTheRegisterScreen()
    {
        int registered = RegisterThisDevice("Starter");

        // the server knows the device (CHECK_MACADDRESS), the game logs in
        List<string> lines = RunLaunchUntil();
        Assert.Contains("logged in as " + registered + " Starter", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("player: types", StringComparison.Ordinal));
        Assert.True(File.Exists(Path.Combine(dataFolder, "account")), "the device's account is kept");
        AssertMainMenuWithoutErrors(lines);
    }

    [Fact]
    public void WithoutAServerTheLoginScreenStays()
    {
        server.Stop();
        serverStopped = true;
        List<string> lines = RunLaunch(new string[] { "--seconds", "8" }, false);
        Assert.Contains("scene Menu", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("server list", StringComparison.Ordinal));
        Assert.DoesNotContain(lines, l => l.StartsWith("logged in", StringComparison.Ordinal));
        Assert.DoesNotContain("scene Menu2_", lines);
    }

    /// <summary>
    /// Menu2_ is loaded, its Part 1 is on show and nothing threw there.
    /// </summary>
    private static void AssertMainMenuWithoutErrors(List<string> lines)
    {
        int menu2 = lines.IndexOf("scene Menu2_");
        Assert.True(menu2 >= 0, string.Join("\n", lines));
        Assert.Contains(lines, l => l.StartsWith("main menu: Part 1 on show", StringComparison.Ordinal));
        List<string> after = lines.GetRange(menu2, lines.Count - menu2);
        Assert.DoesNotContain(after, l => l.StartsWith("Error: System.", StringComparison.Ordinal));
    }

    [Fact]
    public void MailCountsFollowTheListAndTheReads()
    {
        MailController mail = MailController.getReloadInstance();
        RetrieveMsgListResponse list = new RetrieveMsgListResponse();
        list.data = new RetrieveMsgList[]
        {
            Mail(1, 0, 0), Mail(2, 0, 1), Mail(3, 1, 0), Mail(4, 1, 0),
        };
        mail.fullfillFromNetwork(list);

        Assert.Equal(1, mail.getUnreadMailCount(0));
        Assert.Equal(2, mail.getUnreadMailCount(1));
        Assert.Equal(2, mail.getAllMail(0).Count);

        ReadMessageResponse read = new ReadMessageResponse();
        read.data = new ReadMsgData();
        read.data.msg_id = 3;
        mail.markRead(read);
        mail.removeMail(4);

        Assert.Equal(0, mail.getUnreadMailCount(1));
        Assert.Single(mail.getAllMail(1));
        Assert.Null(mail.getMail(4));
    }

    private static RetrieveMsgList Mail(int id, int system, int read)
    {
        RetrieveMsgList m = new RetrieveMsgList();
        m.id = id;
        m.system = system;
        m.read_status = read;
        return m;
    }

    /// <summary>
    /// Registers this machine (its MAC, as the game sends it) on the server, as the registration
    /// screen does; returns the new player id.
    /// </summary>
    private int RegisterThisDevice(string name)
    {
        RegisterParam param = new RegisterParam(1, 1, -1, 0, 1, name, DeviceInfo.MAC, null, 0);
        Request request = new Request(RequestType.REGISTER_NEW_ACCOUNT, RequestFactory.actOf(RequestType.REGISTER_NEW_ACCOUNT, param), -1, param);
        using (HttpClient client = new HttpClient())
        {
            string reply = client.PostAsync(server.Url, new StringContent(request.toJson(), Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            Match id = Regex.Match(reply, "\"ur_id\"\\s*:\\s*(\\d+)");
            Assert.True(id.Success, reply);
            return int.Parse(id.Groups[1].Value);
        }
    }

    /// <summary>
    /// Runs the Launch program until the game is logged in with the main menu on show.
    /// </summary>
    private List<string> RunLaunchUntil(params string[] options)
    {
        List<string> args = new List<string>(options);
        args.Add("--seconds");
        args.Add("60");
        return RunLaunch(args.ToArray(), true);
    }

    /// <summary>
    /// Runs the Launch program (the game's errors are in its output); with untilMenu it is stopped
    /// once it printed both the login and the main menu.
    /// </summary>
    private List<string> RunLaunch(string[] args, bool untilMenu)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Launch.dll"));
        foreach (string a in args)
        {
            start.ArgumentList.Add(a);
        }
        start.ArgumentList.Add("--server");
        start.ArgumentList.Add(server.Url);
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(dataFolder);
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.UseShellExecute = false;

        List<string> lines = new List<string>();
        bool loggedIn = false;
        bool menu = false;
        using (Process launch = Process.Start(start))
        {
            launch.ErrorDataReceived += (s, e) => { };
            launch.BeginErrorReadLine();
            Stopwatch clock = Stopwatch.StartNew();
            string line;
            while ((line = launch.StandardOutput.ReadLine()) != null)
            {
                lines.Add(line);
                loggedIn |= line.StartsWith("after login: ", StringComparison.Ordinal);
                menu |= line.StartsWith("main menu: ", StringComparison.Ordinal);
                if (untilMenu && loggedIn && menu)
                {
                    launch.Kill(true);
                    break;
                }
                Assert.True(clock.ElapsedMilliseconds < TIMEOUT_MS, "not at the main menu in time:\n" + string.Join("\n", lines));
            }
            launch.WaitForExit();
        }
        if (untilMenu)
        {
            Assert.True(loggedIn && menu, "not at the main menu:\n" + string.Join("\n", lines));
        }
        return lines;
    }

    private static string FindRepositoryRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.slnx")))
        {
            dir = dir.Parent;
        }
        Assert.NotNull(dir);
        return dir.FullName;
    }

    public void Dispose()
    {
        if (!serverStopped)
        {
            server.Stop();
        }
        if (Directory.Exists(dataFolder))
        {
            Directory.Delete(dataFolder, true);
        }
    }
}
