/*
 * Holds the lazily created, process-wide list of bulletin entries, each pairing a picture address
 * with a jump target. Entries arrive through AddInfo, which points a picture at its cached file
 * when one exists on disk. SavePic writes downloaded bytes to that cache and switches the address
 * to a file URL. Filter drops entries reported as failing, and ClickItem turns a tapped entry into
 * either an external link or a jump into one of the game's screens.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Declaration order sets the integer codes that BulletinInfoResponse casts from lty, so Link is 0
/// and Other is 12; reordering changes how server entries map.
/// </summary>
public enum EBulletinJumpType
{
    Link,
    AdventureDungeon,//冒险岛本
    LimitDungeon,//时空旅行
    PetMain,//宠物界面
    PVPRank,//PVP排名
    PVPShop,//PVP兑换
    RankMain,//排行榜界面
    Shop,//商城
    StoneShop,//零钱兑换
    Egg,//孵蛋
    SoulShop,//暗之秘典
    Friend,//好友界面
    Other,//更多
}

public class BulletinData
{
    static BulletinData _instance;
    public static BulletinData Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new BulletinData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Stays null until the first AddInfo call with a non-null item, which is what HasData reports;
    /// the list is created even if that item is then rejected.
    /// </summary>
    public List<BulletinInfoItem> data { get; protected set; }

    public bool HasData
    {
        get
        {
            return data != null;
        }
    }

    public bool AddInfo(BulletinInfoItem _info)
    {
        if (_info != null)
        {
            // A picture already cached under the document path is loaded from disk instead of
            // being fetched again.
            if(checkExist(BulletinInfoItem.LocalPath(_info.picAddr)))
            {
                _info.picAddr = BulletinInfoItem.ToLocalUrl(_info.picAddr);
            }
            if (data == null)
            {
                data = new List<BulletinInfoItem>();
            }
            // Entries with no picture address are rejected; Contains uses reference equality
            // because BulletinInfoItem does not override Equals, so only the same instance counts
            // as a duplicate.
            if (!string.IsNullOrEmpty(_info.picAddr) && !data.Contains(_info))
            {
                data.Add(_info);
                return true;
            }
        }
        return false;
    }

    bool checkExist(string fullPath)
    {
        return !string.IsNullOrEmpty(fullPath) && File.Exists(fullPath);
    }

    public void Filter(List<BulletinInfoItem> errorList)
    {
        // Expects data to exist already; removal compares by reference, so only instances taken
        // from data are removed.
        if(errorList != null && errorList.Count > 0)
        {
            foreach (var info in errorList)
            {
                data.Remove(info);
            }
        }
    }

    public void SavePic(Dictionary<BulletinInfoItem,byte[]> saveList)
    {
        if(saveList != null && saveList.Count > 0)
        {
            foreach (var item in saveList)
            {
                if(item.Key != null && item.Value != null)
                {
                    string url = item.Key.picAddr;
                    // Addresses that already point to a local file were cached earlier and are
                    // skipped.
                    if(!BulletinInfoItem.IsLocal(url))
                    {
                        try
                        {
                            // The write happens before the address change, so a failed write,
                            // logged below, leaves the remote address in place.
                            File.WriteAllBytes(BulletinInfoItem.LocalPath(url), item.Value);
                            item.Key.picAddr = BulletinInfoItem.ToLocalUrl(url);
                        }
                        catch (IOException e)
                        {
                            Debug.Log(e);
                        }
                    }
                }
            }
        }
    }

    public void ClickItem(int index)
    {
        // Indices at or past the end of the list are ignored.
        if(data.Count > index)
        {
            var info = data[index];
            GeneralDebugger.ConsoleDebug(index + " => " + JsonFx.Json.JsonWriter.Serialize(info));
            // Entries flagged as error do nothing when tapped.
            if(info.error == true)
            {
                return;
            }
            // Each enum member has a case; an integer outside the enum, possible because types are
            // cast from lty, matches no case and does nothing.
            switch (info.type)
            {
                case EBulletinJumpType.Link:
                    {
                        // Link entries hand their address to the platform's URL handler instead of
                        // switching to a game screen.
                        Application.OpenURL(info.address);
                        break;
                    }
                case EBulletinJumpType.AdventureDungeon:
                    {
                        TALVENOPart1Controller.part1Instance.BulletinJumpWith(4);
                        break;
                    }
                case EBulletinJumpType.LimitDungeon:
                    {
                        TALVENOPart1Controller.part1Instance.BulletinJumpWith(6);
                        break;
                    }
                case EBulletinJumpType.PetMain:
                    {
                        SQYUIController.uiCtrlInstance.OnBtnPartWithIndex(1);
                        break;
                    }
                case EBulletinJumpType.PVPRank:
                    {
                        TALVENOPart1Controller.part1Instance.BulletinJumpToPVP(EPVPViewState.Rank);
                        break;
                    }
                case EBulletinJumpType.PVPShop:
                    {
                        TALVENOPart1Controller.part1Instance.BulletinJumpToPVP(EPVPViewState.Shop);
                        break;
                    }
                case EBulletinJumpType.RankMain:
                    {
                        TALVENOPart1Controller.part1Instance.BulletinJumpWith(12);
                        break;
                    }
                case EBulletinJumpType.Shop:
                    {
                        SQYUIController.uiCtrlInstance.ViewToShop(-1);
                        break;
                    }
                case EBulletinJumpType.StoneShop:
                    {
                        SQYUIController.uiCtrlInstance.ViewToShop(0);
                        break;
                    }
                case EBulletinJumpType.Egg:
                    {
                        SQYUIController.uiCtrlInstance.ViewToEgg(-1);
                        break;
                    }
                case EBulletinJumpType.SoulShop:
                    {
                        SQYUIController.uiCtrlInstance.ViewToEgg(4);
                        break;
                    }
                case EBulletinJumpType.Friend:
                    {
                        SQYUIController.uiCtrlInstance.ViewToFriend();
                        break;
                    }
                case EBulletinJumpType.Other:
                    {
                        SQYUIController.uiCtrlInstance.ViewToPartOther();
                        break;
                    }
            }
        }
    }
}
