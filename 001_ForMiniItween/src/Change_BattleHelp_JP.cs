using UnityEngine;

public class Change_BattleHelp_JP : MonoBehaviour {

	public Material[] mats;
	
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetString("Language") == "Japanese")
		{
			switchToJP();
		}
	}
	
	//--------------- 以下　日本語版 画像　差し替えス クリプト -------
	// 日本語版の時、名前が「_Jp」で終わっているマテリアルに差し替える。
	void switchToJP()
	{
		GameObject btn_Close = GameObject.Find("Board");//背景ボーンの名前
		if((bool)btn_Close)
		{
			// The materials array is a copy, so it must be assigned back for the swap of slot 0 to
			// take effect; other slots are kept.
			Material[] materials = btn_Close.renderer.materials;
			materials[0] = mats[0];
			btn_Close.renderer.materials = materials;
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
