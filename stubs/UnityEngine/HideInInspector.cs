// Stand-in for Unity's UnityEngine.HideInInspector (engine not available here).

namespace UnityEngine
{
    // Hides a field in the editor; it is still saved.
    public sealed class HideInInspector : System.Attribute
    {
    }
}
