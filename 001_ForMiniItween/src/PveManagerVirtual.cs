/*
 * Simulates a PvE round locally with two hard-coded five-pet teams. OurPower turns the player's
 * per-colour power values into queued actions for our pets, and EnemyPower then queues a fixed set
 * for the enemy. Battle merges both queues, orders them by speed, and resolves heals and attacks
 * into a list of result events. ChooseTarget and AttributeInfluence feed the damage maths, and
 * b_PlayCanInput blocks new input between OurPower and Battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One queued turn for one pet: the attack multiplier, the heal amount and the acting pet. A
/// multiplier of 0 makes it heal-only, because Battle skips the attack step.
/// </summary>
public class PveActionVirtual {
    public float attackBeiShu;
    public int recoverValue;
    public VirtualPetData vPD;

    public PveActionVirtual(float attackBeiShu, int recoverValue, VirtualPetData vPD) {
        this.attackBeiShu = attackBeiShu;
        this.recoverValue = recoverValue;
        this.vPD = vPD;
    }
}

public class PveManagerVirtual : MonoBehaviour {
    /// <summary>
    /// Team size Start uses for both arrays.
    /// </summary>
    public const int I_TotalCount = 5;

    public VirtualPetData[] ourTeam;
    public VirtualPetData[] enemyTeam;
    private int i_CurRound;
    private bool b_ConsoleMode;

    /// <summary>
    /// Fixed target slot for our attacks; Battle falls back to ChooseTarget when it is -1 or when
    /// the pet in that slot is dead.
    /// </summary>
    [NonSerialized]
    public int i_OurAttackTarget = 2;
    /// <summary>
    /// -1 makes every enemy attack pick its target through ChooseTarget.
    /// </summary>
    [NonSerialized]
    public int i_EnemyAttackTarget = -1;

    /// <summary>
    /// Cleared by OurPower and set again by Battle, so a second OurPower call before Battle is
    /// ignored.
    /// </summary>
    [NonSerialized]
    public bool b_PlayCanInput = true;

    /// <summary>
    /// Actions queued for the next Battle call; Battle copies and then clears both lists.
    /// </summary>
    private List<PveActionVirtual> list_OurAction;

    private List<PveActionVirtual> list_EnemyAction;

    private int i_OurAverageRecover;
    private int i_EnemyAverateRecover;

    #region Init

    /// <summary>
    /// Both teams are built from hard-coded values, and each team's average recover is pushed to
    /// the pet manager, so Manager.St_Self.myPetManager must exist when Start runs.
    /// </summary>
    void Start() {
        //Init
        ourTeam = new VirtualPetData[I_TotalCount];
        ourTeam[0] = new VirtualPetData(4, 1, 5000, 200, 10, 100, 20);
        ourTeam[1] = new VirtualPetData(8, 2, 5000, 200, 10, 98, 20);
        ourTeam[2] = new VirtualPetData(12, 3, 5000, 200, 10, 96, 20);
        ourTeam[3] = new VirtualPetData(16, 4, 5000, 200, 10, 94, 20);
        ourTeam[4] = new VirtualPetData(20, 5, 5000, 200, 10, 92, 20);

        enemyTeam = new VirtualPetData[I_TotalCount];
        enemyTeam[0] = new VirtualPetData(20, 5, 5000, 200, 10, 99, 20);
        enemyTeam[1] = new VirtualPetData(16, 4, 5000, 200, 10, 97, 20);
        enemyTeam[2] = new VirtualPetData(12, 3, 5000, 200, 10, 95, 20);
        enemyTeam[3] = new VirtualPetData(8, 2, 5000, 200, 10, 93, 20);
        enemyTeam[4] = new VirtualPetData(4, 1, 5000, 200, 10, 91, 20);

        list_OurAction = new List<PveActionVirtual>();

        list_EnemyAction = new List<PveActionVirtual>();

        i_OurAverageRecover = GetAverageRecover(ourTeam);
        i_EnemyAverateRecover = GetAverageRecover(enemyTeam);

        Manager.St_Self.myPetManager.i_OurAverageRecover = i_OurAverageRecover;
        Manager.St_Self.myPetManager.i_EnemyAverageRecover = i_EnemyAverateRecover;
    }

    /// <summary>
    /// Integer division truncates: recover values totalling 103 over five pets give 20. An empty
    /// array divides by zero and throws.
    /// </summary>
    public int GetAverageRecover(VirtualPetData[] team) {
        int total = 0;
        for (int i = 0; i < team.Length; i++) {
            total += team[i].i_Rocover;
        }
        return total / team.Length;
    }

    #endregion

    #region Control

    public void OurPower(float fire, float water, float leaf, float light, float dark, float heart) {
        // Returns without queuing anything while an earlier input is still waiting for Battle.
        if (!b_PlayCanInput) {
            return;
        }
        b_PlayCanInput = false;
        list_OurAction.Clear();
        // The heal is heart times our average recover, cut to int (1.5 × 20 = 30), and is added to
        // every action queued in this call. Each colour maps to one attribute (fire 1, water 2,
        // leaf 3, light 4, dark 5). For that colour, each matching pet gets one action: an attack
        // at that colour's value if it is positive, otherwise a heal-only action if heart is
        // positive, and nothing if both are zero.
        int iRecoverValue = 0;
        if (heart > 0.0f) {
            iRecoverValue = (int)(heart * i_OurAverageRecover);
        }

        if (fire > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 1) {
                    PveActionVirtual aPAV = new PveActionVirtual(fire, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        } else if (heart > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 1) {
                    PveActionVirtual aPAV = new PveActionVirtual(0.0f, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        }

        if (water > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 2) {
                    PveActionVirtual aPAV = new PveActionVirtual(water, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        } else if (heart > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 2) {
                    PveActionVirtual aPAV = new PveActionVirtual(0.0f, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        }

        if (leaf > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 3) {
                    PveActionVirtual aPAV = new PveActionVirtual(leaf, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        } else if (heart > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 3) {
                    PveActionVirtual aPAV = new PveActionVirtual(0.0f, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        }

        if (light > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 4) {
                    PveActionVirtual aPAV = new PveActionVirtual(light, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        } else if (heart > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 4) {
                    PveActionVirtual aPAV = new PveActionVirtual(0.0f, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        }

        if (dark > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 5) {
                    PveActionVirtual aPAV = new PveActionVirtual(dark, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        } else if (heart > 0.0f) {
            for (int i = 0; i < ourTeam.Length; i++) {
                if (ourTeam[i].i_Attribute == 5) {
                    PveActionVirtual aPAV = new PveActionVirtual(0.0f, iRecoverValue, ourTeam[i]);
                    list_OurAction.Add(aPAV);
                }
            }
        }
        // Enemy actions are queued right after ours, so every OurPower call that passes the input
        // check readies both sides for Battle.
        EnemyPower();
    }

    /// <summary>
    /// Enemy power is fixed: every colour at 1.0 and heart at 0. So the heal stays 0, and each
    /// enemy pet with attribute 1 to 5 queues exactly one attack at multiplier 1.0. Actions are
    /// appended, and only Battle clears the list.
    /// </summary>
    public void EnemyPower() {
        float enemyFire = 1.0f;
        float enemyWater = 1.0f;
        float enemyLeaf = 1.0f;
        float enemyLight = 1.0f;
        float enemyDark = 1.0f;
        float enemyHeart = 0.0f;
        int iRecoverValue = 0;

        if (enemyHeart > 0.0f) {
            iRecoverValue = (int)(enemyHeart * i_EnemyAverateRecover);
        }
        if (enemyFire > 0.0f) {
            for (int i = 0; i < enemyTeam.Length; i++) {
                if (enemyTeam[i].i_Attribute == 1) {
                    PveActionVirtual aPAV = new PveActionVirtual(enemyFire, iRecoverValue, enemyTeam[i]);
                    list_EnemyAction.Add(aPAV);
                }
            }
        }

        if (enemyWater > 0.0f) {
            for (int i = 0; i < enemyTeam.Length; i++) {
                if (enemyTeam[i].i_Attribute == 2) {
                    PveActionVirtual aPAV = new PveActionVirtual(enemyWater, iRecoverValue, enemyTeam[i]);
                    list_EnemyAction.Add(aPAV);
                }
            }
        }

        if (enemyLeaf > 0.0f) {
            for (int i = 0; i < enemyTeam.Length; i++) {
                if (enemyTeam[i].i_Attribute == 3) {
                    PveActionVirtual aPAV = new PveActionVirtual(enemyLeaf, iRecoverValue, enemyTeam[i]);
                    list_EnemyAction.Add(aPAV);
                }
            }
        }

        if (enemyLight > 0.0f) {
            for (int i = 0; i < enemyTeam.Length; i++) {
                if (enemyTeam[i].i_Attribute == 4) {
                    PveActionVirtual aPAV = new PveActionVirtual(enemyLight, iRecoverValue, enemyTeam[i]);
                    list_EnemyAction.Add(aPAV);
                }
            }
        }

        if (enemyDark > 0.0f) {
            for (int i = 0; i < enemyTeam.Length; i++) {
                if (enemyTeam[i].i_Attribute == 5) {
                    PveActionVirtual aPAV = new PveActionVirtual(enemyDark, iRecoverValue, enemyTeam[i]);
                    list_EnemyAction.Add(aPAV);
                }
            }
        }
    }

    #endregion

    #region Battle

    public List<PveResultVirtual> Battle() {
        // Input is re-enabled first, before any result is worked out.
        b_PlayCanInput = true;
        List<PveResultVirtual> list_Result = new List<PveResultVirtual>();

        List<PveActionVirtual> list_AllActions = new List<PveActionVirtual>();
        foreach (PveActionVirtual aPAV in list_OurAction) {
            list_AllActions.Add(aPAV);
        }
        foreach (PveActionVirtual aPAV in list_EnemyAction) {
            list_AllActions.Add(aPAV);
        }
        list_OurAction.Clear();
        list_EnemyAction.Clear();
        // Exchange sort into falling speed, so faster pets act first, with ours and the enemy's
        // sharing one turn order.
        for (int i = 0; i < list_AllActions.Count; i++) {
            for (int j = i + 1; j < list_AllActions.Count; j++) {
                if (list_AllActions[i].vPD.i_Speed < list_AllActions[j].vPD.i_Speed) {
                    PveActionVirtual temp = list_AllActions[i];
                    list_AllActions[i] = list_AllActions[j];
                    list_AllActions[j] = temp;
                }
            }
        }

        while (list_AllActions.Count > 0) {
            PveActionVirtual aPAV = list_AllActions[0];
            list_AllActions.RemoveAt(0);
            // Health is checked when the turn comes up, so a pet killed earlier in this round
            // loses its action.
            if (aPAV.vPD.i_CurHp <= 0) {//此pet已经死亡，不进行操作
                continue;
            }
            PveResultVirtual currentPRV = null;

            //计算加血
            if (aPAV.recoverValue > 0) {
                // The heal is capped at max HP, but the event records the full recoverValue rather
                // than the amount actually gained; its params are pet index, recoverValue and new
                // HP.
                aPAV.vPD.i_CurHp += aPAV.recoverValue;
                if (aPAV.vPD.i_CurHp > aPAV.vPD.i_MaxHp) {
                    aPAV.vPD.i_CurHp = aPAV.vPD.i_MaxHp;
                }
                currentPRV = new PveResultVirtual(PveResultVirtual.EventType.Recover);
                currentPRV.@params.Add(aPAV.vPD.i_PveIndex);
                currentPRV.@params.Add(aPAV.recoverValue);
                currentPRV.@params.Add(aPAV.vPD.i_CurHp);
                list_Result.Add(currentPRV);
            }

            //计算攻击
            if (aPAV.attackBeiShu == 0.0f) {//此pet没有施放攻击技能
                // Heal-only actions stop here, after their Recover event.
                continue;
            }
            VirtualPetData[] paramVPD = null;
            bool paramBool = BelongToUs(aPAV);
            if (paramBool) {
                paramVPD = enemyTeam;
            } else {
                paramVPD = ourTeam;
            }

            // Our side uses i_OurAttackTarget and the enemy side i_EnemyAttackTarget; -1, or a
            // dead pet in that slot, hands the choice to ChooseTarget.
            int targetIndex = 0;
            if (paramBool) {
                targetIndex = i_OurAttackTarget;
            } else {
                targetIndex = i_EnemyAttackTarget;
            }
            if (targetIndex == -1) {
                targetIndex = ChooseTarget(aPAV, paramVPD);
            }else if(paramVPD[targetIndex].i_CurHp <= 0){
                targetIndex = ChooseTarget(aPAV, paramVPD);
            }

            // ChooseTarget returns -1 when the other side has no living pet, and the action is
            // then dropped with no event.
            if (targetIndex < 0 || targetIndex >= paramVPD.Length) { //当pve选择怪物让其攻击，而敌人全灭时的bug，让怪物攻击空气
                continue;
            }
            VirtualPetData targetVPD = paramVPD[targetIndex];

            // Damage without attribute is multiplier × attack, cut to int, minus defence, floored
            // at 0. For example, 1.5 × 200 = 300, minus 10 gives 290.
            int i_NoDamageHurt = (int)(aPAV.attackBeiShu * aPAV.vPD.i_Att) - targetVPD.i_Defence;
            if (i_NoDamageHurt < 0) {
                i_NoDamageHurt = 0;
            }

            // Real damage applies the attribute factor before defence. With the same numbers, a
            // 2.0 matchup gives 600 − 10 = 590, and a 0.5 matchup gives 150 − 10 = 140. HP is then
            // floored at 0.
            int i_Hurt = (int)(aPAV.attackBeiShu * aPAV.vPD.i_Att * AttributeInfluence(aPAV.vPD.i_Attribute, targetVPD.i_Attribute)) - targetVPD.i_Defence;
            if (i_Hurt < 0) {
                i_Hurt = 0;
            }

            targetVPD.i_CurHp -= i_Hurt;
            if (targetVPD.i_CurHp < 0) {
                targetVPD.i_CurHp = 0;
            }

            // Attack event params in order: attacker index, attacker attribute, a constant 1,
            // target index, damage without attribute, real damage, target HP after the hit, and
            // target max HP.
            currentPRV = new PveResultVirtual(PveResultVirtual.EventType.Attack);
            currentPRV.@params.Add(aPAV.vPD.i_PveIndex);
            currentPRV.@params.Add(aPAV.vPD.i_Attribute);
            currentPRV.@params.Add(1);
            currentPRV.@params.Add(targetVPD.i_PveIndex);
            currentPRV.@params.Add(i_NoDamageHurt);
            currentPRV.@params.Add(i_Hurt);
            currentPRV.@params.Add(targetVPD.i_CurHp);
            currentPRV.@params.Add(targetVPD.i_MaxHp);
            list_Result.Add(currentPRV);
        }

        return list_Result;

    }

    /// <summary>
    /// 选择目标vpd[]中此时悬着的对象，作为pav的攻击目标。规则为按照致死率从高到低排序。
    /// </summary>
    /// <param name="pAV">技能发动者</param>
    /// <param name="vPD">技能施放的目标池</param>
    /// <returns>技能施放的目标，如果程序没有出现错误，则目标存在且唯一</returns>
    public int ChooseTarget(PveActionVirtual pAV, VirtualPetData[] vPD) {
        // Only living pets are candidates; with none the method returns -1, which Battle treats as
        // no target.
        List<VirtualPetData> list_VPD = new List<VirtualPetData>();
        int i;
        for (i = 0; i < vPD.Length; i++) {
            if (vPD[i].i_CurHp > 0) {
                list_VPD.Add(vPD[i]);
            }
        }
        if (list_VPD.Count == 0) {
            return -1;
        }

        // For each candidate, stores expected damage (with attribute factor, minus defence,
        // floored at 0) divided by current HP; current HP is above 0 here, so the divisor is never
        // zero.
        List<float> list_ZhiSiShuBaiFenBi = new List<float>();
        for (int j = 0; j < list_VPD.Count; j++) {
            VirtualPetData aVPD = list_VPD[j];
            int iNoDamageValue = (int)(pAV.attackBeiShu * pAV.vPD.i_Att * AttributeInfluence(pAV.vPD.i_Attribute, aVPD.i_Attribute) - aVPD.i_Defence);
            if (iNoDamageValue < 0) {
                iNoDamageValue = 0;
            }
            float fZhiSiShuBaiFenBi = (float)(iNoDamageValue) / (float)(aVPD.i_CurHp);
            list_ZhiSiShuBaiFenBi.Add(fZhiSiShuBaiFenBi);
        }

        // Sorts the ratios into falling order and swaps the candidate list in step so the two stay
        // aligned. A swap happens only on a strictly larger ratio, so among ties the pet earliest
        // in the team array wins. Example: 300 damage against 600 HP (0.5) and 250 HP (1.2) picks
        // the second pet.
        for (int j = 0; j < list_ZhiSiShuBaiFenBi.Count; j++) {
            for (int k = j + 1; k < list_ZhiSiShuBaiFenBi.Count; k++) {
                if (list_ZhiSiShuBaiFenBi[j] < list_ZhiSiShuBaiFenBi[k]) {
                    float temp = list_ZhiSiShuBaiFenBi[k];
                    list_ZhiSiShuBaiFenBi[k] = list_ZhiSiShuBaiFenBi[j];
                    list_ZhiSiShuBaiFenBi[j] = temp;
                    VirtualPetData aVPD = list_VPD[k];
                    list_VPD[k] = list_VPD[j];
                    list_VPD[j] = aVPD;
                }
            }
        }

        // The winner is mapped back to its slot in the original array by comparing it with each
        // entry.
        for (int j = 0; j < vPD.Length; j++) {
            if (list_VPD[0] == vPD[j]) {
                return j;
            }
        }
        Debug.LogError("Must be Wrong");
        return -1;
    }

    /// <summary>
    /// An action belongs to us when its pet equals one of the ourTeam entries; anything else counts
    /// as enemy.
    /// </summary>
    public bool BelongToUs(PveActionVirtual pAV) {
        for (int i = 0; i < ourTeam.Length; i++) {
            if (pAV.vPD == ourTeam[i]) {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Matchup table: 1 deals 2.0 to 3 and 0.5 to 2; 2 deals 2.0 to 1 and 0.5 to 3; 3 deals 2.0 to
    /// 2 and 0.5 to 1; 4 and 5 deal 2.0 to each other. Every other pair within 1 to 5 gives 1.0,
    /// and any attribute outside 1 to 5 falls through to 0.0, so the attack part of the damage
    /// becomes zero.
    /// </summary>
    public static float AttributeInfluence(int attackAttribute, int defenseAttribute) {
        switch (attackAttribute) {
            case 1:
            switch (defenseAttribute) {
                case 1:
                    return 1.0f;
                case 2:
                    return 0.5f;
                case 3:
                    return 2.0f;
                case 4:
                    return 1.0f;
                case 5:
                    return 1.0f;
            }
            break;
            case 2:
            switch (defenseAttribute) {
                case 1:
                    return 2.0f;
                case 2:
                    return 1.0f;
                case 3:
                    return 0.5f;
                case 4:
                    return 1.0f;
                case 5:
                    return 1.0f;
            }
            break;
            case 3:
            switch (defenseAttribute) {
                case 1:
                    return 0.5f;
                case 2:
                    return 2.0f;
                case 3:
                    return 1.0f;
                case 4:
                    return 1.0f;
                case 5:
                    return 1.0f;
            }
            break;
            case 4:
            switch (defenseAttribute) {
                case 1:
                    return 1.0f;
                case 2:
                    return 1.0f;
                case 3:
                    return 1.0f;
                case 4:
                    return 1.0f;
                case 5:
                    return 2.0f;
            }
            break;
            case 5:
            switch (defenseAttribute) {
                case 1:
                    return 1.0f;
                case 2:
                    return 1.0f;
                case 3:
                    return 1.0f;
                case 4:
                    return 2.0f;
                case 5:
                    return 1.0f;
            }
            break;
        }
        return 0.0f;
    }
}
