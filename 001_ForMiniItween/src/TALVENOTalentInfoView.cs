using UnityEngine;

/// <summary>
/// The card of the gift chosen on the talent screen: its name, description and level out of its
/// maximum, and the learn button. Learning costs one gift point and is sent (UPGRADE_GIFT) only
/// when the player has a point and the gift can be raised now (GiftController.canLearnGift; in
/// the first tutorial UserGuide answers it, and the guide's learn closes the screen);
/// otherwise the card says why, with the server's own codes (4100 no point, 4102 top level, 4103
/// not open yet). When the server agrees, GiftController has raised the gift and taken the point,
/// and the gifts, the card, the points bar and the player bar are shown afresh. After a reset
/// (resetTalentInfoView) the card shows the first gift again, the only one open then. One card
/// (talentInifoView), the last one woken.
/// </summary>
public class TALVENOTalentInfoView : MonoBehaviour
{
	public const int FIRST_GIFT = 1;

	public static TALVENOTalentInfoView talentInifoView;

	[SerializeField]
	MDSQYText lab_Name;
	[SerializeField]
	MDSQYText lab_Description;
	[SerializeField]
	MDSQYText lab_Level;

	int mGiftId = FIRST_GIFT;
	string mName = string.Empty;
	string mDescription = string.Empty;
	int mLevel;
	int mMaxLevel;
	bool bWaitReply;

	public int giftId
	{
		get { return mGiftId; }
	}

	public string giftName
	{
		get { return mName; }
	}

	public string giftDescription
	{
		get { return mDescription; }
	}

	public int giftLevel
	{
		get { return mLevel; }
	}

	public int giftMaxLevel
	{
		get { return mMaxLevel; }
	}

	void Awake()
	{
		talentInifoView = this;
	}

	void OnDestroy()
	{
		if (talentInifoView == this)
		{
			talentInifoView = null;
		}
	}

	void Start()
	{
		showGift(mGiftId);
	}

	public void showGift(int giftId)
	{
		GiftController gCtrl = onApplicationLaunched.playerController.giftController;
		Dgift baseGift = gCtrl.getBaseGift(giftId);
		if (baseGift == null)
		{
			return;
		}
		mGiftId = giftId;
		Dgift learned = gCtrl.getGift(giftId);
		mName = baseGift.name == null ? string.Empty : baseGift.name;
		mDescription = baseGift.description == null ? string.Empty : baseGift.description;
		mLevel = learned != null ? learned.level : 0;
		mMaxLevel = baseGift.max_level;
		if (lab_Name != null)
		{
			UI.SetLabelText(lab_Name, mName);
		}
		if (lab_Description != null)
		{
			UI.SetLabelText(lab_Description, mDescription);
		}
		if (lab_Level != null)
		{
			UI.SetLabelText(lab_Level, mLevel + "/" + mMaxLevel);
		}
	}

	public void resetTalentInfoView()
	{
		showGift(FIRST_GIFT);
	}

	public void OnBtnLearn()
	{
		if (bWaitReply)
		{
			return;
		}
		PlayerController pCtrl = onApplicationLaunched.playerController;
		GiftController gCtrl = pCtrl.giftController;
		if (pCtrl.totalGiftPoint <= 0)
		{
			ShowAlert(GiftController.GIFTSPOINTNOTENOUGH);
			return;
		}
		int state = 0;
		if (!gCtrl.canLearnGift(mGiftId, ref state))
		{
			ShowAlert(state == GiftController.STATU_LEVEL_MAX ? GiftController.GIFTSREACHMAXLEVEL : GiftController.GIFTSCANNTLEARN);
			return;
		}
		bWaitReply = true;
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseStudyGift);
		if (TALVENOHelpManager.self.needShowHelp())
		{
			// the guide's learn asks no server (UserGuide answers), then the guide goes on
			BanHelpTool.Instance.Destroy();
			ResponseStudyGift(UserGuide.getInstance().getGiftResp(gCtrl.getPrepareUpgradeGift(mGiftId)));
			if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Talent_TalentConfirm)
			{
				TALVENOTalentController.talentCtrl.OnBtnBack();
				TALVENOPart1Controller.part1Instance.startXQHelp(1);
			}
			return;
		}
		TALVENONetController.netCtrlInstance.RequestStudyGift(mGiftId);
		Conntecting.ShowView(2036);
	}

	void ResponseStudyGift(object obj)
	{
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseStudyGift);
		Conntecting.HiddenView();
		bWaitReply = false;
		CommonResponse response = obj as CommonResponse;
		ExceptionResponse eResponse = obj as ExceptionResponse;
		if (response != null && response.status != Response.ERROR)
		{
			if (TALVENOTalentGiftViews.talentGiftViews != null)
			{
				TALVENOTalentGiftViews.talentGiftViews.freshAllGiftView();
			}
			showGift(mGiftId);
			if (SQYTF_BottomCtrl.bottomCtrl != null)
			{
				SQYTF_BottomCtrl.bottomCtrl.freshTalent();
			}
			if (SQYUIPlayer.playerInstanse != null)
			{
				SQYUIPlayer.playerInstanse.freshPlayerInfo();
			}
		}
		else if (response != null)
		{
			ShowAlert(response.errorCode);
		}
		else if (eResponse != null)
		{
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(eResponse.exception, 1050));
			alert.myAlertViewBehaviour += AlertViewBehaviour;
			alert.showView();
		}
	}

	void ShowAlert(int stringId)
	{
		TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(stringId, 1050));
		alert.myAlertViewBehaviour += AlertViewBehaviour;
		alert.showView();
	}

	void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		switch (ab)
		{
		case MDAlertBehaviour.CLICK_OK:
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			Destroy(alertView.gameObject);
			break;
		}
	}
}
