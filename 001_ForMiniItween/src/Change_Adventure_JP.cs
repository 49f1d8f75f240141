/*
 * In Japanese mode, gives both images of the adventure button the first assigned material.
 */
using UnityEngine;

public class Change_Adventure_JP : MonoBehaviour {

	public Material[] mats;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetString("Language") == "Japanese")
		{
			GameObject btn_Adventure = GameObject.Find("btn_Adventure");
			if((bool)btn_Adventure)
			{
				Transform img_TJP = btn_Adventure.transform.Find("img_TJP");
				Transform img_MJP = btn_Adventure.transform.Find("img_MJP");
				
				// The children are not null-checked, so both must exist under the button.
				img_TJP.transform.renderer.material = mats[0];
				img_MJP.transform.renderer.material = mats[0];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
