/*
 * Lists the friends in the cached leaderboard's notInstalled list, acting as the data delegate of
 * a TALVENOScrollView. CreateFriendView instantiates the prefab, and InitView hooks this object in
 * as csDelegate. FreshInviteFriendViewWithData then swaps in the list and rebuilds the table. Each
 * row is a reused KKAcceptPresentCellView whose button calls OnBtnInviteFriendWithIndex, which
 * records the row and opens a two-button confirmation alert.
 */
using UnityEngine;
using System.Collections.Generic;

public class KKInviteFriendView : MonoBehaviour, TALVENOScrollDelegate
{
	[SerializeField]
	private TALVENOScrollView mTableView;

	private List<kakaoFriend> sourceData = new List<kakaoFriend>();
	
	private int mSendIndex;
	private bool bInitView;
	
	private void InitView()
	{
		if(bInitView)
			return;
		
		bInitView = true;
		mTableView.csDelegate = this;
	}
	
	void OnBtnInviteFriendWithIndex(int index)
	{
		// The row index is kept as mSendIndex.
		mSendIndex = index;
		// The message is string 1334 with the friend's nickname substituted.
		TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(MDAlertStyle.TOW_BUTTON,
		                                                  TALVENO.YEStrings(TALVENO.Replace(1334, sourceData[index].nickname), 1050, 1059));
		alert.myAlertViewBehaviour += AlertViewBehaviourEnd;
		alert.showView();
	}
	
	void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alertview)
	{
		int tag = alertview.alertTag;
		switch (ab) {
		case MDAlertBehaviour.CLICK_OK:
			alertview.hiddenView();
			break;
		
		case MDAlertBehaviour.CLICK_CANCEL:
			alertview.hiddenView();
			break;
		
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			{
				// Freed once the alert reports it is hidden; OK and cancel both hide it first.
				GameObject.Destroy(alertview.gameObject);
			}
			break;
		}
	}
	
	public void FreshInviteFriendViewWithData()
	{
		// Requires mCacheLeardboard to be non-null; KKFriendListView only calls this after reading
		// that data.
		sourceData = KakaoFriendsManager.getInstance().mCacheLeardboard.data.notInstalled;
		mTableView.AllReset();
		mTableView.reloadData();
		mTableView.UpdateHeight(true);
	}
	
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index) 
	{
		// Cells with identifier 1 are recycled. The handler is attached only to newly created
		// cells, so a reused cell keeps a single subscription.
		TALVENOScrollViewCell targetCell = scrView.getCacheCellsWithIdentifier(1);
		KKAcceptPresentCellView cellsView = targetCell as KKAcceptPresentCellView;
		if(cellsView == null)
		{
			cellsView = KKAcceptPresentCellView.CreateAPCellView();
			cellsView.identifier = 1;
			cellsView.myGetGiftWithIndex += OnBtnInviteFriendWithIndex;
		}
		cellsView.FreshUIWithData(sourceData[index], index);
		return cellsView;
	}
	
	public int NumberOfScrollCells()
	{
		// A null list counts as zero rows.
		if(sourceData != null)
			return sourceData.Count;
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
	}
	
	static public KKInviteFriendView CreateFriendView()
    {
        Object instance = TALVENO.YEObject("KKInviteFriendView");
        if (instance)
        {
            GameObject obj = Instantiate(instance) as GameObject;
            KKInviteFriendView view = obj.GetComponent<KKInviteFriendView>();
			view.InitView();
            return view;
        }
        return null;
    }
}
