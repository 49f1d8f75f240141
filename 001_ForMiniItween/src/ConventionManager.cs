/*
 * Shows a timed reward panel with a morning and an afternoon claim window. Opening the panel first
 * fills it with placeholders and hides the claim button. It then asks ExcessDataManager for the
 * current state and redraws in ShowView once that request calls back. UpdateState compares the
 * current server hour with each window's start and end hours and the used flags, storing one
 * EConventionState per window. ShowState then turns those two fields into a sprite, a label and an
 * alpha. Claiming requests a prize for each open window, applies the returned power, and redraws
 * through ShowView.
 */
using UnityEngine;

public class ConventionManager : UIExcessBase
{
    /// <summary>
    /// 界面标题
    /// </summary>
    public SXSprite title;

    /// <summary>
    /// 界面描述
    /// </summary>
    public MDSQYText describe;

    /// <summary>
    /// 上午状态图片
    /// </summary>
    public QuarternSXSprite am;

    /// <summary>
    /// 上午时间
    /// </summary>
    public MDSQYText amText_T;

    /// <summary>
    /// 上午状态
    /// </summary>
    public MDSQYText amText_B;

    /// <summary>
    /// 下午状态图片
    /// </summary>
    public QuarternSXSprite pm;

    /// <summary>
    /// 下午时间
    /// </summary>
    public MDSQYText pmText_T;

    /// <summary>
    /// 下午状态
    /// </summary>
    public MDSQYText pmText_B;

    /// <summary>
    /// 领取奖品按钮背景
    /// </summary>
    public QuarternSXSprite rewardBG;

    /// <summary>
    /// 领取奖品按钮
    /// </summary>
    public SXSprite prize;

    /// <summary>
    /// 领取按钮文本
    /// </summary>
    public MDSQYText prizeText;

    /// <summary>
    /// 标记是否已初始化
    /// </summary>
    private bool mInit = false;

    /// <summary>
    /// 上午领取活动奖品的状态
    /// </summary>
    private EConventionState amState;

    /// <summary>
    /// 下午领取活动奖品的状态
    /// </summary>
    private EConventionState pmState;

    void Start()
    {
       
    }

    /// <summary>
    /// Guarded by mInit, so the placeholder setup runs once per instance. Later openings keep
    /// whatever the last ShowView drew until the new request calls back.
    /// </summary>
    private void Init()
    {
        if (!mInit)
        {
            mInit = true;

            if (title != null)
            {
                title.setSpriteName(StringsController.GetString(14401));
            }
            if (describe != null)
            {
                describe.text = StringsController.GetString(14402);
            }

            // The sprite gets the LessTime look while the label is set with NONE. NONE maps to an
            // empty string in GetStringWithState, so the label stays blank until real states
            // arrive.
            SetQuarternSpriteState(am, EConventionState.LessTime);
            SetStateText(true, EConventionState.NONE);
            if (amText_T != null)
            {
                amText_T.text = string.Empty;
            }

            SetQuarternSpriteState(pm, EConventionState.LessTime);
            SetStateText(false, EConventionState.NONE);
            if (pmText_T != null)
            {
                pmText_T.text = string.Empty;
            }

            if (prize != null)
            {
                prize.setSpriteName(StringsController.GetString(14415));
            }
            if (prizeText != null)
            {
                prizeText.text = StringsController.GetString(14416);
            }

            // The claim button stays hidden until UpdateState decides that at least one window can
            // be claimed.
            SetPrizeState(false);
        }
    }

    /// <summary>
    /// 设置界面可见
    /// </summary>
    /// <param name="visible"></param>
    public override void SetVisible(bool visible)
    {
        if (visible == true)
        {
            // Placeholders are drawn before the request, so the panel has content while the state
            // request is pending. ShowView is passed as the callback that redraws once data is
            // available.
            Init();

            //先发送请求事件状态通信
            ExcessDataManager.requestConventionState(ShowView);
        }

        base.SetVisible(visible);
    }

    /// <summary>
    /// 显示活动
    /// </summary>
    private void ShowView()
    {
        // UpdateState must run first because ShowState only reads the amState and pmState fields
        // it sets.
        UpdateState();

        ShowState();
    }

    private void ShowPrize()
    {
        // Runs as the callback of each prize request. If no prize data is present, no power is
        // added and no prompt is shown, but the view is still redrawn.
        if (ExcessDataManager.Instance.conventionPrize != null)
        {
            string str = StringsController.GetString(14451);

            if (str != null)
            {
                //增加活力
                PlayerController.getInstance().AddPower(ExcessDataManager.Instance.conventionPrize.value);

                // The prompt text uses "#" as the slot for the prize amount. For example, a value
                // of 20 turns "#" into "20".
                str = str.Replace("#", ExcessDataManager.Instance.conventionPrize.value.ToString());

                UIPrompt.ShowErrorPrompt(str, null);
            }
        }

        // Redraws from whatever conventionState holds at this point, so the claimed window can
        // move to its used look.
        ShowView();
    }

    /// <summary>
    /// 更新活动状态
    /// </summary>
    private void UpdateState()
    {
        // Only the hour (0–23) of server time is used, so window bounds are whole hours and
        // minutes are ignored.
        int currentTime = AdjustLocalTime.getServerTimeNow().Hour;
        
        ConventionState data = ExcessDataManager.Instance.conventionState;

        // With no state data, both fields keep their previous values and the claim button is left
        // as it was.
        if (data != null)
        {
            //更新上午状态
            if (currentTime < data.amStart)
            {
                amState = EConventionState.LessTime;
            }
            else if (currentTime < data.amEnd)
            {
                // Example: with amStart 11 and amEnd 13, hour 12 gives DontUse if unused and Used
                // if used. Hour 13 or later gives PassTime if unused. Hour 10 gives LessTime. The
                // end hour is exclusive.
                amState = data.amUsed ? EConventionState.Used : EConventionState.DontUse;
            }
            else
            {
                amState = data.amUsed ? EConventionState.Used : EConventionState.PassTime;
            }

            //更新下午状态
            if (currentTime < data.pmStart)
            {
                pmState = EConventionState.LessTime;
            }
            else if (currentTime < data.pmEnd)
            {
                pmState = data.pmUsed ? EConventionState.Used : EConventionState.DontUse;
            }
            else
            {
                pmState = data.pmUsed ? EConventionState.Used : EConventionState.PassTime;
            }

            SetText(data);

            // The claim button shows if either window is open and still unclaimed.
            SetPrizeState((amState == EConventionState.DontUse && !data.amUsed)
                    || (pmState == EConventionState.DontUse && !data.pmUsed));
        }
    }


    private void ShowState()
    {
        SetQuarternSpriteState(am, amState);
        SetStateText(true, amState);
        SetQuarternSpriteState(pm, pmState);
        SetStateText(false, pmState);
    }


    /// <summary>
    /// All three widgets must be assigned, or nothing changes. The background sprite name comes
    /// from string 14413 when the button is shown and 14414 when it is hidden.
    /// </summary>
    private void SetPrizeState(bool show)
    {
        if (rewardBG != null && prize != null && prizeText != null)
        {
            rewardBG.setSpriteName(StringsController.GetString(show ? 14413 : 14414));
            NGUITools.SetActive(prize.gameObject, show);
            NGUITools.SetActive(prizeText.gameObject, show);
        }
    }
    /// <summary>
    /// 设置状态文本
    /// </summary>
    /// <param name="isAM"></param>
    private void SetStateText(bool isAM, EConventionState _state)
    {
        //上午
        if (isAM && amText_B != null)
        {
            amText_B.text = GetStringWithState(_state, true);
        }
        //下午
        else if (pmText_B != null)
        {
            pmText_B.text = GetStringWithState(_state, true);
        }
    }

    private void SetQuarternSpriteState(QuarternSXSprite _sprite, EConventionState _state)
    {
        if (_sprite != null)
        {
            // isText false selects the sprite-name string for the state rather than the label
            // text.
            _sprite.setSpriteName(GetStringWithState(_state, false));
            
            // NONE leaves the sprite's colour untouched. Every other state sets full-white RGB
            // with an alpha from GetStateAlpha.
            if (_state != EConventionState.NONE)
            {
                _sprite.setColor(new Color(1f, 1f, 1f, GetStateAlpha(_state)));
            }
        }
    }

    private void SetText(ConventionState data)
    { 
        //设置时间
        if (amText_T != null)
        {
            string str = StringsController.GetString(14411);
            if (str != null)
            {
                // In the time string, "@" is the slot for the start hour and "$" for the end hour.
                // For example, amStart 11 and amEnd 13 fill them with "11" and "13".
                str = str.Replace("@", data.amStart.ToString());
                str = str.Replace("$", data.amEnd.ToString());
                amText_T.text = str;
            }
        }

        if (pmText_T != null)
        {
            string str = StringsController.GetString(14412);
            if (str != null)
            {
                str = str.Replace("@", data.pmStart.ToString());
                str = str.Replace("$", data.pmEnd.ToString());
                pmText_T.text = str;
            }
        }
    }

    /// <summary>
    /// 获取状态字符串
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    private string GetStringWithState(EConventionState _state, bool isText)
    {
        // Each state owns a pair of string ids: the first, odd id is the sprite name and the
        // following even id is the label text.
        switch (_state)
        {
            case EConventionState.LessTime:
                return StringsController.GetString(isText ? 14404 : 14403);
            case EConventionState.DontUse:
                return StringsController.GetString(isText ? 14406 : 14405);
            case EConventionState.Used:
                return StringsController.GetString(isText ? 14408 : 14407);
            case EConventionState.PassTime:
                return StringsController.GetString(isText ? 14410 : 14409);
        }

        // NONE, or any state without a case, yields an empty string.
        return string.Empty;
    }
    
    /// <summary>
    /// 获取不同状态的透明度
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    private float GetStateAlpha(EConventionState _state)
    {
        // Used and PassTime are drawn at half alpha to look inactive. LessTime, DontUse and any
        // other state stay opaque.
        switch (_state)
        {
            case EConventionState.Used:
            case EConventionState.PassTime:
                return 0.5f;
        }

        return 1f;
    }

    /// <summary>
    /// 领取奖品
    /// </summary>
    private void GetPrize()
    {
        // Window 1 is the morning and 2 the afternoon. If both are open, two separate requests are
        // sent, and each calls back into ShowPrize.
        if (amState == EConventionState.DontUse)
        {
            ExcessDataManager.requestConventionPrize(ShowPrize, 1);
        }

        if (pmState == EConventionState.DontUse)
        {
            ExcessDataManager.requestConventionPrize(ShowPrize, 2);
        }

    }
}
