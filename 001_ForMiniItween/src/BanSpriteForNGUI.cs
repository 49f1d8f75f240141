/*
 * Keeps an NGUI UISprite's scale proportional when its sprite is swapped. Start records the ratio
 * between the transform scale and the sprite's pixel size. PlaySpriteName then sets a new sprite
 * and resizes the transform to that sprite's pixel size times the recorded ratio, with each axis
 * keeping its sign.
 */
using UnityEngine;

public class BanSpriteForNGUI : MonoBehaviour {

    private UISprite _uISprite;
    public UISprite uISprite
    {
        get
        {
            if (_uISprite == null)
            {
                _uISprite = GetComponent<UISprite>();
            }
            return _uISprite;
        }
    }
    /// <summary>
    /// Not serialized, so Start always recomputes it from the current scale.
    /// </summary>
    [System.NonSerialized]
    public Vector2 scaleSize = Vector2.one;
    void Start()
    {
        UpdateScaleSize();
        
    }
    

    /// <summary>
    /// Returns early when no sprite is set, and skips the resize when there is no texture.
    /// </summary>
    void MakePixelPerfect()
    {
       
        if (uISprite.sprite == null) return;
        

        Texture tex = uISprite.mainTexture;
        Vector3 sc = uISprite.cachedTransform.localScale;
        if (tex != null)
        {
            Rect outer = NGUIMath.ConvertToPixels(uISprite.outerUV, tex.width, tex.height, true);

            float pixelSize = uISprite.atlas.pixelSize;
            sc.x = Mathf.RoundToInt(outer.width * pixelSize) * Mathf.Sign(sc.x)*scaleSize.x;
            sc.y = Mathf.RoundToInt(outer.height * pixelSize) * Mathf.Sign(sc.y) * scaleSize.y;
            sc.z = 1f;
            uISprite.cachedTransform.localScale = sc;
        }

        int w = Mathf.RoundToInt(Mathf.Abs(sc.x) * (1f + uISprite.sprite.paddingLeft + uISprite.sprite.paddingRight));
        int h = Mathf.RoundToInt(Mathf.Abs(sc.y) * (1f + uISprite.sprite.paddingTop + uISprite.sprite.paddingBottom));
        Vector3 lp = uISprite.cachedTransform.localPosition;
        lp.z = Mathf.RoundToInt(lp.z);
    }

    /// <summary>
    /// Call this again after changing the transform scale by hand; otherwise later swaps restore
    /// the old ratio. Example: with scale.x 128 on a 64-pixel sprite, the ratio is 2.
    /// </summary>
    public void UpdateScaleSize()
    {
        
        Vector3 sc = uISprite.cachedTransform.localScale;



        Texture tex = uISprite.mainTexture;

        Rect outer = NGUIMath.ConvertToPixels(uISprite.outerUV, tex.width, tex.height, true);

        float pixelSize = uISprite.atlas.pixelSize;
        Vector2 unScaleSize = new Vector2(Mathf.RoundToInt(outer.width * pixelSize) * Mathf.Sign(sc.x), Mathf.RoundToInt(outer.height * pixelSize) * Mathf.Sign(sc.y));
        scaleSize = new Vector2(sc.x / unScaleSize.x, sc.y / unScaleSize.y);
    }
    public void PlaySpriteName(string spriteName)
    {
        uISprite.spriteName = spriteName;
        
        MakePixelPerfect();
    }
}
