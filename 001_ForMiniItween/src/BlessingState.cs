/// <summary>
/// The player's blessing streak: days blessed (currCount) out of the streak's length (maxCount),
/// the length a broken streak starts again from (minMaxCount), whether today's blessing is used,
/// and whether the streak was just broken.
/// </summary>
public class BlessingState
{
    public int currCount;
    public int maxCount;
    public int minMaxCount;
    public bool used;
    public bool discontinuous;
}
