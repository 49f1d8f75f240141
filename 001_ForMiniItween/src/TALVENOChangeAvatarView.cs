/*
 * Runs a sliding popup where the player picks an avatar from the available head icons and edits a
 * nickname, then sends both to the server. InitAvatarView runs once and loads comma-separated name
 * parts for the random-name button. Start works out which list index holds the current icon.
 * mCurIndex tracks the pending selection and mPrevious the last committed one; Cancel moves the
 * selection back, and a successful server response makes the pending values the new committed
 * ones. The scroll list reads list_ArcData through the delegate callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
public class TALVENOChangeAvatarView : MDBaseAlertView,TALVENOScrollDelegate {
	public TextAsset text_name;
	public List<string[]> lstNames;
	
	[SerializeField]
	MDSQYText lab_Title;
	[SerializeField]
	MDSQYText lab_EditNickName;
	[SerializeField]
	MDSQYText lab_SelectHead;
	[SerializeField]
	MDSQYText lab_inputName;
	[SerializeField]
	MDSQYText lab_CancelTitle;
	[SerializeField]
	MDSQYText lab_OkTitle;
	
	[SerializeField]
	TALVENOScrollView slc_AvatarView;
	
	[SerializeField]
	MDInputArea mdInputArea;
	
	private List<ArchievementData> list_ArcData;
	private PlayerController pCtrl;
	private string oldName;
	private bool bInitView = false;
	
	/// <summary>
	/// Guarded by bInitView because both CreateAvatarView and Start call it; the second call
	/// returns at once.
	/// </summary>
	void InitAvatarView()
	{
		if(bInitView) return;
		bInitView = true;
		lstNames = new List<string[]>();
		string packPath = "UnPack/AssetText/";
		text_name = PrefabLoader.unPackLoader(packPath+"name") as TextAsset;
		
		GeneralDebugger.ConsoleDebug("load name data from document! " );
		// Each line of the asset becomes one row of comma-separated name parts.
		using(StreamReader sr = new StreamReader(
			new MemoryStream(text_name.bytes)))
		{
			string sline;
			while((sline=sr.ReadLine())!=null)
			{
				string[] tmp = sline.Split(new char[] { ',' });
				lstNames.Add(tmp);
			}
		}
		// The asset is unloaded after parsing; the parsed rows stay in lstNames.
		Resources.UnloadAsset(text_name);
		UI.SetLabelText(lab_Title,1193);
		UI.SetLabelText(lab_SelectHead,1194);
		UI.SetLabelText(lab_EditNickName,1195);
		UI.SetLabelText(lab_inputName,1196);
		UI.SetLabelText(lab_OkTitle,1050);
		UI.SetLabelText(lab_CancelTitle,1059);
		slc_AvatarView.csDelegate = this;
		pCtrl = onApplicationLaunched.playerController;
		oldName = onApplicationLaunched.playerController.ur_name;
		// A null or empty current name is replaced by string 76.
		if(oldName!=null&&!oldName.Equals(string.Empty))
		{
			mdInputArea.Content.text = oldName;
		}
		else
		{
			mdInputArea.Content.text = StringsController.GetString(76);
		}
		
	}
	
	/// <summary>
	/// Builds a name by taking one part from each row and joining them in row order. Random.Range
	/// with ints excludes its upper bound, so a row of 3 parts yields index 0 or 1.
	/// </summary>
	void OnBtnRandom()
	{
		string resultName= string.Empty;
		foreach (string[] tmp in lstNames)
		{
			string rString = tmp[Random.Range(0,tmp.Length-1)];
			resultName +=rString;
		}
		mdInputArea.Content.text = resultName;
	}
	
	/// <summary>
	/// Last committed list index, or -1 when the player's icon is not in the list.
	/// </summary>
	int mPrevious = -1;
	public int mCurIndex = -1;
	// Use this for initialization
	void Start () 
	{
		InitAvatarView();
		list_ArcData = onApplicationLaunched.archieveController.getAvailableHeadView();
		
		int count = 0;
		// The first entry whose ID matches ur_icon sets both indexes; if nothing matches, both
		// stay -1 and no cell is highlighted.
		foreach(ArchievementData arc in list_ArcData)
		{
			if(arc.ID == pCtrl.ur_icon)
			{
				mCurIndex = count;
				mPrevious = mCurIndex;
				break;
			}
			count++;
		}
		
		slc_AvatarView.AllReset();
		slc_AvatarView.reloadData();
		slc_AvatarView.UpdateHeight(true);
	}
	
	
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex (TALVENOScrollView scrView, int index)
	{
		// Cache id 1 matches the identifier set on newly created avatar cells.
		TALVENOScrollViewCell sCell = scrView.getCacheCellsWithIdentifier(1);
		if(sCell==null)
		{
			sCell = TALVENOAvatarView.CreateAvatarView();
			sCell.identifier =1;
		}
		TALVENOAvatarView aAvatarView = sCell as TALVENOAvatarView;
		ArchievementData aArcData = list_ArcData[index];
		aAvatarView.IconId = aArcData.ID;
		// Lock > 0 marks a locked icon; the selected flag compares the row index with mCurIndex.
		aAvatarView.bLock = (aArcData.Lock>0);
		aAvatarView.bSelect = (index == mCurIndex);
		return sCell;
	}


	public int NumberOfScrollCells ()
	{
		return list_ArcData.Count;
	}
	
	public void selectScrollViewCellAndIndex (TALVENOScrollViewCell aCell, int index)
	{
		ArchievementData aArcData = list_ArcData[index];
		// Locked icons cannot be selected. UpdataCells redraws the visible cells so the highlight
		// moves to the new index.
		if(aArcData.Lock<=0)
		{
			mCurIndex = index;
			slc_AvatarView.UpdataCells();
		}
	}

	public void holdScrollViewCellAndIndex (TALVENOScrollViewCell aCell, int index)
	{
		
	}

	
	public void updataShowScrollViewCell (TALVENOScrollViewCell aCell, int index)
	{
		TALVENOAvatarView aAvatarView = aCell as TALVENOAvatarView;
		ArchievementData aArcData = list_ArcData[index];
		aAvatarView.IconId = aArcData.ID;
		aAvatarView.bLock = (aArcData.Lock>0);
		aAvatarView.bSelect = (index == mCurIndex);
	}
	
	
	void OnClickCancelSelect()
	{
		// Cancel moves the highlight back to the committed index but leaves the typed name as it
		// is.
		mCurIndex = mPrevious;
		slc_AvatarView.UpdataCells();
	}
	
	void OnClickOkSelect()
	{
		// When neither the name nor the icon has changed, no request is sent.
		if(string.Equals(oldName, mdInputArea.Content.text) && mCurIndex == mPrevious)
		{
			return ;
		}
		
		string sName = mdInputArea.Content.text;
		if(string.IsNullOrEmpty(sName))
		{
			TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(1105,1050));
			aAlert.myAlertViewBehaviour += AlertViewBehaviour;
			aAlert.showView();
			return;
		}
		// A true result from the sensitive-word check rejects the name with an alert.
		if(onApplicationLaunched.sensitiveController.check(sName))
		{
			TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(161,22));
			aAlert.myAlertViewBehaviour += AlertViewBehaviour;
			aAlert.showView();
			return;
		}
		// Names longer than 7 characters are cut before sending, so "ABCDEFGHIJ" is sent as
		// "ABCDEFG".
		if(sName.Length>7)
		{
			sName = sName.Substring(0,7);
		}
		// The handler is registered before the request; it removes itself when the response
		// arrives.
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseChangeAvatarAndNickName);
		// While no avatar is selected (mCurIndex -1), the current icon is sent unchanged.
		TALVENONetController.netCtrlInstance.RequestChangeAvatarAndNickName(mCurIndex < 0 ? pCtrl.ur_icon : list_ArcData[mCurIndex].ID,sName);
		Conntecting.ShowView(2036);
	}
	
	void ResponseChangeAvatarAndNickName(object obj)
	{
		// Unregistering first makes the handler run once per request.
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseChangeAvatarAndNickName);
		Conntecting.HiddenView();
		CommonResponse response = obj as CommonResponse;
		// The reply is either a CommonResponse or an ExceptionResponse; any other object only
		// hides the connecting view.
		ExceptionResponse eResponse = obj as ExceptionResponse;
		if(response!=null)
		{
			if(response.status!=Response.ERROR)
			{
				oldName = mdInputArea.Content.text;
				// Commits the change, so a later Ok with nothing altered returns early and Cancel
				// returns to this selection.
				mPrevious = mCurIndex;
				TALVENOTalentController.talentCtrl.freshPlayerInfomation();
				//  Update the plaer information
				
				SQYUIPlayer.playerInstanse.freshPlayerInfo();
				
				TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1,TALVENO.YEStrings(1091,1050) );
				aAlert.myAlertViewBehaviour += AlertViewBehaviour;
				aAlert.showView();
			}
			else
			{
				TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(response.errorCode,1050));
				aAlert.myAlertViewBehaviour += AlertViewBehaviour;
				aAlert.showView();
			}
		}
		else if (eResponse!=null)
		{
			// Exception replies use alert type 2, whereas the other alerts here use type 1.
			TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(eResponse.exception,1050));
			aAlert.myAlertViewBehaviour += AlertViewBehaviour;
			aAlert.showView();
		}
	}
	
	/// <summary>
	/// OK starts hiding the alert, and the alert is destroyed once its hide finishes.
	/// </summary>
	void AlertViewBehaviour(MDAlertBehaviour ab,MDBaseAlertView alertView)
	{
		int aTag = alertView.alertTag;
		switch (ab) {
		case MDAlertBehaviour.CLICK_OK:
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			Destroy(alertView.gameObject);
			break;
		default:
			break;
		}
	}
	
	public override void showView ()
	{
		base.showView ();
		// Starts off to the side at x = 14 and slides to x = 0 in 0.3 seconds; hiddenView slides
		// it back.
		this.transform.position = new Vector3(14,0,-20);
		MiniItween aItween = MiniItween.MoveTo(this.gameObject,new Vector3(0,0,-20),0.3f);
		aItween.myDelegateFunc += showViewEnd;
	}
	
	public override void hiddenView ()
	{
		base.hiddenView ();
		MiniItween aItween = MiniItween.MoveTo(this.gameObject,new Vector3(14,0,-20),0.3f);
		aItween.myDelegateFunc += hiddenViewEnd;
	}
	
	
	/// <summary>
	/// Calls InitAvatarView at once so the fields are ready before Start. Returns null when the
	/// resource is missing.
	/// </summary>
	public static TALVENOChangeAvatarView CreateAvatarView()
	{
		Object rObj = TALVENO.YEObject("TALVENOChangeAvatarView");
		if(rObj!=null)
		{
			GameObject aObj = GameObject.Instantiate(rObj) as GameObject;
			if(aObj!=null)
			{
				TALVENOChangeAvatarView aInstance = aObj.GetComponent<TALVENOChangeAvatarView>();
				aInstance.InitAvatarView();
				return aInstance;
			}
		}

		return null;
	}
	
}
