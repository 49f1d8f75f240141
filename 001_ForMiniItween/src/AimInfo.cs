/// <summary>
/// Plain counters with no range checks; all fields default to zero.
/// </summary>
public class AimInfo{
    public int friendTs;
    public int braverTs;

    /// <summary>
    /// FP増
    /// </summary>
    public int addFP;

    /// <summary>
    /// 最大の集まったNP
    /// </summary>
    public int maxNP;
}
