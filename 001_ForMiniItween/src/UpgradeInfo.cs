/// <summary>
/// A timed bonus on upgrades: pty what it applies to (1 pet merge, 2/3 skills), ty the kind of
/// bonus and rt its rate, from st to et (unix seconds); duration is the seconds left, counted down
/// by DragonTimer.
/// </summary>
public class UpgradeInfo
{
    public int pty;
    public int ty;
    public int rt;
    public long st;
    public long et;
    public long duration;

    public UpgradeInfo Clone()
    {
        UpgradeInfo copy = new UpgradeInfo();
        copy.pty = pty;
        copy.ty = ty;
        copy.rt = rt;
        copy.st = st;
        copy.et = et;
        copy.duration = duration;
        return copy;
    }
}
