// Stand-in for Unity's UnityEngine.TrailRenderer (engine not available here).

namespace UnityEngine
{
    // A trail drawn behind a moving object.
    public sealed class TrailRenderer : Renderer
    {
    }
}
