using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gifts of the talent screen, one per gift of the gift table (GiftController.totalGifts, in
/// id order): each shows its level out of its maximum and whether it can be learned or raised
/// now (GiftController.canLearnGift). freshAllGiftView reads them again after a gift is learned
/// or all are reset. A tap on a gift (OnBtnGift with its id) shows it on the gift card
/// (TALVENOTalentInfoView). One set (talentGiftViews), the last one woken.
/// </summary>
public class TALVENOTalentGiftViews : MonoBehaviour
{
	public static TALVENOTalentGiftViews talentGiftViews;

	/// <summary>
	/// What one gift shows.
	/// </summary>
	public class GiftView
	{
		public int giftId;
		public int level;
		public int maxLevel;
		public bool canLearn;
		public int state;
	}

	List<GiftView> mGiftViews = new List<GiftView>();

	public List<GiftView> giftViews
	{
		get { return mGiftViews; }
	}

	void Awake()
	{
		talentGiftViews = this;
	}

	void OnDestroy()
	{
		if (talentGiftViews == this)
		{
			talentGiftViews = null;
		}
	}

	void Start()
	{
		freshAllGiftView();
	}

	public GiftView getGiftView(int giftId)
	{
		foreach (GiftView view in mGiftViews)
		{
			if (view.giftId == giftId)
			{
				return view;
			}
		}
		return null;
	}

	public void freshAllGiftView()
	{
		GiftController gCtrl = onApplicationLaunched.playerController.giftController;
		List<int> ids = new List<int>(gCtrl.totalGifts.Keys);
		ids.Sort();
		mGiftViews.Clear();
		foreach (int id in ids)
		{
			Dgift baseGift = gCtrl.getBaseGift(id);
			Dgift learned = gCtrl.getGift(id);
			GiftView view = new GiftView();
			view.giftId = id;
			view.level = learned != null ? learned.level : 0;
			view.maxLevel = baseGift.max_level;
			int state = 0;
			view.canLearn = gCtrl.canLearnGift(id, ref state);
			view.state = state;
			mGiftViews.Add(view);
		}
	}

	void OnBtnGift(int giftId)
	{
		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Talent_Talent)
		{
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_Talent_TalentConfirm;
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_Talent_TalentConfirm, false);
		}
		if (TALVENOTalentInfoView.talentInifoView != null)
		{
			TALVENOTalentInfoView.talentInifoView.showGift(giftId);
		}
	}
}
