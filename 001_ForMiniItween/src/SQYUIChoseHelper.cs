using UnityEngine;

/// <summary>
/// One helper in the list of players who can lend a pet for a dungeon: the player's head
/// (csHeadView) and name, the pet lent (number and level), the friend points the help gives, the
/// kind of helper (isFriend), the line under it (leftTime: when the friend last played, or the
/// helper's kind) and, in the tutorial, the box that points at the first helper (showHelpBox).
/// Made from the "SQYUIChoseHelper" prefab; the head is a TALVENOHeadView1 under it.
/// </summary>
public class SQYUIChoseHelper : TALVENOScrollViewCell
{
	[SerializeField]
	GameObject go_HeadView;
	[SerializeField]
	GameObject go_HelpBox;
	[SerializeField]
	MDSQYText lab_Name;
	[SerializeField]
	MDSQYText lab_FriendPoint;
	[SerializeField]
	MDSQYText lab_LeftTime;

	TALVENOHeadView1 _headView;
	string _playerName = string.Empty;
	int _petNum;
	int _petLevel;
	string _friendPoint = string.Empty;
	int _isFriend;
	string _leftTime = string.Empty;
	bool _showLeftTime;
	bool _helpBoxShown;

	public TALVENOHeadView1 csHeadView
	{
		get
		{
			if (_headView == null)
			{
				_headView = TALVENOHeadView1.CreateHeadView();
				_headView.transform.parent = go_HeadView != null ? go_HeadView.transform : transform;
				_headView.transform.localPosition = Vector3.zero;
			}
			return _headView;
		}
	}

	public string playerName
	{
		get { return _playerName; }
		set
		{
			_playerName = value;
			if (lab_Name != null)
			{
				UI.SetLabelText(lab_Name, value);
			}
		}
	}

	public int petNum
	{
		get { return _petNum; }
		set { _petNum = value; }
	}

	public int petLevel
	{
		get { return _petLevel; }
		set { _petLevel = value; }
	}

	public string friendPoint
	{
		get { return _friendPoint; }
		set
		{
			_friendPoint = value;
			if (lab_FriendPoint != null)
			{
				UI.SetLabelText(lab_FriendPoint, value);
			}
		}
	}

	public int isFriend
	{
		get { return _isFriend; }
		set { _isFriend = value; }
	}

	public string leftTime
	{
		get { return _leftTime; }
		set
		{
			_leftTime = value;
			if (lab_LeftTime != null)
			{
				UI.SetLabelText(lab_LeftTime, value);
			}
		}
	}

	public bool showLeftTime
	{
		get { return _showLeftTime; }
		set
		{
			_showLeftTime = value;
			if (lab_LeftTime != null)
			{
				lab_LeftTime.gameObject.SetActive(value);
			}
		}
	}

	public bool helpBoxShown
	{
		get { return _helpBoxShown; }
	}

	public void showHelpBox()
	{
		_helpBoxShown = true;
		if (go_HelpBox != null)
		{
			go_HelpBox.SetActive(true);
		}
	}

	public static SQYUIChoseHelper CreateHelper()
	{
		return TALVENO.YEComponent<SQYUIChoseHelper>("SQYUIChoseHelper");
	}
}
