// Stand-in for Unity's UnityEngine.Collider (engine not available here).

namespace UnityEngine
{
    // A shape for hit tests (there is no physics scene here: see Physics).
    public class Collider : Component
    {
        public bool enabled = true;
    }
}
