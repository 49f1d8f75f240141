/*
 * A single help overlay with a guide renderer and a board renderer, created lazily by Instance and
 * faded in on creation. Show swaps in a board image, or puts a full-screen image on the guide
 * renderer. It records every texture it loads in list_Textures so ReleaseTexture can unload them
 * later. SplitShow builds a textured quad at a named scene object and hides both renderers until
 * the next Show. Destroy fades everything out. LateUpdate sends clicks or a time check to
 * Manager's help object once coldTime has run out.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanBattleHelpTexture : MonoBehaviour
{
    public Renderer womanRender;
    public Renderer boardRender;
    public Texture2D texture_Woman;

    /// <summary>
    /// Fade time shared by the fade-in in Instance and by the fade-out and delayed destruction in
    /// Destroy.
    /// </summary>
    public const float F_During = 0.7f;

    private static BanBattleHelpTexture _Instance;

    /// <summary>
    /// Counts down in LateUpdate; while it is positive, clicks and CheckTime are ignored.
    /// </summary>
    public static float coldTime;
    static BanBattleHelpTexture()
    {
    }
    /// <summary>
    /// Destroys the current instance and clears the reference, so the next Instance access builds
    /// and fades in a new one.
    /// </summary>
    public static void ObjDestroy()
    {
        if (_Instance != null)
        {
            _Instance.Destroy();
            _Instance = null;
        }
    }

    public static BanBattleHelpTexture Instance
    {
        get
        {
            // Created on first access from Pack/BattleHelpTexture; both renderers then fade from
            // alpha 0 to 1 over F_During.
            if (_Instance == null)
            {
                BanTools.LogWarning("BanBattleHelpTexture Instance");
                _Instance = ((GameObject)GameObject.Instantiate(PrefabLoader.getPrefab("Pack/BattleHelpTexture", LoadType.GAMEOBJECT))).GetComponent<BanBattleHelpTexture>();
                //每次都去新建一个 除非update判断时全局变量存在 跨脚本函数可以直接动
                MiniItween.ColorFromTo(_Instance.womanRender.gameObject, new V4(1, 1, 1, 0), new V4(1, 1, 1, 1), F_During, MiniItween.EasingType.Normal);
                MiniItween.ColorFromTo(_Instance.boardRender.gameObject, new V4(1, 1, 1, 0), new V4(1, 1, 1, 1), F_During, MiniItween.EasingType.Normal);

            }
            return _Instance;
        }
    }

    List<Texture2D> list_Textures = new List<Texture2D>();
    List<GameObject> list_Split = new List<GameObject>();
    public void Show(string str) //不是全局换图片 是像换Renderer； BanHelpTexture一个 entityscreen一个 公用一个Texture2D
    {
        Show(str, false);
    }

    /// <summary>
    /// Null and duplicate textures are ignored, so ReleaseTexture unloads each one at most once.
    /// </summary>
    void AddTexture(Texture2D texture)
    {
        if (texture != null && !list_Textures.Contains(texture))
        {
            list_Textures.Add(texture);
        }
    }

    void ReleaseTexture()
    {
        if (list_Textures.Count > 0)
        {
            foreach (Texture2D texture in list_Textures)
            {
                Resources.UnloadAsset(texture);
            }
            list_Textures.Clear();
        }
    }

    /// <summary>
    /// str must be "textureName:objectName". The quad takes the position of the scene object named
    /// by the second part and the texture named by the first from Pack/BanHelpTexture/Split/. A
    /// missing object or texture logs an error and returns before anything is created.
    /// </summary>
    public void SplitShow(string str)
    {
        //先创造 再应用资源 创造出来只是一个没有贴图的平面 这个平面的位置固定 移动动画

        //先生成一个特殊的图片容不容易 渐消 渐显
        float tempX = Camera.mainCamera.ScreenToWorldPoint(Vector3.zero).x - Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x; //宽度
        // Sizes textures against a 640-wide screen, so a 320-pixel-wide texture spans half the
        // screen width.
        float unitLenth = tempX / 640.0f; //1个像素对应的世界坐标值	

        string[] strArray = str.Split(':');

        GameObject go_FullScreenSplit = GameObject.Find(strArray[1]);

        if (go_FullScreenSplit == null)
        {
            Debug.LogError("can not find " + strArray[1] + " stickObject");
            return;
        }

        Texture2D tempTexture2D = PrefabLoader.getPrefab("Pack/BanHelpTexture/Split/" + strArray[0], LoadType.TEXTURE_2D) as Texture2D;

        if (tempTexture2D == null)
        {
            Debug.LogError("can not find " + strArray[0] + " texture");
            return;
        }

        GameObject newSplitObject = new GameObject(strArray[1] + " Split");

        Mesh splitMesh = new Mesh();
        splitMesh.vertices = new Vector3[]{
            new Vector3(-tempTexture2D.width * unitLenth * 0.5f,-tempTexture2D.height * unitLenth * 0.5f,0),
            new Vector3(-tempTexture2D.width * unitLenth * 0.5f,tempTexture2D.height * unitLenth * 0.5f,0),
            new Vector3(tempTexture2D.width * unitLenth * 0.5f,tempTexture2D.height * unitLenth * 0.5f,0),
            new Vector3(tempTexture2D.width * unitLenth * 0.5f,-tempTexture2D.height * unitLenth * 0.5f,0)
    };

        splitMesh.uv = new Vector2[]{
            new Vector2(1,1),
            new Vector2(1,0),
            new Vector2(0,0),
            new Vector2(0,1)};
        splitMesh.triangles = new int[]{ 0,1,2,
                                     0,2,3 };

        Material newMaterial = new Material(Shader.Find("SpriteBlended"));
        newMaterial.mainTexture = tempTexture2D;

        MeshFilter tempMeshFilter = newSplitObject.AddComponent<MeshFilter>();
        tempMeshFilter.mesh = splitMesh;

        MeshRenderer tempRender = newSplitObject.AddComponent<MeshRenderer>();
        tempRender.material = newMaterial;

        newSplitObject.transform.position = go_FullScreenSplit.transform.position;
        newSplitObject.layer = 8;

        // Both standard renderers stay hidden while a split image shows; Show(str, false) enables
        // them again.
        womanRender.enabled = false;
        boardRender.enabled = false;

        list_Split.Add(newSplitObject);

        //透明化主导游 贴图渐变 判断对话框不存在

        float timeDuler = 0.5f;
        MiniItween.VertexColorFromTo(newSplitObject, new V4(1, 1, 1, 0), new V4(1, 1, 1, 1), timeDuler, MiniItween.EasingType.Bounce, true);
        newSplitObject.transform.localScale = Vector3.zero;
        // Pops in from zero scale to mainResult capped at 1 (0.8 stays 0.8, 1.2 becomes 1), while
        // vertex alpha rises over 0.5 s.
        MiniItween.ScaleTo(newSplitObject, Vector3.one * ((BanFitScreen.Instance.mainResult > 1) ? 1 : BanFitScreen.Instance.mainResult), timeDuler, MiniItween.EasingType.Bounce);
    }
    /// <summary>
    /// Destroys any split quads and unloads their textures first. It then records the current
    /// textures so they can be released later.
    /// </summary>
    public void Show(string str, bool fullScreen) //不是全局换图片 是像换Renderer； BanHelpTexture一个 entityscreen一个 公用一个Texture2D
    {

        //先生成一个特殊的图片容不容易 渐消 渐显

        if (list_Split != null && list_Split.Count > 0)
        {
            foreach (GameObject go in list_Split)
            {
                Resources.UnloadAsset(go.renderer.sharedMaterial.mainTexture);
                Destroy(go);
            }
            list_Split.Clear();
        }

        AddTexture(boardRender.material.mainTexture as Texture2D);
        AddTexture(womanRender.material.mainTexture as Texture2D);


        if (fullScreen)
        { //直接引用texture 并指为null　　不同touchCamera下的body画布fullScreen不同
            if (boardRender.material.mainTexture != null)
            {
                Resources.UnloadAsset(boardRender.material.mainTexture);
                boardRender.material.mainTexture = null;
            }

            // Wide screens use another image for summaries: a name ending in Summary gets 2
            // appended.
            if (BanTools.IsWideScreen() && str.EndsWith("Summary"))
            {
                str += "2";
            }

            womanRender.material.mainTexture = (PrefabLoader.getPrefab("Pack/" + str, LoadType.TEXTURE_2D) as Texture2D);
            AddTexture(womanRender.material.mainTexture as Texture2D);
            boardRender.enabled = false;

            // Full-screen mode scales height by screen height / width / 1.5. Height 960 and width
            // 640 give 1; height 1136 and width 640 give about 1.18.
            float allCanScale = (float)Screen.height / (float)Screen.width / 1.5f;
            transform.localScale = new Vector3(1, allCanScale, 1);

        }
        else
        {
            if (boardRender.material.mainTexture != null)
            {
                Resources.UnloadAsset(boardRender.material.mainTexture);
                boardRender.material.mainTexture = null;
            }

            // Board images load from Pack/BanHelpTexture/, and the guide renderer goes back to
            // texture_Woman, undoing any full-screen swap.
            boardRender.material.mainTexture = (PrefabLoader.getPrefab("Pack/BanHelpTexture/" + str, LoadType.TEXTURE_2D) as Texture2D);

            AddTexture(boardRender.material.mainTexture as Texture2D);

            if (womanRender.material.mainTexture != texture_Woman)
            {
                womanRender.material.mainTexture = texture_Woman;
            }

            boardRender.enabled = true;
            womanRender.enabled = true;

            transform.localScale = Vector3.one;

        };
    }

    /// <summary>
    /// Split quads are destroyed at once. The two renderers are detached so they keep fading for
    /// F_During after this object is destroyed.
    /// </summary>
    public void Destroy()
    {
        EmptyLoad.Check(this.gameObject);

        foreach (GameObject go in list_Split)
        {
            Resources.UnloadAsset(go.renderer.sharedMaterial.mainTexture);
            Destroy(go);
        }
        list_Split.Clear();

        MiniItween.ColorTo(womanRender.gameObject, new V4(1, 1, 1, 0), F_During, MiniItween.EasingType.Normal);
        MiniItween.ColorTo(boardRender.gameObject, new V4(1, 1, 1, 0), F_During, MiniItween.EasingType.Normal);

        womanRender.transform.parent = null;
        boardRender.transform.parent = null;

        Destroy(womanRender.gameObject, F_During);
        Destroy(boardRender.gameObject, F_During);

        womanRender = null;
        boardRender = null;


        Destroy(this.gameObject);

        //等透明之后再去释放资源可能会有问题　延迟释放资源;
        Invoke("ReleaseTexture", F_During);

    }

    /// <summary>
    /// Each frame after the cool-down, a mouse press calls DoItem on Manager's help object;
    /// otherwise CheckTime is called.
    /// </summary>
    void LateUpdate()
    {
        //不说Combo和连击的问题会造成镜头移动 这个东西拉一个时间戳 0.5s
        if (coldTime > 0)
        {
            coldTime -= Time.deltaTime;
            return;
        }

        //抛开createOpening特殊判断这句话 每一个教程的自动创建销毁都是不一样的 但是都是在FixedUpdate判断的
        //所以只好在接入声音前写死; 判断鼠标点击
        if (Input.GetMouseButtonDown(0))
        {
            Manager.St_Self.myBanBattleHelp.DoItem();
        }
        else
        {
            Manager.St_Self.myBanBattleHelp.CheckTime();
        }

    }
}
