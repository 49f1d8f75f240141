// Stand-in for Unity's UnityEngine.Material (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    // A shader and the values it is drawn with, by property name ("_Color", "_MainTex" ...).
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        /// <summary>
        /// This copy constructor is internal here, while Unity's Material(Material) is public.
        /// </summary>
        internal Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        internal override Object CloneAsset()
        {
            Material copy = new Material(this);
            copy.name = name + "(Clone)";
            return copy;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get
            {
                Texture t;
                return textures.TryGetValue("_MainTex", out t) ? t : null;
            }
            set { textures["_MainTex"] = value; }
        }

        // Unset colours read as white, as the common shaders default them.
        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }
    }
}
