using System.Collections.Generic;

/// <summary>
/// What the menu scenes and the battle scene hand each other: the dungeon, floor, team, helper and
/// battle reply chosen before a fight, what the fight's end changed (level, power, friends,
/// overload, gift points) for the win screen, the state the menu returns in, and purchases still to
/// be confirmed with the store.
/// </summary>
public class TALVENODataManager
{
    /// <summary>
    /// How the last adventure ended, when it did not end in a win.
    /// </summary>
    public enum GAME_DATA
    {
        NONE,
        AdventureFail,
        ExitAdventure,
    }

    /// <summary>
    /// The view the menu shows when it comes back: GAME_2_MENU after a battle.
    /// </summary>
    public enum VIEW_DATAS
    {
        NONE,
        GAME_2_MENU,
    }

    private static TALVENODataManager instance;

    public static TALVENODataManager getInstance()
    {
        if (instance == null)
        {
            instance = new TALVENODataManager();
        }
        return instance;
    }

    //战斗前
    public Dungeons mDungones;
    public SubDungeons mSubDungones;
    public int mSubDungonesID;
    /// <summary>
    /// 1 to 4: the team (myTeams index + 1) the player fights with.
    /// </summary>
    public int mPetTeamIndex;
    public Player curFriendHelper;
    public Pet mHelperPet;
    public BattleResponse curBattleResp;
    /// <summary>
    /// The fight was entered through the quick-win confirmation.
    /// </summary>
    public bool bYiZhiChan;

    //战斗后
    public bool b_AdventureSuccess;
    public GAME_DATA mGameState = GAME_DATA.NONE;
    public VIEW_DATAS mViewState = VIEW_DATAS.NONE;
    public int mOldPlayerLevel;
    public int mPowerIsAdd;
    public int mFriendNumAdd;
    public int mOverLoadAdd;
    public int mGiftPointAdd;
    public bool bHasShowSharedView;

    //未确认的购买
    public List<string> lstProductID = new List<string>();
    public List<string> lstRecepit = new List<string>();
}
