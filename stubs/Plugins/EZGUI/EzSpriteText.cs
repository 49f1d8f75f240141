// Stand-in for EZ GUI's SpriteText (the plug-in is not available here): a text object that holds its text and clipping.
using UnityEngine;

public class EzSpriteText : MonoBehaviour
{
    string text = string.Empty;

    EzRect3D clippingRect;

    public string Text
    {
        get { return text; }
        set { text = (value == null) ? string.Empty : value; }
    }

    public EzRect3D ClippingRect
    {
        get { return clippingRect; }
        set { clippingRect = value; }
    }
}
