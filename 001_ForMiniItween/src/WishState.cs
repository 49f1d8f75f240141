/// <summary>
/// The wish wheel of WISH_STATE: whether it is open (state), the gems one wish costs, the wishes
/// left today, and when the event ends (end, unix seconds; overTime the same as a local time).
/// </summary>
public class WishState
{
    public bool state;
    public int cost;
    public int count;
    public long end;
    public System.DateTime overTime;
}
