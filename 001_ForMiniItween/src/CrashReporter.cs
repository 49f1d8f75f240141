using System.IO;

/// <summary>
/// Tells the server at login whether the previous session ended without reaching the logged-in
/// state: the flag is written true once a login completes and false when a new login starts.
/// </summary>
public class CrashReporter
{
    private const string FILE_NAME = "crash";

    private static CrashReporter _instance;

    private CrashReporter()
    {
    }

    public static CrashReporter getCrashInstance()
    {
        if (_instance == null)
        {
            _instance = new CrashReporter();
        }
        return _instance;
    }

    /// <summary>
    /// 1 when the last session never completed its login (or none is recorded), else 0; the
    /// record is then reset for this session.
    /// </summary>
    public int getCrashStatus()
    {
        string path = DeviceInfo.getDocumentPath(FILE_NAME);
        int status = 1;
        if (File.Exists(path) && File.ReadAllText(path).Trim() == bool.TrueString)
        {
            status = 0;
        }
        saveToFile(false);
        return status;
    }

    public void saveToFile(bool hasLoggedIn)
    {
        File.WriteAllText(DeviceInfo.getDocumentPath(FILE_NAME), hasLoggedIn.ToString());
    }
}
