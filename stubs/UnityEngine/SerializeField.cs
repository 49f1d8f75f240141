// Stand-in for Unity's UnityEngine.SerializeField (engine not available here).

namespace UnityEngine
{
    // Makes a private field saved with its object (and copied by Instantiate).
    public sealed class SerializeField : System.Attribute
    {
    }
}
