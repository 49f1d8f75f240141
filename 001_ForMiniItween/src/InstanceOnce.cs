/*
 * Loads the app's configuration tables as TextAssets from a folder chosen by the stored language,
 * exposes them through a static instance, and copies part of them into byte arrays before handing
 * off to onApplicationLaunched for initialization. Awake stores the language folder in
 * PlayerPrefs, loads every table at once through loadFromResourceQuick, then starts
 * loadFromResourceFull, which copies the bytes and runs the full initialization. Start repeats the
 * quick load and init calls and keeps this object across scene loads. Update handles debug battle
 * keys and the Escape quit dialog, and the pause and quit callbacks save game data.
 * freeConfigFileMemory later releases the assets and their byte copies.
 */
using System;
using System.Threading;
using UnityEngine;

public class InstanceOnce : MonoBehaviour
{
    /// <summary>
    /// Assigned in both Awake and Start, so with more than one InstanceOnce alive it points at
    /// whichever component ran one of those most recently.
    /// </summary>
    public static InstanceOnce St_Self;

    /// <summary>
    /// These TextAsset fields are filled at runtime by loadFromResourceQuick from the PlayerPrefs
    /// "AssetText" prefix, so anything set before Awake is overwritten.
    /// </summary>
    [HideInInspector]
    public TextAsset text_PetData;

    [HideInInspector]
    public TextAsset text_Eatingmat;

    [HideInInspector]
    public TextAsset text_FixedActivity;

    [HideInInspector]
    public TextAsset text_Effect;

    [HideInInspector]
    public TextAsset text_Skill;

    [HideInInspector]
    public TextAsset text_insAi;

    [HideInInspector]
    public TextAsset text_Gift;

    [HideInInspector]
    public TextAsset text_UserLevel;

    [HideInInspector]
    public TextAsset text_strings;

    [HideInInspector]
    public TextAsset text_Dungones;

    [HideInInspector]
    public TextAsset text_SubDungones;

    [HideInInspector]
    public TextAsset text_Tips;

    [HideInInspector]
    public TextAsset text_Vip;

    [HideInInspector]
    public TextAsset text_Shop;

    [HideInInspector]
    public TextAsset text_PVPShop;

    [HideInInspector]
    public TextAsset text_AdventureBOSS;

    [HideInInspector]
    public TextAsset text_AdventureOther;

    [HideInInspector]
    public TextAsset text_PetInfo;

    [HideInInspector]
    public TextAsset text_Archievement;

    [HideInInspector]
    public TextAsset text_PassiveUpgrade;

    [HideInInspector]
    public TextAsset text_SkillBookDes;

    [HideInInspector]
    public TextAsset text_SkillInfo;

    [HideInInspector]
    public TextAsset text_Task;

    [HideInInspector]
    public TextAsset text_MainTask;

    [HideInInspector]
    public TextAsset text_RecruitReward;

    [HideInInspector]
    public TextAsset text_RecruitInviteReward;

    [HideInInspector]
    public TextAsset text_Raiders;

    [HideInInspector]
    public TextAsset text_RaidersItem;

    [HideInInspector]
    public TextAsset text_RaidersItemSubs;

    [HideInInspector]
    public TextAsset text_SuperEVO;

    [HideInInspector]
    public TextAsset text_SensitiveData;

    [HideInInspector]
    public TextAsset text_DayMission;

    [HideInInspector]
    public TextAsset text_ShenMiShangDian;

    [HideInInspector]
    public TextAsset text_EnemySpeak;

    [HideInInspector]
    public TextAsset text_PvpLevel;

    [HideInInspector]
    public TextAsset text_PvpScore;

    [HideInInspector]
    public TextAsset text_PvpRank;

    [HideInInspector]
    public TextAsset text_PvpCalcMsg;

    public GameObject Init91Obj;

    /// <summary>
    /// Each byte array is taken from the .bytes of the matching TextAsset in
    /// copyConfigFileToMemory. It is null before that runs and null again after
    /// freeConfigFileMemory.
    /// </summary>
    [HideInInspector]
    public byte[] config_Effect_Bytes;

    [HideInInspector]
    public byte[] config_Skill_Bytes;

    [HideInInspector]
    public byte[] config_insAI_Bytes;

    [HideInInspector]
    public byte[] config_SkillBookDes_Bytes;

    [HideInInspector]
    public byte[] config_PassiveUpgrade_Bytes;

    [HideInInspector]
    public byte[] config_SkillInfo_Bytes;

    [HideInInspector]
    public byte[] config_Eatingmat_Bytes;

    [HideInInspector]
    public byte[] config_PetData_Bytes;

    [HideInInspector]
    public byte[] config_PetInfo_Bytes;

    [HideInInspector]
    public byte[] config_Dungones_Bytes;

    [HideInInspector]
    public byte[] config_SubDungones_Bytes;

    [HideInInspector]
    public byte[] config_Gift_Bytes;

    [HideInInspector]
    public byte[] config_UserLevel_Bytes;

    /// <summary>
    /// Resolves the table folder before any table is loaded. On first launch the system language
    /// name is stored, for example "Japanese" or "English". Only the exact value "Japanese" selects
    /// "UnPack/JP_AssetText/"; any other value, such as "French", selects "UnPack/AssetText/".
    /// </summary>
    private void Awake()
    {
		Debug.Log ("set default language1    " + PlayerPrefs.GetString("Language"));
		// The system language is written only when no "Language" key exists, so a value stored
		// later persists across launches instead of being reset.
		if (PlayerPrefs.HasKey ("Language") == false) 
		{
			Debug.Log ("set default language2");
			PlayerPrefs.SetString ("Language", Application.systemLanguage.ToString ());
			Debug.Log ("set default language3   " + Application.systemLanguage.ToString ());
			PlayerPrefs.Save ();
		}

        // Both branches call Save right after setting "AssetText", so the chosen prefix is on disk
        // before the tables are read from it.
        if (PlayerPrefs.GetString("Language") == "Japanese")
        {
			Debug.Log ("change to JP");
			PlayerPrefs.SetString("Language", "Japanese");
			PlayerPrefs.SetString("AssetText", "UnPack/JP_AssetText/");
			PlayerPrefs.Save();

			Debug.Log ("change to JP2");
			InstanceOnce iotemp = base.transform.gameObject.GetComponent<InstanceOnce>();
			Debug.Log ("change to JP3");
        }
        else
        {
			Debug.Log ("change to ENddddd");
            PlayerPrefs.SetString("AssetText", "UnPack/AssetText/");
			PlayerPrefs.Save();

			Debug.Log ("change to JP2");
			InstanceOnce iotemp = base.transform.gameObject.GetComponent<InstanceOnce>();
			Debug.Log ("change to JP3");
        }
		

        // loadFromResourceQuick reads the "AssetText" prefix written just above, so it has to
        // follow the language branch.
        this.loadFromResourceQuick();
        // St_Self is set once the tables are loaded and before loadFromResourceFull starts, as that
        // coroutine's first steps read the tables through it.
        St_Self = this; 
        // The coroutine is started by name; loadFromResourceFull copies the byte arrays and then
        // calls onApplicationLaunched.InitializeFull.
        base.StartCoroutine("loadFromResourceFull");
		GameObject _text_SystemTracker = Resources.Load("US/Pack/TALVENOResources/pbGA_SystemTracker") as GameObject;
        // In Unity a sleep timeout of -1 is SleepTimeout.NeverSleep, which keeps the screen on
        // while the app runs.
        Screen.sleepTimeout = -1;
		DeviceInfo.setRuntimeWorkingSpace ();
		onApplicationLaunched.InitializeQuick ();
    }
    
    /// <summary>
    /// Runs after Awake on the same object. It reloads the tables from the same prefix, repeats the
    /// init calls, starts loadFromResourceFull again and marks this object to survive scene
    /// changes.
    /// </summary>
    private void Start()
    {
        loadFromResourceQuick();

        Screen.sleepTimeout = -1;
        St_Self = this; 
        DeviceInfo.setRuntimeWorkingSpace ();
        onApplicationLaunched.InitializeQuick ();

        Debug.LogError("Startsdfsfsfs");
        // Passing a component preserves its whole GameObject, so St_Self and its tables stay valid
        // after the scene changes.
        UnityEngine.Object.DontDestroyOnLoad(this);
        base.StartCoroutine("loadFromResourceFull");       
        GeneralDebugger.ConsoleDebug("-------- start a coroutine ------ ");
        
        // The interface object must be created before IOSInterface.self is read on the next line.
        IOSInterface.CreateIOSInterfaceObject();
        UnityEngine.Object.DontDestroyOnLoad(IOSInterface.self.gameObject);
    }

    /// <summary>
    /// Points ResourceLoader at the selected server's cdn and up addresses and hooks this class's
    /// three handlers into LoadResourceUI. The handlers are assigned before checkCacheResource so
    /// that any start, finish or failure it reports reaches them. Their bodies are empty, so none
    /// of those outcomes does anything in this class.
    /// </summary>
    public void ZenrerixLoadMoreResources()
    {
        ResourceLoader._loader.setDownloadUrl(GooglePlusAccountManager.getInstance().selectedServer_cdn,GooglePlusAccountManager.getInstance().selectedServer_up);
        LoadResourceUI.Instance.JumpStart = new LoadResourceUI.DownloadStart(downloadStart);
        LoadResourceUI.Instance.JumpBack = new LoadResourceUI.DownloadFinish(downloadEvmemexSuccess);
        LoadResourceUI.Instance.JumpFailure = new LoadResourceUI.DownloadFailure(downloadFailure);
        LoadResourceUI.Instance.checkCacheResource();
    }
    
    void downloadStart()
    {
    }
    void downloadEvmemexSuccess()
    {
    }
    void downloadFailure()
    {
    }

    /// <summary>
    /// Each path is the "AssetText" prefix plus a fixed name, for example "UnPack/JP_AssetText/" +
    /// "skill". The "as TextAsset" cast leaves a field null when the loader returns null or a
    /// different type. copyConfigFileToMemory then throws a NullReferenceException on .bytes for
    /// any of its thirteen tables that came back null.
    /// </summary>
    private void loadFromResourceQuick()
    {
		Debug.Log(" loading1");
        string _fileLoc = PlayerPrefs.GetString("AssetText");
        this.text_strings = PrefabLoader.unPackLoader(_fileLoc + "strings") as TextAsset;
        this.text_Tips = PrefabLoader.unPackLoader(_fileLoc + "tips") as TextAsset;
        this.text_Task = PrefabLoader.unPackLoader(_fileLoc + "task") as TextAsset;
        this.text_MainTask = PrefabLoader.unPackLoader(_fileLoc + "text_MainTask") as TextAsset;
        this.text_Archievement = PrefabLoader.unPackLoader(_fileLoc + "Archievement") as TextAsset;
        this.text_PVPShop = PrefabLoader.unPackLoader(_fileLoc + "pvpshop") as TextAsset;
        this.text_SensitiveData = PrefabLoader.unPackLoader(_fileLoc + "SensitiveData") as TextAsset;
        this.text_Shop = PrefabLoader.unPackLoader(_fileLoc + "shop") as TextAsset;
        this.text_Raiders = PrefabLoader.unPackLoader(_fileLoc + "raider") as TextAsset;
        this.text_RaidersItem = PrefabLoader.unPackLoader(_fileLoc + "raiders_item") as TextAsset;
        this.text_RaidersItemSubs = PrefabLoader.unPackLoader(_fileLoc + "raiders_itemSub") as TextAsset;
        this.text_Vip = PrefabLoader.unPackLoader(_fileLoc + "vip") as TextAsset;
        this.text_ShenMiShangDian = PrefabLoader.unPackLoader(_fileLoc + "ShenMiShangDian") as TextAsset;
        this.text_PetData = PrefabLoader.unPackLoader(_fileLoc + "petData") as TextAsset;
        this.text_Eatingmat = PrefabLoader.unPackLoader(_fileLoc + "eatingmat") as TextAsset;
        this.text_FixedActivity = PrefabLoader.unPackLoader(_fileLoc+ "fixedactivity") as TextAsset;
        this.text_Effect = PrefabLoader.unPackLoader(_fileLoc + "effect") as TextAsset;
        this.text_Skill = PrefabLoader.unPackLoader(_fileLoc + "skill") as TextAsset;
        this.text_insAi = PrefabLoader.unPackLoader(_fileLoc + "insAI") as TextAsset;
        this.text_Gift = PrefabLoader.unPackLoader(_fileLoc+ "gift") as TextAsset;
        this.text_UserLevel = PrefabLoader.unPackLoader(_fileLoc + "userlevel") as TextAsset;
        this.text_Dungones = PrefabLoader.unPackLoader(_fileLoc + "dungeous") as TextAsset;
        this.text_SubDungones = PrefabLoader.unPackLoader(_fileLoc + "subdungeous") as TextAsset;
        this.text_AdventureBOSS = PrefabLoader.unPackLoader(_fileLoc + "AdventureBoss") as TextAsset;
        this.text_AdventureOther = PrefabLoader.unPackLoader(_fileLoc + "AdventureCommon") as TextAsset;
        this.text_PetInfo = PrefabLoader.unPackLoader(_fileLoc + "PetInfo") as TextAsset;
        this.text_PassiveUpgrade = PrefabLoader.unPackLoader(_fileLoc + "passiveskillupgrade") as TextAsset;
        this.text_SkillBookDes = PrefabLoader.unPackLoader(_fileLoc + "sbdes") as TextAsset;
        this.text_SkillInfo = PrefabLoader.unPackLoader(_fileLoc + "SkillInfo") as TextAsset;
        this.text_RecruitReward = PrefabLoader.unPackLoader(_fileLoc + "recruitReward") as TextAsset;
        this.text_RecruitInviteReward = PrefabLoader.unPackLoader(_fileLoc + "recruitInviteReward") as TextAsset;
        this.text_SuperEVO = PrefabLoader.unPackLoader(_fileLoc + "SuperEVO") as TextAsset;
        this.text_DayMission = PrefabLoader.unPackLoader(_fileLoc + "DayMission") as TextAsset;
        this.text_EnemySpeak = PrefabLoader.unPackLoader(_fileLoc + "EnemySpeak") as TextAsset;
        this.text_PvpLevel = PrefabLoader.unPackLoader(_fileLoc + "PVPLevel") as TextAsset;
        this.text_PvpScore = PrefabLoader.unPackLoader(_fileLoc + "PVPScoreInfo") as TextAsset;
        this.text_PvpRank = PrefabLoader.unPackLoader(_fileLoc + "PVPRankInfo") as TextAsset;
        this.text_PvpCalcMsg = PrefabLoader.unPackLoader(_fileLoc + "PVPCalcMsg") as TextAsset; 
    }
    
    /// <summary>
    /// The bytes are copied first, so hasLocalConfigReady is already true when InitializeFull runs.
    /// The log line reads string 127 through StringsController after initialization, and the main
    /// task controller is fetched last.
    /// </summary>
    void loadFromResourceFull()
    {
		Debug.Log(" loading2");
        string _fileLoc = PlayerPrefs.GetString("AssetText");

		Debug.Log(" loading3");
		this.copyConfigFileToMemory();
		onApplicationLaunched.InitializeFull ();
		Debug.Log (" loading5    "+StringsController.GetString(127));

        onApplicationLaunched.mainTaskController = MainTaskController.getInstance();
    }

    /// <summary>
    /// Copies thirteen tables into the byte fields in sequence. hasLocalConfigReady is set only
    /// after every assignment has completed, so code on the main thread that sees it true finds all
    /// thirteen arrays set.
    /// </summary>
    private void copyConfigFileToMemory()
    {
		Debug.Log(" loading4");
        this.config_Effect_Bytes = text_Effect.bytes;
        this.config_Skill_Bytes = text_Skill.bytes;
        this.config_insAI_Bytes = text_insAi.bytes;
        this.config_SkillBookDes_Bytes = text_SkillBookDes.bytes;
        this.config_PassiveUpgrade_Bytes = text_PassiveUpgrade.bytes;
        this.config_SkillInfo_Bytes = text_SkillInfo.bytes;
        this.config_Gift_Bytes = text_Gift.bytes;
        this.config_UserLevel_Bytes = text_UserLevel.bytes;
        this.config_PetInfo_Bytes = text_PetInfo.bytes;
        this.config_Eatingmat_Bytes = text_Eatingmat.bytes;
        this.config_PetData_Bytes = text_PetData.bytes;
        this.config_Dungones_Bytes = text_Dungones.bytes;
        this.config_SubDungones_Bytes = text_SubDungones.bytes;
        onApplicationLaunched.hasLocalConfigReady = true;
    }

  
    /// <summary>
    /// Debug keys: T sets battleType to 1 and N sets it to 0, but only in the scene named "Menu2_".
    /// Because of the else-if, T wins when both keys go down in the same frame.
    /// </summary>
    private void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.T))
        {
            if (Application.loadedLevelName == "Menu2_")
            {
                Debug.LogError(" Tech Battle ");
                onApplicationLaunched.playerController.prefs.battleType = 1;
            }
        }
        else if (Input.GetKeyDown(KeyCode.N))
        {
            if (Application.loadedLevelName == "Menu2_")
            {
                Debug.LogError(" Normal Battle ");
                onApplicationLaunched.playerController.prefs.battleType = 0;
            }
        }
       
            
        // Escape opens the quit dialog only when all of these hold: no BanQuitController exists
        // yet, there is no "btn_Back" object, the tutorial has not started, none of the three
        // views shows a popup, and there is no "GamingUI" object.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject objArrow = GameObject.Find("Arrow_Animation");
            GameObject objWomen = GameObject.Find("woman");
            GameObject objBoard = GameObject.Find("Board");
            GameObject objGamingUI = GameObject.Find("GamingUI");
            GameObject objBtnBack = GameObject.Find("btn_Back");
            if (BanQuitController.IsExist() == false && objBtnBack == null && GooglePlusAccountManager.getInstance().isTutorialStarted == false) 
            {
                // Each popup check returns early, so Escape does nothing here while any of these
                // views has a popup open.
                if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.hasPopupWindow())
                    return;

                if (TALVENOShowPetAllSkillView.mInstance != null && TALVENOShowPetAllSkillView.mInstance.hasPopupWindow())
                    return;

                if (TALVENOSkillDescriptionView.mInstance != null && TALVENOSkillDescriptionView.mInstance.hasPopupWindow())
                    return;

                // A scene containing "GamingUI" never opens the quit dialog from Escape, even when
                // the other conditions pass.
                if (objGamingUI == null)
                {
                    BanQuitController.Instance.MyStart();
                }
            }
            
        }
    }

    /// <summary>
    /// Runs InitializeFinally on a new highest-priority thread and returns at once, so the caller
    /// continues before that initialization finishes. Most UnityEngine API calls are only allowed
    /// on the main thread, so whatever InitializeFinally touches runs outside Unity's frame loop.
    /// </summary>
    public void afterSelectServer()
    {
		Debug.Log ("testshit1");
        Thread innerInitThread = new Thread(new ThreadStart(onApplicationLaunched.InitializeFinally));
        innerInitThread.Priority = System.Threading.ThreadPriority.Highest;
        innerInitThread.Start();
    }

    /// <summary>
    /// Unloads the listed text assets but leaves every field and byte array set, unlike
    /// freeConfigFileMemory. The fields keep pointing at the unloaded assets.
    /// </summary>
    public void testshit123()
    {
		Debug.Log ("testshit2");
        GeneralDebugger.ConsoleDebug("##### free configure files from memory");

        Resources.UnloadAsset(text_PetData);
        Resources.UnloadAsset(text_Eatingmat);
        Resources.UnloadAsset(text_FixedActivity);
        Resources.UnloadAsset(text_Effect);
        Resources.UnloadAsset(text_Skill);
        Resources.UnloadAsset(text_insAi);
        Resources.UnloadAsset(text_Gift);
        Resources.UnloadAsset(text_UserLevel);
        Resources.UnloadAsset(text_strings);
        Resources.UnloadAsset(text_Dungones);
        Resources.UnloadAsset(text_SubDungones);
        Resources.UnloadAsset(text_Tips);
        Resources.UnloadAsset(text_Vip);
        Resources.UnloadAsset(text_Shop);
        Resources.UnloadAsset(text_PVPShop);
        Resources.UnloadAsset(text_PetData);
        Resources.UnloadAsset(text_Archievement);
        Resources.UnloadAsset(text_PassiveUpgrade);
        Resources.UnloadAsset(text_SkillBookDes);
        Resources.UnloadAsset(text_Task);
        Resources.UnloadAsset(text_MainTask);
        Resources.UnloadAsset(text_SkillInfo);
        Resources.UnloadAsset(text_Raiders);
        Resources.UnloadAsset(text_RaidersItem);
        Resources.UnloadAsset(text_RaidersItemSubs);
        Resources.UnloadAsset(text_SensitiveData);
        Resources.UnloadAsset(text_ShenMiShangDian);
    }

    /// <summary>
    /// Unloads the listed assets, nulls their fields and the byte copies, then forces a collection.
    /// Call it only after every consumer has parsed its data: afterwards St_Self's tables read as
    /// null, and copyConfigFileToMemory would throw. text_insAi, config_insAI_Bytes and the tables
    /// not listed here, such as text_PvpRank, keep their references.
    /// </summary>
    public void freeConfigFileMemory()
    {
		Debug.Log ("testshit2");
        GeneralDebugger.ConsoleDebug("##### free configure files from memory");

        Resources.UnloadAsset(text_PetData);
        Resources.UnloadAsset(text_Eatingmat);
        Resources.UnloadAsset(text_FixedActivity);
        Resources.UnloadAsset(text_Effect);
        Resources.UnloadAsset(text_Skill);
        Resources.UnloadAsset(text_insAi);
        Resources.UnloadAsset(text_Gift);
        Resources.UnloadAsset(text_UserLevel);
        Resources.UnloadAsset(text_strings);
        Resources.UnloadAsset(text_Dungones);
        Resources.UnloadAsset(text_SubDungones);
        Resources.UnloadAsset(text_Tips);
        Resources.UnloadAsset(text_Vip);
        Resources.UnloadAsset(text_Shop);
        Resources.UnloadAsset(text_PVPShop);
        Resources.UnloadAsset(text_PetData);
        Resources.UnloadAsset(text_Archievement);
        Resources.UnloadAsset(text_PassiveUpgrade);
        Resources.UnloadAsset(text_SkillBookDes);
        Resources.UnloadAsset(text_Task);
        Resources.UnloadAsset(text_MainTask);
        Resources.UnloadAsset(text_SkillInfo);
        Resources.UnloadAsset(text_Raiders);
        Resources.UnloadAsset(text_RaidersItem);
        Resources.UnloadAsset(text_RaidersItemSubs);
        Resources.UnloadAsset(text_SensitiveData);
        Resources.UnloadAsset(text_ShenMiShangDian);

        // Nulling the fields after UnloadAsset drops this object's references to the released
        // assets, so reads see null rather than an unloaded asset.
        text_PetData = null;
        text_Eatingmat = null;
        text_FixedActivity = null;
        text_Effect = null;
        text_Skill = null;
        text_Gift = null;
        text_UserLevel = null;
        text_strings = null;
        text_Dungones = null;
        text_SubDungones = null;
        text_Tips = null;
        text_Vip = null;
        text_Shop = null;
        text_PVPShop = null;
        text_PetData = null;
        text_Archievement = null;
        text_PassiveUpgrade = null;
        text_SkillBookDes = null;
        text_Task = null;
        text_MainTask = null;
        text_SkillInfo = null;
        text_Raiders = null;
        text_RaidersItem = null;
        text_RaidersItemSubs = null;
        text_SensitiveData = null;
        text_ShenMiShangDian = null;

        this.config_Effect_Bytes = null;
        this.config_Skill_Bytes = null;
        this.config_SkillBookDes_Bytes = null;
        this.config_PassiveUpgrade_Bytes = null;
        this.config_SkillInfo_Bytes = null;
        this.config_Gift_Bytes = null;
        this.config_UserLevel_Bytes = null;
        this.config_PetInfo_Bytes = null;
        this.config_Eatingmat_Bytes = null;
        this.config_PetData_Bytes = null;
        this.config_Dungones_Bytes = null;
        this.config_SubDungones_Bytes = null;
        
        // Forcing a collection right after the arrays are released lets their memory be reclaimed
        // now instead of at some later collection.
        GC.Collect();
    }

   
    /// <summary>
    /// Unity passes true when the app loses focus or is backgrounded, and false when it resumes.
    /// The save runs before OnPause and only while the recorded level is "Game" with
    /// BanBattle.g_B_UseBall set.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Debug.Log("------------- OnApplicationPause -----------------");

            // The same scene and flag test guards the save in OnApplicationQuit, so both exit
            // paths save under identical conditions.
            if (EmptyLoad.str_LoadedLevelName == "Game" && BanBattle.g_B_UseBall)
            {
                onApplicationLaunched.SaveData(false);
            }
            onApplicationLaunched.OnPause(pause);
        }
        else
        {
            Debug.Log("--------------- Resume again ------------------");
            onApplicationLaunched.OnResume();
        }
    }
    /// <summary>
    /// Acts only in the macOS and Windows players and editors. On other platforms, such as mobile,
    /// this method does nothing, and the save in OnApplicationPause is the only one here.
    /// </summary>
    void OnApplicationQuit()
    {
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (EmptyLoad.str_LoadedLevelName == "Game" && BanBattle.g_B_UseBall)
            {
                onApplicationLaunched.SaveData(false);
            }
            // Dispose runs after the optional save, so the data is written before
            // onApplicationLaunched is torn down.
            onApplicationLaunched.Dispose();
        }
        
    }
}
