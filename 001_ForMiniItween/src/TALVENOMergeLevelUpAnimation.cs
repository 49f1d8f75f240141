using UnityEngine;

/// <summary>
/// 合并升级时的动画
/// </summary>
public class TALVENOMergeLevelUpAnimation : MonoBehaviour
{
	/// <summary>
	/// 动画结束时调用委托
	/// </summary>
	public delegate void MergeLevelUpAnimationEnd();
	
	/// <summary>
	/// 动画结束时调用委托实例
	/// </summary>
	public event MergeLevelUpAnimationEnd myMergeLevelUpAnimationEnd;

	[SerializeField]
	private GameObject goLevelUpOne;
	[SerializeField]
	private GameObject goLevelUpInfo;
	
	[SerializeField]
	private MDSQYText lab_Hp;
	[SerializeField]
	private MDSQYText lab_Attack;
	[SerializeField]
	private MDSQYText lab_Cure;
	[SerializeField]
	private MDSQYText lab_Speed;	
  
	[SerializeField]
	private MDSQYText lab_HpName;
	[SerializeField]
	private MDSQYText lab_AttackName;
	[SerializeField]
	private MDSQYText lab_CureName;
	[SerializeField]
	private MDSQYText lab_SpeedName;
	
	/// <summary>
	/// level up number's beginPos
	/// </summary>
	private Vector3 v3_LvBeginPos = Vector3.zero;
	
	/// <summary>
	/// the levelUp information 's beginPos
	/// </summary>
	private Vector3 v3_infoBeginPos = new Vector3(9.8f,0f,0f);
	
	//position
	private Vector3 v3_infoMidPos = new Vector3(4.936127f,0f,0f);
	private Vector3 v3_infoEndPos = new Vector3(1.074089f,0f,0f);
	private Vector3 v3_LvEndPos = new Vector3(-3.862038f,0f,0f);
	
	private bool bLevelUPAnim;

	// Use this for initialization
	void Start ()
	{
		//控件
		UI.SetLabelText(lab_HpName, 1163);
		UI.SetLabelText(lab_AttackName, 1164);
		UI.SetLabelText(lab_CureName, 1165);
		UI.SetLabelText(lab_SpeedName, 1166);
		
		//物体
		goLevelUpOne.SetActiveRecursively(false);
		goLevelUpInfo.SetActiveRecursively(false);
	}

	/// <summary>
	/// init according to the values
	/// </summary>
	public void InitViewWithInfo(bool levelup, int hp, int attack, int cure, int speed)
	{	
		bLevelUPAnim = levelup;
		lab_Hp.text = string.Empty  + hp;
		lab_Attack.text  = string.Empty + attack;
		lab_Cure.text  = string.Empty + cure;
		lab_Speed.text = string.Empty + speed;
		TALVENO.Log("hp=" + hp + ";att="+ attack + ";cure=" + cure + ";speed=" + speed);
		// Runs the sequence right away, so the labels above must be set first; calling this again
		// restarts the tweens without clearing any that are still running.
		PlayOneAnimation();

	}
	
	/// <summary>
	/// play the first animation
	/// </summary>
	private void PlayOneAnimation()
	{
		if (bLevelUPAnim)
			LevelScaleAnim();
		else
		{
			goLevelUpOne.SetActiveRecursively(false);
			goLevelUpInfo.SetActiveRecursively(true);
			
			// Without a level up, the panel skips the slide and opens in place at its final
			// position.
			goLevelUpInfo.transform.localPosition = v3_infoEndPos;
			// Starts almost flat on Y so the panel appears to open vertically; scale 0 is avoided.
			goLevelUpInfo.transform.localScale = new Vector3(1f,0.01f,1f);
			MiniItween myItween = MiniItween.ScaleTo(goLevelUpInfo,Vector3.one, 0.25f,MiniItween.EasingType.Normal);
			myItween.myDelegateFunc += new MiniItween.DelegateFunc(InfoMoveInAnimEnd);
		}
	}
	
	/// <summary>
	/// level up 's number animation	
	/// </summary>
	private void LevelScaleAnim()
	{
		goLevelUpOne.SetActiveRecursively(true);
		goLevelUpOne.transform.localPosition = v3_LvBeginPos;
		// Badge starts at 1.5x and shrinks to normal size; the panel only starts after this tween
		// ends.
		goLevelUpOne.transform.localScale = new Vector3(1.5f,1.5f,1f);
		MiniItween myItween = MiniItween.ScaleTo(goLevelUpOne,Vector3.one, 0.35f,MiniItween.EasingType.Normal);
		myItween.myDelegateFunc += new MiniItween.DelegateFunc(LevelScaleAnimEnd);
	}
	
	/// <summary>
	/// the end of the levelup's number animation
	/// to play the next animation 
	/// </summary>
	private void LevelScaleAnimEnd()
	{		
		InfoMoveInAnim();
	}
	
	/// <summary>
	/// levelup's information move in the screen
	/// </summary>
	private void InfoMoveInAnim()
	{
		goLevelUpInfo.SetActiveRecursively(true);
		goLevelUpInfo.transform.localPosition = v3_infoBeginPos;
		// First leg, from 9.8 to about 4.94 in 0.35s. InfoMoveMidAnim then finishes the slide to
		// about 1.07 in 0.25s.
		MiniItween myItween = MiniItween.MoveTo(goLevelUpInfo, v3_infoMidPos, 0.35f,MiniItween.EasingType.Normal);
		myItween.myDelegateFunc += new MiniItween.DelegateFunc(InfoMoveMidAnim);
	}
	
	/// <summary>
	/// two animation happen together
	/// </summary>
	private void InfoMoveMidAnim()
	{
		MiniItween myItween = MiniItween.MoveTo(goLevelUpInfo, v3_infoEndPos, 0.25f,MiniItween.EasingType.Normal);
		myItween.myDelegateFunc += new MiniItween.DelegateFunc(InfoMoveInAnimEnd);
		
		// Slides the level badge to the left at the same time as the panel's last move. No
		// callback here; the panel tween alone decides when the animation ends.
		MiniItween.MoveTo(goLevelUpOne, v3_LvEndPos, 0.25f,MiniItween.EasingType.Normal);
	}
	
	/// <summary>
	/// levelup's number and information animation end
	/// </summary>
	private void InfoMoveInAnimEnd()
	{	
		// Listeners are told only once the panel reaches its end position, on either path.
		if (myMergeLevelUpAnimationEnd != null)
			myMergeLevelUpAnimationEnd();
		
	}
}
