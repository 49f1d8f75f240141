// Stand-in for Unity's UnityEngine.AndroidJavaObject (engine not available here).

namespace UnityEngine
{
    // A Java object of the Android player. There is no Android here: calls do nothing, fields read
    // as their defaults, and an object field as another such stand-in.
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }
    }
}
