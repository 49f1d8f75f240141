// Stand-in for Unity's UnityEngine.TouchScreenKeyboard (engine not available here).

namespace UnityEngine
{
    // The on-screen keyboard: the text stays as opened until the host types on it (EngineHost.Type),
    // which also ends it (done).
    public sealed class TouchScreenKeyboard
    {
        private static TouchScreenKeyboard shown;

        public string text;
        public bool active;
        public bool done;

        private TouchScreenKeyboard(string text)
        {
            this.text = text;
            active = true;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            shown = new TouchScreenKeyboard(text);
            return shown;
        }

        // No keyboard on show (a new run in the same process).
        internal static void Clear()
        {
            shown = null;
        }

        internal static bool TypeOnShown(string text)
        {
            if (shown == null || !shown.active || shown.done)
            {
                return false;
            }
            shown.text = text;
            shown.done = true;
            shown.active = false;
            shown = null;
            return true;
        }
    }
}
