/*
 * Drives the main PvP panel. Start sets the fixed captions. InitData fills the stats, task and
 * unread-report badge from a PVPBaseInfo, then the player's name, level, currency and head icon
 * from the global player controller, then the pets and power of the first PvP team. UpdateInfo can
 * be called again alone to refresh stats, search cost and currency. InitGroup reuses the pet views
 * held in petList across calls, and writes the team power back into PVPDataManager's baseInfo.
 * HideNewInfoCount clears the unread count in that shared baseInfo as well as hiding the badge.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPPrimary : MonoBehaviour
{
	public delegate void onClick(int index);
	public onClick OnClick;

	//玩家信息
	public MDSQYText _name;
	public EzSpriteText level;
	public SXSprite honorLevel;
	public MDSQYText detail;

	//个人竞技数据
	public MDSQYText rank;
	public MDSQYText bead;
	public MDSQYText winCount;
	public MDSQYText totalCount;
	public MDSQYText score;
	public MDSQYText honor;

	public MDSQYText stone;
	public MDSQYText coin;

	//组合

	public MDSQYText groupTitle;

	public MDSQYText groupAttack;


	//搜寻

	public MDSQYText search;
	public EzSpriteText free;
	public EzSpriteText costStone;
	public GameObject stoneIcon;

	public GameObject playerPos;
	private TALVENOHeadView1 player;
	public Transform petRoot;

	public GameObject Lv80Pos;
	public MDSQYText Lv80Text;

	float IconSpace = 2.25f;
	List<TALVENOPetView> petList = new List<TALVENOPetView>();

	//new information
	public GameObject infoCountRoot;
	public EzSpriteText newCount;

	//任务
	public GameObject taskRoot;
	public SXSprite taskFlag;
	public MDSQYText taskTitleName;
	public MDSQYText taskTitlePrompt;
	public MDSQYText taskRewardName;
	public MDSQYText taskRewardPrompt;
	public MDSQYText taskProgressName;
	public MDSQYText taskProgressPrompt;
	public MDSQYText taskFinish;
	public MDSQYText taskReward;

	// Use this for initialization
	void Start () 
	{
		SetText(groupTitle, StringsController.GetString(16621));
		SetText(search, StringsController.GetString(16626));
        SetText(Lv80Text,StringsController.GetString(1242));
        SetText(detail,StringsController.GetString(16702));

		SetText(taskTitleName, StringsController.GetString(16711));
        SetText(taskRewardName, StringsController.GetString(16713));
        SetText(taskProgressName, StringsController.GetString(16715));
        SetText(taskFinish, StringsController.GetString(16717));
        SetText(taskReward, StringsController.GetString(16718));
	}
	
	public void InitData(PVPBaseInfo _info)
	{
		if (null != _info)
		{
			UpdateInfo(_info);

			// The badge is hidden first because ShowNewInfoCount only turns it on, so a zero count
			// leaves it hidden.
			NGUITools.SetActive(infoCountRoot, false);
			ShowNewInfoCount(_info.newInfoCount);
		}
		
		
		SetPlayerInfo();
		// Always uses team 0, and runs even when _info is null.
		InitGroup(onApplicationLaunched.petController.pvpTeam[0]);
	}

	void SetHonorLevel(int _level)
	{
		if (null != honorLevel)
		{
			honorLevel.setSpriteName(PVPSystem.GetHonorLevel(_level));
		}
	}
	
	void SetPlayerInfo()
	{
		PlayerController info = onApplicationLaunched.playerController;
		SetText(_name, info.ur_name.ToString());
		if (null != level)
		{
			level.Text = "LV." + info.ur_level;
		}
		SetText(stone, info.ur_stone.ToString());
		SetText(coin, info.ur_coin.ToString());
		
		// The head view is created once; later calls only change its icons.
		if (null == player)
		{
			player = TALVENOHeadView1.CreateHeadView();
			player.transform.parent = playerPos.transform;
			player.transform.localPosition = Vector3.zero;
		}
		string temp = StringsController.GetString(16612);
		// A negative trick_point shows string 16617 instead of a number.
		temp = temp.Replace("#", info.trick_point >= 0 ? info.trick_point.ToString() : StringsController.GetString(16617));
		SetText(bead, temp);
		player.headICON = info.ur_icon;
		player.SexICON = info.ur_sex;
		player.vipICON = info.ur_vip;
    }
	
	public void InitGroup(PetTeam team)
	{
		// Lv80Pos is shown while GiftBattle.openFivePet() is false.
		NGUITools.SetActive(Lv80Pos, !GiftBattle.openFivePet());

		if (null != team)
		{
			for (int i = 0; i < Consts.TEAM_MEMBER_COUNT; ++i)
			{
				TALVENOPetView photo = null;
				// Views made on earlier calls are reused; new ones are created only for missing
				// slots, so petList never holds more than TEAM_MEMBER_COUNT views.
				if (null != petList && petList.Count > i)
				{
					photo = petList[i];
				}
				else
				{
					photo = TALVENOPetView.CreatePetView();
					petList.Add(photo);
				}
				photo.transform.parent = petRoot;
				// Example: slot 3 sits at x = 6.75 under petRoot.
				photo.transform.localPosition = Vector3.right * i * IconSpace;
				photo.iconActive = true;
				Pet pet = team.team[i];
				if (null != pet)
				{
					photo.IconID = pet.number;
				}
				else
				{
					// An empty slot gets icon ID 0.
					photo.IconID = 0;
				}
			}
			int gs = team.getTeamGs();
			if (null != PVPDataManager.Instance.baseInfo)
			{
				// The computed team power is kept in the shared baseInfo when one exists.
				PVPDataManager.Instance.baseInfo.attack = gs;
				
			}
			string temp = StringsController.GetString(16622);
			temp = temp.Replace("#", gs.ToString());
			SetText(groupAttack, temp);
		}
	}
	
	void SetSearchButton(int cost)
	{
		if (null != search)
		{
			Vector3 pos = search.transform.localPosition;
			pos.y = cost <= 0 ? 0.15f : 0.45f;
			search.transform.localPosition = pos;
		}
		NGUITools.SetActive(stoneIcon.gameObject, cost > 0);
		if (cost > 0)
		{
			costStone.Text = cost.ToString();
		}
	}

	void SetSearchButtonEx(int _cost, int _total, int _used)
	{
		bool isFree = _cost <= 0;
		NGUITools.SetActive(stoneIcon, !isFree);
		// Free searches show "used/total" and hide the stone icon; paid searches show the stone
		// icon and the cost.
		NGUITools.SetActive(free.gameObject, isFree);

		if (isFree)
		{
			// Example: total 5 and 3 left, passed as used 2, show "2/5".
			free.Text = _used.ToString() + "/" + _total.ToString();
		}
		else
		{
			costStone.Text = _cost.ToString();
		}
	}
	
	void SetText(MDSQYText lab, string _value)
	{
		if (null != lab)
		{
			lab.text = _value;
		}
	}
	
	void OnClicked(int index)
	{
		if(null != OnClick)
		{
			OnClick(index);
		}
	}

	public void UpdateInfo(PVPBaseInfo _info)
	{
		if (null != _info)
		{
			SetSearchButtonEx(_info.costStone, _info.totalSCount, _info.totalSCount - _info.leftSCount);

			string temp = string.Empty;

			temp = StringsController.GetString(16611);
			// A rank below 1 shows string 16638 instead of a number.
			temp = temp.Replace("#", _info.rank >= 1 ? _info.rank.ToString() : StringsController.GetString(16638));
			SetText(rank, temp);

			temp = StringsController.GetString(16613);
			temp = temp.Replace("#", _info.winCount.ToString());
			SetText(winCount, temp);

			temp = StringsController.GetString(16614);
			temp = temp.Replace("#", _info.totalCount.ToString());
			SetText(totalCount, temp);

			temp = StringsController.GetString(16615);
			temp = temp.Replace("#", _info.score.ToString());
			SetText(score, temp);

			temp = StringsController.GetString(16616);
			temp = temp.Replace("#", _info.honor.ToString());
			SetText(honor, temp);

			SetHonorLevel(PVPDataManager.GetHonorLevel(_info.score));

			UpdateTaskInfo(_info.task);
		}
		// Currency is refreshed even when _info is null.
		SetText(stone, onApplicationLaunched.playerController.ur_stone.ToString());
		SetText(coin, onApplicationLaunched.playerController.ur_coin.ToString());

		if (PVPDataManager.Instance.IsPvPHelp)
		{
			// The search guide is shown only while the PvP help flag is set.
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_PVP_Search, false, 1f);
        }
    }

    void UpdateTaskInfo(PVPTaskInfo _info)
    {
        // The whole task block is hidden when there is no task.
        NGUITools.SetActive(taskRoot, null != _info);

        if (null != _info)
        {
            // An unfinished task shows its progress; a finished one shows the finish and reward
            // labels instead.
            NGUITools.SetActive(taskProgressPrompt.gameObject, !_info.finish);
            NGUITools.SetActive(taskFinish.gameObject, _info.finish);
            NGUITools.SetActive(taskReward.gameObject, _info.finish);

            string temp = string.Empty;
            if (null != taskTitlePrompt)
            {
                taskTitlePrompt.text = _info.describe;
            }
            if (null != taskRewardPrompt)
            {
                temp = StringsController.GetString(16714);
                if (!string.IsNullOrEmpty(temp))
                {
                    temp = temp.Replace("#", _info.honor.ToString());
                    taskRewardPrompt.text = temp;
                }
            }
            if (null != taskProgressPrompt)
            {
                temp = StringsController.GetString(16716);
                if (!string.IsNullOrEmpty(temp))
                {
                    temp = temp.Replace("@", _info.count.ToString());
                    // Example: count 2 and totleCount 5 fill "@" with 2 and "#" with 5.
                    temp = temp.Replace("#", _info.totleCount.ToString());
                    taskProgressPrompt.text = temp;
                }
            }
            if (null != taskFlag)
            {
                // Uses "TaskFinish.png" when finished and "Task.png" otherwise. The x scale of -1
                // mirrors the flag while the task is open.
                taskFlag.setSpriteName("Task" + (_info.finish ? "Finish" : string.Empty) + ".png");
                Vector3 scale = taskFlag.transform.localScale;
                scale.x = _info.finish ? 1 : -1;
                taskFlag.transform.localScale = scale;
            }
        }
    }
	
	void ShowNewInfoCount(int _count)
	{
		if (_count > 0 && null != newCount)
		{
			if (_count > 99)
			{
				// Counts above 99 are capped, so 150 shows as 99.
				_count = 99;
			}
			NGUITools.SetActive(infoCountRoot, true);
			newCount.Text = _count.ToString();
		}
	}
	
	public void HideNewInfoCount()
	{
		// Needs baseInfo to be set; the stored count is cleared too, so the badge stays off on
		// later refreshes.
		PVPDataManager.Instance.baseInfo.newInfoCount = 0;
		NGUITools.SetActive(infoCountRoot, false);
	}
	
	public static PVPPrimary CreatePrimary()
	{
		GameObject obj = MonoBehaviour.Instantiate(GalbelixLoadPrefab.GetPrefab("PVPPrimary")) as GameObject;
		if (null != obj)
		{
			// Returns null when instantiation fails.
			return obj.GetComponent<PVPPrimary>();
		}
		return null;
	}
}
