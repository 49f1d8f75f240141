/// <summary>
/// SPECIAL_DUNGONES: the ids of the special (time-limited) dungeons open now.
/// </summary>
public class SpecialDungonesResp : Response
{
    public int[] data;
    //when each of them closes (unix seconds), same order as data
    public long[] end;

    public SpecialDungonesResp()
    {
    }
}
