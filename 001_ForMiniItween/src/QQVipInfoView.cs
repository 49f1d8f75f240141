/*
 * Builds a VIP benefits text by looping over levels 1 to getMaxVIP, appending each level's
 * description, info and a newline, and then hands the whole string to msgContent. CreateView
 * instantiates the prefab and calls init.
 */
using UnityEngine;

public class QQVipInfoView : MonoBehaviour {
	public BanTextView msgContent;
	public QQVipInfoView() {
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init()
    {
		string myvipInfoContent = string.Empty;
		int maxVIP = onApplicationLaunched.vipController.getMaxVIP();
		// A maximum of 0 or less leaves the text empty.
		for(int i=1;i<=maxVIP;i++)
        {
			string OneVipInfo = onApplicationLaunched.vipController.getVipData(i).description 
				+ onApplicationLaunched.vipController.getVipData(i).info;
				
			string templeInfo = myvipInfoContent+OneVipInfo + "\n";
			myvipInfoContent = templeInfo;
		}
		msgContent.targetString = myvipInfoContent;
	}

	public static QQVipInfoView CreateView(){
		GameObject view = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/XQ/XQVipInfoView",LoadType.GAMEOBJECT));
		QQVipInfoView controller = view.GetComponent<QQVipInfoView>();
		controller.init();
		return controller;
	}
}
