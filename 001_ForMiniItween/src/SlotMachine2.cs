using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The twelve-reel lottery machine of the continuous draws (twelve eggs for gems, twelve skill
/// books, twelve friend-point eggs). Lottery sets the twelve results with SetFinal, picks the egg
/// or book face with Reset and listens on myDelegateFunc; pulling the lever down spins the reels,
/// each stops on its result, the won eggs (or books) drop, and the machine destroys itself and
/// calls the listeners. Same working as the three-reel SlotMachine.
/// </summary>
public class SlotMachine2 : MonoBehaviour
{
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

    public const int REEL_COUNT = 12;

    /// <summary>
    /// Reset(0): egg faces (gem draw); Reset(1): skill-book faces (book draw).
    /// </summary>
    public const int MODE_EGG = 0;
    public const int MODE_BOOK = 1;

    /// <summary>
    /// A reel has 7 faces: 360 / 51.42857 = 7.
    /// </summary>
    private const float PER_ANGEL = -51.42857f;

    /// <summary>
    /// True for the friend-point draw: the machine wears the friend-point face. Lottery sets it
    /// before it first touches Instance.
    /// </summary>
    public static bool bCreateFriend = false;

    public static SlotMachine2 _Instance;
    public static SlotMachine2 Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject go = (GameObject)Instantiate(PrefabLoader.getPrefab("Pack/SlotMachine2", LoadType.GAMEOBJECT));
                _Instance = go.GetComponent<SlotMachine2>();
                if (_Instance == null)
                {
                    _Instance = go.AddComponent<SlotMachine2>();
                }

                if (PlayerPrefs.GetString("Language") == "Japanese")
                {
                    // textures_JP needs the same entries that setMachineAppearence reads from
                    // textures.
                    _Instance.textures = _Instance.textures_JP;
                }
            }
            return _Instance;
        }
    }

    public float f_MaxAngle = 50;
    public float f_MinAngle = -50;

    public GameObject[] go_Wheel = new GameObject[0];
    public float[] rotateDelay = new float[REEL_COUNT];
    public float[] rotateEndDelay = new float[REEL_COUNT];
    public float rotateTime = 1f;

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
    public GameObject prefab_Book;
    public float f_GenerateEggGap = 0.2f;
    public float f_DelayToldTALVENO = 0.5f;

    public GameObject go_GenerateEggPos;
    public GameObject prefab_FX;
    public GameObject go_White;

    public GameObject go_Appearence;
    /// <summary>
    /// Machine faces: 0 gem eggs, 1 skill books, 2 friend-point eggs.
    /// </summary>
    public Texture2D[] textures = new Texture2D[0];
    public Texture2D[] textures_JP = new Texture2D[0];

    //slider
    private bool b_Grab;
    float b; //y offset
    float a; //a side of a right triangle
    float f_ColliderToCamera;
    private float[] toRotation = new float[REEL_COUNT];
    private float[] fromRotation = new float[REEL_COUNT];
    private bool b_NeedRotate;
    private float f_RoteteStartTime;

    //rocker return
    private Quaternion rockerStartRotation;
    public float f_rockerReturnTime = 0.5f;

    //which reel will get which egg
    private EggType[] eggTypes = new EggType[REEL_COUNT];
    /// <summary>
    /// Item number won on each reel (the skill book of the book draw), from SetFinal.
    /// </summary>
    private int[] ids = new int[REEL_COUNT];
    private int mode = MODE_EGG;

    //eggs generated
    private List<GameObject> list_Eggs = new List<GameObject>();

    private bool b_HasUsed = false;

    /// <summary>
    /// Reel stops fall on half steps, as on the big wheels of SlotMachine.
    /// </summary>
    private float Angel_None = 7 * PER_ANGEL / 2;
    private float Angel_Copper = 3 * PER_ANGEL / 2;
    private float Angel_Silver = 9 * PER_ANGEL / 2;
    private float Angel_Gold = PER_ANGEL / 2;
    private float Angel_Cabbage = 13 * PER_ANGEL / 2;
    private float Angel_Stripe = 5 * PER_ANGEL / 2;
    private float Angel_Power = 11 * PER_ANGEL / 2;

    private LotterySound sc_Sound;

    DelegateFunc delegateFuncHandlers;

    void Start()
    {
        shutdownBMusic();
        if (go_Rocker != null)
        {
            rockerStartRotation = go_Rocker.transform.localRotation;
        }
        if (go_Rocker != null && go_Collider != null)
        {
            // a is the rocker-to-collider depth; Update uses it as the adjacent side when it turns
            // the pointer's height into a lever angle.
            a = Mathf.Abs(go_Collider.transform.position.z - go_Rocker.transform.position.z);
        }
        if (camera != null && go_Collider != null)
        {
            f_ColliderToCamera = Mathf.Abs(camera.transform.position.z - go_Collider.transform.position.z);
        }

        for (int i = 0; i < go_Wheel.Length && i < REEL_COUNT; i++)
        {
            fromRotation[i] = go_Wheel[i].transform.localEulerAngles.x;
        }
        for (int i = 0; i < REEL_COUNT; i++)
        {
            // SetFinal runs before Start, so the targets are known here.
            toRotation[i] = GetAngleUseEggType(eggTypes[i]) - extraRotation;
        }
    }

    private void shutdownBMusic()
    {
        if (Music.St_Self != null)
        {
            Music.St_Self.audio.volume = 0;
        }
    }

    private void openBMusic()
    {
        if (Music.St_Self != null)
        {
            Music.St_Self.audio.volume = BanGameData.f_BGSound;
        }
    }

    /// <summary>
    /// The twelve results, reel by reel.
    /// </summary>
    public void SetFinal(EggType egg1, EggType egg2, EggType egg3, EggType egg4, EggType egg5, EggType egg6,
                         EggType egg7, EggType egg8, EggType egg9, EggType egg10, EggType egg11, EggType egg12)
    {
        eggTypes[0] = egg1;
        eggTypes[1] = egg2;
        eggTypes[2] = egg3;
        eggTypes[3] = egg4;
        eggTypes[4] = egg5;
        eggTypes[5] = egg6;
        eggTypes[6] = egg7;
        eggTypes[7] = egg8;
        eggTypes[8] = egg9;
        eggTypes[9] = egg10;
        eggTypes[10] = egg11;
        eggTypes[11] = egg12;
        setMachineAppearence();
    }

    /// <summary>
    /// The twelve results with the item each reel won (the book draw shows those books).
    /// </summary>
    public void SetFinal(EggType egg1, EggType egg2, EggType egg3, EggType egg4, EggType egg5, EggType egg6,
                         EggType egg7, EggType egg8, EggType egg9, EggType egg10, EggType egg11, EggType egg12, int[] id)
    {
        SetFinal(egg1, egg2, egg3, egg4, egg5, egg6, egg7, egg8, egg9, egg10, egg11, egg12);
        for (int i = 0; i < REEL_COUNT; i++)
        {
            ids[i] = (id != null && i < id.Length) ? id[i] : 0;
        }
    }

    /// <summary>
    /// Puts the machine back to its unused state with the face of a mode: MODE_EGG or MODE_BOOK.
    /// The results already set stay.
    /// </summary>
    public void Reset(int type)
    {
        mode = type;
        b_Grab = false;
        b_NeedRotate = false;
        b_HasUsed = false;
        for (int i = 0; i < go_Wheel.Length && i < REEL_COUNT; i++)
        {
            go_Wheel[i].transform.localEulerAngles = new Vector3(fromRotation[i], -90, 0);
        }
        setMachineAppearence();
    }

    private void setMachineAppearence()
    {
        int face = bCreateFriend ? 2 : (mode == MODE_BOOK ? 1 : 0);
        if (go_Appearence != null && face < textures.Length)
        {
            go_Appearence.renderer.material.mainTexture = textures[face];
        }
        sc_Sound = LotterySound.getInstance(bCreateFriend ? SlotMachine.MachineType.FriendPointEgg : SlotMachine.MachineType.StoneEgg);
    }

    private void LetGo()
    {
        b_Grab = false;
        if (go_Rocker != null)
        {
            MiniItween.RotateTo(go_Rocker, rockerStartRotation, f_rockerReturnTime, MiniItween.EasingType.EaseOutQuart);
        }
        if (sc_Sound != null)
        {
            sc_Sound.playStartSound();
        }
    }

    /// <summary>
    /// Spins the twelve reels. Eggs drop once the slowest reel has stopped.
    /// </summary>
    private void StartRotate()
    {
        if (b_HasUsed)
        {
            return;
        }
        b_HasUsed = true;
        b_NeedRotate = true;
        f_RoteteStartTime = Time.time;

        float maxTime = rotateTime;
        for (int i = 0; i < REEL_COUNT; i++)
        {
            float t = rotateTime;
            if (i < rotateDelay.Length)
            {
                t += rotateDelay[i];
            }
            if (i < rotateEndDelay.Length)
            {
                t += rotateEndDelay[i];
            }
            if (t > maxTime)
            {
                maxTime = t;
            }
        }

        StartCoroutine(GenerateEgg(maxTime));

        if (sc_Sound != null)
        {
            sc_Sound.playRunSound();
        }
    }

    private IEnumerator GenerateEgg(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        b_NeedRotate = false;

        int session = 0;
        for (int i = 0; i < REEL_COUNT; i++)
        {
            if (eggTypes[i] != EggType.None)
            {
                StartCoroutine(GenerateEgg2(f_GenerateEggGap * session++, GetPrefabUseEggType(eggTypes[i])));
            }
        }

        StartCoroutine(GenerateEgg3(session * f_GenerateEggGap));
    }

    private IEnumerator GenerateEgg2(float delayTime, GameObject prefab)
    {
        yield return new WaitForSeconds(delayTime);
        if (prefab != null)
        {
            GameObject temp = (GameObject)Instantiate(prefab);
            if (go_GenerateEggPos != null)
            {
                temp.transform.position = go_GenerateEggPos.transform.position;
            }
            temp.transform.parent = transform;
            list_Eggs.Add(temp);
        }
        if (sc_Sound != null)
        {
            sc_Sound.PlayEggSound();
        }
    }

    private IEnumerator GenerateEgg3(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        if (prefab_FX != null)
        {
            foreach (GameObject aGo in list_Eggs)
            {
                GameObject temp = (GameObject)Instantiate(prefab_FX, aGo.transform.position, Quaternion.identity);
                temp.transform.parent = transform;
                temp.transform.localPosition = Vector3.zero;
            }
        }

        if (go_White != null)
        {
            go_White.renderer.enabled = true;
            MiniItween.SetVertexColor(go_White, new V4(1f, 1f, 1f, 1f));
            MiniItween.VertexColorTo(go_White, new V4(1f, 1f, 1f, 0f), f_DelayToldTALVENO, MiniItween.EasingType.Normal);
        }

        StartCoroutine(GenerateEgg4(f_DelayToldTALVENO));
    }

    private IEnumerator GenerateEgg4(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (sc_Sound != null)
        {
            sc_Sound.Delete();
        }
        openBMusic();

        Destroy(this.gameObject);
        // Cleared so the next Instance access builds a fresh machine, and Lottery takes the next
        // continuous draw.
        _Instance = null;

        if (delegateFuncHandlers != null)
        {
            delegateFuncHandlers();
        }
    }

    void Update()
    {
        if (camera != null)
        {
            //down
            if (Input.GetMouseButtonDown(0) && !b_HasUsed)
            {
                RaycastHit hit;
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100))
                {
                    if (hit.transform.name.StartsWith("Collider"))
                    {
                        SQYUIController.uiCtrlInstance.Title_Cur2None();
                        b_Grab = true;
                    }
                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (b_Grab && go_Rocker != null)
                {
                    Vector3 temp = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, f_ColliderToCamera));
                    b = temp.y - go_Rocker.transform.position.y;

                    float temp2 = Mathf.Atan2(b, a) * 180 / Mathf.PI;
                    temp2 = Mathf.Clamp(temp2, f_MinAngle, f_MaxAngle);
                    go_Rocker.transform.localEulerAngles = new Vector3(0, 0, temp2);

                    // Pulling down to f_MinAngle releases the lever and spins.
                    if (temp2 <= f_MinAngle)
                    {
                        LetGo();
                        StartRotate();
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0) && b_Grab)
            {
                LetGo();
            }
        }

        if (b_NeedRotate)
        {
            RotateUpdate();
        }
    }

    private void RotateUpdate()
    {
        for (int i = 0; i < go_Wheel.Length && i < REEL_COUNT; i++)
        {
            float delay = i < rotateDelay.Length ? rotateDelay[i] : 0f;
            float endDelay = i < rotateEndDelay.Length ? rotateEndDelay[i] : 0f;
            float timeChecker = Time.time - f_RoteteStartTime - delay;
            if (timeChecker > 0)
            {
                float k = timeChecker / (rotateTime + endDelay);
                float temp = Mathf.Lerp(fromRotation[i], toRotation[i], curve != null ? curve.Evaluate(k) : k);
                go_Wheel[i].transform.localEulerAngles = new Vector3(temp, -90, 0);
            }
        }
    }

    /// <summary>
    /// Stop angle of a reel for its egg; every stop is offset by +3 degrees.
    /// </summary>
    private float GetAngleUseEggType(EggType eggType)
    {
        float temp = 0;
        switch (eggType)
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
        temp += 3;
        return temp;
    }

    /// <summary>
    /// In the book mode every won reel drops a book; otherwise the egg of its kind.
    /// </summary>
    private GameObject GetPrefabUseEggType(EggType eggType)
    {
        if (mode == MODE_BOOK && eggType != EggType.None)
        {
            return prefab_Book;
        }
        switch (eggType)
        {
            case EggType.Copper:
                return prefab_CopperEgg;
            case EggType.Gold:
                return prefab_GoldEgg;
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
}
