// Stand-in for Unity's UnityEngine.PrimitiveType (engine not available here).

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Cube
    }
}
