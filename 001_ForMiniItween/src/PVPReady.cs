/*
 * Drives the pre-battle PVP screen that sets the player against an opponent. InitData is the entry
 * point. InitView clears earlier pet views and sets the layout from the manager's battle type.
 * Then the player's search cost, info, team, head and honor are filled, followed by the opponent's
 * first pet, info, honor and head, and finally the win and lose prompts. Every pet view created is
 * kept in petList so the next InitView can destroy it. For Friend and Revenge battles all masks
 * over the opponent's other pets are lifted at once, and OpenMask places a pet view for each
 * lifted slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPReady : MonoBehaviour {

    /// <summary>
    /// Raised with a slot index by OnClickMask and OnClicked; both do nothing when no handler is
    /// attached.
    /// </summary>
    public delegate void onClick(int index);

    public onClick OnClick;

    private const int openStone = 1;

    /// <summary>
    /// Horizontal distance between neighbouring pet views in local units.
    /// </summary>
    private const float petSpace = 2.28f;

    public GameObject background;

    public GameObject reSearchRoot;

    public MDSQYText reSearch;

    public GameObject stone;

    public EzSpriteText stoneValue;

    public MDSQYText free;

    public MDSQYText team;

    public MDSQYText info;

    public MDSQYText _name;

    public EzSpriteText level;

    public SXSprite honorLevel;

    public MDSQYText cap;

    public Transform playerPos;

    public GameObject Lv80;

    public MDSQYText Lv80Text;

    public Transform petRoot;

    public MDSQYText otherTeam;

    public MDSQYText otherInfo;

    public MDSQYText otherName;

    public EzSpriteText otherLevel;

    public SXSprite otherHonorLevel;

    public MDSQYText otherCap;

    public Transform otherPlayerPos;

    public GameObject otherLv80;

    public MDSQYText otherLv80Text;

    public Transform otherPetRoot;

    /// <summary>
    /// Covers over the opponent's pet slots: slot n, counting from 1, is mask[n - 1]. In OpenPet
    /// the last slot also acts as the level-80 gate.
    /// </summary>
    public List<GameObject> mask;

    public MDSQYText winPrompt;

    public MDSQYText losePrompt;

    public MDSQYText back;

    public MDSQYText start;

    public Transform root;



    public string ____________________Other_______________________ = "____________________";

    /// <summary>
    /// Holds the views of both teams so DestoryPets can remove all of them before the screen is
    /// rebuilt.
    /// </summary>
    private List<TALVENOPetView> petList = new List<TALVENOPetView>();

    private TALVENOHeadView1 player;

    private TALVENOHeadView1 otherPlayer;

    private bool openAll = false;

	// Use this for initialization
	void Start () {
        reSearch.text = StringsController.GetString(16681);
        Lv80Text.text = StringsController.GetString(1242);
        otherLv80Text.text = StringsController.GetString(1242);
        start.text = StringsController.GetString(16688);
        otherCap.text = StringsController.GetString(1175);
        cap.text = StringsController.GetString(1175);
        if (background != null)
        {
            MiniItween.ColorTo(background, new V4(1f, 1f, 1f, 0.4f), 0f);
        }

        // The ready-to-fight guide target is shown only while the manager's help flag is set.
        if (PVPDataManager.Instance.IsPvPHelp)
        {
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_PVP_ReadyToFight, false, 4.0f);
        }
	}

    /// <summary>
    /// Order matters: InitView must run first, because it destroys the pet views from any earlier
    /// call and resets the masks, which the later steps rebuild. A null argument leaves the screen
    /// untouched.
    /// </summary>
    public void InitData(PVPReadyData _data)
    {
        if (_data != null)
        {
            InitView();
            PVPBaseInfo playerData = PVPDataManager.Instance.baseInfo;
            // Used searches are total minus left, so total 5 and left 3 show 2/5 when the search
            // is free.
            UpdateReSearch(playerData.costStone, playerData.totalSCount, playerData.totalSCount - playerData.leftSCount);
            InitInfo(onApplicationLaunched.playerController.ur_name, playerData.score, playerData.attack);
            InitGroup(onApplicationLaunched.petController.pvpTeam[0]);
            SetPlayerInfo();
            SetHonor(PVPDataManager.GetHonorLevel(playerData.score));



            // The opponent's level-80 marker starts hidden; OpenPet turns it on when the last slot
            // is opened for an opponent below level 80.
            NGUITools.SetActive(otherLv80, false);
            // Only the opponent's first pet is built here; the others stay masked unless OpenMask
            // reveals them.
            InitOtherGroup(_data.petList[0]);
            InitOtherInfo(_data.otherName, _data.otherScore, _data.otherAttack);
            SetOtherHonor(PVPDataManager.GetHonorLevel(_data.otherScore));
            SetOtherPlayerInfo(_data.otherName, _data.otherLevel);
            // The two overloads split the opponent's head: the first sets name and level text, and
            // this one sets icon, gender, VIP badge and the ID3 value passed to
            // freshHeadViewWithFbID.
            SetOtherPlayerInfo(_data.otherIcon, _data.otherGender, _data.otherVip, _data.otherId3);

            NGUITools.SetActive(losePrompt.gameObject, true);
            SetWinPrompt(_data.winInfo.score, _data.winInfo.honor);
            SetLosePrompt(_data.loseInfo.score, _data.loseInfo.honor);
            // Builds slot numbers 1..mask.Count, for example 1, 2, 3, 4 for four masks, so Friend
            // and Revenge battles lift every mask.
            List<int> pList = new List<int>();
            for (int j = 1; j <= mask.Count; j++)
            {
                pList.Add(j);
            }
            switch (_data.type)
            {
                case EPVPBattleType.Friend:
                    // Friend battles replace the score-and-honor prompts with a single value. The
                    // loss shows half the win value using integer division, so 7 gives 3.
                    SetWinPrompt(_data.winInfo.fValue);
                    SetLosePrompt(_data.winInfo.fValue / 2);
                    OpenMask(pList);
                    break;
                case EPVPBattleType.Revenge:
                    // Revenge keeps the score-and-honor win prompt and hides the lose prompt that
                    // was shown above.
                    NGUITools.SetActive(losePrompt.gameObject, false);
                    OpenMask(pList);
                    break;
                case EPVPBattleType.Normal:	// 不做处理
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The layout follows the battle type in the manager's readyInfo, not the data passed to
    /// InitData. Normal battles keep the masks and search button visible with the root at zero.
    /// Other types hide them and move the root up one unit.
    /// </summary>
    public void InitView()
    {
        bool _normal = PVPDataManager.Instance.readyInfo.type == EPVPBattleType.Normal;
        DestoryPets();
        for (int i = 0; i < mask.Count; i++)
        {
            NGUITools.SetActive(mask[i], _normal);
        }
        root.localPosition = _normal ? Vector3.zero : Vector3.up;
        NGUITools.SetActive(reSearchRoot, _normal);
        back.text = StringsController.GetString(_normal ? 16686 : 16687);
    }

    private void UpdateReSearch(int _cost, int _total, int _used)
    {
        // A cost of 0 (a free search left) shows the free counter; otherwise the stone and its cost.
        bool open = _cost <= 0;
        NGUITools.SetActive(stone, !open);
        NGUITools.SetActive(free.gameObject, open);
        if (open)
        {
            free.text = _used.ToString() + "/" + _total.ToString();
        }
        else
        {
            stoneValue.Text = _cost.ToString();
        }
    }

    private string GetInfo(int score, int attack)
    {
        string iString = StringsController.GetString(16683);
        if (!string.IsNullOrEmpty(iString))
        {
            iString = iString.Replace("@", score.ToString());
            iString = iString.Replace("#", attack.ToString());
        }
        return iString;
    }

    private void InitInfo(string __name, int _score, int _attack)
    {
        string tString = StringsController.GetString(16682);
        // Both sides share this team template, with '#' replaced by the owner's name.
        if ((team != null) && (!string.IsNullOrEmpty(tString))) { team.text = tString.Replace("#", __name); }
        if (info != null) { info.text = GetInfo(_score, _attack); }
    }

    // 添加宠物
    private void InitGroup(PetTeam _team)
    {
        NGUITools.SetActive(Lv80, !GiftBattle.openFivePet());
        if (_team != null)
        {
            // Empty team entries still get a view with icon 0 and no level, so a non-null team
            // fills all TEAM_MEMBER_COUNT slots.
            for (int i = 0; i < Consts.TEAM_MEMBER_COUNT; i++)
            {
                TALVENOPetView pView = TALVENOPetView.CreatePetView();
                pView.iconActive = true;
                Pet pet = _team.team[i];
                if (pet != null)
                {
                    pView.IconID = pet.number;
                    pView.Level = pet.level;
                    pView.levelActive = true;
                }
                else
                {
                    pView.IconID = 0;
                    pView.levelActive = false;
                }
                pView.transform.parent = petRoot;
                // Slot i sits i * petSpace to the right of petRoot, so slot 2 is at 4.56.
                pView.transform.localPosition = Vector3.right * (float)i * petSpace;
                petList.Add(pView);
            }
        }
    }

    // 玩家信息
    private void SetPlayerInfo()
    {
        PlayerController pController = onApplicationLaunched.playerController;
        if (_name != null) { _name.text = pController.ur_name; }
        if (level != null) { level.Text = "LV." + pController.ur_level; }
        // The head view is created once and reused across InitData calls; later calls only refresh
        // its icons.
        if (player == null)
        {
            player = TALVENOHeadView1.CreateHeadView();
            player.transform.parent = playerPos;
            player.transform.localPosition = Vector3.zero;
        }
        player.headICON = pController.ur_icon;
        player.SexICON = pController.ur_sex;
        player.vipICON = 0;
    }

    // 玩家信息
    private void SetOtherPlayerInfo(int playerIcon, int playerGender, int playerVip, string ID3)
    {
        if (otherPlayer == null)
        {
            otherPlayer = TALVENOHeadView1.CreateHeadView();
            otherPlayer.transform.parent = otherPlayerPos;
            otherPlayer.transform.localPosition = Vector3.zero;
        }
        otherPlayer.freshHeadViewWithFbID(ID3);
        otherPlayer.headICON = playerIcon;
        otherPlayer.SexICON = playerGender;
        otherPlayer.vipICON = playerVip;
    }
    private void SetOtherPlayerInfo(string _name, int _level)
    {
        if (otherName != null) { otherName.text = _name; }
        if (otherLevel != null) { otherLevel.Text = "LV." + _level; }
    }

    // 添加对手
    private void InitOtherGroup(SimplePetList apet)
    {
        TALVENOPetView pView = TALVENOPetView.CreatePetView();
        pView.iconActive = true;
        if (apet != null)
        {
            pView.IconID = apet.num;
            pView.Level = apet.level;
            pView.levelActive = true;
        }
        else
        {
            pView.IconID = 0;
            pView.levelActive = false;
        }
        pView.transform.parent = otherPetRoot;
        pView.transform.localPosition = Vector3.zero;
        petList.Add(pView);
    }

    private void InitOtherInfo(string __name, int _score, int _attack)
    {
        string tString = StringsController.GetString(16682);
        if ((otherTeam != null) && (!string.IsNullOrEmpty(tString))) { otherTeam.text = tString.Replace("#", __name); }
        if (otherInfo != null) { otherInfo.text = GetInfo(_score, _attack); }
    }

    // 胜利提示信息
    private void SetWinPrompt(int _score, int _honor)
    {
        if (winPrompt != null)
        {
            string wString = StringsController.GetString(16684);
            if (!string.IsNullOrEmpty(wString))
            {
                // FillSign formats each number before it replaces '@' (score) and '#' (honor). An
                // empty template is still assigned to the label.
                wString = wString.Replace("@", PVPSystem.FillSign(_score));
                wString = wString.Replace("#", PVPSystem.FillSign(_honor));
            }
            winPrompt.text = wString;
        }
    }

    // 失败提示信息
    private void SetLosePrompt(int _score, int _honor)
    {
        if (losePrompt != null)
        {
            string lString = StringsController.GetString(16685);
            if (!string.IsNullOrEmpty(lString))
            {
                lString = lString.Replace("@", PVPSystem.FillSign(_score));
                lString = lString.Replace("#", PVPSystem.FillSign(_honor));
            }
            losePrompt.text = lString;
        }
    }

    // 胜利提示信息
    private void SetWinPrompt(int point)
    {
        if (winPrompt != null)
        {
            string wString = StringsController.GetString(16689);
            if (!string.IsNullOrEmpty(wString))
            {
                wString = wString.Replace("#", PVPSystem.FillSign(point));
            }
            winPrompt.text = wString;
        }
    }

    // 失败提示信息
    private void SetLosePrompt(int point)
    {
        if (losePrompt != null)
        {
            string lString = StringsController.GetString(16690);
            if (!string.IsNullOrEmpty(lString))
            {
                lString = lString.Replace("#", PVPSystem.FillSign(point));
            }
            losePrompt.text = lString;
        }
    }

    // 排位levelicon
    private void SetHonor(int _honorLevel)
    {
        if (honorLevel != null) honorLevel.setSpriteName(PVPSystem.GetHonorLevel(_honorLevel));
    }

    private void SetOtherHonor(int _honorLevel)
    {
        if (otherHonorLevel != null) otherHonorLevel.setSpriteName(PVPSystem.GetHonorLevel(_honorLevel));
    }

    private void OnClickMask(int index)
    {
        if (OnClick != null)
            OnClick(index);
    }

    /// <summary>
    /// Each slot number picks the opponent pet at the same list index, so slot 1 reads entry 1 and
    /// entry 0 is never read here. A list that is too short gives a view with no pet. Opened views
    /// go left of otherPetRoot, so slot 3 is at -6.84.
    /// </summary>
    public void OpenMask(List<int> pos)
    {
        List<SimplePetList> pList = PVPDataManager.Instance.readyInfo.petList;
        foreach (int index in pos)
        {
            SimplePetList aPet = pList != null && pList.Count > index ? pList[index] : null;
            TALVENOPetView pView = OpenPet(index, aPet);
            if (pView != null)
            {
                pView.transform.parent = otherPetRoot;
                pView.transform.localPosition = Vector3.left * (float)index * petSpace;
                petList.Add(pView);
            }
        }
    }

    /// <summary>
    /// Returns null for slot numbers outside 1..mask.Count. It also returns null for the last slot
    /// when the opponent is below level 80, showing the level-80 marker instead of a pet. For any
    /// in-range slot the mask is lifted first.
    /// </summary>
    private TALVENOPetView OpenPet(int index, SimplePetList apet)
    {
        GeneralDebugger.ConsoleDebug("Open ---------------------------" + index);
        if (index < 1 || index > mask.Count) return null;
        NGUITools.SetActive(mask[index - 1], false);
        if (index == mask.Count && PVPDataManager.Instance.readyInfo.otherLevel < 80)
        {
            NGUITools.SetActive(otherLv80, true);
            return null;
        }

        TALVENOPetView pView = TALVENOPetView.CreatePetView();
        pView.iconActive = true;
        if (apet != null)
        {
            pView.IconID = apet.num;
            pView.Level = apet.level;
            pView.levelActive = true;
        }
        else
        {
            pView.IconID = 0;
            pView.levelActive = false;
        }
        return pView;
    }

    /// <summary>
    /// Destroys each view's GameObject, then empties the list so it can be refilled.
    /// </summary>
    private void DestoryPets()
    {
        if (petList != null && petList.Count > 0)
        {
            for (int i = 0; i < petList.Count; i++)
            {
                if (petList[i] != null)
                {
                    Destroy(petList[i].gameObject);
                    petList[i] = null;
                }
            }
        }
        petList.Clear();
    }

    private void OnClicked(int index)
    {
        if (OnClick != null)
            OnClick(index);
    }

    /// <summary>
    /// Returns the PVPReady component of a new prefab instance, or null when instantiation yields
    /// no GameObject.
    /// </summary>
    public static PVPReady CreateReady()
    {
        GameObject p = Instantiate(GalbelixLoadPrefab.GetPrefab("PVPReady")) as GameObject;
        if (p != null)
        {
            return p.GetComponent<PVPReady>();
        }
        return null;
    }
}
