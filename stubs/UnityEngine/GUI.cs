// Stand-in for Unity's UnityEngine.GUI (engine not available here).

namespace UnityEngine
{
    // Immediate-mode GUI: there is no display or pointer here, so nothing is drawn and no button is
    // ever pressed; a text field keeps the text it is given.
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Label(Rect position, string text)
        {
        }

        public static string TextField(Rect position, string text)
        {
            return text;
        }
    }
}
