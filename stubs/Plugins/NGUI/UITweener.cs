// Stand-in for NGUI's UITweener (the plug-in is not available here): runs a tween over the frames until it reaches its end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;

    bool mStarted;
    float mStartTime;

    /// <summary>
    /// What the alpha and colour tweens change: the widget on this object, else its renderer's
    /// material. CacheTarget looks them up, once.
    /// </summary>
    protected UIWidget mWidget;
    protected Material mMat;
    bool mCached;

    protected void CacheTarget()
    {
        if (mCached)
        {
            return;
        }
        mCached = true;
        mWidget = GetComponent<UIWidget>();
        if (mWidget == null && renderer != null)
        {
            mMat = renderer.material;
        }
    }

    /// <summary>
    /// Applies the tween at factor (0 = from, 1 = to).
    /// </summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>
    /// Gets the tween of type T on go (adding one if there is none) and starts it afresh: the
    /// clock starts at its next Update, after delay.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.delay = 0f;
        comp.mStarted = false;
        comp.enabled = true;
        return comp;
    }

    protected void Update()
    {
        float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = now + delay;
        }
        if (now < mStartTime)
        {
            return;
        }
        float factor = (duration > 0f) ? Mathf.Clamp01((now - mStartTime) / duration) : 1f;
        OnUpdate(factor);
        if (factor >= 1f)
        {
            enabled = false;
        }
    }
}
