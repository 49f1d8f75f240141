using UnityEngine;

public class Change_Ally_JP : MonoBehaviour {

	public Material[] mats;
	
	// Use this for initialization
	void Start () {
		// Non-Japanese players keep the default material.
		if(PlayerPrefs.GetString("Language") == "Japanese")
		{
			switchToJP();
		}
	}
	
	//--------------- 以下　日本語版 画像　差し替えス クリプト -------
	// 日本語版の時、名前が「_Jp」で終わっているマテリアルに差し替える。
	void switchToJP()
	{
		// Finds the first object named "img_Adventurer" in the scene.
		GameObject sprite = GameObject.Find("img_Adventurer");//背景ボーンの名前
		if((bool)sprite)
		{
			sprite.renderer.material = mats[0];
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
