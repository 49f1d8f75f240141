// Stand-in for Unity's UnityEngine.AndroidJavaClass (engine not available here).

namespace UnityEngine
{
    // A Java class of the Android player (see AndroidJavaObject: no Android here).
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
