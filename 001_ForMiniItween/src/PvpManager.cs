/*
 * A Unity component that turns battle messages into scene changes. Init creates the MessageLoop
 * and TechBattle, then either reloads a saved, interrupted battle or starts a new PvE or PvP one.
 * Each frame Update takes one message off the loop and stores or applies it: team data, the
 * pending wave, skill rounds, match end and revive. MyUpdate then acts on that stored state. It
 * ends the match, spawns the next wave once the field is empty and drops are done, or applies a
 * queued skill round. Most shared state lives on Manager.St_Self and StageManager.Instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using com.adjust.sdk;


public class PvpManager : MonoBehaviour {
	
	public TechBattle techBattle;
	
	public MessageLoop loop;
	
	/// <summary>
	/// Set when a MATCHEND message arrives and cleared once CheckEnemyTeamInfo calls Win or Lose;
	/// while it is set, no new wave is spawned.
	/// </summary>
	MatchEnd myMatchEnd;

	public int i_AverageRecover
	{
		get
		{
			return myPetTeam.getAvgRecovery();
		}
	}

	PetTeam myPetTeam;
	
	List<Pet> list_OurTeam = new List<Pet>();
	
	List<EnemyInfo> list_EnemyInfo = new List<EnemyInfo>();
	
	/// <summary>
	/// Pending enemy wave; OnRecieveEnemyTeamInfo keeps only the first one, and CheckEnemyTeamInfo
	/// nulls it once the wave is spawned.
	/// </summary>
	public RoundBegin nextRB;
	
	/// <summary>
	/// CheckReadyToGo requires this flag and b_EnemyTeamOK only while the manager is in the Ready
	/// state.
	/// </summary>
	bool b_OurTeamOk = false;
	
	[NonSerialized]
	public bool b_EnemyTeamOK = false;
	
	/// <summary>
	/// One-shot request, consumed and cleared by MyUpdate on the next frame it is seen.
	/// </summary>
	bool b_NeedCheckSkillRound = false;
	
	public OurPetInfomation[] myOurPetInfomation;

	/// <summary>
	/// Set on resume so the first wave after reload spawns without waiting for
	/// StageManager.b_CanGeneratePets; it is cleared after that one use.
	/// </summary>
	[NonSerialized]
	public bool b_CanDirectGenerate;

	public void Init()
	{
		// Update dequeues from loop every frame, so Init must run before the first Update.
		loop = new MessageLoop ();
		techBattle = new TechBattle();
		GooglePlusAccountManager.doSendPangeaEvent (GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_BATTLE, null, null);
		AdjustEvent aEvent = new AdjustEvent ("ADJUST_EVENT_TOKEN");
		Adjust.trackEvent(aEvent);
			TALVENODataManager dm = TALVENODataManager.getInstance();
		// Resume path: restores stage, pets, pearls, enemy positions and cube weights from the
		// saved battle data.
		if (GameUtils.isBattleNeedRecovery()) {

			Debug.Log ("techBattle interrupt");
			BattleData battleData = BattleDataController.loadBattleData ();

			techBattle.reload (battleData, ref loop);
			// the floor and helper that the result is reported for (willCompleteDungeons)
			dm.mSubDungones = battleData.getSubDungeons();
			dm.curFriendHelper = battleData.assistant;

			Manager.St_Self.i_PriviousPearList = battleData.pearlList;
			StageManager.defaultStageIndex = StageManager.getCityType (battleData);
			// Stage index is capped at 15; for example, a city type of 17 becomes 15.
			if (StageManager.defaultStageIndex >= 16) {
				StageManager.defaultStageIndex = 15;
			}
			StageManager.myStageData = battleData.stage;
			myOurPetInfomation = battleData.myOurPetInfomation;
			BanBattle.myEnemyPetInfomation = battleData.myEnemyPetInfomation;
			BanEnemyPos.Instance.Load (battleData.banEnemyPos);
			b_CanDirectGenerate = true;
			BanPearlCount.Instance.ReadData();

			Manager.St_Self.CubeWeight = battleData.cubeWeight;

			// Restarts the halt countdown from the saved elapsed and maximum times.
			if(battleData.inHalt)
				Manager.St_Self.StartCoroutine(Manager.St_Self.ResumeHalt(battleData.lastTime, battleData.maxTime));
		} else {
			Debug.Log ("techBattle not interrupt");
			// g_B_UseBall selects the PvE initialisation from dungeon data; otherwise PvP
			// initialisation uses the stored PvP battle data.
			if (BanBattle.g_B_UseBall) {
				techBattle.Init (new PveTechBattleInitData (dm.curBattleResp, dm.mSubDungones, dm.mPetTeamIndex, dm.curFriendHelper.isFriend, dm.mHelperPet, loop));
			} else {
				techBattle.Init (new PvpTechBattleInitData (PVPDataManager.PVPBattleData, 5, loop));
			}
			BanPearlCount.Instance.Init();
			if(dm != null && dm.mDungones != null) {
				// stageType is 1-based, so stageType 1 gives index 0; the same cap of 15 applies.
				StageManager.defaultStageIndex = dm.mDungones.stageType - 1;
				if (StageManager.defaultStageIndex >= 16) {
					StageManager.defaultStageIndex = 15;
				}
				// Six entries are read, so at least six are required. The order maps setting
				// 0..5 to weight slots 3,4,2,5,1,0.
				if(dm.mDungones.setting != null && dm.mDungones.setting.Length >= 6) {
					Manager.St_Self.CubeWeight[3] = dm.mDungones.setting[0];
					Manager.St_Self.CubeWeight[4] = dm.mDungones.setting[1];
					Manager.St_Self.CubeWeight[2] = dm.mDungones.setting[2];
					Manager.St_Self.CubeWeight[5] = dm.mDungones.setting[3];
					Manager.St_Self.CubeWeight[1] = dm.mDungones.setting[4];
					Manager.St_Self.CubeWeight[0] = dm.mDungones.setting[5];
				}
			}
		}
	}
	
	/// <summary>
	/// Acts as a queue, not a single value: get returns the oldest entry or null, set appends
	/// non-null values, and setting null clears every entry.
	/// </summary>
	public KeepFighting curKeepFighting
	{
		get
		{
			if (_list_KeepFighting.Count > 0)
			{
				return _list_KeepFighting[0];
			}
			else
			{
				return null;
			}
		}
		set
		{
			if (value == null)
			{
				_list_KeepFighting.Clear();
			}
			else
			{
				_list_KeepFighting.Add(value);
			}
		}
	}
	
	/// <summary>
	/// Newest queued entry; the List indexer throws if the queue is empty, so callers check
	/// curKeepFighting first.
	/// </summary>
	public KeepFighting lastKeepFighting
	{
		get
		{
			return _list_KeepFighting[_list_KeepFighting.Count - 1];
		}
	}
	
	List<KeepFighting> _list_KeepFighting = new List<KeepFighting>();
	
	/// <summary>
	/// Enqueues a winning MatchEnd and calls Update at once, so one message is dequeued and
	/// MyUpdate runs in this call instead of the next frame.
	/// </summary>
	public void skipEndBattleWithWin()
	{
		MatchEnd _me = new MatchEnd ();
		_me.isWin = true; 
		loop.Enqueue (_me);
		Update ();
	}

	void Update () 
	{
		// Only one message is handled per frame; null means the loop is empty, and only MyUpdate
		// runs.
		BaseParameter aBP = loop.Dequeue ();
		
		if (aBP != null)
		{
			GeneralDebugger.ConsoleWrite(aBP.dump());
			if (aBP.Op == Operation.KEEPFIGHTING)
			{
				KeepFighting aKF = aBP as KeepFighting;
				ReciveSkillRound(aKF);
			}
			else if (aBP.Op == Operation.ROUNDBEGIN)
			{
				RoundBegin aRB = aBP as RoundBegin;
				OnRecieveEnemyTeamInfo(aRB);
			}

			else if (aBP.Op == Operation.MATCHBEGIN)
			{
				MatchBegin  aMB = aBP as MatchBegin;
				OnRevieveOurTeamInfo(aMB);
			}
			else if (aBP.Op == Operation.ACTIONPARAMETER)
			{
				ActionParameter aAP = aBP as ActionParameter;
				HandleResult (aAP);
			}
			else if (aBP.Op == Operation.MATCHEND)
			{
				MatchEnd aME = aBP as MatchEnd;
				if (aME.isWin)
				{
					Manager.St_Self.b_HasWin = true;
				}
				// Kept so that CheckEnemyTeamInfo can finish the match once the field and drops
				// allow it.
				myMatchEnd = aME;
			}
            else if (aBP.Op == Operation.MATCHREVIVE)
            {
                // On revive, a skill-round check is scheduled 0.05 s later through Invoke by
                // method name, input is re-enabled, and our pets are reloaded.
                base.Invoke("EnableNeedCheck", 0.05f);
                Manager.St_Self.SetState(Manager.State.Input);
                MatchRevive aMR = aBP as MatchRevive;
                if (Manager.St_Self.myPetManager != null)
                {
                    Manager.St_Self.myPetManager.ReadPets(aMR.FriendTeam.team.ToArray());
                }
                else
                {
                    Debug.LogError("Error");
                }
            }
		}


		// Runs every frame, whether or not a message was dequeued.
		MyUpdate ();
	}
	
	void MyUpdate()
	{
		CheckEnemyTeamInfo ();


		if (b_NeedCheckSkillRound)
		{
			CheckSkillRound();
			b_NeedCheckSkillRound = false;
		}
	}
	
	void CheckEnemyTeamInfo()
	{
		// Nothing advances while connecting; a pending match end takes precedence over spawning
		// the next wave.
		if (Manager.St_Self.GetState() == Manager.State.Connecting)
		{
			return;
		}
		if (myMatchEnd != null)
		{
			if (myMatchEnd.isWin)
			{
				// A win needs a non-null, empty enemy list and finished drops; until then the drop
				// manager is driven again each frame.
				if (StageManager.Instance.list_Enemy != null && StageManager.Instance.list_Enemy.Count == 0)
				{
					if (Manager.St_Self.myPetManager.myPetDropManager.IsDone())
					{
						Manager.St_Self.Win();
						myMatchEnd = null;
					}
					else
					{
						Manager.St_Self.myPetManager.myPetDropManager.HandleResultInRoundEnd();
					}
				}
			}
			else
			{
				// A loss is applied only when our pet index list is non-null and empty.
				if (Manager.St_Self.myPetManager.list_OurPetsIndex != null && Manager.St_Self.myPetManager.list_OurPetsIndex.Count == 0)
				{
					Manager.St_Self.Lose();
					myMatchEnd = null;
				}
			}
		}
		else
		{
			if (nextRB != null)
			{
				if (StageManager.Instance.list_Enemy != null && StageManager.Instance.list_Enemy.Count == 0)
				{
					if (Manager.St_Self.myPetManager.myPetDropManager.IsDone())
					{
						// After a resume, the first wave spawns directly; resetting
						// b_CanGeneratePets makes the following wave wait for the stage again.
						if (b_CanDirectGenerate)
						{
							b_CanDirectGenerate = false;
							HandleEnemyTeamInfo(nextRB);
							nextRB = null;
							StageManager.Instance.b_CanGeneratePets = false;
						}
						else
						{
	                        if (StageManager.Instance.b_CanGeneratePets)
	                        {
	                            HandleEnemyTeamInfo(nextRB);
	                            nextRB = null;
	                            StageManager.Instance.b_CanGeneratePets = false;
	                        }
	                        else
	                        {
								// Until the stage sets b_CanGeneratePets, this branch asks it to
								// advance each frame. Boss_Go is used only if some enemy has
								// isBoss == 1 and it is the final wave.
								bool isBoss=false;
								foreach(EnemyInfo aEnemyInfo in nextRB.EnemyTeam)
								{
									if(aEnemyInfo.isBoss == 1)
									{
										isBoss = true;
										break;
									}
								}
								if(isBoss)
								{
									if(BanBattle.IsFinalWave())
									{
										StageManager.Instance.Boss_Go();
									}
									else
									{
										StageManager.Instance.Go_Go();
									}
								}
								else
								{
									StageManager.Instance.Go_Go();
								}

	                            
	                        }
						}
					}
					else
					{
						Manager.St_Self.myPetManager.myPetDropManager.HandleResultInRoundEnd();
					}
				}
			}
		}

	}
	
	/// <summary>
	/// 玩家点击攻击按钮
	/// </summary>
	public void AttackButton(float heartPower,float firePower,float waterPower,float leafPower,float lightPower,float darkPower,
	                     int heartNum,int fireNum,int waterNum,int leafNum,int lightNum,int darkNum,int allComboCount
	                     )
	{
		// Counts the elements with positive power to size AttackParameter. For example, fire 2 and
		// heart 1.5 with all others 0 give count 2. Combos are then appended in the order fire,
		// water, wood, bright, dark, heart.
		int count = 0;
		if (firePower > 0)
		{
			count++;
		}
		if (waterPower > 0)
		{
			count++;
		}
		if (leafPower > 0)
		{
			count++;
		}
		if (lightPower > 0)
		{
			count++;
		}
		if (darkPower > 0)
		{
			count++;
		}
        if (heartPower > 0)
        {
            count++;
        }
		BaseEvent se = new BaseEvent (Event_Type.EVENT_ATTACK);
		AttackParameter ap = new AttackParameter (count);
		ap.allComboCount = allComboCount;
		if (firePower > 0)
		{
            ap.appendCombo(new ComboX(Property_Type.FIRE, firePower, fireNum));
		}
		if (waterPower > 0)
		{
            ap.appendCombo(new ComboX(Property_Type.WATER, waterPower, waterNum));
		}
		if (leafPower > 0)
		{
            ap.appendCombo(new ComboX(Property_Type.WOOD, leafPower, leafNum));
		}
		if (lightPower > 0)
		{
            ap.appendCombo(new ComboX(Property_Type.BRIGHT, lightPower, lightNum));
		}
		if (darkPower > 0)
		{
            ap.appendCombo(new ComboX(Property_Type.DARK, darkPower, darkNum));
		}
        if (heartPower > 0)
        {
            ap.appendCombo(new ComboX(Property_Type.HEART, heartPower, heartNum));
        }
		se.para = ap;
		// The attack goes out as user input through the event center; the battle's reply comes
		// back later as messages on loop.
		onApplicationLaunched.eventCenter.notifyUserInput (se);
	}
	
	void OnRevieveOurTeamInfo(MatchBegin aMB)
	{
		// Non-null pets accumulate in list_OurTeam across calls, while ReadPets receives the full
		// array, nulls included.
		myPetTeam = aMB.FriendTeam;
		for (int i = 0; i < aMB.FriendTeam.team.Count; i++) 
		{
			Pet aPet = aMB.FriendTeam.team[i];
			if (aPet!=null)
			{
				list_OurTeam.Add(aPet);
			}
		}
		
		if (Manager.St_Self.myPetManager != null)
		{
			Manager.St_Self.myPetManager.ReadPets(aMB.FriendTeam.team.ToArray());
		}
		else
		{
			Debug.LogError("Error");
		}
		b_OurTeamOk = true;
		CheckReadyToGo();
	}
	
	/// <summary>
	/// In the Ready state, input opens only when both teams are loaded; in any other state it
	/// switches to Input unconditionally. Both cases request a skill-round check.
	/// </summary>
	void CheckReadyToGo()
	{
		if (Manager.St_Self.GetState() == Manager.State.Ready)
		{
			if (b_OurTeamOk && b_EnemyTeamOK)
			{
				Manager.St_Self.SetState(Manager.State.Input);
				b_NeedCheckSkillRound =true;
				
			}
		}
		else
		{
			Manager.St_Self.SetState(Manager.State.Input);
			b_NeedCheckSkillRound =true;
		}
		
		
	}
	
	void OnRecieveEnemyTeamInfo(RoundBegin aRB)
	{
		// While a wave is pending, later RoundBegin messages are dropped, not queued.
		if (nextRB == null)
		{
            Manager.St_Self._firstStateInput = true;
			nextRB = aRB;
		}
	}
	
	/// <summary>
	/// The array keeps null entries at their positions, but list_EnemyInfo skips them. Pets are
	/// read through a coroutine, and round-begin skills are shown 0.1 s later.
	/// </summary>
	void HandleEnemyTeamInfo(RoundBegin aRB)
	{
		EnemyInfo[] enemyInfos = new EnemyInfo[aRB.EnemyTeam.Count];
		for (int i = 0; i < aRB.EnemyTeam.Count; i++) 
		{
			EnemyInfo aEnemyInfo = (EnemyInfo)aRB.EnemyTeam[i];
			enemyInfos[i] = aEnemyInfo;
			if (aEnemyInfo != null)
			{
				list_EnemyInfo.Add(aEnemyInfo);
			}
		}
		Manager.St_Self.StartCoroutine(HandleEnemyTeamInfo(0,enemyInfos));
		Manager.St_Self.StartCoroutine(CheckRoundBeginSkillIE(aRB,0.1f));
		Manager.St_Self.myPvpManager.b_EnemyTeamOK = true;
		CheckReadyToGo();
	}

    IEnumerator CheckRoundBeginSkillIE(RoundBegin aRB, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        CheckRoundBeginSkill(aRB);
    }

	/// <summary>
	/// For each action, shows the attacker's skill, then after 1 s applies the listed hurts and
	/// calls CheckReadyToGo. With no actions, CheckReadyToGo runs at once.
	/// </summary>
	void CheckRoundBeginSkill (RoundBegin aRB)
	{
		if (aRB.sa != null) {
			foreach(SimpleAction aSimpleAction in aRB.sa)
			{
				PetBattleModel aBattleModelAttacker = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aSimpleAction.attacker_index);
				aBattleModelAttacker.ShowSkill(new int[]{aSimpleAction.triggerSkill});
				Manager.St_Self.StartCoroutine(CheckRoundBeginSkillDelay(1f,aSimpleAction.sufferAttack));
				Manager.St_Self.StartCoroutine(CheckRoundBeginSkillDelay(1f));
			}
		}
		else
		{
			CheckReadyToGo();
		}
	}

	IEnumerator CheckRoundBeginSkillDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		CheckReadyToGo();
	}

	IEnumerator CheckRoundBeginSkillDelay(float delayTime,System.Collections.ArrayList list)
	{
		yield return new WaitForSeconds(delayTime);
		foreach (SimpleSuffer aSimpleSuffer in list)
		{
			PetBattleModel aPBM = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aSimpleSuffer.pve_index);
			// The same hurt value is passed as both damage arguments, with type Fire.
			aPBM.Hurt(aSimpleSuffer.hurt,aSimpleSuffer.hurt,aSimpleSuffer.curhp,BattleActionOnceHurt.Type.Fire,0,0);
		}
	}
	
	IEnumerator HandleEnemyTeamInfo(float delayTime,EnemyInfo[] enemyInfos)
	{
		yield return new WaitForSeconds(delayTime);
		Manager.St_Self.myPetManager.ReadPets(enemyInfos);
	}
	
	void ReciveSkillRound(KeepFighting aKF)
	{
		// Through the property setter this appends to the queue rather than replacing it.
		curKeepFighting = aKF;
	}
	
	void HandleResult(ActionParameter aAP)
	{
		Manager.St_Self.myPetManager.HandleRoundResult(aAP);
	}
	
	
	/// <summary>
	/// 检查当前是否有技能更新需求，并处理技能的更新，并在更新后将该需求置空 
	/// </summary>
	public void CheckSkillRound()
	{
		// Only the newest queued round is applied; clearing afterwards discards any older entries.
		if (curKeepFighting != null)
		{
			HandleSkillRound(lastKeepFighting);
			Manager.St_Self.UpdateHighestAttack();
			curKeepFighting = null;
		}
	}
	
	/// <summary>
	/// 处理技能的更新
	/// </summary>
	void HandleSkillRound(KeepFighting aKF)
	{
		for (int i = 0; i < Manager.St_Self.myPetManager.list_OurPetsIndex.Count; i++)
		{
			int index = Manager.St_Self.myPetManager.list_OurPetsIndex[i];
			Skill_Round aSR;
			// A missing key leaves aSR null through TryGetValue, so that pet is skipped.
			aKF.SkillRound.TryGetValue(index,out aSR);
			if (aSR != null)
			{
				PetBattleModel aBattleModel = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(aSR.pve_index);
				// PvP only: the skill button is enabled when leftRound > 0, and its cold count is
				// set to leftRound.
				if (!BanBattle.g_B_UseBall)
				{
					BanPvpSkill aBanPvpSkill = BanPvpBattle.Instance.GetPvpSkill(aSR.pve_index);
					if(aBanPvpSkill != null)
					{
						aBanPvpSkill.SetTalleViaConfirm(aSR.leftRound > 0);
						aBanPvpSkill.SetColdCount(aSR.leftRound,0f);
					}
				}
				
				aBattleModel.UpdateSkill(aSR);
			}
		}
	}

    /// <summary>
    /// Called by name through Invoke from the MATCHREVIVE branch; renaming it breaks that call
    /// silently.
    /// </summary>
    void EnableNeedCheck()
    {
        b_NeedCheckSkillRound = true;
    }
}
