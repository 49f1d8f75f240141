using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dragon-soul shop: the goods on sale now (DragonSoulManager, those out of their time window
/// dropped) and the souls the player has. Buying sends DRAGONSOUL_SHOP_BUY when the souls suffice;
/// looking at a good shows its pet on the egg screen. Made from the "TALVENODraggonSoulView" prefab.
/// </summary>
public class TALVENODraggonSoulView : MonoBehaviour
{
    private List<DragonSoulShopListData> mItems = new List<DragonSoulShopListData>();
    private int mSoulCount;

    public List<DragonSoulShopListData> items
    {
        get { return mItems; }
    }

    public int soulCount
    {
        get { return mSoulCount; }
    }

    /// <summary>
    /// Shows the goods given, or, with null, the ones DragonSoulManager holds now.
    /// </summary>
    public void FreshDraggonSoulUI(List<DragonSoulShopListData> list)
    {
        if (list == null)
        {
            list = DragonSoulManager.getInstance().getDragonSoulLocale();
        }
        mItems = list == null ? new List<DragonSoulShopListData>() : new List<DragonSoulShopListData>(list);
        mSoulCount = DragonSoulManager.getInstance().curDragonSoul;
    }

    /// <summary>
    /// Buy the index-th good; not enough souls, or a good out of its time, only shows a notice.
    /// </summary>
    public void OnBtnBuy(int index)
    {
        if (index < 0 || index >= mItems.Count)
        {
            return;
        }
        DragonSoulShopListData item = mItems[index];
        if (DragonSoulManager.getInstance().curDragonSoul < item.DragonSoulCount)
        {
            UIPrompt.ShowErrorPrompt(StringsController.GetString(1353), null);
            return;
        }
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseBuy);
        TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseBuy);
        if (DragonSoulManager.getInstance().BuyDragsonSoulShopItem(item))
        {
            Conntecting.ShowView(2036);
        }
        else
        {
            TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseBuy);
            UIPrompt.ShowErrorPrompt(StringsController.GetString(1354), null);
        }
    }

    void ResponseBuy(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseBuy);
        Conntecting.HiddenView();
        DragonSoulShopItemResponse resp = obj as DragonSoulShopItemResponse;
        ExceptionResponse ex = obj as ExceptionResponse;
        if (resp != null)
        {
            if (resp.status == Response.ERROR)
            {
                UIPrompt.ShowErrorPrompt(resp.errorCode, null);
            }
            else
            {
                SQYUIPlayer.playerInstanse.freshPlayerInfo();
                FreshDraggonSoulUI(null);
                List<TALVENORewardType> rewards = new List<TALVENORewardType>();
                if (resp.data != null && resp.data.pet != null)
                {
                    Gambling pet = resp.data.pet;
                    rewards.Add(pet.pet_num >= 3000 && pet.pet_num < 5000
                        ? RewardDataTransform.WithGamblingBook(pet)
                        : RewardDataTransform.WithGambling(pet));
                }
                UIPrompt.ShowRewardWindow(StringsController.GetString(1351), string.Empty, string.Empty, rewards, null);
            }
        }
        else if (ex != null)
        {
            UIPrompt.ShowErrorPrompt(ex.exception, null);
        }
    }

    /// <summary>
    /// Look at the pet of the index-th good.
    /// </summary>
    public void OnBtnLook(int index)
    {
        if (index < 0 || index >= mItems.Count)
        {
            return;
        }
        TALVENOPart4Controller.Instance.FreshPart4StatusWithData(P4_STATUS.DS_PetInfo, mItems[index].MonsterNum);
    }

    public static TALVENODraggonSoulView CreateDraggonSoulView()
    {
        return TALVENO.YEComponent<TALVENODraggonSoulView>("TALVENODraggonSoulView");
    }
}
