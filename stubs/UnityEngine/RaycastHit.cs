// Stand-in for Unity's UnityEngine.RaycastHit (engine not available here).

namespace UnityEngine
{
    // What a ray hit (Physics finds no hits here).
    public struct RaycastHit
    {
        // The object whose collider was hit.
        public Transform transform { get; private set; }
    }
}
