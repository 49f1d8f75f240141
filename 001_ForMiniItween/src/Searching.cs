/*
 * Animates a searching indicator. While Show is true, Update steps a magnifier around a circle and
 * adds trailing dots to the search text, both timed from when Show was last set, and reveals the
 * back button after two seconds. Pressing back invokes OnClickBack.
 */
using UnityEngine;

/// <summary>
/// 视频搜索途中
/// </summary>
public class Searching : MonoBehaviour 
{
    /// <summary>
    /// Step lengths in seconds for the dots and for the magnifier; posCount steps make a full
    /// circle, and the dot count runs from 0 to pointCount - 1.
    /// </summary>
    private const float textRestTime = 0.5f;
    private const float magnifierRestTime = 0.1f;
    private const int posCount = 36;
    private const int pointCount = 7;
    private const float _radius = 0.25f; // 转动半径
    /// <summary>
    /// Seconds before the back button appears.
    /// </summary>
    private const float showBtnDelay = 2;

    public onClickBack OnClickBack;
    public MDSQYText search;   // 查找中
    public MDSQYText back;     // 回退
    public GameObject btnRoot; // 按钮
    public MDSQYText prompt;

    public GameObject magnifier; // 放大镜

    public delegate void onClickBack();

    float mTextTime;
    float mMagnifierTime;
    float mStartTime;
    /// <summary>
    /// Magnifier position captured in Start; the circle is drawn around it.
    /// </summary>
    Vector3 mMagnifierPos;

    private string searchText = string.Empty;

    bool _show;
    public bool Show
    {
        get
        {
            return _show;
        }
        set
        {
            _show = value;
            // Setting true restarts both animations from their first step; false hides the
            // buttons, and Update then does nothing.
            if (_show)
            {
                mTextTime = Time.time;
                mMagnifierTime = Time.time;
                mStartTime = Time.time;
            }
            else
            {
                NGUITools.SetActive(btnRoot, false);
            }
        }
    }

    void Start()
    {
        Show = true;
        mMagnifierPos = magnifier.transform.localPosition;

        // 设置文本
        if (back != null)
        {
            back.text = StringsController.GetString(16628); // “回退”;
        }
        if (search != null)
        {
            search.text = string.Empty; // "查找中";
        }
        searchText = StringsController.GetString(16627);

        if (prompt != null)
        {
            prompt.text = StringsController.GetString(16629);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Show)
        {
            float time = Time.time;
            if (time - mMagnifierTime > magnifierRestTime)
            {
                mMagnifierTime = time;
                // The step index is elapsed time over 0.1, mod 36: at 0.95 s, 9.5 gives step 9.
                SetMagnifierPos(CalcMagnifierOffset((int)((time - mStartTime) / magnifierRestTime % posCount)));
            }

            if (time - mTextTime > textRestTime)
            {
                mTextTime = time;
                // The dot count is elapsed time over 0.5, mod 7: at 1.6 s, three dots.
                SetSearchPoint((int)((time - mStartTime) / textRestTime % pointCount));
            }
            // The button appears after showBtnDelay unless PVPDataManager reports PvP help.
            NGUITools.SetActive(btnRoot, (time - mStartTime) > showBtnDelay && !PVPDataManager.Instance.IsPvPHelp);
        }
    }

    /// <summary>
    /// 设置检索点
    /// </summary>
    /// <param name="count"></param>
    void SetSearchPoint(int count)
    {
        if (search != null)
        {
            count %= pointCount;
            
            search.text = searchText + new string('.', count);
        }
    }

    /// <summary>
    /// 计算放大镜 位置
    /// </summary>
    Vector3 CalcMagnifierOffset(int index)
    {
        index %= posCount;
        // Starts at the top (π/2) and turns 10 degrees counterclockwise per step; step 9 gives
        // angle π and offset (-0.25, 0).
        float angle = (float)(Mathf.PI / 2 + index * 2 * Mathf.PI / posCount);

        return (Vector3.right * _radius * Mathf.Cos(angle) + Vector3.up * _radius * Mathf.Sin(angle));
    }

    void SetMagnifierPos(Vector3 offset)
    {
        if (magnifier != null)
        {
            magnifier.transform.localPosition = mMagnifierPos + offset;
        }
    }

    /// <summary>
    /// 点击回退按钮 响应
    /// </summary>
    void OnClickedBack()
    {
        if (OnClickBack != null)
        {
            // Zeroing the start time makes elapsed time equal Time.time.
            mStartTime = 0;
            OnClickBack();
        }
    }

    /// <summary>
    /// 创建查找窗口
    /// </summary>
    public static Searching CreateSearch()
    {
        GameObject go = Instantiate(GalbelixLoadPrefab.GetPrefab("Searching")) as GameObject;

        if (go != null)
        {
            return go.GetComponent<Searching>();
        }

        return null;
    }
}
