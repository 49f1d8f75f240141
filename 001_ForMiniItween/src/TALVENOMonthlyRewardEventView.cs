using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The month card's reward of today (MONTHLY_REWARD): gems, coins and pets of the first bundle,
/// and whether it was already taken. OK, cancel and other go to myAlertViewBehaviour with
/// alertTag. Made from the "TALVENOMonthlyRewardEventView" prefab.
/// </summary>
public class TALVENOMonthlyRewardEventView : MDBaseAlertView
{
    const float ANIM_TIME = 0.3f;

    int _gems;
    int _coins;
    bool _rewarded;
    List<int> _monsters = new List<int>();

    public int gems
    {
        get { return _gems; }
    }

    public int coins
    {
        get { return _coins; }
    }

    public bool rewarded
    {
        get { return _rewarded; }
    }

    /// <summary>
    /// Pet numbers of the bundle, without the empty (0) entries.
    /// </summary>
    public List<int> monsters
    {
        get { return _monsters; }
    }

    public void FreshUIWithData(MonthlyBundle[] data)
    {
        _gems = 0;
        _coins = 0;
        _rewarded = false;
        _monsters.Clear();
        if (data == null || data.Length == 0 || data[0] == null)
        {
            return;
        }
        MonthlyBundle bundle = data[0];
        _gems = bundle.gems;
        _coins = bundle.coins;
        _rewarded = bundle.rewarded == "true";
        if (bundle.monsters != null)
        {
            foreach (int num in bundle.monsters)
            {
                if (num > 0)
                {
                    _monsters.Add(num);
                }
            }
        }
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

    public static TALVENOMonthlyRewardEventView CreateMonthlyRewardEventView()
    {
        return TALVENO.YEComponent<TALVENOMonthlyRewardEventView>("TALVENOMonthlyRewardEventView");
    }
}
