using System;
using System.IO;

/// <summary>
/// An id made once for this device and kept in a file.
/// </summary>
public class UniqueGUID
{
    private const string FILE_NAME = "guid";

    private static UniqueGUID _instance;

    public static UniqueGUID getInstance()
    {
        if (_instance == null)
        {
            _instance = new UniqueGUID();
        }
        return _instance;
    }

    public string getUniqueIdetify()
    {
        string path = DeviceInfo.getDocumentPath(FILE_NAME);
        if (!File.Exists(path))
        {
            File.WriteAllText(path, Guid.NewGuid().ToString("N"));
        }
        return File.ReadAllText(path);
    }
}
