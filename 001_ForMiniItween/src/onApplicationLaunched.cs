using System;
using UnityEngine;

/// <summary>
/// The game's start hub: holds every controller the screens reach, and builds them in three steps.
/// InitializeQuick runs from InstanceOnce (first frame), InitializeFull after the table bytes are
/// copied, InitializeFinally on a worker thread once a server and an account are chosen.
/// Not static, so that App.onApplicationLaunched (a subclass) reaches the same static members.
/// </summary>
public class onApplicationLaunched
{
    public delegate void OnInitializeFinish();

    //raised when InitializeFinally has built the per-account controllers
    public static event OnInitializeFinish onFinish;

    public static bool hasLocalConfigReady = false;
    public static bool hasLoggedIn = false;
    public static bool hasCrash = false;
    public static bool isLoginingFromFriendList = false;

    public static EventCenter eventCenter;
    public static NetworkEngine networkEngine;
    public static PartitionServerController partitionServer;
    public static NoticeController noticeController;

    public static TipsController tipsControllerEN;
    public static TipsController tipsControllerJP;
    public static SensitiveController sensitiveController;
    public static ShopController shopController;
    public static VipController vipController;
    public static ArchievementController archieveController;
    public static PVPShopController pvpshopController;
    public static TaskController taskController;
    public static MainTaskController mainTaskController;

    public static SkillController skillController;
    public static PetDataController petController;
    public static DungeonsController dungeonsController;

    public static PlayerController playerController;
    public static MailController mailController;
    public static DragonTimer timerController;
    public static WorldMsgController worldMsgController;

    /// <summary>
    /// Main thread, first frame: the network and everything the login screen reads, and the
    /// text tables (TextAsset.bytes can only be read here, before freeConfigFileMemory).
    /// </summary>
    public static void InitializeQuick()
    {
        eventCenter = EventCenter.getInstance();
        // the activities' keeper (kept across scenes) is made here, on the main thread: the login's
        // EXCESS_LIST reply fills it on the request thread, where no object may be made
        UnityEngine.Object.DontDestroyOnLoad(ExcessDataManager.Instance.gameObject);
        if (networkEngine == null)
        {
            networkEngine = new NetworkEngine();
        }
        partitionServer = PartitionServerController.getInstance();
        noticeController = NoticeController.getInstance();

        InstanceOnce io = InstanceOnce.St_Self;
        StringsController.loadStringResource(io.text_strings);
        tipsControllerEN = TipsController.getInstance(false);
        tipsControllerJP = TipsController.getInstance(true);
        sensitiveController = SensitiveController.getInstance(io.text_SensitiveData);
        shopController = ShopController.getInstance(io.text_Shop, io.text_ShenMiShangDian);
        vipController = VipController.getInstance(io.text_Vip);
        archieveController = ArchievementController.getInstance(io.text_Archievement);
        pvpshopController = PVPShopController.getInstance(io.text_PVPShop);
        taskController = TaskController.getInstance();
    }

    /// <summary>
    /// Main thread, after InstanceOnce copied the 13 binary tables: skills and effects, pets,
    /// dungeons, gifts, the enemy AI and the player level table.
    /// </summary>
    public static void InitializeFull()
    {
        skillController = SkillController.getInstance();
        if (petController == null)
        {
            petController = PetDataController.CreateInstance();
        }
        dungeonsController = DungeonsController.getInstance();
        GiftController.getInstance();
        AiInsController.getInstance();
        LevelInformationController.getInstance();
    }

    /// <summary>
    /// Worker thread, after a server and an account were chosen: the per-account objects read
    /// from the account folder. Raises onFinish when done.
    /// </summary>
    public static void InitializeFinally()
    {
        try
        {
            playerController = PlayerController.getInstance();
            mailController = MailController.getInstance();
            timerController = DragonTimer.getInstance();
            worldMsgController = WorldMsgController.getInstance();
        }
        catch (Exception e)
        {
            //the login screen keeps waiting: nothing to go on with
            Debug.LogError("InitializeFinally failed: " + e);
            return;
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// Saves the running battle so that it can be resumed at the next launch
    /// (PvpManager reads it back through BattleDataController.loadBattleData).
    /// waveBegin: saved at the start of a wave (PetManager) rather than on leaving the game,
    /// in which case the player's own record is written as well.
    /// </summary>
    public static void SaveData(bool waveBegin)
    {
        Manager manager = Manager.St_Self;
        if (manager != null && manager.myPvpManager != null && manager.myPvpManager.techBattle != null)
        {
            PvpManager pvp = manager.myPvpManager;
            BattleData data = pvp.techBattle.getBattleDataCopy();
            // a board saved while a match is cleared has empty cells (-1) that Manager.Start can't
            // draw: the fight is then resumed on a new board
            data.pearlList = manager.GetData();
            if (Array.IndexOf(data.pearlList, -1) >= 0)
            {
                data.pearlList = null;
            }
            data.cubeWeight = manager.CubeWeight;
            float[] halt = manager.GetHaltTimeData();
            data.inHalt = halt != null;
            if (halt != null)
            {
                data.lastTime = halt[0];
                data.maxTime = halt[1];
            }
            data.stage = StageManager.myStageData;
            data.assistant = TALVENODataManager.getInstance().curFriendHelper;
            data.myOurPetInfomation = pvp.myOurPetInfomation;
            data.myEnemyPetInfomation = BanBattle.myEnemyPetInfomation;
            if (BanEnemyPos.Instance != null)
            {
                data.banEnemyPos = BanEnemyPos.Instance.Save();
            }
            if (BanPearlCount.Instance != null)
            {
                BanPearlCount.Instance.WriteData();
            }
            BattleDataController.saveBattleData(data);
        }
        if (!waveBegin && playerController != null)
        {
            playerController.saveToFile();
        }
    }

    /// <summary>
    /// The game goes to the background or is about to quit: write the player's records and the
    /// pet box's favourites and new marks (PetStatusController).
    /// </summary>
    public static void OnPause(bool pause)
    {
        if (playerController != null)
        {
            playerController.saveToFile();
            if (petController != null && petController.statusCtrl != null)
            {
                petController.statusCtrl.Dispose(false);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Back from the background: the timers lost the time spent away, so the counters are
    /// started again from the player's record.
    /// </summary>
    public static void OnResume()
    {
        if (hasLoggedIn && timerController != null)
        {
            timerController.Distory();
            timerController.initialize();
        }
    }

    /// <summary>
    /// The program ends: save, and stop the timer thread and the network worker.
    /// </summary>
    public static void Dispose()
    {
        OnPause(true);
        if (timerController != null)
        {
            timerController.Distory();
        }
        if (networkEngine != null)
        {
            networkEngine.httpEngine.stop();
        }
    }
}
