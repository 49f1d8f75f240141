using System.Collections.Generic;

/// <summary>
/// The result of a blessing: whether a prize was won (state) and what it is.
/// </summary>
public class BlessingPrize
{
    public bool state;
    public List<TALVENORewardType> reward;
}
