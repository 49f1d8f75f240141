/*
 * Runs a match-three gem battle scene and exposes itself to other scripts through St_Self. It
 * keeps an I_Hang by I_Lie board twice: gem codes in data and the matching sprites in go_Data, and
 * every method that changes one keeps the other in step. SetState and Update drive a state
 * machine. In Input a held gem follows the pointer and swaps with each cell it enters until
 * release or time-out. Check then finds runs of three, Update removes one group per wait step and
 * drops and refills columns, and Check repeats while new runs appear. Combo hands the groups and
 * gift counters to AttackManager before Connecting, and idle time triggers a shine sweep and a
 * suggested drag path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Battle phases stored in _myState. SetState runs the entry work for each phase, while the
    /// switch in Update only acts on Ready, Input, Combo and Check.
    /// </summary>
    public enum State
    {
        Input,
        Check,
        Combo,
        Connecting,
        Menu,
        Win,
        Lose,
        ConfirmSkill,
        Ready,
        ChooseAttack,
    }

    /// <summary>
    /// Set through the static mode field before the scene starts; Awake reads it to decide which
    /// battle manager prefab to instantiate.
    /// </summary>
    public enum Mode
    {
        PVE,
        PVP,
        PVEVirtual,
    }

    /// <summary>
    /// Assigned first thing in Awake so that the helpers in this class and other scripts can reach
    /// the live instance without holding a reference.
    /// </summary>
    public static Manager St_Self = null;

    #region LocalVariables
    //解决自动战斗内存释放
    public GameObject go_LeftBorad;
    public GameObject go_RightBorad;
    /// <summary>
    /// Each non-null texture in this array is passed to EmptyLoad.AddReleaseTexture by
    /// ReleaseExtraTextures when Start runs.
    /// </summary>
    public Texture2D[] textures_NeedRelease;
    public Material[] material_NeedRelease;

    ////////////////////////////////////////////////////////////
    public GameObject go_MainPanel;

    ///////////// PvpManager, PveManner ///////////
    public GameObject prefab_PvpManager;
    /// <summary>
    /// Instantiated in Awake for PVP, and also for PVE because b_IsTechBattle returns true.
    /// </summary>
    [System.NonSerialized]
    public PvpManager myPvpManager;
    
    public GameObject prefab_PveManagerVirtual;
    [System.NonSerialized]
    public PveManagerVirtual myPveManagerVirtual;
    
    public GameObject prefab_PveManager;
    [System.NonSerialized]
    public PveManager myPveManager;

    [System.NonSerialized]
    public bool b_HasWin = false;
    // useful type
    bool[] b_UsefulPearls;

    #region Constant

    /// <summary>
    /// Number of gem colours. A powered gem is stored as colour plus this value, so code %
    /// I_AllPearlCount gives its colour and code / I_AllPearlCount &gt;= 1 means powered; for
    /// example, colour 2 powered is stored as 8.
    /// </summary>
    public const int I_AllPearlCount = 6;

    /// <summary>
    /// F_JiaoHuanTime is the length of the swap tween in JiaoHuan, and F_CubeDisappear sits with
    /// the other removal timings.
    /// </summary>
    public const float F_JiaoHuanTime = 0.2f;
    public const float F_CubeDisappear = 0.2f;
    /// <summary>
    /// Drop timing: a gem that falls n rows tweens for n * F_DropBaseTime + F_DropOneTileTime, so a
    /// two-row drop takes 0.6 s. F_DropDelayTime staggers the tween starts and is also the repeat
    /// interval of CheckCamera.
    /// </summary>
    public const float F_DropOneTileTime = 0.2f;
    public const float F_DropBaseTime = 0.2f;
    public const float F_DropDelayTime = 0.05f;
    /// <summary>
    /// Waits used by the Check state: F_WaitingTime_1 separates the removal of two groups, and
    /// F_WaitingTime_2 * 3 (0.81 s) is the wait before Combo starts once no new run remains.
    /// </summary>
    public const float F_WaitingTime_1 = 0.35f;
    public const float F_WaitingTime_2 = 0.27f;

    /// <summary>
    /// The held gem is drawn F_ControlActiveOffset above the pointer and enlarged by
    /// F_CubeScaleBig. When it is let go without a completed drag, it tweens back to its cell in
    /// F_ControlActiveHomeTime.
    /// </summary>
    public const float F_ControlActiveOffset = 0.3f;
    public const float F_ControlActiveHomeTime = 0.2f;
    public const float F_TiltRxtend = 0.02f;
    public const float F_CubeScaleBig = 1.1f;

    public const float F_FillOpportunity = 0.3f;
    /// <summary>
    /// z positions and lifetimes for the objects layered over the board: cursor, explosions, combo
    /// numbers, the countdown hand and the shading under the held gem.
    /// </summary>
    public const float F_CursorPosZ = -3f;
    public const float F_ExplodePosZ = -2.5f;
    public const float F_DianPosZ = -5f;
    public const float F_ControlPosZ = -2f;
    public const float F_ComboPosZ = -4f;
    public const float F_GuanDianPosZ = -4.5f;
    public const float F_XiaoShouPosZ = -5f;
    public const float F_FocusPosZ = -5.5f;
    public const float F_XiaoShouOffsetY = 1.5f;
    public const float F_ShadingPosZ = -0.9f;
    public const float F_CursorDisappearTime = 2f;
    public const float F_ExplodeDisappearTime = 2f;
    public const float F_ShadingDisappearTime = 1f;
    public const float F_ComboDisappearTime = 0.4f;
    public const float F_ComboScale = 2f;
    public const float F_AttackFXDisappearTime = 4f;
    public const float F_PetIconWidth = 1.20f;
    public const float F_PetIconWidth_Six = 1.01f;

    /// <summary>
    /// F_ShanGuang bounds give the random idle time before the shine sweep, and the F_XQ pair gives
    /// the random idle time before the hint search.
    /// </summary>
    public const float F_ShanGuangMaxTime = 12f;
    public const float F_ShanGuangMinTime = 9f;
    public const float F_XQMaxTime = 1f;
    public const float F_XQMinTime = 2f;
    public const float F_WinOrLoseDelayTime = 1f;

    /// <summary>
    /// Local offset of the power-up child that is attached to a powered gem wherever one is
    /// created.
    /// </summary>
    static Vector3 V3_PowerUpOffset = new Vector3(0, 0, -6f);
    #endregion

    public BanFitScreen myBanFitScreen;

    public AnimationCurve lightDotCurve;
    public float lightDotWeight = 20f;
    // For Prefabs
    public GameObject prefab_Light;
    public GameObject prefab_Combo;
    /// <summary>
    /// One gem prefab per colour, indexed by code % I_AllPearlCount. prefab_PowerUp and
    /// prefab_Explode are indexed the same way.
    /// </summary>
    public GameObject[] prefab_Cubes;
    public GameObject[] prefab_PowerUp;
    /// <summary>
    /// Relative spawn weights per colour. CubeWeightThree replaces them while
    /// GamingUI.NotBeginner() is false, but ContainThisType always reads CubeWeight.
    /// </summary>
    public float[] CubeWeight;
    public float[] CubeWeightThree;
    /// <summary>
    /// Cumulative weight table and its total, built on the first GetRandomCubeIndex2 call and
    /// reused afterwards; a total of -1 means the table has not been built yet.
    /// </summary>
    float[] cubeWeightCur = null;
    float cubeWeightTotal = -1f;

    // Data
    public GameObject[][] go_Data;
    /// <summary>
    /// Gem codes indexed [row][column]. During Check a cleared cell holds -1 until the refill, and
    /// a cell holding 10000 is drawn with BanBattle.prefab_UselessPearl and is kept apart from the
    /// modulo colour logic.
    /// </summary>
    public int[][] data;
    /// <summary>
    /// Colour-only copy of data (code % I_AllPearlCount) that SearchPath fills and passes to the
    /// path search, so power-ups do not split colours there.
    /// </summary>
    public int[][] pathData;
    public int from;
    public int to = 7;

    /// <summary>
    /// I_Lie is the column count (x or j) and I_Hang is the row count (y or i). Row 0 is the top
    /// row, and the centre of cell (i, j) sits at transform.position + (j + 0.5, -i - 0.5).
    /// </summary>
    public int I_Lie = 10;
    public int I_Hang = 10;

    public Color gizmosColor = Color.red;
    public bool b_drawGizmos = true;
    public bool b_DrawSeperate = true;

    public GameObject[] prefab_Explode;
    public GameObject[] prefab_Dian;
    public GameObject go_Hp;
    public GameObject[] prefab_Shading;
    /// <summary>
    /// Shading object under the held gem's cell. It is created only with high graphics quality and
    /// is destroyed when the drag ends.
    /// </summary>
    private GameObject go_CurShading = null;

    // Extra
    public GameObject prefab_Number_Power;
    public GameObject prefab_Number_Combo;
    public GameObject prefab_Number_Health;
    public GameObject[] prefab_AttackFX;
    public GameObject[] prefab_SkillAttackFX;

    public GameObject prefab_3DModelBeRecoveredFX;
    public GameObject prefab_2DIconBeRecoveredFX;
    // our pets
    public GameObject go_MyPetStartPos;
    public GameObject go_MyPetStartPos_Six;
    [System.NonSerialized]
    public bool b_IsSix = false;
    public PetManager myPetManager;

    public AttackManager myAttackManager;

    public Camera camera3D;

    public GameObject go_ShakeObject;

    public GameObject go_MaskAll;

    public GameObject prefab_XiaoShou;

    public GamingUI gamingUI;

    public GameObject prefab_EnemyHealthBar;
    public GameObject prefab_OurHealthBar;

    public GameObject prefab_ZhuanZhuFX;

    public GameObject go_EnemyHealthBarPos;

    public GameObject prefab_Text;

    public GameObject go_ShakeOriginPos;
    /// <summary>
    /// Screen-space y values of go_Seperate and go_Seperate2, filled by CalculateSeperate. Update
    /// compares touch heights with them to send a press to the board, to pet info or to enemy
    /// locking.
    /// </summary>
    [System.NonSerialized]
    public float f_SeperateLine = 0f;
    [System.NonSerialized]
    public float f_SepetateLine2 = 0f;
    public GameObject go_Seperate;
    public GameObject go_Seperate2;
    /// <summary>
    /// Anchor for our pet row: the six-pet anchor when b_IsSix is set, moved down by a fixed offset
    /// when the gem board is not in use.
    /// </summary>
    public Vector3 v3_MyPetStartPos
    {
        get
        {
            Vector3 va_Result;
            if (b_IsSix)
            {
                va_Result = go_MyPetStartPos_Six.transform.position;
            }
            else
            {
                va_Result = go_MyPetStartPos.transform.position;
            }
            if (!BanBattle.g_B_UseBall)
            {
                va_Result = va_Result + new Vector3(0f, -1.3397511f, 0f);
            }
            return va_Result;
        }
    }

    
    /// <summary>
    /// Icon spacing that matches the anchor v3_MyPetStartPos picks for the same b_IsSix value.
    /// </summary>
    public float f_PetIconWidth
    {
        get
        {
            if (b_IsSix)
            {
                return F_PetIconWidth_Six;
            }
            else
            {
                return F_PetIconWidth;
            }
        }
    }

    /// <summary>
    /// Called only from Awake, so both lines reflect the camera and screen as they were at scene
    /// start.
    /// </summary>
    void CalculateSeperate()
    {
        f_SeperateLine = Camera.mainCamera.WorldToScreenPoint(go_Seperate.transform.position).y;
        f_SepetateLine2 = Camera.mainCamera.WorldToScreenPoint(go_Seperate2.transform.position).y;
    }
    
    public GameObject prefab_PBMStateView;

    public GameObject go_WarningPos;

    public GameObject prefab_Warning;
    public GameObject prefab_Warning_US;
    
    public GameObject go_AutoBattleManagerPos;

    public GameObject prefab_SkillIcon;

    public GameObject prefab_Connecting;
    public GameObject prefab_ConnectFail;
    /// <summary>
    /// Loads the prefab from Resources on every access; the result is not cached.
    /// </summary>
    public GameObject prefab_EmpireDefend
    {
        get
        {
            return Resources.Load("UnPack/RalsalixEffect/XXX_Rebound") as GameObject;
        }
    }
    public GameObject prefab_EnemyStun
    {
        get
        {
            return Resources.Load("") as GameObject;
        }
    }
    /// <summary>
    /// Instantiates the effect for gift index 0 to 4 and returns the new object. The gift checks
    /// below use 0 for three-type speed, 1 for five-combo attack, 2 for double attack, 3 for
    /// recover and 4 for attack-all. Any other index returns an empty GameObject named Null.
    /// </summary>
    public GameObject GetGiftIconEffect(int index)
    {
        Debug.LogError("GetGiftIconEfftect");
        switch (index)
        {
            case 0:
                Object prefab_Temp1 = Resources.Load("Rare/FX/pbUI_Show_SpeedUp") as GameObject;
                GameObject go_Temp1 = Instantiate(prefab_Temp1) as GameObject;
                return go_Temp1;
            case 1:
                Object prefab_Temp2 = Resources.Load("Rare/FX/pbUI_Show_PowerUp") as GameObject;
                GameObject go_Temp2 = Instantiate(prefab_Temp2) as GameObject;
                return go_Temp2;
            case 2:
                Object prefab_Temp3 = Resources.Load("Rare/FX/pbUI_Show_DoubleKill") as GameObject;
                GameObject go_Temp3 = Instantiate(prefab_Temp3) as GameObject;
                return go_Temp3;
            case 3:
                Object prefab_Temp4 = Resources.Load("Rare/FX/pbUI_Show_ShieldUp") as GameObject;
                GameObject go_Temp4 = Instantiate(prefab_Temp4) as GameObject;
                return go_Temp4;
            case 4:
                Object prefab_Temp5 = Resources.Load("Rare/FX/pbUI_Show_GroupKill") as GameObject;
                GameObject go_Temp5 = Instantiate(prefab_Temp5) as GameObject;
                return go_Temp5;
        }
        return new GameObject("Null");
    }

    public GameObject prefab_Shield;
    public GameObject prefab_ShieldAbsorb;
    public GameObject prefab_LeafDebuff;
    public GameObject prefab_ChargeBuff;
    public GameObject prefab_TauntDebuff;

    public GameObject prefab_Clear;
    public GameObject prefab_GameOver;
    public Vector3 v3_ConnectPos;

    public GameObject prefab_BattleWaveAlert;

    public GameObject prefab_HongKuang;
    /// <summary>
    /// Live red-frame effect created by HurtEffect. While it still exists, HurtEffect neither
    /// shakes the camera again nor creates another frame.
    /// </summary>
    GameObject go_HongKuang;

    public GameObject prefab_WinFirework;

    public GameObject prefab_SkillAttack;
    public GameObject prefab_BaoJi;

    public GameObject[] prefab_GiftIconEffect;

    public Curve numberMoveCurve;
    public Curve numberMoveDownCurve;
    public GameObject go_GemBGPos;


    public GameObject prefab_ComboText;
    GameObject go_ComboText = null;

    public GameObject go_AutoButtonCollider;
    public GameObject prefab_BanBattleHelp;
    #endregion


    #region PrivateVariables
    [System.NonSerialized]
    public int i_stageIndex = -1;
    /// <summary>
    /// Current phase. It starts at Ready, where Update ignores the board until SetState moves it
    /// on, and SetState stores the new value only after running its entry work.
    /// </summary>
    State _myState = State.Ready;
    /// <summary>
    /// True while a press that began on a board cell is held. Only then do pointer moves and
    /// release act on go_Control.
    /// </summary>
    bool b_Active = false;
    /// <summary>
    /// Update runs its per-state logic only when this is zero or below. Otherwise it subtracts
    /// scaled Time.deltaTime, and this is how the Check and Combo steps are paced.
    /// </summary>
    float f_WaitingTime = 0f;
    /// <summary>
    /// Camera-to-board distance, used as the z argument of ScreenToWorldPoint so that screen
    /// touches land on the board plane.
    /// </summary>
    float f_DistanceToCamera = 0f;

    /// <summary>
    /// Board cell under the held gem. It moves with every swap made during a drag, and the gem
    /// returns to this cell when released.
    /// </summary>
    int cur_X;
    int cur_Y;
    /// <summary>
    /// Gem object currently held. Release sets it to null in both the normal and the halt path.
    /// </summary>
    GameObject go_Control;

    /// <summary>
    /// Set once the pointer leaves the starting cell. While set, it drives the drag timer, keeps
    /// the idle timers reset and suppresses the shine and the hint search.
    /// </summary>
    bool b_InDrag = false;
    /// <summary>
    /// Result of JuetCheck after a refill: true sends the board through another Check cascade,
    /// false moves on to Combo.
    /// </summary>
    bool b_NeedNextCheck = false;

    [System.NonSerialized]
    public bool _firstStateInput;

    /// <summary>
    /// Number of groups removed since the last drag ended. It names each Combo object, picks the
    /// sound step and feeds the gift combo check, and SomeThingInTheEnd resets it.
    /// </summary>
    int i_ComboCount = 0;
    /// <summary>
    /// Matched groups produced by Check. Update removes them from the front, one per wait step.
    /// </summary>
    List<DisappearInfo> list_Disappear;

    /// <summary>
    /// Real seconds the current drag has lasted. SomeThingInTheEnd resets it, and the halt path
    /// leaves it unchanged.
    /// </summary>
    float f_DragTime = 0f;
    /// <summary>
    /// Normal gem scale, read from prefab_Cubes[0]; the held gem is scaled up from this and
    /// restored to it on release.
    /// </summary>
    Vector3 v3_CubeStartScale;

    /// <summary>
    /// Countdown hand and its fill bar. They are created once the drag passes the warning time and
    /// removed by DestroyXiaoShou.
    /// </summary>
    GameObject go_XiaoShou = null;
    UIFilledSprite filledSprite_XiaoShouBar = null;
    float f_IconHelp_offsetX = 0.035f;
    float f_IconHelp_OffsetX;
    float f_IconHelp_SizeX = 1f;
    float f_IconHelp_SizeY = 0.9f;

    /// <summary>
    /// Idle timers. The shine fires when Time.time passes f_NoTouchStartTime + f_CurGuangTime, and
    /// the XQ pair does the same for the hint search. Dragging keeps both start times at the
    /// current time.
    /// </summary>
    float f_NoTouchStartTime = 0f;
    float f_CurGuangTime = 0f;
    Camera3DChecker camera3DChecker;

    float f_XQNoTouchStartTime = 0f;
    float f_XQCurGuangTime = 0f;

    /// <summary>
    /// Re-armed on each entry to Input in ball mode and cleared at the end of SearchPath, so the
    /// hint search runs at most once per Input phase.
    /// </summary>
    public bool XQSearchpathFlag = true;

    //记录前一次配色
    [System.NonSerialized]
    public int[] i_PriviousPearList = null;

    /// <summary>
    /// Realtime stamp of the previous Update. The difference drives the drag timer, so
    /// Time.timeScale does not change the drag window.
    /// </summary>
    float f_LastRecordTime;
    int cur_Focus = -1;
    /// <summary>
    /// False when Input.multiTouchEnabled is set. Board picking and dragging then read
    /// Input.touches[0] instead of the mouse position.
    /// </summary>
    bool b_OnPc = true;
    /// <summary>
    /// Pets already shown by CloseUpAPet since the last entry to Connecting, so each one is shown
    /// at most once per turn.
    /// </summary>
    List<int> list_CloseUpPet = new List<int>();
    int _usePetIndex = -1;
    Vector3 v3_FireworksPos = new Vector3(-0.2311291f, 0.4722493f, -5.981187f);
    BanBattleHelp _myBanBattleHelp;
    /// <summary>
    /// Cells of the suggested drag path, stored as (row, column) in Int2.x and Int2.y.
    /// view_list_path holds the line, arrow and hand objects drawn for it.
    /// </summary>
    List<Int2> list_path = new List<Int2>();
    List<GameObject> view_list_path = new List<GameObject>();
    #endregion
    public StageData lastStageData;
    public static Mode mode = Mode.PVE;

    private int i_TechBattle = -1;

    public void BoardPosUpdate()
    {
    }

    #region properties
    /// <summary>
    /// Returns true in every case, so Awake's PVE branch builds and initialises a PvpManager rather
    /// than a PveManager.
    /// </summary>
    public bool b_IsTechBattle
    {
        get
        {
            return true;
        }
    }


    private bool b_Dragged = false;
    public GameObject prefab_Fireworks;

    /// <summary>
    /// Drag limit in seconds: 5, plus the gift bonus, plus F_ExtraPearlTime, which SetState
    /// refreshes from BanBattle.getAddPearlTime when Input is entered from another state.
    /// </summary>
    public static float f_DragTimeLimited
    {
        get
        {
            return 5f + GiftBattle.getIncreasedPearlTime() + F_ExtraPearlTime;
        }
    }
    static float F_ExtraPearlTime = 0f;
    /// <summary>
    /// Warning time in seconds: 3 plus the gift bonus, without F_ExtraPearlTime, so the countdown
    /// window after the warning is 2 s plus that extra time.
    /// </summary>
    public static float f_DragTimeWarning
    {
        get
        {
            return 3f + GiftBattle.getIncreasedPearlTime();
        }
    }
    /// <summary>
    /// Fetched through PrefabLoader on every access, with nothing kept between calls.
    /// </summary>
    public GameObject prefab_Icon
    {
        get
        {
            return PrefabLoader.getPrefab("Pack/Ban/PetIconOrigin", LoadType.GAMEOBJECT) as GameObject;
        }
    }
    #endregion

    #region Enter

    /// <summary>
    /// Runs before Start. It publishes St_Self, sets frame rate and time scale, detects touch
    /// input, measures the separator lines and creates the battle manager for the current mode.
    /// </summary>
    void Awake()
    {
        St_Self = this;
        BanBattle.MyAwake();
        myBanFitScreen.Init();
        // Caps the frame rate at 60 and seeds f_LastRecordTime, which the first Update uses for
        // its realtime delta.
        Application.targetFrameRate = 60;
        f_LastRecordTime = Time.realtimeSinceStartup;

        // The stored speed setting decides whether the battle starts at time scale 1.45 or 1.
        if (BanGameData.b_BattleAddSpeedEnable)
        {
            EnableAddSpeed();
        }
        else
        {
            DisableAddSpeed();
        }

        // Clears the wave-alert history so every wave of the new scene can show its alert once.
        list_ShowedWaveIndex.Clear();
        if (Input.multiTouchEnabled)
        {
            b_OnPc = false;
        }
        else
        {
            b_OnPc = true;
        }
        CalculateSeperate();

        // PVP and PVEVirtual only instantiate their manager here, while both PVE branches also
        // call Init on the new manager.
        if (mode == Mode.PVP)
        {
            myPvpManager = (Instantiate(prefab_PvpManager, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<PvpManager>();
        }
        else if (mode == Mode.PVEVirtual)
        {
            myPveManagerVirtual = (Instantiate(prefab_PveManagerVirtual, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<PveManagerVirtual>();
        }
        else if (mode == Mode.PVE)
        {
            if (b_IsTechBattle)
            {
                myPvpManager = (Instantiate(prefab_PvpManager, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<PvpManager>();
                myPvpManager.Init();
            }
            else
            {
                myPveManager = (Instantiate(prefab_PveManager, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<PveManager>();
                myPveManager.Init();
            }
        }
        BanBattle.FirstFloorReset();

        // Empties the static enemy view list left over from an earlier battle before this one
        // fills it.
        if (PBMStateView.list_Enemy.Count > 0)
        {
            PBMStateView.list_Enemy.Clear();
        }
    }
    #endregion

    #region FuncDefine


    #region Util
    /// <summary>
    /// True when the colour has a positive spawn weight in CubeWeight. GetRandomCubeIndex uses it
    /// before favouring the highest-attack colour.
    /// </summary>
    public bool ContainThisType(int type)
    {
        return CubeWeight[type] > 0;
    }
    private int i_HeightestType = 0;
    /// <summary>
    /// Caches the highest attack attribute, converted through BanTools.TypeConvert into a colour
    /// index, for GetRandomCubeIndex to favour.
    /// </summary>
    public void UpdateHighestAttack()
    {
        Property_Type temp = BanBattle.getHighestAttack();
        int type = (int)temp;
        BanTools.TypeConvert(ref type);
        i_HeightestType = type;
    }
    /// <summary>
    /// Turns off emission on each particle system after time seconds, using a coroutine. A null
    /// array is ignored and null entries are skipped.
    /// </summary>
    public void DisableParticleSystem(ParticleSystem[] particleSystems, float time)
    {
        if (particleSystems != null)
        {
            StartCoroutine(DiableParticleSystem(particleSystems, time));
        }
    }
    IEnumerator DiableParticleSystem(ParticleSystem[] particleSystems, float time)
    {
        yield return new WaitForSeconds(time);
        foreach (var aP in particleSystems)
        {
            if (aP != null)
            {
                aP.enableEmission = false;
            }
        }
    }
    /// <summary>
    /// Weighted random colour. The first call builds running totals, for example weights {1, 2, 1}
    /// become {1, 3, 4} with total 4, and the choice of CubeWeight or CubeWeightThree is fixed at
    /// that call. Each call then draws r in [0, total] and returns the first index whose running
    /// total is at least r, so r = 2.5 returns 1.
    /// </summary>
    private int GetRandomCubeIndex2()
    {
        if (cubeWeightTotal == -1)
        {
            cubeWeightTotal = 0f;
            cubeWeightCur = new float[CubeWeight.Length];
            //For Guide
            if (GamingUI.NotBeginner())
            {
                for (int i = 0; i < cubeWeightCur.Length; i++)
                {
                    cubeWeightTotal += CubeWeight[i];
                    cubeWeightCur[i] = cubeWeightTotal;
                }
            }
            else 
            {
                for (int i = 0; i < cubeWeightCur.Length; i++)
                {
                    cubeWeightTotal += CubeWeightThree[i];
                    cubeWeightCur[i] = cubeWeightTotal;
                }
            }
        }
        // The float overload of Random.Range can return the upper bound itself, which then matches
        // the last non-empty running total.
        float randomNum = UnityEngine.Random.Range(0, cubeWeightTotal);
        for (int i = 0; i < cubeWeightCur.Length; i++)
        {
            if (randomNum <= cubeWeightCur[i])
            {
                return i;
            }
        }
        Debug.LogError("Can not come here you must be wrong");
        return -1;//Never come true
    }

    /// <summary>
    /// Refill colour chooser. When the cached highest-attack colour has spawn weight and
    /// BanTools.MoreCombo agrees for the player's level, that colour is returned directly;
    /// otherwise the weighted draw is used.
    /// </summary>
    private int GetRandomCubeIndex()
    {
        //增加玩家配色来源
        bool contain = St_Self.ContainThisType(i_HeightestType);
        if (contain)
        {
            if (BanTools.MoreCombo(onApplicationLaunched.playerController.ur_level))
            {
                return i_HeightestType;
            }
            else
            {
                return GetRandomCubeIndex2();
            }
        }
        else
        {
            return GetRandomCubeIndex2();
        }
    }

    /// <summary>
    /// Registers every non-null texture in textures_NeedRelease with EmptyLoad.AddReleaseTexture.
    /// Null arrays and null entries are skipped.
    /// </summary>
    void ReleaseExtraTextures()
    {
        //release textures;
        if (material_NeedRelease != null)
        {
            for (int i = 0; i < material_NeedRelease.Length; i++)
            {
                if (material_NeedRelease[i] != null && material_NeedRelease[i].mainTexture != null)
                {

                    material_NeedRelease[i].mainTexture = material_NeedRelease[i].mainTexture;
                }
            }
        }
        //release textures
        if (textures_NeedRelease != null)
        {
            for (int i = 0; i < textures_NeedRelease.Length; i++)
            {
                if (textures_NeedRelease[i] != null)
                {

                    textures_NeedRelease[i] = textures_NeedRelease[i];
                }
            }
        }
        //释放左右边框
        if (textures_NeedRelease != null)
        {
            foreach (Texture2D t in textures_NeedRelease)
            {
                if (t != null)
                {
                    EmptyLoad.AddReleaseTexture(t);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Runs after Awake. In ball mode it builds the three [row][column] arrays and one gem object
    /// per cell. It then sets up the attack manager, the idle timers, the camera checker and the
    /// gift factors.
    /// </summary>
    void Start()
    {
        // In PVP the auto-battle button and its collider are hidden for the whole battle.
        if (BanBattle.pvp_Key)
        {
            GamingUI.St_Self.autoButtonSprite.gameObject.SetActive(false);
            go_AutoButtonCollider.SetActive(false);
        }
        ReleaseExtraTextures();
        cur_Focus = -1;
        // Board-to-camera z distance used when converting screen touches to world points.
        f_DistanceToCamera = this.transform.position.z - Camera.mainCamera.transform.position.z;

        if (BanBattle.g_B_UseBall)
        {
            data = new int[I_Hang][];
            for (int i = 0; i < I_Hang; i++)
            {
                data[i] = new int[I_Lie];
            }
            go_Data = new GameObject[I_Hang][];
            for (int i = 0; i < I_Hang; i++)
            {
                go_Data[i] = new GameObject[I_Lie];
            }
            pathData = new int[I_Hang][];
            for (int i = 0; i < I_Hang; i++)
            {
                pathData[i] = new int[I_Lie];
            }
            // All colours count as useful for the hint search until the first entry to Input
            // narrows the set to our pets' attributes.
            b_UsefulPearls = new bool[I_AllPearlCount];
            for (int i = 0; i < I_AllPearlCount; i++)
            {
                b_UsefulPearls[i] = true;
            }
            // With no saved board, each cell is drawn by weight and redrawn until it does not form
            // three in a column with the two cells above or three in a row with the two to its
            // left. j only advances on acceptance, so the opening board has no ready-made match.
            if (i_PriviousPearList == null)
            {
                for (int i = 0; i < I_Hang; i++)
                {
                    int j = 0;
                    while (j < I_Lie)
                    {
                        data[i][j] = GetRandomCubeIndex2();
                        if (i - 2 >= 0 && data[i][j] == data[i - 1][j] && data[i][j] == data[i - 2][j])
                        {

                        }
                        else if (j - 2 >= 0 && data[i][j] == data[i][j - 1] && data[i][j] == data[i][j - 2])
                        {

                        }
                        else
                        {
                            ++j;
                        }
                    }
                }
            }
            else
            {
                // Restores a saved board stored row-major at index i * I_Lie + j, the same layout
                // GetData returns, then clears it so the next Start draws a fresh board.
                for (int i = 0; i < I_Hang; i++)
                {
                    for (int j = 0; j < I_Lie; j++)
                    {
                        data[i][j] = i_PriviousPearList[i * I_Lie + j];
                    }
                }
                i_PriviousPearList = null;
            }
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    // Cells holding 10000 get the useless-pearl prefab; other codes get the prefab
                    // of their colour.
                    if (data[i][j] == 10000)
                    {
                        go_Data[i][j] = BanNGUITool.CreateObj(BanBattle.prefab_UselessPearl, go_MainPanel.transform);
                    }
                    else
                    {
                        go_Data[i][j] = BanNGUITool.CreateObj(prefab_Cubes[data[i][j] % I_AllPearlCount], go_MainPanel.transform);
                    }
                    // Each gem is placed at its cell centre, converted to the panel's z by
                    // BanNGUITool.EqualPanelZ.
                    go_Data[i][j].transform.position = BanNGUITool.EqualPanelZ(this.transform.position + new Vector3(j + 0.5f, -i - 0.5f, 0f), go_MainPanel.transform);
                    // Powered codes (colour plus I_AllPearlCount) also get the power-up child at
                    // V3_PowerUpOffset.
                    if (data[i][j] != 10000 && data[i][j] / I_AllPearlCount >= 1)
                    {
                        GameObject go_Temp = EmptyLoad.CreateObj(prefab_PowerUp[data[i][j] % I_AllPearlCount]);
                        go_Temp.transform.parent = go_Data[i][j].transform;
                        go_Temp.transform.localPosition = V3_PowerUpOffset;
                    }
                }
            }
        }
        list_Disappear = new List<DisappearInfo>();
        // Release and drag-end code restore the held gem to this scale.
        v3_CubeStartScale = prefab_Cubes[0].transform.localScale;
        myAttackManager = new AttackManager();
        myAttackManager.Init();
        // The idle timers start counting from scene start, with random intervals drawn from their
        // bounds.
        f_NoTouchStartTime = Time.time;
        f_CurGuangTime = Random.Range(F_ShanGuangMinTime, F_ShanGuangMaxTime);
        f_XQNoTouchStartTime = Time.time;
        f_XQCurGuangTime = Random.Range(F_XQMinTime, F_XQMaxTime);
        camera3DChecker = new Camera3DChecker(camera3D);

        // Sets every gem to alpha TargetAltha2, so the board stays dimmed until SetState(Input)
        // brightens it. This loop needs every cell filled and only runs in ball mode.
        SetGemColor(new Color(1f, 1f, 1f, TargetAltha2));

        // Polls CheckCamera every F_DropDelayTime seconds, starting 0.01 s after Start.
        InvokeRepeating("CheckCamera", 0.01f, F_DropDelayTime);

        // Gift strengths come from GiftBattle once per battle and replace the default values of
        // the gift fields.
        SetGiftEffect(GiftBattle.getIncSpeedFactor(), GiftBattle.getIncAttackFactorByCombo(), GiftBattle.getSecondAttackFactor() > 0, GiftBattle.getReduceDamageFactor(),GiftBattle.castBigArea());
    }
    /// <summary>
    /// When camera3DChecker.Check returns true, enemy view positions are refreshed, and in PVP the
    /// guide cube is updated while the guide is on and its cube exists.
    /// </summary>
    void CheckCamera()
    {
        if (camera3DChecker.Check())
        {
            PBMStateView.UpdateEnemyPos();
            if (BanBattle.pvp_Key)
            {
                if (BanPvpBattle.Instance.banPvpBegin.b_GUIDE_Enable && BanPvpBattle.Instance.banPvpBegin.go_TempCube != null)
                {
                    BanPvpBattle.Instance.banPvpBegin.UpdateTempCube();
                }
            }
        }
    }
    /// <summary>
    /// Calls Gem.Func on every gem with an argument of (i * 0.55 + j) * 0.08. The value grows
    /// across columns and rows; for example, row 2, column 3 gets (1.1 + 3) * 0.08 = 0.328.
    /// </summary>
    void ShanGuang()
    {
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                if (go_Data[i][j] != null)
                {
                    Gem aGem = go_Data[i][j].GetComponent<Gem>();
                    aGem.Func((i * 0.55f + j) * 0.08f);
                }
            }
        }
    }
    /// <summary>
    /// Converts gems of type from into type to, after both pass through BanTools.TypeConvert, and
    /// does nothing when the gem board is off. A negative count converts every matching cell. Any
    /// other count converts that many cells of the from colour, preferring those with the most
    /// neighbours.
    /// </summary>
    public void ZhuanZhu(int from, int to, int count = -1, bool powerUp = false)
    {
        if (BanBattle.g_B_UseBall == false)
        {
            return;
        }
        BanTools.TypeConvert(ref from);
        BanTools.TypeConvert(ref to);
        if (count < 0)
        {
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    // && binds tighter than ||. A coloured cell matches when its colour equals
                    // from, and a 10000 cell matches only when from is 10000.
                    if (data[i][j] != 10000 && data[i][j] % I_AllPearlCount == from || data[i][j] == 10000 && from == 10000)
                    {
                        Vector3 tempPos = go_Data[i][j].transform.position;
                        BanNGUITool.CreateObj(prefab_ZhuanZhuFX, tempPos + Vector3.back * 0.1f, Quaternion.identity, go_MainPanel.transform);
                        Destroy(go_Data[i][j].gameObject);
                        if (to == 10000)
                        {
                            go_Data[i][j] = BanNGUITool.CreateObj(BanBattle.prefab_UselessPearl, go_MainPanel.transform);
                        }
                        else
                        {
                            go_Data[i][j] = BanNGUITool.CreateObj(prefab_Cubes[to], go_MainPanel.transform);
                        }
                        go_Data[i][j].transform.position = BanNGUITool.EqualPanelZ(tempPos, go_MainPanel.transform);
                        // Writing the plain to value drops any earlier power-up. powerUp then
                        // re-adds I_AllPearlCount and attaches a power-up child.
                        data[i][j] = to;
                        if (powerUp)
                        {
                            data[i][j] += I_AllPearlCount;
                            GameObject go_Temp = EmptyLoad.CreateObj(prefab_PowerUp[to]);
                            go_Temp.transform.parent = go_Data[i][j].transform;
                            go_Temp.transform.localPosition = V3_PowerUpOffset;
                        }
                    }
                }
            }
        }
        else
        {
            // Collects the cells of colour from and lets each TileInfoNeighbour count its
            // neighbours against data. It then sorts them by that count from high to low with a
            // pairwise swap sort.
            List<TileInfoNeighbour> tempList = new List<TileInfoNeighbour>();
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    if (data[i][j] != 10000 && data[i][j] % I_AllPearlCount == from)
                    {
                        tempList.Add(new TileInfoNeighbour(j, i));
                    }
                }
            }
            foreach (TileInfoNeighbour aTIN in tempList)
            {
                aTIN.CalculateNeighbour(data);
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                for (int j = i + 1; j < tempList.Count; j++)
                {
                    if (tempList[i].neighbourCount < tempList[j].neighbourCount)
                    {
                        TileInfoNeighbour aT = tempList[i];
                        tempList[i] = tempList[j];
                        tempList[j] = aT;
                    }
                }
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                // The pre-decrement converts exactly count cells, or fewer if there are fewer
                // candidates. With count 2 and neighbour counts 3, 2 and 1, the cells with 3 and 2
                // are converted.
                if ((--count) >= 0)
                {
                    TileInfoNeighbour aT = tempList[i];
                    Vector3 tempPos = go_Data[aT.y][aT.x].transform.position;
                    EmptyLoad.CreateObj(prefab_ZhuanZhuFX, tempPos + Vector3.back * 0.1f, Quaternion.identity);
                    Destroy(go_Data[aT.y][aT.x].gameObject);
                    go_Data[aT.y][aT.x] = BanNGUITool.CreateObj(prefab_Cubes[to], tempPos, Quaternion.identity, go_MainPanel.transform);
                    data[aT.y][aT.x] = to;
                }
            }
        }
    }
    /// <summary>
    /// Rerolls every cell to a random entry of destList, with an effect at the old spot. The codes
    /// written are plain values, so power-ups are dropped. A null or empty list only logs a
    /// warning.
    /// </summary>
    public void RefreshPearl(int[] destList)
    {
        if (destList == null || destList.Length == 0)
        {
            Debug.LogWarning("RefreshPearl but effect.skill id null or empty!!!!");
            return;
        }
        // TypeConvert rewrites destList in place, so the caller's array holds the converted values
        // afterwards.
        for (int i = 0; i < destList.Length; i++)
        {
            BanTools.TypeConvert(ref destList[i]);
        }
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                Vector3 tempPos = go_Data[i][j].transform.position;
                BanNGUITool.CreateObj(prefab_ZhuanZhuFX, tempPos + Vector3.back * 0.1f, Quaternion.identity, go_MainPanel.transform);
                Destroy(go_Data[i][j].gameObject);
                int tempRadom = destList[UnityEngine.Random.Range(0, destList.Length)];
                if (tempRadom == 10000)
                {
                    go_Data[i][j] = BanNGUITool.CreateObj(BanBattle.prefab_UselessPearl, go_MainPanel.transform);
                }
                else
                {
                    go_Data[i][j] = BanNGUITool.CreateObj(prefab_Cubes[tempRadom], go_MainPanel.transform);
                }
                go_Data[i][j].transform.position = BanNGUITool.EqualPanelZ(tempPos, go_MainPanel.transform);
                data[i][j] = tempRadom;
            }
        }
    }
    /// <summary>
    /// Colour-aware membership test: a coloured target matches an entry equal to its colour modulo
    /// I_AllPearlCount, and 10000 matches only 10000.
    /// </summary>
    bool ZhuanZhuHave(int[] arr, int target)
    {
        foreach (int num in arr)
        {
            if (target != 10000 && target % I_AllPearlCount == num || target == 10000 && num == 10000)
            {
                return true;
            }
        }
        return false;
    }
    int ZhuanZhuRandom(int[] arr)
    {
        int random = UnityEngine.Random.Range(0, arr.Length);
        return arr[random];
    }
    /// <summary>
    /// Array form of ZhuanZhu. It copies both arrays before converting them, so unlike RefreshPearl
    /// the caller's arrays stay unchanged.
    /// </summary>
    public void ZhuanZhu(int[] _from, int[] _to)
    {
        int[] from = new int[_from.Length];
        for (int i = 0; i < _from.Length; i++)
        {
            from[i] = _from[i];
        }
        int[] to = new int[_to.Length];
        for (int i = 0; i < to.Length; i++)
        {
            to[i] = _to[i];
        }
        for (int i = 0; i < from.Length; i++)
        {
            BanTools.TypeConvert(ref from[i]);
        }
        for (int i = 0; i < to.Length; i++)
        {
            BanTools.TypeConvert(ref to[i]);
        }

        int count = -1;
        bool bo_Flag = false;
        if (count < 0)
        {
            // Every cell whose colour is in from is replaced by a randomly chosen entry of to,
            // with an effect at its old position and the new code written to data.
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    if (ZhuanZhuHave(from, data[i][j]))
                    {
                        Vector3 tempPos = go_Data[i][j].transform.position;
                        BanNGUITool.CreateObj(prefab_ZhuanZhuFX, tempPos + Vector3.back * 0.1f, Quaternion.identity, go_MainPanel.transform);
                        Destroy(go_Data[i][j].gameObject);
                        int tempRadom = ZhuanZhuRandom(to);
                        if (tempRadom == 10000)
                        {
                            go_Data[i][j] = BanNGUITool.CreateObj(BanBattle.prefab_UselessPearl, go_MainPanel.transform);
                        }
                        else
                        {
                            go_Data[i][j] = BanNGUITool.CreateObj(prefab_Cubes[tempRadom], go_MainPanel.transform);
                        }
                        go_Data[i][j].transform.position = BanNGUITool.EqualPanelZ(tempPos, go_MainPanel.transform);
                        data[i][j] = tempRadom;
                        if (bo_Flag)
                        {
                            data[i][j] += I_AllPearlCount;
                            GameObject go_Temp = EmptyLoad.CreateObj(prefab_PowerUp[tempRadom]);
                            go_Temp.transform.parent = go_Data[i][j].transform;
                            go_Temp.transform.localPosition = V3_PowerUpOffset;
                        }
                    }
                }
            }
        }
        else
        {
            List<TileInfoNeighbour> tempList = new List<TileInfoNeighbour>();
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    if (data[i][j] != 10000 && data[i][j] % I_AllPearlCount == this.from)
                    {
                        tempList.Add(new TileInfoNeighbour(j, i));
                    }
                }
            }
            foreach (TileInfoNeighbour aTIN in tempList)
            {
                aTIN.CalculateNeighbour(data);
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                for (int j = i + 1; j < tempList.Count; j++)
                {
                    if (tempList[i].neighbourCount < tempList[j].neighbourCount)
                    {
                        TileInfoNeighbour aT = tempList[i];
                        tempList[i] = tempList[j];
                        tempList[j] = aT;
                    }
                }
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                if ((--count) >= 0)
                {
                    TileInfoNeighbour aT = tempList[i];
                    Vector3 tempPos = go_Data[aT.y][aT.x].transform.position;
                    EmptyLoad.CreateObj(prefab_ZhuanZhuFX, tempPos + Vector3.back * 0.1f, Quaternion.identity);
                    Destroy(go_Data[aT.y][aT.x].gameObject);
                    go_Data[aT.y][aT.x] = BanNGUITool.CreateObj(prefab_Cubes[this.to], tempPos, Quaternion.identity, go_MainPanel.transform);
                    data[aT.y][aT.x] = this.to;
                }
            }
        }
    }
    /// <summary>
    /// Created on first read by language: Japanese and English each instantiate their own help
    /// prefab, and any other language leaves it null. SetState(Input) fills the null case with the
    /// English prefab. Reading it in Update can therefore instantiate the prefab.
    /// </summary>
    public BanBattleHelp myBanBattleHelp
    {
        get
        {
            if (_myBanBattleHelp == null)
            {
                if (PlayerPrefs.GetString("Language") == "Japanese")
                {
                    Debug.LogError("WOWOWO   Japaneseababaebebaebaebbraerbeabebaebfdbdbfdesbsbbaebeab");
                    _myBanBattleHelp = (Instantiate(PrefabLoader.getPrefab("Pack/Ban/BanBattleHelp_JP", LoadType.GAMEOBJECT)) as GameObject).GetComponent<BanBattleHelp>();
                }
                else if (PlayerPrefs.GetString("Language") == "English")
                {
                    Object prefab = Resources.Load("Prefabs/BanBattleHelp_US") as GameObject;
                    GameObject go_Temp = Instantiate(prefab) as GameObject;
                    _myBanBattleHelp = go_Temp.GetComponent<BanBattleHelp>();
                }
            }
            return _myBanBattleHelp;
        }
        set
        {
            _myBanBattleHelp = value;
        }
    }
    /// <summary>
    /// Configures the shared BanHelpTool with this class's stored icon offsets and sizes at a fixed
    /// z of -5, then points it at the icon of the pet with the given index.
    /// </summary>
    public void SetIconTarget(int pveIndex)
    {
        BanHelpTool.Instance.SetLayer(8);
        BanHelpTool.Instance.f_Xoffset = f_IconHelp_offsetX;
        BanHelpTool.Instance.f_Yoffset = f_IconHelp_OffsetX;
        BanHelpTool.Instance.f_XScale = f_IconHelp_SizeX;
        BanHelpTool.Instance.f_YScale = f_IconHelp_SizeY;
        BanHelpTool.Instance.f_Zoffset = -5f;
        BanHelpTool.Instance.SetTarget(myPetManager.GetBattleModelUsePvpIndex(pveIndex).go_Icon, false);
    }
    /// <summary>
    /// Plays a pet's skill close-up only when graphics quality is on. It returns false in that case
    /// or when the pet was already shown this turn, and true otherwise, even if the model was not
    /// found. In ball mode every pet gets the BanSkillAttack banner; otherwise only our pets do,
    /// and others get BanYYNeed with a 1.3 s skill delay.
    /// </summary>
    public bool CloseUpAPet(int pveIndex, int skillID = -10000)
    {
        if (BanGameData.b_GraphicQuality)
        {
            if (list_CloseUpPet.Contains(pveIndex))
            {
                return false;
            }
            PetBattleModel aModel = St_Self.myPetManager.GetBattleModelUsePvpIndex(pveIndex);
            if (aModel != null)
            {
                bool b_ShowSkillAttack;
                if (BanBattle.g_B_UseBall)
                {
                    b_ShowSkillAttack = true;
                }
                else
                {
                    b_ShowSkillAttack = myPetManager.IsOurPet(pveIndex);
                }
                if (b_ShowSkillAttack)
                {
                    BanSkillAttack aSkillAttack = BanSkillAttack.Instance;
                    aSkillAttack.b_IsOurPet = myPetManager.IsOurPet(pveIndex);
                    aSkillAttack.SetID(aModel.petNumber);
                    aModel.UpdateSkillName();
                    // The default skillID makes the banner show the pet's own skill name; any
                    // other id is looked up through SkillController.
                    if (skillID == -10000)
                    {
                        aSkillAttack.SetSkill(aModel.petSkillname);
                    }
                    else
                    {
                        string skillName = SkillController.getInstance().getSkillName(skillID);
                        aSkillAttack.SetSkill(skillName);
                    }
                }
                else
                {
                    BanYYNeed aYYNeed = BanYYNeed.Instance;
                    aModel.UpdateSkillName();
                    PlayAnim_FX aPlayAnimFX = aModel.myPlayAnim_FX;
                    aYYNeed.Set(aPlayAnimFX.leftPos_Alter, aPlayAnimFX.rightPos_Alter, aModel.petSkillname);
                    aPlayAnimFX.SkillDelay(1.3f);
                }
                list_CloseUpPet.Add(pveIndex);
            }
            else
            {
                Debug.LogError(pveIndex + "  can not found");
            }
            return true;
        }
        return false;
    }
    public State GetState()
    {
        return _myState;
    }

    /// <summary>
    /// targetAltha1 is the full-brightness alpha and TargetAltha2 the dimmed one. curTargetAltha
    /// remembers the last target, so refilled gems fade in to the current brightness.
    /// </summary>
    float targetAltha1 = 1;
    float TargetAltha2 = 0.5f;
    float curTargetAltha = 1;

    /// <summary>
    /// In ball mode the red frame appears only when a unit died or the current wave is the last;
    /// without the ball board every call qualifies. The camera shakes for 0.2 s and the frame's z
    /// scale is multiplied by BanFitScreen.GetScale2.
    /// </summary>
    public void HurtEffect(bool dieOccur)
    {
        bool flag;
        if(BanBattle.g_B_UseBall)
        {
            DungeonsInformation dungeons = BanBattle.getCurDungeonsInfo();
            flag = dungeons.totalWave == dungeons.curWave;
        }
        else
        {
            flag = true;
        }
        if (dieOccur || flag)         
        {
            // Unity's == null is also true after the frame object has been destroyed, so a new
            // frame can appear once the old one is gone.
            if (go_HongKuang == null)
            {
                MiniItween.Shake(Camera.mainCamera.gameObject, new Vector3(0.08f, 0.08f), 0.2f, MiniItween.EasingType.Normal, new Vector3(0f, 0f, -10f));
                go_HongKuang = EmptyLoad.CreateObj(prefab_HongKuang);
                Vector3 tempScale = go_HongKuang.transform.localScale;
                tempScale.z *= BanFitScreen.Instance.GetScale2();
                go_HongKuang.transform.localScale = tempScale;
            }
        }
    }
    /// <summary>
    /// Sets the sprite colour of every gem. It only runs in ball mode and needs a gem object in
    /// every cell.
    /// </summary>
    void SetGemColor(Color color)
    {
        if (BanBattle.g_B_UseBall)
        {
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    go_Data[i][j].GetComponent<UISprite>().color = color;
                }
            }
        }
    }

    /// <summary>
    /// Dims the board to alpha TargetAltha2 over 0.3 s. It also pins any TweenColor on a gem to the
    /// dim colour so that a running colour tween does not restore full alpha.
    /// </summary>
    void ShowBattleMask()
    {
        curTargetAltha = TargetAltha2;
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                if (go_Data[i][j] != null)
                {
                    TweenColor tc = go_Data[i][j].GetComponent<TweenColor>();

                    if (tc != null)
                    {
                        tc.from = new Color(1f, 1f, 1f, curTargetAltha);
                        tc.to = new Color(1f, 1f, 1f, curTargetAltha);
                    }
                    TweenAlpha.Begin(go_Data[i][j], 0.3f, curTargetAltha);
                }
            }
        }
    }
    /// <summary>
    /// Brightens every gem back to alpha targetAltha1 over 0.3 s, and sets curTargetAltha so that
    /// later refills match.
    /// </summary>
    void HideBattleMask()
    {
        curTargetAltha = targetAltha1;
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                if (go_Data[i][j] != null)
                {
                    TweenAlpha.Begin(go_Data[i][j], 0.3f, curTargetAltha);
                }
            }
        }
    }
    /// <summary>
    /// Changes phase and runs its entry work. It uses the previous state for exit work, and the new
    /// state is stored only at the end.
    /// </summary>
    public void SetState(State state)
    {
        State preState = _myState;
        // Win is terminal: once reached, every later SetState call returns without changing
        // anything.
        switch (preState)
        {
            case State.Win:
                return;
            case State.Lose:
                break;
        }
        switch (preState)
        {
            // Leaving Input for any state except Menu removes the drawn hint path and clears both
            // path lists.
            case State.Input:
                if (state != State.Menu)
                {
                    if (list_path != null)
                    {
                        if (list_path.Count > 0)
                        {
                            ClearPathLine();
                            list_path.Clear();
                            view_list_path.Clear();
                        }
                    }
                }
                break;
        }
        switch (state)
        {
            // Start of a resolving turn: close-up history cleared, board dimmed, menu disabled and
            // the gift counters reset, so each gift can appear once per turn.
            case State.Connecting:
                {
                    list_CloseUpPet.Clear();
                    if (BanBattle.g_B_UseBall)
                    {
                        ShowBattleMask();
                    }
                    GamingUI.St_Self.DisableMenuButton();
                    GamingUI.St_Self.EnableAutoButton();

                    InitGiftEffect();
                }
                break;
            case State.Combo:
                BanComboInspire.Instance.DisableCombo();
                break;
            case State.Input:                
                Debug.LogError("State.Input");
				Debug.LogError("load Adventure boss data");
				if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT)
				{
					GooglePlusAccountManager.doSendPangeaEvent( GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT1);
				}
                // Entering Input in ball mode brightens the board and re-arms the hint search.
                // Without the ball board, the first entry after _firstStateInput is set counts a
                // round instead.
                if (BanBattle.g_B_UseBall)
                {
                    HideBattleMask();
                    XQSearchpathFlag = true;
                }
                else
                {
                    if (_firstStateInput)
                    {
                        _firstStateInput = false;
                        BanPvpBattle.Instance.roundSinceStart++;
                    }
                }
                // Setup that runs only when Input is entered from another state, so re-entering
                // Input from Input skips it.
                if (preState != State.Input)
                {
                    Debug.LogError("_myState not State.Input");
 			        Debug.LogError("load Adventure boss data");
			        if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT)
			        {
				        GooglePlusAccountManager.doSendPangeaEvent( GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT2);
			        }
                    if (BanBattle.g_B_UseBall)
                    {
                        // Refreshes the extra drag time, then rebuilds the useful-colour flags
                        // from the converted attributes of our 3D pets. Out-of-range attributes
                        // only log a warning.
                        F_ExtraPearlTime = BanBattle.getAddPearlTime();
                        for (int i = 0; i < b_UsefulPearls.Length; i++)
                        {
                            b_UsefulPearls[i] = false;
                        }
                        foreach (int targetIndex in myPetManager.list_OurPetsIndex)
                        {
                            PetBattleModel aBattleModel = St_Self.myPetManager.GetBattleModelUsePvpIndex(targetIndex);
                            if (aBattleModel != null)
                            {
                                if (aBattleModel.myType == PetBattleModel.Type._3DModel)
                                {
                                    int tempType = aBattleModel.attribute;
                                    BanTools.TypeConvert(ref tempType);
                                    if (tempType < b_UsefulPearls.Length)
                                    {
                                        b_UsefulPearls[tempType] = true;
                                    }
                                    else
                                    {
                                        Debug.LogWarning("beyond length");
                                    }
                                }
                            }
                        }
						Debug.LogError("load Adventure boss data");
						if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT)
						{
							GooglePlusAccountManager.doSendPangeaEvent( GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT3);
						}
                        // Colour index 3 is marked useful regardless of the pets present.
                        b_UsefulPearls[3] = true;
                        Debug.LogError("before check help");
                        // If the language-based getter produced no help object, the English help
                        // prefab is instantiated and stored before CheckHelp runs.
                        if (myBanBattleHelp == null)
                        {
							if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT)
							{
								GooglePlusAccountManager.doSendPangeaEvent( GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT9);
							}
                            Object prefab = Resources.Load("Prefabs/BanBattleHelp_US") as GameObject;
                            GameObject go_Temp = Instantiate(prefab) as GameObject;
                            myBanBattleHelp = go_Temp.GetComponent<BanBattleHelp>();
                        }
						else
						{
							if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT)
							{
								GooglePlusAccountManager.doSendPangeaEvent( GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT10);
							}
						}
                        myBanBattleHelp.CheckHelp();
                    }
                    else
                    {
                        Debug.LogError("before check help2");
                        // Without the ball board, help checks go to the PVP battle's start
                        // controller instead.
                        BanPvpBattle.Instance.banPvpBegin.CheckHelp();
                    }
                }
                GamingUI.St_Self.EnableMenuButton();
                GamingUI.St_Self.EnableAutoButton();
                break;
            // Both outcomes dim the board and disable the menu and auto buttons. On Lose, each
            // enemy with rage rounds left receives a debuff through its state view first.
            case State.Win:
            case State.Lose:
                {
                    if (state == State.Win)
                    {
                    }
                    else if (state == State.Lose)
                    {

                        if (myPetManager.list_EnemyPetsIndex.Count > 0)
                        {
                            foreach (int aEnemyIndex in myPetManager.list_EnemyPetsIndex)
                            {
                                PetBattleModel aModel = myPetManager.GetBattleModelUsePvpIndex(aEnemyIndex);
                                if (aModel != null)
                                {
                                    if (aModel.myStateView.i_RageLeftRound > 0) //异化敌人
                                    {
                                        aModel.myStateView.ReciveveOtherDebuff(int.MinValue, 9999, 0.1f, 11);
                                    }
                                }
                            }
                        }
                    }
                    if (BanBattle.g_B_UseBall)
                    {
                        ShowBattleMask();
                    }
                    GamingUI.St_Self.DisableMenuButton();
                    GamingUI.St_Self.DisableAutoButton();
                }
                break;
            // Check keeps the auto button enabled but turns the menu off, and leaves the board
            // brightness as it was.
            case State.Check:
                {
                    GamingUI.St_Self.DisableMenuButton();
                    GamingUI.St_Self.EnableAutoButton();
                }
                break;
            // Every other state, Combo and Ready included, dims the board in ball mode.
            default:
                if (BanBattle.g_B_UseBall)
                {
                    ShowBattleMask();
                }
                GamingUI.St_Self.DisableMenuButton();
                GamingUI.St_Self.EnableAutoButton();
                break;
        }
        _myState = state;
    }
    #endregion

    #region TestPart
    void TestUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            ZhuanZhu(2, -1, -1);
        }
    }

    #endregion
    #region HaltTime
    //extra time when skill halt.
    float _maxHaltTime = 0;
    float useTime = 0;
    bool useHalt = false;
    SkillShowHaltTime haltMask;

    /// <summary>
    /// Seconds of halt left: the maximum minus the time used, negative once the halt has run out.
    /// </summary>
    float haltTime
    {
        get
        {
            
            return _maxHaltTime - useTime;
        }
    }
    /// <summary>
    /// Starts a halt of _time seconds. During a halt the drag timer stops, release does not end the
    /// turn, and the turn ends when haltTime drops below zero. Non-positive times are ignored.
    /// </summary>
    public void SetHaltTime(float _time)
    {
        if (_time > 0)
        {
            _maxHaltTime = _time;
            useTime = 0;
            ShowHaltThings(true);
            useHalt = true;
            GeneralDebugger.ConsoleDebug("SetHaltTime = " + _time);
        }
    }
    void ResetHaltTimeData()
    {
        _maxHaltTime = 0;
        useTime = 0;
        useHalt = false;
        GeneralDebugger.ConsoleDebug("ResetHaltTimeData = ");
    }

    /// <summary>
    /// Showing first tears down any existing mask, so at most one SkillShowHaltTime is alive.
    /// Hiding destroys both the object and the component and clears the reference.
    /// </summary>
    void ShowHaltThings(bool isShow)
    {
        GeneralDebugger.ConsoleDebug("ShowHaltThings = " + isShow);
        if (isShow)
        {
            ShowHaltThings(false);
            haltMask = SkillShowHaltTime.Create();
        }
        else if (haltMask != null)
        {
            Destroy(haltMask.gameObject);
            Destroy(haltMask);
            haltMask = null;
            GeneralDebugger.ConsoleDebug("Destory!!!");
        }
    }
    /// <summary>
    /// Adds scaled frame time to useTime (the drag timer uses real time instead) and pushes the
    /// remaining time to the mask. Right after ResumeHalt it calls the parameterless StartHaltTime
    /// once and clears resume.
    /// </summary>
    void UpdateHaltTime()
    {
        useTime += Time.deltaTime;
        if (haltMask != null)
        {
            if (!this.resume)
            {
                haltMask.StartHaltTime(haltTime);
            }
            else 
            {
                haltMask.StartHaltTime();
                resume = false;
            }
        }
    }
    bool resume = false;
    /// <summary>
    /// Restores a halt saved by GetHaltTimeData. After 0.1 s it reinstates the used and maximum
    /// time, creates the mask and sets its clock to max with the remaining time, then flags resume
    /// for the next UpdateHaltTime.
    /// </summary>
    public IEnumerator ResumeHalt(float last,float max)
    {
        yield return new WaitForSeconds(0.1f);
        useTime = last;
        _maxHaltTime = max;
        useHalt = true;
        haltMask = SkillShowHaltTime.Create();
        if (haltMask != null && haltMask.clock != null)
        {
            haltMask.clock.setWatch(max, haltTime);
        }
        resume = true;
    }

    /// <summary>
    /// Returns {used, max} while a halt is active and null otherwise; these are the two values
    /// ResumeHalt takes back.
    /// </summary>
    public float[] GetHaltTimeData()
    {
        float[] result = null;
        if (useHalt)
        {
            result = new float[2];
            result[0] = useTime;
            result[1] = _maxHaltTime;
        }
        return result;
    }
    #endregion
    #region Main
    void Update()
    {
        // BanBattle.Update runs every frame before the board logic, even while f_WaitingTime holds
        // the board.
        BanBattle.Update();

        // Unscaled frame time for the drag timer, so raising Time.timeScale does not shorten the
        // drag window.
        float deltaTime = Time.realtimeSinceStartup - f_LastRecordTime;
        f_LastRecordTime = Time.realtimeSinceStartup;

        if (f_WaitingTime <= 0)
        {
            #region Pub

            // Set when this press lands above f_SeperateLine while no help or halt is active and
            // GamingUI.RayHit reports a hit. The Input branch then skips enemy locking for the
            // same press.
            bool b_DownThisFrame = false;
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 touchPos = Input.mousePosition;
                if (touchPos.y > f_SeperateLine && (myBanBattleHelp == null || !myBanBattleHelp.inUse) && !useHalt)
                {
                    if (GamingUI.St_Self.RayHit())
                    {
                        b_DownThisFrame = true;
                    }
                }
            }
            #endregion

            #region Input

            switch (GetState())
            {
                case State.Ready:
                    break;
                case State.Input:
                    if (BanBattle.g_B_UseBall)
                    {
                        // While auto battle is in use, touches never reach the board.
                        if (!BanAutoBattleManager.InUse())
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                Vector3 touchPos = Input.mousePosition;
                                // Presses below f_SepetateLine2 with no help showing are board
                                // presses. Other presses below f_SeperateLine open pet info, and
                                // the rest lock an enemy.
                                if (touchPos.y < f_SepetateLine2 && !myBanBattleHelp.inUse)
                                {
                                    Vector3 vec;
                                    Vector2 vec2;
                                    if (b_OnPc)
                                    {
                                        vec = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, f_DistanceToCamera));
                                        vec2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                                    }
                                    else
                                    {
                                        vec = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, f_DistanceToCamera));
                                        vec2 = Input.touches[0].position;
                                    }
                                    // Converts the world offset from the board's top-left corner
                                    // into a column and a row with BanTools.IntConvert; rows grow
                                    // downward, so the y offset is inverted.
                                    cur_X = BanTools.IntConvert(vec.x - this.transform.position.x);
                                    cur_Y = BanTools.IntConvert(this.transform.position.y - vec.y);
                                    // A press outside the grid leaves b_Active false, so the
                                    // following moves and the release are ignored.
                                    if (cur_X >= 0 && cur_X < I_Lie && cur_Y >= 0 && cur_Y < I_Hang)
                                    {
                                        b_Active = true;
                                        go_Control = go_Data[cur_Y][cur_X];
                                        // Lifts the held gem above the pointer, enlarges it and
                                        // raises its sprite depth to 1 so it draws over its
                                        // neighbours. Release sets the depth back to 0.
                                        go_Control.transform.position = new Vector3(vec.x, vec.y + F_ControlActiveOffset, go_MainPanel.transform.position.z);
                                        go_Control.transform.localScale = v3_CubeStartScale * F_CubeScaleBig;
                                        go_Control.GetComponent<UISprite>().depth = 1;
                                        if (BanGameData.b_GraphicQuality == true)
                                        {
                                            // Shading is only created for coloured cells whose
                                            // colour has a shading prefab.
                                            if (data[cur_Y][cur_X] != 10000 && prefab_Shading[data[cur_Y][cur_X] % I_AllPearlCount] != null)
                                            {

                                                go_CurShading = BanNGUITool.CreateObj(prefab_Shading[data[cur_Y][cur_X] % I_AllPearlCount], go_MainPanel.transform);
                                                go_CurShading.transform.position = BanNGUITool.EqualPanelZ(new Vector3(this.transform.position.x + 0.5f + cur_X, this.transform.position.y - 0.5f - cur_Y, F_ShadingPosZ), go_MainPanel.transform);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        b_Active = false;
                                    }
                                }
                                else
                                {
                                    Vector3 newTouchPos = Input.mousePosition;
                                    if (newTouchPos.y < f_SeperateLine)
                                    {
                                        myPetManager.SelectShowInfoPet(Input.mousePosition);
                                    }
                                    else
                                    {
                                        if (!b_DownThisFrame && !myBanBattleHelp.inUse)
                                        {
                                            myPetManager.myLockEnemyManager.Lock();
                                        }
                                    }
                                }
                            }
                            else if (Input.GetMouseButton(0))
                            {
                                if (b_Active)
                                {
                                    if (go_Control != null)
                                    {
                                        Vector3 vec;
                                        if (b_OnPc)
                                        {
                                            vec = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, f_DistanceToCamera));
                                        }
                                        else
                                        {
                                            vec = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, f_DistanceToCamera));
                                        }
                                        // Rectangle of the current cell in world units: left,
                                        // right, top and bottom edges. BanTools.PtInRect tests the
                                        // pointer against it with a 0.1 tolerance argument.
                                        V4 v4 = new V4(this.transform.position.x + cur_X, this.transform.position.x + cur_X + 1, this.transform.position.y - cur_Y, this.transform.position.y - cur_Y - 1);
                                        bool b_Hit = BanTools.PtInRect(vec.x, vec.y, v4.x, v4.y, v4.z, v4.a, 0.1f);
                                        if (!b_Hit)
                                        {
                                            // Swaps only happen while the pointer is at or below
                                            // the board's top edge. Above it the gem still follows
                                            // the pointer but stays in its cell.
                                            if (vec.y <= this.transform.position.y)
                                            {
                                                b_Dragged = true;
                                                b_InDrag = true;
                                                float fx = vec.x - (this.transform.position.x + cur_X + 0.5f);
                                                float fy = vec.y - (this.transform.position.y - cur_Y - 0.5f);
                                                // fx and fy are the pointer's offset from the cell
                                                // centre. When the smaller component divided by the
                                                // larger exceeds fk (about 0.963), the move is
                                                // diagonal; otherwise it goes along the larger axis.
                                                // For example, fx 0.5 and fy 0.49 give 0.98, so
                                                // up-right (5); fx 0.5 and fy -0.2 give 0.4, so
                                                // right (1).
                                                float fk = 2.236f / 2.322f;
                                                int i_Flag = 0;
                                                if (Mathf.Abs(fx) > Mathf.Abs(fy))
                                                {
                                                    if (fx > 0)
                                                    {
                                                        if (Mathf.Abs(fy / fx) > fk)
                                                        {
                                                            if (fy > 0)
                                                            {
                                                                i_Flag = 5;
                                                            }
                                                            else
                                                            {
                                                                i_Flag = 8;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            i_Flag = 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (Mathf.Abs(fy / fx) > fk)
                                                        {
                                                            if (fy > 0)
                                                            {
                                                                i_Flag = 6;
                                                            }
                                                            else
                                                            {
                                                                i_Flag = 7;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            i_Flag = 2;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (fy > 0)
                                                    {
                                                        if (Mathf.Abs(fx / fy) > fk)
                                                        {
                                                            if (fx > 0)
                                                            {
                                                                i_Flag = 5;
                                                            }
                                                            else
                                                            {
                                                                i_Flag = 6;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            i_Flag = 3;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (Mathf.Abs(fx / fy) > fk)
                                                        {
                                                            if (fx > 0)
                                                            {
                                                                i_Flag = 8;
                                                            }
                                                            else
                                                            {
                                                                i_Flag = 7;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            i_Flag = 4;
                                                        }
                                                    }
                                                }
                                                // Flag meanings: 1 right, 2 left, 3 up, 4 down, 5
                                                // up-right, 6 up-left, 7 down-left, 8 down-right. A
                                                // move that would leave the grid is ignored, so the
                                                // gem keeps its cell.
                                                if (i_Flag == 1)
                                                {
                                                    if (cur_X + 1 < I_Lie)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X + 1, cur_Y);
                                                        cur_X++;
                                                    }
                                                }
                                                else if (i_Flag == 2)
                                                {
                                                    if (cur_X - 1 >= 0)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X - 1, cur_Y);
                                                        cur_X--;
                                                    }
                                                }
                                                else if (i_Flag == 3)
                                                {
                                                    if (cur_Y - 1 >= 0)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X, cur_Y - 1);
                                                        cur_Y--;
                                                    }
                                                }
                                                else if (i_Flag == 4)
                                                {
                                                    if (cur_Y + 1 < I_Hang)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X, cur_Y + 1);
                                                        cur_Y++;
                                                    }
                                                }
                                                else if (i_Flag == 5)
                                                {
                                                    if (cur_X + 1 < I_Lie && cur_Y - 1 >= 0)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X + 1, cur_Y - 1);
                                                        cur_X++;
                                                        cur_Y--;
                                                    }
                                                }
                                                else if (i_Flag == 6)
                                                {
                                                    if (cur_X - 1 >= 0 && cur_Y - 1 >= 0)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X - 1, cur_Y - 1);
                                                        cur_X--;
                                                        cur_Y--;
                                                    }
                                                }
                                                else if (i_Flag == 7)
                                                {
                                                    if (cur_X - 1 >= 0 && cur_Y + 1 < I_Hang)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X - 1, cur_Y + 1);
                                                        cur_X--;
                                                        cur_Y++;
                                                    }
                                                }
                                                else if (i_Flag == 8)
                                                {
                                                    if (cur_X + 1 < I_Lie && cur_Y + 1 < I_Hang)
                                                    {
                                                        JiaoHuan(cur_X, cur_Y, cur_X + 1, cur_Y + 1);
                                                        cur_X++;
                                                        cur_Y++;
                                                    }
                                                }
                                                else
                                                {

                                                    Debug.LogError("something must be wrong");
                                                }
                                            }
                                        }

                                        // The held gem follows the pointer every frame, and the
                                        // shading moves to whatever cell the gem now occupies.
                                        go_Control.transform.position = new Vector3(vec.x, vec.y + F_ControlActiveOffset, go_MainPanel.transform.position.z);
                                        if (go_CurShading != null)
                                        {
                                            go_CurShading.transform.position = new Vector3(this.transform.position.x + 0.5f + cur_X, this.transform.position.y - 0.5f - cur_Y, F_ShadingPosZ);
                                        }
                                    }
                                }
                            }
                            else if (Input.GetMouseButtonUp(0))
                            {
                                // A normal release ends the turn through SomeThingInTheEnd. During
                                // a halt the gem is only tweened home and the turn continues.
                                if (useHalt == false)
                                {
                                    if (b_Active)
                                    {
                                        SomeThingInTheEnd();
                                    }
                                }
                                else
                                {
                                    DestroyXiaoShou();
                                    if (go_CurShading != null)
                                    {
                                        Destroy(go_CurShading);
                                        go_CurShading = null;
                                    }
                                    if (go_Control != null)
                                    {
                                        go_Control.transform.localScale = v3_CubeStartScale;
                                        go_Control.GetComponent<UISprite>().depth = 0;
                                        MiniItween.MoveTo(go_Control, this.transform.position + new Vector3(cur_X + 0.5f, -cur_Y - 0.5f, 0f), F_ControlActiveHomeTime, MiniItween.EasingType.EaseOutQuart, true).b_handleScaleTime = true;
                                    }
                                }
                                go_Control = null;
                            }
                            // While dragging, the idle timers are kept reset and one of two clocks
                            // runs: real-time drag time normally, halt time during a halt.
                            if (b_InDrag)
                            {
                                f_NoTouchStartTime = Time.time;
                                f_XQNoTouchStartTime = Time.time;
                                if (useHalt == false)
                                {
                                    f_DragTime += deltaTime;
                                    // Past the warning time, the countdown hand follows the
                                    // pointer and its bar empties. Past the limit, the drag ends
                                    // as if the gem had been released.
                                    if (f_DragTime >= f_DragTimeWarning)
                                    {
                                        if (go_XiaoShou == null)
                                        {
                                            go_XiaoShou = BanNGUITool.CreateObj(prefab_XiaoShou, new Vector3(0f, 0f, F_XiaoShouPosZ), Quaternion.identity, go_MainPanel.transform);
                                            GameObject go_Temp = go_XiaoShou.transform.GetChild(0).gameObject;
                                            filledSprite_XiaoShouBar = go_Temp.GetComponent<UIFilledSprite>();
                                        }
                                        UpdateXiaoShouPos();
                                    }
                                    if (f_DragTime > f_DragTimeLimited)
                                    {
                                        SomeThingInTheEnd();
                                    }
                                }
                                else
                                {
                                    // Halt time only advances on frames where a drag is in
                                    // progress. The hand appears with 2 s or less left, and the
                                    // drag ends once haltTime is negative, which also removes the
                                    // mask and clears the halt data.
                                    UpdateHaltTime();
                                    if (haltTime <= 2)
                                    {
                                        if (go_XiaoShou == null)
                                        {
                                            go_XiaoShou = BanNGUITool.CreateObj(prefab_XiaoShou, new Vector3(0f, 0f, F_XiaoShouPosZ), Quaternion.identity, go_MainPanel.transform);
                                            GameObject go_Temp = go_XiaoShou.transform.GetChild(0).gameObject;
                                            filledSprite_XiaoShouBar = go_Temp.GetComponent<UIFilledSprite>();
                                        }
                                        UpdateXiaoShouPos();
                                    }
                                    if (haltTime < 0)
                                    {
                                        SomeThingInTheEnd();
                                        ShowHaltThings(false);
                                        ResetHaltTimeData();
                                    }
                                }
                            }
                            else
                            {
                                // Idle: after the random idle time the board shines and a new
                                // interval is drawn.
                                if (Time.time > f_CurGuangTime + f_NoTouchStartTime)
                                {
                                    ShanGuang();
                                    f_NoTouchStartTime = Time.time;
                                    f_CurGuangTime = Random.Range(F_ShanGuangMinTime, F_ShanGuangMaxTime);
                                }
                                // The hint search only runs when no path is stored or drawn.
                                if (list_path != null && list_path.Count == 0 && view_list_path != null && view_list_path.Count == 0)
                                {
                                    {
                                        if (Time.time > f_XQCurGuangTime + f_XQNoTouchStartTime)
                                        {
                                            SearchPath();
                                            f_XQNoTouchStartTime = Time.time;
                                            f_XQCurGuangTime = Random.Range(F_XQMinTime, F_XQMaxTime);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without the ball board, the A key sends an attack through
                        // BanBattle.AttackButton, with a one-in-ten chance that the first argument
                        // is 100 instead of 0, then moves to Connecting.
                        if (Input.GetKeyDown(KeyCode.A))
                        {
                            if (Random.Range(0f, 1f) < 0.1f) // beCritical
                            {
                                BanBattle.AttackButton(100, 100f, 100f, 100f, 100f, 100f);
                            }
                            else
                            {
                                BanBattle.AttackButton(0f, 100f, 100f, 100f, 100f, 100f);
                            }

                            //for Test
                            SetState(State.Connecting);
                        }
                    }
                    break;
 	            #endregion
                #region Combo
                // Combo plays out the Combo objects from AttackManager one per
                // F_ComboDisappearTime step. A front entry whose children are all gone is
                // destroyed first; otherwise the front one is removed with a sound and the totals
                // are recalculated.
                case State.Combo:
                    if (myAttackManager.GetListCombo().Count > 0)
                    {
                        if (myAttackManager.GetListCombo()[0].transform.GetChildCount() == 0)
                        {
                            Destroy(myAttackManager.GetListCombo()[0].gameObject);
                            myAttackManager.GetListCombo().RemoveAt(0);
                        }
                    }
                    if (myAttackManager.GetListCombo().Count > 0)
                    {
                        if (Music.St_Self != null)
                        {
                            Music.St_Self.Play(15);
                        }
                        GameObject go_Temp = myAttackManager.GetListCombo()[0].gameObject;
                        Destroy(go_Temp, F_ComboDisappearTime);
                        myAttackManager.GetListCombo().RemoveAt(0);
                        myAttackManager.CalcuCombo();
                    }
                    // When no Combo objects remain, the delayed report gets the gift flags: any
                    // colour's double-attack flag becomes its third flag and any attack-all flag
                    // its fifth. The delay of F_ComboDisappearTime + 0.03 s lets the last delayed
                    // destroy finish first.
                    if (myAttackManager.GetListCombo().Count == 0)
                    {
                        StartCoroutine(SendMessageToSelroMex(b_GiftComed_1, b_GiftComed_2,
                            ((b_Gift_MaxFireFive2||b_Gift_MaxWaterFive2||b_Gift_MaxLeafFive2||b_Gift_MaxLightFive2||b_Gift_MaxDarkFive2)),
                            b_Gift_MaxRecoverFive,
                            (b_Gift_MaxFireFive || b_Gift_MaxWaterFive || b_Gift_MaxLeafFive || b_Gift_MaxLightFive || b_Gift_MaxDarkFive), F_ComboDisappearTime+0.03f));
                        SetState(State.Connecting);
                    }
                    f_WaitingTime = F_ComboDisappearTime;
                    break;
 	            #endregion
                #region Check

                // Check removes groups one per step. Once none remain, it drops, refills and
                // checks again.
                case State.Check:
                    if (list_Disappear.Count > 0)
                    {
                        // Every tile of the front group gets an explosion (10000 cells excepted),
                        // loses its gem object and is set to -1 in data.
                        DisappearInfo aDI = list_Disappear[0];

                        float deviate_x = 0f;
                        float deviate_y = 0f;
                        TileInfo tempTi = aDI.list[0];
                        foreach (TileInfo ti in aDI.list)
                        {
                            deviate_x += ti.x;
                            deviate_y += ti.y;

                            if (data[ti.y][ti.x] != 10000)
                            {
                                GameObject go_Temp = EmptyLoad.CreateObj(prefab_Explode[(data[ti.y][ti.x]) % I_AllPearlCount], go_Data[ti.y][ti.x].transform.position, Quaternion.identity);
                                Destroy(go_Temp, F_ExplodeDisappearTime);
                            }
                            Destroy(go_Data[ti.y][ti.x]);
                            go_Data[ti.y][ti.x] = null;
                            data[ti.y][ti.x] = -1;
                        }
                        // The combo number appears at the average tile position. Tiles at x 1, 2
                        // and 3 on row 2 average to (2, 2), the centre of that cell.
                        deviate_x /= aDI.list.Count;
                        deviate_y /= aDI.list.Count;
                        i_ComboCount++;

                        Vector3 va_Temp = this.transform.position;
                        Vector3 comboPos = new Vector3(va_Temp.x + deviate_x + 0.5f, this.transform.position.y - deviate_y - 0.5f, F_ComboPosZ);
                        Combo aCombo = new GameObject("Combo" + i_ComboCount).AddComponent<Combo>();
                        aCombo.gameObject.layer = 8;
                        aCombo.transform.parent = go_MainPanel.transform;
                        myAttackManager.AddCombo(aCombo, i_ComboCount, comboPos, aDI.i_Type, aDI.list.Count, GetExtraPower(aDI));
                        if (Music.St_Self != null)
                        {
                            Music.St_Self.PlayGamut(i_ComboCount - 1);
                        }
                        TotalComboEffect(i_ComboCount);
                        // Gift counters are updated after every group, from AttackManager's
                        // running disappearNum counts.
                        CheckGiftEffect(myAttackManager.disappearNum[0], myAttackManager.disappearNum[1], myAttackManager.disappearNum[2], myAttackManager.disappearNum[3], myAttackManager.disappearNum[4], myAttackManager.disappearNum[5], i_ComboCount);
                        list_Disappear.RemoveAt(0);
                        // A longer wait separates groups, and a shorter one comes before the drop.
                        if (list_Disappear.Count != 0)
                        {
                            f_WaitingTime = F_WaitingTime_1;
                        }
                        else
                        {
                            f_WaitingTime = F_DropOneTileTime;
                        }
                    }
                    else if (list_Disappear.Count == 0)
                    {
                        int[] dropedHang = new int[I_Lie];
                        for (int i = 0; i < dropedHang.Length; i++)
                        {
                            dropedHang[i] = 0;
                        }
                        int[] firstEmpty = new int[I_Lie];
                        for (int i = 0; i < firstEmpty.Length; i++)
                        {
                            firstEmpty[i] = 0;
                        }
                        float maxTime = 0f;
                        float maxTime2 = 0f;
                        // In C# -1 % 6 is -1, so this test picks out cleared cells. Scanning up
                        // from the bottom, firstEmpty[j] becomes the row of the first gem above
                        // the lowest gap, which is the reference point for staggering drop starts.
                        for (int j = 0; j < I_Lie; j++)
                        {
                            bool firstEmp = false;
                            for (int i = I_Hang - 1; i >= 0; i--)
                            {
                                if (data[i][j] != 10000 && data[i][j] % I_AllPearlCount == -1)
                                {
                                    firstEmp = true;
                                }
                                else if (firstEmp)
                                {
                                    firstEmpty[j] = i;
                                    break;
                                }
                            }
                            // Counts gaps from the bottom and moves each gem down by the gaps
                            // below it. The swap lifts the -1 values, so empties collect at the
                            // top. If rows 7 and 8 of a 10-row column are cleared, rows 0 to 6
                            // move to rows 2 to 8, and rows 0 and 1 end up empty.
                            for (int i = I_Hang - 1; i >= 0; i--)
                            {
                                if (data[i][j] == -1)
                                {
                                    dropedHang[j]++;
                                }
                                else if (dropedHang[j] > 0)
                                {
                                    int temp2 = data[i][j];
                                    data[i][j] = data[i + dropedHang[j]][j];
                                    data[i + dropedHang[j]][j] = temp2;

                                    go_Data[i + dropedHang[j]][j] = go_Data[i][j];

                                    go_Data[i][j] = null;

                                    // Fall time is gaps * F_DropBaseTime + F_DropOneTileTime, so
                                    // two rows take 0.6 s. maxTime records the latest end of any
                                    // falling gem.
                                    MiniItween mi = MiniItween.MoveTo(go_Data[i + dropedHang[j]][j], this.transform.position + new Vector3(j + 0.5f, -(i + dropedHang[j]) - 0.5f, 0f), dropedHang[j] * F_DropBaseTime + F_DropOneTileTime, MiniItween.EasingType.Bounce3, true);
                                    mi.b_handleScaleTime = true;
                                    mi.f_DelayTime = Mathf.Abs(firstEmpty[j] - i) * F_DropDelayTime * 0.8f;
                                    if (mi.duringTime + mi.f_DelayTime > maxTime)
                                    {
                                        maxTime = mi.duringTime + mi.f_DelayTime;
                                    }
                                }
                            }
                        }
                        // Refill: firstEmpty[j] becomes the lowest empty row. New gems are then
                        // created from the top of each column down to the first gem still present.
                        for (int j = 0; j < I_Lie; j++)
                        {
                            for (int i = I_Hang - 1; i >= 0; i--)
                            {
                                if (data[i][j] == -1)
                                {
                                    firstEmpty[j] = i;
                                    break;
                                }
                            }
                            for (int i = 0; i < I_Hang; i++)
                            {
                                if (data[i][j] == -1)
                                {
                                    data[i][j] = GetRandomCubeIndex();

                                    go_Data[i][j] = BanNGUITool.CreateObj(prefab_Cubes[(data[i][j]) % I_AllPearlCount], go_MainPanel.transform);
                                    // A new gem starts dropedHang[j] rows above its cell and fully
                                    // transparent, then fades to curTargetAltha while it slides
                                    // into place.
                                    go_Data[i][j].transform.position = this.transform.position + new Vector3(j + 0.5f, -i - 0.5f + dropedHang[j], 0f);
                                    go_Data[i][j].GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
                                    TweenColor tc = TweenColor.Begin(go_Data[i][j], 0.5f, new Color(1f, 1f, 1f, curTargetAltha));
                                    tc.ignoreTimeScale = false;
                                    tc.delay = (maxTime) * 0.3f * F_ComboDisappearTime + Mathf.Abs(firstEmpty[j] - i) * F_DropDelayTime * 0.3f;

                                    // Refills fall faster than dropped gems: two rows take 0.4 /
                                    // 1.6 + 0.2 = 0.45 s. Their delay scales with maxTime and with
                                    // distance from the lowest empty row.
                                    MiniItween mi = MiniItween.MoveTo(go_Data[i][j], this.transform.position + new Vector3(j + 0.5f, -i - 0.5f, 0f), dropedHang[j] * F_DropBaseTime / 1.6f + F_DropOneTileTime, MiniItween.EasingType.Bounce3, true);
                                    mi.b_handleScaleTime = true;
                                    mi.f_DelayTime = (maxTime) * 0.3f * F_ComboDisappearTime + Mathf.Abs(firstEmpty[j] - i) * F_DropDelayTime * 0.3f;
                                    if (mi.f_DelayTime + mi.duringTime > maxTime2)
                                    {
                                        maxTime2 = mi.f_DelayTime + mi.duringTime;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        // If the refilled board has a new run, the next Check starts after 60% of
                        // the latest refill time; otherwise the board goes to Combo after 0.81 s.
                        b_NeedNextCheck = JuetCheck();

                        if (b_NeedNextCheck == false)
                        {
                            SetState(State.Combo);
                            f_WaitingTime = F_WaitingTime_2 * 3;
                        }
                        else
                        {

                            f_WaitingTime = maxTime2 * 0.6f;
                            Check();
                        }
                    }
                    break;
                #endregion
            }
        }
        else
        {
            f_WaitingTime -= Time.deltaTime;
        }
        // Runs on every frame regardless of f_WaitingTime. Presses above f_SeperateLine lock an
        // enemy during Combo and Check, and move pets randomly during Connecting.
        if (Input.GetMouseButtonDown(0))
        {
            switch (GetState())
            {
                case State.Combo:
                case State.Check:
                    {
                        if (Input.mousePosition.y >= f_SeperateLine)
                        {
                            myPetManager.myLockEnemyManager.Lock();
                        }
                    }
                    break;
                case State.Connecting:
                    {
                        if (Input.mousePosition.y >= f_SeperateLine)
                        {
                            myPetManager.myLockEnemyManager.PetRandomMove();
                        }
                    }
                    break;
            }
        }
    }
    #endregion
    #region Sample
    /// <summary>
    /// Delayed end-of-combo report. Each of the six power totals is multiplied by comboBeiShu, and
    /// the combo figure is (int)((comboBeiShu - 1) * 4) + 1, so 1.5 gives 3. The gift flags go
    /// along to BanPearlCount.AddSample before AttackManager sends power and resumes.
    /// </summary>
    IEnumerator SendMessageToSelroMex(bool gift_1, bool gift_2, bool gift_3, bool gift_4, bool gift_5, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        AttackManager am = St_Self.myAttackManager;
        BanPearlCount.Instance.AddSample(am.powers[0]*am.comboBeiShu, am.powers[1] * am.comboBeiShu, am.powers[2] * am.comboBeiShu,
            am.powers[3] * am.comboBeiShu, am.powers[4] * am.comboBeiShu, am.powers[5] * am.comboBeiShu, (int)((am.comboBeiShu - 1) * 4) + 1,
            gift_1, gift_2, gift_3, gift_4, gift_5, false);
        myAttackManager.SendPowerAndNumber();
        myAttackManager.AllResume();
    }
    #endregion
    #region Win and Lose
    /// <summary>
    /// Locks the state at Win, so later SetState calls do nothing. It schedules the gem explosions
    /// and shows the clear banner when the last explosion is due.
    /// </summary>
    public void Win()
    {
        SetState(State.Win);
        float time = GemExplodeOneByOne();
        Invoke("WinCome", time);
    }
    /// <summary>
    /// Shows the clear banner and starts WinIE after 2 s. Fireworks are skipped on low-performance
    /// devices.
    /// </summary>
    void WinCome()
    { 
        GameObject go = EmptyLoad.CreateObj(prefab_Clear);
        StartCoroutine(WinIE(2f, go));
        if (!BanDeviceInfo.IsLowPerformanceDevice())
        {
            Instantiate(prefab_WinFirework);
        }
    }
    /// <summary>
    /// Explodes gems in pairs from both ends of the row-major order toward the middle, each pair
    /// 0.08 s after the previous one, and returns the last delay. On a 10 by 10 board there are 50
    /// pairs and it returns 49 * 0.08 = 3.92 s. Without the ball board it returns 0.
    /// </summary>
    float GemExplodeOneByOne()
    {
        if (BanBattle.g_B_UseBall == false)
        {
            return 0f;
        }
        int i = 0;
        int j = I_Hang * I_Lie - 1;
        int i_Waitting = 0;
        float gap = 0.08f;
        while (i <= j)
        {
            #region Attend
            int x = i % I_Lie;
            int y = i / I_Lie;
            ExplodeGem(x, y, i_Waitting * gap);
            #endregion
            i++;
            if (i > j)
            {
                break;
            }

            #region End
            x = j % I_Lie;
            y = j / I_Lie;
            ExplodeGem(x, y, i_Waitting * gap);
            #endregion
            j--;
            i_Waitting++;
        }
        return (i_Waitting - 1) * gap;
    }

    /// <summary>
    /// Attaches BanGemExplode with the colour's explosion prefab and delay; empty cells are
    /// skipped.
    /// </summary>
    void ExplodeGem(int x, int y, float waitTime)
    {
        if (go_Data[y][x] != null)
        {
            BanGemExplode aGE = go_Data[y][x].AddComponent<BanGemExplode>();
            aGE.prefab_Explode = prefab_Explode[data[y][x] % I_AllPearlCount];
            aGE.f_WaitTime = waitTime;
        }
    }
    /// <summary>
    /// Leaves the battle after a win. One specific sub-dungeon id turns off b_XiongQiEnalbe, which
    /// SearchPath checks. The adventure result is stored, the battle torn down, time scale reset to
    /// 1 and the menu scene loaded.
    /// </summary>
    public void DidWin()
    {
        if (BanBattle.g_B_UseBall)
        {
            int subId = BanBattle.getCurDungeonsInfo().SubDungeonsId;
            if (subId == 5001)
            {
                BanGameData.b_XiongQiEnalbe = false;
            }
        }
        TALVENODataManager.getInstance().b_AdventureSuccess = true;
        TALVENODataManager.getInstance().mViewState = TALVENODataManager.VIEW_DATAS.GAME_2_MENU;
        BanBattle.Destory();
        Time.timeScale = 1f;
        EmptyLoad.Load("Menu2_");
    }

    /// <summary>
    /// After the delay, slides the banner 6 units to the right in 0.5 s and starts the win
    /// controller.
    /// </summary>
    IEnumerator WinIE(float delayTime, GameObject tempWin)
    {
        yield return new WaitForSeconds(delayTime);
        Vector3  v3_TargetPos = tempWin.transform.position+new Vector3(6,0,0);
        MiniItween.MoveTo(tempWin, v3_TargetPos, 0.5f, BanWinController.Instance.moveType, true).b_handleScaleTime = true;
        BanWinController.Instance.MyStart();
    }

    /// <summary>
    /// Counts a death, moves to Lose and shows the game-over banner, which LoseIE slides away after
    /// 2 s.
    /// </summary>
    public void Lose()
    {
        BanBattle.i_DieTimes++;
        SetState(State.Lose);
        GameObject go = EmptyLoad.CreateObj(prefab_GameOver);
        StartCoroutine(LoseIE(2f, go));
    }
    /// <summary>
    /// Same teardown as DidWin, but it records a failed adventure.
    /// </summary>
    public void DidLose()
    {
        TALVENODataManager.getInstance().b_AdventureSuccess = false;
        TALVENODataManager.getInstance().mViewState = TALVENODataManager.VIEW_DATAS.GAME_2_MENU;
        BanBattle.Destory();
        Time.timeScale = 1f;
        EmptyLoad.Load("Menu2_");
    }
    /// <summary>
    /// Slides the banner 6 units right and destroys it after 0.5 s. It then starts the failure
    /// controller's ball-board or non-ball variant.
    /// </summary>
    IEnumerator LoseIE(float delayTime, GameObject tempLose)
    {
        yield return new WaitForSeconds(delayTime);
        Vector3  v3_TargetPos = tempLose.transform.position+new Vector3(6,0,0);
        MiniItween.MoveTo(tempLose, v3_TargetPos, 0.5f, BanFailedController.Instance.moveType, true).b_handleScaleTime = true;
        GameObject.Destroy(tempLose, 0.5f);
        if (BanBattle.g_B_UseBall)
        {
            BanFailedController.Instance.MyStart();
        }
        else 
        {
            BanFailedController.Instance.MyStart2();
        }     
    }

    #endregion
    #region Auto
    /// <summary>
    /// Places the countdown hand 1.5 units above the pointer. The fill works out to (limit -
    /// dragTime) / (limit - warning): with limit 5, warning 3 and a 4 s drag it is 0.5, and it
    /// reaches 0 at the limit.
    /// </summary>
    void UpdateXiaoShouPos()
    {
        Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, f_DistanceToCamera));
        pos.z = F_XiaoShouPosZ;
        pos.y += F_XiaoShouOffsetY;
        go_XiaoShou.transform.position = BanNGUITool.EqualPanelZ(pos, go_MainPanel.transform);
        float cutdown = (f_DragTimeLimited - f_DragTimeWarning - (f_DragTime - f_DragTimeWarning)) / (f_DragTimeLimited - f_DragTimeWarning);
        filledSprite_XiaoShouBar.fillAmount = cutdown;
    }

    void DestroyXiaoShou()
    {
        if (go_XiaoShou != null)
        {
            Destroy(go_XiaoShou.gameObject);
            go_XiaoShou = null;
            filledSprite_XiaoShouBar = null;
        }
    }
    /// <summary>
    /// Ends a drag: it removes the hand and shading, restores the gem's scale and depth, and resets
    /// the combo count, flags and drag time. A gem that changed cells snaps into place and Check
    /// runs; a gem that never left its cell tweens home. b_Dragged is cleared only after Check,
    /// which reads it.
    /// </summary>
    void SomeThingInTheEnd()
    {
        DestroyXiaoShou();
        if (go_CurShading != null)
        {
            Destroy(go_CurShading);
            go_CurShading = null;
        }
        if (go_Control != null)
        {
            go_Control.transform.localScale = v3_CubeStartScale;
            go_Control.GetComponent<UISprite>().depth = 0;
        }
        i_ComboCount = 0;
        b_Active = false;
        f_DragTime = 0f;
        b_InDrag = false;
        if (b_Dragged)
        {
            if (go_Control != null)
            {
                go_Control.transform.position = this.transform.position + new Vector3(cur_X + 0.5f, -cur_Y - 0.5f, 0f);
            }
            Check();
        }
        else
        {
            if (go_Control != null)
            {
                MiniItween.MoveTo(go_Control, this.transform.position + new Vector3(cur_X + 0.5f, -cur_Y - 0.5f, 0f), F_ControlActiveHomeTime, MiniItween.EasingType.EaseOutQuart, true).b_handleScaleTime = true;
            }
        }
        b_Dragged = false;
    }
    /// <summary>
    /// Finds every cell in a run of three or more in a row or column and builds the removal groups.
    /// If there are matches it processes them at once; if not, it returns to Input or ends the
    /// turn.
    /// </summary>
    void Check()
    {
        SetState(State.Check);
        list_Disappear.Clear();

        int[][] resultData = new int[I_Hang][];
        for (int i = 0; i < I_Hang; i++)
        {
            resultData[i] = new int[I_Lie];
        }
        bool b_DisappearSomething = false;
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                int tJ = j;
                int tI = i;

                // Each count starts at 1 for the cell itself, and each direction adds its
                // same-colour neighbours. The middle cell of three in a row gets count2 = 1 + 1 +
                // 1 = 3.
                int count = 1;
                int count2 = 1;
                int offset = 0;
                int offset2 = 0;
                CheckV(ref count, tJ, tI, true, ref offset);
                CheckV(ref count, tJ, tI, false, ref offset);
                CheckH(ref count2, tJ, tI, true, ref offset2);
                CheckH(ref count2, tJ, tI, false, ref offset2);
                if (count >= 3)
                {
                    b_DisappearSomething = true;
                    resultData[i][j] = -1;
                }
                if (count2 >= 3)
                {
                    b_DisappearSomething = true;
                    resultData[i][j] = -1;
                }
            }
        }
        // Groups are formed from the marked cells. A marked cell already in some group is skipped,
        // so each connected same-colour set of marked cells becomes one DisappearInfo, even an L
        // or T shape.
        if (b_DisappearSomething)
        {
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    if (resultData[i][j] == -1)
                    {
                        if (!HasThisTile(j, i))
                        {
                            ExpandThieTile(j, i, resultData);
                        }
                    }
                }
            }

            foreach (DisappearInfo aDI in list_Disappear)
            {
                string str_Temp = string.Empty;
                foreach (TileInfo aT in aDI.list)
                {
                    str_Temp += " (" + aT.x + "," + aT.y + ") ";
                }
            }
            // Calls Update directly, so the first group can be handled without waiting for the
            // next frame.
            Update();
        }
        else
        {
            SetState(State.Input);
            // A drag that moved gems but matched nothing still ends the turn: the state becomes
            // Connecting, and in PVE a zero sample and a zero attack are sent.
            if (b_Dragged)
            {
                SetState(State.Connecting);
                if (mode == Mode.PVE)
                {
                    BanPearlCount.Instance.AddSample(0, 0, 0, 0, 0, 0, 0, false, false, false, false, false, false);
                    BanBattle.AttackButton(0f, 0f, 0f, 0f, 0f, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Opens a new group typed by this cell's code and flood-fills it. The start cell is not added
    /// here: ExpandFunc adds it back from a neighbour, which works because any marked cell has a
    /// marked same-colour neighbour in its own run.
    /// </summary>
    void ExpandThieTile(int x, int y, int[][] resultData)
    {
        DisappearInfo aDI = new DisappearInfo(data[y][x]);
        list_Disappear.Add(aDI);
        if (resultData[y][x] == -1)
        {
            ExpandFunc(x, y, resultData, aDI);
        }
    }

    /// <summary>
    /// Same colour when both codes reduce to the same value modulo I_AllPearlCount, so a powered
    /// and a plain gem of one colour match. 10000 only matches 10000.
    /// </summary>
    bool SameData(int one, int two)
    {
        if (one == 10000 && two == 10000)
        {
            return true;
        }
        if (one == 10000 || two == 10000)
        {
            return false;
        }
        return one % I_AllPearlCount == two % I_AllPearlCount;
    }

    /// <summary>
    /// Recursive flood fill over the four neighbours that are marked, share the colour and are not
    /// already in this group. Recursion depth can reach the group's size.
    /// </summary>
    void ExpandFunc(int x, int y, int[][] resultData, DisappearInfo curDisappearInfo)
    {
        if (x - 1 >= 0 && resultData[y][x - 1] == -1 && SameData(this.data[y][x - 1], this.data[y][x]) &&
            !HasThisTileInThisDisappearInfo(x - 1, y, curDisappearInfo))
        {
            curDisappearInfo.list.Add(new TileInfo(x - 1, y, data[y][x - 1]));
            ExpandFunc(x - 1, y, resultData, curDisappearInfo);
        }
        if (x + 1 < I_Lie && resultData[y][x + 1] == -1 && SameData(this.data[y][x + 1], this.data[y][x]) &&
            !HasThisTileInThisDisappearInfo(x + 1, y, curDisappearInfo))
        {
            curDisappearInfo.list.Add(new TileInfo(x + 1, y, data[y][x + 1]));
            ExpandFunc(x + 1, y, resultData, curDisappearInfo);
        }
        if (y - 1 >= 0 && resultData[y - 1][x] == -1 && SameData(this.data[y - 1][x], this.data[y][x]) &&
            !HasThisTileInThisDisappearInfo(x, y - 1, curDisappearInfo))
        {
            curDisappearInfo.list.Add(new TileInfo(x, y - 1, data[y - 1][x]));
            ExpandFunc(x, y - 1, resultData, curDisappearInfo);
        }
        if (y + 1 < I_Hang && resultData[y + 1][x] == -1 && SameData(this.data[y + 1][x], this.data[y][x]) &&
            !HasThisTileInThisDisappearInfo(x, y + 1, curDisappearInfo))
        {
            curDisappearInfo.list.Add(new TileInfo(x, y + 1, data[y + 1][x]));
            ExpandFunc(x, y + 1, resultData, curDisappearInfo);
        }
    }

    /// <summary>
    /// Scans every tile of every group, so grouping costs grow with the number of matched tiles.
    /// </summary>
    public bool HasThisTile(int x, int y)
    {
        foreach (DisappearInfo di in list_Disappear)
        {
            foreach (TileInfo ti in di.list)
            {
                if (ti.x == x && ti.y == y)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasThisTileInThisDisappearInfo(int x, int y, DisappearInfo aDisappearInfo)
    {
        foreach (TileInfo aTI in aDisappearInfo.list)
        {
            if (x == aTI.x && y == aTI.y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The same run test as Check without building groups. It returns true as soon as any cell lies
    /// in a run of three or more, and sets the state to Check.
    /// </summary>
    bool JuetCheck()
    {
        SetState(State.Check);
        bool b_Three = false;
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                int tJ = j;
                int tI = i;

                int count = 1;
                int count2 = 1;
                int offset = 0;
                int offset2 = 0;
                CheckV(ref count, tJ, tI, true, ref offset);
                CheckV(ref count, tJ, tI, false, ref offset);
                CheckH(ref count2, tJ, tI, true, ref offset2);
                CheckH(ref count2, tJ, tI, false, ref offset2);
                if (count >= 3)
                {
                    b_Three = true;
                    break;
                }
                if (count2 >= 3)
                {
                    b_Three = true;
                    break;
                }
            }
        }
        if (b_Three)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Walks straight down when b_Down is set, otherwise up, adding one to count for each
    /// consecutive cell of the same colour and stopping at the first other colour or the edge.
    /// offset is decreased only on the upward walk.
    /// </summary>
    void CheckV(ref int count, int x, int y, bool b_Down, ref int offset)
    {
        int tJ = x;
        int tI = y;
        if (b_Down == true)
        {
            if (tI + 1 < I_Hang)
            {
                tI++;
                if (SameData(data[tI][tJ], data[y][x]))
                {
                    count++;
                    CheckV(ref count, tJ, tI, b_Down, ref offset);
                }
            }
        }
        else
        {
            if (tI - 1 >= 0)
            {
                tI--;
                if (SameData(data[tI][tJ], data[y][x]))
                {
                    count++;
                    offset--;
                    CheckV(ref count, tJ, tI, b_Down, ref offset);
                }
            }
        }
    }

    /// <summary>
    /// Horizontal counterpart of CheckV: it walks right when b_Right is set, otherwise left, and
    /// decreases offset only on the left walk.
    /// </summary>
    void CheckH(ref int count, int x, int y, bool b_Right, ref int offset)
    {
        int tJ = x;
        int tI = y;
        if (b_Right == true)
        {
            if (tJ + 1 < I_Lie)
            {
                tJ++;
                if (SameData(data[tI][tJ], data[y][x]))
                {
                    count++;
                    CheckH(ref count, tJ, tI, b_Right, ref offset);
                }
            }
        }
        else
        {
            if (tJ - 1 >= 0)
            {
                tJ--;
                if (SameData(data[tI][tJ], data[y][x]))
                {
                    count++;
                    offset--;
                    CheckH(ref count, tJ, tI, b_Right, ref offset);
                }
            }
        }
    }

    /// <summary>
    /// Swaps the two cells in data and go_Data, and removes any MiniItween still on either gem so
    /// old tweens cannot pull them back. The gem pushed out of the target cell is moved just in
    /// front of the board and rotated around the vacated cell's centre; the held gem keeps
    /// following the pointer.
    /// </summary>
    void JiaoHuan(int fromX, int fromY, int toX, int toY)
    {
        if (Music.St_Self != null)
        {
            Music.St_Self.Play(0);
        }
        int temp = data[fromY][fromX];
        data[fromY][fromX] = data[toY][toX];
        data[toY][toX] = temp;

        GameObject go_Temp = go_Data[fromY][fromX];
        go_Data[fromY][fromX] = go_Data[toY][toX];
        go_Data[toY][toX] = go_Temp;

        MiniItween oldMi = go_Data[fromY][fromX].GetComponent<MiniItween>();
        if (oldMi != null)
        {
            Destroy(oldMi);
        }
        oldMi = go_Data[toY][toX].GetComponent<MiniItween>();
        if (oldMi != null)
        {
            Destroy(oldMi);
        }

        Vector3 checkerPosition = go_Data[fromY][fromX].transform.position;
        go_Data[fromY][fromX].transform.position = new Vector3(checkerPosition.x, checkerPosition.y, this.transform.position.z - 0.1f);
        Gem pp = go_Data[fromY][fromX].GetComponent<Gem>();
        MiniItween mi = MiniItween.RotateAround(go_Data[fromY][fromX], this.transform.position + new Vector3(fromX + 0.5f, -fromY - 0.5f, 0f), 150f, F_JiaoHuanTime, MiniItween.EasingType.EaseInOutQuart, false, 4);
        mi.b_handleScaleTime = true;
        mi.myDelegateFunc += new MiniItween.DelegateFunc(pp.Func);
    }

    /// <summary>
    /// Spreads -1 marks from marked cells to their same-colour four-neighbours, repeating full
    /// sweeps until a sweep adds nothing. PathExpandCheck then drops marks from cells that are not
    /// in a run of three.
    /// </summary>
    void PathExpandFunc(int[][] resultData, int[][] curData)
    {
        bool b_Check = false;
        while (!b_Check)
        {
            b_Check = true;
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    int tJ = j;
                    int tI = i;
                    if (resultData[tI][tJ] == -1)
                    {
                        if (tJ - 1 >= 0)
                        {
                            if (resultData[tI][tJ - 1] != -1 && curData[tI][tJ - 1] == curData[tI][tJ])
                            {
                                resultData[tI][tJ - 1] = -1;
                                b_Check = false;
                            }
                        }
                        if (tJ + 1 < I_Lie)
                        {
                            if (resultData[tI][tJ + 1] != -1 && curData[tI][tJ + 1] == curData[tI][tJ])
                            {
                                resultData[tI][tJ + 1] = -1;
                                b_Check = false;
                            }
                        }
                        if (tI - 1 >= 0)
                        {
                            if (resultData[tI - 1][tJ] != -1 && curData[tI - 1][tJ] == curData[tI][tJ])
                            {
                                resultData[tI - 1][tJ] = -1;
                                b_Check = false;
                            }
                        }
                        if (tI + 1 < I_Hang)
                        {
                            if (resultData[tI + 1][tJ] != -1 && curData[tI + 1][tJ] == curData[tI][tJ])
                            {
                                resultData[tI + 1][tJ] = -1;
                                b_Check = false;
                            }
                        }
                    }
                }
            }
        }
        PathExpandCheck(resultData, curData);
    }

    /// <summary>
    /// Keeps a mark only on cells that lie in a vertical or horizontal run of three or more in the
    /// colour array; all other marked cells get their colour back.
    /// </summary>
    void PathExpandCheck(int[][] resultData, int[][] curData)
    {
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                bool pd1 = false;
                if (resultData[i][j] == -1)
                {
                    int tJ = j;
                    int tI = i;
                    int count = 1;
                    int count2 = 1;
                    PathCheckV(curData, ref count, tJ, tI);//从上下开始
                    if (count >= 3)
                        pd1 = true;
                    if (!pd1)
                    {
                        PathCheckH(curData, ref count2, tJ, tI);//从左右开始
                        if (count2 >= 3)
                            pd1 = true;
                    }
                    if (!pd1)
                    {
                        resultData[i][j] = curData[i][j];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts how many separate groups of useful colours can be cleared on curData, adding one to
    /// count per group and recursing until none is left. Each round marks the first qualifying
    /// cell, spreads the mark over its connected run cells using a colour snapshot, and leaves them
    /// at -1. No falling is simulated, so two separate useful runs give 2.
    /// </summary>
    void PathJuetCheck(int[][] curData, ref int count)
    {
        bool pd = false;
        int[][] resultData = new int[I_Hang][];
        for (int i = 0; i < I_Hang; i++)
        {
            resultData[i] = new int[I_Lie];
            for (int j = 0; j < I_Lie; j++)
            {
                resultData[i][j] = curData[i][j];
            }
        }
        // 遍历每一个球是否是颜色球
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                if (curData[i][j] != -1)
                {
                    // Only colours flagged in b_UsefulPearls can start a group; -1 cells are
                    // skipped before the flag is read.
                    if (b_UsefulPearls[curData[i][j]])
                    {
                        int tJ = j;
                        int tI = i;
                        int count1 = 1;
                        int count2 = 1;
                        PathCheckV(curData, ref count1, tJ, tI);//从上下开始
                        if (count1 >= 3)
                            pd = true;
                        if (!pd)
                        {
                            PathCheckH(curData, ref count2, tJ, tI);//从左右开始
                            if (count2 >= 3)
                                pd = true;
                        }
                        if (pd)
                        {
                            curData[i][j] = -1;
                            PathExpandFunc(curData, resultData);//将其他球与碰到的球合并整理
                            break;
                        }
                    }
                }
            }
            if (pd)
            {
                break;
            }
        }
        if (pd)
        {
            count++;
            PathJuetCheck(curData, ref count);
        }
    }

    /// <summary>
    /// Counts the same-colour cells directly below and above (x, y) on the given array. A negative
    /// start value adds nothing, so cleared cells never form runs.
    /// </summary>
    void PathCheckV(int[][] curData, ref int count, int x, int y)
    {
        int tJ = x;
        int tI = y;
        while (tI + 1 < I_Hang)
        {

            tI++;
            if (curData[tI][tJ] == curData[y][x] && curData[y][x] >= 0)
            {
                count++;
            }
            else
            {
                break;
            }

        }
        tJ = x;
        tI = y;
        while (tI - 1 >= 0)
        {
            tI--;
            if (curData[tI][tJ] == curData[y][x] && curData[y][x] >= 0)
            {
                count++;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Horizontal counterpart of PathCheckV: it counts equal colours to the right and left of (x,
    /// y) on the given array.
    /// </summary>
    void PathCheckH(int[][] curData, ref int count, int x, int y)
    {
        {
            int tJ = x;
            int tI = y;
            while (tJ + 1 < I_Lie)
            {
                tJ++;
                if (curData[tI][tJ] == curData[y][x] && curData[y][x] >= 0)
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            tJ = x;
            tI = y;
            while (tJ - 1 >= 0)
            {
                tJ--;
                if (curData[tI][tJ] == curData[y][x] && curData[y][x] >= 0)
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Depth-limited search for a drag path. x is the row and y the column. Each step copies the
    /// board, swaps the gem into the next cell, counts groups on a second copy, and succeeds once
    /// count reaches maxCombo, copying the path to list_path. A path never revisits a cell, and
    /// each step allocates two full board copies.
    /// </summary>
    public bool TryExchangeAndCheckPath(int maxDepth, int maxCombo, int[][] curData, int x, int y, int delta_x, int delta_y, int depth, List<Int2> mylist)
    {
        bool ans = false;
        int curdepth = depth + 1;
        int tempcountpart1 = 0;
        // SearchPath starts with depth 1 and delta (0, 0), so the first step swaps the start cell
        // with itself and tests the board as it is. With maxDepth 6 a path holds at most 5 cells,
        // that is, 4 real swaps.
        if (curdepth > maxDepth)
        {
            return false;
        }
        Int2 ds = new Int2(x + delta_x, y + delta_y);
        if (ds.x >= 0 && ds.x < I_Hang && ds.y < I_Lie && ds.y >= 0)
        {
            List<Int2> newpath = new List<Int2>();
            foreach (Int2 temp in mylist)
            {
                if (temp.x == ds.x && temp.y == ds.y)
                {
                    return false;
                }
                newpath.Add(temp);
            }
            newpath.Add(ds);
            int[][] newData = new int[I_Hang][];
            for (int i = 0; i < I_Hang; i++)
            {
                newData[i] = new int[I_Lie];
                for (int j = 0; j < I_Lie; j++)
                {
                    newData[i][j] = curData[i][j];
                }
            }
            int temp1 = newData[x][y];
            newData[x][y] = newData[ds.x][ds.y];
            newData[ds.x][ds.y] = temp1;

            //复制两份数据
            int[][] pt1 = new int[I_Hang][];
            for (int i = 0; i < I_Hang; i++)
            {
                pt1[i] = new int[I_Lie];
                for (int j = 0; j < I_Lie; j++)
                {
                    pt1[i][j] = newData[i][j];
                }
            }
            // Groups are counted on pt1 so that newData stays unmarked for the deeper steps.
            PathJuetCheck(pt1, ref tempcountpart1);
            if (tempcountpart1 > maxCombo - 1)
            {
                PrintPathList(newpath);
                return true;
            }
            // Neighbours are tried in the order right, down, left, up, and the first success wins.
            if (TryExchangeAndCheckPath(maxDepth, maxCombo, newData, ds.x, ds.y, 0, 1, curdepth, newpath))
            {
                return true;
            }
            if (TryExchangeAndCheckPath(maxDepth, maxCombo, newData, ds.x, ds.y, 1, 0, curdepth, newpath))
            {
                return true;
            }
            if (TryExchangeAndCheckPath(maxDepth, maxCombo, newData, ds.x, ds.y, 0, -1, curdepth, newpath))
            {
                return true;
            }
            if (TryExchangeAndCheckPath(maxDepth, maxCombo, newData, ds.x, ds.y, -1, 0, curdepth, newpath))
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// World centre of the cell at row i and column j; the path drawing code passes Int2.x as the
    /// row.
    /// </summary>
    public Vector3 GetPos(int i, int j)
    {
        return this.transform.position + new Vector3(j + 0.5f, -i - 0.5f, 0f);
    }
    /// <summary>
    /// Suggests a drag when the hint feature is on and the search has not yet run in this Input
    /// phase. Every start cell is tried for a 3-group path, then for 2 and then for 1. The first
    /// hit is drawn, and after 1 fails nothing is shown.
    /// </summary>
    public void SearchPath()
    {
        if (BanGameData.b_XiongQiEnalbe == false)
        {
            return;
        }
        if (XQSearchpathFlag == false)
        {
            return;
        }
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                pathData[i][j] = ((data[i][j]) % I_AllPearlCount);
            }
        }
        // 消除路径列表
        List<Int2> myPathList = new List<Int2>();
        bool foundit = false;
        int maxcombo = 3;
        int maxstep = 6;
        while (!foundit)
        {
            for (int i = 0; i < I_Hang; i++)
            {
                for (int j = 0; j < I_Lie; j++)
                {
                    // list_path is cleared before each start cell, so only the successful path is
                    // left in it.
                    list_path.Clear();
                    myPathList.Clear();
                    Int2 ds = new Int2(i, j);
                    if (TryExchangeAndCheckPath(maxstep, maxcombo, pathData, i, j, 0, 0, 1, myPathList))
                    {
                        PrintPath();
                        foundit = true;
                        break;
                    }
                }
                if (foundit)
                {
                    break;
                }
            }
            maxcombo--;
            if (maxcombo == 0)
            {
                break;
            }
        }

        XQSearchpathFlag = false;
    }

    /// <summary>
    /// Appends the cells of the successful path to list_path in order.
    /// </summary>
    public void PrintPathList(List<Int2> myPathList)
    {
        string st = string.Empty;
        foreach (Int2 tempi in myPathList)
        {
            st += tempi.x + " " + tempi.y + " ";

            st = string.Empty;
            list_path.Add(tempi);
        }
    }
    public void PrintPath()
    {
        MakePathLine();
    }
    /// <summary>
    /// Draws a segment at the midpoint of each consecutive pair of cells, rotated 90 degrees when
    /// the rows differ. An arrow marks the last cell and a hand starts moving along the path; a
    /// one-cell path draws nothing. Each piece gets its index for BanDelayShowForNGUI, so the
    /// pieces appear in order.
    /// </summary>
    public void MakePathLine()
    {
        if (list_path != null && list_path.Count > 1)
        {
            for (int i = 0; i < list_path.Count - 1; i++)
            {
                Vector3 tempPos = (GetPos(list_path[i].x, list_path[i].y) + GetPos(list_path[i + 1].x, list_path[i + 1].y)) / 2 ;
                tempPos = tempPos + new Vector3(0, 0, -1);
                GameObject go = BanNGUITool.CreateObj(PrefabLoader.unPackLoader("UnPack/XQ/pbPathLine"), go_MainPanel.transform);
                if (list_path[i].x != list_path[i + 1].x)
                {
                    go.transform.rotation = Quaternion.Euler(0, 0, 90);
                }
                go.transform.position = BanNGUITool.EqualPanelZ(tempPos, go_MainPanel.transform);
                go.AddComponent<BanDelayShowForNGUI>().SetCount(view_list_path.Count);
                view_list_path.Add(go);
            }
            GameObject go_Arrow = BanNGUITool.CreateObj(PrefabLoader.unPackLoader("UnPack/XQ/pbPathArr"), go_MainPanel.transform);
            Vector3 vec3final = GetPos(list_path[list_path.Count - 1].x, list_path[list_path.Count - 1].y);
            go_Arrow.transform.position = BanNGUITool.EqualPanelZ(vec3final, go_MainPanel.transform);
            // The arrow keeps its prefab rotation for a final move to the right. It is turned -90
            // degrees for down, 90 for up and 180 for left.
            if (list_path[list_path.Count - 2].x < list_path[list_path.Count - 1].x)
            {
                go_Arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
            }
            if (list_path[list_path.Count - 2].x > list_path[list_path.Count - 1].x)
            {
                go_Arrow.transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            if (list_path[list_path.Count - 2].y > list_path[list_path.Count - 1].y)
            {
                go_Arrow.transform.rotation = Quaternion.Euler(0, 0, 180);
            }
            go_Arrow.AddComponent<BanDelayShowForNGUI>().SetCount(view_list_path.Count);
            view_list_path.Add(go_Arrow);
            hand = BanNGUITool.CreateObj(PrefabLoader.unPackLoader("UnPack/XQ/pbPathHand"), go_MainPanel.transform);
            Vector3 hand1 = GetPos(list_path[0].x, list_path[0].y) + new Vector3(0.2f, -0.2f, 0);
            hand.transform.position = BanNGUITool.EqualPanelZ(hand1, go_MainPanel.transform);
            view_list_path.Add(hand);
            HandMove(0);
        }
    }

    /// <summary>
    /// Tweens the hand to the next path cell over 0.8 s, with HandMoveDele as the callback for the
    /// following step. Past the last cell, the hand jumps back to the first cell and starts again,
    /// so on a 3-cell path it moves twice and then repeats.
    /// </summary>
    public void HandMove(int i)
    {
        if (i > list_path.Count - 2)
        {
            Vector3 pos_start = GetPos(list_path[0].x, list_path[0].y) + new Vector3(0.2f, -0.2f, 0);
            hand.transform.position = BanNGUITool.EqualPanelZ(pos_start, go_MainPanel.transform);
            handmovestep = 0;
            HandMove(0);
        }
        else
        {
            Vector3 pos = GetPos(list_path[i + 1].x, list_path[i + 1].y) + new Vector3(0.2f, -0.2f, 0);
            pos = BanNGUITool.EqualPanelZ(pos, go_MainPanel.transform);
            MiniItween tempMI = MiniItween.MoveTo(hand, pos, 0.8f, MiniItween.EasingType.Normal, true);
            tempMI.myDelegateFunc += new MiniItween.DelegateFunc(HandMoveDele);
            handmovestep = i + 1;
        }
    }
    private int handmovestep = 0;
    public void HandMoveDele()
    {
        HandMove(handmovestep);
    }
    /// <summary>
    /// Destroys every drawn path object, the hand included, and empties view_list_path. list_path
    /// is left as it is.
    /// </summary>
    public void ClearPathLine()
    {
        if (view_list_path != null)
        {
            if (view_list_path.Count > 0)
            {
                foreach (GameObject go in view_list_path)
                {
                    DestroyObject(go);
                }
                view_list_path.Clear();
            }
        }
    }
    GameObject hand;
    /// <summary>
    /// Writes the given board to the log one row per line, between begin and end markers.
    /// </summary>
    public void Print(int[][] curData)
    {
        Debug.Log("==============PrintBegin==================");
        string temp = string.Empty;
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                temp += " " + curData[i][j] + " ";
            }
            Debug.Log(temp);
            temp = string.Empty;
        }
        Debug.Log("==============PrintEnd==================");
    }
    #endregion
    #region Extra
    /// <summary>
    /// Flattens the board row-major at index i * I_Lie + j, which is the layout Start reads back
    /// from i_PriviousPearList.
    /// </summary>
    public int[] GetData()
    {
        int[] result = new int[I_Hang * I_Lie];
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                result[i * I_Lie + j] = data[i][j];
            }
        }
        return result;
    }
    #endregion
    #region Combo

    /// <summary>
    /// Only combos of two or more are shown by BanComboInspire.
    /// </summary>
    public void TotalComboEffect(int comboCount)
    {
        if (comboCount > 1)
        {
            BanComboInspire.Instance.SetCombo(comboCount);
        }
    }

    /// <summary>
    /// Lets other objects run coroutines on this component.
    /// </summary>
    public void StartIEnumerator(IEnumerator ie)
    {
        StartCoroutine(ie);
    }
    #endregion
    #region Other

    /// <summary>
    /// Shows the boss warning, stretched vertically by BanFitScreen.GetScale, and switches to the
    /// boss music after 1 s.
    /// </summary>
    public void VisualEffectBoss()
    {
        GameObject warningObj = EmptyLoad.CreateObj(prefab_Warning_US, go_WarningPos.transform.position, Quaternion.identity);
        Vector3 v3_Temp = warningObj.transform.localScale;
        v3_Temp = new Vector3(v3_Temp.x, v3_Temp.y * BanFitScreen.Instance.GetScale(), v3_Temp.z);
        warningObj.transform.localScale = v3_Temp;
        StartCoroutine(DelayChangeBGSound("bg_battle_boss", 1f));
    }
    List<int> list_ShowedWaveIndex = new List<int>();
    /// <summary>
    /// Shows the wave alert at most once per wave index in this scene, and restores the normal
    /// battle music after 1 s.
    /// </summary>
    public void VisualEffectWaveAlert()
    {
        DungeonsInformation curDungeInfo = BanBattle.getCurDungeonsInfo();
        if (curDungeInfo != null)
        {
            int curWaveIndex = curDungeInfo.curWave;
            if (!list_ShowedWaveIndex.Contains(curWaveIndex))
            {
                list_ShowedWaveIndex.Add(curWaveIndex);
                BanBattleWaveAlert aBWA = EmptyLoad.CreateObj(prefab_BattleWaveAlert).GetComponent<BanBattleWaveAlert>();
                aBWA.Set(curWaveIndex, curDungeInfo.totalWave);
                StartCoroutine(DelayChangeBGSound("bg_battle", 1f));
            }
        }
    }
    /// <summary>
    /// After the delay, PVP plays its own track whatever clipName says. The YuQuan stage loads
    /// clipName from its folder, and every other case swaps by name. A missing Music instance only
    /// logs a warning.
    /// </summary>
    public IEnumerator DelayChangeBGSound(string clipName, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (Music.St_Self != null)
        {
            if (BanBattle.pvp_Key)
            {
                Music.St_Self.SwapBGSound(PrefabLoader.unPackLoader("UnPack/BGM/pvpBattle") as AudioClip);
            }
            else
            {
                if (GamingUI.IsYuQuan())
                {
                    Music.St_Self.SwapBGSound(PrefabLoader.unPackLoader("UnPack/BGM/YuQuan/" + clipName) as AudioClip);
                }
                else
                {
                    Music.St_Self.SwapBGSound(clipName);
                }
            }
        }
        else
        {
            Debug.LogWarning("Music.St_Self == null");
        }
    }

    /// <summary>
    /// Time scale speeds up tweens and the f_WaitingTime and halt countdowns, but not the drag
    /// timer, which runs on real time.
    /// </summary>
    public void EnableAddSpeed()
    {
        Time.timeScale = 1.45f;
    }
    public void DisableAddSpeed()
    {
        Time.timeScale = 1f;
    }

    public void EnableTiShi()
    {
    }
    /// <summary>
    /// Hides the drawn path; list_path keeps its entries.
    /// </summary>
    public void DisableTiShi()
    {
        ClearPathLine();
    }

    /// <summary>
    /// For each 3D pet, activates every FX object flagged ON_OFF with all its children and turns
    /// the main FX key on, then passes the same switch to StageManager.
    /// </summary>
    public void EnableHighQuality()
    {
        foreach(PetBattleModel aModel in myPetManager.list_AllPets)
        {
            if (aModel.myType == PetBattleModel.Type._3DModel)
            {
                foreach(FxLife aFX in aModel.myPlayAnim_FX.myFXLife)
                {
                    if (aFX.ON_OFF)
                    {
                        Transform[] tTS = aFX.Life_FX.GetComponentsInChildren<Transform>();
                        foreach (Transform aT in tTS) {
                            aT.gameObject.SetActive(true);
                        }
                        aFX.Life_FX.SetActive(true);                        
                    }
                }
                aModel.myPlayAnim_FX.FX_Main_key = true;
            }
        }
        StageManager.Instance.EnableHighQuality();
    }
    /// <summary>
    /// Reverse of EnableHighQuality: turns off the main FX key and the flagged FX objects, then
    /// tells StageManager.
    /// </summary>
    public void DisableHighQuality()
    {
        foreach (PetBattleModel aModel in myPetManager.list_AllPets)
        {
            if (aModel.myType == PetBattleModel.Type._3DModel)
            {
                aModel.myPlayAnim_FX.FX_Main_key = false;
                foreach (FxLife aFX in aModel.myPlayAnim_FX.myFXLife)
                {
                    if (aFX.ON_OFF)
                    {
                        Transform[] tTS = aFX.Life_FX.GetComponentsInChildren<Transform>();
                        foreach (Transform aT in tTS)
                        {
                            aT.gameObject.SetActiveRecursively(false);
                        }
                        aFX.Life_FX.SetActiveRecursively(false);
                    }
                }
            }
        }
        StageManager.Instance.DisableHighQuality();
    }
    /// <summary>
    /// Waits delayCount seconds, then creates a copy of prefab 5 units toward -z from go_GemBGPos.
    /// CheckGiftEffect passes 0, 1, 2 and so on, which spaces icons one second apart.
    /// </summary>
    IEnumerator DelayGenerateGiftEffect(int delayCount, GameObject prefab)
    {
        yield return new WaitForSeconds(delayCount * 1f);
        EmptyLoad.CreateObj(prefab, go_GemBGPos.transform.position + Vector3.back * 5, Quaternion.identity);
    }
    #endregion

    #region Gifts
    /// <summary>
    /// Shows the speed-up icon once per turn when the gift factor is positive and at least three
    /// colours have been cleared.
    /// </summary>
    public void ThreeTypeSpeedUp(ref int count)
    {
        if (b_GiftComed_1)
        {
            return;
        }
        if (f_ThreeTypeSpeedUp > 0 && i_Gift_GemTypeCount >= 3)
        {
            //Show Icon
            StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(0)));
            count++;
            b_GiftComed_1 = true;
        }
    }
    /// <summary>
    /// Shows the attack-up icon once per turn when the gift factor is positive and the combo count
    /// has reached five.
    /// </summary>
    public void FiveComboAttackUp(ref int count)
    {
        if (b_GiftComed_2)
        {
            return;
        }
        if (f_FiveComboAttackUp > 0 && i_Gift_GemComboCount >= 5)
        {
            //Show Icon
            StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(1)));
            count++;
            b_GiftComed_2 = true;
        }
    }
    /// <summary>
    /// Once any colour has earned this gift, it is skipped for the rest of the turn. Otherwise the
    /// first colour, in fire, water, leaf, light, dark order, that one of our pets has as an
    /// attribute and that reached five tiles claims it.
    /// </summary>
    public void FiveCountDoubleAttack(ref int count)
    {
        if ((b_Gift_MaxFireFive2 || b_Gift_MaxWaterFive2 || b_Gift_MaxLeafFive2 || b_Gift_MaxLightFive2 || b_Gift_MaxDarkFive2))
        {
            return;
        }
        if (b_FiveCountDoubleAttack)
        {
            if (!b_Gift_MaxFireFive2 && myPetManager.HasAttribute(1) && i_Gift_MaxFireCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(2)));
                count++;
                b_Gift_MaxFireFive2 = true;
            }
            else if (!b_Gift_MaxWaterFive2 && myPetManager.HasAttribute(2) && i_Gift_MaxWaterCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(2)));
                count++;
                b_Gift_MaxWaterFive2 = true;
            }
            else if (!b_Gift_MaxLeafFive2 && myPetManager.HasAttribute(3) && i_Gift_MaxLeafCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(2)));
                count++;
                b_Gift_MaxLeafFive2 = true;
            }
            else if (!b_Gift_MaxLightFive2 && myPetManager.HasAttribute(4) && i_Gift_MaxLightCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(2)));
                count++;
                b_Gift_MaxLightFive2 = true;
            }
            else if (!b_Gift_MaxDarkFive2 && myPetManager.HasAttribute(5) && i_Gift_MaxDarkCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(2)));
                count++;
                b_Gift_MaxDarkFive2 = true;
            }
        }
    }
    /// <summary>
    /// Shows the shield icon once per turn when the gift factor is positive and five heart tiles
    /// have been cleared.
    /// </summary>
    public void FiveRecoverReduceHarm(ref int count)
    {
        if (b_Gift_MaxRecoverFive)
        {
            return;
        }
        if (f_FiveRecoverReduceHarm > 0 && i_Gift_MaxRecoverCount >= 5)
        {
            //Show Icon
            StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(3)));
            count++;
            b_Gift_MaxRecoverFive = true;
        }
    }
    /// <summary>
    /// Same rule as FiveCountDoubleAttack with its own set of flags and icon 4. It is only one
    /// colour per turn, and it needs b_FiveCountAttackAll.
    /// </summary>
    public void FiveCountAttackAll(ref int count)
    {
        if ((b_Gift_MaxFireFive || b_Gift_MaxWaterFive || b_Gift_MaxLeafFive || b_Gift_MaxLightFive || b_Gift_MaxDarkFive))
        {
            return;
        }
        if (b_FiveCountAttackAll)
        {
            if (!b_Gift_MaxFireFive && myPetManager.HasAttribute(1) && i_Gift_MaxFireCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(4)));
                count++;
                b_Gift_MaxFireFive = true;
            }
            else if (!b_Gift_MaxWaterFive && myPetManager.HasAttribute(2) && i_Gift_MaxWaterCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(4)));
                count++;
                b_Gift_MaxWaterFive = true;
            }
            else if (!b_Gift_MaxLeafFive && myPetManager.HasAttribute(3) && i_Gift_MaxLeafCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(4)));
                count++;
                b_Gift_MaxLeafFive = true;
            }
            else if (!b_Gift_MaxLightFive && myPetManager.HasAttribute(4) && i_Gift_MaxLightCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(4)));
                count++;
                b_Gift_MaxLightFive = true;
            }
            else if (!b_Gift_MaxDarkFive && myPetManager.HasAttribute(5) && i_Gift_MaxDarkCount >= 5)
            {
                //Show Icon
                StartCoroutine(DelayGenerateGiftEffect(count, GetGiftIconEffect(4)));
                count++;
                b_Gift_MaxDarkFive = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// Per-turn gift state, reset by InitGiftEffect. The flags mark gifts already shown, and the
    /// i_Gift_Max fields hold the highest count seen per colour this turn.
    /// </summary>
    bool b_GiftComed_1 = false;
    bool b_GiftComed_2 = false;
    int i_Gift_MaxRecoverCount;
    int i_Gift_MaxFireCount;
    int i_Gift_MaxWaterCount;
    int i_Gift_MaxLeafCount;
    int i_Gift_MaxLightCount;
    int i_Gift_MaxDarkCount;
    bool b_Gift_MaxRecoverFive = false;
    bool b_Gift_MaxFireFive = false;
    bool b_Gift_MaxWaterFive = false;
    bool b_Gift_MaxLeafFive = false;
    bool b_Gift_MaxLightFive = false;
    bool b_Gift_MaxDarkFive = false;
    bool b_Gift_MaxFireFive2 = false;
    bool b_Gift_MaxWaterFive2 = false;
    bool b_Gift_MaxLeafFive2 = false;
    bool b_Gift_MaxLightFive2 = false;
    bool b_Gift_MaxDarkFive2 = false;
    int i_Gift_GemComboCount;

    //数导出类型
    int i_Gift_GemTypeCount
    {
        // Number of colours, heart included, whose best count is above zero; ThreeTypeSpeedUp
        // needs 3.
        get
        {
            int i = 0;
            if (i_Gift_MaxRecoverCount > 0)
            {
                i++;
            }
            if (i_Gift_MaxFireCount > 0)
            {
                i++;
            }
            if (i_Gift_MaxWaterCount > 0)
            {
                i++;
            }
            if (i_Gift_MaxLeafCount > 0)
            {
                i++;
            }
            if (i_Gift_MaxLightCount > 0)
            {
                i++;
            }
            if (i_Gift_MaxDarkCount > 0)
            {
                i++;
            }
            return i;
        }
    }

    /// <summary>
    /// Raises the per-colour maxima to the new counts (they never drop within a turn) and stores
    /// the combo count. It then runs every gift check, and each gift can only switch on.
    /// </summary>
    void CheckGiftEffect(int heartCount, int fireCount, int waterCount, int leafCount, int lightCount, int darkCount, int comboCount)
    {
        if (heartCount > i_Gift_MaxRecoverCount)
        {
            i_Gift_MaxRecoverCount = heartCount;
        }
        if (fireCount > i_Gift_MaxFireCount)
        {
            i_Gift_MaxFireCount = fireCount;
        }
        if (waterCount > i_Gift_MaxWaterCount)
        {
            i_Gift_MaxWaterCount = waterCount;
        }
        if (leafCount > i_Gift_MaxLeafCount)
        {
            i_Gift_MaxLeafCount = leafCount;
        }
        if (lightCount > i_Gift_MaxLightCount)
        {
            i_Gift_MaxLightCount = lightCount;
        }
        if (darkCount > i_Gift_MaxDarkCount)
        {

            i_Gift_MaxDarkCount = darkCount;
        }
        i_Gift_GemComboCount = comboCount;

        // test starts at 0 on every call, so icons shown by the same call appear 0, 1 and 2 s
        // apart.
        int test = 0;
        ThreeTypeSpeedUp(ref test);
        FiveComboAttackUp(ref test);
        FiveCountDoubleAttack(ref test);
        FiveRecoverReduceHarm(ref test);
        FiveCountAttackAll(ref test);
    }

    /// <summary>
    /// Called on entering Connecting, so every gift can be earned again in the next turn.
    /// </summary>
    void InitGiftEffect()
    {
        b_GiftComed_1 = false;
        b_GiftComed_2 = false;
        i_Gift_MaxRecoverCount = 0;
        i_Gift_MaxFireCount = 0;
        i_Gift_MaxWaterCount = 0;
        i_Gift_MaxLeafCount = 0;
        i_Gift_MaxLightCount = 0;
        i_Gift_MaxDarkCount = 0;


        i_Gift_GemComboCount = 0;

        b_Gift_MaxRecoverFive = false;
        b_Gift_MaxFireFive = false;
        b_Gift_MaxWaterFive = false;
        b_Gift_MaxLeafFive = false;
        b_Gift_MaxLightFive = false;
        b_Gift_MaxDarkFive = false;
        b_Gift_MaxFireFive2 = false;
        b_Gift_MaxWaterFive2 = false;
        b_Gift_MaxLeafFive2 = false;
        b_Gift_MaxLightFive2 = false;
        b_Gift_MaxDarkFive2 = false;
    }
    /// <summary>
    /// Defaults that SetGiftEffect replaces in Start with GiftBattle's values. A zero factor or a
    /// false flag disables that gift.
    /// </summary>
    float f_ThreeTypeSpeedUp = 0.1f;
    float f_FiveComboAttackUp = 0.1f;
    bool b_FiveCountDoubleAttack = true;
    float f_FiveRecoverReduceHarm = 0.1f;
    bool b_FiveCountAttackAll = true;
    void SetGiftEffect(float threeTypeSpeedUp, float fiveComboAttackUp, bool fiveCountDoubleAttack, float fiveRecoverReduceHarm, bool fiveCountAttackAll)
    {
        f_ThreeTypeSpeedUp = threeTypeSpeedUp;
        f_FiveComboAttackUp = fiveComboAttackUp;
        b_FiveCountDoubleAttack = fiveCountDoubleAttack;
        f_FiveRecoverReduceHarm = fiveRecoverReduceHarm;
        b_FiveCountAttackAll = fiveCountAttackAll;
    }
    /// <summary>
    /// Adds 0.1 for each powered tile in the group; for example, four tiles with two of them
    /// powered give 0.2. The literal 6 equals I_AllPearlCount.
    /// </summary>
    float GetExtraPower(DisappearInfo aDisappearInfo)
    {
        float i_Result = 0f;
        foreach (TileInfo aTileInfo in aDisappearInfo.list)
        {
            if ((aTileInfo.type) / 6 >= 1)
            {
                i_Result += 0.1f;
            }
        }

        return i_Result;
    }
    #region TypeAPowerUp

    /// <summary>
    /// Powers up every cell whose code equals the given plain colour. Already powered cells hold a
    /// different code and are left alone, so colour 2 turns cells holding 2 into 8 and leaves 8
    /// unchanged.
    /// </summary>
    public void PowerUpThisTypePearl(int unStanderdType)
    {
        for (int i = 0; i < I_Hang; i++)
        {
            for (int j = 0; j < I_Lie; j++)
            {
                if (data[i][j] == unStanderdType)
                {
                    data[i][j] += I_AllPearlCount;
                    GameObject go_Temp = EmptyLoad.CreateObj(prefab_PowerUp[unStanderdType]);
                    go_Temp.transform.parent = go_Data[i][j].transform;
                    go_Temp.transform.localPosition = V3_PowerUpOffset;
                }
            }
        }
    }
    #endregion
}
