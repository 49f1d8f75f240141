// Stand-in for Unity's UnityEngine.TouchScreenKeyboardType (engine not available here).

namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default,
        NumberPad
    }
}
