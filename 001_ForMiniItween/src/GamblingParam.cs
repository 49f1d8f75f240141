/// <summary>
/// GAMBLING / GAMBLING12_FRIEND: the kind of draw: "stone", "feast", "friendShip", "free",
/// "egg12", "book" or "12FdEgg".
/// </summary>
public class GamblingParam
{
    public int ur_id;
    public string randType;

    public GamblingParam()
    {
    }

    public GamblingParam(int ur_id, string randType)
    {
        this.ur_id = ur_id;
        this.randType = randType;
    }
}
