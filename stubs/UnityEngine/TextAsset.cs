// Stand-in for Unity's UnityEngine.TextAsset (engine not available here).
using System.Text;

namespace UnityEngine
{
    // A text or binary file loaded by Resources.Load.
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }
}
