// Stand-in for NGUI's UISprite (the plug-in is not available here): a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;

    public UIAtlas.Sprite sprite
    {
        get { return (atlas != null) ? atlas.GetSprite(spriteName) : null; }
    }

    public Texture mainTexture
    {
        get { return (atlas != null) ? atlas.texture : null; }
    }

    /// <summary>
    /// The sprite's outer rectangle in texture coordinates (0..1, y from the bottom).
    /// </summary>
    public Rect outerUV
    {
        get
        {
            UIAtlas.Sprite sp = sprite;
            Texture tex = mainTexture;
            if (sp == null || tex == null)
            {
                return new Rect(0f, 0f, 1f, 1f);
            }
            float w = tex.width;
            float h = tex.height;
            return new Rect(sp.outer.x / w, 1f - (sp.outer.y + sp.outer.height) / h, sp.outer.width / w, sp.outer.height / h);
        }
    }
}
