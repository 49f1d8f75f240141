using UnityEngine;

public class FenBianLv : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Draws two labels 30 pixels apart in the top-left corner, refreshed on every GUI pass.
	/// </summary>
	void OnGUI(){
		GUI.Label(new Rect(0,0,200,50), "Screen.width:"+Screen.width);
		GUI.Label(new Rect(0,30,200,50), "Screen.height:"+Screen.height);
	}
}
