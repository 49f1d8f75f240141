/// <summary>
/// Strings-table ids of the PVP screens' titles and buttons (the values are the ids).
/// </summary>
public enum EPVPStringID
{
    MainTitle = 16600,
    GroupTitle = 16601,
    ContestTitle = 16602,
    InfoTitle = 16603,
    InfoTypeAttack = 16604,
    InfoTypeFriend = 16605,
    LevelTitle = 16606,
    MainRankTitle = 16607,
    RankTitle = 16608,
    RankDetailTitle = 16609,
    RankDetailBtn = 16610,
    ShopTitle = 16611,
    ShopShowNext = 16612,
}
