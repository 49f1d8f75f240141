using System.Collections.Generic;

/// <summary>
/// The VIP shop's tiers (GET_VIP_INFO): pets (ShowItemMonster) and skill books (ShowItemSkillbook),
/// one list per tier. ShopMenuData.p is read as p[0] the player's VIP level, then after the shop
/// menu's numbers (QQShopMenuView.handleSuccess reads p[0] to p[5]) four numbers per item: the tier's VIP level, the item's number (3000 to 4999 a skill book), its price in gems
/// and 1 once the tier was bought. A tier is open (show 1) when the player's VIP level reaches it
/// and it was not bought. BUY_VIP_ITEM's reply sets the gems left and adds what was bought.
/// </summary>
public class VipShopController
{
    private const int ITEM_FIELDS = 4;
    private const int MENU_FIELDS = 6;

    private static VipShopController _instance;

    public List<VipShopItemUI> ShowItemMonster = new List<VipShopItemUI>();
    public List<VipShopItemUI> ShowItemSkillbook = new List<VipShopItemUI>();

    public static VipShopController getInstance()
    {
        if (_instance == null)
        {
            _instance = new VipShopController();
        }
        return _instance;
    }

    public void fullfillVipShopItem(ShopMenuResponse response)
    {
        ShowItemMonster = new List<VipShopItemUI>();
        ShowItemSkillbook = new List<VipShopItemUI>();
        if (response == null || response.data == null || response.data.p == null || response.data.p.Length == 0)
        {
            return;
        }
        int[] p = response.data.p;
        int playerVip = p[0];
        for (int i = MENU_FIELDS; i + ITEM_FIELDS <= p.Length; i += ITEM_FIELDS)
        {
            short vipLevel = (short)p[i];
            int number = p[i + 1];
            bool book = number >= 3000 && number < 5000;
            VipShopItemUI tier = GetTier(book ? ShowItemSkillbook : ShowItemMonster, vipLevel);
            tier.show = (short)(playerVip >= vipLevel && p[i + 3] == 0 ? 1 : 0);

            MonsterPerStone item = new MonsterPerStone();
            item.monster = book ? null : onApplicationLaunched.petController.converToPetUnSafe(number);
            if (item.monster == null)
            {
                item.monster = new Pet();
                item.monster.number = number;
            }
            item.stone = p[i + 2];
            tier.OneItem.Add(item);
        }
    }

    static VipShopItemUI GetTier(List<VipShopItemUI> tiers, short vipLevel)
    {
        foreach (VipShopItemUI tier in tiers)
        {
            if (tier.VipLevel == vipLevel)
            {
                return tier;
            }
        }
        VipShopItemUI added = new VipShopItemUI();
        added.VipLevel = vipLevel;
        tiers.Add(added);
        return added;
    }

    public void buyItemSuccess(BuyVipItemResponse response)
    {
        if (response == null || response.data == null)
        {
            return;
        }
        onApplicationLaunched.playerController.ur_stone = response.data.stone;
        if (response.data.p == null)
        {
            return;
        }
        foreach (Gambling pet in response.data.p)
        {
            if (pet == null)
            {
                continue;
            }
            if (pet.pet_num >= 3000 && pet.pet_num < 5000)
            {
                onApplicationLaunched.petController.addSkillBook(pet);
            }
            else if (pet.pet_num > 0)
            {
                onApplicationLaunched.petController.addNetPet(pet);
            }
        }
    }
}
