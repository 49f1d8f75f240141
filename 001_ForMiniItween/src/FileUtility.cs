using System.IO;

/// <summary>
/// File helpers of the game's saved data.
/// </summary>
public static class FileUtility
{
    public static void AppendFile(string path, string text)
    {
        File.AppendAllText(path, text);
    }

    /// <summary>
    /// Removes a folder and everything in it (nothing when it does not exist).
    /// </summary>
    public static void deleteSubFolder(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
}
