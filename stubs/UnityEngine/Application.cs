// Stand-in for Unity's UnityEngine.Application (engine not available here).
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        private static string pendingLevel;
        private static AsyncOperation pendingOperation;

        public static string loadedLevelName { get; private set; }

        public static int targetFrameRate { get; set; }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string persistentDataPath
        {
            get { return EngineHost.DataPath; }
        }

        // The operating system this runs on, as a desktop player.
        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                if (OperatingSystem.IsMacOS())
                {
                    return RuntimePlatform.OSXPlayer;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }

        // The user's language as the machine's culture gives it.
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ja":
                        return SystemLanguage.Japanese;
                    case "en":
                        return SystemLanguage.English;
                    default:
                        return SystemLanguage.Unknown;
                }
            }
        }

        // There is no browser here: the address is written to the console.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        // Scripts get OnApplicationQuit, the settings are saved, and the host is told.
        public static void Quit()
        {
            MonoBehaviour.RunApplicationQuit();
            PlayerPrefs.Save();
            EngineHost.RaiseQuit();
        }

        // The load happens at the end of the frame: the old scene's objects (all but those kept with
        // DontDestroyOnLoad) are destroyed, then the host is told to create the new scene.
        public static void LoadLevel(string name)
        {
            pendingLevel = name;
            pendingOperation = null;
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            LoadLevel(levelName);
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void RunPendingLoad()
        {
            if (pendingLevel == null)
            {
                return;
            }
            string level = pendingLevel;
            AsyncOperation op = pendingOperation;
            pendingLevel = null;
            pendingOperation = null;
            GameObject.DestroySceneObjects(false);
            loadedLevelName = level;
            EngineHost.RaiseSceneLoad(level);
            if (op != null)
            {
                op.isDone = true;
            }
        }

        internal static void Clear()
        {
            pendingLevel = null;
            pendingOperation = null;
            loadedLevelName = null;
        }
    }
}
