/*
 * Drives a UILabel that shows a number. Setting num counts the shown value from its current value
 * to the target over a fixed time. The delay methods use coroutines to postpone showing or setting
 * that value. Effect bobs the object up and back down with MiniItween curves, and Jump launches it
 * on a JumpObject arc that fades it out and destroys it on landing. Init must run before Effect,
 * because Effect moves relative to the position Init records.
 */
using UnityEngine;
using System.Collections;

public class Number : MonoBehaviour
{
    public const MiniItween.EasingType Type = MiniItween.EasingType.EaseInExpo;
    public const float F_AddPowerScale = 1.4f;
    public const float F_AddPowerTime = 0.45f;
    public const float F_AddPowerOffset = 0.5f;
    public GameObject prefab_Add;//显示数值增加时的预制件
    public GameObject prefab_Minus;//显示数值减少时的预制件
    public UILabel text;//显示数值的文本

    private Vector3 v3_InitScale;//初始缩放
    private Vector3 v3_InitPos;//初始位置
    private float _cur;//初始数值
    private float _from;//数值变化前
    private float _to;//数值变化后
    private float f_StartTime;//开始时间
    private GameObject go_AddOrMinus;//生成的增减预制件
    private bool b_InDelay = false;//是否处于延时
    private UILabel _uILabel;
    [System.NonSerialized]
    public string baseString = string.Empty;

    private JumpObject jumpObject = null;
    public float num
    {
        // Returns the target, not the value on screen, which may still be counting toward it.
        get { return _to; }
        set 
        {
            //进行渐变切换
            _from = _cur;
            // Starts the new count from whatever is shown now, so changing num mid-count carries
            // on smoothly instead of jumping back.
            _to = value;
            f_StartTime = Time.time;
        }
    }

    /// <summary>
    /// 直接设置数字
    /// </summary>
    /// <param name="num"></param>
    public void SetNumDirectly(int num)
    {
        // Making from, to and current equal keeps Update's counting branch idle, since that branch
        // runs only while current differs from target.
        _from = num;
        _to = num;
        _cur = num;
        f_StartTime = Time.time;
        text.text = baseString + (int)_cur;
        UpdateChildPos();
    }

    private void UpdateChildPos()
    {
    }

    void Start()
    {
    }

    public void Init()
    {
        // Records the rest position that Effect and Effect_Func move relative to, so call this
        // before either of them.
        v3_InitScale = transform.localScale;
        v3_InitPos = transform.position;
    }

    public UILabel uILabel
    {
        get
        {
            if (_uILabel == null)
            {
                // Looks up the UILabel on this object once and caches it for later calls.
                _uILabel = GetComponent<UILabel>();
            }
            return _uILabel;
        }
    }

    /// <summary>
    /// 延时显示(在已知数字的情况下)
    /// </summary>
    /// <param name="delayTime"></param>
    public void DelayShow(float delayTime)
    {
        // Hides the label and sets b_InDelay, so Update holds the count until the coroutine
        // reveals it.
        uILabel.enabled = false;
        b_InDelay = true;
        StartCoroutine(YieldForDelayShow(delayTime));
    }

    private IEnumerator YieldForDelayShow(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        uILabel.enabled = true;
        b_InDelay = false;
        // Resets the start time so the count begins at the reveal, not when num was set, and then
        // plays the bob.
        f_StartTime = Time.time;
        Effect();
    }

    /// <summary>
    /// 延时赋值
    /// </summary>
    /// <param name="delayTime">延时时间</param>
    /// <param name="num">目标数字</param>
    public void DelaySet(float delayTime, float num)
    {
        // b_InDelay pauses Update's counting while the coroutine waits.
        b_InDelay = true;
        StartCoroutine(YieldForDelaySet(delayTime, num));
    }

    private IEnumerator YieldForDelaySet(float delayTime, float num)
    {
        yield return new WaitForSeconds(delayTime);
        b_InDelay = false;
        f_StartTime = Time.time;
        // Goes through the num setter so the count starts from the value shown now.
        this.num = num;
        Effect();
    }

    public void DelayUpdate(float delayTime, float num)
    {
        // Unlike DelaySet, this leaves b_InDelay alone and plays no effect, so a running count
        // carries on until the new target arrives.
        StartCoroutine(YieldForDelayUpdate(delayTime, num));
    }

    private IEnumerator YieldForDelayUpdate(float delayTime, float num)
    {
        yield return new WaitForSeconds(delayTime);
        this.num = num;
    }

    void Update()
    {
        UpdateChildPos();
        //现在数字处理
        if (!b_InDelay && _cur != _to)
        {
            // Lerp clamps its factor to 0..1, so a count takes 0.2925 s. Going from 0 to 100, at
            // 0.146 s the factor is about 0.499, giving 49.9.
            _cur = Mathf.Lerp(_from, _to, (Time.time - f_StartTime) / 0.2925f);
            // Going from 0 to 100, a value of 98.5 is set to exactly 100, which also stops this
            // branch on later frames.
            if (Mathf.Abs(_cur - _to) < 2)
            {
                //差值接近2时归为整数，避免出现小数
                _cur = _to;
            }
            // The int cast truncates toward zero, so 49.9 shows as 49 and -3.7 shows as -3.
            text.text = baseString + (int)_cur;
            UpdateChildPos();
        }


        if (jumpObject != null)
        {
            // MoveDistance also reduces the vertical speed in the same call, so speedY here
            // already reflects this frame's gravity.
            transform.position += jumpObject.MoveDistance();

            if (jumpObject.f_SpeedY < 0)
            {//已经是掉落的时候开始判断
                if (transform.position.y < jumpObject.f_Horizon)
                {//掉落到地板上时
                    // Destroy takes effect at the end of the frame, so the fade check below still
                    // runs this frame.
                    Destroy(gameObject);
                }
                if (jumpObject.b_NeedTransparent)
                {
                    if (transform.position.y < jumpObject.f_HorizonTransparent)
                    {
                        // Cleared first so the fade tween starts only once.
                        jumpObject.b_NeedTransparent = false;
                        Color color = uILabel.color;
                        color.a = 0.0f;
                        // Tweens the label to the same color with zero alpha over 0.2 s;
                        // ignoreTimeScale false makes it follow Time.timeScale.
                        TweenColor tweenColor = TweenColor.Begin(gameObject, 0.2f, color);
                        tweenColor.ignoreTimeScale = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置数值颜色
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
        text.color = color;
    }

    /// <summary>
    /// 数字增加时所做的特效
    /// </summary>
    public void Effect()
    {
        // Rises 0.5 above the rest position in 0.225 s along the manager's upward curve, and
        // Effect_Func runs after the same 0.225 s to bring it back down.
        MiniItween miniItween = MiniItween.MoveTo(gameObject, v3_InitPos + new Vector3(0, 0.5f, 0), 0.225f, MiniItween.EasingType.AnimationCurve, true);
        miniItween.b_handleScaleTime = true;
        miniItween.myExtraData = new ForMiniItween.ExtraData(Manager.St_Self.numberMoveCurve.curve);
        // Invoke finds the method by its name string, so renaming Effect_Func would stop the
        // return move without any compile error.
        Invoke("Effect_Func", 0.225f);
    }

    public void Effect_Func()
    {
        MiniItween miniItween = MiniItween.MoveTo(gameObject, v3_InitPos, 0.225f, MiniItween.EasingType.AnimationCurve, true);
        miniItween.b_handleScaleTime = true;
        miniItween.myExtraData = new ForMiniItween.ExtraData(Manager.St_Self.numberMoveDownCurve.curve);
    }

    /// <summary>
    /// 根据类型返回颜色
    /// </summary>
    /// <param name="unStandardType">类型码</param>
    public static Color returnColor(int unStandardType)
    {
        // Maps an attack-type code to a label color, and codes that match no case fall back to
        // black.
        int type = unStandardType;
        switch (type)
        {
            case (int)XianYu.AttackType.COMMON:
                return new Color(174.0f / 256.0f, 0.0f / 255.0f, 255.0f / 255.0f);
            case (int)XianYu.AttackType.JINGYAN:
                return new Color(255.0f / 255.0f, 240.0f / 255.0f, 0.0f / 255.0f);
            case (int)XianYu.AttackType.QIANLI:
                return new Color(0.0f / 255.0f, 174.0f / 255.0f, 255.0f / 255.0f);
            case (int)XianYu.AttackType.BAOJI:
                return new Color(255.0f / 255.0f, 118.0f / 255.0f, 201.0f / 255.0f);
            case (int)XianYu.AttackType.SKILL:
                return Color.red;
            case (int)XianYu.AttackType.RESET:
                return Color.green;
        }
        return Color.black;
    }

    public static Color returnColor2(int stardardType)
    {
        int type = stardardType;
        // Converts the code in place with BanTools before using returnColor's mapping on the
        // result.
        BanTools.TypeConvert(ref type);
        return returnColor(type);
    }

    public void Jump()
    {
        // Uses the current height as the start, so the landing and fade lines are measured from
        // where the jump begins.
        jumpObject = new JumpObject(transform.position.y);

        Vector3 v3_LocalScale = transform.localScale;
        // Starts at zero scale and grows to 1.2 times the original over 0.5 s, so the number pops
        // in slightly larger than before.
        transform.localScale = Vector3.zero;
        MiniItween miniItween = MiniItween.ScaleTo(gameObject, v3_LocalScale * 1.2f, 0.5f, MiniItween.EasingType.EaseOutSine);
        miniItween.b_handleScaleTime = true;
    }
}
