/*
 * Resolves a pet's combat skills: active dragon skills (area breath, a stronger breath that heals
 * the caster, team heals, a team shield, heal-over-time dream buffs) and the passive hooks that
 * change a hit, heal or speed value or apply and tick debuffs. Each active handler looks up a
 * skill through the shared onApplicationLaunched.skillController, scans its effect ids in the
 * shared effectController for a wanted operation, then changes curHp, protectShield or buff lists
 * on pets. Most handlers also append a record to the Action passed by ref (castSkill, NegAttack or
 * HpHOT), so call order is the order the records appear. Effect percents are whole numbers scaled
 * by 0.01f. TechBattle.beCurBattlePvp scales the shield, the breath self-heal and crits;
 * checkAlive follows each HP loss and checkOverFlow each heal.
 */
using System.Collections.Generic;
using System;

/**
 * the game character explain
 */
public partial class Pet : PetBasicData, ICloneable, IComparable
{
    /**
     * dragon skill implement process in combat.
     * 
     */
    public float BreathSkill(Pet attacker, PetTeam selfTeam, List<Pet> Enemies, int deadcount, int selectedTarget, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        // Stays 0 and is returned as is when the skill is missing, has no effect list, or is not a
        // lone area attack.
        float attackHurt = 0;
        bool injuredInstead = false;
        // The skill comes from the attacker's pSkill, while the restriction lookup and
        // sufAtt.attacker below use this pet.
        skill PskillInfo = onApplicationLaunched.skillController.getSkill(attacker.pSkill);

        if (PskillInfo != null && PskillInfo.effect != null)
        {
            EffectController elist = onApplicationLaunched.skillController.effectController;
            Effect effect = null;
            bool bPskill = false;

            // Stops at the first AREA_ATTACK effect so that effect is the one whose parameters and
            // target are read below.
            foreach (int i in PskillInfo.effect)
            {
                effect = elist.getEffect(i);

                if (effect != null && effect.operation == (int)EFFECT_OP.AREA_ATTACK)
                {
                    //desc: is area attack 
                    bPskill = true;
                    break;
                }
            } //end foreach

            // Only a skill made of exactly one effect qualifies: AREA_ATTACK plus any other effect
            // turns the whole breath off here.
            if (bPskill && PskillInfo.effect.Length > 1)
            {
                bPskill = false;
            }

            if (bPskill)
            {
                //desc: 伤害
                if (sufAtt == null)
                    sufAtt = new SufferAtt();

                // The HolyDamage record travels to each enemy inside sufAtt.enemySkill; it is only
                // appended to attackInfo at the end, under the test on noLooseHp.
                HolyDamage damage = new HolyDamage((int)modelDefine.HNFort);
                damage.pveIndex = pveIndex;
                damage.trigger_pskill = PskillInfo.id;
                sufAtt.whatSkill = PskillInfo;
                sufAtt.enemySkill = damage;
                // Set to false as soon as any enemy actually loses HP in either branch below.
                bool noLooseHp = true; // 无HP损失

                //desc: process attack first.
                attackHurt = attacker.processAttack(selfTeam, attacker, deadcount, ref attackInfo, ref injuredInstead, true); // 龙技能会由于炎甲触发防反导致炎甲的buff死亡，本回合buff不再起作用

                //desc: deal damage on every enemy
                attackHurt = elist.doAttack(effect.parameter.percent, effect.parameter.type, attacker, attackHurt);

                //general restriction
                Effect tEffectAttri = null;
                // Restriction is looked up on this pet but compared with the attacker's attribute;
                // doImprove runs only when both the attribute matches and this skill id is listed.
                if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.Restriction, ref tEffectAttri))
                {
                    if (tEffectAttri.parameter.type == attacker.attribute && GameUtils.inArray(PskillInfo.id, tEffectAttri.parameter.skill))
                    {
                        attackHurt = elist.doImprove(tEffectAttri.parameter.percent, attackHurt);
                    }
                }

                // target 1 hits one chosen enemy; every other target value hits all living
                // enemies.
                if (effect.target == 1)
                {
                    //desc: attack single monster
                    Pet enemy = null;
                    // Filled by findSingleTarget, which also takes selectedTarget by ref; hurt is
                    // the per-enemy damage used below, and exhaustion is not read afterwards.
                    float hurt = 0;
                    float exhaustion = 0;

                    //desc: find attack target 
                    GameUtils.findSingleTarget(attacker, ref selectedTarget, attackHurt, ref enemy, Enemies, ref hurt, ref exhaustion);

                    // With no enemy found, nothing is damaged or recorded, so only the HolyDamage
                    // test at the end can still add a record.
                    if (enemy != null)
                    {
                        /**
                         * sufferAtt is used to enumerate the appraise on enemy process
                         */
                        sufAtt.attacker = this;
                        sufAtt.damage = MathHelper.MidpointRounding(hurt);
                        // HP is taken only when this returns true; on false the enemy is
                        // untouched, gets no Attack_Skill_Cast, and noLooseHp keeps its value.
                        bool beCovered = enemy.SufferAttackFromPas(sufAtt);
                        if (beCovered)
                        {
                            // The float hurt is rounded the same way for the sufAtt value, the HP
                            // change and the Suffer record, so all three agree.
                            enemy.curHp -= MathHelper.MidpointRounding(hurt); // process impaction on enemy
                            // Called right after the HP drop so isAlive reflects the hit before
                            // the record reads curHp.
                            enemy.checkAlive(); // refresh buffs and debuffs living circle

                            //desc: recored skill Attack Info
                            Attack_Skill_Cast attack_skill = new Attack_Skill_Cast((int)SKILLCAST_TYPE.ATTACK);
                            attack_skill.trigger_pskill = attacker.pSkill.id;
                            attack_skill.attack_type = attacker.attribute;
                            // The record holds the enemy index, its HP after the hit, the shared
                            // pre-defense attack and the damage this enemy took.
                            Suffer su = new Suffer(enemy.pveIndex, enemy.curHp, MathHelper.MidpointRounding(attackHurt), MathHelper.MidpointRounding(hurt));
                            attack_skill.suffer = su;
                            attackInfo.castSkill.Add(attack_skill);

                            noLooseHp = false;
                        }
                    }
                }
                else
                {
                    //desc: attack all of the monster
                    skill.setSkipPhase(effect, (int)eEffectResult.MoreHPPercent);

                    // Enemies may hold nulls and dead pets; both are skipped.
                    foreach (Pet enemy in Enemies) //处理伤害
                    {
                        if (enemy == null || !enemy.isAlive)
                            continue;

                        //desc: attack restriction
                        int restrictionType = GameUtils.isRestriction((Property_Type)attacker.attribute, (Property_Type)enemy.attribute);
                        // Per-enemy damage is the restrained shared attack minus this enemy's
                        // curDefense.
                        float enemyHurt = GameUtils.restrainAttack(attackHurt, restrictionType) - enemy.curDefense;
                        // A negative result becomes 1, e.g. 80 after restraint against 90 defense
                        // gives -10, so 1; an exact 0 is kept as 0.
                        enemyHurt = enemyHurt < 0 ? 1 : enemyHurt;

                        /**
                         * sufferAtt is used to enumerate the appraise on enemy process
                         */
                        sufAtt.attacker = this;
                        sufAtt.damage = MathHelper.MidpointRounding(enemyHurt);
                        bool beCovered = enemy.SufferAttackFromPas(sufAtt);
                        // Same pass-through rule as the single-target branch: true applies the hit
                        // and records it.
                        if (beCovered) // 如果是掩护则不受伤害
                        {
                            enemy.curHp -= MathHelper.MidpointRounding(enemyHurt);
                            enemy.checkAlive();

                            //desc: recored skill Attack Info
                            Attack_Skill_Cast attack_skill = new Attack_Skill_Cast((int)SKILLCAST_TYPE.ATTACK);
                            attack_skill.trigger_pskill = attacker.pSkill.id;
                            attack_skill.attack_type = attacker.attribute;
                            Suffer su = new Suffer(enemy.pveIndex, enemy.curHp, MathHelper.MidpointRounding(attackHurt), MathHelper.MidpointRounding(enemyHurt));
                            attack_skill.suffer = su;
                            attackInfo.castSkill.Add(attack_skill);

                            noLooseHp = false;
                        }
                    }
                }

                // HolyDamage is added only when no enemy lost HP and its sufferList holds at least
                // one entry.
                if (noLooseHp && damage.sufferList.Count > 0)
                {
                    attackInfo.castSkill.Add(damage);
                }
            }
        }

        // Returns the shared attack after doAttack and restriction, before any enemy's defense is
        // taken off.
        return attackHurt;
    }

    /**
    * 根据血限比例恢复HP
    */
    public float recoverHpByLimit(Pet caster, PetTeam selfTeam, ref Action attackInfo)
    {
        // After the loop this holds the amount for the last living pet healed, or 0 when none was.
        float recovery = 0;
        skill PSkillInfo = onApplicationLaunched.skillController.getSkill(caster.pSkill);

        if (PSkillInfo != null && PSkillInfo.effect != null)
        {
            EffectController elist = onApplicationLaunched.skillController.effectController;
            Effect effect = null;

            // Uses the first RECOVER_BLOOD_LIMIT effect of the caster's skill.
            bool hasEffect = findSkill(PSkillInfo, (int)EFFECT_OP.RECOVER_BLOOD_LIMIT, ref effect);

            if (hasEffect == true)
            {
                foreach (Pet pet in selfTeam.team)
                {
                    if (pet == null || !pet.isAlive)
                        continue;

                    // Computed per pet, so unlike recoverHp each ally can get a different amount.
                    recovery = elist.doRecoverLimit(effect.parameter.percent, pet, selfTeam);

                    pet.curHp += MathHelper.MidpointRounding(recovery);
                    // Runs after every heal, with the team passed in.
                    pet.checkOverFlow(selfTeam);

                    //desc: recovery skill recorded
                    Recover_Skill_Cast recover_skill = new Recover_Skill_Cast((int)SKILLCAST_TYPE.RECOVERY);
                    // One Recover_Skill_Cast is appended per healed pet, each carrying that pet's
                    // new HP.
                    recover_skill.trigger_pskill = caster.pSkill.id;
                    recover_skill.casterIndex = caster.pveIndex;

                    EveryRound_Recover er = new EveryRound_Recover();
                    er.curHp = pet.curHp;
                    er.pve_index = pet.pveIndex;
                    er.recovery = MathHelper.MidpointRounding(recovery);
                    recover_skill.recover = er;
                    attackInfo.castSkill.Add(recover_skill);

                } //end foreach
            }// end if
        }//end if

        return recovery;
    }

    /**
     * damage reduce by shield
     */
    public float reduceDamageByShield(float srcDamage)
    {
        // Shield 50 vs damage 30 gives 0 damage and 20 shield left; shield 30 vs damage 50 gives
        // 20 damage and 0 shield.
        float tDamage = srcDamage;

        //free from damage
        if (this.protectShield > 0)
        {
            // Equal values fall to the else branch: shield 30 vs damage 30 leaves 0 damage and 0
            // shield.
            if (this.protectShield > srcDamage)
            {
                tDamage = 0;
                this.protectShield = MathHelper.MidpointRounding(this.protectShield - srcDamage);
            }
            else
            {
                tDamage = srcDamage - this.protectShield;
                this.protectShield = 0;
            }
        }

        // Forces a negative shield to 0; a shield of 0 or less lets srcDamage through unchanged.
        this.protectShield = this.protectShield >= 0 ? this.protectShield : 0;
        return tDamage;
    }

    /**
      * 使单体/全体玩家一定回合内免受伤害
      */
    public bool makeProtectionShield(Pet caster, PetTeam selfTeam, ref Action attackInfo)
    {
        // Reports only whether the skill has a PROTECT_FROM_DAMAGE effect, even if no ally was
        // alive to receive the shield.
        bool hasEffect = false;
        skill PSkillInfo = onApplicationLaunched.skillController.getSkill(caster.pSkill);

        if (PSkillInfo != null && PSkillInfo.effect != null)
        {
            EffectController elist = onApplicationLaunched.skillController.effectController;
            Effect effect = null;
            hasEffect = findSkill(PSkillInfo, (int)EFFECT_OP.PROTECT_FROM_DAMAGE, ref effect);

            if (hasEffect == true)
            {
                // The shield size is computed once from the caster, so every living ally gets the
                // same value.
                float maxHp = processHp(selfTeam, caster);
                float shield = elist.makeProtectionShell(effect.parameter.percent, maxHp, caster);

                if (TechBattle.beCurBattlePvp)
                {
                    // In PvP the shield is cut to 66%, e.g. 300 becomes 198 before rounding.
                    shield *= 0.66f;
                }

                ProtectionShield sk = new ProtectionShield((int)SKILLCAST_TYPE.PROTECT_SHIELD);
                sk.trigger_pskill = caster.pSkill.id;

                foreach (Pet pet in selfTeam.team)
                {
                    if (pet == null || !pet.isAlive)
                        continue;

                    // Plain assignment: any shield an ally still had is replaced, not added to.
                    pet.protectShield = MathHelper.MidpointRounding(shield);
                    //desc: remove bad effect buff
                    pet.removeBufOrDeBufWithEffectOp((int)EFFECT_OP.REMOVE_BAD_EFFECT_PASSIVE_SKILL, true);
                    //desc: protect shield efft casted. 
                    sk.pveIndexList.Add(pet.pveIndex);
                    // Written on each pass with the same rounded value; one record lists every
                    // shielded pet.
                    sk.shieldvalue = MathHelper.MidpointRounding(shield);//同一阶段护盾值相同，用于录像回放是显示值。
                }

                // Appended even when no ally was alive, in which case pveIndexList is empty.
                attackInfo.castSkill.Add(sk);
            }
        }

        return hasEffect;
    }

    /**
     * find skill in a effect
     */
    private bool findSkill(skill posiSkill, int op, ref Effect effect)
    {
        // posiSkill.effect must not be null, since foreach throws on a null array; callers check
        // it first.
        EffectController elist = onApplicationLaunched.skillController.effectController;
        bool hasEffect = false;

        //desc: find if contain a kind of effect
        foreach (int i in posiSkill.effect)
        {
            // When nothing matches, effect is left holding the last lookup, which may be null or
            // another operation, so callers read it only on a true result.
            effect = elist.getEffect(i);

            if (effect != null && effect.operation == op)
            {
                hasEffect = true;
                break;
            }
        }

        return hasEffect;
    }

    /**
     * find skill in a effect
     */
    private bool findSkill(skill posiSkill, int op, out List<Effect> effList)
    {
        // Always a fresh list: empty with false when nothing matches, otherwise every matching
        // effect in skill order.
        effList = new List<Effect>();
        Effect effect = null;
        EffectController elist = onApplicationLaunched.skillController.effectController;

        bool hasEffect = false;

        //desc: find if contain a kind of effect
        foreach (int i in posiSkill.effect)
        {
            effect = elist.getEffect(i);

            if (effect != null && effect.operation == op)
            {
                hasEffect = true;
                effList.Add(effect);
            }
        }

        return hasEffect;
    }

    /**
     * recover hp
     */
    public float recoverHp(Pet caster, PetTeam selftTeam, ref Action attackInfo)
    {
        // Unlike recoverHpByLimit, the amount is computed once from the caster and the same value
        // goes to every living ally.
        float recovery = 0;
        skill PSkillInfo = onApplicationLaunched.skillController.getSkill(caster.pSkill);

        if (PSkillInfo != null && PSkillInfo.effect != null)
        {
            EffectController elist = onApplicationLaunched.skillController.effectController;
            Effect effect = null;

            bool hasEffect = false;
            //to find  the effect
            foreach (int i in PSkillInfo.effect)
            {
                effect = elist.getEffect(i);

                // Uses the first RECOVER_BLOOD effect.
                if (effect != null && effect.operation == (int)EFFECT_OP.RECOVER_BLOOD)
                {
                    //recovery
                    hasEffect = true;
                    break;
                }
            }

            if (hasEffect == true)
            {
                /**
                 * get the effect value
                 */
                recovery = elist.doRecover(effect.parameter.percent, caster);

                // Allies that are null or dead get nothing and no record.
                foreach (Pet pet in selftTeam.team)
                {
                    if (pet == null || !pet.isAlive)
                        continue;

                    pet.curHp += MathHelper.MidpointRounding(recovery);
                    pet.checkOverFlow(selftTeam);

                    //desc: recovery skill recorded
                    Recover_Skill_Cast recover_skill = new Recover_Skill_Cast((int)SKILLCAST_TYPE.RECOVERY);
                    recover_skill.casterIndex = caster.pveIndex;
                    recover_skill.trigger_pskill = caster.pSkill.id;
                    EveryRound_Recover dotRec = new EveryRound_Recover();
                    dotRec.curHp = pet.curHp;
                    dotRec.pve_index = pet.pveIndex;
                    dotRec.recovery = MathHelper.MidpointRounding(recovery);
                    recover_skill.recover = dotRec;
                    attackInfo.castSkill.Add(recover_skill);
                }
            }
        }
        return recovery;
    }

    /**
      * 更强水梗，给敌方全体造成伤害，同时为自己回血。
      */
    public float betterBreath(Pet attacker, PetTeam selfTeam, List<Pet> Enemies, int deadcount, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        // attackHurt is the scaled base attack and is returned, hurtAll is the damage for one
        // enemy, and totalHurt sums hurtAll for the self-heal.
        float attackHurt = 0;
        float hurtAll = 0;
        float totalHurt = 0;
        skill PskillInfo = onApplicationLaunched.skillController.getSkill(attacker.pSkill);

        if (PskillInfo != null && PskillInfo.effect != null)
        {
            EffectController elist = onApplicationLaunched.skillController.effectController;
            Effect effect = null;

            bool iPskill = false;
            bool injuredInstead = false;
            bool noLooseHp = true;
            bool bRecovery = false;

            foreach (int i in PskillInfo.effect)
            {
                effect = elist.getEffect(i);
                // The first FORCE_GOD_BREATH effect supplies percent, pearlto and pearlfrom for
                // the damage below.
                if (effect != null && effect.operation == (int)EFFECT_OP.FORCE_GOD_BREATH)
                {
                    //better breath
                    iPskill = true;

                    break;
                }
            } //end foreach

            if (iPskill)
            {
                if (sufAtt == null)
                    sufAtt = new SufferAtt();

                HolyDamage damage = new HolyDamage((int)modelDefine.HNFort);
                damage.pveIndex = pveIndex;
                damage.trigger_pskill = PskillInfo.id;
                sufAtt.whatSkill = PskillInfo;
                sufAtt.enemySkill = damage;
                //desc: process attack first.

                skill.setSkipPhase(effect, (int)eEffectResult.MoreHPPercent);//处理完 EffectResult 不检测

                // setSkipPhase runs before processAttack, on the FORCE_GOD_BREATH effect.
                attackHurt = attacker.processAttack(selfTeam, attacker, deadcount, ref attackInfo, ref injuredInstead, true);

                // processAttack 200 with percent 150 gives a base of 300.
                attackHurt = attackHurt * effect.parameter.percent * 0.01f;

                List<Pet> tEnemies = null;
                GameUtils.findPetIfAlive(Enemies, out tEnemies);

                // With no living enemies, neither damage nor the self-heal happens, and the method
                // still returns the scaled base.
                if (tEnemies != null && tEnemies.Count > 0)
                {
                    foreach (Pet enemy in tEnemies)
                    {
                        //desc: deal damage on every enemy
                        hurtAll = attackHurt;

                        // An enemy whose attribute equals pearlto takes double, e.g. 300 becomes
                        // 600.
                        if (effect.parameter.pearlto == enemy.attribute)
                        {
                            hurtAll *= 2;
                        }

                        // Restraint and effectDefense apply only when this pet is not bePetEnemy;
                        // a result below 0 becomes 1.
                        if (!this.bePetEnemy)
                        {
                            int restrictionType = GameUtils.isRestriction((Property_Type)effect.parameter.pearlfrom, (Property_Type)enemy.attribute);
                            hurtAll = GameUtils.restrainAttack(hurtAll, restrictionType) - enemy.effectDefense;
                            hurtAll = hurtAll < 0 ? 1 : hurtAll;
                        }

                        // Added before the cover test, so damage a blocked enemy did not take
                        // still counts toward the self-heal.
                        totalHurt += hurtAll;

                        /**
                         * sufferAtt is used to enumerate the appraise on enemy process
                         */
                        sufAtt.attacker = this;
                        sufAtt.damage = MathHelper.MidpointRounding(hurtAll);
                        // As in BreathSkill, true applies the hit and records it; false leaves the
                        // enemy untouched.
                        bool beCovered = enemy.SufferAttackFromPas(sufAtt); //如果是掩护则不受伤害

                        if (beCovered)
                        {
                            enemy.curHp -= MathHelper.MidpointRounding(hurtAll);
                            enemy.checkAlive();

                            //desc: recored skill Attack Info
                            Attack_Skill_Cast attack_skill = new Attack_Skill_Cast((int)SKILLCAST_TYPE.ATTACK);
                            attack_skill.trigger_pskill = attacker.pSkill.id;
                            attack_skill.attack_type = attacker.attribute;
                            Suffer su = new Suffer(enemy.pveIndex, enemy.curHp, MathHelper.MidpointRounding(attackHurt), MathHelper.MidpointRounding(hurtAll));
                            attack_skill.suffer = su;
                            attackInfo.castSkill.Add(attack_skill);

                            noLooseHp = false;
                        }
                    }

                    // This second scan reassigns effect, so the heal below reads the
                    // AREA_ATTACK_RECOVER percent, not the breath's.
                    bRecovery = false;

                    //若是术士英文，根据伤害的一定比例为自己回血
                    foreach (int i in PskillInfo.effect)
                    {
                        effect = elist.getEffect(i);

                        if (effect == null || effect.operation != (int)EFFECT_OP.AREA_ATTACK_RECOVER)
                            continue;

                        bRecovery = true;

                        break;
                    }

                    // Requires this pet to be alive, but the HP is added to the attacker.
                    if (bRecovery && this.isAlive)
                    {
                        // totalHurt 1000 with percent 20 heals 200; in PvP it is cut to 15%,
                        // giving 30.
                        float recovery = totalHurt * effect.parameter.percent * 0.01f;

                        if (TechBattle.beCurBattlePvp)
                        {
                            recovery *= 0.15f;
                        }

                        attacker.curHp += MathHelper.MidpointRounding(recovery);
                        attacker.checkOverFlow(selfTeam);

                        //desc: recovery skill recorded
                        Recover_Skill_Cast recover_skill = new Recover_Skill_Cast((int)SKILLCAST_TYPE.RECOVERY);
                        recover_skill.casterIndex = attacker.pveIndex;
                        recover_skill.trigger_pskill = attacker.pSkill.id;
                        recover_skill.recover = new EveryRound_Recover(attacker.pveIndex, MathHelper.MidpointRounding(recovery), attacker.curHp);
                        attackInfo.castSkill.Add(recover_skill);
                    }
                }

                // Same rule as in BreathSkill: HolyDamage only when no enemy lost HP and its list
                // is not empty.
                if (noLooseHp && damage.sufferList.Count > 0)
                {
                    attackInfo.castSkill.Add(damage);
                }
            }
        }

        // Returns the scaled base, before pearlto doubling, restraint and defense.
        return attackHurt;
    }

    /**
     * attack priority implement 
     */
    private int findPosInAttackPriority(int pveIndex, List<Pet> attackPriority) //返回0表示在攻击序列里排第一位,返回值越大排序越低(意味着越不容易被攻击)
    {
        // Returns the index of the first entry with this pveIndex; null entries still count, and
        // with no match it returns attackPriority.Count. For [A, null, B], B gives 2.
        int pos = 0;

        foreach (Pet Ipet in attackPriority)
        {
            if (Ipet != null && Ipet.pveIndex == pveIndex)
                break;

            pos++;

        } //end foreach

        return pos;
    }

    /**
     * get dream enhance buff : vitality/hp recovery
     */
    public float DreamForTurns(PetTeam selfTeam, List<Pet> attackPriority, ref Action attackInfo)
    {
        // Passed by ref to processRecoery; its value is not read here.
        bool inclChris = false;
        float hpNeedRecover = 0;

        // A dead pet makes no buff and returns 0.
        if (this.isAlive)
        {
            skill PskillInfo = onApplicationLaunched.skillController.getSkill(this.pSkill);
            if (PskillInfo != null && PskillInfo.effect != null)
            {
                Effect effect = null;
                if (this.findSkill(PskillInfo, (int)EFFECT_OP.DREAM_FOR_MANY_TURNS, ref effect))
                {
                    // target 0 buffs only this pet, with totalHp as the buff's value; target 2
                    // buffs every living ally; any other target adds nothing.
                    if (effect.target == 0) // self
                    {
                        this.ownedBuffArray.Add(new DreamRejuvenationBuff(PskillInfo, effect, effect.parameter.round, this.totalHp));

                        DreamInTurn oSkillCast = new DreamInTurn((int)SKILLCAST_TYPE.DREAM_FOR_MANY_TURNS);
                        oSkillCast.duration = effect.parameter.round;
                        oSkillCast.trigger_skill_Id = PskillInfo.id;
                        oSkillCast.benifit_Pet.Add(this.pveIndex);
                        attackInfo.castSkill.Add(oSkillCast); // attack info to client
                    }
                    else
                    {
                        if (effect.target == 2) // all
                        {
                            DreamInTurn oSkillCast = new DreamInTurn((int)SKILLCAST_TYPE.DREAM_FOR_MANY_TURNS);
                            oSkillCast.duration = effect.parameter.round;
                            oSkillCast.trigger_skill_Id = PskillInfo.id;

                            // Taken once; each ally's position is compared with it.
                            int posSelf = this.findPosInAttackPriority(this.pveIndex, attackPriority);
                            foreach (Pet ally in selfTeam.team)
                            {
                                if (ally == null || !ally.isAlive)
                                    continue;

                                int posAlly = this.findPosInAttackPriority(ally.pveIndex, attackPriority);

                                // An ally ahead of the caster in the list gets one extra round,
                                // e.g. round 3 becomes 4; the caster itself (equal position) and
                                // those behind get 3.
                                if (posAlly < posSelf) // skill cast prority is lower than enemy
                                {
                                    // processRecoery is called again for each ally, and its result
                                    // becomes that ally's buff value.
                                    ally.ownedBuffArray.Add(new DreamRejuvenationBuff(PskillInfo, effect, effect.parameter.round + 1, this.processRecoery(selfTeam, this, ref inclChris)));
                                }
                                else
                                {
                                    ally.ownedBuffArray.Add(new DreamRejuvenationBuff(PskillInfo, effect, effect.parameter.round, this.processRecoery(selfTeam, this, ref inclChris)));
                                }

                                oSkillCast.benifit_Pet.Add(ally.pveIndex);
                            } // end foreach

                            attackInfo.castSkill.Add(oSkillCast); // attack info to client
                        } // end if
                    } // end if

                    // Set whenever the dream effect exists, even for a target value that added no
                    // buff.
                    hpNeedRecover = 1;
                } // end if
            } // end if
        } // end if

        return hpNeedRecover;
    }

    /**
     * make hp recovery on buff 
     */
    public bool DreamForTurnsRejuvenation(PetTeam selfTeam, ref Action attackInfo)
    {
        bool hasEffect = false;

        // Every live dream buff heals, so several stack in one call; durations are not changed
        // here.
        foreach(Buff b in this.ownedBuffArray)
        {
            if (b.duration >= 0 && b.effect.operation == (int)EFFECT_OP.DREAM_FOR_MANY_TURNS)
            {
                // The as-cast yields null for a plain Buff.
                DreamRejuvenationBuff dreamBuff = b as DreamRejuvenationBuff;
                if (dreamBuff == null)
                {
                    // A plain Buff is wrapped using arg1 as its heal base; the wrapper is used
                    // only for this heal and not stored.
                    dreamBuff = new DreamRejuvenationBuff(b.skill, b.effect, b.duration, b.arg1);
                }

                if (dreamBuff != null)
                {
                    // aim_recovery 2000 with percent 5 heals 100; any result below 1 is raised to
                    // 1.
                    float recovery = dreamBuff.aim_recovery * dreamBuff.effect.parameter.percent * 0.01f;
                    recovery = recovery < 1 ? 1 : recovery;

                    this.curHp += MathHelper.MidpointRounding(recovery);
                    this.checkOverFlow(selfTeam);

                    Recover_Skill_Cast recover_skill = new Recover_Skill_Cast((int)SKILLCAST_TYPE.RECOVERY);
                    recover_skill.casterIndex = this.pveIndex;
                    recover_skill.trigger_pskill = dreamBuff.skill.id;
                    recover_skill.recover = new EveryRound_Recover(this.pveIndex, MathHelper.MidpointRounding(recovery), (this).curHp);
                    // Logged to HpHOT rather than castSkill.
                    attackInfo.HpHOT.Add(recover_skill);

                    hasEffect = true;
                }
            }
        }

        return hasEffect;
    }

    /**
     * judge buff/debuff exist
     */
    private bool checkBuffEfExist(Pet enemy, Effect negEffect)
    {
        bool exist = false;

        // Matches on effect id only.
        foreach (Buff buf in enemy.ownedBuffArray)
        {
            if (buf.effect.id == negEffect.id)
            {
                exist = true; break;
            }
        }

        return exist;
    }

    /**
     * judge buff/debuff exist
     */
    private bool checkDebuffEfExist(Pet enemy, Effect negEffect)
    {
        // Same id test as the buff check, over the debuff list.
        bool exist = false;

        foreach (Debuff buf in enemy.ownedDebuffArray)
        {
            if (buf.effect.id == negEffect.id)
            {
                exist = true; break;
            }
        }

        return exist;
    }

    private bool checkAdRefleshDebuffEfExist(Pet enemy, Effect negEffect)
    {
        // Unlike the check above, a match also resets that debuff's duration to the effect's round
        // count, so a repeat refreshes rather than stacks; only the first match is touched.
        bool exist = false;

        foreach (Debuff buf in enemy.ownedDebuffArray)
        {
            if (buf.effect.id == negEffect.id)
            {
                buf.duration = negEffect.parameter.round;
                exist = true; break;
            }
        }

        return exist;
    }

    /**
     * gods' blessing : pet come back from hell
     */
    public bool GodBlessBelieve(PetTeam selfTeam, ref Action attackInfo)
    {
        bool success = false;

        // Only a dead pet can be revived.
        if (this.isAlive == false)
        {
            PseudoRandom rand = PseudoRandom.getInstance();
            Effect effect = null;
            skill negSkill = null;

            if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.DeadAgain, ref effect, ref negSkill))
            {
                // With the stated base of 1000, probability 25 becomes 250, a 25% chance.
                success = rand.happen(effect.probability * 10); // base 1/1000
                if (success)
                {
                    // percent 30 with processHp 1000 revives at 300 HP.
                    float hp = effect.parameter.percent * 0.01f * this.processHp(selfTeam, this);
                    this.curHp = MathHelper.MidpointRounding(hp);
                    // isAlive is set directly after curHp.
                    this.isAlive = true;

                    GodBless neg = new GodBless((int)NEGATIVE_TYPE.GODBLESS, this.pveIndex, negSkill.id, negSkill.skilllevel);
                    attackInfo.NegAttack.Add(neg);
                }
            }
        }

        return success;
    }

    /**
     * absolate suck blood from attack
     */
    public float TastBlood(float attack, Pet enemy, PetTeam selfTeam, ref Action attackInfo)
    {
        float suck = 0;

        if (this.isAlive)
        {
            Effect effect = null;
            skill negSkill = null;
            if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.RestoreHP, ref effect, ref negSkill))
            {
                // 20% of an attack of 500 heals 100.
                suck = effect.parameter.percent * 0.01f * attack;

                //pvp should nnot over max hp
                this.curHp += MathHelper.MidpointRounding(suck);
                this.checkOverFlow(selfTeam);    

                // attackInfo may be null here; the heal still applies and only the record is
                // skipped.
                if (attackInfo != null)
                {
                    Suck negative = new Suck((int)NEGATIVE_TYPE.SUCK, this.pveIndex, enemy.pveIndex, effect.id, MathHelper.MidpointRounding(suck), this.curHp, negSkill.id, negSkill.skilllevel);
                    attackInfo.NegAttack.Add(negative);
                }
            }
        }

        return suck;
    }

    /**
     * Icey debuff
     */
    public float Icey(float speed)
    {
        // Dead pets return speed unchanged.
        if (this.isAlive)
        {
            foreach (Debuff debuff in this.ownedDebuffArray)
            {
                if (debuff.duration >= 0)
                {
                    Effect effect = debuff.effect;
                    //first get all the speed decreasing , then increasing. 在这里的逻辑是所有减少都只在第一轮生效，所以只把减少的效果放在这了，增加的应该放在debuff()增加速度那边去
                    if (effect != null && effect.operation == (int)EFFECT_OP.Debuff && effect.parameter.ability == 5) //降低速度
                    {
                        // Each live ability-5 debuff multiplies speed: percent -30 turns 100 into
                        // 70, and two such debuffs give 49.
                        speed = (1 + effect.parameter.percent * 0.01f) * speed;
                    }
                }
            }
        }

        return speed;
    }

    /// <summary>
    /// Adds a record per live ability-5 debuff without changing speed.
    /// </summary>
    public void Icey(ref Action attackInfo)
    {
        if (!this.isAlive)
            return;

        foreach (Debuff debuff in ownedDebuffArray)
        {
            if (debuff.duration >= 0)
            {
                Effect effect = debuff.effect;
                //first get all the speed decreasing , then increasing.
                if (effect != null && effect.operation == (int)EFFECT_OP.Debuff && effect.parameter.ability == 5)
                {
                    //冰冻
                    Debuff_SKill_cast debuffCast = new Debuff_SKill_cast((int)SKILLCAST_TYPE.DEBUFF);
                    debuffCast.pve_index = this.pveIndex;
                    debuffCast.trigger_negskill = debuff.negSKill.id;
                    debuffCast.trigger_negEffectId = (int)NEGATIVE_TYPE.ICECE;
                    debuffCast.curRound = debuff.duration;
                    attackInfo.castSkill.Add(debuffCast);
                }
            }
        }
    }

    /**
     * poison debuff
     */
    public float Poison(float hp, ref Action attackInfo)
    {
        // Dead pets return hp unchanged and nothing is recorded.
        if (!this.isAlive)
            return hp;

        foreach (Debuff debuff in ownedDebuffArray)
        {
            if (debuff.duration >= 0)
            {
                Effect effect = debuff.effect;

                if (effect != null && effect.operation == (int)EFFECT_OP.Debuff && effect.parameter.ability == 1)
                {
                    //中毒
                    hp = (1 - effect.parameter.percent * 0.01f) * hp;

                    // After hp is reduced, e.g. 1000 with percent 10 gives 900, the loss is curHp
                    // minus the new value, floored at 0.
                    int hpTemp = curHp - MathHelper.MidpointRounding(hp);
                    hpTemp = hpTemp >= 0 ? hpTemp : 0;

                    // curHp is set from the reduced hp argument, not from the old curHp, and each
                    // further poison debuff compounds on the running hp.
                    curHp = MathHelper.MidpointRounding(hp);
                    checkAlive();

                    Debuff_SKill_cast debuffCast = new Debuff_SKill_cast((int)SKILLCAST_TYPE.DEBUFF);
                    debuffCast.pve_index = this.pveIndex;
                    debuffCast.trigger_negskill = debuff.negSKill.id;
                    debuffCast.trigger_negEffectId = (int)NEGATIVE_TYPE.POISON;
                    debuffCast.curRound = debuff.duration;
                    debuffCast.loseHp = hpTemp;
                    debuffCast.curHp = this.curHp;

                    attackInfo.castSkill.Add(debuffCast);
                }
            }
        }

        return hp;
    }

    /**
     * desease debuff
     */
    public float Desease(float attack, ref Action attackInfo)
    {
        // Dead pets return attack unchanged.
        if (!this.isAlive)
            return attack;

        foreach (Debuff debuff in ownedDebuffArray)
        {
            if (debuff.duration >= 0)
            {
                Effect effect = debuff.effect;
                if (effect != null && effect.operation == (int)EFFECT_OP.Debuff && effect.parameter.ability == 2)
                {
                    //瘟疫
                    attack = (1 + effect.parameter.percent * 0.01f) * attack;
                    // attack was raised per live ability-2 debuff, e.g. 200 with percent 25 gives
                    // 250.
                    Debuff_SKill_cast debuffCast = new Debuff_SKill_cast((int)SKILLCAST_TYPE.DEBUFF);
                    debuffCast.pve_index = this.pveIndex;
                    debuffCast.trigger_negskill = debuff.negSKill.id;
                    debuffCast.trigger_negEffectId = (int)NEGATIVE_TYPE.DESEASE;
                    debuffCast.curRound = debuff.duration;
                    attackInfo.castSkill.Add(debuffCast);
                }
            }
        }

        return attack;
    }

    /// <summary>
    /// Only records live SEAL debuffs; it changes no values.
    /// </summary>
    public void Seal(ref Action attackInfo)
    {
        if (!this.isAlive)
            return;

        foreach (Debuff debuff in this.ownedDebuffArray)
        {
            if ( debuff.duration >= 0)
            {
                Effect effect = debuff.effect;
                if (effect != null && effect.operation == (int)EFFECT_OP.SEAL)
                {
                    //禁咒
                    Debuff_SKill_cast debuffCast = new Debuff_SKill_cast((int)SKILLCAST_TYPE.DEBUFF);
                    debuffCast.pve_index = this.pveIndex;
                    debuffCast.trigger_negskill = debuff.negSKill.id;
                    debuffCast.trigger_negEffectId = (int)NEGATIVE_TYPE.SEAL;
                    debuffCast.curRound = debuff.duration;
                    attackInfo.castSkill.Add(debuffCast);
                }
            }
        }
    }
    /**
     * gain debuff after attack
     */
    public void debuffAttack(Pet enemy, ref Action attackInfo, List<Pet> attackPriority)
    {
        List<Effect> effects = null;
        List<skill> negskills = null;
        PseudoRandom rand = PseudoRandom.getInstance();

        // effects and negskills are paired by position through iSkill.
        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.TwoWay, out effects, out negskills))
        {
            int iSkill = 0;
            foreach (Effect effect in effects)
            {
                // An effect already on the enemy as a debuff is not applied again.
                if (!checkDebuffEfExist(enemy, effect))
                {
                    bool success = rand.happen(effect.probability * 10);
                    if (success)
                    {
                        // When beBeforeAttack is true the debuff lasts one round less, e.g. 3
                        // becomes 2.
                        bool effPriorityBe = this.beBeforeAttack(enemy, attackPriority);

                        skill negskill = negskills[iSkill];
                        Debuff debuff = new Debuff(negskill, effect, effect.parameter.round + (effPriorityBe == true ? -1 : 0));
                        enemy.ownedDebuffArray.Add(debuff);

                        DebuffOrBuff neg = new DebuffOrBuff((int)NEGATIVE_TYPE.DEBUFF, this.pveIndex, enemy.pveIndex, effect, negskill.id, negskill.skilllevel);
                        attackInfo.NegAttack.Add(neg);
                    }
                }

                // Advanced for every effect, skipped or not, so iSkill stays aligned with
                // negskills.
                iSkill++;
            }
        }

        Effect sealEffect = null;
        skill negsealskill = null;
        // The seal debuff gets no priority change and the same no-stacking test.
        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.Sealing, ref sealEffect, ref negsealskill))
        {
            if (!checkDebuffEfExist(enemy, sealEffect))
            {
                bool success = rand.happen(sealEffect.probability * 10);
                if (success)
                {
                    Debuff debuff = new Debuff(negsealskill, sealEffect, sealEffect.parameter.round);
                    enemy.ownedDebuffArray.Add(debuff);

                    DebuffOrBuff neg = new DebuffOrBuff((int)NEGATIVE_TYPE.DEBUFF, this.pveIndex, enemy.pveIndex, sealEffect, negsealskill.id, negsealskill.skilllevel);
                    attackInfo.NegAttack.Add(neg);
                }
            }
        }
    }

    /**
     * critical attack injure 200%
     */
    public float criticalAttack(float attack, ref Action attackInfo)
    {
        List<Effect> effects = null;
        List<skill> negskills = null;

        PseudoRandom rand = PseudoRandom.getInstance();

        // Each effect rolls on its own, and every success multiplies attack again and adds a
        // Critical record.
        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.CriticalMultiple, out effects, out negskills))
        {
            int iSkill = 0;

            foreach (Effect effect in effects)
            {
                bool success = rand.happen(effect.probability * 10);
                if (success)
                {
                    // PvP keeps only 40% of the extra: percent 200 gives (2 - 1) * 0.4 + 1 = 1.4,
                    // so 100 becomes 140.
                    if (TechBattle.beCurBattlePvp)
                    {
                        // pvp damage sum = crit damage / 0.6 + no crit damage / 0.4 （no*0.4=crit*hurt，no damage+crit damage=attack sum）
                        attack = (float)(attack * ((effect.parameter.percent * 0.01f - 1) * 0.4f + 1));
                    }
                    else
                    {
                        // PvE uses the full percent: 200 turns 100 into 200.
                        attack *= effect.parameter.percent * 0.01f;
                    }

                    skill negskill = negskills[iSkill];
                    Critical negative = new Critical((int)NEGATIVE_TYPE.CRITICAL, negskill.id, negskill.skilllevel);
                    attackInfo.NegAttack.Add(negative);
                }

                iSkill++;
            }
        }

        return attack;
    }

    /**
     * reflect damage to self 
     * 
     * description: atttacker is self as well, alert
     */
    public bool reflectDamage(float damage, Pet attacker, ref Action attackInfo)
    {
        bool hasEffect = false;
        EffectController elist = onApplicationLaunched.skillController.effectController;
        Effect effect = null;
        skill negSkill = null;

        // True is returned only when the skill exists and the attacker is alive.
        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.DamageReflected, ref effect, ref negSkill))
        {
            //处于反射状态
            if (attacker.isAlive)
            {
                hasEffect = true;
                // The reflected amount comes from feedBack using the effect percent and the damage
                // taken.
                float hurt = elist.feedBack(effect.parameter.percent, damage);

                attacker.curHp -= MathHelper.MidpointRounding(hurt);
                attacker.checkAlive();

                Reflect negative = new Reflect((int)NEGATIVE_TYPE.REFLECT_NEG, this.pveIndex, attacker.pveIndex, MathHelper.MidpointRounding(hurt), attacker.curHp, effect.id, negSkill.id, negSkill.skilllevel);
                attackInfo.NegAttack.Add(negative);
            }
        }

        return hasEffect;
    }

    /**
     * reduce damage 200 on every damage occurring
     */
    public float reduceDamageAbs(float damage)
    {
        float posiDamageValue = 0;
        List<Effect> effects = null;

        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.DamageReductionAbsolute, out effects))
        {
            // posiDamageValue is overwritten each pass, so only the last effect's cut is used.
            foreach (Effect effect in effects)
            {
                posiDamageValue = damage * effect.parameter.percent * 0.01f;
            }
        }

        // damage 500 with percent 20 loses 100, giving 400; Math.Abs makes a negative percent
        // reduce too, and the result is floored at 0.
        damage -= Math.Abs(posiDamageValue);
        damage = damage < 0 ? 0 : damage;

        return damage;
    }

    /**
     * "冰万蚕" reduce pve mintues damage  hurted from water attribut
     */
    public float reduceDamage(float damage, int property)
    {
        float posiDamageValue = 0;
        List<Effect> effects = null;

        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.ReductionRate, out effects) && effects.Count > 0)
        {
            foreach (Effect effect in effects)
            {
                // Only effects whose type equals the incoming property count, and the last such
                // effect wins.
                if (property == effect.parameter.type)
                    posiDamageValue = damage * effect.parameter.percent * 0.01f;
            }
        }

        damage -= Math.Abs(posiDamageValue);
        damage = damage < 0 ? 0 : damage;

        return damage;
    }

    /**
    * reduce hp recovery on every round (random probability)
    */
    public float RecoveryHpNeg(float hp, ref skill negSkill)
    {
        // Returns the reduction amount, not the reduced HP: hp 200 with percent 25 gives 50;
        // negSkill is filled by ref.
        float reHpNeg = 0;
        Effect effect = null;

        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.RecoveryReduction, ref effect, ref negSkill))
        {
            reHpNeg = hp * effect.parameter.percent * 0.01f;
        }

        return reHpNeg;
    }

    /**
    * make gains on hp recovery every round
    */
    public float RecoveryHpEveryRound(float recovery, ref skill negSkill)
    {
        // Returns only the bonus: recovery 200 with percent 10 gives 20.
        float reHpInc = 0;
        Effect effect = null;

        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.Regenerate, ref effect, ref negSkill))
        {
            reHpInc = recovery * effect.parameter.percent * 0.01f;
        }

        return reHpInc;
    }

    /**
    * make gains on speed implys self dynamic passivie skill 
    */
    public float ImproveSpeed(float speed)
    {
        float dyBWSpeed = speed;
        EffectController elist = onApplicationLaunched.skillController.effectController;
        Effect effect = null;

        // Only the one effect returned by ref is checked, and unlike the methods below there is no
        // type filter.
        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.Dynamic, ref effect) && effect.parameter.ability == (int)ATTR_PROMOT_TYPE.SPEED)
        {
            dyBWSpeed = elist.improveBWH2(effect.parameter.type, dyBWSpeed, effect.parameter.percent, this);//规格化后的速度
        }

        return dyBWSpeed;
    }

    /**
     * make gains on damge implys self dynamic passive skill 
     */
    public float ImproveAttack(float attack)
    {
        float dyBWAttack = attack;
        EffectController elist = onApplicationLaunched.skillController.effectController;
        List<Effect> effects = null;

        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.Dynamic, out effects))
        {
            foreach (Effect effect in effects)
            {
                if (effect.parameter.type == (int)EFFECT_PROMOT_PROPERTYTYPE.ALL || effect.parameter.type == type)
                {
                    if (effect.parameter.ability == (int)ATTR_PROMOT_TYPE.ATTACK)
                    {
                        // Each matching effect works on the running value, so several attack gains
                        // chain.
                        dyBWAttack = elist.improveBWH2(effect.parameter.type, dyBWAttack, effect.parameter.percent, this);
                    }
                } //end if
            } //end foreach
        } // end if

        return dyBWAttack;
    }

    /**
     * make gains on recoveyr implys self dynamic passive skill 
     */
    public float ImproveRecovery(float reco)
    {
        float dyBWReco = reco;
        EffectController elist = onApplicationLaunched.skillController.effectController;
        List<Effect> effects = null;

        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.Dynamic, out effects))
        {
            foreach (Effect effect in effects)
            {
                if (effect.parameter.type == (int)EFFECT_PROMOT_PROPERTYTYPE.ALL || effect.parameter.type == type)
                {
                    if (effect.parameter.ability == (int)ATTR_PROMOT_TYPE.RECO)
                    {
                        // Each call starts from the original reco, so only the last matching
                        // effect's result is kept.
                        dyBWReco = elist.improveBWH2(effect.parameter.type, reco, effect.parameter.percent, this);
                    }//end if
                }// end if
            } // end foreach
        }//end if

        return dyBWReco;
    }

    /**
     * make gains on hp implys self dynamic passive skill 
     */
    public float ImproveHp(float hp)
    {
        float addHp = 0;
        EffectController elist = onApplicationLaunched.skillController.effectController;
        List<Effect> effects = null;

        if (this.findNegativeSkill((int)eNEGSKILLTRIGGLEIO.Improve, out effects))
        {
            foreach (Effect effect in effects)
            {
                if (effect.parameter.type == (int)EFFECT_PROMOT_PROPERTYTYPE.ALL || effect.parameter.type == type)
                {
                    // addHp is overwritten per matching effect, so only the last one's bonus is
                    // added.
                    addHp = elist.improveHp(effect.parameter.type, effect.parameter.percent, hp, this);
                }
            }
        }

        // With no Improve effect, addHp is 0 and hp is returned unchanged.
        return hp + addHp;
    }
}
