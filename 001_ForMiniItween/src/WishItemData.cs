/// <summary>
/// One prize of the wish activity: its kind, the amount of coins or gems, or the pet.
/// </summary>
public class WishItemData
{
    public ERewardItemType type;
    public int value;
    public Gambling pet;
}
