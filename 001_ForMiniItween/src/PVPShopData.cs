using System.Collections.Generic;

/// <summary>
/// The PVP shop as shown: the ids of its items, in order; the items themselves are kept in
/// PVPSaveInformation.shop.
/// </summary>
public class PVPShopData
{
    public List<int> items;
}
