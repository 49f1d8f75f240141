/// <summary>
/// Strings-table ids of the super-evolution screen's titles.
/// </summary>
public enum ESuperEVOStringID
{
    ListTitle = 2400,
}
