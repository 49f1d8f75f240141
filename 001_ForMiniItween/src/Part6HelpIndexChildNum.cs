/// <summary>
/// Number of rows of a help chapter's list; the middle row holds the picture.
/// </summary>
public enum Part6HelpIndexChildNum
{
    chapter2 = 3,
    chapter1 = 5,
}
