/// <summary>
/// The free lottery draw: s is 1 while a window is open, st/et its start and end (unix seconds),
/// d the seconds until the next free draw.
/// </summary>
public class FreeLottery
{
    public int s;
    public long st;
    public long et;
    public long d;

    public FreeLottery Clone()
    {
        FreeLottery copy = new FreeLottery();
        copy.s = s;
        copy.st = st;
        copy.et = et;
        copy.d = d;
        return copy;
    }
}
