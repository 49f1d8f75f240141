#define EZ2DX
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamingUI : MonoBehaviour {
	
#if EZ2DX
	public GameObject prefab_Text;
	
	public static string str_CloneName = "(Clone)";
	
	int _i_Coin = 0;
	public int i_Coin{
		get {
			return _i_Coin;
		}
		set {
			_i_Coin = value;
			if(text_Coin != null){
				text_Coin.text = string.Empty + i_Coin;
			}
		}
	}
	
	
	public GameObject go_CoinTextPos;
	UILabel _text_Coin;
	public UILabel text_Coin {
		get{
			if (_text_Coin == null) {
				_text_Coin = (EmptyLoad.CreateObj(prefab_Text)).GetComponent<UILabel>();
				if (go_CoinTextPos == null) {
					Debug.Log("can not find go_CoinTextPos");
					return null;
				}
				_text_Coin.transform.position = go_CoinTextPos.transform.position;
				_text_Coin.transform.parent = go_CoinTextPos.transform;
				if (BanBattle.pvp_Key) {
					_text_Coin.enabled = false;
				}
			}
			return _text_Coin;
		}
	}
	
	
	int _i_Box = 0;
	public int i_Box{
		get {
			return _i_Box;
		}
		set {
			_i_Box = value;
			if(text_Box != null){
				text_Box.text = string.Empty + i_Box;
			}
		}
	}
	
	Vector3 v3_TextBoxPos = Vector3.zero;
	public Vector3 v3_BoxPos{
		get{
			if (v3_TextBoxPos == Vector3.zero) {

				v3_TextBoxPos = Camera.mainCamera.WorldToScreenPoint(text_Box.transform.position + Vector3.down * 0.3f);
			}
			v3_TextBoxPos.z = 5f;
			return Manager.St_Self.camera3D.ScreenToWorldPoint(v3_TextBoxPos);
		}
	}
	Vector3 v3_TextCoinPos = Vector3.zero;
	public Vector3 v3_CoinPos{
		get{
			if (v3_TextCoinPos == Vector3.zero) {
				v3_TextCoinPos = Camera.mainCamera.WorldToScreenPoint(text_Coin.transform.position + Vector3.down * 0.3f);
			}
			v3_TextCoinPos.z = 5f;
			return Manager.St_Self.camera3D.ScreenToWorldPoint(v3_TextCoinPos);
		}
	}
	public GameObject go_BoxTextPos;
	UILabel _text_Box;
	public UILabel text_Box {
		get {
			if (_text_Box == null) {
				_text_Box = EmptyLoad.CreateObj(prefab_Text).GetComponent<UILabel>();
				if (go_BoxTextPos == null) {
					return null;
				}
				
				
				_text_Box.transform.position = go_BoxTextPos.transform.position;
				_text_Box.transform.parent = go_BoxTextPos.transform;
				_text_Box.gameObject.layer = 8;
				if (BanBattle.pvp_Key) {
					_text_Box.enabled = false;
				}
			}
			return _text_Box;
		}
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(GooglePlusAccountManager.getInstance().isTutorialStarted == true){
				return;
			}
			ParseFunc();
		}
	}
	public void DisableAutoButton () {
		autoButtonSprite.uISprite.gameObject.SetActive(false);
		autoButtonSprite.gameObject.SetActive(false);
	}
	
	public void EnableAutoButton () {
		if (!NotBeginner()) {
			if ((Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)) {
				autoButtonSprite.uISprite.gameObject.SetActive(true);
				autoButtonSprite.gameObject.SetActive(true);
				TweenColor.Begin(autoButtonSprite.uISprite.gameObject, 0.3f, Color.white);
			} else {
				DisableAutoButton();
			}
		}
		else
		{
			DisableAutoButton();
		}
	}
	public void DisableMenuButton () {
		TweenColor.Begin(menuButtonSprite.gameObject, 0.3f, new Color(0.5f, 0.5f, 0.5f, 1f));
	}

	public static bool IsYuQuan () {
		if (BanBattle.g_B_UseBall) {
			int i;
			if (Manager.St_Self.b_IsTechBattle) {
				i = Manager.St_Self.myPvpManager.techBattle.getCurDungeonsInfo().SubDungeonsId;
			} else {
				i = Manager.St_Self.myPveManager.battle.getCurDungeonsInfo().SubDungeonsId;
			}
			if (i == 126001 || i == 126002 || i == 126003) {
				return true;
			}
			else
			{
				return false;
			}
		} else {
			return false;
		}
	}
	

	public static bool NotBeginner () {
		if (BanBattle.g_B_UseBall) {
			int i;
			if (Manager.St_Self.b_IsTechBattle) {
				i = Manager.St_Self.myPvpManager.techBattle.getCurDungeonsInfo().SubDungeonsId;
				switch(i)
				{
				case 1001:
				case 2001:
				case 5001:
					return false;
				default:
					return true;
				}
			} else {
				i = Manager.St_Self.myPveManager.battle.getCurDungeonsInfo().SubDungeonsId;
				switch(i)
				{
				case 1001:
				case 2001:
				case 5001:
					return false;
				default:
					return true;
				}
			}
		} else {
			return true;
		}
	}
	public bool IsAutoBattleEnable () {
		if (CountLimit() || LevelLimit()) {
			if (NotBeginner()) {
				return true;
			}
		}
		return false;
	}
	public void EnableMenuButton () {
		if (NotBeginner() && !BanAutoBattleManager.InUse()) {
			TweenColor.Begin(menuButtonSprite.gameObject, 0.3f, Color.white);
		} else {
			DisableMenuButton();
		}
	}
	public BanSpriteForNGUI autoButtonSprite;
	public UISprite menuButtonSprite;
	public GameObject go_Coin;
	public GameObject go_Box;
	public static GamingUI St_Self;
	void Awake () {
		St_Self = this;
		if (BanGameData.b_AttributeConflict) {
			EnableAttributeConflict();
		} else {
			DisableAttributeConflict();
		}
		
	}
	
	void Start () {
		if (BanBattle.g_B_UseBall) {
			if (Manager.St_Self.b_IsTechBattle) {
				TechBattle tb = Manager.St_Self.myPvpManager.techBattle;
				if(tb != null)
				{
					i_Coin = tb.getCurDungeonsInfo().gainedCoin;
					i_Box = tb.getCurDungeonsInfo().gainedChest + tb.getCurDungeonsInfo().gainedEgg;
				}else
				{
					i_Box = 0;
					i_Coin = 0;
				}
			} else {
				Battle bt = Manager.St_Self.myPveManager.battle;
				if(bt != null)
				{
					i_Coin = bt.getCurDungeonsInfo().gainedCoin;
					i_Box = bt.getCurDungeonsInfo().gainedChest + bt.getCurDungeonsInfo().gainedEgg;
				}else
				{
					i_Box = 0;
					i_Coin = 0;
				}
			}
		} else {
			i_Box = 0;
			i_Coin = 0;
			go_Box.SetActive(false);
			go_Coin.SetActive(false);
		}
	}
	
#endif
	
	
	public bool CountLimit () {
		bool result = false;
		if ((onApplicationLaunched.playerController.autoBattleCount == -1 ||
		onApplicationLaunched.playerController.autoBattleCount > 0) ||
		TemporyData.getInstance().autoBattle == 1) {
			result = true;
		}
				
		return result;
	}
	
	public bool LevelLimit () {
		if (onApplicationLaunched.playerController.ur_level >= 30) {
			return true;
		}
		return false;
	}
	
	static Dictionary<string, int> rh;
	
	public bool RayHit () {
		RaycastHit hit;
		if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit, 100f, 1 << 8)) {
			int dict_value;
			if (rh == null)
			{
				rh = new Dictionary<string, int>(2)
				{
					{"PauseButton",0},
					{"AutoButton",1}
				};
			}
			if (rh.TryGetValue(hit.transform.name, out dict_value))
			{
				switch (dict_value)
				{
						case 0:
							if (Manager.St_Self.GetState() == Manager.State.Input && !BanAutoBattleManager.InUse()) {
								bool temp_IsPassed;
								if (BanBattle.pvp_Key && BanPvpBattle.Instance.banPvpBegin.b_GUIDE_Enable) {
									temp_IsPassed = false;
								} else {
									temp_IsPassed = true;
								}
								if (NotBeginner()) {
									if (temp_IsPassed) {
										Music.St_Self.PlayButtonSound(Button.ButtonSoundType.Yes);
										ParseFunc();
									}
								}
							}
							return true;
						case 1:
							if (!NotBeginner()) {
								Debug.Log("Guide is enabled escape user guide");
								UserGuide.getInstance().escapeUserGuide();
							}
							return true;
						default:
							break;
				}
			}
		}
		return false;
	}
	
	
	
	public void TipsFunc ( string str ) {
		BanTools.LogWarning(str);
	}
	
	public void ParseFunc () {
		if (Manager.St_Self.GetState() == Manager.State.Input) {
			if (BanOptionController.Instance.InMove) {
				return;
			}
			Manager.St_Self.SetState(Manager.State.Menu);
			GameObject go_MaskAll = Manager.St_Self.go_MaskAll;
			go_MaskAll.renderer.enabled = true;
			MiniItween.SetVertexColor(go_MaskAll, new V4(1f, 1f, 1f, 0f), true);
			MiniItween.VertexColorTo(go_MaskAll, new V4(1f, 1f, 1f, 1f), F_MaskTime, MiniItween.EasingType.Normal, true);
			
			BanOptionController.Instance.In(BanOptionController.Instance.go_PauseView);
			BanOptionController.Instance.ResumeEndFunction();
			BanOptionController.Instance.myEndFunction += ContinueFunc;
			
			if (BanBattle.g_B_UseBall) {
				DungeonsInformation dungeoninfo = BanBattle.getCurDungeonsInfo();
				BanOptionController.Instance.go_PauseView.GetComponent<BanPauseView>().SetText(
					dungeoninfo.DungeonsName, dungeoninfo.SubDungeonsName, string.Empty + dungeoninfo.curWave + "/" + dungeoninfo.totalWave,
					string.Empty + dungeoninfo.gainedCoin, string.Empty + dungeoninfo.gainedExp, string.Empty + (dungeoninfo.gainedChest + dungeoninfo.gainedEgg));
			} else if (PVPDataManager.Instance.readyInfo.type == EPVPBattleType.Friend) {
				BanOptionController.Instance.go_PauseView.GetComponent<BanPauseView>().SetText(
					onApplicationLaunched.playerController.ur_name, PVPDataManager.Instance.readyInfo.otherName, string.Empty + PVPDataManager.Instance.readyInfo.winInfo.fValue, string.Empty, string.Empty + PVPDataManager.Instance.readyInfo.loseInfo.fValue, string.Empty);
			} else {
				BanOptionController.Instance.go_PauseView.GetComponent<BanPauseView>().SetText(
					onApplicationLaunched.playerController.ur_name, PVPDataManager.Instance.readyInfo.otherName, string.Empty + PVPDataManager.Instance.readyInfo.winInfo.score, string.Empty + PVPDataManager.Instance.readyInfo.loseInfo.score,string.Empty + PVPDataManager.Instance.readyInfo.winInfo.honor, string.Empty + PVPDataManager.Instance.readyInfo.loseInfo.honor);
			}
		}
	}
	void ContinueFunc () {
		if (Manager.St_Self.GetState() == Manager.State.Menu) {
			StartCoroutine( ContinueFuncDelay() );
			Manager.St_Self.SetState(Manager.State.Input);
			GameObject go_MaskAll = Manager.St_Self.go_MaskAll;
			MiniItween.VertexColorTo(go_MaskAll, new V4(1f, 1f, 1f, 0f), F_MaskTime, MiniItween.EasingType.Normal, true);
		}
	}
	public const float F_MaskTime = 0.15f;
	IEnumerator ContinueFuncDelay () {
		yield return new WaitForSeconds(F_MaskTime);
		Manager.St_Self.go_MaskAll.renderer.enabled = false;
	}

	public void Lose () {
	}
	
	public void Quit () {
		Manager.St_Self.DidLose();
	}
	public GameObject go_AttributeConflict;
	public void EnableAttributeConflict () {
		go_AttributeConflict.SetActiveRecursively(true);
	}
	public void DisableAttributeConflict () {
		go_AttributeConflict.SetActiveRecursively(false);
	}
}
