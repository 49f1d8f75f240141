// Stand-in for SmoothMoves' Sprite (the plug-in is not available here): a quad showing one texture of an atlas.
using UnityEngine;

namespace SmoothMoves
{
    public class Sprite : MonoBehaviour
    {
        public TextureAtlas atlas;
        public string textureGUID = string.Empty;
        public Color color = Color.white;
        public Vector2 scale = Vector2.one;

        public Mesh _mesh;
        public MeshFilter _meshFilter;

        public void SetAtlas(TextureAtlas newAtlas)
        {
            atlas = newAtlas;
        }

        public void SetTextureGUID(string guid)
        {
            textureGUID = guid;
        }

        public void SetColor(Color newColor)
        {
            color = newColor;
        }

        public void SetScale(float x, float y)
        {
            scale = new Vector2(x, y);
        }

        /// <summary>
        /// Gives this sprite its own copy of the mesh, so changes to it no longer reach the objects sharing it.
        /// </summary>
        public void DisconnectInstance()
        {
            if (_mesh != null)
            {
                _mesh = (Mesh)Object.Instantiate(_mesh);
                if (_meshFilter != null)
                {
                    _meshFilter.mesh = _mesh;
                }
            }
        }
    }
}
