/*
 * Shows the player's skill books as cells in a scrolling list. It does this by answering the
 * TALVENOScrollView delegate callbacks from SkillController's List_SkillInfo. Cells are reused
 * through the scroll view's cache by identifier, and each one is filled with the same rule whether
 * it is new or being refreshed: an entry whose show equals 2 appears as book 0 with its name
 * hidden. Selecting or holding any other entry opens a skill description popup, and the popup
 * destroys itself once it has been hidden. OnEnable refreshes the visible cells only after Start
 * has connected the delegate.
 */
using UnityEngine;

/// <summary>
/// Skill book gallery: feeds an TALVENOScrollView one TALVENOBookView cell per entry in SkillController's
/// List_SkillInfo.
/// </summary>
public class PetScrollView : MonoBehaviour, TALVENOScrollDelegate {
	
	/// <summary>
	/// Identifier given to every book cell created here; the cache lookup below asks for the
	/// literal 1, which is the same value.
	/// </summary>
	public const int iPetCellIdentifier = 1;
	
	public TALVENOScrollView scrView;
	public SQYUIController uiCtrl;
	// Use this for initialization
	public void Start () {
		uiCtrl = SQYUIController.uiCtrlInstance;
		// The delegate is assigned before reloadData so that the scroll view can reach this
		// object's cell count and cell callbacks.
		scrView.csDelegate = this;
		scrView.reloadData();
		scrView.UpdateHeight(true);
	}
	
	//**************TALVENOScroll Deleagate**************
	#region TALVENOScroll Deleagate
	
	//Required
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView sView, int index)
	{
		// Returns a cached cell for reuse, or null, in which case a fresh book view is created and
		// tagged.
		TALVENOScrollViewCell sCell = sView.getCacheCellsWithIdentifier(1);
		if(sCell==null)
		{
			sCell = TALVENOBookView.CreateBookView();
			sCell.identifier = iPetCellIdentifier;
		}
		
		//To Change view or some information with this Cell
		if(SkillController.getInstance().List_SkillInfo[index]!=null && sCell.identifier==iPetCellIdentifier)
		{
			TALVENOBookView aBookView = sCell as TALVENOBookView;
			
			if(aBookView!=null)
			{
				// show == 2 means the entry is drawn as book 0 with no name; any other value shows
				// its booknum and looks up the skill name.
				if(SkillController.getInstance().List_SkillInfo[index].show==2)
				{
					
					aBookView.bookID = 0;
					aBookView.bSkillNameActive = false;
				}
				else
				{
					aBookView.bookID = SkillController.getInstance().List_SkillInfo[index].booknum;
					aBookView.bSkillNameActive = true;
					aBookView.skillName = onApplicationLaunched.skillController.getSkill(SkillController.getInstance().List_SkillInfo[index].booknum).name;
				}
			}
		}	
		
		return sCell;
	}

	//Required
	public int NumberOfScrollCells()
	{
		// The row count is the length of List_SkillInfo, so every index passed to the other
		// callbacks lies in 0 to Count - 1.
		return SkillController.getInstance().List_SkillInfo.Count;
	}

	//if aCell has a Selectdelegate use it or use this method
	public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{
		// Entries with show == 2 open nothing when selected.
		if(SkillController.getInstance().List_SkillInfo[index].show != 2)
		{
			TALVENOSkillDescriptionView aDciDesView = TALVENOSkillDescriptionView.CreateSkillDesView();
			// Tag 100 is how AlertViewBehaviourEnd tells this popup apart when it handles a cancel
			// click.
			aDciDesView.alertTag = 100;
			aDciDesView.UpdataUIWithSkillID(SkillController.getInstance().List_SkillInfo[index].booknum, SKILL_DES_TYPE.NONE);
			aDciDesView.SetSkillNameColor(Color.yellow);
			// Hooking these events lets the popup be hidden on cancel and destroyed once its hide
			// has finished.
			aDciDesView.myAlertViewBehaviour += AlertViewBehaviourEnd;
			aDciDesView.myOnBtnOperatPet += OnBtnOperatWithType;
			aDciDesView.showView();
			Debug.Log("select cell = "+aCell.index+":"+index);
		}
	}

	/// <summary>
	/// Does the same as selecting a cell; only the log text differs.
	/// </summary>
	public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{
		if(SkillController.getInstance().List_SkillInfo[index].show != 2)
		{
			TALVENOSkillDescriptionView aDciDesView = TALVENOSkillDescriptionView.CreateSkillDesView();
			aDciDesView.alertTag = 100;
			aDciDesView.UpdataUIWithSkillID(SkillController.getInstance().List_SkillInfo[index].booknum, SKILL_DES_TYPE.NONE);
			aDciDesView.SetSkillNameColor(Color.yellow);
			aDciDesView.myAlertViewBehaviour += AlertViewBehaviourEnd;
			aDciDesView.myOnBtnOperatPet += OnBtnOperatWithType;
			aDciDesView.showView();
			Debug.Log("hold cell = "+aCell.index+":"+index);
		}
	}
	
	/// <summary>
	/// CLICK_CANCEL hides only views tagged 100, VIEW_DID_HIDDEN destroys any view that reports it,
	/// and CLICK_OK does nothing.
	/// </summary>
	void AlertViewBehaviourEnd(MDAlertBehaviour ab,MDBaseAlertView alertView)
	{
		int aTag = alertView.alertTag;
		switch (ab) {
		case MDAlertBehaviour.CLICK_OK:
			break;
		case MDAlertBehaviour.CLICK_CANCEL:
			if(aTag == 100)
			{
				alertView.hiddenView();
			}
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			GameObject.Destroy(alertView.gameObject);
			break;
		default:
			break;
		}
	}
	
	void OnBtnOperatWithType(SKILL_DES_TYPE sdType,TALVENOSkillDescriptionView sdView)
	{
		if(sdType == SKILL_DES_TYPE.Bid){
		}
	}
	
	/// <summary>
	/// Refresh path for a cell that is already shown; it must apply the same show==2 rule as
	/// TALVENOScrollCellWithIndex so reused cells look the same.
	/// </summary>
	public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
	{
		// Refreshes a cell that is already on screen, using the same show == 2 rule as when a cell
		// is first built.
		TALVENOBookView aBookView = aCell as TALVENOBookView;
		
		if(aBookView!=null)
		{
			if(SkillController.getInstance().List_SkillInfo[index].show == 2)
			{
				
				aBookView.bookID = 0;
				aBookView.bSkillNameActive = false;
			}
			else
			{
				aBookView.bookID = SkillController.getInstance().List_SkillInfo[index].booknum;
				aBookView.bSkillNameActive = true;
				aBookView.skillName = onApplicationLaunched.skillController.getSkill(SkillController.getInstance().List_SkillInfo[index].booknum).name;
			}
		}
		
		Debug.Log("will update a cell"+aCell.identifier+"=="+aCell.index);
		
	}	
	#endregion
	void OnEnable()
	{
		// In Unity, OnEnable runs before Start, so on first activation the delegate is still unset
		// and no refresh happens; later re-enables refresh the cells.
		if(scrView.csDelegate!=null)
		{
			scrView.UpdataCells();
			
		}
	}
}
