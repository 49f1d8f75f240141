/// <summary>
/// GET_VIP_INFO: the player's VIP state for the shop menu.
/// </summary>
public class ShopMenuResponse : Response
{
    public ShopMenuData data;

    public ShopMenuResponse()
    {
    }
}
