/*
 * Models one combat unit: its stats, its per-round enemy AI and its battle-time stat pipeline.
 * Integer stats go through setters that add a small pseudo-random fraction and truncate on read.
 * The process* methods build effective values in stages: captain skill, then the pet's own
 * improvements, then debuffs, then PvP multipliers. Enemy AI configs are built once from aiIns by
 * generateEnemyAi and then advanced each round by updateAIPerRound, which may replace pSkill with
 * the skill to cast. Passive effects 90 (temporary stat swap) and the three pearl effects are
 * applied as Buffs on team members, and matching cast records are pushed into an Action for
 * display.
 */
using System;
using System.Collections.Generic;

public partial class Pet : PetBasicData, System.ICloneable, System.IComparable
{
    /// <summary>
    /// Multipliers applied to the additional* upgrade counts by getAttack, getHp, getRecover and
    /// getSpeed; for example additionalHP 5 adds 5 * 20 = 100 HP.
    /// </summary>
    public const int ADDITIONAL_ATT_FACTOR = 3;
    public const int ADDITIONAL_HP_FACTOR = 20;
    public const int ADDITIONAL_CURE_FACTOR = 3;
    public const int ADDITIONAL_SPEED_FACTOR = 2;
    public const int HIGH_AI = 1;
    public const int LOW_AI = 0;
    /// <summary>
    /// Effect ids handled together by the pearl logic; order matters because
    /// enhanceAttackFromPearlInPVP gives the last entry 20% and the others 15%.
    /// </summary>
    private int[] pearlRelativeEffectId = new int[] { 29, 40, 50 };
    public static int PASSIVE_SKILL_COUNT = 4;

    /// <summary>
    /// Built by generateEnemyAi from aiIns and advanced in place by updateAIPerRound; null means
    /// the pet has no scripted AI and both AI methods then find no skill.
    /// </summary>
    public List<EnemyAICfg> _aiCfgList;
    public int[] aiIns;
    public int violent;
    public int AttackTimeInRound;
    public int BossViolentRound;

    public bool enable;
    private float _curHp;
    private float _curSpeed;
    private float _curDefense;
    public int totalHp;

    public int level;
    public int maxLevel;

    public int currentExp;
    public int currentMaxExp;
    public int totalExp;

    private string _att;
    private string _HP;
    private string _cure;
    private string _defense;
    private string _speed;
   
    public bool isNew;
    public int lSkill;

    public PassiveSkillInfo pSkill;
    public List<NegSkillInfo> skills;
    public int slot;

    public int additionalAtt;
    public int additionalHP;
    public int additionalCure;
    public int additionalSpeed;

    public int id;

    public bool isInTeam;
    public bool isPreference;
    public bool isAlive;
    public bool isBoss;

    public CAMP_TYPE camp;
    public ENEMEY_TYPE enemyType;
    /// <summary>
    /// True only for the enemy camp; it gates effectDefense, the enemy-side target selection in
    /// changeBWHSkill and the extra 1.05 multipliers applied in PvP.
    /// </summary>
    public bool bePetEnemy {
        get { return camp == CAMP_TYPE.CAMP_ENMEY_ARMY; }
    }

    /// <summary>
    /// Non-enemy pets report 0 here no matter what their defense is; enemies report curDefense,
    /// which includes any effect-90 override for measure 4.
    /// </summary>
    public int effectDefense
    {
        get { return bePetEnemy == true ? curDefense : 0; }
    }

    public int pveIndex;

    public int curStatus;

    /// <summary>
    /// Counts as a shield for isInShieldState whenever it is above zero; the PvP branch of
    /// changeBWHSkill sets it to 0.
    /// </summary>
    public int protectShield;

    public List<Debuff> ownedDebuffArray = new List<Debuff>();
    public List<Buff> ownedBuffArray = new List<Buff>();

    public int AI;

    /// <summary>
    /// Starts alive, enabled, on the player's own camp with an empty negative-skill list; Clone
    /// relies on these defaults for every field it does not copy.
    /// </summary>
    public Pet()
    {
        skills = new List<NegSkillInfo>();
        isAlive = true;
        enable = true;
        isBoss = false;
        camp = CAMP_TYPE.CAMP_SELF_ARMY;
    }

    /// <summary>
    /// Rebuilds the AI list from scratch, so beEnter/beOver progress from earlier rounds is
    /// discarded on each call; a null aiIns leaves any existing list untouched.
    /// </summary>
    public void generateEnemyAi()
    {
        if (aiIns == null)
            return;

        _aiCfgList = new List<EnemyAICfg>();

        for (int i = 0; i < aiIns.Length; i++)
        {
            AiInsController aiInsController = AiInsController.getInstance();
            AiIns _aiIns = aiInsController.getAiInsById(aiIns[i]);
            EnemyAICfg aicfg = EnemyAICfg.createAICfgFrom(_aiIns);
            _aiCfgList.Add(aicfg);
        }
    }

    /// <summary>
    /// Walks the AI configs in order and returns the first skill that a config may cast this round.
    /// A config that just entered this round calls canCastSKill once with its result ignored, and
    /// is not checked for exit or used for casting until the next round. An entered config whose
    /// exit condition holds is marked over and never looked at again. canCastSKill is still called
    /// on later configs after a skill is found, so every active config advances its own state each
    /// round.
    /// </summary>
    public bool updateAIPerRound(PetTeam selfTeam, PetTeam enemyTeam)
    {
        int skillId = -1;

        if (_aiCfgList != null)
        {
            foreach (var aiCfg in _aiCfgList)
            {
                if (aiCfg.beOver == true)
                    continue;

                // Set when the config enters during this call, not when it leaves; it holds the
                // exit check and the cast back to the next round.
                bool alreadyOut = false;

                if (aiCfg.beEnter == false && canEnterByEnterCon(aiCfg.enterConId, aiCfg.enterConPara, selfTeam, enemyTeam))
                {
                    aiCfg.beEnter = true;
                    alreadyOut = true;

                    int skillIdTmp = -1;
                    aiCfg.canCastSKill(ref skillIdTmp);
                }

                if (aiCfg.beEnter == true)
                {
                    if (alreadyOut == false && canOutByOutCon(aiCfg.outConId, aiCfg.outConPara, selfTeam, enemyTeam))
                    {
                        aiCfg.beOver = true;
                        continue;
                    }
                    else
                    {
                        int skillIdTmp = -1;
                        // The short-circuit means canCastSKill runs only for configs that entered
                        // in an earlier round.
                        bool canCastSKill = alreadyOut == false && aiCfg.canCastSKill(ref skillIdTmp);
                        if (canCastSKill && skillId == -1)
                        {
                            skillId = skillIdTmp;
                        }
                    }
                }
            }
        }

        if (skillId != -1)
        {
            // Overwrites the pet's passive skill with the chosen AI skill at level 1, so later
            // lookups of pSkill see this skill.
            pSkill = new PassiveSkillInfo(skillId, 1, 0);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports the first config that is entered, not over, and has caledCastSkill set; later
    /// matching configs are ignored. Both outs are -1 when there is none.
    /// </summary>
    public bool getEnemyCastSkillInfo(out int cd, out int skillId)
    {
        cd = -1;
        skillId = -1;

        if (_aiCfgList != null)
        {
            foreach (var aiCfg in _aiCfgList)
            {
                if (aiCfg.beOver == false && aiCfg.beEnter == true && aiCfg.caledCastSkill == true)
                {
                    cd = aiCfg.castSkillCd;
                    skillId = aiCfg.getNextCastSkillId();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Condition id 0 is a fixed yes/no taken from conPara.type, and id 1 is an HP-percentage test
    /// on this pet. Any other id is logged and treated as not met.
    /// </summary>
    public bool canEnterByEnterCon(int enterConId, ConParameter enterConPara, PetTeam selfTeam, PetTeam enemyTeam)
    {
        switch (enterConId)
        {
            case 0:
                return judgeCon(enterConPara);
            case 1:
                return checkHpRateRange(enterConPara, selfTeam, enemyTeam);
        }
        BanTools.LogError("Not found enterConId:" + enterConId);
        return false;
    }

    /// <summary>
    /// Uses the same condition ids as canEnterByEnterCon, applied to the exit parameters.
    /// </summary>
    public bool canOutByOutCon(int outConId, ConParameter outConPara, PetTeam selfTeam, PetTeam enemyTeam)
    {
        switch (outConId)
        {
            case 0:
                return judgeCon(outConPara);
            case 1:
                return checkHpRateRange(outConPara, selfTeam, enemyTeam);
        }
        BanTools.LogError("Not found outConId:" + outConId);
        return false;
    }

    public bool judgeCon(ConParameter conPara)
    {
        return conPara.type == 1;
    }

    /// <summary>
    /// Compares this pet's HP as a percentage with value1/value2. Example: curHp 30 of totalHp 120
    /// gives 25; with type 1 and value1 30 the result is true (25 &lt;= 30). Type 2 needs more than
    /// value1, and type 3 needs a value in the half-open range (value1, value2]. Unknown types log
    /// and return false.
    /// </summary>
    public bool checkHpRateRange(ConParameter conPara, PetTeam selfTeam, PetTeam enemyTeam)
    {
        float curHpRate = (float)(curHp * 1.0 / totalHp * 100);

        bool rtnV = false;
        switch (conPara.type)
        {
            case 1:
                rtnV = curHpRate <= conPara.value1;
                break;
            case 2:
                rtnV = curHpRate > conPara.value1;
                break;
            case 3:
                rtnV = curHpRate > conPara.value1 && curHpRate <= conPara.value2;
                break;
            default:
                BanTools.LogError("error type in checkHpRateRange.");
                break;
        }

        return rtnV;
    }

    /// <summary>
    /// Does nothing outside PvP. For each pearl effect id present in this pet's passive, every
    /// living teammate first loses all three pearl buffs and then gets the matching one for 3
    /// rounds, so each member holds one pearl buff. A single cast record collects the affected
    /// indices and is added only if some member was affected; its trigger id ends up as the last
    /// matching skill.
    /// </summary>
    public bool dealPearlSkillInPvp(PetTeam selfTeam, ref Action attackInfo)
    {
        bool isChange = false;
        if (TechBattle.beCurBattlePvp)
        {
            //珍珠带动fiction的技能演示
            EnemyNormalSkill _skillCast = new EnemyNormalSkill(54);
            for (int i = 0; i < pearlRelativeEffectId.Length; i++)
            {
                int effectId = pearlRelativeEffectId[i];
                skill _skill;
                Effect _effect;
                if (beEffectExistInPS(this.pSkill, effectId, out _skill, out _effect))
                {
                    isChange = true;
                    _skillCast.pveindex = pveIndex;
                    _skillCast.duration = 3;
                    _skillCast.trigger_skilL_Id = _skill.id;
                    foreach (var member in selfTeam.team)
                    {
                        if (member != null && member.isAlive)
                        {
                            for (int k = 0; k < pearlRelativeEffectId.Length; k++)
                            {
                                member.removeBufOrDeBufWithEffectOp(pearlRelativeEffectId[k], true);
                            }
                            Buff _buff = new Buff(_skill, _effect, 3);
                            member.ownedBuffArray.Add(_buff);
                            _skillCast.affect_Pet.Add(member.pveIndex);
                        }
                    }
                }
            }
            if (_skillCast.affect_Pet.Count > 0)
            {
                attackInfo.castSkill.Add(_skillCast);
            }
        }
        return isChange;
    }

    /// <summary>
    /// Compounds one multiplier per pearl buff this pet holds: with all three it is 1.15 * 1.15 *
    /// 1.20 ≈ 1.587 times the attack. The method does not check the battle mode itself, and a dead
    /// pet gets no bonus.
    /// </summary>
    public float enhanceAttackFromPearlInPVP(float attack, ref Action attackInfo)
    {
        if (isAlive)
        {
            for (int i = 0; i < pearlRelativeEffectId.Length; i++)
            {
                int effectId = pearlRelativeEffectId[i];
                int effectPercent = i == pearlRelativeEffectId.Length - 1 ? 20 : 15;
                int tmp = 0;
                if (beExistBufOrDeBufWithEffectOp(effectId, out tmp, true))
                {
                    attack *= (1 + effectPercent * 0.01f);
                }
            }
        }
        return attack;
    }

    /// <summary>
    /// Runs the stat-swap passive (effect 90). Target 1 picks one enemy using this pet's own attack
    /// damage. Target 3 hits every living member of the enemy team. In PvP
    /// the effect strips shields (effect 46 and protectShield) instead of applying the swap buff.
    /// </summary>
    public bool changeBWHSkill(PetTeam selfTeam, PetTeam enemyTeam, ref int curTarget, ref Action attackInfo)
    {
        bool rtnV = false;
        skill _skill;
        Effect _effect;
        if (beEffectExistInPS(pSkill, 90, out _skill, out _effect))
        {
            ChageBWHFixSkill _tmepSkill = new ChageBWHFixSkill(90);
            _tmepSkill.pveindex = pveIndex;
            _tmepSkill.trigger_skilL_Id = _skill.id;
            _tmepSkill.duration = _effect.parameter.round;
            if (_effect.target == 1)
            {
                // A throwaway Action and flag are used so that this damage estimate, made only to
                // choose a target, records nothing in the real attackInfo.
                Action _tempAttackInfo = new Action();
                bool _tmpB = false;
                float dmg = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref _tempAttackInfo, ref _tmpB);
                List<TempClass> hit_array = null;
                if (bePetEnemy)
                {
                    BattleUtility.selectDamageTargetForAI8(this, dmg, out hit_array, enemyTeam.team, ref curTarget, false, Property_Type.All);
                }
                else
                {
                    BattleUtility.selectDamageTargetForNoPVE(this, dmg, out hit_array, enemyTeam.team, ref curTarget, false, Property_Type.All);
                }

                if (hit_array.Count > 0)
                {
                    Pet target = hit_array[0].pet;
                    if (TechBattle.beCurBattlePvp)
                    {
                        target.protectShield = 0;
                        target.removeBufOrDeBufWithEffectOp(46, true);
                    }
                    else
                    {
                        Buff _buff = new Buff(_skill, _effect, _effect.parameter.round);
                        _buff.arg1 = _effect.parameter.ability;
                        // arg1 holds the stat code that getTempBWH matches against, and arg2 holds
                        // the replacement value: pearlfrom when the target fails beAttriValid for
                        // the effect's type, otherwise pearlto.
                        _buff.arg2 = (target.beAttriValid((Property_Type)_effect.parameter.type)) == false ? _effect.parameter.pearlfrom : _effect.parameter.pearlto;
                        // Removing any existing effect-90 buff first keeps one swap buff per pet,
                        // so getBuffWithOp(90) finds the new one.
                        target.removeBufOrDeBufWithEffectOp(90, true);
                        target.ownedBuffArray.Add(_buff);
                    }
                    _tmepSkill.affect_PetObj.Add(target);
                }
            }
            else if (_effect.target == 3)
            {
                foreach (var member in enemyTeam.team)
                {
                    if (member == null || !member.isAlive)
                        continue;
                    if (TechBattle.beCurBattlePvp)
                    {
                        member.protectShield = 0;
                        member.removeBufOrDeBufWithEffectOp(46, true);
                    }
                    else
                    {
                        Buff _buff = new Buff(_skill, _effect, _effect.parameter.round);
                        _buff.arg1 = _effect.parameter.ability;
                        _buff.arg2 = (member.beAttriValid((Property_Type)_effect.parameter.type)) == false ? _effect.parameter.pearlfrom : _effect.parameter.pearlto;
                        member.removeBufOrDeBufWithEffectOp(90, true);
                        member.ownedBuffArray.Add(_buff);
                    }
                    _tmepSkill.affect_PetObj.Add(member);
                }
            } 
            // The cast record is added whenever the pet has effect 90, even if no target was
            // found.
            attackInfo.castSkill.Add(_tmepSkill);
            rtnV = true;
        }
        return rtnV;
    }

    /// <summary>
    /// Gives the value that replaces a stat while an effect-90 buff is active, but only if the
    /// buff's arg1 equals the requested measure code. Example: a buff with arg1 2 and arg2 500
    /// makes the attack calculation in getBWHByCaptainSkill return 500 before captain skills are
    /// applied.
    /// </summary>
    public bool getTempBWH(int measure, out float value)
    {
        value = 0;
        bool rtnV = false;
        Buff _buff = getBuffWithOp(90);
        if (_buff != null && _buff.arg1 == measure)
        {
            value = _buff.arg2;
            rtnV = true;
        }
        return rtnV;
    }

    /// <summary>
    /// Emits the display record for an active swap buff, showing the rounds left as duration - 1;
    /// dead pets emit nothing.
    /// </summary>
    public bool doTempBWHUI(ref Action attackInfo)
    {
        bool rtnV = false;
        if (isAlive)
        {
            Buff _buff = getBuffWithOp(90);
            if (_buff != null)
            {
                TmpBWH_Buff _cast = new TmpBWH_Buff(91);
                _cast.pve_index = pveIndex;
                _cast.trigger_id = _buff.skill.id;
                _cast.round = _buff.duration - 1;
                attackInfo.castSkill.Add(_cast);
                rtnV = true;
            }
        }
        return rtnV;
    }

    //做AI的技能释放判断
    public bool shouldCastSkillThisRound(PetTeam selfTeam, PetTeam enemyTeam)
    {
        bool rtnV = false;
        // Selects a rule by the skill's AI code 1 to 8. A missing skill or any other code means do
        // not cast.
        skill _skill = onApplicationLaunched.skillController.getSkill(pSkill);
        if (_skill != null)
        {
            switch (_skill.AI)
            {
                case 1:
                    rtnV = canCastSkillType1(selfTeam);
                    break;
                case 2:
                    rtnV = canCastSkillType2(selfTeam);
                    break;
                case 3:
                    rtnV = canCastSkillType3(selfTeam);
                    break;
                case 4:
                    rtnV = canCastSkillType4(selfTeam);
                    break;
                case 5:
                    rtnV = canCastSkillType5();
                    break;
                case 6:
                    rtnV = canCastSkillType6();
                    break;
                case 7:
                    rtnV = canCastSkillType7(selfTeam);
                    break;
                case 8:
                    rtnV = canCastSkillType8(enemyTeam);
                    break;
            }
        }
        return rtnV;
    }

    //所有队友中无人中毒→想中毒，想攻击
    private bool canCastSkillType1(PetTeam selfTeam)
    {
        // True on an empty team; a single living member holding effect 13 makes it false.
        bool rtnV = true;
        foreach (Pet member in selfTeam.team)
        {
            if (member != null && member.isAlive)
            {
                int value = 0;
                if (member.beExistBufOrDeBufWithEffectOp(13, out value, true))
                {
                    rtnV = false;
                    break;
                }
            }
        }
        return rtnV;
    }

    //所有队友都不在加盾状态中→想加盾
    private bool canCastSkillType2(PetTeam selfTeam)
    {
        // True as soon as one living teammate is unshielded; false on an empty team or when all
        // living teammates are shielded.
        bool rtnV = false;
        foreach (Pet member in selfTeam.team)
        {
            if (member != null && member.isAlive)
            {
                int value = 0;
                if(!member.isInShieldState())
                {
                    rtnV = true;
                    break;
                }
            }
        }
        return rtnV;
    }

    //判断队友是否有血量比例低于给定值的
    private bool beExistTeamMemberHpBelow(PetTeam selfTeam, int hpPercent)
    {
        // Uses a strict less-than and scans the whole team without stopping early; a member at
        // exactly the threshold does not count.
        bool rtnV = false;
        foreach (Pet member in selfTeam.team)
        {
            if (member != null && member.isAlive)
            {
                float hpRate = (float)(member.curHp * 1.0 / member.totalHp * 100);
                if (hpRate < hpPercent)
                {
                    rtnV = true;
                }
            }
        }
        return rtnV;
    }

    //有队友血量低于80%时，且没有减益→想驱散加治疗
    private bool canCastSkillType3(PetTeam selfTeam)
    {
        // Needs a teammate below 80% HP, and is refused if this pet itself holds effect 46 or 32;
        // teammates' buffs are not checked.
        bool rtnV = false;
        rtnV = beExistTeamMemberHpBelow(selfTeam, 80);
        if (rtnV == true)
        {
            int value = 0;
            if (beExistBufOrDeBufWithEffectOp(46, out value, true) || beExistBufOrDeBufWithEffectOp(32, out value, true))
                rtnV = false;
        }
        return rtnV;
    }

    //有队友血量低于50%→想攻击加治疗
    private bool canCastSkillType4(PetTeam selfTeam)
    {
        bool rtnV = false;
        rtnV = beExistTeamMemberHpBelow(selfTeam, 50);
        return rtnV;
    }

    //随时想发动技能一次（有释放次数以外的条件可以在技能中配置）
    private bool canCastSkillType5()
    {
        // Always true; any further limit must come from the skill data.
        bool rtnV = true;
        return rtnV;
    }

    //先攻一回合（有释放次数以外的条件可以在技能中配置）
    private bool canCastSkillType6()
    {
        bool rtnV = true;
        return rtnV;
    }

    //队友中无人中毒→想中毒、攻击
    private bool canCastSkillType7(PetTeam selfTeam)
    {
        // Same test as canCastSkillType1: false as soon as any living teammate holds effect 13.
        bool rtnV = true;
        foreach (Pet member in selfTeam.team)
        {
            if (member != null && member.isAlive)
            {
                int value = 0;
                if (member.beExistBufOrDeBufWithEffectOp(13, out value, true))
                {
                    rtnV = false;
                    break;
                }
            }
        }
        return rtnV;
    }

    //敌人中有队友→想驱散、攻击
    private bool canCastSkillType8(PetTeam enemyTeam)
    {
        // True when at least one living member of the enemy team is in shield state.
        bool rtnV = false;
        foreach (Pet member in enemyTeam.team)
        {
            if (member != null && member.isAlive)
            {
                int value = 0;
                if (member.isInShieldState())
                {
                    rtnV = true;
                    break;
                }
            }
        }
        return rtnV;
    }

    public bool isInShieldState()
    {
        int value = 0;
        // Either an effect-46 buff or a positive protectShield counts as shielded.
        return beExistBufOrDeBufWithEffectOp(46, out value, true) || protectShield > 0;
    }

    public int curHp
    {
        get
        {
            // Truncates toward zero, so the random fraction added by the setter never shows here;
            // for example setting -1 stores about -0.95, which reads back as 0.
            return (int)_curHp;
        }
        set
        {
            // next(9) gives the size of the fraction; as long as that fraction stays below 1,
            // reading the value back returns the integer that was set.
            _curHp = (float)value + 0.01f * PseudoRandom.getInstance().next(9);      // 保证两者一定大不同（线下统计结果更容易验证）
        }
    }

    public int curSpeed
    {
        get
        {
            return (int)_curSpeed;
        }
        set
        {
            _curSpeed = (float)value + 0.001f * PseudoRandom.getInstance().next(9);
        }
    }

    public int curDefense
    {
        get
        {
            float tmp = 0;
            // An active effect-90 buff for measure 4 replaces the stored defense while it lasts;
            // the stored value stays as it was.
            return getTempBWH(4, out tmp) ? (int)tmp : (int)_curDefense;
        }
        set
        {
            _curDefense = (float)value + 0.002f * PseudoRandom.getInstance().next(9);
        }
    }
    
    public int att
    {
        set
        {
            // The value is stored as text and parsed back with Convert.ToSingle and truncation on
            // read; HP, cure, defense and speed use the same scheme.
            _att = System.Convert.ToString((float)value + 0.001f * PseudoRandom.getInstance().next(9));
        }
        get
        {
            return (int)System.Convert.ToSingle(_att);
        }
    }

    public int HP
    {
        set
        {
            _HP = System.Convert.ToString((float)value + 0.001f * PseudoRandom.getInstance().next(9));
        }
        get
        {
            return (int)System.Convert.ToSingle(_HP);
        }
    }

    public int cure
    {
        set
        {
            _cure = System.Convert.ToString((float)value + 0.001f * PseudoRandom.getInstance().next(9));
        }
        get
        {
            return (int)System.Convert.ToSingle(_cure);
        }
    }

    public int defense
    {
        set
        {
            _defense = System.Convert.ToString((float)value + 0.001f * PseudoRandom.getInstance().next(9));
        }
        get
        {
            return (int)System.Convert.ToSingle(_defense);
        }
    }

    public int speed
    {
        set
        {
            _speed = System.Convert.ToString((float)value + 0.001f * PseudoRandom.getInstance().next(9));
        }
        get
        {
            return (int)System.Convert.ToSingle(_speed);
        }
    }

    public bool isEnemyWithoutAI
    {
        get { return camp == CAMP_TYPE.CAMP_ENMEY_ARMY && enemyType == ENEMEY_TYPE.CAMP_ENEMY_AI_WITHOUT_SKILL; }
    }

    public bool isEnemyWithAI
    {
        get { return camp == CAMP_TYPE.CAMP_ENMEY_ARMY && (enemyType == ENEMEY_TYPE.CAMP_ENEMY_AI || enemyType == ENEMEY_TYPE.CAMP_ENEMY_PLAYER); }
    }

    /// <summary>
    /// Copies stats, identity and skills; each stat goes through its setter again, so it gets a
    /// fresh random fraction. Negative skills are copied as new NegSkillInfo objects, but pSkill is
    /// the same reference. Fields not set here, such as buffs, AI configs, protectShield and
    /// isAlive, keep the constructor defaults, so the clone starts alive with no buffs.
    /// </summary>
    public object Clone()
    {
        Pet _pet = new Pet();

        _pet.camp = this.camp;
        _pet.enemyType = this.enemyType;
        _pet.enable = this.enable;
        _pet.level = this.level;
        _pet.currentExp = this.currentExp;
        _pet.currentMaxExp = this.currentMaxExp;
        _pet.totalExp = this.totalExp;
        _pet.curHp = this.curHp;
        _pet.totalHp = this.totalHp;
        _pet.att = this.att;
        _pet.HP = this.HP;
        _pet.defense = this.defense;
        _pet.curDefense = this.curDefense;
        _pet.cure = this.cure;
        _pet.lSkill = this.lSkill;
        _pet.pSkill = this.pSkill;
        _pet.skills = new List<NegSkillInfo>();
        _pet.slot = this.slot;
        _pet.isBoss = this.isBoss;
        foreach (var skill in this.skills)
        {
            _pet.skills.Add(new NegSkillInfo(skill.id, skill.level));
        }
        _pet.additionalAtt = this.additionalAtt;
        _pet.additionalHP = this.additionalHP;
        _pet.additionalCure = this.additionalCure;
        _pet.additionalSpeed = this.additionalSpeed;
        _pet.id = this.id;
        _pet.isPreference = this.isPreference;
        _pet.speed = this.speed;
        _pet.curSpeed = this.curSpeed;
        _pet.name = this.name;
        _pet.attribute = this.attribute;
        _pet.rarity = this.rarity;
        _pet.number = this.number;
        _pet.teamOverload = this.teamOverload;
        _pet.size = this.size;
        _pet.type = this.type;
        _pet.pveIndex = this.pveIndex;
        _pet.AI = this.AI;
        return _pet;
    }

    //提供快捷的json格式转换
    public string toSimpleJson()
    {
        // Returns a flat label string, not valid JSON, for example "att:120, hp:300,
        // reco:40,defense:10,speed:15"; the hp part is curHp, not the HP stat.
        string _rtnV = "att:" + att + ", hp:" + curHp + ", reco:" + cure + ",defense:" + defense + ",speed:" + speed;
        return _rtnV;
    }

    /// <summary>
    /// Recomputes attack, HP, recovery and speed from the data entry for this pet's number at its
    /// current level; defense and the additional* counts are left unchanged.
    /// </summary>
    public void updatePet()
    {
        PetData petData = onApplicationLaunched.petController.getPetDataFromNum(number);
        att = petData.getPrivotAttack(level);
        HP = petData.getPrivoteHp(level);
        cure = petData.getPriovteRecovery(level);
        speed = petData.getSpeed(level);
    }

    public void checkAlive()
    {
        // Clamps negative HP to 0 and marks the pet dead; a positive HP never revives it here.
        if (this.curHp <= 0)
        {
            this.curHp = 0;
            this.isAlive = false;
        }
    }

    public void checkAlive(PetTeam selfTeam, ref Action attackInfo)
    {
        if (this.curHp <= 0)
        {
            this.curHp = 0;
            this.isAlive = false;
        }

        // Runs whenever the pet is not alive, including one already dead before the call.
        // doMercyIfDie is tried only when GodBlessBelieve did not trigger.
        if (!this.isAlive)
        {
            bool _isGodBelieveTrigger = this.GodBlessBelieve(selfTeam, ref attackInfo);
            if (_isGodBelieveTrigger == false)
                this.doMercyIfDie(selfTeam, ref attackInfo);
        }
    }

    /// <summary>
    /// Caps curHp at the full team-aware maximum from processHp, rounded, which includes PvP
    /// multipliers. Any positive HP also sets isAlive back to true.
    /// </summary>
    public void checkOverFlow(PetTeam selfTeam)
    {
        float hp = this.processHp(selfTeam, this);
        if (this.curHp > hp)
        {
            this.curHp = MathHelper.MidpointRounding(hp);
        }
        if (this.curHp > 0)
        {
            this.isAlive = true;
        }
    }

    public int getGs()
    {
        SkillController skillController = onApplicationLaunched.skillController;

        float gs = 0f;
        // Weighted sum of base-plus-upgrade stats; for HP 1000, recovery 300, attack 300 and speed
        // 100 it gives 70 + 99.9 + 99.9 + 50 = 319.8.
        gs = getHp() * 0.07f + getRecover() * 0.333f + getAttack() * 0.333f + getSpeed() * 0.5f;
        // 0.8 applies when there is no passive or its skill is not found. Otherwise a skill with
        // GS 1.2 at level 3 gives (1.2 - 1) * 3 + 1 = 1.6.
        float skillGs = 0.8f;
        if (pSkill != null)
        {
            skill pskill = skillController.getSkill(pSkill.id);
            if (pskill != null)
            {
                skillGs = (pskill.GS - 1) * pSkill.level + 1f;
            }
        }
        gs = gs * skillGs;

        if (skills != null)
        {
            foreach (NegSkillInfo skillInfo in skills)
            {
                if (skillInfo != null)
                {
                    skill nskill = skillController.getSkill(skillInfo.id);
                    if (nskill != null)
                    {
                        // Each known negative skill multiplies the score by its GS, so their
                        // effects compound.
                        gs = gs * nskill.GS;
                    }
                }

            }
        }

        return MathHelper.MidpointRounding(gs);
    }

    public int getHp()
    {
        return HP + additionalHP * ADDITIONAL_HP_FACTOR;
    }

    public int getRecover()
    {
        return cure + additionalCure * ADDITIONAL_CURE_FACTOR;
    }

    public int getAttack()
    {
        return att + additionalAtt * ADDITIONAL_ATT_FACTOR;
    }

    public int getSpeed()
    {
        return speed + additionalSpeed * ADDITIONAL_SPEED_FACTOR;
    }

    public int getDefense()
    {
        return defense;
    }

    /// <summary>
    /// The stat comes from member, while the effect-90 override and the enemy check come from this
    /// instance. Outside PvP only captain skills and ImproveHp apply. In PvP the value is
    /// multiplied by 1.5, and for an enemy also by 1.05, for 1.575 in total.
    /// </summary>
    public float processHp(PetTeam selfTeam, Pet member)
    {
        bool CapReinforce = false;
        skill capSk = selfTeam.getCaptainSkill();
        skill aimSk = selfTeam.getAimCaptainSkill();
        float hp = getHpByCaptainSkill(capSk, aimSk, member, ref CapReinforce);
        hp = member.ImproveHp(hp);
        
        if (TechBattle.beCurBattlePvp)//如果在pvp战斗中体力+50%
        {
            hp = hp * 1.5f;
        }

        //若敌方在pvp，最终血量*1.05
        if (bePetEnemy==true && TechBattle.beCurBattlePvp)
        {
            hp = hp * 1.05f;
        }

        return hp;
    }

    /// <summary>
    /// Same captain and ImproveHp steps as the team version, but with the captain skills passed in
    /// and without the PvP multipliers.
    /// </summary>
    public float processHp(skill capSkill, skill aimSkill, Pet member)
    {
        bool CapReinforce = false;
        float hp = getHpByCaptainSkill(capSkill, aimSkill, member, ref CapReinforce);
        hp = member.ImproveHp(hp);


        return hp;
    }


    /// <summary>
    /// The order of stages matters because most are multiplicative and some write display records
    /// into attackInfo. BloodThirsty is skipped only when the battle is PvP and the call comes from
    /// a skill. The pearl bonus is taken from this instance, not from member.
    /// </summary>
    public float processAttack(PetTeam selfTeam, Pet member, int deadCount, ref Action attackInfo, ref bool CapReinforce, bool calledBySk = false)
    {
        skill capSk = selfTeam.getCaptainSkill();
        skill aimSk = selfTeam.getAimCaptainSkill();
        float attack = getAttackByCaptainSkill(capSk, aimSk, member, deadCount, ref CapReinforce);

        if (TechBattle.beCurBattlePvp == false || calledBySk == false)
        {
            attack = member.BloodThirsty(selfTeam, attack, ref attackInfo);
        }

        attack = member.ImproveAttack(attack);
        attack = member.aboRoarAttack(attack, ref attackInfo);
        member.WeakenSKillEnemy(Measurements.Attack, ref attack);

        attack = member.Desease(attack, ref attackInfo);

        attack = member.enhanceAttackInAngry(attack, ref attackInfo);

        attack = member.enhanceAttackInCrazy(attack, ref attackInfo);

        attack = enhanceAttackFromPearlInPVP(attack, ref attackInfo);

        // PVP 加压的力度(溢出10%体力→2倍，每增加溢出5%体力，攻击力再比前一档提高100%)
        if (TechBattle.beCurBattlePvp && !PVPDataManager.Instance.IsPvPHelp)
        {
            // From round 10 the multiplier is (round - 10) / 5 + 2 using integer division: rounds
            // 10 to 14 give 2, 15 to 19 give 3, and round 20 gives 4. It is not applied when
            // IsPvPHelp is set.
            int curRound = TechBattle.curRoundInPvp;
            if (curRound >= 10)
            {
                int power = (curRound - 10) / 5 + 2;
                attack *= power;
            }
        }
        float addition;
        // A per-team multiplier from the PvP table is applied only if this team has an entry.
        if (TechBattle.attAddDicPVP.TryGetValue(selfTeam, out addition))
        {
            attack *= addition;
        }
        
        //若敌方在pvp，最终攻击伤害*1.05
        if (bePetEnemy==true && TechBattle.beCurBattlePvp)
        {
            attack = attack * 1.05f;
        }

        return attack;
    }

    /// <summary>
    /// Team-free estimate: base attack plus upgrades, then the three self-only stages, with a null
    /// team and a null Action; no captain skill, debuff or PvP step applies.
    /// </summary>
    public float processAttack()
    {
        Action attackInfo = null;
        float attack = getAttack();

        attack = BloodThirsty(null, attack, ref attackInfo);
        attack = ImproveAttack(attack);
        attack = aboRoarAttack(attack, ref attackInfo);

        return attack;
    }

    /// <summary>
    /// Captain skill, then the member's own improvement, then enemy weakening; in PvP an enemy gets
    /// a further 1.05.
    /// </summary>
    public float processRecoery(PetTeam selfTeam, Pet member, ref bool CapReinforce)
    {
        skill capSk = selfTeam.getCaptainSkill();
        skill aimSk = selfTeam.getAimCaptainSkill();
        float recovery = getRecoveryByCaptainSkill(capSk, aimSk, member, ref CapReinforce);
        recovery = member.ImproveRecovery(recovery);
        member.WeakenSKillEnemy(Measurements.Recovery, ref recovery);

        //若敌方在pvp，最终治疗量*1.05
        if (bePetEnemy==true && TechBattle.beCurBattlePvp)
        {
            recovery = recovery * 1.05f;
        }

        return recovery;
    }

    /// <summary>
    /// Team-free recovery: base plus upgrades, passed through ImproveRecovery only.
    /// </summary>
    public float processReco()
    {
        float recovery = getRecover();
        recovery = ImproveRecovery(recovery);
        return recovery;
    }

    /// <summary>
    /// Uses a dead count of 0; after captain and self improvements, the slowing stages Icey and
    /// WeakenSpeed run last.
    /// </summary>
    public float processSpeed(PetTeam selfTeam, Pet member, ref bool CapReinforce)
    {
        skill capSk = selfTeam.getCaptainSkill();
        skill aimSk = selfTeam.getAimCaptainSkill();
        float speed = getSpeedByCaptainSkill(capSk, aimSk, member, 0, ref CapReinforce);

        speed = member.ImproveSpeed(speed);
        member.WeakenSKillEnemy(Measurements.Speed, ref speed);
        speed = Icey(speed);

        speed = WeakenSpeed(speed);
        return speed;
    }

    /// <summary>
    /// Defense is applied first, then the reduction for the damage type, then the flat absolute
    /// reduction; the list of triggered captain skills is discarded.
    /// </summary>
    public float processDamage(PetTeam selfTeam, Pet member, float dmg, int type, ref bool CapReinforce)
    {
        List<TrigglerInfo> CapSkIds = null;
        float damage = defenseDamage(selfTeam, member, dmg, ref CapReinforce, ref CapSkIds);
        damage = reduceDamage(damage, type);
        damage = reduceDamageAbs(damage);
        return damage;
    }

    public float processDamage(PetTeam selfTeam, Pet member, float dmg, int type, ref bool CapReinforce, ref List<TrigglerInfo> CapSkIds)
    {
        float damage = defenseDamage(selfTeam, member, dmg, ref CapReinforce, ref CapSkIds);
        damage = reduceDamage(damage, type);
        damage = reduceDamageAbs(damage);
        return damage;
    }

    /// <summary>
    /// Skips defense and captain skills, applying only the type-based and absolute reductions.
    /// </summary>
    public float processDamage(float damage, int type)
    {
        damage = reduceDamage(damage, type);
        damage = reduceDamageAbs(damage);
        return damage;
    }

    /// <summary>
    /// Takes gift 1 from the team, or from the player's gift controller when no team is given; a
    /// missing gift throws. Example: level 2 and arg1 10 give percent 0.2, so a primitive 500
    /// becomes final 400. With curHp 300 the final damage exceeds HP, so shared = 300 * 0.2 /
    /// (alife - 1), which is 20 for alife 4; otherwise it would be 500 * 0.2 / 3 ≈ 33.3.
    /// </summary>
    public void getSoulDamage(ref float finalDamage, ref float sharedDamage, float primitiveDamage, int alife, PetTeam selfTeam = null)
    {
        Dgift gift = selfTeam == null ? onApplicationLaunched.playerController.giftController.getGift(1) : selfTeam.getTeamGift(1);
        if (gift == null)
        {
            throw new DragonException("Dgift Error.");
        }

        float percent = gift.level * gift.arg1 * 0.01f;
        finalDamage = primitiveDamage * (1 - percent);

        float diff = finalDamage - this.curHp;
        if (diff > 0)
        {
            sharedDamage = curHp * percent / (alife - 1);
        }
        else
        {
            sharedDamage = primitiveDamage * percent / (alife - 1);
        }
    }

    public float getDefenseByGifts()
    {
        return curDefense;
    }

    /// <summary>
    /// Measure codes: 1 is HP, 2 attack, 3 recovery, 5 speed; 4 starts from 0, and only captain
    /// effects can raise it. An active effect-90 override returns straight away, skipping captain
    /// skills and leaving CapReinforce false.
    /// </summary>
    private float getBWHByCaptainSkill(skill capSkill, skill aimSkill, Pet member, int measure, int deadCount, ref bool CapReinforce)
    {
        List<Effect> effects = null;
        List<skill> auxSkills = null;
        CapReinforce = false;
        float rtnValue = 0;
        float enHanceCapPercent = 1.0f;
        float enHanceAimPercent = 1.0f;

        if (getTempBWH(measure, out rtnValue) == true)
        {
            return rtnValue;
        }

        switch (measure)
        {
            case 5:
                rtnValue = member.getSpeed();
                rtnValue = doEnHanceBWH(Measurements.Speed, rtnValue);
                // Negative skill 26 raises how strongly a listed captain or aim-captain skill
                // applies. Example: matching effects with percent 20 and 10 make the multiplier
                // 1.3. For speed the pet's attribute is not checked.
                if (member.findNegativeSkill(26, out effects, out auxSkills))
                {
                    if (effects != null)
                    {
                        foreach (var item in effects)
                        {
                            if (capSkill != null && item != null && GameUtils.inArray(capSkill.id, item.parameter.skill) && item.parameter.ability == measure)
                            {
                                enHanceCapPercent = item.parameter.percent * 0.01f + enHanceCapPercent;
                            }
                            if (aimSkill != null && item != null && GameUtils.inArray(aimSkill.id, item.parameter.skill) && item.parameter.ability == measure)
                            {
                                enHanceAimPercent = item.parameter.percent * 0.01f + enHanceAimPercent;
                            }
                        }
                    }
                }
                break;
            case 2:
                rtnValue = member.getAttack();
                rtnValue = doEnHanceBWH(Measurements.Attack, rtnValue);
                if (member.findNegativeSkill(26, out effects, out auxSkills))
                {
                    if (effects != null)
                    {
                        foreach (var item in effects)
                        {
                            // For attack and HP, an effect counts only if its type equals this
                            // pet's attribute; recovery has no such boost at all.
                            if (capSkill != null && item != null && GameUtils.inArray(capSkill.id, item.parameter.skill) && item.parameter.type == member.attribute && item.parameter.ability == measure)
                            {
                                enHanceCapPercent = item.parameter.percent * 0.01f + enHanceCapPercent;
                            }
                            if (aimSkill != null && item != null && GameUtils.inArray(aimSkill.id, item.parameter.skill) && item.parameter.type == member.attribute && item.parameter.ability == measure)
                            {
                                enHanceAimPercent = item.parameter.percent * 0.01f + enHanceAimPercent;
                            }
                        }
                    }
                }
                break;
            case 1:
                rtnValue = member.getHp();
                rtnValue = doEnHanceBWH(Measurements.Hp, rtnValue);
                if (member.findNegativeSkill(26, out effects, out auxSkills))
                {
                    if (effects != null)
                    {
                        foreach (var item in effects)
                        {
                            if (capSkill != null && item != null && GameUtils.inArray(capSkill.id, item.parameter.skill) && item.parameter.type == member.attribute && item.parameter.ability == measure)
                            {
                                enHanceCapPercent = item.parameter.percent * 0.01f + enHanceCapPercent;
                            }
                            if (aimSkill != null && item != null && GameUtils.inArray(aimSkill.id, item.parameter.skill) && item.parameter.type == member.attribute && item.parameter.ability == measure)
                            {
                                enHanceAimPercent = item.parameter.percent * 0.01f + enHanceAimPercent;
                            }
                        }
                    }
                }
                break;
            case 3:
                rtnValue = member.getRecover();
                rtnValue = doEnHanceBWH(Measurements.Recovery, rtnValue);
                break;
            case 4:
                break;
        }

        bool CapReinforce2 = false;
        // The captain skill is applied first and the aim-captain skill then works on its result,
        // so the two compound. CapReinforce ends true if either of them applied.
        rtnValue = capSkillImprove(capSkill, measure, rtnValue, enHanceCapPercent, member, ref CapReinforce);
        rtnValue = capSkillImprove(aimSkill, measure, rtnValue, enHanceAimPercent, member, ref CapReinforce2);

        CapReinforce = CapReinforce2 == true ? true : CapReinforce;

        return rtnValue;
    }

    /// <summary>
    /// Effects are applied one after another, each working on the value left by the one before.
    /// Each effect's percent is scaled by the boost multiplier, for example 50 * 1.3 = 65. Any
    /// effect that CaptainImprove accepts sets CapReinforce, even when its operation is neither 2
    /// nor 3 and the value stays unchanged.
    /// </summary>
    private float capSkillImprove(skill capSkill, int measure, float baseValue, float enHancedPercentCap, Pet member, ref bool CapReinforce)
    {
        EffectController effectController = onApplicationLaunched.skillController.effectController;
        if (capSkill != null && capSkill.effect != null)
        {
            foreach (int i in capSkill.effect)
            {
                Effect effect = effectController.getEffect(i);
                if (effect != null)
                {
                    if (effectController.CaptainImprove(effect, measure))
                    {
                        CapReinforce = true;
                        if (effect.operation == 2)
                        {
                            baseValue = effectController.improveBWH(effect.parameter.type, baseValue, (effect.parameter.percent * enHancedPercentCap), member);
                        }
                        else if (effect.operation == 3)
                        {
                            baseValue = effectController.improveBWH2(effect.parameter.type, baseValue, (effect.parameter.percent * enHancedPercentCap), member);
                        }
                    }
                }
            }
        }
        return baseValue;
    }

    public float getHpByCaptainSkill(skill capSkill, skill aimSkill, Pet member, ref bool CapReinforce)
    {
        // Measure 1 (HP) with a dead count of 0.
        return getBWHByCaptainSkill(capSkill, aimSkill, member, 1, 0, ref CapReinforce);
    }

    public float getRecoveryByCaptainSkill(skill capSkill, skill aimSkill, Pet member, ref bool CapReinforce)
    {
        // Measure 3 (recovery) with a dead count of 0.
        return getBWHByCaptainSkill(capSkill, aimSkill, member, 3, 0, ref CapReinforce);
    }

    public float getAttackByCaptainSkill(skill capSkill, skill aimSkill, Pet member, int deadCount, ref bool CapReinforce)
    {
        // Measure 2 (attack); deadCount is passed through as given.
        return getBWHByCaptainSkill(capSkill, aimSkill, member, 2, deadCount, ref CapReinforce);
    }

}
