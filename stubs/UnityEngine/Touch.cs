// Stand-in for Unity's UnityEngine.Touch (engine not available here).

namespace UnityEngine
{
    // One finger on the screen (the host's, while it presses one: Input).
    public struct Touch
    {
        internal Touch(TouchPhase phase, Vector2 position)
        {
            this.phase = phase;
            this.position = position;
        }

        public TouchPhase phase { get; private set; }

        public Vector2 position { get; private set; }
    }
}
