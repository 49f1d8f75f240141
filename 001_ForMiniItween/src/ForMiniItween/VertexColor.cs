/*
 * Reads and writes one uniform vertex color on a MeshFilter, using either the shared mesh or the
 * per-object mesh as the useShared flag chooses.
 */
using UnityEngine;

namespace ForMiniItween
{
    public class VertexColor
    {
        public MeshFilter meshFilter;
        public bool useShared;

        public VertexColor(MeshFilter meshFilter, bool useShared)
        {
            this.meshFilter = meshFilter;
            this.useShared = useShared;
        }

        public Color GetColor()
        {
            Color[] colors;
            if(useShared)
            {
                // Editing sharedMesh affects every renderer using that mesh asset, while Unity's
                // mesh property gives this object its own copy.
                colors = meshFilter.sharedMesh.colors;
            }
            else
            {
                colors = meshFilter.mesh.colors;
            }
            // The first vertex's color stands for the whole mesh, which matches SetColor painting
            // every vertex the same.
            return colors[0];
        }

        public void SetColor(V4 v4)
        {
            if(useShared)
            {
                // Builds a fresh array sized to vertexCount and assigns it whole, because
                // Mesh.colors returns a copy and changes only apply once the array is set back.
                Color[] colors = new Color[meshFilter.sharedMesh.vertexCount];
                Color color = v4.ColorValue();
                for(int i = 0; i < meshFilter.sharedMesh.vertexCount; i++)
                {
                    colors[i] = color;
                }
                meshFilter.sharedMesh.colors = colors;
            }
            else
            {
                Color[] colors = new Color[meshFilter.mesh.vertexCount];
                Color color = v4.ColorValue();
                for (int i = 0; i < meshFilter.mesh.vertexCount; i++)
                {
                    colors[i] = color;
                }
                meshFilter.mesh.colors = colors;
            }
        }
    }
}
