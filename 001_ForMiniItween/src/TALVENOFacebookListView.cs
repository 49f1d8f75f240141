/*
 * Builds a friend invitation list from a Facebook friend feed and supplies its rows to a scroll
 * view. InitView runs once, from CreateFacebookListView, and records the ur_id3 of current game
 * friends. Either feed callback then skips those friends and sorts the rest into installed and not
 * installed. It moves up to five into the head list and reloads the scroll view. Rows are the
 * head, installed and not installed lists laid end to end, or the search results while a search is
 * active. Inviting an installed friend sends an add-friend request, and its answer is shown in an
 * alert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FB_Friend
{
	public FB_Friend_Itenm[] data;
}

public class FB_Friend_Itenm
{
	public long uid;
	public string name;
	public bool is_app_user;
}

public class MDFBFriend
{
	public string id;
	public string name;
	public bool installed;

	/// <summary>
	/// A friend counts as installed when the installed key exists at all, whatever its value; the
	/// as casts give null for values that are not strings.
	/// </summary>
	public MDFBFriend(IDictionary dic)
	{
		id = dic["id"] as string;
		name = dic["name"] as string;
		installed = dic.Contains("installed");
	}

	public MDFBFriend(FB_Friend_Itenm item)
	{
		// A null item leaves id and name null and installed false.
		if(item != null)
		{
			id = item.uid.ToString();
			name = item.name;
			installed = item.is_app_user;
		}
	}
}

public class TALVENOFacebookListView : MonoBehaviour,TALVENOScrollDelegate
{
	[SerializeField]
	private TALVENOScrollView csFriendListView;
	[SerializeField]
	private MDInputArea csInputArea;
	[SerializeField]
	private MDSQYButton btn_Search;

	private List<MDFBFriend> lstFbHead5Friend;		// 最近下载游戏的facebook好友（随机的5个）
	private List<MDFBFriend> lstFbInstalledFriend;		// 已下载游戏的facebook好友
	private List<MDFBFriend> lstFbNoInstalledFriend;	// 还没有下载的facebook好友
	private List<MDFBFriend> lstSearchResult;			// 搜索结果

	private List<string> lstMyFriendID3;	// 用于筛选掉已经添加的好友

	/// <summary>
	/// Chooses the source that NumberOfScrollCells and TALVENOScrollCellWithIndex both read.
	/// </summary>
	private bool bSearch = false;

	private bool bInitView = false;


	private void InitView()
	{
		// Later calls return at once, so the friend id list and the four lists are built only
		// once.
		if(bInitView)
			return;
		bInitView = true;
		csInputArea.Content.text = StringsController.GetString(1283);

		UI.SetLabelText(btn_Search.title, 1273);

		lstMyFriendID3 = new List<string>();
		List<FriendList> flist = null;
		onApplicationLaunched.playerController.friendCtrl.getFriendList(out flist);
		foreach(FriendList fl in flist)
		{
			if(fl.ur_id3 != null)
			{
				lstMyFriendID3.Add(fl.ur_id3);
			}
		}

		lstFbHead5Friend = new List<MDFBFriend>();
		lstFbInstalledFriend = new List<MDFBFriend>();
		lstFbNoInstalledFriend = new List<MDFBFriend>();
		lstSearchResult = new List<MDFBFriend>();

		// From here the scroll view asks this object for its cell count and its cells.
		csFriendListView.csDelegate = this;
	}

	private void Start()
	{

	}

	void fbApiDialogCompletedWithUrlEvent( string url )
	{
		Debug.Log("fb dialog completed==="+url);
		Conntecting.HiddenView();
	}
		
	void fbApiDialogFailedEvent( string error )
	{
		Debug.Log("fb dialog error==="+error);
		Conntecting.HiddenView();
	}

	private void OnDestroy()
	{
	}

	// 搜索按钮点击
	private void OnBtnSearch()
	{
		// Matching is a case-insensitive substring test on lowered names, and results keep list
		// order: head, then installed, then not installed. An empty box ends the search and shows
		// the full list again.
		string searchStr = csInputArea.Content.text.ToLower();

		if(string.IsNullOrEmpty(searchStr))
		{
			bSearch = false;
		}
		else
		{
			bSearch = true;
			lstSearchResult.Clear();
			foreach(MDFBFriend item in lstFbHead5Friend)
			{
				string str = item.name.ToLower();
				if(str.Contains(searchStr) || str.Equals(searchStr))
				{
					lstSearchResult.Add(item);
				}
			}
			foreach(MDFBFriend item in lstFbInstalledFriend)
			{
				string str = item.name.ToLower();
				if(str.Contains(searchStr) || str.Equals(searchStr))
				{
					lstSearchResult.Add(item);
				}
			}
			foreach(MDFBFriend item in lstFbNoInstalledFriend)
			{
				string str = item.name.ToLower();
				if(str.Contains(searchStr) || str.Equals(searchStr))
				{
					lstSearchResult.Add(item);
				}
			}
		}
		reloadScrollView();
	}

	// 获得Facebook好友列表
	private void getFacebookFriend()
	{
		// Only shows the connecting view; the lists are filled by fbFriendCallBack or
		// fbApiGetFacebookFriendEnd, which hide it again.
		Conntecting.ShowView(2036);
	}

	// Facebook好友抓取回调（do not delete）
	private void fbFriendCallBack(string json)
	{
		try
		{
			// Any exception from here on is only logged by the catch below.
			FB_Friend fbf = JsonFx.Json.JsonReader.Deserialize<FB_Friend>(json);
			Conntecting.HiddenView();
			// An empty or missing data array leaves the lists unchanged.
			if(fbf != null && fbf.data != null && fbf.data.Length>0)
			{
				foreach(FB_Friend_Itenm item in fbf.data)
				{
					if(item != null)
					{
						MDFBFriend fbfItem = new MDFBFriend(item);
						// 如果已经是好友则不显示
						if(lstMyFriendID3.Contains(fbfItem.id))
						{
							continue;
						}

						if(fbfItem.installed)
						{
							lstFbInstalledFriend.Add(fbfItem);
						}
						else
						{
							lstFbNoInstalledFriend.Add(fbfItem);
						}
					}
				}
				// The head list is rebuilt from the fronts of the updated lists before the view
				// reloads.
				getFbFriendHead5();
				reloadScrollView();
			}
		}
		catch(Exception e)
		{
			Debug.Log("####jo debug ------fbFriendCallBack---->"+e.Message);
		}
	}

	// facebook好友抓取回调（just for token not for FrictionsFree）
	private void fbApiGetFacebookFriendEnd( string error, object result)
	{
		Conntecting.HiddenView();
		// An error only hides the connecting view, and the lists stay as they were.
		if (error != null)
		{
		}
		else // All ok
		{
			IDictionary dictionary = result as IDictionary;
			if(dictionary != null)
			{
				IList breezes = dictionary["data"] as IList;
				foreach (object programmerBreeze in breezes) 
				{
					IDictionary breeze = programmerBreeze as IDictionary;
					MDFBFriend fbf = new MDFBFriend(breeze);

					// 如果已经是好友则不显示
					if(lstMyFriendID3.Contains(fbf.id))
					{
						continue;
					}

					if(fbf.installed)
					{
						lstFbInstalledFriend.Add(fbf);
					}
					else
					{
						lstFbNoInstalledFriend.Add(fbf);
					}
				}
				getFbFriendHead5();
				reloadScrollView();
			}
		}
	}

	// 获得好友列表前5名
	private void getFbFriendHead5()
	{
		// Takes up to 3 installed friends, then fills up to 5 from the not installed ones.
		// Example: 4 installed and 6 not installed give 3 plus 2; 1 installed and 6 not installed
		// give 1 plus 4.
		lstFbHead5Friend.Clear();
		// The header 5 friends come from the installed facebook firend first
		foreach(MDFBFriend item in lstFbInstalledFriend)
		{
			if(lstFbHead5Friend.Count >= 3)
				break;
			lstFbHead5Friend.Add(item);
		}
		// Then come from the un-install friend
		foreach(MDFBFriend item in lstFbNoInstalledFriend)
		{
			if(lstFbHead5Friend.Count >= 5)
				break;
			lstFbHead5Friend.Add(item);
		}
		// Finally, remove the header friends from their source lists
		foreach(MDFBFriend item in lstFbHead5Friend)
		{
			// Each head item was taken from the front of its source list, in order, so removing
			// index 0 once per item strips exactly those. In the first example installed keeps 1
			// and not installed keeps 4.
			if(item.installed)
			{
				lstFbInstalledFriend.RemoveAt(0);
			}
			else
			{
				lstFbNoInstalledFriend.RemoveAt(0);
			}
		}

		TALVENO.Log("getfbHead5="+lstFbHead5Friend.Count+":"+
			lstFbInstalledFriend.Count+":"+
			lstFbNoInstalledFriend.Count);
	}

	/// <summary>
	/// Maps a row index across the three lists laid end to end. Example with 5 head, 1 installed
	/// and 4 not installed: 0 to 4 read the head list, 5 reads installed[0], 6 to 9 read not
	/// installed[index - 6], and 10 or more return null.
	/// </summary>
	private MDFBFriend getFBFriend(int index)
	{
		TALVENO.Log("getFBFriend index = "+index);
		if(index>=0 && index<lstFbHead5Friend.Count)
		{
			return lstFbHead5Friend[index];
		}
		
		if(index>=lstFbHead5Friend.Count && index<lstFbHead5Friend.Count+lstFbInstalledFriend.Count)
		{
			return lstFbInstalledFriend[index-lstFbHead5Friend.Count];
		}
		
		if(index<(lstFbHead5Friend.Count+lstFbInstalledFriend.Count+lstFbNoInstalledFriend.Count))
		{
			return lstFbNoInstalledFriend[index-lstFbHead5Friend.Count-lstFbInstalledFriend.Count];
		}
		return null;
	}

	private void reloadScrollView()
	{
		csFriendListView.AllReset();
		csFriendListView.reloadData();
		csFriendListView.UpdateHeight(true);
	}

	#region TALVENOScrollDelegate
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex (TALVENOScrollView scrView, int index)
	{
		// All cells share identifier 1, and the invite handler is subscribed only when a cell is
		// first created, so a reused cell still calls OnBtnInviteWithMDFriend once.
		TALVENOScrollViewCell cell= scrView.getCacheCellsWithIdentifier(1);
		if(cell == null)
		{
			cell = TALVENOFbFriendCellView.CreateFriendCellView();
			cell.identifier = 1;//应该一个标识 各自用不同编号表示
			((cell as TALVENOFbFriendCellView).myOnBtnInviteWithType) += OnBtnInviteWithMDFriend;
		}
		TALVENOFbFriendCellView fbFCell = (cell as TALVENOFbFriendCellView);

		// Indices come from NumberOfScrollCells in the same state, so search rows index
		// lstSearchResult directly.
		if(bSearch)
		{
			fbFCell.freshCellWithData(lstSearchResult[index]);
		}
		else
		{
			fbFCell.freshCellWithData(getFBFriend(index));
		}

		return fbFCell;
	}

	/// <summary>
	/// This count has to match the index ranges used in TALVENOScrollCellWithIndex for the same
	/// search state.
	/// </summary>
	public int NumberOfScrollCells ()
	{
		int num = 0;
		if(bSearch)
		{
            num = lstSearchResult.Count;
		}
		else
		{
            num = lstFbHead5Friend.Count + lstFbInstalledFriend.Count + lstFbNoInstalledFriend.Count;
		}
		return num;
	}

	public void selectScrollViewCellAndIndex (TALVENOScrollViewCell aCell, int index)
	{
	}

	public void holdScrollViewCellAndIndex (TALVENOScrollViewCell aCell, int index)
	{
	}

	public void updataShowScrollViewCell (TALVENOScrollViewCell aCell, int index)
	{
	}
	#endregion


	// 邀请好友
	private void OnBtnInviteWithMDFriend(MDFBFriend fbf)
	{
		// Installed friends get an add-friend request by id with type 2; the response handler is
		// registered before the request is sent.
		if(fbf.installed)
		{
			// 通过apple后台发送邀请消息
			TALVENONetController.netCtrlInstance.RegisterRespondMethod(this.ResponeAppleFacebookFriend);
			TALVENONetController.netCtrlInstance.RequestAddFriend(fbf.id,2);
			Conntecting.ShowView(2036);
		}
		else
		{
			// For other friends an invitation text is built with the player's ur_id, and the
			// connecting view is shown.
			string msg = TALVENO.Replace("The Pantheon has no recourse and needs your help in Monster Puzzles. Definitely add me: (#) and help me restore the realm",onApplicationLaunched.playerController.ur_id);
			Dictionary<string,string> pars = new Dictionary<string,string>()
			{ { "title", "Monster Puzzles" },{ "message", msg } ,{ "to", fbf.id } };
			Conntecting.ShowView(2036);
		}
	}

	// 添加好友回调
	void ResponeAppleFacebookFriend(object obj)
	{
		// Unregisters first, so each request is handled once.
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(this.ResponeAppleFacebookFriend);

		CommonResponse response = obj as CommonResponse;
		ExceptionResponse expResponse = obj as ExceptionResponse;
		Conntecting.HiddenView();
		// A CommonResponse not marked ERROR shows the success alert, one marked ERROR shows its
		// errorCode, and an ExceptionResponse shows its exception. Any other object shows nothing,
		// but the connecting view is still hidden.
		if(response != null)
		{
			if(response.status != Response.ERROR)
			{
				TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(TALVENOAlertView.Style.SUCCESS,TALVENO.YEStrings(58,1050));
				alert.myAlertViewBehaviour += AlertViewBehaviour;
				alert.showView();
			}
			else
			{
				TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(TALVENOAlertView.Style.OK,TALVENO.YEStrings(response.errorCode,1050));
				alert.myAlertViewBehaviour += AlertViewBehaviour;
				alert.showView();
			}
		}
		else if(expResponse != null)
		{
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(TALVENOAlertView.Style.OK,TALVENO.YEStrings(expResponse.exception,1050));
			alert.myAlertViewBehaviour += AlertViewBehaviour;
			alert.showView();
		}
	}

	// 弹框点击回调
	private void AlertViewBehaviour(MDAlertBehaviour ab,MDBaseAlertView alert)
	{
		// OK starts hiding the alert, and the hidden notice destroys the alert object, so each
		// alert is removed after it closes.
		int exitTag = alert.alertTag;
		switch(ab)
		{
		case MDAlertBehaviour.CLICK_OK:
			alert.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			GameObject.Destroy((alert as UnityEngine.Component).gameObject);
			break;
		}
	}

	/// <summary>
	/// 
	/// 创建facebook界面
	/// </summary>
	public static TALVENOFacebookListView CreateFacebookListView()
	{
		// Returns null when the object cannot be loaded; otherwise InitView runs before the view
		// is returned.
		UnityEngine.Object assetBundle = TALVENO.YEObject("TALVENOFacebookListView");
		if (assetBundle != null)
		{
			GameObject go = Instantiate(assetBundle) as GameObject;
			TALVENOFacebookListView curQueryCardView = go.GetComponent<TALVENOFacebookListView>();
			curQueryCardView.InitView();
			return curQueryCardView;
		}
		return null;
	}
}
