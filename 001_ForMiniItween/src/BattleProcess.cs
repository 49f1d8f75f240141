/*
 * Converts one battle result into an ordered queue of timed display actions, and records which
 * pets died along the way. HandleResult(ActionParameter) walks every attack entry of a turn. It
 * turns skill casts, attached recover and attack bonuses, negative effects and the normal hit into
 * BattleAction objects appended to the public list, and gives each its start and end delays and
 * the index of the acting pet. HandleResult(KeepFighting) clears the queue first and does the same
 * for between-turn effects. Both overloads note pets whose hp falls to zero or below in
 * list_DeadPetIndex. HandleNegSkill is shared by both paths and can retime the last queued normal
 * attack, and the Something_To_ListBAOS overloads only widen typed lists so they can build a
 * BattleActionSkill.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class has no Unity base class and keeps its results in two public lists. Callers run a
/// HandleResult overload and then read list and list_DeadPetIndex through the shared Instance.
/// Whatever those lists still hold between calls is therefore seen by every user of the singleton.
/// </summary>
public class BattleProcess
{
    public const float F_MoreTimeAttackTime = 0.5f;
    public const float F_SkillAnimTime = 2.2f;
    /// <summary>
    /// F_Sacrifice_ProcessTime (1.5) is read by HandleNegSkill. When a Sacrifice effect is found,
    /// it becomes the f_ProcessTime of the last queued normal attack, and it is handed back as the
    /// custom end delay for the skill group that holds the effect.
    /// </summary>
    public const float F_Sacrifice_ProcessTime = 1.5f;

    /// <summary>
    /// These start/end pairs are passed to Init as its first two arguments. Most single-skill
    /// actions in HandleResult use the SkillCastDebuff pair whatever their own kind. The other
    /// pairs are used only where the code names them: Charge for a Focus cast, Shield for a
    /// protection shield, Violentrage for op 7, and so on.
    /// </summary>
    public const float F_BePoison_StartDelay = 0.3f;
    public const float F_BePoison_EndDelay = 0.5f;
    public const float F_SkillAttack_StartDelay = 0.2f;
    public const float F_SkillAttack_EndDelay = 0.8f;
    /// <summary>
    /// This is the shared default pair (0.2, 0.5). The grouped direct-show action adds 0.1 to the
    /// start, giving 0.3 and 0.5, unless an op 35 message is in the group, in which case both
    /// delays become 0.
    /// </summary>
    public const float F_SkillCastDebuff_StartDelay = 0.2f;
    public const float F_SkillCastDebuff_EndDelay = 0.5f;
    public const float F_SkillRecover_StartDelay = 0.2f;
    public const float F_SkillRecover_EndDelay = 0.5f;
    public const float F_Shield_StartDelay = 0.2f;
    public const float F_Shield_EndDelay = 0.5f;
    /// <summary>
    /// This pair is not the one that times a normal hit. Normal hits built in HandleResult use the
    /// F_Attack pair below.
    /// </summary>
    public const float F_Normal_StartDelay = 0.2f;
    public const float F_Normal_EndDelay = 0.5f;
    public const float F_Violentrage_StartDelay = 0.2f;
    public const float F_Violentrage_EndDelay = 0.5f;
    public const float F_Charge_StartDelay = 0.2f;
    public const float F_Charge_EndDelay = 0.5f;
    /// <summary>
    /// The AddAttack and AddRecover pairs time the bonus-number actions that HandleResult queues
    /// after an entry's skill groups. Both start at 0.05, and only their end delays differ (0.3 and
    /// 0.5).
    /// </summary>
    public const float F_AddAttack_StartDelay = 0.05f;
    public const float F_AddAttack_EndDelay = 0.3f;
    public const float F_AddRecover_StartDelay = 0.05f;
    public const float F_AddRecover_EndDelay = 0.5f;
    public const float F_SuckBlood_StartDelay = 0.2f;
    public const float F_SuckBlood_EndDelay = 0.4f;
    /// <summary>
    /// The Recover pair times the plain recover action queued when an attack entry reports
    /// recoveryHp or finalRecoveryHp above zero.
    /// </summary>
    public const float F_Recover_StartDelay = 0.05f;
    public const float F_Recover_EndDelay = 0.2f;
    /// <summary>
    /// This pair times every normal attack built from sufferAttack. When the entry's status is 1 or
    /// 2, the end delay 0.35 is replaced by a literal 1.05, and the end delay Init stores is then
    /// copied into f_ProcessTime.
    /// </summary>
    public const float F_Attack_StartDelay = 0.1f;
    public const float F_Attack_EndDelay = 0.35f;
    /// <summary>
    /// F_SkillShow_EndDelay (0.5) ends the negative-effect group that follows a normal attack
    /// whenever HandleNegSkill leaves the custom delay at -1.
    /// </summary>
    public const float F_SkillShow_StartDelay = 0f;
    public const float F_SkillShow_EndDelay = 0.5f;
    /// <summary>
    /// These pairs time between-turn effects in HandleResult(KeepFighting). The NegRecover pair is
    /// applied twice: to each per-caster action and again to the BattleActionGroup that wraps them.
    /// </summary>
    public const float F_KeepFighting_CapRecover_StartDelay = 0.3f;
    public const float F_KeepFighting_CapRecover_EndDelay = 1.2f;
    public const float F_KeepFighting_NegRecover_StartDelay = 0.3f;
    public const float F_KeepFighting_NegRecover_EndDelay = 1.2f;
    /// <summary>
    /// The CapSuck pair times both the SuckBlood and the Scorpion actions built from a KeepFighting
    /// message.
    /// </summary>
    public const float F_KeepFighting_CapSuck_StartDelay = 0.3f;
    public const float F_KeepFighting_CapSuck_EndDelay = 1.2f;
    /// <summary>
    /// This fixed value is passed as the skill id for op 31 messages in place of any id the message
    /// carries. Every op 31 display is therefore built with the same index.
    /// </summary>
    public const int I_Rage_Skill_Index = 9999;

    /// <summary>
    /// This field is set only inside the Instance getter.
    /// </summary>
    private static BattleProcess _BattleProcess;
    public static BattleProcess Instance
    {
        get
        {
            // The first read creates the object and later reads return the same one, so the two
            // lists below persist from one HandleResult call to the next.
            if (_BattleProcess == null)
            {
                _BattleProcess = new BattleProcess();
            }
            return _BattleProcess;
        }
    }

    /// <summary>
    /// Holds the indices of pets whose hp reached zero or less while the current queue was built.
    /// HandleResult(ActionParameter) empties it on entry. Most additions check Contains first. The
    /// first scan of attacks and the KeepFighting SuckBlood and Scorpion loops add without that
    /// check, so the same index can appear more than once.
    /// </summary>
    public List<int> list_DeadPetIndex = new List<int>();
    /// <summary>
    /// Holds the output queue of display actions in the order they were added.
    /// HandleResult(KeepFighting) clears it first, but HandleResult(ActionParameter) only appends,
    /// so actions left from an earlier call stay ahead of the new ones.
    /// </summary>
    public List<BattleAction> list = new List<BattleAction>();

    /// <summary>
    /// Builds display actions for one action result. For each attack entry the queue receives, in
    /// order: directly shown status skills, animated skill casts followed by their batched attack,
    /// recover and debuff groups, the recover and attack bonus numbers, cast debuffs, the normal
    /// hit with any blood suck, and the remaining negative effects. Round prompts for enemy active
    /// skills come last, after all attack entries.
    /// </summary>
    public void HandleResult(ActionParameter aAP)
    {
        // Only the dead list is reset here. The action queue is left as it is.
        if (list_DeadPetIndex.Count > 0)
        {
            list_DeadPetIndex.Clear();
        }

        //记录死亡的对象
        if (aAP.attacks != null)
        {
            // This first scan records deaths reported directly on each attack entry before any
            // action is built: the attacker by its leftHp, and every suffer and shared target by
            // curhp. None of these adds checks Contains, so later Contains checks in the branches
            // are what stop further repeats.
            foreach (var item in aAP.attacks)
            {
                if (item.leftHp <= 0)
                {
                    list_DeadPetIndex.Add(item.attacker_index);
                }
                if (item.sufferAttack != null)
                {
                    foreach (var sufferitem in item.sufferAttack)
                    {
                        if (sufferitem.curhp <= 0)
                        {
                            list_DeadPetIndex.Add(sufferitem.pve_index);
                        }
                    }
                }
                if (item.sharedAttack != null)
                {
                    foreach (var sharedItem in item.sharedAttack)
                    {
                        if (sharedItem.curhp <= 0)
                        {
                            list_DeadPetIndex.Add(sharedItem.pve_index);
                        }
                    }
                }
            }
        }

        //处理单次攻击
        if (aAP.attacks != null)
        {
            // This second scan goes over the same entries. Each entry is turned into actions on
            // its own, and those actions are tied to item.attacker_index.
            foreach (var item in aAP.attacks)
            {
                // Skill messages are handled in two passes over castSkill. The first collects ops
                // shown directly as icons, and the second collects ops that get an animated cast.
                // An op in neither set produces nothing here.
                if (item.castSkill != null && item.castSkill.Count > 0)
                {
                    #region Deal with Skill_Cast order by order
                    //直接显示skill图片，通过SkillAnim显示的类型
                    List<Skill_Cast> list_DirectSkill = new List<Skill_Cast>();
                    // In the direct-show filter, the Poison, StunDebuff and WishEvil_DebuffPoison
                    // enum values and the literals 11, 13, 31, 33, 35, 44 and 71 always qualify.
                    // Op 63 qualifies only while BanBattle.g_B_UseBall is false.
                    foreach (var skillMsg in item.castSkill)
                    {
                        if (skillMsg.op == (int)BattleAction.SkillType.Poison)//3
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == 11)
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == (int)BattleAction.SkillType.StunDebuff)//12
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == 13)
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == 31)
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == 33)
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == 35)
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == 44)
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == (int)BattleAction.SkillType.WishEvil_DebuffPoison)//49
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        if (skillMsg.op == 71)
                        {
                            list_DirectSkill.Add(skillMsg);
                        }
                        // Op 63 is split by this flag. With g_B_UseBall false it is handled in
                        // this direct-show pass; with it true the animated pass picks it up.
                        // Either way each op 63 message is built once.
                        if (BanBattle.g_B_UseBall == false)
                        {
                            if (skillMsg.op == 63)//扳直或混乱后，打脸显示问题
                            {
                                list_DirectSkill.Add(skillMsg);
                            }
                        }
                    }
                    if (list_DirectSkill.Count > 0)
                    {
                        // Each qualifying message adds one show entry here, and the whole list
                        // becomes a single BattleActionSkill after the loop. Op 63 is the
                        // exception: it queues its own action at once.
                        List<BattleActionOnceSkill> list_DirectShowSkill = new List<BattleActionOnceSkill>();
                        // This is set when any op 35 message is present. It switches the whole
                        // group's delays to 0 and 0, not just the delays of the op 35 entry.
                        bool hasPosition = false;
                        foreach (var skillMsg in list_DirectSkill)
                        {
                            if (skillMsg.op == (int)BattleAction.SkillType.Poison)//3
                            {
                                // The cast assumes the message really is a Debuff_SKill_cast. With
                                // as, any other type gives null, and the next member read throws.
                                Debuff_SKill_cast debuff_dot = skillMsg as Debuff_SKill_cast;
                                BattleActionOnceSkill tmpBaos = null;
                                // trigger_negEffectId chooses the receive action: 0 builds
                                // RecievePoison with hp loss, current hp and a death check, 1
                                // RecieveSeal, 2 RecieveFrozen and 3 RecieveDisease. Any other
                                // value logs an error and leaves tmpBaos null, so nothing is
                                // added.
                                if (debuff_dot.trigger_negEffectId == 0)//中毒
                                {
                                    tmpBaos = new BattleActionOnceSkillRecievePoison(debuff_dot.curRound, debuff_dot.loseHp, debuff_dot.curHp, debuff_dot.trigger_negskill, 0);
                                    // Only the poison case carries hp, so only it can mark a
                                    // death. Contains keeps the index from being listed twice when
                                    // the first scan already recorded it.
                                    if (debuff_dot.curHp <= 0)
                                    {
                                        if (list_DeadPetIndex.Contains(debuff_dot.pve_index) == false)
                                        {
                                            list_DeadPetIndex.Add(debuff_dot.pve_index);
                                        }
                                    }
                                }
                                else if (debuff_dot.trigger_negEffectId == 1)//封印
                                {
                                    tmpBaos = new BattleActionOnceSkillRecieveSeal(debuff_dot.curRound, debuff_dot.trigger_negskill);//攻击者白磷弹
                                }
                                else if (debuff_dot.trigger_negEffectId == 2)//冰封
                                {
                                    tmpBaos = new BattleActionOnceSkillRecieveFrozen(debuff_dot.curRound, debuff_dot.trigger_negskill);//攻击者白磷弹
                                }
                                else if (debuff_dot.trigger_negEffectId == 3)//疾病...炸弹人
                                {
                                    tmpBaos = new BattleActionOnceSkillRecieveDisease(debuff_dot.curRound, debuff_dot.trigger_negskill);//攻击者漏勺弹  
                                }
                                else
                                {
                                    Debug.LogError("Error");
                                }
                                // This null check is what turns the error case above into "add
                                // nothing" instead of adding a null entry.
                                if (tmpBaos != null)
                                {
                                    list_DirectShowSkill.Add(tmpBaos);//放在list里
                                }
                            }
                            else if (skillMsg.op == 11)
                            {
                                WeakenDebuffCast wdc = skillMsg as WeakenDebuffCast;//攻击者三角标枪击（4 无法使用防御类技能）
                                // trigger_negEffectId maps to the debuff type passed on: 1 to 1, 2
                                // to 2, 4 to 4 and 6 to 12. Value 3 builds a Brambles action and 5
                                // a Cripple action, and those two may carry a hurt. Values outside
                                // 1 to 6 add nothing and log nothing.
                                if (wdc.trigger_negEffectId == 1)
                                {
                                    list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveDebuff(wdc.curRound, wdc.trigger_skill, 1));//宿主被三角标枪击命中 （技能BUF，发生位置）
                                }
                                else if (wdc.trigger_negEffectId == 2)
                                {
                                    list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveDebuff(wdc.curRound, wdc.trigger_skill, 2));
                                }
                                else if (wdc.trigger_negEffectId == 3)
                                {
                                    BattleActionOnceHurt baoh = null;
                                    // The hurt is optional. When wdc.suffer is null, the Brambles
                                    // action is still added, with a null hurt, rather than being
                                    // skipped.
                                    if (wdc.suffer != null)
                                    {
                                        baoh = new BattleActionOnceHurt(wdc.suffer);
                                    }
                                    list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveBrambles(wdc.curRound, wdc.trigger_skill, baoh));
                                }
                                else if (wdc.trigger_negEffectId == 4)
                                {
                                    list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveDebuff(wdc.curRound, wdc.trigger_skill, 4));
                                }
                                else if (wdc.trigger_negEffectId == 5)
                                {
                                    BattleActionOnceHurt baoh = null;
                                    // As in the Brambles case, a null suffer gives a Cripple
                                    // action with no hurt instead of dropping it.
                                    if (wdc.suffer != null)
                                    {
                                        baoh = new BattleActionOnceHurt(wdc.suffer);
                                    }
                                    list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveCripple(wdc.curRound, wdc.trigger_skill, baoh));//被跳崖命中
                                }
                                else if (wdc.trigger_negEffectId == 6)
                                {
                                    // Effect 6 is shown as debuff type 12, the same type op 6
                                    // effect 6 uses in the animated pass below.
                                    list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveDebuff(wdc.curRound, wdc.trigger_skill, 12));
                                }
                            }
                            else if (skillMsg.op == (int)BattleAction.SkillType.StunDebuff)//12
                            {
                                StunDebuff stun = skillMsg as StunDebuff;
                                // Stun messages supply their duration through round and their
                                // skill through trigger_skilL_Id. No death or hp data is read.
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveStun(stun.round, stun.trigger_skilL_Id));
                            }
                            else if (skillMsg.op == 13)
                            {
                                Polymorph_Sheep_Debuff pd = skillMsg as Polymorph_Sheep_Debuff;
                                // Polymorph becomes a generic receive-debuff action of type 10,
                                // matching the type op 10 uses when the spell is cast.
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveDebuff(pd.round, pd.trigger_skilL_Id, 10));
                            }
                            else if (skillMsg.op == 31)
                            {
                                ViolentBuff vb = skillMsg as ViolentBuff;
                                // This uses leavingRound as the duration and the fixed
                                // I_Rage_Skill_Index as the skill id, shown as debuff type 11.
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveDebuff(vb.leavingRound, I_Rage_Skill_Index, 11));//Rage Debuff 攻击方技能并且直接显示在头上
                            }
                            else if (skillMsg.op == 33)
                            {
                                EnhanceBWH_Buff EnBuff = skillMsg as EnhanceBWH_Buff;
                                // Ops 33, 35 and 44 all become RecieceGood entries that differ
                                // only in WhichType. Op 44 also passes rt.pveIndex.
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecieceGood(EnBuff.round, EnBuff.trigger_id, BattleActionOnceSkillRecieceGood.WhichType.EnhanceBWH));
                            }
                            else if (skillMsg.op == 35)
                            {
                                IcePiece_Buff iceBuff = skillMsg as IcePiece_Buff;
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecieceGood(iceBuff.round, iceBuff.trigger_id, BattleActionOnceSkillRecieceGood.WhichType.IcePiece));
                                // This flag is the one place that asks for zero delays; see the
                                // Init choice after the loop.
                                hasPosition = true;
                            }
                            else if (skillMsg.op == 44)
                            {
                                Roar_Trigger rt = skillMsg as Roar_Trigger;
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecieceGood(rt.round, rt.trigger_id, BattleActionOnceSkillRecieceGood.WhichType.Roar, rt.pveIndex));
                            }
                            else if (skillMsg.op == (int)BattleAction.SkillType.WishEvil_DebuffPoison)//49
                            {
                                WishEvil_Poison wePoison = skillMsg as WishEvil_Poison;
                                // The WishEvil poison reuses the poison receive action, passing
                                // leftRound, hurt and curHp, and passing 0 as the last argument as
                                // the op 3 case does. Its death check uses whoSuffer as the pet
                                // index.
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecievePoison(wePoison.leftRound, wePoison.hurt, wePoison.curHp, wePoison.trigger_pskill, 0));
                                if (wePoison.curHp <= 0)
                                {
                                    if (list_DeadPetIndex.Contains(wePoison.whoSuffer) == false)
                                    {
                                        list_DeadPetIndex.Add(wePoison.whoSuffer);
                                    }
                                }
                            }
                            else if (skillMsg.op == 71)
                            {
                                Breath_Reduce_Defend_Debuff bred = skillMsg as Breath_Reduce_Defend_Debuff;
                                // Breath debuffs are shown as debuff type 13, the same type op 70
                                // uses for its cast display in the animated pass.
                                list_DirectShowSkill.Add(new BattleActionOnceSkillRecieveDebuff(bred.leftRound, bred.trigger_pskil, 13));
                            }
                            else if (skillMsg.op == 63)
                            {
                                #region EnemyCastSkill
                                // Unlike the other direct-show ops, op 63 is queued at once as its
                                // own BattleActionSkill. It therefore lands in the queue before
                                // the grouped direct-show action built after this loop.
                                EnemyCastSkill enemyCastSkill = skillMsg as EnemyCastSkill;
                                BattleActionOnceSkillDoubleHit dh = new BattleActionOnceSkillDoubleHit(enemyCastSkill.trigger_pskill);
                                foreach (var sufferInfo in enemyCastSkill.sufferList)
                                {
                                    // Only sufferAttack[0] of each suffer entry is read, so each
                                    // entry needs at least one element. Primitive damage is passed
                                    // as 0, and the damage type comes from sufferInfo.type rather
                                    // than from the suffer's attackType.
                                    BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(sufferInfo.sufferAttack[0].pve_index, 0, sufferInfo.sufferAttack[0].finalDamage, sufferInfo.sufferAttack[0].curhp, sufferInfo.sufferAttack[0].shieldEnegy, sufferInfo.sufferAttack[0].godShieldEnegy, sufferInfo.type);
                                    if (sufferInfo.sufferAttack[0].curhp <= 0)
                                    {
                                        if (list_DeadPetIndex.Contains(sufferInfo.sufferAttack[0].pve_index) == false)
                                        {
                                            list_DeadPetIndex.Add(sufferInfo.sufferAttack[0].pve_index);
                                        }
                                    }
                                    // Shared hurts are kept only when sharedDamage is above 0, and
                                    // each kept one is checked for death. sharedAttack and
                                    // sufferList are iterated without a null check, so both must
                                    // be present.
                                    foreach (var sharedItem in sufferInfo.sharedAttack)
                                    {
                                        if (sharedItem.sharedDamage > 0)
                                        {
                                            tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                            if (sharedItem.curhp <= 0)
                                            {
                                                if (list_DeadPetIndex.Contains(sharedItem.pve_index) == false)
                                                {
                                                    list_DeadPetIndex.Add(sharedItem.pve_index);
                                                }
                                            }
                                        }
                                    }

                                    #region NegativeEffect
                                    // HandleNegSkill appends this target's negative-effect
                                    // displays to the hurt's own list. The custom end delay it may
                                    // return is held in a local that is never read again, so a
                                    // Sacrifice here only changes the timing of the last queued
                                    // action.
                                    float customValue1 = -1f;
                                    HandleNegSkill(tmpHurt.list_NegSkill, sufferInfo.NegAttack, ref customValue1);
                                    #endregion

                                    dh.list_Hurt.Add(tmpHurt);

                                }

                                // The single skill is wrapped in a one-element list because
                                // BattleActionSkill takes a list of BattleActionOnceSkill.
                                List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                                list4.Add(dh);
                                BattleActionSkill ba4 = new BattleActionSkill(list4);
                                ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                                list.Add(ba4);
                                #endregion
                            }
                        }
                        #region Position
                        // No group is queued when every qualifying message was op 63 or fell
                        // through its sub-cases.
                        if (list_DirectShowSkill.Count > 0)
                        {
                            BattleActionSkill ba = new BattleActionSkill(list_DirectShowSkill);
                            if (hasPosition)//發生的位置
                            {
                                // With an op 35 message present, the whole group starts and ends
                                // with no delay.
                                ba.Init(0f, 0f, item.attacker_index);
                            }
                            else
                            {
                                // Otherwise the start is 0.2 + 0.1 = 0.3 and the end is 0.5.
                                ba.Init(BattleProcess.F_SkillCastDebuff_StartDelay + .1f, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            }
                            list.Add(ba);
                        }
                        #endregion
                    }

                    // The collection list is emptied and reused to gather the ops for the second
                    // pass.
                    list_DirectSkill.Clear();

                    //放在SkillFrame里，有动画效果的
                    foreach (var skill in item.castSkill)
                    {
                        if (skill.op == 63)
                        {
                            // This is reached only when g_B_UseBall is true, which is the opposite
                            // of the condition in the direct-show pass.
                            if (BanBattle.g_B_UseBall)
                            {
                                list_DirectSkill.Add(skill);
                            }
                        }
                        else if (skill.op == 0 || skill.op == 1 || skill.op == 2 || skill.op == 4 || skill.op == 5 || skill.op == 6 || skill.op == 7 || skill.op == 8 || skill.op == 9 || skill.op == 10
                            || skill.op == 32 || skill.op == 34 || skill.op == 36 || skill.op == 37 || skill.op == 38 || skill.op == 39 || skill.op == 40 || skill.op == 42 || skill.op == 43
                            || skill.op == 45 || skill.op == 46 || skill.op == 48 || skill.op == 50 || skill.op == 51 || skill.op == 52 || skill.op == 54 || skill.op == 55 || skill.op == 56
                            || skill.op == 57 || skill.op == 58 || skill.op == 59 || skill.op == 60 || skill.op == 61 || skill.op == 62 || skill.op == 64 || skill.op == 65 || skill.op == 67
                            || skill.op == 68 || skill.op == 69 || skill.op == 70 || skill.op == 75 || skill.op == 76 || skill.op == 90)
                        {
                            // Ops in this set get an animated cast. An op that is neither listed
                            // here nor 63 is dropped without a warning. A listed op that no branch
                            // below handles reaches the final warning instead.
                            list_DirectSkill.Add(skill);
                        }
                    }

                    // Attack, recover and other-debuff casts are gathered here rather than queued
                    // at once. All of one entry's casts of each kind then play as one action,
                    // queued after the loop.
                    List<BattleActionOnceSkillAttack> list_SkillAttack = new List<BattleActionOnceSkillAttack>();
                    List<BattleActionOnceSkillRecover> list_SkillRecover = new List<BattleActionOnceSkillRecover>();

                    List<BattleActionOnceSkillCastOtherDebuff> list_CastOtherDebuff = new List<BattleActionOnceSkillCastOtherDebuff>();

                    foreach (var skill in list_DirectSkill)
                    {
                        //施放Attack类技能(符2，禁咒1，隔山打牛，喷火)
                        if (skill.op == (int)BattleAction.SkillType.Attack)//0
                        {
                            #region Attack
                            Attack_Skill_Cast attackSkill = skill as Attack_Skill_Cast;
                            BattleAction.PropertyType tmpType = BattleAction.PropertyType.Fire;
                            // attack_type values 0 to 4 map to Fire, Water, Wood, Light and Dark.
                            // Any other value keeps the Fire default, so an attack_type of 7 is
                            // shown as Fire.
                            switch (attackSkill.attack_type)
                            {
                                case 0:
                                    tmpType = BattleAction.PropertyType.Fire;
                                    break;
                                case 1:
                                    tmpType = BattleAction.PropertyType.Water;
                                    break;
                                case 2:
                                    tmpType = BattleAction.PropertyType.Wood;
                                    break;
                                case 3:
                                    tmpType = BattleAction.PropertyType.Light;
                                    break;
                                case 4:
                                    tmpType = BattleAction.PropertyType.Dark;
                                    break;
                                default:
                                    break;
                            }
                            BattleActionOnceSkillAttack _BAOSA_0 = new BattleActionOnceSkillAttack(attackSkill.trigger_pskill, tmpType);
                            // Op 0 has a single suffer, so one hurt is added, with primitive and
                            // final damage, shields and attack type all taken from it. The skill
                            // attack is batched, not queued here.
                            _BAOSA_0.list_Hurts.Add(new BattleActionOnceHurt(attackSkill.suffer.pve_index, attackSkill.suffer.primitiveDamage, attackSkill.suffer.finalDamage, attackSkill.suffer.curhp, attackSkill.suffer.shieldEnegy, attackSkill.suffer.godShieldEnegy, attackSkill.suffer.attackType));
                            list_SkillAttack.Add(_BAOSA_0);
                            if (attackSkill.suffer.curhp <= 0)
                            {
                                if (list_DeadPetIndex.Contains(attackSkill.suffer.pve_index) == false)
                                {
                                    list_DeadPetIndex.Add(attackSkill.suffer.pve_index);
                                }
                            }

                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.ComboAttack)//36
                        {
                            #region ComboAttack
                            // Ops 36, 37, 9, 58 and 61 share one shape. An outer skill action
                            // holds one BattleActionOnceEntireHurt per suffer entry, each with its
                            // shared hurts and its own negative effects, and it is queued at once
                            // with the default delay pair. An absent or empty sufferList still
                            // queues the skill, with no hurts.
                            SkillDamage comboDamage = skill as SkillDamage;
                            BattleActionOnceSkillAttackCombo aC = new BattleActionOnceSkillAttackCombo(comboDamage.trigger_pskill);
                            if (comboDamage.sufferList != null && comboDamage.sufferList.Count > 0)
                            {
                                foreach (var comboAttack in comboDamage.sufferList)
                                {
                                    // Primitive damage is 0 here. Only final damage, current hp,
                                    // shields and attack type come from sufferAttack[0].
                                    BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(comboAttack.sufferAttack[0].pve_index, 0, comboAttack.sufferAttack[0].finalDamage, comboAttack.sufferAttack[0].curhp, comboAttack.sufferAttack[0].shieldEnegy, comboAttack.sufferAttack[0].godShieldEnegy, comboAttack.sufferAttack[0].attackType);
                                    if (comboAttack.sufferAttack[0].curhp <= 0)
                                    {
                                        if (list_DeadPetIndex.Contains(comboAttack.sufferAttack[0].pve_index) == false)
                                        {
                                            list_DeadPetIndex.Add(comboAttack.sufferAttack[0].pve_index);
                                        }
                                    }
                                    // Unlike ops 62, 76 and 63, shared hurts here are added
                                    // without the sharedDamage filter and without a death check.
                                    if (comboAttack.sharedAttack != null && comboAttack.sharedAttack.Count > 0)
                                    {
                                        foreach (var sharedItem in comboAttack.sharedAttack)
                                        {
                                            tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                        }
                                    }

                                    #region NegativeEffect
                                    float customValue1 = -1f;
                                    HandleNegSkill(tmpHurt.list_NegSkill, comboAttack.NegAttack, ref customValue1);
                                    #endregion

                                    aC.list_Hurt.Add(tmpHurt);

                                }
                            }

                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(aC);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.DoubleFireFrame)//37
                        {
                            #region DoubleFire
                            SkillDamage doubleDamage = skill as SkillDamage;
                            // arg1 is passed through to the fire-frame action unchanged.
                            BattleActionOnceSkillFireFrameNew doubleAC = new BattleActionOnceSkillFireFrameNew(doubleDamage.trigger_pskill, doubleDamage.arg1);
                            if (doubleDamage.sufferList != null && doubleDamage.sufferList.Count > 0)
                            {
                                foreach (var tmp in doubleDamage.sufferList)
                                {
                                    BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(tmp.sufferAttack[0].pve_index, 0, tmp.sufferAttack[0].finalDamage, tmp.sufferAttack[0].curhp, tmp.sufferAttack[0].shieldEnegy, tmp.sufferAttack[0].godShieldEnegy, tmp.sufferAttack[0].attackType);
                                    if (tmp.sufferAttack[0].curhp <= 0)
                                    {
                                        if (list_DeadPetIndex.Contains(tmp.sufferAttack[0].pve_index) == false)
                                        {
                                            list_DeadPetIndex.Add(tmp.sufferAttack[0].pve_index);
                                        }
                                    }
                                    if (tmp.sharedAttack != null && tmp.sharedAttack.Count > 0)
                                    {
                                        foreach (var sharedItem in tmp.sharedAttack)
                                        {
                                            tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                        }
                                    }

                                    #region NegativeEffect
                                    float customValue1 = -1f;
                                    HandleNegSkill(tmpHurt.list_NegSkill, tmp.NegAttack, ref customValue1);
                                    #endregion

                                    doubleAC.list_Hurt.Add(tmpHurt);
                                }
                            }

                            List<BattleActionOnceSkill> list1 = new List<BattleActionOnceSkill>();
                            list1.Add(doubleAC);
                            BattleActionSkill ba1 = new BattleActionSkill(list1);
                            ba1.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba1);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.RepeatHit)//9
                        {
                            #region RepeatHit   去掉Stum使用新动画
                            SkillDamage stumDamage = skill as SkillDamage;
                            // This is the same build as the fire frame above with a different
                            // action class, and arg1 is again passed through.
                            BattleActionOnceSkillStumNew baoss = new BattleActionOnceSkillStumNew(stumDamage.trigger_pskill, stumDamage.arg1);
                            if (stumDamage.sufferList != null && stumDamage.sufferList.Count > 0)
                            {
                                foreach (var tmp in stumDamage.sufferList)
                                {
                                    BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(tmp.sufferAttack[0].pve_index, 0, tmp.sufferAttack[0].finalDamage, tmp.sufferAttack[0].curhp, tmp.sufferAttack[0].shieldEnegy, tmp.sufferAttack[0].godShieldEnegy, tmp.sufferAttack[0].attackType);
                                    if (tmp.sufferAttack[0].curhp <= 0)
                                    {
                                        if (list_DeadPetIndex.Contains(tmp.sufferAttack[0].pve_index) == false)
                                        {
                                            list_DeadPetIndex.Add(tmp.sufferAttack[0].pve_index);
                                        }
                                    }
                                    if (tmp.sharedAttack != null && tmp.sharedAttack.Count > 0)
                                    {
                                        foreach (var sharedItem in tmp.sharedAttack)
                                        {
                                            tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                        }
                                    }

                                    #region NegativeEffect
                                    float customValue1 = -1f;
                                    HandleNegSkill(tmpHurt.list_NegSkill, tmp.NegAttack, ref customValue1);
                                    #endregion

                                    baoss.list_Hurt.Add(tmpHurt);
                                }
                            }

                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(baoss);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Focus)//8
                        {
                            #region ChargeSkill
                            FocoEnergia charge = skill as FocoEnergia;
                            // Focus casts carry only the trigger skill id and use the Charge delay
                            // pair instead of the shared default.
                            BattleActionOnceSkillCharge boscharge = new BattleActionOnceSkillCharge(charge.trigger_skilL_Id);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(boscharge);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_Charge_StartDelay, BattleProcess.F_Charge_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        //施放shield类技能
                        else if (skill.op == (int)BattleAction.SkillType.Shield)//2
                        {
                            #region ProctionShield
                            ProtectionShield proctionShield = skill as ProtectionShield;
                            // The shield action takes every protected pet through pveIndexList at
                            // once. Something_To_ListBAOS only widens the typed list for the
                            // BattleActionSkill constructor.
                            BattleActionOnceSkillShield boss = new BattleActionOnceSkillShield(proctionShield.pveIndexList, proctionShield.trigger_pskill);
                            List<BattleActionOnceSkillShield> list_Shield = new List<BattleActionOnceSkillShield>();
                            list_Shield.Add(boss);
                            List<BattleActionOnceSkill> list3 = Something_To_ListBAOS(list_Shield);
                            BattleActionSkill ba3 = new BattleActionSkill(list3);
                            ba3.Init(BattleProcess.F_Shield_StartDelay, BattleProcess.F_Shield_EndDelay, item.attacker_index);
                            list.Add(ba3);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Recover)//1
                        {
                            #region Recover
                            Recover_Skill_Cast recoverSkill = skill as Recover_Skill_Cast;
                            // Recover casts are batched and are later queued together with the
                            // SkillRecover pair. Each one carries a single recover with its amount
                            // and resulting hp.
                            BattleActionOnceSkillRecover bor = new BattleActionOnceSkillRecover(recoverSkill.trigger_pskill);
                            bor.list_Recover.Add(new BattleActionOnceRecover(recoverSkill.recover.pve_index, recoverSkill.recover.recovery, recoverSkill.recover.curHp));
                            list_SkillRecover.Add(bor);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Taunt)//4
                        {
                            #region Taunt
                            Taunts_Skill_Cast taunt_skill = skill as Taunts_Skill_Cast;
                            // The taunt action takes a list of targets, so the single pveindex is
                            // wrapped in one. The duration is passed alongside.
                            List<int> taunt_list = new List<int>();
                            taunt_list.Add(taunt_skill.pveindex);
                            BattleActionOnceSkillTaunt baost = new BattleActionOnceSkillTaunt(taunt_list, taunt_skill.trigger_skill_Id, taunt_skill.duration);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(baost);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyRecover)//67
                        {
                            #region EnemyRecover
                            EnemyNormalSkill ens = skill as EnemyNormalSkill;
                            // Op 67 and op 5 both build BattleActionOnceSkillContinueRecover, from
                            // affect_Pet for op 67 and from benifit_Pet for op 5, each with its
                            // duration.
                            BattleActionOnceSkillContinueRecover boscr = new BattleActionOnceSkillContinueRecover(ens.affect_Pet, ens.trigger_skilL_Id, ens.duration);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(boscr);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Continue_Recover_InTurn)//5 梦境
                        {
                            #region Dream
                            DreamInTurn diturn = skill as DreamInTurn;
                            BattleActionOnceSkillContinueRecover bosc = new BattleActionOnceSkillContinueRecover(diturn.benifit_Pet, diturn.trigger_skill_Id, diturn.duration);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(bosc);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == 34)
                        {
                            #region IcePiece
                            IcePiece ice = skill as IcePiece;
                            // Op 34 and op 32 build the same cast-good action type and differ in
                            // WhichType. Op 34 is queued with zero delays, while op 32 uses the
                            // default pair.
                            BattleActionOnceSkillCastGood boss = new BattleActionOnceSkillCastGood(ice.duration, ice.trigger_skill_Id, ice.benifit_Pet, BattleActionOnceSkillCastGood.WhichType.IcePiece);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(boss);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(0f, 0f, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == 32)
                        {
                            #region EnhanceBWH
                            EnhanceBWH ice = skill as EnhanceBWH;
                            BattleActionOnceSkillCastGood boss = new BattleActionOnceSkillCastGood(ice.duration, ice.trigger_skill_Id, ice.benifit_Pet, BattleActionOnceSkillCastGood.WhichType.EnhanceBWH);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(boss);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.MercyHeart)//38
                        {
                            #region MercyHeart
                            MercyHeart mh = skill as MercyHeart;
                            // Mercy takes its round as the action's last argument, together with
                            // the benefiting pet and trigger skill id.
                            BattleActionOnceSkillDoMercy bosm = new BattleActionOnceSkillDoMercy(mh.benifit_Pet, mh.trigger_skill_id, mh.round);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(bosm);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Empire_Defend)//40
                        {
                            #region EmpireDefend
                            Empire_Defend ed = skill as Empire_Defend;
                            // reflectRound is the only duration-like value passed for the empire
                            // defend cast.
                            BattleActionOnceSkillEmpireDefend baose = new BattleActionOnceSkillEmpireDefend(ed.trigger_id, ed.pveindex, ed.reflectRound);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(baose);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Empire_Defend_EveryRound)//42
                        {
                            Empire_Defend_EveryRound empireDefend = skill as Empire_Defend_EveryRound;
                            // The round is reduced by one before use, so a server curRound of 3 is
                            // passed as 2. The action is shown as debuff type 15.
                            BattleActionOnceSkillRecieveDebuff ba1 = new BattleActionOnceSkillRecieveDebuff(empireDefend.curRound - 1,  //减一是特意这么做的，由于客户端回合数比服务端少一回合，服务告诉客户端是这一回合开始生效，则这一回合播放皇阶防御动画，
                                                                                                                                                 //但实际上还未生效无效果，故服务所发回合-1 到客户端即可得到下一回合播放此动画，以上没有无效果的地方。
                                empireDefend.triggerId, 15); //少一回合是整体的少一回合，从第二回合开始播放方能理解为正确意思。
                            List<BattleActionOnceSkill> list1 = new List<BattleActionOnceSkill>();
                            list1.Add(ba1);
                            BattleActionSkill ba = new BattleActionSkill(list1);
                            ba.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba);
                        }
                        //施放CastOtherDebuff类技能(符1，禁咒2)
                        else if (skill.op == 6)
                        {
                            #region CastOtherDebuff
                            WeakenVulnerable weakenDebuff = skill as WeakenVulnerable;
                            // debufEffectId values 1 to 5 pass through as the debuff type, and 6
                            // becomes 12. Any other value logs an error and adds nothing. Every
                            // entry is batched, with its duration taken from
                            // negEf.parameter.round.
                            if (weakenDebuff.debufEffectId == 1)
                            {
                                list_CastOtherDebuff.Add(new BattleActionOnceSkillCastOtherDebuff(weakenDebuff.negEf.parameter.round, weakenDebuff.suffer_index, weakenDebuff.trigger_skill_Id, 1));
                            }
                            else if (weakenDebuff.debufEffectId == 2)
                            {
                                list_CastOtherDebuff.Add(new BattleActionOnceSkillCastOtherDebuff(weakenDebuff.negEf.parameter.round, weakenDebuff.suffer_index, weakenDebuff.trigger_skill_Id, 2));
                            }
                            else if (weakenDebuff.debufEffectId == 3)
                            {
                                list_CastOtherDebuff.Add(new BattleActionOnceSkillCastOtherDebuff(weakenDebuff.negEf.parameter.round, weakenDebuff.suffer_index, weakenDebuff.trigger_skill_Id, 3));
                            }
                            else if (weakenDebuff.debufEffectId == 4)
                            {
                                list_CastOtherDebuff.Add(new BattleActionOnceSkillCastOtherDebuff(weakenDebuff.negEf.parameter.round, weakenDebuff.suffer_index, weakenDebuff.trigger_skill_Id, 4));
                            }
                            else if (weakenDebuff.debufEffectId == 5)
                            {
                                list_CastOtherDebuff.Add(new BattleActionOnceSkillCastOtherDebuff(weakenDebuff.negEf.parameter.round, weakenDebuff.suffer_index, weakenDebuff.trigger_skill_Id, 5));
                            }
                            else if (weakenDebuff.debufEffectId == 6)//暗尘弥漫
                            {
                                list_CastOtherDebuff.Add(new BattleActionOnceSkillCastOtherDebuff(weakenDebuff.negEf.parameter.round, weakenDebuff.suffer_index, weakenDebuff.trigger_skill_Id, 12));
                            }
                            else
                            {
                                Debug.LogError("Can not come here");
                            }
                            #endregion
                        }
                        else if (skill.op == 10)
                        {
                            #region PolymorphSheep
                            Polymorph_Sheep psd = skill as Polymorph_Sheep;
                            if (psd.targets != null && psd.targets.Count > 0)
                            {
                                // Each target gets one debuff entry of type 10 with its own round
                                // and target index. A null or empty target list adds nothing.
                                foreach (var tmp in psd.targets)
                                {
                                    list_CastOtherDebuff.Add(new BattleActionOnceSkillCastOtherDebuff(tmp.round, tmp.toWHo, psd.trigger_skilL_Id, 10));
                                }
                            }
                            #endregion
                        }
                        else if (skill.op == 7)
                        {
                            #region ViolentRage
                            ViolentRage vr = skill as ViolentRage;
                            // The hp the attacker loses is shown as a hurt on the attacker itself.
                            // loseHp is used for both primitive and final damage, the two shield
                            // values come from the message, and the type is Property_Type.All.
                            BattleActionOnceHurt add = new BattleActionOnceHurt(item.attacker_index, vr.loseHp, vr.loseHp, vr.curHp, vr.ProtectionShield, vr.shieldGrass, Property_Type.All);//判断一下是不是由于自己取消造成的
                            BattleActionOnceSkillViolentrage boss = new BattleActionOnceSkillViolentrage(vr.trigger_skill_Id, add, vr.addedAttack);
                            List<BattleActionOnceSkill> list3 = new List<BattleActionOnceSkill>();
                            list3.Add(boss);
                            BattleActionSkill ba3 = new BattleActionSkill(list3);
                            ba3.Init(BattleProcess.F_Violentrage_StartDelay, BattleProcess.F_Violentrage_EndDelay, item.attacker_index);
                            list.Add(ba3);
                            #endregion
                        }
                        else if (skill.op == 43)
                        {
                            #region Roar All Have FirstEffect
                            Roar roar = skill as Roar;
                            // Roar carries one hurt with zero primitive damage and one RecieceGood
                            // entry per index in benefit_who. All entries share the roar's round
                            // and trigger id.
                            BattleActionOnceHurt baoh = new BattleActionOnceHurt(roar.pveIndex, 0, roar.hurtHp, roar.curHp, roar.shieldNormal, roar.shieldGrass, Property_Type.All);
                            List<BattleActionOnceSkillRecieceGood> list_BenefitWho = new List<BattleActionOnceSkillRecieceGood>();
                            foreach (var good in roar.benefit_who)
                            {
                                list_BenefitWho.Add(new BattleActionOnceSkillRecieceGood(roar.round, roar.trigger_id, BattleActionOnceSkillRecieceGood.WhichType.Roar, good));
                            }
                            BattleActionOnceSkillRoar boss = new BattleActionOnceSkillRoar(roar.trigger_id, baoh, list_BenefitWho);
                            List<BattleActionOnceSkill> list3 = new List<BattleActionOnceSkill>();
                            list3.Add(boss);
                            BattleActionSkill ba3 = new BattleActionSkill(list3);
                            ba3.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba3);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.GodFarm)//39
                        {
                            #region dealType39
                            GodFarm god = skill as GodFarm;
                            // The GodFarm action needs only the trigger skill and the benefiting
                            // pet.
                            BattleActionOnceSkillGodFarm bosg = new BattleActionOnceSkillGodFarm(god.trigger_skill_id, god.benifit_Pet);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(bosg);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.DamageRecover)//46
                        {
                            #region DamageRecover
                            DamageRecover dr = skill as DamageRecover;
                            // Op 46 produces two displays: its hurts go into the batched skill
                            // attack and its recover into the batched skill recover, so it appears
                            // in both groups after the loop. TransPropertyType converts the
                            // message type for the skill action, while each hurt keeps dr.type.
                            BattleActionOnceSkillAttack get46 = new BattleActionOnceSkillAttack(dr.trigger_pskill, BanTools.TransPropertyType((int)dr.type));
                            foreach (var eachHurt in dr.hurt)
                            {
                                get46.list_Hurts.Add(new BattleActionOnceHurt(eachHurt.pve_index, 0, eachHurt.hurt, eachHurt.curHp, 0, 0, dr.type));
                                if (eachHurt.curHp <= 0)
                                {
                                    if (list_DeadPetIndex.Contains(eachHurt.pve_index) == false)
                                    {
                                        list_DeadPetIndex.Add(eachHurt.pve_index);
                                    }
                                }
                            }
                            list_SkillAttack.Add(get46);

                            BattleActionOnceSkillRecover baosr46 = new BattleActionOnceSkillRecover(dr.trigger_pskill);
                            baosr46.list_Recover.Add(new BattleActionOnceRecover(dr.reco.pve_index, dr.reco.recovery, dr.reco.curHp));
                            list_SkillRecover.Add(baosr46);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyChangePearl)//50
                        {
                            #region EnemyChangePearl
                            EnemyChangPearl cp = skill as EnemyChangPearl;
                            // Op 50 passes a single from/to pair to the change action, and op 51
                            // below passes whole arrays.
                            BattleActionOnceSkillChangePearl bocp = new BattleActionOnceSkillChangePearl(cp.trigger_skilL_Id, cp.pearlfrom, cp.pearlto);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(bocp);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyChangePearlArr)//51
                        {
                            #region EnemyChangePearlArr
                            EnemyChangPearlArr cp = skill as EnemyChangPearlArr;
                            BattleActionOnceSkillChangePearlArr bocpa = new BattleActionOnceSkillChangePearlArr(cp.trigger_skilL_Id, cp.pearlfromArr, cp.pearltoArr);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(bocpa);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyCalm)//55
                        {
                            #region NormalSkill EnemyCalm
                            EnemyNormalSkill normalSkill = skill as EnemyNormalSkill;
                            BattleActionOnceSkillCastCalm baosp55 = new BattleActionOnceSkillCastCalm(normalSkill.trigger_skilL_Id);
                            // Ops 55, 54, 56, 65 and 75 build their action from the trigger id and
                            // then pass the whole EnemyNormalSkill message to its Read.
                            baosp55.Read(normalSkill);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(baosp55);
                            BattleActionSkill bs = new BattleActionSkill(list4);
                            bs.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(bs);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyAddAttack)//54
                        {
                            #region EnemyAddAttack
                            EnemyNormalSkill normalSkill = skill as EnemyNormalSkill;
                            BattleActionOnceSkillAddAttack baosaa = new BattleActionOnceSkillAddAttack(normalSkill.trigger_skilL_Id);
                            baosaa.Read(normalSkill);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(baosaa);
                            BattleActionSkill bs = new BattleActionSkill(list4);
                            bs.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(bs);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyBare)//56
                        {
                            #region EnemyBare
                            EnemyNormalSkill normalSkill = skill as EnemyNormalSkill;
                            BattleActionOnceSkillBare baosb = new BattleActionOnceSkillBare(normalSkill.trigger_skilL_Id);
                            baosb.Read(normalSkill);
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(baosb);
                            BattleActionSkill bs = new BattleActionSkill(list4);
                            bs.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(bs);
                            #endregion
                        }
                        else if (skill.op == 58)
                        {
                            #region ghostDamage
                            HolyDamage ghostDamage = skill as HolyDamage;
                            BattleActionOnceSkillBang ghostAC = new BattleActionOnceSkillBang(ghostDamage.trigger_pskill);
                            if (ghostDamage.sufferList != null && ghostDamage.sufferList.Count > 0)
                            {
                                foreach (var tmp in ghostDamage.sufferList)
                                {
                                    BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(tmp.sufferAttack[0].pve_index, 0, tmp.sufferAttack[0].finalDamage, tmp.sufferAttack[0].curhp, tmp.sufferAttack[0].shieldEnegy, tmp.sufferAttack[0].godShieldEnegy, tmp.sufferAttack[0].attackType);
                                    if (tmp.sufferAttack[0].curhp <= 0)
                                    {
                                        if (list_DeadPetIndex.Contains(tmp.sufferAttack[0].pve_index) == false)
                                        {
                                            list_DeadPetIndex.Add(tmp.sufferAttack[0].pve_index);
                                        }
                                    }
                                    if (tmp.sharedAttack != null && tmp.sharedAttack.Count > 0)
                                    {
                                        foreach (var sharedItem in tmp.sharedAttack)
                                        {
                                            tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                        }
                                    }

                                    #region NegativeEffect
                                    float customValue1 = -1f;
                                    HandleNegSkill(tmpHurt.list_NegSkill, tmp.NegAttack, ref customValue1);
                                    #endregion

                                    ghostAC.list_Hurt.Add(tmpHurt);
                                }
                            }
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(ghostAC);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.ReliveSk)//57
                        {
                            #region EnemyRelive
                            EnemyReliveSkill er = skill as EnemyReliveSkill;
                            // After construction, the revive action receives the message's pet
                            // object through aPet.
                            BattleActionOnceSkillRevive bosr = new BattleActionOnceSkillRevive(er.trigger_skilL_Id);//id每个怪物唯一的技能
                            bosr.aPet = er.pet;
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(bosr);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.WishEvil_Hurt)//48
                        {
                            #region WishEvil
                            WishEvil we = skill as WishEvil;
                            // Op 48 splits in two. The hurt is batched into the skill attack,
                            // while the poison cast display is queued right away, so in the queue
                            // the poison display comes before the batched attack group.
                            BattleActionOnceSkillAttack baosa = new BattleActionOnceSkillAttack(we.trigger_pskill, BanTools.TransPropertyType((int)we.Type));
                            baosa.list_Hurts.Add(new BattleActionOnceHurt(we.whoSuffer, 0, we.hurt, we.whoSuffer_curHp, 0, 0, we.Type));
                            list_SkillAttack.Add(baosa);
                            if (we.whoSuffer_curHp <= 0)
                            {
                                if (list_DeadPetIndex.Contains(we.whoSuffer) == false)
                                {
                                    list_DeadPetIndex.Add(we.whoSuffer);
                                }
                            }

                            //补一个的中毒显示
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(new BattleActionOnceSkillCastPoison(we.leftRound, we.whoSuffer, we.trigger_pskill));//中毒
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyDisable)//52
                        {
                            #region EnemyDisable
                            EnemyNormalSkill normalSkill = skill as EnemyNormalSkill;
                            BattleActionOnceSkillEnemyDisable baose52 = new BattleActionOnceSkillEnemyDisable(normalSkill.trigger_skilL_Id);
                            // The disable action gets from, listPet and round by assignment rather
                            // than through its constructor.
                            baose52.from = normalSkill.pveindex;
                            baose52.listPet = normalSkill.affect_PetObj;
                            baose52.round = normalSkill.duration;
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(baose52);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyStun)//59
                        {
                            #region EnemyStun
                            EnemyNormalSkill ens59 = skill as EnemyNormalSkill;
                            // Ops 59, 60, 69 and 68 each pass trigger id, duration and affected
                            // pet straight to their own action class and use the default pair.
                            BattleActionOnceSkillEnemyStun baose59 = new BattleActionOnceSkillEnemyStun(ens59.trigger_skilL_Id, ens59.duration, ens59.affect_Pet);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(baose59);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyWeaken)//60
                        {
                            #region EnemyWeaken
                            EnemyNormalSkill ens60 = skill as EnemyNormalSkill;
                            List<BattleActionOnceSkill> list_Baos = new List<BattleActionOnceSkill>();
                            list_Baos.Add(new BattleActionOnceSkillWeaken(ens60.trigger_skilL_Id, ens60.duration, ens60.affect_Pet));
                            BattleActionSkill ba5 = new BattleActionSkill(list_Baos);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == 70)
                        {
                            #region Breath
                            Breath_Reduce_Defend brd = skill as Breath_Reduce_Defend;
                            List<BattleActionOnceSkill> listbr70 = new List<BattleActionOnceSkill>();
                            BattleActionOnceSkillAttack baosaa = new BattleActionOnceSkillAttack(brd.trigger_pskill, BanTools.TransPropertyType((int)brd.type));
                            // Each suffer adds a hurt to one batched attack, and a suffer whose
                            // round is above 0 also gets a type 13 debuff display. sufferList is
                            // iterated without a null check.
                            foreach (var sufferItem in brd.sufferList)
                            {
                                baosaa.list_Hurts.Add(new BattleActionOnceHurt(sufferItem.pve_index, 0, sufferItem.hurt, sufferItem.curHp, 0, 0, brd.type));
                                if (sufferItem.curHp <= 0)
                                {
                                    if (list_DeadPetIndex.Contains(sufferItem.pve_index) == false)
                                    {
                                        list_DeadPetIndex.Add(sufferItem.pve_index);
                                    }
                                }

                                //补debuff显示
                                if (sufferItem.round > 0)
                                {
                                    listbr70.Add(new BattleActionOnceSkillCastOtherDebuff(sufferItem.round, sufferItem.pve_index, brd.trigger_pskill, 13));
                                }
                            }
                            list_SkillAttack.Add(baosaa);
                            // The debuff group, when it is not empty, is queued now, ahead of the
                            // batched attack that is queued after the loop.
                            if (listbr70.Count > 0)
                            {
                                BattleActionSkill basbr70 = new BattleActionSkill(listbr70);
                                basbr70.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                                list.Add(basbr70);
                            }
                            #endregion
                        }
                        else if (skill.op == 62 || skill.op == 76)
                        {
                            #region EntireAttack
                            // Ops 62 and 76 share this branch. Like op 63, they keep a shared hurt
                            // only when sharedDamage is above 0 and check each kept one for death.
                            EnemyCastSkill enemyCastSkill = skill as EnemyCastSkill;
                            BattleActionOnceSkillEntireAttack ssb = new BattleActionOnceSkillEntireAttack(enemyCastSkill.trigger_pskill);
                            foreach (var sufferInfo in enemyCastSkill.sufferList)
                            {
                                // The damage type here is the suffer's own attackType, whereas op
                                // 63 uses sufferInfo.type.
                                BattleActionOnceEntireHurt tmpBaosh = new BattleActionOnceEntireHurt(sufferInfo.sufferAttack[0].pve_index, 0, sufferInfo.sufferAttack[0].finalDamage, sufferInfo.sufferAttack[0].curhp, sufferInfo.sufferAttack[0].shieldEnegy, sufferInfo.sufferAttack[0].godShieldEnegy, sufferInfo.sufferAttack[0].attackType);//改变血量
                                if (sufferInfo.sufferAttack[0].curhp <= 0)
                                {
                                    if (list_DeadPetIndex.Contains(sufferInfo.sufferAttack[0].pve_index) == false)
                                    {
                                        list_DeadPetIndex.Add(sufferInfo.sufferAttack[0].pve_index);
                                    }
                                }
                                foreach (var sharedItem in sufferInfo.sharedAttack)
                                {
                                    if (sharedItem.sharedDamage > 0)
                                    {
                                        tmpBaosh.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                        if (sharedItem.curhp <= 0)
                                        {
                                            if (list_DeadPetIndex.Contains(sharedItem.pve_index) == false)
                                            {
                                                list_DeadPetIndex.Add(sharedItem.pve_index);
                                            }
                                        }
                                    }
                                }

                                #region NegativeEffect
                                float customValue1 = -1f;
                                HandleNegSkill(tmpBaosh.list_NegSkill, sufferInfo.NegAttack, ref customValue1);
                                #endregion

                                ssb.list_Hurt.Add(tmpBaosh);
                            }
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(ssb);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.EnemyDazeSkill)//64
                        {
                            #region EnemyDazeSkill
                            EnemyDazeSkill daze = skill as EnemyDazeSkill;
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            // The daze action carries the trigger id and the message's notice, and
                            // nothing else.
                            list4.Add(new BattleActionOnceSkillEnemyDaze(daze.trigger_skilL_Id, daze.notice));
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == 63)
                        {
                            #region One of Entries
                            EnemyCastSkill enemyCastSkill = skill as EnemyCastSkill;
                            BattleActionOnceSkillDoubleHit dh = new BattleActionOnceSkillDoubleHit(enemyCastSkill.trigger_pskill);
                            foreach (var sufferInfo in enemyCastSkill.sufferList)
                            {
                                // The op 63 build matches the one in the direct-show pass,
                                // including taking the hurt type from sufferInfo.type.
                                BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(sufferInfo.sufferAttack[0].pve_index, 0, sufferInfo.sufferAttack[0].finalDamage, sufferInfo.sufferAttack[0].curhp, sufferInfo.sufferAttack[0].shieldEnegy, sufferInfo.sufferAttack[0].godShieldEnegy, sufferInfo.type);
                                if (sufferInfo.sufferAttack[0].curhp <= 0)
                                {
                                    if (list_DeadPetIndex.Contains(sufferInfo.sufferAttack[0].pve_index) == false)
                                    {
                                        list_DeadPetIndex.Add(sufferInfo.sufferAttack[0].pve_index);
                                    }
                                }
                                foreach (var sharedItem in sufferInfo.sharedAttack)
                                {
                                    if (sharedItem.sharedDamage > 0)
                                    {
                                        tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                        if (sharedItem.curhp <= 0)
                                        {
                                            if (list_DeadPetIndex.Contains(sharedItem.pve_index) == false)
                                            {
                                                list_DeadPetIndex.Add(sharedItem.pve_index);
                                            }
                                        }
                                    }
                                }
                                #region NegativeEffect
                                float customValue1 = -1f;
                                HandleNegSkill(tmpHurt.list_NegSkill, sufferInfo.NegAttack, ref customValue1);
                                #endregion

                                dh.list_Hurt.Add(tmpHurt);
                            }
                            List<BattleActionOnceSkill> list4 = new List<BattleActionOnceSkill>();
                            list4.Add(dh);
                            BattleActionSkill ba4 = new BattleActionSkill(list4);
                            ba4.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba4);
                            #endregion
                        }
                        else if (skill.op == 61)
                        {
                            #region ghostDamage
                            HolyDamage ghostDamage = skill as HolyDamage;
                            BattleActionOnceSkillHolyDamage bosgd = new BattleActionOnceSkillHolyDamage(ghostDamage.trigger_pskill);
                            if (ghostDamage.sufferList != null && ghostDamage.sufferList.Count > 0)
                            {
                                foreach (var tmp in ghostDamage.sufferList)
                                {
                                    BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(tmp.sufferAttack[0].pve_index, 0, tmp.sufferAttack[0].finalDamage, tmp.sufferAttack[0].curhp, tmp.sufferAttack[0].shieldEnegy, tmp.sufferAttack[0].godShieldEnegy, tmp.sufferAttack[0].attackType);
                                    if (tmp.sufferAttack[0].curhp <= 0)
                                    {
                                        if (list_DeadPetIndex.Contains(tmp.sufferAttack[0].pve_index) == false)
                                        {
                                            list_DeadPetIndex.Add(tmp.sufferAttack[0].pve_index);
                                        }
                                    }
                                    if (tmp.sharedAttack != null && tmp.sharedAttack.Count > 0)
                                    {
                                        foreach (var sharedItem in tmp.sharedAttack)
                                        {
                                            tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                                        }
                                    }

                                    #region NegativeEffect
                                    float customValue1 = -1f;
                                    HandleNegSkill(tmpHurt.list_NegSkill, tmp.NegAttack, ref customValue1);
                                    #endregion

                                    bosgd.list_Hurt.Add(tmpHurt);
                                }
                            }
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(bosgd);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.DamageReduce)//65
                        {
                            #region DamageReduce
                            EnemyNormalSkill ens65 = skill as EnemyNormalSkill;
                            BattleActionOnceSkillDamageReduce baosdr = new BattleActionOnceSkillDamageReduce(ens65.trigger_skilL_Id);
                            baosdr.Read(ens65);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(baosdr);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.DamageAdd)//75
                        {
                            #region DamageAdd
                            EnemyNormalSkill ens75 = skill as EnemyNormalSkill;
                            BattleActionOnceSkillDamageAdd baosda = new BattleActionOnceSkillDamageAdd(ens75.trigger_skilL_Id);
                            baosda.Read(ens75);
                            List<BattleActionOnceSkill> list5 = new List<BattleActionOnceSkill>();
                            list5.Add(baosda);
                            BattleActionSkill ba5 = new BattleActionSkill(list5);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Strong)//69
                        {
                            #region Strong
                            EnemyNormalSkill ens69 = skill as EnemyNormalSkill;
                            List<BattleActionOnceSkill> list_Baos = new List<BattleActionOnceSkill>();
                            list_Baos.Add(new BattleActionOnceSkillStrong(ens69.trigger_skilL_Id, ens69.duration, ens69.affect_Pet));
                            BattleActionSkill ba5 = new BattleActionSkill(list_Baos);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == (int)BattleAction.SkillType.Scorpion)//68
                        {
                            #region Scorpion
                            EnemyNormalSkill ens68 = skill as EnemyNormalSkill;
                            List<BattleActionOnceSkill> list_Baos = new List<BattleActionOnceSkill>();
                            list_Baos.Add(new BattleActionOnceSkillScorpion(ens68.trigger_skilL_Id, ens68.duration, ens68.affect_Pet));
                            BattleActionSkill ba5 = new BattleActionSkill(list_Baos);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else if (skill.op == 90)
                        {
                            #region GuardBroken
                            ChageBWHFixSkill wh = skill as ChageBWHFixSkill;
                            List<BattleActionOnceSkill> list_Baos = new List<BattleActionOnceSkill>();
                            // Guard broken passes the affected pet objects rather than an index,
                            // followed by the duration.
                            list_Baos.Add(new BattleActionOnceSkillGuardBroken(wh.trigger_skilL_Id, wh.affect_PetObj, wh.duration));
                            BattleActionSkill ba5 = new BattleActionSkill(list_Baos);
                            ba5.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                            list.Add(ba5);
                            #endregion
                        }
                        else
                        {
                            // An op that passed the animated filter but matched no branch is only
                            // logged with its number, and no action is built.
                            Debug.LogWarning(skill.op);
                        }
                    }
                    // The batched groups are queued after every per-skill action of this entry, in
                    // the fixed order attack, recover, other debuffs. Each is queued only when it
                    // is not empty.
                    if (list_SkillAttack.Count > 0)
                    {
                        List<BattleActionOnceSkill> list2 = Something_To_ListBAOS(list_SkillAttack);
                        BattleActionSkill ba2 = new BattleActionSkill(list2);
                        ba2.Init(BattleProcess.F_SkillAttack_StartDelay, BattleProcess.F_SkillAttack_EndDelay, item.attacker_index);
                        list.Add(ba2);
                    }
                    if (list_SkillRecover.Count > 0)
                    {
                        List<BattleActionOnceSkill> list2 = Something_To_ListBAOS(list_SkillRecover);
                        BattleActionSkill ba2 = new BattleActionSkill(list2);
                        ba2.Init(BattleProcess.F_SkillRecover_StartDelay, BattleProcess.F_SkillRecover_EndDelay, item.attacker_index);
                        list.Add(ba2);
                    }
                    if (list_CastOtherDebuff.Count > 0)
                    {
                        List<BattleActionOnceSkill> list2 = Something_To_ListBAOS(list_CastOtherDebuff);
                        BattleActionSkill ba2 = new BattleActionSkill(list2);
                        ba2.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.attacker_index);
                        list.Add(ba2);
                    }
                    #endregion
                }

                #region 处理附着状态

                //对于我方已有的状态，不显示数字，
                if (Manager.St_Self.myPetManager.list_OurPetsIndex.Contains(item.attacker_index) && item.finalRecoveryHp > 0)
                {
                    // For our own pets with a positive finalRecoveryHp, an AddRecover action is
                    // queued only when that value exceeds the Recover value myAttackManager holds
                    // for the index. A final value of 120 against a held 100 is shown; 100 against
                    // 100 is not.
                    if (item.finalRecoveryHp > Manager.St_Self.myAttackManager.GetValueUseIndex(item.attacker_index, AttackMessage.Type.Recover))//攻击方的加成更多时，才在收到回合开始消息时间显示
                    {
                        BattleActionAddRecover baadd = new BattleActionAddRecover(item.finalRecoveryHp);
                        baadd.Init(BattleProcess.F_AddRecover_StartDelay, BattleProcess.F_AddRecover_EndDelay, item.attacker_index);
                        list.Add(baadd);
                    }
                }

                //攻击方的点数加成不受影响，直接显示index，红色数字
                if (item.recoveryHp > 0 || item.finalRecoveryHp > 0)
                {
                    //第一次恢复
                    List<BattleActionOnceRecover> list_recover = new List<BattleActionOnceRecover>();
                    // This is queued when either recovery value is positive, but it shows
                    // recoveryHp and leftHp, not finalRecoveryHp. For example, recoveryHp 0 with
                    // finalRecoveryHp 40 queues a recover of 0.
                    list_recover.Add(new BattleActionOnceRecover(item.attacker_index, item.recoveryHp, item.leftHp));
                    BattleActionRecover ba_recover = new BattleActionRecover(list_recover);
                    ba_recover.Init(BattleProcess.F_Recover_StartDelay, BattleProcess.F_Recover_EndDelay, item.attacker_index);
                    list.Add(ba_recover);
                }


                //是我方状态，并且最终攻击力有问题
                if (Manager.St_Self.myPetManager.list_OurPetsIndex.Contains(item.attacker_index) && item.sufferAttack.Count > 0)
                {
                    // For our own pets that hit something, the attack bonus is compared with the
                    // Number held for that index. When a Number exists, primitiveAttack must
                    // exceed num + 1, so with num 100 an attack of 102 is shown and 101 is not.
                    Number tmpNumber = Manager.St_Self.myAttackManager.GetNumberUseIndex(item.attacker_index, AttackMessage.Type.Attack);
                    if (tmpNumber != null)
                    {
                        if (item.primitiveAttack > tmpNumber.num + 1f)
                        {
                            BattleActionAddAttack bau = new BattleActionAddAttack(item.primitiveAttack);
                            bau.Init(BattleProcess.F_AddAttack_StartDelay, BattleProcess.F_AddAttack_EndDelay, item.attacker_index);
                            list.Add(bau);
                        }
                    }
                    else if (item.primitiveAttack > 1)
                    {
                        // When no Number is held for the index, any primitiveAttack above 1 is
                        // shown.
                        BattleActionAddAttack bau = new BattleActionAddAttack(item.primitiveAttack);
                        bau.Init(BattleProcess.F_AddAttack_StartDelay, BattleProcess.F_AddAttack_EndDelay, item.attacker_index);
                        list.Add(bau);
                    }
                }

                #endregion

                #region 处理负面技能
                // This is the first of two reads of NegAttack. Here only cast debuffs and the two
                // show-only ops become actions. The other negative effects are handled by
                // HandleNegSkill after the normal hit.
                if (item.NegAttack != null && item.NegAttack.Count > 0)
                {
                    List<BattleActionOnceSkill> list_BAOS = new List<BattleActionOnceSkill>();
                    foreach (var negSkill in item.NegAttack)
                    {
                        if (negSkill.op == (int)BattleAction.SkillType.DealDebuff)//1
                        {
                            #region CastDebuff
                            DebuffOrBuff debuff = negSkill as DebuffOrBuff;
                            BattleActionOnceSkill ba = null;
                            // negEffectId values 0 to 3 select CastPoison, CastSeal, CastFrozen
                            // and CastDisease, each with negEf.parameter.round as duration and
                            // suffer_index as target. Other values log an error and add nothing.
                            if (debuff.negEffectId == 0)//中毒
                            {
                                ba = new BattleActionOnceSkillCastPoison(debuff.negEf.parameter.round, debuff.suffer_index, debuff.skillId);//白磷弹
                            }
                            else if (debuff.negEffectId == 1)//封印
                            {
                                ba = new BattleActionOnceSkillCastSeal(debuff.negEf.parameter.round, debuff.suffer_index, debuff.skillId);//漏勺弹
                            }
                            else if (debuff.negEffectId == 2)//冰封
                            {
                                ba = new BattleActionOnceSkillCastFrozen(debuff.negEf.parameter.round, debuff.suffer_index, debuff.skillId);//漏勺弹
                            }
                            else if (debuff.negEffectId == 3)//疾病...炸弹人
                            {
                                ba = new BattleActionOnceSkillCastDisease(debuff.negEf.parameter.round, debuff.suffer_index, debuff.skillId);//漏勺弹
                            }
                            else
                            {
                                Debug.LogError("something Is wrong");
                            }
                            if (ba != null)//放入列表
                            {
                                list_BAOS.Add(ba);
                            }
                            #endregion
                        }
                        else if (negSkill.op == (int)BattleAction.SkillType.JustShow)//3
                        {
                            #region JustShow
                            TasteBlood tb = negSkill as TasteBlood;
                            // TasteBlood and Critical messages both become a plain
                            // BattleActionOnceSkill of SkillType.JustShow that carries only their
                            // skillId.
                            BattleActionOnceSkill ba1 = new BattleActionOnceSkill(tb.skillId, BattleAction.SkillType.JustShow);
                            list_BAOS.Add(ba1);
                            #endregion
                        }
                        else if (negSkill.op == (int)BattleAction.SkillType.JustShow2)//4
                        {
                            #region Critence
                            Critical ct = negSkill as Critical;
                            BattleActionOnceSkill ba2 = new BattleActionOnceSkill(ct.skillId, BattleAction.SkillType.JustShow);//锁定之眼
                            list_BAOS.Add(ba2);
                            #endregion
                        }
                    }
                    if (list_BAOS.Count > 0)
                    {
                        BattleActionSkill ba3 = new BattleActionSkill(list_BAOS);
                        // This group starts with no delay and ends after F_BePoison_EndDelay
                        // (0.5).
                        ba3.Init(0f, BattleProcess.F_BePoison_EndDelay, item.attacker_index);
                        list.Add(ba3);
                    }
                }
                #endregion

                // The normal hit is built only when the entry has suffer records. sufferAttack[0]
                // is the main target and takes item.type as its damage type.
                if (item.sufferAttack != null && item.sufferAttack.Count > 0)
                {
                    BattleActionOnceHurt baoh = new BattleActionOnceHurt(item.sufferAttack[0].pve_index, item.sufferAttack[0].primitiveDamage, item.sufferAttack[0].finalDamage, item.sufferAttack[0].curhp, item.sufferAttack[0].shieldEnegy, item.sufferAttack[0].godShieldEnegy, item.type);

                    //更小的人物ID扣血
                    List<BattleActionOnceHurt> l_Baoh = new List<BattleActionOnceHurt>();
                    // Starting at index 1 keeps the main target out of the secondary list. With a
                    // single suffer, this list stays empty. Each later suffer keeps its own
                    // attackType.
                    for (int i = 1; i < item.sufferAttack.Count; i++)
                    {
                        Suffer suffer = item.sufferAttack[i];
                        l_Baoh.Add(new BattleActionOnceHurt(suffer.pve_index, suffer.primitiveDamage, suffer.finalDamage, suffer.curhp, suffer.shieldEnegy, suffer.godShieldEnegy, suffer.attackType));
                    }

                    // Shared hurts carry primitive damage 0, sharedDamage as final damage and
                    // Property_Type.All. sharedAttack is read here without a null check, so it
                    // must be present whenever suffers exist.
                    List<BattleActionOnceHurt> listShareHurt = new List<BattleActionOnceHurt>();
                    if (item.sharedAttack.Count > 0)
                    {
                        foreach (var sharedItem in item.sharedAttack)
                        {
                            BattleActionOnceHurt baoh1 = new BattleActionOnceHurt(sharedItem.pve_index, 0, sharedItem.sharedDamage,
                                                                                    sharedItem.curhp, sharedItem.shieldEnegy,
                                                                                    sharedItem.godShieldEnegy, Property_Type.All);
                            listShareHurt.Add(baoh1);
                        }
                    }

                    // The first constructor argument is null for every normal attack built here.
                    // item.status is passed through and also picks the end delay below.
                    BattleActionNormalAttack baa11 = new BattleActionNormalAttack(null, baoh, l_Baoh, listShareHurt, item.status);

                    #region Init
                    // Status 1 or 2 gets an end delay of 1.05 instead of 0.35. Both start after
                    // F_Attack_StartDelay (0.1).
                    if (item.status == 1 || item.status == 2)
                    {
                        baa11.Init(BattleProcess.F_Attack_StartDelay, 1.05f, item.attacker_index);
                    }
                    else
                    {
                        baa11.Init(BattleProcess.F_Attack_StartDelay, BattleProcess.F_Attack_EndDelay, item.attacker_index);
                    }
                    #endregion

                    // The process time copies the end delay that Init stored. A later Sacrifice in
                    // HandleNegSkill can still replace both.
                    baa11.f_ProcessTime = baa11.f_EndDelay;
                    list.Add(baa11);

                    //在BattleActionNormalAttack加上吸血动作
                    if (item.NegAttack != null && item.NegAttack.Count > 0)
                    {
                        // Every op 2 negative effect adds its suckBlood to iSuck, and iFinalHp
                        // keeps the curHp of the last one seen. Two entries of 30 and 20 with
                        // curHp 500 then 520 give iSuck 50 and iFinalHp 520.
                        int iSuck = 0;
                        int iFinalHp = 0;
                        foreach (var nagitem in item.NegAttack)
                        {
                            if (nagitem.op == 2)//Suck
                            {
                                Suck suck = nagitem as Suck;
                                iSuck += suck.suckBlood;
                                iFinalHp = suck.curHp;
                            }
                        }
                        // The suck values are set on the attack only when the total is positive.
                        if (iSuck > 0)//attacker吸血
                        {
                            baa11.i_SuckHp = iSuck;
                            baa11.i_FinalHp = iFinalHp;
                        }
                    }

                }

                //处理 负面技能   签名队超频电阻吸  炎阳弹盾  女巫之舞  金色麦浪
                if (item.NegAttack != null && item.NegAttack.Count > 0)
                {
                    // This is the second read of NegAttack, and HandleNegSkill turns the remaining
                    // ops into one group. When the entry had suffers, it runs right after the
                    // normal attack is queued, so a Sacrifice found here retimes that attack.
                    List<BattleActionOnceSkill> list1 = new List<BattleActionOnceSkill>();
                    float customValue = -1f;
                    HandleNegSkill(list1, item.NegAttack, ref customValue);
                    if (list1.Count > 0)
                    {
                        BattleActionSkill ba1 = new BattleActionSkill(list1);
                        // A value of -1 means no effect asked for a custom end, and the default
                        // 0.5 is used. A Sacrifice sets it to 1.5.
                        if (customValue == -1f)
                        {
                            ba1.Init(0f, BattleProcess.F_SkillShow_EndDelay, item.attacker_index);
                        }
                        else
                        {
                            ba1.Init(0f, customValue, item.attacker_index);
                        }
                        list.Add(ba1);
                    }
                }
            }
        }
        // After all entries, each enemy active skill becomes a round prompt with its skill id, pet
        // index and leftRound. The prompts are queued together as one BattleActionSkillFull.
        if (aAP.enemyActiveSkill != null && aAP.enemyActiveSkill.Count > 0)
        {
            List<BattleActionOnceSkill> list2 = new List<BattleActionOnceSkill>();
            foreach (var item in aAP.enemyActiveSkill)
            {
                list2.Add(new BattleActionOnceSkillRoundPrompt(item.pskill.id, item.pve_index, item.leftRound));
            }
            BattleActionSkillFull ba2 = new BattleActionSkillFull(list2);
            // The group starts at 0.3, ends at 1.2 and is given -1 in place of a pet index.
            ba2.Init(0.3f, 1.2f, -1);
            list.Add(ba2);
        }
    }

    #region NegativeEffect
    /// <summary>
    /// Turns a list of negative effects into skill entries appended to list_BAOS and records deaths
    /// on the way. A null or empty list does nothing, and unrecognized ops are skipped without a
    /// log. f_EndDelayCustom is written only by a Sacrifice; callers start it at -1 to detect that.
    /// </summary>
    private void HandleNegSkill(List<BattleActionOnceSkill> list_BAOS, List<NegativeEffect> list_NagSkill, ref float f_EndDelayCustom)
    {
        if (list_NagSkill != null && list_NagSkill.Count > 0)
        {
            foreach (var negSkill in list_NagSkill)
            {
                if (negSkill.op == (int)BattleAction.SkillType.Suck) //Suck//鬼眼等直接显示图片
                {
                    Suck suck = negSkill as Suck;
                    // Suck becomes a show-only entry, and only its skill id is used here.
                    BattleActionOnceSkill ba1 = new BattleActionOnceSkill(suck.skillId, BattleAction.SkillType.JustShow);
                    list_BAOS.Add(ba1);
                }
                else if (negSkill.op == (int)BattleAction.SkillType.Reflect) //Reflect//妖风阵宝贝显示
                {
                    Reflect reflect = negSkill as Reflect;
                    // The reflected damage lands on suffer_index with primitive damage 0, no
                    // shields and Property_Type.All. attack_index is passed to the reflect action
                    // together with that hurt.
                    BattleActionOnceHurt baoh = new BattleActionOnceHurt(reflect.suffer_index, 0, reflect.damage, reflect.curHp, 0, 0, Property_Type.All);
                    BattleActionOnceSkillReflect bosr = new BattleActionOnceSkillReflect(reflect.attack_index, baoh, reflect.skillId);
                    list_BAOS.Add(bosr);
                    if (reflect.curHp <= 0)
                    {
                        if (list_DeadPetIndex.Contains(reflect.suffer_index) == false)
                        {
                            list_DeadPetIndex.Add(reflect.suffer_index);
                        }
                    }
                }
                else if (negSkill.op == (int)BattleAction.SkillType.GodLess) //GodLess//八卦炉火林真人显示
                {
                    GodBless giftSkill = negSkill as GodBless;
                    // Only the pet index and the skill id are carried.
                    BattleActionOnceSkillGodLess bosg = new BattleActionOnceSkillGodLess(giftSkill.pveindex, giftSkill.skillId);
                    list_BAOS.Add(bosg);
                }
                else if (negSkill.op == (int)BattleAction.SkillType.Sacrifice)//6//炼结之术显示//这个特别，        出来的第二个人物（如江流儿）是炼结之术产生的
                {
                    // Sacrifice builds one action that holds both the hurt on ssc.hitted and the
                    // recover from ssc.recover. It is keyed by who_aid and by the recovering pet's
                    // index.
                    Scrifice_Skill_Cast ssc = negSkill as Scrifice_Skill_Cast;
                    Suffer target = ssc.hitted;
                    EveryRound_Recover recover = ssc.recover;
                    BattleActionOnceHurt tmpHurt = new BattleActionOnceHurt(target.pve_index, target.primitiveDamage, target.finalDamage, target.curhp, target.shieldEnegy, target.godShieldEnegy, Property_Type.All);
                    BattleActionOnceRecover tmpRecover = new BattleActionOnceRecover(recover.pve_index, recover.recovery, recover.curHp);
                    BattleActionOnceSkillSacrifice sacrifice = new BattleActionOnceSkillSacrifice(ssc.who_aid, recover.pve_index, tmpRecover, tmpHurt, ssc.trigger_lskill);
                    list_BAOS.Add(sacrifice);
                    if (target.curhp <= 0)
                    {
                        if (list_DeadPetIndex.Contains(target.pve_index) == false)
                        {
                            list_DeadPetIndex.Add(target.pve_index);
                        }
                    }

                    // Sacrifice also retimes the last queued action when it is a normal attack.
                    // Its end delay becomes 0, its process time becomes 1.5, and the caller's
                    // custom end delay becomes 1.5. If the queue is empty or ends with another
                    // type, only a warning is logged and f_EndDelayCustom stays unchanged.
                    if (this.list.Count > 0)
                    {
                        BattleAction ba = this.list[this.list.Count - 1];
                        // The check reads the type field and then casts with as. It therefore
                        // relies on actions typed NormalAttack being BattleActionNormalAttack
                        // objects.
                        if (ba.type == BattleAction.Type.NormalAttack)
                        {
                            ba.f_EndDelay = 0f;
                            (ba as BattleActionNormalAttack).f_ProcessTime = F_Sacrifice_ProcessTime;
                            f_EndDelayCustom = F_Sacrifice_ProcessTime;
                        }
                        else
                        {
                            Debug.LogWarning("Last BattleAction is not BattleActionNormalAttack");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("list count is 0");
                    }
                }
                else if (negSkill.op == (int)BattleAction.SkillType.Underwing)//7//龙甲术....显示 这个也是，因为他会添加两个 一个Skill一个Hurt
                {
                    TakeUnderOneWing tuow = negSkill as TakeUnderOneWing;
                    Suffer tmp = tuow.partHitted;
                    // The partial hurt uses 0 primitive damage and keeps the suffer's attackType,
                    // unlike Reflect and Sacrifice, which use Property_Type.All.
                    BattleActionOnceHurt baoh = new BattleActionOnceHurt(tmp.pve_index, 0, tmp.finalDamage, tmp.curhp, tmp.shieldEnegy, tmp.godShieldEnegy, tmp.attackType);
                    BattleActionOnceSkillUnderwing bosu = new BattleActionOnceSkillUnderwing(tmp.pve_index, baoh, tuow.trigger_lskill);
                    list_BAOS.Add(bosu);
                    if (tmp.curhp <= 0)
                    {
                        if (list_DeadPetIndex.Contains(tmp.pve_index) == false)
                        {
                            list_DeadPetIndex.Add(tmp.pve_index);
                        }
                    }
                }
                else if (negSkill.op == (int)BattleAction.SkillType.MercyIfDie)//9 生死符
                {
                    MercyIfDie mID = negSkill as MercyIfDie;
                    // Only the suffering pet and the skill id are carried.
                    BattleActionOnceSkill ba = new BattleActionOnceSkillSpecial(mID.who_suffer, mID.skillId);
                    list_BAOS.Add(ba);
                }
                else if (negSkill.op == (int)BattleAction.SkillType.Empire_Defend_Cast)//41  皇极防御
                {
                    // Each whoSuffer record becomes a hurt with zero primitive damage and no
                    // shields and is checked for death. All of them go into one buffer action
                    // built with -1 as its first argument.
                    Empire_Defend_Cast empireMsg = negSkill as Empire_Defend_Cast;
                    List<BattleActionOnceHurt> list_hurt = new List<BattleActionOnceHurt>();
                    foreach (var sufferInfo in empireMsg.whoSuffer)
                    {
                        list_hurt.Add(new BattleActionOnceHurt(sufferInfo.pve_index, 0, sufferInfo.hurt, sufferInfo.curhp, 0, 0, Property_Type.All));//若攻击方不死亡，攻击方在这儿扣血
                        if (sufferInfo.curhp <= 0)
                        {
                            if (list_DeadPetIndex.Contains(sufferInfo.pve_index) == false)
                            {
                                list_DeadPetIndex.Add(sufferInfo.pve_index);
                            }
                        }
                    }
                    BattleActionOnceSkillEmpireDefendBuffer baose = new BattleActionOnceSkillEmpireDefendBuffer(-1, list_hurt);
                    list_BAOS.Add(baose);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Builds display actions for between-turn effects. Both output lists are cleared first. Then
    /// cap recovers, neg recovers, blood sucks, scorpion damage and new scorpion casts are queued
    /// in that order, and each section is skipped when its list is null or empty.
    /// </summary>
    public void HandleResult(KeepFighting aKF)
    {
        #region 清空缓冲区
        if (this.list_DeadPetIndex != null && this.list_DeadPetIndex.Count > 0)
        {
            this.list_DeadPetIndex.Clear();
        }
        if (this.list != null && this.list.Count > 0)
        {
            this.list.Clear();
        }
        #endregion
        #region CapRecover

        // Each non-null cap recover becomes its own BattleActionSkillFull around a single skill
        // recover, tied to the caster's index. Null entries are skipped.
        if (aKF.CapRecover != null && aKF.CapRecover.Count > 0)
        {
            foreach (var item in aKF.CapRecover)
            {
                if (item != null)
                {
                    BattleActionOnceSkillRecover bosr = new BattleActionOnceSkillRecover(item.skillId);
                    bosr.list_Recover.Add(new BattleActionOnceRecover(item.recover.pve_index, item.recover.recovery, item.recover.curHp));
                    List<BattleActionOnceSkillRecover> l_bosr = new List<BattleActionOnceSkillRecover>();
                    l_bosr.Add(bosr);
                    List<BattleActionOnceSkill> l_baos = Something_To_ListBAOS(l_bosr);

                    BattleActionSkillFull baos = new BattleActionSkillFull(l_baos);
                    baos.Init(F_KeepFighting_CapRecover_StartDelay, F_KeepFighting_CapRecover_EndDelay, item.casterIndex);
                    list.Add(baos);
                }
            }
        }
        #endregion
        #region NegRecover

        // Neg recovers are built like cap recovers, but they are collected into tmpBa and queued
        // as one BattleActionGroup with index -1, using the same delay pair as its members.
        if (aKF.NegRecover != null && aKF.NegRecover.Count > 0)
        {
            // This logs the condition text whenever the section runs.
            Debug.Log("if(aKF.NegRecover != null && aKF.NegRecover.Count > 0 ){");
            List<BattleAction> tmpBa = new List<BattleAction>();
            foreach (var item in aKF.NegRecover)
            {
                if (item != null)
                {
                    BattleActionOnceSkillRecover bosr = new BattleActionOnceSkillRecover(item.skillId);
                    bosr.list_Recover.Add(new BattleActionOnceRecover(item.recover.pve_index, item.recover.recovery, item.recover.curHp));
                    List<BattleActionOnceSkillRecover> l_bosr = new List<BattleActionOnceSkillRecover>();
                    l_bosr.Add(bosr);
                    List<BattleActionOnceSkill> l_baos = Something_To_ListBAOS(l_bosr);
                    BattleActionSkillFull baos = new BattleActionSkillFull(l_baos);
                    baos.Init(F_KeepFighting_NegRecover_StartDelay, F_KeepFighting_NegRecover_EndDelay, item.casterIndex);
                    tmpBa.Add(baos);
                }
            }
            BattleActionGroup bag = new BattleActionGroup(tmpBa);
            bag.Init(F_KeepFighting_NegRecover_StartDelay, F_KeepFighting_NegRecover_EndDelay, -1);
            list.Add(bag);
        }
        #endregion
        #region SuckBlood

        if (aKF.SuckBlood != null && aKF.SuckBlood.Count > 0)
        {
            Debug.Log("if(aKF.SuckBlood != null && aKF.SuckBlood.Count > 0 ){");

            foreach (var item in aKF.SuckBlood)
            {
                if (item != null)
                {
                    List<BattleActionOnceHurt> baoh_List = new List<BattleActionOnceHurt>();
                    // Each hurt uses hurt for both primitive and final damage, with no shields.
                    // Deaths are appended without a Contains check, unlike the ScorpionNew section
                    // below.
                    foreach (var item2 in item.hurt)
                    {
                        BattleActionOnceHurt tmp = new BattleActionOnceHurt(item2.pve_index, item2.hurt, item2.hurt, item2.curHp, 0, 0, Property_Type.All);
                        baoh_List.Add(tmp);
                        if (item2.curHp <= 0)
                        {
                            list_DeadPetIndex.Add(item2.pve_index);
                        }
                    }
                    List<BattleActionOnceRecover> bosr_List = new List<BattleActionOnceRecover>();
                    bosr_List.Add(new BattleActionOnceRecover(item.recover.pve_index, item.recover.recovery, item.recover.curHp));
                    // The suck action gets its hurt and recover lists by assignment, and the
                    // recover list holds only item.recover.
                    BattleActionOnceSkillSuck bpbp = new BattleActionOnceSkillSuck(item.skillId);
                    bpbp.list_BAOH = baoh_List;
                    bpbp.list_BAOR = bosr_List;
                    List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
                    l_baos.Add(bpbp);
                    BattleActionSkillFull baos = new BattleActionSkillFull(l_baos);
                    // The action is tied to the sucking pet's pve_index rather than to a caster
                    // index.
                    baos.Init(F_KeepFighting_CapSuck_StartDelay, F_KeepFighting_CapSuck_EndDelay, item.pve_index);
                    list.Add(baos);
                }
            }
        }
        #endregion
        #region Scorpion
        // Scorpion entries are built like SuckBlood but without a recover. Each hurt list goes
        // into a pursue action, with one BattleActionSkillFull per non-null entry using the
        // CapSuck delays.
        if (aKF.Scorpion != null && aKF.Scorpion.Count > 0)
        {
            foreach (var item in aKF.Scorpion)
            {
                if (item != null)
                {
                    List<BattleActionOnceHurt> baoh_List = new List<BattleActionOnceHurt>();
                    foreach (var item2 in item.hurt)
                    {
                        BattleActionOnceHurt tmp = new BattleActionOnceHurt(item2.pve_index, item2.hurt, item2.hurt, item2.curHp, 0, 0, Property_Type.All);
                        baoh_List.Add(tmp);
                        if (item2.curHp <= 0)
                        {
                            list_DeadPetIndex.Add(item2.pve_index);
                        }
                    }
                    BattleActionOnceSkillPursue bpbp = new BattleActionOnceSkillPursue(item.skillId);
                    bpbp.list_BAOH = baoh_List;
                    List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
                    l_baos.Add(bpbp);
                    BattleActionSkillFull baos = new BattleActionSkillFull(l_baos);
                    baos.Init(F_KeepFighting_CapSuck_StartDelay, F_KeepFighting_CapSuck_EndDelay, item.pve_index);
                    list.Add(baos);
                }
            }
        }
        #endregion

        #region Scorpion_New
        // ScorpionNew follows the per-suffer entire-hurt pattern of the animated damage skills.
        // Entries are not null-checked, and each is queued as a plain BattleActionSkill with the
        // default pair at item.pveIndex.
        if (aKF.ScorpionNew != null && aKF.ScorpionNew.Count > 0)
        {
            foreach (var item in aKF.ScorpionNew)
            {
                BattleActionOnceSkillScorpionNew bosn68 = new BattleActionOnceSkillScorpionNew(item.trigger_pskill);
                if (item.sufferList != null && item.sufferList.Count > 0)
                {
                    foreach (var sufferInfo in item.sufferList)
                    {
                        BattleActionOnceEntireHurt tmpHurt = new BattleActionOnceEntireHurt(sufferInfo.sufferAttack[0].pve_index, 0, sufferInfo.sufferAttack[0].finalDamage, sufferInfo.sufferAttack[0].curhp, sufferInfo.sufferAttack[0].shieldEnegy, sufferInfo.sufferAttack[0].godShieldEnegy, sufferInfo.sufferAttack[0].attackType);
                        if (sufferInfo.sufferAttack[0].curhp <= 0)
                        {
                            if (list_DeadPetIndex.Contains(sufferInfo.sufferAttack[0].pve_index) == false)
                            {
                                list_DeadPetIndex.Add(sufferInfo.sufferAttack[0].pve_index);
                            }
                        }
                        if (sufferInfo.sharedAttack != null && sufferInfo.sharedAttack.Count > 0)
                        {
                            foreach (var sharedItem in sufferInfo.sharedAttack)
                            {
                                tmpHurt.list_SharedHurt.Add(new BattleActionOnceHurt(sharedItem));
                            }
                        }

                        #region NegativeEffect
                        float customValue1 = -1f;
                        // As in HandleResult, the returned custom delay is held in a local and
                        // never read.
                        HandleNegSkill(tmpHurt.list_NegSkill, sufferInfo.NegAttack, ref customValue1);
                        #endregion

                        bosn68.list_Hurt.Add(tmpHurt);
                    }
                }
                List<BattleActionOnceSkill> list6 = new List<BattleActionOnceSkill>();
                list6.Add(bosn68);
                BattleActionSkill ba6 = new BattleActionSkill(list6);
                ba6.Init(BattleProcess.F_SkillCastDebuff_StartDelay, BattleProcess.F_SkillCastDebuff_EndDelay, item.pveIndex);
                list.Add(ba6);
            }
        }
        #endregion
    }

    /// <summary>
    /// Widens a list of a derived skill action into a new List&lt;BattleActionOnceSkill&gt; in the
    /// same order. The widening is needed because a List of the subclass cannot be passed where a
    /// List of the base type is expected. An empty input gives an empty list, and a null element
    /// stays null.
    /// </summary>
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillCastPoison> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    /// <summary>
    /// This overload does the same widening for cast-seal actions, as do the frozen, disease and
    /// receive overloads that follow.
    /// </summary>
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillCastSeal> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillCastFrozen> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillCastDisease> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillRecievePoison> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillRecieveSeal> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillRecieveFrozen> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillRecieveDisease> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    /// <summary>
    /// This overload widens batched skill attacks for the attack group queued after the cast loop.
    /// </summary>
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillAttack> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    /// <summary>
    /// This overload widens recover actions for both the batched skill-recover group and each
    /// KeepFighting recover action.
    /// </summary>
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillRecover> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    /// <summary>
    /// This overload widens the batched other-debuff casts before they are grouped.
    /// </summary>
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillCastOtherDebuff> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
    /// <summary>
    /// This overload widens the single shield action built for op 2.
    /// </summary>
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillShield> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }

    /// <summary>
    /// This overload does the same widening for suck actions.
    /// </summary>
    private List<BattleActionOnceSkill> Something_To_ListBAOS(List<BattleActionOnceSkillSuck> list)
    {
        List<BattleActionOnceSkill> l_baos = new List<BattleActionOnceSkill>();
        foreach (var item in list)
        {
            l_baos.Add(item as BattleActionOnceSkill);
        }
        return l_baos;
    }
}
