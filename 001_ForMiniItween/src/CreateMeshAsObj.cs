/*
 * Exports this object's mesh on start as an OBJ text file in the Objects folder under the data
 * path, named after the loaded level and the object. It writes vertices with x negated, then the
 * normals or a single placeholder, then the UVs, and finally the faces under one group name. The
 * coroutine yields a frame every hundred or so entries, so a large mesh does not stall a single
 * frame.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class CreateMeshAsObj : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(WriteMesh(gameObject));
	}
	/// <summary>
	/// Index of the last yield; a loop yields once it has moved i_Per past it, e.g. for faces
	/// stepping by 3 at i = 102, then at 204.
	/// </summary>
	int i_Count = 0;
	int i_Per = 100;
	public IEnumerator WriteMesh(GameObject go)
	{
		if (go.GetComponent<MeshFilter>().mesh != null)
		{
			if (!Directory.Exists(Application.dataPath + "/Objects"))
			{
				Directory.CreateDirectory(Application.dataPath + "/Objects");
			}
			Mesh mesh = go.GetComponent<MeshFilter>().mesh;
			var objPath = Application.dataPath + "/Objects/" + Application.loadedLevelName + "_" + go.name + ".obj";
			// Any existing file at this path is overwritten.
			StreamWriter sw = new StreamWriter(objPath);
			i_Count = 0;
			for (int i=0;i<mesh.vertexCount;i++)
			{
				// Only vertex positions are mirrored in x; normals and UVs are written as stored.
				string s = String.Concat("v  ",-mesh.vertices[i].x, " ", mesh.vertices[i].y, " ", mesh.vertices[i].z);
				sw.WriteLine(s);
				if (i-i_Count>=i_Per)
				{
					i_Count = i;
					yield return null;
				}
			}
			sw.WriteLine();

			if (mesh.normals.Length > 0)
			{
				i_Count = 0;
				for (int i=0;i<mesh.normals.Length;i++)
				{
					string s = String.Concat("vn ", mesh.normals[i].x,
						" ", mesh.normals[i].y, " ", mesh.normals[i].z);
					sw.WriteLine(s);
					if (i-i_Count>=i_Per)
					{
						i_Count = i;
						yield return null;
					}
				}
			}
			else // write "fake" normal, since normals is empty
			{
				string s = "vn 0 0 1";
				sw.WriteLine(s);
			}

			sw.WriteLine();
			i_Count = 0;
			// UVs get 0 as their third coordinate; a mesh without UVs writes no vt lines.
			for (int i=0;i<mesh.uv.Length;i++)
			{
				string s = String.Concat("vt ",
					mesh.uv[i].x,
						" ", mesh.uv[i].y, " 0");
				sw.WriteLine(s);
				if (i-i_Count>=i_Per)
				{
					i_Count = i;
					yield return null;
				}
			}

			// The blank separator follows the UVs only when any were written.
			if (mesh.uv.Length != 0)
			{
				sw.WriteLine();
			}
			
				sw.WriteLine("g Mesh");
			bool hasUv = mesh.uv.Length != 0;
			bool hasNormals = mesh.normals.Length > 0;
			i_Count = 0;
			for (int i=0;i<mesh.triangles.Length;i+=3)
			{				
				// OBJ indices start at 1, hence +1. Vertex, uv and normal share one index (a missing
				// uv is left empty and missing normals use the single normal), and the
				// order 0,2,1 reverses winding after the x flip.
				string s = String.Concat("f ", //1 2 3 - from 0 1 2
						mesh.triangles[i] + 1,
						"/", hasUv ? (mesh.triangles[i] + 1).ToString() : "",
						"/", hasNormals ? (mesh.triangles[i] + 1).ToString() : "1", " ",
						mesh.triangles[i+2] + 1,
						"/", hasUv ? (mesh.triangles[i+2] + 1).ToString() : "",
						"/", hasNormals ? (mesh.triangles[i+2] + 1).ToString() : "1", " ",
						mesh.triangles[i+1] + 1,
						"/", hasUv ? (mesh.triangles[i+1] + 1).ToString() : "",
						"/", hasNormals ? (mesh.triangles[i+1] + 1).ToString() : "1", " "
				);
				sw.WriteLine(s);
				if (i-i_Count>=i_Per)
				{
					i_Count = i;
					yield return null;
				}
			}

			sw.WriteLine();
			
			sw.Close();
			Debug.Log("Generate Ok now");
		}
		else
		{
			Debug.LogError("can not find mesh");
		}
	}
}
