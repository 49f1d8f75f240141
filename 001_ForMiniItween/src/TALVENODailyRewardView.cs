using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The continuous-login reward of today (ADDUP_REWARD): the gems, coins and pets it gave, listed
/// as rewards. OK and the other button go to myAlertViewBehaviour with alertTag; the listener goes
/// on with the login chain. Made from the "TALVENODailyRewardView" prefab.
/// </summary>
public class TALVENODailyRewardView : MDBaseAlertView
{
    const float ANIM_TIME = 0.3f;

    List<TALVENORewardType> _rewards = new List<TALVENORewardType>();

    public List<TALVENORewardType> rewards
    {
        get { return _rewards; }
    }

    public void FreshUIWithData(AddUpResponse resp)
    {
        _rewards.Clear();
        if (resp == null || resp.data == null || resp.data.rs == null)
        {
            return;
        }
        AddUpReward rs = resp.data.rs;
        if (rs.stone > 0)
        {
            _rewards.Add(RewardDataTransform.WithStone(rs.stone));
        }
        if (rs.coin > 0)
        {
            _rewards.Add(RewardDataTransform.WithCoin(rs.coin));
        }
        if (rs.pet != null)
        {
            foreach (Gambling pet in rs.pet)
            {
                if (pet == null || pet.pet_num <= 0)
                {
                    continue;
                }
                // Numbers from 3000 to 4999 are skill books.
                if (pet.pet_num >= 3000 && pet.pet_num < 5000)
                {
                    _rewards.Add(RewardDataTransform.WithGamblingBook(pet));
                }
                else
                {
                    _rewards.Add(RewardDataTransform.WithGambling(pet));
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

    public static TALVENODailyRewardView CreateDailyRewardView()
    {
        return TALVENO.YEComponent<TALVENODailyRewardView>("TALVENODailyRewardView");
    }
}
