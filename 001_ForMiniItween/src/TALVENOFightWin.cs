/*
 * Shows the post-battle victory screen and steps it through a fixed sequence driven by tween
 * callbacks and player clicks. freshUIWithWinBattle stores the server response and starts a
 * coroutine that pops in the dungeon name and the coin and exp rows. Each MiniItween completion
 * callback then starts the next stage: counting up the numbers and filling the exp bar, then a
 * level-up panel, then the stone or pet reward. mStateView records which stage is waiting, and
 * OnBtnClose reads it to decide what a click advances to.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

public class TALVENOFightWin : MonoBehaviour {

	//抬头
	[SerializeField]
	private MDSQYText lab_Title;
	//没有捡到伙伴
	[SerializeField]
	private MDSQYText lab_NoPets;
	[SerializeField]
	private MDSQYText lab_DungonesName;

	//升级提示
	[SerializeField]
	private MDSQYText lab_Leve2Lv;
	//塔币
	[SerializeField]
	private MDSQYText lab_Coins;
	//塔币标题
	[SerializeField]
	private MDSQYText lab_CoinTitle;
	//经验
	[SerializeField]
	private MDSQYText lab_Exp;
	[SerializeField]
	private MDSQYText lab_ExpTitle;
	//距离下一级
	[SerializeField]
	private MDSQYText lab_NextExp;
	//经验bar
	[SerializeField]
	private GameObject go_ExpImg;
	//牌子铃铛
	[SerializeField]
	private GameObject go_CoinIcon;
	[SerializeField]
	private GameObject go_ExpIcon;
	//获得宠物回复体力
	[SerializeField]
	private MDSQYText lab_Recover;
	//升级
	[SerializeField]
	private GameObject go_LevelUp;
	//怪兽
	[SerializeField]
	private  TALVENOFight_Pets cs_Pets;
	//石头
	[SerializeField]
	private TALVENOFight_Stone cs_Stone;
	//挂点
	[SerializeField]
	private GameObject panel_levelUpAnima;
	//升级动画
	private GameObject go_LevelUpAnima;
	//得到一张分享卡
	[SerializeField]
	private TALVENOShouFaView cs_TrickView;

	private Vector3 v3_CoinScale;
	private Vector3 v3_ExpScale;

	private WinBattle curDataWin;
	private WinBattleReponse curWinBattleResp;
	/// <summary>
	/// Besides 10 and 0, the shown code uses 5 (animating), 4 (level-up tween running), 3 (level-up
	/// shown), 1 (stone shown), 11 (pet reward animating), 15 (share card shown) and -1 (click
	/// being handled); OnBtnClose ignores clicks in any state other than 0, 1, 3 and 15.
	/// </summary>
	private int mStateView = 0; //10石头，0伙伴  

	/// <summary>
	/// Set in Awake, so it holds whichever instance woke last.
	/// </summary>
	public static TALVENOFightWin fightWin;

	/// <summary>
	/// Guards InitFightWinView, which both CreateFightWinView and Start call; without it the pet
	/// callback would be subscribed twice and the saved scales would be re-read after tweens had
	/// changed them.
	/// </summary>
	private bool bInitView = false;
	private void Awake()
	{
		fightWin = this;
	}

	private void Start()
	{
		InitFightWinView();
	}

	private void InitFightWinView()
	{
		if(bInitView == true)
		{
			return;
		}
		bInitView = true;

		lab_Title.text = StringsController.GetString( (int)StringID.BATTLE_RESULT_TITLE1 );

		lab_CoinTitle.text = StringsController.GetString( (int)StringID.BATTLE_RESULT_TITLE_COINS );
		lab_ExpTitle.text = StringsController.GetString( (int)StringID.BATTLE_RESULT_TITLE_EXP );
		
		lab_NoPets.text = StringsController.GetString( (int)StringID.BATTLE_RESULT_TITLE2 );
		lab_Recover.text = StringsController.GetString( (int)StringID.BATTLE_RESULT_TITLE3 );

		// Every label pops in from 1.5 times the coin title's scale and settles on the coin
		// title's scale, so labels sharing v3_one are expected to have the same base scale.
		v3_big = lab_CoinTitle.transform.localScale * 1.5f;
		v3_one = lab_CoinTitle.transform.localScale;

		v3_one_title = lab_DungonesName.transform.localScale;

		// The bar's full-width x scale is read here, replacing the field's default; the fill is
		// later computed as a fraction of it.
		fExp100 = go_ExpImg.transform.localScale.x;

		//怪兽播完会调用回调函数
		cs_Pets.myAnimationEnd += showPetsAnimationEnd;
		
		v3_CoinScale = go_CoinIcon.transform.localScale;
		v3_ExpScale = go_ExpIcon.transform.localScale;
		
		cs_TrickView.gameObject.SetActive(false);
		go_LevelUp.SetActiveRecursively(false);
		lab_NoPets.gameObject.SetActiveRecursively(false);
		cs_Pets.gameObject.SetActiveRecursively(false);
		cs_Stone.gameObject.SetActiveRecursively(false);
		lab_DungonesName.gameObject.SetActiveRecursively(false);
		
		lab_Coins.gameObject.SetActiveRecursively(false);
		lab_CoinTitle.gameObject.SetActiveRecursively(false);
		lab_Exp.gameObject.SetActiveRecursively(false);
		lab_ExpTitle.gameObject.SetActiveRecursively(false);
		lab_NextExp.gameObject.SetActiveRecursively(false);
		
		go_CoinIcon.SetActiveRecursively(false);
		go_ExpIcon.SetActiveRecursively(false);
		go_ExpImg.SetActiveRecursively(false);
	}

	//打赢后更新ui
	public void freshUIWithWinBattle(WinBattleReponse wbr)
	{
		Dungeons ds = null;
		// The city name is only shown and logged if the current sub-dungeon's city id is found;
		// otherwise the label keeps its previous text.
		DungeonsController.getInstance().DungeonsList.TryGetValue( TALVENODataManager.getInstance().mSubDungones.cityid, out ds );
		if(ds != null)
		{
			lab_DungonesName.text = ds.cityname + "-" + TALVENODataManager.getInstance().mSubDungones.floorname;
		}

		curWinBattleResp = wbr;
		// Only the first entry of the response data is used for coins, exp, level and stone.
		curDataWin = wbr.data[0];

		// State 5 makes OnBtnClose ignore clicks until a later stage sets a state it handles.
		mStateView = 5;

		float time = 0.5f;
		if( TALVENODataManager.getInstance().bYiZhiChan )
		{
			time = 4.5f;
			TALVENO.logEvent("OnPurchase副本传送");
		}

		if(ds != null)
		{
			TALVENO.logEvent("Mission " + ds.cityname);
		}
		
		StartCoroutine( playAnimation1( time ) );


	}

	IEnumerator playAnimation1(float time)
	{
		// The 4.5-second delay is used when bYiZhiChan is set and 0.5 seconds otherwise.
		yield return new WaitForSeconds( time );

		
		lab_DungonesName.gameObject.SetActiveRecursively(true);
		lab_DungonesName.transform.localScale = v3_big;
		
		MiniItween.ScaleTo( lab_DungonesName.gameObject, v3_one_title, 0.3f, MiniItween.EasingType.Normal );
		
		// The 0.15-second waits stagger each element so they pop in one after another while
		// earlier tweens are still running.
		yield return new WaitForSeconds( 0.15f );
		
		go_CoinIcon.SetActiveRecursively(true);
		go_CoinIcon.transform.localScale = v3_CoinScale * 1.5f;
		MiniItween.ScaleTo( go_CoinIcon, v3_CoinScale, 0.3f, MiniItween.EasingType.Normal );
		
		yield return new WaitForSeconds( 0.15f );

		lab_CoinTitle.gameObject.SetActiveRecursively(true);
		lab_CoinTitle.transform.localScale = v3_big;
		MiniItween.ScaleTo( lab_CoinTitle.gameObject, v3_one, 0.3f, MiniItween.EasingType.Normal );

		yield return new WaitForSeconds( 0.15f );
		
		go_ExpIcon.SetActiveRecursively(true);
		go_ExpIcon.transform.localScale = v3_ExpScale * 1.5f;
		MiniItween.ScaleTo( go_ExpIcon, v3_ExpScale, 0.3f, MiniItween.EasingType.Normal );

		yield return new WaitForSeconds( 0.15f );
		
		lab_ExpTitle.gameObject.SetActiveRecursively(true);
		lab_ExpTitle.transform.localScale = v3_big;
		MiniItween.ScaleTo( lab_ExpTitle.gameObject, v3_one, 0.3f, MiniItween.EasingType.Normal );
		
		yield return new WaitForSeconds( 0.1f );
		
		lab_Coins.gameObject.SetActiveRecursively(true);
		lab_Exp.gameObject.SetActiveRecursively(true);

		lab_Coins.text = "0";
		lab_Exp.text = "0";
		
		lab_Coins.transform.localScale = v3_big;
		lab_Exp.transform.localScale = v3_big;
		
		MiniItween.ScaleTo( lab_Coins.gameObject, v3_one, 0.3f, MiniItween.EasingType.Normal );
		MiniItween myit = MiniItween.ScaleTo( lab_Exp.gameObject, v3_one, 0.3f, MiniItween.EasingType.Normal );
		// Only the exp label's tween carries the callback, so the count-up starts once both
		// labels, which share the same 0.3-second duration, have settled.
		myit.myDelegateFunc += Animation1End;

		yield return new WaitForSeconds( 0.5f );
		
		// The remaining exp is appended to the localized prefix and the label grows from zero
		// scale.
		lab_NextExp.text = StringsController.GetString( (int)StringID.BATTLE_NEXT_EXP ) + onApplicationLaunched.playerController.getSubstractExp();

		lab_NextExp.gameObject.SetActiveRecursively(true);

		lab_NextExp.transform.localScale = Vector3.zero;
		MiniItween.ScaleTo( lab_NextExp.gameObject, v3_one, 0.3f, MiniItween.EasingType.Normal );

	}

	void Animation1End()
	{
		mBeginCoin = 0;
		mCoinBeginIndex = 0;
		// Digit count minus one is the index of the last digit, e.g. 352 gives 2; counting starts
		// from the ones digit.
		mCoinEndIndex = curDataWin.gainCoin.ToString().ToCharArray().Length - 1;
		mBeginExp = 0;
		mExpBeginInde = 0;
		mExpEndIndex = curDataWin.gainExp.ToString().ToCharArray().Length - 1;
		
		// Setting these flags hands the counting over to Update.
		bAnimNumber1 = true;
		bAnimNumber2 = true;
		
		go_ExpImg.SetActiveRecursively(true);

		float exppercent = onApplicationLaunched.playerController.getPlayerExpPercent();
		
		// The percentage is clamped to 0..1 so the bar never grows past its full width or turns
		// negative.
		if( exppercent > 1.0f ) exppercent = 1.0f;
		if( exppercent < 0.0f ) exppercent = 0.0f;
		
		Vector3 v3 = go_ExpImg.transform.localScale;
		// The bar is reset to 1% of full width before growing, so it always visibly fills from
		// near empty.
		v3.x = fExp100 * 0.01f;
		go_ExpImg.transform.localScale = v3;
		
		v3.x = fExp100 * exppercent;
		
		MiniItween my = MiniItween.ScaleTo( go_ExpImg, v3, 0.4f, MiniItween.EasingType.Normal );
		my.myDelegateFunc += Animation2End;
	}

	void Animation2End()
	{
		// A level-up panel is shown when the level recorded before the battle is lower than the
		// level returned; otherwise the stone reward takes priority over pets.
		if( TALVENODataManager.getInstance().mOldPlayerLevel < curDataWin.ur_level )
		{
			TALVENO.logEvent("Account " + curDataWin.ur_level);
			go_LevelUp.SetActiveRecursively(true);

			UnityEngine.GameObject temp = UnityEngine.Resources.Load("Rare/pbLevelUp") as UnityEngine.GameObject;
			go_LevelUpAnima = UnityEngine.Object.Instantiate( temp ) as UnityEngine.GameObject;
			go_LevelUpAnima.transform.position = panel_levelUpAnima.transform.position;
			
			// Each bonus line below is added only when its increase is positive.
			lab_Leve2Lv.text = "Lv." + TALVENODataManager.getInstance().mOldPlayerLevel + "->Lv." + curDataWin.ur_level;

			if( TALVENODataManager.getInstance().mPowerIsAdd > 0 )
			{
				lab_Leve2Lv.text += "\n" + TALVENO.Replace((int)StringID.BATTLE_LEVEL_1, TALVENODataManager.getInstance().mPowerIsAdd);
			}

			if( TALVENODataManager.getInstance().mFriendNumAdd > 0 )
			{
				lab_Leve2Lv.text += "\n" + TALVENO.Replace((int)StringID.BATTLE_LEVEL_2, TALVENODataManager.getInstance().mFriendNumAdd);
			}

			if( TALVENODataManager.getInstance().mOverLoadAdd > 0 )
			{
				lab_Leve2Lv.text += "\n" + TALVENO.Replace((int)StringID.BATTLE_LEVEL_3, TALVENODataManager.getInstance().mOverLoadAdd);
			}

			if( TALVENODataManager.getInstance().mGiftPointAdd > 0 )
			{
				lab_Leve2Lv.text += "\n" + TALVENO.Replace((int)StringID.BATTLE_LEVEL_4, TALVENODataManager.getInstance().mGiftPointAdd);
			}

			// State 4 blocks clicks until the panel's tween finishes and LevelUpAnimationEnd sets
			// 3.
			mStateView = 4;
			Dictionary<String, object> parameters = new Dictionary<String, object>();
			parameters.Add("PlayerLevelUpTo", Convert.ToString(curDataWin.ur_level));
			TALVENO.logEvent("PlayerLevelUpTo");

			go_LevelUp.transform.localScale = Vector3.zero;
			MiniItween my = MiniItween.ScaleTo( go_LevelUp, Vector3.one, 0.3f, MiniItween.EasingType.Normal );
			my.myDelegateFunc += LevelUpAnimationEnd;

		}else if( curDataWin.gainStone > 0 ){
			showGetStone();
		}else{
			showGetPets();
		}
	}

	void LevelUpAnimationEnd()
	{
		mStateView = 3;
	}

	void showGetStone()
	{
		// State 10 blocks clicks until the stone tween ends and sets 1, after which a click moves
		// on to pets.
		mStateView = 10;
		cs_Pets.gameObject.SetActiveRecursively(false);
		cs_Stone.gameObject.SetActiveRecursively(true);
		lab_NoPets.gameObject.SetActiveRecursively(false);
		go_LevelUp.SetActiveRecursively(false);
		
		cs_Stone.transform.localScale = Vector3.zero;
		MiniItween my = MiniItween.ScaleTo( cs_Stone.gameObject, Vector3.one, 0.3f, MiniItween.EasingType.Normal );
		my.myDelegateFunc += showStoneAnimationEnd;
	}

	void showStoneAnimationEnd()
	{
		mStateView = 1;
	}

	void showGetPets()
	{
		if( curWinBattleResp.show )
		{
			// The share card is shown first only when the response's show flag is set; a click in
			// state 15 then calls showGetPets1.
			mStateView = 15; //显示第一个界面，等待用户点击到底下一个界面
			cs_TrickView.gameObject.SetActive(true);
			cs_TrickView.freshTrickWithData(curWinBattleResp);
		}else{
			showGetPets1();
		}
		go_LevelUp.SetActiveRecursively(false);
		cs_Stone.gameObject.SetActiveRecursively(false);

	}

	void showGetPets1()
	{
		// Both branches set 11; the pet branch relies on cs_Pets raising myAnimationEnd
		// (subscribed in InitFightWinView) to reach state 0, while the no-pets branch uses its own
		// tween callback.
		if( curWinBattleResp.Pets.Count > 0 )
		{
			mStateView = 11;
			cs_Pets.gameObject.SetActiveRecursively(true);
			lab_NoPets.gameObject.SetActiveRecursively(false);
			
			cs_Pets.AnimationWithPetInfo( curWinBattleResp.Pets ); //播动画
		}else{
			mStateView = 11;
			cs_Pets.gameObject.SetActiveRecursively(false);
			lab_NoPets.gameObject.SetActiveRecursively(true);
			
			lab_NoPets.transform.localScale = v3_big;
			MiniItween my = MiniItween.ScaleTo( lab_NoPets.gameObject, v3_one, 0.3f, MiniItween.EasingType.Normal );
			my.myDelegateFunc += showPetsAnimationEnd;
		}

		cs_TrickView.gameObject.SetActive(false);
	}

	void showPetsAnimationEnd()
	{
		mStateView = 0;
	}

	//分享完毕回来调用的方法
	public void OnBtnBack()
	{
		// Forwarded to the pet view after the share flow returns.
		cs_Pets.OnBtnBack();
	}

	private void OnBtnClose()
	{
		if(mStateView == 0)
		{
			// -1 makes repeated clicks do nothing until the next stage sets its own state.
			mStateView = -1; //防止重入
			TALVENOPart1Controller.part1Instance.OnBack();
		}else if(mStateView == 1)
		{
			mStateView = -1; //防止重入
			showGetPets();
		}else if( mStateView == 3 )
		{
			mStateView = -1; //防止重入
			
			GameObject go = null;
			// The level-up effect is destroyed here; after 0.8 seconds the flow continues with the
			// stone or pet reward, as in Animation2End.
			Destroy( go_LevelUpAnima );
			go_LevelUpAnima = null;
			StartCoroutine( DestroyLevelUpAnima(go) );
		}else if( mStateView == 15 )
		{
			showGetPets1();
		}
	}

	IEnumerator DestroyLevelUpAnima(GameObject go)
	{
		yield return new WaitForSeconds( 0.8f );
		
		if( go != null ){
			Destroy( go );
		}

		if( curDataWin.gainStone > 0 )
		{
			showGetStone();
		}else{
			showGetPets();
		}
		
	}

	private bool bAnimNumber1;
	private bool bAnimNumber2;
	private int mBeginCoin;
	private int mBeginExp;
	private int mCoinBeginIndex;
	private int mExpBeginInde;
	private int mCoinEndIndex;
	private int mExpEndIndex;
	private float fDeltaTime;

	private float fExp100 = 98.8f;

	private Vector3 v3_big = Vector3.zero;
	private Vector3 v3_one = Vector3.zero;
	private Vector3 v3_one_title = Vector3.zero;

	void Update () {

		if( bAnimNumber1 || bAnimNumber2 )
		{
			// Advances both counters at most once every 0.04 seconds; fDeltaTime is only reset
			// when a step runs.
			if( Time.time - fDeltaTime > 0.04f )
			{
				if( bAnimNumber1 )
				{
					lab_Coins.text = string.Empty + numberAnimation( ref mBeginCoin, curDataWin.gainCoin, ref mCoinBeginIndex, ref mCoinEndIndex, ref bAnimNumber1 );
				}
				if( bAnimNumber2 )
				{	
					lab_Exp.text = string.Empty + numberAnimation( ref mBeginExp, curDataWin.gainExp, ref mExpBeginInde, ref mExpEndIndex, ref bAnimNumber2 );
				}fDeltaTime = Time.time;
			}
		}

	}
	
	/// <summary>
	/// Builds beginNum toward endNum one digit at a time, starting from the ones digit, with one
	/// digit change per call. Trace for 0 to 352: the ones digit counts 0,1,2; on a match both
	/// indexes move left, and since beginIndex falls below 0 a "1" is prepended, giving 12; that
	/// digit counts to 52, then "1" is prepended again giving 152, then 252 and 352. When endIndex
	/// passes the first digit, anim is cleared and endNum returned.
	/// </summary>
	int numberAnimation( ref int beginNum, int endNum, ref int beginIndex, ref int endIndex, ref bool anim )
	{
		char[] endTemp = endNum.ToString().ToCharArray();
		char[] beginTemp = beginNum.ToString().ToCharArray();

		int end1 = int.Parse( endTemp[ endIndex ].ToString() );
		int begin1 = int.Parse( beginTemp[ beginIndex ].ToString() );

		if( begin1 < end1 ){
			begin1++;
			begin1 = begin1 % 10;
			string sstringg = begin1.ToString();
			beginTemp[ beginIndex ] = sstringg.ToCharArray()[0];
		}else if( begin1 > end1 ){
			// A current digit above the target is set straight to the target instead of counting
			// up.
			beginTemp[ beginIndex ] = endTemp[ endIndex ];
		}else{
			endIndex = endIndex - 1;
			beginIndex = beginIndex - 1;
			
			if( endIndex < 0 ){
				anim = false;
				return endNum;
			}
			
			if( beginIndex < 0 ){
				string temp1 = "1" +  beginNum;
				beginTemp = temp1.ToCharArray();
				beginIndex = 0;
			}
		}
		// The edited digits are parsed back so the next call works on the new value.
		beginNum = int.Parse( new string(beginTemp) );
		return beginNum;
	}

	/// <summary>
	/// Returns null when the TALVENOFightWin object cannot be loaded. Otherwise the view is
	/// initialised at once, so freshUIWithWinBattle can be called before Start runs.
	/// </summary>
	public static TALVENOFightWin CreateFightWinView()
	{
		// The view is only created when the TALVENOFightWin object is loaded; the returned
		// component is initialised immediately.
		UnityEngine.Object temp1 = TALVENO.YEObject("TALVENOFightWin");
		if (temp1 != null) {		
			GameObject go1 = UnityEngine.Object.Instantiate (temp1) as GameObject;
			TALVENOFightWin cs = go1.GetComponent<TALVENOFightWin> ();
			cs.InitFightWinView();
			return cs;
		}
		return null;
	}

}
