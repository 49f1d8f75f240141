/*
 * Captain-skill and passive-skill effects for a pet during a battle. Most methods follow one
 * pattern: fetch a skill, walk its effect ids through the shared EffectController until an effect
 * with the wanted operation code turns up, change curHp, curDefense or ownedDebuffArray on the
 * pets involved, then append a record to an Action, KeepFighting or RoundBegin so the client can
 * replay the step. Team-wide effects look at both the team's captain skill and its aim captain
 * skill, and the second sees the first one's result. Breath and curse effects work in two steps:
 * the casting methods install a Debuff on the enemy, and the per-turn methods later read that
 * Debuff to lower defense or deal damage.
 */
using System;
using System.Collections.Generic;

// представляет из себя питомца в матче (Pet_member)
public partial class Pet : PetBasicData, ICloneable, IComparable
{
	/// <summary>
	/// Thin wrapper over getBWHByCaptainSkill with selector 4 and no aim skill. The
	/// getSpeedByCaptainSkill wrapper differs only in using selector 5 and passing aimSkill. Both
	/// pass 0 in the slot after the selector and leave CapReinforce to the callee.
	/// </summary>
	public float getDefenseByCaptainSkill(skill capSkill, Pet member, int deadCount, ref bool CapReinforce)
	{
        return getBWHByCaptainSkill(capSkill, null, member, 4, 0, ref CapReinforce);
    }
		
	public float getSpeedByCaptainSkill(skill capSkill, skill aimSkill, Pet member, int deadCount, ref bool CapReinforce)
	{
        return getBWHByCaptainSkill(capSkill, aimSkill, member, 5, 0, ref CapReinforce);
    }

    // 神器减防
    public float defenseDamage(PetTeam selfTeam, Pet member, float dmg, ref bool CapReinforce, ref List<TrigglerInfo> capSkIds)
    {

        // A dead pet applies no reduction and returns 0, not the incoming dmg.
        if (isAlive == false)
        {
            return 0;
        }

        skill capSkill = selfTeam.getCaptainSkill();
        skill aimSkill = selfTeam.getAimCaptainSkill();
        float finaldmg = dmg;
        // CapReinforce is cleared up front, so the caller sees only what the EffectController
        // calls below set. When both skills fire, the aim skill's call runs last and its value is
        // what remains.
        CapReinforce = false;
        EffectController ec = onApplicationLaunched.skillController.effectController;
        bool beFind = false;
        Effect effect = null;

        // Only the first effect whose operation is 4 or 24 is used, and the scan stops there. If
        // nothing matches, effect still holds the last effect scanned, but beFind stays false and
        // that effect is never applied.
        if (null != capSkill && capSkill.effect != null)
        {
            foreach (int id in capSkill.effect)
            {
                effect = ec.getEffect(id);
                if (4 == effect.operation || 24 == effect.operation)
                {
                    beFind = true;
                    break;
                }
            }
        }

        if (true == beFind)
        {
            // The caller may pass null for the list. It is created lazily here and in the
            // aim-skill branch, so it stays null when neither skill applies.
            if (null == capSkIds)
            {
                capSkIds = new List<TrigglerInfo>();
            }

            capSkIds.Add(new TrigglerInfo(selfTeam.getLeader().pveIndex, capSkill.id));
            // Operation 4 goes through defenseDamage2 with the type cast to Kind_Type, and
            // operation 24 goes through defenseDamage with the raw type. Both take the running
            // finaldmg and return the new value.
            if (4 == effect.operation)
            {
                finaldmg = ec.defenseDamage2((Kind_Type)effect.parameter.type, effect.parameter.percent, finaldmg, member, ref CapReinforce);
            }
            else if (24 == effect.operation)
            {
                finaldmg = ec.defenseDamage(effect.parameter.type, effect.parameter.percent, finaldmg, member, ref CapReinforce);
            }
        }

        // The flag is reset so the aim-skill scan starts fresh. effect is reused, and finaldmg
        // already carries the captain result, so the two reductions chain one after the other.
        beFind = false;

        if (null != aimSkill && aimSkill.effect != null)
        {
            foreach (int id in aimSkill.effect)
            {
                effect = ec.getEffect(id);
                if (4 == effect.operation || 24 == effect.operation)
                {
                    beFind = true;
                    break;
                }
            }
        }

        if (true == beFind)
        {
            if (null == capSkIds)
            {
                capSkIds = new List<TrigglerInfo>();
            }

            // The trigger is credited to the aim pet's pveIndex, where the captain branch credits
            // the leader's.
            capSkIds.Add(new TrigglerInfo(selfTeam.getAimPet().pveIndex, aimSkill.id));
            if (4 == effect.operation)
            {
                finaldmg = ec.defenseDamage2((Kind_Type)effect.parameter.type, effect.parameter.percent, finaldmg, member, ref CapReinforce);
            }
            else if (24 == effect.operation)
            {
                finaldmg = ec.defenseDamage(effect.parameter.type, effect.parameter.percent, finaldmg, member, ref CapReinforce);
            }
        }

        return finaldmg;
    }
																		
    // 处理牺牲技能（职业觉醒之后的那个）
    public Pet sacrifice(PetTeam selfTeam, Pet target, float primitiveDamage, int attacker_Index, ref Action attackInfo, ref bool isTriggle, ref Scrifice_Skill_Cast sacrificeSk)
    {
        // By default the attack stays on its original target. The method only returns a different
        // pet when a sacrifice actually fires.
        Pet finalTarget = target;

        // Zero or negative damage can never trigger a sacrifice, so the target comes back
        // unchanged.
        if (primitiveDamage <= 0)
        {
            return finalTarget;
        }

        float damage = primitiveDamage;
        Pet leader = selfTeam.getLeader();
        Pet aimPet = selfTeam.getAimPet();
        PseudoRandom pr = PseudoRandom.getInstance();
        // A sacrifice needs at least one of leader or aim pet alive. Either one may be null here.
        if (((null != leader) && (true == leader.isAlive)) || ((null != aimPet) && (true == aimPet.isAlive)))
        {
            // 血量满足分担条件
            if (target.isAlive)
            {
                bool beSacrificed = false;
                skill capSk = selfTeam.getCaptainSkill();
                skill aimSk = selfTeam.getAimCaptainSkill();
                Effect effect = null;
                Effect effect2 = null;
                EffectController ec = onApplicationLaunched.skillController.effectController;
                int victimPveIndex = 0;
                float improvedRatio = 1;

                // The captain skill is tried first. The aim skill is only rolled when the captain
                // roll did not fire, so at most one sacrifice fires per call.
                if (null != capSk && true == this.findSkill(capSk, (int)Effect_Enum.Op_Sacrifice, ref effect))
                {
                    // 计算几率
                    if (true == pr.happen(effect.probability * 10))
                    {
                        // The improvement ratio is read from the second effect id of the skill
                        // (effect[1]), so the skill needs at least two effects. The ratio is then
                        // passed through devote on the sacrificing pet.
                        effect2 = ec.getEffect(capSk.effect[1]); // 改善效果
                        victimPveIndex = selfTeam.getLeader().pveIndex;
                        improvedRatio = effect2.parameter.percent; // 获取改善比率

                        // devote is called on the pet that is the victim of the skill that fired.
                        improvedRatio = leader.devote(improvedRatio);
                        beSacrificed = true; // 队长技能生效
                    }
                }

                if (false == beSacrificed)
                {
                    if (null != aimSk && true == this.findSkill(aimSk, (int)Effect_Enum.Op_Sacrifice, ref effect))
                    {
                        if (true == pr.happen(effect.probability * 10))
                        {
                            effect2 = ec.getEffect(aimSk.effect[1]); // 改善效果

                            victimPveIndex = selfTeam.getAimPet().pveIndex;
                            improvedRatio = effect2.parameter.percent;

                            improvedRatio = aimPet.devote(improvedRatio);
                            beSacrificed = true; // 队长技能生效
                            // capSk is re-pointed at the aim skill so that trigger_lskill below
                            // records the skill that actually fired.
                            capSk = aimSk;
                        }
                    }
                }


                // 生效替换目标
                if (beSacrificed)
                {
                    // 排除掉被牺牲的范围
                    if (victimPveIndex == target.pveIndex)
                    {
                        // A pet cannot sacrifice for itself. isTriggle is set to false and the
                        // original target is returned.
                        isTriggle = false;
                        return target;
                    }
                    // The swap only happens when the hit would bring the target to zero or below.
                    // For example, curHp 300 against damage 300.4 (rounded to 300) swaps, while
                    // curHp 301 does not. Otherwise isTriggle is left as the caller passed it.
                    if (target.curHp <= MathHelper.MidpointRounding(damage))
                    {
                        // 血量不足 -- 进行牺牲
                        isTriggle = beSacrificed;
                        // The original target is healed by improvedRatio percent of its processed
                        // max HP, and checkOverFlow then clamps it. For example, processHp 2000
                        // with ratio 15 gives 2000 * 15 * 0.01 = 300 HP.
                        float recoveryFactor = (finalTarget.processHp(selfTeam, finalTarget) * improvedRatio * 0.01f);
                        int realRecovery = MathHelper.MidpointRounding(recoveryFactor);
                        finalTarget.curHp += realRecovery; // 牺牲
                        finalTarget.checkOverFlow(selfTeam);

                        // 根据牺牲目标的位置回复
                        sacrificeSk = new Scrifice_Skill_Cast((int)Action_Enum.ScrificeSk);
                        sacrificeSk.pve_index = attacker_Index;
                        sacrificeSk.who_aid = victimPveIndex;
                        sacrificeSk.trigger_lskill = capSk.id;
                        sacrificeSk.recover = new EveryRound_Recover(finalTarget.pveIndex, realRecovery, finalTarget.curHp);
                        attackInfo.NegAttack.Add(sacrificeSk);

                        // The damage is redirected to the sacrificing pet, looked up again by the
                        // pveIndex recorded when the skill fired.
                        finalTarget = selfTeam.getMemberFromPveIndex(victimPveIndex);
                    }
                }
            }
        }

        return finalTarget;
    }

    // 对方队伍用高维度的技能
    public void tonsGavity(List<Pet> enemies, skill capSkill, ref RoundBegin roundBegin)
    {
        if (isAlive == false)
        {
            return;
        }

        // A null enemy list or a missing captain skill produces no action.
        if (null != enemies)
        {
            bool beFind = false;
            if (null != capSkill && capSkill.effect != null)
            {
                Effect effect = null;

                foreach (int id in capSkill.effect)
                {
                    effect = onApplicationLaunched.skillController.effectController.getEffect(id);
                    // Only the first Op_TonsGravity effect in the captain skill is used.
                    if ((int)Effect_Enum.Op_TonsGravity == effect.operation)
                    {
                        beFind = true;
                        break;
                    }
                }

                if (beFind)
                {
                    SimpleAction simpleAction = new SimpleAction();
                    simpleAction.attacker_index = this.pveIndex;
                    simpleAction.triggerSkill = lSkill;
                    foreach (Pet p in enemies)
                    {
                        if ((null != p) && (true == p.isAlive))
                        {
                            // The new HP is curHp * (1 + percent/100), then rounded and clamped at
                            // 0. For example, curHp 1000 with percent -30 gives recoveryFactor 300
                            // and new HP 700. The suffer record stores the rounded recoveryFactor
                            // as the amount.
                            float recoveryFactor = -p.curHp * (effect.parameter.percent * 0.01f);
                            p.curHp = MathHelper.MidpointRounding(p.curHp - recoveryFactor);
                            p.curHp = p.curHp >= 0 ? p.curHp : 0;
                            simpleAction.appendSuffer(new SimpleSuffer(p.pveIndex, p.curHp, MathHelper.MidpointRounding(recoveryFactor)));
                        }
                    }
                    // The action goes into the round-begin list even when no living enemy was hit.
                    roundBegin.sa.Add(simpleAction);
                }
            }
        }
    }

    // 鱿鱼技能
    public void scorpion(PetTeam selfTeam, int deadCount, List<Pet> enemies, ref KeepFighting fight, SufferAtt sufAtt = null)
    {
        if (false == isAlive)
        {
            return;
        }

        // This uses the pet's captain skill id (lSkill) and needs an Op_Squid effect in it.
        skill tmpSkill = onApplicationLaunched.skillController.getSkill(lSkill);
        if (null != enemies && tmpSkill != null)
        {
            Effect effect = null;
            if (true == findSkill(tmpSkill, (int)Effect_Enum.Op_Squid, ref effect))
            {
                // The base is the team-processed value of the ability the effect names, not the
                // raw stat. For example, processed ATK 2000 with percent 40 gives pro 800, and 400
                // in PvP.
                float value = getPetImprovedAbility(selfTeam, deadCount, effect.parameter.ability);
                float pro = value * effect.parameter.percent * 0.01f;
                if (TechBattle.beCurBattlePvp)
                {
                    pro *= 0.5f;
                }
                EveryRound_Attack sualoneAttackInfo = new EveryRound_Attack();
                sualoneAttackInfo.pve_index = pveIndex;
                sualoneAttackInfo.skillId = lSkill;
                sualoneAttackInfo.primitive_attack = MathHelper.MidpointRounding(pro);

                // A shared SufferAtt may be passed in and reused. Its attacker, skill and
                // enemySkill fields are overwritten here.
                if (null == sufAtt)
                {
                    sufAtt = new SufferAtt();
                }

                sufAtt.attacker = this;
                sufAtt.whatSkill = tmpSkill;
                // 挨打页面
                SkillDamage skillDamage = new SkillDamage((int)Action_Enum.SkillDamage);
                skillDamage.pveIndex = pveIndex;
                skillDamage.trigger_pskill = tmpSkill.id;
                sufAtt.enemySkill = skillDamage; // 包括了战斗部分，包括血条战斗

                // 如果当前挨打阶段，没有任何的角色死亡，那么则将这个技能并入不服气队列

                bool beLive = true;
                foreach (Pet p in enemies)
                {
                    if ((null != p) && (true == p.isAlive))
                    {
                        // Each living enemy takes pro minus its current defense, then passed
                        // through KeepGreaterOne. For example, 800 - 350 = 450.
                        float negativEffect = pro - p.curDefense;
                        MathHelper.KeepGreaterOne(ref negativEffect);

                        skill.setSkipPhase(effect, (int)FightingCharacteristic_Type.HolyDamage);
						// In PvP the value handed to SufferAttackFromPas is seven times
						// negativEffect. The HP subtraction and the hurt record below use the
						// unscaled negativEffect.
						sufAtt.damage = negativEffect;
											
		                if (TechBattle.beCurBattlePvp)
		                {
		                    sufAtt.damage = negativEffect * 7f;
		                }

                        // HP is only reduced when SufferAttackFromPas returns true. A true result
                        // for any enemy also sets beLive to false.
                        if (p.SufferAttackFromPas(sufAtt))
                        {
                            beLive = false;
                            p.curHp -= MathHelper.MidpointRounding(negativEffect);
                            p.checkAlive();
                        }
                        EveryRound_Hurt hurtInfo = new EveryRound_Hurt();
                        hurtInfo.hurt = MathHelper.MidpointRounding(negativEffect);
                        hurtInfo.pve_index = p.pveIndex;
                        hurtInfo.curHp = p.curHp;
                        sualoneAttackInfo.hurt.Add(hurtInfo);
                    }
                }

                // skillDamage reaches fight.ScorpionNew only when no enemy's hit was applied and
                // its sufferList has entries.
                if (true == beLive)
                {
                    if (skillDamage.sufferList.Count > 0)
                    {
                        fight.ScorpionNew.Add(skillDamage);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Raw stat lookup by Ability_Type. getPetImprovedAbility below is the version that applies
    /// team processing.
    /// </summary>
    private float getPetAbility(int ability)
    {
        float ret = 0;
        switch (ability)
        {
            case (int)Ability_Type.HP:
                ret = getHp() * 1f;
                break;
            case (int)Ability_Type.REC:
                ret = getRecover() * 1f;
                break;
            case (int)Ability_Type.ATK:
                ret = getAttack() * 1f;
                break;
            case (int)Ability_Type.DEF:
                ret = getDefense() * 1f;
                break;
            case (int)Ability_Type.SPEED:
                ret = getHp() * 1f;
                break;
            default:
                ret = 0;
                break;
        }

        return ret;
    }

    /// <summary>
    /// Resolves the ability through the team-aware process* methods. A throwaway Action and
    /// CapReinforce flag absorb their side outputs, so nothing leaks to the caller. DEF still uses
    /// the plain getDefense, and an unknown ability gives 0.
    /// </summary>
    private float getPetImprovedAbility(PetTeam selfTeam, int deadcount, int ability)
    {
        float ret = 0;
        bool CapReinforce = false;
        Action acttmp = new Action();
        switch (ability)
        {
            case (int)Ability_Type.HP:
                ret = processHp(selfTeam, this);
                break;
            case (int)Ability_Type.REC:
                ret = processRecoery(selfTeam, this, ref CapReinforce);
                break;
            case (int)Ability_Type.ATK:
                ret = processAttack(selfTeam, this, deadcount, ref acttmp, ref CapReinforce, true);				
                break;
            case (int)Ability_Type.DEF:
                ret = getDefense() * 1f;
                break;
            case (int)Ability_Type.SPEED:
                ret = processSpeed(selfTeam, this, ref CapReinforce);
                break;
            default:
                ret = 0;
                break;

        }

        return ret;
    }
	
    // 针对个体的回血效果
    public float doRecovery(PetTeam selfTeam, skill capSkill, ref KeepFighting fight)
    {
        // A dead pet gives 0, and a null team gives 0 without scanning the skill.
        if (isAlive == false)
        {
            return 0;
        }
        float ret = 0;

        if (null != selfTeam)
        {
            EffectController ec = onApplicationLaunched.skillController.effectController;
            bool beFind = false;
            if (null != capSkill && capSkill.effect != null)
            {
                Effect effect = null;
                foreach (int id in capSkill.effect)
                {
                    effect = ec.getEffect(id);
                    if ((int)Effect_Enum.Op_Recover == effect.operation)
                    {
                        beFind = true;
                        break;
                    }
                }
                if (true == beFind)
                {
                    Pet leader = null;
                    // doRecover returns the heal amount and sets, through the ref, the pet that
                    // should receive it. When no recipient is set, nothing is healed or recorded,
                    // but the computed amount is still returned.
                    ret = ec.doRecover(selfTeam, effect.parameter.percent, this, ref leader);
                    if (null != leader)
                    {                        
                        // 是否摊上神器
                        List<Effect> effs = null;
                        // Every negative Op_DiamondSpear effect on the recipient whose skill list
                        // contains this captain skill id passes the amount through doImprove
                        // again. Several matches therefore compound.
                        if (leader.findNegativeSkill((int)Effect_Enum.Op_DiamondSpear, out effs) && 0 < effs.Count)
                        {
                            foreach (var e in effs)
                            {
                                if (null != capSkill && GameUtils.inArray(capSkill.id, e.parameter.skill))
                                {
                                    ret = ec.doImprove(e.parameter.percent, ret);
                                }
                            }
                        }

                        // The heal is rounded once and used for both the HP change and the record.
                        // checkOverFlow runs after adding, so curHp can briefly exceed the cap.
                        leader.curHp += MathHelper.MidpointRounding(ret);
                        leader.checkOverFlow(selfTeam);

                        EveryRound_Recover recover = new EveryRound_Recover();
						recover.pve_index = leader.pveIndex;
						recover.recovery = MathHelper.MidpointRounding(ret);
						recover.curHp = leader.curHp;
						// The record credits this pet's captain skill and pveIndex, not the
						// recipient's.
						KeepFightRecover st = new KeepFightRecover(lSkill, pveIndex, recover);
						fight.CapRecover.Add(st);
                    }
                }
            }
        }
        return ret;
    }

    public float suckBlood(PetTeam selfteam, skill capSkill, List<Pet> enemies, ref KeepFighting fight, ref int EnemyShowTime)
    {
        // Missing team, enemies or fight, or a dead caster, skips the effect entirely.
        if (selfteam == null || null == enemies || null == fight || isAlive == false)
        {
            return 0;
        }

        // 在第一次debuff的时候赋予isShow一个特定的轮次
        if (0 < EnemyShowTime)
        {
            // A positive counter suppresses the effect: each call decrements it by one and
            // returns. For example, a value of 2 skips this call and the next, and the effect runs
            // on the third.
            EnemyShowTime = EnemyShowTime - 1;
            return 0;
        }


        int ret = 0;

        EffectController ec = onApplicationLaunched.skillController.effectController;
        if (null != capSkill && capSkill.effect != null)
        {
            Effect effect = null;
            bool beFind = false;
            foreach (int id in capSkill.effect)
            {
                effect = ec.getEffect(id);
                if (null != effect && (int)Effect_Enum.Op_SuckBlood == effect.operation)
                {
                    beFind = true;
                    break;
                }
            }

            if (true == beFind)
            {
                // 创建消息
                EveryRound_SuckBlood suckBlood = new EveryRound_SuckBlood();
                suckBlood.pve_index = pveIndex;
                suckBlood.skillId = lSkill;

                ret = MathHelper.MidpointRounding(ec.suckBlood(effect.parameter.percent, this));
				
				// The amount from ec.suckBlood is rounded and made non-negative, so the sign of
				// percent does not matter here.
				ret = System.Math.Abs(ret); // 绝对值

                // 选择生命值百分比最大的敌人
                float fDamagePercentTmp = 0;
                float fMaxDamagePercent = 0;
                Pet tmp_pUnit = null;
                int iMaxDamage = 0;

                foreach(Pet p in enemies)
                {
                    if (null != p && true == p.isAlive)
                    {
                        // Damage per enemy is the amount minus its current defense, or 1 when
                        // defense is at least the amount.
                        int iCurDamage = ret <= p.curDefense ? 1 : ret - p.curDefense;
                        // The target is the enemy who would lose the largest share of its max HP,
                        // where max HP is HP + additionalHP * ADDITIONAL_HP_FACTOR. For example,
                        // with amount 500: enemy A (def 100, max 2000) scores 400/2000 = 0.2, and
                        // enemy B (def 300, max 800) scores 200/800 = 0.25, so B takes 200.
                        // Because the comparison is strict, ties keep the earlier enemy.
                        fDamagePercentTmp = iCurDamage * 1.0f / (p.HP + p.additionalHP * ADDITIONAL_HP_FACTOR);
                        if (fDamagePercentTmp > fMaxDamagePercent)
                        {
                            fMaxDamagePercent = fDamagePercentTmp;
                            tmp_pUnit = p;
                            iMaxDamage = iCurDamage;
                        }
                    }
                }

                if (tmp_pUnit != null && tmp_pUnit.isAlive)
                {
                    tmp_pUnit.curHp = tmp_pUnit.curHp - iMaxDamage;
                    tmp_pUnit.checkAlive();
                    EveryRound_Hurt hurt = new EveryRound_Hurt();
                    hurt.pve_index = tmp_pUnit.pveIndex;
                    hurt.hurt = iMaxDamage;
                    hurt.curHp = tmp_pUnit.curHp;
                    suckBlood.hurt.Add(hurt); // 结算内容
                }

                // The pet that getHpEmpty picks from our own team is healed by exactly the damage
                // dealt. If no enemy was chosen, iMaxDamage is still 0 and a zero recovery is
                // recorded.
                tmp_pUnit = ec.getHpEmpty(selfteam);
                if (null != tmp_pUnit)
                {
                    tmp_pUnit.curHp = tmp_pUnit.curHp + iMaxDamage;
                    tmp_pUnit.checkOverFlow(selfteam);
                    EveryRound_Recover recover = new EveryRound_Recover();
                    recover.pve_index = tmp_pUnit.pveIndex;
                    recover.recovery = iMaxDamage;
                    recover.curHp = tmp_pUnit.curHp;
                    suckBlood.recover = recover; // 结算内容
                }

                // Once the effect is found, the record is added even if no enemy was hit.
                fight.SuckBlood.Add(suckBlood); // 结算内容
            }
        }

        return 0;
    }

    public float getRescue(Pet target, skill capSkill, float damage, int type, ref Action attackInfo)
    {
        if (null == target)
        {
            return damage;
        }

        // This pet is treated as the rescuing leader. A null target, a dead leader, or a target
        // with the leader's own id returns the damage unchanged.
        Pet leader = this;
        if (false == leader.isAlive)
        {
            return damage;
        }

        if (leader.id == target.id)
        {
            return damage;
        }

        if (null != capSkill && null != capSkill.effect)
        {
            EffectController ec = onApplicationLaunched.skillController.effectController;
            Effect effect = null;
            bool beFind = false;
            foreach(int id in capSkill.effect)
            {
                effect = ec.getEffect(id);
                if (null != effect && (int)Effect_Enum.Op_Rescue == effect.operation)
                {
                    beFind = true;
                    break;
                }
            }

            if (true == beFind)
            {
                // ret1 is the share the leader takes over. The target's damage drops by exactly
                // ret1, while the leader's own loss is ret1 after processDamage, then the leader's
                // shield, then doGodFarmProtect, in that order.
                float ret1 = ec.suckDamage(effect.parameter.percent, damage);

                float ret2 = processDamage(ret1, type);

                damage -= ret1;
                ret2 = reduceDamageByShield(ret2);
                ret2 = doGodFarmProtect(ret2);

                leader.curHp -= MathHelper.MidpointRounding(ret2);
                leader.checkAlive();

                // When attackInfo is null the HP transfer still happens and only the replay record
                // is skipped.
                if (null != attackInfo)
                {
                    TakeUnderOneWing toW = new TakeUnderOneWing((int)Action_Enum.TakeUnderOneWing);
                    toW.trigger_lskill = leader.lSkill;
                    List<TrigglerInfo> capSkIds = new List<TrigglerInfo>();
                    capSkIds.Add(new TrigglerInfo(pveIndex, capSkill.id));
                    // The record stores the rounded share taken over, the damage the leader
                    // actually took, and the leader's shield and god-farm state after the hit.
                    toW.partHitted = new Suffer(leader.pveIndex, leader.curHp, MathHelper.MidpointRounding(ret1), MathHelper.MidpointRounding(ret2), capSkIds, protectShield, leader.getCurGodFarmPro());
                    attackInfo.NegAttack.Add(toW);
                }
            }
        }

        return damage;
    }

    #region 5星技能，作用于combo个数

    /// <summary>
    /// The three combo stages run in a fixed order, each multiplying the attack by what the
    /// previous one returned.
    /// </summary>
    public float comboEnhanceAttack(AttackParameter param, PetTeam selfTeam, float attack)
    {
        attack = comboNumEnhanceAttack(param, selfTeam, attack);
        attack = comboAttributeEnhanceAttack(param, selfTeam, attack);
        attack = comboValidateAttribute(param, selfTeam, attack);
        return attack;
    }

    /// <summary>
    /// Captain and aim skills are checked separately, and each satisfied effect multiplies by (1 +
    /// percent/100). For example, attack 1000 with captain 20 and aim 10 gives 1000 * 1.2 * 1.1 =
    /// 1320.
    /// </summary>
    public float comboNumEnhanceAttack(AttackParameter param, PetTeam selfTeam, float attack)
    {
        skill capSk = selfTeam.getCaptainSkill();
        skill aimSk = selfTeam.getAimCaptainSkill();
        Effect curEff = null;
        Effect aimEff = null;
        bool curFind = false;
        bool aimFind = false;

        if (null != capSk)
        {
            curFind = findSkill(capSk, (int)Effect_Enum.Op_COMBO_NUM_ENHANCE, ref curEff);
        }

        if (null != aimSk)
        {
            aimFind = findSkill(aimSk, (int)Effect_Enum.Op_COMBO_NUM_ENHANCE, ref aimEff);
        }

        if (true == curFind || true == aimFind)
        {
            if ((true == curFind) && (null != curEff))
            {
                bool isOk = BattleUtility.satisfyComboNum(param, selfTeam, curEff);
                if (true == isOk)
                {
                    attack *= 1 + curEff.parameter.percent * 0.01f;
                }
            }
            if ((true == aimFind) && (null != aimEff))
            {
                bool isOk = BattleUtility.satisfyComboNum(param, selfTeam, aimEff);
                if (true == isOk)
                {
                    attack *= 1 + aimEff.parameter.percent * 0.01f;
                }
            }
        }

        return attack;
    }


    /// <summary>
    /// Same stacking as the combo-count stage, but each effect's condition is checked by
    /// satisfyComboAttribute.
    /// </summary>
    public float comboAttributeEnhanceAttack(AttackParameter param, PetTeam selfTeam, float attack)
    {
        skill capSk = selfTeam.getCaptainSkill();
        skill aimSk = selfTeam.getAimCaptainSkill();
        Effect curEff = null;
        Effect aimEff = null;
        bool curFind = false;
        bool aimFind = false;

        if (null != capSk)
        {
            curFind = findSkill(capSk, (int)Effect_Enum.Op_COMBO_ATTRIBUTE_ENHANCE, ref curEff);
        }

        if (null != aimSk)
        {
            aimFind = findSkill(aimSk, (int)Effect_Enum.Op_COMBO_ATTRIBUTE_ENHANCE, ref aimEff);
        }

        if (true == curFind || true == aimFind)
        {
            if ((true == curFind) && (null != curEff))
            {
                bool isOk = BattleUtility.satisfyComboAttribute(param, selfTeam, curEff);
                if (true == isOk)
                {
                    attack *= 1 + curEff.parameter.percent * 0.01f;
                }
            }
            if ((true == aimFind) && (null != aimEff))
            {
                bool isOk = BattleUtility.satisfyComboAttribute(param, selfTeam, aimEff);
                if (true == isOk)
                {
                    attack *= 1 + aimEff.parameter.percent * 0.01f;
                }
            }
        }

        return attack;
    }




    /// <summary>
    /// Same stacking again, with each effect's condition checked by satisfyComboNAttribute.
    /// </summary>
    public float comboValidateAttribute(AttackParameter param, PetTeam selfTeam, float attack)
    {
        skill capSk = selfTeam.getCaptainSkill();
        skill aimSk = selfTeam.getAimCaptainSkill();
        Effect curEff = null;
        Effect aimEff = null;
        bool curFind = false;
        bool aimFind = false;

        if (null != capSk)
        {
            curFind = findSkill(capSk, (int)Effect_Enum.Op_COMBO_N_ATTRIBUTE_ENHANCE, ref curEff);
        }

        if (null != aimSk)
        {
            aimFind = findSkill(aimSk, (int)Effect_Enum.Op_COMBO_N_ATTRIBUTE_ENHANCE, ref aimEff);
        }

        if (true == curFind || true == aimFind)
        {
            if ((true == curFind) && (null != curEff))
            {
                bool isOk = BattleUtility.satisfyComboNAttribute(param, selfTeam, curEff);
                if (true == isOk)
                {
                    attack *= 1 + curEff.parameter.percent * 0.01f;
                }
            }
            if ((true == aimFind) && (null != aimEff))
            {
                bool isOk = BattleUtility.satisfyComboNAttribute(param, selfTeam, aimEff);
                if (true == isOk)
                {
                    attack *= 1 + aimEff.parameter.percent * 0.01f;
                }
            }
        }

        return attack;
    }
    #endregion

    /// <summary>
    /// 呼出冲击波给敌人造成巨额伤害并大幅度降低对方的物防
    /// </summary>
    public bool breathReduceDefend(PetTeam selfTeam, List<Pet> attackPriority, List<Pet> EnemyTeam, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        bool hasSkill = false;

        if (false == isAlive)
        {
            return hasSkill;
        }

        skill tmpSkill = onApplicationLaunched.skillController.getSkill(pSkill);
        if (null != tmpSkill)
        {
            Effect effect = null;
            Effect effect2 = null;
            // The passive skill needs both effects. effect2 (Op_BatheReduceDefend) drives the
            // defense debuff, and effect (Op_PhysicalAttack) drives the damage and its element.
            hasSkill = findSkill(tmpSkill, (int)Effect_Enum.Op_BatheReduceDefend, ref effect2);
            hasSkill = hasSkill && findSkill(tmpSkill, (int)Effect_Enum.Op_PhysicalAttack, ref effect);

            if (true == hasSkill)
            {
                if ((null != effect) && (null != effect2))
                {
                    // 计算沉睡
                    bool beSleep = false;
                    // The base attack is percent/100 of the processed attack, using the team's
                    // dead count. processAttack may add entries to attackInfo and sets beSleep,
                    // which is not read afterwards.
                    float ret = effect.parameter.percent * 0.01f * processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref beSleep, false);

                    float finalAttack = ret;
                    // 挨打页面
                    if (null == sufAtt)
                    {
                        sufAtt = new SufferAtt();
                    }

                    sufAtt.attacker = this;
                    sufAtt.whatSkill = tmpSkill;
                    // 挨打页面
                    HolyDamage holyDamage = new HolyDamage((int)Action_Enum.HolyDamage);
                    holyDamage.pveIndex = pveIndex;
                    holyDamage.trigger_pskill = tmpSkill.id;
                    sufAtt.enemySkill = holyDamage;
                    bool beLive = true;
                    skill.setSkipPhase(effect, (int)FightingCharacteristic_Type.HolyDamage);

                    bool useInfo = false;

                    Breath_Reduce_Defend brd = new Breath_Reduce_Defend((int)Action_Enum.BreathReduceDefend);
                    brd.type = (Property_Type)effect.parameter.type;
                    foreach (Pet p in EnemyTeam)
                    {
                        // finalAttack is reset for every enemy, so the elemental adjustment for
                        // one pet does not carry over to the next.
                        finalAttack = ret;
                        if ((null != p) && (true == p.isAlive))
                        {
                            bool addDeBuf = false;
                            // Only enemies whose attribute matches the debuff effect's type are
                            // debuffed.
                            if (effect2.parameter.type == p.attribute)
                            {
                                Debuff db = new Debuff(tmpSkill, effect2, effect2.parameter.round);
                                if (true == beBeforeAttack(p, attackPriority))
                                {
                                    // When beBeforeAttack is true for this enemy, the new debuff
                                    // loses one round of duration.
                                    db.duration--;
                                }
                                // Any older breath debuff is removed before the new one is added,
                                // so a pet holds at most one, and a recast refreshes it.
                                p.removeBufOrDeBufWithEffectOp((int)Effect_Enum.Op_BatheReduceDefend, useInfo);
                                p.ownedDebuffArray.Add(db);
                                // Defense drops right away, and the hit below already uses the
                                // lowered value. For example, defense 400 with percent 25 (or -25)
                                // gives 300.
                                p.curDefense = MathHelper.MidpointRounding(p.defense * (1 - System.Math.Abs(effect2.parameter.percent * 0.01f)));
                                addDeBuf = true;// 产生了属性相克的效果
                            }
                            int restric = GameUtils.isRestriction((Property_Type)effect.parameter.type, (Property_Type)p.attribute);
                            // Damage is the attack after the elemental restriction against this
                            // enemy's attribute, minus its current defense, passed through
                            // KeepGreaterOne.
                            float damageTmp = GameUtils.restrainAttack(finalAttack, restric) - p.curDefense;
                            MathHelper.KeepGreaterOne(ref damageTmp);
							sufAtt.damage = MathHelper.MidpointRounding(damageTmp);

                            if (p.SufferAttackFromPas(sufAtt))
                            {
                                beLive = false;
                                p.curHp -= MathHelper.MidpointRounding(damageTmp);
                                p.checkAlive();
                            }
                            // The round field stays -1 unless this enemy received the debuff, in
                            // which case it holds the full configured round count.
                            EveryRound_Hurt_Ex hurt = new EveryRound_Hurt_Ex(p.pveIndex, MathHelper.MidpointRounding(damageTmp), p.curHp, -1);
                            if (true == addDeBuf)
                            {
                                hurt.round = effect2.parameter.round;
                            }
                            brd.sufferList.Add(hurt);
                            brd.pveIndex = pveIndex;
                            brd.trigger_pskill = tmpSkill.id;
                        }
                    }

                    // 动作
                    attackInfo.castSkill.Add(brd);

                    if (true == beLive)
                    {
                        if (holyDamage.sufferList.Count > 0)
                        {
                            attackInfo.castSkill.Add(holyDamage);
                        }
                    }

                }
            }
        }

        return hasSkill;
    }

    /// <summary>
    /// Per-turn step for the breath debuff. Only the first matching debuff with a non-negative
    /// duration is used, and it re-derives curDefense from the base defense.
    /// </summary>
    public void doReduceDefendFromBreath(ref Action attackInfo)
    {
        bool findDebuff = false;
        if ((true == isAlive) && (null != ownedDebuffArray) && (ownedDebuffArray.Count > 0))
        {
            foreach (Debuff d in ownedDebuffArray)
            {
                if ((null != d) && (d.effect.operation == (int)Effect_Enum.Op_BatheReduceDefend) && (d.duration >= 0))
                {
                    findDebuff = true;
                    curDefense = MathHelper.MidpointRounding(defense * (1 - System.Math.Abs(d.effect.parameter.percent * 0.01f)));
                    Breath_Reduce_Defend_Debuff bDb = new Breath_Reduce_Defend_Debuff((int)Action_Enum.BreathReduceDefendDBuFF);
                    bDb.leftRound = d.duration;
                    bDb.who_suffer = pveIndex;
                    bDb.trigger_pskil = d.negSKill.id;
                    attackInfo.castSkill.Add(bDb);
                    break;
                }
            }
        }

        // With no active breath debuff, curDefense is reset to the base defense. Whatever value it
        // held before this call is replaced.
        if (false == findDebuff)
        {
            curDefense = defense;
        }
    }

    /// <summary>
    /// Restores base defense once a breath debuff reaches duration 1. The debuff itself stays in
    /// the list, and other durations leave curDefense alone.
    /// </summary>
    public void rollBackDefend()
    {
        if ((true == isAlive) && (null != ownedDebuffArray) && (ownedDebuffArray.Count > 0))
        {
            foreach (Debuff d in ownedDebuffArray)
            {
                if ((null != d) && (d.effect.operation == (int)Effect_Enum.Op_BatheReduceDefend) && (d.duration == 1))
                {
                    curDefense = defense;
                    break;
                }
            }
        }
    }



    /// <summary>
    /// 认知扭曲通过诅咒对敌方造成伤害，并且获得 诅咒的状态，会继续造成持续的诅咒伤害
    /// 被动有诅咒效果，则会自动掉血
    /// 伤害为自己物攻 * ratio
    /// </summary>
    public bool wishSbEvil(int curTarget, List<Pet> attackPriority, List<Pet> EnemyTeam, PetTeam selfTeam, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        bool hasSkill = false;

        if (false == isAlive)
        {
            return hasSkill;
        }

        // 认知扭曲
        // 通过诅咒对敌方造成伤害，并且获得 诅咒的状态，会继续造成持续的诅咒伤害

        skill tmpSkill = onApplicationLaunched.skillController.getSkill(pSkill);
        if (null != tmpSkill)
        {
            Effect effect = null;
            hasSkill = findSkill(tmpSkill, (int)Effect_Enum.Op_WishSbEvil, ref effect);
            if (true == hasSkill && null != effect)
            {
                // 计算沉睡
                bool beSleep = false;
                // The processed attack is used twice: scaled by percent for the first hit, and
                // stored for the curse ticks.
                float ret = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref beSleep, false);

                // 伤害计算和目标
                float Damage = effect.parameter.percent * 0.01f * ret;
                float SelectDamage = 0;
                float ReserveDamage = 0;
                Pet attackTarget = null;
                // selectDamageTarget picks the target and the damage for it, starting from
                // curTarget. If it finds none, the skill still reports true but produces no hit,
                // debuff or record.
                BattleUtility.selectDamageTarget(this, Damage, ref attackTarget, EnemyTeam, ref curTarget, ref SelectDamage, ref ReserveDamage, Property_Type.All);

                if (null != attackTarget)
                {
                    int finalAttack = MathHelper.MidpointRounding(SelectDamage);
                    MathHelper.KeepGreaterOne(ref finalAttack);

                    // 挨打页面
                    if (null == sufAtt)
                    {
                        sufAtt = new SufferAtt();
                    }

                    sufAtt.attacker = this;
                    sufAtt.whatSkill = tmpSkill;
                    // 挨打页面
                    HolyDamage holyDamage = new HolyDamage((int)Action_Enum.HolyDamage);
                    holyDamage.pveIndex = pveIndex;
                    holyDamage.trigger_pskill = tmpSkill.id;
                    sufAtt.enemySkill = holyDamage;
                    bool beLive = true;						
					
					// The rounded damage for the SufferAttackFromPas check is the same integer
					// that is subtracted from HP.
					sufAtt.damage = MathHelper.MidpointRounding((float)finalAttack);
					
					// 这个判定要求执行效果
                    if (attackTarget.SufferAttackFromPas(sufAtt))
                    {
                        attackTarget.curHp -= finalAttack;
                        attackTarget.checkAlive();
                        beLive = false;
                    }

                    if (true == attackTarget.isAlive)
                    {
                        // The caster's rounded attack is written to effect.parameter.pearlfrom
                        // before the Debuff is built. doEvilDebuff later reads
                        // d.effect.parameter.pearlfrom to size each tick.
                        effect.parameter.pearlfrom = MathHelper.MidpointRounding(ret);
                        int posYou = findPosInAttackPriority(pveIndex, attackPriority);
                        int posOther = findPosInAttackPriority(attackTarget.pveIndex, attackPriority);

                        Debuff db = null;
                        // A caster that comes earlier in attackPriority gives one round less. For
                        // example, with round 3 the debuff lasts 2 rounds if the caster acts
                        // first, and 3 otherwise.
                        if (posYou < posOther)
                        {
                            db = new Debuff(tmpSkill, effect, (effect.parameter.round - 1));
                        }
                        else
                        {
                            db = new Debuff(tmpSkill, effect, effect.parameter.round);
                        }
                        // A new curse replaces any existing one on the target rather than
                        // stacking. No curse is added when the first hit killed the target.
                        attackTarget.removeBufOrDeBufWithEffectOp((int)Effect_Enum.Op_WishSbEvil, false);
                        attackTarget.ownedDebuffArray.Add(db);
                    }

                    // The cast record always shows hurt 0 and the full configured round, even when
                    // the debuff was shortened above.
                    WishEvil we = new WishEvil((int)Action_Enum.WishEvil);
					we.hurt = 0;
                    we.trigger_pskill = tmpSkill.id;
                    we.Type = (Property_Type)attribute;
                    we.whoSuffer = attackTarget.pveIndex;
                    we.leftRound = effect.parameter.round;
                    we.pveIndex = pveIndex;
                    we.whoSuffer_curHp = attackTarget.curHp;
                    attackInfo.castSkill.Add(we);
                    if (true == beLive)
                    {
                        if (holyDamage.sufferList.Count > 0)
                        {
                            attackInfo.castSkill.Add(holyDamage);
                        }
                    }
                }
            }
        }

        return hasSkill;
    }

    /// <summary>
    /// Per-turn curse damage. Unlike the breath debuff, this loop does not stop at the first match:
    /// every matching debuff with a non-negative duration deals its own tick.
    /// </summary>
    public void doEvilDebuff(ref Action attackInfo)
    {
        if ((true == isAlive) && (null != ownedDebuffArray) && (ownedDebuffArray.Count > 0))
        {
            foreach(Debuff d in ownedDebuffArray)
            {
                if ((null != d) && (d.effect.operation == (int)Effect_Enum.Op_WishSbEvil) && (d.duration >= 0))
                {
                    // 本次
                    float fromAttack = d.effect.parameter.pearlfrom * d.effect.parameter.percent1 * 0.01f;
                    float negativeEffect = 0;

                    // Ability 1 ignores defence. Otherwise defence is subtracted with a floor of 0,
                    // so the curse never heals.
                    if (1 == d.effect.parameter.ability)
                    {
                        negativeEffect = fromAttack;
                    }
                    else
                    {
                        negativeEffect = System.Math.Max(0f, fromAttack - curDefense);
                    }

                    // HP and the record both use the same rounded value, and checkAlive runs after
                    // each tick.
                    curHp -= MathHelper.MidpointRounding(negativeEffect);
                    checkAlive();
                    // 创建动作
                    WishEvil_Poison sawols = new WishEvil_Poison((int)Action_Enum.WishEvilPoison);
                    sawols.hurt = MathHelper.MidpointRounding(negativeEffect);
                    sawols.curHp = curHp;
                    sawols.leftRound = d.duration;
                    sawols.trigger_pskill = d.negSKill.id;
                    sawols.whoSuffer = pveIndex;
                    attackInfo.castSkill.Add(sawols);
                }
            }
        }
    }


    public bool doDamageAndRecoveryEx(int curTarget, List<Pet> EnemyTeam, PetTeam selfTeam, ref Action attackInfo)
    {
        bool hasSkill = false;

        if (false == isAlive)
        {
            return hasSkill;
        }

        skill tmpSkill = onApplicationLaunched.skillController.getSkill(pSkill);
        if (null != tmpSkill)
        {
            Effect effect = null;
            hasSkill = findSkill(tmpSkill, (int)Effect_Enum.Op_DamageAndRecovery, ref effect);
            if (true == hasSkill && null != effect)
            {
                // The total damage is the effect's ability field taken as a fixed amount, not
                // derived from the pet's attack.
                float Damage = effect.parameter.ability * 1f; // 伤害总量，还没有衰减
                DamageRecover dohp = new DamageRecover((int)Action_Enum.DamageRecover);
                dohp.pveIndex = pveIndex;
                dohp.trigger_pskill = tmpSkill.id;
                dohp.type = (Property_Type)attribute;

                // Target 1 hits a single enemy and heals by a share of the damage actually dealt.
                // For example, SelectDamage 600 with percent 30 heals 180.
                if (1 == effect.target) // 对敌内随机一个伤害并且回血
                {
                    Pet attackTarget = null; // 可能攻击目标为null
                    float SelectDamage = 0;
                    float ReserveDamage = 0;
                    float Recovery = 0;

                    BattleUtility.selectDamageTarget(this, Damage, ref attackTarget, EnemyTeam, ref curTarget, ref SelectDamage, ref ReserveDamage, Property_Type.All);
                    // The action is added only when a living target was found. Otherwise nothing
                    // is recorded, though the method still returns true.
                    if (null != attackTarget && attackTarget.isAlive)
                    {
                        attackTarget.curHp -= MathHelper.MidpointRounding(SelectDamage);
                        attackTarget.checkAlive();
                        Recovery = SelectDamage * effect.parameter.percent * 0.01f;
                        curHp += MathHelper.MidpointRounding(Recovery);
                        checkOverFlow(selfTeam);
                        EveryRound_Hurt everyHurt = new EveryRound_Hurt();
                        everyHurt.hurt = MathHelper.MidpointRounding(SelectDamage);
                        everyHurt.pve_index = attackTarget.pveIndex;
                        everyHurt.curHp = attackTarget.curHp;
                        EveryRound_Recover everyReco = new EveryRound_Recover();
                        everyReco.curHp = curHp;
                        everyReco.pve_index = pveIndex;
                        everyReco.recovery = MathHelper.MidpointRounding(Recovery);
                        dohp.hurt.Add(everyHurt);
                        dohp.reco = everyReco;

                        attackInfo.castSkill.Add(dohp);
                    }
                }
                else // 对全体造成伤害并且回血
                {
                    // In the group case the heal is a fixed share of the configured total, applied
                    // before any damage and independent of hits. For example, ability 1000 with
                    // percent 20 heals 200.
                    float Recovery = effect.parameter.percent  * 0.01f * effect.parameter.ability;					
                    curHp += MathHelper.MidpointRounding(Recovery);
                    checkOverFlow(selfTeam); // 超界判定
                    EveryRound_Recover everyReco = new EveryRound_Recover();
                    everyReco.curHp = curHp;
                    everyReco.pve_index = pveIndex;
                    everyReco.recovery = MathHelper.MidpointRounding(Recovery);
                    dohp.reco = everyReco;
                    List<TempClass> gtl = null;
                    // selectGroupTarget fills gtl with each target and its own finalDamage. Each
                    // living entry loses that rounded amount.
                    BattleUtility.selectGroupTarget(this, Damage, out gtl, EnemyTeam, null, 0, null);
                    if (null != gtl && gtl.Count > 0)
                    {
                        foreach (TempClass tc in gtl)
                        {
                            if ((null != tc) && (null != tc.pet) && (true == tc.pet.isAlive))
                            {
                                tc.pet.curHp -= MathHelper.MidpointRounding(tc.finalDamage);
                                tc.pet.checkAlive();
                                EveryRound_Hurt everyHurt = new EveryRound_Hurt();
                                everyHurt.hurt = MathHelper.MidpointRounding(tc.finalDamage);
                                everyHurt.pve_index = tc.pet.pveIndex;
                                everyHurt.curHp = tc.pet.curHp;
                                dohp.hurt.Add(everyHurt);
                            }
                        }
                    }

                    // The group action is always added, holding the self-heal even when no enemy
                    // was hit.
                    attackInfo.castSkill.Add(dohp);
                }
            }
        }

        return hasSkill;
    }

}
