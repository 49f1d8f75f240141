using UnityEngine;

namespace ForMiniItween
{
    /// <summary>
    /// Clips a flat sprite mesh to a part of itself: SetClip moves the listed vertices in to the
    /// kept rectangle and moves their UVs with them, so the picture is cut, not squeezed. The mesh
    /// as it is at the first SetClip is the whole picture that later clips are measured against.
    /// </summary>
    public class MeshAnim : MonoBehaviour
    {
        /// <summary>
        /// The four corner vertices of a one-quad sprite mesh, in any corner order.
        /// </summary>
        public static int[] vertexIndexType_2 = new int[] { 0, 1, 2, 3 };

        int[] vertexIndex;
        Mesh mesh;
        Vector3[] v3_Vertices;
        Vector2[] v2_Uvs;
        // Where each listed vertex sits across (u) and up (v) the whole picture, 0 to 1.
        float[] f_U;
        float[] f_V;
        float f_MinX;
        float f_MinY;
        float f_Width;
        float f_Height;
        // UV change for a move of the whole width across and the whole height up.
        Vector2 v2_UvAcross;
        Vector2 v2_UvUp;

        /// <summary>
        /// vertexIndex lists the mesh vertices that SetClip moves.
        /// </summary>
        public void Init(int[] vertexIndex)
        {
            this.vertexIndex = vertexIndex;
        }

        /// <summary>
        /// Keeps the part of the picture from left to right across and bottom to top up, each a
        /// fraction of the whole: (0, 1, 1, 0) shows all of it, (0, 0.5f, 1, 0) its left half.
        /// </summary>
        public void SetClip(float left, float right, float top, float bottom)
        {
            if (mesh == null && !ReadMesh())
            {
                // No sprite mesh (yet): nothing to clip; the next call looks again.
                return;
            }
            Vector3[] vertices = (Vector3[])v3_Vertices.Clone();
            Vector2[] uvs = (Vector2[])v2_Uvs.Clone();
            for (int i = 0; i < vertexIndex.Length; i++)
            {
                int index = vertexIndex[i];
                float u = Mathf.Clamp(f_U[i], left, right);
                float v = Mathf.Clamp(f_V[i], bottom, top);
                vertices[index] = new Vector3(f_MinX + u * f_Width, f_MinY + v * f_Height, v3_Vertices[index].z);
                if (uvs.Length == vertices.Length)
                {
                    uvs[index] = v2_Uvs[index] + v2_UvAcross * (u - f_U[i]) + v2_UvUp * (v - f_V[i]);
                }
            }
            mesh.vertices = vertices;
            if (uvs.Length == vertices.Length)
            {
                mesh.uv = uvs;
            }
        }

        bool ReadMesh()
        {
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            if (meshFilter == null || meshFilter.sharedMesh == null || meshFilter.sharedMesh.vertexCount == 0)
            {
                return false;
            }
            mesh = meshFilter.mesh;
            v3_Vertices = mesh.vertices;
            v2_Uvs = mesh.uv;
            f_MinX = v3_Vertices[vertexIndex[0]].x;
            f_MinY = v3_Vertices[vertexIndex[0]].y;
            float maxX = f_MinX;
            float maxY = f_MinY;
            for (int i = 1; i < vertexIndex.Length; i++)
            {
                Vector3 vertex = v3_Vertices[vertexIndex[i]];
                f_MinX = Mathf.Min(f_MinX, vertex.x);
                f_MinY = Mathf.Min(f_MinY, vertex.y);
                maxX = Mathf.Max(maxX, vertex.x);
                maxY = Mathf.Max(maxY, vertex.y);
            }
            f_Width = maxX - f_MinX;
            f_Height = maxY - f_MinY;
            f_U = new float[vertexIndex.Length];
            f_V = new float[vertexIndex.Length];
            // The corners at bottom left, bottom right and top left give the UV steps.
            int bottomLeft = 0;
            int bottomRight = 0;
            int topLeft = 0;
            for (int i = 0; i < vertexIndex.Length; i++)
            {
                Vector3 vertex = v3_Vertices[vertexIndex[i]];
                f_U[i] = f_Width > 0f ? (vertex.x - f_MinX) / f_Width : 0f;
                f_V[i] = f_Height > 0f ? (vertex.y - f_MinY) / f_Height : 0f;
                if (f_U[i] + f_V[i] < f_U[bottomLeft] + f_V[bottomLeft])
                {
                    bottomLeft = i;
                }
                if (f_U[i] - f_V[i] > f_U[bottomRight] - f_V[bottomRight])
                {
                    bottomRight = i;
                }
                if (f_V[i] - f_U[i] > f_V[topLeft] - f_U[topLeft])
                {
                    topLeft = i;
                }
            }
            if (v2_Uvs.Length == v3_Vertices.Length)
            {
                v2_UvAcross = v2_Uvs[vertexIndex[bottomRight]] - v2_Uvs[vertexIndex[bottomLeft]];
                v2_UvUp = v2_Uvs[vertexIndex[topLeft]] - v2_Uvs[vertexIndex[bottomLeft]];
            }
            return true;
        }
    }
}
