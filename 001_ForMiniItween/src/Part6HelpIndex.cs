/// <summary>
/// The help menu's chapters, in button order (the tapped index).
/// </summary>
public enum Part6HelpIndex
{
    newBeginner,
    onTap,
    Powerful,
    monsterLine,
    chapter1500,
    symbol,
    event2,
}
