// Stand-in for SmoothMoves' TextureAtlas (the plug-in is not available here): textures packed in one atlas, each known by name and GUID.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    public class TextureAtlas : MonoBehaviour
    {
        public List<string> textureNames = new List<string>();
        public List<string> textureGUIDs = new List<string>();

        /// <summary>
        /// The GUID of the texture called name, or an empty string if the atlas has none.
        /// </summary>
        public string GetTextureGUIDFromName(string name)
        {
            int i = textureNames.IndexOf(name);
            if (i < 0 || i >= textureGUIDs.Count)
            {
                return string.Empty;
            }
            return textureGUIDs[i];
        }
    }
}
