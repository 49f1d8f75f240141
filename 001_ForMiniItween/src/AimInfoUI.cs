using UnityEngine;

/// <summary>
/// The login panel with the player's aims (PlayerController.aimInfo, from GET_AIM_INFO): friend
/// points and brave points gained, the friend-point bonus and the most power gathered. OK goes to
/// myAlertViewBehaviour with alertTag; the listener hides it and destroys it once hidden. Made
/// from the "AimInfoUI" prefab.
/// </summary>
public class AimInfoUI : MDBaseAlertView
{
    const float ANIM_TIME = 0.3f;

    int _friendTs;
    int _braverTs;
    int _addFP;
    int _maxNP;

    public int friendTs
    {
        get { return _friendTs; }
    }

    public int braverTs
    {
        get { return _braverTs; }
    }

    public int addFP
    {
        get { return _addFP; }
    }

    public int maxNP
    {
        get { return _maxNP; }
    }

    /// <summary>
    /// Reads the aims the player has now; all zero before GET_AIM_INFO came back.
    /// </summary>
    void FreshUI()
    {
        AimInfo info = onApplicationLaunched.playerController.aimInfo;
        _friendTs = info != null ? info.friendTs : 0;
        _braverTs = info != null ? info.braverTs : 0;
        _addFP = info != null ? info.addFP : 0;
        _maxNP = info != null ? info.maxNP : 0;
    }

    public override void showView()
    {
        FreshUI();
        base.showView();
        showViewScale(ANIM_TIME);
    }

    public override void hiddenView()
    {
        base.hiddenView();
        hiddenViewScale(ANIM_TIME);
    }

    public static AimInfoUI CreateAimInfoUI()
    {
        return TALVENO.YEComponent<AimInfoUI>("AimInfoUI");
    }
}
