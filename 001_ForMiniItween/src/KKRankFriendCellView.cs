/*
 * Displays one row of the friend leaderboard: a user's avatar, name and level, an add-friend
 * button and a gift button. KKRankFriendView creates or reuses the row, binds it to a KakaoUser
 * through FreshRankFriendCellUIWithData and subscribes to myRankCellWithIndexAndType. Each button
 * reports the stored row index together with ADD_FRIEND or SEND_GIFT.
 */
using UnityEngine;

public class KKRankFriendCellView : TALVENOScrollViewCell
{
	public const int ADD_FRIEND  = 0;
	public const int SEND_GIFT   = 1;
	
	[SerializeField]
	private TALVENONetImageView _kkAvatarView;
	[SerializeField]
	private MDSQYText lab_name;
	
	[SerializeField]
	private MDSQYText lab_Des;
	
	[SerializeField]
	private EzSpriteText lab_level;
	
	[SerializeField]
	private MDSQYButton btn_AddFriend;
	[SerializeField]
	private MDSQYButton btn_PresentOffOn;
	
	[SerializeField]
	private SXSprite img_GiftIcon;
	[SerializeField]
	private SXSprite img_Off_On;
	
	private int currentIndex;
	private int currentLevel;
	/// <summary>
	/// Cleared when the user's sf flag is nonzero; while false, the gift button reports nothing.
	/// </summary>
	private bool b_CanSendGift = true;
	
	public delegate void OnBtnRankFriendCellWithIndex(int index, int type);
	private OnBtnRankFriendCellWithIndex rankCellHandlers;
	/// <summary>
	/// Event wrapper over the private delegate, so subscribers can only add or remove handlers.
	/// </summary>
	public event OnBtnRankFriendCellWithIndex myRankCellWithIndexAndType
    {
        add
        {
            rankCellHandlers += value;
        }
        remove
        {
            rankCellHandlers -= value;
        }
    }
	
	private void Start()
	{
		// Shows the level last stored by FreshRankFriendCellUIWithData, or 0 if that has not run
		// yet.
		lab_level.Text = "LV." + currentLevel;
		UI.SetLabelText(btn_AddFriend.title, 1324);
	}
	
	void OnBtnAddFriend()
	{
		if(rankCellHandlers != null)
			rankCellHandlers(currentIndex, ADD_FRIEND);
		
	}
	
	void OnBtnPresentOffOn()
	{
		// Ignored while sending is blocked.
		if(b_CanSendGift)
		{
			if(rankCellHandlers != null)
				rankCellHandlers(currentIndex, SEND_GIFT);
		}
			
	}
	
	public void FreshRankFriendCellUIWithData(KakaoUser kkUser, int index)
	{
		TALVENO.Log("FreshRankFriendCellUIWithData====" + kkUser.sf);
		currentIndex = index;
		currentLevel = kkUser.ur_level;
		lab_level.Text = "LV." + currentLevel;
		UI.SetLabelText(lab_name, kkUser.ur_name);
		string temp = " ";
		UI.SetLabelText(lab_Des, temp);
		
		// The avatar address is a fixed prefix followed by the user's kl value.
		_kkAvatarView.freshImageViewWith("http://th-p.talk.kakao.co.kr/th/talkp/" + kkUser.kl);
		
		// is_fr == 1 hides the add button; any other value shows it.
		bool canAdd = kkUser.is_fr == 1;
		btn_AddFriend.gameObject.SetActive(!canAdd);
		
		// sf == 0 means a gift can be sent; for example, sf = 1 dims the icons and blocks the
		// button.
		b_CanSendGift = kkUser.sf == 0;
		SetSendGiftStatu(b_CanSendGift);
	}
	
	public void SetSendGiftStatu(bool canSend)
	{
		if(canSend)
		{
			img_GiftIcon.setColor(new Color(1,1,1, 1));
			img_Off_On.PlayAnim("A11 kakao-08.png");
			img_Off_On.setColor(new Color(1,1,1, 1));
		}
		else
		{
			// Alpha 0.4 plus the other sprite shows the blocked state.
			img_GiftIcon.setColor(new Color(1,1,1, 0.4f));
			img_Off_On.PlayAnim("A11 kakao-10.png");
			img_Off_On.setColor(new Color(1,1,1, 0.4f));
		}
	}
	
	static public KKRankFriendCellView CreateRankFriendCell()
    {
        Object instance = TALVENO.YEObject("KKRankFriendCellView");
        if (instance)
        {
            GameObject obj = Instantiate(instance) as GameObject;
            KKRankFriendCellView view = obj.GetComponent<KKRankFriendCellView>();
            return view;
        }
        return null;
    }
}
