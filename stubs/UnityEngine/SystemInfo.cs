// Stand-in for Unity's UnityEngine.SystemInfo (engine not available here).
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }
}
