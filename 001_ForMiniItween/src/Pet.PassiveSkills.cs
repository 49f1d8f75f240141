/*
 * Passive-skill handlers for a battle pet: each cast method looks up the pet's passive skill by
 * pSkill, asks findSkill for the effect with a given operation, and then changes pets' hp, defence
 * or buff lists. Each step is also logged as an event object in attackInfo (castSkill, NegAttack
 * or HpHOT) for playback. Cast methods such as aboRoar, empireDefend, doGodFarmShield,
 * doMercyHeartOnTeam and IcePieceAttack put buffs into ownedBuffArray. Query methods called later
 * in the battle scan that list for the same operation; most of them also require duration >= 0.
 * State shared across calls lives on the pets themselves: curHp, curDefense, isAlive,
 * protectShield and the buff and debuff lists, plus the PvP flag TechBattle.beCurBattlePvp, which
 * scales two of the formulas.
 */
using System;
using System.Collections.Generic;

public partial class Pet : PetBasicData, ICloneable, IComparable
{
    /// <summary>
    /// Deals one hit to an enemy sized from two of the caster's stats, then heals the lowest-hp
    /// ally by a share of that hit. It returns whether the skill matched, even when no enemy target
    /// is found.
    /// </summary>
    public bool doDamageAndRecovery(int curTarget, List<Pet> EnemyTeam, PetTeam selfTeam, ref Action attackInfo)
    {
        bool canCast = false;
        if (isAlive)
        {
            // The skill is looked up by this pet's pSkill each call; a null result means the pet
            // has no passive skill, and the method returns false.
            skill DAndR = onApplicationLaunched.skillController.getSkill(pSkill);
            if (DAndR != null)
            {
                Effect DAndREffect = null;
                canCast = findSkill(DAndR, skill.DAMAGE_AND_RECOVER, ref DAndREffect);
                if (canCast && DAndREffect != null)
                {
                    // The dead-ally count is read once before the loop because processAttack uses
                    // it to scale attack.
                    int losedPetCnt = BattleUtility.getSelfDeadCount(selfTeam);
                    // Both stat passes share this phase flag and this local Action. Events that
                    // processAttack writes through attackInfoSkip stay local and do not reach
                    // attackInfo.
                    bool isSkipOnceWithPhase = false;
                    Action attackInfoSkip = null;
                    float howMuch = 0;
                    // Two passes: the first adds the stat named by pearlfrom and the second the
                    // stat named by pearlto. If both name the same stat, it is counted twice.
                    // Example: pearlfrom = Attack giving 200 and pearlto = Defense with curDefense
                    // 50 give howMuch = 250.
                    for (int i = 0; i < 2; i++)
                    {
                        Measurements realTYPE = Measurements.All;
                        if (i == 0)
                        {
                            realTYPE = (Measurements)DAndREffect.parameter.pearlfrom;
                        }
                        else
                        {
                            realTYPE = (Measurements)DAndREffect.parameter.pearlto;
                        }

                        switch (realTYPE)
                        {
                            case Measurements.Hp:
                                howMuch += processHp(selfTeam, this);
                                break;
                            case Measurements.Attack:
                                howMuch += processAttack(selfTeam, this, losedPetCnt, ref attackInfoSkip, ref isSkipOnceWithPhase);
                                break;
                            case Measurements.Defense:
                                howMuch += curDefense;
                                break;
                            case Measurements.Speed:
                                howMuch += processSpeed(selfTeam, this, ref isSkipOnceWithPhase);
                                break;
                            case Measurements.Recovery:
                                howMuch += processRecoery(selfTeam, this, ref isSkipOnceWithPhase);
                                break;
                            // Any other Measurements value, including All, adds nothing, so a
                            // misconfigured parameter only shrinks the hit.
                            default:
                                break;
                        }                        
                    }

                    // percent is a whole-number percentage of the summed stats. Example: howMuch
                    // 250 with percent 40 gives realDamage 100.
                    float realDamage = DAndREffect.parameter.percent * 0.01f * howMuch;
                    Pet realEnemyTarget = null;
                    Pet realHpTarget = null; ;
                    float realSufferPercent = 0;
                    float realRecoverPercent = 0;

                    // selectDamageTarget picks the enemy and can move curTarget. Element
                    // restriction is not applied here because Property_Type.All is passed.
                    BattleUtility.selectDamageTarget(this, realDamage, ref realEnemyTarget, EnemyTeam, ref curTarget, ref realSufferPercent, ref realRecoverPercent, Property_Type.All);

                    if (realEnemyTarget != null && realEnemyTarget.isAlive)
                    {
                        // The enemy's current defence is subtracted before rounding. Example: 100
                        // - 30 = 70 damage, then clamped with KeepGreaterOne.
                        float realSufferDamage = realDamage - realEnemyTarget.curDefense;
                        MathHelper.KeepGreaterOne(ref realSufferDamage);
                        realEnemyTarget.curHp -= MathHelper.MidpointRounding(realSufferDamage);
                        realEnemyTarget.checkAlive();

                        // The heal is percent1 percent of the damage after defence and before
                        // rounding. Example: 70 damage with percent1 50 heals 35.
                        float realRecover = realSufferDamage * DAndREffect.parameter.percent1 * 0.01f;
                        BattleUtility. selectHpLowest(selfTeam, ref realHpTarget);
                        // When no ally qualifies, the enemy still takes the damage but no
                        // DamageRecover event is logged, so playback will not show this hit.
                        if (realHpTarget != null)
                        {
                            realHpTarget.curHp += MathHelper.MidpointRounding(realRecover);
                            // checkOverFlow is called right after adding hp so the healed pet
                            // stays within whatever cap the team enforces.
                            realHpTarget.checkOverFlow(selfTeam);

                            // Each hurt and recovery value is rounded again with the same helper
                            // so the logged numbers match the hp changes applied above.
                            DamageRecover damageRev = new DamageRecover(46);
                            damageRev.pveIndex = pveIndex;
                            damageRev.trigger_pskill = DAndR.id;
                            damageRev.type = (Property_Type)attribute;
                            EveryRound_Hurt everyRoundInfoHurt = new EveryRound_Hurt();
                            everyRoundInfoHurt.hurt = MathHelper.MidpointRounding(realSufferDamage);
                            everyRoundInfoHurt.pve_index = realEnemyTarget.pveIndex;
                            everyRoundInfoHurt.curHp = realEnemyTarget.curHp;
                            EveryRound_Recover everyRoundInfoRecover = new EveryRound_Recover();
                            everyRoundInfoRecover.curHp = realHpTarget.curHp;
                            everyRoundInfoRecover.pve_index = realHpTarget.pveIndex;
                            everyRoundInfoRecover.recovery = MathHelper.MidpointRounding(realRecover);
                            damageRev.hurt.Add(everyRoundInfoHurt);
                            damageRev.reco = everyRoundInfoRecover;
                            attackInfo.castSkill.Add(damageRev);
                        }
                    }
                }
            }
        }

        return canCast;
    }

    /// <summary>
    /// Re-derives curDefense each call from the active REDUCE_DEFEND debuffs, or resets it to base
    /// defense when none is active. Call it before damage that reads curDefense.
    /// </summary>
    public void doReduceDefend(ref Action attackInfo)
    {
        bool hasReduceDef = false;

        if (ownedDebuffArray != null && ownedDebuffArray.Count > 0)
        {
            // The loop does not stop at the first match. With several active debuffs, curDefense
            // ends at the last one's effectCnt, and each match logs its own ReduceDefendDebuff
            // event.
            foreach (Debuff iBuff in ownedDebuffArray)
            {
                if (iBuff != null && iBuff.effect.operation == skill.REDUCE_DEFEND && iBuff.duration >= 0)
                {
                    hasReduceDef = true;
                    // effectCnt replaces defence outright; it is not subtracted from it.
                    curDefense = iBuff.effect.parameter.effectCnt;
                    // Pve
                    ReduceDefendDebuff reduceDef = new ReduceDefendDebuff(skill.REDUCR_DEFEND_DEBUFF);
                    reduceDef.whoSuffer = pveIndex;
                    reduceDef.trigger_pskill = iBuff.negSKill.id;
                    reduceDef.leftRound = iBuff.duration;
                    attackInfo.castSkill.Add(reduceDef);
                }
            }
        }
        // Without this reset, a lowered defence would stay after the debuff expires or is removed.
        if (!hasReduceDef)
        {
            curDefense = defense;
        }
    }

    /// <summary>
    /// Applies the BWH effect to every live enemy whose attribute equals the effect's type. A
    /// negative effectCnt makes it a debuff; zero or positive makes it a buff. One ReduceDefend
    /// event lists all affected enemies.
    /// </summary>
    public bool changeEnemyBWH(List<Pet> EnemyTeam, List<Pet> attackPriority, ref Action attackInfo)
    {
        bool hasBWH = false;
        if (isAlive && EnemyTeam != null && EnemyTeam.Count > 0)
        {
            skill BWHSkill = onApplicationLaunched.skillController.getSkill(pSkill);
            if (BWHSkill != null)
            {
                Effect BWHEffect = null;
                hasBWH = findSkill(BWHSkill, skill.BWH, ref BWHEffect);
                if (hasBWH && BWHEffect != null)
                {
                    // Each matching enemy gets its own Debuff or BWHBuff object.
                    Debuff BWHDebuff = new Debuff(BWHSkill, BWHEffect, BWHEffect.parameter.round);
                    BWHBuff BWHBuf = new BWHBuff(BWHSkill, BWHEffect, BWHEffect.parameter.round);
                    ReduceDefend reduceDef = new ReduceDefend(45);
                    reduceDef.pveIndex = pveIndex;
                    reduceDef.trigger_pskill = BWHSkill.id;

                    foreach (Pet p in EnemyTeam)
                    {
                        if (p != null && p.isAlive && p.attribute == BWHEffect.parameter.type)
                        {
                            BWHDebuff = new Debuff(BWHSkill, BWHEffect, BWHEffect.parameter.round);
                            BWHBuf = new BWHBuff(BWHSkill, BWHEffect, BWHEffect.parameter.round);
                            defendRound info = new defendRound(BWHEffect.parameter.round, p.pveIndex);
                            // The sign check chooses the list. The matching removal call uses the
                            // same false (debuff) or true (buff) flag, so a new BWH entry replaces
                            // the previous one of the same kind.
                            if (BWHEffect.parameter.effectCnt < 0)
                            {
                                p.removeBufOrDeBufWithEffectOp(skill.BWH, false);
                                p.ownedDebuffArray.Add(BWHDebuff);
                            }
                            else
                            {
                                p.removeBufOrDeBufWithEffectOp(skill.BWH, true);
                                p.ownedBuffArray.Add(BWHBuf);
                            }
                            // Each entry records the effect's round count and the enemy's index,
                            // so playback can show how long each pet is affected.
                            reduceDef.whoSufferList.Add(info);

                        }
                    }
                    // The event is added even when no enemy matched, in which case whoSufferList
                    // is empty.
                    attackInfo.castSkill.Add(reduceDef);
                }
            }
        }
        return hasBWH;
    }

    /// <summary>
    /// Pays a share of the caster's current hp to gain an ABSORB_ROAR buff. aboRoarAttack and
    /// aboRoarDefend later read pearlfrom and pearlto from that buff.
    /// </summary>
    public bool aboRoar(ref Action attackInfo)
    {
        bool hasAbsorbRoar = false;
        if (isAlive)
        {
            skill absSkill = onApplicationLaunched.skillController.getSkill(pSkill);
            if (absSkill != null)
            {
                Effect absEffect = null;
                hasAbsorbRoar = findSkill(absSkill, skill.ABSORB_ROAR, ref absEffect);
                if (hasAbsorbRoar && absEffect != null)
                {
                    // hp before the cost is kept so the logged hurtHp is the hp actually lost
                    // after the floor below.
                    int realHpPre = curHp;
                    // Example: curHp 1000 with percent 20 costs 200 and leaves 800.
                    float realHpRe = absEffect.parameter.percent * 0.01f * curHp;
                    curHp -= MathHelper.MidpointRounding(realHpRe);
                    // hp never drops below 1 from this cost, so the skill cannot kill its caster;
                    // hurtHp then shrinks to match.
                    if (curHp <= 1)
                        curHp = 1;
                    bool isSkipOnceWithPhase = false;
                    // Called with ABSORB_ROAR before the new RoarBuff is added, so the fresh buff
                    // is not affected by the removal.
                    removeBufOrDeBufWithEffectOp(skill.ABSORB_ROAR, true);
                    if (!isSkipOnceWithPhase)
                    {
                        RoarBuff buff = new RoarBuff(absSkill, absEffect, absEffect.parameter.round, absEffect.parameter.pearlfrom, absEffect.parameter.pearlto);
                        ownedBuffArray.Add(buff);
                    }

                    // PVE    
                    Roar roarPve = new Roar(skill.ROAR);
                    roarPve.pveIndex = pveIndex;
                    roarPve.trigger_id = absSkill.id;
                    roarPve.round = absEffect.parameter.round;
                    roarPve.benefit_who.Add(pveIndex);
                    roarPve.curHp = curHp;
                    roarPve.hurtHp = realHpPre - curHp;
                    // The event carries both shields. getCurGodFarmPro returns -1 when the pet has
                    // no active GOD_FARM_SHIELD buff.
                    roarPve.shieldNormal = protectShield;
                    roarPve.shieldGrass = getCurGodFarmPro();
                    attackInfo.castSkill.Add(roarPve);
                }
            }
        }
        return hasAbsorbRoar;
    }

    /// <summary>
    /// Scales an outgoing attack by the first active ABSORB_ROAR buff's pearlfrom percent. The
    /// attack is returned unchanged when no buff is active.
    /// </summary>
    public float aboRoarAttack(float attack, ref Action attackInfo)
    {
        if (isAlive && ownedBuffArray != null && ownedBuffArray.Count > 0)
        {
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.duration >= 0 && iBuff.effect.operation == skill.ABSORB_ROAR)
                {
                    // Example: attack 500 with pearlfrom 30 gives 1.3 × 500 = 650.
                    attack = (1.0f + 0.01f * iBuff.effect.parameter.pearlfrom) * attack;
                    // attackInfo may be null here, so the method also works as a pure calculation
                    // without logging an event.
                    if (attackInfo != null)
                    {
                        Roar_Trigger roarTriggerPve = new Roar_Trigger(skill.ROAR_TRIGGER);
                        roarTriggerPve.show = true;
                        roarTriggerPve.round = iBuff.duration;
                        roarTriggerPve.pveIndex = pveIndex;
                        roarTriggerPve.trigger_id = iBuff.skill.id;
                        attackInfo.castSkill.Add(roarTriggerPve);
                    }
                    // The loop stops at the first match, so several roar buffs do not stack their
                    // bonuses.
                    break;
                }
            }
        }

        return attack;
    }

    /// <summary>
    /// Reduces incoming damage by the first active ABSORB_ROAR buff's pearlto percent. Unlike
    /// aboRoarAttack, attackInfo must be non-null when a buff matches.
    /// </summary>
    public float aboRoarDefend(float damage, ref Action attackInfo)
    {
        if (isAlive && ownedBuffArray != null && ownedBuffArray.Count > 0)
        {
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.duration >= 0 && iBuff.effect.operation == skill.ABSORB_ROAR)
                {
                    // Example: damage 400 with pearlto 25 gives 0.75 × 400 = 300. A pearlto above
                    // 100 would make the result negative.
                    damage = (1.0f - 0.01f * iBuff.effect.parameter.pearlto) * damage;
                    Roar_Trigger roarTriggerPve = new Roar_Trigger(skill.ROAR_TRIGGER);
                    roarTriggerPve.show = true;
                    roarTriggerPve.round = iBuff.duration;
                    roarTriggerPve.pveIndex = pveIndex;
                    roarTriggerPve.trigger_id = iBuff.skill.id;
                    attackInfo.castSkill.Add(roarTriggerPve);
                    break;
                }
            }
        }
        return damage;
    }

    /// <summary>
    /// Logs a hidden roar-trigger event for display only and changes no stats. It returns whether
    /// an active roar buff was found.
    /// </summary>
    public bool aboRoarUI(ref Action attackInfo)
    {
        bool hadRoarBuff = false;
        if (isAlive && ownedBuffArray != null && ownedBuffArray.Count > 0)
        {
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.duration >= 0 && iBuff.effect.operation == skill.ABSORB_ROAR)
                {
                    Roar_Trigger roarTriggerPve = new Roar_Trigger(skill.ROAR_TRIGGER);
                    roarTriggerPve.show = false;
                    // The round shown is duration - 1, one less than aboRoarAttack and
                    // aboRoarDefend report for the same buff.
                    roarTriggerPve.round = iBuff.duration - 1;
                    roarTriggerPve.pveIndex = pveIndex;
                    roarTriggerPve.trigger_id = iBuff.skill.id;
                    attackInfo.castSkill.Add(roarTriggerPve);
                    hadRoarBuff = true;
                    break;
                }
            }
        }
        return hadRoarBuff;
    }

    /// <summary>
    /// Announces the EMPIRE_DEFEND skill and installs an EmpireDefendBuff built from six effect
    /// parameters. doEmpireDefend later reads that buff when this pet is attacked.
    /// </summary>
    public bool empireDefend(ref Action attackInfo)
    {
        bool casted = false;
        if (isAlive)
        {
            skill skillEmpireDefend = onApplicationLaunched.skillController.getSkill(pSkill);
            if (skillEmpireDefend != null)
            {
                Effect skillEffectEmpireDefend = null;
                casted = findSkill(skillEmpireDefend, skill.EMPIRE_DEFEND, ref skillEffectEmpireDefend);
                if (casted && skillEffectEmpireDefend != null)
                {
                    // PVE
                    Empire_Defend reflect = new Empire_Defend(skill.EMPIRE_DEFEND_NOTICE);
                    reflect.pveindex = pveIndex;
                    reflect.reflectRound = skillEffectEmpireDefend.parameter.pearlfrom;
                    reflect.reflectTimes = skillEffectEmpireDefend.parameter.pearlto;
                    reflect.stunRound = skillEffectEmpireDefend.parameter.ability;

                    reflect.trigger_id = skillEmpireDefend.id;
                    attackInfo.castSkill.Add(reflect);

                    bool isSkipOnceWithPhase = false;
                    // Removal of any existing EMPIRE_DEFEND buff comes before the add, so the new
                    // buff is not affected by it.
                    removeBufOrDeBufWithEffectOp(skill.EMPIRE_DEFEND, true);
                    if (!isSkipOnceWithPhase)
                    {
                        EmpireDefendBuff empireDefBuf = new EmpireDefendBuff(skillEmpireDefend, skillEffectEmpireDefend, skillEffectEmpireDefend.parameter.pearlfrom, skillEffectEmpireDefend.parameter.effectCnt, skillEffectEmpireDefend.parameter.ability, skillEffectEmpireDefend.parameter.percent, skillEffectEmpireDefend.parameter.percent1, skillEffectEmpireDefend.parameter.pearlto);
                        ownedBuffArray.Add(empireDefBuf);
                    }
                }
            }
        }
        return casted;
    }

    /// <summary>
    /// Logs one Empire_Defend_EveryRound event per active EMPIRE_DEFEND buff; the loop does not
    /// stop at the first match. It only reports duration and changes no state.
    /// </summary>
    public bool EmpireDefendEveryRound(ref Action attackInfo)
    {
        bool hadBuff = false;
        if (isAlive)
        {
            if (ownedBuffArray != null && ownedBuffArray.Count > 0)
            {
                foreach (Buff iBuff in ownedBuffArray)
                {
                    if (iBuff != null && iBuff.duration >= 0 && iBuff.effect.operation == skill.EMPIRE_DEFEND)
                    {
                        hadBuff = true;
                        Empire_Defend_EveryRound empire_defend_everyRound = new Empire_Defend_EveryRound(skill.EMPIRE_DEFEND_TRIGGER);
                        empire_defend_everyRound.curRound = iBuff.duration;
                        empire_defend_everyRound.pveIndex = pveIndex;
                        empire_defend_everyRound.triggerId = iBuff.skill.id;
                        attackInfo.castSkill.Add(empire_defend_everyRound);
                    }
                }
            }
        }
        return hadBuff;
    }

    /// <summary>
    /// Handles an incoming attack from enemy against the first active EMPIRE_DEFEND buff. While
    /// reflectTimes &gt; 0 it reflects part of the attack back, may stun the attacker and scales
    /// the attack this pet takes through the ref parameter. It returns true whenever such a buff
    /// exists, even if it has no reflects left.
    /// </summary>
    public bool doEmpireDefend(Pet enemy, ref float attack, ref Action attackInfo)
    {
        bool hadReflect = false;
        if (enemy != null && isAlive && enemy.isAlive)
        {
            Buff removeBuf = null;

            if (ownedBuffArray != null && ownedBuffArray.Count > 0)
            {
                foreach (Buff iBuff in ownedBuffArray)
                {
                    if (iBuff != null && iBuff.duration >= 0 && iBuff.effect.operation == skill.EMPIRE_DEFEND)
                    {
                        // If the stored buff is a plain Buff, an EmpireDefendBuff is built from
                        // its duration and arg1 to arg5, in the same order the cast method passes
                        // its parameters.
                        EmpireDefendBuff EDifBf = iBuff as EmpireDefendBuff;
                        if (EDifBf == null)
                        {
                            EDifBf = new EmpireDefendBuff(iBuff.skill, iBuff.effect, iBuff.duration, iBuff.arg1, iBuff.arg2, iBuff.arg3, iBuff.arg4, iBuff.arg5);
                        }

                        if (EDifBf.reflectTimes > 0)
                        {
                            // reflect the damage back
                            int realDamage = MathHelper.MidpointRounding(attack);
                            // Example: attack 200 with reflectPercent 50 reflects 100.
                            realDamage = MathHelper.MidpointRounding(attack * EDifBf.reflectPercent * 0.01f);
                            // if in pvp reduce to 30%
                            if (TechBattle.beCurBattlePvp)
                            {
                                // In PvP the reflected amount is cut to 30 percent after rounding.
                                // Example: 100 becomes 30.
                                realDamage = MathHelper.MidpointRounding(realDamage * 30 * 0.01f);
                            }
                            // ignoreDefense must be exactly 1 to skip the attacker's defence; any
                            // other value lets defence apply.
                            if (EDifBf.ignoreDefense == 1)
                            {
                                enemy.curHp -= realDamage;
                            }
                            else
                            {
                                // When defence is not ignored, the attacker's curDefense is
                                // subtracted from the reflected amount here, never below zero.
                                // The logged realDamage stays the full amount before defence.
                                enemy.curHp -= Math.Max(0, realDamage - enemy.curDefense);
                            }
                            // checkAlive runs before the stun check below, so an attacker killed
                            // by the reflection is not stunned.
                            enemy.checkAlive();
                            // PVE
                            Empire_Defend_Cast empireDefendCast = new Empire_Defend_Cast(skill.EMPIRE_DEFEND_PLAY);
                            empireDefendCast.pveindex = pveIndex;
                            empireDefendCast.stunRound = EDifBf.stunRound;
                            empireDefendCast.whoSuffer.Add(new SimpleSuffer(enemy.pveIndex, enemy.curHp, realDamage));
                            empireDefendCast.whoStun.Add(enemy.pveIndex);

                            // reflectTimes and arg1 are decremented together, keeping the
                            // plain-args view of the buff in step with the typed field.
                            EDifBf.reflectTimes--;
                            EDifBf.arg1--;

                            if(EDifBf.reflectTimes == 0)
                            {
                                // The exhausted buff is only remembered here. Removing it from
                                // ownedBuffArray inside the foreach would invalidate the
                                // enumerator and throw, so removal happens after the loop.
                                removeBuf = iBuff;
                                empireDefendCast.buff_is_gone = true;
                            }

                            // This event goes to NegAttack, not castSkill, because it is a
                            // reaction to the enemy's attack.
                            attackInfo.NegAttack.Add(empireDefendCast);
                            if (enemy.isAlive && EDifBf.stunRound > 0)
                            {
                                // The stun uses a separate skill fetched by a fixed id; if that
                                // skill or its STUN effect is missing, no stun is applied, but
                                // whoStun above still lists the enemy.
                                skill skillStun = onApplicationLaunched.skillController.getSkill(3331);
                                if (skillStun != null)
                                {
                                    Effect skillEffectStun = null;
                                    findSkill(skillStun, skill.STUN, ref skillEffectStun);
                                    if (skillEffectStun != null)
                                    {
                                        // stun      
                                        Debuff stunDebuff = new Debuff(skillStun, skillEffectStun, EDifBf.stunRound + 1);
                                        enemy.ownedDebuffArray.Add(stunDebuff);
                                    }
                                }
                            }
                            // The attack this pet receives is sufferPercent percent of the
                            // original. Example: 200 with sufferPercent 40 becomes 80. It is only
                            // scaled when a reflect happened.
                            attack = EDifBf.sufferPercent * attack * 0.01f;
                        }

                        hadReflect = true;
                        break;
                    }
                }
                if (removeBuf != null)
                    ownedBuffArray.Remove(removeBuf);
            }
        }

        return hadReflect;
    }

    /// <summary>
    /// Gives every live ally, the caster included, a new GodFarmShieldBuff. Its absorb limit,
    /// number of uses and heal per use all come from the caster's own stats. It also resets each
    /// ally's protectShield to 0.
    /// </summary>
    public bool doGodFarmShield(PetTeam selfTeam, ref Action attackInfo)
    {
        bool casted = false;
        bool isSkipInPhase = false;
        if (isAlive && selfTeam != null && selfTeam.team != null)
        {
            skill skillGF = onApplicationLaunched.skillController.getSkill(pSkill);
            Effect effectGF = null;
            if (skillGF != null)
            {
                casted = findSkill(skillGF, skill.GOD_FARM_SHIELD, ref effectGF);
                if (casted && effectGF != null)
                {
                    // The limit is percent percent of the caster's processed hp. Example: 2000 hp
                    // with percent 30 gives 600.
                    int realLimit = MathHelper.MidpointRounding(processHp(selfTeam, this) * effectGF.parameter.percent * 0.01f);
                    // if in pvp reduce to 66%
                    if (TechBattle.beCurBattlePvp)
                    {
                        // In PvP the limit is cut to 66 percent. Example: 600 becomes 396.
                        realLimit = MathHelper.MidpointRounding(realLimit * 0.66f);
                    }
                    int realTimes = effectGF.parameter.pearlfrom;
                    // The heal per use is pearlto percent of the caster's processed recovery.
                    // doGodFarmRecover applies it later.
                    int realUsage = MathHelper.MidpointRounding(effectGF.parameter.pearlto * 0.01f * processRecoery(selfTeam, this, ref isSkipInPhase));

                    GodFarm godFarmSkill = new GodFarm(skill.GOD_FARM_SHIELD_PLAY);
                    godFarmSkill.trigger_skill_id = skillGF.id;
                    godFarmSkill.whoCast_index = pveIndex;
                    foreach (Pet p in selfTeam.team)
                    {
                        if (p != null && p.isAlive)
                        {
                            bool needCast = false;
                            // Removal of the old GOD_FARM_SHIELD buff on this pet comes before the
                            // add, so the new shield is not affected by it.
                            p.removeBufOrDeBufWithEffectOp(skill.GOD_FARM_SHIELD, true);
                            if (!needCast)
                            {
                                GodFarmShieldBuff gBuff = new GodFarmShieldBuff(skillGF, effectGF, realTimes, realLimit, realUsage);
                                p.ownedBuffArray.Add(gBuff);
                                p.protectShield = 0;
                                godFarmSkill.benifit_Pet.Add(p.pveIndex);
                            }
                        }
                    }
                    // One event lists every ally that received the shield and is added even when
                    // that list is empty.
                    attackInfo.castSkill.Add(godFarmSkill);
                }
            }
        }
        return casted;
    }

    /// <summary>
    /// Heals this pet by the shield's recoverUsage for each GOD_FARM_SHIELD buff that still has
    /// absorb value left. Unlike the other lookups it does not check duration, and it does not stop
    /// at the first match.
    /// </summary>
    public bool doGodFarmRecover(PetTeam selfTeam, ref Action attackInfo)
    {
        bool casted = false;
        // ownedBuffArray is dereferenced without a null check, so it must already exist.
        if (isAlive && ownedBuffArray.Count > 0)
        {
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.effect.operation == skill.GOD_FARM_SHIELD)
                {
                    GodFarmShieldBuff gfdef = iBuff as GodFarmShieldBuff;
                    if (gfdef == null)
                    {
                        // The fallback rebuilds the shield from arg1, arg2 and arg5, the positions
                        // where the cast passes times, limit and usage.
                        gfdef = new GodFarmShieldBuff(iBuff.skill, iBuff.effect, iBuff.arg1, iBuff.arg2, iBuff.arg5);
                    }

                    if (gfdef.defendValue > 0)
                    {
                        float realRecover = gfdef.recoverUsage;
                        // The heal is at least 1 hp even when recoverUsage is zero or below 1.
                        realRecover = realRecover < 1 ? 1 : realRecover;
                        curHp += MathHelper.MidpointRounding(realRecover);
                        checkOverFlow(selfTeam);
                        // pve
                        Recover_Skill_Cast roverEv = new Recover_Skill_Cast(skill.RECOVER_SKILL);
                        roverEv.casterIndex = pveIndex;
                        roverEv.trigger_pskill = gfdef.skill.id;
                        roverEv.recover = new EveryRound_Recover(pveIndex, MathHelper.MidpointRounding(realRecover), curHp);
                        // Heal events go to HpHOT, kept apart from castSkill.
                        attackInfo.HpHOT.Add(roverEv);
                        casted = true;
                    }
                }
            }
        }
        return casted;
    }

    /// <summary>
    /// Lets the first active GOD_FARM_SHIELD absorb part of incoming damage and returns what is
    /// left. Damage of 1 or less passes through untouched.
    /// </summary>
    public float doGodFarmProtect(float damage)
    {
        if (isAlive && ownedBuffArray.Count > 0 && damage > 1)
        {
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.effect.operation == skill.GOD_FARM_SHIELD && iBuff.duration >= 0)
                {
                    GodFarmShieldBuff gfdef = iBuff as GodFarmShieldBuff;
                    if (gfdef == null)
                    {
                        gfdef = new GodFarmShieldBuff(iBuff.skill, iBuff.effect, iBuff.arg1, iBuff.arg2, iBuff.arg5);
                    }

                    if (gfdef != null && gfdef.defendValue > 0)
                    {
                        // defendUsage percent of the damage passes through, and the rest is
                        // offered to the shield. Example: damage 500 with defendUsage 20 offers
                        // 400.
                        int realDamage = MathHelper.MidpointRounding((1.0f - gfdef.defendUsage * 0.01f) * damage);
                        // With defendValue 1000 the shield absorbs 400 and keeps 600. With
                        // defendValue 300 it absorbs 300, drops to 0, and 500 - 300 = 200 gets
                        // through.
                        if (gfdef.defendValue > realDamage)
                        {
                            gfdef.defendValue = gfdef.defendValue - realDamage;
                        }
                        else
                        {
                            realDamage = gfdef.defendValue;
                            gfdef.defendValue = 0;
                        }

                        // arg2 is kept equal to defendValue because the fallback constructors read
                        // the remaining shield from arg2.
                        gfdef.arg2 = gfdef.defendValue;
                        damage = damage - realDamage;
                        // The remaining damage is passed through KeepGreaterOne after the
                        // subtraction.
                        MathHelper.KeepGreaterOne(ref damage);
                    }
                    // The break is outside the defendValue check, so an empty first shield stops
                    // the search and later shields are not tried.
                    break;
                }
            }
        }
        return damage;
    }

    /// <summary>
    /// Returns the remaining absorb value of the first active GOD_FARM_SHIELD, or -1 when there is
    /// none. aboRoar logs this value as shieldGrass.
    /// </summary>
    public int getCurGodFarmPro()
    {
        int res = -1;
        if (isAlive && ownedBuffArray.Count > 0)
        {
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.effect.operation == skill.GOD_FARM_SHIELD && iBuff.duration >= 0)
                {
                    GodFarmShieldBuff gfdef = iBuff as GodFarmShieldBuff;
                    if (gfdef == null)
                    {
                        gfdef = new GodFarmShieldBuff(iBuff.skill, iBuff.effect, iBuff.arg1, iBuff.arg2, iBuff.arg5);
                    }

                    res = gfdef.defendValue;
                    break;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Hits every live enemy with fixed skill damage adjusted by element restriction, then gives
    /// each survivor a WEAKEN_VULNERABLE debuff. Both effects must be on the skill, or nothing
    /// happens and false is returned.
    /// </summary>
    public bool doFireFrameAttack(List<Pet> EnemyTeam, int aimIndex, List<Pet> attackPriority, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        bool canCast = false;
        if (isAlive)
        {
            skill fireFrameAttack = onApplicationLaunched.skillController.getSkill(pSkill);
            Effect fireFrameAttackEffect1 = null;
            Effect fireFrameAttackEffect2 = null;
            if (fireFrameAttack != null)
            {
                canCast = findSkill(fireFrameAttack, skill.FIRE_FRAME_ATTACK, ref fireFrameAttackEffect1) &&
                          findSkill(fireFrameAttack, skill.WEAKEN_VULNERABLE, ref fireFrameAttackEffect2);
                if (canCast && fireFrameAttackEffect1 != null && fireFrameAttackEffect2 != null)
                {
                    // A caller-supplied sufAtt is reused and overwritten. It is passed to each
                    // target's SufferAttackFromPas, which decides whether the direct damage lands.
                    if (sufAtt == null)
                    {
                        sufAtt = new SufferAtt();
                    }
                    sufAtt.attacker = this;
                    sufAtt.whatSkill = fireFrameAttack;
                    SkillDamage enemySkillDamage = new SkillDamage(skill.SKILL_GRT_ATTACK);
                    enemySkillDamage.pveIndex = pveIndex;
                    enemySkillDamage.trigger_pskill = fireFrameAttack.id;
                    sufAtt.enemySkill = enemySkillDamage;

                    bool realCanAddDamage = true;

                    skill.setSkipPhase(fireFrameAttackEffect1, (int)TYPES_OF_NORMAL_PHASE.DAMAGE);
                    // Damage comes from the effect's ability value, not from the caster's attack
                    // stat.
                    float realAttack = fireFrameAttackEffect1.parameter.ability * 1;
                    float realRestriAttack = 0;
                    int attackTargetPosition = findPosInAttackPriority(pveIndex, attackPriority);

                    foreach (Pet p in EnemyTeam)
                    {
                        if (p != null && p.isAlive)
                        {
                            // The skill's own element, not the caster's attribute, is checked
                            // against each enemy's attribute.
                            int restriResult = GameUtils.isRestriction((Property_Type)fireFrameAttackEffect1.parameter.type, (Property_Type)p.attribute);
                            realRestriAttack = GameUtils.restrainAttack(realAttack, restriResult) - p.curDefense;
                            // A negative result becomes 1, but exactly 0 stays 0. Example: a
                            // restrained attack of 360 against defence 100 gives 260.
                            realRestriAttack = realRestriAttack < 0 ? 1 : realRestriAttack;

                            sufAtt.damage = MathHelper.MidpointRounding(realRestriAttack);
                            int dealtDamage = 0;
                            if (p.SufferAttackFromPas(sufAtt))
                            {
                                dealtDamage = MathHelper.MidpointRounding(realRestriAttack);
                                p.curHp -= MathHelper.MidpointRounding(realRestriAttack);
                                p.checkAlive();
                                // Once any target takes direct damage, the summary SkillDamage
                                // event is not logged.
                                realCanAddDamage = false;
                            }
                           
                            if (p.isAlive)
                            {
                                // The weaken event is logged for every survivor, even when the
                                // debuff below is skipped because the target already has it.
                                WeakenVulnerable weakVul = new WeakenVulnerable(skill.WEAKEN_VULNERABLE_PLAY);
                                weakVul.process(pveIndex,p.pveIndex,fireFrameAttackEffect2,fireFrameAttack.id);
                                attackInfo.castSkill.Add(weakVul);
                                if (!checkDebuffEfExist(p,fireFrameAttackEffect2))
                                {
                                    int enemyTargetPosition = findPosInAttackPriority(p.pveIndex, attackPriority);
                                    Debuff fireFrameDebuff = null;

                                    // A lower attackPriority index acts earlier. A target acting
                                    // after the caster gets round - 1 rounds, and one acting
                                    // earlier, or at the same position, gets the full round count.
                                    if (attackTargetPosition < enemyTargetPosition)
                                    {
                                        fireFrameDebuff = new Debuff(fireFrameAttack, fireFrameAttackEffect2, fireFrameAttackEffect2.parameter.round - 1);
                                    }
                                    else
                                    {
                                        fireFrameDebuff = new Debuff(fireFrameAttack, fireFrameAttackEffect2, fireFrameAttackEffect2.parameter.round);
                                    }
                                    p.ownedDebuffArray.Add(fireFrameDebuff);
                                }
                            }
                            // PVE
                            FireFrameAtt fireFrameAttPve = new FireFrameAtt(skill.FIRE_FRAME_ATTACK_PLAY);
                            fireFrameAttPve.pve_index = p.pveIndex;
                            fireFrameAttPve.trigger_id = fireFrameAttack.id;
                            fireFrameAttPve.curHp = p.curHp;
                            // sufferDamage is 0 when SufferAttackFromPas declined the hit, so
                            // playback shows no damage for that enemy.
                            fireFrameAttPve.sufferDamage = dealtDamage;
                            fireFrameAttPve.roundLast = fireFrameAttackEffect2.parameter.round;
                            enemySkillDamage.arg1 = fireFrameAttackEffect2.parameter.round;
                            attackInfo.castSkill.Add(fireFrameAttPve);
                        }
                    }
                    // The summary event is added only when no target took direct damage and its
                    // sufferList has entries. Nothing in this method fills that list.
                    if (realCanAddDamage)
                    {
                        if (enemySkillDamage.sufferList.Count > 0)
                        {
                            attackInfo.castSkill.Add(enemySkillDamage);
                        }
                    }
                }
            }
        }
        return canCast;
    }

    /// <summary>
    /// Gives every live ally a MercyBuff that holds a revive count (ability), a duration (round)
    /// and this caster's index. doMercyIfDie later reads it. Existing mercy buffs are not removed
    /// first, so they can pile up.
    /// </summary>
    public bool doMercyHeartOnTeam(PetTeam selfTeam, ref Action attackInfo)
    {
        bool casted = false;
        if (isAlive)
        {
            skill mercy = onApplicationLaunched.skillController.getSkill(pSkill);
            Effect mercyEffect = null;
            if (mercy != null)
            {
                casted = findSkill(mercy, skill.NINJA_DYING_PROTECT, ref mercyEffect);
                if (casted && mercyEffect != null)
                {
                    MercyHeart mercyHeart = new MercyHeart(skill.NINJA_DYING_PROTECT_DEFENDING);
                    mercyHeart.round = mercyEffect.parameter.round;
                    mercyHeart.whoCast_index = pveIndex;
                    mercyHeart.trigger_skill_id = mercy.id;
                    if (selfTeam != null && selfTeam.team != null && selfTeam.team.Count > 0)
                    {
                        foreach (Pet p in selfTeam.team)
                        {
                            if (p != null && p.isAlive)
                            {
                                mercyHeart.benifit_Pet.Add(p.pveIndex);
                                MercyBuff MB = new MercyBuff(mercy, mercyEffect, mercyEffect.parameter.ability, mercyEffect.parameter.round, pveIndex);
                                p.ownedBuffArray.Add(MB);
                            }
                        }
                    }
                    attackInfo.castSkill.Add(mercyHeart);
                }
            }
        }
        return casted;
    }

    /// <summary>
    /// Revives this pet through each active NINJA_DYING_PROTECT buff it holds. It does not check
    /// isAlive, so it is meant for a pet that has just died.
    /// </summary>
    public void doMercyIfDie(PetTeam selfTeam, ref Action attackInfo)
    {
        if (ownedBuffArray != null && ownedBuffArray.Count > 0)
        {
            Buff removeBuf = null;
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.effect.operation == skill.NINJA_DYING_PROTECT &&  iBuff.duration >= 0)
                {
                    MercyBuff mercyBuff = iBuff as MercyBuff;
                    if (mercyBuff == null)
                    {
                        // A plain Buff is rebuilt with arg1 as the revive count and arg2 as the
                        // caster index, matching the order used when the buff was created.
                        mercyBuff = new MercyBuff(iBuff.skill, iBuff.effect, iBuff.arg1, iBuff.effect.parameter.round, iBuff.arg2);
                    }

                    if (mercyBuff != null)
                    {
                        // The count is decremented before the test. A buff created with 1 revive
                        // is used up after one revive; one created with 0 or less is used up at
                        // once.
                        if ((--mercyBuff.defendTimes) <= 0)
                        {
                            removeBuf = iBuff;
                        }
                        // hp is set, not added, to percent percent of processed hp. Example:
                        // percent 30 and processed hp 1000 give 300. With several matching buffs,
                        // the last one's value is kept.
                        curHp = MathHelper.MidpointRounding((iBuff.effect.parameter.percent * processHp(selfTeam, this) * 0.01f));
                        isAlive = true;
                        MercyIfDie mercyIfDie = new MercyIfDie(MercyIfDie.SKILL_NINJA_DYING_PROTECT, iBuff.skill.id, mercyBuff.who_cast_index, pveIndex, 1);

                        attackInfo.NegAttack.Add(mercyIfDie);
                    }
                }
            }
            // removeBuf holds only the last exhausted buff seen, and removal waits until after the
            // foreach so the list is not changed during enumeration.
            if (removeBuf != null)
                ownedBuffArray.Remove(removeBuf);
        }
    } 

    /// <summary>
    /// Strikes a single enemy ability times with the same damage, switching to a new target when
    /// the current one dies. Each hit is checked by SufferAttackFromPas. A summary AttackCombo
    /// event listing the hits that landed is always logged, even when none did.
    /// </summary>
    public bool doAttackCombo(PetTeam selfTeam, List<Pet> EnemyTeam, int aimIndex, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        bool isSkipInPhase = false;
        bool canCast = false;
        int targetIndex = -1;
        if (isAlive)
        {
            skill comboSkill = onApplicationLaunched.skillController.getSkill(pSkill);
            Effect comboEffect = null;
            if (comboSkill != null)
            {
                canCast = findSkill(comboSkill, skill.ATTACK_COMBO, ref comboEffect);
                if (canCast && comboEffect != null)
                {
                    AttackCombo comboEvery = new AttackCombo(skill.ATTACK_COMBO_PLAY);
                    comboEvery.pve_index = pveIndex;
                    comboEvery.times = comboEffect.parameter.ability;
                    comboEvery.trigger_id = comboSkill.id;
                    comboEvery.attackType = attribute;

                    // If aimIndex selects a live target, damage is attack minus that target's
                    // defence. Otherwise findSingleTarget chooses a target and fills realDamage.
                    Pet target = BattleUtility.getSelectedTarget(aimIndex, EnemyTeam);
                    // processAttack runs here with attackInfo and may run again below, so anything
                    // it logs can appear twice when a target was preselected.
                    float realAttack = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref isSkipInPhase, true);
                    float realDamage = 0;
                    float realAttackRes = 0;
                    if (target == null)
                    {
                        GameUtils.findSingleTarget(this, ref aimIndex, realAttack, ref target, EnemyTeam, ref realDamage, ref realAttackRes);
                    }
                    else
                    {
                        realAttackRes = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref isSkipInPhase, true);
                        realDamage = realAttackRes - target.curDefense;
                    }
                    // Damage is clamped once here. Later hits reuse it unless findSingleTarget
                    // recomputes it while retargeting.
                    MathHelper.KeepGreaterOne(ref realDamage);

                    for (int i = 0; i < comboEffect.parameter.ability; i++)
                    {
                        if (target != null && !target.isAlive)
                        {
                            target = null;
                            // Retargeting starts from targetIndex, which is -1, not from aimIndex.
                            // If no enemy is left, target stays null and the remaining hits are
                            // skipped.
                            GameUtils.findSingleTarget(this, ref targetIndex, realAttack, ref target, EnemyTeam, ref realDamage, ref realAttackRes);
                        }
                        // isAlive is checked again on each hit because this pet's state could
                        // change between hits.
                        if (target != null && isAlive)
                        {
                            int finalDamage = MathHelper.MidpointRounding(realDamage);
                            if (sufAtt == null)
                            {
                                sufAtt = new SufferAtt();
                            }
                            sufAtt.attacker = this;
                            sufAtt.whatSkill = comboSkill;
                            // Each hit gets a fresh SkillDamage event. It is logged only when
                            // SufferAttackFromPas did not let the direct hit land.
                            SkillDamage enemySkillDamage = new SkillDamage(skill.SKILL_DMG);
                            enemySkillDamage.pveIndex = pveIndex;
                            enemySkillDamage.trigger_pskill = comboSkill.id;
                            sufAtt.enemySkill = enemySkillDamage;

                            bool realCanAddDamage = true;
                            sufAtt.damage = MathHelper.MidpointRounding((float)finalDamage);
                            if (target.SufferAttackFromPas(sufAtt))
                            {
                                target.curHp -= finalDamage;
                                target.checkAlive();

                                SimpleSuffer suffer = new SimpleSuffer(target.pveIndex, target.curHp, finalDamage);
                                comboEvery.sufferList.Add(suffer);
                                realCanAddDamage = false;
                            }

                            if (realCanAddDamage)
                            {
                                attackInfo.castSkill.Add(enemySkillDamage);
                            }
                        }
                    }
                    attackInfo.castSkill.Add(comboEvery);
                }
            }
        }
        return canCast;
    }

    /// <summary>
    /// Reports whether an active ICE_PIECE_BUFF exists and writes its element, stored in arg1, into
    /// type. type is left unchanged when no buff is found.
    /// </summary>
    public bool findIcePieceBuff(ref Property_Type type)
    {
        bool isHavBuff = false;
        if (isAlive && ownedBuffArray != null && ownedBuffArray.Count > 0)
        {
            foreach (Buff iBuff in ownedBuffArray)
            {
                if (iBuff != null && iBuff.duration >= 0 && iBuff.effect.operation == skill.ICE_PIECE_BUFF)
                {
                    isHavBuff = true;
                    type = (Property_Type)iBuff.arg1;
                    break;
                }
            }
        }
        return isHavBuff;
    }

    /// <summary>
    /// Gives every live ally, the caster included, an IcePieceBuff carrying the effect's element
    /// and the caster's current hp. Any existing buff with the same operation is replaced.
    /// </summary>
    public bool IcePieceAttack(PetTeam selfTeam, List<Pet> attackPriority, ref Action attackInfo)
    {
        bool casted = false;
        if (isAlive)
        {
            skill skillIce = onApplicationLaunched.skillController.getSkill(pSkill);
            Effect iceEffect = null;
            if (skillIce != null)
            {
                casted = findSkill(skillIce, skill.ICE_PIECEA, ref iceEffect);
                if (casted && iceEffect != null)
                {
                    IcePiece iceSkill = new IcePiece(skill.ICE_PIECE_PLAY);
                    iceSkill.duration = iceEffect.parameter.round;
                    iceSkill.trigger_skill_Id = skillIce.id;

                    if (selfTeam != null && selfTeam.team != null)
                    {
                        int casterPosition = findPosInAttackPriority(pveIndex, attackPriority);

                        foreach (Pet p in selfTeam.team)
                        {
                            if (p != null && p.isAlive)
                            {
                                bool needCast = false;
                                if (!needCast)
                                {
                                    IcePieceBuff iceBuf = null;
                                    int buffPosition = findPosInAttackPriority(p.pveIndex, attackPriority);
                                    // Allies acting at or after the caster's attackPriority
                                    // position get round rounds; allies acting before the caster
                                    // get round + 1. Example: with round 2, an earlier ally's buff
                                    // starts at 3.
                                    if (casterPosition <= buffPosition)
                                    {
                                        iceBuf = new IcePieceBuff(skillIce, iceEffect, iceEffect.parameter.round, (Property_Type)iceEffect.parameter.type, curHp);
                                    }
                                    else
                                    {
                                        iceBuf = new IcePieceBuff(skillIce, iceEffect, iceEffect.parameter.round + 1, (Property_Type)iceEffect.parameter.type, curHp);
                                    }

                                    // Removal is keyed on the effect's own operation value, which
                                    // is the one the new buff carries, and happens before the add
                                    // so the fresh buff is not affected.
                                    p.removeBufOrDeBufWithEffectOp(iceEffect.operation, true);
                                    p.ownedBuffArray.Add(iceBuf);
                                    iceSkill.benifit_Pet.Add(p.pveIndex);
                                }
                            }
                        }
                    }
                    // The IcePiece event lists all buffed allies and is logged even when selfTeam
                    // or its team list is null and nobody was buffed.
                    attackInfo.castSkill.Add(iceSkill);
                }
            }
        }
        return casted;
    }
}
