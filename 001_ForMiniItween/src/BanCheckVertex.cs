/*
 * Mesh debugging tool. Three seconds after start it logs every vertex of the mesh. Pressing 1 logs
 * the vertices and triangle indices, then replaces the vertices with four points, above, below,
 * left and right of the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanCheckVertex : MonoBehaviour
{
    public MeshFilter meshFilter;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(3f);
        Vector3[] vertex = this.meshFilter.sharedMesh.vertices;
        for (int i = 0; i < vertex.Length; i++)
        {
            UnityEngine.Debug.Log("" + i + ":" + vertex[i]);
        }
        yield break;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            UnityEngine.Debug.Log("=========Start=========");
            Vector3[] vertices = this.meshFilter.sharedMesh.vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                UnityEngine.Debug.Log("" + i + ":" + vertices[i]);
            }
            int[] triangles = this.meshFilter.sharedMesh.triangles;
            for (int i = 0; i < triangles.Length; i++)
            {
                UnityEngine.Debug.Log("" + i + ":" + triangles[i]);
            }
            Vector3[] vertices2 = new Vector3[]
            {
                new Vector3(0f, 1f, 0f),
                new Vector3(0f, -1f, 0f),
                new Vector3(-1f, 0f, 0f),
                new Vector3(1f, 0f, 0f)
            };
            // Writes to sharedMesh, so every object using this mesh asset is changed. The triangle
            // indices are left as they were.
            this.meshFilter.sharedMesh.vertices = vertices2;
            UnityEngine.Debug.Log("==================");
        }
    }
}
