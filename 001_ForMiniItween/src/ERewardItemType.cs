/// <summary>
/// Kind of a prize (RewardData.type, a wish's type): coins and gems with an amount, a pet or a skill book (rw_pet), a pack of pets.
/// </summary>
public enum ERewardItemType
{
    Coin = 0,
    Gem = 1,
    Pet = 2,
    Book = 3,
    PetPackage = 4,
}
