/*
 * Keeps one lazily created, shared list of dragon-soul shop items fetched from the server.
 * getDragonSoulShopList sends the list request until Http_OnReceive has stored a successful reply;
 * after that it only fires isComing. Http_OnReceive appends the accepted items and notifies
 * subscribers. getDragonSoulLocale removes items outside their server-time window and refreshes
 * leftTime on the rest. BuyDragsonSoulShopItem sends a purchase request only for items that can be
 * bought now.
 */
using System.Collections.Generic;

public class DragonSoulManager
{
    public const int DragonSoul_1 = 10;
    public const int DragonSoul_12 = 120;
    public int OffsetDragonSoul = 0;

    private static DragonSoulManager _manager=null;
    public List<DragonSoulShopListData> locale = null;
    public int curDragonSoul = 0;

    /// <summary>
    /// 是否还未请求过
    /// </summary>
    private bool onlySendOnce = true;

    /// <summary>
    /// 回调函数，当得到数据后此函数被调用
    /// </summary>
    public delegate void DragonSoulReceive();      
     public event DragonSoulReceive isComing;

    private DragonSoulManager()
    {
        curDragonSoul = 0;
        locale = new List<DragonSoulShopListData>();
    }
    public static DragonSoulManager getInstance()
    {
        if (_manager == null)
        {
            _manager = new DragonSoulManager();
        }
        return _manager;
    }


    /// <summary>
    /// 获取当前的商品列表.
    /// 发现超过时间的物品会删除掉
    /// </summary>
    /// <returns></returns>
    public List<DragonSoulShopListData> getDragonSoulLocale()
    {
        if (locale != null && locale.Count > 0)
        {
            // Expired items are collected first and removed afterwards, because removing from
            // locale inside the foreach would throw.
            List<DragonSoulShopListData> tempLeft = new List<DragonSoulShopListData>();
            long curTime = AdjustLocalTime.getServerUnixTimeNow();
            foreach (DragonSoulShopListData Data in locale)
            {
                // Items with ShopItemStatus 3 are neither removed nor given a leftTime, and null
                // entries are left in place.
                if (Data != null && Data.ShopItemStatus != 3)
                {
                    //服务器时间
                    if (curTime > Data.ShopItemEndTime || curTime < Data.ShopItemStartTime)
                    {
                        tempLeft.Add(Data);
                    }
                    else
                    {
                        Data.leftTime = DateHelper.generateCounting(curTime, Data.ShopItemEndTime);
                    }
                }
            }
            if (tempLeft.Count > 0)
            {
                foreach (DragonSoulShopListData data1 in tempLeft)
                {
                    locale.Remove(data1);
                }
            }
        }
        return locale;
    }

    /// <summary>
    /// 读取响应数据并回调，当数据回来后
    /// </summary>
    /// <param name="shopList"></param>
    public void Http_OnReceive(DrasonSoulShopListResponse shopList)
    {
        if (shopList != null && shopList.status != Response.ERROR)
        {
            onlySendOnce = false;
            // Items are appended without clearing, so each successful reply adds to what is
            // already held; items with status 2 are dropped.
            foreach (DragonSoulShopListData item in shopList.EasyData)
            {
                if (item != null && item.ShopItemStatus != 2)
                {
                    locale.Add(item);
                }
            }
            if (isComing != null)
            {
                isComing();
            }
        }
    }


    public void getDragonSoulShopList()
    {
        // Calls go to the server until a list has arrived; later calls fire isComing at once with
        // the data already held.
        if (onlySendOnce)
        {
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.DRAGONSOUL_SHOP_LIST, new DragonSoulShopListParam(onApplicationLaunched.playerController.ur_id)));
        }
        else if (isComing != null)
        {
            isComing();
        }
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    /// <param name="item"></param>
    public bool BuyDragsonSoulShopItem(DragonSoulShopListData item)
    {
        bool ret = false;
        if (item != null)
        {
            long curTime = AdjustLocalTime.getServerUnixTimeNow();
            // Status 3 items can be bought at any time; others only when start <= now <= end. A
            // true result means the request was sent, not that the purchase succeeded.
            if (item.ShopItemStatus == 3 || 
                (curTime >= item.ShopItemStartTime &&curTime <= item.ShopItemEndTime))
            {
                ret = true;
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.DRAGONSOUL_SHOP_BUY, new DragonSoulShopListParam(onApplicationLaunched.playerController.ur_id,item.ShopItemId)));
            }
        }
        return ret;
    }
}
