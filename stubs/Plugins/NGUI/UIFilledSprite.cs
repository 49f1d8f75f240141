// Stand-in for NGUI's UIFilledSprite (the plug-in is not available here): a sprite shown up to a fill amount.
using UnityEngine;

public class UIFilledSprite : UISprite
{
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
