/// <summary>
/// BUY_VIP_ITEM: the VIP shop item (VIP level of its shelf, pet or book number) and how many.
/// </summary>
public class BuyVipItemParam
{
    public int ur_id;
    public int vip;
    public int pet_num;
    public int count;

    public BuyVipItemParam()
    {
    }

    public BuyVipItemParam(int ur_id, int vip, int pet_num, int count)
    {
        this.ur_id = ur_id;
        this.vip = vip;
        this.pet_num = pet_num;
        this.count = count;
    }
}
