/// <summary>
/// The secret shop: its items, the seconds until it refreshes by itself, and the gems a refresh
/// costs (taken from the player when a paid refresh is answered).
/// </summary>
public class SecretItemData
{
    public SecretItem[] items;
    public int nextRefresh;
    public int refreshCost;
}
