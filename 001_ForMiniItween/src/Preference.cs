using System.IO;
using UnityEngine;

/// <summary>
/// The player's own record kept on the device, in the account folder: the player id (-1 before
/// registration), an interrupted battle, sort orders, login times and one-off flags.
/// </summary>
public class Preference
{
    private const string FILE_NAME = "preference";

    public int ur_id = -1;
    public bool isBattleInterrupt;
    public int battleType;
    public int adventureType;
    public int battleCount;
    public int fdSortIndex;
    public int fPetSortIndex;
    public int[] lastedPets = new int[0];
    public int[] lastedSkillbook = new int[0];
    public int fdLv10;
    public int fdLv20;
    public int fdLv30;
    public long curLoginTime;
    public long lastLoginTime;
    public long getTotalTime;
    public long getConTime;
    public long changePowerTime;
    public int recruitInviteFirst;
    public int recruitInvitedFirst;

    /// <summary>
    /// A new record, for an account with no file yet.
    /// </summary>
    public static Preference getInstance()
    {
        return new Preference();
    }

    /// <summary>
    /// The record of the current account, or null when it has none.
    /// </summary>
    public static Preference loadFromFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null || !File.Exists(path))
        {
            return null;
        }
        try
        {
            return JsonFx.Json.JsonReader.Deserialize<Preference>(File.ReadAllText(path));
        }
        catch (System.Exception e)
        {
            Debug.LogError("preference file unreadable: " + e.Message);
            return null;
        }
    }

    public void saveToFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null)
        {
            return;
        }
        lock (this)
        {
            File.WriteAllText(path, JsonFx.Json.JsonWriter.Serialize(this));
        }
    }
}
