using System.Collections;
using UnityEngine;

/// <summary>
/// The tutorial's state. helpIndex is the step the player is at; it outlives the menu scene (a
/// battle of the tutorial returns to a new menu that goes on from the same step). The first
/// tutorial runs from HS_Registor up to the egg steps, the second from H2S_Lottery_End up to
/// H2S_STATE_END; HELP_STATE_END means no tutorial. showTargetWithKey puts the help hand
/// (BanHelpTool) on the object of the menu named after the guide target.
/// </summary>
public class TALVENOHelpManager : MonoBehaviour
{
    public static TALVENOHelpManager self;

    /// <summary>
    /// The step UserGuide keeps (saved in the account folder; set from the login's ur_help).
    /// </summary>
    public TALVENO_HELP_STATE helpIndex
    {
        get { return (TALVENO_HELP_STATE)UserGuide.getInstance(false).data.curStep; }
        set { UserGuide.getInstance(false).saveCurStep(value); }
    }

    void Awake()
    {
        self = this;
    }

    void OnDestroy()
    {
        if (self == this)
        {
            self = null;
        }
    }

    /// <summary>
    /// True during the first tutorial.
    /// </summary>
    public bool needShowHelp()
    {
        return helpIndex >= TALVENO_HELP_STATE.HS_Registor && helpIndex < TALVENO_HELP_STATE.H2S_Lottery_End;
    }

    /// <summary>
    /// True during the second tutorial.
    /// </summary>
    public bool needShowHelp2()
    {
        return helpIndex >= TALVENO_HELP_STATE.H2S_Lottery_End && helpIndex < TALVENO_HELP_STATE.H2S_STATE_END;
    }

    public void showTargetWithKey(GUIDE_TARGET key, bool mask)
    {
        showTargetWithKey(key, mask, 0f);
    }

    /// <summary>
    /// After the delay (the view it points into is still sliding in), the hand goes on the target.
    /// </summary>
    public void showTargetWithKey(GUIDE_TARGET key, bool mask, float delay)
    {
        StartCoroutine(showTargetIE(key, mask, delay));
    }

    IEnumerator showTargetIE(GUIDE_TARGET key, bool mask, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        GameObject target = GameObject.Find(key.ToString());
        if (target == null)
        {
            Debug.LogWarning("help target " + key + " is not on show");
            yield break;
        }
        BanHelpTool.Instance.SetTarget(target, mask);
    }
}
