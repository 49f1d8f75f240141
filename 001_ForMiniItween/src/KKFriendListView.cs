/*
 * Runs a friend panel with two tabbed sub-views, a leaderboard list and an invite list, plus the
 * player's header and a gift-block toggle. CreateKKFriendListView instantiates the prefab and
 * calls InitView, then Unity's Start fills the header and selects the rank tab. Each tab handler
 * slides the old sub-view out and lazily creates the new one, parked at v3_OutPos. Network replies
 * arrive through handlers registered with TALVENONetController just before each request; each
 * handler unregisters itself and decrements mConnectingCount, which gates the shared connecting
 * view. KakaoUIFresh slides a sub-view in only once leaderboard data sits in _kkData.
 */
using UnityEngine;
using System.Collections;

public class KKFriendListView : MonoBehaviour
{
	/// <summary>
	/// Values of mGameStates; they select which sub-view KakaoUIFresh refreshes and slides in.
	/// </summary>
	private const int LEVEL_RANK     = 0;       // 等级排名
	private const int INVITE_FRIEND  = 1;       // 邀请朋友
	
	private const string SELECT_NAME   = "EU-(A5A6A7A8A9)-60.png";
	private const string UNSELECT_NAME = "EU-(A5A6A7A8A9)-59.png";
	
	private const string KAKAO_OFF = "A11 kakao-05.png";
	private const string KAKAO_ON  = "A11 kakao-04.png";
	
	[SerializeField]
	private TALVENONetImageView _kkHeadView;
	[SerializeField]
	private EzSpriteText lab_level;
	[SerializeField]
	private MDSQYText lab_name;
	[SerializeField]
	private MDSQYText lab_des;
	
	[SerializeField]
	private SXSprite img_Off_On;
	[SerializeField]
	private SXSprite img_GiftIcon;	// 礼物
	
	[SerializeField]
	private MDSQYButton btn_LevelRank;
	[SerializeField]
	private MDSQYButton btn_InviteFriend;
	
	[SerializeField]
	private SXSprite img_LevelRank_R;
	[SerializeField]
	private SXSprite img_LevelRank_L;
	[SerializeField]
	private SXSprite img_InviteFriend_R;
	[SerializeField]
	private SXSprite img_InviteFriend_L;
	
	private KKInviteFriendView _inviteFriendView;
	private KKRankFriendView   _rankFriendView;
	private KakaoLeaderboardData _kkData;
	
	/// <summary>
	/// A hidden sub-view is parked at local x = 14.5; v3_InPos is where a shown sub-view ends up.
	/// </summary>
	private Vector3 v3_OutPos = new Vector3(14.5f, 0, 0);
	private Vector3 v3_InPos = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Holds LEVEL_RANK or INVITE_FRIEND; each tab handler returns early when it already matches.
	/// </summary>
	private int mGameStates;
	private bool bInitView;
	/// <summary>
	/// Counts requests awaiting a reply. Each request increments it and each reply handler
	/// decrements it, hiding the connecting view only at zero or below, so with two pending
	/// requests the first reply leaves 1 and the view stays.
	/// </summary>
	private int mConnectingCount;
	/// <summary>
	/// Request taken from an ExceptionResponse so AlertViewBehaviourEnd can resend it.
	/// </summary>
	private Request retryRequest;
	/// <summary>
	/// InviteCount read when an invite is sent, then compared with the count after the reply to
	/// pick the result text.
	/// </summary>
	private int lastInvatationCount;
	
	/// <summary>
	/// Alpha 0.4 dims the gift icon while gifts are blocked; C_ON restores full opacity.
	/// </summary>
	private Color C_OFF = new Color(1,1,1, 0.4f);
	private Color C_ON = new Color(1,1,1, 1.0f);
	
	/// <summary>
	/// Mirrors accountInfo.gift_blocked after each switch or friend-list reply.
	/// </summary>
	private bool OffOf = true;
	
	private void InitView()
	{
		// The guard makes repeated calls no-ops, so the counter and tab state are set once.
		if(bInitView)
			return;
		
		bInitView = true;
		mConnectingCount = 0;
		UI.SetLabelText(btn_LevelRank.title, 1322);
		UI.SetLabelText(btn_InviteFriend.title, 1323);
		// Starting in INVITE_FRIEND lets Start's call to OnBtnLevelRank pass its early-return
		// check and actually build the rank view.
		mGameStates = INVITE_FRIEND;
	}
	
	void OnDestroy()
	{
	}
	
	void OnBtnOffOf()
	{
		// The count rises before the request so the decrement in ResponseKakaoSwitchWithData
		// balances it.
		mConnectingCount++;
		Conntecting.ShowView(2036);
		// The handler is registered before the request is sent, so the reply finds a listener.
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseKakaoSwitchWithData);
		TALVENONetController.netCtrlInstance.RequestKakaoSwitch();
	}
	
	void OnBtnGoReceive()
	{
		TALVENOPart1Controller.part1Instance.KKFriendList2Accept();
	}

	void ResponseKakaoSwitchWithData(object obj)
	{
		mConnectingCount--;
		if(mConnectingCount <= 0)
			Conntecting.HiddenView();
		
		// Removes itself so it runs once per request.
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseKakaoSwitchWithData);
		
		// The reply object is not read; the new state comes from the shared account info.
		OffOf = KakaoAccountManager.getInstance().accountInfo.gift_blocked;
		
		setGiftBlock(OffOf);
	}
	
	private void setGiftBlock(bool off)
	{
		if(off)
		{
			img_Off_On.PlayAnim(KAKAO_OFF);
			img_GiftIcon.setColor(C_OFF);
		}
		else
		{
			img_Off_On.PlayAnim(KAKAO_ON);
			img_GiftIcon.setColor(C_ON);
		}
	}
	
	void ResponseKaKaoFriendListInfo(object obj)
	{
		mConnectingCount--;
		if(mConnectingCount <= 0)
			Conntecting.HiddenView();
		
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseKaKaoFriendListInfo);
		
		OffOf = KakaoAccountManager.getInstance().accountInfo.gift_blocked;
		
		setGiftBlock(OffOf);
		
		// Without cached leaderboard data the sub-views are not refreshed and stay parked.
		if(KakaoFriendsManager.getInstance().mCacheLeardboard != null)
		{
			_kkData = KakaoFriendsManager.getInstance().mCacheLeardboard.data;
			
			KakaoUIFresh();
		}
	}
	
	void ResponseSendInviteKakao(object obj)
	{
		mConnectingCount--;
		if(mConnectingCount <= 0)
			Conntecting.HiddenView();
		
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseSendInviteKakao);
		
		// The reply is either a KakaoInviteResponse or an ExceptionResponse; any other type shows
		// nothing.
		KakaoInviteResponse obj1 = obj as KakaoInviteResponse;
		ExceptionResponse obj2 = obj as ExceptionResponse;
		if(obj1 != null) 
		{
			if(obj1.status != Response.ERROR)
			{
				TALVENOAlertView alerView = null;
				// Example: 5 invites recorded at send and 5 or more now gives string 1336; 4 now
				// gives 1335.
				if(lastInvatationCount <= KakaoAccountManager.getInstance().accountInfo.InviteCount)
				{
					alerView = TALVENOAlertView.CreateAlertView(MDAlertStyle.OK, TALVENO.YEStrings(1336, 1050));
				}
				else
				{
					alerView = TALVENOAlertView.CreateAlertView(MDAlertStyle.OK, TALVENO.YEStrings(1335, 1050));
				}
				alerView.myAlertViewBehaviour += AlertViewBehaviourEnd;
				alerView.showView();
			}
			else
			{
				TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.CANCEL, TALVENO.YEStrings(obj1.errorCode, 1050));
				alertView.myAlertViewBehaviour += AlertViewBehaviourEnd;
				alertView.showView();
			}
		}
		else if(obj2 != null)
		{
			// Kept for the RETRY alert; AlertViewBehaviourEnd resends it on OK when the alert tag
			// equals KK_LINK_FAILUE.
			retryRequest = obj2.retryRequest;
			TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.RETRY, TALVENO.YEStrings(obj2.exception, 1050));
			alertView.myAlertViewBehaviour += AlertViewBehaviourEnd;
			alertView.showView();
		}
	}
	
	void KakaoCallBackWithData(KakaoObj obj)
	{
		if(obj != null)
			GeneralDebugger.ConsoleDebug("obj === " +  JsonFx.Json.JsonWriter.Serialize (obj));
		
		if(obj != null)
		{
			// Only KK_INVITE_FRIEND callbacks are handled; other types fall through to default and
			// do nothing.
			switch (obj.type) {
			case (int)KkCallBack.KK_INVITE_FRIEND:
				{
					if(obj.isOk)
					{
						mConnectingCount++;
						Conntecting.ShowView(2036);
							KakaoInviteFriend friend = obj as KakaoInviteFriend;
							TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseSendInviteKakao);
							// Sends the chosen friend's receiverKakaoId together with the player's
							// user_id.
							TALVENONetController.netCtrlInstance.RequestSendKakaoInvite(friend.receiverKakaoId, KakaoAccountManager.getInstance().accountInfo.user_id);
						// Recorded for the comparison in ResponseSendInviteKakao.
						lastInvatationCount = KakaoAccountManager.getInstance().accountInfo.InviteCount;
					}
					else
					{
							TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(MDAlertStyle.TOW_BUTTON, TALVENO.YEStrings(obj.errInfo, 1050));
							alertView.myAlertViewBehaviour += AlertViewBehaviourEnd;
							alertView.showView();
					}
				}
				break;
			default:
				break;
			}
			
		}
	}
	
	void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alert)
	{
		int tag = alert.alertTag;
		switch (ab) {
			case MDAlertBehaviour.CLICK_OK:
				alert.hiddenView();
				// The retry re-registers ResponseSendInviteKakao because that handler removed
				// itself on the failed reply.
				if(tag == (int)KkCallBack.KK_LINK_FAILUE && retryRequest != null)
				{
					mConnectingCount++;
					Conntecting.ShowView(2036);
					TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseSendInviteKakao);
					TALVENONetController.netCtrlInstance.RetryWithRequest(retryRequest);
				}
				break;
			case MDAlertBehaviour.CLICK_CANCEL:
				break;
			case MDAlertBehaviour.VIEW_DID_HIDDEN:
				{
					// Alerts are destroyed only after they report being hidden, so OK first hides
					// and this then frees the object.
					GameObject.Destroy(alert.gameObject);
				}
				break;
		}
	}
	
	private void KakaoUIFresh()
	{
		// Does nothing until leaderboard data has arrived.
		if(_kkData!= null)
		{
			switch(mGameStates)
			{
				case INVITE_FRIEND:
					_inviteFriendView.FreshInviteFriendViewWithData();
					// Refreshes the current tab's view, then tweens it from its parked spot to
					// v3_InPos.
					StartCoroutine(WillMoveIn(_inviteFriendView.gameObject));
				break;
				
				case LEVEL_RANK:
					_rankFriendView.FreshRankFriendViewWithData();
					StartCoroutine(WillMoveIn(_rankFriendView.gameObject));
				break;
			}
		}
	}
	
	private void OnBtnLevelRank()
	{
		if(mGameStates == LEVEL_RANK)
			return;
		
		mGameStates = LEVEL_RANK;
		// Swaps the tab art so the rank tab shows as selected.
		img_LevelRank_L.PlayAnim(SELECT_NAME);
		img_LevelRank_R.PlayAnim(SELECT_NAME);
		img_InviteFriend_L.PlayAnim(UNSELECT_NAME);
		img_InviteFriend_R.PlayAnim(UNSELECT_NAME);
		
		if(_inviteFriendView != null)
		{
			MoveOut(_inviteFriendView.gameObject);
		}
		
		// Sub-views are created on first selection and reused afterwards; a new one starts parked
		// at v3_OutPos.
		if(_rankFriendView == null)
		{
			_rankFriendView = KKRankFriendView.CreateRankFriendView();
			// Parenting comes first so the following localPosition is relative to this panel.
			_rankFriendView.transform.parent = transform;
			_rankFriendView.transform.localPosition = v3_OutPos;
		}
	}

	private void OnBtnInviteFriend()
	{
		if(mGameStates == INVITE_FRIEND)
			return;
		
		mGameStates = INVITE_FRIEND;
		img_LevelRank_L.PlayAnim(UNSELECT_NAME);
		img_LevelRank_R.PlayAnim(UNSELECT_NAME);
		img_InviteFriend_L.PlayAnim(SELECT_NAME);
		img_InviteFriend_R.PlayAnim(SELECT_NAME);
		if(_rankFriendView != null)
		{
			MoveOut(_rankFriendView.gameObject);
		}
		
		if(_inviteFriendView == null)
		{
			_inviteFriendView = KKInviteFriendView.CreateFriendView();
			_inviteFriendView.transform.parent = transform;
			_inviteFriendView.transform.localPosition = v3_OutPos;
		}
		
	}
	
	/// <summary>
	/// Waits 0.01 s, then runs a 0.35 s tween to the origin.
	/// </summary>
	private IEnumerator WillMoveIn(GameObject go)
	{
		yield return new WaitForSeconds(0.01f);
		MiniItween.MoveTo(go, v3_InPos, 0.35f, MiniItween.EasingType.Normal, false);
	}
	
	private void MoveOut(GameObject go)
	{
		MiniItween.MoveTo(go, v3_OutPos, 0.35f, MiniItween.EasingType.Normal, false);
	}
	
	// Use this for initialization
	void Start () 
	{
		// Me level
		PlayerController player = onApplicationLaunched.playerController;
		// Header shows the player's level and name. The description shows the account nickname and
		// avatar, or a single space when no account is loaded.
		lab_level.Text = "LV." + player.ur_level;
		UI.SetLabelText(lab_name, player.ur_name);
		KakaoAccount account = KakaoAccountManager.getInstance().accountInfo;
		if(account != null)
		{
			UI.SetLabelText(lab_des, account.nickname);
			_kkHeadView.freshImageViewWith(account.profile_image_url);
		}
		else
		{
			UI.SetLabelText(lab_des, " ");
		}
		
		// Opens on the rank tab.
		OnBtnLevelRank();
	}
	
	static public KKFriendListView CreateKKFriendListView()
    {
        // Returns null when the resource cannot be loaded, since Unity's Object bool check is
        // false for a missing object.
        Object instance = TALVENO.YEObject("KKFriendListView");
        if (instance)
        {
            GameObject obj = Instantiate(instance) as GameObject;
            KKFriendListView view = obj.GetComponent<KKFriendListView>();
			// InitView runs here, before Start, so mGameStates is already set when Start switches
			// tabs.
			view.InitView();
            return view;
        }
        return null;
    }
}
