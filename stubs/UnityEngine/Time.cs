// Stand-in for Unity's UnityEngine.Time (engine not available here).

namespace UnityEngine
{
    // Advanced by EngineHost.Frame: deltaTime and time follow timeScale, realtimeSinceStartup does not.
    public static class Time
    {
        private static float scale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        internal static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal static void Advance(float realDelta)
        {
            frameCount++;
            // No cap on deltaTime here; Unity clamps it to Time.maximumDeltaTime.
            deltaTime = realDelta * scale;
            time += deltaTime;
            realtimeSinceStartup += realDelta;
        }

        internal static void Clear()
        {
            scale = 1f;
            time = 0f;
            deltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
