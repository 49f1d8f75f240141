// Stand-in for Unity's UnityEngine.Screen (engine not available here).

namespace UnityEngine
{
    // No display here: a portrait phone-sized screen that SetResolution changes.
    public static class Screen
    {
        public static int width { get; private set; } = 640;

        public static int height { get; private set; } = 960;

        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
