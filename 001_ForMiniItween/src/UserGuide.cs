using System.IO;
using UnityEngine;

/// <summary>
/// The new player's way in: the register screen's input is kept here, the account is registered
/// once the guide's first messages are through (REGISTER_NEW_ACCOUNT, or
/// REGISTER_WITH_THIRDPARTY_ACCOUNT for a signed-in Google player; EventCenter logs in on
/// success), and the tutorial step is kept in the account folder. Reaching the second tutorial
/// (step 300 and up) tells the server the first is done (FINISHED_USERGUIDE), as does skipping it.
/// </summary>
public class UserGuide
{
    private const string FILE_NAME = "userguide";

    private static UserGuide _guide;

    public UserGuideData data;

    private UserGuide(bool fresh)
    {
        if (!fresh)
        {
            data = loadFromFile();
        }
        if (data == null)
        {
            data = new UserGuideData();
        }
    }

    public static UserGuide getInstance()
    {
        return getInstance(false);
    }

    /// <summary>
    /// fresh: a new record, for a player about to register.
    /// </summary>
    public static UserGuide getInstance(bool fresh)
    {
        if (_guide == null || fresh)
        {
            _guide = new UserGuide(fresh);
        }
        return _guide;
    }

    /// <summary>
    /// The register screen is up: the tutorial starts at its first step.
    /// </summary>
    public void startUserGuide()
    {
        GooglePlusAccountManager.getInstance().isTutorialStarted = true;
        saveCurStep(TALVENO_HELP_STATE.HS_Registor);
    }

    /// <summary>
    /// The name, sex, head icon and first pet chosen on the register screen.
    /// </summary>
    public void saveUserInput(string nickName, int sex, int icon, int basicPetNum)
    {
        data.nickName = nickName;
        data.sex = sex;
        data.icon = icon;
        data.basicPetNum = basicPetNum;
        saveToFile();
    }

    /// <summary>
    /// The step reached. Passing from the first tutorial into the second (300 and up) tells the
    /// server that the first is done.
    /// </summary>
    public void saveCurStep(TALVENO_HELP_STATE step)
    {
        int before = data.curStep;
        data.curStep = (int)step;
        saveToFile();
        if (before < (int)TALVENO_HELP_STATE.H2S_Lottery_End && data.curStep >= (int)TALVENO_HELP_STATE.H2S_Lottery_End)
        {
            sendFinished();
        }
    }

    /// <summary>
    /// Registers the player with what the register screen kept (id -1: a new player).
    /// </summary>
    public void registerUserGuide()
    {
        AccountManager ac = AccountManager.getInstance();
        RequestType type = RequestType.REGISTER_NEW_ACCOUNT;
        GooglePlusAccountManager gm = GooglePlusAccountManager.getInstance();
        if (gm.profile != null && gm.profile.id != null)
        {
            type = RequestType.REGISTER_WITH_THIRDPARTY_ACCOUNT;
        }
        RegisterParam param = new RegisterParam(data.sex, data.icon, -1, data.basicPetNum, 1, data.nickName,
            DeviceInfo.MAC, ac.AccountId, ac.PlatformId);
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(type, param));
    }

    /// <summary>
    /// The player leaves the tutorial: it counts as done.
    /// </summary>
    public void escapeUserGuide()
    {
        GooglePlusAccountManager.getInstance().isTutorialStarted = false;
        bool wasFirst = data.curStep < (int)TALVENO_HELP_STATE.H2S_Lottery_End;
        data.curStep = (int)TALVENO_HELP_STATE.H2S_STATE_END;
        saveToFile();
        if (wasFirst)
        {
            sendFinished();
        }
    }

    private void sendFinished()
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
            RequestType.FINISHED_USERGUIDE, new CommonParam(onApplicationLaunched.playerController.ur_id)));
    }

    private void saveToFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null)
        {
            return;
        }
        lock (this)
        {
            File.WriteAllText(path, JsonFx.Json.JsonWriter.Serialize(data));
        }
    }

    private static UserGuideData loadFromFile()
    {
        string path = AccountManager.getInstance().getAccountFilePath(FILE_NAME);
        if (path == null || !File.Exists(path))
        {
            return null;
        }
        try
        {
            return JsonFx.Json.JsonReader.Deserialize<UserGuideData>(File.ReadAllText(path));
        }
        catch (System.Exception e)
        {
            Debug.LogError("user guide file unreadable: " + e.Message);
            return null;
        }
    }
}
