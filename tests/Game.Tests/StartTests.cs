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
/// first scene against the stand-in server, taps login, and the game goes on by itself to the
/// logged-in state and the main menu scene. Run in its own process, as the game keeps its state
/// in statics.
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
    public void KnownDeviceReachesTheMainMenuAndKeepsItsAccount()
    {
        int registered = RegisterThisDevice("Starter");

        // first launch: the server knows the device (CHECK_MACADDRESS), the game logs in
        List<string> first = RunLaunchUntil("scene Menu2_");
        Assert.Contains("scene Menu", first);
        Assert.Contains("logged in as " + registered + " Starter", first);

        // second launch: the account folder holds the player id, so LOGIN goes out at once
        List<string> second = RunLaunchUntil("scene Menu2_");
        Assert.Contains("logged in as " + registered + " Starter", second);
        Assert.True(File.Exists(Path.Combine(dataFolder, "account")), "the device's account is kept");
    }

    [Fact]
    public void WithoutAServerTheLoginScreenStays()
    {
        server.Stop();
        serverStopped = true;
        List<string> lines = RunLaunchFor(8);
        Assert.Contains("scene Menu", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("logged in", StringComparison.Ordinal));
        Assert.DoesNotContain("scene Menu2_", lines);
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
        mail.hasRead(read);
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

    private List<string> RunLaunchUntil(string line)
    {
        return RunLaunch(new string[] { "--seconds", "60" }, line);
    }

    private List<string> RunLaunchFor(int seconds)
    {
        return RunLaunch(new string[] { "--seconds", seconds.ToString() }, null);
    }

    /// <summary>
    /// Runs the Launch program; stops it once it printed the line waited for.
    /// </summary>
    private List<string> RunLaunch(string[] args, string waitFor)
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
        using (Process launch = Process.Start(start))
        {
            launch.ErrorDataReceived += (s, e) => { };
            launch.BeginErrorReadLine();
            Stopwatch clock = Stopwatch.StartNew();
            string line;
            while ((line = launch.StandardOutput.ReadLine()) != null)
            {
                lines.Add(line);
                if (waitFor != null && line == waitFor)
                {
                    launch.Kill(true);
                    break;
                }
                Assert.True(clock.ElapsedMilliseconds < TIMEOUT_MS, "no \"" + waitFor + "\" in:\n" + string.Join("\n", lines));
            }
            launch.WaitForExit();
        }
        if (waitFor != null)
        {
            Assert.True(lines.Contains(waitFor), "no \"" + waitFor + "\" in:\n" + string.Join("\n", lines));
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
