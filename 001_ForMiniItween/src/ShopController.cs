using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gem shop (shop table; the skill books also listed apart), the mystery shop's items (ShenMiShangDian
/// table) and the limited-time bundle on offer now.
/// </summary>
public class ShopController
{
    private const int TYPE_BOOK = 3;

    private static ShopController _instance;

    public Dictionary<int, ShopInfo> shopDic = new Dictionary<int, ShopInfo>();
    public Dictionary<int, ShopInfo> bookShopDic = new Dictionary<int, ShopInfo>();
    private Dictionary<int, SMSDInfo> merchantDic = new Dictionary<int, SMSDInfo>();

    //set by the LIMITED_TIME_EVENT reply; null while none is on offer
    public Bundle mLimitedTimeBundle;

    private ShopController(TextAsset shop, TextAsset merchant)
    {
        foreach (string line in lines(shop))
        {
            try
            {
                ShopInfo info = JsonFx.Json.JsonReader.Deserialize<ShopInfo>(line);
                // every row is priced through shopDic (PlayerController.Shop_Response); the book
                // shop lists the books
                shopDic.Add(info.shopId, info);
                if (info.type == TYPE_BOOK)
                {
                    bookShopDic.Add(info.shopId, info);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("shop: " + line + " " + ex.Message);
            }
        }
        foreach (string line in lines(merchant))
        {
            try
            {
                SMSDInfo info = JsonFx.Json.JsonReader.Deserialize<SMSDInfo>(line);
                merchantDic.Add(info.id, info);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("ShenMiShangDian: " + line + " " + ex.Message);
            }
        }
    }

    public static ShopController getInstance(TextAsset shop, TextAsset merchant)
    {
        if (_instance == null)
        {
            _instance = new ShopController(shop, merchant);
        }
        return _instance;
    }

    public ShopInfo getShopItemData(int shopId)
    {
        ShopInfo info;
        shopDic.TryGetValue(shopId, out info);
        return info;
    }

    public ShopInfo getBookShopItemData(int shopId)
    {
        ShopInfo info;
        bookShopDic.TryGetValue(shopId, out info);
        return info;
    }

    public SMSDInfo getMerchant(int id)
    {
        SMSDInfo info;
        merchantDic.TryGetValue(id, out info);
        return info;
    }

    private static List<string> lines(TextAsset text)
    {
        return TableReader.Lines(text == null ? null : text.bytes);
    }
}
