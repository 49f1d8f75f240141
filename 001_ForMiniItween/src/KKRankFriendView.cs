/*
 * Shows the cached sortedLeaderBoard in a TALVENOScrollView and handles the add-friend and
 * send-gift actions its rows report. CreateRankFriendView instantiates the prefab, and InitView
 * registers this object as the table's delegate. FreshRankFriendViewWithData loads the list and
 * rebuilds the table. A row tap reaches OnBtnRankCellWithIndexAndType, which registers a reply
 * handler with TALVENONetController and shows the connecting view. Each reply handler removes
 * itself, hides the connecting view and shows the result in an alert that is destroyed once
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class KKRankFriendView : MonoBehaviour, TALVENOScrollDelegate
{
	[SerializeField]
	private TALVENOScrollView mTableView;
	
	private List<KakaoUser> _kkUserList;
	
	/// <summary>
	/// Index of the row last acted on.
	/// </summary>
	private int mOpIndex;
	private bool bInitView;
	
	private void InitView()
	{
		if(bInitView)
			return;
		
		bInitView = true;
		mTableView.csDelegate = this;
	}
	
	public void FreshRankFriendViewWithData()
	{
		// Requires mCacheLeardboard to be non-null; row indexes used below refer into this list
		// until the next refresh.
		_kkUserList = KakaoFriendsManager.getInstance().mCacheLeardboard.data.sortedLeaderBoard;
		mTableView.AllReset();
		
		mTableView.reloadData();
		mTableView.UpdateHeight(true);
		
	}
	
	void OnBtnRankCellWithIndexAndType(int index, int type)
	{
		mOpIndex = index;
		if(type == KKRankFriendCellView.ADD_FRIEND)
		{
			// The handler is registered before the request so the reply is caught.
			TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponeAddFriendWithData);
			TALVENONetController.netCtrlInstance.RequestAddFriend(_kkUserList[index].ur_id);
			Conntecting.ShowView(2036);
		}
		else if(type == KKRankFriendCellView.SEND_GIFT)
		{
			// A gift goes out only when the user has not been sent one today and sendGift returns
			// true. Otherwise alert 9202 is shown, with no handler registered and no connecting
			// view.
			if(!_kkUserList[index].getTodaySendGift() && 
				KakaoFriendsManager.getInstance().sendGift(_kkUserList[index].ur_id, _kkUserList[index].kakao_id))
			{
				// Registered after sendGift has been called.
				TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponeKakaoSendGiftWithData);
				Conntecting.ShowView(2036);
			}
			else
			{
				TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.TOW_BUTTON,
				                                                      TALVENO.YEStrings(9202, 1050));
				alertView.myAlertViewBehaviour += AlertViewBehaviour;
				alertView.showView();
			}
		}
	}
	
	void ResponeKakaoSendGiftWithData(object obj)
	{
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponeKakaoSendGiftWithData);
			// No request counter is kept here; any gift reply hides the connecting view.
			Conntecting.HiddenView();
		
		CommonResponse cObj = obj as CommonResponse;
		if(cObj != null)
		{
			if(cObj.status != Response.ERROR)
			{
				TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.TOW_BUTTON,
				                                                      TALVENO.YEStrings(1332, 1050));
				alertView.myAlertViewBehaviour += AlertViewBehaviour;
				alertView.showView();
				// Refreshes the visible rows so their gift state follows the updated data.
				mTableView.UpdataCells();
			}
			else
			{
				TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.TOW_BUTTON,
				                                                      TALVENO.YEStrings(cObj.errorCode, 1050));
				alertView.myAlertViewBehaviour += AlertViewBehaviour;
				alertView.showView();
				// Error code 9202 also refreshes the rows, as a success does; other errors leave
				// the rows unchanged.
				if(cObj.errorCode == 9202)
				{
					mTableView.UpdataCells();
				}
			}
		}
	}
	
	void ResponeAddFriendWithData(object obj)
	{
			Conntecting.HiddenView();
		
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponeAddFriendWithData);
		
		CommonResponse cObj = obj as CommonResponse;
		if(cObj != null) 
		{
			// Both outcomes end in a CANCEL-style alert; only the text differs, the errorCode
			// string on error and string 58 on success.
			if(cObj.status == Response.ERROR)
			{
				TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.CANCEL,
				                                                      TALVENO.YEStrings(cObj.errorCode, 1050));
				alertView.myAlertViewBehaviour += AlertViewBehaviour;
				alertView.showView();
			}
			else
			{
				TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.CANCEL,
				                                                      TALVENO.YEStrings(58, 1050));
				alertView.myAlertViewBehaviour += AlertViewBehaviour;
				alertView.showView();
			}
		}
	}
	
	void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		int tag = alertView.alertTag;
		switch (ab) {
			case MDAlertBehaviour.CLICK_OK:
				alertView.hiddenView();
				break;	
			case MDAlertBehaviour.VIEW_DID_HIDDEN:
				{
					// Destroys the alert only after it reports being hidden.
					GameObject.Destroy(alertView.gameObject);
				}
				break;
		}
	}
	
	#region TALVENOScrollDelegate
	
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index) 
	{
		// Rows use identifier 2. The subscription is added only when a cell is created, so a
		// reused cell is not subscribed twice.
		TALVENOScrollViewCell targetCell = scrView.getCacheCellsWithIdentifier(2);
		KKRankFriendCellView _levelCell = targetCell as KKRankFriendCellView;
		if(_levelCell == null)
		{
			_levelCell = KKRankFriendCellView.CreateRankFriendCell();
			_levelCell.identifier = 2;
			_levelCell.myRankCellWithIndexAndType += OnBtnRankCellWithIndexAndType;
		}
		_levelCell.FreshRankFriendCellUIWithData(_kkUserList[index], index);
		return _levelCell;
	}
	
	public int NumberOfScrollCells()
	{
		if(_kkUserList != null)
			return _kkUserList.Count;
		return 0;
	}
	
	public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{
	}
	
	public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{
	}
	
	public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
	{
		KKRankFriendCellView _rankCell = aCell as KKRankFriendCellView;
		if(_rankCell != null)
		{
			// Rebinds a shown cell to the current list entry at its index.
			_rankCell.FreshRankFriendCellUIWithData(_kkUserList[index], index);
		}
	}
	#endregion
	
	static public KKRankFriendView CreateRankFriendView()
    {
        Object instance = TALVENO.YEObject("KKRankFriendView");
        if (instance)
        {
            GameObject obj = Instantiate(instance) as GameObject;
            KKRankFriendView view = obj.GetComponent<KKRankFriendView>();
			view.InitView();
            return view;
        }
        return null;
    }
}
