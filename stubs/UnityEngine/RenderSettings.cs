// Stand-in for Unity's UnityEngine.RenderSettings (engine not available here).

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
}
