/*
 * Displays one leaderboard row in a TALVENOScrollView. refreshCell copies text and head-icon
 * numbers from a LeaderboardItem into labels and sprites, and picks the challenge button's look
 * from the item's type. The private button handlers re-raise taps as events carrying the cell's
 * index, which the owning view uses to find the row's data.
 */
using UnityEngine;

//排行榜cell
public class PVPChallengeCell : TALVENOScrollViewCell
{
	#region command
	public delegate void OnBtnChallenge(int index);
	public event OnBtnChallenge myOnBtnChallenge;
	
	public delegate void OnBtnHeadFriend(int index);
	public event OnBtnHeadFriend myOnBtnHeadFriend;
	
	public delegate void OnBtnHeadMe(int index);
	public event OnBtnHeadMe myOnBtnHeadMe;
	#endregion
	
	[SerializeField]
	GameObject BtnChallenge;
	
	//玩家名字
	public MDSQYText lbName;
	//助战玩家名字
	public MDSQYText lbAssistName;
	//炼力
	public MDSQYText lbLevel;
	//排名
	public MDSQYText lbRank;
	
	[SerializeField]
	private MDSQYText lbBtnChallenge;
	//玩家头像
	
	[SerializeField]
	private TALVENOSprite _uIcon;
	[SerializeField]
	private TALVENOSprite _auIcon;
	[SerializeField]
	private TALVENOSprite imgBtnChallenge;
	
	/// <summary>
	/// -1 is below any icon number, so the first non-negative value set through headIcon differs
	/// from it and plays its animation, e.g. 5 plays "head5"; setting the same number again does
	/// nothing.
	/// </summary>
	private int _headIcon = -1;
	
	public int headIcon
	{
		get { return _headIcon;}
		set 
		{ 
			if(_headIcon != value)
			{
				_headIcon = value;
				_uIcon.PlayAnim("head"+_headIcon);
			}
		}
	}
	
	private int _assistheadIcon = -1;
	
	public int assistHeadIcon
	{
		get { return _assistheadIcon;}
		set 
		{ 
			if(_assistheadIcon != value)
			{
				_assistheadIcon = value;
				_auIcon.PlayAnim("head" + _assistheadIcon);
			}
		}
	}
	
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	private void init()
	{
	}
	
	/// <summary>
	/// Reads fixed positions of u and au, so arrays that are too short throw
	/// IndexOutOfRangeException and non-numeric icon entries make int.Parse throw FormatException.
	/// The default case changes only the button sprite and keeps the active state and label left by
	/// whatever item the reused cell showed before.
	/// </summary>
	public void refreshCell(LeaderboardItem lb)
	{
		lbName.text = lb.u[2];
		lbAssistName.text = lb.au[0];
		lbLevel.text = "LV:" + lb.u[3];
		lbRank.text = lb.u[1];
		headIcon = int.Parse(lb.u[4]);
		assistHeadIcon = int.Parse(lb.au[1]);
		switch(lb.type)
		{
			case Leaderboard_Type.TOP10:
				BtnChallenge.SetActiveRecursively(false);
				break;
			case Leaderboard_Type.ATTAK:
				BtnChallenge.SetActiveRecursively(true);
				imgBtnChallenge.PlayAnim("btn_orange");
				UI.SetLabelText(lbBtnChallenge, 32002);
				break;
			case Leaderboard_Type.OTHER:
				BtnChallenge.SetActiveRecursively(true);
				imgBtnChallenge.PlayAnim("btn_gray");
				UI.SetLabelText(lbBtnChallenge, 32001);
				break;
			default:
				imgBtnChallenge.PlayAnim("btn_blue");
				break;
		}
	}
	
	public static PVPChallengeCell CreateView()
	{
		string BasePath = "Pack/XQ/";
		GameObject viewObj = EmptyLoad.CreateObj(PrefabLoader.getPrefab(BasePath + "PVPChallengeCell", LoadType.GAMEOBJECT));
		PVPChallengeCell myView = viewObj.GetComponent<PVPChallengeCell>();
		myView.init();
		return myView;
	}
	
	
	private void onBtnChallenge()
	{
		// Raising is skipped when nothing has subscribed; PVPMainView attaches its handlers only
		// when it creates a new cell.
		if(myOnBtnChallenge != null)
		{
			myOnBtnChallenge(index);
		}
	}
	
	private void onBtnHeadFriend()
	{
		if(myOnBtnHeadFriend != null)
		{
			myOnBtnHeadFriend(index);
		}
	}
	
	private void onBtnHeadMe()
	{
		if(myOnBtnHeadMe != null)
		{
			myOnBtnHeadMe(index);
		}
	}
	
}
