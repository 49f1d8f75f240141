/*
 * Drives a PvP battle screen over a socket connection. sock_OnReceive reacts to each server
 * opcode: it answers login, matching and room joins with the next request, and wraps scene work
 * (room ID text, pet icons, round results) in m_Task objects on a locked queue that Update runs
 * one per frame. ReadServerPets builds the shared pet list and the two index lists. AttackButton
 * and HandleRouldResult later look pets up by pvp index in those lists. The button methods edit
 * per-element combo counters and attack-all toggles, which AttackButton packs into a UserAct for
 * the current round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SFS.Proto;

namespace PVP2
{
	using PetInfo = SFS.Proto.PetInfo;

	public class PvpManager2:MonoBehaviour
	{
		/// <summary>
		/// Set to this component in Start, so it holds whichever instance started last.
		/// </summary>
		public static PvpManager2 St_Self;
		
		/// <summary>
		/// Attack-all toggles, one per element, flipped by SwitchButton; when on, AttackButton sets
		/// maxPerHit to 1 for that element.
		/// </summary>
		private bool b_FireAttAll;
		private bool b_WaterAttAll;
		private bool b_LeafAttAll;
		private bool b_LightAttAll;
		private bool b_DarkAttAll;
		
		/// <summary>
		/// Per-element combo counts edited by AddButton, MinusButton, RandomButton and ResetButton;
		/// AttackButton multiplies a count by 100 to get atkAddition. MinusButton keeps each count
		/// at 0 or above.
		/// </summary>
		private int fireCombo;
		private int waterCombo;
		private int leafCombo;
		private int lightCombo;
		private int darkCombo;
		private int heartCombo;
		
		public EzPackedSprite sprite_FireAttAll;
		public EzPackedSprite sprite_WaterAttAll;
		public EzPackedSprite sprite_LeafAttAll;
		public EzPackedSprite sprite_LightAttAll;
		public EzPackedSprite sprite_DarkAttAll;
		
		public TextMesh text_FireCombo;
		public TextMesh text_WaterCombo;
		public TextMesh text_LeafCombo;
		public TextMesh text_LightCombo;
		public TextMesh text_DarkCombo;
		public TextMesh text_HeartCombo;
		
		public GameObject prefab_PetIcon;
		public GameObject go_MyPetStartPos;
		public GameObject go_EnemyPetStartPos;
		public GameObject prefab_Text;
		
		public TextMesh text_RoomID;
		
		private int i_RoomID;
		
		/// <summary>
		/// Horizontal spacing between pet icons: slot n sits at start position + 2.2 * n on x.
		/// </summary>
		private float petIconWidth=2.2f;
		/// <summary>
		/// Counts OP_G_ROUND_START messages; AttackButton refuses to send while it is below 1 and
		/// tags each UserAct with it.
		/// </summary>
		private int round;
		
		/// <summary>
		/// Holds the models of both teams; lookups by pvp index scan it in order and return the
		/// first match.
		/// </summary>
		private List<PetBattleModel> list_AllPets;
		/// <summary>
		/// pvp indices of our side, used by AttackButton to find the pets that add hits. The enemy
		/// list is filled but not read in this class.
		/// </summary>
		private List<int> list_OurPetsIndex;
		private List<int> list_EnemyPetsIndex;
		
		/// <summary>
		/// Projectile prefabs; HandleRouldResult picks one by the attacker's attribute, so the
		/// array needs at least 6 entries.
		/// </summary>
		public GameObject[] prefab_GuanDian;
		
		//debug
		private int targetIndex;
		
		#region 多线程调度
		/// <summary>
		/// Filled by SheduleTask and drained by Update, both under _queueLock, so enqueue and
		/// dequeue never overlap.
		/// </summary>
		Queue<m_Task> TaskQueue = new Queue<m_Task>();
		private object _queueLock = new object();
		#endregion
		
		#region 数据回传
		/// <summary>
		/// Kept in a field so the delegate registered with the event center stays referenced by
		/// this component.
		/// </summary>
		private NotifySocketDelegate nsd;
		private EventCenter _eventCenter;
		#endregion
		
		void Start ()
		{
			// Registers sock_OnReceive for BATTLE events on the TCP channel before the pet lists
			// exist, so any handler that touches them must run later.
			St_Self=this;
			nsd = new NotifySocketDelegate(sock_OnReceive);
			_eventCenter = onApplicationLaunched.eventCenter;	
			_eventCenter.registerEvent(DelegateType.TCP_DELEGATE, EventReceiver.BATTLE, nsd);	
			
			list_AllPets=new List<PetBattleModel>();
			list_OurPetsIndex=new List<int>();
			list_EnemyPetsIndex=new List<int>();
		}
		
		//<-----------------------------Updata--------------------------------------------------//
		void Update ()
		{	
			// Runs at most one queued task per frame, and runs it while still holding the lock. A
			// task that called SheduleTask would re-enter the lock on the same thread, which
			// Monitor allows, so it would not block.
			lock (_queueLock) 
			{
				if (TaskQueue.Count > 0)
				{
					TaskQueue.Dequeue()();
				}
			}
			
			// Only the first key in this chain that went down this frame sets targetIndex: 1 to 6
			// map to 1 to 6, 0 to 0, and Q, W, E, R, T, Y to 7 through 12.
			if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				targetIndex =1;	
			}
			else if(Input.GetKeyDown(KeyCode.Alpha2))
			{
				targetIndex =2;	
			}
			else if(Input.GetKeyDown(KeyCode.Alpha3))
			{
				targetIndex =3;	
			}
			else if(Input.GetKeyDown(KeyCode.Alpha4))
			{
				targetIndex =4;	
			}
			else if(Input.GetKeyDown(KeyCode.Alpha5))
			{
				targetIndex =5;	
			}
			else if(Input.GetKeyDown(KeyCode.Alpha6))
			{
				targetIndex =6;	
			}
			else if(Input.GetKeyDown(KeyCode.Alpha0))
			{
				targetIndex =0;	
			}
			else if(Input.GetKeyDown(KeyCode.Q))
			{
				targetIndex =7;	
			}
			else if(Input.GetKeyDown(KeyCode.W))
			{
				targetIndex =8;	
			}
			else if(Input.GetKeyDown(KeyCode.E))
			{
				targetIndex =9;	
			}
			else if(Input.GetKeyDown(KeyCode.R))
			{
				targetIndex =10;	
			}
			else if(Input.GetKeyDown(KeyCode.T))
			{
				targetIndex =11;	
			}
			else if(Input.GetKeyDown(KeyCode.Y))
			{
				targetIndex =12;	
			}
		}
		//--------------------------------------OnGUI---------------------------------------------//
		
		void OnGUI()
		{
			// Debug overlay: round, targetIndex and device MAC, drawn in black at y 0, 50 and 100.
			GUI.color=Color.black;
			GUI.Label(new Rect(0,0,200,100),"round:"+round);
			GUI.Label(new Rect(0,50,200,100), "targetIndex:"+targetIndex);
			GUI.Label(new Rect(0,100,200,100),"mac::"+DeviceInfo.MAC);
		}
		//<------------------------------Method-------------------------------------------------//
		

		void ReadServerPets(SFS.Proto.PvpTeam ourTeam,SFS.Proto.PvpTeam enemyTeam)
		{
			//the our leader
			PetInfo our_leader_;
			// Builds icons and models for both teams. Each side is laid out from its start
			// position: leader at slot 0, team pets at slots 1 and up, aid at slot 5. Each
			// pvpindex goes into that side's index list. A null team pet is skipped but keeps its
			// slot, so with i=2 missing, i=3 still lands at x + 8.8.
			our_leader_=ourTeam.leader;
			PetIcon our_leaderIcon= ((GameObject)(Instantiate(prefab_PetIcon))).GetComponent<PetIcon> ();
			our_leaderIcon.transform.position=go_MyPetStartPos.transform.position;
			our_leaderIcon.ID=our_leader_.id;
			our_leaderIcon.level= our_leader_.level;						
			
			list_AllPets.Add(new PetBattleModel(our_leader_,our_leaderIcon.gameObject));
			list_OurPetsIndex.Add(our_leader_.pvpindex);
			Debug.Log("OurPet leader`s number is "+our_leader_.id+" level is :"+our_leader_.level+" Index is :"+our_leader_.pvpindex);
			//our team
			List<PetInfo> ouritems =ourTeam.pets;			
			for(int i=0;i<ouritems.Count;i++)
			{
				PetInfo our_pet_ = ouritems[i];		                
                if(null !=our_pet_)
                {
					PetIcon petIcon_= ((GameObject)(Instantiate(prefab_PetIcon))).GetComponent<PetIcon> ();
					// Offset by (i+1) so the leader alone holds slot 0; with i=0 the icon sits 2.2
					// units right.
					petIcon_.transform.position=go_MyPetStartPos.transform.position+new Vector3(petIconWidth*(i+1),0,0);
					petIcon_.ID=our_pet_.id;
					petIcon_.level= our_pet_.level;
					
					list_AllPets.Add(new PetBattleModel(our_pet_, petIcon_.gameObject));		
					list_OurPetsIndex.Add(our_pet_.pvpindex);
					Debug.Log("OurPet Member No."+i+" `s number is "+our_pet_.id+" level is :"+our_pet_.level+" Index is :"+our_pet_.pvpindex);
				}
			}
			//our aid
			
			PetInfo our_aid_=ourTeam.aid;
			PetIcon _aidIcon= ((GameObject)(Instantiate(prefab_PetIcon))).GetComponent<PetIcon> ();
			// The aid always goes to slot 5 (11.0 units right), whatever the team size.
			_aidIcon.transform.position=go_MyPetStartPos.transform.position+new Vector3(petIconWidth*5,0,0);
			_aidIcon.ID=our_aid_.id;
			_aidIcon.level= our_aid_.level;
			
			list_AllPets.Add(new PetBattleModel(our_aid_,_aidIcon.gameObject));	
			list_OurPetsIndex.Add(our_aid_.pvpindex);
			Debug.Log("OurPet aid `s number is "+our_aid_.id+" level is :"+our_aid_.level+" Index is :"+our_aid_.pvpindex);
			
			
			
			//enemyteam
			our_leader_=enemyTeam.leader;
			PetIcon enemy_Icon= ((GameObject)(Instantiate(prefab_PetIcon))).GetComponent<PetIcon> ();
			enemy_Icon.transform.position=go_EnemyPetStartPos.transform.position;
			enemy_Icon.ID=our_leader_.id;
			enemy_Icon.level= our_leader_.level;						
			
			list_AllPets.Add(new PetBattleModel(our_leader_,enemy_Icon.gameObject));	
			list_EnemyPetsIndex.Add(our_leader_.pvpindex);
			Debug.Log("EnemyPet leader`s number is "+our_leader_.id+" level is :"+our_leader_.level+" Index is :"+our_leader_.pvpindex);
			//enemy team
			ouritems =enemyTeam.pets;			
			for(int j=0;j<ouritems.Count;j++)
			{
				PetInfo enemy_pet_ = ouritems[j];		                
                if(null !=enemy_pet_)
                {
					PetIcon enemyicon_= ((GameObject)(Instantiate(prefab_PetIcon))).GetComponent<PetIcon> ();
					enemyicon_.transform.position=go_EnemyPetStartPos.transform.position+new Vector3(petIconWidth*(j+1),0,0);
					enemyicon_.ID=enemy_pet_.id;
					enemyicon_.level= enemy_pet_.level;
					
					list_AllPets.Add(new PetBattleModel(enemy_pet_, enemyicon_.gameObject));		
					list_EnemyPetsIndex.Add(enemy_pet_.pvpindex);
					Debug.Log("EnemyPet Member No."+j+" `s number is "+enemy_pet_.id+" level is :"+enemy_pet_.level+" Index is :"+enemy_pet_.pvpindex);
				}
			}
			//enemy aid
			
			 our_aid_=enemyTeam.aid;
			 _aidIcon= ((GameObject)(Instantiate(prefab_PetIcon))).GetComponent<PetIcon> ();
			_aidIcon.transform.position=go_EnemyPetStartPos.transform.position+new Vector3(petIconWidth*5,0,0);
			_aidIcon.ID=our_aid_.id;
			_aidIcon.level= our_aid_.level;
			
			list_AllPets.Add(new PetBattleModel(our_aid_,_aidIcon.gameObject));	
			list_EnemyPetsIndex.Add(our_aid_.pvpindex);
			Debug.Log("EnemyPet aid `s number is "+our_aid_.id+" level is :"+our_aid_.level+" Index is :"+our_aid_.pvpindex);			
		}
		
		/// <summary>
		/// Dispatches one socket message by opcode and chains the PvP handshake: login return sends
		/// an auto-match request, the match broadcast sends the room join, and the join return
		/// sends our team. Opponent info builds pets, round start bumps round and round result
		/// replays events. Errors are only logged. Opcodes not listed are ignored.
		/// </summary>
		private void sock_OnReceive(MsgHead head, object obj)
		{	
			Debug.Log(" head opcode = " + head.opcode);
			SockReqFactory sr=SockReqFactory.getInstance();
			if(head.opcode ==8 )//OP_USER_LOGIN_RET
			{					
				// Sends request 112 with the payload from AutoMatchGenerate(1,1) once the login
				// return arrives.
				byte[] buffer= sr.instanceSockReq(112,sr.AutoMatchGenerate(1,1));
				onApplicationLaunched.networkEngine.sockEngine.Send(buffer,false);
				Debug.Log("OP_USER_LOGIN_RET is ok");
			}
			else if(head.opcode ==113 )//OP_AUTO_MATCH_RET
			{	
				Debug.Log("OP_AUTO_MATCH_RET is ok");
			}
			else if(head.opcode ==114 )//OP_AUTO_MATCH_BRO
			{					
				if(head.errcode == 0){
					MatchResult match = obj as MatchResult;
					
					//Room ID
					m_Task newTask_0=new m_Task(
					()=>{
							// Captures match from the handler, so the room ID is read when Update
							// runs the task, not when the message arrives.
							i_RoomID=(int)match.roomID;
							text_RoomID.text=""+i_RoomID;
						});
					SheduleTask(newTask_0);
					
					// Joins the matched room right away with the broadcast room ID, without
					// waiting for the queued label update.
					byte[] buffer= sr.instanceSockReq(33793,sr.RoomIDGenerate(match.roomID));
					onApplicationLaunched.networkEngine.sockEngine.Send(buffer,false);
					Debug.Log("Room ID is "+match.roomID);
					Debug.Log("OP_AUTO_MATCH_BRO is ok");
				}
				else{
					Debug.Log("OP_AUTO_MATCH_BRO error code ="+head.errcode);
				}
			}
			else if(head.opcode ==33794 )//OP_JOIN_ROOM_RET
			{			
				if(head.errcode == 0){
					
					// Leader info, the aim pet of the leader and the team members are all fetched
					// with argument 2 and sent with the player's id, name and level.
					PetInfo petInfo1 = onApplicationLaunched.petController.getLeaderInfo(2); 
					PetInfo petInfo2 = onApplicationLaunched.petController.getAimPetInfo(onApplicationLaunched.petController.getLeader(2));
					
					byte[] buffer= sr.instanceSockReq(8201,sr.TeamGenerate(								
						onApplicationLaunched.playerController.ur_id,
						onApplicationLaunched.playerController.ur_name,
						onApplicationLaunched.playerController.ur_level,
						petInfo2,
						petInfo1,
						onApplicationLaunched.petController.getTeamMember(2)
					)
					);
					onApplicationLaunched.networkEngine.sockEngine.Send(buffer,false);
					
					Debug.Log("OP_JOIN_ROOM_RET is ok");
				}
				else{
					Debug.Log("OP_JOIN_ROOM_RET is wrong = "+head.errcode);
				}
			}
			else if(head.opcode ==8208)	//OP_G_TEAM_INFO_RET
			{			
				if(head.errcode == 0){					
					Debug.Log("OP_G_TEAM_INFO_RET is ok");
				}
				else{
					Debug.Log(" OP_G_TEAM_INFO_RET is wrong = "+head.errcode);
				}
			}
			
			else if(head.opcode ==8193 )//OP_OPPONENT_INFO
			{			
				if(head.errcode == 0){
					
					PvpInfo pvpinfo= obj as PvpInfo;
					
					// Our side is whichever team's id equals the player id; if neither matches, no
					// pets are created.
					if(pvpinfo.team1.id==onApplicationLaunched.playerController.ur_id)
					{
						//service Create  the Pet
						m_Task newTask_0=new m_Task(
							()=>{
							ReadServerPets(pvpinfo.team1,pvpinfo.team2);
							});
						SheduleTask(newTask_0);
					}
					else if(pvpinfo.team2.id==onApplicationLaunched.playerController.ur_id)
					{
						//service Create  the Pet
						m_Task newTask_0=new m_Task(
							()=>{
							ReadServerPets(pvpinfo.team2,pvpinfo.team1);
							});
						SheduleTask(newTask_0);
					}
					
					Debug.Log("OP_OPPONENT_INFO is Ok " );
				}
				else{
					Debug.Log("OP_OPPONENT_INFO is wrong = "+head.errcode);
				}
			}
			else if(head.opcode ==8194 )//OP_FIGHT_START
			{			
				if(head.errcode == 0){
					
					
					Debug.Log("战斗开始");
				}
				else{
					Debug.Log("OP_FIGHT_START is wrong = "+head.errcode);
				}
			}
			else if(head.opcode ==8195 )//OP_G_ROUND_START
			{				
				if(head.errcode == 0){					
					Debug.Log("OP_G_ROUND_START !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
					// Incremented directly in the callback, not through the task queue.
					round++;
				}
				else{
					Debug.Log("OP_G_ROUND_START is wrong = "+head.errcode);
				}
			}
			else if (head.opcode == 8198)//OP_G_ROUND_RESULT
			{
				if(head.errcode == 0)
				{
					FightProcess fp= obj as FightProcess;
					Debug.Log ("OP_G_ROUND_RESULT !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
					Debug.Log(fp.events.Count);
					m_Task newTask_0=new m_Task(
						()=>{
							// Queued so the round result is replayed from Update with the
							// FightProcess object received here.
							HandleRouldResult(fp);
					});
					SheduleTask(newTask_0);
				}
				else
				{
					Debug.Log("OP_G_ROUND_RESULT is wrong = "+head.errcode);
				}
			}
			else if (head.opcode == 8199)//OP_G_ROUND_END
			{
				if(head.errcode == 0)
				{
				}
				else
				{
					Debug.Log("OP_G_ROUND_END is wrong = "+head.errcode);
				}
			}
			else if (head.opcode == 8200)//OP_G_FIGHT_END
			{
				if(head.errcode == 0)
				{
				}
				else
				{
					Debug.Log("OP_G_FIGHT_END is wrong = "+head.errcode);
				}
			}
			else if (head.opcode == 33799)//OP_LEAVE_ROOM
			{
				if(head.errcode == 0)
				{
				}
				else
				{
					Debug.Log("OP_LEAVE_ROOM is wrong = "+head.errcode);
				}
			}
		}
		
		
		/// <summary>
		/// Only adds to the queue under the shared lock; the task runs later from Update, in
		/// arrival order.
		/// </summary>
		private void SheduleTask(m_Task newTask)
		{
			lock (_queueLock)
			{
				TaskQueue.Enqueue(newTask);
			}
		}
		
		
		#region button
		/// <summary>
		/// Index 0 to 4 picks fire, water, leaf, light or dark; the toggle flips and the sprite
		/// plays animation 1 when on, 0 when off. Any other index does nothing.
		/// </summary>
		private void SwitchButton(int index)
		{
			switch(index){
			case 0:
				b_FireAttAll=!b_FireAttAll;
				if(b_FireAttAll)
				{
					sprite_FireAttAll.PlayAnim(1);
				}
				else
				{
					sprite_FireAttAll.PlayAnim(0);
				}
				break;
			case 1:
				b_WaterAttAll=!b_WaterAttAll;
				if(b_WaterAttAll)
				{
					sprite_WaterAttAll.PlayAnim(1);
				}
				else
				{
					sprite_WaterAttAll.PlayAnim(0);
				}
				break;
			case 2:
				b_LeafAttAll=!b_LeafAttAll;
				if(b_LeafAttAll)
				{
					sprite_LeafAttAll.PlayAnim(1);
				}
				else
				{
					sprite_LeafAttAll.PlayAnim(0);
				}
				break;
			case 3:
				b_LightAttAll=!b_LightAttAll;
				if(b_LightAttAll)
				{
					sprite_LightAttAll.PlayAnim(1);
				}
				else
				{
					sprite_LightAttAll.PlayAnim(0);
				}
				break;
			case 4:
				b_DarkAttAll=!b_DarkAttAll;
				if(b_DarkAttAll)
				{
					sprite_DarkAttAll.PlayAnim(1);
				}
				else
				{
					sprite_DarkAttAll.PlayAnim(0);
				}
				break;
			}
		}
		
		/// <summary>
		/// Adds one to the combo for index 0 to 5 (fire, water, leaf, light, dark, heart) and shows
		/// it; other indices do nothing.
		/// </summary>
		private void AddButton(int index)
		{
			switch(index){
			case 0:
				fireCombo++;
				text_FireCombo.text=""+fireCombo;
				break;
			case 1:
				waterCombo++;
				text_WaterCombo.text=""+waterCombo;
				break;
			case 2:
				leafCombo++;
				text_LeafCombo.text=""+leafCombo;
				break;
			case 3:
				lightCombo++;
				text_LightCombo.text=""+lightCombo;
				break;
			case 4:
				darkCombo++;
				text_DarkCombo.text=""+darkCombo;
				break;
			case 5:
				heartCombo++;
				text_HeartCombo.text=""+heartCombo;
				break;
			}
		}
		
		/// <summary>
		/// Lowers the chosen combo by one but never below 0: a count of 0 stays 0.
		/// </summary>
		private void MinusButton(int index)
		{
			switch(index){
			case 0:
				fireCombo--;
				if(fireCombo<0)
				{
					fireCombo=0;
				}
				text_FireCombo.text=""+fireCombo;
				break;
			case 1:
				waterCombo--;
				if(waterCombo<0)
				{
					waterCombo=0;
				}
				text_WaterCombo.text=""+waterCombo;
				break;
			case 2:
				leafCombo--;
				if(leafCombo<0)
				{
					leafCombo=0;
				}
				text_LeafCombo.text=""+leafCombo;
				break;
			case 3:
				lightCombo--;
				if(lightCombo<0)
				{
					lightCombo=0;
				}
				text_LightCombo.text=""+lightCombo;
				break;
			case 4:
				darkCombo--;
				if(darkCombo<0)
				{
					darkCombo=0;
				}
				text_DarkCombo.text=""+darkCombo;
				break;
			case 5:
				heartCombo--;
				if(heartCombo<0)
				{
					heartCombo=0;
				}
				text_HeartCombo.text=""+heartCombo;
				break;
			}
		}
		
		/// <summary>
		/// Random.Range with ints excludes the upper bound, so each combo becomes 0, 1, 2 or 3.
		/// </summary>
		private void RandomButton()
		{
			int high=4;
			int low=0;
			fireCombo=Random.Range(low,high);
			waterCombo=Random.Range(low,high);
			leafCombo=Random.Range(low,high);
			lightCombo=Random.Range(low,high);
			darkCombo=Random.Range(low,high);
			heartCombo=Random.Range(low,high);
			
			text_FireCombo.text=""+fireCombo;
			text_WaterCombo.text=""+waterCombo;
			text_LeafCombo.text=""+leafCombo;
			text_LightCombo.text=""+lightCombo;
			text_DarkCombo.text=""+darkCombo;
			text_HeartCombo.text=""+heartCombo;
		}
		
		/// <summary>
		/// Sets all six combos to 0 and refreshes each label.
		/// </summary>
		private void ResetButton()
		{
			fireCombo=0;
			waterCombo=0;
			leafCombo=0;
			lightCombo=0;
			darkCombo=0;
			heartCombo=0;
			
			text_FireCombo.text=""+fireCombo;
			text_WaterCombo.text=""+waterCombo;
			text_LeafCombo.text=""+leafCombo;
			text_LightCombo.text=""+lightCombo;
			text_DarkCombo.text=""+darkCombo;
			text_HeartCombo.text=""+heartCombo;
		}
		
		/// <summary>
		/// Builds a UserAct for the current round and target. For each element with a positive
		/// combo, every one of our pets with the matching attribute adds one HitAddition and shakes
		/// its icon. Example: fireCombo 2 with two fire pets adds two entries of atkAddition 200.
		/// Heart combo is not sent. The act is sent even when no entries were added.
		/// </summary>
		private void AttackButton()
		{
			if(round<1)
			{
				return;
			}
			Debug.Log("攻击");
			UserAct ua=new UserAct();
			ua.round=round;
			Debug.Log("this round :"+round);
			ua.target=targetIndex;
			
			if(fireCombo>0)
			{
				foreach (int item in list_OurPetsIndex)
				{
					PetBattleModel pbm=GetBattleModelUsePvpIndex(item);
					// Attribute codes match elements here: 1 fire, 2 water, 3 wood, 4 light, 5
					// dark.
					if(pbm.attribute==1)
					{
						HitAddition m_hitAdd=new HitAddition();
						m_hitAdd.atkAddition=fireCombo*100;
						m_hitAdd.element=ElementType.FIRE;
						if(b_FireAttAll)
						{
							m_hitAdd.maxPerHit=1;
						}
						else
						{
							m_hitAdd.maxPerHit=0;
						}
						ua.results.Add(m_hitAdd);
						
						// Shakes the icon for 0.5 s at strength 0.1 on each axis, passing its
						// current position as the last argument.
						MiniItween.Shake(pbm.go_Icon,new Vector3(0.1f,0.1f,0.1f),0.5f,MiniItween.EasingType.Normal,pbm.go_Icon.transform.position);
					}
				}
				
			}
			if(waterCombo>0)
			{
				foreach (int item in list_OurPetsIndex)
				{
					PetBattleModel pbm=GetBattleModelUsePvpIndex(item);
					if(pbm.attribute==2)
					{
						HitAddition m_hitAdd=new HitAddition();
						m_hitAdd.atkAddition=waterCombo*100;
						m_hitAdd.element=ElementType.WATER;
						if(b_WaterAttAll)
						{
							m_hitAdd.maxPerHit=1;
						}
						else
						{
							m_hitAdd.maxPerHit=0;
						}
						ua.results.Add(m_hitAdd);
						
						MiniItween.Shake(pbm.go_Icon,new Vector3(0.1f,0.1f,0.1f),0.5f,MiniItween.EasingType.Normal,pbm.go_Icon.transform.position);
					}
				}
				
			}
			if(leafCombo>0)
			{
				foreach (int item in list_OurPetsIndex)
				{
					PetBattleModel pbm=GetBattleModelUsePvpIndex(item);
					if(pbm.attribute==3)
					{
						HitAddition m_hitAdd=new HitAddition();
						m_hitAdd.atkAddition=leafCombo*100;
						m_hitAdd.element=ElementType.WOOD;
						if(b_LeafAttAll)
						{
							m_hitAdd.maxPerHit=1;
						}
						else
						{
							m_hitAdd.maxPerHit=0;
						}
						ua.results.Add(m_hitAdd);
						
						MiniItween.Shake(pbm.go_Icon,new Vector3(0.1f,0.1f,0.1f),0.5f,MiniItween.EasingType.Normal,pbm.go_Icon.transform.position);
					}
				}
				
			}
			if(lightCombo>0)
			{
				foreach (int item in list_OurPetsIndex)
				{
					PetBattleModel pbm=GetBattleModelUsePvpIndex(item);
					if(pbm.attribute==4)
					{
						HitAddition m_hitAdd=new HitAddition();
						m_hitAdd.atkAddition=lightCombo*100;
						m_hitAdd.element=ElementType.LIGHT;
						if(b_LightAttAll)
						{
							m_hitAdd.maxPerHit=1;
						}
						else
						{
							m_hitAdd.maxPerHit=0;
						}
						ua.results.Add(m_hitAdd);
						
						MiniItween.Shake(pbm.go_Icon,new Vector3(0.1f,0.1f,0.1f),0.5f,MiniItween.EasingType.Normal,pbm.go_Icon.transform.position);
					}
				}
				
			}
			if(darkCombo>0)
			{
				foreach (int item in list_OurPetsIndex)
				{
					PetBattleModel pbm=GetBattleModelUsePvpIndex(item);
					if(pbm.attribute==5)
					{
						HitAddition m_hitAdd=new HitAddition();
						m_hitAdd.atkAddition=darkCombo*100;
						m_hitAdd.element=ElementType.DARK;
						if(b_DarkAttAll)
						{
							m_hitAdd.maxPerHit=1;
						}
						else
						{
							m_hitAdd.maxPerHit=0;
						}
						ua.results.Add(m_hitAdd);
						
						MiniItween.Shake(pbm.go_Icon,new Vector3(0.1f,0.1f,0.1f),0.5f,MiniItween.EasingType.Normal,pbm.go_Icon.transform.position);
					}
				}
				
			}
			
			SockReqFactory sr=SockReqFactory.getInstance();
			byte[] buffer= sr.instanceSockReq(8197,ua);
			onApplicationLaunched.networkEngine.sockEngine.Send(buffer,false);		
		}
		
		/// <summary>
		/// Sends request 7 with the UserLoginGenerate payload; the reply, opcode 8, starts the
		/// chain in sock_OnReceive.
		/// </summary>
		private void LoginButton()
		{
			Debug.Log("登录");
			SockReqFactory sr=SockReqFactory.getInstance();
			byte[] buffer=sr.instanceSockReq(7,sr.UserLoginGenerate());
			onApplicationLaunched.networkEngine.sockEngine.Send(buffer,false);
		}
		
		#endregion
		
		//function
		private PetBattleModel GetBattleModelUsePvpIndex(int pvpIndex)
		{
			// Linear scan of list_AllPets for a matching i_Index; returns null when no pet has
			// that index.
			foreach (PetBattleModel item in list_AllPets)
			{
				if(pvpIndex==item.i_Index)
				{
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Replays a round in three passes over the same event list: every HP change first, then
		/// every attack, then every death. Deaths are handled after the projectiles are spawned,
		/// whatever order the events arrive in.
		/// </summary>
		private void HandleRouldResult(FightProcess fp)
		{
			foreach(PetEvent item in fp.events)
			{
				//血量变化
				if(item.@event==PetEventType.HP_CHANGE)
				{
					PetBattleModel pbm=GetBattleModelUsePvpIndex(item.petIndex);
					// The first parameter of an HP_CHANGE event is passed to SetHp as the pet's
					// HP.
					pbm.SetHp(item.@params[0]);
					Debug.Log("the pet index:"+pbm.i_Index+" now HP is  "+pbm.i_CurHp);
				}
			}
			
			foreach(PetEvent item in fp.events)
			{
				//进攻
				if(item.@event==PetEventType.ATTACK)
				{
					PetBattleModel pbm_Atker=GetBattleModelUsePvpIndex(item.petIndex);
					Debug.Log("pvp index:"+item.petIndex+" attack!!!!!!!!!!!!!!!!!!!!!!!!!!");
					// Starts at 1: params[0] is not read as a target; each later entry is a target
					// pvp index, so an attack hitting two pets spawns two projectiles.
					for(int i=1;i<item.@params.Count;i++)
					{
						
						Debug.Log("Hited the pet index:"+item.@params[i]);
						PetBattleModel pbm_Target=GetBattleModelUsePvpIndex(item.@params[i]);
						int type=0;
						// Projectile index by attacker attribute: 1→4, 2→2, 3→5, 4→1, 5→0; any
						// other attribute keeps 0.
						switch(pbm_Atker.attribute)
						{
							case 1:
							type=4;
							break;
							case 2:
							type=2;
							break;
							case 3:
							type=5;
							break;
							case 4:
							type=1;
							break;
							case 5:
							type=0;
							break;
						}
						
						// Spawned at the attacker's icon, one unit toward negative z, and moved to
						// the same offset from the target over 5 s.
						GameObject go=(GameObject)Instantiate(prefab_GuanDian[type],pbm_Atker.go_Icon.transform.position+Vector3.back,Quaternion.identity);
						MiniItween.MoveTo(go,pbm_Target.go_Icon.transform.position+Vector3.back,5.0f,MiniItween.EasingType.Normal,true);
						// Destroyed after 5 s, the same time the move takes.
						Destroy(go,5);
						
					}
				}
			}
			
			foreach(PetEvent item in fp.events)
			{
				if(item.@event==PetEventType.DIE)
				{
					Debug.Log(" pvpIndex: "+item.petIndex+" Die !!!!!!!!!!!!!!!!!!!!!");
					PetBattleModel pbm=GetBattleModelUsePvpIndex(item.petIndex);
					// Takes the dead pet's index out of our index list, so AttackButton no longer
					// adds hits for it; the model stays in list_AllPets.
					list_OurPetsIndex.Remove(pbm.i_Index);
					pbm.Die();
				}
			}
			
		}
	}
}
