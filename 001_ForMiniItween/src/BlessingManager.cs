/*
 * Drives a blessing panel. On first show it fills its labels and sprites from string-table
 * entries, then asks ExcessDataManager for the blessing state and redraws once that state arrives.
 * The view methods read the shared state object in ExcessDataManager.Instance, and in places
 * change it, so the shown count and the start button follow it. Claiming a prize makes a second
 * request, whose callback refreshes the view and then shows either a reward window or an error
 * prompt.
 */
using UnityEngine;
using System;

public class BlessingManager : UIExcessBase
{
    public SXSprite startBlessing;

    public MDSQYText count;

    public SXSprite background;

    public MDSQYText mName;

    public MDSQYText prompt;

    /// <summary>
    /// Set on the first Init so the labels and sprites are assigned only once for this component.
    /// </summary>
    private bool mInit = false;

    void Start()
    {

    }

    void Init()
    {
        if (!mInit)
        {
            mInit = true;
            if (mName != null)
            {
                mName.text = StringsController.GetString(14304);
            }

            if (prompt != null)
            {
                prompt.text = StringsController.GetString(14357);
            }

            if (startBlessing != null)
            {
                startBlessing.setSpriteName(StringsController.GetString(14302));
            }

            if (background != null)
            {
                string name = StringsController.GetString(14306);
                background.setSpriteName(name);
            }

            if (count != null)
            {
                // Cleared so no old count shows before the requested state arrives.
                count.text = string.Empty;
            }
        }
    }

    public override void SetVisible(bool visible)
    {
        if (visible)
        {
            // Init runs before the request so the fixed labels are in place before ShowView fills
            // in the count.
            Init();
            ExcessDataManager.requestBlessingState(ShowView);
        }
        base.SetVisible(visible);
    }

    void ShowView()
    {
        BlessingState data = ExcessDataManager.Instance.blessingState;
        if (data != null)
        {
            if (data.discontinuous)
            {
                // The flag is true here, so this sets it false and the notice is shown only once
                // for this state.
                data.discontinuous = !data.discontinuous;
                UIPrompt.ShowErrorPrompt(StringsController.GetString(14351), SetCount);
            }
            // The server values show at once; the parameterless SetCount given to the prompt as
            // its callback resets them to minMaxCount and zero.
            SetCount(data.maxCount, data.currCount);
            ShowStart(!data.used);
        }
    }

    void SetCount()
    {
        BlessingState data = ExcessDataManager.Instance.blessingState;
        if (data != null)
        {
            data.maxCount = data.minMaxCount;
            data.currCount = 0;
            SetCount(data.maxCount, data.currCount);
        }
    }

    void ShowPrize()
    {
        ShowView();
        BlessingPrize data = ExcessDataManager.Instance.blessingPrize;
        if (data != null)
        {
            if (data.state)
            {
                UIPrompt.ShowRewardWindow(StringsController.GetString(14353), StringsController.GetString(14354), StringsController.GetString(14355), data.reward, null);
            }
            else
            {
                UIPrompt.ShowErrorPrompt(StringsController.GetString(14352), null);
            }
        }
    }

    void SetCount(int max, int curr)
    {
        if (count != null)
        {
            string desc = StringsController.GetString(14305);
            if (desc != null)
            {
                // The template marks the current count with @ and the maximum with $; for example
                // "@/$" with curr 3 and max 10 gives "3/10".
                desc = desc.Replace("@", curr.ToString());
                desc = desc.Replace("$", max.ToString());
                count.text = desc;
            }
        }
    }

    void ShowStart(bool show)
    {
        if (startBlessing != null)
        {
            // Zero duration applies the tint at once: full alpha while the blessing is available,
            // half alpha once used, and the collider toggle below stops clicks.
            MiniItween.ColorTo(startBlessing.gameObject, new V4(1, 1, 1, show ? 1 : 0.5f), 0);
            BoxCollider bc = startBlessing.GetComponent<BoxCollider>();
            if (bc != null)
            {
                bc.enabled = show;
            }
        }
    }

    void GetPrize()
    {
        // Requests only when the state is loaded and unused, which matches the button ShowStart
        // disables.
        if (ExcessDataManager.Instance.blessingState != null && !ExcessDataManager.Instance.blessingState.used)
        {
            ExcessDataManager.requestBlessingPrize(ShowPrize);
        }
    }
} 
