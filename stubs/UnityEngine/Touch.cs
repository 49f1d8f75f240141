// Stand-in for Unity's UnityEngine.Touch (engine not available here).

namespace UnityEngine
{
    // One finger on the screen (there is no touch screen here, so Input has none).
    public struct Touch
    {
        public TouchPhase phase { get; private set; }

        public Vector2 position { get; private set; }
    }
}
