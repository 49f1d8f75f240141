/*
 * Static helpers for a turn-based pet battle. They number the pets on both sides, build the turn
 * order from speed, choose attack targets, and compute damage after defence, type restraint and
 * boss rage multipliers. They also test combo talent conditions. Indices come first, because
 * getSelectedTarget, selectDamageTarget, selectDamageTargetRandom and the PVP picker all find pets
 * by pveIndex. The speed overloads write curSpeed onto each pet before sorting. The target pickers
 * share calculateDamageS and rank candidates by damage relative to hit points, drawing from the
 * shared PseudoRandom instance when they choose by chance. DungeonsUI at the end is a separate
 * data holder.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleUtility
{
    /// <summary>
    /// Numbers only the own team, starting at 0 and skipping null slots. With slots [A, null, B]
    /// the result is A=0 and B=1.
    /// </summary>
    public static void assignUniqueIndex(PetTeam selfteam)
    {
        if (selfteam == null)
        {
            return;
        }
        // 己方0 - 5
        int i = 0;
        // The counter advances only for non-null pets, so indices stay dense even when the team
        // list has gaps.
        foreach (Pet pet in selfteam.team)
            if (pet != null)
                pet.pveIndex = i++;
    }
    
    /// <summary>
    /// Numbers both sides as one run: the enemy list continues where the own team stopped. Four own
    /// pets get 0–3 and the first enemy gets 4. If either argument is null, no pet is renumbered.
    /// </summary>
    public static void assignUniqueIndex(PetTeam selfteam, List<Pet> enemyteam)
    {
        if (selfteam == null || enemyteam == null)
        {
            return;
        }
        // 己方0-5  敌方0- 5
        int i = 0;
        foreach (Pet pet in selfteam.team)
            if (pet != null)
                pet.pveIndex = i++;
        // i is not reset here, so enemy indices depend on how many non-null own pets there are.
        foreach (Pet pet in enemyteam)
            if (pet != null)
                pet.pveIndex = i++;
    }

    ///-----------------
    public static void assignUniqueIndex(PetTeam selfteam, PetTeam enemyteam)
    {
        if (selfteam == null || enemyteam == null)
        {
            return;
        }
        // 己方0-5  敌方6- 11
        int i = 0;
        foreach (Pet pet in selfteam.team)
            if (pet != null)
                pet.pveIndex = i++;
        // Fixed offset, so enemy indices do not shift when the own team has empty slots.
        i = 6;
        foreach (Pet pet in enemyteam.team)
            if (pet != null)
                pet.pveIndex = i++;
    }

    /// <summary>
    /// Rebuilds attackPriority in place, creating the list if the caller passes null. Each living
    /// own pet gets curSpeed from processSpeed plus an optional combo boost. Each living enemy gets
    /// curSpeed from Icey applied to its base speed.
    /// </summary>
    public static void attackPriorityBySpeed(PetTeam selfTeam, List<Pet> enemyTeam, AttackParameter param,
        ref List<Pet> attackPriority)
    {
        if (attackPriority == null)
        {
            attackPriority = new List<Pet>();
        }

        // Clearing first means the list holds only this call's living pets, never entries from a
        // previous turn.
        attackPriority.Clear();

        // processSpeed writes this flag by ref, but it is shared across all own pets, so a value
        // set by one pet carries into the next call.
        bool haveInSpeedUp = false;

        foreach (Pet pet in selfTeam.team) //己方速度排序
        {
            if (pet != null && pet.isAlive)
            {
                // 敏捷
                float speed = pet.processSpeed(selfTeam, pet, ref haveInSpeedUp);
                // 加速
                if (param != null)
                {
                    // The combo boost applies only to the own team. param is null when called
                    // through the shorter overload.
                    speed = GiftBattle.improveSpeedByCombo(speed, param, null);
                }

                // curSpeed is stored rounded, and the later sort compares these rounded values.
                pet.curSpeed = MathHelper.MidpointRounding(speed);
                attackPriority.Add(pet);
            }
        }

        foreach (Pet pet in enemyTeam) //敌方 目前没有敏捷buff
        {
            if (pet != null && pet.isAlive)
            {
                float speed = pet.Icey(pet.speed);
                pet.curSpeed = MathHelper.MidpointRounding(speed);
                attackPriority.Add(pet);
            }
        }

        // List.Sort uses the pets' own comparison and is not stable, so pets with equal curSpeed
        // may end up in any order.
        attackPriority.Sort();
    }

    /// <summary>
    /// Same as the overload above with no combo parameter, so own speeds get no combo boost.
    /// </summary>
    public static void attackPriorityBySpeed(PetTeam selfTeam, List<Pet> enemyTeam, ref List<Pet> attackPriority)
    {
        attackPriorityBySpeed(selfTeam, enemyTeam, null, ref attackPriority);
    }

//    //复活glrg 加速的boss 需要的复活重新算初始攻击顺序
    public static void attackPriorityBySpeed(PetTeam selfTeam, PetTeam enemyTeam, AttackParameter sparam,AttackParameter eparam, ref List<Pet> attackPriority)
    {
        if (attackPriority == null)
        {
            attackPriority = new List<Pet>();
        }

        attackPriority.Clear();

        bool haveInSpeedUp = false;

        int maxTeamBelive = selfTeam.team.Count;
        if (maxTeamBelive < enemyTeam.team.Count)
            maxTeamBelive = enemyTeam.team.Count;

        var rd = PseudoRandom.getInstance().next(2);

        // Own team first, then enemy: pets therefore enter the list in this order, which the
        // stable sort keeps among equal speeds.
        PetTeam[] array = new PetTeam[] { selfTeam, enemyTeam };
        // Parallel to array, so ar[i] is the parameter for the team at array[i].
        AttackParameter[] ar = new AttackParameter[] { sparam, eparam };
        for (int i = 0; i < array.Length; i++)
        {
            PetTeam team = array[i];
            for (int j = 0; j < team.team.Count; j++)
            {
                Pet pet = team.team[j];
                if (pet != null && pet.isAlive)
                {
                    // 速度
                    pet.updateSpeed(team, ar[i]);
                    attackPriority.Add(pet);
                }
            }
        }

        // The insertion sort is stable, which sortSubRange depends on: within a tie, pets stay
        // grouped in team order.
        BattleUtility.InsertionSort(attackPriority, Pet.Compare);

        // Reads the first entry unconditionally, so this step needs at least one living pet in the
        // list.
        int s = attackPriority[0].curSpeed;
        int rs = 0;
        bool bsort = false;
        // Walks runs of equal curSpeed. rs marks the start of the current run and bsort records
        // that the run has at least two members. With speeds [9, 7, 7, 5], the run [1, 3) is
        // reordered when the 5 is reached.
        for (int i = 1; i < attackPriority.Count; i++)
        {
            Pet val = attackPriority[i];
            if (s != val.curSpeed)
            {
                // Runs of length one are left alone, since there is nothing to interleave.
                if (bsort)
                {
                    sortSubRange(attackPriority, rs, i);
                }
                bsort = false;
                s = val.curSpeed;
                rs = i;
            }
            else
                bsort = true;
        }
    }
    /// <summary>
    /// 排序攻击优先级，区间[rs - re)
    /// </summary>
    /// <param name="attackPriority"></param>
    /// <param name="rs"></param>
    /// <param name="re"></param>
    public static void sortSubRange(List<Pet> attackPriority, int rs, int re)
    {
        List<Pet> tt1 = new List<Pet>();
        List<Pet> tt2 = new List<Pet>();
        for (int i = rs; i < re; i++)
        {
            Pet val = attackPriority[i];
            if (val.bePetEnemy)
                tt2.Add(val);
            else
                tt1.Add(val);
        }

        // A run with only one side present is left in its sorted order and consumes no random
        // roll.
        if (tt1.Count == 0 || tt2.Count == 0)
            return;

        // attack 0 means the next slot goes to an own pet, and 1 means it goes to an enemy pet.
        int attack = 0;
        if (PseudoRandom.getInstance().happen(500))
            attack = 1;

        int k1 = 0;
        int k2 = 0;
        // Own A, B and enemy X give A X B when own leads, and X A B when enemy leads: once X is
        // used, the side flag flips back to own.
        for (int i = 0; i < re - rs; i++)
        {
            Pet val = null;
            while (val == null)
            {
                if ((attack == 0) && (k1 < tt1.Count))
                {
                    val = tt1[(k1++)];
                    attack = 1;
                }
                else if (k2 < tt2.Count)
                {
                    val = tt2[(k2++)];
                    attack = 0;
                }

                // The wanted side was exhausted, so the flag flips and the loop retries with the
                // other side. One side always has pets left until the range is filled.
                if (val == null)
                {
                    if (attack == 0)
                        attack = 1;
                    else
                        attack = 0;
                }
            }
            attackPriority[(rs + i)] = val;
        }
    }


    /// <summary>
    /// Exchage the specified a and b.
    /// </summary>
    /// <param name="a">A.</param>
    /// <param name="b">B.</param>
    public static void exchage<T>(ref T a, ref T b)
    {
        T temp = a;
        a = b;
        b = temp;
    }

    /// <summary>
    /// 自己做的插入排序 
    /// </summary>
    /// <param name="list"></param>
    /// <param name="comparison"></param>
    /// <typeparam name="T"></typeparam>
    public static void InsertionSort<T>(IList<T> list, Comparison<T> comparison)
    {
        if (list == null)
        {
            throw new ArgumentNullException("list");
        }

        if (comparison == null)
        {
            throw new ArgumentNullException("comparison");
        }

        int count = list.Count;
        for (int j = 1; j < count; j++)
        {
            T key = list[j];

            int i = j - 1;
            // Using > 0 rather than >= 0 is what keeps equal keys in their original order.
            for (; i >= 0 && comparison(list[i], key) > 0; i--)
            {
                list[i + 1] = list[i];
            }

            list[i + 1] = key;
        }
    }


    /// <summary>
    /// 存储了具体的每一轮信息，server返回的
    /// </summary>
    /// <param name="enemyResp"></param>
    /// <param name="WaveTh"></param>
    /// <returns></returns>
    public static Monster[] getCurDrapInfo(BattleResponse enemyResp, int WaveTh)
    {
        if (enemyResp != null)
        {
            LinkedListNode<OneRound> node = enemyResp.rounds.First;
            OneRound val = null;
            while (node != null)
            {
                val = node.Value;
                if ((val.currentRound == (WaveTh )) )
                {
                    return val.monsters;
                }
                node = node.Next;
            }
        }
        return null;
    }


    /// <summary>
    /// 找到一个活着的指定ID 攻击对象
    /// </summary>
    /// <param name="Enemies"></param>
    /// <returns></returns>
    public static Pet getSelectedTarget(int curTarget, List<Pet> Enemies)
    {
        Pet theTarget = null;
        if (Enemies != null && Enemies.Count > 0)
        {
            foreach (Pet created in Enemies)
            {
                if ((created != null) && (created.pveIndex == curTarget))
                {
                    if (created.isAlive)
                        theTarget = created;
                    break;
                }
            }
        }

        return theTarget;
    }

    #region ///计算实际伤害-----
    /// <summary>
    /// 计算伤害 -防御力
    /// </summary>
    /// <param name="attack">攻击方剩余满血的情况下最终攻击力</param>
    /// <param name="defence">受击方剩余满血的情况下最终防御力</param>
    /// <returns></returns>
    public static float calculateDamage(float attack, float defence)
    {
        float result = attack - defence;
        MathHelper.KeepGreaterOne(ref result);
        return result;
    }

    /// <summary> 
    ///检查类型克制 vuluable sheep
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="target"></param>
    /// <param name="attack"></param>
    /// <param name="primitiveDamage"></param> 无克制作用的damage
    /// <param name="finalDamage"></param>final damage
    public static void calculateDamageS(Pet attacker, Pet target, float attack, ref float primitiveDamage,
        ref float finalDamage)
    {
        // Taken before attack is reassigned below, so it never includes vulnerability, sheep or
        // restraint effects.
        primitiveDamage = calculateDamage(attack,target.effectDefense);
        attack = target.vulnerable(attack, attacker.attribute);
        attack = target.reduceBySheep(attack);

        if (attacker.bePetEnemy) //self
        {
            finalDamage = calculateDamage(attack,target.effectDefense);
        }
        else
        {
            // Restraint is looked up from both attributes cast to Property_Type, and
            // restrainAttack scales the attack before defence is subtracted.
            int result = GameUtils.isRestriction((Property_Type)attacker.attribute, (Property_Type)target.attribute);
            finalDamage = calculateDamage( GameUtils.restrainAttack(attack, result),target.effectDefense);
        }
    }
    #endregion

    #region-----------狂暴
    /// <summary>
    /// 监测这波是否有boss 
    /// </summary>
    /// <param name="enemyResp"></param>
    /// <param name="WaveTh"></param>
    /// <returns></returns>
    public static int getViolentBossRound(BattleResponse enemyResp, int WaveTh)
    {
        int violentround = 0;
        Monster[] monsters = null;
        if (enemyResp != null)
        {
            LinkedListNode<OneRound> node = enemyResp.rounds.First;
            OneRound val = null;
            while (node != null)
            {
                val = node.Value;
                if ((val.currentRound == (WaveTh)))
                {
                    monsters = val.monsters;
                }  node = node.Next;
            }
        }

        if (monsters != null)
        {
            foreach (Monster m in monsters)
            {
                if (m != null && m.isboss == 1 && m.viord > 0)
                {
                    violentround = m.viord;
                    break;
                }
            }
        }

        return violentround;
    }

    /// <summary>
    /// boss处于狂暴状态的情况下计算攻击力
    /// </summary>
    /// <param name="AttackTimeInRound"></param>
    /// <param name="violentFactor"></param>
    /// <returns></returns>
    public static float bossInViolentStatus(int AttackTimeInRound, int violentRound, Pet enemy, int violentFactor, PetTeam selfTeam = null, Action attackInfo = null)
    {
        float finalDamage = 0;

        if (enemy != null && enemy.isAlive)
        {
            if (selfTeam == null)
                finalDamage = enemy.getAttack();
            else
            {
                bool bUsedHalo = false;
                finalDamage = enemy.processAttack(selfTeam, enemy, getSelfDeadCount(selfTeam), ref attackInfo, ref bUsedHalo, false);
            }

            // Rounds before violentRound, non-boss enemies, and violentRound 0 all keep the
            // unscaled value.
            if (enemy.isBoss &&  violentRound >0)
            {
                //如果当前回合=playerViolentRound + 1， 表示即将进入狂暴。
                if (AttackTimeInRound == violentRound)
                {
                    finalDamage = (violentFactor * 0.01f) * finalDamage;
                }
                else if (AttackTimeInRound > violentRound)
                {
                    // Integer division gives the step count. With violentRound 5, violentFactor
                    // 150 and base 100: time 5 gives 150, time 14 gives (0+1)·1.5·100 = 150, and
                    // time 15 gives (1+1)·1.5·100 = 300.
                    int ti =(AttackTimeInRound - violentRound) / 10;
                    finalDamage = (ti + 1) * (violentFactor * 0.01f) * finalDamage;
                }
            }
        }
        return finalDamage;
    }

    /// <summary>
    /// Reports how many attack times remain until the next rage step. It returns -1 when there is
    /// no rage round and 0 exactly at a step. With BossViolentRound 5: time 2 gives 3, time 8 gives
    /// 7 (next step at 15), and time 15 gives 0. This matches the 10-round steps in
    /// bossInViolentStatus.
    /// </summary>
    public static int bossViolentLeavingRound(int BossViolentRound, int AttackTimeInRound)
    {
        if (BossViolentRound == 0)
            return -1;
        if (AttackTimeInRound == BossViolentRound)
            return 0;
        if (AttackTimeInRound > BossViolentRound)
        {
            int val = (AttackTimeInRound - BossViolentRound) % 10;
            // A remainder of 0 means a step lands on this time, so 0 is returned rather than 10.
            if (val != 0) val = 10 - val;
            return val;
        }

        return Math.Abs(BossViolentRound - AttackTimeInRound);
    }

    #endregion

    /// <summary>
    /// Counts non-null dead pets. Null slots count as neither dead nor alive, and a null team gives
    /// 0.
    /// </summary>
    public static int getSelfDeadCount(PetTeam selfteam)
    {
        int ret = 0;
        if (selfteam != null && selfteam.team != null)
        {
            foreach (Pet pet in selfteam.team)
            {
                if (pet != null && !pet.isAlive)
                    ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Counts non-null living pets, giving 0 for a null team or list. Dead and alive counts add up
    /// to the number of non-null slots.
    /// </summary>
    public static int getSelfAliveCount(PetTeam selfteam)
    {
        int ret = 0;
        if (selfteam != null && selfteam.team != null)
        {
            foreach (Pet pet in selfteam.team)
            {
                if (pet != null && pet.isAlive)
                    ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// 连弩天赋条件 判断 通过属性判断 effect 
    /// </summary>
    /// <param name="param"></param>
    /// <param name="selfTeam"></param>
    /// <param name="effect"></param>
    /// <returns></returns>
    public static bool satisfyComboAttribute(AttackParameter param, PetTeam selfTeam, Effect effect)
    {
        bool ret = false;
        if (param != null && selfTeam != null && effect != null && param.comboCount >= effect.parameter.ability)
        {
            int attNum = 6;
            // One slot per attribute 0–5. A combo type outside that range would index past the
            // array.
            int[] checkAtt = new int[attNum];
            if (param.combos != null && param.combos.Length > 0)
            {
                foreach (ComboX c in param.combos)
                {
                    if (c != null)
                    {
                        foreach (Pet pet in selfTeam.team)
                        {
                            if (pet != null && pet.isAlive && pet.attribute == (int)c.type)
                            {
                                checkAtt[(int)c.type]++;
                                // One living pet per combo is enough, so the slot records presence
                                // rather than a pet count.
                                break;
                            }
                        }
                    }
                }
            }

            int attribNum = 0;
            foreach (int CA in checkAtt)
            {
                if (CA > 0)
                    attribNum++;
            }

            if (attribNum >= effect.parameter.ability)
            { // 这次的连弩中 伤害类型超过指定
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// 通过play列表的属性判断 skill  skill1 
    /// </summary>
    /// <param name="param"></param>
    /// <param name="selfTeam"></param>
    /// <param name="effect"></param>
    /// <returns></returns>
    public static bool satisfyComboNAttribute(AttackParameter param, PetTeam selfTeam, Effect effect)
    {
        bool ret = false;
        if (param != null && selfTeam != null && effect != null && effect.parameter != null && effect.parameter.skill != null 
            && param.comboCount >= effect.parameter.skill.Length)
        {
            int attNum = effect.parameter.skill.Length;
            int[] checkAtt = new int[attNum];
            if (param.combos != null && param.combos.Length > 0)
            {
                foreach (ComboX c in param.combos)
                {
                    if (c != null)
                    {
                        // Unlike satisfyComboAttribute there is no break on the pet, so every
                        // matching living pet adds to its slot. Only whether a slot is non-zero
                        // matters.
                        foreach (Pet pet in selfTeam.team)
                        {
                            if (pet != null && pet.isAlive && pet.attribute == (int)c.type)
                            {
                                for (int i = 0; i < attNum; i++)
                                {
                                    if (pet.attribute == effect.parameter.skill[i])
                                    {
                                        checkAtt[i]++;
                                        // The search stops at the first equal entry, so a value
                                        // repeated in skill counts only toward its first slot.
                                        break;
                                    }
                                }
                                
                            }
                        }
                    }
                }

                int attribNum = 0;
                foreach (int CA in checkAtt)
                {
                    if (CA > 0)
                        attribNum++;
                }

                // attribNum cannot exceed skill.Length, so this passes only when every slot is
                // non-zero.
                if (attribNum >= effect.parameter.skill.Length)
                { // 这次的连弩中 伤害类型超过指定
                    ret = true;
                }
            }
        }


        return ret;
    }

    /// <summary>
    /// 连弩天赋条件 判断通过数量判断  effect
    /// </summary>
    /// <param name="param"></param>
    /// <param name="selfTeam"></param>
    /// <param name="effect"></param>
    /// <returns></returns>
    public static bool satisfyComboNum(AttackParameter param, PetTeam selfTeam, Effect effect)
    {
        bool ret = false;
        if (param != null && selfTeam != null && effect != null && param.combos != null &&
            param.combos.Length >= effect.parameter.ability)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Writes the multiple and wipe-off count of the first combo whose type matches the attacker's
    /// attribute. Both are -1 when none matches, which callers can test for. param.combos must be
    /// non-null here.
    /// </summary>
    public static void findComboForAttribute(AttackParameter param, Pet attacker, ref float multiple, ref int wipeOffCount)
    {
        multiple = -1;
        wipeOffCount = -1;
        foreach (ComboX c in param.combos)
        {
            if (c != null && (int) c.type == attacker.attribute)
            {
                multiple = c.mulriple;
                wipeOffCount = c.wipeOffCount;
                break;
            }
        }
    }

    /// <summary>
    /// Looks up the group-damage gift: from the player's gift controller when no team is given,
    /// otherwise from the team. It grants a group attack when wipeOffCount reaches the gift's arg1.
    /// group is written only on success and keeps the caller's value otherwise.
    /// </summary>
    public static bool launchGroupAttack(int wipeOffCount, ref Dgift group, PetTeam petTeam = null)
    {
        bool ret = false;
        Dgift af = petTeam == null
            ? onApplicationLaunched.playerController.giftController.getGift((int) GiftId.GROUP_DAMAGE)
            : petTeam.getTeamGift((int) GiftId.GROUP_DAMAGE);
        if (af == null)
        {
            ret = false;
        }
        else if (wipeOffCount < af.arg1)
        {
            ret = false;
        }
        else
        {
            group = af;
            ret = true;
        }
        return ret;
    }

   
    /// <summary>
    /// 血量百分比最低 范围判断 全体拼属性
    /// </summary>
    /// <param name="selfTeam"></param>
    /// <param name="target"></param>
    public static void selectHpLowest(PetTeam selfTeam, ref Pet target)
    {
        float val = 1.01f;
        int val2 = -1;
        Pet val3 = null;
        for (int i = 0; i < selfTeam.team.Count; i++)
        {
            var pet = selfTeam.team[i];
            val3 = pet;
            if ((pet != null) && val3.isAlive)
            {
                float val4 = val3.curHp / val3.processHp(selfTeam, val3);
                if (val4 < val)
                {
                    val = val4;
                    val2 = i;
                }
            }
        }
        if ((val2 >= 0) && (val2 < selfTeam.team.Count))
        {
            target = selfTeam.team[val2];
        }
    }

    /// <summary>
    /// 查找血量比例最低的属性目标 全体拼遁形 单个拼系统状态。
    /// </summary>
    /// <param name="selfTeam"></param>
    /// <param name="type"></param>
    /// <param name="target"></param>
    public static void selectHpLowestByAttribute(PetTeam selfTeam, int type, ref Pet target)
    {
        float val = 1.01f;
        int val2 = -1;
        Pet val3 = null;
        for (int i = 0; i < selfTeam.team.Count; i++)
        {
            var pet = selfTeam.team[i];
            val3 = pet;
            if ((pet != null) && val3.isAlive)
            {
                if ((val3.attribute == type) || (type == 6))
                {
                    float val4 = val3.curHp / val3.processHp(selfTeam, val3);
                    if (val4 < val)
                    {
                        val = val4;
                        val2 = i;
                    }
                }
            }
        }
        if ((val2 >= 0) && (val2 < selfTeam.team.Count))
        {
            target = selfTeam.team[val2];
        }
    }

    /// <summary> 
    /// 拼接能全体攻击,取得能被攻击到的敌人对象
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="attack"></param>
    /// <param name="targets"></param>
    /// <param name="enemies"></param>
    /// <param name="gift"></param>
    /// <param name="BattleType"></param>
    /// <param name="enemyTeam"></param>
    public static void selectGroupTarget(Pet attacker, float attack, out List<TempClass> targets, List<Pet> enemies,
        Dgift gift = null, int BattleType = 0, PetTeam enemyTeam = null)
    {
        if (enemies == null)
        {
            throw new DragonException("Enemies can't be null");
        }
        targets = new List<TempClass>();
        // Shared across iterations, but calculateDamageS overwrites both values for each pet
        // before they are stored.
        float primitiveDamage = 0f;
        float maxDamage = 0;
        float tanutValue = 0;
        foreach (Pet pet in enemies)
        {
            if (pet != null && pet.isAlive) //这里行动结束怪物誓言残留，也选择
            {
                calculateDamageS(attacker, pet, attack, ref primitiveDamage, ref maxDamage);
                if (BattleType == 0)
                {
                    tanutValue = maxDamage / (pet.HP + pet.additionalHP * 3) * 1f;
                }
                else
                {
                    tanutValue = maxDamage / pet.processHp(enemyTeam, pet);
                }
                TempClass temp = new TempClass(pet, primitiveDamage, maxDamage, tanutValue);
                targets.Add(temp);
            }
        }
    }

    /// <summary>
    /// PVP 查看自动可以选择的攻击对象
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="attack"></param>
    /// <param name="targets"></param>
    /// <param name="enemyTeam"></param>
    /// <param name="curTarget"></param>
    /// <param name="aimNum"></param>
    public static void selectDamageTargetForPVPAutoSkill(Pet attacker, float attack, out List<Pet> targets,
        PetTeam enemyTeam, int curTarget, int aimNum)
    {
        targets = new List<Pet>();

        // 确定了目标
        foreach (Pet pet in enemyTeam.team)
        {
            if (pet != null && pet.isAlive && pet.pveIndex == curTarget)
            {
                targets.Add(pet);
                aimNum--;
            }
        }

        while (aimNum > 0)
        {
            Pet target = null;
            int index = PseudoRandom.getInstance().next(100);
            if (index < 50) //随机打一个血量最多的
            {
                int chp = 0;
                foreach (Pet pet in enemyTeam.team)
                {
                    // The strict > against a start of 0 means a pet with totalHp 0 is never picked
                    // here.
                    if (pet != null && pet.isAlive && pet.totalHp > chp &&
                        targets.IndexOf(pet) == -1)
                    {
                        chp = pet.totalHp;
                        target = pet;
                    }
                }
            }
            else //随机打一个战力最高
            {
                float cr = 0;
                foreach (Pet pet in enemyTeam.team)
                {
                    if (pet != null && pet.isAlive)
                    {
                        bool reinforced = false;
                        float r = pet.processRecoery(enemyTeam, pet, ref reinforced);
                        if (r > cr && targets.IndexOf(pet) == -1)
                        {
                            cr = r;
                            target = pet;
                        }
                    }
                }
            }
            // Without this break the loop would never end once every living enemy is already in
            // targets.
            if (target != null)
            {
                targets.Add(target);
                aimNum--;
            }
            else
            {
                break;
            }
        }
    }


    /// <summary>
    /// 废弃
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="attack"></param>
    /// <param name="targets"></param>
    /// <param name="enemies"></param>
    /// <param name="curTarget"></param>
    /// <param name="beIgnoreAI"></param>
    /// <param name="property"></param>
    public static void selectDamageTargetForAI8(Pet attacker, float attack, out List<TempClass> targets,
        List<Pet> enemies, ref int curTarget, bool beIgnoreAI = false, Property_Type property = Property_Type.All)
    {
        targets = new List<TempClass>();

        Pet target = null;
        float damage = 0f;
        float tanut = 0f;
        float nPrimdamage = 1f;

        float maxDamage = 0f;
        float primitiveDamage = 0f;
        float tanutValue = 0;
        float mosttanutValue = 0f;

        selectTanutTarget(attacker, attack, ref target, enemies, ref damage, ref tanut);
        //优先处理带有盾的怪，选血量和防守综合最大比例的怪
        if (target == null || !target.isInShieldState())
        {
            foreach (Pet pet in enemies)
            {
                if (pet != null && pet.isAlive && pet.beAttriValid(property) && pet.isInShieldState())
                {
                    calculateDamageS(attacker, pet, attack, ref primitiveDamage, ref maxDamage);
                    tanutValue = maxDamage / (pet.HP + pet.additionalHP * 3) * 1f;
                    if (tanutValue > mosttanutValue)
                    {
                        mosttanutValue = tanutValue;
                        target = pet;
                        damage = maxDamage;
                        tanut = primitiveDamage;
                    }
                }
            }
        }

        if (target != null)
        {
            // damage holds the final damage and tanut the primitive damage, because
            // selectTanutTarget fills them in that order. The last value passed is always 1.
            TempClass temp = new TempClass(target, tanut, damage, nPrimdamage);
            targets.Add(temp);
        }
    }

    /// <summary>
    /// Chooses one target outside PVE mode rules. A bloodthirst target takes precedence. Otherwise
    /// an enemy-side attacker in a non-PVP battle uses the random picker when beIgnoreAI is set or
    /// its AI*10 roll fails, and the damage-ranked picker when the roll succeeds. Every other
    /// attacker uses the damage-ranked picker. The result is wrapped in at most one TempClass.
    /// </summary>
    public static void selectDamageTargetForNoPVE(Pet attacker, float attack, out List<TempClass> targets,
        List<Pet> enemies, ref int curTarget, bool beIgnoreAI = false, Property_Type property = Property_Type.All)
    {
        targets = new List<TempClass>();

        Pet target = null;
        float damage = 0f;
        float tanut = 0f;
        float nPrimdamage = 1f;
        // selectTanutTarget sets target only when it returns true, so target is still null for the
        // fallback pickers.
        if (!selectTanutTarget(attacker, attack, ref target, enemies, ref damage, ref tanut))
        {
            if (attacker.bePetEnemy && !TechBattle.beCurBattlePvp)
            {
                if (beIgnoreAI || !PseudoRandom.getInstance().happen(attacker.AI*10))
                    selectDamageTargetRandom(attacker, attack, ref target, enemies, ref curTarget, ref damage, ref tanut,
                        property);
                else
                    selectDamageTarget(attacker, attack, ref target, enemies, ref curTarget, ref damage, ref tanut,
                        property);
            }
            else
            {
                selectDamageTarget(attacker, attack, ref target, enemies, ref curTarget, ref damage, ref tanut,
                    property);
            }
        }

        if (target != null)
        {
            TempClass temp = new TempClass(target, tanut, damage, nPrimdamage);
            targets.Add(temp);
        }
    }

    /// <summary>
    /// 选择目标 - 9样：嗜血
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="attack"></param>
    /// <param name="target"></param>
    /// <param name="enemies"></param>
    public static bool selectTanutTarget(Pet attacker, float attack, ref Pet target, List<Pet> enemies,
        ref float maxDamage, ref float primitiveDamage)
    {
        // 添加怒气天赋 disgifttype = 39 不修正 玩家怪物通用   宝石 18不能使用怒气 (1,7,13,14,19,20,34,35)
        if (attacker.beInRageState())
        {
            return false;
        }

        foreach (Pet pet in enemies)
        {
            //这里检测下 被变成了与世无争 不去检测 嗜血 dieLeft != -1
            if (pet != null && pet.isAlive)
            {
                // Buffs are scanned from last to first. A fresh Action is created each time
                // because hasBeenStunOrSheep takes it by ref.
                for (int i = pet.ownedBuffArray.Count - 1; i >= 0; i--)
                {
                    Buff buff = pet.ownedBuffArray[i];
                    Action attackInfo = new Action();
                    if (buff != null && buff.duration >= 0 && buff.effect.operation == (int) GameOperation.Tanut &&
                        !pet.hasBeenStunOrSheep(ref attackInfo)) //09：嗜血
                    {
                        target = pet;
                        calculateDamageS(attacker, target, attack, ref primitiveDamage, ref maxDamage);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 此方法特指怪物攻击玩家的选择目标阵型 按下标寻找
    /// 只, 检查属性被克制的
    /// 选择目标策略: 重力，当按下标不存在或不符合属性，按属性克制关系，取得伤害高的怪物。
    /// </summary>
    /// <param name="attacker">攻击的宠物信息</param>
    /// <param name="attack">目标敌人的集合信息</param>
    /// <param name="target">选定的目标</param>
    /// <param name="enemies">Enemies.</param>
    /// <param name="maxDamage">Max damage.</param>
    public static void selectDamageTarget(Pet attacker, float attack, ref Pet target, List<Pet> enemies, ref int curTarget,
        ref float maxDamage, ref float primitiveDamage, Property_Type property = Property_Type.All)
    {
        if (curTarget >= 0)
        {
            foreach (Pet pet in enemies)
            {
                if (pet != null && pet.isAlive && curTarget == pet.pveIndex && pet.beAttriValid(property))
                {
                    target = pet;
                    calculateDamageS(attacker, target, attack, ref primitiveDamage, ref maxDamage);
                    break;
                }
            }

            // Resetting curTarget lets the caller see that its chosen index is gone and pick
            // freely from then on.
            if (target == null)
                curTarget = -1;
        }

        float tmpprimitiveDamage = 0f;
        float tmpmaxDamage = 0f;
        float tanutValue = 0f;
        float mosttanutValue = 0f;

        if (target == null)
        {
            List<Pet> ef = new List<Pet>();
            if (TechBattle.beCurBattlePvp)
            {
                foreach (Pet enemy in enemies)
                {
                    int ff;
                    if (enemy != null && enemy.isAlive && enemy.beAttriValid(property) &&
                        enemy.beExistBufOrDeBufWithEffectOp((int) GameOperation.BeCalm, out ff, true))
                    {
                        ef.Add(enemy);
                    }
                }

                var rn = PseudoRandom.getInstance();
                // The random calm pick returns early, so maxDamage and primitiveDamage come from
                // that pet alone.
                if (ef.Count > 0 && rn.happen(30*10))
                {
                    target = ef[rn.next(ef.Count)];
                    calculateDamageS(attacker, target, attack, ref primitiveDamage, ref maxDamage);
                    return;
                }
            }


            int theNumLeft = 0;
            foreach (Pet pet in enemies)
            {
                if (pet != null && pet.isAlive)
                    theNumLeft++;
            }
            // nn is true only when every living enemy is in the calm list. Calm pets are skipped
            // in ranking unless nothing else remains alive. Outside PVP the list is empty, so
            // nothing is skipped.
            bool nn = theNumLeft == ef.Count;

            foreach (Pet pet in enemies)
            {
                if (pet != null && pet.isAlive && pet.beAttriValid(property))
                {
                    if (nn || ef.IndexOf(pet) == -1)
                    {
                        calculateDamageS(attacker, pet, attack, ref tmpprimitiveDamage, ref tmpmaxDamage);
                        tanutValue = tmpmaxDamage / (pet.HP + pet.additionalHP * 3) * 1f;
                        // The comparison is strict with a start of 0, so ties keep the earlier
                        // enemy and a non-positive ratio is never chosen.
                        if (tanutValue > mosttanutValue)
                        {
                            mosttanutValue = tanutValue;
                            target = pet;
                            maxDamage = tmpmaxDamage;
                            primitiveDamage = tmpprimitiveDamage;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Honours curTarget the same way as selectDamageTarget. Otherwise it picks uniformly at random
    /// among living enemies of a valid attribute. Damage is computed only once a target exists, so
    /// both ref damages are untouched when none is found.
    /// </summary>
    public static void selectDamageTargetRandom(Pet attacker, float attack, ref Pet target, List<Pet> enemies,
        ref int curTarget, ref float maxDamage, ref float primitiveDamage, Property_Type property = Property_Type.All)
    {
        if (curTarget >= 0)
        {
            foreach (Pet pet in enemies)
            {
                if (pet != null && pet.isAlive && curTarget == pet.pveIndex && pet.beAttriValid(property))
                {
                    target = pet;
                    break;
                }
            }

            if (target == null)
                curTarget = -1;
        }

        if (target == null) //先查找更改了攻击对象的Buff，
        {
            List<Pet> canBeAttackedPets = new List<Pet>();
            foreach (Pet pet in enemies)
            {
                if (pet != null && pet.isAlive && pet.beAttriValid(property))
                {
                    canBeAttackedPets.Add(pet);
                }
            }

            if (canBeAttackedPets.Count > 0)
            {
                int index = PseudoRandom.getInstance().next(canBeAttackedPets.Count);
                target = canBeAttackedPets[index];
            }
        }

        if (target != null)
        {
            calculateDamageS(attacker, target, attack, ref primitiveDamage, ref maxDamage);
        }
    }

    /// <summary>
    /// 废弃
    /// </summary>
    /// <param name="enemy"></param>
    /// <param name="enemyAttack"></param>
    /// <param name="selfTeam"></param>
    /// <returns></returns>
    public static Pet selectTargetDepandsOnAI(Pet enemy, float enemyAttack, PetTeam selfTeam)
    {
        Pet target = null;

        bool dummy = false;
        List<TrigglerInfo> outer = null;

        float tmpdamage = 0f;
        float maxValue = 0f;

        if (PseudoRandom.getInstance().happen(enemy.AI*10))
        {
            foreach (Pet pet in selfTeam.team)
            {
                if (pet != null && pet.isAlive)
                {
                    float damage = pet.processDamage(selfTeam, pet, enemyAttack, enemy.attribute, ref dummy, ref outer);
                    tmpdamage = damage / pet.processHp(selfTeam, pet);
                    if (tmpdamage > maxValue)
                    {
                        maxValue = tmpdamage;
                        target = pet;
                    }
                }
            }
        }
        else
        {
            List<Pet> candidate = new List<Pet>();
            foreach (Pet pet in selfTeam.team)
            {
                if (pet != null && pet.isAlive)
                {
                    candidate.Add(pet);
                }
            }
            if (candidate.Count > 0)
            {
                int index = PseudoRandom.getInstance().next(candidate.Count);
                target = candidate[index];
            }
        }

        return target;
    }


    #region ///通用天赋

    #region ///天赋平增

    /// <summary>
    /// Sums the pearl-time bonus from the living leader and from the living aim pet when that pet
    /// is a friend, and writes the total into pearlTime. The flag is combined with |=, so once it
    /// is true, later values are added and the result stays true. With no contributing pet,
    /// pearlTime becomes 0 and the result is false.
    /// </summary>
    public static bool addPearlTime(PetTeam selfTeam, ref float pearlTime)
    {
        bool add = false;
        float tmpTime = 0;
        float val = 0f;
        var lder = selfTeam.getLeader();
        if (lder != null && lder.isAlive)
        {
            add |= lder.addPearlTime(ref val);
            if (add)
            {
                tmpTime += val;
            }
        }

        Pet aimPet = selfTeam.getAimPet();
        bool isFriend = selfTeam.beAimPetIsFriend();
        if (aimPet != null && aimPet.isAlive)
        {
            if (isFriend)
            {
                add |= aimPet.addPearlTime(ref val);
                if (add)
                {
                    tmpTime += val;
                }
            }
        }

        pearlTime = tmpTime;

        return add;
    }

    /// <summary>
    /// Takes the ice pearl time of the first living own pet with the given pveIndex. pearlTime
    /// becomes 0 and the result false when no such pet exists.
    /// </summary>
    public static bool icePearTime(PetTeam selfTeam, int pveIndex, ref float pearlTime)
    {
        bool add = false;
        float tmpTime = 0;
        foreach (Pet pet in selfTeam.team)
        {
            if (pet != null && pet.isAlive && pet.pveIndex == pveIndex)
            {
                add = pet.icePearlTime(ref tmpTime);
                break;
            }
        }
        pearlTime = tmpTime;

        return add;
    }

    /// <summary>
    /// Clamps each living own pet's curHp down to its rounded processHp, so HP never exceeds a
    /// maximum that may have just dropped. Pets already at or below it are not touched.
    /// </summary>
    public static void dealHpWhenLeaderDisableStateChg(PetTeam selfTeam, ref Action attackInfo)
    {
        foreach (Pet pet in selfTeam.team)
        {
            if (pet != null && pet.isAlive)
            {
                var ratio = MathHelper.MidpointRounding(pet.processHp(selfTeam, pet));
                if (pet.curHp > ratio)
                    pet.curHp = ratio;
            }
        }
    }

    //消除限制状态
    public static bool checkDisableWillOver(PetTeam selfTeam, ref Action attackInfo)
    {
        bool willOver = false;
        foreach (Pet pet in selfTeam.team)
        {
            if (pet != null && pet.isAlive)
            {
                int index = 0;
                // The out index must equal 1 for the disable state to count as ending on this
                // pass.
                if (pet.beExistBufOrDeBufWithEffectOp((int) GameOperation.DisableFuction,out index, false) && index == 1)
                { //同样 原珠子Buff Debuff只做一次效果，所以任何一个存在就停止，并计算一次。
                    willOver = true;
                }
            }
        }

        // The clamp runs once for the whole team, however many pets matched.
        if (willOver)
        {
            dealHpWhenLeaderDisableStateChg(selfTeam, ref attackInfo); //检查玩家血量是否最后有一个限制状态，补充血量限制到合理区间
        }
        return false;
    }
    #endregion
    #endregion
}


/// <summary>
/// Plain holder pairing a dungeon with its type, factor and a from/to time range. The parameterless
/// constructor leaves every field at its default, and neither constructor sets Time.
/// </summary>
public class DungeonsUI
{
    public Dungeons dungeons;
    public long time_from;
    public long time_to;
    public int type;
    public float factor;
    public string Time;

    public DungeonsUI(Dungeons d, int type, float factor, long from, long to)
    {
        this.dungeons = d;
        this.time_from = from;
        this.time_to = to;
        this.type = type;
        this.factor = factor;
    }

    public DungeonsUI()
    {
    }
}
