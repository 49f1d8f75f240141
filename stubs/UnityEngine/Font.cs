// Stand-in for Unity's UnityEngine.Font (engine not available here).

namespace UnityEngine
{
    // A font and the material its letters are drawn with.
    public sealed class Font : Object
    {
        public Material material;

        internal Font()
        {
            name = "";
            material = new Material(Shader.Find("GUI/Text Shader"));
            material.name = "Font Material";
        }
    }
}
