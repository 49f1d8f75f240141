/*
 * Labels a target object with a number. AddAttach parents this sign to it at a fixed offset and
 * sets the text, and Start tints the text with color.
 */
using UnityEngine;

public class PetSign : MonoBehaviour {
	public TextMesh text_Mesh;
	
	public GameObject go_Target;
	
	public Color color = Color.black;

	public static Vector3 v3_Offset = new Vector3(0.655437f, 0.6187086f, -0.1f);
	
	void Start () {
		text_Mesh.renderer.material.color = color;
	}
	
	public void AddAttach ( GameObject go, int num ) {
		go_Target = go;
		transform.position = go.transform.position + v3_Offset;
		transform.parent = go.transform;
		text_Mesh.text = string.Empty + num;
	}
}
