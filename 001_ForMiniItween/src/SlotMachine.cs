/*
 * Runs a lottery slot machine: the player drags a lever down, the wheels spin to preset results,
 * eggs for those results drop out, and then the machine destroys itself and notifies subscribers.
 * A caller fetches the lazily created singleton and calls SetFinal, which stores the three
 * results, picks the skin and wheel set, and gets the sound controller. Start then converts each
 * result into a target wheel angle. Update tracks the lever drag, and once the lever reaches
 * f_MinAngle, StartRotate drives RotateUpdate every frame and starts the GenerateEgg coroutine
 * chain. That chain spawns eggs, effects and a white flash, then restores the music, clears the
 * singleton and fires myDelegateFunc.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotMachine : MonoBehaviour
{
    /// <summary>
    /// The result shown by one wheel. None produces no egg, and each other value maps to its own
    /// prefab in GetPrefabUseEggType.
    /// </summary>
    public enum EggType
    {
        None,
        Cabbage,
        stripe,
        Copper,
        Silver,
        Gold,
        SmallPower,
        MiddlePower,
        BigPower
    }
    
    public delegate void DelegateFunc();
    
    /// <summary>
    /// The explicit accessors forward to delegateFuncHandlers, which GenerateEgg4 calls once after
    /// the machine has queued itself for destruction.
    /// </summary>
    public event DelegateFunc myDelegateFunc
    {
        add
        {
            delegateFuncHandlers += value;
        }
        remove
        {
            delegateFuncHandlers -= value;
        }
    }
    
    public enum MachineType
    {
        /// <summary>
        /// Selects the skin texture index and the wheel set in setMachineAppearence, and which
        /// wheels RotateUpdate turns.
        /// </summary>
        FriendPointEgg, StoneEgg,FestivalEgg,DailySlot
    }
    
    /// <summary>
    /// -72 is one fifth of a turn, the step between faces of a small wheel. -51.42857 is one
    /// seventh of a turn, the step on a big wheel.
    /// </summary>
    private const float PER_SMALL_ANGEL = -72f;
    private const float PER_ANGEL = -51.42857f;
    
    private static SlotMachine _Instance;
    public static SlotMachine Instance
    {
        get
        {
            if(_Instance == null)
            {
                Debug.LogError(" test slot      "+PlayerPrefs.GetString("drawDailyLottery"));
                // The value "Onn" selects the daily prefab. The flag is then set to "Off" and
                // saved, so later creations use the packed prefab until the flag is set again.
                if(PlayerPrefs.GetString("drawDailyLottery")=="Onn")
                {
                    Debug.LogError(" test slot2");
                    GameObject original = (Resources.Load("DailySlot/pbSlotMachineDaily") as GameObject);
                    _Instance = ((GameObject)Instantiate(original)).GetComponent<SlotMachine>();
                    PlayerPrefs.SetString("drawDailyLottery","Off");
                    PlayerPrefs.Save();
                }else
                    _Instance = ((GameObject)Instantiate(PrefabLoader.getPrefab("Pack/SlotMachine",LoadType.GAMEOBJECT))).GetComponent<SlotMachine>();
                
                if(PlayerPrefs.GetString("Language") == "Japanese")
                {
                    Debug.LogError("change to JP slot");
                    // Swapping the array here, before setMachineAppearence indexes it, makes every
                    // skin come from the Japanese set.
                    _Instance.textures = _Instance.textures_JP;
                }
            }
            return _Instance;
        }
    }
    
    public void SetLightTexture()
    {
        // Replaces the texture of the first material on each direct child of the camera, so every
        // child needs a renderer.
        for(int i = 0; i < camera.transform.GetChildCount(); i++)
        {
            camera.transform.GetChild(i).renderer.materials[0].mainTexture = LightTexture;
        }
    }
    
    private void shutdownBMusic()
    {
        // Start mutes the background music for the whole lottery, and openBMusic in GenerateEgg4
        // restores it to the volume stored in BanGameData.
        Music.St_Self.audio.volume = 0;
    }
    
    private void openBMusic()
    {
        Music.St_Self.audio.volume = BanGameData.f_BGSound;

    }

    
    /// <summary>
    /// Lever angle limits in degrees around z. Reaching f_MinAngle while dragging starts the spin.
    /// </summary>
    public float f_MaxAngle = 50;
    public float f_MinAngle = -50;
    
    /// <summary>
    /// Start reads three entries of go_Wheel and go_SmallWheel. The spin loops run over go_Wheel's
    /// length, so rotateDelay, rotateEndDelay and go_SmallWheel need at least as many entries as
    /// go_Wheel.
    /// </summary>
    public GameObject[] go_Wheel;
    public GameObject[] go_SmallWheel;
    public float[] rotateDelay;
    public float[] rotateEndDelay;
    public float rotateTime = 1f;
    
    /// <summary>
    /// This value is subtracted from every target so each wheel makes extra turns before it stops.
    /// 1080 is three full turns.
    /// </summary>
    public float extraRotation = 1080;
    
    public GameObject go_Rocker;
    public GameObject go_Collider;
    public Camera camera;
    public AnimationCurve curve;
    
    public GameObject prefab_GoldEgg;
    public GameObject prefab_SilverEgg;
    public GameObject prefab_CopperEgg;
    public GameObject prefab_SmaillPowerEgg;
    public GameObject prefab_MiddlePowerEgg;
    public GameObject prefab_BigPowerEgg;
    public GameObject prefab_CabbageEgg;
    public GameObject prefab_StribeEgg;
    /// <summary>
    /// Seconds between successive eggs.
    /// </summary>
    public float f_GenerateEggGap = 0.5f;
    /// <summary>
    /// Wait after the effects appear before cleanup runs. This is also the duration of the white
    /// fade.
    /// </summary>
    public float f_DelayToldTALVENO = 0.5f;
    
    public GameObject go_GenerateEggPos;
    
    public GameObject prefab_FX;
    
    public GameObject go_White;
    
    public GameObject[] go_SmallCycle;
    public GameObject[] go_BigCycle;
    
    public GameObject go_Appearence;
    public GameObject go_background;
    public Texture2D[] textures;
    public Texture2D[] textures_JP;
    public Texture2D[] tex_backgrounds;
    
    
    
    //slider
    private bool b_Grab;
    float b; //y offset
    /// <summary>
    /// a is the fixed z distance from the lever pivot to the collider, and b is the pointer's
    /// vertical offset from the pivot. Update turns them into the lever angle.
    /// </summary>
    float a; //a side of a right triangle
    float f_ColliderToCamera;
    /// <summary>
    /// Target x angles are computed once in Start from eggTypes. SetFinal must therefore run before
    /// Start, or every target keeps the value for None.
    /// </summary>
    private float[] toRotation = new float[3];
    private float[] fromRotation;
    private float[] smallToRotation = new float[3];
    private float[] smallFromRotation;
    private bool b_NeedRotate;
    private float f_RoteteStartTime;
    
    //rocker return
    private Quaternion rockerStartRotation;
    public float f_rockerReturnTime = 0.5f;
    
    
    //which part will get egg
    private EggType[] eggTypes = new EggType[3];
    
    //egg will generate
    private List<GameObject> list_Eggs = new List<GameObject>();
    
    /// <summary>
    /// Set when the spin starts. It blocks any further grab, so the machine spins only once.
    /// </summary>
    private bool b_HasUsed = false;
    //egg angle
    private float Small_Angel_None = PER_SMALL_ANGEL;
    /// <summary>
    /// Never assigned, so Silver, and every type that GetSmallAngleUseEggType does not list, stops
    /// the small wheel at 0.
    /// </summary>
    private float Small_Angel_Silver;
    private float Small_Angel_Gold =PER_SMALL_ANGEL*3;
    private float Small_Angel_Copper =PER_SMALL_ANGEL*4;
    private float Small_Angel_Power = PER_SMALL_ANGEL*2;
    
    /// <summary>
    /// Odd multiples of half a step put each result at the centre of a face. For example,
    /// Angel_Copper = 3 × -51.42857 / 2 ≈ -77.14.
    /// </summary>
    private float Angel_None = 7*PER_ANGEL/2;
    private float Angel_Copper =3*PER_ANGEL/2;
    private float Angel_Silver = 9*PER_ANGEL/2;
    private float Angel_Gold = PER_ANGEL/2;
    private float Angel_Cabbage = 13 * PER_ANGEL/2;
    private float Angel_Stripe = 5*PER_ANGEL/2;
    private float Angel_Power = 11 * PER_ANGEL/2;
    
    private MachineType machineType;
    private LotterySound sc_Sound;//get sound controller
    
    public GameObject Background;
    public GameObject TempCollider;
    public Texture2D LightTexture;
    
    void Start ()
    {
        shutdownBMusic();
        // Created here and destroyed in GenerateEgg4 together with the machine.
        TempCollider = Instantiate(PrefabLoader.getPrefab("Pack/QG/TempCollider",LoadType.GAMEOBJECT)) as GameObject;

        rockerStartRotation = go_Rocker.transform.localRotation;
        // Both distances are measured along z. a is the lever arm used by Update, and
        // f_ColliderToCamera is the depth at which the pointer is projected into the world.
        a = Mathf.Abs(go_Collider.transform.position.z - go_Rocker.transform.position.z);
        f_ColliderToCamera = Mathf.Abs(camera.transform.position.z - go_Collider.transform.position.z);
        
        fromRotation = new float[3];
        smallFromRotation = new float[3];
        for(int i=0;i<3;i++)
        {
            fromRotation[i] = go_Wheel[i].transform.localEulerAngles.x;
            smallFromRotation[i] = go_SmallWheel[i].transform.localEulerAngles.x;
        }
        
        for(int i = 0; i < eggTypes.Length; i++)
        {
            // Worked example for a big wheel showing Gold: -25.714 + 3 - 1080 = -1102.714 degrees.
            toRotation[i] = GetAngleUseEggType(eggTypes[i])-extraRotation;
            smallToRotation[i] = GetSmallAngleUseEggType(eggTypes[i]) - extraRotation;
        }
        
        
        
    }
    
    private void LetGo()
    {
        b_Grab = false;
        // Tweens the lever back to its rest rotation with an ease-out. This also runs when the
        // lever is released early.
        MiniItween.RotateTo(go_Rocker,rockerStartRotation,f_rockerReturnTime,MiniItween.EasingType.EaseOutQuart);
        sc_Sound.playStartSound();
    }
    
    private void StartRotate()
    {
        Debug.LogError("startRotate");
        // Moves the tutorial step that setMachineAppearence set on to its end state.
        if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_GetEgg_Lottery)
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.H2S_Lottery_End;
        
        b_HasUsed = true;
        b_NeedRotate = true;
        f_RoteteStartTime = Time.time;
        
        // Each wheel finishes at rotateDelay + rotateEndDelay + rotateTime, and the eggs wait for
        // the slowest wheel. For example, delays of 0, 0.2 and 0.4, end delays of 0.5 and a
        // rotateTime of 1 give 1.5, 1.7 and 1.9, so eggs start after 1.9 s.
        float[] generateTime = new float[go_Wheel.Length];
        float maxTime = -1;
        for(int i = 0; i < go_Wheel.Length;i++)
        {
            generateTime[i] += rotateDelay[i];
            generateTime[i] += rotateEndDelay[i];
            generateTime[i] += rotateTime;
            if(generateTime[i]>maxTime)
                maxTime = generateTime[i];
        }
        
        StartCoroutine(GenerateEgg(maxTime));

        if(sc_Sound != null)
            sc_Sound.playRunSound();
        
        
    }
    
    private IEnumerator GenerateEgg(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // Clearing this stops RotateUpdate, so the wheels keep the pose from their last update.
        b_NeedRotate = false;
        
        // session counts only non-None results, so eggs come out back to back with no gaps for
        // empty wheels. For example, Gold, None, Copper with a gap of 0.5 gives Gold at 0, Copper
        // at 0.5 and effects at 1.0. With all None, the effects coroutine runs at once over an
        // empty list.
        int session = 0;
        for(int i = 0; i < eggTypes.Length; i++)
        {
            if(eggTypes[i] != EggType.None)
            {
                StartCoroutine(GenerateEgg2(f_GenerateEggGap*session++,GetPrefabUseEggType(eggTypes[i])));
            }
        }
        
        StartCoroutine(GenerateEgg3(session *f_GenerateEggGap));
        
    }
    
    private IEnumerator GenerateEgg2(float delayTime,GameObject prefab)
    {
        yield return new WaitForSeconds(delayTime);
        GameObject temp = (GameObject)Instantiate(prefab);
        temp.transform.position = go_GenerateEggPos.transform.position;
        // Parenting under the machine means the Destroy in GenerateEgg4 also removes the eggs.
        temp.transform.parent = transform;
        list_Eggs.Add(temp);
        if(sc_Sound != null)
            sc_Sound.PlayEggSound();
    }
    
    //add fx
    private IEnumerator GenerateEgg3(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        
        foreach(GameObject aGo in list_Eggs)
        {
            //add fx
            GameObject temp = (GameObject)Instantiate(prefab_FX,aGo.transform.position,Quaternion.identity);
            temp.transform.parent = transform;
            // Zeroing the local position after parenting puts every effect at the machine's
            // origin, overriding the egg position passed to Instantiate.
            temp.transform.localPosition = Vector3.zero;
        }
        
        // Cleanup is scheduled before the flash starts and runs f_DelayToldTALVENO seconds later.
        StartCoroutine(GenerateEgg4(f_DelayToldTALVENO));
        
        go_White.renderer.enabled = true;
        MiniItween.SetVertexColor(go_White,new V4(1f,1f,1f,1f));
        // The white overlay starts opaque and fades out over f_DelayToldTALVENO. Its delay is
        // f_DelayToldTALVENO - 0.5, which is 0 at the default.
        MiniItween.VertexColorTo(go_White,new V4(1f,1f,1f,0f),f_DelayToldTALVENO,MiniItween.EasingType.Normal).f_DelayTime = f_DelayToldTALVENO-0.5f ;
        
    }
    
    //delete and invoke function
    private IEnumerator GenerateEgg4(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if(sc_Sound != null)
            sc_Sound.Delete();
        //background music
        openBMusic();

        // Destroy is deferred to the end of the frame, so the rest of this coroutine still runs.
        // Clearing _Instance makes the next Instance access create a new machine.
        Destroy(TempCollider);
        Destroy(this.gameObject);
        _Instance = null;
        
        if(delegateFuncHandlers!=null)
        {
            // Subscribers are called after the machine and its eggs have been queued for
            // destruction.
            delegateFuncHandlers();
        }
    }
    
    DelegateFunc delegateFuncHandlers;
    
    void Update ()
    {
        
        if(Background != null)
        {
            Vector3 _v = Background.transform.eulerAngles;
            // Spins the background at 10 degrees per second around z.
            _v.z += Time.deltaTime * 10;
            Background.transform.eulerAngles = _v;
        }
        
        //down
        if(Input.GetMouseButtonDown(0) && !b_HasUsed)
        {
            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            if(Physics.Raycast(ray,out hit,100))
            {
                // Only objects whose names start with "Collider" grab the lever. A grab also
                // clears the current title through the UI controller.
                if(hit.transform.name.StartsWith("Collider"))
                {
                    SQYUIController.uiCtrlInstance.Title_Cur2None();
                    b_Grab = true;
                }
            }
        }
        else if(Input.GetMouseButton(0))
        {
            if(b_Grab)
            {
                // Projects the pointer to the collider's depth so its world y can be compared with
                // the lever pivot.
                Vector3 temp = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,f_ColliderToCamera));
                b = temp.y - go_Rocker.transform.position.y;
                
                // For example, b = -a gives -45 degrees. b = -2a gives about -63.4, which is
                // clamped to -50 and triggers the spin with the default limits.
                float temp2 = Mathf.Atan2(b,a)*180/Mathf.PI;
                temp2 = Mathf.Clamp(temp2,f_MinAngle,f_MaxAngle);
                go_Rocker.transform.localEulerAngles = new Vector3(0,0,temp2);
                
                // LetGo clears b_Grab, so this branch runs once per pull.
                if(temp2<=f_MinAngle)
                {
                    LetGo();
                    StartRotate();
                }
            }
        }
        else if(Input.GetMouseButtonUp(0) && b_Grab)
        {
            // Releasing above f_MinAngle only returns the lever. No spin starts, and the machine
            // can be pulled again.
            LetGo();
        }
        
        if(b_NeedRotate)
        {
            RotateUpdate();
        }
    }
    
    private void RotateUpdate()
    {
        float timeChecker;
        for(int i = 0; i < go_Wheel.Length;i++)
        {
            // Seconds since this wheel's own delay ran out. The wheel stays still until this is
            // positive.
            timeChecker = Time.time - f_RoteteStartTime - rotateDelay[i];
            if(timeChecker>0)
            {
                // Big wheels turn for FriendPointEgg and DailySlot, and small wheels for StoneEgg
                // and FestivalEgg, matching the sets that setMachineAppearence shows.
                if(machineType == MachineType.FriendPointEgg || machineType == MachineType.DailySlot)
                {
                    // Progress runs from 0 to 1 over rotateTime plus this wheel's end delay. It is
                    // shaped by curve before the x angle is interpolated.
                    float temp = Mathf.Lerp(fromRotation[i],toRotation[i],curve.Evaluate(timeChecker/(rotateTime+rotateEndDelay[i])));
                    go_Wheel[i].transform.localEulerAngles = new Vector3(temp,-90,0);
                } else if (machineType == MachineType.StoneEgg || machineType == MachineType.FestivalEgg) {
                    float temp = Mathf.Lerp(smallFromRotation[i], smallToRotation[i], curve.Evaluate(timeChecker / (rotateTime + rotateEndDelay[i])));
                    go_SmallWheel[i].transform.localEulerAngles = new Vector3(temp, -90, 0);
                        
                }
            }
        }
    }
    
    private float GetSmallAngleUseEggType(EggType eggType)
    {
        float temp = 0;
        // Cabbage, stripe and BigPower are not listed, so they return 0, the same as Silver.
        switch(eggType)
        {
            case EggType.None:
                temp = Small_Angel_None;
                break;
            case EggType.Copper:
                
                temp = Small_Angel_Copper;
                break;
            case EggType.Silver:
                temp = Small_Angel_Silver;
                break;
            case EggType.Gold:
                temp = Small_Angel_Gold;
                break;
            case EggType.SmallPower:
            case EggType.MiddlePower:
                temp = Small_Angel_Power;
                break;
        
        }
        return temp;
    }
    
    private float GetAngleUseEggType(EggType eggType)
    {
        float temp = 0;
        switch(eggType)
        {
            
            case EggType.None:
                temp = Angel_None;
                break;
            case EggType.Copper:
                
                temp = Angel_Copper;
                break;
            case EggType.Silver:
                temp = Angel_Silver;
                break;
            case EggType.Gold:
                temp = Angel_Gold;
                break;
            case EggType.Cabbage:
                temp = Angel_Cabbage;
                break;
            case EggType.stripe:
                temp = Angel_Stripe;
                break;
            case EggType.SmallPower:
            case EggType.MiddlePower:
            case EggType.BigPower:
                temp = Angel_Power;
                break;
            
        }
        
        // Every big-wheel target is shifted by 3 degrees.
        temp +=3;
        return temp;
    }
    
    private bool RandomBool()
    {
        // The integer overload excludes the upper bound, so this returns 0 or 1, and true half the
        // time.
        if(Random.Range(0,2)==0)
            return true;
        return false;
    }
    
    private GameObject GetPrefabUseEggType(EggType eggType)
    {
        switch(eggType)
        {
            case EggType.Copper:
                return prefab_CopperEgg;
            case EggType.Gold:
                return prefab_GoldEgg;
            case EggType.None:
                // GenerateEgg asks only for non-None results.
                return null;
            case EggType.Silver:
                return prefab_SilverEgg;
            case EggType.Cabbage:
                return prefab_CabbageEgg;
            case EggType.SmallPower:
                return prefab_SmaillPowerEgg;
            case EggType.MiddlePower:
                return prefab_MiddlePowerEgg;
            case EggType.BigPower:
                return prefab_BigPowerEgg;
            case EggType.stripe:
                return prefab_StribeEgg;
            default:
                return null;
        }
    }
    
    public void SetFinal(EggType egg1_Type,EggType egg2_Type,EggType egg3_Type)
    {
        eggTypes[0] = egg1_Type;
        eggTypes[1] = egg2_Type;
        eggTypes[2] = egg3_Type;
        // Without an explicit type, the machine is set up as StoneEgg.
        machineType = MachineType.StoneEgg;
        setMachineAppearence();
    }
    
    public void SetFinal(EggType egg1_Type,EggType egg2_Type,EggType egg3_Type,MachineType type)
    {
        eggTypes[0] = egg1_Type;
        eggTypes[1] = egg2_Type;
        eggTypes[2] = egg3_Type;
        machineType = type;
        setMachineAppearence();
    }
    
    private void setMachineAppearence()
    {
        switch(machineType)
        {
            case MachineType.DailySlot:
                // Skin index per type is StoneEgg 0, FriendPointEgg 1, FestivalEgg 2 and DailySlot
                // 3, so textures needs four entries for DailySlot.
                go_Appearence.renderer.material.mainTexture = textures[3];
                foreach(GameObject aGo in go_BigCycle)
                {
                    aGo.SetActiveRecursively(true);
                }
                foreach(GameObject aGo in  go_SmallCycle)
                {
                    aGo.SetActiveRecursively(false);
                }
                break;
            case MachineType.FriendPointEgg:
                go_Appearence.renderer.material.mainTexture = textures[1];
                foreach(GameObject aGo in go_BigCycle)
                {
                    aGo.SetActiveRecursively(true);
                }
                foreach(GameObject aGo in  go_SmallCycle)
                {
                    aGo.SetActiveRecursively(false);
                }
                break;
            case MachineType.StoneEgg:
                go_Appearence.renderer.material.mainTexture = textures[0];
                foreach(GameObject aGo in go_BigCycle)
                {
                    aGo.SetActiveRecursively(false);
                }
                foreach(GameObject aGo in go_SmallCycle)
                {
                    aGo.SetActiveRecursively(true);
                }
                break;
            case MachineType.FestivalEgg:
                go_Appearence.renderer.material.mainTexture = textures[2];
                // FestivalEgg also swaps the background texture when a background and at least one
                // texture are present.
                if(go_background != null && tex_backgrounds.Length>0)
                {
                    go_background.renderer.material.mainTexture = tex_backgrounds[0];
                }
                
                foreach(GameObject aGo in go_BigCycle)
                {
                    aGo.SetActiveRecursively(false);
                }
                foreach(GameObject aGo in go_SmallCycle)
                {
                    aGo.SetActiveRecursively(true);
                }
                break;
        }
        
        // Fetched once the type is known. LetGo plays its start sound through this controller.
        sc_Sound = LotterySound.getInstance(machineType);
        
        // Moves the tutorial from the confirm step to the lottery step and shows its guide.
        if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_GetEgg_Confirm)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_GetEgg_Lottery;
            showGuideHelp();
        }
    }
    
    public void showGuideHelp()
    {
        StartCoroutine(showGuideIE());
    }
    
    
    private IEnumerator showGuideIE()
    {
        // Waits briefly before showing the guide target, then sets the help tool's z offset.
        yield return new WaitForSeconds(0.1f);
        TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_GetEgg_Lottery,false,1f);
        BanHelpTool.Instance.f_Zoffset = -0.1f;
    }
}
