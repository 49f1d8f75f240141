/*
 * Builds the detail popup for a friend entry. The base rank row is moved into playerInfo. Then the
 * player ID, last login time and the captain pet's stats, leader skill, active skill and passive
 * skill slots are filled in. ShowDetailInfo is the entry point: it loads the prefab, sets
 * localized labels in InitWidget, fills the data in InitData and labels the second button. Clicked
 * forwards a button index to OnClick as an EDealType and then destroys the popup; SetFirstItem and
 * SetSecondItem only toggle masks over the buttons.
 */
using UnityEngine;
/**
 * 查看详情弹出框用
 */
public class TeamDetailInfo : RankItemBase {

    /*** 返回 */
    public delegate void onClick(EDealType type);
    /** 返回 */
    public onClick OnClick = null;
    /** 玩家ID */
    public MDSQYText playerID;
    /** 登陆时间 */
    public MDSQYText loginTime;
    /** 隊長ペットの能力 */
    public TALVENOPetInfoCtrl property;
    /** 執行者の情報 */
    public Transform playerInfo;
    /** 隊長スキルタイトル */
    public MDSQYText capSkilltitle;
    /** イニシアティブスキルタイトル */
    public MDSQYText initiativeSkillTitle;
    /** パッシブスキルタイトル */
    public MDSQYText passiveSkillTitle;

    /** 隊長的スキル的位置 */
    public Transform capSkillPos;
    /** 主动技能的位置 */
    public Transform initiativeSkillPos;
    /** 被动技能的位置 */
    public MDPanelView passiveSkillPanel;
    /** 第一个按钮 */
    public MDSQYText firstItem;
    /** 第二个按钮 */
    public MDSQYText secondItem;
    /** 关闭按钮 */
    public MDSQYText colseItem;
    /** 第一个按钮的Mask */
    public GameObject firstMask;
    /** 第二个按钮的Mask */
    public GameObject secondMask;
    /// <summary>
    /// InitWidget checks it before setting the labels.
    /// </summary>
    bool mInit = false;
    /*** 初始化控件 */
    void InitWidget()
    {
        if (!mInit)
        {
            /**
             * 设置不闪烁
             */
            changeColor = false;

            if (capSkilltitle != null)
            {
                capSkilltitle.text = StringsController.GetString(2128);
            }

            if (initiativeSkillTitle != null)
            {
                initiativeSkillTitle.text = StringsController.GetString(2127);
            }

            if (passiveSkillTitle != null)
            {
                passiveSkillTitle.text = StringsController.GetString(2129);
            }

            if (firstItem != null)
            {
                firstItem.text = StringsController.GetString(2141);
            }

            if (colseItem != null)
            {
                colseItem.text = StringsController.GetString(2142);
            }

            // The passive panel is initialized here, so InitWidget has to run before
            // SetCaptainInfo adds cells to it.
            passiveSkillPanel.InitPanelView();
        }
    }


    /*** 替换基类的方法 */
    public override void  InitItem(RankItemBaseData _data, int rank)
    {
        // After the base setup, the background is moved under playerInfo, placed at its origin and
        // scaled to 0.75.
        base.InitItem(_data, rank);

        background.transform.parent = playerInfo;
        background.transform.localPosition = Vector3.zero;
        background.transform.localScale = Vector3.one * 0.75f;
    }
    /**
     * 初始化数据
     */
    void InitData(FriendList info)
    {
        // The friend entry is wrapped in RankItemBaseData so the base class can fill the shared
        // row fields; rank is passed as -1.
        RankItemBaseData data = new RankItemBaseData();
        data.SetData(info);
        InitItem(data, -1);
        
        SetPlayerID(info.ur_id);
        SetLoginTime(info.ur_logintime);
        
        if (info.pets != null)
        {
            foreach (SimplePetList pet in info.pets)
            {
                // Only the first pet with cp equal to 1 is shown as captain. If there is none, the
                // captain fields are left as they are.
                if (pet != null && pet.cp == 1)
                {
                    SetCaptainInfo(pet);
                    break;
                }
            }
        }
    }

    /**
     * 设置玩家id
     */
    void SetPlayerID(int id)
    {
        if (playerID != null)
        {
            // The label is hidden for IDs of zero or less, though its text is still written.
            NGUITools.SetActive(playerID.gameObject, id > 0);

            playerID.text = "ID: " + id.ToString();
        }
    }
    /**
     * 设置最后登陆时间
     */
    void SetLoginTime(int _time)
    {
        if (loginTime != null)
        {
            NGUITools.SetActive(loginTime.gameObject, _time > 0);

            // _time is a Unix timestamp, and the label is hidden when it is zero or less. The
            // converted time is placed into string 16673 by DateHelper.ReplaceTimeMin.
            System.DateTime uDT = DateHelper.UnixTimeStampToDateTime(_time, false);
            loginTime.text = DateHelper.ReplaceTimeMin(StringsController.GetString(16673), uDT);
        }
    }
    /**
     * 设置队长（宠物）信息
     */
    void SetCaptainInfo(SimplePetList _pet)
    {
        Pet p = onApplicationLaunched.petController.convertToPet(_pet);
        if (p != null)
        {
            // If the pet controller's conversion returns null, nothing in this section is filled.
            property.UpdateInformationWithPet(p);

            TALVENOSkillView skillView = TALVENOSkillView.CreateSkillView();
            if (skillView != null)
            {
                skillView.transform.parent = capSkillPos;
                skillView.transform.localPosition = Vector3.zero;
                skillView.transform.localScale = Vector3.one * 0.8f;
                skillView.iconID = p.lSkill;
            }

            TALVENOSkillView mainSkillView = TALVENOSkillView.CreateSkillView();
            if (mainSkillView != null)
            {
                mainSkillView.transform.parent = initiativeSkillPos;
                mainSkillView.transform.localPosition = Vector3.zero;
                mainSkillView.transform.localScale = Vector3.one * 0.8f;
                // The leader skill uses lSkill directly. The active skill uses pSkill's id, or -1
                // when there is none.
                mainSkillView.iconID = p.pSkill == null ? -1 : p.pSkill.id;
            }

            // Adds one cell per passive slot. A slot backed by a known skill in p.skills shows
            // that skill's needid; the others show -1. Example: slot 3 with one skill gives one
            // icon and two -1 cells.
            passiveSkillPanel.clearHorizontalCell();
            for (int i = 0; i < (int)p.slot; i++)
            {
                TALVENOSkillView passiveSkill = TALVENOSkillView.CreateSkillView();
                passiveSkill.transform.parent = passiveSkillPanel.transform;
                passiveSkill.transform.localPosition = Vector3.zero;
                passiveSkill.transform.localScale = Vector3.one * 0.8f;

                if (i < p.skills.Count)
                {
                    skill tempSkill = onApplicationLaunched.skillController.getSkill(p.skills[i].d);
                    if (tempSkill != null)
                    {
                        passiveSkill.iconID = tempSkill.needid;
                    }
                    else
                    {
                        passiveSkill.iconID = -1;
                    }
                }
                else
                {
                    passiveSkill.iconID = -1;
                }
                passiveSkillPanel.addHorizontalCell(passiveSkill);
            }
            // Lays out the cells after all of them are added.
            passiveSkillPanel.updateUIWithHorizontal();

        }

    }
    /**
     * 点击了按钮
     */
    void Clicked(int index)
    {
        if (OnClick != null)
        {
            OnClick((EDealType)index);
        }
        // The popup is destroyed on every click, whether or not OnClick is set.
        Destroy(this.gameObject);
    }
    /**
     * 是否可以点
     */
    public void SetFirstItem(bool enable = true)
    {
        // The mask covers the button while it is disabled.
        NGUITools.SetActive(firstMask, !enable);
    }
    /**
     * 是否可以点
     */
    public void SetSecondItem(string _name, bool enable = true)
    {
        if (secondItem != null)
        {
            secondItem.text = _name;
        }

        NGUITools.SetActive(secondMask, !enable);
    }

    public static TeamDetailInfo ShowDetailInfo(FriendList info)
    {
        TeamDetailInfo teamView = null;
        if (info != null)
        {

            // Returns null when info is null or the prefab fails to load.
            teamView = GalbelixLoadPrefab.GetPrefabClass<TeamDetailInfo>("Pack/galbelixPrefabs/");
            if (teamView != null)
            {
                teamView.InitWidget();
                teamView.InitData(info);
                teamView.SetSecondItem(StringsController.GetString(1260), true);
            }

        }
        return teamView;
    }

}
