using UnityEngine;

/// <summary>
/// The card of one friend over the friend list: the friend and the leader pet, with buttons to see
/// the whole team (the list is hidden meanwhile, mHideItem / mShowItem), to remove the friend, and
/// to close.
/// </summary>
public class FriendDetailView : MonoBehaviour
{
    public delegate void OnBtnHideFriendItemView();
    public event OnBtnHideFriendItemView mHideItem;
    public event OnBtnHideFriendItemView mShowItem;

    public MDSQYText lab_name;
    public MDSQYText lab_level;
    public TALVENOPetInfoCtrl petInfo;

    private FriendItemCtrl item;
    private FriendList friend;
    private bool teamShown;

    public static FriendDetailView CreateOperatView(FriendItemCtrl item)
    {
        FriendDetailView view = GalbelixLoadPrefab.GetPrefabClass<FriendDetailView>();
        if (view != null)
        {
            view.item = item;
        }
        return view;
    }

    public void updateUIWithPet(Pet pet)
    {
        if (petInfo != null && pet != null)
        {
            petInfo.UpdateInformationWithPet(pet);
        }
    }

    public void updateUIWithFd(FriendList fd)
    {
        friend = fd;
        if (fd == null)
        {
            return;
        }
        if (lab_name != null)
        {
            lab_name.text = fd.ur_name;
        }
        if (lab_level != null)
        {
            lab_level.text = "LV." + fd.ur_level;
        }
    }

    /// <summary>
    /// Shows the friend's whole team; the friend list is hidden until the team is closed.
    /// </summary>
    void OnBtnTeam()
    {
        if (friend == null)
        {
            return;
        }
        if (FriendTeamView._fdteam != null)
        {
            FriendTeamView._fdteam.destory();
        }
        if (FriendTeamView.getInstance(friend) != null)
        {
            teamShown = true;
            if (mHideItem != null)
            {
                mHideItem();
            }
        }
    }

    /// <summary>
    /// Asks the server to remove the friend; FriendCtrl closes this card when the server agrees.
    /// </summary>
    void OnBtnRemove()
    {
        if (friend != null)
        {
            Conntecting.ShowView(2036);
            onApplicationLaunched.playerController.friendCtrl.removeFriend(friend.ur_id);
        }
    }

    /// <summary>
    /// The card (and the team, if shown) is being taken away with the friend screen.
    /// </summary>
    public void OnDidHiden()
    {
        if (teamShown && FriendTeamView._fdteam != null)
        {
            FriendTeamView._fdteam.destory();
        }
        teamShown = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Closes the card; a team shown is closed first and the friend list comes back.
    /// </summary>
    public void OnBtnCancel()
    {
        if (teamShown)
        {
            if (FriendTeamView._fdteam != null)
            {
                FriendTeamView._fdteam.destory();
            }
            teamShown = false;
            if (mShowItem != null)
            {
                mShowItem();
            }
        }
        Destroy(gameObject);
    }
}
