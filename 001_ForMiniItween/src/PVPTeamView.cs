/*
 * Builds a panel that shows one leaderboard entry's pet team. getInstance loads the prefab, stores
 * the entry and the title label, then calls init and show(0) in that order. init creates a
 * pet-information panel and puts a pet view into each of up to four slot objects. It takes the
 * pets from a clone of the player's first team when the entry type is MY, and otherwise converts
 * each pet in the entry's list. show puts the pet at a given index into the info panel and asks
 * ShowOne to generate its model. The static _fdteam holds the most recently created view: button
 * clicks go through it, and destory clears it.
 */
using System;


using UnityEngine;



public class PVPTeamView :MonoBehaviour
{
	
	private const int PET0 = 0;
	private const int PET1 = 1;
	private const int PET2 = 2;
	private const int PET3 = 3;
	
	
	[SerializeField]
	private GameObject go_Pet0;
	[SerializeField]
	private GameObject go_Pet1;
	[SerializeField]
	private GameObject go_Pet2;
	[SerializeField]
	private GameObject go_Pet3;
	
	private TALVENOPetInformation petInfoInstance;
	private GameObject Go_PetInfo;
	
	private FriendList OneFriend;
	
	private LeaderboardItem OneItem; 
	
	private PetTeam MyTeam;
	
	public MDSQYText petName;
	
	public static PVPTeamView _fdteam;
	

	/// <summary>
	/// Runs show on the static _fdteam rather than on this object, so _fdteam must already be set
	/// by getInstance.
	/// </summary>
	private void OnBtnClick(int index)
	{
		_fdteam.show(index);
	}
	
	/// <summary>
	/// An index past the end of the list is ignored. In the MY branch the index counts null team
	/// slots too, and a null slot shows nothing.
	/// </summary>
	private void show(int index)
	{
		if(OneItem.type == Leaderboard_Type.MY)
		{
			if(index < MyTeam.team.Count)
			{
				Pet p = MyTeam.team[index];
				if(p != null)
				{
					petInfoInstance.updateInfoWithPet(p);
					ShowOne.soInstance.GenerateEnemy(p.number);
				}
			}
		}
		else 
		{
			if(index < OneItem.p.Length)
			{
				SimplePetList s =  OneItem.p[index];
				Pet p = onApplicationLaunched.petController.convertToPet(s);
				if(p != null)
				{
					petInfoInstance.updateInfoWithPet(p);
					ShowOne.soInstance.GenerateEnemy(p.number);
				}
			}
			
		}
	}
	
	/// <summary>
	/// Both branches build the info panel in the same way. Its local position is first set to zero
	/// and then offset, so it ends at (0, 0, -1.588949).
	/// </summary>
	private void init()
	{
		//创建详细信息
		if(OneItem.type == Leaderboard_Type.MY)
		{
			petInfoInstance = TALVENOPetInformation.CreatePetInfo();
	        petInfoInstance.transform.position = Vector3.zero;
			petInfoInstance.gameObject.SetActiveRecursively(true);
	        petInfoInstance.ShowTeamInfo(true);
	        petInfoInstance.ShowBackBtn(false);
	        petInfoInstance.ShowBtnNext = false;
	        petInfoInstance.ActivateBuy = false;
	        petInfoInstance.pvp_lab_BackBtnName = petName;
	        Go_PetInfo = petInfoInstance.gameObject;
			Go_PetInfo.transform.localPosition = Vector3.zero;
			Go_PetInfo.transform.localPosition += new Vector3(0,0,-1.588949f);
			
			//创建我的队伍
			MyTeam = (PetTeam)(onApplicationLaunched.petController.myTeams[0].Clone()); 
			createMyTeam();
		}
		else
		{
			//深度克隆几次防止项目停了过后数据修改，导致异常，
			MyTeam = (PetTeam)(onApplicationLaunched.petController.myTeams[0].Clone()); 
			petInfoInstance = TALVENOPetInformation.CreatePetInfo();
	        petInfoInstance.transform.position = Vector3.zero;
			petInfoInstance.gameObject.SetActiveRecursively(true);
	        petInfoInstance.ShowTeamInfo(true);
	        petInfoInstance.ShowBackBtn(false);
	        petInfoInstance.ShowBtnNext = false;
	        petInfoInstance.ActivateBuy = false;
	        petInfoInstance.pvp_lab_BackBtnName = petName;
	        Go_PetInfo = petInfoInstance.gameObject;
			Go_PetInfo.transform.localPosition = Vector3.zero;
			Go_PetInfo.transform.localPosition += new Vector3(0,0,-1.588949f);
			
			createFriendTeam();
		}
		
	}
	
	private void createMyTeam()
	{
		int Icon = 0;//图标的初始话
		// Icon advances only for non-null pets, so the views are packed into the slots. For
		// example, team [A, null, B] puts A in slot 0 and B in slot 1.
		foreach(Pet oneItem in MyTeam.team)
		{
			if(oneItem != null)
			{
				//创建我的的houyouinaiRong 
				TALVENOPetView view =  TALVENOPetView.CreatePetView();
				
				view.gameObject.transform.parent = getPosition(Icon);
				
				view.gameObject.transform.localPosition = Vector3.zero;

				view.gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
				
				view.bActive = true;
				
				view.blackState = 0;
				
				// The badge number is the sum of the four additional stats, for example 2 + 0 + 3
				// + 1 gives 4.
				view.AddNum = oneItem.additionalAtt + oneItem.additionalCure + oneItem.additionalHP + oneItem.additionalSpeed;
						
				view.IconID = oneItem.number;
				
				view.Level = oneItem.level;	
				
				view.levelActive = true;
				Icon++;
			}
		}
	}
	
	private void createFriendTeam()
	{
		int Icon = 0;//图标的初始话
		// Every entry gets a view with no null check on the converted pet. A fifth entry gets a
		// null parent from getPosition, so it is placed at the scene root.
		foreach(SimplePetList friend in OneItem.p)
		{
			Pet oneItem = onApplicationLaunched.petController.convertToPet(friend);
			//创建我的的houyouinaiRong 
			TALVENOPetView view =  TALVENOPetView.CreatePetView();
				
			view.gameObject.transform.parent = getPosition(Icon);
			
			view.gameObject.transform.localPosition = Vector3.zero;

			view.gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			
			view.bActive = true;
			
			view.blackState = 0;
			
			view.AddNum = oneItem.additionalAtt + oneItem.additionalCure + oneItem.additionalHP + oneItem.additionalSpeed;
					
			view.IconID = oneItem.number;
			
			view.Level = oneItem.level;	
			
			view.levelActive = true;
			Icon++;
		}
	}
	
	/// <summary>
	/// Maps indexes 0 to 3 to the four slot transforms. Any other index returns null.
	/// </summary>
	private Transform getPosition(int index)
	{
		Transform position = null;
		if(index < 4 && index >= 0)
		{
			switch(index)
			{
				case PET0: position = go_Pet0.transform;break;
				case PET1: position = go_Pet1.transform;break;
				case PET2: position = go_Pet2.transform;break;
				case PET3: position = go_Pet3.transform;break;
			}
		}
		return  position;
	}
	
	
	/// <summary>
	/// Does nothing if init never ran. It clears _fdteam whichever instance that field currently
	/// holds.
	/// </summary>
	public void destory()
	{
		
		if(petInfoInstance != null)
		{
		    petInfoInstance.HiddenPetInfoView();
		    ShowOne.soInstance.DeleteShowOne();
		    GameObject.Destroy(this.gameObject);
			_fdteam = null;
		}
	}
	
	
	/// <summary>
	/// Both fields must be set before init, because init reads OneItem and petName. show(0) needs
	/// the petInfoInstance that init creates.
	/// </summary>
	public static PVPTeamView getInstance(LeaderboardItem item, MDSQYText titlepetname)
	{
	    GameObject go = Instantiate(PrefabLoader.getPrefab("Pack/XQ/PVPTeamList", LoadType.GAMEOBJECT)) as GameObject;
		PVPTeamView view = go.GetComponent<PVPTeamView>() as PVPTeamView;
		view.petName = titlepetname;
		view.OneItem = item;
		view.init();
		view.show(0);
		_fdteam = view;
		return view;
	}
}
