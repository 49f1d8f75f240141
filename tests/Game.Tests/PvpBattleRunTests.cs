using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The arena fight as the Launch program plays it (`--pvp`): a new player of level 20 with the
/// extended team (the server's StartLevel/StartTeams) opens the arena, searches, fights the
/// opponent found in the "Game" scene with the game's own auto battle, first the guided fight the
/// client ends itself (PVP_FINISH), then one the server scores (PVP_CALC_INFO) back in "Menu2_".
/// Run in its own process, as the game keeps its state in statics.
/// </summary>
public class PvpBattleRunTests : IDisposable
{
    private const int TIMEOUT_MS = 150000;

    private readonly GameServer.Server server;
    private readonly string dataFolder;

    public PvpBattleRunTests()
    {
        DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Game.slnx")))
        {
            root = root.Parent;
        }
        server = new GameServer.Server(NetworkFixture.FreePort(), GameServer.Tables.Load(Path.Combine(root.FullName, GameServer.Tables.DEFAULT_RELATIVE_FOLDER)));
        server.Start();
        // the opponent, a player of the starter level
        server.Handle("{\"type\":" + GameServer.Server.REGISTER_NEW_ACCOUNT + ",\"uid\":-1,\"param\":{\"mac\":\"rival\",\"ur_name\":\"Rival\",\"pet_num\":0}}");
        server.StartLevel = 20;
        server.StartTeams = 4;
        dataFolder = Path.Combine(Path.GetTempPath(), "pvp-run-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void AnArenaFightIsPlayedToTheEndAndScoredByTheServer()
    {
        List<string> lines = Run();
        string log = string.Join("\n", lines);
        Match login = Regex.Match(log, "logged in as (\\d+) ");
        GameServer.Player player = server.State.ById(int.Parse(login.Groups[1].Value));

        Assert.Contains("player: taps the arena (level 20, extended team True)", lines);
        // two fights in "Game", each played by the auto battle to its end, each back in "Menu2_"
        int again = lines.IndexOf("player: the guided first fight is over, taps OK and search again");
        Assert.True(again > lines.IndexOf("MatchEnd op=5"), log);
        int second = lines.FindLastIndex(l => l.StartsWith("player: opponent Rival ", StringComparison.Ordinal));
        Assert.True(second > again, log);
        Assert.True(lines.IndexOf("player: taps AUTO", second) > second, log);
        Assert.True(lines.LastIndexOf("MatchEnd op=5") > second, log);
        Assert.True(lines.LastIndexOf("scene Menu2_") > lines.LastIndexOf("MatchEnd op=5"), log);

        // the server's score (its PVP_BASE_INFO_UPDATE reply) is the one the arena shows: up on a win
        Match result = Regex.Match(log, "arena result: (won|lost) against Rival, report (\\d+), score now (-?\\d+)");
        Assert.True(result.Success, log);
        string standing = server.Handle("{\"type\":" + (int)RequestType.PVP_BASE_INFO_UPDATE + ",\"param\":{\"ur_id\":" + player.Id + ",\"values\":[]}}");
        int score = int.Parse(Regex.Match(standing, "\"score\":(-?\\d+)").Groups[1].Value);
        Assert.Equal(score, int.Parse(result.Groups[3].Value));
        Assert.Equal(result.Groups[1].Value == "won", score > 0);
    }

    private List<string> Run()
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Launch.dll"), "--pvp",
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
            while (!done && !launch.HasExited && clock.ElapsedMilliseconds < TIMEOUT_MS)
            {
                System.Threading.Thread.Sleep(200);
                lock (lines)
                {
                    done = lines.Exists(l => l.StartsWith("arena result: ", StringComparison.Ordinal));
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
            Assert.True(done, "no arena result after the fight:\n" + string.Join("\n", lines));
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
