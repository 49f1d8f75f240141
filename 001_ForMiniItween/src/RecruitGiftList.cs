using System.Collections.Generic;

/// <summary>
/// The reward tiers of one junior or senior: reward level → state (ERecruitLevelState).
/// </summary>
public class RecruitGiftList
{
    public Dictionary<int, int> levelDict = new Dictionary<int, int>();
}
