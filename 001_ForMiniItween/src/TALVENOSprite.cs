/*
 * Wraps a SmoothMoves sprite on the same object and switches its texture by name across atlases.
 * Init runs lazily from PlayAnim and SetColor: it caches the sprite and its starting atlas and
 * gives the sprite its own mesh copy. PlayAnim looks first in that starting atlas, then in
 * _lstAtlas in order, and applies the first match, changing the atlas only when needed. An unknown
 * name leaves the sprite unchanged. Awake registers with TALVENOMemoryManager and can disconnect
 * the sprite instance; Start reassigns the material textures.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("TALVENOScripts/TALVENOSprite")]
public class TALVENOSprite : MonoBehaviour
{
    SmoothMoves.Sprite _sprite;
    SmoothMoves.TextureAtlas _atlas;

    public List<SmoothMoves.TextureAtlas> _lstAtlas = new List<SmoothMoves.TextureAtlas>();

    bool b_Inited;
    [SerializeField]
    bool disconnect = false;

    [SerializeField]
    int memoryLinkView = -1;//默认不链接

    public SmoothMoves.Sprite sprite
    {
        get { return _sprite; }
    }

    /// <summary>
    /// Requires a SmoothMoves.Sprite component; b_Inited limits this to one run.
    /// </summary>
    void Init()
    {
        if (!b_Inited)
        {
            b_Inited = true;
            _sprite = GetComponent<SmoothMoves.Sprite>();
            _atlas = _sprite.atlas;

            if (_sprite._mesh != null)
            {
                // The mesh is cloned so that changes to this sprite's mesh do not reach other
                // users of the original.
                _sprite._mesh = Instantiate(_sprite._mesh) as Mesh;
                _sprite._meshFilter.mesh = _sprite._mesh;
            }
        }
    }

    public void PlayAnim(string str)
    {
        Init();

        // 原有最外层的
        string guid = string.Empty;
        if (_atlas != null)
        {
            guid = _atlas.GetTextureGUIDFromName(str);
        }


        if (!string.IsNullOrEmpty(guid))
        {
            if (_sprite.atlas != _atlas)
            {
                _sprite.SetAtlas(_atlas);
            }
            _sprite.SetTextureGUID(guid);

        }
        // 遍历
        else
        {
            for (int i = 0; i < _lstAtlas.Count; ++i)
            {
                if (_lstAtlas[i] != null)
                {
                    guid = _lstAtlas[i].GetTextureGUIDFromName(str);
                    if (!string.IsNullOrEmpty(guid))
                    {
                        if (_sprite.atlas != _lstAtlas[i])
                        {
                            _sprite.SetAtlas(_lstAtlas[i]);
                        }
                        _sprite.SetTextureGUID(guid);

                        break;
                    }
                }

            }
        }
    }

    public void SetColor(Color color)
    {
        Init();
        _sprite.SetColor(color);
    }

    void Awake()
    {
        TALVENOMemoryManager.Shared().CheckObject(this.gameObject, this.memoryLinkView);
        if (disconnect)
            GetComponent<SmoothMoves.Sprite>().DisconnectInstance();
    }

    void Start()
    {
        ReuseTexture();
    }

    public void ReuseTexture()
    {
        // Reassigns each non-null shared material's main texture to itself.
        if (this.renderer != null && this.renderer.sharedMaterials != null && this.renderer.sharedMaterials.Length > 0)
        {
            for (int i = 0; i < this.renderer.sharedMaterials.Length; i++)
            {
                if (this.renderer.sharedMaterials[i] != null)
                {
                    this.renderer.sharedMaterials[i].mainTexture = this.renderer.sharedMaterials[i].mainTexture;
                }
            }
        }
    }
    static float pixlesHeight = 960.0f;
    [ContextMenu("ResetScale")]
    public void ResetScale()
    {
        // Reduces to orthographicSize / 480; a size of 5 gives about 0.0104 on both axes.
        float scaleX = 1 * Camera.mainCamera.orthographicSize * 2000 / pixlesHeight / 1000;
        float scaleY = 1 * Camera.mainCamera.orthographicSize * 2000 / pixlesHeight / 1000;

        SmoothMoves.Sprite _sprite = this.GetComponent<SmoothMoves.Sprite>();
        if (_sprite != null)
        {
            _sprite.SetScale(scaleX, scaleY);
        }
    }
}
