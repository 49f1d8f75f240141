/*
 * Runs one turn-based battle between the player's team and an enemy team by building message
 * objects (MatchBegin, RoundBegin, ActionParameter, KeepFighting, MatchRevive, MatchEnd) and
 * enqueuing them on InitData for playback elsewhere. Init or reload sets up the state through
 * stateInit, which registers ui_Action with the event center, and then runs MatchBegin, RoundBegin
 * and keepAttack. After that, UI events drive each attack: StartAttack orders pets by speed, lets
 * taunt casters act first and then runs every living pet's attack. endAttack then resets passive
 * cooldowns, and checkOverOrToNext decides between a loss, the next wave or a win. Passive
 * cooldowns live in the two Skill_Round lists and this attack's casters in the two
 * CastSkillParameter objects; getBattleDataCopy and reload save and restore them.
 */
using System;
using System.Collections.Generic;
public class TechBattle
{
	/// <summary>
	/// Current wave number. It is set to 1 for a new battle and raised by checkOverOrToNext each
	/// time the enemy team is wiped out.
	/// </summary>
	private int WaveTh;
	/// <summary>
	/// Counts keepAttack calls. While it is 0, passive cooldowns are not reduced.
	/// </summary>
	private int RoundTh;
	private PetTeam selfTeam;
	private TechBattleInitData InitData;
	private NotifyUserInputDelegate userInputDelegate;
	/// <summary>
	/// Battle phase. stateInit sets it to BEGIN, MatchBegin to ONGOING, checkOverOrToNext to WIN or
	/// LOSE, and Destory to END.
	/// </summary>
	private TechBattleInitData.BATTLE_PHASE _battlephase;
	/// <summary>
	/// PVE target locked by the player and shared by all own pets; -1 means no lock.
	/// </summary>
	private int _curTarget;
	private int _castTauntPveIndex;
	private EventCenter _eventCenter;
	/// <summary>
	/// Raised once per keepAttack, reset to 0 when a new wave starts and set to 20 by onRevive; it
	/// feeds the boss violent countdown.
	/// </summary>
	private int AttackTimeInRound;
	/// <summary>
	/// Boss violent round for the current PVE wave, read from PveTechBattleInitData in RoundBegin.
	/// </summary>
	private int BossViolentRound;
	private int ReviveTimes;
	private SkillController skCtrl;
	private EffectController effCtrl;
	/// <summary>
	/// One Skill_Round per living own pet that has a passive skill, keyed by pve_index. A leftRound
	/// of 0 means the skill can be cast.
	/// </summary>
	private List<Skill_Round> selfPaSkillRound = new List<Skill_Round>();
	private List<Skill_Round> enemyPaSkillRound = new List<Skill_Round>();
	/// <summary>
	/// pveIndex values of own pets casting their passive in the current attack. Filled by
	/// ui_Action, read during the attack and cleared in endAttack after the cooldowns are reset.
	/// </summary>
	private CastSkillParameter selfPaCast = new CastSkillParameter();
	private CastSkillParameter enemyPaCast = new CastSkillParameter();
	/// <summary>
	/// Acting order of every pet on both sides for the current attack, rebuilt by
	/// BattleUtility.attackPriorityBySpeed.
	/// </summary>
	private List<Pet> attackPriority = new List<Pet>();
	/// <summary>
	/// Pets whose passive has a taunt effect and that act before everyone else in the current
	/// attack. Cleared in sortBySpeed.
	/// </summary>
	private List<Pet> _castTauntPets = new List<Pet>();
	/// <summary>
	/// PVP target locks, mapping an own pet's pveIndex to the target the player chose for it.
	/// </summary>
	private Dictionary<int, int> _curTargetPvp = new Dictionary<int, int>();

	public static bool beCurBattlePvp = false;
	public static bool beAutoBattlePvp = false;
	public static int curRoundInPvp = 0;			//当前回合数
	/// <summary>
	/// Rebuilt in every PVP RoundBegin, with one gs attack multiplier per team taken from
	/// attackAdditionalFromGs.
	/// </summary>
	public static Dictionary<PetTeam,float> attAddDicPVP = new Dictionary<PetTeam, float>();  //记录每个队的gs攻击加成
	#region property
    /// <summary>
    /// 战斗类型。PVE、PVE
    /// </summary>
    /// <value>The type of the battle.</value>
    public int BattleType
    {
		get { return InitData.BattleType; }
    }

    /// <summary>
    /// 是否是PVP战斗
    /// </summary>
    /// <value><c>true</c> if be battle PV p; otherwise, <c>false</c>.</value>
    public bool beBattlePVP
    {
		// InitData.BattleType uses 1 for PVP, while the saved BattleData uses 1 for PVE.
		get { return InitData.BattleType == 1; }
    }
    #endregion
	#region Revive&Quit
	/// <summary>
	/// 返回战斗数据Copy
	/// </summary>
	/// <returns>The battle data copy.</returns>
	public BattleData getBattleDataCopy()
	{
		BattleData data = new BattleData ();
		// The saved code is inverted relative to InitData.BattleType: 1 for PVE and 2 for PVP.
		// reload relies on this mapping to choose the concrete init data class.
		data.battleType = !beBattlePVP ? 1 : 2;
		data.status = (int)_battlephase;
		data.curRound = RoundTh;
		data.curWave = WaveTh;
		data.selfTeam = selfTeam;
		data.InitData = InitData;
		data.selfPaCast = selfPaCast.Spellcaster.ToArray();
		data.enemyPaCast = enemyPaCast.Spellcaster.ToArray();
		data.selfPaSkillRound = selfPaSkillRound.ToArray();
		data.enemyPaSkillRound = enemyPaSkillRound.ToArray ();
		data.AttackTimeInRound = AttackTimeInRound;
		
		// Stores the same saved code in the player prefs.
		onApplicationLaunched.playerController.prefs.battleType = data.battleType;
		
		return data;
	}
	
	/// <summary>
	/// 重新载入上次中断的战斗数据
	/// </summary>
	/// <param name="data">Data.</param>
	public void reload (BattleData data,ref MessageLoop loop)
	{
		if (data == null) {
			throw new DragonException("BattleData is null. We can't start battle");
		}
		selfTeam = data.selfTeam;
		// The concrete init data class has to match the saved code, because RoundBegin and
		// StartAttack cast InitData to PveTechBattleInitData in PVE.
		if (data.battleType == 1) {
			InitData = new PveTechBattleInitData();
		}
		else {
			InitData = new PvpTechBattleInitData();
		}
		
		// Only these fields are copied from the saved init data. The message loop is the one
		// passed by the caller, not the saved one.
		InitData.selfWhichTeam = data.InitData.selfWhichTeam;
		InitData.isFriendOrStanger = data.InitData.isFriendOrStanger;
		InitData.aimPet = data.InitData.aimPet;
		InitData.BattleType = data.InitData.BattleType;
		InitData.enemyTeam = data.InitData.enemyTeam;
		InitData.totalRound = data.InitData.totalRound;
		InitData.EnemyItem = data.InitData.EnemyItem;
		InitData.enemyResp = data.InitData.enemyResp;
		InitData.subDungeons = data.InitData.subDungeons;
		InitData.setMsgLoop (loop); 
		
		// stateInit resets the phase and the locked target, so the saved phase, wave and round are
		// applied after it.
		stateInit ();
		
		_battlephase = (TechBattleInitData.BATTLE_PHASE)data.status;
		WaveTh = data.curWave;
		RoundTh = data.curRound;
		
		// A battle saved after a win is not resumed; only the MatchEnd message and the statistics
		// are produced.
		if( _battlephase == TechBattleInitData.BATTLE_PHASE.BATTLE_PHASE_WIN)
		{
			notificationGameOver( true );
			return;
		}
		// Each living pet's buff and debuff durations go up by one before MatchBegin(true). That
		// call ends in keepAttack, whose updateBuffAndDeBuffWRO pass runs over every living pet
		// again.
		incBufAndDebuffOfTeam (selfTeam);
		incBufAndDebuffOfTeam (InitData.enemyTeam);
		recoveryPaCast (data.selfPaCast, selfPaCast);
		recoveryPaCast (data.enemyPaCast, enemyPaCast);
		recoverySkillRound (data.selfPaSkillRound, selfPaSkillRound);
		recoverySkillRound (data.enemyPaSkillRound, enemyPaSkillRound);
		AttackTimeInRound = data.AttackTimeInRound;
		TemporyData.getInstance().autoBattle = data.auto;

		// The reload path skips the team copy, enemy generation, HP setup and captain skills, and
		// only rebuilds the attack order.
		MatchBegin (true);
	}
	
	/// <summary>
	/// 增加团队runtime剩余时间
	/// </summary>
	/// <param name="team">Team.</param>
	public void incBufAndDebuffOfTeam (PetTeam team)
	{
		// Null slots and dead pets are skipped, so their buff durations stay unchanged.
		foreach (Pet pet in team.team) {
			if (pet != null && pet.isAlive) 
			{
				foreach (Buff buf in pet.ownedBuffArray)
				{
					if (buf != null)
					{
						buf.duration++;
                    }
                }
				foreach (Debuff deBuf in pet.ownedDebuffArray) 
				{
					if (deBuf != null)
					{
						deBuf.duration++;
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// 恢复旧的被动技能释放的施放者
	/// </summary>
	/// <param name="dataPaCast">Data pa cast.</param>
	/// <param name="armPaCast">Arm pa cast.</param>
	public void recoveryPaCast(int[] dataPaCast ,CastSkillParameter armPaCast)
	{
		// Clearing first makes the restore replace the old contents; a null array leaves no
		// casters.
		armPaCast.Spellcaster.Clear();
		if( dataPaCast != null )
		{
			foreach( int pve in dataPaCast)
			{
				armPaCast.appendSkillcaster( pve );
			}
		}
	}
	
	/// <summary>
	/// 恢复被动技能CD轮数
	/// </summary>
	/// <param name="dataPaSkillRound">Data pa skill round.</param>
	/// <param name="selfPaSkillRound">Self pa skill round.</param>
	public void recoverySkillRound( Skill_Round[] dataPaSkillRound, List<Skill_Round> selfPaSkillRound)
	{
		// The parameter hides the field of the same name, so this clears and refills whichever
		// list the caller passes.
		selfPaSkillRound.Clear();
		if( dataPaSkillRound != null )
		{
			foreach( Skill_Round round in dataPaSkillRound)
			{
				selfPaSkillRound.Add( round );
			}
		}
	}
	#endregion
    
    /// <summary>
    /// 关闭上一场战斗。如果上一场战斗是PVE，那么新开的PVE使用这个关闭方法。
    /// </summary>
	public void Destory()
    {
        // The phase is set and the handler unregistered before clearMemory, because clearMemory
        // nulls _eventCenter and userInputDelegate, which unregisterEvent needs.
        GeneralDebugger.ConsoleDebug( " #### tech battle or Pvp is destoryed! #####");
		//关闭战斗恢复状态标记
		onApplicationLaunched.playerController.prefs.isBattleInterrupt = false;
		
        _battlephase = TechBattleInitData.BATTLE_PHASE.BATTLE_PHASE_END;
		_eventCenter.unRegisterEvent( DelegateType.UI_DELEGATE, EventReceiver.BATTLE, userInputDelegate);
        clearMemory();
    }
	
	/// <summary>
	/// Gets the boss status.
	/// </summary>
	/// <returns>The boss status.</returns>
	public int getBossStatus()
	{
		// Remaining rounds before the boss turns violent, computed from the wave's violent round
		// and the attacks made so far in this wave.
		return BattleUtility.bossViolentLeavingRound (BossViolentRound,AttackTimeInRound);
	}
	/// <summary>
	/// Drops the references held by this battle. Most methods dereference these fields, so the
	/// instance is unusable until it is set up again.
	/// </summary>
	private void clearMemory()
	{
		selfTeam = null;
		selfPaSkillRound = null;
		enemyPaSkillRound = null;
		selfPaCast = null;
		enemyPaCast = null;
		if( attackPriority != null)
		{
			attackPriority.Clear();
			attackPriority = null;
		}
		userInputDelegate = null;
		InitData = null;
		_eventCenter = null;
		skCtrl = null;
		effCtrl = null;
		GC.Collect ();
	}
    /// <summary>
    /// 重新计算全队血量
    /// </summary>
    /// <param name="petTeam">Pet team.</param>
    private void processByAll(PetTeam petTeam)
    {
        // Null and dead pets keep their HP. Every living pet starts at the rounded processed HP,
        // with totalHp equal to curHp, so it begins at full health including team bonuses.
        foreach (Pet pet in petTeam.team)
        {
            if (pet != null && pet.isAlive)
            {
                pet.curHp = MathHelper.MidpointRounding(pet.processHp(petTeam, pet));
				pet.totalHp = pet.curHp;
            }
        }
    }
	
	/// <summary>
	/// Teams the init process.
	/// </summary>
	/// <param name="petTeam">Pet team.</param>
	/// <param name="paSkillRound">Pa skill round.</param>
	private void teamInitProcess(PetTeam petTeam, List<Skill_Round> paSkillRound)
	{
		//计算战斗增减血加成
		processByAll (petTeam);
		//遍历出队长的被动技能
		onInitSkillRound (petTeam, paSkillRound);
	}

    /// <summary>
    /// 开启新的战斗（PVP战斗需要重置战斗状态）
    /// 使用此方法之前，一定要判断之前忙碌的战斗是创建的战斗类型和初始化的战斗类型是同一类型的对象。
    /// 例如:如果需要开始PVE战斗，那么一定要销毁PVP战斗，必须保证当前战斗出事话对象和新开的战斗数据类型一致
    /// </summary>
    /// <param name="initData">Init data.</param>
    public void Init( TechBattleInitData initData)
    {
        // Init must receive data of the same concrete type that the battle is meant to run as,
        // because later PVE code casts InitData.
        if (initData == null)
        {
            throw new DragonException("initData is null. We can't start battle");
        }
        GeneralDebugger.ConsoleDebug( "#### PVP Battle is reload ! #####");
		
		// InitData has to be assigned before stateInit, which reads beBattlePVP from it.
		InitData = initData;
		
		stateInit ();
		
        MatchBegin(false);
    }
	/// <summary>
	/// 战斗所有参数的初始化
	/// </summary>
	void stateInit()
	{
		// The interrupt flag is set only once the user guide step has reached 300. Destory sets it
		// back to false.
		if( UserGuide.getInstance( false).data.curStep >= 300)
		{
			//设置当前无法中断战斗
			onApplicationLaunched.playerController.prefs.isBattleInterrupt = true;
		}
		//判断是否是在PVP模式中
		beCurBattlePvp = beBattlePVP;

        // Controllers are fetched again on every start because clearMemory nulls them.
        skCtrl = onApplicationLaunched.skillController;
        effCtrl = onApplicationLaunched.skillController.effectController;
        
		_curTarget = -1;
        _battlephase = TechBattleInitData.BATTLE_PHASE.BATTLE_PHASE_BEGIN;
        _eventCenter = onApplicationLaunched.eventCenter;
		
        // The delegate instance is kept in a field so that Destory can unregister the same
        // instance.
        userInputDelegate = new NotifyUserInputDelegate(ui_Action);
        _eventCenter.registerEvent(DelegateType.UI_DELEGATE, EventReceiver.BATTLE, userInputDelegate);
	}
/// <summary>
/// 战斗准备
/// </summary>
/// <param name="reload">If set to <c>true</c> reload.</param>
	private void MatchBegin(bool reload)
	{
		if (!reload)
		{
			// New battle: the phase becomes ONGOING, the wave starts at 1 and the player's team is
			// copied; in PVP no aim pet is passed to CopyTeam.
			_battlephase = TechBattleInitData.BATTLE_PHASE.BATTLE_PHASE_ONGOING;
			WaveTh = 1;
			//拷贝玩家队伍
			onApplicationLaunched.petController.CopyTeam(InitData.selfWhichTeam, (beCurBattlePvp)?null:InitData.aimPet, InitData.isFriendOrStanger, out selfTeam);
			// Gives each own pet a pveIndex, which the caster lists, cooldown entries and target
			// locks use as their key.
			BattleUtility.assignUniqueIndex(selfTeam);

			//PVP
			if( beCurBattlePvp && PVPDataManager.Instance.IsPvPHelp )
			{
				// In PVP help mode, if no living pet has a passive skill (every id is -1), the
				// leader is given a fixed passive skill.
				bool needAddHelpCap = true;
				foreach( var pet in selfTeam.team )
				{
					if( pet != null && pet.isAlive && pet.pSkill.id != -1 )
					{
						needAddHelpCap = false;
						break;
					}
				}
				if( needAddHelpCap )
				{
					selfTeam.getLeader().pSkill = new PassiveSkillInfo(3052,1,0);
				}
			}
			teamInitProcess(selfTeam, selfPaSkillRound);
		}
		else
		{
			//重载数据
			Consts.TEAM_MEMBER_COUNT = selfTeam.team.Count-1;
		}
		// Both the new and the reload path announce the own team before the first RoundBegin.
		MatchBegin matchBegin = new MatchBegin();
		matchBegin.appendMember(selfTeam);
		InitData.Enqueue(matchBegin);
		RoundBegin (reload);
	}
	/// <summary>
	/// 根据参数获取GS值
	/// </summary>
	/// <param name="isMe">If set to <c>true</c> is me.</param>
	public int getGs(bool isMe)
	{
		// The enemy's gs comes from the enemy team's trick_point; the player's comes from the
		// player controller.
		return !isMe ? InitData.enemyTeam.trick_point : onApplicationLaunched.playerController.trick_point;
	}
	public float getGsEnhance(bool isMe)
	{
		int gs = getGs(isMe);
		float attAdd = attackAdditionalFromGs (gs);
		return attAdd;
	}
    /// <summary>
    /// 一轮战斗开始
    /// </summary>
    private void RoundBegin(bool reload)
    {
        // A new wave generates the enemy team, marks it as seen, assigns indexes across both teams
        // and sets up the enemy HP and passive cooldowns.
        if (!reload)
		{
            //获得当前波数的敌人信息
			getCurWaveThEnemy ();

            BattleUtility.assignUniqueIndex(selfTeam, InitData.enemyTeam);
			// The null attack parameters give a plain speed order with no player or AI choices
			// applied.
			BattleUtility.attackPriorityBySpeed (selfTeam, InitData.enemyTeam, null, null, ref attackPriority);

			teamInitProcess (InitData.enemyTeam, enemyPaSkillRound);
			// Both per-wave counters restart; keepAttack below raises them to 1 straight away.
			AttackTimeInRound = 0;
			curRoundInPvp = 0;
		}
		else
		{
			// On reload the enemies and cooldowns come from the saved data, so only the acting
			// order is rebuilt.
			BattleUtility.attackPriorityBySpeed (selfTeam, InitData.enemyTeam, null, null, ref attackPriority);
		}

		if (!beBattlePVP)
		{//pve
			// Each PVE wave can have its own boss violent round.
			BossViolentRound = ((PveTechBattleInitData)InitData).getViolentBossRound (WaveTh);
		}
		else
		{
			// PVP builds a fresh dictionary with each team's gs attack multiplier.
			attAddDicPVP = new Dictionary<PetTeam, float>();
			int gs = onApplicationLaunched.playerController.trick_point;
			float attAdd = attackAdditionalFromGs (gs);
			attAddDicPVP.Add(selfTeam,attAdd);
			int gs2 = InitData.enemyTeam.trick_point;
			float attAdd2 = attackAdditionalFromGs(gs2);
			attAddDicPVP.Add(InitData.enemyTeam,attAdd2);
		}
		RoundBegin roundBegin = new RoundBegin();
		roundBegin.appendMember (InitData.enemyTeam.team, InitData.getDrapInfo(WaveTh));
		if (!reload)
		{
			// Captain and carried-pet skills fire only at the start of a fresh wave, own team
			// first and then the enemy.
			castCapSkillWRB (selfTeam, InitData.enemyTeam, ref roundBegin);
			castCapSkillWRB (InitData.enemyTeam, selfTeam, ref roundBegin);
		}
		InitData.Enqueue (roundBegin);
		// The first keepAttack of a wave passes true so that round-start captain effects know the
		// wave has just begun.
		keepAttack( true );
    }

	public float attackAdditionalFromGs(int score)
	{
		// The rank grade indexes this table, so it must be between 0 and 4. For example, grade 2
		// gives an attack multiplier of 1.1.
		float[] add = {1f,1.05f,1.1f,1.15f,1.2f};
		int grade = (int)RankDataManager.GatRankBeadGrade (score);
		return add[grade];
	}

	/// <summary>
	/// 释放攻击前队长和可携带技能生效
	/// </summary>
	/// <param name="petTeam">Pet team.</param>
	/// <param name="enemyTeam">Enemy team.</param>
	/// <param name="roundBegin">Round begin.</param>
	public void castCapSkillWRB(PetTeam petTeam, PetTeam enemyTeam, ref RoundBegin roundBegin)
	{
		//施放队长技能
		Pet captain = petTeam.getLeader();
		// A dead or missing captain casts nothing.
		if(captain != null && captain.isAlive)
		{
			captain.tonsGavity(enemyTeam.team, petTeam.getCaptainSkill(), ref roundBegin);
		}
		//施放可携带技能
		Pet aimPet = petTeam.getAimPet();
		// The carried pet's captain skill is cast only when it is alive and belongs to a friend.
		bool isFr = petTeam.beAimPetIsFriend ();
		if(aimPet != null && aimPet.isAlive)
		{
			if( isFr)
			{
				aimPet.tonsGavity(enemyTeam.team, petTeam.getAimCaptainSkill(), ref roundBegin);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the passive cooldown lists of both teams from their current living members.
	/// </summary>
	private void InitSkill()
	{
		onInitSkillRound (selfTeam, selfPaSkillRound);
		onInitSkillRound (InitData.enemyTeam, enemyPaSkillRound);
	}
	
	/// <summary>
	/// 初始化当前队伍拥有的被动技能的冷却时间状态，为0则可以释放，否则不可以释放
	/// </summary>
	/// <param name="petTeam">Pet team.</param>
	/// <param name="paSkillRound">Pa skill round.</param>
	public void onInitSkillRound(PetTeam petTeam, List<Skill_Round> paSkillRound)
	{
		// Each rebuild starts from an empty list. Dead pets and pets without a resolvable passive
		// get no entry, so canCastPasSkillByPveIndex returns false for them.
		paSkillRound.Clear();
		if (petTeam != null && petTeam.team != null)
		{
			foreach (Pet pet in petTeam.team) {
				if (pet != null && pet.isAlive) {
					skill pas = skCtrl.getSkill( pet.pSkill );
					if (pas != null)
					{
						Skill_Round round = new Skill_Round (pas, 0, pet.pveIndex);
						paSkillRound.Add (round);
					}
				}
			}
		}
	}
	/// <summary>
    /// 被动技能CD减1
    /// </summary>
    public void reduceSkillRound(List<Skill_Round> paSkillRound)
	{
		// Lowers every cooldown by one, with 0 as the floor. For example, 2 becomes 1, then 0,
		// then stays 0.
		foreach (Skill_Round deltaSkillRound in paSkillRound)
		{
			if (deltaSkillRound != null)
			{
				deltaSkillRound.leftRound -= 1;
				if (deltaSkillRound.leftRound < 0)
				{
					deltaSkillRound.leftRound = 0;
				}
			}
		}
	}
	/// <summary>
	/// 本回合计算施放主动技能角色的被动技能cd，并且重新赋值
	/// </summary>
	/// <param name="paSkillRound">Pa skill round.</param>
	/// <param name="paCast">Pa cast.</param>
	public void onRecountingSkillRound(PetTeam petTeam, List<Skill_Round> paSkillRound, CastSkillParameter paCast)
    {
        // For every caster of this attack, the matching entry is reset to cooldown + 1, and the
        // next keepAttack lowers it by one. With team gift 8, the entry is set to cooldown
        // instead, and only when cooldown is above 1. For example, cooldown 3 gives 4 (3 after
        // keepAttack), or 3 (2 after keepAttack) with the gift. With the gift and cooldown 1,
        // leftRound stays as it was.
        if (paCast != null && paSkillRound != null)
        {
            bool haveGiftID8 = petTeam.getTeamGift(8) != null;  //检测伙伴是否有天赋，香辣蟹,--is有减少被动技能 N -- 1  回合（ N为天赋值）

            foreach (int pveIndex in paCast.Spellcaster)
            {
                foreach (Skill_Round deltaSkillRound in paSkillRound)
                {
                    if (deltaSkillRound.pve_index == pveIndex)
                    {
                        Pet delPve = petTeam.getMemberFromPveIndex(pveIndex);
                        if (delPve != null)
                        {
                            skill castedSkill = skCtrl.getSkill(delPve.pSkill);
                            if (castedSkill != null)
                            {
								if(haveGiftID8)
								{
									if(castedSkill.cooldown > 1)
									{
										deltaSkillRound.leftRound = castedSkill.cooldown;
									}
								}
								else
								{
									deltaSkillRound.leftRound = castedSkill.cooldown + 1;
								}
                            }
                        }
                    }
                }
            }
        }
    }
	/// <summary>
	/// Determines whether this instance can cast pas skill by pve index the specified monster skillRound.
	/// </summary>
	/// <returns><c>true</c> if this instance can cast pas skill by pve index the specified monster skillRound; otherwise, <c>false</c>.</returns>
	/// <param name="monster">Monster.</param>
	/// <param name="skillRound">Skill round.</param>
	private bool canCastPasSkillByPveIndex(Pet monster, List<Skill_Round> skillRound)
	{
		// Returns true if any entry with this pet's pveIndex has leftRound 0, and false if no
		// entry matches.
		bool beExistPasSkill = false;
		foreach (Skill_Round round in skillRound) {
			if(round.pve_index == monster.pveIndex)
			{
				beExistPasSkill = true;
				if( round.leftRound == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// 根据速度排序
    /// </summary>
    /// <returns>The by speed.</returns>
    /// <param name="attParam">Att parameter.</param>
    /// <param name="eAttParam">E att parameter.</param>
	private void sortBySpeed(AttackParameter attParam, AttackParameter eAttParam)
	{
		// This time the order takes the player's and the AI's attack parameters into account.
		BattleUtility.attackPriorityBySpeed (selfTeam, InitData.enemyTeam, attParam, eAttParam, ref attackPriority);
		//清空上一轮的释放者，重新获取新一轮的释放者
		_castTauntPets.Clear ();
		// Taunt casters are chosen again for every attack.
		_castTauntPveIndex = -1;//清空展示前强制cd
	}
	/// <summary>
	/// Gets the attack target.
	/// </summary>
	/// <returns>The attack target.</returns>
	/// <param name="pet">Pet.</param>
	private int getAttackTarget(Pet pet)
	{
		//pvp模式锁定id设置
		if (beBattlePVP) {
			// In PVP, an own pet uses its own lock or -1 if it has none. Enemy pets always get -1,
			// because the short-circuit leaves attackTarget untouched.
			int attackTarget = -1;
			if( !pet.bePetEnemy && !_curTargetPvp.TryGetValue(pet.pveIndex,out attackTarget))
			{
				attackTarget = -1;
			}
			return attackTarget;
		}
		// In PVE every own pet aims at the shared _curTarget.
		return _curTarget;
	}
	
    /// <summary>
    /// 接受玩家以及ai的决策 开始一轮战斗的攻击
    /// </summary>
    private void StartAttack(AttackParameter attParam)
    {
        // The enemy's choices for this attack come from EnemyAI, based on the battle type.
        AttackParameter eAttParam = EnemyAI.generateEnemyAttackCombo(BattleType);
        sortBySpeed(attParam, eAttParam);
        
        ActionParameter action = new ActionParameter();
        //判断有没有需要提前施放技能的角色
        bool beTeanAttacker = false;
        skill tauntSkill;
        Effect tauntEffect;
        // Taunt casters are chosen here. Enemy taunters qualify only in PVP, with zero cooldown,
        // when the pet agrees, and at most one per attack. They are added to enemyPaCast so that
        // endAttack resets their cooldown. Own taunters qualify only if the player already
        // requested their cast through EVENT_CAST_SKILL.
        foreach (Pet pet in attackPriority)
        {
			//判断释放主动技能的施法者 (技能状态为播放对应的技能，并且判断是否主动技能都存在可以施放的情况)
            if (pet.beEffectExistInPS(pet.pSkill, (int)EffectType.TYPE_TAUNT, out tauntSkill, out tauntEffect))
            {
				if(pet.bePetEnemy)
				{
					if(beCurBattlePvp && canCastPasSkillByPveIndex(pet, enemyPaSkillRound) && !beTeanAttacker && pet.canCastPassiveSkill() && pet.shouldCastSkillThisRound(InitData.enemyTeam, selfTeam))
					{
						_castTauntPets.Add (pet);
						enemyPaCast.appendSkillcaster( pet.pveIndex );
						beTeanAttacker = true;
					}
				}
				else
				{
					if(selfPaCast.Spellcaster.IndexOf(pet.pveIndex) != -1)
					{
						_castTauntPets.Add (pet);
					}
				}
            }
        }
		//检测释放嘲讽技能的角色是否可以先释放，并继续执行后面逻辑
		foreach (Pet pet in _castTauntPets) {
			// Taunt actions are appended before any normal attack, so they are played first.
			Action tauntAction = new Action();
			tauntAction.attacker_index = pet.pveIndex;
			tauntAction.type = (Property_Type)pet.attribute;
			tauntAction.leftHp = pet.curHp;
			pet.castTauntsSkill( (pet.bePetEnemy)?InitData.enemyTeam:selfTeam,ref tauntAction );
			action.appendAction(tauntAction);
		}
        //生成action并且调用actionController来执行action
        foreach (Pet pet in attackPriority)
        {
            // Dead pets skip their turn. Each pet receives its index in _castTauntPets, which is
            // -1 for non-taunters, and whether its passive is off cooldown.
            if (pet != null && pet.isAlive)
            {
                if (!pet.bePetEnemy)
                {
                    pet.doAttackAction(selfTeam, InitData.enemyTeam, attParam, eAttParam, selfPaCast, getAttackTarget(pet), attackPriority, action, _castTauntPets.IndexOf(pet), beBattlePVP,canCastPasSkillByPveIndex(pet, selfPaSkillRound));
                }
                else
                {
					if(!beBattlePVP)
					{//pve
						// PVE enemies receive the wave's violent state and counters before
						// attacking.
						pet.violent = ((PveTechBattleInitData)InitData).getViolent();
						pet.AttackTimeInRound = AttackTimeInRound;
						pet.BossViolentRound = BossViolentRound;
					}
					pet.doAttackAction(InitData.enemyTeam , selfTeam, eAttParam, attParam, enemyPaCast, -1, attackPriority, action, _castTauntPets.IndexOf(pet), beBattlePVP,canCastPasSkillByPveIndex(pet, enemyPaSkillRound));
                }
            }
        }
        // 遍历敌人的释放技能情况，如果是敌人主动技能并且时cast类型的，生成action的主动技能数组数据
        staticEnemyCastSkill(InitData.enemyTeam, ref action);

		// The finished action list is queued before endAttack, which may queue KeepFighting,
		// RoundBegin or MatchEnd after it.
		InitData.Enqueue(action);
		
        endAttack();
    }
    /// <summary>
    /// 攻击结束，结算回合数，判断战斗结束
    /// </summary>
    public void endAttack()
    {
		//战斗结束计算被动技能cd倒计时
		onRecountingSkillRound(selfTeam, selfPaSkillRound, selfPaCast);
		// The caster list is cleared only after the recount, because the recount reads it to find
		// whose cooldown to reset.
		selfPaCast.Spellcaster.Clear();
		onRecountingSkillRound(InitData.enemyTeam, enemyPaSkillRound, enemyPaCast);
		enemyPaCast.Spellcaster.Clear();
        // A true result means the battle ended or a new wave began; RoundBegin already runs
        // keepAttack, so it is called here only otherwise.
        if (!checkOverOrToNext())
        {
            keepAttack( false );
        }
    }
    /// <summary>
    /// 遍历敌人的释放技能情况，如果是敌人主动技能并且时cast类型的，生成action的主动技能数组数据
    /// </summary>
    /// <param name="attackParam">Attack parameter.</param>
	public void staticEnemyCastSkill(PetTeam petTeam, ref ActionParameter attackParam)
	{
		foreach (Pet pet in petTeam.team) {
			// Only living enemy pets for which getEnemyCastSkillInfo returns true add an entry,
			// holding their skill's remaining rounds.
			int skillLeft = 0;
			int skillRNum = 0;
			if (pet != null && pet.isAlive && pet.bePetEnemy && pet.getEnemyCastSkillInfo(out skillLeft, out skillRNum))
			{
				attackParam.enemyActiveSkill.Add (new Skill_Round( skCtrl.getSkill (skillRNum), skillLeft, pet.pveIndex));
			}
		}
	}
    /// <summary>
    /// 攻击结束，生成keepAttack结算非技能相关的资料
    /// </summary>
    public void keepAttack(bool beRoundBegin = false)
    {
        // Opens a new round: it raises the counters, reduces cooldowns, applies round-start
        // effects in speed order and then updates buffs.
        KeepFighting action = new KeepFighting();
        AttackTimeInRound++;
        curRoundInPvp++;
        
        action.appendSkillRound(selfPaSkillRound);
        // RoundTh is 0 only on the first keepAttack of a battle, so the initial zero cooldowns are
        // not reduced then.
        if (RoundTh > 0)
        {
            reduceSkillRound(selfPaSkillRound);
            reduceSkillRound(enemyPaSkillRound);
        }
        //进入下一个回合
        RoundTh++;
		// Round-start effects for each side are applied against the opposing team.
		foreach (Pet pet in attackPriority) 
		{
			if(pet != null && pet.isAlive)
			{
				//发生回合开始时
				if( !pet.bePetEnemy)
				{
					pet.castCapSkillWRO( selfTeam, InitData.enemyTeam, ref action,beRoundBegin);
					//检测是否存在起点为当前回合的buff和debuff
					pet.castNegetiveSkillWRO( selfTeam, ref action);
				}
				else
				{
					pet.castCapSkillWRO( InitData.enemyTeam , selfTeam, ref action, beRoundBegin);
					//检测是否存在起点为当前回合的buff和debuff
					pet.castNegetiveSkillWRO( InitData.enemyTeam, ref action);
				}
			}
		}
		//轮次结束
		foreach (Pet pet in attackPriority)
        {
            // Buff updates run only after every pet's round-start effects are done.
            if (pet != null && pet.isAlive)
            {
				//检测是否存在起点为当前回合的buff和debuff
				pet.updateBuffAndDeBuffWRO( ref action );
            }
        }

		action.petTeam = selfTeam;
        InitData.Enqueue(action);
		
        // Round-start effects can kill pets, so the end check runs again; its result is not needed
        // here.
        checkOverOrToNext();
    }
    /// <summary>
    /// 屠龙！
    /// </summary>
    /// <param name="isWin">是否是胜者</param>
	public void notificationGameOver(bool isWin)
	{
		// Queues the final message and records the battle's statistics.
		MatchEnd matchEnd = new MatchEnd();
		matchEnd.isWin = isWin;
		InitData.Enqueue(matchEnd);
		//数据统计
		TemporyData.getInstance().anylizeBattle(matchEnd,InitData.subDungeons ,selfTeam,ReviveTimes, RoundTh);
	}
    /// <summary>
    /// 检查是否结束战斗或者进入下一回合
    /// </summary>
    /// <returns><c>true</c>， 战斗结束，不需要处理其他轮次逻辑，<c>false</c>需要处理其他轮次逻辑 </returns>
    public bool checkOverOrToNext()
    {
        // The loss is checked first, so a battle where both teams are wiped out counts as a loss.
        // When only the enemy is wiped, the wave number goes up. In PVP that is a win; in PVE the
        // next wave is generated, and a null team means there are no waves left.
        bool beOverBattle = false;
		int selfAliveCount = BattleUtility.getSelfAliveCount (selfTeam);
		int enemyAliveCount = BattleUtility.getSelfAliveCount (InitData.enemyTeam);
		if (selfAliveCount == 0)
        {
            //selfTeam lost for this Battle
			notificationGameOver(false);
            _battlephase = TechBattleInitData.BATTLE_PHASE.BATTLE_PHASE_LOSE;
            beOverBattle = true;
        }
        else if (enemyAliveCount == 0)
        {
            WaveTh++;

            //已经没有下一个waveth生成了，那么game over
            bool pass = false;

			if (beBattlePVP)//pvp
			{
				pass = true;
			}
			else//pve
			{
				// generateEnemyTeam replaces InitData.enemyTeam, so the null check reads the
				// result for the new wave.
				InitData.generateEnemyTeam(WaveTh);
                pass = InitData.enemyTeam == null;
            }
			
            if (pass)
            {
                //selfTeam win the Battle
                //finish this Battle
				notificationGameOver(true);
                _battlephase = TechBattleInitData.BATTLE_PHASE.BATTLE_PHASE_WIN;
            }
            else
            {
                RoundBegin(false);
            }
            // Returns true on every path except both teams still having living pets.
            beOverBattle = true;
        }
        return beOverBattle;
    }
	
	/// <summary>
	/// Mark enemy
	/// </summary>
	/// <param name="enemyTeam">Enemy team.</param>
	private void seenEnemy (PetTeam enemyTeam)
	{
		// Marks every non-null enemy pet as SEEN.
		if (enemyTeam != null && enemyTeam.team != null && enemyTeam.team.Count > 0) {
			foreach (Pet pet in enemyTeam.team) {
				if (pet != null)
				{
					onApplicationLaunched.petController.statusCtrl.savePetStatus(pet.number,(int)PetStatus.SEEN);
				}
			}
		}
	}
    /// <summary>
    /// 获得当前波次的敌人数据
    /// </summary>
    private void getCurWaveThEnemy()
    {
        if (InitData != null)
        {
			//生成敌方队伍
			InitData.generateEnemyTeam(WaveTh);
			//标记已见到
			seenEnemy(InitData.enemyTeam);
        }
    }

	#region User_Input

    /// <summary>
    /// 玩家输入的回调函数
    /// </summary>
    /// <param name="pa"></param>
    private void ui_Action(BaseEvent pa)
    {
        // EventIDs not listed below are ignored.
        switch (pa.EventID)
        {
            //当UI上Post事件为Event_Attack时，battlelogic执行对应的AttackFunction
			case Event_Type.EVENT_ATTACK:
                StartAttack((AttackParameter)pa.para);
                break;
            //当UI上Post事件为Event_Cast_Skill时，battlelogic执行对应的CastSkillFunction
			case Event_Type.EVENT_CAST_SKILL:
				// Each requested caster whose pveIndex matches a living enemy goes to enemyPaCast;
				// any other index goes to selfPaCast.
				CastSkillParameter csp = (CastSkillParameter)pa.para;
				foreach(int pveIndex in csp.Spellcaster)
				{
					bool isOneOfMyMember = false;
					foreach(Pet pet in InitData.enemyTeam.team)
					{
						if(pet != null && pet.isAlive && pet.pveIndex == pveIndex)
						{
							//施放被动技能者属于敌人
							enemyPaCast.Spellcaster.Add( pveIndex );
							isOneOfMyMember = true;
							break;
						}
					}
					if( !isOneOfMyMember)
					{
						selfPaCast.Spellcaster.Add( pveIndex );
					}
				}
				break;
			//当UI上Post事件为Event_Lock_Target时，battlelogic执行对应的LockTargetFunction
			case Event_Type.EVENT_LOCK_TARGET:
				_curTarget = pa.arg0;
				break;
			case Event_Type.EVENT_UNLOCK_TARGET:
				_curTarget = -1;
				break;
				
			//PVP锁定伙伴
			case Event_Type.EVENT_LOCK_TARGET_PVP:
				{
					// Dictionary.Add throws if the key already exists, so the old lock is removed
					// first; the pair overwrites the previous lock.
					_curTargetPvp.Remove(pa.arg0);
					_curTargetPvp.Add(pa.arg0,pa.arg1);
				}
				break;
			case Event_Type.EVENT_UNLOCK_TARGET_PVP:
				_curTargetPvp.Remove(pa.arg0);
				break;
			//当UI上Post事件为EVENT_REVIVE时，battlelogic执行复活逻辑吗，恢复我方整个队伍的生命值
			case Event_Type.EVENT_REVIVE:
				onRevive();
				break;
        }
    }
	#endregion
	/// <summary>
	/// 战斗中复活
	/// </summary>
	public void onRevive()
	{
		// Revives every non-null own pet, rebuilds indexes and acting order, queues MatchRevive
		// and starts a fresh round.
		ReviveTimes ++;
		AttackTimeInRound = 20;
		foreach (Pet pet in selfTeam.team) {
			if( pet != null)
			{
				pet.isAlive = true;
				// Only curHp is reset; totalHp keeps the value from the HP setup at the start.
				pet.curHp = MathHelper.MidpointRounding (pet.processHp (selfTeam,pet));
				pet.ownedBuffArray.Clear();
				pet.ownedDebuffArray.Clear();
			}
		}
		BattleUtility.assignUniqueIndex(selfTeam, InitData.enemyTeam);
		BattleUtility.attackPriorityBySpeed (selfTeam, InitData.enemyTeam, null, null, ref attackPriority);

		MatchRevive matchRevive = new MatchRevive();
		matchRevive.appendMember(selfTeam);
		InitData.Enqueue(matchRevive);
		keepAttack (true);
	}

	/// <summary>
	/// 获得队伍中攻击最高的属性
	/// </summary>
	/// <returns>The highest attack.</returns>
	public Property_Type getHighestAttack ()
	{
		// Returns the attribute of the living pet with the highest processed attack. On ties, the
		// first pet found is kept, and NONE is returned if no pet's attack is above 0. The action
		// and flag are scratch values for processAttack.
		Property_Type attType = Property_Type.NONE;
		Action action_m = new Action();
		bool m = false;
		float att = 0;
		foreach( var pet in selfTeam.team)
		{
			if( pet != null && pet.isAlive)
				{
				var processAtt = pet.processAttack (selfTeam, pet, BattleUtility.getSelfDeadCount(selfTeam), ref action_m, ref m, false);
				if( processAtt > att)
				{
					attType = (Property_Type)pet.attribute;
					att = processAtt;
				}
			}
		}
		
		return attType;
	}
	
	/// <summary>
	/// 属性是否生效
	/// </summary>
	/// <returns><c>true</c>, if valid gift was beed, <c>false</c> otherwise.</returns>
	/// <param name="giftId">Gift identifier.</param>
#region 礼物生效相关
	public bool beValidGiftInPvp( int giftId ) 
	{
		// Only gift ids 1, 4 and 8 count as active in PVP.
		int[] vaildGift = {1,4,8};
		for (var i = 0; i<vaildGift.Length; i++) {
			if(giftId == vaildGift[i]) return true;		
		}
		return false;
	}
#endregion
	/// <summary>
	/// 获得指定的pet数据
	/// </summary>
	/// <returns>The pet info.</returns>
	/// <param name="pveIndex">Pve index.</param>
	/// <param name="beSelfCamp">If set to <c>true</c> affter self camp target.</param>
	public PetInformation getPetInfo( int pveIndex, bool beSelfCamp = true )
	{
		// Selects the team, cooldown list and caster list of the requested side. The result is
		// null when no living pet has this pveIndex.
		PetTeam curTeam = (!beSelfCamp) ? InitData.enemyTeam : selfTeam;
		List<Skill_Round> curRound = (!beSelfCamp) ? enemyPaSkillRound : selfPaSkillRound;
		CastSkillParameter caster = (!beSelfCamp) ? enemyPaCast : selfPaCast;
		
		Pet rePet = null;
		PetInformation petInfo = null;
		Action action_m = new Action ();
		bool m = false;

		foreach( var pet in curTeam.team)
		{
			if(pet != null && pet.isAlive && pet.pveIndex == pveIndex)
			{
				rePet = pet;
				petInfo = new PetInformation();
				petInfo.num = pet.number;
				skill pSkill = skCtrl.getSkill (rePet.pSkill);
				petInfo.pSkill = pSkill;
				if( pSkill != null)
				{
					foreach (Skill_Round round in curRound) {
						if( round != null && round.pve_index == pveIndex)
						{
							bool beCasting = false;
							foreach( int cast in caster.Spellcaster)
							{
								if( cast == pveIndex)
								{
									beCasting = true;
									break;
								}
							}
							// A pet casting in this attack shows the cooldown it will get (reduced
							// by one with team gift 8); any other pet shows its current leftRound.
							// For example, cooldown 3 shows 3, or 2 with the gift.
							if( beCasting)
							{
								petInfo.leftRound = pSkill.cooldown;
								bool haveGiftID8 = curTeam.getTeamGift(8)!=null;  //检测伙伴是否有天赋，香辣蟹,--is有减少被动技能 N -- 1  回合（ N为天赋值）
								if( haveGiftID8 && petInfo.leftRound > 0)
								{
									petInfo.leftRound -= 1;
								}
							}
							else
							{
								petInfo.leftRound = round.leftRound;
							}
						}
					}
				}
				
				foreach( Dgift gift in curTeam.getTeamGifts())
				{
					if( gift.is_show == 1)
					{
						// Gifts marked for display are listed; in PVP only those accepted by
						// beValidGiftInPvp.
						if( (beCurBattlePvp && beValidGiftInPvp(gift.gift_id)) || !beCurBattlePvp){
							petInfo.buff_gift.Add( gift);
						}
					}
				}
				
				petInfo.Hp = rePet.getHp();
				petInfo.attack = rePet.getAttack();
				petInfo.recovery = rePet.getRecover();
				petInfo.speed = rePet.getSpeed();
				
				
				// Each bonus is the processed stat minus the base stat, rounded. For example, base
				// HP 100 and processed HP 123.4 give HpAdd 23.
				petInfo.HpAdd = MathHelper.MidpointRounding(rePet.processHp(curTeam, rePet) - petInfo.Hp);
				petInfo.attackAdd = MathHelper.MidpointRounding (rePet.processAttack( curTeam, rePet, BattleUtility.getSelfDeadCount(curTeam), ref action_m, ref m, false) - petInfo.attack);
				petInfo.recoveryAdd = MathHelper.MidpointRounding (rePet.processRecoery(curTeam, rePet, ref m) - petInfo.recovery);
				petInfo.speedAdd = MathHelper.MidpointRounding (rePet.processSpeed( curTeam, rePet, ref m) - petInfo.speed);
				
				skill captainSkill = curTeam.getCaptainSkill();
				skill aimCaptainSkill = curTeam.getAimCaptainSkill();
				// A captain skill is listed only if at least one of its effects applies to this
				// pet.
				checkCapSkill( captainSkill,rePet,petInfo );
				checkCapSkill( aimCaptainSkill,rePet,petInfo );
				
				if( rePet.skills != null)
				{
					foreach( NegSkillInfo skill_ns in rePet.skills )
					{
						skill skinfo = skCtrl.getSkill( skill_ns.d );
						if( skinfo != null)
						{
							petInfo.buff.Add(skinfo);
						}
					}
				}
				
				if (rePet.ownedBuffArray != null && rePet.ownedBuffArray.Count > 0) 
				{
					foreach (Buff buff in rePet.ownedBuffArray) 
					{
						if (buff != null && buff.duration >= 0)
						{
							petInfo.buff.Add( buff.skill);
						}
					}
				}
				if (rePet.ownedDebuffArray != null && rePet.ownedDebuffArray.Count > 0) 
				{
					foreach (Debuff deBuf in rePet.ownedDebuffArray) 
					{
						// The same negative skill is listed only once, even if several debuffs
						// carry it.
						if (deBuf != null && deBuf.duration >= 0 && petInfo.debuff.IndexOf( deBuf.negSKill) == -1 )
						{
							petInfo.debuff.Add( deBuf.negSKill);
						}
					}
				}
				// In PVP, one fixed skill is always listed, and a second one is added once
				// curRoundInPvp reaches 10.
				if( beCurBattlePvp)
				{
					petInfo.buff.Add(skCtrl.getSkill(3419));
					//出击轮数超过10之后
					if(curRoundInPvp >= 10)
					{
						petInfo.buff.Add(skCtrl.getSkill(3420));
					}
				}
			}
		}
		return petInfo;
	}

	/// <summary>
	/// Adds capSkill to the list at most once, at the first effect that applies. Operation 2
	/// matches parameter.type 0, 6 or the pet's attribute; operations 3 and 4 match 0, 6 or the
	/// pet's type; any other operation always applies. Unresolvable effect ids are skipped.
	/// </summary>
	public void checkCapSkill(skill capSkill,Pet self,PetInformation provide)
	{
		if (capSkill != null && capSkill.effect != null) 
		{
			EffectController eCtrl = onApplicationLaunched.skillController.effectController;
			foreach( int ce in capSkill.effect)
			{
				Effect effect = eCtrl.getEffect( ce);
				if( effect != null)
				{
					if( effect.operation == 2)
					{
						if(effect.parameter.type == 0 || effect.parameter.type == 6 || effect.parameter.type == self.attribute)
						{
							provide.buff.Add(capSkill);
							break;
						}
					}
					else if( effect.operation == 3 || effect.operation == 4)
					{
						if(effect.parameter.type == 0 || effect.parameter.type == 6 || effect.parameter.type == self.type)
						{
							provide.buff.Add(capSkill);
							break;
						}
					}
					else
					{
						provide.buff.Add(capSkill);
						break;
					}
				}
			}
		}
	}
	#region data handle
	/// <summary>
	/// 获得副本信息
	/// </summary>
	/// <returns>The cur dungeons info.</returns>
	public DungeonsInformation getCurDungeonsInfo()
	{
		// Only PVE battles have dungeon information; PVP returns null.
		PveTechBattleInitData pveInit = InitData as PveTechBattleInitData;
		if (pveInit != null) 
		{
			return pveInit.getCurDungeonsInfo(WaveTh);
		}
		return null;
	}
	/// <summary>
	/// 获得雪莲的额外时间
	/// </summary>
	/// <returns>The add pearl time.</returns>
	public float getAddPearlTime()
	{
		float pearTime = 0;
		// The extra time comes from the own team only and starts from 0.
		BattleUtility.addPearlTime (selfTeam,ref pearTime);
		return pearTime;
	}
	/// <summary>
	/// 获得冰属性珍珠的增益时间
	/// </summary>
	/// <returns><c>true</c>, if pear time was gotten, <c>false</c> otherwise.</returns>
	/// <param name="pveIndex">Pve index.</param>
	/// <param name="pearTimeIce">Pear time.</param>
	public bool getIcePearTime(int pveIndex, ref float pearTimeIce)
	{
		// Returns whether the pet with this pveIndex in the own team grants an ice pearl bonus;
		// the bonus time is written to pearTimeIce.
		return BattleUtility.icePearTime (selfTeam, pveIndex, ref pearTimeIce);
	}
    #endregion
}
