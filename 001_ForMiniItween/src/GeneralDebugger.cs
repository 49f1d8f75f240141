using System.Diagnostics;

/// <summary>
/// The game's trace output, and the seconds since the game started (for timings in traces).
/// </summary>
public static class GeneralDebugger
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    public static double Second
    {
        get { return clock.Elapsed.TotalSeconds; }
    }

    public static void ConsoleDebug(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void ConsoleWrite(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
