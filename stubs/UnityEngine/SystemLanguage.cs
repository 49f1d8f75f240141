// Stand-in for Unity's UnityEngine.SystemLanguage (engine not available here).

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        Japanese,
        Unknown
    }
}
