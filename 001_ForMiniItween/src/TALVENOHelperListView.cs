/*
 * reloadHelperListViewWithPlayers stores the list and resets and reloads the scroll view. The view
 * then calls NumberOfScrollCells and TALVENOScrollCellWithIndex, recycling cells under identifier
 * 1. InitHelperListView is guarded so that Start and CreateHelperListView can both call it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Feeds a list of helper players into an TALVENOScrollView and passes taps and long presses on to
/// listeners.
/// </summary>
public class TALVENOHelperListView : MonoBehaviour , TALVENOScrollDelegate{
	
	public delegate void OnSelectAHelperWithPlayer (Player aPlayer);
	public delegate void OnHoldAHelperWithPlayer (Player aPlayer);
	
	public event OnSelectAHelperWithPlayer mySelectHelper;
	public event OnHoldAHelperWithPlayer myHoldHelper;
	
	[SerializeField]  TALVENOScrollView msHelperListView;
	
	
	private List<Player> listHelper;
	
	private bool bInitView = false;
	/// <summary>
	/// Idempotent: only the first call registers this object as the scroll view's delegate.
	/// </summary>
	private void InitHelperListView()
	{
		if(bInitView)
		{
			return;
		}
		bInitView = true;
		msHelperListView.csDelegate = this;
	}
	
	void Start () {
		InitHelperListView();
	}
	
	
	public void reloadHelperListViewWithPlayers(List<Player> lstPlayers)
	{
		listHelper = lstPlayers;

		// Scrolling is turned off while the tutorial is active.
		if (TALVENOHelpManager.self.needShowHelp())
		{
			msHelperListView.b_MoveEnable = false;
		} else {
			msHelperListView.b_MoveEnable = true;
		}	
		
		msHelperListView.AllReset();
		msHelperListView.reloadData();	
		msHelperListView.UpdateHeight(true);
	}
	
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
	{
		// New cells are tagged with identifier 1 so the scroll view can recycle them.
		TALVENOScrollViewCell aCell = scrView.getCacheCellsWithIdentifier(1);
		
		if (aCell == null)
		{
			aCell = SQYUIChoseHelper.CreateHelper();
			aCell.identifier = 1;
		}
	
		Player aPlayer = listHelper[index];
		SQYUIChoseHelper aHelper = aCell as SQYUIChoseHelper;
		
		aHelper.csHeadView.SexICON = aPlayer.race;
		
		aHelper.csHeadView.freshHeadViewWithFbID(aPlayer.id3);
		
		
		
		aHelper.csHeadView.headICON = aPlayer.icon;
		aHelper.csHeadView.vipICON = aPlayer.vip;
		aHelper.playerName = aPlayer.name;
		aHelper.petNum = aPlayer.assisPet.petNum;
		aHelper.petLevel = aPlayer.assisPet.level;
		aHelper.friendPoint = aPlayer.friendPoint + StringsController.GetString(1028);
		aHelper.isFriend = aPlayer.isFriend;

		// isFriend 1 shows the login time plus a suffix string, 3 shows one fixed string, and any
		// other value shows another. The time row is shown in every case.
		if(aPlayer.isFriend == 1)
		{
			aHelper.showLeftTime = true;
			aHelper.leftTime = aPlayer.loginTime +" "+ StringsController.GetString(1029);

		}
		else if (aPlayer.isFriend == 3)
		{
			aHelper.showLeftTime = true;
			aHelper.leftTime = StringsController.GetString(1252);
		} else {
			aHelper.showLeftTime = true;
			aHelper.leftTime = StringsController.GetString(1290);
		}
		// During these three tutorial steps, only the first row shows the help box.
		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Helper1 ||
			TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Part1Main2 ||
			TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons) {
			if (index == 0)
			{
				aHelper.showHelpBox();
			}
		}
		return aCell;
	}
	
	public int NumberOfScrollCells() 
	{
		// listHelper is set only by reloadHelperListViewWithPlayers, so the scroll view must not
		// query before a reload.
		return listHelper.Count;
	}
	
	public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell,int index)
	{
		if (mySelectHelper != null)
		{
			mySelectHelper(listHelper[index]);
		}
	}
	
	public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell,int index)
	{
		if (myHoldHelper != null)
		{
			myHoldHelper(listHelper[index]);
		}
	}
	
	public void updataShowScrollViewCell(TALVENOScrollViewCell aCell,int index)
	{
		
	}
	
	public static TALVENOHelperListView CreateHelperListView()
	{
		
		// Loads the prefab by name and returns null if it is not found.
		Object obj = TALVENO.YENotLanguageObj("TALVENOHelperListView");
				
		if(obj != null)
		{
			GameObject go = Instantiate(obj) as GameObject;
			TALVENOHelperListView hl = go.GetComponent<TALVENOHelperListView>();
			hl.InitHelperListView();
			return hl;	
		}
		
		return null;
	}
}
