/*
 * Builds a scrolling view of one team's members. UserRaidersManager creates one UserRaidersItem
 * prefab for each PlayerData in the team's FinishedTeam and places them in consecutive slots of a
 * TALVENOScrollView. An entry with a player (player_id above 0) shows a head view, gift icons,
 * name, revive count, round count and level. An entry without a player shows only type-specific
 * name and prompt texts. Tapping a filled entry opens a FriendTeamView and switches the manager to
 * Info mode, and onBack closes that view and rebuilds the list. Static helpers map a
 * UserRaidersType, and whether a name is present, to string-table entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserRaidersItemData
{
    
}

/// <summary>
/// One row of the team list, filled entirely by InitData from a PlayerData.
/// </summary>
public class UserRaidersItem : MonoBehaviour
{
    /// <summary>
    /// Scale multiplier applied to each gift icon, and the horizontal step in local units between
    /// neighbouring icons.
    /// </summary>
    private const float IconScale = 1.5f;
    private const float IconSpace = 1.3f;

    public GameObject giftIcon;
    private TALVENOHeadView1 playerInfo;
    public MDSQYText _name;
    public MDSQYText _prompt;
    public MDSQYText _revive;
    public MDSQYText _round;
    public MDSQYText _click;
    public EzSpriteText _level;
    public MDSQYText _promptInfo;

    private List<SXSprite> iconList = new List<SXSprite>();
    /// <summary>
    /// Fixed local offsets of the head view and of the first gift icon inside the row; a new vector
    /// is built on every read.
    /// </summary>
    private Vector3 playerPos { get { return new Vector3(-5.1f, -0.3f, -0.1f); } }
    private Vector3 firstIconPos { get { return new Vector3(-3.0f, -0.7f, -0.1f); } }

    /// <summary>
    /// Set only inside InitData; SetName and SetPrompt read it.
    /// </summary>
    public UserRaidersType ItemType { get; protected set; }

    public void InitData(PlayerData _date)
    {
        ItemType = UserRaidersType.None;

        // The raw type value is cast straight to UserRaidersType, so a value with no matching case
        // falls into the -1 or null paths of the string helpers.
        ItemType = (UserRaidersType)_date.type;

        // The prompt label is visible only for an empty slot, meaning player_id is 0 or less.
        NGUITools.SetActive(_promptInfo.gameObject, _date.player_id <= 0);
        if (_date.player_id > 0)
        {
            SetGiftList(_date.learnedGifts);
            // The head view gets a VIP icon of 0 and an empty id string; only the head and gender
            // come from the data.
            SetPlayerInfo(_date.player_head, _date.player_agend, 0, string.Empty);
            SetName(_date.player_name);

            SetRevive(_date.player_revive_times);
            SetRound(_date.player_battle_round);
            SetClickInfo();
            
            SetPlayerLevel(_date.player_level);
        }
        else
        {
            // Empty slots hide the per-player labels. The name is set from an empty string so that
            // both the name and the prompt use their no-player string variants.
            NGUITools.SetActive(_revive.gameObject, false);
            NGUITools.SetActive(_round.gameObject, false);
            NGUITools.SetActive(_click.gameObject, false);
            NGUITools.SetActive(_level.gameObject, false);
            
            SetName(string.Empty);
            SetPrompt(ItemType);
        }
    }

    /// <summary>
    /// Destroys each tracked icon that still exists and then empties the list. It runs before icons
    /// are rebuilt and when the row is destroyed.
    /// </summary>
    public void ClearGiftIcon()
    {
        foreach (SXSprite icon in iconList)
        {
            if (icon != null)
            {
                Destroy(icon.gameObject);
            }
        }
        iconList.Clear();
    }

    private void SetGiftList(List<Dgift> _gift)
    {
        ClearGiftIcon();
        // pos counts only icons that are actually placed, so skipped gifts leave no gap. Example:
        // the third placed icon sits at x = -3.0 + 2 * 1.3 = -0.4.
        int pos = 0;

        if (giftIcon != null && _gift != null && _gift.Count > 0)
        {
            for (int i = 0; i < _gift.Count; i++)
            {
                // Null entries and gifts whose gift_id is 1 get no icon.
                if (_gift[i] != null && _gift[i].gift_id != 1)
                {
                    GameObject icon = Instantiate(giftIcon) as GameObject;
                    if (icon != null)
                    {
                        icon.transform.parent = transform;
                        icon.transform.localScale *= IconScale;
                        icon.transform.localPosition = firstIconPos + pos++ * IconSpace * Vector3.right;

                        SXSprite iconSprite = icon.GetComponent<SXSprite>();
                        if (iconSprite != null)
                        {
                            // The sprite name is the gift id followed by .png; for example, gift
                            // 25 uses 25.png.
                            iconSprite.setSpriteName(_gift[i].gift_id + ".png");   
                        }
                        iconList.Add(iconSprite);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys any existing head view and creates a new one, so calling InitData again does not
    /// stack head views.
    /// </summary>
    private void SetPlayerInfo(int headID, int genderID, int vipID, string playerID3 = "")
    {
        if (playerInfo != null)
        {
            Destroy(playerInfo.gameObject);
        }
        playerInfo = TALVENOHeadView1.CreateHeadView();
        if (playerInfo != null)
        {
            playerInfo.transform.parent = transform;
            playerInfo.transform.localPosition = playerPos;
            playerInfo.freshHeadViewWithFbID(playerID3);
            playerInfo.headICON = headID;
            playerInfo.SexICON = genderID;
            playerInfo.vipICON = vipID;
        }
    }
    
    private void SetName(string strName)
    {
        if (_name != null && _prompt != null)
        {
            // A null name is turned into an empty string, so the has flag below is false for both
            // null and empty.
            if (string.IsNullOrEmpty(strName)) strName = string.Empty;
            // The # in the format is replaced with the player name; an empty or missing format
            // leaves the label as it was. The prompt label follows the same rule.
            string format = UserRaidersManager.GetItemNameFlag(ItemType,!string.IsNullOrEmpty(strName));
            if (!string.IsNullOrEmpty(format))
            {
                _name.text = format.Replace("#", strName);
            }

            format = UserRaidersManager.GetItemPrompt(ItemType,!string.IsNullOrEmpty(strName));
            if (!string.IsNullOrEmpty(format))
            {
                _prompt.text = format;
            }
        }
    }

    private void SetRound(int round)
    {
        if (_round != null)
        {
            // Entry 16504 is a template whose # is replaced with the round count; revive uses
            // entry 16503 the same way.
            string format = StringsController.GetString(16504);
            if (!string.IsNullOrEmpty(format))
            {
                _round.text = format.Replace("#", round.ToString());
            }
        }
    }

    private void SetRevive(int revive)
    {
        if (_revive != null)
        {
            string format = StringsController.GetString(16503);
            if (!string.IsNullOrEmpty(format))
            {
                _revive.text = format.Replace("#", revive.ToString());
            }
        }
    }

    private void SetClickInfo()
    {
        if (_click != null)
        {
            _click.text = StringsController.GetString(16505);
        }
    }

    private void SetPrompt(UserRaidersType ItemType)
    {
        if (_promptInfo != null)
        {
            _promptInfo.text = UserRaidersManager.GetPromptInfo(ItemType);
        }
    }

    private void SetPlayerLevel(int level)
    {
        if(_level !=null){
            // For example, level 12 shows LV.12.
            _level.Text = "LV."+level;            
        }
    }

    private void OnDestroy()
    {
        ClearGiftIcon();
    }
}

/// <summary>
/// Static Instance points at whichever manager ran Awake most recently.
/// </summary>
public class UserRaidersManager : MonoBehaviour
{
    public TALVENOScrollView scroll;
    private EUserRaidersMode mode;
    protected int DungeonsID { get; set; }
    private ChallengeTeam team;

    private static UserRaidersManager _instance;
    public static UserRaidersManager Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;

        // Taps on scroll items are routed to ClickedItem with the tapped index.
        scroll.myOnTapDeletate += new TALVENOScrollView.OnTapDelegate(ClickedItem);
    }
    
    /// <summary>
    /// Only the visible case stores the dungeon id and team and rebuilds the list; hiding changes
    /// nothing, and the result is always true.
    /// </summary>
    public bool SetVisible(bool visible, int dungeonsID, ChallengeTeam _team)
    {
        if (visible)
        {
            DungeonsID = dungeonsID;
            team = _team;
            ShowList();
        }
        return true;
    }

    public string getTitleName()
    {
        return StringsController.GetString(16501);
    }

    // press the system back button
    public bool onBack()
    {
        // In Info mode this returns false, whether or not a team view was open; every other mode
        // returns true.
        UpdateTitle();

        switch (mode)
        {
            case EUserRaidersMode.Info:
                {
                    if (FriendTeamView._fdteam != null)
                    {
					    // Plays the transition between this panel and the team view before
					    // destroying the view, then restores the title and top bar. ShowList then
					    // sets mode back to Items.
					    GalbelixUtility.EaseEffect(gameObject, FriendTeamView._fdteam.gameObject);
                        FriendTeamView._fdteam.destory();
                        SQYUIController.uiCtrlInstance.Title_Position(0);
                        SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
                        ShowList();
                    }
                }
                return false;
        }

        return true;
    }

    private void ShowList()
    {
        // The scroll is cleared before the null check, so a null team leaves an empty list with
        // mode unchanged.
        scroll.AllReset();

        if (team == null)
        {
            return;
        }

        mode = EUserRaidersMode.Items;

        GameObject obj = GalbelixLoadPrefab.GetPrefab("UserRaidersItem");
        // pos advances only for items that were placed, so scroll.GetPos hands out consecutive
        // slots.
        int pos = 0;
        foreach (PlayerData data in team.FinishedTeam)
        {
            GameObject item = Instantiate(obj) as GameObject;
            if (item != null)
            {
                UserRaidersItem raidersItem = item.GetComponent<UserRaidersItem>();
                if (raidersItem != null)
                {
                    raidersItem.InitData(data);
                    item.transform.localPosition = scroll.GetPos(pos);
                    scroll.AddScrollItem(item);
                    pos++;
                }
            }
        }

        // The scroll height is recalculated once, after all items have been added.
        scroll.UpdateHeight(true);

    }

    /// <summary>
    /// Any open team view is destroyed first. A new one opens only for an index below the team size
    /// whose entry has a player; this panel then moves to x 100 and mode becomes Info.
    /// </summary>
    public void ClickedItem(int _index)
    {
        if (FriendTeamView._fdteam != null)
        {
            FriendTeamView._fdteam.destory();  
        }

        FriendList list = null;
        if (team != null && team.FinishedTeam.Count > _index && team.FinishedTeam[_index].player_id > 0)
        {
            list = team.FinishedTeam[_index].ConvertToFriendList();
        }

        if (list != null)
        {
            FriendTeamView.getInstance(list);
            mode = EUserRaidersMode.Info;
            gameObject.transform.localPosition = new Vector3(100, 0, 0) ;
        }
    }

    /// <summary>
    /// Hides the connecting indicator, and shows the server error code when the response is an
    /// error; a successful response does nothing more.
    /// </summary>
    void http_OnReceive(Response response)
    {
        Conntecting.HiddenView();
        if (response != null && response.status == Response.ERROR)
        {
            UIPrompt.ShowErrorPrompt(response.errorCode, null);
            return;
        }
    }

    public void UpdateTitle()
    {
        SQYUIController.uiCtrlInstance.Title_Cur2Sub();
        SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
    }    

    /// <summary>
    /// Chooses a string id from the type and the has flag. NearestPast uses one id whatever has is,
    /// and any other type passes -1 to StringsController.GetString. GetItemPrompt follows the same
    /// pattern.
    /// </summary>
    public static string GetItemNameFlag(UserRaidersType type, bool has = true)
    {
        int flag = -1;
        switch (type)
        {
            case UserRaidersType.None:
                flag = !has ? 16554 : 16552;
                break;
            case UserRaidersType.MinRound:
                flag = !has ? 16564 : 16562;
                break;
            case UserRaidersType.MinAttack:
                flag = !has ? 16574 : 16572;
                break;
            case UserRaidersType.NearestPast:
                flag = 16581;
                break;
        }

        return StringsController.GetString(flag);
    }

    public static string GetItemPrompt(UserRaidersType type, bool has = true)
    {
        int flag = -1;
        switch (type)
        {
            case UserRaidersType.None:
                flag = !has ? 16555 : 16553;
                break;
            case UserRaidersType.MinRound:
                flag = !has ? 16565 : 16563;
                break;
            case UserRaidersType.MinAttack:
                flag = !has ? 16575 : 16573;
                break;
            case UserRaidersType.NearestPast:
                flag = 16582;
                break;
        }

        return StringsController.GetString(flag);
    }

    /// <summary>
    /// NearestPast and any type not listed return null.
    /// </summary>
    public static string GetPromptInfo(UserRaidersType type)
    {
        switch (type)
        {
            case UserRaidersType.None:
                return StringsController.GetString(16551);
            case UserRaidersType.MinRound:
                return StringsController.GetString(16561);
            case UserRaidersType.MinAttack:
                return StringsController.GetString(16571);
        }

        return null;
    }

    /// <summary>
    /// Instantiates the manager prefab and returns its component, or null if instantiation produced
    /// nothing.
    /// </summary>
    public static UserRaidersManager CreateUserRaiders()
    {
        GameObject _raiders = Instantiate(GalbelixLoadPrefab.GetPrefab("UserRaidersManager")) as GameObject;
        if (_raiders != null) return _raiders.GetComponent<UserRaidersManager>();
        return null;
    }
}
