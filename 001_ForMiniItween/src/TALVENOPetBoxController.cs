/*
 * Drives the pet box screen: a scrolling grid that lists owned pets and skill books under four
 * tabs (all, pets, material, books), pads it with empty slots up to the box capacity plus an
 * expand cell, and reuses that grid for selling, viewing, team editing, merging, evolving, skill
 * learning and super evolution. Callers create it with CreatePetBox, then pick a mode with
 * SetBoxType, which rebuilds the in-team and dimmed id sets and reloads a tab. The scroll view
 * calls back through the delegate methods, which map each cell index to a pet or book through the
 * current tab, and setPetView dims the cells the mode forbids. Taps toggle entries in
 * selectPetList, selectSkillBookList and the numbered dic_SelectNumber, capped at ten. Confirm
 * alerts then send sell, study or upgrade requests whose responses refresh the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// Serves as the scroll view's delegate, so grid content is worked out on demand from btn_Current,
/// mBoxType and the selection state each time a cell is asked for.
/// </summary>
public class TALVENOPetBoxController : MonoBehaviour, TALVENOScrollDelegate {
	/// <summary>
	/// The grid that calls back into this controller once InitPetBoxView sets its csDelegate.
	/// </summary>
	[SerializeField] private TALVENOScrollView petScrlList;
	/// <summary>
	/// These two labels show the combined pet and book count and the box capacity, both written by
	/// FreshPetBoxNum.
	/// </summary>
	[SerializeField] private MDSQYText lab_PetNum;
	[SerializeField] private MDSQYText lab_PetMax;
	/// <summary>
	/// Labels inside go_Bottom; SetBoxType sets their captions and FreshSellInformation their
	/// numbers, for example price and count in SELL_TYPE or cost and experience in MERGE2_TYPE.
	/// </summary>
	[SerializeField] private MDSQYText lab_Price;
	[SerializeField] private MDSQYText lab_PriceNum;
	[SerializeField] private MDSQYText lab_Sell;
	[SerializeField] private MDSQYText lab_SellNum;
	/// <summary>
	/// Tab buttons; the one held in btn_Current decides which list the grid shows and how cell
	/// indexes map to pets and books.
	/// </summary>
	[SerializeField] private MDSQYButton btn_All;
	[SerializeField] private MDSQYButton btn_Pets;
	[SerializeField] private MDSQYButton btn_Material;
	[SerializeField] private MDSQYButton btn_Skill;
	/// <summary>
	/// Bottom panel with the price and count labels, hidden at the start of SetBoxType and shown
	/// again only for SELL_TYPE, MERGE2_TYPE and SKILL3_TYPE.
	/// </summary>
	[SerializeField] private GameObject go_Bottom;
	[SerializeField] private MDSQYText lab_OkTitle;
	[SerializeField] private MDSQYText lab_CancelTitle;

	/// <summary>
	/// Active tab, compared by reference everywhere. Each OnBtn handler returns early when it
	/// already matches, so code that must force a reload first points this at a different button
	/// and then calls the handler.
	/// </summary>
	private MDSQYButton btn_Current;
	private List<TALVENOPetView> petViewList;								
	private Dictionary<int,TALVENOPetView> PetId_View;		 
	/// <summary>
	/// Pets of type 7 or 8 copied out of ownedPetsArray by OnBtnMaterial; the material tab reads
	/// from this list, so ReRankPets sorts it here with a comparer instead of through petCtrl.
	/// </summary>
	private ArrayList arrPetMaterial;

	private List<TALVENOBookView> bookViewList;
	private int mSellCount = 0;
	private int mSellPrice = 0;

	private List<SortType> sortTypeList;
	private List<BookSortType> bookSortTypeList;
	
	/// <summary>
	/// Current picks for sell, merge and skill upgrade. dic_SelectNumber maps a pet or book id to
	/// the 1-based order number drawn on its cell and is rebuilt on every tap, so the numbers stay
	/// consecutive after a removal.
	/// </summary>
	private List<SkillBook> selectSkillBookList;
	private List<Pet> selectPetList;
	private Dictionary<int,int> dic_SelectNumber;

	/// <summary>
	/// Cell last opened in LOOK_TYPE or MERGE_TYPE, so the operate popup callback can update its
	/// preference mark or black state.
	/// </summary>
	private TALVENOPetView tempPetView;
	/// <summary>
	/// Book cell and book last tapped or held, kept so that a preference change made in the skill
	/// description view can be copied back onto the cell.
	/// </summary>
	private TALVENOBookView tempBookView;
	private SkillBook tempSkillBook1;

	/// <summary>
	/// Pet whose skills are being learned or upgraded. It is set when a pet is picked in
	/// SKILL1_TYPE and is read by SKILL2_TYPE, SKILL3_TYPE and the response handlers.
	/// </summary>
	private Pet aPetForSkill;
	/// <summary>
	/// Ids that dim choices. In SKILL1 and SKILL2 these are the needid of each of aPetForSkill's
	/// skills, compared with book numbers; in SKILL3 there is only aPetForSkill.pSkill.id, compared
	/// with other pets' pSkill ids.
	/// </summary>
	private List<int> tempPetSkillNum;
	/// <summary>
	/// Book chosen in SKILL2_TYPE, read back when the study confirmation with tag 4 sends its
	/// request.
	/// </summary>
	private SkillBook tempSkillBook;
	/// <summary>
	/// Pet ids that setPetView dims in team, merge, sell and skill modes. Depending on the mode it
	/// holds either the one team being edited or every team.
	/// </summary>
	private Dictionary<int,Pet> dic_Gray1Pets;
	/// <summary>
	/// Ids of pets placed in any normal or pvp team, rebuilt by SetBoxType. It drives only the
	/// InUsing marker and may hold the same id more than once.
	/// </summary>
	private List<int> lstInTeamPetID;

	private TALVENOPart2Controller part2Ctrl;
	private PlayerController playerCtrl;
	private PetDataController petCtrl;

	/// <summary>
	/// Text ids for the sort captions returned by getRankTitle; SORT_BY_ID is captioned with the
	/// Time string.
	/// </summary>
	public static int STRING_ID_Attack      = StringsController.LANG_TALVENO_PETBOX_STRING_1004;
	public static int STRING_ID_Attribute   = StringsController.LANG_TALVENO_PETBOX_STRING_1005;
	public static int STRING_ID_Cure        = StringsController.LANG_TALVENO_PETBOX_STRING_1006;
	public static int STRING_ID_HP          = StringsController.LANG_TALVENO_PETBOX_STRING_1007;
	public static int STRING_ID_Time        = StringsController.LANG_TALVENO_PETBOX_STRING_1008;
	public static int STRING_ID_Preference  = StringsController.LANG_TALVENO_PETBOX_STRING_1009;
	public static int STRING_ID_GS			= StringsController.LANG_TALVENO_TOOLS_DESCRIPTION_1239;

	/// <summary>
	/// Cell count without the trailing expand cell. NumberOfScrollCells sets it, and
	/// TALVENOScrollCellWithIndex uses it to decide where empty slots end and where the expand cell
	/// sits.
	/// </summary>
	private int mNumberOfCells = 0;
	public enum BOX_TYPE{
		SELL_TYPE,
		LOOK_TYPE,
		TEAM_TYPE,
		MERGE_TYPE,
		MERGE2_TYPE,
		EVOLUTION_TYPE,
		SKILL1_TYPE,
		SKILL2_TYPE,
		SKILL3_TYPE,
		SUPER_EVO,
	}
	/// <summary>
	/// Current mode. Until SetBoxType is first called it holds SELL_TYPE, the enum's first value,
	/// so the mode guards do not block the initial OnBtnAll in InitPetBoxView.
	/// </summary>
	private BOX_TYPE mBoxType;

	/// <summary>
	/// Index into sortTypeList, mirrored in the player prefs so the chosen pet sort is kept;
	/// mRankIndexBook indexes bookSortTypeList and is not saved.
	/// </summary>
	private int mRankIndex = 0;
	private int mRankIndexBook = 0;

	/// <summary>
	/// Pet chosen as the merge target in MERGE_TYPE. MERGE2_TYPE dims it and prices the material
	/// picks against it, so it must be set before that mode is entered.
	/// </summary>
	private Pet curMergePet;
	/// <summary>
	/// Makes InitPetBoxView run only once, since both CreatePetBox and Start call it.
	/// </summary>
	private bool bInitView = false;
	
	void InitPetBoxView()
	{
		// Sets up labels, lists and sort orders, then shows the grid. The scroll delegate is
		// assigned before OnBtnAll because OnBtnAll reloads the grid, and that reload calls back
		// into this controller.
		if(bInitView)
		{
			return;
		}
		bInitView = true;
		
		
		lab_OkTitle.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1157);
		lab_CancelTitle.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1059);

		// Restores the saved sort index. btn_Current is set to btn_Pets so that the OnBtnAll call
		// below passes its already-selected guard and actually loads the all tab.
		mRankIndex = App.onApplicationLaunched.playerController.prefs.fPetSortIndex;
		this.btn_Current = btn_Pets;

		this.part2Ctrl = TALVENOPart2Controller.part2Ctrl;
		this.playerCtrl = App.onApplicationLaunched.playerController;
		this.petCtrl = App.onApplicationLaunched.petController;
		
		this.petViewList = new List<TALVENOPetView>();
		this.PetId_View = new Dictionary<int, TALVENOPetView>();
		lstInTeamPetID = new List<int>();
		this.arrPetMaterial = new ArrayList();
		
		this.bookViewList = new List<TALVENOBookView>();
		
		this.sortTypeList = new List<SortType>();
		this.bookSortTypeList = new List<BookSortType>();
		
		this.selectPetList = new List<Pet>();
		this.selectSkillBookList = new List<SkillBook>();
		this.dic_SelectNumber = new Dictionary<int, int>();
		
		this.dic_Gray1Pets = new Dictionary<int, Pet>();
		
		this.tempPetSkillNum = new List<int>();
		
		btn_All.title.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1158);
		btn_Pets.title.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1159);
		btn_Material.title.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1160);
		btn_Skill.title.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1161);
		
		// Japanese captions get a smaller fixed font size on the four tab buttons and on the
		// cancel label.
		if (PlayerPrefs.GetString ("Language") == "Japanese") {
			btn_All.title.fontSize = 20;
			btn_Pets.title.fontSize = 20;
			btn_Material.title.fontSize = 20;
			btn_Skill.title.fontSize = 20;
			this.lab_CancelTitle.fontSize = 20;
		}
		
		// This order is the cycle OnBtnRank steps through. The saved fPetSortIndex indexes this
		// list, so reordering or removing entries changes which sort a saved value selects.
		this.sortTypeList.Add(SortType.SORT_BY_ATTACK);
		this.sortTypeList.Add(SortType.SORT_BY_ATTRIBUTE);
		this.sortTypeList.Add(SortType.SORT_BY_CURE);
		this.sortTypeList.Add(SortType.SORT_BY_HP);
		this.sortTypeList.Add(SortType.SORT_BY_ID);
		this.sortTypeList.Add(SortType.SORT_BY_GS);
		this.sortTypeList.Add(SortType.SORT_BY_PREFERENCE);
		this.sortTypeList.Add(SortType.SORT_BY_OVERLOAD);
		this.sortTypeList.Add(SortType.SORT_BY_LEVEL);
		this.sortTypeList.Add(SortType.SORT_BY_SPEED);
		
		// Book sort cycle for the skill tab, stepped through by OnBtnRank.
		this.bookSortTypeList.Add(BookSortType.SORT_BY_ID);
		this.bookSortTypeList.Add(BookSortType.SORT_BY_NUMBER);
		this.bookSortTypeList.Add(BookSortType.SORT_BY_TYPE);
		this.bookSortTypeList.Add(BookSortType.SORT_BY_PREFERENCE);
		
		FreshPetBoxNum();

		petScrlList.csDelegate = this;
		OnBtnAll();

		//cache card texture
		for (int i = 0; i < petCtrl.ownedPetsArray.Count; i++) {
			Pet p = (Pet)petCtrl.ownedPetsArray[i];
			// Queues the card texture of each owned pet by its number, ahead of the grid drawing
			// the icons.
			SXImage.ReadyLoadTexture2D("Pack/Pet/",p.number.ToString(),SXLoadType.Country);			

		}
	}
	void Start()
	{
		// Starts the Adjust SDK in production with automatic start and verbose logging, then
		// initializes the view. That init does nothing if CreatePetBox has already run it.
		com.adjust.sdk.AdjustConfig adjustConfig = new com.adjust.sdk.AdjustConfig("{ADJUST_APP_TOKEN}", com.adjust.sdk.AdjustEnvironment.Production);
		adjustConfig.setStartAutomatically (true);
		adjustConfig.setLogLevel (com.adjust.sdk.AdjustLogLevel.Verbose);
		com.adjust.sdk.Adjust.start (adjustConfig);
		InitPetBoxView ();
	}
	public void FreshPetBoxNum()
	{
		// Shows the slots in use as pets plus books against ur_petBox; for example, 12 pets and 3
		// books in a 40-slot box read 15 and /40.
		lab_PetNum.text = string.Empty + (petCtrl.ownedPetsArray.Count+petCtrl.ownedSkillBookArray.Count);
		lab_PetMax.text = "/"+playerCtrl.ur_petBox;
	}

	private void resetParentPetViewAndBookView()
	{
		// Moves every pooled pet and book view back under this controller and deactivates it, and
		// clears the pet views' black state so a reused view starts undimmed.
		for(int i=0;i<petViewList.Count;i++)
		{
			petViewList[i].transform.parent = this.transform;
			petViewList[i].gameObject.SetActiveRecursively(false);
			petViewList[i].blackState = 0;
		}
		for(int i=0;i<bookViewList.Count;i++)
		{
			bookViewList[i].transform.parent = this.transform;
			bookViewList[i].gameObject.SetActiveRecursively(false);
		}
	}
	public  void OnBtnRank()
	{
		// Steps to the next sort. For books the index wraps over the four book sorts. For pets it
		// reads the saved index, adds one and wraps over ten, so 9 becomes 0 (attack), and saves
		// the result before sorting.
		if(this.btn_Current == btn_Skill)
		{
			mRankIndexBook++;
			mRankIndexBook =(  mRankIndexBook% this.bookSortTypeList.Count);
			ReRankBook(this.bookSortTypeList[mRankIndexBook]);
		}
		else
		{
			mRankIndex = App.onApplicationLaunched.playerController.prefs.fPetSortIndex;
			mRankIndex++;
			mRankIndex =(mRankIndex % this.sortTypeList.Count);
			App.onApplicationLaunched.playerController.prefs.fPetSortIndex = mRankIndex;
			ReRankPets(this.sortTypeList[mRankIndex]);
		}
	}

	private void ReRankPets(SortType sortType)
	{
		// While the help guide is active, the requested sort is replaced by SORT_BY_ID. The second
		// argument is always true from here.
		if (TALVENOHelpManager.self.needShowHelp()) {
			ReRankPets(SortType.SORT_BY_ID,true);
		} else {
			ReRankPets(sortType,true);
		}
	}

	private void ReRankPets(SortType sortType,bool isInTeam)
	{
		// Sorts the list behind the current tab and then reloads. The all and pets tabs sort
		// petCtrl's owned array in place, the material tab sorts arrPetMaterial with a comparer,
		// and the skill tab sorts nothing here. Scrolling is locked while the help guide is
		// active.
		if(this.btn_Current == btn_All ||this.btn_Current == btn_Pets)
		{
			petCtrl.sortPetBoxWithType(sortType,isInTeam);
		}
		else if(this.btn_Current == btn_Material)
		{
			arrPetMaterial.Sort(getCompareWithSortType(sortType));
		}
		else if(this.btn_Current == btn_Skill)
		{
		}
		if (TALVENOHelpManager.self.needShowHelp ()) {
			petScrlList.b_MoveEnable = false;
		} else {
			petScrlList.b_MoveEnable = true;
		}
		reloadPetBox();
	
	}
	private void ReRankBook(BookSortType sortType)
	{
		// Sorts the controller's skill book array in place and reloads the grid.
		petCtrl.sortBookSkillWithType(sortType);
		reloadPetBox();
	}
	/***归类PetView***/
	private void setPetView(TALVENOPetView petView,Pet apet)
	{
		// Styles one cell for one pet in three passes: common fields, then mode-specific dimming
		// through iconAlpha and blackState, then the stat for the current sort. blackState also
		// gates taps, because selectScrollViewCellAndIndex refuses nonzero cells in team,
		// merge-material and skill-upgrade modes. A null pet just hides the cell.
		if (apet == null)
		{
			petView.gameObject.SetActiveRecursively(false);
			return;
		}
		// InUsing marks pets that sit in any team, whatever the mode; by itself it does not block
		// selection.
		if(lstInTeamPetID.Contains(apet.id))
		{
			petView.InUsing =true;
		}else
		{
			petView.InUsing = false;	
		}
		
		petView.specialActive = false;
		petView.iconActive = true;
		petView.IconID = apet.number;
		
		petView.levelActive = true;
		petView.Level = apet.level;
		// Baseline undimmed state; the mode switch below overrides it only in the cases it
		// handles.
		petView.iconAlpha = 10;
		petView.blackState = 0;
		petView.IsPreference = apet.isPreference;
		
		// AddNum totals the four bonus stats; for example, +2 attack, +0 cure, +3 HP and +1 speed
		// show 6.
		petView.AddNum = apet.additionalAtt + apet.additionalCure + apet.additionalHP + apet.additionalSpeed;
		switch (mBoxType) 
		{
			// Pets already in the team being edited are dimmed. In the pvp screen, pets of type 7
			// or 8 are dimmed as well.
			case BOX_TYPE.TEAM_TYPE:
				Pet ptemp1 = null;
				if(dic_Gray1Pets.TryGetValue(apet.id,out ptemp1))
				{
					petView.iconAlpha = 4;
					petView.blackState = 5;
				}
				else
				{
					if(SQYUIController.uiCtrlInstance.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
					{
						if(apet.type == 7 || apet.type == 8)
						{
							petView.iconAlpha = 4;
							petView.blackState = 5;								
						}
						else 
						{
							petView.iconAlpha = 10;
							petView.blackState = 0;
						}
					}
				}
			break;
		// Pets of type 7 or 8 are dimmed here, matching the early return for them when they are
		// tapped in this mode.
		case BOX_TYPE.MERGE_TYPE:
			if(apet.type == 7 || apet.type == 8)
			{
				petView.iconAlpha = 4;
				petView.blackState = 5;
			}
			else
			{
				petView.iconAlpha = 10;
				petView.blackState = 0;
			}
			break;
		// Material picks for a merge dim pets in any team, the merge target itself and preferred
		// pets; curMergePet must be non-null here.
		case BOX_TYPE.MERGE2_TYPE:
			Pet temp = null;
			if(dic_Gray1Pets.TryGetValue(apet.id,out temp))
			{
				petView.iconAlpha = 4;
				petView.blackState = 5;
			}
			else
			{
				petView.iconAlpha = 10;
				petView.blackState = 0;
			}

			if(apet.id == this.curMergePet.id || apet.isPreference)
			{
				petView.iconAlpha = 4;
				petView.blackState = 5;
			}
			break;
		// Reads the bit flags returned by evolutionStatus. With bit 16 set, bit 2 chooses between
		// dimmed (alpha 6, mflag 1) and normal (alpha 10, mflag 10), so 18 gives mflag 1 and 16
		// gives mflag 10. Without bit 16, bit 1 gives alpha 2 and mflag 5, which the tap handler
		// refuses. A value of 0 keeps the baseline with mflag 0.
		case BOX_TYPE.EVOLUTION_TYPE:
			List<PetData> pdList = null;
			List<Pet> petList = null;
			int ret =  PetData.evolutionStatus(apet,out pdList,out petList);
			petView.mflag = 0;
			if((ret & 16) == 16)
			{
				if((ret & 2) == 2)
				{
					petView.iconAlpha = 6;
					petView.blackState = 5;
					petView.mflag = 1;
				}
				else
				{
					petView.iconAlpha = 10;
					petView.blackState = 0;
					petView.mflag = 10;
				}
			}
			else if((ret & 1) == 1)
			{
				petView.iconAlpha = 2;
				petView.blackState = 5;
				petView.mflag = 5;
			}
			break;
		case BOX_TYPE.SKILL1_TYPE:
			break;
		// Pets in any team or marked preferred are dimmed, and their nonzero blackState then keeps
		// them out of the sale.
		case BOX_TYPE.SELL_TYPE:
			Pet ptemp2 = null;
			if(dic_Gray1Pets.TryGetValue(apet.id,out ptemp2)|| apet.isPreference)
			{
				petView.iconAlpha = 4;
				petView.blackState = 5;
			}
			else
			{
				petView.iconAlpha = 10;
				petView.blackState = 0;
			}
			break;
		// A pet stays bright only if its passive skill id equals the one in tempPetSkillNum and it
		// is not in a team, not the pet being upgraded and not preferred. Pets with no passive
		// skill are dimmed by the second branch.
		case BOX_TYPE.SKILL3_TYPE:
			Pet ptemp3 = null;
				if((apet.pSkill!=null && !tempPetSkillNum.Contains(apet.pSkill.id)) || 
				dic_Gray1Pets.TryGetValue(apet.id, out ptemp3) ||
			    apet.id == aPetForSkill.id || 
			    apet.isPreference)
			{
				petView.iconAlpha = 4;
				petView.blackState = 5;
			}
			else if(apet.pSkill == null)
			{
				petView.iconAlpha = 4;
				petView.blackState = 5;
			}
			else
			{
				petView.iconAlpha = 10;
				petView.blackState = 0;
			}
			break;
		// Both brightness and blackState follow ShowSwitch for this pet. The tap handler for this
		// mode reads blackState to decide whether to call AddCost.
		case BOX_TYPE.SUPER_EVO:
			bool show = SuperEVOManager.Instance.view.ShowSwitch(apet);
			petView.iconAlpha = show? 10:4;
			petView.blackState = show? 5:0;
			break;
		}

	
	
	// Replaces the level badge with the stat the list is sorted by. The attribute, ID and
	// preference sorts keep the level and only enable the bonus effect. mRankIndex indexes
	// sortTypeList even on the skill tab.
	switch (sortTypeList[mRankIndex]) {
			case SortType.SORT_BY_ATTACK:			
				petView.levelActive = false;
				petView.specialActive = true;
				petView.special = string.Empty+apet.getAttack();
				petView.addNumEffect = false;
				petView.addNumActive = false;
			break;
			case SortType.SORT_BY_ATTRIBUTE:				
				petView.addNumEffect = true;
			break;
		case SortType.SORT_BY_CURE:
			petView.levelActive = false;
			petView.specialActive = true;
			petView.special = string.Empty+apet.getRecover();
			petView.addNumEffect = false;
			petView.addNumActive = false;
			break;
			case SortType.SORT_BY_HP:
				petView.levelActive = false;	
				petView.specialActive = true;
				petView.special = string.Empty+apet.getHp();
				petView.addNumEffect = false;
				petView.addNumActive = false;
				break;
		case SortType.SORT_BY_ID:
			petView.addNumEffect = true;	
			break;
			case SortType.SORT_BY_GS:{
				petView.levelActive = false;	
				petView.specialActive = true;
				petView.special = string.Empty+apet.getGs();
				petView.addNumEffect = false;
				petView.addNumActive = false;
			}
			break;
		case SortType.SORT_BY_PREFERENCE:
			petView.addNumEffect = true;
			break;
		case SortType.SORT_BY_OVERLOAD:
			petView.addNumActive = false;petView.addNumEffect = false;
			petView.levelActive = false;
			petView.specialActive = true;
			petView.special = apet.teamOverload+"";
			break;
			
		case SortType.SORT_BY_LEVEL:
			petView.addNumActive = false;
			petView.addNumEffect = false;
			petView.levelActive = true;
			petView.specialActive = false;
			petView.Level = apet.level;
			break;
		case SortType.SORT_BY_SPEED:
			petView.addNumActive = false;
			petView.addNumEffect = false;
			petView.levelActive = false;
			petView.specialActive = true;
			petView.special = apet.speed+"";
			break;
		}
	}
	
	/**************/
	private IComparer getCompareWithSortType(SortType sType)
	{
		// Maps a sort type to a comparer for ArrayList.Sort on the material list; a type that is
		// not listed returns null.
		IComparer ret = null;
		switch (sType) {
		case SortType.SORT_BY_ATTRIBUTE:
			ret = new attributeComparer();
			break;
		case SortType.SORT_BY_PREFERENCE:
			ret = new preferenceComparer();
			break;
		case SortType.SORT_BY_ATTACK:
			ret = new attackComparer();
			break;
		case SortType.SORT_BY_HP:
			ret = new HPComparer();
			break;
		case SortType.SORT_BY_CURE:
			ret = new cureComparer();
			break;
		case SortType.SORT_BY_ID:
			ret = new idComparer();
			break;
		case SortType.SORT_BY_GS:
			ret = new gsComparer();
			break;
		case SortType.SORT_BY_OVERLOAD:
			ret = new overComparer();
			break;
		case SortType.SORT_BY_LEVEL:
			ret = new levelComparer();
			break;
		case SortType.SORT_BY_SPEED:
			ret = new speedComparer();
			break;
		}
		return ret;
	}
	
	public  void SetBoxType(BOX_TYPE type)
	{
		// Switches the box into a mode. It first rebuilds lstInTeamPetID from every normal and pvp
		// team. Then, per mode, it clears or keeps the selection, refreshes dic_Gray1Pets, and
		// forces a tab reload by pointing btn_Current at another button before calling a tab
		// handler. Modes that read aPetForSkill need it set beforehand.
		mBoxType = type;
		go_Bottom.SetActiveRecursively(false);
		lstInTeamPetID.Clear();
		foreach (var team in App.onApplicationLaunched.petController.myTeams)
		{
			if(team != null)
			{
				foreach (var item in team.team)
				{
					if(item != null)
					{
						lstInTeamPetID.Add(item.id);
					}
				}
			}
		}
		foreach (var team in App.onApplicationLaunched.petController.pvpTeam)
		{
			if(team != null)
			{
				foreach (var item in team.team)
				{
					if(item != null)
					{
						lstInTeamPetID.Add(item.id);
					}
				}
			}
		}
		switch (mBoxType) {
		
		case BOX_TYPE.SELL_TYPE:
			clearSelectPetView();
			updataGrayPetViews();
			go_Bottom.SetActiveRecursively(true);
			// btn_Material is set only so that OnBtnAll does not return early; the grid ends up on
			// the all tab.
			this.btn_Current = btn_Material;
			OnBtnAll();
			lab_Price.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1010);
			lab_Sell.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1011);
			break;
		case BOX_TYPE.TEAM_TYPE:
			// The other buttons stay disabled until a team choice is made;
			// selectScrollViewCellAndIndex enables them again.
			SQYUIController.uiCtrlInstance.bCanClickButtons = false;
			clearSelectPetView();
			this.btn_Current = btn_Pets;
			// Only the team being edited is dimmed, so pets from other teams can still be placed
			// here.
			updateGrayPetViews();
			OnBtnAll();
			break;
		case BOX_TYPE.LOOK_TYPE:
			clearSelectPetView();
			this.btn_Current = btn_All;
			OnBtnPets();
			break;
		case BOX_TYPE.MERGE_TYPE:
			// OnBtnAll returns early in both merge modes, so these modes go through OnBtnPets and
			// land on the pets tab.
			this.btn_Current = btn_All;
			clearSelectPetView();
			OnBtnPets();
			break;
		case BOX_TYPE.MERGE2_TYPE:
			updataGrayPetViews();
			// When part2Ctrl.bNeedClear is false, the earlier material picks are kept and only the
			// visible cells are refreshed.
			if(part2Ctrl.bNeedClear)
			{
				this.btn_Current = btn_All;
				clearSelectPetView();
				OnBtnPets();
			}
			else
			{
				this.petScrlList.UpdataCells();
			}
			go_Bottom.SetActiveRecursively(true);
			lab_Price.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1012);
			lab_Sell.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1013);
			FreshSellInformation();
			break;
			
		case BOX_TYPE.SKILL1_TYPE:
			clearSelectPetView();
			this.btn_Current = btn_All;
			// SKILL1_TYPE dims nothing, so any pet can be chosen as the one that learns a skill.
			dic_Gray1Pets.Clear();
			OnBtnPets();
			break;	
		case BOX_TYPE.SKILL2_TYPE:
			tempPetSkillNum.Clear();
			// Collects the needid of each skill that aPetForSkill already has. Books whose number
			// matches are dimmed and refused in the study step.
			for(int i=0;i<aPetForSkill.skills.Count;i++)
			{
				skill tempSkill = App.onApplicationLaunched.skillController.getSkill(aPetForSkill.skills[i].d);
				tempPetSkillNum.Add(tempSkill.needid);
			}
			clearSelectPetView();
			this.btn_Current = btn_All;
			go_Bottom.SetActiveRecursively(false);
			// OnBtnAll and OnBtnPets both return in SKILL2_TYPE, so the grid goes straight to the
			// skill book tab.
			OnBtnSkill();
			break;
		case BOX_TYPE.SKILL3_TYPE:
			clearSelectPetView();
			tempPetSkillNum.Clear();
			// Only the target's passive skill id is kept; setPetView then keeps bright only the
			// pets that carry the same passive skill.
			tempPetSkillNum.Add(aPetForSkill.pSkill.id);
			updataGrayPetViews();
			// btn_Skill is set so that OnBtnPets passes its guard and shows the pets tab.
			this.btn_Current = btn_Skill;
			go_Bottom.SetActiveRecursively(true);
			lab_Price.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1121);
			lab_Sell.text = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1120);
			OnBtnPets();
			break;
			
		case BOX_TYPE.EVOLUTION_TYPE:
			clearSelectPetView();
			this.btn_Current = btn_All;
			
			OnBtnPets();
			break;
		case BOX_TYPE.SUPER_EVO:
			clearSelectPetView();
			updataGrayPetViews();
			this.btn_Current = btn_All;			
			OnBtnPets();
			break;
		}
	}
	
	private void clearSelectPetView()
	{
		// Drops every pick and counter, then redraws the bottom labels so they show the empty
		// selection.
		selectSkillBookList.Clear();
		selectPetList.Clear();
		dic_SelectNumber.Clear();
		mSellPrice = 0;
		mSellCount = 0;
		FreshSellInformation();
	}
	
	public void reloadPetBox()
	{
		// Resets the scroll view, reloads every cell through the delegate and recomputes the
		// content height. FreshPetBoxNum is separate and must be called whenever the count
		// changes.
		Vector3 cpos = petScrlList.getCurrentPos();
		float cOffset = petScrlList.GetOffset();
		petScrlList.AllReset();
		petScrlList.reloadData();
		petScrlList.UpdateHeight(false);
	}
	
	//只对Pets 进行灰度化处理
	private void updateGrayPetViews()
	{
 
		// The normal team at mPetWillChangeTeam is read first and is replaced by the pvp team in
		// the pvp screen, so the index must be valid for myTeams in both cases.
		PetTeam pTeam = petCtrl.myTeams[part2Ctrl.mPetWillChangeTeam];
		if(SQYUIController.uiCtrlInstance.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
		{
			pTeam = petCtrl.pvpTeam[part2Ctrl.mPetWillChangeTeam];
		}
		dic_Gray1Pets.Clear();
		for(int i=0;i < pTeam.team.Count;i++)
		{
			if(pTeam.team[i]!=null)
			{
				Pet ptemp = null;
				// TryGetValue skips a pet that appears twice, because Dictionary.Add would throw
				// on a duplicate key.
				if(!dic_Gray1Pets.TryGetValue(pTeam.team[i].id,out ptemp))
				{
					dic_Gray1Pets.Add(pTeam.team[i].id,pTeam.team[i]);
				}
			}
		}
		
	}
	
	//对进队的四个队伍进行灰度
	private void updataGrayPetViews()
	{
		// Collects every pet from the first four normal teams and from all pvp teams, skipping
		// duplicates, so any pet in any team is dimmed; myTeams must hold at least four teams.
		dic_Gray1Pets.Clear();
		for(int j= 0;j<4;j++)
		{
			for(int i=0;i<petCtrl.myTeams[j].team.Count;i++)
			{
				if(petCtrl.myTeams[j].team[i]!=null)
				{
					Pet ptemp = null;
					if(!dic_Gray1Pets.TryGetValue(petCtrl.myTeams[j].team[i].id,out ptemp))
					{
						dic_Gray1Pets.Add(petCtrl.myTeams[j].team[i].id,petCtrl.myTeams[j].team[i]);
					}
				}
			}
		}
		for(int j=0;j<petCtrl.pvpTeam.Length;j++)
		{
			for(int i=0;i<petCtrl.pvpTeam[j].team.Count;i++)
			{
				if(petCtrl.pvpTeam[j].team[i]!=null)
				{
					Pet ptemp = null;
					if(!dic_Gray1Pets.TryGetValue(petCtrl.pvpTeam[j].team[i].id,out ptemp))
					{
						dic_Gray1Pets.Add(petCtrl.pvpTeam[j].team[i].id,petCtrl.pvpTeam[j].team[i]);
					}
				}
			}
		}
	}
	
	public string getRankTitle()
	{
		// Returns the caption for the active sort: the book sort on the skill tab, otherwise the
		// pet sort at mRankIndex. A value with no case yields an empty string.
		string strTitle = string.Empty;
		if(this.btn_Current == btn_Skill)
		{
			switch (bookSortTypeList[mRankIndexBook]) {
			case BookSortType.SORT_BY_ID:
				strTitle =StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1131);
				break;
			case BookSortType.SORT_BY_NUMBER:
				strTitle =StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1133);
				break;
			case BookSortType.SORT_BY_PREFERENCE:
				strTitle =StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1134);
				break;
			case BookSortType.SORT_BY_TYPE:
				strTitle =StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1132);
				break;
			}
		}
		else
		{
			switch (sortTypeList[mRankIndex]) {
			case SortType.SORT_BY_ATTACK:
				strTitle =StringsController.GetString(STRING_ID_Attack);
				break;
			case SortType.SORT_BY_ATTRIBUTE:
				strTitle =StringsController.GetString(STRING_ID_Attribute);
				break;
			case SortType.SORT_BY_CURE:
				strTitle = StringsController.GetString(STRING_ID_Cure);
				break;
			case SortType.SORT_BY_HP:
				strTitle = StringsController.GetString(STRING_ID_HP);
				break;
			case SortType.SORT_BY_ID:
				strTitle = StringsController.GetString(STRING_ID_Time);
				break;
			case SortType.SORT_BY_GS:
				strTitle = StringsController.GetString(STRING_ID_GS);
				break;
			case SortType.SORT_BY_PREFERENCE:
				strTitle = StringsController.GetString(STRING_ID_Preference);
				break;
			case SortType.SORT_BY_OVERLOAD:
				strTitle = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1291);
				break;
			case SortType.SORT_BY_LEVEL:
				strTitle = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1292);
				break;
			case SortType.SORT_BY_SPEED:
				strTitle = StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1293);
				break;
			}
		}
		
		return strTitle;
	}
	
	private void FreshSellInformation()
	{
		// Recomputes the bottom labels from the current picks. Merge shows cost and gained
		// experience against curMergePet, or nothing if it is null. Sell shows the summed price
		// and a count out of 10, skill learning blanks both, and skill upgrade shows a count out
		// of 10 with a price from the passive skill level and that count. Other modes leave the
		// labels as they are.
		if(mBoxType == BOX_TYPE.MERGE2_TYPE)
		{
			if(curMergePet!=null)
			{
				lab_PriceNum.text = PetData.eatMaterialCost(curMergePet,selectPetList.ToArray()) + "";
				lab_SellNum.text = PetData.eatMaterialExp(curMergePet,selectPetList.ToArray()) + "";
			}
		}
		else if(mBoxType == BOX_TYPE.SELL_TYPE )
		{
			int nPrice = PetData.getSellPriceWithPets(selectPetList.ToArray()) + PetData.getSellPriceWithSkillBook(selectSkillBookList.ToArray());
			int sellCount = selectPetList.Count + selectSkillBookList.Count;
			lab_PriceNum.text =  string.Empty + nPrice;
			lab_SellNum.text = string.Empty + sellCount + "/" + 10;
		}
		else if(mBoxType == BOX_TYPE.SKILL2_TYPE)
		{
			lab_PriceNum.text = string.Empty;
			lab_SellNum.text = string.Empty;
		}
		else if(mBoxType == BOX_TYPE.SKILL3_TYPE)
		{
			int sellCount = selectPetList.Count + selectSkillBookList.Count;
			lab_SellNum.text = "" + sellCount + "/" + 10;
			int nprice = PetData.getUpgradePriceWithPet(aPetForSkill.pSkill.level,sellCount);
			lab_PriceNum.text = string.Empty + nprice;	
		}
	}
	
	private void OnBtnSellOk()
	{
		// Confirms the selection; an empty selection only shows a notice. Otherwise an Adjust
		// event is tracked and merge hands the picks to part2Ctrl. Sell and upgrade show a warning
		// first when a pet of rarity 3 or more, or any book in a sale, is included. Confirming it
		// leads to showSellAlertView, whose own confirm sends the request.
		if(selectPetList.Count + selectSkillBookList.Count <=0)
		{
			string[] arrstr = {
				StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1056),
				StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1050)
			};
			TALVENOAlertView view = TALVENOAlertView.CreateAlertView(7,arrstr);
			view.myAlertViewBehaviour += AlertViewWithBehaviour;
			view.showView();
			return;
		}

		// isRare turns true at the first selected pet with rarity 3 or higher; for rarities 1, 4
		// and 2 the loop stops at the second pet.
		bool isRare = false;
		foreach (Pet iter in selectPetList)
		{
			if(iter.rarity >= 3)
			{
				isRare = true;
				break;
			}
		}

		com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent ("{ADJUST_EVENT_TOKEN}");
		com.adjust.sdk.Adjust.trackEvent (adjustEvent);

		if (mBoxType == BOX_TYPE.MERGE2_TYPE)
		{
			this.part2Ctrl.PetBoxViewWillDisappearPets(this.selectPetList);
		}
		else if(mBoxType == BOX_TYPE.SELL_TYPE )
		{
			// The rare warning uses a different message when books are also in the sale. It is
			// created with the value 1, which matches the branch in AlertViewWithBehaviour that
			// opens the sale summary.
			if(isRare)
			{
				string[] arrstr = null;
				if(selectSkillBookList.Count > 0)
				{
					arrstr = TALVENO.YEStrings(StringsController.LANG_TALVENO_PETBOX_STRING_1040,StringsController.LANG_TALVENO_PETBOX_STRING_1042,StringsController.LANG_TALVENO_PETBOX_STRING_1059).ToArray();
				}
				else
				{
					arrstr = TALVENO.YEStrings(StringsController.LANG_TALVENO_PETBOX_STRING_1060,StringsController.LANG_TALVENO_PETBOX_STRING_1042,StringsController.LANG_TALVENO_PETBOX_STRING_1059).ToArray();
				}
				TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1,arrstr);
				view.showView();
				view.myAlertViewBehaviour += AlertViewWithBehaviour;
			}
			else if(selectSkillBookList.Count > 0)
			{
				TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1,TALVENO.YEStrings(StringsController.LANG_TALVENO_PETBOX_STRING_1041,StringsController.LANG_TALVENO_PETBOX_STRING_1042));
				view.showView();
				view.myAlertViewBehaviour += AlertViewWithBehaviour;
			}
			else 
			{
				showSellAlertView();
			}
		}
		else if(mBoxType == BOX_TYPE.SKILL3_TYPE)
		{
			if(isRare)
			{
				TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1,TALVENO.YEStrings(StringsController.LANG_TALVENO_PETBOX_STRING_1126,StringsController.LANG_TALVENO_PETBOX_STRING_1050,StringsController.LANG_TALVENO_PETBOX_STRING_1059));
				view.showView();
				view.myAlertViewBehaviour += AlertViewWithBehaviour;
			}
			else 
			{
				showSellAlertView();
			}
		}
	}
	
	private void OnBtnSellCancel()
	{
		
		// Clears the picks in merge and sell modes and refreshes the cells so their numbers
		// disappear; sell also clears the books and the counters. In the other modes only the
		// labels are refreshed.
		if (mBoxType == BOX_TYPE.MERGE2_TYPE)
		{
			this.dic_SelectNumber.Clear();
			this.selectPetList.Clear();
			this.petScrlList.UpdataCells();
		}
		else if(mBoxType == BOX_TYPE.SELL_TYPE )
		{
			this.dic_SelectNumber.Clear();
			this.selectPetList.Clear();
			this.selectSkillBookList.Clear();
			this.petScrlList.UpdataCells();
			mSellPrice = 0;
			mSellCount = 0;
		}
		FreshSellInformation();
	}
	/**********************innerView Behaviour*************************************/
	private void OnBtnDesPet(SKILL_DES_TYPE sdType,TALVENOSkillDescriptionView sdView)
	{
		// After the preference toggle in a skill description, copies the book's new flag onto the
		// cell that opened it.
		if(sdType == SKILL_DES_TYPE.Preference)
		{
			if(tempBookView != null)
			{
				tempBookView.isPreference = tempSkillBook1.isPreference;
			}
		}
	}
	
	private void AlertViewWithBehaviour(MDAlertBehaviour ab,MDBaseAlertView alertView)
	{
		// Shared handler for every alert this controller opens, dispatched on alertTag. On OK: 1
		// opens the sale summary, 2 gathers pet ids then book ids and sends a sell or
		// passive-skill upgrade request, 4 sends the study request, 5 copies the book preference
		// back, and 20 opens the stone shop. Every OK except tag 5 hides the alert, and
		// VIEW_DID_HIDDEN destroys hidden alerts.
		int tag = alertView.alertTag;
		switch (ab) {
		case MDAlertBehaviour.CLICK_OK:
			
			if(tag == 1)
			{
				showSellAlertView();
			}
			else if(tag == 2)
			{
				List<int> arrSellFoods = new List<int>();
				
				for (int i = 0; i < selectPetList.Count; i++)
				{
					arrSellFoods.Add(selectPetList[i].id);
				}
				for (int i = 0; i < selectSkillBookList.Count; i++)
				{
					arrSellFoods.Add(selectSkillBookList[i].id);
				}
				
				if(arrSellFoods.Count > 0)
				{
					if(mBoxType == BOX_TYPE.SELL_TYPE)
					{
						// The response handler is registered before the request is sent so that
						// the reply reaches it; each handler unregisters itself when it runs.
						TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseSellPets);
						TALVENONetController.netCtrlInstance.RequestSellPet(arrSellFoods.ToArray());
					}
					else if(mBoxType == BOX_TYPE.SKILL3_TYPE)
					{
						TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseUpgradePSkill);
						App.onApplicationLaunched.petController.prepareUpgrade(aPetForSkill.id,arrSellFoods.ToArray(),2);														
					}
					// The connecting overlay stays up until ResponseSellPets or
					// ResponseUpgradePSkill hides it.
					Conntecting.ShowView(2036);
				}
			}
			else if(tag == 4)
			{
				TALVENONetController.netCtrlInstance.RegisterRespondMethod(this.ResponseStudySkill);
				TALVENONetController.netCtrlInstance.RequestStudySkill(this.aPetForSkill.id,this.tempSkillBook.id);
					
				Conntecting.ShowView(2036);
			}
			else if(tag == 5)
			{
				if(tempBookView!=null)
				{
					tempBookView.isPreference = tempSkillBook1.isPreference;
				}
			}
			else if(tag == 20)
			{
				GameObject.Destroy(alertView.gameObject);
				SQYUIController.uiCtrlInstance.ViewToStoneShop();
			}
			// Tag 5 is the skill description view, which stays open after OK.
			if(tag !=5)
			{
				alertView.hiddenView();
			}
			break;
		case MDAlertBehaviour.CLICK_CANCEL:
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			GameObject.Destroy(alertView.gameObject);
			break;
		case MDAlertBehaviour.VIEW_DID_SHOW:
			// Touch input is enabled again once an alert has finished showing.
			SQYUIController.CanTouch = true;
			break;
		}
	}
	
	private void OperatPetViewBehaviour(TALVENOPetOperatView opView,ESQYPetOperate eop,Pet apet)
	{
		// Handles the pet operate popup. Pet info and cancel close it, and the preference toggle
		// updates tempPetView's mark. Select hands the pet to part2Ctrl; for the merge popup (tag
		// 3) it first records the pet as curMergePet and sets the cell's blackState to 6.
		int opType = opView.mOpCode;
		switch (eop) {
		case ESQYPetOperate.CLICK_PET_INFO:
			opView.hiddenView();
			part2Ctrl.ShowPetInfoView(apet);
			break;
		case ESQYPetOperate.CLICK_PREF:
			tempPetView.IsPreference = apet.isPreference;
			break;
		case ESQYPetOperate.CLICK_CACEL:
			opView.hiddenView();
			break;
		case ESQYPetOperate.CLICK_SELECT:
			opView.hiddenView();
			if(opView.mOPViewTag == 2)
			{
				part2Ctrl.PetBoxViewWillDisappearWithPet(apet);
			}
			else if(opView.mOPViewTag == 3)
			{
				curMergePet = apet;
				tempPetView.blackState = 6;
				part2Ctrl.PetBoxViewWillDisappearWithPet(apet);
			}
			break;
		case ESQYPetOperate.VIEW_DID_HIDDEN:
			GameObject.Destroy(opView.gameObject);
			break;
		}	
	}
	
	
	/******************************/
	private void showSellAlertView()
	{
		// Opens the summary created with the value 2, which matches the branch in
		// AlertViewWithBehaviour that sends the request. Sell passes mode 0 with no pet; skill
		// upgrade passes 1 with aPetForSkill.
		TALVENOSellAlertView sAlertView = TALVENOSellAlertView.CreateView(2);
		if(mBoxType == BOX_TYPE.SELL_TYPE)
		{
			sAlertView.updateWithPetList(selectPetList,selectSkillBookList,0,null);
		}
		else if(mBoxType == BOX_TYPE.SKILL3_TYPE)
		{
			sAlertView.updateWithPetList(selectPetList,selectSkillBookList,1,aPetForSkill);
		}
		sAlertView.myAlertViewBehaviour += AlertViewWithBehaviour;
		sAlertView.showView ();
	}
	private void resetButtonHight()
	{
		// Clears the highlight on all four tab buttons before a tab handler highlights its own.
		btn_All.SelectHight = false;
		btn_Material.SelectHight = false;
		btn_Pets.SelectHight = false;
		btn_Skill.SelectHight = false;
	}
	
	#region ButtonEvent
	public void OnBtnAll()
	{	
		// Shows pets followed by books. It is ignored in skill learning, in both merge modes and
		// when the all tab is already current. Otherwise it highlights the tab and re-sorts with
		// the current pet sort, which also reloads the grid.
		if(mBoxType == BOX_TYPE.SKILL2_TYPE)
		{
			return;
		}
		if(mBoxType == BOX_TYPE.MERGE_TYPE)
		{
			return ;
		}
		if(mBoxType == BOX_TYPE.MERGE2_TYPE)
		{
			return ;
		}
		if(this.btn_Current == btn_All)
		{
			return ;
		}
		resetButtonHight();
		this.btn_Current = btn_All;
		btn_All.SelectHight = true; 
		ReRankPets(sortTypeList[mRankIndex]);
	}
	public void OnBtnPets()
	{
		// Shows only pets; it is ignored in skill learning and when the pets tab is already
		// current.
		if(mBoxType == BOX_TYPE.SKILL2_TYPE)
		{
			return;
		}
		if(this.btn_Current == btn_Pets)
		{
			return;
		}
		resetButtonHight();
		this.btn_Current = btn_Pets;
		btn_Pets.SelectHight = true;
		ReRankPets(sortTypeList[mRankIndex]);
	}
	public void OnBtnMaterial()
	{
		// Rebuilds arrPetMaterial from the owned pets of type 7 or 8 each time the tab opens, then
		// sorts and reloads. It is blocked in skill learning, evolution and merge-target modes.
		if(mBoxType == BOX_TYPE.SKILL2_TYPE || mBoxType == BOX_TYPE.EVOLUTION_TYPE || mBoxType == BOX_TYPE.MERGE_TYPE)
		{
			return;
		}
		if(this.btn_Current == btn_Material)
		{
			return;
		}
		resetButtonHight();
		this.btn_Current = btn_Material;
		btn_Material.SelectHight =true;
		arrPetMaterial.Clear();
		for (int i = 0; i < petCtrl.ownedPetsArray.Count; i++) {
			Pet apet = petCtrl.ownedPetsArray[i] as Pet;
			if(apet.type == 7 || apet.type == 8 )
			{
				arrPetMaterial.Add(apet);
			}
		}		
		ReRankPets(sortTypeList[mRankIndex]);
	}
	public void OnBtnSkill()
	{
		// Shows only skill books, sorted by the current book sort. It is blocked in merge,
		// evolution, team and skill-choice modes.
		if(mBoxType == BOX_TYPE.MERGE_TYPE|| mBoxType == BOX_TYPE.EVOLUTION_TYPE || mBoxType == BOX_TYPE.TEAM_TYPE  || mBoxType == BOX_TYPE.MERGE2_TYPE || mBoxType == BOX_TYPE.SKILL1_TYPE)
		{
			return;
		}
		if(this.btn_Current == btn_Skill)
		{
			return;
		}
		resetButtonHight();
		this.btn_Current = btn_Skill;
		btn_Skill.SelectHight = true;
		ReRankBook(this.bookSortTypeList[mRankIndexBook]);
	}
	
	private void ExtendPetBoxNumberViewBehaviour(int flag)
	{
		// Callback from the expand view; it reloads the grid and the count, since a larger box
		// adds empty slots.
		reloadPetBox();
		FreshPetBoxNum();
	}
	#endregion
	#region TALVENOScrollDelegate

	TALVENOScrollViewCell createScrollViewCell(TALVENOScrollView scrView,int identifier)
	{
		// Returns a cached cell of the given kind or makes a new one: 1 is a pet, 2 a book, 3 the
		// none cell and 4 the expand cell. The identifier is set only on newly made cells.
		TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(identifier);
		if(cell == null)
		{
			if(identifier == 1)
			{
				cell = TALVENOPetView.CreatePetView();
			}
			else if(identifier ==2)
			{
				cell = TALVENOBookView.CreateBookView();
			}
			else if(identifier == 3)
			{
				cell = TALVENONoneView.CreateNoneView();
			}
			else if(identifier == 4)
			{
				cell = TALVENOExtendView.CreateExtendView();
			}
			cell.identifier = identifier;
		}
		return cell;
	}
	
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
	{
		// Builds the cell for an index from the current tab. Owned items come first, then empty
		// pet cells up to mNumberOfCells, then the expand cell at mNumberOfCells. In team mode the
		// index is shifted down by one, so raw index 0 becomes the none cell that removes a team
		// member.
		TALVENOScrollViewCell cell = null;
		Pet ap = null;
		SkillBook sb = null;

		if(mBoxType == BOX_TYPE.TEAM_TYPE)
		{
			index = index - 1;
		}
		if(index == -1)
		{
			cell = createScrollViewCell(scrView,3);
		}
		else if(this.btn_Current == btn_All)
		{
			if(index < petCtrl.ownedPetsArray.Count)
			{
				cell = createScrollViewCell(scrView,1);
				ap = petCtrl.ownedPetsArray[index] as Pet;
			}
			else if(index >= petCtrl.ownedPetsArray.Count && index < petCtrl.ownedPetsArray.Count + petCtrl.ownedSkillBookArray.Count)
			{
				cell = createScrollViewCell(scrView,2);
				sb = (petCtrl.ownedSkillBookArray[index - petCtrl.ownedPetsArray.Count] as SkillBook);
			}
			else if(index < this.mNumberOfCells)
			{
				// Empty slot between the last owned item and the box capacity, drawn as a blank
				// pet cell.
				cell = createScrollViewCell(scrView,1);
			}
			else if(index == this.mNumberOfCells)
			{
				cell = createScrollViewCell(scrView,4);
			}
			
		}
		else if(this.btn_Current == btn_Pets)
		{		
			if(index < petCtrl.ownedPetsArray.Count)
			{
				cell = createScrollViewCell(scrView,1);
				ap = petCtrl.ownedPetsArray[index] as Pet;
			}
			else if(index < this.mNumberOfCells)
			{
				cell = createScrollViewCell(scrView,1);
			}
			else if(index == this.mNumberOfCells)
			{
				cell = createScrollViewCell(scrView,4);
			}
		}
		else if(this.btn_Current == btn_Material)
		{	
			
			if(index < arrPetMaterial.Count)
			{
				cell = createScrollViewCell(scrView,1);
				ap = arrPetMaterial[index] as Pet;
			}
			else if(index < this.mNumberOfCells)
			{
				cell = createScrollViewCell(scrView,1);
			}
			else if(index == this.mNumberOfCells)
			{
				cell = createScrollViewCell(scrView,4);
			}
			
		}
		else if(this.btn_Current == btn_Skill)
		{
			if(index < petCtrl.ownedSkillBookArray.Count)
			{
				cell = createScrollViewCell(scrView,2);
				sb = (petCtrl.ownedSkillBookArray[index] as SkillBook);
			}
			else if(index < this.mNumberOfCells)
			{
				// Empty slots on the book tab also use blank pet cells.
				cell = createScrollViewCell(scrView,1);
			}
			else if(index == this.mNumberOfCells)
			{
				cell = createScrollViewCell(scrView,4);
			}
			
		}

		if(cell.identifier == 1)
		{
			TALVENOPetView petV = (cell as TALVENOPetView);
			if(ap != null)
			{
				setPetView(petV,ap);
				// Help guide arrows attach to a fixed cell for each tutorial step; in team mode
				// the index has already been shifted.
				if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_PetBox_SelectPet && mBoxType == BOX_TYPE.TEAM_TYPE && index == 1)//此处index 为1
				{
					petV.showHelp();
				}
				else if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillMerge && mBoxType == BOX_TYPE.MERGE_TYPE && index == 0)
				{
					petV.showHelp();
				}				
				else if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillAddMerge && mBoxType == BOX_TYPE.MERGE2_TYPE && index == 2)
				{
					petV.showHelp();									
				}
				else if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillEvolution && mBoxType == BOX_TYPE.EVOLUTION_TYPE && index == 0)
				{
					petV.showHelp();																	
				}

			}
			else 
			{
				// Blank cell: a reused cell can still carry a previous pet's icon, stats and
				// selection number, so each of these is reset.
				petV.IconID = 0;
				petV.specialActive = false;
				petV.levelActive = false;
				petV.iconAlpha = 10;
				petV.blackState= 0;
				petV.IsPreference = false;
				petV.selectNumIndex = 0;
				petV.addNumEffect = false;
				petV.addNumActive = false;
				petV.InUsing = false;
			}

			// Shows the pet's position in the selection order, or 0 when it is not selected.
			if(ap != null)
			{
				int numIndex = 0;
				if(dic_SelectNumber.TryGetValue(ap.id,out numIndex))
				{
					petV.selectNumIndex = numIndex;
				}
				else 
				{
					petV.selectNumIndex = 0;
				}
			}
		}
		else if(cell.identifier == 2)
		{
			TALVENOBookView bookV = (cell as TALVENOBookView);
			if(bookV!=null && sb != null)
			{
				bookV.bookID =0;
				bookV.bookID = sb.number;
				bookV.bStarActive = false;
				int numIndex = 0;
				if(dic_SelectNumber.TryGetValue(sb.id,out numIndex))
				{
					bookV.selectNumber = numIndex;
				}
				else 
				{
					bookV.selectNumber = 0;
				}
				// Books matching a needid of aPetForSkill's skills get alpha 5. The SKILL2 tap
				// handler studies only books at alpha 10.
				if(tempPetSkillNum.Contains(sb.number))
				{
					bookV.IconAlpha = 5;
				}
				else
				{
					bookV.IconAlpha = 10;
				}
				bookV.bSkillNameActive = true;
				bookV.skillName = sb.name;
				bookV.skillType = sb.bookType;
				bookV.isPreference = sb.isPreference;
				TALVENO.Log("book Type ="+sb.bookType);
			}
		}
		else if(cell.identifier == 3)
		{
			//none
		}
		else if(cell.identifier == 4)
		{
			//add
		}
		return cell;
	}
	public  int NumberOfScrollCells()
	{
		// Counts the tab's items, adds empty slots while pets plus books are below ur_petBox, and
		// adds one in team mode for the none cell. It stores the result as mNumberOfCells and
		// returns one more for the expand cell. Example: 5 pets, 2 books, capacity 10, all tab: 7
		// + 3 = 10, so indexes 0-4 are pets, 5-6 books, 7-9 empty and 10 the expand cell, 11 cells
		// in all.
		int temp = 0;
		if(this.btn_Current == btn_All)
		{
			temp = this.petCtrl.ownedPetsArray.Count+ petCtrl.ownedSkillBookArray.Count;
		}
		else if(this.btn_Current == btn_Pets)
		{
			temp = this.petCtrl.ownedPetsArray.Count;
		}
		else if(this.btn_Current == btn_Material)
		{
			temp = arrPetMaterial.Count;
		}
		else if(this.btn_Current == btn_Skill)
		{
			temp = petCtrl.ownedSkillBookArray.Count;
		}
		// Empty slots depend on the total of pets and books, not on the tab's own count. The pets
		// tab with 5 pets, 2 books and capacity 10 therefore shows 5 pets and 3 empty slots.
		if (
			(petCtrl.ownedPetsArray.Count + petCtrl.ownedSkillBookArray.Count) < playerCtrl.ur_petBox)
		{
			temp += ( playerCtrl.ur_petBox - petCtrl.ownedPetsArray.Count - petCtrl.ownedSkillBookArray.Count);
		}
		if(mBoxType == BOX_TYPE.TEAM_TYPE)
		{
			temp ++;
		}
		this.mNumberOfCells = temp;
		return temp+1;
	}

	public void updataShowScrollViewCell (TALVENOScrollViewCell aCell, int index)
	{
		// Refreshes an existing cell in place: selection number and pet styling for pet cells,
		// selection number and label fields for book cells. getPetAndSkillBook takes the raw index
		// and shifts it itself; the local index is shifted afterwards only for the help check.
		TALVENONoneView noneView = aCell as TALVENONoneView;
		TALVENOPetView petView = aCell as TALVENOPetView;
		TALVENOBookView bookView = aCell as TALVENOBookView;
		
		Pet apet = null;
		SkillBook bookSk =null;	
		this.getPetAndSkillBook(index,ref apet,ref bookSk);
		if(mBoxType == BOX_TYPE.TEAM_TYPE)
		{
			index--;
		}
		if(petView !=null && apet!=null)
		{
			if(index == 2 && TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillAddMerge && mBoxType == BOX_TYPE.MERGE2_TYPE)
			{
				petView.showHelp();
			}
			int selectIndex = 0;
			if(dic_SelectNumber.TryGetValue(apet.id,out selectIndex))
			{
				petView.selectNumIndex = selectIndex;
			}
			else 
			{
				petView.selectNumIndex = 0;
			}

			if(apet !=null)
			{
				setPetView(petView,apet);
			}
		}
		if(bookView !=null && bookSk !=null)
		{
			int selectIndex = 0;
			if(dic_SelectNumber.TryGetValue(bookSk.id,out selectIndex))
			{
				bookView.selectNumber = selectIndex;
			}
			else 
			{
				bookView.selectNumber = 0;
			}
			bookView.bStarActive = false;
			bookView.bSkillNameActive = true;
			bookView.skillName = bookSk.name;
			bookView.skillType = bookSk.bookType;
			bookView.isPreference  = bookSk.isPreference;
		}
	}
	public void holdScrollViewCellAndIndex (TALVENOScrollViewCell aCell, int index)
	{
		// Long press: opens pet info for a pet, or the skill description for a book with tag 5 so
		// its preference can be toggled. The held book and cell are saved first so that toggle can
		// be written back.
		Pet apet = null;
		TALVENOPetView petView = null;
		SkillBook bookSk = null;
		this.getPetAndSkillBook(index,ref apet, ref bookSk);
		tempSkillBook1 = bookSk;
		tempBookView = aCell as TALVENOBookView;

		if (apet !=null)
		{
			part2Ctrl.ShowPetInfoView(apet);
		}
		
		if (bookSk != null)
		{
			TALVENOSkillDescriptionView sdView = TALVENOSkillDescriptionView.CreateSkillDesView();
			sdView.alertTag  = 5;
			sdView.UpdataUIWithSkillBook(bookSk,SKILL_DES_TYPE.Preference);
			sdView.myAlertViewBehaviour +=  AlertViewWithBehaviour;
			sdView.myOnBtnOperatPet += OnBtnDesPet;
			sdView.showView();	
		}
	}
	
	public  void selectScrollViewCellAndIndex (TALVENOScrollViewCell aCell, int index)
	{
		// Tap handler; what a tap means depends on mBoxType, and the expand cell is handled first
		// in every mode. Selection modes toggle the tapped id in a copy of dic_SelectNumber's
		// keys, add only while fewer than 10 are picked, and then renumber the picks 1 to n in
		// list order.
		if(aCell == null)
		{
			return;
		}
		Pet apet = null;
		SkillBook bookSk = null;
		TALVENOPetView petView = aCell as TALVENOPetView;
		TALVENOBookView bookView = aCell as TALVENOBookView;
		TALVENONoneView noneView = aCell as TALVENONoneView;

		tempBookView = bookView;
		
		if(aCell.identifier == 4)
		{
			// Expanding needs at least 5 stones. Otherwise an alert with the value 20 is shown,
			// and its OK opens the stone shop.
			if(App.onApplicationLaunched.playerController.ur_stone < 5)
			{
				TALVENOAlertView view = TALVENOAlertView.CreateAlertView(20,TALVENO.YEStrings(StringsController.LANG_TALVENO_PETBOX_STRING_1080,StringsController.LANG_TALVENO_PETBOX_STRING_1050,StringsController.LANG_TALVENO_PETBOX_STRING_1059));
				view.myAlertViewBehaviour += AlertViewWithBehaviour;
				view.showView();
			}
			else
			{
				TALVENOExtendPetBoxNumberView extend = TALVENOExtendPetBoxNumberView.CreateExtendView();
				extend.myExtendPetBoxNumberBehaviour += ExtendPetBoxNumberViewBehaviour;
				extend.ShowAlertView();
			}
			return ;
		}
		
		this.getPetAndSkillBook(index,ref apet,ref bookSk);
		tempSkillBook1 = bookSk;
		switch (mBoxType) {
		case BOX_TYPE.SELL_TYPE:
			
			// Pets and books share one key list, so the cap of 10 counts both. Picks A, B and C
			// numbered 1, 2 and 3 become A=1 and C=2 after B is tapped again.
			List<int> selectNumbers = new List<int>();
			foreach(int i in this.dic_SelectNumber.Keys)
			{
				selectNumbers.Add(i);
			}
			// Dimmed or preferred pets cannot be picked for sale.
			if(petView!=null && apet!=null&& petView.blackState ==0 && !apet.isPreference)
			{
				if(selectNumbers.Contains(apet.id))
				{
					selectPetList.Remove(apet);
					selectNumbers.Remove(apet.id);
				}
				else 
				{
					if(selectNumbers.Count < 10)
					{
						selectPetList.Add(apet);
						selectNumbers.Add(apet.id);
					}
				}
			}
			
			if (bookView != null && bookSk != null  && !bookSk.isPreference)
			{
				if(selectNumbers.Contains(bookSk.id))
				{
					selectSkillBookList.Remove(bookSk);
					selectNumbers.Remove(bookSk.id);
				}
				else 
				{
					if(selectNumbers.Count < 10)
					{
						this.selectSkillBookList.Add(bookSk);
						selectNumbers.Add(bookSk.id);
					}
				}
				
			}
			dic_SelectNumber.Clear();
			for(int i=0;i<selectNumbers.Count;i++)
			{
				dic_SelectNumber.Add(selectNumbers[i],(i+1));
			}
		
			petScrlList.UpdataCells();
			
			FreshSellInformation();
			break;
		case BOX_TYPE.LOOK_TYPE:
			// Viewing opens the operate popup for a pet (tag 1) or the description view for a
			// book; nothing gets selected.
			if (petView !=null && apet !=null)
			{
				tempPetView = petView;
				TALVENOPetOperatView opView = TALVENOPetOperatView.CreateOperatView(1);
				opView.transform.parent = this.transform;
				opView.transform.position = new Vector3(0,0,-25);
				opView.myOperatPetViewBehaviour += OperatPetViewBehaviour;
				opView.mOPViewTag = 1;
				opView.showView();
				opView.updateUIWithPet(apet);
				
			}
			if (bookSk != null)
			{
				TALVENOSkillDescriptionView sdView = TALVENOSkillDescriptionView.CreateSkillDesView();
				sdView.alertTag  = 5;
				sdView.UpdataUIWithSkillBook(bookSk,SKILL_DES_TYPE.Preference);
				sdView.myAlertViewBehaviour +=  AlertViewWithBehaviour;
				sdView.myOnBtnOperatPet += OnBtnDesPet;
				sdView.showView();	
			}
			
			break;
		case BOX_TYPE.EVOLUTION_TYPE:
			// Pets of type 7 or 8 and cells that setPetView gave mflag 5 are ignored. Other pets
			// open the operate popup with tag 2, whose select hands the pet to part2Ctrl.
			if(apet == null)
			{
				return;
			}
			if(apet.type == 7 || apet.type == 8)
			{
				return;
			}
			if(petView.mflag == 5)
			{
				return;
			}
			TALVENOPetOperatView opView2 = TALVENOPetOperatView.CreateOperatView(2);
			opView2.transform.parent = this.transform;
			opView2.transform.position = new Vector3(0,0,-25);
			opView2.myOperatPetViewBehaviour += OperatPetViewBehaviour;
			opView2.mOPViewTag = 2;
			opView2.showView();
			opView2.updateUIWithPet(apet);
			break;
		case BOX_TYPE.TEAM_TYPE:
			
			// Picks the team being edited from the pvp or normal teams. The none cell removes the
			// member at mPetTeamWillChangeIndex, and a bright pet cell tries setMember there. A
			// removal or a successful setMember closes the box and enables buttons again; a
			// refused setMember shows an alert.
			PetTeam pTeam = null;
			if(SQYUIController.uiCtrlInstance.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
			{
				if(part2Ctrl.mPetWillChangeTeam < petCtrl.pvpTeam.Length)
				{
					pTeam = petCtrl.pvpTeam[part2Ctrl.mPetWillChangeTeam];
				}
			}
			else 
			{
				if(part2Ctrl.mPetWillChangeTeam < 4)
				{
					pTeam = petCtrl.myTeams[part2Ctrl.mPetWillChangeTeam];
				}

			}
			if(noneView != null)
			{
				pTeam.rmMember(part2Ctrl.mPetTeamWillChangeIndex);
				SQYUIController.uiCtrlInstance.bCanClickButtons = true;
				part2Ctrl.PetBoxViewWillDisappear();
			}
			else if(petView!=null && apet !=null)
			{
				// Pets already in the edited team, and in pvp also pets of type 7 or 8, are dimmed
				// and cannot be placed.
				if(petView.blackState > 0)
				{
					return;
				}
				petView.blackState = 0;
				bool ret = pTeam.setMember(part2Ctrl.mPetTeamWillChangeIndex,apet);
				if(ret)
				{
					SQYUIController.uiCtrlInstance.bCanClickButtons = true;
					part2Ctrl.PetBoxViewWillDisappear();
				}
				else 
				{
					TALVENOAlertView alertView = TALVENOAlertView.CreateTitleAlertView(10,StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1067),StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1068),StringsController.GetString(StringsController.LANG_TALVENO_PETBOX_STRING_1050),null);
					alertView.myAlertViewBehaviour += AlertViewWithBehaviour;
					alertView.showView();
				}
				
			}
			break;
		case BOX_TYPE.MERGE_TYPE:
			// Choosing the merge target: pets of type 7 or 8 are ignored, and others open the
			// operate popup with tag 3, whose select sets curMergePet.
			if(apet != null)
			{
				if(apet.type == 7 || apet.type == 8)
				{
					return;
				}
				tempPetView = petView;
				
				TALVENOPetOperatView opView = TALVENOPetOperatView.CreateOperatView(2);
				opView.transform.parent = this.transform;
				opView.transform.position = new Vector3(0,0,-25);
				opView.myOperatPetViewBehaviour += OperatPetViewBehaviour;
				opView.mOPViewTag = 3;
				opView.showView();
				opView.updateUIWithPet(apet);
			}
			
			break;
		case BOX_TYPE.MERGE2_TYPE:
			// Material picks: the cell must hold a bright pet whose cell is not marked preferred;
			// the toggle and renumbering match sell mode.
			if(petView == null)
			{
				return;
			}
			if(apet == null)
			{
				return;
			}
			if(petView.blackState != 0)
			{
				return;
			}
			if(petView.IsPreference)
			{
				return;
			}
			List<int> selectNumbers2 = new List<int>();
			foreach(int i in this.dic_SelectNumber.Keys)
			{
				selectNumbers2.Add(i);
			}

			if(selectNumbers2.Contains(apet.id))
			{
				selectNumbers2.Remove(apet.id);
				selectPetList.Remove(apet);
			}
			else 
			{				
				if(selectNumbers2.Count < 10)
				{
					selectNumbers2.Add(apet.id);
					selectPetList.Add(apet);
				}
			}
			dic_SelectNumber.Clear();
			for(int i=0;i<selectNumbers2.Count;i++)
			{
				dic_SelectNumber.Add(selectNumbers2[i],(i+1));
			}

			// During the tutorial, the first material pick moves the guide on to the OK button.
			if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillAddMerge)
			{
				TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_PetBoxOKBtn;
				TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_PetBoxOKBtn,false,1f);
			}
			petScrlList.UpdataCells();
			FreshSellInformation();
			break;
		case BOX_TYPE.SKILL1_TYPE:
			// Records the chosen pet and the needid of each of its skills that resolves, then
			// hands the pet to part2Ctrl.
			if(apet != null)
			{
				aPetForSkill = apet;
				
				tempPetSkillNum.Clear();
				for(int i=0;i<apet.skills.Count;i++)
				{
					skill tempSkill = App.onApplicationLaunched.skillController.getSkill(apet.skills[i].d);
					if(tempSkill!= null)
					{
						tempPetSkillNum.Add(tempSkill.needid);
					}
				}
				
				part2Ctrl.PetBoxViewWillDisappearWithPet(apet);
			}
			else
			{
				TALVENO.LogWarning("aPet is null");
			}
			break;	
		case BOX_TYPE.SKILL2_TYPE:
			// A book that is missing, preferred, or dimmed because the pet already has that skill
			// cannot be studied, and a dimmed book shows an alert. A bright book is stored in
			// tempSkillBook and opens the study view with tag 4.
			if(bookSk == null)
			{
				return;
			}
			if(bookSk.isPreference)
			{
				return;
			}
			if(bookView != null && bookView.IconAlpha == 10)
			{						
				tempSkillBook = bookSk;
				TALVENOStudyBookView studyView = TALVENOStudyBookView.CreateStudyBookView();
				studyView.mSkillBookViewType = 2;
				studyView.UpdateUIWithSkillBook(bookSk);
				studyView.alertTag = 4;
				studyView.myAlertViewBehaviour += AlertViewWithBehaviour;
				studyView.showView();
			}
			else if(bookView != null)
			{
				TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(6,TALVENO.YEStrings(StringsController.LANG_TALVENO_PETBOX_STRING_1076,StringsController.LANG_TALVENO_PETBOX_STRING_1050));
				alertView.myAlertViewBehaviour += AlertViewWithBehaviour;
				alertView.showView();
				
			}
			break;
		case BOX_TYPE.SKILL3_TYPE:
			// Feeding pets into the passive skill upgrade uses the same checks and toggle as merge
			// material, except that preference is read from the pet rather than from the cell.
			if(petView == null)
			{
				return;
			}
			if(apet == null)
			{
				return;
			}
			if(petView.blackState != 0)
			{
				return;
			}
			if(apet.isPreference)
			{
				return;
			}
			List<int> selectNumbers3 = new List<int>();
			foreach(int i in this.dic_SelectNumber.Keys)
			{
				selectNumbers3.Add(i);
			}
			if(selectNumbers3.Contains(apet.id))
			{
				selectNumbers3.Remove(apet.id);
				this.selectPetList.Remove(apet);
			}
			else 
			{				
				if(selectNumbers3.Count < 10)
				{
					selectNumbers3.Add(apet.id);
					this.selectPetList.Add(apet);
				}
			}
			dic_SelectNumber.Clear();
			for(int i=0;i<selectNumbers3.Count;i++)
			{
				dic_SelectNumber.Add(selectNumbers3[i],(i+1));
			}
			petScrlList.UpdataCells();
			FreshSellInformation();
			break;
		case BOX_TYPE.SUPER_EVO:
			// Only cells with a nonzero blackState and a pet that is not preferred are added as
			// cost.
			if(petView !=null)
			{
				if(petView.blackState != 0)
				{
					if(apet!=null)
					{
						if(!apet.isPreference)
						{
							SuperEVOManager.Instance.view.AddCost(apet);
						}
					}
				}
			}
			break;		
		}
	}

	
	private void getPetAndSkillBook(int idx,ref Pet apet,ref SkillBook skBook)
	{
		// Resolves a raw grid index to the pet or book under it for the current tab, and leaves
		// both refs untouched for empty, expand or none cells. On the all tab books follow pets,
		// so with 5 pets index 6 gives ownedSkillBookArray[1].
		int index = idx;
		if(mBoxType == BOX_TYPE.TEAM_TYPE)
		{
			// This keeps the same team-mode shift as TALVENOScrollCellWithIndex, so the none cell at
			// raw index 0 resolves to no pet and no book.
			index = idx-1;
		}
		if(this.btn_Current == btn_All)
		{
			if(index >= 0 && index < petCtrl.ownedPetsArray.Count)
			{
				apet = petCtrl.ownedPetsArray[index] as Pet;
			}
			else if(index >= petCtrl.ownedPetsArray.Count && index < petCtrl.ownedPetsArray.Count + petCtrl.ownedSkillBookArray.Count )
			{
				skBook = petCtrl.ownedSkillBookArray[index-petCtrl.ownedPetsArray.Count] as SkillBook;
			}
			
		}
		else if(this.btn_Current == btn_Pets)
		{			
			if(index >= 0 && index < petCtrl.ownedPetsArray.Count)
			{
				apet = petCtrl.ownedPetsArray[index] as Pet;
			}
		}
		else if(this.btn_Current == btn_Material)
		{		
			if(index >=0 && index < arrPetMaterial.Count)
			{
				apet = arrPetMaterial[index] as Pet;
			}
			
		}
		else if(this.btn_Current == btn_Skill)
		{
			if(index >=0 && index < petCtrl.ownedSkillBookArray.Count)
			{
				skBook = petCtrl.ownedSkillBookArray[index] as SkillBook;
			}
		}
	}

	private void ResponseSellPets(object obj)
	{	
		// Handles the sell reply. On success it clears the picks and reloads the current tab by
		// pointing btn_Current at another button and calling the matching handler, which would
		// otherwise return early. It then refreshes the labels, the box count and the player info.
		// Server errors and exceptions show an alert.
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(this.ResponseSellPets);
		Conntecting.HiddenView();
		ExceptionResponse exResponse = obj as ExceptionResponse;
	
		if(exResponse == null)
		{	
			// Any reply that is not an ExceptionResponse is treated as a SellPetResponse.
			SellPetResponse response = obj as SellPetResponse;
			if(response.status != Response.ERROR)
			{	
				clearSelectPetView();
				if(this.btn_Current == btn_All)
				{
					this.btn_Current = btn_Material;
					this.OnBtnAll();
				}
				else if (this.btn_Current == btn_Pets)
				{
					this.btn_Current = btn_All;
					this.OnBtnPets();
				}
				else if (this.btn_Current == btn_Material)
				{
					this.btn_Current = btn_Pets;
					this.OnBtnMaterial();
				}
				else if(this.btn_Current == btn_Skill )
				{
					this.btn_Current = btn_Material;
					this.OnBtnSkill();
				}
				
				FreshSellInformation();
				FreshPetBoxNum();
				
				SQYUIPlayer.playerInstanse.freshPlayerInfo();
			 
			}
			else 
			{
				TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(13,TALVENO.YEStrings(response.errorCode,StringsController.LANG_TALVENO_PETBOX_STRING_1050));
				alert.myAlertViewBehaviour += AlertViewWithBehaviour;
				alert.showView();	
			}
		}
		else
		{
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(13,TALVENO.YEStrings(exResponse.exception,StringsController.LANG_TALVENO_PETBOX_STRING_1050));
			alert.myAlertViewBehaviour += AlertViewWithBehaviour;
			alert.showView();
		}
	}
	
	private void ResponseStudySkill(object obj)
	{
		// On success the box is closed through part2Ctrl, the skill merge animation plays, and
		// upgradAnimaIE keeps touch locked for 6.5 seconds.
		Conntecting.HiddenView();
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(this.ResponseStudySkill);
		SkillLearnResponse response = obj as SkillLearnResponse;
		ExceptionResponse exRes = obj as ExceptionResponse;
		if(response != null)
		{
			if(response.status != Response.ERROR)
			{
				part2Ctrl.PetBoxViewWillDisappearWithObject(true);
				
				float num = response.data.flag;
				// The animation type is floor(flag * 2 - 0.2): a flag of 0.5 gives 0, 1 gives 1
				// and 1.5 gives 2.
				int type = Mathf.FloorToInt(num * 2 -0.2f);
				TALVENOSkillMergeAnimation skillAnim = TALVENOSkillMergeAnimation.CreateSkillMerge();
				skillAnim.willAnimationWithSuccess(type,aPetForSkill.number);
				SQYUIController.CanTouch = false;
				SQYUIController.LockTouch = true;
				StartCoroutine(upgradAnimaIE());
			
			}else
			{
				TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(5,TALVENO.YEStrings(response.errorCode,StringsController.LANG_TALVENO_PETBOX_STRING_1050));
				alert.myAlertViewBehaviour += AlertViewWithBehaviour;
				alert.showView();
			}
		}
		else if(exRes!=null)
		{
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(5,TALVENO.YEStrings(exRes.exception,StringsController.LANG_TALVENO_PETBOX_STRING_1050));
			alert.myAlertViewBehaviour += AlertViewWithBehaviour;
			alert.showView();
		}		
	}
	private IEnumerator upgradAnimaIE()
	{
		// Waits for the animation, then unlocks touch and enables it again.
		yield return new WaitForSeconds(6.5f);
		SQYUIController.LockTouch = false;
		SQYUIController.CanTouch = true;		
	}
	private void ResponseUpgradePSkill(object obj)
	{
		// Same success path for a passive skill upgrade. It reads the flag from the first data
		// entry and converts it the same way, but does not lock touch.
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseUpgradePSkill);
		Conntecting.HiddenView();
		PetUpgradeResponse response = obj as PetUpgradeResponse;
		ExceptionResponse exRes = obj as ExceptionResponse;
		if(response!=null && response.status != Response.ERROR)
		{
			part2Ctrl.PetBoxViewWillDisappearWithObject(true);
			float num = response.data[0].flag;
			int type = Mathf.FloorToInt(num * 2 -0.2f);
			TALVENOSkillMergeAnimation skillAnim = TALVENOSkillMergeAnimation.CreateSkillMerge();
			skillAnim.willAnimationWithSuccess(type,aPetForSkill.number);
			
		}
		else if(response!=null)
		{
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1,TALVENO.YEStrings(response.errorCode,StringsController.LANG_TALVENO_PETBOX_STRING_1050));
			alert.myAlertViewBehaviour += AlertViewWithBehaviour;
			alert.showView();
		}
		else if(exRes!=null)
		{
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(3,TALVENO.YEStrings(exRes.exception,StringsController.LANG_TALVENO_PETBOX_STRING_1050));
			alert.myAlertViewBehaviour += AlertViewWithBehaviour;
			alert.showView();
		}
	}
	
	public static TALVENOPetBoxController CreatePetBox()
	{
		// Instantiates the pet box prefab by name and initializes it, or returns null when the
		// prefab cannot be loaded. Start later calls InitPetBoxView again, and bInitView makes
		// that call do nothing.
		UnityEngine.Object c = TALVENO.YEObject("TALVENOPetBoxController");
		if(c!=null)
		{
			GameObject go = GameObject.Instantiate(c) as GameObject;
			TALVENOPetBoxController boxCtrl = go.GetComponent<TALVENOPetBoxController>();
			boxCtrl.InitPetBoxView();
			return boxCtrl;	
		}
		return null;
	}
	#endregion

}
