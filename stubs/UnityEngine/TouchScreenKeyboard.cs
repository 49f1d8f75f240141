// Stand-in for Unity's UnityEngine.TouchScreenKeyboard (engine not available here).

namespace UnityEngine
{
    // The on-screen keyboard. Nobody types here: the text stays as opened and it is never done.
    public sealed class TouchScreenKeyboard
    {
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
            return new TouchScreenKeyboard(text);
        }
    }
}
