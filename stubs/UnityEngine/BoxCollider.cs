// Stand-in for Unity's UnityEngine.BoxCollider (engine not available here).

namespace UnityEngine
{
    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }
}
