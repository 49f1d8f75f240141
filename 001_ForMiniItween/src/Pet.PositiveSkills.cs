using System;
using System.Collections.Generic;
using System.Linq;
#if UNITY_WINRT && !UNITY_EDITOR
#endif

public partial class Pet : PetBasicData, ICloneable, System.IComparable
{
    public float BloodThirsty(PetTeam selfTeam, float attack, ref Action attackInfo)
    {
        if (selfTeam != null)
        {
            float residualHp = 1f - curHp * 1f / processHp(selfTeam, this);
            var ec = onApplicationLaunched.skillController.effectController;
            Effect _effect = null;
            skill _sk = null;
            if (findNegativeSkill(17, ref _effect, ref _sk))
            {
                if (_effect != null)
                {
                    attack = ec.rageAttack(residualHp, _effect.parameter.percent, attack);
                    if (attackInfo != null)
                    {
                        TasteBlood tb = new TasteBlood((int)Skill_Cast_Type.tasteBlood, _sk.skilllevel, _sk.id, _effect.id);
                        attackInfo.NegAttack.Add(tb);
                    }
                }
            }
        }
        return attack;
    }

    public float devote(float recoFactor)
    {
        var ec = onApplicationLaunched.skillController.effectController;
        List<Effect> _attackList = null;
        List<skill> _attackSkillList = null;
        if (findNegativeSkill((int)Operation.devote, out _attackList, out _attackSkillList) && _attackList != null && _attackList.Count > 0)
        {
            foreach (var _effect in _attackList)
            {
                if (_effect != null && GameUtils.inArray(lSkill, _effect.parameter.skill))
                {
                    recoFactor *= 1 + _effect.parameter.percent * 0.01f;
                }
            }
        }
        return recoFactor;
    }

    private bool findNegativeSkill(int op, ref Effect negEffect, ref skill negaSk)
    {
        bool _ret = false;
        var sc = onApplicationLaunched.skillController;
        var ec = sc.effectController;
        if ((op == 22?true:isAlive) && skills != null)
        {
            foreach (NegSkillInfo msg in skills)
            {
                int id = msg.d;
                skill sk = sc.getSkill(id);
                if (sk != null && sk.effect != null)
                {
                    foreach (int eid in sk.effect)
                    {
                        Effect _effect = ec.getEffect(eid);
                        if (_effect != null && _effect.operation == op)
                        {
                            _ret = true;
                            negEffect = _effect;
                            negaSk = sk;
                            return _ret;
                        }
                    }
                }
            }
        }
        return false;
    }

    //找某个负面效果
    private bool findNegativeSkill(int op, ref Effect negEffect)
    {
        skill _sk = null;
        return findNegativeSkill(op, ref negEffect, ref _sk);
    }

    //找某种效果的负面技能
    private bool findNegativeSkill(int op, out List<Effect> negList, out List<skill> negSkillList)
    {
        bool _ret = false;

        negList = new List<Effect>();
        negSkillList = new List<skill>();

        var sc = onApplicationLaunched.skillController;
        var ec = sc.effectController;
        if (isAlive && skills != null)
        {
            foreach (NegSkillInfo msg in skills)
            {
                int id = msg.d;
                skill sk = sc.getSkill(id);
                if (sk != null && sk.effect != null)
                {
                    foreach (int eid in sk.effect)
                    {
                        Effect _effect = ec.getEffect(eid);
                        if (_effect != null && _effect.operation == op)
                        {
                            _ret = true;
                            negList.Add(_effect);
                            negSkillList.Add(sk);
                        }
                    }
                }
            }
        }
        return _ret;
    }

    //找某种效果的负面技能
    private bool findNegativeSkill(int op, out List<Effect> negList)
    {
        List<skill> _sk = null;
        return findNegativeSkill(op, out negList, out _sk);
    }



    //boss变猛
    public void bossBecomeViolent(int BossViolentRound, int AttackTimeInRound, Pet enemy, ref Action attackInfo)
    {
        int ivb = BattleUtility.bossViolentLeavingRound(BossViolentRound, AttackTimeInRound);
        if (enemy != null && enemy.isAlive && enemy.isBoss && ivb >= 0)
        {
            ViolentBuff vb = new ViolentBuff((int)Effect_Operation_Type.violent);
            vb.pveindex = enemy.pveIndex;
            vb.leavingRound = ivb;
            attackInfo.castSkill.Add(vb);
        }
    }

    //珍珠加时
    public bool addPearlTime(ref float pearlTime)                    
    {
        pearlTime = 0;
        var _ret = false;
        if (isAlive)
        {
            var skc = onApplicationLaunched.skillController;
            skill _sk = skc.getSkill(lSkill);
            if (_sk != null)
            {
                Effect effect = null;
                _ret = findSkill(_sk, (int)Operation.chgPearltimeAdd, ref effect); 
                if (_ret && effect != null)
                {
                    pearlTime = effect.parameter.pearlTimeAdd;
                }
            }
        }
        return _ret;
    }

    public bool icePearlTime(ref float pearlTime)
    {
        pearlTime = 0;
        var _ret = false;
        if (isAlive && pSkill != null)
        {
            var skc = onApplicationLaunched.skillController;
            skill _sk = skc.getSkill(pSkill.id);
            if (_sk != null)
            {
                Effect effect = null;
                _ret = findSkill(_sk, (int)Operation.icePearltimeAdd, ref effect); 
                if (_ret && effect != null)
                {
                    pearlTime = effect.parameter.pearlTimeAdd;
                }
            }
        }
        return _ret;
    }

    //快速排序---开始
    public int CompareTo(object obj)
    {
        Pet otherPet = (Pet)(obj as Pet);
        //速度倒排 为了从小到大
        return -(curSpeed.CompareTo(otherPet.curSpeed));
    }

    public static int Compare(Pet x, Pet y)
    {
        int result = 1;
        if (x != null && x is Pet && y != null && y is Pet)
        {
            Pet px = (Pet)x;
            Pet py = (Pet)y;
            //速度倒排 为了从小到大
            result = -(px.curSpeed.CompareTo(py.curSpeed));
        }
        return result;
    }



    public int petBeforeInAttackPro(Pet pet, List<Pet> attackPriority)
    {
        int priPos = findPosInAttackPriority(pet.pveIndex, attackPriority);
        int selfPos = findPosInAttackPriority(this.pveIndex, attackPriority);
        return priPos >= selfPos ? 0 : 1;//摆放到正数位置
    }

    //查出阵营人数
    public List<Pet> getTargetsByCnt(List<Pet> Enemies, int armTarget, int targetCount, int property, int op, bool beBuf)
    {
        var _ret = new List<Pet>();
        var newEnemies = new List<Pet>();
        foreach (var en in Enemies)//把符合属性的英雄找出
        {
            if (en != null && en.isAlive)
            {
                if (property == (int)Property_Type.All || property == en.attribute)
                {
                    newEnemies.Add(en);
                }
            }
        }
        if (armTarget >= 0)//先选择辅佐目标
        {
            foreach (var g in newEnemies)
            {
                if (armTarget == g.pveIndex)
                {
                    _ret.Add(g);
                    break;
                }
            }
            if (_ret.Count > 0)
            {
                newEnemies.Remove(_ret[0]);
            }
        }
        int hasTargetCnt = targetCount - _ret.Count;//剩余数量---还要选几个
        if (hasTargetCnt > 0)
        {
            var noAlphaTargets = new List<Pet>();//没有带阿尔法的
            foreach (var en in newEnemies)
            {
                bool hasAbnormal = false;
                if (op != -1)
                {
                    int _ivalue = 0;
                    hasAbnormal = en.beExistBufOrDeBufWithEffectOp(op, out _ivalue, beBuf);
                    if (!hasAbnormal)
                    {
                        noAlphaTargets.Add(en);
                    }
                }
            }
            int allCntNoAlpha = noAlphaTargets.Count;
            foreach (var en in newEnemies)//把不在非沉默目标中选
            {
                if (!noAlphaTargets.Contains(en))
                {
                    noAlphaTargets.Add(en);
                }
            }
            for (int i = 0; i < hasTargetCnt; i++)
            {
                if (noAlphaTargets.Count > 0)
                {
                    int luck = 0;
                    if (allCntNoAlpha > 0)
                    {
                        luck = PseudoRandom.getInstance().next(allCntNoAlpha);
                        allCntNoAlpha--;
                    }
                    else
                    {
                        luck = PseudoRandom.getInstance().next(noAlphaTargets.Count);
                    }
                    _ret.Add(noAlphaTargets[luck]);
                    noAlphaTargets.RemoveAt(luck);
                }
            }
        }
        return _ret;
    }

    //快速排序---结束

    public bool castDazeSkill(ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.daze, out sk, out sfet))
        {
            EnemyDazeSkill normalSkill = new EnemyDazeSkill((int)Skill_Cast_Type.daze);
            normalSkill.pveindex = this.pveIndex;
            normalSkill.trigger_skilL_Id = sk.id;
            normalSkill.notice = sfet.parameter.notice;
            attackInfo.castSkill.Add(normalSkill);
            return true;
        }
        return false;
    }

    //带释放珍珠改变技能效果
    public bool castPearlChgSkill(ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.torture, out sk, out sfet))
        {
            EnemyChangPearl nextSkill = new EnemyChangPearl((int)Skill_Cast_Type.torture);
            nextSkill.pveindex = this.pveIndex;
            nextSkill.trigger_skilL_Id = sk.id;
            nextSkill.ability = sfet.parameter.ability;
            nextSkill.pearlfrom = sfet.parameter.pearlfrom;
            nextSkill.pearlto = sfet.parameter.pearlto;
            attackInfo.castSkill.Add(nextSkill);
            return true;
        }
        return false;
    }

    //带释放珍珠改变技能效果(数组)
    public bool castPearlArrChgSkill(ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.arrTorture, out sk, out sfet))
        {
            EnemyChangPearl nextSkill = new EnemyChangPearl((int)Skill_Cast_Type.torture);
            nextSkill.pveindex = this.pveIndex;
            nextSkill.trigger_skilL_Id = sk.id;
            nextSkill.ability = sfet.parameter.ability;
            var prand = PseudoRandom.getInstance();
            nextSkill.pearlfrom = sfet.parameter.pearlfromArr[prand.next(sfet.parameter.pearlfromArr.Length)];
            nextSkill.pearlto = sfet.parameter.pearltoArr[prand.next(sfet.parameter.pearltoArr.Length)];
            attackInfo.castSkill.Add(nextSkill);
            return true;
        }
        return false;
    }

    public bool castRecoverHp(PetTeam selfTeam, ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.healing, out sk, out sfet))
        {
            //发动治疗
            bool crit = false;
            float _hp = 0;
            float attack = processAttack(selfTeam, this, BattleUtility.getSelfAliveCount(selfTeam), ref attackInfo, ref crit, false);
            foreach (Pet g in selfTeam.team)
            {
                if (g != null && g.isAlive)
                {
                    if (sfet.target == (int)Target_Type.anyOurs || (sfet.target == (int)Target_Type.self && g.pveIndex == pveIndex))
                    {
                        bool isCrit = false;
                        if (sfet.parameter.type == (int)Recovery_Type.constant)
                        {
                            _hp = sfet.parameter.ability;
                        }
                        else if (sfet.parameter.type == (int)Recovery_Type.byAttack)
                        {
                            _hp = attack * sfet.parameter.ability * 0.01f;
                        }
                        else if (sfet.parameter.type == (int)Recovery_Type.byGuyHp)
                        {
                            _hp = g.processHp(selfTeam, g) * sfet.parameter.ability * 0.01f;
                        }
                        g.curHp = g.curHp + (int)MathHelper.MidpointRounding(_hp);
                        g.checkOverFlow(selfTeam);
                        Recover_Skill_Cast rsc = new Recover_Skill_Cast((int)Skill_Cast_Type.recovery);
                        rsc.trigger_pskill = pSkill.id;
                        rsc.casterIndex = pveIndex;
                        EveryRound_Recover recover = new EveryRound_Recover();
                        recover.curHp = g.curHp;
                        recover.pve_index = g.pveIndex;
                        recover.recovery = (int)MathHelper.MidpointRounding(_hp);
                        rsc.recover = recover;
                        attackInfo.castSkill.Add(rsc);
                        
                    }
                }
            }
            return true;
        }
        return false;
    }

    public bool castAngrySkill(PetTeam selfTeam, ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.buff, out sk, out sfet) && sfet.parameter.ability == (int)BufType.angry)
        {
            EnemyNormalSkill normalSkill = new EnemyNormalSkill((int)Skill_Cast_Type.angry);
            normalSkill.pveindex = this.pveIndex;
            normalSkill.duration = sfet.parameter.round;
            normalSkill.trigger_skilL_Id = sk.id;
            foreach (Pet g in selfTeam.team)
            {
                if (g != null && g.isAlive)
                {
                    if ((sfet.parameter.percent1 == 1f && g.attribute == attribute) || (sfet.parameter.percent1 == 0f))//属性相同
                    {
                        if (sfet.target == (int)Target_Type.anyOurs || (sfet.target == (int)Target_Type.self && g.pveIndex == pveIndex))
                        {
                            Buff _buff = new Buff(sk, sfet, sfet.parameter.round);
                            g.ownedBuffArray.Add(_buff);
                            normalSkill.affect_Pet.Add(g.pveIndex);
                        }
                    }
                }
            }
            attackInfo.castSkill.Add(normalSkill);
            return true;
        }
        return false;
    }



    //愤怒加攻击
    public float enhanceAttackInAngry(float attack, ref Action attackInfo)
    {
        if (isAlive)
        {
            foreach (Buff db in ownedBuffArray)
            {
                if (db.duration >= 0)
                {
                    Effect ef = db.effect;
                    if (ef != null && ef.operation == (int)Operation.buff && ef.parameter.ability == (int)BufType.angry)
                    {
                        //攻击加成
                        attack *= (1 + ef.parameter.percent * 0.01f);
                        break;
                    }
                }
            }
        }
        return attack;
    }

    public bool castRageSkill(PetTeam selfTeam, ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.rage, out sk, out sfet))
        {
            EnemyNormalSkill normalSkill = new EnemyNormalSkill((int)Skill_Cast_Type.rage);
            normalSkill.pveindex = this.pveIndex;
            normalSkill.duration = sfet.parameter.round;
            normalSkill.trigger_skilL_Id = sk.id;
            foreach (Pet g in selfTeam.team)
            {
                if (g != null && g.isAlive)
                {
                    if (sfet.target == (int)Target_Type.anyOurs || (sfet.target == (int)Target_Type.self && g.pveIndex == pveIndex))
                    {
                        Buff _Debuff = new Buff(sk, sfet, sfet.parameter.round);
                        g.ownedBuffArray.Add(_Debuff);
                        normalSkill.affect_Pet.Add(g.pveIndex);
                    }
                }
            }
            attackInfo.castSkill.Add(normalSkill);
            return true;
        }
        return false;
    }

    //是否处于狂怒状态
    public bool beInRageState()
    {
        int _ivalue = 0;
        return beExistBufOrDeBufWithEffectOp((int)Operation.rage, out _ivalue, true);
    }



    public bool castCrazySkill(PetTeam selfTeam, ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.crazy, out sk, out sfet))
        {
            EnemyNormalSkill normalSkill = new EnemyNormalSkill((int)Skill_Cast_Type.crazy);
            normalSkill.pveindex = this.pveIndex;
            normalSkill.duration = sfet.parameter.round;
            normalSkill.trigger_skilL_Id = sk.id;
            foreach (Pet g in selfTeam.team)
            {
                if (g != null && g.isAlive)
                {
                    if (sfet.target == (int)Target_Type.anyOurs || (sfet.target == (int)Target_Type.self && g.pveIndex == pveIndex))
                    {
                        g.removeBufOrDeBufWithEffectOp((int)Operation.crazy, true);
                        Buff _Debuff = new Buff(sk, sfet, sfet.parameter.round);
                        g.ownedBuffArray.Add(_Debuff);
                        normalSkill.affect_Pet.Add(g.pveIndex);
                    }
                }
            }
            attackInfo.castSkill.Add(normalSkill);
            return true;
        }
        return false;
    }

    //癫狂加攻击
    public float enhanceAttackInCrazy(float attack, ref Action attackInfo)
    {
        if (isAlive)
        {
            foreach (Buff db in ownedBuffArray)
            {
                if (db.duration >= 0)
                {
                    Effect ef = db.effect;
                    if (ef != null && ef.operation == (int)Operation.crazy && ef.parameter.ability == (int)BufType.angry)
                    {
                        //攻击加成
                        attack *= (1 + ef.parameter.percent * 0.01f);
                    }
                }
            }
        }
        return attack;
    }


    public float vulnerableInCrazy(float damage)
    {
        foreach (Buff bf in ownedBuffArray)
        {
            if (bf.duration >= 0)
            {
                Effect ef = bf.effect;
                if (ef != null && ef.operation == (int)Operation.crazy)
                {
                    var ec = onApplicationLaunched.skillController.effectController;
                    damage = ec.vulnerable(ef.parameter.percent1, damage);
                }
            }
        }
        return damage;
    }



    //弱化技能
    public bool castWeakenSkill(List<Pet> Enemies, ref Action attackInfo)
    {
        var operations = new int[] { (int)Operation.oDef, (int)Operation.cri };
        var cmd = new int[] { (int)Skill_Cast_Type.weaken, (int)Skill_Cast_Type.crInc };
        var boo = new bool[] { false, true };
        bool hasCast = false;
        for (int i = 0; i < operations.Length; i++)
        {
            var op = operations[i];
            var command = cmd[i];
            var buf = boo[i];
            skill sk;
            Effect sfet;
            if (beEffectExistInPS(pSkill, op, out sk, out sfet))
            {
                EnemyNormalSkill eSkill = new EnemyNormalSkill(command);
                eSkill.pveindex = this.pveIndex;
                eSkill.trigger_skilL_Id = sk.id;
                eSkill.duration = sfet.parameter.round;
                //目标集合
                List<Pet> targets = getTargetsByCnt(Enemies, -1, sfet.parameter.pearlfrom, (int)sfet.parameter.percent1, op, false);
                foreach (Pet en in targets)
                {
                    en.removeBufOrDeBufWithEffectOp(op, buf);
                    if (buf)
                    {
                        Buff _Debuff = new Buff(sk, sfet, sfet.parameter.round);
                        en.ownedBuffArray.Add(_Debuff);
                    }
                    else
                    {
                        Debuff _Debuff = new Debuff(sk, sfet, sfet.parameter.round);
                        en.ownedDebuffArray.Add(_Debuff);
                    }
                    eSkill.affect_Pet.Add(en.pveIndex);
                }
                attackInfo.castSkill.Add(eSkill);
                hasCast = true;
            }
        }
        return hasCast;
    }

    public bool WeakenSKillEnemy(Measurements measure, ref float measureValue)
    {
        if (!isAlive)
        {
            return false;
        }
        var operations = new int[] { (int)Operation.oDef, (int)Operation.cri };
        var revers = new int[] { -1, 1};
        var boo = new bool[] { false, true };
        bool getDamage = false;
        for (int i = 0; i < operations.Length; i++)
        {
            var op = operations[i];
            var buf = boo[i];
            Effect ef = getEffectWithOp(op, buf);
            if (ef != null)
            {
                if ((int)measure == ef.parameter.ability)
                {
                    //防御或暴击值加成
                    measureValue = measureValue * (1 + revers[i] * Math.Abs(ef.parameter.percent * 0.01f));
                    getDamage = true;
                }
            }
        }
        return getDamage;
    }




    //封印技能
    public bool castDisableSkill(PetTeam enemyTeam, ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        int luck = 0;
        if (beEffectExistInPS(pSkill, (int)Operation.seal, out sk, out sfet))
        {
            EnemyNormalSkill eSkill = new EnemyNormalSkill((int)Skill_Cast_Type.seal);
            eSkill.pveindex = this.pveIndex;
            eSkill.trigger_skilL_Id = sk.id;
            eSkill.duration = sfet.parameter.round;
            List<Pet> targets = getTargetsByCnt(enemyTeam.team, -1, sfet.parameter.pearlfrom, (int)sfet.parameter.percent1, (int)Operation.seal, false);
            foreach (Pet en in targets)
            {
                en.removeBufOrDeBufWithEffectOp((int)Operation.seal, false);
                Debuff _Debuff = new Debuff(sk, sfet, sfet.parameter.round);
                en.ownedDebuffArray.Add(_Debuff);
                eSkill.affect_PetObj.Add(en);//技能触发需要用到
                eSkill.affect_Pet.Add(en.pveIndex);
            }
            attackInfo.castSkill.Add(eSkill);
            return true;
        }
        return false;
    }

    public bool adjustHpLimit(PetTeam selfTeam)
    {
        bool adjust = false;
        int prehp = MathHelper.MidpointRounding(processHp(selfTeam, this));
        if (totalHp > prehp)
        {
            totalHp = prehp;
            if (curHp > prehp)
            {
                curHp = prehp;
            }
            adjust = true;
        }
        return adjust;
    }

    //判断是否处于封印状态
    public bool beInDisableState()
    {
        int _ivalue = 0;
        return beExistBufOrDeBufWithEffectOp((int)Operation.seal, out _ivalue, false);
    }

    //眩晕技能
    public bool castStunSkill(PetTeam selfTeam, ref Action attackInfo, SufferAtt sufAtt)
    {
        skill sk;
        Effect sfet;
        int luck = 0;
        if (beEffectExistInPS(pSkill, (int)Operation.stun, out sk, out sfet))
        {
            EnemyNormalSkill eSkill = new EnemyNormalSkill((int)Skill_Cast_Type.stun);
            eSkill.pveindex = this.pveIndex;
            eSkill.trigger_skilL_Id = sk.id;
            eSkill.duration = sfet.parameter.round;
            bool tempCri = false;//暴击
            float attack = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref tempCri, false);
            attack = attack * sfet.parameter.percent * 0.01f;
            List<Pet> targets = getTargetsByCnt(sufAtt.selfTeam.team, -1, sfet.parameter.pearlfrom, (int)sfet.parameter.percent1, (int)Operation.stun, false);
            foreach (Pet en in targets)
            {
                en.removeBufOrDeBufWithEffectOp((int)Operation.stun, false);//替换，刷新
                Debuff _Debuff = new Debuff(sk, sfet, sfet.parameter.round);
                en.ownedDebuffArray.Add(_Debuff);
                eSkill.affect_Pet.Add(en.pveIndex);
                en.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref attackInfo, null);
            }
            attackInfo.castSkill.Add(eSkill);
            return true;
        }
        return false;
    }
    public bool beInStunState()
    {
        int _ivalue = 0;
        return beExistBufOrDeBufWithEffectOp((int)Operation.stun, out _ivalue, false);
    }


    //查找死亡队员
    public Pet findAdieMember(PetTeam selfTeam)
    {
        var deadPets = new List<Pet>();
        foreach (Pet pet in selfTeam.team)
        {
            if (pet != null && !pet.isAlive)
            {
                deadPets.Add(pet);
            }
        }
        Pet reliveP = null;
        if (deadPets.Count > 0)
        {
            reliveP = deadPets[PseudoRandom.getInstance().next(deadPets.Count)];//随机找一个
        }
        return reliveP;
    }

    public bool castReliveSkill(PetTeam selfTeam, ref Action attackInfo)
    {
        skill sk;
        Effect sfet;
        int luck = 0;
        if (beEffectExistInPS(pSkill, (int)Operation.relive, out sk, out sfet))
        {
            Pet reliveP = findAdieMember(selfTeam);
            if (reliveP != null)
            {
                reliveP.curHp = MathHelper.MidpointRounding(sfet.parameter.percent * processHp(selfTeam, reliveP) * 0.01f);
                reliveP.isAlive = true;
                EnemyReliveSkill eReliveSkill = new EnemyReliveSkill((int)Skill_Cast_Type.relive);
                eReliveSkill.pveindex = pveIndex;
                eReliveSkill.trigger_skilL_Id = sk.id;
                eReliveSkill.who_suffer = reliveP.pveIndex;
                eReliveSkill.petNum = reliveP.number;
                eReliveSkill.curHp = reliveP.curHp;
                eReliveSkill.totalHp = reliveP.totalHp;
                eReliveSkill.pet = reliveP;
                attackInfo.castSkill.Add(eReliveSkill);
                return true;
            }
        }
        return false;
    }

    public bool castBangAttackSkill(PetTeam selfTeam, int aimIndex, ref Action attackInfo, SufferAtt sufAtt)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.directAttack, out sk, out sfet))//带释放直击技能
        {
            bool tempCri = false;//暴击
            float attack = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref tempCri, false);
            attack = attack * sfet.parameter.percent * 0.01f;//有攻击判定,临时用holyDamageSkill记录发动的技能
            var targets = new List<TempClass>();
            //随机找目标赋值为fanAim
            int fanAim = aimIndex;
            BattleUtility.selectDamageTargetForNoPVE(this, attack, out targets, sufAtt.selfTeam.team, ref fanAim, true, Property_Type.All);
            HolyDamage enextSkill = new HolyDamage((int)Skill_Cast_Type.bangAttack);
            enextSkill.pveIndex = this.pveIndex;
            enextSkill.trigger_pskill = sk.id;
            //临时赋值修改技能malloc mark，杀死死亡信号用
            sufAtt.enemySkill = enextSkill;
            sufAtt.whatSkill = sk;
            if (targets != null && targets.Count > 0)
            {
                var target = targets[0];
                Action injAiBak = null;
                target.pet.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref injAiBak, sufAtt);
                attackInfo.castSkill.Add(enextSkill);
                return true;
            }
        }
        return false;
    }
    //连击技能
    public bool castComboAttackSkill(PetTeam selfTeam, int aimIndex, ref Action attackInfo, SufferAtt sufAtt)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.combo, out sk, out sfet))
        {
            bool tempCri = false;//暴击
            float attack = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref tempCri, false);
            attack = attack * sfet.parameter.percent * 0.01f;//有攻击判定
            if (sfet.parameter.type != (int)Property_Type.NONE)
            {
                attribute = sfet.parameter.type;
            }
            HolyDamage enextSkill = new HolyDamage((int)Skill_Cast_Type.combo);
            var targets = new List<TempClass>();
            enextSkill.pveIndex = this.pveIndex;
            enextSkill.trigger_pskill = sk.id;
            sufAtt.enemySkill = enextSkill;
            sufAtt.whatSkill = sk;
            int ifanAim = aimIndex;
            BattleUtility.selectDamageTargetForNoPVE(this, attack, out targets, sufAtt.selfTeam.team, ref ifanAim, true, Property_Type.All);
            if (targets.Count > 0)
            {
                for (int i = 0; i < sfet.parameter.ability; i++)//攻击次数
                {
                    if (targets.Count > 0)
                    {
                        var target = targets[0];
                        if (target.pet != null && target.pet.isAlive)
                        {
                            Action injAiBak = null;
                            target.pet.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref injAiBak, sufAtt);
                            if(!target.pet.isAlive)//死亡后要重新搜寻
                            {
                                BattleUtility.selectDamageTargetForNoPVE(this, attack, out targets, sufAtt.selfTeam.team, ref ifanAim, true, Property_Type.All);
                            }
                        }
                    }
                }
                attackInfo.castSkill.Add(enextSkill);
                return true;
            }
        }
        return false;
    }
    //冲击技能
    public bool castBreatheSkill(PetTeam selfTeam, int aimIndex, ref Action attackInfo, SufferAtt sufAtt)
    {
        skill sk;
        Effect sfet;
        if (beEffectExistInPS(pSkill, (int)Operation.romp, out sk, out sfet))
        {
            bool tempCri = false;//暴击
            //附加攻击为固定值
            float attack = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref tempCri, false) * sfet.parameter.percent * 0.01f + sfet.parameter.percent1;
            if (sfet.parameter.type != (int)Property_Type.NONE)
            {
                attribute = sfet.parameter.type;
            }
            HolyDamage enextSkill = new HolyDamage((int)Skill_Cast_Type.breathe);
            var targets = new List<TempClass>();
            enextSkill.pveIndex = this.pveIndex;
            enextSkill.trigger_pskill = sk.id;
            sufAtt.enemySkill = enextSkill;
            sufAtt.whatSkill = sk;
            if (sfet.target == (int)Target_Type.anyOne5)
            {
                int ifanAim = aimIndex;
                BattleUtility.selectDamageTargetForNoPVE(this, attack, out targets, sufAtt.selfTeam.team, ref ifanAim, true, Property_Type.All);
                if (targets.Count > 0)
                {
                    var target = targets[0];
                    if (target.pet != null && target.pet.isAlive)
                    {
                        Action injAiBak = null;
                        target.pet.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref injAiBak, sufAtt);
                    }
                }
            }
            else
            {
                for (int g = 0; g < 2; g++)
                {
                    foreach (Pet en in sufAtt.selfTeam.team)
                    {
                        bool isLeader = false;
                        if (en != null && en.isAlive)
                        {
                            if (g == 0 && !en.isLeaderOrAimFri(sufAtt.selfTeam, ref isLeader))
                            {
                                skill.setSkipPhase(sfet, (int)SkipPhase.castReliveSkillPhase);//留给复活
                                Action injAiBak = null;
                                en.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref injAiBak, sufAtt);
                            }
                            else if (g == 1 && en.isLeaderOrAimFri(sufAtt.selfTeam, ref isLeader))//摧毁辅佐目标防止被加攻击阶段加攻击
                            {
                                skill.setSkipPhase(sfet, (int)SkipPhase.castReliveSkillPhase);//留给复活
                                Action injAiBak = null;
                                en.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref injAiBak, sufAtt);
                            }
                        }
                    }
                }
            }
            attackInfo.castSkill.Add(enextSkill);
            return true;
        }
        return false;
    }








    //特技伤害
    public bool HolyDamage(PetTeam selfTeam, ref Action attackInfo, SufferAtt sufAtt)
    {
        bool ret = false;
        skill sk = null;
        Effect sfet = null;
        if (ret = beEffectExistInPS(pSkill, (int)Operation.kDamage, out sk, out sfet))
        {
            bool tempCri = false;//暴击
            float attack = 0f;
            if (sfet.parameter.type == (int)Holy_Damage_Type.byAttAck)
            {
                attack = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref tempCri, false);
                attack = attack * sfet.parameter.percent * 0.01f;//有攻击判定
            }
            else
            {
                attack = sfet.parameter.percent1;//固定伤害值
            }
            Action injAiBak = null;
            HolyDamage enextSkill = new HolyDamage((int)Skill_Cast_Type.holyDamage);
            enextSkill.pveIndex = this.pveIndex;
            enextSkill.trigger_pskill = sk.id;
            sufAtt.enemySkill = enextSkill;
            sufAtt.whatSkill = sk;
            if (sfet.target == (int)Target_Type.anyOne5)
            {
                Pet lowestPet = null;
                BattleUtility.selectHpLowest(sufAtt.selfTeam, ref lowestPet);
                if (lowestPet != null && lowestPet.isAlive)
                {
                    lowestPet.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref injAiBak, sufAtt);
                }
            }
            else
            {
                foreach (Pet en in sufAtt.selfTeam.team)
                {
                    if (en != null && en.isAlive)
                    {
                        en.SufferAttack(this, attack, sufAtt.selfTeam, sufAtt.param, ref injAiBak, sufAtt);
                    }
                }
            }
            attackInfo.castSkill.Add(enextSkill);
        }
        return ret;
    }




}
