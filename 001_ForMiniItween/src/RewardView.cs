using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The reward inbox of the main menu: the level rewards the player has (the reward list's
/// entries of type 3, from PlayerController), read again each time it is refreshed, and the
/// panel of the gifts friends sent, which opens over it (OnBtnFriendPanel). Back first closes
/// that panel (OnBack is false then), and only then leaves the inbox (true). Its notices go to
/// myAlertViewBehaviour as MDBaseAlertView's. Made from the "RewardView" prefab.
/// </summary>
public class RewardView : MDBaseAlertView
{
    List<uReward> levelRewards = new List<uReward>();
    bool friendPanelShown;

    public List<uReward> LevelRewards
    {
        get { return levelRewards; }
    }

    public bool isFriendPanelShown
    {
        get { return friendPanelShown; }
    }

    public void FreshRewards()
    {
        levelRewards = onApplicationLaunched.playerController.getlevelReward();
    }

    public void OnBtnFriendPanel()
    {
        friendPanelShown = true;
    }

    public void FriendPanel_Back()
    {
        friendPanelShown = false;
    }

    /// <summary>
    /// True when nothing of the inbox is left open, so the menu may leave it.
    /// </summary>
    public bool OnBack()
    {
        if (friendPanelShown)
        {
            FriendPanel_Back();
            return false;
        }
        return true;
    }

    public static RewardView CreateRewardView()
    {
        Object o = TALVENO.YEObject("RewardView");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        RewardView view = g.GetComponent<RewardView>();
        if (view == null)
        {
            view = g.AddComponent<RewardView>();
        }
        view.FreshRewards();
        return view;
    }
}
