/// <summary>
/// SECRET_SHOP_ITEM_LIST_FREE / SECRET_SHOP_ITEM_LIST_BYPAY: the secret shop's offer.
/// </summary>
public class SecretItemResponse : Response
{
    public SecretItemData data;

    public SecretItemResponse()
    {
    }

    public override void handleResponse()
    {
        // Each offered item is handed to SuperEVOResponse.TransNetPet in turn. A reply with no
        // data or no item list does nothing.
        if (data != null && data.items != null)
        {
            foreach (SecretItem item in data.items)
            {
                SuperEVOResponse.TransNetPet(item);
            }
        }
    }
}
