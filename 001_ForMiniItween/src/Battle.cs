using System.Collections.Generic;
using System;
using com.adjust.sdk;

public class Battle
{
	//提供给PVE战斗的参数，由外部生成传入
	private SubDungeons subDungeons;
	int WaveTh;//纪录的用手动设置的wave_th
	int RoundTh; //记录的用于回合系统的round值
	int AttackTimeInRound; //和boss特殊兽相关
	int BossViolentRound;
	int ReviveTimes;
	PetTeam selfTeam = null; //通过复制形成
	List<Pet> enemyTeam = new List<Pet> (); //通过复制形成
	List<Pet> attackPriority; //用攻击顺序表
	CastSkillParameter whoCast = new CastSkillParameter ();
	CastSkillParameter changePearsWho = new CastSkillParameter();// 用于回溯时间的年兽
	List<Skill_Round> SkillRound = new List<Skill_Round> ();
	public List<Skill_Round> durSkill = new List<Skill_Round> ();
	int isFriendOrStanger = 1;
	/* attributes. */
	private BATTLE_PHASE _battlephase;
	public ROUND_PHASE _roundphase;
	BattleResponse enemyResp;
	NetworkEngine engine;
	private int _curTarget;
	EventCenter _eventCenter;
	MessageLoop _loop;
	NotifyHttpResponseDelegate httpResponseDelegate;
	NotifySocketDelegate sockResponseDelegate;
	NotifyUserInputDelegate userInputDelegate;
	//敌人上场的动画播放次数
	int EnemyShowTime;
	//和融合技相关的成员变量
	KeepFighting mHookedFighting;
	bool mMergeHooked;
	
	public Battle()
	{
	}
	
	public BATTLE_PHASE Battle_Phase
	{
		get{return _battlephase;}
		set{_battlephase = value;}
	}
	
	public ROUND_PHASE Round_Phase
	{
		get{return _roundphase;}
		set{ _roundphase = value;}
	}

	public void Init(BattleResponse battleResp, SubDungeons subDungeons, int team_type, int isFriend, Pet aimPet, ref MessageLoop loop)
	{
		AdjustConfig adjustConfig = new AdjustConfig("{ADJUST_APP_TOKEN}", AdjustEnvironment.Production);
		adjustConfig.setStartAutomatically(true);
		adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
		Adjust.start(adjustConfig);
		GeneralDebugger.ConsoleDebug ("#### PVE Battle is reload ! #####");

		_loop = loop;
		this.subDungeons = subDungeons;
		this.isFriendOrStanger = isFriend;
		StateInit();

		onApplicationLaunched.petController.CopyTeam (team_type, aimPet, isFriendOrStanger, out selfTeam);
		processByAll (); //team合成后需要进行的步骤

		attackPriority = new List<Pet> ();
		http_OnReceive (battleResp);
	}

	public void reload(BattleData data, ref MessageLoop loop)
	{
		GeneralDebugger.ConsoleDebug ("#### PVE Battle is reload ! #####");
		_loop = loop;
		StateInit ();
		attackPriority = new List<Pet> ();

		_battlephase = (BATTLE_PHASE)data.status;
		if (_battlephase == BATTLE_PHASE.BATTLE_PHASE_WIN)
		{
			MatchEnd matchEnd = new MatchEnd ();
			matchEnd.isWin = true;
			_loop.Enqueue(matchEnd);
			TALVENO.Log("Game over just return!!!");
			return;
		}

		selfTeam = data.selfTeam;
		foreach (Pet p in selfTeam.team) //加一个debuff的duration计数
		{
			if (p != null && p.isAlive)
			{
				foreach (Buff buff in p.ownedBuffArray)
				{
					if (buff != null)
					{
						buff.duration++;
					}
				}
			}
		}
		if (data.enemyTeam != null)
		{
			foreach (Pet p in data.enemyTeam)
			{
				if (p != null)
				{
					enemyTeam.Add(p);
				}
			}
		}
		foreach (Pet p in enemyTeam) //加一个debuff的duration计数
		{
			if (p != null && p.isAlive)
			{
				foreach (Debuff debuff in p.ownedDebuffArray)
				{
					if (debuff != null)
					{
						debuff.duration++;
					}
				}
			}
		}
		AttackTimeInRound = data.AttackTimeInRound;
		enemyResp = data.battleResp;
		subDungeons = data.subDungeons;
		isFriendOrStanger = data.isFriendOrStranger;

		WaveTh = data.curWave;
		RoundTh = data.curRound;
		durSkill.Clear();
		if (data.durSkill != null)
		{
			foreach (Skill_Round sr in data.durSkill)
			{
				durSkill.Add(sr);
			}
		}
		findTauntsFromDurSkill (true);
		
		whoCast.Spellcaster.Clear ();
		if (data.whoCast != null)
		{
			foreach (int i in data.whoCast)
			{
				whoCast.Spellcaster.Add(i);
			}
		}
		changePearsWho.Spellcaster.Clear();
		if(data.changePealWho != null)
		{
			foreach(int i in data.changePealWho)
			{
				changePearsWho.Spellcaster.Add(i);
			}
		}
		SkillRound.Clear();
		if (data.skillRound != null)
		{
			foreach (Skill_Round sr in data.skillRound)
			{
				sr.leftRound += 1; //当前轮次相当于跳过了，是以循环的前后会根据enable继续相减
				SkillRound.Add(sr);
			}
		}
		TemporyData.getInstance().autoBattle = data.auto;

		onMatchBegin (true);
		onRoundBegin (true);
	}

	private void StateInit()
	{
		if(UserGuide.getInstance(false).data.curStep >= 300)
		{
			onApplicationLaunched.playerController.prefs.isBattleInterrupt = true;
		}

		_curTarget = -1;
		_battlephase = BATTLE_PHASE.BATTLE_PHASE_BEGIN;
		engine = onApplicationLaunched.networkEngine;
		_eventCenter = onApplicationLaunched.eventCenter;

		httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
		userInputDelegate = new NotifyUserInputDelegate (ui_Action);
		sockResponseDelegate = new NotifySocketDelegate (sock_OnReceive);

		_eventCenter.registerEvent (DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE, httpResponseDelegate);
		_eventCenter.registerEvent (DelegateType.TCP_DELEGATE, EventReceiver.BATTLE, sockResponseDelegate);
		_eventCenter.registerEvent (DelegateType.UI_DELEGATE, EventReceiver.BATTLE, userInputDelegate);
	}
	
	public void Destory()
	{
		GeneralDebugger.ConsoleDebug (" #### battle is destoryed! #####");
		//退出战斗恢复新手引导的开启状态
		onApplicationLaunched.playerController.prefs.isBattleInterrupt = false;
		_battlephase = BATTLE_PHASE.BATTLE_PHASE_END;
		_eventCenter.unRegisterEvent (DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE, httpResponseDelegate);
		_eventCenter.unRegisterEvent (DelegateType.UI_DELEGATE, EventReceiver.BATTLE, userInputDelegate);
		_eventCenter.unRegisterEvent (DelegateType.TCP_DELEGATE, EventReceiver.BATTLE, sockResponseDelegate);
	}
	
	public int getBossStatus()
	{
		return BattleUtility.bossViolentLeavingRound (BossViolentRound, AttackTimeInRound);
	}
	
	public Property_Type getHighestAttack()
	{
		Property_Type type = Property_Type.NONE;
		Action attackInfo = null;
		bool capSkill = false;
		float max_attack = 0f;
		foreach (Pet pet in selfTeam.team) 
		{
			if(pet == null)
			{
				continue;
			}
			if(!pet.isAlive)
			{
				continue;
			}
			float curAttack = pet.processAttack(selfTeam, pet,BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref capSkill);
			if(curAttack > max_attack)
			{
				type = (Property_Type)pet.attribute;
				max_attack = curAttack;
			}
		}
		return type;
	}
	
	public PetInformation getPetInfo(int pveIndex)
	{
		Pet temp = null;
		PetInformation info = null;
		Action attackInfo = null;
		bool capSkill = false;
		foreach (Pet pet in selfTeam.team) 
		{
			if(pet == null)
			{
				continue;
			}
			if(!pet.isAlive)
			{
				continue;
			}
			if(pet.pveIndex != pveIndex)
			{
				continue;
			}
			temp = pet;
			info = new PetInformation();
			info.num = pet.number;
			skill skc = onApplicationLaunched.skillController.getSkill(temp.pSkill);
			info.pSkill = skc;
			
			if (skc != null)
			{
				foreach(Skill_Round sr in SkillRound)
				{
					if (sr != null && sr.pve_index == pveIndex)
					{
						bool inB = false;
						bool inP = false;
						foreach (int i in whoCast.Spellcaster)
						{
							if (i == pveIndex)
							{
								inB = true;
								break;
							}
						}
						if (!inB)
						{
							foreach(int i in changePearsWho.Spellcaster)
							{
								if (i == pveIndex)
								{
									inP = true;
									break;
								}
							}
						}
						
						if (inB)
						{
							info.leftRound = skc.cooldown;
						}
						else if (inP)
						{
							info.leftRound = skc.cooldown;
						}
						else
						{
							info.leftRound = sr.leftRound;
						}
						if(inB||inP)
						{
							bool learn = onApplicationLaunched.playerController.giftController.checkIfLearn (8);
							if (learn && info.leftRound>0)
							{
								info.leftRound -= 1;
							}
						}
					}
				}
			}
			foreach(Dgift Dt in onApplicationLaunched.playerController.giftController.learnedGifts.Values)
			{
				if(Dt.is_show==1)
				{
					info.buff_gift.Add(Dt);
				}
			}
			
			info.Hp = pet.HP + (pet.additionalHP * 20);
			info.attack = pet.att + (pet.additionalAtt * 3);
			info.recovery = pet.cure + (pet.additionalCure * 3);
			info.speed = pet.speed + (pet.additionalSpeed * 2);
			
			info.HpAdd = MathHelper.MidpointRounding(pet.processHp(selfTeam, pet) - info.Hp);
			info.attackAdd = MathHelper.MidpointRounding(pet.processAttack(selfTeam, pet,BattleUtility.getSelfDeadCount (selfTeam),ref attackInfo, ref capSkill) - info.attack);
			info.recoveryAdd = MathHelper.MidpointRounding(pet.processRecoery(selfTeam, pet, ref capSkill) - info.recovery);
			info.speedAdd = MathHelper.MidpointRounding(pet.processSpeed(selfTeam, pet, ref capSkill) - info.speed);
			skill capSkill1 = selfTeam.getCaptainSkill ();
			skill capSkill2 = selfTeam.getAimCaptainSkill ();
			checkCapSkill (capSkill1, pet, info);
			checkCapSkill (capSkill2, pet, info);

			//负面
			if (pet.skills != null)
			{
				foreach (NegSkillInfo nps in pet.skills)
				{
					skill sk = onApplicationLaunched.skillController.getSkill (nps.d);
					if (sk != null)
					{
						info.buff.Add (sk);
					}
				}
			}
			//身上buff
			if (pet.ownedBuffArray != null && pet.ownedBuffArray.Count > 0)
			{
				foreach (Buff buff in pet.ownedBuffArray)
				{
					if (buff != null && buff.duration >= 0)
					{
						info.buff.Add (buff.skill);
					}
				}
			}
			//身上debuff
			if (pet.ownedDebuffArray != null && pet.ownedDebuffArray.Count > 0)
			{
				foreach (Debuff debuff in pet.ownedDebuffArray)
				{
					if (debuff != null && debuff.duration >= 0)
					{
						info.debuff.Add (debuff.negSKill);
					}
				}
			}
		}
		return info;
	}

	public void checkCapSkill(skill capSkill, Pet self, PetInformation provide)
	{
		if (capSkill != null && capSkill.effect != null)
		{
			EffectController effcontroll = onApplicationLaunched.skillController.effectController;
			foreach (int k in capSkill.effect)
			{
				Effect ef = effcontroll.getEffect (k);
				if (ef != null)
				{
					if (ef.operation == 2)
					{
						if (ef.parameter.type == 0 || ef.parameter.type == 6 || ef.parameter.type == self.attribute)
						{
							provide.buff.Add (capSkill);
							break;
						}
					}
					else if (ef.operation == 3 || ef.operation == 4)
					{
						if (ef.parameter.type == 0 || ef.parameter.type == 6 || ef.parameter.type == self.type)
						{
							provide.buff.Add (capSkill);
							break;
						}
					}
					else
					{
						provide.buff.Add (capSkill);
						break;
					}
				}
			}
		}
	}

	public DungeonsInformation getCurDungeonsInfo ()
	{
		DungeonsInformation dung_info = new DungeonsInformation ();
		dung_info.curWave = (this.WaveTh != 0) ? WaveTh : 1;
		dung_info.totalWave = subDungeons.waves;
		
		Dungeons dung = null;
		if(onApplicationLaunched.dungeonsController.DungeonsList.TryGetValue(subDungeons.cityid, out dung))
		{
			dung_info.DungeonsName = dung.cityname;
			dung_info.status = dung.status;
		}
		dung_info.SubDungeonsId = subDungeons.floorid;
		dung_info.SubDungeonsName = subDungeons.floorname;
		//proceed gifts
		int item_potion_count = 0;
		getDropInfo(ref dung_info.gainedEgg, ref item_potion_count, ref dung_info.gainedChest, ref dung_info.gainedCoin, ref dung_info.gainedExp);
		
		return dung_info;
	}

	public void enterDungones(SubDungeons subDungeouns)
	{
		engine.httpEngine.sendHttpRequest (RequestFactory.instanceHttpRequest (RequestType.GET_BATTLE_INFO, new BattleRequestParam (onApplicationLaunched.playerController.ur_id, subDungeouns.getFloorId ())));

		GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_QUEST);
		GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_DUNGEON,subDungeouns.getFloorId().ToString());

		AdjustEvent adjustEvent = new AdjustEvent ("ADJUST_EVENT_TOKEN_1");
		Adjust.trackEvent (adjustEvent);

		AdjustEvent adjustEvent2 = new AdjustEvent ("ADJUST_EVENT_TOKEN_2");
		Adjust.trackEvent (adjustEvent2);
	}

	public void compeleteDungones(SubDungeons subDungeouns, int aim_id, int flag)
	{
		TemporyData data = TemporyData.getInstance ();
		engine.httpEngine.sendHttpRequest (RequestFactory.instanceHttpRequest (RequestType.WIN_BATTLE, new WinBattleParam (onApplicationLaunched.playerController.ur_id, subDungeouns.getFloorId (), aim_id, flag, data.autoBattle, data.battlePetStatics.ToArray (), null)));
	}

	public void escapeFromDungones()
	{

	}

	//第二轮开始之前
	public void onInitSkillRound()
	{
		if (selfTeam != null && selfTeam.team != null && RoundTh == 0)
		{
			SkillRound.Clear ();
			foreach (Pet pet in selfTeam.team)
			{
				if (pet != null && pet.isAlive)
				{
					skill sk = onApplicationLaunched.skillController.getSkill(pet.pSkill);
					if (sk != null)
					{
						Skill_Round sr = new Skill_Round(sk, 0 , pet.pveIndex);
						SkillRound.Add(sr);
					}
				}
			}
		}
	}
	
	public void onRecountingSkillRound()
	{
		if (whoCast != null)
		{
			bool learn = onApplicationLaunched.playerController.giftController.checkIfLearn (8);
			foreach (int i in whoCast.Spellcaster)
			{
				foreach (Skill_Round sr in  SkillRound)
				{
					if (sr.pve_index == i)
					{
						Pet tempPet = selfTeam.getMemberFromPveIndex(i);
						skill sk;
						if (tempPet!=null)
						{
							sk = onApplicationLaunched.skillController.getSkill (tempPet.pSkill);
							if(sk != null)
							{
								//如果有开局效果的天赋
								if(learn)
								{
									if (sk.cooldown > 1)
									{
										sr.leftRound = sk.cooldown;
									}
								}
								else
								{
									sr.leftRound = sk.cooldown + 1;
								}
							}
						}
					}
				}
			}
		}
	}
	
	private bool onSetttlementRightNow(int pveIndex)
	{
		bool result = false;
		Pet tempPet = selfTeam.getMemberFromPveIndex (pveIndex);
		if (tempPet != null)
		{
			List<Effect> efs = null;
			if (GameUtils.findPearlChange(tempPet.pSkill.id, out efs))
			{
				result = true;
				bool learn = onApplicationLaunched.playerController.giftController.checkIfLearn (8);
				foreach (Skill_Round sr in SkillRound)
				{
					if (sr.pve_index == pveIndex)
					{
						skill sk = onApplicationLaunched.skillController.getSkill(tempPet.pSkill);
						if(sk != null)
						{
							if(learn)
							{
								if (sk.cooldown > 1)
								{
									sr.leftRound = sk.cooldown;
								}
							}
							else
							{
								sr.leftRound = sk.cooldown + 1;
							}
						}
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Reduces the skill round.
	/// </summary>
	public void reduceSkillRound()
	{
		if (SkillRound != null)
		{
			foreach (Skill_Round it in SkillRound)
			{
				if (it != null)
				{
					it.leftRound -= 1;
					#if DEBUG_ON
					GeneralDebugger.ConsoleDebug("ID " + it.pve_index + " round " + it.leftRound);
					#endif
					if (it.leftRound < 0)
					{
						it.leftRound = 0;
					}
				}
			}
		}


		List<Skill_Round> tobedeleted = new List<Skill_Round> ();
		if (durSkill != null)
		{
			foreach (Skill_Round it in durSkill)
			{
				if (it != null)
				{
					it.leftRound --;
					#if DEBUG_ON
					GeneralDebugger.ConsoleDebug("ID " + it.pve_index + " round " + it.leftRound);
					#endif
					if (it.leftRound < 0)
					{
						it.leftRound = 0;
					}
					if (it.leftRound == 0)
					{
						tobedeleted.Add (it);
					}
				}
			}
		}

		foreach (Skill_Round i_tbd in tobedeleted)
		{
			durSkill.Remove(i_tbd);
		}
		tobedeleted.Clear ();

		tobedeleted = null;
		System.GC.Collect ();
	}
	
	public void onMatchBegin(bool reload)
	{
		_battlephase = BATTLE_PHASE.BATTLE_PHASE_ONGOING;
		if (reload)
		{
			Consts.TEAM_MEMBER_COUNT = selfTeam.team.Count - 1;
		}
		BattleUtility.assignUniqueIndex (selfTeam);
		MatchBegin matchBegin = new MatchBegin ();
		matchBegin.appendMember (selfTeam);
		_loop.Enqueue (matchBegin);
		if (!reload)
		{
			onInitSkillRound();
		}
	}

	public void castSkill2Attack()
	{
	}
	
	public void onRoundBegin(bool reload)
	{
		if (!reload)
		{
			getCurEnemy ();
		}
		BattleUtility.assignUniqueIndex (selfTeam, enemyTeam);
		BattleUtility.attackPriorityBySpeed (selfTeam, enemyTeam, ref attackPriority);
		RoundBegin roundBegin = new RoundBegin ();

		if (!reload)
		{
			fullfillEnemyHp ();
		}
		if (!reload)
		{
			AttackTimeInRound = 0;
		}
		roundBegin.appendMember (enemyTeam, BattleUtility.getCurDrapInfo (enemyResp, WaveTh));
		
		BossViolentRound = BattleUtility.getViolentBossRound (enemyResp, WaveTh);

		if (!reload)
		{
			Pet leader = selfTeam.getLeader ();
			if (leader != null && leader.isAlive)
			{
				leader.tonsGavity (enemyTeam, selfTeam.getCaptainSkill (), ref roundBegin);
			}
			Pet aimpet = selfTeam.getAimPet ();
			bool result = selfTeam.beAimPetIsFriend ();
			if (aimpet != null && aimpet.isAlive)
			{
				if (result)
				{
					aimpet.tonsGavity (enemyTeam, selfTeam.getAimCaptainSkill (), ref roundBegin);
				}
			}
		}

		_loop.Enqueue (roundBegin);
		beforeAttack ();
	}
	
	public void onRoundEnd()
	{
		RoundEnd roundend = new RoundEnd ();
		_loop.Enqueue (roundend);
	}
	
	public void onCastSkill(Pet pet, ref Action attackInfo)
	{
	}
	
	public void onRevive()
	{
		ReviveTimes ++;
		AttackTimeInRound = 20;
		foreach (Pet p in selfTeam.team) 
		{
			if(p != null)
			{
				p.isAlive = true; //alive our pet member first.
				p.curHp = MathHelper.MidpointRounding(p.processHp(selfTeam, p));
				p.curDefense = p.defense;
				p.ownedBuffArray.Clear();
				p.ownedDebuffArray.Clear();
			}
		}
		if (durSkill != null)
		{
			durSkill.Clear ();
		}
		BattleUtility.assignUniqueIndex (selfTeam);
		BattleUtility.assignUniqueIndex (selfTeam, enemyTeam);
		BattleUtility.attackPriorityBySpeed (selfTeam, enemyTeam, ref attackPriority);
		onInitSkillRound ();
		MatchRevive matchRevive = new MatchRevive ();
		matchRevive.appendMember (selfTeam);
		_loop.Enqueue (matchRevive);
		beforeAttack ();
	}
	
	public void keepAttack()
	{
		KeepFighting keepFighting = new KeepFighting ();
		
		AttackTimeInRound ++;
		if (RoundTh > 0)
		{
			//预处理一下技能回合计数
			reduceSkillRound();
		}
		RoundTh ++; //处理技能回合计数之后再回合计数++

		keepFighting.appendActiveSkill (durSkill);
		keepFighting.appendSkillRound (SkillRound);

		skill cap = selfTeam.getCaptainSkill ();
		skill aim_cap = selfTeam.getAimCaptainSkill ();
		Pet leader = selfTeam.getLeader ();
		if (leader != null)
		{
			leader.scorpion(selfTeam, BattleUtility.getSelfDeadCount (selfTeam), enemyTeam, ref keepFighting);
			leader.doRecovery (selfTeam, cap, ref keepFighting);
			leader.suckBlood (selfTeam, cap, enemyTeam, ref keepFighting, ref EnemyShowTime);
		}
		Pet aimpet = selfTeam.getAimPet ();
		bool result = selfTeam.beAimPetIsFriend ();
		if (aimpet != null)
		{
			if(result)
			{
			aimpet.scorpion(selfTeam, BattleUtility.getSelfDeadCount (selfTeam), enemyTeam, ref keepFighting);
				aimpet.doRecovery (selfTeam, aim_cap, ref keepFighting);
				aimpet.suckBlood (selfTeam, aim_cap, enemyTeam, ref keepFighting, ref EnemyShowTime);
			}
		}
		foreach (Pet pet in selfTeam.team)
		{
			if (pet != null && pet.isAlive)
			{
				RecoverInKeepFighting(pet, ref keepFighting);
			}
		}
		foreach(Pet pet in enemyTeam)
		{
			if (pet != null && pet.isAlive)
			{
				pet.rollBackDefend();
			}
		}

		fullfillPetHp ();
		keepFighting.petTeam = selfTeam;

		calDebuffRound (keepFighting);
		calBuffRound (keepFighting);

		_loop.Enqueue (keepFighting);
		afterAttack ();
	}
	
	public void beforeAttack()
	{
		KeepFighting keepFighting = new KeepFighting ();
		if (RoundTh > 0)
		{
			//预处理一下技能回合计数
			reduceSkillRound();
		}
		RoundTh ++; //处理技能回合计数之后再回合计数++
		keepFighting.appendActiveSkill (durSkill);
		keepFighting.appendSkillRound (SkillRound);
		skill cap = selfTeam.getCaptainSkill ();
		skill aim_cap = selfTeam.getAimCaptainSkill ();
		Pet leader = selfTeam.getLeader ();
		if (leader != null)
		{
			leader.doRecovery (selfTeam, cap, ref keepFighting);
			leader.suckBlood (selfTeam, cap, enemyTeam, ref keepFighting, ref EnemyShowTime);
		}
		Pet aimpet = selfTeam.getAimPet ();
		bool result = selfTeam.beAimPetIsFriend ();
		if (aimpet != null)
		{
			if (result)
			{
				aimpet.doRecovery (selfTeam, aim_cap, ref keepFighting);
				aimpet.suckBlood (selfTeam, aim_cap, enemyTeam, ref keepFighting, ref EnemyShowTime);
			}
		}
		foreach (Pet pet in selfTeam.team)
		{
			if (pet != null && pet.isAlive)
			{
				RecoverInKeepFighting(pet, ref keepFighting);
			}
		}
		fullfillPetHp ();

		keepFighting.petTeam = selfTeam;
		calDebuffRound (keepFighting);
		calBuffRound (keepFighting);

		hookKeepFighting(keepFighting);

		_loop.Enqueue (keepFighting);
		afterAttack ();
	}
	
	public void afterAttack()
	{
		bool alive_in_team = false;
		foreach (Pet pet in enemyTeam)
		{
			if (pet != null && pet.isAlive)
			{
				alive_in_team = true;
				break;
			}
		}
		if (!alive_in_team)
		{
			WaveTh ++;
			if (WaveTh > subDungeons.waves)
			{
				this.staticsBattle();
				MatchEnd mend = new MatchEnd ();
				mend.isWin = true;
				_loop.Enqueue (mend);
				_battlephase = BATTLE_PHASE.BATTLE_PHASE_WIN;
				TemporyData.getInstance().anylizeBattle(mend,subDungeons, selfTeam, ReviveTimes, RoundTh);
			}
			else
			{
				mMergeHooked = true;
				onRoundBegin (false);
			}
		}
	}
	
	public void onSuffer()
	{
	}


	/// <summary>
	/// Hooks the keep fighting.
	/// </summary>
	/// <param name="toBeHookFighting">To be hook fighting.</param>
	private void hookKeepFighting(KeepFighting toBeHookFighting)
	{
		// The original logic:
		// It saved the folow sequence.
		// recover -> enemy attack -> shield animation -> own attack
		// after this i found the folow sequence is much more resonable.
		// recover -> shield animation -> own attack -> enemy attack
		// this way we hook the keep fighting event
		// and bring the recover event forward to the begin of the sequence. 
		if (mMergeHooked && mHookedFighting != null)
		{
			if (mHookedFighting.CapRecover != null)
			{
				foreach (KeepFightRecover kfr in mHookedFighting.CapRecover)
				{
					toBeHookFighting.CapRecover.Add(kfr);
				}
			}
			if (mHookedFighting.NegRecover != null)
			{
				foreach (KeepFightRecover kfr in mHookedFighting.NegRecover)
				{
					toBeHookFighting.NegRecover.Add(kfr);
				}
			}
			if (mHookedFighting.SuckBlood != null)
			{
				toBeHookFighting.SuckBlood = mHookedFighting.SuckBlood;
			}
			mMergeHooked = false;
		}
		mHookedFighting = toBeHookFighting;
	}
	
	private void fullfillEnemyHp()
	{
		foreach (Pet pet in enemyTeam)
		{
			pet.totalHp = pet.curHp;
		}
	}

	private void fullfillPetHp()
	{
		foreach (Pet pet in selfTeam.team)
		{
			if (pet != null && pet.isAlive)
			{
				pet.totalHp = MathHelper.MidpointRounding( pet.processHp (selfTeam, pet));
			}
		}
	}
	
	/// <summary>
	/// Recovers the for each round.
	/// </summary>
	/// <param name="self">Self.</param>
	/// <param name="fight">Fight.</param>
	private void RecoverInKeepFighting(Pet self, ref KeepFighting fight)
	{//debuff里减hp的不考虑
		float kill_recover = 0f;
		skill object_nef = null;
		kill_recover = self.RecoveryHpNeg(self.processHp (selfTeam, self), ref object_nef);
		if (kill_recover > 0)
		{
			self.curHp += MathHelper.MidpointRounding (kill_recover);//add in recover section
			self.checkOverFlow (selfTeam);
			EveryRound_Recover everyround = new EveryRound_Recover();
			everyround.pve_index = self.pveIndex;
			everyround.curHp = self.curHp;
			everyround.recovery = MathHelper.MidpointRounding(kill_recover);
			KeepFightRecover kfr = new KeepFightRecover (object_nef.id, self.pveIndex, everyround);
			fight.NegRecover.Add (kfr);
		}

		kill_recover = 0f;
		object_nef = null;
		bool reinforced = false;
		kill_recover = self.RecoveryHpEveryRound (self.processRecoery (selfTeam, self, ref reinforced), ref object_nef);
		if (kill_recover > 0)
		{
			self.curHp += MathHelper.MidpointRounding (kill_recover);//add in recover section
			self.checkOverFlow (selfTeam);
			EveryRound_Recover everyround = new EveryRound_Recover();
			everyround.pve_index = self.pveIndex;
			everyround.curHp = self.curHp;
			everyround.recovery = MathHelper.MidpointRounding(kill_recover);
			KeepFightRecover kfr = new KeepFightRecover (object_nef.id, self.pveIndex, everyround);
			fight.NegRecover.Add (kfr);
		}
	}
	
	private void calDebuffRound(KeepFighting keepfight)
	{
		List<Debuff> toDelete = new  List<Debuff>();
		foreach(Pet pet in enemyTeam)
		{
			if(pet != null && pet.isAlive)
			{
				if(pet.ownedDebuffArray.Count > 0)
				{
					foreach(Debuff bf in pet.ownedDebuffArray)
					{
						bf.duration --;
						if(bf.duration < 0)
						{
							toDelete.Add(bf);
						}
						else if(bf.duration >= 0)
						{
							keepfight.DebuffRound.Add(bf);
						}
					}
					foreach(Debuff bf in toDelete)
					{
						pet.ownedDebuffArray.Remove(bf) ;
					}
				}
				
			}
		}
	}
	
	private void calBuffRound(KeepFighting keepfight)
	{
		
		List<Buff> toDelete = new  List<Buff>();
		foreach(Pet pet in selfTeam.team)
		{
			if(pet != null && pet.isAlive)
			{
				if(pet.ownedBuffArray.Count > 0)
				{
					foreach(Buff bf in pet.ownedBuffArray)
					{
						bf.duration --;
						if(bf.duration <= 0)
						{
							toDelete.Add(bf);
						}
						else if(bf.duration > 0)
						{
							bf.benifitToWho = pet.pveIndex;
							keepfight.BuffRound.Add(bf);
						}
					}
					foreach(Buff bf in toDelete)
					{
						pet.ownedBuffArray.Remove(bf) ;
					}
				}
				
			}
		}
	}
	
	private void processByAll()
	{
		foreach (Pet pet in selfTeam.team)
		{
			if(pet != null)
			{
				if(pet.isAlive)
				{
					pet.curHp = MathHelper.MidpointRounding(pet.processHp(selfTeam, pet)); 
					pet.totalHp = pet.curHp;
					pet.curDefense = pet.defense;
				}
			}
		}
	}
	
	private void getCurEnemy()
	{
		if(enemyResp != null)
		{
			LinkedListNode<OneRound> n = enemyResp.rounds.First;
			OneRound round = null;
			while(n != null)
			{
				round = n.Value;
				if(round.currentRound == WaveTh)
				{
					onApplicationLaunched.petController.CopyTeam(1, round, ref enemyTeam);
					seenEnemy();
					EnemyShowTime = 2;
					break;
				}
				n = n.Next;
			}
		}
	}
	
	private void seenEnemy()
	{
		if (enemyTeam != null && enemyTeam.Count > 0)
		{
			foreach (Pet pt in enemyTeam)
			{
				onApplicationLaunched.petController.statusCtrl.savePetStatus (pt.number, 2);
			}
		}
	}
	
	public float recoverHp(AttackParameter param)
	{
		float ret = -1.0f;
		foreach (ComboX cb in param.combos)
		{
			if(cb != null)
			{
				if((int)cb.type == 0)
				{
					ret = cb.mulriple * selfTeam.getImprovedAvgRec(selfTeam.team);
					break;
				}
			}
		}
		return ret;
	}
	
	public bool caskPositiveSkill(Pet pet, ref Action attackInfo)
	{
		bool ret = false;
		if (pet.isAlive)
		{
			if (pet.isEnemyWithoutAI)
			{

			}
			else 
			{
				if (whoCast != null)
				{
					bool x = whoCast.checkIfInTurn(pet);
					if (x)
					{
						skill sk = onApplicationLaunched.skillController.getSkill(pet.pSkill);
						if (sk != null)
						{
							float breathDamage = pet.BreathSkill(pet, selfTeam, enemyTeam, BattleUtility.getSelfDeadCount(selfTeam), _curTarget, ref attackInfo);
							ret = breathDamage > 0? true : ret;
							breathDamage = pet.betterBreath (pet, selfTeam, enemyTeam, BattleUtility.getSelfDeadCount (selfTeam), ref attackInfo);
							ret = breathDamage > 0 ? true : ret;
							float recover = pet.recoverHp(pet, selfTeam, ref attackInfo);
							ret = recover > 0 ? true : ret;
							recover = pet.DreamForTurns (selfTeam, attackPriority, ref attackInfo);
							ret = recover > 0 ? true : ret;
							recover = pet.recoverHpByLimit(pet, selfTeam, ref attackInfo);
							ret = recover > 0 ? true : ret;

							bool boolean = pet.makeProtectionShield(pet, selfTeam, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.Weaken(_curTarget, enemyTeam, attackPriority, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.violent_rage(ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.focoEnergia (ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.polymorph(_curTarget, null, attackPriority, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.enHanceBWH(selfTeam, attackPriority, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.IcePieceAttack(selfTeam, attackPriority, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.doAttackCombo(selfTeam, enemyTeam, _curTarget, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.doFireFrameAttack(enemyTeam, _curTarget, attackPriority, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.doMercyHeartOnTeam(selfTeam, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.doGodFarmShield (selfTeam, ref attackInfo);
							ret = boolean ? true : ret;
                            boolean = pet.empireDefend(ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.aboRoar (ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.changeEnemyBWH (enemyTeam, attackPriority, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.doDamageAndRecovery (_curTarget, enemyTeam, selfTeam, ref attackInfo);
							ret = boolean ? true : ret;
							boolean = pet.doDamageAndRecoveryEx(_curTarget, enemyTeam, selfTeam, ref attackInfo);
							ret = boolean? true : ret;
							boolean = pet.wishSbEvil(_curTarget, attackPriority, enemyTeam,selfTeam, ref attackInfo);
							ret = boolean? true : ret;
							boolean = pet.breathReduceDefend(selfTeam, attackPriority, enemyTeam, ref attackInfo);
							ret = boolean? true : ret;
							Pet target = null;
							float damage = 0f;
							float primitive = 0f;
							BattleUtility.selectDamageTarget(pet, pet.getAttack() * 1.0f, ref target, enemyTeam, ref _curTarget, ref damage, ref primitive);
							boolean = pet.StunTarget(target, selfTeam, attackPriority, BattleUtility.getSelfDeadCount (selfTeam), ref attackInfo);
							ret = boolean ? true : ret;
						}
					}
				}
			}
		}
		return ret;
	}
	
	public bool addHp(AttackParameter param, Pet pet, Action attackInfo)
	{
		bool ret = false;
		float recover = recoverHp(param);
		if (recover > 0f)
		{
			attackInfo.recoveryHp = MathHelper.MidpointRounding(recover);
			attackInfo.finalRecoveryHp = MathHelper.MidpointRounding(recover);
			attackInfo.attacker_index = pet.pveIndex;
			pet.curHp += attackInfo.recoveryHp;
			pet.checkOverFlow(selfTeam);//舒缓之息不过度回血；
			attackInfo.leftHp = pet.curHp;
			ret = true;
		}
		if (attackInfo.HpHOT.Count>0)
		{
			foreach (Skill_Cast sc in attackInfo.HpHOT)
			{
				Recover_Skill_Cast rsc = sc as Recover_Skill_Cast;
				if (rsc != null)
				{
					if(rsc.recover.pve_index == pet.pveIndex)
					{
						attackInfo.finalRecoveryHp += rsc.recover.recovery;
						ret = true;
					}
				}
			}
		}
		return ret;
	}
	
	private void startAttackBySpeedPriority(AttackParameter param, Pet tank = null, Taunts_Skill_Cast taunts = null)
	{
		ActionParameter pa = new ActionParameter ();
		Action attackInfo = null;
		bool good = onApplicationLaunched.playerController.giftController.checkIfLearn (1);
		bool attack = false;
		appendTaunts (pa, tank, taunts);

		foreach (Pet _pet in attackPriority)
		{
			attack = false;
			attackInfo = new Action();
			if(_pet != null)
			{
				if(_pet.isAlive)
				{
					if(_pet.isEnemyWithoutAI) //敌人的攻击方式
					{
						attackInfo.attacker_index = _pet.pveIndex;
						attack = true;
						_pet.doReduceDefend (ref attackInfo);
						_pet.doReduceDefendFromBreath (ref attackInfo);
						if(!_pet.hasBeenStunOrSheep(ref attackInfo))
						{
							enemyAttackSingle(_pet, tank, selfTeam, good, param, ref attackInfo);
						}
						else
						{
							float atk = _pet.getAttack();
							_pet.Weaken(ref atk, ref attackInfo);//重新计算伤害值
							float realAttackValue = 0f;
							_pet.curHp = (int)Math.Ceiling(_pet.Poison(_pet.curHp, ref attackInfo));
							if(_pet.isAlive)
							{
								_pet.Desease(realAttackValue, ref attackInfo);
								_pet.Seal(ref attackInfo);
								_pet.Icey(ref attackInfo);
								_pet.doEvilDebuff (ref attackInfo);
							}
						}
					}
					else //友好的攻击方式
					{
						attackInfo.attacker_index = _pet.pveIndex;
						attack = caskPositiveSkill(_pet, ref attackInfo);
						attack = _pet.DreamForTurnsRejuvenation (selfTeam, ref attackInfo) ? true : attack;
						attack |= _pet.doGodFarmRecover(selfTeam, ref attackInfo);
                        attack = addHp(param, _pet, attackInfo) ? true : attack;
						attack = _pet.doEnHanceBWHUI(ref attackInfo) ? true : attack;
						attack = _pet.EmpireDefendEveryRound(ref attackInfo) ? true : attack;
						attack = _pet.aboRoarUI(ref attackInfo) ? true : attack;
						bool PassiveSkillEffectByIcemirror = true;
						attack = _pet.doIcePiece(0f, null, enemyTeam, PassiveSkillEffectByIcemirror,ref attackInfo) ? true : attack;
						float multiple = -1.0f;
						int wipeOffCount = -1;
						BattleUtility.findComboForAttribute(param, _pet, ref multiple, ref wipeOffCount);
						if (multiple >= 0f)
						{
							calculateAttack(_pet, multiple, enemyTeam, param, attackInfo, wipeOffCount);
							attack = true;
						}
						else
						{
							//if can not attack by combo, assume multiple is equal to one.
							if (_pet.hasViolentRageBuff() || _pet.hasInFocoEnergia_Attack())
							{
								attack = true;
								multiple = 1.0f;
								wipeOffCount = 1;
								calculateAttack(_pet, multiple, enemyTeam, param, attackInfo, wipeOffCount);
							}
						}
						attackInfo.leftHp = _pet.curHp;
					}
				}
				if(attack == true)
				{
					pa.appendAction(attackInfo);
				}
				
			}

		}
		_loop.Enqueue (pa);
		endAttack();
	}
	
	public void startAttack(AttackParameter param)//进攻
	{
		BattleUtility.attackPriorityBySpeed (selfTeam, enemyTeam, param, ref attackPriority);
		Taunts_Skill_Cast taunts = null;
		Pet temp_tank = findTaunts(ref taunts);
		if (temp_tank != null)
		{
			if(temp_tank.isAlive)
			{
				startAttackBySpeedPriority(param, temp_tank, taunts);
			}
			else
			{
				startAttackBySpeedPriority(param);
			}
		}
		else
		{	
			startAttackBySpeedPriority(param);
		}
	}

	private void appendTaunts(ActionParameter attXP, Pet tank, Taunts_Skill_Cast taunts)
	{
		if (taunts != null && tank != null && tank.isAlive)
		{
			Action nAction = new Action();
			nAction.castSkill.Add(taunts);
			nAction.attacker_index = taunts.pveindex;
			nAction.leftHp = tank.curHp;
			attXP.appendAction(nAction);
		}
	}
	
	
	public void endAttack()
	{
		onRecountingSkillRound ();
		whoCast.Spellcaster.Clear ();
		changePearsWho.Spellcaster.Clear();
		bool alive_in_team = false;
		foreach (Pet pet in selfTeam.team)
		{
			if(pet != null && pet.isAlive)
			{
				alive_in_team = true;
				break;
			}
		}
		if (!alive_in_team)
		{
			MatchEnd matchend = new MatchEnd();
			matchend.isWin = false;
			_loop.Enqueue (matchend);
			_battlephase = BATTLE_PHASE.BATTLE_PHASE_LOSE;
			TemporyData.getInstance().anylizeBattle(matchend,subDungeons, selfTeam, ReviveTimes, RoundTh);
		}
		else
		{
			alive_in_team = false;
			foreach(Pet pet in enemyTeam)
			{
				if(pet != null && pet.isAlive)
				{
					alive_in_team = true;
					break;
				}
			}
			if (!alive_in_team)
			{
				WaveTh ++;
				if (WaveTh > subDungeons.waves)
				{
					this.staticsBattle();
					MatchEnd matchend = new MatchEnd ();
					matchend.isWin = true;
					_loop.Enqueue (matchend);
					_battlephase = BATTLE_PHASE.BATTLE_PHASE_WIN;
					TemporyData.getInstance().anylizeBattle(matchend,subDungeons, selfTeam, ReviveTimes, RoundTh);
				}
				else
				{
					onRoundBegin (false);
				}
			}
			else
			{
				keepAttack ();
			}
		}
	}

	private void staticsBattle()
	{
		TemporyData.getInstance().battlePetStatics.Clear();
		foreach(Pet _pet in selfTeam.team)
		{
			if(_pet != null)
			{
				WinBattleCheckSumParam param = new WinBattleCheckSumParam(_pet.number, _pet.id, _pet.level,
						new int[]{_pet.additionalHP, _pet.additionalAtt, _pet.additionalCure, _pet.additionalSpeed}, 
				    	_pet.att, _pet.HP, _pet.cure, _pet.defense, 0);
				TemporyData.getInstance().battlePetStatics.Add (param);
			}
		}
		foreach(Pet _pet in enemyTeam)
		{
			if(_pet != null)
			{
				WinBattleCheckSumParam param = new WinBattleCheckSumParam(_pet.number, _pet.id, _pet.level,
						new int[]{_pet.additionalHP, _pet.additionalAtt, _pet.additionalCure, _pet.additionalSpeed}, 
				    	_pet.att, _pet.HP, _pet.cure, _pet.defense, 1);
				TemporyData.getInstance().battlePetStatics.Add (param);
			}
		}
	}
	
	/// <summary>
	/// Finds the taunts.
	/// 主要考虑到嘲讽会反弹
	/// </summary>
	/// <param name="taunts">Taunts.</param>
	private Pet findTaunts(ref Taunts_Skill_Cast taunts)
	{
		if (whoCast == null)
		{
			return null;
		}
		bool hasTaunt = false;
		Pet temp_Tank = null;
		EffectController ec = onApplicationLaunched.skillController.effectController;
		Effect ef = null;
		foreach (int i in whoCast.Spellcaster)
		{
			foreach (Pet pet in selfTeam.team)
			{
				if (pet != null && pet.isAlive && pet.pveIndex == i)
				{
					skill s = onApplicationLaunched.skillController.getSkill(pet.pSkill);
					if (s != null && s.effect != null)
					{
						foreach (int ii in s.effect)
						{
							ef = ec.getEffect(ii);
							if (ef != null && ef.operation == 13)
							{
								temp_Tank = pet;
								replaceTaunts(new Skill_Round(s, ef.parameter.round, pet.pveIndex));
								hasTaunt = true;
								taunts = new Taunts_Skill_Cast(4);
								taunts.trigger_skill_Id = s.id;
								taunts.duration = ef.parameter.round;
								taunts.pveindex = i;
								break;
							}
						}
					}
				}
			}
		}
		if (!hasTaunt)
		{
			temp_Tank = findTauntsFromDuration();
		}
		return temp_Tank;
	}

	private Pet findTauntsFromDuration()
	{
		Pet temp_tank = null;
		Skill_Round sk_rd = findTauntsFromDurSkill ();
		if (sk_rd != null)
		{
			foreach (Pet pet in selfTeam.team)
			{
				if (pet != null && pet.pveIndex == sk_rd.pve_index && pet.isAlive)
				{
					temp_tank = pet;
				}
			}
		}
		return temp_tank;
	}

	private void replaceTaunts(Skill_Round sk_rd)
	{
		Skill_Round old = findTauntsFromDurSkill();
		if (old != null)
		{
			durSkill.Remove(old);
		}
		durSkill.Add(sk_rd);
	}

	private Skill_Round findTauntsFromDurSkill(bool reload = false)
	{
		Skill_Round sk_rd = null;
		foreach(Skill_Round sr in durSkill)
		{
			skill s = sr.pskill;
			Effect ef = null;
			EffectController ec = onApplicationLaunched.skillController.effectController;
			if (s != null && s.effect != null)
			{
				foreach (int i in s.effect)
				{
					ef = ec.getEffect(i);
					if (ef != null && ef.operation == 13)
					{
						if (reload)
						{
							sr.leftRound++;
						}
						sk_rd = sr;
						break;
					}
				}
			}
		}
		return sk_rd;
	}
	
	private void calculateAttack(Pet pet, float multiple, List<Pet> enemies, AttackParameter param, Action attackInfo, int wipeOffCount)
	{
		Dgift douAtt=null;
		bool result = BattleUtility.launchGroupAttack (wipeOffCount, ref douAtt);

		if (result)
		{
			calculateMultiple(pet, multiple, enemies, param, attackInfo, douAtt);
		}
		else
		{
			calculateSingle (pet, multiple, enemies, param, attackInfo);
		}
	}
	
	private void calculateMultiple(Pet pet, float multiple, List<Pet> enemies, AttackParameter param, Action attackInfo, Dgift douAtt)
	{
		bool inFrocoEnergia = pet.hasInFocoEnergia_SufferDamage();
		if (inFrocoEnergia)//疯狂能量
		{
			return;
		}
		attackInfo.attacker_index = pet.pveIndex;
		attackInfo.type = (Property_Type)pet.attribute;
		bool capSkill = false;
		Pet leader = selfTeam.getLeader ();
		float totalPrimitiveDamage = leader.processAttack(selfTeam, pet ,BattleUtility.getSelfDeadCount (selfTeam),ref attackInfo, ref capSkill) * multiple;
		totalPrimitiveDamage = pet.comboEnhanceAttack(param, selfTeam, totalPrimitiveDamage); //要不要融合？不融合数据有问题
		totalPrimitiveDamage = GiftBattle.improveFireIceWoodAttack ((float)totalPrimitiveDamage, (Property_Type)pet.attribute);
		totalPrimitiveDamage = GiftBattle.ImproveAttackByCombo (totalPrimitiveDamage, param);
		totalPrimitiveDamage = pet.criticalAttack (totalPrimitiveDamage , ref attackInfo);
		attackInfo.leftHp = pet.curHp;
		if (capSkill)
		{
			attackInfo.triggerCapSkill = leader.lSkill;
		}
		float retPrimitive = totalPrimitiveDamage;
		
		if(douAtt == null)
		{
			throw new DragonException("Double_Attack is Error.");
		}
		List<TempClass> selecteds = null;
		BattleUtility.selectGroupTarget (pet, totalPrimitiveDamage, out selecteds, enemies, douAtt);
		int count = selecteds.Count - 1;
		int newCount = 0;
		float factor = 1.0f;
		GiftBattle.doubleAttackByPearl ((Property_Type)pet.attribute, param, ref newCount, ref factor);
		for (int i = 0; i < newCount; i++)
		{
			if (i == newCount - 1)
			{
				totalPrimitiveDamage *= factor;
				selecteds = null;
				BattleUtility.selectGroupTarget(pet, totalPrimitiveDamage, out selecteds, enemies, douAtt);
			}
			bool soul = false;
			foreach (TempClass selected in selecteds)
			{
				if (selected != null && selected.pet != null && selected.pet.isAlive)
				{
					pet.debuffAttack (selected.pet, ref attackInfo, attackPriority);
					pet.TastBlood (totalPrimitiveDamage, selected.pet, selfTeam, ref attackInfo);
					//疯狂
					selected.finalDamage = pet.violent_rage (selected.finalDamage , multiple, count, selfTeam, ref attackInfo);
					if (!soul)
					{
						soul = true;
						selected.finalDamage = pet.focoEnergiaByAttack(selected.finalDamage, ref attackInfo, selfTeam);
					}
					count--;
					#if DEBUG_ON
					GeneralDebugger.ConsoleDebug ("defend = " + selected.pet.curDefense);
					GeneralDebugger.ConsoleDebug ("attack = " + selected.finalDamage);
					GeneralDebugger.ConsoleDebug ("total damage = " + GeneralDebugger.Second);
					#endif
					//传统攻击，先扣HP，获胜判断统一处理
					selected.pet.curHp -= MathHelper.MidpointRounding(selected.finalDamage);
					selected.pet.checkAlive();
					attackInfo.sufferAttack.Add(new Suffer(selected.pet.pveIndex, selected.pet.curHp, MathHelper.MidpointRounding(selected.primitiveDamage), MathHelper.MidpointRounding(selected.finalDamage)));
					bool PassiveSkillEffectByIcemirroe = false;
					pet.doIcePiece(multiple, selected.pet, enemies, PassiveSkillEffectByIcemirroe, ref attackInfo);
				}
			}
		}
		attackInfo.primitiveAttack = MathHelper.MidpointRounding(retPrimitive);
		attackInfo.sharedDamage = 0;
	}
	
	public void calculateSingle(Pet pet, float multiple, List<Pet> enemies, AttackParameter param, Action attackInfo)
	{
		bool inFrocoEnergia = pet.hasInFocoEnergia_SufferDamage();
		if (inFrocoEnergia)//疯狂能量
		{
			return;
		}
		attackInfo.attacker_index = pet.pveIndex;
		attackInfo.type = (Property_Type)pet.attribute;
		bool capSkill = false;
		Pet leader = selfTeam.getLeader ();
		float totalPrimitiveDamage = pet.processAttack(selfTeam, pet, BattleUtility.getSelfDeadCount (selfTeam), ref attackInfo, ref capSkill) * multiple;
		totalPrimitiveDamage = pet.comboEnhanceAttack(param, selfTeam, totalPrimitiveDamage);
		totalPrimitiveDamage = GiftBattle.improveFireIceWoodAttack ((float)totalPrimitiveDamage, (Property_Type)pet.attribute);
		totalPrimitiveDamage = GiftBattle.ImproveAttackByCombo (totalPrimitiveDamage, param);
		totalPrimitiveDamage = pet.criticalAttack (totalPrimitiveDamage , ref attackInfo);
		totalPrimitiveDamage = pet.violent_rage (totalPrimitiveDamage, multiple, 0, selfTeam,ref attackInfo);
		totalPrimitiveDamage = pet.focoEnergiaByAttack(totalPrimitiveDamage, ref attackInfo, selfTeam);
		attackInfo.leftHp = pet.curHp;
		if (capSkill)
		{
			attackInfo.triggerCapSkill = leader.lSkill;
		}
		float retPrimitiveDamage = totalPrimitiveDamage;
		float hurt = 0;
		float primitive = 0;
		Pet temp_pet = null;
		BattleUtility.selectDamageTarget (pet, totalPrimitiveDamage, ref temp_pet, enemies, ref _curTarget, ref hurt, ref primitive);
		if(temp_pet != null)
		{
			int new_count = 0;
			float factor = 1.0f;
			GiftBattle.doubleAttackByPearl ((Property_Type)pet.attribute, param, ref new_count, ref factor);
			for (int i = 0; i < new_count; i++)
			{
				if(i == new_count-1)
				{
					totalPrimitiveDamage *= factor;
					if (temp_pet != null && temp_pet.isAlive)
					{
						BattleUtility.calculateDamageS (pet, temp_pet, totalPrimitiveDamage, ref primitive, ref hurt);
					}
				}
				if (!temp_pet.isAlive)
				{
					hurt = 0;
					primitive = 0;
					temp_pet = null;
					BattleUtility.selectDamageTarget (pet, totalPrimitiveDamage, ref temp_pet, enemies, ref _curTarget, ref hurt, ref primitive);
				}
				else
				{
					MathHelper.KeepGreaterOne(ref primitive);
					MathHelper.KeepGreaterOne(ref hurt);
				}
				//先做debuff&blood，再算最后伤害值，防止负数！
				if(temp_pet != null && temp_pet.isAlive)
				{
					pet.debuffAttack (temp_pet, ref attackInfo, attackPriority);
					pet.TastBlood (totalPrimitiveDamage, temp_pet, selfTeam, ref attackInfo);
					
					#if DEBUG_ON
					GeneralDebugger.ConsoleDebug ("defend = " + temp_pet.curDefense);
					GeneralDebugger.ConsoleDebug ("attack = " + primitive);
					GeneralDebugger.ConsoleDebug ("total damage = " + GeneralDebugger.Second);
					#endif
					
					temp_pet.curHp -= MathHelper.MidpointRounding(hurt);
					temp_pet.checkAlive();
					attackInfo.sufferAttack.Add(new Suffer(temp_pet.pveIndex, temp_pet.curHp, MathHelper.MidpointRounding(primitive), MathHelper.MidpointRounding(hurt)));
				}
				bool PassiveSkillEffectByIcemirroe = false;
				pet.doIcePiece(multiple, temp_pet, enemies, PassiveSkillEffectByIcemirroe, ref attackInfo);
			}
			attackInfo.primitiveAttack = MathHelper.MidpointRounding(retPrimitiveDamage);
			attackInfo.sharedDamage = 0;
		}
	}
	
	public void enemyAttackSingle(Pet enemy, Pet tank, PetTeam selfTeam, bool soul, AttackParameter param, ref Action attackInfo)
	{
		//怪物副本，敌方准备攻击之前，需要修改dq = x, 所以boss攻击力有机会随机、也可以随着回合数增加而增加；
		float primitiveDamage = BattleUtility.bossInViolentStatus (AttackTimeInRound, BossViolentRound, enemy, enemyResp.data.violent);
		enemy.bossBecomeViolent (BossViolentRound, AttackTimeInRound, enemy, ref attackInfo);
		enemy.Weaken(ref primitiveDamage, ref attackInfo);//重新计算伤害值
		enemy.curHp = (int)Math.Ceiling(enemy.Poison(enemy.curHp, ref attackInfo));
		primitiveDamage = enemy.Desease(primitiveDamage, ref attackInfo);
		enemy.Seal(ref attackInfo);
		enemy.Icey(ref attackInfo);
		enemy.doEvilDebuff (ref attackInfo);
		attackInfo.attacker_index = enemy.pveIndex;
		attackInfo.type = (Property_Type)enemy.attribute;
		attackInfo.leftHp = enemy.curHp;
		if(!enemy.isAlive)
		{
			return;
		}
		//根据仇恨吸引，先处理被攻击的PET
		bool tauntsStatus = false;
		if (tank == null)
		{
			tank = BattleUtility.selectTargetDepandsOnAI(enemy, primitiveDamage, selfTeam);
		}
		else
		{
			tauntsStatus = true;
		}
		if (tank == null) 
		{
			return;
		}
		tank.doEmpireDefend (enemy, ref primitiveDamage, ref attackInfo);
		
		if (primitiveDamage <= 0)
		{
			Suffer suf0 = new Suffer(tank.pveIndex, tank.curHp, MathHelper.MidpointRounding(primitiveDamage), 0 , null, tank.protectShield, tank.getCurGodFarmPro());
			attackInfo.sufferAttack.Add(suf0);
			return;
		}
		
		bool shared = false;
		Scrifice_Skill_Cast hitted = null;
		float finalDamage = 0;
		float sharedDamage = 0;
		float defendedDamage = 0;
		float factDamage = 0;
		bool capSkill = false;
		Pet leader = selfTeam.getLeader ();
		Pet aimpet = selfTeam.getAimPet ();
		bool flag = selfTeam.beAimPetIsFriend ();
		List<TrigglerInfo> triggerInfos = null;
		int selfAlive = BattleUtility.getSelfAliveCount(selfTeam);
		
		defendedDamage = primitiveDamage - tank.curDefense;
		if (tauntsStatus)
		{
			factDamage = tank.reduceDamageByTaunts(defendedDamage, enemy.attribute);
		}
		else
		{
			factDamage = defendedDamage;
		}
		factDamage = tank.processDamage (selfTeam, tank, factDamage, enemy.attribute, ref capSkill, ref triggerInfos);
		factDamage = tank.focoEnergiaByDamage (factDamage);
		factDamage = GiftBattle.reduceDamageByPearl (factDamage, param);
		factDamage = tank.aboRoarDefend (factDamage, ref attackInfo);
		if(leader != null && leader.isAlive)
		{
			factDamage = leader.getRescue (tank, selfTeam.getCaptainSkill(), factDamage, enemy.attribute, ref attackInfo);
		}
		if(aimpet != null && aimpet.isAlive)
		{
			if (flag)
			{
				factDamage = aimpet.getRescue (tank, selfTeam.getAimCaptainSkill(), factDamage, enemy.attribute, ref attackInfo);
			}
			
		}
		finalDamage = factDamage;
		if (selfAlive <= 1)
		{
			soul = false;//对方只剩下一个怪了，所以成了单怪战斗，就不再溅射
		}
		if (soul)
		{
			tank.getSoulDamage(ref finalDamage, ref sharedDamage, finalDamage, selfAlive);
		}
		finalDamage = tank.reduceDamageByShield (finalDamage);
		finalDamage = tank.doGodFarmProtect (finalDamage);
		tank.reflectDamage (finalDamage, enemy, ref attackInfo);
		Pet backUp = tank.Clone () as Pet; //克隆继续调整，最开始显示的时候，牺牲和被攻击只显示它自己
		tank = tank.sacrifice (selfTeam, tank, finalDamage, enemy.pveIndex, ref attackInfo, ref shared, ref hitted);
		tank.curHp -= MathHelper.MidpointRounding(finalDamage);
		tank.checkAlive (selfTeam, ref attackInfo);
		Suffer suf = null;
		if (shared)
		{
			hitted. hitted = new Suffer(tank.pveIndex, tank.curHp, MathHelper.MidpointRounding(defendedDamage), MathHelper.MidpointRounding(finalDamage), triggerInfos, tank.protectShield, tank.getCurGodFarmPro());
			suf = new Suffer (backUp.pveIndex,backUp.curHp, -1, -1, triggerInfos,backUp.protectShield, backUp.getCurGodFarmPro());
		}
		else
		{
			suf = new Suffer(tank.pveIndex, tank.curHp, MathHelper.MidpointRounding(defendedDamage), MathHelper.MidpointRounding(finalDamage), triggerInfos, tank.protectShield, tank.getCurGodFarmPro());
		}
		attackInfo.sufferAttack.Add(suf);

		//被攻击之后计算队友的溅射伤害；
		//最后计算溅射伤害不受减伤等的影响
		if (soul)
		{
			foreach (Pet pet in selfTeam.team)
			{
				if (pet != null && pet.isAlive && pet.id != tank.id)
				{
					float other = pet.processDamage (selfTeam, pet, sharedDamage, -1, ref capSkill);
					other = pet.focoEnergiaByDamage (other);
					other = GiftBattle.reduceDamageByPearl (other, param);
					other = pet.aboRoarDefend (other, ref attackInfo);
					if(leader != null && leader.isAlive)
					{
						other = leader.getRescue (pet, selfTeam.getCaptainSkill(), other, enemy.attribute, ref attackInfo);
					}
					if(aimpet != null && aimpet.isAlive)
					{
						if (flag)
						{
							other = aimpet.getRescue (pet, selfTeam.getAimCaptainSkill(), other, enemy.attribute, ref attackInfo);
						}
					}
					other = pet.reduceDamageByShield (other);
					other = pet.doGodFarmProtect (other);
					pet.curHp -= MathHelper.MidpointRounding(other);
					pet.checkAlive(selfTeam, ref attackInfo);
					SharedDamage sated = SharedDamage.createInstance(pet.pveIndex, pet.curHp, MathHelper.MidpointRounding(other), pet.protectShield, pet.getCurGodFarmPro());
					attackInfo.sharedAttack.Add(sated);
				}
			}
		}
		attackInfo.primitiveAttack = MathHelper.MidpointRounding(primitiveDamage);
		attackInfo.sharedDamage = MathHelper.MidpointRounding(sharedDamage);
	}
	
	private void getDropInfo(ref int item_egg_count, 
	                         ref int item_bettery_count,
	                         ref int item_box_count,
	                         ref int item_coin,
	                         ref int exp)
	{
		item_egg_count = 0;
		item_bettery_count = 0;
		item_box_count = 0;
		item_coin = 0;
		exp = 0;
		if (enemyResp != null)
		{
			LinkedListNode<OneRound> n = enemyResp.rounds.First;
			OneRound round = null;
			while (n != null)
			{
				round = n.Value;
				if (round.currentRound == WaveTh)
				{
					int arg_int = round.monsters.Length;
					for (int i = 0; i < arg_int; i ++)
					{
						Pet mone = enemyTeam[i];
						if (mone != null)
						{
							if(!mone.isAlive)
							{
								Monster mo = round.monsters[i];
								getOneMonsterDropInfo(mo, ref item_egg_count, ref item_bettery_count, ref item_box_count, ref item_coin, ref exp);
							}
						}
					}
					break;
				}
				else if (round.currentRound < WaveTh)
				{
					foreach (Monster mo in round.monsters)
					{
						getOneMonsterDropInfo(mo, ref item_egg_count, ref item_bettery_count, ref item_box_count, ref item_coin, ref exp);
					}
				}
				else
				{
					break;
				}
				n = n.Next;
			}
		}
	}
	
	public void getOneMonsterDropInfo(Monster monster, 
	                                  ref int item_egg_count, 
	                                  ref int item_bettery_count,
	                                  ref int item_box_count,
	                                  ref int item_coin,
	                                  ref int exp)
	{
		if(monster != null)
		{
			item_coin += (monster.coin + monster.baseCoin) ;
			item_egg_count += monster.egg ;
			if(monster.extraEgg != null)
			{
				item_egg_count += monster.extraEgg.Length ;
			}
			if(monster.boss > 0)
			{
				item_egg_count += 1;
			}
			if(monster.coin > 0)
			{
				item_box_count += 1;
			}
			exp += monster.baseExp ;
		}
	}
	
	public BattleData getBattleDataCopy()
	{
		BattleData data = new BattleData ();

		data.status = (int)_battlephase;
		data.curRound = RoundTh;
		data.curWave = WaveTh;
		data.selfTeam = selfTeam;
		data.enemyTeam = enemyTeam.ToArray();
		data.battleResp = enemyResp;
		data.subDungeons = subDungeons;
		data.skillRound = SkillRound.ToArray();
		data.whoCast = whoCast.Spellcaster.ToArray();
		data.changePealWho = changePearsWho.Spellcaster.ToArray();
		data.durSkill = durSkill.ToArray();
		data.isFriendOrStranger = isFriendOrStanger;
		data.AttackTimeInRound = AttackTimeInRound;

		data.auto = TemporyData.getInstance().autoBattle;

		this.getDropInfo(ref data.item_egg_count, 
		                 ref data.item_power_count, 
		                 ref data.item_box_count, 
		                 ref data.item_coin, 
		                 ref data.exp);
		return data;
	}
	
	private void ui_Action(BaseEvent pa)
	{
		switch (pa.EventID) 
		{
		case Event_Type.EVENT_ATTACK:
			AttackParameter a = pa.para as AttackParameter;
			startAttack(a);
			break;
		case Event_Type.EVENT_CAST_SKILL:
			CastSkillParameter c = pa.para as CastSkillParameter;
			foreach (int i in c.Spellcaster)
			{
				if (!onSetttlementRightNow(i))
				{
					whoCast.Spellcaster.Add(i);
				}
				else
				{
					changePearsWho.Spellcaster.Add(i);
				}
			}
			break;
		case Event_Type.EVENT_LOCK_TARGET:
			_curTarget = pa.arg0;
			break;
		case Event_Type.EVENT_UNLOCK_TARGET:
			_curTarget = -1;
			break;
		case Event_Type.EVENT_REVIVE:
			onRevive();
			break;
		default:
			break;
		}
	}
	
	private void http_OnReceive(Response response)
	{
		int act = response.act;
		switch (act) 
		{
		case 400:
			GeneralDebugger.ConsoleDebug ("##### Battle is begining ! ");
			enemyResp = response as BattleResponse;
			WaveTh = 1;
			onMatchBegin (false);
			onRoundBegin (false);
			break;
		default:
			break;
		}
	}
	
	private void sock_OnReceive(SFS.Proto.MsgHead head, object obj)
	{//这里的接受函数没有vs没有用,当时准备做pvp的,现在放这里就是备个档;
		SockReqFactory sock = SockReqFactory.getInstance();
		if (head.opcode == 8) 
		{
			byte[] buf = sock.instanceSockReq(112, sock.AutoMatchGenerate(1, 1));
			onApplicationLaunched.networkEngine.sockEngine.Send(buf, false);
			Console.WriteLine("OP_USER_LOGIN_RET is ok");
		}
		else if(head.opcode == 113)
		{
			if(head.errcode == 0)
			{
				Console.WriteLine("OP_AUTO_MATCH_RET is ok.");
			}
			else
			{
				Console.WriteLine ("OP_AUTO_MATCH_RET is wrong = " + head.errcode);
			}
		}
		else if(head.opcode == 114)
		{
			if(head.errcode == 0)
			{
				SFS.Proto.MatchResult result = obj as SFS.Proto.MatchResult;
				byte[] buf = sock.instanceSockReq(33793, sock.RoomIDGenerate(result.roomID));
				onApplicationLaunched.networkEngine.sockEngine.Send(buf, false);
				Console.WriteLine("OP_AUTO_MATCH_BRO is ok.  roomID = " + result.roomID);
			}
			else
			{
				Console.WriteLine ("OP_AUTO_MATCH_BRO is error = " + head.errcode);
				Console.WriteLine ("Try to send op_auto_match again.");
				byte[] buf = sock.instanceSockReq(112, sock.AutoMatchGenerate(1, 1));
				onApplicationLaunched.networkEngine.sockEngine.Send(buf, false);
			}
		}
		else if(head.opcode == 33794)
		{
			if(head.errcode == 0)
			{
				SFS.Proto.PetInfo leader = onApplicationLaunched.petController.getLeaderInfo(2);
				SFS.Proto.PetInfo aim = onApplicationLaunched.petController.getAimPetInfo(onApplicationLaunched.petController.getLeader(2));
				byte[] buf = sock.instanceSockReq(8201, sock.TeamGenerate(onApplicationLaunched.playerController.ur_id, 
				                                                                       onApplicationLaunched.playerController.ur_name,
				                                                                       onApplicationLaunched.playerController.ur_level,
				                                                                       aim,
				                                                                       leader,
				                                                                       onApplicationLaunched.petController.getTeamMember(2)));
				onApplicationLaunched.networkEngine.sockEngine.Send(buf, false);
				Console.WriteLine("OP_JOIN_ROOM_RET is ok");
			}
			else
			{
				Console.WriteLine ("OP_JOIN_ROOM_RET is wrong = " + head.errcode);
			}
		}
		else if(head.opcode == 8208)
		{
			if(head.errcode == 0)
			{
				Console.WriteLine("OP_G_TEAM_INFO_RET is ok");
			}
			else
			{
				Console.WriteLine (" OP_G_TEAM_INFO_RET is wrong = " + head.errcode);
			}
		}
		else if(head.opcode == 8193)
		{
			if(head.errcode == 0)
			{
				SFS.Proto.PvpInfo info = obj as SFS.Proto.PvpInfo;
				if(info != null)
				{
					SFS.Proto.PvpTeam team = info.team1;
					if(team.id == onApplicationLaunched.playerController.ur_id)
					{
						team = info.team2;
					}
				}
				else
				{
					Console.WriteLine ("OP_OPPONENT_INFO command has no body packet.");
				}
				Console.WriteLine (" OP_OPPONENT_INFO is ok.");
			}
		}
	}

	/// <summary>
	/// Gets the add pearl time.
	/// </summary>
	/// <returns>回合珠动画和消除回合动画加起来的总时长.</returns>
	public float getAddPearlTime()
	{
		float playerPearlAnimationTime = 0f;
		BattleUtility.addPearlTime (selfTeam, ref playerPearlAnimationTime);
		return playerPearlAnimationTime;
	}

	/// <summary>
	/// Gets the ice pear time.
	/// </summary>
	/// <returns><c>true</c>, if ice pear time was gotten, <c>false</c> otherwise.</returns>
	/// <param name="pveIndex">Pve index.</param>
	/// <param name="pearTimeIce">Pear time ice.</param>
	public bool getIcePearTime(int pveIndex, ref float pearTimeIce)
	{
		return BattleUtility.icePearTime (selfTeam, pveIndex, ref pearTimeIce);
	}
}
