// Stand-in for NGUI's TweenAlpha (the plug-in is not available here): tweens the alpha of the widget
// on its object, or else of its renderer's material.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float current
    {
        get
        {
            CacheTarget();
            if (mWidget != null) return mWidget.alpha;
            if (mMat != null) return mMat.color.a;
            return 0f;
        }
        set
        {
            CacheTarget();
            if (mWidget != null)
            {
                mWidget.alpha = value;
            }
            else if (mMat != null)
            {
                Color c = mMat.color;
                c.a = value;
                mMat.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        current = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.current;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.current = alpha;
            comp.enabled = false;
        }
        return comp;
    }
}
