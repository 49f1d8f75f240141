/*
 * Shows a pet's name, level and four stats (attack, HP, recovery, speed) in text labels, and
 * animates changes to them. UpdateInformationWithPet fills the labels and records the shown values
 * as start values. NumberAnimationBegin then works out target values and pulses each stat label
 * with a scale and fade effect. After a short coroutine wait it sets per-stat flags, and Update
 * uses those flags to roll each number toward its target one digit step at a time. While no
 * rolling runs and bAddAimation is set, Update instead switches each stat label between its bonus
 * and its value about once a second.
 */
using UnityEngine;
using System.Collections;

public class TALVENOPetInfoCtrl : MonoBehaviour {

    public MDSQYText lab_Name;
    public MDSQYText lab_Level;
    /// <summary>
    /// The stat and bonus labels are written without null checks in UpdateInformationWithPet,
    /// NumberAnimationBegin and Update, so each must be assigned.
    /// </summary>
    public MDSQYText lab_HPNum;
    public MDSQYText lab_HPAddNum;
    public MDSQYText lab_SpeedNum;
    public MDSQYText lab_SpeedAddNum;
    public MDSQYText lab_AttackNum;
    public MDSQYText lab_AttackAddNum;
    public MDSQYText lab_BackHPNum;
    public MDSQYText lab_BackHPAddNum;

	/// <summary>
	/// Optional title labels; Start fills only those that are assigned, each with its localized
	/// string.
	/// </summary>
	[SerializeField]
	private MDSQYText	lab_HPTitle;
	[SerializeField]
	private MDSQYText	lab_ActtackTitle;
	[SerializeField]
	private MDSQYText	lab_CureTitle;
	[SerializeField]
	private MDSQYText	lab_SpeedTitle;

    public GameObject go_Background;

    /// <summary>
    /// Multipliers applied to a label's current local scale: the pulse starts at 1.5 times in x and
    /// y, keeps z, and tweens back to the unchanged scale.
    /// </summary>
    Vector3 v3_begin = new Vector3(1.5f, 1.5f, 1);
    Vector3 v3_end = new Vector3(1, 1, 1);

    /******网络宠物添加动画状态********/
    public  bool bAddAimation;

    /******升级宠物暴击动画可变量********/
    Pet curPet = null;
    int curPetLevel = 0;
    /// <summary>
    /// Time of the last rolling step; Update waits more than 0.03 seconds between steps, and all
    /// active stats step together.
    /// </summary>
    private float fDelta = 0;
    /// <summary>
    /// Per-stat rolling flags; numberAnimation clears a flag when its target is reached, and while
    /// any flag is set Update skips the bonus toggle.
    /// </summary>
    private bool bAtt_Anim = false,                    //  攻击动画
                bHp_Anim = false,                       //  生命动画
                bSpeed_Anim = false,                    //  速度动画
                bCure_Anim = false;                     //  治疗动画
    /******设置初始， 终值***/
    private int mBAttIdx = 0,
    mEAttIdx = 0;
    /// <summary>
    /// Each B/E pair points at the digit being worked on in the start and target numbers;
    /// LabelScaleAnimationEnd sets both to the ones digit and numberAnimation moves them left
    /// together.
    /// </summary>
    private int mBHpIdx = 0,
    mEHpIdx = 0;
    private int mBSpeedIdx = 0,
    mESpeedIdx = 0;
    private int mBCureIdx = 0,
    mECureIdx = 0;
    /// <summary>
    /// Time of the last bonus/value toggle; a toggle happens only after more than one second.
    /// </summary>
    private float fAimaDelta;
    /// <summary>
    /// Toggle state per stat: 0 leaves the label alone, 1 makes the next toggle show the scaled
    /// bonus, and 2 makes it show the stat value again. UpdateInformationWithPet sets 1 only when
    /// that bonus is above zero.
    /// </summary>
    private int mStateAttack = 0,
    mStateHp = 0,
    mStateCure = 0,
    mStateSpeed = 0;
    /// <summary>
    /// Start values for rolling; UpdateInformationWithPet sets them from the pet and
    /// numberAnimation advances them in place.
    /// </summary>
    private int mAttack = 0,   // 攻击力
    mHP   = 0,                  // HP
    mSpeed = 0,                 // 速度
    mCure = 0;                  // 恢复力
    /// <summary>
    /// Rolling targets, set by NumberAnimationBegin before the flags are raised.
    /// </summary>
    private int mEndAttack = 0,
    mEndHp = 0,
    mEndSpeed = 0,
    mEndCure = 0;
	void Start ()
    {
		if(lab_HPTitle != null)
		{
			lab_HPTitle.text		=	StringsController.GetString(1163);
		}
		if(lab_ActtackTitle != null)
		{
			lab_ActtackTitle.text	=	StringsController.GetString(1164);
		}
		if(lab_CureTitle != null)
		{
			lab_CureTitle.text		=	StringsController.GetString(1165);
		}
		if(lab_SpeedTitle != null)
		{
			lab_SpeedTitle.text		=	StringsController.GetString(1166);
		}
        if (go_Background != null)
        {
            MiniItween.SetVertexColor(go_Background, new V4(1, 1, 1, 0.4f), false);
        }
	}
    /**
    * 数字渐变方法， 每帧改变LABLE数值
    * param beighNum:初始值， endNum:最终值， beighIndex:当前位(从高位到低位)， endIndex:最后位， anim:动画停止改变值。
    */
    private int numberAnimation(ref int beighNum, int endNum, ref int beighIndex, ref int endIndex, ref bool anim)
    {
        // Each call makes one step, comparing right-aligned digits at the two indices. A smaller
        // start digit is raised by one, a larger one is set straight to the target digit, and
        // equal digits move both indices left. Example, 95 toward 120: 95 becomes 90, the indices
        // move, 90 becomes 20, the indices move past the start's first digit so a 1 is prepended
        // to give 120, and the final matching digit ends the run and returns 120.
        char[] endCharArr = endNum.ToString().ToCharArray();
        char[] beighCharArr = beighNum.ToString().ToCharArray();
        int endNumber = int.Parse(endCharArr[endIndex].ToString());
        int beighNumber = int.Parse(beighCharArr[beighIndex].ToString());
        if (beighNumber < endNumber)
        {
            beighNumber++;
            beighNumber %= 10;
            string chr = beighNumber.ToString();
            beighCharArr[beighIndex] = chr.ToCharArray()[0];
        }
        else if (beighNumber > endNumber)
        {
            beighCharArr[beighIndex] = endCharArr[endIndex];
        }
        else
        {
            // The digits match, so the work moves one place left; the value changes on this path
            // only when the start runs out of digits.
            endIndex = endIndex - 1;
            beighIndex = beighIndex - 1;
            // All target digits have been matched, so the flag is cleared and the target is
            // returned for display; beighNum is not updated on this path.
            if (endIndex < 0)
            {
                anim = false;
                return endNum;
            }
            // The start is shorter than the target, so a leading 1 is added and raised on later
            // steps. For example, 20 toward 520 goes 120, 220, and so on up to 520.
            if (beighIndex < 0)
            {
                string str = "1" + beighNum;
                beighCharArr = str.ToCharArray();
                beighIndex = 0;
            }
        }

        // Rebuilds the start value from the edited digits so the next call works from it.
        beighNum = int.Parse(new string(beighCharArr));
        return beighNum;
    }
    void Update()
    {
        // 升级数字渐变
        if (bAtt_Anim ||
            bHp_Anim ||
            bSpeed_Anim ||
            bCure_Anim)
        {
            if(Time.time - fDelta > 0.03f)
            {
                if (bAtt_Anim)
                {
                    // The label shows the returned value, which is the target itself on the
                    // finishing step.
                    lab_AttackNum.text = "" + numberAnimation(ref mAttack, mEndAttack, ref mBAttIdx, ref mEAttIdx, ref bAtt_Anim);
                }
                if (bHp_Anim)
                {
                    lab_HPNum.text = "" + numberAnimation(ref mHP, mEndHp, ref mBHpIdx, ref mEHpIdx, ref bHp_Anim);
                }
                if (bSpeed_Anim)
                {
                    lab_SpeedNum.text = "" + numberAnimation(ref mSpeed, mEndSpeed, ref mBSpeedIdx, ref mESpeedIdx, ref bSpeed_Anim);
                }
                if (bCure_Anim)
                {
                    lab_BackHPNum.text = "" + numberAnimation(ref mCure, mEndCure, ref mBCureIdx, ref mECureIdx, ref bCure_Anim);
                }

                fDelta = Time.time;
            }
            // Returning here keeps the bonus toggle from overwriting labels while any number is
            // still rolling.
            return;
        }
        // network添加数值变化
        if ( bAddAimation && curPet != null && Time.time - fAimaDelta > 1.0f)
        {
            if (mStateAttack == 1)
            {
                // The bonus is shown multiplied by a per-stat factor: 3 for attack and recovery,
                // 20 for HP and 2 for speed. The separate AddNum labels keep the raw bonus.
                lab_AttackNum.text = "+" + (curPet.additionalAtt * 3);
                mStateAttack = 2;
            }
            else if(mStateAttack == 2)
            {
                lab_AttackNum.text = "" + curPet.getAttack() ;
                mStateAttack = 1;
            }

            if (mStateCure == 1)
            {
                lab_BackHPNum.text = "+" + (curPet.additionalCure * 3) ;
                mStateCure = 2;
            }
            else if(mStateCure == 2)
            {
                lab_BackHPNum.text = "" + curPet.getRecover() ;
                mStateCure = 1;
            }

            if (mStateHp == 1)
            {
                lab_HPNum.text = "+" + (curPet.additionalHP * 20) ;
                mStateHp = 2;
            }
            else if (mStateHp == 2)
            {
                lab_HPNum.text = "" + curPet.getHp() ;
                mStateHp = 1;
            }

            if (mStateSpeed == 1)
            {
                lab_SpeedNum.text = "+" + (curPet.additionalSpeed * 2) ;
                mStateSpeed = 2;
            }
            else if(mStateSpeed == 2)
            {
                lab_SpeedNum.text = "" + curPet.getSpeed() ;
                mStateSpeed = 1;
            }
            fAimaDelta = Time.time;
        }
    }

    /// <summary>
    /// A null pet blanks the labels but keeps curPet, the start values and the toggle states from
    /// before, so the bonus toggle can still run on the previous pet.
    /// </summary>
    public void UpdateInformationWithPet(Pet apet)
    {
        if(apet != null)
        {
            curPet = apet;
            curPetLevel = apet.level;
            if (lab_Name != null)
            {
                lab_Name.text = apet.name;
            }

            if (lab_Level != null)
            {
                if (apet.level >= apet.maxLevel)
                {
                    lab_Level.text = "LV.MAX";
                }
                else
                {
                    lab_Level.text = "LV." + apet.level + "/" + apet.maxLevel;
                }
            }

            lab_AttackNum.text = "" + apet.getAttack();
            lab_AttackAddNum.text = "+" + apet.additionalAtt;
            mAttack = apet.getAttack();
            // A bonus above zero arms the toggle for this stat at state 1; zero or less leaves it
            // at 0.
            mStateAttack = apet.additionalAtt > 0 ? 1 : 0;

            lab_HPNum.text = "" + apet.getHp() ;
            lab_HPAddNum.text = "+" + apet.additionalHP ;
            mHP = apet.getHp();
            mStateHp = apet.additionalHP > 0 ? 1 : 0;

            lab_BackHPNum.text = "" + apet.getRecover();
            lab_BackHPAddNum.text = "+" + apet.additionalCure;
            mCure   = apet.getRecover();
            mStateCure = apet.additionalCure > 0 ? 1 : 0;

            lab_SpeedNum.text = "" + apet.getSpeed();
            lab_SpeedAddNum.text = "+" + apet.additionalSpeed;
            mSpeed  = apet.getSpeed();
            mStateSpeed = apet.additionalSpeed > 0 ? 1 : 0;
        }
        else
        {
            if (lab_Name != null)
            {
                lab_Name.text = string.Empty;
            }

            if (lab_Level != null)
            {
                lab_Level.text = "LV.";
            }

            lab_AttackNum.text = string.Empty;
            lab_AttackAddNum.text = string.Empty;
            lab_HPNum.text = string.Empty;
            lab_HPAddNum.text = string.Empty;
            lab_BackHPNum.text = string.Empty;
            lab_BackHPAddNum.text = string.Empty;
            lab_SpeedNum.text = string.Empty;
            lab_SpeedAddNum.text = string.Empty;
        }
        
    }
    /***
    * 数值动画入口处
    * param:宠物对象， 和最终等级
    */
    public void NumberAnimationBegin(Pet apet, int level)
    {
        // 如果升完级了才走此分支
        if (level >= apet.maxLevel)
        {
            lab_Level.text = "LV.MAX";
        }
        else
        {
            lab_Level.text = "LV." + level + "/" + apet.maxLevel;
        }
        
        // A target level below the pet's current level takes that level's stats from the pet's
        // data table and leaves the bonus labels as they were. Otherwise the pet's own current
        // stats are the targets and the bonus labels are refreshed.
        if (level < apet.level)
        {
            PetData pd = onApplicationLaunched.petController.getPetDataFromNum(apet.number);
            mEndAttack  = pd.getPrivotAttack(level);
            mEndHp      = pd.getPrivoteHp(level);
            mEndSpeed   = pd.getSpeed(level);
            mEndCure    = pd.getPriovteRecovery(level);
            
        }
        else
        {
            mEndAttack = apet.getAttack();
            mEndHp = apet.getHp();
            mEndSpeed = apet.getSpeed();
            mEndCure    = apet.getRecover();
            lab_AttackAddNum.text = "+" + apet.additionalAtt;
            lab_HPAddNum.text = "+" + apet.additionalHP;
            lab_BackHPAddNum.text = "+" + apet.additionalCure;
            lab_SpeedAddNum.text = "+" + apet.additionalSpeed;
        }
        // Stored after the end values are worked out.
        curPet = apet;
        curPetLevel = level;

        // Pulses all four stat labels; rolling starts 0.05 seconds later, while the 0.25 second
        // scale tween is still running.
        LabelAnimationWithLabel(lab_AttackNum);
        LabelAnimationWithLabel(lab_BackHPNum);
        LabelAnimationWithLabel(lab_HPNum);
        LabelAnimationWithLabel(lab_SpeedNum);

        StartCoroutine(LabelScaleAnimationEnd());
    }
    // 数值动画完成后， 开始数字渐变
    IEnumerator LabelScaleAnimationEnd()
    {
        yield return new WaitForSeconds(0.05f);

        LabelResetColor(lab_AttackNum);
        LabelResetColor(lab_BackHPNum);
        LabelResetColor(lab_HPNum);
        LabelResetColor(lab_SpeedNum);
        bAtt_Anim = bHp_Anim = bSpeed_Anim = bCure_Anim = true;

        // Each index starts at the last character of the number's decimal text, the ones digit;
        // for example, 1234 gives 3.
        mBAttIdx    = mAttack.ToString().ToCharArray().Length - 1;
        mEAttIdx    = mEndAttack.ToString().ToCharArray().Length - 1;
        mBHpIdx     = mHP.ToString().ToCharArray().Length - 1;
        mEHpIdx     = mEndHp.ToString().ToCharArray().Length - 1;
        mBSpeedIdx  = mSpeed.ToString().ToCharArray().Length - 1;
        mESpeedIdx  = mEndSpeed.ToString().ToCharArray().Length - 1;
        mBCureIdx   = mCure.ToString().ToCharArray().Length - 1;
        mECureIdx   = mEndCure.ToString().ToCharArray().Length - 1;
        StartCoroutine(StopAnimation()); 
    }
    // 数字动画结束...
    IEnumerator StopAnimation()
    {
        yield return new WaitForSeconds(1.3f);
    }

    /// <summary>
    /// Undoes the half alpha set by LabelAnimationWithLabel; only the alpha channel changes.
    /// </summary>
    private void LabelResetColor(MDSQYText lab)
    {
        Color color = lab.textColor;
        color.a = 1;
        lab.textColor = color;
    }
    
    /// <summary>
    /// Halves the label's alpha, jumps it to 1.5 times its current x and y scale, and tweens it
    /// back to that current scale over 0.25 seconds.
    /// </summary>
    private void LabelAnimationWithLabel(MDSQYText lab)
    {
        Color color = lab.textColor;
        color.a = 0.5f;
        lab.textColor = color;

        Vector3 bVar = Vector3.Scale(lab.transform.localScale, v3_begin);
        Vector3 eVar = Vector3.Scale(lab.transform.localScale, v3_end);

        lab.transform.localScale = bVar;
        MiniItween tempItween = MiniItween.ScaleTo(lab.gameObject, eVar, 0.25f, MiniItween.EasingType.Normal);
    }
}
