using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Small records kept on the device, one file per slot: login status (100), bundle download
/// status (101), options (102) for the device; interrupted battle (3), pet status (5) and PVP
/// reports (12) for the current account. With encrypt set the file is not stored as plain text.
/// </summary>
public class SharedPrefs
{
    private const int SLOT_BATTLE = 3;
    private const int SLOT_PET_STATUS = 5;
    private const int SLOT_PVP = 12;
    private const int SLOT_LOGIN_STATUS = 100;
    private const int SLOT_BUNDLE_STATUS = 101;
    private const int SLOT_ANDROID_PREFS = 102;

    private static SharedPrefs _instance;

    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore,
        // lists a constructor fills (PetTeam's empty slots) are read back as saved, not appended to
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    private SharedPrefs()
    {
    }

    public static SharedPrefs getInstance()
    {
        if (_instance == null)
        {
            _instance = new SharedPrefs();
        }
        return _instance;
    }

    public void saveValue(object value, int slot, bool encrypt)
    {
        string path = slotPath(slot);
        if (path == null)
        {
            return;
        }
        string text = JsonConvert.SerializeObject(value, settings);
        if (encrypt)
        {
            text = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
        lock (this)
        {
            File.WriteAllText(path, text);
        }
    }

    public LoginStatus loadLoginStatusData(bool encrypt)
    {
        return load<LoginStatus>(SLOT_LOGIN_STATUS, encrypt);
    }

    public bool loadBundleDownloadStatus(bool encrypt)
    {
        return load<bool>(SLOT_BUNDLE_STATUS, encrypt);
    }

    public AndroidPrefs loadAndroidPrefs(bool encrypt)
    {
        return load<AndroidPrefs>(SLOT_ANDROID_PREFS, encrypt);
    }

    public BattleData loadBattle(bool encrypt)
    {
        return load<BattleData>(SLOT_BATTLE, encrypt);
    }

    public PetStatus_DB loadPetStatus(bool encrypt)
    {
        return load<PetStatus_DB>(SLOT_PET_STATUS, encrypt);
    }

    public PVPSaveInformation loadPvpInfo(bool encrypt)
    {
        return load<PVPSaveInformation>(SLOT_PVP, encrypt);
    }

    private T load<T>(int slot, bool encrypt)
    {
        string path = slotPath(slot);
        if (path == null || !File.Exists(path))
        {
            return default(T);
        }
        try
        {
            string text = File.ReadAllText(path);
            if (encrypt)
            {
                text = Encoding.UTF8.GetString(Convert.FromBase64String(text));
            }
            return JsonConvert.DeserializeObject<T>(text, settings);
        }
        catch (Exception e)
        {
            Debug.LogError("saved slot " + slot + " unreadable: " + e.Message);
            return default(T);
        }
    }

    //device slots live in the document folder, the others in the account's folder
    private string slotPath(int slot)
    {
        string name = "prefs_" + slot;
        if (slot >= SLOT_LOGIN_STATUS)
        {
            return DeviceInfo.getDocumentPath(name);
        }
        return AccountManager.getInstance().getAccountFilePath(name);
    }
}
