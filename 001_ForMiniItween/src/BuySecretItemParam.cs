/// <summary>
/// SECRET_SHOP_BUY_ITEM: the secret-shop item bought.
/// </summary>
public class BuySecretItemParam
{
    public int ur_id;
    public int id;

    public BuySecretItemParam()
    {
    }

    public BuySecretItemParam(int ur_id, int id)
    {
        this.ur_id = ur_id;
        this.id = id;
    }
}
