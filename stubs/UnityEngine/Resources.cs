// Stand-in for Unity's UnityEngine.Resources (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Loads from the folder EngineHost.ResourcesPath: "a/b" is the file a/b.<any extension>. Text and
    // binary files come back as TextAsset; anything else (prefabs, art, which are not shipped) as a
    // blank placeholder object named after the path.
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = FindFile(path);
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (file != null && Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
            {
                asset = new TextAsset(assetName, File.ReadAllBytes(file));
            }
            else
            {
                asset = new GameObject(assetName, true);
                loaded[path] = asset;
                EngineHost.RaisePlaceholderMade((GameObject)asset);
                return asset;
            }
            loaded[path] = asset;
            return asset;
        }

        private static string FindFile(string path)
        {
            if (EngineHost.ResourcesPath == null)
            {
                return null;
            }
            string full = Path.Combine(EngineHost.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (fileName.Length == 0 || !Directory.Exists(dir))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(dir, fileName + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == fileName && !f.EndsWith(".meta", StringComparison.Ordinal))
                {
                    return f;
                }
            }
            return null;
        }

        // The engine's own assets, such as the built-in Arial font.
        public static Object GetBuiltinResource(Type type, string path)
        {
            Object asset;
            if (!loaded.TryGetValue("builtin:" + path, out asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileNameWithoutExtension(path);
                loaded["builtin:" + path] = asset;
            }
            return asset;
        }

        // Forgets the loaded copy; the next Load reads the file again.
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    loaded.Remove(pair.Key);
                }
            }
        }

        // Nothing is held that is not referenced, so there is nothing to free.
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.isDone = true;
            return op;
        }

        internal static void ClearCache()
        {
            loaded.Clear();
        }
    }
}
