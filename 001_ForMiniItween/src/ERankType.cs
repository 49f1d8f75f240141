/// <summary>
/// Kind of a ranking list: the player ranking (level and team strength) or the PVP ranking.
/// </summary>
public enum ERankType
{
    Player,
    PVP,
}
