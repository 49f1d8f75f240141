// Stand-in for Unity's UnityEngine.Input (engine not available here).

namespace UnityEngine
{
    // No input device here: the mouse where the host points it (at the origin at first), one finger
    // (and the mouse button with it) only while the host presses it, no tilt; a key only when the
    // host presses one (down for one frame).
    public static class Input
    {
        internal static KeyCode pressed = KeyCode.None;
        internal static Vector3 mouse = Vector3.zero;
        // the finger: 0 up, 1 put down this frame, 2 held, 3 lifted this frame
        internal static int finger;

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return finger != 0 ? 1 : 0; }
        }

        public static Touch[] touches
        {
            get { return finger != 0 ? new[] { new Touch(finger == 1 ? TouchPhase.Began : finger == 3 ? TouchPhase.Ended : TouchPhase.Moved, mouse) } : new Touch[0]; }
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
            return button == 0 && (finger == 1 || finger == 2);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && finger == 1;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && finger == 3;
        }
    }
}
