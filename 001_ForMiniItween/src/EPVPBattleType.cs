/// <summary>
/// Kind of a PVP fight: a ranked fight, a fight with a friend, or revenge on a player who beat this one.
/// </summary>
public enum EPVPBattleType
{
    Normal,
    Friend,
    Revenge,
}
