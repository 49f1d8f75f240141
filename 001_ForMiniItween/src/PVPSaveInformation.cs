/*
 * Keeps the locally saved PVP data: a list of battle reports, shop items keyed by their id as
 * text, and a backup record. Instance loads this lazily from SharedPrefs and falls back to an
 * empty object; SaveData writes the same object back. Each report gets a deletion time three days
 * after its date when it is added, and CkeckPVPInformation drops reports whose time has passed.
 */
using System.Collections.Generic;
using System;

public class PVPSaveInformation {

    private const double InfoSaveDay = 3;	// INFOSAVEDAY

    private static PVPSaveInformation _instance;
    private static bool decrypt = true;
    public List<PVPInformationItemData> information;
    public Dictionary<string, PVPShopItemData> shop;

    public PVPBackupData backup;

    /// <summary>
    /// 获取一个商店商品信息
    /// </summary>
    public PVPShopItemData GetShopItem(int id)
    {
        PVPShopItemData pShop = null;
        if (shop != null)
        {
            shop.TryGetValue(id.ToString(), out pShop);
        }
        return pShop;
    }

    /// <summary>
    /// Null items and ids already present are refused, so this never overwrites an entry;
    /// ChangeShopItem only replaces ids that already exist.
    /// </summary>
    public bool AddShopItem(PVPShopItemData item)
    {
        if (shop == null) { shop = new Dictionary<string, PVPShopItemData>(); }
        if (item != null && !shop.ContainsKey(item.id.ToString()))
        {
            shop.Add(item.id.ToString(), item);
            return true;
        }
        return false;
    }

    public bool ChangeShopItem(PVPShopItemData item)
    {
        if ((shop != null) && (item != null) && (shop.ContainsKey(item.id.ToString())))
        {
            shop[item.id.ToString()] = item;
            return true;
        }
        return false;
    }
        
        /// <summary>
    /// 检测数据时长，超时删除月
    /// </summary>
    public void CkeckPVPInformation()
    {
        if (information == null) { information = new List<PVPInformationItemData>(); }
        if (information.Count > 0)
        {
            int i = 0;
            // The index moves on only when nothing was removed, so the item shifted into slot i is
            // checked too.
            while (i < information.Count)
            {
                if (CheckDel(information[i])) { information.RemoveAt(i); }
                else { i++; }
            }
        }
    }

    /// <summary>
    /// A null item counts as expired; any other item stays until server time reaches its delTime.
    /// </summary>
    private bool CheckDel(PVPInformationItemData item)
    {
       
        if (item != null)
        {
            DateTime now = AdjustLocalTime.getServerTimeNow();
            if (now < item.delTime) { return false; }
        }
        return true;
    }

    private bool CalcDelTime(ref PVPInformationItemData item)
    {
        if (item != null)
        {
            // A report dated noon on day 1 gets a delTime of noon on day 4. It is accepted only if
            // server time is still before that.
            item.delTime = item.dateTime.AddDays(InfoSaveDay);
            return !CheckDel(item);
        }
        return false;
    }

    public bool AddPVPInformation(PVPInformationItemData item)
    {
        if (information == null) { information = new List<PVPInformationItemData>(); }
        // Reports are added only if they are not already listed and not already expired. New
        // reports go to the front, so the list runs newest first.
        if (!information.Contains(item) && CalcDelTime(ref item))
        {
            information.Insert(0, item);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 改变战报状态
    /// </summary>
    public bool PVPInformationRevenge(bool win)
    {
        if (information == null || backup == null) { return false; }
        // Finds the report for the backed-up battle. A defend loss becomes a revenge win or loss,
        // and a revenge loss can still turn into a win. The first change is saved and returns
        // true; if nothing changes, the result is false.
        foreach (PVPInformationItemData item in information)
        {
            if (item.GUID == backup.battleID)
            {
                if (item.state == EPVPInfoItemState.DefendLose)
                {
                    item.state = win ? EPVPInfoItemState.RevengeWin : EPVPInfoItemState.RevengeLose;
                    // Only a win sets score and honor from the win values; a loss takes nothing.
                    if (win)
                    {
                        item.score = item.winScore;
                        item.honor = item.winHonor;
                    }
                    SaveData();
                    return true;
                }
                else if (win && item.state == EPVPInfoItemState.RevengeLose)
                {
                    item.state = EPVPInfoItemState.RevengeWin;
                    item.score = item.winScore;
                    item.honor = item.winHonor;
                    SaveData();
                    return true;
                }
            }
        }
        return false;
    }

    public static PVPSaveInformation Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = SharedPrefs.getInstance().loadPvpInfo(decrypt);
                if (_instance == null) { _instance = new PVPSaveInformation(); }
            }
            return _instance;
        }
    }

    public static void SaveData()
    {
        SharedPrefs.getInstance().saveValue(Instance, 12, decrypt);
    }
}
