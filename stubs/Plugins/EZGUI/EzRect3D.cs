// Stand-in for EZ GUI's Rect3D (the plug-in is not available here): a rectangle in 3D space given by three corners.
using UnityEngine;

public struct EzRect3D
{
    public Vector3 topLeft;
    public Vector3 topRight;
    public Vector3 bottomLeft;

    public Vector3 bottomRight
    {
        get { return topRight + bottomLeft - topLeft; }
    }

    public void FromPoints(Vector3 tl, Vector3 tr, Vector3 bl)
    {
        topLeft = tl;
        topRight = tr;
        bottomLeft = bl;
    }

    /// <summary>
    /// Moves the corners by matrix m (position, rotation and scale; no projection).
    /// </summary>
    public void MultFast(Matrix4x4 m)
    {
        topLeft = m.MultiplyPoint3x4(topLeft);
        topRight = m.MultiplyPoint3x4(topRight);
        bottomLeft = m.MultiplyPoint3x4(bottomLeft);
    }
}
