// Width of a text mesh, for laying out text beside it.
using UnityEngine;

public class BanTextMeshBounds : MonoBehaviour
{
}
