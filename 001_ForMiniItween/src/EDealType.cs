/// <summary>
/// Buttons of a team's detail panel, in button order (the index is cast to this): show the info, or the other action.
/// </summary>
public enum EDealType
{
    Info,
    Other,
}
