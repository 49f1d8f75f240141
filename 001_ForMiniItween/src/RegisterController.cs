/*
 * Runs the new player's registration: entering a nickname, then choosing a starter companion, with
 * guide messages between the steps. Start localizes the labels, loads the random-name table, hides
 * the panel and shows the first guide message. Each guide step subscribes to myHelpDidHidden and
 * unsubscribes once it fires, which chains the screens together. Choices are kept in static
 * fields, and startRegister passes them to UserGuide once a companion is chosen. Selection markers
 * and companion covers are single objects, created lazily and moved between targets instead of
 * being recreated.
 */
using UnityEngine;
using System.Collections.Generic;

public class RegisterController : MonoBehaviour {
	
	public GameObject go_AuthAll;							//兼容Google的选择角色页面
	
	/// <summary>
	/// Button index of the first head button. handleHead subtracts it to get an index into
	/// Go_Heads.
	/// </summary>
	const int HEAD_STARLINE = 8;
	public Transform PosLeft;
	public Transform PosCenter;
	public Transform PosRight;
	
	/*名字相关数据库文件*/
	public TextAsset text_name;
	
	//所有显示界面
	public GameObject Panel_Name;
	public GameObject Panel_Pet;
	
	//预设
	public GameObject Select;
	public GameObject BigSelect;
	public GameObject Cover;
	public GameObject ScrollSelect;
	public GameObject Connecting;
	
	//用户名输入
	public MDInputArea csInputArea;
	public MDSQYText sc_Input;
	
	//选择性别
	public GameObject Go_Male;
	public GameObject Go_Female;
	
	//选择初始小伙伴
	public GameObject Go_Fire;
	public GameObject Go_Ice;
	public GameObject Go_Wood;
	
	public GameObject Go_BtnFire;
	public GameObject Go_BtnIce;
	public GameObject Go_BtnWood;
	
	public MDSQYText txt_Fire;
	public MDSQYText txt_Ice;
	public MDSQYText txt_Wood;
	
	public MDSQYText EnterName;
	public MDSQYText SelectSex;
	public MDSQYText SelectIcon;
	public MDSQYText BtnOk1;
	public MDSQYText SelectTeam;
	public MDSQYText TeamA_Name1;
	public MDSQYText TeamA_Name2;
	public MDSQYText TeamA_Name3;
	public MDSQYText TeamA_Type1;
	public MDSQYText TeamA_Type2;
	public MDSQYText TeamA_Type3;
	public MDSQYText BtnOk2;
	
	
	
	/// <summary>
	/// Indexed by headId 0 to 5, so it needs at least six entries for the six head buttons.
	/// </summary>
	public GameObject[] Go_Heads;
	
	//所有按钮点击响应
	public const int ENTER_NAME = 0;
	public const int ENTER_PET = 1;
	
	public const int SELECT_FEMALE = 3;
	public const int SELECT_MALE = 4;
	
	public const int SELECT_BASIC_PET_FIRE = 5;
	public const int SELECT_BASIC_PET_ICE = 6;
	public const int SELECT_BASIC_PET_WOOD = 7;
	
	public const int SELECT_HEAD1 = 8;
	public const int SELECT_HEAD2 = 9;
	public const int SELECT_HEAD3 = 10;
	public const int SELECT_HEAD4 = 11;
	public const int SELECT_HEAD5 = 12;
	public const int SELECT_HEAD6 = 13;
	
	
	
#region 选择Prefs
	GameObject selected;
	GameObject bigSelected;
	GameObject cover1;
	GameObject cover2;
	GameObject cover3;
#endregion
	
	//滚动显示框				
	EzUIScrollList Sc_ThumbnailList;
	
	//玩家输入的名字
	public static string nickName;
	
	//名字字符库
	public List<string[]> lstNames;
	//玩家选择的头像
	public static int headId = -1;
	//玩家选择的性别
	public static int agenda = -1;
	//玩家第一个伙伴
	public static int basicPetNum = -1;
	
	/// <summary>
	/// 开始进入游戏，填写用户信息
	/// </summary>
	public void startRegister()
	{
		// -1 means no companion has been chosen. In that case only an alert is shown and nothing
		// is saved.
		if(basicPetNum < 0)
		{
			string[] msgs = {StringsController.GetString(23), StringsController.GetString(22)};
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, msgs);
			alert.myAlertViewBehaviour += AlertViewBehaviour;	
			alert.showView();			
		}
		else
		{
			// Saves the choices and marks the registration step as done before the closing guide
			// messages.
			UserGuide.getInstance().saveUserInput(nickName, agenda, headId, basicPetNum);
			UserGuide.getInstance().saveCurStep(TALVENO_HELP_STATE.HS_RegistorEnd);
			showGuide_MainView();
		}
	}
	
	//随机获取一个名字
	void OnBtnRandom()
	{
		// Builds a name by taking one random entry from each line of the name table, in file
		// order. Random.Range with ints excludes the upper bound, so every index is valid.
		// Example: lines "A,B" and "x,y,z" can give "By". An empty table gives an empty name.
		string name = string.Empty;
		foreach (string[] tmp in lstNames) 
		{
			string tmpText = tmp[Random.Range(0,tmp.Length)];
			name += tmpText;
		}
		
		csInputArea.Content.text = name;
	}
	
	
	public void OnButtonClick (int index)
	{
		switch 	(index)
		{
		case ENTER_NAME:
			
			// me records whether the name has passed each check. Once it is false, the later
			// checks and the move to the companion step are skipped.
			bool me = true;
			nickName = sc_Input.text;
			if(me)
			{
				// The placeholder text 2182, which Start puts into the field, counts as no name.
				if(string.IsNullOrEmpty(nickName) || nickName == StringsController.GetString(2182))
				{
					string[] msgs = {StringsController.GetString(75), StringsController.GetString(22)};
					TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, msgs);
					alert.myAlertViewBehaviour += AlertViewBehaviour;	
					alert.showView();
					
					me = false;
				}
			}
			
			if(me)
			{
				bool isSensitive = onApplicationLaunched.sensitiveController.check(nickName);
				if(isSensitive)
				{
					string[] msgs = {StringsController.GetString(161), StringsController.GetString(22)};
					TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, msgs);
					alert.myAlertViewBehaviour += AlertViewBehaviour;	
					alert.showView();
					
					me = false;
				}
				else
				{
					// Surrounding spaces are trimmed only after the sensitive-word check passes.
					nickName = nickName.Trim();
				}
			}
			
			//male:0, female:1
			agenda = 0;
			// Gender 0 and head 1 are assigned on every ENTER_NAME press, whatever the name checks
			// decide.
			headId = 1;
			
			if(me)
			{
				//进入选择小伙伴
				showGuide_Pet();
			}
			
			break;
			
		case ENTER_PET:
			//进入确定页面，这里向服务器发起请求             
			startRegister();
			break;
			
		case SELECT_FEMALE:
			agenda = 1;
			// The shared Select marker is reparented to the chosen gender icon.
			GameObject go_select = getSelectPrefs();
			go_select.transform.parent = Go_Female.transform;
			go_select.transform.position = Go_Female.renderer.bounds.center 
				+ new Vector3(Go_Male.renderer.bounds.extents.x,-Go_Male.renderer.bounds.extents.y,-0.4f)
					+ new Vector3(-go_select.renderer.bounds.extents.x, go_select.renderer.bounds.extents.y);
			go_select.transform.position += new Vector3(0,0,-0.4f);
			break;
			
		case SELECT_MALE:
			agenda = 0;
			GameObject go_select2 = getSelectPrefs();
			go_select2.transform.parent = Go_Male.transform;
			go_select2.transform.position = Go_Male.renderer.bounds.center 
				+ new Vector3(Go_Male.renderer.bounds.extents.x,-Go_Male.renderer.bounds.extents.y,-0.4f)
					+ new Vector3(-go_select2.renderer.bounds.extents.x, go_select2.renderer.bounds.extents.y);
			break;
			//8-13  6个选择头像按钮
		case SELECT_HEAD1:
		case SELECT_HEAD2:
		case SELECT_HEAD3:
		case SELECT_HEAD4:
		case SELECT_HEAD5:
		case SELECT_HEAD6:
			
			handleHead(index);
			break;
			
		case SELECT_BASIC_PET_FIRE:
			
			// The companion number comes from the localized string with key SELECT_HEAD3 (10),
			// converted to int. The ice and wood cases use keys 11 and 12 the same way.
			// Convert.ToInt32 throws FormatException if that string is not numeric.
			basicPetNum = System.Convert.ToInt32(StringsController.GetString(SELECT_HEAD3));
			GameObject go = getBigSelectedPrefs();
			go.transform.parent = Go_Fire.transform;
			// Same corner placement as in handleHead, except that the z offset of -1 is applied
			// through the marker's term.
			go.transform.position = Go_Fire.renderer.bounds.center 
				+ new Vector3(Go_Fire.renderer.bounds.extents.x,-Go_Fire.renderer.bounds.extents.y,0)
					+ new Vector3(-go.renderer.bounds.extents.x, go.renderer.bounds.extents.y,-1.0f);
			
			// Covers the two other companions and hides this companion's button.
			shadowLeft(SELECT_BASIC_PET_FIRE);
			break;
			
		case SELECT_BASIC_PET_ICE:
			
			basicPetNum = System.Convert.ToInt32(StringsController.GetString(SELECT_HEAD4));
			GameObject go2 = getBigSelectedPrefs();
			go2.transform.parent = Go_Ice.transform;
			go2.transform.position = Go_Ice.renderer.bounds.center 
				+ new Vector3(Go_Ice.renderer.bounds.extents.x,-Go_Ice.renderer.bounds.extents.y,0)
					+ new Vector3(-go2.renderer.bounds.extents.x, go2.renderer.bounds.extents.y,-1.0f);
			
			shadowLeft(SELECT_BASIC_PET_ICE);
			break;
			
		case SELECT_BASIC_PET_WOOD:
			
			basicPetNum = System.Convert.ToInt32(StringsController.GetString(SELECT_HEAD5));
			GameObject go3 = getBigSelectedPrefs();
			go3.transform.parent = Go_Wood.transform;
			go3.transform.position = Go_Wood.renderer.bounds.center 
				+ new Vector3(Go_Wood.renderer.bounds.extents.x,-Go_Wood.renderer.bounds.extents.y,0)
					+ new Vector3(-go3.renderer.bounds.extents.x, go3.renderer.bounds.extents.y,-1.0f);
			
			shadowLeft(SELECT_BASIC_PET_WOOD);
			break;
			
		}
	}
	
	//选择头像选中区
	GameObject headSelected;
	
	/// <summary>
	/// A separate BigSelect instance from the one in getBigSelectedPrefs, so the head marker and
	/// the companion marker can both exist at once.
	/// </summary>
	GameObject getSelectHeadPrefs(){
		if(headSelected == null)
		{
			headSelected = Instantiate(BigSelect,new Vector3(0,0,0),Quaternion.identity) as GameObject;
		}
		
		headSelected.transform.localScale = new Vector3(1,1,1);
		
		return headSelected;
	}
	
	void handleHead(int index)
	{
		//所有的id在每个防进行减8
		headId = index - HEAD_STARLINE;
		// Maps button indexes 8 to 13 onto headId 0 to 5; for example, SELECT_HEAD3 (10) gives 2.
		GameObject go_select = getSelectHeadPrefs();
		go_select.transform.parent = Go_Heads[headId].transform;
		// Takes the target's bottom-right corner (center plus x extent, minus y extent) and pulls
		// it back by the marker's half size, so the marker sits just inside that corner at a z
		// offset of -0.4.
		go_select.transform.position = Go_Heads[headId].renderer.bounds.center
			+ new Vector3(Go_Heads[headId].renderer.bounds.extents.x, -Go_Heads[headId].renderer.bounds.extents.y, -0.4f)
				+ new Vector3(-go_select.renderer.bounds.extents.x, go_select.renderer.bounds.extents.y);
	}
	
	
	/// <summary>
	/// Created once and reused; later calls only reset the scale and return the same object.
	/// </summary>
	GameObject getSelectPrefs(){
		if(selected == null)
		{
			selected = Instantiate(Select,new Vector3(0,0,0),Quaternion.identity) as GameObject;
		}
		
		selected.transform.localScale = new Vector3(1,1,1);
		
		return  selected;
	}
	
	GameObject getBigSelectedPrefs()
	{
		if(bigSelected == null)
		{
			bigSelected = Instantiate(BigSelect,new Vector3(0,0,0),Quaternion.identity) as GameObject;
		}
		
		bigSelected.transform.localScale = new Vector3(1,1,1);
		
		return bigSelected;
	}
	
	//preview 
	void Start () {
		if(go_AuthAll != null)
		{
			go_AuthAll.SetActive(false);
		}
		
		sc_Input.text = StringsController.GetString(2182);
		// Japanese gets a smaller input font.
		if(PlayerPrefs.GetString("Language") == "Japanese")
		{
			sc_Input.fontSize = 15;
		}
		EnterName.text = StringsController.GetString(2172);
		UI.SetLabelText(SelectSex, 2173);
		UI.SetLabelText(SelectIcon, 2174);
		
		GooglePlusAccountManager gm = GooglePlusAccountManager.getInstance();
		// A Google profile name, if one exists, replaces the placeholder as the suggested
		// nickname.
		if(gm != null && gm.profile != null)
		{
			sc_Input.text = gm.profile.name;
		}
		
		BtnOk1.text = StringsController.GetString(2137);
		SelectTeam.text = StringsController.GetString(2175);
		
		TeamA_Name1.text = StringsController.GetString(2176);
		TeamA_Name2.text = StringsController.GetString(2177);
		TeamA_Name3.text = StringsController.GetString(2178);
		
		TeamA_Type1.text = StringsController.GetString(2179);
		TeamA_Type2.text = StringsController.GetString(2180);
		TeamA_Type3.text = StringsController.GetString(2181);
		
		BtnOk2.text = StringsController.GetString(2137);
		
		string temp = StringsController.GetString(152);
		// Each companion label keeps its scene text when its localized string is empty.
		if(!string.IsNullOrEmpty(temp))
		{
			txt_Fire.text = temp;
			temp = null;
		}
		temp = StringsController.GetString(153);
		if(!string.IsNullOrEmpty(temp))
		{
			txt_Ice.text = temp;
			temp = null;
		}
		temp = StringsController.GetString(154);
		if(!string.IsNullOrEmpty(temp))
		{
			txt_Wood.text = temp;
			temp = null;
		}

		lstNames = new List<string[]>();
		//Load Name
		string path = "UnPack/AssetText/";
		text_name = PrefabLoader.unPackLoader(path + "name")as TextAsset;
		GeneralDebugger.ConsoleDebug("load name data from document! ");
		// Each line of the name file becomes one array of comma-separated choices, which
		// OnBtnRandom uses.
		using (System.IO.StreamReader file = new System.IO.StreamReader(new System.IO.MemoryStream(text_name.bytes)))
		{
			string line;
			while((line = file.ReadLine()) != null)
			{
				string[] parts = line.Split(',');
				lstNames.Add(parts);
			}
		}

		// The text has already been copied into lstNames, so the asset is released.
		Resources.UnloadAsset(text_name);

		// The panel stays hidden until the first guide message closes and guideGirlFinished
		// reactivates it.
		gameObject.SetActiveRecursively(false);

		YouWakeUp();
	}


	#region Preview Function	
	private void YouWakeUp()
	{
		showGuide_User();
	}

	private void OnEnable()
	{
		// go_AuthAll is hidden again each time this object is enabled, not only in Start.
		if(go_AuthAll != null)
		{
			go_AuthAll.SetActive(false);
		}
	}
	
	void showGuide_User()
	{
		//点亮人物形象
		TALVENOHelpWoman.self.message = StringsController.GetString(10001);
		TALVENOHelpWoman.self.showTextWithAnimation(true,1.0f);
		// guideGirlFinished unsubscribes itself, so it runs once for this message.
		TALVENOHelpWoman.self.myHelpDidHidden += guideGirlFinished;
	}
	
	void guideGirlFinished()
	{
		gameObject.SetActiveRecursively(true);
		createCovers();
		TALVENOHelpWoman.self.myHelpDidHidden -= guideGirlFinished;
	}
	void showGuide_Pet()
	{
		//点亮人物形象
		string msg = StringsController.GetString(10002);
		// string.Format fills the message's placeholders with the nickname.
		msg = string.Format(msg, nickName);
		TALVENOHelpWoman.self.message = msg;
		TALVENOHelpWoman.self.showTextWithAnimation(true, 1.0f);
		TALVENOHelpWoman.self.myHelpDidHidden += guideGirlFinishedAgain;
	}
	
	void guideGirlFinishedAgain()
	{
		// Slides the name panel out to the left and the companion panel into the center over 0.3
		// seconds.
		MiniItween.MoveTo(Panel_Name, PosLeft.position, 0.3f, MiniItween.EasingType.EaseInOutQuart, true);
		MiniItween.MoveTo(Panel_Pet, PosCenter.position, 0.3f, MiniItween.EasingType.EaseInOutQuart, true);
		
		coverAllPet();
		TALVENOHelpWoman.self.myHelpDidHidden -= guideGirlFinishedAgain;
		
		//Random
		int size = 3;
		// Picks a starting companion from the clock's seconds. At 47 seconds, 47 % 3 = 2 gives
		// SELECT_BASIC_PET_WOOD (7). A companion is therefore always preselected, and
		// startRegister's check passes.
		int selectRandom = System.DateTime.Now.Second % size;
		
		int selectAgenda = SELECT_BASIC_PET_FIRE + selectRandom;
		OnButtonClick(selectAgenda);
	}
	
	void showGuide_MainView()
	{
		TALVENOHelpWoman.self.message = StringsController.GetString(10003);
		TALVENOHelpWoman.self.showTextWithAnimation(true, 1.0f);
		// Two messages run in turn: hiding the first subscribes the second, and hiding the second
		// calls registerUserGuide.
		TALVENOHelpWoman.self.myHelpDidHidden += showGuide_MainView2;
	}

	void showGuide_MainView2()
	{
		TALVENOHelpWoman.self.message = StringsController.GetString(10004);
		TALVENOHelpWoman.self.showTextWithAnimation(true, 1.0f);
		TALVENOHelpWoman.self.myHelpDidHidden -= showGuide_MainView2;
		TALVENOHelpWoman.self.myHelpDidHidden += jumpToMainView;
	}
	
	void jumpToMainView()
	{
		TALVENOHelpWoman.self.myHelpDidHidden -= jumpToMainView;
		UserGuide.getInstance().registerUserGuide();
	}
	
	void createCovers()
	{
		// The three covers start at x 15.084 and are placed on the companions by coverAllPet, so
		// createCovers must run before it.
		if(cover1 == null)
		{
			cover1 = Instantiate(Cover,new Vector3(15.084f,0,0),Quaternion.identity) as GameObject;
		}
		
		if(cover2 == null)
		{
			cover2 = Instantiate(Cover,new Vector3(15.084f,0,0),Quaternion.identity) as GameObject;
		}
		
		if(cover3 == null)
		{
			cover3 = Instantiate(Cover,new Vector3(15.084f,0,0),Quaternion.identity) as GameObject;
		}
	}

	/// <summary>
	/// Covers all three companions. It must run before the first shadowLeft, which destroys cover3.
	/// </summary>
	void coverAllPet()
	{
		cover1.transform.parent = Go_Ice.transform;
		cover2.transform.parent = Go_Wood.transform;
		cover3.transform.parent = Go_Fire.transform;
		cover1.transform.localPosition = new Vector3(0,0,-4);
		cover2.transform.localPosition = new Vector3(0,0,-4);
		cover3.transform.localPosition = new Vector3(0,0,-4);
	}
	#endregion

	#region Responser Function
	void shadowLeft(int selected)
	{
		// cover1 and cover2 go onto the two companions not chosen. The chosen companion's button
		// is hidden and the other two are shown.
		switch(selected)
		{
		case SELECT_BASIC_PET_FIRE:
			
			cover1.transform.parent = Go_Ice.transform;
			cover2.transform.parent = Go_Wood.transform;
			Go_BtnFire.SetActiveRecursively(false);
			Go_BtnIce.SetActiveRecursively(true);
			Go_BtnWood.SetActiveRecursively(true);
			break;
		case SELECT_BASIC_PET_ICE:
			cover1.transform.parent = Go_Fire.transform;
			cover2.transform.parent = Go_Wood.transform;
			Go_BtnFire.SetActiveRecursively(true);
			Go_BtnIce.SetActiveRecursively(false);
			Go_BtnWood.SetActiveRecursively(true);
			break;
		case SELECT_BASIC_PET_WOOD:
			cover1.transform.parent = Go_Fire.transform;
			cover2.transform.parent = Go_Ice.transform;
			Go_BtnFire.SetActiveRecursively(true);
			Go_BtnIce.SetActiveRecursively(true);
			Go_BtnWood.SetActiveRecursively(false);
			
			break;
		}
		
		cover1.transform.localPosition = new Vector3(0,0,-4);
		cover2.transform.localPosition = new Vector3(0,0,-4);
		
		cover1.transform.localScale = new Vector3(1,1,1);
		cover2.transform.localScale = new Vector3(1,1,1);
		
		// Only two covers are needed once a companion has been chosen.
		Destroy(cover3);
	}

	/// <summary>
	/// Two-step close: OK or Cancel hides the alert, and the alert is destroyed after it reports
	/// VIEW_DID_HIDDEN.
	/// </summary>
	private static void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		if(ab == MDAlertBehaviour.CLICK_OK || ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			alertView.hiddenView();
		}
		else if(ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			Destroy(alertView.gameObject);
		}
	}
	#endregion
}
