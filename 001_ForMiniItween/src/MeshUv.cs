using UnityEngine;

public class MeshUv : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {


		// Debug aid: pressing 2 logs the mesh's UV count and every UV.
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			Mesh m = GetComponent<MeshFilter>().mesh;
			Debug.Log(m.uv.Length);
			for(int i =0;i<m.uv.Length;i++)
			{
				Debug.Log(m.uv[i]);
			}
		}




	}
}
