using System.Collections.Generic;

/// <summary>
/// A recruit reward taken, as the reward window shows it.
/// </summary>
public class RecruitGetGift
{
    public List<TALVENORewardType> reward = new List<TALVENORewardType>();
}
