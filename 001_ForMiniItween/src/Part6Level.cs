/// <summary>
/// Slots of the help menu's lists (helpIndex0 the chapter list, helpIndex1-7 the chapters) and the first game state of the help pages (BeginHelp + chapter index).
/// </summary>
public enum Part6Level
{
    helpIndex0 = 0,
    helpIndex1 = 1,
    helpIndex2 = 2,
    helpIndex3 = 3,
    helpIndex4 = 4,
    helpIndex5 = 5,
    helpIndex6 = 6,
    helpIndex7 = 7,
    BeginHelp = 30,
}
