// Stand-in for Unity's UnityEngine.MeshRenderer (engine not available here).

namespace UnityEngine
{
    // Draws the mesh of the object's MeshFilter.
    public class MeshRenderer : Renderer
    {
    }
}
