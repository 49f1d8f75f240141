// Width of the area text is laid out in, from this object's position to the right.
using UnityEngine;

public class BanTextMeshBounds : MonoBehaviour
{
    public float width;
}
