/// <summary>
/// Views of the PVP system. The first seven are the main view's buttons in order (PVPSystem.OnPrimaryClicked casts the button index).
/// </summary>
public enum EPVPViewState
{
    Group,
    Searching,
    Rank,
    Shop,
    Information,
    Contest,
    Describe,
    Primary,
    Ready,
    RevengeReady,
    ContestReady,
    ContestInfo,
    Calc,
    CalcInfo,
    InfoTeam,
    RankInfo,
    RankDetail,
    ShopItem,
}
