/// <summary>
/// What the player did in a pet's operation view.
/// </summary>
public enum ESQYPetOperate
{
    CLICK_SELECT,
    CLICK_PET_INFO,
    CLICK_PREF,
    CLICK_CACEL,
    VIEW_DID_HIDDEN,
}
