// Stand-in for Unity's UnityEngine.TextMesh (engine not available here).

namespace UnityEngine
{
    // 3D text: holds what is shown and how big.
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public int fontSize;
        public float characterSize = 1f;
    }
}
