/*
 * Runs a pet merge screen: updateWithHeadPet sets the pet being fed, updateWithPetList previews
 * the material pets' experience, coin cost and red progress bar, and OnBtnOk checks the choice and
 * sends the upgrade request. During the guide, a locally built response is used instead.
 * ResponseUpGradeWithObject plays the merge effect, then AnimationEndWithFlagID starts a chain
 * that repeats once per level gained: stat panel, Next button, move up, shake, then digit-by-digit
 * experience counting. AllAnimationEnd returns the screen to ADD_ELEMENT. mMergeState decides what
 * the buttons do, and bSkip, when set, makes the next Update call AllAnimationEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TALVENOMergeController : MonoBehaviour {

	TALVENOPart2Controller part2Ctrl;
	
	[SerializeField]
	MDSQYText lab_CostCoin;
	[SerializeField]
	MDSQYText lab_NowExpNum;
	[SerializeField]
	MDSQYText lab_NextLevelNum;
	[SerializeField]
	MDSQYText lab_GetExpNum;
	
	[SerializeField]
	GameObject go_ExpBlue;
	[SerializeField]
	GameObject go_ExpRed;
	[SerializeField]
	GameObject go_AddPanel;
	
	[SerializeField]
	MDSQYButton btn_Ok;
	[SerializeField]
	MDSQYButton btn_Next;
	
	[SerializeField]
	TALVENOMergeLevelUpAnimation mergeLvUpAnim;

	/// <summary>
	/// Colours for lab_ExpPercent, picked when flagDis in ResponseUpGradeWithObject is 0, 1 or 2 in
	/// that order.
	/// </summary>
	Color cl_exp1=new Color(0.4509804f, 1f, 0.18039216f, 1f);
	Color cl_exp1_5=new Color(1f, 0.9098039f, 0.21960784f, 1f);
	Color cl_exp2=new Color(1f, 0.67058825f, 0.18039216f, 1f);
	
	/// <summary>
	/// Targets for ObjectEase: the screen eases to v3_outPart while the merge effect plays and back
	/// to v3_inPart when it ends.
	/// </summary>
	Vector3 v3_inPart=new Vector3(0f, 0f, 0f);
	Vector3 v3_outPart=new Vector3(13.5f, 0f, 0f);
	
	[SerializeField]
	GameObject go_AllPetInfo;
	[SerializeField]
	public TALVENOPetInfoCtrl petInfo;
	
	/// <summary>
	/// The level-up panel is placed at the begin position before each InitViewWithInfo and tweened
	/// to the end position in MergeLvUpMoveUpAnimation.
	/// </summary>
	Vector3 v3_MergeLvUpBeginPos=new Vector3 (1.172359f, -4.415919f, -0.1f);
	Vector3 v3_mergeLvUpEndPos=new Vector3 (1.172359f, -0.4001369f, -0.1f);
	/// <summary>
	/// Only the Y values are used: Update raises go_AllPetInfo until it reaches the end Y, then
	/// lowers it back and snaps it to the begin position.
	/// </summary>
	Vector3 v3_PetInfoBeginPos=new Vector3 (0.7419047f, -3.934717f, 0f);
	Vector3 v3_PetInfoEndPos=new Vector3(0.7419047f, -3.550817f, 0f);
	
	//宠物列表
	public List<GameObject> goPetList;
	/// <summary>
	/// Filled once in InitMerge with one view per goPetList slot for which CreatePetView returned
	/// an object; the other methods index it by goPetList position.
	/// </summary>
	List<TALVENOPetView> petViewList;
	/// <summary>
	/// The material list last passed to updateWithPetList. AllAnimationEnd sets it to null, and
	/// OnBtnOk refuses to merge while it is null or empty.
	/// </summary>
	List<Pet>listPets;
	
	GameObject goMergeAnima;
	
	/// <summary>
	/// Only ADD_ELEMENT lets OK start a merge and lets add-more open the pet box. In any other
	/// state OK acts as skip. ANIM_MOVE_LEFT_END is the state in which Next continues the chain.
	/// </summary>
	private enum MERGE_STATE
	{
		NONE=0,
		ADD_ELEMENT=1,
		ANIMATION=2,
		UP_LEVEL=3,
		ANIM_MOVE_LEFT=4,
		ANIM_MOVE_LEFT_END=5,
		ANIM_MOVE_UP=6,
		ANIM_MOVE_UP_END=7,
		ANIM_SHAKE=8,
		ANIM_SHAKE_END=9,
		ANIM_PET_INFO=10,
		ANIM_OTHER=11,
		ANIM_OTHER_END=12,
		ANIM_END=13,
	}
	
	private MERGE_STATE mMergeState=MERGE_STATE.ADD_ELEMENT;
	
	/// <summary>
	/// Ten fixed slots, copied from the material list and padded with null. Request ids and the
	/// rarity check read this array, so materials past the tenth are left out of both.
	/// </summary>
	Pet[] petList;
	
	/// <summary>
	/// The pet being fed. It is reloaded by id after every upgrade response, so its level and
	/// experience are the post-merge values the animation counts toward.
	/// </summary>
	Pet curMergePet;
	
	PetUpgrade mPetUpgrade;
	
	/// <summary>
	/// Set when a merge is committed and cleared by the response or by add-more. Outside the guide
	/// it makes OK do nothing while a request is in flight.
	/// </summary>
	bool bWillMerge;
	
	/// <summary>
	/// Level before the merge. MergeOtherAnimationEnd raises it by one per level shown, capped at
	/// curMergePet.level.
	/// </summary>
	int curPetLevel;
	
	[SerializeField]
	MDSQYText lab_GetExp;
	[SerializeField]
	MDSQYText lab_NextLevel;
	[SerializeField]
	MDSQYText lab_NowExp;
	[SerializeField]
	MDSQYText lab_MergeMaterial;
	[SerializeField]
	MDSQYText lab_AddMore;
	[SerializeField]
	MDSQYText lab_ExpPercent;
	
	/// <summary>
	/// OK sits at v3_OkPosition while adding materials and moves to v3_SkipPosition while
	/// animations run.
	/// </summary>
	Vector3 v3_OkPosition=new Vector3(-5.269843f, -6.778851f, -0.2f);
	Vector3 v3_SkipPosition=new Vector3(-5.269843f, -4.77019f, -0.2f);
	
	/// <summary>
	/// Number shown during counting. It starts at the pre-merge total experience and
	/// numberAnimation rewrites it toward mTotalExp.
	/// </summary>
	int mTempExp=0;
	int mCostCoin=0;
	/// <summary>
	/// Full-width X scales of the red and blue bars, read from the prefab in InitMerge. The 62.5
	/// initial value is replaced there.
	/// </summary>
	float fRedTotal=0;
	
	float fTotal=62.5f;
	float fYScale=86.0056f;
	/// <summary>
	/// Base for the gained-experience label; the label shows mTotalExp minus this value.
	/// </summary>
	float fCurPetExp=0;
	
	bool bSkip=false;
	
	/// <summary>
	/// InitMerge is reached from both CreateMerge and Start. This flag makes the second call
	/// return, so the event subscription and pet views are created once.
	/// </summary>
	bool bInitView=false;
	
	TALVENOMergeAnimationController mergeAnimCtrl;
	/// <summary>
	/// Shake phase read by Update: 0 idle, 1 rising, 2 falling.
	/// </summary>
	int mgsAnimState=0;
	
	/// <summary>
	/// While bTextAnimation is true, Update advances the counter when more than 0.02 s have passed
	/// since fDelta.
	/// </summary>
	bool bTextAnimation;
	float fDelta;
	
	bool bTest=true;
	/// <summary>
	/// Only assigned here in this class. When true, the upgrade response plays the merge effect and
	/// waits 5.5 s; when false it waits 0.2 s.
	/// </summary>
	bool bNeedEffect=true;
	
	void InitMerge()
	{
		// Runs once; later calls return here.
		if(bInitView)
		{
			return;
		}
		bInitView=true;
		bSkip=false;
		// Next stays hidden until a merge response or a level-up panel needs it.
		btn_Next.gameObject.SetActiveRecursively(false);
		btn_Ok.transform.localPosition=v3_OkPosition;
		
		UI.SetLabelText(btn_Ok.title, 1244);
		UI.SetLabelText(lab_GetExp, 1149);
		UI.SetLabelText(lab_NowExp, 1167);
		UI.SetLabelText(lab_NextLevel, 1168);
		UI.SetLabelText(lab_MergeMaterial, 1169);
		UI.SetLabelText(lab_AddMore, 1170);
		
		mMergeState=MERGE_STATE.ADD_ELEMENT;
		
		part2Ctrl=TALVENOPart2Controller.part2Ctrl;
		
		// Every level-up panel completion is routed to MergerLevelUpAnimationEnd.
		mergeLvUpAnim.myMergeLevelUpAnimationEnd+=MergerLevelUpAnimationEnd;
		
		petViewList=new List<TALVENOPetView>();
		for(int i=0;i<goPetList.Count;i++)
		{
			TALVENOPetView pv=TALVENOPetView.CreatePetView();
			if(pv!=null)
			{
				pv.transform.position=goPetList[i].transform.position;
				pv.transform.parent=goPetList[i].transform;
				// Each view is parented under its slot object at the slot's world position and
				// scaled to 0.8.
				pv.transform.localScale=new Vector3(0.8f, 0.8f, 1f);
				pv.IconID=0;
				pv.selectNumIndex=0;
				petViewList.Add(pv);
			}
		}
		
		lab_CostCoin.text=string.Empty;
		lab_NowExpNum.text=string.Empty;
		lab_GetExpNum.text=string.Empty;
		
		petList=new Pet[10];
		
		// The prefab's scales become the 100% widths; percentages are multiplied against them.
		fRedTotal=go_ExpRed.transform.localScale.x;
		fTotal=go_ExpBlue.transform.localScale.x;
		
		go_ExpRed.SetActiveRecursively(false);
	}
	
	void Start()
	{
		InitMerge();
	}
	
	public void updateWithHeadPet(Pet apet)
	{
		
		// Moves the guide from the will-merge step to the will-add step.
		if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillMerge)
		{
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_WillAddMerge;
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_WillAddMerge, false, 1f);
		}
		
		freshMergePetInfomation(apet);
		ShowOnePet();
	}
	
	void freshMergePetInfomation(Pet apet)
	{
		// Labels and the red bar are reset first, so a null pet leaves the screen blank except for
		// the zeros.
		petInfo.UpdateInformationWithPet(apet);
		lab_CostCoin.text=string.Empty;
		lab_NowExpNum.text="0";
		lab_NextLevelNum.text="0";
		go_ExpRed.SetActiveRecursively(false);
		lab_ExpPercent.gameObject.SetActive(false);
		
		if(apet!=null)
		{
			curMergePet=apet;
			lab_NowExpNum.text=string.Empty+curMergePet.totalExp;
			mTempExp=curMergePet.totalExp;
			
			// All counters start from the same pre-merge total so the later animation can compare
			// against it.
			mTotalExp=curMergePet.totalExp;
			
			curPetLevel=curMergePet.level;
			
			fCurPetExp=curMergePet.totalExp;
			
			if(curMergePet.level<curMergePet.maxLevel)
			{
				PetData pd=onApplicationLaunched.petController.getPetDataFromNum(curMergePet.number);
				// Experience left to the next level is the level span minus currentExp. For
				// example, pivot experience 1000 at level 5 and 1500 at level 6 with currentExp
				// 200 gives 500 − 200 = 300.
				int nextLvExp=pd.getPrivotExp(curMergePet.level+1)-pd.getPrivotExp(curMergePet.level)-curMergePet.currentExp;
				lab_NextLevelNum.text=string.Empty+nextLvExp;
				
				float totalExp=pd.getPrivotExp(curMergePet.level+1)-pd.getPrivotExp(curMergePet.level);

				// Continuing that example, 200 / 500 = 0.4, clamped into 0..1, so the blue bar is
				// 0.4 of fTotal, i.e. 25 when fTotal is 62.5.
				float percent=curMergePet.currentExp*1.0f/totalExp;
				
				TALVENO.Log(curMergePet.level+"=============="+curMergePet.currentExp+"/"+totalExp+"="+percent);
				if(percent>1f)
				{
					percent=1f;
				}
				if(percent<0f)
				{
					percent=0f;
				}
				
				Vector3 v3=go_ExpBlue.transform.localScale;
				v3.x=fTotal*percent;
				go_ExpBlue.transform.localScale=v3;
			}
			else
			{
				// At max level the blue bar is drawn full.
				Vector3 v3=go_ExpBlue.transform.localScale;
				v3.x=fTotal;
				go_ExpBlue.transform.localScale=v3;
			}
		}
	}
	
	public void resetMergeView()
	{
		lab_NowExpNum.text="0";
		lab_GetExpNum.text="0";
		curMergePet=null;
		// Setting bSkip makes the next Update run AllAnimationEnd. If the chain is waiting on
		// Next, it ends here at once.
		bSkip=true;
		if(mMergeState==MERGE_STATE.ANIM_MOVE_LEFT_END)
		{
			AllAnimationEnd();
		}
	}
	
	void clearAddBoxPet()
	{
		for(int i=0;i<goPetList.Count;i++)
		{
			// Same reset as the empty-slot branch of updateWithPetList, applied to every slot and
			// every petList entry.
			petViewList[i].levelActive=false;
			petViewList[i].IconID=0;
			petViewList[i].blackState=0;
			petViewList[i].addNumActive=false;
			petViewList[i].addNumEffect=false;
			petViewList[i].selectNumIndex=0;
			petViewList[i].specialActive=false;
			petViewList[i].IsPreference=false;
		}
		for(int i=0;i<petList.Length;i++)
		{
			petList[i]=null;
		}
	}
	
	public void updateWithPetList(List<Pet> pets)
	{
		// Moves the guide from the pet-box OK step to the merge OK step.
		if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_PetBoxOKBtn)
		{
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_MergeOKBtn;
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_MergeOKBtn, false, 1f);
		}
		
		// Coming back from the pet box re-enables OK and add-more, which OnBtnAddMore had disabled
		// by setting NONE.
		mMergeState=MERGE_STATE.ADD_ELEMENT;
		listPets=pets;
		
		// An empty or null selection clears the slots and sets the red bar width to zero.
		if(pets==null || pets.Count<=0)
		{
			clearAddBoxPet();
			lab_CostCoin.text=string.Empty;
			lab_GetExpNum.text="0";
			UI.SetXScale(go_ExpRed, 0f);
			return;
		}
		
		ShowOnePet();
		
		for(int i=0;i<petList.Length;i++)
		{
			if(i<pets.Count)
			{
				petList[i]=pets[i];
			}
			else
			{
				petList[i]=null;
			}
		}
		
		//更新列表对象
		for(int i=0;i<goPetList.Count;i++)
		{
			// Slots beyond the selection are blanked so no icon from an earlier selection remains.
			if(i<pets.Count)
			{
				petViewList[i].IconID=pets[i].number;
				petViewList[i].levelActive=true;
				petViewList[i].Level=pets[i].level;
			}
			else
			{
				petViewList[i].levelActive=false;
				petViewList[i].IconID=0;
				petViewList[i].blackState=0;
				petViewList[i].addNumActive=false;
				petViewList[i].addNumEffect=false;
				petViewList[i].selectNumIndex=0;
				petViewList[i].specialActive=false;
				petViewList[i].IsPreference=false;
			}
		}
		
		// The preview below reads curMergePet, so a head pet must already be set before materials
		// arrive.
		int mergeExp=PetData.eatMaterialExp(curMergePet, pets.ToArray());
		lab_NowExpNum.text=string.Empty+curMergePet.totalExp;
		lab_GetExpNum.text=string.Empty+mergeExp;
		
		mCostCoin=PetData.eatMaterialCost(curMergePet, pets.ToArray());
		lab_CostCoin.text=string.Empty+mCostCoin;
		
		PetData newPd=onApplicationLaunched.petController.getPetDataFromNum(curMergePet.number);
		if(curMergePet.level<curMergePet.maxLevel)
		{
			go_ExpRed.SetActiveRecursively(true);
			float xnum=0;
			xnum=newPd.getPrivotExp(curMergePet.level+1)-newPd.getPrivotExp(curMergePet.level);
			
			// Red bar = (currentExp + gained) / level span, capped at 1. For example, currentExp
			// 200 + 400 over a span of 500 is 1.2, which is drawn as a full bar.
			float xnum1=(curMergePet.currentExp+mergeExp)*1.0f/xnum;
			
			TALVENO.Log("--------"+mergeExp+"/"+xnum+"="+xnum1);
			if(xnum1>1f)
			{
				xnum1=1f;
			}
			
			Vector3 v3=go_ExpRed.transform.localScale;
			v3.x=xnum1*fRedTotal;
			go_ExpRed.transform.localScale=v3;
		}
		else
		{
			Vector3 v3=go_ExpRed.transform.localScale;
			v3.x=fRedTotal;
			go_ExpRed.transform.localScale=v3;
		}
	}
	
	void OnBtnNext()
	{
		// Next only works while a level-up panel has finished sliding in.
		if(mMergeState==MERGE_STATE.ANIM_MOVE_LEFT_END)
		{
			MergeLvUpMoveUpAnimation();
		}
	}
	
	void OnBtnOk()
	{
		// During the guide, the empty, coin and rarity checks and the in-flight guard are
		// bypassed.
		if(TALVENOHelpManager.self.needShowHelp())
		{
			if(mMergeState==MERGE_STATE.ADD_ELEMENT)
			{
				//确定界面上是否已经添加异兽
				bWillMerge=true;
				upgradePet();
			}
			return;
		}
		if(bWillMerge)
			return;
		if(mMergeState==MERGE_STATE.ADD_ELEMENT)
		{
			//确定界面上是否已经添加异兽
			if(listPets==null || listPets.Count<=0)
			{
				// Empty selection only shows an alert; no request is sent.
				TALVENOAlertView asv=TALVENOAlertView.CreateAlertView(4, TALVENO.YEStrings(1104, 1038));
				asv.myAlertViewBehaviour+=AlertViewWithBehaviour;
				asv.showView();
				return;
			}
			
			//确定硬币是否足够
			if(mCostCoin>onApplicationLaunched.playerController.ur_coin)
			{
				TALVENOAlertView asv=TALVENOAlertView.CreateAlertView((int)ALERTVIEW_STATE.ONLY_CANLEL, TALVENO.YEStrings(1103, 1038));
				asv.myAlertViewBehaviour+=AlertViewWithBehaviour;
				asv.showView();
				return;
			}

			// Any selected material with rarity above 3 asks for confirmation first.
			// AlertViewWithBehaviour calls upgradePet when OK is clicked on an alert whose
			// alertTag is 2.
			bool higher=false;
			for(int i=0;i<petList.Length;i++)
			{
				if(petList[i]!=null && petList[i].rarity>3)
				{
					higher=true;
					break;
				}
			}
			
			if(higher)
			{
				TALVENOAlertView asv=TALVENOAlertView.CreateAlertView((int)ALERTVIEW_STATE.OK_AND_CANCEL, TALVENO.YEStrings(1018, 1038, 1059));
				asv.myAlertViewBehaviour+=AlertViewWithBehaviour;
				asv.showView();
			}
			else
			{
				bWillMerge=true;
				upgradePet();
			}

			// Sent whether the merge went straight out or is waiting on the confirmation alert.
			GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_COMBINE, null, null);
		}
		else//跳过动画
		{
			// Outside ADD_ELEMENT, OK is a skip.
			bSkip=true;
			if(mMergeState==MERGE_STATE.ANIM_MOVE_LEFT_END)
			{
				AllAnimationEnd();
			}
		}
	}
	
	//升級
	void upgradePet()
	{
		// Collects the ids of the non-null petList slots as the material list for the request.
		List<int> pd=new List<int>();
		for(int i=0;i<petList.Length;i++)
		{
			if(petList[i]!=null)
			{
				pd.Add(petList[i].id);
			}
		}
		if(TALVENOHelpManager.self.needShowHelp())
		{
			// The handler is registered before being called directly because
			// ResponseUpGradeWithObject unregisters itself; the guide builds its response from a
			// prepared request.
			TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseUpGradeWithObject);
			Request requestObject = onApplicationLaunched.petController.getPrepareUpgrade(curMergePet.id, pd.ToArray(), 1);
			ResponseUpGradeWithObject(UserGuide.getInstance().getUpgradeResp(curMergePet.number, requestObject));
		}
		else if(pd.Count>0)
		{
			// Outside the guide, a request is sent only if there are materials. The connecting
			// view stays up until the response hides it.
			TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseUpGradeWithObject);
			
			onApplicationLaunched.petController.prepareUpgrade(curMergePet.id, pd.ToArray(), 1);
			Conntecting.ShowView(2036);
		}
	}
	
	void OnBtnAPetViewParent(int index)
	{
		// The slot index is not used; any slot opens the pet box.
		OnBtnAddMore();
	}
	
	void OnBtnAddMore()
	{
		if(mMergeState==MERGE_STATE.ADD_ELEMENT)
		{
			// NONE keeps OK and add-more inert until updateWithPetList sets ADD_ELEMENT again.
			mMergeState=MERGE_STATE.NONE;
			bWillMerge=false;
			part2Ctrl.mMergeAddMore=true;
			part2Ctrl.PetBoxViewWillAppear();
			clearShowOne();
		}
	}
	
	void ResponseUpGradeWithObject(object obj)
	{
		bWillMerge=false;
		Conntecting.HiddenView();
		
		// Unregistered first so each request is handled by one response.
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseUpGradeWithObject);
		
		PetUpgradeResponse pur=obj as PetUpgradeResponse;
		ExceptionResponse er=obj as ExceptionResponse;
		
		// Four outcomes: success, a response with error status, an exception object, or anything
		// else, which shows a generic network alert.
		if(pur!=null && pur.status!=Response.ERROR)
		{
			if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_MergeOKBtn)
			{
				TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_MergeSuccess;
			}
			
			// Only the first entry of the response data is used.
			mPetUpgrade=pur.data[0];
			
			clearAddBoxPet();
			
			btn_Next.gameObject.SetActiveRecursively(true);
			
			mMergeState=MERGE_STATE.ANIMATION;
			
			if(bNeedEffect)
			{
				ShowOne.soCompound.DeleteShowOne();
				ShowOne.soMergeOne.GenerateEnemy(curMergePet.number);
				
				List<int> spPet=new List<int>();
				for(int i=0;i<listPets.Count;i++)
				{
					spPet.Add(listPets[i].number);
				}
				
				mergeAnimCtrl=TALVENOMergeAnimationController.CreateMergeAnimation();
				mergeAnimCtrl.transform.localPosition=new Vector3(0, 0, -2);
				
				// Maps the returned flag to a 0-based tier: flag 1.0 gives floor(1.8) − 1 = 0, 1.5
				// gives floor(2.8) − 1 = 1, and 2.0 gives floor(3.8) − 1 = 2.
				int flagDis=Mathf.FloorToInt(mPetUpgrade.flag*2.0f-0.2f) - 1;
				TALVENO.Log("==="+mPetUpgrade.flag+"==="+flagDis);
				
				mergeAnimCtrl.hpSystem.CreateHeadPort(spPet.ToArray(), flagDis);
				
				//判断融合效果
				lab_ExpPercent.gameObject.SetActive(true);
				// The tier offsets the string id and picks the colour. A tier outside 0..2 keeps
				// the label's current colour.
				UI.SetLabelText(lab_ExpPercent, 1278+flagDis);
				
				if(flagDis==0)
				{
					lab_ExpPercent.textColor=cl_exp1;
				}
				else if(flagDis==1)
				{
					lab_ExpPercent.textColor=cl_exp1_5;
				}
				else if(flagDis==2)
				{
					lab_ExpPercent.textColor=cl_exp2;
				}
			
				StartCoroutine(XianXianAnimationEnd(5.5f));
			}
			else
			{
				StartCoroutine(XianXianAnimationEnd(0.2f));
			}
			
			SQYUIController.uiCtrlInstance.SetBottomActive(false);
			SQYUIController.uiCtrlInstance.SetCurTitleActive(false);
			SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
			SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
			// Top, bottom and title UI are hidden and the screen eases out while the effect plays.
			// AnimationEndWithFlagID restores them.
			SQYUIController.uiCtrlInstance.ObjectEase(gameObject, v3_outPart);
			
			TALVENOPart2Controller.part2Ctrl.MergeUpgradeAndRefreshPetBox();
			go_ExpRed.SetActiveRecursively(false);
			
			//刷新
			part2Ctrl.bNeedClear=true;
			
			SQYUIPlayer.playerInstanse.freshPlayerInfo();
			
		}
		else if(pur!=null)
		{
			TALVENOAlertView asv=TALVENOAlertView.CreateAlertView((int)ALERTVIEW_STATE.ONLY_OK, 
						TALVENO.YEStrings(pur.errorCode, (int)TALVENOStrings.SQYSTRING.EQUIPMENT));
			asv.myAlertViewBehaviour+=AlertViewWithBehaviour;
			asv.showView();
		}
		else if(er!=null)
		{
			TALVENOAlertView asv=TALVENOAlertView.CreateAlertView((int)ALERTVIEW_STATE.ONLY_CANLEL, 
						TALVENO.YEStrings(er.exception, (int)TALVENOStrings.SQYSTRING.EQUIPMENT));
			asv.myAlertViewBehaviour+=AlertViewWithBehaviour;
			asv.showView();
		}
		else
		{
			TALVENOAlertView asv=TALVENOAlertView.CreateAlertView((int)ALERTVIEW_STATE.ONLY_CANLEL, 
						TALVENO.YEStrings((int)TALVENOStrings.SQYSTRING.NETWORK_UNKNOW, (int)TALVENOStrings.SQYSTRING.EQUIPMENT));
			asv.myAlertViewBehaviour+=AlertViewWithBehaviour;
			asv.showView();
		}
		
		// Reloaded for every response, including failures, so level and experience comparisons use
		// the server's values.
		curMergePet=onApplicationLaunched.petController.getPetObjectFromID(curMergePet.id);
		
	}
	
	void AlertViewWithBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		int alertTag=alertView.alertTag;
		MDAlertBehaviour mab=ab;
		switch(mab)
		{
		case MDAlertBehaviour.CLICK_OK:
			if(alertTag==2)
			{
				upgradePet();
			}
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.CLICK_CANCEL:
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			// Alert objects are destroyed only after they report being hidden.
			Destroy(alertView.gameObject);
			break;
		}
	}
	
	IEnumerator XianXianAnimationEnd(float time)
	{
		yield return new WaitForSeconds(time);
		// The flag argument is not read by the called method.
		AnimationEndWithFlagID(0);
	}
	
	void AnimationEndWithFlagID(int flagID)
	{
		// Removes the effect objects, shows the pet model again, and turns OK into skip before
		// choosing the next stage.
		if(mergeAnimCtrl!=null)
		{
			Destroy(mergeAnimCtrl.gameObject);
		}
		
		BanHelpTool.Instance.Destroy();
		
		if(bNeedEffect)
		{
			ShowOne.soMergeOne.DeleteShowOne();
		}
		ShowOnePet();
		
		mMergeState=MERGE_STATE.UP_LEVEL;
		btn_Ok.title.text=StringsController.GetString(1061);
		btn_Ok.transform.localPosition=v3_SkipPosition;
		SQYUIController.uiCtrlInstance.SetBottomActive(true);
		SQYUIController.uiCtrlInstance.SetCurTitleActive(true);
		SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
		go_AddPanel.gameObject.SetActiveRecursively(false);
		
		SQYUIController.uiCtrlInstance.ObjectEase(gameObject, v3_inPart);
		
		// Three cases: one or more levels gained shows stat gains for the first level crossed;
		// same level with more experience shows the bonus from add; no gain ends at once.
		if(curPetLevel<curMergePet.level)
		{
			PetData pd=onApplicationLaunched.petController.getPetDataFromNum(curMergePet.number);
			
			int atk=pd.getPrivotAttack(curPetLevel+1)-pd.getPrivotAttack(curPetLevel);
			int hp=pd.getPrivoteHp(curPetLevel+1)-pd.getPrivoteHp(curPetLevel);
			int speed=pd.getSpeed(curPetLevel+1)-pd.getSpeed(curPetLevel);
			int recovery=pd.getPriovteRecovery(curPetLevel+1)-pd.getPriovteRecovery(curPetLevel);
			
			mMergeState=MERGE_STATE.ANIM_MOVE_LEFT;
			mergeLvUpAnim.gameObject.active=true;
			mergeLvUpAnim.transform.localPosition=v3_MergeLvUpBeginPos;
			mergeLvUpAnim.InitViewWithInfo(true, hp, atk, recovery, speed);
		}
		else if(mTotalExp<curMergePet.totalExp)
		{
			PetData pd=onApplicationLaunched.petController.getPetDataFromNum(curMergePet.number);
			
			int atk=0;
			int hp=0;
			int speed=0;
			int resovery=0;
			
			// add needs at least four entries; otherwise the bonus is zero. For example, {1,2,0,1}
			// gives atk 20, hp 6, recovery 0, speed 2, a total of 28 > 0, so the panel is shown.
			if(mPetUpgrade.add.Length>3)
			{
				atk=20*mPetUpgrade.add[0];
				hp=3*mPetUpgrade.add[1];
				resovery=3*mPetUpgrade.add[2];
				speed=2*mPetUpgrade.add[3];
			}
			
			if(hp+atk+speed+resovery>0)
			{
				mMergeState=MERGE_STATE.ANIM_MOVE_LEFT;
				mergeLvUpAnim.gameObject.active=true;
				mergeLvUpAnim.transform.localPosition=v3_MergeLvUpBeginPos;
				TALVENO.Log("lv="+curPetLevel+";num="+curMergePet.number);
				mergeLvUpAnim.InitViewWithInfo(false, atk, hp, resovery, speed);
			}
			else
			{
				// With no bonus, the chain goes straight to the pet-info and counting stage.
				StartCoroutine(MergeOtherAnimationBegin());
			}
		}
		else
		{
			AllAnimationEnd();
		}
	}
	
	void HelpDidHidden()
	{
		if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillEvolution)
		{
			SQYUIController.uiCtrlInstance.showButtonHelp(1);
		}
	}
	
	// 当融合动画结束后
	void MergerLevelUpAnimationEnd()
	{
		// During the guide's merge-success step, the whole chain is finished here and the guide
		// message starts, instead of waiting on Next.
		if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_MergeSuccess)
		{
			AllAnimationEnd();
			BanHelpTool.Instance.Destroy();
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_WillEvolution;
			TALVENOHelpWoman.self.message = StringsController.GetString((int)TALVENOStrings.SQYSTRING.NEWBIE_MESSAGE9);
			TALVENOHelpWoman.self.myHelpDidHidden += this.HelpDidHidden;
			TALVENOHelpWoman.self.showTextWithAnimation(true, 1f);
		}
		else
		{
			// Without skip, the panel's end only reveals Next; OnBtnNext continues from
			// ANIM_MOVE_LEFT_END.
			if(bSkip)
			{
				AllAnimationEnd();
			}
			else
			{
				if(mMergeState==MERGE_STATE.ANIM_MOVE_LEFT)
				{
					mMergeState=MERGE_STATE.ANIM_MOVE_LEFT_END;
					btn_Next.gameObject.SetActiveRecursively(true);
				}
			}		
		}
	}
	
	//第二段动画开始
	void MergeLvUpMoveUpAnimation()
	{
		// Slides the panel up over 0.3 s; the tween's delegate continues the chain.
		btn_Next.gameObject.SetActiveRecursively(false);
		mMergeState=MERGE_STATE.ANIM_MOVE_UP;
		MiniItween mi=MiniItween.MoveTo(mergeLvUpAnim.gameObject, v3_mergeLvUpEndPos, 0.3f, MiniItween.EasingType.Normal);
		mi.myDelegateFunc+=MergerLevelUpMoveUpEnd;
	}
	
	void MergerLevelUpMoveUpEnd()
	{
		if(bSkip)
		{
			AllAnimationEnd();
		}
		else
		{
			mMergeState=MERGE_STATE.ANIM_MOVE_UP_END;
			mergeLvUpAnim.gameObject.SetActiveRecursively(false);
			StartCoroutine(MergeShakeAnimationBegin());
		}
	}
	
	//第三段动画开始
	IEnumerator MergeShakeAnimationBegin()
	{
		// After 0.1 s, setting mgsAnimState to 1 hands the shake to Update, which calls
		// MergeShakeAnimationEnd when done.
		yield return new WaitForSeconds(0.1f);
		if(bSkip)
		{
			AllAnimationEnd();
		}
		else
		{
			mgsAnimState=1;
		}
	}
	
	void MergeShakeAnimationEnd()
	{
		StartCoroutine(MergeOtherAnimationBegin());
	}
	
	//第四段动画开始
	IEnumerator MergeOtherAnimationBegin()
	{
		// Pet info shows the next level, capped at the final level. For example, curPetLevel 3 and
		// final level 5 show 4.
		mMergeState=MERGE_STATE.ANIM_PET_INFO;
		int petLevel=(curPetLevel+1>=curMergePet.level)?curMergePet.level:(curPetLevel+1);
		petInfo.NumberAnimationBegin(curMergePet, petLevel);
		
		yield return new WaitForSeconds(0.35f);
		
		mMergeState=MERGE_STATE.ANIM_OTHER;
		
		PetData pd=onApplicationLaunched.petController.getPetDataFromNum(curMergePet.number);
		
		// The blue bar regrows from almost zero: to full if a level is being crossed, otherwise to
		// the final level's fraction, or full at max level.
		if(curPetLevel<curMergePet.level)
		{
			go_ExpBlue.transform.localScale=new Vector3(0.001f*fTotal, fYScale, 1f);
			MiniItween.ScaleTo(go_ExpBlue, new Vector3(fTotal, fYScale, 1f), 0.35f, MiniItween.EasingType.Normal);
		}
		else if(curPetLevel==curMergePet.level)
		{
			if(curMergePet.level!=curMergePet.maxLevel)
			{
				float total=pd.getPrivotExp(curMergePet.level+1)-pd.getPrivotExp(curMergePet.level);
				float percent=curMergePet.currentExp/total;
				if(percent>1f)
				{
					percent=1f;
				}
				go_ExpBlue.transform.localScale=new Vector3(0.001f*fTotal, fYScale, 1f);
				MiniItween.ScaleTo(go_ExpBlue, new Vector3(fTotal*percent, fYScale, 1f), 0.3f, MiniItween.EasingType.Normal);
			
			}
			else
			{
				go_ExpBlue.transform.localScale=new Vector3(0.001f*fTotal, fYScale, 1f);
				MiniItween.ScaleTo(go_ExpBlue, new Vector3(fTotal, fYScale, 1f), 0.3f, MiniItween.EasingType.Normal);
			}
		}
		// Count target: the pivot experience of curPetLevel + 1 while a level is being crossed,
		// otherwise the final total.
		if(curPetLevel<curMergePet.level)
		{
			mTotalExp=pd.getPrivotExp(curPetLevel+1);
		}
		else
		{
			mTotalExp=curMergePet.totalExp;
		}
		
		//获取最后一位
		
		mEndIndex=mTotalExp.ToString().ToCharArray().Length-1;
		
		//开始图片位数
		mBeginIndex=mTempExp.ToString().ToCharArray().Length-1;
			
		// The digit indexes set just above point at the last digit of each number, so counting
		// works right to left, one digit step per Update tick.
		bTextAnimation=true;
			
		if(curPetLevel<curMergePet.level)
		{
			// While a level is still being crossed, the next-level label shows 0.
			lab_NextLevelNum.text="0";
		}
		else
		{
			int exp1=pd.getPrivotExp(curMergePet.level+1);
			int nextLvExp=exp1-curMergePet.totalExp;
			lab_NextLevelNum.text=string.Empty+nextLvExp;
		}
		
		// For example, counting from 500 to 800 shows 300 gained.
		lab_GetExpNum.text=string.Empty+(mTotalExp-fCurPetExp);
		
		// The value just counted to becomes the base, so the next pass shows only the experience
		// gained after it.
		fCurPetExp=mTotalExp;
	}
	
	void MergeOtherAnimationEnd()
	{
		// Called from Update when counting finishes. It advances one level and either starts
		// another panel or bonus pass or ends the chain.
		mMergeState=MERGE_STATE.ANIM_OTHER_END;
		curPetLevel++;
		if(curPetLevel>curMergePet.level)
		{
			curPetLevel=curMergePet.level;
		}
		if(curPetLevel<curMergePet.level)
		{
			PetData pd=onApplicationLaunched.petController.getPetDataFromNum(curMergePet.number);
			
			int atk=pd.getPrivotAttack(curPetLevel+1)-pd.getPrivotAttack(curPetLevel);
			int hp=pd.getPrivoteHp(curPetLevel+1)-pd.getPrivoteHp(curPetLevel);
			int speed=pd.getSpeed(curPetLevel+1)-pd.getSpeed(curPetLevel);
			int recovery=pd.getPriovteRecovery(curPetLevel+1)-pd.getPriovteRecovery(curPetLevel);
			
			TALVENO.Log("lv="+curPetLevel+";num="+curMergePet.number);
			
			mMergeState=MERGE_STATE.ANIM_MOVE_LEFT;
			mergeLvUpAnim.gameObject.active=true;
			mergeLvUpAnim.transform.localPosition=v3_MergeLvUpBeginPos;
			mergeLvUpAnim.InitViewWithInfo(true, hp, atk, recovery, speed);
		}
		else if(mTotalExp<curMergePet.totalExp)
		{
			PetData pd=onApplicationLaunched.petController.getPetDataFromNum(curMergePet.number);
			
			// Reads add[0..3] with the same length check used in AnimationEndWithFlagID.
			int speed=0;
			int resovery=0;
			int atk=0;
			int hp=0;
			// add[0..3] are read under the same length check used in AnimationEndWithFlagID.
			if(mPetUpgrade.add.Length>3)
			{
				speed=2*mPetUpgrade.add[3];
				resovery=3*mPetUpgrade.add[2];
				atk=20*mPetUpgrade.add[0];
				hp=3*mPetUpgrade.add[1];
			}
			
			TALVENO.Log("lv="+curPetLevel+";num="+curMergePet.number);
			
			if(hp+atk+speed+resovery>0)
			{
				mMergeState=MERGE_STATE.ANIM_MOVE_LEFT;
				mergeLvUpAnim.gameObject.active=true;
				mergeLvUpAnim.transform.localPosition=v3_MergeLvUpBeginPos;
				mergeLvUpAnim.InitViewWithInfo(false, atk, hp, resovery, speed);
			}
			else
			{
				StartCoroutine(MergeOtherAnimationBegin());
			}
		}
		else
		{
			AllAnimationEnd();
		}
	}

	
	void AllAnimationEnd()
	{
		// Cleared first, because Update calls this method every frame while bSkip is true.
		bSkip=false;
		
		mMergeState=MERGE_STATE.ADD_ELEMENT;
		
		btn_Next.gameObject.SetActiveRecursively(false);
		mergeLvUpAnim.gameObject.SetActiveRecursively(false);

		btn_Ok.title.text=StringsController.GetString(1244);
		btn_Ok.transform.localPosition=v3_OkPosition;
		go_AddPanel.SetActiveRecursively(true);
		
		clearAddBoxPet();
		listPets=null;
		lab_GetExpNum.text="0";
		
		// Stored values are synced to the current pet so the next merge compares from the new
		// level and experience.
		if(curMergePet!=null)
		{
			mTotalExp=curMergePet.totalExp;
			mTempExp=curMergePet.totalExp;
			curPetLevel=curMergePet.level;
		}

		freshMergePetInfomation(curMergePet);
	}
	
	void Update()
	{
		// Skip takes priority over the counter and the shake in the same frame.
		if(bSkip)
		{
			AllAnimationEnd();
			return;
		}
		if(bTextAnimation && Time.time-fDelta>0.02f)
		{
			// Each tick writes the counter's current value to the label. When numberAnimation
			// clears bTextAnimation, the next stage starts.
			lab_NowExpNum.text=string.Empty+numberAnimation(ref mTempExp, mTotalExp, ref mBeginIndex, ref mEndIndex, ref bTextAnimation);
			
			if(!bTextAnimation)
			{
				MergeOtherAnimationEnd();
			}
			
			fDelta=Time.time;
		}
		if(mgsAnimState==1)
		{
			Vector3 vx=go_AllPetInfo.transform.localPosition;
			if(vx.y<v3_PetInfoEndPos.y)
			{
				// The shake moves the object up at 15 units per second until its local Y reaches
				// the end Y, then down at the same speed to the begin position.
				go_AllPetInfo.transform.Translate(0f, 15f*Time.deltaTime, 0f);
			}
			else
			{
				mgsAnimState=2;
			}
		}
		else if(mgsAnimState==2)
		{
			if(go_AllPetInfo.transform.localPosition.y>v3_PetInfoBeginPos.y)
			{
				go_AllPetInfo.transform.Translate(0f, -15f*Time.deltaTime, 0f);
			}
			else
			{
				go_AllPetInfo.transform.localPosition=v3_PetInfoBeginPos;
				mgsAnimState=0;
				MergeShakeAnimationEnd();
			}
		}
	}
	
	int mBeginIndex;
	int mEndIndex;
	int mTotalExp;
	/// <summary>
	/// Moves beginNum toward endNum one digit at a time, comparing digits aligned from the right.
	/// For example, 950 → 1200: ones equal; tens 5 becomes 0 (900); hundreds 9 becomes 2 (200). The
	/// begin index then runs out, so "1" is prepended (1200). The final equal digit ends the count
	/// and returns endNum.
	/// </summary>
	int numberAnimation(ref int beginNum, int endNum, ref int beginIndex, ref int endIndex, ref bool anim)
	{
		char[] endchars=endNum.ToString().ToCharArray();
		char[] beginchars=beginNum.ToString().ToCharArray();

		int endNumber=int.Parse(endchars[endIndex].ToString());
		int beginNumber=int.Parse(beginchars[beginIndex].ToString());
			
		// A smaller digit rises by one per call. A larger digit drops straight to the target
		// digit.
		if(beginNumber<endNumber)
		{
			beginNumber++;
			beginNumber=beginNumber%10;
			string xx=beginNumber.ToString();
			beginchars[beginIndex]=xx.ToCharArray()[0];
		}
		else if(beginNumber>endNumber)
		{
			beginchars[beginIndex]=endchars[endIndex];
		}
		else
		{
			// Equal digits move both indexes one place left. The end index running out means every
			// digit matches.
			endIndex=endIndex-1;
			beginIndex=beginIndex-1;
				
			if(endIndex<0)
			{
				anim=false;
				return endNum;
			}
				
			if(beginIndex<0)
			{
				string aa="1"+beginNum;
				beginchars=aa.ToCharArray();
				beginIndex=0;
			}
		}
			
		// Leading zeros are lost when the digits are parsed back into beginNum.
		beginNum=int.Parse(new string(beginchars));
		
		return beginNum;
	}

	public void ShowOnePet()
	{
		// Shows the head pet's model and hides the background. clearShowOne and didHiddenView undo
		// both steps.
		if(curMergePet!=null)
		{
			ShowOne.soCompound.GenerateEnemy(curMergePet.number);
			SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
		}
	}
	
	void clearShowOne()
	{
		ShowOne.soCompound.DeleteShowOne();
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
	}
	
	public void didHiddenView()
	{
		ShowOne.soCompound.DeleteShowOne();
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
	}
	
	
	Vector3 v3_backgroudIn=new Vector3(-399.5055f, -102.3452f, 0f);
	Vector3 v3_backgroudOut=new Vector3(-399.5055f, -102.3452f, 0f);
	
	#region static-function
	public static TALVENOMergeController CreateMerge()
	{
		// Loads the prefab resource. InitMerge runs right after instantiation so the controller is
		// ready before Start; null is returned if the resource is missing.
		UnityEngine.Object g4=TALVENO.YEObject("TALVENOMergeController");
		
		if(g4!=null)
		{
			GameObject g=GameObject.Instantiate(g4) as GameObject;
			TALVENOMergeController sqyco=g.GetComponent<TALVENOMergeController>();
			sqyco.InitMerge();
			return sqyco;
		}
		return null;
	}
	#endregion
}
