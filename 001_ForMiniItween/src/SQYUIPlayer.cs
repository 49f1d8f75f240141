using UnityEngine;

/// <summary>
/// The player's bar of the menu: the avatar (name and head) and the top information. freshPlayerInfo
/// shows the player controller's current values in both.
/// </summary>
public class SQYUIPlayer : MonoBehaviour
{
    public static SQYUIPlayer playerInstanse;

    public TALVENOAvatarController cs_Avatar;
    public TALVENOTopInfoController cs_TopInfo;

    void Awake()
    {
        playerInstanse = this;
        if (cs_Avatar == null)
        {
            TALVENOAvatarController[] avatars = GetComponentsInChildren<TALVENOAvatarController>();
            cs_Avatar = avatars.Length > 0 ? avatars[0] : null;
        }
        if (cs_TopInfo == null)
        {
            TALVENOTopInfoController[] infos = GetComponentsInChildren<TALVENOTopInfoController>();
            cs_TopInfo = infos.Length > 0 ? infos[0] : null;
        }
    }

    void OnDestroy()
    {
        if (playerInstanse == this)
        {
            playerInstanse = null;
        }
    }

    public void freshPlayerInfo()
    {
        if (cs_TopInfo != null)
        {
            cs_TopInfo.freshTopInformation();
        }
        if (cs_Avatar != null)
        {
            cs_Avatar.freshPlayerName();
        }
    }

    public TALVENOAvatarController getAvatarCtrl()
    {
        return cs_Avatar;
    }
}
