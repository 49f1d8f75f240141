using UnityEngine;

public class Change_Daily_Wish_JP : MonoBehaviour {
	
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
		// Title uses mats[0] and the start button mats[1]; each is swapped only if found.
		GameObject title = GameObject.Find("WishTitle");
		if((bool)title)
		{
			title.renderer.material = mats[0];
		}
		GameObject btn_startWish = GameObject.Find("StartWish");
		if((bool)btn_startWish)
		{
			btn_startWish.renderer.material = mats[1];
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
