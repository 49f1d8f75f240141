/// <summary>
/// Mesh index of the lottery button's background: daily egg, yellow (twelve) egg, festival egg.
/// </summary>
public enum UIEggTbg
{
    DailyEgg = 0,
    YellowEgg = 1,
    FestivalEgg = 2,
}
