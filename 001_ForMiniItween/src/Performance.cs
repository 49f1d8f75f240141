using System.Diagnostics;

/// <summary>
/// Times a piece of loading work: startAnalyze names and starts it, endAnalyze stops it, report
/// logs how long it took; showCurrentStamp logs a note with the time since the game started.
/// </summary>
public class Performance
{
    private static Performance instance;

    private Stopwatch sinceStart = Stopwatch.StartNew();
    private Stopwatch watch = new Stopwatch();
    private string name;

    public static Performance getInstance()
    {
        if (instance == null)
        {
            instance = new Performance();
        }
        return instance;
    }

    public void startAnalyze(string what)
    {
        name = what;
        watch.Reset();
        watch.Start();
    }

    public void endAnalyze()
    {
        watch.Stop();
    }

    public void report()
    {
        GeneralDebugger.ConsoleDebug(name + " took " + watch.ElapsedMilliseconds + " ms");
    }

    public void showCurrentStamp(string note)
    {
        GeneralDebugger.ConsoleDebug(note + " at " + sinceStart.ElapsedMilliseconds + " ms");
    }
}
