using UnityEngine;
// <summary>
// 変更したいボーンのスクリプト
// </summary>
public class Change_01Rare_JP : MonoBehaviour {

	public Material[] mats;
	
	// Use this for initialization
	void Start () {
		// Uses mats[0] for Japanese and mats[1] otherwise, so both materials must be set.
		if(PlayerPrefs.GetString("Language") == "Japanese")
		{
			switchToJP();
		}
		else
		{
			// Finds the first object named "joint1" in the scene.
			GameObject sprite = GameObject.Find("joint1");//背景ボーンの名前
			if((bool)sprite)
			{
				sprite.renderer.material = mats[1];
			}
		}
	}
	
	//--------------- 以下　日本語版 画像　差し替えス クリプト -------
	// 日本語版の時、名前が「_Jp」で終わっているマテリアルに差し替える。
	void switchToJP()
	{
		GameObject sprite = GameObject.Find("joint1");//背景ボーンの名前
		if((bool)sprite)
		{
			sprite.renderer.material = mats[0];
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
