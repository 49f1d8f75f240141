using UnityEngine;

/// <summary>
/// After a won battle with a helper who is not a friend yet: the helper's name, icon and level,
/// with OK to send a friend request and cancel to go on. Both go to myAlertViewBehaviour with
/// alertTag. Made from the "TALVENOAddFriendView" prefab.
/// </summary>
public class TALVENOAddFriendView : MDBaseAlertView
{
    const float ANIM_TIME = 0.3f;

    Player _player;

    public Player player
    {
        get { return _player; }
    }

    public void UpdataUIWithPlayer(Player player)
    {
        _player = player;
    }

    public override void showView()
    {
        base.showView();
        showViewScale(ANIM_TIME);
    }

    public override void hiddenView()
    {
        base.hiddenView();
        hiddenViewScale(ANIM_TIME);
    }

    public static TALVENOAddFriendView CreateFriendView()
    {
        return TALVENO.YEComponent<TALVENOAddFriendView>("TALVENOAddFriendView");
    }
}
