/*
 * Plays frame animations on an NGUI UISprite by swapping its sprite name over time. Each Clip
 * holds an ordered list of sprite names, with one display time per frame. Start first records the
 * sprite's scale relative to its pixel size, then builds the lists for Normal clips or totals the
 * times for Detail clips, then plays the default clip if autoPlay is set. Update counts down the
 * current frame's time and steps the frame forward or backward by direction. When the list wraps
 * it applies loop counts and end actions, then shows the new sprite, which MakePixelPerfect
 * rescales using the recorded ratio.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(UISprite))]
public class BanSpriteAnimForNGUI : MonoBehaviour {

    /// <summary>
    /// One named animation. For Normal sheets the sprite names and times are rebuilt from baseName,
    /// fromIndex, toIndex and digitCount. For Detail sheets both lists are filled by hand, one time
    /// per name, and only totalNeedTime is derived.
    /// </summary>
    [System.Serializable]
    public class Clip
    {
        public enum SheetType
        {
            Normal,Detail,
        }
        [System.NonSerialized]
        public static string[] SheetTypeString=new string[]{"Normal","Detail"};
        public enum OnAnimEnd
        {
            DoNothing,Hide,Destroy
        }
        [System.NonSerialized]
        public static string[] OnAnimEndString = new string[] { "DoNothing", "Hide", "Destroy"};
        public string name = "clipName";
        public SheetType sheetType;
        public OnAnimEnd onAnimEnd;
        /// <summary>
        /// When set, the frame whose index equals cycleEventFrame sends CycleEventFuncName to this
        /// object each time Update shows that frame.
        /// </summary>
        public GameObject cycleEventReciver;
        public string CycleEventFuncName;
        public int cycleEventFrame;
       
 
       
        public bool showProperty=true;
        public float totalNeedTime = 2.0f;
        /// <summary>
        /// Any negative value loops forever. A value of 0 or 1 stops after one pass, and a value n
        /// above 1 stops after n passes.
        /// </summary>
        public int loopTimes = -1;

        

        /// <summary>
        /// Appends the frames between toIndex and fromIndex in reverse, with both ends excluded, so
        /// the sequence runs up and back without repeating either end.
        /// </summary>
        public bool pingPong;
        

        public string baseName = "BaseName";
        /// <summary>
        /// The value -1 means no zero padding; see Getdigits.
        /// </summary>
        public int digitCount = -1;
        public int fromIndex = 0;
        public int toIndex = 10;
        public List<string> list_SpriteName = new List<string>();
        public List<float> list_NeedTime = new List<float>();

        public Clip(string name)
        {
            this.name = name;
        }
        public string Dump()
        {
            string str = string.Empty;
            str += "name:"+name;
            str += "\n";
            str += "totalNeedTime:" + totalNeedTime;
            str += "\n";
            str += "spriteCount"+list_SpriteName.Count;
            str += "\n";
            for (int i = 0; i < list_SpriteName.Count; i++)
            {
                str += "spriteName:" + list_SpriteName[i];
                str += "\n";
                // Assumes list_NeedTime is at least as long as list_SpriteName.
                str += "needTime:" + list_NeedTime[i];
                str += "\n"; 
            }
            
            return str;
        }
        
        /// <summary>
        /// An out-of-range index logs an error and yields 0 seconds instead of throwing.
        /// </summary>
        public float GetNeedTime(int index)
        {
            if (index < 0)
            {
                Debug.LogError("index out of range");
                return 0;
            }
            if (index >= list_NeedTime.Count)
            {
                Debug.LogError("index out of range");
                return 0;
            }
            return list_NeedTime[index];
        }
        /// <summary>
        /// Uses the first frame whose sprite name matches.
        /// </summary>
        public float GetNeedTime(string name)
        {
            for (int i = 0; i < list_SpriteName.Count; i++)
            {
                if (list_SpriteName[i] == name)
                {
                    return GetNeedTime(i);
                }
            }
            Debug.LogError("index out of range");
            return 0;
        }
        /// <summary>
        /// An out-of-range index logs an error and returns a placeholder name.
        /// </summary>
        public string GetSpriteName(int index)
        {
            if (index < 0)
            {
                Debug.LogError("index out of range");
                return "Can not Find";
            }
            if (index >= list_SpriteName.Count)
            {
                Debug.LogError("index out of range");
                return "Can not Find";
            }
            return list_SpriteName[index];
        }

    }
    public enum Direction
    {
        Normal,Back
    }
    public Direction direction;
    private UISprite _uISprite;
    public UISprite uISprite
    {
        get
        {
            if (_uISprite == null)
            {
                _uISprite = GetComponent<UISprite>();
            }
            return _uISprite;
        }
    }

    public List<Clip> list_Clip = new List<Clip>();
    public float speed = 1f;
    public bool autoPlay;
    public string defualtClipName;
    public int defaultFrame;

    /// <summary>
    /// Holds the speed saved by Pause, which Resume restores.
    /// </summary>
    private float oldSpeed;

    private  Clip curClip;
    private int curFrame;
    /// <summary>
    /// Seconds left before the current frame advances; Update counts this down by deltaTime times
    /// speed.
    /// </summary>
    private float curFrameLeftTime;
    private int curLoopTimes;

    /// <summary>
    /// Ratio of the transform scale to the sprite's pixel size; UpdateScaleSize overwrites it in
    /// Start.
    /// </summary>
    public Vector2 scaleSize = Vector2.one;

    void Start()
    {
        // Measured before any frame is shown, so the ratio reflects the scale set up on the
        // object.
        UpdateScaleSize();
        RebuildSpriteList();
        if (autoPlay)
        {
            Play(defualtClipName, defaultFrame);
        }
    }

    void Update()
    {
        if (curClip != null)
        {
            // A speed of 0 freezes the animation; larger values shorten every frame.
            curFrameLeftTime -= Time.deltaTime*speed;
            // At most one frame advances per Update. Any overshoot stays negative and is carried
            // into the next frame's time below.
            if (curFrameLeftTime <= 0)
            {
                if (direction == Direction.Normal)
                {
                    if (++curFrame >= curClip.list_SpriteName.Count)
                    {
                        curFrame = 0;
                        FuncForUpdate();
                        
                    }
                    
                }
                else if (direction == Direction.Back)
                {
                    if (--curFrame < 0)
                    {
                        curFrame = curClip.list_SpriteName.Count-1;
                        FuncForUpdate();
                       
                    }
                    
                }
                // The wrap may have stopped the clip through FuncForUpdate, which sets curClip to
                // null.
                if (curClip != null)
                {
                    if (curClip.cycleEventReciver != null &&curClip.cycleEventFrame==curFrame)
                    {
                        curClip.cycleEventReciver.SendMessage(curClip.CycleEventFuncName);
                    }
                    // Adding rather than assigning keeps the time already overspent, so the
                    // average rate follows the set times. Example: with 0.1 s frames and -0.02
                    // left, the next frame gets 0.08 s.
                    curFrameLeftTime += curClip.GetNeedTime(curFrame);

                    PlaySpriteName(curClip.GetSpriteName(curFrame));
                }
            }
        }
    }

    /// <summary>
    /// Runs once per wrap of the frame list. It counts curLoopTimes down and calls StopInner when
    /// it reaches 0; negative counts are left alone.
    /// </summary>
    void FuncForUpdate()
    {
        if (curLoopTimes > 0)
        {
            curLoopTimes--;
            if (curLoopTimes == 0)
            {
                StopInner();
            }
        }
        else if (curLoopTimes == 0)
        {
            StopInner();
        }
        else if (curLoopTimes == -1)
        {
            //pass
        }
    }
    public void Play(int index)
    {
        Play(index, 0);
    }
    /// <summary>
    /// The frame is not range-checked here. An out-of-range frame gets 0 seconds and a placeholder
    /// name from the Clip lookups, so the next Update steps on from it.
    /// </summary>
    public void Play(int index,int frame)
    {
        if (index < 0 || index >= list_Clip.Count)
        {
            Debug.LogError("Index out of range");
            return;
        }
        curClip = list_Clip[index];
        // A null entry in list_Clip is reported rather than played.
        if (curClip != null)
        {
            curFrame = frame;
            curFrameLeftTime = curClip.GetNeedTime(curFrame);
            curLoopTimes = curClip.loopTimes;
            
            // Shows the starting frame at once instead of waiting for the first Update.
            PlaySpriteName(curClip.GetSpriteName(curFrame));
        }
        else
        {
            Debug.LogError("Can not find this in list_Clips");
        }
    }
    public void Play(string name)
    {
        // Plays the first clip whose name matches, starting at frame 0.
        for (int i = 0; i < list_Clip.Count; i++)
        {
            if (list_Clip[i].name == name)
            {
                Play(i);
                return;
            }
        }
        Debug.LogError("Can not find this in list_Clips");
    }
    public void Play(string name,int frame)
    {
        for (int i = 0; i < list_Clip.Count; i++)
        {
            if (list_Clip[i].name == name)
            {
                Play(i,frame);
                return;
            }
        }
        Debug.LogError("Can not find this in list_Clips");
    }
    /// <summary>
    /// True whenever speed is 0, whether Pause set it or it was set directly.
    /// </summary>
    public bool IsPause()
    {
        return speed==0;
    }
    public void Pause()
    {
        oldSpeed = speed;
        speed = 0;
    }
    public void Resume()
    {
        speed = oldSpeed;
        oldSpeed = 0;
    }
    /// <summary>
    /// Runs the clip's end action, then clears the playback state. Destroy takes effect only at the
    /// end of the frame, so Stop still runs afterward.
    /// </summary>
    void StopInner()
    {
        if (curClip != null)
        {
            switch (curClip.onAnimEnd)
            {
                case Clip.OnAnimEnd.Destroy:
                    Destroy(gameObject);
                    break;
                case Clip.OnAnimEnd.DoNothing:

                    break;
                case Clip.OnAnimEnd.Hide:
                    NGUITools.SetActive(gameObject, false);
                    break;
            }
           
        }
        Stop();
    }
    /// <summary>
    /// Clearing curClip makes Update do nothing until Play is called again; the sprite keeps
    /// showing its last frame.
    /// </summary>
    public void Stop()
    {
        curClip = null;
        curFrameLeftTime = 0;
        curLoopTimes = 0;
        curFrame = 0;
    }
   
    /// <summary>
    /// Steps forward one frame with wrap-around, reading the name list directly rather than through
    /// GetSpriteName.
    /// </summary>
    void PlayNextFrame()
    {
        if (++curFrame >= curClip.list_SpriteName.Count)
        {
            curFrame = 0;
        }
        PlaySpriteName(curClip.list_SpriteName[curFrame]);
    }

    public void PlaySpriteName(string spriteName)
    {
        
        // Every sprite change is followed by a rescale, since frames may differ in pixel size.
        uISprite.spriteName = spriteName;
        
        MakePixelPerfect();
    }
    string Dump()
    {
        string str = "Dump";
        foreach (Clip c in list_Clip)
        {
            str += c.Dump();
        }
        return str;
    }

    /// <summary>
    /// Example: (7, 3) gives "007" and (7, -1) gives "7". A number longer than digits is not cut.
    /// </summary>
    string Getdigits(int num, int digits)
    {
        if (digits == -1)
        {
            return string.Empty + num;
        } 
        else
        {
            return string.Format("{0:D" + digits + "}", num);
        }
    }

    /// <summary>
    /// Normal example: baseName run, fromIndex 0, toIndex 3, digitCount 2 and pingPong give run00,
    /// run01, run02, run03, run02, run01. With totalNeedTime 2, each of the six frames gets 2/6 s.
    /// </summary>
    void RebuildSpriteList()
    {
        foreach (Clip c in list_Clip)
        {
            if (c.sheetType == Clip.SheetType.Normal)
            {
                c.list_SpriteName.Clear();
                c.list_NeedTime.Clear();
                for (int i = c.fromIndex; i <= c.toIndex; i++)
                {
                    c.list_SpriteName.Add(c.baseName + Getdigits(i, c.digitCount));
                }
                if (c.pingPong)
                {
                    for (int i = c.toIndex-1; i> c.fromIndex; i--)
                    {
                        c.list_SpriteName.Add(c.baseName + Getdigits(i,c.digitCount));
                    }
                }
                float val = c.totalNeedTime / c.list_SpriteName.Count;
                for (int i = 0; i < c.list_SpriteName.Count; i++)
                {
                    c.list_NeedTime.Add(val);
                }
            }
            else if (c.sheetType == Clip.SheetType.Detail)
            {
                // Detail clips keep their hand-set times and only refresh the total from them.
                c.totalNeedTime = 0;
                foreach (float f in c.list_NeedTime)
                {
                    c.totalNeedTime += f;
                }
            }
        }
    }

  


    /// <summary>
    /// Sets the transform scale to the sprite's pixel size, taken from its atlas UV rect, times
    /// scaleSize. Each axis keeps its sign so flips survive, and z is forced to 1.
    /// </summary>
    void MakePixelPerfect()
    {
       
        if (uISprite.sprite == null) return;
        

        Texture tex = uISprite.mainTexture;
        Vector3 sc = uISprite.cachedTransform.localScale;
        if (tex != null)
        {
            Rect outer = NGUIMath.ConvertToPixels(uISprite.outerUV, tex.width, tex.height, true);

            float pixelSize = uISprite.atlas.pixelSize;
            sc.x = Mathf.RoundToInt(outer.width * pixelSize) * Mathf.Sign(sc.x)*scaleSize.x;
            sc.y = Mathf.RoundToInt(outer.height * pixelSize) * Mathf.Sign(sc.y) * scaleSize.y;
            sc.z = 1f;
            uISprite.cachedTransform.localScale = sc;
        }

        int w = Mathf.RoundToInt(Mathf.Abs(sc.x) * (1f + uISprite.sprite.paddingLeft + uISprite.sprite.paddingRight));
        int h = Mathf.RoundToInt(Mathf.Abs(sc.y) * (1f + uISprite.sprite.paddingTop + uISprite.sprite.paddingBottom));
        Vector3 lp = uISprite.cachedTransform.localPosition;
        lp.z = Mathf.RoundToInt(lp.z);
    }

    /// <summary>
    /// Derives scaleSize as the current scale divided by the signed pixel size. Example: a
    /// 64-pixel-wide sprite at pixelSize 1 with scale.x -128 gives 2, and MakePixelPerfect then
    /// turns a 32-pixel frame into 32 × -1 × 2 = -64. The sprite must have a texture and an atlas
    /// when this runs.
    /// </summary>
    public void UpdateScaleSize()
    {
        Vector3 sc = uISprite.cachedTransform.localScale;



        Texture tex = uISprite.mainTexture;

        Rect outer = NGUIMath.ConvertToPixels(uISprite.outerUV, tex.width, tex.height, true);

        float pixelSize = uISprite.atlas.pixelSize;
        Vector2 unScaleSize = new Vector2(Mathf.RoundToInt(outer.width * pixelSize) * Mathf.Sign(sc.x), Mathf.RoundToInt(outer.height * pixelSize) * Mathf.Sign(sc.y));
        scaleSize = new Vector2(sc.x / unScaleSize.x, sc.y / unScaleSize.y);
    }
    
}
