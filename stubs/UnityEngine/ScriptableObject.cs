// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here).

namespace UnityEngine
{
    // A data asset that is not attached to an object.
    public class ScriptableObject : Object
    {
    }
}
