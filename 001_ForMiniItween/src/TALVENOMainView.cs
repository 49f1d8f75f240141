/*
 * Drives the main screen. It rotates notice banners that are either downloaded or loaded from
 * disk, shows the reward, mission, team power and rank counters, toggles the sale and shortcut
 * icons, and forwards button presses to the part-one controller. CreateMainView instantiates the
 * prefab and runs InitMainView; Start runs it again, but the bInitView flag makes the second call
 * do nothing. InitMainView starts StartLoad, which fills lst_TextureNotice and then schedules
 * ShowNextNotice. ShowNextNotice and AnimationEnd share mIndex and the two saved scales: they
 * squash the banner, swap its texture in the tween callback and grow it back. didHiddenView tears
 * down the team display that didShowView builds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 主界面管理类
/// </summary>

public class TALVENOMainView : MonoBehaviour
{
	//统一按钮类型
	public const int BTN_PRIZE_BOX		= 0;
	public const int BTN_PRIZE_BACK		= 1;
	public const int BTN_PVP			= 2;
	public const int BTN_PVPCOMINGSOON	= 3;
	public const int BTN_Dungones		= 4;
	public const int BTN_EnterTeam		= 5;
	public const int BTN_FINITETIME		= 6;
	public const int BTN_TuJian			= 7;
	public const int BTN_Mission		= 8;
	public const int BTN_Raiders		= 9;
	public const int BTN_Excess			= 10;
	public const int BTN_Recruit		= 11;
	public const int BTN_Ranking		= 12;
	public const int BTN_Menu			= 13;
	public const int BTN_Notice			= 14;
	public const int BTN_DayMission		= 15;
	public const int BTN_Wish			= 16;
	public const int BTN_KAKAO			= 17;
	public const int BTN_NEW_LEVEL_REWARD = 20;
	/// <summary>
	/// 底部优惠购买按钮
	/// </summary>
	public const int BTN_Youhui		    = 100;
	public const int BTN_GOOGLE_RANKING = 200;
    public const int BTN_Sale			= 300;
	/// <summary>
	/// 领取代币高亮
	/// </summary>
	[SerializeField]
	MDSQYText dailyRewardText;
	
	[SerializeField]
	MDSQYText lab_RankName;
	[SerializeField]
	MDSQYText lab_RankNum;
	[SerializeField]
	MDSQYText lab_GSName;
	[SerializeField]
	MDSQYText lab_GSNum;
	[SerializeField]
	MDSQYText MissionNum;
	
	[SerializeField]
	MainViewExcessManager iconManager;

	[SerializeField]
	GameObject go_BottomBtns;

	[SerializeField]
	GameObject go_Notice;
	[SerializeField]
	GameObject btn_yohui;
	[SerializeField]
	MDSQYText font_time;
	[SerializeField]
	MDSQYText font_jiage;

	[SerializeField]
	GameObject go_Kakao;

	public GameObject Menu_item;
	public GameObject posItem;

	public GameObject arrows;

	/// <summary>
	/// The bottom button row sits at the origin while a notice banner is shown, and is moved down
	/// by this offset when there is none.
	/// </summary>
	Vector3 v3_hasNotice = Vector3.zero;
	Vector3 v3_NoNotice = new Vector3(0,-2.229576f,0);

	public GameObject go_NewLevel;
	public GameObject on_sale;
	ShowFamily teamFamily;

	List<Texture2D> lst_TextureNotice = new List<Texture2D>();
	List<string> downloadErrorUrls = new List<string>();
	BulletinManager bulletin;
	GameObject bulletinTemp;
	PetDataController petCtrl;

	/// <summary>
	/// Full banner scale captured at init, and the same scale with its height divided by 50. These
	/// are the two ends of the flip tween; for a scale of (1,1,1) the squashed end is (1,0.02,1).
	/// </summary>
	Vector3 v3_ScaleOne;
	Vector3 v3_ScaleZore;

	WWW www;
	/// <summary>
	/// Index into lst_TextureNotice of the banner being shown; ShowNextNotice wraps it back to 0.
	/// </summary>
	int mIndex = 0;

	/// <summary>
	/// Guards InitMainView, which runs both from CreateMainView and from Start.
	/// </summary>
	bool bInitView = false;
	
	void InitMainView()
	{
		Debug.LogError("mainview");
		if(bInitView)
			return;
		bInitView = true;

		// The banner stays hidden until StartLoad knows whether any texture loaded.
		go_Notice.SetActive(false);
		v3_ScaleOne = go_Notice.transform.localScale;
		v3_ScaleZore = new Vector3(v3_ScaleOne.x,v3_ScaleOne.y/50,v3_ScaleOne.z);

		petCtrl = onApplicationLaunched.petController;
		if(go_Kakao != null)
			go_Kakao.SetActive(false);
		// Started by name, so StopCoroutine with the same name is the matching way to stop it.
		StartCoroutine("StartLoad");

		updateLimitedTimeView();
	}

	void ShowTehui()
	{
	}

	void ShowTime(string time)
	{
			font_jiage.text = "-"+OnSale.getInstance().ratio.ToString()+"%";
			font_time.text = time;
	}
	
	IEnumerator StartLoad()
	{
		lst_TextureNotice.Clear ();
		string[] str = onApplicationLaunched.noticeController.downloadUrlsMainView;
		string[] str2 = onApplicationLaunched.noticeController.localUrlsMainView;

		if(str != null)
		{
			foreach (string url in str) 
			{
				if(!string.IsNullOrEmpty(url))
				{
					// Requests run one after another; each yield waits for the current request to
					// finish.
					www = new WWW(url); 
					yield return www;
					if(string.IsNullOrEmpty(www.error))
					{
						Texture2D tex = www.texture;
						lst_TextureNotice.Add(tex);

						byte[] pngData = tex.EncodeToPNG();
						// A failed write is logged and does not stop the loop, and the texture is
						// still used for this session.
						try 
						{
							string filename = GameUtils.getFileName(url);
							string path = DeviceInfo.getDocumentPath(filename);
							System.IO.File.WriteAllBytes(path, pngData);
						} 
						catch (System.IO.IOException e) 
						{
							GeneralDebugger.ConsoleDebug(e.ToString());
						}
					}
					else
					{
						downloadErrorUrls.Add(url);
					}
				}
			}
		}

		if(str2 != null)
		{
			foreach (string url in str2) 
			{
				if(!string.IsNullOrEmpty(url))
				{
					string filename = GameUtils.getFileName(url);
					string path = DeviceInfo.getDocumentPath(filename);
					// Local entries resolve to the same path the download step writes, so a banner
					// saved earlier can be reloaded from disk.
					www = new WWW("file://"+path);
					yield return www;
					if(string.IsNullOrEmpty(www.error))
					{
						lst_TextureNotice.Add(www.texture);
					}
				}
			}
		}
		// Only the first texture is shown here; ShowNextNotice reaches the rest.
		if(lst_TextureNotice.Count > 0)
		{
			go_Notice.SetActive(true);
			go_Notice.renderer.material.mainTexture = lst_TextureNotice[0];
			go_BottomBtns.transform.localPosition = v3_hasNotice;
		}
		else
		{
			go_Notice.SetActive(false);
			go_BottomBtns.transform.localPosition = v3_NoNotice;
		}

		List<string> tmp = new List<string>();
		if(str != null)
		{
			foreach (string url in str) 
			{
				tmp.Add(url);
			}
		}
		if(str2 != null)
		{
			foreach (string url in str2) 
			{
				tmp.Add(url);
			}
		}
		str = null;
		if(downloadErrorUrls != null && downloadErrorUrls.Count > 0)
		{
			str = downloadErrorUrls.ToArray();
			foreach(string item in downloadErrorUrls)
			{
				tmp.Remove(item);
			}
		}
		
		str2 = tmp.ToArray();
		// The first rotation comes after 1 second and then every 8 seconds. Each rotation takes
		// 0.5 seconds in total, as two 0.25 s tweens.
		InvokeRepeating("ShowNextNotice", 1, 8);
	}

	/// <summary>
	/// Does nothing while the banner is hidden. That is also the case when no texture loaded, so
	/// the list is never indexed while empty. With three textures, mIndex goes 1, 2, then wraps to
	/// 0.
	/// </summary>
	void ShowNextNotice()
	{
		if(!go_Notice.activeSelf)
		{
			return;
		}

		mIndex++;
		if(mIndex >= lst_TextureNotice.Count)
		{
			mIndex = 0;
		}
		
		MiniItween tween = MiniItween.ScaleTo(go_Notice, v3_ScaleZore, 0.25f);
		// The texture is swapped in AnimationEnd, after the squash finishes, so the change happens
		// while the banner is nearly flat.
		tween.myDelegateFunc = AnimationEnd;
	}
	void AnimationEnd()
	{
		go_Notice.renderer.material.mainTexture = lst_TextureNotice[mIndex];
		MiniItween tween = MiniItween.ScaleTo(go_Notice, v3_ScaleOne, 0.25f);
	}

	void Start () 
	{
		InitMainView();
		updateTeam();
		updateDailyRewardCount();
	}
	
	/// <summary>
	/// btnIndex is one of the BTN_ constants above; the part-one controller decides what each one
	/// does.
	/// </summary>
	public void ButtonOnClick(int btnIndex)
	{
		TALVENOPart1Controller.part1Instance.OnBtnMainView(btnIndex);
    }

    public void showNewLevelBtn(bool isShowOrHide)
    {
        if (go_NewLevel != null)
        {
            go_NewLevel.SetActive(isShowOrHide);
        }
    }

	/// <summary>
	/// Counts pending rewards for the badge. Each reward in RewardList adds 1. For a type 4 or 5
	/// reward with a gift list, that 1 is replaced by the number of unclaimed gifts (isGetten ==
	/// 0). A type 4 reward with three gifts, two of them unclaimed, adds 1 + 2 - 1 = 2; with none
	/// unclaimed it adds 0; with a null gift list it adds 1. Each entry of getSelfReward adds 1
	/// more.
	/// </summary>
	private int showDailyRewardCount()
	{
		int count = 0;

		count += onApplicationLaunched.playerController.RewardList.Count;
		foreach(uReward temp in onApplicationLaunched.playerController.RewardList)
		{
			if(temp.type == 4 || temp.type == 5)
			{
				if(temp.gifts != null)
				{
					foreach(uName uname in temp.gifts)
					{
						if(uname != null && uname.isGetten == 0)
						{
							count = count +1;
						}
					}
					count -= 1;
				}
			}
		}

		Dictionary<string,int> dic_SelfRward = onApplicationLaunched.playerController.getSelfReward();
		count += dic_SelfRward.Count;
		
		return count;
	}
	public void updateDailyRewardCount()
	{
		int count = showDailyRewardCount();

		UI.SetLabelText(dailyRewardText,string.Empty+count);

		// The mission badge is the sum of the unfinished counts from the two task controllers.
		int totalResult = GetMissionNum();
		UI.SetLabelText(MissionNum,string.Empty+totalResult);
	}
	int GetMissionNum()
	{
		int totalMissionNum = 0;
		totalMissionNum = onApplicationLaunched.taskController.getUnCompleteMainTask()+onApplicationLaunched.mainTaskController.getUnCompleteMainTask();
		 return totalMissionNum;
	}
	
	public void updateTeam()
	{
		lab_GSName.text = StringsController.GetString(16032);
		lab_RankName.text = StringsController.GetString(1267);

		// The power shown is that of the first team, so myTeams must hold at least one team.
		lab_GSNum.text = string.Empty + onApplicationLaunched.petController.myTeams[0].getTeamGs();

		int rank = onApplicationLaunched.playerController.trick_point;
		// A zero or negative rank shows a fixed text in place of a number.
		if(rank <= 0)
		{
			lab_RankNum.text = StringsController.GetString(1268);
		}
		else
		{
			lab_RankNum.text = string.Empty + rank;
		}
	}
	
	/// <summary>
	/// The sale icon shows only when a limited-time bundle exists and its end time, parsed from
	/// eTime, is still after the local clock. DateTime.Parse throws on a string it cannot read.
	/// </summary>
	public void updateLimitedTimeView()
	{
		if (onApplicationLaunched.shopController.mLimitedTimeBundle == null){
			on_sale.SetActive(false);
		}else{
        	System.DateTime endTime = System.DateTime.Parse(onApplicationLaunched.shopController.mLimitedTimeBundle.eTime);
        	System.TimeSpan leftTime = endTime - System.DateTime.Now;
			if(leftTime.Ticks <= 0){
				on_sale.SetActive(false);
			}else{
				on_sale.SetActive(true);
			}
		}
	}

	public void updateView()
	{
		if(iconManager != null)
		{
			// Positions are reset before any icon is shown, and the wish icon, when present, is
			// shown before the day-mission icon.
			iconManager.ResetPos();

			if(HasExcessView(EExcessType.Wish))
			{
				iconManager.ShowView(MainViewExcessManager.EShowViewType.Wish);
			}
			if(onApplicationLaunched.playerController.hasDayMission)
				iconManager.ShowView(MainViewExcessManager.EShowViewType.DayMission);
		}
	}

	/// <summary>
	/// Linear search of the excess list for the given type; a null list yields false.
	/// </summary>
	bool HasExcessView(EExcessType _excessType)
	{
		if(ExcessDataManager.Instance.excessList != null)
		{
			foreach(var excess in ExcessDataManager.Instance.excessList)
			{
				if(excess.type == _excessType)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public void showGuideHelp()
	{
		StartCoroutine("showGuideIE");
	}

	/// <summary>
	/// Waits 0.1 s before pointing the guide at the dungeon target.
	/// </summary>
	IEnumerator showGuideIE()
	{
		yield return new WaitForSeconds(0.1f);
		TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_CommonDungeon,false,1f);
	}

	/// <summary>
	/// Builds the model display for the first team from the slots that hold a positive number,
	/// skipping null or empty slots. The display is created once and reused until didHiddenView
	/// clears it. The method then hides the shared background and, when the help index is at the
	/// first common-dungeon step, points the guide at that target.
	/// </summary>
	public void didShowView()
	{
		if(teamFamily == null)
		{
			teamFamily = ShowFamily.CreateFamily();
		}
		List<int> numberList = new List<int>();
		for(int i = 0; i < petCtrl.myTeams[0].team.Count; i++)
		{
			if(petCtrl.myTeams[0].team[i] != null && petCtrl.myTeams[0].team[i].number > 0)
			{
				numberList.Add(petCtrl.myTeams[0].team[i].number);
			}
		}
		if(teamFamily != null)
		{
			teamFamily.NewTeam(numberList.ToArray());
		}

		SQYUIController.uiCtrlInstance.SetBackgroundActive(false,0.3f);

		if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_CommonDungeons1)
		{
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_CommonDungeon,true,1f);
		}
	}

	public void didHiddenView()
	{
		if(teamFamily != null)
		{
			teamFamily.DeleteAllOBJ();
			// Cleared so the next didShowView builds a fresh display.
			teamFamily = null;
		}
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true,0.3f);
	}
	
	public static TALVENOMainView CreateMainView()
	{
		// Loads the prefab by name. InitMainView runs right away, so the banner load starts before
		// Start is called.
		Object obj = TALVENO.YEObject("TALVENOMainView");
		GameObject go = (GameObject)(Instantiate(obj));
		
		TALVENOMainView item = go.GetComponent<TALVENOMainView>();
		
		item.InitMainView();
		
		return item;
	}
}
