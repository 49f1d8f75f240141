/*
 * Runs the battle stage. It builds the scene and a scrolling chain of track pieces, lays out the
 * enemies, and works out a camera position, rotation and field of view that it then tweens toward.
 * Start either computes a fresh camera target or, when the static myStageData snapshot (the shape
 * GenerateStageData returns) is set, restores the camera and up to two saved track pieces. Each
 * frame, Update handles drag-to-tilt on go_CameraRotateObj, reruns the framing method once
 * b_NeedCheck is set, eases the FOV and flushes deferred tweens through MyUpdate. Go_Go and
 * Boss_Go append a piece that MoveRepeat scrolls back, with b_InMoving and b_CanGeneratePets
 * gating the next step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 舞台管理器.
/// 
/// z轴前进的概念的实现
///
/// 物体移动都是用MiniItween
/// 
/// 在MyUpdate中调用
/// </summary>
public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Upper bound for curStageIndex: the setter turns any value of 16 or more into 15.
    /// </summary>
    public const int I_AllStageCount = 16;
    /// <summary>
    /// Assigned in Start and handed out by Instance.
    /// </summary>
    private static StageManager _Instance;
    public GameObject prefab_ChangeSheepFX;
    public GameObject prefab_ChangeSheepFX_2D;

    /// <summary>
    /// 要变灰的Shader
    /// </summary>
    public Shader targetShader;
    /// <summary>
    /// When non-null at Start, camera pose and the last two track pieces are restored from it
    /// instead of being computed fresh.
    /// </summary>
    public static StageData myStageData;
    /// <summary>
    /// Start assigns this to curStageIndex, and that setter is what builds the scene.
    /// </summary>
    public static int defaultStageIndex = 0;
    /// <summary>
    /// 是否只有一个队员，并且有位置和角度信息
    /// </summary>
    public bool OneClockCamera = false;
    /// <summary>
    /// 底部游戏界面信息，在editor中决定是否显示
    /// </summary>
    public bool ShowWindowBottom = false;
    /// <summary>
    /// 需要运动的摄像机
    /// </summary>
    public Camera camera3D;
    /// <summary>
    /// 摄像机受击镜头效果
    /// </summary>
    public GameObject CameraSeismFx;
    /// <summary>
    /// Multiplies the camera height in Main_CameraMovRotFOV when there are more than two enemies.
    /// </summary>
    public float CameraHeightScale = 1f;
    public float CameraDepthScale = 1f;
    /// <summary>
    /// Extra half-width margin used in the FOV fit when there are four or more enemies.
    /// </summary>
    public float CameraWide_Offset = 1f;
    /// <summary>
    /// Scales the average enemy height to get the look-at point's y.
    /// </summary>
    public float LookAtYOffset = 0.5f;
    /// <summary>
    /// Final multiplier on the FOV computed in Main_CameraMovRotFOV.
    /// </summary>
    public float CameraFOVScale = 1f;

    /// <summary>
    /// Default camera target, used when no enemies are present or when Start is not in
    /// OneClockCamera mode.
    /// </summary>
    public Vector3 CameraDefaultPos;
    public Vector3 CameraDefaultRot;
    public float CameraDefaultFOV;
    /// <summary>
    /// Fallback model that GenerateEnemy spawns when ModelLoader returns null for the id.
    /// </summary>
    public GameObject prefab_DefaultEnemy;

    #region 重力感应
    public GameObject Gravity_O = null;
    public GameObject Gravity_S = null;
    /// <summary>
    /// Flipped each time the first of two touches ends in Update.
    /// </summary>
    private bool ScreenShow = true;
    #endregion
    /// <summary>
    /// Current camera target position, relative to this object in the framing code. It is tweened
    /// to and saved by GenerateStageData.
    /// </summary>
    [System.NonSerialized]
    public Vector3 CameraGoPos = Vector3.zero;
    [System.NonSerialized]
    public Vector3 CameraGoRot = Vector3.zero;
    #region 摄像机抖动
    /// <summary>
    /// 主摄像机抖动子摄像机
    /// </summary>
    public GameObject go_CameraShake;
    #endregion

    #region 摄像机镜头
    /// <summary>
    /// 镜头晃动的容器
    /// </summary>
    public GameObject go_CameraRotateObj;
    /// <summary>
    /// Clamp limits in degrees for the drag yaw (X pair) and pitch (Y pair) applied in
    /// OnMyMouseButtonMove.
    /// </summary>
    public float f_RotateMinAngleX;
    public float f_RotateMaxAngleX;
    public float f_RotateMinAngleY;
    public float f_RotateMaxAngleY;
    /// <summary>
    /// Degrees per reference pixel of drag; see OnMyMouseButtonMove for the resolution scaling.
    /// </summary>
    public float f_RotateParam;
    /// <summary>
    /// Drag anchor recorded by OnMyMouseButtonDown: pointer coordinates and the holder's angle at
    /// that moment.
    /// </summary>
    private float f_RotateStartPosX;
    private float f_RotateStartAngleX;
    private float f_RotateStartPosY;
    private float f_RotateStartAngleY;
    /// <summary>
    /// Set while the pointer is in the drag zone, so Update can reset the tilt once the pointer
    /// leaves it.
    /// </summary>
    private bool b_NeedCheckRotate = false;
    #endregion




    /// <summary>
    /// Enemy count at the last framing. Both framing methods compare it with list_Enemy.Count, and
    /// only a growth in count triggers a new layout.
    /// </summary>
    private int CharacterNumber = 0;
    [System.NonSerialized]
    public float CameraGoFOV;
    /// <summary>
    /// Raised by AddEnemy, RemoveEnemy and a non-OneClock Start. Update clears it and runs one
    /// framing pass.
    /// </summary>
    private bool b_NeedCheck = false;

    [System.NonSerialized]
    public bool GravityOnOff = false;
    /// <summary>
    /// Cleared while track pieces are moving and set again when MoveRepeat finishes or when not in
    /// ball mode.
    /// </summary>
    private bool _b_CanGeneratePets;

    /// <summary>
    /// While true, Go_Go and Boss_Go return at once, so scroll animations never overlap.
    /// </summary>
    private bool b_InMoving = false;


    #region 粒子特效
    /// <summary>
    /// Distinct GameObjects that carry particle systems in the current scene, toggled by the
    /// quality switches.
    /// </summary>
    private GameObject[] SceneParticleObject;
    #endregion

    /// <summary>
    /// 所有的可以出现的场景.
    /// </summary>
    public GameObject[] allStage2D;
    /// <summary>
    /// Clamped stage index; read it through curStageIndex, whose setter also rebuilds the scene.
    /// </summary>
    private int _curStageIndex;
    /// <summary>
    /// Instance of the current scene prefab, replaced each time curStageIndex is set.
    /// </summary>
    private GameObject go_CurStage;

    public Curve myCurve;
    /// <summary>
    /// 音效
    /// </summary>
    public AudioClip sound_Walk;

    public Vector3 PVP_CameraDefaultPos;
    public Vector3 PVP_CameraDefaultRot;
    public float PVP_CameraDefaultFOV;


    /// <summary>
    /// Position of list_Enemy[0] inside the height-sorted list_Copy. Sort sets it, and the PVP
    /// layout uses it to choose the formation.
    /// </summary>
    [System.NonSerialized]
    public int index;

    public GameObject PVPSky;
    public GameObject PVPBossUp;
    [System.NonSerialized]
    public GameObject temp_PVPSky;
    [System.NonSerialized]
    public GameObject temp_PVPBossUp;

    [System.NonSerialized]
    public List<PlayAnim_FX> list_Enemy = new List<PlayAnim_FX>();

    [System.NonSerialized]
    public bool GravityWorldOA = true; //加速度场  True坐标模式   false速度模式

    /// <summary>
    /// Track pieces ordered oldest first, so the last entry is the newest, furthest-forward piece.
    /// </summary>
    private List<StageRepeatObject> list_Repeat = new List<StageRepeatObject>();

    /// <summary>
    /// Seconds the new piece takes to drop into place; MoveRepeat also waits this long before
    /// scrolling.
    /// </summary>
    public float F_TimeNewRepeatUp = 0.5f;
    /// <summary>
    /// Seconds for the scroll of all pieces and for the camera shake tween, and the extra wait
    /// before pets may spawn again.
    /// </summary>
    public float F_TimeNewRepeatGo = 3f;
    /// <summary>
    /// Piece count above which MoveRepeat destroys the oldest piece, one per call.
    /// </summary>
    public int I_MaxRepeat = 3;
    /// <summary>
    /// Spot for the first piece, relative to this object's position.
    /// </summary>
    private Vector3 v3_Stage_Repeat_Offset = new Vector3(0, 0, -6.295135f);
    /// <summary>
    /// 摄像机移动的距离，近战
    /// </summary>
    public float f_CameraShakeWaklDistance = 4f;

    /// <summary>
    /// 摄像机移动的距离,远程
    /// </summary>
    public float f_CameraShakemRunDistance = 8f;

    /// <summary>
    /// 10000 on every axis marks that no deferred camera tween is pending. MyUpdate tests for the
    /// same value and writes it back after starting a tween.
    /// </summary>
    private Vector3 v3_MiniItweenMoveTo = new Vector3(10000, 10000, 10000);
    private Vector3 v3_MiniItweenRotateTo = new Vector3(10000, 10000, 10000);
    private string str_ID = "1";

    /// <summary>
    /// Height-sorted copy of list_Enemy that Sort fills; the PVP layout positions enemies through
    /// it.
    /// </summary>
    [System.NonSerialized]
    public List<PlayAnim_FX> list_Copy = new List<PlayAnim_FX>();

    /// <summary>
    /// PVP framing multipliers: look-at height, camera height, camera depth and FOV for groups.
    /// </summary>
    public float PVP_lookPosScle_Y = 0.3f;
    public float PVP_CameraPosScle_Y = 0.5f;
    public float PVP_CameraPosScle_Z = 1f;
    public float PVP_FOVScale = 1f;

    /// <summary>
    /// Depth and FOV multipliers that replace the group ones when exactly one enemy is present in
    /// PVP.
    /// </summary>
    public float PVP_OneAttackCameraPosScle_Z = 2f;
    public float PVP_OneAttackFOVScale = 1.2f;
    /// <summary>
    /// 是否可以开启慢动作
    /// </summary>
    /// <returns></returns>
    public static bool SlowMotionEnable()
    {
        if (Application.loadedLevelName == "Game")
        {
            Battle curBattle = Manager.St_Self.myPveManager.battle;
            if (curBattle.getCurDungeonsInfo().curWave >= curBattle.getCurDungeonsInfo().totalWave && StageManager.Instance != null && StageManager.Instance.list_Enemy.Count <= 1)
            {
                return true;
            }
        }
        return false;
    }
    #region 单例
    /// <summary>
    /// Returns the instance registered in Start, or null before any Start has run.
    /// </summary>
    public static StageManager Instance
    {
        get
        {
            if (_Instance != null)
            {
                return _Instance;
            }
            return null;
        }
    }
    #endregion
    #region 重力感应
    /// <summary>
    /// Stops any rotate tween on the holder so the drag starts from its current tilt, then stores
    /// the pointer and angle anchors. The angles are normalised to about -180..180 so the clamp in
    /// OnMyMouseButtonMove compares like with like.
    /// </summary>
    public void OnMyMouseButtonDown(float posX, float posY)
    {
        MiniItween.DeleteType(go_CameraRotateObj, MiniItween.Type.Rotate);
        f_RotateStartPosX = posX;
        f_RotateStartAngleX = GetRotateAngleX();
        f_RotateStartPosY = posY;
        f_RotateStartAngleY = GetRotateAngleY();
    }

    /// <summary>
    /// Turns the pointer offset from the anchor into yaw and pitch. Horizontal offset is scaled by
    /// 640/Screen.width, so a full-width drag always gives 640*f_RotateParam degrees. For example,
    /// on a 1280-wide screen a 100 px drag with f_RotateParam 0.1 adds 100*0.1*640/1280 = 5 degrees
    /// to the anchor yaw before clamping. Vertical offset is scaled by 960/Screen.height and
    /// halved, so a full-height drag gives 480*f_RotateParam degrees.
    /// </summary>
    public void OnMyMouseButtonMove(float posX, float posY)
    {
        //横向
        float angle = (posX - f_RotateStartPosX) * f_RotateParam * 640 / Screen.width;
        angle += f_RotateStartAngleX;
        angle = Mathf.Clamp(angle, f_RotateMinAngleX, f_RotateMaxAngleX);
        //纵向
        float angle2 = (posY - f_RotateStartPosY) * f_RotateParam * 960 / Screen.height * 0.5f;
        angle2 += f_RotateStartAngleY;
        angle2 = Mathf.Clamp(angle2, f_RotateMinAngleY, f_RotateMaxAngleY);
        // Vertical drag drives the X (pitch) Euler angle and horizontal drag drives the Y (yaw)
        // angle; roll is always zero.
        go_CameraRotateObj.transform.rotation = Quaternion.Euler(angle2, angle, 0);
    }
    #endregion

    /// <summary>
    /// 可否进行召唤
    /// </summary>
    public bool b_CanGeneratePets
    {
        get
        {
            bool tempValue = _b_CanGeneratePets;
            return tempValue;
        }
        set
        {
            _b_CanGeneratePets = value;
        }
    }
    /// <summary>
    /// Registers the singleton, then sets curStageIndex, which destroys any old scene and builds
    /// the new one before the rest of Start runs.
    /// </summary>
    void Start()
    {
        _Instance = this;
        curStageIndex = defaultStageIndex;
        CharacterNumber = list_Enemy.Count;
        // Fresh battle: fit the camera viewport, choose a camera target and place the first track
        // piece.
        if (myStageData == null)
        {
            #region 设置裁剪的尺寸
            if (BanBattle.pvp_Key)
            {
                // The viewport's bottom edge is width*0.6/height, capped at 0.4. On a 640x960
                // screen this is exactly 0.4. The non-PVP branch uses 0.83 and a 0.54 cap, so
                // 640x960 gives 0.553, which is cut to 0.54. The framing methods later read this
                // rect.yMin back.
                float myRect = (float)Screen.width * 0.6f / (float)Screen.height;
                if (myRect > 0.4f)
                {
                    myRect = 0.4f;
                }
                camera3D.rect = new Rect(0, myRect, 1, 1);
            }
            else
            {
                float myRect = (float)Screen.width * 0.83f / (float)Screen.height;
                if (myRect > 0.54f)
                {
                    myRect = 0.54f;
                }
                camera3D.rect = new Rect(0, myRect, 1, 1);
            }
            #endregion
            // OneClockCamera keeps this object's own pose as the target. Otherwise b_NeedCheck
            // makes the first Update run the framing method.
            if (OneClockCamera)
            {
                CameraGoPos = this.gameObject.transform.position;
                CameraGoRot = this.gameObject.transform.rotation.eulerAngles;
                CameraGoFOV = camera3D.fieldOfView;
            }
            else
            {
                b_NeedCheck = true;
                if (BanBattle.pvp_Key)
                {
                    CameraGoPos = PVP_CameraDefaultPos;
                    CameraGoRot = PVP_CameraDefaultRot;
                    CameraGoFOV = PVP_CameraDefaultFOV;
                }
                else
                {
                    CameraGoPos = CameraDefaultPos;
                    CameraGoRot = CameraDefaultRot;
                    CameraGoFOV = CameraDefaultFOV;
                }
            }
            // With no enemies the defaults win, even over OneClockCamera, and the camera starts a
            // 3 s tween right away.
            if (list_Enemy.Count == 0)
            {
                if (BanBattle.pvp_Key)
                {
                    CameraGoPos = PVP_CameraDefaultPos;
                    CameraGoRot = PVP_CameraDefaultRot;
                    CameraGoFOV = PVP_CameraDefaultFOV;
                }
                else
                {
                    CameraGoPos = CameraDefaultPos;
                    CameraGoRot = CameraDefaultRot;
                    CameraGoFOV = CameraDefaultFOV;
                }
                MiniItween.MoveTo(camera3D.gameObject, CameraGoPos, 3f, MiniItween.EasingType.EaseOutQuad);
                MiniItween.RotateTo(camera3D.gameObject, CameraGoRot, 3f, MiniItween.EasingType.EaseOutQuad);
                OneClockCamera = false;
            }
            // With list_Repeat still empty, this puts the first normal piece at the offset without
            // any scroll.
            Go_Go();
        }
        else
        {
            // Restore branch: rebuild the camera and the last two track pieces from the saved
            // snapshot.
            Debug.LogWarning("myStageData.i_LockedPetID:" + myStageData.i_LockedPetID);
            if ( myStageData.i_LockedPetID!= -1)
            {
                Manager.St_Self.myPetManager.myLockEnemyManager.i_LockIndex = myStageData.i_LockedPetID;
            }
            CameraGoPos = myStageData.cameraPos.Vector3Value();
            CameraGoRot = myStageData.cameraRotation.Vector3Value();
            CameraGoFOV = myStageData.cameraFieldOfView;

            // The camera is placed at once relative to this object. Its FOV starts 5 degrees
            // wider, and the Lerp in Update eases it back toward CameraGoFOV.
            camera3D.gameObject.transform.position = GetPos(myStageData.cameraPos.Vector3Value());
            camera3D.gameObject.transform.localEulerAngles = myStageData.cameraRotation.Vector3Value();
            camera3D.fieldOfView = myStageData.cameraFieldOfView + 5;
            StageRepeatObject TempObject;
            StageRepeatObject TempObject2;
            TempObject = null;
            // Saved code 0 spawns the stage's normal piece, 1 spawns its boss piece, and -1 spawns
            // nothing.
            if (myStageData.lastOneStageID == 0)
            {
                TempObject = EmptyLoad.CreateObj2(allStage(curStageIndex).prefab_Normal, GetPos(v3_Stage_Repeat_Offset), Quaternion.identity).GetComponent<StageRepeatObject>();
            }
            else if (myStageData.lastOneStageID == 1)
            {
                TempObject = EmptyLoad.CreateObj2(allStage(curStageIndex).prefab_Boss, GetPos(v3_Stage_Repeat_Offset), Quaternion.identity).GetComponent<StageRepeatObject>();
            }
            else if (myStageData.lastOneStageID == -1)
            {

            }
            TempObject2 = null;
            if (myStageData.lastTwoStageID == 0)
            {
                TempObject2 = EmptyLoad.CreateObj2(allStage(curStageIndex).prefab_Normal, GetPos(v3_Stage_Repeat_Offset), Quaternion.identity).GetComponent<StageRepeatObject>();
            }
            else if (myStageData.lastTwoStageID == 1)
            {
                TempObject2 = EmptyLoad.CreateObj2(allStage(curStageIndex).prefab_Boss, GetPos(v3_Stage_Repeat_Offset), Quaternion.identity).GetComponent<StageRepeatObject>();
            }
            else if (myStageData.lastTwoStageID == -1)
            {

            }

            // The older saved piece is moved back by its own length and added first, so the list
            // stays oldest-first with the newer piece at the end, the order GenerateStageData
            // reads.
            if (TempObject2 != null)
            {
                TempObject2.transform.position += Vector3.back * TempObject2.f_Length;
                list_Repeat.Add(TempObject2);
                if (!BanGameData.b_GraphicQuality)
                {
                    TempObject2.DisableParticles();
                }
            }
            if (TempObject != null)
            {

                list_Repeat.Add(TempObject);
                if (!BanGameData.b_GraphicQuality)
                {
                    TempObject.DisableParticles();
                }
            }
        }
        // Runs after Go_Go in the fresh branch as well, so the flag always ends Start as false.
        _b_CanGeneratePets = false;
    }

    /// <summary>
    /// 得到当前场景图ID
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int getCityType(BattleData data)
    {
        int index = 0;
        SubDungeons subDungeons = data.getSubDungeons();

        int cityId = subDungeons.cityid;

        Dungeons dungeons = null;

        if (onApplicationLaunched.dungeonsController.DungeonsList.TryGetValue(cityId, out dungeons))
        {
            index = dungeons.stageType;
        }
        return index - 1;
    }
    #region 镜头移动
    /// <summary>
    /// Reads the holder's yaw and maps values above 180 to negatives, e.g. 350 becomes -10, so it
    /// can be compared with the signed clamp limits.
    /// </summary>
    float GetRotateAngleX()
    {
        float temp_value = go_CameraRotateObj.transform.eulerAngles.y;
        if (temp_value > 180)
        {
            return temp_value - 360;
        }
        else if (temp_value < -180)
        {
            return temp_value + 360;
        }
        return temp_value;
    }
    /// <summary>
    /// Same mapping as GetRotateAngleX, applied to the pitch (X Euler angle).
    /// </summary>
    float GetRotateAngleY()
    {
        float temp_value = go_CameraRotateObj.transform.eulerAngles.x;
        if (temp_value > 180)
        {
            return temp_value - 360;
        }
        else if (temp_value < -180)
        {
            return temp_value + 360;
        }
        return temp_value;
    }
    #endregion
    /// <summary>
    /// 公共的Update
    /// 使用调度器可以加快速度，每帧调用，耗内存大
    /// </summary>
    void Update()
    {
        // Drag-to-tilt is off in PVP while the PVP battle is in use or has a focused entry.
        bool IsPvp = BanBattle.pvp_Key && (BanPvpBattle.Instance.IsUse() || BanPvpBattle.Instance.focusPBM != null);
        if (BanGameData.b_UseTouchOrGravity && !IsPvp)
        {
            // Tilt input only counts in these battle states.
            switch (Manager.St_Self.GetState())
            {
                case Manager.State.Input:
                case Manager.State.Check:
                case Manager.State.Combo:
                case Manager.State.Connecting:
                case Manager.State.ConfirmSkill:
                    if (Input.GetKeyDown(KeyCode.B))
                    {
                        Debug.Log("f_RotateStartPosX:" + f_RotateStartPosX);
                        Debug.Log("f_RotateStartAngleX:" + f_RotateStartAngleX);
                        Debug.Log("f_RotateStartPosY:" + f_RotateStartPosY);
                        Debug.Log("f_RotateStartAngleY:" + f_RotateStartAngleY);
                    }
                    // Only a pointer whose world y lies more than 0.5 above the pet start row
                    // drives the tilt; below that line the tilt is released.
                    Vector3 temp_p = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                    if (temp_p.y > Manager.St_Self.v3_MyPetStartPos.y + 0.5f)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            OnMyMouseButtonDown(Input.mousePosition.x, Input.mousePosition.y);
                        }
                        else if (Input.GetMouseButton(0))
                        {
                            OnMyMouseButtonMove(Input.mousePosition.x, Input.mousePosition.y);
                        }
                        else if (Input.GetMouseButtonUp(0))
                        {
                            // On release, the holder eases back to no tilt over 1 s.
                            MiniItween.RotateTo(go_CameraRotateObj, Quaternion.identity, 1, MiniItween.EasingType.EaseOutQuint);
                        }
                        b_NeedCheckRotate = true;
                    }
                    else
                    {
                        // The first frame the pointer is outside the drag zone, the anchor resets
                        // and the tilt eases back once.
                        if (b_NeedCheckRotate)
                        {
                            OnMyMouseButtonDown(Input.mousePosition.x, Input.mousePosition.y);
                            b_NeedCheckRotate = false;
                            MiniItween.RotateTo(go_CameraRotateObj, Quaternion.identity, 1, MiniItween.EasingType.EaseOutQuint);
                        }
                    }
                    break;
            }
        }
      
        #region 重力感应
        // With exactly two touches, ScreenShow flips when the first touch ends; the other touch
        // phases do nothing.
        if (Input.touchCount == 2)
        {
            Touch temp_t = Input.touches[0];
            if (temp_t.phase == TouchPhase.Began || temp_t.phase == TouchPhase.Moved || temp_t.phase == TouchPhase.Stationary)
            { }
            else if (temp_t.phase == TouchPhase.Ended)
            {
                if (ScreenShow)
                {
                    ScreenShow = false;
                }
                else
                {
                    ScreenShow = true;
                }
            }
        }
        #endregion
        // The flag is cleared before framing, so each raise gives one pass. The framing methods
        // still do nothing when the enemy count is unchanged.
        if (b_NeedCheck)
        {
            b_NeedCheck = false;
            if (BanBattle.pvp_Key)
            {
                MainPVP_CameraMovRotFOV();
            }
            else
            {
                Main_CameraMovRotFOV();
            }
        }
        // Lerp with Time.deltaTime closes that fraction of the remaining gap each frame, e.g.
        // about 1/60 at 60 fps, so the FOV approaches its target gradually. This only happens once
        // the pet drop is done.
        if (Manager.St_Self.myPetManager.myPetDropManager.IsDone())
        {
            camera3D.fieldOfView = Mathf.Lerp(camera3D.fieldOfView, CameraGoFOV, Time.deltaTime);
        }
        // Starts any camera tween that Main_CameraMovRotFOV deferred.
        MyUpdate();
    }
    /// <summary>
    /// 获得这页
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public StagePrefabInfo allStage(int index)
    {
        return (PrefabLoader.getPrefab("Pack/SceneObj/SceneObj"+index, LoadType.OTHER_RES) as GameObject).GetComponent<StagePrefabInfo>();
    }
    /// <summary>
    /// 场景所有的东西
    /// </summary>
    /// <returns></returns>
    public GameObject GetCurStage()
    {
        return go_CurStage;
    }
    /// <summary>
    /// 当前关卡
    /// </summary>
    public int curStageIndex
    {
        get
        {
            return _curStageIndex;
        }
        set
        {
            // Destroys the previous scene instance before clamping and rebuilding.
            _curStageIndex = value;
            if (go_CurStage != null)
            {
                Destroy(go_CurStage);
            }
            _curStageIndex = _curStageIndex < I_AllStageCount ? _curStageIndex : (I_AllStageCount - 1);
            // Ball mode builds the 3D scene plus a 2D backdrop; any other mode builds the PVP sky
            // instead.
            if (BanBattle.g_B_UseBall)
            {
                if (allStage(_curStageIndex).prefab_Scene != null)
                {
                    // The 2D backdrop comes from allStage2D at the same clamped index, so that
                    // array must hold at least index+1 entries. The backdrop is parented to the
                    // gem background anchor, not to go_CurStage.
                    GameObject back = EmptyLoad.CreateObj2(allStage2D[_curStageIndex], Manager.St_Self.go_GemBGPos.transform.position, allStage2D[_curStageIndex].transform.rotation);
                    back.transform.parent = Manager.St_Self.go_GemBGPos.transform;

                    // All of GenerateSceneIE's work runs before its only yield, so go_CurStage is
                    // set by the time this setter returns.
                    StartCoroutine(GenerateSceneIE());
                }
                else
                {
                    Debug.Log("Current dont have " + defaultStageIndex + " scene");
                }
            }
            else
            {
                CreatePvpStage();
            }
        }
    }
    /// <summary>
    /// Instantiates the scene at this object's position, collects each distinct GameObject that
    /// carries a ParticleSystem, then applies the current quality setting to them.
    /// </summary>
    IEnumerator GenerateSceneIE()
    {
        go_CurStage = EmptyLoad.CreateObj2(allStage(_curStageIndex).prefab_Scene);
        go_CurStage.transform.position = GetPos(Vector3.zero);
        List<GameObject> list = new List<GameObject>();
        ParticleSystem[] Particles = go_CurStage.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem aPS in Particles)
        {
            if (!list.Contains(aPS.gameObject))
            {
                list.Add(aPS.gameObject);
            }
        }
        SceneParticleObject = list.ToArray();
        if (BanGameData.b_GraphicQuality)
        {
            EnableHighQuality();
        }
        else
        {
            DisableHighQuality();
        }
        yield return null;
    }
    /// <summary>
    /// 开启粒子
    /// </summary>
    public void EnableHighQuality()
    {
        if (BanBattle.g_B_UseBall)
        {
            #region 背景粒子
            foreach (StageRepeatObject aSRO in list_Repeat)
            {
                if (aSRO != null)
                {
                    aSRO.EnableParticles();
                }
            }
            #endregion
            #region 场景粒子
            // Null until GenerateSceneIE has run, hence the check.
            if (SceneParticleObject != null && SceneParticleObject.Length > 0)
            {
                foreach (GameObject ag in SceneParticleObject)
                {
                    ag.SetActiveRecursively(true);
                }
            }
            #endregion
            #region 场景雾效
            StageScene aScene = go_CurStage.GetComponent<StageScene>();
            if (aScene != null)
            {
                aScene.go_Fog.SetActiveRecursively(true);
            }
            #endregion
        }
        else
        {
            #region PVP场景背景
            if (temp_PVPSky != null)
            {
                int temp_iCount = 0;
                ParticleSystem[] temp_Particles = temp_PVPSky.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem aPS in temp_Particles)
                {
                    aPS.gameObject.renderer.enabled = true;
                    temp_iCount += 1;
                }
                Debug.LogWarning("temp_PVPSky != null enable:" + temp_iCount);
            }
            #endregion
        }
    }
    /// <summary>
    /// 关闭粒子
    /// </summary>
    public void DisableHighQuality()
    {
        if (BanBattle.g_B_UseBall)
        {
            #region 背景粒子
            foreach (StageRepeatObject aSRO in list_Repeat)
            {
                if (aSRO != null)
                {
                    aSRO.DisableParticles();
                }
            }
            #endregion
            #region 场景粒子
            if (SceneParticleObject != null && SceneParticleObject.Length > 0)
            {
                foreach (GameObject ag in SceneParticleObject)
                {
                    ag.SetActiveRecursively(false);
                }
            }
            #endregion
            #region 场景雾效
            StageScene aScene = go_CurStage.GetComponent<StageScene>();
            if (aScene != null)
            {
                aScene.go_Fog.SetActiveRecursively(false);
            }
            #endregion
        }
        else
        {
            #region PVP场景背景
            if (temp_PVPSky != null)
            {
                int temp_iCount = 0;
                ParticleSystem[] temp_Particles = temp_PVPSky.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem aPS in temp_Particles)
                {
                    aPS.gameObject.renderer.enabled = false;
                    temp_iCount += 1;
                }
                Debug.LogWarning("temp_PVPSky != null disable:" + temp_iCount);
            }
            #endregion
        }
    }

    #region 环绕场景
    /// <summary>
    /// Returns the live list, so changes made by callers affect the scrolling and
    /// GenerateStageData.
    /// </summary>
    public List<StageRepeatObject> GetListRepeat()
    {
        return list_Repeat;
    }
    /// <summary>
    /// Destroys every piece's GameObject, then empties the list.
    /// </summary>
    private void ClearRepeatlist()
    {
        if (list_Repeat != null)
        {
            for (int i = 0; i < list_Repeat.Count; i++)
            {
                Destroy(list_Repeat[i].gameObject);
            }
            list_Repeat.Clear();
        }
    }
    /// <summary>
    /// Ignored while pieces are moving. Outside ball mode it only re-allows pets. Otherwise it
    /// plays the wave alert, spawns a normal piece (particles stripped on low quality) and hands it
    /// to the private overload.
    /// </summary>
    public void Go_Go()
    {
        if (b_InMoving)
        {
            return;
        }
        if (!BanBattle.g_B_UseBall)
        {
            b_CanGeneratePets = true;
            b_InMoving = false;
            return;
        }
        // The prefab is looked up once for the null test and again for the spawn.
        if (allStage(curStageIndex).prefab_Normal != null)
        {
            Manager.St_Self.VisualEffectWaveAlert();

            StageRepeatObject TempObject = EmptyLoad.CreateObj2(allStage(curStageIndex).prefab_Normal).GetComponent<StageRepeatObject>();
            if (!BanGameData.b_GraphicQuality)
            {
                TempObject.DisableParticles();
            }
            Go_Go(TempObject);
        }
        else
        {
            Debug.LogError("Error:" + curStageIndex + " is null");
        }
    }
    /// <summary>
    /// Same flow as Go_Go, but it uses the stage's boss piece and the boss visual effect.
    /// </summary>
    public void Boss_Go()
    {
        if (b_InMoving)
        {
            return;
        }
        if (!BanBattle.g_B_UseBall)
        {
            b_CanGeneratePets = true;
            b_InMoving = false;
            return;
        }
        if (allStage(curStageIndex).prefab_Boss != null)
        {
            Manager.St_Self.VisualEffectBoss();
            StageRepeatObject TempObject = EmptyLoad.CreateObj2(allStage(curStageIndex).prefab_Boss).GetComponent<StageRepeatObject>();
            if (!BanGameData.b_GraphicQuality)
            {
                TempObject.DisableParticles();
            }
            Go_Go(TempObject);
        }
        else
        {
            Debug.LogError("Error:" + curStageIndex + " is null");
        }
    }
    /// <summary>
    /// With existing pieces, the new one is placed directly after the newest, at its position plus
    /// f_Length forward. It then starts f_Height higher and tweens down over F_TimeNewRepeatUp,
    /// while MoveRepeat is scheduled. For example, a last piece at z=0 with length 6 puts the new
    /// one at z=6. On an empty list the piece is set at the offset with no animation and b_InMoving
    /// stays false. Either way, the piece is appended last.
    /// </summary>
    private void Go_Go(StageRepeatObject aStageRepeatObject)
    {
        if (b_InMoving)
        {
            return;
        }
        if (!BanBattle.g_B_UseBall)
        {
            b_CanGeneratePets = true;
            b_InMoving = false;
            return;
        }
        if (list_Repeat.Count > 0)
        {
            StageRepeatObject UpObject = list_Repeat[list_Repeat.Count - 1];
            StageRepeatObject NewObject = aStageRepeatObject;
            NewObject.transform.position = UpObject.transform.position + Vector3.forward * (UpObject.f_Length);
            Vector3 TempPos = NewObject.transform.position;
            NewObject.transform.position = NewObject.transform.position + Vector3.up * NewObject.f_Height;
            MiniItween.MoveTo(NewObject.gameObject, TempPos, F_TimeNewRepeatUp, MiniItween.EasingType.EaseOutQuart, true).b_handleScaleTime = true;

            StartCoroutine(MoveRepeat(F_TimeNewRepeatUp));

            b_CanGeneratePets = false;
            b_InMoving = true;
        }
        else
        {
            aStageRepeatObject.transform.position = GetPos(v3_Stage_Repeat_Offset);
            b_CanGeneratePets = false;
            b_InMoving = false;
        }
        list_Repeat.Add(aStageRepeatObject);
    }
    /// <summary>
    /// Waits for the drop, trims the oldest piece if the count exceeds I_MaxRepeat, then shakes the
    /// camera and slides every piece back by the length of the piece that was newest before the
    /// drop. After F_TimeNewRepeatGo it reopens pet spawning and new moves.
    /// </summary>
    private IEnumerator MoveRepeat(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (list_Repeat != null && list_Repeat.Count > 0)
        {
            if (list_Repeat.Count > I_MaxRepeat)
            {
                StageRepeatObject temp = list_Repeat[0];
                list_Repeat.Remove(temp);
                Destroy(temp.gameObject);
            }
            if (Music.St_Self != null) //null.MissingReferenceException
            {
                Music.St_Self.Play(sound_Walk);
            }

            // The second-last piece is the one that was newest before the drop. With I_MaxRepeat
            // of at least 2, two pieces remain here after trimming.
            StageRepeatObject aSRO = list_Repeat[list_Repeat.Count - 2];
            // The piece's name picks the shake height: "Boss" uses the walk distance (4 by
            // default), "Normal" the run distance (8). The motion is shaped by myCurve's
            // AnimationCurve.
            if (aSRO.name.Contains("Boss"))
            {
                MiniItween itween = MiniItween.MoveTo(go_CameraShake,
                   Vector3.up * f_CameraShakeWaklDistance,
                    F_TimeNewRepeatGo,
                   MiniItween.EasingType.AnimationCurve);
                itween.myExtraData = new ForMiniItween.ExtraData(myCurve.curve);
                itween.b_handleScaleTime = true;
            }
            else if (aSRO.name.Contains("Normal"))
            {
                MiniItween itween = MiniItween.MoveTo(go_CameraShake,
                    Vector3.up * f_CameraShakemRunDistance,
                    F_TimeNewRepeatGo,
                    MiniItween.EasingType.AnimationCurve);
                itween.myExtraData = new ForMiniItween.ExtraData(myCurve.curve);
                itween.b_handleScaleTime = true;
            }
            else
            {
                Debug.LogError("can not come here");
            }
            // For example, pieces at z = -6, 0, 6 with the middle one 6 long become -12, -6, 0, so
            // the new piece ends where the old newest piece was.
            float moveDistance = aSRO.f_Length;
            for (int i = 0; i < list_Repeat.Count; i++)
            {
                Vector3 NewPos = list_Repeat[i].gameObject.transform.position;
                NewPos += Vector3.back * moveDistance;
                MiniItween.MoveTo(list_Repeat[i].gameObject, NewPos, F_TimeNewRepeatGo, MiniItween.EasingType.EaseInOutQuad, true).b_handleScaleTime = true;
            }
        }

        yield return new WaitForSeconds(F_TimeNewRepeatGo);
        b_CanGeneratePets = true;
        b_InMoving = false;
    }
    #endregion
    /// <summary>
    /// Once the pet drop is done, starts the deferred 3 s move and rotate at most once each and
    /// resets the pending marker.
    /// </summary>
    private void MyUpdate()
    {
        if (Manager.St_Self.myPetManager.myPetDropManager.IsDone())
        {
            if (v3_MiniItweenMoveTo != new Vector3(10000, 10000, 10000))
            {
                MiniItween.MoveTo(camera3D.gameObject, v3_MiniItweenMoveTo, 3f, MiniItween.EasingType.EaseOutQuad).b_handleScaleTime = true;
                v3_MiniItweenMoveTo = new Vector3(10000, 10000, 10000);
            }
            if (v3_MiniItweenRotateTo != new Vector3(10000, 10000, 10000))
            {
                MiniItween.RotateTo(camera3D.gameObject, v3_MiniItweenRotateTo, 3f, MiniItween.EasingType.EaseOutQuad).b_handleScaleTime = true;
                v3_MiniItweenRotateTo = new Vector3(10000, 10000, 10000);
            }
        }
    }
    #region 获得位置
    /// <summary>
    /// Stage positions are kept relative to this object; OriginalPos does the reverse.
    /// </summary>
    private Vector3 GetPos(float x, float y, float z)
    {
        return this.transform.position + new Vector3(x, y, z);
    }
    private Vector3 GetPos(Vector3 v3)
    {
        return this.transform.position + v3;
    }
    #endregion


    public void StageCome()
    {
    }
    /// <summary>
    /// Adding or removing an enemy flags a reframe on the next Update. List order matters, since
    /// list_Enemy[0] is the focus for Sort and for single-enemy camera data.
    /// </summary>
    public void AddEnemy(PlayAnim_FX aEnemy)
    {
        b_NeedCheck = true;
        list_Enemy.Add(aEnemy);
    }
    public void RemoveEnemy(PlayAnim_FX aEnemy)
    {
        b_NeedCheck = true;
        list_Enemy.Remove(aEnemy);
    }
    /// <summary>
    /// 生成人物
    /// </summary>
    public PlayAnim_FX GenerateEnemy(int id)
    {
        Object temp_O = ModelLoader.get3DModel(id);
        GameObject g = null;
        if (temp_O != null)
        { 
            g = EmptyLoad.CreateObj2(temp_O, this.gameObject.transform.position, (temp_O as GameObject).transform.rotation);
        }
        else
        {
            g = EmptyLoad.CreateObj2(prefab_DefaultEnemy, this.gameObject.transform.position, prefab_DefaultEnemy.transform.rotation); 
        }
        PlayAnim_FX t = g.GetComponent<PlayAnim_FX>();
        t.b_UseRandAmin = false;
        t.i_Num = id;
        return t;
    }
    /// <summary>
    /// 把移动了后的坐标转成默认坐标
    /// </summary>
    private Vector3 OriginalPos(Vector3 v3)
    {
        return v3 - this.transform.position;
    }

    /// <summary>
    /// 根据位置排序
    /// </summary>
    public void Sort()
    {
        index = 0;
        list_Copy.Clear();
        foreach (PlayAnim_FX aPFX in list_Enemy)
        {
            list_Copy.Add(aPFX);
        }
        for (int i = 0; i < list_Copy.Count; i++)
        {
            for (int j = i + 1; j < list_Copy.Count; j++)
            {
                if (list_Copy[i].Scaleplate_Height > list_Copy[j].Scaleplate_Height)
                {
                    PlayAnim_FX temp = list_Copy[i];
                    list_Copy[i] = list_Copy[j];
                    list_Copy[j] = temp;
                }
            }
        }
        for (int i = 0; i < list_Copy.Count; i++)
        {
            if (list_Copy[i] == list_Enemy[0] && index == 0)
            {
                index = i;
            }
        }
    }
    /// <summary>
    /// 创建PVP的场景
    /// </summary>
    public void CreatePvpStage()
    {
        if (temp_PVPSky == null)
        {
            temp_PVPSky = EmptyLoad.CreateObj(PVPSky, this.transform.position, Quaternion.identity);
            if (!BanGameData.b_GraphicQuality)
            {
                DisableHighQuality();
            }
        }
        if (temp_PVPBossUp == null)
        {
            temp_PVPBossUp = EmptyLoad.CreateObj(PVPBossUp, this.transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Runs only when the enemy count has changed. With zero enemies it uses the PVP defaults. When
    /// the count grew, it lays out the sorted enemies and computes a new camera target; when it
    /// shrank but is not zero, the previous target is tweened again.
    /// </summary>
    public void MainPVP_CameraMovRotFOV()
    {
        if (CharacterNumber != list_Enemy.Count)
        {
            CreatePvpStage();
            if (list_Enemy.Count == 0)
            {
                CameraGoPos = PVP_CameraDefaultPos;
                CameraGoRot = PVP_CameraDefaultRot;
                CameraGoFOV = PVP_CameraDefaultFOV;
            }
            else if (CharacterNumber < list_Enemy.Count)
            {
                Sort();
                float temp_MaxHeight = 0;
                float temp_MaxLong = 0;
                float temp_All_W = 0;
                float temp_All_H = 0;
                float temp_All_L = 0;
                int i;
                for (i = 0; i < list_Enemy.Count; i++)
                {
                    temp_All_W += list_Enemy[i].Scaleplate_PVP_Wide;
                    temp_All_H += list_Enemy[i].Scaleplate_PVP_Height;
                    temp_All_L += list_Enemy[i].Scaleplate_PVP_Long;
                    if (temp_MaxHeight < list_Enemy[i].Scaleplate_PVP_Height)
                    {
                        temp_MaxHeight = list_Enemy[i].Scaleplate_PVP_Height;
                    }
                    if (temp_MaxLong < list_Enemy[i].Scaleplate_PVP_Long)
                    {
                        temp_MaxLong = list_Enemy[i].Scaleplate_PVP_Long;
                    }
                }
                float temp_CurHeight = 0;
                int temp_i = 0;
                int temp_j = 0;
                // When the focus sorts into the first three: the focus stands at the back centre,
                // the next two others flank it at the back, offset by half their combined widths,
                // and two more go to the front flanks at their own half width. For example, a
                // focus 2 wide and a neighbour 1 wide put the neighbour at x=-1.5. Once four
                // others are placed (temp_i at 4), any further ones keep their positions.
                if (index <= 2)//站最后，斜排
                {
                    for (i = 0; i < list_Copy.Count; i++)
                    {
                        if (index != i)
                        {
                            if (temp_i == 0)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(Vector3.left * ((list_Copy[index].Scaleplate_PVP_Wide + list_Copy[i].Scaleplate_PVP_Wide) / 2f) - Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 1;
                                if (list_Copy[i].Scaleplate_PVP_Height > temp_CurHeight)
                                {
                                    temp_CurHeight = list_Copy[i].Scaleplate_PVP_Height;
                                }
                            }
                            else if (temp_i == 1)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(-Vector3.left * ((list_Copy[index].Scaleplate_PVP_Wide + list_Copy[i].Scaleplate_PVP_Wide) / 2f) - Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 2;
                                if (list_Copy[i].Scaleplate_PVP_Height > temp_CurHeight)
                                {
                                    temp_CurHeight = list_Copy[i].Scaleplate_PVP_Height;
                                }
                            }
                            else if (temp_i == 2)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(-Vector3.left * (list_Copy[i].Scaleplate_PVP_Wide) / 2f + Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 3;
                            }
                            else if (temp_i == 3)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(Vector3.left * (list_Copy[i].Scaleplate_PVP_Wide) / 2f + Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 4;
                            }
                        }
                        else
                        {
                            list_Copy[i].gameObject.transform.position = GetPos(-Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                            if (list_Copy[i].Scaleplate_PVP_Height > temp_CurHeight)
                            {
                                temp_CurHeight = list_Copy[i].Scaleplate_PVP_Height;
                            }
                        }
                    }
                    // Sorted entries from the fourth on are lifted by the tallest back-row height
                    // found above.
                    for (i = 0; i < list_Copy.Count; i++)
                    {
                        if (i >= 3)
                        {
                            list_Copy[i].gameObject.transform.position += Vector3.up * temp_CurHeight;
                        }
                    }
                }
                else//站最前，横排
                {
                    for (i = 0; i < list_Copy.Count; i++)
                    {
                        if (index != i)
                        {
                            if (temp_i == 0)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(Vector3.left * (list_Copy[i].Scaleplate_PVP_Wide) / 2f - Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 1;
                                if (list_Copy[i].Scaleplate_PVP_Height > temp_CurHeight)
                                {
                                    temp_CurHeight = list_Copy[i].Scaleplate_PVP_Height;
                                }
                            }
                            else if (temp_i == 1)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(-Vector3.left * (list_Copy[i].Scaleplate_PVP_Wide) / 2f - Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 2;
                                if (list_Copy[i].Scaleplate_PVP_Height > temp_CurHeight)
                                {
                                    temp_CurHeight = list_Copy[i].Scaleplate_PVP_Height;
                                }
                            }
                            else if (temp_i == 2)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(-Vector3.left * ((list_Copy[index].Scaleplate_PVP_Wide + list_Copy[i].Scaleplate_PVP_Wide) / 2f) + Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 3;
                            }
                            else if (temp_i == 3)
                            {
                                list_Copy[i].gameObject.transform.position = GetPos(Vector3.left * ((list_Copy[index].Scaleplate_PVP_Wide + list_Copy[i].Scaleplate_PVP_Wide) / 2f) + Vector3.forward * temp_MaxLong / 2f - list_Copy[i].ScaleplateOffset);
                                temp_i = 4;
                            }
                        }
                        else
                        {
                            list_Copy[i].gameObject.transform.position = GetPos(Vector3.forward * (temp_MaxLong) / 2f - list_Copy[i].ScaleplateOffset);
                        }
                    }
                    for (i = 0; i < list_Copy.Count; i++)
                    {
                        if (i >= 2)
                        {
                            list_Copy[i].gameObject.transform.position += Vector3.up * temp_CurHeight;
                        }
                    }
                }
                ///粗略算出摄像机位置
                ///最宽的地方
                float temp_MaxW = 0;
                for (i = 0; i < list_Enemy.Count; i++)
                {
                    Vector3 temp_AA = OriginalPos(list_Enemy[i].gameObject.transform.position);
                    float temp_Value = Mathf.Abs(temp_AA.x) + list_Enemy[i].Scaleplate_PVP_Wide * 0.5f;
                    if (temp_MaxW < temp_Value)
                    {
                        temp_MaxW = temp_Value;
                    }
                }
                Debug.Log("最宽位置为:" + temp_MaxW);
                ///最高的一点Z=TempValue(是最高的点在XZ坐标系上的投影)
                ///CameraHeight = TempValue较大时
                float temp_MaxY = 0;
                for (i = 0; i < list_Copy.Count; i++)
                {
                    Vector3 temp_AA = list_Copy[i].gameObject.transform.position;
                    float temp_HeightValue = temp_AA.y + list_Copy[i].Scaleplate_PVP_Height;
                    if (temp_MaxY < temp_HeightValue)
                    {
                        temp_MaxY = temp_HeightValue;
                    }
                }
                // Starts at 0, so only back edges behind z=0 can lower it.
                float temp_MinZ = 0;
                for (i = 0; i < list_Copy.Count; i++)
                {
                    float temp_ZValue = list_Copy[i].gameObject.transform.position.z - list_Copy[i].Scaleplate_PVP_Long * 0.5f;
                    if (temp_MinZ > temp_ZValue)
                    {
                        temp_MinZ = temp_ZValue;
                    }
                }
                // The width used is at least 1.2 times the height, so tall groups push the camera
                // back too. For example, MaxY 5 and MaxW 3 gives 6.
                if (temp_MaxW <= temp_MaxY * 1.2f)
                {
                    temp_MaxW = temp_MaxY * 1.2f;
                }
                // Depth is -(|MinZ| + 2*MaxW) times the scale. For example, MinZ -1 and MaxW 6
                // give z=-13 at scale 1; a single enemy uses the one-attack depth scale and the
                // full MaxY as height.
                if (list_Enemy.Count == 1)
                {
                    CameraGoPos = new Vector3(0, temp_MaxY, -(Mathf.Abs(temp_MinZ) + temp_MaxW * 2) * PVP_OneAttackCameraPosScle_Z);
                }
                else
                {
                    CameraGoPos = new Vector3(0, temp_MaxY * PVP_CameraPosScle_Y, -(Mathf.Abs(temp_MinZ) + temp_MaxW * 2) * PVP_CameraPosScle_Z);
                }
                Vector3 _lookPos = new Vector3(0, temp_MaxY * PVP_lookPosScle_Y, 0);
                // The camera aims at a point on the centre line at MaxY times the look-at scale.
                CameraGoRot = Quaternion.LookRotation(_lookPos - CameraGoPos).eulerAngles;
                //得到Z的迭度
                float temp_MinFOV = 0;
                for (i = 0; i < list_Enemy.Count; i++)
                {
                    Vector3 temp_AA = OriginalPos(list_Enemy[i].gameObject.transform.position);
                    float temp_CenterValue = Mathf.Abs(temp_AA.x) + list_Enemy[i].Scaleplate_PVP_Wide * 0.5f;
                    float temp_Distance = Vector3.Distance(CameraGoPos, _lookPos + new Vector3(0, 0, temp_AA.z));
                    temp_CenterValue = temp_CenterValue * Screen.height / Screen.width * (1 - camera3D.rect.yMin);
                    temp_MinFOV = Mathf.Atan(temp_CenterValue / temp_Distance) * 180 / Mathf.PI * 2;
                    if (temp_MinFOV > CameraGoFOV)
                    {
                        CameraGoFOV = temp_MinFOV;
                    }
                }
                if (list_Enemy.Count == 1)
                {
                    CameraGoFOV = CameraGoFOV * PVP_OneAttackFOVScale;
                }
                else
                {
                    CameraGoFOV = CameraGoFOV * PVP_FOVScale;
                }
                // The boss-up object is raised to the tallest back-row height.
                Vector3 temp_CC = temp_PVPBossUp.gameObject.transform.position;
                temp_CC.y = temp_CurHeight;
                temp_PVPBossUp.gameObject.transform.position = temp_CC;
            }
            MiniItween.DeleteType(this.gameObject, MiniItween.Type.Move);
            MiniItween.DeleteType(this.gameObject, MiniItween.Type.Rotate);
            MiniItween.MoveTo(camera3D.gameObject, CameraGoPos, 3f, MiniItween.EasingType.EaseOutQuad);
            MiniItween.RotateTo(camera3D.gameObject, CameraGoRot, 3f, MiniItween.EasingType.EaseOutQuad);
        }
        // Recorded whether or not the count changed, so the next call compares against this count.
        CharacterNumber = list_Enemy.Count;
    }

    /// <summary>
    /// Runs only when the enemy count has changed. It first stores the current accelerometer
    /// reading as the gravity baseline. With zero enemies it uses the defaults. When the count
    /// grew, it uses a single enemy's own camera data if that enemy has it, and otherwise lines the
    /// enemies up and fits the camera to them.
    /// </summary>
    public void Main_CameraMovRotFOV()
    {
        if (CharacterNumber != list_Enemy.Count)
        {
            CameraGravity_Fx.GravityDefault_X = Input.acceleration.x;
            CameraGravity_Fx.GravityDefault_Y = Input.acceleration.y;
            CameraGravity_Fx.GravityDefault_Z = Input.acceleration.z;
            if (list_Enemy.Count == 0)
            {
                CameraGoPos = CameraDefaultPos;
                CameraGoRot = CameraDefaultRot;
                CameraGoFOV = CameraDefaultFOV;
            }
            if (CharacterNumber < list_Enemy.Count)
            {
                if (list_Enemy.Count == 1 && list_Enemy[0].CamearDataKey)
                {
                    list_Enemy[0].transform.position = GetPos(Vector3.zero - list_Enemy[0].ScaleplateOffset);
                    CameraGoPos = list_Enemy[0].CamearDataPos;
                    CameraGoRot = list_Enemy[0].CamearDataRot;
                    CameraGoFOV = list_Enemy[0].CamearDataFOV;
                }
                else
                {
                    float temp_MaxHeight = 0;
                    float temp_MaxLong = 0;
                    float temp_All_W = 0;
                    float temp_All_H = 0;
                    float temp_All_L = 0;
                    for (int i = 0; i < list_Enemy.Count; i++)
                    {
                        temp_All_W += list_Enemy[i].Scaleplate_Wide;
                        temp_All_H += list_Enemy[i].Scaleplate_Height;
                        temp_All_L += list_Enemy[i].Scaleplate_Long;
                        if (temp_MaxHeight < list_Enemy[i].Scaleplate_Height)
                        {
                            temp_MaxHeight = list_Enemy[i].Scaleplate_Height;
                        }
                        if (temp_MaxLong < list_Enemy[i].Scaleplate_Long)
                        {
                            temp_MaxLong = list_Enemy[i].Scaleplate_Long - list_Enemy[i].ScaleplateOffset.z;
                        }
                    }
                    // Enemies are placed left to right, centred on this object. For example,
                    // widths 2,2,2 (total 6) give x = -2, 0, 2. Each enemy also gets the camera
                    // hit effect.
                    float temp_RecordWide = temp_All_W;
                    for (int i = 0; i < list_Enemy.Count; i++)
                    {
                        list_Enemy[i].gameObject.transform.position = GetPos(Vector3.left * (temp_RecordWide - list_Enemy[i].Scaleplate_Wide / 2f - temp_All_W / 2f) - list_Enemy[i].ScaleplateOffset);
                        temp_RecordWide -= list_Enemy[i].Scaleplate_Wide;
                        list_Enemy[i].CameraFx_IN = CameraSeismFx;
                    }
                    // Height is the default y for up to two enemies, otherwise (default y +
                    // tallest) times CameraHeightScale. Depth backs off by the summed heights plus
                    // lengths, e.g. heights 1,1 and lengths 2,2 put the camera at z=-6.
                    if (list_Enemy.Count <= 2)
                    {
                        CameraGoPos = Vector3.up * CameraDefaultPos.y - Vector3.forward * (temp_All_H + temp_All_L);
                    }
                    else
                    {
                        CameraGoPos = Vector3.up * (CameraDefaultPos.y + temp_MaxHeight) * CameraHeightScale - Vector3.forward * (temp_All_H + temp_All_L);
                    }
                    // The camera is kept at or above y=0 and no further forward than the default
                    // z.
                    if (CameraGoPos.y < 0)
                    {
                        CameraGoPos.y = 0;
                    }
                    if (CameraGoPos.z > CameraDefaultPos.z)
                    {
                        CameraGoPos.z = CameraDefaultPos.z;
                    }
                    // For example, an average height of 2 with LookAtYOffset 0.5 aims at y=1.
                    Vector3 _lookPos = new Vector3(0, temp_All_H / (float)list_Enemy.Count * LookAtYOffset, 0);
                    CameraGoRot = Quaternion.LookRotation(_lookPos - CameraGoPos).eulerAngles;
                    // Pitch is mapped into the signed range, e.g. 350 becomes -10.
                    if (CameraGoRot.x > 180)
                    {
                        CameraGoRot.x -= 360;
                    }
                    else if (CameraGoRot.x < -180)
                    {
                        CameraGoRot.x += 360;
                    }
                    // Half-width to fit, with a margin that depends on the count: the tallest
                    // height for up to two enemies, half of it for three, and CameraWide_Offset
                    // for more.
                    float temp_AA;
                    if (list_Enemy.Count <= 2)
                    {
                        temp_AA = temp_All_W / 2f + temp_MaxHeight;
                    }
                    else if (list_Enemy.Count == 3)
                    {
                        temp_AA = temp_All_W / 2f + temp_MaxHeight * 0.5f;
                    }
                    else
                    {
                        temp_AA = temp_All_W / 2f + CameraWide_Offset;
                    }
                    float tempD = Vector3.Distance(CameraGoPos, _lookPos);
                    temp_AA = temp_AA * Screen.height / Screen.width * (1 - camera3D.rect.yMin);
                    // The same vertical-FOV conversion as the PVP path, measured to the look-at
                    // point and scaled by CameraFOVScale; a single enemy gets a further 1.2 times.
                    CameraGoFOV = Mathf.Atan(temp_AA / tempD) * 180 / Mathf.PI * 2 * CameraFOVScale;
                    if (list_Enemy.Count == 1)
                    {
                        CameraGoFOV = CameraGoFOV * 1.2f;
                    }
                }
            }
            MiniItween.DeleteType(this.gameObject, MiniItween.Type.Move);
            MiniItween.DeleteType(this.gameObject, MiniItween.Type.Rotate);
            // Tween now if the pet drop is done; otherwise store the target for MyUpdate to start
            // later.
            if (Manager.St_Self.myPetManager.myPetDropManager.IsDone())
            {
                MiniItween.MoveTo(camera3D.gameObject, CameraGoPos, 3f, MiniItween.EasingType.EaseOutQuad).b_handleScaleTime = true;
                MiniItween.RotateTo(camera3D.gameObject, CameraGoRot, 3f, MiniItween.EasingType.EaseOutQuad).b_handleScaleTime = true;
            }
            else
            {
                v3_MiniItweenMoveTo = CameraGoPos;
                v3_MiniItweenRotateTo = CameraGoRot;
            }
            CharacterNumber = list_Enemy.Count;
        }
    }

    /// <summary>
    /// Snapshots the camera target, the i_Index codes of the newest and second-newest pieces (-1
    /// when only one exists) and the locked pet index. list_Repeat must hold at least one piece.
    /// </summary>
    public StageData GenerateStageData()
    {
        StageData temp_data = new StageData();
        temp_data.cameraPos = new V4(CameraGoPos);
        temp_data.cameraRotation = new V4(CameraGoRot);
        temp_data.cameraFieldOfView = CameraGoFOV;
        temp_data.lastOneStageID = list_Repeat[list_Repeat.Count - 1].i_Index;
        if (list_Repeat.Count >= 2)
        {
            temp_data.lastTwoStageID = list_Repeat[list_Repeat.Count - 2].i_Index;
        }
        else
        {
            temp_data.lastTwoStageID = -1;
        }

        temp_data.i_LockedPetID = Manager.St_Self.myPetManager.myLockEnemyManager.i_LockIndex;
        return temp_data;
    }
}
