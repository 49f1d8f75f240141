/*
 * Runs a pet's battle turn: it picks the skills to cast, applies round-based buffs and debuffs,
 * and records what happened into an Action for playback. doAttackAction is the entry point. It
 * registers the pet as a skill caster, applies status effects, calls caskPositiveSkill to try
 * every positive skill in a fixed order, runs the per-round heals and damage, and then decides on
 * a normal attack. Skills find their effects by matching Effect.operation against the integer
 * codes in BattleSkill and op. They store lasting state as Buff or Debuff entries in
 * ownedBuffArray and ownedDebuffArray. An entry counts as active while its duration is zero or
 * more.
 */
using System;
using System.Collections.Generic;

#region skill

#region pveskill

/// <summary>
/// Integer operation codes compared with Effect.operation. Each cast code is paired with a separate
/// code that is written into the EnemyNormalSkill record sent to the client, for example
/// CastDamageAffect is reported as DamageAffectWhenBeEnemySkill.
/// </summary>
public enum BattleSkill
{
    /// <summary>
    /// Reported as the cast id of HolyDamage in HolyDamageEx.
    /// </summary>
    BWH = 61,
    DamageAffectWhenBeEnemySkill = 65,
    CastDamageAffect = 68,
    DamageAffectWhenBeCastSkill = 75,
    CastDamageAffectOnFriend = 83,

    AttributeChangeWhenBeEnemySkill = 66,
    AttributeChangeWhenBeCastSkill = 69,

    /// <summary>
    /// The first member of each pair is the code that is reported; the second is the operation
    /// looked for on the passive skill and stored on the buff.
    /// </summary>
    RecoverRoundEnemySkill = 67,
    RecoverRoundSkill = 80,

    DamageRoundEnemySkill = 68,
    DamageRoundSkill = 81,
}

public partial class Pet
{
    #region HolyDamage

    /// <summary>
    /// Deals a one-off holy hit when the passive skill has an effect with operation code 66. Damage
    /// is the caster's attack scaled by percent plus a flat percent1. For example, attack 400,
    /// percent 50 and percent1 30 give 400*0.5+30 = 230. Returns whether the effect was found, and
    /// the hit is recorded even when no target is struck.
    /// </summary>
    public bool HolyDamageEx(PetTeam selfTeam, ref Action attackInfo, SufferAtt sufAtt)
    {
        bool result = false;
        skill posiSkill;
        Effect effect;

        // The assignment inside the condition makes result equal the lookup outcome, so the method
        // returns false and does nothing else when no effect matches.
        if (result = beEffectExistInPS(pSkill, 66, out posiSkill, out effect))
        {
            float damage;
            {
                bool bCrit = false;
                // bCrit is a throwaway local, so crit information from processAttack is discarded
                // here.
                damage = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo,
                    ref bCrit) * effect.parameter.percent * 0.01f + effect.parameter.percent1;
            }

            Action tmpAttack = null;

            // The cast record is attached to sufAtt before any hit so that SufferAttack on each
            // target can see which skill caused the damage.
            HolyDamage skillCast = new HolyDamage((int) BattleSkill.BWH);
            skillCast.pveIndex = pveIndex;
            skillCast.trigger_pskill = posiSkill.id;
            sufAtt.enemySkill = skillCast;
            sufAtt.whatSkill = posiSkill;
            // Target 1 means a single chosen pet. Any other value hits every living pet on the
            // team carried by sufAtt whose attribute matches the effect type, or all of them when
            // the type is Property_Type.All.
            if (effect.target == 1)
            {
                List<TempClass> targets;
                int attTargetIndex = -1;
                // The selector receives the parameter type as a Property_Type filter and may
                // return an empty list, which the Count check below handles.
                BattleUtility.selectDamageTargetForNoPVE(this, damage, out targets, sufAtt.selfTeam.team, ref attTargetIndex, true
                    , (Property_Type) effect.parameter.type);
                if (targets.Count > 0)
                {
                    Pet target = targets[0].pet;
                    if (target != null && target.isAlive)
                    {
                        target.SufferAttack(this, damage, sufAtt.selfTeam, sufAtt.param, ref tmpAttack, sufAtt);
                    }
                }
            }
            else
            {
                // All hits share tmpAttack, which starts as null, so per-target attack details go
                // into that scratch variable rather than into attackInfo.
                foreach (var pet in sufAtt.selfTeam.team)
                {
                    if (pet != null && pet.isAlive)
                    {
                        if (effect.parameter.type == (int) Property_Type.All
                            || pet.attribute == effect.parameter.type)
                        {
                            pet.SufferAttack(this, damage, sufAtt.selfTeam, sufAtt.param, ref tmpAttack, sufAtt);
                        }
                    }
                }
            }

            // The cast is appended after all hits, so it follows any entries that SufferAttack
            // added.
            attackInfo.castSkill.Add(skillCast);
        }

        return result;
    }

    #endregion

    #region BattleSkill.DamageAffect

    /// <summary>
    /// Tries two damage-modifier skills in turn. CastDamageAffect becomes a Buff and
    /// CastDamageAffectOnFriend becomes a Debuff, each lasting parameter.round rounds. Returns true
    /// if either skill was present on the passive skill.
    /// </summary>
    public bool castDamageAffectSkill(PetTeam selfTeam, ref Action attackInfo)
    {
        // The three arrays are parallel and indexed by j: the operation to look for, the code
        // reported to the client, and whether the result is stored as a buff or a debuff.
        int[] skillOpArr = new int[]
        {
            (int) BattleSkill.CastDamageAffect,
            (int) BattleSkill.CastDamageAffectOnFriend,
        };
        int[] skillNegOpArr = new int[]
        {
            (int) BattleSkill.DamageAffectWhenBeEnemySkill,
            (int) BattleSkill.DamageAffectWhenBeCastSkill,
        };
        bool[] skillBufOpArr = new bool[]
        {
            true,
            false,
        };

        bool bCastDamageAffects = false;
        for (int j = 0; j < skillOpArr.Length; j++)
        {
            int targetBuffOp = skillOpArr[j];
            int convertedNegOp = skillNegOpArr[j];
            bool isBuff = skillBufOpArr[j];

            skill skill;
            Effect effect;
            // Each operation is checked on its own, so a passive skill holding both effects casts
            // both, in array order.
            if (beEffectExistInPS(pSkill, targetBuffOp, out skill, out effect))
            {
                EnemyNormalSkill skillCast = new EnemyNormalSkill(convertedNegOp);
                skillCast.pveindex = pveIndex;
                skillCast.duration = effect.parameter.round;
                skillCast.trigger_skilL_Id = skill.id;

                foreach (var pet in selfTeam.team)
                {
                    if (pet != null && pet.isAlive)
                    {
                        // Target 2 affects every living teammate and target 0 affects only this
                        // pet. Any other value affects nobody, yet the cast is still recorded and
                        // counted as a success.
                        if (effect.target == 2 || (effect.target == 0 && pet.pveIndex == pveIndex))
                        {
                            // Existing entries with the same operation are removed first, so
                            // recasting refreshes the modifier instead of stacking a second copy.
                            pet.removeBufOrDeBufWithEffectOp(targetBuffOp, isBuff);
                            if (isBuff)
                            {
                                Buff debuff = new Buff(skill, effect, effect.parameter.round);
                                pet.ownedBuffArray.Add(debuff);
                            }
                            else
                            {
                                Debuff debuff = new Debuff(skill, effect, effect.parameter.round);
                                pet.ownedDebuffArray.Add(debuff);
                            }

                            skillCast.affect_Pet.Add(pet.pveIndex);
                        }
                    }
                }

                attackInfo.castSkill.Add(skillCast);
                bCastDamageAffects = true;
            }
        }

        return bCastDamageAffects;
    }

    /// <summary>
    /// Applies any active damage modifiers to incoming damage by passing a signed percentage to
    /// EffectController.vulnerable. The CastDamageAffect buff uses -|percent| and the
    /// CastDamageAffectOnFriend debuff uses +|percent|. When both exist, the second call receives
    /// the output of the first.
    /// </summary>
    public float dealDamageInDamageAffect(float damage)
    {
        int[] skillOpArr = new int[]
        {
            (int) BattleSkill.CastDamageAffect,
            (int) BattleSkill.CastDamageAffectOnFriend,
        };
        // The sign is forced by Math.Abs below, so the effect's own sign for percent has no
        // influence.
        int[] skillSymArr = new int[]
        {
            -1,
            1,
        };
        bool[] skillBufOpArr = new bool[]
        {
            true,
            false,
        };

        for (int j = 0; j < skillOpArr.Length; j++)
        {
            int targetBuffOp = skillOpArr[j];
            bool isBuff = skillBufOpArr[j];

            // getEffectWithOp scans in reverse without breaking, so when several active entries
            // share the operation, the lowest-index one is used.
            Effect effect = getEffectWithOp(targetBuffOp, isBuff);
            if (effect != null)
            {
                EffectController effCtrl = onApplicationLaunched.skillController.effectController;
                int sym = skillSymArr[j];
                damage = effCtrl.vulnerable(sym*Math.Abs(effect.parameter.percent), damage);
            }
        }

        return damage;
    }

    #endregion

    #region BattleSkill.AttributeChangeWhenBeCastSkill

    /// <summary>
    /// Gives this pet or all living teammates a buff that changes damage by the attacker's
    /// attribute, lasting parameter.round rounds. Targeting follows castDamageAffectSkill: target 2
    /// means the whole team and target 0 means only the caster.
    /// </summary>
    public bool castAttributeChangeSkill(PetTeam selfTeam, ref Action attackInfo)
    {
        skill skill;
        Effect effect;

        if (beEffectExistInPS(pSkill, (int) BattleSkill.AttributeChangeWhenBeCastSkill, out skill, out effect))
        {
            // The buff is stored under AttributeChangeWhenBeCastSkill, while the client record
            // uses AttributeChangeWhenBeEnemySkill.
            EnemyNormalSkill skillCast = new EnemyNormalSkill((int) BattleSkill.AttributeChangeWhenBeEnemySkill);
            skillCast.pveindex = pveIndex;
            skillCast.duration = effect.parameter.round;
            skillCast.trigger_skilL_Id = skill.id;

            foreach (var pet in selfTeam.team)
            {
                if (pet != null && pet.isAlive)
                {
                    if (effect.target == 2 || (effect.target == 0 && pet.pveIndex == pveIndex))
                    {
                        // Removing before adding keeps at most one attribute-change buff per pet.
                        pet.removeBufOrDeBufWithEffectOp((int) BattleSkill.AttributeChangeWhenBeCastSkill, true);

                        Buff debuff = new Buff(skill, effect, effect.parameter.round);
                        pet.ownedBuffArray.Add(debuff);
                        skillCast.affect_Pet.Add(pet.pveIndex);
                    }
                }
            }

            attackInfo.castSkill.Add(skillCast);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scales incoming damage by the first active attribute-change buff. An attribute in
    /// pearlfromArr lowers damage by |percent|%, and one in pearltoArr raises it by |percent1|%.
    /// With percent 20 and percent1 30 and the attribute in both lists, 100 becomes 100*0.8*1.3 =
    /// 104. The damage is returned unchanged when no such buff is active.
    /// </summary>
    public float processDamageWhenAttributeChgSkill(int attribute, float damage)
    {
        foreach (var debuff in ownedBuffArray)
        {
            // The loop walks ownedBuffArray; the name debuff is only a local name.
            if (debuff.duration >= 0)
            {
                Effect effect = debuff.effect;
                if (effect != null)
                {
                    {
                        if (effect.operation == (int) BattleSkill.AttributeChangeWhenBeCastSkill)
                        {
                            if (GameUtils.inArray(attribute, effect.parameter.pearlfromArr))
                            {
                                damage *= (1 - Math.Abs(effect.parameter.percent*0.01f));
                            }
                            if (GameUtils.inArray(attribute, effect.parameter.pearltoArr))
                            {
                                damage *= (1 + Math.Abs(effect.parameter.percent1*0.01f));
                            }

                            // The break stops after the first active buff with this operation, so
                            // later ones are ignored even if the first left the damage unchanged.
                            break;
                        }
                    }
                }
            }
        }

        return damage;
    }

    #endregion

    #region BattleSkill.RecoverRoundSkill

    /// <summary>
    /// Gives a heal-over-time buff to this pet or the whole living team. The heal amount is fixed
    /// when the skill is cast and stored in the EnemyRecRoundBuff. doRecoverHpRound pays it out
    /// later, once per round.
    /// </summary>
    public bool castRecoverHpRound(PetTeam selfTeam, ref Action attackInfo)
    {
        skill skill;
        Effect effect;

        if (beEffectExistInPS(pSkill, (int) BattleSkill.RecoverRoundSkill, out skill, out effect))
        {
            EnemyNormalSkill skillCast = new EnemyNormalSkill((int) BattleSkill.RecoverRoundEnemySkill);
            skillCast.pveindex = pveIndex;
            skillCast.trigger_skilL_Id = skill.id;
            skillCast.duration = effect.parameter.round;

            //每回合自身恢复血量的N%
            bool bCritAtt = false;
            // The caster's attack is computed once, using the count of living teammates, and is
            // shared by every target when type is 2.
            float selfDamage = processAttack(selfTeam, this, BattleUtility.getSelfAliveCount(selfTeam), ref attackInfo
                , ref bCritAtt);
            float rec = 0;

            // rec is declared outside the loop. A parameter type other than 0, 1 or 2 leaves it at
            // its previous value, which is 0 for the first pet.
            foreach (var pet in selfTeam.team)
            {
                if (pet != null && pet.isAlive)
                {
                    if (effect.target == 2 || (effect.target == 0 && pet.pveIndex == pveIndex))
                    {
                        {
                            // Type 0 is a flat amount, type 2 is a percent of the caster's attack,
                            // and type 1 is a percent of the target's own processed HP. For
                            // example, type 1 with ability 10 and HP 2000 gives 200.
                            if (effect.parameter.type == 0)
                            {
                                rec = effect.parameter.ability;
                            }
                            else if (effect.parameter.type == 2)
                            {
                                rec = selfDamage*effect.parameter.ability*0.01f;
                            }
                            else if (effect.parameter.type == 1)
                            {
                                rec = pet.processHp(selfTeam, pet)*effect.parameter.ability*0.01f;
                            }
                        }

                        pet.removeBufOrDeBufWithEffectOp((int) BattleSkill.RecoverRoundSkill, true);
                        // The (int) cast truncates, so 199.9 is stored as 199.
                        EnemyRecRoundBuff debuff = new EnemyRecRoundBuff(skill, effect, effect.parameter.round, (int)rec);
                        pet.ownedBuffArray.Add(debuff);
                        skillCast.affect_Pet.Add(pet.pveIndex);
                    }
                }
            }

            attackInfo.castSkill.Add(skillCast);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 恢复回合、线段
    /// </summary>
    public bool doRecoverHpRound(PetTeam selfTeam, ref Action attackInfo)
    {
        // Pays out one heal-over-time: the first active RecoverRoundSkill buff raises curHp, caps
        // it through checkOverFlow, and appends a Recover_Skill_Cast to attackInfo.HpHOT.
        // doAttackAction calls this before addHp, which then folds the HpHOT amounts into the
        // reported recovery totals.
        foreach (var buff in ownedBuffArray)
        {
            if (buff.duration >= 0 && buff.effect.operation == (int) BattleSkill.RecoverRoundSkill)
            {
                // A buff with the right operation that is not an EnemyRecRoundBuff is wrapped in a
                // new one, using arg1 as the heal amount.
                EnemyRecRoundBuff bf = buff as EnemyRecRoundBuff;
                if (bf == null)
                {
                    bf = new EnemyRecRoundBuff(buff.skill, buff.effect, buff.duration, buff.arg1);
                }

                if (bf != null)
                {
                    int rec = bf.rec;

                    curHp += MathHelper.MidpointRounding(rec);
                    checkOverFlow(selfTeam);

                    Recover_Skill_Cast skillCast = new Recover_Skill_Cast(1);
                    skillCast.casterIndex = pveIndex;
                    skillCast.trigger_pskill = bf.skill.id;
                    EveryRound_Recover everyRoundRecover = new EveryRound_Recover(pveIndex, rec, curHp);
                    skillCast.recover = everyRoundRecover;

                    attackInfo.HpHOT.Add(skillCast);
                    // Returns on the first matching buff, so several recovery buffs on one pet
                    // still give only one heal per call.
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region op.DamageRoundSkill

    /// <summary>
    /// Places a damage-over-time debuff on pets chosen by getTargetsByCnt from the team carried by
    /// sufAtt; caskPositiveSkill builds that SufferAtt from enemyTeam. The damage per tick is fixed
    /// at cast time. For example, attack 500, percent 40 and percent1 20 give 220 per round.
    /// </summary>
    public bool castScorpionRound(PetTeam selfTeam, int aimIndex, ref Action attackInfo, SufferAtt sufAtt)
    {
        skill skill;
        Effect effect;

        if (beEffectExistInPS(pSkill, (int) BattleSkill.DamageRoundSkill, out skill, out effect))
        {
            EnemyNormalSkill skillCast = new EnemyNormalSkill((int) BattleSkill.DamageRoundEnemySkill);
            skillCast.pveindex = pveIndex;
            skillCast.trigger_skilL_Id = skill.id;
            skillCast.duration = effect.parameter.round;

            bool bCritAtt = false;
            // Attack uses the caster team's dead count, the same input as HolyDamageEx.
            float dmg = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo
                , ref bCritAtt) * effect.parameter.percent * 0.01f + effect.parameter.percent1;

            List<Pet> aims = getTargetsByCnt(sufAtt.selfTeam.team, -1, effect.parameter.pearlfrom
                , effect.parameter.ability, (int) BattleSkill.DamageRoundSkill, false);
            foreach (var target in aims)
            {
                // The old debuff of the same operation is removed, so a new cast replaces the
                // stored damage instead of adding to it.
                target.removeBufOrDeBufWithEffectOp((int) BattleSkill.DamageRoundSkill, false);
                EnemyScrpionRoundBuff debuff = new EnemyScrpionRoundBuff(skill, effect, effect.parameter.round
                    , MathHelper.MidpointRounding(dmg));
                target.ownedDebuffArray.Add(debuff);
                skillCast.affect_Pet.Add(target.pveIndex);
            }

            attackInfo.castSkill.Add(skillCast);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Applies every active DamageRoundSkill debuff on this pet. Unlike doRecoverHpRound, it does
    /// not stop at the first match. Each tick goes through the shield and protect reductions before
    /// being subtracted from HP, and each is recorded as a Debuff_SKill_cast.
    /// </summary>
    public bool doScorpionRound(PetTeam selfTeam, ref Action attackInfo)
    {
        bool result = false;
        // The body only changes curHp and appends to attackInfo, not ownedDebuffArray, so
        // iterating with foreach is sound.
        foreach (var debuff in ownedDebuffArray)
        {
            if (debuff.duration >= 0 && debuff.effect.operation == (int) BattleSkill.DamageRoundSkill)
            {
                EnemyScrpionRoundBuff bf = debuff as EnemyScrpionRoundBuff;
                if (bf == null)
                {
                    bf = new EnemyScrpionRoundBuff(debuff.negSKill, debuff.effect, debuff.duration, debuff.arg1);
                }

                if (bf != null)
                {
                    // scrpionV is the rounded damage fixed in castScorpionRound.
                    float damage = bf.scrpionV;

                    // The shield reduction runs before the god-farm protection, so the protection
                    // sees damage that the shield has already reduced.
                    damage = reduceDamageByShield(damage);
                    damage = doGodFarmProtect(damage);
                    curHp -= MathHelper.MidpointRounding(damage);
                    checkOverFlow(selfTeam);
                    // checkAlive follows the HP change, so a tick that drops HP to zero or below
                    // is reflected before the next debuff is processed.
                    checkAlive();

                    Debuff_SKill_cast skillCast = new Debuff_SKill_cast(3);
                    skillCast.pve_index = pveIndex;

                    skillCast.trigger_negskill = bf.negSKill.id;
                    skillCast.trigger_negEffectId = 0;

                    // curRound reports the debuff's remaining duration as it is at this point.
                    skillCast.curRound = bf.duration;
                    skillCast.loseHp = MathHelper.MidpointRounding(damage);
                    skillCast.curHp = curHp;

                    attackInfo.castSkill.Add(skillCast);
                    result = true;
                }
            }
        }

        return result;
    }

    #endregion
}

#endregion

#endregion

public partial class Pet : PetBasicData, ICloneable, IComparable<Pet>
{
    /// <summary>
    /// Compares the positions of both pets in the attack priority list; a lower index means this
    /// pet acts first.
    /// </summary>
    public bool beBeforeAttack(Pet target, List<Pet> attackPriority)
    {
        int selfPos = findPosInAttackPriority(pveIndex, attackPriority);
        int targetPos = findPosInAttackPriority(target.pveIndex, attackPriority);
        return selfPos < targetPos;
    }

    /// <summary>
    /// Property_Type.All matches any pet; otherwise the property must equal this pet's attribute.
    /// </summary>
    public bool beAttriValid(Property_Type property)
    {
        return property == Property_Type.All || (int) property == attribute;
    }

    /// <summary>
    /// Looks through the effects of the passive skill for the first whose operation equals op. When
    /// nothing matches, effect may still hold the last effect looked up, so callers should read it
    /// only when the method returns true.
    /// </summary>
    public bool beEffectExistInPS(PassiveSkillInfo ps, int op, out skill posiSkill, out Effect effect)
    {
        bool exist = false;
        // posiSkill is set whenever the skill resolves, even if no effect matches.
        posiSkill = onApplicationLaunched.skillController.getSkill(ps);
        effect = null;
        if (posiSkill != null && posiSkill.effect != null)
        {
            EffectController effCtrl = onApplicationLaunched.skillController.effectController;
            foreach (int effectId in posiSkill.effect)
            {
                effect = effCtrl.getEffect(effectId);
                if (effect != null && effect.operation == op)
                {
                    exist = true;
                    break;
                }
            }
        }

        return exist;
    }

    /// <summary>
    /// Returns true if this pet is the team leader or the aim pet while the aim pet is friendly.
    /// beLeader becomes true for the leader but is set back to false when the pet is also the
    /// friendly aim. It is left unchanged when neither applies.
    /// </summary>
    private bool isLeaderOrAimFri(PetTeam selfTeam, ref bool beLeader)
    {
        bool result = false;
        Pet leader = selfTeam.getLeader();
        if (leader != null && ReferenceEquals(this, leader))
        {
            result = true;
            beLeader = true;
        }

        Pet aimPet = selfTeam.getAimPet();
        bool aimIsFriend = selfTeam.beAimPetIsFriend();
        if (aimPet != null)
        {
            if (aimIsFriend && ReferenceEquals(this, aimPet))
            {
                result = true;
                beLeader = false;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the newest active buff with the given operation, because it scans from the end and
    /// stops at the first match; returns null when there is none.
    /// </summary>
    public Buff getBuffWithOp(int op)
    {
        Buff result = null;
        for (int i = ownedBuffArray.Count - 1; i >= 0; i--)
        {
            Buff buff = ownedBuffArray[i];
            if (buff.effect.operation == op && buff.duration >= 0)
            {
                result = buff;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the effect of an active buff, or of a debuff when beBuf is false. The reverse scan
    /// has no break, so the entry nearest the start of the list wins.
    /// </summary>
    public Effect getEffectWithOp(int op, bool beBuf = true)
    {
        Effect result = null;
        if (beBuf)
        {
            for (int i = ownedBuffArray.Count - 1; i >= 0; i--)
            {
                Buff buff = ownedBuffArray[i];
                if (buff.effect.operation == op && buff.duration >= 0)
                {
                    result = buff.effect;
                }
            }
        }
        else
        {
            for (int i = ownedDebuffArray.Count - 1; i >= 0; i--)
            {
                Debuff debuff = ownedDebuffArray[i];
                if (debuff.effect.operation == op && debuff.duration >= 0)
                {
                    result = debuff.effect;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Reports whether an active entry with the operation exists, and its duration. It takes the
    /// newest match, and the duration is left at -1 when there is no match.
    /// </summary>
    public bool beExistBufOrDeBufWithEffectOp(int op, out int duration, bool beBuf = true)
    {
        duration = -1;
        if (beBuf)
        {
            for (int i = ownedBuffArray.Count - 1; i >= 0; i--)
            {
                Buff buff = ownedBuffArray[i];
                if (buff.effect.operation == op && buff.duration >= 0)
                {
                    duration = buff.duration;
                    return true;
                }
            }
        }
        else
        {
            for (int i = ownedDebuffArray.Count - 1; i >= 0; i--)
            {
                Debuff debuff = ownedDebuffArray[i];
                if (debuff.effect.operation == op && debuff.duration >= 0)
                {
                    duration = debuff.duration;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Removes every entry with the operation, whether or not it has expired. Going back to front
    /// lets RemoveAt run without skipping the element that shifts into the freed index.
    /// </summary>
    private void removeBufOrDeBufWithEffectOp(int op, bool beBuf = true)
    {
        if (beBuf)
        {
            for (int i = ownedBuffArray.Count - 1; i >= 0; i--)
            {
                Buff buff = ownedBuffArray[i];
                if (buff.effect.operation == op)
                {
                    ownedBuffArray.RemoveAt(i);
                }
            }
        }
        else
        {
            for (int i = ownedDebuffArray.Count - 1; i >= 0; i--)
            {
                Debuff debuff = ownedDebuffArray[i];
                if (debuff.effect.operation == op)
                {
                    ownedDebuffArray.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Casts taunt from the passive skill: it records a Taunts_Skill_Cast, gives this pet a taunt
    /// Buff lasting parameter.round rounds, and strips BeTauntSkill buffs from every other living
    /// teammate. A dead pet or a missing skill returns false.
    /// </summary>
    public bool castTauntsSkill(PetTeam selfTeam, ref Action attackInfo)
    {
        if (!isAlive)
        {
            return false;
        }
        SkillController skillCtrl = onApplicationLaunched.skillController;
        EffectController effCtrl = skillCtrl.effectController;
        skill skill = skillCtrl.getSkill(pSkill);
        Effect effect = null;
        if (skill != null)
        {
            // findSkill fills effect only when it finds a taunt effect, so effect is read only
            // inside the caughtTaunt branch.
            bool caughtTaunt = findSkill(skill, (int) op.TauntSkill, ref effect);

            if (caughtTaunt)
            {
                Taunts_Skill_Cast skillStruct = new Taunts_Skill_Cast(4);
                // The trigger id is taken from pSkill rather than from the resolved skill object.
                skillStruct.trigger_skill_Id = pSkill.id;
                skillStruct.duration = effect.parameter.round;
                skillStruct.pveindex = pveIndex;

                attackInfo.castSkill.Add(skillStruct);

                Buff buff = new Buff(skill, effect, effect.parameter.round);
                // Unlike most casts in this class, any existing taunt buff on this pet is not
                // removed first.
                ownedBuffArray.Add(buff);

                foreach (var pet in selfTeam.team)
                {
                    if (pet != null && pet.isAlive && pet.pveIndex != pveIndex)
                    {
                        pet.removeBufOrDeBufWithEffectOp((int) op.BeTauntSkill, true);
                    }
                }
            }

            return caughtTaunt;
        }

        return false;
    }

    /// <summary>
    /// An active stun, seal, polymorph, ice or disable debuff blocks passive skills; debuffs with a
    /// negative duration are ignored.
    /// </summary>
    public bool canCastPassiveSkill()
    {
        foreach (var debuff in ownedDebuffArray)
        {
            if (debuff.duration >= 0)
            {
                Effect effect = debuff.effect;
                if (effect != null)
                {
                    if (effect.operation == (int) op.StunOp
                        || effect.operation == (int) op.SealSkill
                        || effect.operation == (int) op.Polymorph
                        || effect.operation == (int) op.IcePiece
                        || effect.operation == (int) op.DisableSkill)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The combo speed bonus is applied only when param is given. curSpeed stores the rounded
    /// value, while the caller gets the unrounded float.
    /// </summary>
    public float updateSpeed(PetTeam selfTeam, AttackParameter param)
    {
        bool isHold = false;
        float speed = processSpeed(selfTeam, this, ref isHold);
        if (param != null)
        {
            speed = GiftBattle.improveSpeedByCombo(speed, param, selfTeam);
        }

        curSpeed = MathHelper.MidpointRounding(speed);
        return speed;
    }

    /// <summary>
    /// totalHp is recomputed from processHp and rounded.
    /// </summary>
    private void updateTotalHp(PetTeam selfTeam)
    {
        totalHp = MathHelper.MidpointRounding(processHp(selfTeam, this));
    }

    /// <summary>
    /// The HP is rounded before it is added, and checkOverFlow then caps the result.
    /// </summary>
    public void increaseHp(PetTeam selfTeam, float hpAdd)
    {
        curHp += MathHelper.MidpointRounding(hpAdd);
        checkOverFlow(selfTeam);
    }

    /// <summary>
    /// 判断是否是 controled by AI?
    /// </summary>
    public bool beSkillCtrlByAI()
    {
        // Only PVP battles count. There, enemy pets are always AI-controlled, and own pets are
        // AI-controlled during auto battle.
        return TechBattle.beCurBattlePvp && (bePetEnemy || TechBattle.beAutoBattlePvp);
    }

    /// <summary>
    /// Tries every positive skill in a fixed order and returns true if any of them cast. Each
    /// attempt appends to attackInfo in the order of the calls, so reordering the calls changes the
    /// playback order. shouldNormalAttack tells doAttackAction whether a normal attack should
    /// follow.
    /// </summary>
    public bool caskPositiveSkill(PetTeam selfTeam, PetTeam enemyTeam, AttackParameter eparam, CastSkillParameter selfPaCast,
        int curTarget, List<Pet> attackPriority, ref Action attackInfo
        , int castTauntPveIndex, out bool shouldNormalAttack
        , bool bePvpBattle)
    {
        // Defaults to true; only the enemy PVE block below clears it.
        shouldNormalAttack = true;

        {
            //技能攻击目标
            int attTargetIndex;
            int curTargetBakup = curTarget;
            attTargetIndex = curTargetBakup;
            Pet tauntPet = null;
            float maxDmg = 0;
            float minHp = 0;
            // A taunting enemy found by selectTanutTarget overrides curTarget for most skills.
            // curTargetBakup keeps the original target for polymorph and stun selection.
            if (BattleUtility.selectTanutTarget(this, processAttack(), ref tauntPet, enemyTeam.team, ref maxDmg,
                    ref minHp))
            {
                attTargetIndex = tauntPet.pveIndex;
            }

            bool bAtLeastCastSkillOnce = false;
            // Nothing is cast, and false is returned, unless the pet is alive, selfPaCast exists,
            // checkIfInTurn accepts this pet and the passive skill resolves.
            if (isAlive)
            {
                if (selfPaCast != null)
                {
                    SufferAtt sufAtt = new SufferAtt(enemyTeam, eparam, (int) AttackType.E_Skill);
                    bool isTakeAction = selfPaCast.checkIfInTurn(this);
                    if (isTakeAction)
                    {
                        skill skill = onApplicationLaunched.skillController.getSkill(pSkill);
                        if (skill != null)
                        {
                            // The float-returning helpers count as cast when they return a
                            // positive value; the bool helpers count when they return true.
                            float breath = BreathSkill(this, selfTeam, enemyTeam.team, BattleUtility.getSelfDeadCount(selfTeam)
                                , attTargetIndex, ref attackInfo, sufAtt);
                            bAtLeastCastSkillOnce = breath > 0 ? true : bAtLeastCastSkillOnce;

                            breath = betterBreath(this, selfTeam, enemyTeam.team, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, sufAtt);
                            bAtLeastCastSkillOnce = breath > 0 ? true : bAtLeastCastSkillOnce;
                                
                            float addHp = recoverHp(this, selfTeam, ref attackInfo);
                            bAtLeastCastSkillOnce = addHp > 0 ? true : bAtLeastCastSkillOnce;

                            addHp = DreamForTurns(selfTeam, attackPriority, ref attackInfo);
                            bAtLeastCastSkillOnce = addHp > 0 ? true : bAtLeastCastSkillOnce;

                            addHp = recoverHpByLimit(this, selfTeam, ref attackInfo);
                            bAtLeastCastSkillOnce = addHp > 0 ? true : bAtLeastCastSkillOnce;

                            bool skillCast =
                                makeProtectionShield(this, selfTeam, ref attackInfo);
                            bAtLeastCastSkillOnce = skillCast ? true : bAtLeastCastSkillOnce;

                            skillCast = Weaken(attTargetIndex, enemyTeam.team, attackPriority,
                                ref attackInfo);
                            bAtLeastCastSkillOnce = skillCast ? true : bAtLeastCastSkillOnce;

                            skillCast = violent_rage(ref attackInfo);
                            bAtLeastCastSkillOnce = skillCast ? true : bAtLeastCastSkillOnce;

                            skillCast = focoEnergia(ref attackInfo);
                            bAtLeastCastSkillOnce = skillCast ? true : bAtLeastCastSkillOnce;

                            bAtLeastCastSkillOnce =
                                enHanceBWH(selfTeam, attackPriority, ref attackInfo) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce = IcePieceAttack(selfTeam,attackPriority,ref attackInfo) ? true : bAtLeastCastSkillOnce;

                            bAtLeastCastSkillOnce =
                                doAttackCombo(selfTeam, enemyTeam.team, attTargetIndex, ref attackInfo, sufAtt) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce =
                                doFireFrameAttack(enemyTeam.team, attTargetIndex, attackPriority, ref attackInfo, sufAtt) ? true : bAtLeastCastSkillOnce;

                            bAtLeastCastSkillOnce = doMercyHeartOnTeam(selfTeam, ref attackInfo) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce = doGodFarmShield(selfTeam, ref attackInfo) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce = empireDefend(ref attackInfo) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce = aboRoar(ref attackInfo) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce = changeEnemyBWH(enemyTeam.team, attackPriority, ref attackInfo) ? true : bAtLeastCastSkillOnce;

                            bAtLeastCastSkillOnce =
                                doDamageAndRecovery(attTargetIndex, enemyTeam.team, selfTeam, ref attackInfo) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce =
                                doDamageAndRecoveryEx(attTargetIndex, enemyTeam.team, selfTeam, ref attackInfo) ? true : bAtLeastCastSkillOnce;

                            bAtLeastCastSkillOnce = wishSbEvil(attTargetIndex, attackPriority, enemyTeam.team, selfTeam, ref attackInfo, sufAtt) ? true : bAtLeastCastSkillOnce;
                            bAtLeastCastSkillOnce = breathReduceDefend(selfTeam, attackPriority, enemyTeam.team, ref attackInfo
                                , sufAtt) ? true : bAtLeastCastSkillOnce;
                                
                            {
                                // changeBWHSkill takes attTargetIndex by ref, so it can change the
                                // target index seen by every later skill that reads it.
                                bAtLeastCastSkillOnce |= changeBWHSkill(selfTeam, enemyTeam, ref attTargetIndex, ref attackInfo);
                            }

                            // Polymorph aims at the original target, not the taunt-adjusted one.
                            skillCast =
                                polymorph(curTargetBakup, enemyTeam, attackPriority, ref attackInfo);
                            bAtLeastCastSkillOnce = skillCast ? true : bAtLeastCastSkillOnce;

                            Pet stunTarget = null;
                            // In PVE the stun target comes from selectDamageTarget. In PVP it is
                            // the first result of the auto-skill selector, and stays null when
                            // that list is empty.
                            if (!TechBattle.beCurBattlePvp)
                            {
                                float damge1 = 0;
                                float rate1 = 0;
                                BattleUtility.selectDamageTarget(this, getAttack()*1f, ref stunTarget, enemyTeam.team,
                                    ref curTargetBakup, ref damge1, ref rate1, Property_Type.All);
                            }
                            else
                            {
                                List<Pet> targets;
                                BattleUtility.selectDamageTargetForPVPAutoSkill(this, getAttack()*1f, out targets, enemyTeam,
                                    curTargetBakup, 1);
                                if (targets.Count > 0)
                                {
                                    stunTarget = targets[0];
                                }
                            }
                            bAtLeastCastSkillOnce =StunTarget(stunTarget, selfTeam, attackPriority,
                                BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, sufAtt) ? true : bAtLeastCastSkillOnce;

                            // doAttackAction passes -1 here, so taunt is cast from this path only
                            // when the pet's pveIndex is -1.
                            if (pveIndex == castTauntPveIndex)
                            {
                                bAtLeastCastSkillOnce |= castTauntsSkill(selfTeam, ref attackInfo);
                            }

                            bAtLeastCastSkillOnce |= dealPearlSkillInPvp(selfTeam, ref attackInfo);

                            // The block below runs only for enemy pets outside PVP, and always
                            // ends with shouldNormalAttack false, whatever was cast.
                            if (bePetEnemy
                                && !bePvpBattle
                                )
                            {
                                bAtLeastCastSkillOnce |= castWeakenSkill(enemyTeam.team, ref attackInfo);
                                bAtLeastCastSkillOnce |= castPearlChgSkill(ref attackInfo);
                                bAtLeastCastSkillOnce |= castPearlArrChgSkill(ref attackInfo);

                                bAtLeastCastSkillOnce |= castRecoverHp(selfTeam, ref attackInfo);
                                bAtLeastCastSkillOnce |= castAngrySkill(selfTeam, ref attackInfo);
                                bAtLeastCastSkillOnce |= castRageSkill(selfTeam, ref attackInfo);
                                bAtLeastCastSkillOnce |= castCrazySkill(selfTeam, ref attackInfo);

                                // || short-circuits, so only the first of bang, stun, daze and
                                // combo that succeeds is cast this turn.
                                if (castBangAttackSkill(selfTeam, attTargetIndex, ref attackInfo, sufAtt)
                                    || castStunSkill(selfTeam, ref attackInfo, sufAtt)
                                    || castDazeSkill(ref attackInfo)
                                    || castComboAttackSkill(selfTeam, attTargetIndex, ref attackInfo, sufAtt))

                                {
                                    shouldNormalAttack = false;
                                    bAtLeastCastSkillOnce = true;
                                }

                                bAtLeastCastSkillOnce |=
                                    castBreatheSkill(selfTeam, attTargetIndex, ref attackInfo, sufAtt);
                                bAtLeastCastSkillOnce |= castReliveSkill(selfTeam, ref attackInfo);
                                bAtLeastCastSkillOnce |= castDisableSkill(enemyTeam, ref attackInfo);

                                bAtLeastCastSkillOnce |= HolyDamageEx(selfTeam, ref attackInfo, sufAtt);

                                //伤害反伤
                                bAtLeastCastSkillOnce |= castDamageAffectSkill(selfTeam, ref attackInfo);
                                bAtLeastCastSkillOnce |= castAttributeChangeSkill(selfTeam, ref attackInfo);
                                bAtLeastCastSkillOnce |= castRecoverHpRound(selfTeam, ref attackInfo);
                                bAtLeastCastSkillOnce |= castScorpionRound(selfTeam, attTargetIndex, ref attackInfo
                                    , sufAtt);

                                shouldNormalAttack = false;
                            }
                        }
                    }
                }
            }

            // The result only reports whether something was cast; skill outcomes are carried in
            // attackInfo.
            return bAtLeastCastSkillOnce;
        }
    }

    /// <summary>
    /// Returns the combo heal amount, which is the first Combo_Cure combo's multiplier times the
    /// team's improved average recovery. For example, 2 × 150 gives 300. It returns -1 when there
    /// are no combos or no cure combo.
    /// </summary>
    public float recoverHp(PetTeam selfTeam, AttackParameter param)
    {
        float addHp = -1;
        if (param.combos == null)
        {
            BanTools.LogError("combos Error!!!");
            return addHp;
        }

        foreach (var combo1 in param.combos)
        {
            if (combo1 != null && combo1.type == ComboType.Combo_Cure)
            {
                // Only the first cure combo counts because of the break.
                addHp = combo1.mulriple * selfTeam.getImprovedAvgRec(selfTeam.team);
                break;
            }
        }

        return addHp;
    }

    /// <summary>
    /// Applies the combo heal and adds heal-over-time amounts to the reported totals. Returns true
    /// if either source contributed.
    /// </summary>
    public bool addHp(PetTeam selfTeam, AttackParameter param,
        ref Action attackInfo)
    {
        bool rt = false;
        // A value of -1 or 0 from recoverHp skips the heal, leaving the recovery fields of
        // attackInfo untouched.
        float hpAdd = recoverHp(selfTeam, param);
        if (hpAdd > 0)
        {
            attackInfo.recoveryHp = MathHelper.MidpointRounding(hpAdd);
            attackInfo.finalRecoveryHp = MathHelper.MidpointRounding(hpAdd);
            attackInfo.attacker_index = pveIndex;
            // curHp is raised by the rounded value, and leftHp is written after checkOverFlow has
            // capped it.
            curHp += attackInfo.recoveryHp;
            checkOverFlow(selfTeam);
            attackInfo.leftHp = curHp;

            rt = true;
        }

        //do recover skill
        if (attackInfo.HpHOT.Count > 0)
        {
            // These entries were added by doRecoverHpRound, which has already raised curHp. Only
            // the reported recovery fields grow here, so the heal is not applied twice.
            foreach (var skillInfo in attackInfo.HpHOT)
            {
                Recover_Skill_Cast recover_Skill_Cast = skillInfo as Recover_Skill_Cast;
                if (recover_Skill_Cast != null && recover_Skill_Cast.recover.pve_index == pveIndex)
                {
                    attackInfo.finalRecoveryHp += recover_Skill_Cast.recover.recovery;
                    attackInfo.recoveryHp += recover_Skill_Cast.recover.recovery;
                    rt = true;
                }
            }
        }

        return rt;
    }

    /// <summary>
    /// Runs one full turn for this pet and appends the resulting Action to attXP. The steps run in
    /// this order: register as a skill caster, apply status effects, cast skills, apply per-round
    /// heals and damage, then make a normal attack if allowed.
    /// </summary>
    public void doAttackAction(PetTeam selfTeam, PetTeam enemyTeam,
                                      AttackParameter param, AttackParameter eparam, CastSkillParameter selfPaCast,
                                      int curTarget, List<Pet> attackPriority,
        ActionParameter attXP, int castTauntPveIndex, bool bePvpBattle
        , bool beCanCastSKill)
    {
        // Both flags start true and are only OR-ed or set to true later, so the action is appended
        // to attXP every turn.
        bool hasValidAction = true;
        //skill should be an passive skill
        {
            Effect tauntEffect;
            skill tauntSkill;
            // This first check decides only whether the pet joins selfPaCast for this round. An
            // enemy in PVP joins when it may cast, it is its round and it has no taunt effect. An
            // enemy in PVE joins when updateAIPerRound allows it. An own pet joins only in PVP
            // auto battle.
            if (canCastPassiveSkill())
            {
                if (bePetEnemy)
                {
                    if (bePvpBattle)
                    {
                        if (beCanCastSKill
                            && shouldCastSkillThisRound(selfTeam, enemyTeam)
                            && !beEffectExistInPS(pSkill, (int) op.TauntSkill, out tauntSkill, out tauntEffect))
                        {
                            selfPaCast.appendSkillcaster(pveIndex);
                        }
                    }

                    else if (updateAIPerRound(selfTeam, enemyTeam))
                    {
                        selfPaCast.appendSkillcaster(pveIndex);
                    }

                }
                else
                {
                    if (bePvpBattle && (TechBattle.beAutoBattlePvp && shouldCastSkillThisRound(selfTeam, enemyTeam)))
                    {
                        selfPaCast.appendSkillcaster(pveIndex);
                    }
                }
            }
        }

        bool hasSkillValidAction = true;

        //begin to attack
        Action attackInfo = new Action();
        attackInfo.attacker_index = pveIndex;
        attackInfo.type = (Property_Type) attribute;

        // These status effects run before the alive check, so they are applied to attackInfo even
        // for a pet that is already dead.
        Seal(ref attackInfo);
        Icey(ref attackInfo);
        doEvilDebuff(ref attackInfo);
        doReduceDefend(ref attackInfo);
        doReduceDefendFromBreath(ref attackInfo);

        if (isAlive)
        {
            hasBeenStunOrSheep(ref attackInfo);

            bool canCastPSkill = canCastPassiveSkill();
            // Skills and attacking are gated separately: a pet blocked from attacking may still
            // cast passive skills, and the reverse also holds.
            bool bCanAttack = !hasBeenStunOrSheep(ref attackInfo) && !beInStunState() && !beInDisableState() ;
            bool bShouldNormalAttack = true;
            //after do some effect , determine what do next
            //=================================================
            {
                if (canCastPSkill)
                {
                    {
                        hasSkillValidAction |= caskPositiveSkill(selfTeam, enemyTeam, eparam, selfPaCast, curTarget,
                            attackPriority, ref attackInfo
                            , -1, out bShouldNormalAttack, bePvpBattle);
                    }
                }
                else if (castTauntPveIndex == -1)
                {
                    // A pet that cannot cast skills this turn is taken off the caster list when
                    // the -1 taunt index is passed.
                    selfPaCast.removeSkillcaster(pveIndex);
                }

                // doRecoverHpRound must run before addHp so that its HpHOT entry is folded into
                // the reported recovery.
                hasSkillValidAction |= doRecoverHpRound(selfTeam, ref attackInfo);
                hasSkillValidAction |= DreamForTurnsRejuvenation(selfTeam, ref attackInfo);
                hasSkillValidAction |= doGodFarmRecover(selfTeam, ref attackInfo);
                hasSkillValidAction |= addHp(selfTeam, param, ref attackInfo);
                hasSkillValidAction |= doEnHanceBWHUI(ref attackInfo);
                hasSkillValidAction |= EmpireDefendEveryRound(ref attackInfo);
                hasSkillValidAction |= aboRoarUI(ref attackInfo);
                hasSkillValidAction |= doTempBWHUI(ref attackInfo);

                // Called with index 0, a null list and true, this is the per-round ice-piece step
                // against the enemy team.
                hasSkillValidAction = doIcePiece(0, null, enemyTeam.team, true, ref attackInfo) ? true : hasSkillValidAction;


                // Math.Ceiling rounds the post-poison HP up, so 99.2 becomes 100.
                curHp = (int) Math.Ceiling(Poison(curHp, ref attackInfo));

                // The damage-over-time debuffs tick last among the per-round effects, after heals
                // and poison.
                hasSkillValidAction |= doScorpionRound(selfTeam, ref attackInfo);
            }


            //=================================================

            if (bCanAttack && isAlive)
            {
                float outAttriAttRate = -1;
                int combocnt = -1;
                // A non-negative outAttriAttRate means a combo matched this pet's attribute. A
                // normal attack then follows only if caskPositiveSkill left bShouldNormalAttack
                // true.
                BattleUtility.findComboForAttribute(param, this, ref outAttriAttRate, ref combocnt);

                if (outAttriAttRate >= 0)
                {
                    if (bShouldNormalAttack)
                    {
                        calculateAttack(selfTeam, enemyTeam, param, eparam, ref attackInfo, ref curTarget
                            , outAttriAttRate, combocnt, bePvpBattle, attackPriority);

                        hasSkillValidAction |= hasValidAction;
                    }
                }
                else
                {
                    // Without a matching combo, a violent-rage or foco-energia state still forces
                    // an attack with rate 1 and one combo, whatever bShouldNormalAttack says.
                    if (hasViolentRageBuff() || hasInFocoEnergia_Attack())
                    {
                        hasSkillValidAction |= hasValidAction;
                        outAttriAttRate = 1;
                        combocnt = 1;
                        calculateAttack(selfTeam, enemyTeam, param, eparam, ref attackInfo, ref curTarget,
                            outAttriAttRate, combocnt, bePvpBattle, attackPriority);
                    }
                }
            }
        }

        // leftHp is written last so it reflects every heal, poison and tick applied during the
        // turn.
        attackInfo.leftHp = curHp;
        if (hasSkillValidAction)
        {
            attXP.appendAction(attackInfo);
        }
    }
}
