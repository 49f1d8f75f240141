using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// The one way a test starts the game: as a new launch of the player would find it. The game
/// keeps its state in statics (onApplicationLaunched, every controller's single instance, the
/// battle's flags), so before each start the game that ran before is ended as the player ends it
/// (onApplicationLaunched.Dispose: saves, stops the timer and the network worker), the engine
/// drops every object, and the game's statics are set back to what a new process starts with.
/// Each start gets its own empty data folder (PlayerPrefs, the account folder).
/// </summary>
public static class GameBoot
{
    public const int FRAMES_TO_LOAD = 100;

    private static readonly Assembly game = typeof(InstanceOnce).Assembly;
    private static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();
    private static bool running;
    private static string dataFolder;

    /// <summary>The repository folder (the one holding Assembly-CSharp.csproj).</summary>
    public static string Root
    {
        get
        {
            string dir = AppContext.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Assert.NotNull(dir);
            return dir;
        }
    }

    /// <summary>
    /// A new process's game, before its first scene: nothing running, no object, every static as
    /// initialized, an empty data folder.
    /// </summary>
    public static void Clear()
    {
        Stop();
        EngineHost.ResourcesPath = Path.Combine(Root, "001_ForMiniItween/Resources");
        dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataFolder);
        EngineHost.DataPath = dataFolder;
        running = true;
    }

    /// <summary>
    /// Clear, then the first scene's InstanceOnce, with frames run until it has loaded the tables
    /// (onApplicationLaunched.InitializeQuick and InitializeFull).
    /// </summary>
    public static void Start()
    {
        Clear();
        GameObject instanceOnce = new GameObject("InstanceOnce");
        instanceOnce.AddComponent<InstanceOnce>();
        // the activities' keeper, on the main thread as the first scene makes it (Launch's Menu)
        UnityEngine.Object.DontDestroyOnLoad(ExcessDataManager.Instance);
        for (int i = 0; i < FRAMES_TO_LOAD && onApplicationLaunched.petController == null; i++)
        {
            EngineHost.Frame(0.02f);
        }
        Assert.NotNull(onApplicationLaunched.petController);
    }

    /// <summary>
    /// Ends the game that runs (if any) and leaves nothing of it: no thread, no object, no static,
    /// no data folder.
    /// </summary>
    public static void Stop()
    {
        if (running)
        {
            onApplicationLaunched.Dispose();
        }
        EngineHost.Reset();
        ResetStatics();
        if (dataFolder != null && Directory.Exists(dataFolder))
        {
            Directory.Delete(dataFolder, true);
        }
        dataFolder = null;
        running = false;
    }

    /// <summary>
    /// Sets every static field of the game's classes back to the value it had when the test
    /// process started (see Snapshot). Read-only fields are left as they are.
    /// </summary>
    private static void ResetStatics()
    {
        foreach (KeyValuePair<FieldInfo, object> initial in initialStatics)
        {
            initial.Key.SetValue(null, Fresh(initial.Value));
        }
    }

    /// <summary>
    /// Runs the static initializers of every game class and keeps the values they give, while no
    /// game code has run yet (the test assembly is being loaded). Compiler-made cache classes are
    /// left out.
    /// </summary>
    [ModuleInitializer]
    internal static void Snapshot()
    {
        foreach (Type type in game.GetTypes().Concat(typeof(Launch.Taps).Assembly.GetTypes()))
        {
            if (type.IsGenericTypeDefinition || type.Name.Contains("<"))
            {
                continue;
            }
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsLiteral || field.IsInitOnly)
                {
                    continue;
                }
                object value = field.GetValue(null);
                ICollection collection = value as ICollection;
                if (collection != null && !(value is Array) && collection.Count > 0)
                {
                    throw new InvalidOperationException(type.Name + "." + field.Name + " starts filled: GameBoot cannot make it again");
                }
                initialStatics[field] = value is Array ? ((Array)value).Clone() : value;
            }
        }
    }

    /// <summary>
    /// A value as the initializer gave it: values and strings as they are, an array as a copy of
    /// the kept one, any other object (empty collections, helpers made with new) made again.
    /// </summary>
    private static object Fresh(object initial)
    {
        if (initial == null || initial is string || initial.GetType().IsValueType)
        {
            return initial;
        }
        if (initial is Array)
        {
            return ((Array)initial).Clone();
        }
        return Activator.CreateInstance(initial.GetType(), true);
    }
}

/// <summary>
/// A test class's game: started fresh for the class (GameBoot.Start), ended after it.
/// </summary>
public class GameFixture : IDisposable
{
    public GameFixture()
    {
        GameBoot.Start();
    }

    public virtual void Dispose()
    {
        GameBoot.Stop();
    }
}

/// <summary>
/// A test class's game once an account is chosen: GameFixture, then the per-account objects as
/// InstanceOnce.afterSelectServer has them built (onApplicationLaunched.InitializeFinally: the
/// player controller with its gifts, assistants, friends and manual, the mail, the timer).
/// </summary>
public class PlayerFixture : GameFixture
{
    public PlayerFixture()
    {
        onApplicationLaunched.InitializeFinally();
        Assert.NotNull(onApplicationLaunched.playerController);
    }
}
