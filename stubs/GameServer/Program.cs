// Stand-in for the game's server: command line start (port, data tables folder).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DEFAULT_PORT = 8800;

        /// <summary>
        /// GameServer [--port N] [--data DIR] [--players N] [--min-version N] [--update-version N] [--start-level N] [--start-teams N] [--start-help 0|1] [--applies N] [--cdn URL] [--taobao 0|1] [--start-floor N]. DIR is the game's AssetText
        /// folder; by default the one of this repository, found from the working folder upwards. N other players
        /// register first (through the registration request), so a newcomer finds helpers and PVP
        /// opponents. A client older than --min-version is told to update (Server.MinVersion), one older than
        /// --update-version to download the new app (Server.UpdateVersion). Players who
        /// register later begin at --start-level with --start-teams teams (4: the extended ones open). The
        /// partitions' resources are at --cdn (by default this server's "cdn/").
        /// </summary>
        public static int Main(string[] args)
        {
            int port = DEFAULT_PORT;
            string data = null;
            int players = 0;
            int minVersion = 0;
            int updateVersion = 0;
            int startLevel = 1;
            int startFloor = 0;
            int startTeams = 0;
            int startHelp = 0;
            int applies = 0;
            string cdn = null;
            int taobao = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
                else if (args[i] == "--players")
                {
                    players = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--min-version")
                {
                    minVersion = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--update-version")
                {
                    updateVersion = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--start-floor")
                {
                    startFloor = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--start-level")
                {
                    startLevel = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--start-teams")
                {
                    startTeams = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--start-help")
                {
                    startHelp = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--applies")
                {
                    applies = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--cdn")
                {
                    cdn = args[i + 1];
                }
                else if (args[i] == "--taobao")
                {
                    taobao = int.Parse(args[i + 1]);
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--data DIR] [--players N] [--min-version N] [--update-version N] [--start-level N] [--start-teams N] [--start-help 0|1] [--applies N] [--cdn URL] [--taobao 0|1] [--start-floor N]");
                    return 2;
                }
            }
            if (data == null)
            {
                data = Tables.FindDefaultFolder(Directory.GetCurrentDirectory());
            }
            Server server = new Server(port, Tables.Load(data));
            server.MinVersion = minVersion;
            server.UpdateVersion = updateVersion;
            server.Cdn = cdn;
            for (int i = 1; i <= players; i++)
            {
                server.Handle("{\"type\":" + Server.REGISTER_NEW_ACCOUNT + ",\"uid\":-1,\"param\":{\"mac\":\"player-" + i
                    + "\",\"ur_name\":\"Player " + i + "\",\"ur_sex\":" + (i % 2) + ",\"ur_icon\":" + i + ",\"pet_num\":0}}");
            }
            server.StartLevel = startLevel;
            server.StartHelp = startHelp;
            server.TaobaoFlag = taobao;
            server.StartFloor = startFloor;
            server.StartTeams = Math.Max(startTeams, server.StartTeams);
            server.Applies = applies;
            server.Start();
            Console.WriteLine("game server stand-in on " + server.Url + " (tables: " + data + ")");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
