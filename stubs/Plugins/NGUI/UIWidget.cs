// Stand-in for NGUI's UIWidget (the plug-in is not available here): the state every widget keeps.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;

    Transform mTrans;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    /// <summary>
    /// Where the widget's top-left corner lies from its pivot, as a fraction of its size
    /// (x to the right, y downwards): (0, 0) for TopLeft, (-0.5, 0.5) for Center, (-1, 1) for BottomRight.
    /// </summary>
    public Vector2 pivotOffset
    {
        get
        {
            Vector2 v = Vector2.zero;
            if (pivot == Pivot.Top || pivot == Pivot.Center || pivot == Pivot.Bottom)
            {
                v.x = -0.5f;
            }
            else if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight)
            {
                v.x = -1f;
            }
            if (pivot == Pivot.Left || pivot == Pivot.Center || pivot == Pivot.Right)
            {
                v.y = 0.5f;
            }
            else if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight)
            {
                v.y = 1f;
            }
            return v;
        }
    }
}
