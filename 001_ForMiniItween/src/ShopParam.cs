/// <summary>
/// BUY_ITEM: a shop item (propId) and how many (nm).
/// </summary>
public class ShopParam
{
    public int ur_id;
    public int propId;
    public int nm;

    public ShopParam()
    {
    }

    public ShopParam(int ur_id, int propId, int nm)
    {
        this.ur_id = ur_id;
        this.propId = propId;
        this.nm = nm;
    }
}
