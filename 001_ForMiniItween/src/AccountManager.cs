using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The account used on this device (guest or bound to a platform), kept in a file, and the
/// per-server folder that holds that account's own files (Preference, mail ...).
/// </summary>
public class AccountManager
{
    //build platforms
    public const int PLAT_NONE = 0;
    public const int PLAT_JPN = 1;
    private const int PLAT_ANDROID = 2;

    //status bit: the account must be checked against the server before login
    public const int REGIST = 1;

    private const string ACCOUNT_FILE = "account";

    private static AccountManager _instance;

    public int type = PLAT_ANDROID;
    public int status;
    public string AccountId;
    public int PlatformId;
    public string accountName;
    public string accountFolder;

    private AccountManager()
    {
    }

    public static AccountManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new AccountManager();
        }
        return _instance;
    }

    /// <summary>
    /// Chooses (and creates) the folder of this account on the chosen server.
    /// </summary>
    public void finalCreateAccount(string serverName)
    {
        StringBuilder folder = new StringBuilder("account_");
        string id = string.IsNullOrEmpty(AccountId) ? "guest" : AccountId;
        foreach (char c in serverName + "_" + id)
        {
            folder.Append(char.IsLetterOrDigit(c) ? c : '_');
        }
        accountFolder = folder.ToString();
        Directory.CreateDirectory(DeviceInfo.getDocumentPath(accountFolder));
    }

    /// <summary>
    /// Path of a file of the current account, or null before finalCreateAccount. The folder is
    /// made again if Menu.clearLocalConfigAndReload removed it (the game saves on pause after that).
    /// </summary>
    public string getAccountFilePath(string fileName)
    {
        if (string.IsNullOrEmpty(accountFolder))
        {
            return null;
        }
        string folder = DeviceInfo.getDocumentPath(accountFolder);
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, fileName);
    }

    public AccountData loadAccountInfo()
    {
        string path = DeviceInfo.getDocumentPath(ACCOUNT_FILE);
        if (!File.Exists(path))
        {
            return null;
        }
        try
        {
            return JsonFx.Json.JsonReader.Deserialize<AccountData>(File.ReadAllText(path));
        }
        catch (System.Exception e)
        {
            Debug.LogError("account file unreadable: " + e.Message);
            return null;
        }
    }

    public void saveAccountInfo(AccountData data)
    {
        File.WriteAllText(DeviceInfo.getDocumentPath(ACCOUNT_FILE), JsonFx.Json.JsonWriter.Serialize(data));
    }

    /// <summary>
    /// A platform account bound after the game account existed: it is kept as this device's
    /// account from now on.
    /// </summary>
    public void laterBindThirdPartyFinished(AccountData data)
    {
        data.hasBind = true;
        if (data.FirstLogin == 0)
        {
            data.FirstLogin = 1;
        }
        AccountId = data.AccountUniqueId;
        PlatformId = data.PlatformType;
        saveAccountInfo(data);
    }

    /// <summary>
    /// Leaves the platform account: the device plays on as a guest.
    /// </summary>
    public void LogoutThirdParty()
    {
        AccountData data = loadAccountInfo();
        if (data != null)
        {
            data.LoginType = AccountData.GUEST_LOGIN;
            data.AccountUniqueId = null;
            data.hasBind = false;
            saveAccountInfo(data);
        }
        AccountId = null;
        status = 0;
    }
}
