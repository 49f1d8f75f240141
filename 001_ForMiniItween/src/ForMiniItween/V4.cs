using UnityEngine;

/// <summary>
/// Four floats that MiniItween tweens: a colour (x, y, z = r, g, b and a = alpha), a position or
/// angles (x, y, z), or any values a V4Delegate tween hands to its delegate. A class, so a target
/// can be left null where a Color could not.
/// </summary>
public class V4
{
    public float x;
    public float y;
    public float z;
    public float a;

    public V4(float x, float y, float z, float a)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.a = a;
    }

    /// <summary>
    /// Holds a Vector3 in x, y, z; a is 0.
    /// </summary>
    public V4(Vector3 v3)
    {
        x = v3.x;
        y = v3.y;
        z = v3.z;
        a = 0f;
    }

    public Color ColorValue()
    {
        return new Color(x, y, z, a);
    }

    public Vector3 Vector3Value()
    {
        return new Vector3(x, y, z);
    }
}
