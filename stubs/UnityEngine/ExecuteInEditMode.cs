// Stand-in for Unity's UnityEngine.ExecuteInEditMode (engine not available here).

namespace UnityEngine
{
    // Runs a script in the editor too (there is no editor here).
    public sealed class ExecuteInEditMode : System.Attribute
    {
    }
}
