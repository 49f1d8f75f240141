using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// Does what the Unity player does for this game and no more: points the engine at the game's
    /// resources and a data folder and the game at its server, creates the root objects of each scene
    /// as the scene files would (Scenes), runs frames, and plays the player's taps where the game waits
    /// for one (Player). What the game does is printed as it happens (Watch).
    /// Usage: Launch [--frames N] [--seconds S] [--server URL] [--data DIR] [--fps F] [--name NAME] [--partition NAME] [--battle FLOOR] [--pvp] [--taps FILE]
    /// (--data: the device's storage, kept between runs, by default a new one each run; --name: the
    /// name typed on the register screen; --partition: the server chosen on the login screen's list;
    /// --taps: the player's taps, see Taps)
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = -1;
            double seconds = -1;
            float fps = 30f;
            string server = null;
            // the device's storage; by default a new one for each run (a new device), as the server
            // stand-in keeps its players in memory only
            string data = null;
            for (int i = 0; i < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--frames": frames = int.Parse(args[i + 1]); break;
                    case "--seconds": seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
                    case "--server": server = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    case "--fps": fps = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
                    case "--name": Player.Name = args[i + 1]; break;
                    case "--partition": Player.Partition = args[i + 1]; break;
                    case "--battle": Battle.Floor = int.Parse(args[i + 1]); break;
                    case "--pvp": Pvp.Wanted = true; i--; break;
                    case "--taps": Taps.Load(File.ReadAllLines(args[i + 1])); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            if (frames < 0 && seconds < 0)
            {
                seconds = 30;
            }
            if (server != null)
            {
                // the address of the server list (HttpThread's first url)
                Environment.SetEnvironmentVariable(HttpThread.SERVER_URL_VARIABLE, server);
            }
            // the game's errors (Debug.LogError) in line with the rest of what it prints
            Console.SetError(Console.Out);
            bool newDevice = data == null;
            if (newDevice)
            {
                data = Path.Combine(Path.GetTempPath(), "game-launch-" + Guid.NewGuid().ToString("N"));
            }
            Directory.CreateDirectory(data);
            EngineHost.ResourcesPath = Path.Combine(RepositoryRoot(), "001_ForMiniItween", "Resources");
            EngineHost.DataPath = data;

            bool quit = false;
            EngineHost.SceneLoadRequested += Scenes.Create;
            EngineHost.QuitRequested += () => quit = true;

            Console.WriteLine("start: resources " + EngineHost.ResourcesPath + ", data " + data + ", server " + HttpThread.firstUrl());
            Scenes.Create("Menu");

            Stopwatch clock = Stopwatch.StartNew();
            float dt = 1f / fps;
            int frame = 0;
            while (!quit && (frames < 0 || frame < frames) && (seconds < 0 || clock.Elapsed.TotalSeconds < seconds))
            {
                Step(dt);
                frame++;
                System.Threading.Thread.Sleep((int)(dt * 1000));
            }
            End();
            Console.WriteLine("stop after " + frame + " frames, " + clock.Elapsed.TotalSeconds.ToString("0.0") + " s");
            if (newDevice)
            {
                Directory.Delete(data, true);
            }
            return 0;
        }

        /// <summary>
        /// The player is closed (only InstanceOnce listens): on a phone the app goes to the
        /// background first (OnApplicationPause), then it is ended.
        /// </summary>
        public static void End()
        {
            if (InstanceOnce.St_Self != null)
            {
                InstanceOnce.St_Self.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
                InstanceOnce.St_Self.gameObject.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// One frame of the player: the engine's, then what the host prints and the player's taps.
        /// </summary>
        public static void Step(float dt)
        {
            EngineHost.Frame(dt);
            Watch.Frame();
            Player.Frame();
            Battle.Frame();
            Pvp.Frame();
            Taps.Frame();
            Taps.Show();
        }

        private static string RepositoryRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "001_ForMiniItween")))
            {
                dir = dir.Parent;
            }
            return dir != null ? dir.FullName : Directory.GetCurrentDirectory();
        }
    }
}
