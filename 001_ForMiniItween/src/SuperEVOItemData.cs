using System.Collections.Generic;

/// <summary>
/// One super evolution the player is offered: its table row (config), the pet it makes
/// (targetInfo), the player's pets that may be eaten for it, by pet number (mDic: owned pets of
/// each number of the food list that are in no team and not kept as favourites), and whether
/// there are enough of them for every place of the food list (canEVO).
/// </summary>
public class SuperEVOItemData
{
    public SuperEVOConfig config;
    public PetIllustrationsData targetInfo;
    public Dictionary<int, List<Pet>> mDic = new Dictionary<int, List<Pet>>();
    public bool canEVO;
}
