// Stand-in for Unity's UnityEngine.Shader (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Shaders are known by name only: nothing is drawn here.
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }
}
