using UnityEngine;

public class Change_FontSize : MonoBehaviour {

	public Material[] mats;

	// Use this for initialization
	void Start () {
		// Swaps a material rather than a font size, for Japanese players only.
		if(PlayerPrefs.GetString("Language") == "Japanese")
		{
			switchToJP();
		}
	}
	
	//--------------- 以下　日本語版 画像　差し替えス クリプト -------
	// 日本語版の時、名前が「_Jp」で終わっているマテリアルに差し替える。
	void switchToJP()
	{
		// Finds the first object named "BeginBattle" in the scene.
		GameObject sprite = GameObject.Find("BeginBattle");//背景ボーンの名前
		if((bool)sprite)
		{
			sprite.renderer.material = mats[0];
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
