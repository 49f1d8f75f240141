/// <summary>
/// An item purchase: the shop item (propId), how many (nm), its kind (type; 5 grants nothing
/// here) and the pets or skill books it gave.
/// </summary>
public class GetShopResp_2
{
    public int type;
    public int nm;
    public int propId;
    public Gambling[] data;
}
