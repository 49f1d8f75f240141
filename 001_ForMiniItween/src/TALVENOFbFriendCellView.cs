/*
 * Shows one friend row. freshCellWithData keeps the friend, loads the profile picture from the
 * graph picture URL for its id, sets the name, and picks the button text and background from
 * installed. Pressing invite passes the kept friend to every subscriber of myOnBtnInviteWithType.
 */
using System;
using UnityEngine;

public class TALVENOFbFriendCellView : TALVENOScrollViewCell
{
	// 服务器头像图片显示 
	[SerializeField]
	private TALVENONetImageView img_headView;
	//玩家昵称
	[SerializeField]
	private MDSQYText lab_Name;
	[SerializeField]
	private SQYFBXSprite fbx_BtnBack;
	[SerializeField]
	private MDSQYButton btn_Invite;

	private MDFBFriend currentFBFriend;

	public delegate void OnBtnInviteWithType(MDFBFriend data);
	private OnBtnInviteWithType inviteHandlers = null;
	public event OnBtnInviteWithType myOnBtnInviteWithType{
		add{
			inviteHandlers += value;
		}
		remove{
			inviteHandlers -= value;
		}
	}

	private void Start()
	{

	}

	void Update()
	{}

	void OnBtnInvite()
	{
		// With no subscriber, nothing is sent and no event is recorded.
		if(inviteHandlers != null)
		{
			inviteHandlers(currentFBFriend);
			//埋点代码：FB分享次数
			GooglePlusAccountManager.doSendPangeaEvent (GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_INVITE, null, null);
		}
	}

	public void freshCellWithData(MDFBFriend data)
	{
		// data must not be null, since its id and name are read straight away.
		currentFBFriend = data;
		string url = "http://graph.facebook.com/"+data.id+"/picture?type=normal";
		img_headView.freshImageViewWith(url);
		lab_Name.text = data.name;

		if(data.installed)
		{
			UI.SetLabelText(btn_Invite.title, 1260);
			fbx_BtnBack.SetMeshWithIndex(1);
		}
		else
		{
			UI.SetLabelText(btn_Invite.title, 1261);
			fbx_BtnBack.SetMeshWithIndex(0);
		}
	}

	/// <summary>
	/// 
	/// 创建每个cell
	/// </summary>
	public static TALVENOFbFriendCellView CreateFriendCellView()
	{
		UnityEngine.Object assetBundle = TALVENO.YEObject("TALVENOFbFriendCellView");
		if (assetBundle != null)
		{
			GameObject go = Instantiate(assetBundle) as GameObject;
			TALVENOFbFriendCellView curQueryCardView = go.GetComponent<TALVENOFbFriendCellView>();
			return curQueryCardView;
		}
		return null;
	}
}
