/*
 * Runs the battle-time effects of a pet's passive skill, keyed by each Effect's operation number.
 * Casting methods find the effect through onApplicationLaunched.skillController, attach Buff or
 * Debuff entries to this pet, its teammates or enemies, and append client-facing records to the
 * Action passed by ref. Later-phase methods scan ownedBuffArray or ownedDebuffArray for entries
 * whose duration and operation match, then scale a passed-in attack, damage or speed, or change
 * curHp, curDefense and cure directly. Durations are adjusted by each pet's position in
 * attackPriority, and some effects change role by their exact duration value. A casting method
 * must therefore run before the matching scan, or that scan finds no entries.
 */
using System.Collections.Generic;
using System;

public partial class Pet : PetBasicData, ICloneable, IComparable
{
    /// <summary>
    /// Handles the first live entry in ownedBuffArray whose effect operation is 42, and returns
    /// true once one is found, even if no damage lands. With showRound it only reports the buff's
    /// remaining rounds and rounded damage. Without it, the damage goes to target, or to a pet
    /// chosen from enemies when target is null or dead. A caller-supplied sufAtt has its fields
    /// overwritten and is handed to the target.
    /// </summary>
    public bool doIcePiece(float factor, Pet target, List<Pet> enemies, bool showRound, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        bool flag = false;
        float damage = 0.0f;
        Property_Type whatKindOfAttack = Property_Type.WATER;
        if (isAlive && ownedBuffArray != null && ownedBuffArray.Count > 0)
        {
            using (List<Buff>.Enumerator enumerator = ownedBuffArray.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Buff current = enumerator.Current;
                    // Only entries with non-negative duration and operation 42 are considered.
                    if (current != null && current.duration >= 0 && current.effect.operation == 42)
                    {
                        // Entries stored as plain Buff are rebuilt as IcePieceBuff, with arg1 cast
                        // to Property_Type and arg2, and with the effect's round as duration, so
                        // both forms feed the same values below.
                        IcePieceBuff iceBuff = current as IcePieceBuff;
                        if (iceBuff == null)
                        {
                            iceBuff = new IcePieceBuff(current.skill, current.effect, current.effect.parameter.round, (Property_Type)current.arg1, current.arg2);
                        }
                        if (iceBuff != null)
                        {
                            // Raw damage is a percentage of who_cast_hp_value: 500 with percent 20
                            // gives 100. Element restraint and defense are applied only in the
                            // non-showRound path.
                            damage = iceBuff.who_cast_hp_value * iceBuff.effect.parameter.percent * 0.01f;
                            whatKindOfAttack = iceBuff.whatKindOfAttack;

                            if (showRound)
                            {
                                IcePiece_Buff ice = new IcePiece_Buff(35);
                                ice.trigger_id = current.skill.id;
                                ice.pve_index = pveIndex;
                                ice.kind = iceBuff.whatKindOfAttack;
                                // Rounds left are shown as duration minus one.
                                ice.round = current.duration - 1;
                                ice.attack = MathHelper.MidpointRounding(damage);
                                attackInfo.castSkill.Add(ice);
                            }
                        }

                        if (!showRound)
                        {
                            int index = -1;
                            // num6 ends up holding the damage after element restraint and the
                            // target's defense.
                            float num6 = 0.0f;
                            float num7 = 0.0f;

                            if (target != null && target.isAlive)
                            {
                                // The restriction between the buff's element and the target's
                                // attribute scales the raw damage, then the target's curDefense is
                                // subtracted.
                                int restAdd = GameUtils.isRestriction((Property_Type)whatKindOfAttack, (Property_Type)target.attribute);
                                num6 = GameUtils.restrainAttack(damage, restAdd) - target.curDefense;
                            }
                            else
                            {
                                // The pet's attribute is swapped to the buff's element for the
                                // call, so that selectDamageTarget, which receives this pet, sees
                                // that element while it chooses target and fills num6. Restoring
                                // the original value right after keeps the swap paired; an exit
                                // between these lines would leave the pet with the wrong
                                // attribute.
                                Property_Type typeTemp = (Property_Type)this.attribute;
                                this.attribute = (int)whatKindOfAttack;
                                BattleUtility.selectDamageTarget(this, damage,
                                    ref target, enemies, ref index, ref num6, ref num7
                                    , Property_Type.All);
                                this.attribute = (int)typeTemp;
                            }

                            // When no live target results, or the caster died, the hit is skipped,
                            // but the method still returns true.
                            if (target != null && target.isAlive && this.isAlive)
                            {
                                //防止出现0
                                MathHelper.KeepGreaterOne(ref num6);

                                // A caller-supplied sufAtt is reused; otherwise a fresh one is
                                // made.
                                if (sufAtt == null)
                                {
                                    sufAtt = new SufferAtt();
                                }
                                // sufAtt carries attacker, damage, element, skill and the fallback
                                // display record to SufferAttackFromPas, which decides whether the
                                // hit is applied.
                                sufAtt.attacker = this;
                                sufAtt.damage = num6;
                                sufAtt.attcker_type = whatKindOfAttack;
                                sufAtt.whatSkill = current.skill;

                                EnemyCastSkill enemySkill = new EnemyCastSkill(63);
                                enemySkill.pveIndex = pveIndex;
                                enemySkill.trigger_pskill = current.skill.id;

                                sufAtt.enemySkill = enemySkill;

                                //是否可以把伤害结算告诉客户端
                                bool flageTellEnemy = true;

                                //如果伤害在冰霜护盾和易伤时为0，就直接告诉客户端，反正客户端显示的宠物状态都不会变
                                //如果伤害不为0，body里会加入相关伤害信息，攻击方里加入本条技能释放信息，受伤害里加入这条伤害信息
                                if (target.SufferAttackFromPas(sufAtt))
                                {
                                    // HP drops by the rounded post-defense damage. The Suffer
                                    // entry records both the raw and the post-defense amounts.
                                    target.curHp -= MathHelper.MidpointRounding(num6);

                                    target.checkAlive();
                                    Suffer sufferPet = new Suffer(target.pveIndex
                                        , target.curHp
                                        , MathHelper.MidpointRounding(damage)
                                        , MathHelper.MidpointRounding(num6)
                                        , whatKindOfAttack);

                                    attackInfo.sufferAttack.Add(sufferPet);

                                    flageTellEnemy = false;
                                }

                                // When SufferAttackFromPas returns false, HP is untouched and only
                                // the cast record reaches the client.
                                if (flageTellEnemy)
                                {
                                    attackInfo.castSkill.Add(enemySkill);
                                }
                            }
                        }

                        // Only one operation-42 buff is handled per call: whichever comes first in
                        // the list.
                        flag = true;
                        break;
                    }

                }
            }
        }
        return flag;

    }

    /// <summary>
    /// Applies the operation-41 effects of the pet's passive skill to every live teammate whose
    /// attribute equals the effect's type, replacing any operation-41 buffs those teammates already
    /// hold. Returns findSkill's result. One EnhanceBWH record is appended whenever effects were
    /// found, even if no teammate matched.
    /// </summary>
    public bool enHanceBWH(PetTeam selfTeam, List<Pet> attackPriority, ref Action attackInfo)
    {
        bool flag = false;
        if (isAlive)
        {
            skill skill = onApplicationLaunched.skillController.getSkill(pSkill);
            List<Effect> processEf = null;
            if (pSkill != null)
            {
                // findSkill both reports whether the skill has operation-41 effects and returns
                // them in processEf.
                flag = this.findSkill(skill, 41, out processEf);

                if (flag && processEf != null && processEf.Count > 0)
                {

                    EnhanceBWH enHanceBuffSkill = new EnhanceBWH(32);
                    enHanceBuffSkill.trigger_skill_Id = skill.id;

                    int i = 0;
                    foreach (Effect each in processEf)
                    {
                        if (each != null)
                        {
                            // With several effects, the record keeps the round of the last
                            // non-null one.
                            enHanceBuffSkill.duration = each.parameter.round;

                            if (selfTeam != null && selfTeam.team != null)
                            {
                                // The caster's position, compared below with each teammate's
                                // position to set the buff duration.
                                int exceptCurPetPos = findPosInAttackPriority(pveIndex, attackPriority);
                                foreach (Pet eachPet in selfTeam.team)
                                {
                                    if (eachPet != null && eachPet.isAlive && eachPet.attribute == each.parameter.type)
                                    {
                                        #region 属性设置
                                        bool hasShowing = false;

                                        // Existing operation-41 buffs are removed first.
                                        // doEnHanceBWH multiplies once per live buff, so leftovers
                                        // would compound with the new one.
                                        eachPet.removeBufOrDeBufWithEffectOp(41, true);



                                        if (!hasShowing)
                                        {
                                            Measurements mes = (Measurements)each.parameter.ability;
                                            int CurPetPos = findPosInAttackPriority(eachPet.pveIndex, attackPriority);
                                            BWHEnhanceBuff buff = null;

                                            // Teammates at or after the caster in attackPriority
                                            // get the effect's round; those before it get one
                                            // more. For round 2 with the caster at position 3, a
                                            // teammate at 5 gets 2 and a teammate at 1 gets 3.
                                            if (exceptCurPetPos <= CurPetPos)
                                            {
                                                buff = new BWHEnhanceBuff(
                                                skill,
                                                each,
                                                each.parameter.round, mes);
                                            }
                                            else 
                                            {
                                                buff = new BWHEnhanceBuff(
                                                skill,
                                                each,
                                                each.parameter.round + 1, mes);
                                            }



                                            eachPet.ownedBuffArray.Add(buff);
                                        }

                                        // Beneficiaries are listed only from the first non-null
                                        // effect, so a pet is not reported once per effect.
                                        if (i == 0)
                                        {
                                            enHanceBuffSkill.benifit_Pet.Add(eachPet.pveIndex);
                                        }

                                        #endregion
                                    }
                                }
                                i++;
                            }
                        }
                    }

                    attackInfo.castSkill.Add(enHanceBuffSkill);
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Scales value by every live operation-41 buff whose measurement equals one. The buffs
    /// compound: 100 with two 10 percent buffs gives 110, then 121, and a percent of -20 multiplies
    /// by 0.8. A dead pet, or one with no matching buff, gets value back unchanged.
    /// </summary>
    public float doEnHanceBWH(Measurements one, float value)
    {
        if (isAlive && ownedBuffArray != null && ownedBuffArray.Count > 0)
        {
            using (List<Buff>.Enumerator enumerator = this.ownedBuffArray.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Buff current = enumerator.Current;
                    if (current != null && current.duration >= 0 && current.effect.operation == 41)
                    {
                        // Plain Buff entries are rebuilt as BWHEnhanceBuff with arg1 as the
                        // measurement, so the comparison below works for both forms.
                        var buffIns = current as BWHEnhanceBuff;
                        if (buffIns == null)
                        {
                            buffIns = new BWHEnhanceBuff(current.skill, current.effect, current.effect.parameter.round, (Measurements)current.arg1);
                        }
                        if (buffIns != null)
                        {
                            if (buffIns.bwh == one)
                            {
                                value = (current.effect.parameter.percent * 0.01f + 1) * value;
                            }
                        }
                    }
                }
            }
        }
        return value;
    }
    
    /// <summary>
    /// Reports only the first live operation-41 buff to the client, taking the measurement from the
    /// effect's ability and showing duration minus one as rounds left. Returns whether such a buff
    /// exists.
    /// </summary>
    public bool doEnHanceBWHUI(ref Action attackInfo)
    {
        bool flag = false;
        if (isAlive && this.ownedBuffArray != null && this.ownedBuffArray.Count > 0)
        {
            using (List<Buff>.Enumerator enumerator = this.ownedBuffArray.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Buff current = enumerator.Current;
                    if (current != null && current.duration >= 0 && current.effect.operation == 41)
                    {
                        flag = true;
                        attackInfo.castSkill.Add(new EnhanceBWH_Buff(33)
                        {
                            pve_index = pveIndex,
                            trigger_id = current.skill.id,
                            kind = (Measurements)current.effect.parameter.ability,
                            round = current.duration - 1
                        });
                        break;
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Multiplies damage by a factor taken from the first operation-13 effect of the pet's passive
    /// skill. The factor applies when the effect's type is 6 or equals attribute: percent 30 or -30
    /// gives 0.7, so 200 becomes 140. Otherwise, or for a dead pet, damage comes back unchanged.
    /// </summary>
    public float reduceDamageByTaunts(float damage, int attribute)
    {
        if (this.isAlive)
        {
            EffectController effectController = onApplicationLaunched.skillController.effectController;
            skill skill = onApplicationLaunched.skillController.getSkill(pSkill);
            float num = 1.0f;
            Effect effect = null;
            if (skill != null && skill.effect != null)
            {
                int curSkillEffectId;
                // Iterates a copy of skill.effect, so changes to that list during the loop cannot
                // break the enumerator.
                using (List<int>.Enumerator enumerator = new List<int>(skill.effect).GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        curSkillEffectId = enumerator.Current;
                        
                        effect = effectController.getEffect(curSkillEffectId);
                        if (effect.operation == 13)
                        {
                            bool isProduceTauntsEffect = false;
                            if (effect.parameter.type == 6)
                            {
                                isProduceTauntsEffect = true;
                            }
                            else if (effect.parameter.type == attribute)
                            {
                                isProduceTauntsEffect = true;
                            }

                            if (isProduceTauntsEffect)
                            {
                                // Abs makes the sign of percent irrelevant.
                                num = 1f - Math.Abs(effect.parameter.percent) * 0.01f;

                                List<Effect> effectArray = null;
                                List<skill> skillArray = null;
                                // Operation-26 negative skills held by this pet can replace the
                                // factor when their parameter.skill list contains this skill's id.
                                // doImprove gets both percentages, and if several match, the last
                                // one wins.
                                if (this.findNegativeSkill(26, out effectArray, out skillArray))
                                {
                                    using (List<Effect>.Enumerator effectEnumerator = effectArray.GetEnumerator())
                                    {

                                        Effect current;
                                        while (effectEnumerator.MoveNext())
                                        {
                                            current = effectEnumerator.Current;
                                            if (GameUtils.inArray(skill.id, current.parameter.skill))
                                            {
                                                num = 1f - effectController.doImprove(Math.Abs(current.parameter.percent), Math.Abs(effect.parameter.percent) * 0.01f);
                                            }
                                        }
                                    }
                                }
                            }

                            // Only the first operation-13 effect is considered, even when its type
                            // does not match.
                            break;
                        }
                    }
                }
            }
            damage *= num;
        }
        return damage;
    }

    /// <summary>
    /// Needs the passive skill to carry both an operation-35 and an operation-34 effect, and
    /// returns true when it does, even if no enemy ends up debuffed. Picks up to pearlfrom live
    /// enemies, with pearlfrom taken from the operation-34 effect: the current target first, then
    /// at random, preferring enemies not yet holding that debuff. Each picked enemy gets one debuff
    /// per effect plus a WeakenVulnerable record.
    /// </summary>
    public bool Weaken(int _curTarget, List<Pet> Enemies, List<Pet> attackPriority, ref Action attackInfo)
    {
        bool flag = false;
        if (!this.isAlive && this.pSkill != null)
        {
            return flag;
        }
        skill skill = onApplicationLaunched.skillController.getSkill(this.pSkill);
        Effect effect = null;
        Effect effect2 = null;
        if (skill != null && skill.effect != null && this.findSkill(skill, 35, ref effect) && this.findSkill(skill, 34, ref effect2))
        {
            flag = true;
            // list collects the chosen victims; list2 holds the live candidates.
            List<Pet> list = new List<Pet>();
            List<Pet> list2 = new List<Pet>();
            using (List<Pet>.Enumerator enumerator = Enemies.GetEnumerator())
            {
                Pet current;
                while (enumerator.MoveNext())
                {
                    current = enumerator.Current;
                    if (current != null && current.isAlive)
                    {
                        list2.Add(current);
                    }
                }
            }
            // A negative _curTarget forces no pick. Otherwise the live enemy with that pveIndex is
            // chosen first and dropped from the candidates.
            if (_curTarget >= 0)
            {
                using (List<Pet>.Enumerator enumerator = list2.GetEnumerator())
                {
                    Pet current;
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        if (_curTarget == current.pveIndex)
                        {
                            list.Add(current);
                            break;
                        }
                    }
                }
                if (list.Count > 0)
                {
                    list2.Remove(list[0]);
                }
            }
            int pearlfrom = effect2.parameter.pearlfrom;
            // The remaining picks: pearlfrom 3 with the target found leaves 2. If the target was
            // absent, all 3 are random.
            int num2 = pearlfrom - list.Count;
            if (num2 > 0)
            {
                // list3 is ordered with enemies lacking the operation-34 debuff first. num4 counts
                // that preferred prefix, and the other candidates follow.
                List<Pet> list3 = new List<Pet>();
                using (List<Pet>.Enumerator enumerator = list2.GetEnumerator())
                {
                    Pet current;
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        if (current.ownedDebuffArray != null && current.ownedDebuffArray.Count > 0)
                        {
                            if (!this.checkDebuffEfExist(current, effect2))
                            {
                                list3.Add(current);
                            }
                        }
                        else
                        {
                            list3.Add(current);
                        }
                    }
                }
                int num4 = list3.Count;
                using (List<Pet>.Enumerator enumerator = list2.GetEnumerator())
                {
                    Pet current;
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        if (!list3.Contains(current))
                        {
                            list3.Add(current);
                        }
                    }
                }
                // While num4 is positive, next(num4) indexes into the preferred prefix. Each pick
                // shrinks that prefix, hence num4--. Example: candidates A (no debuff), B, C, D
                // with num4 1 and two picks give A first, then one of B, C, D. If candidates run
                // out, fewer victims are picked.
                for (int i = 0; i < num2; i++)
                {
                    if (list3.Count > 0)
                    {
                        int num5;
                        if (num4 > 0)
                        {
                            num5 = PseudoRandom.getInstance().next(num4);
                            num4--;
                        }
                        else
                        {
                            num5 = PseudoRandom.getInstance().next(list3.Count);
                        }
                        list.Add(list3[num5]);
                        list3.RemoveAt(num5);
                    }
                }
            }
            // The caster's position, compared with each victim's position to trim durations.
            int posInAttackPriority = this.findPosInAttackPriority(this.pveIndex, attackPriority);
            if (list != null)
            {
                Debuff continuedBuff = new Debuff(skill, effect2, effect2.parameter.round);
                Debuff debuff2 = new Debuff(skill, effect, effect.parameter.round);
                using (List<Pet>.Enumerator enumerator = list.GetEnumerator())
                {
                    Pet current;
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        // A victim is skipped, with no new entries and no record, when
                        // checkAdRefleshDebuffEfExist returns true for either effect.
                        if (!this.checkAdRefleshDebuffEfExist(current, effect2) && !this.checkAdRefleshDebuffEfExist(current, effect))
                        {
                            int num7 = current.findPosInAttackPriority(current.pveIndex, attackPriority);
                            // New Debuff objects are made per victim, because durations are
                            // decremented below and a shared instance would carry that change to
                            // every victim.
                            continuedBuff = new Debuff(skill, effect2, effect2.parameter.round);
                            debuff2 = new Debuff(skill, effect, effect.parameter.round);
                            // Victims acting after the caster in attackPriority lose one round on
                            // both debuffs: round 3 becomes 2.
                            if (num7 > posInAttackPriority)
                            {
                                debuff2.duration--;
                                continuedBuff.duration--;
                            }
                            current.ownedDebuffArray.Add(continuedBuff);
                            current.ownedDebuffArray.Add(debuff2);
                            // One WeakenVulnerable record per newly debuffed victim, built from
                            // the operation-35 effect and the skill id.
                            WeakenVulnerable item = new WeakenVulnerable(6);
                            item.process(this.pveIndex, current.pveIndex, effect, skill.id);
                            attackInfo.castSkill.Add(item);
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Applies every live operation-34 debuff with ability 5 to curSpeed. They compound: 100 with
    /// two 20 percent debuffs gives 80, then 64. A dead pet keeps curSpeed.
    /// </summary>
    public float WeakenSpeed(float curSpeed)
    {
        if (!isAlive)
        {
            return curSpeed;
        }

        using (List<Debuff>.Enumerator enumerator = ownedDebuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Debuff current = enumerator.Current;
                if (current.duration >= 0)
                {
                    Effect effect = current.effect;
                    if (effect != null && effect.operation == 34)
                    {
                        if (effect.parameter.ability == 5)
                        {
                            curSpeed = (1f - Math.Abs(effect.parameter.percent) * 0.01f) * curSpeed;
                        }
                    }
                }
            }
        }
        return curSpeed;
    }

    /// <summary>
    /// Applies every live operation-34 or operation-35 debuff according to its ability and appends
    /// one WeakenDebuffCast record per debuff. Ability 2 lowers the passed attack, 7 takes a share
    /// of current HP, 4 recomputes curDefense and 3 lowers cure. Abilities 5 and any other value
    /// only produce the record.
    /// </summary>
    public void Weaken(ref float attack, ref Action attackInfo)
    {
        if (!isAlive)
        {
            return;
        }
        using (List<Debuff>.Enumerator enumerator = ownedDebuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Debuff current = enumerator.Current;
                if (current.duration >= 0)
                {
                    Effect effect = current.effect;
                    if (effect != null && (effect.operation == 34 || effect.operation == 35))
                    {
                        int num = 0;
                        WeakenDebuffCast value = new WeakenDebuffCast(11)
                        {
                            pve_index = pveIndex,
                            trigger_skill = current.negSKill.id
                        };
                        bool sendToClient = true;
                        if (effect.parameter.ability == 2)
                        {
                            // Attack shrinks by the absolute percent: 200 with percent 25 gives
                            // 150, then passes through KeepGreaterOne.
                            attack = (1f - Math.Abs(effect.parameter.percent) * 0.01f) * attack;
                            MathHelper.KeepGreaterOne(ref attack);
                            value.trigger_negEffectId = getWeakenDebufId(current.negSKill);
                        }
                        else if (effect.parameter.ability == 7)
                        {
                            // Ability 7 removes a rounded percentage of current HP: percent 10 on
                            // 450 HP costs 45, leaving 405. The remainder passes through
                            // KeepGreaterOne before being stored.
                            num = MathHelper.MidpointRounding(Math.Abs(effect.parameter.percent) * 0.01f * curHp);
                            int num2 = curHp - num;
                            MathHelper.KeepGreaterOne(ref num2);
                            curHp = num2;
                            value.trigger_negEffectId = getWeakenDebufId(current.negSKill);

                            // The Suffer entry reports the loss as both amounts, together with
                            // protectShield and getCurGodFarmPro().
                            value.suffer = new Suffer(pveIndex, curHp, num, num, null, protectShield, getCurGodFarmPro());
                        }
                        else if (effect.parameter.ability == 4)
                        {
                            // curDefense is recomputed from base defense, so repeated calls or
                            // several such debuffs do not compound; the last one processed sets
                            // it.
                            curDefense = MathHelper.MidpointRounding((1f - Math.Abs(effect.parameter.percent) * 0.01f) * defense);
                        }
                        else if (effect.parameter.ability == 3)
                        {
                            // cure is scaled in place, so each call lowers it again: with a 20
                            // percent debuff, 100 becomes 80 after one call and 64 after two.
                            cure = MathHelper.MidpointRounding((1f - Math.Abs(effect.parameter.percent) * 0.01f) * cure);
                        }
                        else if (effect.parameter.ability == 5)//降低速度在其它方法里处理
                        {
                            value.trigger_negEffectId = getWeakenDebufId(current.negSKill);
                        }
                        else
                        {
                            value.trigger_negEffectId = getWeakenDebufId(current.negSKill);
                        }
                        // curRound reports the raw duration, unlike other displays in this class,
                        // which subtract one. loseHp is nonzero only for ability 7.
                        value.curRound = current.duration;
                        value.loseHp = num;
                        value.curHp = curHp;
                        if (sendToClient)
                        {
                            attackInfo.castSkill.Add(value);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the parameter.type of DebufSk's operation-35 effect when it is 1 through 6. Returns
    /// 0 when the skill is null, has no such effect, or has any other type.
    /// </summary>
    public int getWeakenDebufId(skill DebufSk)
    {
        int debuf_clientUIid = 0;
        if (DebufSk != null)
        {
            Effect effect = null;
            if (this.findSkill(DebufSk, 35, ref effect) && effect.operation == 35)
            {
                if (effect.parameter.type == 3)
                {
                    debuf_clientUIid = 3;

                }

                if (effect.parameter.type == 1)
                {
                    debuf_clientUIid = 1;

                }

                if (effect.parameter.type == 2)
                {
                    debuf_clientUIid = 2;
                }

                if (effect.parameter.type == 4)
                {
                    debuf_clientUIid = 4;
                }

                if (effect.parameter.type == 5)
                {
                    debuf_clientUIid = 5;
                }

                if (effect.parameter.type == 6)
                {
                    debuf_clientUIid = 6;
                }
            }
        }
        return debuf_clientUIid;
    }

    /// <summary>
    /// Only the first live operation-35 debuff whose type equals attribute or is 6 adjusts damage,
    /// through effectController.vulnerable; any later matches are ignored. A dead pet gets damage
    /// back unchanged.
    /// </summary>
    public float vulnerable(float damage, int attribute)
    {
        if (!this.isAlive)
        {
            return damage;
        }
        using (List<Debuff>.Enumerator enumerator = ownedDebuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Debuff current = enumerator.Current;
                if (current.duration >= 0)
                {
                    EffectController effectController = onApplicationLaunched.skillController.effectController;
                    Effect effect = current.effect;
                    if (effect != null && effect.operation == 35)
                    {
                        if (effect.parameter.type == attribute || effect.parameter.type == 6)
                        {
                            damage = effectController.vulnerable(effect.parameter.percent, damage);
                            break;
                        }
                    }
                }
            }
        }
        return damage;
    }

    /// <summary>
    /// Casts the operation-36 effect. It computes the HP cost and attack gain through
    /// effectController.violent_rage, reports them with the HP that would remain, and adds a Buff
    /// created with 1. curHp and att are not changed here; the buff is what hasViolentRageBuff and
    /// the other overload look for.
    /// </summary>
    public bool violent_rage(ref Action attackInfo)
    {
        if (!isAlive && pSkill == null)
        {
            return false;
        }
        SkillController skillController = onApplicationLaunched.skillController;
        EffectController effectController = skillController.effectController;
        skill skill = skillController.getSkill(pSkill);
        Effect effect = null;
        bool result = findSkill(skill, 36, ref effect);
        if (result)
        {
            // num enters as the base attack and returns from the ref call as the raised attack, so
            // addedAttack is its difference from att.
            float num = att * 1f;
            float num2 = curHp * 1f;
            float num3 = effectController.violent_rage(Math.Abs(effect.parameter.percent), num2, 1f, effect.parameter.round, ref num);
            MathHelper.KeepGreaterOne(ref num3);

            float attEq = num - att * 1f;

            ViolentRage violentRage = new ViolentRage(0x7);
            violentRage.pveindex = pveIndex;
            violentRage.trigger_skill_Id = this.pSkill.id;
            violentRage.addedAttack = MathHelper.MidpointRounding(attEq);
            violentRage.loseHp = MathHelper.MidpointRounding(num3);

            // The remaining HP is only previewed in the record; the pet's curHp field is left as
            // is.
            int num4 = curHp - MathHelper.MidpointRounding(num3);
            violentRage.curHp = MathHelper.MidpointRounding(num4);
            violentRage.ProtectionShield = protectShield;
            violentRage.shieldGrass = getCurGodFarmPro();


            attackInfo.castSkill.Add(violentRage);
            Buff item = new Buff(skill, effect, 1);
            ownedBuffArray.Add(item);
        }
        return result;
    }

    /// <summary>
    /// For each buff with duration exactly 1 and operation 36, raises attack through the ref
    /// argument of effectController.violent_rage. When hpDown is 0, the returned HP cost is also
    /// paid from curHp, which checkAlive may turn into death. Any other hpDown leaves HP untouched
    /// but still applies the gain and sets status 2.
    /// </summary>
    public float violent_rage(float attack, float multiple, int hpDown, PetTeam selfTeam, ref Action attackInfo)
    {
        if (!isAlive)
        {
            return attack;
        }
        SkillController skillController = onApplicationLaunched.skillController;
        EffectController effectController = skillController.effectController;
        using (List<Buff>.Enumerator enumerator = ownedBuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Buff current = enumerator.Current;
                if (current != null && current.duration == 1)
                {
                    if (current.effect.operation == 36)
                    {
                        float num = curHp * 1f;
                        float originalAttack = attack;
                        Effect effect = current.effect;
                        float num2 = effectController.violent_rage(Math.Abs(effect.parameter.percent), num, multiple, effect.parameter.ability, ref attack);
                        MathHelper.KeepGreaterOne(ref num2);
                        if (hpDown == 0)
                        {
                            curHp -= MathHelper.MidpointRounding(num2);
                        }
                        checkAlive();
                        attackInfo.status = 2;
                        // percent is the HP cost relative to what processHp returns for this pet
                        // and team.
                        float percent = num2 / processHp(selfTeam, this);
                        Effect effect2 = null;
                        skill skill = null;
                        // An operation-17 negative skill adds rageAttack's result minus
                        // originalAttack on top of the already raised attack. Example: an original
                        // 100 raised to 150, with rageAttack returning 120, gives 170.
                        if (findNegativeSkill(17, ref effect2, ref skill) && effect2 != null)
                        {
                            attack = attack + effectController.rageAttack(percent, effect2.parameter.percent, originalAttack) - originalAttack;
                        }
                    }
                }
            }
        }
        return attack;
    }

    /// <summary>
    /// True when any buff has duration exactly 1 and operation 36, the same condition the second
    /// violent_rage overload uses; a dead pet always gives false.
    /// </summary>
    public bool hasViolentRageBuff()
    {
        bool flag = false;
        if (isAlive)
        {
            using (List<Buff>.Enumerator enumerator = ownedBuffArray.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Buff current = enumerator.Current;
                    if (current != null && current.duration == 1)
                    {
                        if (current.effect.operation == 36)
                        {
                            flag = true;
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Casts the operation-37 effect by adding a FocoEnergia record and a Buff created with 2.
    /// While that buff's duration is 2, focoEnergiaByDamage and hasInFocoEnergia_SufferDamage act
    /// on it; at 1, focoEnergiaByAttack and hasInFocoEnergia_Attack do.
    /// </summary>
    public bool focoEnergia(ref Action attackInfo)
    {
        if (!isAlive)
        {
            return false;
        }
        SkillController skillController = onApplicationLaunched.skillController;
        skill skill = skillController.getSkill(pSkill);
        Effect effect = null;
        if (skill != null)
        {
            bool result = findSkill(skill, 37, ref effect);
            if (result)
            {
                attackInfo.castSkill.Add(new FocoEnergia(8)
                {
                    pveindex = pveIndex,
                    trigger_skilL_Id = pSkill.id
                });
                Buff item = new Buff(skill, effect, 2);
                ownedBuffArray.Add(item);
            }
            return result;
        }
        return false;
    }

    /// <summary>
    /// Unlike the attack-phase check, this one runs without requiring the pet to be alive.
    /// </summary>
    public bool hasInFocoEnergia_SufferDamage()
    {
        SkillController skillController = onApplicationLaunched.skillController;
        bool flag = false;
        using (List<Buff>.Enumerator enumerator = ownedBuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Buff current = enumerator.Current;
                if (current != null && current.duration == 2)
                {
                    if (current.effect.operation == 37)
                    {
                        flag = true;
                        break;
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// True for an operation-37 buff at duration exactly 1 on a live pet.
    /// </summary>
    public bool hasInFocoEnergia_Attack()
    {
        SkillController skillController = onApplicationLaunched.skillController;
        bool flag = false;
        if (isAlive)
        {
            using (List<Buff>.Enumerator enumerator = ownedBuffArray.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Buff current = enumerator.Current;
                    if (current != null && current.duration == 1)
                    {
                        if (current.effect.operation == 37)
                        {
                            flag = true;
                            break;
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Each duration-2 operation-37 buff passes damage through focoEnergia_damage with the absolute
    /// percent, applying KeepGreaterOne after each step.
    /// </summary>
    public float focoEnergiaByDamage(float damage)
    {
        if (!isAlive)
        {
            return damage;
        }
        SkillController skillController = onApplicationLaunched.skillController;
        EffectController effectController = skillController.effectController;

        using (List<Buff>.Enumerator enumerator = ownedBuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Buff current = enumerator.Current;
                if (current != null && current.duration == 2)
                {
                    if (current.effect.operation == 37)
                    {
                        damage = effectController.focoEnergia_damage(damage, Math.Abs(current.effect.parameter.percent));
                        MathHelper.KeepGreaterOne(ref damage);
                    }
                }
            }
        }
        return damage;
    }

    /// <summary>
    /// For each duration-1 operation-37 buff, rebuilds this pet's attack with processAttack and
    /// combines it with the passed attack in focoEnergia_attack, using the effect's absolute
    /// ability. Status 1 marks the result.
    /// </summary>
    public float focoEnergiaByAttack(float attack, ref Action attackInfo, PetTeam selfTeam)
    {
        if (!isAlive)
        {
            return attack;
        }
        SkillController skillController = onApplicationLaunched.skillController;
        EffectController effectController = skillController.effectController;
        using (List<Buff>.Enumerator enumerator = ownedBuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Buff current = enumerator.Current;
                if (current != null && current.duration == 1)
                {
                    if (current.effect.operation == 37)
                    {
                        bool swayFail = false;
                        // The count of dead teammates from getSelfDeadCount is fed to
                        // processAttack, and attackInfo is passed on by ref.
                        float num = processAttack(selfTeam, this, BattleUtility.getSelfDeadCount(selfTeam), ref attackInfo, ref swayFail, false);
                        // In PvP the rebuilt attack is halved, so 400 becomes 200, before it is
                        // combined.
                        if (TechBattle.beCurBattlePvp)
                        {
                            num *= 0.5f;
                        }
                        attack = effectController.focoEnergia_attack(attack, num, Math.Abs(current.effect.parameter.ability));
                        MathHelper.KeepGreaterOne(ref attack);
                        attackInfo.status = 1;
                    }
                }
            }
        }
        return attack;
    }

    /// <summary>
    /// 眩晕
    /// </summary>
    /// <param name="target">目标宠物</param>
    /// <param name="attackPriority">为了判断此次释放眩晕效果存在几轮</param>
    public bool StunTarget(Pet target, PetTeam selfTeam, List<Pet> attackPriority, int deadcount, ref Action attackInfo, SufferAtt sufAtt = null)
    {
        // Returns whether the passive skill has an operation-38 effect. If it does, this deals one
        // hit to target and then adds a stun debuff.
        bool flag = false;
        if (!isAlive || target == null)
        {
            return flag;
        }

        SkillController skillController = onApplicationLaunched.skillController;
        skill skill = skillController.getSkill(pSkill);
        Effect effect = null;

        if (skill != null)
        {
            flag = findSkill(skill, 38, ref effect);

            if (flag && target != null)
            {
                bool swayFail = false;
                float attack = processAttack(selfTeam, this, deadcount, ref attackInfo, ref swayFail, true);
                // Damage is the processAttack result times percent, minus the target's defense:
                // attack 300 with percent 50 gives 150, and defense 40 leaves 110 before
                // KeepGreaterOne.
                float damage = attack * effect.parameter.percent * 0.01f;
                float realDamage = damage - target.curDefense;

                MathHelper.KeepGreaterOne(ref realDamage);

                if (sufAtt == null)
                {
                    sufAtt = new SufferAtt();
                }
                sufAtt.attacker = this;
                
                // sufAtt gets the rounded value, and curHp below is reduced by rounding the same
                // value, so both agree.
                sufAtt.damage = MathHelper.MidpointRounding(realDamage);
                sufAtt.whatSkill = skill;

                SkillDamage enemySkill = new SkillDamage(9);
                enemySkill.pveIndex = pveIndex;
                enemySkill.trigger_pskill = pSkill.id;
                sufAtt.enemySkill = enemySkill;

                // arg1 carries the stun rounds, so the fallback record still shows them.
                enemySkill.arg1 = effect.parameter.round;
                bool flagSendStunToClient = true;


                //如果伤害在冰霜护盾和易伤时为0，就直接告诉客户端，反正客户端显示的宠物状态都不会变
                //如果伤害不为0，body里会加入相关伤害信息，攻击方里加入本条技能释放信息，受伤害里加入这条伤害信息
                if (target.SufferAttackFromPas(sufAtt))
                {


                    target.curHp -= MathHelper.MidpointRounding(realDamage);
                    target.checkAlive();

                    Stun stun = new Stun(9);
                    stun.pveindex = pveIndex;
                    stun.toWho = target.pveIndex;
                    stun.trigger_skilL_Id = this.pSkill.id;
                    stun.round = effect.parameter.round;

                    // primitiveAttack reports the damage before defense, not the amount taken from
                    // HP.
                    stun.primitiveAttack = MathHelper.MidpointRounding(damage);
                    stun.enemyCurhp = target.curHp;

                    attackInfo.castSkill.Add(stun);

                    flagSendStunToClient = false;
                }

                if (flagSendStunToClient)
                {
                    attackInfo.castSkill.Add(enemySkill);
                }

                // The stun debuff is added whether or not SufferAttackFromPas accepted the hit. A
                // target acting before the caster keeps the full round; otherwise one round is
                // dropped, so round 2 becomes 1.
                Debuff item = null;
                int posInAttackPriority = findPosInAttackPriority(pveIndex, attackPriority);
                int pos2 = target.findPosInAttackPriority(target.pveIndex, attackPriority);
                if (pos2 < posInAttackPriority)
                {
                    item = new Debuff(skill, effect, effect.parameter.round);
                }
                else
                {
                    item = new Debuff(skill, effect, effect.parameter.round - 1);
                }
                target.ownedDebuffArray.Add(item);
            }
        }
        return flag;
    }

    /// <summary>
    /// 变身
    /// </summary>
    public bool polymorph(int curTarget, PetTeam enemyTeam, List<Pet> attackPriority, ref Action attackInfo)
    {
        // Casts the operation-39 effect on one enemy, or on two when a probability roll succeeds.
        // It adds a debuff to each enemy and one Polymorph_Sheep record listing them all, and
        // returns whether the skill has the effect.
        bool flag = false;
        if (!isAlive)
        {
            return flag;
        }

        SkillController skillController = onApplicationLaunched.skillController;
        skill skill = skillController.getSkill(pSkill);
        Effect effect = null;

        if (skill != null)
        {
            flag = findSkill(skill, 39, ref effect);
            if (flag)
            {
                int num = 1;

                // probability is scaled by ten before happen. Zero or a negative value never adds
                // the second target.
                if (effect.probability > 0)
                {
                    if (PseudoRandom.getInstance().happen(effect.probability * 10))
                    {
                        num++;
                    }
                }

                List<Pet> list = new List<Pet>();

                if (TechBattle.beCurBattlePvp)
                {
                    // In PvP the target list comes from selectDamageTargetForPVPAutoSkill, given
                    // the pet's attack, the current target and the wanted count.
                    BattleUtility.selectDamageTargetForPVPAutoSkill(this, getAttack(), out list, enemyTeam, curTarget, num);
                }
                else
                {
                    //普通战PVE宠物非自己方宠物列表
                    List<Pet> list2 = new List<Pet>();
                    // Outside PvP, the live enemy whose pveIndex equals curTarget is taken first,
                    // and the other live enemies form the random pool. If curTarget is not alive,
                    // every pick is random.
                    foreach (Pet current in enemyTeam.team)
                    {
                        if (current != null && current.isAlive)
                        {
                            if (current.pveIndex == curTarget)
                            {
                                list.Add(current);
                            }
                            else
                            {
                                list2.Add(current);
                            }
                        }
                    }
                    // Draws without repeats and stops early when the pool empties, so there can be
                    // fewer targets than num.
                    int num3 = num - list.Count;
                    for (int i = 0; i < num3; i++)
                    {
                        if (list2.Count > 0)
                        {
                            int index = PseudoRandom.getInstance().next(list2.Count);
                            list.Add(list2[index]);
                            list2.RemoveAt(index);
                        }
                    }

                }

                int posInAttackPriority = findPosInAttackPriority(pveIndex, attackPriority);
                Polymorph_Sheep sod = new Polymorph_Sheep(10);
                sod.pveindex = pveIndex;
                sod.trigger_skilL_Id = pSkill.id;
                using (List<Pet>.Enumerator enumerator = list.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Pet current = enumerator.Current;
                        Polymorph_Sheep_Target target = new Polymorph_Sheep_Target();
                        Debuff item = null;
                        target.toWHo = current.pveIndex;
                        int posInAttackPriority2 = current.findPosInAttackPriority(current.pveIndex, attackPriority);
                        // Same rule as the stun: a target acting before the caster keeps the full
                        // round, any other gets one less, and the record shows the same value as
                        // the debuff.
                        if (posInAttackPriority2 < posInAttackPriority)
                        {
                            target.round = effect.parameter.round;
                            item = new Debuff(skill, effect, effect.parameter.round);
                        }
                        else
                        {
                            target.round = effect.parameter.round - 1;
                            item = new Debuff(skill, effect, effect.parameter.round - 1);
                        }
                        current.ownedDebuffArray.Add(item);
                        sod.targets.Add(target);
                    }
                }
                attackInfo.castSkill.Add(sod);
            }
        }
        return flag;
    }

    /// <summary>
    /// Returns true for the first live operation-38 or operation-39 debuff. It marks attackInfo
    /// with this pet as actor and its current HP, and adds one StunDebuff or Polymorph_Sheep_Debuff
    /// record showing the raw duration. Later matching debuffs are not reported.
    /// </summary>
    public bool hasBeenStunOrSheep(ref Action attackInfo)
    {
        bool flag = false;
        using (List<Debuff>.Enumerator enumerator = ownedDebuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Debuff current = enumerator.Current;
                if (current != null && current.duration >= 0)
                {
                    if (current.effect.operation == 38 || current.effect.operation == 39)
                    {
                        flag = true;
                        attackInfo.attacker_index = pveIndex;
                        attackInfo.leftHp = curHp;


                        if (current.effect.operation == 38)
                        {
                            StunDebuff item = new StunDebuff(12);
                            item.pveindex = pveIndex;
                            item.round = current.duration;
                            item.trigger_skilL_Id = current.negSKill.id;
                            attackInfo.castSkill.Add(item);
                        }
                        else
                        {
                            Polymorph_Sheep_Debuff item = new Polymorph_Sheep_Debuff(13);
                            item.pveindex = pveIndex;
                            item.round = current.duration;
                            item.trigger_skilL_Id = current.negSKill.id;
                            attackInfo.castSkill.Add(item);
                        }
                        break;
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Only the first live operation-39 debuff reduces damage: percent 40 turns 200 into 120, then
    /// KeepGreaterOne applies. Without such a debuff, damage comes back unchanged.
    /// </summary>
    public float reduceBySheep(float damage)
    {
        using (List<Debuff>.Enumerator enumerator = ownedDebuffArray.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Debuff current = enumerator.Current;
                if (current != null && current.duration >= 0)
                {
                    if (current.effect.operation == 39)
                    {
                        damage *= (1f - Math.Abs(current.effect.parameter.percent) * 0.01f);
                        MathHelper.KeepGreaterOne(ref damage);
                        break;
                    }
                }
            }
        }
        return damage;
    }

}
