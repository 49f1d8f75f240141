// Stand-in for NGUI's TweenColor (the plug-in is not available here): tweens the colour of the widget
// on its object, or else of its renderer's material.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Color current
    {
        get
        {
            CacheTarget();
            if (mWidget != null) return mWidget.color;
            if (mMat != null) return mMat.color;
            return Color.black;
        }
        set
        {
            CacheTarget();
            if (mWidget != null) mWidget.color = value;
            else if (mMat != null) mMat.color = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        current = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.current;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.current = color;
            comp.enabled = false;
        }
        return comp;
    }
}
