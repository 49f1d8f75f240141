// Stand-in for Unity's UnityEngine.Texture (engine not available here).

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }
}
