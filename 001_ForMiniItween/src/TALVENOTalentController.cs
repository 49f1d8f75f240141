using UnityEngine;

/// <summary>
/// The talent (gift) screen: the player's head, name and level at its top
/// (freshPlayerInfomation, also after the head or name is changed), the gifts
/// (TALVENOTalentGiftViews), the chosen gift's card (TALVENOTalentInfoView) and the points bar
/// with the reset (SQYTF_BottomCtrl). Back closes the screen and gives the menu its bottom bar
/// again. One screen (talentCtrl), the last one woken.
/// </summary>
public class TALVENOTalentController : MonoBehaviour
{
	public static TALVENOTalentController talentCtrl;

	[SerializeField]
	MDSQYText lab_Name;
	[SerializeField]
	MDSQYText lab_Level;
	[SerializeField]
	GameObject go_HeadView;

	TALVENOHeadView1 _headView;
	string _playerName = string.Empty;
	int _playerLevel;
	int _headIcon;

	public string playerName
	{
		get { return _playerName; }
	}

	public int playerLevel
	{
		get { return _playerLevel; }
	}

	public int headIcon
	{
		get { return _headIcon; }
	}

	void Awake()
	{
		talentCtrl = this;
	}

	void OnDestroy()
	{
		if (talentCtrl == this)
		{
			talentCtrl = null;
		}
	}

	void Start()
	{
		freshPlayerInfomation();
	}

	public void freshPlayerInfomation()
	{
		PlayerController pCtrl = onApplicationLaunched.playerController;
		_playerName = pCtrl.ur_name == null ? string.Empty : pCtrl.ur_name;
		_playerLevel = pCtrl.ur_level;
		_headIcon = pCtrl.ur_icon;
		if (lab_Name != null)
		{
			UI.SetLabelText(lab_Name, _playerName);
		}
		if (lab_Level != null)
		{
			UI.SetLabelText(lab_Level, "LV." + _playerLevel);
		}
		if (_headView == null)
		{
			_headView = TALVENOHeadView1.CreateHeadView();
			if (_headView == null)
			{
				return;
			}
			_headView.transform.parent = go_HeadView != null ? go_HeadView.transform : transform;
			_headView.transform.localPosition = Vector3.zero;
		}
		_headView.headICON = _headIcon;
		_headView.SexICON = pCtrl.ur_sex;
		_headView.vipICON = pCtrl.ur_vip;
		_headView.ShowAvatar();
	}

	public void OnBtnBack()
	{
		gameObject.SetActive(false);
		if (SQYUIController.uiCtrlInstance != null)
		{
			SQYUIController.uiCtrlInstance.SetBottomActive(true);
		}
	}
}
