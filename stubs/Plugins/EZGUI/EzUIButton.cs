// Stand-in for EZ GUI's UIButton (the plug-in is not available here): a button that holds its clipping.
using UnityEngine;

public class EzUIButton : MonoBehaviour
{
    EzRect3D clippingRect;

    public EzRect3D ClippingRect
    {
        get { return clippingRect; }
        set { clippingRect = value; }
    }
}
