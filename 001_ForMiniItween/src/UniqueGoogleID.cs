using System.IO;

/// <summary>
/// The Google account id last signed in on this device, kept in a file (null when none was).
/// </summary>
public class UniqueGoogleID
{
    private const string FILE_NAME = "googleId";

    private static UniqueGoogleID _instance;

    public static UniqueGoogleID getInstance()
    {
        if (_instance == null)
        {
            _instance = new UniqueGoogleID();
        }
        return _instance;
    }

    public string getUniqueIdetify()
    {
        string path = DeviceInfo.getDocumentPath(FILE_NAME);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public void saveToFile(string id)
    {
        File.WriteAllText(DeviceInfo.getDocumentPath(FILE_NAME), id);
    }
}
