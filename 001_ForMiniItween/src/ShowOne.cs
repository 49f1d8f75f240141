/*
 * Runs a character showcase stage. One prefab per show kind is created on first use, parked 1000
 * units along negative X, and kept in a static slot. GenerateEnemy loads a model by ID, puts it
 * under the character stance and sets NewCharacter, so the next Update builds a backdrop that
 * matches the model's team and fits the camera to the model's height. When an egg is shown, the
 * model is lifted 100 units and tempPlayObjUp lowers it again after a delay. Update also turns
 * mouse drags into stance rotation that slows down and then eases back to zero, plays animations
 * in turn on each click, and can step through model IDs in test mode.
 */
using UnityEngine;

public class ShowOne : MonoBehaviour	
{
    /// <summary>
    /// Chooses which prefab CreateShowOne loads and which static slot DeleteShowPet clears.
    /// </summary>
    public enum SHOW_TYPE :int
    {
        SHOW_ONE = 0,
        COMPOUND = 1,
        EVOLUTION = 2,
        MERGE = 3,
        LOTTERY = 4,
    }
    /// <summary>
    /// CameraMove multiplies the model height by this to get the camera's lift; e.g. height 2 × 0.5
    /// raises the camera position by 1 above this object.
    /// </summary>
    public float Camera_UP_Scale = 0.5f;
    public Vector3 DefaultCameraRotation = new Vector3(15, 0, 0);
    /// <summary>
    /// Third factor, after model height and Screen_Scale, in both the orthographic size and the
    /// field of view set by CameraMove.
    /// </summary>
    public float C_CameraScale = 5;
    public GameObject OBJ_Camera_Rotation;
    public GameObject OBJ_Camera_Rotation_Offse;
    /// <summary>
    /// When nonzero, Start turns the offset rig by this many degrees about Y and clears Screen_Key,
    /// which hides the backdrop. CreateScreen also uses it as the stand's Y rotation.
    /// </summary>
    public float CameraRotYOffse;
    public GameObject OBJ_Camera_Position;
    public GameObject OBJ_CharacterStance;
    /// <summary>
    /// GenerateEnemy hands CameraSeismFx to the model's CameraFx_IN only when this is true and the
    /// effect is assigned.
    /// </summary>
    public bool CameraSeism_Key = false;
    public GameObject CameraSeismFx;
    public Camera C_Camera;
    /// <summary>
    /// Indexed by the screen ID that CreateScreen derives from the team, which is 0 to 4, so each
    /// team that occurs needs an entry here.
    /// </summary>
    public GameObject[] All_Screen;
    public GameObject[] All_ShowStage;
    public bool Screen_Key = true;
    public float Screen_Scale = 0.5f; //场景动画的缩放
    public float ShowStage_Scale = 1f; //模型垫子的缩放
    public float Speciality_Scale = 1f; //特效缩放
    /// <summary>
    /// CreateScreen spawns an effect only when this is true and All_Speciality is non-empty;
    /// All_Speciality is indexed by the same screen ID as All_Screen.
    /// </summary>
    private bool Use_Speciality = false;
    private GameObject[] All_Speciality;
    /// <summary>
    /// Set by GenerateEnemy and consumed once by the next Update. That Update reads the team and
    /// heights from the model that has just been spawned.
    /// </summary>
    [System.NonSerialized]
    public bool NewCharacter;
    /// <summary>
    /// Index of the animation the next click plays; it wraps from 4 back to 0.
    /// </summary>
    [System.NonSerialized]
    public int CharacterAminNo = 0;
    /// <summary>
    /// Time.time before which clicks play no animation; each accepted click moves it 2 seconds
    /// ahead.
    /// </summary>
    [System.NonSerialized]
    public float CharacterAminTime = 0;
    public GameObject prefab_DefaultEnemy;
    /// <summary>
    /// Indexed by CharacterEggID in both GenerateEnemy overloads.
    /// </summary>
    public GameObject[] EggObj;
    public bool useEggObjFx = false;
    public int CharacterEggID = 0;
    public GameObject[] AddoneEggFX;

    [System.NonSerialized]
    public int ShowCharacterID;
    [System.NonSerialized]
	public PlayAnim_FX tempPlayAnim_FX;
    [System.NonSerialized]
    public GameObject AddOneEggFX;
    [System.NonSerialized]
    public Vector2 Touch_O = new Vector2(0, 0);
    [System.NonSerialized]
    public Vector2 Touch_Go = new Vector2(0, 0);

    [System.NonSerialized]
    public GameObject Now_Screen;
    [System.NonSerialized]
    public GameObject Now_ShowStage;
    [System.NonSerialized]
    public GameObject Now_Speciality;
    /// <summary>
    /// True after a release while NowRot decays. MiniItween_GO is then true during the wait before
    /// the stance tweens back to zero.
    /// </summary>
    [System.NonSerialized]
    public bool AutoRotKey = false;
    [System.NonSerialized]
    public bool MiniItween_GO = false;
    /// <summary>
    /// Seconds to wait after the spin stops before the return starts; BakeTime is the length of the
    /// return tween.
    /// </summary>
    public float BackWaitTime = 3;
    public float BakeTime = 5;
    [System.NonSerialized]
    public float NowTime = 0;
    /// <summary>
    /// Signed turn speed in degrees per second, applied as minus NowRot × deltaTime to the stance's
    /// Y angle.
    /// </summary>
    [System.NonSerialized]
    public float NowRot = 0;
    /// <summary>
    /// NowRotUpSheep turns drag pixels into speed. NowRotDownSheep is taken off NowRot's magnitude
    /// once per frame during spin-down.
    /// </summary>
    public float NowRotUpSheep = 1;
    public float NowRotDownSheep = 1;
    [System.NonSerialized]
    public GameObject tempCharacterEgg;
    /// <summary>
    /// Delay before the three-argument GenerateEnemy lowers the model. EggPlayManShow_Time is the
    /// one-argument overload's delay, and EggScale multiplies the egg size.
    /// </summary>
    public float EggObjFx_Time = 2;
    public float EggPlayManShow_Time = 1;
    public float EggScale = 0.3f;

    /// <summary>
    /// When false, CreateScreen destroys any stand instead of spawning one, and CameraMove skips
    /// scaling it.
    /// </summary>
    public bool bShowStage = true;

    public delegate void OverShowEggAnimation();
    /// <summary>
    /// Raised by OverEggAnimation, which the three-argument GenerateEnemy subscribes to the egg's
    /// OneAminPlay.myOverAnimation.
    /// </summary>
    public event OverShowEggAnimation myOverShowEggAnimation;

    /// <summary>
    /// Turns the stance at once by minus AddRota degrees about Y, keeping only Y, and adds AddRota
    /// to NowRot. It cancels the rotate tween and both auto flags, so NowRot is only spent once
    /// AutoRotKey is set again on a mouse release.
    /// </summary>
    public void Rota_Obj(float AddRota)
    {
        MiniItween.DeleteType(OBJ_CharacterStance.gameObject, MiniItween.Type.Rotate);
        AutoRotKey = false;
        MiniItween_GO = false;
        Vector3 tempVector = OBJ_CharacterStance.transform.rotation.eulerAngles;
        NowRot += AddRota;
        OBJ_CharacterStance.transform.rotation = Quaternion.Euler(new Vector3(0, tempVector.y - AddRota, 0));
    }

    /// <summary>
    /// Per-kind instances, filled on first access by the getters below. CreateShowOne can return
    /// null, so a getter may return null and try again on its next access.
    /// </summary>
    private static ShowOne _lotteryInstance;
    private static ShowOne _soInstance;
    public static ShowOne lotteryInstance
    {
        get
        {
            if (_lotteryInstance == null)
            {
                _lotteryInstance = CreateShowOne(SHOW_TYPE.LOTTERY);
            }
            return _lotteryInstance;
        }
        set { _lotteryInstance = value; }
    }
    /// <summary>
    /// Assigning any value, even a live instance, clears this slot, so the next get creates a fresh
    /// prefab. soCompound and soEvolution behave the same way, while lotteryInstance and soMergeOne
    /// store the value given.
    /// </summary>
    public static ShowOne soInstance {
		get {
			if (_soInstance == null) {
				_soInstance = CreateShowOne(SHOW_TYPE.SHOW_ONE);
			}
			return _soInstance;
		}
		set { _soInstance = null; }
	}
    private static ShowOne _soCompound;
    public static ShowOne soCompound
    {
        get
        {
            if (_soCompound == null)
            {
                _soCompound = CreateShowOne(SHOW_TYPE.COMPOUND);
            }
            return _soCompound;
        }
        set { _soCompound = null; }
    }
    private static ShowOne _soEvolution;
    public static ShowOne soEvolution
    {
        get
        {
            if (_soEvolution == null)
            {
                _soEvolution = CreateShowOne(SHOW_TYPE.EVOLUTION);
            }
            return _soEvolution;
        }
        set { _soEvolution = null; }
    }
    private static ShowOne _soMergeOne;
    public static ShowOne soMergeOne
    {
        get
        {
            if (_soMergeOne == null)
            {
                _soMergeOne = CreateShowOne(SHOW_TYPE.MERGE);
            }
            return _soMergeOne;
        }
        set { _soMergeOne = value; }
    }



    /// <summary>
    /// Returns null when TALVENOPrefabsManager.pbManagerInstance is not set, so callers must check
    /// before use.
    /// </summary>
    public static ShowOne CreateShowOne(SHOW_TYPE type)
    {
        if (TALVENOPrefabsManager.pbManagerInstance != null)
        {
            Object tempOBJ = null;
            // A SHOW_TYPE value outside these five cases leaves tempOBJ null before CreateObj.
            switch (type)
            {
                case SHOW_TYPE.SHOW_ONE:
                    tempOBJ = PrefabLoader.getCommonPrefab("Pack/RalsalixResources/OneCharacterShow_nl", LoadType.GAMEOBJECT);
                    break;
                case SHOW_TYPE.COMPOUND:
                    tempOBJ = PrefabLoader.getCommonPrefab("Pack/RalsalixResources/ShowOneCompound_nl", LoadType.GAMEOBJECT);
                    break;
                case SHOW_TYPE.EVOLUTION:
                    tempOBJ = PrefabLoader.getCommonPrefab("Pack/RalsalixResources/ShowOneEvolution_nl", LoadType.GAMEOBJECT);
                    break;
                case SHOW_TYPE.MERGE:
                    tempOBJ = PrefabLoader.getCommonPrefab("Pack/RalsalixResources/OneCharacterShowMeger_nl", LoadType.GAMEOBJECT);
                    break;
                case SHOW_TYPE.LOTTERY:
                    tempOBJ = PrefabLoader.getCommonPrefab("Pack/RalsalixResources/OneCharacterShow_NewEgg_nl", LoadType.GAMEOBJECT);
                    break;
            }

            GameObject tempEnemy = EmptyLoad.CreateObj(tempOBJ);
            ShowOne tempShowOneMain = tempEnemy.GetComponent<ShowOne>();
            tempShowOneMain.transform.position = new Vector3(-1000, 0f, 0f);
            return tempShowOneMain;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Removes the model, backdrop, egg and egg effect but keeps this object for reuse. The pending
    /// tempPlayObjUp is cancelled first so it cannot run on a destroyed model. Destroying
    /// Now_Screen also removes the stand and effect that CreateScreen parented to it.
    /// </summary>
    public void ClearShowOne()
    {
        CancelInvoke("tempPlayObjUp");
        if (tempPlayAnim_FX != null)
        {
            Destroy(tempPlayAnim_FX.gameObject);
            tempPlayAnim_FX = null;
        }

        if (Now_Screen != null)
        {
            Destroy(Now_Screen.gameObject);
            Now_Screen = null;
        }
        if (tempCharacterEgg != null)
        {
            Destroy(tempCharacterEgg.gameObject);
        }
        if (AddOneEggFX != null)
        {
            Destroy(AddOneEggFX.gameObject);
        }
    }


    /// <summary>
    /// Destroys the stored instance of the given kind. Unity's == treats a destroyed object as
    /// null, so the next getter access builds a new one.
    /// </summary>
    public static void DeleteShowPet(SHOW_TYPE type)
    {   
        switch (type)
		{
			case SHOW_TYPE.SHOW_ONE:
                if (_soInstance != null) _soInstance.DeleteShowOne();
				break;
			case SHOW_TYPE.COMPOUND:
                if (_soCompound != null) _soCompound.DeleteShowOne();
				break;
			case SHOW_TYPE.EVOLUTION:
                if (_soEvolution != null) _soEvolution.DeleteShowOne();
				break;
            case SHOW_TYPE.MERGE:
                if (_soMergeOne != null) _soMergeOne.DeleteShowOne();
                break;
        case SHOW_TYPE.LOTTERY:
                if (_lotteryInstance != null) _lotteryInstance.DeleteShowOne();
                break;
		}
	}

    /// <summary>
    /// Does the same teardown as ClearShowOne, then destroys this GameObject as well.
    /// </summary>
    public void DeleteShowOne()
    {
        if (tempPlayAnim_FX != null)
        {
            Destroy(tempPlayAnim_FX.gameObject);
            tempPlayAnim_FX = null;
        }
        if (Now_Screen != null)
        {
            Destroy(Now_Screen.gameObject);
            Now_Screen = null;
        }
        if (tempCharacterEgg != null)
        {
            Destroy(tempCharacterEgg.gameObject);
        }
        if (AddOneEggFX != null)
        {
            Destroy(AddOneEggFX.gameObject);
        }
        Destroy(this.gameObject);
       

    }

	/// <summary>
	/// Applies the default camera tilt. A nonzero CameraRotYOffse also clears Screen_Key, and
	/// CreateScreen then disables every backdrop renderer.
	/// </summary>
	void Start () 
	{
		OBJ_Camera_Rotation.gameObject.transform.rotation 
			= Quaternion.Euler(DefaultCameraRotation);
        if (CameraRotYOffse != 0)
        {
            OBJ_Camera_Rotation_Offse.gameObject.transform.rotation 
                = Quaternion.Euler(0, CameraRotYOffse, 0);
            Screen_Key = false;
        }
	}

    /// <summary>
    /// Step of the test sequence; -1 means no step has run for the current pass.
    /// </summary>
    [System.NonSerialized]
    public int MainManNow = -1;
    [System.NonSerialized]
    public bool NewAT_Key = false;
    public bool Try_Key = false;
    public int Try_Main_ID = 0;
    public float Try_TimeSpeed = 10;
    public float Try_ID_Max = 1000;
    /// <summary>
    /// Test cycler. Each time the model reports "idle", the step advances and NewAT_Key arms it.
    /// Steps 1 to 8 play Idle through Die, and step 8 resets to -1. Step 0 does nothing and leaves
    /// NewAT_Key set. With no model, it moves to the next ID and spawns it if ModelLoader returns a
    /// model; e.g. Try_Main_ID 0 becomes 1.
    /// </summary>
    private void MyTry()
    {
            if(tempPlayAnim_FX!=null)
            {
                if (tempPlayAnim_FX.GetCurAnim() == "idle")
                {
                    MainManNow++;
                    NewAT_Key = true;
                    // Speeds up game time globally while testing; e.g. 10 makes animations run ten
                    // times faster. This method does not restore it.
                    Time.timeScale = Try_TimeSpeed;
                }
                if (NewAT_Key)
                {
                    switch (MainManNow)
                    {
                        case 0:
                            break;
                        case 1:
                            tempPlayAnim_FX.Idle();
                            NewAT_Key = false;
                            break;
                        case 2:
                            tempPlayAnim_FX.Attack();
                            NewAT_Key = false;
                            break;
                        case 3:
                            tempPlayAnim_FX.Skill();
                            NewAT_Key = false;
                            break;
                        case 4:
                            tempPlayAnim_FX.Free1();
                            NewAT_Key = false;
                            break;
                        case 5:
                            tempPlayAnim_FX.Free2();
                            NewAT_Key = false;
                            break;
                        case 6:
                            tempPlayAnim_FX.Touch();
                            NewAT_Key = false;
                            break;
                        case 7:
                            tempPlayAnim_FX.Injure();
                            NewAT_Key = false;
                            break;
                        case 8:
                            tempPlayAnim_FX.Die();
                            NewAT_Key = false;
                            MainManNow = -1;
                            break;
                        default:
                            break;
                    }

                }
            }
            else
            {
                Try_Main_ID++;
                Object tempOBJ = ModelLoader.get3DModel(Try_Main_ID);
                if (tempOBJ != null)
                {
                    GenerateEnemy(Try_Main_ID);
                    NewAT_Key = false;
                }
            }
    }

    public Pet currentPet;
    public bool ShowWindowBottom;

    // Update is called once per frame
    void Update()
    {
        // Test mode runs each frame until Try_Main_ID passes Try_ID_Max.
        if(Try_Key)
        {
            if (Try_Main_ID <= Try_ID_Max)
            {
                MyTry();
            }
        }


        // The spin-down and return run only in the scene named "Game", while the mouse handling
        // further down runs only outside it.
        if (Application.loadedLevelName == "Game")
        {
            if (AutoRotKey)
            {

                Quaternion tempQuaternion = OBJ_CharacterStance.transform.rotation;
                Vector3 tempVector3 = tempQuaternion.eulerAngles;

                // Trace: NowRot 30 with NowRotDownSheep 1 turns the stance 30 × deltaTime degrees,
                // then drops to 29, and so on. When it falls below 1 it snaps to 0, ends the spin
                // and starts the return wait. The decay is per frame, so its length depends on the
                // frame rate.
                if (NowRot > 0)
                {
                    OBJ_CharacterStance.transform.rotation = Quaternion.Euler(new Vector3(0, tempVector3.y - NowRot * Time.deltaTime, 0));
                    NowRot -= NowRotDownSheep;
                    if (NowRot < 1)
                    {
                        NowRot = 0;
                        AutoRotKey = false;
                        MiniItween_GO = true;
                    }

                }
                else if (NowRot < 0)
                {
                    OBJ_CharacterStance.transform.rotation = Quaternion.Euler(new Vector3(0, tempVector3.y - NowRot * Time.deltaTime, 0));
                    NowRot += NowRotDownSheep;
                    if (NowRot > -1)
                    {
                        NowRot = 0;
                        AutoRotKey = false;
                        MiniItween_GO = true;
                    }

                }
            }

            // NowTime counts up only while waiting; e.g. with BackWaitTime 3 the tween back to
            // zero starts just after 3 seconds and lasts BakeTime.
            if (MiniItween_GO)
            {
                NowTime += Time.deltaTime;
                if (NowTime > BackWaitTime)
                {
                    MiniItween.RotateTo(OBJ_CharacterStance.gameObject, new Vector3(0, 0, 0), BakeTime);
                    MiniItween_GO = false;
                    NowTime = 0;
                }

            }
        }

        // Needs tempPlayAnim_FX, because its Team_Type picks the backdrop. CreateScreen must run
        // before CameraMove, which scales Now_Screen.
        if (NewCharacter)
        {
            NewCharacter = false;
            CreateScreen(tempPlayAnim_FX.Team_Type);
            CameraMove();
        }




        // Mouse input is handled only when a model exists and the active scene is not "Game".
        if (tempPlayAnim_FX != null)
        if(Application.loadedLevelName != "Game")
        {
            if (Input.GetMouseButtonDown(0))
            {
                MiniItween.DeleteType(OBJ_CharacterStance.gameObject, MiniItween.Type.Rotate);
                AutoRotKey = false;
                MiniItween_GO = false;
                Touch_O = Input.mousePosition;

                // A click plays the next animation only while the debug panel flag is off and the
                // 2-second cooldown has passed.
                if (!ShowWindowBottom && CharacterAminTime < Time.time)
                {
                    CharacterAminTime = Time.time + 2;
                    switch (CharacterAminNo)
                    {
                        case 0:
                            tempPlayAnim_FX.Attack();
                            break;
                        case 1:
                            tempPlayAnim_FX.Skill();
                            break;
                        case 2:
                            tempPlayAnim_FX.Free1();
                            break;
                        case 3:
                            tempPlayAnim_FX.Free2();
                            break;
                        case 4:
                            tempPlayAnim_FX.Touch();
                            break;
                        case 5:
                            tempPlayAnim_FX.Injure();
                            break;
                        default:
                            break;
                    }
                    // Wraps after 4, so clicks repeat Attack, Skill, Free1, Free2, Touch.
                    if (CharacterAminNo < 4)
                    {
                        CharacterAminNo++;
                    }
                    else
                    {
                        CharacterAminNo = 0;
                    }
                }


            }
            else if (Input.GetMouseButton(0))
            {
                MiniItween.DeleteType(OBJ_CharacterStance.gameObject, MiniItween.Type.Rotate);
                AutoRotKey = false;
                MiniItween_GO = false;
                Vector2 tempTouch = Input.mousePosition;
                Quaternion tempQuaternion = OBJ_CharacterStance.transform.rotation;
                Vector3 tempVector3 = tempQuaternion.eulerAngles;

                // Speed is the horizontal distance from the press point times NowRotUpSheep. E.g.
                // holding 200 px right of the press with factor 1 turns the stance 200 degrees per
                // second toward lower Y for as long as the button is held.
                NowRot = tempTouch.x - Touch_O.x;
                NowRot *= NowRotUpSheep;

                OBJ_CharacterStance.transform.rotation = Quaternion.Euler(new Vector3(0, tempVector3.y - NowRot * Time.deltaTime, 0));
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Hands the last drag speed to the spin-down above.
                AutoRotKey = true;
                MiniItween_GO = false;
            }

            // Keeps the effect facing the same way as the rotated stance.
            if (Now_Speciality != null)
            {
                Now_Speciality.transform.rotation = OBJ_CharacterStance.gameObject.transform.rotation;
            }
            
        }

        // When the first of two touches ends, this toggles ScreenShow, which shows or hides the
        // debug panel in OnGUI.
        if (Input.touchCount == 2)
        {
            Touch one = Input.touches[0];
            switch (one.phase)
            {
                case TouchPhase.Began:
                    break;
                case TouchPhase.Moved:
                    break;
                case TouchPhase.Ended:
                    if (ScreenShow)
                    {
                        ScreenShow = false;
                    }
                    else
                    {
                        ScreenShow = true;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Uses OneShow_Height when nonzero, otherwise Scaleplate_Height. E.g. height 2,
    /// Camera_UP_Scale 0.5, Screen_Scale 0.5 and C_CameraScale 5 give a camera lift of 1, an
    /// orthographic size and field of view of 5, and a backdrop scale of 1. Setting both camera
    /// values covers either projection mode.
    /// </summary>
    private void CameraMove()
    {
        float tempShowOneHeight = 0;
        if (tempPlayAnim_FX.OneShow_Height != 0)
        {
            tempShowOneHeight = tempPlayAnim_FX.OneShow_Height;
        }
        else
        {
            tempShowOneHeight = tempPlayAnim_FX.Scaleplate_Height;
        }

        //摄像机上下移动
        OBJ_Camera_Position.transform.position = GetPos(0, tempShowOneHeight * Camera_UP_Scale, 0);

        //重设场景缩放大小
        C_Camera.orthographicSize = tempShowOneHeight * Screen_Scale * C_CameraScale;
        C_Camera.fieldOfView = tempShowOneHeight * Screen_Scale * C_CameraScale;

        //缩放动画场景
        Now_Screen.transform.localScale = new Vector3(tempShowOneHeight * Screen_Scale, tempShowOneHeight * Screen_Scale, tempShowOneHeight * Screen_Scale);
            
        //重设模型垫子场景
        if (bShowStage && Now_ShowStage != null)
        {
            Now_ShowStage.transform.localScale = new Vector3(ShowStage_Scale, ShowStage_Scale, ShowStage_Scale);
            Now_ShowStage.transform.localScale = new Vector3(ShowStage_Scale, ShowStage_Scale, ShowStage_Scale);
        }
        //重设特效大小
        if (Now_Speciality != null)
        {
            Now_Speciality.transform.localScale = new Vector3(Speciality_Scale, Speciality_Scale, Speciality_Scale);
        }
           
    }

    private bool ScreenShow = true;
    /// <summary>
    /// Maps the team to a screen ID: None and Fire share 0, Water is 1, Wood 2, Light 3, Dark 4,
    /// and any other value stays 0. It then replaces the backdrop and, depending on the flags,
    /// spawns the stand and the effect. Both are parented to the backdrop so they go with it when
    /// it is destroyed.
    /// </summary>
    private void CreateScreen(PlayAnim_FX.teamType CharacerTeamType)
    {
        if (Now_Screen != null) Destroy(Now_Screen.gameObject);

        int tempScreenID = 0;

        switch (CharacerTeamType)
        {
            case PlayAnim_FX.teamType.None:
                tempScreenID = 0;
                break;
            case PlayAnim_FX.teamType.Fire:
                tempScreenID = 0;
                break;
            case PlayAnim_FX.teamType.Water:
                tempScreenID = 1;
                break;
            case PlayAnim_FX.teamType.Wood:
                tempScreenID = 2;
                break;
            case PlayAnim_FX.teamType.Light:
                tempScreenID = 3;
                break;
            case PlayAnim_FX.teamType.Dark:
                tempScreenID = 4;
                break;

        }

        Now_Screen = EmptyLoad.CreateObj(All_Screen[tempScreenID].gameObject, gameObject.transform.position, gameObject.transform.rotation);

        if (!Screen_Key)
        {
            Renderer[] tempRenderer = Now_Screen.GetComponentsInChildren<Renderer>();
            foreach (Renderer re in tempRenderer)
            {
                re.enabled = false;
            }
        }

        if (bShowStage)
        {
            Now_ShowStage = EmptyLoad.CreateObj(All_ShowStage[tempScreenID].gameObject, gameObject.transform.position, gameObject.transform.rotation);
            Now_ShowStage.transform.rotation = Quaternion.Euler(0, CameraRotYOffse, 0);
        }
        else
        {
            // With bShowStage off, a stand left from an earlier call is removed.
            if (Now_ShowStage != null)
            {
                Destroy(Now_ShowStage);
            }
        }
       
        if (All_Speciality != null && All_Speciality.LongLength > 0 && Use_Speciality)
        {
            Now_Speciality = EmptyLoad.CreateObj(All_Speciality[tempScreenID].gameObject, gameObject.transform.position, gameObject.transform.rotation);
            Now_Speciality.transform.parent = Now_Screen.transform;
        }

		// Parented only after creation, so the stand keeps the world rotation set above.
		if (bShowStage) {
			Now_ShowStage.transform.parent = Now_Screen.transform;
		}
    }

    /// <summary>
    /// Both GetPos overloads give a point offset from this object's world position.
    /// </summary>
    private Vector3 GetPos(Vector3 v3)
    {
        return transform.position + v3;
    }

    private Vector3 GetPos(float x, float y, float z)
    {
        return transform.position + new Vector3(x, y, z);
    }

    /// <summary>
    /// Replaces the model with the one for id, or prefab_DefaultEnemy when no model exists for it.
    /// It moves the model by minus ScaleplateOffset and puts it under the stance so drag rotation
    /// turns it. It always spawns the egg EggObj[eggID]. When AddKey is set, it also spawns
    /// AddoneEggFX[0], scaled by Scaleplate_Long.
    /// </summary>
    public void GenerateEnemy(int id, int eggID, bool AddKey)
    {
        ShowCharacterID = id;
        CharacterEggID = eggID;
        if (tempPlayAnim_FX != null)
        {
            Destroy(tempPlayAnim_FX.gameObject);
        }

        GameObject tempEnemy = null;
        Object tempEnemyOBJ = ModelLoader.get3DModel(ShowCharacterID);
        if (tempEnemyOBJ != null)
            tempEnemy = EmptyLoad.CreateObj(tempEnemyOBJ, gameObject.transform.position, ((GameObject)tempEnemyOBJ).transform.rotation);
        else
            tempEnemy = EmptyLoad.CreateObj(prefab_DefaultEnemy, gameObject.transform.position, prefab_DefaultEnemy.transform.rotation);

        tempPlayAnim_FX = tempEnemy.GetComponent<PlayAnim_FX>();
        tempPlayAnim_FX.transform.position -= tempPlayAnim_FX.ScaleplateOffset;
        tempPlayAnim_FX.transform.parent = OBJ_CharacterStance.transform;
        if (CameraSeism_Key && CameraSeismFx != null)
        {
            tempPlayAnim_FX.CameraFx_IN = CameraSeismFx;
        }

        NewCharacter = true;
        tempPlayAnim_FX.UpShowKey = false;
        tempPlayAnim_FX.FX_Main_key = false;

        if (tempCharacterEgg != null)
        {
            Destroy(tempCharacterEgg.gameObject);
        }

        tempCharacterEgg = EmptyLoad.CreateObj(EggObj[CharacterEggID], gameObject.transform.position, tempPlayAnim_FX.transform.rotation);

        if (AddOneEggFX != null)
        {
            Destroy(AddOneEggFX);
        }

        if (AddKey)
        {
            if (AddoneEggFX[0] != null)
            {
                AddOneEggFX = EmptyLoad.CreateObj(AddoneEggFX[0], gameObject.transform.position, tempPlayAnim_FX.transform.rotation);
                if (AddOneEggFX != null)
                {
                    AddOneEggFX.gameObject.transform.localScale *= tempPlayAnim_FX.Scaleplate_Long;
                }
            }
        }

        // Routes the egg's end-of-animation callback to myOverShowEggAnimation through
        // OverEggAnimation.
        tempCharacterEgg.GetComponent<OneAminPlay>().myOverAnimation += OverEggAnimation;

        // Lifts the model out of the stage for the egg effect; tempPlayObjUp lowers it by the same
        // 100, so the net change is zero.
        tempPlayAnim_FX.transform.position += new Vector3(0, 100, 0);

        // Cancelling first leaves only one pending drop-back per model, timed from this spawn.
        if (IsInvoking("tempPlayObjUp"))
        {
            CancelInvoke("tempPlayObjUp");
        }

        Invoke("tempPlayObjUp", EggObjFx_Time);

    }
    public void OverEggAnimation()
    {
        if (myOverShowEggAnimation != null)
            myOverShowEggAnimation();
    }

    /// <summary>
    /// Spawns the model the same way as the three-argument overload. Only when useEggObjFx is set
    /// does it add the egg and effect for the current CharacterEggID. The egg is scaled by EggScale
    /// × Scaleplate_Height; e.g. 0.3 × 2 multiplies it by 0.6. Without that flag the model stays
    /// visible at once, and its UpShowKey and FX_Main_key are left as they are.
    /// </summary>
    public void GenerateEnemy(int id)
    {
        ShowCharacterID = id;
        if (tempPlayAnim_FX != null)
        {
            Destroy(tempPlayAnim_FX.gameObject);
        }
        GameObject tempEnemy = null;
        Object tempEnemyOBJ = ModelLoader.get3DModel(ShowCharacterID);
        if (tempEnemyOBJ != null)
            tempEnemy = EmptyLoad.CreateObj(tempEnemyOBJ, gameObject.transform.position, ((GameObject)tempEnemyOBJ).transform.rotation);
        else
            tempEnemy = EmptyLoad.CreateObj(prefab_DefaultEnemy, gameObject.transform.position, prefab_DefaultEnemy.transform.rotation);

        tempPlayAnim_FX = tempEnemy.GetComponent<PlayAnim_FX>();
        tempPlayAnim_FX.transform.position -= tempPlayAnim_FX.ScaleplateOffset;
        tempPlayAnim_FX.transform.parent = OBJ_CharacterStance.transform;

        if (CameraSeism_Key && CameraSeismFx != null)
        {
            tempPlayAnim_FX.CameraFx_IN = CameraSeismFx;
        }
        NewCharacter = true;

        if (useEggObjFx)
        {
            tempPlayAnim_FX.UpShowKey = false;
            tempPlayAnim_FX.FX_Main_key = false;

            if (tempCharacterEgg != null)
            {
                Destroy(tempCharacterEgg.gameObject);
            }

            tempCharacterEgg = EmptyLoad.CreateObj(EggObj[CharacterEggID], gameObject.transform.position, tempPlayAnim_FX.transform.rotation);

            if (AddOneEggFX != null)
            {
                Destroy(AddOneEggFX);
            }
            if (AddoneEggFX[CharacterEggID] != null)
            {
                AddOneEggFX = EmptyLoad.CreateObj(AddoneEggFX[CharacterEggID], gameObject.transform.position, tempPlayAnim_FX.transform.rotation);
            }

            tempPlayAnim_FX.transform.position += new Vector3(0, 100, 0);
            tempCharacterEgg.transform.localScale *= EggScale * tempPlayAnim_FX.Scaleplate_Height;

            if (IsInvoking("tempPlayObjUp"))
            {
                CancelInvoke("tempPlayObjUp");
            }

            Invoke("tempPlayObjUp", EggPlayManShow_Time);
        }
    }

    /// <summary>
    /// Undoes the 100-unit lift, calls UpStage and turns the model's main effects back on. It only
    /// lands correctly after a matching lift.
    /// </summary>
    private void tempPlayObjUp()
    {
        tempPlayAnim_FX.transform.position += new Vector3(0, -100, 0);
        tempPlayAnim_FX.UpStage();
        tempPlayAnim_FX.FX_Main_key = true;
    }

    /// <summary>
    /// Text of the ID field in the debug panel.
    /// </summary>
    private string str_ID = "1";
    /// <summary>
    /// Draws a debug panel when ShowWindowBottom and ScreenShow are both true. The screen is split
    /// into 7 columns and 8 rows: "+", the ID field and "-" sit in columns 2, 3 and 4 of the top
    /// row, and the action buttons fill rows 0 to 7 of column 0. E.g. at 1280×800, cells are
    /// 182×100 and "+" starts at x 365.
    /// </summary>
    private void OnGUI()
    {
 
        if (ShowWindowBottom)
        {
            if (ScreenShow)
            {
                int length = 8;
                int cha_Height = 0;
                int cha_Width = 7;
                int width = Screen.width / cha_Width;
                int autual = 0;
                str_ID = GUI.TextField(new Rect(Screen.width * 3 / cha_Width, Screen.height / length * autual + cha_Height / 2, width, Screen.height / length - cha_Height), str_ID);
                if (GUI.Button(new Rect(Screen.width * 2 / cha_Width, Screen.height / length * autual + cha_Height / 2, width, Screen.height / length - cha_Height), "+"))
                {
                    // "+" spawns the next ID. "-" only decrements while the ID is above 0, so it
                    // stays at or above 0, and it then spawns regardless.
                    int tempID = int.Parse(str_ID);
                    tempID += 1;
                    str_ID = string.Empty + tempID;
                    GenerateEnemy(int.Parse(str_ID));
                }
                if (GUI.Button(new Rect(Screen.width * 4 / cha_Width, Screen.height / length * autual + cha_Height / 2, width, Screen.height / length - cha_Height), "-"))
                {
                    if (int.Parse(str_ID) > 0)
                    {
                        int tempID = int.Parse(str_ID);
                        tempID -= 1;
                        str_ID = string.Empty + tempID;
                    }
                    GenerateEnemy(int.Parse(str_ID));
                }
                // 添加敌人
                if (GUI.Button(new Rect(0, Screen.height / length * 0 + cha_Height / 2, width, Screen.height / length - cha_Height), "AddEnemy"))
                {
                   GenerateEnemy(int.Parse(str_ID));
                }
                // 新增一个攻击按钮
                if (GUI.Button(new Rect(0, Screen.height / length * 1 + cha_Height / 2, width, Screen.height / length - cha_Height), "Attack"))
                {
                    // The animation buttons call the current model directly, so a model must
                    // already be spawned.
                    tempPlayAnim_FX.Attack();
                }
                if (GUI.Button(new Rect(0, Screen.height / length * 2 + cha_Height / 2, width, Screen.height / length - cha_Height), "Skill"))
                {
                    tempPlayAnim_FX.Skill();
                }
                if (GUI.Button(new Rect(0, Screen.height / length * 3 + cha_Height / 2, width, Screen.height / length - cha_Height), "Free1"))
                {
                    tempPlayAnim_FX.Free1();
                }
                if (GUI.Button(new Rect(0, Screen.height / length * 4 + cha_Height / 2, width, Screen.height / length - cha_Height), "Free2"))
                {
                    tempPlayAnim_FX.Free2();
                }
                if (GUI.Button(new Rect(0, Screen.height / length * 5 + cha_Height / 2, width, Screen.height / length - cha_Height), "Touch"))
                {
                    tempPlayAnim_FX.Touch();
                }
                // 新增一个受击按钮
                if (GUI.Button(new Rect(0, Screen.height / length * 6 + cha_Height / 2, width, Screen.height / length - cha_Height), "Injure"))
                {
                    tempPlayAnim_FX.Injure();
                }
                // 新增一个死亡按钮
                if (GUI.Button(new Rect(0, Screen.height / length * 7 + cha_Height / 2, width, Screen.height / length - cha_Height), "Die"))
                {
                    tempPlayAnim_FX.Die();
                }
            }
        }
    }
}
