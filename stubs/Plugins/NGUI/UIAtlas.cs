// Stand-in for NGUI's UIAtlas (the plug-in is not available here): a texture and the named sprites cut from it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name = string.Empty;
        public Rect outer;  // in pixels of the atlas texture, y from the top
        public float paddingLeft;
        public float paddingRight;
        public float paddingTop;
        public float paddingBottom;
    }

    public Texture texture;
    public float pixelSize = 1f;
    public List<Sprite> spriteList = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        foreach (Sprite s in spriteList)
        {
            if (s.name == name)
            {
                return s;
            }
        }
        return null;
    }
}
