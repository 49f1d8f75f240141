/*
 * Turns board clears into attack and heal power and shows that power as floating numbers over our
 * pets. AddCombo adds power per type and keeps the largest clear count. It then records the combo
 * and calls FlyGuangDian. FlyGuangDian spawns one curve dot per matching pet and hooks
 * NumberAttackEffect or NumberRecoverEffect to it. Those two methods merge the power into that
 * pet's number. CalcuCombo raises comboBeiShu, which every AttackMessage reads to work out its
 * shown value. SendPowerAndNumber hands the multiplied powers to the battle for the current mode.
 * Init must run before AddCombo because it creates list_Combo.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackManager
{
    public const float F_GuangDianAngle = 45f; //光点发射*N度的飞线
    public const float F_GuangDianTime = 0.5f; //光点飞线的速度

    //combo block 直线连击的影响

    private List<Combo> list_Combo; //当前棋盘中的所有消除combo

    public const float F_ComboInfluence = 0.25f; //影响系数 多消一个  contribute 0.25=(1+1.25+1.5+1.75 ...=6) 2.5倍=a*(0.25*0+a*(0.25*1)+a*(0.25*2)
    public const float F_OurAttackGapTime = 0.3f;//攻击之间的间隔时间

    /// <summary>
    /// Searched by pet and type. The methods that add entries first look for an entry of the same
    /// pet and type and update it in place instead of adding a second one.
    /// </summary>
    public List<AttackMessage> list_AttackMessage = new List<AttackMessage>(); //攻击和回血数字管理

    public const float F_Number_Disappear_Scale = 2f; //消除时的放大倍数
    public const float F_Number_Disappear_Time = 0.3f;//消除时所需的时间

    /// <summary>
    /// Indexed by the infusionType that AddCombo derives; SendPowerAndNumber multiplies each entry
    /// by comboBeiShu when it sends them.
    /// </summary>
    public float[] powers = new float[6]; //各类power
    /// <summary>
    /// Holds the largest single clear count seen for each type, not a sum.
    /// </summary>
    public int[] disappearNum = new int[6]; //消除数量
    private float tempRecoverPower; //缓存回复power

    /// <summary>
    /// Both GetAttackNumber and GetRecoverNumber multiply by this, so raising it rescales every
    /// shown number once CalcuCombo refreshes them.
    /// </summary>
    public float comboBeiShu = 1; //Combo倍数 每combo多一次*0.25 //combo影响的power，也是攻击和攻击文字的combo倍数
    public float f_RecoverTextScale = 0.8f; //回复文字大小

    public static Vector3 v3_RecoverTextOffset = new Vector3(0, -0.6f, 0); //回复文字偏移
    private static Vector3 v3_ComboOffset = new Vector3(-0.1281392f, 0.006393399f, 0); //连击贴图偏移
    private static Vector3 v3_ComboNumberOffset = new Vector3(0.3319743f, 0.12f, 0); //连击数字偏移

    public List<Combo> GetListCombo()
    {
        return list_Combo;
    }

    /// <summary>
    /// Must run before AddCombo or GetListCombo, since list_Combo stays null until then.
    /// </summary>
    public void Init()
    {
        list_Combo = new List<Combo>();
    }

    //根据一个PBM 和此时的力量值 合并中立恢复的文字
    private void NumberRecoverEffect(int index, float curPower)
    {
        bool hasSame = false; //是否已经显示过文字了

        // index is a PVP slot index resolved to the pet model; the merge below compares models by
        // reference.
        PetBattleModel pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);

        // An existing Recover entry for this pet absorbs curPower into its multiplier and animates
        // to the new total, so several dots reaching one pet show one growing number. Example:
        // f_BeiShu 1 plus a 1.5 dot gives 2.5 times average recover times comboBeiShu.
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.pbm == pbm && am.myType == AttackMessage.Type.Recover)
            {
                hasSame = true;
                am.f_BeiShu += curPower;
                am.number.DelaySet(0, am.GetRecoverNumber());
                break;
            }
        }

        if (hasSame == false)
        {
            // For the first dot only, a new number is created. It is offset by
            // v3_RecoverTextOffset so it sits below the attack number, which is placed at the
            // pet's own screen position.
            Number number = BanNGUITool.CreateObj(Manager.St_Self.prefab_Number_Power, pbm.GetWorldPosInScreen(1f) + v3_RecoverTextOffset, Quaternion.identity, Manager.St_Self.go_MainPanel.transform).GetComponent<Number>(); //生成一个number	

            number.transform.localScale = number.transform.localScale * f_RecoverTextScale; //缩小文字

            AttackMessage am = new AttackMessage(number, pbm, curPower, AttackMessage.Type.Recover);

            number.Init();
            number.baseString = "+";
            number.SetColor(Number.returnColor(3));
            number.num = am.GetRecoverNumber();
            number.DelayShow(0f);

            list_AttackMessage.Add(am);

        }

    }

    //根据一个PBM 和此时的力量值 合并中立攻击的文字
    private void NumberAttackEffect(int index, float curPower, int type)
    {
        bool hasSame = false; //是否已经显示过文字了

        PetBattleModel pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);

        // Same merge as NumberRecoverEffect but for Attack entries. The value scales with this
        // pet's attack instead of our average recover, and type only picks the color of a new
        // number.
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.pbm == pbm && am.myType == AttackMessage.Type.Attack)
            {
                hasSame = true;
                am.f_BeiShu += curPower;
                am.number.DelaySet(0, am.GetAttackNumber());
                break;
            }
        }

        if (hasSame == false)
        {
            Number number = BanNGUITool.CreateObj(Manager.St_Self.prefab_Number_Power, pbm.GetWorldPosInScreen(1f), Quaternion.identity, Manager.St_Self.go_MainPanel.transform).GetComponent<Number>(); //生成一个number

            AttackMessage am = new AttackMessage(number, pbm, curPower, AttackMessage.Type.Attack);

            number.Init();
            number.SetColor(Number.returnColor(type));
            number.num = am.GetAttackNumber();
            number.DelayShow(0f);

            list_AttackMessage.Add(am);

        }

    }

    /// <summary>
    /// Type 3 sends a dot to every pet in list_OurPetsIndex. Any other type sends one only to pets
    /// that can attack and whose converted attribute equals type.
    /// </summary>
    public void FlyGuangDian(int type, Vector3 v3_Combo, float curPower)
    {
        if (type == 3) //回点数光点
        {
            foreach (int i in Manager.St_Self.myPetManager.list_OurPetsIndex)
            {
                PetBattleModel pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(i);

                GameObject go_Dian = EmptyLoad.CreateObj(Manager.St_Self.prefab_Dian[3], new Vector3(v3_Combo.x, v3_Combo.y, -4.5f), Quaternion.identity); //生成光点	
                Vector3 targetPos = pbm.GetWorldPosInScreen(1f) + v3_RecoverTextOffset;

                BanCurveLine bcl = go_Dian.GetComponent<BanCurveLine>();
                bcl.targetPos = targetPos;
                bcl.tempIndex = i;
                bcl.tempCurPower = curPower;

                // The dot stores its pet index and power in tempIndex and tempCurPower.
                // NumberRecoverEffect is added to its myOnDestroyFunc_Param delegate, whose
                // parameters are those same two values.
                bcl.myOnDestroyFunc_Param += NumberRecoverEffect;
            }
        }
        else //每个攻击数光点
        {
            //依据index发射中立攻击飞线
            foreach (int i in Manager.St_Self.myPetManager.list_OurPetsIndex)
            {
                PetBattleModel pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(i);

                if (!pbm.IsCanAttack())
                    continue;

                int petAttribute = pbm.attribute; //个体属性 是指16个属性中的6个还是4个
                BanTools.TypeConvert(ref petAttribute); //个体属性转换  6变成4 要和type比较

                if (petAttribute == type)
                {

                    GameObject go_Dian = EmptyLoad.CreateObj(Manager.St_Self.prefab_Dian[type], new Vector3(v3_Combo.x, v3_Combo.y, -4.5f), Quaternion.identity); //生成光点	
                    Vector3 targetPos = pbm.GetWorldPosInScreen(1f);

                    BanCurveLine bcl = go_Dian.GetComponent<BanCurveLine>();
                    bcl.targetPos = targetPos;
                    bcl.tempIndex = i;
                    bcl.tempCurPower = curPower;
                    bcl.tempType = type;

                    // NumberAttackEffect also takes the type, stored as tempType, to color a newly
                    // created number.
                    bcl.myOnDestroyFunc_Param2 += NumberAttackEffect;
                }
            }
        }
    }

    //cb:type,vc3.x,y,consume
    public void FlyGuangDian(int type, Vector3 v3_Combo, int clearNum)
    {
        // This overload is chosen when the third argument is an int clear count; a float power
        // picks the other one. Example: clearNum 5 becomes power 1.5.
        FlyGuangDian(type, v3_Combo, BeiShuCalcu(clearNum));
    }

    //计算伤害和消除颗数的影响
    public void AddCombo(Combo combo, int count, Vector3 v3_Combo, int type, int clearNum, float extraPower = 0)
    {
        int infusionType;

        // Type 10000 skips the power and clear-count bookkeeping and the dot, but the combo is
        // still placed and recorded.
        if (type == 10000)  //类别R等于特殊类型
        {
            infusionType = 10000;
        }
        else//类别为普通类型
        {
            // type is reduced modulo 6 (8 becomes 2) and then converted by TypeConvert2 into
            // infusionType, which must fall in 0..5 to index powers and disappearNum.
            type %= 6;
            infusionType = type;
            BanTools.TypeConvert2(ref infusionType);

            // Power adds up until AllResume: clears of 4 and 5 of one type add 1.25 + 1.5 = 2.75,
            // while disappearNum keeps 5.
            powers[infusionType] += BeiShuCalcu(clearNum) + extraPower;
            if (disappearNum[infusionType] < clearNum) //取最多的消除数量
                disappearNum[infusionType] = clearNum;
        }

        combo.transform.position = v3_Combo;
        combo.type = type;

        // The combo sprite and counter appear only when count is above 1; a combo with count 1 is
        // recorded without visuals.
        if (count > 1)
        {

            GameObject comboSprite = BanNGUITool.CreateObj(Manager.St_Self.prefab_Combo, v3_Combo + v3_ComboOffset, Quaternion.identity, Manager.St_Self.go_MainPanel.transform);//显示combo精灵

            comboSprite.transform.parent = combo.transform; //坐标系不一样

            GameObject go_Combo = BanNGUITool.CreateObj(Manager.St_Self.prefab_Number_Combo, v3_Combo + v3_ComboNumberOffset, Quaternion.identity, Manager.St_Self.go_MainPanel.transform); //显示combo的数字
            go_Combo.transform.parent = comboSprite.transform; //坐标系不一样
            combo.text = go_Combo.GetComponent<UILabel>();

            combo.i_Count = count; //Combo的数值
        }
        // Every combo is recorded here, including type 10000 ones and combos without visuals.
        list_Combo.Add(combo);

        //飞光点

        if (infusionType != 10000)
        {
            // The streak carries only this combo's share of the power.
            FlyGuangDian(type, v3_Combo, BeiShuCalcu(clearNum) + extraPower);
        }

    }

    //只与消除颗数相关
    public static float BeiShuCalcu(int clearNum)
    {
        // Clear counts under 3 return -1. From 3 up the value grows 0.25 per extra piece: 3 gives
        // 1, 4 gives 1.25, 6 gives 1.75.
        if (clearNum < 3)
            return -1;
        else
            return 1 + F_ComboInfluence * (clearNum - 3); //影响系数 多消25% 一开始的倍率

    }

    //不管消除类型 只给每个去除的块 增加一个系数
    public void CalcuCombo()
    {
        //增加Combo倍数
        comboBeiShu += F_ComboInfluence;

        // Each number is recomputed with the new multiplier, set directly and then played with
        // Effect. After two calls comboBeiShu is 1.5, so an attack entry with f_BeiShu 2 on a pet
        // with attack 100 shows 300.
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.myType == AttackMessage.Type.Attack)
                am.number.num = am.GetAttackNumber();
            else
                am.number.num = am.GetRecoverNumber();

            am.number.Effect();
        }
    }

    public void SendPowerAndNumber()
    {
        if (Manager.mode == Manager.Mode.PVP)
        {

        }
        else if (Manager.mode == Manager.Mode.PVE)
        {
            // PVE sends all six powers times comboBeiShu, the six clear counts, and a combo count
            // rebuilt from the multiplier: comboBeiShu 1.5 gives (int)(0.5 * 4 + 1) = 3.
            BanBattle.AttackButton(
              powers[0] * comboBeiShu, powers[1] * comboBeiShu, powers[2] * comboBeiShu, powers[3] * comboBeiShu, powers[4] * comboBeiShu, powers[5] * comboBeiShu,
            disappearNum[0], disappearNum[1], disappearNum[2], disappearNum[3], disappearNum[4], disappearNum[5],
            (int)((comboBeiShu - 1) * 4f + 1));
        }
        else if (Manager.mode == Manager.Mode.PVEVirtual)
        {
            // The virtual PVE manager takes powers 1 to 5 first and power 0 last.
            Manager.St_Self.myPveManagerVirtual.OurPower(
                powers[1] * comboBeiShu, powers[2] * comboBeiShu, powers[3] * comboBeiShu, powers[4] * comboBeiShu, powers[5] * comboBeiShu,
                powers[0] * comboBeiShu
            );
        }
    }


    /// <summary>
    /// Resets the multiplier and both arrays, which share length 6. Shown numbers and list_Combo
    /// are left as they are here.
    /// </summary>
    public void AllResume()
    {
        comboBeiShu = 1;

        for (int i = 0; i < powers.Length; i++)
        {
            powers[i] = 0;
            disappearNum[i] = 0;
        }
    }

    /// <summary>
    /// Scales the object up by F_Number_Disappear_Scale and fades its color to transparent, then
    /// destroys it when the fade ends.
    /// </summary>
    private void NumberDisappearEffect(GameObject aGo)
    {
        // 销毁文字做出的表现
        Vector3 v3_Scale = aGo.transform.localScale;
        MiniItween.ScaleTo(aGo.gameObject, v3_Scale * F_Number_Disappear_Scale, F_Number_Disappear_Time, MiniItween.EasingType.Normal);
        TweenColor.Begin(aGo, F_Number_Disappear_Time, new Color(1, 1, 1, 0)).ignoreTimeScale = false;
        GameObject.Destroy(aGo, F_Number_Disappear_Time);
    }

    // -----------------------------
    // 删除numberText
    // -----------------------------
    public void ResumeListAttackMessage()
    {
        // Every number fades out before the list is cleared; the loop itself does not change the
        // list.
        if (list_AttackMessage.Count > 0)
        {
            foreach (AttackMessage am in list_AttackMessage)
            {
                NumberDisappearEffect(am.number.gameObject);
            }

            list_AttackMessage.Clear();
        }
    }

    // 设计目的是在视频Skill播放时 销毁列表中对象 为了增强效果 数字出现一次即消失 
    public void ResumeListAttackMessage(PetBattleModel aPBM, AttackMessage.Type aType)
    {
        // Removes only the first entry matching pet and type. Breaking right after RemoveAt avoids
        // walking over the shifted indexes.
        for (int i = 0; i < list_AttackMessage.Count; i++)
        {
            AttackMessage am = list_AttackMessage[i];
            if (am.myType == aType && list_AttackMessage[i].pbm == aPBM)
            {
                NumberDisappearEffect(am.number.gameObject);
                list_AttackMessage.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Same as the overload above, but matches on pbm.index instead of the model reference.
    /// </summary>
    public void ResumeListAttackMessage(int petIndex, AttackMessage.Type aType)
    {
        for (int i = 0; i < list_AttackMessage.Count; i++)
        {
            AttackMessage am = list_AttackMessage[i];
            if (am.pbm.index == petIndex && am.myType == aType)
            {
                NumberDisappearEffect(am.number.gameObject);
                list_AttackMessage.RemoveAt(i);
                break;
            }
        }
    }

    //attack message 功能开放 专门给递送的数字提供数额变化方法

    public void AddAttackUsePBM(PetBattleModel aPBM, int finalAttack)
    {
        // Only updates an existing Attack entry to the final value; nothing is created when no
        // entry matches.
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.pbm == aPBM && am.myType == AttackMessage.Type.Attack)
            {
                am.number.num = finalAttack;
                am.number.Effect();
                break;
            }
        }
    }

    /// <summary>
    /// Updates the first matching Attack entry and plays the add-attack sound when Music exists.
    /// Otherwise it creates a new, smaller number at the pet.
    /// </summary>
    public void AddAttackUseIndex(int index, int finalAttack)
    {
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.pbm.index == index && am.myType == AttackMessage.Type.Attack)
            {

                am.number.num = finalAttack;
                am.number.Effect();
                if (Music.St_Self != null)
                    Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_OurPetAddAttack);
                return;
            }
        }

        PetBattleModel pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);

        Number number = BanNGUITool.CreateObj(Manager.St_Self.prefab_Number_Power, pbm.GetWorldPosInScreen(1f), Quaternion.identity, Manager.St_Self.go_MainPanel.transform).GetComponent<Number>(); //生成一个number

        number.transform.localScale = number.transform.localScale * f_RecoverTextScale; //缩小文字

        // The five-argument constructor derives f_BeiShu from finalAttack, so later CalcuCombo
        // refreshes scale it. Final 300 with pet attack 100 and comboBeiShu 1.5 gives 2, which
        // shows 350 once comboBeiShu reaches 1.75.
        AttackMessage message = new AttackMessage(number, pbm, finalAttack, AttackMessage.Type.Attack, false);

        number.Init();
        int attribute = pbm.attribute;
        BanTools.TypeConvert(ref attribute);
        // The color comes from the pet's converted attribute, as in the dot path.
        number.SetColor(Number.returnColor(attribute));
        number.num = finalAttack;

        list_AttackMessage.Add(message);
    }

    /// <summary>
    /// Recover counterpart of AddAttackUseIndex, using the '+' prefix, the recover color and the
    /// offset below the pet.
    /// </summary>
    public void AddRecoverUseIndex(int index, int finalRecover)
    {
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.pbm.index == index && am.myType == AttackMessage.Type.Recover)
            {

                am.number.num = finalRecover;
                am.number.Effect();
                if (Music.St_Self != null)
                    Music.St_Self.Play(BanSoundPrefabManager.Instance.sound_OurPetAddAttack);
                return;
            }
        }

        PetBattleModel pbm = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(index);

        Number number = BanNGUITool.CreateObj(Manager.St_Self.prefab_Number_Power, pbm.GetWorldPosInScreen(1f) + v3_RecoverTextOffset, Quaternion.identity, Manager.St_Self.go_MainPanel.transform).GetComponent<Number>(); //生成一个number

        number.transform.localScale = number.transform.localScale * f_RecoverTextScale; //缩小文字

        // f_BeiShu becomes finalRecover divided by our average recover and by comboBeiShu.
        AttackMessage message = new AttackMessage(number, pbm, finalRecover, AttackMessage.Type.Recover, false);

        number.Init();
        number.baseString = "+";
        number.SetColor(Number.returnColor(3));
        number.num = finalRecover;

        list_AttackMessage.Add(message);

    }

    // ------------------
    // getNumeber
    // ------------------
    public Number GetNumberUsePBM(PetBattleModel aPBM, AttackMessage.Type aType)
    {
        // Returns the number of the first entry matching model and type, or null.
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.pbm == aPBM && am.myType == aType)
            {
                return am.number;
            }
        }
        return null;
    }

    /// <summary>
    /// Truncates the shown value to int; a missing entry reads as 0.
    /// </summary>
    public int GetValueUseIndex(int petIndex, AttackMessage.Type aType)
    {
        Number temp = GetNumberUseIndex(petIndex, aType);
        if (temp != null)
        {
            return (int)temp.num;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 根据上场下标获取对应的数字对象
    /// </summary>
    /// <param name="petIndex"></param>
    /// <returns></returns>
    public Number GetNumberUseIndex(int petIndex, AttackMessage.Type aType)
    {
        // Matches on pbm.index, so the first entry for that slot and type wins; returns null when
        // none matches.
        foreach (AttackMessage am in list_AttackMessage)
        {
            if (am.pbm.index == petIndex && am.myType == aType)
            {
                return am.number;
            }
        }
        return null;
    }

}
