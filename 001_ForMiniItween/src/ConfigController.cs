/// <summary>
/// Config files the server sends (new daily tasks, new main tasks), kept in the game's document
/// folder so that the next launch loads them after the bundled tables. getConfigFile gives the
/// path of one file by its number.
/// </summary>
public class ConfigController
{
    /// <summary>
    /// Daily tasks (TaskData lines, TaskController).
    /// </summary>
    public const int FILE_TASK_DATA = 0;

    /// <summary>
    /// File names by number: 0 daily tasks, 1 main tasks (New_Main_Task lines, MainTaskController).
    /// </summary>
    private static readonly string[] FILE_NAMES = { "task_data.txt", "main_task_data.txt" };

    private static ConfigController instance;

    public static ConfigController getInstance()
    {
        if (instance == null)
        {
            instance = new ConfigController();
        }
        return instance;
    }

    /// <summary>
    /// How many config files there are (numbers 0 to count - 1).
    /// </summary>
    public int getConfigFileCount()
    {
        return FILE_NAMES.Length;
    }

    public string getConfigFile(int fileType)
    {
        return DeviceInfo.getDocumentPath(FILE_NAMES[fileType]);
    }
}
