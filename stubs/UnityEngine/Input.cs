// Stand-in for Unity's UnityEngine.Input (engine not available here).

namespace UnityEngine
{
    // No input device here: no touches, no buttons down, the mouse at the origin unless the host
    // points somewhere, no tilt; a key only when the host presses one (down for one frame).
    public static class Input
    {
        internal static KeyCode pressed = KeyCode.None;
        internal static Vector3 pointer = Vector3.zero;

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return pointer; }
        }

        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static bool GetKey(KeyCode key)
        {
            return key != KeyCode.None && key == pressed;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == pressed;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }
    }
}
