using UnityEngine;

/// <summary>
/// The first-launch account window (prefab BindThirdPartyAccount): the player plays as a guest
/// or with a sign-in platform. The choice comes back through myThirdPartAccountEnd; only the
/// guest choice can succeed here, as no platform sign-in is available (the sign-in stand-ins
/// report "not signed in"). hasBind: the device's account is already bound to a platform.
/// </summary>
public class BindThirdPartyAccount : MonoBehaviour
{
    public delegate void ThirdPartAccountEnd(AccountData ad, bool success);

    public event ThirdPartAccountEnd myThirdPartAccountEnd;

    public bool hasBind;

    public static BindThirdPartyAccount CreateBindThirdPartyView()
    {
        return CreateBindThirdPartyView(false);
    }

    public static BindThirdPartyAccount CreateBindThirdPartyView(bool hasBind)
    {
        GameObject go = EmptyLoad.CreateObj(PrefabLoader.unPackLoader(ABConstant.ALLEN_PATH_PRE + "/BindThirdPartyAccount"));
        BindThirdPartyAccount view = go.GetComponent<BindThirdPartyAccount>();
        if (view == null)
        {
            view = go.AddComponent<BindThirdPartyAccount>();
        }
        view.hasBind = hasBind;
        return view;
    }

    /// <summary>
    /// "Play as guest": a guest account on this device.
    /// </summary>
    public void OnBtnGuest()
    {
        AccountData ad = new AccountData();
        ad.LoginType = AccountData.GUEST_LOGIN;
        ad.hasBind = hasBind;
        OnBtnClose();
        if (myThirdPartAccountEnd != null)
        {
            myThirdPartAccountEnd(ad, true);
        }
    }

    public void OnBtnClose()
    {
        Destroy(gameObject);
    }
}
